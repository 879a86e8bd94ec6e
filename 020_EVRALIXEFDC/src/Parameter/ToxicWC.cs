/*
 * Computes water-column contaminant concentrations per contaminant class, cell and layer, split by
 * phase according to ToxOpt, and also computes DOC, POC and FOC. GetValues loads total toxics and
 * suspended sediment, either from initial conditions or from the water-column output file. It then
 * calls CalculateWCToxics for each active layer, which builds partition terms for sediment, DOC
 * and POC and scales the total by the fraction for the chosen phase. Layered, vertically
 * aggregated and time-series requests all go through GetValues and then reduce classes with
 * GetClassValues or VerticalAggregation. ApplyRequest must set ToxOpt before values or names are
 * requested.
 */
using System;
using System.Collections.Generic;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Water-column contaminant concentrations. ToxOpt selects which phase or carbon quantity is
    /// reported, and SedClassOpt selects the suspended sediment class used in the split (one-based;
    /// 0 uses all classes).
    /// </summary>
    public class ToxicWC : Parameter
    {
        /// <summary>
        /// Sediment counts captured at construction; GetValues takes its counts from the model or
        /// the output file instead.
        /// </summary>
        protected int m_NSED, m_NSND;
        /// <summary>
        /// ToxOpt holds the phase code (0 to 7) used by CalculateWCToxics. m_SedClass is the
        /// suspended sediment class: positive values pick one class, 0 weights over all classes,
        /// and negative values average.
        /// </summary>
        protected int m_ToxOpt = 0, m_SedClass;
        public int ToxOpt
        {
            get { return m_ToxOpt; }
            set { m_ToxOpt = value; }
        }
        public int SedClassOpt
        {
            get { return m_SedClass; }
            set { m_SedClass = value; }
        }

        /// <summary>
        /// Tolerant lookup: a null list or an index out of range gives 0, so sparse input lists
        /// count as zero-valued classes.
        /// </summary>
        private static double ValueAt(IList<double> values, int idx)
        {
            if (values == null || idx < 0 || idx >= values.Count)
                return 0d;
            return values[idx];
        }

        private static float ValueAt(IList<float> values, int idx)
        {
            if (values == null || idx < 0 || idx >= values.Count)
                return 0f;
            return values[idx];
        }

        /// <summary>
        /// Constructor for the Water Column Total Toxics parameter
        /// </summary>
        /// <param name="model"><see cref="Model" /> being processed</param>
        public ToxicWC(Model model) : base(model, EVRALIX.Common.Enums.Parameters.TOXWC)
        {
            Name = "Water Column Contaminants";
            Desc = "Contaminants in the Water Column";
            Abbr = "";
            Group = EVRALIX.Common.Enums.Group.Toxic;
            m_editable = true;
            m_NSED = model.NSED;
            m_NSND = model.NSND;
            m_NC = model.ChemFate.ClassCount;
            m_NK = model.Grid.KC;
            m_units = new EVRALIX.Common.UnitConversion.Units[2] { new EVRALIX.Common.UnitConversion.UnitDensityMicrogramPerLiter(), new EVRALIX.Common.UnitConversion.UnitDensityMicrogramPerLiter() };
            m_out = model.Results.OutputWC;
            m_prefixNameHF = "HFRE_WC_";
            m_ValidMin = 0f;
            m_3D = View3DType.VolumeWC;
            ViewOpt = VIEW_TS | VIEW_VP | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }

        /// <summary>
        /// cellIdx indexes the row in the sxdWC and toxWC arrays, while L is the grid cell index
        /// used for model-level arrays. lyrIdx and clsIdx are one-based. The result is either the
        /// total scaled by a phase fraction or a carbon quantity.
        /// </summary>
        private double CalculateWCToxics(float[][][] sxdWC, float[][][] toxWC, long cellIdx, int L, int lyrIdx, int clsIdx,
            int phaseOpt, int sedClassOpt, int NSED, int NSED2, int NSND)
        {
            // PHASEOPT: 0 = Total (Dissolved+Complexed+SedSorbed), 1 = Dissolved, 2 = Organic Carbon Complexed,
            // 3 = Sed Sorbed, 4 = DOC, 5 = POC, 6 = FOC, 7 = Dissolved + DOC Complexed
            double[] PCCS;
            double QPSS = 0, XLSS, FPS = 0, FT = 0;
            int I1, I2, I3;

            // For aquatic models, every suspended sediment row is treated as cohesive; otherwise
            // the passed counts place noncohesive classes after NSED2.
            int NSEDA = (m_model.isAQModel ? sxdWC.Length : NSED);
            int NSED2A = (m_model.isAQModel ? sxdWC.Length : NSED2);
            int NSNDA = sxdWC.Length;
            // A layer outside 1..NK falls back to the bottom index 0.
            int K = (lyrIdx > 0 && lyrIdx <= m_NK) ? lyrIdx - 1 : 0;
            int icls = clsIdx - 1;
            var chemFate = m_model.ChemFate;
            int ISTOC = chemFate.Classes[icls].Partitioning.ISTOC;

            // A negative phase code returns 0 before any array is built.
            if (phaseOpt < 0) return 0;

            // Per-sediment-class inputs: bed and water POC fractions, the partition coefficient, a
            // per-cell coefficient, the option flag and the exponent, all sized to the sediment
            // rows actually present.
            double[] PCAS = new double[NSNDA];
            double[] PQAS = new double[NSNDA];
            float[] PAAS = new float[NSNDA];
            float[] PTAS = new float[NSNDA];
            float[] IWAS = new float[NSNDA];
            float[] PXAS = new float[NSNDA];

            var ocOpts = m_model.ChemFate.ControlData.OrganicCarbonOptions;
            var bedMat = ocOpts.PocBed;
            var wcMat = ocOpts.PocWater;
            var docMat = ocOpts.DocWater;
            var waterPart = chemFate.Classes[icls].Partitioning.SedimentBased;
            double IDOC = docMat.ValueAt(L, K);

            // Initialize Input Data
            for (int i = 0; i < NSEDA; i++)
            {
                PCAS[i] = ValueAt(bedMat.Fraction, i);
                PQAS[i] = ValueAt(wcMat.Fraction, i);
                PAAS[i] = ValueAt(waterPart.WcCoefficient, i);
                PTAS[i] = ValueAt(chemFate.TOXPARW[icls][L], i);
                IWAS[i] = waterPart.WcOption;
                PXAS[i] = ValueAt(waterPart.Exponent, i);
            }
            // Noncohesive inputs are read from the input lists right after the NSEDA cohesive
            // entries but are stored at offset NSED2A, to match the row layout of sxdWC.
            for (int i = 0; i < NSND; i++)
            {
                PCAS[i + NSED2A] = ValueAt(bedMat.Fraction, i + NSEDA);
                PQAS[i + NSED2A] = ValueAt(wcMat.Fraction, i + NSEDA);
                PAAS[i + NSED2A] = ValueAt(waterPart.WcCoefficient, i + NSEDA);
                PTAS[i + NSED2A] = ValueAt(chemFate.TOXPARW[icls][L], i + NSEDA);
                IWAS[i + NSED2A] = waterPart.WcOption;
                PXAS[i + NSED2A] = ValueAt(waterPart.Exponent, i + NSEDA);
            }

            // Phase 0 returns the stored total with no partitioning.
            if (phaseOpt == 0)
            {
                return toxWC[icls][cellIdx][K];
            }
            else if (phaseOpt == 4) // DOC
            {
                return IDOC;
            }
            else if (phaseOpt == 5) // POC
            {
                double CPOC;
                // When POC is given as input it is read for this cell and layer. Otherwise it is
                // the sum of sediment concentration times the water POC fraction, over one class
                // or all classes, divided by the class count when the sediment option is negative.
                if(wcMat.Representation == EVRALIX.Data.InputDataModels.ChemFate.PocRepresentation.Input)
                {
                    CPOC = wcMat.ValueAt(L, K); // POC in layer
                }
                else
                {
                    CPOC = 0;
                    if (sedClassOpt > 0)
                    {
                        double CPS1;
                        if (sedClassOpt <= NSNDA)
                            CPS1 = sxdWC[sedClassOpt - 1][cellIdx][K];
                        else CPS1 = 0;

                        if (sedClassOpt <= NSNDA) CPOC += CPS1 * PQAS[sedClassOpt - 1];
                    }
                    else
                    {
                        for (int i = 0; i < NSNDA; i++)
                        {
                            double CPS1 = sxdWC[i][cellIdx][K];
                            CPOC += CPS1 * PQAS[i];
                        }
                        if (sedClassOpt < 0) CPOC /= NSNDA;
                    }
                }
                return CPOC;
            }
            else if (phaseOpt == 6) // FOC
            {
                // FOC: a valid class returns its fraction directly. A negative option returns a
                // plain mean. Otherwise the mean is weighted by concentration; for example,
                // concentrations 10 and 30 with fractions 0.1 and 0.3 give (1 + 9) / 40 = 0.25.
                // When no sediment is present the result is 0.
                if (sedClassOpt > 0 && sedClassOpt <= NSNDA)
                {
                    return PQAS[sedClassOpt - 1];
                }
                else if (sedClassOpt < 0) // Calc avg
                {
                    double sum = 0;
                    for (int i = 0; i < NSNDA; i++) sum += PQAS[i];
                    return NSNDA > 0 ? sum / NSNDA : 0;
                }
                else // Average weighted by suspended sediment concentration
                {
                    double weightedTotal = 0;
                    double sedTotal = 0;
                    for (int i = 0; i < NSNDA; i++)
                    {
                        sedTotal += sxdWC[i][cellIdx][K];
                        weightedTotal += sxdWC[i][cellIdx][K] * PQAS[i];
                    }
                    return (sedTotal > 0) ? weightedTotal / sedTotal : 0;
                }
            }

            // I1 counts the partition terms: one per sediment class in use, plus DOC and POC when
            // ISTOC is 1, or DOC only when ISTOC is 2. I2 is the index of the DOC term and I3 the
            // index of the POC term.
            if (sedClassOpt > 0 && sedClassOpt <= NSNDA)
                I1 = 1;
            else
                I1 = NSNDA;

            if (ISTOC == 1) I1 += 2;
            else if (ISTOC == 2) I1 += 1;

            PCCS = new double[I1];

            bool isSpecSed = (sedClassOpt > 0 && sedClassOpt <= NSNDA);
            I2 = isSpecSed ? 1 : NSNDA;
            I3 = I2 + 1;

            // Side effect: when POC is simulated, the model's water POC for this cell and layer is
            // rebuilt from scratch by the sediment loop below, so each call overwrites the
            // previous value.
            if(wcMat.Representation == EVRALIX.Data.InputDataModels.ChemFate.PocRepresentation.Simulated)
                ocOpts.PocWater.Data[L][K] = 0; // Reset

            double PRAT, PCKT;
            // Sediment Sorbed 
            if (isSpecSed)
            {
                QPSS = sxdWC[sedClassOpt - 1][cellIdx][K];
                PCKT = QPSS * ValueAt(wcMat.Fraction, sedClassOpt - 1);
                if (wcMat.Representation == EVRALIX.Data.InputDataModels.ChemFate.PocRepresentation.Simulated)
                    ocOpts.PocWater.Data[L][K] += (float)PCKT;

                // A negative input coefficient means the per-cell value in TOXPARW is used
                // instead.
                PRAT = PAAS[sedClassOpt - 1] < 0 ? PTAS[sedClassOpt - 1] : PAAS[sedClassOpt - 1];

                // The sorbing mass depends on ISTOC: 0 uses the sediment concentration, 1 uses 0
                // (carbon is handled by the DOC and POC terms), and other values use the POC
                // carried by this class.
                double PC5 = SedimentSorbate(ISTOC, QPSS, PCKT);

                // Option 0 is a linear partition. Option 1 also multiplies by concentration raised
                // to the exponent, with the factor set to 1 when there is no sediment, so that 0
                // is never raised to a power.
                if (waterPart.WcOption == 0)
                {
                    PCCS[0] = PC5 * PRAT;
                }
                else if (waterPart.WcOption == 1)
                {
                    FT = ValueAt(waterPart.Exponent, sedClassOpt - 1);
                    if (QPSS > 0) FPS = Math.Pow(QPSS, FT);
                    else FPS = 1;
                    PCCS[0] = FPS * PC5 * PRAT;
                }
            }
            else
            {
                // Include all suspended sediment in adsorption sum
                for (int i = 0; i < NSNDA; i++)
                {
                    QPSS = sxdWC[i][cellIdx][K];
                    PCKT = QPSS * PQAS[i];
                    if (wcMat.Representation == EVRALIX.Data.InputDataModels.ChemFate.PocRepresentation.Simulated)
                        ocOpts.PocWater.Data[L][K] += (float)PCKT;

                    PRAT = PAAS[i] < 0 ? PTAS[i] : PAAS[i];

                    double PC5 = SedimentSorbate(ISTOC, QPSS, PCKT);

                    if (IWAS[i] == 0)
                    {
                        PCCS[i] = PC5 * PRAT;
                    }
                    else if (IWAS[i] == 1)
                    {
                        FT = PXAS[i];
                        if (QPSS > 0) FPS = Math.Pow(QPSS, FT);
                        else FPS = 1;
                        PCCS[i] = FPS * PC5 * PRAT;
                    }
                }
            }

            // Dissolved Organic Carbon (DOC)
            var opc = chemFate.Classes[icls].Partitioning.OrganicCarbonBased;
            // The DOC term takes coefficient index 0 and applies the same linear or power rule to
            // the cell's DOC concentration.
            if (ISTOC == 1 || ISTOC == 2)
            {
                double PCOC = ValueAt(opc.WcCoefficient, 0);
                int idx = I2;

                if (opc.WcOption == 0)
                {
                    PCCS[idx] = IDOC * PCOC;
                }
                else if (opc.WcOption == 1)
                {
                    FT = ValueAt(opc.Exponent, 0);
                    if (IDOC > 0) FPS = Math.Pow(IDOC, FT);
                    else FPS = 1;
                    PCCS[idx] = FPS * IDOC * PCOC;
                }
            }

            // Particulate Organic Carbon (POC) 
            if (ISTOC == 1)
            {
                // The POC term takes coefficient index 1 and uses input POC only; when POC is
                // simulated, InputPocConcentration returns 0, which makes this term 0.
                int idx = I3;
                double PCOC = ValueAt(opc.WcCoefficient, 1);
                double CPOC = InputPocConcentration(L, K);

                if (opc.WcOption == 0)
                {
                    PCCS[idx] = CPOC * PCOC;
                }
                else if (opc.WcOption == 1)
                {
                    FT = ValueAt(opc.Exponent, 1);
                    if (CPOC > 0) FPS = Math.Pow(CPOC, FT);
                    else FPS = 1;
                    PCCS[idx] = FPS * CPOC * PCOC;
                }
            }

            // Distribution Among Phases
            double PCPS = 0; // Sum of PCCS
            // Each term k becomes a phase fraction k / (1 + sum), and the dissolved fraction is 1
            // / (1 + sum). For example, terms [2, 1] give a sum of 3, fractions 0.5 and 0.25, and
            // a dissolved fraction of 0.25, which add up to 1.
            for (int i = 0; i < I1; i++) PCPS += PCCS[i];

            FT = 0;
            for (int i = 0; i < I1; i++)
            {
                PCCS[i] /= (1.0D + PCPS);
                FT += PCCS[i];
            }

            double tapb = 0;
            // Phase codes not listed here (those not returned earlier) leave tapb at 0, so the
            // result is 0.
            switch (phaseOpt)
            {
                case 1: // Dissolved
                    XLSS = 1.0D / (1 + PCPS);
                    tapb = XLSS;
                    break;
                case 2: // Organic Carbon
                    XLSS = (ISTOC == 1 || ISTOC == 2) ? PCCS[I2] : 0;
                    tapb = XLSS;
                    break;
                case 3: // Sediment
                    XLSS = 0;
                    // Phase 3 adds up every term except the DOC term, so the POC term is counted
                    // as bound to particles along with the sediment terms.
                    for (int i = 0; i < I1; i++) { if (i != I2) XLSS += PCCS[i]; }
                    tapb = XLSS;
                    break;
                case 7: // Contaminant (Diss + DOC)
                    double poc = (ISTOC == 1 || ISTOC == 2) ? PCCS[I2] : 0;
                    XLSS = 1.0D / (1 + PCPS) + poc;
                    tapb = XLSS;
                    break;
            }

            // The phase concentration is the stored total for this class, cell and layer times the
            // fraction selected above.
            return toxWC[icls][cellIdx][K] * tapb;
        }

        private static double SedimentSorbate(int istoc, double concentration, double organicCarbon)
        {
            return istoc switch { 0 => concentration, 1 => 0d, _ => organicCarbon };
        }

        /// <summary>
        /// Returns input POC for the cell and layer, or 0 when POC is simulated.
        /// </summary>
        private double InputPocConcentration(int L, int k)
        {
            var opts = m_model.ChemFate.ControlData.OrganicCarbonOptions;
            return opts.PocWater.Representation == EVRALIX.Data.InputDataModels.ChemFate.PocRepresentation.Input
                ? opts.PocWater.ValueAt(L, k)
                : 0f;
        }

        /// <summary>
        /// Sets water parameter values to initial condition
        /// </summary>
        /// <param name="values">Water column values [NC][NCELLS][NK]</param>
        public override void SetIC(float[][][] values)
        {
            if (m_model.ChemFate.Classes == null)
                return;
            // Copies only as many classes as both the model and the supplied array hold; extra
            // entries on either side are ignored.
            for (int i = 0; i < m_model.ChemFate.Classes.Count && i < values.Length; i++)
                m_model.ChemFate.Classes[i].InitialConditionsWater.Data.ReplaceValues(values[i]);
        }

        /// <summary>
        /// Updates the water column IC parameter values of a cell layer
        /// </summary>
        /// <param name="value">New Initial value</param>
        /// <param name="clsIdx">Constituent class index, starting at 0</param>
        /// <param name="cellIdx">Cell index, starting at 0</param>
        /// <param name="lyrIdx">Cell layer, starting at 0</param>
        public override void UpdateCellLayerIC(float value, int clsIdx, int cellIdx, int lyrIdx)
        {
            // Indexes are zero-based and not range-checked here.
            m_model.ChemFate.Classes[clsIdx].InitialConditionsWater.Data[cellIdx][lyrIdx] = value;
        }


        /// <summary>
        /// Returns an array of values for passed Parameter class (at requested cell(s) and Simulation time)
        /// </summary>
        /// <param name="time">Simulation time (-1 for initial condition)</param>
        /// <param name="timeIdx">Time index, only relevant if simualtion time < 0</param>
        /// <param name="cellIdx">Specific computational cell indexes (base 0)</param>
        /// <returns>
        /// Values[constituents][cells][layers]
        /// </returns>
        /// <remarks>If cellIdx is generated from Grid.GetCellIndexes(int[] lyrOpts), the calling routine is responsible for
        /// extracting the appropriate sedClsOpt and lyrOpts from CellIndex. The mapping is based on a triple sort from L (specific levels),
        /// U (unique cell), and W (wetted level(s)), then an internal sort of K (cell layers)</remarks>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            // retValue is shaped [class][row][layer], with one row per requested cell or per grid
            // cell.
            int cRows = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            float[][][] retValue, sxdWC, toxWC;
            sxdWC = toxWC = retValue = null;

            EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D<float>(ref retValue, m_NC, cRows, m_NK);
            timeIdx = GetTimeIdx(time, timeIdx);

            int NSED = m_model.NSED;
            int NSND = m_model.NSND;
            int NSED2 = (m_model.isAQModel) ? m_model.NSED : m_model.NSED2;
            int NSEDS = NSED2 + m_model.NSND;
            // A time index of 0 or less builds the inputs from initial conditions. Sediment rows
            // follow the same layout as the output file: cohesive classes first, then noncohesive
            // classes starting at NSED2.
            if (timeIdx <= 0) // Negative values: request for initial conditions
            {
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D<float>(ref toxWC, m_NC, cRows, m_NK);
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D<float>(ref sxdWC, NSEDS, cRows, m_NK);
                for (int i = 0; i < cRows; i++)
                {
                    int j = (cellIdx == null) ? i : cellIdx[i];
                    for (int L = 0; L < m_model.NSED; L++)
                        sxdWC[L][i] = m_model.SedimentModule.IC[L][j];
                    for (int L = 0; L < m_model.NSND; L++)
                        sxdWC[NSED2 + L][i] = m_model.SedimentModule.IC[L + m_model.NSED][j];
                    for (int ic = 0; ic < m_model.ChemFate.ClassCount && ic < m_NC; ic++)
                        for (int k = 0; k < m_NK; k++)
                            toxWC[ic][i][k] = m_model.ChemFate.EffectiveWaterIC(ic, j, k);
                }
            }
            // Request for data, read from WC output file
            else if (m_model.Results.IsOutputWCReady)
            {
                // sxdWC and toxWC[m_NC][cRows][m_NK]
                toxWC = m_out.ReadData(EVRALIX.Common.Enums.Parameters.TOXWC, timeIdx, cellIdx);
                // Suspended sediment is read through the SXD parameter for the same time and
                // cells, so its rows line up with toxWC.
                SuspendedSediment sxd = (SuspendedSediment)m_model.GetParameter(EVRALIX.Common.Enums.Parameters.SXD);
                if (sxd != null)
                    sxdWC = sxd.GetValues(time, timeIdx, cellIdx);

                // Sediment counts are taken from the output file header, and NSED2 depends on the
                // file version and on whether the model is aquatic.
                NSED = m_out.NSED;
                NSND = m_out.NSND;
                NSED2 = (m_out.Version >= 11300) ? m_out.NSED2 : NSED2;
                // The NC value will accomodate all possible toxics since version 100 is in the model.ChemFate.KINTOX

                // Version 11.30.?? starts writing NSED2
                if (m_out.Version >= 11300) //for AQ, NSED2 from output hdf is correct
                    NSED2 = m_out.NSED2;
                else if (m_model.isAQModel)
                {
                    // Adjust for version 1.1.0 and AQ
                    if (m_out.Version == 110)
                        NSED2 = m_out.NSED;
                }

            }
            // Returns null when either input is missing, for example when the output is not ready
            // or SXD is unavailable.
            if (sxdWC == null || toxWC == null) return (null);

            for (int i = 0; i < cRows; i++)
            {
                int id = (cellIdx == null) ? i : cellIdx[i];
                // Only layers from the cell's lowest active layer up to the surface are computed;
                // lower slots keep whatever Resize3D put there.
                for (int k = m_model.Grid.Cells[id].KL - 1; k < m_model.Grid.KC; k++)
                {
                    for (int icls = 0; icls < m_model.ChemFate.ClassCount; icls++)
                    {
                        if (icls < toxWC.Length)
                        {
                            // The row i indexes the arrays that were read, while id indexes the
                            // grid; layer and class are passed one-based.
                            retValue[icls][i][k] = (float)CalculateWCToxics(sxdWC, toxWC, i, id, k + 1, icls + 1,
                                                    m_ToxOpt, m_SedClass, NSED, NSED2, NSND);
                        }
                    }
                }
            }
            return (retValue);
        }

        public override float[][] GetLayeredValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            // Forces all sediment classes into the split, so the sediment option left by another
            // caller does not leak into this result.
            SedClassOpt = 0;
            var retValue = GetValues(time, timeIdx, cellIdx);
            if (retValue == null || lyrOpts.ClassOption < 0 || lyrOpts.ClassOption > m_NC)
                return (null);
            // Reduces over classes and unwraps the single block to [cell][layer].
            return GetClassValues(retValue, lyrOpts.ClassOption, cellIdx)[0];
        }

        public override float[][][] GetClassValues(float[][][] values, int clsOpt, int[] cellIdx = null)
        {
            // clsOpt ranges from -1 to NC: -1 averages, 0 sums, and positive values pick a
            // one-based class.
            if (values == null || clsOpt < -1 || clsOpt > m_NC) return (null);
            int iCount;
            int cRows = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            float[][][] retValue = ArrayResize.New<float>(1, cRows, m_NK); // Layered is an array of 1
            int id = 0;
            Cell cel = null;
            for (int i = 0; i < cRows; i++)
            {
                id = (cellIdx == null) ? i : cellIdx[i];
                cel = m_model.Grid.Cells[id];
                for (int k = cel.KL - 1; k < m_NK; k++)
                {
                    retValue[0][i][k] = 0;
                    if (clsOpt > 0)
                    {
                        retValue[0][i][k] = values[clsOpt - 1][i][k];
                    }
                    else
                    {
                        iCount = 0;
                        for (int s = 0; s < m_NC; s++)
                        {
                            // NaN classes are skipped in both the sum and the count. For example,
                            // values 2, NaN and 4 sum to 6 and average to 3; if every class is
                            // NaN, the average is 0/0, which gives NaN.
                            if (!float.IsNaN(values[s][i][k]))
                            {
                                retValue[0][i][k] += values[s][i][k];
                                iCount++;
                            }
                        }
                        if (clsOpt == -1)
                            retValue[0][i][k] /= iCount;
                    }
                }
            }
            return (retValue);
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            // Get the depths
            //
            float[] depth = null;
            // Option -2 needs water depth, and -3 needs depth and bottom elevation; if either
            // fetch fails the method returns null.
            if (lyrOpts.LegacyLayerOption() == -2 || lyrOpts.LegacyLayerOption() == -3)
            {
                depth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx, false, false);
                if (depth == null) return (null);
            }
            float[] bElev = null;
            if (lyrOpts.LegacyLayerOption() == -3)
            {
                bElev = m_model.Results.GetBottomElevation(time, timeIdx, cellIdx, false);
                if (bElev == null) return (null);
            }
            timeIdx = GetTimeIdx(time, timeIdx);

            // Get the concentrations
            SedClassOpt = 0;
            float[][][] vals = GetValues(time, timeIdx, cellIdx);
            if (vals == null) return (null);

            // Iterate through each cell and class and layer with the proper depth
            //
            int rIdx = 0;
            int cRows = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            float[][] cellData = new float[m_NC][];

            // Each class is collapsed vertically for each cell first, keeping only the first
            // output of the aggregator; the classes are then combined.
            for (int cls = 0; cls < m_NC; cls++)
            {
                cellData[cls] = new float[cRows];
                for (int i = 0; i < cRows; i++)
                {
                    rIdx = (cellIdx == null) ? i : cellIdx[i];
                    Cell cel = m_model.Grid.Cells[rIdx];

                    if (lyrOpts.LegacyLayerOption() == -2 || lyrOpts.LegacyLayerOption() == -3)
                    {
                        cellData[cls][i] = VerticalAggregation.AggregationWCbyCell(m_model, cel, lyrOpts.LegacyLayerOption(), vals[cls][i], depth[i],
                            (bElev != null) ? bElev[i] : 0,
                            lyrOpts.LegacyLevel())[0];
                    }
                    else
                    {
                        cellData[cls][i] = VerticalAggregation.AggregationWCbyCell(m_model, cel, lyrOpts.LegacyLayerOption(), vals[cls][i], 0, 0,
                            lyrOpts.LegacyLevel())[0];
                    }
                }
            }
            float[][] retValues = new float[1][];
            // Classes are combined as the request's class option directs, with 1.0 as the factor.
            retValues[0] = VerticalAggregation.AggregationByClass(cellData, lyrOpts.ClassOption, 1.0f); // Summation
            // Null any cells that are off
            for (int i = 0; i < cRows; i++)
                retValues[0][i] = (depth != null && depth[i] <= m_model.HOFF) ? float.NaN : retValues[0][i];
            return (retValues);
        }
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, FieldRequest lyrOpts, int[] cellIdx)
        {
            float[][][] retValue = null;
            int cRows = cellIdx.Length;
            int cellid;
            int k;
            float[][][] _vals = new float[1][][]; // work array for readata
            float[] depth = null;
            float[] bElev = null;
            float depth_cij = 0;
            float bElev_cij = 0;
            // Need to open output manager - if already not open
            bool isOpen1 = (m_out != null) ? m_out.IsOpened : false;
            if ((m_out != null) && (!isOpen1)) m_out.Open();
            //
            OutputWS outWS = m_model.Results.OutputWS;
            bool isOpen2 = (outWS != null) ? outWS.IsOpened : false;
            if ((outWS != null) && (!isOpen2)) outWS.Open();
            //
            double[] times = m_model.GetTimes(this.ID, false);
            //
            timeIdxEnd = (times != null) ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;
            int timeTotal = timeIdxEnd - timeIdxBegin + 1;
            // The result is shaped [cell][time][3].
            ArrayResize.Resize3D<float>(ref retValue, cRows, timeTotal, 3);
            //
            double time = (times == null) ? m_model.JsonInputData.RunControl.Timing.StartTime : times[timeIdxBegin];
            double endTime = (times == null) ? m_model.JsonInputData.RunControl.Timing.EndTime : times[timeIdxEnd];
            Utilities.isEscape = false;
            IODiagnostic.Instance.Reset(timeTotal);
            for (int j = 0; j < timeTotal; j++)
            {
                int timeIdx = timeIdxBegin + j;
                // When the user cancels, the series is cut to the steps already done and
                // timeIdxEnd is pulled back to match.
                if ((EVRALIX.Common.Utilities.AskToESC("Loading Data") &&
                    (Utilities.isEscape)))
                {
                    timeTotal = j;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }
                time = (times == null) ? m_model.JsonInputData.RunControl.Timing.StartTime : times[timeIdx];
                depth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx, false, false);
                if (lyrOpts.LegacyLayerOption() == -3)
                {
                    bElev = m_model.Results.GetBottomElevation(-1, timeIdx, cellIdx, false);
                }
                // Option -4 loads values for the boundary group cells and stores the withdrawal
                // value Q in slot 0 for every requested cell.
                if (lyrOpts.LegacyLayerOption() == -4)
                {
                    var cellIdx2 = BCGroup.GetBCCells(m_model);
                    float[][] vals2 = GetLayeredValues(-1, timeIdx, lyrOpts, cellIdx2);
                    float Q = GetValue_Withdrawal(m_model, time, BCGroup, timeIdx, vals2);
                    if (vals2 == null)
                    {
                        timeTotal = j;
                        timeIdxEnd = timeIdx - 1;
                        break;
                    }
                    else
                    {
                        for (int i = 0; i < cRows; i++)
                        {
                            cellid = (cellIdx == null) ? i : cellIdx[i];
                            var cel = m_model.Grid.Cells[cellid];
                            depth_cij = (depth != null) ? depth[i] : cel.Depth;
                            retValue[i][j][0] = Q;
                            for (k = 0; k < retValue[i][j].Length; k++)
                            {
                                if (depth_cij <= m_model.HOFF)
                                {
                                    retValue[i][j][k] = float.NaN;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Passing a time of -1 makes the lookup rely on timeIdx.
                    _vals[0] = GetLayeredValues(-1, timeIdx, lyrOpts, cellIdx);
                    if (_vals[0] == null)
                    {
                        if (m_out != null && !isOpen1) m_out.Close();
                        if (outWS != null && !isOpen2) outWS.Close();
                        return (null);
                    }
                    for (int i = 0; i < cRows; i++)
                    {
                        cellid = (cellIdx == null) ? i : cellIdx[i];
                        var cel = m_model.Grid.Cells[cellid];
                        depth_cij = (depth != null) ? depth[i] : cel.Depth;
                        bElev_cij = (bElev != null) ? bElev[i] : cel.BELV;
                        retValue[i][j] =
                            VerticalAggregation.AggregationWCbyCell(m_model, cel, lyrOpts.LegacyLayerOption(), _vals[0][i], depth_cij, bElev_cij,
                            lyrOpts.LegacyLevel());
                        // Every slot for a dry cell (depth at or below HOFF) becomes NaN at this
                        // time step.
                        for (k = 0; k < retValue[i][j].Length; k++)
                        {
                            if (depth_cij <= m_model.HOFF)
                            {
                                retValue[i][j][k] = float.NaN;
                            }
                        }
                    }
                }
                IODiagnostic.Instance.UpdateProgress(timeTotal, j, time, endTime);
            }
            if (m_out != null && !isOpen1) m_out.Close();
            if (outWS != null && !isOpen2) outWS.Close();
            return (retValue);
        }

        /// <summary>
        /// Returns a string representation of the current Toxic Option and appropriate Units
        /// </summary>
        /// <param name="toxOpt">Current Toxic Option</param>
        /// <param name="units">Units for the specified option</param>
        /// <returns>String to append to the Parameter and Class names</returns>
        public static string GetToxOpt(int toxOpt, out Units[] units)
        {
            string abbv = " WC";
            // Append Toxics Alias
            string retValue = "";

            // Unknown codes keep the default µg/L units and return an empty label.
            units = new EVRALIX.Common.UnitConversion.Units[2] { new EVRALIX.Common.UnitConversion.UnitDensityMicrogramPerLiter(), new EVRALIX.Common.UnitConversion.UnitDensityMicrogramPerLiter() };
            // Concentrations use µg/L, DOC and POC use mg/L, and FOC is dimensionless.
            switch (toxOpt)
            {
                case 0:
                    retValue = "Total";
                    units = new EVRALIX.Common.UnitConversion.Units[2] { new EVRALIX.Common.UnitConversion.UnitDensityMicrogramPerLiter(), new EVRALIX.Common.UnitConversion.UnitDensityMicrogramPerLiter() };
                    break;
                case 1:
                    retValue = "Dissolved" + abbv;
                    units = new EVRALIX.Common.UnitConversion.Units[2] { new EVRALIX.Common.UnitConversion.UnitDensityMicrogramPerLiter(), new EVRALIX.Common.UnitConversion.UnitDensityMicrogramPerLiter() };
                    break;
                case 2:
                    retValue = "DOC Complexed" + abbv;
                    units = new EVRALIX.Common.UnitConversion.Units[2] { new EVRALIX.Common.UnitConversion.UnitDensityMicrogramPerLiter(), new EVRALIX.Common.UnitConversion.UnitDensityMicrogramPerLiter() };
                    break;
                case 3:
                    retValue = "POC/SED Bound" + abbv;
                    units = new EVRALIX.Common.UnitConversion.Units[2] { new EVRALIX.Common.UnitConversion.UnitDensityMicrogramPerLiter(), new EVRALIX.Common.UnitConversion.UnitDensityMicrogramPerLiter() };
                    break;
                case 4:
                    retValue = "DOC" + abbv;
                    units = new EVRALIX.Common.UnitConversion.Units[2] { new EVRALIX.Common.UnitConversion.UnitDensityMilligramPerLiter(), new EVRALIX.Common.UnitConversion.UnitDensityMilligramPerLiter() };
                    break;
                case 5:
                    retValue = "POC" + abbv;
                    units = new EVRALIX.Common.UnitConversion.Units[2] { new EVRALIX.Common.UnitConversion.UnitDensityMilligramPerLiter(), new EVRALIX.Common.UnitConversion.UnitDensityMilligramPerLiter() };
                    break;
                case 6:
                    retValue = "FOC" + abbv;
                    units = new EVRALIX.Common.UnitConversion.Units[2] { new EVRALIX.Common.UnitConversion.UnitDimensionless(), new EVRALIX.Common.UnitConversion.UnitDimensionless() };
                    break;
                case 7:
                    retValue = "Contaminant (Diss+DOC)" + abbv;
                    units = new EVRALIX.Common.UnitConversion.Units[2] { new EVRALIX.Common.UnitConversion.UnitDensityMicrogramPerLiter(), new EVRALIX.Common.UnitConversion.UnitDensityMicrogramPerLiter() };
                    break;
            }
            return (retValue);
        }

        /// <summary>
        /// Outputs a string containing a concise descriptive name based on whether Total, Dissolved,
        /// or Adsorbed toxic screen is chosen, then based on which toxic constituent and which cell layer
        /// is chosen.
        /// </summary>
        /// <param name="toxOpt">Choice of Total, Dissolved, or Adsorbed for Toxic Screen</param>
        /// <param name="lyrIdx">Cell Layer 1 thru L(surface), or 0(average), or -7 (bottom layer)</param>
        /// <param name="clsIdx">Class index of selected toxic constituent </param>
        /// <returns>String containing descriptive name of selected field</returns>
        public static string GetLayerName(Model model, int toxOpt,  int lyrIdx, int clsIdx, ref string sunits,
            bool noLayer = false)
        {
            // Determine the suffix
            string suffix = "";
            string abbv = "(WC) ";
            sunits = "µg/L";
            if (toxOpt == 0) //total
            {
                suffix = " (Total)";
                sunits = "µg/L";
            }
            else if (toxOpt == 1) // Dissolved
            {
                suffix = " (Dissolved)";
                sunits = "µg/L";
            }
            else if (toxOpt == 2) // Organic Carbon
            {
                suffix = " (DOC Complexed)";
                sunits = "µg/L";
            }
            else if (toxOpt == 3) // Suspended Solids
            {
                suffix = " (POC/SED Bound)";
                sunits = "µg/L";
            }
            else if (toxOpt == 4) // DOC
            {
                suffix = " (DOC)";
                sunits = "mg/L";
            }
            else if (toxOpt == 5) // POC
            {
                suffix = " (POC)";
                sunits = "mg/L";
            }
            else if (toxOpt == 6) // FOC
            {
                suffix = " (FOC)";
                sunits = "";
            }
            else if (toxOpt == 7) // Contaminant
            {
                suffix = " (Dissolved + DOC Complexed)";
                sunits = "µg/L";
            }
            // Append Constituent Class
            if (toxOpt != 4 && toxOpt != 5 && toxOpt != 6)
            {
                if (clsIdx == 0)
                    suffix += ", Total Contaminant";
                else if(clsIdx > 0)
                    suffix = abbv + "C" + clsIdx.ToString() + " - " + model.ChemFate.Classes[clsIdx - 1].Name + suffix;
            }

            // Append where it is, at which layer and which constituent to filter
            if (!noLayer)
            {
                // Layer 1..KC names that layer, 0 means averaged and -7 means bottom; any other
                // value adds no layer text.
                if (lyrIdx > 0 && lyrIdx <= model.Grid.KC)
                {
                    suffix += string.Format(" (Layer {0})", lyrIdx);
                }
                else if (lyrIdx == 0)
                {
                    suffix += " (Averaged)";
                }
                else if (lyrIdx == -7)
                {
                    suffix += " (Bottom Layer)";
                }
            }

            return (suffix);
        }
        protected internal override FieldRequest ApplyRequest(FieldRequest request)
        {
            FieldRequest retValue = base.ApplyRequest(request);
            // Stores the phase code so that later GetValues and Describe calls use it, so this
            // must run before them.
            ToxOpt = (int)request.ToxicOption;
            return retValue;
        }

        public override FieldDescription Describe(FieldRequest request)
        {
            string units = "";
            // The name and units follow the ToxOpt stored by ApplyRequest, not a field of this
            // request.
            string lyrName = GetLayerName(m_model, m_ToxOpt, (int)request.LegacyLayerOption(), request.ClassOption, ref units);
            return base.Describe(request) with { Name = lyrName, Units = units, Format = "F4" };
        }
    }
}
