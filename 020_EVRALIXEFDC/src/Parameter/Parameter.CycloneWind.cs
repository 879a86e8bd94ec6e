/*
 * Wind vector parameter whose time axis is the cyclone's when cyclones are on and a cyclone object
 * exists. Otherwise it falls back to the time list inherited from WindVector.
 */
using EVRALIX.Common;
using EVRALIX.Common.Hydrodynamic;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class CycloneWind : WindVector
    {
        public CycloneWind(Model model)
            : base(model)
        {
            Name = "Wind Field";
            Desc = "Wind Field";

            Group = Group.Wind;
        }

        public override double[] GetTimes(bool forced = false)
        {
            if (m_model.IsCycloneOn)
                if (m_model.Cyclone != null)
                    return m_model.Cyclone.GetTimes();

            return base.GetTimes(forced);
        }
    }
}
