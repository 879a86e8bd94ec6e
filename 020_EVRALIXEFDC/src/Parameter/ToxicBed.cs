/*
 * Reports contaminant levels in the sediment bed for each chemical class, grid cell and bed layer,
 * in one of eight phase forms chosen by ToxOpt. GetValues and GetCellValues first load four shared
 * arrays: bed contaminant, sediment mass per class, layer thickness and porosity. At time index 0
 * these come from initial conditions, and at later times from the bed output file. Each array is
 * then run through CalculateBedToxics for every class, cell and layer, so a load must always come
 * before the arrays are read. The vertically aggregated and time-series methods build on those two
 * loaders, aggregate over layers and set cells to NaN where the bed sediment mass check fails.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.SystemHelpers;
using System;
using System.Collections.Generic;
using EVRALIX.Data;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.ChemFate;
using EVRALIX.Data.InputDataModels.Sediment;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Modules;

namespace EVRALIX.EFDC.Parameter
{
    public class ToxicBed : Parameter
    {
        /// <summary>
        /// Sediment class counts, copied from the model at construction.
        /// </summary>
        protected int m_NSED;
        protected int m_NSND;
        /// <summary>
        /// Returns the element, or zero when the list is null or the index is outside it, so a
        /// missing fraction or coefficient adds nothing to a sum. For example, a two-entry list
        /// read at index 3 gives 0.
        /// </summary>
        private static double ValueAt(IList<double> values, int idx)
        {
            return values != null && idx >= 0 && idx < values.Count ? values[idx] : 0d;
        }

        /// <summary>
        /// Float version of the bounds-checked lookup above, with the same zero fallback.
        /// </summary>
        private static float ValueAt(IList<float> values, int idx)
        {
            return values != null && idx >= 0 && idx < values.Count ? values[idx] : 0f;
        }

        /// <summary>
        /// Phase option used by CalculateBedToxics and the label methods: 0 total per sediment
        /// mass, 1 dissolved, 2 DOC complexed, 3 particle bound, 4 DOC, 5 POC, 6 FOC, 7 dissolved
        /// plus DOC complexed.
        /// </summary>
        protected int m_ToxOpt;
        protected float[][][] m_fraction;
        /// <summary>
        /// Arrays laid out as [slab][cell position][layer], refilled by every call to GetValues or
        /// GetCellValues. Mass has one slab per sediment class, and thickness and porosity each
        /// hold a single slab at index 0. The cell index is a position in the current selection,
        /// not a grid cell number.
        /// </summary>
        protected float[][][] m_mass;
        protected float[][][] m_thickness;
        protected float[][][] m_porosity;
        protected float[][][] m_bedtoxic;

        public int ToxOpt
        {
            get { return m_ToxOpt; }
            set { m_ToxOpt = value; }
        }

        /// <summary>
        /// Returns a title and a pair of units for a phase option. An option outside 0 to 7 gets an
        /// empty title and the default µg/L units set before the switch.
        /// </summary>
        public static string GetToxOpt(int toxOpt, out Units[] units)
        {
            String a = " Bed"; //use this space prefix when generating title

            // Default units, kept only when no case below matches.
            units = new Units[]
            {
                new UnitDensityMicrogramPerLiter(),
                new UnitDensityMicrogramPerLiter(),
            };

            String str = "";
            switch (toxOpt)
            {
                case 0:
                    // Option 0 already names the bed in its title, so it does not add the suffix.
                    str = "Chemical Fate and Transport Bed";
                    units = new Units[]
                    {
                        new UnitDensityMilligramPerKilogram(),
                        new UnitDensityMilligramPerKilogram(),
                    };
                    break;
                case 1:
                    str = "Dissolved" + a;
                    units = new Units[]
                    {
                        new UnitDensityMicrogramPerLiter(),
                        new UnitDensityMicrogramPerLiter(),
                    };
                    break;
                case 2:
                    str = "DOC Complexed" + a;
                    units = new Units[]
                    {
                        new UnitDensityMicrogramPerLiter(),
                        new UnitDensityMicrogramPerLiter(),
                    };
                    break;
                case 3:
                    str = "POC/SED Bound" + a;
                    units = new Units[]
                    {
                        new UnitDensityMilligramPerKilogram(),
                        new UnitDensityMilligramPerKilogram(),
                    };
                    break;
                case 4:
                    str = "DOC" + a;
                    units = new Units[]
                    {
                        new UnitDensityMilligramPerLiter(),
                        new UnitDensityMilligramPerLiter(),
                    };
                    break;
                case 5:
                    str = "POC" + a;
                    units = new Units[]
                    {
                        new UnitDensityMilligramPerLiter(),
                        new UnitDensityMilligramPerLiter(),
                    };
                    break;
                case 6:
                    str = "FOC" + a;
                    // Fraction of organic carbon is a ratio, so it has no units.
                    units = new Units[]
                    {
                        new UnitDimensionless(),
                        new UnitDimensionless(),
                    };
                    break;
                case 7:
                    str = "Contaminant (Diss+DOC)" + a;
                    units = new Units[]
                    {
                        new UnitDensityMicrogramPerLiter(),
                        new UnitDensityMicrogramPerLiter(),
                    };
                    break;
            }
            return str;
        }

        /// <summary>
        /// Chooses the result file to read from. It starts with the water column output, switches
        /// to the ZLJ bed output when SedZLJ is on and that output is ready, and otherwise to the
        /// original bed output when that is ready.
        /// </summary>
        public ToxicBed(Model model)
            : base(model, Parameters.BedContaminant)
        {
            Name = "Sediment Bed Contaminants";
            Desc = "Contaminants in Sediment Bed";
            Abbr = "";
            Group = Group.ToxicCs;

            m_NSED = model.NSED;
            m_NSND = model.NSND;
            m_NC = model.ChemFate.ClassCount;
            m_NK = model.KB;
            m_vertical = VerticalKind.Layered;
            m_units = new Units[]
            {
                new UnitDensityMicrogramPerLiter(),
                new UnitDensityMicrogramPerLiter(),
            };

            m_out = model.Results.OutputWC;
            if (m_model.SedimentModule.IsSedZLJ && m_model.Results.IsOutputSedZLJReady)
            {
                m_out = m_model.Results.OutputBedZLJ;
                // When the ZLJ output has version 102, only a single bed layer is exposed.
                m_NK = (m_out.Version == 102) ? 1 : m_model.KB;
                var sedOrg = m_model.SedimentModule.SedOrg;
                var sedZLJ = m_model.SedimentBed;
                var ctrlSediment = m_model.SedimentModule.ControlData;
                var ctrlSedOrg = ctrlSediment.SedOrg;
                // Fills a negative void ratio from the bed porosity as n/(1-n). For example,
                // porosity 0.4 gives 0.4/0.6 ≈ 0.667. This writes into the model's sediment
                // control data, so later readers see the derived value.
                if (ctrlSedOrg.BedConsolidation.VoidRatio < 0 && ctrlSediment.BedPorosity > 0.0)
                {
                    ctrlSedOrg.BedConsolidation.VoidRatio = ctrlSediment.BedPorosity / (1.0 - ctrlSediment.BedPorosity);
                }
            }
            else if (m_model.Results.IsOutputBedReady)
            {
                m_out = m_model.Results.OutputBedORG;
            }

            m_ValidMin = 0;
            m_3D = m_model.SedimentModule.IsSedZLJ ? View3DType.VolumeZLJ : View3DType.VolumeBed;
            ViewOpt = VIEW_TS | VIEW_VP | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }

        /// <summary>
        /// Copies initial bed conditions class by class. The loop stops at the shorter of the class
        /// list and the input, so extra input classes are ignored.
        /// </summary>
        public override void SetIC(float[][][] values)
        {
            if (m_model.ChemFate.Classes != null)
            {
                for (int clsIdx = 0; clsIdx < m_model.ChemFate.Classes.Count && clsIdx < values.Length; clsIdx++)
                {
                    ((BedWaterColumnClass)m_model.ChemFate.Classes[clsIdx]).InitialConditionsBed.Data.ReplaceValues(values[clsIdx]);
                }
            }
        }

        /// <summary>
        /// Writes a single initial value straight into the class's bed initial-condition array,
        /// using the indices as given.
        /// </summary>
        public override void UpdateCellLayerIC(float value, int clsIdx, int cellIdx, int lyrIdx)
        {
            ((BedWaterColumnClass)m_model.ChemFate.Classes[clsIdx]).InitialConditionsBed.Data.Values[cellIdx][lyrIdx] = value;
        }


        #region BED
        /// <summary>
        /// Gives one phase value for a class, cell and layer from the arrays loaded by GetValues or
        /// GetCellValues. cellIdx indexes those arrays, while L is the real grid cell used for
        /// model-level lookups (DOC, POC and variable partition coefficients). lyrIdx and clsOpt
        /// are both 1-based. For the partitioned phases it builds one term per sorbing phase,
        /// divides each by pore water plus all terms to get phase fractions, and scales the stored
        /// contaminant by the chosen fraction.
        /// </summary>
        private double CalculateBedToxics(long cellIdx, int L, int lyrIdx, int clsOpt, int phaseOpt)
        {
            double qb = 0;
            double Mpoc = 0;   // mass of POC
            double Micmg;
            double[] micmg;
            int j;


            // An out-of-range layer falls back to the first layer. For example, lyrIdx 0 gives k =
            // 0.
            int k = lyrIdx - 1;
            if (lyrIdx <= 0 || lyrIdx > m_NK)
                k = 0;
            int sdClass = clsOpt - 1;
            var chemfate = m_model.ChemFate;
            // istoc chooses the sorbing phases. With 0, each sediment class sorbs by its mass.
            // With 1, only DOC and a POC term sorb. With 2, DOC sorbs and so does the POC-weighted
            // mass of each sediment class. Above 2, only the POC-weighted sediment terms sorb.
            int istoc = chemfate.Classes[sdClass].Partitioning.ISTOC;

            int NSXD = m_model.SedimentModule.SedOrg.TotalClassCount;
            int nsed = 0;
            // When neither ZLJ nor cohesive classes are enabled, fraction and coefficient lookups
            // are shifted by NSED.
            if (!m_model.SedimentModule.SedZLJ.Enabled && !m_model.SedimentModule.SedOrg.Cohesives.Enabled) nsed = m_model.NSED;
            // Option -1 returns the stored bed contaminant unchanged.
            if (phaseOpt == -1)
                return m_bedtoxic[sdClass][cellIdx][k];
            else
            {
                if (phaseOpt < 0)
                    return 0;

                var ocopt = chemfate.ControlData.OrganicCarbonOptions;
                // With manual bed POC and istoc 1 or 2, the dissolved, particle-bound and POC
                // options give 0.
                if (ocopt.PocBed.ValueSource == PocValueSource.Manual)
                    if (istoc == 1 || istoc == 2)
                        if (phaseOpt == 1 || phaseOpt == 3 || phaseOpt == 5)
                            return 0;

                // Total per sediment mass, scaled by 1000. For example, contaminant 5 and mass
                // 2000 give 2.5. With zero mass this does not return here: it falls through to the
                // partition code, whose switch has no case 0, so qb stays 0.
                if (phaseOpt == 0)
                {
                    if (m_mass == null)
                        return 0;
                    Mpoc = 0;   // mass of POC
                    for (int ii = 0; ii < NSXD; ii++)
                        Mpoc += m_mass[ii][cellIdx][k];
                    if (Mpoc > 0)
                        return m_bedtoxic[sdClass][cellIdx][k] / Mpoc * 1000;
                }
                else
                {
                    // DOC comes from the model's bed DOC at grid cell L, not from the loaded
                    // arrays.
                    if (phaseOpt == 4)// doc
                        return ocopt.DocBed.ValueAt(L, k);
                    if (phaseOpt == 5)// poc
                        return BedPocConcentration(cellIdx, L, k, nsed, NSXD);
                    // FOC is the mass-weighted mean POC fraction. For example, masses 100 and 300
                    // with fractions 0.02 and 0.04 give (2 + 12) / 400 = 0.035.
                    if (phaseOpt == 6) // foc
                    {
                        var pocSum = 0.0;
                        var massSum = 0.0;
                        for (int ii = 0; ii < NSXD; ii++)
                        {
                            massSum += m_mass[ii][cellIdx][k];
                            pocSum += m_mass[ii][cellIdx][k] * ValueAt(ocopt.PocBed.Fraction, ii + nsed);
                        }

                        if (massSum > 0)
                            return pocSum / massSum;
                        else
                            return 0;
                    }
                }
                // Number of partition terms: one per sediment class, plus DOC and POC slots for
                // istoc 1, or a DOC slot for istoc 2.
                j = NSXD;
                if (istoc == 1)
                    j += 2;
                else if (istoc == 2)
                    j++;
                micmg = new double[j];

                // When POC is computed, the model's stored bed POC at [L][k] is reset here and
                // rebuilt below from the loaded masses. This is a side effect of every partitioned
                // query.
                if (ocopt.PocBed.Representation == PocRepresentation.Computed)
                    ((InitialConditionsBase)ocopt.PocBed).Data[L][k] = 0f;

                Mpoc = 0;   // mass of POC
                for (int ii = 0; ii < NSXD; ii++)
                {
                    Micmg = m_mass[ii][cellIdx][k];
                    Mpoc += Micmg;
                    // Partition coefficient per sediment class: the per-cell table when IsVarParB
                    // is set, otherwise the class's sediment-based bed coefficient.
                    double tmp = chemfate.IsVarParB ? ValueAt(chemfate.TOXPARB[sdClass][L], ii + nsed) : ValueAt(chemfate.Classes[sdClass].Partitioning.SedimentBased.BedCoefficient, ii + nsed);
                    double pocMass = Micmg * ValueAt(ocopt.PocBed.Fraction, ii + nsed);
                    if (ocopt.PocBed.Representation == PocRepresentation.Computed)
                        ((InitialConditionsBase)ocopt.PocBed).Data[L][k] += (float)pocMass;

                    // For istoc 1 the sediment slots stay at zero, so only the DOC and POC terms
                    // sorb.
                    if (istoc > 1)
                        micmg[ii] = pocMass * tmp;
                    else if (istoc == 0)
                        micmg[ii] = Micmg * tmp;
                }
                if (m_thickness == null || m_porosity == null) return 0;
                // Pore water volume term: layer thickness times porosity.
                var thickness = m_thickness[0][cellIdx][k] * m_porosity[0][cellIdx][k];
                var orgCarbon = chemfate.Classes[sdClass].Partitioning.OrganicCarbonBased;
                if (istoc == 1 || istoc == 2)
                    micmg[NSXD] = thickness * ocopt.DocBed.ValueAt(L, k) * ValueAt(orgCarbon.BedCoefficient, 0);
                if (istoc == 1)
                {
                    var poc = ocopt.PocBed.Representation == PocRepresentation.Manual ? ((InitialConditionsBase)ocopt.PocBed).ValueAt(L, k) : 0;
                    // POC term: the full layer thickness times the manual POC and the second
                    // coefficient. With computed POC this term is zero.
                    micmg[NSXD + 1] = m_thickness[0][cellIdx][k] * poc * ValueAt(orgCarbon.BedCoefficient, 1);
                }
                double qsum = 0;
                for (int ii = 0; ii < j; ii++)
                    qsum += micmg[ii];

                // Dividing by water plus the sorbed terms turns each term into a phase fraction.
                // For example, water 0.3, sediment 0.6 and DOC 0.1 give qwp 1.0 and fractions 0.3,
                // 0.6 and 0.1.
                double qwp = thickness + qsum;
                if (qwp > 0)
                {
                    for (int ii = 0; ii < j; ii++)
                        micmg[ii] = micmg[ii] / qwp;

                    switch (phaseOpt)
                    {
                        // Dissolved value is contaminant × dissolved fraction / pore water. With
                        // contaminant 6, that is 6 × 0.3 / 0.3 = 6.
                        case 1: //diss
                            if (thickness > 0)
                            {
                                double qdiss = thickness / qwp;
                                return m_bedtoxic[sdClass][cellIdx][k] * qdiss / thickness;
                            }
                            else
                                return 0;
                        // DOC-complexed value. With the example numbers it is 6 × 0.1 / 0.3 = 2.
                        case 2: //doc
                            if (thickness > 0)
                            {
                                double qdoc = istoc == 1 || istoc == 2 ? micmg[NSXD] : 0;
                                return m_bedtoxic[sdClass][cellIdx][k] * qdoc / thickness;
                            }
                            else
                                return 0;
                        // Sums every fraction except the DOC slot. The result is converted per
                        // sediment mass after the switch, for example 6 × 0.6 / 1800 × 1000 = 2.
                        case 3: //poc
                            qsum = 0;
                            for (int ii = 0; ii < j; ii++)
                                if (ii != NSXD)
                                    qsum += micmg[ii];

                            qb = qsum;
                            break;
                        // Dissolved plus DOC complexed. With the example numbers it is 6 × (0.3 +
                        // 0.1) / 0.3 = 8.
                        case 7: //contaminant
                            if (thickness <= 0)
                            {
                                return 0;
                            }
                            double qdoc1 = istoc == 1 || istoc == 2 ? micmg[NSXD] : 0;
                            double to = thickness / qwp + qdoc1;
                            return m_bedtoxic[sdClass][cellIdx][k] * to / thickness;
                    }
                }
                else    // qwb <=0
                    qb = 0;
            }

            // Particle-bound value per sediment mass. When there is no mass and istoc is 1, it
            // divides by the manual bed POC instead.
            if (Mpoc > 0)
                return m_bedtoxic[sdClass][cellIdx][k] * qb / Mpoc * 1000;
            else if (istoc == 1)
            {
                var cpoc = chemfate.ControlData.OrganicCarbonOptions;
                return m_bedtoxic[sdClass][cellIdx][k] * qb / ((InitialConditionsBase)cpoc.PocBed).ValueAt(L, k) * 1000;
            }
            return 0;
        }

        /// <summary>
        /// Bed POC concentration. Manual POC is read from the model. Computed POC is the
        /// fraction-weighted sediment mass divided by layer thickness. The result is 0 when the
        /// arrays are not loaded and NaN when the layer has no thickness. The cls argument is the
        /// offset used for fraction lookups.
        /// </summary>
        private double BedPocConcentration(long cellIdx, int L, int k, int cls, int NSXD)
        {
            var ocopt = m_model.ChemFate.ControlData.OrganicCarbonOptions;
            if (ocopt.PocBed.Representation == PocRepresentation.Manual)
                return ((InitialConditionsBase)ocopt.PocBed).ValueAt(L, k);

            if (m_mass == null || m_thickness == null)
                return 0;

            if (m_thickness[0][cellIdx][k] <= 0)
                return double.NaN;

            double poc = 0;
            for (int ii = 0; ii < NSXD; ii++)
            {
                poc += m_mass[ii][cellIdx][k] * ValueAt(ocopt.PocBed.Fraction, ii + cls);
            }
            return poc / m_thickness[0][cellIdx][k];
        }


        #endregion
        /// <summary>
        /// Loads the four shared arrays for one time and returns values as [class][cell
        /// position][layer]. The result is sized to the full grid, so with a cell selection only
        /// the first rows are filled. It falls back to initial conditions when the time index is 0
        /// or below, or when there is no output file.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            float[][][] result = null;
            timeIdx = GetTimeIdx(time, timeIdx);
            int lc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            ArrayResize.Resize3D(ref result, m_model.ChemFate.ClassCount, m_model.Grid.LC, m_model.KB);
            int ii, LI, KI, CI;
            var sedModule = m_model.SedimentModule;
            // Clears the previous load, so if no branch below fills the arrays the method returns
            // null.
            m_bedtoxic = null;
            m_mass = null;
            m_thickness = null;
            m_porosity = null;
            if (timeIdx <= 0 || m_out == null)
            {
                m_mass = new float[m_model.SedimentModule.SedOrg.TotalClassCount][][];
                int nsed = 0;
                if (!m_model.SedimentModule.SedZLJ.Enabled && !m_model.SedimentModule.SedOrg.Cohesives.Enabled) nsed = m_model.NSED;
                for (ii = 0; ii < m_model.SedimentModule.SedOrg.TotalClassCount; ii++)
                {
                    // Initial mass per class uses the same NSED offset as the coefficient lookups.
                    m_mass[ii] = sedModule.MassIC[ii + nsed].DeepClone();
                }
                m_bedtoxic = ArrayResize.New<float>(m_model.ChemFate.ClassCount, m_model.Grid.LC, m_model.KB);
                for (CI = 0; CI < m_model.ChemFate.ClassCount; CI++)
                {
                    for (LI = 0; LI < m_model.Grid.LC; LI++)
                    {
                        for (KI = 0; KI < m_model.KB; KI++)
                        {
                            m_bedtoxic[CI][LI][KI] = m_model.ChemFate.EffectiveBedIC(CI, LI, KI);
                        }
                    }
                }

                // Wraps thickness and porosity as single slabs so they match the [0][cell][layer]
                // layout read by CalculateBedToxics.
                m_thickness = new float[][][] { sedModule.ThicknessIC };
                m_porosity = new float[][][] { sedModule.PorosityIC };
                // File reads already return only the selected cells, so the initial-condition
                // arrays are cut down the same way to keep position indices aligned.
                if (cellIdx != null)
                {
                    m_bedtoxic = SelectCells(m_bedtoxic, cellIdx);
                    m_mass = SelectCells(m_mass, cellIdx);
                    m_thickness = SelectCells(m_thickness, cellIdx);
                    m_porosity = SelectCells(m_porosity, cellIdx);
                }
            }
            else if (sedModule.IsSedZLJ && m_model.Results.IsOutputSedZLJReady)
            {
                m_bedtoxic = m_model.Results.OutputBedZLJ.ReadData(Parameters.BedContaminant, timeIdx, cellIdx);
                m_mass = m_model.Results.OutputBedZLJ.ReadData(Parameters.BedSedimentMassSum, timeIdx, cellIdx);
                m_thickness = m_model.Results.OutputBedZLJ.ReadData(Parameters.BedThickness, timeIdx, cellIdx);
                m_porosity = m_model.Results.OutputBedZLJ.ReadData(Parameters.BedPorosity, timeIdx, cellIdx);
                // Closes the output file after reading.
                if (m_model.Results.OutputBedZLJ.IsOpened)
                {
                    m_model.Results.OutputBedZLJ.Close();
                }
            }
            else if (m_model.Results.IsOutputBedReady)
            {
                m_bedtoxic = m_model.Results.OutputBedORG.ReadData(Parameters.BedContaminant, timeIdx, cellIdx);
                m_mass = m_model.Results.OutputBedORG.ReadData(Parameters.BedSedimentMassSum, timeIdx, cellIdx);
                m_thickness = m_model.Results.OutputBedORG.ReadData(Parameters.BedThickness, timeIdx, cellIdx);
                m_porosity = m_model.Results.OutputBedORG.ReadData(Parameters.BedPorosity, timeIdx, cellIdx);
                if (m_model.Results.OutputBedORG.IsOpened)
                {
                    m_model.Results.OutputBedORG.Close();
                }
            }

            if (m_bedtoxic != null)
            {
                for (CI = 0; CI < lc; CI++)
                {
                    var real_cell = cellIdx == null ? CI : cellIdx[CI];
                    for (KI = 0; KI < m_model.KB; KI++)
                    {
                        for (LI = 0; LI < m_model.ChemFate.ClassCount; LI++)
                        {
                            // Passes the selection position for array access and the real grid
                            // cell for model lookups, with layer and class shifted to 1-based.
                            result[LI][CI][KI] = (float)CalculateBedToxics(CI, real_cell, KI + 1, LI + 1, m_ToxOpt);
                        }
                    }
                }
            }
            else
                result = null;

            return result;
        }

        /// <summary>
        /// Builds [slab][selection position][layer] from full-grid arrays. An index that is out of
        /// range or null gets a zero array sized like the first cell's layers. For example, {5, -1}
        /// takes values[i][5] by reference and adds a zero row. Null slabs stay null.
        /// </summary>
        private static float[][][] SelectCells(float[][][] values, int[] cellIdx)
        {
            if (values == null || cellIdx == null) return values;
            var result = new float[values.Length][][];
            for (var i = 0; i < values.Length; i++)
            {
                if (values[i] == null) continue;
                var depth = values[i].Length == 0 || values[i][0] == null ? 0 : values[i][0].Length;
                result[i] = new float[cellIdx.Length][];
                for (var j = 0; j < cellIdx.Length; j++)
                {
                    var idx = cellIdx[j];
                    result[i][j] = idx >= 0 && idx < values[i].Length && values[i][idx] != null ? values[i][idx] : new float[depth];
                }
            }
            return result;
        }

        /// <summary>
        /// Weighted mean over layers for each class and cell, skipping negative values. Options 1,
        /// 2 and 4 weight by pore water (porosity × thickness); other options weight by the sum of
        /// sediment mass. For example, values 4 and 10 with masses 100 and 300 give (400 + 3000) /
        /// 400 = 8.5. It reads the arrays from the last load by selection position, so it must
        /// follow a load made with the same cells.
        /// </summary>
        public float[][] GetToxicBedTotal(float[][][] values, int[] cellIdx = null)
        {
            float[][] result = null;
            int lc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            int cnt = 0;
            float qdiss, thickness, porthick, temp;
            ArrayResize.Resize2D(ref result, m_model.ChemFate.ClassCount, m_model.Grid.LC);

            for (int ii = 0; ii < m_model.ChemFate.ClassCount; ii++)
            {
                for (int ij = 0; ij < lc; ij++)
                {
                    var cell = m_model.Grid.Cells[ij];
                    var real_cell = cellIdx == null ? ij : cellIdx[ij];
                    porthick = 0;
                    cnt = 0;
                    temp = 0;
                    for (int ik = 0; ik < m_model.KB; ik++)
                    {
                        qdiss = values[ii][ij][ik];
                        if (qdiss >= 0)
                        {
                            if (m_porosity != null && m_thickness != null && (m_ToxOpt == 1 || m_ToxOpt == 2 || m_ToxOpt == 4))
                            {
                                thickness = m_porosity[0][ij][ik] * m_thickness[0][ij][ik];
                            }
                            else
                            {
                                thickness = 0;
                                if (m_mass != null)
                                {
                                    for (int N = 0; N < m_model.SedimentModule.SedOrg.TotalClassCount; N++)
                                        thickness += m_mass[N][ij][ik];
                                }
                            }
                            porthick += thickness;
                            cnt++;

                            temp += qdiss * thickness;
                        }
                    }
                    // A cell with no usable layer or no total weight keeps its allocated value.
                    if (cnt > 0 && porthick > 0)
                        result[ii][ij] = temp / porthick;
                }
            }
            return result;
        }


        /// <summary>
        /// Whole-grid queries go through GetValues and selected cells through GetCellValues. The
        /// class dimension is then reduced by ClassOption, and the first row is returned.
        /// </summary>
        public override float[][] GetLayeredValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            float[][][] values = null;
            if (cellIdx == null)
                values = GetValues(time, timeIdx);
            else
                values = GetCellValues(time, timeIdx, cellIdx);
            if (values == null) return null;
            var result = GetClassValues(values, lyrOpts.ClassOption, cellIdx);
            return result[0];
        }

        /// <summary>
        /// Cell-oriented version of GetValues. Initial conditions are copied by selection position,
        /// and bed output is read through the per-cell readers. Unlike GetValues, it does not fall
        /// back to initial conditions when no output is ready: it clears the shared arrays and
        /// returns null.
        /// </summary>
        public override float[][][] GetCellValues(double time, int timeIdx, int[] cellIdx = null)
        {
            float[][][] result = null;
            int lc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            int kb = m_model.KB;
            int clss = m_model.ChemFate.ClassCount;
            int ii, ij, iji, ik;
            ArrayResize.Resize3D(ref result, clss, lc, kb);
            timeIdx = GetTimeIdx(time, timeIdx);
            int isic = timeIdx > 0 ? 1 : 0;
            int NSED = 0;
            if (!m_model.SedimentModule.SedZLJ.Enabled && !m_model.SedimentModule.SedOrg.Cohesives.Enabled) NSED = m_model.NSED;
            var sedModule = m_model.SedimentModule;
            if (isic == 0)
            {
                // Sizes the shared arrays to the selection before filling them by position.
                ArrayResize.Resize3D(ref m_bedtoxic, clss, lc, kb);
                ArrayResize.Resize3D(ref m_mass, m_model.SedimentModule.SedOrg.TotalClassCount, lc, kb);
                ArrayResize.Resize3D(ref m_thickness, 1, lc, kb);
                ArrayResize.Resize3D(ref m_porosity, 1, lc, kb);
                for (ij = 0; ij < lc; ij++)
                {
                    var cellIdx2 = cellIdx == null ? ij : cellIdx[ij];
                    for (ik = 0; ik < clss; ik++)
                    {
                        for (int iii = 0; iii < kb; iii++)
                        {
                            m_bedtoxic[ik][ij][iii] = m_model.ChemFate.EffectiveBedIC(ik, cellIdx2, iii);
                        }
                    }

                    for (ii = 0; ii < m_model.SedimentModule.SedOrg.TotalClassCount; ii++)
                    {
                        // Rows are assigned by reference from the initial-condition arrays, with
                        // the NSED class offset.
                        m_mass[ii][ij] = sedModule.MassIC[ii + NSED][cellIdx2];
                    }

                    m_thickness[0][ij] = sedModule.ThicknessIC[cellIdx2];
                    m_porosity[0][ij] = sedModule.PorosityIC[cellIdx2];
                }
            }
            else if (m_model.SedimentModule.IsSedZLJ && m_model.Results.IsOutputSedZLJReady)
            {
                m_bedtoxic = m_model.Results.OutputBedZLJ.ReadCellBedOut(Parameters.BedContaminant, timeIdx, cellIdx);
                m_mass = m_model.Results.OutputBedZLJ.ReadCellBedOut(Parameters.BedSedimentMassSum, timeIdx, cellIdx);
                m_thickness = m_model.Results.OutputBedZLJ.ReadCellBedOut(Parameters.BedThickness, timeIdx, cellIdx);
                m_porosity = m_model.Results.OutputBedZLJ.ReadCellBedOut(Parameters.BedPorosity, timeIdx, cellIdx);
            }
            else if (m_model.Results.IsOutputBedReady)
            {
                m_bedtoxic = m_model.Results.OutputBedORG.ReadCellData(Parameters.BedContaminant, timeIdx, cellIdx);
                m_mass = m_model.Results.OutputBedORG.ReadCellData(Parameters.BedSedimentMassSum, timeIdx, cellIdx);
                m_thickness = m_model.Results.OutputBedORG.ReadCellData(Parameters.BedThickness, timeIdx, cellIdx);
                m_porosity = m_model.Results.OutputBedORG.ReadCellData(Parameters.BedPorosity, timeIdx, cellIdx);
            }
            else
            {
                m_bedtoxic = null;
                m_mass = null;
                m_thickness = null;
                m_porosity = null;
                return null;
            }

            for (ij = 0; ij < lc; ij++)
            {
                var real_cell = cellIdx == null ? ij : cellIdx[ij];
                for (ik = 0; ik < kb; ik++)
                {
                    for (iji = 0; iji < clss; iji++)
                    {
                        result[iji][ij][ik] = (float)CalculateBedToxics(ij, real_cell, ik + 1, iji + 1, m_ToxOpt);
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Builds a display label and sets units for a phase option, class and layer choice.
        /// Options 4 to 6 are class-independent and get no class text. Class 0 adds ", Total
        /// Contaminant", and a positive class adds the "(BED) C&lt;n&gt; - &lt;class name&gt;"
        /// prefix. Layer codes are 1 to KB for a single layer, -3 all, 0 averaged, -2 top, and -6
        /// or -7 for a depth or thickness given in dist. Any other code adds nothing.
        /// </summary>
        public static string GetLayerName(Model model, int toxOpt, int lyrIdx, int clsIdx, object dist, ref string units, bool noLayer = false)
        {
            string str = "";
            string prefix = "(BED) ";

            switch (toxOpt)
            {
                case 0:
                    str = " (Total)";
                    units = "mg/kg";
                    break;
                case 1:
                    str = " (Dissolved)";
                    units = "µg/L";
                    break;
                case 2:
                    str = " (DOC Complexed)";
                    units = "µg/L";
                    break;
                case 3:
                    str = " (POC/SED Bound)";
                    units = "mg/kg";
                    break;
                case 4:
                    str = "DOC ";
                    units = "mg/L";
                    break;
                case 5:
                    str = "POC ";
                    units = "mg/L";
                    break;
                case 6:
                    str = "FOC ";
                    units = "";
                    break;
                case 7:
                    str = " (Dissolved + DOC Complexed)";
                    units = "µg/L";
                    break;
            }

            // For example, option 1, class 2 and layer 3 give "(BED) C2 - <class name> (Dissolved)
            // (Layer 3)".
            if (toxOpt != 4 && toxOpt != 5 && toxOpt != 6)
            {
                if (clsIdx == 0)
                    str += ", Total Contaminant";
                else if (clsIdx > 0)
                    str = prefix + "C" + clsIdx.ToString() + " - " + ((BaseConstituentClass)model.ChemFate.Classes[clsIdx - 1]).Name + str;
            }

            if (noLayer == false)
            {
                if (lyrIdx > 0 && lyrIdx <= model.KB)
                    str += string.Format(" (Layer {0})", lyrIdx);
                else if (lyrIdx == -3)
                    str += " (All Layers)";
                else if (lyrIdx == 0)
                    str += " (Averaged)";
                else if (lyrIdx == -2)
                    str += " (Top Layer)";
                else if (lyrIdx == -6 && dist != null)
                    str += string.Format(" (Depth {0}m)", dist.ToString());
                else if (lyrIdx == -7 && dist != null)
                    str += string.Format(" (Thickness {0}m)", dist.ToString());

            }
            return str;
        }

        /// <summary>
        /// Aggregates the layer values into one value per cell. Layer option -3 uses the weighted
        /// bed total, and other options go through AggregationBed. The class dimension is then
        /// reduced, and cells that fail the sediment mass check are set to NaN.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            int lc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            var result = ArrayResize.New<float>(1, lc);
            var values = GetValues(time, timeIdx, cellIdx);
            if (values == null) return null;

            var sums = ArrayResize.New<float>(1, lc);
            int[] lyrtop = null;
            float[][] thick = null;
            var toptemp = (BedSedimentTop)m_model.GetParameter(Parameters.SedimentBedTop);
            lyrtop = toptemp.GetBedTop(time, timeIdx, cellIdx);
            if (lyrOpts.LegacyLayerOption() == -3)
            {
                // Runs right after GetValues because it reads the arrays that call just loaded.
                result = GetToxicBedTotal(values, cellIdx); //Special Case Total Bed Concentration
            }
            else
            {
                // Retrieve thickness data if needed
                if (lyrOpts.LegacyLayerOption() == 0 || lyrOpts.LegacyLayerOption() == -2 || 
                    lyrOpts.LegacyLayerOption() == -6 || lyrOpts.LegacyLayerOption() == -7)
                {
                    var tmpt = (BedSedimentThickness)m_model.GetParameter(Parameters.BedThickness);
                    thick = tmpt.GetValues(time, timeIdx, cellIdx)[0];
                }
                
                result = VerticalAggregation.AggregationBed(m_model, lyrOpts.LegacyLayerOption(), lyrOpts.LegacyLevel(), lyrtop, thick, values, cellIdx);
            }
            result = GetClassValues(result, lyrOpts.ClassOption, cellIdx);
            var bedSedMass = (BedSedimentMass)m_model.GetParameter(Parameters.BedSedimentMassSum);
            // The mass check is made with class option 0, whatever class is shown.
            var lyrOpt = lyrOpts with { ClassOption = 0 };
            var sumvalue = bedSedMass.GetVerticallyAggregatedValues(time, timeIdx, lyrOpt, cellIdx);

            if (sumvalue == null) return null;
            var sumtemp = sumvalue[0];
            // Clamps the layer option to 1 to KB. For example, -2 becomes 1, so the cell needs a
            // bed top of at least 1 unless the model has SEDFLUME cores.
            int kp = lyrOpts.LegacyLayerOption();
            if (kp < 1) kp = 1;
            if (kp > m_model.KB) kp = m_model.KB;
            for (int ij = 0; ij < lc; ij++)
            {
                // Keeps the value only when the aggregated mass is non-negative and the layer lies
                // within the bed top, or when NSEDFLUME is above 0.
                if (sumtemp[ij] >= 0 && (kp <= lyrtop[ij] || m_model.SedimentBed.NSEDFLUME > 0))
                {
                    if (result == null || result[0] == null) continue;
                    sums[0][ij] = result[0][ij];
                }
                else
                {
                    sums[0][ij] = float.NaN;
                }
            }
            return sums;
        }

        /// <summary>
        /// Sets the phase option from the request after the base class has applied the rest.
        /// </summary>
        protected internal override FieldRequest ApplyRequest(FieldRequest request)
        {
            var opts = base.ApplyRequest(request);
            ToxOpt = request.ToxicOption;
            return opts;
        }

        public override FieldDescription Describe(FieldRequest request)
        {
            var units = "";
            // The request's level is passed as the depth or thickness shown in the label.
            var name = GetLayerName(m_model, m_ToxOpt, request.LegacyLayerOption(), request.ClassOption, request.LegacyLevel(), ref units);
            var description = base.Describe(request);
            // Overrides the name and units with the phase-specific label and shows four decimals.
            return description with { Name = name, Units = units, Format = "F4" };
        }

        /// <summary>
        /// Fills [cell][time step][3], writing only slot 0, for time indices from begin to end. It
        /// stops early on escape, missing values or a failed aggregation, and then lowers the end
        /// index through the ref argument to the last completed step. It opens the main and WS
        /// output files when they are closed and closes only the ones it opened.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, FieldRequest lyrOpts, int[] cellIdx)
        {
            float[][][] result = null;
            var times = m_model.GetTimes(ID, false);
            // Clamps the end index to the times the model has.
            timeIdxEnd = times == null ? timeIdxEnd : Math.Min(timeIdxEnd, times.Length - 1);
            int timeCount = timeIdxEnd - timeIdxBegin + 1;
            int lc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            int timeIdx;

            float[][][] xx = new float[1][][];

            ArrayResize.Resize3D(ref result, lc, timeCount, 3);

            var outWS = m_model.Results.OutputWS;

            bool wc_isOpened = m_out != null && m_out.IsOpened;
            if (m_out != null && wc_isOpened == false) m_out.Open(false);
            // Replaces the model's time list with the times stored in the open output file.
            if (m_out != null)
                times = m_out.ReadTimes(false);

            bool ws_isOpened = outWS != null && outWS.IsOpened;
            if (outWS != null && ws_isOpened == false) outWS.Open(false);

            IODiagnostic.Instance.Reset(timeCount);
            int[] lyrtop = null;
            float[][] thick = null;
            float[][] sumsB = null, sums = null;
            double tout;
            // End time shown in progress; it uses the run end time when no time list covers the
            // end index.
            double te = times == null || timeIdxEnd >= times.Length ? m_model.JsonInputData.RunControl.Timing.EndTime : times[timeIdxEnd];

            var toptemp = (BedSedimentTop)m_model.GetParameter(Parameters.SedimentBedTop);
            var tmpt = (BedSedimentThickness)m_model.GetParameter(Parameters.BedThickness);
            var bedSedMass = (BedSedimentMass)m_model.GetParameter(Parameters.BedSedimentMassSum);

            Utilities.isEscape = false;
            var lyrOptSum = lyrOpts with { ClassOption = 0 };
            for (int idx = 0; idx < timeCount; idx++)
            {
                timeIdx = timeIdxBegin + idx;
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    // An early stop shrinks the count and end index so the caller sees only the
                    // steps that were filled.
                    timeCount = idx;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }
                // Output time for this step; it uses the run start time when the time list does
                // not cover the end index.
                tout = times == null || timeIdxEnd >= times.Length ? m_model.JsonInputData.RunControl.Timing.StartTime : times[timeIdx];
                // Time -1 makes the loader use the given index.
                xx = GetCellValues(-1, timeIdx, cellIdx);
                if (xx == null || xx[0] == null)
                {
                    timeCount = idx;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }

                lyrtop = toptemp.GetBedTop(tout, timeIdx, cellIdx);
                // Same aggregation and masking as GetVerticallyAggregatedValues, but on the
                // per-cell values loaded for this step.
                if (lyrOpts.LegacyLayerOption() == -3)
                    sumsB = GetToxicBedTotal(xx, cellIdx); //Special Case Total Bed Concentration
                else
                {
                    if (lyrOpts.LegacyLayerOption() == 0 || lyrOpts.LegacyLayerOption() == -2 || lyrOpts.LegacyLayerOption() == -7 || lyrOpts.LegacyLayerOption() == -6)
                    {
                        var ttemp = tmpt.GetValues(tout, timeIdx, cellIdx);
                        if (ttemp != null && ttemp.Length != 0)
                            thick = tmpt.GetValues(tout, timeIdx, cellIdx)[0];
                    }

                    sumsB = VerticalAggregation.AggregationBed(m_model, lyrOpts.LegacyLayerOption(), lyrOpts.LegacyLevel(),
                        lyrtop, thick, xx, cellIdx);
                }
                if (sumsB == null)
                {
                    timeCount = idx;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }
                sumsB = GetClassValues(sumsB, lyrOpts.ClassOption, cellIdx);

                sums = bedSedMass.GetVerticallyAggregatedValues(tout, timeIdx, lyrOptSum, cellIdx);

                // When the mass check returns nothing, this step's row keeps its allocated values.
                if (sums != null)
                {
                    var sumtemp = sums[0];
                    int kp = lyrOpts.LegacyLayerOption();
                    if (kp < 1) kp = 1;
                    if (kp > m_model.KB) kp = m_model.KB;

                    for (int J = 0; J < lc; J++)
                    {
                        if (sumtemp != null && sumtemp[J] >= 0 && (kp <= lyrtop[J] || m_model.SedimentBed.NSEDFLUME > 0))
                        {
                            result[J][idx][0] = sumsB[0][J];
                        }
                        else
                        {
                            result[J][idx][0] = float.NaN;
                        }
                    }
                }

                IODiagnostic.Instance.UpdateProgress(timeCount, idx, tout, te, true);
            }
            // Closes only the files this method opened, leaving files that were already open as
            // they were.
            if (m_out != null && wc_isOpened == false) m_out.Close();
            if (outWS != null && ws_isOpened == false) outWS.Close();
            return result;
        }
    }
}
