/*
 * Presents bed sediment as mass fractions per class. The initial condition comes straight from
 * FractionIC, while time-varying fractions are derived from the BedSedimentMass parameter by
 * dividing the mass of the selected classes by the mass of all classes. GetTotalFraction does this
 * for one layer, all layers or the bed top layer, and hands layer option -7 to
 * GetTotalFractionThickness, which weights per-layer fractions by bed layer thickness. The time
 * series, aggregated and layered views all build on GetTotalFraction.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;
using System;
using System.Collections.Concurrent;
using System.ComponentModel.Design.Serialization;
using System.Linq;
using System.Runtime.ExceptionServices;

namespace EVRALIX.EFDC.Parameter
{
    public class BedSedimentFraction : BedSediment
    {
        public BedSedimentFraction(Model model) : base(model, Common.Enums.Parameters.BedSedimentFractionMass)
        {
            Name = "Bed Mass Fraction";
            Desc = "Bed Mass Fraction";
            Abbr = "";
            m_units = [new UnitFraction(), new UnitFraction()];
        }

        /// <summary>
        /// Builds an m_NC x nc x m_NK array from FractionIC in class, cell, layer order. With a
        /// cell subset, position i maps to grid cell cellIdx[i].
        /// </summary>
        public override float[][][] GetIC(int[]? cellIdx = null)
        {
            float[][][]? values = null;
            int nc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            ArrayResize.Resize3D(ref values, m_NC, nc, m_NK);
            for (int c = 0; c < m_NC; c++)
            {
                for (int i = 0; i < nc; i++)
                {
                    int idx = cellIdx == null ? i : cellIdx[i];
                    for (int k = 0; k < m_NK; k++)
                    {
                        values[c][i][k] = CheckValue(m_model.SedimentModule.FractionIC[c][idx][k], 0, 0, idx);
                    }
                }
            }
            return values;
        }

        public override void SetIC(float[][][] values)
        {
            m_model.SedimentModule.FractionIC = values;
        }

        public override void UpdateCellLayerIC(float value, int clsIdx, int cellIdx, int lyrIdx)
        {
            m_model.SedimentModule.FractionIC[clsIdx][cellIdx][lyrIdx] = value;
        }

        /// <summary>
        /// Returns one value per requested cell. For each layer it computes the share of the
        /// selected classes in that layer's total mass. VerticalAggregation.GetFractionThickness
        /// then combines those shares with the layer thicknesses, NSEDFLUME and level.
        /// </summary>
        public float[]? GetTotalFractionThickness(double time, int timeIdx, int ClsOpt, object? level = null, int[]? cellIdx = null)
        {
            float[]? values = null;
            int totClass = m_model.SedimentModule.SedOrg.TotalClassCount;
            int nc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            ArrayResize.Resize1D(ref values, nc);

            SedimentModule sedModule = m_model.SedimentModule;
            SedimentBed sedBed = m_model.SedimentBed;

            // Thickness comes from ThicknessIC at the initial time or when no output is attached.
            // Otherwise it comes from the BedSedimentThickness output at timeIdx for the requested
            // cells.
            float[][]? thkValues = null;
            // get bed layer thickness
            if (timeIdx <= 0 || m_out == null)
            {
                thkValues = m_model.SedimentModule.ThicknessIC;
            }
            else
            {
                var typeData = m_out.ReadData(Common.Enums.Parameters.BedSedimentThickness, timeIdx, cellIdx);
                thkValues = typeData[0];
            }


            int clsStart;
            int clsEnd;
            // A class option from 1 to TotalClassCount selects that single class as zero-based
            // ClsOpt - 1. Zero, negative or too-large values select all classes. Example: ClsOpt 2
            // gives clsStart 1 and clsEnd 2.
            if (ClsOpt < 1 || ClsOpt > totClass)
            {
                clsStart = 0;
                clsEnd = totClass;
            }
            else
            {
                clsStart = ClsOpt - 1;
                clsEnd = ClsOpt;
            }

            // get mass fraction
            BedSedimentMass fieldData = (BedSedimentMass)m_model.GetParameter(Common.Enums.Parameters.BedSedimentMass);
            // Mass per class, cell and layer comes from the BedSedimentMass parameter; if that is
            // null, the method returns null.
            float[][][]? dataValues = fieldData.GetValues(time, timeIdx, cellIdx);
            if (dataValues == null) return null;
            for (long i = 0; i < nc; i++)
            {
                float[]? pctFracTmp = new float[m_NK];
                // for each layer
                for (int il = 0; il < m_NK; il++)
                {
                    // The denominator always sums every class. With layer masses 3 and 1 in
                    // classes 1 and 2, ClsOpt 1 gives 3 / 4 = 0.75, and all classes give 1. A zero
                    // total gives 0 and a negative total gives NaN.
                    float ttlSandClayMass = 0;
                    // get total mass of all classes
                    for (int ic = 0; ic < totClass; ic++)
                    {
                        ttlSandClayMass += dataValues[ic][i][il];
                    }
                    // compute percent fraction
                    if (ttlSandClayMass > 0)
                    {
                        for (int ic = clsStart; ic < clsEnd; ic++)
                        {
                            pctFracTmp[il] += dataValues[ic][i][il] / ttlSandClayMass;
                        }
                    }
                    else if (ttlSandClayMass == 0)
                    {
                        pctFracTmp[il] = 0;
                    }
                    else
                    {
                        pctFracTmp[il] = float.NaN;
                    }
                }
                // ThicknessIC spans the whole grid, so it is indexed by grid cell. Thickness read
                // from output for a cell subset is already in subset order, which is why the two
                // cases use different indices.
                long thkIdx = cellIdx != null && (timeIdx <= 0 || m_out == null) ? cellIdx[i] : i;
                values[i] = VerticalAggregation.GetFractionThickness(m_model.SedimentBed.NSEDFLUME, m_NK, thkValues[thkIdx], pctFracTmp, level);
            }
            return values;
        }

        /// <summary>
        /// Returns, per requested cell, the fraction of the selected classes over a layer range.
        /// LyrOpt -7 delegates to the thickness-weighted version, and LyrOpt -2 uses each cell's
        /// bed top layer.
        /// </summary>
        public float[]? GetTotalFraction(double time, int timeIdx, int LyrOpt, int ClsOpt, object? level = null, int[]? cellIdx = null)
        {
            if (LyrOpt == -7)
            {
                return GetTotalFractionThickness(time, timeIdx, ClsOpt, level, cellIdx);
            }

            float[]? values = null;
            int totClass = m_model.SedimentModule.SedOrg.TotalClassCount;
            int nc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            ArrayResize.Resize1D(ref values, nc);

            SedimentModule sedModule = m_model.SedimentModule;
            SedimentBed sedBed = m_model.SedimentBed;
            // An AQ model is treated as having one bed layer, so every layer option except -2
            // reads only the first layer there.
            int totLyr = m_model.isAQModel ? 1 : m_NK;

            int lyrStart;
            int lyrEnd;
            // A layer option from 1 to totLyr picks that layer alone; anything else spans all
            // totLyr layers. When LyrOpt is -2, these bounds are replaced for each cell.
            if (LyrOpt < 1 || LyrOpt > totLyr)
            {
                lyrStart = 0;
                lyrEnd = totLyr;
            }
            else
            {
                lyrStart = LyrOpt - 1;
                lyrEnd = LyrOpt;
            }

            int clsStart;
            int clsEnd;
            if (ClsOpt < 1 || ClsOpt > totClass)
            {
                clsStart = 0;
                clsEnd = totClass;
            }
            else
            {
                clsStart = ClsOpt - 1;
                clsEnd = ClsOpt;
            }

            // get mass fraction
            BedSedimentMass fieldData = (BedSedimentMass)m_model.GetParameter(Common.Enums.Parameters.BedSedimentMass);
            float[][][]? dataValues = fieldData.GetValues(time, timeIdx, cellIdx);
            if (dataValues == null) return null;

            // bed top
            int[] topIdx = GetBedTop(time, timeIdx, cellIdx);
            for (long i = 0; i < nc; i++)
            {
                // use bed top instead of working layer
                if (LyrOpt == -2)
                {
                    // The bed top is taken as a one-based layer number: a top of 3 selects only
                    // the zero-based layer 2.
                    lyrStart = topIdx[i] - 1;
                    lyrEnd = topIdx[i];
                }
                // get sand clay total mass
                float ttlSandClayMass = 0;
                for (int il = lyrStart; il < lyrEnd; il++)
                {
                    for (int ic = 0; ic < totClass; ic++)
                    {
                        // Mass is summed over the chosen layers and all classes; the selected
                        // classes over the same layers are then divided by that sum. Example:
                        // class A masses 2 and 2 and class B masses 4 and 0 give A a fraction of
                        // (2 + 2) / 8 = 0.5.
                        ttlSandClayMass += dataValues[ic][i][il];
                    }
                }
                // compute percent fraction
                if (ttlSandClayMass > 0)
                {
                    for (int il = lyrStart; il < lyrEnd; il++)
                    {
                        for (int ic = clsStart; ic < clsEnd; ic++)
                        {
                            values[i] += dataValues[ic][i][il] / ttlSandClayMass;
                        }
                    }
                }
                else if (ttlSandClayMass == 0)
                {
                    // Empty cells report 0 and a negative total reports NaN, the same convention
                    // as the thickness-weighted version.
                    values[i] = 0;
                }
                else
                {
                    values[i] = float.NaN;
                }
            }
            return values;
        }

        /// <summary>
        /// Returns an nc x nt x 1 array of fractions per cell and time step. Output is opened only
        /// if it was closed on entry, and is closed again on every exit, so the caller's open state
        /// is kept.
        /// </summary>
        public override float[][][]? GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, FieldRequest lyrOpts, int[]? cellIdx)
        {
            float[][][]? values = null;
            double[]? xdates = m_model.GetTimes(ID);
            // The end index is clipped to the last available output time. Without output times,
            // every step uses the run start time.
            timeIdxEnd = xdates != null ? Math.Min(timeIdxEnd, xdates.Length - 1) : timeIdxEnd;
            int nt = timeIdxEnd - timeIdxBegin + 1;
            int nc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            ArrayResize.Resize3D(ref values, nc, nt, 1); ;
            int i;
            bool opened = m_out == null ? false : m_out.IsOpened;
            if (m_out != null && !opened) m_out.Open();
            float[]? tmpValue = null;
            IODiagnostic.Instance.Reset(nt);
            Utilities.isEscape = false;
            double dtime;
            double endTime = m_model.JsonInputData.RunControl.Timing.EndTime;
            for (int j = 0; j < nt; j++)
            {
                i = timeIdxBegin + j;
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    // When the user escapes, nt and timeIdxEnd are cut back to the last completed
                    // step, so the caller knows how far the loaded rows reach.
                    nt = j;
                    timeIdxEnd = i - 1;
                    break;
                }

                dtime = xdates == null ? m_model.JsonInputData.RunControl.Timing.StartTime : xdates[i];
                //aggregate vertically
                tmpValue = GetTotalFraction(dtime, i, lyrOpts.LegacyLayerOption(), lyrOpts.ClassOption, lyrOpts.LegacyLevel(), cellIdx);
                if (tmpValue == null)
                {
                    if (m_out != null && !opened) m_out.Close();
                    return null;
                }

                // -- save values
                // retrieve bed layer depth
                var fieldData2D = (BedSedimentTop)m_model.GetParameter(Common.Enums.Parameters.BedSedimentLevel);
                // The bed top per cell for this time step is passed to CheckValue together with
                // the legacy layer option.
                int[] idxTmp = fieldData2D.GetBedTop(dtime, i, cellIdx);
                for (int k = 0; k < nc; k++)
                {
                    int idx = cellIdx == null ? k : cellIdx[k];
                    values[k][j][0] = CheckValue(tmpValue[k], lyrOpts.LegacyLayerOption(), idxTmp[k], idx);
                }
                IODiagnostic.Instance.UpdateProgress(nt, j, dtime, endTime);
            }
            if (m_out != null && !opened) m_out.Close();
            return values;
        }

        public override float[][]? GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[]? cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            float[][]? values = new float[1][];
            values[0] = GetTotalFraction(time, timeIdx, lyrOpts.LegacyLayerOption(), lyrOpts.ClassOption, lyrOpts.LegacyLevel(), cellIdx);
            ProcessData(values, time, timeIdx, lyrOpts, cellIdx);
            return values;
        }

        public override float[][]? GetLayeredValues(double time, int timeIdx, FieldRequest lyrOpts, int[]? cellIdx = null)
        {
            if (lyrOpts.ClassOption > m_NC) return null;
            timeIdx = GetTimeIdx(time, timeIdx);
            float[][][]? values = GetValues(time, timeIdx, cellIdx);
            if (lyrOpts.ClassOption > 0)
            {
                // For a single class, the per-layer values from GetValues are returned as they
                // are, without CheckValue.
                return values[lyrOpts.ClassOption - 1];
            }

            // compute each layer fraction
            int nc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][] values2 = ArrayResize.New<float>(nc, m_NK);

            // get bottom cell for later filling missing areas
            var fieldData2D = (BedSedimentTop)m_model.GetParameter(Common.Enums.Parameters.BedSedimentLevel);
            int[] idxTmp = fieldData2D.GetBedTop(time, timeIdx, cellIdx);
            float[]? fraction = null;
            for (int l = 0; l < m_NK; l++)
            {
                // With class option 0 or below, GetTotalFraction selects all classes, so each
                // layer gets 1 where it holds mass and 0 where it is empty. The layer number is
                // passed one-based.
                fraction = GetTotalFraction(time, timeIdx, (l + 1), lyrOpts.ClassOption, lyrOpts.LegacyLevel(), cellIdx);
                for (int i = 0; i < nc; i++)
                {
                    int idx = cellIdx == null ? i : cellIdx[i];
                    values2[i][l] = CheckValue(fraction[i], (l + 1), idxTmp[i], idx);
                }
            }
            return values2;
        }
    }
}
