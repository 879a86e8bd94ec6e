/*
 * Exposes water temperature as an editable single-class water-column parameter in Celsius or
 * Fahrenheit, whose initial conditions live in the temperature module's IC table.
 */
using EVRALIX.Common;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter
{
    public class Temperature : WaterColumn
    {
        public Temperature(Model model) : this(model, register: true)
        {
        }

        /// <summary>
        /// Builds an instance with register set to false for the base constructor, whereas the
        /// public constructor passes true.
        /// </summary>
        public static Temperature CreateHelper(Model model)
        {
            return new Temperature(model, register: false);
        }

        private Temperature(Model model, bool register) : base(model, EVRALIX.Common.Enums.Parameters.P1002_Temperature, register)
        {
            Name = "Temperature";
            Desc = "Water Temperature";
            Abbr = "";
            m_editable = true;
            m_NC = 1;
            m_units = new Units[] { new UnitTemperatureCelsius(), new UnitTemperatureFahrenheit() };
            // Values are valid from -2.5 up to 50 in the parameter's first unit, Celsius.
            m_ValidMin = -2.5f;
            m_ValidMax = 50f;
        }

        /// <summary>
        /// The full grid gets the module's IC table as stored. A cell list gets a 1 x n x m_NK
        /// array with rows taken from the listed cells; when the module has no table, its rows stay
        /// as Resize3D left them.
        /// </summary>
        public override float[][][] GetIC(int[] cellIdx = null)
        {
            if (cellIdx == null)
                return m_model.TempModule.IC;

            var IC = new float[1][][];
            var nCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            ArrayResize.Resize3D(ref IC, 1, nCells, m_NK);
            if (m_model.TempModule.IC != null)
            {
                for (var ci = 0; ci < nCells; ci++)
                {
                    var cellIdx_ = cellIdx == null ? ci : cellIdx[ci];
                    IC[0][ci] = m_model.TempModule.IC[0][cellIdx_];
                }
            }

            return IC;
        }

        public override void SetIC(float[][][] values)
        {
            m_model.TempModule.IC = values;
        }

        public override void UpdateCellLayerIC(float value, int clsIdx, int cellIdx, int lyrIdx)
        {
            // clsIdx is ignored: temperature has one class, so class 0 is always written.
            m_model.TempModule.IC[0][cellIdx][lyrIdx] = value;
        }
    }
}
