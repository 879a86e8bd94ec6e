/*
 * Exposes hydrodynamic model quantities as Parameter objects that give per-cell values for plots,
 * profiles and maps. The viscosity and diffusivity classes read fixed settings from the model's
 * hydro module and ignore time. The bed shear classes read stored shear for a time step from water
 * column output and scale it by a water density. That density is built from salinity, temperature
 * and suspended sediment, fetched through other Parameter objects. The shear subclasses change
 * only identity and labels, so all reading and density logic lives in TotalBedShear. The
 * vegetation and MHK classes both read and write the Veg field of grid cells.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using System;
using System.IO;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    // AHD: Smagorinsky coefficient
    public class SmagorinskyCoefficient : Parameter
    {
        /// <summary>
        /// Declares one class and one layer and a lower edit bound of zero. No output source is
        /// attached, because values come from the hydro module rather than a results file.
        /// </summary>
        public SmagorinskyCoefficient(Model model) : base(model, EVRALIX.EFDC.Parameters.AHD)
        {
            Name = "Smagorinsky's Coefficient (AHD)";
            Desc = "Smagorinsky's Coefficient for Velocity Shear";
            Abbr = "AHD";
            Group = EVRALIX.EFDC.Group.Hydrodynamics;
            // Custom .NET format with two decimals in scientific notation, so 0.2 displays as
            // 2.00e-1.
            m_format = "0.00e0";
            m_editable = true;
            m_NC = 1;
            m_NK = 1;
            // Both unit slots hold the same dimensionless unit, so no conversion applies whichever
            // slot is selected.
            m_units = [new UnitDimensionless(), new UnitDimensionless()];
            m_out = null;
            m_ValidMin = 0f;
            m_3D = View3DType.BottomGradient;
            ViewOpt = Parameter.VIEW_LP | Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        /// <summary>
        /// Returns one array of LC values ordered like cellIdx, or in grid order when cellIdx is
        /// null. Cells where isHMD is false get NaN so maps leave them blank. time, timeIdx and
        /// lyrOpts are not used because the value comes from a fixed map.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[] x = new float[LC];

            // The returned map is indexed by grid cell ID, which is why it is read with cellID and
            // not with the loop position i.
            float[] map = m_model.HydroModule.GetAHxMap(m_model.HydroModule.MapAHD);

            for (int i = 0; i < LC; i++)
            {
                // Example: cellIdx [7, 3] makes position 0 read cell 7 and position 1 read cell 3.
                int cellID = cellIdx == null ? i : cellIdx[i];
                x[i] = m_model.HydroModule.isHMD(cellID) ? map[cellID] : float.NaN;
            }

            return [x];
        }

        /// <summary>
        /// Wraps the aggregated array once more, giving shape [1][1][LC], so a value is found at
        /// [0][0][position]. Level is forced to 0 because the coefficient has no vertical
        /// structure.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            LayerOptions opts = new LayerOptions();
            opts.Level = 0;

            float[][] x = GetVerticallyAggregatedValues(time, timeIdx, opts, cellIdx);
            return [x];
        }

        /// <summary>
        /// Lets the base build the 2D horizontal layer, then replaces its display format with four
        /// fixed decimals, so 0.2 shows as 0.2000. A null layer from the base is left untouched.
        /// </summary>
        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);
            if (layer != null) layer.Format = "F4";
            return;
        }


    }

    // AHO: Background Horizontal Eddy Viscosity
    public class BackgroundHorizontalEddyViscosity : Parameter
    {
        /// <summary>
        /// Same setup as the Smagorinsky class, but with viscosity units of square meters per
        /// second and the base display format.
        /// </summary>
        public BackgroundHorizontalEddyViscosity(Model model) : base(model, EVRALIX.EFDC.Parameters.AHO)
        {
            Name = "Background Eddy Viscosity (AHO)";
            Desc = "Background Horizontal Eddy Viscosity";
            Abbr = "AHO";
            Group = EVRALIX.EFDC.Group.Hydrodynamics;
            m_editable = true;
            m_NC = 1;
            m_NK = 1;
            m_units = [new UnitViscositySqMeterPerSecond(), new UnitViscositySqMeterPerSecond()];
            m_out = null;
            m_ValidMin = 0f;
            m_3D = View3DType.BottomGradient;
            ViewOpt = Parameter.VIEW_LP | Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        /// <summary>
        /// Same lookup as the AHD class, with the map built from MapAHO. Cells where isHMD is false
        /// are NaN.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[] x = new float[LC];

            float[] map = m_model.HydroModule.GetAHxMap(m_model.HydroModule.MapAHO);

            for (int i = 0; i < LC; i++)
            {
                int cellID = cellIdx == null ? i : cellIdx[i];
                x[i] = m_model.HydroModule.isHMD(cellID) ? map[cellID] : float.NaN;
            }

            return [x];
        }

        /// <summary>
        /// Result shape is [1][1][LC], read as [0][0][position].
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            LayerOptions opts = new LayerOptions();
            opts.Level = 0;

            float[][] x = GetVerticallyAggregatedValues(time, timeIdx, opts, cellIdx);
            return [x];
        }

        /// <summary>
        /// Replaces the built layer's format with four fixed decimals after the base finishes.
        /// </summary>
        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);
            if (layer != null) layer.Format = "F4";
            return;
        }

    }

    // AHOMF: AHO multiplicative factor
    public class AHO_MultiplicativeFactor : Parameter
    {
        /// <summary>
        /// Like the AHO class, but no units are assigned here.
        /// </summary>
        public AHO_MultiplicativeFactor(Model model) : base(model, EVRALIX.EFDC.Parameters.AHOMF)
        {
            Name = "Multiplicative Factor for AHO (AHO_MF)";
            Desc = "Cell Area Multiplier for Computing Background Eddy Viscosity";
            Abbr = "AHO_MF";
            Group = EVRALIX.EFDC.Group.Hydrodynamics;
            m_editable = true;
            m_NC = 1;
            m_NK = 1;
            m_out = null;
            m_ValidMin = 0f;
            m_3D = View3DType.BottomGradient;
            ViewOpt = Parameter.VIEW_LP | Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[] x = new float[LC];

            // Passes AHOMF itself, not a Map field, to the same GetAHxMap helper, and indexes the
            // result by cell ID as the other two horizontal classes do.
            float[] map = m_model.HydroModule.GetAHxMap(m_model.HydroModule.AHOMF);

            for (int i = 0; i < LC; i++)
            {
                int cellID = cellIdx == null ? i : cellIdx[i];
                x[i] = m_model.HydroModule.isHMD(cellID) ? map[cellID] : float.NaN;
            }

            return [x];
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            LayerOptions opts = new LayerOptions();
            opts.Level = 0;

            float[][] x = GetVerticallyAggregatedValues(time, timeIdx, opts, cellIdx);
            return [x];
        }

        /// <summary>
        /// Uses five fixed decimals, one more than AHD and AHO, so 0.123456 shows as 0.12346.
        /// </summary>
        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);
            if (layer != null) layer.Format = "F5";
            return;
        }

    }

    // ABO: Vertical Molecular Diffusivity
    public class VerticalMolecularDiffusivity : Parameter
    {
        /// <summary>
        /// Uses the scientific display format and viscosity units in square meters per second, with
        /// a lower edit bound of zero.
        /// </summary>
        public VerticalMolecularDiffusivity(Model model) : base(model, EVRALIX.EFDC.Parameters.ABO)
        {
            Name = "Vertical Molecular Diffusivity (ABO)";
            Desc = "Vertical Background Molecular Diffusivity";
            Abbr = "ABO";
            Group = EVRALIX.EFDC.Group.Hydrodynamics;
            m_format = "0.00e0";
            m_editable = true;
            m_NC = 1;
            m_NK = 1;
            m_units = [new UnitViscositySqMeterPerSecond(), new UnitViscositySqMeterPerSecond()];
            m_out = null;
            m_ValidMin = 0f;
            m_3D = View3DType.BottomGradient;
            ViewOpt = Parameter.VIEW_LP | Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        /// <summary>
        /// Unlike the horizontal classes there is no isHMD check, so every requested cell gets a
        /// number. The ABO sign is tested per cell but gives the same branch for all cells.
        /// Example: ABO = 1e-6 fills every position with 1e-6, while ABO = -1 makes each value come
        /// from MapABO[cellID].
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            // Uses the single ABO value, or the per-cell map when ABO is negative
            float[] result = null;
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            result = new float[LC];
            for (int i = 0; i < LC; i++)
            {
                int cellID = cellIdx == null ? i : cellIdx[i];
                if (m_model.HydroModule.ABO >= 0d)
                    result[i] = (float)m_model.HydroModule.ABO;
                else
                    result[i] = (float)m_model.HydroModule.MapABO[cellID];
            }
            return [result];
        }

        /// <summary>
        /// Result shape is [1][1][LC], with level fixed at 0.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            LayerOptions opts = new LayerOptions();
            opts.Level = 0;

            float[][] x = GetVerticallyAggregatedValues(time, timeIdx, opts, cellIdx);
            return [x];
        }
    }

    // AVO: Vertical Eddy Viscosity
    public class VerticalEddyViscosity : Parameter
    {
        /// <summary>
        /// Same setup as the ABO class, with viscosity units and the scientific display format.
        /// </summary>
        public VerticalEddyViscosity(Model model) : base(model, EVRALIX.EFDC.Parameters.AVO)
        {
            Name = "Vertical Eddy Viscosity (AVO)";
            Desc = "Vertical Background Eddy Viscosity";
            Abbr = "AVO";
            Group = EVRALIX.EFDC.Group.Hydrodynamics;
            m_editable = true;
            m_format = "0.00e0";
            m_NC = 1;
            m_NK = 1;
            m_units = [new UnitViscositySqMeterPerSecond(), new UnitViscositySqMeterPerSecond()];
            m_out = null;
            m_ValidMin = 0f;
            m_3D = View3DType.BottomGradient;
            ViewOpt = Parameter.VIEW_LP | Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        /// <summary>
        /// Same rule as ABO, but the sign is tested once before looping. Values are narrowed from
        /// double to float, and no cell is masked with NaN.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            // Uses the single AVO value, or the per-cell map when AVO is negative
            float[] result = null;
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            result = new float[LC];
            if (m_model.HydroModule.AVO >= 0d)
            {
                for (int i = 0; i < LC; i++)
                {
                    int cellID = cellIdx == null ? i : cellIdx[i];
                    result[i] = (float)m_model.HydroModule.AVO;
                }
            }
            else
            {
                for (int i = 0; i < LC; i++)
                {
                    int cellID = cellIdx == null ? i : cellIdx[i];
                    // MapAVO is indexed by grid cell ID, not by position in cellIdx.
                    result[i] = (float)m_model.HydroModule.MapAVO[cellID];
                }
            }
            return [result];
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            LayerOptions opts = new LayerOptions();
            opts.Level = 0;

            float[][] x = GetVerticallyAggregatedValues(time, timeIdx, opts, cellIdx);
            return [x];
        }

    }

    // ShearTot: Total Bed Shear
    public class TotalBedShear : Parameter
    {
        /// <summary>
        /// Takes the parameter ID so subclasses can reuse all reading logic. ID is what GetValues
        /// passes to OutputWC.ReadData, so each subclass reads its own stored record from water
        /// column output. This constructor also adds the time series view option, which the
        /// viscosity classes do not set.
        /// </summary>
        public TotalBedShear(Model model, EVRALIX.EFDC.Parameters parId) : base(model, parId)
        {
            Name = "Total Bed Shear";
            Desc = "Total Bed Shear";
            Abbr = "TAUB";
            Group = EVRALIX.EFDC.Group.Hydrodynamics;
            m_NC = 1;
            m_NK = 1;
            m_units = [new UnitPressureNewtonPerSqMeter(), new UnitPressurePoundPerSqIn()];
            m_out = model.Results.OutputWC;
            ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_LP | Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;
            m_3D = View3DType.BottomGradient;
        }

        /// <summary>
        /// Default constructor binds the class to ShearTot.
        /// </summary>
        public TotalBedShear(Model model)
            : this(model, EVRALIX.EFDC.Parameters.ShearTot)
        { }

        /// <summary>
        /// Returns per-cell bed shear scaled by local water density, with dry cells set to NaN.
        /// Salinity, temperature and TSS are fetched with the same layer options and cell list, so
        /// their arrays line up by position with the shear array. Returns null when depth or shear
        /// cannot be read.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            // The index is resolved once, before the companion parameters are queried, so all of
            // them receive the same step.
            timeIdx = GetTimeIdx(time, timeIdx);
            // data is reused for each companion parameter, and only the first row of each result
            // is kept.
            float[][] data = null; // First is axis C, second is K;

            float[] salt = null;
            float[] temp = null;
            float[] sediment = null;

            // Get salinity, temperature and sediment
            if (m_model.IsSalinityOn)
            {
                Parameter salinity = m_model.GetParameter(Parameters.Salinity);
                data = salinity.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx);
                // If a companion returns null, its array stays null and GetWaterDensity falls back
                // to its default for that quantity.
                if (data != null) salt = data[0];
            }

            if (m_model.IsTemperatureOn)
            {
                Parameter temperature = m_model.GetParameter(Parameters.Temperature);
                data = temperature.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx);
                if (data != null) temp = data[0];
            }

            if (m_model.IsSedimentOn)
            {
                Parameter tss = m_model.GetParameter(Parameters.TSS);
                data = tss.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx);
                if (data != null) sediment = data[0];
            }

            // Calculate bed shear
            float[] wsel = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx, false, false);
            if (wsel == null) return null;

            // GetValues returns shear shaped [1][LC][1], so shear[0][i][0] is the stored value at
            // position i.
            float[][][] shear = GetValues(time, timeIdx, cellIdx);
            if (shear == null) return null;

            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            float[] result = new float[LC];
            for (int i = 0; i < LC; i++)
            {
                // Example: depth 0.5, HOFF 0.05 and stored value 0.8 give 0.8 times the density,
                // while depth 0.03 gives NaN. Depth is tested first, so dry cells never call the
                // density routine.
                result[i] = wsel[i] <= m_model.HOFF ? float.NaN : shear[0][i][0] * GetWaterDensity(i, salt, temp, sediment);
            }

            return [result];
        }


        /// <summary>
        /// Gathers inputs for WaterScience.WaterDensity at one array position, which is a position
        /// in the arrays and not a grid cell ID. Defaults are salinity 0, temperature 20 and
        /// sediment 0 when a process is off or its array is null. A NaN temperature or sediment
        /// value becomes 0, not the default, and a NaN salinity keeps 0.
        /// </summary>
        private float GetWaterDensity(int cellIdx, float[] saltArr, float[] tempArr, float[] sedWC)
        {
            float sedimentConcentration = 0;
            float temp = 20;
            float salinity = 0;
            bool isFreshWater = true;

            if (m_model.IsSalinityOn && saltArr != null)
            {
                if (!float.IsNaN(saltArr[cellIdx])) salinity = saltArr[cellIdx];
                // The fresh-water flag is decided on the value as read, before the multiply by
                // 1000, so the threshold of 2 applies to the unscaled number.
                if (salinity > 2f) isFreshWater = false;
                salinity *= 1000f; //convert to PSU
            }
            if (m_model.IsTemperatureOn && tempArr != null) temp = float.IsNaN(tempArr[cellIdx]) ? 0 : tempArr[cellIdx];
            if (m_model.IsSedimentOn && sedWC != null) sedimentConcentration = float.IsNaN(sedWC[cellIdx]) ? 0 : sedWC[cellIdx];
            
            return WaterScience.WaterDensity(temp, salinity, sedimentConcentration, isFreshWater);
        }

        /// <summary>
        /// Scalar form used by the HF series, taking values already aggregated over depth for one
        /// cell. It applies the same defaults, threshold and scaling as GetWaterDensity.
        /// </summary>
        private float GetWaterDensityHF(float salti, float tempi, float sedWCi)
        {
            float sedimentConcentration = 0;
            float temp = 20;
            float salinity = 0;
            bool isFreshWater = true;

            if (m_model.IsSalinityOn && salti != float.NaN)
            {
                if (!float.IsNaN(salti)) salinity = salti;
                if (salinity > 2f) isFreshWater = false;
                salinity *= 1000f; //convert to PSU
            }
            if (m_model.IsTemperatureOn && tempi != float.NaN) temp = float.IsNaN(tempi) ? 0 : tempi;
            if (m_model.IsSedimentOn && sedWCi != float.NaN) sedimentConcentration = float.IsNaN(sedWCi) ? 0 : sedWCi;
            
            return WaterScience.WaterDensity(temp, salinity, sedimentConcentration, isFreshWater);
        }

        /// <summary>
        /// Reads stored shear for one time step from water column output, shaped
        /// [class][position][layer]. An index of 0 or less yields a new 1 by LC by 1 array without
        /// touching the file. If the output is not ready, the result is null.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            float[][][] result = null;
            float[][][] shear = null;
            timeIdx = GetTimeIdx(time, timeIdx);

            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            if (timeIdx <= 0)
                return ArrayResize.New<float>(1, LC, 1);

            if (m_model.Results.IsOutputWCReady)
            {
                return m_model.Results.OutputWC.ReadData(ID, timeIdx, cellIdx);
            }

            return null;
        }

        /// <summary>
        /// Returns [position][layer] shear with density applied, or the raw stored class row when
        /// ClassOption is positive. A ClassOption above m_NC, which is 1, returns null at once.
        /// </summary>
        public override float[][] GetLayeredValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            if (lyrOpts.ClassOption > m_NC) return null;

            timeIdx = GetTimeIdx(time, timeIdx);
            float[][][] zs = GetValues(time, timeIdx, cellIdx);
            if (zs == null) return null;

            float[][] salts = null;
            float[][] temps = null;
            float[][] sediments = null;

            // Get salinity, temperature and sediment
            if (m_model.IsSalinityOn)
            {
                Parameter salinity = m_model.GetParameter(Parameters.Salinity);
                salts = new float[m_NK][];
                for (int k = 0; k < m_NK; k++)
                {
                    // LayerOption is set to 0 on the caller's options object before each companion
                    // read, and that value remains on the object after return. With m_NK = 1, each
                    // of these loops runs once.
                    lyrOpts.LayerOption = 0;
                    salts[k] = salinity.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx)[0];
                }
            }

            if (m_model.IsTemperatureOn)
            {
                Parameter temperature = m_model.GetParameter(Parameters.Temperature);
                temps = new float[m_NK][];
                for (int k = 0; k < m_NK; k++)
                {
                    lyrOpts.LayerOption = 0;
                    temps[k] = temperature.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx)[0];
                }
            }

            if (m_model.IsSedimentOn)
            {
                Parameter tss = m_model.GetParameter(Parameters.TSS);
                sediments = new float[m_NK][];
                for (int k = 0; k < m_NK; k++)
                {
                    lyrOpts.LayerOption = 0;
                    sediments[k] = tss.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx)[0];
                }
            }
            else
                sediments = null;

            // Calculate bed shear
            float[] wsel = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx, false, false);
            // Depth is read even when the class path below is taken, so missing depth returns null
            // there as well.
            if (wsel == null) return null;

            // Special case if we're supposed to view this on a particular layer
            // Not that view options don't "just" specify this, because we need the depth data
            // in our calculation above.
            if (lyrOpts.ClassOption > 0)
            {
                // ClassOption 1 returns zs[0], the raw [position][layer] array, with no density
                // applied and no dry masking.
                return zs[lyrOpts.ClassOption - 1];
            }

            int iCell;
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][] result = new float[LC][];
            for (int i = 0; i < LC; i++)
            {
                iCell = cellIdx == null ? i : cellIdx[i];
                result[i] = new float[m_NK];
                for (int k = 0; k < m_NK; k++)
                {
                    float[] sal = salts != null ? salts[k] : null;
                    float[] temp = temps != null ? temps[k] : null;
                    float[] sedi = sediments != null ? sediments[k] : null;
                    // Every k uses layer 0 of the stored shear, while the density inputs are taken
                    // from the companion arrays for that k.
                    result[i][k] = wsel[i] <= m_model.HOFF ? float.NaN : zs[0][i][0] * GetWaterDensity(i, sal, temp, sedi);
                }
            }
            return result;
        }

        /// <summary>
        /// Builds a series for each requested cell, shaped [position][time][1], over output indices
        /// timeIdxBegin to timeIdxEnd. timeIdxEnd is clamped to the last write time of the OutputWS
        /// file and lowered again if loading stops early. Callers should read only indices up to
        /// the returned value. cellIdx must be non-null because its Length is read directly.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd,
            LayerOptions lyrOpts, int[] cellIdx, IODiagnostic m_diag = null)
        {
            float[][][] results = null;
            OutputWS outWs = m_model.Results.OutputWS;
            double[] writeTimes = m_model.Results.GetTimes(outWs, false, null);
            // Example: begin 10, end 50 and 31 write times give an end of 30 and a len of 21.
            timeIdxEnd = writeTimes != null ? Math.Min(timeIdxEnd, writeTimes.Length - 1) : timeIdxEnd;
            int len = timeIdxEnd - timeIdxBegin + 1;
            int LC = cellIdx.Length;
            int cellID, timeIdx;
            float[][][] data = null;

            float[] wsels = null;
            float wsel;

            float[] salt = null;
            float[] temp = null;
            float[] sediment = null;

            // The full length is allocated up front. If the loop stops early, later time slots
            // keep their allocated contents.
            ArrayResize.Resize3D<float>(ref results, LC, len, 1);
            // Records whether each file was already open, so only files opened here are closed at
            // the end.
            bool isOutOpened = m_out != null ? m_out.IsOpened : false;
            if (m_out != null && !isOutOpened) m_out.Open(false);

            bool isOutWSOpened = outWs != null && outWs.IsOpened;
            if (outWs != null && !isOutWSOpened) outWs.Open(false);

            m_diag?.Reset(len);
            // Clears the escape flag so an earlier cancel does not stop this load immediately.
            EVRALIX.Common.Utilities.isEscape = false;
            double t = 0;
            double tPrev = 0;
            for (int i = 0; i < len; i++)
            {
                timeIdx = timeIdxBegin + i;
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    // On cancel, len becomes the number of completed steps and timeIdxEnd the last
                    // completed index.
                    len = i;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }
                // Without write times, every step uses TBEGIN as its time.
                t = writeTimes == null ? m_model.Timing.TBEGIN : writeTimes[timeIdx];

                // Get water depth and check if depth is valid (e.g. not hitting run end or hotstart)
                wsels = m_model.Results.GetWaterDepth(t, timeIdx, cellIdx, false, false);
                // A null depth ends the series at the previous step, the same way as a cancel.
                if (wsels == null)
                {
                    len = i; timeIdxEnd = timeIdx - 1;
                    break;
                }

                // Load Sediment concentration and salinity
                if (m_model.IsSalinityOn)
                {
                    Parameter salinity = m_model.GetParameter(Parameters.Salinity);
                    // Companion values are fetched again at each step. When a process is off its
                    // array stays null, and density uses the default for it.
                    salt = salinity.GetVerticallyAggregatedValues(t, timeIdx, lyrOpts, cellIdx)[0];
                }
                if (m_model.IsTemperatureOn)
                {
                    Parameter temperature = m_model.GetParameter(Parameters.Temperature);
                    temp = temperature.GetVerticallyAggregatedValues(t, timeIdx, lyrOpts, cellIdx)[0];
                }
                if (m_model.IsSedimentOn)
                {
                    Parameter tss = m_model.GetParameter(Parameters.TSS);
                    sediment = tss.GetVerticallyAggregatedValues(t, timeIdx, lyrOpts, cellIdx)[0];
                }

                // Load Total shear
                data = GetValues(t, timeIdx, cellIdx);
                // Missing shear also ends the series at the previous step.
                if (data == null)
                {
                    len = i; timeIdxEnd = timeIdx - 1;
                    break;
                }

                for (int j = 0; j < LC; j++)
                {
                    cellID = cellIdx == null ? j : cellIdx[j];
                    Cell cell = m_model.Grid.Cells[cellID];
                    // wsels is non-null here because of the earlier check, so wsel is the depth at
                    // position j.
                    wsel = wsels != null ? wsels[j] : 0f;

                    for (int k = 0; k < results[j][i].Length; k++)
                    {
                        if (wsel <= m_model.HOFF)
                        {
                            results[j][i][k] = float.NaN;
                        }
                        else
                        {
                            // Only slot 0 is written; with one slot per time, the k loop runs
                            // once.
                            results[j][i][0] = data[0][j][0] * GetWaterDensity(j, salt, temp, sediment);
                        }
                    }
                }
                // Progress is reported against the current len after each completed step.
                m_diag?.UpdateText(len, i, t, tPrev, true);
            }

            // Closes only the files this method opened, leaving the caller's open files as they
            // were.
            if (m_out != null && !isOutOpened) m_out.Close();
            if (outWs != null && !isOutWSOpened) outWs.Close();
            return results;
        }

        /// <summary>
        /// Builds a high-frequency series for one cell from the snapshot files of the HF subset
        /// that contains it. Only snapshots whose time lies between timeBegin and timeEnd are kept,
        /// and times is replaced with those kept times. Returns null when the cell is in no subset
        /// or a file is missing. Each row has N + 2 = 3 slots; slot 0 holds shear times density,
        /// and dry snapshots are NaN in every slot.
        /// </summary>
        public override float[][] GetTimeSeriesValuesHF(
            double timeBegin, double timeEnd, ref double[] times, float Tolerence, LayerOptions lyrOpts,
            Cell cell, Output outputHF, OutputHF_HYD outputHydHF, IODiagnostic m_diag = null)
        {
            float[][] results = null;

            int N = 1;
            int proc;
            float[][] data = null;

            // GetLocationHF reports int.MinValue when the cell belongs to no HF subset. i_HF is
            // the subset index, and proc is passed on to the HF readers.
            proc = GetLocationHF(cell, m_model, out var i_HF);
            if (proc == int.MinValue)
                return null;

            int LC = m_model.Linkage.Subsets[i_HF].Locations.Count;
            // The file name uses the 1-based subset number padded to three digits, so i_HF 0 opens
            // HFRE_WC_001.OUT under the #output folder of WorkPath.
            string filenameHF = Path.Combine(m_model.WorkPath, "#output\\" + string.Format("HFRE_WC_{0}.OUT", (i_HF + 1).ToString("000")));
            if (!File.Exists(filenameHF))
                return null;

            bool wasHFROpened = outputHF.IsOpened;
            if (!wasHFROpened) outputHF.Open(filenameHF, true);
            int N_Output = outputHF.SnapShots;
            // Sized for every snapshot first, then trimmed to the kept rows after the loop.
            ArrayResize.Resize2D<float>(ref results, N_Output, N + 2);
            outputHF.ReadTimes(false, m_diag);
            if (outputHF.Times == null) outputHF.Times = new double[outputHF.SnapShots];
            // The first snapshot time is forced to the run start TBEGIN; the hydrodynamic reader
            // below gets the same treatment.
            outputHF.Times[0] = m_model.Timing.TBEGIN;

            // Read HD HF
            string filenameHydHF = Path.Combine(m_model.WorkPath, "#output\\" + string.Format("{0}{1}.OUT", "HFRE_HYD_", (i_HF + 1).ToString("000")));
            if (!File.Exists(filenameHydHF))
            {
                // Closes the water column file before returning, so the missing hydrodynamic file
                // does not leave it open.
                if (outputHF.IsOpened) outputHF.Close();
                return null;
            }
            bool wasHydHFROpened = outputHydHF.IsOpened;
            if (!wasHydHFROpened) outputHydHF.Open(filenameHydHF, true);
            if (outputHydHF.Times == null) outputHydHF.Times = new double[outputHydHF.SnapShots];
            outputHydHF.Times[0] = m_model.Timing.TBEGIN;
            float wsel = 0;
            float sediWatCol = 0;//sediment Water Column           
            float saltWatCol = 0;
            float tempWatCol = 0;
            float result = 0;
            float wdep = 0;
            // Companion parameters are looked up once, outside the snapshot loop.
            Parameter salinity = m_model.GetParameter(Parameters.Salinity);
            Parameter temperature = m_model.GetParameter(Parameters.Temperature);
            Parameter tss = m_model.GetParameter(Parameters.TSS);

            m_diag?.Reset(N_Output);
            Utilities.isEscape = false;
            int idx = 0;
            // keptTimes and idx compact the selected snapshots, and idx counts the filled rows.
            double[] keptTimes = new double[N_Output];
            for (int i = 0; i < N_Output; i++)
            {                
                // Cancel stops the loop, and the rows kept so far are still returned.
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape) { N_Output = i; break; }

                if (EVRALIX.Common.Utilities.IsBetween(outputHF.Times[i], timeBegin, timeEnd)) //check time
                {                    

                    keptTimes[idx] = outputHF.Times[i];
                    // wsel and wdep both come from the water depth read for this cell at snapshot
                    // i, and both are passed to every aggregation.
                    wsel = outputHydHF.ReadDataHF(Parameters.WaterDepth, i, LC, proc, cell)[0][0];
                    wdep = outputHydHF.ReadDataHF(Parameters.WaterDepth, i, LC, proc, cell)[0][0];

                    if (m_model.IsSalinityOn) //must be turned on in GUI       
                    {
                        float[][] saltArr = salinity.GetValuesHF(times[i], i, i_HF, LC, proc, outputHF, null);
                        // Collapses the cell's vertical salinity profile to one value using the
                        // layer options; it stays 0 while salinity is off.
                        saltWatCol = VerticalAggregation.AggregationByClass_HF(m_model, cell, lyrOpts.LayerOption, saltArr, wsel, wdep,
                                                                            lyrOpts.Level, lyrOpts.ClassOption, 1)[0];        
                    }


                    if (m_model.IsTemperatureOn) //must be turned on in GUI    
                    {
                        float[][] tempArr =  temperature.GetValuesHF(times[i], i, i_HF, LC, proc, outputHF, null);
                        tempWatCol = VerticalAggregation.AggregationByClass_HF(m_model, cell, lyrOpts.LayerOption, tempArr, wsel, wdep,
                                                                            lyrOpts.Level, lyrOpts.ClassOption, 1)[0];        
                    }
                    

                    if (m_model.IsSedimentOn)  //must be turned on in GUI        
                    {
                        float[][] tssArr =  tss.GetValuesHF(times[i], i, i_HF, LC, proc, outputHF, null);
                        sediWatCol = VerticalAggregation.AggregationByClass_HF(m_model, cell, lyrOpts.LayerOption, tssArr, wsel, wdep,
                                                                                lyrOpts.Level, lyrOpts.ClassOption, 1)[0];       
                    }

                    // Shear is read and collapsed over depth the same way as the companion values.
                    data = GetValuesHF(times[i], i, i_HF, LC, proc, outputHF, null);
                    result = VerticalAggregation.AggregationByClass_HF(m_model, cell, lyrOpts.LayerOption, data, wsel, wdep,
                                                                        lyrOpts.Level, lyrOpts.ClassOption, 1)[0];

                    // results[i].Length is 3 for every row, since all rows were sized alike.
                    for (int k = 0; k < results[i].Length; k++)
                    {
                        if (wsel <= m_model.HOFF)
                        {
                            results[idx][k] = float.NaN;
                        }
                        else
                        {
                            // Uses the depth-aggregated salinity, temperature and sediment for
                            // this snapshot.
                            results[idx][0] = result * GetWaterDensityHF(saltWatCol, tempWatCol, sediWatCol);
                        }
                    }

                    idx++;    
                }
                m_diag?.UpdateText(N_Output, i, -1d, -1d, true);
            }

            // Trims kept times to the rows filled, and times then points at this new array.
            Array.Resize(ref keptTimes, idx);
            times = keptTimes;
            // Both files are closed whenever they are open at exit, including files that were open
            // before the call.
            if (outputHF.IsOpened) outputHF.Close();
            if (outputHydHF.IsOpened) outputHydHF.Close();
            N_Output = idx;
            ArrayResize.Resize2D<float>(ref results, N_Output, N + 2);
            return results;
        }

    }

    // ShearSed: Cohesive Sediment Shear
    public class CohesiveGrainShear : TotalBedShear
    {
        /// <summary>
        /// Reuses all TotalBedShear reading and density logic. Only the ShearSed ID and the labels
        /// differ, and the view options are inherited from the base, including the time series
        /// view.
        /// </summary>
        public CohesiveGrainShear(Model model) : base(model, EVRALIX.EFDC.Parameters.ShearSed)
        {
            Name = "Cohesive Grain Shear";
            Desc = "Cohesive Grain Size Stress";
            Abbr = "TAUBSED";
            Group = EVRALIX.EFDC.Group.Hydrodynamics;
            m_NC = 1;
            m_NK = 1;
            m_units = [new UnitPressureNewtonPerSqMeter(), new UnitPressurePoundPerSqIn()];
            m_out = model.Results.OutputWC;
        }
    }

    // ShearSnd: Non-cohesive Sediment Shear
    public class NoncohesiveGrainShear : TotalBedShear
    {
        /// <summary>
        /// Same as the cohesive class, but bound to ShearSnd, so GetValues reads that record from
        /// water column output.
        /// </summary>
        public NoncohesiveGrainShear(Model model) : base(model, EVRALIX.EFDC.Parameters.ShearSnd)
        {
            Name = "Non-cohesive Grain Shear";
            Desc = "Non-cohesive Grain Size Stress";
            Abbr = "TAUBSND";
            Group = EVRALIX.EFDC.Group.Hydrodynamics;
            m_NC = 1;
            m_NK = 1;
            m_units = [new UnitPressureNewtonPerSqMeter(), new UnitPressurePoundPerSqIn()];
            m_out = model.Results.OutputWC;
        }
    }

    public class WaveShearStress : TotalBedShear
    {
        /// <summary>
        /// Bound to ShearWave, and otherwise identical to the base in reading, density scaling and
        /// dry masking.
        /// </summary>
        public WaveShearStress(Model model) : base(model, EVRALIX.EFDC.Parameters.ShearWave)
        {
            Name = "Wave-induced Shear Stress";
            Desc = "Wave-induced Bed Shear Stress";
            Abbr = "TAUBW";
            Group = EVRALIX.EFDC.Group.Hydrodynamics;
            m_NC = 1;
            m_NK = 1;
            m_units = [new UnitPressureNewtonPerSqMeter(), new UnitPressurePoundPerSqIn()];
            m_out = model.Results.OutputWC;
        }
    }

    public class CurrentShearStress : TotalBedShear
    {
        /// <summary>
        /// Bound to ShearCurr. It sets the bottom gradient 3D view again, which the base
        /// constructor already set.
        /// </summary>
        public CurrentShearStress(Model model) : base(model, EVRALIX.EFDC.Parameters.ShearCurr)
        {
            Name = "Current-induced Shear Stress";
            Desc = "Current-induced Bed Shear Stress";
            Abbr = "TAUBC";
            Group = EVRALIX.EFDC.Group.Hydrodynamics;
            m_NC = 1;
            m_NK = 1;
            m_units = [new UnitPressureNewtonPerSqMeter(), new UnitPressurePoundPerSqIn()];
            m_out = model.Results.OutputWC;
            m_3D = View3DType.BottomGradient;
        }
    }

    public class MHKClass : Parameter
    {
        /// <summary>
        /// Reads and edits the same Veg field of each cell as VegetationClass, so a change through
        /// either class shows in both.
        /// </summary>
        public MHKClass(Model model) : base(model, EVRALIX.EFDC.Parameters.MHK)
        {
            Name = "MHK";
            Desc = "MHK";
            Abbr = "MHK";
            Group = EVRALIX.EFDC.Group.Hydrodynamics;
            m_editable = true;
            m_NC = 1;
            m_NK = 1;
            m_out = null;
            m_ValidMin = 0f;
            m_3D = View3DType.BottomShade;
            ViewOpt = Parameter.VIEW_LP | Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        /// <summary>
        /// Writes the value into Veg of one cell, truncated toward zero by the int cast, so 2.7
        /// becomes 2. Out-of-range indices are ignored, and the class and layer options are unused.
        /// </summary>
        public override void UpdateCellIC(float value, int clsOpt, int cellIdx, int lyrOpt)
        {
            if (cellIdx < 0 || cellIdx >= m_model.Grid.LC) return;
            Cell cell = m_model.Grid.Cells[cellIdx];
            cell.Veg = (int)value;
        }

        /// <summary>
        /// Returns Veg per requested cell as a float, ignoring time and layer options, so the
        /// result is the same at every step.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            int cellID;
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            var val = new float[LC];
            for (int i = 0; i < LC; i++)
            {
                cellID = cellIdx == null ? i : cellIdx[i];
                val[i] = m_model.Grid.Cells[cellID].Veg;
            }

            return [val];
        }

        /// <summary>
        /// Result shape is [1][1][LC], read as [0][0][position].
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            LayerOptions opts = new LayerOptions();
            opts.Level = 0;

            float[][] x = GetVerticallyAggregatedValues(time, timeIdx, opts, cellIdx);
            return [x];
        }

    }

    public class VegetationClass : Parameter
    {
        /// <summary>
        /// Same editable setup and bottom shade 3D view as MHKClass, over the same Veg field.
        /// </summary>
        public VegetationClass(Model model) : base(model, EVRALIX.EFDC.Parameters.VegClass)
        {
            Name = "Vegetation Class";
            Desc = "Vegetation Class";
            Abbr = "VEG";
            Group = EVRALIX.EFDC.Group.Hydrodynamics;
            m_editable = true;
            m_NC = 1;
            m_NK = 1;
            m_out = null;
            m_ValidMin = 0f;
            m_3D = View3DType.BottomShade;
            ViewOpt = Parameter.VIEW_LP | Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        /// <summary>
        /// Truncates the value into Veg of one cell and ignores indices outside the grid, exactly
        /// as MHKClass does.
        /// </summary>
        public override void UpdateCellIC(float value, int clsOpt, int cellIdx, int lyrOpt)
        {
            if (cellIdx < 0 || cellIdx >= m_model.Grid.LC) return;
            Cell cell = m_model.Grid.Cells[cellIdx];
            cell.Veg = (int)value;
        }

        /// <summary>
        /// Reads Veg for each requested cell by grid ID, independent of time and layer options.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            int cellID;
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            var val = new float[LC];
            for (int i = 0; i < LC; i++)
            {
                cellID = cellIdx == null ? i : cellIdx[i];
                val[i] = m_model.Grid.Cells[cellID].Veg;
            }

            return [val];
        }

        /// <summary>
        /// Result shape is [1][1][LC], with level fixed at 0.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            LayerOptions opts = new LayerOptions();
            opts.Level = 0;

            float[][] x = GetVerticallyAggregatedValues(time, timeIdx, opts, cellIdx);
            return [x];
        }
    }
}
