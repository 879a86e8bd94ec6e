/*
 * Holds the water-temperature constituent as a transport module with one class, given in °C. The
 * constructor sets the initial and boundary file names, the print precision and that single class.
 * GetAVGTemp reads the initial condition array IC and the model grid to return a mean temperature
 * over wet cells.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EFDC
{
    public class TemperatureModule : WCTransportModule<WaterColumnClass>
    {
        public int ActiveSubModel { get; set; } = 0;

        /// <summary>
        /// Passes a count of 1 to the base, which matches the single-element Classes list built
        /// below; IC[0] in GetAVGTemp reads that one class.
        /// </summary>
        public TemperatureModule(Model model)
            : base(model, ConstituentType.Temperature, 1)
        {
            FileIC = "temp.inp";
            FileBC = "tser.inp";
            m_prec = 3;

            WaterColumnClass cls = new WaterColumnClass(1);
            cls.Name = "Temperature";
            cls.UnitLabel = "°C";
            cls.Units = new UnitTemperatureCelsius();
            Classes = new List<WaterColumnClass> { cls };
        }

        public override void InitializeHeaderArray()
        {
            header.Clear();
            header.Add("temp.inp", "");
        }

        /// <summary>
        /// Skips cells whose Depth is at or below HOFF, sums IC times DZCK(cc, kk, 1.0f) over
        /// layers KL-1 up to KC-1 of each remaining cell, and divides by the count of those cells.
        /// For example, a cell with two layers where DZCK gives 0.5 each and temperatures are 10
        /// and 20 adds 15. Returns 0 when no cell is deeper than HOFF, so there is no division by
        /// zero.
        /// </summary>
        public float GetAVGTemp()
        {
            var n_cells = 0;
            var avgtemp = 0.0f;

            for (var cc = 0; cc < m_model.Grid.LC; cc++)
            {
                if (m_model.Grid.Cells[cc].Depth <= m_model.HOFF)
                    continue;

                n_cells++;

                for (var kk = m_model.Grid.Cells[cc].KL - 1; kk < m_model.Grid.KC; kk++)
                {
                    avgtemp += IC[0][cc][kk] * m_model.Grid.DZCK(cc, kk, 1.0f);
                }
            }
            if (n_cells == 0) return 0f;
            return avgtemp / n_cells;
        }

    }
}
