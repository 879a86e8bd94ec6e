/*
 * Turns the per-layer water quality values of each plant class into two derived fields for maps
 * and time series. BiotaHeight adds, over each cell's layers, (value / layerthreshold) times
 * Grid.DZCK for every positive value, and BiotaLayersPenetrated counts the layers with a positive
 * value. Both read a class-by-cell-by-layer array, either from the output file at a stored time
 * index or from the initial conditions at index 0. GetVerticallyAggregatedValues gives one value
 * per class and cell, and the 2D GetClassValues reduces that to one selected class, a mobile total
 * (0) or an attached total (-1). GetTimeSeriesValues repeats this per time step, opening output
 * files it finds closed and closing only those it opened.
 */
using System;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using Enums = EVRALIX.Common.Enums;
using EVRALIX.Data.InputDataModels.WaterQuality;
using EVRALIX.Data.InputDataModels;
using EVRALIX.EFDC.FieldData;
using System.Windows.Forms;

using Newtonsoft.Json.Linq;

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
    // This File includes the following Water Quality Parameters:
    // Biota Height
    // Layers Penetrated 

    // related to API Parameters with numberis 1771
    public class BiotaHeight : WaterQuality
    {
        #region Constructor
        public BiotaHeight(Model model) : base(model, Common.Enums.Parameters.BiotaHeight)
        {
            Name= "Canopy Height";
            Desc ="Canopy Height";
            Abbr="MAC";
            m_editable = true;
            // Meter comes first, and Describe reports the first unit's abbreviation.
            m_units = new Common.UnitConversion.Units[] { new Common.UnitConversion.UnitLengthMeter(), new Common.UnitConversion.UnitLengthFoot() };
            // m_NC is the number of plant classes. It is 0 when the Phyto submodule or its class
            // list is null, and it bounds every class loop below.
            m_NC = m_model.WQModule.SubModules.Phyto == null ? 0 : m_model.WQModule.SubModules.Phyto.Classes == null ? 0 : m_model.WQModule.SubModules.Phyto.Classes.Count;
        }
        #endregion

        /// <summary>
        /// Keeps the base description but takes the name from GetLyrName, with the prefix because
        /// isLegend is false. Units become the first unit's abbreviation, or null when no units
        /// were set.
        /// </summary>
        public override FieldDescription Describe(FieldRequest request)
        {
            var desc = base.Describe(request);
            desc = desc with
            {
                Name = GetLyrName(m_model, request, false, true),
                Units = m_units != null ? m_units[0].Abbr : null,
            };
            return desc;
        }

        #region Get Values - used to compute other related values
        /// <summary>
        /// Returns one canopy-height value per cell. ClassOption &gt; 0 yields a single row for
        /// that class; otherwise every class gets a row and the 2D GetClassValues reduces them to
        /// one. Any exception while reading or indexing is swallowed and gives null, which
        /// GetTimeSeriesValues treats as the end of available data.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellList = null)
        {
            try
            {
                // Depths are indexed by position i in cellList, not by cell number. A null array
                // falls back to each cell's stored Depth.
                float[] tmpd = m_model.Results.GetWaterDepth(time, timeIdx, cellList);
                float[] bel = null;
                if (lyrOpts.LegacyLayerOption() == (int)Enums.ETaskBarLayering.BelVerticalAvg)
                {
                    // Bottom elevation is read only for the BelVerticalAvg layering option.
                    bel = m_model.Results.GetBottomElevation(time, timeIdx, cellList);
                }
                timeIdx = GetTimeIdx(time, timeIdx);
                // The result is indexed values[class][cell position][layer].
                float[][][] values = GetValues(time, timeIdx, cellList);
                // A time with no data gives null rather than a row of NaN.
                if (values == null) return null;
                int c;
                int NAC = cellList == null ? m_model.Grid.LC : cellList.Length;
                float tmp = 0.0f;

                float[][] vAvg = new float[m_NC][];
                // A positive ClassOption is a 1-based class number, so option 3 reads class index
                // 2.
                if (lyrOpts.ClassOption > 0)
                {
                    int kk = lyrOpts.ClassOption - 1;
                    var vclass = m_model.WQModule.SubModules.Phyto.Classes[kk];
                    // Only a class with mobility_flag 0 gets a height here. Selecting any other
                    // class returns null.
                    if (vclass.mobility_flag == 0)
                    {
                        vAvg = new float[1][];
                        vAvg[0] = new float[NAC];
                        for (int i = 0; i < NAC; i++)
                        {
                            c = cellList == null ? i : cellList[i];
                            var cell = m_model.Grid.Cells[c];
                            float d = tmpd != null ? tmpd[i] : cell.Depth;
                            float belv = bel != null ? bel[i] : cell.BELV;
                            tmp = 0.0f;

                            // Layers run from the cell's bottom layer KL-1 to the top layer KC-1.
                            // For example, layer values 2 and 1 with layerthreshold 4 and a DZCK
                            // factor of 0.5 in both layers add 0.25 + 0.125 = 0.375.
                            for (int k = cell.KL - 1; k < m_model.Grid.KC; k++)
                            {
                                // A depth at or below HOFF marks the cell dry. tmp is set to NaN
                                // on every layer and the sum is skipped.
                                if (tmpd != null && tmpd[i] <= m_model.HOFF)
                                {
                                    tmp = float.NaN;
                                }
                                else
                                {
                                    tmp += values[kk][i][k] > 0 ? (values[kk][i][k] / vclass.layerthreshold) * m_model.Grid.DZCK(c, k, d) : 0;
                                }
                                // This is written after every layer, so the last write holds the
                                // full sum. A sum of 0 (no positive layer) and a dry cell both end
                                // as NaN.
                                vAvg[0][i] = tmp > 0 ? tmp : float.NaN; // all class is 0th depending on class selection,
                            }
                        }
                        // The result has a single row, so callers read row 0.
                        return vAvg;
                    }
                    return null;
                }

                // else compute all and class values if ClassOption else-wise
                vAvg = new float[m_NC][];
                // Rows are allocated for every class, but only classes with mobility_flag 0 are
                // filled; rows of the other classes stay at zero.
                for (int cc = 0; cc < m_NC; cc++)
                {
                    vAvg[cc] = new float[NAC];
                    var vclass = m_model.WQModule.SubModules.Phyto.Classes[cc];
                    if (vclass.mobility_flag == 0)
                    {
                        for (int i = 0; i < NAC; i++)
                        {
                            c = cellList == null ? i : cellList[i];
                            var cell = m_model.Grid.Cells[c];
                            float d = tmpd != null ? tmpd[i] : cell.Depth;
                            float belv = bel != null ? bel[i] : cell.BELV;
                            tmp = 0.0f;

                            for (int k = cell.KL - 1; k < m_model.Grid.KC; k++)
                            {
                                if (tmpd != null && tmpd[i] <= m_model.HOFF)
                                {
                                    tmp = float.NaN;
                                }
                                else
                                {
                                    // Same per-layer formula as the single-class branch, applied
                                    // to class cc.
                                    tmp += values[cc][i][k] > 0 ? (values[cc][i][k] / vclass.layerthreshold) * m_model.Grid.DZCK(c, k, d) : 0;
                                }
                                vAvg[cc][i] = tmp > 0 ? tmp : float.NaN; //  each class fills its own row; the total is formed below.
                            }
                        }
                    }
                }
                // ClassOption is 0 or below here. 0 asks for the mobile total, -1 for the attached
                // total, and anything below -1 gives null.
                return GetClassValues(vAvg,lyrOpts.ClassOption, cellList);
            }
            catch (Exception)
            {
                return null; 
            }
        }
        #endregion

        #region Public Static Methods
        /// <summary>
        /// ClassOption -1 gives the prefix plus "Total Attached". Any other option names class
        /// ClassOption-1, or class 0 when the option is 0 or negative, so options 0 and -2 both
        /// name the first class. An index past the class count gives an empty string. isLegend
        /// drops the prefix.
        /// </summary>
        public static string GetLyrName(Model model, FieldRequest lyrOpts, bool isLegend = false, bool uselyr = false)
        {
            string lyrName = "";
            string canopyname = isLegend ? "" : "Vegetation Height: ";
            int cidx = lyrOpts.ClassOption > 0 ? lyrOpts.ClassOption - 1 : 0;

            if (lyrOpts.ClassOption == -1)
            {
                lyrName = canopyname + "Total Attached";
            }
            else if (cidx < model.WQModule.SubModules.Phyto.Classes.Count )
            {
                lyrName = canopyname;
                lyrName += model.WQModule.SubModules.Phyto.Classes[cidx].Name;
            }

            return lyrName;
        }
        #endregion

        #region Abstract Method Implementation
        public override float[][][] GetValues(double time, int timeIdx, int[] cellList = null)
        {
            return GetValuesOutput(time, timeIdx, cellList);
        }
        /// <summary>
        /// Reads the raw values[class][cell][layer] array for one time. The index is first resolved
        /// with GetTimeIdx; a positive index then reads CellWQV from the output file, and index 0
        /// takes the initial conditions from GetWQIC.
        /// </summary>
        public float[][][] GetValuesOutput(double time, int timeIdx, int[] cellList = null)
        {
            int NAC = cellList == null ? m_model.Grid.LC : cellList.Length;
            var wqModule = m_model.WQModule;
            float[][][] values = null;
            float[][][] result = null;

            timeIdx = GetTimeIdx(time, timeIdx);
            // savewq is set on every call, passing 1 to IndexWQSaved for a stored step and 0 for
            // the initial state, before the data are read.
            savewq = IndexWQSaved(timeIdx != 0 ? 1 : 0);

            if (timeIdx > 0)
            {
                result = m_out.ReadData(Common.Enums.Parameters.CellWQV, timeIdx, cellList);
            }
            else
            {
                result = GetWQIC(Common.Enums.Parameters.CellWQV, cellList);
            }
            return result;
        } // GetValues()
        public override float[][][] GetCellValues(double time, int timeIdx, int[] cellList = null)
        {
            return GetCellValuesOutput(time, timeIdx, cellList);
        }
        /// <summary>
        /// Same source as GetValuesOutput, but timeIdx is used exactly as passed, with no
        /// GetTimeIdx lookup.
        /// </summary>
        public float[][][] GetCellValuesOutput(double time, int timeIdx, int[] cellList = null)
        {
            int NAC = cellList == null ? m_model.Grid.LC : cellList.Length;
            var wqModule = m_model.WQModule;
            float[][][] values = null;
            float[][][][] retvalues = new float[] [][][]{ null, null, values,null }; // for biota height is 3rd;

            savewq = IndexWQSaved(timeIdx != 0 ? 1 : 0);
            if (timeIdx > 0)
            {
                values = m_out.ReadData(Common.Enums.Parameters.CellWQV, timeIdx, cellList);
            }
            else
            {
                values = GetWQIC(Common.Enums.Parameters.CellWQV, cellList);
            }
            return values;
        } // GetCellValues()

        /// <summary>
        /// Returns per-layer heights for one time. Every positive layer value of every class is
        /// replaced in place with (value / layerthreshold) times DZCK, and non-positive values with
        /// 0, regardless of mobility_flag or depth. The classes are then reduced according to
        /// ClassOption.
        /// </summary>
        public override float[][] GetLayeredValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellList = null)
        {
            int NAC = cellList == null ? m_model.Grid.LC : cellList.Length;
            float tmp = 0.0f;
            float[][][] values=null;
            if(cellList != null)
            { 
                // A cell list is read through GetCellValues, which skips the time-index lookup.
                // The whole grid goes through GetValues.
                values = GetCellValues(time, timeIdx, cellList);
            }   else
            {
                values = GetValues(time, timeIdx, cellList);
            }
            if (values == null) return null;

            float[] tmpd = m_model.Results.GetWaterDepth(time, timeIdx, cellList);
            float[] bel = null;
            if (lyrOpts.LegacyLayerOption() == (int)Enums.ETaskBarLayering.BelVerticalAvg)
            {
                bel = m_model.Results.GetBottomElevation(time, timeIdx, cellList);
            }

            int c;

            for (int cc = 0; cc < m_NC; cc++)
            {
                var vclass = m_model.WQModule.SubModules.Phyto.Classes[cc];
                for (int i = 0; i < NAC; i++)
                {
                    c = cellList == null ? i : cellList[i];
                    var cell = m_model.Grid.Cells[c];
                    float d = tmpd != null ? tmpd[i] : cell.Depth;
                    float belv = bel != null ? bel[i] : cell.BELV;

                    for (int k = cell.KL - 1; k < m_model.Grid.KC; k++)
                    {
                        // Layers below KL-1 are left as read. The array returned by GetValues or
                        // GetCellValues is overwritten here.
                        values[cc][i][k] = values[cc][i][k] > 0 ? (values[cc][i][k] / vclass.layerthreshold) * m_model.Grid.DZCK(c, k, d) : 0;
                    }
                }
            }
            // A single-class model returns that class's layers and ignores ClassOption.
            if (m_NC == 1)
            {
                return values[0];
            }
            else if (values == null || lyrOpts.ClassOption < -1 || lyrOpts.ClassOption > m_NC)
            {
                return null;
            }
            // The 3D overload returns [1][cell][layer], so [0] yields values per cell and layer.
            return GetClassValues(values, lyrOpts.ClassOption, cellList)[0];
        }

        /// <summary>
        /// Reduces rows values[class][cell] to one row. clsOpt &gt; 0 returns class clsOpt-1, 0
        /// sums classes with mobility_flag 1, and -1 sums classes with mobility_flag 0. Options
        /// below -1 or above the row count give null.
        /// </summary>
        public override float[][] GetClassValues(float[][] values, int clsOpt, int[] cellList = null)
        {
            if (values == null || (clsOpt < -1 || clsOpt > values.Length))
            {
                return null;
            }

            int c;
            int NAC = cellList == null ? m_model.Grid.LC : cellList.Length;
            int NC = values.Length;
            // Resize to include temporarily phyto values
            float[][] rvalues = ArrayResize.New<float>(1, NAC);

            if (clsOpt > 0)
            {
                // The selected class row itself is placed in the result, so a later change to the
                // result row also changes values.
                rvalues[0] = values[clsOpt - 1];
            }
            else if (clsOpt == 0)
            {
                // Mobile total: a NaN in any mobile class makes the total NaN, and later additions
                // keep it NaN. For example, 1, NaN, 2 gives NaN.
                for (int i = 0; i < NAC; i++)
                {
                    rvalues[0][i] = 0.0f;

                    // compute total mobile macroalgae
                    int np = 0;
                    for (int j = 0; j < m_NC; j++)
                    {
                        if (m_model.WQModule.SubModules.Phyto != null && m_model.WQModule.SubModules.Phyto.Classes != null)
                        {
                            // A class is included only when it exists in both values and the Phyto
                            // class list, so a values array shorter than m_NC is tolerated.
                            if (values != null && j < values.Length && j < m_model.WQModule.SubModules.Phyto.Classes.Count && m_model.WQModule.SubModules.Phyto.Classes[j].mobility_flag==1 )
                            {
                                if (!float.IsNaN(values[j][i]))
                                { 
                                    rvalues[0][i] += values[j][i];
                                    np++;
                                }
                                else
                                { // if any plant class returns value NaN, the total is NaN
                                    rvalues[0][i]=float.NaN;
                                }
                            }
                        }
                    }
                }
            }
            else if (clsOpt == -1)
            { // compute total ImmobileMacroalgae only

                // Attached total: the first real value replaces an earlier NaN, because np == 0
                // restarts the sum at 0, and later NaN classes are skipped. For example, NaN, 3,
                // NaN gives 3; all NaN gives NaN; and no class with mobility_flag 0 leaves 0.
                for (int i = 0; i < NAC; i++)
                {
                    rvalues[0][i] = 0.0f;

                    int np = 0;

                    for (int j = 0; j < m_NC; j++)
                    {
                        if (m_model.WQModule.SubModules.Phyto != null && m_model.WQModule.SubModules.Phyto.Classes != null)
                        {
                            if (values != null && j < values.Length && j < m_model.WQModule.SubModules.Phyto.Classes.Count &&
                                m_model.WQModule.SubModules.Phyto.Classes[j].mobility_flag == 0 
                                )
                            {
                                if (!float.IsNaN(values[j][i]))
                                {
                                    rvalues[0][i] = (np == 0 ? 0 : rvalues[0][i]) + values[j][i];
                                    np++;
                                }
                                else
                                { // a NaN class leaves the total NaN only while no class has a value
                                    if (np == 0) rvalues[0][i] = float.NaN;
                                }
                            }
                        }
                    }
                }
            }
            return rvalues;
        }

        /// <summary>
        /// Per-layer variant that returns [1][cell][layer] over layers KL-1 to m_NK-1 of each cell.
        /// clsOpt from 1 to values.Length copies that class. 0 and -1 sum the mobile and the
        /// attached classes, skipping NaN. Any other option from -2 to m_NC leaves zeros, and
        /// options outside that range give null.
        /// </summary>
        public override float[][][] GetClassValues(float[][][] values, int clsOpt, int[] cellList = null)
        {
            if (values == null || clsOpt < -2 || clsOpt > m_NC)
            {
                return null;
            }
            m_clsOpt = clsOpt;

            int NAC = cellList == null ? m_model.Grid.LC : cellList.Length;
            // Resize to include temporarily phyto values
            float[][][] rvalues = ArrayResize.New<float>(1, NAC, m_NK);

            Cell cell = null;
            int ii= 0;
            for (int i = 0; i < NAC; i++)
            {
                ii = cellList == null ? i : cellList[i];
                cell = m_model.Grid.Cells[ii];
                for (int k=cell.KL -1; k < m_NK; k++) { 
                
                    // Each layer starts at 0, so a layer whose summed classes are all NaN yields 0
                    // rather than NaN, unlike the 2D overload.
                    rvalues[0][i][k] = 0.0f;
                    if (clsOpt > 0 && clsOpt <= values.Length)
                    {
                        rvalues[0][i][k] = values[clsOpt - 1][i][k];
                    }
                    else if (clsOpt == 0)
                    {
                        // compute mobile macroalgae
                        int np = 0;
                        for (int j = 0; j < m_NC; j++)
                        {
                            if (m_model.WQModule.SubModules.Phyto != null && m_model.WQModule.SubModules.Phyto.Classes != null &&
                                values != null && j < values.Length && j < m_model.WQModule.SubModules.Phyto.Classes.Count &&
                                m_model.WQModule.SubModules.Phyto.Classes[j].mobility_flag == 1 &&
                                !float.IsNaN(values[j][i][k]))
                            {
                                rvalues[0][i][k] += values[j][i][k];
                                np++;
                            }
                        }
                    }
                    else if (clsOpt == -1)
                    { // compute total ImmobileMacroalgae only
                        int np = 0;
                        for (int j = 0; j < m_NC; j++)
                        {
                            if (m_model.WQModule.SubModules.Phyto != null && m_model.WQModule.SubModules.Phyto.Classes != null &&
                                values != null && j < values.Length && j < m_model.WQModule.SubModules.Phyto.Classes.Count &&
                                m_model.WQModule.SubModules.Phyto.Classes[j].mobility_flag == 0 && !float.IsNaN(values[j][i][k])
                                )
                            {
                                rvalues[0][i][k] += values[j][i][k];
                                np++;
                            }
                        }
                    }
                }
            }
            return rvalues;
        }

        /// <summary>
        /// Builds result[cell position][step][3] for steps timeIdxBegin to timeIdxEnd at the cells
        /// in cellList; cellList is dereferenced, so null throws. timeIdxEnd is clamped to the last
        /// stored time and cut back after a cancel or missing data. For example, begin 3, end 10
        /// and 8 stored times give end 7 and 5 steps, and a stop at the third step leaves end 4.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, FieldRequest lyrOpts, int[] cellList)
        {
            float[][][] result = null;

            double[] time = m_model.GetTimes(this.ID);
            // With no stored times the requested end index is kept.
            timeIdxEnd = time != null ? Math.Min(timeIdxEnd, time.Length - 1) : timeIdxEnd;

            int NT = (timeIdxEnd - timeIdxBegin) + 1;
            int NAS = cellList.Length;
            int c;
            float[][][] values = new float[1][][];
            float[] tmpd = null;
            float[] bel = null;
            float tmp = 0.0f;

            // savewq is filled here only when no earlier read has set it.
            if (savewq == null)
                savewq = IndexWQSaved(timeIdxBegin > 0 ? 1 : 0);

            // Every cell and step gets three slots. Slot 0 holds the value; the other slots are
            // written only with NaN for dry cells in the withdrawal branch.
            ArrayResize.Resize3D(ref result, NAS, NT, 3);
            // The flags remember whether each file was already open, so the end of the method
            // closes only the files this call opened.
            bool ismOut = m_out != null ? m_out.IsOpened : false;
            if (m_out != null && !ismOut)
                m_out.Open();
            OutputWS ows = m_model.Results.OutputWS;
            bool isowsOut = ows != null ? ows.IsOpened : false;
            if (ows != null && !isowsOut)
                ows.Open();
            // Clears any earlier escape request and resets the progress counter to NT steps before
            // the loop.
            Utilities.isEscape = false;
            IODiagnostic.Instance.Reset(NT);

            timeIdxEnd = time != null ? timeIdxEnd >= time.Length ? time.Length - 1 : timeIdxEnd : timeIdxEnd;
            double cTime = 0.0;
            // The end time shown in the progress display comes from the clamped last index, or
            // from the run control end time when no times are stored.
            double eTime = time != null ? time[timeIdxEnd] : m_model.JsonInputData.RunControl.Timing.EndTime;
            for (int i = 0; i < NT; i++)
            {
                int j = timeIdxBegin + i;

                // A user escape stops loading. NT and timeIdxEnd are cut back to the steps already
                // filled.
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    NT = i;
                    timeIdxEnd = j - 1;
                    break; // Break out of 'for'
                }

                // Without stored times, every step uses the run start time.
                cTime = time != null ? time[j] : m_model.JsonInputData.RunControl.Timing.StartTime;
                tmpd = m_model.Results.GetWaterDepth(cTime, j, cellList);
                if (lyrOpts.LegacyLayerOption() == (int)Enums.ETaskBarLayering.BelVerticalAvg)
                {
                    bel = m_model.Results.GetBottomElevation(cTime, j, cellList);
                }

                // WithDrawalElev gives every requested cell the same value, computed by
                // GetValue_Withdrawal from the layered values of BCGroup's boundary-condition
                // cells.
                if (lyrOpts.LegacyLayerOption() == (int)Enums.ETaskBarLayering.WithDrawalElev)
                {
                    int[] cells = BCGroup.GetBCCells(m_model);
                    var vvalues = GetLayeredValues(cTime, j, lyrOpts, cells);
                    float vavg = GetValue_Withdrawal(m_model, cTime, BCGroup, j, vvalues);
                    // A null layered result ends the series at the previous step, as a cancel
                    // does.
                    if (vvalues == null)
                    {
                        NT = i;
                        timeIdxEnd = j - 1;
                        break;
                    }

                    for (int k = 0; k < NAS; k++)
                    {
                        c = cellList == null ? k : cellList[k];
                        var cell = m_model.Grid.Cells[c];
                        float d = tmpd != null ? tmpd[k] : cell.Depth;

                        result[k][i][0] = vavg;

                        for (int ii = 0; ii < result[k][i].Length; ii++)
                        {
                            // Dry cells get NaN in all three slots, overwriting the value just
                            // written.
                            if (d <= m_model.HOFF)
                            {
                                result[k][i][ii] = float.NaN;
                            }
                        }
                    }
                }
                else
                {
                    // Other options take the vertically aggregated row. A null, including one from
                    // an exception inside that call, ends the series at the previous step.
                    values[0] = GetVerticallyAggregatedValues(cTime, j, lyrOpts, cellList);

                    if (values[0] == null)
                    {
                        NT = i;
                        timeIdxEnd = j - 1;
                        break; // Break out of 'for'
                    }

                    for (int k = 0; k < NAS; k++)
                    {
                        // Row 0 is the only row returned and is indexed by position in cellList.
                        result[k][i][0] = values[0][0][k];
                    }
                }
                IODiagnostic.Instance.UpdateProgress(NT, i, cTime, eTime);
            }
            // Only files opened by this call are closed.
            if (m_out != null && !ismOut)
                m_out.Close();
            if (ows != null && !isowsOut)
                ows.Close();
            return result;
        }
        #endregion
    } // BiotaHeight() Class
    // related to API Parameters with numberis 1772
    public class BiotaLayersPenetrated : WaterQuality
    {
        #region Constructor
        /// <summary>
        /// Same setup as BiotaHeight, but the field is a layer count, so both units are
        /// dimensionless.
        /// </summary>
        public BiotaLayersPenetrated(Model model) : base(model, Common.Enums.Parameters.BiotaLayersPenetrated)
        {
            Name = "Canopy layers penetrated";
            Desc ="Canopy layers penetrated";
            Abbr="MAC";
            m_editable = true;
            m_units = new Common.UnitConversion.Units[] { new Common.UnitConversion.UnitDimensionless() ,new Common.UnitConversion.UnitDimensionless() }; 
            // m_NC counts plant classes, with 0 when the Phyto submodule or its class list is
            // null.
            m_NC = m_model.WQModule.SubModules.Phyto == null ? 0 : m_model.WQModule.SubModules.Phyto.Classes == null ? 0 : m_model.WQModule.SubModules.Phyto.Classes.Count;
        }
        #endregion

        /// <summary>
        /// Label and units follow BiotaHeight.Describe, using this class's GetLyrName.
        /// </summary>
        public override FieldDescription Describe(FieldRequest request)
        {
            var desc = base.Describe(request);
            desc = desc with
            {
                Name = GetLyrName(m_model, request, false, true),
                Units = m_units != null ? m_units[0].Abbr : null,
            };
            return desc;
        }

        #region Get Values - used to compute other related values
        /// <summary>
        /// Returns, per cell, the number of layers where the selected class, or each class with
        /// mobility_flag 0, has a positive value. A cell with no positive layer and a dry cell both
        /// give NaN. Exceptions give null, which GetTimeSeriesValues treats as the end of data.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellList = null)
        {
            try
            {
                float[] tmpd = m_model.Results.GetWaterDepth(time, timeIdx, cellList);
                float[] bel = null;
                if (lyrOpts.LegacyLayerOption() == (int)Enums.ETaskBarLayering.BelVerticalAvg)
                {
                    bel = m_model.Results.GetBottomElevation(time, timeIdx, cellList);
                }
                timeIdx = GetTimeIdx(time, timeIdx);
                float[][][] values = GetValues(time, timeIdx, cellList);
                if (values == null) return null;
                int c;
                int NAC = cellList == null ? m_model.Grid.LC : cellList.Length;
                float tmp = 0.0f;

                float[][] vAvg = new float[m_NC][];
                // A positive ClassOption is 1-based. A selected class whose mobility_flag is not 0
                // gives null.
                if (lyrOpts.ClassOption > 0)
                {
                    int kk = lyrOpts.ClassOption - 1;
                    var vclass = m_model.WQModule.SubModules.Phyto.Classes[kk];
                    if (vclass.mobility_flag == 0)
                    {
                        vAvg = new float[1][];
                        vAvg[0] = new float[NAC];
                        for (int i = 0; i < NAC; i++)
                        {
                            c = cellList == null ? i : cellList[i];
                            var cell = m_model.Grid.Cells[c];
                            float d = tmpd != null ? tmpd[i] : cell.Depth;
                            float belv = bel != null ? bel[i] : cell.BELV;
                            tmp = 0.0f;

                            // Counts layers KL-1 to KC-1 with a positive value. For example, layer
                            // values 0.5, 0, 2, 0 count 2.
                            for (int k = cell.KL - 1; k < m_model.Grid.KC; k++)
                            {
                                if (tmpd != null && tmpd[i] <= m_model.HOFF)
                                {
                                    tmp = float.NaN;
                                }
                                else
                                {
                                    tmp += values[kk][i][k] > 0 ? 1:0;
                                }
                                // At the top layer a count of 0 becomes NaN, so a cell without
                                // plants shows no value. A dry cell is already NaN.
                                if (tmp <= 0 && k == m_model.Grid.KC - 1)
                                {
                                    tmp = float.NaN;
                                }
                            }
                            // Unlike BiotaHeight, the value is written once, after the layer loop.
                            vAvg[0][i] = tmp;
                        }
                        return vAvg;
                    }
                    return null;
                }

                // else compute all and class values if ClassOption else-wise
                vAvg = new float[m_NC][];
                // Only classes with mobility_flag 0 are counted; rows of the other classes stay
                // zero.
                for (int cc = 0; cc < m_NC; cc++)
                {
                    vAvg[cc] = new float[NAC];
                    var vclass = m_model.WQModule.SubModules.Phyto.Classes[cc];
                    if (vclass.mobility_flag == 0)
                    {
                        for (int i = 0; i < NAC; i++)
                        {
                            c = cellList == null ? i : cellList[i];
                            var cell = m_model.Grid.Cells[c];
                            float d = tmpd != null ? tmpd[i] : cell.Depth;
                            float belv = bel != null ? bel[i] : cell.BELV;
                            tmp = 0.0f;

                            for (int k = cell.KL - 1; k < m_model.Grid.KC; k++)
                            {
                                if (tmpd != null && tmpd[i] <= m_model.HOFF)
                                {
                                    tmp = float.NaN;
                                }
                                else
                                {
                                    tmp += values[cc][i][k] > 0 ? 1 : 0;
                                }
                                if (tmp <= 0 && k == m_model.Grid.KC - 1)
                                {
                                    tmp = float.NaN;
                                }
                            }
                            vAvg[cc][i] = tmp;
                        }
                    }
                }
                // ClassOption is 0 or below here and is reduced by the 2D GetClassValues. Any
                // option below -1 gives null.
                return GetClassValues(vAvg, lyrOpts.ClassOption, cellList);
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion

        #region Public Static Methods
        /// <summary>
        /// Same label rules as BiotaHeight.GetLyrName, with a layers-penetrated prefix.
        /// </summary>
        public static string GetLyrName(Model model, FieldRequest lyrOpts, bool isLegend = false, bool uselyr = false)
        {
            string lyrName = "";
            string canopyname = isLegend ? "" : "Vegetation layers penetrated: ";
            int cidx = lyrOpts.ClassOption > 0 ? lyrOpts.ClassOption - 1 : 0;

            if (lyrOpts.ClassOption == -1)
            {
                lyrName = canopyname + "Total Attached";
            }
            else if (cidx < model.WQModule.SubModules.Phyto.Classes.Count)
            {
                lyrName = canopyname;
                lyrName += model.WQModule.SubModules.Phyto.Classes[cidx].Name;
            }

            return lyrName;
        }
        #endregion

        #region Abstract Method Implementation
        public override float[][][] GetValues(double time, int timeIdx, int[] cellList = null)
        {
            return GetValuesOutput(time, timeIdx, cellList);
        }
        /// <summary>
        /// Reads values[class][cell][layer] as BiotaHeight.GetValuesOutput does: the output file
        /// for a positive resolved index, the initial conditions for index 0.
        /// </summary>
        public float[][][] GetValuesOutput(double time, int timeIdx, int[] cellList = null)
        {
            int NAC = cellList == null ? m_model.Grid.LC : cellList.Length;
            var wqModule = m_model.WQModule;
            float[][][] values = null;
            float[][][] result = null;

            timeIdx = GetTimeIdx(time, timeIdx);
            savewq = IndexWQSaved(timeIdx != 0 ? 1 : 0);

            if (timeIdx > 0)
            {
                result = m_out.ReadData(Common.Enums.Parameters.CellWQV, timeIdx, cellList);
            }
            else
            {
                result = GetWQIC(Common.Enums.Parameters.CellWQV, cellList);
            }
            return result;
        } // GetValues()
        public override float[][][] GetCellValues(double time, int timeIdx, int[] cellList = null)
        {
            return GetCellValuesOutput(time, timeIdx, cellList);
        }
        /// <summary>
        /// Uses timeIdx as passed, without GetTimeIdx.
        /// </summary>
        public float[][][] GetCellValuesOutput(double time, int timeIdx, int[] cellList = null)
        {
            int NAC = cellList == null ? m_model.Grid.LC : cellList.Length;
            var wqModule = m_model.WQModule;
            float[][][] values = null;
            float[][][][] retvalues = new float[][][][] { null, null, values, null }; // for biota height is 3rd;

            savewq = IndexWQSaved(timeIdx != 0 ? 1 : 0);
            if (timeIdx > 0)
            {
                values = m_out.ReadData(Common.Enums.Parameters.CellWQV, timeIdx, cellList);
            }
            else
            {
                values = GetWQIC(Common.Enums.Parameters.CellWQV, cellList);
            }
            return values;
        } // GetCellValues()

        /// <summary>
        /// Per-layer flags for one time. In classes with mobility_flag 0, each layer becomes 1 when
        /// positive and 0 otherwise, and every layer of a dry cell becomes NaN. Layers of other
        /// classes keep the raw values read. Class selection then follows
        /// BiotaHeight.GetLayeredValues.
        /// </summary>
        public override float[][] GetLayeredValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellList = null)
        {
            int NAC = cellList == null ? m_model.Grid.LC : cellList.Length;
            float tmp = 0.0f;
            float[][][] values = null;
            if (cellList != null)
            {
                values = GetCellValues(time, timeIdx, cellList);
            }
            else
            {
                values = GetValues(time, timeIdx, cellList);
            }
            if (values == null) return null;

            float[] tmpd = m_model.Results.GetWaterDepth(time, timeIdx, cellList);
            float[] bel = null;
            if (lyrOpts.LegacyLayerOption() == (int)Enums.ETaskBarLayering.BelVerticalAvg)
            {
                bel = m_model.Results.GetBottomElevation(time, timeIdx, cellList);
            }

            int c;

            for (int cc = 0; cc < m_NC; cc++)
            {
                var vclass = m_model.WQModule.SubModules.Phyto.Classes[cc];
                if (vclass.mobility_flag == 0)
                {
                    for (int i = 0; i < NAC; i++)
                    {
                        c = cellList == null ? i : cellList[i];
                        var cell = m_model.Grid.Cells[c];
                        float d = tmpd != null ? tmpd[i] : cell.Depth;
                        float belv = bel != null ? bel[i] : cell.BELV;

                        for (int k = cell.KL - 1; k < m_model.Grid.KC; k++)
                        {
                            // Dry cells are marked NaN per layer here, whereas
                            // BiotaHeight.GetLayeredValues does not check depth.
                            if (tmpd != null && tmpd[i] <= m_model.HOFF)
                            {
                                values[cc][i][k] = float.NaN;
                            }
                            else
                            {
                                values[cc][i][k] = values[cc][i][k] > 0 ? 1 : 0;
                            }
                       }
                    }
                }
            }
            // With one class, ClassOption is ignored.
            if (m_NC == 1)
            {
                return values[0];
            }
            else if (values == null || lyrOpts.ClassOption < -1 || lyrOpts.ClassOption > m_NC)
            {
                return null;
            }
            return GetClassValues(values, lyrOpts.ClassOption, cellList)[0];
        }

        /// <summary>
        /// Same reduction as BiotaHeight's 2D GetClassValues. A NaN in any mobile class makes the
        /// mobile total NaN, while the attached total skips NaN once a class has a count; for
        /// example, attached counts NaN, 2 give 2.
        /// </summary>
        public override float[][] GetClassValues(float[][] values, int clsOpt, int[] cellList = null)
        {
            if (values == null || (clsOpt < -1 || clsOpt > values.Length))
            {
                return null;
            }

            int c;
            int NAC = cellList == null ? m_model.Grid.LC : cellList.Length;
            int NC = values.Length;
            // Resize to include temporarily phyto values
            float[][] rvalues = ArrayResize.New<float>(1, NAC);

            if (clsOpt > 0)
            {
                rvalues[0] = values[clsOpt - 1];
            }
            else if (clsOpt == 0)
            {
                for (int i = 0; i < NAC; i++)
                {
                    rvalues[0][i] = 0.0f;

                    // compute total mobile macroalgae
                    int np = 0;
                    for (int j = 0; j < m_NC; j++)
                    {
                        if (m_model.WQModule.SubModules.Phyto != null && m_model.WQModule.SubModules.Phyto.Classes != null)
                        {
                            if (values != null && j < values.Length && j < m_model.WQModule.SubModules.Phyto.Classes.Count && m_model.WQModule.SubModules.Phyto.Classes[j].mobility_flag == 1)
                            {
                                if (!float.IsNaN(values[j][i]))
                                {
                                    rvalues[0][i] += values[j][i];
                                    np++;
                                }
                                else
                                { // if any plant class returns value NaN, the total is NaN
                                    rvalues[0][i] = float.NaN;
                                }
                            }
                        }
                    }
                }
            }
            else if (clsOpt == -1)
            { // compute total ImmobileMacroalgae only

                for (int i = 0; i < NAC; i++)
                {
                    rvalues[0][i] = 0.0f;

                    int np = 0;

                    for (int j = 0; j < m_NC; j++)
                    {
                        if (m_model.WQModule.SubModules.Phyto != null && m_model.WQModule.SubModules.Phyto.Classes != null)
                        {
                            if (values != null && j < values.Length && j < m_model.WQModule.SubModules.Phyto.Classes.Count &&
                                m_model.WQModule.SubModules.Phyto.Classes[j].mobility_flag == 0
                                )
                            {
                                if (!float.IsNaN(values[j][i]))
                                {
                                    rvalues[0][i] = (np == 0 ? 0 : rvalues[0][i]) + values[j][i];
                                    np++;
                                }
                                else
                                { // a NaN class leaves the total NaN only while no class has a value
                                    if (np == 0) rvalues[0][i] = float.NaN;
                                }
                            }
                        }
                    }
                }
            }
            return rvalues;
        }

        /// <summary>
        /// Same per-layer reduction as BiotaHeight's 3D overload, summing the 1/0 flags. NaN layers
        /// are skipped, so a layer that is NaN in every summed class totals 0.
        /// </summary>
        public override float[][][] GetClassValues(float[][][] values, int clsOpt, int[] cellList = null)
        {
            if (values == null || clsOpt < -2 || clsOpt > m_NC)
            {
                return null;
            }
            m_clsOpt = clsOpt;

            int NAC = cellList == null ? m_model.Grid.LC : cellList.Length;
            // Resize to include temporarily phyto values
            float[][][] rvalues = ArrayResize.New<float>(1, NAC, m_NK);

            Cell cell = null;
            int ii = 0;
            for (int i = 0; i < NAC; i++)
            {
                ii = cellList == null ? i : cellList[i];
                cell = m_model.Grid.Cells[ii];
                for (int k = cell.KL - 1; k < m_NK; k++)
                {
                    rvalues[0][i][k] = 0.0f;
                    if (clsOpt > 0 && clsOpt <= values.Length)
                    {
                        rvalues[0][i][k] = values[clsOpt - 1][i][k];
                    }
                    else if (clsOpt == 0)
                    {
                        // compute mobile macroalgae
                        int np = 0;
                        for (int j = 0; j < m_NC; j++)
                        {
                            if (m_model.WQModule.SubModules.Phyto != null && m_model.WQModule.SubModules.Phyto.Classes != null &&
                                values != null && j < values.Length && j < m_model.WQModule.SubModules.Phyto.Classes.Count &&
                                m_model.WQModule.SubModules.Phyto.Classes[j].mobility_flag == 1 &&
                                !float.IsNaN(values[j][i][k]))
                            {
                                rvalues[0][i][k] += values[j][i][k];
                                np++;
                            }
                        }
                    }
                    else if (clsOpt == -1)
                    { // compute total ImmobileMacroalgae only
                        int np = 0;
                        for (int j = 0; j < m_NC; j++)
                        {
                            if (m_model.WQModule.SubModules.Phyto != null && m_model.WQModule.SubModules.Phyto.Classes != null &&
                                values != null && j < values.Length && j < m_model.WQModule.SubModules.Phyto.Classes.Count &&
                                m_model.WQModule.SubModules.Phyto.Classes[j].mobility_flag == 0 && !float.IsNaN(values[j][i][k])
                                )
                            {
                                rvalues[0][i][k] += values[j][i][k];
                                np++;
                            }
                        }
                    }
                }
            }
            return rvalues;
        }
        /// <summary>
        /// Same stepping, file handling and truncation of timeIdxEnd as
        /// BiotaHeight.GetTimeSeriesValues, with layer counts stored in slot 0.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, FieldRequest lyrOpts, int[] cellList)
        {
            float[][][] result = null;

            double[] time = m_model.GetTimes(this.ID);
            timeIdxEnd = time != null ? Math.Min(timeIdxEnd, time.Length - 1) : timeIdxEnd;

            int NT = (timeIdxEnd - timeIdxBegin) + 1;
            int NAS = cellList.Length;
            int c;
            float[][][] values = new float[1][][];
            float[] tmpd = null;
            float[] bel = null;
            float tmp = 0.0f;

            if (savewq == null)
                savewq = IndexWQSaved(timeIdxBegin > 0 ? 1 : 0);

            ArrayResize.Resize3D(ref result, NAS, NT, 3);
            bool ismOut = m_out != null ? m_out.IsOpened : false;
            if (m_out != null && !ismOut)
                m_out.Open();
            OutputWS ows = m_model.Results.OutputWS;
            bool isowsOut = ows != null ? ows.IsOpened : false;
            if (ows != null && !isowsOut)
                ows.Open();
            Utilities.isEscape = false;
            IODiagnostic.Instance.Reset(NT);

            timeIdxEnd = time != null ? timeIdxEnd >= time.Length ? time.Length - 1 : timeIdxEnd : timeIdxEnd;
            double cTime = 0.0;
            double eTime = time != null ? time[timeIdxEnd] : m_model.JsonInputData.RunControl.Timing.EndTime;
            for (int i = 0; i < NT; i++)
            {
                int j = timeIdxBegin + i;

                // An escape truncates NT and timeIdxEnd to the steps already loaded.
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    NT = i;
                    timeIdxEnd = j - 1;
                    break; // Break out of 'for'
                }

                cTime = time != null ? time[j] : m_model.JsonInputData.RunControl.Timing.StartTime;
                tmpd = m_model.Results.GetWaterDepth(cTime, j, cellList);
                if (lyrOpts.LegacyLayerOption() == (int)Enums.ETaskBarLayering.BelVerticalAvg)
                {
                    bel = m_model.Results.GetBottomElevation(cTime, j, cellList);
                }

                if (lyrOpts.LegacyLayerOption() == (int)Enums.ETaskBarLayering.WithDrawalElev)
                {
                    int[] cells = BCGroup.GetBCCells(m_model);
                    var vvalues = GetLayeredValues(cTime, j, lyrOpts, cells);
                    float vavg = GetValue_Withdrawal(m_model, cTime, BCGroup, j, vvalues);
                    // A null layered result ends the series at the previous step.
                    if (vvalues == null)
                    {
                        NT = i;
                        timeIdxEnd = j - 1;
                        break;
                    }

                    for (int k = 0; k < NAS; k++)
                    {
                        c = cellList == null ? k : cellList[k];
                        var cell = m_model.Grid.Cells[c];
                        float d = tmpd != null ? tmpd[k] : cell.Depth;

                        result[k][i][0] = vavg;

                        for (int ii = 0; ii < result[k][i].Length; ii++)
                        {
                            // Dry cells get NaN in all three slots.
                            if (d <= m_model.HOFF)
                            {
                                result[k][i][ii] = float.NaN;
                            }
                        }
                    }
                }
                else
                {
                    // A null aggregated row, including one from a swallowed exception, ends the
                    // series at the previous step.
                    values[0] = GetVerticallyAggregatedValues(cTime, j, lyrOpts, cellList);

                    if (values[0] == null)
                    {
                        NT = i;
                        timeIdxEnd = j - 1;
                        break; // Break out of 'for'
                    }

                    for (int k = 0; k < NAS; k++)
                    {
                        result[k][i][0] = values[0][0][k];
                    }
                }
                IODiagnostic.Instance.UpdateProgress(NT, i, cTime, eTime);
            }
            // Only files opened by this call are closed.
            if (m_out != null && !ismOut)
                m_out.Close();
            if (ows != null && !isowsOut)
                ows.Close();
            return result;
        }
        #endregion
    } // BiotaLayersPenetrated() Class

} // EVRALIX.EFDC.Parameter.WaterQuality
