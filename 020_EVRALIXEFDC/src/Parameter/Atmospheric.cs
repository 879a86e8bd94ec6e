/*
 * Base for atmospheric forcing parameters; subclasses set only names, units and bounds. A map
 * snapshot asks the atmospheric module for all cell values of this parameter ID at one time. A
 * time series walks the model's result times, reading either one station's series or values at
 * chosen cells.
 */
using EVRALIX.Common;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter
{
    public class Atmospheric : Parameter
    {
        public Atmospheric(Model model, Parameters id) : base(model, id)
        {
            Name = "Atmospheric";
            Desc = "Atmospheric";
            Abbr = "";
            Group = Common.Enums.Group.Atmospheric;

            m_NC = 1;
            m_NK = 1;
            m_3D = View3DType.SurfaceShade;

            ViewOpt = VIEW_TS | VIEW_2DH | VIEW_3D;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            float[] vals = m_model.AtmModule.GetComponents(ID, time);

            float[][] results = new float[1][] { vals };
            return results;
        }

        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, FieldRequest lyrOpts, int[] cellIdx)
        {
            float[][][] results = null;
            double[] times = m_model.Results.Times;

            // Clamps the end index to the last stored time, so an oversized request ends early.
            timeIdxEnd = times != null ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;

            int i;
            int NT = timeIdxEnd - timeIdxBegin + 1;
            // With no cells requested, one row holds a single station series.
            int L = cellIdx == null || cellIdx.Length < 1 ? 1 : cellIdx.Length;

            if (times == null) return null;

            int k;
            double[] times_all = times;
            double time_all = times_all[timeIdxEnd];
            ArrayResize.Resize3D(ref results, L, NT, 1);
            // ClassOption selects the station; any out-of-range value falls back to station 0,
            // e.g. 5 with three stations gives 0.
            int stationId = lyrOpts.ClassOption < 0 || lyrOpts.ClassOption >= m_model.AtmModule.ASER.Count ? 0 : lyrOpts.ClassOption;
            IODiagnostic.Instance.Reset(NT);
            EVRALIX.Common.Utilities.isEscape = false;
            for (i = 0; i < NT; i++)
            {
                k = timeIdxBegin + i;

                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    // On escape, NT and timeIdxEnd report only completed steps; later slots stay
                    // as allocated.
                    NT = i;
                    timeIdxEnd = k - 1;
                    break;
                }

                double time = times_all[k];
                if (cellIdx == null || cellIdx.Length == 0)
                {
                    results[0][i][0] = m_model.AtmModule.ASER[stationId].GetComponents(ID, time);
                }
                else
                {
                    float[] values = m_model.AtmModule.GetComponents(ID, time, cellIdx);
                    // A null result for any step discards all earlier steps.
                    if (values == null) return null;
                    for (int p = 0; p < L; p++)
                    {
                        results[p][i][0] = values[p];
                    }
                }
                IODiagnostic.Instance.UpdateProgress(NT, i, time, time_all);
            }
            return results;
        }

    }
}
