/*
 * Loads the SEDZLJ sediment input form from the model's sediment module and checks the same
 * settings before a run. SetValues copies flags and numbers into controls and writes corrected
 * option values back onto the model. It then calls SetGrids, which fills the size-class grids and
 * hands the current core to BindDgvCore0 and BindDgvCore1. BindDgvCore1 chooses a rate table or an
 * equation layout from m_NSEDFLUME. CheckQC collects warnings across cores, layers and size
 * classes, overwrites non-positive erosion rates in place, and shows every warning in one dialog
 * when there is at least one.
 */
using EVRALIX.Common.Repositories;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Sediment;
using EVRALIX.EFDC;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;


namespace EVRALIX.EE
{
    public partial class frmSEDZLJInput : frmBase
    {
        /// <summary>
        /// Validates the SEDZLJ setup and may change it: it can set SNL_DefaultCore and raise
        /// non-positive erosion rates, so calling it alters the model data as well as reporting on
        /// it.
        /// </summary>
        private void CheckQC(SedZLJModule sedzlj)
        {
            // With no cores the method shows a message and returns, so none of the later warnings
            // are collected.
            if (sedzlj.INCORE < 1)
            {
                DialogService.Show("No cores defined.  You must finish SEDZLJ configuration before you can run the model.");
                return;
            }
            // A single core has to be the default core, so SNL_DefaultCore is forced to 1 whatever
            // it held.
            if (sedzlj.INCORE == 1)
            {
                sedzlj.SNL_DefaultCore = 1;
            }
            List<string> warnings = new List<string>();

            // Using the smaller of INCORE and the list length keeps the loop inside the Cores list
            // when the two disagree; KB and the layer list are bounded the same way below.
            int coreCount = Math.Min(sedzlj.INCORE, sedzlj.ControlData.Cores.Count);
            for (int icore = 0; icore < coreCount; icore++)
            {
                List<SedzljCoreLayer> layers = sedzlj.ControlData.Cores[icore].Layers;
                int layerCount = Math.Min(m_model.KB, layers.Count);
                List<int> nonzeroThickness = new List<int>();
                // Indices 0 and 1 are the active and deposited layers and must have zero
                // thickness; the report uses 1-based numbers, so thicknesses [0, 2.5, ...] produce
                // "layer 2".
                for (int i = 0; i < 2 && i < layerCount; i++)
                {
                    if (layers[i].Thickness != 0)
                    {
                        nonzeroThickness.Add(i + 1);
                    }
                }
                if (nonzeroThickness.Count > 0)
                {
                    warnings.Add($"Core {icore + 1}: layers 1 and 2 are reserved for computations as the active layers.  Zero the thickness of layer {string.Join(", ", nonzeroThickness)}.");
                }
                List<int> zeroThicknessLayers = new List<int>();
                // Flags a zero-thickness layer only when layers both below and above it, from
                // index 2 on, have positive thickness. Thicknesses 1, 0, 3 at indices 2, 3, 4
                // report layer 4. Zeros at the ends of the sequence are not reported, and negative
                // thicknesses do not count as values.
                for (int ii = 2; ii < layerCount; ii++)
                {
                    if (layers[ii].Thickness == 0)
                    {
                        bool valueBelow = false;
                        bool valueAbove = false;
                        for (int j = 2; j < ii; j++)
                        {
                            if (layers[j].Thickness > 0)
                            {
                                valueBelow = true;
                            }
                        }
                        for (int j = ii + 1; j < layerCount; j++)
                        {
                            if (layers[j].Thickness > 0)
                            {
                                valueAbove = true;
                            }
                        }
                        if (valueBelow && valueAbove)
                        {
                            zeroThicknessLayers.Add(ii + 1);
                        }
                    }
                }
                if (zeroThicknessLayers.Count > 0)
                {
                    warnings.Add($"Core {icore + 1}: zero thickness was found for layer {string.Join(", ", zeroThicknessLayers.ToArray())}.  There should be no zero thickness layers between layers with thicknesses > 0.");
                }
            }

            //Check the extremes of the class size ranges between the cohesive and bed class (possibly in other modules too if the user sets it up in another way)
            //Normally, this should be OK as we should be distributing bed class sediment from the inlets instead of just using a scalar.
            float minDiameterCohesive = Single.MaxValue;
            // With no classes the minimum stays at Single.MaxValue, and the bed comparison below
            // can then never trigger.
            foreach (SedZLJClass sedclass in m_model.SedimentModule.Classes)
            {
                minDiameterCohesive = (float)Math.Min(minDiameterCohesive, sedclass.EffectiveDiameter);
            }

            float minDiameterBed = Single.MaxValue;
            // Only the first NSICM bed classes that actually exist are considered. If there are
            // none, minDiameterBed stays at MaxValue and the warning fires whenever any
            // transported class exists.
            for (int i = 0; i < sedzlj.NSICM && i < sedzlj.ControlData.ActiveDeposited.Classes.Count; i++)
            {
                minDiameterBed = Math.Min(minDiameterBed, sedzlj.ControlData.ActiveDeposited.Classes[i].EffectiveDiameter);
            }

            if (minDiameterBed > minDiameterCohesive)
            {
                warnings.Add("The minimum bed size class is larger than the sediments that can be eroded and transported by bedload and suspended load.  Recommend increasing the size range of the sediment bed classes or increase the number of bed classes.");
            }

            // The maximum check mirrors the minimum check: an empty class list leaves
            // Single.MinValue, so no warning can follow from it.
            float maxDiameterCohesive = Single.MinValue;
            foreach (SedZLJClass sedclass in m_model.SedimentModule.Classes)
            {
                maxDiameterCohesive = (float)Math.Max(maxDiameterCohesive, sedclass.EffectiveDiameter);
            }

            float maxDiameterBed = Single.MinValue;
            for (int i = 0; i < sedzlj.NSICM && i < sedzlj.ControlData.ActiveDeposited.Classes.Count; i++)
            {
                maxDiameterBed = Math.Max(maxDiameterBed, sedzlj.ControlData.ActiveDeposited.Classes[i].EffectiveDiameter);
            }

            if (maxDiameterCohesive > maxDiameterBed)
            {
                warnings.Add("The maximum bed size class is smaller than the sediments that can be eroded and transported by bedload and suspended load.  Recommend increasing the size range of the sediment bed classes or increase the number of bed classes.");
            }

            // Rate tables are checked only in table mode (m_NSEDFLUME == 1) and only when shear
            // categories are defined. Each core is limited to KB layers and ITBM rates per layer.
            if (m_NSEDFLUME == 1 && sedzlj.ITBM > 0)
            {
                //Flux tables need to have positive rates
                for (int icore = 0; icore < coreCount; icore++)
                {
                    List<SedzljCoreLayer> layers = sedzlj.ControlData.Cores[icore].Layers;
                    int cnt = 0;
                    for (int i = 0; i < m_model.KB && i < layers.Count; i++)
                    {
                        List<Double> rates = layers[i].ErosionRates.ErosionRate;
                        for (int j = 0; j < sedzlj.ITBM && j < rates.Count; j++)
                        {
                            if (rates[j] <= 0)
                            {
                                // The rate is overwritten in the layer's own list, so the
                                // replacement persists in the model, and the count feeds the
                                // per-core warning.
                                rates[j] = 0.000000000001;
                                cnt++;
                            }
                        }
                    }
                    if (cnt > 0)
                    {
                        warnings.Add($"Core {icore + 1}: {cnt} erosion rate(s) were zero or negative.  Setting them to 1.0E-12.");
                    }
                }
                int count = 0;

                // Applies the same floor to the first NSICM bed size classes, whose rates are
                // stored as float.
                for (int i = 0; i < sedzlj.NSICM && i < sedzlj.ControlData.ActiveDeposited.Classes.Count; i++)
                {
                    List<float> rates = sedzlj.ControlData.ActiveDeposited.Classes[i].ErosionRates;
                    for (int j = 0; j < sedzlj.ITBM && j < rates.Count; j++)
                    {
                        if (rates[j] <= 0)
                        {
                            rates[j] = 0.000000000001F;
                            count++;
                        }
                    }
                }
                if (count > 0)
                {
                    warnings.Add($"{count} bed size class erosion rate(s) were zero or negative.  Setting them to 1.0E-12.");
                }
            }

            if (warnings.Count > 0)
            {
                // All warnings go into one dialog, separated by blank lines, and nothing is shown
                // if every check passed.
                DialogService.Show("Warnings for SEDZLJ Parameters:" + Environment.NewLine + Environment.NewLine + string.Join(Environment.NewLine + Environment.NewLine, warnings));
            }
        }

        #region Methods

        /// <summary>
        /// On load, the stored counts m_INCORE, m_KB, m_NSXD and m_ITBM are passed with m_Cores to
        /// SedZLJModule.ResizeDataCores. The grid binders later index layers and size fractions by
        /// those counts.
        /// </summary>
        private void frm_SedInput_Load(object sender, EventArgs e)
        {
            new ToolTip();

            SedZLJModule.ResizeDataCores(m_Cores, m_INCORE, m_KB, m_NSXD, m_ITBM);
        }

        /// <summary>
        /// The local INCORE is fixed at 0, so the core combo, the core index and the core text
        /// boxes always open on the first core.
        /// </summary>
        private void SetValues()
        {
            int INCORE = 0;
            SedimentBed sedbed = m_bed;
            SedZLJModule sedzlj = m_model.SedimentModule.SedZLJ;

            // The activation box and the erosion-option group depend on both the module flag and a
            // positive m_NSEDFLUME.
            chkActivate.Checked = sedzlj.Enabled && m_NSEDFLUME > 0;
            grbErateOpt.Enabled = sedzlj.Enabled && m_NSEDFLUME > 0;
            // Values 3 and 2 select the erosion equations and hide the shear-category count. Every
            // other value, 0 and 1 included, selects the rate table and shows it.
            if (m_NSEDFLUME == 3)
            {
                rbnERateEq3.Checked = true;
                lblShearCats.Visible = false;
                tbxShearCats.Visible = false;
            }
            else if (m_NSEDFLUME == 2)
            {
                rbnERateEq2.Checked = true;
                lblShearCats.Visible = false;
                tbxShearCats.Visible = false;
            }
            else
            {
                rbnERateTable.Checked = true;
                lblShearCats.Visible = true;
                tbxShearCats.Visible = true;
            }
            // Assigning initial conditions is enabled only for the third erosion option.
            btnAssignIC.Enabled = rbnERateEq3.Checked;
            chkBedMap.Checked = m_model.SedimentModule.ControlData.HardBottomOption > 0;
            SedOrg sedorg = m_model.SedimentModule.ControlData.SedOrg;
            txtMaxThickness.Text = m_model.SedimentModule.ControlData.SedOrg.BedConsolidation.HBedMax.ToString("g7");
            Sediments sediments = m_model.SedimentModule.ControlData;
            txtStartSedTran.Text = sediments.SedtranStart.ToString("g7");
            chkAD.Checked = m_model.SedimentModule.ControlData.TransportOption > 0;
            chkDebug.Checked = m_model.SedimentModule.SedOrg.ISDTXBUG > 0;
            txtSedStep.Text = sediments.BedInteractionTimestep.ToString("g7");
            if (sedzlj != null)
            {
                chkIMORPH.Checked = m_model.IsMorphologyOn;
                chkBedload.Checked = m_model.SedimentModule.ControlData.BedloadOption > 0;
                chkBedSlope.Checked = sedzlj.ControlData.Bedload.UseSlopes > 0;
                chkVarBed.Checked = sedzlj.ControlData.CoreField.Icflag > 0;
                chkBLBCs.Checked = m_model.SedimentModule.ControlData.BedloadOption > 1;
                chkHotstart.Checked = sedzlj.IHTSTRT > 0;
                txtDepWCLimit.Text = sedzlj.ControlData.DepositionFraction.ToString("g7");
                txtMinHPUpdate.Text = sedzlj.ControlData.MinShearDepth.ToString("g7");

                tbxShearCats.Text = sedzlj.ITBM.ToString();
                txtSED214.Text = sedzlj.ControlData.Bedload.SizeCutoff.ToString("g7");
                tbxSED203.Text = sedzlj.NSICM.ToString();
                // An IsBkEro outside 0 to 2 is reset to 0 on the model itself before it is used as
                // the combo index.
                if (sedorg.IsBkEro < 0 || sedorg.IsBkEro > 2)
                    sedorg.IsBkEro = 0;
                cbxBank.SelectedIndex = sedorg.IsBkEro;
                txtBanknPair.Text = sedbed.NBEPAIR.ToString();

                // A FixedSkinFriction of 0 checks the box, disables the text box and shows the
                // fixed placeholder "65"; any nonzero value is shown and left editable.
                chkSkinFiction.Checked = sedzlj.ControlData.SpecialConditions.FixedSkinFriction == 0;
                if (chkSkinFiction.Checked)
                {
                    txtSkinFiction.Enabled = false;
                    txtSkinFiction.Text = "65";
                }
                else
                {
                    txtSkinFiction.Enabled = true;
                    txtSkinFiction.Text = sedzlj.ControlData.SpecialConditions.FixedSkinFriction.ToString("g7");
                }
                // The constant-tau logic is the reverse of skin friction: a positive ConstantTau
                // checks the box and enables its text, and otherwise the box is unchecked and
                // shows "0".
                chkTauConst.Checked = sedzlj.ControlData.SpecialConditions.ConstantTau > 0;
                if (!chkTauConst.Checked)
                {
                    txtTauConst.Enabled = false;
                    txtTauConst.Text = "0";
                }
                else
                {

                    txtTauConst.Enabled = true;
                    txtTauConst.Text = sedzlj.ControlData.SpecialConditions.ConstantTau.ToString("g7");
                }
                txtLayerActive.Text = sedzlj.ControlData.ActiveLayerMultiplier.ToString("g7");
                txtMaxLayerThickness.Text = sedzlj.ControlData.MaxLayerThickness.ToString("g7");
                txtnSedCore.Text = sedzlj.INCORE.ToString();

                if (m_zlj.ControlData.Cores != null)
                {
                    // isloading is true only while DataSource is assigned, which brackets the
                    // selection events that binding the combo raises.
                    isloading = true;

                    cbxCore.DisplayMember = "ID";
                    cbxCore.DataSource = m_zlj.ControlData.Cores.ToList();
                    isloading = false;

                    // Each use of INCORE is range-checked separately against the combo items,
                    // m_Cores and the Cores list, because these collections can differ in length.
                    if (INCORE < cbxCore.Items.Count)
                        cbxCore.SelectedIndex = INCORE;

                    if (INCORE < m_Cores.Count)
                    {
                        m_core = m_Cores[INCORE];
                        SetCore(m_core);
                    }

                    tbxCoreCnt.Text = m_zlj.ControlData.Cores.Count.ToString();

                    // With no cores, Minimum and Maximum are both 0 and the value assignment below
                    // is skipped. With cores the range is 1..Count and the value is set to 1.
                    nudCoreIdx.Minimum = m_Cores.Count > 0 ? 1 : 0;
                    nudCoreIdx.Maximum = m_Cores.Count;

                    if ((INCORE + 1) <= nudCoreIdx.Maximum)
                        nudCoreIdx.Value = INCORE + 1;

                    if (INCORE < m_zlj.ControlData.Cores.Count)
                    {
                        txtCore_WCDensity.Text = m_zlj.ControlData.Cores[INCORE].WaterDens.ToString("g7");
                        txtCore_BedDensity.Text = m_zlj.ControlData.Cores[INCORE].AvgGrainDensity.ToString("g7");
                        // Coordinates use g9, which keeps more significant digits than the g7 used
                        // for the other numbers.
                        txtEasting.Text = m_zlj.ControlData.Cores[INCORE].X.ToString("g9");
                        txtNorthing.Text = m_zlj.ControlData.Cores[INCORE].Y.ToString("g9");
                    }

                }
                tbxDSM.Text = sedzlj.SNL_CoreICFile;
                // The upper bound is applied only when INCORE > 0. With INCORE 3, a default of 5
                // becomes 1, while with INCORE 0 a default of 5 is kept.
                if (sedzlj.SNL_DefaultCore < 1 || (sedzlj.SNL_DefaultCore > sedzlj.INCORE && sedzlj.INCORE > 0))
                    sedzlj.SNL_DefaultCore = 1;
                txtDefaultCore.Text = sedzlj.SNL_DefaultCore.ToString();
                // Core assignment is clamped to 0 or 1 so that exactly one of the two radio
                // buttons ends up checked.
                if (sedzlj.SNL_CoreAssignment < 0 || sedzlj.SNL_CoreAssignment > 1)
                {
                    sedzlj.SNL_CoreAssignment = 0;
                }
                rbnCoreIC1.Checked = sedzlj.SNL_CoreAssignment == 0;
                rbnCoreIC2.Checked = sedzlj.SNL_CoreAssignment != 0;
                // The radio handler is called directly so that whatever it sets up reflects the
                // loaded state without a user click.
                rbnCoreIC1_CheckedChanged(null, null);


                int index = sedzlj.ControlData.WaveOption;

                // A wave option outside the combo's item range falls back to index 0.
                cbxWave.SelectedIndex = index >= 0 && index < cbxWave.Items.Count ? index : 0;
            }

            // The grids are filled whether or not the sedzlj block above ran.
            SetGrids();

            // The core initial-condition group is shown only when variable bed cores are on.
            if (chkVarBed.Checked)
            {
                grbCoreIC.Visible = true;
            }
            else
            {
                grbCoreIC.Visible = false;
            }



        }


        /// <summary>
        /// Mirrors SetValues: a checked box means no fixed skin friction, so the value box is
        /// editable only when the box is unchecked.
        /// </summary>
        private void chkSkinFiction_CheckedChanged(object sender, EventArgs e)
        {

            txtSkinFiction.Enabled = !chkSkinFiction.Checked;
        }
        private void chkTauConst_CheckedChanged(object sender, EventArgs e)
        {
            txtTauConst.Enabled = chkTauConst.Checked;
        }

        /// <summary>
        /// Each grid's CellValueChanged handler is detached while rows are cleared and added, so
        /// filling the grid does not run edit handling. The handler is reattached afterward.
        /// </summary>
        private void SetGrids()
        {
            int i = 1;
            dgvSed.CellValueChanged -= dgvSed_CellValueChanged;
            dgvSed.Rows.Clear();
            foreach (SedZLJClass sclass in m_SedClasses)
            {
                // Row columns are the 1-based index, diameter, the two critical shears to two
                // decimals, settling speed and the water-column limit.
                dgvSed.Rows.Add(i++, sclass.EffectiveDiameter.ToString("g7"), sclass.Shears.TauCritical.ToString("F2"), sclass.Shears.TauCriticalResusp.ToString("F2"), sclass.SettlingSpeed.ToString("g7"), sclass.WCLimit.ToString("g7"));
            }
            dgvSed.CellValueChanged += dgvSed_CellValueChanged;

            dgvSed.Columns[0].ReadOnly = true;
            dgvSed.RowHeadersVisible = false;

            if (m_zlj != null)
            {

                dgvSed1.CellValueChanged -= dgvSed1_CellValueChanged;
                dgvSed1.Rows.Clear();
                // One row per bed class, up to m_NSICM, with 1-based numbering in the read-only
                // first column.
                for (i = 0; i < m_NSICM; i++)
                {
                    dgvSed1.Rows.Add(i + 1, m_zlj.ControlData.ActiveDeposited.Classes[i].EffectiveDiameter.ToString("g7"), m_zlj.ControlData.ActiveDeposited.Classes[i].TauCritical.ToString("g7"));
                }
                dgvSed1.CellValueChanged += dgvSed1_CellValueChanged;
                dgvSed1.Columns[0].ReadOnly = true;
                dgvSed1.RowHeadersVisible = false;

                BindDvgErosions();
            }

            // Both core grids are bound from m_core, the core that SetValues selected. Each binder
            // returns without changes when m_core is null.
            BindDgvCore0(m_core, m_SedClasses.ClassList);
            BindDgvCore1(m_core);

        }


        /// <summary>
        /// Builds four fixed columns plus one per size fraction (m_NSXD) and one row per layer
        /// (m_KB). A null core or class list leaves the grid unchanged.
        /// </summary>
        private void BindDgvCore0(SedzljCore core, List<SedZLJClass> classes)
        {
            if (core == null || classes == null)
                return;

            DataTable dtable = new DataTable("dgvCore0");
            dtable.Columns.Add("Layer");
            dtable.Columns.Add("Critical Shear Stress (dynes/cm²)");
            dtable.Columns.Add("Dry Density (g/cm³)");
            dtable.Columns.Add("Thickness (cm)");

            //Cohesive size distributions
            for (int i = 0; i < m_NSXD; i++)
            {
                // The column name includes the index so names stay unique when diameters round
                // alike, and the caption omits it. A diameter of 12.3456 gives the name "D1=
                // 12.346 (μm)".
                dtable.Columns.Add($"D{i + 1}= {Math.Round(classes[i].EffectiveDiameter, 3)} (μm)").Caption = $"D={Math.Round(classes[i].EffectiveDiameter, 3)} (μm)";
            }

            // All m_KB rows are added first so that the loop below can address them by index.
            DataRow dr = null;
            for (int i = 0; i < m_KB; i++)
            {
                dr = dtable.NewRow();
                dtable.Rows.Add(dr);
            }

            for (int i = 0; i < m_KB; i++)
            {


                // Row 0 is labelled as the active layer and row 1 as the deposited layer, which
                // matches the two layers CheckQC requires to have zero thickness.
                if (i == 0)
                    dtable.Rows[i][0] = $"Active {i + 1}";
                else if (i == 1)
                    dtable.Rows[i][0] = $"Deposited {i + 1}";
                else
                    dtable.Rows[i][0] = $"{i + 1}";

                dtable.Rows[i][1] = core.Layers[i].TauCritical.ToString("g7");
                dtable.Rows[i][2] = core.Layers[i].DryDensity.ToString("g7");
                dtable.Rows[i][3] = core.Layers[i].Thickness.ToString("g7");

                for (int j = 0; j < m_NSXD; j++)
                {
                    // A size distribution shorter than m_NSXD leaves its trailing cells empty.
                    if (j < core.Layers[i].SizeDistribution.Count)
                        dtable.Rows[i][j + 4] = core.Layers[i].SizeDistribution[j].ToString("g7");
                }
            }

            dgvCore0.DataSource = dtable;

            dgvCore0.EnableHeadersVisualStyles = true;
            dgvCore0.Columns[0].ReadOnly = true;
            dgvCore0.RowHeadersVisible = false;
        }

        /// <summary>
        /// Options 2 and 3 (m_NSEDFLUME &gt; 1) use the equation layout, and everything else uses
        /// the rate table.
        /// </summary>
        private void BindDgvCore1(SedzljCore core)
        {
            if (core == null)
                return;

            if (m_NSEDFLUME > 1)
            {
                BindDgvCore1_Equation(core);
            }
            else
            {
                BindDgvCore1_Table(core);
            }
        }

        /// <summary>
        /// Row 0 holds the shear values, and the m_KB layer rows below it run in reverse. With m_KB
        /// 3, row 1 is "Layer 3", filled from Layers[2], and row 3 is "Layer 1", filled from
        /// Layers[0].
        /// </summary>
        private void BindDgvCore1_Table(SedzljCore core)
        {
            //Erosion rates
            DataTable dtable = new DataTable("dgvCore0");
            dtable.Columns.Add("Shear ->");


            for (int i = 0; i < m_ITBM; i++)
            {
                // A column is added only for shear values that exist, so a list shorter than
                // m_ITBM gives fewer columns. The j + 1 < Columns.Count test below relies on this.
                if (m_zlj.ControlData.ShearStressApplied != null && i < m_zlj.ControlData.ShearStressApplied.Count)
                    dtable.Columns.Add($"Shear{i + 1}: {m_zlj.ControlData.ShearStressApplied[i].ToString("g7")}");
            }


            DataRow dr = null;
            dr = dtable.NewRow();
            dr[0] = "Shear (dynes/cm²)->";

            for (int i = 0; i < m_ITBM; i++)
            {
                if (m_zlj.ControlData.ShearStressApplied != null && i < m_zlj.ControlData.ShearStressApplied.Count)
                    dr[i + 1] = m_zlj.ControlData.ShearStressApplied[i].ToString("g7");
            }
            dtable.Rows.Add(dr);

            for (int i = 0; i < m_KB; i++)
            {
                dr = dtable.NewRow();
                dr[0] = $"Layer {m_KB - i}";
                dtable.Rows.Add(dr);
            }

            for (int i = 0; i < m_KB; i++)
            {
                for (int j = 0; j < m_ITBM; j++)
                {
                    if (j + 1 < dtable.Columns.Count && core.Layers[i].ErosionRates != null && j < core.Layers[i].ErosionRates.ErosionRate.Count)
                    {
                        int index = m_KB - i - 1;
                        if (index >= 0 && index < core.Layers.Count)
                        {
                            dtable.Rows[i + 1][j + 1] = core.Layers[index].ErosionRates.ErosionRate[j].ToString("g7");
                        }
                    }
                }
            }

            dgvCore1.DataSource = dtable;
            dgvCore1.Columns[0].ReadOnly = true;
            dgvCore1.RowHeadersVisible = false;

        }

        /// <summary>
        /// Unlike the table layout, layers are listed in ascending order, and each row takes its
        /// multiplier, exponent and maximum rate from the matching layer.
        /// </summary>
        private void BindDgvCore1_Equation(SedzljCore core)
        {
            if (core == null)
                return;


            //Erosion rates
            DataTable dtable = new DataTable("dgvCore0");
            dtable.Columns.Add("Layer");
            dtable.Columns.Add("Erosion Multiplier (A)");
            dtable.Columns.Add("Erosion Exponent (n)");
            dtable.Columns.Add("Maximum Erosion Rate (cm/s)");


            DataRow dr = null;
            dr = dtable.NewRow();


            for (int i = 0; i < m_KB; i++)
            {
                dr = dtable.NewRow();
                dr[0] = $"Layer {i + 1}";
                dtable.Rows.Add(dr);
            }

            for (int i = 0; i < m_KB; i++)
            {
                dtable.Rows[i][1] = core.Layers[i].ErosionRates.ExpMultiplier.ToString("g7");
                dtable.Rows[i][2] = core.Layers[i].ErosionRates.ExpExponent.ToString("g7");
                dtable.Rows[i][3] = core.Layers[i].ErosionRates.MaxErosionRate.ToString("g7");
            }

            dgvCore1.ColumnHeadersVisible = true;
            dgvCore1.DataSource = dtable;
            dgvCore1.Columns[0].ReadOnly = true;
            dgvCore1.RowHeadersVisible = false;

        }
        #endregion

        #region Events Handlers

        private void optBedShear0_CheckedChanged(object sender, EventArgs e)
        {

        }


        private bool ValidateNonCohesive()
        {
            return true;
        }


        /// <summary>
        /// Redraws header cells in their lower half only. A 40-pixel header is painted from Y + 20
        /// with height 20, and setting Handled stops the default header painting.
        /// </summary>
        private void dvgErosion_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex == -1 && e.ColumnIndex > -1)
            {
                Rectangle newRect = e.CellBounds;
                newRect.Y += e.CellBounds.Height / 2;
                newRect.Height = e.CellBounds.Height / 2;
                // When m_NSEDFLUME is below 1, the painted area is widened by half the width of
                // each shear column from column 1 up to ITBM.
                if (m_NSEDFLUME < 1)
                {
                    for (int i = 0; i < m_zlj.ITBM; i++)
                    {
                        newRect.Width += (dgvErosion.Columns[i + 1].Width) / 2;
                    }

                }
                e.PaintBackground(newRect, true);
                e.PaintContent(newRect);
                e.Handled = true;
            }
        }
        #endregion
    }
}
