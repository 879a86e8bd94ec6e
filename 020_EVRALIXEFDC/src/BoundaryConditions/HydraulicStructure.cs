/*
 * Hydraulic structure built on rating-lookup control data; the constructor stores the given id in
 * ControlData, and ToString shows ControlData's name.
 */
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary;

namespace EVRALIX.EFDC.BoundaryConditions
{
    public class HydraulicStructure : ControlDataContainer<StructureRatingLookup>
    {
        public HydraulicStructure(int id)
        {
            ControlData.ID = id;
        }

        public override string ToString()
        {
            return ControlData.Name;
        }
    }
}
