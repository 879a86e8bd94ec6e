/*
 * Reads boundary flow rates per cell from the boundary-condition output. Depending on the mode
 * given at construction, these are either flux across open boundary faces or cell source/sink
 * flux. Both readers call ReadBCFlux with a layer chosen from the request. On a single-layer grid
 * the layer is always 0. The time series opens the output only if it is closed, and ends early on
 * escape or when a read returns null.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;
using System;
using System.Linq;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Boundary fluxes
    /// cell source/sink flux (point sources,structures,W/R,jet/plume,rainfall - evaporation)
    /// Horizontal flux across open boundary faces
    /// </summary>
    public class BoundaryFluxes : Parameter
    {
        /// <summary>
        /// Passed to every ReadBCFlux call: 1 selects open-boundary faces, and any other value
        /// selects source/sink flux.
        /// </summary>
        private readonly int m_fluxMode;
        public BoundaryFluxes(Model model, Parameters id, int fluxMode)
            : base(model, id)
        {
            m_fluxMode = fluxMode;

            if (fluxMode == 1)
            {
                Name = "Open Boundary Flux";
                Desc = "Horizontal flux across open boundary faces";
            }
            else
            {
                Name = "Boundary Inflow/Outflow";
                Desc = "Cell source/sink flux (point sources, structures, W/R, jet/plume, rainfall - evaporation)";
            }
            Abbr = "";
            Group = Group.Boundary;
            m_units = new Units[2] { new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond() };
            m_out = m_model.Results.OutputBC;
            m_NC = 1;
            // One layer per grid layer KC.
            m_NK = m_model.Grid.KC;
            m_vertical = VerticalKind.Multiply;
            ViewOpt = VIEW_TS | VIEW_2DH ;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldData.FieldRequest lyrOpts, int[] cellIdx = null)
        {
            OutputBC outBC = m_model.Results.OutputBC;
            if (outBC == null)
            {
                LimitedLogger.Log("Could not find BC output.");
                return null;
            }

            timeIdx = GetTimeIdx(time, timeIdx);
            // A single-layer grid always uses 0; otherwise the request's layer option decides.
            int KMEAN = m_model.Grid.KC == 1 ? 0 : lyrOpts.LegacyLayerOption();
            float[] values = outBC.ReadBCFlux(timeIdx, KMEAN, m_fluxMode, cellIdx);
            if (values == null) return null;

            return new float[1][] { values };
        }

        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, FieldData.FieldRequest lyrOpts, int[] cellIdx)
        {
            OutputBC outBC = m_model.Results.OutputBC;  
            if (outBC == null)
            {
                LimitedLogger.Log("Could not find BC output.");
                return null;
            }
            double[] times = m_model.GetTimes(ID, false, -1);
            // Clamps the end index to the last stored time and reports it back through the ref
            // parameter.
            timeIdxEnd = times != null ? System.Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;
            int nt = timeIdxEnd - timeIdxBegin + 1;
            int nal = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            int KMEAN = m_model.Grid.KC == 1 ? 0 : lyrOpts.LegacyLayerOption();
            float[][][] values = null;
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D<float>(ref values, nal, nt, 1);

            bool isopen = outBC.IsOpened;
            // The output is opened only when closed, and the isopen flag keeps the final close to
            // a file opened here.
            if (!isopen) outBC.Open();

            IODiagnostic.Instance.Reset(nt);
            Utilities.isEscape = false;
            for (int i = 0; i < nt; i++)
            {
                int t = timeIdxBegin + i;
                // On escape, nt and timeIdxEnd are trimmed to the steps already read.
                if (Utilities.AskToESC(TextStatusMessage.LoadingData) || Utilities.isEscape)
                {
                    nt = i;
                    timeIdxEnd = t - 1;
                    break;
                }
                float[] val = outBC.ReadBCFlux(t, KMEAN, m_fluxMode, cellIdx);
                // A missing step ends the series at the previous index; later rows stay zero.
                if (val == null)
                {
                    nt = i;
                    timeIdxEnd = t - 1;
                    break;
                }
                for (int k = 0; k < nal; k++)
                {
                    values[k][i][0] = val[k];
                }
                IODiagnostic.Instance.UpdateProgress(nt, i);
            }
            if (!isopen) outBC.Close();
            return values;
        }
    }
}
