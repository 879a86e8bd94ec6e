/*
 * Turns wave results into per-cell view parameters, each a WaveParam subclass bound to one wave
 * module array and one output record. When ISWAVE is 1 or 2, values come from the wave module's
 * arrays, indexed by step then cell. Otherwise they are read from the water column output, and
 * step 0 is served from the module's first snapshot through GetIC. TimeIndex maps the requested
 * time to a step first. GetVerticallyAggregatedData or GetLayeredData then masks cells outside the
 * wave cell set and flagged or NaN entries, and on the output path it also masks cells whose depth
 * is at or below HOFF, before each subclass's Convert turns raw output into display values.
 * WaveVector combines the height and direction parameters into two vector components.
 */
using System;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common;
using ArrayResize = EVRALIX.Common.SystemHelpers.ArrayResize;
using EVRALIX.Common.Graphics;
using ED = EVRALIX.EFDC.Parameter;
using System.Linq;
using EVRALIX.Common.Enums;


namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Shared base for the wave parameters. The ISWAVE setting and m_out decide which data path
    /// TimeIndex and the getters take, and ID decides whether Convert is skipped.
    /// </summary>
    public class WaveParam : Parameter
    {
        public WaveParam(Model model, Parameters parId)
          : base(model, parId)
        {
            Group = EVRALIX.EFDC.Group.WaveParams;
            m_NC = 1;
            m_NK = 1;
            // With ISWAVE 1 or 2, m_out stays null here. The subclasses below reassign it to the
            // water column output either way, but TimeIndex and the getters test ISWAVE first, so
            // the module path still wins.
            if (m_model.ISWAVE == 1 || m_model.ISWAVE == 2)
            {
                m_out = null;
            }
            else
            {
                m_out = model.Results.OutputWC;
            }
            m_ValidMin = 0;
            m_3D = View3DType.SurfaceGradient;
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }
        /// <summary>
        /// Builds an inactive entry tied to Parameters.None, with no view options.
        /// </summary>
        public WaveParam(Model model)
          : base(model, Parameters.None)
        {
            Active = false;
            ViewOpt = 0;
        }

        /// <summary>
        /// A cell counts as a wave cell when the model does not limit waves to a subset of cells,
        /// or when WaveCells marks it. idx must be a grid cell index, not a position in a cell
        /// list.
        /// </summary>
        public static bool isWave(Model m_model, int idx)
        {
            return (!(m_model.UseWaveCells) || (m_model.UseWaveCells && m_model.WaveModule.WaveCells[idx]));
        }

        /// <summary>
        /// With ISWAVE 1 or 2, the step is found by searching the wave module's time table within
        /// the time array tolerance; otherwise the output file does its own lookup. A negative time
        /// means the caller already holds a step, so timeIdx is returned unchanged. The result -1
        /// means there is no source, and the getters turn it into null.
        /// </summary>
        public override int TimeIndex(double time, int timeIdx)
        {
            if (m_model.ISWAVE == 1 || m_model.ISWAVE == 2)
            {
                WaveModule wave = m_model.WaveModule;
                if (time >= 0)
                {
                    return m_model.Results.FindTime(wave.Times, time, m_model.Manager.TimeArray.Tolerance);
                }
                else
                {
                    return timeIdx;
                }
            }
            else if (m_out != null)
            {
                if (time >= 0)
                {
                    return m_out.TimeIndex(time, timeIdx, m_diag);
                }
                else
                {
                    return timeIdx;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns no initial condition. The subclasses override it to return the module's first
        /// snapshot, which the output path uses for step 0.
        /// </summary>
        public override float[][][] GetIC(int[] cellIdx = null)
        {
            return null;
        }

        /// <summary>
        /// Leaves the value as it is. The subclasses override it to turn raw output into display
        /// values, and the getters call it only on the output path.
        /// </summary>
        protected virtual float Convert(int cellIdx, float depth, float value)
        {
            return value;
        }

        /// <summary>
        /// Returns [m_NC][cells] for one step, with NaN wherever a value is masked. A null or empty
        /// data array makes it return null, on the output path as well, where the contents of data
        /// are never read. On the module path a value survives only when it is strictly above
        /// invalid: a threshold of 0 masks zero and negative values, while -999 keeps everything
        /// above that flag.
        /// </summary>
        public float[][] GetVerticallyAggregatedData(EFDC.Parameters parId, float[][] data, double time, int timeIdx, float invalid, int[] cellIdx = null)
        {
            WaveModule wave = m_model.WaveModule;
            timeIdx = TimeIndex(time, timeIdx);
            if (timeIdx < 0)
            {
                return null;
            }
            int idx;
            int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            float[][] values = null;
            // The result is sized before data is checked. m_NC is 1 in every class that calls this
            // method, so only row 0 is filled.
            ArrayResize.Resize2D(ref values, m_NC, LC);
            if (data == null || data.Length == 0)
            {
                return null;
            }
            bool isinvalid = false;
            if (m_model.ISWAVE == 1 || m_model.ISWAVE == 2)
            {
                // A step past the end of the module array gives null, not a partly filled array.
                if (timeIdx < data.Length)
                {
                    for (int ndx = 0; ndx < LC; ndx++)
                    {
                        idx = (cellIdx == null) ? ndx : cellIdx[ndx];
                        // A missing row for the step, or a cell index beyond that row, gives NaN.
                        if (data[timeIdx] != null && idx < data[timeIdx].Length)
                        {
                            // validity check
                            values[0][ndx] = (isWave(m_model, idx) && data[timeIdx][idx] > invalid) ? data[timeIdx][idx] : float.NaN;
                        }
                        else
                        {
                            values[0][ndx] = float.NaN;
                        }
                    }
                }
                else
                {
                    values = null;
                }
            }
            else      // WaveParam values come from output...
            {
                // From output version 11700 on, the WavePeriod record already holds a period, so
                // Convert is skipped for that parameter only. Older output and every other
                // parameter go through Convert.
                bool IsWavePeriod = (m_out.Version >= 11700 && ID == Parameters.WavePeriod);
                // Depth and paramData are indexed by list position ndx, while isWave and Convert
                // take the grid index idx.
                float[] depth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
                if (depth == null)
                {
                    return null;
                }

                float[][][] paramData = null;
                // Step 0 is read from the module's initial snapshot through GetIC, not from the
                // output file.
                if (timeIdx == 0)
                {
                    paramData = GetIC(cellIdx);
                }
                else
                {
                    paramData = m_out.ReadData(parId, timeIdx, cellIdx);
                }
                if (paramData == null) { return null; }
                for (int ndx = 0; ndx < LC; ndx++)
                {
                    idx = (cellIdx == null) ? ndx : cellIdx[ndx];
                    // NaN, the flag values -9, -99 and -999, or a NaN depth mark the cell invalid.
                    // The invalid threshold plays no part on this path.
                    isinvalid = (float.IsNaN(paramData[0][ndx][0]) || float.IsNaN(depth[ndx]) || paramData[0][ndx][0] == -9 || paramData[0][ndx][0] == -99 || paramData[0][ndx][0] == -999);
                    if (IsWavePeriod)
                    {
                        // A cell outside the wave set, or with depth at or below HOFF, is masked
                        // as well.
                        values[0][ndx] = (!(isWave(m_model, idx)) || isinvalid || depth[ndx] <= m_model.HOFF || float.IsNaN(paramData[0][ndx][0])) ? float.NaN : paramData[0][ndx][0];
                    }
                    else
                    {
                        values[0][ndx] = (!(isWave(m_model, idx)) || isinvalid || depth[ndx] <= m_model.HOFF || float.IsNaN(paramData[0][ndx][0])) ? float.NaN : Convert(idx, depth[ndx], paramData[0][ndx][0]);
                    }

                }

            }
            return values;
        }

        /// <summary>
        /// Makes the same choices as GetVerticallyAggregatedData but returns [m_NC][cells][m_NK]
        /// with only layer 0 filled. On the module path it masks NaN and the flag values -9, -99
        /// and -999 instead of comparing with invalid, so zero and other negative values are kept.
        /// </summary>
        public virtual float[][][] GetLayeredData(EFDC.Parameters parId, float[][] data, double time, int timeIdx, float invalid, int[] cellIdx = null)
        {
            WaveModule wave = m_model.WaveModule;
            timeIdx = TimeIndex(time, timeIdx);
            if (timeIdx < 0)
            {
                return null;
            }
            int idx;
            int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            float[][][] values = null;
            ArrayResize.Resize3D(ref values, m_NC, LC, m_NK);
            bool isinvalid = false;
            if (m_model.ISWAVE == 1 || m_model.ISWAVE == 2)
            {
                if (timeIdx < data.Length)
                {
                    for (int ndx = 0; ndx < LC; ndx++)
                    {
                        idx = (cellIdx == null) ? ndx : cellIdx[ndx];
                        if (data[timeIdx] != null && idx < data[timeIdx].Length)
                        {
                            // Only the three flag values and NaN are rejected here.
                            isinvalid = (float.IsNaN(data[timeIdx][idx]) || data[timeIdx][idx] == -9 || data[timeIdx][idx] == -99 || data[timeIdx][idx] == -999);
                            values[0][ndx][0] = (!(isWave(m_model, idx)) || isinvalid) ? float.NaN : data[timeIdx][idx];
                        }
                        else
                        {
                            values[0][ndx][0] = float.NaN;
                        }
                    }
                }
                else
                {
                    // A step beyond the module array gives null.
                    values = null;
                }
            }
            else      // WaveParam values come from output...
            {
                float[] depth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
                if (depth == null)
                {
                    return null;
                }

                float[][][] paramData = null;
                if (timeIdx == 0)
                {
                    paramData = GetIC(cellIdx);
                }
                else
                {
                    paramData = m_out.ReadData(parId, timeIdx, cellIdx);
                }
                if (paramData == null) { return null; }
                for (int ndx = 0; ndx < LC; ndx++)
                {
                    idx = (cellIdx == null) ? ndx : cellIdx[ndx];
                    isinvalid = (float.IsNaN(paramData[0][ndx][0]) || float.IsNaN(depth[ndx]) || paramData[0][ndx][0] == -9 || paramData[0][ndx][0] == -99 || paramData[0][ndx][0] == -999);
                    // The version and ID test matches the aggregated path. Only WavePeriod, from
                    // output version 11700 on, skips Convert, so WaveLength, whose ID differs,
                    // always converts its period input.
                    values[0][ndx][0] = (!(isWave(m_model, idx)) || float.IsNaN(depth[ndx]) || depth[ndx] <= m_model.HOFF || isinvalid) ? float.NaN : ((m_out.Version >= 11700 && ID == Parameters.WavePeriod) ? paramData[0][ndx][0] : Convert(idx, depth[ndx], paramData[0][ndx][0]));
                }

            }
            return values;
        }
    }

    /// <summary>
    /// Significant wave height in meters or feet. Both getters pass a threshold of 0, so the
    /// aggregated module path masks non-positive heights.
    /// </summary>
    public class WaveHeight : WaveParam
    {
        public WaveHeight(Model model)
          : base(model, Parameters.WaveHeight)
        {
            Name = "Wave Height";
            Desc = "Significant Wave Height";
            Abbr = "WVHT";
            Group = EVRALIX.EFDC.Group.WaveParams;
            m_NC = 1;
            m_NK = 1;

            m_units = new UnitConversion.Units[] { new UnitLengthMeter(), new UnitLengthFoot() };
            m_out = model.Results.OutputWC;
            m_ValidMin = 0;
        }
        public override float[][][] GetIC(int[] cellIdx = null)
        {
            int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            float[][][] values = null;
            ArrayResize.Resize3D(ref values, m_NC, LC, m_NK);
            for (int parNdx = 0; parNdx < m_NC; parNdx++)
            {
                for (int ndx = 0; ndx < LC; ndx++)
                {
                    int cellNdx = (cellIdx == null) ? ndx : cellIdx[ndx];
                    // Height[0] is the module's first stored step. Cells outside the wave set get
                    // NaN.
                    values[parNdx][ndx][0] = (isWave(m_model, cellNdx)) ? m_model.WaveModule.Height[0][cellNdx] : float.NaN;
                }
            }
            return values;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            return GetVerticallyAggregatedData(ID, m_model.WaveModule.Height, time, timeIdx, 0.0f, cellIdx);
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            return GetLayeredData(ID, m_model.WaveModule.Height, time, timeIdx, 0.0f, cellIdx);
        }
    }

    /// <summary>
    /// Wave period in seconds; both unit slots hold the same unit.
    /// </summary>
    public class WavePeriod : WaveParam
    {
        public WavePeriod(Model model)
          : base(model, Parameters.WavePeriod)
        {
            Name = "Wave Period";
            Desc = "Wave Period";
            Abbr = "WVPRD";
            Group = EVRALIX.EFDC.Group.WaveParams;
            m_NC = 1;
            m_NK = 1;

            m_units = new UnitConversion.Units[] { new UnitTimeSecond(), new UnitTimeSecond() };
            m_out = model.Results.OutputWC;
            m_ValidMin = 0;
        }
        public override float[][][] GetIC(int[] cellIdx = null)
        {
            int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            float[][][] values = null;
            ArrayResize.Resize3D(ref values, m_NC, LC, m_NK);
            for (int parNdx = 0; parNdx < m_NC; parNdx++)
            {
                for (int ndx = 0; ndx < LC; ndx++)
                {
                    int cellNdx = (cellIdx == null) ? ndx : cellIdx[ndx];
                    values[parNdx][ndx][0] = (isWave(m_model, cellNdx)) ? m_model.WaveModule.Period[0][cellNdx] : float.NaN;
                }
            }
            return values;
        }
        /// <summary>
        /// Turns a positive angular frequency into a period as 2π divided by the value: 0.5 gives
        /// about 12.57, and zero or a negative value gives 0. The getters skip this step on output
        /// from version 11700 on.
        /// </summary>
        protected override float Convert(int cellIdx, float depth, float value)
        {
            return (value > 0) ? (float)(2 * Math.PI / value) : 0;
        }


        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            return GetVerticallyAggregatedData(ID, m_model.WaveModule.Period, time, timeIdx, 0.0f, cellIdx);
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            return GetLayeredData(ID, m_model.WaveModule.Period, time, timeIdx, 0.0f, cellIdx);
        }
    }

    /// <summary>
    /// Wave direction in nautical degrees, limited to 0 to 360. Both getters pass -999 as the
    /// threshold, so every module value above that flag passes the aggregated check.
    /// </summary>
    public class WaveDirection : WaveParam
    {
        public WaveDirection(Model model)
          : base(model, Parameters.WaveDirection)
        {
            Name = "Wave Direction";
            Desc = "Wave Direction";
            Abbr = "WVDIR";
            Group = EVRALIX.EFDC.Group.WaveParams;
            m_NC = 1;
            m_NK = 1;

            m_units = new UnitConversion.Units[] { new UnitNauticalDegree(), new UnitNauticalDegree() };
            m_out = model.Results.OutputWC;
            m_ValidMin = 0;
            m_ValidMax = 360;
        }
        public override float[][][] GetIC(int[] cellIdx = null)
        {
            int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            float[][][] values = null;
            ArrayResize.Resize3D(ref values, m_NC, LC, m_NK);
            for (int parNdx = 0; parNdx < m_NC; parNdx++)
            {
                for (int ndx = 0; ndx < LC; ndx++)
                {
                    int cellNdx = (cellIdx == null) ? ndx : cellIdx[ndx];
                    values[parNdx][ndx][0] = (isWave(m_model, cellNdx)) ? m_model.WaveModule.Direction[0][cellNdx] : float.NaN;
                }
            }
            return values;
        }
        /// <summary>
        /// Rotates a grid-relative angle in radians into components along the cell's CUE, CVE, CUN
        /// and CVN terms. It takes atan2 in degrees, rounded to four places, and subtracts it from
        /// 90 to get a bearing clockwise from north. Example: value 0 in a cell with CUE 1, CVN 1
        /// and CVE, CUN 0 gives u 1 and v 0, so atan2 is 0 and the result is 90.
        /// </summary>
        protected override float Convert(int cellIdx, float depth, float value)
        {
            Cell cell = m_model.Grid.Cells[cellIdx];
            double cosTheta = Math.Cos(value);
            double sinTheta = Math.Sin(value);
            double u = cell.CUE * cosTheta + cell.CVE * sinTheta;
            double v = cell.CUN * cosTheta + cell.CVN * sinTheta;

            float theta = 90 - (float)Math.Round(Math.Atan2(v, u) * 180 / Math.PI, 4);

            while (theta > 360) theta -= 360;
            while (theta < 0) theta += 360;

            return theta;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            return GetVerticallyAggregatedData(ID, m_model.WaveModule.Direction, time, timeIdx, -999, cellIdx);
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            return GetLayeredData(ID, m_model.WaveModule.Direction, time, timeIdx, -999, cellIdx);
        }

        /// <summary>
        /// Once the base builds the layer, a layer the user has not changed gets an angular color
        /// scheme with an automatic range. The cast assumes the base built an EE_Surface.
        /// </summary>
        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);
            if (!layer.IsUserChanged)
            {
                ColorRamp ramp = new AngularColorScheme();
                ramp.IsAuto = true;

                EE_Surface lyr = (EE_Surface)layer;
                lyr.ColorRamp = ramp;

            }

        }

    }

    /// <summary>
    /// Wave length in meters or feet. The module path reads the Length array directly. The output
    /// path reads the period record instead and computes the length in Convert from period and
    /// depth.
    /// </summary>
    public class WaveLength : WaveParam
    {
        public WaveLength(Model model)
          : base(model, Parameters.WaveLength)
        {
            Name = "Wave Length";
            Desc = "Wave Length";
            Abbr = "WVLEN";
            Group = EVRALIX.EFDC.Group.WaveParams;
            m_NC = 1;
            m_NK = 1;

            m_units = new UnitConversion.Units[] { new UnitLengthMeter(), new UnitLengthFoot() };
            m_out = model.Results.OutputWC;
            m_ValidMin = 0;
        }
        public override float[][][] GetIC(int[] cellIdx = null)
        {
            int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            float[][][] values = null;
            ArrayResize.Resize3D(ref values, m_NC, LC, m_NK);
            for (int parNdx = 0; parNdx < m_NC; parNdx++)
            {
                for (int ndx = 0; ndx < LC; ndx++)
                {
                    int cellNdx = (cellIdx == null) ? ndx : cellIdx[ndx];
                    values[parNdx][ndx][0] = (isWave(m_model, cellNdx)) ? m_model.WaveModule.Length[0][cellNdx] : float.NaN;
                }
            }
            return values;
        }
        protected override float Convert(int cellIdx, float depth, float value)
        {
            // Solves for wave length from period and depth with the arguments 0.1, 300 and 0.001
            // passed as given; output older than version 11700 holds angular frequency, which is
            // turned into a period first.
            float period = (m_out.Version >= 11700) ? value : ((value > 0) ? (float)(2 * Math.PI / value) : 0);
            return (float)WaveModule.WaveLength(0.1, 300, 0.001, period, depth);
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            // Passes the period record ID so that the output path reads the period and Convert
            // turns it into a length. The module path does not use parId and reads Length.
            return GetVerticallyAggregatedData(Parameters.WavePeriod, m_model.WaveModule.Length, time, timeIdx, 0.0f, cellIdx);
        }
        /// <summary>
        /// Sends the output path to the WavePeriod record. With ISWAVE 1 or 2 the caller's parId
        /// passes through, and the module path does not use it anyway.
        /// </summary>
        public override float[][][] GetLayeredData(EFDC.Parameters parId, float[][] data, double time, int timeIdx, float invalid, int[] cellIdx = null)
        {
            if (m_model.ISWAVE == 1 || m_model.ISWAVE == 2)
            {//wave data
                return base.GetLayeredData(parId, data, time, timeIdx, invalid, cellIdx);
            }
            else
            {
                return base.GetLayeredData(Parameters.WavePeriod, data, time, timeIdx, invalid, cellIdx);
            }
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            return GetLayeredData(ID, m_model.WaveModule.Length, time, timeIdx, 0.0f, cellIdx);
        }


    }

    /// <summary>
    /// Two-component vector whose length is the significant wave height and whose angle comes from
    /// the wave direction. Both getters are overridden, so the one-component base routines are
    /// bypassed.
    /// </summary>
    public class WaveVector : WaveParam
    {


        public WaveVector(Model model)
            : base(model, Parameters.WaveVector)
        {
            Name = "Wave Vector";
            Desc = "Wave Vector";
            Abbr = "";
            Group = EVRALIX.EFDC.Group.WaveParams;
            m_NC = 2;
            m_NK = 1;

            m_units = new UnitConversion.Units[] { new UnitLengthMeter(), new UnitLengthFoot() };
            m_out = model.Results.OutputWC;
            m_ValidMin = 0;
            m_3D = View3DType.VectorSurface;
        }


        /// <summary>
        /// Returns two rows, the cosine component first and the sine component second. A cell gets
        /// NaN in both when it is outside the wave set, has depth at or below HOFF, or has no
        /// positive height.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            // Depth is fetched with the caller's time and step, before TimeIndex remaps the step.
            float[] depth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
            WaveModule wave = m_model.WaveModule;
            timeIdx = TimeIndex(time, timeIdx);
            if (timeIdx < 0 || depth == null)
            {
                return null;
            }

            int idx;
            int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            float[][] values = new float[2][] { new float[LC], new float[LC] };
            double angle;
            double deg2rad = Math.PI / 180.0;

            if (m_model.ISWAVE == 1 || m_model.ISWAVE == 2)
            {
                for (int ndx = 0; ndx < LC; ndx++)
                {
                    idx = (cellIdx == null) ? ndx : cellIdx[ndx];
                    // The module path also drops a direction that is NaN or equal to -999.
                    if (isWave(m_model, idx) && !float.IsNaN(depth[ndx]) && depth[ndx] > m_model.HOFF && wave.Height[timeIdx][idx] > 0 && !float.IsNaN(wave.Direction[timeIdx][idx]) && wave.Direction[timeIdx][idx] != -999)
                    {
                        // The module's direction in degrees becomes a math angle of 270 minus the
                        // direction. Direction 0 gives 270 degrees and the vector (0, -H);
                        // direction 90 gives 180 degrees and (-H, 0).
                        angle = deg2rad * (270 - wave.Direction[timeIdx][idx]);
                        values[0][ndx] = (float)(wave.Height[timeIdx][idx] * Math.Cos(angle));
                        values[1][ndx] = (float)(wave.Height[timeIdx][idx] * Math.Sin(angle));
                    }
                    else
                    {
                        values[0][ndx] = float.NaN;
                        values[1][ndx] = float.NaN;
                    }
                }
            }
            else
            {
                // Height comes from the model's WaveHeight parameter at the same time and step. A
                // NaN height fails the test for greater than 0, so the cell becomes NaN.
                Parameter hsignif = m_model.GetParameter(Parameters.WaveHeight);
                float[][][] hsignifData = hsignif.GetValues(time, timeIdx, cellIdx);
                Parameter wvToDir = m_model.GetParameter(Parameters.WaveDirection);
                // The direction record is read raw, as a grid-relative angle in radians, the same
                // way GetLayeredData selects initial or output data.
                float[][][] wvToDirData = (timeIdx == 0) ? wvToDir.GetIC(cellIdx) : m_out.ReadData(Parameters.WaveDirection, timeIdx, cellIdx);
                for (int ndx = 0; ndx < LC; ndx++)
                {
                    idx = (cellIdx == null) ? ndx : cellIdx[ndx];
                    if (isWave(m_model, idx) && !float.IsNaN(depth[ndx]) && depth[ndx] > m_model.HOFF && hsignifData[0][ndx][0] > 0)
                    {
                        Cell cell = m_model.Grid.Cells[idx];
                        // The height-scaled cosine and sine of the raw angle are rotated through
                        // the cell's CUE, CVE, CUN and CVN terms. WaveDirection.Convert applies
                        // the same rotation to a unit vector.
                        double cosTheta = hsignifData[0][ndx][0] * Math.Cos(wvToDirData[0][ndx][0]);
                        double sinTheta = hsignifData[0][ndx][0] * Math.Sin(wvToDirData[0][ndx][0]);
                        values[0][ndx] = (float)(cell.CUE * cosTheta + cell.CVE * sinTheta);
                        values[1][ndx] = (float)(cell.CUN * cosTheta + cell.CVN * sinTheta);
                    }
                    else
                    {
                        values[0][ndx] = float.NaN;
                        values[1][ndx] = float.NaN;
                    }
                }
            }
            return values;
        }

        /// <summary>
        /// Same computation as GetVerticallyAggregatedValues, returned as [2][cells][1] for the
        /// layered views.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            float[] depth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
            WaveModule wave = m_model.WaveModule;
            timeIdx = TimeIndex(time, timeIdx);
            if (timeIdx < 0 || depth == null)
            {
                return null;
            }

            int idx;
            int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            float[][][] values = null;
            ArrayResize.Resize3D(ref values, m_NC, LC, m_NK);
            double angle;
            double deg2rad = Math.PI / 180.0;

            if (m_model.ISWAVE == 1 || m_model.ISWAVE == 2)
            {
                for (int ndx = 0; ndx < LC; ndx++)
                {
                    idx = (cellIdx == null) ? ndx : cellIdx[ndx];
                    if (isWave(m_model, idx) && !float.IsNaN(depth[ndx]) && depth[ndx] > m_model.HOFF && wave.Height[timeIdx][idx] > 0 && !float.IsNaN(wave.Direction[timeIdx][idx]) && wave.Direction[timeIdx][idx] != -999)
                    {
                        angle = deg2rad * (270 - wave.Direction[timeIdx][idx]);
                        values[0][ndx][0] = (float)(wave.Height[timeIdx][idx] * Math.Cos(angle));
                        values[1][ndx][0] = (float)(wave.Height[timeIdx][idx] * Math.Sin(angle));
                    }
                    else
                    {
                        values[0][ndx][0] = float.NaN;
                        values[1][ndx][0] = float.NaN;
                    }
                }
            }
            else
            {
                Parameter hsignif = m_model.GetParameter(Parameters.WaveHeight);
                float[][][] hsignifData = hsignif.GetValues(time, timeIdx, cellIdx);
                Parameter wvToDir = m_model.GetParameter(Parameters.WaveDirection);
                float[][][] wvToDirData = (timeIdx == 0) ? wvToDir.GetIC(cellIdx) : m_out.ReadData(Parameters.WaveDirection, timeIdx, cellIdx);
                for (int ndx = 0; ndx < LC; ndx++)
                {
                    idx = (cellIdx == null) ? ndx : cellIdx[ndx];
                    if (isWave(m_model, idx) && !float.IsNaN(depth[ndx]) && depth[ndx] > m_model.HOFF && hsignifData[0][ndx][0] > 0)
                    {

                        Cell cell = m_model.Grid.Cells[idx];
                        double cosTheta = hsignifData[0][ndx][0] * Math.Cos(wvToDirData[0][ndx][0]);
                        double sinTheta = hsignifData[0][ndx][0] * Math.Sin(wvToDirData[0][ndx][0]);
                        values[0][ndx][0] = (float)(cell.CUE * cosTheta + cell.CVE * sinTheta);
                        values[1][ndx][0] = (float)(cell.CUN * cosTheta + cell.CVN * sinTheta);
                    }
                    else
                    {
                        values[0][ndx][0] = float.NaN;
                        values[1][ndx][0] = float.NaN;
                    }
                }
            }
            return values;
        }


    }

    /// <summary>
    /// Wave energy dissipation. Both getters pass a threshold of 0, so the aggregated module path
    /// masks non-positive values.
    /// </summary>
    public class WaveDissipation : WaveParam
    {
        public WaveDissipation(Model model)
          : base(model, Parameters.WaveDiss)
        {
            Name = "Wave Dissipation";
            Desc = "Wave Energy Dissipation";
            Abbr = "WVDS";
            Group = EVRALIX.EFDC.Group.WaveParams;
            m_NC = 1;
            m_NK = 1;

            m_units = new UnitConversion.Units[] { new UnitFluxWattPerSqMeter(), new UnitFluxWattPerSqFoot() };
            m_out = model.Results.OutputWC;
            m_ValidMin = 0;
        }
        public override float[][][] GetIC(int[] cellIdx = null)
        {
            int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            float[][][] values = null;
            ArrayResize.Resize3D(ref values, m_NC, LC, m_NK);
            for (int parNdx = 0; parNdx < m_NC; parNdx++)
            {
                for (int ndx = 0; ndx < LC; ndx++)
                {
                    int cellNdx = (cellIdx == null) ? ndx : cellIdx[ndx];
                    values[parNdx][ndx][0] = (isWave(m_model, cellNdx)) ? m_model.WaveModule.Dissipation[0][cellNdx] : float.NaN;
                }
            }
            return values;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            return GetVerticallyAggregatedData(ID, m_model.WaveModule.Dissipation, time, timeIdx, 0, cellIdx);
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            return GetLayeredData(ID, m_model.WaveModule.Dissipation, time, timeIdx, 0, cellIdx);
        }




    }


    /// <summary>
    /// Radiation stress Sxx, with no view options when ISWAVE is 1 or 3. Both getters pass -999, so
    /// on the aggregated module path every value above that flag passes, negative ones included.
    /// </summary>
    public class WaveStressSxx : WaveParam
    {
        public WaveStressSxx(Model model)
          : base(model, Parameters.WaveSxx)
        {
            Name = "Wave Stress Sxx";
            Desc = "Wave Radiation Stress Sxx";
            Abbr = "WVSXX";
            Group = EVRALIX.EFDC.Group.WaveParams;
            m_NC = 1;
            m_NK = 1;

            m_units = new UnitConversion.Units[] { new UnitFluxWattPerSqMeter(), new UnitFluxWattPerSqFoot() };
            m_out = model.Results.OutputWC;
            m_ValidMin = 0;
            ViewOpt = (model.ISWAVE == 1 || model.ISWAVE == 3)  ? 0 : VIEW_TS | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;

        }

        public override float[][][] GetIC(int[] cellIdx = null)
        {
            int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            float[][][] values = null;
            ArrayResize.Resize3D(ref values, m_NC, LC, m_NK);
            for (int parNdx = 0; parNdx < m_NC; parNdx++)
            {
                for (int ndx = 0; ndx < LC; ndx++)
                {
                    int cellNdx = (cellIdx == null) ? ndx : cellIdx[ndx];
                    values[parNdx][ndx][0] = (isWave(m_model, cellNdx)) ? m_model.WaveModule.Sxx[0][cellNdx] : float.NaN;
                }
            }
            return values;
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            return GetLayeredData(ID, m_model.WaveModule.Sxx, time, timeIdx, -999, cellIdx);
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            return GetVerticallyAggregatedData(ID, m_model.WaveModule.Sxx, time, timeIdx, -999, cellIdx);
        }
    }

    /// <summary>
    /// Radiation stress Sxy, hidden when ISWAVE is 1 or 3. The stored flag value -999 is passed
    /// as the invalid threshold, since negative values are valid.
    /// </summary>
    public class WaveStressSxy : WaveParam
    {
        public WaveStressSxy(Model model)
          : base(model, Parameters.WaveSxy)
        {
            Name = "Wave Stress Sxy";
            Desc = "Wave Radiation Stress Sxy";
            Abbr = "WVSXY";
            Group = EVRALIX.EFDC.Group.WaveParams;
            m_NC = 1;
            m_NK = 1;

            m_units = new UnitConversion.Units[] { new UnitFluxWattPerSqMeter(), new UnitFluxWattPerSqFoot() };
            m_out = model.Results.OutputWC;
            m_ValidMin = 0;
            ViewOpt = (model.ISWAVE == 1 || model.ISWAVE == 3) ? 0 : VIEW_TS | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;

        }

        public override float[][][] GetIC(int[] cellIdx = null)
        {
            int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            float[][][] values = null;
            ArrayResize.Resize3D(ref values, m_NC, LC, m_NK);
            for (int parNdx = 0; parNdx < m_NC; parNdx++)
            {
                for (int ndx = 0; ndx < LC; ndx++)
                {
                    int cellNdx = (cellIdx == null) ? ndx : cellIdx[ndx];
                    values[parNdx][ndx][0] = (isWave(m_model, cellNdx)) ? m_model.WaveModule.Sxy[0][cellNdx] : float.NaN;
                }
            }
            return values;
        }
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            return GetVerticallyAggregatedData(ID, m_model.WaveModule.Sxy, time, timeIdx, -999, cellIdx);
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            // The threshold has no effect here, because GetLayeredData masks by flag values on
            // both paths.
            return GetLayeredData(ID, m_model.WaveModule.Sxy, time, timeIdx, 0, cellIdx);
        }
    }

    /// <summary>
    /// Radiation stress Syy, hidden when ISWAVE is 1 or 3. A threshold of 0 masks non-positive
    /// values in the aggregated module path.
    /// </summary>
    public class WaveStressSyy : WaveParam
    {
        public WaveStressSyy(Model model)
          : base(model, Parameters.WaveSyy)
        {
            Name = "Wave Stress Syy";
            Desc = "Wave Radiation Stress Syy";
            Abbr = "WVSYY";
            Group = EVRALIX.EFDC.Group.WaveParams;
            m_NC = 1;
            m_NK = 1;

            m_units = new UnitConversion.Units[] { new UnitFluxWattPerSqMeter(), new UnitFluxWattPerSqFoot() };
            m_out = model.Results.OutputWC;
            m_ValidMin = 0;
            ViewOpt = (model.ISWAVE == 1 || model.ISWAVE == 3) ? 0 : VIEW_TS | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;

        }

        public override float[][][] GetIC(int[] cellIdx = null)
        {
            int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            float[][][] values = null;
            ArrayResize.Resize3D(ref values, m_NC, LC, m_NK);
            for (int parNdx = 0; parNdx < m_NC; parNdx++)
            {
                for (int ndx = 0; ndx < LC; ndx++)
                {
                    int cellNdx = (cellIdx == null) ? ndx : cellIdx[ndx];
                    values[parNdx][ndx][0] = (isWave(m_model, cellNdx)) ? m_model.WaveModule.Syy[0][cellNdx] : float.NaN;
                }
            }
            return values;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            return GetVerticallyAggregatedData(ID, m_model.WaveModule.Syy, time, timeIdx, 0.0f, cellIdx);
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            // As with Sxy, GetLayeredData ignores this threshold, so the layered views keep zero
            // and negative values that the aggregated view masks.
            return GetLayeredData(ID, m_model.WaveModule.Syy, time, timeIdx, 0, cellIdx);
        }
    }
}
