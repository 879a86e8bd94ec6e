using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Control structures defined in file qctlstr.inp
    /// </summary> 
    public class ControlStructure
    {
        /// <summary>
        /// Identify on the upstream side
        /// </summary>
        public int IREFUP, JREFUP;

        /// <summary>
        /// Identify on the downstream side
        /// </summary>
        public int IREFDN, JREFDN;

        /// <summary>
        /// Optional control structure type
        /// </summary>
        public int ID, Type, Idx;

        public string Name;

        /// <summary>
        /// Created up front so it is never null on a new structure.
        /// </summary>
        public OperationData Init = new OperationData();

        public BcStructCell HSCell;

        public BcWRCell WRCell;

        public ControlRules Rules;

        public ControlDataSeries Series;
    }
}
