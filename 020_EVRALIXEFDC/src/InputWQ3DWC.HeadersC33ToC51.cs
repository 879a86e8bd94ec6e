/*
 * Produces the fixed title text that opens cards C33 through C51 of the water-quality input file,
 * and writes the per-cell rows of its open-boundary cards. Each CardHeader method builds its text
 * in a fresh StringWriter, starting with the shared strSeparator line, and returns it through the
 * out parameter, so the caller decides where the header goes. CardHeader_C51 first rewrites the
 * file-name slots of the model's WQC51 array from the module's option flags and then prints them,
 * so calling it changes the model. WriteOpenBoundary and WriteConstantBoundary stream rows
 * straight to a caller-supplied writer and keep only cells on the requested face. Both write the
 * three algae columns first, then the other state variables.
 */
using System;
using System.IO;
using System.Linq;
using EVRALIX.EFDC.BoundaryConditions.WaterQuality;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.Common.Enums;
using static EVRALIX.EFDC.Constants.Enums;

namespace EVRALIX.EFDC
{
    public partial class InputWQ3DWC : IDisposable
    {
        #region Public Methods

        #region Printing Header Methods (CardHeaders)

        /// <summary>
        /// Builds a block of seven lines: the separator, the card title, two $$ captions, and three
        /// $ lines naming the 21 constant-concentration columns per I, J cell. The names are split
        /// 6, 7 and 8 per line, which is the same layout WriteConstantBoundary uses for its rows.
        /// </summary>
        public static void CardHeader_C33(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            // A new writer is created on each call, so these static methods share no buffer and
            // one call's text never leaks into another. WriteLine ends each line with the writer's
            // NewLine, which defaults to Environment.NewLine.
            StringWriter header_tmp = new StringWriter();

            // strSeparator is the class-wide divider that opens every card header in this file.
            header_tmp.WriteLine(strSeparator);
            // The count in the title matches the five lines written after it; if caption or column
            // lines are added or removed, the count should stay in step.
            header_tmp.WriteLine("C33 FIVE TITLE CARDS FOLLOW:");
            header_tmp.WriteLine("$$ C33 SOUTH SOUTH OPEN BOUNDARY $$");
            header_tmp.WriteLine("$$ CONSTANT BOTTOM CONCENTRATION BC'S");
            header_tmp.WriteLine("$  I     J     CHC     CHD     CHG     ROC     LOC     DOC");
            header_tmp.WriteLine("$              ROP     LOP     DOP     P4D    RON     LON     DON");
            header_tmp.WriteLine("$              NHX     NOX     SUU     SAA     COD     DOX     TAM     FCB");
            
            // The out parameter has to be assigned before return, so the text is taken out of the
            // writer only after every line has been written.
            header = header_tmp.ToString();
        }

        /// <summary>
        /// Same seven-line layout as C33. Only the card number and the SURFACE caption differ.
        /// </summary>
        public static void CardHeader_C34(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter header_tmp = new StringWriter();

            header_tmp.WriteLine(strSeparator);
            header_tmp.WriteLine("C34 FIVE TITLE CARDS FOLLOW:");
            header_tmp.WriteLine("$$ C34 SOUTH SOUTH OPEN BOUNDARY $$");
            header_tmp.WriteLine("$$ CONSTANT SURFACE CONCENTRATION BC'S");
            header_tmp.WriteLine("$  I     J     CHC     CHD     CHG     ROC     LOC     DOC");
            header_tmp.WriteLine("$              ROP     LOP     DOP     P4D    RON     LON     DON");
            header_tmp.WriteLine("$              NHX     NOX     SUU     SAA     COD     DOX     TAM     FCB");
            
            header = header_tmp.ToString();
        }

        /// <summary>
        /// Builds the six-line header for the time-series ID card. Column names are spelled
        /// vertically over three lines, one letter per three-character column, which matches the
        /// width-3 fields WriteOpenBoundary writes. Read downward, the first three columns are CHC,
        /// CHG and CHD.
        /// </summary>
        public static void CardHeader_C35(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter header_tmp = new StringWriter();

            header_tmp.WriteLine(strSeparator);
            header_tmp.WriteLine("C35 SIX TITLE CARDS FOLLOW:");
            header_tmp.WriteLine("$$ C35 WEST OPEN BOUNDARY $$");
            header_tmp.WriteLine("$$ TIME SERIES ID'S FOR EACH STATE VARIABLE");
            header_tmp.WriteLine("$  I     J   C  C  C  R  L  D  R  L  D  P  R  L  D  N  N  S  S  C  D  T  F");
            header_tmp.WriteLine("$            H  H  H  O  O  O  O  O  O  4  O  O  O  H  O  U  A  O  O  A  C");
            header_tmp.WriteLine("$            C  G  D  C  C  C  P  P  P  D  N  N  N  X  X  U  A  D  X  M  B");
            // The bare "$" is the sixth of the six title lines announced above.
            header_tmp.WriteLine("$");
            
            header = header_tmp.ToString();
        }

        /// <summary>
        /// Same layout as C33 with the card number C36.
        /// </summary>
        public static void CardHeader_C36(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter header_tmp = new StringWriter();

            header_tmp.WriteLine(strSeparator);
            header_tmp.WriteLine("C36 FIVE TITLE CARDS FOLLOW:");
            header_tmp.WriteLine("$$ C36 WEST SOUTH OPEN BOUNDARY $$");
            header_tmp.WriteLine("$$ CONSTANT BOTTOM CONCENTRATION BC'S");
            header_tmp.WriteLine("$  I     J     CHC     CHD     CHG     ROC     LOC     DOC");
            header_tmp.WriteLine("$              ROP     LOP     DOP     P4D    RON     LON     DON");
            header_tmp.WriteLine("$              NHX     NOX     SUU     SAA     COD     DOX     TAM     FCB");
            
            header = header_tmp.ToString();
        }

        /// <summary>
        /// Same layout as C34 with the card number C37.
        /// </summary>
        public static void CardHeader_C37(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter header_tmp = new StringWriter();

            header_tmp.WriteLine(strSeparator);
            header_tmp.WriteLine("C37 FIVE TITLE CARDS FOLLOW:");
            header_tmp.WriteLine("$$ C37 WEST SOUTH OPEN BOUNDARY $$");
            header_tmp.WriteLine("$$ CONSTANT SURFACE CONCENTRATION BC'S");
            header_tmp.WriteLine("$  I     J     CHC     CHD     CHG     ROC     LOC     DOC");
            header_tmp.WriteLine("$              ROP     LOP     DOP     P4D    RON     LON     DON");
            header_tmp.WriteLine("$              NHX     NOX     SUU     SAA     COD     DOX     TAM     FCB");
            
            header = header_tmp.ToString();
        }

        /// <summary>
        /// Same six-line vertical ID layout as C35 with the card number C38.
        /// </summary>
        public static void CardHeader_C38(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter header_tmp = new StringWriter();

            header_tmp.WriteLine(strSeparator);
            header_tmp.WriteLine("C38 SIX TITLE CARDS FOLLOW:");
            header_tmp.WriteLine("$$ C38 EAST OPEN BOUNDARY $$");
            header_tmp.WriteLine("$$ TIME SERIES ID'S FOR EACH STATE VARIABLE");
            header_tmp.WriteLine("$  I     J   C  C  C  R  L  D  R  L  D  P  R  L  D  N  N  S  S  C  D  T  F");
            header_tmp.WriteLine("$            H  H  H  O  O  O  O  O  O  4  O  O  O  H  O  U  A  O  O  A  C");
            header_tmp.WriteLine("$            C  G  D  C  C  C  P  P  P  D  N  N  N  X  X  U  A  D  X  M  B");
            header_tmp.WriteLine("$");
            
            header = header_tmp.ToString();
        }

        /// <summary>
        /// Same layout as C33 with the card number C39.
        /// </summary>
        public static void CardHeader_C39(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter header_tmp = new StringWriter();

            header_tmp.WriteLine(strSeparator);
            header_tmp.WriteLine("C39 FIVE TITLE CARDS FOLLOW:");
            header_tmp.WriteLine("$$ C39 EAST SOUTH OPEN BOUNDARY $$");
            header_tmp.WriteLine("$$ CONSTANT BOTTOM CONCENTRATION BC'S");
            header_tmp.WriteLine("$  I     J     CHC     CHD     CHG     ROC     LOC     DOC");
            header_tmp.WriteLine("$              ROP     LOP     DOP     P4D    RON     LON     DON");
            header_tmp.WriteLine("$              NHX     NOX     SUU     SAA     COD     DOX     TAM     FCB");
            
            header = header_tmp.ToString();
        }

        /// <summary>
        /// Same layout as C34 with the card number C40.
        /// </summary>
        public static void CardHeader_C40(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter header_tmp = new StringWriter();

            header_tmp.WriteLine(strSeparator);
            header_tmp.WriteLine("C40 FIVE TITLE CARDS FOLLOW:");
            header_tmp.WriteLine("$$ C40 EAST SOUTH OPEN BOUNDARY $$");
            header_tmp.WriteLine("$$ CONSTANT SURFACE CONCENTRATION BC'S");
            header_tmp.WriteLine("$  I     J     CHC     CHD     CHG     ROC     LOC     DOC");
            header_tmp.WriteLine("$              ROP     LOP     DOP     P4D    RON     LON     DON");
            header_tmp.WriteLine("$              NHX     NOX     SUU     SAA     COD     DOX     TAM     FCB");
            
            header = header_tmp.ToString();
        }

        /// <summary>
        /// Same six-line vertical ID layout as C35 with the card number C41.
        /// </summary>
        public static void CardHeader_C41(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter header_tmp = new StringWriter();

            header_tmp.WriteLine(strSeparator);
            header_tmp.WriteLine("C41 SIX TITLE CARDS FOLLOW:");
            header_tmp.WriteLine("$$ C41 NORTH OPEN BOUNDARY $$");
            header_tmp.WriteLine("$$ TIME SERIES ID'S FOR EACH STATE VARIABLE");
            header_tmp.WriteLine("$  I     J   C  C  C  R  L  D  R  L  D  P  R  L  D  N  N  S  S  C  D  T  F");
            header_tmp.WriteLine("$            H  H  H  O  O  O  O  O  O  4  O  O  O  H  O  U  A  O  O  A  C");
            header_tmp.WriteLine("$            C  G  D  C  C  C  P  P  P  D  N  N  N  X  X  U  A  D  X  M  B");
            header_tmp.WriteLine("$");
            
            header = header_tmp.ToString();
        }

        /// <summary>
        /// Same layout as C33 with the card number C42.
        /// </summary>
        public static void CardHeader_C42(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter header_tmp = new StringWriter();

            header_tmp.WriteLine(strSeparator);
            header_tmp.WriteLine("C42 FIVE TITLE CARDS FOLLOW:");
            header_tmp.WriteLine("$$ C42 NORTH SOUTH OPEN BOUNDARY $$");
            header_tmp.WriteLine("$$ CONSTANT BOTTOM CONCENTRATION BC'S");
            header_tmp.WriteLine("$  I     J     CHC     CHD     CHG     ROC     LOC     DOC");
            header_tmp.WriteLine("$              ROP     LOP     DOP     P4D    RON     LON     DON");
            header_tmp.WriteLine("$              NHX     NOX     SUU     SAA     COD     DOX     TAM     FCB");
            
            header = header_tmp.ToString();
        }

        /// <summary>
        /// Same layout as C34 with the card number C43.
        /// </summary>
        public static void CardHeader_C43(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter header_tmp = new StringWriter();

            header_tmp.WriteLine(strSeparator);
            header_tmp.WriteLine("C43 FIVE TITLE CARDS FOLLOW:");
            header_tmp.WriteLine("$$ C43 NORTH SOUTH OPEN BOUNDARY $$");
            header_tmp.WriteLine("$$ CONSTANT SURFACE CONCENTRATION BC'S");
            header_tmp.WriteLine("$  I     J     CHC     CHD     CHG     ROC     LOC     DOC");
            header_tmp.WriteLine("$              ROP     LOP     DOP     P4D    RON     LON     DON");
            header_tmp.WriteLine("$              NHX     NOX     SUU     SAA     COD     DOX     TAM     FCB");
            
            header = header_tmp.ToString();
        }

        /// <summary>
        /// Builds the initial-condition header. It gives a numbered glossary of 22 state variables
        /// (21 plus MAC), then a column line that adds MAC and BMin after FCB, so the last data
        /// line has ten names instead of eight.
        /// </summary>
        public static void CardHeader_C44(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter header_tmp = new StringWriter();

            header_tmp.WriteLine(strSeparator);
            header_tmp.WriteLine("C44 ONE TITLE CARD FOLLOWS:");
            header_tmp.WriteLine("$$ C44 constant ICs(g/m^3): TAM(mol/m^3), FCB(MPN/100mL) $$");
            // Lines starting with "C" are written as comment text inside the card, between the
            // title and the column names.
            header_tmp.WriteLine("C");
            header_tmp.WriteLine("C Definitions:");
            header_tmp.WriteLine("C        !1) CHC - cyanobacteria");
            header_tmp.WriteLine("C        !2) CHD - diatom algae");
            header_tmp.WriteLine("C        !3) CHG - green algae");
            header_tmp.WriteLine("C        !4) ROC - refractory particulate organic carbon");
            header_tmp.WriteLine("C        !5) LOC - labile particulate organic carbon");
            header_tmp.WriteLine("C        !6) DOC - dissolved organic carbon");
            header_tmp.WriteLine("C        !7) ROP - refractory particulate organic phosphorus");
            header_tmp.WriteLine("C        !8) LOP - labile particulate organic phosphorus");
            header_tmp.WriteLine("C        !9) DOP - dissolved organic phosphorus");
            header_tmp.WriteLine("C        !10) P4D - total phosphate");
            header_tmp.WriteLine("C        !11) RON - refractory particulate organic nitrogen");
            header_tmp.WriteLine("C        !12) LON - labile particulate organic nitrogen");
            header_tmp.WriteLine("C        !13) DON - dissolved organic nitrogen");
            header_tmp.WriteLine("C        !14) NHX - ammonia nitrogen");
            header_tmp.WriteLine("C        !15) NOX - nitrate nitrogen");
            header_tmp.WriteLine("C        !16) SUU - particulate biogenic silica");
            header_tmp.WriteLine("C        !17) SAA - dissolved available silica");
            header_tmp.WriteLine("C        !18) COD - chemical oxygen demand");
            header_tmp.WriteLine("C        !19) DOX - dissolved oxygen");
            header_tmp.WriteLine("C        !20) TAM - total active metal");
            header_tmp.WriteLine("C        !21) FCB - fecal coliform bacteria");
            header_tmp.WriteLine("C        !22) MAC - macroalgae/periphyton");
            header_tmp.WriteLine("C Bmin -minimum macroalgae/periphyton biomass");
            header_tmp.WriteLine("C");
            // The column layout is 6, 7 and 10 names, unlike the boundary cards, which end at FCB.
            header_tmp.WriteLine("C    CHC     CHD     CHG     ROC     LOC     DOC");
            header_tmp.WriteLine("C    ROP     LOP     DOP     P4D    RON     LON     DON");
            header_tmp.WriteLine("C    NHX     NOX     SUU     SAA     COD     DOX     TAM     FCB    MAC    BMin");
            
            header = header_tmp.ToString();
        }

        /// <summary>
        /// Builds the header for the algal kinetic constants. It defines the twelve rates (growth,
        /// basal metabolism and predation for each of four algae kinds) and the background
        /// extinction Keb, then prints them as one column line of 13 names.
        /// </summary>
        public static void CardHeader_C45(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter header_tmp = new StringWriter();

            header_tmp.WriteLine(strSeparator);
            header_tmp.WriteLine("C45 ONE TITLE CARD FOLLOWS:");
            header_tmp.WriteLine("$$ C45 spatially/temporally constant ALGAL PARAMETERS (1/d except Keb in 1/m) $$");
            header_tmp.WriteLine("C");
            header_tmp.WriteLine("C    PMc = max.growth rate for cyanobacteria (1/day)");
            header_tmp.WriteLine("C    PMd = max.growth rate for algae diatoms  (1/day)");
            header_tmp.WriteLine("C    PMg = max.growth rate for algae greens   (1/day)");
            header_tmp.WriteLine("C    PMm = max.growth rate for macroalgae (1/day)");
            header_tmp.WriteLine("C   BMRc = basal metabolism rate for cyanobacteria (1/day)");
            header_tmp.WriteLine("C   BMRd = basal metabolism rate for algae diatoms  (1/day)");
            header_tmp.WriteLine("C   BMRg = basal metabolism rate for algae greens   (1/day)");
            header_tmp.WriteLine("C   BMRm = basal metabolism rate for macroalgae (1/day)");
            header_tmp.WriteLine("C   PRRc = predation rate on cyanobacteria (1/day)");
            header_tmp.WriteLine("C   PRRd = predation rate on algae diatoms (1/day)");
            header_tmp.WriteLine("C   PRRg = predation rate on algae greens (1/day)");
            header_tmp.WriteLine("C   PRRm = predation rate on macroalgae (1/day)");
            header_tmp.WriteLine("C    Keb = background light extinction coefficient(1 / m)");
            header_tmp.WriteLine("C");
            // Unlike the earlier cards, this column line starts with the card label "C45" instead
            // of "$".
            header_tmp.WriteLine("C45  PMc     PMd     PMg     PMm    BMRc    BMRd    BMRg    BMRm    PRRc    PRRd    PRRg    PRRm     Keb");
            
            header = header_tmp.ToString();
        }

        /// <summary>
        /// Builds the settling-velocity header. It defines seven velocities and the reaeration
        /// factor REAC, then prints one column line of eight names.
        /// </summary>
        public static void CardHeader_C46(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter header_tmp = new StringWriter();

            header_tmp.WriteLine(strSeparator);
            header_tmp.WriteLine("C46 ONE TITLE CARD FOLLOWS:");
            header_tmp.WriteLine("$$ C46 spatially/ temporally constant SETTLING VELOCITIES(m / d) $$");
            // The spacer line here is "C46" rather than the plain "C" the other cards use; it is
            // written exactly as given.
            header_tmp.WriteLine("C46");
            header_tmp.WriteLine("C    WSc = settling velocity for cyanobacteria(m / day)");
            header_tmp.WriteLine("C    WSd = settling velocity for algae diatoms (m / day)");
            header_tmp.WriteLine("C    WSg = settling velocity for algae greens  (m / day)");
            header_tmp.WriteLine("C   WSrp = settling velocity for refractory POM (m / day)");
            header_tmp.WriteLine("C   WSlp = settling velocity for labile POM (m / day)");
            header_tmp.WriteLine("C    WSs = settling velocity for particles sorbed to TAM(m / day)");
            header_tmp.WriteLine("C    WSM = settling velocity for macroalgae(m / day = 0.0)");
            header_tmp.WriteLine("C   REAC = reaeration adjustment factor");
            header_tmp.WriteLine("C");
            header_tmp.WriteLine("C46  WSc      WSd      WSg      WSrp      WSlp      WSs      WSM      REAC");
            
            header = header_tmp.ToString();
        }

        /// <summary>
        /// Builds the benthic-flux header. It defines six flux and oxygen-demand rates plus the
        /// temperature factor STEMFAC, then prints them as one column line of seven names.
        /// </summary>
        public static void CardHeader_C47(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter header_tmp = new StringWriter();

            header_tmp.WriteLine(strSeparator);
            header_tmp.WriteLine("C47 ONE TITLE CARD FOLLOWS:");
            header_tmp.WriteLine("$$ C47 constant benthic flux rates(g / m ^ 2 / d) $$");
            header_tmp.WriteLine("C");
            header_tmp.WriteLine("C    FPO4 = benthic flux rate of phosphate");
            header_tmp.WriteLine("C FNH4 = benthic flux rate of ammonia nitrogen");
            header_tmp.WriteLine("C    FNO3 = benthic flux rate of nitrite+nitrite nitrogen");
            header_tmp.WriteLine("C    FSAD = benthic flux rate of silica");
            header_tmp.WriteLine("C FCOD = benthic flux rate of chemical oxygen demand");
            header_tmp.WriteLine("C SOD = sediment oxygen demand rate");
            // A STEMFAC of 1.0 is described as turning the temperature effect off, so it is the
            // neutral value to use when no adjustment is wanted.
            header_tmp.WriteLine("C STEMFAC = SOD temperature factor, use 1.0 to ignore temperature effects");
            header_tmp.WriteLine("C");
            header_tmp.WriteLine("C47  FPO4     FNH4     FNO3     FSAD     FCOD     SOD     STEMFAC");
            
            header = header_tmp.ToString();
        }

        /// <summary>
        /// Builds the point-source loading header. The column line names only the two counts, NWQPS
        /// and NPSTMSR; the per-source lines are described in the comment text above it.
        /// </summary>
        public static void CardHeader_C48(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter header_tmp = new StringWriter();

            header_tmp.WriteLine(strSeparator);
            header_tmp.WriteLine("C48 ONE TITLE CARD FOLLOWS:");
            header_tmp.WriteLine("$$ C48 Constant WQ LoadingsC");
            header_tmp.WriteLine("C NWQPS = number of point sources");
            header_tmp.WriteLine("C NPSTMSR = number of point source mass loading time series");
            header_tmp.WriteLine("C");
            header_tmp.WriteLine("C Following the this line and the header enter the I J and NSR (series ID).");
            header_tmp.WriteLine("C You must also enter then enter a mass flow rate(PSQ, m ^ 3 / s) followed by.");
            header_tmp.WriteLine("C Constant loadings(Conc, mg / l) for each consituents 1 - 19.TAM(kmol / d), FCB(MPN / 100ml)");
            // According to the text written here, an entry of 0.0 skips the constant loadings.
            header_tmp.WriteLine("C     Enter a 0.0 to skip constant loadings.");
            header_tmp.WriteLine("C");
            header_tmp.WriteLine("C48   NWQPS NPSTMSR");
            
            header = header_tmp.ToString();
        }

        /// <summary>
        /// Builds the dry-deposition header. Its first data column is DSQ, followed by the same 21
        /// state variables split 6, 7 and 8 per line.
        /// </summary>
        public static void CardHeader_C49(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter header_tmp = new StringWriter();

            header_tmp.WriteLine(strSeparator);
            header_tmp.WriteLine("C49 FOUR TITLE CARDS FOLLOW:");
            header_tmp.WriteLine("$$ C49 Constant Dry Atmospheric Deposition(g / m2 / day; MPN / m2 / day)");
            header_tmp.WriteLine("$    DSQ     CHC     CHD     CHG     ROC     LOC     DOC");
            header_tmp.WriteLine("$    ROP     LOP     DOP     P4D    RON     LON     DON");
            header_tmp.WriteLine("$    NHX     NOX     SUU     SAA     COD     DOX     TAM     FCB");
            
            header = header_tmp.ToString();
        }

        /// <summary>
        /// Builds the wet-deposition header. It is the same as C49 without the DSQ column, so its
        /// first line has six names.
        /// </summary>
        public static void CardHeader_C50(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            StringWriter header_tmp = new StringWriter();

            header_tmp.WriteLine(strSeparator);
            header_tmp.WriteLine("C50 FOUR TITLE CARDS FOLLOW:");
            header_tmp.WriteLine("$$ C50 Wet Atmospheric Deposition concentrations(mg / L, TAM - mol / m^3, FCB - MPN / 100ml)");
            header_tmp.WriteLine("$    CHC     CHD     CHG     ROC     LOC     DOC");
            header_tmp.WriteLine("$    ROP     LOP     DOP     P4D    RON     LON     DON");
            header_tmp.WriteLine("$    NHX     NOX     SUU     SAA     COD     DOX     TAM     FCB");
            
            header = header_tmp.ToString();
        }

        /// <summary>
        /// Prints file names
        /// </summary>
        public static void CardHeader_C51(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            // Here the header's content comes from the model: WQC51 holds nine file-name slots,
            // and this method both normalises and prints them.
            WaterQualityModule wqModel = model.WQModule;

            // "NONE" marks a slot whose input or output file is switched off.
            const string kempty = "NONE";
            // THE ORDER OF EXCEPTIONS AND FIXED NAMES MATTERS HERE!
            if (wqModel.IWQRST != 1) { wqModel.WQC51[0] = kempty; }
            else if ((string.IsNullOrEmpty(wqModel.WQC51[0])) || (wqModel.WQC51[0] == kempty)) { wqModel.WQC51[0] = "WQWCRST.OUT"; }

            // The initial-condition file is kept for either of the two IWQICI values 1 and 2. Any
            // other value clears it.
            if (wqModel.IWQICI != 1 && wqModel.IWQICI != 2) { wqModel.WQC51[1] = kempty; }
            else if (string.IsNullOrEmpty(wqModel.WQC51[1]) || (wqModel.WQC51[1] == kempty)) { wqModel.WQC51[1] = "wq_wcrst.inp"; }

            // The algal-parameter slot is active only when IWQAGR is 1, and then defaults to
            // wqalgg.inp.
            if (wqModel.IWQAGR != 1) { wqModel.WQC51[2] = kempty; }
            else if (string.IsNullOrEmpty(wqModel.WQC51[2]) || (wqModel.WQC51[2] == kempty)) { wqModel.WQC51[2] = "wqalgg.inp"; }

            // The settling slot is active only when IWQSTL is 1, and then defaults to wqsetl.inp.
            if (wqModel.IWQSTL != 1) { wqModel.WQC51[3] = kempty; }
            else if (string.IsNullOrEmpty(wqModel.WQC51[3]) || (wqModel.WQC51[3] == kempty)) { wqModel.WQC51[3] = "wqsetl.inp"; }


            // Slot 4 is cleared when IWQSUN is not 1, but it is never given a default, so an
            // enabled flag keeps whatever name, or null, was already there.
            if (wqModel.IWQSUN != 1)
            {
                wqModel.WQC51[4] = kempty;
            }

            // Benthic fluxes use the value 2, not 1, to enable this slot.
            if (wqModel.IWQBEN != 2)
            {
                wqModel.WQC51[5] = kempty;
            }
            else if (string.IsNullOrEmpty(wqModel.WQC51[5]) || (wqModel.WQC51[5].ToUpper() == kempty))
            {
                wqModel.WQC51[5] = "wqbenflx.inp";
            }

            if (wqModel.IWQPSL == 1)
            {
                // With IWQPSL 1, null, empty, NONE in any case, and either XX template name (any
                // case) are all replaced by wqpsl.inp. A custom name is kept.
                if (wqModel.WQC51[6] == null) { wqModel.WQC51[6] = "wqpsl.inp"; }
                else if ((string.IsNullOrEmpty(wqModel.WQC51[6])) || (wqModel.WQC51[6].ToUpper() == kempty)
                    || wqModel.WQC51[6].ToLower() == "cwqsrxx.inp" || wqModel.WQC51[6].ToLower() == "wqcsrxx.inp")
                {
                    wqModel.WQC51[6] = "wqpsl.inp";
                }
            }
            else if (wqModel.IWQPSL == 2)
            {
                // Mode 2 always forces the XX template name, whatever was stored. Mode 1 turns
                // this same name back into wqpsl.inp.
                wqModel.WQC51[6] = "WQCSRXX.INP";
            }
            else if (wqModel.IWQPSL == 0)
            {
                // Only the values 0, 1 and 2 are handled; any other IWQPSL leaves slot 6
                // unchanged.
                wqModel.WQC51[6] = kempty;
            }

            // Slot 7 is always set to NONE, whatever it held, which matches the NOT USED label
            // printed for it below.
            wqModel.WQC51[7] = kempty;

            // The diagnostic log is active only when IWQNC is 1. In that case null, empty, or NONE
            // in any case becomes WQ3DNC.LOG.
            if (wqModel.IWQNC != 1)
            {
                wqModel.WQC51[8] = kempty;
            }
            else if (wqModel.WQC51[8] == null)
            {
                wqModel.WQC51[8] = "WQ3DNC.LOG";
            }
            else if ((string.IsNullOrEmpty(wqModel.WQC51[8])) || (wqModel.WQC51[8].ToUpper() == kempty))
            {
                wqModel.WQC51[8] = "WQ3DNC.LOG";
            }

            // Printing happens only after all nine slots are settled, so the written names reflect
            // the flags. WQC51 must already exist with at least nine entries, because this method
            // writes indices 0 to 8 and never allocates the array.
            StringWriter header_tmp = new StringWriter();

            header_tmp.WriteLine(strSeparator);
            header_tmp.WriteLine("C51 ONE TITLE CARD FOLLOWS:");
            header_tmp.WriteLine("$$ C51 File names for spatially / temporally varying parameters:$$");
            // The nine labelled lines print slots 0 to 8 in index order. A slot left as null
            // prints as an empty value after the "=".
            header_tmp.WriteLine("Restart file for end spatial distribution = " + wqModel.WQC51[0]);
            header_tmp.WriteLine("File for initial conditions (ICIFN)       = " + wqModel.WQC51[1]);
            header_tmp.WriteLine("File for algal growth, resp, pred (AGRFN) = " + wqModel.WQC51[2]);
            header_tmp.WriteLine("File for settling of algae, POM (STLFN)   = " + wqModel.WQC51[3]);
            header_tmp.WriteLine("Input file for SUNDAY.INP (HARDWIRED)     = " + wqModel.WQC51[4]);
            header_tmp.WriteLine("Input file for benthic fluxes (BENFN)     = " + wqModel.WQC51[5]);
            header_tmp.WriteLine("Input file for point source input (PSLFN) = " + wqModel.WQC51[6]);
            header_tmp.WriteLine("Orig for NPS/atm input (NPLFN)**NOT USED  = " + wqModel.WQC51[7]);
            header_tmp.WriteLine("Diagnostic file-negative conc. (NCOFN)    = " + wqModel.WQC51[8]);
            header = header_tmp.ToString();
        }

        #endregion

        #region Writing Boundaries Methods (WriteOpenBoundary/WriteConstantBoundary)

        public static void WriteOpenBoundary(Model model, StreamWriter fo, string cardNo, FaceType face)
        {
            WaterQualityModule wqModel = model.WQModule;
            PhytoplanktonModule phytoModel = model.WQModule.SubModules.Phyto;

            // Cells keep the order of bcCells, so the rows in the file follow the list order.
            for (int i = 0; i < wqModel.bcCells.Count; i++)
            {
                // Cells with a null IWQOB are skipped entirely. This also protects the Length
                // access in the second loop below.
                if (wqModel.bcCells[i].Face == face && wqModel.bcCells[i].IWQOB != null)
                {
                    fo.Write("{0,4:D} {1,5:D} ", wqModel.bcCells[i].IWQCB, wqModel.bcCells[i].JWQCB);

                    //the last 3 data are the algae class. we need to check the algae group code:
                    if (model.WQModule.SubModules.Phyto != null && model.WQModule.SubModules.Phyto.Classes != null)
                    {
                        // Algae IDs always come from the fixed positions 19 to 21. The Classes
                        // count only decides how many of them are printed; the remaining columns
                        // get 0. With two classes, IWQOB[19] and IWQOB[20] are printed and the
                        // third column is 0. When Phyto or its Classes is null, all three algae
                        // columns are written as 0.
                        for (int j = 19; j < 22; j++)
                        {
                            if (j - 19 < model.WQModule.SubModules.Phyto.Classes.Count)
                            {
                                // If the ID array is too short for index j, a 0 is written
                                // instead. For example, a 20-element array with three classes
                                // prints IWQOB[19], then 0, then 0.
                                fo.Write("{0,3:G}", wqModel.bcCells[i].IWQOB == null || j >= wqModel.bcCells[i].IWQOB.Length ? 0 : wqModel.bcCells[i].IWQOB[j]);
                            }
                            else
                            {
                                fo.Write("{0,3:G}", 0);
                            }
                        }
                    }
                    else
                    {
                        // Three zero columns keep the row's column count the same when no
                        // phytoplankton classes are available.
                        fo.Write("{0,3:G}{1,3:G}{2,3:G}", 0, 0, 0);
                    }

                    //then write the other parameters
                    for (int j = 0; j < 18; j++)
                    {
                        if (j < wqModel.bcCells[i].IWQOB.Length)
                        {
                            fo.Write("{0,3:G}", wqModel.bcCells[i].IWQOB[j]);
                        }
                    }
                    // Ends the cell's row, so each cell takes exactly one line.
                    fo.WriteLine();
                }
            }
        }

        /// <summary>
        /// Writes the constant-concentration rows for every cell on the given face, without the
        /// IWQOB filter of WriteOpenBoundary. idx selects which row of each cell's WQOBC table is
        /// printed.
        /// </summary>
        public static void WriteConstantBoundary(Model model, StreamWriter fo, string cardNo, int idx, FaceType face)
        {
            WaterQualityModule wqModel = model.WQModule;
            PhytoplanktonModule phytoModel = model.WQModule.SubModules.Phyto;

            foreach (var WQboundary in wqModel.bcCells)
            {
                if (WQboundary.Face == face)
                {
                    // No space is written after J here; instead each value below is written with a
                    // leading space.
                    fo.Write("{0,4:D} {1,5:D}", WQboundary.IWQCB, WQboundary.JWQCB);

                    //start with the constant iword
                    int iword = 19;

                    //the last 3 data are the algae class. we need to check the algae group code:
                    float[] c_algae = new float[3];
                    int k = 0;
                    // For each group index 1 to 3, the classes are scanned in list order. k counts
                    // every class, including inactive ones, so the value taken is WQOBC[idx][19 +
                    // position of the first active class in that group]. Example: classes [A group
                    // 2 active, B group 1 active] give c_algae[0] = [20], c_algae[1] = [19] and
                    // c_algae[2] = 0.
                    if (phytoModel != null && phytoModel.Classes != null)
                    {
                        for (int i = 1; i < 4; i++)
                        {
                            // k restarts for each group because it is the class's position in the
                            // list, not a running count.
                            k = 0;
                            foreach (PhytoplanktonClass kvp in phytoModel.Classes)
                            {
                                // When 19 + k is past the end of the row, the test fails and the
                                // scan moves on. All later positions fail too, so the group keeps
                                // its 0.
                                if (kvp.IsActive && kvp.group_index == i && (k + iword) < WQboundary.WQOBC[idx].Length)
                                {
                                    c_algae[i - 1] = WQboundary.WQOBC[idx][k + iword];
                                    break;
                                }
                                k++;
                            }
                        }
                    }
                    // The three algae values start the first line, each in a field seven wide
                    // after a space.
                    for (k = 0; k < 3; k++)
                    {
                        fo.Write(" {0,7:G}", c_algae[k]);
                    }

                    //then write the other parameters
                    for (k = 0; k < 18 && k < WQboundary.WQOBC[idx].Length; k++)
                    {
                        if (k == 3 || k == 10) { fo.Write("          "); }
                        fo.Write(" {0,7:G}", WQboundary.WQOBC[idx][k]);
                        // The break is written after the value at k 2 or 9, so the indent on the
                        // next iteration begins a fresh line.
                        if (k == 2 || k == 9) { fo.WriteLine(); }
                    }
                    // Ends the cell's last line. If the row has fewer than 18 values, the output
                    // simply stops at the last one before this newline.
                    fo.WriteLine();
                }
            }
        }

        #endregion

		#endregion
	}
}
