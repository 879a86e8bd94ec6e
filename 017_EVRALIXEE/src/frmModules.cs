/*
 * Presents a dialog that turns the model's modules on and off and picks the global transport
 * scheme, reading the current state from an EFDC.Model and writing it back on OK. SetControls
 * copies model flags into the checkboxes, radio buttons and the three transport combo boxes, then
 * a license level limits which boxes can be changed. Checkbox handlers keep dependent boxes
 * consistent while the dialog is open, so temperature gates eutrophication and sediment gates
 * chemical fate. GetControls runs from the OK button and, for each module newly turned on, resizes
 * its arrays and reads its input before setting its flag. Switching between the two sediment
 * options also merges sediment classes and copies bed initial conditions between the two sediment
 * strategies in reversed order.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using static EVRALIX.Data.Helpers;
using EVRALIX.EE.Properties;
using EVRALIX.Data.InputDataModels.Tracers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Modules;

using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    /// <summary>
    /// This is the EFDC Modules form.
    /// </summary>
    public partial class frmModules : frmBase
    {
        # region Private Properties
        private EFDC.Model m_model = null;
        private Form m_parent = null;
        private IODiagnostic m_diag;
        /// <summary>
        /// Set by frmModules_Load; the next Click on either model radio button clears it and
        /// returns without asking, so only later clicks raise the confirmation prompt.
        /// </summary>
        private bool firstLoad = false;
        /// <summary>
        /// True only inside frmModules_Load, so SedimentChanged skips its prompt while the handlers
        /// are replayed to sync enabled states.
        /// </summary>
        private bool isloading;
        /// <summary>
        /// Suppresses the defaults that cbxOptions1_SelectedIndexChanged pushes into the other two
        /// combo boxes while SetControls restores stored values.
        /// </summary>
        private bool isLoadingTransportOptions;
        /// <summary>
        /// Records, when the dialog opens with NSEDFLUME not positive, whether any SedZLJ, cohesive
        /// or non-cohesive class was enabled; it is false when NSEDFLUME is positive. GetControls
        /// uses it to decide whether and in which direction ReverseSedICArray copies bed initial
        /// conditions.
        /// </summary>
        private bool isSedOrg_Save = true;

        /// <summary>
        /// NSEDFLUME as it was when SetControls ran; GetControls puts it back when sediment is
        /// newly turned on and it was above 1.
        /// </summary>
        private int NSEDFLUME_Org = 0;
        /// <summary>
        /// Message text passed to every ReadInput call in GetControls.
        /// </summary>
        private string m_msg = "Reading ";

        #endregion

        public event EventHandler OnRefreshData;

        /// <summary>
        /// Constructor.
        /// </summary>
        public frmModules()
        {
            InitializeComponent();
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);
            // Attached in addition to frmModules_Load, which the designer wires, so both run when
            // the form is first shown.
            this.Load += new System.EventHandler(this.OnLoad);
        }

        private void OnLoad(object sender, System.EventArgs e)
        {
            // Routes IODiagnostic status text and progress to this form's status strip; the
            // handler then unsubscribes itself so the link is made only once.
            IODiagnostic.Instance.LinkToForm(this, statusStrip1, toolStripStatusLabel1, toolStripProgressBar1.ProgressBar, true);
            this.Load -= new System.EventHandler(this.OnLoad);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="model"></param>
        public frmModules(EFDC.Model model) : this()
        {
            // Runs before the form is shown, so all check states are in place before
            // frmModules_Load re-derives the dependent enabled states.
            SetControls(model);
        }

        /// <summary>
        /// This is the method to set the controls on this form.
        /// </summary>
        /// <param name="model"></param>
        public void SetControls(EFDC.Model model)
        {
            // With a null model the controls keep their designer defaults and m_model stays null,
            // which GetControls treats as nothing to save.
            if (model == null) { return; }

            // m_model must be assigned before any control below is set, because
            // cbxOptions1_SelectedIndexChanged writes through m_model when its index changes.
            m_model = model;
            NSEDFLUME_Org = model.SedimentBed.NSEDFLUME;

            //Transport Options tab
            chkSalinity.Checked = m_model.IsSalinityOn;
            chkTemperature.Checked = m_model.IsTemperatureOn;
            chkDye.Checked = m_model.TracerModule.Enabled;
            // cbxSediment index 0 is the EFDC option and index 1 is SEDZLJ; 0 is the default when
            // sediment is off.
            cbxSediment.SelectedIndex = 0;

            // A non-positive NSEDFLUME is read as the EFDC option, so the box shows whether
            // SedZLJ, cohesive or non-cohesive transport is enabled; a positive value selects
            // SEDZLJ and shows SedimentModule.Enabled.
            if (model.SedimentBed.NSEDFLUME <= 0)
            {
                chkSediment.Checked = m_model.SedimentModule.SedZLJ.Enabled || m_model.SedimentModule.SedOrg.Cohesives.Enabled || m_model.SedimentModule.SedOrg.NonCohesives.Enabled;
                if (chkSediment.Checked) cbxSediment.SelectedIndex = 0;
                isSedOrg_Save = m_model.SedimentModule.SedZLJ.Enabled || m_model.SedimentModule.SedOrg.Cohesives.Enabled || m_model.SedimentModule.SedOrg.NonCohesives.Enabled;
            }
            else
            {
                chkSediment.Checked = m_model.SedimentModule.Enabled;
                if (chkSediment.Checked) cbxSediment.SelectedIndex = 1;
                isSedOrg_Save = false;
            }
			
            chkToxics.Checked = m_model.ChemFate.Enabled;
            chkWaves.Checked = m_model.IsWaveOn;
            chkLPT.Checked = m_model.IsLPTOn;
            chkWaterQuality.Checked = m_model.IsWaterQualityOn;
            chkMHK.Checked = m_model.IsMHKOn;
            chkPropWash.Checked = m_model.IsPropWashOn;
            
            // If neither flag is set, both radio buttons stay unchecked. The GVC button is then
            // disabled, so it can be shown checked but not picked by the user.
            if (m_model.IsEFDC_EVRALIX)
            {
                rbnIsEFDCPlus.Checked = true;
            }
            else if (m_model.IsEFDC_GVC)
            {
                rbnIsEFDCGVC.Checked = true;
            }
            rbnIsEFDCGVC.Enabled = false;

            // Element 1 of ISCDCA is cleared here; GetControls later overwrites every element with
            // the cbxOptions1 index.
            m_model.ISCDCA[ 1] = 0;
            isLoadingTransportOptions = true;
            // Restores the advection choice; isLoadingTransportOptions is set first so the change
            // handler does not overwrite the two dependent combo boxes.
            cbxOptions1.SelectedIndex = m_model.JsonInputData.Constituents.GlobalTransport.Option;
            var hasActiveConstituent = -1;
            var activeAntiDiffusion = -1;
            var hasAntiDiffusion = -1;
            var hasFluxCorrector = -1;
            // Scans constituent slots 1 through 8; slots for which GetConstituentControl returns
            // null are skipped.
            for (var i = 1; i < 9; i += 1)
            {
                dynamic constituent = m_model.GetConstituentControl(i);
                if (constituent != null)
                {
                    // Out-of-range values are reset to 0 in the model itself, keeping
                    // AntiDiffusion within the three cbxOptions2 entries (0 to 2) and
                    // FluxCorrector within the two cbxOptions3 entries (0 or 1).
                    if (constituent.AntiDiffusion < 0 || constituent.AntiDiffusion > 2)
                    {
                        constituent.AntiDiffusion = 0;
                    }
                    if (constituent.FluxCorrector < 0 || constituent.FluxCorrector > 1)
                    {
                        constituent.FluxCorrector = 0;
                    }
                    int antiDiffusion = (int)constituent.AntiDiffusion;
                    int fluxCorrector = (int)constituent.FluxCorrector;
                    // Maximums are kept over all constituents and, separately, over active ones;
                    // hasActiveConstituent holds the largest active AntiDiffusion and
                    // activeAntiDiffusion the largest active FluxCorrector.
                    hasAntiDiffusion = Math.Max(hasAntiDiffusion, antiDiffusion);
                    hasFluxCorrector = Math.Max(hasFluxCorrector, fluxCorrector);
                    if (constituent.IsActive)
                    {
                        hasActiveConstituent = Math.Max(hasActiveConstituent, antiDiffusion);
                        activeAntiDiffusion = Math.Max(activeAntiDiffusion, fluxCorrector);
                    }
                }
            }
            // When no constituent is active the maximums over all constituents are used. Example:
            // an active constituent with AntiDiffusion 1 and FluxCorrector 0 plus an inactive one
            // with 2 and 1 gives indexes 1 and 0; with only the inactive one it gives 2 and 1.
            if (hasActiveConstituent < 0)
            {
                hasActiveConstituent = hasAntiDiffusion;
                activeAntiDiffusion = hasFluxCorrector;
            }
            // Math.Max turns the -1 left when no constituent control exists into index 0.
            cbxOptions2.SelectedIndex = Math.Max(0, hasActiveConstituent);
            cbxOptions3.SelectedIndex = Math.Max(0, activeAntiDiffusion);
            // With the second advection scheme both correction options are forced to their first
            // entry, matching what cbxOptions1_SelectedIndexChanged sets on a user change.
            if (cbxOptions1.SelectedIndex == 1)
            {
                cbxOptions2.SelectedIndex = 0;
                cbxOptions3.SelectedIndex = 0;
            }
            isLoadingTransportOptions = false;
            UpdateTransportOptionStates();

            // Runs last so the license level decides the enabled state of the module boxes set
            // above.
            SetControls4DemoLicense();
        }

        /// <summary>
        /// Sets which module checkboxes the user may change for Act_Program.DemoLevel. Level 1
        /// leaves only salinity, custom tracers and particle tracking changeable; level 3 locks all
        /// ten listed boxes; level 2 and any other value enable all ten. Only level 1 touches the
        /// shellfish and zooplankton boxes. frmModules_Load later recomputes the eutrophication and
        /// chemical fate boxes from the temperature and sediment checks.
        /// </summary>
        private void SetControls4DemoLicense()
        {

            if (Act_Program.DemoLevel == 1)
            {
                chkSalinity.Enabled = true;
                chkTemperature.Enabled = false;
                chkDye.Enabled = true;
                chkShellfishFarm.Enabled = false;
                chkZooplankton.Enabled = false;
                chkSediment.Enabled = false;
                chkToxics.Enabled = false;
                chkWaterQuality.Enabled = false;
                chkWaves.Enabled = false;
                chkLPT.Enabled = true;
                chkPropWash.Enabled = false;
                chkMHK.Enabled = false;
            }
            else if (Act_Program.DemoLevel == 2)
            {
                chkSalinity.Enabled = true;
                chkTemperature.Enabled = true;
                chkDye.Enabled = true;
                chkSediment.Enabled = true;
                chkToxics.Enabled = true;
                chkWaterQuality.Enabled = true;
                chkWaves.Enabled = true;
                chkLPT.Enabled = true;
                chkPropWash.Enabled = true;
                chkMHK.Enabled = true;
            }
            else if (Act_Program.DemoLevel == 3)
            {
                chkSalinity.Enabled = false;
                chkTemperature.Enabled = false;
                chkDye.Enabled = false;
                chkSediment.Enabled = false;
                chkToxics.Enabled = false;
                chkWaterQuality.Enabled = false;
                chkWaves.Enabled = false;
                chkLPT.Enabled = false;
                chkPropWash.Enabled = false;
                chkMHK.Enabled = false;
            }
            else
            {
                chkSalinity.Enabled = true;
                chkTemperature.Enabled = true;
                chkDye.Enabled = true;
                chkSediment.Enabled = true;
                chkToxics.Enabled = true;
                chkWaterQuality.Enabled = true;
                chkWaves.Enabled = true;
                chkLPT.Enabled = true;
                chkPropWash.Enabled = true;
                chkMHK.Enabled = true;
            }
        }

        /// <summary>
        /// This is the method to get the controls on this form.
        /// </summary>
        public void GetControls()
        {
            // Nothing is written when SetControls never received a model.
            if (m_model == null) { return; }

            //Transport Options tab
            if (chkSalinity.Checked && !m_model.IsSalinityOn)
            {
                m_model.SaltModule.ResizeIcArrays();
                m_model.SaltModule.ReadInputSalinity(m_model.WorkPath, m_msg, m_model);
            }
            m_model.SaltModule.Enabled = chkSalinity.Checked;
            if (chkTemperature.Checked && !m_model.IsTemperatureOn)
            {
                m_model.TempModule.ResizeIcArrays();
                m_model.TempModule.ReadInputTemperature(m_model.WorkPath, m_msg, m_model);
            }
            m_model.TempModule.Enabled = chkTemperature.Checked;
            if (chkDye.Checked && !m_model.TracerModule.Enabled)
            {
                m_model.TracerModule.ReadInputDye(m_model.WorkPath, m_msg, m_model);
            }
            // Restart read and write flags follow the tracer state only when it changes: 1 when
            // tracers are turned on, 0 when turned off; an unchanged state leaves existing flags
            // alone.
            if (chkDye.Checked != m_model.TracerModule.Enabled)
            {
                m_model.TracerModule.ControlData.Restart.InFlag = (chkDye.Checked) ? 1 : 0;
                m_model.TracerModule.ControlData.Restart.OutFlag = (chkDye.Checked) ? 1 : 0;
            }
            m_model.TracerModule.Enabled = chkDye.Checked;
            m_model.TracerModule.ControlData.IsActive = m_model.TracerModule.Enabled;

            // Captured before any sediment flag changes so the step further down can tell whether
            // sediment was newly turned on.
            bool oldSedFlag = m_model.IsSedimentOn;

            //cohesive and non-cohesive
            if (chkSediment.Checked && cbxSediment.SelectedIndex == 0)
            {
                if (!m_model.SedimentModule.SedZLJ.Enabled 
                    && !m_model.SedimentModule.SedOrg.Cohesives.Enabled 
                    && !m_model.SedimentModule.SedOrg.NonCohesives.Enabled )
                {
                    m_model.SedimentModule.SedOrg.Cohesives.Enabled = true;
                    m_model.SedimentModule.SedOrg.NonCohesives.Enabled = true;
                }
            }
            else
            {
                m_model.SedimentModule.SedOrg.Cohesives.Enabled = false;
                m_model.SedimentModule.SedOrg.NonCohesives.Enabled = false;
            }


            if (m_model.SedimentModule.SedZLJ.Enabled || m_model.SedimentModule.SedOrg.Cohesives.Enabled || m_model.SedimentModule.SedOrg.NonCohesives.Enabled)
            {
                // Each enabled class needs at least one size class, so a zero NSED or NSND becomes
                // 1 before arrays are resized. The SEDZLJ strategy passes its bedload size cutoff
                // to ResizeArrays; the other passes -1.
                if ((m_model.SedimentModule.SedZLJ.Enabled || m_model.SedimentModule.SedOrg.Cohesives.Enabled) && m_model.NSED == 0) { m_model.NSED = 1; }
                if (m_model.SedimentModule.SedOrg.NonCohesives.Enabled && m_model.NSND == 0) { m_model.NSND = 1; }

                if (m_model.SedimentModule.IsSedZLJ)
                {
                    m_model.SedimentModule.ResizeArrays(m_model.Grid.LC, m_model.KB, m_model.NSED, m_model.NSND, m_model.SedimentModule.SedZLJ.ControlData.Bedload.SizeCutoff);
                }
                else
                {
                    m_model.SedimentModule.ResizeArrays(m_model.Grid.LC, m_model.KB, m_model.NSED, m_model.NSND, -1);
                }

                if (m_model.SedimentBed != null) { m_model.SedimentBed.ResizeArrays(m_model.Grid.LC, m_model.KB, m_model.NSXD); }
                if (m_model.SedimentModule.SedZLJ != null) { m_model.SedimentModule.SedZLJ.ResizeArray(); }
            }

            // SEDZLJ path. NSED and KB are raised to at least 1 since this option needs one
            // cohesive class and one bed layer.
            if (chkSediment.Checked && cbxSediment.SelectedIndex == 1)
            {
                if (m_model.NSED == 0) { m_model.NSED = 1; } //SEDZLJ requires as least one cohesive
                if (m_model.KB == 0) { m_model.KB = 1; } //SEDZLJ requires as least one layer

                // Switching to SEDZLJ folds non-cohesive classes into the cohesive count. Example:
                // NSED 2 and NSND 3 give NSED 5, arrays resized for 5 cohesive and 0 non-cohesive
                // classes, and NSEDFLUME set to 1.
                if (m_model.SedimentBed.NSEDFLUME < 1 && m_model.NSND > 0)
                {
                    int oldc = m_model.NSED;
                    int oldNc = m_model.NSND;
                    int allsize = oldc + oldNc;
                    m_model.SedimentBed.NSEDFLUME = 1;
                    m_model.NSED = allsize;
                    m_model.SedimentModule.ResizeArrays(m_model.Grid.LC, m_model.KB, allsize, 0, m_model.SedimentModule.SedZLJ.ControlData.Bedload.SizeCutoff);

                    if (m_model.SedimentBed != null) { m_model.SedimentBed.ResizeArrays(m_model.Grid.LC, m_model.KB, allsize); }
                    if (m_model.SedimentModule.SedZLJ != null) { m_model.SedimentModule.SedZLJ.ResizeArray(); }
                }
                else if (m_model.NSED == 0)
                {
                    m_model.NSED = 1; //SEDZLJ requires as least one cohesive
                    if (m_model.SedimentModule.IsSedZLJ)
                    {
                        m_model.SedimentModule.ResizeArrays(m_model.Grid.LC, m_model.KB, m_model.NSED, m_model.NSND, m_model.SedimentModule.SedZLJ.ControlData.Bedload.SizeCutoff);
                    }
                    else
                    {
                        m_model.SedimentModule.ResizeArrays(m_model.Grid.LC, m_model.KB, m_model.NSED, 0, -1);
                    }
                    if (m_model.SedimentBed != null) { m_model.SedimentBed.ResizeArrays(m_model.Grid.LC, m_model.KB, m_model.NSXD); }
                    if (m_model.SedimentModule.SedZLJ != null) { m_model.SedimentModule.SedZLJ.ResizeArray(); }
                }

                // After the merge no non-cohesive classes remain, and the cohesive flag is kept
                // on.
                m_model.NSND = 0;
                m_model.SedimentModule.SedOrg.Cohesives.Enabled = true; //SEDZLJ automatically adds a class of cohesive

                // Bed initial conditions are carried from SedOrg to SedZLJ only when the dialog
                // opened with EFDC sediment active.
                if (isSedOrg_Save)
                    ReverseSedICArray();

            }
            else
            {
                // Any choice other than SEDZLJ clears NSEDFLUME, which SetControls reads as the
                // EFDC option next time.
                m_model.SedimentBed.NSEDFLUME = 0;

                // When the dialog did not open with EFDC sediment active, bed initial conditions
                // are copied from SedZLJ to SedOrg if any sediment class is now on.
                if (isSedOrg_Save == false)
                {
                    if (m_model.SedimentModule.SedZLJ.Enabled || m_model.SedimentModule.SedOrg.Cohesives.Enabled || m_model.SedimentModule.SedOrg.NonCohesives.Enabled)
                        ReverseSedICArray();
                }
            }

            // Reached when SEDZLJ is chosen but the merge branch did not run, for example
            // NSEDFLUME 0 and NSND 0; NSEDFLUME and NSICM are set to 1 so the choice is recorded.
            if (chkSediment.Checked && cbxSediment.SelectedIndex == 1 && m_model.SedimentBed.NSEDFLUME == 0)
            {
                m_model.SedimentModule.SedZLJ.NSICM = 1;
                m_model.SedimentBed.NSEDFLUME = 1;
            }

            // Sediment input is read only on an off-to-on change; a stored NSEDFLUME above 1 is
            // put back first so the read uses the original setting.
            if (oldSedFlag == false && m_model.IsSedimentOn)
            {
                if (NSEDFLUME_Org > 1)
                {
                    m_model.SedimentBed.NSEDFLUME = NSEDFLUME_Org;
                }
                m_model.SedimentModule.ReadInputSediments(m_model.WorkPath, m_msg, m_model);
            }

            // A zero class count is raised to 1 so the arrays and toxics input have at least one
            // chemical class.
            if (chkToxics.Checked && !m_model.ChemFate.Enabled)
            {
                if (m_model.ChemFate.ClassCount == 0)
                {
                    m_model.ChemFate.ClassCount = 1;
                }
                m_model.ChemFate.ResizeArrays(m_model.ChemFate.ClassCount);
                m_model.ChemFate.ReadInputToxics(m_model.WorkPath, m_msg, m_model);
            }
            // Chemical fate stays off without sediment even if its box is checked, matching the UI
            // rule that the box is enabled only with sediment.
            m_model.ChemFate.Enabled = m_model.IsSedimentOn && chkToxics.Checked;

            //if constituents is active, arrays resize in control setting changed.
            if (chkWaterQuality.Checked && !m_model.IsWaterQualityOn)
            {
                m_model.WQModule.ResizeArrays();
                m_model.WQModule.ReadInputWaterQuality(m_model.WorkPath, m_msg, m_model);
            }
            m_model.WQModule.Enabled = chkWaterQuality.Checked;

            // Newly enabled waves resize every wave array to the grid cell count LC before reading
            // input.
            if (chkWaves.Checked && !m_model.IsWaveOn)
            {
                m_model.WaveModule.Resize(ResizeKind.all, m_model.Grid.LC);
                m_model.WaveModule.ReadInputWaves(m_model.WorkPath, m_msg, m_model);
            }
            m_model.WaveModule.Enabled = chkWaves.Checked;

            if (chkLPT.Checked && !m_model.IsLPTOn)
            {
                m_model.LPTModule.ReadInputLPT(m_model.WorkPath, m_msg, m_model);
            }
            // Particle tracking is switched by setting ISPD to 1 or 0.
            m_model.LPTModule.ControlData.ISPD = (chkLPT.Checked) ? 1 : 0;

            m_model.IsMHKOn = chkMHK.Checked;
            m_model.PropWash.Enabled = chkPropWash.Checked;
            
            // Both model flags copy the radio buttons, so both are false if neither is checked.
            // GVC runs InitializeGVC; EFDC+ with water quality on clamps an IWQLVL above 1 down to
            // 1.
            m_model.IsEFDC_EVRALIX = rbnIsEFDCPlus.Checked;
            m_model.IsEFDC_GVC = rbnIsEFDCGVC.Checked;
            if (m_model.IsEFDC_GVC)
            {
                m_model.InitializeGVC();
            }
            else if (m_model.IsEFDC_EVRALIX && m_model.IsWaterQualityOn && m_model.WQModule.IWQLVL > 1)
            {
                m_model.WQModule.IWQLVL = 1;
            }

            // The bed temperature is set to the constant initial value when Icflag is 0 or no bed
            // temperature array exists yet. Boundary arrays are then resized to the current
            // tracer, sediment, toxic and water-quality counts.
            var tempIc = m_model.TempModule.ControlData.BedHeat.InitialConditions;
            if (tempIc.Icflag == 0 || m_model.AtmModule.TBed == null)
            {
                m_model.AtmModule.SetTEMB(tempIc.IcConstant);
            }
            
            // Resize Boundary Condition Update arrays
            m_model.BoundaryConditionRepository.ResizeBoundaryArrays(m_model.TracerModule.ClassCount
                , m_model.NSED
                , m_model.NSND
                , m_model.ChemFate.ClassCount
                , m_model.WQModule.NWQV);

            // Every ISCDCA entry takes the cbxOptions1 index, then the two correction settings go
            // to each constituent control; the menu is refreshed last so it reflects the new
            // module set.
            for (var i = 0; i < m_model.ISCDCA.Length; i += 1)
            {
                m_model.ISCDCA[i] = cbxOptions1.SelectedIndex;
            }
            ApplyConstituentTransportOptions();

            (m_model.Form as frmModelControl).UpdateMenu();
        }
        
        /// <summary>
        /// This is the method to reverse sand and solids using for river backwater study
        /// </summary>
        private void ReverseSedICArray()
        {
            // Direction follows isSedOrg_Save: from SedOrg to SedZLJ when the dialog opened with
            // EFDC sediment active, the opposite otherwise. Destination arrays are resized to LC
            // cells, KB layers and NSXD classes first.
            ISedimentStrategy srcObj = (isSedOrg_Save) ? m_model.SedimentModule.SedOrg : m_model.SedimentModule.SedZLJ;
            ISedimentStrategy dscObj = (isSedOrg_Save) ? m_model.SedimentModule.SedZLJ : m_model.SedimentModule.SedOrg;

            dscObj.ResizeBedICArrays(m_model.Grid.LC, m_model.KB, m_model.NSXD);

            // For each cell, every per-class fraction and mass array and the thickness, wet
            // density, porosity and void ratio arrays are copied in reversed element order, e.g.
            // [0.1, 0.3, 0.6] becomes [0.6, 0.3, 0.1]. Null source entries are skipped and leave
            // the resized destination slot as it is; source arrays are not changed.
            for (int l = 0; l < m_model.Grid.LC; l++)
            {
                for (int m = 0; m < m_model.NSXD; m++)
                {
                    if (srcObj.FractionIC != null && srcObj.FractionIC[m] != null && srcObj.FractionIC[m][l] != null)
                    {
                        dscObj.FractionIC[m][l] = ((float[])srcObj.FractionIC[m][l].Clone()).AsEnumerable().Reverse().ToArray();
                    }

                    if (srcObj.MassIC != null && srcObj.MassIC[m] != null && srcObj.MassIC[m][l] != null)
                    {
                        dscObj.MassIC[m][l] = ((float[])srcObj.MassIC[m][l].Clone()).AsEnumerable().Reverse().ToArray();
                    }
                }

                if (srcObj.ThicknessIC != null && srcObj.ThicknessIC[l] != null)
                {
                    dscObj.ThicknessIC[l] = ((float[])srcObj.ThicknessIC[l].Clone()).AsEnumerable().Reverse().ToArray();
                }

                if (srcObj.WetDensityIC != null && srcObj.WetDensityIC[l] != null)
                {
                    dscObj.WetDensityIC[l] = ((float[])srcObj.WetDensityIC[l].Clone()).AsEnumerable().Reverse().ToArray();
                }

                if (srcObj.PorosityIC != null && srcObj.PorosityIC[l] != null)
                {
                    dscObj.PorosityIC[l] = ((float[])srcObj.PorosityIC[l].Clone()).AsEnumerable().Reverse().ToArray();
                }

                if (srcObj.VoidRatioIC != null && srcObj.VoidRatioIC[l] != null)
                {
                    dscObj.VoidRatioIC[l] = ((float[])srcObj.VoidRatioIC[l].Clone()).AsEnumerable().Reverse().ToArray();
                }
            }
        }

        /// <summary>
        /// Event for btn OK to call GetControls mehtod.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Saves the controls, then updates the model type and active quantities. The designer
            // sets this button's DialogResult to OK, so the dialog closes after this handler
            // returns.
            GetControls();
            m_model.SetEFDC_Type();
            m_model.Parameters.ActivateQuantities();
        }

        # region first option

        /// <summary>
        /// A user change to advection sets the dependent boxes: index 0 turns on the first
        /// correction and flux limitation, index 1 turns both off. The chosen index is written to
        /// GlobalTransport.Option on every change, during loading too.
        /// </summary>
        private void cbxOptions1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!isLoadingTransportOptions) {
                if (cbxOptions1.SelectedIndex == 0)
                {
                    cbxOptions2.SelectedIndex = 1;
                    cbxOptions3.SelectedIndex = 1;
                }
                else if (cbxOptions1.SelectedIndex == 1)
                {
                    cbxOptions2.SelectedIndex = 0;
                    cbxOptions3.SelectedIndex = 0;
                }
            }
            UpdateTransportOptionStates();
            m_model.JsonInputData.Constituents.GlobalTransport.Option = cbxOptions1.SelectedIndex;
        }

        #endregion

        # region second option

        private void cbxOptions2_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateTransportOptionStates();
        }

        /// <summary>
        /// Index 1 in cbxOptions1 disables both correction boxes; otherwise the flux box is usable
        /// only when cbxOptions2 is past its first entry.
        /// </summary>
        private void UpdateTransportOptionStates()
        {
            var useFirstOrder = cbxOptions1.SelectedIndex == 1;
            cbxOptions2.Enabled = !useFirstOrder;
            cbxOptions3.Enabled = !useFirstOrder && cbxOptions2.SelectedIndex != 0;
        }

        /// <summary>
        /// Writes the same correction and flux settings to constituent slots 1 through 8; an index
        /// of -1 (no selection) is stored as 0.
        /// </summary>
        private void ApplyConstituentTransportOptions()
        {
            var useAdvanced = Math.Max(0, cbxOptions2.SelectedIndex);
            var useFlux = Math.Max(0, cbxOptions3.SelectedIndex);
            for (var i = 1; i < 9; i += 1)
            {
                dynamic constituent = m_model.GetConstituentControl(i);
                if (constituent != null)
                {
                    constituent.AntiDiffusion = useAdvanced;
                    constituent.FluxCorrector = useFlux;
                }
            }
        }

        #endregion

        #region radio buttons

        private void rbnIsEFDCPlus_Click(object sender, EventArgs e)
        {
            // The first click after frmModules_Load only clears firstLoad. Later clicks ask for
            // confirmation; OK keeps this button checked and any other answer unchecks it.
            if(firstLoad)
            {
                firstLoad = false;
                return;
            }
            else
            {
                var answer = DialogService.Show("You are currently configured to use the EPA GVC model. Do you want to proceed to select the EFDC+ model?", "EFDC+ Model Selection");

                if (answer == DialogResult.OK)
                {
                    rbnIsEFDCPlus.Checked = true;
                }
                else
                {
                    rbnIsEFDCPlus.Checked = false;
                }
            }
        }

        private void rbnIsEFDCGVC_Click(object sender, EventArgs e)
        {
            // Same confirmation rule as rbnIsEFDCPlus_Click, applied to the GVC button.
            if (firstLoad)
            {
                firstLoad = false;
                return;
            }
            else
            {
               var answer = DialogService.Show("You are currently configured to use the EFDC+ model. Do you want to proceed to select the EPA GVC model?", "EFDC+ Model Selection");

                if (answer == DialogResult.OK)
                {
                    rbnIsEFDCGVC.Checked = true;
                }
                else
                {
                    rbnIsEFDCGVC.Checked = false;
                }
            }
        }

        private void rbnIsEFDCGVC_CheckedChanged(object sender, EventArgs e)
        {
            // Selecting GVC unchecks SEDZLJ sediment and resets the option to EFDC, and unchecks
            // shellfish, zooplankton, waves and particle tracking; other modules are kept.
            if (rbnIsEFDCGVC.Checked)
            {
                if (chkSediment.Checked && cbxSediment.SelectedIndex == 1)
                { chkSediment.Checked = false; cbxSediment.SelectedIndex = 0; }

                chkShellfishFarm.Checked = false;
                chkZooplankton.Checked = false;
                chkWaves.Checked = false;
                chkLPT.Checked = false;
            }
        }

        #endregion

        #region help
        private void frmModules_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            // The title-bar help button and F1 both open the same help through CommonLib.ShowHelp.
            CommonLib.ShowHelp(this);
        }
        private void frmModules_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control control = (Control)sender;
            CommonLib.ShowHelp(this);

            // Marks the F1 request handled so it is not passed on after help is shown.
            hlpevent.Handled = true;
        }
        #endregion

        private void chkSalinity_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void chkTemperature_CheckedChanged(object sender, EventArgs e)
        {
            // Eutrophication can only be chosen with temperature; unchecking temperature also
            // clears eutrophication and the shellfish and zooplankton boxes.
            chkWaterQuality.Enabled = chkTemperature.Checked;

            if(!chkTemperature.Checked)
            {
                chkWaterQuality.Checked = false;
                chkShellfishFarm.Checked = false;
                chkZooplankton.Checked = false;
            }
        }

        private void chkDye_CheckedChanged(object sender, EventArgs e)
        {
            // The tracer state and restart flags are written to the model in GetControls.
        }

        private void chkToxics_CheckedChanged(object sender, EventArgs e)
        {
            
        }

        private void chkWaterQuality_CheckedChanged(object sender, EventArgs e)
        {
            // Shellfish and zooplankton are enabled only with eutrophication and cleared when it
            // is turned off.
            chkShellfishFarm.Enabled = chkWaterQuality.Checked;
            chkZooplankton.Enabled = chkWaterQuality.Checked;

            if(!chkWaterQuality.Checked)
            {
                chkShellfishFarm.Checked = false;
                chkZooplankton.Checked = false;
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

        private void frmModules_Load(object sender, EventArgs e)
        {
            // The two handlers are replayed with isloading set so the dependent enabled states
            // match the checks restored by SetControls, without the sediment bed prompt.
            firstLoad = true;

            isloading = true;

            // Status items are sized from the button height before CommonLib.SetStatusBarSize fits
            // the panel to the font.
            toolStripStatusLabel1.Height = btnOK.Height - 4;
            toolStripProgressBar1.Height = btnOK.Height - 4;
            statusStrip1.Height = btnCancel.Height;

            chkTemperature_CheckedChanged(sender, e);
            chkSediment_CheckedChanged(sender, e);

            isloading = false;

            Common.CommonLib.SetStatusBarSize(panel1, statusStrip1, FontHeight);
        }

        private void chkSediment_CheckedChanged(object sender, EventArgs e)
        {
            // The sediment option list is visible and chemical fate selectable only while sediment
            // is checked.
            cbxSediment.Visible = chkSediment.Checked;
            chkToxics.Enabled = chkSediment.Checked;

            SedimentChanged();
        }

        private void SedimentChanged()
        {
            // Skipped while frmModules_Load replays the handler.
            if (isloading)
            {
                return;
            }

            // valid model formulation requires a cohesive model whenever a 
            // non-cohesive model is active
            if (!chkSediment.Checked
                && cbxSediment.SelectedIndex == 0
                && m_model.NSED > 0
                && m_model.NSND > 0)
            {
                // Asked only when sediment is turned off with the EFDC option while both cohesive
                // and non-cohesive classes exist; Yes calls TurnOffCohesiveOrNonConhesive(true) on
                // the bed, No leaves it unchanged.
                var result = DialogService.Show("Do you want to update the sediment bed based on the removal of Cohesives/Non-Cohesives from the model?", "EFDC+ Module", MessageBoxButtons.YesNo);
                if (result == DialogResult.Yes)
                {
                    m_model.SedimentBed.TurnOffCohesiveOrNonConhesive(true);
                }
            }
        }

        private void cbxSediment_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
    }
}
