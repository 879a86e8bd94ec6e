/*
 * Shows a dialog that maps the model's module switches (salinity, temperature, dye, sediment,
 * toxics, water quality, waves, particle tracking and others) and its transport options onto check
 * boxes and combo boxes, and writes the choices back on OK. SetControls fills the controls from
 * the model and runs when the model constructor is used. The Load handler then replays dependency
 * handlers to sync enabled states. GetControls runs from btnOK_Click: for each module it resizes
 * arrays and reads input files only when the module goes from off to on. After the flags are
 * stored, it rewrites the transport options and asks whether to clear the time series of modules
 * that were turned off.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EE;

namespace EVRALIX.EE
{
    public partial class frmModules : frmBase
    {
        /// <summary>
        /// Set only by SetControls. GetControls returns early while it is null.
        /// </summary>
        EVRALIX.EFDC.Model m_model;
        /// <summary>
        /// Prefix passed to every ReadInput* call made in GetControls.
        /// </summary>
        string m_msg = "Reading ";
        Form m_parent;
        /// <summary>
        /// Built in the constructor around the dialog's own status strip and progress bar, so reads
        /// triggered from GetControls report progress inside this form.
        /// </summary>
        EVRALIX.EFDC.IODiagnostic m_diag;

        /// <summary>
        /// Records the sediment layout the model had when SetControls ran: true for the EFDC
        /// cohesive/non-cohesive setup, false when SEDFLUME data existed. GetControls compares it
        /// with the new choice to decide whether the bed initial-condition arrays must be reversed.
        /// </summary>
        bool isSedOrg_Save = true;

        public event EventHandler OnRefreshData;

        public frmModules()
        {
            // Controls must exist before m_diag is built from them.
            InitializeComponent();

            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);

            this.m_diag = new EVRALIX.EFDC.IODiagnostic(this.statusStrip1, this.toolStripStatusLabel1, this.toolStripProgressBar1.ProgressBar, "");
            // Reads triggered by enabling a module do not require the input file to be present.
            this.m_diag.CheckFileExist = false;
        }

        /// <summary>
        /// Chains to the default constructor, so the controls and m_diag exist before SetControls
        /// touches them.
        /// </summary>
        public frmModules(EVRALIX.EFDC.Model model) : this()
        {
            this.SetControls(model);
        }

        /// <summary>
        /// Fills every control from the model; a null model leaves the form untouched.
        /// </summary>
        public void SetControls(EVRALIX.EFDC.Model model)
        {
            if (model == null) return;
            this.m_model = model;

            this.chkSalinity.Checked = this.m_model.IsSalinityOn;
            this.chkTemperature.Checked = this.m_model.IsTemperatureOn;
            this.chkDye.Checked = this.m_model.IsDyeOn;
            // Default sediment option is index 0 ("EFDC"), which stays selected when sediment is
            // off.
            this.cbxSediment.SelectedIndex = 0;
            // NSEDFLUME <= 0 means the EFDC sediment setup, where either sediment class switches
            // the box on. Otherwise only the cohesive flag counts, and the combo shows SEDZLJ
            // (index 1).
            if (model.SedimentBed.NSEDFLUME <= 0)
            {
                this.chkSediment.Checked = this.m_model.IsCohesiveOn || this.m_model.IsNoncohesiveOn;
                if (this.chkSediment.Checked) this.cbxSediment.SelectedIndex = 0;
                isSedOrg_Save = (this.m_model.IsCohesiveOn || this.m_model.IsNoncohesiveOn);
            }
            else
            {
                this.chkSediment.Checked = this.m_model.IsCohesiveOn;
                if (this.chkSediment.Checked) this.cbxSediment.SelectedIndex = 1;
                isSedOrg_Save = false;
            }
            this.chkToxics.Checked = this.m_model.IsToxicsOn;
            this.chkWaves.Checked = this.m_model.IsWaveOn;
            this.chkLPT.Checked = this.m_model.IsLPTOn;
            this.chkWaterQuality.Checked = this.m_model.IsWaterQualityOn;
            this.chkShellfishFarm.Checked = this.m_model.ISSFFARM > 0;
            this.chkZooplankton.Checked = this.m_model.IsZooplanktonOn;
            this.chkMHK.Checked = this.m_model.IsMHKOn;
            this.chkPropWash.Checked = this.m_model.IsPropWashOn;

            // If neither model flag is set, both radio buttons stay as the designer left them.
            if (this.m_model.IsEFDC_EVRALIX) this.rbnIsEFDCPlus.Checked = true;
            else if (this.m_model.IsEFDC_GVC) this.rbnIsEFDCGVC.Checked = true;

            // Copy of ISCDCA that btnCancel_Click puts back on the model.
            ISCDCA_backup = this.m_model.ISCDCA.Clone() as int[];

            // ISQUICK is used directly as the combo index, so it must be 0 or 1.
            this.cbxOptions1.SelectedIndex = this.m_model.HydroModule.ISQUICK;
            int val1 = 0;
            int val2 = 0;
            // Values of ISADAC outside 0..2 are reset to 0 on the model itself. val1 ends as the
            // ISADAC of the last transported constituent with a nonzero value, and val2 as the
            // last index with ISTRAN > 0. Example: ISTRAN = {1,0,1,0,...}, ISADAC[2] = 2 gives
            // val1 = 2 and cbxOptions2 shows "Experimental Diffusion Correction".
            for (int i = 0; i < 9; i++)
            {
                if ((this.m_model.ISADAC[i] < 0) || (this.m_model.ISADAC[i] > 2)) this.m_model.ISADAC[i] = 0;
                if ((this.m_model.ISADAC[i] > 0) && (this.m_model.ISTRAN[i] > 0)) val1 = this.m_model.ISADAC[i];

                if (this.m_model.ISTRAN[i] > 0) val2 = i;
            }
            this.cbxOptions2.SelectedIndex = val1;

            val1 = 0;
            // Same scan for ISFCT, limited to 0..1 and starting at index 1, so entry 0 is not
            // checked or clamped here.
            for (int i = 1; i < 9; i++)
            {
                if ((this.m_model.ISFCT[i] < 0) || (this.m_model.ISFCT[i] > 1)) this.m_model.ISFCT[i] = 0;
                if ((this.m_model.ISFCT[i] > 0) && (this.m_model.ISTRAN[i] > 0)) val1 = this.m_model.ISFCT[i];
            }
            this.cbxOptions3.SelectedIndex = val1;

            // When no constituent beyond index 0 is transported, both options default to index 1:
            // anti-diffusion correction and flux limitation.
            if (val2 == 0)
            {
                this.cbxOptions2.SelectedIndex = 1;
                this.cbxOptions3.SelectedIndex = 1;
            }

            // Runs last so the license level overrides the enabled states.
            SetControls4DemoLicense(); 
        }

        /// <summary>
        /// DemoLevel 1 allows only salinity, dye and particle tracking. Level 3 disables every
        /// module box handled here. Level 2 and any other value enable them all. Only level 1
        /// touches shellfish and zooplankton.
        /// </summary>
        private void SetControls4DemoLicense()
        {
            if (Act_Program.DemoLevel == 1)
            {
                this.chkSalinity.Enabled = true;
                this.chkTemperature.Enabled = false;
                this.chkDye.Enabled = true;

                this.chkShellfishFarm.Enabled = false;
                this.chkZooplankton.Enabled = false;

                this.chkSediment.Enabled = false;

                this.chkToxics.Enabled = false;
                this.chkWaterQuality.Enabled = false;
                this.chkWaves.Enabled = false;
                this.chkLPT.Enabled = true;

                this.chkPropWash.Enabled = false;
                this.chkMHK.Enabled = false;
            }
            else if (Act_Program.DemoLevel == 2)
            {
                this.chkSalinity.Enabled = true;
                this.chkTemperature.Enabled = true;
                this.chkDye.Enabled = true;

                this.chkSediment.Enabled = true;

                this.chkToxics.Enabled = true;
                this.chkWaterQuality.Enabled = true;
                this.chkWaves.Enabled = true;
                this.chkLPT.Enabled = true;

                this.chkPropWash.Enabled = true;
                this.chkMHK.Enabled = true;
            }
            else if (Act_Program.DemoLevel == 3)
            {
                this.chkSalinity.Enabled = false;
                this.chkTemperature.Enabled = false;
                this.chkDye.Enabled = false;

                this.chkSediment.Enabled = false;

                this.chkToxics.Enabled = false;
                this.chkWaterQuality.Enabled = false;
                this.chkWaves.Enabled = false;
                this.chkLPT.Enabled = false;

                this.chkPropWash.Enabled = false;
                this.chkMHK.Enabled = false;
            }
            else
            {
                this.chkSalinity.Enabled = true;
                this.chkTemperature.Enabled = true;
                this.chkDye.Enabled = true;

                this.chkSediment.Enabled = true;

                this.chkToxics.Enabled = true;
                this.chkWaterQuality.Enabled = true;
                this.chkWaves.Enabled = true;
                this.chkLPT.Enabled = true;

                this.chkPropWash.Enabled = true;
                this.chkMHK.Enabled = true;
            }
        }

        /// <summary>
        /// Order matters throughout: each "checked and not yet on" test reads the model flag before
        /// it is overwritten, so arrays are resized and inputs read only on an off-to-on change.
        /// </summary>
        public void GetControls()
        {
            if (this.m_model == null) return;

            if (this.chkSalinity.Checked && (!this.m_model.IsSalinityOn))
            {
                this.m_model.SaltModule.ResizeArrays();
                this.m_model.ReadInputSalinity(this.m_model.WorkPath, m_msg, this.m_diag);
            }

            //checking if module was active before shutting it off
            bool[] mods = new bool[m_model.ISTRAN.Length];
            mods[1] = m_model.IsSalinityOn;
            mods[2] = m_model.IsTemperatureOn;
            mods[3] = m_model.IsDyeOn;
            mods[6] = m_model.IsCohesiveOn;
            mods[7] = m_model.IsNoncohesiveOn;
            mods[8] = m_model.IsWaterQualityOn;
            mods[5] = m_model.IsToxicsOn;

            this.m_model.IsSalinityOn = this.chkSalinity.Checked;

            if (this.chkTemperature.Checked && (!this.m_model.IsTemperatureOn))
            {
                this.m_model.TempModule.ResizeArrays();
                this.m_model.ReadInputTemperature(this.m_model.WorkPath, m_msg, this.m_diag);
            }
            this.m_model.IsTemperatureOn = this.chkTemperature.Checked;

            if (this.chkDye.Checked && (!this.m_model.IsDyeOn))
            {
                this.m_model.DyeModule.ResizeArrays();
                this.m_model.ReadInputDye(this.m_model.WorkPath, m_msg, this.m_diag);
            }
            this.m_model.IsDyeOn = this.chkDye.Checked;

            // Snapshot taken before sediment flags change, so a newly enabled sediment module can
            // be detected further down.
            bool tempSedOn = this.m_model.IsSedimentOn;

            // The EFDC option turns on both classes only when neither was on; an existing
            // single-class setup is kept. Any other state clears both flags.
            if (this.chkSediment.Checked && (this.cbxSediment.SelectedIndex == 0))
            {
                if ((!this.m_model.IsCohesiveOn) && (!this.m_model.IsNoncohesiveOn))
                {
                    this.m_model.IsCohesiveOn = true;
                    this.m_model.IsNoncohesiveOn = true;
                }
            }
            else
            {
                this.m_model.IsCohesiveOn = false;
                this.m_model.IsNoncohesiveOn = false;
            }
            if (this.m_model.IsCohesiveOn || this.m_model.IsNoncohesiveOn)
            {
                // Forces at least one class of each kind before sizing the sediment arrays.
                if (m_model.NSED == 0) m_model.NSED = 1;
                if (m_model.NSND == 0) m_model.NSND = 1;

                if (m_model.SedimentModule.IsSedZLJ) m_model.SedimentModule.ResizeArrays(m_model.Grid.LC, m_model.KB, m_model.NSED, m_model.NSND, m_model.SedZLJ.Bedload_Cutoff);
                else m_model.SedimentModule.ResizeArrays(m_model.Grid.LC, m_model.KB, m_model.NSED, m_model.NSND, -1);

                if (m_model.SedimentBed != null) m_model.SedimentBed.ResizeArrays(m_model.Grid.LC, m_model.KB, m_model.NSXD);
                if (m_model.SedZLJ != null) m_model.SedZLJ.ResizeArray();
            }

            // SEDZLJ path: non-cohesive classes are folded into NSED and NSND is zeroed. Example:
            // NSED = 2, NSND = 1 with NSEDFLUME = 0 becomes NSED = 3, NSEDFLUME = 1, NSND = 0.
            if (this.chkSediment.Checked && (this.cbxSediment.SelectedIndex > 0))
            {
                if (m_model.NSED == 0) m_model.NSED = 1;
                if (m_model.KB == 0) m_model.KB = 1;

                if ((m_model.SedimentBed.NSEDFLUME < 1) && (m_model.NSND > 0))
                {
                    m_model.SedimentBed.NSEDFLUME = 1;
                    m_model.NSED = m_model.NSED + m_model.NSND;
                    if (m_model.SedimentModule.IsSedZLJ) m_model.SedimentModule.ResizeArrays(m_model.Grid.LC, m_model.KB, m_model.NSED, m_model.NSND, m_model.SedZLJ.Bedload_Cutoff);
                    else m_model.SedimentModule.ResizeArrays(m_model.Grid.LC, m_model.KB, m_model.NSED, 0, -1);
                    if (m_model.SedimentBed != null) m_model.SedimentBed.ResizeArrays(m_model.Grid.LC, m_model.KB, m_model.NSXD);
                    if (m_model.SedZLJ != null) m_model.SedZLJ.ResizeArray();
                }
                else if (m_model.NSED == 0)
                {
                    m_model.NSED = 1;
                    if (m_model.SedimentModule.IsSedZLJ) m_model.SedimentModule.ResizeArrays(m_model.Grid.LC, m_model.KB, m_model.NSED, m_model.NSND, m_model.SedZLJ.Bedload_Cutoff);
                    else m_model.SedimentModule.ResizeArrays(m_model.Grid.LC, m_model.KB, m_model.NSED, 0, -1);
                    if (m_model.SedimentBed != null) m_model.SedimentBed.ResizeArrays(m_model.Grid.LC, m_model.KB, m_model.NSXD);
                    if (m_model.SedZLJ != null) m_model.SedZLJ.ResizeArray();
                }

                m_model.NSND = 0;
                m_model.IsCohesiveOn = true;

                // Switching from the EFDC layout to SEDZLJ flips the vertical order of the
                // initial-condition arrays.
                if (isSedOrg_Save) ReverseSedICArray();
            }
            else
            {
                // Leaving SEDZLJ, or turning sediment off, clears NSEDFLUME. The arrays are
                // flipped back only when the model started as SEDZLJ and EFDC sediment is now on.
                m_model.SedimentBed.NSEDFLUME = 0;

                if (!isSedOrg_Save)
                {
                    if (m_model.IsCohesiveOn || m_model.IsNoncohesiveOn)
                        ReverseSedICArray();
                }
            }

            //if the glacier model was selected but NSEDFLUMES > 0, make sure NSICM is still greater than zero
            if (this.chkSediment.Checked && (this.cbxSediment.SelectedIndex == 1) && (m_model.SedimentBed.NSEDFLUME == 0))
            {
                // Reached when SEDZLJ was chosen with NSND = 0 and NSEDFLUME still below 1, which
                // the branch above leaves at 0.
                m_model.SedZLJ.NSICM = 1;
                m_model.SedimentBed.NSEDFLUME = 1;
            }

            // Sediment inputs are read only when sediment was off at entry and is on now.
            if (!tempSedOn && m_model.IsSedimentOn)
            {
                if (m_model.SedimentBed.NSEDFLUME_Org > 1) m_model.SedimentBed.NSEDFLUME = m_model.SedimentBed.NSEDFLUME_Org; //there sometimes a net change due to the layer caps.
                m_model.ReadInputSediments(m_model.WorkPath, m_msg, m_diag);
            }

            if (this.chkToxics.Checked && (!this.m_model.IsToxicsOn))
            {
                // At least one toxic is needed before the toxic arrays are sized.
                if (m_model.NTOX == 0) m_model.NTOX = 1;

                this.m_model.ToxicModule.ResizeArrays();
                this.m_model.ReadInputToxics(this.m_model.WorkPath, m_msg, this.m_diag);
            }
            // Toxics stay off without sediment, even when their box is checked.
            this.m_model.IsToxicsOn = (this.m_model.IsSedimentOn && this.chkToxics.Checked);


            if (this.chkWaterQuality.Checked && (!this.m_model.IsWaterQualityOn))
            {
                this.m_model.WQModule.ResizeArrays();
                this.m_model.ReadInputWaterQuality(this.m_model.WorkPath, m_msg, this.m_diag);
            }
            this.m_model.IsWaterQualityOn = this.chkWaterQuality.Checked;

            if (this.chkShellfishFarm.Checked && (!this.m_model.IsShellfishFarmOn))
            {
                // The farm switch becomes 1 only with water quality also on.
                this.m_model.ISSFFARM = (this.m_model.IsWaterQualityOn && this.chkShellfishFarm.Checked) ? 1 : 0;
               
                this.m_model.ReadInputShellfish(this.m_model.WorkPath, m_msg, this.m_diag);
            }
            this.m_model.IsShellfishFarmOn = this.chkShellfishFarm.Checked;

            if (this.chkZooplankton.Checked && (!this.m_model.IsZooplanktonOn))
            {
                this.m_model.ReadInputZooplankton(this.m_model.WorkPath, m_msg, this.m_diag);
            }
            this.m_model.IsZooplanktonOn = this.chkZooplankton.Checked;

            if (this.chkWaves.Checked && (!this.m_model.IsWaveOn))
            {
                this.m_model.WaveModule.ResizeArray(this.m_model.Grid.LC);
                this.m_model.ReadInputWaves(this.m_model.WorkPath, m_msg, this.m_diag);
            }
            this.m_model.IsWaveOn = this.chkWaves.Checked;

            if (this.chkLPT.Checked && (!this.m_model.IsLPTOn))
            {
                
                this.m_model.ReadInputLPT(this.m_model.WorkPath, m_msg, this.m_diag);
            }
            this.m_model.IsLPTOn = this.chkLPT.Checked;

            // These two flags are copied with no arrays sized and no inputs read.
            this.m_model.IsMHKOn = this.chkMHK.Checked;
            this.m_model.IsPropWashOn = this.chkPropWash.Checked;



            this.m_model.IsEFDC_EVRALIX = rbnIsEFDCPlus.Checked;
            this.m_model.IsEFDC_GVC = rbnIsEFDCGVC.Checked;

            // Selecting GVC runs its initialisation each time OK is pressed with it chosen.
            if (this.m_model.IsEFDC_GVC)
            {
                this.m_model.InitializeGVC();
            }
            else if (this.m_model.IsEFDC_EVRALIX && this.m_model.IsWaterQualityOn)
            {
                // With the EVRALIX variant and water quality on, IWQLVL is capped at 1.
                if (this.m_model.WQModule.IWQLVL > 1) this.m_model.WQModule.IWQLVL = 1;
            }

            // Uses the atmospheric TEMBO when atmospheric series exist (NASER > 0), otherwise
            // TEMO, and always passes the absolute value.
            if ( m_model.NASER > 0) m_model.SetTEMPB(Math.Abs(m_model.AtmModule.TEMBO));
            else m_model.SetTEMPB(Math.Abs(m_model.TEMO));

            // Boundary arrays are resized to the final counts, after the sediment and toxics steps
            // may have changed NSED, NSND or NTOX.
            m_model.ResizeBoundaryArrays(m_model.NDYE, m_model.NSED, m_model.NSND, m_model.NTOX);

            // When ISCDCA[0] is 1 and IS2TIM is 0, the combo choice is ignored and anti-diffusion
            // is written as 0.
            int val = 0;
            if ((this.m_model.ISCDCA[0] == 1) && (this.m_model.HydroModule.IS2TIM == 0))
            {
                val = 0;
            }
            else
            {
                val = this.cbxOptions2.SelectedIndex;
            }

            // Index 0 of ISADAC and ISFCT is never written here; only indices 1 and up take the
            // combo value.
            for (int i = 1; i < this.m_model.ISADAC.Length; i++) this.m_model.ISADAC[i] = val;

            if ((this.m_model.ISCDCA[0] == 1) && (this.m_model.HydroModule.IS2TIM == 0))
            {
                val = 0;
            }
            else
            {
                val = this.cbxOptions3.SelectedIndex;
            }

            for (int i = 1; i < this.m_model.ISFCT.Length; i++) this.m_model.ISFCT[i] = val;

            // Prompts only if at least one module in the mods snapshot was on and is now off. On
            // Yes, series are cleared for every module that is off, including ones that were
            // already off.
            if ((!m_model.IsSalinityOn && mods[1])
                || (!m_model.IsTemperatureOn && mods[2])
                || (!m_model.IsDyeOn && mods[3])
                || (!m_model.IsCohesiveOn && mods[6])
                || (!m_model.IsNoncohesiveOn && mods[7])
                || (!m_model.IsWaterQualityOn && mods[8])
                || (!m_model.IsToxicsOn && mods[5])
                )
            {
                if (DialogService.Show("Do you want to remove the time series associate with the deactived module?",
                        "EFDC+ Module", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    if (!m_model.IsSalinityOn) m_model.SSER.Clear();
                    if (!m_model.IsTemperatureOn) m_model.TSER.Clear();
                    if (!m_model.IsDyeOn) m_model.DSER.Clear();
                    if (!m_model.IsWaterQualityOn) m_model.WQModule.CWQSR.Clear();
                    if (!m_model.IsCohesiveOn) m_model.SDSER.Clear();
                    if (!m_model.IsNoncohesiveOn) m_model.SNSER.Clear();
                    if (!m_model.IsToxicsOn)
                    {
                        m_model.TXDRY.Clear();
                        m_model.TXSER.Clear();
                        m_model.TXWET.Clear();
                    }
                }
            }

            (m_model.Form as frmModelControl).UpdateMenu();
        }

        /// <summary>
        /// Reverses the layer order of the bed initial conditions in each cell: fraction and mass
        /// for each of the NSXD classes, then thickness, wet density, porosity and void ratio. The
        /// last four are guarded by their own lengths. A second call restores the original order.
        /// </summary>
        void ReverseSedICArray()
        {
            EVRALIX.EFDC.SedimentModule Module = m_model.SedimentModule;
            for (int L = 0; L < m_model.Grid.LC; L++)
            {
                for (int mm = 0; mm < m_model.NSXD; mm++)
                {
                    // Reverse().ToArray() builds a new array, so the stored row is replaced rather
                    // than flipped in place.
                    Module.FractionIC[mm][L] = Module.FractionIC[mm][L].Reverse().ToArray();
                    Module.MassIC[mm][L] = Module.MassIC[mm][L].Reverse().ToArray();
                }

                if (L < Module.ThicknessIC.Length) Module.ThicknessIC[L] = Module.ThicknessIC[L].Reverse().ToArray();
                if (L < Module.WetDensityIC.Length) Module.WetDensityIC[L] = Module.WetDensityIC[L].Reverse().ToArray();
                if (L < Module.PorosityIC.Length) Module.PorosityIC[L] = Module.PorosityIC[L].Reverse().ToArray();
                if (L < Module.VoidRatioIC.Length) Module.VoidRatioIC[L] = Module.VoidRatioIC[L].Reverse().ToArray();
            }
        }

        /// <summary>
        /// btnOK carries DialogResult.OK, so the form closes after this handler. The model type and
        /// active quantities are refreshed only after GetControls has written every flag.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            this.GetControls();
            this.m_model.SetEFDC_Type();

            this.m_model.Parameters.ActivateQuantities();
        }

        /// <summary>
        /// Index 1 ("Ultimate-Quickest") disables both other options. ISQUICK is written to the
        /// model immediately, not on OK, and this also fires when SetControls sets the index.
        /// </summary>
        private void cbxOptions1_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.cbxOptions2.Enabled = !(this.cbxOptions1.SelectedIndex == 1);
            this.cbxOptions3.Enabled = !(this.cbxOptions1.SelectedIndex == 1);

            this.m_model.HydroModule.ISQUICK = this.cbxOptions1.SelectedIndex;
        }

        /// <summary>
        /// Without anti-diffusion (index 0) the flux-limiter choice is disabled. Nothing changes
        /// while the Ultimate-Quickest scheme is selected.
        /// </summary>
        private void cbxOptions2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.cbxOptions1.SelectedIndex == 1) return;

            if (this.cbxOptions2.SelectedIndex == 0)
            {
                this.cbxOptions3.Enabled = false;
            }
            else
            {
                this.cbxOptions3.Enabled = true;
            }
        }

        private void btnEFDC_Options_Click(object sender, EventArgs e)
        {
            // Opens the detailed input options modally, centred on m_parent.
            frmEFDCInputOptions dlg = new frmEFDCInputOptions(this.m_model);
            Utilities.SetControlCenter(this.m_parent, dlg);
            dlg.ShowDialog(this.m_parent);
        }

        /// <summary>
        /// firstLoad is set by frmModules_Load, so the first click on either radio button after
        /// loading skips the confirmation. Any later click asks first, and the button is unchecked
        /// if the answer is not OK.
        /// </summary>
        private void rbnIsEFDCPlus_Click(object sender, EventArgs e)
        {
            if(firstLoad)
            {
                firstLoad = false;
                return;
            }

            var val = DialogService.Show("You are currently configured to use the EPA GVC model. Do you want to proceed to select the EFDC+ model?", 
                                          "EFDC+ Model Selection");
            if (val == DialogResult.OK)
            {
                rbnIsEFDCPlus.Checked = true;
            }
            else
            {
                rbnIsEFDCPlus.Checked = false;
            }
        }

        private void rbnIsEFDCGVC_Click(object sender, EventArgs e)
        {
            if (firstLoad)
            {
                firstLoad = false;
                return;
            }

            var val = DialogService.Show("You are currently configured to use the EFDC+ model. Do you want to proceed to select the EPA GVC model?", 
                                          "EFDC+ Model Selection");
            if (val == DialogResult.OK)
            {
                rbnIsEFDCGVC.Checked = true;
            }
            else
            {
                rbnIsEFDCGVC.Checked = false;
            }
        }

        private void frmModules_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }

        /// <summary>
        /// Marks the request handled so the F1 help event does not go further.
        /// </summary>
        private void frmModules_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            CommonLib.ShowHelp(this);
            hlpevent.Handled = true;
        }

        private void chkSalinity_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Water quality depends on temperature. Unchecking temperature clears water quality,
        /// shellfish farm and zooplankton; clearing water quality also fires its own handler, which
        /// disables the last two.
        /// </summary>
        private void chkTemperature_CheckedChanged(object sender, EventArgs e)
        {
            this.chkWaterQuality.Enabled = this.chkTemperature.Checked;

            if (!this.chkTemperature.Checked) //checks if temp is checked
            {
                this.chkWaterQuality.Checked = false;
                this.chkShellfishFarm.Checked = false;
                this.chkZooplankton.Checked = false;
            }
        }

        private void chkDye_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void chkToxics_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shellfish farm and zooplankton can be used only while water quality is checked.
        /// </summary>
        private void chkWaterQuality_CheckedChanged(object sender, EventArgs e)
        {
            this.chkShellfishFarm.Enabled = this.chkWaterQuality.Checked;
            this.chkZooplankton.Enabled = this.chkWaterQuality.Checked;

            if (!this.chkWaterQuality.Checked)
            {
                this.chkShellfishFarm.Checked = false;
                this.chkZooplankton.Checked = false;
            }
        }

        private void chkShellfish_CheckedChanged(object sender, EventArgs e)
        {
          
        }

        private void chkWaves_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void chkLPT_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Set true in frmModules_Load and cleared by the first click on either model radio button.
        /// </summary>
        bool firstLoad = false;   
        /// <summary>
        /// True only while frmModules_Load replays handlers, so SedimentChanged does not prompt
        /// then.
        /// </summary>
        bool isloading = false;   
        /// <summary>
        /// Runs after SetControls when the model constructor is used. It replays the temperature
        /// and sediment handlers so dependent boxes follow the loaded values, then sizes the status
        /// bar from the font height.
        /// </summary>
        private void frmModules_Load(object sender, EventArgs e)
        {
            firstLoad = true;
            isloading = true;

            toolStripStatusLabel1.Height = this.btnOK.Height - 4;
            toolStripProgressBar1.Height = this.btnOK.Height - 4;

            this.statusStrip1.Height = this.btnCancel.Height;

            this.chkTemperature_CheckedChanged(sender, e);
            chkSediment_CheckedChanged(sender, e);

            isloading = false;

            EVRALIX.Common.CommonLib.SetStatusBarSize(this.panel1, this.statusStrip1, this.FontHeight);            
        }

        /// <summary>
        /// Choosing GVC clears a SEDZLJ sediment setup (box unchecked, combo back to "EFDC") and
        /// unchecks shellfish farm, zooplankton, waves and particle tracking.
        /// </summary>
        private void rbnIsEFDCGVC_CheckedChanged(object sender, EventArgs e)
        {
            if (rbnIsEFDCGVC.Checked)
            {
                if (this.chkSediment.Checked && (this.cbxSediment.SelectedIndex == 1))
                {
                    this.chkSediment.Checked = false;
                    this.cbxSediment.SelectedIndex = 0;
                }
                this.chkShellfishFarm.Checked = false;
                this.chkZooplankton.Checked = false;
                this.chkWaves.Checked = false;
                this.chkLPT.Checked= false;

            }
        }
        /// <summary>
        /// Filled in SetControls with a cloned copy of ISCDCA.
        /// </summary>
        int[] ISCDCA_backup;

        /// <summary>
        /// The sediment option combo is shown, and toxics enabled, only while sediment is checked.
        /// </summary>
        private void chkSediment_CheckedChanged(object sender, EventArgs e)
        {
            this.cbxSediment.Visible = this.chkSediment.Checked;
            this.chkToxics.Enabled = this.chkSediment.Checked;

            SedimentChanged();
        }

        /// <summary>
        /// Asks only when sediment is being unchecked with the EFDC option and the model has both
        /// cohesive (NSED) and non-cohesive (NSND) classes. On Yes the bed is updated right away,
        /// before OK.
        /// </summary>
        void SedimentChanged()
        {
            if (isloading)
                return;

            //If not turning sediment online, ask if cohesives should be turned off
            if (!this.chkSediment.Checked && (this.cbxSediment.SelectedIndex == 0)
                 && (m_model.NSED > 0) && (m_model.NSND > 0)
                 && DialogService.Show("Do you want to update the sediment bed based on the removal of Cohesives/Non-Cohesives from the model?",
                        "EFDC+ Module", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                m_model.SedimentBed.TurnOffCohesiveOrNonConhesive(true);
            }
        }

        private void cbxSediment_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Puts back the ISCDCA array captured in SetControls.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.m_model.ISCDCA = ISCDCA_backup;
        }
    }
}
