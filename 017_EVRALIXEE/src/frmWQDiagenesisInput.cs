/*
 * A modal dialog for editing the benthic flux and sediment diagenesis settings of a model.
 * SetControls builds working WaterQualityModule and SedimentDiagenesisModule instances from the
 * modules passed in and fills the tabs from them. The user then edits controls and sub-dialogs,
 * which write into those working instances or into the phytoplankton classes. On OK, btnOK_Click
 * checks the block times and ValidateData, then GetControls resizes the flux arrays, reads the
 * controls back and pushes the working data into the model's own modules. The flux arrays are
 * indexed by a zero-based block and zone taken from the one-based spinners.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Extensions;
using EVRALIX.EFDC;
using PhytoplanktonClass = EVRALIX.Data.InputDataModels.Phytoplankton.PhytoplanktonClass;

namespace EVRALIX.EE
{
    /// <summary>
    /// Interface control for adjusting the sediment diagenesis configuration.  
    /// </summary>
    public partial class frmWQDiagenesisInput : Form
    {
        /// <summary>
        /// Model set by SetControls and written back to by GetControls; it stays null if
        /// SetControls returned early.
        /// </summary>
        private Model? m_model;
        private bool m_dataValidated;

        /// <summary>
        /// Working sediment diagenesis instance that every control on the dialog reads from and
        /// writes to until GetControls hands it to the model.
        /// </summary>
        public SedimentDiagenesisModule? SD;
        /// <summary>
        /// Working water quality instance, built on the model and filled from the module passed to
        /// SetControls.
        /// </summary>
        public WaterQualityModule? WQ;
        /// <summary>
        /// Zone and block totals as parsed when the controls were first filled; a failed parse
        /// leaves 0.
        /// </summary>
        int previousZoneTotal;
        int previousBenTimeTotal;
        /// <summary>
        /// Phytoplankton module whose classes the settled algae split dialog reads and updates.
        /// </summary>
        private PhytoplanktonModule? phytoTmp;
        private PhytoplanktonModule? phytoM;
        private SedimentDiagenesisModule? m_SDModule;
        private WaterQualityModule? m_WQModule;
        /// <summary>
        /// Zero-based zone and block indices that SetFluxControls and IsFluxCellValid use to
        /// address WQC47 and BenTimes.
        /// </summary>
        private int currentZone;
        private int currentBenTime;
        private bool m_fluxTableChecked;
        private bool m_binding;

        private System.ComponentModel.IContainer components;
        private TabControl tabControlDiagOpt;
        private TabPage tabPageConstantGeneral;
        private TabPage tabPageDiagOpt;
        private TabPage tabPageDiagRate;
        private TabPage tabPageDiagZone;
        private GroupBox groupBox1;
        private RadioButton rdbFullDiagModel;
        private RadioButton rdbSpacialFluxes;
        private RadioButton rdbSpacialConst;
        private GroupBox gbConstantFluxRate;
        private TextBox txtN02N03;
        private TextBox txtAmmoniaNitrogen;
        private TextBox txtPhosphate;
        private Label label7;
        private Label label6;
        private Label label3;
        private Label label5;
        private Label label4;
        private Label label2;
        private Label label1;
        private TextBox txtSODTC;
        private TextBox txtSOD;
        private TextBox txtCOD;
        private TextBox txtSilica;
        private Label label10;
        private Label label9;
        private Label label8;
        private GroupBox grbZones;
        private TextBox txtZoneTotal;
        private NumericUpDown nudCurrentZone;
        private Label label11;
        private Button cmdSetZone;
        private GroupBox grbFluxFile;
        private GroupBox grbBlockTimes;
        private TextBox txtBenTimeTotal;
        private NumericUpDown nudCurrentBenTime;
        private Label label12;
        private Label label13;
        private Button cmdBrowseFluxFile;
        private TextBox txtFluxFile;
        private Button btnCancel;
        private Button btnOK;
        private Label label14;
        private Label lblNO2Nitrogen;
        private Label lblAmmoniaNitrogen;
        private Label lblSOD;
        private Label lblCOD;
        private Label lblSilica;
        private Label lblPhophate;
        private GroupBox groupBox6;
        private Button btnSpacialVaryingIC;
        private Button btnSpacialConstIC;
        private ComboBox cbxIC;
        private Label label22;
        private TextBox txtICFile;
        private CheckBox cbxUseBenthicMH;
        private Button btnBenthicMHP;
        private CheckBox chkActivateDiag;
        private CheckBox chkWriteRestartFile;
        private Button btnLoadSetting;
        private Button btnSCSP;
        private Button btnDS;
        private Button btnSCP;
        private Button btnNPSCP;
        private Button btnSCSFP;
        private Button btnSANSGC;
        private GroupBox groupBox7;
        private Label lblPMHSCO;
        private TextBox txtPMHSCO;
        private Label label23;
        private Label lblRVCH4;
        private Label lblRVPSO;
        private Label lblRVDSO;
        private Label lblDCST;
        private Label lblIST;
        private Label lblIABS;
        private Label lblODABS;
        private TextBox txtRVCH4;
        private TextBox txtRVPSO;
        private TextBox txtRVDSO;
        private TextBox txtDCST;
        private TextBox txtIST;
        private TextBox txtIABS;
        private TextBox txtODABS;
        private Label label37;
        private Label label35;
        private Label label33;
        private Label label31;
        private Label label29;
        private Label label27;
        private Label label25;
        private Label lblPCPO4AC;
        private Label lblCDOPO4;
        private TextBox txtPCPO4AC;
        private TextBox txtCDOPO4;
        private Label label42;
        private Label label41;
        private Button btnNDecayRate;
        private GroupBox groupBox8;
        private Label lblDVL2;
        private Label lblDVL1;
        private Label lblONV;
        private Label lblPMADC;
        private Label lblDCP;
        private Label lblSBR;
        private Label lblDST;
        private TextBox txtSODScalingFactor;
        private TextBox txtPO4;
        private TextBox txtDVL2;
        private TextBox txtDVL1;
        private TextBox txtONV;
        private TextBox txtPMADC;
        private TextBox txtDCP;
        private TextBox txtSBR;
        private TextBox txtDST;
        private Label label53;
        private Label label54;
        private Label label55;
        private Label label56;
        private Label label57;
        private Label label58;
        private Label label59;
        private Label label60;
        private Label label61;
        private NumericUpDown nudDiagenesisZone;
        private TextBox txtDiagensisZoneTotal;
        private Label label39;
        private Label label40;
        private Button btnDiaSetZone;
        private Button btnSVNF;
        private ComboBox cbxZoneType;
        private TextBox txtBlockTime;
        private System.Windows.Forms.ToolTip toolTipWQDiagInput;
        private ErrorProvider errorProviderSD;
        private Button btnAddNew;
        private Button btnRemoveZoo;

        public frmWQDiagenesisInput()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so InitializeComponent has created every control
        /// before SetControls fills them.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public frmWQDiagenesisInput(Model model, SedimentDiagenesisModule SDModule,
            WaterQualityModule WQModule, ref PhytoplanktonModule phyto) : this()
        {
            SetControls(model, SDModule, WQModule, ref phyto);
        }

        public void SetControls(Model model, SedimentDiagenesisModule SDModule,
            WaterQualityModule WQModule, ref PhytoplanktonModule phyto)
        {
            // Without a model or its water quality module nothing is filled, and SD and WQ stay
            // null.
            if (model == null || model.WQModule == null)
                return;

            m_model = model;
            m_WQModule = WQModule;
            m_SDModule = SDModule;

            // The dialog edits new instances filled through GetDataFrom, and the model's modules
            // are only filled from them in GetControls.
            WQ = new WaterQualityModule(m_model);
            WQ.GetDataFrom(WQModule);
            SD = new SedimentDiagenesisModule(WQ);
            SD.GetDataFrom(SDModule);
            phytoTmp = phyto;

            // Each spinner's Tag records its value at load time, before any zone or block has been
            // changed.
            nudCurrentBenTime.Tag = nudCurrentBenTime.Value;
            nudCurrentZone.Tag = nudCurrentZone.Value;
            // Any nonzero iHyst counts as enabled, while iZB has to be exactly 1 to tick the
            // activation box.
            cbxUseBenthicMH.Checked = (SD.iHyst != 0);
            chkActivateDiag.Checked = (SD.iZB == 1);
            cbxZoneType.SelectedIndex = 0;

            // SetConstantGeneralInfo runs first because it checks the mode radio buttons, sets the
            // spinner ranges and calls EnableControls.
            SetConstantGeneralInfo();
            setDiagensisOptionsControl();
            SetDiagensisRatesControls();
            setDiagensisZonesControls();
            SetFluxControls();

            //set spacial IC button according to selected index
            btnSpacialConstIC.Enabled = cbxIC.SelectedIndex == 0;
            // Index 0 of the initial condition combo enables the constant button and any other
            // index the spatially varying one.
            btnSpacialVaryingIC.Enabled = cbxIC.SelectedIndex != 0;

            // Runs after SetConstantGeneralInfo has written the totals into the text boxes, so it
            // captures the loaded NSMZ and nBenTimes.
            int.TryParse(txtZoneTotal.Text, out previousZoneTotal);
            int.TryParse(txtBenTimeTotal.Text, out previousBenTimeTotal);


        }

        /// <summary>
        /// Sets the displayed value in the controls related to the benthic fluxes to the value for the currently selected block.
        /// </summary>
        public void SetFluxControls()
        {
            // The seven flux text boxes are refreshed only when currentBenTime and currentZone
            // fall inside WQC47; the first index picks the quantity, 0 to 6 in the order
            // phosphate, ammonia, NO2+NO3, silica, COD, SOD and the SOD temperature entry.
            if (IsFluxCellValid())
            {
                txtPhosphate.Text = SD.WQC47[0, currentBenTime, currentZone].ToString();
                txtAmmoniaNitrogen.Text = SD.WQC47[1, currentBenTime, currentZone].ToString();
                txtN02N03.Text = SD.WQC47[2, currentBenTime, currentZone].ToString();
                txtSilica.Text = SD.WQC47[3, currentBenTime, currentZone].ToString();
                txtCOD.Text = SD.WQC47[4, currentBenTime, currentZone].ToString();
                txtSOD.Text = SD.WQC47[5, currentBenTime, currentZone].ToString();
                txtSODTC.Text = SD.WQC47[6, currentBenTime, currentZone].ToString();
            }
            // The block time is bounds-checked on its own, so it can still be shown when the flux
            // cell is out of range.
            if (SD.BenTimes != null && currentBenTime < SD.BenTimes.Length)
            {
                txtBlockTime.Text = SD.BenTimes[currentBenTime].ToString();
            }
        }

        private bool IsFluxCellValid()
        {
            // Checks only the block and zone dimensions of WQC47; for example with 3 blocks and 2
            // zones allocated, currentBenTime 3 fails and currentBenTime 2 with currentZone 1
            // passes.
            return (
                SD != null &&
                SD.WQC47 != null &&
                currentBenTime >= 0 &&
                currentBenTime < SD.WQC47.GetLength(1) &&
                currentZone >= 0 &&
                currentZone < SD.WQC47.GetLength(2)
            );
        }

        /// <summary>
        /// Gets the values from the form and adds them to SD and updates main model module. 
        /// </summary>
        public void GetControls()
        {
            // A total that fails to parse sets nBenTimes to 0.
            int.TryParse(txtBenTimeTotal.Text, out SD.nBenTimes);
            // Resizing comes before the Get calls because they write into WQC47 and BenTimes at
            // the spinner's block and zone; for example nBenTimes 3 and NSMZ 2 give a 7 by 4 by 3
            // array.
            ArrayResize.Resize3D(ref SD.WQC47, 7, SD.nBenTimes + 1, WQ.NSMZ + 1);
            // BenTimes holds exactly one time per block, so it shrinks or grows to the new total.
            Array.Resize(ref SD.BenTimes, SD.nBenTimes);
            GetConstantGeneralInfo();
            GetControlDiagensisRatesControls();
            GetDiagensisZonesControls();
            GetConstantSedimentFluxesRates();
            // The initial condition option is stored as the combo's zero-based index.
            SD.iICI = cbxIC.SelectedIndex;
            // The fields now refer to the working instances, and the model's modules are then
            // filled from them with GetDataFrom.
            m_WQModule = WQ;
            m_SDModule = SD;
            m_model.WQModule.GetDataFrom(WQ);
            m_model.WQModule.SubModules.SD.GetDataFrom(SD);
        }

        /// <summary>
        /// Combines all the data.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // A clone is checked so that a failed check leaves SD.BenTimes unchanged.
            double[]? times = SD.BenTimes == null ? null : (double[])SD.BenTimes.Clone();
            int shownBlock = (int)(nudCurrentBenTime.Value - 1);
            // The time in the text box has not been stored yet, so it replaces the shown block's
            // entry before the order check; text that fails to parse becomes 0.
            if (times != null && shownBlock >= 0 && shownBlock < times.Length)
            {
                double.TryParse(txtBlockTime.Text, out times[shownBlock]);
            }
            // For example stored times 0, 10, 20 with 25 typed for block 2 give 0, 25, 20, which
            // is rejected and the dialog stays open.
            if (times != null && !checkArrSortAscending(times))
            {
                DialogService.Show(
                  "Bad Block Time!  Block times must increase from block to block.",
                  EE_Config.ApplicationName(), MessageBoxButtons.OK);
                return;
            }

            if (ValidateData())
            {
                GetControls();
                // Setting DialogResult on a modal form closes it, so the dialog only closes after
                // the time check, ValidateData and GetControls have all run.
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Sets the spatial constant data
        /// </summary>
        private void SetConstantGeneralInfo()
        {

            // Spinner values are one-based and the array indices zero-based, so spinner value 1
            // addresses index 0.
            int zone = (int)(nudCurrentZone.Value - 1);
            int block = (int)(nudCurrentBenTime.Value - 1);
            // IWQBEN 0 selects the spatially constant fluxes, 1 the full diagenesis model and 2
            // the spatially varying fluxes; any other value leaves the radio buttons as they were.
            if (WQ.IWQBEN == 0)
            {
                rdbSpacialConst.Checked = true;
            }
            else if (WQ.IWQBEN == 1)
            {
                rdbFullDiagModel.Checked = true;
            }

            if (WQ.IWQBEN == 2)
            {
                rdbSpacialFluxes.Checked = true;

            }

            if (SD.WQC47 != null)
            {
                // At least one block is kept so the block spinner's maximum set below never drops
                // under its minimum of 1.
                if (SD.nBenTimes < 1)
                    SD.nBenTimes = 1;

                // Only entries 0 to 5 are loaded from WQC47 here; the SOD temperature box is
                // filled from STEMFAC further down.
                txtPhosphate.Text = SD.WQC47[0, block, zone].ToString();
                txtAmmoniaNitrogen.Text = SD.WQC47[1, block, zone].ToString();
                txtN02N03.Text = SD.WQC47[2, block, zone].ToString();
                txtSilica.Text = SD.WQC47[3, block, zone].ToString();
                txtCOD.Text = SD.WQC47[4, block, zone].ToString();
                txtSOD.Text = SD.WQC47[5, block, zone].ToString();

                // The block time is not shown when the full diagenesis model is selected.
                if (WQ.IWQBEN != 1)
                {
                    if (SD.BenTimes != null && block < SD.BenTimes.Length)
                    {
                        txtBlockTime.Text = SD.BenTimes[block].ToString();
                    }
                }
            }

            txtSODTC.Text = WQ.STEMFAC.ToString();

            // A null WorkPath leaves just the default file name in the box.
            txtFluxFile.Text = System.IO.Path.Combine(m_model.WorkPath ?? string.Empty, "wqbenflx.inp");
            toolTipWQDiagInput.SetToolTip(
              txtFluxFile,
              "The benthic fluxes are read from and written to this file in the project folder." + Environment.NewLine
              + "Use Browse to import the fluxes from another file.");


            // Spinner ranges follow the zone count NSMZ and the block count nBenTimes, and the
            // totals boxes show the same counts.
            nudCurrentZone.Maximum = WQ.NSMZ;
            nudCurrentZone.Minimum = 1;
            txtZoneTotal.Text = WQ.NSMZ.ToString();
            nudCurrentBenTime.Maximum = SD.nBenTimes;
            nudCurrentBenTime.Minimum = 1;
            txtBenTimeTotal.Text = SD.nBenTimes.ToString();

            // Called last so enabling and tab visibility follow the radio button checked above.
            EnableControls();//makes sure all controls are corectly enabled
        }

        /// <summary>
        /// Gets the spatial constant sediment data
        /// </summary>
        private void GetConstantGeneralInfo()
        {
            // With neither of the first two radio buttons checked the mode falls through to 2, the
            // spatially varying fluxes.
            if (rdbSpacialConst.Checked)
            {
                WQ.IWQBEN = 0;
            }
            else if (rdbFullDiagModel.Checked)
            {
                WQ.IWQBEN = 1;
            }
            else
            {
                WQ.IWQBEN = 2;
            }
            int block = (int)(nudCurrentBenTime.Value - 1);
            int zone = (int)(nudCurrentZone.Value - 1);

            // Each value goes into the cell of the block and zone shown in the spinners, and text
            // that fails to parse stores 0.
            float.TryParse(txtPhosphate.Text, out SD.WQC47[0, block, zone]);
            float.TryParse(txtAmmoniaNitrogen.Text, out SD.WQC47[1, block, zone]);
            float.TryParse(txtN02N03.Text, out SD.WQC47[2, block, zone]);
            float.TryParse(txtSilica.Text, out SD.WQC47[3, block, zone]);
            float.TryParse(txtCOD.Text, out SD.WQC47[4, block, zone]);
            float.TryParse(txtSOD.Text, out SD.WQC47[5, block, zone]);
            // Flux entry 6 is read here. When the mode is 0 the same text is also read into
            // STEMFAC below.
            float.TryParse(txtSODTC.Text, out SD.WQC47[6, block, zone]);
            // Block times beyond the resized BenTimes array are skipped.
            if (SD.BenTimes != null && block < SD.BenTimes.Length)
            {
                double.TryParse(txtBlockTime.Text, out SD.BenTimes[block]);
            }

            // Only the flux file name is stored in WQC51[5].
            string fluxFileName = System.IO.Path.GetFileName((txtFluxFile.Text ?? string.Empty).Trim());
            // Only the lower-cased file name part is kept, so a box ending in \\Sub\\Flux.INP
            // stores flux.inp, and an empty box falls back to wqbenflx.inp.
            WQ.WQC51[5] = string.IsNullOrEmpty(fluxFileName) ? "wqbenflx.inp" : fluxFileName.ToLowerInvariant();

            // In constant mode the same texts also set the single, spatially constant flux fields
            // of WQ.
            if (WQ.IWQBEN == 0)
            {
                float.TryParse(txtPhosphate.Text, out WQ.FPO4);
                float.TryParse(txtAmmoniaNitrogen.Text, out WQ.FNH4);
                float.TryParse(txtN02N03.Text, out WQ.FNO3);
                float.TryParse(txtSilica.Text, out WQ.FSAD);
                float.TryParse(txtCOD.Text, out WQ.FCOD);
                float.TryParse(txtSOD.Text, out WQ.SOD);
                float.TryParse(txtSODTC.Text, out WQ.STEMFAC);
            }
        }

        /// <summary>
        /// Based on the selected radio button determins which controls are visible and which are not.
        /// </summary>
        private void EnableControls()
        {
            // Full diagenesis disables the constant flux boxes, hides the zone, block and flux
            // file groups and shows the three diagenesis tabs.
            if (rdbFullDiagModel.Checked)
            {
                EnableConstantSedimentFluxesRateControls(false);
                MakeVisiableZoneAndFluxFileGroup(false);
                tabPageDiagOpt.Parent = tabControlDiagOpt;
                tabPageDiagRate.Parent = tabControlDiagOpt;
                tabPageDiagZone.Parent = tabControlDiagOpt;
            }
            else if (rdbSpacialConst.Checked)
            {
                EnableConstantSedimentFluxesRateControls(true);
                MakeVisiableZoneAndFluxFileGroup(false);
                tabPageDiagOpt.Parent = null;
                tabPageDiagRate.Parent = null;
                tabPageDiagZone.Parent = null;
            }
            else if (rdbSpacialFluxes.Checked)
            {
                EnableConstantSedimentFluxesRateControls(true);
                MakeVisiableZoneAndFluxFileGroup(true);
                tabPageDiagOpt.Parent = null;
                tabPageDiagRate.Parent = null;
                tabPageDiagZone.Parent = null;
            }

        }

        /// <summary>
        /// Enable the controls that belongs to the Constant Sediment Fluxes Box
        /// </summary>
        private void EnableConstantSedimentFluxesRateControls(bool enable)
        {
            // All seven flux boxes, including the SOD temperature box, switch together.
            txtPhosphate.Enabled = enable;
            txtAmmoniaNitrogen.Enabled = enable;
            txtN02N03.Enabled = enable;
            txtSilica.Enabled = enable;
            txtCOD.Enabled = enable;
            txtSOD.Enabled = enable;
            txtSODTC.Enabled = enable;
        }

        /// <summary>
        /// Enable Zone File Flux Group if benthic flux file is selected,disable it otherwise.
        /// </summary>
        /// <param name="enable"></param>
        private void MakeVisiableZoneAndFluxFileGroup(bool enable)
        {
            // Hides the flux file, zone, block time groups and the zone button together.
            grbFluxFile.Visible = enable;
            grbZones.Visible = enable;
            cmdSetZone.Visible = enable;
            grbBlockTimes.Visible = enable;
        }

        private void btnSANSGC_Click(object sender, EventArgs e)
        {

            // Z is the running offset into the shared GenOpts arrays, moving forward by nine
            // options per phytoplankton class.
            int Z = 0;
            EE_General.GenOpts.Caption = "Settled Algae Nutrient Split to Gi Classes";
            // With IsWQ102 the option count is fixed at 27, enough for three classes of nine
            // options; otherwise it is nine per class.
            EE_General.GenOpts.nOpts = WQ.IsWQ102 ? 27 : phytoTmp.Classes.Count * 9;
            EE_General.GenOpts.Prompt = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.Def = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.DefToolTips = new string[EE_General.GenOpts.nOpts];

            for (int i = 0; i < phytoTmp.Classes.Count; i++)
            {
                PhytoplanktonClass p = phytoTmp.Classes[i];
                // The nine options of each class split PON, POP and POC in that order into the G1,
                // G2 and G3 classes; for example the second class uses slots 9 to 17 and its POC
                // to G1 fraction sits at slot 15.
                EE_General.GenOpts.Prompt[Z] = string.Format("Fraction of PON from {0} Routed to G1 Class:", p.Name);
                EE_General.GenOpts.Prompt[Z + 1] = string.Format("Fraction of PON from {0} Routed to G2 Class:", p.Name);
                EE_General.GenOpts.Prompt[Z + 2] = string.Format("Fraction of PON from {0} Routed to G3 Class:", p.Name);
                EE_General.GenOpts.Prompt[Z + 3] = string.Format("Fraction of POP from {0} Routed to G1 Class:", p.Name);
                EE_General.GenOpts.Prompt[Z + 4] = string.Format("Fraction of POP from {0} Routed to G2 Class:", p.Name);
                EE_General.GenOpts.Prompt[Z + 5] = string.Format("Fraction of POP from {0} Routed to G3 Class:", p.Name);
                EE_General.GenOpts.Prompt[Z + 6] = string.Format("Fraction of POC from {0} Routed to G1 Class:", p.Name);
                EE_General.GenOpts.Prompt[Z + 7] = string.Format("Fraction of POC from {0} Routed to G2 Class:", p.Name);
                EE_General.GenOpts.Prompt[Z + 8] = string.Format("Fraction of POC from {0} Routed to G3 Class:", p.Name);
                EE_General.GenOpts.Def[Z] = p.fraction_to_sediment_diagenesis.PON[0].ToString();
                EE_General.GenOpts.Def[Z + 1] = p.fraction_to_sediment_diagenesis.PON[1].ToString();
                EE_General.GenOpts.Def[Z + 2] = p.fraction_to_sediment_diagenesis.PON[2].ToString();
                EE_General.GenOpts.Def[Z + 3] = p.fraction_to_sediment_diagenesis.POP[0].ToString();
                EE_General.GenOpts.Def[Z + 4] = p.fraction_to_sediment_diagenesis.POP[1].ToString();
                EE_General.GenOpts.Def[Z + 5] = p.fraction_to_sediment_diagenesis.POP[2].ToString();
                EE_General.GenOpts.Def[Z + 6] = p.fraction_to_sediment_diagenesis.POC[0].ToString();
                EE_General.GenOpts.Def[Z + 7] = p.fraction_to_sediment_diagenesis.POC[1].ToString();
                EE_General.GenOpts.Def[Z + 8] = p.fraction_to_sediment_diagenesis.POC[2].ToString();
                Z = Z + 9;
            }
            frmOptionView frm = new frmOptionView(null, false);
            // The option dialog's ValidateData event is handled by this form's ValidateData
            // handler before it returns.
            frm.ValidateData += new EventHandler<ValidateDataEventArgs>(ValidateData);
            Utilities.SetControlCenter(this, frm);
            // The classes are updated only on OK; any other result leaves the fractions as they
            // were.
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // Z is reset so the values are read back from the same slots they were written to.
                Z = 0;
                for (int i = 0; i < phytoTmp.Classes.Count; i++)
                {
                    PhytoplanktonClass p = phytoTmp.Classes[i];
                    p.fraction_to_sediment_diagenesis.PON[0] =
                        EE_General.GenOpts.Def[Z]
                        .ParseTo(0f);
                    p.fraction_to_sediment_diagenesis.PON[1] =
                        EE_General.GenOpts.Def[Z + 1]
                        .ParseTo(0f);
                    p.fraction_to_sediment_diagenesis.PON[2] =
                        EE_General.GenOpts.Def[Z + 2]
                        .ParseTo(0f);
                    p.fraction_to_sediment_diagenesis.POP[0] =
                        EE_General.GenOpts.Def[Z + 3]
                        .ParseTo(0f);
                    p.fraction_to_sediment_diagenesis.POP[1] =
                        EE_General.GenOpts.Def[Z + 4]
                        .ParseTo(0f);
                    p.fraction_to_sediment_diagenesis.POP[2] =
                        EE_General.GenOpts.Def[Z + 5]
                        .ParseTo(0f);
                    p.fraction_to_sediment_diagenesis.POC[0] =
                        EE_General.GenOpts.Def[Z + 6]
                        .ParseTo(0f);
                    p.fraction_to_sediment_diagenesis.POC[1] =
                        EE_General.GenOpts.Def[Z + 7]
                        .ParseTo(0f);
                    p.fraction_to_sediment_diagenesis.POC[2] =
                        EE_General.GenOpts.Def[Z + 8]
                        .ParseTo(0f);
                    Z = Z + 9;
                }
            }
        }

        private void btnSCSFP_Click(object sender, EventArgs e)
        {
            // The option dialog is driven by the shared EE_General.GenOpts arrays, so the caption,
            // count, prompts, defaults and tooltips are all replaced before it is shown.
            EE_General.GenOpts.Caption = "Spatially Constant Sediment Flux Parameters";
            EE_General.GenOpts.nOpts = 9;
            EE_General.GenOpts.Prompt = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.Def = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.DefToolTips = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.Prompt[0] = "Solid Concentrations in Layer 1 (kg/L):";
            EE_General.GenOpts.Prompt[1] = "Solid Concentrations in Layer 2 (kg/L):";
            EE_General.GenOpts.Prompt[2] = "Constant for Temperature Adjustment for Dd (dimensionless):";
            EE_General.GenOpts.Prompt[3] = "Constant for Temperature Adjustment for Dp (dimensionless):";
            EE_General.GenOpts.Prompt[4] = "Reference Concentration for GPOC(1) (gC/m³):";
            EE_General.GenOpts.Prompt[5] = "Particle Mixing Half-Saturation Constant for Oxygen (mg/L):";
            EE_General.GenOpts.Prompt[6] = "First-Order Decay Rate for Accumulated Benthic Stress (1/day):";
            EE_General.GenOpts.Prompt[7] = "Minimum Diffusion Coefficient for Particle Mixing (m²/d):";
            EE_General.GenOpts.Prompt[8] = "Ratio of Bio-Irrigation to Bioturbation (dimensionless):";

            // The defaults are the current SD values, in the same order as the prompts above.
            EE_General.GenOpts.Def[0] = SD.rM1.ToString();
            EE_General.GenOpts.Def[1] = SD.rM2.ToString();
            EE_General.GenOpts.Def[2] = SD.ThDd.ToString();
            EE_General.GenOpts.Def[3] = SD.ThDp.ToString();
            EE_General.GenOpts.Def[4] = SD.GPOCr.ToString();
            EE_General.GenOpts.Def[5] = SD.KMDp.ToString();
            EE_General.GenOpts.Def[6] = SD.KST.ToString();
            EE_General.GenOpts.Def[7] = SD.DpMIN.ToString();
            EE_General.GenOpts.Def[8] = SD.RBIBT.ToString();

            frmOptionView frm = new frmOptionView(null, false);
            Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // Each edited text is parsed back into the matching SD field, and text that fails
                // to parse stores 0.
                float.TryParse(EE_General.GenOpts.Def[0], out SD.rM1);
                float.TryParse(EE_General.GenOpts.Def[1], out SD.rM2);
                float.TryParse(EE_General.GenOpts.Def[2], out SD.ThDd);
                float.TryParse(EE_General.GenOpts.Def[3], out SD.ThDp);
                float.TryParse(EE_General.GenOpts.Def[4], out SD.GPOCr);
                float.TryParse(EE_General.GenOpts.Def[5], out SD.KMDp);
                float.TryParse(EE_General.GenOpts.Def[6], out SD.KST);
                float.TryParse(EE_General.GenOpts.Def[7], out SD.DpMIN);
                float.TryParse(EE_General.GenOpts.Def[8], out SD.RBIBT);
                // The rates tab is refreshed so it shows the values just entered.
                SetDiagensisRatesControls();
            }
        }
    }
}
