/*
 * Edits a hydrodynamic module's vertical eddy viscosity and diffusivity settings in a dialog. On
 * load, SetControls copies AVO, ABO, ISAVBMN, ABMX and AVMX from m_hyd into the controls, and OK
 * runs GetControls to parse them back into the same fields. A negative AVO marks spatial
 * variation. With that flag on, Assign opens a 2D interpolation dialog that fills a per-cell AVO
 * or ABO map, and the map's average is shown. SetControls and the event handlers read m_hyd and
 * m_model, so the form must be built with the two-argument constructor.
 */
using System;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
	/// <summary>
	/// Summary description for frmVerticalTurbulence_OrigMY.
	/// </summary>
	public partial class frmVerticalTurbulence_OrigMY : frmBase
	{

        private Model m_model;
        private HydrodynamicModule m_hyd;

        public frmVerticalTurbulence_OrigMY()
        {
            InitializeComponent();
        }

        public frmVerticalTurbulence_OrigMY(Model model, HydrodynamicModule hyd) : this( )
		{
            m_model = model;
            m_hyd = hyd;
        }

        public void SetControls(Model model)
        {
            if (model == null)
                return;

            cbxCoefficient.SelectedIndex = 0;

            grpVertical.Visible = true;
            // Only magnitudes are shown, because the sign of AVO is carried by the Spatially Vary
            // box; AVO = -1.0 shows "1" and checks it.
            txtEFDCAVO.Text = Math.Abs(m_hyd.AVO).ToString();
            txtEFDCABO.Text = Math.Abs(m_hyd.ABO).ToString();

            chkSpatial.Checked = (m_hyd.AVO < 0);

            chkISAVBMN.Checked = (m_hyd.ISAVBMN > 0);

            txtABMX.Text = m_hyd.ABMX.ToString();
            txtAVMX.Text = m_hyd.AVMX.ToString();

            // Setting Checked raises CheckedChanged only when the value changes, so the handler is
            // called directly to sync the max boxes' enabled state when ISAVBMN is 0.
            chkISAVBMN_CheckedChanged(null, null);
            
        }

        public void GetControls()
        {
            // On a parse failure, TryParse writes 0 to the field, so unreadable text stores 0
            // rather than keeping the old value.
            double.TryParse(txtEFDCAVO.Text, out m_hyd.AVO);
            double.TryParse(txtEFDCABO.Text, out m_hyd.ABO);
            // The flag is stored back into AVO's sign: "1" with the box checked stores -1, and
            // without it stores 1.
            if( chkSpatial.Checked )
            {
                m_hyd.AVO = - 1 * Math.Abs(m_hyd.AVO);
            }
            else
            {
                m_hyd.AVO = Math.Abs( m_hyd.AVO );
            }
            
            m_hyd.ISAVBMN = chkISAVBMN.Checked ? 1 : 0;
            double.TryParse(txtABMX.Text, out m_hyd.ABMX );
            double.TryParse(txtAVMX.Text, out m_hyd.AVMX );
            
            // These checks only show a message; the parsed values are already stored, and the OK
            // button's DialogResult still closes the form.
            if (chkISAVBMN.Checked)
            {
                m_hyd.ISAVBMN = 1;
                //Ensure the max is correct
                if (m_hyd.ABMX < m_hyd.ABO)
                {
                    SystemHelpers.DialogService.Show("You have activated maximum Vertical Molecular Diffusuvities but the Max specified is < Background/Constant.  Please correct.", EE_Config.ApplicationName(), MessageBoxButtons.OK);
                }
                if (m_hyd.AVMX < m_hyd.AVO)
                {
                    SystemHelpers.DialogService.Show("You have activated maximum Vertical Viscosities but the Max specified is < Background/Constant.  Please correct.", EE_Config.ApplicationName(), MessageBoxButtons.OK);
                    return;
                }
            }
            else
            {
                m_hyd.ISAVBMN = 0;
            }


        }
        #region GUI Events 

        private void chkSpatial_CheckedChanged(object sender, System.EventArgs e)
        {
            label29.Visible = chkSpatial.Checked;
            cbxCoefficient.Visible = chkSpatial.Checked;
            btnAssign.Visible = chkSpatial.Checked;

            txtEFDCAVO.Enabled = !chkSpatial.Checked;
            txtEFDCABO.Enabled = !chkSpatial.Checked;
            lblAverageValue.Visible = chkSpatial.Checked;
            txtAverageValue.Visible = chkSpatial.Checked;

            // The average always comes from MapAVO, whichever coefficient the combo box selects.
            txtAverageValue.Text = GetAverage(m_hyd.MapAVO)[0].ToString();
        }

        /// <summary>
        /// Returns {average, min, max} over the first Grid.LC cells, skipping NaN, so data must
        /// hold at least LC entries. Example: {2, NaN, 4} with LC = 3 gives sum 6, count 2, result
        /// {3, 2, 4}. Null input, or no valid cells, gives {0, 0, 0}.
        /// </summary>
        public float[] GetAverage(float[] data)
		{
            float avg = 0;
            float sum = 0;
            float min = float.MaxValue, max = float.MinValue;
            int count = 0;

            if (data != null)
            {
                for (int ic = 0; ic < m_model.Grid.LC; ++ic)
                {
                    if (!float.IsNaN(data[ic]))
                    {
                        sum += data[ic];
                        if (min > data[ic])
                            min = data[ic];
                        if (max < data[ic])
                            max = data[ic];
                        ++count;
                    }
                }
            }

            if (count > 0)
            {
                // When every valid cell holds the same value, that value is returned as is, rather
                // than sum/count with its float rounding.
                avg = min == max ? min : sum / count;
                return new float[3] { avg, min, max };
            }
            return new float[3] { avg, 0, 0 };
		}

        private void btnAssign_Click(object sender, System.EventArgs e)
        {
            if (cbxCoefficient.SelectedIndex == 0)
            {
                // A missing map is created zero-filled at one entry per cell, so the interpolation
                // dialog always has an array to edit. The map is replaced only when that dialog
                // returns OK.
                if (m_hyd.MapAVO == null)
                    m_hyd.MapAVO = new float[m_model.Grid.LC];

                frmInterp2D frmInterp = new frmInterp2D(m_model .Grid, m_hyd.MapAVO);
                frmInterp.Text = string.Format("{0}: {1}", Constants.InterpolationFormTitle, "AVO");
                Utilities.SetControlCenter(this, frmInterp);
                if (frmInterp.ShowDialog(this) == DialogResult.OK)
                {
                    m_hyd.MapAVO = frmInterp.Results;
                    txtAverageValue.Text = GetAverage(m_hyd.MapAVO)[0].ToString();
                }
            }
            else if (cbxCoefficient.SelectedIndex == 1)
            {
                if (m_hyd.MapABO == null)
                    m_hyd.MapABO = new float[m_model.Grid.LC];

                frmInterp2D frmInterp = new frmInterp2D(m_model .Grid, m_hyd.MapABO);
                frmInterp.Text = string.Format("{0}: {1}", Constants.InterpolationFormTitle, "ABO");
                Utilities.SetControlCenter(this, frmInterp);
                if (frmInterp.ShowDialog(this) == DialogResult.OK)
                {
                    m_hyd.MapABO = frmInterp.Results;
                    txtAverageValue.Text = GetAverage(m_hyd.MapABO)[0].ToString();
                }
            }
        }

        private void chkISAVBMN_CheckedChanged(object sender, System.EventArgs e)
        {
            txtAVMX.Enabled = chkISAVBMN.Checked;
            txtABMX.Enabled = chkISAVBMN.Checked;
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            GetControls();
        }

        private void frmHydroTurbAVBO_Load(object sender, System.EventArgs e)
        {
            SetControls(m_model);
        }

        #endregion GUI Events
    }
}
