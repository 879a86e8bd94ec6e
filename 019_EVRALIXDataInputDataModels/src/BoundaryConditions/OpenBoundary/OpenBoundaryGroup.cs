/*
 * Holds one open boundary group: the face it extends from, which defaults to East, its cells, an
 * open boundary type kept in FlowMultiplier, a residual flow method, smoothing steps and two
 * concentration sets. The cell count is computed from GroupCells and is only written, never read
 * back. The constructor creates BottomConcentration, which Clone then copies.
 */
using System;
using System.Linq;
using EVRALIX.Common.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary
{
    [Serializable]
    public class OpenBoundaryGroup : BaseBoundaryGroup<OpenBoundaryCell>
    {
        /// <summary>
        /// Face from which the openboundary will extend form
        /// </summary>
        [JsonProperty("face", Order = 3)]
        public FaceType Face { get; set; } = FaceType.East;

        /// <summary>
        /// Number of cells of the Open Boundary Group
        /// </summary>
        [JsonProperty("number_of_cells", Order = 4)]
        public int NumberOfCells => GroupCells.Count;

        /// <summary>
        /// Stored in the inherited FlowMultiplier slot but serialised as open_boundary_type.
        /// </summary>
        [JsonProperty("open_boundary_type", Order = 5)]
        public override int FlowMultiplier { get; set; }
        
        [JsonProperty("residual_flow_method", Order = 6)]
        public int ResidualFlowMethod { get; set; }
        
        /// <summary>
        /// This is a public field rather than a property; Json.NET still serialises it because of
        /// the JsonProperty attribute.
        /// </summary>
        [JsonProperty("smooth_transition_step", Order = 7)]
        public int SmoothTransitionSteps;

        [JsonProperty("const_bottom_concentration", Order = 11)]
        public override TimeConstantConcentrations ConstantConcentration { get; set; }

        [JsonProperty("const_surface_concentration", Order = 10)]
        public TimeConstantConcentrations BottomConcentration { get; set; }
        
        public OpenBoundaryGroup()
        {
            BottomConcentration = new TimeConstantConcentrations();
        }

        public OpenBoundaryGroup Clone()
        {
            OpenBoundaryGroup openBcGroup = new OpenBoundaryGroup();
            CloneBaseTo(openBcGroup);

            openBcGroup.Face = Face;
            openBcGroup.ResidualFlowMethod = ResidualFlowMethod;
            openBcGroup.SmoothTransitionSteps = SmoothTransitionSteps;
            // Cloning every cell keeps the copy's cells separate. A null GroupCells makes Select
            // throw ArgumentNullException.
            openBcGroup.GroupCells =
                GroupCells.Select(c => c.Clone()).ToList();
            openBcGroup.BottomConcentration = BottomConcentration.Clone();

            return openBcGroup;
        }
    }
}
