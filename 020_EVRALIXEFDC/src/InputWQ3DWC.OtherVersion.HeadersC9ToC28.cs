/*
 * Builds the fixed comment-and-label header text for cards C09 through C28 of a water-quality
 * input file, with one static method per card covering algae, carbon, phosphorus, nitrogen, silica
 * and COD/DO constants. Each method writes into a fresh StringWriter in the same order: the
 * class's shared strSeparator line, a card title, one description line per parameter, a lone "C"
 * line, and finally the row of column names. It then hands the whole text back through its out
 * parameter. Only C09 and C10 read the model, choosing between two wordings on IsEFDC_GVC, and
 * every other card's text is the same for any model. The methods share nothing but strSeparator,
 * so they can be called in any order.
 */
using System;
using System.IO;

using DCC= EVRALIX.FORTRAN.Constants;

using EVRALIX.FORTRAN;

namespace EVRALIX.EFDC
{
    public partial class InputWQ3DWC : IDisposable
    {
	#region METHODS

        #region Static_Methods

        /// <summary>
        /// Writes the C09 header for algae light extinction, carbon-to-chlorophyll ratios and
        /// optimal depths. The column row depends on model.IsEFDC_GVC: the GVC form names 10
        /// columns and the other form names 13, so the two variants are not interchangeable when
        /// reading or writing a row under this header.
        /// </summary>
        public static void CardHeader_C9(Model model, out string header,
            DCC.Enums.InputFormat fileFormat = DCC.Enums.InputFormat.EEMS10)
        {
            // A new writer per call means each header starts empty; lines accumulate in order and
            // the text is read out once at the end, so nothing carries over between calls.
            StringWriter S = new StringWriter();

            // The separator comes first in every card header here, which gives consecutive cards
            // the same visual break regardless of which model variant produced them.
            S.WriteLine(strSeparator);
            S.WriteLine("C09 constant parameters for ALGAE (see Table 3-1)");
            S.WriteLine("C   KeTSS = light extinction for Total Suspended Sediments (1/m per g/m^3)");
            S.WriteLine("C   KeCHL = light extinction for total suspended chlorophyll (1/m per g/m^3)");
            // The Riley note is written for both model variants, ahead of the branch. It describes
            // the negative-KeCHL convention in text only; this method checks no values.
            S.WriteLine("C     Note: if KeCHL is negative, the Riley (1956) formula is used to");
            S.WriteLine("C           compute the extinction coefficient due to chlorophyll:");
            S.WriteLine("C             KeCHL = 0.054*CHL^0.6667 + 0.0088*CHL");
            S.WriteLine("C             where CHL = total chloryphyll concentration (ug/L)");

            // GVC branch: after the two shared extinction entries come four CChl ratios and four
            // DOPT depths in cyanobacteria, diatoms, greens, macroalgae order, giving KeTSS, KeChl
            // plus eight more, 10 columns in all.
            if (model.IsEFDC_GVC)
            {
                S.WriteLine("C   CChlc = carbon-to-chlorophyll ratio for cyanobacteria (mg C / ug Chl)");
                S.WriteLine("C   CChld = carbon-to-chlorophyll ratio for algae diatoms (mg C / ug Chl)");
                S.WriteLine("C   CChlg = carbon-to-chlorophyll ratio for algae greens (mg C / ug Chl)");
                S.WriteLine("C   CChlm = carbon-to-chlorophyll ratio for macroalgae (mg C / ug Chl)");
                S.WriteLine("C   DOPTc = optimal depth (m) for cyanobacteria growth");
                S.WriteLine("C   DOPTd = optimal depth (m) for algae diatoms growth");
                S.WriteLine("C   DOPTg = optimal depth (m) for algae greens growth");
                S.WriteLine("C   DOPTm = optimal depth (m) for macroalgae growth");
                S.WriteLine("C");
                S.WriteLine("C09   KeTSS   KeChl   CChlc   CChld   CChlg   CChlm   DOPTc   DOPTd   DOPTg   DOPTm");
            }
            else
            {
                // Non-GVC branch describes three more extinction terms (the chlorophyll exponent,
                // POC and DOC). Its column row holds five extinction names before the same eight
                // CChl and DOPT names, 13 in all.
                S.WriteLine("C  KeCHLE = chlorophyll exponent for light extinction, Default = 1");
                S.WriteLine("C   KePOC = light extinction due to particular organic matter (using POC) (1/m per g/m^3)");
                S.WriteLine("C   KeDOC = light extinction for dissolved organic carbon (1/m per g/m^3)");
                S.WriteLine("C   CChlc = carbon-to-chlorophyll ratio for cyanobacteria (mg C / ug Chl)");
                S.WriteLine("C   CChld = carbon-to-chlorophyll ratio for algae diatoms (mg C / ug Chl)");
                S.WriteLine("C   CChlg = carbon-to-chlorophyll ratio for algae greens (mg C / ug Chl)");
                S.WriteLine("C   CChlm = carbon-to-chlorophyll ratio for macroalgae (mg C / ug Chl)");
                S.WriteLine("C   DOPTc = optimal depth (m) for cyanobacteria growth");
                S.WriteLine("C   DOPTd = optimal depth (m) for algae diatoms growth");
                S.WriteLine("C   DOPTg = optimal depth (m) for algae greens growth");
                S.WriteLine("C   DOPTm = optimal depth (m) for macroalgae growth");
                S.WriteLine("C");
                S.WriteLine("C09   KeTSS   KeChl   KeChl   KePOC   KeDOC   CChlc   CChld   CChlg   CChlm   DOPTc   DOPTd   DOPTg   DOPTm");
            }

            // Assigning header last satisfies the out contract. Both branches of the if/else fall
            // through to this line, so every call returns the complete text.
            header = S.ToString();
        }

        /// <summary>
        /// Writes the C10 header for solar radiation, daylight fraction, radiation weighting and
        /// light adjustment factors. Both model variants share the first seven descriptions and the
        /// closing column row; only the three lines about reaeration, PAR and ice differ.
        /// </summary>
        public static void CardHeader_C10(Model model, out string header,
            DCC.Enums.InputFormat fileFormat = DCC.Enums.InputFormat.EEMS10)
        {
            StringWriter S = new StringWriter();

            S.WriteLine(strSeparator);
            S.WriteLine("C10 constant parameters for ALGAE (see Table 3-1)");
            S.WriteLine("C      I0 = initial solar radiation (Langley/day) at water surface");
            S.WriteLine("C   IsMIN = minimum optimum solar radiation (Langley/day)");
            S.WriteLine("C      FD = fraction of day that is daylight");
            // CIa, CIb and CIc weight the radiation of today, one day back and two days back, so a
            // row's fourth to sixth values are those three weights in that order.
            S.WriteLine("C     CIa = weighting factor for solar radiation at current day");
            S.WriteLine("C     CIb = weighting factor for solar radiation at (-1) days");
            S.WriteLine("C     CIc = weighting factor for solar radiation at (-2) days");
            S.WriteLine("C     CIm = not used");

            // The GVC wording labels the reaeration factor Rea and describes SIceAdj as in use.
            // The other branch labels it ReaAdj and marks SIceAdj as not used. Neither branch
            // touches the column row written after the if.
            if (model.IsEFDC_GVC)
            {
                S.WriteLine("C  Rea = global reaeration adjustment factor");
                S.WriteLine("C  PARadj = solar radiation multiplied by this factor to get the");
                S.WriteLine("C           photoactive available radiation (PAR) for algae growth");
                S.WriteLine("C SIceAdj = fraction of solar radiation transmitted through the ice");
            }
            else
            {
                S.WriteLine("C  ReaAdj = global reaeration adjustment factor");
                S.WriteLine("C  PARadj = solar radiation multiplied by this factor to get the");
                S.WriteLine("C           photoactive available radiation (PAR) for algae growth");
                S.WriteLine("C SIceAdj = fraction of solar radiation transmitted through the ice (NOT USED)");
            }

            // The blank C line and column row are written after the branch, so both variants end
            // with the same ten names: I0, IsMIN, FD, CIa, CIb, CIc, CIm, Rea, PARadj, SIceAdj.
            S.WriteLine("C");
            S.WriteLine("C10      I0   IsMIN      FD     CIa     CIb     CIc     CIm  Rea  PARadj SIceAdj");

            header = S.ToString();
        }

        /// <summary>
        /// Writes the C11 header of optimal temperature ranges: a lower and an upper bound for
        /// cyanobacteria, diatoms, greens, macroalgae and diatom predation, five pairs or 10
        /// columns. The text does not vary with the model.
        /// </summary>
        public static void CardHeader_C11(Model model, out string header,
            DCC.Enums.InputFormat fileFormat = DCC.Enums.InputFormat.EEMS10)
        {
            StringWriter S = new StringWriter();

            S.WriteLine(strSeparator);
            S.WriteLine("C11 constant parameters for ALGAE (see Table 3-1)");
            S.WriteLine("C    TMc1 = lower optimal temperature for cyanobacteria growth (degC)");
            S.WriteLine("C    TMc2 = upper optimal temperature for cyanobacteria growth (degC)");
            S.WriteLine("C    TMd1 = lower optimal temperature for algae diatoms growth (degC)");
            S.WriteLine("C    TMd2 = upper optimal temperature for algae diatoms growth (degC)");
            S.WriteLine("C    TMg1 = lower optimal temperature for algae greens growth (degC)");
            S.WriteLine("C    TMg2 = upper optimal temperature for algae greens growth (degC)");
            S.WriteLine("C    TMm1 = lower optimal temperature for macroalgae growth (degC)");
            S.WriteLine("C    TMm2 = upper optimal temperature for macroalgae growth (degC)");
            S.WriteLine("C    TMp1 = lower optimal temperature for diatom predation (degC)");
            S.WriteLine("C    TMp2 = upper optimal temperature for diatom predation (degC)");
            S.WriteLine("C");
            // Columns follow the description order in pairs, so column 2k-1 is a lower bound and
            // column 2k the matching upper bound. For example, columns 3 and 4 are TMd1 and TMd2
            // for diatoms.
            S.WriteLine("C11    TMc1    TMc2    TMd1    TMd2    TMg1    TMg2    TMm1    TMm2    TMp1    TMp2");

            header = S.ToString();
        }

        /// <summary>
        /// Writes the C12 header of suboptimal and superoptimal temperature effect coefficients. It
        /// uses the same five groups in the same order as C11, so column n here pairs with column n
        /// on C11 (KTG1d, column 3, goes with TMd1).
        /// </summary>
        public static void CardHeader_C12(Model model, out string header,
            DCC.Enums.InputFormat fileFormat = DCC.Enums.InputFormat.EEMS10)
        {
            StringWriter S = new StringWriter();

            S.WriteLine(strSeparator);
            S.WriteLine("C12 constant parameters for ALGAE (see Table 3-1)");
            S.WriteLine("C   KTG1c = suboptimal   temperature effect coef. for cyanobacteria growth");
            S.WriteLine("C   KTG2c = superoptimal temperature effect coef. for cyanobacteria growth");
            S.WriteLine("C   KTG1d = suboptimal   temperature effect coef. for algae diatoms growth");
            S.WriteLine("C   KTG2d = superoptimal temperature effect coef. for algae diatoms growth");
            S.WriteLine("C   KTG1g = suboptimal   temperature effect coef. for algae greens growth");
            S.WriteLine("C   KTG2g = superoptimal temperature effect coef. for algae greens growth");
            S.WriteLine("C   KTG1m = suboptimal   temperature effect coef. for macroalgae growth");
            S.WriteLine("C   KTG2m = superoptimal temperature effect coef. for macroalgae growth");
            S.WriteLine("C   KTG1p = suboptimal   temperature effect coef. for diatom predation growth");
            S.WriteLine("C   KTG2p = superoptimal temperature effect coef. for diatom predation growth");
            S.WriteLine("C");
            S.WriteLine("C12   KTG1c   KTG2c   KTG1d   KTG2d   KTG1g   KTG2g   KTG1m   KTG2m   KTG1p   KTG2p");

            header = S.ToString();
        }

        /// <summary>
        /// Writes the C13 metabolism temperature header: four reference temperatures, then four
        /// effect coefficients, both in cyanobacteria, diatoms, greens, macroalgae order. Each TRx
        /// therefore sits four columns before its KTBx; TRc is column 1 and KTBc is column 5, for
        /// eight columns in total.
        /// </summary>
        public static void CardHeader_C13(Model model, out string header,
            DCC.Enums.InputFormat fileFormat = DCC.Enums.InputFormat.EEMS10)
        {
            StringWriter S = new StringWriter();

            S.WriteLine(strSeparator);
            S.WriteLine("C13 constant parameters for ALGAE (see Table 3-1)");
            S.WriteLine("C     TRc = reference temperature for cyanobacteria metabolism (degC)");
            S.WriteLine("C     TRd = reference temperature for algae diatoms metabolism (degC)");
            S.WriteLine("C     TRg = reference temperature for algae greens metabolism (degC)");
            S.WriteLine("C     TRm = reference temperature for macroalgae metabolism (degC)");
            S.WriteLine("C    KTBc = temperature effect coef. for cyanobacteria metabolism");
            S.WriteLine("C    KTBd = temperature effect coef. for algae diatoms metabolism");
            S.WriteLine("C    KTBg = temperature effect coef. for algae greens metabolism");
            S.WriteLine("C    KTBm = temperature effect coef. for macroalgae metabolism");
            S.WriteLine("C");
            S.WriteLine("C13     TRc     TRd     TRg     TRm    KTBc    KTBd    KTBg    KTBm");

            header = S.ToString();
        }

        /// <summary>
        /// Writes the C14 carbon distribution header, with nine columns: three predation fractions,
        /// three metabolism coefficients and three DOC-excretion half-saturation constants for
        /// cyanobacteria, diatoms and greens.
        /// </summary>
        public static void CardHeader_C14(Model model, out string header,
            DCC.Enums.InputFormat fileFormat = DCC.Enums.InputFormat.EEMS10)
        {
            StringWriter S = new StringWriter();

            S.WriteLine(strSeparator);
            // C14, C15, C18, C19, C22, C23, C27 and C28 all announce a title card and then write
            // the $$ title line themselves, so their header text carries that title line as well
            // as the C comment lines.
            S.WriteLine("C14 ONE TITLE CARD FOLLOWS:");
            S.WriteLine("$$ C14 constant parameters for CARBON (see Table 3-2) $$");
            S.WriteLine("C");
            S.WriteLine("C    FCRP = carbon distribution coef. for algae predation: refractory POC");
            S.WriteLine("C    FCLP = carbon distribution coef. for algae predation: labile POC");
            S.WriteLine("C    FCDP = carbon distribution coef. for algae predation: DOC");
            S.WriteLine("C    FCDc = carbon distribution coef. for cyanobacteria metabolism");
            S.WriteLine("C    FCDd = carbon distribution coef. for algae diatoms metabolism");
            S.WriteLine("C    FCDg = carbon distribution coef. for algae greens metabolism");
            S.WriteLine("C    KHRc = half-sat. constant (gO2/m^3) for cyanobacteria DOC excretion");
            S.WriteLine("C    KHRd = half-sat. constant (gO2/m^3) for algae diatoms DOC excretion");
            S.WriteLine("C    KHRg = half-sat. constant (gO2/m^3) for algae greens  DOC excretion");
            // The sum rule is stated for whoever edits the values; nothing in this method checks
            // it. For example, FCRP 0.25, FCLP 0.5 and FCDP 0.25 add up to 1.0 and meet it.
            S.WriteLine("C Note:  FCRP + FCLP + FCDP = 1.0");
            S.WriteLine("C");
            S.WriteLine("C14    FCRP    FCLP    FCDP    FCDc    FCDd    FCDg    KHRc    KHRd    KHRg");

            header = S.ToString();
        }

        /// <summary>
        /// Writes the C15 macroalgae carbon header, the macroalgae counterpart of C14's predation
        /// and metabolism columns. It has five columns: three predation fractions, the metabolism
        /// coefficient FCDm and the half-saturation constant KHRm.
        /// </summary>
        public static void CardHeader_C15(Model model, out string header,
            DCC.Enums.InputFormat fileFormat = DCC.Enums.InputFormat.EEMS10)
        {
            StringWriter S = new StringWriter();

            S.WriteLine(strSeparator);
            S.WriteLine("C15 ONE TITLE CARD FOLLOWS:");
            S.WriteLine("$$ C15 constant parameters for CARBON (macroalgae)");
            S.WriteLine("C");
            S.WriteLine("C   FCRPm = carbon distribution coef. for macroalgae predation: refractory POC");
            S.WriteLine("C   FCRPm = carbon distribution coef. for macroalgae predation: labile POC");
            S.WriteLine("C   FCRPm = carbon distribution coef. for macroalgae predation: DOC");
            S.WriteLine("C    FCDm = carbon distribution coef. for macroalgae metabolism");
            S.WriteLine("C    KHRm = half-sat. constant (gO2/m^3) for macroalgae DOC excretion");
            // Only the first three columns fall under this sum; FCDm and KHRm stand outside it.
            S.WriteLine("C Note:  FCRPm + FCLPm + FCDPm = 1.0");
            S.WriteLine("C");
            S.WriteLine("C15   FCRPm   FCLPm   FCDPm    FCDm    KHRm");

            header = S.ToString();
        }

        /// <summary>
        /// Writes the C16 carbon hydrolysis and mineralization header: minimum rates for refractory
        /// POC, labile POC and DOC, followed by the matching algae-related constants and a
        /// macroalgae constant KDCalgm, seven columns in all.
        /// </summary>
        public static void CardHeader_C16(Model model, out string header,
            DCC.Enums.InputFormat fileFormat = DCC.Enums.InputFormat.EEMS10)
        {
            StringWriter S = new StringWriter();

            S.WriteLine(strSeparator);
            S.WriteLine("C16 constant parameters for CARBON (see Table 3-2)");
            S.WriteLine("C     KRC = minimum hydrolysis rate (1/day) of refractory POC");
            S.WriteLine("C     KLC = minimum hydrolysis rate (1/day) of labile POC");
            S.WriteLine("C     KDC = minimum mineralization rate (1/day) of DOC");
            S.WriteLine("C  KRCalg = constant relating minimum hydrolysis rate to refractory POC");
            S.WriteLine("C  KLCalg = constant relating minimum hydrolysis rate to Labile POC");
            S.WriteLine("C  KDCalg = constant relating minimum mineralization rate to DOC");
            S.WriteLine("C KDCalgm = constant relating minimum mineralization rate to macroalgae");
            S.WriteLine("C");
            S.WriteLine("C16     KRC     KLC     KDC  KRCalg  KLCalg  KDCalg KDCalgm");

            header = S.ToString();
        }

        /// <summary>
        /// Writes the C17 header for carbon-process temperature and oxygen terms: two reference
        /// temperatures, their two effect constants, then the oxic and denitrification
        /// half-saturation constants and the anoxic rate ratio, seven columns.
        /// </summary>
        public static void CardHeader_C17(Model model, out string header,
            DCC.Enums.InputFormat fileFormat = DCC.Enums.InputFormat.EEMS10)
        {
            StringWriter S = new StringWriter();

            S.WriteLine(strSeparator);
            S.WriteLine("C17 constant parameters for CARBON (see Table 3-2)");
            S.WriteLine("C   TRHDR = reference temperature for hydrolysis (degC)");
            S.WriteLine("C   TRMNL = reference temperature for mineralization (degC)");
            S.WriteLine("C   KTHDR = temperature effect constant for hydrolysis");
            S.WriteLine("C   KTMNL = temperature effect constant for mineralization");
            S.WriteLine("C  KHORDO = oxic respiration half-sat. constant for D.O. (gO2/m^3)");
            S.WriteLine("C   KHDNN = half-sat. constant for denitrification (gN/m^3)");
            S.WriteLine("C   AANOX = ratio of denitrification rate to oxic DOC respiration rate");
            S.WriteLine("C");
            S.WriteLine("C17   TRHDR   TRMNL   KTHDR   KTMNL  KHORDO   KHDNN   AANOX");

            header = S.ToString();
        }

        /// <summary>
        /// Writes the C18 phosphorus distribution header. Pipes in the column row split its ten
        /// columns into three groups: four predation fractions, then RPOP fractions and then LPOP
        /// fractions for cyanobacteria, diatoms and greens.
        /// </summary>
        public static void CardHeader_C18(Model model, out string header,
            DCC.Enums.InputFormat fileFormat = DCC.Enums.InputFormat.EEMS10)
        {
            StringWriter S = new StringWriter();

            S.WriteLine(strSeparator);
            S.WriteLine("C18 ONE TITLE CARD FOLLOWS:");
            S.WriteLine("$$ C18 constant parameters for PHOSPHORUS (see Table 3-3) $$");
            S.WriteLine("C");
            S.WriteLine("C    FPRP = phos. distribution coef. for algae predation: refractory POP");
            S.WriteLine("C    FPLP = phos. distribution coef. for algae predation: labile POP");
            S.WriteLine("C    FPDP = phos. distribution coef. for algae predation: DOP");
            S.WriteLine("C    FPIP = phos. distribution coef. for algae predation: Inorganic P");
            S.WriteLine("C    FPRc = phos. distribution coef. of RPOP for cyanobacteria metabolism");
            S.WriteLine("C    FPRd = phos. distribution coef. of RPOP for algae diatoms metabolism");
            S.WriteLine("C    FPRg = phos. distribution coef. of RPOP for algae greens metabolism");
            S.WriteLine("C    FPLc = phos. distribution coef. of LPOP for cyanobacteria metabolism");
            S.WriteLine("C    FPLd = phos. distribution coef. of LPOP for algae diatoms metabolism");
            S.WriteLine("C    FPLg = phos. distribution coef. of LPOP for algae greens metabolism");
            // Only the first sum can be completed from this card alone. The per-group sums take
            // FPDx and FPIx from C20; for example, cyanobacteria combine FPRc and FPLc here with
            // FPDc and FPIc there, so 0.2 + 0.3 + 0.3 + 0.2 would meet the rule.
            S.WriteLine("C Note, the following must sum to 1.0:");
            S.WriteLine("C         FPRP + FPLP + FPDP + FPIP = 1.0");
            S.WriteLine("C         FPRc + FPLc + FPDc + FPIc = 1.0");
            S.WriteLine("C         FPRd + FPLd + FPDd + FPId = 1.0");
            S.WriteLine("C         FPRg + FPLg + FPDg + FPIg = 1.0");
            S.WriteLine("C");
            S.WriteLine("C18    FPRP    FPLP    FPDP    FPIP  | FPRc    FPRd    FPRg  | FPLc    FPLd    FPLg");

            header = S.ToString();
        }

        /// <summary>
        /// Writes the C19 macroalgae phosphorus header with seven columns: four predation
        /// fractions, the RPOP and LPOP metabolism fractions, and APCM, which the text describes as
        /// a factor modifying APC for macroalgae.
        /// </summary>
        public static void CardHeader_C19(Model model, out string header,
            DCC.Enums.InputFormat fileFormat = DCC.Enums.InputFormat.EEMS10)
        {
            StringWriter S = new StringWriter();

            S.WriteLine(strSeparator);
            S.WriteLine("C19 ONE TITLE CARD FOLLOWS:");
            S.WriteLine("$$ C19 constant parameters for PHOSPHORUS (macroalgae)");
            S.WriteLine("C");
            S.WriteLine("C   FPRPM = phos. distribution coef. for macroalgae predation: RPOP");
            S.WriteLine("C   FPLPM = phos. distribution coef. for macroalgae predation: LPOP");
            S.WriteLine("C   FPDPM = phos. distribution coef. for macroalgae predation: DOP");
            S.WriteLine("C   FPIPM = phos. distribution coef. for macroalgae predation: Inorganic P");
            S.WriteLine("C    FPRm = phos. distribution coef. of RPOP for macroalgae metabolism");
            S.WriteLine("C    FPLm = phos. distribution coef. of LPOP for macroalgae metabolism");
            S.WriteLine("C    APCM = factor to modify APC for macroalgae");
            // FPDm and FPIm in the second sum are written on C20, so the macroalgae metabolism
            // fractions span C19 and C20, just as the other groups span C18 and C20.
            S.WriteLine("C Note, the following must sum to 1.0:");
            S.WriteLine("C         FPRPM + FPLPM + FPDPM + FPIPM = 1.0");
            S.WriteLine("C         FPRm + FPLm + FPDm + FPIm = 1.0");
            S.WriteLine("C");
            S.WriteLine("C19   FPRPM   FPLPM   FPDPM   FPIPM    FPRm    FPLm    APCM");

            header = S.ToString();
        }

        /// <summary>
        /// Writes the C20 header with the DOP and inorganic P fractions for all four groups plus
        /// the sorbed/dissolved PO4 partition coefficient. Pipes split the nine columns into groups
        /// of four, four and one.
        /// </summary>
        public static void CardHeader_C20(Model model, out string header,
            DCC.Enums.InputFormat fileFormat = DCC.Enums.InputFormat.EEMS10)
        {
            StringWriter S = new StringWriter();

            S.WriteLine(strSeparator);
            S.WriteLine("C20 constant parameters for PHOSPHORUS (see Table 3-3)");
            S.WriteLine("C    FPDc = phosphorus distribution coef. of DOP for cyanobacteria metabolism");
            S.WriteLine("C    FPDd = phosphorus distribution coef. of DOP for algae diatoms metabolism");
            S.WriteLine("C    FPDg = phosphorus distribution coef. of DOP for algae greens metabolism");
            S.WriteLine("C    FPDm = phosphorus distribution coef. of DOP for macroalgae metabolism");
            S.WriteLine("C    FPIc = phosphorus distribution coef. of P4T for cyanobacteria metabolism");
            S.WriteLine("C    FPId = phosphorus distribution coef. of P4T for algae diatoms metabolism");
            S.WriteLine("C    FPIg = phosphorus distribution coef. of P4T for algae greens metabolism");
            S.WriteLine("C    FPIm = phosphorus distribution coef. of P4T for macroalgae metabolism");
            S.WriteLine("C   KPO4p = partition coefficient for sorbed/dissolved PO4");
            S.WriteLine("C");
            // These notes repeat C18's per-group sums because half of each sum lives on this card;
            // the macroalgae sum appears on C19 instead.
            S.WriteLine("C Notes, the following must sum to 1.0:");
            S.WriteLine("C         FPRc + FPLc + FPDc + FPIc = 1.0");
            S.WriteLine("C         FPRd + FPLd + FPDd + FPId = 1.0");
            S.WriteLine("C         FPRg + FPLg + FPDg + FPIg = 1.0");
            S.WriteLine("C");
            S.WriteLine("C20     FPDc   FPDd    FPDg    FPDm |  FPIc    FPId    FPIg    FPIm | KPO4p");

            header = S.ToString();
        }

        /// <summary>
        /// Writes the C21 phosphorus rate header with nine columns: minimum rates for RPOP, LPOP
        /// and DOP, their algae-related constants in the same order, and three CPprm constants that
        /// the text ties to the algae phosphorus-to-carbon ratio.
        /// </summary>
        public static void CardHeader_C21(Model model, out string header,
            DCC.Enums.InputFormat fileFormat = DCC.Enums.InputFormat.EEMS10)
        {
            StringWriter S = new StringWriter();

            S.WriteLine(strSeparator);
            S.WriteLine("C21 constant parameters for PHOSPHORUS (see Table 3-3)");
            S.WriteLine("C     KRP = minimum hydrolysis rate (1/day) of RPOP");
            S.WriteLine("C     KLP = minimum hydrolysis rate (1/day) of LPOP");
            S.WriteLine("C     KDP = minimum mineralization rate (1/day) of DOP");
            S.WriteLine("C  KRPalg = constant relating hydrolysis rate of RPOP to algae");
            S.WriteLine("C  KLPalg = constant relating hydrolysis rate of LPOP to algae");
            S.WriteLine("C  KDPalg = constant relating mineralization rate of DOP to algae");
            S.WriteLine("C  CPprm1 = constant used in determining algae Phos-to-Carbon ratio");
            S.WriteLine("C  CPprm2 = constant used in determining algae Phos-to-Carbon ratio");
            S.WriteLine("C  CPprm3 = constant used in determining algae Phos-to-Carbon ratio");
            S.WriteLine("C");
            S.WriteLine("C21     KRP     KLP     KDP  KRPalg  KLPalg  KDPalg  CPprm1  CPprm2  CPprm3");

            header = S.ToString();
        }

        /// <summary>
        /// Writes the C22 nitrogen distribution header, laid out like C18 with ten columns: four
        /// predation fractions, then RPON and LPON metabolism fractions for cyanobacteria, diatoms
        /// and greens. Its column row has no pipe separators.
        /// </summary>
        public static void CardHeader_C22(Model model, out string header,
            DCC.Enums.InputFormat fileFormat = DCC.Enums.InputFormat.EEMS10)
        {
            StringWriter S = new StringWriter();

            S.WriteLine(strSeparator);
            S.WriteLine("C22 ONE TITLE CARD FOLLOWS:");
            S.WriteLine("$$ C22 constant parameters for NITROGEN (see Table 3-4) $$");
            S.WriteLine("C");
            S.WriteLine("C    FNRP = nitrogen distribution coef. for algae predation: RPON");
            S.WriteLine("C    FNLP = nitrogen distribution coef. for algae predation: LPON");
            S.WriteLine("C    FNDP = nitrogen distribution coef. for algae predation: DON");
            S.WriteLine("C    FNIP = nitrogen distribution coef. for algae predation: Inorganic N");
            S.WriteLine("C    FNRc = nitrogen distribution coef. of RPON for cyanobacteria metabolism");
            S.WriteLine("C    FNRd = nitrogen distribution coef. of RPON for algae diatoms metabolism");
            S.WriteLine("C    FNRg = nitrogen distribution coef. of RPON for algae greens  metabolism");
            S.WriteLine("C    FNLc = nitrogen distribution coef. of LPON for cyanobacteria metabolism");
            S.WriteLine("C    FNLd = nitrogen distribution coef. of LPON for algae diatoms metabolism");
            S.WriteLine("C    FNLg = nitrogen distribution coef. of LPON for algae greens  metabolism");
            S.WriteLine("C");
            S.WriteLine("C22    FNRP    FNLP    FNDP    FNIP    FNRc    FNRd    FNRg    FNLc    FNLd    FNLg");

            header = S.ToString();
        }

        /// <summary>
        /// Writes the C23 macroalgae nitrogen header with six columns: four predation fractions and
        /// the RPON and LPON metabolism fractions. No sum note is written here, unlike the
        /// phosphorus counterpart C19.
        /// </summary>
        public static void CardHeader_C23(Model model, out string header,
            DCC.Enums.InputFormat fileFormat = DCC.Enums.InputFormat.EEMS10)
        {
            StringWriter S = new StringWriter();

            S.WriteLine(strSeparator);
            S.WriteLine("C23 ONE TITLE CARD FOLLOWS:");
            S.WriteLine("$$ C23  constant parameters for NITROGEN (macroalgae)");
            S.WriteLine("C");
            S.WriteLine("C   FNRPM = nitrogen distribution coef. for marcoalgae predation: RPON");
            S.WriteLine("C   FNLPM = nitrogen distribution coef. for marcoalgae predation: LPON");
            S.WriteLine("C   FNDPM = nitrogen distribution coef. for marcoalgae predation: DON");
            S.WriteLine("C   FNIPM = nitrogen distribution coef. for marcoalgae predation: Inorganic N");
            S.WriteLine("C    FNRm = nitrogen distribution coef. of RPON for macroalgae metabolism");
            S.WriteLine("C    FNLm = nitrogen distribution coef. of LPON for macroalgae metabolism");
            S.WriteLine("C");
            S.WriteLine("C23   FNRPM   FNLPM   FNDPM   FNIPM    FNRm    FNLm");

            header = S.ToString();
        }

        /// <summary>
        /// Writes the C24 header with twelve columns in three blocks of four (cyanobacteria,
        /// diatoms, greens, macroalgae): DON fractions, DIN fractions, then nitrogen-to-carbon
        /// ratios.
        /// </summary>
        public static void CardHeader_C24(Model model, out string header,
            DCC.Enums.InputFormat fileFormat = DCC.Enums.InputFormat.EEMS10)
        {
            StringWriter S = new StringWriter();

            S.WriteLine(strSeparator);
            S.WriteLine("C24 constant parameters for NITROGEN (see Table 3-4)");
            S.WriteLine("C    FNDc = nitrogen distribution coef. of DON for cyanobacteria metabolism");
            S.WriteLine("C    FNDd = nitrogen distribution coef. of DON for algae diatoms metabolism");
            S.WriteLine("C    FNDg = nitrogen distribution coef. of DON for algae greens  metabolism");
            S.WriteLine("C    FNDm = nitrogen distribution coef. of DON for macroalgae    metabolism");
            S.WriteLine("C    FNIc = nitrogen distribution coef. of DIN for cyanobacteria metabolism");
            S.WriteLine("C    FNId = nitrogen distribution coef. of DIN for algae diatoms metabolism");
            S.WriteLine("C    FNIg = nitrogen distribution coef. of DIN for algae greens  metabolism");
            S.WriteLine("C    FNIm = nitrogen distribution coef. of DIN for macroalgae    metabolism");
            S.WriteLine("C    ANCc = nitrogen-to-carbon ratio for cyanobacteria");
            S.WriteLine("C    ANCd = nitrogen-to-carbon ratio for algae diatoms");
            S.WriteLine("C    ANCg = nitrogen-to-carbon ratio for algae greens");
            S.WriteLine("C    ANCm = nitrogen-to-carbon ratio for macroalgae");
            // The x stands for c, d, g or m. FNRx and FNLx come from C22, or from C23 for
            // macroalgae, so each group's four fractions are split across two cards.
            S.WriteLine("C Note: FNRx + FNLx + FNDx + FNIx = 1.0");
            S.WriteLine("C");
            S.WriteLine("C24    FNDc    FNDd    FNDg    FNDm    FNIc    FNId    FNIg    FNIm    ANCc    ANCd    ANCg    ANCm");

            header = S.ToString();
        }

        /// <summary>
        /// Writes the C25 header with seven columns covering denitrification and nitrification: the
        /// nitrate-per-DOC ratio, the maximum nitrification rate, its DO and NH4 half-saturation
        /// constants, a reference temperature and the sub- and superoptimal temperature constants.
        /// </summary>
        public static void CardHeader_C25(Model model, out string header,
            DCC.Enums.InputFormat fileFormat = DCC.Enums.InputFormat.EEMS10)
        {
            StringWriter S = new StringWriter();

            S.WriteLine(strSeparator);
            S.WriteLine("C25 constant parameters for NITROGEN (see Table 3-4)");
            S.WriteLine("C    ANDC = mass NO3 reduces per DOC oxidized (gN/gC)");
            S.WriteLine("C   rNitM = maximum nitrification rate (1/day)");
            S.WriteLine("C KHNitDO = nitrification half-sat. constant for D.O.");
            S.WriteLine("C  KHNitN = nitrification half-sat. constant for NH4");
            S.WriteLine("C    TNit = reference temperature for nitrification (degC)");
            S.WriteLine("C   KNit1 = suboptimal   temperature effect constant for nitrification");
            S.WriteLine("C   Knit2 = superoptimal temperature effect constant for nitrification");
            S.WriteLine("C");
            S.WriteLine("C25    ANDC   rNitM KHNitDO  KHNitN    TNit   KNit1   KNit2");

            header = S.ToString();
        }

        /// <summary>
        /// Writes the C26 nitrogen rate header with six columns: minimum rates for RPON, LPON and
        /// DON and their algae-related constants. It has the same layout as C21 without the three
        /// CPprm columns.
        /// </summary>
        public static void CardHeader_C26(Model model, out string header,
            DCC.Enums.InputFormat fileFormat = DCC.Enums.InputFormat.EEMS10)
        {
            StringWriter S = new StringWriter();

            S.WriteLine(strSeparator);
            S.WriteLine("C26 constant parameters for NITROGEN (see Table 3-4)");
            S.WriteLine("C     KRN = minimum hydrolysis rate (1/day) of RPON");
            S.WriteLine("C     KLN = minimum hydrolysis rate (1/day) of LPON");
            S.WriteLine("C     KDN = minimum mineralization rate (1/day) of DON");
            S.WriteLine("C  KRNalg = constant relating hydrolysis rate of RPON to algae");
            S.WriteLine("C  KLNalg = constant relating hydrolysis rate of LPON to algae");
            S.WriteLine("C  KDNalg = constant relating mineralization rate of DON to algae");
            S.WriteLine("C");
            S.WriteLine("C26     KRN     KLN     KDN  KRNalg  KLNalg  KDNalg");

            header = S.ToString();
        }

        /// <summary>
        /// Writes the C27 silica header with nine columns: predation and metabolism distribution
        /// coefficients for diatoms, the diatom silica-to-carbon ratio, the sorbed/dissolved
        /// partition coefficient, and the particulate silica dissolution rate with its reference
        /// temperature and temperature effect.
        /// </summary>
        public static void CardHeader_C27(Model model, out string header,
            DCC.Enums.InputFormat fileFormat = DCC.Enums.InputFormat.EEMS10)
        {
            StringWriter S = new StringWriter();

            S.WriteLine(strSeparator);
            S.WriteLine("C27 ONE TITLE CARD FOLLOWS:");
            S.WriteLine("$$ C27 constant parameters for SILICA (see Table 3-5) $$");
            S.WriteLine("C");
            S.WriteLine("C    FSPP = silica distribution coef. for diatom predation");
            S.WriteLine("C    FSIP = silica distribution coef. for diatom predation");
            S.WriteLine("C    FSPd = silica distribution coef. for diatom metabolism");
            S.WriteLine("C    FSId = silica distribution coef. for diatom metabolism");
            S.WriteLine("C    ASCd = silica-to-carbon ratio for algae diatoms");
            S.WriteLine("C    KSAp = partition coef. for sorbed/dissolved SA");
            S.WriteLine("C     KSU = dissolution rate (1/day) of particulate silica (PSi)");
            S.WriteLine("C   TRSUA = reference temperature (degC) for PSi dissolution");
            S.WriteLine("C   KTSUA = temperature effect on PSi dissolution");
            S.WriteLine("C");
            S.WriteLine("C27    FSPP    FSIP    FSPd    FSId    ASCd    KSAp     KSU   TRSUA   KTSUA");

            header = S.ToString();
        }

        /// <summary>
        /// Writes the C28 COD and dissolved-oxygen header with ten columns: algae oxygen
        /// stoichiometry, reaeration constants, COD decay half-saturation, rate and temperature
        /// terms, and the macroalgae photosynthesis and respiration oxygen-to-carbon ratios.
        /// </summary>
        public static void CardHeader_C28(Model model, out string header,
            DCC.Enums.InputFormat fileFormat = DCC.Enums.InputFormat.EEMS10)
        {
            StringWriter S = new StringWriter();

            S.WriteLine(strSeparator);
            S.WriteLine("C28 ONE TITLE CARD FOLLOWS:");
            S.WriteLine("$$ C28 constant parameters for COD & DO (see Table 3-6) $$");
            S.WriteLine("C");
            S.WriteLine("C    AOCR = stoichiometric algae oxygen-to-carbon ratio (gO2/gC)");
            S.WriteLine("C    AONT = stoichiometric algae oxygen=to-nitrate ratio (gO2/gN)");
            // The two numbers in this line are part of the label text only; this method neither
            // chooses between them nor writes any value.
            S.WriteLine("C     KRO = reaeration constant (3.933 for OConnor-Dobbins; 5.32 for Owen-Gibbs)");
            S.WriteLine("C     KTR = temperature rate constant for reaeration");
            S.WriteLine("C   KHCOD = oxygen half-saturation constant for COD decay (mg/L O2)");
            S.WriteLine("C     KCD = COD decay rate (1/day)");
            S.WriteLine("C   TRCOD = reference temperature for COD decay (degC)");
            S.WriteLine("C   KTCOD = temperature rate constant for COD decay");
            S.WriteLine("C  AOCRpm = macroalgae photosynthesis oxygen-to-carbon ratio");
            S.WriteLine("C  AOCRrm = macroalgae respiration oxygen-to-carbon ratio");
            S.WriteLine("C");
            S.WriteLine("C28    AOCR    AONT     KRO     KTR   KHCOD     KCD   TRCOD   KTCOD  AOCRpm  AOCRrm");

            header = S.ToString();
        }

        #endregion

        #endregion

    }
}
