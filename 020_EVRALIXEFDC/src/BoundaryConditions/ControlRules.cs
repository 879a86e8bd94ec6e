/*
 * Named control rule holding six integer type slots and a list of trigger operations, shown by its
 * name.
 */
using System.Collections.Generic;

namespace EVRALIX.EFDC.BoundaryConditions
{
    public class ControlRules
    {
        public string Name;
        public int[] isType = new int[6];
        public List<OperationData> Trigger = new List<OperationData>();

        public override string ToString()
        {
            return Name;
        }
    }
}
