/*
 * Builds the fixed text headers written ahead of the concentration boundary cards C47 through C66A
 * of a model input file. Each method fills a fresh StringWriter with the class separator, a title
 * line, asterisk-prefixed field descriptions and a final column-label line, then returns the whole
 * text through its out parameter. The cards repeat in groups for each boundary side (south, west,
 * east, north): a location card, then bottom and surface cards for transport values and for
 * sediment values. TransportHeader or SedimentHeader supplies the value cards' column lines, given
 * the model, the card name and the format. The EEMS85 format drops the group ID text, and the
 * methods share no state, so they can be called in any order.
 */
using System.IO;

namespace EVRALIX.EFDC
{
    public partial class MasterCards
    {
        /// <summary>
        /// Writes the south-boundary location card header. Its text depends only on fileFormat:
        /// EEMS85 gets a column line that ends after the non-cohesive sediment series column, and
        /// any other format, including the EEMS10 default, gets a GRPID description plus a GRPID
        /// column and a trailing ID marker.
        /// </summary>
        public static void CardHeader_C47(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            // A new writer on each call keeps headers independent of one another. The text builds
            // up in memory and is read out once, at the end.
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C47 LOCATION OF CONC BC'S ON SOUTH BOUNDARIES");
            sw.WriteLine("*");
            sw.WriteLine("*  ICBS:    I CELL INDEX");
            sw.WriteLine("*  JCBS:    J CELL INDEX");
            sw.WriteLine("*  NTSCRS:  NUMBER OF TIME STEPS TO RECOVER SPECIFIED VALUES ON CHANGE");
            sw.WriteLine("*           TO INFLOW FROM OUTFLOW");
            sw.WriteLine("*  NSSERS:  SOUTH BOUNDARY CELL SALINITY TIME SERIES ID NUMBER");
            sw.WriteLine("*  NTSERS:  SOUTH BOUNDARY CELL TEMPERATURE TIME SERIES ID NUMBER");
            sw.WriteLine("*  NDSERS:  SOUTH BOUNDARY CELL DYE CONC TIME SERIES ID NUMBER");
            sw.WriteLine("*  NSFSERS: SOUTH BOUNDARY CELL SHELLFISH LARVAE TIME SERIES ID NUMBER");
            sw.WriteLine("*  NTXSERS: SOUTH BOUNDARY CELL TOXIC CONTAMINANT CONC TIME SERIES ID NUM.");
            sw.WriteLine("*  NSDSERS: SOUTH BOUNDARY CELL COHESIVE SED CONC TIME SERIES ID NUMBER");
            sw.WriteLine("*  NSNSERS: SOUTH BOUNDARY CELL NON-COHESIVE SED CONC TIME SERIES ID NUMBER");
            // Only an exact match with EEMS85 selects the shorter layout. Every other enum value
            // takes the else branch, so a format added to the enum later would get the GRPID
            // layout unless it is handled here.
            if (fileFormat == Constants.Enums.InputFormat.EEMS85)
            {
                // A C line sits directly before the column labels in both branches of this card.
                // The west, east and north location cards put an asterisk line in that position.
                sw.WriteLine("C");
                sw.WriteLine("C47    IBBS    JBBS  NTSCRS  NSSERS  NTSERS  NDSERS NSFSERS NTXSERS NSDSERS NSNSERS       ");
            }
            else
            {
                // The GRPID description is written before the C line, so the whole field list
                // stays above the column labels.
                sw.WriteLine("*    GRPID: ID NUMBER OF BOUNDARY GROUP");
                sw.WriteLine("C");
                sw.WriteLine("C47    IBBS    JBBS  NTSCRS  NSSERS  NTSERS  NDSERS NSFSERS NTXSERS NSDSERS NSNSERS      GRPID ! ID");
            }
            // The text ends with the newline from the last WriteLine, so anything a caller appends
            // begins on a fresh line after the column labels.
            header = sw.ToString();
        }

        /// <summary>
        /// Writes the header for time-constant bottom-layer values on south concentration
        /// boundaries: salinity, temperature, dye, shellfish larvae and toxics. The column line is
        /// not fixed here; TransportHeader builds it.
        /// </summary>
        public static void CardHeader_C48(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C48 TIME CONSTANT BOTTOM CONC ON SOUTH CONC BOUNDARIES");
            sw.WriteLine("*");
            sw.WriteLine("*    SAL: ULTIMATE INFLOWING BOTTOM LAYER SALINITY");
            sw.WriteLine("*    TEM: ULTIMATE INFLOWING BOTTOM LAYER TEMPERATURE");
            sw.WriteLine("*    DYE: ULTIMATE INFLOWING BOTTOM LAYER DYE CONCENTRATION");
            sw.WriteLine("*    SFL: ULTIMATE INFLOWING BOTTOM LAYER SHELLFISH LARVAE CONCENTRATION");
            sw.WriteLine("*    TOX: NTOX ULTIMATE INFLOWING BOTTOM LAYER TOXIC CONTAMINANT");
            sw.WriteLine("*         CONCENTRATIONS NTOX VALUES TOX(N), N=1,NTOX");
            // This test is the reverse of the location cards' check. The GRPID line is added for
            // every format except EEMS85, which is the same set of formats that gets a GRPID
            // column on the location card.
            if (fileFormat != Constants.Enums.InputFormat.EEMS85)
            {
                sw.WriteLine("*  GRPID: ID NUMBER OF BOUNDARY GROUP");
            }
            sw.WriteLine("*");
            // TransportHeader gets the card name and format, so one routine serves every transport
            // value card. Its result goes out with one more line break and is the last part of the
            // header.
            sw.WriteLine(TransportHeader(model, "C48", fileFormat));
            header = sw.ToString();
        }

        /// <summary>
        /// Writes the south-boundary bottom-layer sediment header. It uses the same layout as the
        /// transport cards, but describes cohesive and non-cohesive sediment values and takes its
        /// column line from SedimentHeader.
        /// </summary>
        public static void CardHeader_C49(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C49 TIME CONSTANT BOTTOM CONC ON SOUTH CONC BOUNDARIES");
            sw.WriteLine("*");
            sw.WriteLine("*    SED: NSED ULTIMATE INFLOWING BOTTOM LAYER COHESIVE SEDIMENT");
            sw.WriteLine("*         CONCENTRATIONS  FIRST NSED VALUES SED(N), N=1,NSND");
            sw.WriteLine("*    SND: NSND ULTIMATE INFLOWING BOTTOM LAYER NON-COHESIVE SEDIMENT");
            sw.WriteLine("*         CONCENTRATIONS LAST NSND VALUES SND(N), N=1,NSND");
            // With EEMS85 the text runs: separator, title, asterisk, four description lines,
            // asterisk, then the SedimentHeader output. Any other format adds the GRPID line
            // before the last asterisk, which makes the header one line longer.
            if (fileFormat != Constants.Enums.InputFormat.EEMS85)
            {
                sw.WriteLine("*  GRPID: ID NUMBER OF BOUNDARY GROUP");
            }
            sw.WriteLine("*");
            // The card name "C49" is passed through, so the column line that SedimentHeader
            // returns is built for this card and not for another sediment card.
            sw.WriteLine(SedimentHeader(model, "C49", fileFormat));
            header = sw.ToString();
        }

        /// <summary>
        /// Writes the south-boundary surface-layer transport header. It matches the bottom-layer
        /// card apart from the card number and the word SURFACE in the descriptions, so edits to
        /// one are usually needed in the other.
        /// </summary>
        public static void CardHeader_C50(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C50 TIME CONSTANT SURFACE CONC ON SOUTH CONC BOUNDARIES");
            sw.WriteLine("*");
            sw.WriteLine("*    SAL: ULTIMATE INFLOWING SURFACE LAYER SALINITY");
            sw.WriteLine("*    TEM: ULTIMATE INFLOWING SURFACE LAYER TEMPERATURE");
            sw.WriteLine("*    DYE: ULTIMATE INFLOWING SURFACE LAYER DYE CONCENTRATION");
            sw.WriteLine("*    SFL: ULTIMATE INFLOWING SURFACE LAYER SHELLFISH LARVAE CONCENTRATION");
            sw.WriteLine("*    TOX: NTOX ULTIMATE INFLOWING SURFACE LAYER TOXIC CONTAMINANT");
            sw.WriteLine("*         CONCENTRATIONS NTOX VALUES TOX(N), N=1,NTOX");
            // The GRPID description depends on the format in the same way as on every other value
            // card in this group.
            if (fileFormat != Constants.Enums.InputFormat.EEMS85)
            {
                sw.WriteLine("*  GRPID: ID NUMBER OF BOUNDARY GROUP");
            }
            sw.WriteLine("*");
            // The last line of the header is whatever TransportHeader returns for card C50.
            sw.WriteLine(TransportHeader(model, "C50", fileFormat));
            header = sw.ToString();
        }

        /// <summary>
        /// Writes the south-boundary surface-layer sediment header, which completes the south
        /// group. The column line comes from SedimentHeader under the name C51.
        /// </summary>
        public static void CardHeader_C51(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C51 TIME CONSTANT SURFACE CONC ON SOUTH CONC BOUNDARIES");
            sw.WriteLine("*");
            sw.WriteLine("*    SED: NSED ULTIMATE INFLOWING SURFACE LAYER COHESIVE SEDIMENT");
            sw.WriteLine("*         CONCENTRATIONS  FIRST NSED VALUES SED(N), N=1,NSND");
            sw.WriteLine("*    SND: NSND ULTIMATE INFLOWING SURFACE LAYER NON-COHESIVE SEDIMENT");
            sw.WriteLine("*         CONCENTRATIONS LAST NSND VALUES SND(N), N=1,NSND");
            // Formats other than EEMS85 document the group ID column before the closing asterisk
            // line.
            if (fileFormat != Constants.Enums.InputFormat.EEMS85)
            {
                sw.WriteLine("*  GRPID: ID NUMBER OF BOUNDARY GROUP");
            }
            sw.WriteLine("*");
            sw.WriteLine(SedimentHeader(model, "C51", fileFormat));
            header = sw.ToString();
        }

        /// <summary>
        /// Writes the west-boundary location card header and its time series identifiers. The field
        /// list mirrors the south card, with W suffixes in place of S.
        /// </summary>
        public static void CardHeader_C52(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C52 LOCATION OF CONC BC'S ON WEST BOUNDARIES AND SERIES IDENTIFIERS");
            sw.WriteLine("*");
            sw.WriteLine("*  ICBW:    I CELL INDEX");
            sw.WriteLine("*  JCBW:    J CELL INDEX");
            sw.WriteLine("*  NTSCRW:  NUMBER OF TIME STEPS TO RECOVER SPECIFIED VALUES ON CHANGE");
            sw.WriteLine("*           TO INFLOW FROM OUTFLOW");
            sw.WriteLine("*  NSSERW:  WEST BOUNDARY CELL SALINITY TIME SERIES ID NUMBER");
            sw.WriteLine("*  NTSERW:  WEST BOUNDARY CELL TEMPERATURE TIME SERIES ID NUMBER");
            sw.WriteLine("*  NDSERW:  WEST BOUNDARY CELL DYE CONC TIME SERIES ID NUMBER");
            sw.WriteLine("*  NSFSERW: WEST BOUNDARY CELL SHELLFISH LARVAE TIME SERIES ID NUMBER");
            sw.WriteLine("*  NTXSERW: WEST BOUNDARY CELL TOXIC CONTAMINANT CONC TIME SERIES ID NUM.");
            sw.WriteLine("*  NSDSERW: WEST BOUNDARY CELL COHESIVE SED CONC TIME SERIES ID NUMBER");
            sw.WriteLine("*  NSNSERW: WEST BOUNDARY CELL NON-COHESIVE SED CONC TIME SERIES ID NUMBER");
            // In both branches of this card, an asterisk line comes before the column labels,
            // where the south card uses a C line.
            if (fileFormat == Constants.Enums.InputFormat.EEMS85)
            {
                sw.WriteLine("*");
                // The EEMS85 column line ends in padding spaces after NSNSERW and has no GRPID
                // column.
                sw.WriteLine("C52    IBBW    JBBW  NTSCRW  NSSERW  NTSERW  NDSERW NSFSERW NTXSERW NSDSERW NSNSERW       ");
            }
            else
            {
                sw.WriteLine("*    GRPID: ID NUMBER OF BOUNDARY GROUP");
                sw.WriteLine("*");
                // Any non-EEMS85 format adds the GRPID column and the trailing ID marker to the
                // column labels.
                sw.WriteLine("C52    IBBW    JBBW  NTSCRW  NSSERW  NTSERW  NDSERW NSFSERW NTXSERW NSDSERW NSNSERW      GRPID ! ID");
            }
            header = sw.ToString();
        }

        /// <summary>
        /// Writes the west-boundary bottom-layer transport header. TransportHeader receives "C53"
        /// and so builds the column line for this card.
        /// </summary>
        public static void CardHeader_C53(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C53 TIME CONSTANT BOTTOM CONC ON WEST CONC BOUNDARIES");
            sw.WriteLine("*");
            sw.WriteLine("*    SAL: ULTIMATE INFLOWING BOTTOM LAYER SALINITY");
            sw.WriteLine("*    TEM: ULTIMATE INFLOWING BOTTOM LAYER TEMPERATURE");
            sw.WriteLine("*    DYE: ULTIMATE INFLOWING BOTTOM LAYER DYE CONCENTRATION");
            sw.WriteLine("*    SFL: ULTIMATE INFLOWING BOTTOM LAYER SHELLFISH LARVAE CONCENTRATION");
            sw.WriteLine("*    TOX: NTOX ULTIMATE INFLOWING BOTTOM LAYER TOXIC CONTAMINANT");
            sw.WriteLine("*         CONCENTRATIONS NTOX VALUES TOX(N), N=1,NTOX");
            // The GRPID text is included for every format except EEMS85.
            if (fileFormat != Constants.Enums.InputFormat.EEMS85)
            {
                sw.WriteLine("*  GRPID: ID NUMBER OF BOUNDARY GROUP");
            }
            sw.WriteLine("*");
            sw.WriteLine(TransportHeader(model, "C53", fileFormat));
            header = sw.ToString();
        }

        /// <summary>
        /// Writes the west-boundary bottom-layer sediment header. SedimentHeader builds the column
        /// line from the model, the card name C54 and the format.
        /// </summary>
        public static void CardHeader_C54(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C54 TIME CONSTANT BOTTOM CONC ON WEST CONC BOUNDARIES");
            sw.WriteLine("*");
            sw.WriteLine("*    SED: NSED ULTIMATE INFLOWING BOTTOM LAYER COHESIVE SEDIMENT");
            sw.WriteLine("*         CONCENTRATIONS  FIRST NSED VALUES SED(N), N=1,NSND");
            sw.WriteLine("*    SND: NSND ULTIMATE INFLOWING BOTTOM LAYER NON-COHESIVE SEDIMENT");
            sw.WriteLine("*         CONCENTRATIONS LAST NSND VALUES SND(N), N=1,NSND");
            if (fileFormat != Constants.Enums.InputFormat.EEMS85)
            {
                sw.WriteLine("*  GRPID: ID NUMBER OF BOUNDARY GROUP");
            }
            sw.WriteLine("*");
            // This column line is written last, so anything the caller appends after the header
            // follows it directly.
            sw.WriteLine(SedimentHeader(model, "C54", fileFormat));
            header = sw.ToString();
        }

        /// <summary>
        /// Writes the west-boundary surface-layer transport header: the C55 counterpart of the
        /// bottom-layer card C53.
        /// </summary>
        public static void CardHeader_C55(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C55 TIME CONSTANT SURFACE CONC ON WEST CONC BOUNDARIES");
            sw.WriteLine("*");
            sw.WriteLine("*    SAL: ULTIMATE INFLOWING SURFACE LAYER SALINITY");
            sw.WriteLine("*    TEM: ULTIMATE INFLOWING SURFACE LAYER TEMPERATURE");
            sw.WriteLine("*    DYE: ULTIMATE INFLOWING SURFACE LAYER DYE CONCENTRATION");
            sw.WriteLine("*    SFL: ULTIMATE INFLOWING SURFACE LAYER SHELLFISH LARVAE CONCENTRATION");
            sw.WriteLine("*    TOX: NTOX ULTIMATE INFLOWING SURFACE LAYER TOXIC CONTAMINANT");
            sw.WriteLine("*         CONCENTRATIONS NTOX VALUES TOX(N), N=1,NTOX");
            if (fileFormat != Constants.Enums.InputFormat.EEMS85)
            {
                sw.WriteLine("*  GRPID: ID NUMBER OF BOUNDARY GROUP");
            }
            sw.WriteLine("*");
            // The card name passed here has to match the title line above; a mismatched name would
            // pair this card's title with another card's column line.
            sw.WriteLine(TransportHeader(model, "C55", fileFormat));
            header = sw.ToString();
        }

        /// <summary>
        /// Writes the west-boundary surface-layer sediment header, which completes the west group
        /// with the same four-card pattern as the south group.
        /// </summary>
        public static void CardHeader_C56(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C56 TIME CONSTANT SURFACE CONC ON WEST CONC BOUNDARIES");
            sw.WriteLine("*");
            sw.WriteLine("*    SED: NSED ULTIMATE INFLOWING SURFACE LAYER COHESIVE SEDIMENT");
            sw.WriteLine("*         CONCENTRATIONS  FIRST NSED VALUES SED(N), N=1,NSND");
            sw.WriteLine("*    SND: NSND ULTIMATE INFLOWING SURFACE LAYER NON-COHESIVE SEDIMENT");
            sw.WriteLine("*         CONCENTRATIONS LAST NSND VALUES SND(N), N=1,NSND");
            // Non-EEMS85 formats document the GRPID field here.
            if (fileFormat != Constants.Enums.InputFormat.EEMS85)
            {
                sw.WriteLine("*  GRPID: ID NUMBER OF BOUNDARY GROUP");
            }
            sw.WriteLine("*");
            sw.WriteLine(SedimentHeader(model, "C56", fileFormat));
            header = sw.ToString();
        }

        /// <summary>
        /// Writes the east-boundary location card header. The field list and branch structure match
        /// the west card, with E suffixes.
        /// </summary>
        public static void CardHeader_C57(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C57 LOCATION OF CONC BC'S ON EAST BOUNDARIES AND SERIES IDENTIFIERS");
            sw.WriteLine("*");
            sw.WriteLine("*  ICBE:    I CELL INDEX");
            sw.WriteLine("*  JCBE:    J CELL INDEX");
            sw.WriteLine("*  NTSCRE:  NUMBER OF TIME STEPS TO RECOVER SPECIFIED VALUES ON CHANGE");
            sw.WriteLine("*           TO INFLOW FROM OUTFLOW");
            sw.WriteLine("*  NSSERE:  EAST BOUNDARY CELL SALINITY TIME SERIES ID NUMBER");
            sw.WriteLine("*  NTSERE:  EAST BOUNDARY CELL TEMPERATURE TIME SERIES ID NUMBER");
            sw.WriteLine("*  NDSERE:  EAST BOUNDARY CELL DYE CONC TIME SERIES ID NUMBER");
            sw.WriteLine("*  NSFSERE: EAST BOUNDARY CELL SHELLFISH LARVAE TIME SERIES ID NUMBER");
            sw.WriteLine("*  NTXSERE: EAST BOUNDARY CELL TOXIC CONTAMINANT CONC TIME SERIES ID NUM.");
            sw.WriteLine("*  NSDSERE: EAST BOUNDARY CELL COHESIVE SED CONC TIME SERIES ID NUMBER");
            sw.WriteLine("*  NSNSERE: EAST BOUNDARY CELL NON-COHESIVE SED CONC TIME SERIES ID NUMBER");
            // Both branches put an asterisk line before the column labels.
            if (fileFormat == Constants.Enums.InputFormat.EEMS85)
            {
                sw.WriteLine("*");
                // Unlike the other location cards' EEMS85 lines, this one keeps the trailing ID
                // marker but still has no GRPID column.
                sw.WriteLine("C57    IBBE    JBBE  NTSCRE  NSSERE  NTSERE  NDSERE NSFSERE NTXSERE NSDSERE NSNSERE       ! ID");
            }
            else
            {
                sw.WriteLine("*    GRPID: ID NUMBER OF BOUNDARY GROUP");
                sw.WriteLine("*");
                // Any other format adds the GRPID column before the ID marker.
                sw.WriteLine("C57    IBBE    JBBE  NTSCRE  NSSERE  NTSERE  NDSERE NSFSERE NTXSERE NSDSERE NSNSERE      GRPID ! ID");
            }
            header = sw.ToString();
        }

        /// <summary>
        /// Writes the east-boundary bottom-layer transport header. Its column line comes from
        /// TransportHeader for card C58.
        /// </summary>
        public static void CardHeader_C58(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C58 TIME CONSTANT BOTTOM CONC ON EAST CONC BOUNDARIES");
            sw.WriteLine("*");
            sw.WriteLine("*    SAL: ULTIMATE INFLOWING BOTTOM LAYER SALINITY");
            sw.WriteLine("*    TEM: ULTIMATE INFLOWING BOTTOM LAYER TEMPERATURE");
            sw.WriteLine("*    DYE: ULTIMATE INFLOWING BOTTOM LAYER DYE CONCENTRATION");
            sw.WriteLine("*    SFL: ULTIMATE INFLOWING BOTTOM LAYER SHELLFISH LARVAE CONCENTRATION");
            sw.WriteLine("*    TOX: NTOX ULTIMATE INFLOWING BOTTOM LAYER TOXIC CONTAMINANT");
            sw.WriteLine("*         CONCENTRATIONS NTOX VALUES TOX(N), N=1,NTOX");
            // The GRPID line is added for every format except EEMS85.
            if (fileFormat != Constants.Enums.InputFormat.EEMS85)
            {
                sw.WriteLine("*  GRPID: ID NUMBER OF BOUNDARY GROUP");
            }
            sw.WriteLine("*");
            sw.WriteLine(TransportHeader(model, "C58", fileFormat));
            header = sw.ToString();
        }

        /// <summary>
        /// Writes the east-boundary bottom-layer sediment header. It has four description lines, an
        /// optional GRPID line, and then the column line from SedimentHeader.
        /// </summary>
        public static void CardHeader_C59(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C59 TIME CONSTANT BOTTOM CONC ON EAST CONC BOUNDARIES");
            sw.WriteLine("*");
            sw.WriteLine("*    SED: NSED ULTIMATE INFLOWING BOTTOM LAYER COHESIVE SEDIMENT");
            sw.WriteLine("*         CONCENTRATIONS  FIRST NSED VALUES SED(N), N=1,NSND");
            sw.WriteLine("*    SND: NSND ULTIMATE INFLOWING BOTTOM LAYER NON-COHESIVE SEDIMENT");
            sw.WriteLine("*         CONCENTRATIONS LAST NSND VALUES SND(N), N=1,NSND");
            if (fileFormat != Constants.Enums.InputFormat.EEMS85)
            {
                sw.WriteLine("*  GRPID: ID NUMBER OF BOUNDARY GROUP");
            }
            sw.WriteLine("*");
            // The column line is built for card C59 in the requested format.
            sw.WriteLine(SedimentHeader(model, "C59", fileFormat));
            header = sw.ToString();
        }

        /// <summary>
        /// Writes the east-boundary surface-layer transport header: the C60 counterpart of the
        /// bottom-layer card C58.
        /// </summary>
        public static void CardHeader_C60(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C60 TIME CONSTANT SURFACE CONC ON EAST CONC BOUNDARIES");
            sw.WriteLine("*");
            sw.WriteLine("*    SAL: ULTIMATE INFLOWING SURFACE LAYER SALINITY");
            sw.WriteLine("*    TEM: ULTIMATE INFLOWING SURFACE LAYER TEMPERATURE");
            sw.WriteLine("*    DYE: ULTIMATE INFLOWING SURFACE LAYER DYE CONCENTRATION");
            sw.WriteLine("*    SFL: ULTIMATE INFLOWING SURFACE LAYER SHELLFISH LARVAE CONCENTRATION");
            sw.WriteLine("*    TOX: NTOX ULTIMATE INFLOWING SURFACE LAYER TOXIC CONTAMINANT");
            sw.WriteLine("*         CONCENTRATIONS NTOX VALUES TOX(N), N=1,NTOX");
            if (fileFormat != Constants.Enums.InputFormat.EEMS85)
            {
                sw.WriteLine("*  GRPID: ID NUMBER OF BOUNDARY GROUP");
            }
            sw.WriteLine("*");
            // TransportHeader produces the final line for card C60.
            sw.WriteLine(TransportHeader(model, "C60", fileFormat));
            header = sw.ToString();
        }

        /// <summary>
        /// Writes the east-boundary surface-layer sediment header, which completes the east group.
        /// </summary>
        public static void CardHeader_C61(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C61 TIME CONSTANT SURFACE CONC ON EAST CONC BOUNDARIES");
            sw.WriteLine("*");
            sw.WriteLine("*    SED: NSED ULTIMATE INFLOWING SURFACE LAYER COHESIVE SEDIMENT");
            sw.WriteLine("*         CONCENTRATIONS  FIRST NSED VALUES SED(N), N=1,NSND");
            sw.WriteLine("*    SND: NSND ULTIMATE INFLOWING SURFACE LAYER NON-COHESIVE SEDIMENT");
            sw.WriteLine("*         CONCENTRATIONS LAST NSND VALUES SND(N), N=1,NSND");
            if (fileFormat != Constants.Enums.InputFormat.EEMS85)
            {
                sw.WriteLine("*  GRPID: ID NUMBER OF BOUNDARY GROUP");
            }
            sw.WriteLine("*");
            // SedimentHeader supplies the column labels for card C61.
            sw.WriteLine(SedimentHeader(model, "C61", fileFormat));
            header = sw.ToString();
        }

        /// <summary>
        /// Writes the north-boundary location card header. It is the fourth location card, built
        /// the same way as the west card, with N suffixes.
        /// </summary>
        public static void CardHeader_C62(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C62 LOCATION OF CONC BC'S ON NORTH BOUNDARIES AND SERIES IDENTIFIERS");
            sw.WriteLine("*");
            sw.WriteLine("*  ICBN:    I CELL INDEX");
            sw.WriteLine("*  JCBN:    J CELL INDEX");
            sw.WriteLine("*  NTSCRN:  NUMBER OF TIME STEPS TO RECOVER SPECIFIED VALUES ON CHANGE");
            sw.WriteLine("*           TO INFLOW FROM OUTFLOW");
            sw.WriteLine("*  NSSERN:  NORTH BOUNDARY CELL SALINITY TIME SERIES ID NUMBER");
            sw.WriteLine("*  NTSERN:  NORTH BOUNDARY CELL TEMPERATURE TIME SERIES ID NUMBER");
            sw.WriteLine("*  NDSERN:  NORTH BOUNDARY CELL DYE CONC TIME SERIES ID NUMBER");
            sw.WriteLine("*  NSFSERN: NORTH BOUNDARY CELL SHELLFISH LARVAE TIME SERIES ID NUMBER");
            sw.WriteLine("*  NTXSERN: NORTH BOUNDARY CELL TOXIC CONTAMINANT CONC TIME SERIES ID NUM.");
            sw.WriteLine("*  NSDSERN: NORTH BOUNDARY CELL COHESIVE SED CONC TIME SERIES ID NUMBER");
            sw.WriteLine("*  NSNSERN: NORTH BOUNDARY CELL NON-COHESIVE SED CONC TIME SERIES ID NUMBER");
            // EEMS85 gets the shorter column line, with no GRPID column and no ID marker. Any
            // other format gets both.
            if (fileFormat == Constants.Enums.InputFormat.EEMS85)
            {
                sw.WriteLine("*");
                sw.WriteLine("C62    IBBN    JBBN  NTSCRN  NSSERN  NTSERN  NDSERN NSFSERN NTXSERN NSDSERN NSNSERN       ");
            }
            else
            {
                sw.WriteLine("*    GRPID: ID NUMBER OF BOUNDARY GROUP");
                sw.WriteLine("*");
                // The GRPID column and the ID marker follow the non-cohesive sediment series
                // column.
                sw.WriteLine("C62    IBBN    JBBN  NTSCRN  NSSERN  NTSERN  NDSERN NSFSERN NTXSERN NSDSERN NSNSERN      GRPID ! ID");
            }
            header = sw.ToString();
        }

        /// <summary>
        /// Writes the north-boundary bottom-layer transport header. TransportHeader builds the
        /// column line for card C63.
        /// </summary>
        public static void CardHeader_C63(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C63 TIME CONSTANT BOTTOM CONC ON NORTH CONC BOUNDARIES");
            sw.WriteLine("*");
            sw.WriteLine("*    SAL: ULTIMATE INFLOWING BOTTOM LAYER SALINITY");
            sw.WriteLine("*    TEM: ULTIMATE INFLOWING BOTTOM LAYER TEMPERATURE");
            sw.WriteLine("*    DYE: ULTIMATE INFLOWING BOTTOM LAYER DYE CONCENTRATION");
            sw.WriteLine("*    SFL: ULTIMATE INFLOWING BOTTOM LAYER SHELLFISH LARVAE CONCENTRATION");
            sw.WriteLine("*    TOX: NTOX ULTIMATE INFLOWING BOTTOM LAYER TOXIC CONTAMINANT");
            sw.WriteLine("*         CONCENTRATIONS NTOX VALUES TOX(N), N=1,NTOX");
            // The GRPID line is added for every format except EEMS85.
            if (fileFormat != Constants.Enums.InputFormat.EEMS85)
            {
                sw.WriteLine("*  GRPID: ID NUMBER OF BOUNDARY GROUP");
            }
            sw.WriteLine("*");
            sw.WriteLine(TransportHeader(model, "C63", fileFormat));
            header = sw.ToString();
        }

        /// <summary>
        /// Writes the north-boundary bottom-layer sediment header, with the column line for card
        /// C64 taken from SedimentHeader.
        /// </summary>
        public static void CardHeader_C64(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C64 TIME CONSTANT BOTTOM CONC ON NORTH CONC BOUNDARIES");
            sw.WriteLine("*");
            sw.WriteLine("*    SED: NSED ULTIMATE INFLOWING BOTTOM LAYER COHESIVE SEDIMENT");
            sw.WriteLine("*         CONCENTRATIONS  FIRST NSED VALUES SED(N), N=1,NSND");
            sw.WriteLine("*    SND: NSND ULTIMATE INFLOWING BOTTOM LAYER NON-COHESIVE SEDIMENT");
            sw.WriteLine("*         CONCENTRATIONS LAST NSND VALUES SND(N), N=1,NSND");
            if (fileFormat != Constants.Enums.InputFormat.EEMS85)
            {
                sw.WriteLine("*  GRPID: ID NUMBER OF BOUNDARY GROUP");
            }
            sw.WriteLine("*");
            // This line closes the header, so the caller's data rows come right after it.
            sw.WriteLine(SedimentHeader(model, "C64", fileFormat));
            header = sw.ToString();
        }

        /// <summary>
        /// Writes the north-boundary surface-layer transport header: the C65 counterpart of the
        /// bottom-layer card C63.
        /// </summary>
        public static void CardHeader_C65(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C65 TIME CONSTANT SURFACE CONC ON NORTH CONC BOUNDARIES");
            sw.WriteLine("*");
            sw.WriteLine("*    SAL: ULTIMATE INFLOWING SURFACE LAYER SALINITY");
            sw.WriteLine("*    TEM: ULTIMATE INFLOWING SURFACE LAYER TEMPERATURE");
            sw.WriteLine("*    DYE: ULTIMATE INFLOWING SURFACE LAYER DYE CONCENTRATION");
            sw.WriteLine("*    SFL: ULTIMATE INFLOWING SURFACE LAYER SHELLFISH LARVAE CONCENTRATION");
            sw.WriteLine("*    TOX: NTOX ULTIMATE INFLOWING SURFACE LAYER TOXIC CONTAMINANT");
            sw.WriteLine("*         CONCENTRATIONS NTOX VALUES TOX(N), N=1,NTOX");
            if (fileFormat != Constants.Enums.InputFormat.EEMS85)
            {
                sw.WriteLine("*  GRPID: ID NUMBER OF BOUNDARY GROUP");
            }
            sw.WriteLine("*");
            // TransportHeader builds the column line for card C65 from the model and the format.
            sw.WriteLine(TransportHeader(model, "C65", fileFormat));
            header = sw.ToString();
        }

        /// <summary>
        /// Writes the north-boundary surface-layer sediment header, the last boundary card in this
        /// set.
        /// </summary>
        public static void CardHeader_C66(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C66 TIME CONSTANT SURFACE CONC ON NORTH CONC BOUNDARIES");
            sw.WriteLine("*");
            sw.WriteLine("*    SED: NSED ULTIMATE INFLOWING SURFACE LAYER COHESIVE SEDIMENT");
            sw.WriteLine("*         CONCENTRATIONS  FIRST NSED VALUES SED(N), N=1,NSND");
            sw.WriteLine("*    SND: NSND ULTIMATE INFLOWING SURFACE LAYER NON-COHESIVE SEDIMENT");
            sw.WriteLine("*         CONCENTRATIONS LAST NSND VALUES SND(N), N=1,NSND");
            if (fileFormat != Constants.Enums.InputFormat.EEMS85)
            {
                sw.WriteLine("*  GRPID: ID NUMBER OF BOUNDARY GROUP");
            }
            sw.WriteLine("*");
            // SedimentHeader supplies the column labels for card C66.
            sw.WriteLine(SedimentHeader(model, "C66", fileFormat));
            header = sw.ToString();
        }

        /// <summary>
        /// Writes the concentration data assimilation card header. It has no format branch, so
        /// every fileFormat value produces the same text, and its three column labels are fixed
        /// here instead of coming from a helper.
        /// </summary>
        public static void CardHeader_C66A(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C66A CONCENTRATION DATA ASSIMILATION (INTACTIVE)");
            sw.WriteLine("*");
            sw.WriteLine("*  NLCDA: NUMBER OF HORIZONTAL LOCATIONS FOR DATA ASSIMILATION");
            // The description sets TSCDA between 0 and 1, with 1 meaning full assimilation;
            // nothing in this method checks the value.
            sw.WriteLine("*  TSCDA: WEIGHTING FACTOR, 0 to 1, 1 = FULL ASSIMILATION");
            sw.WriteLine("*  ISCDA: 1 FOR CONCENTRATION DATA ASSIMILATION VALUES (NC=1,7)");
            sw.WriteLine("*");
            // The column labels are NLCDA, TSCDA and ISCDA, and the header carries no GRPID field
            // in any format.
            sw.WriteLine("C66A  NLCDA   TSCDA   ISCDA");
            header = sw.ToString();
        }
    }
}
