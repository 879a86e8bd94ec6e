/*
 * Reports each cell as dry (1) or wet (0) from the stored water depth, and spreads that flag over
 * the vertical layers for layered views. GetValues builds a request for this parameter and calls
 * GetLayeredValues. GetLayeredValues forces a depth-averaged request, takes the plan-view flag
 * from GetVerticallyAggregatedValues, and fills the layers from the cell's KL − 1 upward through
 * m_model.Grid.DZCK.
 */
using System;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter {
    public class WetDryCell : WaterLevel {
        public WetDryCell(Model model)
            : base(model, Parameters.HADRY) {
            Name = "Wet/Dry";
            Desc = "Wet/Dry";
            Abbr = "";
            m_Order = 2;
            m_units = new Units[2] {
                new UnitDimensionless(), new UnitDimensionless()
            };
            m_3D = View3DType.BottomShade;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx,
            FieldRequest lyrOpts, int[] cellIdx = null) {

            timeIdx = GetTimeIdx(time, timeIdx);
            var depth = m_model.Results.GetWaterDepth(-1, timeIdx, cellIdx);
            int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            var v = new float[LC];
            for (int i = 0; i < LC; i++)
                v[i] = (float.IsNaN(depth[i])) ? 1 : ((depth[i] <= m_model.HOFF) ? 1 : 0);
            return new[] { v };
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null) {
            FieldRequest ropts = new FieldRequest() {
                ParameterId = this.ID
            };
            var v = GetLayeredValues(time, timeIdx, ropts, cellIdx);
            // Wrapped as a single component, giving the layout [1][cell][layer].
            return new[] { v };
        }

        public override float[][] GetLayeredValues(double time, int timeIdx,
            FieldRequest lyrOpts, int[] cellIdx = null) {

            // The plan-view flag does not depend on the vertical mode, so forcing DepthAveraged
            // gives one value per cell whatever the caller asked for.
            var op = lyrOpts with { Vertical = VerticalMode.DepthAveraged };
            var data1 = GetVerticallyAggregatedValues(time, timeIdx, op, cellIdx)[0];
            if (data1 == null) return null;
            int ic, iz;
            int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            int KC = m_model.Grid.KC;
            float[][] data = new float[LC][];
            for (int j = 0; j < LC; j++) {
                ic = (cellIdx == null) ? j : cellIdx[j];
                var cell = m_model.Grid.Cells[ic];
                // Layers below KL − 1 are left at 0. From KL − 1 up to KC − 1, each layer gets
                // DZCK of the cell's flag.
                iz = cell.KL - 1;
                data[j] = new float[KC];
                Array.Clear(data[j], 0, KC);
                for (int k = iz; k < KC; k++) data[j][k] = m_model.Grid.DZCK(ic, k, data1[j]);
            }
            return data;
        }
        public override FieldDescription Describe(FieldRequest request) {
            var d = base.Describe(request);
            // Keeps the base description but shows this parameter's Name.
            return d with {
                Name = this.Name
            };
        }
    }
}
