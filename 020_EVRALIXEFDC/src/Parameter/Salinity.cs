/*
 * Treats salinity as a single-class water-column parameter whose initial conditions live in
 * m_model.SaltModule.IC, indexed [class][cell][layer]. Reading, replacing and editing a single
 * value all act directly on that array. Values above 50 fall outside the valid range.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// EFDC Salinity Parameter, Water Column Variable
    /// </summary>
    public class Salinity : WaterColumn
    {
        public Salinity(Model model)
            : base(model, Parameters.Salinity)
        {
            Name = "Salinity";
            Desc = "Salinity";
            Abbr = "";
            m_editable = true;
            m_NC = 1;
            m_units = new Units[]
            {
                new UnitSalinityPPT(),
                new UnitSalinityPPT()
            };

            m_ValidMax = 50f;
        }

        #region GET DATA

        /// <summary>
        /// With no cellIdx, the module's own array is returned, so changes to it change the model.
        /// With cellIdx, each row is that cell's layer array from the module, shared by reference.
        /// </summary>
        public override float[][][] GetIC(int[] cellIdx = null)
        {
            if (cellIdx == null)
            {
                return m_model.SaltModule.IC;
            }

            float[][][] res = new float[1][][];
            int nCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            ArrayResize.Resize3D<float>(ref res, 1, nCells, m_NK); // one class

            if (m_model.SaltModule.IC != null)
            {
                for (int i = 0; i < nCells; i++)
                {
                    int cell = cellIdx == null ? i : cellIdx[i];
                    res[0][i] = m_model.SaltModule.IC[0][cell];
                }
            }

            return res;
        }

        public override void SetIC(float[][][] values)
        {
            m_model.SaltModule.IC = values;
        }

        #endregion

        /// <summary>
        /// clsIdx is not used; the value always goes to class 0.
        /// </summary>
        public override void UpdateCellLayerIC(float value, int clsIdx, int cellIdx, int lyrIdx)
        {
            m_model.SaltModule.IC[0][cellIdx][lyrIdx] = value;
        }
    }
}
