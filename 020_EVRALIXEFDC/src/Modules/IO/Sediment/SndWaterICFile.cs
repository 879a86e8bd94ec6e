/*
 * Supplies the non-cohesive class range and header label to the water-column initial-condition
 * reader and writer. It also copies one class's IC slice into the matching non-cohesive class.
 */
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.Sediment;
using static EVRALIX.EFDC.Constants;
using EVRALIX.Common;
using System.Linq;

namespace EVRALIX.EFDC.Modules.IO.Sediment
{
    public class SndWaterICFile : SedWaterICFileBase
    {
        #region Properties
        public override string FileName => "sndw.inp";
        public override bool ShouldWrite => _model.SedimentModule.Enabled ? _model.SedimentModule.Classes.Skip(_model.NSED).Take(_model.NSND).Any(c => ((BedWaterColumnClass)c).InitialConditionsWater.Icflag > 0) : false;

        protected override int StartClassIndex => _model.NSED;
        protected override int EndClassIndex => _model.NSXD;
        protected override string VarString => "SND(L,1:KC,NC)";
        #endregion

        public SndWaterICFile(SedimentModule sedModule, Model model) : base(sedModule, model)
        {

        }

        #region Methods
        protected override void UpdateModuleClassIC(int classIndex)
        {
            // The global class index is shifted into the non-cohesive list: with NSED = 2, class 3
            // maps to entry 1.
            int index = classIndex - _model.NSED;
            if (_sedModule.SedOrg?.NonCohesives?.Classes == null) return;

            if (index >= 0)
            {
                // When the list has no entry at index, one class with empty strings is appended
                // before the IC slice replaces its water initial-condition data.
                if (_sedModule.SedOrg.NonCohesives.Classes.Count <= index)
                    _sedModule.SedOrg.NonCohesives.Classes.CreateClass("", "");
                ((BedWaterColumnClass)_sedModule.SedOrg.NonCohesives.Classes[index]).InitialConditionsWater.Data.ReplaceValues(_sedModule.IC[classIndex]);
            }
        }
        #endregion
    }
}
