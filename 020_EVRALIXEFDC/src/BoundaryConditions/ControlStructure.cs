/*
 * Bundles one control structure's ID, name, structure and withdrawal-return cells, rules, series
 * and initial operation settings.
 */
namespace EVRALIX.EFDC.BoundaryConditions
{
    public class ControlStructure
    {
        public OperationData Init = new OperationData();

        public int ID;
        public string Name;
        public BcStructCell HSCell;
        public BcWRPair WRCell;
        public ControlRules Rules;
        public ControlDataSeries Series;
    }
}
