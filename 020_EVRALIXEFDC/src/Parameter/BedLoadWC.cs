/*
 * Computes a bed load flux magnitude per cell from the water-column output. For each cell it sums
 * the magnitude sqrt(qx² + qy²) of the X and Y bed load mass flux over every sediment class. Cells
 * at or below the dry depth HOFF are set to NaN. GetTimeSeriesValues calls
 * GetVerticallyAggregatedValues once per time index. It opens the water-column and high-frequency
 * outputs only if they are closed, and closes only the ones it opened. If the user presses escape
 * or a read fails, the series is cut short.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;
using NetTopologySuite.Geometries;
using System;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Bed Load Mass Flux - Total
    /// </summary>
    public class BedLoadWC : BedSediment
    {
        public BedLoadWC(Model model)
            : base(model, Parameters.BedLoadWCTotal)
        {
            Name = "Bedload";
            Desc = "Bedload";
            Abbr = "";
            m_editable = true;

            m_NC = 1;

            // Both unit slots hold gram per second, so either unit choice shows the same flux.
            m_units = new EVRALIX.Common.UnitConversion.Units[2] { new EVRALIX.Common.UnitConversion.UnitMassFluxGramPerSec(), new EVRALIX.Common.UnitConversion.UnitMassFluxGramPerSec() };
            // Sets 50 as the upper bound of the valid range, in the stored unit.
            m_ValidMax = 50f;

            // Both methods read through m_out; GetTimeSeriesValues returns null with a warning
            // when it is null.
            m_out = model.Results.OutputWC;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldData.FieldRequest lyrOpts, int[] cellIdx = null)
        {
            // Without a subset, all LC grid cells are used; with one, output position i matches
            // cellIdx[i].
            int NAL = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][] values = ArrayResize.New<float>(1, NAL);
            // At time index 0 nothing is read, so every cell keeps its initial 0.
            if (timeIdx > 0)
            {
                float[] h1 = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
                float[][][] bedloadqx = m_out.ReadData(Parameters.BedLoadWCMassFluxX, timeIdx, cellIdx);
                float[][][] bedloadqy = m_out.ReadData(Parameters.BedLoadWCMassFluxY, timeIdx, cellIdx);
                // If either flux component is missing, the whole result is null, which also ends
                // the time-series loop.
                if (bedloadqx == null || bedloadqy == null) return null;
                for (int i = 0; i < NAL; i++)
                {
                    // Dry cells get NaN. When no depth array comes back, this test is skipped and
                    // every cell is summed.
                    if (h1 != null && h1[i] <= m_model.HOFF)
                        values[0][i] = float.NaN;
                    else
                    {
                        // Sums one magnitude per class, read from layer slot 0. For example, class
                        // fluxes (3,4) and (0,1) give 5 + 1 = 6.
                        for (int M = 0; M < m_model.NSED; M++)
                        {
                            values[0][i] += (float)Math.Sqrt(Math.Pow(bedloadqx[M][i][0], 2) + Math.Pow(bedloadqy[M][i][0], 2));
                        }
                    }
                }
            }
            return values;
        }

        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, FieldData.FieldRequest lyrOpts, int[] cellIdx)
        {
            if (m_out == null)
            {
                DialogService.Show("Could not get data from a model without outout.", EFDC.TextStatusMessage.ProgramName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return null;
            }

            float[][][] values = null;

            int NC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            int c;
            int t;

            float[][] wValue = null;
            float[] h = null;

            float h1;

            OutputWS outHF = m_model.Results.OutputWS;

            double[] times = m_model.GetTimes(ID, false, -1);
            // Clamps the end index to the last stored time; the caller sees the clamped value
            // through the ref parameter.
            timeIdxEnd = times != null ? System.Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;

            int nt = timeIdxEnd - timeIdxBegin + 1;

            // Each cell gets nt rows of 3 slots. Only slot 0 is filled with the flux.
            ArrayResize.Resize3D<float>(ref values, NC, nt, 3);

            double time1 = times == null ? m_model.JsonInputData.RunControl.Timing.StartTime : times[timeIdxBegin];
            double tend = times == null ? m_model.JsonInputData.RunControl.Timing.EndTime : times[timeIdxEnd];
            bool isopen = m_out != null ? m_out.IsOpened : false;
            // The isopen flags record each file's prior state, so the closes at the end touch only
            // files opened here.
            if (m_out != null && !isopen) m_out.Open(false);
            bool isopenHF = outHF != null && outHF.IsOpened;
            if (outHF != null && !isopenHF) outHF.Open(false);

            IODiagnostic.Instance.Reset(nt);
            Utilities.isEscape = false;
            for (int i = 0; i < nt; i++)
            {
                t = timeIdxBegin + i;
                // On escape, nt and timeIdxEnd are trimmed to the last complete step, so the
                // caller knows how many rows hold data.
                if (Utilities.AskToESC(TextStatusMessage.LoadingData) || Utilities.isEscape)
                {
                    nt = i;
                    timeIdxEnd = t - 1;
                    break;
                }
                time1 = times == null ? m_model.JsonInputData.RunControl.Timing.StartTime : times[t];
                h = m_model.Results.GetWaterDepth(time1, t, cellIdx);
                if (h == null)
                {
                    {
                        nt = i;
                        timeIdxEnd = t - 1;
                        break;
                    }
                }
                // Passes time -1 with index t, so the flux is looked up by index alone.
                wValue = GetVerticallyAggregatedValues(-1, t, lyrOpts, cellIdx);
                if (wValue == null)
                {
                    nt = i;
                    timeIdxEnd = t - 1;
                    break;
                }
                for (int k = 0; k < NC; k++)
                {
                    c = cellIdx == null ? k : cellIdx[k];
                    Cell cell = m_model.Grid.Cells[c];
                    h1 = h != null ? h[k] : 0f;
                    values[k][i][0] = wValue[0][k];
                    for (int a = 0; a < values[k][i].Length; a++)
                    {
                        // If the depth is at or below HOFF, all three slots of this row become
                        // NaN, not just the flux slot.
                        if (h1 <= m_model.HOFF)
                            values[k][i][a] = float.NaN;
                    }
                }
                IODiagnostic.Instance.UpdateProgress(nt, i, time1, tend);
            }

            if (m_out != null && !isopen) m_out.Close();
            if (outHF != null && !isopenHF) outHF.Close();
            return values;
        }
    }
}
