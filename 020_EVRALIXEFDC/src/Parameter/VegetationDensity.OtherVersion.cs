/*
 * Reports the plant density of each cell's vegetation class as a static value that does not change
 * with time. GetVerticallyAggregatedValues looks up the class of each cell, and GetValues reuses
 * it with default layer options at level 0.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.Hydrodynamics;
using EVRALIX.EFDC.Vegetation;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class VegetationDensity : Parameter
    {
        public VegetationDensity(Model model) : base(model, Parameters.VegDensity)
        {
            Name = "Vegetation Density";
            Desc = "Vegetation Density";
            Abbr = "RDLPSQ";
            Group = EVRALIX.EFDC.Group.Hydrodynamics;
            
            m_NC = 1;
            m_NK = 1;
            m_units = new Units[] { new UnitPlantDensityPerSquareMeter(), new UnitPlantDensityPerSquareMeter() };
            // With no output file, the values come from the model's vegetation classes rather than
            // from results, so the time arguments are ignored.
            m_out = null;
            m_ValidMin = 0.0f;
            m_3D = View3DType.BottomGradient;

            ViewOpt = VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }

        public override float[][] GetVerticallyAggregatedValues(
            double time,
            int timeIdx,
            LayerOptions lyrOpts,
            int[] cellIdx = null)
        {
            int vegetationIndex, cellIndex;
            int length = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            var values = new float[length];
            for (var cellId = 0; cellId < length; cellId++)
            {
                cellIndex = cellIdx == null ? cellId : cellIdx[cellId];
                vegetationIndex = m_model.Grid.Cells[cellIndex].Veg;
                // Veg is a one-based class index, and 0 or any value past the class count gives
                // NaN. Example: with two classes, Veg 1 reads VegClasses[0] and Veg 3 gives NaN.
                values[cellId] = vegetationIndex > 0 && vegetationIndex <= m_model.HydroModule.VegClasses.Count
                    ? m_model.HydroModule.VegClasses[vegetationIndex - 1].Density
                    : float.NaN;
            }

            return new[] {values};
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            var length = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            var layOptions = new LayerOptions();
            layOptions.Level = 0;
            var result = GetVerticallyAggregatedValues(time, timeIdx, layOptions, cellIdx);

            // Adds an outer dimension to the single row, giving [1][1][cell].
            return new[] {result};
        }
    }

}
