/*
 * Copies the SEDZLJ sediment dialog's controls into the shared model and its sediment, bed and
 * SEDZLJ objects when OK is clicked. btnOK_Click calls GetValues, which first handles changes to
 * the sediment-class or layer count by resizing cores, arrays and classes and turning off restart
 * reading. It then reads each option, clamps out-of-range numbers to defaults, and pulls grid
 * contents through GetDgvSed, GetDgvSed1 and GetDgvErosion. Last, it copies the edited class
 * values into m_sed, checks the size grid, runs CheckQC and activates model quantities. Both the
 * form fields and the model are changed in place.
 */
namespace EVRALIX.EE
{
    using EVRALIX.EFDC;
    using System;
    using System.Windows.Forms;
    using EVRALIX.Common;
    using EVRALIX.Common.Extensions;
    using EVRALIX.Common.SystemHelpers;
    using EVRALIX.Data.InputDataModels.Sediment;

    public partial class frmSEDZLJInput : frmBase
    {
        #region Methods.Public 

        /// <summary>
        /// Writes every form value into the model, resizing dependent data first when the sediment
        /// or layer count changed; the rest of the method reads sizes such as m_KB and m_NSICM that
        /// this first step may have changed.
        /// </summary>
        private void GetValues()
        {
            int nsxd,kb;
            nsxd = 0;
            kb = 0;
            // This is stored before the confirmation dialog, so it is kept even if the user
            // cancels below.
            m_model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.SedzljErosionRate = cbxFldERate.SelectedIndex;
            nsxd = txtNSXD.Text.ParseTo<int>();
            kb = txtKB.Text.ParseTo<int>();
            // Everything in this block runs only when the class count or layer count typed in
            // differs from the model's current value.
            if (nsxd != m_model.NSED || kb != m_model.KB)
            {
                if (nsxd != m_model.NSED)
                {
                    // Cancel leaves the method at once, so none of the remaining values are read;
                    // btnOK_Click still carries on after the return.
                    if (DialogService.Show("You have made a change in the number of sediments. Attempting to reassign sediment boundary conditions and settings!  Continue?", EVRALIX.EFDC.EE_Config.ApplicationName(), MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                    {
                        return;
                    }

                    m_model.JsonInputData.RunControl.RestartOptions.Read = false;
                    m_model.JsonInputData.RunControl.RestartOptions.BathyOverwrite = false;
                    m_model.JsonInputData.RunControl.RestartOptions.Continuation = false;
                    // NSND is set to zero, so the total class count passed to ResizeClasses below
                    // is just the parsed NSED.
                    m_NSED = txtNSXD.Text.ParseTo<int>();
                    m_NSND = 0;
                    EVRALIX.EFDC.SedZLJModule.ResizeDataCores(m_Cores, m_INCORE, m_KB, m_NSXD, m_ITBM);
                }
                if (kb != m_model.KB)
                {
                    m_KB = kb;
                    EVRALIX.EFDC.SedZLJModule.ResizeDataCores(m_Cores, m_INCORE, m_KB, m_NSXD, m_ITBM);
                }
                // The form's counts are pushed into the model before any array is resized, because
                // the resize calls read m_model.KB and m_model.NSND.
                m_model.NSED = m_NSED;
                m_model.NSND = m_NSND;
                m_model.KB = m_KB;
                m_sed.ResizeArrays(m_model.Grid.LC, m_model.KB, m_NSED, m_model.NSND, m_model.SedimentModule.SedZLJ.ControlData.Bedload.SizeCutoff);
                if (m_bed != null)
                {
                    m_bed.ResizeArrays(m_model.Grid.LC, m_model.KB, m_model.NSXD);
                }
                if (m_zlj != null)
                {
                    m_zlj.ResizeArray();
                }

                m_model.ResizeModuleArrays(m_model.TracerModule.ClassCount, m_model.NSED, m_model.NSND, m_model.ChemFate.ClassCount, m_model.WQModule.NWQV);
                EVRALIX.EFDC.SedZLJModule.ResizeClasses(m_model, m_SedClasses, m_NSED + m_NSND, m_zlj.ControlData.Bedload.SizeCutoff);

                // Restart reading is switched off again because either kind of change alters array
                // shapes.
                m_model.JsonInputData.RunControl.RestartOptions.Read = false;
                m_model.JsonInputData.RunControl.RestartOptions.BathyOverwrite = false;
                m_model.JsonInputData.RunControl.RestartOptions.Continuation = false;
            }

            // With more than one bed layer and ISPPH above zero, the bed output frequency is
            // forced to 1 and NPSPH[3] is copied from NPVPH.
            if (m_model.KB > 1 && m_model.Linkage.ISPPH > 0)
            {
                m_model.JsonInputData.Linkages.Explorer.SedimentBedFrequency = 1;
                m_model.Dummy.NPSPH[3] = m_model.Dummy.NPVPH;
            }

            m_model.SedimentModule.ControlData.HardBottomOption = chkBedMap.Checked ? 1 : 0;
            // The current INCORE and NSICM are passed as the second argument to Parse.ParseInt.
            m_zlj.INCORE = Parse.ParseInt(txtnSedCore.Text, m_zlj.INCORE);
            m_zlj.NSICM = Parse.ParseInt(tbxSED203.Text, m_zlj.NSICM);

            m_zlj.ITBM = tbxShearCats.Text.ParseTo<int>();
            // Runs only when a core list exists and icore indexes into it; GetCore is called
            // before the list is attached to m_zlj.
            if (m_Cores != null && icore < m_Cores.Count)
            {
                m_core = m_Cores[icore];
                GetCore(m_core, 0);
                // This is a direct cast, so m_Cores must really be an ObservableList of SedzljCore
                // or an InvalidCastException is thrown.
                m_zlj.ControlData.Cores = (EVRALIX.Common.Observables.ObservableList<SedzljCore>)m_Cores;
                foreach (SedzljCore cr in m_zlj.ControlData.Cores ?? new EVRALIX.Common.Observables.ObservableList<SedzljCore>())
                {
                    // Finds the first layer from index 2 up with positive thickness; with m_KB 5
                    // and only layer 3 thick, k is 3, and if none is thick k ends at m_KB - 1 (4).
                    int k = 2;
                    for (; k < m_KB; k++)
                    {
                        if (cr.Layers[k].Thickness > 0d)
                        {
                            break;
                        }
                    }
                    if (k >= m_KB)
                    {
                        k = m_KB - 1;
                    }
                    if (cr.Layers != null)
                    {
                        // Layers 0 and 1 with zero dry density take density and critical shear
                        // from layer k.
                        if (cr.Layers.Count > 0 && cr.Layers[0].DryDensity == 0d)
                        {
                            cr.Layers[0].DryDensity = cr.Layers[k].DryDensity;
                            cr.Layers[0].TauCritical = cr.Layers[k].TauCritical;
                        }
                        if (cr.Layers.Count > 1 && cr.Layers[1].DryDensity == 0d)
                        {
                            cr.Layers[1].DryDensity = cr.Layers[k].DryDensity;
                            cr.Layers[1].TauCritical = cr.Layers[k].TauCritical;
                        }
                    }
                }
            }
            m_zlj.LCORENO = LCORENO;

            if (chkActivate.Checked)
            {
                // SEDZLJ and SedOrg non-cohesives are turned on or off together; the SedOrg
                // time-series count is zeroed only when SEDZLJ is enabled.
                m_model.SedimentModule.SedZLJ.Enabled = true;
                m_model.SedimentModule.SedOrg.NonCohesives.Enabled = false;
                m_model.SedimentModule.ControlData.SedOrg.NonCohesives.NumberOfTimeSeries = 0;
            }
            else
            {
                m_model.SedimentModule.SedZLJ.Enabled = false;
                m_model.SedimentModule.SedOrg.NonCohesives.Enabled = false;
                m_NSEDFLUME = 0;
            }


            // A change in the bed's NSEDFLUME is stored here; a switch from 3 to 2 calls SetZLJBed
            // before the new value is written.
            if (m_bed.NSEDFLUME != m_NSEDFLUME)
            {
                if (m_bed.NSEDFLUME == 3 && m_NSEDFLUME == 2)
                {
                    SetZLJBed();
                }
                m_bed.NSEDFLUME = m_NSEDFLUME;
            }
            m_model.SedimentModule.ControlData.Morphology = chkIMORPH.Checked ? 1 : 0;
            m_model.SedimentModule.ControlData.BedloadOption = chkBedload.Checked ? 1 : 0;
            m_zlj.IHTSTRT = chkHotstart.Checked ? 1 : 0;
            m_zlj.ControlData.CoreField.Icflag = chkVarBed.Checked ? 1 : 0;
            // With a uniform core field (Icflag 0), IcConstant is raised to at least 1.
            if (m_zlj.ControlData.CoreField.Icflag == 0 && m_zlj.ControlData.CoreField.IcConstant < 1)
            {
                m_zlj.ControlData.CoreField.IcConstant = 1;
            }
            m_zlj.ControlData.Bedload.UseSlopes = chkBedSlope.Checked ? 1 : 0;
            m_model.SedimentModule.ControlData.TransportOption = chkAD.Checked ? 1 : 0;
            // The boundary-condition box raises BedloadOption from 1 to 2, but only when bedload
            // is also checked.
            if (chkBedload.Checked && chkBLBCs.Checked)
            {
                m_model.SedimentModule.ControlData.BedloadOption = 2;
            }
            var sed = m_model.SedimentModule.ControlData;
            double sedtime = 0.0;
            // If the text does not parse, TryParse leaves sedtime at 0.
            double.TryParse(txtStartSedTran.Text, out sedtime);
            sed.SedtranStart = sedtime;
            // Offset from run start scaled and truncated to long; with start 0, SedtranStart 2,
            // RefTimePeriod 86400 and NTSPTC 8640, (2/86400)*8640*86400 gives 17280.
            m_zlj.ISEDTIME = (long)((sed.SedtranStart - m_model.JsonInputData.RunControl.Timing.StartTime) / m_model.JsonInputData.RunControl.Timing.RefTimePeriod * m_model.JsonInputData.RunControl.Timing.NTSPTC * 86400);
            m_zlj.ControlData.DepositionFraction = txtDepWCLimit.Text.ParseTo<float>();
            // A zero fraction means 1, and any other value is clamped to 0..1: -0.5 becomes 0 and
            // 1.5 becomes 1.
            if (m_zlj.ControlData.DepositionFraction == 0f)
            {
                m_zlj.ControlData.DepositionFraction = 1f;
            }
            if (m_zlj.ControlData.DepositionFraction < 0f)
            {
                m_zlj.ControlData.DepositionFraction = 0f;
            }
            else if (m_zlj.ControlData.DepositionFraction > 1f)
            {
                m_zlj.ControlData.DepositionFraction = 1f;
            }
            var sedOrg = m_model.SedimentModule.ControlData.SedOrg;
            sedOrg.BedConsolidation.HBedMax = Parse.ParseDblSafe(txtMaxThickness.Text, sedOrg.BedConsolidation.HBedMax);
            // A maximum bed thickness of 0.01 or less is replaced by 10.
            if (sedOrg.BedConsolidation.HBedMax <= 0.01)
            {
                sedOrg.BedConsolidation.HBedMax = 10f;
            }
            m_zlj.ControlData.MinShearDepth = Parse.ParseFltSafe(txtMinHPUpdate.Text, m_zlj.ControlData.MinShearDepth);

            sed.BedInteractionTimestep = Parse.ParseDblSafe(txtSedStep.Text, sed.BedInteractionTimestep);
            // A minimum depth below 0.003 is reset to 0.25.
            if (m_zlj.ControlData.MinShearDepth < 0.003)
            {
                m_zlj.ControlData.MinShearDepth = 0.25f;
            }
            m_zlj.ControlData.Bedload.SizeCutoff = Parse.ParseFltSafe(txtSED214.Text, m_zlj.ControlData.Bedload.SizeCutoff);
            // A size cutoff below 10 is reset to 64.
            if (m_zlj.ControlData.Bedload.SizeCutoff < 10f)
            {
                m_zlj.ControlData.Bedload.SizeCutoff = 64f;
            }
            // The two checkboxes work in opposite ways: a checked skin-friction box sets 0, while
            // a checked tau box uses the typed value and an unchecked one sets 0.
            m_zlj.ControlData.SpecialConditions.FixedSkinFriction = chkSkinFiction.Checked ? 0f : Parse.ParseFltSafe(txtSkinFiction.Text, m_zlj.ControlData.SpecialConditions.FixedSkinFriction);
            m_zlj.ControlData.SpecialConditions.ConstantTau = chkTauConst.Checked ? Parse.ParseFltSafe(txtTauConst.Text, m_zlj.ControlData.SpecialConditions.ConstantTau) : 0f;

            GetDgvSed();
            GetDgvSed1();
            GetDgvErosion();

            // Unlike the neighbouring fields, this uses ParseTo with no current-value fallback,
            // and the result is not range-checked.
            m_zlj.ControlData.ActiveLayerMultiplier = txtLayerActive.Text.ParseTo<float>();
            m_zlj.ControlData.MaxLayerThickness = Parse.ParseFltSafe(txtMaxLayerThickness.Text, m_zlj.ControlData.MaxLayerThickness);
            if (m_zlj.ControlData.MaxLayerThickness < 0f)
            {
                m_zlj.ControlData.MaxLayerThickness = 0f;
            }
            m_zlj.SNL_CoreICFile = tbxDSM.Text;
            m_zlj.SNL_DefaultCore = txtDefaultCore.Text.ParseTo<int>();
            // Because && binds tighter than ||, the core number is reset to 1 when it is below 1,
            // or above INCORE while INCORE is positive; with INCORE 0 a value of 5 is kept, and
            // with INCORE 3 it becomes 1.
            if (m_zlj.SNL_DefaultCore < 1 || m_zlj.SNL_DefaultCore > m_zlj.INCORE && m_zlj.INCORE > 0)
            {
                m_zlj.SNL_DefaultCore = 1;
            }
            m_model.SedimentModule.SedOrg.ISDTXBUG = chkDebug.Checked ? 1 : 0;

            // The step is parsed again here and kept no smaller than one model time step,
            // RefTimePeriod / NTSPTC.
            sed.BedInteractionTimestep = txtSedStep.Text.ParseTo<double>();
            if (sed.BedInteractionTimestep < m_model.JsonInputData.RunControl.Timing.RefTimePeriod / m_model.JsonInputData.RunControl.Timing.NTSPTC)
            {
                sed.BedInteractionTimestep = m_model.JsonInputData.RunControl.Timing.RefTimePeriod / m_model.JsonInputData.RunControl.Timing.NTSPTC;
            }
            // ISEDDT is the whole number of model steps per bed step; with a 10 s model step, 25 s
            // gives 2 and 5 s is raised to 10, giving 1.
            m_bed.ISEDDT = (int)(sed.BedInteractionTimestep / (m_model.JsonInputData.RunControl.Timing.RefTimePeriod / m_model.JsonInputData.RunControl.Timing.NTSPTC));

            sedOrg.IsBkEro = cbxBank.SelectedIndex;
            m_zlj.ControlData.WaveOption = cbxWave.SelectedIndex;

            //populate class names and diameters in case user changed them
            int c = 0;
            // Classes in m_sed beyond the count of m_SedClasses keep their old values.
            foreach (SedZLJClass sed1 in m_sed.Classes)
            {
                if (c < m_SedClasses.Count)
                {
                    sed1.Name = m_SedClasses[c].Name;
                    sed1.EffectiveDiameter = m_SedClasses[c].EffectiveDiameter;
                    sed1.EffectiveDiameter = m_SedClasses[c].EffectiveDiameter;
                    sed1.Shears.TauCritical = m_SedClasses[c].Shears.TauCritical;
                    sed1.Shears.TauCriticalResusp = m_SedClasses[c].Shears.TauCriticalResusp;
                    sed1.SettlingSpeed = m_SedClasses[c].SettlingSpeed;
                    sed1.WCLimit = m_SedClasses[c].WCLimit;

                }
                c++;
            }

            c = 0;
            // Reads the upper size of each of the first m_NSXD rows; a value smaller than the one
            // before only shows a message and marks the cell, and the value is still stored.
            for (; c < m_NSXD; c++)
            {
                m_ClassMax[c] = gridSizes.Rows[c].Cells[1].Value.ToString().ParseTo<float>();
                if (c > 0 && m_ClassMax[c] < m_ClassMax[c - 1])
                {
                    DialogService.Show("Bad size specification!  Try again!");
                    gridSizes.Rows[c].Cells[1].ErrorText = "Bad size specification!  Try again!";
                }
            }
            CheckQC(m_zlj);
            // The bed is rebuilt through SetSEDZLJ_EE_Bed unless NSEDFLUME is 3.
            if (m_bed.NSEDFLUME != 3)
            {
                m_zlj.SetSEDZLJ_EE_Bed(-1, false);
            }
            m_model.Parameters.ActivateQuantities();

        }

        #endregion

        #region Methods.Private 

        /// <summary>
        /// After GetValues, the class size limits are handed to m_sed, and hot start is cleared
        /// unless restart reading is still on.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            GetValues();
            m_sed.ClassMax = m_ClassMax;
            if (!m_model.JsonInputData.RunControl.RestartOptions.Read)
            {
                m_model.SedimentModule.SedZLJ.IHTSTRT = 0;
            }
            return;
        }

        /// <summary>
        /// Nothing is read unless the erosion grid has exactly m_NSICM rows.
        /// </summary>
        private void GetDgvErosion()
        {
            if (dgvErosion.Rows.Count != m_NSICM)
            {
                return;
            }
            // With NSEDFLUME above 1, columns 0 to 3 hold diameter, multiplier, exponent and
            // maximum rate; otherwise column 0 is the diameter and the next m_ITBM columns are the
            // erosion rates, with any beyond the grid's columns skipped.
            if (m_NSEDFLUME > 1)
            {
                for (int i = 0; i < m_NSICM; i++)
                {
                    m_zlj.ControlData.ActiveDeposited.Classes[i].EffectiveDiameter = dgvErosion.Rows[i].Cells[0].Value.ToString().ParseTo<float>();
                    m_zlj.ControlData.ActiveDeposited.Classes[i].ExpMultiplier = dgvErosion.Rows[i].Cells[1].Value.ToString().ParseTo<float>();
                    m_zlj.ControlData.ActiveDeposited.Classes[i].ExpExponent = dgvErosion.Rows[i].Cells[2].Value.ToString().ParseTo<float>();
                    m_zlj.ControlData.ActiveDeposited.Classes[i].MaxErosionRate = dgvErosion.Rows[i].Cells[3].Value.ToString().ParseTo<float>();
                }
            }
            else
            {
                for (int i = 0; i < m_NSICM; i++)
                {
                    m_zlj.ControlData.ActiveDeposited.Classes[i].EffectiveDiameter = dgvErosion.Rows[i].Cells[0].Value.ToString().ParseTo<float>();
                    for (int j = 0; j < m_ITBM; j++)
                    {
                        if (j + 1 < dgvErosion.ColumnCount)
                        {
                            m_zlj.ControlData.ActiveDeposited.Classes[i].ErosionRates[j] = dgvErosion.Rows[i].Cells[j + 1].Value.ToString().ParseTo<float>();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Row n of dgvSed feeds class n in m_SedClasses, so the grid needs at least as many rows
        /// as there are classes; column 0 is not read.
        /// </summary>
        private void GetDgvSed()
        {
            if (m_SedClasses == null)
            {
                return;
            }
            int row = 0;
            foreach (var cls in m_SedClasses)
            {
                cls.EffectiveDiameter = dgvSed.Rows[row].Cells[1].Value.ToString().ParseTo<float>();
                cls.Shears.TauCritical = dgvSed.Rows[row].Cells[2].Value.ToString().ParseTo<float>();
                cls.Shears.TauCriticalResusp = dgvSed.Rows[row].Cells[3].Value.ToString().ParseTo<float>();
                cls.SettlingSpeed = dgvSed.Rows[row].Cells[4].Value.ToString().ParseTo<float>();
                cls.WCLimit = dgvSed.Rows[row].Cells[5].Value.ToString().ParseTo<float>();
                cls.EffectiveDiameter = cls.EffectiveDiameter;
                row++;
            }
        }

        /// <summary>
        /// Fills the first m_NSICM active-deposited classes from columns 1 and 2 of dgvSed1, so
        /// that grid needs at least m_NSICM rows.
        /// </summary>
        private void GetDgvSed1()
        {
            for (int i = 0; i < m_NSICM; i++)
            {
                m_zlj.ControlData.ActiveDeposited.Classes[i].EffectiveDiameter = dgvSed1.Rows[i].Cells[1].Value.ToString().ParseTo<float>();
                m_zlj.ControlData.ActiveDeposited.Classes[i].TauCritical = dgvSed1.Rows[i].Cells[2].Value.ToString().ParseTo<float>();
            }
        }
        #endregion
    }
}
