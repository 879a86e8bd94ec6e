/*
 * Computes the bed median diameter (D50) of sediment as a mean of class effective diameters,
 * weighted by each class's fraction and by layer thickness. At time index 0 the inputs come from
 * the sediment module's initial arrays. Later indexes read fraction and thickness from the first
 * ready output, tried in the order ZLJ bed, ORG bed, water column. GetVerticallyAggregatedValues
 * gives one value per cell for the requested layer option. GetLayeredValues computes each layer
 * separately. GetTimeSeriesValues repeats the aggregated calculation for each time index. Every
 * path ends in ComputeBedD50, and most results pass through CheckValue.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.FieldData;
using NetTopologySuite.Geometries;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Bed Median Diameter
    /// </summary>
    public class BedSedimentD50 : BedSediment
    {
        public BedSedimentD50(Model model)
            : base(model, Parameters.BedSedimentPhysicsD50)
        {
            this.Name = "Bed D50";
            this.Desc = "Bed D50";
            this.Abbr = "D50";

            m_NC = 1;

            // The two unit slots are micrometer and inch.
            m_units = new EVRALIX.Common.UnitConversion.Units[2] { new EVRALIX.Common.UnitConversion.UnitLengthMicrometer(), new EVRALIX.Common.UnitConversion.UnitLengthInch() };
        }

        /// <summary>
        /// Passes its arguments straight to ComputeBedD50; every caller here goes through this
        /// method.
        /// </summary>
        protected float[] Get_BedD50(int timeIdx, int lyrOpt, int[] topLayer, float[][][] fraction, float[][] thickness, int[] cellIdx = null)
        {
            return ComputeBedD50(timeIdx, lyrOpt, topLayer, fraction, thickness, cellIdx);
        }

        /// <summary>
        /// fraction is indexed [class][position][layer] and thickness [position][layer]. lyrOpt
        /// picks the layers: a value in 1..NKE means that one layer, -2 means each cell's top
        /// layer, and anything else means all layers up to NKE. Returns one value per position.
        /// </summary>
        protected float[] ComputeBedD50(int timeIdx, int lyrOpt, int[] topLayer, float[][][] fraction, float[][] thickness, int[] cellIdx = null)
        {
            // Null inputs give a null result, which callers pass on as missing data.
            if (fraction == null || thickness == null) return null;
            SedimentModule sedModule = m_model.SedimentModule;
            int NSDG = m_model.SedimentModule.SedOrg.TotalClassCount;
            int NAL = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float aMean;
            float[] values = ArrayResize.New<float>(NAL);

            // With no classes, every cell stays 0.
            if (NSDG < 1)
            {
                return values;
            }

            // With a single class, D50 is its effective diameter everywhere. This path skips
            // fractions, thickness and CheckValue.
            if (NSDG == 1)
            {
                aMean = (float)sedModule.Classes[0].EffectiveDiameter;
                for (int i = 0; i < NAL; i++)
                {
                    values[i] = aMean;
                }
                return values;
            }

            int NKS = 0;
            // The layer limit is the smaller of m_NK and the layer count of the first position's
            // thickness row.
            int NKE = System.Math.Min(m_NK, thickness[0].Length);
            // A 1-based layer option inside the range narrows the loop to that single layer.
            if (lyrOpt > 0 && lyrOpt <= NKE)
            {
                NKS = lyrOpt - 1;
                NKE = NKS + 1;
            }

            // sealevel holds each class's effective diameter, indexed like fraction.
            float[] sealevel = new float[NSDG];
            int[] datmap = new int[NSDG];
            for (int M = 0; M < NSDG; M++)
            {
                sealevel[M] = (float)sedModule.Classes[M].EffectiveDiameter;
            }
            float[] aMap = new float[NSDG];
            float tDepth = 0f;
            float becount = 0f;
            for (int i = 0; i < NAL; i++)
            {
                // Option -2 uses each cell's 1-based top layer, so topLayer must be non-null here.
                if (lyrOpt == -2)
                {
                    NKS = topLayer[i] - 1; NKE = NKS + 1;
                }
                tDepth = 0f;
                aMean = 0f;
                for (int k = NKS; k < NKE; k++)
                {
                    becount = 0.0f;
                    for (int M = 0; M < NSDG; M++)
                    {
                        // NaN fractions are skipped, so one missing class does not turn the
                        // layer's value into NaN.
                        if (!float.IsNaN(fraction[M][i][k]))
                        {
                            becount += (fraction[M][i][k] * sealevel[M]);
                        }
                    }

                    tDepth += thickness[i][k];
                    // For example, diameters 100 and 400 with fractions 0.5 each give 250 per
                    // layer. Layers of 250 at thickness 0.1 and 400 at thickness 0.3 give (25 +
                    // 120) / 0.4 = 362.5.
                    aMean += (becount * thickness[i][k]);
                }
                // A zero total thickness, for example an empty bed, gives NaN.
                if (tDepth > 0.0f) aMean /= tDepth;
                else aMean = float.NaN;

                int index = cellIdx == null ? i : cellIdx[i];
                // topLayer[i] is read for every option, so topLayer needs an entry for each
                // position. CheckValue gets the grid index.
                values[i] = CheckValue(aMean, lyrOpt, topLayer[i], index);
            }
            return values;
        }


        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldData.FieldRequest lyrOpts, int[] cellIdx = null)
        {
            // Resolves the time index from time and timeIdx before the initial-condition test.
            timeIdx = GetTimeIdx(time, timeIdx);
            int NAL = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][] wValue = new float[1][];

            float[][][] fraction = null;
            float[][][] thickness = null;
            SedimentModule sedModule = m_model.SedimentModule;
            // When bed output is an OutputBedOrg written at frequency 1 or less, index 0 is read
            // from that output instead of the initial arrays.
            bool isDispersed = m_model.JsonInputData.Linkages.Explorer.SedimentBedFrequency <= 1
                            && m_out != null && m_out is OutputBedOrg && timeIdx == 0;

            // The initial-condition branch uses the sediment module's full-grid arrays directly.
            if (timeIdx <= 0 && !isDispersed)
            {
                int[] topIC = sedModule.TopLayerIC;
                float[][][] fracIC = sedModule.FractionIC;
                float[][] thickIC = sedModule.ThicknessIC;
                // The initial arrays cover the full grid, so a cell subset is gathered by position.
                if (cellIdx != null && cellIdx.Length > 0 && fracIC != null && thickIC != null)
                {
                    // The gathered rows are references to the full-grid rows, so no layer data is
                    // copied.
                    int[] subTop = topIC == null ? null : new int[NAL];
                    float[][][] subFrac = new float[fracIC.Length][][];
                    float[][] subThick = new float[NAL][];
                    for (int M = 0; M < fracIC.Length; M++) subFrac[M] = new float[NAL][];
                    for (int i = 0; i < NAL; i++)
                    {
                        int a = cellIdx[i];
                        if (subTop != null) subTop[i] = topIC[a];
                        for (int M = 0; M < fracIC.Length; M++) subFrac[M][i] = fracIC[M][a];
                        subThick[i] = thickIC[a];
                    }
                    // After the swap, positions line up with cellIdx, as ComputeBedD50 expects.
                    topIC = subTop;
                    fracIC = subFrac;
                    thickIC = subThick;
                }
                wValue[0] = Get_BedD50(timeIdx, lyrOpts.LegacyLayerOption(), topIC, fracIC, thickIC, cellIdx);
            }
            else
            {
                // The top layer for this time comes from the BedSedimentTop parameter.
                BedSedimentTop topPar = (BedSedimentTop)m_model.GetParameter(Parameters.BedSedimentTopLayer);
                int[] top = topPar.GetBedTop(time, timeIdx, cellIdx);

                // The first ready source wins: ZLJ bed output, then ORG bed output, then
                // water-column output.
                if (m_model.SedimentModule.IsSedZLJ && m_model.Results.IsOutputSedZLJReady && m_model.Results.OutputBedZLJ != null)
                {
                    fraction = m_model.Results.OutputBedZLJ.ReadData(Parameters.BedSedimentPhysicsFraction, timeIdx, cellIdx);
                    thickness = m_model.Results.OutputBedZLJ.ReadData(Parameters.BedSedimentPhysicsThickness, timeIdx, cellIdx);
                }
                else if (m_model.Results.IsOutputBedReady && m_model.Results.OutputBedORG != null)
                {
                    fraction = m_model.Results.OutputBedORG.ReadData(Parameters.BedSedimentPhysicsFraction, timeIdx, cellIdx);
                    thickness = m_model.Results.OutputBedORG.ReadData(Parameters.BedSedimentPhysicsThickness, timeIdx, cellIdx);
                }
                else if (m_model.Results.IsOutputWCReady && m_model.Results.OutputWC != null)
                {
                    fraction = m_model.Results.OutputWC.ReadData(Parameters.BedSedimentPhysicsFraction, timeIdx, cellIdx);
                    thickness = m_model.Results.OutputWC.ReadData(Parameters.BedSedimentPhysicsThickness, timeIdx, cellIdx);
                }

                // When no source is ready, both arrays stay null and the result is null.
                if (fraction == null || thickness == null) return null;

                // thickness[0] is the first component, indexed [position][layer].
                wValue[0] = Get_BedD50(timeIdx, lyrOpts.LegacyLayerOption(), top, fraction, thickness[0], cellIdx);
            }

            // ProcessData runs on the aggregated result; the layered path does not call it.
            ProcessData(wValue, time, timeIdx, lyrOpts, cellIdx);
            return wValue;
        }

        public override float[][] GetLayeredValues(double time, int timeIdx, FieldData.FieldRequest lyrOpts, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            int NAL = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            // The result is laid out as [position][layer], with m_NK layers per cell.
            float[][] wValue = ArrayResize.New<float>(NAL, m_NK);

            SedimentModule sedModule = m_model.SedimentModule;
            float[] values = null;
            int[] top;
            float[][][] fraction = null;
            float[][][] thickness = null;

            // Initial conditions come from the thickness, top and fraction parameter objects. If
            // any of them is missing, the result is null.
            if (timeIdx <= 0)
            {
                BedSedimentThickness bedThickness = (BedSedimentThickness)m_model.GetParameter(Parameters.BedSedimentPhysicsThickness);
                float[][][] bedThicknessIC = bedThickness.GetIC(cellIdx);
                if (bedThicknessIC == null || bedThicknessIC.Length == 0)
                {
                    return null;
                }

                BedSedimentTop topPar = (BedSedimentTop)m_model.GetParameter(Parameters.BedSedimentTopLayer);
                top = topPar.GetIC_Cells(cellIdx);
                if (top == null)
                {
                    return null;
                }

                BedSedimentFraction bedFractions = (BedSedimentFraction)m_model.GetParameter(Parameters.BedSedimentPhysicsFraction);
                float[][][] fractionICs = bedFractions.GetIC(cellIdx);
                if (fractionICs == null)
                {
                    return null;
                }

                // Each layer k is a full pass over all cells with option k+1, so the cost grows
                // with layers × cells × classes.
                for (int k = 0; k < m_NK; k++)
                {
                    if (bedThicknessIC.Length > 0)
                    {
                        values = Get_BedD50(timeIdx, k + 1, top, fractionICs, bedThicknessIC[0], cellIdx);
                    }

                    for (int j = 0; j < NAL; j++)
                    {
                        int idx = cellIdx == null ? j : cellIdx[j];
                        // CheckValue here also covers the single-class path, which returns before
                        // reaching CheckValue.
                        wValue[j][k] = CheckValue(values[j], k + 1, top[j], idx);
                    }
                }

            }
            else
            {
                BedSedimentTop topPar = (BedSedimentTop)m_model.GetParameter(Parameters.BedSedimentTopLayer);
                top = topPar.GetBedTop(time, timeIdx, cellIdx);

                if (m_model.SedimentModule.IsSedZLJ && m_model.Results.IsOutputSedZLJReady && m_model.Results.OutputBedZLJ != null)
                {
                    // Here the per-cell readers ReadCellBedOut and ReadCellData are used, rather
                    // than the ReadData calls of the aggregated path.
                    fraction = m_model.Results.OutputBedZLJ.ReadCellBedOut(Parameters.BedSedimentPhysicsFraction, timeIdx, cellIdx);
                    thickness = m_model.Results.OutputBedZLJ.ReadCellBedOut(Parameters.BedSedimentPhysicsThickness, timeIdx, cellIdx);
                }
                else if (m_model.Results.IsOutputBedReady && m_model.Results.OutputBedORG != null)
                {
                    fraction = m_model.Results.OutputBedORG.ReadCellData(Parameters.BedSedimentPhysicsFraction, timeIdx, cellIdx);
                    thickness = m_model.Results.OutputBedORG.ReadCellData(Parameters.BedSedimentPhysicsThickness, timeIdx, cellIdx);
                }
                else if (m_model.Results.IsOutputWCReady && m_model.Results.OutputWC != null)
                {
                    fraction = m_model.Results.OutputWC.ReadCellData(Parameters.BedSedimentPhysicsFraction, timeIdx, cellIdx);
                    thickness = m_model.Results.OutputWC.ReadCellData(Parameters.BedSedimentPhysicsThickness, timeIdx, cellIdx);
                }

                if (fraction == null || thickness == null) return null;

                for (int k = 0; k < m_NK; k++)
                {
                    values = Get_BedD50(timeIdx, k + 1, top, fraction, thickness[0], cellIdx);
                    for (int j = 0; j < NAL; j++)
                    {
                        int idx = cellIdx == null ? j : cellIdx[j];
                        wValue[j][k] = CheckValue(values[j], k + 1, top[j], idx);
                    }
                }
            }

            return wValue;
        }

        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, FieldData.FieldRequest lyrOpts, int[] cellIdx)
        {
            float[][][] values = null;

            double[] times = m_model.GetTimes(ID, false, -1);
            // Without a time list the series is null. There is no fallback to start and end times.
            if (times == null) return null;
            timeIdxEnd = times != null ? System.Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;

            int nt = timeIdxEnd - timeIdxBegin + 1;
            int nal = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            // Rows have 3 slots, but only slot 0 is written below.
            ArrayResize.Resize3D<float>(ref values, nal, nt, 3);


            int ti;
            bool isopen = m_out != null ? m_out.IsOpened : false;
            if (m_out != null && !isopen) m_out.Open(false);

            float[][][] fraction = null;
            float[][][] tksed = null;
            float[][][] thickness = null;
            float[] grsed = null;
            float[][] out1 = new float[1][];
            int[] top = null;

            SedimentModule sedModule = m_model.SedimentModule;
            BedSedimentTop topPar = (BedSedimentTop)m_model.GetParameter(Parameters.BedSedimentTopLayer);

            IODiagnostic.Instance.Reset(nt);
            Utilities.isEscape = false;
            double time1;
            double tend = m_model.JsonInputData.RunControl.Timing.EndTime;

            for (int t = 0; t < nt; t++)
            {
                ti = timeIdxBegin + t;
                // On escape, nt and timeIdxEnd are trimmed to the completed steps.
                if (Utilities.AskToESC(TextStatusMessage.LoadingData) || Utilities.isEscape)
                {
                    nt = t;
                    timeIdxEnd = ti - 1;
                    break;
                }

                time1 = times[ti];
                // Index 0, or having no output, uses the initial arrays, with the top layer taken
                // at the first time.
                if (ti <= 0 || m_out == null)
                {
                    top = topPar.GetBedTop(times[0], 0, cellIdx);
                    // These resizes set the outer shape. The cell rows are then replaced by
                    // references to the initial-condition rows.
                    ArrayResize.Resize3D<float>(ref fraction, m_NSED + m_NSND, nal, m_NK);
                    ArrayResize.Resize3D<float>(ref thickness, m_NC, nal, m_NK);
                    for (int i = 0; i < nal; i++)
                    {
                        int a = cellIdx == null ? i : cellIdx[i];
                        for (int M = 0; M < m_NSED + m_NSND; M++)
                        {
                            fraction[M][i] = m_model.SedimentModule.FractionIC[M][a];
                        }
                        thickness[0][i] = m_model.SedimentModule.ThicknessIC[a];
                    }
                    grsed = Get_BedD50(ti, lyrOpts.LegacyLayerOption(), top, fraction, thickness[0], cellIdx);
                    // A null result closes the output only if this method opened it.
                    if (grsed == null)
                    {
                        if (m_out != null && !isopen) m_out.Close();
                        return null;
                    }

                    out1[0] = grsed;
                }
                else
                {
                    top = topPar.GetBedTop(times[ti], ti, cellIdx);
                    if (m_model.SedimentModule.IsSedZLJ && m_model.Results.IsOutputSedZLJReady && m_model.Results.OutputBedZLJ != null)
                    {
                        fraction = m_model.Results.OutputBedZLJ.ReadCellBedOut(Parameters.BedSedimentPhysicsFraction, ti, cellIdx);
                        thickness = m_model.Results.OutputBedZLJ.ReadCellBedOut(Parameters.BedSedimentPhysicsThickness, ti, cellIdx);
                    }
                    else if (m_model.Results.IsOutputBedReady && m_model.Results.OutputBedORG != null)
                    {
                        fraction = m_model.Results.OutputBedORG.ReadCellData(Parameters.BedSedimentPhysicsFraction, ti, cellIdx);
                        thickness = m_model.Results.OutputBedORG.ReadCellData(Parameters.BedSedimentPhysicsThickness, ti, cellIdx);
                    }
                    else if (m_model.Results.IsOutputWCReady && m_model.Results.OutputWC != null)
                    {
                        fraction = m_model.Results.OutputWC.ReadCellData(Parameters.BedSedimentPhysicsFraction, ti, cellIdx);
                        thickness = m_model.Results.OutputWC.ReadCellData(Parameters.BedSedimentPhysicsThickness, ti, cellIdx);
                    }

                    if (fraction == null || thickness == null) return null;

                    grsed = Get_BedD50(ti, lyrOpts.LegacyLayerOption(), top, fraction, thickness[0], cellIdx);
                    if (grsed == null)
                    {
                        if (m_out != null && !isopen) m_out.Close();
                        return null;
                    }
                    out1[0] = grsed;
                }

                // ProcessData runs on the step's values before they are checked and stored.
                ProcessData(out1, time1, ti, lyrOpts, cellIdx);

                for (int i = 0; i < nal; i++)
                {
                    int a = cellIdx == null ? i : cellIdx[i];
                    // CheckValue is given layer 0 and top 0 here, not the requested layer option.
                    values[i][t][0] = CheckValue(out1[0][i], 0, 0, a);
                }
                IODiagnostic.Instance.UpdateProgress(nt, t, time1, tend);
            }

            if (m_out != null && !isopen) m_out.Close();

            return values;
        }
    }
}
