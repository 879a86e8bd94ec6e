/*
 * Lets the user edit a model's water-quality options in a modal form: loading mode, atmospheric
 * deposition, point-source time series, reaeration, DO saturation and negative-concentration
 * handling. The model-taking constructor copies the model's water-quality, phytoplankton and
 * zooplankton modules into working copies and fills the controls from them. It also snapshots the
 * model's options, so Cancel can restore them. Button handlers edit, import or convert the mass
 * series (PSLSR) and concentration series (CWQSR) on the working copy. They keep pending offsets
 * (nTSOff, nTSML, nTSConc, isAppendSer) that are applied to point-source cells' series indices
 * once a conversion is confirmed. OK writes the controls back, resizes arrays, pushes the working
 * modules into the model, adds point-source entries and runs the caller's refresh callback.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;

#endregion

namespace EVRALIX.EE
{
    /// <summary>
    /// Edits are split between two targets. Most values go into the working copies wq, phyto and
    /// zooph and reach the model only in btnOK_Click. ApplyChangeNWQV, UpdateWQParamStatus, the
    /// Swith* methods and the file-initialize handler write to m_model at once. Because of this
    /// split, Cancel depends on the snapshot in data rather than on simply discarding the working
    /// copies.
    /// </summary>
    public class frmWQOptions : Form
    {
        /// <summary>
        /// Parameter descriptors used only to build prompt text for the deposition dialogs.
        /// InititizeData refills them on every SetControls call, so they follow the current IsWQ102
        /// flag.
        /// </summary>
        protected EEParameter[] m_params;
        protected int nWCParams;
        protected int nWQVars;
        protected bool isloading;
        protected Form m_parent;
        protected Model m_model;
        /// <summary>
        /// Working copy of the model's water-quality module. The constructor path creates it once,
        /// and it is refreshed from the model only by the file-initialize handler.
        /// </summary>
        protected WaterQualityModule wq;
        /// <summary>
        /// Working copy of the phytoplankton module. Its Classes list may be null, which every use
        /// here checks before reading a count.
        /// </summary>
        protected PhytoplanktonModule phyto;
        /// <summary>
        /// Working copy of the zooplankton module. Its NZOOP and Classes count are brought into
        /// agreement in ApplyChangeNWQV and btnOK_Click before arrays are resized.
        /// </summary>
        protected ZooplanktonModule zooph;
        /// <summary>
        /// Callback supplied by the caller. btnOK_Click invokes it after the model has been
        /// updated.
        /// </summary>
        private EventHandler OnRefreshData;
        /// <summary>
        /// Set by the series handlers so the caller can tell whether to refresh its menu after the
        /// dialog closes. The boundary editor can overwrite it through its out parameter.
        /// </summary>
        public bool refreshMainMenu;
        private IContainer components;
        private GroupBox groupBox8;
        private Button btnBoundaryConditions_Dry;
        private Button btnBoundaryConditions_West;
        private GroupBox groupBox7;
        private Label label12;
        private ComboBox cboBoundaryCondition;
        private Button btnOverrideSeries;
        private Button btnAppendSeries;
        private Button btnCancel;
        private Button btnOK;
        private GroupBox groupBox14;
        private CheckBox cbxZeroNegativeConcenstration;
        private CheckBox chkOutputNegativeConc;
        private GroupBox groupBox18;
        private TextBox txtElevOffset;
        private Label label21;
        private Label label20;
        private Label label19;
        private ComboBox cbxDOSelev;
        private ComboBox cbxDOSfrom;
        private GroupBox groupBox4;
        private TextBox txtReadAdj;
        private Label label18;
        private Label label9;
        private ComboBox cbxReaerationOpt;
        private TextBox txtKRO;
        private Label label16;
        private Button btnInitWQParamFromFile;
        private GroupBox groupBox9;
        private TextBox txtWQTimeSerieNumConc;
        private Label label22;
        private Button btnWQTimeSerieConc;
        private Button btnConvertConctoML;
        private Button btnConvertMLtoConc;
        private Button btnImportConcFile;
        private Button btnImportMLFile;
        private TextBox txtWQTimeSerieNumML;
        private Label label2;
        private Button btnWQTimeSerie;
        private ToolTip toolTip1;
        /// <summary>
        /// Holds the backup taken in the constructor, which btnCancel_Click restores.
        /// </summary>
        private EVRALIX.EFDC.WQData data;

        /// <summary>
        /// Builds the controls and uses the running executable's icon. No model is attached, so wq,
        /// phyto and zooph stay null until SetControls is called with a model.
        /// </summary>
        public frmWQOptions()
        {
            InitializeComponent();
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }

        /// <summary>
        /// SetControls runs first so that the working copies and controls exist. The backup is then
        /// taken before any handler can modify the model.
        /// </summary>
        public frmWQOptions(Model model, EventHandler OnRefreshEventHandler) : this()
        {
            SetControls(model);
            OnRefreshData = OnRefreshEventHandler;
            data = new EVRALIX.EFDC.WQData(model);
            data.BackupWQOptions();
        }

        /// <summary>
        /// A null model returns before anything is touched, leaving the controls at their designer
        /// defaults.
        /// </summary>
        public void SetControls(Model model)
        {
            if (model == null)
            {
                return;
            }
            m_model = model;
            // The working copies are built only on the first call. Later calls, such as the one
            // after initializing from a file, keep the existing copies, which the caller must
            // refresh itself, and only repopulate the controls.
            if (wq == null)
            {
                wq = new WaterQualityModule(m_model);
                wq.GetDataFrom(m_model.WQModule);

                zooph = new ZooplanktonModule(m_model);
                zooph.GetDataFrom(m_model.ZoopModule);

                phyto = new PhytoplanktonModule(m_model);
                phyto.GetDataFrom(m_model.PhytoModule);
            }
            // Initalize data
            InititizeData(true);

            // IWQNC encodes two flags: 0 is off, 1 outputs negative-concentration diagnostics, 2
            // also zeroes them. Zeroing is shown only when the value is above 1.
            chkOutputNegativeConc.Checked = (wq.IWQNC > 0);
            cbxZeroNegativeConcenstration.Checked = (wq.IWQNC > 1);
            // Numbers are shown with the current culture. GetControls parses them back with the
            // same culture through float.TryParse.
            txtKRO.Text = wq.KRO.ToString();
            txtReadAdj.Text = wq.ReaAdj.ToString();
            // An index outside the list throws ArgumentOutOfRangeException. It is swallowed, so
            // the combo keeps its previous selection.
            try
            {
                cbxReaerationOpt.SelectedIndex = wq.IWQKA;
            }
            catch
            {
            }

            try
            {
                cbxDOSfrom.SelectedIndex = wq.IDOSFRM;
            }
            catch
            {
            }

            try
            {
                cbxDOSelev.SelectedIndex = wq.IDOSELE;
            }
            catch
            {
            }

            txtElevOffset.Text = wq.DOELEV.ToString();
        }

        /// <summary>
        /// Refreshes the parameter list, the series counts and the loading-mode combo from wq. When
        /// isInit is false, the combo's items are kept, so only the selection and the button states
        /// change.
        /// </summary>
        private void InititizeData(bool isInit = false)
        {
            // nWCParams = 9 + 55 = 64. The first 9 entries of m_params precede the WQ variables,
            // which is why prompts read m_params[i + 9].
            nWQVars = 55;
            nWCParams = 9 + nWQVars;

            // The negated IsWQ102 flag chooses which parameter set is returned. Prompts in the
            // deposition dialogs therefore change with that flag.
            m_params = WaterQuality.GetParametersWQ(!wq.IsWQ102);

            if (isInit)
            {
                cboBoundaryCondition.Items.Clear();
                cboBoundaryCondition.Items.Add("Use CONSTANT Point Source Loads"); //0
                cboBoundaryCondition.Items.Add("Use Time Variable Point Source MASS Loadings"); //1
                cboBoundaryCondition.Items.Add("Use Time Variable Point Source CONCENTRATIONS"); //2
            }

            // Both counts come from wq rather than the model, so they reflect unsaved edits.
            txtWQTimeSerieNumML.Text = wq.PSLSR.Count.ToString();
            txtWQTimeSerieNumConc.Text = wq.CWQSR.Count.ToString();
            // Only indices 0 to 2 exist in the combo, so any other stored mode is forced to
            // concentrations (2) before SelectedIndex is set.
            if (wq.IWQPSL < 0 || wq.IWQPSL > 2)
            {
                wq.IWQPSL = 2;
            }
            // If the index actually changes, cboBoundaryCondition_SelectedIndexChanged runs now.
            // Since the combo is not focused, it only writes IWQPSL back, updates the zooplankton
            // source-load option and refreshes the counts, which is why m_model must already be
            // set.
            cboBoundaryCondition.SelectedIndex = wq.IWQPSL;


            // Import/convert of WQPSLC.INP applies only in concentration mode (2).
            btnAppendSeries.Enabled = cboBoundaryCondition.SelectedIndex == 2;
            btnOverrideSeries.Enabled = cboBoundaryCondition.SelectedIndex == 2;
        }

        /// <summary>
        /// The prompt and default strings are handed over through the static EE_General.GenOpts.
        /// The user edits them in frmOptionView, and on OK they are parsed back into wq.WQATM in
        /// the same slot order. Cancel leaves WQATM unchanged.
        /// </summary>
        private void btnBoundaryConditions_West_Click(object sender, EventArgs e)
        {
            // There is one prompt slot per WQ field, then per algae class, then per zooplankton.
            // Example: 3 algae and 2 zooplankton gives 19 + 3 + 2 = 24 slots.
            var nconst = 19;
            // A null phytoplankton class list counts as zero algae slots, while zooplankton
            // contributes NZOOP slots.
            nconst += phyto.Classes != null ? phyto.Classes.Count : 0;
            nconst += zooph.NZOOP;

            EE_General.GenOpts.Caption = "Constant Atmospheric Wet Deposition";
            EE_General.GenOpts.nOpts = nconst;
            EE_General.GenOpts.Prompt = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.Def = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.DefToolTips = new string[EE_General.GenOpts.nOpts];


            // Example: with 19 WQ classes and 3 algae, the WQ prompts fill slots 0 to 18 and the
            // algae prompts fill slots 19 to 21. The zooplankton prompts then start at slot 22,
            // where index stands after the two loops.
            var index = 0;
            // WQATM is laid out contiguously: WQ classes first, then phytoplankton, then
            // zooplankton. index tracks the next free slot across all three loops.
            for (var i = 0; i < wq.Classes.Count; i++)
            {
                EE_General.GenOpts.Prompt[i] = m_params[i + 9].NameWithUnits();
                EE_General.GenOpts.Def[i] = wq.WQATM[i].ToString();
                index++;
            }
            if (phyto.Classes != null)
            {
                var count = wq.Classes.Count;
                for (var i = 0; i < phyto.Classes.Count; i++)
                {
                    var c = phyto.Classes[i];
                    EE_General.GenOpts.Prompt[i + count] = c.NameWithUnits();
                    EE_General.GenOpts.Def[i + count] = wq.WQATM[i + count].ToString();
                    index++;
                }
            }
            if (zooph != null)
            {
                for (var i = 0; i < zooph.Classes.Count; i++)
                {
                    var z = zooph.Classes[i];
                    EE_General.GenOpts.Prompt[index] = z.NameWithUnits();
                    EE_General.GenOpts.Def[index] = wq.WQATM[index].ToString();
                    index++;
                }
            }
            // The option view is shown modally and centered on this form. Only an OK result leads
            // to the read-back below.
            var opdlg = new frmOptionView(null, false);
            Common.Utilities.SetControlCenter(this, opdlg);
            if (opdlg.ShowDialog(this) == DialogResult.OK)
            {
                // index restarts at 0 so the read-back walks exactly the slots filled above: WQ
                // first, then algae, then zooplankton.
                index = 0;
                for (var i = 0; i < wq.Classes.Count; i++)
                {
                    // On a parse failure, float.TryParse writes 0 into the slot, so unreadable
                    // entries become zero deposition.
                    float.TryParse(EE_General.GenOpts.Def[index], out wq.WQATM[index]);
                    index++;
                }
                if (phyto.Classes != null)
                {
                    for (var i = 0; i < phyto.Classes.Count; i++)
                    {
                        float.TryParse(EE_General.GenOpts.Def[index], out wq.WQATM[index]);
                        index++;
                    }
                }
                if (zooph != null)
                {
                    for (var i = 0; i < zooph.Classes.Count; i++)
                    {
                        float.TryParse(EE_General.GenOpts.Def[index], out wq.WQATM[index]);
                        index++;
                    }
                }
            }
        }

        /// <summary>
        /// Dry deposition mirrors the wet-deposition handler but reads and writes wq.XDSL. The WQ
        /// prompts are built from the parameter description plus a unit suffix instead of
        /// NameWithUnits.
        /// </summary>
        private void btnBoundaryConditions_Dry_Click(object sender, EventArgs e)
        {
            var nconst = 19; //field count in wq;
            nconst += phyto.Classes != null ? phyto.Classes.Count : 0;
            nconst += zooph.NZOOP;

            EE_General.GenOpts.Caption = "Constant Atmospheric Dry Deposition";
            EE_General.GenOpts.nOpts = nconst;
            EE_General.GenOpts.Prompt = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.Def = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.DefToolTips = new string[EE_General.GenOpts.nOpts];

            var index = 0;
            for (var i = 0; i < wq.Classes.Count; i++)
            {
                // Slot 20 is counted in MPN rather than grams, so it gets its own unit. All other
                // WQ slots use g/m²/day.
                if (i == 20)
                {
                    EE_General.GenOpts.Prompt[i] = m_params[i + 9].Desc + " (MPN/m²/day):";
                }
                else
                {
                    EE_General.GenOpts.Prompt[i] = m_params[i + 9].Desc + " (g/m²/day):";
                }
                // XDSL shares the WQATM layout: WQ classes, then algae, then zooplankton.
                EE_General.GenOpts.Def[i] = wq.XDSL[i].ToString();
                index++;
            }
            if (phyto.Classes != null)
            {
                var count = wq.Classes.Count;
                for (var i = 0; i < phyto.Classes.Count; i++)
                {
                    var c = phyto.Classes[i];
                    EE_General.GenOpts.Prompt[i + count] = c.NameWithUnits();
                    EE_General.GenOpts.Def[i + count] = wq.XDSL[i + count].ToString();
                    index++;
                }
            }

            if (zooph != null)
            {
                for (var i = 0; i < zooph.Classes.Count; i++)
                {
                    var z = zooph.Classes[i];
                    EE_General.GenOpts.Prompt[index] = z.NameWithUnits();
                    EE_General.GenOpts.Def[index] = wq.XDSL[index].ToString();
                    index++;
                }
            }
            var opdlg = new frmOptionView(null, false);
            Common.Utilities.SetControlCenter(this, opdlg);
            // On OK each Def string is parsed back into the XDSL slot it came from. Cancel leaves
            // XDSL unchanged.
            if (opdlg.ShowDialog(this) == DialogResult.OK)
            {
                index = 0;
                for (var i = 0; i < wq.Classes.Count; i++)
                {
                    // Unparseable entries are stored as 0, as with wet deposition.
                    float.TryParse(EE_General.GenOpts.Def[index], out wq.XDSL[index]);
                    index++;
                }
                if (phyto.Classes != null)
                {
                    for (var i = 0; i < phyto.Classes.Count; i++)
                    {
                        float.TryParse(EE_General.GenOpts.Def[index], out wq.XDSL[index]);
                        index++;
                    }
                }
                if (zooph != null)
                {
                    for (var i = 0; i < zooph.Classes.Count; i++)
                    {
                        float.TryParse(EE_General.GenOpts.Def[index], out wq.XDSL[index]);
                        index++;
                    }
                }
            }
        }

        /// <summary>
        /// Pushes class-count changes from the working copies into the model and resizes dependent
        /// arrays. Cancel leaves the model untouched.
        /// </summary>
        private void ApplyChangeNWQV()
        {
            //NWQV did not match, do updates
            if (wq.NWQV != m_model.WQModule.NWQV || wq.IWQLVL != m_model.WQModule.IWQLVL ||
                phyto.Classes.Count != m_model.PhytoModule.Classes.Count ||
                zooph.Classes.Count != m_model.ZoopModule.Classes.Count)
            {
                // This step runs only when the algae count, zooplankton count, NWQV or IWQLVL
                // differs between the working copies and the model. Cancel here skips every resize
                // and copy that follows.
                var result = DialogService.Show(
                    "You have made a change in the number of water quality water column variables. Attempting to reassign water quality boundary conditions and settings!  Continue?",
                    string.Empty, MessageBoxButtons.OKCancel);
                if (result == DialogResult.Cancel)
                {
                    return;
                }

                var nconst = 0;
                if (phyto != null && phyto.Classes != null)
                {
                    phyto.Classes = phyto.Classes;
                    // NALGAE must equal the class count before ResizeArrays, which sizes by it.
                    phyto.NALGAE = phyto.Classes.Count;
                    // ResizeArrays sizes the phytoplankton arrays from NALGAE, which was set on
                    // the line above.
                    phyto.ResizeArrays();
                    if (phyto != null)
                    {
                        m_model.NALGAE = phyto.NALGAE;
                    }
                }

                if (zooph != null && zooph.Classes != null)
                {
                    zooph.Classes = zooph.Classes;
                    // NZOOP must match the class count before ResizeArrays.
                    zooph.NZOOP = zooph.Classes.Count;
                    // The zooplankton arrays are resized from NZOOP, which was just set to the
                    // class count.
                    zooph.ResizeArrays();
                }

                // The model now holds the working phytoplankton and zooplankton modules, and its
                // NALGAE and NZOOP counters are set to match them.
                m_model.PhytoModule = phyto;
                m_model.ZoopModule = zooph;
                m_model.NZOOP = zooph.NZOOP;
                m_model.NALGAE = phyto.NALGAE;

                // The algae and zooplankton counts are read back from the updated modules and
                // passed to the WQ resize, with 0 when a module is null.
                nconst = phyto != null ? phyto.NALGAE : 0;
                var nzoop = zooph != null ? zooph.NZOOP : 0;
                // WQ arrays are resized with the algae and zooplankton counts just stored, so this
                // must follow the module updates above.
                wq.ResizeNWQVArrays(wq.NWQV, nconst, nzoop, 0);

                // The model's WQ module takes the resized working data. IWQLVL is set explicitly
                // afterwards.
                m_model.WQModule.GetDataFrom(wq);
                // The model's IWQLVL is set explicitly from the working copy after the data copy.
                m_model.WQModule.IWQLVL = wq.IWQLVL;
            }
        }

        /// <summary>
        /// Returns true on the first difference in active flags or ISTRWQ between the working
        /// copies and the model. It is used only to decide whether to ask before copying.
        /// </summary>
        private bool CheckWQParamActiveStatus()
        {
            // The scan stops at the first difference found: phytoplankton first, then WQ classes,
            // then zooplankton.
            if (phyto.Classes != null)
            {
                // The loop is bounded by both lists, so differing class counts compare only the
                // shared prefix.
                for (var i = 0; i < phyto.Classes.Count && i < m_model.PhytoModule.Classes.Count; i++)
                {
                    if (m_model.PhytoModule.Classes[i].IsActive != (phyto.Classes[i]).IsActive)
                    {
                        return true;
                    }
                }
            }
            // For WQ classes both ISTRWQ and IsActive are compared, so a change in either one
            // triggers the confirmation prompt.
            if (wq.Classes != null)
            {
                for (var i = 0; i < wq.Classes.Count && i < m_model.WQModule.Classes.Count; i++)
                {
                    if (m_model.WQModule.Classes[i].ISTRWQ != wq.Classes[i].ISTRWQ)
                    {
                        return true;
                    }

                    if ((m_model.WQModule.Classes[i]).IsActive != (wq.Classes[i]).IsActive)
                    {
                        return true;
                    }
                }
            }
            // Zooplankton flags are compared only when zooplankton is enabled in the model,
            // matching the copy done in UpdateWQParamStatus.
            if (zooph != null && m_model.IsZooplanktonOn)
            {
                for (var i = 0; i < zooph.Classes.Count && i < m_model.ZoopModule.Classes.Count; i++)
                {
                    if (m_model.ZoopModule.Classes[i].IsActive != (zooph.Classes[i]).IsActive)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Copies the kinetics flags from the working copies onto the model's existing class
        /// objects by index. It covers IsActive for every module and also ISTRWQ for WQ classes,
        /// and stops at the shorter of each pair of lists.
        /// </summary>
        private void UpdateWQParamStatus()
        {
            // The prompt appears only when something changed. Cancel returns before any flag is
            // copied to the model.
            if (CheckWQParamActiveStatus())
            {
                var result = DialogService.Show("You updated the Kinetics Computation Option!  Continue?",
                    string.Empty, MessageBoxButtons.OKCancel);
                if (result == DialogResult.Cancel)
                {
                    return;
                }
            }
            if (phyto.Classes != null)
            {
                for (var i = 0; i < phyto.Classes.Count && i < m_model.PhytoModule.Classes.Count; i++)
                {
                    m_model.PhytoModule.Classes[i].IsActive = phyto.Classes[i].IsActive;
                }
            }
            if (wq.Classes != null)
            {
                for (var i = 0; i < wq.Classes.Count && i < m_model.WQModule.Classes.Count; i++)
                {
                    m_model.WQModule.Classes[i].ISTRWQ = wq.Classes[i].ISTRWQ;
                    m_model.WQModule.Classes[i].IsActive = wq.Classes[i].IsActive;
                }
            }
            // Zooplankton flags are copied only when zooplankton is enabled in the model.
            if (zooph != null && m_model.IsZooplanktonOn)
            {
                for (var i = 0; i < zooph.Classes.Count && i < m_model.ZoopModule.Classes.Count; i++)
                {
                    m_model.ZoopModule.Classes[i].IsActive = zooph.Classes[i].IsActive;
                }
            }
        }

        /// <summary>
        /// Opens the boundary-series editor on the concentration series. Count changes and kinetics
        /// flags are pushed to the model first, so the editor sees the current class layout. IWQLVL
        /// and the phytoplankton module are put back afterwards.
        /// </summary>
        private void btnBoundaryConditions_Edit_Click(object sender, EventArgs e)
        {
            refreshMainMenu = true;
            // IWQLVL is captured before ApplyChangeNWQV, which overwrites it, and is put back
            // after the edit.
            var iwqlvl = m_model.WQModule.IWQLVL;

            ApplyChangeNWQV();

            // Flag updates come after ApplyChangeNWQV, so they are copied against class lists that
            // have already been resized.
            UpdateWQParamStatus();

            // This local copy shadows the field. It snapshots the model's phytoplankton, which is
            // reassigned to the model after the editor returns.
            var phyto = new PhytoplanktonModule(m_model);
            phyto.GetDataFrom(m_model.PhytoModule);

            // The editor's mode argument is 1 when concentration series already exist, and 0 for
            // an empty list.
            if (wq.CWQSR.Count > 0)
            {
                // wq.CWQSR is passed by ref, so the editor may replace the list itself. Its out
                // argument also replaces the true value set at the start of this method.
                EE_BoundaryDataEdit.EditBoundaryClassWQDataSeries(m_parent, m_model, ref wq.CWQSR,
                    DataSeriesType.iCSER, 1, out refreshMainMenu);
            }
            else
            {
                EE_BoundaryDataEdit.EditBoundaryClassWQDataSeries(m_parent, m_model, ref wq.CWQSR,
                    DataSeriesType.iCSER, 0, out refreshMainMenu);
            }
            // The per-variable series counts are taken from the model as a deep clone, so later
            // edits to wq do not alias the model's array.
            wq.NWQCSR = DeepCopyByExpressionTrees.DeepClone(m_model.WQModule.NWQCSR);

            // Both count boxes are refreshed because the editor may have changed either list.
            txtWQTimeSerieNumML.Text = wq.PSLSR.Count.ToString();
            txtWQTimeSerieNumConc.Text = wq.CWQSR.Count.ToString();

            // IWQLVL and the phytoplankton module are restored from the values saved before the
            // edit, undoing any changes made by ApplyChangeNWQV and the editor.
            m_model.WQModule.IWQLVL = iwqlvl;
            m_model.PhytoModule = phyto;
        }

        private void btnBoundaryConditions_Import_Click(object sender, EventArgs e)
        {
            ImportConvertPointSource(true);
        }

        /// <summary>
        /// Reads a point-source concentration file into CWQSR. isOverride starts from an empty
        /// list; otherwise the file's series are appended.
        /// </summary>
        private void ImportConvertPointSource(bool isOverride)
        {
            // Any exception from the dialog or the read is shown to the user. If override mode had
            // already replaced CWQSR, that replacement is not rolled back.
            try
            {
                var f = new OpenFileDialog();
                var iPath = "";

                f.Filter =
                    "WQ Point Source Concentration File|wqpslc.inp" +
                    "|EFDC+ Input Files (*.inp,*.sdf)|*.inp" +
                    "|All Files (*.*)|*.*";
                f.FilterIndex = 1;
                // Several files may be selected, but only FileName, which is the first selected
                // file, is read.
                f.Multiselect = true;
                f.InitialDirectory = FolderSettings.GetWorkingFolder(string.Empty);
                if (f.ShowDialog(this) == DialogResult.OK)
                {
                    iPath = f.FileName;

                    if (isOverride)
                    {
                        wq.CWQSR = new List<WaterQualityDataSeries>();
                    }

                    // Mass mode (1) reads one column per series. Otherwise there is one column per
                    // vertical layer (KC).
                    var colCnt = wq.IWQPSL == 1 ? 1 : m_model.Grid.KC;


                    var loadVersion = 0.0f;
                    // Read_WQ_PSL appends into wq.CWQSR in place and returns the number of series
                    // read. The path is rebuilt from the text before the last backslash plus the
                    // file name, so D:\run\wqpslc.inp becomes D:\run plus wqpslc.inp.
                    var cnt = WaterQualityData.Read_WQ_PSL
                    (
                        wq.CWQSR,
                        wq,
                        DataSeriesType.iCSER,
                        colCnt,
                        wq.NWQV,
                        Path.Combine(iPath.Substring(0, iPath.LastIndexOf('\\')), Path.GetFileName(f.FileName)),
                        2,
                        null,
                        out loadVersion
                    );

                    // Files older than version 10.3 store algae in the older layout and are
                    // converted after reading.
                    if (loadVersion < 10.3)
                    {
                        WaterQualityData.UpdateAlgaeDataSeries(m_model, wq.CWQSR);
                    }
                    DialogService.Show(string.Format("Converted {0} WQ Series to Concentration Based Series.", cnt),
                        EE_Config.ApplicationName());
                    // This writes the concentration count into the mass-loading box.
                    txtWQTimeSerieNumML.Text = wq.CWQSR.Count.ToString();
                    // The chosen file's folder becomes the working folder, so the next open dialog
                    // starts there.
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(f.FileName));
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Copies the dialog fields into wq only; the model changes later, in btnOK_Click. An
        /// unparseable number becomes 0, and a combo with no selection stores -1.
        /// </summary>
        public void GetControls()
        {
            // Zeroing is stored (value 2) only when diagnostics are also checked. A lone "zero"
            // tick is saved as 0.
            var idxWQNC = chkOutputNegativeConc.Checked ? 1 : 0;
            // Example: both boxes checked gives 2, only the diagnostics box gives 1, and neither
            // box gives 0.
            wq.IWQNC = (chkOutputNegativeConc.Checked && cbxZeroNegativeConcenstration.Checked)
                ? 2
                : idxWQNC;

            float.TryParse(txtKRO.Text, out wq.KRO);
            float.TryParse(txtReadAdj.Text, out wq.ReaAdj);
            wq.IWQKA = cbxReaerationOpt.SelectedIndex;
            wq.IDOSFRM = cbxDOSfrom.SelectedIndex;
            wq.IDOSELE = cbxDOSelev.SelectedIndex;
            float.TryParse(txtElevOffset.Text, out wq.DOELEV);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The save work runs whenever a model is set. Otherwise DialogResult
            // still closes the form through the designer setting, without copying data.
            if (m_model != null)
            {
                if (m_model != null)
                {
                    GetControls();
                }
                if (phyto != null && phyto.Classes != null)
                {
                    // The algae count is synced to the class list before ResizeArrays, which sizes
                    // by NALGAE.
                    phyto.NALGAE = phyto.Classes.Count;

                    phyto.ResizeArrays();
                    if (phyto != null)
                    {
                        m_model.NALGAE = phyto.NALGAE;
                    }
                    // Silica flag IWQSI is recomputed only when WQ class 13 is active. It becomes
                    // 1 if any algae class has its silica flag set.
                    if (wq.Classes[13].IsActive)
                    {
                        // The flag is reset to 0 first, so it stays 1 only if at least one algae
                        // class still has the silica flag set. If WQ class 13 is inactive, the
                        // existing IWQSI is left as it was.
                        m_model.WQModule.IWQSI = 0;
                        foreach (var alg in phyto.Classes)
                        {
                            if (alg.silica_active_flag == 1)
                            {
                                m_model.WQModule.IWQSI = 1;
                            }
                        }
                    }
                }

                if (zooph != null && zooph.Classes != null)
                {
                    // NZOOP must match the class count before the zooplankton arrays are resized.
                    zooph.NZOOP = zooph.Classes.Count;
                    zooph.ResizeArrays();
                }

                // The model takes the working modules and their counts before the WQ data copy
                // below, which depends on them.
                m_model.PhytoModule = phyto;
                m_model.ZoopModule = zooph;
                m_model.NZOOP = zooph.NZOOP;
                // Arrays are resized before GetDataFrom so the model receives consistently sized
                // data.
                wq.ResizeWQArrays(wq.NWQV, wq.NSMZ, wq.NWQZ);
                m_model.WQModule.GetDataFrom(wq);

                // Slot 8 of NCSER, ISTRAN and ICSER is the water-quality constituent. Its series
                // count drives ResizeBoundaryArrays.
                m_model.NCSER[8] = m_model.WQModule.CWQSR.Count;
                // The other constituent counts are passed through unchanged, so only the
                // water-quality slot updated above changes size.
                m_model.ResizeBoundaryArrays(m_model.NDYE, m_model.NSED, m_model.NSND, m_model.NTOX);

                // Every flow boundary cell gets a new point-source entry, taking its series index
                // from ICSER[8]. XPSL holds one value per WQ variable.
                foreach (var bc in m_model.BcGroupFlow)
                {
                    foreach (BcFlowCell c in bc.Cells)
                    {
                        // Each entry records the cell's IPS and JPS as its position, and uses the
                        // cell's ICSER[8] for both N and CSeries. The entry is added to the
                        // working copy's psCells.
                        var pdl = new WQ_PointSource();
                        pdl.I = c.IPS;
                        pdl.J = c.JPS;
                        pdl.N = c.ICSER[8];
                        pdl.CSeries = c.ICSER[8];
                        var nval = wq.NWQV;
                        // XPSL is sized to NWQV, giving one slot per water-quality variable.
                        ArrayResize.Resize1D(ref pdl.XPSL, nval);
                        wq.psCells.Add(pdl);
                    }
                }
                // The caller's refresh runs before the form closes, with null event args.
                if (OnRefreshData != null)
                {
                    OnRefreshData(sender, null);
                }
                // DialogResult is set explicitly after the refresh callback so the form closes
                // with OK once the model has been updated.
                DialogResult = DialogResult.OK;
            }
        }

        private void cboSource_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void btnAppendSeries_Click(object sender, EventArgs e)
        {
            ImportConvertPointSource(false);
        }

        private void cboBoundaryCondition_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Focused is true only when the user picks an entry. The programmatic SelectedIndex
            // set in InititizeData therefore never triggers the conversion prompts.
            if (cboBoundaryCondition.Focused && cboBoundaryCondition.SelectedIndex != wq.IWQPSL)
            {
                // The flag is cleared so that only a Yes given during this call counts as a
                // conversion.
                m_seriesConverted = false;
                ConvertSeries();
                // A declined conversion keeps the loading option; constant loads use no series.
                if (!m_seriesConverted && cboBoundaryCondition.SelectedIndex != 0)
                {
                    // Reverting the selection re-enters this handler. There SelectedIndex equals
                    // wq.IWQPSL, so no prompt appears and only the tail below runs.
                    cboBoundaryCondition.SelectedIndex = wq.IWQPSL;
                    return;
                }
            }

            // After a change, the working copy's mode follows the combo, and btnOK_Click later
            // carries it into the model.
            wq.IWQPSL = cboBoundaryCondition.SelectedIndex;

            if (m_model.IsZooplanktonOn)
            {
                // The zooplankton source-load option follows the same 0/1/2 mode.
                m_model.ZoopModule.source_load_option = cboBoundaryCondition.SelectedIndex;
            }

            txtWQTimeSerieNumML.Text = wq.PSLSR.Count.ToString();
            txtWQTimeSerieNumConc.Text = wq.CWQSR.Count.ToString();

            // Buttons are only disabled here. They are re-enabled by ConvertSeries or
            // InititizeData when the mode is 2.
            if (wq.IWQPSL != 2)
            {
                btnOverrideSeries.Enabled = false;
                btnAppendSeries.Enabled = false;
            }
        }

        /// <summary>
        /// Buttons are updated first. Modes 0 and 1 both use mass series; mode 2 uses
        /// concentrations.
        /// </summary>
        private void ConvertSeries()
        {
            btnAppendSeries.Enabled = cboBoundaryCondition.SelectedIndex == 2;
            btnOverrideSeries.Enabled = cboBoundaryCondition.SelectedIndex == 2;
            // A declined prompt inside either branch changes nothing, leaving m_seriesConverted
            // false.
            switch (cboBoundaryCondition.SelectedIndex)
            {
                case 0:
                case 1:
                    {
                        SwithFromConnToMass();
                        break;
                    }
                case 2:
                    {
                        SwithFromMassToConc();
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Set to true by a Yes in SwithFromMassToConc or SwithFromConnToMass, and read by
        /// cboBoundaryCondition_SelectedIndexChanged to decide whether to keep the new mode.
        /// </summary>
        private bool m_seriesConverted;

        /// <summary>
        /// On Yes, the model's IWQPSL and NPSTMSR are written at once, while the series themselves
        /// are reshaped in the working copy. On No, nothing changes.
        /// </summary>
        private void SwithFromMassToConc()
        {
            var result = DialogService.Show(
                "Currently the model is using MASS loadings for WQ.\nSwitch to Concentration?",
                EE_Config.ApplicationName(), MessageBoxButtons.YesNo);
            if (result == DialogResult.Yes)
            {
                // Mass time-series count NPSTMSR is reset, since concentration mode does not use
                // it.
                m_model.WQModule.IWQPSL = 2;
                m_seriesConverted = true;
                m_model.WQModule.NPSTMSR = 0;
                // The loop writes NWQV entries, so NWQCSR must have at least NWQV elements.
                for (var i = 0; i < wq.NWQV; i++)
                {
                    // Every WQ variable is pointed at the full concentration series count.
                    wq.NWQCSR[i] = wq.CWQSR.Count;
                }
                for (var i = 0; i < wq.CWQSR.Count; i++)
                {
                    var wc = wq.CWQSR[i];
                    if (wc != null)
                    {
                        // Each concentration series gets one column per layer, with uniform weight
                        // 1. Weights are allocated if missing or shorter than the layer count;
                        // otherwise the existing array is reused.
                        wc.ColCnt = m_model.Grid.KC;
                        wc.IsWeighting = true;
                        wc.IWQPSL = 2;
                        // Example: with KC 5, a 3-element weight array is replaced by a new
                        // 5-element one, while an 8-element array is kept and only its first 5
                        // entries are set to 1.
                        if (wc.Weights == null || wc.Weights.Length < wc.ColCnt)
                        {
                            wc.Weights = new double[wc.ColCnt];
                        }
                        for (var j = 0; j < wc.ColCnt; j++)
                        {
                            wc.Weights[j] = 1;
                        }
                    }
                }

                // Pending offsets from a conversion are applied once to the point-source cell
                // indices, then cleared so they are not reapplied.
                if (wq.nTSOff > 0)
                {
                    EE_BoundaryDataEdit.UpdateICSER_WQPointSource(m_model.BcGroupFlow, wq.psCells, wq.nTSOff);
                    wq.nTSOff = 0;
                }

                // After an append, cells are shifted past the series that existed before, using
                // the concentration pre-append count.
                if (wq.isAppendSer)
                {
                    EE_BoundaryDataEdit.UpdateICSERGroup_ML(m_model.BcGroupFlow, wq.psCells, wq.nTSConc);
                    wq.isAppendSer = false;
                }

                DialogService.Show(string.Format("{0} WQ Concentration Based Series.", wq.CWQSR.Count),
                    EE_Config.ApplicationName());
            }
        }

        /// <summary>
        /// Mirrors SwithFromMassToConc for the mass direction. It sets the model's IWQPSL to 1 and
        /// reshapes only the PSLSR series; concentration series and NWQCSR are left as they are.
        /// </summary>
        private void SwithFromConnToMass()
        {
            var result = DialogService.Show(
                "Currently the model is using Concentration BC's for WQ.\nSwitch to MASS?",
                EE_Config.ApplicationName(), MessageBoxButtons.YesNo);
            if (result == DialogResult.Yes)
            {
                m_model.WQModule.IWQPSL = 1;
                m_seriesConverted = true;
                for (var i = 0; i < wq.PSLSR.Count; i++)
                {
                    var wc = wq.PSLSR[i];
                    if (wc != null)
                    {
                        // Mass series carry a single column.
                        wc.ColCnt = 1;
                        wc.IWQPSL = 1;
                    }
                }

                // Pending offsets left over from an earlier conversion are applied here and then
                // cleared.
                if (wq.nTSOff > 0)
                {
                    EE_BoundaryDataEdit.UpdateICSER_WQPointSource(m_model.BcGroupFlow, wq.psCells, wq.nTSOff);
                    wq.nTSOff = 0;
                }

                if (wq.isAppendSer)
                {
                    // The mass-mode append offset uses the pre-append mass count.
                    EE_BoundaryDataEdit.UpdateICSERGroup_ML(m_model.BcGroupFlow, wq.psCells, wq.nTSML);
                    wq.isAppendSer = false;
                }

                // The message reports the mass series count after any offsets have been applied.
                DialogService.Show(string.Format("{0} WQ Mass Based Series.", wq.PSLSR.Count),
                    EE_Config.ApplicationName());
            }
        }

        /// <summary>
        /// The form closes with Cancel through the designer's DialogResult. Before it closes, the
        /// model is rolled back to the constructor's snapshot.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Restores the snapshot taken by BackupWQOptions in the constructor, undoing edits
            // made directly on the model.
            data.RetoreWQOptions();
        }

        private void btnInitWQParamFromFile_Click(object sender, EventArgs e)
        {
            // readRKB is assigned true and never changed, so the resize further down runs after
            // every successful load.
            var readRKB = true;
            if (DialogService.Show("Are you sure you want to overwrite existing WQ settings with new data?",
                EE_Config.ApplicationName(), MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                try
                {
                    var f = new OpenFileDialog();
                    f.Title = "Load WQ3DWC.INP File. Select Source File:";
                    f.Filter = "3D Water Quality Control File (wq3dwc.*)|wq3dwc.inp;wq_3dwc.jnp" +
                               "|EFDC+ Input Files (*.inp,*.sdf)|*.inp" +
                               "|All Files (*.*)|*.*";
                    f.InitialDirectory = FolderSettings.GetWorkingFolder(string.Empty);
                    if (f.ShowDialog(this) == DialogResult.OK)
                    {
                        // .jnp files are read as JSON; everything else uses the text reader.
                        if (Path.GetExtension(f.FileName).ToLower() == ".jnp")
                        {
                            // Both readers load directly into m_model, not into the working
                            // copies, so the model is changed even if the dialog is later
                            // cancelled, unless the backup is restored.
                            InputWQ3DWC.ReadFromFileJSON(m_model, f.FileName, null, false);
                        }
                        else
                        {
                            InputWQ3DWC.ReadFromFile(m_model, Path.GetDirectoryName(f.FileName),
                                Path.GetFileName(f.FileName), null, true);
                        }
                        // The working copies are refreshed from the reloaded model. SetControls
                        // will not rebuild them, because wq is already set.
                        wq.GetDataFrom(m_model.WQModule);
                        phyto.GetDataFrom(m_model.PhytoModule);
                        zooph.GetDataFrom(m_model.ZoopModule);
                        // After reloading, WQ transport is switched on. Point sources, time
                        // series, zones and series counts are reset to a single-zone, no-series
                        // state.
                        m_model.ISTRAN[8] = 1;

                        wq.NWQPS = 0;
                        wq.NWQTS = 0;
                        wq.IWQTS = 0;

                        wq.NSMZ = 1;
                        wq.NWQZ = 1;
                        wq.IWQZONES = 1;

                        wq.IWQNC = 0;
                        wq.NDMWQ = 1;

                        // The water-quality series count in NCSER is zeroed here, along with the
                        // model-level NQJPIJ value.
                        m_model.NQJPIJ = 0;
                        m_model.NCSER[8] = 0;

                        wq.NPSTMSR = 0;
                        wq.IWQAGR = 0;
                        wq.IWQSTL = 0;

                        // Every per-variable concentration series count is cleared to match the
                        // empty series state.
                        for (int i = 0; i < wq.NWQV; i++)
                        {
                            wq.NWQCSR[i] = 0;
                        }
                        // The Length check guards index 8 when NCSER is shorter.
                        if (m_model.NCSER.Length > 8)
                        {
                            m_model.NCSER[8] = 0;
                        }


                        // Per-variable arrays are resized to current algae and zooplankton counts
                        // so they match the reloaded NWQV.
                        if (readRKB)
                        {
                            var val = 0;
                            var val2 = 0;
                            val = phyto != null ? phyto.NALGAE : 0;
                            val2 = zooph != null ? zooph.NZOOP : 0;
                            wq.ResizeNWQVArrays(wq.NWQV, val, val2, 0);
                        }

                        // The controls are refilled from the refreshed working copies, including
                        // the loading-mode combo and the series counts.
                        SetControls(m_model);
                        // The folder of the loaded file becomes the working folder.
                        FolderSettings.SetWorkingFolder(Path.GetDirectoryName(f.FileName));
                    }
                }
                catch (Exception ex)
                {
                    DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Opens the boundary-series editor on the mass series PSLSR, after pushing count changes
        /// and flags to the model. Afterwards only the mass count box is refreshed.
        /// </summary>
        private void btnWQTimeSerieML_Click(object sender, EventArgs e)
        {
            refreshMainMenu = true;
            // Captured from the working copy, unlike the concentration editor, which saves the
            // model's value.
            var IWQLVL = wq.IWQLVL;

            ApplyChangeNWQV();

            UpdateWQParamStatus();

            // A local snapshot of the model's phytoplankton is taken, and it is reassigned to the
            // model after the editor returns.
            var phyto = new PhytoplanktonModule(m_model);
            phyto.GetDataFrom(m_model.PhytoModule);

            // The mode argument is always 1 here, whether or not PSLSR is empty.
            EE_BoundaryDataEdit.EditBoundaryClassWQDataSeries(m_parent, m_model, ref wq.PSLSR,
                DataSeriesType.iCSER, 1, out refreshMainMenu);
            // The clone source is wq's own array, producing a detached copy of the same counts.
            wq.NWQCSR = DeepCopyByExpressionTrees.DeepClone(wq.NWQCSR);

            txtWQTimeSerieNumML.Text = wq.PSLSR.Count.ToString();

            // IWQLVL is restored on the working copy, not on the model.
            wq.IWQLVL = IWQLVL;
            m_model.PhytoModule = phyto;
        }

        /// <summary>
        /// Follows the same steps as btnBoundaryConditions_Edit_Click but refreshes only the
        /// concentration count box.
        /// </summary>
        private void btnWQTimeSerieConc_Click(object sender, EventArgs e)
        {
            refreshMainMenu = true;
            var iwqlvl = m_model.WQModule.IWQLVL;

            ApplyChangeNWQV();

            UpdateWQParamStatus();

            var phyto = new PhytoplanktonModule(m_model);
            phyto.GetDataFrom(m_model.PhytoModule);

            if (wq.CWQSR.Count > 0)
            {
                EE_BoundaryDataEdit.EditBoundaryClassWQDataSeries(m_parent, m_model, ref wq.CWQSR,
                    DataSeriesType.iCSER, 1, out refreshMainMenu);
            }
            else
            {
                EE_BoundaryDataEdit.EditBoundaryClassWQDataSeries(m_parent, m_model, ref wq.CWQSR,
                    DataSeriesType.iCSER, 0, out refreshMainMenu);
            }
            // The series counts are re-read from the model after editing, replacing the working
            // copy's array with a detached clone.
            wq.NWQCSR = DeepCopyByExpressionTrees.DeepClone(m_model.WQModule.NWQCSR);

            txtWQTimeSerieNumConc.Text = wq.CWQSR.Count.ToString();

            m_model.WQModule.IWQLVL = iwqlvl;
            m_model.PhytoModule = phyto;
        }

        /// <summary>
        /// Imports mass-loading series from a single file. Yes appends to PSLSR and No replaces it.
        /// Closing the file dialog without OK changes nothing.
        /// </summary>
        private void btnImportMLFile_Click(object sender, EventArgs e)
        {
            var f = new OpenFileDialog();
            f.Filter = "WQ Point Source Loading File|wqpsl.inp" +
                       "|EFDC+ Input Files (*.inp,*.sdf)|*.inp" +
                       "|All Files (*.*)|*.*";
            f.Title = "WQ Mass Loading Time Series Files";
            f.InitialDirectory = FolderSettings.ModelFolder;
            if (f.ShowDialog(this) == DialogResult.OK)
            {
                // Yes appends. No clears the mass series first.
                var result = DialogService.Show("Import Mass Loading Time Series from file. Append (Yes), Override (No)?",
                    EE_Config.ApplicationName(), MessageBoxButtons.YesNo);
                if (result == DialogResult.No)
                {
                    wq.PSLSR = new List<WaterQualityDataSeries>();
                }

                // Series are read into a separate list so the algae update applies only to the new
                // entries before they are appended.
                var CWQSR = new List<WaterQualityDataSeries>();
                Cursor.Current = Cursors.WaitCursor;

                var loadVersion = 0.0f;
                // Mass series are read with one column and NWQV variables from the full file path.
                // The returned count is not used, and the list size is read afterwards instead.
                WaterQualityData.Read_WQ_PSL
                (
                    CWQSR,
                    wq,
                    DataSeriesType.iCSER,
                    1,
                    wq.NWQV,
                    f.FileName,
                    1,
                    null,
                    out loadVersion
                );
                if (loadVersion < 10.3)
                {
                    WaterQualityData.UpdateAlgaeDataSeries(m_model, CWQSR);
                }
                // Only after the optional algae update are the new series appended, so existing
                // entries in PSLSR are never touched.
                wq.PSLSR.AddRange(CWQSR);
                txtWQTimeSerieNumML.Text = wq.PSLSR.Count.ToString();
                // The wait cursor is reset only on this path, so an exception thrown by the read
                // leaves it as is.
                Cursor.Current = Cursors.Default;
                refreshMainMenu = true;
            }
        }

        private void btnConvertMLtoConc_Click(object sender, EventArgs e)
        {
            // With no concentration series there is nothing to append, so only OK/Cancel is
            // offered.
            var result = DialogService.Show(
                wq.CWQSR?.Count < 1
                    ? "Convert Mass Loading to Concentration data series."
                    : "Convert Mass Loading to Concentration data series. Append (Yes), Overite (No)?",
                EE_Config.ApplicationName(), wq.CWQSR?.Count < 1 ? MessageBoxButtons.OKCancel : MessageBoxButtons.YesNoCancel);
            if (result == DialogResult.Cancel)
            {
                return;
            }

            Cursor.Current = Cursors.WaitCursor;
            Console.WriteLine("Calculating Concentrations from Mass Loading");

            // Force flag 1 is switched off while loadings are averaged and is not re-enabled here.
            m_model.IsForceBC[1] = false; //Disable Loads temporarily
            var loadsRead = new List<WaterQualityDataSeries>();
            var updateList = new List<Profile_Construction>();

            // Minimum-loading profiles are collected into updateList before the averaging pass
            // uses them.
            WaterQualityData.GetMinLoadingSeries(m_model, wq, updateList, true);
            // The mass series in PSLSR are averaged into loadsRead, using the minimum-loading
            // profiles gathered just before. PSLSR itself is not changed here.
            WaterQualityData.Compute_WQ_MassLoadingsAVG(m_model, wq, false, ref loadsRead, wq.PSLSR, updateList);

            // nTSOff counts source series that produced no converted series. Example: 10 mass
            // series, 7 converted, nTSML 0 gives 7 < 10, so nTSOff = 3 and point-source series
            // indices are shifted by 3 below.
            if (loadsRead.Count + wq.nTSML < wq.PSLSR.Count)
            {
                wq.nTSOff = (wq.PSLSR.Count - loadsRead.Count);
            }

            // && binds tighter than ||, so this replaces the concentration list on No, or on OK
            // when the list was empty; Yes falls through to append.
            if (result == DialogResult.No || wq.CWQSR?.Count < 1 && result == DialogResult.OK)
            {
                wq.CWQSR = loadsRead;
            }
            else if (result == DialogResult.Yes)
            {
                if (wq.CWQSR != null)
                {
                    // Record the pre-append count, so cells pointing at the appended series can be
                    // offset past the existing ones.
                    wq.nTSConc = wq.CWQSR.Count;
                }
                // On Yes the converted series are added after the existing concentration series.
                // Their cells are shifted by nTSConc in the offset pass below.
                wq.CWQSR.AddRange(loadsRead);
                wq.isAppendSer = true;
            }

            Cursor.Current = Cursors.Default;

            var isDelLoads = false;
            // A second, separate question decides whether the source mass series are kept.
            if (DialogService.Show("Do you want to remove all the Mass Loading data series?",
                EE_Config.ApplicationName(), MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                isDelLoads = true;
            }

            // Removing the mass series also resets their append offset.
            if (isDelLoads)
            {
                wq.PSLSR.Clear();
                wq.nTSML = 0;
            }

            // Pending offsets are applied right here and then cleared, so a later mode switch in
            // the Swith* methods does not apply them again.
            if (wq.nTSOff > 0)
            {
                EE_BoundaryDataEdit.UpdateICSER_WQPointSource(m_model.BcGroupFlow, wq.psCells, wq.nTSOff);
                wq.nTSOff = 0;
            }

            if (wq.isAppendSer)
            {
                EE_BoundaryDataEdit.UpdateICSERGroup_ML(m_model.BcGroupFlow, wq.psCells, wq.nTSConc);
                wq.isAppendSer = false;
            }

            // Both counts are refreshed because the conversion may have changed both lists.
            txtWQTimeSerieNumML.Text = wq.PSLSR.Count.ToString();
            txtWQTimeSerieNumConc.Text = wq.CWQSR.Count.ToString();
            refreshMainMenu = true;
        }

        /// <summary>
        /// Imports concentration series. The file name decides whether a single file or a set is
        /// read, and the IsWQ102 flag is changed temporarily to steer the read.
        /// </summary>
        private void btnImportConcFile_Click(object sender, EventArgs e)
        {
            var f = new OpenFileDialog();
            f.Filter = "WQ Concentration Time Series Files (wqcsr*.inp)|wqcsr*.inp;cwqsr*.inp" +
                       "|WQ Point Source Concentration File |wqpslc.inp" +
                       "|All Files (*.*)|*.*";
            f.Title = "WQ Concentration Time Series Files";
            f.InitialDirectory = FolderSettings.ModelFolder;
            if (f.ShowDialog(this) == DialogResult.OK)
            {
                var result = DialogService.Show("Import WQ Concentration Time Seriesg from file. Append (Yes), Override (No)?",
                    EE_Config.ApplicationName(), MessageBoxButtons.YesNo);
                Cursor.Current = Cursors.WaitCursor;

                // No clears the concentration list before reading. Yes keeps it, and the new
                // series are appended after the read.
                if (result == DialogResult.No)
                {
                    wq.CWQSR = new List<WaterQualityDataSeries>();
                }

                var filePath = Path.GetDirectoryName(f.FileName);
                var CWQSR = new List<WaterQualityDataSeries>();

                var wqIs102 = m_model.WQModule.IsWQ102;

                var filename = Path.GetFileName(f.FileName);
                // Names containing cwqsr or wqcsr are read as a set ("allfiles"). The CWQSR prefix
                // marks the 102 layout. The Contains test guarantees at least five characters, so
                // Substring(0, 5) cannot throw.
                if (filename.ToLower().Contains("cwqsr") || filename.ToLower().Contains("wqcsr"))
                {
                    filename = "allfiles";
                    // Example: CWQSR_01.INP gives CWQSR and sets the flag; wqcsr01.inp gives WQCSR
                    // and clears it; x_cwqsr.inp gives X_CWQ and also clears it.
                    wq.IsWQ102 = Path.GetFileNameWithoutExtension(f.FileName)
                                     .ToUpper()
                                     .Substring(0, 5) == "CWQSR";
                }

                // NWQV + 1 columns are requested, one more than the variable count. Versions at or
                // after 10.3 carry algae and zooplankton series separately, and older files need
                // their algae series updated.
                var loadVersion = (WaterQualityData.ReadFromFile(m_model, CWQSR
                    , DataSeriesType.iCSER
                    , m_model.Grid.KC
                    , wq.NWQV + 1
                    , filePath
                    , null
                    , filename, true));
                // For versions from 10.3 on, algae series are read only when the model has algae
                // and the flag does not mark the 102 layout. Zooplankton series are read only when
                // zooplankton is on.
                if (loadVersion >= 10.3)
                {
                    if (m_model.NALGAE > 0 && !wq.IsWQ102)
                    {
                        m_model.PhytoModule.ReadTimeSeries(m_model, CWQSR, filePath, null, filename, true);
                    }
                    if (m_model.IsZooplanktonOn)
                    {
                        ZooPlanktonData.ReadFromFile(m_model, CWQSR, DataSeriesType.iCSER
                            , m_model.Grid.KC
                            , wq.NWQV
                            , filePath, null, true);
                    }
                }
                else
                {
                    WaterQualityData.UpdateAlgaeDataSeries(m_model, CWQSR);
                }
                // New series are appended after any existing ones, or after nothing if No cleared
                // the list.
                wq.CWQSR.AddRange(CWQSR);
                // IsWQ102 was changed only to steer the read, so the model's own flag is restored
                // from the value saved before the import.
                wq.IsWQ102 = wqIs102;
                txtWQTimeSerieNumConc.Text = wq.CWQSR.Count.ToString();
                Cursor.Current = Cursors.Default;
                refreshMainMenu = true;
            }
        }

        /// <summary>
        /// Converts the concentration series in CWQSR into mass series. Yes appends them to PSLSR,
        /// while No, or OK on an empty list, replaces PSLSR.
        /// </summary>
        private void btnConvertConctoML_Click(object sender, EventArgs e)
        {
            // The prompt asks the same question as mass-to-concentration. The choice governs the
            // mass list PSLSR.
            var result = DialogService.Show(
                wq.PSLSR?.Count < 1
                    ? "Convert Mass Loading to Concentration data series."
                    : "Convert Mass Loading to Concentration data series. Append (Yes), Overite (No)?",
                EE_Config.ApplicationName(), wq.PSLSR?.Count < 1 ? MessageBoxButtons.OKCancel : MessageBoxButtons.YesNoCancel);
            if (result == DialogResult.Cancel)
            {
                return;
            }

            Cursor.Current = Cursors.WaitCursor;
            var updateList = new List<Profile_Construction>();
            var loadsRead = new List<WaterQualityDataSeries>();


            // Mass series are computed from CWQSR into loadsRead; updateList is passed by ref for
            // the computation to fill.
            WaterQualityData.Compute_WQ_PSLC(m_model, true, ref loadsRead, wq.CWQSR, ref updateList, null);
            // Same rule as the mass-to-concentration path. Example: 8 concentration series, 6
            // converted, nTSConc 0 gives nTSOff = 2.
            if (loadsRead.Count + wq.nTSConc < wq.CWQSR.Count)
            {
                wq.nTSOff = (wq.CWQSR.Count - loadsRead.Count);
            }

            // && binds tighter than ||, so this replaces the mass list on No, or on OK when it was
            // empty; Yes appends instead.
            if (result == DialogResult.No || wq.PSLSR?.Count < 1 && result == DialogResult.OK)
            {
                wq.PSLSR = loadsRead;
            }
            else if (result == DialogResult.Yes)
            {
                // On Yes the pre-append mass count is recorded before AddRange, so cells pointing
                // at the new series can be moved past the old ones.
                if (wq.PSLSR != null)
                {
                    // Record the pre-append count of mass series, used below as the offset for the
                    // appended series.
                    wq.nTSML = wq.PSLSR.Count;
                }
                wq.PSLSR.AddRange(loadsRead);
                wq.isAppendSer = true;
            }

            var isDelLoads = false;

            // A separate question decides whether the source concentration series are kept.
            if (DialogService.Show("Do you want to remove all the Concentration data series?",
                EE_Config.ApplicationName(), MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                isDelLoads = true;
            }

            if (isDelLoads)
            {
                // Clearing concentrations also resets their append offset.
                wq.CWQSR.Clear();
                wq.nTSConc = 0;
            }

            // Offsets are applied once and cleared, exactly as in the mass-to-concentration path.
            if (wq.nTSOff > 0)
            {
                EE_BoundaryDataEdit.UpdateICSER_WQPointSource(m_model.BcGroupFlow, wq.psCells, wq.nTSOff);
                wq.nTSOff = 0;
            }

            if (wq.isAppendSer)
            {
                // Appended mass series are offset by the pre-append mass count.
                EE_BoundaryDataEdit.UpdateICSERGroup_ML(m_model.BcGroupFlow, wq.psCells, wq.nTSML);
                wq.isAppendSer = false;
            }

            // Both count boxes are refreshed to show the converted and possibly cleared lists.
            txtWQTimeSerieNumML.Text = wq.PSLSR.Count.ToString();
            txtWQTimeSerieNumConc.Text = wq.CWQSR.Count.ToString();
            Cursor.Current = Cursors.Default;
            refreshMainMenu = true;
        }

        #region Designer

        /// <summary>
        /// Disposes designer components such as the tooltip before the base form cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is null when InitializeComponent has not run, so disposal is skipped in
            // that case.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer layout and wires each button to its handler. OK and Cancel carry
        /// DialogResult values that close the form, the override button is hidden and the count
        /// boxes are read-only. The fixed item lists set the valid indices: 5 reaeration options
        /// and 3 each for DO saturation and elevation. A stored IWQKA of 5, for example, has no
        /// item and is ignored in SetControls.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            groupBox8 = new GroupBox();
            btnBoundaryConditions_Dry = new Button();
            btnBoundaryConditions_West = new Button();
            groupBox7 = new GroupBox();
            label12 = new Label();
            cboBoundaryCondition = new ComboBox();
            btnOverrideSeries = new Button();
            btnAppendSeries = new Button();
            btnCancel = new Button();
            btnOK = new Button();
            groupBox14 = new GroupBox();
            cbxZeroNegativeConcenstration = new CheckBox();
            chkOutputNegativeConc = new CheckBox();
            groupBox18 = new GroupBox();
            txtElevOffset = new TextBox();
            label21 = new Label();
            label20 = new Label();
            label19 = new Label();
            cbxDOSelev = new ComboBox();
            cbxDOSfrom = new ComboBox();
            groupBox4 = new GroupBox();
            txtReadAdj = new TextBox();
            label18 = new Label();
            label9 = new Label();
            cbxReaerationOpt = new ComboBox();
            txtKRO = new TextBox();
            label16 = new Label();
            btnInitWQParamFromFile = new Button();
            groupBox9 = new GroupBox();
            txtWQTimeSerieNumConc = new TextBox();
            label22 = new Label();
            btnWQTimeSerieConc = new Button();
            btnConvertConctoML = new Button();
            btnConvertMLtoConc = new Button();
            btnImportConcFile = new Button();
            btnImportMLFile = new Button();
            txtWQTimeSerieNumML = new TextBox();
            label2 = new Label();
            btnWQTimeSerie = new Button();
            toolTip1 = new ToolTip(components);
            groupBox8.SuspendLayout();
            groupBox7.SuspendLayout();
            groupBox14.SuspendLayout();
            groupBox18.SuspendLayout();
            groupBox4.SuspendLayout();
            groupBox9.SuspendLayout();
            SuspendLayout();
            //
            // groupBox8
            //
            groupBox8.Controls.Add(btnBoundaryConditions_Dry);
            groupBox8.Controls.Add(btnBoundaryConditions_West);
            groupBox8.Location = new Point(18, 174);
            groupBox8.Margin = new Padding(4, 3, 4, 3);
            groupBox8.Name = "groupBox8";
            groupBox8.Padding = new Padding(4, 3, 4, 3);
            groupBox8.Size = new Size(355, 95);
            groupBox8.TabIndex = 55;
            groupBox8.TabStop = false;
            groupBox8.Text = "Atmospheric Deposition";
            //
            // btnBoundaryConditions_Dry
            //
            btnBoundaryConditions_Dry.Location = new Point(149, 58);
            btnBoundaryConditions_Dry.Margin = new Padding(4, 3, 4, 3);
            btnBoundaryConditions_Dry.Name = "btnBoundaryConditions_Dry";
            btnBoundaryConditions_Dry.Size = new Size(111, 27);
            btnBoundaryConditions_Dry.TabIndex = 51;
            btnBoundaryConditions_Dry.Text = "Dry Deposition";
            btnBoundaryConditions_Dry.UseVisualStyleBackColor = true;
            btnBoundaryConditions_Dry.Click += new EventHandler(btnBoundaryConditions_Dry_Click);
            //
            // btnBoundaryConditions_West
            //
            btnBoundaryConditions_West.Location = new Point(149, 24);
            btnBoundaryConditions_West.Margin = new Padding(4, 3, 4, 3);
            btnBoundaryConditions_West.Name = "btnBoundaryConditions_West";
            btnBoundaryConditions_West.Size = new Size(111, 27);
            btnBoundaryConditions_West.TabIndex = 50;
            btnBoundaryConditions_West.Text = "Wet Deposition";
            btnBoundaryConditions_West.UseVisualStyleBackColor = true;
            btnBoundaryConditions_West.Click += new EventHandler(btnBoundaryConditions_West_Click);
            //
            // groupBox7
            //
            groupBox7.Controls.Add(label12);
            groupBox7.Controls.Add(cboBoundaryCondition);
            groupBox7.Controls.Add(btnOverrideSeries);
            groupBox7.Controls.Add(btnAppendSeries);
            groupBox7.Location = new Point(14, 14);
            groupBox7.Margin = new Padding(4, 3, 4, 3);
            groupBox7.Name = "groupBox7";
            groupBox7.Padding = new Padding(4, 3, 4, 3);
            groupBox7.Size = new Size(758, 54);
            groupBox7.TabIndex = 54;
            groupBox7.TabStop = false;
            groupBox7.Text = "Water Quality Point Source Loading";
            //
            // label12
            //
            label12.Location = new Point(12, 20);
            label12.Margin = new Padding(4, 0, 4, 0);
            label12.Name = "label12";
            label12.Size = new Size(83, 23);
            label12.TabIndex = 0;
            label12.Text = "Options:";
            label12.TextAlign = ContentAlignment.MiddleRight;
            //
            // cboBoundaryCondition
            //
            cboBoundaryCondition.DropDownStyle = ComboBoxStyle.DropDownList;
            cboBoundaryCondition.FormattingEnabled = true;
            cboBoundaryCondition.Location = new Point(98, 20);
            cboBoundaryCondition.Margin = new Padding(4, 3, 4, 3);
            cboBoundaryCondition.Name = "cboBoundaryCondition";
            cboBoundaryCondition.Size = new Size(391, 23);
            cboBoundaryCondition.TabIndex = 51;
            cboBoundaryCondition.SelectedIndexChanged += new EventHandler(cboBoundaryCondition_SelectedIndexChanged);
            //
            // btnOverrideSeries
            //
            btnOverrideSeries.Location = new Point(98, 51);
            btnOverrideSeries.Margin = new Padding(4, 3, 4, 3);
            btnOverrideSeries.Name = "btnOverrideSeries";
            btnOverrideSeries.Size = new Size(392, 27);
            btnOverrideSeries.TabIndex = 52;
            btnOverrideSeries.Text = "Import && Convert WQPSLC.INP (Override)";
            btnOverrideSeries.UseVisualStyleBackColor = true;
            btnOverrideSeries.Visible = false;
            btnOverrideSeries.Click += new EventHandler(btnBoundaryConditions_Import_Click);
            //
            // btnAppendSeries
            //
            btnAppendSeries.Location = new Point(98, 87);
            btnAppendSeries.Margin = new Padding(4, 3, 4, 3);
            btnAppendSeries.Name = "btnAppendSeries";
            btnAppendSeries.Size = new Size(392, 27);
            btnAppendSeries.TabIndex = 53;
            btnAppendSeries.Text = "Import && Convert WQPSLC.INP (Append)";
            btnAppendSeries.UseVisualStyleBackColor = true;
            btnAppendSeries.Click += new EventHandler(btnAppendSeries_Click);
            //
            // btnCancel
            //
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(684, 444);
            btnCancel.Margin = new Padding(4, 3, 4, 3);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(90, 29);
            btnCancel.TabIndex = 58;
            btnCancel.Text = "&Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new EventHandler(btnCancel_Click);
            //
            // btnOK
            //
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(574, 444);
            btnOK.Margin = new Padding(4, 3, 4, 3);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(90, 29);
            btnOK.TabIndex = 57;
            btnOK.Text = "&OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);
            //
            // groupBox14
            //
            groupBox14.Controls.Add(cbxZeroNegativeConcenstration);
            groupBox14.Controls.Add(chkOutputNegativeConc);
            groupBox14.Location = new Point(388, 174);
            groupBox14.Margin = new Padding(4, 3, 4, 3);
            groupBox14.Name = "groupBox14";
            groupBox14.Padding = new Padding(4, 3, 4, 3);
            groupBox14.Size = new Size(384, 95);
            groupBox14.TabIndex = 60;
            groupBox14.TabStop = false;
            groupBox14.Text = "Miscellaneous";
            //
            // cbxZeroNegativeConcenstration
            //
            cbxZeroNegativeConcenstration.AutoSize = true;
            cbxZeroNegativeConcenstration.Location = new Point(13, 55);
            cbxZeroNegativeConcenstration.Margin = new Padding(4, 3, 4, 3);
            cbxZeroNegativeConcenstration.Name = "cbxZeroNegativeConcenstration";
            cbxZeroNegativeConcenstration.Size = new Size(184, 19);
            cbxZeroNegativeConcenstration.TabIndex = 3;
            cbxZeroNegativeConcenstration.Text = "Zero Negative Concentrations";
            cbxZeroNegativeConcenstration.UseVisualStyleBackColor = true;
            //
            // chkOutputNegativeConc
            //
            chkOutputNegativeConc.AutoSize = true;
            chkOutputNegativeConc.Location = new Point(13, 26);
            chkOutputNegativeConc.Margin = new Padding(4, 3, 4, 3);
            chkOutputNegativeConc.Name = "chkOutputNegativeConc";
            chkOutputNegativeConc.Size = new Size(257, 19);
            chkOutputNegativeConc.TabIndex = 2;
            chkOutputNegativeConc.Text = "Output Negative Concentration Diagnostics";
            chkOutputNegativeConc.UseVisualStyleBackColor = true;
            //
            // groupBox18
            //
            groupBox18.Controls.Add(txtElevOffset);
            groupBox18.Controls.Add(label21);
            groupBox18.Controls.Add(label20);
            groupBox18.Controls.Add(label19);
            groupBox18.Controls.Add(cbxDOSelev);
            groupBox18.Controls.Add(cbxDOSfrom);
            groupBox18.Location = new Point(388, 314);
            groupBox18.Margin = new Padding(2);
            groupBox18.Name = "groupBox18";
            groupBox18.Padding = new Padding(2);
            groupBox18.Size = new Size(384, 121);
            groupBox18.TabIndex = 62;
            groupBox18.TabStop = false;
            groupBox18.Text = "DO Saturation Options";
            //
            // txtElevOffset
            //
            txtElevOffset.Location = new Point(204, 85);
            txtElevOffset.Margin = new Padding(4, 3, 4, 3);
            txtElevOffset.Name = "txtElevOffset";
            txtElevOffset.Size = new Size(67, 23);
            txtElevOffset.TabIndex = 8;
            //
            // label21
            //
            label21.Location = new Point(8, 85);
            label21.Margin = new Padding(4, 0, 4, 0);
            label21.Name = "label21";
            label21.Size = new Size(189, 23);
            label21.TabIndex = 7;
            label21.Text = "Elevation Offset (m):";
            label21.TextAlign = ContentAlignment.MiddleRight;
            //
            // label20
            //
            label20.Anchor = AnchorStyles.None;
            label20.Location = new Point(4, 54);
            label20.Margin = new Padding(4, 0, 4, 0);
            label20.Name = "label20";
            label20.Size = new Size(194, 23);
            label20.TabIndex = 2;
            label20.Text = "Elevation Adjusment Approach:";
            label20.TextAlign = ContentAlignment.MiddleRight;
            //
            // label19
            //
            label19.Anchor = AnchorStyles.Right;
            label19.Location = new Point(18, 22);
            label19.Margin = new Padding(4, 0, 4, 0);
            label19.Name = "label19";
            label19.Size = new Size(180, 23);
            label19.TabIndex = 2;
            label19.Text = "Saturation Formulation:";
            label19.TextAlign = ContentAlignment.MiddleRight;
            //
            // cbxDOSelev
            //
            cbxDOSelev.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxDOSelev.FormattingEnabled = true;
            cbxDOSelev.Items.AddRange(new object[] { "Not used", "Chapra et al. (1997)", "Zison et al. (1978)" });
            cbxDOSelev.Location = new Point(204, 54);
            cbxDOSelev.Margin = new Padding(4, 3, 4, 3);
            cbxDOSelev.Name = "cbxDOSelev";
            cbxDOSelev.Size = new Size(163, 23);
            cbxDOSelev.TabIndex = 3;
            //
            // cbxDOSfrom
            //
            cbxDOSfrom.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxDOSfrom.FormattingEnabled = true;
            cbxDOSfrom.Items.AddRange(new object[] { "Garcia and Gordon (1992)", "Chapra et al. (1997)", "Genet et al. (1974) " });
            cbxDOSfrom.Location = new Point(204, 22);
            cbxDOSfrom.Margin = new Padding(4, 3, 4, 3);
            cbxDOSfrom.Name = "cbxDOSfrom";
            cbxDOSfrom.Size = new Size(163, 23);
            cbxDOSfrom.TabIndex = 3;
            //
            // groupBox4
            //
            groupBox4.Controls.Add(txtReadAdj);
            groupBox4.Controls.Add(label18);
            groupBox4.Controls.Add(label9);
            groupBox4.Controls.Add(cbxReaerationOpt);
            groupBox4.Controls.Add(txtKRO);
            groupBox4.Controls.Add(label16);
            groupBox4.Location = new Point(14, 314);
            groupBox4.Margin = new Padding(4, 3, 4, 3);
            groupBox4.Name = "groupBox4";
            groupBox4.Padding = new Padding(4, 3, 4, 3);
            groupBox4.Size = new Size(355, 121);
            groupBox4.TabIndex = 61;
            groupBox4.TabStop = false;
            groupBox4.Text = "Reaeration Options";
            //
            // txtReadAdj
            //
            txtReadAdj.Location = new Point(271, 83);
            txtReadAdj.Margin = new Padding(4, 3, 4, 3);
            txtReadAdj.Name = "txtReadAdj";
            txtReadAdj.Size = new Size(67, 23);
            txtReadAdj.TabIndex = 6;
            //
            // label18
            //
            label18.Location = new Point(49, 83);
            label18.Margin = new Padding(4, 0, 4, 0);
            label18.Name = "label18";
            label18.Size = new Size(219, 23);
            label18.TabIndex = 5;
            label18.Text = "Reaeration Adjustment Factor:";
            label18.TextAlign = ContentAlignment.MiddleRight;
            //
            // label9
            //
            label9.Location = new Point(16, 21);
            label9.Margin = new Padding(4, 0, 4, 0);
            label9.Name = "label9";
            label9.Size = new Size(78, 23);
            label9.TabIndex = 0;
            label9.Text = "Option:";
            label9.TextAlign = ContentAlignment.MiddleRight;
            //
            // cbxReaerationOpt
            //
            cbxReaerationOpt.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxReaerationOpt.FormattingEnabled = true;
            cbxReaerationOpt.Items.AddRange(new object[] { "Constant(WQKRO)", "Constant + Wind Generated", "O'Connor-Dobbins (1958)", "Owens & Gibbs(1964)", "Owens & Gibbs(Modified)" });
            cbxReaerationOpt.Location = new Point(98, 22);
            cbxReaerationOpt.Margin = new Padding(4, 3, 4, 3);
            cbxReaerationOpt.Name = "cbxReaerationOpt";
            cbxReaerationOpt.Size = new Size(240, 23);
            cbxReaerationOpt.TabIndex = 1;
            //
            // txtKRO
            //
            txtKRO.Location = new Point(271, 53);
            txtKRO.Margin = new Padding(4, 3, 4, 3);
            txtKRO.Name = "txtKRO";
            txtKRO.Size = new Size(67, 23);
            txtKRO.TabIndex = 4;
            //
            // label16
            //
            label16.Location = new Point(49, 53);
            label16.Margin = new Padding(4, 0, 4, 0);
            label16.Name = "label16";
            label16.Size = new Size(219, 23);
            label16.TabIndex = 0;
            label16.Text = "Reaeration Constant:";
            label16.TextAlign = ContentAlignment.MiddleRight;
            //
            // btnInitWQParamFromFile
            //
            btnInitWQParamFromFile.Location = new Point(388, 276);
            btnInitWQParamFromFile.Margin = new Padding(4, 3, 4, 3);
            btnInitWQParamFromFile.Name = "btnInitWQParamFromFile";
            btnInitWQParamFromFile.Size = new Size(251, 27);
            btnInitWQParamFromFile.TabIndex = 63;
            btnInitWQParamFromFile.Text = "Initialize WQ Parameters from File";
            btnInitWQParamFromFile.UseVisualStyleBackColor = true;
            btnInitWQParamFromFile.Click += new EventHandler(btnInitWQParamFromFile_Click);
            //
            // groupBox9
            //
            groupBox9.Controls.Add(txtWQTimeSerieNumConc);
            groupBox9.Controls.Add(label22);
            groupBox9.Controls.Add(btnWQTimeSerieConc);
            groupBox9.Controls.Add(btnConvertConctoML);
            groupBox9.Controls.Add(btnConvertMLtoConc);
            groupBox9.Controls.Add(btnImportConcFile);
            groupBox9.Controls.Add(btnImportMLFile);
            groupBox9.Controls.Add(txtWQTimeSerieNumML);
            groupBox9.Controls.Add(label2);
            groupBox9.Controls.Add(btnWQTimeSerie);
            groupBox9.Location = new Point(14, 75);
            groupBox9.Margin = new Padding(4, 3, 4, 3);
            groupBox9.Name = "groupBox9";
            groupBox9.Padding = new Padding(4, 3, 4, 3);
            groupBox9.Size = new Size(760, 92);
            groupBox9.TabIndex = 64;
            groupBox9.TabStop = false;
            groupBox9.Text = "Time Series Data";
            //
            // txtWQTimeSerieNumConc
            //
            txtWQTimeSerieNumConc.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point);
            txtWQTimeSerieNumConc.Location = new Point(271, 57);
            txtWQTimeSerieNumConc.Margin = new Padding(4, 3, 4, 3);
            txtWQTimeSerieNumConc.Name = "txtWQTimeSerieNumConc";
            txtWQTimeSerieNumConc.ReadOnly = true;
            txtWQTimeSerieNumConc.Size = new Size(70, 23);
            txtWQTimeSerieNumConc.TabIndex = 53;
            //
            // label22
            //
            label22.Location = new Point(15, 57);
            label22.Margin = new Padding(4, 0, 4, 0);
            label22.Name = "label22";
            label22.Size = new Size(248, 23);
            label22.TabIndex = 59;
            label22.Text = "Water Quality Concentration:";
            label22.TextAlign = ContentAlignment.MiddleRight;
            //
            // btnWQTimeSerieConc
            //
            btnWQTimeSerieConc.Location = new Point(355, 55);
            btnWQTimeSerieConc.Margin = new Padding(4, 3, 4, 3);
            btnWQTimeSerieConc.Name = "btnWQTimeSerieConc";
            btnWQTimeSerieConc.Size = new Size(51, 27);
            btnWQTimeSerieConc.TabIndex = 54;
            btnWQTimeSerieConc.Text = "Edit";
            btnWQTimeSerieConc.UseVisualStyleBackColor = true;
            btnWQTimeSerieConc.Click += new EventHandler(btnWQTimeSerieConc_Click);
            //
            // btnConvertConctoML
            //
            btnConvertConctoML.Location = new Point(514, 55);
            btnConvertConctoML.Margin = new Padding(4, 3, 4, 3);
            btnConvertConctoML.Name = "btnConvertConctoML";
            btnConvertConctoML.Size = new Size(111, 27);
            btnConvertConctoML.TabIndex = 55;
            btnConvertConctoML.Text = "Convert";
            toolTip1.SetToolTip(btnConvertConctoML, "Convert Concentration to Mass Loading data series");
            btnConvertConctoML.UseVisualStyleBackColor = true;
            btnConvertConctoML.Click += new EventHandler(btnConvertConctoML_Click);
            //
            // btnConvertMLtoConc
            //
            btnConvertMLtoConc.Location = new Point(514, 22);
            btnConvertMLtoConc.Margin = new Padding(4, 3, 4, 3);
            btnConvertMLtoConc.Name = "btnConvertMLtoConc";
            btnConvertMLtoConc.Size = new Size(111, 27);
            btnConvertMLtoConc.TabIndex = 56;
            btnConvertMLtoConc.Text = "Convert";
            toolTip1.SetToolTip(btnConvertMLtoConc, "Convert Mass Loading to Concentration data series");
            btnConvertMLtoConc.UseVisualStyleBackColor = true;
            btnConvertMLtoConc.Click += new EventHandler(btnConvertMLtoConc_Click);
            //
            // btnImportConcFile
            //
            btnImportConcFile.Location = new Point(424, 55);
            btnImportConcFile.Margin = new Padding(4, 3, 4, 3);
            btnImportConcFile.Name = "btnImportConcFile";
            btnImportConcFile.Size = new Size(72, 27);
            btnImportConcFile.TabIndex = 57;
            btnImportConcFile.Text = "Import";
            btnImportConcFile.UseVisualStyleBackColor = true;
            btnImportConcFile.Click += new EventHandler(btnImportConcFile_Click);
            //
            // btnImportMLFile
            //
            btnImportMLFile.Location = new Point(424, 22);
            btnImportMLFile.Margin = new Padding(4, 3, 4, 3);
            btnImportMLFile.Name = "btnImportMLFile";
            btnImportMLFile.Size = new Size(72, 27);
            btnImportMLFile.TabIndex = 58;
            btnImportMLFile.Text = "Import";
            btnImportMLFile.UseVisualStyleBackColor = true;
            btnImportMLFile.Click += new EventHandler(btnImportMLFile_Click);
            //
            // txtWQTimeSerieNumML
            //
            txtWQTimeSerieNumML.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point);
            txtWQTimeSerieNumML.Location = new Point(271, 24);
            txtWQTimeSerieNumML.Margin = new Padding(4, 3, 4, 3);
            txtWQTimeSerieNumML.Name = "txtWQTimeSerieNumML";
            txtWQTimeSerieNumML.ReadOnly = true;
            txtWQTimeSerieNumML.Size = new Size(70, 23);
            txtWQTimeSerieNumML.TabIndex = 44;
            //
            // label2
            //
            label2.Location = new Point(20, 24);
            label2.Margin = new Padding(4, 0, 4, 0);
            label2.Name = "label2";
            label2.Size = new Size(244, 23);
            label2.TabIndex = 52;
            label2.Text = "Water Quality Mass Loading:";
            label2.TextAlign = ContentAlignment.MiddleRight;
            //
            // btnWQTimeSerie
            //
            btnWQTimeSerie.Location = new Point(355, 22);
            btnWQTimeSerie.Margin = new Padding(4, 3, 4, 3);
            btnWQTimeSerie.Name = "btnWQTimeSerie";
            btnWQTimeSerie.Size = new Size(51, 27);
            btnWQTimeSerie.TabIndex = 51;
            btnWQTimeSerie.Text = "Edit";
            btnWQTimeSerie.UseVisualStyleBackColor = true;
            btnWQTimeSerie.Click += new EventHandler(btnWQTimeSerieML_Click);
            //
            // frmWQOptions
            //
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(788, 483);
            Controls.Add(groupBox9);
            Controls.Add(btnInitWQParamFromFile);
            Controls.Add(groupBox18);
            Controls.Add(groupBox4);
            Controls.Add(groupBox14);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(groupBox8);
            Controls.Add(groupBox7);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Margin = new Padding(4, 3, 4, 3);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmWQOptions";
            Text = "General Options";
            groupBox8.ResumeLayout(false);
            groupBox7.ResumeLayout(false);
            groupBox14.ResumeLayout(false);
            groupBox14.PerformLayout();
            groupBox18.ResumeLayout(false);
            groupBox18.PerformLayout();
            groupBox4.ResumeLayout(false);
            groupBox4.PerformLayout();
            groupBox9.ResumeLayout(false);
            groupBox9.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

    }
}
