/*
 * Holds the coefficients for a turbulence closure, starting from the declared field values. The
 * constructor can overwrite part of them with one of four presets: type 1 selects Mellor-Yamada, 2
 * k-epsilon, 3 k-omega and 4 the generic preset. Any other type leaves every field at its declared
 * value. Presets assign only the fields they list, so anything they skip keeps its declared value,
 * such as gen_p under Mellor-Yamada and k-epsilon, or cc[1], cc[4] and ct[3] under all four. Only
 * the Mellor-Yamada and k-epsilon presets call InitWaveMixing.
 */
using EVRALIX.EFDC.Constants;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Class to store all parameters used by the 2D EFDC General Ocean Turbulence Model (GOTM).  This class also provides default
    /// settings for paramter values which derive from the various common turbulence closure schemes.  
    /// </summary>
    public class GOTM
    {
        /// <summary>
        /// Each preset runs once on a freshly initialized object, so it always builds on the
        /// declared values below and never on another preset.
        /// </summary>
        public GOTM(int type)
        {
            switch (type)
            {
                case 1: set_Mellor_Yamada(); break;
                case 2: set_kepsilon(); break;
                case 3: set_komega(); break;
                case 4: set_generic(); break;
            }
        }

        #region core
        /// <summary>
        ///   '1' uses values from input file, '0' sets coefficients to pre-defined defaults
        /// </summary>
        public bool compute_param = false;

        /// <summary>
        /// stability function coefficient GOTM c3 
        /// </summary>
        public float cpsi3minus = 0f;

        /// <summary>
        /// stability function coefficient GOTM c3 
        /// </summary>
        public float cpsi3plus = 0f;

        /// <summary>
        /// Presets set this to 0 for Mellor-Yamada and k-omega, and to -0.629 for k-epsilon and
        /// generic.
        /// </summary>
        public float stable_stratification_ce3minus = 0f;

        /// <summary>
        /// The declared values 3, 3 and 9 of the three method fields equal the Mellor-Yamada
        /// preset's, so an unknown type yields the same method numbers as type 1.
        /// </summary>
        public int turb_method = 3;

        public int tke_method = 3;

        public int len_scale_method = 9;

        public int stab_method = 1;

        public int upper_for_k_equation = 1;

        public int lower_for_k_equation = 1;

        public int upper_for_length_scale_equation = 1;

        public int lower_for_length_scale_equation = 1;

        public int upper_boundary_layer = 1;

        public int lower_boundary_layer = 1;

        /// <summary>
        /// Kept as a double, unlike most coefficients. Presets replace the declared 0.54771 with
        /// 0.5544, 0.547, 0.5477 or 0.547, so it survives only for an unknown type.
        /// </summary>
        public double cm0_fix = 0.54771;

        public float Prandtl0_fix = 0.74f;
        #endregion

        #region smooth
        public float cw = 100f;

        public bool compute_kappa = true;

        /// <summary>
        /// Only the k-omega preset changes kappa, to 0.409, and no preset touches compute_kappa.
        /// </summary>
        public float kappa = 0.40f;

        /// <summary>
        /// Only the k-omega preset turns this off.
        /// </summary>
        public bool compute_c3 = true;

        public float Ri_st = 0.25f;

        /// <summary>
        /// Only the generic preset turns this off.
        /// </summary>
        public bool length_lim = true;

        public float galp = 0.53f;
        #endregion

        #region keps
        /// <summary>
        /// minimum value for numerical neutral eddy viscosity [PARKEPS] 
        /// </summary>
        public double const_num = 0.0005;

        /// <summary>
        /// minimum value for numerical neutral eddy diffusivity 
        /// </summary>
        public double const_nuh = 0.0005;

        /// <summary>
        /// The k-epsilon preset reassigns eps_min to the same 1e-12, so all four presets leave
        /// these minimums at their declared values.
        /// </summary>
        public double k_min = 1e-10;

        public double eps_min = 1e-12;

        public double kb_min = 1e-10;

        public double epsb_min = 1e-12;

        public float minimum_surface_roughness = 0.02f;
        #endregion

        #region gencoef
        public float gen_m = 1.5f;

        /// <summary>
        /// gen_n is -1 under every preset except generic, which sets -0.67. gen_p changes only
        /// under k-omega (-1) and generic (2).
        /// </summary>
        public float gen_n = -1f;

        public float gen_p = 3f;

        public float cpsi1 = 1.44f;

        public float cpsi2 = 1.92f;

        public float sig_kpsi = 1.0f;

        public float sig_psi = 1.3f;

        public float gen_d = -1.087f;

        public float gen_alpha = -4.97f;

        public float gen_l = 0.090f;
        #endregion

        #region coeff
        public float dissipation_equation_ce1 = 1.44f;

        public float dissipation_equation_ce2 = 1.92f;

        public float unstable_stratification_ce3plus = 1f;

        public float Schmidt_number_for_tke_diffusivity = 1f;

        public float Schmidt_number_for_dissipation_diffusivity = 1.3f;

        public float e1 = 1.80f;

        public float e2 = 1.33f;

        public float e3 = 1.80f;

        public float sq = 0.2f;

        public float sl = 0.2f;
        #endregion

        #region scnd
        public int length = 4;

        public int scnd_method = 2;

        public int kb_method = 1;

        public int epsb_method = 1;

        public int scnd_coeff = 5;

        /// <summary>
        /// The literal 01.2f is read by C# as 1.2. After the Mellor-Yamada preset this array holds
        /// {5.0, 0.8, 1.968, 1.136, 0, 0.4}.
        /// </summary>
        public float[] cc = new float[] { 3.6f, 0.8f, 01.2f, 1.2f, 0, 0.3f };

        /// <summary>
        /// After the Mellor-Yamada preset this holds {5.95, 0.6, 1.0, 0, 0.3333, 0.72}. After
        /// k-epsilon or generic it equals the declared values.
        /// </summary>
        public float[] ct = new float[] { 3.28f, 0.4f, 0.4f, 0, 0.4f, 0.8f };

        /// <summary>
        /// on when [SIGMA_MODE] = 2
        /// </summary>
        public double klimiw = 0.000001;

        public float rich_cr = 0.7f;

        public double numshear = 0.005;

        public double numiw = 0.0001;

        public double nuhiw = 0.00001;
        #endregion

        #region wavemixing
        /// <summary>
        /// No preset changes this flag, so it stays false unless set elsewhere.
        /// </summary>
        public bool wave_breaking_parameterisation = false;

        public bool new_constr = false;

        public int iw_model = 0;

        /// <summary>
        /// Ends up 1.0 for types 1 and 2 through InitWaveMixing, and stays 0 for types 3, 4 or any
        /// other value.
        /// </summary>
        public float alpha = 0f;
        #endregion

        #region Presets

        /// <summary>
        /// C.2.10. Presets for Mellor-Yamada
        /// </summary>
        private void set_Mellor_Yamada()
        {
            turb_method = 3;
            tke_method = 3;
            len_scale_method = 9;
            cm0_fix = 0.5544;
            compute_c3 = true;
            Ri_st = 0.18f;
            length_lim = true;
            galp = 0.26f;
            gen_m = 1.5f;
            gen_n = -1.0f;
            cpsi1 = 1.44f;
            cpsi2 = 1.92f;
            cpsi3plus = 0.0f;
            sig_kpsi = 1.0f;
            sig_psi = 1.3f;
            gen_d = -1.087f;
            gen_alpha = -4.97f;
            gen_l = 0.090f;
            stable_stratification_ce3minus = 0.0f;
            // Mellor-Yamada is the only preset that sets this to true.
            new_constr = true;
            // scnd_method becomes 1 here and under k-epsilon, while k-omega and generic keep 2.
            scnd_method = 1;
            scnd_coeff = 3;
            cc[0] = 5.0f;
            cc[2] = 1.968f;
            cc[3] = 1.136f;
            cc[5] = 0.400f;
            ct[0] = 5.95f;
            ct[1] = 0.60f;
            ct[2] = 1.0f;
            ct[4] = 0.3333f;
            ct[5] = 0.72f;
            // Called last, so its wave-mixing values override anything assigned earlier in this
            // preset.
            InitWaveMixing();
        }

        /// <summary>
        /// C.2.11. Presets for k−ε model
        /// </summary>
        private void set_kepsilon()
        {
            turb_method = 3;
            tke_method = 2;
            len_scale_method = 8;
            cm0_fix = 0.547;
            compute_c3 = true;
            Ri_st = 0.25f;
            length_lim = true;
            galp = 0.27f;
            eps_min = 1e-12;

            gen_m = 1.5f;
            gen_n = -1.0f;
            cpsi1 = 1.44f;
            cpsi2 = 1.92f;
            cpsi3plus = 0.0f;
            sig_kpsi = 1.0f;
            sig_psi = 1.3f;
            gen_d = -1.087f;
            gen_alpha = -4.97f;
            gen_l = 0.090f;
            stable_stratification_ce3minus = -0.629f;

            new_constr = false;
            scnd_method = 1;
            scnd_coeff = 5;
            cc[0] = 5.0f;
            cc[2] = 1.96f;
            cc[3] = 1.2f;
            cc[5] = 0.30f;
            ct[0] = 3.28f;
            ct[1] = 0.40f;
            ct[2] = 0.40f;
            ct[4] = 0.40f;
            ct[5] = 0.80f;
            InitWaveMixing();
        }

        /// <summary>
        /// C.2.12. Presets for k−ω model
        /// </summary>
        private void set_komega()
        {
            turb_method = 3;
            tke_method = 2;
            len_scale_method = 10;
            cm0_fix = 0.5477;
            kappa = 0.409f;
            compute_c3 = false;
            Ri_st = 0.265f;
            length_lim = true;
            galp = 0.27f;

            gen_m = 0.5f;
            gen_n = -1.0f;
            gen_p = -1.0f;
            cpsi1 = 0.555550f;
            cpsi2 = 0.833330f;
            // This is the only preset that assigns cpsi3minus; the others leave it at 0.
            cpsi3minus = -0.642f;
            cpsi3plus = 1.0f;
            sig_kpsi = 2.0f;
            sig_psi = 2.0f;
            gen_d = -1.2f;
            gen_alpha = -2.53f;
            gen_l = 0.25f;
            stable_stratification_ce3minus = 0.0f;

            new_constr = false;
            scnd_method = 2;
            scnd_coeff = 5;
            cc[0] = 5.0f;
            cc[2] = 1.968f;
            cc[3] = 1.136f;
            cc[5] = 0.4f;
            ct[0] = 5.95f;
            ct[1] = 0.6f;
            ct[2] = 1.0f;
            ct[4] = 0.3333f;
            ct[5] = 0.72f;

        }

        /// <summary>
        /// C.2.13. Presets for Generic model
        /// </summary>
        private void set_generic()
        {
            turb_method = 3;
            tke_method = 2;
            len_scale_method = 10;
            cm0_fix = 0.547;
            compute_c3 = true;
            Ri_st = 0.25f;
            length_lim = false;
            galp = 0.53f;

            gen_m = 1.0f;
            gen_n = -0.67f;
            gen_p = 2.0f;
            cpsi1 = 1.0f;
            cpsi2 = 1.22f;
            cpsi3plus = 1.0f;
            sig_kpsi = 0.80f;
            sig_psi = 1.070f;
            gen_d = -1.2f;
            gen_alpha = -2.0f;
            gen_l = 0.2f;
            stable_stratification_ce3minus = -0.629f;

            new_constr = false;
            scnd_method = 2;
            scnd_coeff = 5;
            cc[0] = 5.0f;
            cc[2] = 1.96f;
            cc[3] = 1.2f;
            cc[5] = 0.3f;
            ct[0] = 3.28f;
            ct[1] = 0.4f;
            ct[2] = 0.4f;
            ct[4] = 0.4f;
            ct[5] = 0.8f;
        }

        /// <summary>
        /// Every value it writes equals the declared default except alpha, which goes from 0 to 1,
        /// so on a fresh object alpha is its only visible change.
        /// </summary>
        private void InitWaveMixing()
        {
            iw_model = 0;
            alpha = 1.0f;
            klimiw = 1e-6;
            rich_cr = 0.7f;
            numshear = 0.005;
            numiw = 1e-4;
            nuhiw = 1e-5;
        }
        #endregion

    }
}
