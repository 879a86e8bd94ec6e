/*
 * Describes the turbulence settings as a JSON document for Newtonsoft.Json. The root object holds
 * one nested group of parameters under each top-level key. Deserialization fills each property
 * from the key in its JsonProperty attribute, not from the C# name. Keys and groups follow the
 * fields of the GOTM class, though no code here copies values between the two. Every constructor
 * is empty, so a key missing from the JSON leaves its property at 0, false or null, not at the
 * GOTM initializer value.
 */
using Newtonsoft.Json;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Root object. A group whose key is missing stays null, so check each one before reading into
    /// BoundaryCondition, Generic or the others.
    /// </summary>
    public class GotmTurbulence
    {
        /// <summary>
        /// Pairs with GOTM.turb_method. That field starts at 3, while a missing key here gives 0.
        /// </summary>
        [JsonProperty("turbulence_method")]
        public int TurbulenceMethod { get; set; }

        [JsonProperty("turbulent_kinetic_energy_eqn")]
        public int TkeMethod { get; set; }

        /// <summary>
        /// Key dissipative_length_scale pairs with GOTM.len_scale_method. The key matches neither
        /// C# name, so only the key string ties existing files to this property.
        /// </summary>
        [JsonProperty("dissipative_length_scale")]
        public int LengthScaleMethod { get; set; }

        [JsonProperty("stability_functions")]
        public int StabilityFunctions { get; set; }

        [JsonProperty("boundary_condition")]
        public BoundaryCondition BoundaryCondition { get; set; }

        [JsonProperty("turbulence_param")]
        public TurbulenceParam TurbulenceParam { get; set; }

        [JsonProperty("generic")]
        public GenericParams Generic { get; set; }

        [JsonProperty("k_epsilon_param")]
        public KEpsilonParam KEpsilonParam { get; set; }

        [JsonProperty("my_param")]
        public MyParam MyParam { get; set; }

        [JsonProperty("scnd_model")]
        public ScndModel ScndModel { get; set; }

        [JsonProperty("internal_wave_mixing")]
        public InternalWaveMixing InternalWaveMixing { get; set; }

        public GotmTurbulence()
        {
        }
    }

    /// <summary>
    /// The six keys repeat the GOTM field names exactly, so each one maps to a single field.
    /// </summary>
    public class BoundaryCondition
    {
        [JsonProperty("upper_for_k_equation")]
        public int UpperForK { get; set; }

        [JsonProperty("lower_for_k_equation")]
        public int LowerForK { get; set; }

        [JsonProperty("upper_for_length_scale_equation")]
        public int UpperForL { get; set; }

        [JsonProperty("lower_for_length_scale_equation")]
        public int LowerForL { get; set; }

        [JsonProperty("upper_boundary_layer")]
        public int UpperBL { get; set; }

        [JsonProperty("lower_boundary_layer")]
        public int LowerBL { get; set; }

        public BoundaryCondition()
        {
        }
    }

    /// <summary>
    /// Several keys here differ from their property names, so JSON files must use the attribute
    /// strings.
    /// </summary>
    public class TurbulenceParam
    {
        /// <summary>
        /// A double, like GOTM.cm0_fix, while most of its neighbours are floats. A file can set it
        /// only through the key log_law_stab_func.
        /// </summary>
        [JsonProperty("log_law_stab_func")]
        public double Cm0Fix { get; set; }

        [JsonProperty("Prandtl_number")]
        public float Prandtl0Fix { get; set; }

        [JsonProperty("wave_breaking_const")]
        public float Cw { get; set; }

        [JsonProperty("compute_von_karman_const")]
        public bool ComputeKappa { get; set; }

        [JsonProperty("von_karman_const")]
        public float Kappa { get; set; }

        [JsonProperty("compute_c3")]
        public bool ComputeC3 { get; set; }

        [JsonProperty("steady_state_Richardson_number")]
        public float RiSt { get; set; }

        [JsonProperty("length_scale_limitation")]
        public bool LengthLimitation { get; set; }

        /// <summary>
        /// Key length_lim_coeff fills Galp, the counterpart of GOTM.galp. It is read even when
        /// LengthLimitation is false.
        /// </summary>
        [JsonProperty("length_lim_coeff")]
        public float Galp { get; set; }

        /// <summary>
        /// The four floor values are doubles, like GOTM's k_min, eps_min, kb_min and epsb_min.
        /// </summary>
        [JsonProperty("minimum_turbulent_kinetic_energy")]
        public double KMin { get; set; }

        [JsonProperty("minimum_dissipation_rate")]
        public double EpsMin { get; set; }

        [JsonProperty("minimum_buoyancy_variance")]
        public double KbMin { get; set; }

        [JsonProperty("minimum_buoyancy_variance_destruction_rate")]
        public double EpsbMin { get; set; }

        [JsonProperty("minimum_surface_roughness")]
        public float MinSurfaceRoughness { get; set; }

        public TurbulenceParam()
        {
        }
    }

    public class GenericParams
    {
        [JsonProperty("compute_param")]
        public bool ComputeParam { get; set; }

        [JsonProperty("gen_m")]
        public float GenM { get; set; }

        [JsonProperty("gen_n")]
        public float GenN { get; set; }

        [JsonProperty("gen_p")]
        public float GenP { get; set; }

        [JsonProperty("cpsi1")]
        public float Cpsi1 { get; set; }

        [JsonProperty("cpsi2")]
        public float Cpsi2 { get; set; }

        /// <summary>
        /// GOTM's cpsi3minus and cpsi3plus have no initializer either, so both sides start at 0
        /// until a preset or a key sets them.
        /// </summary>
        [JsonProperty("cpsi3minus")]
        public float Cpsi3Minus { get; set; }

        [JsonProperty("cpsi3plus")]
        public float Cpsi3Plus { get; set; }

        [JsonProperty("sig_kpsi")]
        public float SigKpsi { get; set; }

        [JsonProperty("sig_psi")]
        public float SigPsi { get; set; }

        [JsonProperty("gen_d")]
        public float GenD { get; set; }

        [JsonProperty("gen_alpha")]
        public float GenAlpha { get; set; }

        [JsonProperty("gen_l")]
        public float GenL { get; set; }

        public GenericParams()
        {
        }
    }

    /// <summary>
    /// Property names shorten the keys, such as Ce1 for dissipation_equation_ce1, so search by key
    /// when tracing a value.
    /// </summary>
    public class KEpsilonParam
    {
        [JsonProperty("dissipation_equation_ce1")]
        public float Ce1 { get; set; }

        [JsonProperty("dissipation_equation_ce2")]
        public float Ce2 { get; set; }

        [JsonProperty("stable_stratification_ce3minus")]
        public float Ce3Minus { get; set; }

        [JsonProperty("unstable_stratification_ce3plus")]
        public float Ce3Plus { get; set; }

        [JsonProperty("Schmidt_number_for_tke_diffusivity")]
        public float SchmidtTke { get; set; }

        [JsonProperty("Schmidt_number_for_dissipation_diffusivity")]
        public float SchmidtEps { get; set; }

        [JsonProperty("wave_breaking_parameterisation")]
        public bool WaveBreakingParam { get; set; }

        public KEpsilonParam()
        {
        }
    }

    /// <summary>
    /// Length is the only integer in this group and NewConstr the only bool.
    /// </summary>
    public class MyParam
    {
        [JsonProperty("e1")]
        public float E1 { get; set; }

        [JsonProperty("e2")]
        public float E2 { get; set; }

        [JsonProperty("e3")]
        public float E3 { get; set; }

        [JsonProperty("sq")]
        public float Sq { get; set; }

        [JsonProperty("sl")]
        public float Sl { get; set; }

        [JsonProperty("length")]
        public int Length { get; set; }

        [JsonProperty("new_constr")]
        public bool NewConstr { get; set; }

        public MyParam()
        {
        }
    }

    /// <summary>
    /// The cc values arrive as six separate floats, cc1 to cc6, while GOTM keeps six cc values in
    /// one array.
    /// </summary>
    public class ScndModel
    {
        [JsonProperty("scnd_method")]
        public int Method { get; set; }

        [JsonProperty("kb_method")]
        public int KbMethod { get; set; }

        [JsonProperty("epsb_method")]
        public int EpsbMethod { get; set; }

        [JsonProperty("scnd_coeff")]
        public int Coeff { get; set; }

        [JsonProperty("cc1")]
        public float Cc1 { get; set; }

        [JsonProperty("cc2")]
        public float Cc2 { get; set; }

        [JsonProperty("cc3")]
        public float Cc3 { get; set; }

        [JsonProperty("cc4")]
        public float Cc4 { get; set; }

        [JsonProperty("cc5")]
        public float Cc5 { get; set; }

        [JsonProperty("cc6")]
        public float Cc6 { get; set; }

        [JsonProperty("ct1")]
        public float Ct1 { get; set; }

        [JsonProperty("ct2")]
        public float Ct2 { get; set; }

        [JsonProperty("ct3")]
        public float Ct3 { get; set; }

        [JsonProperty("ct4")]
        public float Ct4 { get; set; }

        [JsonProperty("ct5")]
        public float Ct5 { get; set; }

        /// <summary>
        /// The sixth ct value uses the key ctt, not ct6. Newtonsoft ignores unknown keys by
        /// default, so a file that writes ct6 leaves Ctt at 0.
        /// </summary>
        [JsonProperty("ctt")]
        public float Ctt { get; set; }

        public ScndModel()
        {
        }
    }

    /// <summary>
    /// Key method pairs with GOTM.iw_model. The other keys are longer descriptive names for GOTM's
    /// alpha, klimiw, rich_cr, numshear, numiw and nuhiw.
    /// </summary>
    public class InternalWaveMixing
    {
        [JsonProperty("method")]
        public int Method { get; set; }

        [JsonProperty("Mellor_internal_wave_model_coeff")]
        public float Alpha { get; set; }

        /// <summary>
        /// Klimiw, NumShear, Numiw and Nuhiw are doubles like their GOTM fields. Alpha and RichCr
        /// are floats.
        /// </summary>
        [JsonProperty("TKE_critical_value")]
        public double Klimiw { get; set; }

        [JsonProperty("shear_instability_critical_Richardson_number")]
        public float RichCr { get; set; }

        [JsonProperty("shear_instability_background_diffusivity")]
        public double NumShear { get; set; }

        [JsonProperty("wave_breaking_background_viscosity")]
        public double Numiw { get; set; }

        [JsonProperty("wave_breaking_background_diffusivity")]
        public double Nuhiw { get; set; }

        public InternalWaveMixing()
        {
        }
    }
}
