/*
 * Builds the fixed comment headers written ahead of the sediment input cards C36B through C42A.
 * Each method writes a shared separator, a card title, lines starting with "*" that describe the
 * fields, and a final column-name row into a StringWriter. It then hands the text back through the
 * out parameter. The methods share no state; they read only MasterCards.strSeparator and, in some
 * methods, flags or sediment classes on the Model. The fileFormat parameter is declared on every
 * method but is not read in any of them, so the output depends only on the model.
 */
namespace EVRALIX.EFDC;

public partial class MasterCards
{
  /// <summary>
  /// Writes the same text for any model, because neither model nor fileFormat is read here. The
  /// result is a separator, the title, the field descriptions and the eight-name column row.
  /// </summary>
  public static void CardHeader_C36B(Model model, out string header,
    Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
  {
    // Each WriteLine appends the writer's NewLine, which is Environment.NewLine by default. Every
    // header built in this file therefore ends with a line break, so the caller can append the
    // data line directly after it.
    System.IO.StringWriter sb = new System.IO.StringWriter();

    // Every header in this file starts with the shared separator, so all cards in the written
    // input file are delimited the same way.
    sb.WriteLine(MasterCards.strSeparator);
    sb.WriteLine("C36B SEDIMENT INITIALIZATION AND WATER COLUMN/BED REPRESENTATION OPTIONS");
    sb.WriteLine("*    DATA REQUIRED EVEN IF ISTRAN(6) AND ISTRAN(7) ARE 0");
    sb.WriteLine("*");
    sb.WriteLine("*   ISEDAL:    NOT USED");
    sb.WriteLine("*   ISNDAL:  1 TO ACTIVATE NON-COHESIVE ARMORING EFFECTS (GARCIA & PARKER)");
    sb.WriteLine("*            2 SAME AS 1 WITH ACTIVE-PARENT LAYER FORMULATION");
    sb.WriteLine("*   IALTYP:  0 CONSTANT THICKNESS ARMORING LAYER");
    sb.WriteLine("*            1 CONSTANT TOTAL SEDIMENT MASS ARMORING LAYER");
    sb.WriteLine("*   IALSTUP: 1 CREATE ARMORING LAYER FROM INITIAL TOP LAYER AT START UP");
    sb.WriteLine("*   ISEDEFF: 1 MODIFY NON-COHESIVE RESUSPENSION TO ACCOUNT FOR COHESIVE EFFECTS");
    sb.WriteLine("*              USING MULTIPLICATION FACTOR: EXP(-COEHEFF*FRACTION COHESIVE)");
    sb.WriteLine("*            2 MODIFY NON-COHESIVE CRITICAL STRESS TO ACCOUNT FOR COHESIVE EFFECTS");
    sb.WriteLine("*              USING MULT FACTOR: 1+(COEHEFF2-1)*(1-EXP(-COEHEFF*FRACTION COHESIVE))");
    sb.WriteLine("*   HBEDAL:    ACTIVE ARMORING LAYER THICKNESS");
    sb.WriteLine("*   COEHEFF:   COHESIVE EFFECTS COEFFICIENT");
    sb.WriteLine("*   COEHEFF2:  COHESIVE EFFECTS COEFFICIENT");
    sb.WriteLine("*");
    // The column row is always the last line and names the fields in the order the C36B data line
    // carries them. The leading card id takes the place of the first column.
    sb.WriteLine("C36B ISEDAL  ISNDAL  IALTYP IALSTUP ISEDEFF  HBEDAL COEHEFF COEHEFF2");
    // The out parameter is assigned only here, at the end, after every line has been written. No
    // branch returns early, so the caller always receives the complete text.
    header = sb.ToString();
  }

  /// <summary>
  /// Three blocks test IsEFDC_GVC: the field descriptions, the SEDVRDT description and the column
  /// row. Because they all test the same flag, the GVC row has ten names, starting with ISEDDT. The
  /// other variant's row has eleven, starting with SEDSTEP and SEDSTART.
  /// </summary>
  public static void CardHeader_C37(Model model, out string header,
    Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
  {
    System.IO.StringWriter sb = new System.IO.StringWriter();

    sb.WriteLine(MasterCards.strSeparator);
    sb.WriteLine("C37 BED MECHANICAL PROPERTIES PARAMETER SET 1");
    sb.WriteLine("*   DATA REQUIRED IF NSED>0, EVEN IF ISTRAN(6) = 0");
    sb.WriteLine("*");
    // The GVC description covers ISEDDT and IBMECH values 0 to 3 and 9. Editing this branch
    // without the row at 87 would leave descriptions and columns out of step.
    if (model.IsEFDC_GVC) {
      sb.WriteLine("*  ISEDDT:   NUMBER OF SED/TOX BED PROCESSES STEPS PER HYDRO/WC TRANS STEPS");
      sb.WriteLine("*  IBMECH: 0 TIME INVARIANT CONSTANT BED MECHANICAL PROPERTIES (UNIFORM BED ONLY)");
      sb.WriteLine("*          1 SIMPLE CONSOLIDATION CALCULATION WITH CONSTANT COEFFICIENTS");
      sb.WriteLine("*          2 SIMPLE CONSOLIDATION WITH VARIABLE COEFFICIENTS DETERMINED");
      sb.WriteLine("*            EFDC+ FUNCTIONS CSEDCON1,2,3(IBMECH)");
      sb.WriteLine("*          3 COMPLEX CONSOLIDATION WITH VARIABLE COEFFICIENTS DETERMINED");
      sb.WriteLine("*            EFDC+ FUNCTIONS CSEDCON1,2,3(IBMECH). IBMECH > 0 SETS THE");
      sb.WriteLine("*            C38 PARAMETER ISEDBINT=1 AND REQUIRES INITIAL CONDITIONS");
      sb.WriteLine("*            FILES BEDLAY.INP, BEDBDN.INP AND BEDDDN.IN");
      sb.WriteLine("*          9 TYPE OF CONSOLIDATION VARIES BY CELL WITH IBMECH FOR EACH");
      sb.WriteLine("*            DEFINED IN INPUT FILE CONSOLMAP.INP");
      sb.WriteLine("*  IMORPH: 0 CONSTANT BED MORPHOLOGY (IBMECH=0, ONLY)");
      sb.WriteLine("*          1 ACTIVE BED MORPHOLOGY: NO WATER ENTRAIN/EXPULSION EFFECTS");
      sb.WriteLine("*          2 ACTIVE BED MORPHOLOGY: WITH WATER ENTRAIN/EXPULSION EFFECTS");
      }
    else {
      // This branch documents SEDSTEP and SEDSTART, the two fields that appear only in the
      // eleven-column row written at 90. Here IBMECH and IMORPH list only values 0 and 1.
      sb.WriteLine("*  SEDSTEP :   SEDIMENT BED INTERACTION TIME STEP         (SECONDS)");
      sb.WriteLine("*  SEDSTART:   START TIME FOR BED/WATER COLUMN INTERACTION   (DAYS)");
      sb.WriteLine("*  IBMECH: 0 TIME INVARIANT CONSTANT BED VOID RATIOS(");
      sb.WriteLine("*          1 TIME VARYING VOID RATIOS WITH FIRST ORDER CONSOLIDATION");
      sb.WriteLine("*  IMORPH: 0 CONSTANT BED MORPHOLOGY");
      sb.WriteLine("*          1 ACTIVE BED MORPHOLOGY WITH HYDRODYNAMIC FEEDBACK");
      }
    // From here to the SEDVDRM line the text is shared by both variants. It sits between the two
    // flag checks.
    sb.WriteLine("*  HBEDMAX:  TOP BED LAYER THICKNESS (m) AT WHICH NEW LAYER IS ADDED OR IF");
    sb.WriteLine("*            KBT(I,J)=KB, NEW LAYER ADDED AND LOWEST TWO LAYERS COMBINED");
    sb.WriteLine("*  BEDPORC:  CONSTANT BED POROSITY (IBMECH=0, OR NSED=0)");
    sb.WriteLine("*            ALSO USED AS POROSITY OF DEPOSITION NON-COHESIVE SEDIMENT");
    sb.WriteLine("*  SEDMDMX:  MAXIMUM FLUID MUD COHESIVE SEDIMENT CONCENTRATION (MG/L)");
    sb.WriteLine("*  SEDMDMN:  MINIMUM FLUID MUD COHESIVE SEDIMENT CONCENTRATION (MG/L)");
    sb.WriteLine("*  SEDVDRD:  VOID RATIO OF DEPOSITING COHESIVE SEDIMENT");
    sb.WriteLine("*  SEDVDRM:  MINIMUM COHESIVE SEDIMENT BED VOID RATIO (IBMECH > 0)");
    // SEDVRDT is described per variant. GVC gives meanings to positive, zero and negative values,
    // while the other variant describes only positive and zero.
    if (model.IsEFDC_GVC) {
      sb.WriteLine("*  SEDVRDT:  BED CONSOLIDATION RATE CONSTANT (sec) (IBMECH = 1,2), EXP(-DELT/SEDVRDT) ");
      sb.WriteLine("*              > 0 CONSOLIDATE OVER TIME TO SEDVDRM");
      sb.WriteLine("*              = 0 CONSOLIDATE INSTANTANEOUSLY TO SEDVDRM (0.0>=SEDVRDT<=0.0001)");
      sb.WriteLine("*              < 0 CONSOLIDATE TO INITIAL VOID RATIOS");
      }
    else {
      sb.WriteLine("*  SEDVRDT:  BED CONSOLIDATION RATE CONSTANT (sec) (IBMECH = 1), EXP(-DELT/SEDVRDT) ");
      sb.WriteLine("*              > 0 CONSOLIDATE OVER TIME TO SEDVDRM");
      sb.WriteLine("*              = 0 NO CONSOLIDATION");
      }
    sb.WriteLine("*");
    // This check must pick the same variant as the description check at 42, so that the column row
    // matches the fields the descriptions explained.
    if (model.IsEFDC_GVC) {
      sb.WriteLine("C37  ISEDDT  IBMECH  IMORPH HBEDMAX BEDPORC SEDMDMX SEDMDMN SEDVDRD SEDVDRM SEDVRDT");
      }
    else {
      // The string is broken over two source lines only for width; it is one WriteLine call
      // producing a single row.
      sb.WriteLine(
        "C37 SEDSTEP SEDSTART  IBMECH  IMORPH HBEDMAX BEDPORC SEDMDMX SEDMDMN SEDVDRD SEDVDRM SEDVRDT");
      }
    header = sb.ToString();
  }

  /// <summary>
  /// Writes a fixed header for any model, with no flag checks. The header describes the
  /// consolidation switch IBMECHK and the six BMECH coefficients.
  /// </summary>
  public static void CardHeader_C38(Model model, out string header,
    Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
  {
    System.IO.StringWriter sb = new System.IO.StringWriter();

    sb.WriteLine(MasterCards.strSeparator);
    sb.WriteLine("C38 BED MECHANICAL PROPERTIES PARAMETER SET 2");
    sb.WriteLine("*   DATA REQUIRED IF NSED>0, EVEN IF ISTRAN(6) = 0");
    sb.WriteLine("*");
    sb.WriteLine("*  IBMECHK: 0 FOR HYDRAULIC CONDUCTIVITY, K, FUNCTION K=KO*EXP((E-EO)/EK)");
    sb.WriteLine("*           1 FOR HYD COND/(1+VOID RATIO),K', FUNCTION K'=KO'*EXP((E-EO)/EK)");
    sb.WriteLine("*   BMECH1:   REFERENCE EFFECTIVE STRESS/WATER SPECIFIC WEIGHT, SEO (m)");
    sb.WriteLine("*             IF BMECH1<0 USE INTERNAL FUNCTION, BMECH1,BMECH2,BMECH3 NOT USED");
    sb.WriteLine("*   BMECH2:   REFERENCE VOID RATIO FOR EFFECTIVE STRESS FUNCTION, EO");
    sb.WriteLine("*   BMECH3:   VOID RATIO RATE TERM ES IN SE=SEO*EXP(-(E-EO)/ES)");
    sb.WriteLine("*   BMECH4:   REFERENCE HYDRAULIC CONDUCTIVITY, KO (m/s)");
    sb.WriteLine("*             IF BMECH4<0 USE INTERNAL FUNCTION, BMECH1,BMECH2,BMECH3 NOT USED");
    sb.WriteLine("*   BMECH5:   REFERENCE VOID RATIO FOR HYDRAULIC CONDUCTIVITY, EO");
    sb.WriteLine("*   BMECH6:   VOID RATIO RATE TERM EK IN (K OR K')=(KO OR KO')*EXP((E-EO)/EK)");
    sb.WriteLine("*");
    // Seven column names follow the card id: one switch and six coefficients, in data-line order.
    sb.WriteLine("C38 IBMECHK  BMECH1  BMECH2  BMECH3  BMECH4  BMECH5  BMECH6");
    header = sb.ToString();
  }

  /// <summary>
  /// Writes a fixed header regardless of the model. The title states that the data line repeats
  /// once per cohesive class (NSED times).
  /// </summary>
  public static void CardHeader_C39(Model model, out string header,
    Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
  {
    System.IO.StringWriter sb = new System.IO.StringWriter();

    sb.WriteLine(MasterCards.strSeparator);
    sb.WriteLine("C39 COHESIVE SEDIMENT PARAMETER SET 1 REPEAT DATA LINE NSED TIMES");
    sb.WriteLine("*   DATA REQUIRED IF NSED>0, EVEN IF ISTRAN(6) = 0");
    sb.WriteLine("*");
    sb.WriteLine("*  SEDO:   CONSTANT INITIAL COHESIVE SEDIMENT CONC IN WATER COLUMN");
    sb.WriteLine("*           (MG/LITER=GM/M^3)");
    sb.WriteLine("*  SEDBO:  CONSTANT INITIAL COHESIVE SEDIMENT IN BED PER UNIT AREA");
    // Worked example behind the text: 0.01 m of bed times 2.5e6 g/m^3 solid density times (1 -
    // 0.6) gives 1.0e4 g/m^2. With porosity 0.5 the same product gives 1.25e4.
    sb.WriteLine("*           (GM/SQ METER)  IE 1CM THICKNESS BED WITH SSG=2.5 AND");
    sb.WriteLine("*           N=.6,.5 GIVES SEDBO 1.E4, 1.25E4");
    sb.WriteLine("*  SDEN:   SEDIMENT SPEC VOLUME (IE 1/2.25E6 M^3/GM)");
    sb.WriteLine("*  SSG:    SEDIMENT SPECIFIC GRAVITY");
    sb.WriteLine("*  WSEDO:  CONSTANT OR REFERENCE SEDIMENT SETTLING VELOCITY");
    sb.WriteLine("*            IN FORMULA WSED=WSEDO*( (SED/SEDSN)^SEXP )");
    sb.WriteLine("*  SEDSN:  (NOT USED)");
    sb.WriteLine("*  SEXP:   (NOT USED)");
    sb.WriteLine("*  TAUD:   BOUNDARY STRESS BELOW WHICH DEPOSITION TAKES PLACE ACCORDING");
    sb.WriteLine("*           TO (TAUD-TAU)/TAUD");
    sb.WriteLine("*  ISEDSCOR:  1 TO CORRECT BOTTOM LAYER CONCENTRATION TO NEAR BED CONCENTRATION");
    sb.WriteLine("*  ISPROBDEP: 0 KRONE PROBABILITY OF DEPOSITION USING COHESIVE GRAIN STRESS");
    sb.WriteLine("*             1 KRONE PROBABILITY OF DEPOSITION USING TOTAL BED STRESS");
    sb.WriteLine("*             2 PARTHENIADES PROBABILITY OF DEPOSITION USING COHESIVE GRAIN STRESS");
    sb.WriteLine("*             3 PARTHENIADES PROBABILITY OF DEPOSITION USING TOTAL BED STRESS");
    sb.WriteLine("*");
    // Ten column names, ending with ISEDSCOR and ISPROBDEP. The description above lists ISPROBDEP
    // codes 0 through 3.
    sb.WriteLine(
      "C39    SEDO   SEDBO        SDEN     SSG   WSEDO   SEDSN    SEXP    TAUD ISEDSCOR ISPROBDEP");
    header = sb.ToString();
  }

  /// <summary>
  /// Builds the C40 header. The IWRSPB text depends on IsEFDC_GVC, and the WCLIMIT column depends
  /// on IsEFDC_EVRALIX. The two flags are checked independently.
  /// </summary>
  public static void CardHeader_C40(Model model, out string header,
    Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
  {
    System.IO.StringWriter sb = new System.IO.StringWriter();

    sb.WriteLine(MasterCards.strSeparator);
    sb.WriteLine("C40 COHESIVE SEDIMENT PARAMETER SET 2 REPEAT DATA LINE NSED TIMES");
    sb.WriteLine("*   DATA REQUIRED IF NSED>0, EVEN IF ISTRAN(6) = 0");
    sb.WriteLine("*");
    // IWRSP is documented the same way in every variant: 0 uses this line's parameters, codes 1 to
    // 5 select built-in relationships, and 99 or more is site specific.
    sb.WriteLine("*  IWRSP: 0 USE RESUSPENSION RATE AND CRITICAL STRESS BASED ON PARAMETERS");
    sb.WriteLine("*           ON THIS DATA LINE");
    sb.WriteLine("*        >0 USE BED PROPERTIES DEPENDEDNT RESUSPENSION RATE AND CRITICAL");
    sb.WriteLine("*           STRESS GIVEN BY EFDC+ FUNCTIONS CSEDRESS,CSEDTAUS,CSEDTAUB");
    sb.WriteLine("*           FUNCTION ARGUMENTS ARE (BDENBED,IWRSP)");
    sb.WriteLine("*         1 HWANG AND MEHTA - LAKE OKEECHOBEE");
    sb.WriteLine("*         2 HAMRICK'S MODIFICATION OF SANFORD AND MAA");
    sb.WriteLine("*         3 SAME AS 2 EXCEPT VOID RATIO OF COHESIVE SEDIMENT FRACTION IS USED");
    sb.WriteLine("*         4 SEDFLUME WITHOUT CRITICAL STRESS");
    sb.WriteLine("*         5 SEDFLUME WITH CRITICAL STRESS");
    sb.WriteLine("*     >= 99 SITE SPECIFIC");
    // Only the IWRSPB description depends on IsEFDC_GVC. The IWRSPB column itself stays in the row
    // for both variants, so the non-GVC file still carries that field, labelled not used.
    if (model.IsEFDC_GVC) {
      sb.WriteLine("*  IWRSPB:0 NO BULK EROSION");
      sb.WriteLine("*         1 USE BULK EROSION CRITICAL STRESS AND RATE IN FUNCTIONS");
      sb.WriteLine("*         CSEDTAUB AND CSEDRESSB");
      }
    else {
      sb.WriteLine("*  IWRSPB:  NOT USED");
      }
    // The WRSPO, TAUR, TAUN, TEXP, VDRRSPO and COSEDHID descriptions below are common to every
    // variant.
    sb.WriteLine("*  WRSPO:   REF SURFACE EROSION  RATE IN FORMULA");
    sb.WriteLine("*           WRSP=WRSP0*( ((TAU-TAUR)/TAUN)**TEXP ) (gm/M^2/sec)");
    sb.WriteLine("*  TAUR:    BOUNDARY STRESS ABOVE WHICH SURFACE EROSION OCCURS (m/s)**2");
    sb.WriteLine("*  TAUN:    (NOT USED, TAUN=TAUR SET IN CODE)");
    sb.WriteLine("*  TEXP:    EXPONENT OF   WRSP=WRSP0*( ((TAU-TAUR)/TAUN)**TEXP )");
    sb.WriteLine("*  VDRRSPO: REFERENCE VOID RATIO FOR CRITICAL STRESS AND RESUSPENSION RATE");
    sb.WriteLine("*            IWRSP=2,3");
    sb.WriteLine("* COSEDHID: COHESIVE SEDIMENT RESUSPENSION HIDING FACTOR TO REDUCE COHESIVE");
    sb.WriteLine("*           RESUSPENSION BY FACTOR = (COHESIVE FRACTION OF SEDIMENT)**COSEDHID");
    // Only the EVRALIX variant adds the WCLIMIT description and a ninth column to the C40 row.
    // The column row must match the data line the writer emits for this variant, or fields would
    // be misread. Both branches end with the blank "*" line before the column row.
    if (model.IsEFDC_EVRALIX) {
      sb.WriteLine("*  WCLIMIT  MAXIMUM WATER COLUMN CONCENTRATION ALLOWED TO BYPASS TRANSPORT CALCULATIONS.  0.0 TO DISABLE");
      sb.WriteLine("*");
      sb.WriteLine(
        "C40   IWRSP  IWRSPB   WRSPO    TAUR    TAUN    TEXP VDRRSPO COSEDHID WCLIMIT");
      }
    else {
      sb.WriteLine("*");
      sb.WriteLine(
        "C40   IWRSP  IWRSPB   WRSPO    TAUR    TAUN    TEXP VDRRSPO COSEDHID");
      }
    header = sb.ToString();
  }

  /// <summary>
  /// Writes the non-cohesive counterpart of C39. The title states that the data line repeats once
  /// per sand class (NSND). The only variant check is IsEFDC_EVRALIX, for the trailing WCLIMIT
  /// column.
  /// </summary>
  public static void CardHeader_C41(Model model, out string header,
    Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
  {
    System.IO.StringWriter sb = new System.IO.StringWriter();

    sb.WriteLine(MasterCards.strSeparator);
    sb.WriteLine("C41 NON-COHESIVE SEDIMENT PARAMETER SET 1 REPEAT DATA LINE NSND TIMES");
    sb.WriteLine("*    DATA REQUIRED IF NSND>0, EVEN IF ISTRAN(7) = 0");
    sb.WriteLine("*");
    // The SNDBO example follows the same arithmetic as C39: 1 cm of bed at specific gravity 2.5
    // with porosity 0.6 or 0.5 gives 1.0e4 or 1.25e4 g/m^2.
    sb.WriteLine("*  SNDO:     CONSTANT INITIAL NON-COHESIVE SEDIMENT CONC IN WATER COLUMN");
    sb.WriteLine("*             (MG/LITER=GM/M^3)");
    sb.WriteLine("*  SNDBO:    CONSTANT INITIAL NON-COHESIVE SEDIMENT IN BED PER UNIT AREA");
    sb.WriteLine("*             (GM/SQ METER)  IE 1CM THICKNESS BED WITH SSG=2.5 AND");
    sb.WriteLine("*             N=.6,.5 GIVES SNDBO 1.E4, 1.25E4");
    sb.WriteLine("*  SDEN:     SEDIMENT SPEC VOLUME (IE 1/2.65E6 M^3/GM)");
    sb.WriteLine("*  SSG:      SEDIMENT SPECIFIC GRAVITY");
    sb.WriteLine("*  SNDDIA:   REPRESENTATIVE DIAMETER OF SEDIMENT CLASS (m)");
    sb.WriteLine("*  WSNDO:    CONSTANT OR REFERENCE SEDIMENT SETTLING VELOCITY");
    // A negative WSNDO is described as a request to compute the settling velocity internally
    // rather than use the given value.
    sb.WriteLine("*            WSNDO < 0, SETTLING VELOCITY INTERNALLY COMPUTED");
    sb.WriteLine("*  SNDN:     (NOT USED)");
    sb.WriteLine("*  SEXP:     (NOT USED)");
    sb.WriteLine("*  TAUD:     (NOT USED)");
    sb.WriteLine("*  ISNDSCOR: (NOT USED)");
    // As in C40, EVRALIX adds WCLIMIT as an extra trailing C41 column. The other variant's row
    // stops at ISNDSCOR.
    if (model.IsEFDC_EVRALIX) {
      sb.WriteLine("*  WCLIMIT  MAXIMUM WATER COLUMN CONCENTRATION ALLOWED TO BYPASS TRANSPORT CALCULATIONS.  0.0 TO DISABLE");
      sb.WriteLine("*");
      // The EVRALIX row has eleven names, ten shared plus WCLIMIT. The row in the else branch has
      // ten, ending at ISNDSCOR.
      sb.WriteLine(
        "C41    SNDO   SNDBO    SDEN         SSG  SNDDIA   WSNDO    SNDN    SEXP    TAUD ISNDSCOR WCLIMIT");
      }
    else {
      sb.WriteLine("*");
      sb.WriteLine(
        "C41    SNDO   SNDBO    SDEN     SSG  SNDDIA   WSNDO    SNDN    SEXP    TAUD ISNDSCOR");
      }
    header = sb.ToString();
  }

  /// <summary>
  /// The column row is the same in every variant. Only the descriptions change: ISNDEQ text depends
  /// on IsEFDC_GVC, and for non-GVC models the TAUR to ISLTAUC text also depends on the ISNDEQ of
  /// one sediment class.
  /// </summary>
  public static void CardHeader_C42(Model model, out string header,
    Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
  {
    System.IO.StringWriter sb = new System.IO.StringWriter();

    sb.WriteLine(MasterCards.strSeparator);
    sb.WriteLine("C42 NON-COHESIVE SEDIMENT PARAMETER SET 2 REPEAT DATA LINE NSND TIMES");
    sb.WriteLine("*    DATA REQUIRED IF NSND>0, EVEN IF ISTRAN(7) = 0");
    sb.WriteLine("*");
    // The GVC text omits the ISNDEQ 0 option, while the other variant lists 0 as a user-specified
    // constant equilibrium concentration. Both branches continue into the shared lines from 267.
    if (model.IsEFDC_GVC) {
      sb.WriteLine("*    ISNDEQ: >1 CALCULATE ABOVE BED REFERENCE NON-COHESIVE SEDIMENT");
      }
    else {
      sb.WriteLine(
        "*    ISNDEQ:  0 USER SPECIFIED SPATIALLY AND TEMPORALLY CONSTANT EQUILIBRIUM CONCENTRATION");
      sb.WriteLine("*    ISNDEQ: >1 CALCULATE ABOVE BED REFERENCE NON-COHESIVE SEDIMENT");
      }
    sb.WriteLine("*               EQUILIBRIUM CONCENTRATION USING EFDC+ FUNCTION");
    sb.WriteLine("*               CSNDEQC(SNDDIA,SSG,WS,TAUR,TAUB,SIGPHI,SNDDMX,IOTP)");
    sb.WriteLine("*               WHICH IMPLEMENT FORMULATIONS OF");
    sb.WriteLine("*             1 GARCIA AND PARKER");
    sb.WriteLine("*             2 SMITH AND MCLEAN");
    sb.WriteLine("*             3 VAN RIJN");
    sb.WriteLine("*             4 SEDFLUME WITHOUT CRITICAL STRESS");
    sb.WriteLine("*             5 SEDFLUME WITH CRITICAL STRESS");
    sb.WriteLine("*    ISBDLD:  0 BED LOAD PHI FUNCTION IS CONSTANT, SBDLDP");
    sb.WriteLine("*             1 VAN RIJN PHI FUNCTION");
    sb.WriteLine("*             2 MODIFIED ENGULAND-HANSEN");
    sb.WriteLine("*             3 WU, WANG, AND JIA");
    sb.WriteLine("*             4 (NOT USED)");
    sb.WriteLine("*             5 (NOT USED)");
    // GVC always describes TAUR as a critical stress. The non-GVC path instead chooses between two
    // meanings of TAUR based on the model's sediment classes.
    if (model.IsEFDC_GVC) {
      sb.WriteLine("*      TAUR:  CRITICAL STRESS IN (m/s)**2");
      sb.WriteLine("*             NOTE: IF TAUR < 0, THEN TAUR AND TAUN ARE INTERNALLY");
      sb.WriteLine("*             COMPUTED USING VAN RIJN'S FORMULAS");
      sb.WriteLine("*      TAUN:  EQUAL TO TAUR FOR NON-COHESIVE SED TRANS");
      sb.WriteLine("* TCSHIELDS:  CRITICAL SHIELDS STRESS (DIMENSIONLESS)");
      sb.WriteLine(
        "*   ISLTAUC:  1 TO IMPLEMENT SUSP LOAD ONLY WHEN STRESS EXCEEDS TAUC FOR EACH GRAINSIZE");
      sb.WriteLine("*             2 TO IMPLEMENT SUSP LOAD ONLY WHEN STRESS EXCEEDS TAUCD50");
      sb.WriteLine("*             3 TO USE TAUC FOR NONUNIFORM BEDS, THESE APPLY ONLY TO RESUSPENSION");
      sb.WriteLine("*               FORMULAS NOT EXPLICITLY CONTAINING CRITICAL SHIELDS STRESS SUCH AS G-P");
      }
    else {
      // The range test keeps NSED inside 0..Count-1 before indexing Classes. For example, NSED = 2
      // with three classes reads Classes[2].ISNDEQ, while NSED = 3 with three classes, or an empty
      // list, yields false without indexing.
      bool bIsEquilibrium = (model.NSED >= 0 && model.NSED < model.SedimentModule.Classes.Count && model.SedimentModule.Classes[model.NSED].ISNDEQ != 0);
      // When the flag is false, because that class has ISNDEQ 0 or NSED is out of range, TAUR is
      // labelled as the equilibrium concentration. TAUN, TCSHIELDS and ISLTAUC are then marked not
      // used, matching the ISNDEQ 0 option described above.
      if (!bIsEquilibrium) {
        sb.WriteLine("*      TAUR:  EQUILIBRIUM CONCENTRATION (g/m**3)");
        sb.WriteLine("*      TAUN:  Not Used");
        sb.WriteLine("* TCSHIELDS:  Not Used");
        sb.WriteLine("*   ISLTAUC:  Not Used");
        }
      else {
        // This text matches the GVC critical-stress wording. The ISLTAUC lines here use the longer
        // "suspended load" phrasing and tie option 3 to the Garcia-Parker approach.
        sb.WriteLine("*      TAUR:  CRITICAL STRESS IN (m/s)**2");
        sb.WriteLine("*             NOTE: IF TAUR < 0, THEN TAUR AND TAUN ARE INTERNALLY");
        sb.WriteLine("*             COMPUTED USING VAN RIJN'S FORMULAS");
        sb.WriteLine("*      TAUN:  EQUAL TO TAUR FOR NON-COHESIVE SED TRANS");
        sb.WriteLine("* TCSHIELDS:  CRITICAL SHIELDS STRESS (DIMENSIONLESS)");
        sb.WriteLine(
          "*   ISLTAUC:  1 TO IMPLEMENT SUSPENDED LOAD ONLY WHEN STRESS EXCEEDS TAUC FOR EACH GRAINSIZE");
        sb.WriteLine("*             2 TO IMPLEMENT SUSPENDED LOAD ONLY WHEN STRESS EXCEEDS TAUCD50");
        sb.WriteLine("*             3 TO USE TAUC FOR NONUNIFORM BEDS FOR SUSPENDED LOAD,");
        sb.WriteLine("*               THESE APPLY ONLY FOR GARCIA-PARKER APPROACH ONLY");
        }
      }
    // The IBLTAUC, IROUSE, ISNDM1, ISNDM2 and RSNDM descriptions are shared by every variant and
    // every ISNDEQ case.
    sb.WriteLine("*   IBLTAUC:  1 TO IMPLEMENT BEDLOAD ONLY WHEN STRESS EXCEEDS TAUC FOR EACH GRAINSIZE");
    sb.WriteLine("*             2 TO IMPLEMENT BEDLOAD ONLY WHEN STRESS EXCEEDS TAUCD50");
    sb.WriteLine("*             3 TO USE TAUC FOR NONUNIFORM BEDS FOR BEDLOAD");
    sb.WriteLine("*               THESE APPLY ONLY FOR ENGELUND-HANSEN APPROACH ONLY");
    sb.WriteLine("*    IROUSE:  0 USE TOTAL STRESS FOR CALCULATING ROUSE NUMBER");
    sb.WriteLine("*             1 USE GRAIN STRESS FOR ROUSE NUMBER");
    sb.WriteLine("*    ISNDM1:  0 SET BOTH BEDLOAD AND SUSPENDED LOAD FRACTIONS TO 1.0");
    sb.WriteLine("*             1 SET BEDLOAD FRACTION TO 1. USE BINARY RELATIONSHIP FOR SUSPENDED");
    sb.WriteLine("*             2 SET BEDLOAD FRACTION TO 1, USE LINEAR RELATIONSHIP FOR SUSPENDED");
    sb.WriteLine("*             3 USE BINARY RELATIONSHIP FOR BEDLOAD AND SUSPENDED LOAD");
    sb.WriteLine("*             4 USE LINEAR RELATIONSHIP FOR BEDLOAD AND SUSPENDED LOAD");
    sb.WriteLine("*    ISNDM2:  0 USE TOTAL SHEAR VELOCITY IN USTAR/WSET RATIO");
    sb.WriteLine("*             1 USE GRAIN SHEAR VELOCITY IN USTAR/WSET RATIO");
    sb.WriteLine("*     RSNDM:    VALUE OF USTAR/WSET FOR BINARY SWITCH BETWEEN BEDLOAD AND SUSPENDED LOAD");
    sb.WriteLine("*");
    // Eleven column names, from ISNDEQ to RSNDM. They are the same for all variants, so the data
    // line's field count does not change with the flags.
    sb.WriteLine(
      "C42  ISNDEQ  ISBDLD      TAUR      TAUN TCSHIELDS ISLTAUC IBLTAUC IROUSE  ISNDM1  ISNDM2   RSNDM");
    header = sb.ToString();
  }

  /// <summary>
  /// Writes a fixed header for any model, with no branches. It describes the bed-load switches and
  /// formula constants.
  /// </summary>
  public static void CardHeader_C42A(Model model, out string header,
    Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
  {
    System.IO.StringWriter sb = new System.IO.StringWriter();

    sb.WriteLine(MasterCards.strSeparator);
    sb.WriteLine("C42A NON-COHESIVE SEDIMENT PARAMETER SET 3 (BED LOAD FORMULA PARAMETERS)");
    sb.WriteLine("*    DATA REQUIRED IF NSND>0, EVEN IF ISTRAN(7) = 0");
    sb.WriteLine("*");
    // IBEDLD 1 and 2 both enable bed load and differ only in whether bed load may exit and cross
    // structures.
    sb.WriteLine("*     IBEDLD:  0 DISABLE BEDLOAD");
    sb.WriteLine("*              1 ACTIVATE BEDLOAD. ALLOW EXIT AND MOVE ACROSS STRUCTURES USING BEDBLBC.INP");
    sb.WriteLine("*              2 ACTIVATE BEDLOAD. RESTRICT EXIT AND MOVE ACROSS STRUCTURES");
    sb.WriteLine("*     SBDLDA:    ALPHA EXPONENTIAL FOR BED LOAD FORMULA");
    sb.WriteLine("*     SBDLDB:    BETA EXPONENTIAL FOR BED LOAD FORMULA");
    sb.WriteLine("*    SBDLDG1:    GAMMA1 CONSTANT FOR BED LOAD FORMULA");
    sb.WriteLine("*    SBDLDG2:    GAMMA2 CONSTANT FOR BED LOAD FORMULA");
    sb.WriteLine("*    SBDLDG3:    GAMMA3 CONSTANT FOR BED LOAD FORMULA");
    sb.WriteLine("*    SBDLDG4:    GAMMA4 CONSTANT FOR BED LOAD FORMULA");
    sb.WriteLine("*     SBDLDP:    CONSTANT PHI FOR BED LOAD FORMULA");
    sb.WriteLine("*    ISBLFUC:    BED LOAD FACE FLUX , 0 FOR DOWN WIND PROJECTION,1 FOR DOWN WIND");
    sb.WriteLine("*                WITH CORNER CORRECTION,2 FOR CENTERED AVERAGING");
    sb.WriteLine("*     BLBSNT:    ADVERSE BED SLOPE (POSITIVE VALUE) ACROSS A CELL FACE ABOVE");
    sb.WriteLine("*                WHICH NO BED LOAD TRANSPORT CAN OCCUR.  NOT ACTIVE FOR BLBSNT=0.0");
    sb.WriteLine("*");
    // Ten column names follow the card id, from IBEDLD to BLBSNT, in data-line order.
    sb.WriteLine("C42A  IBEDLD  SBDLDA  SBDLDB SBDLDG1 SBDLDG2 SBDLDG3 SBDLDG4  SBDLDP ISBLFUC  BLBSNT");
    header = sb.ToString();
  }

}
