/*
 * Water-column input class identified by an integer id, adding nothing to its base.
 */
using EVRALIX.Data.InputDataModels.WaterColumn;
using System.Windows.Forms;

namespace EVRALIX.EFDC
{
    public class SedimentDiagenesisClass : WaterColumnClass
    {
        public SedimentDiagenesisClass(int id) : base(id) { }
    }
}
