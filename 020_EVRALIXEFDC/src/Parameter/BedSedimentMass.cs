/*
 * Provides bed sediment mass per class, cell and bed layer: from MassIC at the initial time, and
 * from model output otherwise. GetCellValues picks the source, in this order: the ZLJ bed output
 * with the ORG bed file as fallback, the ORG bed file, or a rebuild from the water-column
 * Suspended_Bed and SedCon data. The time series, aggregated and layered views aggregate these
 * values through VerticalAggregation or the BedSediment base, then check each value against the
 * bed top from BedSedimentTop.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;
using System;
using System.Collections.Concurrent;

namespace EVRALIX.EFDC.Parameter
{
    public class BedSedimentMass : BedSediment
    {
        public BedSedimentMass(Model model) : base(model, Common.Enums.Parameters.BedSedimentMass)
        {
            Name = "Bed Mass";
            Desc = "Bed Sediment Mass";
            Abbr = "";
            m_units = [new ArealDensityKilogramPerSqMeter(), new ArealDensityKilogramPerSqMeter()];
        }

        public override float[][][] GetIC(int[]? cellIdx = null)
        {
            // Values are read from the DeepClone result of MassIC, not from MassIC itself. They
            // are arranged as m_NC x nc x m_NK, with position i mapping to grid cell cellIdx[i]
            // when a subset is given.
            float[][][] srcValues = DeepCopyByExpressionTrees.DeepClone(m_model.SedimentModule.MassIC, null);

            int nc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][][]? values = null;
            ArrayResize.Resize3D(ref values, m_NC, nc, m_NK);

            for (int c = 0; c < m_NC; c++)
            {
                for (int i = 0; i < nc; i++)
                {
                    int idx = cellIdx == null ? i : cellIdx[i];
                    for (int k = 0; k < m_NK; k++)
                    {
                        values[c][i][k] = CheckValue(srcValues[c][idx][k], 0, 0, idx);
                    }
                }
            }
            return values;
        }

        public override void SetIC(float[][][] values)
        {
            m_model.SedimentModule.MassIC = values;
        }

        public override void UpdateCellLayerIC(float value, int clsIdx, int cellIdx, int lyrIdx)
        {
            m_model.SedimentModule.MassIC[clsIdx][cellIdx][lyrIdx] = value;
        }

        public override float[][][]? GetCellValues(double time, int timeIdx, int[]? cellIdx = null)
        {
            // size
            float[][][]? values = null;
            float[][][]? esbd = null;
            float[][][]? sedcon = null;
            int nc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            // The array is sized first because the water-column branch fills it in place. A
            // non-negative time replaces timeIdx with the output index for that time. With no
            // output attached, the index becomes -1, which selects the initial condition.
            ArrayResize.Resize3D(ref values, m_NC, nc, m_NK);

            // get data from either output file or initial condition
            if (time >= 0)
            {
                // get proper time index
                timeIdx = m_out == null ? -1 : m_out.TimeIndex(time, timeIdx);
            }

            //--load in output
            if (timeIdx <= 0 || m_out == null)
            {
                // Get  IC
                values = GetIC(cellIdx);
            }
            else if (timeIdx > 0)
            {
                // read in BED data
                if (m_model.SedimentModule.IsSedZLJ && m_model.Results.IsOutputSedZLJReady
                    && m_model.Results.OutputBedZLJ != null)
                {
                    // get data
                    values = m_model.Results.OutputBedZLJ.ReadCellBedOut(ID, timeIdx, cellIdx);
                    // if ZLJ file ont ready, get org file
                    if (values == null && m_model.Results.OutputBedORG != null)
                    {
                        // When the ZLJ bed output yields nothing, the ORG bed file is tried; if
                        // neither gives data, the result is null.
                        values = m_model.Results.OutputBedORG.GetCellBedMass(timeIdx, cellIdx);
                    }
                }
                else
                {
                    // getting ORG file data
                    if (m_model.Results.IsOutputBedReady && m_model.Results.OutputBedORG != null)
                    {
                        // The ORG bed file result is returned directly, skipping the water-column
                        // path.
                        return m_model.Results.OutputBedORG.GetCellBedMass(timeIdx, cellIdx);
                    }
                    // Else calculate from SEDCON and WATERVOL files
                    if (m_model.Results.IsOutputWCReady && m_model.Results.OutputWC != null)
                    {
                        // Without a bed file, masses are rebuilt from water-column output.
                        // Suspended_Bed fills the first m_NSED classes, and SedCon fills the next
                        // m_NSND, offset by m_NSED. Example: with m_NSED 2, SedCon class 0 lands
                        // in class 2.
                        esbd = m_model.Results.OutputWC.ReadCellData(Common.Enums.Parameters.Suspended_Bed, timeIdx, cellIdx);
                        sedcon = m_model.Results.OutputWC.ReadCellData(Common.Enums.Parameters.SedCon, timeIdx, cellIdx);
                    }
                    // Null is returned only when both reads are missing. If just one exists, the
                    // classes the other would fill keep whatever Resize3D put there.
                    if (esbd == null && sedcon == null) return null;
                    for (long i = 0; i < nc; i++)
                    {
                        if (esbd != null)
                        {
                            for (int s = 0; s < m_NSED; s++)
                            {
                                for (int k = 0; k < m_NK; k++)
                                    values[s][i][k] = esbd[s][i][k];
                            }
                        }
                        if (sedcon != null)
                        {
                            for (int s = 0; s < m_NSND; s++)
                            {
                                for (int k = 0; k < m_NK; k++)
                                    values[s + m_NSED][i][k] = sedcon[s][i][k];
                            }
                        }
                    }
                }
            }
            return values;
        }

        /// <summary>
        /// Returns an nc x nt x 3 array in which only the first slot of each time step is filled,
        /// holding the class-aggregated mass of the layer selection. The output file is opened only
        /// if it was closed on entry, and is closed again on every exit.
        /// </summary>
        public override float[][][]? GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, FieldRequest lyrOpts, int[]? cellIdx)
        {
            float[][][]? retValues = null;
            double[]? xdates = m_model.GetTimes(ID);
            timeIdxEnd = xdates != null ? Math.Min(timeIdxEnd, xdates.Length - 1) : timeIdxEnd;
            int nt = timeIdxEnd - timeIdxBegin + 1;
            int nc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            int i;
            float[][][]? tmpValues = null;
            int[]? topIdx = null;
            float[][]? thkValues = null;
            float waterDensity = 1000;
            ArrayResize.Resize3D(ref retValues, nc, nt, 3);
            bool opened = m_out == null ? false : m_out.IsOpened;
            if (m_out != null && !opened) m_out.Open();
            float[][][]? layValues;
            float[][]? classValues;
            double dtime;
            double endTime = m_model.JsonInputData.RunControl.Timing.EndTime;
            Utilities.isEscape = false;
            IODiagnostic.Instance.Reset(nt);
            for (int j = 0; j < nt; j++)
            {
                i = timeIdxBegin + j;
                dtime = xdates == null ? m_model.JsonInputData.RunControl.Timing.StartTime : xdates[i];

                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    // On escape the loop stops, and nt and timeIdxEnd are reduced to the steps
                    // already loaded.
                    nt = j;
                    timeIdxEnd = i - 1;
                    break;
                }

                // --get bed top
                var fieldData2D = (BedSedimentTop)m_model.GetParameter(Common.Enums.Parameters.BedSedimentLevel);
                topIdx = fieldData2D.GetBedTop(dtime, i, cellIdx);
                //--get bed layer thickness
                if (lyrOpts.LegacyLayerOption() == 0 || lyrOpts.LegacyLayerOption() == -5 || lyrOpts.LegacyLayerOption() == -6 || lyrOpts.LegacyLayerOption() == -8)
                {
                    // Thickness is read only for the legacy layer options 0, -5, -6 and -8; for
                    // other options, thkValues keeps its earlier value.
                    var fieldData1D = (BedSedimentThickness)m_model.GetParameter(Common.Enums.Parameters.BedSedimentThickness);
                    thkValues = fieldData1D.GetCellValues(dtime, i, cellIdx)[0];
                }

                // -- get all values
                tmpValues = GetCellValues(dtime, i, cellIdx);
                if (tmpValues == null)
                {
                    if (m_out != null && !opened) m_out.Close();
                    return null;
                }
                //--aggregate vertically
                layValues = VerticalAggregation.AggregationBedByLayer(m_model, lyrOpts.LegacyLayerOption(), lyrOpts.LegacyLevel(), topIdx, tmpValues, thkValues, cellIdx);
                // Layers are aggregated first, using the bed top and thickness. Classes are
                // aggregated next, with the class option and a waterDensity of 1000 passed to
                // VerticalAggregation.AggregationByClass.
                classValues = VerticalAggregation.AggregationByClass(m_model, layValues, lyrOpts.ClassOption, waterDensity, cellIdx);

                //-- save values
                for (int k = 0; k < nc; k++)
                {
                    int idx = cellIdx == null ? k : cellIdx[k];
                    retValues[k][j][0] = CheckValue(classValues[k][0], lyrOpts.LegacyLayerOption(), topIdx[k], idx);
                }
                IODiagnostic.Instance.UpdateProgress(nt, j, dtime, endTime);
            }
            if (m_out != null && !opened) m_out.Close();
            return retValues;
        }

        public override float[][]? GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[]? cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            // The first base call applies the requested class option.
            float[][]? values = base.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx);
            if (values == null) return null;

            // gte all class and layers
            FieldRequest classOption = lyrOpts with { ClassOption = 0 };
            // The aggregation is repeated with ClassOption 0, and its single row is kept as
            // valuesAllClasses to decide which cells hold any sediment.
            float[] valuesAllClasses = base.GetVerticallyAggregatedValues(time, timeIdx, classOption, cellIdx)[0];

            // retrieve bed layer depth
            var fieldData2D = (BedSedimentTop)m_model.GetParameter(Common.Enums.Parameters.BedSedimentLevel);
            int[] idxTmp = fieldData2D.GetBedTop(time, timeIdx, cellIdx);

            // save result
            for (int i = 0; i < values[0].Length; i++)
            {
                //--convert result to g/m^2, it was saved in Kg/m^2
                values[0][i] = values[0][i] / 1000;
                // Cells where that ClassOption 0 result is not positive become NaN even if the
                // selected value is nonzero. The rest are divided by 1000 and checked against the
                // bed top.
                if (valuesAllClasses[i] > 0)
                {
                    int idx = cellIdx == null ? i : cellIdx[i];
                    values[0][i] = CheckValue(values[0][i], lyrOpts.LegacyLayerOption(), idxTmp[i], idx);
                }
                else
                {
                    values[0][i] = float.NaN;
                }
            }
            return values;
        }

        public override float[][]? GetLayeredValues(double time, int timeIdx, FieldRequest lyrOpts, int[]? cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            // Base results are indexed by cell, then layer: the outer index ic walks cells, as its
            // use with cellIdx and idxTmp shows.
            float[][]? values = base.GetLayeredValues(time, timeIdx, lyrOpts, cellIdx);
            var fieldData2D = (BedSedimentTop)m_model.GetParameter(Common.Enums.Parameters.BedSedimentLevel);
            int[] idxTmp = fieldData2D.GetBedTop(time, timeIdx, cellIdx);

            // save result
            for (int ic = 0; ic < values.Length; ic++)
            {
                for (int il = 0; il < values[ic].Length; il++)
                {
                    int idx = cellIdx == null ? ic : cellIdx[ic];
                    // Each value is divided by 1000 and checked with its one-based layer number
                    // and the cell's bed top.
                    values[ic][il] = CheckValue(values[ic][il] / 1000, (il + 1), idxTmp[ic], idx);
                }
            }
            return values;
        }
    }
}
