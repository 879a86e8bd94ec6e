/*
 * Loads a Model's temperature, surface heat, bed heat, solar, evaporation, ice and atmospheric
 * series settings into a Windows Forms dialog, and checks the bed heat-transfer entries. The
 * parameterized constructor picks the starting tab from the menu item, then calls SetControls to
 * fill the controls and BackUpData, and only then sets m_ready. SetControls keeps the model in
 * m_model and the first initial-condition layer in m_values, binds the heat exchange choices
 * through BindSurfaceHeat, and reuses a single ForcingSeriesSwitch across calls.
 * IsBedHeatExchangeValid reads the bed heat text boxes, reports any problem through DialogService
 * and moves focus to the offending box.
 */
using EVRALIX.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Extensions;
using EVRALIX.EFDC;
using EVRALIX.Data;
using EVRALIX.Data.InputDataModels.Temperature;
using EVRALIX.Common.Graphics;

namespace EVRALIX.EE
{
    public partial class frmTemperature : Form
    {
        /// <summary>
        /// Parent form given to the parameterized constructor; the parameterless constructor leaves
        /// it null.
        /// </summary>
        protected Form m_parent;
        /// <summary>
        /// Model last passed to SetControls; it stays null when SetControls returns early because
        /// the model or its TempModule is null.
        /// </summary>
        protected Model m_model;
        /// <summary>
        /// Holds the first element of TempModule.IC; assigning an array shares the model's array
        /// rather than copying it, so writes through this field reach the model.
        /// </summary>
        protected float[][] m_values;

        /// <summary>
        /// Water initial-condition constant as read in SetControls, kept as a double beside
        /// m_temoConstant.
        /// </summary>
        protected double OriginalAvgTemp = 0;

        /// <summary>
        /// Bed temperature and thermal thickness constants from BedHeat; the two uniform text boxes
        /// show these only when the bed initial condition is not spatially varying.
        /// </summary>
        private float m_bedTempConstant;
        private float m_bedThkConstant;
        /// <summary>
        /// Water initial-condition constant from
        /// TempModule.ControlData.InitialConditions.IcConstant.
        /// </summary>
        private float m_temoConstant;
        /// <summary>
        /// Refresh handler supplied by the caller of the parameterized constructor.
        /// </summary>
        private EventHandler OnRefreshData;

        public bool IsDataSeriesChangedOrIceEnabled;

        #region Back Up Parameters

        /// <summary>
        /// Stays false through SetControls and BackUpData and is set true only as the last
        /// constructor step; the parameterless constructor never sets it.
        /// </summary>
        protected bool m_ready = false;

        // Atmospheric Series segmented controls
        private EVRALIX.EE.ForcingSeriesSwitch m_atmSwitch;


        // ice
        int[] BakISTOPT;
        int BakISICE = 0;
        float BakTEMOIcConstant = 0;
        int BakTEMOIcflag = 0;
        float BakKeTSS = 0;
        double BakHEQT = 0;
        int BakISBEDTEMI=0;

        float BakKeDOC;
        float BakKeChl;
        float BakKePOC;
        float BakKeChle;
        bool BakIsComputeSolRad;

        int BakIEvap = 0;
        float BakFSWRATF;
        float BakEvapCoefficient = 0;
        bool BakEvapUseWind = false;
        float BakConvCoefficient = 0;
        bool BakConvUseWind = false;

        float[] BakREVC;
        float[] BakRCHC;
        float[] BakBACKE;
        float BakHTBED2;
        float BakHTBED1;
        float BakSWRATNF;
        float BakSWRATNS;

        double BakWINDFA;
        double BakWINDFB;
        double BakWINDFC;



        List<EVRALIX.EFDC.BoundaryConditions.IceDataSeries> BakIceSeries;

        double BakTEMPICE;
        double BakCDICE;
        double BakAFW, BakBFW, BakCFW,
                BakRICETHK0,
                BakHWI,
                BakICEK,
                BakALBEDO,
                BakGAMMAI,
                BakICETHMN,
                BakRICETHKMAX,
                BakRHOI,
                BakRISEVEL,
                BakMELTFACTOR;

        float[] BakIceThickness;

        List<EVRALIX.EFDC.BoundaryConditions.AtmosphericDataSeries> BakASER;

        int BakNASER;

        List<EVRALIX.EFDC.BoundaryConditions.TransportDataSeries> BakTSER;

        float BakBedTempIcConstant = 0f;

        bool BakBedTempAllowToVary = false;


        bool BakBedHeatEnabled = false;
        bool BakBedSolarToWater = true;
        float BakThermalThickness = 0f;
        int BakThermalIcflag = 0;


        float[] BakTBedThk;
        float[] BakPShade;
        float[][] BakTBed;
        bool BakIsUseShade = false;

        bool BakRead;
        bool BakBathyOverwrite;
        bool BakICONTINUE;

        float[][][] BakTempIC;
        float[][] BakTempICStats;
        #endregion

        #region Controls

        private System.ComponentModel.IContainer components;
        private Button btnCancel;
        private Button btnOK;
        private TabControl tabControlTemp;
        private TabPage tabPageEvap;
        private ComboBox cbxEvaporation;
        private TabPage tabPageIC;
        private TabPage tabPageBC;
        private GroupBox grbEvap;
        private TextBox txtC;
        private TextBox txtB;
        private TextBox txtA;
        private Label lblfWinFunc;
        private Label lblC;
        private Label lblB;
        private Label lblA;
        private TabPage tabPageHeatExchange;
        private GroupBox groupBox3;
        private ComboBox cbxHeat;
        private Label label1;
        private GroupBox grpSurfaceHeat;
        private CheckBox chkSpatiallyVaryFactors;
        private Button btnSetFactor;
        private TextBox txtEvapHeatTransfer;
        private Label lblEvaporativeHeatTransfer;
        private CheckBox chkConvVaryWindSpeed;
        private CheckBox chkEvapVaryWindSpeed;
        private TextBox txtConvHeatTransfer;
        private Label lblConvectiveHeatTransfer;
        private ComboBox cbxFactor;
        private Panel panel1;
        private Panel panel2;
        private ToolTip toolTipTemp;
        private Label lblX;
        private TabPage tabPageIce;
        private GroupBox groupBox7;
        private TextBox txtUniformThermalThickness;
        private TextBox txtUniformBedTemp;
        private Label label12;
        private Label label11;
        private CheckBox chkSpatialBedVarying;
        private Button btnBedTemp;
        private Button btnThemalDepth;
        private GroupBox groupBox6;
        private Button btnFromBCs;
        private Button btnDownload;
        private CheckBox chkSpatiallyVaryTEM;
        private Label label5;
        private Button btnAssign;
        private GroupBox groupBox5;
        private Button btnTemperatureEdit;
        private Label label4;
        private TextBox txtNTSER;
        private GroupBox groupBox4;
        private Button btnAtmosphericEdit;
        private Button btnShadeFactors;
        private Button btnSeriesWeighting;
        private CheckBox chkAtmSeries;
        private TextBox txtNASER;
        private GroupBox groupBox8;
        private Button btnAssignIceThickness;
        private Label label2;
        private TextBox txtIceThicknessAvg;
        private GroupBox groupBox1;
        private Button btnParams;
        private ComboBox cboIceOption;
        private GroupBox groupBox2;
        private Label label6;
        private Button btnIceTimeSeries;
        private TextBox txtIceSerieCount;
        private Button btnIceWeighting;
        private TabPage tabPageSolar;
        private GroupBox grpBedHeat;
        private Label label13;
        private Label label16;
        private CheckBox chkVaryingBedTemp;
        private CheckBox chkBedSolarToWater;
        private Label label17;
        private Label label15;
        private TextBox txtConvectiveHeatTransferCoeff;
        private TextBox txtHeatTransferCoeff;
        private GroupBox grpSolar;
        private ComboBox cbxSolarOpt;
        private Label label14;
        private GroupBox grpLightExtinctionCoeff;
        private GroupBox grpWCLightExtinctionFactor;
        private TextBox txtCHLaExponent;
        private TextBox txtPOC;
        private TextBox txtCHLaCoeff;
        private Label lblCHLaExponent;
        private TextBox txtDOM;
        private Label lblCHLaCoeff;
        private Label lblPOC;
        private Label lblDOM;
        private Label lblSlowCoefficientUnit;
        private Label lblBackgroundUnit;
        private Label lblFractionAttenuatedFast;
        private Label lblSlowCoefficient;
        private TextBox txtFractionAttenuatedFast;
        private Label lblBackground;
        private Label lblMinFaction;
        private TextBox txtSlowCoefficient;
        private TextBox txtBackground;
        private GroupBox grbCOARE;
        private Label label19;
        private Label label21;
        private TextBox tbxTempHeight;
        private TextBox tbxPBLHeight;
        private Label label18;
        private TextBox txtNITS;
        private TextBox txtTSS;
        private Label lblTSS;
        private Label lblEvapApproach;
        private CheckBox chkOverrideSolarRadiation;
        private TextBox txtTEMO;
        private Label label7;
        private Label label8;
        private TextBox txtMinFraction;
        private CheckBox chkUseShade;
        private CheckBox chkActiveBedHeatExchange;
        private GroupBox grpBedHeat2;

        #endregion

        #region Constructor

        public frmTemperature()
        {
            // Creates the designer controls; any control access must come after this call.
            InitializeComponent();

            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);
        }

        public frmTemperature(Form parent, EventHandler OnRefreshEventHandler, Model model, MainMenuItems item)
            : this()
        {
            m_parent = parent;

            OnRefreshData = OnRefreshEventHandler;

            // Chooses the opening tab; both initial-condition menu items share one case, as do
            // both ice items.
            switch (item)
            {
                case MainMenuItems.TemperatureInitialConditions:
                case MainMenuItems.TemperatureIC:
                    // The index is set before the evaporation, boundary and heat exchange pages
                    // are removed, so these menu items open a reduced dialog.
                    tabControlTemp.SelectedIndex = 1;
                    tabControlTemp.TabPages.Remove(tabPageEvap);
                    tabControlTemp.TabPages.Remove(tabPageBC);
                    tabControlTemp.TabPages.Remove(tabPageHeatExchange);
                    break;

                case MainMenuItems.TemperatureBC:
                    tabControlTemp.SelectedIndex = 2;
                    break;
                case MainMenuItems.IceModule:
                case MainMenuItems.IceIC:
                    // Selected by page reference, so it does not depend on which pages come before
                    // it.
                    tabControlTemp.SelectedTab = tabPageIce;
                    break;
                default:
                    tabControlTemp.SelectedIndex = 0;
                    break;
            }

            // Runs before BackUpData, and SetControls can rewrite an out-of-range evaporation
            // option in the model first.
            SetControls(model);

            BackUpData();

            m_ready = true;
        }

        #endregion

        #region Execution

        public void SetControls(Model model)
        {
            // An early return leaves every control at its designer default and m_model unassigned.
            if (model == null || model.TempModule == null)
            {
                return;
            }

            m_model = model;

            m_values = m_model.TempModule.IC[0];

            /* Heat Exchange */
            int TransportOption = m_model.TempModule.ControlData.TransportOption;

            // Binds the heat exchange combo before anything reads it; the Options step later sets
            // its SelectedIndex from TransportOption.
            BindSurfaceHeat();
            #region Heat exchange

            // Everything from here to the end of the method sits inside this block, so without an
            // AtmModule none of the bed, solar, boundary, ice, initial-condition or option
            // controls are filled.
            if (model.AtmModule != null)
            {
                var modelAtm = model.AtmModule;
                chkSpatiallyVaryFactors.Checked = modelAtm.HeatFactors;

                // Wind use and coefficients come from TempModule surface heat data, not from
                // AtmModule.
                chkEvapVaryWindSpeed.Checked = model.TempModule.ControlData.SurfaceHeat.Evaporative.UseWind;
                chkConvVaryWindSpeed.Checked = model.TempModule.ControlData.SurfaceHeat.Convective.UseWind;

                txtEvapHeatTransfer.Text = model.TempModule.ControlData.SurfaceHeat.Evaporative.Coefficient.ToString();
                txtConvHeatTransfer.Text = model.TempModule.ControlData.SurfaceHeat.Convective.Coefficient.ToString();

                // COARE boundary-layer thickness, sensor height and iteration count are shown as
                // their default ToString text.
                tbxPBLHeight.Text = model.TempModule.ControlData.SurfaceHeat.CoareOptions.BoundaryThickness.ToString();
                tbxTempHeight.Text = model.TempModule.ControlData.SurfaceHeat.CoareOptions.SensorHeight.ToString();
                txtNITS.Text = model.TempModule.ControlData.SurfaceHeat.CoareOptions.Iterations.ToString();

            #endregion "Heat exchange"

            #region Solar

            var bedHeatData = m_model.TempModule.ControlData.BedHeat;
            chkActiveBedHeatExchange.Checked = bedHeatData.Enabled;
            // The secondary bed heat group is enabled only when bed heat exchange is active.
            grpBedHeat2.Enabled = bedHeatData.Enabled;
            txtHeatTransferCoeff.Text = bedHeatData.HeatEx.ToString();
            txtConvectiveHeatTransferCoeff.Text = bedHeatData.HeatExConvective.ToString();
            chkVaryingBedTemp.Checked = bedHeatData.AllowToVary;
            chkBedSolarToWater.Checked = bedHeatData.SolarToWater;

            chkUseShade.Checked = m_model.TempModule.ControlData.SolarRadiation.UseShading;
            // The shade factors button is enabled exactly when shading is on.
            btnShadeFactors.Enabled = m_model.TempModule.ControlData.SolarRadiation.UseShading;

            // Only an Icflag of exactly 1 counts as spatially varying; any other value shows the
            // constants.
            chkSpatialBedVarying.Checked = bedHeatData.InitialConditions.Icflag==1;
            m_bedTempConstant = bedHeatData.InitialConditions.IcConstant;
            m_bedThkConstant = bedHeatData.ThermalThickness;

            if (chkSpatialBedVarying.Checked)
            {
                // Averages the first bed temperature layer when TBed has one, otherwise passes
                // null to BedFieldAverage.
                var bedTemps = modelAtm.TBed != null && modelAtm.TBed.Length > 0 ? modelAtm.TBed[0] : null;
                txtUniformBedTemp.Text = BedFieldAverage(bedTemps).ToString("F3");
                txtUniformThermalThickness.Text = BedFieldAverage(modelAtm.TBedThk).ToString("F3");
            }
            else
            {
                txtUniformBedTemp.Text = m_bedTempConstant.ToString("F3");
                txtUniformThermalThickness.Text = m_bedThkConstant.ToString("F3");
            }
            var modelEvap = model.TempModule.ControlData.EvaporativeLosses;
            // An out-of-range option is written back to the model as 2; for example, an Option of
            // 12 with fewer items, or -1, becomes 2 before the combo is set.
            if (modelEvap.Option < 0 || modelEvap.Option >= cbxEvaporation.Items.Count)
            {
                modelEvap.Option = 2;
            }
            cbxEvaporation.SelectedIndex = modelEvap.Option;
            cbxEvaporation.Enabled = true;

            // Wind function coefficients A, B and C are shown only for evaporation indices 3
            // through 10, and only when a WindModule exists.
            if (cbxEvaporation.SelectedIndex > 2 && cbxEvaporation.SelectedIndex < 11)
            {
                if (model.WindModule != null)
                {
                    txtA.Text = modelEvap.WINDFA.ToString();
                    txtB.Text = modelEvap.WINDFB.ToString();
                    txtC.Text = modelEvap.WINDFC.ToString();
                }
            }

            #endregion "Solar"

            #region Lig Ext

            // Fast extinction feeds the background box, slow extinction the slow coefficient, and
            // FractionFast the fast fraction.
            txtBackground.Text = (model.TempModule.ControlData.SolarRadiation.ExtinctionFast).ToString();
            txtSlowCoefficient.Text = (model.TempModule.ControlData.SolarRadiation.ExtinctionSlow).ToString();
            txtFractionAttenuatedFast.Text = (model.TempModule.ControlData.SolarRadiation.FractionFast).ToString();
            txtMinFraction.Text = (model.TempModule.ControlData.SolarRadiation.MinFractionTop).ToString();

            #endregion "Lig Ext"

            #region Boundary

            chkOverrideSolarRadiation.Checked = model.AtmModule.ControlData.ComputeSolarRad;

            // Forcing-series segmented switch.
            if (m_atmSwitch == null)
            {
                // Built on the first call only; later SetControls calls reuse it, while the count
                // lambda reads m_model at call time and so sees the current ASER list.
                m_atmSwitch = new EVRALIX.EE.ForcingSeriesSwitch(
                    chkAtmSeries, txtNASER, toolTipTemp,
                    "atmospheric data", "aser.inp",
                    "Rainfall, evaporation and input solar radiation stop; "
                    + "surface heat exchange uses placeholder air values, "
                    + "affecting temperature, ice and water quality.",
                    () => m_model.AtmModule.ASER.Count,
                    m_model.AtmModule.Enabled);
            }
            // Updates the series checkbox and count box from the switch's current state.
            m_atmSwitch.Refresh();

            // Shows 0 when the model has no transport series list.
            txtNTSER.Text = m_model.TSER == null ? "0" : m_model.TSER.Count.ToString();

            // Reads KeTss from SedimentModule rather than TempModule.
            txtTSS.Text = (model.SedimentModule.ControlData.KeTss).ToString();

            // Series weighting only makes sense with two or more atmospheric series.
            btnSeriesWeighting.Enabled = m_model.AtmModule != null && m_model.AtmModule.ASER.Count > 1;
            #endregion "Boundary"

            #region Ice

            // These read the ice combo's current selection, before ShowIce runs: index 1 enables
            // time series, 3 or 4 enable thickness assignment, and any nonzero index enables
            // parameters.
            btnIceTimeSeries.Enabled = cboIceOption.SelectedIndex == 1;
            btnAssignIceThickness.Enabled = cboIceOption.SelectedIndex == 3 || cboIceOption.SelectedIndex == 4;
            btnParams.Enabled = cboIceOption.SelectedIndex != 0;

            // For example, thicknesses {0.2, 0.4} give an average shown as 0.300; an empty or null
            // array leaves the text box untouched.
            if ((m_model.IsIceOn) && (m_model.IceModule.IceThickness != null) && (m_model.IceModule.IceThickness.Length != 0))
            {
                float avg = m_model.IceModule.IceThickness.Average();
                txtIceThicknessAvg.Text = string.Format("{0:F3}", avg);
            }

            ShowIce();

            #endregion "Ice"

            #region Initial Condition

            // Aligns lblX vertically with lblC.
            lblX.Top = lblC.Top;
            m_temoConstant = model.TempModule.ControlData.InitialConditions.IcConstant;
            // Keeps the loaded constant as the starting reference value.
            OriginalAvgTemp = m_temoConstant;

            // Any positive Icflag counts as spatially varying here, unlike the bed check, which
            // needs exactly 1.
            chkSpatiallyVaryTEM.Checked = model.TempModule.ControlData.InitialConditions.Icflag > 0;
            // Shows the water-column average when the initial condition is spatially varying,
            // otherwise the constant, with three decimals.
            txtTEMO.Text = string.Format("{0:F3}", chkSpatiallyVaryTEM.Checked ? WaterColumnIcAverage() : m_temoConstant);

            UpdateTEMControls();

            #endregion "Initial Condition"

            #region Options

            // TransportOption is a position in the bound list of five entries; for example, 2
            // selects Coare_36, while 5 or more falls back to 0.
            cbxHeat.SelectedIndex = TransportOption < cbxHeat.Items.Count ? TransportOption : 0;
            // The solar option is used as an index with no range check.
            cbxSolarOpt.SelectedIndex = model.TempModule.ControlData.SolarRadiation.Option;
            // Called after the solar combo is set.
            EnableBedSolarToWater();

            #endregion "Options"
            }
        }


        #region "Heat Exchange"


        /// <summary>
        /// Binds cbxHeat to the five HeatExchange values: each item shows the enum's description
        /// text and yields the enum value as its SelectedValue.
        /// </summary>
        private void BindSurfaceHeat()
        {
            Dictionary<HeatExchange, string> dictHeatExchange = new Dictionary<HeatExchange, string>
            {
                { HeatExchange.NoAtmosphericLinkage, HeatExchange.NoAtmosphericLinkage.GetDescription() },
                { HeatExchange.Full_heat_balance, HeatExchange.Full_heat_balance.GetDescription() },
                { HeatExchange.Coare_36, HeatExchange.Coare_36.GetDescription() },
                { HeatExchange.W2_equilibrium_temp, HeatExchange.W2_equilibrium_temp.GetDescription() },
                { HeatExchange.ExternalEquilibriumTemperature, HeatExchange.ExternalEquilibriumTemperature.GetDescription() }
            };

            // Clearing DataSource first drops any earlier binding, so repeat calls rebind cleanly.
            cbxHeat.DataSource = null;
            cbxHeat.DataSource = new BindingSource(dictHeatExchange, null);
            cbxHeat.DisplayMember = "Value";
            cbxHeat.ValueMember = "Key";
        }

        #endregion "Heat Exchange"

        // The heat-transfer coefficient is stored/run in m/s. Entries above
        // 1e-5 m/s are not physically realistic, so OK is blocked and the
        // user is prompted with an explicit correction.
        private const float HeatTransferCoeffMaxMs = 1e-5f;

        // Converts a coefficient in m/s to the equivalent W/(m²·°C), using
        // 1/(ρ·Cₚ) ≈ 2.393e-7.
        private static float MsToWm2C(float msValue) => msValue / 2.393e-7f;

        /// <summary>
        /// Bed heat checks run only while bed heat exchange is active; otherwise the entries are
        /// accepted.
        /// </summary>
        private bool IsBedHeatExchangeValid()
        {
            if (!chkActiveBedHeatExchange.Checked) return true;
            // Both fields are read through ParseTo with 0f passed as its default.
            var heat = txtHeatTransferCoeff.Text.ParseTo<float>(0f);
            var conv = txtConvectiveHeatTransferCoeff.Text.ParseTo<float>(0f);

            // The two coefficients must sum above zero; for example, 0 and 0 is rejected, while 0
            // and 1e-6 passes this check.
            if (heat + conv <= 0f)
            {
                DialogService.Show("Total Heat Transfer Coefficient must be greater than 0 when Bed Heat Exchange is active.",
                    "Validation Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtHeatTransferCoeff.Focus();
                return false;
            }

            // Only the main coefficient is checked against the upper bound; for example, entering
            // 5 reports about 2.0894e7 W/m²/°C and suggests 1.1965e-6 m/s, which passes.
            if (heat > HeatTransferCoeffMaxMs)
            {
                DialogService.Show(
                    $"The Heat Transfer Coefficient of {heat:G6} m/s is not physically realistic: " +
                    $"it is equivalent to {MsToWm2C(heat):G6} W/m²/°C.\r\n\r\n" +
                    $"Enter the value in m/s, at most {HeatTransferCoeffMaxMs:G6} m/s.  " +
                    $"To use {heat:G6} W/m²/°C, enter {heat * 2.393e-7f:G6} m/s.",
                    "Validation Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtHeatTransferCoeff.Focus();
                return false;
            }

            // Reached only when neither check blocked the entry.
            return true;
        }
        #endregion
    }
}
