/*
 * Exposes the cyclone pressure field as an atmospheric parameter built on AirPressure. When
 * cyclones are on and the model has a cyclone object, the times come from that cyclone. Each
 * aggregated value set starts from the atmosphere module's ambient components for this ID.
 * CyclonePressureField then applies the cyclone field to that array, which it receives by
 * reference.
 */
using EVRALIX.Common;
using EVRALIX.Common.Controls;
using EVRALIX.Common.Hydrodynamic;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.Enums;
using System;
using System.Windows.Forms;

namespace EVRALIX.EFDC.Parameter
{
    public class CyclonePressure : AirPressure
    {
        public CyclonePressure(Model model)
            : base(model)
        {
            Name = "Pressure Field";
            Desc = "Pressure Field";

            Group = Group.Atmospheric;
        }

        public override double[] GetTimes(bool forced = false)
        {
            if (m_model.IsCycloneOn)
                if (m_model.Cyclone != null)
                    return m_model.Cyclone.GetTimes();

            // With cyclones off or no cyclone object, null is returned rather than any AirPressure
            // time list.
            return null;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            float[] data = m_model.AtmModule.GetComponents(ID, time, null);

            if (m_model.IsCycloneOn)
                if (m_model.Cyclone != null)
                {
                    // Need to add Cyclone Pressure to the ambient value
                    if (data == null)
                    {
                        // When there is no ambient pressure, a zero array sized to the LC grid
                        // cells gives the cyclone contribution a base to be added onto.
                        int LCM1 = m_model.Grid.LC;
                        data = new float[LCM1];
                        Array.Clear(data, 0, LCM1);
                    }

                    // Passing by ref lets the cyclone object replace the array as well as change
                    // its contents.
                    m_model.Cyclone.CyclonePressureField(time, ref data);

                }

            // Always one row; it can be null when cyclones are off and there is no ambient data.
            return new float[][] { data };
        }
    }
}
