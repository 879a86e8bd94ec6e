/*
 * Edits a model's temperature, surface heat, bed heat, solar and ice settings through a tabbed
 * dialog. The constructor picks or removes tabs for the calling menu entry, fills the controls
 * from the model with SetControls and then calls BackUpData. GetControls writes the controls back,
 * often storing a checkbox as the sign of a number (TEMO, TEMBO, TEMTHKO, REVC0, RCHC0). The OK
 * handler runs GetControls and two checks, then fills per-cell bed temperature and thickness and
 * raises the refresh handler. The ice handlers change the model's ice state directly, even before
 * OK is pressed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EE
{
    public partial class frmTemperature : Form
    {
        /// <summary>
        /// Owner form passed to the ice data series editor in btnIceTimeSeries_Click.
        /// </summary>
        protected Form m_parent;
        /// <summary>
        /// model control to base dialog on
        /// </summary>
        protected EVRALIX.EFDC.Model m_model;
        /// <summary>
        /// Set in SetControls to TempModule.IC[0], so it refers to the same array object as the
        /// model and does not hold a copy.
        /// </summary>
        protected float[][] m_values;
        /// <summary>
        /// Magnitude of TEMO when the controls were loaded; the sign that marks spatial initial
        /// conditions is stripped.
        /// </summary>
        protected double OriginalAvgTemp;
        /// <summary>
        /// this handles when data needs to be refreshed  
        /// </summary>
        private EventHandler OnRefreshData;
        /// <summary>
        /// this is to know if Ice was changed on or off which is more than just setting a selection
        /// </summary>
        public bool IsDataSeriesChangedOrIceEnabled;
        protected bool m_ready;

        #region Backup Values
        // backup values
        // heat
        private int[] BakISTOPT;
        private int BakISICE;
        private double BakTEMO;
        private float BakKeTSS;
        private double BakHEQT;
        private int BakISBEDTEMI;

        private float BakKeDOC, BakKeChl, BakKePOC, BakKeChle;

        // heat balance
        private bool BakIsComputeSolRad;
        private int BakIEvap;

        private float BakFSWRATF, BakREVC0, BakRCHC0;
        private float[] BakREVC, BakRCHC, BakBACKE;
        private float BakHTBED2, BakHTBED1;
        private float BakSWRATNF, BakSWRATNS;
        private double[] BakWindFunc;

        // ice module
        private List<IceDataSeries> BakIceSeries;
        private double BakTEMPICE, BakCDICE, BakAFW, BakBFW, BakCFW, BakRICETHK0, BakHWI, BakICEK, BakALBEDO, BakGAMMAI, BakICETHMN, BakRICETHKMAX, BakRHOI, BakRISEVEL, BakMELTFACTOR;
        private float[] BakIceThickness;

        // metro
        private List<AtmosphericDataSeries> BakASER;
        private int BakNASER;
        private List<TransportDataSeries> BakTSER;
        // heat transport
        private float BakTEMBO, BakTEMTHKO;
        private float[] BakTBedThk, BakPShade;
        private float[][] BakTBed;
        private bool BakIsUseShade;

        private int BakISRESTI, BakICONTINUE;
        private float[][][] BakTempIC;

        private float[][] BakTempICStats;
        #endregion

        /// <summary>
        /// Key under which the cbxFactor selection is kept between sessions; it is read with a
        /// default of 0 and saved only when an item is selected.
        /// </summary>
        private const string SettingFactorIndex = "Temperature_HeatFactor";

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
        private Label label3;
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
        #endregion

        /// <summary>
        /// Builds the controls only and leaves m_model null, so SetControls must be given a model
        /// before the OK or ice handlers run, because they read m_model without checking it.
        /// </summary>
        public frmTemperature()
        {
            InitializeComponent();
        }

        /// <param name="parent">form that called this</param>
        /// <param name="OnRefreshEventHandler">event handler for passing data back to main form</param>
        /// <param name="model">current model object</param>
        /// <param name="item">an enum value to know which page of the dialog to show</param>
        public frmTemperature(Form parent, EventHandler OnRefreshEventHandler, EVRALIX.EFDC.Model model, MainMenuItems item)
            : this()
        {
            this.m_parent = parent;
            this.OnRefreshData = OnRefreshEventHandler;

            // The initial-condition entries select tab 1 and then remove the evaporation, boundary
            // and heat exchange pages. The other entries keep every page and select one by
            // position, with the ice module at position 5, so reordering the tabs changes which
            // page opens.
            switch (item)
            {
                case MainMenuItems.TemperatureInitialConditions:
                case MainMenuItems.TemperatureIC:
                    tabControlTemp.SelectedIndex = 1;
                    tabControlTemp.TabPages.Remove(this.tabPageEvap);
                    tabControlTemp.TabPages.Remove(this.tabPageBC);
                    tabControlTemp.TabPages.Remove(this.tabPageHeatExchange);
                    break;
                case MainMenuItems.TemperatureBC:
                    tabControlTemp.SelectedIndex = 2;
                    break;
                case MainMenuItems.IceModule:
                    tabControlTemp.SelectedIndex = 5;
                    break;
                default:
                    tabControlTemp.SelectedIndex = 0;
                    break;
            }
            // BackUpData runs after SetControls, which may already have changed the model: an
            // out-of-range IEvap is reset to 2, and IsIceOn is set from the ice option.
            SetControls(model);
            BackUpData();
        }

        /// <summary>
        /// Does nothing when the model or its temperature module is missing. Almost all controls,
        /// including ice, TEMO and the heat option, are filled only when AtmModule exists.
        /// </summary>
        public void SetControls(EVRALIX.EFDC.Model model)
        {
            if (model == null || model.TempModule == null)
                return;

            m_model = model;
            m_values = m_model.TempModule.IC[0];
            // The heat option code is read before the combo is rebound and applied near the end; a
            // code at or beyond the item count shows item 0.
            int selectedIndex = m_model.ISTOPT[2];
            BindSurfaceHeat();
            if (m_model.AtmModule != null)
            {

                var module = m_model.AtmModule;
                chkSpatiallyVaryFactors.Checked = module.HeatFactors;

                // setup factors
                int nIndx = CommonLib.GetSetting(SettingFactorIndex, 0);
                // A stored index outside the list falls back to 0; for example, 7 with three items
                // gives 0.
                cbxFactor.SelectedIndex = nIndx >= 0 && nIndx < cbxFactor.Items.Count ? nIndx : 0;

                cbxFactor.Enabled = module.HeatFactors;
                btnSetFactor.Enabled = module.HeatFactors;

                // need this to show that user wants it on when loading
                if (module.REVC0 < 0) chkEvapVaryWindSpeed.Checked = true;
                if (module.RCHC0 < 0) chkConvVaryWindSpeed.Checked = true;

                // REVC0 and RCHC0 carry the wind-speed flag in their sign, so the boxes show
                // magnitudes. For example, REVC0 = -1.5 ticks the evaporation box and shows 1.5. A
                // positive value leaves the box in whatever state it already had.
                txtEvapHeatTransfer.Text = Math.Abs(module.REVC0).ToString();
                txtConvHeatTransfer.Text = Math.Abs(module.RCHC0).ToString();

                tbxPBLHeight.Text = module.PBLZ.ToString();
                tbxTempHeight.Text = module.TEMPZ.ToString();
                txtNITS.Text = module.NITS.ToString();

                txtHeatTransferCoeff.Text = module.HTBED2.ToString();
                txtConvectiveHeatTransferCoeff.Text = module.HTBED1.ToString();

                // A positive TEMBO means varying bed temperature; GetControls rebuilds the sign
                // from this box.
                chkVaryingBedTemp.Checked = module.TEMBO > 0;
                txtUniformBedTemp.Text = Math.Abs(module.TEMBO).ToString();
                txtUniformThermalThickness.Text = Math.Abs(module.TEMTHKO).ToString();

                chkUseShade.Checked = module.IsUseShade;
                btnShadeFactors.Enabled = module.IsUseShade;

                // spatially varying
                if (m_model.IsEFDC_GVC) chkSpatialBedVarying.Checked = m_model.ISBEDTEMI == 0;
                else chkSpatialBedVarying.Checked = module.TEMTHKO > 0;

                // The fallback is written into the model itself, not only into the control.
                if (module.IEvap < 0 || module.IEvap >= cbxEvaporation.Items.Count) module.IEvap = 2;
                cbxEvaporation.SelectedIndex = module.IEvap;
                cbxEvaporation.Enabled = true;

                // The wind function coefficients apply only to evaporation options 3 through 10,
                // and only when a wind module exists; GetControls uses the same range when reading
                // them back.
                if (cbxEvaporation.SelectedIndex > 2 && cbxEvaporation.SelectedIndex < 11 && m_model.WindModule != null)
                {
                    var wind = m_model.WindModule;
                    txtA.Text = wind.WindFunc[0].ToString();
                    txtB.Text = wind.WindFunc[1].ToString();
                    txtC.Text = wind.WindFunc[2].ToString();
                }

                txtBackground.Text = module.SWRATNF.ToString();
                txtSlowCoefficient.Text = module.SWRATNS.ToString();
                txtFractionAttenuatedFast.Text = module.FSWRATF.ToString();

                txtMinFraction.Text = module.MinFracSR.ToString();

                this.chkOverrideSolarRadiation.Checked = module.IsComputeSolRad;

                this.txtNASER.Text = m_model.NASER.ToString();

                txtNTSER.Text = m_model.TSER != null ? m_model.TSER.Count.ToString() : "0";
                txtTSS.Text = model.AtmModule.KeTSS.ToString();

                // Weighting needs at least two atmospheric series.
                btnSeriesWeighting.Enabled = m_model.AtmModule != null && m_model.AtmModule.ASER.Count > 1;

                // These states come from the ice combo before ShowIce sets it; ShowIce then
                // recomputes them through EnableIceControls.
                btnIceTimeSeries.Enabled = (this.cboIceOption.SelectedIndex == 1);
                this.btnAssignIceThickness.Enabled = (this.cboIceOption.SelectedIndex == 3 || this.cboIceOption.SelectedIndex == 4);
                this.btnParams.Enabled = (this.cboIceOption.SelectedIndex != 0);
                // The length check matters because LINQ Average throws on an empty sequence.
                if (m_model.IsIceOn && m_model.IceModule.IceThickness != null && m_model.IceModule.IceThickness.Length > 0)
                {
                    float val = m_model.IceModule.IceThickness.Average();
                    txtIceThicknessAvg.Text = string.Format("{0:F3}", val);
                }

                // ShowIce writes IsIceOn and calls ActivateQuantities, so loading the dialog
                // already changes the model.
                ShowIce();
                lblX.Top = lblC.Top;

                txtTEMO.Text = string.Format("{0:F3}", Math.Abs(m_model.TEMO));
                OriginalAvgTemp = Math.Abs(m_model.TEMO);
                // Uses the signed TEMO, so this must run while the model still holds its original
                // sign.
                chkSpatiallyVaryTEM.Checked = IsSpatiallyVaryingTEM();
                UpdateTEMControls();
                cbxHeat.SelectedIndex = selectedIndex < cbxHeat.Items.Count ? selectedIndex : 0;

                // The model's IASWRAD value is used directly as the combo index.
                cbxSolarOpt.SelectedIndex = m_model.AtmModule.IASWRAD;
            }
        }

        private bool IsSpatiallyVaryingTEM()
        {
            // always spatial if negative
            if (m_model.TEMO < 0) return true;

            // Without initial conditions, the temperature counts as uniform.
            if (m_model.TempModule == null || m_model.TempModule.IC == null) return false;

            // For example, TEMO = 12 with identical values at positions 1 and 2 of the WCAverage
            // result gives false, and the constant box stays clear.
            float[] vals = m_model.TempModule.WCAverage(m_model.TempModule.IC[0]);
            // compare min/max values if they are the same then it IC is constant everywhere only if positive
            return vals[1] != vals[2];
        }

        /// <summary>
        /// Binds the surface heat exchange options to the combobox control
        /// </summary>
        private void BindSurfaceHeat()
        {
            // The combo position is used as the ISTOPT[2] code in both SetControls and
            // GetControls, so the entries must be listed in code order; adding or reordering them
            // changes the stored codes.
            Dictionary<HeatExchange, string> dic = new Dictionary<HeatExchange, string>();
            dic.Add(HeatExchange.None, Utilities.GetDescription(HeatExchange.None));
            dic.Add(HeatExchange.Constant, Utilities.GetDescription(HeatExchange.Constant));
            dic.Add(HeatExchange.TimeVarying, Utilities.GetDescription(HeatExchange.TimeVarying));
            dic.Add(HeatExchange.Dynamic, Utilities.GetDescription(HeatExchange.Dynamic));
            dic.Add(HeatExchange.EiuquillibriumTemperature, Utilities.GetDescription(HeatExchange.EiuquillibriumTemperature));

            // Clearing the source first drops any earlier binding, so repeated SetControls calls
            // start from a fresh list.
            cbxHeat.DataSource = null;
            cbxHeat.DataSource = new BindingSource(dic, null);
            // The items are KeyValuePair entries, so the description is shown and the enum is the
            // value.
            cbxHeat.DisplayMember = "Value";
            cbxHeat.ValueMember = "Key";
        }

        /// <summary>
        /// Copies the controls into the model and does nothing without a model. float.TryParse and
        /// double.TryParse write 0 into their target when the text does not parse, so a blank box
        /// stores 0 in the model field.
        /// </summary>
        public void GetControls()
        {
            if (m_model != null)
            {
                /// heat exchange mode
                m_model.ISTOPT[2] = cbxHeat.SelectedIndex;

                // If the text fails to parse, TEMO keeps its previous value; the branch below then
                // sets its sign.
                double val = 0;
                if (double.TryParse(txtTEMO.Text, out val)) m_model.TEMO = val;

                // ISICE is stored only when an ice module exists.
                if (m_model.IceModule != null)
                    m_model.ISICE = cboIceOption.SelectedIndex;

                if (m_model.TempModule != null)
                {
                    if (chkSpatiallyVaryTEM.Checked)
                    {
                        // A negative TEMO marks spatial initial conditions. Otherwise the IC array
                        // is reset to the constant and ICStats is dropped; for example, "20" with
                        // the box clear gives TEMO = 20 and a constant IC of 20.
                        m_model.TEMO = -Math.Abs(m_model.TEMO);
                        m_model.TempModule.SetICFlag(1);
                    }
                    else
                    {
                        m_model.TEMO = Math.Abs(m_model.TEMO);
                        m_model.TempModule.SetICFlag(0);
                        m_model.TempModule.SetConstantIC(ref m_model.TempModule.IC, (float)m_model.TEMO);
                        m_model.TempModule.ICStats = null;
                    }
                }

                // update this value only if it is the option since there is no tab for it
                if (cbxSolarOpt.SelectedIndex == 3) float.TryParse(txtTSS.Text, out m_model.AtmModule.KeTSS);

                // The water-quality light extinction inputs are read only for solar option 3 and
                // only when water quality is on.
                if (m_model.IsWaterQualityOn && cbxSolarOpt.SelectedIndex == 3)
                {
                    var wq = m_model.WQModule;
                    float.TryParse(txtDOM.Text, out wq.KeDOC);
                    float.TryParse(txtCHLaCoeff.Text, out wq.KeChl);
                    float.TryParse(txtPOC.Text, out wq.KePOC);
                    float.TryParse(txtCHLaExponent.Text, out wq.KeChle);
                }

                // update atmosphereic data if it is valid, otherwise a message saying can't update
                if (m_model.AtmModule != null)
                {

                    // From here on, the order matters for fields whose sign is rebuilt right after
                    // parsing.
                    m_model.AtmModule.IASWRAD = cbxSolarOpt.SelectedIndex;


                    AtmosphericModule module = m_model.AtmModule;

                    module.HeatFactors = chkSpatiallyVaryFactors.Checked;
                    if (cbxFactor.SelectedIndex >= 0)
                        CommonLib.SaveSetting(SettingFactorIndex, cbxFactor.SelectedIndex.ToString());

                    module.IsComputeSolRad = chkOverrideSolarRadiation.Checked;
                    module.IEvap = cbxEvaporation.SelectedIndex;
                    module.IsUseShade = chkUseShade.Checked;
                    // The text shows a magnitude, and the sign comes from the box: "15" with the
                    // box clear stores -15.
                    float.TryParse(txtUniformBedTemp.Text, out module.TEMBO);
                    module.TEMBO = chkVaryingBedTemp.Checked ? Math.Abs(module.TEMBO) : -Math.Abs(module.TEMBO);

                    // gets thermal thickness
                    float.TryParse(txtUniformThermalThickness.Text, out module.TEMTHKO);
                    // A negative thickness means uniform bed thickness; btnOK_Click relies on this
                    // sign to choose the per-cell fill.
                    module.TEMTHKO = chkSpatialBedVarying.Checked ? Math.Abs(module.TEMTHKO) : -Math.Abs(module.TEMTHKO);

                    // REVC0 is parsed only for heat option 1, but its sign is reset from the box
                    // in every case.
                    if (cbxHeat.SelectedIndex == 1)
                        float.TryParse(txtEvapHeatTransfer.Text, out module.REVC0);

                    module.REVC0 = chkEvapVaryWindSpeed.Checked ? -Math.Abs(module.REVC0) : Math.Abs(module.REVC0);

                    // RCHC0 is always parsed. It is made negative only when the box is ticked;
                    // otherwise it keeps the sign of the parsed text.
                    float.TryParse(txtConvHeatTransfer.Text, out module.RCHC0);

                    if (chkConvVaryWindSpeed.Checked) module.RCHC0 = -Math.Abs(module.RCHC0);

                    float.TryParse(txtHeatTransferCoeff.Text, out module.HTBED2);
                    float.TryParse(txtConvectiveHeatTransferCoeff.Text, out module.HTBED1);
                    float.TryParse(txtBackground.Text, out module.SWRATNF);
                    float.TryParse(txtSlowCoefficient.Text, out module.SWRATNS);
                    float.TryParse(txtFractionAttenuatedFast.Text, out module.FSWRATF);
                    float.TryParse(txtMinFraction.Text, out module.MinFracSR);

                    if (m_model.ISTOPT[2] > 9 && m_model.IsTemperatureOn)
                    {
                        // set to 10s to activate module
                        m_model.ISTOPT[2] = m_model.ISTOPT[2] + 10;
                    }

                    // Same option range as in SetControls. A failed parse here stores 0 in that
                    // coefficient.
                    if (cbxEvaporation.SelectedIndex > 2 && cbxEvaporation.SelectedIndex < 11 && m_model.WindModule != null)
                    {
                        var wind = m_model.WindModule;
                        double.TryParse(txtA.Text, out wind.WindFunc[0]);
                        double.TryParse(txtB.Text, out wind.WindFunc[1]);
                        double.TryParse(txtC.Text, out wind.WindFunc[2]);
                    }

                    // A failed parse stores 0 in PBLZ, TEMPZ or NITS.
                    float.TryParse(tbxPBLHeight.Text, out module.PBLZ);
                    float.TryParse(tbxTempHeight.Text, out module.TEMPZ);
                    int.TryParse(txtNITS.Text, out module.NITS);

                    // do again in case it was reversed
                    if (chkConvVaryWindSpeed.Checked) module.RCHC0 = -Math.Abs(module.RCHC0);
                }
            }
        }

        /// <summary>
        /// Applies all the changes to the Model
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            var surfaceHeat = this.m_model.AtmModule.TEMTHKO;

            // Must run first so the checks and the bed fill below see the edited values.
            GetControls();


            // Surface Heat controls
            SurfaceHeat_QAQCCheck();


            // Bed Heat Surface Heat controls
            BedHeatCoeff_QAQCCheck();

            if (this.m_model.AtmModule.TEMTHKO < 0) // this parameter is negative if a uniform bed thermal thickness has been set
            {
                if (this.m_model.IsEFDC_GVC)
                {
                    // Grid cells are numbered from 1 while the bed arrays start at 0, hence Cell(i
                    // + 1) paired with index i. For GVC models, every KBH layer of TBed in each
                    // active cell gets the uniform temperature, and the thickness array is not
                    // touched.
                    for (int i = 0; i < this.m_model.Grid.LC; i++)
                    {
                        EVRALIX.EFDC.Cell c = this.m_model.Grid.Cell(i + 1);
                        if (c != null)
                        {
                            if (c.IsActive == true)
                            {
                                for (int j = 0; j < this.m_model.KBH; j++)
                                {
                                    if (this.m_model.AtmModule.TBed != null)
                                    {
                                        this.m_model.AtmModule.TBed[j][i] = Math.Abs(this.m_model.AtmModule.TEMBO);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // For other models, each active cell gets the uniform temperature in the top
                    // layer and the uniform thickness. For example, TEMBO = -12 and TEMTHKO = -0.5
                    // give TBed[0][i] = 12 and TBedThk[i] = 0.5.
                    for (int i = 0; i < this.m_model.Grid.LC; i++)
                    {
                        EVRALIX.EFDC.Cell c = this.m_model.Grid.Cell(i + 1);
                        if (c != null)
                        {
                            if (c.IsActive == true)
                            {
                                if (this.m_model.AtmModule.TBed != null && this.m_model.AtmModule.TBedThk != null)
                                {
                                    // only takes the top level... everything else is model default!
                                    this.m_model.AtmModule.TBed[0][i] = Math.Abs(this.m_model.AtmModule.TEMBO);
                                    this.m_model.AtmModule.TBedThk[i] = Math.Abs(this.m_model.AtmModule.TEMTHKO);
                                }
                            }
                        }
                    }
                }
            }

            // for reversion to default
            if (this.m_model.AtmModule.TEMTHKO == 0) this.m_model.AtmModule.TEMTHKO = 1;
            // A zero here usually comes from a blank box, because TryParse wrote 0. The defaults
            // of 1 and 15 are set before the loop below uses them.
            if (this.m_model.AtmModule.TEMBO == 0) this.m_model.AtmModule.TEMBO = 15;

            // verify that values are not 0
            for (int i = 0; i < this.m_model.Grid.LC; i++)
            {
                // Only the top bed layer and the thickness are checked.
                EVRALIX.EFDC.Cell c = this.m_model.Grid.Cell(i + 1);
                if (c != null)
                {
                    if (c.IsActive == true)
                    {
                        if (this.m_model.AtmModule.TBed != null && this.m_model.AtmModule.TBedThk != null)
                        {
                            // Any value at or below 0.001 in an active cell is replaced by the
                            // module magnitude; for example, a thickness of 0 becomes 1 when
                            // TEMTHKO was just reset to 1.
                            if (this.m_model.AtmModule.TBed[0][i] <= 0.001)
                                this.m_model.AtmModule.TBed[0][i] = Math.Abs(this.m_model.AtmModule.TEMBO);

                            if (this.m_model.AtmModule.TBedThk[i] <= 0.001)
                                this.m_model.AtmModule.TBedThk[i] = Math.Abs(this.m_model.AtmModule.TEMTHKO);
                        }
                    }
                }
            }

            // update the Tab pages to reflect the new values and control behavior
            if (this.OnRefreshData != null)
                this.OnRefreshData(sender, null);
        }


        #region Ice

        private void btnIceTimeSeries_Click(object sender, EventArgs e)
        {
            this.IsDataSeriesChangedOrIceEnabled = true;
            // ISICE is switched to the pending combo choice while the editor runs, and the earlier
            // value is restored afterwards.
            int iceOption = m_model.ISICE;
            m_model.ISICE = cboIceOption.SelectedIndex;
            // The editor's out flag is combined with the flag set just above, so an earlier
            // ice state change is kept.
            bool seriesChanged;
            // The editor can add or remove series in ISER, so the count and the weighting state
            // are refreshed right after it returns.
            EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle(m_parent, this.m_model, ref m_model.IceModule.ISER, DataSeriesType.Ice, 0, out seriesChanged);
            this.IsDataSeriesChangedOrIceEnabled = this.IsDataSeriesChangedOrIceEnabled || seriesChanged;
            this.txtIceSerieCount.Text = m_model.IceModule.ISER.Count.ToString();
            // Weighting is offered only for option 1 with at least two ice series.
            this.btnIceWeighting.Enabled = (this.cboIceOption.SelectedIndex == 1) && (m_model.IsIceOn && m_model.IceModule != null && m_model.IceModule.ISER.Count > 1);
            m_model.ISICE = iceOption; // this is in case it changes with the time series
        }

        /// <summary>
        /// Shows the ice information from the model
        /// </summary>
        private void ShowIce()
        {
            // Without an ice module the combo shows option 0 and a count of 0.
            if (m_model.IceModule != null)
            {
                cboIceOption.SelectedIndex = m_model.ISICE;
                txtIceSerieCount.Text = m_model.IceModule.ISER.Count.ToString();
            }
            else
            {
                this.cboIceOption.SelectedIndex = 0;
                this.txtIceSerieCount.Text = "0";
            }
            // Runs for both branches, so IsIceOn always matches the option just shown.
            EnableIceControls();
        }

        private void EnableIceControls()
        {
            // Option 0 turns ice off and disables every ice button.
            this.btnParams.Enabled = (this.cboIceOption.SelectedIndex != 0);
            this.btnIceTimeSeries.Enabled = (this.cboIceOption.SelectedIndex == 1);
            this.btnAssignIceThickness.Enabled = (this.cboIceOption.SelectedIndex == 3 || this.cboIceOption.SelectedIndex == 4);
            this.btnIceWeighting.Enabled = false;

            // Writes straight to the model and refreshes the active quantities on each call,
            // before OK is pressed.
            m_model.IsIceOn = (cboIceOption.SelectedIndex != 0);
            m_model.Parameters.ActivateQuantities();
            if (m_model.IsIceOn)
            {
                // The flag is only ever raised here, never cleared.
                this.IsDataSeriesChangedOrIceEnabled = true;
            }

            if (m_model.IsIceOn)
            {
                // The module null check guards the ISER count while ice is on.
                this.btnIceWeighting.Enabled = (this.cboIceOption.SelectedIndex == 1 && m_model.IceModule != null && m_model.IceModule.ISER.Count > 1);

                // When ice is on, options 1 and 2 both enable the time series button, overriding
                // the option-1-only state set above.
                if (this.cboIceOption.SelectedIndex == 1 || this.cboIceOption.SelectedIndex == 2)
                    this.btnIceTimeSeries.Enabled = true;
                else
                    this.btnIceTimeSeries.Enabled = false;
            }
        }

        private void btnIceWeighting_Click(object sender, EventArgs e)
        {
            // Opens the weighting map modally, centred on this dialog, for the current model.
            frmMapWeighting frm = new frmMapWeighting(m_model, 3);
            Utilities.SetControlCenter(this, frm);
            frm.ShowDialog();
        }
        #endregion



    }
}
