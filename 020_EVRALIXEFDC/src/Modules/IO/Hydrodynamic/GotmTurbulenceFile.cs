/*
 * Loads and saves the GOTM vertical turbulence-closure settings as indented JSON, and is active
 * when the closure option is above 0. Both directions first make sure the module holds a GOTM
 * object, building a new one from the closure option when the Custom flag is 0 or none exists.
 * They then copy fields one by one between that object and a GotmTurbulence object grouped into
 * seven sections. A section missing on read leaves the matching GOTM fields as they were and logs
 * a warning. Exceptions in either direction are caught and logged, not thrown.
 */
using System;
using System.IO;
using static EVRALIX.EFDC.Constants;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using Newtonsoft.Json;
using SystemHelpers = EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC.Modules.IO.Hydrodynamic;

/// <summary>
/// The class implements IModuleFile directly, so it builds its own file paths, and Write checks
/// ShouldWrite itself.
/// </summary>
public class GotmTurbulenceFile : IModuleFile
{
    private readonly HydrodynamicModule _module;
    private readonly Model _model;

    /// <summary>
    /// Read also accepts the older name gotm_turbulence.jnp, but Write always produces this name.
    /// </summary>
    public string FileName => "gotm_turb.jnp";

    public bool ShouldRead => _module.ControlData.Turbulence.Vertical.Closure.Option > 0;
    public bool ShouldWrite => _module.ControlData.Turbulence.Vertical.Closure.Option > 0;
    
    public GotmTurbulenceFile(HydrodynamicModule module, Model model)
    {
        _module = module;
        _model = model;
    }

    #region Implementation of IModuleFile

    /// <summary>
    /// Read does not consult ShouldRead; it returns quietly if neither file name exists in the
    /// directory.
    /// </summary>
    public void Read(string directory)
    {
        var path = Path.Combine(directory, "gotm_turb.jnp");
        // The current name is tried first, so when both files exist the legacy one is ignored.
        if (!File.Exists(path))
        {
            // legacy file name
            path = Path.Combine(directory, "gotm_turbulence.jnp");
            if (!File.Exists(path)) return;
        }

        try
        {
            SystemHelpers.LimitedLogger.Log("Reading " + "gotm_turb.jnp");
            // With Custom set to 0, the GOTM object is rebuilt before the file is applied, so
            // earlier in-memory values do not carry over; file values are laid over the freshly
            // constructed object.
            if (_module.ControlData.Turbulence.Vertical.Closure.GOTM.Custom == 0 || _module.GOTM == null)
            {
                SetGOTM();
            }

            var gotm = _module.GOTM;
            var strInput = File.ReadAllText(path);
            // Empty text or a literal JSON null gives null here, and the method returns with the
            // GOTM object already rebuilt.
            var sets = JsonConvert.DeserializeObject<GotmTurbulence>(strInput);
            if (sets == null) return;
            gotm.turb_method = sets.TurbulenceMethod;
            gotm.tke_method = sets.TkeMethod;
            gotm.len_scale_method = sets.LengthScaleMethod;
            gotm.stab_method = sets.StabilityFunctions;

            // Each section is applied only if present; a missing one keeps those GOTM fields
            // unchanged and logs a warning naming the JSON section.
            if (sets.BoundaryCondition != null) {
                gotm.upper_for_k_equation = sets.BoundaryCondition.UpperForK;
                gotm.lower_for_k_equation = sets.BoundaryCondition.LowerForK;
                gotm.upper_for_length_scale_equation = sets.BoundaryCondition.UpperForL;
                gotm.lower_for_length_scale_equation = sets.BoundaryCondition.LowerForL;
                gotm.upper_boundary_layer = sets.BoundaryCondition.UpperBL;
                gotm.lower_boundary_layer = sets.BoundaryCondition.LowerBL;
            } else { LogMissingSection("boundary_condition"); }

            if (sets.TurbulenceParam != null) {
                gotm.cm0_fix = sets.TurbulenceParam.Cm0Fix;
                gotm.Prandtl0_fix = sets.TurbulenceParam.Prandtl0Fix;
                gotm.cw = sets.TurbulenceParam.Cw;
                gotm.compute_kappa = sets.TurbulenceParam.ComputeKappa;
                gotm.kappa = sets.TurbulenceParam.Kappa;
                gotm.compute_c3 = sets.TurbulenceParam.ComputeC3;
                gotm.Ri_st = sets.TurbulenceParam.RiSt;
                gotm.length_lim = sets.TurbulenceParam.LengthLimitation;
                gotm.galp = sets.TurbulenceParam.Galp;
                gotm.k_min = sets.TurbulenceParam.KMin;
                gotm.eps_min = sets.TurbulenceParam.EpsMin;
                gotm.kb_min = sets.TurbulenceParam.KbMin;
                gotm.epsb_min = sets.TurbulenceParam.EpsbMin;
                gotm.minimum_surface_roughness = sets.TurbulenceParam.MinSurfaceRoughness;
            } else { LogMissingSection("turbulence_param"); }

            if (sets.Generic != null) {
                gotm.compute_param = sets.Generic.ComputeParam;
                gotm.gen_m = sets.Generic.GenM;
                gotm.gen_n = sets.Generic.GenN;
                gotm.gen_p = sets.Generic.GenP;
                gotm.cpsi1 = sets.Generic.Cpsi1;
                gotm.cpsi2 = sets.Generic.Cpsi2;
                gotm.cpsi3minus = sets.Generic.Cpsi3Minus;
                gotm.cpsi3plus = sets.Generic.Cpsi3Plus;
                gotm.sig_kpsi = sets.Generic.SigKpsi;
                gotm.sig_psi = sets.Generic.SigPsi;
                gotm.gen_d = sets.Generic.GenD;
                gotm.gen_alpha = sets.Generic.GenAlpha;
                gotm.gen_l = sets.Generic.GenL;
            } else { LogMissingSection("generic"); }

            if (sets.KEpsilonParam != null) {
                gotm.dissipation_equation_ce1 = sets.KEpsilonParam.Ce1;
                gotm.dissipation_equation_ce2 = sets.KEpsilonParam.Ce2;
                gotm.stable_stratification_ce3minus = sets.KEpsilonParam.Ce3Minus;
                gotm.unstable_stratification_ce3plus = sets.KEpsilonParam.Ce3Plus;
                gotm.Schmidt_number_for_tke_diffusivity = sets.KEpsilonParam.SchmidtTke;
                gotm.Schmidt_number_for_dissipation_diffusivity = sets.KEpsilonParam.SchmidtEps;
                gotm.wave_breaking_parameterisation = sets.KEpsilonParam.WaveBreakingParam;
            } else { LogMissingSection("k_epsilon_param"); }

            if (sets.MyParam != null) {
                gotm.e1 = sets.MyParam.E1;
                gotm.e2 = sets.MyParam.E2;
                gotm.e3 = sets.MyParam.E3;
                gotm.sq = sets.MyParam.Sq;
                gotm.sl = sets.MyParam.Sl;
                gotm.length = sets.MyParam.Length;
                gotm.new_constr = sets.MyParam.NewConstr;
            } else { LogMissingSection("my_param"); }

            if (sets.ScndModel != null) {
                gotm.scnd_method = sets.ScndModel.Method;
                gotm.kb_method = sets.ScndModel.KbMethod;
                gotm.epsb_method = sets.ScndModel.EpsbMethod;
                gotm.scnd_coeff = sets.ScndModel.Coeff;
                // The six cc and six ct coefficients fill array slots 0 to 5, and Ctt goes into
                // the sixth ct slot.
                gotm.cc[0] = sets.ScndModel.Cc1;
                gotm.cc[1] = sets.ScndModel.Cc2;
                gotm.cc[2] = sets.ScndModel.Cc3;
                gotm.cc[3] = sets.ScndModel.Cc4;
                gotm.cc[4] = sets.ScndModel.Cc5;
                gotm.cc[5] = sets.ScndModel.Cc6;
                gotm.ct[0] = sets.ScndModel.Ct1;
                gotm.ct[1] = sets.ScndModel.Ct2;
                gotm.ct[2] = sets.ScndModel.Ct3;
                gotm.ct[3] = sets.ScndModel.Ct4;
                gotm.ct[4] = sets.ScndModel.Ct5;
                gotm.ct[5] = sets.ScndModel.Ctt;
            } else { LogMissingSection("scnd_model"); }

            if (sets.InternalWaveMixing != null) {
                gotm.iw_model = sets.InternalWaveMixing.Method;
                gotm.alpha = sets.InternalWaveMixing.Alpha;
                gotm.klimiw = sets.InternalWaveMixing.Klimiw;
                gotm.rich_cr = sets.InternalWaveMixing.RichCr;
                gotm.numshear = sets.InternalWaveMixing.NumShear;
                gotm.numiw = sets.InternalWaveMixing.Numiw;
                gotm.nuhiw = sets.InternalWaveMixing.Nuhiw;
            } else { LogMissingSection("internal_wave_mixing"); }
        }
        catch (Exception ex)
        {
            // Any read or parse error is logged with the error prefix and swallowed; fields
            // assigned before the failure keep their new values.
            SystemHelpers.LimitedLogger.Log(Constants.ErrorPrefix + "Failed to Read gotm_turb.jnp: " + ex.Message);
        }
    }

    public void Write(string directory, Enums.InputFormat format = Enums.InputFormat.EEMS10)
    {
        // When the closure option is 0 or below, nothing is written and no file is created.
        if (!ShouldWrite) return;

        var path = Path.Combine(directory, "gotm_turb.jnp");
        try
        {
            SystemHelpers.LimitedLogger.Log("Writing " + "gotm_turb.jnp");
            // As in Read, with Custom 0 the written values come from a freshly built GOTM, not
            // from values already held in memory.
            if (_module.ControlData.Turbulence.Vertical.Closure.GOTM.Custom == 0 || _module.GOTM == null)
            {
                SetGOTM();
            }

            var gotm = _module.GOTM;
            // Every section is filled in here, so a file written by this method does not trigger
            // the missing-section warnings when read back.
            var sets = new GotmTurbulence
            {
                TurbulenceMethod = gotm.turb_method,
                TkeMethod = gotm.tke_method,
                LengthScaleMethod = gotm.len_scale_method,
                StabilityFunctions = gotm.stab_method,
                BoundaryCondition = new BoundaryCondition
                {
                    UpperForK = gotm.upper_for_k_equation,
                    LowerForK = gotm.lower_for_k_equation,
                    UpperForL = gotm.upper_for_length_scale_equation,
                    LowerForL = gotm.lower_for_length_scale_equation,
                    UpperBL = gotm.upper_boundary_layer,
                    LowerBL = gotm.lower_boundary_layer
                },
                TurbulenceParam = new TurbulenceParam
                {
                    Cm0Fix = gotm.cm0_fix,
                    Prandtl0Fix = gotm.Prandtl0_fix,
                    Cw = gotm.cw,
                    ComputeKappa = gotm.compute_kappa,
                    Kappa = gotm.kappa,
                    ComputeC3 = gotm.compute_c3,
                    RiSt = gotm.Ri_st,
                    LengthLimitation = gotm.length_lim,
                    Galp = gotm.galp,
                    KMin = gotm.k_min,
                    EpsMin = gotm.eps_min,
                    KbMin = gotm.kb_min,
                    EpsbMin = gotm.epsb_min,
                    MinSurfaceRoughness = gotm.minimum_surface_roughness
                },
                Generic = new GenericParams
                {
                    ComputeParam = gotm.compute_param,
                    GenM = gotm.gen_m,
                    GenN = gotm.gen_n,
                    GenP = gotm.gen_p,
                    Cpsi1 = gotm.cpsi1,
                    Cpsi2 = gotm.cpsi2,
                    Cpsi3Minus = gotm.cpsi3minus,
                    Cpsi3Plus = gotm.cpsi3plus,
                    SigKpsi = gotm.sig_kpsi,
                    SigPsi = gotm.sig_psi,
                    GenD = gotm.gen_d,
                    GenAlpha = gotm.gen_alpha,
                    GenL = gotm.gen_l
                },
                KEpsilonParam = new KEpsilonParam
                {
                    Ce1 = gotm.dissipation_equation_ce1,
                    Ce2 = gotm.dissipation_equation_ce2,
                    Ce3Minus = gotm.stable_stratification_ce3minus,
                    Ce3Plus = gotm.unstable_stratification_ce3plus,
                    SchmidtTke = gotm.Schmidt_number_for_tke_diffusivity,
                    SchmidtEps = gotm.Schmidt_number_for_dissipation_diffusivity,
                    WaveBreakingParam = gotm.wave_breaking_parameterisation
                },
                MyParam = new MyParam
                {
                    E1 = gotm.e1,
                    E2 = gotm.e2,
                    E3 = gotm.e3,
                    Sq = gotm.sq,
                    Sl = gotm.sl,
                    Length = gotm.length,
                    NewConstr = gotm.new_constr
                },
                ScndModel = new ScndModel
                {
                    Method = gotm.scnd_method,
                    KbMethod = gotm.kb_method,
                    EpsbMethod = gotm.epsb_method,
                    Coeff = gotm.scnd_coeff,
                    Cc1 = gotm.cc[0],
                    Cc2 = gotm.cc[1],
                    Cc3 = gotm.cc[2],
                    Cc4 = gotm.cc[3],
                    Cc5 = gotm.cc[4],
                    Cc6 = gotm.cc[5],
                    Ct1 = gotm.ct[0],
                    Ct2 = gotm.ct[1],
                    Ct3 = gotm.ct[2],
                    Ct4 = gotm.ct[3],
                    Ct5 = gotm.ct[4],
                    Ctt = gotm.ct[5]
                },
                InternalWaveMixing = new InternalWaveMixing
                {
                    Method = gotm.iw_model,
                    Alpha = gotm.alpha,
                    Klimiw = gotm.klimiw,
                    RichCr = gotm.rich_cr,
                    NumShear = gotm.numshear,
                    Numiw = gotm.numiw,
                    Nuhiw = gotm.nuhiw
                }
            };
            // The JSON is written indented, and File.WriteAllText overwrites any existing file at
            // the path.
            var jsonString = JsonConvert.SerializeObject(sets, Formatting.Indented);
            File.WriteAllText(path, jsonString);
        }
        catch (Exception ex)
        {
            SystemHelpers.LimitedLogger.Log(Constants.ErrorPrefix + "Failed to Create gotm_turb.jnp: " + ex.Message);
        }
    }
    
    #endregion
    
    #region Support Methods
    /// <summary>
    /// Shared warning for an absent JSON section; the caller leaves that section's fields with
    /// their earlier values.
    /// </summary>
    private static void LogMissingSection(string section)
    {
        SystemHelpers.LimitedLogger.Log("Warning: gotm_turb.jnp is missing the \"" + section + "\" section; using default values for it.");
    }

    private void SetGOTM()
    {
        // Replaces any existing GOTM object with one built from the current closure option.
        _module.GOTM = new GOTM(_module.ControlData.Turbulence.Vertical.Closure.Option);
    }

    #endregion
}
