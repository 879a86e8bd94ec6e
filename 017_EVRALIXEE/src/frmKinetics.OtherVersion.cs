/*
 * Runs a modal dialog that edits the water-quality kinetics settings held by the model's WQ,
 * phytoplankton and zooplankton modules. The model constructor fills the controls through
 * SetControls and takes a kinetics backup. Each button opens a sub-dialog: most fill the shared
 * GenOpts prompt and default arrays, show frmOptionView, and parse GenOpts.Def back into module
 * fields once the user presses OK. btnOK_Click validates, copies control values into the modules,
 * resizes dependent arrays, adds missing point-source records, calls the refresh callback and
 * closes the form. Cancel restores the backup, because the sub-dialogs write into the modules
 * directly.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EE_General;

namespace EVRALIX.EE
{
    public partial class frmKinetics : frmBase
    {
        #region Members

        /// <summary>
        /// Parameter descriptors from WaterQuality.GetParametersWQ; btnKineticOption_Param_Click
        /// takes its prompt text from index 9 onward.
        /// </summary>
        protected EVRALIX.EEParameter[] m_params; // list of parameters for Edit Segment/Properties
        protected int nWCParams;
        protected int nWQVars; // doesn't include DOP, SRP, and DO

        /// <summary>
        /// While true, cboKineticOption_SelectedValueChanged returns at once, so a reload of the
        /// controls does not recount or rewrite the class flags.
        /// </summary>
        protected bool isloading = false;
        protected EFDC.Model m_model;
        protected WaterQualityModule wq;
        protected PhytoplanktonModule phyto;
        protected ZooplanktonModule zooph;

        /// <summary>
        /// Caller's callback, invoked once by btnOK_Click after all changes are applied.
        /// </summary>
        private EventHandler OnRefreshData;
        /// <summary>
        /// Kinetics snapshot taken in the constructor; btnCancel_Click restores it.
        /// </summary>
        private WQData data;

        #endregion

        #region Constructors

        /// <summary>
        /// The designer layout is built first; the window icon is then taken from the running
        /// executable.
        /// </summary>
        public frmKinetics()
        {
            InitializeComponent();
            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }

        /// <summary>
        /// SetControls must run before the backup, so the snapshot already holds the ISTRWQ values
        /// that KineticSetControls has normalised to 0 or 1.
        /// </summary>
        public frmKinetics(EFDC.Model model, EventHandler OnRefreshEventHandler) : this()
        {
            SetControls(model);
            OnRefreshData = OnRefreshEventHandler;
            data = new WQData(model);
            data.BackupKinetics();
        }

        #endregion

        #region Build Dialog

        /// <summary>
        /// A null model leaves the controls empty and the module fields unset.
        /// </summary>
        public void SetControls(EFDC.Model model)
        {
            if (model == null)
                return;

            m_model = model;
            wq = m_model.WQModule;
            phyto = m_model.PhytoModule;
            zooph = m_model.ZoopModule;

            // Must run before KineticSetControls, which sets cboKineticOption.SelectedIndex and
            // needs the five module entries that only the isInit pass adds.
            InititizeData(true);
            KineticSetControls();
            SolarSetControls();
            // Called directly so the zone buttons and zone-count text match the checkbox even when
            // setting Checked did not change it and raised no event.
            chkKineticZone_CheckedChanged(null, null);
        }

        /// <summary>
        /// Rebuilds the source list so its positions 0 to 3 line up with the values of wq.IWQSUN.
        /// </summary>
        private void SolarSetControls()
        {
            cboSource.Items.Clear();
            cboSource.Items.Add("Constant");
            cboSource.Items.Add("Read Daily Avg (SUNDAY.INP)");
            cboSource.Items.Add("Use Solar Rad. in ASER.INP");
            cboSource.Items.Add("Compute Daily Avg From ASER.INP");

            // An out-of-range IWQSUN throws here and is swallowed, leaving no source selected and
            // the daily-average box disabled.
            try
            {
                cboSource.SelectedIndex = wq.IWQSUN;
            }
            catch { }
            // The daily-average box is enabled only for the constant source; this is the only
            // place its enabled state is set.
            txtDailyAvg.Enabled = cboSource.SelectedIndex == 0;
            txtDailyAvg.Text = wq.I0.ToString();
            txtFracSR.Text = wq.PARadj.ToString();

        }

        /// <summary>
        /// Pushes the model's kinetics values into the controls and then refreshes the
        /// simulated-variable count.
        /// </summary>
        private void KineticSetControls()
        {
            WaterQualityModule wq = m_model.WQModule;
            // IWQLVL must be 0 to 4, the positions of the five module entries; any other value
            // throws.
            cboKineticOption.SelectedIndex = wq.IWQLVL;
            btnKineticOption_Param.Enabled = cboKineticOption.SelectedIndex > 0;
            txtKineticOption_TimeStep.Text = wq.WQKDPT.ToString();

            txtKineticNumZones.Text = wq.NWQZ.ToString();
            // Zones count as in use only when IWQZONES equals 1.
            chkKineticZone.Checked = wq.IWQZONES == 1;

            // Recomputes the "# Simulated" box, and as a side effect forces every ISTRWQ flag to 0
            // or 1, unless isloading is set.
            cboKineticOption_SelectedValueChanged(null, null);
        }

        #endregion

        #region Get Controls

        /// <summary>
        /// Writes both control groups back into wq; btnOK_Click calls it only when m_model is set.
        /// </summary>
        public void GetControls()
        {
            SolarGetControls();
            KineticGetControls();
        }

        /// <summary>
        /// float.TryParse stores 0 when the text does not parse, so non-numeric entries become 0 in
        /// wq.I0 and wq.PARadj.
        /// </summary>
        private void SolarGetControls()
        {
            wq.IWQSUN = cboSource.SelectedIndex;
            float.TryParse(txtDailyAvg.Text, out wq.I0);
            float.TryParse(txtFracSR.Text, out wq.PARadj);
        }

        /// <summary>
        /// Applies the zone checkbox as a state change: work happens only when the setting differs
        /// from wq.IWQZONES.
        /// </summary>
        private void KineticGetControls()
        {
            // Turning zones on copies each class's global values into every zone slot from 0 to
            // NWQZ-1, so each zone starts equal to the unzoned setup; e.g. 2 classes and NWQZ 3
            // give 6 writes per field. The zone arrays must already hold at least NWQZ entries.
            if (wq.IWQZONES == 0 && chkKineticZone.Checked)
            {
                //set to zone if using zone
                for (int aci = 0; aci < phyto.Classes.Count; aci++)
                {
                    for (int zone = 0; zone < wq.NWQZ; zone++)
                    {
                        phyto.Classes[aci].max_growth_zone[zone] = phyto.Classes[aci].growth.max_growth_rate;
                        phyto.Classes[aci].max_metabolism_zone[zone] = phyto.Classes[aci].metabolism.reference_rate;
                        phyto.Classes[aci].max_predation_zone[zone] = phyto.Classes[aci].predation.predation_rate;
                        phyto.Classes[aci].optimal_depth_zone[zone] = phyto.Classes[aci].growth.optimal_depth;
                        phyto.Classes[aci].settling_zone[zone] = phyto.Classes[aci].settling_velocity;
                        phyto.Classes[aci].initial_biomass_zone[zone] = phyto.Classes[aci].IC_Constant;
                        phyto.Classes[aci].minimum_biomass_zone[zone] = phyto.Classes[aci].growth.minimum_biomass;
                        phyto.Classes[aci].KDCalgm_zone[zone] = phyto.Classes[aci].growth.minimum_biomass;
                        phyto.Classes[aci].KHRa_zone[zone] = phyto.Classes[aci].metabolism.half_sat_DOC_excretion;
                        phyto.Classes[aci].plant_density_zone[zone] = phyto.Classes[aci].growth.plant_density_half_saturation_factor;
                        // Rows 0 to 6 of velocity_limitation_zone hold, in order, the
                        // half-saturation velocity, the minimum velocity and the lf_param_a to
                        // lf_param_e values.
                        phyto.Classes[aci].velocity_limitation_zone[0, zone] = phyto.Classes[aci].vel_lim.half_saturation_velocity;
                        phyto.Classes[aci].velocity_limitation_zone[1, zone] = phyto.Classes[aci].vel_lim.mininum_velocity;
                        phyto.Classes[aci].velocity_limitation_zone[2, zone] = phyto.Classes[aci].vel_lim.lf_param_a;
                        phyto.Classes[aci].velocity_limitation_zone[3, zone] = phyto.Classes[aci].vel_lim.lf_param_b;
                        phyto.Classes[aci].velocity_limitation_zone[4, zone] = phyto.Classes[aci].vel_lim.lf_param_c;
                        phyto.Classes[aci].velocity_limitation_zone[5, zone] = phyto.Classes[aci].vel_lim.lf_param_d;
                        phyto.Classes[aci].velocity_limitation_zone[6, zone] = phyto.Classes[aci].vel_lim.lf_param_e;
                    }
                }
                wq.IWQZONES = 1;
            }
            // zones turned off, fall back to a single zone
            else if (wq.IWQZONES == 1 && !chkKineticZone.Checked)
            {
                // Turning zones off also resets the zone count to 1; the per-zone arrays keep
                // their current contents.
                wq.IWQZONES = 0;
                wq.NWQZ = 1;
            }

            // Written whatever the zone branch did; a time step that fails to parse is stored as
            // 0.
            wq.IWQLVL = cboKineticOption.SelectedIndex;
            float.TryParse(txtKineticOption_TimeStep.Text, out wq.WQKDPT);
        }

        #endregion

        #region Events

        /// <summary>
        /// Builds one flag list for the WQ classes, then the algae classes, then the zooplankton
        /// classes, lets the user toggle them, and applies the results in that same order.
        /// </summary>
        private void btnKineticOption_Param_Click(object sender, EventArgs e)
        {
            int num = 0;
            int idx = 0;
            int numWQ = 19;

            GenOpts.Caption = string.Format("Kinetics Computation Option");
            // Slots: 19 WQ entries plus one per algae and zooplankton class; e.g. 19 WQ classes, 2
            // algae and 1 zooplankton give 22 slots: 0-18 WQ, 19-20 algae, 21 zooplankton.
            GenOpts.nOpts = numWQ + phyto.Classes.Count + zooph.Classes.Count;
            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];

            //load WQ params and values
            for (int i = 0; i < numWQ; i++)
            {
                // The WQ loop stops at 19 or at the class count, whichever is smaller; num counts
                // the slots filled so the zooplankton entries follow the last used slot.
                if (i < wq.Classes.Count)
                {
                    GenOpts.Prompt[i] = m_params[i+9].Desc;
                    GenOpts.Def[i] = wq.Classes[i].ISTRWQ.ToString();
                    num++;
                }
            }

            //load algae params and values
            if (phyto.Classes != null)
            {
                // Algae slots start right after the WQ classes.
                idx = wq.Classes.Count;
                for (int i = 0; i < phyto.Classes.Count; i++)
                {
                    GenOpts.Prompt[i + idx] = phyto.Classes[i].Name;
                    GenOpts.Def[i + idx] = phyto.Classes[i].IsActive ? "1" : "0";
                    num++;
                }
            }

            //load zoop params and values
            if (zooph != null)
            {
                for (int i = 0; i < zooph.Classes.Count; i++)
                {
                    GenOpts.Prompt[num] = zooph.Classes[i].Name;
                    GenOpts.Def[num] = zooph.Classes[i].IsActive ? "1" : "0";
                    num++;
                }
            }

            // frmOptionView works on the GenOpts arrays set above; the edited values are read back
            // from GenOpts.Def after OK.
            frmOptionView form = new frmOptionView(null, false);
            Utilities.SetControlCenter(this, form);
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                //save WQ settigns
                idx = 0;
                for (int i = 0; i < wq.Classes.Count; i++)
                {
                    // A parse failure stores 0; any value other than 0 or 1 is reset to 1, so "5"
                    // becomes 1 and "abc" becomes 0.
                    int.TryParse(GenOpts.Def[i], out wq.Classes[i].ISTRWQ);

                    if (wq.Classes[i].ISTRWQ < 0 || wq.Classes[i].ISTRWQ > 1)
                    {
                        wq.Classes[i].ISTRWQ = 1;
                    }
                    idx++;
                }

                //save algae settings
                for (int i = 0; i < phyto.Classes.Count; i++)
                {
                    // Only the text "1" makes a class active; blank or other text turns it off.
                    int.TryParse(GenOpts.Def[idx], out num);
                    phyto.Classes[i].IsActive = num == 1;

                    idx++;
                }

                //save zoop settigns
                if (zooph != null)
                {
                    bool any_active = false;
                    for (int i = 0; i < zooph.Classes.Count; i++)
                    {
                        int.TryParse(GenOpts.Def[idx], out num);
                        zooph.Classes[i].IsActive = num == 1;

                        if (zooph.Classes[i].IsActive) any_active = true;

                        idx++;
                    }
                    // With no active zooplankton class, zooplankton is switched off and the WQ
                    // variable count drops to 19 plus the algae count.
                    if (!any_active) // toggle IZOOP off
                    {
                        m_model.IsZooplanktonOn = false;
                        m_model.IZOOP = 0;
                        zooph.NZOOP = 0;
                        if (m_model != null)
                        {
                            m_model.WQModule.NWQV = 19 + m_model.NALGAE + zooph.NZOOP;
                            m_model.NZOOP = zooph.NZOOP;
                        }
                    }
                }

                //check if WQ102 - recalc WQAlGMP if needed
                if (wq.IsWQ102 && GenOpts.nOpts > 22)
                {
                    // Slot 22 holds the flag for the extra variable; changing it resizes WQALGMP
                    // to LC columns when on or to zero columns when off.
                    int tmpidx = 0;
                    idx = 22; //index for ID for WQ102
                    int.TryParse(GenOpts.Def[idx], out tmpidx);

                    if (wq.IDNOTRVA != tmpidx)
                    {
                        if (tmpidx > 0)
                        {
                            this.ResizeWQArray(m_model.Grid.LC);
                        }
                        else
                        {
                            this.ResizeWQArray(0);
                        }
                    }

                    wq.IDNOTRVA = tmpidx;
                    if (wq.IDNOTRVA != 0)
                    {
                        // Inside this branch IsWQ102 is true, so a nonzero flag always becomes
                        // NWQV + 1; e.g. NWQV 22 gives 23.
                        wq.IDNOTRVA = wq.IsWQ102 ? wq.NWQV + 1 : wq.NWQV;
                    }
                }

                // Recounts the simulated variables from the new flags before the controls are
                // reloaded.
                cboKineticOption_SelectedValueChanged(sender, e);

                // isloading keeps the KineticSetControls reload from running the count handler a
                // second time.
                this.isloading = true;
                this.InititizeData();
                this.KineticSetControls();
                this.isloading = false;

            }
        }

        /// <summary>
        /// Reloads the parameter list and zone count; the module list is rebuilt only on the first
        /// call, while later calls only re-select IWQLVL.
        /// </summary>
        private void InititizeData(bool isInit = false)
        {
            nWQVars = 55;
            // 9 plus 55 gives 64.
            nWCParams = 9 + nWQVars;

            //load WQ parameters.
            m_params = WaterQuality.GetParametersWQ(!wq.IsWQ102);
            // Always shows the model's zone count, even when zones are off; the checkbox handler
            // later replaces it with "1" in that case.
            txtKineticNumZones.Text = wq.NWQZ.ToString();

            if (isInit)
            {
                cboKineticOption.Items.Clear();
                cboKineticOption.Items.Add("Module 0 (Only DOP,NHX,DO)");
                cboKineticOption.Items.Add("Module 1 (Standard)");
                cboKineticOption.Items.Add("Module 2");
                cboKineticOption.Items.Add("Module 3 (GVC)");
                cboKineticOption.Items.Add("Module 4");
            }
            cboKineticOption.SelectedIndex = wq.IWQLVL;
        }

        /// <summary>
        /// Keeps WQALGMP at 9 rows and sets the second dimension to size.
        /// </summary>
        private void ResizeWQArray(int size)
        {
            ArrayResize.Resize2D(ref wq.WQALGMP, 9, size);
        }

        /// <summary>
        /// Opens the zone parameter editor seeded with the first algae class, or with null when
        /// there are none.
        /// </summary>
        private void btnKineticZoneModify_Click(object sender, EventArgs e)
        {
            EVRALIX.EFDC.PhytoplanktonClass algae = phyto != null && phyto.Classes != null && phyto.Classes.Count > 0 ? phyto.Classes[0] : null;
            frmWQZones frm = new frmWQZones(wq, phyto, algae, WQZones.AlgalZone);
            Utilities.SetControlCenter(this, frm);
            // After OK the editor may have changed NWQZ, so the count box and every module's
            // zone-sized arrays are brought to the new value.
            if(frm.ShowDialog(this) == DialogResult.OK)
            {
                txtKineticNumZones.Text = wq.NWQZ.ToString();
                if (phyto != null)
                {
                    phyto.ResizeArraysNWQZ(wq.NWQZ);
                }
                if (zooph != null)
                {
                    zooph.ResizeArraysNWQZ(wq.NWQZ);
                }
                if (wq != null)
                {
                    wq.ResizeNWQZArrays(wq.m_NWQZ);
                }
            }
        }

        /// <summary>
        /// Updates the "# Simulated" box: 3 for module 0, else active WQ classes plus active algae
        /// plus all zooplankton classes. KineticSetControls and btnKineticOption_Param_Click call
        /// it directly.
        /// </summary>
        private void cboKineticOption_SelectedValueChanged(object sender, EventArgs e)
        {
            // Returns while the controls are being reloaded, so the count and flags stay as the
            // caller left them.
            if (isloading)
                return;

            if (cboKineticOption.SelectedIndex == 0)
            {
                btnKineticOption_Param.Enabled = false;
                txtKineticOption_Simulate.Text = "3"; //DOP,NHX, DO
            }
            else
            {
                btnKineticOption_Param.Enabled = true;
                int Count = 0;
                // Normalises flags while counting: ISTRWQ values 1, 0, 2 count as 2 and become 1,
                // 0, 1; with 2 active algae and 2 zooplankton classes the box shows 6.
                for(int i=0; i < wq.Classes.Count; i++)
                {
                    if (wq.Classes != null)
                    {
                        if(wq.Classes[i].ISTRWQ > 0)
                        {
                            Count += 1;
                            wq.Classes[i].ISTRWQ = 1;
                        }
                        else
                            wq.Classes[i].ISTRWQ = 0;
                    }
                }
                if (phyto.Classes != null)
                {    
                    foreach(PhytoplanktonClass pc in phyto.Classes)
                    {
                        Count += pc.IsActive ? 1 : 0;
                    }
                }
                // Zooplankton classes are counted whether or not they are active.
                if (zooph != null)
                {
                    Count += zooph.Classes.Count;
                }

                txtKineticOption_Simulate.Text = Count.ToString();
            }

            // On a GVC model with IGRIDV 1, any level other than 0 or 3 brings up a warning; the
            // choice itself is kept.
            if (m_model.IsEFDC_GVC && m_model.Grid.IGRIDV == 1 && cboKineticOption.SelectedIndex > 0 && cboKineticOption.SelectedIndex != 3)
            {
                DialogService.Show("Bad WQ Kinetics Option!  GVC only uses ISWQLVL = 3", EE_Config.ApplicationName());
            }
        }

        /// <summary>
        /// Opens the zone map editor on the model grid; its dialog result is not checked.
        /// </summary>
        private void btnDefineZone_Click(object sender, EventArgs e)
        {
            frmWQZone frm = new frmWQZone(m_model.Grid, wq, WQZoneType.WQZone);
            Utilities.SetControlCenter(this, frm);
            frm.ShowDialog(this);
        }

        /// <summary>
        /// Starts Background Light Extinction
        /// </summary>
        private void btnLightExtinctionOpt_Click(object sender, EventArgs e)
        {
            // IASWRAD 3 puts an extra background coefficient (SWRATNF) in slot 0 and moves every
            // other value up one slot, so the fill and read-back indices must keep the same layout
            // in each branch.
            bool isforSWRT = m_model.AtmModule != null && m_model.AtmModule.IASWRAD == 3;
            if (isforSWRT)
            {
                GenOpts.Caption = "Light Extinction Options";
                GenOpts.nOpts = 6;
                GenOpts.Prompt = new string[GenOpts.nOpts];
                GenOpts.Def = new string[GenOpts.nOpts];
                GenOpts.DefToolTips = new string[GenOpts.nOpts];
                GenOpts.Prompt[0] = "Background Light Extinction Coefficient (1/m):";
                GenOpts.Prompt[1] = "Light Extinction due to TSS (1/m per mg/L):";
                GenOpts.Prompt[2] = "Light Extinction due to Chlorophyll (1/m per mg/L) (use Riley's eq. if < 0):";
                GenOpts.Prompt[3] = "Chlorophyll Light Extinction Exponent (ignored if using Riley's eq.):";
                GenOpts.Prompt[4] = "Light Extinction due to POC (POM) (1/m per mg/L):";
                GenOpts.Prompt[5] = "Light Extinction due to DOC (DOM) (1/m per mg/L):";
                GenOpts.Def[0] = m_model.AtmModule.SWRATNF.ToString();
                GenOpts.Def[1] = m_model.AtmModule.KeTSS.ToString();
                GenOpts.Def[2] = wq.KeChl.ToString();
                GenOpts.Def[3] = wq.KeChle.ToString();
                GenOpts.Def[4] = wq.KePOC.ToString();
                GenOpts.Def[5] = wq.KeDOC.ToString();
            }
            else //legacy SWRADMOD
            {
                GenOpts.Caption = "Light Extinction Options";
                GenOpts.nOpts = 5;
                GenOpts.Prompt = new string[GenOpts.nOpts];
                GenOpts.Def = new string[GenOpts.nOpts];
                GenOpts.DefToolTips = new string[GenOpts.nOpts];
                GenOpts.Prompt[0] = "Light Extinction due to TSS (1/m per mg/L):";
                GenOpts.Prompt[1] = "Light Extinction due to Chlorophyll (1/m per mg/L) (use Riley's eq. if < 0):";
                GenOpts.Prompt[2] = "Chlorophyll Light Extinction Exponent (ignored if using Riley's eq.):";
                GenOpts.Prompt[3] = "Light Extinction due to POC (POM) (1/m per mg/L):";
                GenOpts.Prompt[4] = "Light Extinction due to DOC (DOM) (1/m per mg/L):";
                GenOpts.Def[0] = m_model.AtmModule.KeTSS.ToString();
                GenOpts.Def[1] = wq.KeChl.ToString();
                GenOpts.Def[2] = wq.KeChle.ToString();
                GenOpts.Def[3] = wq.KePOC.ToString();
                GenOpts.Def[4] = wq.KeDOC.ToString();
            }

            // Values are written back only on OK; text that fails to parse stores 0 in that field.
            frmOptionView form = new frmOptionView(null, false);
            Utilities.SetControlCenter(this, form);
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                if (isforSWRT)
                {
                    float.TryParse(GenOpts.Def[0], out m_model.AtmModule.SWRATNF);
                    float.TryParse(GenOpts.Def[1], out m_model.AtmModule.KeTSS);
                    float.TryParse(GenOpts.Def[2], out wq.KeChl);
                    float.TryParse(GenOpts.Def[3], out wq.KeChle);
                    float.TryParse(GenOpts.Def[4], out wq.KePOC);
                    float.TryParse(GenOpts.Def[5], out wq.KeDOC);
                }
                else
                {
                    float.TryParse(GenOpts.Def[0], out m_model.AtmModule.KeTSS);
                    float.TryParse(GenOpts.Def[1], out wq.KeChl);
                    float.TryParse(GenOpts.Def[2], out wq.KeChle);
                    float.TryParse(GenOpts.Def[3], out wq.KePOC);
                    float.TryParse(GenOpts.Def[4], out wq.KeDOC);
                }
            }
        }

        /// <summary>
        /// Starts Fecal Coliform Parameters
        /// </summary>
        private void btnFecalColiformDecay_Click(object sender, EventArgs e)
        {
            // Edits the decay rate and the temperature constant, with the same GenOpts round trip
            // as the other option buttons.
            GenOpts.Caption = "Fecal Coliform Parameters";
            GenOpts.nOpts = 2;
            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];
            GenOpts.Prompt[0] = "Fecal Coliform bacteria decay Rate (1/day):";
            GenOpts.Prompt[1] = "Fecal Coliform temperature effect constant:";
            GenOpts.Def[0] = wq.KFCB.ToString();
            GenOpts.Def[1] = wq.TFCB.ToString();

            frmOptionView form = new frmOptionView(null, false);
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                float.TryParse(GenOpts.Def[0], out wq.KFCB);
                float.TryParse(GenOpts.Def[1], out wq.TFCB);
            }
        }

        /// <summary>
        /// Blank fields pass; a non-blank field that does not parse gets an error mark and focus,
        /// and the zone-count check runs last, so its focus wins if both fail.
        /// </summary>
        private bool ValidateKinetics()
        {
            bool isPassed = true;

            double result = 0;
            int Nresult = 0;

            // Parsed as double only to check it; the value itself is stored later by
            // KineticGetControls.
            if (txtKineticOption_TimeStep.Text.Trim() != "" && !double.TryParse(txtKineticOption_TimeStep.Text, out result))
            {
                errorProviderWQ.SetError(txtKineticOption_TimeStep, "Kinetic Update Time Step is invalid.");
                txtKineticOption_TimeStep.Focus();
                isPassed = false;
            }
            else
                errorProviderWQ.SetError(txtKineticOption_TimeStep, string.Empty);

            if (txtKineticNumZones.Text.Trim() != "" && !int.TryParse(txtKineticNumZones.Text, out Nresult))
            {
                errorProviderWQ.SetError(txtKineticNumZones, "Number of Kinetic Zones is invalid.");
                txtKineticNumZones.Focus();
                isPassed = false;
            }
            else
                errorProviderWQ.SetError(txtKineticNumZones, string.Empty);

            return isPassed;
        }

        /// <summary>
        /// Sets all WQ parameters in WQModule
        /// also updates all phyto and zoop parameters that are zone dependent
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (this.ValidateKinetics())
            {
                // Works only when this form is the active window; otherwise the click does nothing
                // and the dialog stays open, since the OK button sets no DialogResult of its own.
                if (Form.ActiveForm == btnOK.FindForm())
                {
                    if(m_model != null)
                        GetControls();

                    // The algae count follows the class list, and the arrays are resized to match
                    // before the model copies the count.
                    if (phyto != null && phyto.Classes != null)
                    {
                        phyto.NALGAE = phyto.Classes.Count;
                        phyto.ResizeArrays();
                        if (phyto != null)
                        {
                            m_model.NALGAE = phyto.NALGAE;
                        }
                        // Set IWQSI based on whether any selected phytoplankton class is diatoms.
                        if (wq.Classes[13].IsActive == true)
                        {
                            // When WQ class 13 is active, IWQSI becomes 1 if any algae class has
                            // silica_active_flag 1, and stays 0 otherwise.
                            m_model.WQModule.IWQSI = 0;
                            foreach (PhytoplanktonClass pc in phyto.Classes)
                            {
                                if (pc.silica_active_flag == 1)
                                {
                                    m_model.WQModule.IWQSI = 1;
                                }
                            }
                        }
                    }
                    if (zooph != null && zooph.Classes != null)
                    {
                        zooph.NZOOP = zooph.Classes.Count;
                        zooph.ResizeArrays();
                    }

                    m_model.PhytoModule = phyto;
                    m_model.ZoopModule = zooph;
                    if (zooph != null)
                        m_model.NZOOP = zooph.NZOOP;

                    wq.ResizeWQArrays(wq.NWQV, wq.NSMZ, wq.NWQZ);
                    m_model.WQModule.GetDataFrom(wq);
                    // Series count slot 8 is kept equal to the number of CWQSR entries.
                    m_model.NCSER[8] = wq.CWQSR.Count;

                    m_model.ResizeBoundaryArrays(m_model.NDYE, m_model.NSED, m_model.NSND, m_model.NTOX);


                    //make sure all point sources have constituents.
                    foreach (var group in m_model.BcGroupFlow)
                    {
                        foreach (var cell in group.Cells)
                        {
                            if (wq.psCells.Any(p => p.I == cell.IPS && p.J == cell.JPS))
                                continue;
                            WQ_PointSource wps = new WQ_PointSource();
                            wps.I = cell.IPS;
                            wps.J = cell.JPS;
                            // The new record takes the cell's series index from slot 8 and gets a
                            // load array sized to the current NWQV.
                            wps.N = cell.ICSER[8];

                            int n = wq.NWQV;
                            ArrayResize.Resize1D(ref wps.XPSL, n);
                            wq.psCells.Add(wps);
                        }

                    }

                    if (OnRefreshData != null)
                    {
                        OnRefreshData(sender, null);
                    }
                    // Setting DialogResult closes the modal form with OK.
                    this.DialogResult = DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// Returns the modules to the snapshot taken at construction, undoing edits the sub-dialogs
        /// wrote straight into them; the designer's Cancel result then closes the form.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            //undo any zone changess
            data.RestoreKinetics();
        }

        /// <summary>
        /// Start Options for Solar Radiation
        /// </summary>
        private void btnModifyData_Click(object sender, EventArgs e)
        {
            // Edits the seven solar-radiation constants; I0 and PARadj also appear in the main
            // form, so both text boxes are refreshed after OK.
            GenOpts.Caption = "Solar Radiation Options";
            GenOpts.nOpts = 7;
            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];
            GenOpts.Prompt[0] = "Initial Solar Radiation (Langley/day) at Water Surface:";
            GenOpts.Prompt[1] = "Minimum Optimum Solar Radiation (Langley/day):";
            GenOpts.Prompt[2] = "Fraction of Day that is Daylight:";
            GenOpts.Prompt[3] = "Weighting Factor for Solar Radiation at current day:";
            GenOpts.Prompt[4] = "Weighting Factor for Solar Radiation at (-1) days:";
            GenOpts.Prompt[5] = "Weighting Factor for Solar Radiation at (-2) days:";
            GenOpts.Prompt[6] = "Fraction of Solar Radiation Available for Algae Growth:";
            GenOpts.Def[0] = wq.I0.ToString();
            GenOpts.Def[1] = wq.IsMIN.ToString();
            GenOpts.Def[2] = wq.FD.ToString();
            GenOpts.Def[3] = wq.CIa.ToString();
            GenOpts.Def[4] = wq.CIb.ToString();
            GenOpts.Def[5] = wq.CIc.ToString();
            GenOpts.Def[6] = wq.PARadj.ToString();

            frmOptionView form = new frmOptionView(null, false);
            Utilities.SetControlCenter(this, form);
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                float.TryParse(GenOpts.Def[0], out wq.I0);
                float.TryParse(GenOpts.Def[1], out wq.IsMIN);
                float.TryParse(GenOpts.Def[2], out wq.FD);
                float.TryParse(GenOpts.Def[3], out wq.CIa);
                float.TryParse(GenOpts.Def[4], out wq.CIb);
                float.TryParse(GenOpts.Def[5], out wq.CIc);
                float.TryParse(GenOpts.Def[6], out wq.PARadj);
                // Keeps the main boxes in step, so a later SolarGetControls does not write the
                // older values back.
                txtFracSR.Text = wq.PARadj.ToString();
                txtDailyAvg.Text = wq.I0.ToString();
            }
        }

        /// <summary>
        /// changes UI  label based on Solar Radiation Source for photosynthesis
        /// </summary>
        private void cboSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the label changes here; what the daily-average box holds still maps to wq.I0.
            if (cboSource.SelectedIndex == 0)
            {
                label15.Text = "Constant Solar Radiation (Langleys/day):";
            }
            else
            {
                label15.Text = "Intial Condition Daily Average (Langleys/day):";
            }
        }

        #endregion

        private void frmKinetics_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Zone buttons follow the checkbox, and the count box shows "1" when unchecked, matching
        /// the single zone that KineticGetControls sets when zones are turned off.
        /// </summary>
        private void chkKineticZone_CheckedChanged(object sender, EventArgs e)
        {
            btnDefineZone.Enabled = chkKineticZone.Checked;
            btnKineticZoneModify.Enabled = chkKineticZone.Checked;

            //put default num when not Zoned
            txtKineticNumZones.Text = chkKineticZone.Checked ? wq.NWQZ.ToString() : "1";

        }
    }
}
