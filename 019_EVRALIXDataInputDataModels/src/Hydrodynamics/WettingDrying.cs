using System;
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Hydrodynamics
{
    /// <summary>
    /// Depths are floats in metres. The defaults keep HMin &lt; DryDepth &lt; WetDepth (0.01 &lt;
    /// 0.05 &lt; 0.1), but only HMin against DryDepth is validated.
    /// </summary>
    public record WettingDrying
    {
        /** choice of wetting/drying algorithm (0=off, 99 or another non-zero value; see NormalizeOption) */
        [Newtonsoft.Json.JsonProperty("option")]
        public int Option { get; set; } = 0;

        /** depth (m) below which a node is considered dry.  Wetting algorithms prevent solution in these nodes. Default is 0.05m */
        [Newtonsoft.Json.JsonProperty("dry_depth")]
        public float DryDepth { get; set; } = 0.05f;

        /** depth (m) above which a node wettable.  Default is 0.1m */
        [Newtonsoft.Json.JsonProperty("wet_depth")]
        public float WetDepth { get; set; } = 0.1f;

        /** Minimum depth of flow in any cell. */
        [Newtonsoft.Json.JsonProperty("min_depth")]
        public float HMin { get; set; } = 0.01f;

        /** the depth (m) we "move" a node by.  Default is undefined (0) */
        [Newtonsoft.Json.JsonProperty("move_depth")]
        public float MoveDepth { get; set; } = 0;

        /** If you are wetting/drying you MUST include the wetting/drying ELAVG card here. Use to compute the element average values.  This card replaces any existing ELAVG card (and if not set will remove any existing ELAVG card). Disables the building of the QDWASTE command lines. */
        [Newtonsoft.Json.JsonProperty("qdwaste_count")]
        public int QdWasteCount { get; set; } = 0;

        /** 0 = cell based wetting and partial cell wetting on; 1 = cell based wetting and partial cell wetting off. Default is 0. */
        [Newtonsoft.Json.JsonProperty("reset_faces")]
        public int ResetFaces { get; set; } = 0;

        /**  Simulate loss of water from the cell into the ground.  If you are wetting/drying you MUST include the wetting/drying ELAVG card here.  
         * 0 = no seepage. 1 = drainage only, no surfacing of ground water. 2 = no reduction in surface flow. 
         * 3 = custom reduction in surface flow.  If wetting and drying is off, the setting is ignored. 9999 is set if PERCOLATION is empty or blank.
         */
        [Newtonsoft.Json.JsonProperty("percolation")]
        public int Percolation { get; set; } = 0;

        public void NormalizeOption()
        {
            // Zero always stays 0 (off). Any other value becomes 99 when its magnitude is 99, and
            // 11 otherwise. For example, -99 becomes 99, and 5 or -3 become 11. Calling this again
            // leaves the value unchanged.
            if (Option != 0)
                Option = Math.Abs(Option) == 99 ? 99 : 11;
        }
    }

    public class WettingDryingValidator : AbstractValidator<WettingDrying>
    {

        public WettingDryingValidator()
        {
            // Checked only when wetting/drying is on. It reads the raw Option, so it applies
            // whether or not NormalizeOption has run. The test is strict, so an HMin equal to
            // DryDepth also fails. The defaults pass (0.01 < 0.05).
            RuleFor(x => x.HMin)
                .LessThan(x => x.DryDepth)
                .When(x => x.Option != 0)
                .WithName("Minimum Depth")
                .WithMessage("You have specified an HMIN that is greater than HDRY.  This will likely cause initially dry cells to be wetted and may lead to instability.");
        }
    }
}
