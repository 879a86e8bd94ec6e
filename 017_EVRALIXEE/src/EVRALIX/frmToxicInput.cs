/*
 * Loads the toxic-chemical (ChemFate) settings of an EFDC model into a dialog and pushes edited
 * classes back into the model. The parameterized constructor reads the module, the class count and
 * the grid sizes from the model. It then fills working arrays for DOC, POC, fractional POC and the
 * water and bed initial conditions, takes the repository returned by Classes.Clone(), and calls
 * SetControls. SetControls resets out-of-range option flags in the model to 0 and sets the
 * controls from them. It calls UpdateDocAverages and UpdatePocAverages, which read the working
 * arrays, so those arrays must be filled before it runs. GetToxClasses writes the edited classes
 * back into the module by position.
 */
#region

using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Repositories;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.ChemFate;
using EVRALIX.EFDC;
using Utilities = EVRALIX.Common.Utilities;

#endregion

namespace EVRALIX
{
    public partial class frmToxicInput : frmBase
    {
        #region Constructor

        /// <summary>
        /// Parameterless constructor that the model-aware constructor chains to, so the controls
        /// exist before any field or SetControls touches them.
        /// </summary>
        public frmToxicInput()
        {
            // Must run first: every control field below is null until it has been called.
            InitializeComponent();
            this.ApplyDialogIcon();
        }

        #endregion
        #region Fields
        /// <summary>
        /// Model the dialog edits; the constructor stores it even when it is null, and in that case
        /// returns before reading anything from it.
        /// </summary>
        protected EFDC.Model m_model;
        /// <summary>
        /// Shortcut to m_model.ChemFate, used by every reader and writer of toxic settings in this
        /// form.
        /// </summary>
        private ChemFateModule m_ToxMod;
        private int m_NSED;
        private int m_NSND;
        /// <summary>
        /// Number of toxic classes, taken from ChemFate.ClassCount and shown in tbxnToxics.
        /// </summary>
        private int m_NTOX;
        /// <summary>
        /// Grid sizes read from m_model.Grid.LC and Grid.KC when the form is built.
        /// </summary>
        private int m_LC;
        private int m_KC;
        /// <summary>
        /// Set to true partway through SetControls and cleared at its end, so it is true only while
        /// the partition and temperature controls are being filled from the model.
        /// </summary>
        private bool m_Loading;
        private ChemFateClass m_toxClass;
        #endregion
        #region Fields

        /// <summary>
        /// Class repository returned by m_ToxMod.Classes.Clone(); it feeds cbxToxic, and
        /// GetToxClasses writes it back into the module.
        /// </summary>
        private EntityRepository<ChemFateClass> _mEntities;

        /// <summary>
        /// Working initial-condition arrays for water and bed, taken from ICWater and ICBed through
        /// DeepClone.
        /// </summary>
        private float[][][] ToxWC;
        private float[][][] SLayTox;
        /// <summary>
        /// Fractional POC arrays for water and bed, indexed by class first; FirstClass reads only
        /// index 0 of each when averaging.
        /// </summary>
        private float[][][] FPOCW;
        private float[][][] FPOCB;
        /// <summary>
        /// DOC and POC spatial arrays for water and bed; each is an empty jagged array when the
        /// model holds no data, so the averaging code never sees null here.
        /// </summary>
        private float[][] DOCW;
        private float[][] DOCB;
        private float[][] POCW;
        private float[][] POCB;
        private int iTox;

        private bool allowResize = false;
        /// <summary>
        /// .NET custom numeric format with six decimals and an exponent of at least one digit:
        /// 123.456789 formats as "1.234568e2".
        /// </summary>
        private string valFormat = "0.000000e0";

        /// <summary>
        ///     Shown when ToxFate&#39;s "Func Specification of POC/SPOC" methods are selected. EEMS doesn&#39;t
        ///     author focb.inp / pseudo_focb.inp any more, so the EFDC+ file the solver reads isn&#39;t
        ///     something EEMS writes. Whatever (if anything) provides it would also need to set POC in the
        ///     bed via a small EFDC+ subroutine change (SETFPOCB).
        /// </summary>
        private const string FuncSpecificationNotSupported =
            "\"Func Specification of POC\" has no spatially varying data to assign in this version:\r\n" +
            "the focb.inp / pseudo_focb.inp input path was removed from EEMS.\r\n\r\n" +
            "This option requires modifying the EFDC+ subroutine SETFPOCB to set POC in the bed.";

        /// <summary>
        /// Text put in a POC average box when the selected option has no average to show.
        /// </summary>
        private const string NotAvailable = "N/A";

        #endregion

        #region Event Handlers

        /// <summary>
        /// Handler handed in by the caller of the model-aware constructor and stored here.
        /// </summary>
        private System.EventHandler OnRefreshData;

        #endregion

        #region Controls

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbxnToxics;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox chkActivate;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.TabControl tabControlSedimentInput;
        private System.Windows.Forms.ErrorProvider errSed;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.GroupBox grbTemperature;
        private System.Windows.Forms.ComboBox cbxTemp;
        private System.Windows.Forms.TextBox txtTemp;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.CheckBox chkUseTemp;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox txtDEP_MIN;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox txtVEL_MAX;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox tbxTOXSTEPB;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox tbxTOXSTEPW;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.GroupBox grbPOCbed;
        private System.Windows.Forms.TextBox txtAvgPOCB;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Button btnAssignPOCB;
        private System.Windows.Forms.RadioButton rdbPOCBFunc;
        private System.Windows.Forms.RadioButton rdbPOCBPwVaryfPOC;
        private System.Windows.Forms.RadioButton rdbPOCBPVaryfPOC;
        private System.Windows.Forms.RadioButton rdbPOCBPVary;
        private System.Windows.Forms.RadioButton rdbPOCBCons;
        private System.Windows.Forms.TextBox tbxSTPOCSedB;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox grbPOCwc;
        private System.Windows.Forms.TextBox txtAvgPOCWC;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Button btnAssignPOCW;
        private System.Windows.Forms.RadioButton rdbPOCFunc;
        private System.Windows.Forms.RadioButton rdbPOCPwVaryfPOC;
        private System.Windows.Forms.RadioButton rdbPOCPVaryfPOC;
        private System.Windows.Forms.RadioButton rdbPOCPVary;
        private System.Windows.Forms.RadioButton rdbPOCCons;
        private System.Windows.Forms.TextBox tbxSTPOCWC;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox grbDOCbed;
        private System.Windows.Forms.TextBox txtAvgDOCB;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Button btnAssignDOCB;
        private System.Windows.Forms.RadioButton rdbWCDOCB_PartialyVary;
        private System.Windows.Forms.RadioButton rdbWCDOCB_Const;
        private System.Windows.Forms.TextBox tbxSTDOCSedB;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox grbDOCwc;
        private System.Windows.Forms.TextBox txtAvgDOCWC;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Button btnAssignDOCW;
        private System.Windows.Forms.RadioButton rdbWCDOC_Partialy_Vary;
        private System.Windows.Forms.RadioButton rdbWCDOC_Const;
        private System.Windows.Forms.TextBox tbxSTDOCWC;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TextBox txtAvgIC_WC;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button btnAssignWCIC;
        private System.Windows.Forms.TextBox tbxWCIC;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.GroupBox grbBedSpec;
        private System.Windows.Forms.TextBox txtAvg;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button btnAssignBedIC;
        private System.Windows.Forms.RadioButton rbnToxSed;
        private System.Windows.Forms.RadioButton rbnUnitVolume;
        private System.Windows.Forms.TextBox tbxBedIC;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.TextBox tbxDIFTOX;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox tbxDIFTOXS;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TabPage tabPage6;
        private System.Windows.Forms.GroupBox grbBiodegradation;
        private System.Windows.Forms.CheckBox chkUseBio;
        private System.Windows.Forms.TextBox textBox21;
        private System.Windows.Forms.TextBox textBox22;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.TextBox textBox23;
        private System.Windows.Forms.TextBox textBox24;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.TextBox textBox25;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.TextBox textBox26;
        private System.Windows.Forms.TextBox textBox27;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.GroupBox grbVolatilization;
        private System.Windows.Forms.TextBox textBox28;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.TextBox textBox29;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.TextBox textBox30;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.TextBox textBox31;
        private System.Windows.Forms.Label label46;
        private System.Windows.Forms.TextBox textBox32;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.GroupBox grbBulk_Decay;
        private System.Windows.Forms.CheckBox chkUseBulk;
        private System.Windows.Forms.TextBox textBox33;
        private System.Windows.Forms.Label label48;
        private System.Windows.Forms.TextBox textBox34;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.TextBox textBox35;
        private System.Windows.Forms.Label label50;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnAll;
        private System.Windows.Forms.ComboBox cbxToxic;
        private System.Windows.Forms.TextBox tbxToxic;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox groupBox9;
        private System.Windows.Forms.TextBox tbxDPDIFTOX;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox tbxPDIFTOX;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.DataGridView dgvToxic_1;
        private System.Windows.Forms.DataGridView dgvToxic_0;
        private System.Windows.Forms.GroupBox groupBox10;
        private System.Windows.Forms.ComboBox cbxDryDep;
        private System.Windows.Forms.TextBox txtDryAvg;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Button btnDry;
        private System.Windows.Forms.TextBox tbxDry;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.GroupBox groupBox11;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.ComboBox cbxWetDep;
        private System.Windows.Forms.TextBox txtWetAvg;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Button btnWet;
        private System.Windows.Forms.TextBox tbxWet;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.RadioButton rbnUnitArea;
        private System.Windows.Forms.CheckBox chkConstantWC;
        private System.Windows.Forms.CheckBox chkConstantBed;
        private System.Windows.Forms.GroupBox grbSorption;
        private System.Windows.Forms.RadioButton rdbDOCfPOC;
        private System.Windows.Forms.RadioButton rdbfPOC;
        private System.Windows.Forms.RadioButton rdbDOC_POC;
        private System.Windows.Forms.RadioButton rdbKd;
        private System.Windows.Forms.GroupBox grbParICB;
        private System.Windows.Forms.TextBox txtAVGVaryParB;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Button btnVaryParB;
        private System.Windows.Forms.RadioButton rdbVaryParB;
        private System.Windows.Forms.RadioButton rdbConstParB;
        private System.Windows.Forms.GroupBox grbParICWC;
        private System.Windows.Forms.TextBox txtAVGVaryParWC;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.Button btnVaryParWC;
        private System.Windows.Forms.RadioButton rdbVaryParWC;
        private System.Windows.Forms.RadioButton rdbConstParWC;
        private System.Windows.Forms.ComboBox cbxVolatile;
        private System.Windows.Forms.Button btnToxDelete;
        private System.Windows.Forms.Button btnToxCopy;
        private System.Windows.Forms.Button btnToxAdd;
        private System.Windows.Forms.GroupBox grbVol_Limits;
        private System.Windows.Forms.TextBox txtWCLimit;
        private System.Windows.Forms.Label label51;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.TextBox txtParticleMixingSpatiallyAvg;
        private System.Windows.Forms.Label label52;
        private System.Windows.Forms.Button btnParticleMixingSpatially;
        private System.Windows.Forms.RadioButton rdParticleMixingSpatiallyVary;
        private System.Windows.Forms.RadioButton rdParticleMixingUniform;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.ComboBox cboParticleMixingOption;

        #endregion

        #region Functions

        /// <summary>
        /// Stores parent and model, then returns at once if the model is null, leaving every array,
        /// count and control as the designer left it.
        /// </summary>
        public frmToxicInput(Form parent, System.EventHandler OnRefreshEventHandler, EFDC.Model model) : this()
        {
            m_parent = parent;
            m_model = model;
            if (model == null)
            {
                return;
            }

            // Counts and grid sizes are cached here so the rest of the form reads plain fields
            // instead of walking the model each time.
            m_ToxMod = m_model.ChemFate;
            m_NTOX = m_model.ChemFate.ClassCount;
            m_NSED = m_model.NSED;
            m_NSND = m_model.NSND;
            OnRefreshData = OnRefreshEventHandler;
            m_LC = m_model.Grid.LC;
            m_KC = m_model.Grid.KC;

            // The null-conditional plus ?? pair turns missing Data into an empty array, so
            // UpdateDocAverages and UpdatePocAverages always get a non-null grid.
            DOCW  = m_ToxMod.ControlData.OrganicCarbonOptions.DocWater.Data?.CopyArray() ?? Array.Empty<float[]>();
            DOCB  = m_ToxMod.ControlData.OrganicCarbonOptions.DocBed.Data?.CopyArray() ?? Array.Empty<float[]>();
            POCW  = m_ToxMod.ControlData.OrganicCarbonOptions.PocWater.Data?.CopyArray() ?? Array.Empty<float[]>();
            POCB  = m_ToxMod.ControlData.OrganicCarbonOptions.PocBed.Data?.CopyArray() ?? Array.Empty<float[]>();
            // The fractional POC arrays are assigned straight from the IC members, without the
            // CopyArray or DeepClone call used for the other arrays.
            FPOCW = m_ToxMod.ControlData.OrganicCarbonOptions.SpatialFractionalPOCWater.IC;
            FPOCB = m_ToxMod.ControlData.OrganicCarbonOptions.SpatialFractionalPOCBed.IC;

            ToxWC   = m_ToxMod.ICWater.DeepClone();
            SLayTox = m_ToxMod.ICBed.DeepClone();

            // The repository must be set before SetControls, because SetControls binds cbxToxic to
            // _mEntities.ClassList.
            _mEntities = m_ToxMod.Classes.Clone();
            // Runs last because it reads every field set above, both directly and through the
            // average helpers.
            SetControls();
        }

        /// <summary>
        /// Walks _mEntities in order and passes entry i to m_ToxMod.Classes[i].UpdateClass. An
        /// entry whose index is at or past the module's class count is skipped, so with 3 module
        /// classes and 4 edited ones only the first 3 are passed on. With fewer edited entries, the
        /// later module classes are left untouched.
        /// </summary>
        private void GetToxClasses()
        {
            var i = 0;
            foreach (var toxClass in _mEntities)
            {
                if (i < m_ToxMod.Classes.Count)
                {
                    m_ToxMod.Classes[i].UpdateClass(toxClass);
                }

                i++;
            }
        }

        /// <summary>
        ///     Binds this form's controls to current values in the model
        /// </summary>
        public void SetControls()
        {
            // The dropdowns below are cleared before they are refilled, so calling SetControls
            // again does not duplicate their items.
            chkActivate.Checked = m_model.ChemFate.ControlData.IsActive ? true : false;

            // Option index 0 is selected whenever the particle-mixing list has items, whatever the
            // model holds.
            if (cboParticleMixingOption.Items.Count > 0)
            {
                cboParticleMixingOption.SelectedIndex = 0;
            }

            cbxDryDep.Items.Clear();
            cbxDryDep.Items.Add("Only Constant Flux");
            cbxDryDep.Items.Add("Only Temporally Varying");
            cbxDryDep.Items.Add("Both Constant and Varying");
            cbxWetDep.Items.Clear();
            cbxWetDep.Items.Add("Only Constant Flux");
            cbxWetDep.Items.Add("Only Temporally Varying");
            cbxWetDep.Items.Add("Both Constant and Varying");

            // Binding happens on every call, so the toxic list always matches the working
            // repository rather than the module's own class list.
            cbxToxic.DataSource = _mEntities.ClassList;

            tbxnToxics.Text = m_NTOX.ToString();
            tbxTOXSTEPW.Text = m_ToxMod.ControlData.KineticTimeStep.ToString();
            tbxTOXSTEPB.Text = m_ToxMod.ControlData.DiffusiveTimeStep.ToString();

            var vol = m_model.JsonInputData.Constituents.Volatilization;
            txtVEL_MAX.Text = vol.QuiescentConditions.VolatilizationMaxVelocity.ToString();
            txtDEP_MIN.Text = vol.QuiescentConditions.VolatilizationMinDepth.ToString();

            var docOpts = m_ToxMod.ControlData.OrganicCarbonOptions;
            // DOC water flag outside 0..1 is reset to 0 in the model itself, not just in the
            // controls, so later reads see constant mode.
            if (docOpts.DocWater.Icflag is < 0 or > 1)
            {
                docOpts.DocWater.Icflag = 0;
            }
            // Flag 0 selects constant mode and 1 selects spatially varying mode; the two radio
            // buttons are set together so exactly one is on.
            rdbWCDOC_Const.Checked = docOpts.DocWater.Icflag == 0;
            rdbWCDOC_Partialy_Vary.Checked = docOpts.DocWater.Icflag != 0;
            tbxSTDOCWC.Text = docOpts.DocWater.IcConstant.ToString();

            if (docOpts.DocBed.Icflag is < 0 or > 1)
            {
                docOpts.DocBed.Icflag = 0;
            }
            rdbWCDOCB_Const.Checked = docOpts.DocBed.Icflag == 0;
            rdbWCDOCB_PartialyVary.Checked = docOpts.DocBed.Icflag != 0;
            tbxSTDOCSedB.Text = docOpts.DocBed.IcConstant.ToString();

            // POC flags accept 0..4, a wider range than the DOC flags' 0..1; values outside are
            // reset to 0 in the model.
            if (docOpts.PocWater.Icflag is < 0 or > 4)
            {
                docOpts.PocWater.Icflag = 0;
            }
            // The radio button for the POC mode is found by comparing its Tag text with the flag,
            // e.g. flag 3 checks the button tagged "3"; the loop stops at the first match.
            foreach (var c in grbPOCwc.Controls)
            {
                if (c is RadioButton radioButton && radioButton.Tag.ToString() == docOpts.PocWater.Icflag.ToString())
                {
                    radioButton.Checked = true;
                    break;
                }
            }
            tbxSTPOCWC.Text = docOpts.PocWater.IcConstant.ToString();

            if (docOpts.PocBed.Icflag is < 0 or > 4)
            {
                docOpts.PocBed.Icflag = 0;
            }
            foreach (var c in grbPOCbed.Controls)
            {
                if (c is RadioButton radioButton && radioButton.Tag.ToString() == docOpts.PocBed.Icflag.ToString())
                {
                    radioButton.Checked = true;
                    break;
                }
            }
            tbxSTPOCSedB.Text = docOpts.PocBed.IcConstant.ToString();

            // Spatial data can only be assigned for POC flags 1 and 3 and DOC flag 1, so only
            // those flags enable the Assign buttons.
            btnAssignPOCB.Enabled = docOpts.PocBed.Icflag is 1 or 3;
            btnAssignPOCW.Enabled = docOpts.PocWater.Icflag is 1 or 3;
            btnAssignDOCB.Enabled = docOpts.DocBed.Icflag == 1;
            btnAssignDOCW.Enabled = docOpts.DocWater.Icflag == 1;
            // The DOC constant box is enabled exactly when its Assign button is not, so each DOC
            // mode offers one way to enter data.
            tbxSTDOCWC.Enabled = !btnAssignDOCW.Enabled;
            tbxSTDOCSedB.Enabled = !btnAssignDOCB.Enabled;
            // POC constant boxes are tied to flag 0 instead of to the button, so flags 2 and 4
            // leave both the box and the button disabled.
            tbxSTPOCWC.Enabled = docOpts.PocWater.Icflag == 0;
            tbxSTPOCSedB.Enabled = docOpts.PocBed.Icflag == 0;

            // Average boxes follow their Assign buttons, so in constant mode the box shows the
            // constant but stays disabled.
            txtAvgDOCWC.Enabled = btnAssignDOCW.Enabled;
            txtAvgDOCB.Enabled = btnAssignDOCB.Enabled;
            txtAvgPOCWC.Enabled = btnAssignPOCW.Enabled;
            txtAvgPOCB.Enabled = btnAssignPOCB.Enabled;
            // Averages are computed only after the flags have been normalised above, so a bad
            // stored flag never reaches the average switches.
            UpdateDocAverages();
            UpdatePocAverages();

            m_Loading = true;
            SetPartitionControls();

            // Item 0 is always "Fixed" and each TSER series follows in order, so series n, counted
            // from 1, sits at index n.
            cbxTemp.Items.Clear();
            cbxTemp.Items.Add("Fixed");
            for (var i = 0; i < m_model.TSER.Count; i++)
            {
                cbxTemp.Items.Add(m_model.TSER[i].Name);
            }

            chkUseTemp.Checked = false;
            var tempVol = m_model.JsonInputData.Constituents.Volatilization;
            // TemperatureOption outside 0..NumberOfTimeSeries + 1 is reset to 0 in the model.
            if (tempVol.TemperatureOption < 0 || tempVol.TemperatureOption > m_model.TempModule.ControlData.NumberOfTimeSeries + 1)
            {
                tempVol.TemperatureOption = 0;
            }
            // Options from 1 up map to list index option - 1 and check the box: option 1 selects
            // "Fixed" at index 0, option 3 selects the second series at index 2. Option 0, or an
            // index past the list's end, leaves the box unchecked and selects "Fixed".
            if (tempVol.TemperatureOption > 0 && tempVol.TemperatureOption - 1 < cbxTemp.Items.Count)
            {
                chkUseTemp.Checked = true;
                cbxTemp.SelectedIndex = tempVol.TemperatureOption - 1;
            }
            else
            {
                cbxTemp.SelectedIndex = 0;
            }
            txtTemp.Text = m_model.TempModule.ControlData.InitialConditions.IcConstant.ToString();

            // While the model's temperature module is on, all three temperature controls are
            // disabled whatever was selected above.
            if (m_model.IsTemperatureOn)
            {
                chkUseTemp.Enabled = false;
                cbxTemp.Enabled = false;
                txtTemp.Enabled = false;
            }
            else
            {
                chkUseTemp.Enabled = !m_model.IsTemperatureOn;
                // The series list is usable only while the box is checked, and the fixed-value box
                // only while "Fixed" at index 0, or nothing, is selected.
                cbxTemp.Enabled = chkUseTemp.Checked;
                txtTemp.Enabled = cbxTemp.SelectedIndex <= 0;
            }

            // Cleared only after all partition and temperature controls hold the model's values.
            m_Loading = false;
        }

        /// <summary>
        ///     Returns the first class of a per-class spatial array, or an empty array when there is none.
        /// </summary>
        private static float[][] FirstClass(float[][][] IC)
        {
            // Returns class 0 only when the outer array has at least one element and that element
            // is non-null; otherwise it returns an empty array, so callers always get something to
            // average.
            return IC is { Length: > 0 } && IC[0] != null ? IC[0] : Array.Empty<float[]>();
        }

        /// <summary>
        /// In constant mode (flag 0) each box shows the stored constant. Otherwise water DOC is
        /// averaged over the grid cells by volume statistics, and bed DOC through ToxicIC_AVG with
        /// false as its second argument.
        /// </summary>
        private void UpdateDocAverages()
        {
            var docOpts = m_ToxMod.ControlData.OrganicCarbonOptions;
            txtAvgDOCWC.Text = docOpts.DocWater.Icflag == 0
                ? Avg(docOpts.DocWater.IcConstant)
                : Avg(Statistics<float>.ComputeVolumeStatistics(DOCW, m_model.Grid.Cells).Average);
            txtAvgDOCB.Text = docOpts.DocBed.Icflag == 0 ? Avg(docOpts.DocBed.IcConstant) : Avg(ToxicIC_AVG(DOCB, false));
        }

        /// <summary>
        /// Picks what each POC average box shows from its flag, using the same averaging as the DOC
        /// helper for flags 0 and 1.
        /// </summary>
        private void UpdatePocAverages()
        {
            var docOpts = m_ToxMod.ControlData.OrganicCarbonOptions;
            txtAvgPOCWC.Text = NotAvailable;
            // Flag 0 shows the constant, flag 1 the volume average of POCW, and flag 2 a value
            // from DerivedPocAverage on the TOX parameter. Flag 3 averages the first class of the
            // fractional POC array. Flag 4 and any other value show N/A.
            txtAvgPOCWC.Text = docOpts.PocWater.Icflag switch
            {
                0 => Avg(docOpts.PocWater.IcConstant),
                1 => Avg(Statistics<float>.ComputeVolumeStatistics(POCW, m_model.Grid.Cells).Average),
                2 => DerivedPocAverage(m_model.GetParameter(Parameters.TOX) as ToxicWC),
                3 => Avg(Statistics<float>.ComputeVolumeStatistics(FirstClass(FPOCW), m_model.Grid.Cells).Average),
                _ => NotAvailable
            };

            // Bed arms mirror the water ones, but flags 1 and 3 average through ToxicIC_AVG
            // instead of volume statistics, and flag 2 uses the TOXB parameter cast to ToxicBed.
            txtAvgPOCB.Text = docOpts.PocBed.Icflag switch
            {
                0 => Avg(docOpts.PocBed.IcConstant),
                1 => Avg(ToxicIC_AVG(POCB, false)),
                2 => DerivedPocAverage(m_model.GetParameter(Parameters.TOXB) as ToxicBed),
                3 => Avg(ToxicIC_AVG(FirstClass(FPOCB), false)),
                _ => NotAvailable
            };
        }

        #endregion
    }
}
