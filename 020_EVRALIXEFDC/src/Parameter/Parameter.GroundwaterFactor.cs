/*
 * Groundwater factor parameter whose values come straight from the groundwater module's in-memory
 * GWFactor array, indexed by grid cell, so time and layer options are ignored. It keeps the
 * inherited time series reader but drops the time series view.
 */
using EVRALIX.Common;
using EVRALIX.Common.Controls;
using EVRALIX.Common.Hydrodynamic;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.Enums;
using System.Windows.Forms;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class GroundwaterFactor : Groundwater
    {
        public GroundwaterFactor(Model model) : base(model, Parameters.GWFactor)
        {
            Name = "Groundwater Factor";
            Desc = "Groundwater Factor";
            Abbr = "";

            m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
            m_ValidMin = 0;
            ViewOpt = Parameter.VIEW_LP | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            int n;
            float[] GWFactor = m_model.GroundwaterModule.GWFactor;
            int c;

            n = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[] aggData = new float[n];
            // With cellIdx, output i holds the factor of grid cell cellIdx[i]; e.g. cellIdx {4, 9}
            // gives GWFactor[4] then GWFactor[9].
            for (int i = 0; i < n; i++)
            {
                c = cellIdx == null ? i : cellIdx[i];
                aggData[i] = GWFactor[c];
            }

            return new float[][] { aggData };
        }
    }
}
