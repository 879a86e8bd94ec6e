/*
 * Builds the fixed explanatory header text for master input cards C11A through C16, one static
 * method per card. Each method fills a fresh StringWriter and hands the finished text back through
 * the out parameter header. The text runs in this order: the shared strSeparator line, the card
 * title, lines starting with '*' that describe each parameter, and last a line of column names led
 * by the card tag. The methods share no state and may be called in any order. Some headers vary
 * with the Model: IsEFDC_GVC switches option lists and column sets, ISWAVE decides whether C14A
 * and C14B produce any text, and HydroModule.IWDRAG picks between two C14D layouts.
 */
using OpenTK.Mathematics;
using System.IO;
using static EVRALIX.EFDC.Model;
using static EVRALIX.EFDC.Constants;

 namespace EVRALIX.EFDC;

public partial class MasterCards
{
    /// <summary>
    /// Returns the C11A header, which is the same text whatever model or fileFormat is passed.
    /// Every line is written with WriteLine, so the string ends with a line break and headers can
    /// be joined one after another without adding separators.
    /// </summary>
    public static void CardHeader_C11A(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
    {

        // A new StringWriter on each call keeps text from one header out of the next.
        StringWriter writer = new StringWriter();

        // The separator comes first in every unconditional header here, so each card block in the
        // output starts with the same divider line.
        writer.WriteLine(strSeparator);
        writer.WriteLine("C11A TWO-LAYER MOMENTUM FLUX AND CURVATURE ACCELERATION CORRECTION FACTORS");
        writer.WriteLine("*  (ONLY USED FOR 2 TIME LEVEL SOLUTION & ISDRY=0  PMC-Check to see if still true)");
        writer.WriteLine("*  ICK2COR: 0 NO CORRECTION");
        writer.WriteLine("*  ICK2COR: 1 CORRECTION USING CK2UUC,CK2VVC,CK2UVC FOR CURVATURE");
        writer.WriteLine("*  ICK2COR: 2 CORRECTION USING CK2FCX,CK2FCY FOR CURVATURE");
        writer.WriteLine("*  CK2UUM:  CORRECTION FOR UU MOMENTUM FLUX");
        writer.WriteLine("*  CK2VVM:  CORRECTION FOR UU MOMENTUM FLUX");
        writer.WriteLine("*  CK2UVM:  CORRECTION FOR UU MOMENTUM FLUX");
        writer.WriteLine("*  CK2UUC:  CORRECTION FOR UU CURVATURE ACCELERATION   (NOT ACTIVE)");
        writer.WriteLine("*  CK2VVC:  CORRECTION FOR VV CURVATURE ACCELERATION   (NOT ACTIVE)");
        writer.WriteLine("*  CK2UVC:  CORRECTION FOR UV CURVATURE ACCELERATION   (NOT ACTIVE)");
        writer.WriteLine("*  CK2FCX:  CORRECTION FOR X EQUATION CURVATURE ACCELERATION");
        writer.WriteLine("*  CK2FCY:  CORRECTION FOR Y EQUATION CURVATURE ACCELERATION");
        writer.WriteLine("*");
        // The column line holds the integer switch ICK2COR followed by eight correction factors,
        // nine names after the tag in all.
        writer.WriteLine("C11A ICK2COR CK2UUM  CK2VVM  CK2UVM  CK2UUC  CK2VVC  CK2UVC  CK2FCX  CK2FCY");

        // C# requires an out parameter to be assigned before the method returns; the assignment
        // comes after the last WriteLine so the full text is captured.
        header = writer.ToString();

    }

    /// <summary>
    /// Returns the C11B header for the corner-cell bed stress correction options, with fixed text.
    /// </summary>
    public static void CardHeader_C11B(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
    {

        StringWriter writer = new StringWriter();

        writer.WriteLine(strSeparator);
        writer.WriteLine("C11B CORNER CELL BOTTOM STRESS CORRECTION OPTIONS (2TL ONLY)");
        writer.WriteLine("*");
        writer.WriteLine("*    ISCORTBC: 1 TO CORRECT BED STRESS AVERAGING TO CELL CENTERS IN CORNERS");
        writer.WriteLine("*              2 TO USE SPATIALLY VARYING CORRECTION FOR CELLS IN CORNERC.INP");
        writer.WriteLine("*   ISCORTBCD: 1 WRITE DIAGNOSTICS EVERY NSPTC TIME STEPS (NOT USED)");
        // The stated valid range for FSCORTBC is 0.0 to 1.0, where 1.0 means no correction and 0.0
        // means the strongest correction.
        writer.WriteLine("*    FSCORTBC: CORRECTION FACTOR, 0.0 GE FSCORTBC LE 1.0");
        writer.WriteLine("*              1.0 = NO CORRECTION, 0.0 = MAXIMUM CORRECTION, 0.5 SUGGESTED");
        writer.WriteLine("*");
        // Three column names follow the tag: two integer switches, then the correction factor.
        writer.WriteLine("C11B ISCORTBC ISCORTBCD  FSCORTBC");

        header = writer.ToString();
    }
    /// <summary>
    /// Returns the C12 header for the diffusion and viscosity parameters, with fixed text.
    /// </summary>
    public static void CardHeader_C12(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
    {
        StringWriter writer = new StringWriter();

        writer.WriteLine(strSeparator);
        writer.WriteLine("C12 TURBULENT DIFFUSION PARAMETERS");
        writer.WriteLine("*");

        writer.WriteLine("*  AHO:      CONSTANT HORIZONTAL MOMENTUM AND MASS DIFFUSIVITY m*m/s");
        // According to this text, a negative AHD marks AHO and AHD as spatially varying, so a sign
        // check on AHD changes how both values are read.
        writer.WriteLine("*  AHD:      DIMESIONLESS HORIZONTAL MOMENTUM DIFFUSIVITY (ONLY FOR ISHDMF>0). AHO and AHD are spatially varying if AHD < 0");
        writer.WriteLine("*  AVO:      BACKGROUND, CONSTANT OR EDDY (KINEMATIC) VISCOSITY m*m/s");
        writer.WriteLine("*  ABO:      BACKGROUND, CONSTANT OR MOLECULAR DIFFUSIVITY m*m/s");
        writer.WriteLine("*  AVMX:     MAXIMUM KINEMATIC EDDY VISCOSITY m*m/s (EVNERIA)");
        writer.WriteLine("*  ABMX:     MAXIMUM EDDY DIFFUSIVITY m*m/s (EVNERIA)");
        writer.WriteLine("*  VISMUD:   CONSTANT FLUID MUD VISCOSITY m*m/s");
        // AVCON works as a mode switch: zero keeps vertical viscosity and diffusivity fixed at AVO
        // and ABO, and any other use is documented as 1.0.
        writer.WriteLine("*  AVCON:    EQUALS ZERO FOR CONSTANT VERTICAL VISCOSITY AND DIFFUSIVITY");
        writer.WriteLine("*              WHICH ARE SET EQUAL TO AVO AND ABO, OTHERWISE SET TO 1.0");
        writer.WriteLine("*  ZBRWALL:  SIDE WALL LOG LAW ROUGHNESS HEIGHT. USED WHEN HORIZONTAL");
        writer.WriteLine("*              MOMENTUM DIFFUSION IS ACTIVE AND AHO OR AHD ARE NONZERO");
        writer.WriteLine("*");

        // Nine column names follow the tag, from AHO through ZBRWALL.
        writer.WriteLine("C12       AHO       AHD       AVO       ABO      AVMX      ABMX    VISMUD     AVCON   ZBRWALL");


        header = writer.ToString();
    }

    /// <summary>
    /// Returns the C12A turbulence closure header. It checks model.IsEFDC_GVC twice, once to add an
    /// extra ISSTAB option and once to choose the closing lines. For example, with IsEFDC_GVC true
    /// the option 4 line is left out and the columns end ISVTURB VTURBEFF. With it false, option 4
    /// is listed and the columns end XYRATIO BC_EDGEFACTOR.
    /// </summary>
    public static void CardHeader_C12A(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
    {
        StringWriter writer = new StringWriter();

        writer.WriteLine(strSeparator);
        writer.WriteLine("C12A TURBULENCE CLOSURE OPTIONS");
        writer.WriteLine("*");
        writer.WriteLine("*      ISSTAB:   0 FOR GALPERIN et al. STABILITY FUNCTIONS IN CALAVBOLD");
        writer.WriteLine("*                1 FOR GALPERIN et al. STABILITY FUNCTIONS");
        writer.WriteLine("*                2 FOR KANTHA AND CLAYSON (1994) STABILITY FUNCTIONS");
        writer.WriteLine("*                3 FOR KANTHA (2003) STABILITY FUNCTIONS");
        writer.WriteLine("*                  (NOTE: OPTION SELECTED HERE OVERRIDES ISTOPT(0) ON C6)");
        // The option 4 line is added to the ISSTAB list only when IsEFDC_GVC is false, and it sits
        // before the ISSQL description.
        if (!model.IsEFDC_GVC)
        {
            writer.WriteLine("*                4 VINCON-LEITE, ET.AL. (2014) APPROACH");

        }
        writer.WriteLine("*      ISSQL:    0 SETS QQ AND QQL STABILITY FUNCTIONS PROPORTIONAL TO");
        writer.WriteLine("*                  MOMENTUM STABILITY FUNCTIONS (EXCEPT FOR ISSTAB=3)");

        writer.WriteLine("*                1 SETS QQ AND QQL STABILITY FUNCTIONS TO CONSTANTS");
        writer.WriteLine("*                    (FOR ISSTAB = 0,1,2) THIS OPTION NOT ACTIVE");
        writer.WriteLine("*      ISAVBMX:  SET TO 1 TO ACTIVATE MAX VISCOSITY AND DIFFUSIVITY OF AVMX AND ABMX");
        writer.WriteLine("*      ISFAVB:   SET TO 1 OR 2 TO AVG OR SQRT FILTER AVO AND AVB");
        writer.WriteLine("*      ISINWV:   SET TO 2 TO WRITE EE_ARRAYS.OUT");
        writer.WriteLine("*      ISLLIM:   0 FOR NO LENGTH SCALE AND RIQMAX LIMITATIONS");
        writer.WriteLine("*                1 LIMIT RIQMAX IN STABILITY FUNCTION ONLY");
        writer.WriteLine("*                2 DIRECTLY LIMIT LENGTH SCALE AND LIMIT RIQMAX IN STABILITY FUNCTION");
        writer.WriteLine("*      IFPROX:   0 FOR NO WALL PROXIMITY FUNCTION");
        writer.WriteLine("*                1 FOR PARABOLIC OVER DEPTH WALL PROXIMITY FUNCTION");
        writer.WriteLine("*                2 FOR OPEN CHANNEL WALL PROXIMITY FUNCTION");
        // This second test on the same flag sets the trailing parameter descriptions and the
        // column line. The first seven column names match in both branches, and each branch has
        // nine names.
        if (model.IsEFDC_GVC)
        {
            writer.WriteLine("*       ISVTURB: SET TO 1 TO INCLUDE VEGETATION GENERATED TURBULENCE PRODUCTION");
            writer.WriteLine("*      VTURBEFF: EFFICIENCY FACTOR FOR VEGETATION TURBULENCE PRODUCTION(0,1)");
            writer.WriteLine("*");
            writer.WriteLine("C12A ISSTAB   ISSQL ISAVBMX  ISFAVB  ISINWV  ISLLIM  IFPROX ISVTURB VTURBEFF");
        }
        else
        {
            //EFDC+ Only Card information
            writer.WriteLine("*      XYRATIO:  LARGE ASPECT RATIOS, IF XYRATIO>1.1 AND >DX:DY THEN ZERO XY TERMS FMDUY AND FMDVX (EFDC+)");
            // BC_EDGEFACTOR is documented as a fraction from 0 to 1.
            writer.WriteLine("* BC_EDGEFACTOR: BOUNDARY CELLS MOMENTUM CORRECTION FACTOR (0 TO 1)");
            writer.WriteLine("*");
            // XYRATIO and BC_EDGEFACTOR stand in the last two columns, where the other branch has
            // ISVTURB and VTURBEFF.
            writer.WriteLine("C12A ISSTAB   ISSQL ISAVBMX  ISFAVB  ISINWV  ISLLIM  IFPROX XYRATIO BC_EDGEFACTOR");
        }
        header = writer.ToString();
    }

    /// <summary>
    /// Returns the C12B header for the alternative turbulence closure selection, with fixed text.
    /// </summary>
    public static void CardHeader_C12B(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
    {
        StringWriter writer = new StringWriter();


        writer.WriteLine(strSeparator);
        writer.WriteLine("C12B GOTM TURBULENCE CLOSURE");
        writer.WriteLine("*");
        // The \t escape puts a literal tab into the text, so how this line lines up depends on the
        // tab width of whatever displays the file.
        writer.WriteLine("*      GOTM:   \tUSING GOTM TURBULENCE CLOSURES");
        writer.WriteLine("*                0 ORIGINAL EFDC+ TURBULENCE MODEL (MELLOR - YAMADA)");
        writer.WriteLine("*                1 MELLOR - YAMADA");
        writer.WriteLine("*                2 K - EPSILON");
        writer.WriteLine("*                3 K - OMEGA");
        writer.WriteLine("*                4 GENERIC");
        // IFRICTION, ICALNN and ICALSS are each two-way switches between 0 and 1, while CHARNOCK
        // offers three choices, 0 to 2.
        writer.WriteLine("*   IFRICTION:   BOTTOM ROUGHNESS HEIGHT AND BOTTOM FRICTION VELOCITY METHOD");
        writer.WriteLine("*                0 EFDC+ METHOD");
        writer.WriteLine("*                1 GOTM METHOD");
        writer.WriteLine("*   ICALNN:      BUOYANCY FREQUENCY SQUARED CALCULATION METHOD");
        writer.WriteLine("*                0 ORIGINAL GOTM METHOD");
        writer.WriteLine("*                1 HANS BURCHARD, 2002 (IMRPOVING THE STABILITY)");
        writer.WriteLine("*   ICALSS:      SHEAR FREQUENCY SQUARED CALCULATION METHOD");
        writer.WriteLine("*                0 ORIGINAL GOTM METHOD");
        writer.WriteLine("*                1 HANS BURCHARD, 2002 (IMRPOVING THE STABILITY)");
        writer.WriteLine("*   CHARNOCK:    CALCULATE SURFACE ROUGHNESS BASED ON CHARNOCK'S FORMULA");
        writer.WriteLine("*                0 CONSTANT SURFACE ROUGHNESS");
        writer.WriteLine("*                1 USING CHARNOCK'S FORMULA FROM GOTM");
        writer.WriteLine("*                2 USING CHARNOCK'S FORMULA FROM COARE 3.6");
        writer.WriteLine("*   CUSTOM:      0 DISABLE");
        writer.WriteLine("*                1 ENABLE");
        writer.WriteLine("*");
        // Six column names follow the tag.
        writer.WriteLine("C12B     GOTM IFRICTION ICALNN ICALSS CHARNOCK  CUSTOM");

        header = writer.ToString();
    }

    /// <summary>
    /// Returns the C13 header for turbulence closure constants and lower limits, with fixed text.
    /// </summary>
    public static void CardHeader_C13(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
    {
        StringWriter writer = new StringWriter();

        writer.WriteLine(strSeparator);
        writer.WriteLine("C13 TURBULENCE CLOSURE PARAMETERS");
        writer.WriteLine("*");
        writer.WriteLine("*  VKC:    VON KARMAN CONSTANT");
        writer.WriteLine("*  CTURB1: TURBULENT CONSTANT (UNIVERSAL)");
        writer.WriteLine("*  CTURB2: TURBULENT CONSTANT (UNIVERSAL)");
        writer.WriteLine("*  CTE1:   TURBULENT CONSTANT (UNIVERSAL)");
        writer.WriteLine("*  CTE2:   TURBULENT CONSTANT (UNIVERSAL)");
        writer.WriteLine("*  CTE3:   TURBULENT CONSTANT (UNIVERSAL)");
        writer.WriteLine("*  CTE4:   TURBULENCE CONSTANT E4 (SOMETIMES CALL E3) WALL FUNCTION IN Q*Q*L EQUATION");
        writer.WriteLine("*  CTE5:   TURBULENCE CONSTANT E5 - 2ND OPEN CHANNEL WALL FUNCTION IN Q*Q*L EQUATION");
        // RIQMAX caps the Richardson number under stable conditions, and the three MIN values
        // below it are floors for turbulence quantities.
        writer.WriteLine("*  RIQMAX: MAXIMUM TURBULENT INTENSITY RICHARDSON NUMBER FOR STABLE CONDITIONS");
        writer.WriteLine("*  QQMIN:  MINIMUM TURBULENT INTENSITY SQUARED");
        writer.WriteLine("*  QQLMIN: MINIMUM TURBULENT INTENSITY SQUARED * LENGTH-SCALE");
        writer.WriteLine("*  DMLMIN: MINIMUM DIMENSIONLESS LENGTH SCALE");
        writer.WriteLine("*");
        // Twelve column names follow the tag, from VKC through DMLMIN.
        writer.WriteLine("C13     VKC  CTURB1  CTURB2    CTE1    CTE2    CTE3    CTE4    CTE5  RIQMAX   QQMIN  QQLMIN  DMLMIN");

        header = writer.ToString();
    }

    /// <summary>
    /// Returns the C14 header for forcing, groundwater and subgrid channel switches. It branches on
    /// model.IsEFDC_GVC for both the ISGWIT and the ISWAVE option lists. For example, with the flag
    /// true the column line has ten names ending ISPNHYDS. With it false there are eleven, and
    /// ISPROPWASH is added last.
    /// </summary>
    public static void CardHeader_C14(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
    {
        StringWriter writer = new StringWriter();

        writer.WriteLine(strSeparator);
        writer.WriteLine("C14 TIDAL & ATMOSPHERIC FORCING, GROUND WATER AND SUBGRID CHANNEL PARAMETERS");
        writer.WriteLine("*");
        writer.WriteLine("*   MTIDE:     NUMBER OF PERIOD (TIDAL) FORCING CONSTITUENTS");
        writer.WriteLine("*   NWSER:     NUMBER OF WIND TIME SERIES (0 SETS WIND TO ZERO)");
        writer.WriteLine("*   NASER:     NUMBER OF ATMOSPHERIC CONDITION TIME SERIES (0 SETS ALL  ZERO)");
        // When IsEFDC_GVC is true, ISGWIT lists only options 1 and 2. Otherwise it lists 0 through
        // 3, where option 3 adds zoned constant seepage.
        if (model.IsEFDC_GVC)
        {
            writer.WriteLine("*  ISGWIT:     1 TO ACTIVATE SOIL MOISTURE BALANCE WITH DRYING AND WETTING");
            writer.WriteLine("*              2 TO ACTIVATE GROUNDWATER INTERACTION WITH BED AND WATER COL");
        }
        else
        {
            writer.WriteLine("*  ISGWIT:     0 DISABLE GROUND WATER");
            writer.WriteLine("*              1 TO ACTIVATE SOIL MOISTURE BALANCE WITH DRYING AND WETTING");
            writer.WriteLine("*              2 TO ACTIVATE GROUNDWATER INTERACTION WITH BED AND WATER COLUMN (GWMAP & GWSER)");
            writer.WriteLine("*              3 TO ZONED TEMPORALLY CONSTANT IN(+)/OUT(-) SEEPAGE RATE (M/S)  (GWSEEP & GWMAP)");
        }
        // The ISCHAN description is written in both cases and sits between the two flag checks.
        writer.WriteLine("*  ISCHAN:    >0 ACTIVATE SUBGRID CHANNEL MODEL AND READ MODCHAN.INP");
        if (model.IsEFDC_GVC)
        {
            writer.WriteLine("*  ISWAVE:     1 FOR WAVE CURRENT BOUNDARY LAYER  REQUIRES FILE WAVEBL.INP");
            writer.WriteLine("*              2 FOR WCBL AND WAVE INDUCED CURRENTS REQUIRES FILE WVnnn.INP");
            writer.WriteLine("* ITIDASM:     1 FOR TIDAL ELEVATION ASSIMILATION (NOT ACTIVE)");
            writer.WriteLine("*  ISPERC:     1 TO PERCOLATE OR ELIMINATE EXCESS WATER IN DRY CELLS");
            writer.WriteLine("* ISBODYF:     TO INCLUDE EXTERNAL MODE BODY FORCES FROM FBODY.INP");
            writer.WriteLine("*              1 FOR UNIFORM OVER DEPTH, 2 FOR SURFACE LAYER ONLY");
            writer.WriteLine("* ISPNHYDS:    1 FOR QUASI-NONHYDROSTATIC OPTION");
            writer.WriteLine("*");
            writer.WriteLine("C14   MTIDE   NWSER   NASER  ISGWIT  ISCHAN  ISWAVE ITIDASM  ISPERC ISBODYF ISPNHYDS");
        }
        else
        {
            // ISWAVE values 3 and 4 appear only in this branch, and C14A and C14B test the same
            // ISWAVE value to decide whether to write anything.
            writer.WriteLine("*  ISWAVE:     1 FOR BOUNDARY LAYER IMPACTS ONLY (WAVEBL.INP),");
            writer.WriteLine("*              2 FOR BOUNDARY LAYER & CURRENT IMPACTS (WVnnn.INP)");
            writer.WriteLine("*              3 FOR INTERNALLY COMPUTED WIND WAVE BOUNDARY LAYER IMPACTS (EVRALIX)");
            writer.WriteLine("*              4 FOR INTERNALLY COMPUTED WIND WAVE BOUNDARY LAYER AND CURRENT IMPACTS (EVRALIX)");
            writer.WriteLine("* ITIDASM:     1 FOR TIDAL ELEVATION ASSIMILATION (NOT ACTIVE)");
            writer.WriteLine("*  ISPERC:     1 TO PERCOLATE OR ELIMINATE EXCESS WATER IN DRY CELLS");
            writer.WriteLine("* ISBODYF:     TO INCLUDE EXTERNAL MODE BODY FORCES FROM FBODY.INP");
            writer.WriteLine("*              1 FOR UNIFORM OVER DEPTH, 2 FOR SURFACE LAYER ONLY");
            writer.WriteLine("* ISPNHYDS:    1 FOR QUASI-NONHYDROSTATIC OPTION");
            // ISPROPWASH 1 turns on propeller wash calculations, and 2 also feeds the propeller
            // efflux momentum into the flow field.
            writer.WriteLine("* ISPROPWASH:  1 TO ACTIVATE PROPELLER WASH CALCULATIONS.  REQUIRES PROPWASH_*.INP FILES.");
            writer.WriteLine("*              2 TO ACTIVATE PROPELLER WASH CALCULATIONS AND ADD PROPELLER EFFLUX MOMENTUM TO EFDC+ FLOW FIELD.");
            writer.WriteLine("*");
            // Eleven column names follow the tag; ISPROPWASH is the extra one compared with the
            // other branch.
            writer.WriteLine("C14   MTIDE   NWSER   NASER  ISGWIT  ISCHAN  ISWAVE ITIDASM  ISPERC ISBODYF ISPNHYDS ISPROPWASH");
        }

        header = writer.ToString();
    }

    /// <summary>
    /// Returns the C14A wave parameter header, or an empty string when the card does not apply.
    /// Text is written only when model.ISWAVE is at least 1 and IsEFDC_GVC is false. For example,
    /// ISWAVE 0 gives "", and ISWAVE 2 with IsEFDC_GVC false gives the full block. Callers
    /// therefore get an empty string, not null, when the card is skipped.
    /// </summary>
    public static void CardHeader_C14A(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
    {
        StringWriter writer = new StringWriter();

        // Even the separator sits inside this condition, so a skipped card leaves no trace in the
        // output.
        if(model.ISWAVE >= 1 && !model.IsEFDC_GVC)
        {
            writer.WriteLine(strSeparator);
            writer.WriteLine("C14A INTERNAL/EXTERNAL WAVE PARAMETERS (ISWAVE>0)");
            writer.WriteLine("*");
            writer.WriteLine("*  Ks_Rough:       The Nikuradse Sand Roughness.  Estimated by 2.5 times the d50.");
            // The WaveCell subset option is documented as applying only when ISWAVE is greater
            // than 2, which are the internally computed wave modes.
            writer.WriteLine("*  WaveCell:       Wave Computational Cells  (ISWAVE>2)");
            writer.WriteLine("*                  0 - Use ALL the Model Cells");
            writer.WriteLine("*                  1 - Use a Subset of Cells as Defined in WAVECELLS.INP");
            writer.WriteLine("*  IFWAVE:         Option for input Wave when ISWAVE = 1/2");

            // Among these header methods, this is the only check of fileFormat. EEMS85 gets a
            // fixed description for option 0, and every other format, including the default
            // EEMS10, takes the else branch.
            if (fileFormat == Constants.Enums.InputFormat.EEMS85)
            {
                writer.WriteLine("*                  0 - Use Wave input generated by EFDC_Explorer8.5");
            }
            else
            {
                // The version text from model.ProjEEVer.ToString() is joined directly onto the end
                // of this line.
                writer.WriteLine("*                  0 - Use Wave input generated by EFDC+ Explorer" + model.ProjEEVer.ToString());
            }

            writer.WriteLine("*                  1 - Use direct output file of SWAN");
            writer.WriteLine("*  SWNGRP:         Option for output from SWAN");
            writer.WriteLine("*                  1 - Use Swan output of GROUP Format");
            writer.WriteLine("*                  0 - Use Swan output of TABLE Format");
            // ISSTEAD 1 uses the first block of the wave file as a steady state. ISSTEAD 0 needs
            // at least two blocks for unsteady waves.
            writer.WriteLine("*  ISSTEAD  :       Option for Steady wave");
            writer.WriteLine("*                  1 -  Use the first block in wave file as steady wave regardless wavetime.inp");
            writer.WriteLine("*                  0 -  Unsteady wave is used and the wave file has at least 2 blocks");
            writer.WriteLine("*");
            // Five column names follow the tag.
            writer.WriteLine("C14A Ks_Rough  WaveCell    IFWAVE   SWANGRP   ISSTEAD");
        }

        header = writer.ToString();
    }

    /// <summary>
    /// Returns the C14B wind wave header, or an empty string. The condition is the one in C14A plus
    /// ISWAVE not equal to 3. For example, ISWAVE 3 gives a C14A block but an empty C14B, while
    /// ISWAVE 4 gives both blocks.
    /// </summary>
    public static void CardHeader_C14B(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
    {
        StringWriter writer = new StringWriter();

        // Excluding 3 leaves ISWAVE values 1, 2 and 4 (and any higher value) producing text, which
        // matches the 1/2/4 in the title.
        if (model.ISWAVE >= 1 && !model.IsEFDC_GVC && model.ISWAVE != 3)
        {
            writer.WriteLine(strSeparator);
            writer.WriteLine("C14B WIND WAVE PARAMETERS (ISWAVE=1/2/4)");
            writer.WriteLine("*");
            writer.WriteLine("*  ISWRSR    = 1 Activates inclusion of Rotational component of rad stress");
            writer.WriteLine("*  ISWRSI    = 1 Activates inclusion of Irrotational component of rad stress");
            writer.WriteLine("*  WVDISV    = Fraction of Wave Dissipation as source in vertical TKE closure");
            writer.WriteLine("*  WVLSH     = Weight for depth as the horiz SSG eddy viscosity length scale");
            writer.WriteLine("*  WVLSX     = Weight for SQRT(dxdy) as the horiz SSG eddy vis length scale");
            writer.WriteLine("*  ISWVSD    = 1 Include Wave Stokes Drift in mass transport");
            writer.WriteLine("*  WVLCAL    = 1 Calcucate wave length; 0: No calculation (ISWAVE=1 and Legacy ISWAVE=2)");
            // NTSWV is a count of time steps used to bring wave forcing in gradually, and it
            // applies only for ISWAVE 2 or 4.
            writer.WriteLine("*  NTSWV     = Number of time steps for gradual introduction of wave forcing (ISWAVE=2/4)");
            writer.WriteLine("*  ISWCBL    = 2 taking moving bed effect; 0 No effect (ISWAVE=2/4)");
            writer.WriteLine("*  ISDZBR    = Write diagnostics for variable of effective waves(ISWAVE=1)");
            writer.WriteLine("*");
            // Ten column names follow the tag, from ISWRSR through ISDZBR.
            writer.WriteLine("C14B ISWRSR  ISWRSI  WVDISV   WVLSH   WVLSX  ISWVSD  WVLCAL  NTSWV  ISWCBL  ISDZBR");
        }

        header = writer.ToString();
    }

    /// <summary>
    /// Returns the C14C header for forcing that varies in time and space, with fixed text.
    /// </summary>
    public static void CardHeader_C14C(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
    {
        StringWriter writer = new StringWriter();

        writer.WriteLine(strSeparator);
        writer.WriteLine("C14C TIME & SPACE VARYING FORCING");
        writer.WriteLine("*");
        // The three integer flag codes listed here, 0 for none, 1 for an ASCII file and 2 for a
        // binary file, apply to every parameter listed below.
        writer.WriteLine("*  INTEGER FLAGS:  0 NOT USE TIME & SPACE VARYING DATA FILE");
        writer.WriteLine("*                  1 READ FROM AN ASCII FILE *FLD.INP");
        writer.WriteLine("*                  2 READ FROM A BINARY FILE *FLD.FLD");
        writer.WriteLine("*");
        writer.WriteLine("*   IBATH:     BATHYMETRIC UPDATES (E.G., DREDGING/DUMPING, LAND RECLAMATION)");
        writer.WriteLine("*   IROUG:     BOTTOM ROUGHNESS (E.G., SEASONAL ROUGHNESS)");
        writer.WriteLine("*   IVEGE:     VEGETATION (E.G., SEASONAL VEGETATION)");
        writer.WriteLine("*   ISEEP:     GROUNDWATER/SEEPAGE");
        writer.WriteLine("*   IWIND:     WIND (CYCLONES)");
        writer.WriteLine("*   IPRES:     BAROMETRIC PRESSURE (CYCLONES)");
        writer.WriteLine("*   ISHEL:     WIND SHELTER");
        writer.WriteLine("*   ISHAD:     ATMOSPHERIC SHADING");
        writer.WriteLine("*   IRAIN:     RAINFALL");
        writer.WriteLine("*   IEVAP:     EVAPORATION");
        writer.WriteLine("*   ISNOW:     SNOW (SNOW DEPTH AND SNOWFALL)");
        writer.WriteLine("*    IICE:     ICE THICKNESS");
        writer.WriteLine("*   ZLJER:     SEDZLJ EROSION RATE (A, N)");
        writer.WriteLine("*");
        // The column line holds thirteen names. Its order differs from the descriptions above:
        // IRAIN and IEVAP come before ISHEL and ISHAD here, so read positions from this line.
        writer.WriteLine("C14C  IBATH   IROUG   IVEGE   ISEEP   IWIND   IPRES   IRAIN   IEVAP   ISHEL   ISHAD   ISNOW    IICE   ZLJER");


        header = writer.ToString();
    }

    /// <summary>
    /// Returns the C14D cyclone forcing header. model.HydroModule.IWDRAG chooses the second half of
    /// the parameter list. Both branches end with eight column names, and the first four, ICYCLONE
    /// through THETAM, are the same.
    /// </summary>
    public static void CardHeader_C14D(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
    {
        StringWriter writer = new StringWriter();

        writer.WriteLine(strSeparator);
        writer.WriteLine("C14D PARAMETRIC CYCLONE TIME & SPACE VARYING FORCING");
        writer.WriteLine("*");
        writer.WriteLine("* ICYCLONE:  INTEGER FLAGS");
        writer.WriteLine("*        0:  DO NOT SIMULATE CYCLONES");
        writer.WriteLine("*        1:  Holland (1980) PARAMETRIC MODEL");
        writer.WriteLine("*        2:  Hubbert et al. (1991) PARAMETRIC MODEL");
        writer.WriteLine("*        3:  McConochie et al. (2004) PARAMETRIC MODEL");
        writer.WriteLine("*        4:  Willoughby et al. (2006) PARAMETRIC MODEL");
        writer.WriteLine("*     RHOA:  AIR DENSITY (KG/M^3)");
        writer.WriteLine("*     PINF:  AMBIENT ATMOSPHERIC PRESSURE (hPa)");
        writer.WriteLine("*   THETAM:  MAX. ANGLE OF MAX. WIND SPEED W.R.T MOVING DIRECTION (DEG.)");
        // An IWDRAG of exactly 4 selects the user-defined wind drag limits; any other value
        // selects the cyclone wind conversion factors.
        if (model.HydroModule.IWDRAG == 4)
        {
            // WDRAG1 and WDRAG2 set the lower and upper wind speed limits, paired with the drag
            // coefficients CDRAG1 and CDRAG2.
            writer.WriteLine("*   WDRAG1:  LOWER WINDSPEED LIMIT (M/S) OF THE USER DEFINED WIND DRAG RELATIONSHIP");
            writer.WriteLine("*   WDRAG2:  UPPER WINDSPEED LIMIT (M/S) OF THE USER DEFINED WIND DRAG RELATIONSHIP");
            writer.WriteLine("*   CDRAG1:  LOWER DRAG COEFFICIENT OF THE USER DEFINED WIND DRAG RELATIONSHIP");
            writer.WriteLine("*   CDRAG2:  UPPER DRAG COEFFICIENT OF THE USER DEFINED WIND DRAG RELATIONSHIP");
            writer.WriteLine("*");
            writer.WriteLine("C14D ICYCLONE  RHOA    PINF   THETAM  WDRAG1  WDRAG2  CDRAG1  CDRAG2");
        }
        else
        {
            // This branch replaces the four drag columns with CYCKM, CYCKF, CYCSW and NRAMPS, so
            // the same positions hold different quantities depending on IWDRAG.
            writer.WriteLine("*    CYCKM:  FACTOR TO CONVERT WIND SPEED FROM GRADIENT WIND LEVEL TO 10-m SURFACE");
            writer.WriteLine("*    CYCKF:  PROPORTION OF THE FORWARD SPEED CONTRIBUTED TO WIND SPEED");
            writer.WriteLine("*    CYCSW:  FACTOR TO CONVERT SUSTAINED WIND SPEED FROM 1-MIN. TO 10-MIN.");
            writer.WriteLine("*   NRAMPS:  RAMP UP FACTOR");
            writer.WriteLine("*");
            writer.WriteLine("C14D ICYCLONE  RHOA    PINF   THETAM  CYCKM   CYCKF    CYCSW  NRAMPS");
        }


        header = writer.ToString();
    }

    /// <summary>
    /// Returns the C15 header for periodic forcing constituents, one symbol and one period in
    /// seconds per constituent, with fixed text.
    /// </summary>
    public static void CardHeader_C15(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
    {
        StringWriter writer = new StringWriter();

        writer.WriteLine(strSeparator);
        writer.WriteLine("C15 PERIODIC FORCING (TIDAL) CONSTITUENT SYMBOLS AND PERIODS");
        writer.WriteLine("*");
        writer.WriteLine("*  SYMBOL:  FORCING SYMBOL (CHARACTER VARIABLE) FOR TIDES, THE NOS SYMBOL");
        writer.WriteLine("*  PERIOD:  FORCING PERIOD IN SECONDS");
        writer.WriteLine("*");
        // Two column names follow the tag.
        writer.WriteLine("C15 SYMBOL   PERIOD");

        header = writer.ToString();
    }

    /// <summary>
    /// Returns the C16 header for surface elevation or pressure boundary parameters, with fixed
    /// text.
    /// </summary>
    public static void CardHeader_C16(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
    {
        StringWriter writer = new StringWriter();

        writer.WriteLine(strSeparator);
        writer.WriteLine("C16 SURFACE ELEVATION OR PRESSURE BOUNDARY CONDITION PARAMETERS");
        writer.WriteLine("*");
        // NPBS, NPBW, NPBE and NPBN each count boundary cells on one side: south, west, east and
        // north.
        writer.WriteLine("*  NPBS:    NUMBER OF SURFACE ELEVATION OR PRESSURE BOUNDARY CONDITIONS");
        writer.WriteLine("*           CELLS ON SOUTH OPEN BOUNDARIES");
        writer.WriteLine("*  NPBW:    NUMBER OF SURFACE ELEVATION OR PRESSURE BOUNDARY CONDITIONS");
        writer.WriteLine("*           CELLS ON WEST OPEN BOUNDARIES");
        writer.WriteLine("*  NPBE:    NUMBER OF SURFACE ELEVATION OR PRESSURE BOUNDARY CONDITIONS");
        writer.WriteLine("*           CELLS ON EAST OPEN BOUNDARIES");
        writer.WriteLine("*  NPBN:    NUMBER OF SURFACE ELEVATION OR PRESSURE BOUNDARY CONDITIONS");
        writer.WriteLine("*           CELLS ON NORTH OPEN BOUNDARIES");
        writer.WriteLine("*  NPFOR:   NUMBER OF HARMONIC FORCINGS");
        // NPFORT picks how the forcing varies: 0 constant, 1 linear, 2 quadratic.
        writer.WriteLine("*  NPFORT:  FORCING TYPE, 0=CONSTANT, 1=LINEAR, 2= QUADRATIC VARIATION");
        writer.WriteLine("*  NPSER:   NUMBER OF TIME SERIES FORCINGS");
        // PDGINIT is a single constant added to the surface elevation everywhere.
        writer.WriteLine("*  PDGINIT: ADD THIS CONSTANT ADJUSTMENT GLOBALLY TO THE SURFACE ELEVATION");
        writer.WriteLine("*");
        // Eight column names follow the tag.
        writer.WriteLine("C16    NPBS    NPBW    NPBE    NPBN   NPFOR  NPFORT   NPSER PDGINIT");
      

        // The trailing blank lines in the source add nothing, because only text passed to the
        // writer ends up in header.
        header = writer.ToString();
    }

 

}
