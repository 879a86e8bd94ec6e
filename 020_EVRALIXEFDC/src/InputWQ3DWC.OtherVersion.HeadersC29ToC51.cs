/*
 * Builds the fixed comment headers for cards C29 through C51 of a water-quality input file, and
 * writes the data rows for open-boundary cells. Each CardHeader_ method fills a StringWriter that
 * starts with the shared strSeparator line and returns the text through its out parameter, so a
 * caller writes the header first and the card's values after it. Only CardHeader_C48 and
 * CardHeader_C51 read the model. CardHeader_C51 also overwrites entries of model.WQModule.WQC51
 * before printing them, so calling it changes model state. WriteOpenBoundary and
 * WriteConstantBoundary write rows straight to a StreamWriter, one per boundary cell of the
 * requested BoundaryType, using the column layouts these headers label.
 */
using EVRALIX.EFDC;
using EVRALIX.Tags;
using System;
using System.IO;

namespace EVRALIX.EFDC
{
    public partial class InputWQ3DWC : IDisposable
    {

        /// <summary>
        /// Returns the C29 title text through header: the separator, a title line, a name-and-unit
        /// glossary, and a final column line naming the eight constants. It ignores model and
        /// fileFormat, so its output never varies.
        /// </summary>
        public static void CardHeader_C29(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            // Every header starts with strSeparator, so consecutive cards stay visually divided no
            // matter which card comes before this one.
            sw.WriteLine(strSeparator);
            sw.WriteLine("C29 ONE TITLE CARD FOLLOWS:");
            sw.WriteLine("$$ C29 constant parameters for TAM & FCB (see Table 3-7) $$");
            sw.WriteLine("C");
            sw.WriteLine("C   KHbmf = D.O. concentration where TAM release is half the anoxic rate");
            sw.WriteLine("C   BFTAM = anoxic release rate of TAM (mol/m2/day)");
            sw.WriteLine("C    Ttam = reference temperature for TAM release (degC)");
            sw.WriteLine("C    Ktam = temperature effect constant for TAM release");
            sw.WriteLine("C  TAMdmx = TAM solubility at anoxic conditions (mol/m^3)");
            sw.WriteLine("C  Kdotam = constant relating TAM solubility to D.O.");
            sw.WriteLine("C    KFCB = first-order fecal coliform bacteria decay rate (1/day)");
            sw.WriteLine("C    TFCB = temperature effect constant for KFCB decay rate");
            sw.WriteLine("C");
            // This last line labels the columns of the value row that the caller writes next. Keep
            // the names and their order in step with that row.
            sw.WriteLine("C29   KHbmf   BFTAM    Ttam    Ktam  TAMdmx  Kdotam    KFCB    TFCB");
            // StringWriter.WriteLine ends each line with Environment.NewLine, so the returned text
            // ends with a line break and the data row can be appended directly.
            header = sw.ToString();
        }

        /// <summary>
        /// Heads card C30, which holds one count per state variable. The caller writes those counts
        /// on the line after the final "$" line, and that line has no column labels of its own.
        /// </summary>
        public static void CardHeader_C30(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C30 SIX TITLE CARDS FOLLOW:");
            sw.WriteLine("$$ C30 CONCENTRATION TIME SERIES DATA FOR OPEN BOUNDARIES $$");
            sw.WriteLine("$$ NUMBER OF TIME SERIES FOR EACH STATE VARIABLE");
            // The three "$" rows are read downward: each column spells a three-letter variable,
            // for example C/H/C for the first one. The 21 columns are three characters wide,
            // matching the width-3 fields that WriteOpenBoundary writes.
            sw.WriteLine("$  C  C  C  R  L  D  R  L  D  P  R  L  D  N  N  S  S  C  D  T  F");
            sw.WriteLine("$  H  H  H  O  O  O  O  O  O  4  O  O  O  H  O  U  A  O  O  A  C");
            sw.WriteLine("$  C  G  D  C  C  C  P  P  P  D  N  N  N  X  X  U  A  D  X  M  B");
            sw.WriteLine("$  ");
            header = sw.ToString();
        }

        /// <summary>
        /// Heads card C31, whose single data row gives the number of water-quality open-boundary
        /// cells on each of the four sides.
        /// </summary>
        public static void CardHeader_C31(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C31 ONE TITLE CARD FOLLOWS:");
            sw.WriteLine("$$ C31 parameters for OPEN BDRY CONDITIONS $$");
            sw.WriteLine("C");
            sw.WriteLine("C  NWQOBS = number of WQ open boundary cells on SOUTH boundary");
            sw.WriteLine("C  NWQOBW = number of WQ open boundary cells on WEST boundary");
            sw.WriteLine("C  NWQOBE = number of WQ open boundary cells on EAST boundary");
            sw.WriteLine("C  NWQOBN = number of WQ open boundary cells on NORTH boundary");
            sw.WriteLine("C");
            // The column order here is south, west, east, north. The per-side cards that follow
            // use the same order (C32–C34 south, C35–C37 west, C38–C40 east, C41–C43 north).
            sw.WriteLine("C31  NWQOBS  NWQOBW  NWQOBE  NWQOBN");
            header = sw.ToString();
        }

        /// <summary>
        /// Heads the south-boundary time-series ID rows. WriteOpenBoundary produces the rows below
        /// it.
        /// </summary>
        public static void CardHeader_C32(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C32 SIX TITLE CARDS FOLLOW:");
            sw.WriteLine("$$ C32 SOUTH OPEN BOUNDARY $$");
            sw.WriteLine("$$ TIME SERIES ID'S FOR EACH STATE VARIABLE");
            // The "I     J" prefix is sized for the "{0,4:D} {1,5:D} " cell-index prefix that
            // WriteOpenBoundary writes. The 21 variable columns then follow at three characters
            // each.
            sw.WriteLine("$  I     J   C  C  C  R  L  D  R  L  D  P  R  L  D  N  N  S  S  C  D  T  F");
            sw.WriteLine("$            H  H  H  O  O  O  O  O  O  4  O  O  O  H  O  U  A  O  O  A  C");
            sw.WriteLine("$            C  G  D  C  C  C  P  P  P  D  N  N  N  X  X  U  A  D  X  M  B");
            sw.WriteLine("$");
            header = sw.ToString();
        }

        /// <summary>
        /// Heads the south boundary's constant bottom-concentration rows. Its three "$" column
        /// lines match the three output lines per cell that WriteConstantBoundary writes: 6, then
        /// 7, then 8 values.
        /// </summary>
        public static void CardHeader_C33(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C33 FIVE TITLE CARDS FOLLOW:");
            sw.WriteLine("$$ C33 SOUTH SOUTH OPEN BOUNDARY $$");
            sw.WriteLine("$$ CONSTANT BOTTOM CONCENTRATION BC'S");
            sw.WriteLine("$  I     J     CHC     CHD     CHG     ROC     LOC     DOC");
            sw.WriteLine("$              ROP     LOP     DOP     P4D     RON     LON     DON");
            sw.WriteLine("$              NHX     NOX     SUU     SAA     COD     DOX     TAM     FCB");
            header = sw.ToString();
        }

        /// <summary>
        /// Heads the south boundary's constant surface-concentration rows. The column text is the
        /// same as C33; only the card number and the BOTTOM/SURFACE wording differ.
        /// </summary>
        public static void CardHeader_C34(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C34 FIVE TITLE CARDS FOLLOW:");
            sw.WriteLine("$$ C34 SOUTH SOUTH OPEN BOUNDARY $$");
            sw.WriteLine("$$ CONSTANT SURFACE CONCENTRATION BC'S");
            sw.WriteLine("$  I     J     CHC     CHD     CHG     ROC     LOC     DOC");
            sw.WriteLine("$              ROP     LOP     DOP     P4D     RON     LON     DON");
            sw.WriteLine("$              NHX     NOX     SUU     SAA     COD     DOX     TAM     FCB");
            header = sw.ToString();
        }

        /// <summary>
        /// Heads the west-boundary time-series ID rows. It uses the same 21-column layout as C32,
        /// written by WriteOpenBoundary.
        /// </summary>
        public static void CardHeader_C35(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C35 SIX TITLE CARDS FOLLOW:");
            sw.WriteLine("$$ C35 WEST OPEN BOUNDARY $$");
            sw.WriteLine("$$ TIME SERIES ID'S FOR EACH STATE VARIABLE");
            sw.WriteLine("$  I     J   C  C  C  R  L  D  R  L  D  P  R  L  D  N  N  S  S  C  D  T  F");
            sw.WriteLine("$            H  H  H  O  O  O  O  O  O  4  O  O  O  H  O  U  A  O  O  A  C");
            sw.WriteLine("$            C  G  D  C  C  C  P  P  P  D  N  N  N  X  X  U  A  D  X  M  B");
            sw.WriteLine("$");
            header = sw.ToString();
        }

        /// <summary>
        /// Heads the west boundary's constant bottom-concentration rows, in the three-line layout
        /// written by WriteConstantBoundary.
        /// </summary>
        public static void CardHeader_C36(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C36 FIVE TITLE CARDS FOLLOW:");
            sw.WriteLine("$$ C36 WEST SOUTH OPEN BOUNDARY $$");
            sw.WriteLine("$$ CONSTANT BOTTOM CONCENTRATION BC'S");
            sw.WriteLine("$  I     J     CHC     CHD     CHG     ROC     LOC     DOC");
            sw.WriteLine("$              ROP     LOP     DOP     P4D     RON     LON     DON");
            sw.WriteLine("$              NHX     NOX     SUU     SAA     COD     DOX     TAM     FCB");
            header = sw.ToString();
        }

        /// <summary>
        /// Heads the west boundary's constant surface-concentration rows, in the same three-line
        /// layout as C36.
        /// </summary>
        public static void CardHeader_C37(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C37 FIVE TITLE CARDS FOLLOW:");
            sw.WriteLine("$$ C37 WEST SOUTH OPEN BOUNDARY $$");
            sw.WriteLine("$$ CONSTANT SURFACE CONCENTRATION BC'S");
            sw.WriteLine("$  I     J     CHC     CHD     CHG     ROC     LOC     DOC");
            sw.WriteLine("$              ROP     LOP     DOP     P4D     RON     LON     DON");
            sw.WriteLine("$              NHX     NOX     SUU     SAA     COD     DOX     TAM     FCB");
            header = sw.ToString();
        }

        /// <summary>
        /// Heads the east-boundary time-series ID rows, in the 21-column layout shared with C32 and
        /// C35.
        /// </summary>
        public static void CardHeader_C38(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C38 SIX TITLE CARDS FOLLOW:");
            sw.WriteLine("$$ C38 EAST OPEN BOUNDARY $$");
            sw.WriteLine("$$ TIME SERIES ID'S FOR EACH STATE VARIABLE");
            sw.WriteLine("$  I     J   C  C  C  R  L  D  R  L  D  P  R  L  D  N  N  S  S  C  D  T  F");
            sw.WriteLine("$            H  H  H  O  O  O  O  O  O  4  O  O  O  H  O  U  A  O  O  A  C");
            sw.WriteLine("$            C  G  D  C  C  C  P  P  P  D  N  N  N  X  X  U  A  D  X  M  B");
            sw.WriteLine("$");
            header = sw.ToString();
        }

        /// <summary>
        /// Heads the east boundary's constant bottom-concentration rows, in the three-line layout
        /// written by WriteConstantBoundary.
        /// </summary>
        public static void CardHeader_C39(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C39 FIVE TITLE CARDS FOLLOW:");
            sw.WriteLine("$$ C39 EAST SOUTH OPEN BOUNDARY $$");
            sw.WriteLine("$$ CONSTANT BOTTOM CONCENTRATION BC'S");
            sw.WriteLine("$  I     J     CHC     CHD     CHG     ROC     LOC     DOC");
            sw.WriteLine("$              ROP     LOP     DOP     P4D     RON     LON     DON");
            sw.WriteLine("$              NHX     NOX     SUU     SAA     COD     DOX     TAM     FCB");
            header = sw.ToString();
        }

        /// <summary>
        /// Heads the east boundary's constant surface-concentration rows, in the same layout as
        /// C39.
        /// </summary>
        public static void CardHeader_C40(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C40 FIVE TITLE CARDS FOLLOW:");
            sw.WriteLine("$$ C40 EAST SOUTH OPEN BOUNDARY $$");
            sw.WriteLine("$$ CONSTANT SURFACE CONCENTRATION BC'S");
            sw.WriteLine("$  I     J     CHC     CHD     CHG     ROC     LOC     DOC");
            sw.WriteLine("$              ROP     LOP     DOP     P4D     RON     LON     DON");
            sw.WriteLine("$              NHX     NOX     SUU     SAA     COD     DOX     TAM     FCB");
            header = sw.ToString();
        }

        /// <summary>
        /// Heads the north-boundary time-series ID rows, in the 21-column layout shared with the
        /// other three sides.
        /// </summary>
        public static void CardHeader_C41(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C41 SIX TITLE CARDS FOLLOW:");
            sw.WriteLine("$$ C41 NORTH OPEN BOUNDARY $$");
            sw.WriteLine("$$ TIME SERIES ID'S FOR EACH STATE VARIABLE");
            sw.WriteLine("$  I     J   C  C  C  R  L  D  R  L  D  P  R  L  D  N  N  S  S  C  D  T  F");
            sw.WriteLine("$            H  H  H  O  O  O  O  O  O  4  O  O  O  H  O  U  A  O  O  A  C");
            sw.WriteLine("$            C  G  D  C  C  C  P  P  P  D  N  N  N  X  X  U  A  D  X  M  B");
            sw.WriteLine("$");
            header = sw.ToString();
        }

        /// <summary>
        /// Heads the north boundary's constant bottom-concentration rows, in the three-line layout
        /// written by WriteConstantBoundary.
        /// </summary>
        public static void CardHeader_C42(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C42 FIVE TITLE CARDS FOLLOW:");
            sw.WriteLine("$$ C42 NORTH SOUTH OPEN BOUNDARY $$");
            sw.WriteLine("$$ CONSTANT BOTTOM CONCENTRATION BC'S");
            sw.WriteLine("$  I     J     CHC     CHD     CHG     ROC     LOC     DOC");
            sw.WriteLine("$              ROP     LOP     DOP     P4D     RON     LON     DON");
            sw.WriteLine("$              NHX     NOX     SUU     SAA     COD     DOX     TAM     FCB");
            header = sw.ToString();
        }

        /// <summary>
        /// Heads the north boundary's constant surface-concentration rows, the last of the four
        /// sides' constant-concentration cards.
        /// </summary>
        public static void CardHeader_C43(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C43 FIVE TITLE CARDS FOLLOW:");
            sw.WriteLine("$$ C43 NORTH SOUTH OPEN BOUNDARY $$");
            sw.WriteLine("$$ CONSTANT SURFACE CONCENTRATION BC'S");
            sw.WriteLine("$  I     J     CHC     CHD     CHG     ROC     LOC     DOC");
            sw.WriteLine("$              ROP     LOP     DOP     P4D     RON     LON     DON");
            sw.WriteLine("$              NHX     NOX     SUU     SAA     COD     DOX     TAM     FCB");
            header = sw.ToString();
        }

        /// <summary>
        /// Heads the constant initial conditions. The header's unit line gives g/m^3 in general,
        /// with mol/m^3 for TAM and MPN/100mL for FCB. The glossary numbers all 22 variables,
        /// including MAC, which the boundary cards do not carry.
        /// </summary>
        public static void CardHeader_C44(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C44 ONE TITLE CARD FOLLOWS:");
            sw.WriteLine("$$ C44 constant ICs(g/m^3): TAM(mol/m^3), FCB(MPN/100mL) $$");
            sw.WriteLine("C");
            sw.WriteLine("C Definitions:");
            sw.WriteLine("C        !1) CHC - cyanobacteria");
            sw.WriteLine("C        !2) CHD - diatom algae");
            sw.WriteLine("C        !3) CHG - green algae");
            sw.WriteLine("C        !4) ROC - refractory particulate organic carbon");
            sw.WriteLine("C        !5) LOC - labile particulate organic carbon");
            sw.WriteLine("C        !6) DOC - dissolved organic carbon");
            sw.WriteLine("C        !7) ROP - refractory particulate organic phosphorus");
            sw.WriteLine("C        !8) LOP - labile particulate organic phosphorus");
            sw.WriteLine("C        !9) DOP - dissolved organic phosphorus");
            sw.WriteLine("C        !10) P4D - total phosphate");
            sw.WriteLine("C        !11) RON - refractory particulate organic nitrogen");
            sw.WriteLine("C        !12) LON - labile particulate organic nitrogen");
            sw.WriteLine("C        !13) DON - dissolved organic nitrogen");
            sw.WriteLine("C        !14) NHX - ammonia nitrogen");
            sw.WriteLine("C        !15) NOX - nitrate nitrogen");
            sw.WriteLine("C        !16) SUU - particulate biogenic silica");
            sw.WriteLine("C        !17) SAA - dissolved available silica");
            sw.WriteLine("C        !18) COD - chemical oxygen demand");
            sw.WriteLine("C        !19) DOX - dissolved oxygen");
            sw.WriteLine("C        !20) TAM - total active metal");
            sw.WriteLine("C        !21) FCB - fecal coliform bacteria");
            sw.WriteLine("C        !22) MAC - macroalgae/periphyton");
            sw.WriteLine("C Bmin -minimum macroalgae/periphyton biomass");
            sw.WriteLine("C");
            // The three label lines hold 6, 7 and 10 names, ending with MAC and BMin. The
            // initial-condition values written under them use the same three-line grouping.
            sw.WriteLine("C    CHC     CHD     CHG     ROC     LOC     DOC");
            sw.WriteLine("C    ROP     LOP     DOP     P4D     RON     LON     DON");
            sw.WriteLine("C    NHX     NOX     SUU     SAA     COD     DOX     TAM     FCB    MAC    BMin");
            header = sw.ToString();
        }

        /// <summary>
        /// Heads the algal kinetics card: growth, basal metabolism and predation rates for the
        /// three algae groups plus macroalgae, followed by the background light extinction.
        /// </summary>
        public static void CardHeader_C45(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C45 ONE TITLE CARD FOLLOWS:");
            sw.WriteLine("$$ C45 spatially/temporally constant ALGAL PARAMETERS (1/d except Keb in 1/m) $$");
            sw.WriteLine("C");
            sw.WriteLine("C    PMc = max.growth rate for cyanobacteria (1/day)");
            sw.WriteLine("C    PMd = max.growth rate for algae diatoms  (1/day)");
            sw.WriteLine("C    PMg = max.growth rate for algae greens   (1/day)");
            sw.WriteLine("C    PMm = max.growth rate for macroalgae (1/day)");
            sw.WriteLine("C   BMRc = basal metabolism rate for cyanobacteria (1/day)");
            sw.WriteLine("C   BMRd = basal metabolism rate for algae diatoms  (1/day)");
            sw.WriteLine("C   BMRg = basal metabolism rate for algae greens   (1/day)");
            sw.WriteLine("C   BMRm = basal metabolism rate for macroalgae (1/day)");
            sw.WriteLine("C   PRRc = predation rate on cyanobacteria (1/day)");
            sw.WriteLine("C   PRRd = predation rate on algae diatoms (1/day)");
            sw.WriteLine("C   PRRg = predation rate on algae greens (1/day)");
            sw.WriteLine("C   PRRm = predation rate on macroalgae (1/day)");
            sw.WriteLine("C    Keb = background light extinction coefficient(1 / m)");
            sw.WriteLine("C");
            // There are thirteen columns. The twelve rates come in blocks of four in the order
            // cyanobacteria, diatoms, greens, macroalgae, and Keb is last.
            sw.WriteLine("C45  PMc     PMd     PMg     PMm    BMRc    BMRd    BMRg    BMRm    PRRc    PRRd    PRRg    PRRm     Keb");
            header = sw.ToString();
        }

        /// <summary>
        /// Heads the settling-velocity card. It prints the card label "C46" as its glossary opener
        /// where the other cards use a bare "C".
        /// </summary>
        public static void CardHeader_C46(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C46 ONE TITLE CARD FOLLOWS:");
            sw.WriteLine("$$ C46 spatially/ temporally constant SETTLING VELOCITIES(m / d) $$");
            sw.WriteLine("C46");
            sw.WriteLine("C    WSc = settling velocity for cyanobacteria(m / day)");
            sw.WriteLine("C    WSd = settling velocity for algae diatoms (m / day)");
            sw.WriteLine("C    WSg = settling velocity for algae greens  (m / day)");
            sw.WriteLine("C   WSrp = settling velocity for refractory POM (m / day)");
            sw.WriteLine("C   WSlp = settling velocity for labile POM (m / day)");
            sw.WriteLine("C    WSs = settling velocity for particles sorbed to TAM(m / day)");
            sw.WriteLine("C    WSM = settling velocity for macroalgae(m / day = 0.0)");
            sw.WriteLine("C   REAC = reaeration adjustment factor");
            sw.WriteLine("C");
            // There are eight columns: seven settling velocities in m/day followed by the
            // dimensionless reaeration factor REAC.
            sw.WriteLine("C46  WSc      WSd      WSg      WSrp      WSlp      WSs      WSM      REAC");
            header = sw.ToString();
        }

        /// <summary>
        /// Heads the constant benthic flux card. Its seven columns end with STEMFAC, and a value of
        /// 1.0 there leaves SOD unaffected by temperature.
        /// </summary>
        public static void CardHeader_C47(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C47 ONE TITLE CARD FOLLOWS:");
            sw.WriteLine("$$ C47 constant benthic flux rates(g / m ^ 2 / d) $$");
            sw.WriteLine("C");
            sw.WriteLine("C    FPO4 = benthic flux rate of phosphate");
            sw.WriteLine("C FNH4 = benthic flux rate of ammonia nitrogen");
            sw.WriteLine("C    FNO3 = benthic flux rate of nitrite+nitrite nitrogen");
            sw.WriteLine("C    FSAD = benthic flux rate of silica");
            sw.WriteLine("C FCOD = benthic flux rate of chemical oxygen demand");
            sw.WriteLine("C SOD = sediment oxygen demand rate");
            sw.WriteLine("C STEMFAC = SOD temperature factor, use 1.0 to ignore temperature effects");
            sw.WriteLine("C");
            sw.WriteLine("C47  FPO4     FNH4     FNO3     FSAD     FCOD     SOD     STEMFAC");
            header = sw.ToString();
        }

        /// <summary>
        /// Heads the point-source loading card. The count variable is labelled IWQPS when
        /// model.IsEFDC_GVC is true and NWQPS otherwise.
        /// </summary>
        public static void CardHeader_C48(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C48 ONE TITLE CARD FOLLOWS:");
            sw.WriteLine("$$ C48 Constant WQ LoadingsC");
            // The same flag is tested again for the column line below. Both tests must agree, or
            // the glossary and the column label would name different variables.
            if(model.IsEFDC_GVC)
            {
                sw.WriteLine("C IWQPS = number of point sources");
            }
            else
            {
                sw.WriteLine("C NWQPS = number of point sources");
            }
            sw.WriteLine("C NPSTMSR = number of point source mass loading time series");
            sw.WriteLine("C");
            // The free-text lines tell a user how to fill the rows that follow. They are comments
            // in the file and carry no values.
            sw.WriteLine("C Following the this line and the header enter the I J and NSR (series ID).");
            sw.WriteLine("C You must also enter then enter a mass flow rate(PSQ, m ^ 3 / s) followed by.");
            sw.WriteLine("C Constant loadings(Conc, mg / l) for each consituents 1 - 19.TAM(kmol / d), FCB(MPN / 100ml)");
            sw.WriteLine("C     Enter a 0.0 to skip constant loadings.");
            sw.WriteLine("C");
            // Picks the column label to match the glossary line chosen above.
            if (model.IsEFDC_GVC)
            {
                sw.WriteLine("C48   IWQPS NPSTMSR");
            }
            else
            {
                sw.WriteLine("C48   NWQPS NPSTMSR");
            }
            header = sw.ToString();
        }

        /// <summary>
        /// Heads the dry atmospheric deposition rows. DSQ comes first, so the first line has seven
        /// columns, not the six used by the boundary cards.
        /// </summary>
        public static void CardHeader_C49(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C49 FOUR TITLE CARDS FOLLOW:");
            sw.WriteLine("$$ C49 Constant Dry Atmospheric Deposition(g / m2 / day; MPN / m2 / day)");
            sw.WriteLine("$    DSQ     CHC     CHD     CHG     ROC     LOC     DOC");
            sw.WriteLine("$    ROP     LOP     DOP     P4D     RON     LON     DON");
            sw.WriteLine("$    NHX     NOX     SUU     SAA     COD     DOX     TAM     FCB");
            header = sw.ToString();
        }

        /// <summary>
        /// Heads the wet deposition concentration rows: 21 variables on 6/7/8-value lines with no
        /// DSQ column.
        /// </summary>
        public static void CardHeader_C50(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C50 FOUR TITLE CARDS FOLLOW:");
            sw.WriteLine("$$ C50 Wet Atmospheric Deposition concentrations(mg / L, TAM - MOLES / L, FCB - MPN / 100ml)");
            sw.WriteLine("$    CHC     CHD     CHG     ROC     LOC     DOC");
            sw.WriteLine("$    ROP     LOP     DOP     P4D     RON     LON     DON");
            sw.WriteLine("$    NHX     NOX     SUU     SAA     COD     DOX     TAM     FCB");
            header = sw.ToString();
        }
        
        /// <summary>
        /// Normalises the nine file-name slots in model.WQModule.WQC51 from the module's switches,
        /// then prints one "label = name" line per slot. A slot whose feature is off becomes
        /// "NONE". A slot whose feature is on and that holds null, an empty string or "NONE" gets a
        /// default name, and any other name is kept. WQC51 must exist and hold at least nine
        /// entries, or an indexing exception is thrown.
        /// </summary>
        public static void CardHeader_C51(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            WaterQualityModule wqModule = model.WQModule;
            string strNONE = "NONE";

            // Slot 0 (restart output) is active only when ISRESTO equals 1. Every other value,
            // including 0 or 2, writes "NONE".
            if (model.Restart.ISRESTO != 1) wqModule.WQC51[0] = strNONE;
            else
            {
                // This comparison is case-sensitive, as are those for slots 1–3, so a stored
                // "none" is kept as written. Slots 5, 6 and 8 compare through ToUpper instead.
                if (string.IsNullOrEmpty(wqModule.WQC51[0]) || (wqModule.WQC51[0] == strNONE))
                    wqModule.WQC51[0] = "WQWCRST.OUT";
            }

            // Initial conditions use a file when IWQICI is 1 or 2. Any other value sets slot 1 to
            // "NONE".
            if ((wqModule.IWQICI != 1) && (wqModule.IWQICI != 2)) wqModule.WQC51[1] = strNONE;
            else
            {
                if (string.IsNullOrEmpty(wqModule.WQC51[1]) || (wqModule.WQC51[1] == strNONE))
                    wqModule.WQC51[1] = "wq_wcrst.inp";
            }

            // Slot 2 is the algal growth file, active only when IWQAGR equals 1.
            if (wqModule.IWQAGR != 1) wqModule.WQC51[2] = strNONE;
            else
            {
                if (string.IsNullOrEmpty(wqModule.WQC51[2]) || (wqModule.WQC51[2] == strNONE))
                    wqModule.WQC51[2] = "wqalgg.inp";
            }

            // Slot 3 is the settling file, active only when IWQSTL equals 1.
            if (wqModule.IWQSTL != 1) wqModule.WQC51[3] = strNONE;
            else
            {
                if (string.IsNullOrEmpty(wqModule.WQC51[3]) || (wqModule.WQC51[3] == strNONE))
                    wqModule.WQC51[3] = "wqsetl.inp";
            }

            // Slot 4 has no default. When IWQSUN equals 1, whatever name it holds, even null or
            // empty, is printed unchanged.
            if (wqModule.IWQSUN != 1) wqModule.WQC51[4] = strNONE;

            // The benthic flux file applies only when IWQBEN equals 2. Values 0, 1 and others all
            // give "NONE".
            if (wqModule.IWQBEN != 2) wqModule.WQC51[5] = strNONE;
            else
            {
                if (string.IsNullOrEmpty(wqModule.WQC51[5]) || (wqModule.WQC51[5].ToUpper() == strNONE))
                    wqModule.WQC51[5] = "wqbenflx.inp";
            }

            // IWQPSL chooses among three outcomes. Value 1 uses the wqpsl.inp default unless a
            // custom name is stored, 2 forces the WQCSRXX.INP name, and 0 writes "NONE". Any other
            // value leaves slot 6 untouched.
            if (wqModule.IWQPSL == 1)
            {
                if (wqModule.WQC51[6] == null) wqModule.WQC51[6] = "wqpsl.inp";
                else
                {
                    // With IWQPSL 1, a stored name equal to either WQCSRXX spelling, compared
                    // case-insensitively, is treated as unset and replaced by wqpsl.inp. So for
                    // example "WQCSRXX.INP" left over from IWQPSL 2 becomes "wqpsl.inp".
                    if (string.IsNullOrEmpty(wqModule.WQC51[6]) || (wqModule.WQC51[6].ToUpper() == strNONE) ||
                        (wqModule.WQC51[6].ToLower() == "cwqsrxx.inp") ||
                        (wqModule.WQC51[6].ToLower() == "wqcsrxx.inp")) wqModule.WQC51[6] = "wqpsl.inp";
                }
            }
            else if (wqModule.IWQPSL == 2) wqModule.WQC51[6] = "WQCSRXX.INP";
            else if (wqModule.IWQPSL == 0) wqModule.WQC51[6] = strNONE;

            // Slot 7 is always "NONE", whatever it held before. Its printed line is marked as not
            // used.
            wqModule.WQC51[7] = strNONE;

            // Slot 8 is the negative-concentration diagnostic log, active only when IWQNC equals
            // 1.
            if (wqModule.IWQNC != 1) wqModule.WQC51[8] = strNONE;
            else
            {
                if (wqModule.WQC51[8] == null) wqModule.WQC51[8] = "WQ3DNC.LOG";
                else if (string.IsNullOrEmpty(wqModule.WQC51[8]) || (wqModule.WQC51[8].ToUpper() == strNONE))
                    wqModule.WQC51[8] = "WQ3DNC.LOG";
            }

            // Printing starts only after all nine slots are normalised, so each line shows the
            // value now stored in the model.
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C51 ONE TITLE CARD FOLLOWS:");
            sw.WriteLine("$$ C51 File names for spatially / temporally varying parameters:$$");
            // String concatenation turns a null slot into nothing, so a slot-4 null prints as the
            // label followed by an empty name.
            sw.WriteLine("Restart file for end spatial distribution = " + wqModule.WQC51[0]);
            sw.WriteLine("File for initial conditions (ICIFN)       = " + wqModule.WQC51[1]);
            sw.WriteLine("File for algal growth, resp, pred (AGRFN) = " + wqModule.WQC51[2]);
            sw.WriteLine("File for settling of algae, POM (STLFN)   = " + wqModule.WQC51[3]);
            sw.WriteLine("Input file for SUNDAY.INP (HARDWIRED)     = " + wqModule.WQC51[4]);
            sw.WriteLine("Input file for benthic fluxes (BENFN)     = " + wqModule.WQC51[5]);
            sw.WriteLine("Input file for point source input (PSLFN) = " + wqModule.WQC51[6]);
            // The label is built from two literals and written as one line.
            sw.WriteLine("Orig for NPS/atm input (NPLFN)" + "**NOT USED  = " + wqModule.WQC51[7]);
            sw.WriteLine("Diagnostic file-negative conc. (NCOFN)    = " + wqModule.WQC51[8]);
            header = sw.ToString();
        }

        public static void WriteOpenBoundary(Model model, StreamWriter fo, string cardNo,
            BoundaryConditions.BoundaryType type, IODiagnostic diag)
        {
            WaterQualityModule wqModule = model.WQModule;
            PhytoplanktonModule phModule = model.PhytoModule; 

            for (int i = 0; i < wqModule.bcCells.Count; i++)
            {
                // The null test on IWQOB is required. The loops below read IWQOB.Length with no
                // check of their own.
                if ((wqModule.bcCells[i].Type == type) && (wqModule.bcCells[i].IWQOB != null))
                {
                    fo.Write("{0,4:D} {1,5:D} ", wqModule.bcCells[i].IWQCB, wqModule.bcCells[i].JWQCB);

                    // Both branches of this flag write the same column layout.
                    if(!model.IsEFDC_GVC)
                    {
                        // The three leading columns come from a phytoplankton module with a class
                        // list. Without one they are written as zeros.
                        if (model.PhytoModule != null && model.PhytoModule.Classes != null)
                        {                       
                            // ANOX, SU, SA first so phytos come later
                            for (int m = 19; m < 22; m++)
                            {
                                // The first Classes.Count slots read IWQOB entries 19, 20 and 21,
                                // and the rest are padded with 0. For example, with 2 classes and
                                // IWQOB of length 22 the cell writes IWQOB[19], IWQOB[20] and then
                                // 0.
                                if (m - 19 < model.PhytoModule.Classes.Count)
                                {
                                    // If IWQOB is too short for index m, a 0 is written instead,
                                    // so the three leading columns are always present.
                                    fo.Write("{0,3:G}", (wqModule.bcCells[i].IWQOB == null || m >= wqModule.bcCells[i].IWQOB.Length) ? 0 : wqModule.bcCells[i].IWQOB[m]);
                                }
                                else
                                {
                                    // pad out to min of 3
                                    fo.Write("{0,3:G}", 0);
                                }
                            }
                        }
                        else fo.Write("{0,3:G}{1,3:G}{2,3:G}", 0, 0, 0);
                        // get everyone else
                        for (int m = 0; m < 18; m++)
                        {
                            // total column max is 21
                            if (m < wqModule.bcCells[i].IWQOB.Length)
                            {
                                // Indices 0–17 are written only while they exist in IWQOB. A short
                                // array gives a short line, not zero padding.
                                fo.Write("{0,3:G}", wqModule.bcCells[i].IWQOB[m]);
                            }
                        }        
                    }
                    else
                    {
                        // This GVC branch uses the same rules: three gated leading IDs from
                        // indices 19–21, then up to 18 from the start of IWQOB.
                        if (model.PhytoModule != null && model.PhytoModule.Classes != null)
                        {
                            // ANOX, SU, SA first so phytos come later
                            for (int m = 19; m < 22; m++)
                            {
                                // When the model has fewer than three phytoplankton classes, the
                                // remaining leading columns are padded with zeros, as in the
                                // non-GVC branch.
                                if (m - 19 < model.PhytoModule.Classes.Count)
                                {
                                    // A too-short IWQOB writes 0 here rather than throwing.
                                    fo.Write("{0,3:G}", (wqModule.bcCells[i].IWQOB == null || m >= wqModule.bcCells[i].IWQOB.Length) ? 0 : wqModule.bcCells[i].IWQOB[m]);
                                }
                                else
                                {
                                    // pad out to min of 3
                                    fo.Write("{0,3:G}", 0);
                                }
                            }
                        }
                        else fo.Write("{0,3:G}{1,3:G}{2,3:G}", 0, 0, 0);
                        // get everyone else
                        for (int m = 0; m < 18; m++)
                        {
                            // The length guard stops the row early for short IWQOB arrays.
                            if (m < wqModule.bcCells[i].IWQOB.Length)
                            {
                                fo.Write("{0,3:G}", wqModule.bcCells[i].IWQOB[m]);
                            }
                        }
                    }

                    // Ends the cell's row, whether the row has all 21 IDs or fewer.
                    fo.WriteLine();
                }
            }
         }

        /// <summary>
        /// Writes the constant-concentration values for each boundary cell of the given type. The
        /// values come from bc.WQOBC[idx], so idx chooses which of the cell's arrays is written.
        /// Each cell takes three lines: I, J and three algae values, then up to three more values;
        /// then seven values; then eight. This matches the three label lines of the
        /// constant-concentration headers.
        /// </summary>
        public static void WriteConstantBoundary(Model model, StreamWriter fo,
            string cardNo, int idx, BoundaryConditions.BoundaryType type, IODiagnostic diag)
        {
            WaterQualityModule wqModule = model.WQModule;
            PhytoplanktonModule phModule = model.PhytoModule;

            // No null check is made on WQOBC or WQOBC[idx]. Every cell of the matching type must
            // have both set up to index idx.
            foreach (WQ_Boundary bc in wqModule.bcCells)
            {
                if (bc.Type == type)
                {
                    // Unlike WriteOpenBoundary, there is no trailing space here. Each value below
                    // adds its own leading space.
                    fo.Write("{0,4:D} {1,5:D}", bc.IWQCB, bc.JWQCB);

                    // Algae values are stored starting at offset 19 in WQOBC[idx]. The offset is
                    // added to a class's position in the Classes list.
                    int adjust = 19;
                    // The three algae values default to 0. A group with no active class, or a
                    // missing phytoplankton module, is written as 0.
                    float[] v = new float[3] { 0, 0, 0 };

                    // i counts every class in the list, including inactive ones. The array index
                    // therefore follows list position, not the number of active classes.
                    int i = 0;
                    // Each v[j-1] takes the value of the first active class in group j. For
                    // example, with Classes = [A active group 2, B active group 1] and length 22,
                    // v[0] = WQOBC[idx][20], v[1] = WQOBC[idx][19], and v[2] stays 0.
                    if (phModule != null && phModule.Classes != null)
                    {
                        // 1: GreenSharpGroup, 2:DiatomGroup: 3:BlueGreenGroup
                        for (int j = 1; j < 4; j++)
                        {
                            // The position counter restarts for each group, because each group
                            // scans the whole list again.
                            i = 0;
                            // The scan stops at the first match. Later active classes of the same
                            // group are ignored.
                            foreach (PhytoplanktonClass mi in phModule.Classes)
                            {
                                // If the index for a class is past the array end, that class is
                                // skipped and the scan goes on to later classes of the same group.
                                if ((mi.IsActive) && (mi.group_index == j) &&
                                    ((i + adjust < bc.WQOBC[idx].Length))) { v[j - 1] = bc.WQOBC[idx][i + adjust]; break; }
                                // The position counter advances for every class that did not
                                // match, active or not, so a later match reads the entry at its
                                // own list position.
                                i += 1;
                            }
                        }
                    }

                    // The three algae values are written as fields seven characters wide, each
                    // after a space, before the other variables.
                    i = 0;
                    for (; i < 3; i++)
                        fo.Write(" {0,7:G}", v[i]);

                    // At most 18 values from the start of the array are written. A shorter array
                    // stops early, and its line breaks fall only where an index is reached.
                    for (i = 0; i < 18 && i < bc.WQOBC[idx].Length; i++)
                    {
                        // The ten blanks take the place of the ten-character I/J prefix, so the
                        // second and third lines line up under the first line's value columns.
                        if (i == 3 || i == 10) fo.Write("          "); // empty space to match input files
                        
                        // The G format writes the shortest round-trip form, and the field is
                        // padded to seven characters. Longer numbers, such as 1.234567E-05,
                        // overflow the field and push later columns right.
                        fo.Write(" {0,7:G}", bc.WQOBC[idx][i]);
                        // A line break after index 2 ends the first line with three algae and
                        // three other values. A break after index 9 ends the second line with
                        // seven values, and indices 10–17 fill the third.
                        if (i == 2 || i == 9) fo.WriteLine();
                    }
                    // Ends the third line, or ends the only line when the array held fewer than
                    // three values.
                    fo.WriteLine();
                }
            }
        }
    }
}
