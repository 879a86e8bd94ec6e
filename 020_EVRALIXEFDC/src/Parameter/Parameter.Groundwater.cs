/*
 * Base for groundwater parameters that reads single-layer values per cell from the water column
 * output. The aggregated reader maps the requested time to an index and takes layer 0 of each
 * cell. The time series reader loops over a range of time indices, opening the output only if it
 * is not open and closing it afterwards. It stops early on escape or a missing read. Subclasses
 * change the output source, units or view options, or replace the aggregated reader.
 */
using EVRALIX.Common;
using EVRALIX.Common.Hydrodynamic;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.Enums;
using System;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class Groundwater : Parameter
    {
        public Groundwater(Model model, Parameters id)
            : base(model, id)
        {
            Name = "Groundwater";
            Desc = "Groundwater";
            Abbr = "";
            Group = Group.GroundWater;

            m_out = model.Results.OutputWC;
            m_NC = 1; // Number of columns (Velocity magnitude, etc.)
            m_NK = 1;// Number of layers
            m_3D = View3DType.BottomGradient;
            ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_LP | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            // The index is re-derived from time through GetTimeIdx, which can override the passed
            // timeIdx.
            timeIdx = GetTimeIdx(time, timeIdx);

            int n = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][][] data = m_model.Results.ReadWaterColumn(ID, timeIdx, cellIdx);
            if (data == null)
                return null;
            float[] aggrData = new float[n];

            for (int i = 0; i < n; i++)
                aggrData[i] = data[0][i][0];

            return new float[][] { aggrData };
        }

        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellIdx, IODiagnostic m_diag = null)
        {
            float[][][] data = null;
            double[] times = m_model.Results.Times;
            // The times come from the model results, not from GetTimes, and the end index is
            // clamped to the last one.
            timeIdxEnd = times == null ? timeIdxEnd : Math.Min(timeIdxEnd, times.Length - 1);
            int TI = timeIdxEnd - timeIdxBegin + 1;

            int n = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            int t;
            float[][][] aggData = null;

            SystemHelpers.ArrayResize.Resize3D(ref data, n, TI, 1);

            if (m_out == null)
                return null;

            bool ioOpened = (m_out != null) ? m_out.IsOpened : false;
            if ((m_out != null) && (ioOpened == false))
                m_out.Open(false);

            if (m_diag != null)
                m_diag.Reset(TI);

            Utilities.isEscape = false;
            
            double time;
            double endTime = m_model.Timing.TEND;

            for (int tc = 0; tc < TI; tc++)
            {
                t = timeIdxBegin + tc;
                time = (times == null) ? m_model.Timing.TBEGIN : times[t];
                // On escape or a null read, TI and timeIdxEnd shrink to the steps actually loaded,
                // while data keeps its full size.
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    TI = tc;
                    timeIdxEnd = t - 1;
                    break;
                }
                // Reads the water column at each step and keeps layer 0 of each requested cell in
                // the [cell][time][1] result.
                aggData = m_model.Results.ReadWaterColumn(ID, t, cellIdx);
                if (aggData == null)
                {
                    TI = tc;
                    timeIdxEnd = t - 1;
                    break;
                }
                for (int i = 0; i < n; i++)
                    data[i][tc][0] = aggData[0][i][0];

                if (m_diag != null)
                    m_diag.UpdateText(TI, tc, time, endTime);
            }

            // Closes the output only when this method opened it.
            if (m_out != null && (ioOpened == false))
                m_out.Close();

            return data;
        }
    }
}
