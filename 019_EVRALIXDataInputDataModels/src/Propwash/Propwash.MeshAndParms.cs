using FluentValidation;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Propwash
{
    /// <summary>
    /// The defaults below come from property initializers that run at construction, so any field
    /// left out of the input JSON keeps its default. Being a record, two meshes with equal values
    /// compare equal.
    /// </summary>
    public record PropwashMesh
    {
        /// <summary>
        /// mesh element count along the impinge line in the axial direction
        /// </summary>
        [JsonProperty("num_axial_elems")]
        public int NumAxialElems
        {
            get;
            set;
        } = 50;

        /// <summary>
        /// mesh element count along the impinge line in the radial direction
        /// </summary>
        [JsonProperty("num_radial_elems")]
        public int NumRadialElems
        {
            get;
            set;
        } = 20;

        /// <summary>
        /// axial length of the impinge line
        /// </summary>
        [JsonProperty("length")]
        public float Length
        {
            get;
            set;
        } = 60;

        /// <summary>
        /// diameter of the walking surface (NaN for a flat plane)
        /// </summary>
        [JsonProperty("width")]
        public float Width
        {
            // Float rather than int so the flat-plane case can hold NaN.
            get;
            set;
        } = 20;

        /// <summary>
        /// choses whether the user input mesh quantities are used to produce decreased mesh
        /// dimensions
        /// </summary>
        [JsonProperty("IsInterp")]
        public bool IsInterp
        {
            // The JSON key matches the property name here, unlike the snake_case keys elsewhere,
            // so input files must spell it exactly "IsInterp".
            get;
            set;
        } = true;

        /// <summary>
        /// x0 value
        /// </summary>
        [JsonProperty("X0")]
        public int X0
        {
            // X0 and Y0 have no initializer, so they are 0 when omitted.
            get;
            set;
        }

        /// <summary>
        /// y0 value
        /// </summary>
        [JsonProperty("Y0")]
        public int Y0
        {
            get;
            set;
        }
    }

    public record PropwashParms
    {
        /// <summary>
        /// normalized multiplier to describe the ring size of the fast/slow zone boundary to the origin of the 3D jet placement
        /// </summary>
        [JsonProperty("efflux_zone_mult")]
        public float EffluxZoneMult
        {
            get;
            set;
        } = 0.35f;

        /// <summary>
        /// first regime flow dimension multiplier
        /// </summary>
        [JsonProperty("flow_est_zone1_mult")]
        public float FlowEstZone1Mult
        {
            get;
            set;
        } = 3.5f;

        /// <summary>
        /// second regime flow dimension multiplier
        /// </summary>
        [JsonProperty("flow_est_zone2_mult")]
        public float FlowEstZone2Mult
        {
            get;
            set;
        } = 14.0f;

        /// <summary>
        /// scaling factor multiplier to efflux velocity from the user input
        /// </summary>
        [JsonProperty("efflux_mag_mult")]
        public float EffluxMagMult
        {
            get;
            set;
        } = 0.75f;

        /// <summary>
        /// fraction velocity for efflux peak velocity
        /// </summary>
        [JsonProperty("fraction_fast")]
        public float FractionFast
        {
            // Unlike the multipliers above, this has no initializer and is 0 when omitted from the
            // input.
            get;
            set;
        }

        /// <summary>
        /// multiplier for no impingement surface peak velocity
        /// </summary>
        [JsonProperty("fast_multiplier")]
        public float FastMultiplier
        {
            // Also 0 when omitted.
            get;
            set;
        }

        /// <summary>
        /// when true, do not include propwash mesh effects
        /// </summary>
        [JsonProperty("disable_pwmesh")]
        public bool DisablePwMesh
        {
            // Defaults to false, so mesh effects are included unless the input sets this.
            get;
            set;
        }
    }

    /// <summary>
    /// Implements validation rules for the Propwash class
    /// </summary>
    public class PropwashValidator : AbstractValidator<Propwash>
    {
		/// <summary>
        /// PropwashValidator default constructor
        /// </summary>
        public PropwashValidator()
        {
        }
	}

}
