/*
 * Provides barometric air pressure with a lower bound of 0, offered in millibar or mm of mercury.
 * Map and 3D snapshots take the atmospheric module's per-cell values, and the cyclone pressure
 * field is applied on top when cyclones are enabled.
 */
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC.Parameter
{
    public class AirPressure : Atmospheric
    {
        public AirPressure(Model model) : base(model, Parameters.AP)
        {
            Name = "Air Pressure";
            Desc = "Barometric Pressure";
            Abbr = "Pa";
            Group = Common.Enums.Group.Atmospheric;

            m_NC = 1; m_NK = 1;
            m_units = new Units[]
            {
                    new UnitPressureMillibar(),
                    new UnitPressureMilliMercury()
            };

            m_ValidMin = 0;

            ViewOpt = VIEW_TS | VIEW_2DH | VIEW_3D;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldData.FieldRequest lyrOpts, int[] cellIdx = null)
        {
            float[] atmVals = m_model.AtmModule.GetComponents(ID, time);

            if (m_model.IsCycloneOn && m_model.Cyclone != null)
            {
                // With the cyclone on but no atmospheric pressure, a zeroed array sized to the
                // grid cell count LC gives the cyclone a base to write into.
                if (atmVals == null)
                {
                    int L = m_model.Grid.LC;
                    atmVals = new float[L];
                    Array.Clear(atmVals, 0, L);
                }
                // Passed by ref, so the cyclone routine may fill or replace the array.
                m_model.Cyclone.CyclonePressureField(time, ref atmVals);
            }

            // With the cyclone off, this may wrap a null array from the module.
            float[][] results = new float[1][] { atmVals };
            return results;
        }
    }
}
