/*
 * Builds the fixed comment and column-name header text for the toxic contaminant cards C43 through
 * C45A. Each writing method opens a new StringWriter, writes strSeparator, a card title line,
 * asterisk-prefixed description lines and one column-name line starting with the card tag, then
 * hands the finished text back through the out parameter header. The text of C43 changes with
 * model.IsEFDC_EVRALIX, and the text of C44 and C45 changes with model.IsEFDC_GVC; the other cards
 * write the same lines for every model. CardHeader_C43A only routes to one of two writers based on
 * fileFormat. None of the methods writes a shared field, so they can be called in any order.
 */
using System.IO;
using static EVRALIX.EFDC.Constants.Enums;

namespace EVRALIX.EFDC
{
    // <summary>
    //  Methods here take model information and produce header data for the Cards that will output
    // them into the text string used when creating those card.inp files
    // </summary>

    public partial class MasterCards
    {
        /// <summary>
        /// Builds the C43 header. The only model input it reads is IsEFDC_EVRALIX, which adds the
        /// mg/m2 option under ITXBDUT and the UNITS description, and swaps in a column-name line
        /// with a UNITS column. Counting the WriteLine calls, a model without the flag gets 23
        /// lines and a model with it gets 25, because the column-name line is replaced rather than
        /// added.
        /// </summary>
        public static void CardHeader_C43(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            // StringWriter.WriteLine ends each line with the writer's NewLine, which defaults to
            // Environment.NewLine, so the breaks in header follow the platform running the code
            // ("\r\n" on Windows, "\n" elsewhere). Each writer builds into its own local
            // StringWriter, so calls never share a buffer.
            StringWriter sb = new StringWriter();
            // The separator is written before the title in every writer here, so headers placed
            // back to back stay split by one separator line each.
            sb.WriteLine(strSeparator);
            sb.WriteLine("C43 TOXIC CONTAMINANT INITIAL CONDITIONS AND PARAMETERS");
            sb.WriteLine("*  USER MAY CHANGE UNITS OF WATER AND SED PHASE TOX CONCENTRATION");
            sb.WriteLine("*  AND PARTITION COEFFICIENT ON C44 & C45 BUT CONSISTENT UNITS MUST");
            sb.WriteLine("*  MUST BE USED FOR MEANINGFUL RESULTS");
            sb.WriteLine("*  DATA REQUIRED EVEN IT ISTRAN(5) IS 0");
            sb.WriteLine("*");
            // Lines starting with "*" make up the descriptive block; only the last line, which
            // starts with the card tag, names the data columns.
            sb.WriteLine(
                "*       NT: TOXIC CONTAMINANT NUMBER ID (1 LINE OF DATA BY DEFAULT)");
            sb.WriteLine(
                "*   ITXINT: 0 FOR SPATIALLY CONSTANT WATER COL AND BED INITIAL CONDITIONS");
            sb.WriteLine(
                "*           1 FOR SPATIALLY VARIABLE WATER COLUMN INITIAL CONDITIONS");
            sb.WriteLine(
                "*           2 FOR SPATIALLY VARIABLE BED INITIAL CONDITIONS");
            sb.WriteLine(
                "*           3 FOR SPATIALLY VARIABLE WATER COL AND BED INITIAL CONDITION");
            sb.WriteLine(
                "*  ITXBDUT: 0 FOR INITIAL BED GIVEN BY TOTAL TOX (mg/m^3)");
            sb.WriteLine("*           1 FOR INITIAL BED GIVEN BY TOTAL MASS TOX/MASS SED (mg/kg)");
            // Unit option 2 for ITXBDUT is listed only for the EVRALIX variant. Other variants
            // document options 0 and 1 only.
            if (model.IsEFDC_EVRALIX)
            {
                // Written between the ITXBDUT option 1 line and the TOXINTW line, so the option
                // list reads 0, 1, 2 for EVRALIX models and 0, 1 for all others.
                sb.WriteLine("*           2 FOR INITIAL BED GIVEN BY TOTAL MASS TOX/MASS SED (mg/m2)");
            }
            
            sb.WriteLine(
                "*  TOXINTW: INIT WATER COLUMN TOT TOXIC VARIABLE CONCENTRATION (ug/L)");
            sb.WriteLine(
                "*  TOXINTB: INIT SED BED TOXIC CONC SEE ITXBDUT");
            sb.WriteLine(
                "*");
            // The two literals join into one output line; the split exists only in the source, so
            // the printed text reads "...FOR TOX VARIABLE IN 1/sec" on a single line.
            sb.WriteLine(
                "*   RKTOXW: FIRST ORDER WATER COL DECAY RATE FOR " + 
                "TOX VARIABLE IN 1/sec");
            sb.WriteLine(
                "*   TKTOXW: REF TEMP FOR 1ST ORDER WATER COL DECAY DEG C");
            sb.WriteLine(
                "*   RKTOXB: FIRST ORDER SED BED DECAY RATE FOR " + 
                "TOX VARIABLE IN 1/sec");
            sb.WriteLine(
                "*   TKTOXB: REF TEMP FOR 1ST ORDER SED BED DECAY DEG C");
            // The UNITS field is described only for the EVRALIX variant. Its column-name line
            // below gains a matching UNITS column, so the description and the column line must be
            // changed together.
            if (model.IsEFDC_EVRALIX)
            {
                sb.WriteLine(
                "*   UNITS : UNITS OF TOXIC CLASS (text)");
            }

            sb.WriteLine(
                "*");
            // The column-name line depends on the variant. EVRALIX inserts UNITS before COMMENTS,
            // and the other variants end with COMMENTS alone.
            if (model.IsEFDC_EVRALIX)
            {
                // Most names after NT sit in right-aligned 10-character fields, as in "
                // ITXINT"; a new column should follow that layout so the names stay lined up.
                sb.WriteLine(
                    "C43        NT    ITXINT   ITXBDUT   TOXINTW   TOXINTB    RKTOXW    TKTOXW    RKTOXB    TRTOXB      UNITS COMMENTS");
            }
            else
            {
                // Same columns as the EVRALIX line minus UNITS. The two literals join into one
                // line, so COMMENTS follows directly after the TRTOXB field.
                sb.WriteLine(
                    "C43        NT    ITXINT   ITXBDUT   TOXINTW   TOXINTB    " +
                    "RKTOXW    TKTOXW    RKTOXB    TRTOXB    COMMENTS");
            }
            // An out parameter must be assigned on every path before the method returns. Assigning
            // it once, after all writes, gives the caller the complete text.
            header = sb.ToString();
        }

        /// <summary>
        /// Routes by fileFormat. Only InputFormat.EEMS85 goes to the EEMS84Format writer, and every
        /// other value, including the default EEMS10, goes to the EEMS10Format writer. For example,
        /// a call without a fileFormat argument takes the else branch. Both writers assign header,
        /// which meets the out rule for this method.
        /// </summary>
        public static void CardHeader_C43A(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            if (fileFormat == Constants.Enums.InputFormat.EEMS85)
            {
                CardHeader_C43A_EEMS84Format(model, out header, Constants.Enums.InputFormat.EEMS10);
            }
            else // default to 10
            {
                CardHeader_C43A_EEMS10Format(model, out header, Constants.Enums.InputFormat.EEMS10);
            }
        }

        /// <summary>
        /// Writes the C43A header as 16 lines: the separator, the title, two unit notes, two "*"
        /// spacer lines around the NT to TOXINTB descriptions, and the column-name line. Line for
        /// line it emits the same text as CardHeader_C43A_EEMS84Format, so a change meant for both
        /// formats has to be made in both methods.
        /// </summary>
        public static void CardHeader_C43A_EEMS10Format(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sb = new StringWriter();
            sb.WriteLine(strSeparator);
            sb.WriteLine("C43A TOXIC CONTAMINANT INITIAL CONDITIONS");
            sb.WriteLine(
                "*  USER MAY CHANGE ORDER OF MAGNITUDE OF WATER AND " + 
                "SED PHASE TOXIC CONCENTRATIONS");
            sb.WriteLine(
                "*  AND PARTITION COEFFICIENTS ON C44 & C45 " + 
                "BUT MUST BE CONSISTENT UNITS");
            sb.WriteLine("*");
            sb.WriteLine("*       NT: TOXIC CONTAMINANT NUMBER ID");
            sb.WriteLine(
                "*   ITXINT: 0 FOR SPATIALLY CONSTANT WATER COL AND " + 
                "BED INITIAL CONDITIONS");
            sb.WriteLine(
                "*           1 FOR SPATIALLY VARIABLE " + 
                "WATER COLUMN INITIAL CONDITIONS");
            sb.WriteLine(
                "*           2 FOR SPATIALLY VARIABLE BED INITIAL CONDITIONS");
            sb.WriteLine(
                "*           3 FOR SPATIALLY VARIABLE WATER COL AND " + 
                "BED INITIAL CONDITION");
            // ITXBDUT lists only options 0 and 1 here, without the mg/m2 option that
            // CardHeader_C43 prints for EVRALIX models.
            sb.WriteLine(
                "*  ITXBDUT: SET TO 0 FOR INITIAL BED GIVEN BY TOTAL " +
                "TOXIC CONCENTRATION (mg/m^3)");
            sb.WriteLine(
                "*           SET TO 1 FOR INITIAL BED GIVEN BY TOTAL SEDIMENT " +
                "NORMALIZED CONCENTRATION  (mg/kg)");
            sb.WriteLine(
                "*  TOXINTW: INIT WATER COLUMN TOT TOXIC VARIABLE CONCENTRATION (ug/L)");
            sb.WriteLine(
                "*  TOXINTB: INIT SED BED TOXIC CONCENTRATION.  SEE ITXBDUT FOR UNITS");
            sb.WriteLine("*");
            // Ends with five names and "! ID". Unlike the C43 line, it has no decay columns
            // (RKTOXW through TRTOXB).
            sb.WriteLine("C43A       NT    ITXINT   ITXBDUT   TOXINTW   TOXINTB   ! ID");
            header = sb.ToString();
        }

        /// <summary>
        /// Reached for InputFormat.EEMS85 through CardHeader_C43A. Its literals are split at
        /// different places in the source than in the EEMS10 writer, but the joined output lines
        /// are identical.
        /// </summary>
        public static void CardHeader_C43A_EEMS84Format(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sb = new StringWriter();
            sb.WriteLine(strSeparator);
            sb.WriteLine(
                "C43A TOXIC CONTAMINANT INITIAL CONDITIONS");
            sb.WriteLine(
                "*  USER MAY CHANGE ORDER OF MAGNITUDE OF WATER AND " + 
                "SED PHASE TOXIC CONCENTRATIONS");
            sb.WriteLine(
                "*  AND PARTITION COEFFICIENTS ON C44 & C45 " + 
                "BUT MUST BE CONSISTENT UNITS");
            sb.WriteLine(
                "*");
            sb.WriteLine(
                "*       NT: TOXIC CONTAMINANT NUMBER ID");
            sb.WriteLine(
                "*   ITXINT: 0 FOR SPATIALLY CONSTANT WATER COL AND " +
                "BED INITIAL CONDITIONS");
            sb.WriteLine(
                "*           1 FOR SPATIALLY VARIABLE WATER COLUMN " +
                "INITIAL CONDITIONS");
            sb.WriteLine(
                "*           2 FOR SPATIALLY VARIABLE BED " +
                "INITIAL CONDITIONS");
            sb.WriteLine(
                "*           3 FOR SPATIALLY VARIABLE WATER COL AND " + 
                "BED INITIAL CONDITION");
            sb.WriteLine(
                "*  ITXBDUT: SET TO 0 FOR INITIAL BED GIVEN BY TOTAL TOXIC " +
                "CONCENTRATION (mg/m^3)");
            sb.WriteLine(
                "*           SET TO 1 FOR INITIAL BED GIVEN BY TOTAL SEDIMENT " + 
                "NORMALIZED CONCENTRATION  (mg/kg)");
            sb.WriteLine(
                "*  TOXINTW: INIT WATER COLUMN TOT TOXIC VARIABLE " +
                "CONCENTRATION (ug/L)");
            sb.WriteLine(
                "*  TOXINTB: INIT SED BED TOXIC CONCENTRATION.  " +
                "SEE ITXBDUT FOR UNITS");
            sb.WriteLine("*");
            sb.WriteLine(
                "C43A       NT    ITXINT   ITXBDUT   TOXINTW   TOXINTB   ! ID");
            header = sb.ToString();
        }

        /// <summary>
        /// Writes the C43B kinetic flag header. Each ITOXKIN(n) description takes two lines, one
        /// for value 0 and one for value 1, so the six flags produce twelve lines. The column line
        /// shortens them to KIN(1) through KIN(6) and ends with WCLIMIT and "! ID".
        /// </summary>
        public static void CardHeader_C43B(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sb = new StringWriter();
            sb.WriteLine(strSeparator);
            sb.WriteLine(
                "C43B TOXIC KINETIC OPTION FLAGS");
            sb.WriteLine(
                "*");
            sb.WriteLine(
                "*          NT: TOXIC CONTAMINANT NUMBER ID");
            sb.WriteLine(
                "*  ITOXKIN(1): 0 DO NOT USE BULK DECAY");
            sb.WriteLine(
                "*            : 1 USE BULK DECAY FOR WATER COLUMN AND SEDIMENT");
            sb.WriteLine(
                "*  ITOXKIN(2): 0 DO NOT USE BIODEGRADATION");
            sb.WriteLine(
                "*            : 1 USE BIODEGRADATION FOR WATER COLUMN AND SEDIMENT");
            sb.WriteLine(
                "*  ITOXKIN(3): 0 DO NOT USE VOLATILIZATION");
            sb.WriteLine(
                "*            : 1 USE VOLATILIZATION");
            sb.WriteLine(
                "*  ITOXKIN(4): 0 DO NOT USE PHOTOLYSIS             (NOT IMPLEMENTED)");
            sb.WriteLine(
                "*            : 1 USE PHOTOLYSIS FOR WATER COLUMN   (NOT IMPLEMENTED)");
            sb.WriteLine(
                "*  ITOXKIN(5): 0 DO NOT USE HYDROLYSIS             (NOT IMPLEMENTED)");
            sb.WriteLine(
                "*            : 1 USE HYDROLYSIS FOR WATER COLUMN   (NOT IMPLEMENTED)");
            sb.WriteLine(
                "*  ITOXKIN(6): 0 DO NOT USE DAUGHTER PRODUCTS      (NOT IMPLEMENTED)");
            sb.WriteLine(
                "*            : 1 USE DAUGHTER PRODUCTS             (NOT IMPLEMENTED)");
            // Per this text, a WCLIMIT of 0.0 turns the bypass off. The description stays on one
            // long line instead of wrapping onto a second "*" line as the C43D entries do.
            sb.WriteLine(
                "*     WCLIMIT: MAXIMUM WATER COLUMN CONCENTRATION ALLOWED TO BYPASS TRANSPORT CALCULATIONS.  0.0 TO DISABLE");
            sb.WriteLine(
                "*");
            sb.WriteLine(
                "C43B       NT       KIN(1)       KIN(2)       KIN(3)       KIN(4)       KIN(5)       KIN(6)     WCLIMIT ! ID");
            header = sb.ToString();
        }

        /// <summary>
        /// Writes the C43C header with two fields, STEPW and STEPB, both in seconds. Its
        /// column-name line has no NT field, unlike the C43, C43A, C43B, C43D and C43E lines.
        /// </summary>
        public static void CardHeader_C43C(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sb = new StringWriter();
            sb.WriteLine(strSeparator);
            sb.WriteLine(
                "C43C TOXIC TIME STEPS");
            sb.WriteLine(
                "*");
            sb.WriteLine(
                "*    TOXSTEPW:  TIME STEP IN SECONDS FOR TOXIC KINETICS " +
                "IN WATER COLUMN AND BED");
            sb.WriteLine(
                "*    TOXSTEPB:  TIME STEP IN SECONDS FOR TOXIC BED PROCESSES " +
                "OF DIFFUSION AND MIXING");
            sb.WriteLine(
                "*");
            sb.WriteLine(
                "C43C  STEPW   STEPB");
            header = sb.ToString();
        }

        /// <summary>
        /// Writes the C43D header for bulk decay and biodegradation. The printed Q10 formula scales
        /// the base rate by Q10 raised to the temperature difference divided by 10. With TOX_BIO_KW
        /// of 1.0E-6 per second, Q10W of 2 and a water temperature 10 degrees above the reference,
        /// the rate becomes 1.0E-6 × 2^1 = 2.0E-6 per second.
        /// </summary>
        public static void CardHeader_C43D(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sb = new StringWriter();
            sb.WriteLine(strSeparator);
            sb.WriteLine(
                "C43D TOXIC BULK DECAY AND BIODEGRADATION PARAMETERS");
            sb.WriteLine(
                "*");
            sb.WriteLine(
                "*          NT: TOXIC CONTAMINANT NUMBER ID");
            sb.WriteLine(
                "*  TOX_BLK_KW: BULK DECAY RATE IN THE WATER COLUMN  (1/SECOND)");
            sb.WriteLine(
                "*  TOX_BLK_KB: BULK DECAY RATE IN THE SEDIMENT BED  (1/SECOND)");
            sb.WriteLine(
                "* TOX_BLK_MXD: MAXIMUM DEPTH OF BULK DECAY IN THE SEDIMENT BED  (METERS)");
            sb.WriteLine(
                "*  TOX_BIO_KW: BIODEGRADATION RATE IN THE WATER COLUMN  (1/SECOND)");
            sb.WriteLine(
                "*  TOX_BIO_KB: BIODEGRADATION RATE IN THE SEDIMENT BED  (1/SECOND)");
            sb.WriteLine(
                "* TOX_BIO_MXD: MAXIMUM DEPTH OF BIODEGRADATION IN THE SEDIMENT BED  (METERS)");
            // Each Q10 description takes two lines, with the second indented so its text lines up
            // under the first line's text after the name.
            sb.WriteLine(
                "*TOX_BIO_Q10W: Q10 TEMPERATURE ADJUSTMENT COEFFICIENT FOR WATER COLUMN");
            sb.WriteLine(
                "*              BIODEGRADATION(dimensionless)");
            sb.WriteLine(
                "*TOX_BIO_Q10B: Q10 TEMPERATURE ADJUSTMENT COEFFICIENT FOR SEDIMENT BED");
            sb.WriteLine(
                "*              BIODEGRADATION(dimensionless)");
            sb.WriteLine(
                "*  TOX_BIO_TW: REFERENCE TEMPERATURE FOR BIODEGRADATION IN WATER COLUMN (DEG C)");
            sb.WriteLine(
                "*     COEFF = TOX_BIO_KW(NT)*TOX_BIO_Q10W(NT)^((TEM(L,K)-TOX_BIO_TB(NT))/10)");
            sb.WriteLine(
                "*  TOX_BIO_TB: REFERENCE TEMPERATURE FOR BIODEGRADATION IN SEDIMENT BED (DEG C)");
            sb.WriteLine(
                "*     COEFF = TOX_BIO_KB(NT)*TOX_BIO_Q10B(NT)^((TEMB(L)-TOX_BIO_TB(NT))/10)");
            sb.WriteLine(
                "*");
            // Eleven names follow the card tag: NT, three bulk decay values, three biodegradation
            // values, two Q10 values and two reference temperature columns, then "! ID".
            sb.WriteLine(
                "C43D       NT    BLK_KW    BLK_KB   BLK_MXD    BIO_KW     BIO_KB BIO_MXD      Q10W      Q10B    BIO_TW    BIO_TW   ! ID");
            header = sb.ToString();
        }

        /// <summary>
        /// Writes the C43E volatilization header. IVOL chooses between no volatilization and two
        /// liquid-film methods for lakes. The printed temperature factor TCOEFF**(TEM-20) is
        /// exponentiation, so TCOEFF 1.024 at 25 degrees gives 1.024^5, about 1.126, and at 20
        /// degrees it gives exactly 1.
        /// </summary>
        public static void CardHeader_C43E(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sb = new StringWriter();
            sb.WriteLine(strSeparator);
            sb.WriteLine(
                "C43E TOXIC VOLATILIZATION PARAMETERS");
            sb.WriteLine(
                "*");
            sb.WriteLine(
                "*  NT      = TOXIC CONTAMINANT NUMBER ID");
            sb.WriteLine(
                "*  IVOL    = 0 DO NOT USE VOLATILIZATION");
            sb.WriteLine(
                "*            1 CALCULATE VOLATILIZATION. LIQUID FILM COEFFICIENT FOR LAKES: O'CONNOR");
            sb.WriteLine(
                "*            2 CALCULATE VOLATILIZATION. LIQUID FILM COEFFICIENT FOR LAKES: MACKAY & YEUN");
            sb.WriteLine(
                "*  MW      = MOLECULAR WEIGHT   (g/mole)");
            sb.WriteLine(
                "*  HE      = HENRY'S CONSTANT, ( PA(atm)*m^3(water)/mole(gas) )");
            sb.WriteLine(
                "*  TCOEFF  = MASS TRANSFER TEMPERATURE COEFFICIENT (dimensionless)");
            sb.WriteLine(
                "*                TCOEFF**(TEM(L,KC)-20)");
            sb.WriteLine(
                "*  AIRCON  = ATMOSPHERIC CONCENTRATION  (ug/l)");
            sb.WriteLine(
                "*  MULT    = VOLATILIZATION RATE ADJUSTMENT FACTOR (dimensionless)");
            sb.WriteLine(
                "*");
            sb.WriteLine(
                "C43E       NT      IVOL          MW          HE      TCOEFF      AIRCON        MULT !  ID");
            header = sb.ToString();
        }

        /// <summary>
        /// Writes the C44 header and checks model.IsEFDC_GVC in four places. The GVC form has its
        /// own title and a note that the data is required, lists only option 1 for ISTOC, adds
        /// VOLTOX, RMOLTX, RKTOXP and SKTOXP, and has ten column names. The other form lists ISTOC
        /// options 0 and 1 and has six names followed by "! ID". All four checks must agree, so a
        /// new variant needs a branch at each one.
        /// </summary>
        public static void CardHeader_C44(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sb = new StringWriter();
            sb.WriteLine(strSeparator);
            if (model.IsEFDC_GVC)
            {
                sb.WriteLine(
                    "C44 ADDITIONAL TOXIC CONTAMINANT PARAMETERS");
                sb.WriteLine(
                    "*   DATA REQUIRED EVEN IT ISTRAN(5) IS 0");
            }
            else
            {
                sb.WriteLine(
                    "C44 TOXIC SORPTION OPTION, DIFFUSION AND MIXING");
            }

            sb.WriteLine(
                "*");
            sb.WriteLine(
                "*       NT: TOXIC CONTAMINANT NUMBER ID");
            if (model.IsEFDC_GVC)
            {
                sb.WriteLine(
                    "*    ISTOC: 1 FOR DISS AND PART ORGANIC CARBON SORPTION");
            }
            else
            {
                sb.WriteLine(
                    "*    ISTOC: 0 INORGANIC SOLIDS BASED PARTITIONING ONLY (Kd APPROACH)");
                sb.WriteLine(
                    "*           1 ORGANIC CARBON BASED SORPTION (Koc APPROACH) WITH USER SPECIFIED POC");
            }
            // Options 2 and 3 are written for both variants after either branch, so a GVC header
            // lists ISTOC options 1, 2, 3 and any other header lists 0, 1, 2, 3.
            sb.WriteLine(
                "*           2 ORGANIC CARBON BASED SORPTION (Koc APPROACH) FOR POC FRACTIONALLY");
            sb.WriteLine(
                "*             DISTRIBUTED TO INORGANIC SEDIMENT CLASSES AND DOC (3-PHASE)");
            sb.WriteLine(
                "*           3 ORGANIC CARBON BASED SORPTION (Koc APPROACH) FOR POC FRACTIONALLY");
            sb.WriteLine(
                "*             DISTRIBUTED TO INORGANIC SEDIMENT CLASSES WITHOUT DOC (2-PHASE)");

            if (model.IsEFDC_GVC)
            {
                sb.WriteLine(
                    "*   VOLTOX:   WATER SURFACE VOLATILIZATION RATE MULTIPLIER (0. OR 1.)");
                sb.WriteLine(
                    "*   RMOLTX:   MOLECULAR WEIGHT FOR DETERMINING VOLATILIZATION RATE");
                sb.WriteLine(
                    "*   RKTOXP:   REFERENCE PHOTOLYSIS DECAY RATE 1/sec");
                sb.WriteLine(
                    "*   SKTOXP:   REFERENCE SOLAR RADIATION FOR PHOTOLYSIS (watts/M^2)");
            }
            // The DIFTOX, DIFTOXS, PDIFTOX and bed mixing depth descriptions are shared by both
            // variants, which is why these fields close both column-name lines.
            sb.WriteLine(
                "*   DIFTOX:   DIFFUSION COEFF FOR TOXICANT IN SED BED PORE WATER (M^2/s)");
            sb.WriteLine(
                "*   DIFTOXS:  DIFFUSION COEFF FOR TOXICANT BETWEEN WATER COLUMN AND");
            sb.WriteLine(
                "*              PORE WATER IN TOP LAYER OF THE BED(M^2/s)");
            // Per the printed rule, the sign of DIFTOXS selects its meaning. A value of 1.0E-9 is
            // a diffusion coefficient in M^2/s, while a negative value such as -1.0E-6 is taken as
            // a flux velocity in m/s.
            sb.WriteLine(
                "*              > 0.0 INTERPRET AS DIFFUSION COEFFICIENT (M^2/s)");
            sb.WriteLine(
                "*              < 0.0 INTERPRET AS FLUX VELOCITY (m/s)");
            sb.WriteLine(
                "*   PDIFTOX:  PARTICLE MIXING DIFFUSION COEFF FOR TOXICANT IN SED BED (M^2/s)");
            // A negative PDIFTOX is documented as a switch to the zonal files PARTMIX.INP and
            // PMXMAP.INP, so its sign carries meaning beyond the coefficient.
            sb.WriteLine(
                "*             (if negative use zonal files PARTMIX.INP and PMXMAP.INP)");
            sb.WriteLine(
                "*   DPDIFTOX: DEPTH IN BED OVER WHICH PARTICLE MIXING IS ACTIVE (m)");
            sb.WriteLine("*");
            if (model.IsEFDC_GVC)
            {
                sb.WriteLine(
                    "C44        NT     ISTOC    VOLTOX    RMOLTX    RKTOXP    SKTOXP    DIFTOX   DIFTOXS   PDIFTOX   DPDIFTOX");
            }
            else
            {
                sb.WriteLine(
                    "C44        NT     ISTOC     DIFTOX  DIFTOXS   PDIFTOX   DPDFTOX ! ID");
            }
            header = sb.ToString();
        }

        /// <summary>
        /// Writes the C44A header of four porewater solution and flux switches. IADTOXDP picks
        /// single or double precision, IADTOXCOR picks one of three correction modes, and ISTOXALL
        /// with NSTOXALL controls flux accumulation. Its column-name line has no NT field.
        /// </summary>
        public static void CardHeader_C44A(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sb = new StringWriter();
            sb.WriteLine(strSeparator);
            sb.WriteLine(
                "C44A POREWATER TOXICS ADVECTION AND DIFFUSION SOLUTION SWITCHES");
            sb.WriteLine(
                "*    AND DIAGNOSTIC/MASS BALANCE FLUX SWITHCHES");
            sb.WriteLine(
                "*");
            sb.WriteLine(
                "*     IADTOXDP:   0 FOR STANDARD SINGLE PRECISION SOLUTION");
            sb.WriteLine(
                "*                 1 FOR DOUBLE PRECISION SOLUTION");
            sb.WriteLine(
                "*     IADTOXCOR:  0 NOT CORRECTION OF SINGLE PRECISION SOLUTION");
            sb.WriteLine(
                "*                 1 MASS WEIGHTED CORRECTION OF SINGLE PRECISION SOLUTION");
            sb.WriteLine(
                "*                 2 MASS CHANGE WEIGHTED CORRECTION OF SINGLE PRECISION SOLUTION");
            sb.WriteLine(
                "*     ISTOXALL:   1 TO ACTIVATE ACCUMULATION OF TOXIC FLUXES");
            sb.WriteLine(
                "*     NSTOXALL:     NUMBER OF WRITES OF ACCUMULATED FLUXES PER REFERENCE TIME PERIOD");
            sb.WriteLine(
                "*");
            sb.WriteLine(
                "C44A IADTOXDP IADTOXCOR  ISTOXALL  NSTOXALL");
            header = sb.ToString();
        }

        /// <summary>
        /// Writes the C45 header as two complete, separate texts chosen once by model.IsEFDC_GVC,
        /// unlike C44, which interleaves shared lines. The GVC text has eight column names,
        /// including ITXPARB and CONPARB, which its description marks as not used. The other text
        /// has six names, NT NS ITXPARW CONPARW TOXPARW TOXPARB, with CONPARW before TOXPARW. Only
        /// the separator and the final assignment of header are shared.
        /// </summary>
        public static void CardHeader_C45(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sb = new StringWriter();
            sb.WriteLine(strSeparator);
            if (model.IsEFDC_GVC)
            {
                sb.WriteLine(
                    "C45 TOXIC CONTAMINANT SEDIMENT INTERACTION PARAMETERS");
                sb.WriteLine(
                    "*");
                sb.WriteLine(
                    "*");
                sb.WriteLine(
                    "*    NTOXC: TOXIC CONTAMINANT NUMBER ID.  NSEDC+NSEDN LINES OF DATA");
                sb.WriteLine(
                    "*             FOR EACH TOXIC CONTAMINANT (DEFAULT = 2)");
                sb.WriteLine(
                    "* NSEDN/NSNDN: FIRST NSED LINES COHESIVE, NEXT NSND LINES " + 
                    "NON-COHESIVE.");
                sb.WriteLine(
                    "*           REPEATED FOR EACH CONTAMINANT");
                sb.WriteLine(
                    "*  ITXPARW: O FOR NORMAL WC PARTITIONING");
                sb.WriteLine(
                    "*           1 FOR SOLIDS DEPENDENT WC PARTITIONING      TOXPAR=PARO*(CSED**CONPAR)");
                sb.WriteLine(
                    "*  TOXPARW: WATER COLUMN PARO (ITXPARW=1) OR " + 
                    "EQUIL TOX CON PART COEFF BETWEEN");
                sb.WriteLine(
                    "*           EACH TOXIC IN WATER AND ASSOCIATED " + 
                    "SEDIMENT PHASES (LITERS/MG)");
                sb.WriteLine(
                    "*  CONPARW: EXPONENT IN  TOXPAR=PARO*" + 
                    "(CSED**CONPARW) IF ITXPARW=1");
                sb.WriteLine(
                    "*  ITXPARB: Not Used");
                sb.WriteLine(
                    "*  TOXPARB: SEDIMENT BED PARO (ITXPARB=1) OR " +
                    "EQUIL TOX CON PART COEFF BETWEEN");
                sb.WriteLine(
                    "*           EACH TOXIC IN WATER AND ASSOCIATED " +
                    "SEDIMENT PHASES (LITERS/MG)");
                sb.WriteLine(
                    "*  CONPARB: Not Used");
                // This asterisk line holds fixed numbers exactly as written. It belongs to the GVC
                // text and is emitted for every GVC model, whatever values the model holds.
                sb.WriteLine(
                    "*                      1     0.8770  -0.943          0.025");
                sb.WriteLine(
                    "C45   NTOXN   NSEDN ITXPARW  TOXPARW CONPARW ITXPARB  TOXPARB CONPARB");
            }
            else
            {
                sb.WriteLine(
                    "C45 TOXIC CONTAMINANT SEDIMENT INTERACTION PARAMETERS");
                sb.WriteLine(
                    "*");
                // Per this description, each toxic gets one data line per sediment class. With 2
                // cohesive (NSED) classes, 1 non-cohesive (NSND) class and 3 toxics, that is 3
                // lines per toxic and 9 data lines in all.
                sb.WriteLine(
                    "*       NT: TOXIC CONTAMINANT NUMBER ID.  NSED+NSND LINES OF DATA PER TOXIC");
                sb.WriteLine(
                    "*       NS: SEDIMENT CLASS NUMBER ID.     NSED+NSND LINES OF DATA PER TOXIC");
                sb.WriteLine(
                    "*");
                sb.WriteLine(
                    "*  ITXPARW: 0 FOR NORMAL WC PARTITIONING");
                sb.WriteLine(
                    "*           1 FOR SOLIDS DEPENDENT WC PARTITIONING    TOXPAR=TOXPARW*(CSED**CONPARW)");
                sb.WriteLine(
                    "*           FOR SEDIMENT BED ITXPARB AND CONPARB ARE NOT USED SO REMOVED HERE");
                sb.WriteLine(
                    "*  CONPARW: EXPONENT IN  TOXPAR=TOXPARW*(" +
                    "CSED**CONPARW) IF ITXPARW=1");
                sb.WriteLine(
                    "*  TOXPARW: WATER COLUMN PARTITIONING COEFFICIENT    (liters/mg)");
                // A negative TOXPARW is documented as a switch to the spatially varying file
                // PARTITIONW.INP rather than a coefficient. Zero does not trigger the file, and
                // TOXPARB follows the same rule with PARTITIONB.INP.
                sb.WriteLine(
                    "*           IF TOXPARW < 0 THEN READ SPATIALLY VARYING" +
                    " FILE 'PARTITIONW.INP'");
                sb.WriteLine(
                    "*           ITXPARW=0 - EQUILIBRIUM PARTITIONING COEFFICIENT");
                sb.WriteLine(
                    "*           ITXPARW=1 - SOLIDS ADJUSTED PARTITIONING COEFFICIENT");
                sb.WriteLine(
                    "*  TOXPARB: SEDIMENT BED PARTITIONING COEFFICIENT    (liters/mg)");
                sb.WriteLine(
                    "*           IF TOXPARB < 0 THEN READ SPATIALLY " +
                    "VARYING FILE 'PARTITIONB.INP'");
                sb.WriteLine(
                    "*");
                sb.WriteLine(
                    "C45        NT        NS   ITXPARW   CONPARW   TOXPARW   TOXPARB ! ID");
            }
            header = sb.ToString();
        }

        /// <summary>
        /// Writes the C45A header for organic carbon settings used with ISTOC=1. Four switches pick
        /// constant or file-based DOC and POC in the water column and the bed. As the descriptions
        /// state, each of the four constants STDOCWC through STPOCBC applies only when its matching
        /// switch is 0. The column line lists the four switches, then the four constants, with no
        /// NT field.
        /// </summary>
        public static void CardHeader_C45A(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sb = new StringWriter();
            sb.WriteLine(strSeparator);
            sb.WriteLine(
                "C45A TOXIC CONTAMINANT  NON-SEDIMENT BASED ORGANIC CARBON (OC) " + 
                "INTERACTION PARAMETERS (ISTOC=1)");
            sb.WriteLine(
                "*");
            sb.WriteLine(
                "* ISTDOCW: 0 CONSTANT DOC IN WATER COLUMN OF STDOCWC (DEFAULT=0.)");
            sb.WriteLine(
                "*          1 TIME CONSTANT, SPATIALLY VARYING DOC IN " +
                "WATER COLUMN FROM docw.inp");
            sb.WriteLine(
                "* ISTPOCW: 0 CONSTANT POC IN WATER COLUMN OF STPOCWC (DEFAULT=0.)");
            sb.WriteLine(
                "*          1 TIME CONSTANT, SPATIALLY VARYING POC IN " +
                "WATER COLUMN FROM pocw.inp");
            // POC options 2 and 3 move to an FPOC input. For the water column the text points to
            // card C45C, and the bed list points to C45D in the same way.
            sb.WriteLine(
                "*          2 TIME CONSTANT, FPOC IN WATER COLUMN, SEE C45C");
            sb.WriteLine(
                "*          3 TIME CONSTANT, SPATIALLY VARYING FPOC " +
                "IN WATER COLUMN FORM fpocw.inp");
            sb.WriteLine(
                "*          4 FUNCTIONAL SPECIFICATION OF TIME AND SPATIALLY VARYING");
            sb.WriteLine(
                "*              FPOC IN WATER COLUMN");
            sb.WriteLine(
                "* ISTDOCB: 0 CONSTANT DOC IN BED OF STDOCBC (DEFAULT=0.)");
            sb.WriteLine(
                "*          1 TIME CONSTANT, SPATIALLY VARYING DOC IN " +
                "BED FROM docb.inp");
            sb.WriteLine(
                "* ISTPOCB: 0 CONSTANT POC IN BED OF STPOCBC (DEFAULT=0.)");
            sb.WriteLine(
                "*          1 TIME CONSTANT, SPATIALLY VARYING POC IN " +
                "BED FROM pocb.inp");
            sb.WriteLine(
                "*          2 TIME CONSTANT, FPOC IN BED, SEE C45D");
            sb.WriteLine(
                "*          3 TIME CONSTANT, SPATIALLY VARYING FPOC " +
                "IN BED FROM fpocb.inp");
            sb.WriteLine(
                "*          4 FUNCTIONAL SPECIFICATION OF TIME AND " +
                "SPATIALLY VARYING");
            sb.WriteLine(
                "*              FPOC IN BED, REQUIRES CODE MODIFICATION " +
                "FOR EACH APPLICATION (ADVANCED)");
            sb.WriteLine(
                "* STDOCWC:   CONSTANT WATER COLUMN DOC (ISTDOCW=0)");
            sb.WriteLine(
                "* STPOCWC:   CONSTANT WATER COLUMN POC (ISTPOCW=0)");
            sb.WriteLine(
                "* STDOCBC:   CONSTANT BED DOC (ISTDOCB=0)");
            sb.WriteLine(
                "* STPOCBC:   CONSTANT BED POC (ISTPOCB=0)");
            sb.WriteLine(
                "*");
            sb.WriteLine(
                "C45A  ISTDOCW   ISTPOCW   ISTDOCB   ISTPOCB   STDOCWC   STPOCWC   STDOCBC   STPOCBC");
            header = sb.ToString();
        }
    }
}
