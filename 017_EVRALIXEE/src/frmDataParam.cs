/*
 * Shows either a data series' settings or the model's ice settings as label/value rows in a
 * two-column grid, and copies edited values back when OK is pressed. A caller builds the form with
 * a Model, then calls either ShowValues with a series or ShowParamIce before showing it. Which
 * path ran is remembered only through m_series: ShowValues sets it and ShowParamIce leaves it
 * null, and btnOK_Click branches on that. The show and get methods must agree on row indices,
 * because values are written to the grid as text and read back by row position alone.
 */
using EVRALIX.Common;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using System;
using System.Drawing;
using System.Windows.Forms;
using DataGrid = EVRALIX.Common.SystemHelpers.DataGrid;


namespace EVRALIX.EE
{
    public partial class frmDataParam : frmBase
    {
        #region Variables

        /// <summary>
        /// Set only by ShowValues, and only with a non-null series; while it stays null, OK routes
        /// the grid contents to the ice settings instead.
        /// </summary>
        private DataSeries m_series;
        /// <summary>
        /// Set only by the Model constructor; the parameterless constructor leaves it null, and
        /// GetParameters, ShowParamAtm, ShowParamIce and GetParamIce all read it.
        /// </summary>
        private Model m_model;
        

        #endregion



        #region Constructor

        /// <summary>
        /// Leaves m_model null, so a later ShowParamIce returns at once and shows an empty grid.
        /// </summary>
        public frmDataParam()
        {
            InitializeComponent();
            Common.Graphics.Icons.ApplyDialogIcon(this);

            dgvParam.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        }

        /// <summary>
        /// Stores the model whose temperature, atmospheric and ice settings the grid shows and
        /// edits.
        /// </summary>
        public frmDataParam(Model model)
        {
            InitializeComponent();
            Common.Graphics.Icons.ApplyDialogIcon(this);
            m_model = model;
        }

        #endregion



        #region Methods

        /// <summary>
        /// Rows 0-5 (location and time conversion) are common to every series; the type-specific
        /// helpers run first because they enlarge RowCount, which keeps existing rows, and rows 0-5
        /// are filled afterwards. A null series returns before anything changes, so m_series keeps
        /// its earlier value.
        /// </summary>
        public void ShowValues(DataSeries series)
        {
            if (series == null)
                return;

            m_series = series;

            txbName.Text = m_series.Name;
            // Base size for a plain series; ShowParamWind raises it to 9 and ShowParamAtm to 23.
            dgvParam.RowCount = 6;

            if (series is WindDataSeries)
                ShowParamWind((WindDataSeries)m_series);

            if (series is AtmosphericDataSeries)
                ShowParamAtm((AtmosphericDataSeries)m_series);


            dgvParam.Rows[0].Cells[0].Value = "Longitude (deg.)";
            dgvParam.Rows[0].Cells[1].Value = GeoreferencedCoordinateText.FormatGeographic(m_series.Station.Longitude);
            dgvParam.Rows[0].Cells[1].ToolTipText = "Longitude of the location in decimal degrees";

            dgvParam.Rows[1].Cells[0].Value = "Latitude (deg.)";
            dgvParam.Rows[1].Cells[1].Value = GeoreferencedCoordinateText.FormatGeographic(m_series.Station.Latitude);
            dgvParam.Rows[1].Cells[1].ToolTipText = "Latitude of the location in decimal degrees";

            dgvParam.Rows[2].Cells[0].Value = "X (m)";
            // A missing X shows as 0 formatted with LengthFormat, because GetValueOrDefault turns
            // a null coordinate into 0.
            dgvParam.Rows[2].Cells[1].Value = m_series.Station.X.GetValueOrDefault().ToString(Settings.LengthFormat);
            dgvParam.Rows[2].Cells[1].ToolTipText = "UTM X coordinate in meters";

            dgvParam.Rows[3].Cells[0].Value = "Y (m)";
            dgvParam.Rows[3].Cells[1].Value = m_series.Station.Y.GetValueOrDefault().ToString(Settings.LengthFormat);
            dgvParam.Rows[3].Cells[1].ToolTipText = "UTM Y coordinate in meters";

            dgvParam.Rows[4].Cells[0].Value = "Time Scale (sec.)";
            dgvParam.Rows[4].Cells[1].Value = m_series.TimeScale.ToString(Settings.TimeFormat);
            dgvParam.Rows[4].Cells[1].ToolTipText = "Scale factor for time conversion to seconds";

            dgvParam.Rows[5].Cells[0].Value = "Time Offset (sec.)";
            dgvParam.Rows[5].Cells[1].Value = m_series.TimeOffset.ToString(Settings.TimeFormat);
            dgvParam.Rows[5].Cells[1].ToolTipText = "Time offset in seconds";

            // Runs after every helper has set RowCount, so headers cover all rows; a wind series
            // gets headers "1" through "9".
            for (int i = 0; i < dgvParam.RowCount; i++)
                dgvParam.Rows[i].HeaderCell.Value = string.Format("{0}", i + 1);
        }

        /// <summary>
        /// Reads rows 0-5 back into the series in order: station, then time scale, then time
        /// offset. Any exception is sent to Sentry and swallowed, so a throw from ApplyEdits leaves
        /// the station and both time values as they were, while a throw in a later step keeps the
        /// updates made before it. The dialog still closes with OK in either case.
        /// </summary>
        private void GetParameters(DataSeries series)
        {
            try
            {
                // The four coordinate texts are handed over together with the model's UTM zone,
                // and the result replaces the whole Station object; an empty cell is passed as
                // null.
                series.Station = GeoreferencedCoordinateText.ApplyEdits(series.Station,
                    dgvParam.Rows[0].Cells[1].Value?.ToString(),
                    dgvParam.Rows[1].Cells[1].Value?.ToString(),
                    dgvParam.Rows[2].Cells[1].Value?.ToString(),
                    dgvParam.Rows[3].Cells[1].Value?.ToString(),
                    Settings.LengthFormat, m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone);
                // An empty cell is sent as the text "0", and the current TimeScale is passed as
                // the second argument.
                series.TimeScale = Parse.ParseDblSafe(dgvParam.Rows[4].Cells[1].Value?.ToString() ?? "0", series.TimeScale);
                series.TimeOffset = Parse.ParseDblSafe(dgvParam.Rows[5].Cells[1].Value?.ToString() ?? "0", series.TimeOffset);
            }
            catch (Exception ex)
            {
                Sentry.SentrySdk.CaptureException(ex);
            }
        }

        /// <summary>
        /// Adds three rows after the six common rows; the values are written with a plain ToString,
        /// not a settings format.
        /// </summary>
        private void ShowParamWind(WindDataSeries series)
        {
            // Grows the grid from 6 to 9 rows so that indices 6-8 exist before they are written.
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

        private void GetParamWind(WindDataSeries series)
        {
        }

        /// <summary>
        /// Adds rows 6-22. Rows 6 and 9-12 come from the series itself, while rows 7, 8 and 13-22
        /// show model-wide temperature and atmospheric settings, so the same values appear for
        /// every atmospheric series.
        /// </summary>
        private void ShowParamAtm(AtmosphericDataSeries series)
        {
            // Cached because rows 19, 21 and 22 all read from it; row 20 reaches the same BedHeat
            // object through the full path.
            var bedHeatExchange = m_model.TempModule.ControlData.BedHeat;

            // 23 rows: indices 0-5 for the common rows and 6-22 for the rows below.
            dgvParam.RowCount = 23;


            dgvParam.Rows[6].Cells[0].Value = "Use Humidity";
            dgvParam.Rows[6].Cells[1].Value = series.IRELH.ToString();
            dgvParam.Rows[6].Cells[1].ToolTipText = "0 use Twet, =1 use Relative Humidity";

            dgvParam.Rows[7].Cells[0].Value = "Compute Solar Rad.?";
            // Boolean settings are shown as the text "YES" or "NO", not as a checkbox.
            dgvParam.Rows[7].Cells[1].Value = m_model.AtmModule.ControlData.ComputeSolarRad ? "YES" : "NO";
            dgvParam.Rows[7].Cells[1].ToolTipText = "YES to compute solar radiation from lat/long & cloud cover";

            dgvParam.Rows[8].Cells[0].Value = "Use Shade?";
            dgvParam.Rows[8].Cells[1].Value = m_model.TempModule.ControlData.SolarRadiation.UseShading ? "YES" : "NO";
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
            dgvParam.Rows[13].Cells[1].Value = m_model.TempModule.ControlData.SolarRadiation.Option.ToString();
            dgvParam.Rows[13].Cells[1].ToolTipText = "0 distribute SW Sol Rad over water col and into bed, =1 all to surf layer";

            dgvParam.Rows[14].Cells[0].Value = "Evaporative Transfer Coefficient";
            dgvParam.Rows[14].Cells[1].Value = m_model.TempModule.ControlData.SurfaceHeat.Evaporative.Coefficient.ToString();
            dgvParam.Rows[14].Cells[1].ToolTipText = "1000*Evaporative transfer coeff, REVC<0 use wind spd depd drag coeff";

            dgvParam.Rows[15].Cells[0].Value = "Convective Heat Transfer Coefficient";
            dgvParam.Rows[15].Cells[1].Value = m_model.TempModule.ControlData.SurfaceHeat.Convective.Coefficient.ToString();
            dgvParam.Rows[15].Cells[1].ToolTipText = "1000*convective heat transfer coeff, REVC<0 use wind spd depd drag coeff";

            dgvParam.Rows[16].Cells[0].Value = "Slow SW Rad. Attenuation (1/m)";
            dgvParam.Rows[16].Cells[1].Value = m_model.TempModule.ControlData.SolarRadiation.ExtinctionSlow.ToString();
            dgvParam.Rows[16].Cells[1].ToolTipText = "Slow scale Solar SW Radiation attenuation coefficient 1/meters";

            dgvParam.Rows[17].Cells[0].Value = "Fast Attenuation Coefficient (1/m)";
            dgvParam.Rows[17].Cells[1].Value = m_model.TempModule.ControlData.SolarRadiation.ExtinctionFast.ToString();
            dgvParam.Rows[17].Cells[1].ToolTipText = "Fast scale Solar SW Radiation attenuation coefficient 1/meters";
            
            dgvParam.Rows[18].Cells[0].Value = "Fraction Attenuated Fast";
            dgvParam.Rows[18].Cells[1].Value = m_model.TempModule.ControlData.SolarRadiation.FractionFast.ToString();
            dgvParam.Rows[18].Cells[1].ToolTipText = "Fraction of Solar SW Radiation attenuated fast  0<FSWRATF<1";

            dgvParam.Rows[19].Cells[0].Value = "Depth of Active Bed Temperature";
            dgvParam.Rows[19].Cells[1].Value = bedHeatExchange.ThermalThickness.ToString();
            dgvParam.Rows[19].Cells[1].ToolTipText = "Depth or thickness of active bed temperature layer, meters";

            dgvParam.Rows[20].Cells[0].Value = "Initial Bed Temperature";
            dgvParam.Rows[20].Cells[1].Value = m_model.TempModule.ControlData.BedHeat.InitialConditions.IcConstant.ToString();
            dgvParam.Rows[20].Cells[1].ToolTipText = "initial bed temperature";
            
            dgvParam.Rows[21].Cells[0].Value = "Convective Heat Coefficient";
            dgvParam.Rows[21].Cells[1].Value = bedHeatExchange.HeatExConvective.ToString();
            dgvParam.Rows[21].Cells[1].ToolTipText = "Convective ht coefficient between bed and bottom water layer";
            
            dgvParam.Rows[22].Cells[0].Value = "Heat Transfer Coefficient";
            dgvParam.Rows[22].Cells[1].Value = bedHeatExchange.HeatEx.ToString();
            dgvParam.Rows[22].Cells[1].ToolTipText = "Heat trans coefficient between bed and bottom water layer, m/sec";
        }

        private void GetParamAtm(AtmosphericDataSeries series)
        {
        }


        /// <summary>
        /// Reuses the grid for model ice settings with no series involved. It hides the name
        /// controls and leaves m_series untouched, which is how btnOK_Click later knows to call
        /// GetParamIce. Row count and row meaning depend on IceOption: 12 rows when it is above 2,
        /// otherwise 2.
        /// </summary>
        public void ShowParamIce()
        {
            if (m_model == null)
                return;

            this.Text = "Ice Parameters";
            lblSerie.Visible = false;
            txbName.Visible = false;


            // For example, IceOption 3 gives 12 rows, while 0, 1 or 2 gives only rows 0 and 1.
            if (m_model.TempModule.ControlData.Ice.IceOption > 2)
                dgvParam.RowCount = 12;
            else
                dgvParam.RowCount = 2;


            //Water Temp
            dgvParam.Rows[0].Cells[0].Value = "Water Temperature at Ice Contact (ISICE<=2):";
            dgvParam.Rows[0].Cells[1].Value = m_model.TempModule.ControlData.Ice.TempIce.ToString();

            // Row 1 shows the ice thickness only when IceOption is exactly 2; every other value,
            // including options above 2, shows the drag coefficient in that row. GetParamIce
            // repeats the same test to write the value back.
            if (m_model.TempModule.ControlData.Ice.IceOption == 2)
            {
                dgvParam.Rows[1].Cells[0].Value = "Ice Thickness (m)";
                dgvParam.Rows[1].Cells[1].Value = m_model.TempModule.ControlData.Ice.IceThmx.ToString();
            }
            else
            {
                dgvParam.Rows[1].Cells[0].Value = "Drag Coefficient for Ice/Water Contact:";
                dgvParam.Rows[1].Cells[1].Value = m_model.TempModule.ControlData.Ice.CdIce.ToString();
            }


            //Extra
            if (m_model.TempModule.ControlData.Ice.IceOption > 2)
            {
                dgvParam.Rows[2].Cells[0].Value = "Coefficient of Water-Ice Heat Exchange (W/m²/C):";
                dgvParam.Rows[2].Cells[1].Value = m_model.TempModule.ControlData.Ice.Hwi.ToString();

                dgvParam.Rows[3].Cells[0].Value = "Reflection Fraction of Solar Radiation (Albedo 0-1):";
                dgvParam.Rows[3].Cells[1].Value = m_model.TempModule.ControlData.Ice.Albedo.ToString();

                dgvParam.Rows[4].Cells[0].Value = "Fraction of the Incoming Solar Radiation Absorbed in the Ice Surface (0-1):";
                // Rows 4 and 7 read from IceModule, not from TempModule.ControlData.Ice like the
                // rest.
                dgvParam.Rows[4].Cells[1].Value = m_model.IceModule.BETAI.ToString();

                dgvParam.Rows[5].Cells[0].Value = "Ice Light Extinction Coefficient (1/m):";
                dgvParam.Rows[5].Cells[1].Value = m_model.TempModule.ControlData.Ice.GammaI.ToString();

                dgvParam.Rows[6].Cells[0].Value = "Minimum Ice Cover Thickness (m):";
                dgvParam.Rows[6].Cells[1].Value = m_model.TempModule.ControlData.Ice.IceThmn.ToString();

                dgvParam.Rows[7].Cells[0].Value = "Maximum Ice Cover Thickness (m):";
                dgvParam.Rows[7].Cells[1].Value = m_model.IceModule.ISICETHK.ToString();

                dgvParam.Rows[8].Cells[0].Value = "Ice Density (kg/m³):";
                dgvParam.Rows[8].Cells[1].Value = m_model.TempModule.ControlData.Ice.Rhoi.ToString();

                dgvParam.Rows[9].Cells[0].Value = "Frazil Ice Rise Velocity (m/s):";
                dgvParam.Rows[9].Cells[1].Value = m_model.TempModule.ControlData.Ice.RiseVel.ToString();

                dgvParam.Rows[10].Cells[0].Value = "Ice Melt Factor,  <1 to Reduce, >1 to Increase:";
                dgvParam.Rows[10].Cells[1].Value = m_model.TempModule.ControlData.Ice.MeltFactor.ToString();

                dgvParam.Rows[11].Cells[0].Value = "Use Ryan Harleman Wind Function:";
                dgvParam.Rows[11].Cells[1].Value = m_model.TempModule.ControlData.Ice.IsrHevap.ToString();
            }

            for (int i = 0; i < dgvParam.RowCount; i++)
                dgvParam.Rows[i].HeaderCell.Value = string.Format("{0}", i + 1);
        }

        /// <summary>
        /// Mirrors ShowParamIce's branching on IceOption so each row goes back to the field it came
        /// from. If the option changed between show and save, rows would be written to different
        /// fields. An empty cell is passed as "0", and the current value of each field is always
        /// passed as the second argument.
        /// </summary>
        private void GetParamIce()
        {
            if (m_model == null)
                return;

            //Water Temp
            m_model.TempModule.ControlData.Ice.TempIce = Parse.ParseDblSafe(dgvParam.Rows[0].Cells[1].Value?.ToString() ?? "0", m_model.TempModule.ControlData.Ice.TempIce);

            if (m_model.TempModule.ControlData.Ice.IceOption == 2)
                m_model.TempModule.ControlData.Ice.IceThmx = Parse.ParseDblSafe(dgvParam.Rows[1].Cells[1].Value?.ToString() ?? "0", m_model.TempModule.ControlData.Ice.IceThmx);
            else
                m_model.TempModule.ControlData.Ice.CdIce = Parse.ParseDblSafe(dgvParam.Rows[1].Cells[1].Value?.ToString() ?? "0", m_model.TempModule.ControlData.Ice.CdIce);


            if (m_model.TempModule.ControlData.Ice.IceOption > 2)
            {
                m_model.TempModule.ControlData.Ice.Hwi = Parse.ParseDblSafe(dgvParam.Rows[2].Cells[1].Value?.ToString() ?? "0", m_model.TempModule.ControlData.Ice.Hwi);
                m_model.TempModule.ControlData.Ice.Albedo = Parse.ParseDblSafe(dgvParam.Rows[3].Cells[1].Value?.ToString() ?? "0", m_model.TempModule.ControlData.Ice.Albedo);
                m_model.IceModule.BETAI = Parse.ParseDblSafe(dgvParam.Rows[4].Cells[1].Value?.ToString() ?? "0", m_model.IceModule.BETAI);
                m_model.TempModule.ControlData.Ice.GammaI = Parse.ParseDblSafe(dgvParam.Rows[5].Cells[1].Value?.ToString() ?? "0", m_model.TempModule.ControlData.Ice.GammaI);
                m_model.TempModule.ControlData.Ice.IceThmn = Parse.ParseDblSafe(dgvParam.Rows[6].Cells[1].Value?.ToString() ?? "0", m_model.TempModule.ControlData.Ice.IceThmn);
                // ISICETHK is parsed with the float variant, and row 11 below with the integer
                // variant; all other rows use the double variant.
                m_model.IceModule.ISICETHK = Parse.ParseFltSafe(dgvParam.Rows[7].Cells[1].Value?.ToString() ?? "0", m_model.IceModule.ISICETHK);
                m_model.TempModule.ControlData.Ice.Rhoi = Parse.ParseDblSafe(dgvParam.Rows[8].Cells[1].Value?.ToString() ?? "0", m_model.TempModule.ControlData.Ice.Rhoi);
                m_model.TempModule.ControlData.Ice.RiseVel = Parse.ParseDblSafe(dgvParam.Rows[9].Cells[1].Value?.ToString() ?? "0", m_model.TempModule.ControlData.Ice.RiseVel);
                m_model.TempModule.ControlData.Ice.MeltFactor = Parse.ParseDblSafe(dgvParam.Rows[10].Cells[1].Value?.ToString() ?? "0", m_model.TempModule.ControlData.Ice.MeltFactor);
                m_model.TempModule.ControlData.Ice.IsrHevap = Parse.ParseInt(dgvParam.Rows[11].Cells[1].Value?.ToString() ?? "0", m_model.TempModule.ControlData.Ice.IsrHevap);
            }
        }
        

        #endregion



        #region Events

        /// <summary>
        /// btnOK has DialogResult.OK in the designer, so the form closes after this handler
        /// returns.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Does nothing when m_series is null, so exactly one of the two save paths writes
            // data.
            SaveDataSeries();
            // This runs only when the grid shows ice settings, which leaves m_series null.
            if (m_series == null)
                GetParamIce();
        }

        /// <summary>
        /// Copies the name and rows 0-5 back for any series type, then calls the type-specific
        /// reader chosen by the same type tests ShowValues used.
        /// </summary>
        private void SaveDataSeries()
        {
            if (m_series == null)
                return;

            // The name is taken as typed, including an empty string.
            m_series.Name = txbName.Text;
            GetParameters(m_series);

            if (m_series is WindDataSeries)
                GetParamWind((WindDataSeries)m_series);

            if (m_series is AtmosphericDataSeries)
                GetParamAtm((AtmosphericDataSeries)m_series);
        }

        /// <summary>
        /// btnCancel has DialogResult.Cancel, so the form closes without any save method running
        /// and grid edits are not copied back.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
        }

        private void panel3_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// Sends grid key presses to the shared DataGrid helper, passing this grid and null as its
        /// last argument.
        /// </summary>
        private void dgvParam_KeyDown(object sender, KeyEventArgs e)
        {
            DataGrid.dgvData_KeyDown(sender, e, dgvParam, null);
        }
       
        #endregion
    }
}
