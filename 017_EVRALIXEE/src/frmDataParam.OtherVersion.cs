/*
 * Shows and edits numeric parameters in a two-column grid of label and value cells, in one of two
 * modes: the parameters of a single data series, or the model's ice settings. ShowValues fills six
 * rows shared by every series (location and time conversion), and wind or atmospheric series add
 * their own rows after them. ShowParamIce instead hides the name box and lists ice values whose
 * rows depend on the model's ISICE option. On OK, whether m_series is set decides which mode is
 * written back. The readers parse cells by the same fixed row indices the display methods used, so
 * both sides must stay in the same row order.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE.Base;

namespace EVRALIX.EE
{
    /// <summary>
    /// For modifing the time and units of each series, and assign series to a location (a CM). 
    /// </summary>
    public partial class frmDataParam : frmBase
    {
        /// <summary>
        /// Null until ShowValues receives a non-null series; while it stays null the OK button
        /// treats the dialog as the ice editor.
        /// </summary>
        EFDC_DataSeries m_series = null;
        /// <summary>
        /// Source of the atmospheric and ice settings; only the model constructor sets it, so
        /// ShowParamAtm and ShowParamIce rely on that constructor having been used.
        /// </summary>
        EFDC.Model m_model = null;

        /// <summary>
        /// Leaves m_model null, which makes ShowParamIce and GetParamIce return without doing
        /// anything; unlike the model constructor it also lets the grid size its header row to fit
        /// the column titles.
        /// </summary>
        public frmDataParam()
        {
            InitializeComponent();
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);            
            dgvParam.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        }

        /// <summary>
        /// Keeps the model so the atmospheric and ice views can read and write its modules.
        /// </summary>
        public frmDataParam(EVRALIX.EFDC.Model model)
        {
            InitializeComponent();
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);            
            m_model = model;
        }

        /// <summary>
        /// A null series returns at once and leaves the form and m_series unchanged.
        /// </summary>
        public void ShowValues(EFDC_DataSeries series)
        {
            if (series == null) return;
            m_series = series;
            txbName.Text = m_series.Name;
            // Sets the six shared rows first; the wind or atmospheric method called next raises
            // the count (to 9 or 23) before rows 0–5 are filled, so those rows exist in every
            // case.
            dgvParam.RowCount = 6;

            // These are two separate checks rather than else-if, so a series passing both would
            // run both display methods, and the later one sets the final row count.
            if (series is WindDataSeries)
            {
                ShowParamWind((WindDataSeries)m_series);
            }
            if (series is AtmosphericDataSeries)
            {
                ShowParamAtm((AtmosphericDataSeries)m_series);
            }

            string format = null;
            // Shared by all
            dgvParam.Rows[0].Cells[0].Value = "Longitude (deg.)";
            // Longitude and latitude go into the cells as raw doubles, while X, Y and the time
            // values are turned into strings with the length and time formats from Settings.
            dgvParam.Rows[0].Cells[1].Value = m_series.Longitude;
            dgvParam.Rows[0].Cells[1].ToolTipText = "Longitude of the location in decimal degrees";
            dgvParam.Rows[1].Cells[0].Value = "Latitude (deg.)";
            dgvParam.Rows[1].Cells[1].Value = m_series.Latitude;
            dgvParam.Rows[1].Cells[1].ToolTipText = "Latitude of the location in decimal degrees";
            format = Settings.LengthFormat;
            dgvParam.Rows[2].Cells[0].Value = "X (m)";
            dgvParam.Rows[2].Cells[1].Value = m_series.X.ToString(format);
            dgvParam.Rows[2].Cells[1].ToolTipText = "UTM X coordinate in meters";
            dgvParam.Rows[3].Cells[0].Value = "Y (m)";
            dgvParam.Rows[3].Cells[1].Value = m_series.Y.ToString(format);
            dgvParam.Rows[3].Cells[1].ToolTipText = "UTM Y coordinate in meters";
            format = Settings.TimeFormat;
            dgvParam.Rows[4].Cells[0].Value = "Time Scale (sec.)";
            dgvParam.Rows[4].Cells[1].Value = m_series.TimeScale.ToString(format);
            dgvParam.Rows[4].Cells[1].ToolTipText = "Scale factor for time conversion to seconds";
            dgvParam.Rows[5].Cells[0].Value = "Time Offset (sec.)";
            dgvParam.Rows[5].Cells[1].Value = m_series.TimeOffset.ToString(format);
            dgvParam.Rows[5].Cells[1].ToolTipText = "Time offset in seconds";

            // Row header
            for (int i = 0; i < dgvParam.RowCount; i++)
                dgvParam.Rows[i].HeaderCell.Value = string.Format("{0}", i + 1);
        }

        /// <summary>
        /// Writes rows 0–5 back to the series in the order ShowValues laid them out; each current
        /// property value is passed as the second argument of ParseDblSafe.
        /// </summary>
        void GetParameters(EFDC_DataSeries series)
        {
            try
            {
                // A cell with no value becomes the text "0" before parsing, so a blank cell is
                // parsed as zero rather than being skipped.
                series.Longitude = Utilities.ParseDblSafe(dgvParam.Rows[0].Cells[1].Value?.ToString() ?? "0", series.Longitude);
                series.Latitude = Utilities.ParseDblSafe(dgvParam.Rows[1].Cells[1].Value?.ToString() ?? "0", series.Latitude);
                series.X = Utilities.ParseDblSafe(dgvParam.Rows[2].Cells[1].Value?.ToString() ?? "0", series.X);
                series.Y = Utilities.ParseDblSafe(dgvParam.Rows[3].Cells[1].Value?.ToString() ?? "0", series.Y);
                series.TimeScale = Utilities.ParseDblSafe(dgvParam.Rows[4].Cells[1].Value?.ToString() ?? "0", series.TimeScale);
                series.TimeOffset = Utilities.ParseDblSafe(dgvParam.Rows[5].Cells[1].Value?.ToString() ?? "0", series.TimeOffset);
            }
            catch (Exception ex)
            {
                // The exception is reported to Sentry and swallowed, so properties assigned before
                // the failing line keep their new values and the rest keep their old ones.
                Sentry.SentrySdk.CaptureException(ex);
            }
        }

        /// <summary>
        /// Extends the grid to rows 6–8 with default ToString text, without any format from
        /// Settings.
        /// </summary>
        void ShowParamWind(WindDataSeries series)
        {
            dgvParam.RowCount = 9;
            dgvParam.Rows[6].Cells[0].Value = "Anemometer Height (m)";
            dgvParam.Rows[6].Cells[1].Value = series.WIND_HEIGHT.ToString();
            dgvParam.Rows[6].Cells[1].ToolTipText = "The height above the ground at which the wind speed is measured";
            dgvParam.Rows[7].Cells[0].Value = "Speed Conversion to m/sec";
            dgvParam.Rows[7].Cells[1].Value = series.WINDSCT.ToString();
            dgvParam.Rows[7].Cells[1].ToolTipText = "Factor for wind speed conversion to m/sec";
            dgvParam.Rows[8].Cells[0].Value = "Wind Direction Option";
            dgvParam.Rows[8].Cells[1].Value = series.ISWDINT.ToString();
            dgvParam.Rows[8].Cells[1].ToolTipText = "Direction convention: 0 = direction to; 1 = direction from; 2 = east and north velocity components";
        }

        void GetParamWind(WindDataSeries series)
        {
        }

        /// <summary>
        /// Mixes two sources: IRELH and the conversion factors come from the series itself, while
        /// the booleans, solar distribution and the heat and bed coefficients come from the model's
        /// shared atmospheric module.
        /// </summary>
        void ShowParamAtm(AtmosphericDataSeries series)
        {
            AtmosphericModule atm = m_model.AtmModule;
            // 23 rows means the 6 shared rows plus 17 atmospheric rows, numbered 6 to 22.
            dgvParam.RowCount = 23;
            dgvParam.Rows[6].Cells[0].Value = "Use Humidity";
            dgvParam.Rows[6].Cells[1].Value = series.IRELH.ToString();
            dgvParam.Rows[6].Cells[1].ToolTipText = "0 use Twet, =1 use Relative Humidity";
            dgvParam.Rows[7].Cells[0].Value = "Compute Solar Rad.?";
            // Boolean settings are shown as the words YES or NO rather than as True or False.
            dgvParam.Rows[7].Cells[1].Value = atm.IsComputeSolRad ? "YES" : "NO";
            dgvParam.Rows[7].Cells[1].ToolTipText = "YES to compute solar radiation from lat/long & cloud cover";
            dgvParam.Rows[8].Cells[0].Value = "Use Shade?";
            dgvParam.Rows[8].Cells[1].Value = atm.IsUseShade ? "YES" : "NO";
            dgvParam.Rows[8].Cells[1].ToolTipText = "YES to use shading factor";
            dgvParam.Rows[9].Cells[0].Value = "Rain Conversion to m/sec.";
            dgvParam.Rows[9].Cells[1].Value = series.RAINCVT.ToString();
            dgvParam.Rows[9].Cells[1].ToolTipText = "Factor for conversion rainfall to m/sec: inch/day=0.0254m/86400s=2.94E-7m/s, inch/h=7.05556E-6m/s";
            dgvParam.Rows[10].Cells[0].Value = "Evap. Conversion to m/sec.";
            dgvParam.Rows[10].Cells[1].Value = series.EVAPCVT.ToString();
            dgvParam.Rows[10].Cells[1].ToolTipText = "Factor for conversion evaporation to m/sec, if <0 then evaporation is internally computed";
            dgvParam.Rows[11].Cells[0].Value = "Solar Rad. Conversion to W/m²";
            dgvParam.Rows[11].Cells[1].Value = series.SOLRCVT.ToString();
            dgvParam.Rows[11].Cells[1].ToolTipText = "Factor for conversion Solar SW Radiation to Joules/s/sq meter (Watts/m²)";
            dgvParam.Rows[12].Cells[0].Value = "Cloud Cover Multiplier";
            dgvParam.Rows[12].Cells[1].Value = series.CLDCVT.ToString();
            dgvParam.Rows[12].Cells[1].ToolTipText = "Multiplier for adjusting cloud cover";
            dgvParam.Rows[13].Cells[0].Value = "Solar Rad. Distribution";
            dgvParam.Rows[13].Cells[1].Value = atm.IASWRAD.ToString();
            dgvParam.Rows[13].Cells[1].ToolTipText = "0 distribute SW Sol Rad over water col and into bed, =1 all to surf layer";
            dgvParam.Rows[14].Cells[0].Value = "Evaporative Transfer Coefficient";
            dgvParam.Rows[14].Cells[1].Value = atm.REVC0.ToString();
            dgvParam.Rows[14].Cells[1].ToolTipText = "1000*Evaporative transfer coeff, REVC<0 use wind spd depd drag coeff";
            dgvParam.Rows[15].Cells[0].Value = "Convective Heat Transfer Coefficient";
            dgvParam.Rows[15].Cells[1].Value = atm.RCHC0.ToString();
            dgvParam.Rows[15].Cells[1].ToolTipText = "1000*convective heat transfer coeff, REVC<0 use wind spd depd drag coeff";
            dgvParam.Rows[16].Cells[0].Value = "Slow SW Rad. Attenuation (1/m)";
            dgvParam.Rows[16].Cells[1].Value = atm.SWRATNS.ToString();
            dgvParam.Rows[16].Cells[1].ToolTipText = "Slow scale Solar SW Radiation attenuation coefficient 1/meters";
            dgvParam.Rows[17].Cells[0].Value = "Fast Attenuation Coefficient (1/m)";
            dgvParam.Rows[17].Cells[1].Value = atm.SWRATNF.ToString();
            dgvParam.Rows[17].Cells[1].ToolTipText = "Fast scale Solar SW Radiation attenuation coefficient 1/meters";
            dgvParam.Rows[18].Cells[0].Value = "Fraction Attenuated Fast";
            dgvParam.Rows[18].Cells[1].Value = atm.FSWRATF.ToString();
            dgvParam.Rows[18].Cells[1].ToolTipText = "Fraction of Solar SW Radiation attenuated fast  0<FSWRATF<1";
            dgvParam.Rows[19].Cells[0].Value = "Depth of Active Bed Temperature";
            dgvParam.Rows[19].Cells[1].Value = atm.TEMTHKO.ToString();
            dgvParam.Rows[19].Cells[1].ToolTipText = "Depth or thickness of active bed temperature layer, meters";
            dgvParam.Rows[20].Cells[0].Value = "Initial Bed Temperature";
            dgvParam.Rows[20].Cells[1].Value = atm.TEMBO.ToString();
            dgvParam.Rows[20].Cells[1].ToolTipText = "initial bed temperature";
            dgvParam.Rows[21].Cells[0].Value = "Convective Heat Coefficient";
            dgvParam.Rows[21].Cells[1].Value = atm.HTBED1.ToString();
            dgvParam.Rows[21].Cells[1].ToolTipText = "Convective ht coefficient between bed and bottom water layer";
            dgvParam.Rows[22].Cells[0].Value = "Heat Transfer Coefficient";
            dgvParam.Rows[22].Cells[1].Value = atm.HTBED2.ToString();
            dgvParam.Rows[22].Cells[1].ToolTipText = "Heat trans coefficient between bed and bottom water layer, m/sec";
        }

        void GetParamAtm(AtmosphericDataSeries series)
        {
        }

        /// <summary>
        /// Turns the form into the ice editor by retitling it and hiding the series name controls;
        /// only the value column of the grid is used afterwards.
        /// </summary>
        public void ShowParamIce()
        {
            if (m_model == null) return;
            Text = "Ice Parameters";
            lblSerie.Visible = false;
            txbName.Visible = false;
            // For example, ISICE = 3 gives 12 rows, with row 1 showing CDICE and rows 2–11 the ice
            // thermodynamic values; ISICE = 2 gives 2 rows, with row 1 showing RICETHKMAX.
            if (m_model.ISICE > 2) dgvParam.RowCount = 12;
            else dgvParam.RowCount = 2;
            //----------------------------------------------------------------------
            // Icing coefficient ISICE
            //----------------------------------------------------------------------
            dgvParam.Rows[0].Cells[0].Value = "Water Temperature at Ice Contact (ISICE<=2):";
            dgvParam.Rows[0].Cells[1].Value = m_model.IceModule.TEMPICE.ToString();
            // Row 1 changes meaning with ISICE: the ice thickness when it equals 2, and the
            // ice/water drag coefficient in every other case.
            if (m_model.ISICE == 2)
            {
                dgvParam.Rows[1].Cells[0].Value = "Ice Thickness (m)";
                dgvParam.Rows[1].Cells[1].Value = m_model.IceModule.RICETHKMAX.ToString();
            }
            else
            {
                dgvParam.Rows[1].Cells[0].Value = "Drag Coefficient for Ice/Water Contact:";
                dgvParam.Rows[1].Cells[1].Value = m_model.CDICE.ToString();
            }
            if (m_model.ISICE > 2)
            {
                dgvParam.Rows[2].Cells[0].Value = "Coefficient of Water-Ice Heat Exchange (W/m²/C):";
                dgvParam.Rows[2].Cells[1].Value = m_model.IceModule.HWI.ToString();
                dgvParam.Rows[3].Cells[0].Value = "Reflection Fraction of Solar Radiation (Albedo 0-1):";
                dgvParam.Rows[3].Cells[1].Value = m_model.IceModule.ALBEDO.ToString();
                dgvParam.Rows[4].Cells[0].Value = "Fraction of the Incoming Solar Radiation Absorbed in the Ice Surface (0-1):";
                dgvParam.Rows[4].Cells[1].Value = m_model.IceModule.BETAI.ToString();
                dgvParam.Rows[5].Cells[0].Value = "Ice Light Extinction Coefficient (1/m):";
                dgvParam.Rows[5].Cells[1].Value = m_model.IceModule.GAMMAI.ToString();
                dgvParam.Rows[6].Cells[0].Value = "Minimum Ice Cover Thickness (m):";
                dgvParam.Rows[6].Cells[1].Value = m_model.IceModule.ICETHMN.ToString();
                dgvParam.Rows[7].Cells[0].Value = "Maximum Ice Cover Thickness (m):";
                dgvParam.Rows[7].Cells[1].Value = m_model.IceModule.ISICETHK.ToString();
                dgvParam.Rows[8].Cells[0].Value = "Ice Density (kg/m³):";
                dgvParam.Rows[8].Cells[1].Value = m_model.IceModule.RHOI.ToString();
                dgvParam.Rows[9].Cells[0].Value = "Frazil Ice Rise Velocity (m/s):";
                dgvParam.Rows[9].Cells[1].Value = m_model.IceModule.RISEVEL.ToString();
                dgvParam.Rows[10].Cells[0].Value = "Ice Melt Factor,  <1 to Reduce, >1 to Increase:";
                dgvParam.Rows[10].Cells[1].Value = m_model.IceModule.MELTFACTOR.ToString();
                dgvParam.Rows[11].Cells[0].Value = "Use Ryan Harleman Wind Function:";
                dgvParam.Rows[11].Cells[1].Value = m_model.IceModule.ISRHEVAP.ToString();
            }
            // Row header
            for (int i = 0; i < dgvParam.RowCount; i++)
                dgvParam.Rows[i].HeaderCell.Value = string.Format("{0}", i + 1);
        }

        /// <summary>
        /// Follows the same ISICE branches as ShowParamIce, so ISICE must not change between
        /// showing and saving, or row 1 would be written into the wrong field.
        /// </summary>
        void GetParamIce()
        {
            if (m_model == null) return;
            m_model.IceModule.TEMPICE = Utilities.ParseDblSafe(dgvParam.Rows[0].Cells[1].Value?.ToString() ?? "0", m_model.IceModule.TEMPICE);
            if (m_model.ISICE == 2)
                m_model.IceModule.RICETHKMAX = Utilities.ParseDblSafe(dgvParam.Rows[1].Cells[1].Value?.ToString() ?? "0", m_model.IceModule.RICETHKMAX);
            else
                m_model.CDICE = Utilities.ParseDblSafe(dgvParam.Rows[1].Cells[1].Value?.ToString() ?? "0", m_model.CDICE);
            if (m_model.ISICE > 2)
            {
                m_model.IceModule.HWI = Utilities.ParseDblSafe(dgvParam.Rows[2].Cells[1].Value?.ToString() ?? "0", m_model.IceModule.HWI);
                m_model.IceModule.ALBEDO = Utilities.ParseDblSafe(dgvParam.Rows[3].Cells[1].Value?.ToString() ?? "0", m_model.IceModule.ALBEDO);
                m_model.IceModule.BETAI = Utilities.ParseDblSafe(dgvParam.Rows[4].Cells[1].Value?.ToString() ?? "0", m_model.IceModule.BETAI);
                m_model.IceModule.GAMMAI = Utilities.ParseDblSafe(dgvParam.Rows[5].Cells[1].Value?.ToString() ?? "0", m_model.IceModule.GAMMAI);
                m_model.IceModule.ICETHMN = Utilities.ParseDblSafe(dgvParam.Rows[6].Cells[1].Value?.ToString() ?? "0", m_model.IceModule.ICETHMN);
                // This row is parsed with ParseFltSafe, and the rise velocity flag below with
                // ParseInt, unlike the ParseDblSafe used for the other rows, so the parser follows
                // the type of each IceModule property.
                m_model.IceModule.ISICETHK = Utilities.ParseFltSafe(dgvParam.Rows[7].Cells[1].Value?.ToString() ?? "0", m_model.IceModule.ISICETHK);
                m_model.IceModule.RHOI = Utilities.ParseDblSafe(dgvParam.Rows[8].Cells[1].Value?.ToString() ?? "0", m_model.IceModule.RHOI);
                m_model.IceModule.RISEVEL = Utilities.ParseDblSafe(dgvParam.Rows[9].Cells[1].Value?.ToString() ?? "0", m_model.IceModule.RISEVEL);
                m_model.IceModule.MELTFACTOR = Utilities.ParseDblSafe(dgvParam.Rows[10].Cells[1].Value?.ToString() ?? "0", m_model.IceModule.MELTFACTOR);
                m_model.IceModule.ISRHEVAP = Utilities.ParseInt(dgvParam.Rows[11].Cells[1].Value?.ToString() ?? "0", m_model.IceModule.ISRHEVAP);
            }
        }


        /// <summary>
        /// A series, if one was shown, is saved first; only when no series was set are the grid
        /// rows read as ice parameters, because both modes share the same grid rows.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            SaveDataSeries();
            if (m_series == null)
                GetParamIce();
        }

        /// <summary>
        /// The name is copied from the text box exactly as typed; then the shared rows are parsed,
        /// followed by the hook for the series type, using the same type checks as ShowValues.
        /// </summary>
        private void SaveDataSeries()
        {
            if (m_series == null) return;
            m_series.Name = txbName.Text;
            GetParameters(m_series);
            if (m_series is WindDataSeries)
            {
                GetParamWind((WindDataSeries)m_series);
            }
            if (m_series is AtmosphericDataSeries)
            {
                GetParamAtm((AtmosphericDataSeries)m_series);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {

        }

        private void panel3_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Key handling for the grid is passed to the shared DataGrid helper together with this
        /// grid.
        /// </summary>
        private void dgvParam_KeyDown(object sender, KeyEventArgs e)
        {
            DataGrid.dgvData_KeyDown(sender, e, dgvParam);
        }

    }
}
