/*
 * Defines display parameters for heat-budget and tidal quantities, each configured in its
 * constructor with names, a pair of units, a valid range, a 3D style and the views it allows. The
 * two solar radiation classes compute, for each cell, the percent of light left from water depth
 * and a light extinction coefficient. Before that, they fetch suspended sediment and water quality
 * values when those modules are on, so the extinction routine can use them. Bed temperature reads
 * stored output and falls back to the atmospheric module's bed temperature array. The two heat
 * exchange coefficients copy per-cell arrays from that same module, and the tidal classes only set
 * metadata.
 */
using System;
using EVRALIX.EFDC.Module.Thermal;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class SolarRadWater : Thermal
    {
        public SolarRadWater(Model model)
            : base(model, Parameters.IrradWater)
        {
            this.Name = "Solar Radiation (%) Attenuated";
            this.Desc = "Solar Radiation (%) Attenuated";
            this.Abbr = "";
            // Both unit slots are percent, so switching unit systems changes nothing.
            this.m_units = new Common.UnitConversion.Units[2] { new Common.UnitConversion.UnitPercent(), new Common.UnitConversion.UnitPercent() };
            this.m_out = null;
            // The 0 to 100 range matches the ×100 scaling applied in
            // GetVerticallyAggregatedValues.
            this.m_ValidMin = 0.0f;
            this.m_ValidMax = 100.0f;
            this.m_3D = View3DType.SurfaceGradient;
            this.ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DH | VIEW_3D;
        }

        /// <summary>
        /// Returns one array of LC values, each the percent of light left at IrradianceDepth:
        /// exp(-IrradianceDepth × mean extinction) × 100. The mean is taken over the layers from
        /// the surface down to that depth. Returns null when no water depth is available.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, EE_Wpf.LayerOptions lyrOpts, int[] cellIdx = null)
        {
            int cell;
            int LC = cellIdx == null ? this.m_model.Grid.LC : cellIdx.Length;
            // Depth is fetched with the caller's timeIdx before GetTimeIdx resolves it on the next
            // line; depth[row] follows the position in the requested list, not the grid cell
            // number.
            float[] depth = this.m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
            if (depth == null) { return null; }
            timeIdx = this.GetTimeIdx(time, timeIdx);
            float[][][] la = null;
            float[][] sedi = null;
            int[] lastSav = null;
            float[] extSum;
            // Sediment and water quality inputs stay null when their modules are off, and
            // GetLightExtinction receives them either way.
            if (this.m_model.IsSedimentOn)
            {
                EVRALIX.EFDC.Parameter.SuspendedSediment sed = (EVRALIX.EFDC.Parameter.SuspendedSediment)this.m_model.GetParameter(Parameters.TSS);
                // Only the first component of the TSS values is passed on.
                sedi = sed.GetValues(time, timeIdx, cellIdx)[0];
            }
            if (this.m_model.IsWaterQualityOn)
            {
                EVRALIX.EFDC.Parameter.WaterQuality af = (EVRALIX.EFDC.Parameter.WaterQuality)this.m_model.GetParameter(Parameters.WaterQuality);
                la = af.GetValues(time, timeIdx, cellIdx);
                // lastSav is taken at the resolved timeIdx and travels with la into every
                // extinction call.
                lastSav = af.IndexWQSaved(timeIdx);
            }
            extSum = new float[LC];

            for (int row = 0; row < LC; row++)
            {
                cell = cellIdx == null ? row : cellIdx[row];
                // A column shallower than the irradiance depth gets NaN, so no light level is
                // reported there.
                if (depth[row] < this.m_model.IrradianceDepth)
                {
                    extSum[row] = float.NaN;
                    continue;
                }

                float dz;
                float remainHeight = 0.0f;
                float thickness = 0.0f;
                float extinction = 0.0f;
                // Walks from the top layer (KC - 1) downward and stops at the cell's bottom layer
                // KL - 1. It also stops as soon as the summed height reaches IrradianceDepth, so
                // the layer containing that depth is counted in full.
                for (int k = this.m_model.Grid.KC - 1; k >= this.m_model.Grid.Cells[cell].KL - 1; k--)
                {
                    dz = this.m_model.Grid.GetDZC(k);
                    // dz scales the water depth to this layer's height.
                    remainHeight += depth[row] * dz;
                    // Extinction is weighted by dz, so dividing by the summed dz gives a
                    // thickness-weighted mean. Example: depth 4 m, four layers of dz 0.25 and
                    // IrradianceDepth 1 m; the top layer alone reaches 1 m, the loop stops, and
                    // the mean equals that layer's extinction.
                    extinction += (float)EVRALIX.EFDC.WaterQuality.GetLightExtinction(this.m_model, cell, row, k, timeIdx, sedi, la, lastSav) * dz;
                    thickness += dz;
                    if (remainHeight >= this.m_model.IrradianceDepth) break;
                }
                extinction /= thickness;
                // Example: IrradianceDepth 1 m and a mean extinction of 0.5 per metre give
                // exp(-0.5) × 100 ≈ 60.7 percent.
                extSum[row] = (float)Math.Exp(-this.m_model.IrradianceDepth * extinction) * 100.0f;
            }
            return new float[1][] { extSum };
        }

        /// <summary>
        /// After the base class builds the layer, a surface layer the user has not edited is
        /// renamed with the irradiance depth and gets a reversed ramp and legend. A layer the user
        /// has changed keeps its own settings.
        /// </summary>
        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, EE_Wpf.LayerOptions lyrOpts)
        {
            base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);
            if ((layer is EE_Surface) && !(layer.IsUserChanged))
            {
                layer.Name = string.Format("Irradiance Water @ {0} meters", this.m_model.IrradianceDepth);
                EVRALIX.Common.Graphics.ColorRamp ramp = layer.ColorRamp;
                ramp.IsReverse = true;
                ramp.IsReverseLegend = true;
                ramp.UnderColor = System.Drawing.Color.LightGray;
            }
        }
    }

    public class SolarRadBed : Thermal
    {
        public SolarRadBed(Model model)
            : base(model, Parameters.IrradBed)
        {
            this.Name = "Solar Radiation at the Bed";
            this.Desc = "Solar Radiation at the Bed";
            this.Abbr = "";
            // One value per cell, with no layers.
            this.m_NK = 1;
            this.m_units = new Common.UnitConversion.Units[2] { new Common.UnitConversion.UnitPercent(), new Common.UnitConversion.UnitPercent() };
            this.m_out = null;
            this.m_ValidMin = 0.0f;
            this.m_ValidMax = 100.0f;
            this.m_3D = View3DType.BottomGradient;
            this.ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DH | VIEW_3D;
        }

        /// <summary>
        /// No layers are walked here. One extinction value per cell is requested with layer
        /// argument -1 and applied over the whole water depth, giving the percent of surface light
        /// that reaches the bed: exp(-depth × extinction) × 100. No depth threshold applies, so
        /// every cell gets a number.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, EE_Wpf.LayerOptions lyrOpts, int[] cellIdx = null)
        {
            int cell;
            int LC = cellIdx == null ? this.m_model.Grid.LC : cellIdx.Length;
            float[] depth = this.m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
            if (depth == null) { return null; }

            timeIdx = this.GetTimeIdx(time, timeIdx);
            if (depth == null) { return null; }
            float[][][] la = null;
            float[][] sedi = null;
            int[] lastSav = null;
            float[] extSum;
            if (this.m_model.IsSedimentOn)
            {
                EVRALIX.EFDC.Parameter.SuspendedSediment sed = (EVRALIX.EFDC.Parameter.SuspendedSediment)this.m_model.GetParameter(Parameters.TSS);
                sedi = sed.GetValues(time, timeIdx, cellIdx)[0];
            }
            if (this.m_model.IsWaterQualityOn)
            {
                EVRALIX.EFDC.Parameter.WaterQuality af = (EVRALIX.EFDC.Parameter.WaterQuality)this.m_model.GetParameter(Parameters.WaterQuality);
                la = af.GetValues(time, timeIdx, cellIdx);
                lastSav = af.IndexWQSaved(timeIdx);
            }
            extSum = new float[LC];

            double extinction;
            for (int row = 0; row < LC; row++)
            {
                cell = cellIdx == null ? row : cellIdx[row];
                extinction = EVRALIX.EFDC.WaterQuality.GetLightExtinction(this.m_model, cell, row, -1, timeIdx, sedi, la, lastSav);
                // Example: depth 2 m and extinction 0.5 per metre give exp(-1) × 100 ≈ 36.8
                // percent.
                extSum[row] = (float)Math.Exp(-depth[row] * extinction) * 100.0f;
            }
            return new float[1][] { extSum };
        }



        /// <summary>
        /// Same as the water-column layer, except the ramp and legend run forward and the name
        /// carries no depth.
        /// </summary>
        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, EE_Wpf.LayerOptions lyrOpts)
        {
            base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);
            if ((layer is EE_Surface) && !(layer.IsUserChanged))
            {
                layer.Name = string.Format("Irradiance Bed");
                EVRALIX.Common.Graphics.ColorRamp ramp = layer.ColorRamp;
                ramp.IsReverse = false;
                ramp.IsReverseLegend = false;
                ramp.UnderColor = System.Drawing.Color.LightGray;
            }
        }
    }

    public class BedTemperature : Thermal
    {
        public BedTemperature(Model model)
            : base(model, Parameters.BedHeat)
        {
            this.Name = "Bed Temperature";
            this.Desc = "Bed Temperature";
            this.Abbr = "TEMB";
            this.m_NK = 1;
            this.m_units = new Common.UnitConversion.Units[2] { new Common.UnitConversion.UnitTemperatureCelsius(), new Common.UnitConversion.UnitTemperatureFahrenheit() };
            // The water-column output is the first source GetValues reads.
            this.m_out = model.Results.OutputWC;
            this.m_3D = View3DType.BottomGradient;
            this.ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DH | VIEW_3D;
        }

        /// <summary>
        /// Returns bed temperatures as [1][LC][1]. Stored output is read only when timeIdx is above
        /// zero. TBed replaces it when nothing was read, when timeIdx is zero or below, when
        /// temperature is on with NASER above zero and TEMBO below zero, or when NASER is zero or
        /// less.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            float[][][] v = null;
            bool useTBed = false;
            timeIdx = this.GetTimeIdx(time, timeIdx);
            if (timeIdx > 0)
            {
                if (this.m_out != null)
                {
                    v = this.m_out.ReadData(this.ID, timeIdx, cellIdx);
                }
            }
            useTBed = (v == null) || (timeIdx <= 0)
                || (this.m_model.IsTemperatureOn && (this.m_model.NASER > 0) && (this.m_model.AtmModule.TEMBO < 0.0f)) || (this.m_model.NASER <= 0);

            if (useTBed)
            {
                // The fallback covers the requested cells, or the whole grid when no subset is
                // given.
                int LC = cellIdx == null ? this.m_model.Grid.LC : cellIdx.Length;
                // Sizes v to one component, LC rows and one layer before the TBed values are
                // written into it.
                Common.SystemHelpers.ArrayResize.Resize3D<float>(ref v, 1, LC, 1);
                for (int row = 0; row < LC; row++)
                {
                    // row indexes the result and the grid cell number indexes TBed; only TBed's
                    // first slice [0] is read.
                    v[0][row][0] = this.m_model.AtmModule.TBed[0][cellIdx == null ? row : cellIdx[row]];
                }
            }

            return v;
        }
    }

    public class EvaporativeCoef : Thermal
    {
        public EvaporativeCoef(Model model)
            : base(model, Parameters.REVC)
        {
            this.Name = "Evaporative Coefficient";
            this.Desc = "Latent Heat Exchange Coefficient";
            this.Abbr = "REVC";
            this.m_units = new Common.UnitConversion.Units[2] { new Common.UnitConversion.UnitDimensionless(), new Common.UnitConversion.UnitDimensionless() };
            this.m_NK = 1;
            // Output is attached, but GetValues below reads only the atmospheric module's REVC
            // array.
            this.m_out = model.Results.OutputWC;
            this.m_3D = View3DType.SurfaceGradient;
            this.ViewOpt = VIEW_LP | VIEW_2DH | VIEW_3D;
        }

        /// <summary>
        /// Returns null when REVC is not loaded. Otherwise returns one component with LC rows of
        /// one layer; time and timeIdx are not used.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            if (this.m_model.AtmModule.REVC == null) { return null; }
            int LC = cellIdx == null ? this.m_model.Grid.LC : cellIdx.Length;
            float[][][] rs = Common.SystemHelpers.ArrayResize.New<float>(1, LC, 1);

            // REVC is indexed by grid cell, so a cell subset takes the listed cells.
            for (int row = 0; row < LC; row++) { rs[0][row][0] = this.m_model.AtmModule.REVC[cellIdx == null ? row : cellIdx[row]]; }
            return rs;
        }
    }

    public class ConvectiveCoef : Thermal
    {
        public ConvectiveCoef(Model model)
            : base(model, Parameters.RCHC)
        {
            this.Name = "Convective Coefficient";
            this.Desc = "Sensible Heat Exchange Coefficient";
            this.Abbr = "RCHC";
            this.m_NK = 1;
            // No output source; values come only from the atmospheric module's RCHC array.
            this.m_out = null;
            this.m_3D = View3DType.SurfaceGradient;
            this.ViewOpt = VIEW_LP | VIEW_2DH | VIEW_3D;
        }

        /// <summary>
        /// Same layout and null rule as EvaporativeCoef, reading RCHC; time and timeIdx are not
        /// used.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            if (this.m_model.AtmModule.RCHC == null) { return null; }
            int LC = cellIdx == null ? this.m_model.Grid.LC : cellIdx.Length;
            float[][][] rs = Common.SystemHelpers.ArrayResize.New<float>(1, LC, 1);

            // As with REVC, RCHC is indexed by the listed cell rather than by row position.
            for (int row = 0; row < LC; row++) { rs[0][row][0] = this.m_model.AtmModule.RCHC[cellIdx == null ? row : cellIdx[row]]; }
            return rs;
        }
    }

    /// <summary>
    /// Metadata only: a single-component, single-layer amplitude in metres or feet, not below zero,
    /// shown only as a 2D horizontal view.
    /// </summary>
    public class TidalAmplitude : Parameter
    {
        public TidalAmplitude(Model model)
            : base(model, Parameters.TidalAmplitude)
        {
            this.Name = "Amplitude";
            this.Desc = "Tidal Amplitude";
            this.Abbr = "H";
            this.Group = EVRALIX.EFDC.Group.WaterLevel;
            this.m_NC = 1;
            this.m_NK = 1;
            this.m_units = new Common.UnitConversion.Units[2] { new Common.UnitConversion.UnitLengthMeter(), new Common.UnitConversion.UnitLengthFoot() };
            this.m_ValidMin = 0.0f;
            this.m_3D = View3DType.SurfaceGradient;
            this.ViewOpt = VIEW_2DH;
        }
    }

    public class TidalPhase : Parameter
    {
        public TidalPhase(Model model)
            : base(model, Parameters.TidalPhase)
        {
            this.Name = "Phase";
            this.Desc = "Tidal Phase";
            this.Abbr = "G";
            this.Group = Group.WaterLevel;
            this.m_NC = 1;
            this.m_NK = 1;
            // Degrees in both unit systems, bounded 0 to 360.
            this.m_units = new Common.UnitConversion.Units[2] { new Common.UnitConversion.UnitArcDegree(), new Common.UnitConversion.UnitArcDegree() };
            this.m_ValidMin = 0.0f;
            this.m_ValidMax = 360.0f;
            this.m_3D = View3DType.SurfaceGradient;
            this.ViewOpt = VIEW_2DH;
        }
    }
}
