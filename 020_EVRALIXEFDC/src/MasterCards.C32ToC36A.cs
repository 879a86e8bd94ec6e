/*
 * Builds the fixed, human-readable header text for master input cards C32 through C36A:
 * flow-control structures, withdrawal/return pairs, their concentration rises, and sediment
 * options. Each method creates its own StringWriter and writes a separator line, a card title,
 * asterisk-prefixed field descriptions and a final column-label row. The method then returns all
 * of that through its out parameter, so no state is shared between calls and they can run in any
 * order. The text varies with the model flags IsEFDC_GVC and IsEFDC_EVRALIX, with model counts,
 * and with the InputFormat. C32A, C32B and C33A yield an empty string when their guard fails, so
 * appending their result then adds no text.
 */
#region Using Directives

using System.IO;

using static EVRALIX.EFDC.Constants;
using static EVRALIX.EFDC.Constants.Enums;

#endregion

namespace EVRALIX.EFDC
{
    public partial class MasterCards
    {
        #region Base Master Cards: C32 Series

        /// <summary>
        /// Writes the C32 flow-control header. The longer list of structure types and the head
        /// offset, lower chord and hydraulic structure fields appear only when model.IsEFDC_GVC is
        /// false.
        /// </summary>
        public static void CardHeader_C32_EEMS84Format(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            // The writer is local to this call, so repeated or overlapping calls cannot mix their
            // text. Everything it receives becomes header at the end.
            StringWriter sw = new StringWriter();

            // strSeparator comes from the statically imported Constants class. Every non-empty
            // header built in this class begins with it, so successive cards are split by the same
            // marker line.
            sw.WriteLine(strSeparator);
            sw.WriteLine("C32 SURFACE ELEV OR PRESSURE DEPENDENT FLOW INFORMATION");
            sw.WriteLine("*");
            sw.WriteLine("*  IQCTLU:  I INDEX OF UPSTREAM OR WITHDRAWAL CELL");
            sw.WriteLine("*  JQCTLU:  J INDEX OF UPSTREAM OR WITHDRAWAL CELL");
            sw.WriteLine("*  IQCTLD:  I INDEX OF DOWNSTREAM OR RETURN CELL");
            sw.WriteLine("*  JQCTLD:  J INDEX OF DOWNSTREAM OR RETURN CELL");
            sw.WriteLine("*  NQCTYP:  FLOW CONTROL TYPE");
            sw.WriteLine("*           = -2 FLOW AS FUNCTION OF UPSTREAM ELEVATION RATING CURVE OF A GROUP OF CELLS");
            sw.WriteLine("*           = -1 FLOW AS FUNCTION OF UPSTREAM DEPTH (STAGE RATING CURVE)");
            sw.WriteLine("*           = 0  FLOW AS FUNCTION OF ELEVATION OR PRESSURE DIFFERENCE TABLE");
            sw.WriteLine("*           = 1  SAME AS 0 WITH ACCELERATING FLOW (E.G. TIDAL INLET)");
            sw.WriteLine("*           = 2  FLOW DERIVED FROM UPSTREAM AND DOWNSTREAM WS ELEVATIONS");
            // Structure types 3 through 10 are listed only for a model whose IsEFDC_GVC is false.
            // For a GVC model the type list stops at 2.
            if (!model.IsEFDC_GVC)
            {
                sw.WriteLine("*           = 3  LOWER CHORD OPTION USING UPSTREAM DEPTH       WHEN WSEL > BQCLCE");
                sw.WriteLine("*           = 4  LOWER CHORD OPTION USING ELEVATION DIFFERENCE WHEN WSEL > BQCLCE");
                sw.WriteLine("*           = 5  CULVERT");
                sw.WriteLine("*           = 6  SLUICE GATE");
                sw.WriteLine("*           = 7  WEIR");
                sw.WriteLine("*           = 8  ORIFICE");
                sw.WriteLine("*           = 9  FLOATING SKIMMER WALL (NOT AVAILABLE)");
                sw.WriteLine("*           = 10 SUBMERGED WEIR (NOT AVAILABLE)");
            }
            // These NQCTLQ and NQCMUL lines are written for both kinds of model. Only the text
            // after the next check differs.
            sw.WriteLine("*  NQCTLQ:  ID NUMBER OF CONTROL CHARACTERIZATION TABLE");
            sw.WriteLine("*  NQCMUL:  MULTIPLIER SWITCH FOR FLOWS FROM UPSTREAM CELL");
            sw.WriteLine("*           = 0  MULT BY 1. FOR CONTROL TABLE IN (L*L*L/T)");
            sw.WriteLine("*           = 1  MULT BY DY FOR CONTROL TABLE IN (L*L/T) ON U FACE");
            sw.WriteLine("*           = 2  MULT BY DX FOR CONTROL TABLE IN (L*L/T) ON V FACE");
            sw.WriteLine("*           = 3  MULT BY DX+DY FOR CONTROL TABLE IN (L*L/T) ON U&V FACES");
            // This single check chooses both the trailing descriptions and the column row. With
            // IsEFDC_GVC true the row has 11 data columns ending at BQC_D. With it false the row
            // has 16, ending at TRANSIT.
            if (model.IsEFDC_GVC)
            {
                // The momentum-flux fields are described as NOT USED, separated by bare asterisk
                // lines. In the column row below they appear under the shortened labels NQC_U,
                // NQC_D, BQC_U and BQC_D.
                sw.WriteLine("*  NQCMFU:  NOT USED");
                sw.WriteLine("*");
                sw.WriteLine("*");
                sw.WriteLine("*");
                sw.WriteLine("*");
                sw.WriteLine("*  NQCMFD:  NOT USED");
                sw.WriteLine("*");
                sw.WriteLine("*");
                sw.WriteLine("*");
                sw.WriteLine("*  BQCMFU:  NOT USED");
                sw.WriteLine("*  BQCMFD:  NOT USED");
                sw.WriteLine("*");
                // The row starts with the card name and ends with an ID label after an exclamation
                // mark. Labels sit in fixed-width fields, so edits should keep the spacing.
                sw.WriteLine("C32  IQCTLU  JQCTLU  IQCTLD  JQCTLD  NQCTYP  NQCTLQ  NQCMUL   NQC_U   NQC_D   BQC_U   BQC_D    ! ID");
            }
            else
            {
                // Multiplier option 4 continues the NQCMUL list written above. It therefore comes
                // first in this branch, before the head offset fields.
                sw.WriteLine("*           = 4  MULT BY DX*DY FOR CONTROL TABLE IN (L/T) E.G. SEEPAGE VELOCITIES");
                sw.WriteLine("*  HQCTLU:      OFFSET FOR UPSTREAM HEAD (m)");
                sw.WriteLine("*               SET TO CELL'S BOTTOM ELEVATION TO USE ELEVATION INSTEAD OF DEPTH FOR NQCTYP = -1 or 3");
                sw.WriteLine("*  HQCTLD:      OFFSET FOR DOWNSTREAM HEAD (m)");
                sw.WriteLine("*  QTCLMU:      MULTIPLIER TO SPLIT THE TOTAL QCTL RATING TABLE INTO CELL SPECIFIC FLOWS  [ONLY USED IF NQCTYP = -2]");
                sw.WriteLine("*  QTCLGRP:     NUMBER IDENTIFIER TO ASSOCIATE PHYSICALLY BASED FLOW GROUPS               [ONLY USED IF NQCTYP = -2]");
                sw.WriteLine("*  BQCLCE:      LOWER CHORD ELEVATION (m)                            [ONLY USED IF NQCTYP = 3 OR 4]");
                sw.WriteLine("*  NQCMINS:     MINIMUM NUMBER OF STEPS REQUIRED ABOVE LOWER CHORD   [ONLY USED IF NQCTYP = 3 OR 4]");
                sw.WriteLine("*");
                // Per these lines, type 3 adds offsets to the depth HP alone, while type 4 also
                // adds the bottom elevation BELV. This matches the HQCTLU note above about setting
                // the offset to the bottom elevation.
                sw.WriteLine("*               *** LOOKUP TABLE HEAD DETERMINATION (HUP & HDW) FOR LOW CHORD");
                sw.WriteLine("*               *** NQCTYP = 3:  HUP = HP(LU) + HCTLUA(NCTLT) + HQCTLU(NCTL)");
                sw.WriteLine("*               *** NQCTYP = 4:  HUP = HP(LU) + BELV(LU) + HCTLUA(NCTLT) + HQCTLU(NCTL)");
                sw.WriteLine("*               *** NQCTYP = 4:  HDW = HP(LD) + BELV(LD) + HCTLDA(NCTLT) + HQCTLD(NCTL)");
                sw.WriteLine("*");
                sw.WriteLine("*HS_FACTOR:     DISCHARGE DISTRIBUTION FACTOR  (ONLY USED FOR NQCTYP>4)");
                sw.WriteLine("*HS_NTIMES:     NUMBER OF TIMES HYDRAULIC STRUCTURE DEFINITION CHANGES       (IN DEVELOPMENT)");
                sw.WriteLine("*HS_TRANSITION: NUMBER OF SECONDS TO TRANSITION FROM TIME (T) TO TIME (T+1)  (IN DEVELOPMENT)");
                sw.WriteLine("*");
                // This row has 16 data columns, against 11 in the GVC branch. The extra ones are
                // the head offsets, group multiplier and id, lower chord fields and the three
                // hydraulic structure fields.
                sw.WriteLine("C32  IQCTLU  JQCTLU  IQCTLD  JQCTLD  NQCTYP  NQCTLQ  NQCMUL  HQCTLU  HQCTLD  QTCLMU QTCLGRP  BQCLCE NQCMINS  FACTOR  NTIMES  TRANSIT    ! ID");
            }

            // ToString returns all text written so far. The out parameter is assigned on the
            // single exit path, as C# requires before the method returns.
            header = sw.ToString();
        }

        // C32A: Hydraulic Structure Characteristics
        public static void CardHeader_C32A(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            // Unlike C32, nothing is written until the guard below passes.
            StringWriter sw = new StringWriter();

            // Both conditions must hold. With NHYDST = 0, or with IsEFDC_EVRALIX false, the writer
            // stays empty and header is an empty string. With NHYDST = 2 and the flag set, the
            // block is written once, not once per structure.
            if (model.NHYDST > 0 && model.IsEFDC_EVRALIX)
            {
                sw.WriteLine(strSeparator);
                sw.WriteLine("C32A  READ THE EQUATION PARAMETERS FOR EACH OF THE HYDRAULIC STRUCTURE EQUATIONS");
                sw.WriteLine("*");
                sw.WriteLine("* IHYD:       HYDRAULIC STRUCTURE EQUATION NUMBER");
                // The type values are the NQCTYP codes listed in the C32 header, not a separate
                // numbering.
                sw.WriteLine("* HS_TYPE:    HYDRAULIC STRUCTURE TYPE (SEE C32 FOR TYPES)");
                sw.WriteLine("* HS_REVERSE: REVERSE FLOW FLAG:  0-DON'T ALLOW REVERSE FLOW,  1-ALLOW REVERSE FLOW");
                // The cross-section type decides which of the width, height, length and angle
                // dimensions apply to a structure.
                sw.WriteLine("* HS_XSTYPE:  CROSS-SECTION TYPE (TYPE IMPACTS USE OF DIMENSIONS BELOW):");
                sw.WriteLine("*             1 - CIRCLE");
                sw.WriteLine("*             2 - HALF CIRCLE");
                sw.WriteLine("*             3 - ELLIPSE");
                sw.WriteLine("*             4 - HALF ELLIPSE");
                sw.WriteLine("*             5 - RECTANGLE");
                sw.WriteLine("*             6 - V NOTCH");
                sw.WriteLine("*             7 - TRAPEZOID");
                sw.WriteLine("*             8 - BROAD CRESTED");
                sw.WriteLine("* HS_WIDTH:   DIAMETER (CIRCLE) OR WIDTH (ELLIPSE AND RECTANGE)  (m)");
                sw.WriteLine("* HS_HEIGHT:  HEIGHT OF HYDRAULIC STURCTURE                      (m)");
                sw.WriteLine("* HS_LENGTH:  LENGTH OF CULVERT                                  (m)");
                sw.WriteLine("* HS_MANN:    MANNINGS ROUGHNESS FACTOR  (METRIC)");
                sw.WriteLine("* HS_ANGLE:   V NOTCH - ANGLE                                    (deg)");
                sw.WriteLine("* HS_USELEV:  UPSTREAM INVERT ELEVATION                          (m)");
                sw.WriteLine("* HS_COEFF1:  DISCHARGE COEFFICIENT 1: SUPER-CRITICAL WEIR FLOW (BASED ON NQCTYP) 1.45");
                sw.WriteLine("* HS_COEFF2:  DISCHARGE COEFFICIENT 2: SUB-CRITICAL WEIR FLOW   (BASED ON NQCTYP) 0.61");
                sw.WriteLine("* HS_COEFF3:  DISCHARGE COEFFICIENT 3: FREE SLUICE FLOW (SUPER) (BASED ON NQCTYP) 0.60");
                sw.WriteLine("* HS_COEFF4:  DISCHARGE COEFFICIENT 4: SUBMERGED ORIFICE FLOW   (BASED ON NQCTYP) 0.50");
                sw.WriteLine("*");
                // The row has 15 labels after the card name, from IHYD through COEFF4.
                sw.WriteLine("C32A   IHYD    TYPE REVERSE  XSTYPE   WIDTH  HEIGHT  LENGTH    MANN   ANGLE  USELEV  DSELEV  COEFF1  COEFF2  COEFF3  COEFF4");
            }

            // This assignment sits outside the if block, so header is still set, to an empty
            // string, when the guard fails.
            header = sw.ToString();
        }

        // C32B: Hydraulic Structure Operation Groups and States
        public static void CardHeader_C32B(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            // The text is only written when the guard below passes.
            StringWriter sw = new StringWriter();

            // This guard differs from C32A: it needs IsEFDC_GVC false and at least one flow
            // control. For example, NQCTL = 3 on a non-GVC model writes the block, while NQCTL = 0
            // leaves header empty.
            if (!model.IsEFDC_GVC && model.NQCTL > 0)
            {
                sw.WriteLine(strSeparator);
                sw.WriteLine("C32B OPERATION RULES FOR HYDRAULIC STRUCTURES");
                sw.WriteLine("*");
                sw.WriteLine("*  ITYPE:   STRUCTURE CONTROL TYPE");
                sw.WriteLine("*           = 0  UNCONTROLLED STRUCTURE");
                sw.WriteLine("*           = 1  CONTROLLED BY TIME-SERIES: LINEAR INTERPOLATED");
                sw.WriteLine("*           = 2  CONTROLLED BY UPSTREAM WATER SURFACE ELEVATION");
                sw.WriteLine("*           = 3  CONTROLLED BY DIFFERENCE OF WATER SURFACE ELEVATIONS");
                sw.WriteLine("*           = 4  NAVIGATION LOCKS CONTROLLED BY TIME-SERIES TOGGLING GATES AS OPEN OR CLOSED");
                // How IDX is read depends on ITYPE: 0 for uncontrolled, a time-series index for 1,
                // and a rules index for any larger value.
                sw.WriteLine("*  IDX:     INDEX OF ASSOCIATED CONTROL DATA");
                sw.WriteLine("*           ITYPE = 0: 0 FOR UNCONTROLLED STRUCTURE");
                sw.WriteLine("*           ITYPE = 1: INDEX OF THE TIME-SERIES IN QCTLSER.INP");
                sw.WriteLine("*           ITYPE > 1: INDEX OF THE RULES IN QCTRULES.INP");
                // For navigation locks (ITYPE 4) the reference-cell fields are reused to chain
                // neighbouring locks. A 0 marks the end of the chain.
                sw.WriteLine("*  IREFUP:  I INDEX OF UPSTREAM   REFERENCE CELL, IF ITYPE = 4 THEN NEXT UPSTREAM   LOCK I, 0 FOR MOST UPSTREAM");
                sw.WriteLine("*  JREFUP:  J INDEX OF UPSTREAM   REFERENCE CELL, IF ITYPE = 4 THEN NEXT UPSTREAM   LOCK J, 0 FOR MOST UPSTREAM");
                sw.WriteLine("*  IREFDN:  I INDEX OF DOWNSTREAM REFERENCE CELL, IF ITYPE = 4 THEN NEXT DOWNSTREAM LOCK I, 0 FOR MOST DOWNSTREAM");
                sw.WriteLine("*  JREFDN:  J INDEX OF DOWNSTREAM REFERENCE CELL, IF ITYPE = 4 THEN NEXT DOWNSTREAM LOCK J, 0 FOR MOST DOWNSTREAM");
                sw.WriteLine("*  STATE:   INITIAL OPERATION STATE (1 = OPENING, 0 = CLOSING)");
                sw.WriteLine("*  HEIGHT:  INITIAL HEIGHT     (M)");
                sw.WriteLine("*  WIDTH:   INITIAL WIDTH      (M)");
                sw.WriteLine("*  SILL:    INITIAL SILL LEVEL (M)");
                sw.WriteLine("*  NWRGRP:  NAVIGATION LOCK FILLING/EMPTYING WITHDRAWAL/RETURN BOUNDARY GROUP ID");
                sw.WriteLine("*");
                // The row has 12 labels after the card name and ends with GRPID.
                sw.WriteLine("C32B  ITYPE     IDX  IREFUP  JREFUP  IREFDN  JREFDN   STATE  HEIGHT   WIDTH    SILL  NWRGRP    GRPID");
            }

            // Empty when NQCTL is 0 or the model is GVC.
            header = sw.ToString();
        }
        #endregion

        #region Base Master Cards: C33 Series

        // Withdrawals and Returns
        public static void CardHeader_C33(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            // C33 is always written, whatever the model holds. Only the format changes the closing
            // description and the column row.
            StringWriter sw = new StringWriter();

            sw.WriteLine(strSeparator);
            sw.WriteLine("C33 FLOW WITHDRAWAL, HEAT OR MATERIAL ADDITION, AND RETURN DATA");
            sw.WriteLine("*");
            sw.WriteLine("*  IWRU:     I INDEX OF UPSTREAM OR WITHDRAWAL CELL");
            sw.WriteLine("*  JWRU:     J INDEX OF UPSTREAM OR WITHDRAWAL CELL");
            sw.WriteLine("*  KWRU:     K INDEX OF UPSTREAM OR WITHDRAWAL LAYER");
            sw.WriteLine("*  IWRD:     I INDEX OF DOWNSTREAM OR RETURN CELL");
            sw.WriteLine("*  JWRD:     J INDEX OF DOWNSTREAM OR RETURN CELL");
            sw.WriteLine("*  KWRD:     J INDEX OF DOWNSTREAM OR RETURN LAYER");
            // The extra spaces after QWRE are part of the written text, so they appear in the
            // header as they stand.
            sw.WriteLine("*  QWRE:       CONSTANT VOLUME FLOW RATE FROM WITHDRAWAL TO RETURN");
            sw.WriteLine("*  NQWRSERQ: ID NUMBER OF ASSOCIATED VOLUME WITHDRAWAL-RETURN FLOW AND");
            sw.WriteLine("*               CONCENTRATION RISE TIME SERIES");
            sw.WriteLine("*  NQWRMFU:  IF NON ZERO ACCOUNT FOR WITHDRAWAL FLOW MOMENTUM FLUX");
            sw.WriteLine("*            = 1  MOMENTUM FLUX ON WEST U FACE");
            sw.WriteLine("*            = 2  MOMENTUM FLUX ON SOUTH V FACE");
            sw.WriteLine("*            = 3  MOMENTUM FLUX ON EAST U FACE");
            sw.WriteLine("*            = 4  MOMENTUM FLUX ON NORTH V FACE");
            sw.WriteLine("*  NQWRMFD:   IF NON ZERO ACCOUNT FOR RETURN FLOW MOMENTUM FLUX");
            sw.WriteLine("*            = 1  MOMENTUM FLUX ON WEST U FACE");
            sw.WriteLine("*            = 2  MOMENTUM FLUX ON SOUTH V FACE");
            sw.WriteLine("*            = 3  MOMENTUM FLUX ON EAST U FACE");
            sw.WriteLine("*            = 4  MOMENTUM FLUX ON NORTH V FACE");
            sw.WriteLine("*  BQWRMFU:  UPSTREAM MOMENTUM FLUX WIDTH (m)");
            sw.WriteLine("*  BQWRMFD:  DOWNSTREAM MOMENTUM FLUX WIDTH (m)");
            sw.WriteLine("*  ANGWRMFD: ANGLE FOR HORIZONTAL FOR RETURN FLOW MOMENTUM FLUX");
            // Only InputFormat.EEMS85 takes this shorter form. Any other value, including the
            // default EEMS10, gets the GRPID description and a 14th column.
            if (fileFormat == InputFormat.EEMS85)
            {
                sw.WriteLine("*");
                // The row has 13 labels after the card name, ending at ANG_D before the ID marker.
                sw.WriteLine("C33    IWRU    JWRU    KWRU    IWRD    JWRD    KWRD    QWRE  NQW_RQ  NQWR_U  NQWR_D  BQWR_U  BQWR_D   ANG_D    ! ID");
            }
            else
            {
                // Non-EEMS85 formats describe the boundary group id here and add GRPID as the last
                // column before the ID marker.
                sw.WriteLine("*  GRPID:    ID NUMBER OF BOUNDARY GROUP");
                sw.WriteLine("*");
                sw.WriteLine("C33    IWRU    JWRU    KWRU    IWRD    JWRD    KWRD    QWRE  NQW_RQ  NQWR_U  NQWR_D  BQWR_U  BQWR_D   ANG_D   GRPID ! ID");
            }

            // Always non-empty for this card.
            header = sw.ToString();
        }

        // C33A: Withdrawal/Return Structure Operation Groups and States
        public static void CardHeader_C33A(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            // The text is only written when the guard below passes.
            StringWriter sw = new StringWriter();

            // The guard mirrors C32A but tests NQWR, the withdrawal/return count. With NQWR = 0,
            // or IsEFDC_EVRALIX false, header is an empty string.
            if (model.NQWR > 0 && model.IsEFDC_EVRALIX)
            {
                sw.WriteLine(strSeparator);
                sw.WriteLine("C33A OPERATION RULES FOR WITHDRAWAL/RETURN");
                sw.WriteLine("*");
                sw.WriteLine("*  ITYPE:   STRUCTURE CONTROL TYPE");
                // ITYPE numbering here starts at 0 for time-series control. In C32B, 0 means
                // uncontrolled and time series is 1, so the same code means different things on
                // the two cards.
                sw.WriteLine("*           = 0  CONTROLLED BY TIME-SERIES: LINEAR INTERPOLATED");
                sw.WriteLine("*           = 1  CONTROLLED BY UPSTREAM WATER SURFACE ELEVATION");
                sw.WriteLine("*           = 2  CONTROLLED BY DIFFERENCE OF WATER SURFACE ELEVATIONS");
                sw.WriteLine("*           = 3  CONTROLLED BY NAVIGATION LOCK GATES OPENING/CLOSING");
                sw.WriteLine("*  IDX:     INDEX OF ASSOCIATED CONTROL DATA");
                sw.WriteLine("*           ITYPE = 0: INDEX OF THE TIME-SERIES IN  QWRER.INP");
                sw.WriteLine("*           ITYPE > 0: INDEX OF THE RULES IN QCTRULES.INP");
                sw.WriteLine("*  IQCTL1:  I INDEX OF UPSTREAM REFERENCE CELL");
                sw.WriteLine("*  JQCTL1:  J INDEX OF UPSTREAM REFERENCE CELL");
                sw.WriteLine("*  IQCTL2:  I INDEX OF DOWNSTREAM REFERENCE CELL");
                sw.WriteLine("*  JQCTL2:  J INDEX OF DOWNSTREAM REFERENCE CELL");
                sw.WriteLine("*  STATE:   INITIAL OPERATION STATE (1 = ON, 0 = OFF)");
                sw.WriteLine("*  FLOW:    INITIAL PUMPING FLOW");
                sw.WriteLine("*");
                // The row has 8 labels after the card name and no ID marker.
                sw.WriteLine("C33A  ITYPE     IDX  IQCTL1  JQCTL1  IQCTL2  JQCTL2   STATE    FLOW");
            }

            // Empty when the guard fails.
            header = sw.ToString();
        }
        #endregion

        #region Base Master Cards: C34 Series

        /// <summary>
        /// Writes the C34 header for constant concentration rises of the transported constituents.
        /// The column row itself comes from TransportHeader.
        /// </summary>
        public static void CardHeader_C34(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            sw.WriteLine(strSeparator);
            sw.WriteLine("C34 TIME CONSTANT WITHDRAWAL AND RETURN CONCENTRATION RISES");
            sw.WriteLine("*");
            sw.WriteLine("*  SAL:   SALINITY RISE");
            sw.WriteLine("*  TEM:   TEMPERATURE RISE");
            sw.WriteLine("*  DYE:   DYE CONCENTRATION RISE");
            sw.WriteLine("*  SFL:   SHELLFISH LARVAE CONCENTRATION RISE");
            sw.WriteLine("*  TOX#:  NTOX TOXIC CONTAMINANT CONCENTRATION RISES");
            // The group-id line is added for every format except EEMS85, matching the extra GRPID
            // column in C33.
            if (fileFormat != InputFormat.EEMS85)
                sw.WriteLine("*  GRPID: ID NUMBER OF BOUNDARY GROUP");
            sw.WriteLine("*");
            // TransportHeader receives the model, the card name and the format. Whatever string it
            // returns is written as one more line, so it lands after the closing asterisk line.
            sw.WriteLine(TransportHeader(model, "C34", fileFormat));

            // Always non-empty, since the separator and title are written unconditionally.
            header = sw.ToString();
        }
        #endregion

        #region Base Master Cards: C35 Series

        /// <summary>
        /// Writes the C35 header, which carries the same title text as C34 but describes sediment
        /// classes. The column row comes from SedimentHeader.
        /// </summary>
        public static void CardHeader_C35(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            sw.WriteLine(strSeparator);
            sw.WriteLine("C35 TIME CONSTANT WITHDRAWAL AND RETURN CONCENTRATION RISES");
            sw.WriteLine("*");
            sw.WriteLine("*   SED#:  NSEDC COHESIVE SEDIMENT CONCENTRATION RISE");
            sw.WriteLine("*   SND#:  NSEDN NON-COHESIVE SEDIMENT CONCENTRATION RISE");
            // For non-EEMS85 formats two lines are added together: the WQV note and the boundary
            // group id.
            if (fileFormat != InputFormat.EEMS85)
            {
                sw.WriteLine("*         WRITTEN AS WQV, N=1,NWQV");
                sw.WriteLine("*  GRPID:  ID NUMBER OF BOUNDARY GROUP");
            }
            sw.WriteLine("*");
            // SedimentHeader gets the same arguments in the same order as TransportHeader in C34,
            // with "C35" as the card name.
            sw.WriteLine(SedimentHeader(model, "C35", fileFormat));

            header = sw.ToString();
        }
        #endregion

        #region Base Master Cards: C36 Series

        /// <summary>
        /// Writes the C36 sediment-option header. The model's IsEFDC_GVC flag and the file format
        /// each change parts of it independently.
        /// </summary>
        public static void CardHeader_C36(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C36 SEDIMENT INITIALIZATION AND WATER COLUMN/BED REPRESENTATION OPTIONS");
            sw.WriteLine("*   DATA REQUIRED IF ISTRAN(6) OR ISTRAN(7) <> 0");
            sw.WriteLine("*");
            sw.WriteLine("*   ISEDINT: 0 FOR CONSTANT INITIAL CONDITIONS");
            sw.WriteLine("*            1 FOR SPATIALLY VARIABLE WATER COLUMN INITIAL CONDITIONS");
            sw.WriteLine("*              FROM SEDW.INP AND SNDW.INP");
            sw.WriteLine("*            2 FOR SPATIALLY VARIABLE BED INITIAL CONDITIONS");
            sw.WriteLine("*              FROM SEDB.INP AND SNDB.INP");
            sw.WriteLine("*            3 FOR SPATIALLY VARIABLE WATER COL AND BED INITIAL CONDITIONS");
            sw.WriteLine("*  ISEDBINT: 0 FOR SPATIALLY VARYING BED INITIAL CONDITIONS IN MASS/AREA");
            sw.WriteLine("*            1 FOR SPATIALLY VARYING BED INITIAL CONDITIONS IN MASS FRACTION");
            sw.WriteLine("*              OF TOTAL SEDIMENT MASS (REQUIRES BED LAYER THICKNESS");
            sw.WriteLine("*              FILE BEDLAY.INP)");
            // A GVC model gets an ISEDWC NOT USED line. Other models get the NSEDFLUME options
            // instead. The column row below still labels that position NSEDFLUME in both cases.
            if (model.IsEFDC_GVC)
            {
                sw.WriteLine("*    ISEDWC: NOT USED");
                sw.WriteLine("*");
            }
            else
            {
                sw.WriteLine("* NSEDFLUME: 0 USE THE SEDIMENT TRANSPORT FUNCTIONS IN EFDC+ MAIN CODE");
                sw.WriteLine("*            1 USE SEDZLJ SUB-MODEL WITH EE8.X/SNL EROSION RATE LOOKUP TABLES   AND BED PROPERTIES BY COREID");
                sw.WriteLine("*            2 USE SEDZLJ SUB-MODEL WITH COMPUTED EROSION RATES  E = A*TAU**N   AND BED PROPERTIES BY COREID");
                sw.WriteLine("*            3 USE SEDZLJ SUB-MODEL WITH COMPUTED EROSION RATES  E = A*TAU**N   AND FULL BED PROPERTY");
                sw.WriteLine("*              SPECIFICATION USING SEDB, BEDLAY, BEDBDN AND BEDDDN");
            }
            sw.WriteLine("*");
            sw.WriteLine("*     ISMUD: 1 INCLUDE COHESIVE FLUID MUD VISCOUS EFFECTS USING EFDC");
            sw.WriteLine("*              FUNCTION CSEDVIS(SEDT)");
            // EEMS85 describes the fifth column as ISNDWC (NOT USED), padded with two lines. Every
            // other format describes ISBEDMAP there instead.
            if (fileFormat == InputFormat.EEMS85)
            {
                sw.WriteLine("*    ISNDWC:   NOT USED");
                sw.WriteLine("*              ");
                sw.WriteLine("*              ");
            }
            else
            {
                sw.WriteLine("*  ISBEDMAP: 0 DO NOT USE USE BEDMAP.INP, ALL CELLS COMPUTED");
                sw.WriteLine("*            1 USE BEDMAP.INP TO SPECIFIED HARD BOTTOM");
                sw.WriteLine("*");
            }
            sw.WriteLine("*    ISEDVW: 0 FOR CONSTANT OR SIMPLE CONCENTRATION DEPENDENT");
            sw.WriteLine("*              COHESIVE SEDIMENT SETTLING VELOCITY");
            sw.WriteLine("*           >1 CONCENTRATION AND/OR SHEAR/TURBULENCE DEPENDENT COHESIVE");
            sw.WriteLine("*              SEDIMENT SETTLING VELOCITY. VALUE INDICATES OPTION TO BE USED");
            sw.WriteLine("*              IN EFDC+ FUNCTION CSEDSET(SED,SHEAR,ISEDVWC)");
            sw.WriteLine("*            1 HUANG AND MEHTA - LAKE OKEECHOBEE");
            sw.WriteLine("*            2 SHRESTHA AND ORLOB - FOR KRONES SAN FRANCISCO BAY DATA");
            sw.WriteLine("*            3 ZIEGLER AND NESBIT  - FRESH WATER");
            // Settling options 4 through 8 are written only when IsEFDC_GVC is false. Options 98
            // and 99 below are written for every model.
            if (!model.IsEFDC_GVC)
            {
                sw.WriteLine("*            4 SHEAR STRESS-BASED CALCULATION");
                sw.WriteLine("*            5 HOUSATONIC RIVER DATA");
                sw.WriteLine("*            6 SHEAR STRESS-BASED CALCULATION 2");
                sw.WriteLine("*            7 SHEAR STRESS-BASED CALCULATION 3");
                sw.WriteLine("*            8 MODIFIED SHRESTHA AND ORLOB");
            }

            // These two options close the ISEDVW list for both kinds of model.
            sw.WriteLine("*           98 LICK FLOCCULATION");
            sw.WriteLine("*           99 LICK FLOCCULATION WITH FLOC DIAMETER ADVECTION");
            sw.WriteLine("*    ISNDVW: 0 USE CONSTANT SPECIFIED NON-COHESIVE SED SETTLING VELOCITIES");
            sw.WriteLine("*              OR CALCULATE FOR CLASS DIAMETER IF SPECIFIED VALUE IS NEG");
            sw.WriteLine("*           >1 FOLLOW OPTION 0 PROCEDURE BUT APPLY HINDERED SETTLING");
            sw.WriteLine("*              CORRECTION. VALUE INDICATES OPTION TO BE USED WITH EFDC");
            sw.WriteLine("*              FUNCTION CSNDSET(SND,SDEN,ISNDVW) VALUE OF ISNDVW INDICATES");
            sw.WriteLine("*              EXPONENTIAL IN CORRECT (1-SDEN(NS)*SND(NS)**ISNDVW");
            sw.WriteLine("*        KB:   MAXIMUM NUMBER OF BED LAYERS (EXCLUDING ACTIVE LAYER)");
            sw.WriteLine("*  ISDTXBUG: 1 TO ACTIVATE SEDIMENT AND TOXICS DIAGNOSTICS");
            sw.WriteLine("*");
            // This row choice depends only on the format. Both rows have 9 labels and differ only
            // in the fifth, ISNDWC for EEMS85 and ISBEDMAP otherwise, matching the description
            // chosen above.
            if (fileFormat == InputFormat.EEMS85)
                sw.WriteLine("C36 ISEDINT ISEDBINT NSEDFLUME ISMUD ISNDWC  ISEDVW  ISNDVW      KB ISDTXBUG");
            else
                sw.WriteLine("C36 ISEDINT ISEDBINT NSEDFLUME ISMUD ISBEDMAP ISEDVW ISNDVW      KB ISDTXBUG");

            // Always non-empty for this card.
            header = sw.ToString();
        }

        /// <summary>
        /// Writes the C36A header for grain-stress and bank-erosion options. The text has no
        /// branches, so it is the same for every model and format.
        /// </summary>
        public static void CardHeader_C36A(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C36A SEDIMENT INITIALIZATION AND WATER COLUMN/BED REPRESENTATION OPTIONS");
            sw.WriteLine("*    DATA REQUIRED EVEN IF ISTRAN(6) AND ISTRAN(7) ARE 0");
            sw.WriteLine("*");
            // Options 4 and 5 of ISBEDSTR are the ones named by the later notes that exclude
            // ISBSDFUF and COEFTSBL.
            sw.WriteLine("* ISBEDSTR:  0 USE HYDRODYNAMIC MODEL STRESS FOR SEDIMENT TRANSPORT");
            sw.WriteLine("*            1 SEPARATE GRAIN STRESS FROM TOTAL IN COHESIVE AND NON-COHESIVE COMPONENTS");
            sw.WriteLine("*            2 SEPARATE GRAIN STRESS FROM TOTAL APPLY TO COHESIVE AND NON-COHESIVE SEDS");
            sw.WriteLine("*            3 USE INDEPENDENT LOG LAW ROUGHNESS HEIGHT FOR SEDIMENT TRANSPORT");
            sw.WriteLine("*              READ FROM FILE SEDROUGH.INP");
            sw.WriteLine("*            4 SEPARATE GRAIN STRESS FROM TOTAL USING COHESIVE/NON-COHESIVE WEIGHTED");
            sw.WriteLine("*              ROUGHNESS AND LOG LAW RESISTANCE (IMPLEMENTED 5/31/05)");
            sw.WriteLine("*            5 SEPARATE GRAIN STRESS FROM TOTAL USING COHESIVE/NON-COHESIVE WEIGHTED");
            sw.WriteLine("*              ROUGHNESS AND POWER LAW RESISTANCE (IMPLEMENTED 5/31/05)");
            sw.WriteLine("* ISBSDIAM:  0 USE D50 DIAMETER FOR NON-COHESIVE ROUGHNESS");
            sw.WriteLine("*            1 USE 2*D50 FOR NON-COHESIVE ROUGHNESS");
            sw.WriteLine("*            2 USE D90 FOR NON-COHESIVE ROUGHNESS");
            sw.WriteLine("*            3 USE 2*D90 FOR NON-COHESIVE ROUGHNESS");
            sw.WriteLine("* ISBSDFUF:  1 CORRECT GRAIN STRESS PARTITIONING FOR NON-UNIFORM FLOW EFFECTS");
            sw.WriteLine("*              DO NOT USE FOR ISBEDSTR = 4 AND 5");
            sw.WriteLine("* COEFTSBL:    COEFFICIENT SPECIFYING THE HYDRODYNAMIC SMOOTHNESS OF");
            sw.WriteLine("*              TURBULENT BOUNDARY LAYER OVER COHESIVE BED IN TERMS OF");
            sw.WriteLine("*              EQUIVALENT GRAIN SIZE FOR COHESIVE GRAIN STRESS");
            sw.WriteLine("*              CALCULATION, FULLY SMOOTH = 4, FULLY ROUGH = 100.");
            sw.WriteLine("*              NOT USED FOR ISBEDSTR = 4 AND 5");
            sw.WriteLine("* VISMUDST:    KINEMATIC VISCOSITY TO USE IN DETERMINING COHESIVE GRAIN STRESS");
            sw.WriteLine("* ISBKERO:   1 FOR BANK EROSION SPECIFIED BY EXTERNAL TIME SERIES");
            sw.WriteLine("*            2 FOR BANK EROSION INTERNALLY CALCULATED BY STABILITY ANALYSIS (Not Active)");
            sw.WriteLine("*");
            // The row has 6 labels after the card name, one per field described above.
            sw.WriteLine("C36A ISBEDSTR ISBSDIAM ISBSDFUF COEFTSBL VISMUDST ISBKERO");

            // Always non-empty.
            header = sw.ToString();
        }
        #endregion
    }
}
