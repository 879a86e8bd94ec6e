/*
 * Builds the fixed block of legend and label text that goes before each water quality card from
 * C10 through C32, with one static method per card. Every method takes the same path. It creates a
 * StringWriter, writes the class's shared separator line strSeparator, writes the card's
 * explanatory lines and then a line that starts with the card tag and lists the column labels. It
 * then returns the text through the out parameter header. No method here changes shared state, so
 * the methods can be called in any order and any number of times. The caller decides where each
 * header goes relative to the card's data.
 */
using System;
using System.IO;
using Constants = EVRALIX.EFDC.Constants;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Defines helper functions for writing water quality card headers
    /// </summary>
    public partial class InputWQ3DWC : IDisposable
    {
        #region Card Headers
        /// <summary>
        /// Creates the InputWQ3DWC text for Card: C10 file type
        /// </summary>
        /// <param name="model"></param>
        /// <param name="header"></param>
        /// <param name="fileFormat">Defines whether the card is in an EE or EEMS format</param>
        public static void CardHeader_C10(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            // A new StringWriter is created on every call, so one header never picks up text from
            // another. WriteLine appends the writer's NewLine, which defaults to
            // Environment.NewLine. Every line, including the last label row, therefore ends with a
            // line break, and whatever the caller writes next starts on its own line.
            StringWriter sw = new StringWriter();

            // The separator always comes first, so each card block is set apart from the one
            // before it. Every header in this class starts with the same strSeparator field, so
            // changing that field changes all of them together.
            sw.WriteLine(InputWQ3DWC.strSeparator);
            // The first line names the card and its parameter group. Each following line that
            // starts with "C" gives one legend entry, and a bare "C" line leaves a gap before the
            // label row.
            sw.WriteLine("C10 constant parameters for ALGAE (see Table 3-1)");
            sw.WriteLine("C      I0 = initial solar radiation (Langley/day) at water surface");
            sw.WriteLine("C   IsMIN = minimum optimum solar radiation (Langley/day)");
            sw.WriteLine("C      FD = fraction of day that is daylight");
            sw.WriteLine("C     CIa = weighting factor for solar radiation at current day");
            sw.WriteLine("C     CIb = weighting factor for solar radiation at (-1) days");
            sw.WriteLine("C     CIc = weighting factor for solar radiation at (-2) days");
            sw.WriteLine("C     CIm = not used");
            sw.WriteLine("C  ReaAdj = global reaeration adjustment factor");
            sw.WriteLine("C  PARadj = solar radiation multiplied by this factor to get the");
            sw.WriteLine("C           photoactive available radiation (PAR) for algae growth");
            sw.WriteLine("C SIceAdj = fraction of solar radiation transmitted through the ice (NOT USED)");
            sw.WriteLine("C");
            // The label row starts with the card tag and holds ten labels, one for each of the ten
            // legend entries above, in the same order from I0 through SIceAdj.
            sw.WriteLine("C10      I0   IsMIN      FD     CIa     CIb     CIc     CIm  Rea  PARadj SIceAdj");
            // ToString returns everything written so far. header therefore receives the whole
            // block, from the separator to the label row, as one string that ends in a line break.
            header = sw.ToString();
        }


        /// <summary>
        /// Creates the InputWQ3DWC text for Card: C11 file type
        /// </summary>
        /// <param name="model"></param>
        /// <param name="header"></param>
        /// <param name="fileFormat">Defines whether the card is in an EE or EEMS format</param>
        public static void CardHeader_C11(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            sw.WriteLine(InputWQ3DWC.strSeparator);
            // The legend gives a lower and an upper optimal temperature for each of five groups:
            // cyanobacteria, diatoms, greens, macroalgae and diatom predation. That makes ten
            // entries.
            sw.WriteLine("C11 constant parameters for ALGAE (see Table 3-1)");
            sw.WriteLine("C    TMc1 = lower optimal temperature for cyanobacteria growth (degC)");
            sw.WriteLine("C    TMc2 = upper optimal temperature for cyanobacteria growth (degC)");
            sw.WriteLine("C    TMd1 = lower optimal temperature for algae diatoms growth (degC)");
            sw.WriteLine("C    TMd2 = upper optimal temperature for algae diatoms growth (degC)");
            sw.WriteLine("C    TMg1 = lower optimal temperature for algae greens growth (degC)");
            sw.WriteLine("C    TMg2 = upper optimal temperature for algae greens growth (degC)");
            sw.WriteLine("C    TMm1 = lower optimal temperature for macroalgae growth (degC)");
            sw.WriteLine("C    TMm2 = upper optimal temperature for macroalgae growth (degC)");            
            sw.WriteLine("C    TMp1 = lower optimal temperature for diatom predation (degC)");
            sw.WriteLine("C    TMp2 = upper optimal temperature for diatom predation (degC)");            
            sw.WriteLine("C");
            // Labels follow the legend in pairs, TMc1/TMc2 through TMp1/TMp2. Each one is
            // right-aligned in an eight-character field after the three-character tag, for example
            // four spaces plus "TMc1".
            sw.WriteLine("C11    TMc1    TMc2    TMd1    TMd2    TMg1    TMg2    TMm1    TMm2    TMp1    TMp2");
            // As in every method here, header is assigned only after all lines are written, so it
            // always holds the complete block.
            header = sw.ToString();
        }


        /// <summary>
        /// Creates the InputWQ3DWC text for Card: C12 file type
        /// </summary>
        /// <param name="model"></param>
        /// <param name="header"></param>
        /// <param name="fileFormat">Defines whether the card is in an EE or EEMS format</param>
        public static void CardHeader_C12(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            sw.WriteLine(InputWQ3DWC.strSeparator);
            // This card has the same shape as C11, but it holds temperature effect coefficients
            // instead of optimal temperatures.
            sw.WriteLine("C12 constant parameters for ALGAE (see Table 3-1)");
            sw.WriteLine("C   KTG1c = suboptimal   temperature effect coef. for cyanobacteria growth");
            sw.WriteLine("C   KTG2c = superoptimal temperature effect coef. for cyanobacteria growth");
            sw.WriteLine("C   KTG1d = suboptimal   temperature effect coef. for algae diatoms growth");
            sw.WriteLine("C   KTG2d = superoptimal temperature effect coef. for algae diatoms growth");
            sw.WriteLine("C   KTG1g = suboptimal   temperature effect coef. for algae greens growth");
            sw.WriteLine("C   KTG2g = superoptimal temperature effect coef. for algae greens growth");
            sw.WriteLine("C   KTG1m = suboptimal   temperature effect coef. for macroalgae growth");
            sw.WriteLine("C   KTG2m = superoptimal temperature effect coef. for macroalgae growth");
            sw.WriteLine("C   KTG1p = suboptimal   temperature effect coef. for diatom predation growth");
            sw.WriteLine("C   KTG2p = superoptimal temperature effect coef. for diatom predation growth");
            sw.WriteLine("C");
            // There are ten labels, giving the suboptimal and then the superoptimal coefficient
            // for each group in the c, d, g, m, p order used by C11. Column n of C12 therefore
            // belongs to the same group as column n of C11.
            sw.WriteLine("C12   KTG1c   KTG2c   KTG1d   KTG2d   KTG1g   KTG2g   KTG1m   KTG2m   KTG1p   KTG2p");
            header = sw.ToString();
        }


        /// <summary>
        /// Creates the InputWQ3DWC text for Card: C13 file type
        /// </summary>
        /// <param name="model"></param>
        /// <param name="header"></param>
        /// <param name="fileFormat">Defines whether the card is in an EE or EEMS format</param>
        public static void CardHeader_C13(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            sw.WriteLine(InputWQ3DWC.strSeparator);
            // Only four groups appear here (c, d, g, m), because the predation group of C11 and
            // C12 has no metabolism terms on this card.
            sw.WriteLine("C13 constant parameters for ALGAE (see Table 3-1)");
            sw.WriteLine("C     TRc = reference temperature for cyanobacteria metabolism (degC)");
            sw.WriteLine("C     TRd = reference temperature for algae diatoms metabolism (degC)");
            sw.WriteLine("C     TRg = reference temperature for algae greens metabolism (degC)");
            sw.WriteLine("C     TRm = reference temperature for macroalgae metabolism (degC)");            
            sw.WriteLine("C    KTBc = temperature effect coef. for cyanobacteria metabolism");
            sw.WriteLine("C    KTBd = temperature effect coef. for algae diatoms metabolism");
            sw.WriteLine("C    KTBg = temperature effect coef. for algae greens metabolism");
            sw.WriteLine("C    KTBm = temperature effect coef. for macroalgae metabolism");
            sw.WriteLine("C");
            // The eight labels split into four reference temperatures, TRc through TRm, followed
            // by four temperature effect coefficients, KTBc through KTBm, each in c, d, g, m
            // order.
            sw.WriteLine("C13     TRc     TRd     TRg     TRm    KTBc    KTBd    KTBg    KTBm");
            header = sw.ToString();
        }


        /// <summary>
        /// Creates the InputWQ3DWC text for Card: C14 file type
        /// </summary>
        /// <param name="model"></param>
        /// <param name="header"></param>
        /// <param name="fileFormat">Defines whether the card is in an EE or EEMS format</param>
        public static void CardHeader_C14(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            sw.WriteLine(InputWQ3DWC.strSeparator);
            // This is the first card in this region that announces a title card. The "$$" line
            // right after it is that title, and the "C" legend lines come after the title.
            sw.WriteLine("C14 ONE TITLE CARD FOLLOWS:");
            sw.WriteLine("$$ C14 constant parameters for CARBON (see Table 3-2) $$");
            sw.WriteLine("C");            
            sw.WriteLine("C    FCRP = carbon distribution coef. for algae predation: refractory POC");
            sw.WriteLine("C    FCLP = carbon distribution coef. for algae predation: labile POC");
            sw.WriteLine("C    FCDP = carbon distribution coef. for algae predation: DOC");
            sw.WriteLine("C    FCDc = carbon distribution coef. for cyanobacteria metabolism");
            sw.WriteLine("C    FCDd = carbon distribution coef. for algae diatoms metabolism");
            sw.WriteLine("C    FCDg = carbon distribution coef. for algae greens metabolism");            
            sw.WriteLine("C    KHRc = half-sat. constant (gO2/m^3) for cyanobacteria DOC excretion");
            sw.WriteLine("C    KHRd = half-sat. constant (gO2/m^3) for algae diatoms DOC excretion");
            sw.WriteLine("C    KHRg = half-sat. constant (gO2/m^3) for algae greens  DOC excretion");
            // The note links three of the columns: the three predation fractions must add to 1.0,
            // for example 0.25 + 0.5 + 0.25.
            sw.WriteLine("C Note:  FCRP + FCLP + FCDP = 1.0");
            sw.WriteLine("C");
            // The nine labels hold three predation fractions, then three metabolism coefficients
            // and three half-saturation constants, each set in c, d, g order.
            sw.WriteLine("C14    FCRP    FCLP    FCDP    FCDc    FCDd    FCDg    KHRc    KHRd    KHRg");
            header = sw.ToString();
        }


        /// <summary>
        /// Creates the InputWQ3DWC text for Card: C15 file type
        /// </summary>
        /// <param name="model"></param>
        /// <param name="header"></param>
        /// <param name="fileFormat">Defines whether the card is in an EE or EEMS format</param>
        public static void CardHeader_C15(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            sw.WriteLine(InputWQ3DWC.strSeparator);
            // This is the macroalgae counterpart of C14. It uses the same title-card layout: an
            // announcement line, a "$$" title and then the legend.
            sw.WriteLine("C15 ONE TITLE CARD FOLLOWS:");
            sw.WriteLine("$$ C15 constant parameters for CARBON (macroalgae)");
            sw.WriteLine("C");
            sw.WriteLine("C   FCRPm = carbon distribution coef. for macroalgae predation: refractory POC");
            sw.WriteLine("C   FCRPm = carbon distribution coef. for macroalgae predation: labile POC");
            sw.WriteLine("C   FCRPm = carbon distribution coef. for macroalgae predation: DOC");
            sw.WriteLine("C    FCDm = carbon distribution coef. for macroalgae metabolism");                       
            sw.WriteLine("C    KHRm = half-sat. constant (gO2/m^3) for macroalgae DOC excretion");
            // As on C14, the three predation fractions for macroalgae must add to 1.0.
            sw.WriteLine("C Note:  FCRPm + FCLPm + FCDPm = 1.0");
            sw.WriteLine("C");
            // The five labels are the predation fractions FCRPm, FCLPm and FCDPm, followed by FCDm
            // and KHRm.
            sw.WriteLine("C15   FCRPm   FCLPm   FCDPm    FCDm    KHRm");
            header = sw.ToString();
        }


        /// <summary>
        /// Creates the InputWQ3DWC text for Card: C16 file type
        /// </summary>
        /// <param name="model"></param>
        /// <param name="header"></param>
        /// <param name="fileFormat">Defines whether the card is in an EE or EEMS format</param>
        public static void CardHeader_C16(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            sw.WriteLine(InputWQ3DWC.strSeparator);
            // This card has no title card, so the legend follows the card-name line directly, as
            // on C10 to C13.
            sw.WriteLine("C16 constant parameters for CARBON (see Table 3-2)");
            sw.WriteLine("C     KRC = minimum hydrolysis rate (1/day) of refractory POC");
            sw.WriteLine("C     KLC = minimum hydrolysis rate (1/day) of labile POC");
            sw.WriteLine("C     KDC = minimum mineralization rate (1/day) of DOC");
            sw.WriteLine("C  KRCalg = constant relating minimum hydrolysis rate to refractory POC");
            sw.WriteLine("C  KLCalg = constant relating minimum hydrolysis rate to Labile POC");
            sw.WriteLine("C  KDCalg = constant relating minimum mineralization rate to DOC");
            sw.WriteLine("C KDCalgm = constant relating minimum mineralization rate to macroalgae");
            sw.WriteLine("C");
            // The seven labels are three minimum rates (refractory, labile, dissolved), then the
            // matching algae-relating constants in the same R, L, D order, and finally the
            // macroalgae constant KDCalgm.
            sw.WriteLine("C16     KRC     KLC     KDC  KRCalg  KLCalg  KDCalg KDCalgm");
            header = sw.ToString();
        }


        /// <summary>
        /// Creates the InputWQ3DWC text for Card: C17 file type
        /// </summary>
        /// <param name="model"></param>
        /// <param name="header"></param>
        /// <param name="fileFormat">Defines whether the card is in an EE or EEMS format</param>
        public static void CardHeader_C17(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            sw.WriteLine(InputWQ3DWC.strSeparator);
            // Temperature and half-saturation terms shared by hydrolysis, mineralization and
            // denitrification are grouped on this one card.
            sw.WriteLine("C17 constant parameters for CARBON (see Table 3-2)");
            sw.WriteLine("C   TRHDR = reference temperature for hydrolysis (degC)");
            sw.WriteLine("C   TRMNL = reference temperature for mineralization (degC)");
            sw.WriteLine("C   KTHDR = temperature effect constant for hydrolysis");
            sw.WriteLine("C   KTMNL = temperature effect constant for mineralization");
            sw.WriteLine("C  KHORDO = oxic respiration half-sat. constant for D.O. (gO2/m^3)");
            sw.WriteLine("C   KHDNN = half-sat. constant for denitrification (gN/m^3)");
            sw.WriteLine("C   AANOX = ratio of denitrification rate to oxic DOC respiration rate");
            sw.WriteLine("C");
            // The seven labels follow the legend order: two reference temperatures, two
            // temperature constants, the oxic respiration and denitrification half-saturation
            // constants, and then the ratio AANOX.
            sw.WriteLine("C17   TRHDR   TRMNL   KTHDR   KTMNL  KHORDO   KHDNN   AANOX");
            header = sw.ToString();
        }


        /// <summary>
        /// Creates the InputWQ3DWC text for Card: C18 file type
        /// </summary>
        /// <param name="model"></param>
        /// <param name="header"></param>
        /// <param name="fileFormat">Defines whether the card is in an EE or EEMS format</param>
        public static void CardHeader_C18(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            sw.WriteLine(InputWQ3DWC.strSeparator);
            // This uses the same title-card layout as C14, here for the phosphorus predation and
            // metabolism fractions.
            sw.WriteLine("C18 ONE TITLE CARD FOLLOWS:");
            sw.WriteLine("$$ C18 constant parameters for PHOSPHORUS (see Table 3-3) $$");
            sw.WriteLine("C");
            sw.WriteLine("C    FPRP = phos. distribution coef. for algae predation: refractory POP");
            sw.WriteLine("C    FPLP = phos. distribution coef. for algae predation: labile POP");
            sw.WriteLine("C    FPDP = phos. distribution coef. for algae predation: DOP");
            sw.WriteLine("C    FPIP = phos. distribution coef. for algae predation: Inorganic P");
            sw.WriteLine("C    FPRc = phos. distribution coef. of RPOP for cyanobacteria metabolism");
            sw.WriteLine("C    FPRd = phos. distribution coef. of RPOP for algae diatoms metabolism");
            sw.WriteLine("C    FPRg = phos. distribution coef. of RPOP for algae greens metabolism");
            sw.WriteLine("C    FPLc = phos. distribution coef. of LPOP for cyanobacteria metabolism");
            sw.WriteLine("C    FPLd = phos. distribution coef. of LPOP for algae diatoms metabolism");
            sw.WriteLine("C    FPLg = phos. distribution coef. of LPOP for algae greens metabolism");
            // Four sums must each equal 1.0. The first uses only this card's predation fractions.
            // The other three combine this card's FPR and FPL values with the FPD and FPI values
            // written on card C20, so a change to one card's fractions affects the sums checked
            // against the other card.
            sw.WriteLine("C Note, the following must sum to 1.0:");
            sw.WriteLine("C         FPRP + FPLP + FPDP + FPIP = 1.0");
            sw.WriteLine("C         FPRc + FPLc + FPDc + FPIc = 1.0");
            sw.WriteLine("C         FPRd + FPLd + FPDd + FPId = 1.0");
            sw.WriteLine("C         FPRg + FPLg + FPDg + FPIg = 1.0");
            sw.WriteLine("C");
            // The vertical bars split the ten labels into three groups: four predation fractions,
            // three RPOP fractions and three LPOP fractions. The last two groups are each in c, d,
            // g order.
            sw.WriteLine("C18    FPRP    FPLP    FPDP    FPIP  | FPRc    FPRd    FPRg  | FPLc    FPLd    FPLg");
            header = sw.ToString();
        }


        /// <summary>
        /// Creates the InputWQ3DWC text for Card: C19 file type
        /// </summary>
        /// <param name="model"></param>
        /// <param name="header"></param>
        /// <param name="fileFormat">Defines whether the card is in an EE or EEMS format</param>
        public static void CardHeader_C19(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            sw.WriteLine(InputWQ3DWC.strSeparator);
            sw.WriteLine("C19 ONE TITLE CARD FOLLOWS:");
            // This is the macroalgae counterpart of C18, with the same title-card layout.
            sw.WriteLine("$$ C19 constant parameters for PHOSPHORUS (macroalgae)");
            sw.WriteLine("C");
            sw.WriteLine("C   FPRPM = phos. distribution coef. for macroalgae predation: RPOP");
            sw.WriteLine("C   FPLPM = phos. distribution coef. for macroalgae predation: LPOP");
            sw.WriteLine("C   FPDPM = phos. distribution coef. for macroalgae predation: DOP");
            sw.WriteLine("C   FPIPM = phos. distribution coef. for macroalgae predation: Inorganic P");
            sw.WriteLine("C    FPRm = phos. distribution coef. of RPOP for macroalgae metabolism");
            sw.WriteLine("C    FPLm = phos. distribution coef. of LPOP for macroalgae metabolism");            
            sw.WriteLine("C    APCM = factor to modify APC for macroalgae");
            // Two sums must equal 1.0. The first is the four macroalgae predation fractions on
            // this card. The second is the metabolism set, where FPRm and FPLm are here and FPDm
            // and FPIm are on C20.
            sw.WriteLine("C Note, the following must sum to 1.0:");
            sw.WriteLine("C         FPRPM + FPLPM + FPDPM + FPIPM = 1.0");
            sw.WriteLine("C         FPRm + FPLm + FPDm + FPIm = 1.0");
            sw.WriteLine("C");
            // The seven labels are four predation fractions, the RPOP and LPOP metabolism
            // fractions, and then APCM.
            sw.WriteLine("C19   FPRPM   FPLPM   FPDPM   FPIPM    FPRm    FPLm    APCM");
            header = sw.ToString();
        }


        /// <summary>
        /// Creates the InputWQ3DWC text for Card: C20 file type
        /// </summary>
        /// <param name="model"></param>
        /// <param name="header"></param>
        /// <param name="fileFormat">Defines whether the card is in an EE or EEMS format</param>
        public static void CardHeader_C20(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            sw.WriteLine(InputWQ3DWC.strSeparator);
            // This card completes the algae phosphorus metabolism fractions begun on C18 and C19
            // by adding the DOP and P4T shares.
            sw.WriteLine("C20 constant parameters for PHOSPHORUS (see Table 3-3)");
            sw.WriteLine("C    FPDc = phosphorus distribution coef. of DOP for cyanobacteria metabolism");
            sw.WriteLine("C    FPDd = phosphorus distribution coef. of DOP for algae diatoms metabolism");
            sw.WriteLine("C    FPDg = phosphorus distribution coef. of DOP for algae greens metabolism");       
            sw.WriteLine("C    FPDm = phosphorus distribution coef. of DOP for macroalgae metabolism");
            sw.WriteLine("C    FPIc = phosphorus distribution coef. of P4T for cyanobacteria metabolism");
            sw.WriteLine("C    FPId = phosphorus distribution coef. of P4T for algae diatoms metabolism");
            sw.WriteLine("C    FPIg = phosphorus distribution coef. of P4T for algae greens metabolism");
            sw.WriteLine("C    FPIm = phosphorus distribution coef. of P4T for macroalgae metabolism");            
            sw.WriteLine("C   KPO4p = partition coefficient for sorbed/dissolved PO4");
            sw.WriteLine("C");
            // The note repeats three sums from C18 because this card's FPD and FPI values complete
            // them. For example, FPRc 0.1 + FPLc 0.2 + FPDc 0.5 + FPIc 0.2 = 1.0.
            sw.WriteLine("C Notes, the following must sum to 1.0:");
            sw.WriteLine("C         FPRc + FPLc + FPDc + FPIc = 1.0");
            sw.WriteLine("C         FPRd + FPLd + FPDd + FPId = 1.0");
            sw.WriteLine("C         FPRg + FPLg + FPDg + FPIg = 1.0");
            sw.WriteLine("C");
            // The bars split nine labels into four DOP fractions, four P4T fractions and the
            // partition coefficient KPO4p. Each fraction group runs c, d, g, m, with macroalgae
            // alongside the three algae groups.
            sw.WriteLine("C20     FPDc   FPDd    FPDg    FPDm |  FPIc    FPId    FPIg    FPIm | KPO4p");
            header = sw.ToString();
        }


        /// <summary>
        /// Creates the InputWQ3DWC text for Card: C21 file type
        /// </summary>
        /// <param name="model"></param>
        /// <param name="header"></param>
        /// <param name="fileFormat">Defines whether the card is in an EE or EEMS format</param>
        public static void CardHeader_C21(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            sw.WriteLine(InputWQ3DWC.strSeparator);
            // This card follows the layout of C16 but is for phosphorus, and it adds three ratio
            // constants.
            sw.WriteLine("C21 constant parameters for PHOSPHORUS (see Table 3-3)");
            sw.WriteLine("C     KRP = minimum hydrolysis rate (1/day) of RPOP");
            sw.WriteLine("C     KLP = minimum hydrolysis rate (1/day) of LPOP");
            sw.WriteLine("C     KDP = minimum mineralization rate (1/day) of DOP");
            sw.WriteLine("C  KRPalg = constant relating hydrolysis rate of RPOP to algae");
            sw.WriteLine("C  KLPalg = constant relating hydrolysis rate of LPOP to algae");
            sw.WriteLine("C  KDPalg = constant relating mineralization rate of DOP to algae");
            sw.WriteLine("C  CPprm1 = constant used in determining algae Phos-to-Carbon ratio");
            sw.WriteLine("C  CPprm2 = constant used in determining algae Phos-to-Carbon ratio");
            sw.WriteLine("C  CPprm3 = constant used in determining algae Phos-to-Carbon ratio");            
            sw.WriteLine("C");
            // The nine labels are three minimum rates for RPOP, LPOP and DOP, the three matching
            // algae-relating constants in that order, and then the three phosphorus-to-carbon
            // constants CPprm1 to CPprm3.
            sw.WriteLine("C21     KRP     KLP     KDP  KRPalg  KLPalg  KDPalg  CPprm1  CPprm2  CPprm3");
            header = sw.ToString();
        }


        /// <summary>
        /// Creates the InputWQ3DWC text for Card: C22 file type
        /// </summary>
        /// <param name="model"></param>
        /// <param name="header"></param>
        /// <param name="fileFormat">Defines whether the card is in an EE or EEMS format</param>
        public static void CardHeader_C22(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            sw.WriteLine(InputWQ3DWC.strSeparator);
            // This uses the same title-card layout as the carbon and phosphorus predation cards
            // C14 and C18.
            sw.WriteLine("C22 ONE TITLE CARD FOLLOWS:");
            sw.WriteLine("$$ C22 constant parameters for NITROGEN (see Table 3-4) $$");
            sw.WriteLine("C");
            sw.WriteLine("C    FNRP = nitrogen distribution coef. for algae predation: RPON");
            sw.WriteLine("C    FNLP = nitrogen distribution coef. for algae predation: LPON");
            sw.WriteLine("C    FNDP = nitrogen distribution coef. for algae predation: DON");
            sw.WriteLine("C    FNIP = nitrogen distribution coef. for algae predation: Inorganic N");
            sw.WriteLine("C    FNRc = nitrogen distribution coef. of RPON for cyanobacteria metabolism");
            sw.WriteLine("C    FNRd = nitrogen distribution coef. of RPON for algae diatoms metabolism");
            sw.WriteLine("C    FNRg = nitrogen distribution coef. of RPON for algae greens  metabolism");
            sw.WriteLine("C    FNLc = nitrogen distribution coef. of LPON for cyanobacteria metabolism");
            sw.WriteLine("C    FNLd = nitrogen distribution coef. of LPON for algae diatoms metabolism");
            sw.WriteLine("C    FNLg = nitrogen distribution coef. of LPON for algae greens  metabolism");
            sw.WriteLine("C");
            // There are ten labels with no bars, grouped as on C18: four predation fractions, then
            // RPON and LPON metabolism fractions, each in c, d, g order. Their DON and DIN
            // partners are on C24.
            sw.WriteLine("C22    FNRP    FNLP    FNDP    FNIP    FNRc    FNRd    FNRg    FNLc    FNLd    FNLg");
            header = sw.ToString();
        }


        /// <summary>
        /// Creates the InputWQ3DWC text for Card: C23 file type
        /// </summary>
        /// <param name="model"></param>
        /// <param name="header"></param>
        /// <param name="fileFormat">Defines whether the card is in an EE or EEMS format</param>
        public static void CardHeader_C23(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            sw.WriteLine(InputWQ3DWC.strSeparator);
            // This is the nitrogen counterpart of C19 for macroalgae, again using a title card.
            sw.WriteLine("C23 ONE TITLE CARD FOLLOWS:");
            sw.WriteLine("$$ C23  constant parameters for NITROGEN (macroalgae)");
            sw.WriteLine("C");
            sw.WriteLine("C   FNRPM = nitrogen distribution coef. for marcoalgae predation: RPON");
            sw.WriteLine("C   FNLPM = nitrogen distribution coef. for marcoalgae predation: LPON");
            sw.WriteLine("C   FNDPM = nitrogen distribution coef. for marcoalgae predation: DON");
            sw.WriteLine("C   FNIPM = nitrogen distribution coef. for marcoalgae predation: Inorganic N");
            sw.WriteLine("C    FNRm = nitrogen distribution coef. of RPON for macroalgae metabolism");
            sw.WriteLine("C    FNLm = nitrogen distribution coef. of LPON for macroalgae metabolism");
            sw.WriteLine("C");
            // The six labels are the four macroalgae predation fractions, then FNRm and FNLm. FNDm
            // and FNIm, which complete the macroalgae metabolism set, are written on C24.
            sw.WriteLine("C23   FNRPM   FNLPM   FNDPM   FNIPM    FNRm    FNLm");
            header = sw.ToString();
        }


        /// <summary>
        /// Creates the InputWQ3DWC text for Card: C24 file type
        /// </summary>
        /// <param name="model"></param>
        /// <param name="header"></param>
        /// <param name="fileFormat">Defines whether the card is in an EE or EEMS format</param>
        public static void CardHeader_C24(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            sw.WriteLine(InputWQ3DWC.strSeparator);
            sw.WriteLine("C24 constant parameters for NITROGEN (see Table 3-4)");
            // This card holds the DON and DIN shares that complete the nitrogen fractions from C22
            // and C23, and it also holds each group's nitrogen-to-carbon ratio.
            sw.WriteLine("C    FNDc = nitrogen distribution coef. of DON for cyanobacteria metabolism");
            sw.WriteLine("C    FNDd = nitrogen distribution coef. of DON for algae diatoms metabolism");
            sw.WriteLine("C    FNDg = nitrogen distribution coef. of DON for algae greens  metabolism");            
            sw.WriteLine("C    FNDm = nitrogen distribution coef. of DON for macroalgae    metabolism");
            sw.WriteLine("C    FNIc = nitrogen distribution coef. of DIN for cyanobacteria metabolism");
            sw.WriteLine("C    FNId = nitrogen distribution coef. of DIN for algae diatoms metabolism");
            sw.WriteLine("C    FNIg = nitrogen distribution coef. of DIN for algae greens  metabolism");
            sw.WriteLine("C    FNIm = nitrogen distribution coef. of DIN for macroalgae    metabolism");
            sw.WriteLine("C    ANCc = nitrogen-to-carbon ratio for cyanobacteria");
            sw.WriteLine("C    ANCd = nitrogen-to-carbon ratio for algae diatoms");
            sw.WriteLine("C    ANCg = nitrogen-to-carbon ratio for algae greens");
            sw.WriteLine("C    ANCm = nitrogen-to-carbon ratio for macroalgae");
            // In the note, x stands for a group suffix. For cyanobacteria it reads FNRc + FNLc +
            // FNDc + FNIc = 1.0, taking FNRc and FNLc from C22 and FNDc and FNIc from this card.
            sw.WriteLine("C Note: FNRx + FNLx + FNDx + FNIx = 1.0");
            sw.WriteLine("C");
            // With twelve labels this is the widest row in this region: four DON fractions, four
            // DIN fractions and four nitrogen-to-carbon ratios, each set ordered c, d, g, m.
            sw.WriteLine("C24    FNDc    FNDd    FNDg    FNDm    FNIc    FNId    FNIg    FNIm    ANCc    ANCd    ANCg    ANCm");
            header = sw.ToString();
        }


        /// <summary>
        /// Creates the InputWQ3DWC text for Card: C25 file type
        /// </summary>
        /// <param name="model"></param>
        /// <param name="header"></param>
        /// <param name="fileFormat">Defines whether the card is in an EE or EEMS format</param>
        public static void CardHeader_C25(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            sw.WriteLine(InputWQ3DWC.strSeparator);
            // The nitrification terms sit together here with ANDC, the nitrate reduced per unit of
            // DOC oxidized.
            sw.WriteLine("C25 constant parameters for NITROGEN (see Table 3-4)");
            sw.WriteLine("C    ANDC = mass NO3 reduces per DOC oxidized (gN/gC)");
            sw.WriteLine("C   rNitM = maximum nitrification rate (1/day)");
            sw.WriteLine("C KHNitDO = nitrification half-sat. constant for D.O.");
            sw.WriteLine("C  KHNitN = nitrification half-sat. constant for NH4");
            sw.WriteLine("C    TNit = reference temperature for nitrification (degC)");
            sw.WriteLine("C   KNit1 = suboptimal   temperature effect constant for nitrification");
            sw.WriteLine("C   Knit2 = superoptimal temperature effect constant for nitrification");            
            sw.WriteLine("C");
            // The seven labels are ANDC, the maximum nitrification rate, its D.O. and NH4
            // half-saturation constants, the reference temperature, and then the sub- and
            // superoptimal temperature constants.
            sw.WriteLine("C25    ANDC   rNitM KHNitDO  KHNitN    TNit   KNit1   KNit2");
            header = sw.ToString();
        }


        /// <summary>
        /// Creates the InputWQ3DWC text for Card: C26 file type
        /// </summary>
        /// <param name="model"></param>
        /// <param name="header"></param>
        /// <param name="fileFormat">Defines whether the card is in an EE or EEMS format</param>
        public static void CardHeader_C26(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            sw.WriteLine(InputWQ3DWC.strSeparator);
            // This card follows the layout of C16 and C21, here for nitrogen hydrolysis and
            // mineralization.
            sw.WriteLine("C26 constant parameters for NITROGEN (see Table 3-4)");
            sw.WriteLine("C     KRN = minimum hydrolysis rate (1/day) of RPON");
            sw.WriteLine("C     KLN = minimum hydrolysis rate (1/day) of LPON");
            sw.WriteLine("C     KDN = minimum mineralization rate (1/day) of DON");
            sw.WriteLine("C  KRNalg = constant relating hydrolysis rate of RPON to algae");
            sw.WriteLine("C  KLNalg = constant relating hydrolysis rate of LPON to algae");
            sw.WriteLine("C  KDNalg = constant relating mineralization rate of DON to algae");
            sw.WriteLine("C");
            // The six labels are minimum rates for RPON, LPON and DON, then the algae-relating
            // constants in the same order. This matches the first six columns of C21.
            sw.WriteLine("C26     KRN     KLN     KDN  KRNalg  KLNalg  KDNalg");
            header = sw.ToString();
        }


        /// <summary>
        /// Creates the InputWQ3DWC text for Card: C27 file type
        /// </summary>
        /// <param name="model"></param>
        /// <param name="header"></param>
        /// <param name="fileFormat">Defines whether the card is in an EE or EEMS format</param>
        public static void CardHeader_C27(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            sw.WriteLine(InputWQ3DWC.strSeparator);
            // This uses the same title-card layout as the other cards that start a nutrient group,
            // here for silica.
            sw.WriteLine("C27 ONE TITLE CARD FOLLOWS:");
            sw.WriteLine("$$ C27 constant parameters for SILICA (see Table 3-5) $$");
            sw.WriteLine("C");
            sw.WriteLine("C    FSPP = silica distribution coef. for diatom predation");
            sw.WriteLine("C    FSIP = silica distribution coef. for diatom predation");
            sw.WriteLine("C    FSPd = silica distribution coef. for diatom metabolism");
            sw.WriteLine("C    FSId = silica distribution coef. for diatom metabolism");
            sw.WriteLine("C    ASCd = silica-to-carbon ratio for algae diatoms");
            sw.WriteLine("C    KSAp = partition coef. for sorbed/dissolved SA");
            sw.WriteLine("C     KSU = dissolution rate (1/day) of particulate silica (PSi)");
            sw.WriteLine("C   TRSUA = reference temperature (degC) for PSi dissolution");
            sw.WriteLine("C   KTSUA = temperature effect on PSi dissolution");
            sw.WriteLine("C");
            // The nine labels are four distribution coefficients, the ratio ASCd, the partition
            // coefficient KSAp, and then the PSi dissolution rate with its reference temperature
            // and temperature effect.
            sw.WriteLine("C27    FSPP    FSIP    FSPd    FSId    ASCd    KSAp     KSU   TRSUA   KTSUA");
            header = sw.ToString();
        }


        /// <summary>
        /// Creates the InputWQ3DWC text for Card: C28 file type
        /// </summary>
        /// <param name="model"></param>
        /// <param name="header"></param>
        /// <param name="fileFormat">Defines whether the card is in an EE or EEMS format</param>
        public static void CardHeader_C28(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            sw.WriteLine(InputWQ3DWC.strSeparator);
            // This card starts the oxygen-demand group with its own title card.
            sw.WriteLine("C28 ONE TITLE CARD FOLLOWS:");
            sw.WriteLine("$$ C28 constant parameters for COD & DO (see Table 3-6) $$");
            sw.WriteLine("C");
            sw.WriteLine("C    AOCR = stoichiometric algae oxygen-to-carbon ratio (gO2/gC)");
            sw.WriteLine("C    AONT = stoichiometric algae oxygen=to-nitrate ratio (gO2/gN)");
            // The KRO legend lists two values, 3.933 and 5.32, each paired with the reaeration
            // formula it goes with, to show which number to enter for which choice.
            sw.WriteLine("C     KRO = reaeration constant (3.933 for OConnor-Dobbins; 5.32 for Owen-Gibbs)");
            sw.WriteLine("C     KTR = temperature rate constant for reaeration");
            sw.WriteLine("C   KHCOD = oxygen half-saturation constant for COD decay (mg/L O2)");
            sw.WriteLine("C     KCD = COD decay rate (1/day)");
            sw.WriteLine("C   TRCOD = reference temperature for COD decay (degC)");
            sw.WriteLine("C   KTCOD = temperature rate constant for COD decay");
            sw.WriteLine("C  AOCRpm = macroalgae photosynthesis oxygen-to-carbon ratio");
            sw.WriteLine("C  AOCRrm = macroalgae respiration oxygen-to-carbon ratio");
            sw.WriteLine("C");
            // The ten labels follow the legend order, with the two macroalgae oxygen ratios AOCRpm
            // and AOCRrm last.
            sw.WriteLine("C28    AOCR    AONT     KRO     KTR   KHCOD     KCD   TRCOD   KTCOD  AOCRpm  AOCRrm");
            header = sw.ToString();
        }


        /// <summary>
        /// Creates the InputWQ3DWC text for Card: C29 file type
        /// </summary>
        /// <param name="model"></param>
        /// <param name="header"></param>
        /// <param name="fileFormat">Defines whether the card is in an EE or EEMS format</param>
        public static void CardHeader_C29(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            sw.WriteLine(InputWQ3DWC.strSeparator);
            // TAM and fecal coliform parameters share this single card under one title.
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
            // The eight labels are six TAM release and solubility terms, followed by the decay
            // rate KFCB and its temperature constant TFCB.
            sw.WriteLine("C29   KHbmf   BFTAM    Ttam    Ktam  TAMdmx  Kdotam    KFCB    TFCB");
            header = sw.ToString();
        }


        /// <summary>
        /// Creates the InputWQ3DWC text for Card: C30 file type
        /// </summary>
        /// <param name="model"></param>
        /// <param name="header"></param>
        /// <param name="fileFormat">Defines whether the card is in an EE or EEMS format</param>
        public static void CardHeader_C30(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            sw.WriteLine(InputWQ3DWC.strSeparator);
            // The announced count is six, and exactly six lines follow before the header ends: two
            // "$$" title lines, three letter rows and a closing "$" line.
            sw.WriteLine("C30 SIX TITLE CARDS FOLLOW:");
            sw.WriteLine("$$ C30 CONCENTRATION TIME SERIES DATA FOR OPEN BOUNDARIES $$");
            sw.WriteLine("$$ NUMBER OF TIME SERIES FOR EACH STATE VARIABLE");
            // The three letter rows are read top to bottom, one column per state variable. The
            // first column spells C, H, C and the last spells F, C, B. There are 21 such columns,
            // spaced three characters apart.
            sw.WriteLine("$  C  C  C  R  L  D  R  L  D  P  R  L  D  N  N  S  S  C  D  T  F");
            sw.WriteLine("$  H  H  H  O  O  O  O  O  O  4  O  O  O  H  O  U  A  O  O  A  C");
            sw.WriteLine("$  C  G  D  C  C  C  P  P  P  D  N  N  N  X  X  U  A  D  X  M  B");
            sw.WriteLine("$  ");
            // Unlike the earlier cards, no label row starting with the card tag is written. The
            // header ends with the "$" line after the letter rows.
            header = sw.ToString();
        }


        /// <summary>
        /// Creates the InputWQ3DWC text for Card: C31 file type
        /// </summary>
        /// <param name="model"></param>
        /// <param name="header"></param>
        /// <param name="fileFormat">Defines whether the card is in an EE or EEMS format</param>
        public static void CardHeader_C31(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            sw.WriteLine(InputWQ3DWC.strSeparator);
            // This card returns to the title-card layout for the open boundary settings.
            sw.WriteLine("C31 ONE TITLE CARD FOLLOWS:");
            sw.WriteLine("$$ C31 parameters for OPEN BDRY CONDITIONS $$");
            sw.WriteLine("C");
            sw.WriteLine("C  NWQOBS = number of WQ open boundary cells on SOUTH boundary");
            sw.WriteLine("C  NWQOBW = number of WQ open boundary cells on WEST boundary");
            sw.WriteLine("C  NWQOBE = number of WQ open boundary cells on EAST boundary");
            sw.WriteLine("C  NWQOBN = number of WQ open boundary cells on NORTH boundary");            
            sw.WriteLine("C");
            // The four labels are counts in a fixed order: south, west, east, north. C32, which
            // follows, is headed for the south boundary.
            sw.WriteLine("C31  NWQOBS  NWQOBW  NWQOBE  NWQOBN");            
            header = sw.ToString();
        }


        /// <summary>
        /// Creates the InputWQ3DWC text for Card: C32 file type
        /// </summary>
        /// <param name="model"></param>
        /// <param name="header"></param>
        /// <param name="fileFormat">Defines whether the card is in an EE or EEMS format</param>
        public static void CardHeader_C32(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();

            sw.WriteLine(InputWQ3DWC.strSeparator);
            // As on C30, six lines follow the announcement: two "$$" titles, three letter rows and
            // a closing "$" line.
            sw.WriteLine("C32 SIX TITLE CARDS FOLLOW:");
            sw.WriteLine("$$ C32 SOUTH OPEN BOUNDARY $$");
            sw.WriteLine("$$ TIME SERIES ID'S FOR EACH STATE VARIABLE");
            sw.WriteLine("$  I     J   C  C  C  R  L  D  R  L  D  P  R  L  D  N  N  S  S  C  D  T  F");            
            sw.WriteLine("$            H  H  H  O  O  O  O  O  O  4  O  O  O  H  O  U  A  O  O  A  C");
            sw.WriteLine("$            C  G  D  C  C  C  P  P  P  D  N  N  N  X  X  U  A  D  X  M  B");            
            sw.WriteLine("$");            
            // The block ends after this "$" line. The title names only the south boundary.
            header = sw.ToString();
        }
        #endregion
    }
}
