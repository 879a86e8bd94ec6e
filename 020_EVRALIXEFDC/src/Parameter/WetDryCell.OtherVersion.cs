/*
 * Builds a wet/dry flag per cell from water depth and spreads it over the vertical layers for
 * display. The aggregated values are 1 for a dry cell, where depth is NaN or at or below HOFF, and
 * 0 for a wet one. GetLayeredValues expands those flags into per-layer arrays through Grid.DZCK,
 * and GetValues wraps that layered result. BuildLayer2DH gives the 2D layer a wet/dry colour
 * scheme.
 */
using EVRALIX.Common.Networks;
using System;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class WetDryCell : WaterLevel
    {
        public WetDryCell(Model model)
            : base(model, Parameters.WetDryCell)
        {
            Name = "Wet/Dry";
            Desc = "Wet/Dry";
            Abbr = "";
            m_Order = 2;
            m_units = new EVRALIX.Common.UnitConversion.Units[]
            {
                new Common.UnitConversion.UnitDimensionless(),
                new Common.UnitConversion.UnitDimensionless()
            };
            m_3D = View3DType.BottomShade;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            float[] arrDepth = m_model.Results.GetWaterDepth(-1, timeIdx, cellIdx);
            int Cnt = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[] arrVals = new float[Cnt];
            for (int i = 0; i < Cnt; i++)
                arrVals[i] = float.IsNaN(arrDepth[i]) || arrDepth[i] <= m_model.HOFF ? 1 : 0;
            return new float[][] { arrVals };
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            // A fresh default LayerOptions is passed, so GetValues does not depend on any caller
            // options.
            float[][] arr = GetLayeredValues(time, timeIdx, new LayerOptions(), cellIdx);
            return new float[][][] { arr };
        }


        public override float[][] GetLayeredValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            // The options are copied before LayerOption is reset to 0, leaving the caller's object
            // unchanged.
            LayerOptions lyr = new LayerOptions(lyrOpts);
            lyr.LayerOption = 0;
            float[] arrVals = GetVerticallyAggregatedValues(time, timeIdx, lyr, cellIdx)[0];
            if (arrVals == null)
                return null;

            int c, Cnt = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            int KL;
            int KC = m_model.Grid.KC;
            float[][] arrLayDepth = new float[Cnt][];
            for (int i = 0; i < Cnt; i++)
            {
                c = cellIdx == null ? i : cellIdx[i];
                Cell cell = m_model.Grid.Cells[c];
                // Only layers from index KL-1 up to KC-1 are filled; entries below that stay 0.
                KL = (int)cell.KL - 1;
                arrLayDepth[i] = new float[KC];
                Array.Clear(arrLayDepth[i], 0, KC);
                for (int k = KL; k < KC; k++)
                    arrLayDepth[i][k] = m_model.Grid.DZCK(c, k, arrVals[i]);
            }
            return arrLayDepth;
        }
        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);
            // The name and colour ramp are reset only when the user has not edited the layer, so
            // user styling survives a rebuild.
            if (!layer.IsUserChanged)
            {
                layer.Name = this.Name;
                layer.ColorRamp = new Common.Graphics.WetDryColorScheme();
            }
        }
    }
}
