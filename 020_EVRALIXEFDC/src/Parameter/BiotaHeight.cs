/*
 * Turns the biota concentrations stored per class, cell and vertical layer into a vegetation
 * height for each cell. GetValues reads the saved output for a later time index, or the initial
 * conditions at index zero. GetLayeredValues and GetVerticallyAggregatedValues turn each positive
 * layer value into value / layerthreshold × Grid.DZCK. The latter sums these from the cell's
 * bottom layer to the top. The GetClassValues overloads fold per-class rows into one row, and
 * GetTimeSeriesValues repeats the aggregation over a span of time indices.
 */
using System;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class BiotaHeight : WaterQuality 
    { 
        /// <summary>
        /// Passes WQ_Bio_Height as this parameter's id. Data is still read from WQ_Bio in
        /// GetValuesOutput and GetCellValuesOutput.
        /// </summary>
        public BiotaHeight(Model model) : base(model, Parameters.WQ_Bio_Height)
        {
            Name = "Canopy Height";
            Desc = "Canopy Height";
            Abbr = "MAC";
            m_editable = true;
            // BuildLayer2DH writes the unit at index 0, UnitLengthMeter, onto the layers it
            // builds.
            m_units = new Units[] { new UnitLengthMeter(), new UnitLengthFoot() };
            
            // m_NC is the class count, or 0 when the module or its list is absent. It sizes every
            // per-class loop and array below, and those loops index PhytoModule.Classes by the
            // same count.
            m_NC = m_model.PhytoModule != null && m_model.PhytoModule.Classes != null ? m_model.PhytoModule.Classes.Count : 0;
        }

        /// <summary>
        /// The name, WQ option and units are set only when the user has not edited the layer, so
        /// user edits survive a rebuild.
        /// </summary>
        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);
            if (layer != null && !layer.IsUserChanged)
            {
                layer.WQOption = lyrOpts.WQOption;
                layer.Name = GetLyrName(m_model, lyrOpts, false, true);
                if (m_units != null)
                {
                    layer.LayerUnits = m_units[0].Abbr;
                }
            }
        }      

        /// <summary>
        /// Returns [row][cell] heights. For ClassOption &gt; 0 it is one row for that class;
        /// otherwise it is the row GetClassValues folds from all classes. It returns null when the
        /// chosen class is not attached, no data was read, or anything throws. wsels and bels are
        /// indexed by position in cellList, while Grid.Cells is indexed by cell id.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellList = null)
        {
            try
            {
                // A null depth array makes scaling fall back to cell.Depth and also turns off the
                // dry-cell check below.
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
                
                // A positive option picks class ClassOption-1 directly; zero or negative options
                // are folded by GetClassValues.
                if (lyrOpts.ClassOption > 0)
                {
                    int NC_K = lyrOpts.ClassOption - 1;
                    PhytoplanktonClass ppc = m_model.PhytoModule.Classes[NC_K];

                    // A single class that is not attached gets no height: the method returns null,
                    // and GetTimeSeriesValues then stops at that step.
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
                            // Layers run from index KL-1 up to the top layer KC-1.
                            for (int j = cell.KL - 1; j < m_model.Grid.KC; j++)
                            {
                                // A cell whose water depth is at or below HOFF is dry. The sum
                                // becomes NaN on every layer, and since NaN > 0 is false the cell
                                // ends as NaN.
                                if (wsels != null && wsels[i] <= m_model.HOFF)
                                {
                                    depthThreshold = float.NaN;
                                }
                                else
                                {
                                    // Only positive values add height. Example: threshold 10,
                                    // layer values 5, 20 and 0 with DZCK 0.4, 0.3 and 0.3 give 0.2
                                    // + 0.6 + 0 = 0.8.
                                    depthThreshold += allvals[NC_K][i][j] > 0 ? (allvals[NC_K][i][j] / ppc.layerthreshold) * m_model.Grid.DZCK(celid, j, wsl) : 0;
                                }
                                // A running sum of zero or less is written as NaN, so a cell with no
                                // vegetation shows as empty rather than 0 m. The sum itself is kept,
                                // so upper layers still add to it.
                                // Written on every layer pass; the value left after the top layer
                                // is the one returned.
                                vals[0][i] = depthThreshold > 0 ? depthThreshold : float.NaN;
                            }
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
                    // Every class gets a zero-filled row, so classes that are not attached keep
                    // 0s. GetClassValues can then still index each row by class number.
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
                                        depthThreshold += allvals[i][j][k] > 0 ? (allvals[i][j][k] / ppc.layerthreshold) * m_model.Grid.DZCK(celid, k, wsl) : 0;
                                    }
                                    // Same NaN rule as the single-class branch: the value left
                                    // after the top layer is the cell's height for class i.
                                    vals[i][j] = depthThreshold > 0 ? depthThreshold : float.NaN;
                                }
                            }
                        }
                    }
                    // GetClassValues returns null for options outside
                    // IDX_TOTALATTACeHED..values.Length.
                    return GetClassValues(vals, lyrOpts.ClassOption, cellList);
                }
            }
            catch (Exception)
            {
                // Any failure is returned as null rather than thrown, such as a ClassOption past
                // the class list or a null PhytoModule.
                return null;
            }
        }

        /// <summary>
        /// With isLegend the prefix is dropped. The total-attached option gives "Total Attached",
        /// and any other option maps to class ClassOption-1, with zero or less mapping to class 0.
        /// Example: ClassOption 2 with classes A and B gives "Vegetation Height: B". An index past
        /// the list gives an empty string.
        /// </summary>
        public static string GetLyrName(Model model, LayerOptions lyrOpts, bool isLegend = false, bool uselyr = false)
        {
            string lyrName = "";
            string prefix = isLegend ? "" : "Vegetation Height: ";
            int NC_K = lyrOpts.ClassOption > 0 ? lyrOpts.ClassOption - 1 : 0;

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

        /// <summary>
        /// Height is built from the raw biota concentrations returned here, indexed
        /// [class][cell][layer].
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellList = null)
        {
            return GetValuesOutput(time, timeIdx, cellList);
        }

        /// <summary>
        /// Resolves the time index, sets savewq from IndexWQSaved(1) for a non-zero index or
        /// IndexWQSaved(0) at zero, then reads WQ_Bio. Index 0 comes from the initial conditions
        /// via GetWQIC; later indices come from m_out.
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
        /// Same read as GetValuesOutput, but timeIdx is used as passed, without GetTimeIdx.
        /// GetLayeredValues takes this path when a cell list is given.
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
        /// Returns per-layer heights [cell][layer]. Every class, attached or not, is converted,
        /// with no dry-cell check.
        /// </summary>
        public override float[][] GetLayeredValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellList = null)
        {
            int celid;
            int NumDataCells = cellList == null ? this.m_model.Grid.LC : cellList.Length;
            float lyrThickness = 0;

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
                for (int j = 0; j < NumDataCells; j++)
                {
                    celid = cellList == null ? j : cellList[j];
                    Cell cell = m_model.Grid.Cells[celid];
                    float wsl = wsels != null ? wsels[j] : cell.Depth;
                    float bel = bels != null ? bels[j] : cell.BELV;
                    for (int k = cell.KL - 1; k < m_model.Grid.KC; k++)
                    {
                        // Overwrites allvals in place: positive values become (value /
                        // layerthreshold) × DZCK, and all others become 0.
                        allvals[i][j][k] = allvals[i][j][k] > 0 ? (allvals[i][j][k]/ppc.layerthreshold) * m_model.Grid.DZCK(celid, k, wsl) : 0;
                    }
                }
            }

            // With a single class, ClassOption is ignored and class 0's layers are returned
            // directly.
            if (m_NC == 1) return allvals[0];

            // Options outside IDX_TOTALATTACeHED..m_NC give null. The 3D GetClassValues result has
            // one row, and that row is returned.
            if (allvals == null || lyrOpts.ClassOption < LayerOptions.IDX_TOTALATTACeHED || lyrOpts.ClassOption > m_NC) return null;

            return GetClassValues(allvals, lyrOpts.ClassOption, cellList)[0];
        }

        /// <summary>
        /// Folds [class][cell] rows into a single row [0][cell]. Only positive options and the
        /// mobile and total-attached combinations fill it; any other accepted option returns the
        /// row as ArrayResize.New made it.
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
                // For a single class, the result's row is the input row itself, not a copy, so
                // writing to the result changes values.
                vals[0] = values[clsOpt - 1];
            }
            // The mobile sum covers only mobile classes. Once any of them is NaN for a cell, the
            // cell stays NaN, because NaN plus a later value is NaN. With no mobile class the cell
            // is 0.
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
                                // cnt counts valid attached classes, and the first one restarts
                                // the sum from 0. So NaN survives only when no attached class has
                                // a value. Example: NaN, 0.3, 0.2 gives NaN, then 0.3, then 0.5;
                                // all NaN gives NaN.
                                vals[0][i] = (cnt == 0 ? 0 : vals[0][i]) + values[j][i]; cnt += 1;
                            }
                            else
                            {
                                if (cnt == 0) vals[0][i] = float.NaN;
                            }
                        }
                    }
                }
            }
            return vals;
        }

        /// <summary>
        /// Per-layer fold of [class][cell][layer] into [1][cell][m_NK], for layers from KL-1 up. It
        /// stores the option in m_clsOpt and accepts options from IDX_MOB_ATTCHED_W_LYR to m_NC.
        /// </summary>
        public override float[][][] GetClassValues(float[][][] values, int clsOpt, int[] cellList = null)//clsOpt==-1 means total
        {
            if (values == null || clsOpt < LayerOptions.IDX_MOB_ATTCHED_W_LYR || clsOpt > m_NC) return null;

            m_clsOpt = clsOpt;
            int NumDataCells = cellList == null ? this.m_model.Grid.LC : cellList.Length;
            float[][][] vals = ArrayResize.New<float>(1, NumDataCells, m_NK);
            Cell cell = null;
            int celid = 0;
            int cnt = 0;
            for (int i = 0; i < NumDataCells; i++)
            {
                celid = cellList == null ? i : cellList[i];
                cell = m_model.Grid.Cells[celid];
                for (int k = cell.KL - 1; k < m_NK; k++)
                {
                    vals[0][i][k] = 0;
                    // In both sums, NaN classes are skipped rather than spreading. A layer where
                    // every included class is NaN, or a positive option past values.Length, leaves
                    // 0.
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
                                vals[0][i][k] += values[j][i][k];
                                cnt += 1;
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
                                vals[0][i][k] += values[j][i][k];
                                cnt += 1;
                            }
                        }
                    }
                }
            }
            return vals;
        }

        /// <summary>
        /// Returns [cell][step][3]: slot 0 holds each step's value, and slots 1 and 2 are written
        /// only with NaN in withdrawal mode. cellList must not be null. timeIdxEnd is a ref
        /// parameter that comes back as the last index filled; rows past it stay as allocated.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellList, IODiagnostic m_diag = null)
        {
            float[][][] vals = null;
            double[] tsTimes = m_model.GetTimes(ID);
            // Clamps timeIdxEnd to the last saved time. Example: 10 saved times, begin 3 and end
            // 15 give end 9 and count 7.
            timeIdxEnd = tsTimes != null ? Math.Min(timeIdxEnd, tsTimes.Length - 1) : timeIdxEnd;
            int count = timeIdxEnd - timeIdxBegin + 1;
            int NumDataCells = cellList.Length;
            int celid, timeIdx;
            float[][][] valsTime = new float[1][][];
            float[] wsels = null;
            float[] bels = null;

            ArrayResize.Resize3D<float>(ref vals, NumDataCells, count, 3);
            float AveragingPeriodValueTop;
            // Files already open are left open. Only the files opened here are closed at the end,
            // so a caller's open read is not cut off.
            bool usePreviouslyOpenedOutputFile = m_out != null ? m_out.IsOpened : false;
            if (m_out != null && !usePreviouslyOpenedOutputFile)
                m_out.Open();
            OutputWS oWS = m_model.Results.OutputWS;
            bool usePreviouslyOpenedWSCellFile = oWS != null && oWS.IsOpened;
            if (oWS != null && !usePreviouslyOpenedWSCellFile)
                oWS.Open();
            // Clears the escape flag so an earlier cancel does not stop this load. Each step then
            // checks AskToESC.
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
                    // On cancel, count and timeIdxEnd shrink to the steps already filled.
                    count = j; timeIdxEnd = timeIdx - 1; break;
                }
                // Without a list of saved times, every step uses TBEGIN.
                valueTime = tsTimes == null ? m_model.Timing.TBEGIN : tsTimes[timeIdx];
                // savewq is computed only while it is null. wsqsaved stays false at index 0, so a
                // null result there is tried again on the next step.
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

                // Withdrawal mode reads layered values at the boundary-condition group's cells.
                // GetValue_Withdrawal reduces them to one value, vWD, which is written for every
                // requested cell.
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
                        // Holds the cell's water depth, or cell.Depth when no depths were read. At
                        // or below HOFF, all three slots become NaN.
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
                    // Takes row 0 of the aggregated heights: the single class, or the
                    // GetClassValues combination. A null result ends the series at the previous
                    // step.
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
