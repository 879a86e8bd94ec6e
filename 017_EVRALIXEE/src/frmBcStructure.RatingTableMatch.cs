using System;
using System.Windows.Forms;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary;

namespace EVRALIX.EE
{
    /// <summary>
    /// Hydraulic structures boundary condition data input form of EFDC Explorer.
    /// </summary>
    public partial class frmBcStructure : frmBase
    {
        #region Methods (1)

        // Private Methods (1) 

        // private
        private bool MatchesSelectedTable(HydraulicStructure item)
        {
            ControlDataContainer<StructureRatingLookup> container = item;
            // A structure with no rating table, or one without a name, never matches; otherwise
            // the name must equal the combo text exactly, case-sensitively.
            return container.ControlData?.Name != null &&
                    container.ControlData.Name.Equals(cbxTable.Text);
        }

        #endregion Methods
    }
}
