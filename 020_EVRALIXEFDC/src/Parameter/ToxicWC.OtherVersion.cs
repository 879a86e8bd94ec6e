/*
 * Produces water-column contaminant values for display. GetValues loads the total contaminant and
 * suspended sediment, either from initial conditions (timeIdx <= 0) or from the water-column
 * output. CalculateWCToxics then converts each total into the phase chosen by ToxOpt, using
 * partition coefficients from the toxic module. GetClassValues and GetLayeredValues reduce the
 * contaminant dimension, GetVerticallyAggregatedValues collapses layers per cell, and
 * GetTimeSeriesValues repeats layered reads over a time range. ToxOpt and SedClassOpt are instance
 * state that GetValues reads, so they must be set before it runs. The layered and aggregated paths
 * reset SedClassOpt to 0.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Graphics;
using OpenTK.WinForms;
using System;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class ToxicWC : EVRALIX.EFDC.Parameter
    {
        protected int m_NSED;
        protected int m_NSND;

        /// <summary>
        /// Phase selector passed to CalculateWCToxics: 0 total, 1 dissolved, 2 DOC complexed, 3
        /// POC/SED bound, 4 DOC, 5 POC, 6 FOC, 7 dissolved plus DOC complexed.
        /// </summary>
        protected int m_ToxOpt;
        public int ToxOpt
        {
            get { return m_ToxOpt; }
            set { m_ToxOpt = value; }
        }

        /// <summary>
        /// Sediment class selector passed as sedClassOpt. A positive value below the class count
        /// picks that single class index. Zero uses all classes, and a negative value averages over
        /// classes in the POC and FOC branches.
        /// </summary>
        protected int m_SedClass;
        public int SedClassOpt
        {
            get { return m_SedClass; }
            set { m_SedClass = value; }
        }

        public ToxicWC(EVRALIX.EFDC.Model model)
            : base(model, Parameters.Toxics)
        {
            Name = "Water Column Contaminants";
            Desc = "Contaminants in the Water Column";
            Abbr = "";
            this.Group = EVRALIX.EFDC.Group.Toxics;


            m_editable = true;
            m_NSED = model.NSED;
            m_NSND = model.NSND;
            // Classes of this parameter are contaminants and layers are the grid's vertical
            // layers, so GetValues returns [NTOX][cells][KC].
            m_NC = model.NTOX;
            m_NK = model.Grid.KC;
            m_units = new Units[] { new UnitDensityMicrogramPerLiter(), new UnitDensityMicrogramPerLiter() };
            m_out = model.Results.OutputWC;
            m_prefixNameHF = "HFRE_WC_";
            m_ValidMin = 0f;

            m_3D = View3DType.VolumeWC;
            ViewOpt = VIEW_TS | VIEW_VP | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }

        /// <summary>
        /// cellIdx is the position in the loaded arrays, while L is the grid cell index used for
        /// the module's per-cell arrays. lyrIdx and clsIdx are 1-based. The returned value is
        /// either a module quantity (phases 4-6) or the total contaminant times a phase fraction.
        /// </summary>
        private double CalculateWCToxics(float[][][] sxdWC, float[][][] toxWC, long cellIdx, long L, int lyrIdx, int clsIdx, int phaseOpt, int sedClassOpt, int NSED, int NSED2, int NSND)
        {
            // phaseOpt: 0 - all, 1 - dissolved, 2 - DOC complexed, 3 - POC/SED bound
            int j = m_model.isAQModel ? sxdWC.Length : NSED;
            // j is where sand classes start in the class coefficient arrays and k is where they
            // land in the local arrays. For example, with NSED = 2, NSED2 = 3 and NSND = 1,
            // entries 0 and 1 copy directly and sand entry 2 moves to slot 3, leaving slot 2 at
            // zero.
            int k = m_model.isAQModel ? sxdWC.Length : NSED2;
            int NS = sxdWC.Length;
            // A layer outside 1..KC falls back to index 0, the bottom layer.
            int K = lyrIdx > 0 && lyrIdx <= m_NK ? lyrIdx - 1 : 0;
            int C = clsIdx - 1;
            ToxicModule TM = m_model.ToxicModule;

            // ISTOC decides the extra binding slots: 1 adds a DOC and a POC slot, and 2 adds only
            // a DOC slot.
            var klsIdx = TM.Classes[C].ISTOC;
            if (phaseOpt < 0) return 0;

            double[] ctoxWC;
            double sumC, POCsed, Km, alpha;
            double totPart = 0;
            double totTox = 0;
            double parSed = 0;
            int NP;

            double[] FPOCSB = new double[NS];
            double[] FPOCWC = new double[NS];
            float[] TOXPARW = new float[NS]; double[] XPARSED = new double[NS];
            float[] ITXPARW = new float[NS];
            float[] CONPARW = new float[NS];
            int ns;
            for (ns = 0; ns < j; ns++)
            {
                FPOCSB[ns] = TM.Classes[C].FPOCSB[ns];
                FPOCWC[ns] = TM.Classes[C].FPOCWC[ns];

                TOXPARW[ns] = TM.Classes[C].TOXPARW[ns];          // sediment partition factor
                // The per-cell value from the module is kept so it can stand in wherever the
                // class-wide coefficient is negative.
                XPARSED[ns] = TM.TOXPARW[C][L][ns];         // calibrated sediment partition factor

                ITXPARW[ns] = TM.Classes[C].ITXPARW[ns];          // nonlinear isotherm flag
                CONPARW[ns] = TM.Classes[C].CONPARW[ns];
            }
            for (ns = 0; ns < NSND; ns++)
            {
                FPOCSB[ns + k] = TM.Classes[C].FPOCSB[ns + j];
                FPOCWC[ns + k] = TM.Classes[C].FPOCWC[ns + j];

                TOXPARW[ns + k] = TM.Classes[C].TOXPARW[ns + j];          // sediment partition factor
                XPARSED[ns + k] = TM.TOXPARW[C][L][ns + j];         // calibrated sediment partition factor

                ITXPARW[ns + k] = TM.Classes[C].ITXPARW[ns + j];          // nonlinear isotherm flag
                CONPARW[ns + k] = TM.Classes[C].CONPARW[ns + j];
            }

            // total water column contaminant (XOLD)
            if (phaseOpt == 0)
            {
                // Total needs no partitioning, so the stored concentration is returned unchanged.
                return toxWC[C][cellIdx][K];
            }
            // dissolved water column contaminant + DOC contaminant (STDLDOC)
            else if (phaseOpt == 4)
            {
                return TM.DOCW[L][K];
            }
            // POC complexed water column contaminant
            else if (phaseOpt == 5)
            {
                // When ISTPOCW is 2 or more, POC is rebuilt from suspended sediment times its
                // organic fraction instead of read from POCW.
                if (TM.ISTPOCW < 2) sumC = TM.POCW[L][K];   // SGEZ set in TOXICS, ISTPOCW=2: CONC. = SGEZ(,,L2)
                else
                {
                    sumC = 0;
                    if (sedClassOpt > 0)
                    {
                        // A single class at or beyond the class count contributes nothing, so the
                        // result stays 0.
                        if (sedClassOpt < NS) totTox = sxdWC[sedClassOpt][cellIdx][K];
                        else totTox = 0;
                        if (sedClassOpt < NS) sumC += totTox * FPOCWC[sedClassOpt];
                    }
                    else
                    {
                        for (ns = 0; ns < NS; ns++)
                        {
                            totTox = sxdWC[ns][cellIdx][K];
                            sumC += totTox * FPOCWC[ns];
                        }
                        // With a negative selector the summed POC is divided by the class count,
                        // giving a per-class average.
                        if (sedClassOpt < 0) sumC /= NS;
                    }
                }
                return sumC;
            }
            // POC water column contaminant (CPOCT)
            else if (phaseOpt == 6)
            {
                // Organic fraction is sediment-weighted: sum(S*FPOCSB)/sum(S). For example, S = 10
                // and 30 with fractions 0.02 and 0.04 give (0.2 + 1.2)/40 = 0.035. With no
                // suspended sediment, both sums are 0 and the double division gives NaN.
                sumC = 0; totPart = 0; POCsed = 0;
                if (sedClassOpt > 0 && sedClassOpt < NS)
                {
                    POCsed = FPOCSB[sedClassOpt];
                    return POCsed;
                }
                for (NP = 0; NP < NS; NP++)
                {
                    totPart += sxdWC[NP][cellIdx][K];
                    POCsed += sxdWC[NP][cellIdx][K] * FPOCSB[NP];
                }
                POCsed /= totPart;
                if (sedClassOpt < 0) POCsed /= NS;
                return POCsed;
            }
            
            // set index from calculation
            int M;
            // M counts the partition slots: one per sediment class used, plus binding slots. For
            // example, NS = 3 with ISTOC 1 gives M = 5, and a single class with ISTOC 2 gives M =
            // 2.
            if (sedClassOpt > 0 && sedClassOpt < NS) M = 1;
            else M = NS;
            if (klsIdx == 1) M += 2;
            else if (klsIdx == 2) M += 1;

            // arrays
            ctoxWC = new double[M];

            // set POCW if simulating DOC or POC
            if (TM.ISTPOCW > 1) TM.POCW[L][K] = 0;

            totTox = 0;
            alpha = 0;

            // When ISTPOCW is above 1, the module's POCW for this cell and layer has just been
            // zeroed and is refilled with the POC summed here. The POC slot further down therefore
            // reads this value, and the module array is changed as a side effect.
            if (sedClassOpt > 0 && sedClassOpt < NS)
            {
                totPart = sxdWC[sedClassOpt][cellIdx][K];
                POCsed = totPart * TM.Classes[C].FPOCWC[sedClassOpt];
                if (TM.ISTPOCW > 1) TM.POCW[L][K] += (float)POCsed;
                // A negative class coefficient means the per-cell calibrated value is used
                // instead.
                totTox = TOXPARW[sedClassOpt] < 0 ? XPARSED[sedClassOpt] : TOXPARW[sedClassOpt];
                // Linear sorption gives POC*coef. The Freundlich form multiplies by S^Km, with
                // factor 1 when S is 0. For example, S = 10, fraction 0.02 and coef 100 give 20
                // linear, or about 63.2 with Km = 0.5. Other flag values leave the slot at 0.
                if (TM.Classes[C].ITXPARW[sedClassOpt] == 0)
                    ctoxWC[0] = POCsed * totTox;
                else if (TM.Classes[C].ITXPARW[sedClassOpt] == 1)  // Freundlich isotherm
                {
                    Km = CONPARW[sedClassOpt];
                    alpha = totPart > 0 ? Math.Pow(totPart, Km) : 1.0;
                    ctoxWC[0] = alpha * POCsed * totTox;
                }
            }
            else
            {
                for (NP = 0; NP < NS; NP++)
                {
                    totPart = sxdWC[NP][cellIdx][K];
                    POCsed = totPart * FPOCWC[NP];
                    if (TM.ISTPOCW > 1) TM.POCW[L][K] += (float)POCsed;
                    totTox = TOXPARW[NP] < 0 ? XPARSED[NP] : TOXPARW[NP];
                    if (ITXPARW[NP] == 0)
                        ctoxWC[NP] = POCsed * totTox;
                    else if (ITXPARW[NP] == 1)  // Freundlich isotherm
                    {
                        Km = CONPARW[NP];
                        alpha = totPart > 0 ? Math.Pow(totPart, Km) : 1.0;
                        ctoxWC[NP] = alpha * POCsed * totTox;
                    }
                }
            }

            // DOC complexed contaminant concentration
            if (klsIdx == 1 || klsIdx == 2)
            {
                // The DOC term uses entry 0 of the class and per-cell coefficient and isotherm
                // arrays; the POC term below uses entry 1.
                totTox = TM.Classes[C].TOXPARW[0] < 0 ? TM.TOXPARW[C][L][0] : TM.Classes[C].TOXPARW[0];
                // The DOC slot comes right after the sediment terms: index NS, or 1 when a single
                // sediment class is chosen, since M is then 1 plus the DOC and POC slots.
                NP = sedClassOpt > 0 && sedClassOpt < NS ? 1 : NS;
                if (TM.Classes[C].ITXPARWC[0] == 0)
                    ctoxWC[NP] = TM.DOCW[L][K] * totTox;
                else if (TM.Classes[C].ITXPARWC[0] == 1)  // Freudlich isotherm
                {
                    Km = TM.Classes[C].CONPARWC[0];
                    alpha = TM.DOCW[L][K] > 0 ? Math.Pow(TM.DOCW[L][K], Km) : 1.0;
                    ctoxWC[NP] = alpha * TM.DOCW[L][K] * totTox;
                }
            }

            // POC complexed contaminant concentration
            if (klsIdx == 1)
            {
                // The POC slot sits right after the DOC slot, so it exists only when ISTOC is 1
                // and M includes both.
                NP = sedClassOpt > 0 && sedClassOpt < NS ? 2 : NS + 1;
                totTox = TM.Classes[C].TOXPARW[1] < 0 ? TM.TOXPARW[C][L][1] : TM.Classes[C].TOXPARW[1];
                if (TM.Classes[C].ITXPARWC[1] == 0)
                    ctoxWC[NP] = TM.POCW[L][K] * totTox;
                else if (TM.Classes[C].ITXPARWC[1] == 1) // Freundlich isotherm
                {
                    Km = TM.Classes[C].CONPARWC[1];
                    alpha = TM.POCW[L][K] > 0 ? Math.Pow(TM.POCW[L][K], Km) : 1.0;
                    ctoxWC[NP] = alpha * TM.POCW[L][K] * totTox;
                }
            }

            // total contaminant concentration
            sumC = 0;
            // sumC is the total of all bound terms relative to the dissolved phase.
            for (NP = 0; NP < M; NP++) sumC += ctoxWC[NP];

            // fraction of POC-sorbed contaminant (FPARW)
            totTox = 0;
            for (NP = 0; NP < M; NP++)
            {
                // Dividing by 1 + sumC turns each slot into a fraction of the total. For example,
                // with sumC = 3 the dissolved fraction is 0.25 and the bound slots share 0.75.
                ctoxWC[NP] = ctoxWC[NP] / (1 + sumC);
                totTox += ctoxWC[NP];
            }

            double frac = 0;
            switch (phaseOpt)
            {
                case 1:  // Dissolved fraction
                    frac = 1 / (1 + sumC); break;  // NOTE: sum of all fractions = (1 + sumC) / (1 + sumC) = 1
                case 2:  // DOC Complexed concentration
                    NP = sedClassOpt > 0 && sedClassOpt < NS ? 1 : NS;
                    // Without a DOC slot (ISTOC not 1 or 2) the DOC-complexed fraction is 0.
                    frac = klsIdx == 1 || klsIdx == 2 ? ctoxWC[NP] : 0; break;
                case 3:  // POC-bound concentration
                    frac = 0; NP = 0;
                    for (; NP < M; NP++)
                    {
                        // Only the sediment slots (below NS, or slot 0 for a single sediment
                        // class) count as particle bound. The DOC and POC slots are left out.
                        if (NP < (sedClassOpt > 0 && sedClassOpt < NS ? 1 : NS)) frac += ctoxWC[NP];
                    }
                    break;
                case 7:  // Dissolved + DOC complexed concentration
                    NP = sedClassOpt > 0 && sedClassOpt < NS ? 1 : NS;
                    totTox = klsIdx == 1 || klsIdx == 2 ? ctoxWC[NP] : 0;
                    // For example, with sumC = 3 and a DOC slot of 0.25, the fraction is 0.25 +
                    // 0.25 = 0.5.
                    frac = 1 / (1 + sumC) + totTox; break;
            }

            // Any phase not matched by the switch keeps frac at 0, giving 0. For example, a total
            // of 8 µg/L with a fraction of 0.25 gives 2 µg/L.
            return toxWC[C][cellIdx][K] * frac;
        }

        /// <summary>
        /// Sets the initial conditions of this parameter by layer.
        /// </summary>
        /// <param name="values">New initial condition for this parameter object.</param>
        public override void SetIC(float[][][] values)    
        {
            // The whole array is replaced, indexed as [contaminant][cell][layer], matching
            // UpdateCellLayerIC.
            m_model.ToxicModule.IC = values;
        }

        /// <summary>
        /// Updates the initial condition of a single cell layer.
        /// </summary>
        public override void UpdateCellLayerIC(float value, int clsIdx, int cellIdx, int lyrIdx)
        {
            m_model.ToxicModule.IC[clsIdx][cellIdx][lyrIdx] = value;
        }
        /// <summary>
        /// Returns [NTOX][cells][KC], with each value converted to the ToxOpt phase. Returns null
        /// when no source data is available.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {           
            int NC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][][] dataSB = null, toxWC = null, sxdWC = null, values = null;

            ArrayResize.Resize3D(ref values, m_NC, NC, m_NK);

            timeIdx = GetTimeIdx(time, timeIdx);
            int NSED = m_model.NSED;
            int NSND = m_model.NSND;

            // Sand classes sit after NSED2 in the sediment array, so NSS is the slot count
            // including any gap after the cohesive classes.
            int NSED2 = m_model.isAQModel ? m_model.NSED : m_model.NSED2;
            int NSS = NSED2 + m_model.NSND;
            // At or before the first output step, initial conditions supply both the contaminant
            // and the sediment data.
            if (timeIdx <= 0)
            {
                // For a cell subset, each selected cell's rows are gathered into compact arrays
                // indexed by subset position, matching the i passed to CalculateWCToxics.
                if (cellIdx != null)
                {
                    ArrayResize.Resize3D(ref toxWC, m_NC, NC, m_NK);
                    ArrayResize.Resize3D(ref dataSB, NSS, NC, m_NK);

                    for (int i = 0; i < NC; i++)
                    {
                        int lidx = cellIdx == null ? i : cellIdx[i];
                        for (int n = 0; n < m_model.NSED; n++)
                            dataSB[n][i] = m_model.SedimentModule.IC[n][lidx];
                        for (int n = 0; n < m_model.NSND; n++)
                            dataSB[NSED2 + n][i] = m_model.SedimentModule.IC[n + m_model.NSED][lidx];
                        for (int t = 0; t < m_model.NTOX; t++)
                            toxWC[t][i] = m_model.ToxicModule.IC[t][lidx];
                    }
                }
                else
                {
                    // For the full grid, whole per-class rows from the initial conditions are
                    // placed directly, with sand shifted to start at NSED2.
                    ArrayResize.Resize3D(ref dataSB, NSS, NC, m_NK);
                    
                    for (int n = 0; n < m_model.NSED; n++)
                        dataSB[n] = m_model.SedimentModule.IC[n];
                    for (int n = 0; n < m_model.NSND; n++)
                        dataSB[NSED2 + n] = m_model.SedimentModule.IC[n + m_model.NSED];
                    toxWC = m_model.ToxicModule.IC;
                }
            }
            else if (m_model.Results.IsOutputWCReady)
            {
                // Output data come from the file, and the sediment comes from the TSS parameter
                // for the same time. Class counts then come from the output header so the offsets
                // match the file's layout.
                toxWC = m_out.ReadData(Parameters.Toxics, timeIdx, cellIdx);
                EVRALIX.EFDC.Parameter.SuspendedSediment ssWC = (EVRALIX.EFDC.Parameter.SuspendedSediment)m_model.GetParameter(EVRALIX.EFDC.Parameter.Parameters.TSS);
                dataSB = ssWC.GetValues(time, timeIdx, cellIdx);
                NSED = m_out.NSED;
                NSND = m_out.NSND;
                NSED2 = m_out.NSED2;
                double ver = m_out.Version / 10d;
                // The file version decides which sand offset applies: newer files carry NSED2, and
                // an AQ model file at version 110 uses NSED.
                if (ver >= 11300) NSED2 = m_out.NSED2;
                else if (m_model.isAQModel && m_out.Version == 110) NSED2 = m_out.NSED;
            }

            // A positive time index with the output not ready leaves both inputs null, so the call
            // returns null.
            if (dataSB == null || toxWC == null) return null;

            for (int i = 0; i < NC; i++)
            {
                int lidx = cellIdx == null ? i : cellIdx[i];
                // Only layers from the cell's bottom active layer KL upward are computed; lower
                // layers stay 0.
                for (int l = m_model.Grid.Cells[lidx].KL - 1; l < m_model.Grid.KC; l++)
                {
                    for (int n = 0; n < m_model.NTOX; n++)
                    {
                        // Contaminants beyond what the loaded data holds keep their 0.
                        if (n < toxWC.Length) values[n][i][l] = (float)CalculateWCToxics(dataSB, toxWC, i, lidx, l + 1, n + 1, m_ToxOpt, m_SedClass, NSED, NSED2, NSND);
                    }
                }
            }

            
            return values;
        }


        /// <summary>
        /// SedClassOpt is reset so all sediment classes feed the partition. ClassOption then picks
        /// one contaminant (1..NTOX) or the sum (0), and the single [cells][layers] result is
        /// returned.
        /// </summary>
        public override float[][] GetLayeredValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            float[][][] values = null;

            this.SedClassOpt = 0;
            values = GetValues(time, timeIdx, cellIdx);
            if (values == null) return null;

            
                
            if (values == null || lyrOpts.ClassOption < 0 || lyrOpts.ClassOption > m_NC) return null;
            return GetClassValues(values, lyrOpts.ClassOption, cellIdx)[0];
        }
        /// <summary>
        /// clsOpt &gt; 0 copies one contaminant, 0 sums all, and -1 averages the non-NaN ones. For
        /// example, 2, NaN and 4 sum to 6 over 2 values, giving 3. If every value is NaN, 0/0 gives
        /// NaN.
        /// </summary>
        public override float[][][] GetClassValues(float[][][] values, int clsOpt, int[] cellIdx = null)
        {            
            if (values == null || clsOpt < -1 || clsOpt > m_NC) return null;

            int NC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][][] result = ArrayResize.New<float>(1, NC, m_NK);
            int c = 0; 
            int C, nc;
            Cell cell = null;
            for (int i = 0; i < NC; i++)
            {
                c = cellIdx == null ? i : cellIdx[i];
                cell = m_model.Grid.Cells[c];
                // Layers below the cell's bottom active layer are never written and stay 0.
                for (int k = cell.KL - 1; k < m_NK; k++)
                {
                    result[0][i][k] = 0;                     
                    if (clsOpt > 0)
                    {
                        result[0][i][k] = values[clsOpt-1][i][k];
                    }
                    else
                    {
                        nc = 0;
                        for (C = 0; C < m_NC; C++)
                        {
                            if (!float.IsNaN(values[C][i][k]))
                            {
                                result[0][i][k] += values[C][i][k];
                                nc++;
                            }
                        }
                        if (clsOpt == -1) result[0][i][k] /= nc;   // average class
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// LayerOptions -2 and -3 need water depth, and -3 also needs bottom elevation; either
        /// missing returns null. Each contaminant is aggregated per cell first, then reduced by
        /// ClassOption.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            float[] depth = null;
            if (lyrOpts.LayerOption == -2 || lyrOpts.LayerOption == -3)
            {
                depth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx, false, false);
                if (depth == null) return null;
            }
            float[] elev = null;
            if (lyrOpts.LayerOption == -3)
            {
                elev = m_model.Results.GetBottomElevation(time, timeIdx, cellIdx, false);
                if (elev == null) return null;
            }                        

            timeIdx = GetTimeIdx(time, timeIdx);
            
            // parameter specific setting
            this.SedClassOpt = 0;
            float[][][] values = GetValues(time, timeIdx, cellIdx);
            if (values == null) return null;


            int rowInd, NC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            
            float[][] vertAgg = new float[m_NC][];
            for (int C = 0; C < m_NC; C++)
            {                                
                vertAgg[C] = new float[NC];
                for (int strInd = 0; strInd < NC; strInd++)
                {                    
                    rowInd = cellIdx == null ? strInd : cellIdx[strInd];
                    Cell cell = m_model.Grid.Cells[rowInd];
                    if (lyrOpts.LayerOption == -2 || lyrOpts.LayerOption == -3)
                    {
                        // Only the first entry of the per-cell aggregation result is kept.
                        vertAgg[C][strInd] = VerticalAggregation.ComputeVerticalAggregationByCell(m_model, cell, lyrOpts.LayerOption, values[C][strInd], depth[strInd], elev != null ? elev[strInd] : 0, lyrOpts.Level)[0];
                    }                        
                    else
                    {
                        vertAgg[C][strInd] = VerticalAggregation.ComputeVerticalAggregationByCell(m_model, cell, lyrOpts.LayerOption, values[C][strInd], 0, 0, lyrOpts.Level)[0];
                    }                        
                }
            }

            float[][] result = new float[1][]; 
            result[0] = VerticalAggregation.AggregationByClass(vertAgg, lyrOpts.ClassOption, 1.0f);
            for (int strInd = 0; strInd < NC; strInd++)
            {
                // Cells at or below the dry depth HOFF are masked as NaN, but only when depth was
                // loaded.
                result[0][strInd] = depth != null && depth[strInd] <= m_model.HOFF ? float.NaN : result[0][strInd];
            }

            return result;
        }

        /// <summary>
        /// Returns [cell][time][slot], with 3 slots per step unless an aggregation result replaces
        /// a row. Output streams are opened only if closed, and only those opened here are closed
        /// again, both at the end and on a failed read.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellIdx, EVRALIX.Common.IODiagnostic m_diag = null)
        {
            float[][][] result = null;
            int NC = cellIdx.Length, rowInd, NT;
            float[][][] values = new float[1][][];
            float[] depth = null;
            float[] elev = null;
            float depthActive, elevActive;
            bool wasOpen = m_out != null ? m_out.IsOpened:false;

            // open the read IO stream if not instantiated before thread launch
            if (m_out != null && !wasOpen) m_out.Open();
            OutputWS OWS = m_model.Results.OutputWS;
            bool wasOpenedWS = OWS != null && OWS.IsOpened;
            if (OWS != null && !wasOpenedWS) OWS.Open();

            double[] times = m_model.GetTimes(this.ID, false);
            // The end index is clamped to the last available time and written back through ref, so
            // the caller sees the real range.
            timeIdxEnd = times != null ? Math.Min(timeIdxEnd, times.Length-1) : timeIdxEnd;

            // For example, begin 5 and end 9 give NT = 5.
            NT = timeIdxEnd - timeIdxBegin + 1;
            ArrayResize.Resize3D(ref result, NC, NT, 3);

            double time = times == null ? m_model.Timing.TBEGIN : times[timeIdxBegin];
            double timeEnd = times == null ? m_model.Timing.TEND : times[timeIdxEnd];

            int timeIdx;
            Utilities.isEscape = false;
            if (m_diag != null) m_diag.Reset(NT);
            for (int n = 0; n < NT; n++)
            {
                timeIdx = timeIdxBegin + n;
                // Pressing escape stops early and trims NT and timeIdxEnd to the last completed
                // step. The result keeps its allocated size.
                if(Utilities.AskToESC("Loading Data") && Utilities.isEscape)
                {
                    NT = n;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }

                time = times == null ? m_model.Timing.TBEGIN : times[timeIdx];
                depth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
                if (lyrOpts.LayerOption == -3)
                {
                    elev = m_model.Results.GetBottomElevation(-1, timeIdx, cellIdx, false);
                }
                // The withdrawal option reads layered values at the cells of BCGroup and reduces
                // them to one value. That value is written into slot 0 of every requested cell.
                if (lyrOpts.LayerOption == -4)  // Withdrawal layer
                {
                    int[] bcCellidx = GetBCCells(m_model, BCGroup);
                    float[][] srfWSE = GetLayeredValues(-1, timeIdx, lyrOpts, bcCellidx);
                    float value = GetValue_Withdrawal(m_model, time, BCGroup, timeIdx, srfWSE);
                    // Missing boundary data ends the series at the previous step, keeping what was
                    // read.
                    if (srfWSE == null)
                    {
                        NT = n;
                        timeIdxEnd = timeIdx - 1;
                        break;
                    }                    

                    // valid data based on time
                    for (int strInd = 0; strInd < NC; strInd++)
                    {
                        rowInd = cellIdx == null ? strInd : cellIdx[strInd];
                        EVRALIX.EFDC.Cell cell = m_model.Grid.Cells[rowInd];
                        depthActive = depth != null ? depth[strInd] : cell.Depth;
                        result[strInd][n][0] = value;
                        for (int t = 0; t < result[strInd][n].Length; t++)
                        {                         
                            // A dry cell has every slot set to NaN for this step.
                            if (depthActive <= m_model.HOFF) result[strInd][n][t] = float.NaN;
                        }
                    }
                }
                else
                {
                    values[0] = GetLayeredValues(-1, timeIdx, lyrOpts, cellIdx);
                    // Any failed read discards the whole series and returns null.
                    if (values[0] == null) // stop if any failure occurs
                    {
                        if (m_out != null && !wasOpen) m_out.Close();
                        if (OWS != null && !wasOpenedWS) OWS.Close();
                        return null;
                    }

                    // valid data based on time
                    for (int strInd = 0; strInd < NC; strInd++)
                    {
                        rowInd = cellIdx == null ? strInd : cellIdx[strInd];
                        EVRALIX.EFDC.Cell cell = m_model.Grid.Cells[rowInd];
                        depthActive = depth != null ? depth[strInd] : cell.Depth;
                        // When results give no depth or elevation, the cell's static Depth and
                        // BELV are used.
                        elevActive = elev != null ? elev[strInd] : cell.BELV; 
                        result[strInd][n] = VerticalAggregation.ComputeVerticalAggregationByCell(m_model, cell, lyrOpts.LayerOption, values[0][strInd], depthActive, elevActive, lyrOpts.Level);
                        for (int t = 0; t < result[strInd][n].Length; t++)
                        {                         
                            if (depthActive <= m_model.HOFF) result[strInd][n][t] = float.NaN;                            
                        }
                    }
                }

                if(m_diag != null) m_diag.UpdateText(NT, n, time, timeEnd, true);
            }
            
            if (m_out != null && !wasOpen) m_out.Close();
            if (OWS != null && !wasOpenedWS) OWS.Close();
            return result;
        }

        /// <summary>
        /// Returns the label and the units of a water column contaminant option.
        /// </summary>
        public static string GetToxOpt(int toxOpt, out Units[] units)
        {
            string srtWC = " WC";
            String srtOpt = "";
            // Unknown options keep µg/L units and an empty label. DOC and POC are in mg/L, and FOC
            // is dimensionless.
            units = new Units[] { new UnitDensityMicrogramPerLiter(), new UnitDensityMicrogramPerLiter() };
            switch (toxOpt)
            {
                case 0:  // Total WC toxic contaminants
                    srtOpt = "Total";
                    units = new Units[] { new UnitDensityMicrogramPerLiter(), new UnitDensityMicrogramPerLiter() };
                    break;
                case 1:  // Dissolved Contaminant
                    srtOpt = "Dissolved" + srtWC;
                    units = new Units[] { new UnitDensityMicrogramPerLiter(), new UnitDensityMicrogramPerLiter() };
                    break;
                case 2:  // DOC Complexed Constaminant
                    srtOpt = "DOC Complexed" + srtWC;
                    units = new Units[] { new UnitDensityMicrogramPerLiter(), new UnitDensityMicrogramPerLiter() };
                    break;
                case 3:  // POC complexed contaminant 
                    srtOpt = "POC/SED Bound" + srtWC;
                    units = new Units[] { new UnitDensityMicrogramPerLiter(), new UnitDensityMicrogramPerLiter() };
                    break;
                case 4:  // Dissolved Organic Constaminant Concentrations (SGEZ(L,K,L2))
                    srtOpt = "DOC" + srtWC;
                    units = new Units[] { new UnitDensityMilligramPerLiter(), new UnitDensityMilligramPerLiter() };
                    break;
                case 5:  // Organic Particulate Contaminants Concentrations (POCW(L,K) set in TOXICS
                    srtOpt = "POC" + srtWC;
                    units = new Units[] { new UnitDensityMilligramPerLiter(), new UnitDensityMilligramPerLiter() };
                    break;
                case 6:  // POC Fraction
                    srtOpt = "FOC" + srtWC;
                    units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
                    break;
                case 7:  // Dissolved + DOC Complexed
                    srtOpt = "Contaminant (Diss+DOC)" + srtWC;
                    units = new Units[] { new UnitDensityMicrogramPerLiter(), new UnitDensityMicrogramPerLiter() };
                    break;
            }

            return srtOpt;
        }

        /// <summary>
        /// Builds a label and sets sunits to match ToxOpt. For example, toxOpt 1, layer 3 and
        /// contaminant 2 named X give "(WC) C2 - X (Dissolved) (Layer 3)".
        /// </summary>
        public static string GetLayerName(Model model, int toxOpt, int lyrIdx, int clsIdx, ref string sunits, bool noLayer = false)
        {
            string srtOpt = "";
            string srtWC = "(WC) ";
            sunits = "µg/L";
            if (toxOpt == 0) { srtOpt = " (Total)"; sunits = "µg/L"; }
            else if (toxOpt == 1) { srtOpt = " (Dissolved)"; sunits = "µg/L"; }
            else if (toxOpt == 2) { srtOpt = " (DOC Complexed)"; sunits = "µg/L"; }
            else if (toxOpt == 3) { srtOpt = " (POC/SED Bound)"; sunits = "µg/L"; }
            else if (toxOpt == 4) { srtOpt = " (DOC)"; sunits = "mg/L"; }
            else if (toxOpt == 5) { srtOpt = " (POC)"; sunits = "mg/L"; }
            else if (toxOpt == 6) { srtOpt = " (FOC)"; sunits = ""; }
            else if (toxOpt == 7) { srtOpt = " (Dissolved + DOC Complexed)"; sunits = "µg/L"; }

            // DOC, POC and FOC labels omit the contaminant part. A negative clsIdx adds no
            // contaminant text either.
            if (toxOpt != 4 && toxOpt != 5 && toxOpt != 6)
            {
                if (clsIdx == 0) srtOpt += ", Total Contaminant";
                else if (clsIdx > 0)
                    srtOpt = srtWC + "C" + clsIdx.ToString() + " - " + model.ToxicModule.Classes[clsIdx - 1].Name + srtOpt;
            }

            if (!noLayer)
            {
                // Layer 0 reads "Averaged" and -7 reads "Bottom Layer". Other negative options add
                // no layer suffix.
                if (lyrIdx > 0 && lyrIdx <= model.Grid.KC) srtOpt += String.Format(" (Layer {0})", lyrIdx);
                else if (lyrIdx == 0) srtOpt += " (Averaged)";
                else if (lyrIdx == -7) srtOpt += " (Bottom Layer)";
            }

            return srtOpt;
        }

        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            // build all layers (active and WC)
            string sunits = this.DisplayUnits.Abbr;
            base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);
            // The layer always records the current ToxOpt, while its name, format and units are
            // set only if the user has not edited it.
            if (layer == null) return;

            // special layer options
            layer.ToxicOption = m_ToxOpt;

            // set layer attributes
            if (!layer.IsUserChanged)
            {
                layer.Name = GetLayerName(m_model, m_ToxOpt, lyrOpts.LayerOption, lyrOpts.ClassOption, ref sunits, false);
                layer.Format = "F4";

                layer.LayerUnits = sunits;
            }
        }        
    }
}
