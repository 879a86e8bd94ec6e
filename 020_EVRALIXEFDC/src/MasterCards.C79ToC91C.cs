/*
 * Builds the fixed comment headers for cards C79 through C91C, one static method per card, each
 * matching the HeaderFunction signature so it can be paired with a card name in an InputCard. Each
 * method writes lines into its own StringWriter and returns the whole text through the out
 * parameter. None reads the fileFormat argument. The only model state any of them consults is
 * IsEFDC_GVC, which picks between alternate wordings for C79 and C88 to C90, and decides whether
 * any text is produced at all for C91 to C91C. The methods share only the static strSeparator line
 * and need no particular call order.
 */
using System.IO;

namespace EVRALIX.EFDC
{
    public partial class MasterCards
    {
        /// <summary>
        /// Dash line that opens every non-empty header built here. It is public, static and
        /// mutable, so changing it alters every header built afterwards.
        /// </summary>
        public static string strSeparator = "------------------------------------------------------------------------------";
        public static string strAsterisks = "******************************************************************************";

        /// <summary>
        /// Both branches end with the same C79 column-name line, so only the descriptions depend on
        /// IsEFDC_GVC. When it is true, the three columns are explained as a section number and I/J
        /// cell indices; otherwise each is marked NOT USED.
        /// </summary>
        public static void CardHeader_C79(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            // A fresh writer per call means no text carries over between headers. WriteLine
            // appends a newline to every line, so each non-empty header ends with a line break.
            StringWriter sw = new StringWriter();

            // Changed for EEMS10

            if (model.IsEFDC_GVC)
            {
                sw.WriteLine(strSeparator);
                sw.WriteLine("C79 CONTROLS FOR VERTICAL PLANE VELOCITY PLOTTING");
                sw.WriteLine("*");
                sw.WriteLine("*  ISECVPV: SECTION NUMBER (REFERENCE USE HERE)");
                sw.WriteLine("*  IVPV:    I CELL INDEX");
                sw.WriteLine("*  JVPV:    J CELL INDEX");
                sw.WriteLine("*");
                sw.WriteLine("C79 ISECVPV    IVPV    JVPV");
            }
            else
            {
                sw.WriteLine(strSeparator);
                sw.WriteLine("C79  NOT USED");
                sw.WriteLine("*");
                sw.WriteLine("*  ISECVPV: NOT USED");
                sw.WriteLine("*  IVPV:    NOT USED");
                sw.WriteLine("*  JVPV:    NOT USED");
                sw.WriteLine("*");
                sw.WriteLine("C79 ISECVPV    IVPV    JVPV");
            }

            // The out parameter must be assigned on every path before return; here it receives
            // everything written above in one string.
            header = sw.ToString();
        }

        /// <summary>
        /// Takes no branch and ignores both the model and fileFormat, so every call returns the
        /// same text.
        /// </summary>
        public static void CardHeader_C80(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            // Changed for EEMS10
            sw.WriteLine(strSeparator);
            sw.WriteLine("C80 CONTROLS FOR 3D FIELD OUTPUT");
            sw.WriteLine("*");

            // The IS3DO description lists value 1 twice, with the trailing text on each row
            // telling the two cases apart. The rows are written verbatim, so their spacing is
            // preserved exactly in the header.
            sw.WriteLine("*  IS3DO:  1 TO WRITE TO 3D ASCII INTEGER FORMAT FILES, JS3DVAR.LE.2     SEE|");
            sw.WriteLine("*          1 TO WRITE TO 3D ASCII FLOAT POINT FORMAT FILES, JS3DVAR.EQ.3 C57|");
            sw.WriteLine("*          2 TO WRITE TO 3D CHARACTER ARRAY FORMAT FILES (NOT ACTIVE)");
            sw.WriteLine("*          3 TO WRITE TO 3D HDF IMAGE FORMAT FILES (NOT ACTIVE)");
            sw.WriteLine("*          4 TO WRITE TO 3D HDF FLOATING POINT FORMAT FILES (NOT ACTIVE)");
            sw.WriteLine("*  ISR3DO:   SAME AS IS3DO EXCEPT FOR RESIDUAL VARIABLES");
            sw.WriteLine("*  NP3DO:    NUMBER OF WRITES PER LAST REF TIME PERIOD FOR INST VARIABLES");
            sw.WriteLine("*  KPC:      NUMBER OF UNSTRETCHED PHYSICAL VERTICAL LAYERS");
            // The NWGG description runs over sixteen consecutive WriteLine calls. Each call
            // contributes one physical line, so rewrapping the text means moving words between
            // calls rather than inserting line breaks into a string.
            sw.WriteLine("*  NWGG:     IF NWGG IS GREATER THAN ZERO, NWGG DEFINES THE NUMBER OF !2877|");
            sw.WriteLine("*            WATER CELLS IN CARTESIAN 3D GRAPHICS GRID OVERLAY OF THE");
            sw.WriteLine("*            CURVILINEAR GRID. FOR NWGG>0 AND EFDC+ RUNS ON A CURVILINEAR");
            sw.WriteLine("*            GRID, I3DMI,I3DMA,J3DMI,J3DMA REFER TO CELL INDICES ON THE");
            sw.WriteLine("*            ON THE CARTESIAN GRAPHICS GRID OVERLAY DEFINED BY FILE");
            sw.WriteLine("*            GCELL.INP.  THE FILE GCELL.INP IS NOT USED BY EFDC, BUT BY");
            sw.WriteLine("*            THE COMPANION GRID GENERATION CODE GEFDC.F.  INFORMATION");
            sw.WriteLine("*            DEFINING THE OVERLAY IS READ BY EFDC.F FROM THE FILE");
            sw.WriteLine("*            GCELLMP.INP. IF NWGG EQUALS 0, I3DMI,I3DMA,J3DMI,J3DMA REFER");
            sw.WriteLine("*            TO INDICES ON THE EFDC+ GRID DEFINED BY CELL.INP.");
            sw.WriteLine("*            ACTIVATION OF THE REWRITE OPTION I3DRW=1 WRITES TO THE FULL");
            sw.WriteLine("*            GRID DEFINED BY CELL.INP AS IF CELL.INP DEFINES A CARTESIAN");
            sw.WriteLine("*            GRID.  IF NWGG EQ 0 AND THE EFDC+ COMP GRID IS CO, THE REWRITE");
            sw.WriteLine("*            OPTION IS NOT RECOMMENDED AND A POST PROCESSOR SHOULD BE USED");
            sw.WriteLine("*            TO TRANSFER THE SHORT FORM, I3DRW=0, OUTPUT TO AN APPROPRIATE");
            sw.WriteLine("*            FORMAT FOR VISUALIZATION. CONTACT DEVELOPER FOR MORE DETAILS");
            sw.WriteLine("*  I3DMI:    MINIMUM OR BEGINNING I INDEX FOR 3D ARRAY OUTPUT");
            sw.WriteLine("*  I3DMA:    MAXIMUM OR ENDING I INDEX FOR 3D ARRAY OUTPUT");
            sw.WriteLine("*  J3DMI:    MINIMUM OR BEGINNING J INDEX FOR 3D ARRAY OUTPUT");
            sw.WriteLine("*  J3DMA:    MAXIMUM OR ENDING J INDEX FOR 3D ARRAY OUTPUT");
            sw.WriteLine("*  I3DRW:  0 FILES WRITTEN FOR ACTIVE CO WATER CELLS ONLY");
            sw.WriteLine("*          1 REWRITE FILES TO CORRECT ORIENTATION DEFINED BY GCELL.INP");
            sw.WriteLine("*            AND GCELLMP.INP FOR CO WITH NWGG.GT.0 OR BY CELL.INP IF THE");
            sw.WriteLine("*            COMPUTATIONAL GRID IS CARTESIAN AND NWGG.EQ.0");
            sw.WriteLine("*  SELVMAX:  MAXIMUM SURFACE ELEVATION FOR UNSTRETCHING (ABOVE MAX SELV )");
            sw.WriteLine("*  BELVMIN:  MINIMUM BOTTOM ELEVATION FOR UNSTRETCHING (BELOW MIN BELV)");
            sw.WriteLine("*");
            // Twelve column names follow the C80 label, each right-aligned in an eight-character
            // field. For example, "     KPC" is five spaces plus three letters, and " SELVMAX" is
            // one space plus seven letters.
            sw.WriteLine("C80   IS3DO  ISR3DO   NP3DO     KPC    NWGG   I3DMI   I3DMA   J3DMI   J3DMA   I3DRW SELVMAX BELVMIN");

            header = sw.ToString();
        }

        /// <summary>
        /// Model-independent. The five column names on the last line cover the variable id, its
        /// activation switch, its scaling mode and the two scale bounds.
        /// </summary>
        public static void CardHeader_C81(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            // Changed for EEMS10
            sw.WriteLine(strSeparator);
            sw.WriteLine("C81 OUTPUT ACTIVATION AND SCALES FOR 3D FIELD OUTPUT");
            sw.WriteLine("*");
            sw.WriteLine("*  VARIABLE:     DUMMY VARIABLE ID (DO NOT CHANGE ORDER)");
            sw.WriteLine("*  IS3(VARID): 1 TO ACTIVATE THIS VARIABLE");
            // JS3 takes values 0 to 3. Each value's explanation continues on indented lines, and
            // the option for value 3 notes a dependence on IS3DO and ISR3DO from card C80.
            sw.WriteLine("*  JS3(VARID): 0 FOR NO SCALING OF THIS VARIABLE");
            sw.WriteLine("*              1 FOR AUTO SCALING OF THIS VARIABLE OVER RANGE 0<VAL<255");
            sw.WriteLine("*                AUTO SCALES FOR EACH FRAME OUTPUT IN FILES OUT3D.DIA AND");
            sw.WriteLine("*                ROUT3D.DIA  OUTPUT IN I4 FORMAT");
            sw.WriteLine("*              2 FOR SCALING SPECIFIED IN NEXT TWO COLUMNS WITH OUTPUT");
            sw.WriteLine("*                DEFINED OVER RANGE  0<VAL<255 AND WRITTEN IN I4 FORMAT");
            sw.WriteLine("*              3 FOR MULTIPLIER SCALING BY MAX SCALE VALUE WITH OUTPUT");
            sw.WriteLine("*                WRITTEN IN F7.2 FORMAT (IS3DO AND ISR3DO MUST BE 1)");
            sw.WriteLine("*");
            sw.WriteLine("C81 VARIABLE    IS3D    JS3D    SMAX    SMIN");

            header = sw.ToString();
        }

        /// <summary>
        /// Model-independent, with five columns named on the final line in the order the fields are
        /// described.
        /// </summary>
        public static void CardHeader_C82(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            // Changed for EEMS10
            sw.WriteLine(strSeparator);
            sw.WriteLine("C82 INPLACE HARMONIC ANALYSIS PARAMETERS");
            sw.WriteLine("*");
            sw.WriteLine("*  ISLSHA:  1 FOR IN PLACE LEAST SQUARES HARMONIC ANALYSIS");
            sw.WriteLine("*  MLLSHA:  NUMBER OF LOCATIONS FOR LSHA");
            sw.WriteLine("*  NTCLSHA: LENGTH OF LSHA IN INTEGER NUMBER OF REFERENCE TIME PERIODS");
            sw.WriteLine("*  ISLSTR:  1 FOR TREND REMOVAL");
            sw.WriteLine("*  ISHTA :  1 FOR SINGLE TREF PERIOD SURFACE ELEV ANALYSIS");
            // Written verbatim as an ordinary comment line between the field list and the
            // column-name line.
            sw.WriteLine("*                    90");

            sw.WriteLine("C82  ISLSHA  MLLSHA NTCLSHA  ISLSTR   ISHTA");

            header = sw.ToString();
        }

        /// <summary>
        /// Model-independent. The seven columns are two cell indices, four one-to-enable analysis
        /// switches, and a character location label.
        /// </summary>
        public static void CardHeader_C83(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            // Changed for EEMS10
            sw.WriteLine(strSeparator);
            sw.WriteLine("C83 HARMONIC ANALYSIS LOCATIONS AND SWITCHES");
            sw.WriteLine("*");
            sw.WriteLine("*  ILLSHA:   I CELL INDEX");
            sw.WriteLine("*  JLLSHA:   J CELL INDEX");
            sw.WriteLine("*  LSHAP:  1 FOR ANALYSIS OF SURFACE ELEVATION");
            sw.WriteLine("*  LSHAB:  1 FOR ANALYSIS OF SALINITY");
            sw.WriteLine("*  LSHAUE: 1 FOR ANALYSIS OF EXTERNAL MODE HORIZONTAL VELOCITY");
            sw.WriteLine("*  LSHAU:  1 FOR ANALYSIS OF HORIZONTAL VELOCITY IN EVERY LAYER");
            sw.WriteLine("*  CLSL:     LOCATION AS A CHARACTER VARIABLE");
            sw.WriteLine("*");
            sw.WriteLine("C83  ILLSHA  JLLSHA   LSHAP   LSHAB  LSHAUE   LSHAU    CLSL");

            header = sw.ToString();
        }

        /// <summary>
        /// Model-independent. The seven column names appear in the same order as the field
        /// descriptions above them.
        /// </summary>
        public static void CardHeader_C84(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            // Changed for EEMS10
            sw.WriteLine(strSeparator);
            sw.WriteLine("C84 CONTROLS FOR WRITING TO TIME SERIES FILES");
            sw.WriteLine("*");
            sw.WriteLine("*  ISTMSR:  1 OR 2 TO WRITE TIME SERIES OF SURF ELEV, VELOCITY, NET");
            sw.WriteLine("*           INTERNAL AND EXTERNAL MODE VOLUME SOURCE-SINKS, AND");
            sw.WriteLine("*           CONCENTRATION VARIABLES,  2 APPENDS EXISTING TIME SERIES FILES");
            sw.WriteLine("*  MLTMSR:  NUMBER HORIZONTAL LOCATIONS TO WRITE TIME SERIES OF SURF ELEV,");
            sw.WriteLine("*           VELOCITY, AND CONCENTRATION VARIABLES");
            // The label is joined to the surrounding text with string concatenation. The result
            // reads the same as a single literal, ending in "(Inactive)".
            sw.WriteLine("*  NBTMSR:  TIME STEP TO BEGIN WRITING TO TIME SERIES FILES (" + "Inactive" + ")");
            sw.WriteLine("*  NSTMSR:  TIME STEP TO STOP WRITING TO TIME SERIES FILES (" + "Inactive" + ")");
            sw.WriteLine("*  NWTMSR:  NUMBER OF TIME STEPS TO SKIP BETWEEN OUTPUT");
            sw.WriteLine("*  NTSSTSP: NUMBER OF TIME SERIES START-STOP SCENARIOS,  1 OR GREATER");
            sw.WriteLine("*  TCTMSR:  UNIT CONVERSION FOR TIME SERIES TIME.  FOR SECONDS, MINUTES,");
            sw.WriteLine("*           HOURS,DAYS USE 1.0, 60.0, 3600.0, 86400.0 RESPECTIVELY");
            sw.WriteLine("*");
            sw.WriteLine("*");
            sw.WriteLine("C84  ISTMSR  MLTMSR  NBTMSR  NSTMSR  NWTMSR NTSSTSP   TCTMSR");

            header = sw.ToString();
        }

        /// <summary>
        /// Shares its title line with C84, C86 and C87, so only the C85 label and the two fields
        /// tell it apart in the written file.
        /// </summary>
        public static void CardHeader_C85(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            // Changed for EEMS10
            sw.WriteLine(strSeparator);
            sw.WriteLine("C85 CONTROLS FOR WRITING TO TIME SERIES FILES");
            sw.WriteLine("*");
            // The bound for the scenario number is written in the Fortran-style relational
            // notation used throughout these headers.
            sw.WriteLine("*  ITSSS:   START-STOP SCENARIO NUMBER 1.GE.ISSS.LE.NTSSTSP");
            sw.WriteLine("*  MTSSTSP: NUMBER OF STOP-START PAIRS FOR SCENARIO ISSS");
            sw.WriteLine("*");
            sw.WriteLine("C85 ITSSS MTSSTSP");

            header = sw.ToString();
        }

        /// <summary>
        /// Model-independent. It describes four per-scenario fields, and its column line also names
        /// a COMMENT column after them.
        /// </summary>
        public static void CardHeader_C86(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            // Changed for EEMS10
            sw.WriteLine(strSeparator);
            sw.WriteLine("C86 CONTROLS FOR WRITING TO TIME SERIES FILES");
            sw.WriteLine("*");
            sw.WriteLine("*  ITSSS:  START-STOP SCENARIO NUMBER 1.GE.ISSS.LE.NTSSTSP");
            sw.WriteLine("*  MTSSS:  NUMBER OF STOP-START PAIRS FOR SCENARIO ISSS");
            sw.WriteLine("*  TSSTRT: STARTING TIME FOR SCENARIO ITSSS, SAVE INTERVAL MTSSS");
            sw.WriteLine("*  TSSTOP: STOPPING TIME FOR SCENARIO ITSSS, SAVE INTERVAL MTSSS");
            // Written verbatim as a comment line just before the column names.
            sw.WriteLine("*                   -1000.");
            sw.WriteLine("C86    ISSS   MTSSS  TSSTRT  TSSTOP   COMMENT");

            header = sw.ToString();
        }

        /// <summary>
        /// Model-independent. The twelve column names on the last line appear in exactly the order
        /// of the twelve field descriptions.
        /// </summary>
        public static void CardHeader_C87(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            // Changed for EEMS10
            sw.WriteLine(strSeparator);
            sw.WriteLine("C87 CONTROLS FOR WRITING TO TIME SERIES FILES");
            sw.WriteLine("*");
            sw.WriteLine("*  ILTS:    I CELL INDEX");
            sw.WriteLine("*  JLTS:    J CELL INDEX");
            sw.WriteLine("*  NTSSSS:  WRITE SCENARIO FOR THIS LOCATION");
            sw.WriteLine("*  MTSP:  1 FOR TIME SERIES OF SURFACE ELEVATION");
            sw.WriteLine("*  MTSC:  1 FOR TIME SERIES OF TRANSPORTED CONCENTRATION VARIABLES");
            sw.WriteLine("*  MTSA:  1 FOR TIME SERIES OF EDDY VISCOSITY AND DIFFUSIVITY");
            sw.WriteLine("*  MTSUE: 1 FOR TIME SERIES OF EXTERNAL MODE HORIZONTAL VELOCITY");
            sw.WriteLine("*  MTSUT: 1 FOR TIME SERIES OF EXTERNAL MODE HORIZONTAL TRANSPORT");
            sw.WriteLine("*  MTSU:  1 FOR TIME SERIES OF HORIZONTAL VELOCITY IN EVERY LAYER");
            sw.WriteLine("*  MTSQE: 1 FOR TIME SERIES OF NET EXTERNAL MODE VOLUME SOURCE/SINK");
            sw.WriteLine("*  MTSQ:  1 FOR TIME SERIES OF NET EXTERNAL MODE VOLUME SOURCE/SINK");
            sw.WriteLine("*  CLTS:    LOCATION AS A CHARACTER VARIABLE");
            sw.WriteLine("*");
            // The column names keep the eight-character right-aligned layout, from "    ILTS"
            // through "    CLTS".
            sw.WriteLine("C87    ILTS    JLTS  NTSSSS    MTSP    MTSC    MTSA   MTSUE   MTSUT    MTSU   MTSQE    MTSQ    CLTS");

            header = sw.ToString();
        }

        /// <summary>
        /// The two branches here describe different contents under the same C88 label. With
        /// IsEFDC_GVC, the text covers five vertical-profile extraction fields; otherwise it covers
        /// a single HFREOUT switch. A maintainer changing either wording must keep the column line
        /// in step with its own branch.
        /// </summary>
        public static void CardHeader_C88(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            
            if (model.IsEFDC_GVC)
            {
                // Changed for EEMS10
                sw.WriteLine(strSeparator);
                sw.WriteLine("C88 CONTROLS FOR EXTRACTING INSTANTANEOUS VERTICAL SCALAR FIELD PROFILES");
                sw.WriteLine("*");
                sw.WriteLine("*  ISVSFP: 1 FOR EXTRACTING INSTANTANEOUS VERTICAL FIELD PROFILES");
                sw.WriteLine("*  MDVSFP: MAXIMUM NUMBER OF DEPTHS FOR SAMPLING VALUES");
                sw.WriteLine("*  MLVSFP: NUMBER OF HORIZONTAL SPACE-TIME LOCATION PAIRS TO BE SAMPLED");
                sw.WriteLine("*  TMVSFP: MULTIPLIER TO CONVERT SAMPLING TIMES TO SECONDS");
                sw.WriteLine("*  TAVSFP: ADDITIVE ADJUSTMENT TO SAMPLING TIME BEFORE CONVERSION TO SEC");
                sw.WriteLine("*");
                sw.WriteLine("C88  ISVSFP  MDVSFP  MLVSFP  TMVSFP  TAVSFP");
            }
            else
            {
                // Changed for EEMS10
                sw.WriteLine(strSeparator);
                sw.WriteLine("C88  High frequency output for specific locations and times");
                sw.WriteLine("*");
                sw.WriteLine("* HFREOUT:  1 use high frequency dates for output");
                sw.WriteLine("*           0 specific output option is not used");
                sw.WriteLine("*");
                sw.WriteLine("C88 HFREOUT");
            }

            header = sw.ToString();
        }

        /// <summary>
        /// The separator is written before the branch, so both outcomes start alike. Only the
        /// descriptions change; the column line is identical in both.
        /// </summary>
        public static void CardHeader_C89(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            // Changed for EEMS10
            sw.WriteLine(strSeparator);

            // When IsEFDC_GVC is true, the two fields give a sampling-depth index and a depth
            // below the surface in meters; otherwise both are marked NOT USED.
            if (model.IsEFDC_GVC)
            {
                sw.WriteLine("C89 SAMPLING DEPTHS FOR EXTRACTING INST VERTICAL SCALAR FIELD PROFILES");
                sw.WriteLine("*");
                sw.WriteLine("*  MMDVSFP: MTH SAMPLING DEPTH");
                sw.WriteLine("*  DMSFP:   SAMPLING DEPTH BELOW SURFACE, IN METERS");
                sw.WriteLine("*");
                sw.WriteLine("C89 MMDVSFP  DMVSFP");
            }
            else
            {
                sw.WriteLine("C89 NOT USED");
                sw.WriteLine("*");
                sw.WriteLine("*  MMDVSFP:  NOT USED");
                sw.WriteLine("*  DMSFP:    NOT USED");
                sw.WriteLine("*");
                sw.WriteLine("C89 MMDVSFP  DMVSFP");
            }

            header = sw.ToString();
        }

        /// <summary>
        /// Follows the same pattern as C89. The separator and column line are shared, and
        /// IsEFDC_GVC chooses between real field descriptions and NOT USED markers for the four
        /// columns.
        /// </summary>
        public static void CardHeader_C90(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            // Changed for EEMS10
            sw.WriteLine(strSeparator);

            if (model.IsEFDC_GVC)
            {
                sw.WriteLine("C90 HORIZONTAL SPACE-TIME LOCATIONS FOR SAMPLING");
                sw.WriteLine("*");
                sw.WriteLine("*  MMLVSFP: MTH SPACE TIME SAMPLING LOCATION");
                sw.WriteLine("*  TIMVSFP: SAMPLING TIME");
                sw.WriteLine("*  IVSFP:   I HORIZONTAL LOCATON INDEX");
                sw.WriteLine("*  JVSFP:   J HORIZONTAL LOCATON INDEX");
                sw.WriteLine("*");
                sw.WriteLine("C90 MMLVSFP TIMVSFP   IVSFP   JVSFP");
            }
            else
            {
                sw.WriteLine("C90 NOT USED");
                sw.WriteLine("*");
                sw.WriteLine("*  MMLVSFP: NOT USED");
                sw.WriteLine("*  TIMVSFP: NOT USED");
                sw.WriteLine("*  IVSFP:   NOT USED");
                sw.WriteLine("*  JVSFP:   NOT USED");
                sw.WriteLine("*");
                sw.WriteLine("C90 MMLVSFP TIMVSFP   IVSFP   JVSFP");
            }

            header = sw.ToString();
        }

        /// <summary>
        /// Produces text only when IsEFDC_GVC is false. When it is true, nothing is written, and
        /// the untouched StringWriter yields an empty string, so the caller gets an empty header
        /// rather than null.
        /// </summary>
        public static void CardHeader_C91(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            // The same negated test guards C91A, C91B and C91C, so for a given model all four of
            // these headers are either written in full or all returned empty.
            if (!model.IsEFDC_GVC)
            {
                // Changed for EEMS10
                sw.WriteLine(strSeparator);
                sw.WriteLine("C91 OPTIONS FOR GENERATION OF NETCDF FILE(S)");
                sw.WriteLine("*");
                sw.WriteLine("*  NCDFOUT:         OPTION FOR NETCDF EXPORT");
                sw.WriteLine("*               =1  GENERATE NETCDF FILE NC");
                sw.WriteLine("*               =0  NO GENERATION");

                // DEFLEV is described as a compression level bounded from 0 to 9.
                sw.WriteLine("*  DEFLEV:          LEVEL OF COMPRESSION OF NETCDF FILE FROM 0 TO 9");

                sw.WriteLine("*  ROTA:        =1  ROTATING 2D VELOCITY FIELD TO THE TRUE EAST AND TRUE NORTH");
                sw.WriteLine("*               =0  NO ROTATION TO TRUE EAST AND TRUE NORTH");

                sw.WriteLine("*  UTMZ:            UTM ZONE");
                // UTMZ is signed: a positive value selects the northern hemisphere, a negative one
                // the southern, and zero means ignore.
                sw.WriteLine("*                   >0 FOR NORTHERN HEMISPHERE; <0 FOR SOUTHERN HEMISPHERE, 0 TO IGNORE");

                // BASEDATE and BASETIME must contain no blanks, presumably because blanks would
                // split them into separate fields on the card line; PROJ carries the same no-blank
                // rule plus a twenty-character limit.
                sw.WriteLine("*  BASEDATE:        YYYY-MM-DD (NO BLANK)");
                sw.WriteLine("*  BASETIME:        HH:MM:SS   (NO BLANK)");

                sw.WriteLine("*  PROJ:            PROJECT NAME IS A STRING OF MAXIMUM LENGTH 20");
                sw.WriteLine("*                   WITHOUT ANY BLANKS");
                sw.WriteLine("*");
                // Nine column names follow the C91 label, in the order the values are laid out on
                // the card line.
                sw.WriteLine("C91 NCDFOUT  DEFLEV    ROTA     BLK    UTMZ   HREST   BASEDATE BASETIME    PROJ");
            }

            header = sw.ToString();
        }

        /// <summary>
        /// Gated exactly like C91. The four fields select single versus daily files, the start and
        /// end julian days, and the write interval in minutes.
        /// </summary>
        public static void CardHeader_C91A(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            if (!model.IsEFDC_GVC)
            {
                sw.WriteLine(strSeparator);
                sw.WriteLine("C91A OPTIONS FOR NETCDF OUTPUT");
                sw.WriteLine("*");
                sw.WriteLine("*  TYPE       File creation option");
                sw.WriteLine("*               =1:  Single file");
                sw.WriteLine("*               =0:  Multiple daily files");

                sw.WriteLine("*  BEGIN             Start julian day of writing netcdf file");

                sw.WriteLine("*  END               End julian day of writing netcdf file");

                sw.WriteLine("*  NCFREQ            Interval of writing netcdf file in minutes");

                // Four column names follow the C91A label; like the other labels, it is written in
                // upper case.
                sw.WriteLine("C91A   TYPE   BEGIN     END  NCFREQ");
            }

            header = sw.ToString();
        }

        /// <summary>
        /// Gated like C91. The header describes 25 on/off switches, one per numbered column on the
        /// final line.
        /// </summary>
        public static void CardHeader_C91B(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            if (!model.IsEFDC_GVC)
            {
                sw.WriteLine(strSeparator);
                sw.WriteLine("C91B OPTIONS FOR NETCDF OUTPUT");
                sw.WriteLine("*");
                // The range 1 to 25 in this description matches the 25 numbered columns written at
                // the end of the header.
                sw.WriteLine("*  IS_NC_OUT(I)   OPTION FOR OUTPUT, I=1:25");
                sw.WriteLine("*                 = 0: NO");
                sw.WriteLine("*                 = 1: YES");

                sw.WriteLine("*");
                // The next four comment rows stack one letter per row above each index column, at
                // a three-character pitch starting at the sixth character. Each letter therefore
                // sits over the last digit of its number on the C91B line, and editing a column
                // means keeping that alignment across all five rows.
                sw.WriteLine("*     G  S  W  W  P  R  E  G  S  W  J  D  T  B  I  S  D  S  S  B  B  B  B  T  B");
                sw.WriteLine("*     R  H  A  I  R  A  V  W  T  /  E  R  E  T  C  A  Y  E  N  E  S  S  L  O  T");
                sw.WriteLine("*     I  E  V  N  E  I  A  A  R  R  T  I  M  E  E  L  E  D  D  L  E  N  O  X  O");
                sw.WriteLine("*     D  A  E  D  S  N  P  T  U  E  P  F  P  M     T           V  D  D  A     X");
                // The index row sets the column positions the letter rows above are aligned to. It
                // runs from 1 to 25 with single-digit and two-digit numbers alike ending on the
                // same three-character grid.
                sw.WriteLine("C91B  1  2  3  4  5  6  7  8  9 10 11 12 13 14 15 16 17 18 19 20 21 22 23 24 25");
            }

            header = sw.ToString();
        }

        /// <summary>
        /// Gated like C91. The header describes five on/off switches whose meaning comes from the
        /// position of the value on the card.
        /// </summary>
        public static void CardHeader_C91C(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            if (!model.IsEFDC_GVC)
            {
                sw.WriteLine(strSeparator);
                sw.WriteLine("C91C OPTIONS FOR ARRAY OUT OUTPUT");
                sw.WriteLine("*");
                // The range 1 to 5 here corresponds, in order, to the five names on the C91C
                // column line: INVAR, HYD, TURB, HEAT and WQ.
                sw.WriteLine("*  IS_ARRAY_OUT(I)  OPTION FOR OUTPUT, I=1:5");
                sw.WriteLine("*                 = 0: NO");
                sw.WriteLine("*                 = 1: YES");

                sw.WriteLine("*");
                sw.WriteLine("C91C  INVAR  HYD    TURB   HEAT   WQ");
            }

            header = sw.ToString();
        }
    }
}
