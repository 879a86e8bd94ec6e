/*
 * Computes particulate organic nitrogen by adding nitrogen pools and converting algal carbon into
 * nitrogen. GetValues serves grids or cell lists, and GetValuesHF serves a single point. Each uses
 * IsVer103 to choose a layout. The 103 layout adds RPON, LPON and the phytoplankton carbon of
 * classes with mobility_flag 1, each multiplied by that class's nitrogen_to_carbon_ratio. The 102
 * layout scales cyanobacteria, diatoms and green algae by ANCc, ANCd and ANCg and adds RPON and
 * LPON as read. Saved output is used past the first time step, with initial conditions from
 * GetWQIC before it.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
    public class ParticulateOrganicNitrogen : WaterQuality
    {
        public ParticulateOrganicNitrogen(Model model) : base(model, Parameters.WQ_PON)
        {
            Name = "Particulate Organic Nitrogen";
            Desc = "Particulate Organic Nitrogen (PON) (Derived)";
            Abbr = "PON";

            m_NC = 1;
            m_units = new Units[]
            {
                new UnitDensityMilligramPerLiter(),
                new UnitDensityMilligramPerLiter(),
            };
        }

        /// <summary>
        /// The version check picks the 103 path, which converts mobile phytoplankton carbon with
        /// per-class ratios, or the 102 path, which weights three algae groups by ANCc, ANCd and
        /// ANCg.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellList = null)
        {
            return IsVer103() ? GetValues103(time, timeIdx, cellList) : GetValues102(time, timeIdx, cellList);
        }

        /// <summary>
        /// Result is shaped [1][LC][m_NK], with one profile per requested cell in cellList order or
        /// grid order. The grid index is used only to find each cell's KL.
        /// </summary>
        public float[][][] GetValues103(double time, int timeIdx, int[] cellList = null)
        {
            int LC = (cellList == null) ? m_model.Grid.LC : cellList.Length;
            WaterQualityModule wqModel = m_model.WQModule;

            float[][][] tmpOut = null;
            float[][][] tmpVals = new float[2][][];
            // Holds phytoplankton carbon per class from WQ_PHYTO_C, which becomes nitrogen only
            // once each class's ratio is applied in the loop below.
            float[][][] phytoPOCWC = null;

            // An index of zero or less after GetTimeIdx means initial conditions from GetWQIC are
            // used rather than saved output.
            timeIdx = GetTimeIdx(time, timeIdx);
            if (timeIdx > 0)
            {
                tmpOut = m_out.ReadData(Parameters.WQ_RPON, timeIdx, cellList);
                // A null read leaves the slot null, which the sum treats as zero, and only the
                // first array of each read is kept.
                if (tmpOut != null) tmpVals[0] = tmpOut[0];

                tmpOut = m_out.ReadData(Parameters.WQ_LPON, timeIdx, cellList);
                if (tmpOut != null) tmpVals[1] = tmpOut[0];

                phytoPOCWC = m_out.ReadData(Parameters.WQ_PHYTO_C, timeIdx, cellList);
            }
            else
            {
                tmpOut = GetWQIC(Parameters.WQ_RPON, cellList);
                if (tmpOut != null) tmpVals[0] = tmpOut[0];

                tmpOut = GetWQIC(Parameters.WQ_LPON, cellList);
                if (tmpOut != null) tmpVals[1] = tmpOut[0];

                phytoPOCWC = GetWQIC(Parameters.WQ_PHYTO_C, cellList);
            }

            // Zeroed so values can accumulate. Layers below KL minus one are skipped and stay
            // zero.
            float[][][] vals = ArrayResize.New<float>(1, LC, m_NK);


            for (int i = 0; i < LC; i++)
            {
                int iWC = cellList == null ? i : cellList[i];

                // water column q2w2
                for (int k = m_model.Grid.Cells[iWC].KL - 1; k < m_NK; k++)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        // RPON and LPON are added with no factor; for example, 0.3 and 0.2 give
                        // 0.5.
                        vals[0][i][k] += tmpVals[j] == null ? 0.0f : tmpVals[j][i][k];
                    }

                    // active livinig form
                    if (phytoPOCWC != null)
                    {
                        for (int j = 0; j < m_model.NALGAE; j++)
                        {
                            // Only classes with mobility_flag 1 add. Carbon 2.0 with a
                            // nitrogen_to_carbon_ratio of 0.15 adds 0.3, giving 0.8 with the pools
                            // above. NALGAE sets how many classes are read, so the data must hold
                            // at least that many.
                            if (wqModel.SubModules.Phyto.Classes[j].mobility_flag == 1)
                                vals[0][i][k] +=
                                    phytoPOCWC[j][i][k] * wqModel.SubModules.Phyto.Classes[j].stoichiometry.nitrogen_to_carbon_ratio;
                        }
                    }
                }
            }

            return vals;
        }

        /// <summary>
        /// The older layout uses five slots: three algae groups converted by model-wide weights,
        /// then RPON and LPON added as read.
        /// </summary>
        public float[][][] GetValues102(double time, int timeIdx, int[] cellList = null)
        {
            int LC = (cellList == null) ? m_model.Grid.LC : cellList.Length;
            WaterQualityModule wqModel = m_model.WQModule;

            float[][][] tmpOut = null;
            // Slot order matters: slots 0 to 2 are weighted by ANCc, ANCd and ANCg in turn, and
            // slots 3 and 4 are summed unweighted.
            float[][][] tmpVals = new float[5][][];

            timeIdx = GetTimeIdx(time, timeIdx);
            if (timeIdx > 0)
            {
                tmpOut = m_out.ReadData(Parameters.WQ_CYANOBACTERIA, timeIdx, cellList);
                if (tmpOut != null) tmpVals[0] = tmpOut[0];

                tmpOut = m_out.ReadData(Parameters.WQ_DIATOMS, timeIdx, cellList);
                if (tmpOut != null) tmpVals[1] = tmpOut[0];

                tmpOut = m_out.ReadData(Parameters.WQ_GREEN_ALGAE, timeIdx, cellList);
                if (tmpOut != null) tmpVals[2] = tmpOut[0];

                tmpOut = m_out.ReadData(Parameters.WQ_RPON, timeIdx, cellList);
                if (tmpOut != null) tmpVals[3] = tmpOut[0];

                tmpOut = m_out.ReadData(Parameters.WQ_LPON, timeIdx, cellList);
                if (tmpOut != null) tmpVals[4] = tmpOut[0];
            }
            else
            {
                tmpOut = GetWQIC(Parameters.WQ_CYANOBACTERIA, cellList);
                if (tmpOut != null) tmpVals[0] = tmpOut[0];

                tmpOut = GetWQIC(Parameters.WQ_DIATOMS, cellList);
                if (tmpOut != null) tmpVals[1] = tmpOut[0];

                tmpOut = GetWQIC(Parameters.WQ_GREEN_ALGAE, cellList);
                if (tmpOut != null) tmpVals[2] = tmpOut[0];

                tmpOut = GetWQIC(Parameters.WQ_RPON, cellList);
                if (tmpOut != null) tmpVals[3] = tmpOut[0];

                tmpOut = GetWQIC(Parameters.WQ_LPON, cellList);
                if (tmpOut != null) tmpVals[4] = tmpOut[0];
            }

            float[][][] vals = ArrayResize.New<float>(1, LC, m_NK);

            for (int i = 0; i < LC; i++)
            {
                int iWC = cellList == null ? i : cellList[i];

                // water column q2w2
                for (int k = m_model.Grid.Cells[iWC].KL - 1; k < m_NK; k++)
                {
                    // Each algae group is skipped when its read returned null. Example:
                    // cyanobacteria 1.0 with ANCc 0.167 and diatoms 0.5 with ANCd 0.2 add 0.167
                    // and 0.1.
                    if (tmpVals[0] != null) vals[0][i][k] += tmpVals[0][i][k] * (float)wqModel.ANCc;
                    if (tmpVals[1] != null) vals[0][i][k] += tmpVals[1][i][k] * (float)wqModel.ANCd;
                    if (tmpVals[2] != null) vals[0][i][k] += tmpVals[2][i][k] * (float)wqModel.ANCg;
                    // Starting at 3 keeps the algae slots from being counted twice.
                    for (int j = 3; j < 5; j++)
                    {
                        vals[0][i][k] += tmpVals[j] == null ? 0.0f : tmpVals[j][i][k];
                    }
                }
            }

            return vals;
        }

        /// <summary>
        /// Passes outputHF straight through. Unlike the carbon parameter, it checks for no HF file
        /// and neither opens nor closes the reader, so the caller handles that.
        /// </summary>
        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF,
                                              Cell cell = null)
        {
            return IsVer103() ? GetValuesHF10300(time, timeIdx, nPts, iPt, outputHF, cell)
                       : GetValuesHF102(time, timeIdx, nPts, iPt, outputHF, cell);
        }

        /// <summary>
        /// Single-point form of GetValues103. Saved output is read when timeIdx is above zero, or
        /// when it is zero with time after the run's StartTime. Otherwise initial conditions are
        /// used, so timeIdx -1 always takes the fallback.
        /// </summary>
        public float[][] GetValuesHF10300(double time, int timeIdx, int nPts, int iPt, Output outputHF,
                                          Cell cell = null)
        {
            WaterQualityModule wqModel = m_model.WQModule;

            float[][] tmpOut = null;
            float[][] tmpVals = new float[2][];
            float[][] phytoPOCWC = null;

            if (timeIdx > 0 || (time > m_model.JsonInputData.RunControl.Timing.StartTime && timeIdx >= 0))
            {
                tmpOut = outputHF.ReadDataHF(Parameters.WQ_RPON, timeIdx, nPts, iPt, cell);
                if (tmpOut != null) tmpVals[0] = tmpOut[0];

                tmpOut = outputHF.ReadDataHF(Parameters.WQ_LPON, timeIdx, nPts, iPt, cell);
                if (tmpOut != null) tmpVals[1] = tmpOut[0];

                phytoPOCWC = outputHF.ReadDataHF(Parameters.WQ_PHYTO_C, timeIdx, nPts, iPt, cell);
            }
            else
            {
                // This branch needs a cell: its ID minus one is the grid index passed to GetWQIC,
                // and wqic[0][0] keeps the first cell of the first array.
                int[] cellList = [cell.ID-1];
                float[][][] wqic;
                wqic = GetWQIC(Parameters.WQ_RPON, cellList);
                if (wqic != null) tmpVals[0] = wqic[0][0];

                wqic = GetWQIC(Parameters.WQ_LPON, cellList);
                if (wqic != null) tmpVals[1] = wqic[0][0];

                wqic = GetWQIC(Parameters.WQ_PHYTO_C, cellList);
                if (wqic != null)
                {
                    phytoPOCWC = new float[wqic.Length][];
                    // Class j keeps the profile of its only requested cell, giving the same
                    // [class][layer] shape as the HF read above.
                    for (int j = 0; j < wqic.Length; j++) phytoPOCWC[j] = wqic[j][0];
                }
            }

            // Returns one profile shaped [1][m_NK], summed from the cell's KL minus one up to m_NK
            // with the same mobility test and ratios as GetValues103.
            float[][] vals = ArrayResize.New<float>(1, m_NK);

            // water column q2w2
            for (int k = cell.KL - 1; k < m_NK; k++)
            {
                for (int j = 0; j < 2; j++)
                {
                    vals[0][k] += tmpVals[j] == null ? 0.0f : tmpVals[j][k];
                }

                // active livinig form
                if (phytoPOCWC != null)
                {
                    for (int j = 0; j < m_model.NALGAE; j++)
                    {
                        if (wqModel.SubModules.Phyto.Classes[j].mobility_flag == 1)
                            vals[0][k] +=
                                phytoPOCWC[j][k] * wqModel.SubModules.Phyto.Classes[j].stoichiometry.nitrogen_to_carbon_ratio;
                    }
                }

            }
            return vals;
        }

        /// <summary>
        /// Single-point form of GetValues102, with the same time test and fallback as
        /// GetValuesHF10300.
        /// </summary>
        public float[][] GetValuesHF102(double time, int timeIdx, int nPts, int iPt, Output outputHF,
                                        Cell cell = null)
        {
            WaterQualityModule wqModel = m_model.WQModule;

            float[][] tmpOut = null;
            float[][] tmpVals = new float[5][];

            if (timeIdx > 0 || (time > m_model.JsonInputData.RunControl.Timing.StartTime && timeIdx >= 0))
            {
                tmpOut = outputHF.ReadDataHF(Parameters.WQ_CYANOBACTERIA, timeIdx, nPts, iPt, cell);
                if (tmpOut != null) tmpVals[0] = tmpOut[0];

                tmpOut = outputHF.ReadDataHF(Parameters.WQ_DIATOMS, timeIdx, nPts, iPt, cell);
                if (tmpOut != null) tmpVals[1] = tmpOut[0];

                tmpOut = outputHF.ReadDataHF(Parameters.WQ_GREEN_ALGAE, timeIdx, nPts, iPt, cell);
                if (tmpOut != null) tmpVals[2] = tmpOut[0];

                tmpOut = outputHF.ReadDataHF(Parameters.WQ_RPON, timeIdx, nPts, iPt, cell);
                if (tmpOut != null) tmpVals[3] = tmpOut[0];

                tmpOut = outputHF.ReadDataHF(Parameters.WQ_LPON, timeIdx, nPts, iPt, cell);
                if (tmpOut != null) tmpVals[4] = tmpOut[0];
            }
            else
            {
                int[] cellList = [cell.ID-1];
                float[][][] wqic;
                wqic = GetWQIC(Parameters.WQ_CYANOBACTERIA, cellList);
                if (wqic != null) tmpVals[0] = wqic[0][0];

                wqic = GetWQIC(Parameters.WQ_DIATOMS, cellList);
                if (wqic != null) tmpVals[1] = wqic[0][0];

                wqic = GetWQIC(Parameters.WQ_GREEN_ALGAE, cellList);
                if (wqic != null) tmpVals[2] = wqic[0][0];

                wqic = GetWQIC(Parameters.WQ_RPON, cellList);
                if (wqic != null) tmpVals[3] = wqic[0][0];

                wqic = GetWQIC(Parameters.WQ_LPON, cellList);
                if (wqic != null) tmpVals[4] = wqic[0][0];
            }

            float[][] vals = ArrayResize.New<float>(1, m_NK);

            // water column q2w2
            for (int k = cell.KL - 1; k < m_NK; k++)
            {
                // Uses the same weights as GetValues102: ANCc, ANCd and ANCg scale the three algae
                // slots, and each is skipped when null.
                if (tmpVals[0] != null) vals[0][k] += tmpVals[0][k] * (float)wqModel.ANCc;
                if (tmpVals[1] != null) vals[0][k] += tmpVals[1][k] * (float)wqModel.ANCd;
                if (tmpVals[2] != null) vals[0][k] += tmpVals[2][k] * (float)wqModel.ANCg;
                // Starting at 3 adds only RPON and LPON here.
                for (int j = 3; j < 5; j++)
                {
                    vals[0][k] += tmpVals[j] == null ? 0.0f : tmpVals[j][k];
                }
            }
            return vals;
        }
    }
}
