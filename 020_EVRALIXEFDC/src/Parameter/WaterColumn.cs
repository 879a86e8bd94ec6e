/*
 * Provides base behaviour for water-column parameters: one class by default, KC layers and values
 * read from the water-column output. GetValues returns initial conditions at step 0 or earlier and
 * the stored field afterwards. GetLayeredValues turns that into one profile per cell, either a
 * chosen class or a NaN-skipping sum of classes. GetTimeSeriesValues repeats this for each step
 * and collapses every profile with VerticalAggregation, or uses a boundary-withdrawal value for
 * option -4. Subclasses such as Salinity supply initial conditions by overriding GetIC and SetIC.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;
using System;
using System.Linq;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// EFDC WC Variable
    /// </summary>
    public class WaterColumn : Parameter
    {
        public WaterColumn(Model model, Parameters id)
            : this(model, id, true)
        {
        }
        /// <summary>
        /// register goes to the base Parameter; the public constructor always passes true.
        /// </summary>
        protected WaterColumn(Model model, Parameters id, bool register)
            : base(model, id, register)
        {
            Group = Group.Physical;
            m_NC = 1;
            m_NK = model.Grid.KC;
            m_units = new Units[]
            {
                new UnitDensityMilligramPerLiter(),
                new UnitDensityMilligramPerLiter()
            };
            m_out = model.Results.OutputWC;
            // m_prefixNameHF is the prefix for high-frequency file names, and m_ValidMin sets zero
            // as the lowest valid value.
            m_prefixNameHF = "HFRE_WC_";
            m_ValidMin = 0f;

            m_3D = View3DType.VolumeWC;

            ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_VP | Parameter.VIEW_LP | Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        #region GET DATA

        /// <summary>
        /// No initial conditions here, so GetValues yields null at step 0 unless a subclass
        /// overrides this.
        /// </summary>
        public override float[][][] GetIC(int[] cellIdx = null)
        {
            return null;
        }

        public override void SetIC(float[][][] values)
        {
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            float[][][] res = null;

            // GetTimeIdx resolves the step from time and timeIdx. Step 0 or below means initial
            // conditions; a later step with no output file yields null.
            timeIdx = GetTimeIdx(time, timeIdx);
            if (timeIdx <= 0)
            {
                res = GetIC(cellIdx);
            }
            else if (timeIdx > 0 && m_out != null)
            {
                res = m_out.ReadData(ID, timeIdx, cellIdx);
            }

            return res;
        }

        /// <summary>
        /// Returns res[cell][layer] for the requested cells. ClassOption 0 sums all classes and n
        /// &gt; 0 picks class n counted from 1. An option above m_NC returns null.
        /// </summary>
        public override float[][] GetLayeredValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            if (lyrOpts.ClassOption > m_NC)
            {
                return null;
            }
            float[][][] value = GetValues(time, timeIdx, cellIdx);
            int cell;
            int nCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][] res = null;
            Cell cel = null;
            ArrayResize.Resize2D<float>(ref res, nCells, m_NK);

            if (value != null)
            {
                for (int i = 0; i < nCells; i++)
                {
                    cell = cellIdx == null ? i : cellIdx[i];
                    cel = m_model.Grid.Cells[cell];
                    // Each row starts new and zeroed, and the layer loop begins at KL − 1, so the
                    // layers before it stay 0. Example: KL = 3 with KC = 5 fills layers 2 to 4.
                    res[i] = new float[m_NK];
                    for (int layer = cel.KL - 1; layer < m_NK; layer++)
                    {
                        if (lyrOpts.ClassOption > 0)
                        {
                            res[i][layer] += value[lyrOpts.ClassOption - 1][i][layer];
                        }
                        else
                        {
                            if (m_NC > 0)
                            {
                                res[i][layer] = 0;
                                // NaN classes are skipped. Class values 1.5 and NaN sum to 1.5,
                                // and all NaN gives 0.
                                for (int cls = 0; cls < m_NC; cls++)
                                {
                                    if (!float.IsNaN(value[cls][i][layer]))
                                    {
                                        res[i][layer] += value[cls][i][layer];
                                    }
                                }
                            }
                            else
                            {
                                if (!float.IsNaN(value[0][i][layer]))
                                {
                                    res[i][layer] += value[0][i][layer];
                                }
                            }
                        }
                    }
                }

                return res;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// cellIdx must not be null, since its Length sizes the result. Returns
        /// res[cell][step][slot].
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, FieldRequest lyrOpts, int[] cellIdx)
        {
            float[][][] res = null;
            int length = cellIdx.Length;
            int tDD, cell;
            float[][] resDD = null;

            float[] dep = null;
            float[] bLev = null;
            bool outOpened = false;
            bool wsOpened = false;

            OutputWS wsOut = m_model.Results.OutputWS;
            // Both outputs are opened if needed, and the close at the end applies only to the ones
            // opened here.
            if (m_out != null)
            {
                outOpened = m_out.IsOpened;
                if (!outOpened)
                {
                    m_out.Open();
                }
            }

            if (wsOut != null)
            {
                wsOpened = wsOut.IsOpened;
            }
            if (!wsOpened && wsOut != null)
            {
                wsOut.Open();
            }

            // Times come from the output file; if there are none, the method returns null.
            double[] times = m_out?.ReadTimes(false);
            if (times == null || !times.Any())
                return res;

            // Both ends are clamped into the stored range. Example: 5 stored times with begin 8
            // and end 9 both become 4, giving one step.
            timeIdxEnd = times != null ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;
            if (timeIdxBegin >= times.Length)
            {
                timeIdxBegin = times.Length - 1;
            }
            int timeLength = timeIdxEnd - timeIdxBegin + 1;
            ArrayResize.Resize3D<float>(ref res, length, timeLength, 3);

            double time = times == null ? m_model.JsonInputData.RunControl.Timing.StartTime : times[timeIdxBegin];
            double eTime = times == null ? m_model.JsonInputData.RunControl.Timing.EndTime : times[timeIdxEnd];

            IODiagnostic.Instance.Reset(timeLength);
            Utilities.isEscape = false;
            for (int i = 0; i < timeLength; i++)
            {
                tDD = timeIdxBegin + i;
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    timeLength = i;
                    timeIdxEnd = tDD - 1;
                    break;
                }
                time = times == null ? m_model.JsonInputData.RunControl.Timing.StartTime : times[tDD];
                dep = m_model.Results.GetWaterDepth(time, tDD, cellIdx);
                if (lyrOpts.LegacyLayerOption() == -3)
                {
                    bLev = m_model.Results.GetBottomElevation(time, tDD, cellIdx);
                }

                // For option -4, a single withdrawal value is computed from the layered values of
                // the boundary cells and written to slot 0 of every requested cell.
                if (lyrOpts.LegacyLayerOption() == -4)
                {
                    var bcCells = BCGroup.GetBCCells(m_model);
                    var valueTemp = GetLayeredValues(-1, tDD, lyrOpts, bcCells);
                    var resValue = GetValue_Withdrawal(m_model, time, BCGroup, tDD, valueTemp);
                    // A null read ends the series early with timeLength and timeIdxEnd cut back to
                    // the completed steps.
                    if (valueTemp == null)
                    {
                        timeLength = i;
                        timeIdxEnd = tDD - 1;
                        break;
                    }

                    for (int j = 0; j < length; j++)
                    {
                        cell = cellIdx == null ? j : cellIdx[j];
                        Cell cel = m_model.Grid.Cells[cell];

                        float depCel = dep != null ? dep[j] : cel.Depth;
                        res[j][i][0] = resValue;

                        for (int i1 = 0; i1 < res[j][i].Length; i1++)
                        {
                            // A depth at or below HOFF turns every slot into NaN, even when that
                            // depth is the cell's static Depth.
                            if (depCel <= m_model.HOFF)
                            {
                                res[j][i][i1] = float.NaN;
                            }
                        }
                    }
                }
                else
                {
                    // Otherwise each cell's profile is collapsed by AggregationWCbyCell. Its
                    // result replaces the row, so the returned array's length sets how many slots
                    // the NaN loop covers.
                    resDD = GetLayeredValues(-1, tDD, lyrOpts, cellIdx);
                    if (resDD == null)
                    {
                        timeLength = i;
                        timeIdxEnd = tDD - 1;
                        break;
                    }

                    for (int j = 0; j < length; j++)
                    {
                        cell = cellIdx == null ? j : cellIdx[j];
                        Cell cel = m_model.Grid.Cells[cell];

                        float depCel = dep != null ? dep[j] : cel.Depth;
                        float bLevCel = bLev != null ? bLev[j] : cel.BELV;

                        res[j][i] = VerticalAggregation.AggregationWCbyCell(m_model, cel, lyrOpts.LegacyLayerOption(), resDD[j], depCel, bLevCel, lyrOpts.LegacyLevel());

                        for (int i1 = 0; i1 < res[j][i].Length; i1++)
                        {
                            if (depCel <= m_model.HOFF)
                            {
                                res[j][i][i1] = float.NaN;
                            }
                        }
                    }
                }
                // Progress reports the current step's time against the end time eTime.
                IODiagnostic.Instance.UpdateProgress(timeLength, i, time, eTime);
            }

            if (m_out != null && !outOpened)
            {
                m_out.Close();
            }
            if (!wsOpened && wsOut != null)
            {
                wsOut.Close();
            }

            return res;
        }

        #endregion
    }
}
