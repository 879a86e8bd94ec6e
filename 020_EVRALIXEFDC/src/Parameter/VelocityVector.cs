/*
 * Base parameter for velocity: reads the three velocity components (two horizontal, one vertical)
 * from the model's velocity output and shapes them for maps, profiles and time series. GetValues
 * and GetCellValues choose between output data and initial conditions by the resolved time index.
 * GetIC falls back on restart output, restart initial velocities or a new array. GetClassValues,
 * GetVerticallyAggregatedValues and the two time-series methods reduce the arrays per cell, partly
 * through the virtual ValueAggregation and ValueAggregationHF, which subclasses override to
 * produce speed or direction. The time-series methods open the readers they need and stop early on
 * escape or missing data.
 */
using System;
using System.IO;
using EVRALIX.Common;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Models;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class VelocityVector : Parameter
    {
        /// <summary>
        /// Shared constructor: subclasses pass their own parameter id, then overwrite the names,
        /// component count, units and view options set here. m_prefixNameHF is checked in
        /// GetValuesHF when deciding whether to build a water-column reader.
        /// </summary>
        public VelocityVector(Model model, Parameters parId) : base(model, parId)
        {
            Name = "Velocity Vector";
            Desc = "Velocity Vector";
            Abbr = "VEL";

            this.Group = EVRALIX.EFDC.Group.Velocities;
            m_NC = 3; // index 0, 1: horizontal; index 2: vertical
            m_NK = model.Grid.KC;
            m_units = new Units[] {
                new UnitSpeedMeterPerSecond(),
                new UnitSpeedFootPerSecond()
            };


            m_out = model.Results.OutputVel;
            this.m_prefixNameHF = "HFRE_HYD_";

            this.m_3D = View3DType.VectorWC;
            this.ViewOpt = Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }


        public VelocityVector(Model model) : this(model, Parameters.VelVec)
        {


        }

        /// <summary>
        /// allows for any time
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {


            // The index is resolved from time first, so every branch below sees the same index.
            timeIdx = GetTimeIdx(time, timeIdx);

            float[][][] values = null;

            if (cellIdx != null)
            {
                values = GetCellValues(time, timeIdx, cellIdx);
            }
            else if (timeIdx <= 0 || m_out == null)
            {
                // Index 0 or below, or no velocity output, falls back on initial conditions;
                // cellIdx is always null on this path.
                values = GetIC(cellIdx);
            }
            else if (timeIdx > 0)
            {

                // Output reads always request VelVec, so subclasses receive the raw components and
                // derive their own values.
                values = m_out.ReadData(Parameters.VelVec, timeIdx, cellIdx);


            }

            return values;

        }

        public override float[][][] GetCellValues(double time, int timeIdx, int[] cellIdx = null)
        {
            float[][][] values = null;
            // With no cell list, n covers the whole grid (LC cells).
            int n = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;

            timeIdx = GetTimeIdx(time, timeIdx);

            if (timeIdx <= 0 || m_out == null)
            {
                // Before the first output step, or with no output, this returns a new 3 × n × KC
                // array rather than initial conditions, unlike GetValues.
                values = ArrayResize.New<float>(3, n, m_model.Grid.KC);
            }
            else if (timeIdx > 0)
            {
                values = m_out.ReadCellData(Parameters.VelVec, timeIdx, cellIdx);
            }

            return values;
        }


        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            float[][] values = new float[1][];

            string fName = GetFileNameHF(isub);

            if (!File.Exists(fName))
            {
                return null;
            }

            // A water-column reader is built only when none is supplied and the prefix is
            // HFRE_WC_. With the base prefix HFRE_HYD_, the caller must pass a reader.
            if (outputHF == null && this.m_prefixNameHF == "HFRE_WC_")
            {
                outputHF = new OutputHF_WC(m_model, fName);
            }

            // Recording the open state lets a caller keep its reader open across many calls, since
            // only a reader opened here is closed again.
            bool isOpened = outputHF.IsOpened;

            if (!isOpened)
            {
                outputHF.Open(fName, true);
            }

            values = outputHF.ReadDataHF(Parameters.VelVec, timeIdx, nPts, iPt, cell);

            if (!isOpened)
            {
                outputHF.Close();
            }


            return values;

        }

        public override float[][][] GetIC(int[] cellIdx = null)
        {



            // Restart data are used only when Restart.ISRESTI is positive.
            bool isOk = (m_model.Restart.ISRESTI > 0);

            float[][][] values = new float[1][][];


            int nCells = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;

            // Pre-sizes 3 × nCells × m_NK for the ICVel branch; the other branches replace it.
            ArrayResize.Resize3D(ref values, 3, nCells, m_NK);


            if (isOk && m_model.Results.IsOutputVelReady)
            {

                // Takes snapshot 0 of the velocity output as the starting state.
                values = m_out.ReadData(Parameters.VelVec, 0, cellIdx);

            }
            else if (isOk && m_model.Restart.ICVel != null)
            {
                for (int ii = 0; ii < nCells; ii++)
                {
                    int ic = (cellIdx == null) ? ii : cellIdx[ii];
                    // Rows are assigned by reference from ICVel, not copied, so writes to these
                    // rows reach the restart arrays. Component 2 keeps what Resize3D set up.
                    values[0][ii] = m_model.Restart.ICVel[0][ic];
                    values[1][ii] = m_model.Restart.ICVel[1][ic];
                }
            }
            else
            {
                // Without usable restart data, a new array for the whole grid (LC cells, KC
                // layers) is returned, even when cellIdx selects fewer cells.
                values = ArrayResize.New<float>(3, m_model.Grid.LC, m_model.Grid.KC);

            }


            return values;
        }

        public override float[][] GetLayeredValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            float[][][] values = GetValues(time, timeIdx, cellIdx);

            // The class option reduces the three components to one slot, which is returned as
            // cells × layers.
            float[][][] classValues = GetClassValues(values, lyrOpts.ClassOption, cellIdx);


            return classValues[0];
        }

        public override float[][][] GetClassValues(float[][][] values, int clsOpt, int[] cellIdx = null)
        {
            // Accepted options run from -1 to m_NC; anything else, or missing values, gives null.
            if (values == null || clsOpt < -1 || clsOpt > m_NC)
            {
                return null;
            }

            int n;

            int nCells = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;

            // Single-slot result; layers below a cell's bottom layer are never written and keep
            // their initial values.
            float[][][] resValues = ArrayResize.New<float>(1, nCells, m_NK);

            int ic = 0;
            Cell cell = null;

            for (int ii = 0; ii < nCells; ii++)
            {

                // ii indexes values and the result, while ic indexes the grid cell; the two differ
                // when cellIdx is given.
                ic = (cellIdx == null) ? ii : cellIdx[ii];
                cell = m_model.Grid.Cells[ic];

                // KL is used 1-based here, so k starts at the cell's lowest active layer.
                for (int k = cell.KL - 1; k < m_NK; k++)
                {
                    resValues[0][ii][k] = 0f;

                    // Positive options pick one component, counting from 1: option 1 reads index
                    // 0, option 2 reads index 1, and option 3 reads index 2.
                    if (clsOpt > 0)
                    {
                        resValues[0][ii][k] = values[clsOpt - 1][ii][k];
                    }
                    else
                    {
                        // Option 0 sums the non-NaN components and -1 averages them. For example,
                        // 1, NaN and 3 sum to 4 and average to 2 over n=2. If all three are NaN,
                        // the average is 0/0, which is NaN.
                        n = 0;
                        for (int i = 0; i < m_NC; i++)
                        {
                            if (!float.IsNaN(values[i][ii][k]))
                            {
                                resValues[0][ii][k] += values[i][ii][k];
                                n++;
                            }
                        }

                        if (clsOpt == -1)
                        {
                            resValues[0][ii][k] /= n;
                        }


                    }


                }//for all layers

            }//for all cells

            return resValues;

        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {

            float[] depth = null;
            // Depth (and below, bottom elevation) follow the cellIdx order; when null, per-cell
            // grid values are used instead.
            depth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);

            float[] botElev = null;

            if (lyrOpts.LayerOption == Constants.OPT_LAYER_BOTTBND)
            {
                // Only the bottom-bound option fetches bottom elevations, while sigma falls back
                // on cell.BELV below.
                botElev = m_model.Results.GetBottomElevation(time, timeIdx, cellIdx);
            }


            timeIdx = GetTimeIdx(time, timeIdx);


            float[][][] values = GetValues(time, timeIdx, cellIdx);


            if (values == null)
            {
                return null;
            }


            int ic = 0;
            int n = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            float d, bed;
            // One row per component, one value per cell.
            float[][] resValues = new float[m_NC][];

            for (int i = 0; i < m_NC; i++)
            {
                resValues[i] = new float[n];
                for (int ii = 0; ii < n; ii++)
                {
                    ic = (cellIdx == null) ? ii : cellIdx[ii];
                    Cell cell = m_model.Grid.Cells[ic];

                    d = (depth != null) ? depth[ii] : cell.Depth;

                    if (lyrOpts.LayerOption == Constants.OPT_LAYER_BOTTBND || lyrOpts.LayerOption == Constants.OPT_LAYER_SIGMA)
                    {
                        bed = (botElev != null) ? botElev[ii] : cell.BELV;
                        // Component i at position ii is aggregated and only the first entry of the
                        // result is kept. Subclasses that ignore the component index give the same
                        // value in every row.
                        resValues[i][ii] = ValueAggregation(m_model.Grid, cell, lyrOpts.LayerOption, values, i, ii, d, bed, lyrOpts.Level)[0];
                    }
                    else
                    {
                        // Other layer options are aggregated without depth or bed elevation.
                        resValues[i][ii] = ValueAggregation(m_model.Grid, cell, lyrOpts.LayerOption, values, i, ii, 0, 0, lyrOpts.Level)[0];
                    }


                    // Cells shallower than HOFF are reported as NaN; a depth exactly equal to HOFF
                    // is kept.
                    if (d < m_model.HOFF)
                    {
                        resValues[i][ii] = float.NaN;
                    }
                }
            }

            return resValues;
        }


        public override float[][] GetTimeSeriesValuesHF(double timeBegin, double timeEnd, ref double[] times, float Tolerence, LayerOptions lyrOpts, Cell cell, Output outputHF, OutputHF_HYD outputHydHF, IODiagnostic m_diag = null)
        {
            float[][] resValues = null;
            int isub, ipt;

            float[][][] values = null;


            // ipt is the cell's point in HF subset isub, and the int.MinValue sentinel returns
            // null.
            ipt = GetLocationHF(cell, m_model, out isub);

            if (ipt == int.MinValue)
            {
                return null;
            }

            // Point count of the subset, which the HF reader needs to address one point.
            int nPts = m_model.Linkage.Subsets[isub].Locations.Count;


            string fName = GetFileNameHF(isub);

            if (!File.Exists(fName))
            {
                return null;
            }

            if (outputHF == null)
            {
                // Falls back on a hydrodynamic HF reader; the cast below requires outputHF to be
                // an OutputHF_HYD.
                outputHF = new OutputHF_HYD(m_model, fName);
            }

            bool isOpened = outputHF.IsOpened;

            if (!isOpened)
            {
                outputHF.Open(fName, true);
            }

            // Times must be loaded before SnapShots and Times are used below.
            outputHF.ReadTimes(false, m_diag);

            ((OutputHF_HYD)outputHF).nPoints = nPts;

            int nSteps = outputHF.SnapShots;

            // One row of up to three values per snapshot; rows are packed by indTime, not by
            // snapshot index.
            ArrayResize.Resize2D(ref resValues, nSteps, 3);

            values = new float[nSteps][][];


            if (m_diag != null)
            {
                m_diag.Reset(nSteps);
            }

            // ClassOption is clamped to the last component because it is passed on as a 0-based
            // row index of the HF values.
            if (lyrOpts.ClassOption >= m_NC)
            {
                lyrOpts.ClassOption = m_NC - 1;
            }

            float depth = 0;



            if (outputHF.Times == null)
            {
                outputHF.Times = new double[outputHF.SnapShots];
            }

            // The first snapshot's time is overwritten with the model start time.
            outputHF.Times[0] = m_model.Timing.TBEGIN;

            Utilities.isEscape = false;
            float dd;

            double tEnd = m_model.Timing.TEND;

            int indTime = 0;
            // Times of the snapshots actually kept, in step with the packed rows.
            double[] keptTimes = new double[nSteps];

            for (int i = 0; i < nSteps; i++)
            {

                // Escape stops reading, and rows gathered so far are kept.
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    nSteps = i;
                    break;
                }


                // Only snapshots inside the requested window are read; the others leave no row.
                if (Utilities.IsBetween(outputHF.Times[i], timeBegin, timeEnd))
                {
                    // Raw components at the point; GetValuesHF is virtual, so a subclass's reader
                    // logic is used. A null result ends the series.
                    values[i] = GetValuesHF(outputHF.Times[i], i, isub, nPts, ipt, outputHF, cell);

                    if (values[i] == null)
                    {
                        nSteps = i;
                        break;
                    }

                    if (lyrOpts.LayerOption == Constants.OPT_LAYER_BOTTBND || lyrOpts.LayerOption == Constants.OPT_LAYER_SIGMA)
                    {
                        // Depth and bottom elevation at the point for this snapshot; if either is
                        // missing, the series ends here.
                        float[][] d = outputHF.ReadDataHF(Parameters.WaterDepth, i, nPts, ipt, null);
                        float[][] bottElev = outputHF.ReadDataHF(Parameters.Bottom_Elevation, i, nPts, ipt, null);
                        depth = (d != null) ? d[0][0] : cell.Depth;
                        dd = (bottElev != null) ? bottElev[0][0] : cell.BELV;

                        if (d == null)
                        {
                            nSteps = i;
                            break;
                        }

                        if (bottElev == null)
                        {
                            nSteps = i;
                            break;
                        }

                        resValues[indTime] = ValueAggregationHF(m_model.Grid, cell, lyrOpts.LayerOption, values[i], lyrOpts.ClassOption, depth, dd, lyrOpts.Level);

                    }
                    else
                    {
                        // Other options need no depth or bed elevation.
                        resValues[indTime] = ValueAggregationHF(m_model.Grid, cell, lyrOpts.LayerOption, values[i], lyrOpts.ClassOption, 0, 0, lyrOpts.Level);
                    }


                    keptTimes[indTime] = outputHF.Times[i];
                    indTime++;

                }


                if (m_diag != null)
                {
                    m_diag.UpdateText(nSteps, i, outputHF.Times[i], tEnd, true);
                }

            }

            // The returned times are those of the packed rows of resValues.
            Array.Resize(ref keptTimes, indTime);
            times = keptTimes;

            // Closed whenever still open, including a reader the caller passed in already opened.
            if (outputHF.IsOpened)
            {
                outputHF.Close();
            }

            // For example, indTime=5 keeps 5 rows.
            nSteps = indTime;

            // Trims resValues to the kept rows so its length matches times.
            ArrayResize.Resize2D(ref resValues, nSteps, 3);

            return resValues;
        }



        /// <summary>
        /// Time series for all cells
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellIdx, IODiagnostic m_diag = null)
        {


            double[] times = m_model.GetTimes(ID, false);

            // timeIdxEnd is clamped to the last index of the parameter's time list, and left as
            // given when no times exist.
            timeIdxEnd = (times != null) ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;

            // Inclusive range: begin 2 and end 5 gives 4 times.
            int nTimes = timeIdxEnd - timeIdxBegin + 1;


            int nCells = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;

            int timeIdx;

            float[][][] timeSeriesValues = null;
            float[][][] values = null;
            float[] waterDepth = null;
            float[] bottElev = null;

            float depth = 0;
            float botElev = 0;

            // Slots per cell and time: m_NK for option -5, otherwise 3.
            int dd = (lyrOpts.LayerOption == -5) ? m_NK : 3;

            // Indexed [cell][time][slot].
            ArrayResize.Resize3D(ref timeSeriesValues, nCells, nTimes, dd);

            OutputWS outputWS = m_model.Results.OutputWS;

            // Open states are recorded so only readers opened here are closed at the end.
            bool wasOpen = (m_out != null) ? m_out.IsOpened : false;

            if (m_out != null && !wasOpen)
            {
                m_out.Open();
            }

            bool wsIsOpen = (outputWS != null && outputWS.IsOpened);

            if (outputWS != null && !wsIsOpen)
            {
                outputWS.Open();

            }


            if (m_diag != null)
            {
                m_diag.Reset(nTimes);
            }

            Utilities.isEscape = false;

            // ClassOption is clamped to the last component and used below as a 0-based component
            // index.
            if (lyrOpts.ClassOption >= m_NC)
            {
                lyrOpts.ClassOption = m_NC - 1;
            }


            for (int j = 0; j < nTimes; j++)
            {
                timeIdx = timeIdxBegin + j;


                //let's check to stop
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    // On escape, nTimes and timeIdxEnd report the last completed step, and the
                    // array keeps its allocated size.
                    nTimes = j;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }

                waterDepth = m_model.Results.GetWaterDepth(times[timeIdx], timeIdx, cellIdx);

                if (lyrOpts.LayerOption == Constants.OPT_LAYER_BOTTBND)
                {
                    // Bottom elevation is looked up by index alone, with time passed as -1.
                    bottElev = m_model.Results.GetBottomElevation(-1, timeIdx, cellIdx);
                }

                int ic = 0;

                // Option -4 writes one withdrawal figure, computed over the boundary-condition
                // cells of BCGroup, into slot 0 of every cell.
                if (lyrOpts.LayerOption == -4)
                {
                    int[] bcCells = GetBCCells(m_model, BCGroup);

                    values = GetCellValues(-1, timeIdx, bcCells);

                    if (values == null)
                    {
                        nTimes = j;
                        timeIdxEnd = timeIdx - 1;

                        break;
                    }

                    // Option -4 takes a withdrawal figure computed over the boundary-condition
                    // cells. It is read after the null check above.
                    float withdrawal = GetValue_Withdrawal(m_model, times[timeIdx], BCGroup, timeIdx, values[lyrOpts.ClassOption]);

                    for (int i = 0; i < nCells; i++)
                    {
                        ic = (cellIdx == null) ? i : cellIdx[i];
                        Cell cell = m_model.Grid.Cells[ic];

                        depth = (waterDepth != null) ? waterDepth[i] : cell.Depth;

                        // Only slot 0 is set; other slots keep their earlier contents.
                        timeSeriesValues[i][j][0] = withdrawal;

                        for (int ii = 0; ii < timeSeriesValues[i][j].Length; ii++)
                        {
                            // Cells at or below HOFF get NaN in every slot.
                            if (depth <= m_model.HOFF)
                            {
                                timeSeriesValues[i][j][ii] = float.NaN;
                            }
                        }
                    }
                }
                else
                {
                    values = GetCellValues(-1, timeIdx, cellIdx);

                    // Missing data ends the series, with nTimes and timeIdxEnd set to the steps
                    // already done.
                    if (values == null || values[0] == null)
                    {
                        nTimes = j;
                        timeIdxEnd = timeIdx - 1;

                        break;
                    }

                    for (int i = 0; i < nCells; i++)
                    {
                        ic = (cellIdx == null) ? i : cellIdx[i];
                        Cell cell = m_model.Grid.Cells[ic];

                        depth = (waterDepth != null) ? waterDepth[i] : cell.Depth;
                        botElev = (bottElev != null) ? bottElev[i] : cell.BELV;

                        // The row is replaced by the aggregation's array, so its length follows
                        // that result rather than the allocated dd.
                        timeSeriesValues[i][j] = ValueAggregation(m_model.Grid, cell, lyrOpts.LayerOption, values, lyrOpts.ClassOption, i, depth, botElev, lyrOpts.Level);

                        for (int ii = 0; ii < timeSeriesValues[i][j].Length; ii++)
                        {
                            if (depth <= m_model.HOFF)
                            {
                                timeSeriesValues[i][j][ii] = float.NaN;
                            }
                        }

                    } // end of all cells
                }

                if (m_diag != null)
                {
                    m_diag.UpdateText(nTimes, j, times[timeIdx], times[timeIdxEnd], true);
                }

            } // end of time

            // Closes only what this call opened.
            if (m_out != null && !wasOpen)
            {
                m_out.Close();
            }

            if (outputWS != null && !wsIsOpen)
            {
                outputWS.Close();

            }

            return timeSeriesValues;
        }


        /// <summary>
        /// Default aggregation: the vertical profile of component n at cell position l, with depth
        /// and bed elevation passed for the options that use them.
        /// </summary>
        public virtual float[] ValueAggregation(Grid grid, Cell cell, int lyrOpt, float[][][] values, int n, int l, float depth, float botElev, object dist)
        {
            return VerticalAggregation.ComputeVerticalAggregationByCell(m_model, cell, lyrOpt, values[n][l], depth, botElev, dist);
        }

        public virtual float[] ValueAggregationHF(Grid grid, Cell cell, int lyrOpt, float[][] values, int l, float depth, float botElev, object dist)
        {
            // HF default: values[l] is one row of a point's HF data, and callers pass the clamped
            // ClassOption as l.
            return VerticalAggregation.ComputeVerticalAggregationByCell(m_model, cell, lyrOpt, values[l], depth, botElev, dist);
        }
    }

}
