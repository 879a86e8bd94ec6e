using Newtonsoft.Json;
using FluentValidation;


namespace EVRALIX.Data.InputDataModels.Hydrodynamics
{
    /// <summary>
    /// Wave-forcing settings mapped to JSON by the snake_case names in each JsonProperty. A field
    /// missing from the JSON keeps the initializer value shown here. Integer fields hold option
    /// codes, not counts, except WaveCells and TimeRampup.
    /// </summary>
    public record WavesParameters
    {
        /** Namelist group of hydrodynamic parameterss */

        /** 
         * Nikuradse wave-enhanced seabed roughness (m), used with waves.option of 2 or 4 (KSW in unit conveyance calculations).  
         * Typically, set to 2.5 * the d50 of the dominent sediment class on the bed. 
         */
        [JsonProperty("nikuradse_roughness")]
        public double NikuradseRoughness { get; set; } = 25E-6;

        /**
         * Specifies the number of grid cells between the specified model inundation location (x,y) and a grid cell edge before interpolating 
         * water levels and velocities to the specified location. 
         * WaveCells should be at least equal to the number of cells made wet before begining smoothing. 
         * The reported inundation cell is taken from the closest model cell to the specified inundation location (x,y).
         */
        [JsonProperty("wave_cells")]
        public int WaveCells { get; set; } = 0;

        /**
         * Specifies whether user wave inputs will be averaged over wave action time-step interval (0) or the wave period (1).
         */
        [JsonProperty("wave_inputs")]
        public int WaveInputs { get; set; } = 0;

        /**
         * Specifies that RMA-10 will create wave input files for SWAN (1).
         */
        [JsonProperty("swan_output")]
        public int SwanOutput { get; set; } = 0;

        /**
         * Specifies that a steady state RMA-10 wave solution is to be calculated (1), rather than a dynamic RMA-10 wave solution (0)
         */
        [JsonProperty("steady_wave")]
        public int SteadyWave { get; set; } = 0;

        /**
         * Radiation stress flags read from HYDRO card.
         */
        [JsonProperty("radiation_stress")]
        public RadiationStresses RadiationStresses { get; set; } = new();

        /**
         * Fraction of wave-enhanced TKE dissipation in the Wave Induced Turbulence model.	
         */
        [JsonProperty("tke_dissipation_frac")]
        public double TkeDissipationFrac { get; set; } = 1.0;
        
        /**
         * Constants used in the wave-enhanced stresses monentum equation terms.		
         */
        [JsonProperty("ssg_weighting_factors")]
        public SsgWeightingFactors SsgWeightingFactors { get; set; } = new();

        /**
         * Specifies which velocity is represented in the continuity and momentum equations.
         * 
         * 0 - Stokes drift (upper approximation)
         * 1 - Wave orbital u and v parallel or perpendicular to the friction velocity magnitude (u*= [(tau_drag + m*tau_current) / rho_w ]^1/2,
         * 	   where tau_drag is the friction stress due to the presence of waves, m is the momentum flux ratio, tau_current is the friction stress
         *     associated with the current, and rho_w is the density of water.
         */
        [JsonProperty("stokes_drift")]
        public int StokesDrift { get; set; } = 0;

        /**
         * Specifies that RMA-10 will divide all grid cell coordinate measurement by 1 m (length.calc = 0.0),
         * or calculate length scales as specified by the user on this form (length.calc = 1).
         */
        [JsonProperty("length_calc")]
        public int LengthCalc { get; set; } = 1;

        /**
         * Specifies time rampup period for wave forcing, specified as time scale factor.  For example 2 would alow the waves to 
         * 'ramp' up from calm for 1/2 of the simulation time.
         */
        [JsonProperty("time_rampup")]
        public int TimeRampup { get; set; } = 0;

        /**
         * Specifies whether wave variables will equal zero at the bed in the wave algorithms (0), 
         * or some other value defined by the near.bed binary settings file (1).
         */
        [JsonProperty("moving_bed")]
        public int MovingBed { get; set; } = 0;

        /**
         * Specifies that the wnuta.prn and wnutca.prn files are not written (0) 
         * or written (1) for debugging.
         * */
        [JsonProperty("diagnostics")]
        public int Diagnostics { get; set; } = 1;
    }

    /// <summary>
    /// Each flag is an integer on/off switch. By default rotational stresses are on (1) and
    /// irrotational stresses are off (0).
    /// </summary>
    public record RadiationStresses
    {
        [JsonProperty("rotational")]
        public int Rotational { get; set; } = 1;

        [JsonProperty("irrotational")]
        public int Irrotational { get; set; } = 0;

    }

    /// <summary>
    /// Both weights default to 1.0. With these defaults the depth and sqrt(dx*dy) terms enter
    /// unscaled.
    /// </summary>
    public record SsgWeightingFactors
    {
        [JsonProperty("depth_factor")]
        public double DepthFactor { get; set; } = 1.0;

        [JsonProperty("sqrt_dxdy_factor")]
        public double SqrtDxDyFactor { get; set; } = 1.0;
    }


    /// <summary>
    /// Reads both the Option and the Parameters of a Waves object. Roughness is only checked when
    /// Option is 2 or 4; under any other option any roughness value is accepted.
    /// </summary>
    public class WavesValidator : AbstractValidator<Waves>
    {

        public WavesValidator()
        {
            // Any value at or below 1e-12 fails, including zero and negatives, so the message
            // about zero also covers them. The default of 25E-6 passes.
            RuleFor(x => x.Parameters.NikuradseRoughness)
                .GreaterThan(0.000000000001)
                .When(x => x.Option == 2 || x.Option == 4)
                .WithName("Nikuradse Roughness")
                .WithMessage("The wave action with radiation shear stress effects has been activated.  However, the Nikuradse Roughness (KSW) is set to zero.  Set to 2.5*d50.");
        }
    }

}
