/*
 * Specializes the shared water-column initial-condition file for cohesive sediment. It covers
 * classes 0 up to NSED, labels the data SED(L,1:KC,NC), and copies each class's read values back
 * into the cohesive class list.
 */
using System.Linq;

using EVRALIX.Data.InputDataModels.Sediment;

namespace EVRALIX.EFDC.Modules.IO.Sediment
{
    public class SedWaterICFile : SedWaterICFileBase
    {
        public override string FileName => "sedw.inp";
        public override bool ShouldWrite => _model.SedimentModule.Enabled && _model.SedimentModule.Classes.Take(_model.NSED)
            .Any(c => c.InitialConditionsWater.Icflag > 0);

        public SedWaterICFile(SedimentModule sedModule, Model model) : base(sedModule, model) { }

        protected override int StartClassIndex => 0;
        protected override int EndClassIndex => _model.NSED;
        protected override string VarString => "SED(L,1:KC,NC)";

        protected override void UpdateModuleClassIC(int classIndex)
        {
            if (_sedModule.SedOrg?.Cohesives?.Classes != null)
            {
                int L = classIndex;
                // When the list has no entry at this index, one new class is appended before its
                // water initial conditions are replaced with the IC values for the class.
                if (_sedModule.SedOrg.Cohesives.Classes.Count <= L)
                {
                    _sedModule.SedOrg.Cohesives.Classes.CreateClass("");
                }
                _sedModule.SedOrg.Cohesives.Classes[L].InitialConditionsWater.Data.ReplaceValues(_sedModule.IC[classIndex]);
            }
        }
    }
}
