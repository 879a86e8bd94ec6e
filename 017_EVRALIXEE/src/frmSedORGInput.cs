/*
 * Edits a model's sediment settings in a dialog. SetControls takes the model, keeps form-side
 * copies of its cohesive and non-cohesive class lists and class maxima, and runs its population
 * steps while isloading is set. The GetControls_ methods read the controls back: flags and numbers
 * go straight into the model's sediment module, while per-class edits go to the working copies,
 * which GetValues_Sed clones back into the model. ResizeModelArrays, reached through
 * GetControls_MajorSetting, compares the bed-layer and class counts typed by the user with the
 * model's, asks for confirmation, then resizes the class maxima and module arrays. Text boxes are
 * read with ParseTo and a default of 0 or 0.0.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Sediment;
using EVRALIX.Data.InputDataModels.Tracers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Modules;
using EVRALIX.Common.Repositories;
using EVRALIX.Data.Components;

namespace EVRALIX.EE
{
    /// <summary>
    ///     Summary description for frmSedORG.
    /// </summary>
    public partial class frmSedORGInput : frmBase
    {

        /// <summary>
        /// Working counts of bed layers, cohesive classes and non-cohesive classes;
        /// ResizeModelArrays compares them with the model's KB, NSED and NSND to detect a change.
        /// </summary>
        private int m_KB, m_NSED, m_NSND;
        /// <summary>
        /// True while SetControls runs its population steps, false otherwise.
        /// </summary>
        private bool isloading = false;

        /// <summary>
        /// Form-side copies of the class lists, cloned from the model in SetValues_Sed and cloned
        /// back in GetValues_Sed, so per-class edits reach the model only when GetValues_Sed runs.
        /// </summary>
        private EntityRepository<CohesiveClass> _mCohesiveClasses;
        private EntityRepository<NonCohesiveClass> _mNonCohesiveClasses;

        private ComboBox cmbCohSettling;
        private CheckBox chkHinderedSettling;
        private ComboBox cmbSndSettling;
        private EVRALIX.Controls.FlatScrollBar hsbNonCohesive;

        public frmSedORGInput()
        {
            InitializeComponent();
            Icons.ApplyDialogIcon(this);
        }

        /// <summary>
        /// Copies the working class lists and m_ClassMax into the sediment module; cloning again
        /// keeps later edits on the form apart from what the model holds.
        /// </summary>
        private void GetValues_Sed()
        {
            m_sed.ControlData.SedOrg.Cohesives.Classes = _mCohesiveClasses.Clone();
            m_sed.ControlData.SedOrg.NonCohesives.Classes = _mNonCohesiveClasses.Clone();
            m_sed.ClassMax = m_ClassMax;
        }

        /// <summary>
        /// Chains to the parameterless constructor so the controls exist before SetControls loads
        /// them; the refresh handler is stored after loading.
        /// </summary>
        public frmSedORGInput(EVRALIX.EFDC.Model model, EventHandler OnRefreshEventHandler) : this()
        {
            SetControls(model);
            OnRefreshData = OnRefreshEventHandler;
        }

        /// <summary>
        /// Needs m_sed, which SetControls assigns before calling this.
        /// </summary>
        private void SetValues_Sed()
        {
            _mCohesiveClasses = m_sed.ControlData.SedOrg.Cohesives.Classes.Clone();
            _mNonCohesiveClasses = m_sed.ControlData.SedOrg.NonCohesives.Classes.Clone();
            m_ClassMax = m_sed.ClassMax.DeepClone();
        }

        /// <summary>
        /// Initializes the input form
        /// </summary>
        /// <param name="model"></param>
        private void SetControls(EVRALIX.EFDC.Model model)
        {

            // With no model nothing is loaded and the module fields stay unset.
            if (model == null)
            {
                return;
            }

            isloading = true;

            m_model = model;
            m_sed = m_model.SedimentModule;
            m_org = m_model.SedimentModule.SedOrg;
            m_bed = m_model.SedimentBed;
           
            m_ClassMax = m_sed.ClassMax.DeepClone();


            // Working counts start equal to the model's, so ResizeModelArrays sees no change until
            // the text boxes differ.
            m_KB = model.KB;
            m_NSED = model.NSED;
            m_NSND = model.NSND;

            // Working copies are made before the population steps below run.
            SetValues_Sed();

            SetControls_General();

            SetControls_MajorSetting();
            SetControls_Cohesive();
            SetControls_NonCohSusp();
            SetControls_NonCohBedload();
            SetControls_MorphConsol();
            SetControls_BedProcesses();

            SetControls_IC();
            BindClassMax();

            // Opens on the first tab.
            tabSed.SelectedIndex = 0;

            isloading = false;
        }

        /// <summary>
        /// Applies the counts typed in txtKB, txtNSED and txtNSND; returns false when a zero count
        /// is refused or the user declines, true when counts are applied or unchanged. With alert
        /// false no check or prompt happens, so zero counts go straight through.
        /// </summary>
        private bool ResizeModelArrays(bool alert = true)
        {
            var oldKB = m_KB;
            var oldNsed = m_NSED;
            var oldNsnd = m_NSND;

            var newKb = txtKB.Text.ParseTo(0);
            var newNsed = txtNSED.Text.ParseTo(0);
            var newNsnd = txtNSND.Text.ParseTo(0);

            //if we are resizing and the layers are set to 0 and NSED = 0 and NSND = 0, give an warning
            if (alert)
            {
                // Zero layers, or zero classes of both kinds together, fail the check; for example
                // KB 3, NSED 0, NSND 2 passes.
                if (newKb == 0 || (newNsed + newNsnd) == 0)
                {
                    DialogService.Show("Please define at least one sediment bed layer and one sediment class.");
                    // Counts the model already holds (a bed just switched on has no layers yet) are
                    // kept and the other settings saved; a change to zero is refused.
                    return newKb == m_model.KB && newNsed == m_model.NSED && newNsnd == m_model.NSND;
                }
            }

            // Working counts are updated before the confirmation below and rolled back if the user
            // answers No.
            m_KB = newKb;
            m_NSED = newNsed;
            m_NSND = newNsnd;

            //ARBITRARY > 0
            if (m_KB > 0)
            {
                //ARBITRARY MAKE SURE THAT BETWEEN LAYERS IS 1 ON NON-ZERO LAYER COUNTS
                m_model.JsonInputData.Linkages.Explorer.SedimentBedFrequency = 1;
            }

            //IF THE LAYERS ARE NOT EQUAL THEN RESIZE
            if (m_KB != m_model.KB || m_NSED != m_model.NSED || m_NSND != m_model.NSND)
            {
                // Declining restores the previous working counts so the form stays in step with
                // the unchanged model.
                if (alert && DialogService.Show("You have made changes to the number of bed layers, cohesives, and/or non-cohesives. The system will attempt to reassign sediment boundary conditions and settings automatically. Do you wish to continue?", "Warning", MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    m_KB = oldKB;
                    m_NSED = oldNsed;
                    m_NSND = oldNsnd;
                    return false;
                }

                // m_ClassMax holds one entry per class of both kinds; for NSED 2 and NSND 3 it is
                // resized to 5. A change of layers alone leaves it as it is.
                if (m_NSED != m_model.NSED || m_NSND != m_model.NSND)
                {
                    var nsed = m_NSED + m_NSND;
                    ArrayResize.Resize1D(ref m_ClassMax, nsed);
                }
                // ResizeModuleArrays receives the new sediment counts alongside the model's
                // current tracer, chemical-fate and water-quality counts.
                m_model.KB = m_KB;
                m_model.ResizeModuleArrays(m_model.TracerModule.ClassCount, m_NSED, m_NSND, m_model.ChemFate.ClassCount, m_model.WQModule.NWQV);
            }

            return true;
        }

        #region Initial and Surface 
        #endregion
        /// <summary>
        /// Nothing after the resize runs when ResizeModelArrays refuses the counts or the user
        /// declines.
        /// </summary>
        private bool GetControls_MajorSetting(bool alert = true)
        {
            if (!ResizeModelArrays(alert))
            {
                return false;
            }

            // With more than one bed layer and ISPPH above zero, entry 4 of ISSPH and NPSPH is set
            // to 1.
            if (m_KB > 1)
            {
                // SEDIMENT CONSOLIDATION OPEN CONTROL
                if (m_model.Linkage.ISPPH > 0)
                {
                    m_model.Dummy.ISSPH[4] = 1;
                    m_model.Dummy.NPSPH[4] = 1;
                }
            }

            //this is not actually done but completes the sediment connection and dependencies depending on what the users do
            m_model.SedimentBed.SetTopLayer();

            return true;
        }

        /// <summary>
        /// Stores the selected initial-condition option; only option 0 also writes values, and
        /// BedInputUnits is set whichever option is chosen.
        /// </summary>
        private void GetControls_IC()
        {

            if (optIC0.Checked)
            {
                m_sed.ClassesIcFlag = 0;

                var sb = m_model.SedimentModule;

                // Fills IC for each class nn, cell l and layer k with that class's IcConstant; k
                // runs from the cell's KL less one up to KC less one, so KL 3 and KC 5 give k = 2,
                // 3, 4.
                for (var nn = 0; nn < m_model.NSXD; nn++)
                {
                    for (var l = 0; l < m_model.Grid.LC; l++)
                    {
                        for (var k = m_model.Grid.Cells[l].KL - 1; k < m_model.Grid.KC; k++)
                        {
                            sb.IC[nn][l][k] = (float)sb.Classes[nn].InitialConditionsWater.IcConstant;
                        }
                    }
                }
            }
            else if (optIC1.Checked)
            {
                m_sed.ClassesIcFlag = 1;

            }
            else if (optIC2.Checked)
            {
                m_sed.ClassesIcFlag = 2;

            }
            else if (optIC3.Checked)
            {
                m_sed.ClassesIcFlag = 3;
            }

            m_sed.ControlData.BedInputUnits = rbSMA.Checked ? 0 : 1;
        }

        /// <summary>
        /// Writes armoring, resuspension and hard-bottom settings; does nothing when the model has
        /// no sediment module.
        /// </summary>
        private void GetControls_BedProcesses()
        {
            if (m_model.SedimentModule != null)
            {

                var sb = m_model.SedimentModule.ControlData.SedOrg;

                // With no button of the group checked, op stays 0.
                var op = 0;
                if (optArmor0.Checked)
                {
                    op = 0;
                }
                else if (optArmor1.Checked)
                {
                    op = 1;
                }
                else if (optArmor2.Checked)
                {
                    op = 2;
                }
                sb.Armoring.IsNdAl = op;

                // IAlTyp changes only when one of its two buttons is checked; otherwise the stored
                // value stays.
                if (optArmorT0.Checked)
                {
                    sb.Armoring.IAlTyp = 0;
                }

                if (optArmorT1.Checked)
                {
                    sb.Armoring.IAlTyp = 1;
                }


                op = 0;
                if (optResuspension0.Checked)
                {
                    op = 0;
                }
                else if (optResuspension1.Checked)
                {
                    op = 1;
                }
                else if (optResuspension2.Checked)
                {
                    op = 2;
                }
                sb.Armoring.ISedEff = op;

                // Blank or unparsable coefficient or thickness text stores 0.0.
                sb.Armoring.CoehEff = txtCoefficient1.Text.ParseTo(0.0);
                sb.Armoring.CoehEff2 = txtCoefficient2.Text.ParseTo(0.0);
                sb.Armoring.HBedAl = txtActiveLayerThickness.Text.ParseTo(0.0);
                sb.Armoring.IAlStup = chkStartUp.Checked ? 1 : 0;

                m_model.SedimentModule.ControlData.HardBottomOption = chkBedMap.Checked ? 1 : 0;
                // Turning the hard-bottom option on creates the bed map when the bed has none,
                // leaving an existing map as it is.
                if (chkBedMap.Checked)
                {
                    m_model.SedimentModule.ControlData.HardBottomOption = 1;

                    if (m_bed.BedMap == null)
                    {
                        m_bed.Initialize_BedMap();
                    }
                }
                else
                {
                    m_model.SedimentModule.ControlData.HardBottomOption = 0;
                }
            }
        }

        /// <summary>
        /// Writes morphology and consolidation settings into the module's control data and its
        /// SedOrg block, then calls GetGridSClassMax.
        /// </summary>
        private void GetControls_MorphConsol()
        {
            var sb = m_model.SedimentModule.ControlData;
            var bc = sb.SedOrg;

            sb.Morphology = cbxMorphology.Checked ? 1 : 0;

            // SEDIMENT CONSOLIDATION
            bc.BedConsolidation.HBedMax = txtMaxLayerThickness.Text.ParseTo(0.0);

            sb.BedPorosity = txtBedPorc.Text.ParseTo(0.0);

            // Any state other than rdbBedMechanics0 checked selects IBMech 1.
            if (rdbBedMechanics0.Checked)
            {
                bc.BedConsolidation.IBMech = 0;//"0 - Constant initial deposit value
            }
            else
            {
                bc.BedConsolidation.IBMech = 1;//"1 - Initial depositsVoid ratio calculated from D50"
            }
            
            // The entered value n becomes n / (1 - n): 0.5 gives 1.0 and 0.6 gives 1.5; an entry
            // of 1 divides by zero and yields infinity.
            bc.BedConsolidation.VoidRatio = txtDepVR.Text.ParseTo(0.0);
            bc.BedConsolidation.VoidRatio = bc.BedConsolidation.VoidRatio / (1 - bc.BedConsolidation.VoidRatio);

            // The minimum goes through the same conversion, so 0.4 becomes about 0.667.
            bc.BedConsolidation.MinimumVoidRatio = txtMinVR.Text.ParseTo(0.0);
            bc.BedConsolidation.MinimumVoidRatio = bc.BedConsolidation.MinimumVoidRatio / (1 - bc.BedConsolidation.MinimumVoidRatio);

            bc.BedConsolidation.SedVrdt = txtCC.Text.ParseTo(0.0);

            GetGridSClassMax();
        }

        /// <summary>
        /// Runs only with non-cohesive classes counted and a working list loaded;
        /// UpdateText_BedLoad receives the scroll bar value less one.
        /// </summary>
        private void GetControls_NonCohBedload()
        {
            if (m_NSND > 0 && _mNonCohesiveClasses != null)
            {
                UpdateText_BedLoad(false, hsbNonCohesive.Value - 1, false);

                // The first checked optEq button sets the equilibrium-concentration option from 0
                // to 5, defaulting to 0.
                var op = 0;
                if (optEq0.Checked)
                {
                    op = 0;
                }
                else if (optEq1.Checked)
                {
                    op = 1;
                }
                else if (optEq2.Checked)
                {
                    op = 2;
                }
                else if (optEq3.Checked)
                {
                    op = 3;
                }
                else if (optEq4.Checked)
                {
                    op = 4;
                }
                else if (optEq5.Checked)
                {
                    op = 5;
                }

                var alpha = 0.0;

                alpha = txtMaxAVSB.Text.ParseTo(0.0);

                //get the bed load option in the sediment control block
                m_sed.ControlData.BedloadOption = GetIBedld();

                if (m_model.SedimentModule.ControlData.BedloadOption == 1)
                {
                    m_model.SedimentModule.ControlData.BedloadOption = 1;
                }

                var bl = m_model.SedimentModule.ControlData.SedOrg.NonCohesives.Bedload;
                // Each class in the working list gets the same option; AdverseSlope and
                // FaceFluxOpt go to the one Bedload block, so repeating them per class leaves a
                // single value. FaceFluxOpt is -1 when cbxTrans has no selection.
                for (var i = 0; i < m_NSND; i++)
                {
                    _mNonCohesiveClasses[i].Erosion.EquilConcOpt = op;

                    bl.AdverseSlope = alpha;
                    bl.FaceFluxOpt = cbxTrans.SelectedIndex;
                }

               
                GetGridSed1();
            }

        }

        /// <summary>
        /// Writes non-cohesive suspension settings; Enabled is true only when chkActivate1 is
        /// checked and m_NSND is above zero, otherwise a message reports the switch-off.
        /// </summary>
        private void GetControls_NonCohSusp()
        {
            // Flag for non-cohesives
            if (chkActivate1.Checked)
            {
                if (m_NSND > 0)
                {
                    m_model.SedimentModule.SedOrg.NonCohesives.Enabled = true;
                }
                else
                {
                    m_model.SedimentModule.SedOrg.NonCohesives.Enabled = false;
                    EVRALIX.Common.SystemHelpers.DialogService.Show("Non-Cohesive sediment transport has been activated; however, no non-cohesive sediments have been defined. Non-Cohesive transport will automatically turn off.");
                }
            }
            else
            {
                m_model.SedimentModule.SedOrg.NonCohesives.Enabled = false;
            }

            var setts = m_model.SedimentModule.ControlData.SedOrg.NonCohesives.SettlingOptions;
            setts.Option = cmbSndSettling.SelectedIndex;
            // Checking hindered settling keeps a stored value above zero and raises 0 to 1, so 2
            // stays 2; unchecking stores 0.
            setts.HinderedSettling = chkHinderedSettling.Checked ? Math.Max(1, setts.HinderedSettling) : 0;

            // ExB 0 = traditional Adv-Dis equation, 1 = advanced equations from Lick Et Al; EVDIFF; EVTRAN
            m_sed.ControlData.TransportOption = cbxAVD.Checked ? 1 : 0;

            // SEDIMENT BEDLOAD
            // Equilibrium Concentration (ALFA, BETA, C3B)
            var op = 0;
            // Takes the parsed Tag of the first checked radio button in grbEqu that has a Tag;
            // with none, op stays 0. GetControls_NonCohBedload also writes EquilConcOpt from the
            // optEq buttons, so whichever runs last decides the value.
            foreach (Control control in grbEqu.Controls)
            {
                if (control is RadioButton && control.Tag != null)
                {
                    if (((RadioButton) control).Checked == true)
                    {
                        op = EVRALIX.Common.Parse.ParseInt(control.Tag.ToString());
                        break;
                    }
                        
                }
            }

            m_sed.ControlData.BedloadOption = GetIBedld();
            // Indexes the working list up to m_NSND, so it must hold at least that many classes.
            for (var i = 0; i < m_NSND; i++)
            {
                _mNonCohesiveClasses[i].Erosion.EquilConcOpt = op;
            }

            GetGridSed1();
        }

        /// <summary>
        /// Maps two checkboxes to the bedload option: 0 when chkBedload is clear, 1 when both are
        /// checked, 2 when only chkBedload is checked.
        /// </summary>
        private int GetIBedld()
        {
            var result = 0;
            if (chkBedload.Checked)
            {
                if (chkBLExit.Checked)
                {
                    result = 1;
                }
                else
                {
                    result = 2;
                }
            }

            return result;
        }

        /// <summary>
        /// Writes cohesive settings: IsActive needs both chkActivate0 checked and m_NSED above
        /// zero, then come armoring, the settling choice and the fluid-mud bounds before
        /// GetGridSed0.
        /// </summary>
        private void GetControls_Cohesive()
        {
            // Flag for cohesives
            if (chkActivate0.Checked)
            {
                if (m_NSED > 0)
                {
                    m_sed.SedOrg.Cohesives.ControlData.IsActive = true;
                }
                else
                {
                    m_sed.SedOrg.Cohesives.ControlData.IsActive = false;
                    EVRALIX.Common.SystemHelpers.DialogService.Show("Cohesive sediment transport has been activated; however, no cohesive sediments have been defined. Cohesive transport will automatically turn off.");
                }
            }
            else
            {
                m_sed.SedOrg.Cohesives.ControlData.IsActive = false;
            }

            m_org.ISEDAL = chkArmoring0.Checked ? 1 : 0;

            // SelectedIndex is -1 when no settling entry is chosen.
            m_sed.ControlData.SedOrg.Cohesives.SettlingOption = cmbCohSettling.SelectedIndex;

            var mud = m_sed.ControlData.SedOrg.Cohesives.FluidMud;
            mud.MinMud = txtMin.Text.ParseTo(0.0);
            mud.MaxMud = txtMax.Text.ParseTo(0.0);

            GetGridSed0();
        }



    }
}
