/*
 * Edits the eutrophication water-quality options of a model through working copies: SetControls
 * builds `wq`, `phyto` and `zooph` from the model's WQModule and fills the controls, so it must
 * run before any handler, because every handler dereferences those fields. The two-argument
 * constructor also snapshots the options through `data`, and Cancel restores that snapshot.
 * Deposition, series, import, conversion and file-initialisation handlers edit the working copy,
 * and some of them also write into `m_model` directly. OK runs ApplyChanges, which reads the
 * controls back, copies `wq` into the model, rebuilds point-source entries, fires the refresh
 * callback and flags files for saving.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using EEConfig = EVRALIX.EFDC.EE_Config;

using WQ = EVRALIX.EFDC.WaterQualityModule;
using WD = EVRALIX.EFDC.WQData;
using EEModel = EVRALIX.EFDC.Model;
using EVRALIX.Common.SystemHelpers;

using EVRALIX.Data.InputDataModels.WaterQuality;
using EVRALIX.Common.Enums;

using static System.Windows.Forms.AnchorStyles;
using static System.Windows.Forms.DialogResult;
using static System.Windows.Forms.ScrollBars;
using System.Collections.Generic;
using EVRALIX.Data.InputDataModels.Zooplankton;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.Data.InputDataModels;
using System.Linq;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.Data.InputDataModels.BoundaryConditions.PointSourceBoundary;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions.IO.WaterQuality;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.BoundaryConditions.WaterQuality;
using EVRALIX.EFDC.Modules;
using System.IO;
using System.Runtime.InteropServices.ComTypes;

namespace EVRALIX.EE
{
    public partial class frmWQOptions : Form
    {
        /// <summary>
        /// Filled by InititizeData; the deposition prompts index it at 9 + class index, so the
        /// water-quality classes start at entry nine.
        /// </summary>
        protected EVRALIX.EEParameter[] m_params;
        /// <summary>
        /// InititizeData sets this to 9 + nWQVars, which is 64 with the fixed 55 variables.
        /// </summary>
        protected int nWCParams = 0;
        protected int nWQVars = 0;

        protected bool isloading = false;
        /// <summary>
        /// Passed as the owner window to the boundary series editor in btnWQTimeSerieConc_Click.
        /// </summary>
        protected System.Windows.Forms.Form m_parent;

        /// <summary>
        /// The live model; the dialog reads from it and ApplyChanges writes back to it.
        /// </summary>
        protected EEModel m_model;
        /// <summary>
        /// Working copy of the model's WQModule, created once by SetControls and copied back by
        /// ApplyChanges and ApplyChangeNWQV.
        /// </summary>
        protected WQ wq;
        /// <summary>
        /// Working phytoplankton module; SetControls attaches it to wq.SubModules so both names
        /// refer to the same object.
        /// </summary>
        protected PhytoplanktonModule phyto = null;
        protected ZooplanktonModule zooph = null;

        EVRALIX.Common.IODiagnostic m_diag;
        /// <summary>
        /// Message prefix handed to the shellfish and zooplankton input readers when GetControls
        /// enables those submodules.
        /// </summary>
        private string m_msg = "Reading ";

        /// <summary>
        /// Callback supplied by the constructor and invoked by ApplyChanges once the model has been
        /// updated.
        /// </summary>
        private EventHandler OnRefreshData;

        /// <summary>
        /// Set to true by the series edit, import and convert handlers so the caller can tell that
        /// series changed.
        /// </summary>
        public bool refreshMainMenu = false;

        /// <summary>
        /// Holds the option snapshot taken by BackupWQOptions in the constructor; btnCancel_Click
        /// restores from it.
        /// </summary>
        WD data;


        /// <summary>
        /// Builds the controls only; without SetControls the working copies stay null.
        /// </summary>
        public frmWQOptions()
        {
            InitializeComponent();
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);

            this.Load += OnLoad;
        }



        void OnLoad(object sender, EventArgs e)
        {
            // Binds the shared diagnostic output to this form's status label and progress bar;
            // unsubscribing afterwards makes the binding happen only on the first Load.
            EVRALIX.Common.IODiagnostic.Instance.LinkToForm(this, statusStrip1, toolStripStatusLabel1, toolStripProgressBar1.ProgressBar,true);
            this.Load -= OnLoad;
        }



        /// <summary>
        /// The order of these steps matters: the controls are filled first, then the callback is
        /// stored, and then the backup is taken of the model's state as it was when the dialog
        /// opened.
        /// </summary>
        public frmWQOptions(EEModel model, EventHandler OnRefreshEventHandler) : this()
        {
            SetControls(model);
            OnRefreshData = OnRefreshEventHandler;
            data = new WD(model);
            data.BackupWQOptions();
        }

        /// <summary>
        /// Returns at once for a null model. The working copies are built only on the first call;
        /// later calls, such as the one after loading a file, only refresh the controls from the
        /// existing `wq`.
        /// </summary>
        public void SetControls(EEModel model)
        {

            if (model == null)
            {
                return;
            }

            this.m_model = model;

            // Because of this guard, a caller that wants fresh data must call wq.GetDataFrom
            // itself first, as btnInitWQParamFromFile_Click does.
            if (wq == null)
            {
                wq = new WQ(m_model);
                wq.GetDataFrom(this.m_model.WQModule);

                zooph = new ZooplanktonModule(m_model);
                zooph.GetDataFrom(this.m_model.WQModule.SubModules.Zoop);

                phyto = new PhytoplanktonModule(m_model);
                phyto.GetDataFrom(this.m_model.WQModule.SubModules.Phyto);

                // Attaching the copies here lets ApplyChangeNWQV compare wq.SubModules class
                // counts against the model's.
                wq.SubModules.Phyto = phyto;
                wq.SubModules.Zoop = zooph;
            }

            // Shellfish and Zooplankton
            this.chkShellfishFarm.Checked = this.m_model.SFLModule.FarmEnabled;
            // Both checkboxes show the live model state; GetControls compares them with it to
            // detect a newly enabled submodule.
            this.chkZooplankton.Checked = this.m_model.IsZooplanktonOn;

            InititizeData(true);

            // IWQNC maps onto two boxes: 0 leaves both clear, 1 ticks diagnostics only, and 2
            // ticks both. For example, IWQNC = 2 gives 2 > 0 and 2 > 1, so both are checked.
            cbxOutputRestartFile.Checked = wq.IWQRST == 1;
            cbxOutputNegativeConc.Checked = wq.IWQNC > 0;
            cbxZeroNegativeConcenstration.Checked = wq.IWQNC > 1;
            txtKRO.Text = wq.KRO.ToString();
            txtReadAdj.Text = wq.ReaAdj.ToString();
            // SelectedIndex throws for a value outside the item range (for example, 7 with five
            // reaeration items). The empty catch then leaves the previous selection in place.
            try
            {
                cbxReaerationOpt.SelectedIndex = wq.IWQKA;
            }   
            catch
            { }
            try
            {
                cbxDOSfrom.SelectedIndex = wq.IDOSFRM;
            }
            catch { }
            try
            {
                cbxDOSelev.SelectedIndex = wq.IDOSELE;
            }
            catch { }
            txtElevOffset.Text = wq.DOELEV.ToString();
        }

        private void InititizeData(Boolean isInit = false)
        {

            // Fixed count; nWCParams is derived from it.
            nWQVars = 55;
            nWCParams = (9 + nWQVars);

            // The first argument is the negation of wq.IsWQ102, so the parameter list follows the
            // working copy's flag.
            m_params = EVRALIX.EFDC.Parameter.WaterQuality.WqParamHelpers.GetParametersWQ(!wq.IsWQ102, false);

            // Only the initialising call rebuilds the two loading items; other calls keep the
            // existing list.
            if (isInit)
            {
                this.cboBoundaryCondition.Items.Clear();
                this.cboBoundaryCondition.Items.Add("Use CONSTANT Point Source Loads");
                this.cboBoundaryCondition.Items.Add("Use Time Variable Point Source MASS Loadings and CONCENTRATIONS");
            }

            txtWQTimeSerieNum.Text = wq.CWQSR.Count.ToString();

            // make sure the variable is in the proper range            
            if (wq.IWQPSL < 0 || wq.IWQPSL > 1)
            {
                wq.IWQPSL = 1;
            }

            // Setting SelectedIndex raises SelectedIndexChanged; the combo is not focused at this
            // point, so the handler only writes the value back to wq.IWQPSL.
            cboBoundaryCondition.SelectedIndex = wq.IWQPSL >= 1 ? 1 : 0;

        }

        /// <summary>
        /// Fills the shared GenOpts prompts and defaults from WQATM in a fixed order: WQ classes,
        /// then phytoplankton classes, then zooplankton classes. It shows frmOptionView, and on OK
        /// parses GenOpts.Def back into WQATM in the same order. For example, with 2 phytoplankton
        /// and 1 zooplankton class, the arrays are sized 19 + 2 + 1 = 22.
        /// </summary>
        private void btnBoundaryConditions_West_Click(object sender, EventArgs e)
        {

            int nOpts = 19;
            if (phyto.Classes != null)
            {
                nOpts = nOpts + phyto.Classes.Count;
            }

            nOpts += zooph.Classes.Count;

            EVRALIX.EE_General.GenOpts.Caption = "Constant Atmospheric Wet Deposition";
            EVRALIX.EE_General.GenOpts.nOpts = nOpts;
            EVRALIX.EE_General.GenOpts.Prompt = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.Def = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.DefToolTips = new string[EVRALIX.EE_General.GenOpts.nOpts];
            // Counts the entries written so far; the zooplankton loop uses it as its next index.
            var opts = 0;

            // build params and populate 
            for (int i = 0; i < wq.Classes.Count; i++)
            {
                // The offset of 9 skips the leading entries of m_params that are not WQ classes.
                EVRALIX.EE_General.GenOpts.Prompt[i] = m_params[9 + i].NameWithUnits();
                EVRALIX.EE_General.GenOpts.Def[i] = wq.WQATM[i].ToString();

                opts++;
            }
            if (phyto.Classes != null)
            {
                int j = wq.Classes.Count;
                for (int i = 0; i < phyto.Classes.Count; i++)
                {
                    PhytoplanktonClass p = phyto.Classes[i];
                    EVRALIX.EE_General.GenOpts.Prompt[i + j] = p.NameWithUnits();
                    EVRALIX.EE_General.GenOpts.Def[i + j] = wq.WQATM[i + j].ToString();

                    opts++;
                }
            }

            if (zooph != null)
            {
                for (int i = 0; i < zooph.Classes.Count; i++)
                {
                    ZooplanktonClass p = zooph.Classes[i];
                    EVRALIX.EE_General.GenOpts.Prompt[opts] = p.NameWithUnits();
                    EVRALIX.EE_General.GenOpts.Def[opts] = wq.WQATM[opts].ToString();

                    opts++;
                }
            }

            // The dialog gets no data directly here; the edited values are read back from
            // GenOpts.Def afterwards.
            EVRALIX.frmOptionView frm = new EVRALIX.frmOptionView(null, false);

            EVRALIX.Common.Utilities.SetControlCenter(this, frm);

            if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                int n = 0;

                for (int i = 0; i < wq.Classes.Count; i++)
                {
                    // float.TryParse writes 0 when the text does not parse, so an entry such as
                    // "abc" becomes 0 in WQATM.
                    float.TryParse(EVRALIX.EE_General.GenOpts.Def[n], out wq.WQATM[n]);
                    n++;                    
                }

                if (phyto.Classes != null)
                {
                    for (int i = 0; i < phyto.Classes.Count; i++)
                    {
                        float.TryParse(EVRALIX.EE_General.GenOpts.Def[n], out wq.WQATM[n]);
                        n++;
                    }
                }

                if (zooph != null)
                {
                    for (int i = 0; i < zooph.Classes.Count; i++)
                    {
                        float.TryParse(EVRALIX.EE_General.GenOpts.Def[n], out wq.WQATM[n]);
                        n++;
                    }
                }
            }

        }

        /// <summary>
        /// Works like the wet-deposition handler but edits XDSL. Its prompts are built from the
        /// parameter description plus a unit suffix instead of NameWithUnits.
        /// </summary>
        private void btnBoundaryConditions_Dry_Click(object sender, EventArgs e)
        {

            int nOpts = 19;
            if (phyto.Classes != null)
            {
                nOpts = nOpts + phyto.Classes.Count;
            }
            nOpts += zooph.Classes.Count;

            EVRALIX.EE_General.GenOpts.Caption = "Constant Atmospheric Dry Deposition";
            EVRALIX.EE_General.GenOpts.nOpts = nOpts;
            EVRALIX.EE_General.GenOpts.Prompt = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.Def = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.DefToolTips = new string[EVRALIX.EE_General.GenOpts.nOpts];

            // build params and populate 
            var opts = 0;
            for (int i = 0; i < this.wq.Classes.Count; i++)
            {
                // Incremented before the prompt is written; after the loop it still equals the
                // number of WQ classes, which is where the phytoplankton entries begin.
                opts++;

                // The bacteria class is labelled per MPN; every other class is labelled in grams.
                if (i == (int)WaterQualityVarsEnum.WQ_BST)
                {
                    EVRALIX.EE_General.GenOpts.Prompt[i] = m_params[9 + i].Desc + " (MPN/m²/day):";
                }
                else
                {
                    EVRALIX.EE_General.GenOpts.Prompt[i] = m_params[9 + i].Desc + " (g/m²/day):";
                }

                EVRALIX.EE_General.GenOpts.Def[i] = wq.XDSL[i].ToString();
            }

            if (phyto.Classes != null)
            {
                var j = wq.Classes.Count;
                for (int i = 0; i < phyto.Classes.Count; i++)
                {
                    PhytoplanktonClass p = phyto.Classes[i];

                    EVRALIX.EE_General.GenOpts.Prompt[i + j] = p.NameWithUnits();
                    EVRALIX.EE_General.GenOpts.Def[i + j] = wq.XDSL[i + j].ToString();

                    opts++;
                }
            }

            if (zooph != null)
            {
                for (int i = 0; i < zooph.Classes.Count; i++)
                {
                    ZooplanktonClass p = zooph.Classes[i];
                    EVRALIX.EE_General.GenOpts.Prompt[opts] = p.NameWithUnits();
                    EVRALIX.EE_General.GenOpts.Def[opts] = wq.XDSL[opts].ToString();

                    opts++;
                }
            }

            EVRALIX.frmOptionView frm = new EVRALIX.frmOptionView(null, false);

            EVRALIX.Common.Utilities.SetControlCenter(this, frm);

            if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                int n = 0;
                for (int i = 0; i < (this.wq.Classes.Count); i++)
                {
                    // An unparseable entry is stored as 0 here as well.
                    float.TryParse(EVRALIX.EE_General.GenOpts.Def[n], out wq.XDSL[n]);
                    n++;
                }

                if (this.phyto.Classes != null)
                {
                    for (int i = 0; i < phyto.Classes.Count; i++)
                    {
                        float.TryParse(EVRALIX.EE_General.GenOpts.Def[n], out wq.XDSL[n]);
                        n++;
                    }
                }

                if (zooph != null)
                {
                    for (int i = 0; i < zooph.Classes.Count; i++)
                    {
                        float.TryParse(EVRALIX.EE_General.GenOpts.Def[n], out wq.XDSL[n]);
                        n++;
                    }
                }
            }
        }

        /// <summary>
        /// Check and make sure algae's kinetics compuatation matches WQ  
        /// </summary>
        private void ApplyChangeNWQV()
        {
            // A change in any of the four values (variable count, IWQLVL, phytoplankton class
            // count or zooplankton class count) triggers the reassignment. If all four match, the
            // model is not touched.
            if (wq.NWQV != m_model.WQModule.NWQV
                || wq.IWQLVL != m_model.WQModule.IWQLVL
                || wq.SubModules.Phyto.Classes.Count != m_model.WQModule.SubModules.Phyto.Classes.Count
                || wq.SubModules.Zoop.Classes.Count != m_model.WQModule.SubModules.Zoop.Classes.Count)
            {
                // Cancel returns before anything is written to the model.
                if (DialogService.Show("You have made a change in the number of eutrophication water column variables. Attempting to reassign eutrophication boundary conditions and settings!  Continue?", "", MessageBoxButtons.OKCancel) == Cancel)
                {
                    return;
                }

                int nAlgae = 0;
                int nZoop = 0;

                if (phyto != null && phyto.Classes != null)
                {
                    phyto.Classes = phyto.Classes;
                    phyto.ResizeIcArrays();
                }

                if (zooph != null && zooph.Classes != null)
                {
                    zooph.Classes = zooph.Classes;
                    zooph.ResizeIcArrays();
                }

                // The submodules are pushed to the model before wq.Resize, so the model and wq
                // share the resized class objects.
                m_model.WQModule.SubModules.Phyto = phyto;
                m_model.WQModule.SubModules.Zoop = zooph;

                // The class counts passed to Resize fall back to 0 when a submodule is missing.
                nAlgae = (phyto != null)? phyto.Classes.Count : 0;
                nZoop = (zooph != null)? zooph.Classes.Count:0;

                wq.Resize(ResizeKind.UpdateWqv, wq.NWQV, nAlgae, nZoop);

                m_model.WQModule.GetDataFrom(wq);

                // IWQLVL is assigned explicitly after the bulk copy, so the model ends up with the
                // working value.
                m_model.WQModule.IWQLVL = wq.IWQLVL;
            }
        }

        /// <summary>
        /// Returns true at the first class whose active flag (or, for WQ classes, ISTRWQ) differs
        /// between the working copy and the model. The comparison runs only up to the shorter list,
        /// so added or removed classes are not reported.
        /// </summary>
        private bool CheckWQParamActiveStatus()
        {
            // Algae
            if (phyto.Classes != null)
            {
                for (int i = 0; i < phyto.Classes.Count && i < (m_model.WQModule.SubModules.Phyto.Classes.Count); i++)
                {
                    if (m_model.WQModule.SubModules.Phyto.Classes[i].IsActive != phyto.Classes[i].IsActive)
                    {
                        return true;
                    }
                }
            }

            // Eutrophcation
            if (wq.Classes != null)
            {
                for (int i = 0; i < wq.Classes.Count && i < m_model.WQModule.Classes.Count; i++)
                {
                    if (m_model.WQModule.Classes[i].ISTRWQ != wq.Classes[i].ISTRWQ)
                    {
                        return true;
                    }

                    if (m_model.WQModule.Classes[i].IsActive != wq.Classes[i].IsActive)
                    {
                        return true;
                    }
                }
            }

            // Zooplankton
            if (zooph != null && m_model.IsZooplanktonOn)
            {
                // Zooplankton are compared only while the model has zooplankton switched on.
                for (int i = 0; i < zooph.Classes.Count && i < m_model.WQModule.SubModules.Zoop.Classes.Count; i++)
                {
                    if (m_model.WQModule.SubModules.Zoop.Classes[i].IsActive != zooph.Classes[i].IsActive)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Asks for confirmation only when CheckWQParamActiveStatus finds a difference, and Cancel
        /// skips the copy. Otherwise it copies the flags pairwise over the shorter list, which
        /// changes nothing when they already match.
        /// </summary>
        private void UpdateWQParamStatus()
        {
            if (CheckWQParamActiveStatus())
            {
                if (DialogService.Show("You updated the Kinetics Computation Option!  Continue?", "", MessageBoxButtons.OKCancel) == Cancel)
                {
                    return;
                }
            }


            // build algae
            if (phyto.Classes != null)
            {
                for (int i = 0; i < phyto.Classes.Count && i < (m_model.WQModule.SubModules.Phyto.Classes.Count); i++)
                {
                    m_model.WQModule.SubModules.Phyto.Classes[i].IsActive = phyto.Classes[i].IsActive;
                }
            }

            // build eutro
            if (wq.Classes != null)
            {
                for (int i = 0; i < wq.Classes.Count && i < m_model.WQModule.Classes.Count; i++)
                {
                    m_model.WQModule.Classes[i].ISTRWQ = wq.Classes[i].ISTRWQ;
                    m_model.WQModule.Classes[i].IsActive = wq.Classes[i].IsActive;
                }
            }

            // build zooplankton
            if (zooph != null && m_model.IsZooplanktonOn)
            {
                for (int i = 0; i < zooph.Classes.Count && i < m_model.WQModule.SubModules.Zoop.Classes.Count; i++)
                {
                    m_model.WQModule.SubModules.Zoop.Classes[i].IsActive = zooph.Classes[i].IsActive;
                }
            }



        }

        /// <summary>
        /// Get Controls
        /// </summary>
        public void GetControls()
        {
            // For example, diagnostics checked with zeroing unchecked gives 1. Diagnostics
            // unchecked gives 0 even if the zeroing box is ticked.
            wq.IWQNC = (cbxOutputNegativeConc.Checked == true) ? (cbxZeroNegativeConcenstration.Checked == true ? 2 : 1) : 0;

            // Text that does not parse leaves 0 in KRO or ReaAdj.
            float.TryParse(txtKRO.Text, out wq.KRO);
            float.TryParse(txtReadAdj.Text, out wq.ReaAdj);

            // Each index is stored as is, so an empty selection stores -1.
            wq.IWQKA = cbxReaerationOpt.SelectedIndex;
            wq.IDOSFRM = cbxDOSfrom.SelectedIndex;
            wq.IDOSELE = cbxDOSelev.SelectedIndex;
            float.TryParse(txtElevOffset.Text, out wq.DOELEV);

            // Shellfish and Zooplankton
            if (chkShellfishFarm.Checked && !m_model.SFLModule.FarmEnabled)
            {
                // The shellfish input is read from the model's work path only when the farm goes
                // from off to on; the flag must be set first.
                m_model.SFLModule.FarmEnabled = true;
                m_model.SFLModule.ReadInputShellfish(m_model.WorkPath, m_msg, m_model);
            }

            // Assigned unconditionally, so unchecking the box switches the farm off without
            // reading anything.
            m_model.SFLModule.FarmEnabled = chkShellfishFarm.Checked;

            if (chkZooplankton.Checked && !m_model.IsZooplanktonOn)
            {
                m_model.WQModule.SubModules.Zoop.Enabled = true;
                // After reading zooplankton input into the model, zooph is refreshed from it so
                // the working copy holds the loaded classes.
                m_model.WQModule.ReadInputZooplankton(m_model.WorkPath, m_msg, m_model);
                zooph.GetDataFrom(m_model.WQModule.SubModules.Zoop);
            }

            m_model.WQModule.SubModules.Zoop.Enabled = chkZooplankton.Checked;
            zooph.Enabled = chkZooplankton.Checked;

        }



        private void btnOK_Click(object sender, EventArgs e)
        {
            // Changes are applied however OK is pressed (click, mnemonic); the form closes with OK
            // because btnOK.DialogResult is OK.
            if (m_model != null) ApplyChanges(sender);
        }

        /// <summary>
        /// Apply Changes made to the data
        /// </summary>
        /// <param name="sender"></param>
        private void ApplyChanges(object sender)
        {
            // GetControls runs first so that the copy into the model below includes the values
            // from the controls.
            if (m_model != null)
            {
                GetControls();
            }

            if (phyto != null && phyto.Classes != null)
            {
                phyto.ResizeIcArrays();

                // IWQSI is recomputed only while the silica class is active. It becomes 1 if any
                // phytoplankton class has silica_active_flag 1, and 0 otherwise.
                if (wq.Classes[(int)WaterQualityVarsEnum.WQ_HSI].IsActive)
                {
                    // have to do this before checking the phytoplankton, otherwise it will get clobbered //
                    m_model.WQModule.IWQSI = 0;
                    foreach (PhytoplanktonClass a in phyto.Classes)
                    {
                        if (a.silica_active_flag == 1)
                        {
                            m_model.WQModule.IWQSI = 1;
                        }
                    }
                }
            }

            if (zooph != null && zooph.Classes != null)
            {
                zooph.ResizeIcArrays();
            }

            // The submodules are attached before wq is copied into the model, so the model holds
            // the same resized class objects.
            m_model.WQModule.SubModules.Phyto = phyto;
            m_model.WQModule.SubModules.Zoop = zooph;

            wq.Resize(ResizeKind.UpdateIWQZones, wq.NWQV, wq.NSMZ, wq.NWQZ);

            m_model.WQModule.GetDataFrom(wq);

            // The series count is taken from the model after the copy, so it matches the list just
            // copied over.
            m_model.WQModule.ControlData.NumberOfTimeSeries = m_model.WQModule.CWQSR.Count;


            // Update point source
            foreach (var group in m_model.BoundaryConditionRepository.BcGroupPointSource)
            {
                // Adds one WQ_PointSource for every cell of every point-source group, carrying the
                // cell's column and row and its group's eutrophication series index.
                foreach (var pscell in group.Cells)
                {
                    WQ_PointSource p = new WQ_PointSource();

                    p.IPS = pscell.Options.column_idx;
                    p.JPS = pscell.Options.row_idx;

                    // Both ICSER8 and CSeries receive the same eutrophication series index.
                    p.ICSER8 = pscell.Group.Options.SeriesIndices[SeriesKey.Eutrophication];
                    p.CSeries = pscell.Group.Options.SeriesIndices[SeriesKey.Eutrophication];

                    int n = wq.NWQV;
                    // ConWQ is sized to the current number of WQ variables.
                    ArrayResize.Resize1D(ref p.ConWQ, n);
                    wq.psCells.Add(p);
                }
            }



            if (OnRefreshData != null)
                OnRefreshData(sender, null);

            m_model.IsSave3dwc = true;
            m_model.IsSaveEEWQPSL = true;
            m_model.IsSaveWQTSFile = true;

            // Setting DialogResult on a modal form closes it.
            DialogResult = DialogResult.OK;
        }

        private void cboBoundaryCondition_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Focus separates a user change from the programmatic assignment in InititizeData.
            // Re-selecting the current value also skips the conversion.
            if (cboBoundaryCondition.Focused && cboBoundaryCondition.SelectedIndex != wq.IWQPSL)    // means user changed it
            {
                m_seriesConverted = false;
                ConvertSeries();
                // A declined conversion keeps the loading option; constant loads use no series.
                if (!m_seriesConverted && cboBoundaryCondition.SelectedIndex != 0)
                {
                    // This revert raises the handler again; the index now equals wq.IWQPSL, so
                    // that pass goes straight to the write-back.
                    cboBoundaryCondition.SelectedIndex = wq.IWQPSL;
                    return;
                }
            }

            // Reached after an accepted change or any programmatic selection; the working copy
            // takes the combo index.
            wq.IWQPSL = cboBoundaryCondition.SelectedIndex;
            txtWQTimeSerieNum.Text = wq.CWQSR.Count.ToString();
        }
        /// <summary>
        /// Both index 0 and index 1 lead to SwithFromConnToMass; index 2 leads to
        /// SwithFromMassToConc.
        /// </summary>
        private void ConvertSeries()
        {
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
            }
        }

        /// <summary>
        /// Set to true by either switch method when the user answers Yes; the combo handler reads
        /// it to decide whether to keep the new selection.
        /// </summary>
        private bool m_seriesConverted;

        /// <summary>
        /// On Yes, it sets the model to concentration mode, points every variable's series count at
        /// CWQSR.Count, and gives each series one weight of 1 per grid layer. For example, with KC
        /// = 5 each series gets five weights of 1.0. On No, nothing changes.
        /// </summary>
        private void SwithFromMassToConc()
        {
            if (DialogService.Show("Currently the model is using MASS loadings for WQ.\nSwitch to Concentration?", EEConfig.ApplicationName(), MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                m_model.WQModule.IWQPSL = 2;   // Concentrations are used in the eutrophication water quality
                m_seriesConverted = true;
                m_model.WQModule.NPSTMSR = 0;
                for (int i = 0; i < wq.NWQV; i++)
                {
                    wq.NWQCSR[i] = wq.CWQSR.Count;
                }
                for (int k = 0; k < wq.CWQSR.Count; k++)
                {
                    ConcentrationDataSeries wqcsr = wq.CWQSR[k];
                    if (wqcsr != null)
                    {
                        wqcsr.ColCnt = m_model.Grid.KC;
                        wqcsr.IsWeighting = true;
                        // The weight array is replaced only when it is missing or shorter than the
                        // layer count; a longer array keeps its extra entries.
                        if (wqcsr.Weights == null || wqcsr.Weights.Length < wqcsr.ColCnt)
                            wqcsr.Weights = new double[wqcsr.ColCnt];

                        for (int kz = 0; kz < wqcsr.ColCnt; kz++)
                        {
                            wqcsr.Weights[kz] = 1;
                        }
                    }
                }

                // nTSOff is reset after the remap, so pending point-source series indices are
                // adjusted only once.
                if (wq.nTSOff > 0)
                {
                    //update the EEWQPSL from ConcentrationDataSeries to series
                    var bcGroup = m_model.BoundaryConditionRepository.BcGroupPointSource.Cast<BoundaryGroup<BcPtSrcCell>>().ToList();

                    m_model.BoundaryConditionRepository.UpdateICSER_WQPointSource(bcGroup, wq.psCells, wq.nTSOff);
                    wq.nTSOff = 0;
                }
                if (wq.isAppendSer)
                {
                    wq.isAppendSer = false;
                }

                DialogService.Show(string.Format("{0} WQ Concentration Based Series.", wq.CWQSR.Count), EEConfig.ApplicationName());
            }
        }
        /// <summary>
        /// On Yes, it sets the model to mass mode and marks every non-null PSLSR series as mass
        /// loading. It then remaps pending point-source indices in the same way as the
        /// concentration switch.
        /// </summary>
        private void SwithFromConnToMass()
        {
            if (DialogService.Show("Currently the model is using Concentration BC's for WQ.\nSwitch to MASS?", EEConfig.ApplicationName(), MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                m_model.WQModule.IWQPSL = 1;   // Load are used in the eutrophication water quality
                m_seriesConverted = true;
                for (int i = 0; i < wq.PSLSR.Count; i++)
                {
                    ConcentrationDataSeries wqpslr = wq.PSLSR[i];
                    if (wqpslr != null)
                    {
                        wqpslr.MassLoading = true;
                    }
                }

                if (wq.nTSOff > 0)
                {
                    //update the EEWQPSL from series to ConcentrationDataSeries
                    var bcGroup = m_model.BoundaryConditionRepository.BcGroupPointSource.Cast<BoundaryGroup<BcPtSrcCell>>().ToList();
                    m_model.BoundaryConditionRepository.UpdateICSER_WQPointSource(bcGroup, wq.psCells, wq.nTSOff);

                    wq.nTSOff = 0;
                }
                if (wq.isAppendSer)
                {
                    wq.isAppendSer = false;
                }

                DialogService.Show(string.Format("{0} WQ Mass Based Series.", wq.PSLSR.Count), EEConfig.ApplicationName());
            }
        }

        /// <summary>
        /// Restores the options captured by BackupWQOptions in the constructor; the form closes
        /// through btnCancel's Cancel DialogResult.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            data.RetoreWQOptions();
        }

        private void btnInitWQParamFromFile_Click(object sender, EventArgs e)
        {
            // Both locals are true, so the resize block below always runs after a file is loaded.
            var tempIsLoading = true;
            var tempApplyErase = tempIsLoading;
            if (DialogService.Show("Are you sure you want to overwrite existing WQ settings with new data?", EEConfig.ApplicationName(), MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                OpenFileDialog ofd;
                string fn = null;

                try
                {
                    ofd = new OpenFileDialog();
                    ofd.Title = "Load WQ3DWC.INP File. Select Source File:";
                    ofd.Filter = "3D Water Quality Control File (wq3dwc.*)|wq3dwc.inp;wq_3dwc.jnp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                    ofd.InitialDirectory = FolderSettings.GetWorkingFolder();
                    if (ofd.ShowDialog(this) == DialogResult.OK)
                    {
                        fn = ofd.FileName;
                        // Files with a .jnp extension go to the JSON reader; every other extension
                        // goes to the text reader with separate directory and file name.
                        if (Path.GetExtension(ofd.FileName).ToLower() == ".jnp")
                        {
                            InputWQ3DWC.ReadFromFileJSON(m_model, ofd.FileName, false);
                        }
                        else
                        {
                            InputWQ3DWC.ReadFromFile(m_model, Path.GetDirectoryName(ofd.FileName), Path.GetFileName(ofd.FileName), true);
                        }

                        m_model.WQModule.ControlData.IsActive = true;
                        // The working copies are refreshed from the model because SetControls does
                        // not rebuild them once they exist.
                        wq.GetDataFrom(m_model.WQModule);
                        phyto.GetDataFrom(m_model.WQModule.SubModules.Phyto);
                        zooph.GetDataFrom(m_model.WQModule.SubModules.Zoop);

                        // After loading, the zone, time-series and point-source counts are reset
                        // to a single zone with no series, and the restart and
                        // negative-concentration outputs are turned off.
                        wq.NWQPS = 0;
                        wq.NWQTS = 0;
                        wq.IWQTS = 0;
                        wq.NSMZ = 1;
                        wq.NWQZ = 1;
                        wq.IWQZONES = 1;
                        wq.IWQNC = 0;
                        wq.IWQRST = 0;
                        wq.NDMWQ = 1;

                        // jet plume
                        m_model.JsonInputData.boundary_conditions.jpbc.Groups.Clear();

                        // wq
                        m_model.WQModule.ControlData.NumberOfTimeSeries = 0;
                        wq.NPSTMSR = 0;
                        wq.IWQAGR = 0;
                        wq.IWQSTL = 0;

                        // Clears the per-variable series counts so that no variable refers to a
                        // series.
                        for (var n = 0; n < wq.NWQV; n++)
                        {
                            wq.NWQCSR[n] = 0;
                        }

                        m_model.WQModule.ControlData.NumberOfTimeSeries = 0;

                        if (tempApplyErase)
                        {
                            var phytoCount = 0;
                            var zoopCount = 0;

                            phytoCount = phyto != null ? phyto.Classes.Count : 0;
                            zoopCount = zooph != null ? zooph.Classes.Count : 0;

                            // Resizes the working arrays to the loaded variable and class counts;
                            // a missing submodule counts as 0 classes.
                            wq.Resize(ResizeKind.UpdateWqv, wq.NWQV, phytoCount, zoopCount);
                        }

                        // Refreshes the controls from the reloaded working copy.
                        SetControls(m_model);
                        FolderSettings.SetWorkingFolder(Path.GetDirectoryName(ofd.FileName));
                    }
                }
                catch (Exception ex)
                {
                    // Any failure is shown in an error dialog. Steps that completed before the
                    // failure stay applied to the model.
                    DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK , MessageBoxIcon.Error);
                }

            }
        }

        /// <summary>
        /// Pushes variable-count and active-flag changes into the model before opening the series
        /// editor. Afterwards it restores the model's IWQLVL and phytoplankton module from values
        /// captured before the edit.
        /// </summary>
        private void btnWQTimeSerieConc_Click(object sender, EventArgs e)
        {
            refreshMainMenu = true;
            int tempIWQLVL = m_model.WQModule.IWQLVL;

            ApplyChangeNWQV();

            UpdateWQParamStatus();

            // This local shadows the phyto field; it captures the model's phytoplankton module
            // after the two updates above, and that copy is put back on the model at the end.
            var phyto = new PhytoplanktonModule(m_model);
            phyto.GetDataFrom(m_model.WQModule.SubModules.Phyto);

            // The editor gets 1 when series already exist and 0 when the list is empty.
            if (wq.CWQSR.Count > 0)
            {
                EE_BoundaryDataEdit.EditBoundaryClassWQDataSeries(m_parent, m_model, ref wq.CWQSR, DataSeriesType.WqcSeries,1, out refreshMainMenu);
            }
            else
            {
                EE_BoundaryDataEdit.EditBoundaryClassWQDataSeries(m_parent, m_model, ref wq.CWQSR, DataSeriesType.WqcSeries, 0, out refreshMainMenu);
            }

            // DeepClone gives wq its own copy of the model's per-variable series counts instead of
            // sharing the array.
            wq.NWQCSR = (int[])m_model.WQModule.NWQCSR.DeepClone();
            txtWQTimeSerieNum.Text = wq.CWQSR.Count.ToString();

            m_model.WQModule.IWQLVL = tempIWQLVL;
            m_model.WQModule.SubModules.Phyto = phyto;

        }

        private void btnConvertMLtoConc_Click(object sender, EventArgs e)
        {
            if (DialogService.Show("Convert Mass Loading to Concentration data series.", EEConfig.ApplicationName(), MessageBoxButtons.OKCancel) == DialogResult.Cancel)
            {
                return;
            }

            Cursor.Current = Cursors.WaitCursor;
            LimitedLogger.Log("Calculating Concentrations from Mass Loading");

            List<ConcentrationDataSeries> newcwqsr = new List<ConcentrationDataSeries>();

            // Passing false requests the mass-to-concentration direction; CWQSR is replaced only
            // when the conversion reports success.
            if (WaterQualityData.ConvertWQMassLoadingsDataSeriesBC(m_model, wq, false, ref newcwqsr, wq.CWQSR))
            {
                wq.CWQSR = newcwqsr;
            }

            Cursor.Current = Cursors.Default;

            // The count is refreshed even when the conversion fails.
            txtWQTimeSerieNum.Text = this.wq.CWQSR.Count.ToString();

            this.refreshMainMenu = true;
        }

        private void btnImportConcFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "WQ Time Series Files (wqcsr*.inp)|wqcsr*.inp;cwqsr*.inp|WQ Point Source Loading File|wqpsl.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
            dlg.Title = "WQ Time Series Files";
            dlg.InitialDirectory = FolderSettings.ModelFolder;
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                // Yes appends to the existing series; No starts from an empty list.
                DialogResult tquery = DialogService.Show("Import WQ Time Seriesg from file. Append (Yes), Override (No)?", EEConfig.ApplicationName(), MessageBoxButtons.YesNo);

                Cursor.Current = Cursors.WaitCursor;

                if (tquery == DialogResult.No)
                {
                    this.wq.CWQSR = new List<ConcentrationDataSeries>();
                }

                var tDir = Path.GetDirectoryName(dlg.FileName);

                List<ConcentrationDataSeries> search = new List<ConcentrationDataSeries>();
                // The model's IsWQ102 flag is saved here and put back on the working copy after
                // the read, so the file-name check below steers only the read.
                var tempIsWQ102 = m_model.WQModule.IsWQ102;

                string fn = Path.GetFileName(dlg.FileName);
                // A series file name makes the reader load the whole set ("allfiles"). The WQ102
                // flag comes from the name's first five characters: "cwqsr01.inp" gives true and
                // "wqcsr01.inp" gives false.
                if (fn.ToLower().Contains("cwqsr") || fn.ToLower().Contains("wqcsr"))
                {
                    fn = @"allfiles";

                   wq.IsWQ102 = Path.GetFileNameWithoutExtension(dlg.FileName).ToUpper().Substring(0, 5) == "CWQSR";
                }

                // The reader returns a number; results of 10.3 or above also read phytoplankton
                // and zooplankton series, while lower results update the algae series from what
                // was read.
                if (new CwqsrFile(m_model).
                    ReadFromFile(search, DataSeriesType.WqcSeries, m_model.Grid.KC, wq.NWQV + 1, tDir, fn , true) >= 10.3)
                {
                    if (m_model.NALGAE > 0 && !wq.IsWQ102)
                    {
                        // Update phytoplankton
                        m_model.WQModule.SubModules.Phyto.ReadTimeSeries(m_model, search, tDir, fn, true);

                    }

                    if (m_model.IsZooplanktonOn)
                    {
                        // The zooplankton reader is given NWQV columns, where the concentration
                        // reader above was given NWQV + 1.
                        new ZoopSrFile(m_model).ReadFromFile(search, DataSeriesType.WqcSeries, m_model.Grid.KC, wq.NWQV, tDir, true);
                    }

                }
                else
                {
                    WaterQualityData.UpdateAlgaeDataSeries(m_model, search);
                }

                // In append mode the new series follow the old ones; in override mode they fill
                // the new empty list.
                this.wq.CWQSR.AddRange(search);
                wq.IsWQ102 = tempIsWQ102;

                txtWQTimeSerieNum.Text = this.wq.CWQSR.Count.ToString();

                Cursor.Current = Cursors.Default;

                this.refreshMainMenu = true;
            }
        }


        private void btnConvertConctoML_Click(object sender, EventArgs e)
        {
            // When PSLSR has no entries the prompt offers OK and Cancel; otherwise it offers Yes
            // and No. A null PSLSR makes the comparison false, so Yes and No are offered.
            var answer = DialogService.Show("Convert Concentration to Mass Loading data series", EEConfig.ApplicationName(), wq.PSLSR?.Count < 1 ? MessageBoxButtons.OKCancel : MessageBoxButtons.YesNo);
            if (answer == DialogResult.Cancel || answer == DialogResult.No)
            {
                return;
            }

            Cursor.Current = Cursors.WaitCursor;

            List<ConcentrationDataSeries> newcwqsr = new List<ConcentrationDataSeries>();

            // Passing true requests concentration-to-mass; on success the point-source indices are
            // remapped using nTSOff, which is not reset here, before CWQSR is replaced.
            if (WaterQualityData.ConvertWQMassLoadingsDataSeriesBC(m_model, wq, true, ref newcwqsr, wq.CWQSR))
            {
                var bcGroup = m_model.BoundaryConditionRepository.BcGroupPointSource.Cast<BoundaryGroup<BcPtSrcCell>>().ToList();

                m_model.BoundaryConditionRepository.UpdateICSER_WQPointSource(bcGroup, wq.psCells, wq.nTSOff);
                wq.CWQSR = newcwqsr;
            }

            // The count is refreshed whether or not the conversion succeeded.
            txtWQTimeSerieNum.Text = wq.CWQSR.Count.ToString();

            Cursor.Current = Cursors.Default;

            this.refreshMainMenu = true;
        }
    }
}
