/*
 * Computes average initial-condition values for the chemical classes and moves one class's
 * settings between the form controls and its model object. The Get methods read controls into the
 * selected class held in m_toxClass, and the Set methods write that class back into the controls.
 * When the class selection changes, the handler saves the old class before it changes iTox, then
 * loads the new class. The average helpers and the load path read iTox, m_model and m_toxClass.
 * The m_Loading flag is raised while controls are filled by code, so that handlers that check it
 * ignore those changes.
 */
using System;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels.ChemFate;
using EVRALIX.Data.InputDataModels.Sediment;
using EVRALIX.Data.InputDataModels.WaterColumn;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.Repositories;
using EVRALIX.EFDC;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Modules;
using EVRALIX.EFDC.Parameter;

namespace EVRALIX
{
    public partial class frmToxicInput : frmBase
    {
        /// <summary>
        /// Only water-column and bed toxic parameters are handled, and any other parameter type
        /// gives NotAvailable. ToxOpt is set to 5 on the parameter itself before the request, so
        /// the setting stays on that object after this method returns.
        /// </summary>
        private string DerivedPocAverage(Parameter parameter)
        {
            if (!(parameter is ToxicWC toxicWC))
            {
                if (!(parameter is ToxicBed toxicBed))
                {
                    return NotAvailable;
                }

                toxicBed.ToxOpt = 5;
            }
            else
            {
                toxicWC.ToxOpt = 5;
            }

            // ClassOption is 1-based, so iTox 0 requests class 1. The depth-averaged values are
            // averaged over cells by Toxic_AVG in its non-isToxPar mode, which reads row 0 at each
            // cell's position.
            var request = new FieldRequest
            {
                ParameterId = parameter.ID,
                ClassOption = iTox + 1,
                Vertical = VerticalMode.DepthAveraged
            };

            var values = parameter.GetVerticallyAggregatedValues(0.0, 0, request);
            return values == null ? NotAvailable : Avg(Toxic_AVG(values));
        }

        /// <summary>
        /// G6 keeps six significant digits. For example, 0.123456789 becomes "0.123457" and 1234567
        /// becomes "1.23457E+06".
        /// </summary>
        private static string Avg(double value)
        {
            return string.Format("{0:G6}", value);
        }

        private void UpdateBedAverage()
        {
            // The bed average needs a model with at least one bed layer (KB > 0). It averages the
            // selected class's layer concentrations in SLayTox with the bed rules of ToxicIC_AVG.
            txtAvg.Text = m_model != null && m_model.KB > 0
                ? string.Format("{0:G6}", ToxicIC_AVG(SLayTox[iTox], isWC: false))
                : NotAvailable;
        }

        private void UpdateWaterAverage()
        {
            // The guard also covers iTox being -1 when no class is selected, because a negative
            // index fails the range test.
            if (ToxWC == null || iTox < 0 || iTox >= ToxWC.Length)
            {
                txtAvgIC_WC.Text = NotAvailable;
                return;
            }

            var stats = Statistics<float>.ComputeVolumeStatistics(
                ToxWC[iTox],
                m_model.Grid.Cells,
                0);

            txtAvgIC_WC.Text = Avg(stats.Average);
        }

        /// <summary>
        /// Gives 0 for a null array, an out-of-range row or a null row, so callers can pass the
        /// result to Math.Min as a safe layer bound. For example, an array with 3 rows and l = 5
        /// gives 0.
        /// </summary>
        private static int LayerCount(float[][] array, int l)
        {
            if (array == null || l < 0 || l >= array.Length || array[l] == null) return 0;
            return array[l].Length;
        }

        /// <summary>
        /// Sums the initial sediment mass of layer k in cell l over the sediment classes, up to
        /// NSXD or the array length, whichever is smaller. A class whose row for that cell has k or
        /// fewer layers adds nothing, so two classes holding 2.0 and 0.5 give 2.5.
        /// </summary>
        private double BedSedimentMass(int l, int k)
        {
            var M = m_model.SedimentModule.MassIC;
            if (M == null) return 0.0;

            double mass = 0.0;
            for (int m = 0; m < m_model.NSXD && m < M.Length; m++)
                if (k < LayerCount(M[m], l)) mass += M[m][l][k];
            return mass;
        }

        /// <summary>
        /// IC is indexed [cell][layer or component], and the row is found from the cell ID minus
        /// one. In water mode the per-cell sums add up in value and are divided by the count of
        /// non-null cells. In bed mode a thickness- and area-weighted mean is preferred, and a
        /// simple area-weighted layer mean is the fallback. A null or empty IC gives 0.
        /// </summary>
        private float ToxicIC_AVG(float[][] IC, bool isWC, bool isToxPar = false)
        {
            double TotBedVol = 0.0;
            double TotBedGram = 0.0;
            double VolSum = 0.0;
            double BedTot = 0.0;
            double ActiveVolSum = 0.0;
            double ActiveBedTot = 0.0;
            float  value      = 0.0f;
            int iBed     = 0;
            int iWC      = 0;

            if (IC == null || IC.Length == 0)
                return 0f;

            foreach (Cell Cj in m_model.Grid.Cells)
            {
                // Null cells still advance iBed but add nothing to any sum and are not counted in
                // iWC.
                if (Cj == null) { iBed++; continue; }
                var nn = Cj.ID - 1;

                if (isWC)
                {
                    ++iWC;
                    // With isToxPar, component 0 is skipped and components 1 and up are summed
                    // without any weighting.
                    if (isToxPar)
                    {
                        for (int ne = 1; ne < IC[0].Length; ne++)
                            value += IC[nn][ne];
                        continue;
                    }

                    // Layers run from the cell's KL-1 up to KC-1, and each value is weighted by
                    // DZCK for that cell and layer.
                    for (int k = Cj.KL - 1; k < m_model.Grid.KC; k++)
                        value += IC[nn][k] * m_model.Grid.DZCK(nn, k);
                    continue;
                }

                // A bed cell counts when hard-bottom handling is off, or when its BedMap entry is
                // positive. Otherwise the cell is skipped entirely.
                bool activeBed = m_model.SedimentModule.ControlData.HardBottomOption == 0
                                 || m_model.SedimentBed.BedMap[nn] > 0;
                if (!activeBed) { iBed++; continue; }

                float[][] layerThickness = m_model.SedimentModule.ThicknessIC;
                // The depth is bounded by KB and by the lengths of both the concentration row and
                // the thickness row. A missing row in either array gives 0 layers for that cell.
                int depthLayers = Math.Min(m_model.KB, LayerCount(IC, nn));
                depthLayers = Math.Min(depthLayers, LayerCount(layerThickness, nn));
                // Both per-cell sums are reset here, because each cell's thickness-weighted mean
                // is computed on its own before it is area-weighted.
                ActiveVolSum = 0.0; ActiveBedTot = 0.0;
                for (int k = 0; k < depthLayers; k++)
                {
                    // Layers with no sediment mass in any class are left out of the thickness
                    // weighting.
                    if (BedSedimentMass(nn, k) <= 0.0) continue;
                    double t = layerThickness[nn][k];
                    ActiveVolSum += t;
                    ActiveBedTot += IC[nn][k] * t;
                }
                // Example: a cell of area 100 with concentrations 2 and 4 in layers 0.1 and 0.3
                // thick gives 1.4 / 0.4 = 3.5. BedTot then gains 350 and VolSum gains 100.
                if (ActiveVolSum > 0.0)
                { double avta = Cj.Area; VolSum += avta; BedTot += ActiveBedTot * avta / ActiveVolSum; }

                // The fallback takes the plain mean of the layers without the mass or thickness
                // tests, weighted by area. Layers 2 and 4 in a cell of area 100 add 300 to
                // TotBedGram and 100 to TotBedVol.
                int avgVerticalLayers = Math.Min(m_model.KB, LayerCount(IC, nn));
                if (avgVerticalLayers > 0)
                {
                    double aat1 = 0.0;
                    for (int k = 0; k < avgVerticalLayers; k++)
                        aat1 += IC[nn][k];
                    TotBedVol += Cj.Area;
                    TotBedGram += aat1 / avgVerticalLayers * Cj.Area;
                }
                iBed++;
            }

            // The weighted bed mean is used first, then the fallback, then the water-mode sum
            // divided by the cell count. Water mode never adds to VolSum or TotBedVol, so it
            // always reaches the iWC branch when it saw any cells.
            if (VolSum > 0.0)       value = (float)(BedTot / VolSum);
            else if (TotBedVol > 0.0) value = (float)(TotBedGram / TotBedVol);
            else if (iWC > 0) value /= iWC;
            else value = 0f;
            return value;
        }

        /// <summary>
        /// The position counter icb advances for every grid entry, null or not, so it tracks
        /// position in the cell list rather than cell ID. The two modes read IC differently:
        /// isToxPar reads row icb across all of IC[0]'s columns, and the default reads row 0 at
        /// column icb.
        /// </summary>
        private float Toxic_AVG(float[][] IC, bool isToxPar = false)
        {
            float value = 0.0f;
            var  icb   = 0;
            var  n     = 0;
            foreach (Cell enumerable in m_model.Grid.Cells)
            {
                if (enumerable != null)
                {
                    if (isToxPar)
                    {
                        for (int index = 0; index < IC[0].Length; ++index)
                        {
                            value += IC[icb][index];
                            ++n;
                        }
                    }
                    else
                    {
                        value += IC[0][icb];
                        ++n;
                    }
                    
                }

                ++icb;
            }

            // The result is the mean over every value added, and 0 when nothing was added. For
            // example, three cells with the middle one null and IC[0] = {1, x, 3} give (1 + 3) / 2
            // = 2.
            if (n > 0)
                value /= n;
            return value;
        }

        private void cbxToxic_SelectedIndexChanged(object sender, EventArgs e)
        {
            // GetToxic runs before iTox changes, so the controls are saved into the class that was
            // shown before the change.
            if (m_Loading) return;
            GetToxic();
            iTox = cbxToxic.SelectedIndex;

            if (iTox >= 0 && iTox < cbxToxic.Items.Count)
            {
                // The number shown in tbxToxic is 1-based. _mEntities must follow the same order
                // as the combo box items, because both use the same index.
                tbxToxic.Text = (iTox + 1).ToString();
                m_toxClass = this._mEntities[iTox];
                this.SetToxic();
            }
        }

        private void SetToxic()
        {
            // Only the first radio button whose Tag matches the class's ISTOC is checked, and the
            // loop stops there.
            if (m_toxClass == null) return;

            foreach (Control control in grbSorption.Controls)
            {
                if (control is RadioButton radioButton && radioButton.Tag != null)
                {
                    int istoc = Parse.ParseInt(radioButton.Tag.ToString(), m_toxClass.Partitioning.ISTOC, "");
                    if (m_toxClass.Partitioning.ISTOC == istoc)
                    {
                        radioButton.Checked = true;
                        break;
                    }
                }
            }

            this.SetICTab();
            // The averages read iTox, so they show the newly selected class.
            this.UpdateWaterAverage();
            this.UpdateBedAverage();
            this.tbxBedIC.Text = m_toxClass.InitialConditionsBed.IcConstant.ToString();
            this.tbxWCIC.Text = m_toxClass.InitialConditionsWater.IcConstant.ToString();
            this.Set_SorptionModel();
            this.tbxDIFTOXS.Text = m_toxClass.DiffRateSedWater.ToString();
            this.tbxDIFTOX.Text = m_toxClass.DiffRatePorewater.ToString();
            rdParticleMixingSpatiallyVary.Checked = m_toxClass.ParticleMixing.InitialConditionFlag == 1;
            rdParticleMixingUniform.Checked = !rdParticleMixingSpatiallyVary.Checked;
            // The stored option is 1-based and the combo index is 0-based, so option 2 selects
            // index 1. GetToxic adds the 1 back.
            cboParticleMixingOption.SelectedIndex = m_toxClass.ParticleMixing.Option - 1;
            tbxPDIFTOX.Text = m_toxClass.ParticleMixing.Rate.ToString();
            tbxDPDIFTOX.Text = m_toxClass.ParticleMixing.Depth.ToString();
            txtWCLimit.Text = m_toxClass.WCLimit.ToString("g6");
            this.SetVolatilization();
            this.SetBulkDecay();
            this.SetBiodegradation();
            this.tbxDry.Text = m_toxClass.AtmosphericDeposition.DryConstant.ToString(this.valFormat);
            this.cbxDryDep.SelectedIndex = m_toxClass.AtmosphericDeposition.DryDepositionOption;
            this.tbxWet.Text = m_toxClass.AtmosphericDeposition.WetConstant.ToString(this.valFormat);
            this.cbxWetDep.SelectedIndex = m_toxClass.AtmosphericDeposition.WetDepositionOption;
            // SetPartitionControls changes radio buttons, so m_Loading is raised around it.
            // Handlers that test the flag, like the selection handler, then return early.
            m_Loading = true;
            this.SetPartitionControls();
            m_Loading = false;
        }

        private void GetVolatilization()
        {
            // Index 0 means volatilization is off. The index is cast straight to KineticOptions,
            // so the combo box items must follow the enum order.
            m_toxClass.Volatilization.IsActive = this.cbxVolatile.SelectedIndex > 0;
            m_toxClass.Volatilization.KL_Opt = (KineticOptions)this.cbxVolatile.SelectedIndex;
            float result = 0.0f;
            foreach (Control control in this.grbVolatilization.Controls)
            {
                if (control is TextBox textBox && textBox.Tag != null)
                {
                    var val1 = 0;
                    val1 = textBox.Tag.ToString().ParseTo<int>(0);

                    switch (val1)
                    {
                        // The Tag number picks which volatilization field a textbox feeds, and
                        // tags outside 22 to 26 are ignored. float.TryParse sets its output to 0
                        // when parsing fails, so in every case here unparseable text stores 0.
                        // This includes case 22, even though it first loads the old value.
                        case 22:
                            float empty1 = m_toxClass.Volatilization.TempCoeff;
                            float.TryParse(textBox.Text, out empty1);
                            m_toxClass.Volatilization.TempCoeff = empty1;
                            break;
                        case 23:
                            float.TryParse(textBox.Text, out result);
                            m_toxClass.Volatilization.MolecularWeight = result;
                            break;
                        case 24:
                            float.TryParse(textBox.Text, out result);
                            m_toxClass.Volatilization.HenrysConstant = result;
                            break;
                        case 25:
                            float.TryParse(textBox.Text, out result);
                            m_toxClass.Volatilization.AtmosphericCon = result;
                            break;
                        case 26:
                            float.TryParse(textBox.Text, out result);
                            m_toxClass.Volatilization.Multiplier = result;
                            break;
                    }
                }
            }
        }

        private void GetBio()
        {
            // The Tag numbers 15, 16, 18 and 20 feed bed degradation fields, and 17, 19 and 21
            // feed water fields. Unlike volatilization, a value is written only when parsing
            // succeeds, so invalid text keeps the previous value.
            m_toxClass.UseBioDecay = chkUseBio.Checked;
            foreach (Control control in grbBiodegradation.Controls)
            {
                if (control is TextBox textBox && textBox.Tag != null)
                {
                    var val1 = 0;
                    val1 = textBox.Tag.ToString().ParseTo<int>(0);

                    switch (val1)
                    {
                        case 15:
                            float result;
                            if (float.TryParse(textBox.Text, out result))
                                m_toxClass.DegradationBed.BioMaxDepth = result;
                            break;
                        case 16:
                            float result1;
                            if (float.TryParse(textBox.Text, out result1))
                                m_toxClass.DegradationBed.BioRate = result1;
                            break;
                        case 17:
                            float result2;
                            if (float.TryParse(textBox.Text, out result2))
                                m_toxClass.DegradationWater.BioRate = result2;
                            break;
                        case 18:
                            float result3;
                            if (float.TryParse(textBox.Text, out result3))
                                m_toxClass.DegradationBed.BioTempCoeff = result3;
                            break;
                        case 19:
                            float result4;
                            if (float.TryParse(textBox.Text, out result4))
                                m_toxClass.DegradationWater.BioTempCoeff = result4;
                            break;
                        case 20:
                            float result5;
                            if (float.TryParse(textBox.Text, out result5))
                                m_toxClass.DegradationBed.BioReferenceTemp = result5;
                            break;
                        case 21:
                            float result6;
                            if (float.TryParse(textBox.Text, out result6))
                                m_toxClass.DegradationWater.BioReferenceTemp = result6;
                            break;
                    }
                }
            }
        }

        private void GetToxic()
        {
            // Nothing is saved when no class has been selected yet.
            if (m_toxClass == null) return;
            
            foreach (Control control in grbSorption.Controls)
            {
                if (control is RadioButton radioButton && radioButton.Tag != null &&
                    radioButton.Checked)
                {
                    // ISTOC is read before GetdgvToxics runs, because that method chooses which
                    // partition table layout to read from it.
                    m_toxClass.Partitioning.ISTOC = Parse.ParseInt(radioButton.Tag.ToString(),
                        m_toxClass.Partitioning.ISTOC, "");
                    break;
                }
            }

            this.GetICTab();
            this.GetdgvToxics();
            double result1;

            // Each of these double fields keeps its old value when the text fails to parse.
            if (double.TryParse(this.tbxDIFTOXS.Text, out result1))
                m_toxClass.DiffRateSedWater = result1;
            if (double.TryParse(this.tbxDIFTOX.Text, out result1))
                m_toxClass.DiffRatePorewater = result1;
            if (double.TryParse(this.tbxPDIFTOX.Text, out result1))
                m_toxClass.ParticleMixing.Rate = result1;
            if (double.TryParse(this.tbxDPDIFTOX.Text, out result1))
                m_toxClass.ParticleMixing.Depth = result1;
            m_toxClass.ParticleMixing.InitialConditionFlag = rdParticleMixingSpatiallyVary.Checked ? 1 : 0;
            // A combo box with no selection (index -1) stores option 0.
            m_toxClass.ParticleMixing.Option = cboParticleMixingOption.SelectedIndex + 1;
            float result;
            // WCLimit has no such guard, so text that fails to parse stores 0.
            float.TryParse(this.txtWCLimit.Text, out result);
            m_toxClass.WCLimit = result;
            this.GetBulkDecay();
            this.GetBio();
            this.GetVolatilization();
            m_toxClass.AtmosphericDeposition.DryDepositionOption = this.cbxDryDep.SelectedIndex;
            m_toxClass.AtmosphericDeposition.DryConstant = this.tbxDry.Text.ParseTo<double>(0.0);
            m_toxClass.AtmosphericDeposition.WetDepositionOption = this.cbxWetDep.SelectedIndex;
            m_toxClass.AtmosphericDeposition.WetConstant = this.tbxWet.Text.ParseTo<double>(0.0);
        }

        private void GetdgvToxics()
        {
            float result;
            var organicCarbonOptions = m_ToxMod.ControlData.OrganicCarbonOptions;
            // Both POC arrays are resized to m_NSXD before the loop writes one fraction per
            // sediment class into them.
            organicCarbonOptions.PocBed.Resize(m_NSXD);
            organicCarbonOptions.PocWater.Resize(m_NSXD);

            for (int index = 0; index < m_NSXD; ++index)
            {
                // In dgvToxic_1, row 0 holds the water fractions and row 1 holds the bed
                // fractions. Sediment class index goes to column index + 1. Each row is read only
                // if the grid has that many rows.
                if (this.dgvToxic_1.Rows.Count > 0 &&
                    float.TryParse(this.dgvToxic_1.Rows[0].Cells[index + 1].Value.ToString(), out result))
                    organicCarbonOptions.PocWater.Fraction[index] = result;
                if (this.dgvToxic_1.Rows.Count > 1 &&
                    float.TryParse(this.dgvToxic_1.Rows[1].Cells[index + 1].Value.ToString(), out result))
                    organicCarbonOptions.PocBed.Fraction[index] = result;
            }

            // For ISTOC 0, 2 and 3, dgvToxic_0 holds one column per sediment class. Its rows are
            // the water coefficient, the water option, the exponent and the bed coefficient.
            if (m_toxClass.Partitioning.ISTOC == 0 || m_toxClass.Partitioning.ISTOC == 3 ||
                m_toxClass.Partitioning.ISTOC == 2)
            {
                for (int index = 0; index < m_NSXD; ++index)
                {
                    if (float.TryParse(this.dgvToxic_0.Rows[0].Cells[index + 1].Value.ToString(), out result))
                        m_toxClass.Partitioning.SedimentBased.WcCoefficient[index] = result;
                    // WcOption is a single value, so it is overwritten for every class and the
                    // last class's column wins. With m_NSXD = 3 the value from column 3 is kept.
                    m_toxClass.Partitioning.SedimentBased.WcOption = this.dgvToxic_0.Rows[1].Cells[index + 1].Value.ToString().ParseTo<int>(0);
                    if (float.TryParse(this.dgvToxic_0.Rows[2].Cells[index + 1].Value.ToString(), out result))
                        m_toxClass.Partitioning.SedimentBased.Exponent[index] = result;
                    if (float.TryParse(this.dgvToxic_0.Rows[3].Cells[index + 1].Value.ToString(), out result))
                        m_toxClass.Partitioning.SedimentBased.BedCoefficient[index] = result;
                }

                // For ISTOC 2, the column after the sediment classes holds the organic-carbon
                // water and bed coefficients for index 0.
                if (m_toxClass.Partitioning.ISTOC == 2)
                {
                    if (float.TryParse(this.dgvToxic_0.Rows[0].Cells[m_NSXD + 1].Value.ToString(), out result))
                        m_toxClass.Partitioning.OrganicCarbonBased.WcCoefficient[0] = result;
                    if (float.TryParse(this.dgvToxic_0.Rows[3].Cells[m_NSXD + 1].Value.ToString(), out result))
                        m_toxClass.Partitioning.OrganicCarbonBased.BedCoefficient[0] = result;
                }

                // These calls run after the new coefficients are stored. SetPartitionControls
                // below then shows the IsVarParB and IsVarParW flags on m_ToxMod.
                m_ToxMod.CheckVariableBedPartitioning(true, m_model.NSXD);
                m_ToxMod.CheckVariableWCPartitioning(true, m_model.NSXD);
            }
            else
            {
                // Any other ISTOC reads exactly two columns into the organic-carbon arrays. Here
                // WcOption is also overwritten, so column 2 wins.
                for (int index = 0; index < 2; ++index)
                {
                    if (float.TryParse(this.dgvToxic_0.Rows[0].Cells[index + 1].Value.ToString(), out result))
                        m_toxClass.Partitioning.OrganicCarbonBased.WcCoefficient[index] = result;
                    m_toxClass.Partitioning.OrganicCarbonBased.WcOption = this.dgvToxic_0.Rows[1].Cells[index + 1].Value.ToString().ParseTo<int>(0);

                    if (float.TryParse(this.dgvToxic_0.Rows[2].Cells[index + 1].Value.ToString(), out result))
                        m_toxClass.Partitioning.OrganicCarbonBased.Exponent[index] = result;
                    if (float.TryParse(this.dgvToxic_0.Rows[3].Cells[index + 1].Value.ToString(), out result))
                        m_toxClass.Partitioning.OrganicCarbonBased.BedCoefficient[index] = result;
                }
            }

            // For ISTOC 2 and above, the first sediment-based values are copied into
            // organic-carbon index 1. This runs after both branches, so it also overwrites what
            // the else branch read for ISTOC above 3.
            if (m_toxClass.Partitioning.ISTOC >= 2)
            {
                m_toxClass.Partitioning.OrganicCarbonBased.WcCoefficient[1] =
                    m_toxClass.Partitioning.SedimentBased.WcCoefficient[0];
                m_toxClass.Partitioning.OrganicCarbonBased.WcOption =
                    m_toxClass.Partitioning.SedimentBased.WcOption;
                m_toxClass.Partitioning.OrganicCarbonBased.Exponent[1] =
                    m_toxClass.Partitioning.SedimentBased.Exponent[0];
                m_toxClass.Partitioning.OrganicCarbonBased.BedCoefficient[1] =
                    m_toxClass.Partitioning.SedimentBased.BedCoefficient[0];
            }

            this.SetPartitionControls();
        }

        private void SetPartitionControls()
        {
            // The radio buttons are changed only when chemical fate is enabled with at least one
            // class and one sediment class. Each constant/varying pair is set as opposites.
            if (m_model.ChemFate.Enabled && m_model.ChemFate.ClassCount > 0 && m_NSXD > 0)
            {
                this.rdbConstParB.Checked = !m_ToxMod.IsVarParB;
                this.rdbVaryParB.Checked = m_ToxMod.IsVarParB;
                this.rdbConstParWC.Checked = !m_ToxMod.IsVarParW;
                this.rdbVaryParWC.Checked = m_ToxMod.IsVarParW;
            }
        }

        /// <summary>
        /// Copies the checked sorption option to every class. If no sorption radio button is
        /// checked, sorption stays 0 and every class gets ISTOC 0.
        /// </summary>
        private void btnAll_Click(object sender, EventArgs e)
        {
            var result = 0;
            var bedSpec = 0;
            var sorption = 0;
            int.TryParse(this.tbxnToxics.Text, out result);
            foreach (Control control in this.grbBedSpec.Controls)
            {
                if (control is RadioButton radioButton && radioButton.Checked)
                {
                    bedSpec = Parse.ParseInt(radioButton.Tag.ToString(), bedSpec, "");
                    break;
                }
            }

            foreach (Control control in this.grbSorption.Controls)
            {
                if (control is RadioButton radioButton && radioButton.Checked)
                {
                    sorption = Parse.ParseInt(radioButton.Tag.ToString(), sorption, "");
                    break;
                }
            }

            // result is reset to 0 and reused as the loop index, so the parsed count from
            // tbxnToxics plays no part in which entries are changed. Every entry in _mEntities
            // gets the same ISTOC.
            result = 0;
            while (result < _mEntities.Count)
                this._mEntities[result++].Partitioning.ISTOC = sorption;
        }

    }
}
