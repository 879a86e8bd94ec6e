/*
 * Builds the commented header text that comes before each of cards C4 through C11 in a card-based
 * input file, with one static method per card. Each method fills a new StringWriter in the same
 * order: the shared separator strSeparator, a card title, lines starting with a star that describe
 * each parameter, and last a line naming the card and its columns. The result is returned through
 * the out parameter header. The wording and the column lists depend on the model. Most cards
 * switch on model.IsEFDC_GVC, C8 also reads model.HydroModule.IS2TIM, and C10 also reads
 * model.Grid.IGRIDV. No method writes to any shared field.
 */
namespace EVRALIX.EFDC
{
    public partial class MasterCards
    {
        /// <summary>
        /// Writes the C4 header. In the GVC branch eight fields, ISLTMT through ISAVEC, are
        /// described and the label line has eight columns. The other branch describes only ISLTMT,
        /// ISSSMMT and RESSTEP and has three columns, so the width of the card depends on
        /// IsEFDC_GVC. The meaning of each ISSSMMT value also moves. In GVC, 0 writes after each
        /// averaging period and 1 after the last. Otherwise, 0 turns the calculation off, 1 writes
        /// after each period and 2 after the last.
        /// </summary>
        public static void CardHeader_C4(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            // Each call makes a new StringWriter, so no header text carries over between calls.
            // Every WriteLine adds the platform newline, so the returned text ends with a line
            // break after the label line.
            var writer = new System.IO.StringWriter();
            // The separator comes first in every header, so every card block begins the same way
            // before its title line.
            writer.WriteLine(strSeparator);
            writer.WriteLine("C4 LONGTERM MASS TRANSPORT INTEGRATION ONLY SWITCHES");

            // When IsEFDC_GVC is true the GVC descriptions and column list are written; when it is
            // false the other layout is written.
            if (model.IsEFDC_GVC)
            {
                writer.WriteLine("*");
                writer.WriteLine("*  ISLTMT:  1 FOR LONG-TERM MASS TRANSPORT ONLY (FOR RESEARCH PURPOSES)");
                writer.WriteLine("*  ISSSMMT: 0 WRITES MEAN MASS TRANSPORT TO RESTRAN.OUT AFTER EACH");
                writer.WriteLine("*             AVERAGING PERIOD  (FOR WASP/ICM/RCA LINKAGE)");
                writer.WriteLine("*           1 WRITES MEAN MASS TRANSPORT TO RESTRAN.OUT AFTER LAST");
                writer.WriteLine("*             AVERAGING PERIOD  (FOR RESEARCH PURPOSES)");
                writer.WriteLine("*  ISLTMTS: 0 ASSUMES LONG-TERM TRANSPORT SOLUTION IS TRANSIENT");
                writer.WriteLine("*             (FOR RESEARCH PURPOSES)");
                writer.WriteLine("*           1 ASSUMES LONG-TERM TRANSPORT SOLUTION IS ITERATED TOWARD");
                writer.WriteLine("*             STEADY STATE (FOR RESEARCH PURPOSES)");
                writer.WriteLine("*  ISIA:      NOT USED)");
                writer.WriteLine("*             ");
                writer.WriteLine("*  RPIA:      NOT USED");
                writer.WriteLine("*  RSQMIA:    NOT USED");
                writer.WriteLine("*  ITRMIA:    NOT USED");
                writer.WriteLine("*  ISAVEC:  1 USE ALTIVEC ENABLED SUBROUTINES (MAC G4 ONLY) ");
                writer.WriteLine("*");
                // The label line always comes last, and its column names line up with the card
                // values. This branch has eight columns.
                writer.WriteLine("C4   ISLTMT ISSSMMT ISLTMTS    ISIA    RPIA  RSQMIA  ITRMIA  ISAVEC");
            }
            else
            {
                writer.WriteLine("*");
                writer.WriteLine("*  ISLTMT:   NOT USED");
                writer.WriteLine("*  ISSSMMT: 0 DISABLES MEAN MASS TRANSPORT FIELD CALCULATIONS & RESTRAN.OUT");
                writer.WriteLine("*           1 WRITES MEAN MASS TRANSPORT TO RESTRAN.OUT AFTER EACH");
                writer.WriteLine("*             AVERAGING PERIOD  (FOR WASP/ICM/RCA LINKAGE)");
                writer.WriteLine("*           2 WRITES MEAN MASS TRANSPORT TO RESTRAN.OUT AFTER LAST");
                writer.WriteLine("*             AVERAGING PERIOD  (FOR RESEARCH PURPOSES)");
                // RESSTEP is a length of time in seconds. For example, 86400 averages the mean
                // mass transport over one day.
                writer.WriteLine("*  RESSTEP:   NUMBER OF SECONDS TO AVERAGE FOR MEAN MASS TRANSPORT VARIABLES, e.g. WASP/ICM Linkage");
                writer.WriteLine("*");
                // This layout has only three columns: RESSTEP takes the place of the GVC fields
                // that follow ISSSMMT.
                writer.WriteLine("C4   ISLTMT ISSSMMT RESSTEP");
            }
            // ToString returns all the text written so far. The writer is not used again after
            // this.
            header = writer.ToString();
        }
        /// <summary>
        /// Writes the C5 header. Several switches change with IsEFDC_GVC: ISHDMF options 3 and 4
        /// are listed only outside GVC, and the ISDRY option lists differ. The sixth column is ISQQ
        /// in GVC and ICALTB otherwise, and IINTPG has different meanings. Outside GVC, ISFILT is
        /// added as an extra column. Example: with IsEFDC_GVC false the label line has 13 names
        /// ending in ISFILT; with it true it has 12, ending in IINTPG.
        /// </summary>
        public static void CardHeader_C5(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            var writer = new System.IO.StringWriter();
            writer.WriteLine(strSeparator);
            writer.WriteLine("C5 MOMENTUM ADVEC AND HORIZ DIFF SWITCHES AND MISC SWITCHES");
            writer.WriteLine("*");
            writer.WriteLine("*  ISCDMA:  1 FOR CENTRAL DIFFERENCE MOMENTUM ADVECTION (USED FOR 3TL ONLY)");
            writer.WriteLine("*           0 FOR UPWIND DIFFERENCE MOMENTUM ADVECTION  (USED FOR 3TL ONLY)");
            writer.WriteLine("*           2 FOR EXPERIMENTAL UPWIND DIFF MOM ADV (FOR RESEARCH PURPOSES)");
            writer.WriteLine("*  ISHDMF:  1 TO ACTIVE HORIZONTAL MOMENTUM DIFFUSION");
            writer.WriteLine("*           2 TO ACTIVE HORIZONTAL MOMENTUM DIFFUSION WITH WATER COLUMN DIFFUSION");

            // The two wall-drag options are listed only in the non-GVC layout, after the two
            // ISHDMF options that both layouts share.
            if (!model.IsEFDC_GVC)
            {
                writer.WriteLine("*           3 TO ACTIVE HORIZONTAL MOMENTUM DIFFUSION WITH WALL DRAG");
                writer.WriteLine("*           4 TO ACTIVE HORIZONTAL MOMENTUM DIFFUSION WITH WALL DRAG AND WATER COLUMN DIFFUSION");
            }

            writer.WriteLine("*  ISDISP:  1 CALCULATE MEAN HORIZONTAL SHEAR DISPERSION TENSOR OVER LAST MEAN MASS TRANSPORT AVERAGING PERIOD");
            writer.WriteLine("*  ISWASP:  4 OR 5 TO WRITE FILES FOR WASP4 OR WASP5 MODEL LINKAGE, 17-WASP8HYDRO, 99 - CE-QUAL-ICM");
            writer.WriteLine("*  ISDRY:   0 NO WETTING & DRYING OF CELLS ALLOWED");

            // ISQQ is described only in this branch, which matches the sixth column of the GVC
            // label line. The other branch describes ICALTB in that place instead.
            if (model.IsEFDC_GVC)
            {
                writer.WriteLine("*           1 CONSTANT WETTING DEPTH SPECIFIED BY HWET ON CARD 11");
                writer.WriteLine("*             WITH NONLINEAR ITERATIONS SPECIFIED BY ITERHPM ON CARD C3");
                writer.WriteLine("*           2 VARIABLE WETTING DEPTH CALCULATED INTERNALLY IN CODE");
                writer.WriteLine("*             WITH NONLINEAR ITERATIONS SPECIFIED BY ITERHPM ON CARD C3");
                writer.WriteLine("*          11 SAME AS 1, WITHOUT NONLINEAR ITERATION");
                writer.WriteLine("*         -11 SAME AS 11 BUT WITH CELL MASKING");
                writer.WriteLine("*          99 VARIABLE WETTING & DRYING USING CELL FACES");
                writer.WriteLine("*         -99 SAME AS 11 BUT WITH CELL MASKING");
                writer.WriteLine("*  ISQQ:    1 TO USE STANDARD TURBULENT INTENSITY ADVECTION SCHEME");
            }
            else
            {
                // Outside GVC only ISDRY values 0, 11 and 99 are described, and both 11 and 99
                // refer to HDRY on card C11.
                writer.WriteLine("*          11 CONSTANT DRYING DEPTH SPECIFIED BY HDRY ON CARD 11");
                writer.WriteLine("*             WITH NONLINEAR ITERATIONS");
                writer.WriteLine("*          99 VARIABLE WETTING & DRYING DEPTHS USING CELL FACE MASKING");
                writer.WriteLine("*             AND NONLINEAR ITERATIONS, USING HDRY AS THE NOMINAL DRY DEPTH");
                writer.WriteLine("*  ICALTB:    BOTTOM DRAG COEFFICIENT COMPUTATION APPROACH");
                writer.WriteLine("*           0 EFDC+ 10.0 AND LATER");
                writer.WriteLine("*           1 EFDC+  8.X CALTBXY APPROACH");
                writer.WriteLine("*           2 LEGACY EFDC+ VERSION CALTBXY APPROACH");
            }

            writer.WriteLine("*  ISRLID:  1 TO RUN IN RIGID LID MODE (NO FREE SURFACE)");
            writer.WriteLine("*  ISVEG:   1 TO IMPLEMENT VEGETATION RESISTANCE WITH IMPLICIT MOMENTUM ADJUSTMENT");
            writer.WriteLine("*           2 TO IMPLEMENT VEGETATION RESISTANCE WITH EXPLICIT MOMENTUM SINK TERMS");
            writer.WriteLine("*  ISVEGL:  1 TO INCLUDE LAMINAR FLOW OPTION IN VEGETATION RESISTANCE");
            writer.WriteLine("*  ISITB:   1 FOR IMPLICIT BOTTOM & VEGETATION RESISTANCE IN EXTERNAL MODE");
            writer.WriteLine("*");
            writer.WriteLine("*  IHMDSUB: 1 TO USE A SUBSET OF CELLS FOR HMD CALCULATIONS, MAPHMD.INP");

            // IINTPG is the twelfth column in both layouts, but its described values differ. The
            // non-GVC branch also describes ISFILT, which appears only in its own label line.
            if (model.IsEFDC_GVC)
            {
                writer.WriteLine("*  IINTPG:  0 ORIGINAL INTERNAL PRESSURE GRADIENT FORMULATION");
                writer.WriteLine("*           1 JACOBIAN FORMULATION");
                writer.WriteLine("*           2 FINITE VOLUME FORMULATION");
            }
            else
            {
                writer.WriteLine("*  IINTPG:  0 Disable External Density Gradient for 2-Cell Channels");
                writer.WriteLine("*  ISFILT:  0 DO NOT USE TIME ADVANCE FILTER");
                writer.WriteLine("*           1 USE TIME ADVANCE FILTER FOR HORIZONTAL MOMENTUM DIFFUSION");
            }

            writer.WriteLine("*");

            // The label line must match the branch taken above: twelve columns here and thirteen
            // in the else branch.
            if (model.IsEFDC_GVC)
            {
                writer.WriteLine("C5   ISCDMA  ISHDMF  ISDISP  ISWASP   ISDRY    ISQQ  ISRLID   ISVEG  ISVEGL   ISITB  IHMDSUB IINTPG");
            }           
            else
            {
                writer.WriteLine("C5   ISCDMA  ISHDMF  ISDISP  ISWASP   ISDRY  ICALTB  ISRLID   ISVEG  ISVEGL   ISITB  IHMDSUB IINTPG  ISFILT");
            }

            header = writer.ToString();
        }
        /// <summary>
        /// Writes the C6 header, which is the same for every model. Its second line gives the index
        /// of each constituent, from turbulent intensity at 0 to CWQ at 8. The transport switches
        /// are then described, and the label line has ten columns.
        /// </summary>
        public static void CardHeader_C6(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            var writer = new System.IO.StringWriter();
            writer.WriteLine(strSeparator);
            writer.WriteLine("C6 DISSOLVED AND SUSPENDED CONSTITUENT TRANSPORT SWITCHES");
            writer.WriteLine("*  TURB INTENSITY=0,SAL=1,TEM=2,DYE=3,SFL=4,TOX=5,SED=6,SND=7,CWQ=8");
            writer.WriteLine("*");
            writer.WriteLine("*  ISTRAN:  1 OR GREATER TO ACTIVATE TRANSPORT");
            writer.WriteLine("*  ISTOPT:    NONZERO FOR TRANSPORT OPTIONS, SEE USERS MANUAL");
            writer.WriteLine("*  ISQUICK: 0 USING UPWIND SCHEME FOR CONSTITUENT ADVECTION");
            writer.WriteLine("*           1 USING ULTIMATE-QUICKEST SCHEME FOR CONSTITUENT ADVECTION");
            writer.WriteLine("*  ISADAC:  1 TO ACTIVATE ANTI-NUMERICAL DIFFUSION CORRECTION TO");
            writer.WriteLine("*             STANDARD DONOR CELL SCHEME");
            writer.WriteLine("*  ISFCT:   1 TO ADD FLUX LIMITING TO ANTI-NUMERICAL DIFFUSION CORRECTION");
            writer.WriteLine("*  ISPLIT:  Not used");
            writer.WriteLine("*  ISADAH:  Not used");
            writer.WriteLine("*  ISADAV:  Not used");
            writer.WriteLine("*  ISCI:    1 TO READ CONCENTRATION FROM FILE restart.inp");
            writer.WriteLine("*  ISCO:    1 TO WRITE CONCENTRATION TO FILE restart.out");

            writer.WriteLine("*");
            // ISPLIT, ISADAH and ISADAV stay in the label line even though they are described as
            // not used. Keeping them holds ISCI and ISCO at columns nine and ten.
            writer.WriteLine("C6   ISTRAN  ISTOPT ISQUICK  ISADAC   ISFCT  ISPLIT  ISADAH  ISADAV    ISCI    ISCO");
            header = writer.ToString();
        }

        /// <summary>
        /// Writes the C7 header of integer time parameters. Both layouts share the first ten
        /// columns, NTC through NFLTMT. The GVC layout ends with the NDRYSTP column, 11 in all,
        /// while the other layout adds NRAMPUP and NUPSTEP after it, 13 in all.
        /// </summary>
        public static void CardHeader_C7(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            var writer = new System.IO.StringWriter();
            writer.WriteLine(strSeparator);
            writer.WriteLine("C7 TIME-RELATED INTEGER PARAMETERS");
            writer.WriteLine("*");
            writer.WriteLine("*  NTC:     NUMBER OF REFERENCE TIME PERIODS IN RUN");
            writer.WriteLine("*  NTSPTC:  NUMBER OF TIME STEPS PER REFERENCE TIME PERIOD");
            writer.WriteLine("*  NLTC:    NUMBER OF LINEARIZED REFERENCE TIME PERIODS");
            writer.WriteLine("*  NLTC:    NUMBER OF TRANSITION REF TIME PERIODS TO FULLY NONLINEAR");
            writer.WriteLine("*  NTCPP:   NUMBER OF REFERENCE TIME PERIODS BETWEEN FULL PRINTED OUTPUT");
            writer.WriteLine("*           TO FILE EFDC.OUT");
            writer.WriteLine("*  NTSTBC:  NUMBER OF TIME STEPS BETWEEN USING A TWO TIME LEVEL TRAPEZOIDAL");
            writer.WriteLine("*           CORRECTION TIME STEP, ** MASS BALANCE PRINT INTERVAL **");
            writer.WriteLine(" * NTCNB:   NUMBER OF REFERENCE TIME PERIODS WITH NO BUOYANCY FORCING(NOT USED)");
            writer.WriteLine("*  NTCVB:   NUMBER OF REF TIME PERIODS WITH VARIABLE BUOYANCY FORCING");

            // NDRYSTP is described differently in each layout. GVC allows a negative value
            // together with ISDRY=-99, while the other layout describes only positive values and
            // the QDWASTE tracking.
            if (model.IsEFDC_GVC)
            {
                // The GVC text links NTSMMT to both mass balance residuals and mean mass transport
                // averaging. The other branch links it only to mass balance.
                writer.WriteLine("*  NTSMMT:  NUMBER OF NUMBER OF TIME STEPS TO AVERAGE OVER TO OBTAIN");
                writer.WriteLine("*           MASS BALANCE RESIDUALS OR MEAN MASS TRANSPORT VARIABLES (e.g. WASP Linkage)");
                writer.WriteLine("*  NFLTMT:  USE 1 (FOR RESEARCH PURPOSES)");
                writer.WriteLine("*  NDRYSTP: NUMBER OF TIME STEPS BEFORE AN ISOLATED CELL WILL BE FORCED TO GO DRY");
                writer.WriteLine("*           -NDRYSTP FOR ISDRY=-99 TO ACTIVATE WASTING WATER IN DRY CELLS");
                writer.WriteLine("C7      NTC  NTSPTC    NLTC    NTTC   NTCPP  NTSTBC   NTCNB   NTCVB  NTSMMT  NFLTMT NDRYSTP");
            }
            else
            {
                writer.WriteLine("*  NTSMMT:  NUMBER OF NUMBER OF TIME STEPS TO AVERAGE TO COMPUTE MASS BALANCE");
                writer.WriteLine("*  NFLTMT:  NOT USED");
                writer.WriteLine("*  NDRYSTP: IF > 0 THEN NUMBER OF TIME STEPS BEFORE AN ISOLATED CELL WILL BE FORCED TO GO DRY");
                writer.WriteLine("*           EFDC+ WILL TRACK THE 'WASTED' WATER IN QDWASTE");
                writer.WriteLine("*  NRAMPUP: NUMBER OF INITIAL LOOPS TO HOLD TIMESTEP CONSTANT FOR DYNAMIC TIME-STEPPING");
                writer.WriteLine("*  NUPSTEP: MINIMUM NUMBER OF ITERATIONS FOR EACH TIME STEP WHEN GROWING DTDYN");
                writer.WriteLine("*");

                // The two dynamic time-stepping counts come after the eleventh column, so the
                // first eleven positions match the GVC label line.
                writer.WriteLine("C7      NTC  NTSPTC    NLTC    NTTC   NTCPP  NTSTBC   NTCNB   NTCVB  NTSMMT  NFLTMT NDRYSTPP NRAMPUP NUPSTEP");
            }

            header = writer.ToString();
        }

        /// <summary>
        /// Writes the C8 header of real-valued time parameters using one of three layouts. GVC is
        /// checked first, and model.HydroModule.IS2TIM is read only when IsEFDC_GVC is false. All
        /// three layouts share the eight columns TCON through ISCFLM. GVC then adds DTSSFAC and
        /// DTSSDHDT, for 10 columns. IS2TIM above zero adds those two plus DTMAX, for 11. Otherwise
        /// THRESHOLD, VARYINC and DTMAX are added, also 11.
        /// </summary>
        public static void CardHeader_C8(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            var writer = new System.IO.StringWriter();
            writer.WriteLine(strSeparator);
            writer.WriteLine("C8 TIME-RELATED REAL PARAMETERS");
            writer.WriteLine("*");
            writer.WriteLine("*  TCON:     CONVERSION MULTIPLIER TO CHANGE TBEGIN TO SECONDS");
            writer.WriteLine("*  TBEGIN:   TIME ORIGIN OF RUN");
            writer.WriteLine("*  TREF:     REFERENCE TIME PERIOD IN sec (i.e. 44714.16S OR 86400S)");
            // As a worked value of the formula described here, a latitude of 30 degrees gives
            // 2*7.29E-5*0.5 = 7.29E-5 per second.
            writer.WriteLine("*  CORIOLIS: CONSTANT CORIOLIS PARAMETER IN 1/sec =2*7.29E-5*SIN(LAT)");
            writer.WriteLine("*  ISCORV:   1 TO READ VARIABLE CORIOLIS COEFFICIENT FROM LXLY.INP FILE");
            writer.WriteLine("*  ISCCA:    WRITE DIAGNOSTICS FOR MAX CORIOLIS-CURV ACCEL TO FILEEFDC.LOG");
            writer.WriteLine("*  ISCFL:    1 WRITE DIAGNOSTICS OF MAX THEORETICAL TIME STEP TO CFL.OUT");
            writer.WriteLine("*            GT 1  TIME STEP ONLY AT INTERVAL ISCFL FOR ENTIRE RUN");
            writer.WriteLine("*  ISCFLM:   1  TO MAP LOCATIONS OF MAX TIME STEPS OVER ENTIRE RUN");

            if (model.IsEFDC_GVC)
            {
                writer.WriteLine("*  DTSSFAC:  DYNAMIC TIME STEPPING IF DTSSFAC > 0.0");
                writer.WriteLine("*  DTSSDHDT: DYNAMIC TIME STEPPING RATE OF DEPTH CHANGE FACTOR (USED WHEN > 0)");
                writer.WriteLine("*");
                writer.WriteLine("C8       TCON    TBEGIN      TREF    CORIOLIS  ISCORV   ISCCA   ISCFL  ISCFLM   DTSSFAC  DTSSDHDT");
            }
            else if (model.HydroModule.IS2TIM > 0)
            {
                // This branch is reached only for non-GVC models with IS2TIM above zero. An IS2TIM
                // of zero or below falls through to the threshold layout.
                writer.WriteLine("*  DTSSFAC:  DYNAMIC TIME STEPPING SAFETY FACTOR IF > 0.0 OR 0.0 FOR FIXED TIME STEPS");
                writer.WriteLine("*  DTSSDHDT: DYNAMIC TIME STEPPING RATE OF DEPTH CHANGE FACTOR (ONLY USED WHEN > 0)");
                writer.WriteLine("*  DTMAX:    MAXIMUM TIME STEP FOR DYNAMIC STEPPING (SECONDS)");
                writer.WriteLine("*");
                writer.WriteLine("C8       TCON    TBEGIN      TREF    CORIOLIS  ISCORV   ISCCA   ISCFL  ISCFLM   DTSSFAC  DTSSDHDT     DTMAX");
            }
            else
            {
                // Here the ninth and tenth columns become THRESHOLD and VARYINC in place of
                // DTSSFAC and DTSSDHDT. DTMAX keeps its eleventh position but is described as not
                // used.
                writer.WriteLine("* THRESHOLD: ADJUSTMENT THRESHOLD (1/S) IF IS2TIM = 0 (3TL), 0.0 FOR FIXED TIME STEPS");
                writer.WriteLine("*  VARYINC:  TIME STEP INCREMENT PER THRESHOLD (SECONDS)");
                writer.WriteLine("*  DTMAX:    NOT USED");
                writer.WriteLine("*");
                writer.WriteLine("C8       TCON    TBEGIN      TREF    CORIOLIS  ISCORV   ISCCA   ISCFL  ISCFLM THRESHOLD   VARYINC     DTMAX");
            }

            header = writer.ToString();
        }

        /// <summary>
        /// Writes the C9 header of horizontal grid and smoothing parameters. Unlike most methods
        /// here, it is not public. Outside GVC the card gains a blocked-face column, labelled
        /// NBLCKED, between ISMASK and CONNECT, giving 14 columns instead of 13 for GVC. In that
        /// layout ISCONNECT also lists values 2 and 3, for E-W connections and for both directions.
        /// </summary>
        static void CardHeader_C9(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            var writer = new System.IO.StringWriter();
            writer.WriteLine(strSeparator);
            writer.WriteLine("C9 SPACE-RELATED AND SMOOTHING  PARAMETERS");
            writer.WriteLine("*");
            writer.WriteLine("*  IC:        NUMBER OF CELLS IN I DIRECTION");
            writer.WriteLine("*  JC:        NUMBER OF CELLS IN J DIRECTION");
            writer.WriteLine("*  LC:        NUMBER OF ACTIVE CELLS IN HORIZONTAL + 2");
            writer.WriteLine("*  LVC:       NUMBER OF VARIABLE SIZE HORIZONTAL CELLS");
            writer.WriteLine("*  ISCO:      1 FOR CURVILINEAR-ORTHOGONAL GRID (LVC=LC-2)");
            writer.WriteLine("*  NDM:       NUMBER OF DOMAINS FOR HORIZONTAL DOMAIN DECOMPOSITION");
            writer.WriteLine("*             ( NDM=1, FOR MODEL EXECUTION ON A SINGLE PROCESSOR SYSTEM OR");
            writer.WriteLine("*               NDM=MM*NCPUS, WHERE MM IS AN INTEGER AND NCPUS IS THE NUMBER");
            writer.WriteLine("*               OF AVAILABLE CPU'S FOR MODEL EXECUTION ON A PARALLEL MULTIPLE PROCESSOR SYSTEM )");
            // As a worked case of the formula described here, LC = 402 and NDM = 4 give LDM =
            // (402-2)/4 = 100 water cells per domain.
            writer.WriteLine("*  LDM:       NUMBER OF WATER CELLS PER DOMAIN (LDM=(LC-2)/NDM, FOR MULTIPLE VECTOR PROCESSORS,");
            writer.WriteLine("*               LDM MUST BE AN INTEGER MULTIPLE OF THE VECTOR LENGTH OR");
            writer.WriteLine("*               STRIDE NVEC THUS CONSTRAINING LC-2 TO BE AN INTEGER MULTIPLE OF NVEC )");
            writer.WriteLine("*  ISMASK:    1 FOR MASKING WATER CELL TO LAND OR ADDING THIN BARRIERS");
            writer.WriteLine("*               USING INFORMATION IN FILE MASK.INP");

            // NBLOCKED is described only for non-GVC models, which matches the extra column in
            // that layout's label line.
            if (!model.IsEFDC_GVC)
            {
                writer.WriteLine("*  NBLOCKED:  0 TO DISABLE, > 0 TO SPECIFIY THE NUMBER OF CELLS WHOSE U AND/OR V FACES ARE");
                writer.WriteLine("*               PARTIALLY BLOCKED.  SILL HEIGHTS AND/OR DRAFT DEPTHS ARE SPECIFIED IN LAYERMASK.INP");
            }

            writer.WriteLine("*  ISCONNECT: 1 FOR USER DEFINED N-S CONNECTION OF CELLS USING INFO IN FILE MAPPGNS.INP");
            // GVC writes a blank star line where the other layout lists the two extra ISCONNECT
            // values. In both cases the NSHMAX description follows right after.
            if (model.IsEFDC_GVC)
            {
                writer.WriteLine("* ");
            }
            else
            {
                writer.WriteLine("*             2 FOR USER DEFINED E-W CONNECTION OF CELLS USING INFO IN FILE MAPPGEW.INP");
                writer.WriteLine("*             3 FOR BOTH E-W AND N-S CONNECTIONS");
            }
            writer.WriteLine("*  NSHMAX:    NUMBER OF DEPTH SMOOTHING PASSES");
            writer.WriteLine("*  NSBMAX:  NUMBER OF INITIAL SALINITY FIELD SMOOTHING PASSES");
            writer.WriteLine("*  WSMH:    DEPTH SMOOTHING WEIGHT");
            writer.WriteLine("*  WSMB:    SALINITY SMOOTHING WEIGHT");
            writer.WriteLine("*");
            writer.WriteLine("*");
            writer.WriteLine("*");

            // Because the test is negated, the 14-column non-GVC line comes first. The GVC line
            // leaves out NBLCKED and has 13 columns.
            if (!model.IsEFDC_GVC)
            {
                writer.WriteLine("C9       IC      JC      LC     LVC    ISCO     NDM     LDM  ISMASK NBLCKED CONNECT  NSHMAX  NSBMAX    WSMH    WSMB");
            }
            else
            {
                writer.WriteLine("C9       IC      JC      LC     LVC    ISCO     NDM     LDM  ISMASK CONNECT  NSHMAX  NSBMAX    WSMH    WSMB");
            }

            header = writer.ToString();
        }
       
        /// <summary>
        /// Writes the C9A header of vertical layer parameters; this method is also not public. Only
        /// the descriptions depend on IsEFDC_GVC: outside GVC the five fields after KC are
        /// described as not used.
        /// </summary>
        static void CardHeader_C9A(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            var writer = new System.IO.StringWriter();
            writer.WriteLine(strSeparator);
            writer.WriteLine("C9A  VERTICAL SPACE-RELATED PARAMETERS");
            // KC is described before the branch because both layouts use it.
            writer.WriteLine("*      KC:      NUMBER OF VERTICAL LAYERS");
            if (model.IsEFDC_GVC)
            {
                writer.WriteLine("*");
                writer.WriteLine("*    KSIG:      NUMBER OF VERTICAL LAYERS IN SIGMA REGION FOR IGRIDV = 1");
                writer.WriteLine("* ISETGVC:    0 READ BOTTOM LAYER ID FROM GVCLAYER.INP");
                writer.WriteLine("*             1 AUTOMATICALLY SET BOTTOM LAYER ID USING SELVREF, SELVREF");
                writer.WriteLine("*             AND BELV (IN DXDY.INP) AND WRITE RESULTS TO GVCLAYER.OUT");
                writer.WriteLine("* SELVREF:      REFERENCE SURFACE ELEVATION IN RESCALED HEIGHT REGION (METERS)");
                writer.WriteLine("* BELVREF:      REFERENCE (MINIMUM) BOTTOM ELEVATION IN RESCALED HEIGHT REGION");
                writer.WriteLine("* ISGVCCK:    0 NORMAL SETTING (OPTION 1 USED FOR DEBUGGING SIGMA/GVC COMPARE)");
                writer.WriteLine("*             1 USE MULTI-LAYER BOTTOM FRICTION FOR SINGLE LAYER SIGMA");
            }
            else
            {
                writer.WriteLine("*");
                writer.WriteLine("*    KSIG:      NOT USED");
                writer.WriteLine("* ISETGVC:      NOT USED");
                writer.WriteLine("*");
                writer.WriteLine("*");
                writer.WriteLine("* SELVREF:     NOT USED");
                writer.WriteLine("* BELVREF:     NOT USED");
                writer.WriteLine("* ISGVCCK:     NOT USED");
                writer.WriteLine("*");
            }
            writer.WriteLine("*");
            // This line is shared by both branches, so the card keeps six columns even when only
            // KC is described as used.
            writer.WriteLine("C9A  KC  KSIG  ISETGVC  SELVREF  BELVREF  ISGVCCK");
            header = writer.ToString();
        }
        /// <summary>
        /// Writes the C10 header for layer thickness rows labelled K and DZC. The DZC description
        /// is chosen in this order: GVC first, then model.Grid.IGRIDV equal to 1, 2 or 3. Any other
        /// IGRIDV gives two bare star lines and no DZC description. Example: a non-GVC model with
        /// IGRIDV 3 gets the text saying thicknesses are in meters, not dimensionless fractions
        /// that sum to 1.0.
        /// </summary>
        public static void CardHeader_C10(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            var writer = new System.IO.StringWriter();
            writer.WriteLine(strSeparator);
            writer.WriteLine("C10 LAYER THICKNESS IN VERTICAL");
            writer.WriteLine("*");
            writer.WriteLine("*    K:  LAYER NUMBER, K=1,KC");
            if (model.IsEFDC_GVC)
            {
                writer.WriteLine("*  DZC:  DIMENSIONLESS LAYER THICKNESS (THICKNESSES MUST SUM TO 1.0)");
                writer.WriteLine("*         FOR IGRIDV=1, THE TOP KSIG LAYERS ARE PRESENT IN BOTH THE");
                writer.WriteLine("*         SIGMA AND RESCALED HEIGHT REGIONS");
            }
            else if (model.Grid.IGRIDV == 1)
            {
                // IGRIDV is read only when IsEFDC_GVC is false, so a GVC model gets the first
                // description whatever its IGRIDV is.
                writer.WriteLine("*  DZC:  DIMENSIONLESS LAYER THICKNESS (THICKNESSES MUST SUM TO 1.0)");
                writer.WriteLine("*         FOR IGRIDV=1, THE LAYERS ABOVE THE BOTTOM ACTIVE SGZ LAYER ARE ");
                writer.WriteLine("*         PROPORTIONATELY RESCALED TO A TOTAL OF 1.0  SIGMA-ZED (SGZ)");
            }
            else if (model.Grid.IGRIDV == 2)
            {
                writer.WriteLine("*  DZC:  DIMENSIONLESS LAYER THICKNESS (THICKNESSES MUST SUM TO 1.0)");
                writer.WriteLine("*         FOR IGRIDV=2, THE LAYER THICKNESSES ARE SCALED BY EFDC+ TO GENERATE A");
                writer.WriteLine("*         NEARLY UNIFORM VERTICAL GRID STRUCTURE ACROSS CELLS.  SIGMA-ZED (SGZ)");
            }
            else if (model.Grid.IGRIDV == 3)
            {
                writer.WriteLine("*  DZC:  USER SPECIFIED LAYER THICKNESSES, SPECIFIED IN METERS");
                writer.WriteLine("*         FOR IGRIDV=3, THE DZC'S FOR EACH CELL ARE CALCULATED FROM THE SPCIFIED");
                writer.WriteLine("*          LAYER THICKNESSES AND THE CELLS DEPTHS.    SIGMA-ZED (SGZ)");
            }
            else
            {
                // Any IGRIDV other than 1, 2 or 3 ends up here, including 0 and negative values,
                // and DZC is left without a description.
                writer.WriteLine("*");
                writer.WriteLine("*");
            }
            writer.WriteLine("*");
            // The label line is the same in every branch. The description above gives K running
            // from 1 to KC, one thickness for each layer.
            writer.WriteLine("C10  K   DZC");
            header = writer.ToString();
        }
        /// <summary>
        /// Writes the C11 header of grid, roughness and depth parameters. The thirteen descriptions
        /// from DX to BELCVRT are shared by both layouts. Outside GVC, HDRYMOVE is also described
        /// and added as a fourteenth column. DX and DY are converted by multiplying: DX 100 with
        /// DXYCVT 0.3048 gives 30.48 meters.
        /// </summary>
        public static void CardHeader_C11(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            var writer = new System.IO.StringWriter();
            writer.WriteLine(strSeparator);
            writer.WriteLine("C11 GRID, ROUGHNESS AND DEPTH PARAMETERS");
            writer.WriteLine("*");
            writer.WriteLine("*  DX:       CARTESIAN CELL LENGTH IN X OR I DIRECTION");
            writer.WriteLine("*  DY:       CARTESIAN CELL LENGTH IN Y OR J DIRECTION");
            writer.WriteLine("*  DXYCVT:   MULTIPLY DX AND DY BY TO OBTAIN METERS");
            writer.WriteLine("*  IMDXDY:   GREATER THAN 0 TO READ MODDXDY.INP FILE");
            writer.WriteLine("*  ZBRADJ:   LOG BDRY LAYER CONST OR VARIABLE ROUGH HEIGHT ADJ IN METERS");
            writer.WriteLine("*  ZBRCVRT:  LOG BDRY LAYER VARIABLE ROUGHNESS HEIGHT CONVERT TO METERS");
            // HMIN, HADJ and HCVRT are described as acting on the input depth field in meters,
            // while BELADJ and BELCVRT act on the bottom bed elevation field.
            writer.WriteLine("*  HMIN:     MINIMUM DEPTH OF INPUTS DEPTHS IN METERS");
            writer.WriteLine("*  HADJ:     ADJUSTMENT TO DEPTH FIELD IN METERS");
            writer.WriteLine("*  HCVRT:    CONVERTS INPUT DEPTH FIELD TO METERS");
            writer.WriteLine("*  HDRY:     DEPTH AT WHICH CELL OR FLOW FACE BECOMES DRY");
            writer.WriteLine("*  HWET:     DEPTH AT WHICH WITHDRAWALS FROM CELL ARE TURNED OFF");
            writer.WriteLine("*  BELADJ:   ADJUSTMENT TO BOTTOM BED ELEVATION FIELD IN METERS");
            writer.WriteLine("*  BELCVRT:  CONVERTS INPUT BOTTOM BED ELEVATION FIELD TO METERS");
            if (model.IsEFDC_GVC)
            {
                writer.WriteLine("*");
                writer.WriteLine("C11      DX      DY   DXYCVT    IMD  ZBRADJ ZBRCVRT    HMIN    HADJ   HCVRT    HDRY    HWET  BELADJ BELCVRT");
            }
            else
            {
                // HDRYMOVE is described only here. Its text links it to ISDRY on card C5 and to
                // HDRY on this card, and it is turned off when either ISDRY or HDRYMOVE is 0.
                writer.WriteLine("*  HDRYMOVE: IF ISDRY > 0 AND HDRYMOVE > HDRY, THEN MINIMUM DEPTH IN METERS TO ALLOW");
                writer.WriteLine("*              QSER INFLOWS BEFORE TEMPORARILY MOVING INFLOW TO DEEPEST ADJACENT CELL");
                writer.WriteLine("*            IF ISDRY = 0 OR  HDRYMOVE = 0,    THEN DISABLE.");
                writer.WriteLine("*");
                writer.WriteLine("C11      DX      DY   DXYCVT    IMD  ZBRADJ ZBRCVRT    HMIN    HADJ   HCVRT    HDRY    HWET  BELADJ BELCVRT HDRYMOVE");
            }
            // The header ends with the label line and its newline. No value rows are written by
            // this method.
            header = writer.ToString();
        }
    }
}
