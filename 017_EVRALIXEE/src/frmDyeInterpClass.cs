/*
 * Edits a caller's values indexed by class, grid cell and layer on an EFDC grid. The user chooses
 * the cells (all, or those whose centers fall inside polygons), the layer (one or all), the class,
 * the value source (a constant, IDW from scatter files, or vertical profiles) and the mode
 * (replace, maximum, minimum). The grid constructor calls PopulateArrays, which keeps the caller's
 * array, stores cell centers and makes the working array that every later edit writes to. Apply
 * averages the chosen slice into one value per cell, hands that vector to SetValues,
 * InterpolateXYZ or InterpolateProfile, and writes the result back over the slice. OK makes
 * Results return the working array, and Cancel points the working array back at the original; the
 * add and remove buttons keep the data, polygon and scatter lists in step by index.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using EVRALIX.EFDC;
using System.IO;
using EVRALIX;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using System.Runtime.CompilerServices;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Numerics;
using EVRALIX.Data.InputDataModels.ChemFate;
using EVRALIX.Common.Repositories;
using System.Diagnostics;

namespace EVRALIX.EE
{
    public partial class frmDyeInterpClass<T> : frmBase
    {   
        #region Internal Variables 

        /// <summary>
        /// List box rows map one-to-one onto this list by index, which btnDelPoint_Click relies on
        /// when it removes rows by their selected index.
        /// </summary>
        protected System.Collections.Generic.List<object> m_data = new System.Collections.Generic.List<object>();
        /// <summary>
        /// Polygon layers from the polygon file list; they are passed on as the cell filter only
        /// while rdbRegions is checked.
        /// </summary>
        protected  System.Collections.Generic.List<OverlayLayer> m_polygons = new System.Collections.Generic.List<OverlayLayer>();
        /// <summary>
        /// Scatter files in the order they were added, kept parallel to the OverlayLayer entries of
        /// m_data; this is the only input IDW reads.
        /// </summary>
        protected  System.Collections.Generic.List<FileItem> m_files = new System.Collections.Generic.List<FileItem>();

        /// <summary>
        /// PopulateArrays fills these with each cell's center, so index i matches grid.Cells[i];
        /// GetCells and the profile interpolation test and evaluate at these points.
        /// </summary>
        protected double[] m_X, m_Y;                                        // EFDC Grid cells arrays
        /// <summary>
        /// Indexed [class][cell][layer], as btnInterp_Click reads them. m_Z_origin is the caller's
        /// array and m_Z is the working array all edits go to, until OK or Cancel makes one field
        /// point at the other.
        /// </summary>
        protected float[][][] m_Z, m_Z_origin;                                   // Array Of Grid cells
        protected float[] m_depth;                                          // Array of depths
        /// <summary>
        /// Set from the Tag of the option radio buttons as 0, 1 or 2.
        /// </summary>
        protected int m_method;                                             // Selected Interpolation method (Replacement, Max, Min)
        protected EVRALIX.EFDC.Grid m_grid = null;                              // Selected grid (be null in some cases)

        //dynamic lists of things that the user can modify
        protected int m_quads = 8, m_neighbours = 3, m_celcnt=0, m_lyrcnt = 0, m_clscnt =0, m_clsId =0, gap = 16, m_type; // Selected IDW parameters (default values may be changed)
        /// <summary>
        /// IDW exponent; btnMore_Click edits it together with the quadrant and neighbour counts.
        /// </summary>
        protected double m_power = 3d;

        /// <summary>
        /// Read only by cbxClass_SelectedIndexChanged, and only when m_toxmod is also set.
        /// </summary>
        protected EVRALIX.Common.Repositories.EntityRepository<ChemFateClass> m_Classes = null;
        private ChemFateModule m_toxmod = null;
        #endregion

        /// <summary>
        /// Setting the count also caps the layer selector, so the 1-based layer chosen there never
        /// exceeds the layer count.
        /// </summary>
        public int LyrCnt
        {
            get => m_lyrcnt;
            set
            {
                m_lyrcnt = value;
                
                    nudLayer.Maximum = m_lyrcnt;
            }
        }
        /// <summary>
        /// Builds the controls and then attaches tooltips; the grid and its values come from the
        /// other constructor.
        /// </summary>
        public frmDyeInterpClass()
        {
            InitializeComponent();
            Icons.ApplyDialogIcon(this);
            SetToolTips();
        }

        /// <summary>
        /// Takes the cell count (LC) and layer count (KC) from the grid and the class count from
        /// the list, then binds the list to the class combo. clsId is selected only when it is a
        /// valid index; otherwise the combo keeps the selection that binding gave it. iGrp becomes
        /// m_type, which later turns off the negative clamp for profiles (2) and enables bed-unit
        /// syncing (5). PopulateArrays runs last and creates the working array.
        /// </summary>
        public frmDyeInterpClass(EVRALIX.EFDC.Grid grid, float[][][] Z, List<T> list, int clsId, int iGrp, bool DefaultAllClasses = false, bool AllowChangeClass = true) : this()
        {
            
            m_celcnt = grid.LC;
            m_clscnt = list.Count;
            m_lyrcnt = grid.KC;
            m_clsId = clsId;
            m_grid = grid;
            m_type = iGrp;

            nudLayer.Maximum = m_lyrcnt;
            grpInterpolation.Visible = true;
            grpToxicMass.Visible = false;
            cbxClass.Enabled = AllowChangeClass;
            cbxClass.DataSource = list;
            if (clsId >= 0 && clsId < list.Count) {
                cbxClass.SelectedIndex = clsId;
            }

            PopulateArrays(grid, Z);
        }

        /// <summary>
        /// Before OK this returns the caller's array as it was passed; after OK it returns the
        /// edited working array.
        /// </summary>
        public float[][][] Results { get => m_Z_origin; }


        /// <summary>
        /// transfer the cell and polygon data into the arrays and datagrid
        /// </summary>
        public void PopulateArrays(EVRALIX.EFDC.Grid grid, float[][][] Z)
        {
            // Null input leaves all arrays unset, and btnInterp_Click then returns at once because
            // m_Z is null.
            if (grid == null || Z == null)
                return;
            m_X = new double[grid.LC];
            m_Y = new double[grid.LC];
            m_depth = new float[grid.LC];
            // Keeps a reference to the caller's array, so Cancel can restore it and Results can
            // return it unchanged.
            m_Z_origin = Z;

            for (int i = 0; i < grid.LC; i++)
            {
                m_X[i] = grid.Cells[i].Xc;
                m_Y[i] = grid.Cells[i].Yc;
                m_depth[i] = grid.Cells[i].Depth;
            }

            // Every edit writes into this working array, and it reaches Results only through
            // btnSave_Click.
            m_Z = EVRALIX.Common.SystemHelpers.ArrayHelpers.CopyArray(Z);
        }

       #region Form Events
        private void rdbMesh_CheckedChanged(object sender, EventArgs e)
        {
            // The polygon file list can be used only when edits are limited to cells inside
            // polygons.
            groupBox5.Enabled = rdbRegions.Checked;
        }

        private void rdbFile_CheckedChanged(object sender, EventArgs e)
        {
            // Scatter and profile sources need data files; a constant does not.
            groupBox6.Enabled = rdbXYZ.Checked || rdbProfile.Checked;
            if(rdbProfile.Checked)
            {
                // Profile interpolation writes every layer, so the single-layer choice is forced
                // off and disabled while profile is selected.
                rdbAllLayer.Checked = true;
                rdbOneLayer.Enabled = false;
                nudLayer.Enabled = false;
            }
            else
            {
                rdbOneLayer.Enabled = true;
                nudLayer.Enabled = true;
            }
        }

        private void rdbReplace_CheckedChanged(object sender, EventArgs e)
        {
            // The Tag strings "0", "1" and "2" become the method code that SetValues and
            // InterpolateXYZ read: replacement, maximum and minimum.
            m_method = Convert.ToInt32(((RadioButton)sender).Tag);
        }

        /// <summary>
        /// Adds one m_data entry for each chosen file. A file that fails to read raises an
        /// exception and its message is shown; files read before it stay in the lists, but the list
        /// box is not rebound.
        /// </summary>
        private void btnAddPoint_Click(object sender, EventArgs e)
        {
            try {

                OpenFileDialog fileOpen = new OpenFileDialog();
                fileOpen.Title = "Open Data File";
                fileOpen.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz";
                fileOpen.FilterIndex = 1;
                fileOpen.Multiselect = true;
                fileOpen.InitialDirectory = FolderSettings.GetWorkingFolder("");

                if (fileOpen.ShowDialog(this) == DialogResult.OK) {
                    foreach (string fileName in fileOpen.FileNames) {
                        // Profile files are kept as path strings. InterpolateProfile reads the
                        // string entries of m_data. Scatter files are kept as an OverlayLayer in
                        // m_data and as a FileItem in m_files, and IDW reads m_files.
                        if (rdbProfile.Checked)
                            m_data.Add(fileName);
                        else {
                            OverlayLayer layer = new OverlayLayer();
                            layer.ReadFromFile(fileName, true);
                            m_data.Add(layer);
                            m_files.Add(new FileItem(fileName));
                        }
                    }
                    // Clearing the data source first makes the list box re-read the list; binding
                    // the same List again would not show the new rows.
                    lstPoint.DataSource = null;
                    lstPoint.DataSource = m_data;
                    // FileName is the first selected file, so its folder becomes the next starting
                    // folder.
                    FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(fileOpen.FileName));
                }
            }
            catch(Exception ex) {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Follows the same pattern as btnAddPoint_Click, except that every file becomes an
        /// OverlayLayer in m_polygons.
        /// </summary>
        private void btnAddLine_Click(object sender, EventArgs e)
        {
            try {

                OpenFileDialog fileOpen = new OpenFileDialog();
                fileOpen.Title = "Open Polygon File";
                fileOpen.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz";
                fileOpen.FilterIndex = 1;
                fileOpen.Multiselect = true;
                fileOpen.InitialDirectory = EVRALIX.Common.SystemHelpers.FolderSettings.GetWorkingFolder("");

                if (fileOpen.ShowDialog(this) == DialogResult.OK) {
                    foreach (string fileName in fileOpen.FileNames) {
                        OverlayLayer layer = new OverlayLayer();
                        layer.ReadFromFile(fileName, true);
                        m_polygons.Add(layer);
                    }
                    lstLine.DataSource = null;
                    lstLine.DataSource = m_polygons;
                    EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolder(Path.GetDirectoryName(fileOpen.FileName));
                }
            }
            catch (Exception ex) {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnDelPoint_Click(object sender, EventArgs e)
        {
            // Removal goes from the last selected index down, so earlier removals do not shift
            // indices that are still to be removed. A scatter entry also removes its FileItem,
            // found by counting the scatter entries before it, from m_files.
            for (int i = lstPoint.SelectedIndices.Count - 1; i >= 0; i--) {
                int r = lstPoint.SelectedIndices[i];
                // Example: with m_data = [layer A, "p.txt", layer B] and row 2 selected, one
                // OverlayLayer comes before it, so m_files entry 1, which belongs to layer B, is
                // removed.
                if (m_data[r] is OverlayLayer)
                    m_files.RemoveAt(m_data.Take(r).Count(d => d is OverlayLayer));
                m_data.RemoveAt(r);
            }
            lstPoint.DataSource = null;
            lstPoint.DataSource = m_data;
            lstPoint.Refresh();
        }

        private void btnDelLine_Click(object sender, EventArgs e)
        {
            // Walks the selected rows from last to first, so each removal leaves the lower indices
            // valid.
            for (int i = lstLine.SelectedIndices.Count - 1; i >= 0; i--) {
                int r = lstLine.SelectedIndices[i];
                m_polygons.RemoveAt(r);
            }
            lstLine.DataSource = null;
            lstLine.DataSource = m_polygons;
            lstLine.Refresh();
        }

        /// <summary>
        /// Publishes the edited array, so Results returns m_Z from here on; the button's
        /// DialogResult of OK then closes the form.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            m_Z_origin = m_Z;
        }
        #endregion

        /// <summary>
        /// Collapses the chosen class and layer slice of m_Z into one value per cell, changes that
        /// vector with the selected source, and writes it back to every class and layer it came
        /// from. Profiles are the exception: InterpolateProfile writes m_Z itself, layer by layer.
        /// </summary>
        private void btnInterp_Click(object sender, EventArgs e)
         {
            Cursor = Cursors.WaitCursor;
            
            if (m_Z==null)
                return;
            int size = m_Z.Length;

            /// Collect user's inputs from from interface
            float setValue = 0;
            List<int> ids = null;                                   // List of changed cells
            // The combo's current row overrides the constructor's clsId. It is -1 only when
            // nothing is selected, and that case takes the all-classes branches below.
            m_clsId = cbxClass.SelectedIndex;
            // nudLayer is 1-based, so a value of 3 gives layer index 2; -1 stands for all layers.
            int layerid = rdbAllLayer.Checked ? -1 : (int)nudLayer.Value -1;
            // Text that cannot be parsed leaves setValue at 0, the value TryParse gives on
            // failure.
            float.TryParse(txtLevel.Text, out setValue);

            // Clock the time for user's experience
            Stopwatch sw = new Stopwatch();

            // Start processing
            float[] Z = new float[m_celcnt];                       // Bottom layer values
            // Each cell's starting value is the mean over whatever is being edited. Example: one
            // class over all 3 layers holding 1, 2 and 6 gives (1+2+6)/3 = 3.
            if(m_clsId>=0)
            {
                if(layerid>=0)                  // Classes fixed, layer fixed
                {
                    // A single class at a single layer needs no averaging, so the value is copied
                    // as it is.
                    for (int j= 0; j < m_celcnt; j++)
                        Z[j] = m_Z[m_clsId][j][layerid];
                }
                else                            // Classes fixed. layer changed
                {
                    for (int j = 0; j < m_celcnt; j++)
                    {
                        Z[j] = 0;
                        for (int i = 0; i < m_lyrcnt; i++)
                            Z[j] = Z[j] + m_Z[m_clsId][j][i];
                        Z[j] = Z[j] / m_lyrcnt;
                    }
                }
            }
            else
            {
                // Mean over all classes at one layer: 4 classes holding 2, 2, 4 and 8 give 16/4 =
                // 4.
                if(layerid>=0)  // Classes changed, layer fixed
                {
                    for (int j = 0; j < m_celcnt; j++)
                    {
                        Z[j] = 0;
                        for (int i = 0; i < m_clscnt; i++)
                            Z[j] = Z[j] + m_Z[i][j][layerid];
                        Z[j] = Z[j] / m_clscnt;
                    }
                }
                else            // All layers, classes changed , layer changed
                {
                    // Mean over every class and layer, dividing by their product: with 2 classes
                    // and 3 layers the sum is divided by 6.
                    for (int j = 0; j < m_celcnt; j++)
                    {
                        Z[j] = 0;
                        for (int i = 0; i < m_clscnt; i++)
                            for (int k = 0; k < m_lyrcnt; k++)
                                Z[j] = Z[j] + m_Z[i][j][k];
                        Z[j] = Z[j] / (m_clscnt * m_lyrcnt);
                    }
                }
            }

            // Modification by interface 
            if (rdbConst.Checked)
            {
                // SetValues shows its own count message, so this branch shows no timing.
                sw.Start();
                
                // index of changed cells  (if null, all are changed)
                ids = SetValues(layerid, setValue, ref Z);      // The list is used
                progressBar1.Value = progressBar1.Maximum;      // 100% progress

                sw.Stop();
            }
            else if (rdbXYZ.Checked)
                {
                    // In maximum and minimum modes this branch sets the level from txtLevel, as
                    // SetValues does; only replacement mode reads the scatter files.
                    sw.Start();

                    //index of changed cells  (if null, all are changed)
                    ids = InterpolateXYZ(layerid, setValue, ref Z);
                    progressBar1.Value = progressBar1.Maximum;
                    sw.Stop();
                    // Reports Z.Length, the full cell count, rather than ids.Count.
                    DialogService.Show($"Modified {Z.Length} cells in a time (HH:MM:SS) of {sw.Elapsed:hh\\:mm\\:ss\\.fff}!", EVRALIX.EFDC.EE_Config.ApplicationName());
                }
                else if (m_grid!=null)
                {
                    // Reached only when profile is the selected source, since the other two are
                    // tested above; a null grid skips it and leaves Z as averaged.
                    sw.Start();

                    // InterpolateProfile writes m_Z for every layer and returns no cell list,
                    // which is why the write-back below is skipped for profiles.
                    InterpolateProfile(ref Z);
                    progressBar1.Value = progressBar1.Maximum;
                    sw.Stop();
                    DialogService.Show($"Modified {Z.Length} cells in a time (HH:MM:SS) of {sw.Elapsed:hh\\:mm\\:ss\\.fff}!", EVRALIX.EFDC.EE_Config.ApplicationName());
           
                }
           
            //back value Z_origin
            if (!rdbProfile.Checked)
            {
                // A null ids list means every cell changed; otherwise only the listed cell indices
                // are written.
                if(m_clsId>=0)
                {
                    if(layerid>=0)
                    {
                        if(ids==null)
                        {
                            for (int i=0; i<m_celcnt;i++)
                                m_Z[m_clsId][i][layerid] = Z[i];
                        }
                        else
                        {
                            for (int ijk =0; ijk < ids.Count; ijk++) 
                            {
                                int i = ids[ijk];
                                m_Z[m_clsId][i][layerid] = Z[i];
                            }
                        }
                    }
                    else
                    {
                        // Every layer of the class receives the same value, so layers that
                        // differed before become uniform at the edited cells.
                        if (ids == null)
                        {
                            for (int i = 0; i < m_celcnt; i++)
                                for (int j = 0; j < m_lyrcnt; j++)
                                    m_Z[m_clsId][i][j] = Z[i];
                        }
                        else
                        {
                            for (int ijk = 0; ijk < ids.Count; ijk++)
                            {
                                int i = ids[ijk];
                                float val = Z[i];
                                for (int j = 0; j < m_lyrcnt; j++)
                                    m_Z[m_clsId][i][j] = Z[i];
                            }
                        }
                    }
                }
                else
                {
                    // With no class selected, the value goes to every class.
                    if(layerid>=0)
                    {
                        if (ids == null)
                        {
                            for (int i = 0; i < m_celcnt; i++)
                                for (int j = 0; j < m_clscnt; j++)
                                    m_Z[j][i][layerid] = Z[i];
                        }
                        else 
                        {
                            for (int ijk = 0; ijk < ids.Count; ijk++)
                            {
                                int i = ids[ijk];
                                for (int j = 0; j < m_clscnt; j++)
                                    m_Z[j][i][layerid] = Z[i];
                            }
                        }
                    }
                    else
                    {
                        if (ids == null)
                        {
                            for (int i = 0; i < m_celcnt; i++)
                                for (int j = 0; j < m_clscnt; j++)
                                    for (int k = 0; k < m_lyrcnt; k++)
                                        m_Z[j][i][k] = Z[i];
                        }
                        else
                        {
                        for (int ijk = 0; ijk < ids.Count; ijk++)
                            {
                                int i = ids[ijk];
                                for (int j = 0; j < m_clscnt; j++)
                                    for (int k = 0; k < m_lyrcnt; k++)
                                        m_Z[j][i][k] = Z[i];
                            }
                        }
                    }
                }
            }
            // OK stays disabled until at least one apply has run.
            btnSave.Enabled = true;
            Cursor = Cursors.Default ;
        }

        /// <summary>
        /// static interpolation with a given level
        /// </summary>
        /// <param name="level">given level size=LC</param>
        /// <param name="Z">Result Array size=LC</param>
        public List<int> SetValues(int layerId, float level, ref float[] Z)
        {
            // Passing null polygons makes the helper treat all cells as targets.
            var polygons = rdbRegions.Checked ? m_polygons : null; 
            List<int> ids = null;
            // The helper's mode codes differ from the tags: maximum (1) passes 2 and minimum (2)
            // passes 1, while replacement passes 0.
            switch (m_method)
            {
                case 0:
                    ids = Interpolation2D.SetValue(m_X, m_Y, ref Z, polygons, progressBar1, level, 0);
                    break;
                case 1:
                    ids = Interpolation2D.SetValue(m_X, m_Y, ref Z, polygons, progressBar1, level, 2);
                    break;
                case 2:
                    ids = Interpolation2D.SetValue(m_X, m_Y, ref Z, polygons, progressBar1, level, 1);
                    break;
            }

            // A null list means every cell was changed, so the whole length is counted.
            int count = ids != null ? ids.Count : Z.Length;

            DialogService.Show($"Modified {count} cells!", EVRALIX.EFDC.EE_Config.ApplicationName());
            return ids;
        }

        /// <summary>
        /// interpolate cell values from data
        /// </summary>
        /// <param name="layerid">zero-based layer id for current layer</param>
        /// <param name="level">the value uses when no matched data</param>
        /// <param name="Z">Result Array size=LC</param>
        public List<int> InterpolateXYZ(int layerId, float level, ref float[] Z)
        {
            List<int> ids = null;
            var polygons = rdbRegions.Checked ? m_polygons : null;
            // IDW uses the grid, m_files, and the quadrant, neighbour and power settings from
            // btnMore_Click; like SetValues, it returns the changed cells.
            switch (m_method)
            {    
                //idw
            case 0:
                    ids = global::Interpolations.Interpolate(m_grid, ref Z, m_files, polygons, progressBar1, m_quads, m_neighbours, m_power);
                    break;
                //set max value
                case 1:
                    ids = Interpolation2D.SetValue(m_X, m_Y, ref Z, polygons, progressBar1, level, 2);
                    break;
                //set min value
                case 2:
                    ids = Interpolation2D.SetValue(m_X, m_Y, ref Z, polygons, progressBar1, level, 1);
                    break;
            }
            return ids;
        }

        /// <summary>
        /// Returns one flag per grid cell, true when the cell center lies inside any Polyline3D of
        /// any layer. With no polygons, or no polyline among them, every flag is true.
        /// </summary>
        private bool[] GetCells(List<OverlayLayer> polygons)
        {
            bool[] cells = new bool[m_grid.Cells.Count];

            cells = Enumerable.Repeat(false, m_grid.Cells.Count).ToArray();
            
            // Records whether any polyline was seen at all; other object types do not count.
            bool hasChecked = false;
            if (polygons != null) {
                foreach (var layer in polygons)
                    foreach (var obj in layer.Objects)
                        if (obj is Polyline3D)
                        {
                            if (!hasChecked)
                                hasChecked = true;
                            var polygon = obj as Polyline3D;

                            for (int i = 0; i < m_grid.Cells.Count; i++) {
                                // Tests the cell center, not the cell outline, so a cell that only
                                // partly overlaps a polygon is included only if its center falls
                                // inside.
                                if (PointInPolygon.CrossingsTest(new Point3D(m_X[i], m_Y[i], 0), polygon.Points, false))
                                    cells[i] = true;
                            }
                        }
            }
            // If no polyline was found there is no filter, so all cells are flagged.
            if (!hasChecked)
                cells = Enumerable.Repeat(true, m_grid.Cells.Count).ToArray();
               
            return cells;
        }
        
        /// <summary>
        /// Loads every profile path from m_data, links profiles to cells, then interpolates a value
        /// at each flagged cell center for each layer and writes it straight into m_Z. Z is reused
        /// for each layer and ends up holding the last layer's values.
        /// </summary>
        public void InterpolateProfile(ref float[] Z)
        {
            VerticalProfileData vpData = new VerticalProfileData();
            // Scatter entries are OverlayLayer objects, so the type filter skips them.
            foreach (var data in m_data.OfType<string>())
                vpData.ReadFromFile(data);

            var polygons = rdbRegions.Checked ? m_polygons : null;
            var cells = GetCells(polygons);

            int n = 0;
            // Clears links left from an earlier run before the new ones are added.
            vpData.ClearUses();

            // n counts cells in step with the foreach, so cells[n] is the flag for the current
            // cell.
            foreach (var cell in m_grid.Cells)
            {
                // A flagged cell is linked to the first profile at once; an unflagged cell is
                // linked only to the first profile whose point lies inside it. The break keeps one
                // link per cell.
                foreach (var p in vpData.Profiles)
                    if (cells[n] || (!cells[n] && cell.Contains((double)p.X, (double)p.Y, false))) {
                        // Uniform vertical grids link by zero-based cell index and depth; other
                        // options pass the cell itself and the layer count.
                        if (m_grid.ControlData.GridVertical.Option == EVRALIX.Data.InputDataModels.Grid.VerticalGridOption.Uniform)
                            vpData.AddUses(p, m_grid, cell.ID - 1, cell.Depth);
                        else
                            vpData.AddUses(p, m_grid, cell, m_grid.KC);
                        break;
                    }
                n++;
            }
            // Must follow all AddUses calls and come before Interpolate.
            vpData.PrepareUses();

            for (int i = 0; i < m_lyrcnt; i++) {
                for (int j = 0; j < m_celcnt; j++) {
                    // Unflagged cells keep their values in m_Z for every layer.
                    if (!cells[j])
                        continue;
                    Z[j] = vpData.Interpolate(m_X[j], m_Y[j], i, m_power, m_neighbours);
                    // Example: an interpolated -0.4 becomes 0 unless m_type is 2.
                    if (m_type != 2)   // Classed is not need to < 0 limit of values
                    {
                        if (Z[j] < 0)
                            Z[j] = 0;
                    }
                    if (m_clsId >= 0)
                        m_Z[m_clsId][j][i] = Z[j];
                    else {
                        for (int k = 0; k < m_clscnt; k++)
                            m_Z[k][j][i] = Z[j];
                    }
                }
            }
        }
        /// <summary>
        /// This handler and rdbAllLayer_CheckedChanged set the same state, so the selector follows
        /// rdbOneLayer whichever button changed.
        /// </summary>
        private void rdbOneLayer_CheckedChanged(object sender, EventArgs e)
        {
            nudLayer.Enabled = rdbOneLayer.Checked;
        }

        private void rdbAllLayer_CheckedChanged(object sender, EventArgs e)
        {
            nudLayer.Enabled = rdbOneLayer.Checked;
        }

        /// <summary>
        /// Loads the three IDW settings into the shared EE_General.GenOpts, shows frmOptionView,
        /// and reads them back on OK. The entry order (power, neighbours, quadrants) must match the
        /// reads below.
        /// </summary>
        private void btnMore_Click(object sender, EventArgs e)
        {
            int n = 3;
            EE_General.GenOpts.Caption = "Interpolation Options";
            EE_General.GenOpts.nOpts = n;
            EE_General.GenOpts.Prompt = new string[n];
            EE_General.GenOpts.Def = new string[n];
            EE_General.GenOpts.DefToolTips = new string[n];
            EE_General.GenOpts.Prompt[0] = "Order of IDW Interpolation";
            EE_General.GenOpts.Def[0] = m_power.ToString();
            EE_General.GenOpts.Prompt[1] = "Number of Neighbour Points";
            EE_General.GenOpts.Def[1] = m_neighbours.ToString();
            EE_General.GenOpts.Prompt[2] = "Number of Quadrants";
            EE_General.GenOpts.Def[2] = m_quads.ToString();

            frmOptionView genOptionsForm = new frmOptionView(null, false);
            if (genOptionsForm.ShowDialog(this) == DialogResult.OK) {
                // Text that fails to parse sets the field to 0, since TryParse writes 0 on
                // failure; entering "abc" for neighbours gives m_neighbours = 0.
                double.TryParse(EE_General.GenOpts.Def[0], out m_power);
                int.TryParse(EE_General.GenOpts.Def[1], out m_neighbours);
                int.TryParse(EE_General.GenOpts.Def[2], out m_quads);
            }
        }

        private void SetToolTips()
        {
            // One ToolTip component serves all the controls of this form.
            ToolTip ctip = new ToolTip();
            ctip.SetToolTip(rdbMesh, "All grid cells will be modified");
            ctip.SetToolTip(rdbRegions, "Only grid cells inside polygons will be modified");
            ctip.SetToolTip(rdbConst, "Modify with a constant value");
            ctip.SetToolTip(txtLevel, "Value to set grid cells");
            ctip.SetToolTip(cbxClass, "Select the class to update");
            ctip.SetToolTip(rdbAllLayer, "All layers will be modified");
            ctip.SetToolTip(rdbOneLayer, "Only specified layer will be modified");
            ctip.SetToolTip(rdbProfile, "Modify with profile data from files");
            ctip.SetToolTip(rdbXYZ, "Modify with data points from files");
            ctip.SetToolTip(rdbReplace, "Update grid cells with interpolated values from data");
            ctip.SetToolTip(rdbMax, "Update a grid cell only if the data is higher its value");
            ctip.SetToolTip(rdbMin, "Update a grid cell only if the data is lower its value");
            ctip.SetToolTip(lstLine, "List of polygon files for cell checking");
            ctip.SetToolTip(btnAddLine, "Add a polygon file");
            ctip.SetToolTip(btnDelLine, "Remove the selected polygon file");
            ctip.SetToolTip(lstPoint, "List of data files will be used");
            ctip.SetToolTip(btnAddPoint, "Add a XYZ scatter data file");
            ctip.SetToolTip(btnDelPoint, "Remove the selected XYZ scatter data file");
            ctip.SetToolTip(btnInterp, "Start processing for grid cells");
            ctip.SetToolTip(btnSave, "Apply the changes to grid cells and return");
            ctip.SetToolTip(btnClose, "Close this form without changing grid cells");
            ctip.SetToolTip(btnMore, "Interpolation options");
        }

        private void cbxClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only group 5 syncs the bed-unit radio buttons to the module's BedInputUnits setting,
            // and only with a module, which this form's constructor does not give.
            if (m_type == 5 && m_toxmod != null)
            {
                _ = m_Classes[cbxClass.SelectedIndex];
                // BedInputUnits 0, 1 and 2 select unit volume, mass per sediment and unit area;
                // any other value leaves the radio buttons as they are.
                if(m_toxmod.ControlData.BedInputUnits == 0)
                {
                    rdbUnitVolume.Checked = true;
                }
                if (m_toxmod.ControlData.BedInputUnits == 1)
                {
                    rdbMassToxSed.Checked = true;
                }
                if (m_toxmod.ControlData.BedInputUnits == 2)
                {
                    rdbUnitArea.Checked = true;
                }
            }
        }
        /// <summary>
        /// Drops edits by pointing the working array back at the caller's array; the button's
        /// DialogResult of Cancel then closes the form, and Results returns the array as it was
        /// passed.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            m_Z = m_Z_origin;
        }

    }
}
