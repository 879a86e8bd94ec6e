/*
 * Returns the air pressure field for a time. When a cyclone is enabled, the cyclone's pressure
 * field is applied to that array.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Cyclone Pressure Field
    /// </summary>
    public class CyclonePressure : AirPressure
    {
        public CyclonePressure(Model model)
            : base(model)
        {
            Name = "Pressure Field";
            Desc = "Pressure Field";
            Group = Group.Pressure;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldData.FieldRequest lyrOpts, int[] cellIdx = null)
        {
            // The atmospheric components can be null, for example when no pressure data exists.
            float[] values = m_model.AtmModule.GetComponents(ID, time);
            if (m_model.IsCycloneOn && m_model.Cyclone != null)
            {
                if (values == null)
                {
                    // With an active cyclone and no data, a zeroed array over all LC cells is used
                    // as the starting field.
                    int NC = m_model.Grid.LC;
                    values = new float[NC];
                    System.Array.Clear(values, 0, NC);
                }
                // The array goes in by ref, so the cyclone can fill it or replace it.
                m_model.Cyclone.CyclonePressureField(time, ref values);
            }
            float[][] ws = new float[1][];
            ws[0] = values;
            return ws;
        }
    }
}
