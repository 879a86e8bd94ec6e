/*
 * Derives a discharge-like magnitude for each cell and layer from the model's horizontal velocity
 * components. Every query path follows the same steps: a snapshot, a vertically aggregated map, a
 * stored time series, a boundary-withdrawal series or a high-frequency point series. Each path
 * reads u and v and solves them into two local components using the cell coefficients CUE, CUN,
 * CVE and CVN. It then adds the absolute products of those components with DX or DY and a
 * thickness taken from the water depth. A depth at or below m_model.HOFF gives NaN instead of a
 * number.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.FieldData;
using System;

namespace EVRALIX.EFDC.Parameter
{
    public class FlowDischarge : VelocityVector
    {
        public FlowDischarge(Model model)
            : base(model, Parameters.Flow)
        {
            Name = "Flow";
            Desc = "Discharge";
            Abbr = "";

            // One class with KC values per cell. The velocity output assigned to m_out below is
            // the source that GetCellValues and the time-series paths read from.
            m_NC = 1;
            m_NK = model.Grid.KC;
            m_vertical = VerticalKind.Depth;
            m_units = new Common.UnitConversion.Units[]
            {
                new Common.UnitConversion.UnitFlowCubicMeterPerSecond(),
                new Common.UnitConversion.UnitFlowCubicFootPerSecond()
            };
            m_out = model.Results.OutputVel;
            m_3D = View3DType.VolumeWC;

            ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_VP | Parameter.VIEW_LP | Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;

        }

        #region GET DATA

        /// <summary>
        /// Returns res[0][position][layer]. Velocities come from the base snapshot, or from
        /// GetCellValues when specific cells are asked for, so value[0] and value[1] are indexed by
        /// position in cellIdx, not by grid cell number.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            float[][][] value = base.GetValues(time, timeIdx, cellIdx);
            float[][][] res = null;

            float u = 0f, v = 0f, x = 0f, aledv = 0f;
            int nCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            timeIdx = GetTimeIdx(time, timeIdx);

            VelocityVector vel = (VelocityVector)m_model.GetParameter(Parameters.Velocity);

            if (cellIdx != null)
            {
                value = GetCellValues(time, timeIdx, cellIdx);
            }

            float area = 0f;
            float[] dep = null;
            // Depth is fetched for the same cells in the same order. When it is null, each cell's
            // static Depth is used and no cell is turned into NaN.
            dep = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
            ArrayResize.Resize3D<float>(ref res, m_NC, nCells, m_NK);
            int idx = 0;

            for (int i = 0; i < nCells; i++)
            {
                // idx maps the loop position to a grid cell. The value and dep arrays use i, while
                // Grid.Cells uses idx.
                idx = cellIdx == null ? i : cellIdx[i];
                Cell cel = m_model.Grid.Cells[idx];
                for (int k = 0; k < m_model.Grid.KC; k++)
                {
                    float depCel = dep != null ? dep[i] : cel.Depth;

                    u = value[0][i][k];
                    v = value[1][i][k];
                    // Solves u = x·CUE + aledv·CVE and v = x·CUN + aledv·CVN for aledv by Cramer's
                    // rule; the denominator is the determinant CUE·CVN − CVE·CUN. With CUE = CVN =
                    // 1 and CUN = CVE = 0, this gives aledv = v and then x = u.
                    aledv = -(-v * cel.CUE + u * cel.CUN) / (-cel.CVE * cel.CUN + cel.CVN * cel.CUE);
                    // When CVE is more than a thousand times CUE in size, dividing by CUE is
                    // avoided and v is taken as x directly.
                    if (Math.Abs(cel.CVE / cel.CUE) > 1000.0)
                    {
                        x = v;
                    }
                    else
                    {
                        x = (u - aledv * cel.CVE) / cel.CUE;
                    }
                    // Thickness of layer k is the depth scaled by GlobalDzc[k].
                    float dz = depCel * m_model.Grid.ControlData.GridVertical.GlobalDzc[k];

                    // Example: DX = 10, DY = 20, dz = 3, aledv = 1 and x = 2 give |10·3·1| +
                    // |20·3·2| = 30 + 120 = 150. The absolute values make the sign of either
                    // component irrelevant.
                    area = Math.Abs(cel.DX * dz * aledv) + Math.Abs(cel.DY * dz * x);

                    res[0][i][k] = dep != null && dep[i] <= m_model.HOFF ? float.NaN : area;
                }
            }

            return res;
        }

        /// <summary>
        /// Column or single-layer discharge for every grid cell, or for the cells in cellIdx in
        /// that order. Returns null when no water depth
        /// is available, since depth scales every area.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            int nCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[] res = new float[nCells];
            float u = 0f, v = 0f, x = 0f, aledv = 0f, area = 0f;

            float[] dep = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
            if (dep == null) return null;
            timeIdx = GetTimeIdx(time, timeIdx);
            // Layer aggregation is delegated to the VelVec parameter with the same lyrOpts, so
            // value[0][i] and value[1][i] are already one u and one v per requested cell.
            VelocityVector vel = (VelocityVector)m_model.GetParameter(Parameters.VelVec);
            float[][] value = vel.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx);

            int index = 0;

            for (int i = 0; i < nCells; i++)
            {
                index = cellIdx == null ? i : cellIdx[i];
                Cell cel = m_model.Grid.Cells[index];
                // Past the early return dep is non-null, so depCel is always dep[i] here.
                float depCel = dep != null ? dep[i] : cel.Depth;

                u = value[0][i];
                v = value[1][i];
                aledv = -(-v * cel.CUE + u * cel.CUN) / (-cel.CVE * cel.CUN + cel.CVN * cel.CUE);
                if (Math.Abs(cel.CVE / cel.CUE) > 1000.0)
                {
                    x = v;
                }
                else
                {
                    x = (u - aledv * cel.CVE) / cel.CUE;
                }

                // Option 0 uses the full depth. A positive option n selects layer n counted from
                // 1, so option 1 reads GlobalDzc[0].
                if (lyrOpts.LegacyLayerOption() == 0)
                {
                    area = Math.Abs(cel.DX * depCel * aledv) + Math.Abs(cel.DY * depCel * x);
                }
                else if (lyrOpts.LegacyLayerOption() > 0)
                {
                    int layer = lyrOpts.LegacyLayerOption() - 1;
                    float dz = depCel * m_model.Grid.ControlData.GridVertical.GlobalDzc[layer];
                    area = Math.Abs(cel.DX * dz * aledv) + Math.Abs(cel.DY * dz * x);
                }

                res[i] = dep != null && depCel <= m_model.HOFF ? float.NaN : area;
            }

            // Wrapped as a single class row so the result matches the [class][cell] shape.
            return new float[][] { res };
        }

        /// <summary>
        /// Returns res[cell][step][slot] with three slots per step, of which only slot 0 is filled
        /// with discharge. Layer option -4 switches to the boundary-withdrawal series.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, FieldRequest lyrOpts, int[] cellIdx)
        {
            if (lyrOpts.LegacyLayerOption() == -4)
            {
                return GetTS_Withdrawal(timeIdxBegin, ref timeIdxEnd, lyrOpts, cellIdx);
            }

            // timeIdxEnd is clamped to the last stored time and written back through ref. Example:
            // 50 stored times and a requested end of 80 give 49. With no time list, StartTime is
            // used for every step.
            double[] times = m_model.GetTimes(ID, false, -1);
            timeIdxEnd = times != null ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;

            int timeLength = timeIdxEnd - timeIdxBegin + 1;
            int nCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            int tDD, cell;
            float[][][] res = null;
            float[][] value = new float[2][];
            float[][][] valueTemp = null;

            float[] dep = null;
            float[] bLev = null;
            float u = 0.0f, v = 0.0f;
            float x = 0f, aledv = 0f, area = 0f;

            ArrayResize.Resize3D<float>(ref res, nCells, timeLength, 3);

            // b and b3 record whether the velocity and water-surface outputs were already open.
            // Both the null return and the normal exit close only the ones this method opened.
            bool b = m_out != null ? m_out.IsOpened : false;
            if (m_out != null && !b)
            {
                m_out.Open();
            }

            bool b3 = m_model.Results.OutputWS != null && m_model.Results.OutputWS.IsOpened ? true : false;
            if (m_model.Results.OutputWS != null && !b3)
            {
                m_model.Results.OutputWS.Open();
            }

            // isEscape is cleared so an earlier cancellation does not stop this run at once.
            IODiagnostic.Instance.Reset(timeLength);
            Utilities.isEscape = false;
            for (int i = 0; i < timeLength; i++)
            {
                tDD = timeIdxBegin + i;
                // On cancel, timeLength and timeIdxEnd shrink to the steps completed. res keeps
                // its full allocated length, so later rows stay as allocated.
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    timeLength = i;
                    timeIdxEnd = tDD - 1;
                    break;
                }
                double time = times == null ? m_model.JsonInputData.RunControl.Timing.StartTime : times[tDD];
                dep = m_model.Results.GetWaterDepth(time, tDD, cellIdx);
                // Bottom elevation is read only for option -3. For other options,
                // AggregationWCbyCell receives the cell's BELV.
                if (lyrOpts.LegacyLayerOption() == -3)
                {
                    bLev = m_model.Results.GetBottomElevation(-1, tDD, cellIdx);
                }
                // Time -1 leaves the step index tDD to select the snapshot. A null read abandons
                // the whole series after closing what was opened here.
                valueTemp = GetCellValues(-1, tDD, cellIdx);
                if (valueTemp == null)
                {
                    if (m_out != null && !b)
                    {
                        m_out.Close();
                    }
                    if (m_model.Results.OutputWS != null && !b3)
                    {
                        m_model.Results.OutputWS.Close();
                    }
                    return null;
                }

                for (int j = 0; j < nCells; j++)
                {
                    cell = cellIdx == null ? j : cellIdx[j];
                    Cell cel = m_model.Grid.Cells[cell];

                    float depCel = dep != null ? dep[j] : cel.Depth;
                    float bLevCel = bLev != null ? bLev[j] : cel.BELV;

                    // Each component's layer profile is collapsed with the same option and level,
                    // and only the first element of each result is used as u or v.
                    value[0] = VerticalAggregation.AggregationWCbyCell(m_model, cel, lyrOpts.LegacyLayerOption(), valueTemp[0][j], depCel, bLevCel, lyrOpts.LegacyLevel());
                    value[1] = VerticalAggregation.AggregationWCbyCell(m_model, cel, lyrOpts.LegacyLayerOption(), valueTemp[1][j], depCel, bLevCel, lyrOpts.LegacyLevel());

                    u = value[0][0];
                    v = value[1][0];
                    aledv = -(-v * cel.CUE + u * cel.CUN) / (-cel.CVE * cel.CUN + cel.CVN * cel.CUE);
                    if (Math.Abs(cel.CVE / cel.CUE) > 1000.0)
                    {
                        x = v;
                    }
                    else
                    {
                        x = (u - aledv * cel.CVE) / cel.CUE;
                    }

                    if (lyrOpts.LegacyLayerOption() == 0)
                    {
                        area = Math.Abs(cel.DX * depCel * aledv) + Math.Abs(cel.DY * depCel * x);
                    }
                    else if (lyrOpts.LegacyLayerOption() > 0)
                    {
                        int layer = lyrOpts.LegacyLayerOption() - 1;
                        float dz = depCel * m_model.Grid.ControlData.GridVertical.GlobalDzc[layer];
                        area = Math.Abs(cel.DX * dz * aledv) + Math.Abs(cel.DY * dz * x);
                    }

                    // Slot 0 receives the area. A depth at or below HOFF then sets all three slots
                    // to NaN, even when that depth is the cell's static Depth.
                    for (int i1 = 0; i1 < res[j][i].Length; i1++)
                    {
                        if (i1 == 0)
                        {
                            res[j][i][i1] = dep != null && depCel <= m_model.HOFF ? float.NaN : area;
                        }

                        if (depCel <= m_model.HOFF)
                        {
                            res[j][i][i1] = float.NaN;
                        }
                    }
                }
                IODiagnostic.Instance.UpdateProgress(timeLength, i, time, times == null ? m_model.JsonInputData.RunControl.Timing.EndTime : times[timeIdxEnd]);
            }

            if (m_out != null && !b)
            {
                m_out.Close();
            }
            if (m_model.Results.OutputWS != null && !b3)
            {
                m_model.Results.OutputWS.Close();
            }

            return res;
        }

        #endregion

        #region Special Layer Options
        /// <summary>
        /// Fills the same [cell][step][3] layout as GetTimeSeriesValues, but u and v come from the
        /// boundary cells of BCGroup. Every requested cell therefore gets the same velocity pair
        /// and differs only through its own coefficients, DX, DY and depth. Returns null when there
        /// is no velocity output.
        /// </summary>
        private float[][][] GetTS_Withdrawal(int timeIdxBegin, ref int timeIdxEnd, FieldRequest lyrOpts, int[] cellIdx, IODiagnostic m_diag = null)
        {
            if (m_out == null)
            {
                return null;
            }
            double[] times = m_model.GetTimes(ID);
            timeIdxEnd = times != null ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;

            int timeLength = timeIdxEnd - timeIdxBegin + 1;
            int nCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            int tDD, cell;
            float[][][] res = null;
            float[][] value = null;
            float[][][] valueTemp = null;
            ArrayResize.Resize2D<float[]>(ref res, 3, 3);

            float[] dep = null;
            float[] bLev = null;

            float u = 0.0f, v = 0.0f;
            float x = 0f, aledv = 0f, area = 0f;

            ArrayResize.Resize3D<float>(ref res, nCells, timeLength, 3);

            // b1 and b3 remember the open state so only outputs opened here are closed at the end.
            bool b1 = m_out.IsOpened;
            if (!b1)
            {
                m_out.Open();
            }

            bool b3 = m_model.Results.OutputWS != null && m_model.Results.OutputWS.IsOpened ? true : false;
            if (m_model.Results.OutputWS != null && !b3)
            {
                m_model.Results.OutputWS.Open();
            }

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
                // Without a time list, every step reads index 0 at StartTime.
                tDD = times == null ? 0 : tDD;
                double time = times == null ? m_model.JsonInputData.RunControl.Timing.StartTime : times[tDD];
                dep = m_model.Results.GetWaterDepth(time, tDD, cellIdx);
                var bcCells = BCGroup.GetBCCells(m_model);
                valueTemp = GetCellValues(-1, tDD, bcCells);

                // A failed read ends the series early with the steps already done, instead of
                // returning null as GetTimeSeriesValues does.
                if (valueTemp == null)
                {
                    timeLength = i;
                    timeIdxEnd = tDD - 1;
                    break;
                }

                value = new float[2][];
                // GetValue_Withdrawal reduces each component over the boundary cells to a single
                // number for this time.
                value[0] = new float[] { GetValue_Withdrawal(m_model, time, BCGroup, tDD, valueTemp[0]) };
                value[1] = new float[] { GetValue_Withdrawal(m_model, time, BCGroup, tDD, valueTemp[1]) };

                for (int j = 0; j < nCells; j++)
                {
                    cell = cellIdx == null ? j : cellIdx[j];
                    Cell cel = m_model.Grid.Cells[cell];

                    float depCel = dep != null ? dep[j] : cel.Depth;

                    u = value[0][0];
                    v = value[1][0];
                    aledv = -(-v * cel.CUE + u * cel.CUN) / (-cel.CVE * cel.CUN + cel.CVN * cel.CUE);
                    if (Math.Abs(cel.CVE / cel.CUE) > 1000.0)
                    {
                        x = v;
                    }
                    else
                    {
                        x = (u - aledv * cel.CVE) / cel.CUE;
                    }

                    if (lyrOpts.LegacyLayerOption() == 0)
                    {
                        area = Math.Abs(cel.DX * depCel * aledv) + Math.Abs(cel.DY * depCel * x);
                    }
                    else if (lyrOpts.LegacyLayerOption() > 0)
                    {
                        int layer = lyrOpts.LegacyLayerOption() - 1;
                        float dz = depCel * m_model.Grid.ControlData.GridVertical.GlobalDzc[layer];
                        area = Math.Abs(cel.DX * dz * aledv) + Math.Abs(cel.DY * dz * x);
                    }

                    // Same rule as the main series: the area goes into slot 0, and a depth at or
                    // below HOFF turns every slot into NaN.
                    for (int i1 = 0; i1 < res[j][i].Length; i1++)
                    {
                        if (i1 == 0)
                        {
                            res[j][i][i1] = dep != null && depCel <= m_model.HOFF ? float.NaN : area;
                        }

                        if (depCel <= m_model.HOFF)
                        {
                            res[j][i][i1] = float.NaN;
                        }

                        for (int i2 = 0; i2 < res[j][i].Length; i2++)
                        {
                            if (depCel <= m_model.HOFF)
                            {
                                res[j][i][i2] = float.NaN;
                            }
                        }
                    }
                }
                IODiagnostic.Instance.UpdateProgress(timeLength, i, time, times == null ? m_model.JsonInputData.RunControl.Timing.EndTime : times[timeIdxEnd]);
            }

            if (!b1)
            {
                m_out.Close();
            }
            if (m_model.Results.OutputWS != null && !b3)
            {
                m_model.Results.OutputWS.Close();
            }

            return res;
        }



        #endregion

        #region HIGH FREQUENCY
        /// <summary>
        /// Reads one cell's discharge from its high-frequency file. Returns res[snapshot][3] with
        /// slot 0 filled for snapshots inside the time window, and hands back the file's time list
        /// through times.
        /// </summary>
        public override float[][] GetTimeSeriesValuesHF(double timeBegin, double timeEnd, ref double[] times, float Tolerance, FieldRequest lyrOpts, Cell cell, Output outputHF, OutputHF_HYD outputHydHF)
        {
            float[][] res = null;
            int index, queryLocation;
            float[][] value = null;
            float u = 0.0f, v = 0.0f;
            float x = 0f, aledv = 0f, area = 0f;

            // GetLocationHF gives the subset index and the cell's position within it. int.MinValue
            // means the cell belongs to no subset.
            queryLocation = Parameter.GetLocationHF(cell, m_model, out index);
            if (queryLocation == int.MinValue)
            {
                return null;
            }

            float depth;
            float belv;
            // The number of named cells in the subset tells the reader how many points each
            // snapshot holds.
            int nPoints = m_model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets[index].Cells.Names.Count;

            string fileNameHF = GetFileNameHF(index);
            if (!System.IO.File.Exists(fileNameHF))
            {
                return null;
            }

            // The file is opened only if needed. The close at the end runs whenever it is open, so
            // a file the caller had opened is closed as well.
            bool flag = outputHF.IsOpened;
            if (!flag)
            {
                outputHF.Open(fileNameHF, true);
            }

            ((OutputHF_HYD)outputHF).nPoints = nPoints;

            int Length = outputHF.SnapShots;
            ArrayResize.Resize2D<float>(ref res, Length, 3);
            float[][] valueTemp = new float[3][];
            ArrayResize.Resize2D<float>(ref valueTemp, 3, 3);

            // If ReadTimes leaves Times null, a zeroed array of SnapShots entries replaces it.
            // Element 0 is then set to StartTime in either case.
            outputHF.ReadTimes(false);
            if (outputHF.Times == null)
            {
                outputHF.Times = new double[outputHF.SnapShots];
            }
            outputHF.Times[0] = m_model.JsonInputData.RunControl.Timing.StartTime;
            IODiagnostic.Instance.Reset(Length);
            Utilities.isEscape = false;
            int iCount = 0;
            int iLast = -1;

            for (int i = 0; i < Length; i++)
            {
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    Length = i;
                    break;
                }
                // Only snapshots whose time IsBetween the window are computed; other rows keep the
                // values they were allocated with.
                if (MathHelpers.IsBetween(outputHF.Times[i], timeBegin, timeEnd))
                {
                    float[][] water = null;
                    water = outputHF.ReadDataHF(Parameters.WaterDepth, i, nPoints, queryLocation);

                    float[][] bottom = null;
                    if (lyrOpts.LegacyLayerOption() == -3)
                    {
                        bottom = outputHF.ReadDataHF(Parameters.BottomElevation, i, nPoints, queryLocation);
                    }

                    // A depth or bottom value that is not read falls back to the cell's static
                    // Depth and BELV.
                    depth = water != null ? water[0][0] : cell.Depth;
                    belv = bottom != null ? bottom[0][0] : cell.BELV;

                    value = outputHF.ReadDataHF(Parameters.VelVec, i, nPoints, queryLocation, cell);

                    if (res[i] == null)
                    {
                        Length = i;
                        break;
                    }

                    valueTemp[0] = VerticalAggregation.AggregationWCbyCell(m_model, cell, lyrOpts.LegacyLayerOption(), value[0], depth, belv, lyrOpts.LegacyLevel());
                    valueTemp[1] = VerticalAggregation.AggregationWCbyCell(m_model, cell, lyrOpts.LegacyLayerOption(), value[1], depth, belv, lyrOpts.LegacyLevel());

                    u = valueTemp[0][0];
                    v = valueTemp[1][0];
                    aledv = -(-v * cell.CUE + u * cell.CUN) / (-cell.CVE * cell.CUN + cell.CVN * cell.CUE);
                    if (Math.Abs(cell.CVE / cell.CUE) > 1000.0)
                    {
                        x = v;
                    }
                    else
                    {
                        x = (u - aledv * cell.CVE) / cell.CUE;
                    }

                    if (lyrOpts.LegacyLayerOption() == 0)
                    {
                        area = Math.Abs(cell.DX * depth * aledv) + Math.Abs(cell.DY * depth * x);
                    }
                    else if (lyrOpts.LegacyLayerOption() > 0)
                    {
                        int layer = lyrOpts.LegacyLayerOption() - 1;
                        float dz = depth * m_model.Grid.ControlData.GridVertical.GlobalDzc[layer];
                        area = Math.Abs(cell.DX * dz * aledv) + Math.Abs(cell.DY * dz * x);
                    }

                    // NaN is applied only when the depth was read from the file.
                    res[i][0] = water != null && depth <= m_model.HOFF ? float.NaN : area;
                    iCount++;
                    iLast = i;
                }

                IODiagnostic.Instance.UpdateProgress(Length, i, outputHF.Times[i], m_model.JsonInputData.RunControl.Timing.EndTime);
            }

            times = outputHF.Times;

            if (outputHF.IsOpened)
            {
                outputHF.Close();
            }
            // The result is cut to end at the last in-window snapshot. For example, snapshots 5 to
            // 9 in range out of 20 give 10 rows with rows 0 to 4 unfilled. No snapshot in range
            // gives 0 rows.
            Length = iCount < 1 ? 0 : iLast + 1;
            ArrayResize.Resize2D<float>(ref res, Length, 3);

            return res;
        }
        #endregion
    }
}
