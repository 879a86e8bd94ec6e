/*
 * Presents the second velocity component as a standalone single-class parameter. Full-grid
 * snapshots and high-frequency reads select component 1 from what VelocityVector gives back.
 * Cell-specific requests go through GetCellValues, which reads the velocity output for those cells
 * and keeps component 1.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Velocity
    /// </summary>
    public class Y_Velocity : VelocityVector
    {
        public Y_Velocity(Model model)
            : base(model, Parameters.VelocityY)
        {
            Name = "Y-Velocity";
            Desc = "Y-Velocity";
            Abbr = "VelY";

            m_NC = 1;
            m_3D = View3DType.VolumeWC;

            ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_VP | Parameter.VIEW_LP | Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        #region GET DATA

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            if (cellIdx != null)
            {
                return GetCellValues(time, timeIdx, cellIdx);
            }

            // Index 1 of the base snapshot becomes the only class. A null component gives null.
            float[][] res = base.GetValues(time, timeIdx, cellIdx)[1];
            if (res == null)
            {
                return null;
            }
            return new float[][][] { res };
        }

        /// <summary>
        /// cellIdx cannot be null, since its Length sizes the block. Steps at or before 0, or an
        /// absent output, give a new nCells by KC block from ArrayResize.New. A failed read leaves
        /// a one-entry array holding null.
        /// </summary>
        public override float[][][] GetCellValues(double time, int timeIdx, int[] cellIdx = null)
        {
            float[][] value = null;
            int nCells = cellIdx.Length;
            timeIdx = GetTimeIdx(time, timeIdx);
            if (timeIdx <= 0 || m_out == null)
            {
                value = ArrayResize.New<float>(nCells, m_model.Grid.KC);
            }
            else if (timeIdx > 0)
            {
                float[][][] vel = m_out.ReadCellData(Parameters.Velocity, timeIdx, cellIdx);
                if (vel != null)
                    value = vel[1];
            }

            return new float[][][] { value };
        }

        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            float[][] value = new float[1][];
            float[][] res = base.GetValuesHF(time, timeIdx, isub, nPts, iPt, outputHF, cell);
            if (res != null)
            {
                // Keeps only component 1 of the base high-frequency values; null in gives null
                // out.
                value[0] = res[1];
            }
            else
            {
                return null;
            }
            return value;
        }

        #endregion
    }
}
