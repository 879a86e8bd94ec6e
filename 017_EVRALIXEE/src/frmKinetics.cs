/*
 * Edits the eutrophication kinetics settings of a loaded model's water quality module: kinetics
 * level, kinetic update time step, kinetic zones, solar radiation source, light extinction and
 * fecal coliform constants. The model constructor first backs up the kinetics through WQData, and
 * SetControls copies module values into the controls. The sub-dialogs opened from the buttons
 * write straight into the module, so Cancel relies on RestoreKinetics to undo them. Each
 * sub-dialog fills the shared EE_General.GenOpts holder (caption, count, prompts, values), shows
 * frmOptionView, and on OK parses the edited Def strings back by the same index. OK validates the
 * form, pulls the controls back through GetControls, resizes dependent arrays and boundary data,
 * and raises the refresh callback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Modules;
using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EE
{
    public class frmKinetics : frmBase
    {
        /// <summary>
        /// Parameter descriptors loaded by InititizeData. The Params dialog takes its water-column
        /// prompts from entry 9 onward, so prompt kc comes from entry kc+9.
        /// </summary>
        protected EVRALIX.EEParameter[] m_params;

        /// <summary>
        /// Set only in InititizeData, to 9 plus nWQVars (9 + 55 = 64).
        /// </summary>
        protected int nWCParams = 0;
        protected int nWQVars = 0;
        /// <summary>
        /// Raised while btnKineticOption_Param_Click rebuilds the controls, so that
        /// cboKineticOption_SelectedValueChanged returns at once instead of recounting.
        /// </summary>
        protected bool isloading = false;
        protected EVRALIX.EFDC.Model m_model;
        /// <summary>
        /// wq, phyto and zooph are read from m_model in SetControls and refer to the model's own
        /// module objects, so every edit made through them lands in the model directly.
        /// </summary>
        protected WaterQualityModule wq;
        protected PhytoplanktonModule phyto;
        protected ZooplanktonModule zooph;
        /// <summary>
        /// Callback passed to the model constructor; it is invoked only after a successful OK has
        /// written everything back.
        /// </summary>
        private System.EventHandler OnRefreshData;
        /// <summary>
        /// Holds the kinetics backup taken in the model constructor; btnCancel_Click restores from
        /// it.
        /// </summary>
        private WQData data;

        #region --- Constructors ---

        /// <summary>
        /// Builds the controls only. Model fields and data stay unset, so SetControls must run
        /// before any handler that touches wq.
        /// </summary>
        public frmKinetics() 
        {
            InitializeComponent();
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);
        }

        /// <summary>
        /// The backup is taken after SetControls. The recount in
        /// cboKineticOption_SelectedValueChanged may already have rewritten ISTRWQ values to 0 or
        /// 1, so Cancel restores those normalized values.
        /// </summary>
        public frmKinetics(
            EVRALIX.EFDC.Model model, 
            System.EventHandler OnRefreshEventHandler) : this()
        {
            this.SetControls(model);
            this.OnRefreshData = OnRefreshEventHandler;
            data = new WQData(model);
            data.BackupKinetics();
        }

        #endregion

        #region -- Public Set Controls --

        /// <summary>
        /// A null model returns at once and leaves every field as it was. InititizeData(true) runs
        /// first because it fills cboKineticOption's items, which KineticSetControls then selects
        /// by index. The closing handler call syncs the zone buttons and the zone count text with
        /// the checkbox state just set.
        /// </summary>
        public void SetControls(EVRALIX.EFDC.Model model) {
            if (model == null) return;
            m_model = model;
            wq = m_model.WQModule;
            phyto = m_model.WQModule.SubModules.Phyto;
            zooph = m_model.WQModule.SubModules.Zoop;
            this.InititizeData(true);
            this.KineticSetControls();
            this.SolarSetControls();
            this.chkKineticZone_CheckedChanged(null, null);
        }

        /// <summary>
        /// Replaces the items InitializeComponent added with the same four entries, in the order of
        /// IWQSUN codes 0 to 3.
        /// </summary>
        private void SolarSetControls() {
            cboSource.Items.Clear();
            cboSource.Items.Add("Constant");
            cboSource.Items.Add("Read Daily Avg (SUNDAY.INP)");
            cboSource.Items.Add("Use Solar Rad. in ASER.INP");
            cboSource.Items.Add("Compute Daily Avg From ASER.INP");

            // ComboBox.SelectedIndex throws for an index outside -1 to 3, so such an IWQSUN is
            // swallowed and the current selection stays.
            try { cboSource.SelectedIndex = wq.IWQSUN; } catch {}

            // The daily average box is editable only for "Constant" (index 0), but it shows I0 for
            // every source.
            txtDailyAvg.Enabled = cboSource.SelectedIndex == 0;
            txtDailyAvg.Text = wq.I0.ToString();
            txtFracSR.Text = wq.PARadj.ToString();
        }

        /// <summary>
        /// Copies the kinetics level, time step, zone count and zone flag into the controls. Only
        /// an IWQZONES of 1 checks the zone box; any other value unchecks it.
        /// </summary>
        private void KineticSetControls()
        {
            var model = this.m_model.WQModule;

            // IWQLVL is used directly as an index into the five items that InititizeData adds, so
            // a value above 4 throws here.
            cboKineticOption.SelectedIndex = model.IWQLVL;
            btnKineticOption_Param.Enabled = cboKineticOption.SelectedIndex > 0;
            
            txtKineticOption_TimeStep.Text = model.WQKDPT.ToString();
            txtKineticNumZones.Text = model.NWQZ.ToString();
            this.chkKineticZone.Checked = model.IWQZONES == 1;

            // cboKineticOption has no event wired in InitializeComponent, so the "# Simulated"
            // count is refreshed by calling the handler directly.
            this.cboKineticOption_SelectedValueChanged(null, null);
        }

        #endregion
        #region -- Public Get Controls --

        /// <summary>
        /// Copies only the fields shown on this form back into wq. The sub-dialogs already wrote
        /// their own values when they closed with OK.
        /// </summary>
        public void GetControls()
        {
            this.SolarGetControls();
            this.KineticGetControls();
        }

        private void SolarGetControls()
        {
            this.wq.IWQSUN = cboSource.SelectedIndex;
            this.wq.I0 = txtDailyAvg.Text.ParseTo<float>(0);
            this.wq.PARadj = txtFracSR.Text.ParseTo<float>(0);
        }

        /// <summary>
        /// Zone data is touched only when the checkbox differs from IWQZONES. An unchanged state
        /// copies only the kinetics level and time step.
        /// </summary>
        private void KineticGetControls()
        {
            // Set Kinetic Zone Parameters
            if (this.wq.IWQZONES == 0 && this.chkKineticZone.Checked)
            {
                // Switching zones on fills every phyto class's per-zone arrays, for each of NWQZ
                // zones, with that class's single global values, so all zones start out identical.
                // Example: NWQZ 3 and max_growth_rate 2.5 give max_growth_zone[0..2] all 2.5.
                for (int n = 0; n < this.phyto.Classes.Count; n++)
                {
                    for (int zz = 0; zz < this.wq.NWQZ; zz++)
                    {
                        this.phyto.Classes[n].max_growth_zone[zz] = this.phyto.Classes[n].growth.max_growth_rate;
                        this.phyto.Classes[n].max_metabolism_zone[zz] = this.phyto.Classes[n].metabolism.reference_rate;
                        this.phyto.Classes[n].max_predation_zone[zz] = this.phyto.Classes[n].predation.predation_rate;
                        this.phyto.Classes[n].optimal_depth_zone[zz] = this.phyto.Classes[n].growth.optimal_depth;
                        this.phyto.Classes[n].settling_zone[zz] = this.phyto.Classes[n].settling_velocity;
                        this.phyto.Classes[n].initial_biomass_zone[zz] = this.phyto.Classes[n].InitialConditions.IcConstant;
                        this.phyto.Classes[n].minimum_biomass_zone[zz] = this.phyto.Classes[n].growth.minimum_biomass;
                        this.phyto.Classes[n].KDCalgm_zone[zz] = this.phyto.Classes[n].growth.minimum_biomass;
                        this.phyto.Classes[n].KHRa_zone[zz] = this.phyto.Classes[n].metabolism.half_sat_DOC_excretion;
                        this.phyto.Classes[n].burial_rate_zone[zz] = this.phyto.Classes[n].burial_rate;
                        this.phyto.Classes[n].plant_density_zone[zz] = this.phyto.Classes[n].growth.plant_density_half_saturation_factor;
                        // Rows 0 to 6 of velocity_limitation_zone hold, per zone, the
                        // half-saturation velocity, the minimum velocity, then parameters a
                        // through e.
                        this.phyto.Classes[n].velocity_limitation_zone[0, zz] = this.phyto.Classes[n].vel_lim.half_saturation_velocity;
                        this.phyto.Classes[n].velocity_limitation_zone[1, zz] = this.phyto.Classes[n].vel_lim.mininum_velocity;
                        this.phyto.Classes[n].velocity_limitation_zone[2, zz] = this.phyto.Classes[n].vel_lim.lf_param_a;
                        this.phyto.Classes[n].velocity_limitation_zone[3, zz] = this.phyto.Classes[n].vel_lim.lf_param_b;
                        this.phyto.Classes[n].velocity_limitation_zone[4, zz] = this.phyto.Classes[n].vel_lim.lf_param_c;
                        this.phyto.Classes[n].velocity_limitation_zone[5, zz] = this.phyto.Classes[n].vel_lim.lf_param_d;
                        this.phyto.Classes[n].velocity_limitation_zone[6, zz] = this.phyto.Classes[n].vel_lim.lf_param_e;
                    }
                }
                // Set after the copy, so a later OK with the box still checked keeps any per-zone
                // values edited since.
                this.wq.IWQZONES = 1;
            }
            else if (this.wq.IWQZONES == 1 && !this.chkKineticZone.Checked)
            {
                // Switching off leaves the per-zone arrays as they are here and only collapses the
                // count to a single zone.
                this.wq.IWQZONES = 0;
                this.wq.NWQZ = 1;
            }

            this.wq.IWQLVL = this.cboKineticOption.SelectedIndex;
            this.wq.WQKDPT = this.txtKineticOption_TimeStep.Text.ParseTo<float>(0);
        }

        #endregion

        #region -- Click Functions  --

        /// <summary>
        /// Builds one option list: water-column constituents, then phytoplankton classes, then
        /// zooplankton classes. With 19 constituents, 3 phyto and 2 zoop classes, nOpts is 24,
        /// phyto sits at 19 to 21 and zoop at 22 to 23.
        /// </summary>
        private void btnKineticOption_Param_Click(object sender, EventArgs e)
        {
            int optDex = 0;
            int SDLTdex = 0;

            // Nineteen slots are reserved for constituents. When wq has fewer classes, the
            // remaining reserved slots stay null.
            int numberOfWaterColumnParams = 19;
            EE_General.GenOpts.Caption = string.Format("Kinetics Computation Option");
            EE_General.GenOpts.nOpts = numberOfWaterColumnParams + phyto.Classes.Count + zooph.Classes.Count;
            EE_General.GenOpts.Prompt = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.Def = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.DefToolTips = new string[EE_General.GenOpts.nOpts];

            for (int kc = 0; kc < numberOfWaterColumnParams; kc++)
            {
                if (kc < this.wq.Classes.Count) 
                {
                    EE_General.GenOpts.Prompt[kc] = m_params[kc+9].Desc;
                    EE_General.GenOpts.Def[kc] = this.wq.Classes[kc].ISTRWQ.ToString();
                    optDex++;
                }
            }

            if (this.phyto.Classes != null)
            {
                // Phyto entries start right after the constituent count, not after the 19 reserved
                // slots.
                SDLTdex = this.wq.Classes.Count;
                for (int kc = 0; kc < this.phyto.Classes.Count; kc++)
                {
                    EE_General.GenOpts.Prompt[kc + SDLTdex] = this.phyto.Classes[kc].Name;
                    EE_General.GenOpts.Def[kc + SDLTdex] = (this.phyto.Classes[kc].IsActive ? "1" : "0");
                    optDex++;
                }
            }

            // Zoop entries continue from optDex, the running count of entries filled so far.
            if (zooph != null)
            {
                for (int kc = 0; kc < this.zooph.Classes.Count; kc++)
                {
                    EE_General.GenOpts.Prompt[optDex] = this.zooph.Classes[kc].Name;
                    EE_General.GenOpts.Def[optDex] = (this.zooph.Classes[kc].IsActive ? "1" : "0");
                    optDex++;
                }
            }

            EVRALIX.frmOptionView form = new EVRALIX.frmOptionView(null, false);
            Utilities.SetControlCenter(this, form);
            DialogResult res = form.ShowDialog(this);

            // The read-back below walks the same positions in the same order; SDLTdex is the
            // running position.
            if (res == DialogResult.OK)
            {
                SDLTdex = 0;
                // Water Quality State Variables/Constituents
                for (int z=0; z < this.wq.Classes.Count; z++)
                {
                    this.wq.Classes[z].ISTRWQ = EE_General.GenOpts.Def[z].ParseTo<int>(0);
                    // Only 0 and 1 are kept. An entry of 2 or -1 becomes 1, so out-of-range input
                    // switches the constituent on.
                    if ((this.wq.Classes[z].ISTRWQ < 0) || (this.wq.Classes[z].ISTRWQ > 1)) this.wq.Classes[z].ISTRWQ = 1;
                    SDLTdex++;
                }

                for (int z=0; z < this.phyto.Classes.Count; z++)
                {
                    // Only an entry of exactly 1 activates the class; "2" leaves it inactive.
                    optDex = EE_General.GenOpts.Def[SDLTdex].ParseTo<int>(0);
                    this.phyto.Classes[z].IsActive = (optDex == 1);
                    SDLTdex++;
                }

                if (this.zooph != null)
                {
                    // If no zooplankton class is left active, the Zoop submodule is disabled.
                    // Nothing in this method enables it again.
                    bool hasActiveClass = false;
                    for (int zpz=0; zpz<this.zooph.Classes.Count; zpz++)
                    {
                        optDex = EE_General.GenOpts.Def[SDLTdex].ParseTo<int>(0);
                        this.zooph.Classes[zpz].IsActive = (optDex == 1);
                        if (this.zooph.Classes[zpz].IsActive) hasActiveClass = true;
                        SDLTdex++;
                    }
                    if (!hasActiveClass) this.m_model.WQModule.SubModules.Zoop.Enabled = false;
                }

                // Entry 22 is read as the DO reaeration option only for WQ102 and only when the
                // list has more than 22 entries.
                if (wq.IsWQ102 && EE_General.GenOpts.nOpts > 22)
                {
                    // Dissolved Oxygen (DO) Reaeration Options
                    optDex = EE_General.GenOpts.Def[22].ParseTo<int>(0);
                    // WQALGMP is resized only when the option changes: a nonzero option gives it
                    // one column per grid cell (LC), and zero empties it.
                    if (optDex != wq.IDNOTRVA)
                    {
                        if (optDex > 0) ResizeWQArray(this.m_model.Grid.LC);
                        else ResizeWQArray(0);
                    }
                    this.wq.IDNOTRVA = optDex;     // Kinetics Option for O2 Reaeration
                    // Inside this branch IsWQ102 is true, so any nonzero option is stored as NWQV
                    // + 1; with NWQV 22 it becomes 23.
                    if (this.wq.IDNOTRVA != 0) this.wq.IDNOTRVA = wq.IsWQ102 ? this.wq.NWQV + 1 : this.wq.NWQV;
                }

                // Recounts the simulated variables with the new active flags before the controls
                // are reloaded.
                this.cboKineticOption_SelectedValueChanged(sender, e);
                
                // KineticSetControls ends by calling cboKineticOption_SelectedValueChanged. The
                // flag makes that inner call return, since the count was just refreshed above.
                this.isloading = true;
                this.InititizeData();
                this.KineticSetControls();
                this.isloading = false;
            }
        }

        #endregion
        #region -- General ---

        /// <summary>
        /// Loads the parameter descriptors, refreshes the zone count text and reselects the
        /// kinetics level. The combo items are built only when isInit is true, so later calls keep
        /// the existing list.
        /// </summary>
        private void InititizeData(bool isInit = false)
        {
            this.nWQVars = 55;
            this.nWCParams = 9 + this.nWQVars;
            // The first argument is the negation of IsWQ102, so the descriptor set follows the
            // module's WQ102 mode.
            this.m_params = EVRALIX.EFDC.Parameter.WaterQuality.WqParamHelpers.GetParametersWQ(!this.wq.IsWQ102, false);
            this.txtKineticNumZones.Text = this.wq.NWQZ.ToString();

            if (isInit)
            {
                this.cboKineticOption.Items.Clear();
                this.cboKineticOption.Items.Add("Module 0 (Only DOP,NHX,DO)");
                this.cboKineticOption.Items.Add("Module 1 (Standard)");
                this.cboKineticOption.Items.Add("Module 2");
                this.cboKineticOption.Items.Add("Module 3 (GVC)");
                this.cboKineticOption.Items.Add("Module 4");
            }
            this.cboKineticOption.SelectedIndex = this.wq.IWQLVL;
        }

        /// <summary>
        /// Resizes WQALGMP to 9 rows by size columns. ArrayResize.GetKB and CalcKB bracket the
        /// resize, tagged with the array name.
        /// </summary>
        private void ResizeWQArray(int size)
        {
            string Name = "WQALGMP";
            double t0 = ArrayResize.GetKB();
            ArrayResize.Resize2D<float>(ref this.wq.WQALGMP, 9, size);
            ArrayResize.CalcKB(t0, Name);
        }

        #endregion

        #region -- Zones Function --

        /// <summary>
        /// Opens the kinetic zone editor, passing the first phyto class or null when there is none.
        /// After OK, each submodule is resized to the zone count the editor left in wq.NWQZ.
        /// </summary>
        private void btnKineticZoneModify_Click(object sender, EventArgs e)
        {
            var phyto_0 = phyto != null && phyto.Classes != null && phyto.Classes.Count > 0 ? phyto.Classes[0] : null;
            var form = new frmWQZones(wq, phyto, phyto_0, WQZones.Kinetic);
            Utilities.SetControlCenter(this, form);
            if (form.ShowDialog(this) != DialogResult.OK) return;

            this.txtKineticNumZones.Text = this.wq.NWQZ.ToString();

            if (phyto != null) phyto.Resize(this.wq.NWQZ);
            if (zooph != null) zooph.Resize(Common.Enums.ResizeKind.NWQZ, this.wq.NWQZ);
            // wq is resized with the NWQZM kind and its m_NWQZ field, while phyto and zooph take
            // NWQZ.
            if (wq != null) wq.Resize(Common.Enums.ResizeKind.NWQZM, this.wq.m_NWQZ);
        }

        /// <summary>
        /// Level 0 always shows 3 simulated variables and disables Params. Other levels normalize
        /// ISTRWQ and count active variables.
        /// </summary>
        private void cboKineticOption_SelectedValueChanged(object sender, EventArgs e)
        {
            if (this.isloading) return;
            if (this.cboKineticOption.SelectedIndex == 0)
            {
                this.btnKineticOption_Param.Enabled = false;
                this.txtKineticOption_Simulate.Text = "3";
            }
            else
            {
                this.btnKineticOption_Param.Enabled = true;
                // Example: ISTRWQ values 1, 0, 2 become 1, 0, 1 and count 2. Two active of three
                // phyto classes make 4, and two zoop classes make 6.
                int activeCount = 0;
                for (int i = 0; i < wq.Classes.Count; i++)
                {
                    if (wq.Classes != null)
                    {
                        if (wq.Classes[i].ISTRWQ > 0)
                        {
                            activeCount++;
                            wq.Classes[i].ISTRWQ = 1;
                        }
                        else wq.Classes[i].ISTRWQ = 0;
                    }
                }
                if (phyto.Classes != null) foreach (var phytoClass in phyto.Classes) activeCount += phytoClass.IsActive ? 1 : 0;
                // Every zooplankton class counts, whether or not IsActive is set.
                if (zooph != null) activeCount += zooph.Classes.Count;
                this.txtKineticOption_Simulate.Text = activeCount.ToString();
            }
        }

        /// <summary>
        /// Opens the zone map editor over the model grid. Its dialog result is not checked here.
        /// </summary>
        private void btnDefineZone_Click(object sender, EventArgs e)
        {
            var form = new frmWQZone(m_model.Grid, wq, WQZoneType.WQZone);
            Utilities.SetControlCenter(this, form);
            form.ShowDialog(this);
        }

        #endregion
        #region -- Misc. Reaeration/Dependant Time Steps --

        private void btnLightExtinctionOpt_Click(object sender, EventArgs e)
        {
            // Light Extinction Options
            bool HasAtmoshpere = (m_model.AtmModule != null) && (m_model.TempModule.ControlData.SolarRadiation.Option == 3);
            // The background extinction entry is offered only when an atmosphere module exists and
            // the temperature module's solar radiation option is 3. Without it, every other entry
            // moves down one index.
            if (HasAtmoshpere)
            {
                EE_General.GenOpts.Caption = "Light Extinction Options";
                EE_General.GenOpts.nOpts = 6;
                EE_General.GenOpts.Prompt = new string[EE_General.GenOpts.nOpts];
                EE_General.GenOpts.Def = new string[EE_General.GenOpts.nOpts];
                EE_General.GenOpts.DefToolTips = new string[EE_General.GenOpts.nOpts];
                EE_General.GenOpts.Prompt[0] = "Background Light Extinction Coefficient (1/m):";
                EE_General.GenOpts.Prompt[1] = "Light Extinction due to TSS (1/m per mg/L):";
                EE_General.GenOpts.Prompt[2] = "Light Extinction due to Chlorophyll (1/m per mg/L) (use Riley's eq. if < 0):";
                EE_General.GenOpts.Prompt[3] = "Chlorophyll Light Extinction Exponent (ignored if using Riley's eq.):";
                EE_General.GenOpts.Prompt[4] = "Light Extinction due to POC (POM) (1/m per mg/L):";
                EE_General.GenOpts.Prompt[5] = "Light Extinction due to DOC (DOM) (1/m per mg/L):";

                // Background extinction lives in the temperature module and TSS extinction in the
                // sediment module; the rest belong to wq.
                EE_General.GenOpts.Def[0] = m_model.TempModule.ControlData.SolarRadiation.ExtinctionFast.ToString();
                EE_General.GenOpts.Def[1] = m_model.SedimentModule.ControlData.KeTss.ToString();
                EE_General.GenOpts.Def[2] = wq.KeChl.ToString();
                EE_General.GenOpts.Def[3] = wq.KeChle.ToString();
                EE_General.GenOpts.Def[4] = wq.KePOC.ToString();
                EE_General.GenOpts.Def[5] = wq.KeDOC.ToString();
            }
            else
            {
                EE_General.GenOpts.Caption = "Light Extinction Options";
                EE_General.GenOpts.nOpts = 5;
                EE_General.GenOpts.Prompt = new string[EE_General.GenOpts.nOpts];
                EE_General.GenOpts.Def = new string[EE_General.GenOpts.nOpts];
                EE_General.GenOpts.DefToolTips = new string[EE_General.GenOpts.nOpts];
                EE_General.GenOpts.Prompt[0] = "Light Extinction due to TSS (1/m per mg/L):";
                EE_General.GenOpts.Prompt[1] = "Light Extinction due to Chlorophyll (1/m per mg/L) (use Riley's eq. if < 0):";
                EE_General.GenOpts.Prompt[2] = "Chlorophyll Light Extinction Exponent (ignored if using Riley's eq.):";
                EE_General.GenOpts.Prompt[3] = "Light Extinction due to POC (POM) (1/m per mg/L):";
                EE_General.GenOpts.Prompt[4] = "Light Extinction due to DOC (DOM) (1/m per mg/L):";

                EE_General.GenOpts.Def[0] = m_model.SedimentModule.ControlData.KeTss.ToString();
                EE_General.GenOpts.Def[1] = wq.KeChl.ToString();
                EE_General.GenOpts.Def[2] = wq.KeChle.ToString();
                EE_General.GenOpts.Def[3] = wq.KePOC.ToString();
                EE_General.GenOpts.Def[4] = wq.KeDOC.ToString();
            }

            EVRALIX.frmOptionView form = new EVRALIX.frmOptionView(null, false);
            Utilities.SetControlCenter(this, form);
            DialogResult res = form.ShowDialog(this);

            if (res == DialogResult.OK)
            {
                if (HasAtmoshpere)
                {
                    float extinction;
                    // ExtinctionFast changes only when its text parses. The other fields always
                    // take the ParseTo result.
                    if (float.TryParse(EE_General.GenOpts.Def[0], out extinction))
                        m_model.TempModule.ControlData.SolarRadiation.ExtinctionFast = extinction;
                    m_model.SedimentModule.ControlData.KeTss = EE_General.GenOpts.Def[1].ParseTo<float>(0);
                    wq.KeChl = EE_General.GenOpts.Def[2].ParseTo<float>(0);
                    wq.KeChle = EE_General.GenOpts.Def[3].ParseTo<float>(0);
                    wq.KePOC = EE_General.GenOpts.Def[4].ParseTo<float>(0);
                    wq.KeDOC = EE_General.GenOpts.Def[5].ParseTo<float>(0);
                }
                else
                {
                    // Same fields as above, one index lower because the background entry is
                    // absent.
                    m_model.SedimentModule.ControlData.KeTss = EE_General.GenOpts.Def[0].ParseTo<float>(0);
                    wq.KeChl = EE_General.GenOpts.Def[1].ParseTo<float>(0);
                    wq.KeChle = EE_General.GenOpts.Def[2].ParseTo<float>(0);
                    wq.KePOC = EE_General.GenOpts.Def[3].ParseTo<float>(0);
                    wq.KeDOC = EE_General.GenOpts.Def[4].ParseTo<float>(0);
                }
            }
        }

        /// <summary>
        /// Edits the coliform decay rate and temperature constant through the shared option dialog.
        /// </summary>
        private void btnFecalColiformDecay_Click(object sender, EventArgs e)
        {
            // Fecal Coliform Parameters
            EE_General.GenOpts.Caption = "Fecal Coliform Parameters";
            EE_General.GenOpts.nOpts = 2;
            EE_General.GenOpts.Prompt = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.Def = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.DefToolTips = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.Prompt[0] = "Fecal Coliform bacteria decay Rate (1/day):";
            EE_General.GenOpts.Prompt[1] = "Fecal Coliform temperature effect constant:";
            EE_General.GenOpts.Def[0] = wq.KFCB.ToString();
            EE_General.GenOpts.Def[1] = wq.TFCB.ToString();

            EVRALIX.frmOptionView form = new EVRALIX.frmOptionView(null, false);
            DialogResult res = form.ShowDialog(this);

            if (res == DialogResult.OK)
            {
                // float.TryParse writes its out argument even on failure, so unparsable text such
                // as "abc" stores 0 in the field.
                float.TryParse(EE_General.GenOpts.Def[0], out wq.KFCB);
                float.TryParse(EE_General.GenOpts.Def[1], out wq.TFCB);
            }
        }

        #endregion
        #region -- OK Validation and Pass Through Dialog ---------------------------------------------

        /// <summary>
        /// Blank fields pass. Each error is set or cleared on every call, and when both fields
        /// fail, focus ends on the zone count because it is checked last.
        /// </summary>
        private bool ValidateKinetics()
        {
            bool bRes = true; // result of validation
            double structValue = 0;
            int structValue2 = 0;

            // Example: "0.5" passes, while "abc" marks the time step box and fails validation.
            if (this.txtKineticOption_TimeStep.Text.Trim() != "" && !double.TryParse(this.txtKineticOption_TimeStep.Text, out structValue))
            {
                this.errorProviderWQ.SetError(this.txtKineticOption_TimeStep, "Kinetic Update Time Step is invalid.");
                this.txtKineticOption_TimeStep.Focus();
                bRes = false;
            }
            else this.errorProviderWQ.SetError(this.txtKineticOption_TimeStep, "");

            if (this.txtKineticNumZones.Text.Trim() != "" && !int.TryParse(this.txtKineticNumZones.Text, out structValue2))
            {
                this.errorProviderWQ.SetError(this.txtKineticNumZones, "Number of Kinetic Zones is invalid.");
                this.txtKineticNumZones.Focus();
                bRes = false;
            }
            else this.errorProviderWQ.SetError(this.txtKineticNumZones, "");

            return bRes;
        }

        /// <summary>
        /// btnOK has DialogResult None, so the form closes only through the assignment at the end
        /// of this method.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Nothing is saved unless validation passes, however OK is pressed (click, mnemonic).
            if (this.ValidateKinetics())
            {
                if (this.m_model != null)
                {
                    GetControls();
                }

                if ((phyto != null) && (this.phyto.Classes != null))
                {
                    // Called after GetControls, so the initial-condition arrays are resized with
                    // the zone settings already applied.
                    this.phyto.ResizeIcArrays();

                    // Diatoms = Si state variable, 14th index, question silica active status
                    if (this.wq.Classes[13].IsActive)
                    {
                        // IWQSI is recomputed only when class 13 is active: it becomes 1 if any
                        // phyto class has silica_active_flag 1, otherwise 0. When class 13 is
                        // inactive, IWQSI keeps its value.
                        this.m_model.WQModule.IWQSI = 0;
                        foreach (var phytoClass in phyto.Classes)
                        {
                            if (phytoClass.silica_active_flag == 1) m_model.WQModule.IWQSI = 1;
                        }
                    }
                }

                if ((zooph != null) && (this.zooph.Classes != null))
                {
                    this.zooph.ResizeIcArrays();
                }

                m_model.WQModule.SubModules.Phyto = phyto;
                m_model.WQModule.SubModules.Zoop = zooph;

                // Brings the wq arrays to the current NWQV, NSMZ and NWQZ after the edits above.
                this.wq.Resize(Common.Enums.ResizeKind.NWQVSMZWQZ, this.wq.NWQV, this.wq.NSMZ, this.wq.NWQZ);
                this.m_model.WQModule.GetDataFrom(this.wq);
                // The time series count follows the number of entries in CWQSR.
                this.m_model.WQModule.ControlData.NumberOfTimeSeries = m_model.WQModule.CWQSR.Count;

                // Boundary arrays are sized from the tracer, sediment, sand and chemical class
                // counts together with the current NWQV.
                this.m_model.BoundaryConditionRepository.ResizeBoundaryArrays(
                    this.m_model.TracerModule.ClassCount,
                    this.m_model.NSED, this.m_model.NSND,
                    this.m_model.ChemFate.ClassCount,
                    this.m_model.WQModule.NWQV
                    );

                // Fix indices for water quality point source loads
                foreach (var psGroup in this.m_model.BoundaryConditionRepository.BcGroupPointSource)
                {
                    // One WQ_PointSource is appended to psCells per cell of every point-source
                    // group that psCells does not list yet. Its series index comes from the
                    // group's WQPsc key.
                    foreach (var cell in psGroup.Cells)
                    {
                        // A cell already listed in psCells, matched by column and row, is skipped,
                        // so repeated OKs add nothing twice.
                        if (this.wq.psCells.Exists(p => p.IPS == cell.Options.column_idx && p.JPS == cell.Options.row_idx)) continue;
                        var boundary = new EVRALIX.EFDC.BoundaryConditions.WaterQuality.WQ_PointSource();
                        boundary.IPS = cell.Options.column_idx;
                        boundary.JPS = cell.Options.row_idx;
                        boundary.ICSER8 = cell.Group.Options.SeriesIndices[Common.Enums.SeriesKey.Eutrophication];
                        int WQV = this.wq.NWQV;
                        // Each new point source gets one load slot per water quality variable
                        // (NWQV).
                        ArrayResize.Resize1D<float>(ref boundary.ConWQ, WQV);
                        this.wq.psCells.Add(boundary);
                    }
                }

                // The callback runs before DialogResult is set; setting it closes the modal form.
                if (this.OnRefreshData != null) this.OnRefreshData(sender, null);
                this.DialogResult = DialogResult.OK;
            }
        }
        /// <summary>
        /// The Cancel button's DialogResult closes the form. This handler first restores the
        /// kinetics backed up at construction.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            data.RestoreKinetics();
        }

        #endregion
        #region -- Solar Radiation Click Events ---

        /// <summary>
        /// Edits the solar radiation constants. I0 and PARadj are also shown on the main form.
        /// </summary>
        private void btnModifyData_Click(object sender, EventArgs e)
        {
            // Solar Radiation Options
            EE_General.GenOpts.Caption = "Solar Radiation Options";
            EE_General.GenOpts.nOpts = 7;
            EE_General.GenOpts.Prompt = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.Def = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.DefToolTips = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.Prompt[0] = "Initial Solar Radiation (Langley/day) at Water Surface:";
            EE_General.GenOpts.Prompt[1] = "Minimum Optimum Solar Radiation (Langley/day):";
            EE_General.GenOpts.Prompt[2] = "Fraction of Day that is Daylight:";
            EE_General.GenOpts.Prompt[3] = "Weighting Factor for Solar Radiation at current day:";
            EE_General.GenOpts.Prompt[4] = "Weighting Factor for Solar Radiation at (-1) days:";
            EE_General.GenOpts.Prompt[5] = "Weighting Factor for Solar Radiation at (-2) days:";
            EE_General.GenOpts.Prompt[6] = "Fraction of Solar Radiation Available for Algae Growth:";

            EE_General.GenOpts.Def[0] = wq.I0.ToString();
            EE_General.GenOpts.Def[1] = wq.IsMIN.ToString();
            EE_General.GenOpts.Def[2] = wq.FD.ToString();
            EE_General.GenOpts.Def[3] = wq.CIa.ToString();
            EE_General.GenOpts.Def[4] = wq.CIb.ToString();
            EE_General.GenOpts.Def[5] = wq.CIc.ToString();
            EE_General.GenOpts.Def[6] = wq.PARadj.ToString();

            EVRALIX.frmOptionView form = new EVRALIX.frmOptionView(null, false);
            Utilities.SetControlCenter(this, form);
            DialogResult res = form.ShowDialog(this);

            if (res == DialogResult.OK)
            {
                // As with TryParse elsewhere, unparsable text stores 0 in the field.
                float.TryParse(EE_General.GenOpts.Def[0], out wq.I0);
                float.TryParse(EE_General.GenOpts.Def[1], out wq.IsMIN);
                float.TryParse(EE_General.GenOpts.Def[2], out wq.FD);
                float.TryParse(EE_General.GenOpts.Def[3], out wq.CIa);
                float.TryParse(EE_General.GenOpts.Def[4], out wq.CIb);
                float.TryParse(EE_General.GenOpts.Def[5], out wq.CIc);
                float.TryParse(EE_General.GenOpts.Def[6], out wq.PARadj);

                // Without this refresh, SolarGetControls on OK would overwrite I0 and PARadj with
                // the stale text box values.
                txtFracSR.Text = wq.PARadj.ToString();
                txtDailyAvg.Text = wq.I0.ToString();
            }
        }

        /// <summary>
        /// Only the label changes here. Whether the daily average box is enabled is decided in
        /// SolarSetControls.
        /// </summary>
        private void cboSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboSource.SelectedIndex == 0)
                label15.Text = "Constant Solar Radiation (Langleys/day):";
            else
                label15.Text = "Intial Condition Daily Average (Langleys/day):";
        }

        #endregion
    
        #region 
        private void frmKinetics_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Mirrors the checkbox onto the zone buttons and count text. Unchecked shows "1" without
        /// changing NWQZ, because KineticGetControls applies the change on OK.
        /// </summary>
        private void chkKineticZone_CheckedChanged(object sender, EventArgs e)
        {
            this.btnDefineZone.Enabled = chkKineticZone.Checked;
            this.btnKineticZoneModify.Enabled = chkKineticZone.Checked;
            this.txtKineticNumZones.Text = chkKineticZone.Checked ? wq.NWQZ.ToString() : "1";
        }
        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the components container, which holds errorProviderWQ.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls and wires the click and change handlers.
        /// cboKineticOption gets no handler and no items here, and its items come from
        /// InititizeData.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox12 = new System.Windows.Forms.GroupBox();
            this.groupBox16 = new System.Windows.Forms.GroupBox();
            this.chkKineticZone = new System.Windows.Forms.CheckBox();
            this.btnDefineZone = new System.Windows.Forms.Button();
            this.btnKineticZoneModify = new System.Windows.Forms.Button();
            this.txtKineticNumZones = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.groupBox13 = new System.Windows.Forms.GroupBox();
            this.txtFracSR = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.txtDailyAvg = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.cboSource = new System.Windows.Forms.ComboBox();
            this.btnModifyData = new System.Windows.Forms.Button();
            this.btnLightExtinction = new System.Windows.Forms.Button();
            this.btnFecalColiformDecay = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label10 = new System.Windows.Forms.Label();
            this.cboKineticOption = new System.Windows.Forms.ComboBox();
            this.txtKineticOption_TimeStep = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btnKineticOption_Param = new System.Windows.Forms.Button();
            this.txtKineticOption_Simulate = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.errorProviderWQ = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBox12.SuspendLayout();
            this.groupBox16.SuspendLayout();
            this.groupBox13.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderWQ)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox12
            // 
            this.groupBox12.Controls.Add(this.groupBox16);
            this.groupBox12.Controls.Add(this.groupBox13);
            this.groupBox12.Location = new System.Drawing.Point(14, 151);
            this.groupBox12.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox12.Name = "groupBox12";
            this.groupBox12.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox12.Size = new System.Drawing.Size(685, 262);
            this.groupBox12.TabIndex = 6;
            this.groupBox12.TabStop = false;
            this.groupBox12.Text = "Water Column Kinetics ";
            // 
            // groupBox16
            // 
            this.groupBox16.Controls.Add(this.chkKineticZone);
            this.groupBox16.Controls.Add(this.btnDefineZone);
            this.groupBox16.Controls.Add(this.btnKineticZoneModify);
            this.groupBox16.Controls.Add(this.txtKineticNumZones);
            this.groupBox16.Controls.Add(this.label8);
            this.groupBox16.Location = new System.Drawing.Point(10, 22);
            this.groupBox16.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox16.Name = "groupBox16";
            this.groupBox16.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox16.Size = new System.Drawing.Size(664, 99);
            this.groupBox16.TabIndex = 44;
            this.groupBox16.TabStop = false;
            this.groupBox16.Text = "Zone Settings";
            // 
            // chkKineticZone
            // 
            this.chkKineticZone.Location = new System.Drawing.Point(107, 22);
            this.chkKineticZone.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkKineticZone.Name = "chkKineticZone";
            this.chkKineticZone.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkKineticZone.Size = new System.Drawing.Size(261, 29);
            this.chkKineticZone.TabIndex = 0;
            this.chkKineticZone.Text = "Use Zones for Kinetics";
            this.chkKineticZone.UseVisualStyleBackColor = true;
            this.chkKineticZone.CheckedChanged += new System.EventHandler(this.chkKineticZone_CheckedChanged);
            // 
            // btnDefineZone
            // 
            this.btnDefineZone.Location = new System.Drawing.Point(550, 22);
            this.btnDefineZone.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnDefineZone.Name = "btnDefineZone";
            this.btnDefineZone.Size = new System.Drawing.Size(91, 27);
            this.btnDefineZone.TabIndex = 10;
            this.btnDefineZone.Text = "Define Zones";
            this.btnDefineZone.UseVisualStyleBackColor = true;
            this.btnDefineZone.Click += new System.EventHandler(this.btnDefineZone_Click);
            // 
            // btnKineticZoneModify
            // 
            this.btnKineticZoneModify.Location = new System.Drawing.Point(438, 55);
            this.btnKineticZoneModify.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnKineticZoneModify.Name = "btnKineticZoneModify";
            this.btnKineticZoneModify.Size = new System.Drawing.Size(203, 27);
            this.btnKineticZoneModify.TabIndex = 1;
            this.btnKineticZoneModify.Text = "Modify Kinetic Parameters";
            this.btnKineticZoneModify.UseVisualStyleBackColor = true;
            this.btnKineticZoneModify.Click += new System.EventHandler(this.btnKineticZoneModify_Click);
            // 
            // txtKineticNumZones
            // 
            this.txtKineticNumZones.Location = new System.Drawing.Point(509, 24);
            this.txtKineticNumZones.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtKineticNumZones.Name = "txtKineticNumZones";
            this.txtKineticNumZones.ReadOnly = true;
            this.txtKineticNumZones.Size = new System.Drawing.Size(34, 23);
            this.txtKineticNumZones.TabIndex = 3;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(376, 24);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(133, 23);
            this.label8.TabIndex = 2;
            this.label8.Text = "Number of Zones:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox13
            // 
            this.groupBox13.Controls.Add(this.txtFracSR);
            this.groupBox13.Controls.Add(this.label14);
            this.groupBox13.Controls.Add(this.txtDailyAvg);
            this.groupBox13.Controls.Add(this.label15);
            this.groupBox13.Controls.Add(this.label13);
            this.groupBox13.Controls.Add(this.cboSource);
            this.groupBox13.Controls.Add(this.btnModifyData);
            this.groupBox13.Location = new System.Drawing.Point(10, 128);
            this.groupBox13.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox13.Name = "groupBox13";
            this.groupBox13.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox13.Size = new System.Drawing.Size(664, 126);
            this.groupBox13.TabIndex = 60;
            this.groupBox13.TabStop = false;
            this.groupBox13.Text = "Solar Radiation Option for Photosynthesis";
            // 
            // txtFracSR
            // 
            this.txtFracSR.Location = new System.Drawing.Point(321, 83);
            this.txtFracSR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtFracSR.Name = "txtFracSR";
            this.txtFracSR.Size = new System.Drawing.Size(70, 23);
            this.txtFracSR.TabIndex = 4;
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(12, 83);
            this.label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(307, 23);
            this.label14.TabIndex = 0;
            this.label14.Text = "Fraction of solar radiation used (PAR):";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDailyAvg
            // 
            this.txtDailyAvg.Location = new System.Drawing.Point(321, 54);
            this.txtDailyAvg.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDailyAvg.Name = "txtDailyAvg";
            this.txtDailyAvg.Size = new System.Drawing.Size(70, 23);
            this.txtDailyAvg.TabIndex = 3;
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(84, 54);
            this.label15.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(234, 23);
            this.label15.TabIndex = 0;
            this.label15.Text = "Daily average (Langley/day):";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(37, 22);
            this.label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(75, 23);
            this.label13.TabIndex = 0;
            this.label13.Text = "Source:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboSource
            // 
            this.cboSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSource.FormattingEnabled = true;
            this.cboSource.Items.AddRange(new object[] {
            "Constant",
            "Read Daily Avg (SUNDAY.INP)",
            "Use Solar Rad. in ASER.INP",
            "Compute Daily Avg From ASER.INP"});
            this.cboSource.Location = new System.Drawing.Point(114, 22);
            this.cboSource.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cboSource.Name = "cboSource";
            this.cboSource.Size = new System.Drawing.Size(277, 23);
            this.cboSource.TabIndex = 1;
            this.cboSource.SelectedIndexChanged += new System.EventHandler(this.cboSource_SelectedIndexChanged);
            // 
            // btnModifyData
            // 
            this.btnModifyData.Location = new System.Drawing.Point(550, 20);
            this.btnModifyData.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnModifyData.Name = "btnModifyData";
            this.btnModifyData.Size = new System.Drawing.Size(91, 27);
            this.btnModifyData.TabIndex = 2;
            this.btnModifyData.Text = "Modify";
            this.btnModifyData.UseVisualStyleBackColor = true;
            this.btnModifyData.Click += new System.EventHandler(this.btnModifyData_Click);
            // 
            // btnLightExtinction
            // 
            this.btnLightExtinction.Location = new System.Drawing.Point(464, 72);
            this.btnLightExtinction.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnLightExtinction.Name = "btnLightExtinction";
            this.btnLightExtinction.Size = new System.Drawing.Size(201, 27);
            this.btnLightExtinction.TabIndex = 45;
            this.btnLightExtinction.Text = "Light Extinction";
            this.btnLightExtinction.UseVisualStyleBackColor = true;
            this.btnLightExtinction.Click += new System.EventHandler(this.btnLightExtinctionOpt_Click);
            // 
            // btnFecalColiformDecay
            // 
            this.btnFecalColiformDecay.Location = new System.Drawing.Point(464, 33);
            this.btnFecalColiformDecay.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnFecalColiformDecay.Name = "btnFecalColiformDecay";
            this.btnFecalColiformDecay.Size = new System.Drawing.Size(201, 27);
            this.btnFecalColiformDecay.TabIndex = 13;
            this.btnFecalColiformDecay.Text = "Fecal Coliform Decay";
            this.btnFecalColiformDecay.UseVisualStyleBackColor = true;
            this.btnFecalColiformDecay.Click += new System.EventHandler(this.btnFecalColiformDecay_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.cboKineticOption);
            this.groupBox1.Controls.Add(this.txtKineticOption_TimeStep);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.btnKineticOption_Param);
            this.groupBox1.Controls.Add(this.txtKineticOption_Simulate);
            this.groupBox1.Location = new System.Drawing.Point(14, 14);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(402, 126);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Global Kinetics Options";
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(5, 23);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(66, 23);
            this.label10.TabIndex = 0;
            this.label10.Text = "Options:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboKineticOption
            // 
            this.cboKineticOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboKineticOption.FormattingEnabled = true;
            this.cboKineticOption.Location = new System.Drawing.Point(74, 23);
            this.cboKineticOption.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cboKineticOption.Name = "cboKineticOption";
            this.cboKineticOption.Size = new System.Drawing.Size(308, 23);
            this.cboKineticOption.TabIndex = 1;
            // 
            // txtKineticOption_TimeStep
            // 
            this.txtKineticOption_TimeStep.Location = new System.Drawing.Point(318, 90);
            this.txtKineticOption_TimeStep.Margin = new System.Windows.Forms.Padding(2);
            this.txtKineticOption_TimeStep.Name = "txtKineticOption_TimeStep";
            this.txtKineticOption_TimeStep.Size = new System.Drawing.Size(63, 23);
            this.txtKineticOption_TimeStep.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(98, 90);
            this.label1.Margin = new System.Windows.Forms.Padding(2);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(219, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Kinetic Update Time Step(s):";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(219, 60);
            this.label3.Margin = new System.Windows.Forms.Padding(2);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(98, 23);
            this.label3.TabIndex = 0;
            this.label3.Text = "# Simulated:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnKineticOption_Param
            // 
            this.btnKineticOption_Param.Location = new System.Drawing.Point(74, 54);
            this.btnKineticOption_Param.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnKineticOption_Param.Name = "btnKineticOption_Param";
            this.btnKineticOption_Param.Size = new System.Drawing.Size(90, 27);
            this.btnKineticOption_Param.TabIndex = 2;
            this.btnKineticOption_Param.Text = "Params";
            this.btnKineticOption_Param.UseVisualStyleBackColor = true;
            this.btnKineticOption_Param.Click += new System.EventHandler(this.btnKineticOption_Param_Click);
            // 
            // txtKineticOption_Simulate
            // 
            this.txtKineticOption_Simulate.Location = new System.Drawing.Point(318, 60);
            this.txtKineticOption_Simulate.Margin = new System.Windows.Forms.Padding(2);
            this.txtKineticOption_Simulate.Name = "txtKineticOption_Simulate";
            this.txtKineticOption_Simulate.ReadOnly = true;
            this.txtKineticOption_Simulate.Size = new System.Drawing.Size(63, 23);
            this.txtKineticOption_Simulate.TabIndex = 3;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(608, 421);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(91, 27);
            this.btnCancel.TabIndex = 39;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnOK.Location = new System.Drawing.Point(498, 421);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(91, 27);
            this.btnOK.TabIndex = 38;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // errorProviderWQ
            // 
            this.errorProviderWQ.ContainerControl = this;
            // 
            // frmKinetics
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(713, 460);
            this.Controls.Add(this.btnLightExtinction);
            this.Controls.Add(this.btnFecalColiformDecay);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox12);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmKinetics";
            this.Text = "Eutrophication Kinetics";
            this.Load += new System.EventHandler(this.frmKinetics_Load);
            this.groupBox12.ResumeLayout(false);
            this.groupBox16.ResumeLayout(false);
            this.groupBox16.PerformLayout();
            this.groupBox13.ResumeLayout(false);
            this.groupBox13.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderWQ)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox12;
        private System.Windows.Forms.Button btnLightExtinction;
        private System.Windows.Forms.GroupBox groupBox16;
        private System.Windows.Forms.CheckBox chkKineticZone;
        private System.Windows.Forms.Button btnDefineZone;
        private System.Windows.Forms.Button btnKineticZoneModify;
        /// <summary>
        /// Read-only; the code fills it from wq.NWQZ or with "1".
        /// </summary>
        private System.Windows.Forms.TextBox txtKineticNumZones;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button btnFecalColiformDecay;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ComboBox cboKineticOption;
        private System.Windows.Forms.TextBox txtKineticOption_TimeStep;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnKineticOption_Param;
        /// <summary>
        /// Read-only; cboKineticOption_SelectedValueChanged writes the simulated variable count
        /// here.
        /// </summary>
        private System.Windows.Forms.TextBox txtKineticOption_Simulate;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ErrorProvider errorProviderWQ;
        private System.Windows.Forms.GroupBox groupBox13;
        private System.Windows.Forms.TextBox txtFracSR;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox txtDailyAvg;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.ComboBox cboSource;
        private System.Windows.Forms.Button btnModifyData;

        #endregion
    }
}
