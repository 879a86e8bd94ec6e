/*
 * Displays arrays from the model's array output; the layer option's ClassOption picks one array by
 * its index in the output's ListArray. Each view builder and GetTimeSeriesValues turns that index
 * into m_variable and reads the array's layer count from VarItems into m_NK. The data readers then
 * depend on that shared state, and GetVerticallyAggregatedValues and GetLayeredValues return null
 * until m_variable is set. Values are fetched per time index through GetData7300. They are either
 * taken from the single layer or aggregated vertically per cell, and dry cells are masked as NaN.
 */
using EVRALIX.Common;
using EVRALIX.Common.Controls;
using EVRALIX.Common.Hydrodynamic;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Utility.Mapping;
using EVRALIX.EFDC.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class EFDCArrays : Parameter
    {
        /// <summary>
        /// The currently selected array, reassigned on each selection; the builders clear it before
        /// checking ClassOption.
        /// </summary>
        EFDCArray m_variable;
        public EFDCArrays(Model model) : base(model, Parameters.EFDCArrays)
        {
            Name = "EFDC+ Arrays";
            Desc = "EFDC+ Arrays";
            Abbr = "";
            Group = Group.EFDCArrays;
            m_NC = 1; // Number of columns (Velocity magnitude, etc.)
            m_NK = 1;// Number of layers
            // m_out is fixed at construction, while the builders and time series reader re-read
            // m_model.Results.OutputArray on every call.
            m_out = (OutputArray)m_model.Results.OutputArray;
            m_3D = View3DType.VolumeWC;
            ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_VP | Parameter.VIEW_LP | Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            // Water depth is always requested; bottom elevation is fetched only when LayerOption
            // is -3 and otherwise comes from each cell.
            float[] hydroWD = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
            float[] hydroBE = null;
            if (lyrOpts.LayerOption == -3)
                hydroBE = m_model.Results.GetBottomElevation(time, timeIdx, cellIdx);

            if (m_out == null || m_variable == null)
                return null;

            // data is indexed [0][position][layer], where position follows cellIdx order when
            // cellIdx is given.
            float[][][] data = ((OutputArray)m_out).GetData7300(m_variable.ID, timeIdx, cellIdx);
            if (data == null || data.Length == 0)
                return null;

            // n counts the returned cells: all LC grid cells, or only those in cellIdx, in which
            // case j maps output position i back to the grid cell.
            int n = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            int k = 0;
            // Only one aggregated row is produced, so k stays 0.
            float[][] aggrData = new float[k + 1][];
            aggrData[0] = new float[n];

            if (data[0] == null)
                return null;

            for (int i = 0; i < n; i++)
            {
                int j = cellIdx == null ? i : cellIdx[i];

                Cell c = m_model.Grid.Cells[j];
                float WD = hydroWD == null ? c.Depth : hydroWD[i];
                float BE = hydroBE == null ? c.BELV : hydroBE[i];
                // One layer is copied directly; more layers are reduced with the layer option,
                // depth, bottom elevation and level. Cells with depth at or below HOFF become NaN.
                // Without depth results no cell is masked, and the grid cell's Depth and BELV feed
                // the aggregation.
                if (m_NK == 1)
                    aggrData[k][i] =
                        hydroWD != null && hydroWD[i] <= m_model.HOFF
                        ? float.NaN
                        : data[k][i][0];
                else
                    aggrData[k][i] =
                        hydroWD != null && hydroWD[i] <= m_model.HOFF
                        ? float.NaN
                        : VerticalAggregation.ComputeVerticalAggregationByCell(m_model, c, lyrOpts.LayerOption, data[k][i], WD, BE, lyrOpts.Level)[0];
            }
            return aggrData;
        }

        /// <miniSummary>
        /// Reads data from the underlying source file and computes time series values
        /// </miniSummary>
        /// <param name="timeIdxBegin">Begin index.</param>
        /// <param name="timeIdxEnd">End index.</param>
        /// <param name="lyrOpts">Layer Options.</param>
        /// <param name="cellIdx">Cell indicies.</param>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellIdx, IODiagnostic m_diag = null)
        {
            // valid turns false when the selected entry is null or its ID is not in VarItems; then
            // nothing is read and null is returned.
            bool valid = false;

            OutputArray output = m_model.Results.OutputArray;
            valid = (output.ListArray != null);
            
            // Cleared first so a failed selection leaves no stale array for the aggregated reader.
            m_variable = null;

            // ClassOption must index ListArray; with three arrays only 0 to 2 pass.
            if (output.ListArray == null || lyrOpts.ClassOption  < 0 || lyrOpts.ClassOption > output.ListArray.Count - 1)
                return null;

            if (output.ListArray[lyrOpts.ClassOption] == null)
                valid = false;

            m_variable = output.ListArray[lyrOpts.ClassOption];

            if (m_variable == null || output.VarItems == null || !output.VarItems.ContainsKey(m_variable.ID))
                valid = false;

            if (valid)
            {
                // The chosen array's layer count decides whether GetVerticallyAggregatedValues
                // copies or aggregates.
                m_NK = output.VarItems[m_variable.ID].Layers;

                float[][][] data = null;
                double[] times = m_model.GetTimes(ID);

                // timeIdxEnd is clamped to the last available time and, being ref, tells the
                // caller how far data goes; e.g. begin 5, end 100 with 50 times gives end 49 and
                // TI 45.
                timeIdxEnd = times == null ? timeIdxEnd : Math.Min(timeIdxEnd, times.Length - 1);
                int TI = timeIdxEnd - timeIdxBegin + 1;

                int n = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

                int t;
                float[][] aggData = null;

                // data is laid out [cell][time][1], the transpose of the per-time rows read below.
                SystemHelpers.ArrayResize.Resize3D(ref data, n, TI, 1);

                bool ioOpened = false;
                // The output is opened only if it is not already open, and closed at the end only
                // in that case, so a stream the caller opened stays open.
                ioOpened = (m_out == null) ? false : m_out.IsOpened;

                if (m_out != null && ioOpened == false)
                    m_out.Open(false);

                double time;
                double endTime = m_model.Timing.TEND;

                if (m_diag != null)
                    m_diag.Reset(TI);

                Utilities.isEscape = false;
                for (int tc = 0; tc < TI; tc++)
                {
                    t = timeIdxBegin + tc;
                    // The time value only feeds the progress text; the read itself goes by index
                    // and passes -1 as time.
                    time = (times == null) ? m_model.Timing.TBEGIN : times[t];
                    // Escape or a null read stops the loop; TI and timeIdxEnd then mark the last
                    // loaded step, while data keeps its full allocated length with later slots
                    // unfilled.
                    if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                    {
                        TI = tc;
                        timeIdxEnd = t - 1;
                        break;
                    }
                    aggData = GetVerticallyAggregatedValues(-1, t, lyrOpts, cellIdx);
                    if (aggData == null)
                    {
                        TI = tc;
                        timeIdxEnd = t - 1;
                        break;
                    }
                    for (int i = 0; i < n; i++)
                        data[i][tc][0] = aggData[0][i];

                    if (m_diag != null)
                        m_diag.UpdateText(TI, tc, time, endTime);
                }

                if (m_out != null && ioOpened == false)
                    m_out.Close();

                return data;
            }
            return null;
        }

        /// <summary>
        /// Returns one row per cell holding m_NK layer values from the first slice of GetData7300,
        /// for the vertical profile view.
        /// </summary>
        public override float[][] GetLayeredValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            if ((m_out == null || m_variable == null))
                return null;

            float[][][] data = ((OutputArray)m_out).GetData7300(m_variable.ID, timeIdx, cellIdx);
            if(data == null || data.Length == 0)
                return null;

            int n = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            float[][] aggrData = new float[n][];
            aggrData[0] = new float[n];

            for (int i = 0; i < n; i++)
            {
                aggrData[i] = new float[m_NK];
                for (int j = 0; j < m_NK; j++)
                {
                    // NaN inputs are not copied, so those entries keep the new array's zero.
                    if(!float.IsNaN(data[0][i][j]))
                        aggrData[i][j] = data[0][i][j];
                }
            }

            return aggrData;
        }
        /// <miniSummary>
        /// Determines the variable layer count.
        /// </miniSummary>
        /// <param name="idx">The index in the classopt array.</param>
        /// <returns></returns>
        public int VariableLayerCount(int idx)
        {
            // Returns the layer count of the array at idx in ListArray, or 0 when the output,
            // VarItems, the index or the item is missing; m_variable and m_NK are left unchanged.
            OutputArray output = (OutputArray)m_model.Results.OutputArray;
            if (output != null && output.VarItems != null)
            {
                List<EFDCArray> lst = output.ListArray;
                if (lst != null && Utilities.IsBetween(idx, 0, lst.Count - 1))
                {
                    EFDCArray arr = lst[idx];
                    if (output.VarItems.ContainsKey(arr.ID))
                    {
                        OutputItem item = output.VarItems[arr.ID];
                        if (item != null)
                            return item.Layers;
                    }
                }
            }
            return 0;
        }

        #region View

        public override void BuildLayer3D(EVRALIX.Common.OpenGL.View3D viewer, ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts, int[] cellList = null)
        {
            // Selection runs as in GetTimeSeriesValues, but any failure returns before the base
            // build, leaving the passed layer as it was.
            OutputArray output = (OutputArray)m_model.Results.OutputArray;
            if (output.ListArray == null)
                return;

            m_variable = null;

            if (lyrOpts.ClassOption < 0 || lyrOpts.ClassOption > output.ListArray.Count - 1)
                return;

            if (output.ListArray[lyrOpts.ClassOption] == null)
                return;

            m_variable = output.ListArray[lyrOpts.ClassOption];

            if (m_variable == null || output.VarItems == null || !output.VarItems.ContainsKey(m_variable.ID))
                return;

            m_NK = output.VarItems[m_variable.ID].Layers;

            // Multi-layer arrays are drawn as volumes, bed volume when Type is 3 and water column
            // volume otherwise; single-layer arrays are drawn as a surface gradient.
            if (m_NK > 1)
            {
                if (m_variable.Type == 3)
                    m_3D = View3DType.VolumeBed;
                else
                    m_3D = View3DType.VolumeWC;
            }
            else
                m_3D = View3DType.SurfaceGradient;

            base.BuildLayer3D(viewer, ref layer, time, timeIdx, lyrOpts, cellList);
        }

        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            // Exceptions are caught and written to the console, so a failure leaves the layer in
            // whatever state it had reached.
            try
            {
                OutputArray output = (OutputArray)m_model.Results.OutputArray;

                if (output.ListArray == null)
                    return;

                m_variable = null;

                if (lyrOpts.ClassOption < 0 || lyrOpts.ClassOption > output.ListArray.Count - 1)
                    return;

                if (output.ListArray[lyrOpts.ClassOption] == null)
                    return;

                m_variable = output.ListArray[lyrOpts.ClassOption];

                if (m_variable == null || output.VarItems == null || !output.VarItems.ContainsKey(m_variable.ID))
                    return;

                m_NK = output.VarItems[m_variable.ID].Layers;

                // Labels use scientific notation with three decimals.
                Format = "0.000e-0";

                base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);

                // The layer is named after the array ID, and the vertical aggregation suffix is
                // added only for multi-layer arrays.
                string sName = m_variable.ID;
                if (m_NK > 1)
                    sName += VerticalAggregation.LayerName(lyrOpts.LayerOption, m_model.Grid.KC, lyrOpts.Level);

                if (layer != null)
                {
                    layer.Name = sName;
                    // Arrays whose TimeVar is 0 are shown as fixed in time.
                    layer.FixedTime = m_variable.TimeVar == 0;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: {0}", e.Message);
            }
        }

        public override float[][] BuildLayer2DV(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx)
        {
            try
            {
                OutputArray output = (OutputArray)m_model.Results.OutputArray;
                if (output.ListArray == null)
                    return null;

                // This builder requires the vertical profile bit VIEW_VP, not VIEW_2DV.
                if ((ViewOpt & Parameter.VIEW_VP) == 0)
                    return null;

                m_clsOpt = lyrOpts.ClassOption;

                if (output.ListArray == null)
                    return null;

                if (lyrOpts.ClassOption < 0 || lyrOpts.ClassOption > output.ListArray.Count - 1)
                    return null;

                if (output.ListArray[lyrOpts.ClassOption] == null)
                    return null;

                m_variable = output.ListArray[lyrOpts.ClassOption];

                // m_NC becomes the number of output items; VarItems and the selected ID are used
                // directly here, so a missing entry throws and the catch returns null.
                m_NC = output.VarItems.Count;
                m_NK = output.VarItems[m_variable.ID].Layers;

                if (m_variable != null)
                {
                    // The layer is created only when data exists; the per-cell layer arrays are
                    // returned for the caller to draw.
                    float[][] data = GetLayeredValues(time, timeIdx, lyrOpts, cellIdx);

                    if (data != null)
                    {
                        if (layer == null)
                        {
                            layer = new EFDC_Layer(0, m_model, this);
                            layer.DataLoading += UpdateLayerData2DV;
                        }
                        layer.Time = time;
                        layer.Parameter = this;
                        layer.Group = Group;
                        layer.ClassOption = lyrOpts.ClassOption;
                    }
                    Format = "0.000e-0";

                    return data;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: {0}", e.Message);
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Builds the name from the current m_variable, so an array must already be selected; the
        /// aggregation suffix is added only when uselyr is true.
        /// </summary>
        public string GetLyrName(Model model, LayerOptions lyrOpts, bool uselyr = false)
        {
            string sName = null;
            sName = m_variable.ID;
            sName += (uselyr) ? VerticalAggregation.LayerName(lyrOpts.LayerOption, model.Grid.KC, lyrOpts.Level) : "";
            return sName;
        }
    }
}
