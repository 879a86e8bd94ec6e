/*
 * Reads velocity components per cell and layer from the velocity output and turns them into
 * displayable fields. Initial conditions are used when the time index is 0 or less or there is no
 * output. VelocityVector does the reading, the class selection, the vertical aggregation and the
 * time series, both normal and high-frequency. Its subclasses reuse that path and override
 * GetLayeredValues and the ValueAggregation hooks to reduce the components to one scalar:
 * horizontal magnitude, three-component magnitude or heading. The time-series methods open output
 * readers that are not yet open, and at their end they close the readers that are still open.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC;
using EVRALIX.EFDC.FieldData;
using System;
using System.IO;
using System.Windows.Forms;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Velocity: X, Y, Z 
    /// </summary>
    public class VelocityVector : EVRALIX.EFDC.Parameter.Parameter
    {
        /// <summary>
        /// The constructor takes the parameter id so that subclasses can share this setup under
        /// their own id. m_NC is the number of components (3 here, overwritten with 1 by the
        /// subclasses) and m_NK is the grid layer count KC.
        /// </summary>
        public VelocityVector(Model model, EVRALIX.Common.Enums.Parameters parId) : base(model, parId)
        {
            Name = "Velocity Vector";
            Desc = "Velocity Vector";
            Abbr = "VEL";
            Group = Common.Enums.Group.Hydraulic;

            m_NC = 3;
            m_NK = model.Grid.KC;
            m_units = new Units[2] { new UnitSpeedMeterPerSecond(), new UnitSpeedFootPerSecond() };
            // m_out may be null; GetValues, GetIC and GetCellValues then fall back to initial
            // conditions or zero arrays instead of reading output.
            m_out = model.Results.OutputVel;  //we have velocity output
            m_prefixNameHF = "HFRE_HYD_";
            m_3D = View3DType.VectorWC;

            ViewOpt = VIEW_2DV | VIEW_2DH | VIEW_3D;
        }
        public VelocityVector(Model model) : this(model, Parameters.XYZCON) { }
        /// <summary>
        /// Only the plain vector id is drawn as a 2D vector layer; subclasses created with other
        /// ids fall back to the base layer kind.
        /// </summary>
        public override ViewLayerKind LayerKind2DH { get { return ID == Parameters.XYZCON ? ViewLayerKind.Vector2D : base.LayerKind2DH; } }
        /// <summary>
        /// Model Values for a specified time and location (or all values if location if not specified) 
        /// </summary>
        /// <param name="time"></param>
        /// <param name="cellIdx">if null, read all cells</param>
        /// <returns></returns>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            // The index is resolved from the time first, so the choice between output and initial
            // conditions below uses the resolved index.
            timeIdx = GetTimeIdx(time, timeIdx);
            // A non-null cell list is always routed to GetCellValues, so the branches below run
            // only with a null list and cover all LC cells.
            if (cellIdx != null) return GetCellValues(time, timeIdx, cellIdx);

            float[][][] values = null;
            // Example: timeIdx 0 loads the initial conditions, while timeIdx 5 with an output
            // present reads snapshot 5 of the velocity file.
            if (timeIdx <= 0 || m_out == null)
                values = GetIC(cellIdx);
            else if (timeIdx > 0)
                values = m_out.ReadData(Parameters.XYZCON, timeIdx, cellIdx);

            return values;
        }

        /// <summary>
        /// Model Values for a specified time and location Locations for a high frequency
        /// </summary>
        /// <param name="time">Time in Seconds (-1 to inherit the time from the parameter)</param>
        /// <param name="timeIdx">Index of the output time</param>
        /// <param name="isub">index to sub files?subdomains?</param>
        /// <param name="nPts"></param>
        /// <param name="iPt">index of the point</param>
        /// <param name="cell">The cell were we extract the data</param>
        /// <returns></returns>
        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            float[][] values = new float[1][];
            // Each subset index has its own high-frequency file; a missing file yields null rather
            // than an exception.
            string szFile = GetFileNameHF(isub);
            if (!File.Exists(szFile)) return null;

            // Load the data
            if (outputHF == null && m_prefixNameHF == "HFRE_WC_") outputHF = new OutputHF_WC(m_model, szFile);
            // A reader is built above only for the water-column prefix, so with any other prefix
            // the caller has to pass one. The open state is remembered so that a reader the caller
            // already opened is left open.
            bool isOpen = outputHF.IsOpened;
            if (!isOpen) outputHF.Open(szFile, true);
            // The reader returns the component rows for point iPt of nPts points at snapshot
            // timeIdx.
            values = outputHF.ReadDataHF(Parameters.XYZCON, timeIdx, nPts, iPt, cell);
            if (!isOpen) outputHF.Close();

            return values;
        }

        //virtual function for dependencies
        public override float[][][] GetIC(int[] cellIdx = null)
        {
            // The restart flag decides whether restart data or zeros serve as the initial state.
            bool useRestartIC = m_model.JsonInputData.RunControl.RestartOptions.Read;
            int NC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            float[][][] values = new float[1][][];
            // The array is first sized components by cells by layers so that the restart branch
            // can fill rows by index.
            ArrayResize.Resize3D<float>(ref values, 3, NC, m_NK);

            // When the velocity output is ready, snapshot 0 of that file is taken as the initial
            // state and replaces the preallocated array.
            if (useRestartIC && m_model.Results.IsOutputVelReady)
                values = m_out.ReadData(Parameters.XYZCON, 0, cellIdx);
            else if (useRestartIC && m_model.Restart.ICVel != null)
            {
                for (int c = 0; c < NC; c++)
                {
                    int cidx = cellIdx == null ? c : cellIdx[c];
                    // Only components 0 and 1 come from the restart data. The rows are assigned by
                    // reference, so they share storage with ICVel, and component 2 keeps its
                    // preallocated rows.
                    values[0][c] = m_model.Restart.ICVel[0][cidx];
                    values[1][c] = m_model.Restart.ICVel[1][cidx];
                }
            }
            else values = ArrayResize.New<float>(3, m_model.Grid.LC, m_model.Grid.KC);

            return values;
        }

        /// <summary>
        /// Time series of vertical values for the given cells
        /// </summary>
        /// <param name="time"></param>
        /// <param name="cellIdx"></param>
        /// <returns></returns>
        public override float[][][] GetCellValues(double time, int timeIdx, int[] cellIdx = null)
        {
            float[][][] values = null;
            // The cell list must not be null here, because its length sets the number of result
            // rows.
            int NC = cellIdx.Length;
            timeIdx = GetTimeIdx(time, timeIdx);
            // Unlike GetValues, an index of 0 or less or a missing output gives a fresh array for
            // the listed cells, not restart data.
            if (timeIdx <= 0 || m_out == null)
            {
                values = ArrayResize.New<float>(3, NC, m_model.Grid.KC);
            }
            else if (timeIdx > 0)
            {
                values = m_out.ReadCellData(Parameters.XYZCON, timeIdx, cellIdx);
            }

            return values;
        }


        /// <summary>
        /// fill up vertically according to layers
        /// </summary>
        /// <param name="time"></param>
        /// <param name="timeIdx"></param>
        /// <param name="lyrOpts"></param>
        /// <param name="cellIdx">cell indices</param>
        /// <returns></returns>
        public override float[][] GetLayeredValues(double time, int timeIdx, EVRALIX.EFDC.FieldData.FieldRequest lyrOpts, int[] cellIdx = null)
        {
            float[][][] values = GetValues(time, timeIdx, cellIdx);
            // GetClassValues returns a single leading slice, so element 0 is the cells-by-layers
            // field for the chosen class option.
            return GetClassValues(values, lyrOpts.ClassOption, cellIdx)[0];
        }

        public override float[][][] GetClassValues(float[][][] values, int clsOpt, int[] cellIdx = null)
        {
            // Valid class options run from -1 to m_NC. Anything else, or missing values, gives
            // null.
            if (values == null || clsOpt < -1 || clsOpt > m_NC) return null;
            int totalClass;
            int NC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][][] wcValues = ArrayResize.New<float>(1, NC, m_NK);

            int cidx = 0;
            Cell cell = null;
            for (int c = 0; c < NC; c++)
            {
                cidx = cellIdx == null ? c : cellIdx[c];
                cell = m_model.Grid.Cells[cidx];
                // The loop starts at cell.KL - 1, so layer indices below a cell's KL - 1 are not
                // written.
                for (int k = cell.KL - 1; k < m_NK; k++)
                {
                    wcValues[0][c][k] = 0;
                    // A positive option picks component clsOpt - 1. Option 0 sums the components
                    // that are not NaN, and -1 divides that sum by their count. Example: 0.2, NaN
                    // and 0.4 give 0.6 for option 0 and 0.3 for option -1. If all components are
                    // NaN, option 0 gives 0 and option -1 gives 0/0, which is NaN.
                    if (clsOpt > 0)
                    {
                        wcValues[0][c][k] = values[clsOpt - 1][c][k];
                    }
                    else
                    {
                        totalClass = 0;
                        for (int n = 0; n < m_NC; n++)
                        {
                            if (!float.IsNaN(values[n][c][k]))
                            {
                                wcValues[0][c][k] += values[n][c][k];
                                totalClass++;
                            }
                        }
                        if (clsOpt == -1) wcValues[0][c][k] /= totalClass;
                    }
                }//k
            }//c

            return wcValues;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, EVRALIX.EFDC.FieldData.FieldRequest lyrOpts, int[] cellIdx = null)
        {
            float[] depth = null;
            // Depth is fetched with the caller's time and index before the index is resolved
            // below. When no depth array comes back, each cell's static Depth is used.
            depth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
            //get all values
            float[] botElev = null;
            // Bottom elevation is read only for the Layer option. For Sigma, botElev stays null
            // and each cell's BELV is used instead.
            if (lyrOpts.LegacyLayerOption() == (int)EVRALIX.EFDC.FieldData.ViewLayerKind.Layer)
                botElev = m_model.Results.GetBottomElevation(time, timeIdx, cellIdx, false);

            timeIdx = this.GetTimeIdx(time, timeIdx);
            float[][][] values = GetValues(time, timeIdx, cellIdx);
            if (values == null) return null;
            int cidx, NC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            float wdepth, bElev;
            // The result has one row per component and one value per cell. The subclasses set m_NC
            // to 1, so they get a single row, and their ValueAggregation combines the components
            // itself.
            float[][] aggrValues = new float[m_NC][];
            for (int n = 0; n < m_NC; n++)
            {
                aggrValues[n] = new float[NC];
                for (int c = 0; c < NC; c++)
                {
                    cidx = cellIdx == null ? c : cellIdx[c];
                    Cell cell = m_model.Grid.Cells[cellIdx == null ? c : cellIdx[c]];
                    wdepth = depth != null ? depth[c] : cell.Depth;
                    // Layer and Sigma aggregation measure from the bottom, so they need the water
                    // depth and bottom elevation; the other options pass zeros for both.
                    if (lyrOpts.LegacyLayerOption() == (int)EVRALIX.EFDC.FieldData.ViewLayerKind.Layer || lyrOpts.LegacyLayerOption() == (int)EVRALIX.EFDC.FieldData.ViewLayerKind.Sigma)//for layer from bottom or sigma
                    {
                        bElev = botElev != null ? botElev[c] : cell.BELV;
                        aggrValues[n][c] = ValueAggregation(m_model.Grid, cell, lyrOpts.LegacyLayerOption(), values, n, c, wdepth, bElev, lyrOpts.LegacyLevel())[0];
                    }
                    else aggrValues[n][c] = ValueAggregation(m_model.Grid, cell, lyrOpts.LegacyLayerOption(), values, n, c, 0, 0, lyrOpts.LegacyLevel())[0]; //depth aggregation
                    // Cells whose water depth is below HOFF become NaN, whatever the aggregation
                    // returned.
                    if (wdepth < m_model.HOFF) aggrValues[n][c] = float.NaN;
                }
            }
            return aggrValues;
        }

        public override float[][] GetTimeSeriesValuesHF(double timeBegin, double timeEnd, ref double[] times, float Tolerance, EVRALIX.EFDC.FieldData.FieldRequest lyrOpts, EVRALIX.EFDC.Cell cell, Output outputHF, OutputHF_HYD outputHydHF)
        {
            float[][] values = null;
            int idx, c;
            float[][][] velocity = null;


            // GetLocationHF gives the point index within a subset and that subset's index through
            // idx; int.MinValue means the cell is in no high-frequency subset.
            c = GetLocationHF(cell, m_model, out idx);
            if (c == int.MinValue) return null;
            // The number of points in the subset equals the count of cell names configured for it
            // and is needed to locate the point's record in the file.
            int nPoints = m_model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets[idx].Cells.Names.Count;
            string szFile = GetFileNameHF(idx);
            if (!File.Exists(szFile)) return null;

            // A hydrodynamic reader is made when none is given. Whether the reader was open is
            // noted here, but the end of the method closes any reader that is still open.
            if (outputHF == null) outputHF = new OutputHF_HYD(m_model, szFile);
            bool isOpen = outputHF.IsOpened; if (!isOpen) outputHF.Open(szFile, true);

            // The times are read first, so that SnapShots gives the number of records to size the
            // arrays.
            outputHF.ReadTimes();
            ((OutputHF_HYD)outputHF).nPoints = nPoints;
            int nt = outputHF.SnapShots;
            // Rows are allocated for every snapshot, with three slots each, and shrunk to the kept
            // rows at the end.
            ArrayResize.Resize2D<float>(ref values, nt, 3);
            velocity = new float[nt][][];
            // After the progress reset, a class option at or above m_NC is clamped to m_NC - 1.
            // Example: m_NC 3 and option 5 give 2; the subclasses, with m_NC 1, always get 0.
            IODiagnostic.Instance.Reset(nt);

            //ensure that we use maximum available number density class
            if (lyrOpts.ClassOption >= m_NC) lyrOpts = lyrOpts with { ClassOption = m_NC - 1 };

            float depth = 0,
                  eleva;
            if (outputHF.Times == null)
                outputHF.Times = new double[outputHF.SnapShots];

            // The first snapshot time is set to the run start time, so the window test for record
            // 0 uses that value.
            outputHF.Times[0] = this.m_model.JsonInputData.RunControl.Timing.StartTime;
            Utilities.isEscape = false;
            double t1, t2 = this.m_model.JsonInputData.RunControl.Timing.EndTime;
            int j = 0;
            double[] keptTimes = new double[nt];
            // Each snapshot inside the window adds one row. Pressing escape or any failed read
            // stops the loop and keeps the rows gathered so far.
            for (int i = 0; i < nt; i++)
            {
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape == true)
                {
                    nt = i;
                    break;
                }
                // Snapshots outside the requested window are skipped without reading data; only
                // progress is reported for them.
                if (MathHelpers.IsBetween(outputHF.Times[i], timeBegin, timeEnd))
                {
                    velocity[i] = this.GetValuesHF(outputHF.Times[i], i, idx, nPoints, c, outputHF, cell);
                    if (velocity[i] == null) { nt = i; break; }
                    // Layer and Sigma aggregation need the depth and bottom elevation of this
                    // snapshot, read from the same high-frequency record.
                    if (lyrOpts.LegacyLayerOption() == (int)EVRALIX.EFDC.FieldData.ViewLayerKind.Layer || lyrOpts.LegacyLayerOption() == (int)EVRALIX.EFDC.FieldData.ViewLayerKind.Sigma)//for layer from bottom or sigma
                    {
                        float[][] dep = outputHF.ReadDataHF(Parameters.DEPTH, i, nPoints, c, null);
                        float[][] elev = outputHF.ReadDataHF(Parameters.BELV, i, nPoints, c, null);
                        depth = dep != null ? dep[0][0] : cell.Depth;
                        eleva = elev != null ? elev[0][0] : cell.BELV;
                        // A missing depth or elevation record ends the series at this snapshot,
                        // the same as a missing velocity record.
                        if (dep == null) { nt = i; break; }
                        if (elev == null) { nt = i; break; }
                        values[j] = ValueAggregationHF(m_model.Grid, cell, lyrOpts.LegacyLayerOption(), velocity[i], lyrOpts.ClassOption, depth, eleva, lyrOpts.LegacyLevel());
                    }
                    else values[j] = ValueAggregationHF(m_model.Grid, cell, lyrOpts.LegacyLayerOption(), velocity[i], lyrOpts.ClassOption, 0, 0, lyrOpts.LegacyLevel()); //depth aggregation
                    // j counts the kept rows, so values[j] and keptTimes[j] stay aligned even when
                    // snapshots are skipped.
                    keptTimes[j] = outputHF.Times[i];
                    j++;
                }
                IODiagnostic.Instance.UpdateProgress(nt, i, outputHF.Times[i], t2, true);
            }
            // times holds the times of the kept rows.
            Array.Resize(ref keptTimes, j);
            // The times passed back hold only the kept rows, matching the row count of the
            // returned values.
            times = keptTimes;
            if (outputHF.IsOpened) outputHF.Close();
            nt = j;
            // Rows past j are dropped. Example: 100 snapshots with 40 inside the window give a
            // 40-by-3 result and 40 times.
            ArrayResize.Resize2D<float>(ref values, nt, 3);
            return values;
        }

        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, EVRALIX.EFDC.FieldData.FieldRequest lyrOpts, int[] cellIdx)
        {
            double[] model_times = m_model.GetTimes(ID);

            // The end index is clamped to the last available time. Example: 10 output times and a
            // requested end of 20 give 9.
            timeIdxEnd = model_times != null ? Math.Min(timeIdxEnd, model_times.Length - 1) : timeIdxEnd; // never above the the last index

            // The count is inclusive: begin 2 and end 9 give 8 time steps.
            int NTP = timeIdxEnd - timeIdxBegin + 1;
            int NC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            int cidx;
            float[][][] values = null;
            float[][][] vel = null;
            float[] depth = null;
            float[] botElev = null;
            float waterDepth = 0, elevBot = 0;

            // Vertical integration keeps a value per layer; every other option keeps three slots
            // per cell and time.
            int NK = lyrOpts.LegacyLayerOption() == (int)EVRALIX.EFDC.FieldData.ViewLayerKind.VerticalIntegration ? m_NK : 3;
            // The result is indexed by cell, then time step, then slot.
            ArrayResize.Resize3D(ref values, NC, NTP, NK);
            OutputWS ws = m_model.Results.OutputWS;
            // The velocity and WS outputs are opened here only if closed, and only those opened
            // here are closed after the loop, so readers the caller opened stay open.
            bool isOpenVel = m_out != null ? m_out.IsOpened : false;
            if (m_out != null && !isOpenVel) m_out.Open();
            bool isOpenWS = ws != null ? ws.IsOpened : false;
            if (ws != null && !isOpenWS) ws.Open();

            int tidx;
            IODiagnostic.Instance.Reset(NTP);
            // Before the loop, a class option at or above m_NC is clamped to m_NC - 1, as in the
            // high-frequency series.
            Utilities.isEscape = false;
            //ensure that we use maximum available number density class
            if (lyrOpts.ClassOption >= m_NC) lyrOpts = lyrOpts with { ClassOption = m_NC - 1 };
            for (int t = 0; t < NTP; t++)
            {
                tidx = timeIdxBegin + t;
                // On escape, NTP and the ref end index are cut back to the last completed step, so
                // the caller learns where loading stopped; rows after it remain as allocated.
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape == true)
                {
                    NTP = t;
                    timeIdxEnd = tidx - 1;
                    break;
                }
                // Water depth is read per time step, so the dry-cell test follows the changing
                // depth.
                depth = m_model.Results.GetWaterDepth(model_times[tidx], tidx, cellIdx);
                if (lyrOpts.LegacyLayerOption() == (int)EVRALIX.EFDC.FieldData.ViewLayerKind.Layer)
                    botElev = m_model.Results.GetBottomElevation(-1, tidx, cellIdx, false);

                // Withdrawal reads velocities at the boundary-condition cells and reduces the
                // component chosen by the class option to one value, written to slot 0 of every
                // requested cell.
                if (lyrOpts.LegacyLayerOption() == (int)EVRALIX.EFDC.FieldData.ViewLayerKind.Withdrawal)//Withdrawal
                {

                    int[] bc_cells = BCGroup.GetBCCells(m_model);
                    vel = GetCellValues(-1d, tidx, bc_cells);
                    if (vel == null) { NTP = t; timeIdxEnd = tidx - 1; break; }

                    float velMag = GetValue_Withdrawal(m_model, model_times[tidx], BCGroup, tidx, vel[lyrOpts.ClassOption]);

                    for (int c = 0; c < NC; c++)
                    {
                        cidx = cellIdx == null ? c : cellIdx[c];
                        Cell cell = m_model.Grid.Cells[cidx];
                        waterDepth = depth != null ? depth[c] : cell.Depth;
                        values[c][t][0] = velMag;
                        for (int k = 0; k < values[c][t].Length; k++)
                        {
                            // Cells at or below HOFF get NaN in every slot, so slot 0 loses the
                            // withdrawal value there.
                            if (waterDepth <= m_model.HOFF) values[c][t][k] = float.NaN;
                        }
                    }
                }
                else
                {

                    // Time -1 is passed together with the explicit index, so the index tidx
                    // selects the snapshot.
                    vel = GetCellValues(-1, tidx, cellIdx);
                    // A null read, or a null first component, stops the series at this step and
                    // trims the end index the same way an escape does.
                    if (vel == null || vel[0] == null) { NTP = t; timeIdxEnd = tidx - 1; break; }

                    for (int c = 0; c < NC; c++)
                    {
                        cidx = cellIdx == null ? c : cellIdx[c];
                        Cell cell = m_model.Grid.Cells[cidx];
                        waterDepth = depth != null ? depth[c] : cell.Depth;
                        elevBot = botElev != null ? botElev[c] : cell.BELV;
                        // The class option is passed as the component index. The base hook
                        // aggregates that one component, while the subclasses ignore it and
                        // combine components 0, 1 and, for XYZ, 2.
                        values[c][t] = ValueAggregation(m_model.Grid, cell, lyrOpts.LegacyLayerOption(), vel, lyrOpts.ClassOption, c, waterDepth, elevBot, lyrOpts.LegacyLevel());
                        for (int k = 0; k < values[c][t].Length; k++)
                        {
                            if (waterDepth <= m_model.HOFF) values[c][t][k] = float.NaN;
                        }

                    } //end for c                
                } //end else
                // Progress is measured against the end index, which may already have been trimmed
                // by an earlier clamp.
                IODiagnostic.Instance.UpdateProgress(NTP, t, model_times[tidx], model_times[timeIdxEnd], true);
            }

            if (m_out != null && !isOpenVel) m_out.Close();
            if (ws != null && !isOpenWS) ws.Close();

            return values;

        }

        //needed in derived classes
        public virtual float[] ValueAggregation(Grid grid, Cell cell, int lyrOpt, float[][][] values, int n, int l, float depth, float botElev, object dist)
        { return VerticalAggregation.AggregationWCbyCell(m_model, cell, lyrOpt, values[n][l], depth, botElev, dist); }
        /// <summary>
        /// The overridable hooks aggregate vertically: ValueAggregation takes component n of cell l
        /// from the full field, and this high-frequency form takes component l from the rows of a
        /// single point. Both delegate to VerticalAggregation.AggregationWCbyCell for one cell.
        /// </summary>
        public virtual float[] ValueAggregationHF(Grid grid, Cell cell, int lyrOpt, float[][] values, int l, float depth, float botElev, object dist)
        { return VerticalAggregation.AggregationWCbyCell(m_model, cell, lyrOpt, values[l], depth, botElev, dist); }
    }

    /// <summary>
    ///        Velocity    Magnitude 
    /// </summary>
    public class VelocityMagnitude : VelocityVector
    {
        /// <summary>
        /// A single output value (m_NC 1) means the class clamp always forces class option 0 for
        /// this parameter.
        /// </summary>
        public VelocityMagnitude(Model model) : base(model, Parameters.VMAG)
        {
            Name = "Velocity Magnitude";
            Desc = "Velocity Magnitude";
            Abbr = "Vmag";
            m_NC = 1;
            m_NK = model.Grid.KC;
            m_units = new Units[2] { new UnitSpeedMeterPerSecond(), new UnitSpeedFootPerSecond() };
            m_out = model.Results.OutputVel;
            m_3D = View3DType.VolumeWC;
            ViewOpt = VIEW_TS | VIEW_VP | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }


        /// <summary>
        /// A cell list goes straight to GetCellValues, and otherwise the base reading path runs;
        /// the magnitude is formed later, in GetLayeredValues or ValueAggregation.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            if (cellIdx != null)
                return GetCellValues(time, timeIdx, cellIdx);

            float[][][] values = base.GetValues(time, timeIdx, cellIdx);

            return values;
        }

        /// <summary>
        /// Model Values for a specified time and location Locations for a high frequency
        /// </summary>
        /// <param name="time">Time in Seconds (-1 to inherit the time from the parameter)</param>
        /// <param name="timeIdx">Index of the output time</param>
        /// <param name="isub">index to sub files?subdomains?</param>
        /// <param name="nPts"></param>
        /// <param name="iPt">index of the point</param>
        /// <param name="cell">The cell were we extract the data</param>
        /// <returns></returns>
        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            // When timeIdx is negative, the preset array of three null rows is returned without a
            // read.
            float[][] values = null;
            float[][] velocity = new float[3][];

            string szFile = GetFileNameHF(isub);
            if (!File.Exists(szFile)) return null;

            // Load the data
            if (outputHF == null) outputHF = new OutputHF_HYD(m_model, szFile);
            // The open state is remembered so that only a reader opened here is closed again.
            bool isOpen = outputHF.IsOpened;
            if (!isOpen) outputHF.Open(szFile, true);


            if (timeIdx >= 0)
                velocity = outputHF.ReadDataHF(Parameters.XYZCON, timeIdx, nPts, iPt, cell);


            if (!isOpen) outputHF.Close();

            return velocity;
        }

        //needed in derived classes
        public override float[][] GetLayeredValues(double time, int timeIdx, EVRALIX.EFDC.FieldData.FieldRequest lyrOpts, int[] cellIdx = null)
        {
            // The raw components are read first; the magnitude is then formed per cell and layer.
            float[][][] velocity = GetValues(time, timeIdx, cellIdx);
            int NC2 = velocity[0].Length;
            float[][] values = new float[NC2][];

            for (int c = 0; c < NC2; c++)
            {
                values[c] = new float[m_NK];
                // Only the horizontal components 0 and 1 enter the magnitude. Example: 3 and 4
                // give 5, whatever component 2 holds.
                for (int k = 0; k < m_NK; k++)
                    values[c][k] = (float)Math.Sqrt(velocity[0][c][k] * velocity[0][c][k] + velocity[1][c][k] * velocity[1][c][k]);
            }

            return values;
        }


        //needed in derived classes
        public override float[] ValueAggregation(Grid grid, Cell cell, int lyrOpt, float[][][] values, int clsOpt, int cellIdx, float depth, float botElev, object dist)
        {
            // Each horizontal component is aggregated on its own before the magnitude is taken, so
            // the result is the magnitude of the aggregated vector.
            float[] value1 = VerticalAggregation.AggregationWCbyCell(m_model, cell, lyrOpt, values[0][cellIdx], depth, botElev, dist);
            float[] value2 = VerticalAggregation.AggregationWCbyCell(m_model, cell, lyrOpt, values[1][cellIdx], depth, botElev, dist);
            // Other options keep three slots that start as NaN, and the loop fills only as many as
            // value1 has. Vertical integration sizes the result to value1 instead.
            float[] VMagg = new float[3] { float.NaN, float.NaN, float.NaN };
            if (lyrOpt == (int)ViewLayerKind.VerticalIntegration) VMagg = new float[value1.Length];
            for (int i = 0; i < value1.Length; i++)
                VMagg[i] = (float)(Math.Sqrt(value1[i] * value1[i] + value2[i] * value2[i]));
            return VMagg;
        }

        //needed in derived classes
        public override float[] ValueAggregationHF(Grid grid, Cell cell, int lyrOpt, float[][] values, int l, float depth, float botElev, object dist)
        {
            // The same reduction as ValueAggregation, applied to the component rows of a single
            // high-frequency point.
            float[] value1 = VerticalAggregation.AggregationWCbyCell(m_model, cell, lyrOpt, values[0], depth, botElev, dist);
            float[] value2 = VerticalAggregation.AggregationWCbyCell(m_model, cell, lyrOpt, values[1], depth, botElev, dist);
            float[] VMagg = new float[3] { float.NaN, float.NaN, float.NaN };
            if (lyrOpt == (int)ViewLayerKind.VerticalIntegration) VMagg = new float[value1.Length];
            for (int i = 0; i < value1.Length; i++) VMagg[i] = (float)(Math.Sqrt(value1[i] * value1[i] + value2[i] * value2[i]));
            return VMagg;
        }
    }

    /// <summary>
    ///   Velocity   magnitude xyz
    /// </summary>
    public class VelocityMagnitudeXYZ : VelocityVector
    {
        /// <summary>
        /// This parameter is offered only as time series, profile and 3D views, not in 2D vertical
        /// or horizontal views.
        /// </summary>
        public VelocityMagnitudeXYZ(Model model) : base(model, Parameters.VMAGXYZ)
        {
            Name = "Velocity Magnitude XYZ";
            Desc = "Velocity Magnitude XYZ";
            Abbr = "Vmagxyz";
            m_NC = 1;
            m_NK = model.Grid.KC;
            m_units = new Units[2] { new UnitSpeedMeterPerSecond(), new UnitSpeedFootPerSecond() };
            m_out = model.Results.OutputVel;
            m_3D = View3DType.VolumeWC;
            ViewOpt = VIEW_TS | VIEW_VP | VIEW_LP | VIEW_3D;
        }
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            if (cellIdx != null)
                return GetCellValues(time, timeIdx, cellIdx);

            float[][][] values = base.GetValues(time, timeIdx, cellIdx);

            return values;
        }

        //needed in derived classes
        public override float[][] GetLayeredValues(double time, int timeIdx, EVRALIX.EFDC.FieldData.FieldRequest lyrOpts, int[] cellIdx = null)
        {
            // The components are read as in the base path, then reduced per cell and layer below.
            float[][][] velocity = GetValues(time, timeIdx, cellIdx);
            int NC2 = velocity[0].Length;
            float[][] values = new float[NC2][];

            for (int c = 0; c < NC2; c++)
            {
                values[c] = new float[m_NK];
                // All three components enter the magnitude. Example: 2, 3 and 6 give the square
                // root of 49, which is 7.
                for (int k = 0; k < m_NK; k++)
                    values[c][k] = (float)(Math.Sqrt(velocity[0][c][k] * velocity[0][c][k] + velocity[1][c][k] * velocity[1][c][k] + velocity[2][c][k] * velocity[2][c][k]));
            }//c

            return values;
        }


        /// <summary>
        /// Model Values for a specified time and location Locations for a high frequency
        /// </summary>
        /// <param name="time">Time in Seconds (-1 to inherit the time from the parameter)</param>
        /// <param name="timeIdx">Index of the output time</param>
        /// <param name="isub">index to sub files?subdomains?</param>
        /// <param name="nPts"></param>
        /// <param name="iPt">index of the point</param>
        /// <param name="cell">The cell were we extract the data</param>
        /// <returns></returns>
        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            // The reader is used as passed, with no file check and no opening here, so the caller
            // must supply an open reader. A negative index returns the preset array of three null
            // rows.
            float[][] values = null;
            float[][] velocity = new float[3][];


            if (timeIdx >= 0)
                velocity = outputHF.ReadDataHF(Parameters.XYZCON, timeIdx, nPts, iPt, cell);


            return velocity;
        }

        //needed in derived classes
        public override float[] ValueAggregation(Grid grid, Cell cell, int lyrOpt, float[][][] values, int clsOpt, int cellIdx, float depth, float botElev, object dist)
        {
            // Each of the three components is aggregated separately before the magnitude of the
            // aggregated vector is formed.
            float[] value1 = VerticalAggregation.AggregationWCbyCell(m_model, cell, lyrOpt, values[0][cellIdx], depth, botElev, dist);
            float[] value2 = VerticalAggregation.AggregationWCbyCell(m_model, cell, lyrOpt, values[1][cellIdx], depth, botElev, dist);
            float[] value3 = VerticalAggregation.AggregationWCbyCell(m_model, cell, lyrOpt, values[2][cellIdx], depth, botElev, dist);
            // As with the horizontal magnitude, other options keep three NaN-initialised slots,
            // and vertical integration takes value1's length.
            float[] VMagg = new float[3] { float.NaN, float.NaN, float.NaN };
            if (lyrOpt == (int)ViewLayerKind.VerticalIntegration) VMagg = new float[value1.Length];
            for (int i = 0; i < value1.Length; i++) VMagg[i] = (float)(Math.Sqrt(value1[i] * value1[i] + value2[i] * value2[i] + value3[i] * value3[i]));
            return VMagg;
        }

        //needed in derived classes
        public override float[] ValueAggregationHF(Grid grid, Cell cell, int lyrOpt, float[][] values, int l, float depth, float botElev, object dist)
        {
            // The same three-component reduction, applied to the rows of a single high-frequency
            // point.
            float[] value1 = VerticalAggregation.AggregationWCbyCell(m_model, cell, lyrOpt, values[0], depth, botElev, dist);
            float[] value2 = VerticalAggregation.AggregationWCbyCell(m_model, cell, lyrOpt, values[1], depth, botElev, dist);
            float[] value3 = VerticalAggregation.AggregationWCbyCell(m_model, cell, lyrOpt, values[2], depth, botElev, dist);
            float[] VMagg = new float[3] { float.NaN, float.NaN, float.NaN };
            if (lyrOpt == (int)ViewLayerKind.VerticalIntegration) VMagg = new float[value1.Length];
            for (int i = 0; i < value1.Length; i++) VMagg[i] = (float)(Math.Sqrt(value1[i] * value1[i] + value2[i] * value2[i] + value3[i] * value3[i]));
            return VMagg;
        }

    }


    /// <summary>
    ///   Velocity Direction
    /// </summary>
    public class VelocityDirection : VelocityVector
    {
        public VelocityDirection(Model model) : base(model, Parameters.VD)
        {
            Name = "Velocity Direction";
            Desc = "Velocity Direction";
            Abbr = "VD";
            m_NC = 1;
            m_NK = model.Grid.KC;
            // Degrees are used in both unit systems, so a heading is not converted.
            m_units = new Units[2] { new UnitArcDegree(), new UnitArcDegree() };
            m_out = model.Results.OutputVel;
            m_3D = View3DType.VolumeWC;
            ViewOpt = VIEW_TS | VIEW_VP | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }

        //velocity to heading
        private float HeadingAngle(float x, float y)
        {
            // Atan2(x, y) measures the angle from the +y axis toward the +x axis. Example: x 1, y
            // 0 gives 90; x 0, y -1 gives 180; x -1, y 0 gives -90.
            float heading = (float)(180.0 / Math.PI * Math.Atan2(x, y)); // calculate the heading = north
            // 360 is added until the angle is non-negative, so -90 becomes 270 and the range is 0
            // up to 360. A NaN angle fails the test and leaves the loop unchanged.
            for (; heading < 0; heading += 360f) ;// we need the heading from 0 to 360 so we adjust here to make it positive   
            return heading;
        }

        /// <summary>
        /// A cell list goes straight to GetCellValues, and otherwise the base path runs; headings
        /// are formed later from components 0 and 1.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            if (cellIdx != null)
                return GetCellValues(time, timeIdx, cellIdx);

            float[][][] values = base.GetValues(time, timeIdx, cellIdx);


            return values;
        }

        /// <summary>
        /// Model Values for a specified time and location Locations for a high frequency
        /// </summary>
        /// <param name="time">Time in Seconds (-1 to inherit the time from the parameter)</param>
        /// <param name="timeIdx">Index of the output time</param>
        /// <param name="isub">index to sub files?subdomains?</param>
        /// <param name="nPts"></param>
        /// <param name="iPt">index of the point</param>
        /// <param name="cell">The cell were we extract the data</param>
        /// <returns></returns>
        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            // The reader is used as passed, with no file check or opening, and a negative index
            // returns three null rows.
            float[][] values = null;
            float[][] velocity = new float[3][];


            if (timeIdx >= 0)
                velocity = outputHF.ReadDataHF(Parameters.XYZCON, timeIdx, nPts, iPt, cell);


            return velocity;
        }

        //needed in derived classes
        public override float[] ValueAggregation(Grid grid, Cell cell, int lyrOpt, float[][][] values, int clsOpt, int cellIdx, float depth, float botElev, object dist)
        {
            // The components are aggregated before the heading is taken, so this is the heading of
            // the aggregated vector, not an average of per-layer headings.
            float[] value1 = VerticalAggregation.AggregationWCbyCell(m_model, cell, lyrOpt, values[0][cellIdx], depth, botElev, dist);
            float[] value2 = VerticalAggregation.AggregationWCbyCell(m_model, cell, lyrOpt, values[1][cellIdx], depth, botElev, dist);
            float[] VDagg = new float[3] { float.NaN, float.NaN, float.NaN };
            if (lyrOpt == (int)ViewLayerKind.VerticalIntegration) VDagg = new float[value1.Length];
            // Each filled slot gets a heading from 0 to 360; slots left unfilled outside vertical
            // integration stay NaN.
            for (int i = 0; i < value1.Length; i++) VDagg[i] = HeadingAngle(value1[i], value2[i]);
            return VDagg;
        }

        //needed in derived classes
        public override float[] ValueAggregationHF(Grid grid, Cell cell, int lyrOpt, float[][] values, int l, float depth, float botElev, object dist)
        {
            // The same heading reduction, applied to the rows of a single high-frequency point.
            float[] value1 = VerticalAggregation.AggregationWCbyCell(m_model, cell, lyrOpt, values[0], depth, botElev, dist);
            float[] value2 = VerticalAggregation.AggregationWCbyCell(m_model, cell, lyrOpt, values[1], depth, botElev, dist);
            float[] VDagg = new float[3] { float.NaN, float.NaN, float.NaN };
            if (lyrOpt == (int)ViewLayerKind.VerticalIntegration) VDagg = new float[value1.Length];
            for (int i = 0; i < value1.Length; i++) VDagg[i] = HeadingAngle(value1[i], value2[i]);
            return VDagg;
        }

        //needed in derived classes
        public override float[][] GetLayeredValues(double time, int timeIdx, EVRALIX.EFDC.FieldData.FieldRequest lyrOpts, int[] cellIdx = null)
        {
            // The raw components are read, then each layer's heading is taken from components 0
            // and 1.
            float[][][] velocity = GetValues(time, timeIdx, cellIdx);
            int NC2 = velocity[0].Length;
            float[][] values = new float[NC2][];

            for (int c = 0; c < NC2; c++)
            {
                values[c] = new float[m_NK];
                // Example: components 0 and 2 give heading 0, and components -2 and 0 give 270.
                for (int k = 0; k < m_NK; k++)
                    values[c][k] = HeadingAngle(velocity[0][c][k], velocity[1][c][k]);

            }//c

            return values;
        }

    }
}
