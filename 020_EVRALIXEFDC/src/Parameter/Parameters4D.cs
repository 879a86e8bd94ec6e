/*
 * Supplies time-dependent stability and time-control diagnostics for hydrodynamic results. Most
 * classes compute one snapshot in GetVerticallyAggregatedValues by reading water depth, velocity
 * through the VelVec parameter and a time step, then handing them to
 * HydrodynamicStabilityCalculator. The time step is the OutputWS record when the model uses a
 * dynamic time step, otherwise the fixed control value. TimeStep and ReynoldsNumber override
 * GetTimeSeriesValues with the same loop shape: clamp the end index to the available times, open
 * an output only if it was closed, step through indices with an escape check and progress updates,
 * then close only what they opened. On cancel or failure these loops report the last loaded index
 * back through timeIdxEnd.
 */
using System;
using System.Windows.Forms;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Calculators;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;


namespace EVRALIX.EFDC.Parameter
{
    #region TimeSeries

    #region Time step

    /// <summary>
    /// Time step per time step
    /// </summary>
    public class TimeStep : Parameter
    {
        #region Constructors

        public TimeStep(Model model) : base(model, Common.Enums.Parameters._4DTIME_DELTAT)
        {
            Name = "Time Step";
            Desc = "Computational Time Step";
            Abbr = "Δt";
            Group = Common.Enums.Group.TimeAndOutputControl;

            m_NC = 1;
            m_NK = 1;
            m_units = new Common.UnitConversion.Units[] { new Common.UnitConversion.UnitTimeSecond(), new Common.UnitConversion.UnitTimeSecond() };
            // m_out is the OutputWS result; GetTimeSeriesValues casts it back to OutputWS when
            // reading dynamic steps.
            m_out = model.Results.OutputWS;
            m_3D = View3DType.None;
            ViewOpt = VIEW_TS;
        }
        #endregion

        /// <summary>
        /// Gets the time steps in the timeseries
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, FieldRequest lyrOpts, int[] cellIdx)
        {
            int t;

            float[][][] vValues = null;
            var vTimes = m_model.Results.GetTimes(m_out, false);
            // The clamp uses the times stored in m_out. With 100 stored times, begin 10 and end
            // 200, the end becomes 99 and 90 items are read.
            timeIdxEnd = Math.Min(timeIdxEnd, vTimes.Length - 1);       // prevent time step outof time series range
            float vValue;
            int vItems = timeIdxEnd - timeIdxBegin + 1;

            t = 0;
            // A second cap so the item count never exceeds the number of stored times.
            vItems = Math.Min(vItems, vTimes.Length);

            // One component, vItems time entries and one value each: vValues[0][i][0] holds the
            // step at index timeIdxBegin + i.
            ArrayResize.Resize3D(ref vValues, 1, vItems, 1);


            // Records whether the file was already open, so that only a file opened here is closed
            // at the end.
            bool wasOpen = m_out == null ? false : m_out.IsOpened;
            if (m_out != null && !wasOpen)
                m_out.Open(false);

            IODiagnostic.Instance.Reset(vItems);
            // Clears any earlier escape flag so a previous cancel does not stop this load
            // immediately.
            Utilities.isEscape = false;

            for (int i = 0; i < vItems; i++)
            {
                t = timeIdxBegin + i;

                // On cancel, the item count becomes the number of entries actually filled, and
                // timeIdxEnd is pulled back to the last loaded index for the caller to see through
                // the ref parameter.
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    vItems = i;
                    timeIdxEnd = t - 1;
                    break;
                }

                // With a dynamic time step each index has its own recorded value; otherwise every
                // entry repeats the fixed control time step.
                if (m_model.IsDynamicTimeStep)
                    vValue = ((OutputWS)m_out).GetTimeStep(t);
                else
                    vValue = (float)m_model.HydroModule.ControlData.SolutionMethod.TimeStep;

                vValues[0][i][0] = vValue;

                // Progress is measured against the time at the clamped end index.
                IODiagnostic.Instance.UpdateProgress(vItems, i, vTimes[t], vTimes[timeIdxEnd], true);
            }
            if (m_out != null && !wasOpen)
                m_out.Close();

            return vValues;
        }
    }
    #endregion

    #region Courant Number
    public class CourantNumber : Parameter
    {
        #region Constructors

        public CourantNumber(Model model)
            : base(model, EVRALIX.Common.Enums.Parameters._4DTIME_Uc)
        {
            Name = "Courant Number";
            Desc = "Courant Number";
            Abbr = "";
            Group = Common.Enums.Group.TimeAndOutputControl;

            m_NC = 1;
            m_NK = 1;
            m_units = new Common.UnitConversion.Units[] { new Common.UnitConversion.UnitDimensionless(), new Common.UnitConversion.UnitDimensionless() };
            m_3D = View3DType.SurfaceGradient;
            ViewOpt = VIEW_TS | VIEW_2DH | VIEW_3D;
        }
        #endregion


        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            double vUserDeltaT;
            // The recorded step is used only for indices past 0 and only when OutputWS exists.
            // Index 0 and fixed-step runs use the control time step.
            if (m_model.IsDynamicTimeStep && timeIdx > 0 && m_model.Results.OutputWS != null)
                vUserDeltaT = m_model.Results.OutputWS.GetTimeStep(timeIdx);
            else
                vUserDeltaT = m_model.HydroModule.ControlData.SolutionMethod.TimeStep;

            // Depth is fetched for the requested cells, and the same cellIdx goes to the
            // calculator so positions line up.
            float[] vDepth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx, false, false);

            float[] vCourant = HydrodynamicStabilityCalculator.Courant(m_model, vDepth, vUserDeltaT, cellIdx);
            return new float[][] { vCourant };
        }
    }
    #endregion

    #region Froude Number
    public class FroudeNumber : Parameter
    {
        #region Constructors

        public FroudeNumber(Model model)
            : base(model, EVRALIX.Common.Enums.Parameters._4DTIME_Fr)
        {
            Name = "Froude Number";
            Desc = "Froude Number";
            Abbr = "";
            Group = Common.Enums.Group.TimeAndOutputControl;

            m_NC = 1;
            // m_NK follows the grid's KC instead of 1, unlike the single-level diagnostics in this
            // file.
            m_NK = model.Grid.KC;
            m_units = new Common.UnitConversion.Units[] { new Common.UnitConversion.UnitDimensionless(), new Common.UnitConversion.UnitDimensionless() };
            m_3D = View3DType.SurfaceGradient;
            ViewOpt = VIEW_TS | VIEW_2DH | VIEW_3D;
        }
        #endregion


        /// <summary>
        /// Gets the Froude No. at specified time/cell index
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            // Without velocity output the user sees a warning dialog and the caller gets null;
            // nothing is computed from depth alone.
            if (!m_model.Results.IsOutputVelReady)
            {
                DialogService.Show("There is no velocity output", "EEMS", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }

            var vDepth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx, false, false);
            // Velocity is taken through the VelVec parameter with lyrOpts passed along, so the
            // request's layer options govern which velocity is used.
            Parameter currentSpeedPar = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.VelVec);
            if (currentSpeedPar == null) return null;
            var vVelocity = currentSpeedPar.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx);
            // Components 0 and 1 of the aggregated velocity are used. Depth and velocity were
            // already fetched for cellIdx, and the calculator is given null for it.
            var vFroude = HydrodynamicStabilityCalculator.Froude(m_model, vDepth, vVelocity[0], vVelocity[1], null);

            return new float[][] { vFroude };
        }
    }
    #endregion

    #region Richardson Number
    public class RichardsonNumber : Parameter
    {
        #region Constructors

        public RichardsonNumber(Model model)
            : base(model, EVRALIX.Common.Enums.Parameters._4DTIME_Ri)
        {
            Name = "Richardson";
            Desc = "Richardson Number";
            Abbr = "";
            Group = Common.Enums.Group.TimeAndOutputControl;

            m_NC = 1;
            m_NK = model.Grid.KC;
            m_units = new Common.UnitConversion.Units[] { new Common.UnitConversion.UnitDimensionless(), new Common.UnitConversion.UnitDimensionless() };
            m_3D = View3DType.SurfaceGradient;
            ViewOpt = VIEW_TS | VIEW_2DH | VIEW_3D;
        }
        #endregion


        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            if (!m_model.Results.IsOutputVelReady)
            {
                DialogService.Show("There is no velocity output", "EEMS", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }

            // Times come from the velocity output, and vTime[timeIdx] is read, so timeIdx must lie
            // inside that list.
            var vTime = m_model.Results.GetTimes(m_model.Results.OutputVel, false);
            var vDepth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx, false, false);
            Parameter currentSpeedPar = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.VelVec);
            if (currentSpeedPar == null) return null;
            // Unlike FroudeNumber, the calculator receives the full GetValues result rather than
            // an aggregated pair, together with the legacy form of the layer option.
            var vVelocity = currentSpeedPar.GetValues(time, timeIdx, cellIdx);
            var vValue = HydrodynamicStabilityCalculator.Richardson(m_model, vTime[timeIdx], timeIdx, vDepth, vVelocity, lyrOpts.LegacyLayerOption(), cellIdx);

            return new float[][] { vValue };
        }
    }
    #endregion

    #region Time Step based on CFL Criteria
    public class TimeStepCFL : Parameter
    {
        #region Constructors

        public TimeStepCFL(Model model)
            : base(model, EVRALIX.Common.Enums.Parameters._4DTIME_DELT)
        {
            Name = "Courant-Friedrichs-Lewy Time Step";
            Desc = "Courant-Friedrichs-Lewy Time Step";
            Abbr = "";
            Group = Common.Enums.Group.TimeAndOutputControl;

            m_NC = 1;
            m_NK = 1;
            m_units = new Common.UnitConversion.Units[] { new Common.UnitConversion.UnitTimeSecond(), new Common.UnitConversion.UnitTimeSecond() };
            m_3D = View3DType.SurfaceGradient;
            ViewOpt = VIEW_TS | VIEW_2DH | VIEW_3D;
        }
        #endregion


        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            // Depth is read before the velocity check because both branches need it.
            var vDepth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx, false, false);
            if (!m_model.Results.IsOutputVelReady)
            {
                float[][] vZeros = null;
                // With no velocity output, no dialog is shown. Instead, two zero-filled arrays of
                // LC length are passed as the velocity components, so the CFL step is computed
                // with zero velocity.
                ArrayResize.Resize2D(ref vZeros, 2, m_model.Grid.LC);       // zero velocities
                float[] vValue1L = HydrodynamicStabilityCalculator.CFLDeltaT(m_model, vDepth, vZeros[0], vZeros[1], null);
                return new float[][] { vValue1L };
            }

            Parameter currentSpeedPar = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.VelVec);
            if (currentSpeedPar == null) return null;
            // With velocity output present, the aggregated components 0 and 1 from VelVec replace
            // the zeros.
            var vVelocity = currentSpeedPar.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx);
            float[] vValue2L = HydrodynamicStabilityCalculator.CFLDeltaT(m_model, vDepth, vVelocity[0], vVelocity[1], null);
            return new float[][] { vValue2L };
        }
    }
    #endregion

    #region Wave Celerity
    public class Celerity : Parameter
    {
        #region Constructors

        public Celerity(Model model)
            : base(model, EVRALIX.Common.Enums.Parameters._4DTIME_Wv)
        {
            Name = "Celerity";
            Desc = "Wave Celerity";
            Abbr = "";
            Group = Common.Enums.Group.TimeAndOutputControl;

            m_NC = 1;
            m_NK = 1;
            // Unlike the dimensionless diagnostics, the unit pair differs: metres per second and
            // feet per second.
            m_units = new Common.UnitConversion.Units[] { new Common.UnitConversion.UnitSpeedMeterPerSecond(), new Common.UnitConversion.UnitSpeedFootPerSecond() };
            m_3D = View3DType.SurfaceGradient;
            ViewOpt = VIEW_TS | VIEW_2DH | VIEW_3D;
        }
        #endregion


        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            double vDeltaT = 0;
            // With a dynamic step, the recorded value at timeIdx is read from OutputWS for every
            // index, including 0; otherwise the fixed control step is used.
            if (m_model.IsDynamicTimeStep)
                vDeltaT = m_model.Results.OutputWS.GetTimeStep(timeIdx);
            else
                vDeltaT = m_model.HydroModule.ControlData.SolutionMethod.TimeStep;

            var vDepth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx, false, false);

            var vWaveC = HydrodynamicStabilityCalculator.Celerity(m_model, vDepth, vDeltaT, cellIdx);

            return new float[][] { vWaveC };
        }
    }
    #endregion

    #region Densimetric Froude Number
    public class FroudeDensity : Parameter
    {
        #region Constructors

        public FroudeDensity(Model model)
            : base(model, EVRALIX.Common.Enums.Parameters._4DTIME_Frd)
        {
            Name = "Froude Density";
            Desc = "Froude Density";
            Abbr = "";
            Group = Common.Enums.Group.TimeAndOutputControl;

            m_NC = 1;
            m_NK = model.Grid.KC;
            m_units = new Common.UnitConversion.Units[] { new Common.UnitConversion.UnitDensityKilogramPerCubicMeter(), new Common.UnitConversion.UnitDensityKilogramPerCubicMeter() };
            m_3D = View3DType.SurfaceGradient;
            ViewOpt = VIEW_TS | VIEW_2DH | VIEW_3D;
        }
        #endregion


        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            if (!m_model.Results.IsOutputVelReady)
            {
                DialogService.Show("There is no velocity output", "EEMS", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }

            var vTime = m_model.Results.GetTimes(m_model.Results.OutputVel, false);
            var vDepth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx, false, false);
            Parameter currentSpeedPar = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.VelVec);
            if (currentSpeedPar == null) return null;
            var vVelocity = currentSpeedPar.GetValues(time, timeIdx, cellIdx);
            // Takes the same inputs as RichardsonNumber: the full velocity from GetValues and the
            // time from the velocity output, fed to the densimetric calculation.
            var vFD = HydrodynamicStabilityCalculator.Densimetric(m_model, vTime[timeIdx], timeIdx, vDepth, vVelocity, lyrOpts.LegacyLayerOption(), cellIdx);

            return new float[][] { vFD };
        }
    }
    #endregion

    #region Grid Reynolds Number
    public class ReynoldsNumber : Parameter
    {
        #region Constructors

        public ReynoldsNumber(Model model)
            : base(model, EVRALIX.Common.Enums.Parameters._4DTIME_GRIDRN)
        {
            Name = "Reynolds Number";
            Desc = "Reynolds Number";
            Abbr = "";
            Group = Common.Enums.Group.TimeAndOutputControl;

            m_NC = 1;
            // Layer count follows KC, as for the other velocity-based numbers; no unit pair is set
            // here.
            m_NK = model.Grid.KC;
            m_3D = View3DType.SurfaceGradient;
            ViewOpt = VIEW_TS | VIEW_2DH | VIEW_3D;
        }
        #endregion


        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            if (!m_model.Results.IsOutputVelReady)
            {
                DialogService.Show("There is no velocity output", "EEMS", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }

            var vTime = m_model.Results.GetTimes(m_model.Results.OutputVel, false);
            var vDepth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx, false, false);
            Parameter currentSpeedPar = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.VelVec);
            if (currentSpeedPar == null) return null;
            var vVelocity = currentSpeedPar.GetValues(time, timeIdx, cellIdx);
            var vRn = HydrodynamicStabilityCalculator.ReynoldsNumber(m_model, vTime[timeIdx], timeIdx, vDepth, vVelocity, lyrOpts.LegacyLayerOption(), cellIdx);

            return new float[][] { vRn };
        }

        /// <summary>
        /// Builds a per-cell series by calling this class's own snapshot method once per time
        /// index, then masking dry cells.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, FieldRequest lyrOpts, int[] cellIdx)
        {
            float[][][] vValues = null;
            // Output rows are per requested cell: LC rows for the whole grid, otherwise one per
            // cellIdx entry.
            int lc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            int idx;

            float[][][] vVal = new float[1][][];
            float[] vDepth = null;
            float depth;

            // m_out and OutputWS are tracked separately, so each is closed only if this method
            // opened it.
            bool wasOpen1 = m_out != null && m_out.IsOpened;
            if (m_out != null && !wasOpen1)
                m_out.Open(false);

            OutputWS velOut = m_model.Results.OutputWS;
            bool wasOpen2 = velOut != null && velOut.IsOpened;
            if (velOut != null && !wasOpen2)
                velOut.Open(false);

            // Times come from the model for this parameter's ID. When none are returned, the run's
            // start time is used for every index and its end time for progress.
            double[] vTimes = m_model.GetTimes(ID, false, -1);
            // With 50 times, an end of 80 is clamped to 49. When no times exist, the end index is
            // left as requested.
            timeIdxEnd = vTimes == null ? timeIdxEnd : Math.Min(timeIdxEnd, vTimes.Length - 1);       // prevent time step outof time series range
            double vTime = vTimes == null ? m_model.JsonInputData.RunControl.Timing.StartTime : vTimes[timeIdxBegin];
            double vTimeEnd = vTimes == null ? m_model.JsonInputData.RunControl.Timing.EndTime : vTimes[timeIdxEnd];
            int vItems = (timeIdxEnd - timeIdxBegin + 1);

            // Shape is [cell][time][3]; all three slots of an entry receive the same value.
            ArrayResize.Resize3D(ref vValues, lc, vItems, 3);

            IODiagnostic.Instance.Reset(vItems);
            Utilities.isEscape = false;
            for (int i = 0; i < vItems; i++)
            {
                int t = timeIdxBegin + i;

                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    vItems = i;
                    timeIdxEnd = t - 1;
                    break;
                }

                vTime = vTimes == null ? m_model.JsonInputData.RunControl.Timing.StartTime : vTimes[t];

                vDepth = m_model.Results.GetWaterDepth(vTime, t, cellIdx, false, false);
                // Calls the snapshot method above, which warns and returns null when velocity
                // output is missing. The loop then stops at i = 0, and timeIdxEnd becomes
                // timeIdxBegin - 1.
                vVal[0] = GetVerticallyAggregatedValues(vTime, t, lyrOpts, cellIdx);
                if (vVal[0] == null)
                {
                    vItems = i;
                    timeIdxEnd = t - 1;
                    break;
                }
                for (int j = 0; j < lc; j++)
                {
                    idx = cellIdx == null ? j : cellIdx[j];
                    Cell cell = m_model.Grid.Cells[idx];
                    // The cell's stored Depth is used only when no water-depth array came back.
                    // vDepth[j] is read by position, matching the snapshot array.
                    depth = vDepth == null ? cell.Depth : vDepth[j];
                    for (int k = 0; k < vValues[j][i].Length; k++)
                        vValues[j][i][k] = depth <= m_model.HOFF ? float.NaN : vVal[0][0][j];
                }

                IODiagnostic.Instance.UpdateProgress(vItems, i, vTime, vTimeEnd, true);
            }

            // Each output is closed only when this method was the one that opened it.
            if (m_out != null && !wasOpen1)
                m_out.Close();

            if (velOut != null && !wasOpen2)
                velOut.Close();

            return vValues;
        }
    }
    #endregion
    #endregion
}
