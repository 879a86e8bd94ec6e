using System.Collections.Generic;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// The hydrodynamic output options of cst.inp that the habitat layers read: NCFORCING (2 when
    /// the results are written for the forced cells only), the hydrodynamic output interval and
    /// the 1-based list of those cells. The project reads no cst.inp, so a model keeps the
    /// defaults: no cell forcing, every cell valid.
    /// </summary>
    public class Input564
    {
        public int NCFORCING;
        public double HydroTimeInterval;
        public List<int> ForcedCells = new List<int>();

        public bool IsValidCellForcing => NCFORCING == 2;

        public bool IsValidCell(int l) => ForcedCells.Contains(l);
    }
}
