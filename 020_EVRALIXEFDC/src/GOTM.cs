using static EVRALIX.EFDC.Constants;
using System;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Flat set of turbulence-closure settings, one public field per numbered item. The field
    /// initializers give the baseline, and the constructor can overlay one of four presets on top
    /// of it. Clone copies the two coefficient arrays rather than sharing them.
    /// </summary>
    public class GOTM : ICloneable
    {
        /* Item  9 */
        public int     turb_method = 3; /*flags for changing the approximations*/
        /*  x=1 algebraic stress*/
        /*  x=2 Mellor-Yamada level 2.5*/
        /*  x=3 2-equation model*/
        /*  x=4 Munk-Anderson*/
        /*  x=5 constant eddy viscosity*/

        /* Item 10 */
        public int     tke_method = 3;
        /*  x=1 algebraic*/
        /*  x=2 transport*/
        /*  x=3 combined*/

        /* Item 11 */
        public int     len_scale_method = 9;
        /*[["Parabolic", 1],*/
        /*["Triangular", 2],*/
        /*["Xing-Davies", 3],*/
        /*["Ellipsoidal", 4],*/
        /*["BlackAdar", 5],*/
        /*["BlackAdarUnStable", 6],*/
        /*["MellorYamada", 7],*/
        /*["Buoyancy", 8],*/
        /*["TwoEquationKeps", 9],*/
        /*["TwoEquationKw", 10],*/
        /*["RobertsOuellet", 11],*/
        /*["Gaussian", 12],*/
        /*["Galperin", 13],*/
        /*["Munk-Anderson", 14],*/
        /*["Xu", 15],*/
        /*["Blackadar", 16]*/

        /* Item 12 */
        public int stab_method = 1; /*stability methods x=1 quasi equilibrium, x=2 weak equlibrium, x=3 full equilibrium*/

        /* Item 13 */
        public int upper_for_k_equation = 1;  /* Boundary choice for turbulent kinetic energy k. 1 = dirichlet, 2 = neumann*/

        /* Item 14 */
        public int lower_for_k_equation = 1;  /* Boundary choice for turbulent kinetic energy k. 1 = dirichlet, 2 = neumann*/

        /* Item 15 */
        public int upper_for_length_scale_equation = 1;  /* Boundary choice for length scale. 1 = dirichlet, 2 = neumann*/

        /* Item 16 */
        public int lower_for_length_scale_equation = 1;  /* Boundary choice for length scale. 1 = dirichlet, 2 = neumann*/

        /* Item 17 */
        public int upper_boundary_layer = 1; /* Boundary condition for kinetic energy k and length scale eqn  1 = dirichlet*/

        /* Item 18 */
        public int lower_boundary_layer = 1; /* Boundary condition for kinetic energy k and length scale eqn  1 = dirichlet*/

        /* Item 19 */
        public double cm0_fix = 0.54771; /* value used for cm0 */
        public float Prandtl0_fix = 0.74f; /* value used for turbulent shmidt number */

        /* Item 20 */
        public float cw = 100.0f;  /*wave breaking constant */

        /* Item 21 */
        public bool compute_kappa = true; /* logical parameter to decide if von karman const is to be computed by model */

        /* Item 22 */
        public float kappa = 0.4f;  /* von karman const*/

        /* Item 23 */
        public bool compute_c3 = true; /* logical parameter to decide if c3 is to be computed by model */

        /* Item 24 */
        public float Ri_st = 0.25f;  /*steady state Richardson number */

        /* Item 25 */
        public bool length_lim = true; /* logical parameter to decide if length scale limitation is to be used */

        /* Item 26 */
        public float galp = 0.53f; /* value used for galp */
                                   /* other model parameters  */

        /* Item 27 */
        public double const_num = 0.0005; /* backgroud viscosity for momentum */

        /* Item 28 */
        public double const_nuh = 0.0005; /* backgroud viscosity for temperature */

        /* Item 29 */
        public double k_min = 1.0E-10;  /* minimum turbulent kinetic energy  */

        /* Item 30 */
        public double eps_min = 1.0E-12;  /* minimum dissipation rate     */

        /* Item 31 */
        public double kb_min = 1.0E-10;  /* minimum buoyancy variance      */

        /* Item 32 */
        public double epsb_min = 1.0E-12; /* minimum buoyancy variance destruction rate  */

        /* Item 33 */
        public float minimum_surface_roughness = 0.02f;

        /* generic model constants      */
        public bool compute_param = false;

        /* "if set to .true.  no need to specify  constants "p1,p2,p3,p4,p5,p6,stn,stp "     */

        /* Item 35 */
        public float gen_m = 1.5f;

        /* Item 36 */
        public float gen_n = -1.0f;

        /* Item 37 */
        public float gen_p = 3.0f;

        /* Item 38 */
        public float cpsi1 = 1.44f;

        /* Item 39 */
        public float cpsi2 = 1.92f;

        /* Item 40 */
        public float cpsi3minus;

        /* Item 41 */
        public float cpsi3plus;

        /* Item 42 */
        public float sig_kpsi = 1.0f;

        /* Item 43 */
        public float sig_psi = 1.3f;

        /* Item 44 */
        public float gen_d = -1.087f;

        /* Item 45 */
        public float gen_alpha = -4.97f;

        /* Item 46 */
        public float gen_l = 0.09f;

        /* Item 47 */
        public float dissipation_equation_ce1 = 1.44f;

        /* Item 48 */
        public float dissipation_equation_ce2 = 1.92f;

        /* Item 49 */
        public float stable_stratification_ce3minus = 0.0f;

        /* Item 50 */
        public float unstable_stratification_ce3plus = 1.0f;

        /* Item 51 */
        public float Schmidt_number_for_tke_diffusivity = 1.0f;

        /* Item 52 */
        public float Schmidt_number_for_dissipation_diffusivity = 1.3f;

        /* Item 53 */
        public bool wave_breaking_parameterisation = false;

        /* Item 54 */
        /* for Mellor-Yamada model  coeff for stable stratification  */
        public float e1 = 1.8f;

        /* Item 55 */
        /* for Mellor-Yamada model  coeff for dissipation eq.   */
        public float e2 = 1.33f;

        /* Item 56 */
        /* for Mellor-Yamada model  unstable stratification  */
        public float e3 = 1.8f;

        /* Item 57 */
        /* for Mellor-Yamada model  surface   */
        public float sq = 0.2f;

        /* Item 58 */
        /* for Mellor-Yamada model  bottom  */
        public float sl = 0.2f;

        /* Item 59 */
        /* Mellor-Yamada model parameter  */
        public int length = 4;

        /* Item 60 */
        public bool new_constr = false;

        /* for Schumann and Gerz model                     */
        /* Item 61 */
        public int scnd_method = 2;  /* stability functions: =1 Mellor-Yamada Type, =2 Kantha-Clayson Type        */

        /* Item 62 */
        public int kb_method = 1;  /* transport evquation for buoyancy variance: 1=on,2=off        */

        /* Item 63 */
        public int epsb_method = 1;  /* transport eqution for dissipation of buoyancy variance: 1=on,2=off        */

        /* item 64 */
        public int scnd_coeff = 5;  /* =1 Gibson and Launder, =2 Mellor and Yamada,  =3 Kantha and Clayson, =4 Munk and Anderson, =5 Cheng et al, =6 Canuto A et al.    */

        /* Item 65 */
        /* cc coefficients for Schumann and Gerz model   */
        public float[] cc = { 3.6f, 0.8f, 1.2f, 1.2f, 0f, 0.3f };


        /* Item 66 */
        /* ct coefficients for Schumann and Gerz model   */
        public float[] ct = { 3.28f, 0.4f, 0.4f, 0f, 0.4f, 0.8f };

        /* Item 67 */
        /* internal wave parametrisation  */
        public int iw_model = 0; /* parameterizations of wave breaking: 0=off,1=on, 2=Constant Diffusivities      */

        /* Item 68 */
        public float alpha; /* Mellor 1989 and 2001 model coeff */

        /* Item 69 */
        public double klimiw = 1.0E-6; /* Turbulence Kinetic Energy Limit  */

        /* Item 70 */
        public float rich_cr = 0.7f; /* Shear instability critical Richardson number */

        /* Item 71 */
        public double numshear = 0.005; /* Shear instability background diffusivity */

        /* Item 72 */
        public double numiw = 1.0E-4; /* Wave breaking background viscosity */

        /* Item 73 */
        public double nuhiw = 1.0E-5; /* Wave breaking background diffusivity */

        /// <summary>
        /// Type 1 is Mellor-Yamada, 2 k-epsilon, 3 k-omega and 4 generic. Any other value,
        /// including the 0 that Clone passes, runs no preset and leaves every field at its
        /// initializer value. A preset only overwrites the fields it names, and the rest keep the
        /// baseline. For example, gen_p stays 3.0 except under k-omega (-1) and generic (2).
        /// </summary>
        public GOTM(int type)
        {
            switch (type)
            {
                case 1:
                    set_Mellor_Yamada();
                    break;
                case 2:
                    set_kepsilon();
                    break;
                case 3:
                    set_komega();
                    break;
                case 4:
                    set_generic();
                    break;
            }
        }

        //CLONE
        public virtual object Clone()
        {
            // Built with type 0 so that no preset runs before the copy. Every field is then
            // assigned explicitly, so a field added to the class must also be added here.
            // Otherwise clones carry its initializer value instead of the source's.
            GOTM Clone = new GOTM(0);
            Clone.turb_method = turb_method;
            Clone.tke_method = tke_method;
            Clone.len_scale_method = len_scale_method;
            Clone.stab_method = stab_method;
            Clone.upper_for_k_equation = upper_for_k_equation;
            Clone.lower_for_k_equation = lower_for_k_equation;
            Clone.upper_for_length_scale_equation = upper_for_length_scale_equation;
            Clone.lower_for_length_scale_equation = lower_for_length_scale_equation;
            Clone.upper_boundary_layer = upper_boundary_layer;
            Clone.lower_boundary_layer = lower_boundary_layer;
            Clone.cm0_fix = cm0_fix;
            Clone.Prandtl0_fix = Prandtl0_fix;
            Clone.cw = cw;
            Clone.compute_kappa = compute_kappa;
            Clone.kappa = kappa;
            Clone.compute_c3 = compute_c3;
            Clone.Ri_st = Ri_st;
            Clone.length_lim = length_lim;
            Clone.galp = galp;
            Clone.const_num = const_num;
            Clone.const_nuh = const_nuh;
            Clone.k_min = k_min;
            Clone.eps_min = eps_min;
            Clone.kb_min = kb_min;
            Clone.epsb_min = epsb_min;
            Clone.minimum_surface_roughness = minimum_surface_roughness;
            Clone.compute_param = compute_param;
            Clone.gen_m = gen_m;
            Clone.gen_n = gen_n;
            Clone.gen_p = gen_p;
            Clone.cpsi1 = cpsi1;
            Clone.cpsi2 = cpsi2;
            Clone.cpsi3minus = cpsi3minus;
            Clone.cpsi3plus = cpsi3plus;
            Clone.sig_kpsi = sig_kpsi;
            Clone.sig_psi = sig_psi;
            Clone.gen_d = gen_d;
            Clone.gen_alpha = gen_alpha;
            Clone.gen_l = gen_l;
            Clone.dissipation_equation_ce1 = dissipation_equation_ce1;
            Clone.dissipation_equation_ce2 = dissipation_equation_ce2;
            Clone.stable_stratification_ce3minus = stable_stratification_ce3minus;
            Clone.unstable_stratification_ce3plus = unstable_stratification_ce3plus;
            Clone.Schmidt_number_for_tke_diffusivity = Schmidt_number_for_tke_diffusivity;
            Clone.Schmidt_number_for_dissipation_diffusivity = Schmidt_number_for_dissipation_diffusivity;
            Clone.wave_breaking_parameterisation = wave_breaking_parameterisation;
            Clone.e1 = e1;
            Clone.e2 = e2;
            Clone.e3 = e3;
            Clone.sq = sq;
            Clone.sl = sl;
            Clone.length = length;
            Clone.new_constr = new_constr;
            Clone.scnd_method = scnd_method;
            Clone.kb_method = kb_method;
            Clone.epsb_method = epsb_method;
            Clone.scnd_coeff = scnd_coeff;
            // Copying the arrays keeps the clone's cc and ct apart from the original, so edits on
            // one never reach the other. A null array stays null.
            Clone.cc = cc != null ? (float[])cc.Clone() : null;
            Clone.ct = ct != null ? (float[])ct.Clone() : null;
            Clone.iw_model = iw_model;
            Clone.alpha = alpha;
            Clone.klimiw = klimiw;
            Clone.rich_cr = rich_cr;
            Clone.numshear = numshear;
            Clone.numiw = numiw;
            Clone.nuhiw = nuhiw;
            return Clone;
        }

        #region Methods
        /// <summary>
        /// Writes cc[0], cc[2], cc[3], cc[5] and ct[0], ct[1], ct[2], ct[4], ct[5] in place. cc[1],
        /// cc[4] and ct[3] keep their initializer values of 0.8, 0 and 0. The indexed writes need
        /// cc and ct to be non-null, which the field initializers ensure before the constructor
        /// body runs.
        /// </summary>
        void set_Mellor_Yamada()
        {
            turb_method = 3;
            tke_method = 3;
            len_scale_method = 9;
            cm0_fix = 0.5544;
            compute_c3 = true;
            Ri_st = 0.18F;
            length_lim = true;
            galp = 0.26F;
            gen_m = 1.5F;
            gen_n = -1.0F;
            cpsi1 = 1.44F;
            cpsi2 = 1.92F;
            // cpsi3minus has no initializer, so it is 0 under every preset except k-omega.
            cpsi3plus = 0.0F;
            sig_kpsi = 1.0F;
            sig_psi = 1.3F;
            gen_d = -1.087F;
            gen_alpha = -4.97F;
            gen_l = 0.09F;
            stable_stratification_ce3minus = 0.0F;
            new_constr = true;
            scnd_method = 1;
            scnd_coeff = 3;
            cc[0] = 5.0f;
            cc[2] = 1.968f;
            cc[3] = 1.136f;
            cc[5] = 0.4f;
            ct[0] = 5.95f;
            ct[1] = 0.6f;
            ct[2] = 1.0f;
            ct[4] = 0.3333f;
            ct[5] = 0.72f;

            // Only this preset and k-epsilon reset the internal-wave group. The other two leave it
            // at the initializers, where alpha is 0.
            InitWaveMixing();
        }

        /// <summary>
        /// The ct writes here repeat the initializer values exactly. Of the cc writes, only cc[0]
        /// and cc[2] change anything, from 3.6 and 1.2 to 5.0 and 1.96.
        /// </summary>
        void set_kepsilon()
        {
            turb_method = 3;
            tke_method = 2;
            len_scale_method = 8;
            cm0_fix = 0.547;
            compute_c3 = true;
            Ri_st = 0.25F;
            length_lim = true;
            galp = 0.27F;
            eps_min = 1.0e-12;
            gen_m = 1.5F;
            gen_n = -1.0F;
            cpsi1 = 1.44F;
            cpsi2 = 1.92F;
            cpsi3plus = 0.0F;
            sig_kpsi = 1.0F;
            sig_psi = 1.3F;
            gen_d = -1.087F;
            gen_alpha = -4.97F;
            gen_l = 0.09F;
            stable_stratification_ce3minus = (float)(-0.629);
            new_constr = false;
            scnd_method = 1;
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

            InitWaveMixing();
        }

        /// <summary>
        /// The only preset that sets kappa (0.409), gen_p (-1) and cpsi3minus (-0.642). Its cc and
        /// ct writes are identical to the Mellor-Yamada preset. It does not call InitWaveMixing, so
        /// alpha remains 0.
        /// </summary>
        void set_komega()
        {
            turb_method = 3;
            tke_method = 2;
            len_scale_method = 10;
            cm0_fix = 0.5477;
            kappa = 0.409F;
            compute_c3 = false;
            Ri_st = 0.265F;
            length_lim = true;
            galp = 0.27F;
            gen_m = 0.5F;
            gen_n = -1.0F;
            gen_p = -1.0F;
            cpsi1 = 0.55555F;
            cpsi2 = 0.83333F;
            cpsi3minus = (float)(-0.642);
            cpsi3plus = 1.0F;
            sig_kpsi = 2.0F;
            sig_psi = 2.0F;
            gen_d = -1.2F;
            gen_alpha = (float)(-2.53);
            gen_l = 0.25F;
            stable_stratification_ce3minus = 0.0F;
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
        /// The only preset that turns length_lim off. Its cc and ct writes match the k-epsilon
        /// preset. Like k-omega, it leaves the internal-wave fields at their initializers.
        /// </summary>
        void set_generic()
        {
            turb_method = 3;
            tke_method = 2;
            len_scale_method = 10;
            cm0_fix = 0.547;
            compute_c3 = true;
            Ri_st = 0.25F;
            length_lim = false;
            galp = 0.53F;
            gen_m = 1.0F;
            gen_n = (float)(-0.67);
            gen_p = 2.0F;
            cpsi1 = 1.0F;
            cpsi2 = 1.22F;
            cpsi3plus = 1.0F;
            sig_kpsi = 0.8F;
            sig_psi = 1.07F;
            gen_d = -1.2F;
            gen_alpha = -2.0F;
            gen_l = 0.2F;
            stable_stratification_ce3minus = (float)(-0.629);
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
        /// Apart from alpha, every value here equals its field initializer. On a fresh instance
        /// this call only moves alpha from 0 to 1.
        /// </summary>
        void InitWaveMixing()
        {
            iw_model = 0;
            alpha = 1.0F;
            klimiw = 1.0E-6;
            rich_cr = 0.7F;
            numshear = 0.005;
            numiw = 1.0E-4;
            nuhiw = 1.0E-5;
        }
        #endregion
    }
}
