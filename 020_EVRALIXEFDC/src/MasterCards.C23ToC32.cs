/*
 * Builds the commented header blocks for cards C23 to C32 of a model input file, covering volume
 * sources and sinks, jet/plume discharges, their constant concentrations, and surface-elevation or
 * pressure-dependent flow structures. Each builder creates its own StringWriter, writes the shared
 * separator, a title line, asterisk-prefixed lines describing each variable, and finally a
 * column-name line that starts with the card label, then returns the text through the out
 * parameter. Two switches shape the output: model.IsEFDC_GVC adds or drops variables and option
 * values, and fileFormat set to EEMS85 drops GRPID and some newer fields, while the default EEMS10
 * keeps them. Cards C25, C26, C30 and C31 delegate their column line to TransportHeader or
 * SedimentHeader, and C32 only dispatches to a format-specific builder. No state is shared between
 * calls, so the headers can be requested in any order.
 */
using static EVRALIX.EFDC.Constants;
using System.IO;

namespace EVRALIX.EFDC
{
    public partial class MasterCards
    {
        #region Card Headers

        /// <summary>
        /// Card 23 - flow and withdrawal/return data
        /// </summary>
        public static void CardHeader_C23(Model model, out string header, EVRALIX.EFDC.Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10) {
            // A fresh StringWriter on every call means the header is rebuilt from scratch each
            // time; nothing is cached between calls or shared with the other card builders.
            StringWriter writer = new StringWriter();

            // The separator from Constants, brought in by the static using, opens the block so
            // consecutive cards are visibly divided in the generated file; every builder that
            // writes text directly starts this way.
            writer.WriteLine(strSeparator);
            writer.WriteLine("C23 VELOCITY, VOLUME SOURCE/SINK, FLOW CONTROL, AND WITHDRAWAL/RETURN DATA");
            writer.WriteLine("*");

            writer.WriteLine("*  NQSIJ:     NUMBER OF CONSTANT AND/OR TIME SERIES SPECIFIED SOURCE/SINK");
            writer.WriteLine("*             LOCATIONS (RIVER INFLOWS,ETC)             .");
            writer.WriteLine("*  NQJPIJ:    NUMBER OF CONSTANT AND/OR TIME SERIES SPECIFIED SOURCE");
            writer.WriteLine("*             LOCATIONS TREATED AS JETS/PLUMES          .");
            writer.WriteLine("*  NQSER:     NUMBER OF VOLUME SOURCE/SINK TIME SERIES");
            writer.WriteLine("*  NQCTL:     NUMBER OF PRESSURE CONTROLLED WITHDRAWAL/RETURN PAIRS");
            writer.WriteLine("*  NQCTLT:    NUMBER OF PRESSURE CONTROLLED WITHDRAWAL/RETURN TABLES");
            // The NHYDST description is written only for non-GVC models, whereas the descriptions
            // of the other counts are written for both model kinds.
            if (!model.IsEFDC_GVC)
                writer.WriteLine("*  NHYDST:    NUMBER OF HYDRAULIC STRUCTURE DEFINITIONS");
            writer.WriteLine("*  NQWR:      NUMBER OF CONSTANT OR TIME SERIES SPECIFIED WITHDRAWAL/RETURN");
            writer.WriteLine("*             PAIRS");
            writer.WriteLine("*  NQWRSR:    NUMBER OF TIME SERIES SPECIFYING WITHDRAWAL,RETURN AND");
            writer.WriteLine("*             CONCENTRATION RISE SERIES");
            writer.WriteLine("*  ISDIQ:     SET TO 1 TO WRITE DIAGNOSTIC FILE, DIAQ.OUT");
            // The two hydraulic-structure control counts, gate-opening series and operational
            // rules, exist only for non-GVC models, so this branch both documents them and emits
            // the longer eleven-name column line.
            if (!model.IsEFDC_GVC) {
                writer.WriteLine("*  NQCTLSER:  NUMBER OF GATE OPENING TIME-SERIES FOR HYDRAULIC STRUCTURE CONTROL");
                writer.WriteLine("*  NQCTRULES: NUMBER OF OPERATIONAL RULES FOR HYDRAULIC STRUCTURE CONTROL");
                writer.WriteLine("*");

                // Most column names sit right-aligned in eight-character fields after the label,
                // for example "   NQSIJ" and "  NQJPIJ", so changing the spacing shifts the visual
                // alignment of the card.
                writer.WriteLine("C23   NQSIJ  NQJPIJ   NQSER   NQCTL  NQCTLT  NHYDST    NQWR  NQWRSR   ISDIQ NQCTLSER  NQCTRULES");
            } else {
                writer.WriteLine("*");

                // The GVC column line stops at ISDIQ, nine names after the label, because the two
                // control-series counts are not part of that variant.
                writer.WriteLine("C23   NQSIJ  NQJPIJ   NQSER   NQCTL  NQCTLT  NHYDST    NQWR  NQWRSR   ISDIQ");
            }




            // The accumulated text, including the newline written by the last WriteLine, goes back
            // through the out parameter rather than a return value.
            header = writer.ToString();
        }


        /// <summary>
        /// Card 24 - volumetric source/sink locations
        /// </summary>
        public static void CardHeader_C24(Model model, out string header, EVRALIX.EFDC.Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10) {
            // Card C24 is shaped by both switches: the GVC flag decides which option values and
            // QWIDTH are described, and the file format decides the column layout.
            StringWriter writer = new StringWriter();

            writer.WriteLine(strSeparator);
            writer.WriteLine("C24 VOLUMETRIC SOURCE/SINK LOCATIONS, MAGNITUDES, AND CONCENTRATION SERIES");
            writer.WriteLine("*");
            writer.WriteLine("*  IQS:      I CELL INDEX OF VOLUME SOURCE/SINK");
            writer.WriteLine("*  JQS:      J CELL INDEX OF VOLUME SOURCE/SINK");
            writer.WriteLine("*  QSSE:     CONSTANT INFLOW/OUTFLOW RATE IN (m^3/s)");
            writer.WriteLine("*  NQSMUL:   MULTIPLIER SWITCH FOR CONSTANT AND TIME SERIES VOL S/S");
            writer.WriteLine("*            = 0  MULT BY 1. FOR NORMAL IN/OUTFLOW (L*L*L/T)");
            writer.WriteLine("*            = 1  MULT BY DY FOR LATERAL IN/OUTFLOW (L*L/T) ON U FACE");
            writer.WriteLine("*            = 2  MULT BY DX FOR LATERAL IN/OUTFLOW (L*L/T) ON V FACE");
            writer.WriteLine("*            = 3  MULT BY DX+DY FOR LATERAL IN/OUTFLOW (L*L/T) ON U&V FACES");
            // NQSMUL options 4 to 6, covering areal seepage and redistribution among wet cells in
            // a boundary group, are listed only for non-GVC models; options 0 to 3 appear for
            // both.
            if (!model.IsEFDC_GVC) {
                writer.WriteLine("*            = 4  MULT BY DX*DY FOR AREAL SEEPAGE VELOCITY IN/OUTFLOW (L/T)");
                writer.WriteLine("*            = 5  NQSMUL=0 BUT WITH DRY CELL REDISTRIBUTION TO OTHER WET CELLS IN BC GROUP");
                writer.WriteLine("*            = 6  NQSMUL=0 WITH VOLUME REDISTRIBUTION FOR ALL WET CELLS IN BC GROUP");
            }
            writer.WriteLine("*  NQSMF:   MOMENTUM FLUX OPTIONS.  IF 1 TO 4 THEN ACCOUNT FOR NON-ZERO INFLOWS/OUTFLOWS (NEGATIVE VALUES REVERSE FLOW DIRECTION)");
            writer.WriteLine("*            = 1  MOMENTUM FLUX ON WEST U FACE");
            writer.WriteLine("*            = 2  MOMENTUM FLUX ON SOUTH V FACE");
            writer.WriteLine("*            = 3  MOMENTUM FLUX ON EAST U FACE");
            writer.WriteLine("*            = 4  MOMENTUM FLUX ON NORTH V FACE");
            // Option 5, which disables momentum flux on all faces, is likewise described only for
            // non-GVC models.
            if (!model.IsEFDC_GVC)
                writer.WriteLine("*            = 5  DISABLE MOMENTUM FLUX ON ALL FACES");
            writer.WriteLine("*  IQSERQ:   ID NUMBER OF ASSOCIATED VOLUME FLOW TIME SERIES");
            writer.WriteLine("*  ICSER1:   ID NUMBER OF ASSOCIATED SALINITY TIME SERIES");
            writer.WriteLine("*  ICSER2:   ID NUMBER OF ASSOCIATED TEMPERATURE TIME SERIES");
            writer.WriteLine("*  ICSER3:   ID NUMBER OF ASSOCIATED DYE CONC TIME SERIES");
            writer.WriteLine("*  ICSER4:   ID NUMBER OF ASSOCIATED SHELL FISH LARVAE RELEASE TIME SERIES");
            writer.WriteLine("*  ICSER5:   ID NUMBER OF ASSOCIATED TOXIC CONTAMINANT CONC TIME SERIES");
            writer.WriteLine("*  ICSER6:   ID NUMBER OF ASSOCIATED COHESIVE SEDIMENT CONC TIME SERIES");
            writer.WriteLine("*  ICSER7:   ID NUMBER OF ASSOCIATED NON-COHESIVE SED CONC TIME SERIES");
            // QWIDTH applies only when NQSMF is non-zero, and its description is written only for
            // non-GVC models.
            if (!model.IsEFDC_GVC)
                writer.WriteLine("*  QWIDTH:   WIDTH OF THE DISCHARGE FOR FOR MOMENTUM FLUX (M)(NQSMF /= 0)");
            writer.WriteLine("*  QSFACTOR: FRACTION OF TIME SERIES FLOW NQSERQ ASSIGNED TO THIS CELL");
            // EEMS85 gets a column line with no GRPID column; any other format, including the
            // default EEMS10, adds the GRPID description and column before the trailing ID marker.
            if (fileFormat == Constants.Enums.InputFormat.EEMS85) {
                writer.WriteLine("*");

                // Within EEMS85 the GVC flag decides whether QWIDTH is a column, so the GVC line
                // has one fewer column than the non-GVC line.
                if (!model.IsEFDC_GVC)
                    writer.WriteLine("C24     IQS     JQS        QSSE  NQSMUL   NQSMF  IQSERQ  ICSER1  ICSER2  ICSER3  ICSER4  ICSER5  ICSER6  ICSER7   QWIDTH    QSFACTOR     ! ID");
                else
                    writer.WriteLine("C24     IQS     JQS        QSSE  NQSMUL   NQSMF  IQSERQ  ICSER1  ICSER2  ICSER3  ICSER4  ICSER5  ICSER6  ICSER7    QSFACTOR     ! ID");
            } else {
                // The GRPID description is written before the closing asterisk line so that it
                // stays inside the descriptive block, above the column names.
                writer.WriteLine("*  GRPID:    ID NUMBER OF BOUNDARY GROUP");
                writer.WriteLine("*");

                // For formats other than EEMS85 this single column line is used whatever the GVC
                // flag, and it includes both QWIDTH and GRPID.
                writer.WriteLine("C24     IQS     JQS        QSSE  NQSMUL   NQSMF  IQSERQ  ICSER1  ICSER2  ICSER3  ICSER4  ICSER5  ICSER6  ICSER7   QWIDTH    QSFACTOR    GRPID ! ID");
            }



            header = writer.ToString();
        }


        /// <summary>
        /// Card 25 - time constant concentrations for time constant inflows
        /// </summary>
        public static void CardHeader_C25(Model model, out string header, EVRALIX.EFDC.Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10) {
            // Card C25 describes only the constant transported concentrations that accompany each
            // constant inflow listed in C24; the columns themselves come from a shared helper.
            StringWriter writer = new StringWriter();

            writer.WriteLine(strSeparator);
            writer.WriteLine("C25 TIME CONSTANT CONCENTRATIONS FOR TIME CONSTANT INFLOWS");
            writer.WriteLine("*");
            writer.WriteLine("*    SAL: SALT CONCENTRATION CORRESPONDING TO INFLOW ABOVE");
            writer.WriteLine("*    TEM: TEMPERATURE CORRESPONDING TO INFLOW ABOVE");
            writer.WriteLine("*    DYE: DYE CONCENTRATION CORRESPONDING TO INFLOW ABOVE");
            writer.WriteLine("*    SFL: SHELL FISH LARVAE CONCENTRATION CORRESPONDING TO INFLOW ABOVE");
            writer.WriteLine("*    TOX: NTOX TOXIC CONTAMINANT CONCENTRATIONS CORRESPONDING TO");
            writer.WriteLine("*         INFLOW ABOVE  WRITTEN AS TOXC(N), N=1,NTOX A SINGLE DEFAULT");
            writer.WriteLine("*         VALUE IS REQUIRED EVEN IF TOXIC TRANSPORT IS NOT ACTIVE");
            // Here the GRPID description depends on the GVC flag, not on the file format, while
            // cards C26, C30 and C31 test for EEMS85 instead.
            if (!model.IsEFDC_GVC)
                writer.WriteLine("*  GRPID: ID NUMBER OF BOUNDARY GROUP");
            writer.WriteLine("*");

            // The column-name line comes from TransportHeader, called with the label "C25" and the
            // format; card C30 calls the same helper with "C30", so both cards share whatever
            // layout it builds, and WriteLine adds the newline after it.
            writer.WriteLine(TransportHeader(model, "C25", fileFormat));


            header = writer.ToString();
        }


        /// <summary>
        /// Card 26 - time constant sediment concentrations for time constant inflows
        /// </summary>
        public static void CardHeader_C26(Model model, out string header, EVRALIX.EFDC.Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10) {
            // Card C26 is the sediment counterpart of C25: cohesive values are listed first, then
            // non-cohesive ones, each needing at least one default value.
            StringWriter writer = new StringWriter();

            writer.WriteLine(strSeparator);
            writer.WriteLine("C26 TIME CONSTANT CONCENTRATIONS FOR TIME CONSTANT INFLOWS");
            writer.WriteLine("*");
            writer.WriteLine("*    SED: NSED COHESIVE SEDIMENT CONCENTRATIONS CORRESPONDING TO");
            writer.WriteLine("*         INFLOW ABOVE  WRITTEN AS SEDC(N), N=1,NSED. I.E., THE FIRST");
            writer.WriteLine("*         NSED VALUES ARE COHESIVE A SINGLE DEFAULT VALUE IS REQUIRED");
            writer.WriteLine("*         EVEN IF COHESIVE SEDIMENT TRANSPORT IS INACTIVE");
            writer.WriteLine("*    SND: NSND NON-COHESIVE SEDIMENT CONCENTRATIONS CORRESPONDING TO");
            writer.WriteLine("*         INFLOW ABOVE  WRITTEN AS SND(N), N=1,NSND. I.E., THE LAST");
            writer.WriteLine("*         NSND VALUES ARE NON-COHESIVE. A SINGLE DEFAULT VALUE IS");
            writer.WriteLine("*         REQUIRED EVEN IF NON-COHESIVE SEDIMENT TRANSPORT IS INACTIVE");
            // GRPID is documented for every format except EEMS85; the GVC flag plays no part in
            // this card's descriptive text.
            if (fileFormat != Constants.Enums.InputFormat.EEMS85) {
                writer.WriteLine("*  GRPID: ID NUMBER OF BOUNDARY GROUP");
            }
            writer.WriteLine("*");

            // SedimentHeader builds the column line from the label "C26" and the format, and card
            // C31 reuses it with "C31", keeping the two sediment cards in step.
            writer.WriteLine(SedimentHeader(model, "C26", fileFormat));


            header = writer.ToString();
        }


        /// <summary>
        /// Card 27 - jet/plume source locations
        /// </summary>
        public static void CardHeader_C27(Model model, out string header, EVRALIX.EFDC.Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10) {
            // Card C27 places each jet/plume and describes its geometry; unlike C23 and C24,
            // nothing here depends on the GVC flag, only on the file format.
            StringWriter writer = new StringWriter();

            writer.WriteLine(strSeparator);
            writer.WriteLine("C27 JET/PLUME SOURCE LOCATIONS, GEOMETRY AND ENTRAINMENT PARAMETERS");
            writer.WriteLine("*");
            writer.WriteLine("*    ID: ID COUNTER FOR JET/PLUME");
            // ICAL = 2 ties a plume to the withdrawal/return series named in C29 and to the
            // upstream cell indices IUPJP, JUPJP and KUPJP described in C28.
            writer.WriteLine("*  ICAL: 0 BYPASS,  1 ACTIVE (NORMAL - TOTAL LAYER FLOW AT DIFFUSER),  2 - W/R (USE W/R SERIES)");
            writer.WriteLine("*  IQJP: I CELL INDEX OF JET/PLUME");
            writer.WriteLine("*  JQJP: J CELL INDEX OF JET/PLUME");
            writer.WriteLine("*  KQJP: K CELL INDEX OF JET/PLUME (DEFAULT, QJET=0 OR JET COMP DIVERGES)");
            writer.WriteLine("* NPORT: NUMBER OF IDENTICAL PORTS IN THIS CELL");
            writer.WriteLine("*  XJET: LOCAL EAST JET LOCATION RELATIVE TO DISCHARGE CELL CENTER (m) (NOT USED)");
            writer.WriteLine("*  YJET: LOCAL NORTH JET LOCATION RELATIVE TO DISCHARGE CELL CENTER (m)(NOT USED)");
            writer.WriteLine("*  ZJET: ELEVATION OF DISCHARGE (m)");
            writer.WriteLine("* PHJET: VERTICAL JET ANGLE POSITIVE FROM HORIZONTAL (DEGREES)");
            writer.WriteLine("* THJET: HORIZONTAL JET ANGLE POS COUNTER CLOCKWISE FROM EAST (DEGREES)");
            writer.WriteLine("*  DJET: DIAMETER OF DISCHARGE PORT (m)");
            writer.WriteLine("*  CFRD: ADJUSTMENT FACTOR FOR FROUDE NUMBER");
            writer.WriteLine("* DJPER: ENTRAINMENT ERROR CRITERIA");
            // EEMS85 drops GRPID from both the descriptions and the column line; other formats
            // append GRPID between DJPER and the ID marker.
            if (fileFormat == Constants.Enums.InputFormat.EEMS85) {
                writer.WriteLine("*");

                writer.WriteLine("C27      ID    ICAL    IQJP    JQJP    KQJP   NPORT    XJET    YJET    ZJET   PHJET   THJET    DJET    CFRD   DJPER      ! ID");
            } else {
                writer.WriteLine("* GRPID: ID NUMBER OF BOUNDARY GROUP");
                writer.WriteLine("*");

                writer.WriteLine("C27      ID    ICAL    IQJP    JQJP    KQJP   NPORT    XJET    YJET    ZJET   PHJET   THJET    DJET    CFRD   DJPER     GRPID ! ID");
            }



            header = writer.ToString();
        }


        /// <summary>
        /// Card 28 - jet/plume solution and output control parameters
        /// </summary>
        public static void CardHeader_C28(Model model, out string header, EVRALIX.EFDC.Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10) {
            // Card C28 holds per-plume solver limits and output settings, keyed by the same ID
            // counter used in C27 and C29.
            StringWriter writer = new StringWriter();

            writer.WriteLine(strSeparator);
            writer.WriteLine("C28 JET/PLUME SOLUTION CONTROL AND OUTPUT CONTROL PARAMETERS");
            writer.WriteLine("*");
            writer.WriteLine("*     ID:  ID COUNTER FOR JET/PLUME");
            writer.WriteLine("*   NJEL:  MAXIMUM NUMBER OF ELEMENTS ALONG JET/PLUME LENGTH");
            writer.WriteLine("*  NJPMX:  MAXIMUM NUMBER OF ITERATIONS");
            writer.WriteLine("*  ISENT:  0 USE MAXIMUM OF SHEAR AND FORCED ENTRAINMENT");
            writer.WriteLine("*          1 USE SUM OF SHEAR AND FORCED ENTRAINMENT");
            writer.WriteLine("*  ISTJP:  0 STOP AT SPECIFIED NUMBER OF ELEMENTS");
            writer.WriteLine("*          1 STOP WHEN CENTERLINE PENETRATES BOTTOM OR SURFACE");
            writer.WriteLine("*          2 STOP WITH BOUNDARY PENETRATES BOTTOM OR SURFACE");
            writer.WriteLine("*  NUDJP:  FREQUENCY FOR UPDATING JET/PLUME (NUMBER OF TIME STEPS)");
            // The meaning of IOUTJP differs by model: GVC lists modes 1 to 4 for ASCII and binary
            // output, while other models list 0 to 2 for disabled, showing termination, or saving
            // growth details to a log.
            if (model.IsEFDC_GVC) {
                writer.WriteLine("* IOUTJP:  1 FOR FULL ASCII, 2 FOR COMPACT ASCII OUTPUT AT EACH UPDATE");
                writer.WriteLine("*          3 FOR FULL AND COMPACT ASCII OUTPUT, 4 FOR BINARY OUTPUT");
            } else {
                writer.WriteLine("* IOUTJP:  0 DISABLED");
                writer.WriteLine("*          1 DISPLAY PLUME GROWTH TERMINATION");
                writer.WriteLine("*          2 SAVE PLUME GROWTH DETAILS IN JPLOGxxx.OUT");
            }
            writer.WriteLine("* NZPRJP:  NUMBER OF SPATIAL PRINT/SAVE POINT IN VERTICAL");
            writer.WriteLine("*  ISDJP:  1 WRITE DIAGNOSTICS TO JPLOG__.OUT");
            writer.WriteLine("*  IUPJP:  I INDEX OF UPSTREAM WITHDRAWAL CELL IF ICAL=2");
            writer.WriteLine("*  JUPJP:  J INDEX OF UPSTREAM WITHDRAWAL CELL IF ICAL=2");
            writer.WriteLine("*  KUPJP:  K INDEX OF UPSTREAM WITHDRAWAL CELL IF ICAL=2");
            // As in C27, only the format decides whether GRPID is documented and placed as the
            // last column before the ID marker.
            if (fileFormat == Constants.Enums.InputFormat.EEMS85) {
                writer.WriteLine("*");

                writer.WriteLine("C28      ID    NJEL   NJPMX   ISENT   ISTJP   NUDJP  IOUTJP  NZPRJP   ISDJP   IUPJP   JUPJP   KUPJP      ! ID");
            } else {
                writer.WriteLine("*  GRPID:   ID NUMBER OF BOUNDARY GROUP");
                writer.WriteLine("*");

                writer.WriteLine("C28      ID    NJEL   NJPMX   ISENT   ISTJP   NUDJP  IOUTJP  NZPRJP   ISDJP   IUPJP   JUPJP   KUPJP     GRPID ! ID");
            }



            header = writer.ToString();
        }


        /// <summary>
        /// Card 29 - jet/plume source parameters
        /// </summary>
        public static void CardHeader_C29(Model model, out string header, EVRALIX.EFDC.Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10) {
            // Card C29 links each plume to its flow series, withdrawal/return series and
            // concentration series by ID number.
            StringWriter writer = new StringWriter();

            writer.WriteLine(strSeparator);
            writer.WriteLine("C29 JET/PLUME SOURCE PARAMETERS AND DISCHARGE/CONCENTRATION SERIES IDS");
            writer.WriteLine("*");
            writer.WriteLine("*        ID: ID COUNTER FOR JET/PLUME");
            writer.WriteLine("*      QQJP: CONSTANT JET/PLUME FLOW RATE IN (m^3/s)");
            writer.WriteLine("*              FOR ICAL = 1 OR 2  (FOR SINGLE PORT)");
            writer.WriteLine("*   NQSERJP: ID NUMBER OF ASSOCIATED VOLUME FLOW TIME SERIES");
            writer.WriteLine("* NQWRSERJP: ID NUMBER OF ASSOCIATED WITHDRAWAL-RETURN TIME SERIES (ICAL=2)");
            writer.WriteLine("*    ICSER1: ID NUMBER OF ASSOCIATED SALINITY TIME SERIES");
            writer.WriteLine("*    ICSER2: ID NUMBER OF ASSOCIATED TEMPERATURE TIME SERIES");
            writer.WriteLine("*    ICSER3: ID NUMBER OF ASSOCIATED DYE CONC TIME SERIES");
            writer.WriteLine("*    ICSER4: ID NUMBER OF ASSOCIATED SHELL FISH LARVAE RELEASE TIME SERIES");
            writer.WriteLine("*    ICSER5: ID NUMBER OF ASSOCIATED TOXIC CONTAMINANT CONC TIME SERIES");
            writer.WriteLine("*    ICSER6: ID NUMBER OF ASSOCIATED COHESIVE SEDIMENT CONC TIME SERIES");
            writer.WriteLine("*    ICSER7: ID NUMBER OF ASSOCIATED NON-COHESIVE SED CONC TIME SERIES");
            // EEMS85 carries concentration series ICSER1 to ICSER7 only; other formats add ICSER8
            // for eutrophication and GRPID, giving two extra columns.
            if (fileFormat == Constants.Enums.InputFormat.EEMS85) {
                writer.WriteLine("*");

                writer.WriteLine("C29      ID    QQJP NQSERJP NQWRSERJP ICSER1  ICSER2  ICSER3  ICSER4  ICSER5  ICSER6  ICSER7       ! ID");
            } else {
                // ICSER8 is described only in this branch, matching the extra column in the longer
                // column line below.
                writer.WriteLine("*    ICSER8: ID NUMBER OF ASSOCIATED EUTROPHICATION CONC TIME SERIES");
                writer.WriteLine("*     GRPID: ID NUMBER OF BOUNDARY GROUP");
                writer.WriteLine("*");

                writer.WriteLine("C29      ID    QQJP NQSERJP NQWRSERJP  ICSER1  ICSER2  ICSER3  ICSER4  ICSER5  ICSER6  ICSER7  ICSER8    GRPID ! ID");
            }



            header = writer.ToString();
        }


        /// <summary>
        /// Card 30 - constant jet/plume discharge and concentrations
        /// </summary>
        public static void CardHeader_C30(Model model, out string header, EVRALIX.EFDC.Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10) {
            // Card C30 mirrors C25 for jet/plume inflows, describing constant salt, temperature,
            // dye, larvae and toxic values.
            StringWriter writer = new StringWriter();

            writer.WriteLine(strSeparator);
            writer.WriteLine("C30 TIME CONSTANT CONCENTRATIONS FOR TIME CONSTANT JET/PLUME INFLOWS");
            writer.WriteLine("*");
            writer.WriteLine("*    SAL: SALT CONCENTRATION CORRESPONDING TO INFLOW ABOVE");
            writer.WriteLine("*    TEM: TEMPERATURE CORRESPONDING TO INFLOW ABOVE");
            writer.WriteLine("*    DYE: DYE CONCENTRATION CORRESPONDING TO INFLOW ABOVE");
            writer.WriteLine("*    SFL: SHELL FISH LARVAE CONCENTRATION CORRESPONDING TO INFLOW ABOVE");
            writer.WriteLine("*    TOX: NTOX TOXIC CONTAMINANT CONCENTRATIONS CORRESPONDING TO");
            writer.WriteLine("*         INFLOW ABOVE  WRITTEN AS TOXC(N), N=1,NTOX A SINGLE DEFAULT");
            writer.WriteLine("*         VALUE IS REQUIRED EVEN IF TOXIC TRANSPORT IS NOT ACTIVE");
            // GRPID is documented here only when the format is not EEMS85, the same test used by
            // C26 and C31.
            if (fileFormat != Constants.Enums.InputFormat.EEMS85) {
                writer.WriteLine("*  GRPID: ID NUMBER OF BOUNDARY GROUP");
            }
            writer.WriteLine("*");

            // Passing "C30" to the shared TransportHeader gives this card the same column layout
            // as C25, differing only in its label.
            writer.WriteLine(TransportHeader(model, "C30", fileFormat));

            header = writer.ToString();
        }


        /// <summary>
        /// Card 31 - constant jet/plume discharge and concentrations
        /// </summary>
        public static void CardHeader_C31(Model model, out string header, EVRALIX.EFDC.Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10) {
            // Card C31 mirrors C26 for jet/plume inflows; for formats other than EEMS85 it also
            // describes the water-quality variables.
            StringWriter writer = new StringWriter();

            writer.WriteLine(strSeparator);
            writer.WriteLine("C31 TIME CONSTANT CONCENTRATIONS FOR TIME CONSTANT JET/PLUME INFLOWS");
            writer.WriteLine("*");
            writer.WriteLine("*    SED: NSED COHESIVE SEDIMENT CONCENTRATIONS CORRESPONDING TO");
            writer.WriteLine("*         INFLOW ABOVE  WRITTEN AS SEDC(N), N=1,NSED. I.E., THE FIRST");
            writer.WriteLine("*         NSED VALUES ARE COHESIVE A SINGLE DEFAULT VALUE IS REQUIRED");
            writer.WriteLine("*         EVEN IF COHESIVE SEDIMENT TRANSPORT IS INACTIVE");
            writer.WriteLine("*    SND: NSND NON-COHESIVE SEDIMENT CONCENTRATIONS CORRESPONDING TO");
            writer.WriteLine("*         INFLOW ABOVE  WRITTEN AS SND(N), N=1,NSND. I.E., THE LAST");
            writer.WriteLine("*         NSND VALUES ARE NON-COHESIVE. A SINGLE DEFAULT VALUE IS");
            writer.WriteLine("*         REQUIRED EVEN IF NON-COHESIVE SEDIMENT TRANSPORT IS INACTIVE");
            // WQV and GRPID are described only for formats other than EEMS85; the column line
            // below comes from SedimentHeader with the label "C31".
            if (fileFormat != Constants.Enums.InputFormat.EEMS85) {
                writer.WriteLine("*    WQV: NWQV VARIABLES CORRESPONDING TO CONTSTANT INFLOW ABOVE.");
                writer.WriteLine("*         WRITTEN AS WQV, N=1,NWQV");
                writer.WriteLine("*  GRPID: ID NUMBER OF BOUNDARY GROUP");
            }
            writer.WriteLine("*");

            // SedimentHeader receives the format, so any column change between EEMS85 and other
            // formats is decided inside that helper.
            writer.WriteLine(SedimentHeader(model, "C31", fileFormat));

            header = writer.ToString();
        }


        /// <summary>
        /// Card 32 - flow and withdrawal/return data
        /// </summary>
        public static void CardHeader_C32(Model model, out string header, EVRALIX.EFDC.Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10) {
            // C32 writes nothing itself; it picks a builder by format and lets that builder assign
            // the out parameter.
            if (fileFormat == Constants.Enums.InputFormat.EEMS85) {
                // EEMS85 is routed to CardHeader_C32_EEMS84Format, and header is set by that call.
                MasterCards.CardHeader_C32_EEMS84Format(model, out header, Constants.Enums.InputFormat.EEMS10);
            } else {
                // Every other format, including the default EEMS10, uses the builder below with
                // its default format argument.
                MasterCards.CardHeader_C32_EEMS10Format(model, out header);
            }
        }


        /// <summary>
        /// Builds the C32 header for formats other than EEMS85; inside it, the GVC flag selects
        /// both the list of flow-control types and the set of columns.
        /// </summary>
        public static void CardHeader_C32_EEMS10Format(Model model, out string header, EVRALIX.EFDC.Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10) {
            StringWriter writer = new StringWriter();

            writer.WriteLine(strSeparator);
            writer.WriteLine("C32 SURFACE ELEV OR PRESSURE DEPENDENT FLOW INFORMATION");
            writer.WriteLine("*");
            writer.WriteLine("*  IQCTLU:  I INDEX OF UPSTREAM OR WITHDRAWAL CELL");
            writer.WriteLine("*  JQCTLU:  J INDEX OF UPSTREAM OR WITHDRAWAL CELL");
            writer.WriteLine("*  IQCTLD:  I INDEX OF DOWNSTREAM OR RETURN CELL");
            writer.WriteLine("*  JQCTLD:  J INDEX OF DOWNSTREAM OR RETURN CELL");
            writer.WriteLine("*  NQCTYP:  FLOW CONTROL TYPE");
            writer.WriteLine("*           = -2 FLOW AS FUNCTION OF UPSTREAM ELEVATION RATING CURVE OF A GROUP OF CELLS");
            writer.WriteLine("*           = -1 FLOW AS FUNCTION OF UPSTREAM DEPTH (STAGE RATING CURVE)");
            writer.WriteLine("*           = 0  FLOW AS FUNCTION OF ELEVATION OR PRESSURE DIFFERENCE TABLE");
            writer.WriteLine("*           = 1  SAME AS 0 WITH ACCELERATING FLOW (E.G. TIDAL INLET)");
            writer.WriteLine("*           = 2  FLOW DERIVED FROM UPSTREAM AND DOWNSTREAM WS ELEVATIONS");
            // Control types 3 to 11, from the lower-chord options through the structure types, are
            // listed only for non-GVC models; GVC models see types -2 to 2.
            if (!model.IsEFDC_GVC) {
                writer.WriteLine("*           = 3  LOWER CHORD OPTION USING UPSTREAM DEPTH       WHEN WSEL > BQCLCE");
                writer.WriteLine("*           = 4  LOWER CHORD OPTION USING ELEVATION DIFFERENCE WHEN WSEL > BQCLCE");
                writer.WriteLine("*           = 5  CULVERT");
                writer.WriteLine("*           = 6  SLUICE GATE");
                writer.WriteLine("*           = 7  WEIR");
                writer.WriteLine("*           = 8  ORIFICE");
                writer.WriteLine("*           = 9  NAVIGATION LOCK");
                writer.WriteLine("*           = 10 FLOATING SKIMMER WALL (NOT AVAILABLE)");
                writer.WriteLine("*           = 11 SUBMERGED WEIR (NOT AVAILABLE)");
            }
            writer.WriteLine("*  NQCTLQ:  ID NUMBER OF CONTROL CHARACTERIZATION TABLE");
            writer.WriteLine("*  NQCMUL:  MULTIPLIER SWITCH FOR FLOWS FROM UPSTREAM CELL");
            writer.WriteLine("*           = 0  MULT BY 1. FOR CONTROL TABLE IN (L*L*L/T)");
            writer.WriteLine("*           = 1  MULT BY DY FOR CONTROL TABLE IN (L*L/T) ON U FACE");
            writer.WriteLine("*           = 2  MULT BY DX FOR CONTROL TABLE IN (L*L/T) ON V FACE");
            writer.WriteLine("*           = 3  MULT BY DX+DY FOR CONTROL TABLE IN (L*L/T) ON U&V FACES");
            // For GVC models the multiplier-flag and momentum fields are marked not used, and the
            // column line names NQC_U, NQC_D, BQC_U and BQC_D in their place, followed by GRPID.
            if (model.IsEFDC_GVC) {
                writer.WriteLine("*  NQCMFU:  NOT USED");
                writer.WriteLine("*");
                // These bare asterisk lines carry no field; they only pad the descriptive block
                // beneath the unused entries.
                writer.WriteLine("*");
                writer.WriteLine("*");
                writer.WriteLine("*");
                writer.WriteLine("*  NQCMFD:  NOT USED");
                writer.WriteLine("*");
                writer.WriteLine("*");
                writer.WriteLine("*");
                writer.WriteLine("*");
                writer.WriteLine("*  BQCMFU:  NOT USED");
                writer.WriteLine("*  BQCMFD:  NOT USED");
                writer.WriteLine("*   GRPID:  ID NUMBER OF BOUNDARY GROUP");
                writer.WriteLine("*");

                // The GVC column line has twelve names after the label, ending with GRPID before
                // the ID marker.
                writer.WriteLine("C32  IQCTLU  JQCTLU  IQCTLD  JQCTLD  NQCTYP  NQCTLQ  NQCMUL   NQC_U   NQC_D   BQC_U   BQC_D   GRPID ! ID");
            } else {
                // The non-GVC branch replaces the unused GVC fields with head offsets, the
                // rating-table split, lower-chord settings and lock or structure parameters.
                writer.WriteLine("*  HQCTLU:  OFFSET FOR UPSTREAM HEAD (m)");
                // Because NQCTYP = -1 and 3 look up by upstream depth, adding the bottom elevation
                // as the offset turns that depth into a water-surface elevation, so the table can
                // be written in elevations.
                writer.WriteLine("*           SET TO CELL'S BOTTOM ELEVATION TO USE ELEVATION INSTEAD OF DEPTH FOR NQCTYP = -1 or 3");
                writer.WriteLine("*  HQCTLD:  OFFSET FOR DOWNSTREAM HEAD (m)");
                writer.WriteLine("*  QTCLMU:  MULTIPLIER TO SPLIT THE TOTAL QCTL RATING TABLE INTO CELL SPECIFIC FLOWS  [NQCTYP = -2]");
                writer.WriteLine("*  BQCLCE:  LOWER CHORD ELEVATION (m)                                                 [NQCTYP = 3 OR 4]");
                writer.WriteLine("*  NQCMINS: MINIMUM NUMBER OF STEPS REQUIRED ABOVE LOWER CHORD                        [NQCTYP = 3 OR 4]");
                writer.WriteLine("*");
                writer.WriteLine("*           *** LOOKUP TABLE HEAD DETERMINATION (HUP & HDW) FOR LOW CHORD");
                // Traced example: with depth HP = 2.0 m, bed BELV = 10.0 m, table offset HCTLUA =
                // 0 and HQCTLU = 0.5, type 3 gives HUP = 2.0 + 0 + 0.5 = 2.5 (depth based), while
                // type 4 gives HUP = 2.0 + 10.0 + 0 + 0.5 = 12.5 (elevation based).
                writer.WriteLine("*           *** NQCTYP = 3:  HUP = HP(LU) + HCTLUA(NCTLT) + HQCTLU(NCTL)");
                writer.WriteLine("*           *** NQCTYP = 4:  HUP = HP(LU) + BELV(LU) + HCTLUA(NCTLT) + HQCTLU(NCTL)");
                // Only type 4 describes a downstream head HDW, built the same way from the
                // downstream cell, because that option works from the elevation difference between
                // HUP and HDW.
                writer.WriteLine("*           *** NQCTYP = 4:  HDW = HP(LD) + BELV(LD) + HCTLDA(NCTLT) + HQCTLD(NCTL)");
                writer.WriteLine("*");
                // FACTOR is described as used only for structure types above 4, and MMASKS chooses
                // between masks read from MASKS.INP and masks set automatically for the structure.
                writer.WriteLine("*  FACTOR:  DISCHARGE DISTRIBUTION FACTOR  (ONLY USED FOR NQCTYP>4)");
                writer.WriteLine("*  MMASKS:  1 - SET FLOW CONTROL MASKS MANUALLY USING MASKS.INP");
                writer.WriteLine("*           0 - LET EFDC+ SETBCS CONTROL MASKS FOR THIS STRUCTURE (DEFAULT)");
                writer.WriteLine("*  TRANSIT: TIME TO FILL/DRAIN LOCK (s)");
                writer.WriteLine("*  QTCLGRP: NUMBER IDENTIFIER TO ASSOCIATE PHYSICALLY BASED FLOW GROUPS");
                writer.WriteLine("*");

                // The non-GVC column line has sixteen names after the label, from IQCTLU through
                // GRPID, and is wider than the GVC line, so editing one layout does not change the
                // other.
                writer.WriteLine("C32  IQCTLU  JQCTLU  IQCTLD  JQCTLD  NQCTYP  NQCTLQ  NQCMUL  HQCTLU  HQCTLD  QTCLMU BQCLCE NQCMINS  FACTOR  MMASKS  TRANSIT   GRPID ! ID");
            }


            // Whichever model branch ran, the single accumulated text is returned through header,
            // which the C32 dispatcher passes straight back to its own caller.
            header = writer.ToString();
        }


        #endregion
    }
}
