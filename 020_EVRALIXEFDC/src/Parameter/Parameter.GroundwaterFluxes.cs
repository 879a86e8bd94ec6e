/*
 * Groundwater flux parameter read from the boundary condition output instead of the water column
 * output used by Groundwater. Both readers go through ReadBCs on that output. The aggregated
 * reader returns one value per requested cell at a time index derived from time. The time series
 * reader collects those values over a time range into a [cell][time][1] array, opening the output
 * only when needed.
 */
using EVRALIX.Common;
using EVRALIX.Common.Controls;
using EVRALIX.Common.Hydrodynamic;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.Enums;
using System;
using System.Windows.Forms;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class GroundwaterFluxes : Groundwater
    {
        public GroundwaterFluxes(Model model) : base(model, Parameters.GWFluxes)
        {
            Name = "Groundwater Fluxes";
            Desc = "Groundwater Fluxes";
            Abbr = "";

            m_units = new Units[] { new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond() };
            // m_out is replaced with the BC output, which the time series reader opens and closes.
            m_out = m_model.Results.OutputBC;

            ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_LP | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            // Checks the results' current BC output, writes a console message and returns null
            // when it is absent.
            if (m_model.Results.OutputBC == null)
            {
                Console.WriteLine("Could not find BC output.");
                return null;
            }

            timeIdx = GetTimeIdx(time, timeIdx);

            int n, c;
            // ReadBCs returns [0][position][layer]; only layer 0 is kept per requested cell.
            float[][][] data = m_model.Results.OutputBC.ReadBCs(ID, timeIdx, cellIdx);
            if (data == null)
                return null;
            n = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[] aggData = new float[n];
            for (int i = 0; i < n; i++)
            {
                c = cellIdx == null ? i : cellIdx[i];

                aggData[i] = data[0][i][0];
            }
            return new float[][] { aggData };
        }

        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellIdx, IODiagnostic m_diag = null)
        {
            if (m_out == null)
                return null;

            if (m_model.Results.OutputBC == null)
            {
                Console.WriteLine("Could not find BC output.");
                return null;
            }

            float[][][] data = null;
            // Unlike Groundwater, the times come from the model's list for this parameter ID.
            double[] times = m_model.GetTimes(ID);
            timeIdxEnd = times == null ? timeIdxEnd : Math.Min(timeIdxEnd, times.Length - 1);
            int TI = timeIdxEnd - timeIdxBegin + 1;

            int n = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            int t;
            float[][][] aggData = null;

            SystemHelpers.ArrayResize.Resize3D(ref data, n, TI, 1);

            // m_out was checked above, so only its open state matters; it is closed at the end
            // only if this method opened it.
            bool ioOpened = m_out.IsOpened;
            if (ioOpened == false)
                m_out.Open(false);

            if (m_diag != null)
                m_diag.Reset(TI);

            Utilities.isEscape = false;
            for (int tc = 0; tc < TI; tc++)
            {
                t = timeIdxBegin + tc;
                // Escape or a null read truncates TI and timeIdxEnd to the steps loaded.
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    TI = tc;
                    timeIdxEnd = t - 1;
                    break;
                }
                aggData = m_model.Results.OutputBC.ReadBCs(ID, t, cellIdx);
                if (aggData == null)
                {
                    TI = tc;
                    timeIdxEnd = t - 1;
                    break;
                }
                for (int i = 0; i < n; i++)
                    data[i][tc][0] = aggData[0][i][0];

                // Progress is reported by step count only, without time values.
                if (m_diag != null)
                    m_diag.UpdateText(TI, tc);
            }

            if (ioOpened == false)
                m_out.Close();

            return data;
        }
    }
}
