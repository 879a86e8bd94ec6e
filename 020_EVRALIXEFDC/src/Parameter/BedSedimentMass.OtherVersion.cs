/*
 * Supplies bed sediment mass by class, cell and layer, taken from SedimentModule.MassIC at the
 * initial time and from whichever bed output reader is ready after that. GetCellValues picks the
 * source. It uses the ZLJ bed reader with a fallback to the original bed reader, or the original
 * bed reader alone, or the water-column reader, whose separate sediment and sand arrays are
 * stacked into one class dimension. The time-series view passes a factor of 1000 to class
 * aggregation, and the vertically aggregated and layered views divide base-class results by 1000.
 */
using EVRALIX.Common.Enums;
namespace EVRALIX.EFDC.Parameter
{
    public class BedSedimentMass : BedSediment
    {
        public BedSedimentMass(Model model)
         : base(model, Parameters.Bed_Mass)
        {
            this.Name = "Bed Mass";
            Desc = "Bed Sediment Mass";
            Abbr = "";

            m_units = [new ArealDensityKilogramPerSqMeter(), new ArealDensityKilogramPerSqMeter()];
        }

        public override float[][][] GetIC(int[] cellIdx = null)
        {
            // Values are copied one by one from a deep clone of MassIC into the array sized by
            // Resize3D, with layer option 0 in CheckValue.
            float[][][] ret = EVRALIX.Common.SystemHelpers.DeepCopyByExpressionTrees.DeepClone(m_model.SedimentModule.MassIC);
            int nCell = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            float[][][] newValues = null;
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref newValues, m_NC, nCell, m_NK);
            for (TIndex nc = 0; nc < m_NC; nc++)
            {
                for (TIndex ic = 0; ic < nCell; ic++)
                {
                    int i = (cellIdx == null) ? ic : cellIdx[ic];
                    for (TIndex k = 0; k < m_NK; k++)
                    {
                        newValues[nc][ic][k] = CheckValue(ret[nc][i][k], 0, 0, i);
                    }
                }
            }
            return newValues;
        }

        /// <summary>
        /// Stores the given array itself as MassIC; UpdateCellLayerIC then writes into that same
        /// array by class, cell and layer.
        /// </summary>
        public override void SetIC(float[][][] values)
        {
            m_model.SedimentModule.MassIC = values;
        }

        public override void UpdateCellLayerIC(float value, int clsIdx, int cellIdx, int lyrIdx)
        {
            m_model.SedimentModule.MassIC[clsIdx][cellIdx][lyrIdx] = value;
        }

        /// <summary>
        /// Returns [class][cell][layer] mass, or null when the chosen output has no data. A
        /// non-negative time is mapped to a stored time index through m_out, or to -1 without a
        /// reader; a negative time keeps the caller's index.
        /// </summary>
        public override float[][][] GetCellValues(double time, int timeIdx, int[] cellIdx = null)
        {
            float[][][] newValues = null;
            float[][][] dataSed = null, dataSnd = null;
            int nCell = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D<float>(ref newValues, m_NC, nCell, m_NK);

            if (time >= 0)
            {
                timeIdx = (m_out == null) ? -1 : m_out.TimeIndex(time, timeIdx, m_diag);
            }

            // A time index of -1 or 0 both fall back to the initial conditions.
            if ((timeIdx <= 0) || (m_out == null))
            {
                newValues = GetIC(cellIdx);
            }
            else if (timeIdx > 0)
            {
                // When ZLJ bed output is ready, its per-cell read is used; the original bed reader
                // is tried only if that read returns null.
                if (m_model.SedimentModule.IsSedZLJ && m_model.Results.IsOutputSedZLJReady && (m_model.Results.OutputBedZLJ != null))
                {
                    newValues = m_model.Results.OutputBedZLJ.ReadCellBedOut(ID, timeIdx, cellIdx);
                    if ((newValues == null) && (m_model.Results.OutputBedORG != null))
                    {
                        // Bank issues with original bed output file
                        newValues = m_model.Results.OutputBedORG.GetCellBedMass(timeIdx, cellIdx);
                    }
                }
                else
                {
                    if (m_model.Results.IsOutputBedReady && (m_model.Results.OutputBedORG != null))
                    {
                        // The original bed reader's result is returned as it is, without
                        // CheckValue and without the newValues array allocated above.
                        return m_model.Results.OutputBedORG.GetCellBedMass(timeIdx, cellIdx);
                    }
                    else if (m_model.Results.IsOutputWCReady && (m_model.Results.OutputWC != null))
                    {
                        // Water-column output keeps sediment and sand mass as separate parameters,
                        // and either one may be missing.
                        dataSed = m_model.Results.OutputWC.ReadCellData(Parameters.Bed_MassSed, timeIdx, cellIdx);
                        dataSnd = m_model.Results.OutputWC.ReadCellData(Parameters.Bed_MassSnd, timeIdx, cellIdx);
                    }
                    if ((dataSed == null) && (dataSnd == null))
                    {
                        return null;
                    }

                    // Sediment classes fill indexes 0 to m_NSED - 1 and sand follows. Example:
                    // with m_NSED 2 and m_NSND 3, sand class 0 lands at index 2. Classes whose
                    // array is missing are left as Resize3D set them.
                    for (TIndex ic = 0; ic < nCell; ic++)
                    {
                        if (dataSed != null)
                        {
                            for (TIndex nc = 0; nc < m_NSED; nc++)
                            {
                                for (TIndex k = 0; k < m_NK; k++)
                                {
                                    newValues[nc][ic][k] = dataSed[nc][ic][k];
                                }
                            }
                        }
                        if (dataSnd != null)
                        {
                            for (TIndex nc = 0; nc < m_NSND; nc++)
                            {
                                for (TIndex k = 0; k < m_NK; k++)
                                {
                                    newValues[nc + m_NSED][ic][k] = dataSnd[nc][ic][k];
                                }
                            }
                        }
                    }

                }

            }
            return newValues;
        }

        /// <summary>
        /// Produces a [cell][time][3] array but fills only the first slot of each step, with the
        /// result of the requested layer and class aggregation.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellIdx, EVRALIX.Common.Diagnostic.IODiagnostic m_diag = null)
        {
            float[][][] newValues = null;
            // note here that we only aggregate for layer
            // Get the meta data for times
            double[] times = m_model.GetTimes(ID, false);
            // if by some chance the user requests greater time index than available
            timeIdxEnd = (times != null) ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;
            int nTimes = timeIdxEnd - timeIdxBegin + 1;
            int nCell = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D<float>(ref newValues, nCell, nTimes, 3);

            bool isOpened = (m_out != null) && m_out.IsOpened;
            if ((m_out != null) && !isOpened)
            {
                m_out.Open();
            }

            float[][][] data = null;
            int[] bedTop = null;
            float[][] bedThick = null;
            float i2kg = 1000f;
            // Making the assumption that the numbers are in kg/m2

            if (m_diag != null)
            {
                m_diag.Reset(nTimes);
            }

            Utilities.isEscape = false;
            int timeIdx;
            double time;
            double tend = m_model.Timing.TEND;
            for (int ii = 0; ii < nTimes; ii++)
            {
                timeIdx = timeIdxBegin + ii;
                time = ((times == null) ? m_model.Timing.TBEGIN : times[timeIdx]);
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    nTimes = ii;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }

                BedSedimentTop mt = (BedSedimentTop)m_model.GetParameter(Parameters.Bed_Top);
                bedTop = mt.GetBedTop(time, timeIdx, cellIdx);
                // Layer options 0, -5, -6 and -8 also need per-layer thickness for aggregation;
                // with any other option bedThick stays null.
                if ((lyrOpts.LayerOption == 0) || (lyrOpts.LayerOption == -5) || (lyrOpts.LayerOption == -6) || (lyrOpts.LayerOption == -8))
                {
                    BedSedimentThickness mThick = (BedSedimentThickness)m_model.GetParameter(Parameters.Bed_Thick);
                    bedThick = mThick.GetCellValues(time, timeIdx, cellIdx)[0];
                }
                // A null read at any step closes the reader if it was opened here and abandons the
                // series.
                data = GetCellValues(time, timeIdx, cellIdx);
                if (data == null)
                {
                    if ((m_out != null) && !isOpened)
                    {
                        m_out.Close();
                    }
                    return null;
                }

                // Mass is first collapsed over layers using the layer option, level, bed top and
                // thickness, then over classes using the class option and the 1000 factor. Only
                // column 0 of the class result is kept.
                float[][][] dataNew = VerticalAggregation.AggregationBedByLayer(m_model, lyrOpts.LayerOption, lyrOpts.Level, bedTop, data, bedThick, cellIdx: cellIdx);
                float[][] valuesAll = VerticalAggregation.AggregationByClass(m_model, dataNew, lyrOpts.ClassOption, i2kg, cellIdx: cellIdx);
                for (int icell = 0; icell < nCell; icell++)
                {
                    int i = (cellIdx == null) ? icell : cellIdx[icell];
                    newValues[icell][ii][0] = CheckValue(valuesAll[icell][0], lyrOpts.LayerOption, bedTop[icell], i);
                }

                if (m_diag != null)
                {
                    m_diag.UpdateText(nTimes, ii, time, tend);
                }
            }

            if ((m_out != null) && !isOpened)
            {
                m_out.Close();
            }
            return newValues;
        }

        /// <summary>
        /// Returns one row holding the base aggregate for the requested class, divided by 1000. A
        /// second base aggregate over all classes serves only as a test: cells where that total is
        /// not positive get NaN.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);

            float[][] outData = base.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx);
            if (outData == null)
            {
                return null;
            }

            // Get total of all classes
            LayerOptions lyrOptsTmp = new LayerOptions();
            lyrOptsTmp.ClassOption = 0; // Get All Classes
            lyrOptsTmp.LayerOption = lyrOpts.LayerOption;
            lyrOptsTmp.Level = lyrOpts.Level;
            // bedThickness here holds the all-class mass aggregate from the base class, not values
            // from Bed_Thick.
            float[] bedThickness = base.GetVerticallyAggregatedValues(time, timeIdx, lyrOptsTmp, cellIdx)[0];

            // Get Bed Top
            BedSedimentTop mt = (BedSedimentTop)m_model.GetParameter(Parameters.Bed_Top);
            int[] bedTop = mt.GetBedTop(time, timeIdx, cellIdx);

            for (int i = 0; i < outData[0].Length; i++)
            {
                outData[0][i] = outData[0][i] / 1000f;
                if (bedThickness[i] > 0)
                {
                    int index = (cellIdx == null) ? i : cellIdx[i];
                    outData[0][i] = CheckValue(outData[0][i], lyrOpts.LayerOption, bedTop[i], index);
                }
                else
                {
                    outData[0][i] = Single.NaN;
                }
            }
            return outData;
        }

        /// <summary>
        /// Divides every layered value from the base class by 1000 and passes it through CheckValue
        /// with the 1-based layer number and the cell's bed top. Example: 2500 in the second layer
        /// reaches CheckValue as 2.5 with layer 2.
        /// </summary>
        public override float[][] GetLayeredValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            float[][] outData = base.GetLayeredValues(time, timeIdx, lyrOpts, cellIdx);
            BedSedimentTop mt = (BedSedimentTop)m_model.GetParameter(Parameters.Bed_Top);
            int[] bedTop = mt.GetBedTop(time, timeIdx, cellIdx);
            for (int icell = 0; icell < outData.Length; icell++)
            {
                for (int ilyr = 0; ilyr < outData[icell].Length; ilyr++)
                {
                    int index = (cellIdx == null) ? icell : cellIdx[icell];
                    outData[icell][ilyr] = CheckValue(outData[icell][ilyr] / 1000f, (ilyr + 1), bedTop[icell], index);
                }
            }

            return outData;
        }

    }
}
