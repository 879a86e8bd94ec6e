/*
 * Bottom roughness parameter that reads and edits each grid cell's Rough value in memory rather
 * than from an output file, so time arguments are ignored. GetValues builds a single-layer row per
 * requested cell and the aggregated reader flattens that to one value per cell. UpdateCellIC
 * writes an edited value back to the cell. Units are meters or inches.
 */
using EVRALIX.Common;
using EVRALIX.Common.Hydrodynamic;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.Enums;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class Roughness : Parameter
    {
        public Roughness(Model model)
            : base(model, Parameters.BotRough)
        {
            Name = "Roughness";
            Desc = "Bottom Roughness";
            Abbr = "Z0";
            Group = Group.Hydrodynamics;
            m_editable = true;
            m_NC = 1; // Number of columns (Velocity magnitude, etc.)
            m_NK = 1;// Number of layers
            m_units = new Units[] { new UnitLengthMeter(), new UnitLengthInch() };
            // There is no output file; values come from the grid cells.
            m_out = null;
            m_ValidMin = 0;
            m_3D = View3DType.BottomGradient;
            ViewOpt = Parameter.VIEW_LP | Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        #region Data
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            int n = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            int c;
            float[][] output = null;
            // output is [cell][m_NK] with only layer 0 filled; m_NK is 1 here.
            SystemHelpers.ArrayResize.Resize2D(ref output, n, m_NK);
            for (int i = 0; i < n; i++)
            {
                c = cellIdx == null ? i : cellIdx[i];
                output[i][0] = m_model.Grid.Cells[c].Rough;
            }
            return new float[][][] { output };
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            int n = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][][] data = GetValues(time, timeIdx, cellIdx);
            float[] aggrData = new float[n];

            if (aggrData == null)
                return null;

            // Flattens the single-layer rows, so position i matches cellIdx order.
            for (int i = 0; i < n; i++)
                aggrData[i] = data[0][i][0];

            return new float[][] { aggrData };
        }

        public override void UpdateCellIC(float value, int clsOpt, int cellIdx, int lyrOpt)
        {
            // Indices outside 0 to LC-1 are ignored.
            if (cellIdx < 0 || cellIdx >= m_model.Grid.LC)
                return;

            EVRALIX.EFDC.Bathymetry.Cell c = m_model.Grid.Cells[cellIdx];

            c.Rough = value;
        }
        #endregion
    }
}
