/*
 * Counts, for each cell, how many vertical layers hold positive biota for a class, giving a
 * dimensionless map. Raw concentrations [class][cell][layer] come from GetValues: saved output for
 * later time indices, initial conditions at index zero. GetLayeredValues turns attached-class
 * layers into 1/0 flags, and GetVerticallyAggregatedValues sums these flags from the cell's bottom
 * layer to the top. The GetClassValues overloads fold per-class rows into one row, and
 * GetTimeSeriesValues repeats the count over a span of time indices.
 */
using System;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class BiotaLayersPenetrated : WaterQuality 
    { 
        /// <summary>
        /// Uses the id WQ_Bio_Layers, but reads concentrations from WQ_Bio.
        /// </summary>
        public BiotaLayersPenetrated(Model model) : base(model, Parameters.WQ_Bio_Layers)
        {
            Name = "Canopy layers penetrated";
            Desc = "Canopy layers penetrated";
            Abbr = "MAC";
            m_editable = true;
            // Both unit entries are dimensionless, since the result is a layer count.
            m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
            
            // m_NC is the class count, or 0 without a module or list. Every per-class loop and
            // array below uses it as the number of PhytoModule.Classes entries.
            m_NC = m_model.PhytoModule != null && m_model.PhytoModule.Classes != null ? m_model.PhytoModule.Classes.Count : 0;
        }  

        /// <summary>
        /// The name, WQ option and units are reset only when the user has not edited the layer.
        /// </summary>
        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);
            if (layer != null && !layer.IsUserChanged)
            {
                layer.WQOption = lyrOpts.WQOption;
                layer.Name = GetLyrName(m_model, lyrOpts, false,true);
                if (m_units != null)
                {
                    layer.LayerUnits = m_units[0].Abbr;
                }
            }
        }

        /// <summary>
        /// Returns [row][cell] layer counts: one row for an attached class chosen by a positive
        /// ClassOption, or the GetClassValues fold otherwise. It returns null for a class that is
        /// not attached, missing data, or any exception.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellList = null)
        {
            try
            {
                // Without depths, the dry-cell check below never fires.
                float[] wsels = m_model.Results.GetWaterDepth(time, timeIdx, cellList);
                float[] bels = null;
                if (lyrOpts.LayerOption == LayerOptions.IDX_BELV)
                {
                    bels = m_model.Results.GetBottomElevation(time, timeIdx, cellList);
                }

                timeIdx = GetTimeIdx(time, timeIdx);
                float[][][] allvals = GetValues(time, timeIdx, cellList);

                if (allvals == null) return null;

                int celid;
                int len = cellList == null ? m_model.Grid.LC : cellList.Length;
                float depthThreshold = 0;
                float[][] vals = new float[m_NC][];
                

                // Positive options pick class ClassOption-1; zero or negative options are folded
                // across classes by GetClassValues.
                if(lyrOpts.ClassOption > 0)
                {
                    int NC_K = lyrOpts.ClassOption - 1;
                    PhytoplanktonClass ppc = m_model.PhytoModule.Classes[NC_K];

                    // Only attached classes are counted; any other single class returns null.
                    if (ppc.mobility_flag == (int)PhytoplanktonClass.MobilityFlag.Attached)
                    {
                        vals = new float[1][];
                        vals[0] = new float[len];

                        for (int i = 0; i < len; i++)
                        {
                            celid = cellList == null ? i : cellList[i];
                            Cell cell = m_model.Grid.Cells[celid];
                            float wsl = wsels != null ? wsels[i] : cell.Depth;
                            float bel = bels != null ? bels[i] : cell.BELV;
                            depthThreshold = 0;
                            // Layers run from index KL-1 to the top layer KC-1. Layer thickness
                            // and layerthreshold play no part in the count.
                            for (int j = cell.KL - 1; j < m_model.Grid.KC; j++)
                            {
                                // A cell at or below HOFF water depth is dry. Its count becomes
                                // NaN on every layer, and NaN <= 0 is false, so it stays NaN.
                                if (wsels != null && wsels[i] <= m_model.HOFF)
                                {
                                    depthThreshold = float.NaN;
                                }
                                else
                                {
                                    // Example: layer values 3, 1, 0, 2 and 0 give a count of 3.
                                    depthThreshold += allvals[NC_K][i][j] > 0 ? 1 : 0;
                                }
                                // A count still zero after the top layer becomes NaN, so only
                                // cells with no penetrated layer are blanked.
                                if (depthThreshold <= 0 && j == m_model.Grid.KC - 1) depthThreshold = float.NaN;
                            }
                            // Written once after the loop, so only the final count, or NaN, is
                            // stored.
                            vals[0][i] = depthThreshold;
                        }
                        return vals;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    // Classes that are not attached keep a zero-filled row, so GetClassValues can
                    // still index each row by class number.
                    vals = new float[m_NC][];

                    for (int i = 0; i < m_NC; i++)//Total
                    {
                        vals[i] = new float[len];
                        PhytoplanktonClass ppc = m_model.PhytoModule.Classes[i];

                        if (ppc.mobility_flag == (int)PhytoplanktonClass.MobilityFlag.Attached)
                        {
                            for (int j = 0; j < len; j++)
                            {
                                celid = cellList == null ? j : cellList[j];
                                Cell cell = m_model.Grid.Cells[celid];
                                float wsl = wsels != null ? wsels[j] : cell.Depth;
                                float bel = bels != null ? bels[j] : cell.BELV;
                                depthThreshold = 0;
                                for (int k = cell.KL - 1; k < m_model.Grid.KC; k++)
                                {
                                    if (wsels != null && wsels[j] <= m_model.HOFF)
                                    {
                                        depthThreshold = float.NaN;
                                    }
                                    else
                                    {
                                        depthThreshold += allvals[i][j][k] > 0 ? 1 : 0;
                                    }
                                    if (depthThreshold <= 0 && k == m_model.Grid.KC - 1) depthThreshold = float.NaN;
                                }
                                // Same counting and NaN rules as the single-class branch.
                                vals[i][j] = depthThreshold;
                            }
                        }
                    }
                    // Options outside IDX_TOTALATTACeHED..values.Length give null.
                    return GetClassValues(vals, lyrOpts.ClassOption, cellList);
                }
            }
            catch (Exception)
            {
                // Failures such as a ClassOption past the list or a null PhytoModule come back as
                // null.
                return null;
            }
        }

        /// <summary>
        /// Without isLegend, the prefix is prepended. The total-attached option gives "Total
        /// Attached"; otherwise the name of class ClassOption-1 is used, with zero or less mapping
        /// to class 0. An index past the list gives an empty string.
        /// </summary>
        public static string GetLyrName(Model model, LayerOptions lyrOpts, bool isLegend = false, bool uselyr = false)
        {
            string lyrName = "";
            string prefix = isLegend ? "" : "Vegetation layers penetrated: ";
            int NC_K = lyrOpts.ClassOption > 0? lyrOpts.ClassOption - 1:0;

            if (lyrOpts.ClassOption == LayerOptions.IDX_TOTALATTACeHED)
            {
                lyrName = prefix + "Total Attached";
            }
            else if (NC_K < model.PhytoModule.Classes.Count)
            {
                lyrName = prefix;
                lyrName += model.PhytoModule.Classes[NC_K].Name;
            }
            return lyrName;
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellList = null)
        {
            return GetValuesOutput(time, timeIdx, cellList);
        }

        /// <summary>
        /// Resolves the time index, sets savewq, then reads WQ_Bio: initial conditions from GetWQIC
        /// at index 0, m_out for later indices.
        /// </summary>
        public float[][][] GetValuesOutput(double time, int timeIdx, int[] cellList = null)
        {
            int len = cellList == null ? this.m_model.Grid.LC : cellList.Length;
            WaterQualityModule modWQ = m_model.WQModule;
            float[][][] vals = null;
            float[][][] vals_all = null;
            timeIdx = this.GetTimeIdx(time, timeIdx);
            savewq = this.IndexWQSaved(timeIdx != 0 ? 1 : 0);
            if (timeIdx > 0)
            {
                vals_all = m_out.ReadData(Parameters.WQ_Bio, timeIdx, cellList);
            }
            else
            {
                vals_all = GetWQIC(Parameters.WQ_Bio, cellList);
            }
            return vals_all;
        }

        public override float[][][] GetCellValues(double time, int timeIdx, int[] cellList = null)
        {
            return GetCellValuesOutput(time, timeIdx, cellList);
        }

        /// <summary>
        /// Same read as GetValuesOutput, but uses timeIdx as passed, without GetTimeIdx.
        /// </summary>
        public float[][][] GetCellValuesOutput(double time, int timeIdx, int[] cellList = null)
        {
            int len = cellList == null ? this.m_model.Grid.LC : cellList.Length;
            WaterQualityModule modWQ = m_model.WQModule;

            float[][][] vals = null;        
            float[][][] values = new float[LayerOptions.MAX_NC_TALLOW][][];

            float[][][] allvals = null;
            savewq = IndexWQSaved(timeIdx != 0 ? 1 : 0);
            if (timeIdx > 0)
            {
                allvals = m_out.ReadData(Parameters.WQ_Bio, timeIdx, cellList);
            }
            else
            {
                allvals = GetWQIC(Parameters.WQ_Bio, cellList);
            }
            return allvals;
        }


        /// <summary>
        /// Returns per-layer values [cell][layer] for one class or a combination. It reads through
        /// GetCellValues when a cell list is given, and GetValues otherwise.
        /// </summary>
        public override float[][] GetLayeredValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellList = null)
        {
            int celid;
            int NumDataCells = cellList == null ? this.m_model.Grid.LC : cellList.Length;
            float lyrThickness=0;

            float[][][] allvals = null;
            if (cellList != null)
            {
                allvals = GetCellValues(time, timeIdx, cellList);
            }
            else
            {
                allvals = GetValues(time, timeIdx, cellList);
            }

            if (allvals == null)
            {
                return null;
            }

            float[] wsels = m_model.Results.GetWaterDepth(time, timeIdx, cellList);
            float[] bels = null;
            if (lyrOpts.LayerOption == LayerOptions.IDX_BELV)
            {
                bels = m_model.Results.GetBottomElevation(time, timeIdx, cellList);
            }

            for (int i = 0; i < m_NC; i++)
            {
                PhytoplanktonClass ppc = m_model.PhytoModule.Classes[i];
                // Only attached classes are rewritten in allvals. Mobile classes keep their raw
                // concentrations.
                if(ppc.mobility_flag == (int)PhytoplanktonClass.MobilityFlag.Attached)
                {
                    for (int j = 0; j < NumDataCells; j++)
                    {
                        celid = cellList == null ? j : cellList[j];
                        Cell cell = m_model.Grid.Cells[celid];
                        float wsl = wsels != null ? wsels[j] : cell.Depth;
                        float bel = bels != null ? bels[j] : cell.BELV;
                        for (int k = cell.KL - 1; k < m_model.Grid.KC; k++)
                        {
                            // Layers of a dry cell, with water depth at or below HOFF, become NaN.
                            if (wsels != null && wsels[j] <= m_model.HOFF)
                            {
                                allvals[i][j][k] = float.NaN;
                            }
                            else
                            {
                                // Each layer becomes a flag: 1 for positive biota, 0 otherwise.
                                // Summing the flags gives the count that
                                // GetVerticallyAggregatedValues returns.
                                allvals[i][j][k] = allvals[i][j][k] > 0 ? 1 : 0;
                            }
                        }
                    }
                }
            }

            // With one class, ClassOption is ignored and class 0 is returned.
            if (m_NC == 1) return allvals[0];

            // Options outside IDX_TOTALATTACeHED..m_NC give null. Otherwise row 0 of the 3D fold
            // is returned.
            if (allvals == null || lyrOpts.ClassOption < LayerOptions.IDX_TOTALATTACeHED || lyrOpts.ClassOption > m_NC) return null;

            return GetClassValues(allvals, lyrOpts.ClassOption, cellList)[0];
        }

        /// <summary>
        /// Folds [class][cell] rows into one row [0][cell]. Only positive options and the mobile
        /// and total-attached combinations fill it.
        /// </summary>
        public override float[][] GetClassValues(float[][] values, int clsOpt, int[] cellList = null)//clsOpt==-1 means total
        {
            if (values == null || clsOpt < LayerOptions.IDX_TOTALATTACeHED || clsOpt > values.Length) return null;
            int NumDataCells = cellList == null ? this.m_model.Grid.LC : cellList.Length;
            int N = values.Length;
            float[][] vals = ArrayResize.New<float>(1, NumDataCells);

            int cnt = 0;
            if (clsOpt > 0)
            {
                // A single class returns the input row itself, not a copy.
                vals[0] = values[clsOpt - 1];
            }
            // Sums mobile classes per cell. Any NaN among them leaves the cell NaN, since NaN plus
            // a later value is NaN.
            if (clsOpt == LayerOptions.IDX_MOBILEATTACHED)
            {
                for (int i = 0; i < NumDataCells; i++)
                {
                    vals[0][i] = 0;
                    cnt = 0; 
                    for (int j = 0; j < m_NC; j++)
                    {
                        if (m_model.PhytoModule != null && m_model.PhytoModule.Classes != null && values != null && j < values.Length && j < m_model.PhytoModule.Classes.Count && m_model.PhytoModule.Classes[j].mobility_flag == (int)PhytoplanktonClass.MobilityFlag.Mobile)
                        {
                            if (!float.IsNaN(values[j][i]))
                            {
                                vals[0][i] += values[j][i]; cnt += 1;
                            }
                            else
                            {
                                vals[0][i] = float.NaN;
                            }
                        }
                    }
                }
            }
            else if (clsOpt == LayerOptions.IDX_TOTALATTACeHED)
            {
                // Sums attached classes per cell. Unlike BiotaHeight, a NaN attached class leaves
                // the cell NaN even after valid classes. Example: 2, NaN and 1 give NaN. With no
                // attached class the cell is 0.
                for (int i = 0; i < NumDataCells; i++)
                {
                    vals[0][i] = 0;
                    cnt = 0;
                    for (int j = 0; j < m_NC; j++)
                    {
                        if (m_model.PhytoModule != null && m_model.PhytoModule.Classes != null && values != null && j < values.Length && j < m_model.PhytoModule.Classes.Count && m_model.PhytoModule.Classes[j].mobility_flag == (int)PhytoplanktonClass.MobilityFlag.Attached)
                        {
                            if (!float.IsNaN(values[j][i]))
                            {
                                vals[0][i] += values[j][i]; cnt += 1;
                            }
                            else
                            {
                                vals[0][i] = float.NaN;
                            }
                        }
                    }
                }
            }
            return vals;
        }

        /// <summary>
        /// Per-layer fold into [1][cell][m_NK] for layers from KL-1 up, storing the option in
        /// m_clsOpt. Options from IDX_MOB_ATTCHED_W_LYR to m_NC are accepted.
        /// </summary>
        public override float[][][] GetClassValues(float[][][] values, int clsOpt, int[] cellList = null)//clsOpt==-1 means total
        {
            if (values == null || clsOpt < LayerOptions.IDX_MOB_ATTCHED_W_LYR || clsOpt > m_NC) return null;

            m_clsOpt = clsOpt;
            int NumDataCells = cellList == null ? this.m_model.Grid.LC : cellList.Length;
            float[][][] vals = ArrayResize.New<float>(1, NumDataCells, m_NK);
            Cell cell = null;
            int celid=0;//the cell ID;
            int cnt = 0;
            for (int i = 0; i < NumDataCells; i++)
            {
                celid = cellList == null ? i : cellList[i];
                cell = m_model.Grid.Cells[celid];
                for (int k = cell.KL - 1; k < m_NK; k++)
                {
                    vals[0][i][k] = 0;
                    // NaN classes are skipped in both sums. A layer where all of them are NaN, or
                    // a positive option past values.Length, stays 0.
                    if (clsOpt > 0 && clsOpt <= values.Length)
                    {
                        vals[0][i][k] = values[clsOpt - 1][i][k];
                    }
                    else if (clsOpt == LayerOptions.IDX_MOBILEATTACHED)
                    {
                        cnt = 0;
                        for (int j = 0; j < m_NC; j++)
                        {
                            if (m_model.PhytoModule != null && m_model.PhytoModule.Classes != null && values != null && j < values.Length && j < m_model.PhytoModule.Classes.Count && m_model.PhytoModule.Classes[j].mobility_flag == (int)PhytoplanktonClass.MobilityFlag.Mobile && !float.IsNaN(values[j][i][k]))
                            {
                                vals[0][i][k] += values[j][i][k]; cnt += 1;
                            }
                        }
                    }
                    else if (clsOpt == LayerOptions.IDX_TOTALATTACeHED)
                    {
                        cnt = 0;
                        for (int j = 0; j < m_NC; j++)
                        {
                            if (m_model.PhytoModule != null && m_model.PhytoModule.Classes != null && values != null && j < values.Length && j < m_model.PhytoModule.Classes.Count && m_model.PhytoModule.Classes[j].mobility_flag == (int)PhytoplanktonClass.MobilityFlag.Attached && !float.IsNaN(values[j][i][k]))
                            {
                                vals[0][i][k] += values[j][i][k]; cnt += 1;
                            }
                        }
                    }
                }
            }
            return vals;
        }

        /// <summary>
        /// Returns [cell][step][3], with each step's value in slot 0. cellList must not be null.
        /// timeIdxEnd comes back as the last index actually filled.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellList, IODiagnostic m_diag = null)
        {
            float[][][] vals = null;
            double[] tsTimes = m_model.GetTimes(ID);
            // Example: 10 saved times, begin 3 and end 15 give end 9 and count 7.
            timeIdxEnd = tsTimes != null ? Math.Min(timeIdxEnd, tsTimes.Length - 1) : timeIdxEnd;
            int count = timeIdxEnd - timeIdxBegin + 1;
            int NumDataCells = cellList.Length;
            int celid, timeIdx;
            float[][][] valsTime = new float[1][][];
            float[] wsels = null;
            float[] bels = null;

            ArrayResize.Resize3D<float>(ref vals, NumDataCells, count, 3);
            float AveragingPeriodValueTop;
            // Only the files opened here are closed at the end; files already open stay open for
            // the caller.
            bool usePreviouslyOpenedOutputFile = m_out != null ? m_out.IsOpened : false;
            if (m_out != null && !usePreviouslyOpenedOutputFile)
                m_out.Open();
            OutputWS oWS = m_model.Results.OutputWS;
            bool usePreviouslyOpenedWSCellFile = oWS != null && oWS.IsOpened;
            if (oWS != null && !usePreviouslyOpenedWSCellFile)
                oWS.Open();
            // Resets the escape flag, then checks for a user cancel before each step.
            Utilities.isEscape = false;
            if (m_diag != null) m_diag.Reset(count);
            if (tsTimes != null) { timeIdxEnd = timeIdxEnd >= tsTimes.Length ? tsTimes.Length - 1 : timeIdxEnd; }
            double valueTime = 0;
            double EndTime = tsTimes == null ? m_model.Timing.TEND : tsTimes[timeIdxEnd];
            bool wsqsaved = false;
            for (int j = 0; j < count; j++)
            {
                timeIdx = timeIdxBegin + j;
                if ((Utilities.AskToESC("Loading Data") || Utilities.isEscape))
                {
                    // On cancel, count and timeIdxEnd shrink to the filled steps.
                    count = j; timeIdxEnd = timeIdx - 1; break;
                }
                // With no list of saved times, every step uses TBEGIN.
                valueTime = tsTimes == null ? m_model.Timing.TBEGIN : tsTimes[timeIdx];
                // savewq is filled only while null. wsqsaved stays false at index 0, so a null
                // result there is tried again.
                if (savewq == null && !wsqsaved)
                {
                    savewq = IndexWQSaved(timeIdx != 0 ? 1 : 0);
                    wsqsaved = timeIdx > 0;
                }
                wsels = m_model.Results.GetWaterDepth(valueTime, timeIdx, cellList);

                if (lyrOpts.LayerOption == LayerOptions.IDX_BELV)
                {
                    bels = m_model.Results.GetBottomElevation(valueTime, timeIdx, cellList);
                }

                // Withdrawal mode reduces the boundary-condition group's layered values to one
                // value, vWD, which is written for every requested cell.
                if (lyrOpts.LayerOption == LayerOptions.IDX_WITHDRAWAL)
                {
                    int[] BCgrpCells = base.GetBCCells(m_model, BCGroup);
                    float[][] values = GetLayeredValues(valueTime, timeIdx, lyrOpts, BCgrpCells);
                    float vWD = base.GetValue_Withdrawal(m_model, valueTime, BCGroup, timeIdx, values);
                    // A null layered result ends the series at the previous step.
                    if (values == null)
                    {
                        count = j; timeIdxEnd = timeIdx - 1; break;
                    }
                    for (int j_ = 0; j_ < NumDataCells; j_++)
                    {
                        celid = cellList == null ? j_ : cellList[j_];
                        Cell cell = m_model.Grid.Cells[celid];
                        // The cell's water depth, or cell.Depth. At or below HOFF, all three slots
                        // become NaN.
                        AveragingPeriodValueTop = wsels != null ? wsels[j_] : cell.Depth;
                        vals[j_][j][0] = vWD;
                        for (int ix = 0; ix < vals[j_][j].Length; ix++)
                        {
                            if (AveragingPeriodValueTop <= m_model.HOFF)
                            {
                                vals[j_][j][ix] = float.NaN;
                            }
                        }
                    }
                }

                else
                {
                    // Takes row 0 of the aggregated counts; a null result stops the series at the
                    // previous step.
                    valsTime[0] = GetVerticallyAggregatedValues(valueTime, timeIdx, lyrOpts, cellList);
                    if (valsTime[0] == null)
                    {
                        count = j; timeIdxEnd = timeIdx - 1; break;
                    }
                    for (int j_ = 0; j_ < NumDataCells; j_++)
                    {
                        vals[j_][j][0] = valsTime[0][0][j_];
                    }
                }
                if (m_diag != null) m_diag.UpdateText(count, (int)(j), valueTime, EndTime);
            }
            // Closes only what this call opened.
            if (m_out != null && !usePreviouslyOpenedOutputFile)
                m_out.Close();
            if (oWS != null && !usePreviouslyOpenedWSCellFile)
                oWS.Close();
            return vals;
        }
    }
}
