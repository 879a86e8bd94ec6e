/*
 * Builds the fixed text that goes before cards C66B through C78 of the master input file: a
 * separator, a title line, lines starting with "*" that explain each field, and a final line that
 * starts with the card id. Each static method follows the same path: create an in-memory
 * StringWriter, write the class's strSeparator member first, write the card's lines, and return
 * the text through the out parameter header. Most methods use model.IsEFDC_GVC to choose between
 * two wordings, and often between two different sets of column headings. The methods share no
 * mutable state and call none of the others, so callers may invoke them in any order.
 */
using System;
using System.IO;
using Generic = EVRALIX;


namespace EVRALIX.EFDC
{
    /// <summary>Class with various static methods for writing the card headers of the master input file.</summary>
    public partial class MasterCards
    {
        /// <summary>Writes the header information for the C66B concentration data assimilation section.</summary>
        public static void CardHeader_C66B(Model model, out string header, Generic.EFDC.Constants.Enums.InputFormat fileFormat = Generic.EFDC.Constants.Enums.InputFormat.EEMS10)
        {

            // StringWriter collects the lines in memory, and each WriteLine adds the platform
            // newline. Nothing is written to disk here; the finished block reaches the caller only
            // through header.
            StringWriter sw = new StringWriter();
            // The separator comes before the title so that this card's block is set apart from the
            // previous card's lines in the assembled text.
            sw.WriteLine(strSeparator);
            sw.WriteLine("C66B CONCENTRATION DATA ASSIMILATION (INTACTIVE)");
            sw.WriteLine("*");
            // ITPCDA picks where the assimilated value comes from: 0 reads it from the time series
            // named by NCSERA, and 1 copies it from the cell given by ICCDA and JCCDA.
            sw.WriteLine("*  ITPCDA: 0 ASSIMILATED DATA FROM TIME SERIES");
            sw.WriteLine("*          1 ASSIMILATED DATA FROM ANOTHER CELL IN GRID");
            sw.WriteLine("*    ICDA: I INDEX OF CELL ASSIMILATING DATA");
            sw.WriteLine("*    JCDA: J INDEX OF CELL ASSIMILATING DATA");
            sw.WriteLine("*   ICCDA: I INDEX OF CELL PROVIDING DATA, ITPCDA=1");
            sw.WriteLine("*   JCCDA: J INDEX OF CELL PROVIDING DATA, ITPCDA=1");
            // The IDIRCDA description is written only for GVC models. This matches the extra
            // IDIRCDA column in the heading chosen below, so the explanation and the columns stay
            // consistent.
            if (model.IsEFDC_GVC)
            {
                sw.WriteLine("* IDIRCDA: 0 NO DIRECTIONAL ASSIMILATION EFFECT");
                sw.WriteLine("*          1 POSITIVE EAST-WEST, 2 NEGATIVE EAST-WEST VELOCITY");
                sw.WriteLine("*          3 POSITIVE NORTH-SOUTH, 4 NEGATIVE NORTH-SOUTH VELOCITY");
            }
            sw.WriteLine("*  NCSERA:   ID OF TIME SERIES PROVIDING DATA");
            sw.WriteLine("*");
            // The two heading variants differ only by IDIRCDA, which sits between JCCDA and NS.
            // The GVC line lists 13 field names after "C66B" and the other lists 12. A field added
            // to one variant must also be added to the description block above, under the same
            // condition.
            if (model.IsEFDC_GVC)
            {
                sw.WriteLine("C66B ITPCDA    ICDA    JCDA   ICCDA   JCCDA IDIRCDA      NS      NT      ND     NSF     NTX     NSD     NSN");
            }
            else
            {
                sw.WriteLine("C66B ITPCDA    ICDA    JCDA   ICCDA   JCCDA      NS      NT      ND     NSF     NTX     NSD     NSN");
            }

            // header is an out parameter, so it must be assigned on every path. Both branches fall
            // through to this single assignment, which captures everything written so far.
            header = sw.ToString();
        }

        /// <summary>Writes the header information for the C67 drifter optional controls section.</summary>
        public static void CardHeader_C67(Model model, out string header, Generic.EFDC.Constants.Enums.InputFormat fileFormat = Generic.EFDC.Constants.Enums.InputFormat.EEMS10)
        {
            // Same accumulate-then-return pattern as the other card headers, with the separator
            // written before the branch so both variants start the same way.
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C67 DRIFTER/OIL SPILL OPTIONS");
            sw.WriteLine("*");
            // The GVC variant documents the full set of drifter controls and ends with an
            // 11-column heading. The other variant documents only ISPD and points to DRIFTER.INP
            // for drifter options and starting positions.
            if (model.IsEFDC_GVC)
            {
                sw.WriteLine("* ISPD:   1 TO ACTIVE SIMULTANEOUS RELEASE AND LAGRANGIAN TRANSPORT OF");
                sw.WriteLine("*           NEUTRALLY BUOYANT PARTICLE DRIFTERS AT LOCATIONS INPUT ON C68");
                sw.WriteLine("* NPD:      NUMBER OF PARTICLE DRIFTERS");
                sw.WriteLine("* NPDRT:    TIME STEP AT WHICH PARTICLES ARE RELEASED");
                sw.WriteLine("* NWPD:     NUMBER OF TIME STEPS BETWEEN WRITING TO TRACKING FILE");
                sw.WriteLine("*           DRIFTER.OUT");
                // ISLRPD 1 and 2 both turn on the Lagrangian mean velocity calculation; 2 uses the
                // higher-order trajectory integration. The region is bounded by the ILRPD and
                // JLRPD values, and MLRPDRT sets how many releases are made.
                sw.WriteLine("* ISLRPD: 1 TO ACTIVATE CALCULATION OF LAGRANGIAN MEAN VELOCITY OVER TIME");
                sw.WriteLine("*           INTERVAL TREF AND SPATIAL INTERVAL ILRPD1<I<ILRPD2,");
                sw.WriteLine("*           JLRPD1<J<JLRPD2, 1<K<KC, WITH MLRPDRT RELEASES.  ANY AVERAGE");
                sw.WriteLine("*           OVER ALL RELEASE TIMES IS ALSO CALCULATED");
                sw.WriteLine("*         2 SAME BUT USES A HIGHER ORDER TRAJECTORY INTEGRATION");
                sw.WriteLine("* ILRPD1    WEST BOUNDARY OF REGION");
                sw.WriteLine("* ILRPD2    EAST BOUNDARY OF REGION");
                sw.WriteLine("* JLRPD1    NORTH BOUNDARY OF REGION");
                sw.WriteLine("* JLRPD2    SOUTH BOUNDARY OF REGION");
                sw.WriteLine("* MLRPDRT   NUMBER OF RELEASE TIMES");
                sw.WriteLine("* IPLRPD    1,2,3 WRITE FILES TO PLOT ALL,EVEN,ODD HORIZ LAG VEL VECTORS");
                sw.WriteLine("*");
                // The heading names ISPD, NPD, NPDRT, NWPD, ISLRPD, the four region bounds,
                // MLRPDRT and IPLRPD, in the same order as the descriptions above.
                sw.WriteLine("C67    ISPD     NPD   NPDRT    NWPD  ISLRPD  ILRPD1  ILRPD2  JLRPD1  JLRPD2 MLRPDRT  IPLRPD");
            }
            else
            { //Mod version

                // In this variant ISPD is a plain on/off switch: 0 turns the drifter/oil spill
                // module off and 1 turns it on.
                sw.WriteLine("* ISPD:     ACTIVATION FLAG FOR EVRALIX'S LAGRANGIAN PARTICLE TRANSPORT COMPUTATIONS,");
                sw.WriteLine("*           DRIFTER/OIL SPILL OPTIONS AND INITIAL POSITIONS CAN BE FOUND IN DRIFTER.INP");
                sw.WriteLine("*");
                sw.WriteLine("*         0 DEACTIVATE DRIFTERS/OIL SPILL MODULE");
                sw.WriteLine("*         1 ACTIVATE DRIFTERS/OIL SPILL MODULE");
                sw.WriteLine("*");
                // The heading names a single field, so the data line under this variant holds just
                // the ISPD value.
                sw.WriteLine("C67    ISPD");
            }
            // The text from whichever branch ran is returned to the caller.
            header = sw.ToString();
        }

        /// <summary>Writes the header information for the C68 drifter positions section.</summary>
        public static void CardHeader_C68(Model model, out string header, Generic.EFDC.Constants.Enums.InputFormat fileFormat = Generic.EFDC.Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            // GVC models get a three-column heading for release cell indices. Other models get a
            // "NOT USED" title and a closing "C68 END GROUP" line with no column names.
            if (model.IsEFDC_GVC)
            {
                sw.WriteLine("C68 INITIAL DRIFTER POSITIONS (FOR USE WITH SUB DRIFTER)");
                sw.WriteLine("*");
                sw.WriteLine("*  RI: I CELL INDEX IN WHICH PARTICLE IS RELEASED IN");
                sw.WriteLine("*  RJ: J CELL INDEX IN WHICH PARTICLE IS RELEASED IN");
                sw.WriteLine("*  RK: K CELL INDEX IN WHICH PARTICLE IS RELEASED IN");
                sw.WriteLine("*");
                // Each data line under this heading gives one drifter's release cell as RI, RJ,
                // RK.
                sw.WriteLine("C68      RI      RJ      RK");
            }
            else
            { //Mod version
                // In this variant the title and end-group line replace the description and heading
                // altogether.
                sw.WriteLine("C68 NOT USED");
                sw.WriteLine("*");
                sw.WriteLine("C68 END GROUP");
            }
            // Both variants end here, so header always holds the separator followed by one of the
            // two blocks.
            header = sw.ToString();
        }

        /// <summary>Writes the header information for the C69 constants for Cartesian grid section.</summary>
        public static void CardHeader_C69(Model model, out string header, Generic.EFDC.Constants.Enums.InputFormat fileFormat = Generic.EFDC.Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            // As with C68, the GVC variant documents six coordinate constants, and the other
            // variant marks the card as not used and closes the group.
            if (model.IsEFDC_GVC)
            {
                sw.WriteLine("C69 CONSTANTS FOR CARTESIAN GRID CELL CENTER LONGITUDE AND LATITUDE");
                sw.WriteLine("*");
                sw.WriteLine("*  CDLON1: 6 CONSTANTS TO GIVE CELL CENTER LAT AND LON OR OTHER");
                sw.WriteLine("*  CDLON2: COORDINATES FOR CARTESIAN GRIDS USING THE FORMULAS");
                sw.WriteLine("*  CDLON3: DLON(L)=CDLON1+(CDLON2*FLOAT(I)+CDLON3)/60.");
                sw.WriteLine("*  CDLAT1: DLAT(L)=CDLAT1+(CDLAT2*FLOAT(J)+CDLAT3)/60.");
                sw.WriteLine("*  CDLAT2:");
                sw.WriteLine("*  CDLAT3:");
                sw.WriteLine("*");
                // The six heading names follow the order of the constants in the formulas: three
                // for longitude, then three for latitude.
                sw.WriteLine("C69  CDLON1  CDLON2  CDLON3  CDLAT1  CDLAT2  CDLAT3");
            }
            else
            { //Mod version
                // The non-GVC variant writes no heading, only the title, a blank "*" line and the
                // end-group marker.
                sw.WriteLine("C69 NOT USED");
                sw.WriteLine("*");
                sw.WriteLine("C69 END GROUP");
            }
            // Both branches finish here and assign the accumulated block to header.
            header = sw.ToString();
        }

        /// <summary>Writes the header information for the C70 section.</summary>
        public static void CardHeader_C70(Model model, out string header, Generic.EFDC.Constants.Enums.InputFormat fileFormat = Generic.EFDC.Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            // This card has no branch, so GVC and non-GVC models get identical header text.
            sw.WriteLine("C70 CONTROLS FOR WRITING ASCII OR BINARY DUMP FILES");
            sw.WriteLine("*");
            sw.WriteLine("*  ISDUMP: GREATER THAN 0 TO ACTIVATE");
            // ISDUMP values 1 to 4 pair scaled integer or unscaled floating point output with
            // ASCII or binary encoding. Any value above 0 turns dumping on.
            sw.WriteLine("*          1 SCALED ASCII INTEGER (0<VAL<65535)");
            sw.WriteLine("*          2 SCALED 16BIT BINARY INTEGER (0<VAL<65535) OR (-32768<VAL<32767)");
            sw.WriteLine("*          3 UNSCALED ASCII FLOATING POINT");
            sw.WriteLine("*          4 UNSCALED BINARY FLOATING POINT");
            sw.WriteLine("*  ISADMP: GREATER THAN 0 TO APPEND EXISTING DUMP FILES");
            sw.WriteLine("*  NSDUMP: NUMBER OF TIME STEPS BETWEEN DUMPS");
            // TSDUMP and TEDUMP bound the dump window in days. NSDUMP spaces the dumps in time
            // steps inside that window.
            sw.WriteLine("*  TSDUMP: STARTING TIME FOR DUMPS - DAYS (NO DUMPS BEFORE THIS TIME)");
            sw.WriteLine("*  TEDUMP: ENDING TIME FOR DUMPS - DAYS (NO DUMPS AFTER THIS TIME)");
            sw.WriteLine("*  ISDMPP: GREATER THAN 0 FOR WATER SURFACE ELEVATION DUMP");
            sw.WriteLine("*  ISDMPU: GREATER THAN 0 FOR HORIZONTAL VELOCITY DUMP");
            sw.WriteLine("*  ISDMPW: GREATER THAN 0 FOR VERTICAL VELOCITY DUMP");
            sw.WriteLine("*  ISDMPT: GREATER THAN 0 FOR TRANSPORTED VARIABLE DUMPS");
            // IADJDMP picks which 16-bit range the scaled binary integers use: 0 for the unsigned
            // range 0..65535, or -32768 for the signed range -32768..32767.
            sw.WriteLine("*  IADJDMP: 0 FOR SCALED BINARY INTEGERS (0<VAL<65535)");
            sw.WriteLine("*           -32768 FOR SCALED BINARY INTEGERS (-32768<VAL<32767)");
            sw.WriteLine("*");
            // The heading has 10 columns, in the same order as the description lines above.
            sw.WriteLine("C70  ISDUMP  ISADMP  NSDUMP  TSDUMP  TEDUMP  ISDMPP  ISDMPU  ISDMPW  ISDMPT IADJDMP");
            header = sw.ToString();
        }

        /// <summary>Writes the header information for the C71 section.</summary>
        public static void CardHeader_C71(Model model, out string header, Generic.EFDC.Constants.Enums.InputFormat fileFormat = Generic.EFDC.Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            // Only the description depends on the model kind. The closing "*" and the four-column
            // heading written after the branch are shared by both variants.
            if (model.IsEFDC_GVC)
            {
                sw.WriteLine("C71 CONTROLS FOR HORIZONTAL PLANE SCALAR FIELD CONTOURING");
                sw.WriteLine("*");
                sw.WriteLine("*  ISSPH:  1 TO WRITE FILE FOR SCALAR FIELD CONTOURING IN HORIZONTAL PLANE");
                sw.WriteLine("*          2 WRITE ONLY DURING LAST REFERENCE TIME PERIOD");
                sw.WriteLine("*  NPSPH:    NUMBER OF WRITES PER REFERENCE TIME PERIOD");
                sw.WriteLine("*  ISRSPH: 1 TO WRITE FILE FOR RESIDUAL SALINITY PLOTTING IN");
                sw.WriteLine("*            HORIZONTAL");
                sw.WriteLine("*  ISPHXY: 0 DOES NOT WRITE I,J,X,Y IN ***CNH.OUT AND R***CNH.OUT FILES");
                sw.WriteLine("*          1 WRITES I,J ONLY IN ***CNH.OUT AND R***CNH.OUT FILES");
                sw.WriteLine("*          2 WRITES I,J,X,Y  IN ***CNH.OUT AND R***CNH.OUT FILES");
                sw.WriteLine("*          3 WRITES EFDC+ EXPLORER BINARY FORMAT FILES");
                // One data line is given for each of the 7 listed variables (SAL, TEM, DYE, SFL,
                // TOX, SED, SND), so seven rows follow the single heading.
                sw.WriteLine("*  DATA LINE REPEATS 7 TIMES FOR SAL,TEM,DYE,SFL,TOX,SED,SND");
            }
            else
            { //Mod version
                // The non-GVC variant keeps every field name but marks ISSPH and NPSPH as not
                // used, so the shared heading still lines up with four values per row.
                sw.WriteLine("C71 CONTROLS FOR HORIZONTAL PLANE SCALAR FIELD CONTOURING - RESIDUAL ONLY");
                sw.WriteLine("*");
                sw.WriteLine("*  ISSPH:    NOT USED");
                sw.WriteLine("*");
                sw.WriteLine("*  NPSPH:    NOT USED");
                sw.WriteLine("*  ISRSPH: 1 TO WRITE FILE FOR RESIDUAL SCALAR VARIABLE IN HORIZONTAL PLANE");
                sw.WriteLine("*");
                sw.WriteLine("*  ISPHXY: 0 DOES NOT WRITE I,J,X,Y IN ***CNH.OUT AND R***CNH.OUT FILES (RESIDUAL ONLY)");
                sw.WriteLine("*          1 WRITES I,J ONLY IN ***CNH.OUT AND R***CNH.OUT FILES (RESIDUAL ONLY)");
                sw.WriteLine("*          2 WRITES I,J,X,Y  IN ***CNH.OUT AND R***CNH.OUT FILES (RESIDUAL ONLY)");
                sw.WriteLine("*");
                sw.WriteLine("*  DATA LINE REPEATS 7 TIMES FOR SAL,TEM,DYE,SFL,TOX,SED,SND");

            }
            // These lines are written after the if/else so that both variants end with the same
            // heading.
            sw.WriteLine("*");
            sw.WriteLine("C71   ISSPH   NPSPH  ISRSPH  ISPHXY");
            header = sw.ToString();
        }

        /// <summary>Writes the header information for the C71A section.</summary>
        public static void CardHeader_C71A(Model model, out string header, Generic.EFDC.Constants.Enums.InputFormat fileFormat = Generic.EFDC.Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            // The title and the first "*" line come before the branch, so both variants share
            // them.
            sw.WriteLine("C71A CONTROLS FOR HORIZONTAL PLANE SEDIMENT BED PROPERTIES CONTOURING");
            sw.WriteLine("*");
            // GVC models get the meaning of each bed-property output flag. Other models keep the
            // field names but mark all except ISBEXP as not used.
            if (model.IsEFDC_GVC)
            {
                sw.WriteLine("*  ISBPH:  1 TO WRITE FILES FOR SED BED PROPERTY CONTOURING IN HORIZONTAL");
                sw.WriteLine("*          2 WRITE ONLY DURING LAST REFERENCE TIME PERIOD");
                // For ISBEXP, 0 selects ASCII output, and a value above 0 selects Explorer binary
                // output, also serving as the output frequency.
                sw.WriteLine("* ISBEXP:  0 ASCII FORMAT, >0 EXPLORER BINARY FORMAT, OUTPUT FREQUENCY");
                sw.WriteLine("*  NPBPH:    NUMBER OF WRITES PER REFERENCE TIME PERIOD");
                sw.WriteLine("* ISRBPH:  1 TO WRITE FILES FOR RESIDUAL SED BED PROPERTY CONTOURING");
                sw.WriteLine("* ISBBDN:  1 WRITE LAYER WET DENSITY");
                sw.WriteLine("* ISBLAY:  1 WRITE LAYER THICKNESSES");
                sw.WriteLine("* ISBPOR:  1 WRITE LAYER POROSITY");
                sw.WriteLine("*  SBSED:  1 WRITE COHESIVE SEDIMENT (MASS PER UNIT AREA)");
                sw.WriteLine("*          2 WRITE COHESIVE SEDIMENT (FRACTION OF TOTAL SEDIMENT)");
                sw.WriteLine("*          3 WRITE COHESIVE SEDIMENT (FRACTION OF TOTAL SEDIMENT+WATER)");
                sw.WriteLine("* ISBSED:  1 WRITE NONCOHESIVE SEDIMENT (MASS PER UNIT AREA)");
                sw.WriteLine("*          2 WRITE NONOOHESIVE SEDIMENT (FRACTION OF TOTAL SEDIMENT)");
                sw.WriteLine("*          3 WRITE NONCOHESIVE SEDIMENT (FRACTION OF TOTAL SEDIMENT+WATER)");
                sw.WriteLine("* ISBVDR:  1 WRITE LAYER VOID RATIOS");
                sw.WriteLine("* ISBARD:  1 WRITES ACCUMULATED MASS/AREA RESUSPENSION AND DEPOSITION FOR");
                sw.WriteLine("*            EACH SEDIMENT CLASS TO ASCII FILE BEDARD.OUT FOR ISBEXP=0 OR 1");
            }
            else
            { //Mod version
                // Each field name is kept in place and marked NOT USED so the shared heading
                // written after the branch still lists the same 11 columns.
                sw.WriteLine("*  ISBPH:    NOT USED");
                sw.WriteLine("*");
                sw.WriteLine("* ISBEXP:  0 >0 EXPLORER BINARY FORMAT, OUTPUT FREQUENCY");
                sw.WriteLine("*  NPBPH:    NOT USED");
                sw.WriteLine("* ISRBPH:    NOT USED");
                sw.WriteLine("* ISBBDN:    NOT USED");
                sw.WriteLine("* ISBLAY:    NOT USED");
                sw.WriteLine("* ISBPOR:    NOT USED");
                sw.WriteLine("*  SBSED:    NOT USED");
                sw.WriteLine("*");
                sw.WriteLine("*");
                sw.WriteLine("* ISBSED:    NOT USED");
                sw.WriteLine("*");
                sw.WriteLine("*");
                sw.WriteLine("* ISBVDR:    NOT USED");
                sw.WriteLine("* ISBARD:    NOT USED");
                sw.WriteLine("*");
            }
            // This "*" line is shared. The non-GVC branch already ends with "*", so that variant
            // shows two "*" lines in a row before the heading.
            sw.WriteLine("*");
            // The heading has 11 field names, and one data row is expected to supply a value for
            // each.
            sw.WriteLine("C71A  ISBPH  ISBEXP   NPBPH  ISRBPH  ISBBDN  ISBLAY  ISBPOR  ISBSED  ISBSND  ISBVDR  ISBARD");
            header = sw.ToString();
        }

        /// <summary>Writes the header information for the C71B section.</summary>
        public static void CardHeader_C71B(Model model, out string header, Generic.EFDC.Constants.Enums.InputFormat fileFormat = Generic.EFDC.Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            // There is no model-kind branch here, so every model gets this four-field description
            // and heading.
            sw.WriteLine("C71B FOOD CHAIN MODEL OUTPUT CONTROL");
            sw.WriteLine("*");
            sw.WriteLine("*     ISFDCH: 1 TO WRITE OUTPUT FOR HOUSATONIC RIVER FOOD CHAIN MODEL");
            sw.WriteLine("*     NFDCHZ:   NUMBER OF SPATIAL ZONES");
            // HBFDCH is a bed depth in meters and TFCAVG is an averaging interval in seconds, so
            // the values in the data row carry these units.
            sw.WriteLine("*     HBFDCH:   AVERAGING DEPTH FOR TOP PORTION OF BED (METERS)");
            sw.WriteLine("*     TFCAVG:   TIME AVERAGING INTERVAL FOR FOOD CHAIN OUTPUT (SECONDS)");
            sw.WriteLine("*");
            sw.WriteLine("C71B ISFDCH  NFDCHZ  HBFDCH  TFCAVG");
            header = sw.ToString();
        }

        /// <summary>Writes the header information for the C72 section.</summary>
        public static void CardHeader_C72(Model model, out string header, Generic.EFDC.Constants.Enums.InputFormat fileFormat = Generic.EFDC.Constants.Enums.InputFormat.EEMS10)
        {
            // Unlike the earlier cards, the separator is written inside each branch. Both branches
            // write it first, so the output still starts with the separator either way.
            StringWriter sw = new StringWriter();
            if (model.IsEFDC_GVC)
            {
                sw.WriteLine(strSeparator);
                sw.WriteLine("C72 CONTROLS FOR HORIZONTAL SURFACE ELEVATION OR PRESSURE CONTOURING");
                sw.WriteLine("*");
                // In the GVC variant, ISPPH 1 writes the surface elevation contour file at every
                // write, and 2 writes it only during the last reference time period. NPPPH sets
                // how many writes are made per period.
                sw.WriteLine("*  ISPPH:  1 TO WRITE FILE FOR SURFACE ELEVATION OR PRESSURE CONTOURING");
                sw.WriteLine("*          2 WRITE ONLY DURING LAST REFERENCE TIME PERIOD");
                sw.WriteLine("*  NPPPH:    NUMBER OF WRITES PER REFERENCE TIME PERIOD");
                sw.WriteLine("*  ISRPPH: 1 TO WRITE FILE FOR RESIDUAL SURFACE ELEVATION CONTOURING");
                sw.WriteLine("*            HORIZONTAL PLANE");
                // IPPHXY picks how much location data goes into surfplt.out and rsurfplt.out:
                // none, only I,J, or I,J,X,Y. The value 3 writes Explorer binary files instead.
                sw.WriteLine("*  IPPHXY: 0 DOES NOT WRITE I,J,X,Y IN surfplt.out and rsurfplt.out FILES");
                sw.WriteLine("*          1 WRITES I,J ONLY IN surfplt.out and rsurfplt.out FILES");
                sw.WriteLine("*          2 WRITES I,J,X,Y  IN surfplt.out and rsurfplt.out FILES");
                sw.WriteLine("*          3 WRITES EFDC+ EXPLORER BINARY FORMAT FILES");
                sw.WriteLine("*");
                sw.WriteLine("C72   ISPPH   NPPPH  ISRPPH  IPPHXY");
            }
            else
            { //Mod version
                sw.WriteLine(strSeparator);
                // In the non-GVC variant this card becomes the Explorer linkage control, with its
                // own field meanings.
                sw.WriteLine("C72 CONTROLS FOR EFDC+ EXPLORER LINKAGE");
                sw.WriteLine("*");
                sw.WriteLine("*  ISPPH:  >0  TO WRITE FILE FOR EFDC+ EXPLORER LINKAGE (EE_WS.OUT, EE_VEL.OUT, EE_WC.OUT)");
                // ISPPH has one special value: 100 turns on high-frequency domain output read from
                // SNAPSHOT.INP. Any other value above 0 only turns on the linkage files.
                sw.WriteLine("*         100  TO ACTIVATE THE HIGH FREQUENCY DOMAIN OUTPUT READING SNAPSHOT.INP");
                sw.WriteLine("*  NPPPH:      NUMBER OF WRITES PER REFERENCE TIME PERIOD");
                sw.WriteLine("*  ISBEXP:  0  DO NOT WRITE SEDIMENT BED RESULTS TO EE_BED.OUT");
                // ISBEXP is a count of linkage snapshots. For example, ISBEXP=5 writes to EE_BED
                // once every 5 EE snapshots, and 0 turns bed output off.
                sw.WriteLine("*          >0  WRITE TO EE_BED EVERY ISBEXP EE LINKAGE SNAPSHOTS");
                sw.WriteLine("*");
                // The third heading column here is ISBEXP, where the GVC heading has ISRPPH. The
                // columns of the two variants differ, so data rows are read according to the model
                // kind.
                sw.WriteLine("C72   ISPPH   NPPPH  ISBEXP NRPEMEE");
            }
            // The text from either branch is returned through header.
            header = sw.ToString();
        }

        /// <summary>Writes the header information for the C73 section.</summary>
        public static void CardHeader_C73(Model model, out string header, Generic.EFDC.Constants.Enums.InputFormat fileFormat = Generic.EFDC.Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            // Both variants describe the same four fields and share the same heading. They differ
            // only in title spacing and in how the unused fields are padded with "*" lines.
            if (model.IsEFDC_GVC)
            {
                sw.WriteLine(strSeparator);
                sw.WriteLine("C73 CONTROLS FOR HORIZONTAL PLANE RESIDUAL VELOCITY VECTOR PLOTTING");
                sw.WriteLine("*");
                sw.WriteLine("*  ISVPH:    NOT USED");
                sw.WriteLine("*");
                sw.WriteLine("*  NPVPH:    NOT USED");
                // ISRVPH is the only field described as active: 1 writes the residual velocity
                // plotting file for the horizontal plane.
                sw.WriteLine("*  ISRVPH: 1 TO WRITE FILE FOR RESIDUAL VELOCITY PLOTTING RESULTS IN THE");
                sw.WriteLine("*            HORIZONTAL PLANE");
                sw.WriteLine("*  IVPHXY:   NOT USED");
                sw.WriteLine("*");
                sw.WriteLine("*");
                sw.WriteLine("*");
                sw.WriteLine("*");
                // The heading keeps all four names, including the unused ones, so data rows still
                // carry four values.
                sw.WriteLine("C73   ISVPH   NPVPH  ISRVPH  IVPHXY");
            }
            else
            { //Mod Version
                sw.WriteLine(strSeparator);
                sw.WriteLine("C73  CONTROLS FOR HORIZONTAL PLANE RESIDUAL VELOCITY VECTOR PLOTTING");
                sw.WriteLine("*");
                sw.WriteLine("*  ISVPH:    NOT USED");
                sw.WriteLine("*            NOT USED");
                sw.WriteLine("*  NPVPH:    NOT USED");
                sw.WriteLine("*  ISRVPH: 1 TO WRITE FILE FOR RESIDUAL VELOCITY PLOTTING IN");
                sw.WriteLine("*            HORIZONTAL PLANE");
                sw.WriteLine("*  IVPHXY:   NOT USED");
                sw.WriteLine("*            NOT USED");
                sw.WriteLine("*            NOT USED");
                sw.WriteLine("*            NOT USED");
                sw.WriteLine("*");
                // This heading matches the GVC variant's exactly, so the data line format does not
                // depend on the model kind.
                sw.WriteLine("C73   ISVPH   NPVPH  ISRVPH  IVPHXY");
            }
            // Both branches end here and assign the accumulated block to header.
            header = sw.ToString();
        }

        /// <summary>Writes the header information for the C74 section.</summary>
        public static void CardHeader_C74(Model model, out string header, Generic.EFDC.Constants.Enums.InputFormat fileFormat = Generic.EFDC.Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            // GVC models get the vertical-section contouring controls. Other models get the same
            // field names marked NOT USED and the identical five-column heading.
            if (model.IsEFDC_GVC)
            {
                sw.WriteLine(strSeparator);
                sw.WriteLine("C74 CONTROLS FOR VERTICAL PLANE SCALAR FIELD CONTOURING");
                sw.WriteLine("*");
                // ISECSPV is both the number of vertical sections and the number of output files,
                // and the text limits it to 9.
                sw.WriteLine("*  ISECSPV:  N AN INTEGER NUMBER OF VERTICAL SECTIONS (N.LE.9) TO WRITE");
                sw.WriteLine("*              N FILES FOR SCALAR  FIELD CONTOURING");
                sw.WriteLine("*  NPSPV:      NUMBER OF WRITES PER REFERENCE TIME PERIOD");
                sw.WriteLine("*  ISSPV:    1 TO ACTIVATE INSTANTANEOUS SCALAR FIELDS");
                sw.WriteLine("*            2 WRITE ONLY DURING LAST REFERENCE TIME PERIOD");
                sw.WriteLine("*  ISRSPV:   1 TO ACTIVATE FOR RESIDUAL SCALAR FIELDS");
                sw.WriteLine("*  ISHPLTV:  1 FOR VERTICAL PLANE PLOTTING FOR MSL DATUMS, ZERO OTHERWISE");
                sw.WriteLine("*  DATA LINE REPEATS 7 TIMES FOR SAL,TEM,DYE,SFL,TOX,SED,SND");
                // Although seven data lines follow, only the first one sets ISECSPV for all seven
                // variables.
                sw.WriteLine("*  ISECSPV IS DETERMINED FOR ALL 7 VARIABLES BY VALUE ON FIRST DATA LINE");
                sw.WriteLine("*");
                sw.WriteLine("C74 ISECSPV   NPSPV   ISSPV  ISRSPV ISHPLTV");
            }
            else
            { //Mod version
                sw.WriteLine(strSeparator);
                // The non-GVC title says the card is not used, but the heading at the end of this
                // branch is still written, so the card keeps its column layout.
                sw.WriteLine("C74  NOT USED");
                sw.WriteLine("*");
                sw.WriteLine("*  ISECSPV:  NOT USED");
                sw.WriteLine("*");
                sw.WriteLine("*  NPSPV:    NOT USED");
                sw.WriteLine("*  ISSPV:    NOT USED");
                sw.WriteLine("*");
                sw.WriteLine("*  ISRSPV:   NOT USED");
                sw.WriteLine("*  ISHPLTV:  NOT USED");
                sw.WriteLine("*");
                sw.WriteLine("*");
                sw.WriteLine("*");
                // This line is identical to the GVC heading above.
                sw.WriteLine("C74 ISECSPV   NPSPV   ISSPV  ISRSPV ISHPLTV");
            }
            // The text from either branch is returned through header.
            header = sw.ToString();
        }

        /// <summary>Writes the header information for the C75 section.</summary>
        public static void CardHeader_C75(Model model, out string header, Generic.EFDC.Constants.Enums.InputFormat fileFormat = Generic.EFDC.Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            // As with C74, only the description changes with the model kind. The three-column
            // heading is the same in both variants.
            if (model.IsEFDC_GVC)
            {
                sw.WriteLine(strSeparator);
                sw.WriteLine("C75 MORE CONTROLS FOR VERTICAL PLANE SCALAR FIELD CONTOURING");
                sw.WriteLine("*");
                sw.WriteLine("*  ISECSPV: SECTION NUMBER");
                // NIJSPV is a per-section count of I,J pairs, which C76 then lists one pair per
                // line.
                sw.WriteLine("*  NIJSPV:  NUMBER OF CELLS OR I,J PAIRS IN SECTION");
                sw.WriteLine("*  SEC ID:  CHARACTER FORMAT SECTION TITLE");
                sw.WriteLine("*");
                // SEC ID is a character title placed after the two integer columns of the section.
                sw.WriteLine("C75 ISECSPV  NIJSPV     SEC ID");
            }
            else
            { //Mod version
                sw.WriteLine(strSeparator);
                sw.WriteLine("C75  NOT USED");
                sw.WriteLine("*");
                sw.WriteLine("*  ISECSPV: NOT USED");
                sw.WriteLine("*  NIJSPV:  NOT USED");
                sw.WriteLine("*  SEC ID:  NOT USED");
                sw.WriteLine("*");
                // This heading keeps the GVC layout even though each field is marked NOT USED.
                sw.WriteLine("C75 ISECSPV  NIJSPV     SEC ID");
            }
            // Both variants end here and assign the block to header.
            header = sw.ToString();
        }

        /// <summary>Writes the header information for the C76 section.</summary>
        public static void CardHeader_C76(Model model, out string header, Generic.EFDC.Constants.Enums.InputFormat fileFormat = Generic.EFDC.Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            // These are the per-cell rows for the sections sized on C75. Each row gives a section
            // number and one I,J cell.
            if (model.IsEFDC_GVC)
            {
                sw.WriteLine(strSeparator);
                sw.WriteLine("C76 I,J LOCATIONS FOR VERTICAL PLANE SCALAR FIELD CONTOURING");
                sw.WriteLine("*");
                sw.WriteLine("*  ISECSPV: SECTION NUMBER");
                sw.WriteLine("*  ISPV:    I CELL");
                sw.WriteLine("*  JSPV:    J CELL");
                sw.WriteLine("*");
                // The three heading names match the three description lines above.
                sw.WriteLine("C76 ISECSPV    ISPV    JSPV");
            }
            else
            { //Mod version
                sw.WriteLine(strSeparator);
                sw.WriteLine("C76  NOT USED");
                sw.WriteLine("*");
                sw.WriteLine("*  ISECSPV: NOT USED");
                sw.WriteLine("*  ISPV:    NOT USED");
                sw.WriteLine("*  JSPV:    NOT USED");
                sw.WriteLine("*");
                // The same three-column heading is written even though the card is marked not
                // used.
                sw.WriteLine("C76 ISECSPV    ISPV    JSPV");
            }
            // The text from either branch is returned through header.
            header = sw.ToString();
        }

        /// <summary>Writes the header information for the C77 section.</summary>
        public static void CardHeader_C77(Model model, out string header, Generic.EFDC.Constants.Enums.InputFormat fileFormat = Generic.EFDC.Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            // GVC models get the vertical-plane velocity plotting controls. Other models get the
            // same four names marked NOT USED and the same heading.
            if (model.IsEFDC_GVC)
            {
                sw.WriteLine(strSeparator);
                sw.WriteLine("C77 CONTROLS FOR VERTICAL PLANE VELOCITY VECTOR PLOTTING");
                sw.WriteLine("*");
                // ISECVPV has the same at-most-9 limit as ISECSPV on C74, with one velocity file
                // per section.
                sw.WriteLine("*  ISECVPV: N AN INTEGER NUMBER (N.LE.9) OF VERTICAL SECTIONS");
                sw.WriteLine("*             TO WRITE N FILES FOR VELOCITY PLOTTING");
                sw.WriteLine("*  NPVPV:     NUMBER OF WRITES PER REFERENCE TIME PERIOD");
                sw.WriteLine("*  ISVPV:   1 TO ACTIVATE INSTANTANEOUS VELOCITY");
                sw.WriteLine("*           2 WRITE ONLY DURING LAST REFERENCE TIME PERIOD");
                sw.WriteLine("*  ISRSPV:  1 TO ACTIVATE FOR RESIDUAL VELOCITY");
                sw.WriteLine("*");
                // Both branches write this heading, so the four-column layout does not depend on
                // the model kind.
                sw.WriteLine("C77 ISECVPV   NPVPV   ISVPV  ISRSPV");
            }
            else
            { //Mod version
                sw.WriteLine(strSeparator);
                sw.WriteLine("C77  NOT USED");
                sw.WriteLine("*");
                sw.WriteLine("*  ISECVPV: NOT USED");
                sw.WriteLine("*");
                sw.WriteLine("*  NPVPV:   NOT USED");
                sw.WriteLine("*  ISVPV:   NOT USED");
                sw.WriteLine("*");
                sw.WriteLine("*  ISRSPV:  NOT USED");
                sw.WriteLine("*");
                sw.WriteLine("C77 ISECVPV   NPVPV   ISVPV  ISRSPV");
            }
            // Both branches end here and assign the block to header.
            header = sw.ToString();
        }

        /// <summary>Writes the header information for the C78 section.</summary>
        public static void CardHeader_C78(Model model, out string header, Generic.EFDC.Constants.Enums.InputFormat fileFormat = Generic.EFDC.Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            // This card holds per-section data for the C77 velocity sections: a section number, a
            // cell count, a normal angle and a title.
            if (model.IsEFDC_GVC)
            {
                sw.WriteLine(strSeparator);
                sw.WriteLine("C78 MORE CONTROLS FOR VERTICAL PLANE VELOCITY VECTOR PLOTTING");
                sw.WriteLine("*");
                sw.WriteLine("*  ISCEVPV: SECTION NUMBER");
                sw.WriteLine("*  NIJVPV:  NUMBER IS CELLS OR I,J PAIRS IN SECTION");
                // ANGVPV is measured counterclockwise from east to the section normal, so a
                // section whose normal points north would take 90.
                sw.WriteLine("*  ANGVPV:  CCW POSITIVE ANGLE FROM EAST TO SECTION NORMAL");
                sw.WriteLine("*  SEC ID:  CHARACTER FORMAT SECTION TITLE");
                sw.WriteLine("*");
                // The heading spells the section title as two words, "SEC" and "ID", so it shows
                // five column names.
                sw.WriteLine("C78 ISECVPV  NIJVPV  ANGVPV     SEC     ID");
            }
            else
            { //Mod version
                sw.WriteLine(strSeparator);
                sw.WriteLine("C78  NOT USED");
                sw.WriteLine("*");
                sw.WriteLine("*  ISCEVPV: NOT USED");
                sw.WriteLine("*  NIJVPV:  NOT USED");
                sw.WriteLine("*  ANGVPV:  NOT USED");
                sw.WriteLine("*  SEC ID:  NOT USED");
                sw.WriteLine("*");
                // This heading is the same text as the GVC heading, even though every field is
                // marked not used.
                sw.WriteLine("C78 ISECVPV  NIJVPV  ANGVPV     SEC     ID");
            }
            // Both branches end here and assign the block to header.
            header = sw.ToString();
        }
    }
}
