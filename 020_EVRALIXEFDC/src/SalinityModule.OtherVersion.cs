/*
 * Sets up salinity as a single-class water-column transport module: initial conditions come from
 * salt.inp, boundary series come from sser.inp, and the one class is named Salinity with ppt
 * units.
 */
using System.Collections.Generic;
using EVRALIX.Common;
using EVRALIX.Common.UnitConversion;

namespace EVRALIX.EFDC
{
    public class SalinityModule : WCTransportModule<WaterColumnClass>
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="model"></param>
        public SalinityModule(Model model) : base(model, BoundaryConditions.ConstituentType.Salinity, 1)
        {
            FileIC = "salt.inp";
            FileBC = "sser.inp";
            m_prec = 3;
            WaterColumnClass item = new WaterColumnClass(1);
            item.Name = "Salinity";
            item.UnitLabel = "ppt";
            item.Units = new UnitSalinityPPT();
            Classes = new List<WaterColumnClass>();
            Classes.Add(item);
        }

        /// <summary>
        /// initialize header file array
        /// </summary>
        public override void InitializeHeaderArray()
        {
            // Clearing first keeps salt.inp as the only header entry when this runs again.
            header.Clear();
            header.Add("salt.inp", "");
        }
    }
}
