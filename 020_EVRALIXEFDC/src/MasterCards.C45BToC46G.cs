/*
 * Builds the fixed text that heads input cards C45B through C46G of a card-formatted input file,
 * with one static method per card that hands its text back through an out string. Every method
 * fills a fresh StringWriter and converts it to a string at the end. The text is a title, starred
 * description lines and a final line naming the card's columns, in most cases preceded by the
 * shared strSeparator line. Branches read model.IsEFDC_GVC, model.IsEFDC_EVRALIX, model.IsDyeOn,
 * model.IceModule, model.ISICE and the fileFormat argument, either to choose between two layouts
 * or to leave the header empty. The methods keep no state of their own between calls.
 */
using System;
using System.IO;

using static EVRALIX.EFDC.Constants.Enums;


namespace EVRALIX.EFDC
{
    /// <summary>
    /// Class to help write correct header
    /// </summary>
    public partial class MasterCards
    {
        /// <summary>
        /// Writes the C45B header for organic-carbon partitioning parameters. The layout depends
        /// only on model.IsEFDC_GVC, and fileFormat is not read. The separator is written before
        /// the branch, so both layouts start with it. The two label lines differ in count and
        /// order. The GVC one names eight value columns, NTOXN through CONPARBC. The other names
        /// six and puts CONPARWC before TOXPARWC. Anything that lines values up under this header
        /// has to follow the order of the layout actually chosen.
        /// </summary>
        public static void CardHeader_C45B(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            // Each call creates its own writer. WriteLine ends every line with the writer's
            // newline, so the finished text ends in a line break and not in a bare label.
            var sw = new System.IO.StringWriter();
            sw.WriteLine(strSeparator);

//2345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345
            if (model.IsEFDC_GVC)
            {
                // GVC layout: the description keeps entries for ITXPARBC and CONPARBC, marked not
                // used. This matches the eight labels on this branch's last line, which still
                // reserve columns for them.
                sw.WriteLine("C45B TOXIC CONTAMINANT NON-SEDIMENT BASED ORGANIC CARBON (OC) INTERACTION PARAMETERS");
                sw.WriteLine("* ");
                sw.WriteLine("* ");
                sw.WriteLine("*     NTOXC: TOXIC CONTAMINANT NUMBER ID. FOR EACH TOXIC CONTAMINANT");
                sw.WriteLine("*      NOC : FIRST  LINE FOR DISSOLVED   ORGANIC CARBON (DOC)");
                sw.WriteLine("*            SECOND LINE FOR PARTICULATE ORGANIC CARBON (POC)");
                sw.WriteLine("*              REPEATED FOR EACH CONTAMINANT");
                sw.WriteLine("*  ITXPARWC: O FOR NORMAL WC PARTITIONING");
                sw.WriteLine("*            1 FOR SOLIDS DEPENDENT WC PARTITIONING      TOXPAR=PARO*(CSED**CONPAR)");
                sw.WriteLine("*  TOXPARWC: WATER COLUMN PARO (ITXPARW=1) OR EQUIL TOX CON PART COEFF BETWEEN");
                sw.WriteLine("*            EACH TOXIC IN WATER AND ASSOCIATED SEDIMENT PHASES (liters/mg)");
                sw.WriteLine("*  CONPARWC: EXPONENT IN  TOXPAR=PARO*(CSED**CONPARW) IF ITXPARW=1");
                sw.WriteLine("*  ITXPARBC: Not Used");
                sw.WriteLine("*  TOXPARBC: SEDIMENT BED PARO (ITXPARB=1) OR EQUIL TOX CON PART COEFF BETWEEN");
                sw.WriteLine("*            EACH TOXIC IN WATER AND ASSOCIATED SEDIMENT PHASES (liters/mg)");
                sw.WriteLine("*  CONPARBC: Not Used");
                // This starred line is written verbatim as part of the description block. It is
                // not a data row, and nothing here reads it.
                sw.WriteLine("*               1       0.8770  -0.943          0.025");
                sw.WriteLine("C45B    NTOXN       NOC  ITXPARWC  TOXPARWC  CONPARWC  ITXPARBC  TOXPARBC  CONPARBC ! ID");
            }
            else
            {
                // Non-GVC layout: the sediment-bed options ITXPARBC and CONPARBC are left out of
                // both the description and the label line. That leaves six value columns plus the
                // trailing ID marker.
                sw.WriteLine("C45B TOXIC CONTAMINANT NON-SEDIMENT BASED ORGANIC CARBON (OC) INTERACTION PARAMETERS");
                sw.WriteLine("*");
                sw.WriteLine("*       NT: TOXIC CONTAMINANT NUMBER ID. 2 LINES FOR EACH TOXIC CONTAMINANT");
                sw.WriteLine("*      IOC: FIRST  LINE FOR DISSOLVED   ORGANIC CARBON (DOC)");
                sw.WriteLine("*           SECOND LINE FOR PARTICULATE ORGANIC CARBON (POC)");
                sw.WriteLine("*");
                sw.WriteLine("* ITXPARWC: 0 FOR NORMAL WC PARTITIONING");
                sw.WriteLine("*           1 FOR DISSOLVED OC DEPENDENT WC PARTITIONING      TOXPAR=TOXPARWC*(DOC**CONPARWC)");
                sw.WriteLine("* CONPARWC: EXPONENT IN  TOXPAR=TOXPARWC*(DOC**CONPARWC) IF ITXPARW=1");
                sw.WriteLine("*           FOR SEDIMENT BED ITXPARBC AND CONPARBC ARE NOT USED SO REMOVED HERE");
                sw.WriteLine("* TOXPARWC: WATER COLUMN PARTITIONING COEFFICIENT FOR USER SPECIFIED OC   (liters/mg)");
                sw.WriteLine("*           ITXPARWC=0 - EQUILIBRIUM PARTITIONING COEFFICIENT");
                sw.WriteLine("*           ITXPARWC=1 - DOC ADJUSTED PARTITIONING COEFFICIENT");
                sw.WriteLine("* TOXPARBC: SEDIMENT BED PARTITIONING COEFFICIENT FOR USER SPECIFIED OC   (liters/mg)");
                sw.WriteLine("*");
                // Column order here is NT, IOC, ITXPARWC, CONPARWC, TOXPARWC, TOXPARBC. Swapping
                // two labels changes the heading the values sit under, not the values themselves.
                sw.WriteLine("C45B       NT       IOC  ITXPARWC  CONPARWC  TOXPARWC  TOXPARBC ! ID");
            }
            // header is assigned once, after both branches, so it is set on every path through the
            // method.
            header = sw.ToString();
        }// C45B



        /// <summary>
        /// Writes the C45C header for water-column POC fractions. Only the title and description
        /// are fixed here. The label line comes from ToxicHeader, which is passed the model, the
        /// card code and fileFormat. The separator is written first, so the card is never empty.
        /// </summary>
        public static void CardHeader_C45C(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sw = new System.IO.StringWriter();

            // Held in one variable so that the title line and the ToxicHeader label line carry the
            // same card code. Renaming the card needs only this change.
            var c = "C45C";
            sw.WriteLine(strSeparator);
            sw.WriteLine(c + " TOXIC CONTAMINANT POC FRACTIONAL DISTRIBUTIONS IN WATER COLUMN");
            sw.WriteLine("*    1 LINE  OF DATA REQUIRED EVEN IT ISTRAN(5) IS 0. DATA USED WHEN");
            sw.WriteLine("*      ISTOC(NT)=1 OR 2");
            sw.WriteLine("*");
            sw.WriteLine("*        NT:      TOXIC CONTAMINANT NUMBER ID.  NSED+NSND 1 LINE OF DATA");
            sw.WriteLine("*                 FOR EACH TOXIC CONTAMINANT (DEFAULT = 2)");
            sw.WriteLine("*  FPOCSED1-NSED: FRACTION OF OC ASSOCIATED WITH SED CLASSES 1,NSED");
            sw.WriteLine("*  FPOCSND1-NSND: FRACTION OF OC ASSOCIATED WITH SND CLASSES 1,NSND");
            sw.WriteLine("*");
            // WriteLine adds a newline after whatever ToxicHeader returns. If that text already
            // ended with a line break, the header would end with an empty line.
            sw.WriteLine(ToxicHeader(model, c, fileFormat));

            header = sw.ToString();
        } // C45C



        /// <summary>
        /// Writes the C45D header for sediment-bed POC fractions. It follows C45C step for step,
        /// differing only in the title, the indentation of the description lines and the card code
        /// passed to ToxicHeader. Here the separator is written before c is set, which does not
        /// change the output.
        /// </summary>
        public static void CardHeader_C45D(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sw = new System.IO.StringWriter();

            sw.WriteLine(strSeparator);
            var c = "C45D";
            sw.WriteLine(c + " TOXIC CONTAMINANT POC FRACTIONAL DISTRIBUTIONS IN SEDIMENT BED");
            sw.WriteLine("*   1 LINE  OF DATA REQUIRED EVEN IT ISTRAN(5) IS 0. DATA USED WHEN");
            sw.WriteLine("*   ISTOC(NT)=1 OR 2");
            sw.WriteLine("*");
            sw.WriteLine("*        NT:     TOXIC CONTAMINANT NUMBER ID.  NSED+NSND 1 LINE OF DATA");
            sw.WriteLine("*                FOR EACH TOXIC CONTAMINANT (DEFAULT = 2)");
            sw.WriteLine("* FPOCSED1-NSED: FRACTION OF OC ASSOCIATED WITH SED CLASSES 1,NSED");
            sw.WriteLine("* FPOCSND1-NSND: FRACTION OF OC ASSOCIATED WITH SND CLASSES 1,NSND");
            sw.WriteLine("*");
            // Same label builder as C45C, with "C45D" as the card code. Any difference between the
            // two label lines comes from ToxicHeader.
            sw.WriteLine(ToxicHeader(model, c, fileFormat));

            header = sw.ToString();
        } // C45D



        /// <summary>
        /// Writes the C45E atmospheric deposition header only when the model is not GVC and
        /// fileFormat is EEMS10. In every other case header is empty. For example, a non-GVC model
        /// written as EEMS85 fails the inner test, and a GVC model fails the outer one whatever the
        /// format.
        /// </summary>
        public static void CardHeader_C45E(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sw = new System.IO.StringWriter();
            if (model.IsEFDC_GVC == false)
            {
                // The separator sits inside this inner block, so an omitted card leaves nothing at
                // all in the output, not even a separator line.
                if (fileFormat == InputFormat.EEMS10)
                {
                    sw.WriteLine(strSeparator);
                    var c = "C45E";
                    sw.WriteLine(c + " TOXIC CONTAMINANTS ATMOSPHERIC DEPOSITION OPTIONS");
                    sw.WriteLine("*");
                    sw.WriteLine("*       NT:      TOXIC CONTAMINANT NUMBER ID");
                    sw.WriteLine("*");
                    sw.WriteLine("*    DRY DEPOSITION OPTIONS");
                    // The dry option (ITXDRY) and the wet option (ITXWET) each take 0, 1 or 2. Per
                    // this text, 2 adds a time-varying series on top of the constant given in the
                    // next column.
                    sw.WriteLine("*    ITXDRY(NT): 0 - CONSTANT DRY DEPOSITION FLUX ONLY");
                    sw.WriteLine("*                1 - TEMPORALLY VARYING DRY DEPOSITION ONLY (USE TXDRY.INP)");
                    sw.WriteLine("*                2 - TEMPORALLY VARYING DRY DEPOSITION PLUS CONSTANT");
                    sw.WriteLine("*    TXDRY(NT):  CONSTANT DRY DEPOSITION FLUX (MG/M2/DAY)");
                    sw.WriteLine("*");
                    sw.WriteLine("*    WET DEPOSITION OPTIONS (FLUXES USE RAINFALL FROM ASER.INP)");
                    sw.WriteLine("*    ITXWET(NT): 0 - CONSTANT WET DEPOSITION CONCENTRATION ONLY");
                    sw.WriteLine("*                1 - TEMPORALLY VARYING WET DEPOSITION ONLY (USE TXWET.INP)");
                    sw.WriteLine("*                2 - TEMPORALLY VARYING WET DEPOSITION PLUS CONSTANT");
                    sw.WriteLine("*    TXWET(NT):  CONSTANT WET DEPOSITION CONCENTRATION (MG/M^3)");
                    sw.WriteLine("*");
                    // Five value columns, NT, ITXDRY, TXDRY, ITXWET and TXWET, followed by the ID
                    // marker.
                    sw.WriteLine("C45E       NT    ITXDRY     TXDRY    ITXWET     TXWET  ! ID");
                }
                // else blank
            }

            // Reached on every path. When the conditions failed, the writer holds nothing and
            // header is an empty string.
            header = sw.ToString();
        } // C45E



        /// <summary>
        /// Card 46
        /// </summary>
        public static void CardHeader_C46(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            // C46 always has content. The separator is written before the layout test, so only the
            // description and label lines depend on the branch.
            var sw = new System.IO.StringWriter();
            sw.WriteLine(strSeparator);


//2345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345
            if (fileFormat == InputFormat.EEMS85 || model.IsEFDC_GVC)
            {
                // Chosen when fileFormat is EEMS85 or the model is GVC; either alone is enough. A
                // GVC model therefore gets this layout even with the default EEMS10. It carries
                // ISBEDTEMI and KBH for the bed temperature and has ten value columns ending with
                // NCBN.
                sw.WriteLine("C46 BUOYANCY, TEMPERATURE, DYE DATA AND CONCENTRATION BC DATA");
                sw.WriteLine("*");
                sw.WriteLine("* BSC:         BUOYANCY INFLUENCE COEFFICIENT 0 TO 1, BSC=1. FOR REAL PHYSICS");
                sw.WriteLine("* TEMO:        REFERENCE, INITIAL, EQUILIBRIUM AND/OR ISOTHERMAL TEMP IN DEG C");
                sw.WriteLine("* HEQT:        EQUILIBRIUM TEMPERATURE TRANSFER COEFFICIENT M/sec");
                sw.WriteLine("* ISBEDTEMI: 0 READ INITIAL BED TEMPERATURE FROM TEMPB.INP");
                sw.WriteLine("*            1 INITIALIZE AT START OF COLD RUN");
                sw.WriteLine("* KBH:         NUMBER OF BED THERMAL LAYERS");
                sw.WriteLine("* RKDYE:       FIRST ORDER DECAY RATE FOR DYE VARIABLE IN 1/sec");
                sw.WriteLine("* NCBS:        NUMBER OF CONCENTRATION BOUNDARY CONDITIONS ON SOUTH OPEN");
                sw.WriteLine("*               BOUNDARIES");
                sw.WriteLine("* NCBW:        NUMBER OF CONCENTRATION BOUNDARY CONDITIONS ON WEST OPEN");
                sw.WriteLine("*               BOUNDARIES");
                sw.WriteLine("* NCBE:        NUMBER OF CONCENTRATION BOUNDARY CONDITIONS ON EAST OPEN");
                sw.WriteLine("*               BOUNDARIES");
                sw.WriteLine("* NCBN:        NUMBER OF CONCENTRATION BOUNDARY CONDITIONS ON NORTH OPEN");
                sw.WriteLine("*               BOUNDARIES");
                sw.WriteLine("*");
                sw.WriteLine("C46     BSC    TEMO        HEQT ISBEDTEMI     KBH       RKDYE    NCBS    NCBW    NCBE    NCBN");
            }
            else
            {
                // Chosen only for a non-GVC model in any format other than EEMS85, such as the
                // default EEMS10. It drops ISBEDTEMI and KBH, adds IBSC after BSC and appends
                // TEMFLAG, VEL_MAX and DEP_MIN, twelve value columns in all.
                sw.WriteLine("C46 BUOYANCY, TEMPERATURE, DYE DATA AND CONCENTRATION BC DATA");
                sw.WriteLine("*");
                sw.WriteLine("* BSC:         BUOYANCY INFLUENCE COEFFICIENT 0.0 TO 1.0, BSC = 1.0 FOR FULL DENSITY EFFECTS");
                sw.WriteLine("* IBSC:        IF BSC > 0 THEN SUB OPTIONS FOR BSC ARE:");
                sw.WriteLine("*               0 - USE IN-SITU TEMPERATURES, IF SIMULATED (DEFAULT)");
                sw.WriteLine("*               1 - USE LINEAR FUNCTION OF SALINITY ONLY (DIAGNOSTIC ONLY)");
                sw.WriteLine("*               2 - USE POTENTIAL TEMPERATURE INSTEAD OF IN-SITU TEMPERATURE");
                sw.WriteLine("* TEMO:        REFERENCE, INITIAL, EQUILIBRIUM AND/OR ISOTHERMAL TEMP IN DEG C");
                sw.WriteLine("*              IF NEGATIVE THEN USE TEMP.INP TO READ SPATIALLY VARIABLE TEMPERATURES");
                sw.WriteLine("* HEQT:        EQUILIBRIUM TEMPERATURE TRANSFER COEFFICIENT M/sec");
                sw.WriteLine("* RKDYE:       FIRST ORDER DECAY RATE FOR DYE VARIABLE IN 1/sec");
                sw.WriteLine("* NCBS:        NUMBER OF CONCENTRATION BOUNDARY CONDITIONS ON SOUTH OPEN BOUNDARIES");
                sw.WriteLine("* NCBW:        NUMBER OF CONCENTRATION BOUNDARY CONDITIONS ON WEST  OPEN BOUNDARIES");
                sw.WriteLine("* NCBE:        NUMBER OF CONCENTRATION BOUNDARY CONDITIONS ON EAST  OPEN BOUNDARIES");
                sw.WriteLine("* NCBN:        NUMBER OF CONCENTRATION BOUNDARY CONDITIONS ON NORTH OPEN BOUNDARIES");
                sw.WriteLine("* TEMFLAG:     KINETICS AND VOLATILIZATION TEMPERATURE OVERRIDE IF ISTRAN(2) = 0");
                sw.WriteLine("*                1 - USE A CONSTANT TEMPERATURE (TEMO)");
                // TEMFLAG above 1 picks a series by offset: per this text, TEMFLAG = 3 reads
                // temperature series TSER(2).
                sw.WriteLine("*               >1 - TIME VARYING UNIFORM TEMPERATURE SERIES FROM TSER(KINTEMFLAG-1)");
                sw.WriteLine("* VOL_VEL_MAX: VOLATILIZATION LIMIT: MAXIMUM VELOCITY FOR QUIESCENT CONDITIONS (M/S)");
                sw.WriteLine("* VOL_DEP_MIN: VOLATILIZATION LIMIT: MINIMUM DEPTH FOR QUIESCENT CONDITIONS DEPTH (M)");
                sw.WriteLine("*");
                // The last two labels are shorter than the names in the description: VOL_VEL_MAX
                // appears as VEL_MAX and VOL_DEP_MIN as DEP_MIN.
                sw.WriteLine("C46     BSC    IBSC    TEMO        HEQT        RKDYE    NCBS    NCBW    NCBE    NCBN TEMFLAG VEL_MAX DEP_MIN");
            }
            header = sw.ToString();
        } // CardHeader_C46



        /// <summary>
        /// Card 46A - Ice
        /// </summary>
        public static void CardHeader_C46A(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            // Both branches write the separator, so C46A is never empty. fileFormat plays no part
            // in choosing the layout.
            var sw = new System.IO.StringWriter();
            if (model.IsEFDC_GVC)
            {
                sw.WriteLine(strSeparator);
                // GVC layout: description lines start with C or spaces instead of a star. The
                // label line lists eleven value columns, built around start and stop days and an
                // ice-thickness function.
                sw.WriteLine("C46A  ICE EFFECTS");
                sw.WriteLine("C");
                sw.WriteLine("      ISICE:       1 FOR ICE EFFECTS ACTIVE");
                sw.WriteLine("      ISICECOV:    0 USE START AND STOP JULIAN DAYS");
                sw.WriteLine("                   1 READ ICE COVER FROM FILE ICECOVER.INP");
                sw.WriteLine("                   ");
                sw.WriteLine("                   ");
                sw.WriteLine("     ISICETHK:     0 USE START AND STOP JULIAN DAYS AND MAX ICE THICKNESS");
                sw.WriteLine("                   1 READ ICE THICKNESS FROM FILE ICECOVER.INP");
                sw.WriteLine("                   2 SIMPLE CALCUATION USING AIR TEMPERATURE");
                sw.WriteLine("                   3 COMPLEX CALCULATION(NOT ACTIVE)");
                sw.WriteLine("      NISER:         NUMBER OF ICE TIME SERIES FOR ISICE=1");
                sw.WriteLine("      ICETHKFUN:   0 CONSTANT AT RICETHKMAX");
                sw.WriteLine("                   1 LINEAR TO DYICEM1, LINEAR FROM DYICEM2");
                sw.WriteLine("                   2 HALF COS WAVE TO TO DYICEM1,  HALF COS FROM DYICEM2");
                sw.WriteLine("      DYICEBEG:      DAY ICE COVER BEGINS");
                sw.WriteLine("      DYICEEND:      DAY ICE COVER ENDS");
                sw.WriteLine("      DYICEM1:       DAY MAXIMUM ICE COVER IS REACHED");
                sw.WriteLine("      DYICEM2:       DAY MAXIMUM ICE THICKNESS STARTS TO DECAY");
                sw.WriteLine("      RICETHKMAX:    ICE THICKNESS FOR ISICE=2 (METERS)");
                sw.WriteLine("      TEMPICE:       WATER TEMPERATURE AT WATER ICE INTERFACE FOR ISICE <= 2");
                sw.WriteLine("C");
                sw.WriteLine("C46A  ISICE  IS_COV  IS_THK  NISER  ICE_FUN  DY_BEG  DY_END  DY_M1  DY_M2  R_MAX  TEMPICE");
            }
            else
            {
                // Non-GVC layout: ISICE runs from 0 to 4. The label line has six columns: ISICE,
                // NISER, TEMPICE, CDICE, ICETHMX and RICETHK0.
                sw.WriteLine(strSeparator);
                sw.WriteLine("C46A  ICE EFFECTS");
                sw.WriteLine("C");
                sw.WriteLine("      ISICE:       0 ICE IMPACTS NOT SIMULATED.  AUTOMATICALLY LIMITS ASER.INP DRY BULB TO > 0.0");
                sw.WriteLine("                   1 READ ICE THICKNESS FROM FILE ISER.INP (LEGACY ICECOVER.INP)");
                sw.WriteLine("                   2 SPECIFIED ON/OFF DATES FOR ICE (ENTIRE MODEL)");
                sw.WriteLine("                   3 CALCULATION COUPLED WITH HEAT MODEL");
                sw.WriteLine("                   4 CALCULATION COUPLED WITH HEAT MODEL AND FRAZIL TRANSPORT");
                sw.WriteLine("      NISER:         NUMBER OF ICE TIME SERIES FOR ISICE=1");
                sw.WriteLine("      TEMPICE:       WATER TEMPERATURE AT WATER ICE INTERFACE FOR ISICE <= 2");
                sw.WriteLine("      CDICE:         DRAG COEFFICIENT BETWEEN ICE/WATER (DEFAULT = 0.001)");
                sw.WriteLine("      ICETHMX:       MAXIMUM ICE COVER THICKNESS FOR ISICE>2,  METERS");
                sw.WriteLine("      RICETHK0:      ICE THICKNESS FOR ISICE=2 (CONSTANT, METERS)");
                sw.WriteLine("C");
                sw.WriteLine("C46A  ISICE   NISER TEMPICE   CDICE ICETHMX RICETHK0");
            }
            header = sw.ToString();
        } // CardHeader_C46A



        /// <summary>
        /// Writes the C46B ice-calculation header only when three tests all pass: the model is not
        /// GVC, model.IceModule is set, and model.ISICE is at least 3. Otherwise header is empty.
        /// For example, ISICE = 2 with an ice module present still yields nothing, while ISICE = 3
        /// or 4 yields the full card. These are the two non-GVC C46A options described as coupled
        /// calculations. fileFormat is not read.
        /// </summary>
        public static void CardHeader_C46B(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sw = new System.IO.StringWriter();

            if (!model.IsEFDC_GVC)
            {
                // A null IceModule skips the card even when ISICE is 3 or more. The ISICE value
                // alone is not enough.
                if (model.IceModule != null)
                {
                    if (model.ISICE >= 3)
                    {
                        sw.WriteLine(strSeparator);
                        sw.WriteLine("C46B ICE CALCULATION MODULE");
                        sw.WriteLine("*");
                        sw.WriteLine("*  HWI         = COEFFICIENT OF WATER-TO-ICE HEAT EXCHANGE THROUGH THE MELT LAYER (W/M2/degC)");
                        sw.WriteLine("*  ICEK        = ICE THERMAL CONDUCTIVITY, (W/M/DEGC)");
                        sw.WriteLine("*  ALBEDO      = REFLECTION COEFFICIENT OF SUNLIGHT [0.0 - 1.0]");
                        sw.WriteLine("*  UNUSED      = NOT USED");
                        sw.WriteLine("*  GAMMAI      = LIGHT EXTINCTION FOR ICE COVER (1/M)");
                        sw.WriteLine("*  ICETHMN     = MINIMUM ICE THICKNESS (M)");
                        sw.WriteLine("*  RHOI        = ICE DENSITY (KG/M^3)");
                        sw.WriteLine("*  ISRHEVAP    = WIND FUNCTION OVER ICE:");
                        sw.WriteLine("*                0 EDINGER et.al. 1974");
                        sw.WriteLine("*                1 RYAN HARLEMAN WIND FUNCTION");
                        sw.WriteLine("*  RISEVEL     = FRAZIL ICE RISE VELOCITY (M/S)");
                        sw.WriteLine("*  MELTFACTOR  = ICE MELT FACTOR.  < 1.0 SLOWS ICE MELT");
                        sw.WriteLine("   AFWI        = USER DEFINED WIND FUNCTION FOR ICE TEMPERATURE SURFACE HEAT EXCHANGE");
                        // The wind function is FW = AFWI + BFWI * WIND2M ** CFWI. For example,
                        // AFWI = 0, BFWI = 9.2 and CFWI = 1 with a 2 m wind of 3 give 27.6.
                        sw.WriteLine("   BFWI        =   FW = AFWI + BFWI * WIND2M ** CFWI");
                        sw.WriteLine("   CFWI        =   FW  UNITS W/M2/mb.   (1 mmhg = 1.33322 millibars)");
                        sw.WriteLine("C");
                        // Thirteen labels. UNUSED keeps the place of a column that the description
                        // marks as not used, so removing that label would shift every later
                        // heading one column to the left.
                        sw.WriteLine("C46B    HWI    ICEK  ALBEDO  UNUSED  GAMMAI ICETHMN    RHOI ISRHEVAP RISEVEL MELTFACTOR    AFWI    BFWI    CFWI");
                    }
                }

            }
            header = sw.ToString();
        } // CardHeader_C46B



        /// <summary>
        /// Writes the C46C header for solar location, evaporation option and wind-function factors,
        /// but only for a non-GVC model; a GVC model gets an empty header. fileFormat is not read.
        /// The label line has eleven value columns, from SOLAR_LNG to NITS.
        /// </summary>
        public static void CardHeader_C46C(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sw = new System.IO.StringWriter();
            if (!model.IsEFDC_GVC)
            {
                sw.WriteLine(strSeparator);
                sw.WriteLine("C46C ATMOSPHERIC LOCATION AND WIND FUNCTION COEFFICIENTS");
                sw.WriteLine("*");
                sw.WriteLine("* SOLAR_LNG = LONGITUDE TO BE USED TO COMPUTE SOLAR RADIATION (Decimal degree)");
                sw.WriteLine("* SOLAR_LAT = LATITUDE  TO BE USED TO COMPUTE SOLAR RADIATION (Decimal degree)");
                sw.WriteLine("* COMPUTESR = OVERRIDE SOLAR RADIATION IN ASER.INP WITH COMPUTED [.TRUE/.FALSE.]");
                sw.WriteLine("* USESHADE  = USE CELL SPECIFIC SHADE VALUES USING SHADE.INP [.TRUE/.FALSE.]");
                sw.WriteLine("* IEVAP     = EVAPORATION OPTION FOR WATER FLUX ONLY (ALWAYS USED FOR HEAT EXCHANGE)");
                sw.WriteLine("*             RAINFALL IN ASER FILE IS ALWAYS USED FOR WATER BUDGET UNLESS IEVAP = 0");
                sw.WriteLine("*             0    - DO NOT INCLUDE EVAPORATION OR RAINFALL IN WATER BUDGET");
                sw.WriteLine("*             1    - USE SPECIFIED EVAP FROM ASER.INP");
                sw.WriteLine("*             2    - COMPUTE EVAP USING ORIGINAL EFDC+ EQUATION");
                sw.WriteLine("*             3-10 - COMPUTE USING WIND FUNCTION USING WINDFA, WINDFB, WINDFC");
                sw.WriteLine("*             11   - COMPUTE EVAP USING RYAN-HARLEMAN");
                sw.WriteLine("*             12   - COMPUTED BY COARE 3.6");
                // Per this text, WINDFA = 2, WINDFB = 1 and WINDFC = 0 with a 2 m wind of 4 give a
                // wind function of 2 + 1*4 + 0*16 = 6 W/m^2/millibar.
                sw.WriteLine("* WINDFA    = WIND FUNCTION FACTOR A     FUNCTION = A + B*WIND2M + C*WIND2M^2");
                sw.WriteLine("* WINDFB    = WIND FUNCTION FACTOR B                UNITS:  W/M^2/millibar");
                sw.WriteLine("* WINDFC    = WIND FUNCTION FACTOR C");
                sw.WriteLine("* PBLZ      = Planetary boundary layer height (m)");
                sw.WriteLine("* TEMPZ     = Temperature/RH sensor height (m)");
                sw.WriteLine("* NITS      = Number of iterations of COARE algorithm");
                sw.WriteLine("C46C  SOLAR_LNG   SOLAR_LAT COMPUTESR  USESHADE     IEVAP    WINDFA    WINDFB    WINDFC      PBLZ     TEMPZ      NITS");
            }
            header = sw.ToString();
        } // CardHeader_C46C



        /// <summary>
        /// Writes the C46D header for radiation, surface heat and bed heat parameters, under the
        /// same non-GVC-only rule as C46C. header is empty for a GVC model, and fileFormat is not
        /// read. Thirteen value columns follow the card code on the label line.
        /// </summary>
        public static void CardHeader_C46D(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sw = new System.IO.StringWriter();
            if (!model.IsEFDC_GVC)
            {
                sw.WriteLine(strSeparator);
                sw.WriteLine("C46D ATMOSPHERIC PARAMETERS");
                sw.WriteLine("*");
                sw.WriteLine("*  IASWRAD    = 0 - IGNORE SOLAR RADIATION");
                sw.WriteLine("*               1 - ABSORB 100 % SOLAR RADIATION IN TOP LAYER");
                sw.WriteLine("*               2 - USE FAST/ SLOW EXTINCTION COEFFICIENTS");
                sw.WriteLine("*               3 - Spatially & temporally varying extinction coefficients");
                sw.WriteLine("*  REVC       = 1000*EVAPORATIVE TRANSFER COEF, REVC<0 USE WIND SPD DEPD DRAG COEF");
                sw.WriteLine("*  RCHC       = 1000*CONVECTIVE HEAT TRANSFER COEF, RCHC<0 USE WIND SPD DEPD DRAG COEF");
                sw.WriteLine("*  ISVHEAT    = FLAG TO INDICATE USE OF SPATIALLY VARYING SURFACE HEAT EXCHANGE COEFFICIENTS REVC & RCHC");
                sw.WriteLine("*                 0 - USE CONSTANTS FROM REVC/RCHC, 1 - USE VARYING FROM SVHTFACT.INP");
                sw.WriteLine("*  SWRATNF    = FAST/BACKGROUND SOLAR SHORTWAVE RADIATION ATTENUATION COEFFICIENT, 1/M");
                sw.WriteLine("*  SWRATNS    = SLOW SOLAR SHORTWAVE RADIATION ATTENUATION COEFFICIENT, 1/M");
                sw.WriteLine("*  FSWRATF    = FRACTION OF SOLSR SW RADIATION ATTENUATED FAST,  0 < FSWRATF < 1, IASWRAD = 2");
                sw.WriteLine("*  TEMTHKO    = THICKNESS OF BED TEMPERATURE LAYER (METERS):");
                // TEMTHKO and TEMBO use their sign as a switch and their absolute value as the
                // amount. By this text, TEMTHKO = -0.5 means a spatially constant bed layer 0.5 m
                // thick.
                sw.WriteLine("                < 0 - SPATIALLY CONSTANT = ABS(TEMTHKO),");
                sw.WriteLine("                > 0 - SPATIALLY VARYING BED TEMPERATURE AND THICKNESS USING TEMB.INP");
                sw.WriteLine("*  TEMBO      = ABS(TEMBO) IS THE INITIAL BED TEMPERATURE.  MODIFIED IF TEMTHKO > 0. (DEG C)");
                sw.WriteLine("                 < 0 - TEMPORALLY CONSTANT BED TEMPERATURES,");
                sw.WriteLine("                 > 0 - ALLOW BED TEM TO CHANGE WITH TIME");
                sw.WriteLine("*  HTBED1     = CONVECTIVE HEAT COEFFICIENT BETWEEN BED AND BOTTOM WATER LAYER,  NO DIM");
                sw.WriteLine("*  HTBED2     = HEAT TRANSFER COEFFICIENT BETWEEN BED AND BOTTOM WATER LAYER,    (M/S)");
                sw.WriteLine("*  WQKETSS    = LIGHT EXTINCTION CONVERSION FACTOR FOR TSS,    1/M PER G/M^3");
                sw.WriteLine("*  FSOLRADMIN = MINIMUM FRACTION OF SOLAR RADIATION ABSORBED IN TOP LAYER (IASWRAD = 3)");
                sw.WriteLine("*");
                sw.WriteLine("C46D IASWRAD   REVC    RCHC ISVHEAT SWRATNF SWRATNS FSWRATF  TEMTHKO  TEMBO  HTBED1    HTBED2 WQKETSS FSOLRADMIN");
            }
            header = sw.ToString();
        } // CardHeader_C46D



        /// <summary>
        /// Card 46E - only prints when IsDyeOn
        /// </summary>
        public static void CardHeader_C46E(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            // Both C46E and C46F need the EVRALIX variant with dye switched on. Otherwise header
            // is an empty string, even for EEMS10 files.
            var sw = new System.IO.StringWriter();

            // IsEFDC_GVC is not consulted here. Only the two flags named in the condition decide
            // whether anything is written.
            if (model.IsEFDC_EVRALIX && model.IsDyeOn)
            {
                sw.WriteLine(strSeparator);


                //2345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345
                sw.WriteLine("C46E DYE CLASS PARAMETERS");
                sw.WriteLine("*");
                // On the label line CLASS comes first, then nine numeric values, then the text
                // UNITS column before the ID marker.
                sw.WriteLine("*  CLASS #");
                sw.WriteLine("*  ITYPE   = DYE CLASS TYPE");
                sw.WriteLine("*            0 - CONSERVATIVE");
                sw.WriteLine("*            1 - NON-CONSERVATIVE WTIH OPTIONAL SETTLING AND/OR DECAY");
                sw.WriteLine("*            2 - AGE OF WATER");
                sw.WriteLine("*  KRATE0  = 0th ORDER DECAY/GROWTH RATE AT REFERENCE TEMPERATURE (TREF) degC (1/s)");
                sw.WriteLine("*  KRATE1  = FIRST ORDER DECAY/GROWTH RATE AT REFERENCE TEMPERATURE (TREF) degC (1/s)");
                sw.WriteLine("*  THETA   = TEMPERATURE ADJUSTMENT COEFFICIENT (DIMENSIONLESS)");
                sw.WriteLine("*  TREF    = REFERENCE TEMPERATURE (degC)");
                sw.WriteLine("*  SETTLE  = SETTLING RATE (M/DAY)");
                sw.WriteLine("*  ICFLAG  = TYPE OF INITIAL CONDITION");
                sw.WriteLine("*            0 - USE CONSTANT INITIAL CONCENTRATION SPECIFIED IN DYEIC");
                sw.WriteLine("*            1 - READ FROM DYE.INP");
                sw.WriteLine("*  DYEIC   = CONSTANT INITIAL CONCENTRATION (MG/L)");
                sw.WriteLine("*  WCLIMIT = MAXIMUM WATER COLUMN CONCENTRATION ALLOWED TO BYPASS TRANSPORT CALCULATIONS.  0.0 TO DISABLE");
                sw.WriteLine("*  UNITS   = UNITS OF DYE CLASS (text)");
                sw.WriteLine("*");
                //2345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345
                sw.WriteLine("C46E   CLASS   ITYPE     KRATE0     KRATE1    THETA    TREF     SETTLE  ICFLAG     DYEIC   WCLIMIT    UNITS   ! ID");
            }
            // When the condition is false nothing was written, so the header is empty rather than
            // a bare separator.
            header = sw.ToString();
        } // CardHeader_C46E



        /// <summary>
        /// Card46F EVRALIX EFDC only
        /// </summary>
        public static void CardHeader_C46F(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sw = new System.IO.StringWriter();

            // Same test as C46E, so for any given model the two dye cards are either both written
            // or both empty.
            if (model.IsEFDC_EVRALIX && model.IsDyeOn)
            {
                sw.WriteLine(strSeparator);


                //2345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345
                sw.WriteLine("C46F DYE CLASS VOLATILIZATION PARAMETERS");
                sw.WriteLine("*");
                sw.WriteLine("*  CLASS #");
                sw.WriteLine("*  IVOL    = 0 DO NOT USE VOLATILIZATION");
                sw.WriteLine("*            1 CALCULATE VOLATILIZATION. LIQUID FILM COEFFICIENT FOR LAKES: O'CONNOR");
                sw.WriteLine("*            2 CALCULATE VOLATILIZATION. LIQUID FILM COEFFICIENT FOR LAKES: MACKAY & YEUN");
                sw.WriteLine("*  MW      = MOLECULAR WEIGHT   (g/mole)");
                sw.WriteLine("*  HE      = HENRY'S CONSTANT, ( PA(atm)*m^3(water)/mole(gas) )");
                sw.WriteLine("*  TCOEFF  = MASS TRANSFER TEMPERATURE (dimensionless)");
                // The printed formula scales the transfer rate by how far the temperature is from
                // 20. For example, TCOEFF = 1.024 at 25 degC gives 1.024^5, about 1.126.
                sw.WriteLine("*                TCOEFF**(TEM(L,KC)-20)");
                sw.WriteLine("*  AIRCON  = ATMOSPHERIC CONCENTRATION  (ug/l)");
                sw.WriteLine("*  MULT    = VOLATILIZATION RATE ADJUSTMENT FACTOR (dimensionless)");
                sw.WriteLine("*");
                //2345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345
                sw.WriteLine("C46F   CLASS    IVOL         MW         HE      TCOEFF     AIRCON        MULT   ! ID");

            }
            header = sw.ToString();
        } // CardHeader_C46F



        /// <summary>
        /// Card46G GVC and EVRALIX EFDC
        /// </summary>
        public static void CardHeader_C46G(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            // Written with no conditions. Neither the model nor fileFormat is read, so every
            // caller gets the same text. The label STEPW heads the single value column that the
            // description calls DYESTEPW.
            var sw = new System.IO.StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C46G DYE KINETIC TIME STEPS");
            sw.WriteLine("*");
            sw.WriteLine("*    DYESTEPW:  TIME STEP IN SECONDS FOR DYE KINETICS IN WATER COLUMN AND BED");
            sw.WriteLine("*");
            sw.WriteLine("C46G  STEPW");

            header = sw.ToString();
        } // CardHeader_C46G
    }
}
