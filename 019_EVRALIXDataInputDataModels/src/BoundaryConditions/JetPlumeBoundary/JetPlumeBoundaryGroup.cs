/*
 * Holds one jet/plume boundary group on top of BaseBoundaryGroup: enable flag, plume type, growth
 * and diagnostic options, entrainment criteria, flow sources and its cells. JSON order follows the
 * Order values, not the declaration order, so entrainment_criteria (12) is written after
 * vertical_print_save_points (11). The cell count is derived from GroupCells, and FlowMultiplier
 * is never serialised. Clone builds a new group, passes it to CloneBaseTo, then copies this type's
 * members.
 */
using System;
using System.Linq;
using EVRALIX.Common.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.JetPlumeBoundary
{
    public class JetPlumeBoundaryGroup : BaseBoundaryGroup<JetPlumeBoundaryCell>
    {
        [JsonProperty("enabled", Order = 3)]
        public int Enabled { get; set; }

        [JsonProperty("jetplume_type", Order = 4)]
        public int Type { get; set; }

        /// <summary>
        /// Reports 0 when GroupCells is null. With no setter, Json.NET writes it but never reads it
        /// back.
        /// </summary>
        [JsonProperty("number_of_cells", Order = 5)]
        public int NumberofCells => GroupCells?.Count ?? 0;

        [JsonProperty("entrainment_criteria", Order = 12)]
        public EntrainmentCriteria EntrainmentCriteria { get; set; } = new EntrainmentCriteria();

        [JsonProperty("stop_plume_growth_option", Order = 6)]
        public int StopPlumeGrouthOption { get; set; }

        [JsonProperty("maximum_number_of_elements", Order = 7)]
        public int MaximumNumberOfElements { get; set; }
        
        [JsonProperty("number_of_timesteps_for_update", Order = 8)]
        public int NumberofTimeStepforUpdate { get; set; }
        
        [JsonProperty("dianostics_option", Order = 9)]
        public int DianosticsOption { get; set; }

        [JsonProperty("write_diagnostic_log", Order = 10)]
        public int WriteDiagnosticLog { get; set; }
        
        /// <summary>
        /// Number of vertical print/save points
        /// </summary>
        [JsonProperty("vertical_print_save_points", Order = 11)]
        public int VerticalPrintSavePoints { get; set; }

        [JsonProperty("constant_flow", Order = 14)]
        public float ConstantFlow { get; set; }
        
        [JsonProperty("flow_series_id", Order = 15)]
        public int FlowSeriesId { get; set; }
        
        [JsonProperty("withdrawal_return_series_id", Order = 16)]
        public int WRSeriesId { get; set; }

        [JsonIgnore]
        public override int FlowMultiplier { get; set; }

        [JsonProperty("time_constant_concentrations", Order = 19)]
        public override TimeConstantConcentrations ConstantConcentration { get; set; }
        
        public JetPlumeBoundaryGroup()
        {
        }

        public JetPlumeBoundaryGroup Clone()
        {
            // Starts from the parameterless constructor, so the EntrainmentCriteria default
            // created there is overwritten by the copy assigned below.
            JetPlumeBoundaryGroup jetPlumeBcGroup = new JetPlumeBoundaryGroup();
            CloneBaseTo(jetPlumeBcGroup);

            jetPlumeBcGroup.Enabled = Enabled;
            jetPlumeBcGroup.Type = Type;
            jetPlumeBcGroup.DianosticsOption = DianosticsOption;
            jetPlumeBcGroup.WriteDiagnosticLog = WriteDiagnosticLog;
            jetPlumeBcGroup.VerticalPrintSavePoints = VerticalPrintSavePoints;
            // A null EntrainmentCriteria stays null in the copy; otherwise the copy gets its own
            // instance.
            jetPlumeBcGroup.EntrainmentCriteria = EntrainmentCriteria?.Clone();
            jetPlumeBcGroup.StopPlumeGrouthOption = StopPlumeGrouthOption;
            jetPlumeBcGroup.MaximumNumberOfElements = MaximumNumberOfElements;
            jetPlumeBcGroup.NumberofTimeStepforUpdate = NumberofTimeStepforUpdate;
            jetPlumeBcGroup.FlowSeriesId = FlowSeriesId;
            jetPlumeBcGroup.WRSeriesId = WRSeriesId;
            jetPlumeBcGroup.ConstantFlow = ConstantFlow;
            // Each cell is cloned, giving the copy separate locations and diffuser ports. Unlike
            // NumberofCells, this needs a non-null GroupCells, because Select throws
            // ArgumentNullException on null.
            jetPlumeBcGroup.GroupCells = GroupCells.Select(c => c.Clone()).ToList();

            return jetPlumeBcGroup;
        }
    }
}
