/*
 * Presents the model's gridded input fields, which may change over time, as display parameters.
 * TimeVaryingField holds one EfdcField and does the work: it matches a requested time against the
 * field's own time list, returns the field's data for a time, and reduces that data to one value
 * per cell for each component. Each subclass only binds m_field to one of the model's fields and
 * sets names, format, component count, units and 3D style. A subclass that calls UpdateUnits must
 * do so after assigning both m_field and m_units. The base constructor runs while m_field is still
 * null, so its own call does nothing, and a later m_units assignment would replace the unit set
 * there.
 */
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.Fields;
using System;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    #region Time Varying Field class

    /// <summary>
    /// a generic time varying field that contains a one time index and one value index
    /// this class intends to provide a general interface for time varying field other than water level (interpolated a linear combination using two neighboring time steps of EFDC).
    /// </summary>
    public class TimeVaryingField : Parameter
    {
        /// <summary>
        /// The input field behind this parameter; null in the base class and assigned by each
        /// subclass constructor. TimeIndex returns -1, GetValues and GetVerticallyAggregatedValues
        /// return null, and UpdateUnits does nothing while it is null.
        /// </summary>
        protected EVRALIX.EFDC.Fields.EfdcField m_field;

        /// <summary>
        /// generic time varying field
        /// </summary>
        public TimeVaryingField(Model model, Parameters id)
            : base(model, id)
        {
            this.Name = "Time and Space Varying Field";
            this.Desc = "Teporally and Spatially Varying Input Data";
            this.Abbr = "";
            this.Group = Group.Fields;
            this.Format = "G";
            // One component and one layer by default; subclasses may raise m_NC, as the wind field
            // does with two.
            base.m_NC = 1;
            base.m_NK = 1;
            this.m_units = new Units[2] { new UnitLengthMeter(), new UnitLengthFoot() };
            base.m_out = null;
            this.m_3D = View3DType.SurfaceGradient;
            this.ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
            // m_field is still null here, so this call returns at once; subclasses repeat it once
            // the field is set.
            UpdateUnits();
        }

        /// <summary>
        /// Replaces only the first unit slot with the unit EfdcField derives from the field's type,
        /// VScale and IDIST. A null result keeps the existing units, and the second slot is never
        /// changed.
        /// </summary>
        protected void UpdateUnits()
        {
            if (m_field == null) { return; }
            var unit = EVRALIX.EFDC.Fields.EfdcField.GetUnits(m_field.Type, m_field.VScale, m_field.IDIST);
            if (unit != null)
                this.m_units[0] = unit;
        }

        /// <summary>
        /// Keeps the caller's timeIdx when it is in range and its time lies within the time array's
        /// tolerance of the requested time; otherwise searches the field's time list. Example: with
        /// Times {0, 1, 2}, time 1.0 and timeIdx 1 returns 1 directly, while timeIdx 5 is out of
        /// range and triggers the search.
        /// </summary>
        public override int TimeIndex(double time, int timeIdx)
        {
            // A field-less instance also returns -1.
            if (m_field == null || m_field.Times == null || m_field.Times.Length == 0) { return -1; }
            if ((timeIdx >= 0) && (timeIdx < m_field.Times.Length) && (Math.Abs(m_field.Times[timeIdx] - time) <= this.m_model.Manager.TimeArray.Tolerance)) { return timeIdx; }
            // The search runs over the field's own times, not the model's output times.
            return this.m_model.Results.FindTime(m_field.Times, time, this.m_model.Manager.TimeArray.Tolerance);
        }

        /// <summary>
        /// Data are looked up by time alone; timeIdx and cellIdx are not used, so the result spans
        /// the whole grid.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            if (m_field == null || m_field.Times == null) { return null; }
            return m_field.GetData(time);
        }

        /// <summary>
        /// Returns m_NC arrays of LC values. A field with as many layers as the grid (m_NK == KC)
        /// is reduced per cell by the vertical aggregation option and level in lyrOpts, using water
        /// depth and bed elevation at that time. Otherwise the single stored layer is copied. Every
        /// subclass below sets m_NK to 1, so they take the copy branch.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, EE_Wpf.LayerOptions lyrOpts, int[] cellIdx = null)
        {
            float[][][] v = this.GetValues(time, timeIdx, cellIdx);
            if (v == null) { return null; }

            int row, LC = cellIdx == null ? this.m_model.Grid.LC : cellIdx.Length;
            float[][] rs = new float[this.m_NC][];
            float depth = 0, belv = 0.0f;
            if (this.m_NK == this.m_model.Grid.KC)
            {
                float[] Depths = null;
                float[] BELVs = null;
                // Depths and BELVs follow i, the position in the requested list; when either array
                // is null, the cell's own Depth or BELV is used instead.
                Depths = this.m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
                BELVs = this.m_model.Results.GetBottomElevation(time, timeIdx, cellIdx);
                for (int k = 0; k < this.m_NC; k++)
                {
                    rs[k] = new float[LC];
                    for (int i = 0; i < LC; i++)
                    {
                        row = cellIdx == null ? i : cellIdx[i];
                        Cell c = this.m_model.Grid.Cells[row];
                        depth = Depths == null ? (float)c.Depth : Depths[i];
                        // When bed elevations are present, the entry for this cell is used.
                        belv = BELVs == null ? (float)c.BELV : BELVs[i];
                        // v[k][row] is the cell's full layer profile; only the first value
                        // returned by the aggregation is kept.
                        rs[k][i] = VerticalAggregation.ComputeVerticalAggregationByCell(this.m_model, c, lyrOpts.LayerOption, v[k][row], depth, belv, lyrOpts.Level)[0];
                    }
                }
            }
            else
            {
                for (int k = 0; k < this.m_NC; k++)
                {
                    rs[k] = new float[LC];
                    for (int i = 0; i < LC; i++)
                    {
                        row = cellIdx == null ? i : cellIdx[i];
                        Cell c = this.m_model.Grid.Cells[row];
                        // The field data cover the full grid, so the cell's own row is read.
                        rs[k][i] = v[k][row][0];
                    }
                }
            }

            return rs;
        }
    }

    #endregion

    #region Toporgraphy

    /// <summary>
    /// a time varying topogprahy field
    /// </summary>
    public class TopographyField : TimeVaryingField
    {
        public TopographyField(Model model)
            : base(model, Parameters.Topography)
        {
            this.Name = "Bathymetry";
            this.Desc = "Bathymetry Field";
            this.Abbr = "";
            // Bound to the model's Topo field; UpdateUnits may then replace the first unit with
            // the field's own.
            m_field = this.m_model.Topo;
            this.m_format = "F2";
            base.m_NC = 1;
            base.m_NK = 1;
            this.m_units = new Units[2] { new UnitLengthMeter(), new UnitLengthFoot() };
            UpdateUnits();
            // Drawn as a bottom gradient in 3D instead of the base class's surface gradient.
            this.m_3D = View3DType.BottomGradient;
        }
    }

    #endregion

    #region Roughness

    /// <summary>
    /// a time varying roughness field
    /// </summary>
    public class RoughnessField : TimeVaryingField
    {
        public RoughnessField(Model model)
            : base(model, Parameters.Roughness)
        {
            this.Name = "Roughness";
            this.Desc = "Bottom Roughness Field";
            this.Abbr = "";
            // Bound to the model's Roughness field and shown with four decimals.
            m_field = this.m_model.Roughness;
            this.m_format = "F4";
            base.m_NC = 1;
            base.m_NK = 1;
            this.m_units = new Units[2] { new UnitLengthMeter(), new UnitLengthFoot() };
            UpdateUnits();
            this.m_3D = View3DType.BottomGradient;
        }
    }

    #endregion

    #region Vegetation

    /// <summary>
    /// a time varying vegetation field
    /// </summary>
    public class VegetationField : TimeVaryingField
    {
        public VegetationField(Model model)
            : base(model, Parameters.Vegetation)
        {
            this.Name = "Vegetation";
            this.Desc = "Vegetation Field";
            this.Abbr = "";
            m_field = this.m_model.Vegetation;
            base.m_NC = 1;
            base.m_NK = 1;
            this.m_units = new Units[2] { new UnitDimensionless(), new UnitDimensionless() };
            UpdateUnits();
            // Drawn as bottom shading in 3D.
            this.m_3D = View3DType.BottomShade;
        }
    }

    #endregion

    #region Groundwater

    /// <summary>
    /// a time varying seepage field
    /// </summary>
    public class GroundwaterField : TimeVaryingField
    {
        public GroundwaterField(Model model)
            : base(model, Parameters.Groundwater)
        {
            this.Name = "Groundwater";
            this.Desc = "Groundwater Field";
            this.Abbr = "";
            // Bound to the model's Seepage field, with rates in metres or feet per second.
            m_field = this.m_model.Seepage;
            base.m_NC = 1;
            base.m_NK = 1;
            this.m_units = new Units[2] { new UnitSpeedMeterPerSecond(), new UnitSpeedFootPerSecond() };
            UpdateUnits();
            this.m_3D = View3DType.BottomGradient;
        }
    }
    #endregion

    #region Wind

    /// <summary>
    /// a time varying wind field
    /// </summary>
    public class WindField : TimeVaryingField
    {
        public WindField(Model model)
            : base(model, Parameters.WindField)
        {
            this.Name = "Wind Field";
            this.Desc = "Wind Field";
            this.Abbr = "";
            m_field = this.m_model.Wind;
            this.m_format = "F2";
            // Two components per cell, so GetVerticallyAggregatedValues returns two arrays and the
            // 3D view draws them as surface vectors.
            base.m_NC = 2;
            base.m_NK = 1;
            this.m_units = new Units[2] { new UnitSpeedMeterPerSecond(), new UnitSpeedFootPerSecond() };
            UpdateUnits();
            this.m_3D = View3DType.VectorSurface;
        }
    }

    #endregion

    #region Pressure

    /// <summary>
    /// a time varying pressure field
    /// </summary>
    public class PressureField : TimeVaryingField
    {
        public PressureField(Model model)
            : base(model, Parameters.PressureField)
        {
            this.Name = "Pressure";
            this.Desc = "Wind Field";
            this.Abbr = "";
            m_field = this.m_model.Pressure;
            this.m_format = "F1";
            base.m_NC = 1;
            base.m_NK = 1;
            // Hectopascals in both unit systems, so switching systems changes nothing unless
            // UpdateUnits replaces the first slot.
            this.m_units = new Units[2] { new UnitPressureHectoPascal(), new UnitPressureHectoPascal() };
            UpdateUnits();
            this.m_3D = View3DType.SurfaceGradient;
        }
    }
    #endregion

    #region Precipitation

    /// <summary>
    /// a time varying precipitation field
    /// </summary>
    public class PrecipitationField : TimeVaryingField
    {
        public PrecipitationField(Model model)
            : base(model, Parameters.Precipitation)
        {
            this.Name = "Precipitation";
            this.Desc = "Precipitation Field";
            this.Abbr = "";
            m_field = this.m_model.Rainfall;
            base.m_NC = 1;
            base.m_NK = 1;
            // Metres per day in both slots; UpdateUnits may replace the first from the field's
            // metadata.
            this.m_units = new Units[2] { new UnitSpeedMeterPerDay(), new UnitSpeedMeterPerDay() };
            UpdateUnits();
            this.m_3D = View3DType.SurfaceGradient;
        }
    }

    #endregion

    #region Evapotranspiration

    /// <summary>
    /// a time varying evapotranspiration field
    /// </summary>
    public class EvapotranspirationField : TimeVaryingField
    {
        public EvapotranspirationField(Model model)
            : base(model, Parameters.Evapotranspiration)
        {
            this.Name = "Evapotranspiration";
            this.Desc = "Evapotranspiration Field";
            this.Abbr = "";
            m_field = this.m_model.Evaporation;
            base.m_NC = 1;
            base.m_NK = 1;
            // Same units as precipitation, and the first slot is likewise open to replacement by
            // UpdateUnits.
            this.m_units = new Units[2] { new UnitSpeedMeterPerDay(), new UnitSpeedMeterPerDay() };
            UpdateUnits();
            this.m_3D = View3DType.SurfaceGradient;
        }
    }

    #endregion

    #region Wind shelter

    /// <summary>
    /// a time varying wind shelter field
    /// </summary>
    public class WindShelterField : TimeVaryingField
    {
        public WindShelterField(Model model)
            : base(model, Parameters.WindShelterField)
        {
            this.Name = "Wind Shelter";
            this.Desc = "Wind Shelter Field";
            this.Abbr = "";
            // No UpdateUnits call follows, so the dimensionless units set here stay as given.
            m_field = this.m_model.WindShelter;
            base.m_NC = 1;
            base.m_NK = 1;
            this.m_units = new Units[2] { new UnitDimensionless(), new UnitDimensionless() };
            this.m_3D = View3DType.SurfaceGradient;
        }
    }

    #endregion

    #region Shading

    /// <summary>
    /// a time varying shading field
    /// </summary>
    public class AtmosphericShadingField : TimeVaryingField
    {
        public AtmosphericShadingField(Model model)
            : base(model, Parameters.ShadingField)
        {
            this.Name = "Atmospheric Shading";
            this.Desc = "Atmospheric Shading Field";
            this.Abbr = "";
            m_field = this.m_model.AtmShading;
            base.m_NC = 1;
            base.m_NK = 1;
            // As with wind shelter, UpdateUnits is not called, so these units are final.
            this.m_units = new Units[2] { new UnitDimensionless(), new UnitDimensionless() };
            this.m_3D = View3DType.SurfaceGradient;
        }
    }
    #endregion

    #region Snow

    /// <summary>
    /// a time varying snow depth field
    /// </summary>
    public class SnowDepthField : TimeVaryingField
    {
        public SnowDepthField(Model model)
            : base(model, Parameters.SnowDepthField)
        {
            this.Name = "Snow Depth";
            this.Desc = "Snow Depth Field";
            this.Abbr = "";
            m_field = this.m_model.SnowDepth;
            base.m_NC = 1;
            base.m_NK = 1;
            // Metres or feet as set here, since UpdateUnits is not called.
            this.m_units = new Units[2] { new UnitLengthMeter(), new UnitLengthFoot() };
            this.m_3D = View3DType.SurfaceGradient;
        }
    }

    /// <summary>
    /// a time varying snowfall field
    /// </summary>
    public class SnowfallField : TimeVaryingField
    {
        public SnowfallField(Model model)
            : base(model, Parameters.SnowfallField)
        {
            this.Name = "Snowfall";
            this.Desc = "Snowfall Field";
            this.Abbr = "";
            m_field = this.m_model.SnowDepth;
            base.m_NC = 1;
            base.m_NK = 1;
            // Units stay as set here because UpdateUnits is not called.
            this.m_units = new Units[2] { new UnitLengthMeter(), new UnitLengthFoot() };
            this.m_3D = View3DType.SurfaceGradient;
        }
    }

    #endregion

    #region Ice

    /// <summary>
    /// a time varying icethickness field
    /// </summary>
    public class IceThicknessField : TimeVaryingField
    {
        public IceThicknessField(Model model)
            : base(model, Parameters.IceThicknessField)
        {
            this.Name = "Ice Thickness";
            this.Desc = "Ice Thickness Field";
            this.Abbr = "";
            m_field = this.m_model.IceThickness;
            base.m_NC = 1;
            base.m_NK = 1;
            // Without an UpdateUnits call, ice thickness stays in metres or feet regardless of the
            // field's metadata.
            this.m_units = new Units[2] { new UnitLengthMeter(), new UnitLengthFoot() };
            this.m_3D = View3DType.SurfaceGradient;
        }
    }

    #endregion
}
