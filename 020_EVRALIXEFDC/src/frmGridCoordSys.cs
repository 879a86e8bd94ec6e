using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC
{
    public partial class frmGridCoordSys : Form
    {

       
        public frmGridCoordSys(GridLayer layer)
        {
            InitializeComponent();

            // Do not include Windows border icon, use application icon
            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);

         

            m_layer = layer;

            // Load coordinate system pulldown menu
            
            IEnumerable<CoordSys> coords = Utilities.GetEnumerableOfType<CoordSys>();
            this.cbxCoordSysIn.DataSource = coords;
            // Its own BindingContext keeps this box's selection independent of the input box,
            // which is bound to the same list.
            this.cbxCoordSysOut.BindingContext = new BindingContext();
            this.cbxCoordSysOut.DataSource = coords;
          
        }

        #region Private Member Variables

        GridLayer m_layer;
        #endregion

        /// <summary>
        /// Reprojects every cell node in place and recomputes cell centres. Returns early if there
        /// is no grid or either system is not selected.
        /// </summary>
        private void btnConvert_Click(object sender, EventArgs e)
        {
            // Exit if no grid
            if (m_layer == null || m_layer.Model == null || m_layer.Model.Grid == null)
                return;

            CoordSys csSource = (CoordSys)cbxCoordSysIn.SelectedItem;
            CoordSys csDest = (CoordSys)cbxCoordSysOut.SelectedItem;

            // Exit if no projection
            if (csSource == null || csDest == null)
                return;

            Stopwatch st = new Stopwatch();
            st.Start();

            // Perform conversion
            double lon, lat, east, north, LN = 0, LG = 0, H = 0;
            double[] WGSA = new double[4];
            double[] WGSB = new double[4];
            double ifeet = 0.3048;
            double meridian, scale;

            // Get value from form
            double.TryParse(this.txtMeridianIn.Text, out meridian);
            // An entry that fails to parse leaves its value at 0.
            double.TryParse(this.txtScaleIn.Text, out scale);
            double.TryParse(this.txtLonIn.Text, out lon);
            double.TryParse(this.txtLatIn.Text, out lat);
            // Feet become meters before projecting, e.g. 1000 ft * 0.3048 = 304.8 m.
            double iFeetIn = rdbFootIn.Checked ? ifeet : 1;

      
            // Set projection coordinate system
            Projection projIn = new Projection(csSource);
            // Copy the input-side values now, because meridian and scale are reused for the output
            // side.
            projIn.Meridian = meridian;
            projIn.ScaleFactor = scale;
            projIn.FalseEasting = lon;
            projIn.FalseNorthing = lat;

           
            // Get value from form
            double.TryParse(this.txtMeridianOut.Text, out meridian);
            double.TryParse(this.txtScaleOut.Text, out scale);
            double.TryParse(this.txtLonOut.Text, out east);
            double.TryParse(this.txtLatOut.Text, out north);
            // Meters become feet, e.g. 304.8 m / 0.3048 = 1000 ft.
            double iOutFeet = rdbFootOut.Checked ? 1/ifeet : 1;

            // Set projection coordinate system
            Projection projOut = new Projection(csDest);
            projOut.Meridian = meridian;
            projOut.ScaleFactor = scale;
            projOut.FalseEasting = east;
            projOut.FalseNorthing = north;

          

            // Convert Cells
            int cellCnt = 0;
            // Nodes are overwritten in place, so converting again starts from the already
            // converted coordinates.
            foreach (var cell in m_layer.Model.Grid.Cells)
            {

                // Initial at the cell
                float x = 0;
                float y = 0;
                int numnodes = 0;

                // Do for each node
                for (int i = 0; i < cell.Nodes.Length; i++)
                {
                    // Convert Cell nodes into meters if input was in feet
                     lon = cell.Nodes[i].Item1 * iFeetIn;
                     lat = cell.Nodes[i].Item2 * iFeetIn;
                    //Get cordinatess in prescribed coordinate system(like SL16N etc) in metres
                    //geo coordinates of source coordinate system
                    projIn.UTM_2_Geo(lon, lat, out east, out north);
                  
                    // Height starts at 0, and H carries the WGS84 height into the destination
                    // system.
                    projIn.BLH2WGS84(east, north, 0, out LG, out LN, out H);
                    //geo coordinates of destination coordinate system
                    projOut.WGS842BLH(LG, LN, H, out WGSA[1], out WGSA[2], out WGSA[3]);
                    projOut.Geo_2_UTM(WGSA[1], WGSA[2], out east, out north);

                     // Update cell value
                    cell.Nodes[i] = ((float)(east * iOutFeet), (float)(north * iOutFeet));
                    // The centre sums the converted, unit-scaled nodes, so it must follow the
                    // assignment above.
                    x += (float)cell.Nodes[i].Item1;
                    y += (float)cell.Nodes[i].Item2;
                    numnodes += 1;
                }
                // Update cell centroid value
                cell.Xc = x / numnodes;
                // A cell with no nodes gives 0/0, which is NaN for float.
                cell.Yc = y / numnodes;
                cellCnt += 1;
            }
            st.Stop();

            // Colons and dot are escaped as the TimeSpan custom format requires, and hh leaves out
            // whole days.
            DialogService.Show($"Converted coordinates for {cellCnt} cells in a time (HH:MM:SS) of {st.Elapsed:hh\\:mm\\:ss\\.fff}!");
        }
      
    }
}
