/*
 * Computes particulate organic carbon by adding up other water-quality results rather than reading
 * it as one stored value. GetValues serves whole grids or cell lists, and GetValuesHF serves a
 * single point. Both use IsVer103 to choose between two layouts. The 103 layout adds RPOC, LPOC
 * and the carbon of phytoplankton classes whose mobility_flag is 1. The 102 layout adds
 * cyanobacteria, diatoms, green algae, RPOC and LPOC. Saved output is read for time steps past the
 * start, and initial conditions from GetWQIC are used otherwise; any component whose read returns
 * null counts as zero.
 */
using System.IO;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
    public class ParticulateOrganicCarbon : WaterQuality
    {
        public ParticulateOrganicCarbon(Model model) : base(model, Parameters.WQ_POC)
        {
            Name = "Particulate Organic Carbon";
            Desc = "Particulate Organic Carbon (POC) (Derived)";
            Abbr = "POC";

            m_NC = 1;
            m_units = new Units[]
            {
                new UnitDensityMilligramPerLiter(),
                new UnitDensityMilligramPerLiter(),
            };
        }

        /// <summary>
        /// The version check picks the 103 path, which adds mobile phytoplankton carbon to the two
        /// carbon pools, or the 102 path, which adds three fixed algae groups to them.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellList = null)
        {
            return IsVer103() ? GetValues103(time, timeIdx, cellList) : GetValues102(time, timeIdx, cellList);
        }

        /// <summary>
        /// Returns one profile per requested cell, shaped [1][LC][m_NK]. Position i follows
        /// cellList order when a list is given, or grid order otherwise, and the grid index is used
        /// only to look up KL.
        /// </summary>
        public float[][][] GetValues103(double time, int timeIdx, int[] cellList = null)
        {
            int LC = (cellList == null) ? m_model.Grid.LC : cellList.Length;
            WaterQualityModule wqModel = m_model.WQModule;

            float[][][] tmpOut = null;
            float[][][] tmpVals = new float[2][][];

            float[][][] phytoPOCWC = null;

            // GetTimeIdx resolves the index from time. A result of zero or less means no saved
            // step is read, and the values come from initial conditions through GetWQIC instead.
            timeIdx = GetTimeIdx(time, timeIdx);
            if (timeIdx > 0)
            {
                tmpOut = m_out.ReadData(Parameters.WQ_RPOC, timeIdx, cellList);
                // Only the first array of each read is kept, and a null read leaves its slot null,
                // so that component adds zero below.
                if (tmpOut != null) tmpVals[0] = tmpOut[0];

                tmpOut = m_out.ReadData(Parameters.WQ_LPOC, timeIdx, cellList);
                if (tmpOut != null) tmpVals[1] = tmpOut[0];

                // The phytoplankton read is kept whole because its first index selects the algae
                // class, which the loop below walks from 0 to NALGAE minus one.
                phytoPOCWC = m_out.ReadData(Parameters.WQ_PHYTO_C, timeIdx, cellList);
            }
            else
            {
                tmpOut = GetWQIC(Parameters.WQ_RPOC, cellList);
                if (tmpOut != null) tmpVals[0] = tmpOut[0];

                tmpOut = GetWQIC(Parameters.WQ_LPOC, cellList);
                if (tmpOut != null) tmpVals[1] = tmpOut[0];

                phytoPOCWC = GetWQIC(Parameters.WQ_PHYTO_C, cellList);
            }

            // Starts at zero so the loops can accumulate with +=. Layers below KL minus one are
            // never visited and stay zero.
            float[][][] vals = ArrayResize.New<float>(1, LC, m_NK);


            for (int i = 0; i < LC; i++)
            {
                int iWC = cellList == null ? i : cellList[i];

                // water column q2w2
                for (int k = m_model.Grid.Cells[iWC].KL - 1; k < m_NK; k++)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        // Example: RPOC 1.2 and LPOC 0.8 at a layer give 2.0 before any
                        // phytoplankton carbon is added.
                        vals[0][i][k] += tmpVals[j] == null ? 0.0f : tmpVals[j][i][k];
                    }

                    // active livinig form
                    if (phytoPOCWC != null)
                    {
                        for (int j = 0; j < m_model.NALGAE; j++)
                        {
                            // Only classes with mobility_flag 1 count. With two classes flagged 1
                            // and 0 holding 0.5 and 0.3, the layer total of 2.0 becomes 2.5. The
                            // phytoplankton data must hold at least NALGAE class arrays.
                            if (wqModel.SubModules.Phyto.Classes[j].mobility_flag == 1)
                                vals[0][i][k] += phytoPOCWC[j][i][k];
                        }
                    }
                }
            }

            return vals;
        }

        /// <summary>
        /// In the older layout, cyanobacteria, diatoms, green algae, RPOC and LPOC are added as
        /// read, with no conversion factor applied.
        /// </summary>
        public float[][][] GetValues102(double time, int timeIdx, int[] cellList = null)
        {
            int LC = (cellList == null) ? m_model.Grid.LC : cellList.Length;
            WaterQualityModule wqModel = m_model.WQModule;

            float[][][] tmpOut = null;
            // Slots 0 to 4 hold cyanobacteria, diatoms, green algae, RPOC and LPOC, and the
            // summing loop below depends on this count of five.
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

                tmpOut = m_out.ReadData(Parameters.WQ_RPOC, timeIdx, cellList);
                if (tmpOut != null) tmpVals[3] = tmpOut[0];

                tmpOut = m_out.ReadData(Parameters.WQ_LPOC, timeIdx, cellList);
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

                tmpOut = GetWQIC(Parameters.WQ_RPOC, cellList);
                if (tmpOut != null) tmpVals[3] = tmpOut[0];

                tmpOut = GetWQIC(Parameters.WQ_LPOC, cellList);
                if (tmpOut != null) tmpVals[4] = tmpOut[0];
            }

            float[][][] vals = ArrayResize.New<float>(1, LC, m_NK);

            for (int i = 0; i < LC; i++)
            {
                int iWC = cellList == null ? i : cellList[i];

                // water column q2w2
                for (int k = m_model.Grid.Cells[iWC].KL - 1; k < m_NK; k++)
                {
                    for (int j = 0; j < 5; j++)
                    {
                        // Example: 0.4, 0.3, 0.2, 1.0 and 0.6 sum to 2.5, and a null slot adds
                        // nothing.
                        vals[0][i][k] += tmpVals[j] == null ? 0.0f : tmpVals[j][i][k];
                    }
                }
            }

            return vals;
        }

        /// <summary>
        /// Builds the HF file name from isub and returns null when that file does not exist. A
        /// reader that was already open is left open, and one opened here is closed again after the
        /// read.
        /// </summary>
        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF,
                                              Cell cell = null)
        {
            string fileHF = GetFileNameHF(isub);
            if (!File.Exists(fileHF))
                return null;

            // A new OutputHF_WQ reader is created only when none is passed and the prefix is
            // HFRE_WQ_; otherwise the caller's reader is used.
            if (outputHF == null && m_prefixNameHF == "HFRE_WQ_")
                outputHF = new OutputHF_WQ(m_model, fileHF);

            bool isOpened = outputHF.IsOpened;
            if (!isOpened)
            {
                outputHF.Open(fileHF, true);
            }

            // Makes the same version choice as GetValues, applied to a single point.
            float[][] vals = IsVer103()
                                 ? GetValuesHF10300(time, timeIdx, nPts, iPt, outputHF, cell)
                                 : GetValuesHF102(time, timeIdx, nPts, iPt, outputHF, cell);

            if (!isOpened)
            {
                outputHF.Close();
            }
            return vals;
        }

        /// <summary>
        /// Saved output is read when timeIdx is above zero, or when it is zero and time is past the
        /// run's StartTime. For example, timeIdx 0 at a time after StartTime still reads output,
        /// while timeIdx -1 falls back to initial conditions.
        /// </summary>
        public float[][] GetValuesHF10300(double time, int timeIdx, int nPts, int iPt, Output outputHF,
                                          Cell cell = null)
        {
            WaterQualityModule wqModel = m_model.WQModule;

            float[][] tmpOut = null;
            float[][] tmpVals = new float[2][];

            float[][] phytoPOCWC = null;

            int[] cellList = null;
            if (timeIdx > 0 || (time > m_model.JsonInputData.RunControl.Timing.StartTime && timeIdx >= 0))
            {
                tmpOut = outputHF.ReadDataHF(Parameters.WQ_RPOC, timeIdx, nPts, iPt, cell);
                if (tmpOut != null) tmpVals[0] = tmpOut[0];

                tmpOut = outputHF.ReadDataHF(Parameters.WQ_LPOC, timeIdx, nPts, iPt, cell);
                if (tmpOut != null) tmpVals[1] = tmpOut[0];

                phytoPOCWC = outputHF.ReadDataHF(Parameters.WQ_PHYTO_C, timeIdx, nPts, iPt, cell);
            }
            else
            {
                // ID minus one is passed as the grid index of the point's cell, and only the first
                // cell of the first array, wqic[0][0], is kept.
                if (cell != null) { cellList = [cell.ID-1]; }
                float[][][] wqic;
                wqic = GetWQIC(Parameters.WQ_RPOC, cellList);
                if (wqic != null) tmpVals[0] = wqic[0][0];

                wqic = GetWQIC(Parameters.WQ_LPOC, cellList);
                if (wqic != null) tmpVals[1] = wqic[0][0];

                wqic = GetWQIC(Parameters.WQ_PHYTO_C, cellList);
                if (wqic != null)
                {
                    phytoPOCWC = new float[wqic.Length][];
                    // Each algae class keeps its first cell, so phytoPOCWC[n] is the profile of
                    // class n at this point, matching the [class][layer] shape of the HF read
                    // above.
                    for (int n = 0; n < wqic.Length; n++) phytoPOCWC[n] = wqic[n][0];
                }
            }

            // Returns one profile shaped [1][m_NK]. Layers from the cell's KL minus one up to m_NK
            // are summed as in GetValues103, and the rest stay zero.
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
                            vals[0][k] += phytoPOCWC[j][k];
                    }
                }

            }
            return vals;
        }

        /// <summary>
        /// Single-point form of GetValues102, with the same time test and initial-condition
        /// fallback as GetValuesHF10300.
        /// </summary>
        public float[][] GetValuesHF102(double time, int timeIdx, int nPts, int iPt, Output outputHF,
                                        Cell cell = null)
        {
            WaterQualityModule wqModel = m_model.WQModule;

            float[][] tmpOut = null;
            float[][] tmpVals = new float[5][];
            int[] cellList = null;
            if (timeIdx > 0 || (time > m_model.JsonInputData.RunControl.Timing.StartTime && timeIdx >= 0))
            {
                tmpOut = outputHF.ReadDataHF(Parameters.WQ_CYANOBACTERIA, timeIdx, nPts, iPt, cell);
                if (tmpOut != null) tmpVals[0] = tmpOut[0];

                tmpOut = outputHF.ReadDataHF(Parameters.WQ_DIATOMS, timeIdx, nPts, iPt, cell);
                if (tmpOut != null) tmpVals[1] = tmpOut[0];

                tmpOut = outputHF.ReadDataHF(Parameters.WQ_GREEN_ALGAE, timeIdx, nPts, iPt, cell);
                if (tmpOut != null) tmpVals[2] = tmpOut[0];

                tmpOut = outputHF.ReadDataHF(Parameters.WQ_RPOC, timeIdx, nPts, iPt, cell);
                if (tmpOut != null) tmpVals[3] = tmpOut[0];

                tmpOut = outputHF.ReadDataHF(Parameters.WQ_LPOC, timeIdx, nPts, iPt, cell);
                if (tmpOut != null) tmpVals[4] = tmpOut[0];
            }
            else
            {
                if (cell != null) { cellList = [cell.ID-1]; }
                float[][][] wqic;
                wqic = GetWQIC(Parameters.WQ_CYANOBACTERIA, cellList);
                if (wqic != null) tmpVals[0] = wqic[0][0];

                wqic = GetWQIC(Parameters.WQ_DIATOMS, cellList);
                if (wqic != null) tmpVals[1] = wqic[0][0];

                wqic = GetWQIC(Parameters.WQ_GREEN_ALGAE, cellList);
                if (wqic != null) tmpVals[2] = wqic[0][0];

                wqic = GetWQIC(Parameters.WQ_RPOC, cellList);
                if (wqic != null) tmpVals[3] = wqic[0][0];

                wqic = GetWQIC(Parameters.WQ_LPOC, cellList);
                if (wqic != null) tmpVals[4] = wqic[0][0];
            }

            float[][] vals = ArrayResize.New<float>(1, m_NK);

            // water column q2w2
            for (int k = cell.KL - 1; k < m_NK; k++)
            {
                for (int j = 0; j < 5; j++)
                {
                    // Adds all five slots unweighted, and null slots add zero.
                    vals[0][k] += tmpVals[j] == null ? 0.0f : tmpVals[j][k];
                }
            }
            return vals;
        }
    }
}
