/*
 * Computes water density per cell from other parameters rather than reading it from output. The
 * aggregated reader first gathers vertically aggregated salinity, temperature and suspended
 * solids, each only when that module is on. It then evaluates GetWaterDensity per cell with
 * WaterScience.WaterDensity. Cells at or below HOFF depth give NaN, and a missing depth result
 * gives null. Inputs that are off or NaN fall back to defaults.
 */
using EVRALIX.Common;
using EVRALIX.Common.Hydrodynamic;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.Enums;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class WaterDensity : Parameter
    {
        public WaterDensity(Model model) : base(model, Parameters.WaterDensity)
        {
            Name = "Water Density";
            Desc = "Water Density (kg/m3)";
            Abbr = "WD";
            Group = Group.Hydrodynamics;
            m_NC = 1; // Number of columns (Velocity magnitude, etc.)
            m_NK = 1;// Number of layers
            m_units = new Units[] { new UnitDensityKilogramPerCubicMeter(), new UnitDensityKilogramPerCubicMeter() };
            m_3D = View3DType.BottomGradient;
            ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_LP | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        #region Data

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            // The resolved index goes to every dependency so all read the same time step.
            timeIdx = GetTimeIdx(time, timeIdx);

            float[] waterSaltVert = null;
            float[] waterTempVert = null;
            float[] waterSedVert = null;

            if (m_model.IsSalinityOn)
            {
                Parameter param = m_model.GetParameter(Parameters.Salinity);
                // Takes the single aggregated row of the salinity parameter.
                waterSaltVert = param.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx)[0];
            }

            if (m_model.IsTemperatureOn)
            {
                Parameter param = m_model.GetParameter(Parameters.Temperature);
                waterTempVert = param.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx)[0];
            }
            if (m_model.IsSedimentOn)
            {
                Parameter param = m_model.GetParameter(Parameters.TSS);
                waterSedVert = param.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx)[0];
            }

            float[] hydroWD = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
            if (hydroWD == null)
                return null;

            int n = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[] aggData = new float[n];
            // Index i is the output position, which matches cellIdx order in each dependency's
            // row.
            for (int i = 0; i < n; i++)
                aggData[i] =
                    hydroWD[i] <= m_model.HOFF
                    ? float.NaN
                    : GetWaterDensity(i, waterSaltVert, waterTempVert, waterSedVert);

            return new float[][] { aggData };
        }

        public float GetWaterDensity(int cellIdx, float[] saltArr, float[] tempArr, float[] sedWC)
        {
            // Defaults are zero sediment, temperature 20, zero salinity and low-salinity mode.
            float SED = 0.0f,
                TEM = 20.0f,
                SAL = 0.0f;
            bool fltLowSal = true;


            if (m_model.IsSalinityOn && saltArr != null)
            {
                if (!float.IsNaN(saltArr[cellIdx]))
                    SAL = saltArr[cellIdx];

                // Salinity above 2 turns off low-salinity mode; the value is then multiplied by
                // 1000, so 35 becomes 35000.
                if (SAL > 2)
                    fltLowSal = false;

                SAL *= 1000.0f;
            }

            if (m_model.IsTemperatureOn && tempArr != null)
                TEM = float.IsNaN(tempArr[cellIdx]) ? 0f : tempArr[cellIdx];

            if (m_model.IsSedimentOn && sedWC != null)
                SED = float.IsNaN(sedWC[cellIdx]) ? 0f : sedWC[cellIdx];

            return WaterScience.WaterDensity(TEM, SAL, SED, fltLowSal);
        }

        public override void UpdateCellIC(float value, int clsOpt, int cellIdx, int lyrOpt)
        {
            // Indices outside 0 to LC-1 are ignored; otherwise the value is written to the cell's
            // Rough field.
            if (cellIdx < 0 || cellIdx >= m_model.Grid.LC)
                return;

            EVRALIX.EFDC.Bathymetry.Cell c = m_model.Grid.Cells[cellIdx];

            c.Rough = value;
        }
        #endregion
    }
}
