/*
 * Reads the water-quality cards C13 through C30 from an efdc.inp stream into a WaterQualityModule,
 * one card per method. Each reader skips lines that begin with C, E, !, *, $ or # (C30 also skips
 * blank lines). It then splits the first other line with InputUtilities.ParseDataLine and assigns
 * the values to module fields by position. A line with too few values, or an exception while
 * assigning, is reported through InputMaster.AddToErrorLog, and only a card read without errors is
 * recorded with InputMaster.AddToCheckin. All readers advance the same StreamReader, and each one
 * takes the next data line, so they must be called in the order the cards appear in the file. C28
 * also copies KDC, which C16 reads, into the kinetic zone table.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using EVRALIX.Common;

namespace EVRALIX.EFDC
{
    public partial class InputWQ3DWC : IDisposable
    {
        /// <summary>
        /// Fills TRc, TRd, TRg, TRm and KTBc, KTBd, KTBg, KTBm from the first eight values of the
        /// card's data line. The module comes in by ref and is changed in place, and the reader is
        /// left positioned just after the data line for the next card's reader.
        /// </summary>
        public static void ReadCard_C13(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            // Counts failures for this card; the check-in at the end depends on it staying zero.
            int numErrors = 0;
            string[] values; string commentStr = "";
            string str;
            // Advances past marker lines; the test is on the raw first character with no trimming,
            // so an indented comment line counts as data, and any line whose first character is
            // one of these markers is skipped even if it holds numbers.
            while (true)
            {
                str = fi.ReadLine();
                if (str.StartsWith("C") || str.StartsWith("E") || str.StartsWith("!") || str.StartsWith("*") || str.StartsWith("$") || str.StartsWith("#")) { } else { break; }
                // The end-of-stream check runs only after a marker line has been seen, so the loop
                // stops there with that line still in str.
                if (fi.EndOfStream) { break; }
            }
            // Splits the chosen line and returns how many values it found; the guard below uses
            // that count before any index into values is touched.
            int numValues = InputUtilities.ParseDataLine(str, out values, out commentStr, true);

            // numValues > 7 means at least eight values, matching indices 0 to 7. For example, a
            // line of 7 values takes the else branch, while a line of 10 values uses the first
            // eight and ignores the rest.
            if (numValues > 7)
            {
                // The fields are assigned one after another, so if a parse throws partway, the
                // fields before it already hold new values and the ones after it keep their
                // previous values.
                try
                {
                    // Each call receives the string token together with the field's current value,
                    // and whatever it returns replaces the field.
                    wq.TRc = EVRALIX.Common.Parse.ParseFltSafe(values[0], wq.TRc);
                    wq.TRd = EVRALIX.Common.Parse.ParseFltSafe(values[1], wq.TRd);
                    wq.TRg = EVRALIX.Common.Parse.ParseFltSafe(values[2], wq.TRg);
                    wq.TRm = EVRALIX.Common.Parse.ParseFltSafe(values[3], wq.TRm);
                    wq.KTBc = EVRALIX.Common.Parse.ParseFltSafe(values[4], wq.KTBc);
                    wq.KTBd = EVRALIX.Common.Parse.ParseFltSafe(values[5], wq.KTBd);
                    wq.KTBg = EVRALIX.Common.Parse.ParseFltSafe(values[6], wq.KTBg);
                    wq.KTBm = EVRALIX.Common.Parse.ParseFltSafe(values[7], wq.KTBm);
                }
                catch
                {
                    // An exception from any of the eight assignments lands here; it is logged once
                    // per card, not once per field.
                    numErrors += 1;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                // On a short line nothing is assigned, so every field keeps the value it had
                // before this card was read.
                numErrors += 1;
                InputMaster.AddToErrorLog(cardNo, 1, 1, "efdc.inp");
            }

            // The card is checked in only when both the count test and all assignments succeeded.
            if (numErrors == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
        }

        /// <summary>
        /// Reads nine values into FCRP, FCLP, FCDP, FCDc, FCDd, FCDg, KHRc, KHRd and KHRg, using
        /// the same skip, parse, assign and check-in sequence as C13.
        /// </summary>
        public static void ReadCard_C14(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            int numErrors = 0;
            string[] values; string commentStr = "";
            string str;
            while (true)
            {
                str = fi.ReadLine();
                if (str.StartsWith("C") || str.StartsWith("E") || str.StartsWith("!") || str.StartsWith("*") || str.StartsWith("$") || str.StartsWith("#")) { } else { break; }
                if (fi.EndOfStream) { break; }
            }                int numValues = InputUtilities.ParseDataLine(str, out values, out commentStr, true);

            // numValues > 8 requires at least nine values for indices 0 to 8; a line of eight
            // values assigns nothing and logs an error.
            if (numValues > 8)
            {
                try
                {
                    // Assignment order matches column order on the card line, so moving a line
                    // here changes which column feeds which field.
                    wq.FCRP = EVRALIX.Common.Parse.ParseFltSafe(values[0], wq.FCRP);
                    wq.FCLP = EVRALIX.Common.Parse.ParseFltSafe(values[1], wq.FCLP);
                    wq.FCDP = EVRALIX.Common.Parse.ParseFltSafe(values[2], wq.FCDP);
                    wq.FCDc = EVRALIX.Common.Parse.ParseFltSafe(values[3], wq.FCDc);
                    wq.FCDd = EVRALIX.Common.Parse.ParseFltSafe(values[4], wq.FCDd);
                    wq.FCDg = EVRALIX.Common.Parse.ParseFltSafe(values[5], wq.FCDg);
                    wq.KHRc = EVRALIX.Common.Parse.ParseFltSafe(values[6], wq.KHRc);
                    wq.KHRd = EVRALIX.Common.Parse.ParseFltSafe(values[7], wq.KHRd);
                    wq.KHRg = EVRALIX.Common.Parse.ParseFltSafe(values[8], wq.KHRg);
                }
                catch
                {
                    numErrors += 1;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                numErrors += 1;
                // Here the short-line branch passes the same third argument to AddToErrorLog as
                // the exception branch above.
                InputMaster.AddToErrorLog(cardNo, 1, 2, "efdc.inp");
            }

            if (numErrors == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
        }

        /// <summary>
        /// Reads five values into FCRPM, FCLPM, FCDPM, FCDM and KHRm; the skip loop, error logging
        /// and check-in work as in C13.
        /// </summary>
        public static void ReadCard_C15(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            int numErrors = 0;
            string[] values; string commentStr = "";
            string str;
            while (true)
            {
                str = fi.ReadLine();
                if (str.StartsWith("C") || str.StartsWith("E") || str.StartsWith("!") || str.StartsWith("*") || str.StartsWith("$") || str.StartsWith("#")) { } else { break; }
                if (fi.EndOfStream) { break; }
            }                int numValues = InputUtilities.ParseDataLine(str, out values, out commentStr, true);

            // numValues > 4 means at least five values. With four values the else branch runs and
            // all five fields keep their old contents.
            if (numValues > 4)
            {
                try
                {
                    // If the third token fails to parse by throwing, FCRPM and FCLPM are already
                    // updated while FCDPM, FCDM and KHRm are not.
                    wq.FCRPM = EVRALIX.Common.Parse.ParseFltSafe(values[0], wq.FCRPM);
                    wq.FCLPM = EVRALIX.Common.Parse.ParseFltSafe(values[1], wq.FCLPM);
                    wq.FCDPM = EVRALIX.Common.Parse.ParseFltSafe(values[2], wq.FCDPM);
                    wq.FCDM = EVRALIX.Common.Parse.ParseFltSafe(values[3], wq.FCDM);
                    wq.KHRm = EVRALIX.Common.Parse.ParseFltSafe(values[4], wq.KHRm);
                }
                catch
                {
                    numErrors += 1;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                numErrors += 1;
                InputMaster.AddToErrorLog(cardNo, 1, 1, "efdc.inp");
            }
            // Skipped on either failure path, so a card with any error is never checked in.
            if (numErrors == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
        }

        /// <summary>
        /// Reads seven values into KRC, KLC, KDC, KRCalg, KLCalg, KDCalg and KDCalgm. KDC set here
        /// is later copied into the kinetic zone table by ReadCard_C28, so this card must be read
        /// before that one for the copy to reflect the file.
        /// </summary>
        public static void ReadCard_C16(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            int numErrors = 0;
            string[] values; string commentStr = "";
            string str;
            while (true)
            {
                str = fi.ReadLine();
                if (str.StartsWith("C") || str.StartsWith("E") || str.StartsWith("!") || str.StartsWith("*") || str.StartsWith("$") || str.StartsWith("#")) { } else { break; }
                if (fi.EndOfStream) { break; }
            }                int numValues = InputUtilities.ParseDataLine(str, out values, out commentStr, true);

            // numValues > 6 means at least seven values for indices 0 to 6; for example, a
            // nine-value line fills these seven fields and leaves the last two tokens unused.
            if (numValues > 6)
            {
                try
                {
                    wq.KRC = EVRALIX.Common.Parse.ParseFltSafe(values[0], wq.KRC);
                    wq.KLC = EVRALIX.Common.Parse.ParseFltSafe(values[1], wq.KLC);
                    // This is the value that ReadCard_C28 writes into KineticZones[4, 0].
                    wq.KDC = EVRALIX.Common.Parse.ParseFltSafe(values[2], wq.KDC);
                    wq.KRCalg = EVRALIX.Common.Parse.ParseFltSafe(values[3], wq.KRCalg);
                    wq.KLCalg = EVRALIX.Common.Parse.ParseFltSafe(values[4], wq.KLCalg);
                    wq.KDCalg = EVRALIX.Common.Parse.ParseFltSafe(values[5], wq.KDCalg);
                    wq.KDCalgm = EVRALIX.Common.Parse.ParseFltSafe(values[6], wq.KDCalgm);
                }
                catch
                {
                    numErrors += 1;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                // Both failure branches of this card pass the same third argument to the error
                // log.
                numErrors += 1;
                InputMaster.AddToErrorLog(cardNo, 1, 2, "efdc.inp");
            }

            if (numErrors == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
        }

        /// <summary>
        /// Reads seven values into TRHDR, TRMNL, KTHDR, KTMNL, KHORDO, KHDNN and AANOX with the
        /// shared skip, parse and check-in pattern.
        /// </summary>
        public static void ReadCard_C17(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            int numErrors = 0;
            string[] values; string commentStr = "";
            string str;
            while (true)
            {
                str = fi.ReadLine();
                if (str.StartsWith("C") || str.StartsWith("E") || str.StartsWith("!") || str.StartsWith("*") || str.StartsWith("$") || str.StartsWith("#")) { } else { break; }
                if (fi.EndOfStream) { break; }
            }                int numValues = InputUtilities.ParseDataLine(str, out values, out commentStr, true);

            // At least seven values are required; six values, for instance, log an error and leave
            // all seven fields unchanged.
            if (numValues > 6)
            {
                try
                {
                    // A failure at any token stops the remaining assignments, leaving a mix of new
                    // and old values in this group.
                    wq.TRHDR = EVRALIX.Common.Parse.ParseFltSafe(values[0], wq.TRHDR);
                    wq.TRMNL = EVRALIX.Common.Parse.ParseFltSafe(values[1], wq.TRMNL);
                    wq.KTHDR = EVRALIX.Common.Parse.ParseFltSafe(values[2], wq.KTHDR);
                    wq.KTMNL = EVRALIX.Common.Parse.ParseFltSafe(values[3], wq.KTMNL);
                    wq.KHORDO = EVRALIX.Common.Parse.ParseFltSafe(values[4], wq.KHORDO);
                    wq.KHDNN = EVRALIX.Common.Parse.ParseFltSafe(values[5], wq.KHDNN);
                    wq.AANOX = EVRALIX.Common.Parse.ParseFltSafe(values[6], wq.AANOX);
                }
                catch
                {
                    numErrors += 1;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                numErrors += 1;
                InputMaster.AddToErrorLog(cardNo, 1, 1, "efdc.inp");
            }
            // Reached with numErrors at zero only when the line had enough values and no
            // assignment threw.
            if (numErrors == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
        }

        /// <summary>
        /// Reads ten values into FPRP, FPLP, FPDP, FPIP, FPRc, FPRd, FPRg, FPLc, FPLd and FPLg,
        /// following the pattern of C13.
        /// </summary>
        public static void ReadCard_C18(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            int numErrors = 0;
            string[] values; string commentStr = "";
            string str;
            while (true)
            {
                str = fi.ReadLine();
                if (str.StartsWith("C") || str.StartsWith("E") || str.StartsWith("!") || str.StartsWith("*") || str.StartsWith("$") || str.StartsWith("#")) { } else { break; }
                if (fi.EndOfStream) { break; }
            }                int numValues = InputUtilities.ParseDataLine(str, out values, out commentStr, true);

            // numValues > 9 requires ten values, indices 0 to 9. Nine values fail the test; eleven
            // use the first ten.
            if (numValues > 9)
            {
                try
                {
                    // The four FP*P fields come first and the six per-group FPR/FPL fields follow,
                    // in the column order of the card line.
                    wq.FPRP = EVRALIX.Common.Parse.ParseFltSafe(values[0], wq.FPRP);
                    wq.FPLP = EVRALIX.Common.Parse.ParseFltSafe(values[1], wq.FPLP);
                    wq.FPDP = EVRALIX.Common.Parse.ParseFltSafe(values[2], wq.FPDP);
                    wq.FPIP = EVRALIX.Common.Parse.ParseFltSafe(values[3], wq.FPIP);
                    wq.FPRc = EVRALIX.Common.Parse.ParseFltSafe(values[4], wq.FPRc);
                    wq.FPRd = EVRALIX.Common.Parse.ParseFltSafe(values[5], wq.FPRd);
                    wq.FPRg = EVRALIX.Common.Parse.ParseFltSafe(values[6], wq.FPRg);
                    wq.FPLc = EVRALIX.Common.Parse.ParseFltSafe(values[7], wq.FPLc);
                    wq.FPLd = EVRALIX.Common.Parse.ParseFltSafe(values[8], wq.FPLd);
                    wq.FPLg = EVRALIX.Common.Parse.ParseFltSafe(values[9], wq.FPLg);
                }
                catch
                {
                    numErrors += 1;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                numErrors += 1;
                InputMaster.AddToErrorLog(cardNo, 1, 1, "efdc.inp");
            }
            // A card that failed is not checked in, though any fields assigned before an exception
            // keep their new values.
            if (numErrors == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
        }

        /// <summary>
        /// Reads seven values into FPRPM, FPLPM, FPDPM, FPIPM, FPRm, FPLm and APCM with the same
        /// skip, parse, assign and check-in sequence.
        /// </summary>
        public static void ReadCard_C19(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            int numErrors = 0;
            string[] values; string commentStr = "";
            string str;
            while (true)
            {
                str = fi.ReadLine();
                if (str.StartsWith("C") || str.StartsWith("E") || str.StartsWith("!") || str.StartsWith("*") || str.StartsWith("$") || str.StartsWith("#")) { } else { break; }
                if (fi.EndOfStream) { break; }
            }   int numValues = InputUtilities.ParseDataLine(str, out values, out commentStr, true);

            // At least seven values are needed; the guard keeps the index into values at 6 or
            // below.
            if (numValues > 6)
            {
                try
                {
                    wq.FPRPM = EVRALIX.Common.Parse.ParseFltSafe(values[0], wq.FPRPM);
                    wq.FPLPM = EVRALIX.Common.Parse.ParseFltSafe(values[1], wq.FPLPM);
                    wq.FPDPM = EVRALIX.Common.Parse.ParseFltSafe(values[2], wq.FPDPM);
                    wq.FPIPM = EVRALIX.Common.Parse.ParseFltSafe(values[3], wq.FPIPM);
                    wq.FPRm = EVRALIX.Common.Parse.ParseFltSafe(values[4], wq.FPRm);
                    wq.FPLm = EVRALIX.Common.Parse.ParseFltSafe(values[5], wq.FPLm);
                    // APCM is the last column read; if it alone fails by throwing, the six fields
                    // above are already updated.
                    wq.APCM = EVRALIX.Common.Parse.ParseFltSafe(values[6], wq.APCM);
                }
                catch
                {
                    numErrors += 1;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                numErrors += 1;
                InputMaster.AddToErrorLog(cardNo, 1, 1, "efdc.inp");
            }
            // Check-in happens only after both the count test and every assignment succeeded.
            if (numErrors == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
        }

        /// <summary>
        /// Reads nine values into FPDc, FPDd, FPDg, FPDm, FPIc, FPId, FPIg, FPIm and KPO4p,
        /// following the C13 pattern.
        /// </summary>
        public static void ReadCard_C20(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            int numErrors = 0;
            string[] values; string commentStr = "";
            string str;
            while (true)
            {
                str = fi.ReadLine();
                if (str.StartsWith("C") || str.StartsWith("E") || str.StartsWith("!") || str.StartsWith("*") || str.StartsWith("$") || str.StartsWith("#")) { } else { break; }
                if (fi.EndOfStream) { break; }
            }     int numValues = InputUtilities.ParseDataLine(str, out values, out commentStr, true);

            // numValues > 8 means nine or more values. With eight, the else branch logs and
            // nothing is assigned.
            if (numValues > 8)
            {
                try
                {
                    // The eight FPD/FPI fields take columns 0 to 7 and KPO4p takes column 8;
                    // reordering these lines would shift which value lands where.
                    wq.FPDc = EVRALIX.Common.Parse.ParseFltSafe(values[0], wq.FPDc);
                    wq.FPDd = EVRALIX.Common.Parse.ParseFltSafe(values[1], wq.FPDd);
                    wq.FPDg = EVRALIX.Common.Parse.ParseFltSafe(values[2], wq.FPDg);
                    wq.FPDm = EVRALIX.Common.Parse.ParseFltSafe(values[3], wq.FPDm);
                    wq.FPIc = EVRALIX.Common.Parse.ParseFltSafe(values[4], wq.FPIc);
                    wq.FPId = EVRALIX.Common.Parse.ParseFltSafe(values[5], wq.FPId);
                    wq.FPIg = EVRALIX.Common.Parse.ParseFltSafe(values[6], wq.FPIg);
                    wq.FPIm = EVRALIX.Common.Parse.ParseFltSafe(values[7], wq.FPIm);
                    wq.KPO4p = EVRALIX.Common.Parse.ParseFltSafe(values[8], wq.KPO4p);
                }
                catch
                {
                    numErrors += 1;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                numErrors += 1;
                InputMaster.AddToErrorLog(cardNo, 1, 1, "efdc.inp");
            }
            // An error on either path leaves the card out of the check-in list.
            if (numErrors == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
        }

        /// <summary>
        /// Reads nine values into KRP, KLP, KDP, KRPalg, KLPalg, KDPalg and CPprm1 to CPprm3, using
        /// the shared reading pattern.
        /// </summary>
        public static void ReadCard_C21(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            int numErrors = 0;
            string[] values; string commentStr = "";
            string str;
            while (true)
            {
                str = fi.ReadLine();
                if (str.StartsWith("C") || str.StartsWith("E") || str.StartsWith("!") || str.StartsWith("*") || str.StartsWith("$") || str.StartsWith("#")) { } else { break; }
                if (fi.EndOfStream) { break; }
            }   int numValues = InputUtilities.ParseDataLine(str, out values, out commentStr, true);

            // At least nine values are required for indices 0 to 8; extra tokens beyond the ninth
            // are ignored.
            if (numValues > 8)
            {
                try
                {
                    wq.KRP = EVRALIX.Common.Parse.ParseFltSafe(values[0], wq.KRP);
                    wq.KLP = EVRALIX.Common.Parse.ParseFltSafe(values[1], wq.KLP);
                    wq.KDP = EVRALIX.Common.Parse.ParseFltSafe(values[2], wq.KDP);
                    wq.KRPalg = EVRALIX.Common.Parse.ParseFltSafe(values[3], wq.KRPalg);
                    wq.KLPalg = EVRALIX.Common.Parse.ParseFltSafe(values[4], wq.KLPalg);
                    wq.KDPalg = EVRALIX.Common.Parse.ParseFltSafe(values[5], wq.KDPalg);
                    // CPprm1, CPprm2 and CPprm3 are columns 6, 7 and 8 and are only reached if the
                    // six assignments before them did not throw.
                    wq.CPprm1 = EVRALIX.Common.Parse.ParseFltSafe(values[6], wq.CPprm1);
                    wq.CPprm2 = EVRALIX.Common.Parse.ParseFltSafe(values[7], wq.CPprm2);
                    wq.CPprm3 = EVRALIX.Common.Parse.ParseFltSafe(values[8], wq.CPprm3);
                }
                catch
                {
                    numErrors += 1;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                numErrors += 1;
                InputMaster.AddToErrorLog(cardNo, 1, 1, "efdc.inp");
            }
            // Only a card with no errors is recorded as checked in.
            if (numErrors == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
        }

        /// <summary>
        /// Reads ten values into FNRP, FNLP, FNDP, FNIP, FNRc, FNRd, FNRg, FNLc, FNLd and FNLg,
        /// following the C13 pattern.
        /// </summary>
        public static void ReadCard_C22(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            int numErrors = 0;
            string[] values; string commentStr = "";
            string str;
            while (true)
            {
                str = fi.ReadLine();
                if (str.StartsWith("C") || str.StartsWith("E") || str.StartsWith("!") || str.StartsWith("*") || str.StartsWith("$") || str.StartsWith("#")) { } else { break; }
                if (fi.EndOfStream) { break; }
            }   int numValues = InputUtilities.ParseDataLine(str, out values, out commentStr, true);

            // numValues > 9 requires ten values; a nine-value line assigns nothing.
            if (numValues > 9)
            {
                try
                {
                    // Columns map one-to-one to fields in the order written, so an exception at
                    // column k leaves columns 0 to k-1 applied and the rest unchanged.
                    wq.FNRP = EVRALIX.Common.Parse.ParseFltSafe(values[0], wq.FNRP);
                    wq.FNLP = EVRALIX.Common.Parse.ParseFltSafe(values[1], wq.FNLP);
                    wq.FNDP = EVRALIX.Common.Parse.ParseFltSafe(values[2], wq.FNDP);
                    wq.FNIP = EVRALIX.Common.Parse.ParseFltSafe(values[3], wq.FNIP);
                    wq.FNRc = EVRALIX.Common.Parse.ParseFltSafe(values[4], wq.FNRc);
                    wq.FNRd = EVRALIX.Common.Parse.ParseFltSafe(values[5], wq.FNRd);
                    wq.FNRg = EVRALIX.Common.Parse.ParseFltSafe(values[6], wq.FNRg);
                    wq.FNLc = EVRALIX.Common.Parse.ParseFltSafe(values[7], wq.FNLc);
                    wq.FNLd = EVRALIX.Common.Parse.ParseFltSafe(values[8], wq.FNLd);
                    wq.FNLg = EVRALIX.Common.Parse.ParseFltSafe(values[9], wq.FNLg);
                }
                catch
                {
                    numErrors += 1;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                numErrors += 1;
                // In this card both failure branches pass the same third argument to the error
                // log.
                InputMaster.AddToErrorLog(cardNo, 1, 2, "efdc.inp");
            }
            if (numErrors == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
        }

        /// <summary>
        /// Reads six values into FNRPM, FNLPM, FNDPM, FNIPM, FNRm and FNLm with the shared skip,
        /// parse and check-in sequence.
        /// </summary>
        public static void ReadCard_C23(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            int numErrors = 0;
            string[] values; string commentStr = "";
            string str;
            while (true)
            {
                str = fi.ReadLine();
                if (str.StartsWith("C") || str.StartsWith("E") || str.StartsWith("!") || str.StartsWith("*") || str.StartsWith("$") || str.StartsWith("#")) { } else { break; }
                if (fi.EndOfStream) { break; }
            }   int numValues = InputUtilities.ParseDataLine(str, out values, out commentStr, true);

            // numValues > 5 means at least six values for indices 0 to 5; for example, five values
            // take the else branch.
            if (numValues > 5)
            {
                try
                {
                    // An exception partway through leaves the earlier fields of this group updated
                    // and the later ones at their prior values.
                    wq.FNRPM = EVRALIX.Common.Parse.ParseFltSafe(values[0], wq.FNRPM);
                    wq.FNLPM = EVRALIX.Common.Parse.ParseFltSafe(values[1], wq.FNLPM);
                    wq.FNDPM = EVRALIX.Common.Parse.ParseFltSafe(values[2], wq.FNDPM);
                    wq.FNIPM = EVRALIX.Common.Parse.ParseFltSafe(values[3], wq.FNIPM);
                    wq.FNRm = EVRALIX.Common.Parse.ParseFltSafe(values[4], wq.FNRm);
                    wq.FNLm = EVRALIX.Common.Parse.ParseFltSafe(values[5], wq.FNLm);
                }
                catch
                {
                    numErrors += 1;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                numErrors += 1;
                InputMaster.AddToErrorLog(cardNo, 1, 1, "efdc.inp");
            }
            // Check-in requires that neither failure branch ran.
            if (numErrors == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
        }

        /// <summary>
        /// Reads twelve values, the largest count among the fixed-size cards here, into FNDc to
        /// FNDm, FNIc to FNIm and ANCc to ANCm, following the C13 pattern.
        /// </summary>
        public static void ReadCard_C24(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            int numErrors = 0;
            string[] values; string commentStr = "";
            string str;
            while (true)
            {
                str = fi.ReadLine();
                if (str.StartsWith("C") || str.StartsWith("E") || str.StartsWith("!") || str.StartsWith("*") || str.StartsWith("$") || str.StartsWith("#")) { } else { break; }
                if (fi.EndOfStream) { break; }
            }    int numValues = InputUtilities.ParseDataLine(str, out values, out commentStr, true);

            // numValues > 11 requires twelve values for indices 0 to 11; a line of eleven values
            // is rejected whole and leaves all twelve fields unchanged.
            if (numValues > 11)
            {
                try
                {
                    // Columns 0 to 3 feed the FND fields, 4 to 7 the FNI fields and 8 to 11 the
                    // ANC fields, in that order.
                    wq.FNDc = EVRALIX.Common.Parse.ParseFltSafe(values[0], wq.FNDc);
                    wq.FNDd = EVRALIX.Common.Parse.ParseFltSafe(values[1], wq.FNDd);
                    wq.FNDg = EVRALIX.Common.Parse.ParseFltSafe(values[2], wq.FNDg);
                    wq.FNDm = EVRALIX.Common.Parse.ParseFltSafe(values[3], wq.FNDm);
                    wq.FNIc = EVRALIX.Common.Parse.ParseFltSafe(values[4], wq.FNIc);
                    wq.FNId = EVRALIX.Common.Parse.ParseFltSafe(values[5], wq.FNId);
                    wq.FNIg = EVRALIX.Common.Parse.ParseFltSafe(values[6], wq.FNIg);
                    wq.FNIm = EVRALIX.Common.Parse.ParseFltSafe(values[7], wq.FNIm);
                    wq.ANCc = EVRALIX.Common.Parse.ParseFltSafe(values[8], wq.ANCc);
                    wq.ANCd = EVRALIX.Common.Parse.ParseFltSafe(values[9], wq.ANCd);
                    wq.ANCg = EVRALIX.Common.Parse.ParseFltSafe(values[10], wq.ANCg);
                    wq.ANCm = EVRALIX.Common.Parse.ParseFltSafe(values[11], wq.ANCm);
                }
                catch
                {
                    numErrors += 1;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                numErrors += 1;
                InputMaster.AddToErrorLog(cardNo, 1, 1, "efdc.inp");
            }
            // A rejected or partly failed card is not checked in.
            if (numErrors == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
        }

        /// <summary>
        /// Reads seven values into ANDC, rNitM, KHNitDO, KHNitN, TNit, KNit1 and Knit2 using the
        /// shared reading pattern.
        /// </summary>
        public static void ReadCard_C25(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            int numErrors = 0;
            string[] values; string commentStr = "";
            string str;
            while (true)
            {
                str = fi.ReadLine();
                if (str.StartsWith("C") || str.StartsWith("E") || str.StartsWith("!") || str.StartsWith("*") || str.StartsWith("$") || str.StartsWith("#")) { } else { break; }
                if (fi.EndOfStream) { break; }
            }      int numValues = InputUtilities.ParseDataLine(str, out values, out commentStr, true);

            // At least seven values are needed; the guard keeps indexing within 0 to 6.
            if (numValues > 6)
            {
                try
                {
                    wq.ANDC = EVRALIX.Common.Parse.ParseFltSafe(values[0], wq.ANDC);
                    wq.rNitM = EVRALIX.Common.Parse.ParseFltSafe(values[1], wq.rNitM);
                    wq.KHNitDO = EVRALIX.Common.Parse.ParseFltSafe(values[2], wq.KHNitDO);
                    wq.KHNitN = EVRALIX.Common.Parse.ParseFltSafe(values[3], wq.KHNitN);
                    wq.TNit = EVRALIX.Common.Parse.ParseFltSafe(values[4], wq.TNit);
                    wq.KNit1 = EVRALIX.Common.Parse.ParseFltSafe(values[5], wq.KNit1);
                    // Knit2 is assigned last and keeps its previous value if any earlier
                    // assignment in this block throws.
                    wq.Knit2 = EVRALIX.Common.Parse.ParseFltSafe(values[6], wq.Knit2);
                }
                catch
                {
                    numErrors += 1;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                numErrors += 1;
                // Both failure branches of this card pass the same third argument to the error
                // log.
                InputMaster.AddToErrorLog(cardNo, 1, 2, "efdc.inp");
            }
            if (numErrors == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
        }

        /// <summary>
        /// Reads six values into KRN, KLN, KDN, KRNalg, KLNalg and KDNalg, following the C13
        /// pattern.
        /// </summary>
        public static void ReadCard_C26(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            int numErrors = 0;
            string[] values; string commentStr = "";
            string str;
            while (true)
            {
                str = fi.ReadLine();
                if (str.StartsWith("C") || str.StartsWith("E") || str.StartsWith("!") || str.StartsWith("*") || str.StartsWith("$") || str.StartsWith("#")) { } else { break; }
                if (fi.EndOfStream) { break; }
            }  int numValues = InputUtilities.ParseDataLine(str, out values, out commentStr, true);

            // numValues > 5 means six or more values; for example, a seven-value line fills these
            // six fields and ignores the last token.
            if (numValues > 5)
            {
                try
                {
                    // The order of these assignments matches the column order of the card's data
                    // line.
                    wq.KRN = EVRALIX.Common.Parse.ParseFltSafe(values[0], wq.KRN);
                    wq.KLN = EVRALIX.Common.Parse.ParseFltSafe(values[1], wq.KLN);
                    wq.KDN = EVRALIX.Common.Parse.ParseFltSafe(values[2], wq.KDN);
                    wq.KRNalg = EVRALIX.Common.Parse.ParseFltSafe(values[3], wq.KRNalg);
                    wq.KLNalg = EVRALIX.Common.Parse.ParseFltSafe(values[4], wq.KLNalg);
                    wq.KDNalg = EVRALIX.Common.Parse.ParseFltSafe(values[5], wq.KDNalg);
                }
                catch
                {
                    numErrors += 1;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                numErrors += 1;
                InputMaster.AddToErrorLog(cardNo, 1, 1, "efdc.inp");
            }
            // Only an error-free card is added to the check-in record.
            if (numErrors == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
        }

        /// <summary>
        /// Reads nine values into FSPP, FSIP, FSPd, FSId, ASCd, KSAp, KSU, TRSUA and KTSUA with the
        /// shared skip, parse and check-in sequence.
        /// </summary>
        public static void ReadCard_C27(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            int numErrors = 0;
            string[] values; string commentStr = "";
            string str;
            while (true)
            {
                str = fi.ReadLine();
                if (str.StartsWith("C") || str.StartsWith("E") || str.StartsWith("!") || str.StartsWith("*") || str.StartsWith("$") || str.StartsWith("#")) { } else { break; }
                if (fi.EndOfStream) { break; }
            }    int numValues = InputUtilities.ParseDataLine(str, out values, out commentStr, true);

            // At least nine values are required for indices 0 to 8; eight values log an error with
            // no fields changed.
            if (numValues > 8)
            {
                try
                {
                    wq.FSPP = EVRALIX.Common.Parse.ParseFltSafe(values[0], wq.FSPP);
                    wq.FSIP = EVRALIX.Common.Parse.ParseFltSafe(values[1], wq.FSIP);
                    wq.FSPd = EVRALIX.Common.Parse.ParseFltSafe(values[2], wq.FSPd);
                    wq.FSId = EVRALIX.Common.Parse.ParseFltSafe(values[3], wq.FSId);
                    wq.ASCd = EVRALIX.Common.Parse.ParseFltSafe(values[4], wq.ASCd);
                    wq.KSAp = EVRALIX.Common.Parse.ParseFltSafe(values[5], wq.KSAp);
                    wq.KSU = EVRALIX.Common.Parse.ParseFltSafe(values[6], wq.KSU);
                    // TRSUA and KTSUA are the last two columns and are reached only if the seven
                    // assignments before them succeed.
                    wq.TRSUA = EVRALIX.Common.Parse.ParseFltSafe(values[7], wq.TRSUA);
                    wq.KTSUA = EVRALIX.Common.Parse.ParseFltSafe(values[8], wq.KTSUA);
                }
                catch
                {
                    numErrors += 1;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                numErrors += 1;
                InputMaster.AddToErrorLog(cardNo, 1, 1, "efdc.inp");
            }
            // The card is checked in only when no error was counted.
            if (numErrors == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
        }

        /// <summary>
        /// Reads ten values into AOCR through AOCRrm, then copies three module values into the
        /// first column of KineticZones. The copies run only when all ten parses succeed, because
        /// they sit inside the same try after the last assignment.
        /// </summary>
        public static void ReadCard_C28(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            int numErrors = 0;
            string[] values; string commentStr = "";
            string str;
            while (true)
            {
                str = fi.ReadLine();
                if (str.StartsWith("C") || str.StartsWith("E") || str.StartsWith("!") || str.StartsWith("*") || str.StartsWith("$") || str.StartsWith("#")) { } else { break; }
                if (fi.EndOfStream) { break; }
            }              int numValues = InputUtilities.ParseDataLine(str, out values, out commentStr, true);

            // numValues > 9 requires ten values; a shorter line also skips the kinetic zone copies
            // below.
            if (numValues > 9)
            {
                try
                {
                    wq.AOCR = EVRALIX.Common.Parse.ParseFltSafe(values[0], wq.AOCR);
                    wq.AONT = EVRALIX.Common.Parse.ParseFltSafe(values[1], wq.AONT);
                    wq.KRO = EVRALIX.Common.Parse.ParseFltSafe(values[2], wq.KRO);
                    wq.KTR = EVRALIX.Common.Parse.ParseFltSafe(values[3], wq.KTR);
                    wq.KHCOD = EVRALIX.Common.Parse.ParseFltSafe(values[4], wq.KHCOD);
                    wq.KCD = EVRALIX.Common.Parse.ParseFltSafe(values[5], wq.KCD);
                    wq.TRCOD = EVRALIX.Common.Parse.ParseFltSafe(values[6], wq.TRCOD);
                    wq.KTCOD = EVRALIX.Common.Parse.ParseFltSafe(values[7], wq.KTCOD);
                    wq.AOCRpm = EVRALIX.Common.Parse.ParseFltSafe(values[8], wq.AOCRpm);
                    wq.AOCRrm = EVRALIX.Common.Parse.ParseFltSafe(values[9], wq.AOCRrm);

                    // IWQKA and ReaAdj are not set by any card in this set of readers, so these
                    // two entries take whatever values the module already holds when C28 is read.
                    wq.KineticZones[0,0] = wq.IWQKA;
                    wq.KineticZones[3, 0] = wq.ReaAdj;
                    // KDC comes from card C16, so this entry reflects the file only if
                    // ReadCard_C16 ran first; rows 1 and 2 of column 0 are not touched here.
                    wq.KineticZones[4, 0] = wq.KDC;
                }
                catch
                {
                    numErrors += 1;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                numErrors += 1;
                InputMaster.AddToErrorLog(cardNo, 1, 1, "efdc.inp");
            }
            // A card whose values or zone copies failed is not checked in.
            if (numErrors == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
        }

        /// <summary>
        /// Reads eight values into KHbmf, BFTAM, Ttam, Ktam, TAMdmx, Kdotam, KFCB and TFCB,
        /// following the C13 pattern.
        /// </summary>
        public static void ReadCard_C29(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            int numErrors = 0;
            string[] values;
            string commentStr = "";
            string str;
            while (true)
            {
                str = fi.ReadLine();
                if (str.StartsWith("C") || str.StartsWith("E") || str.StartsWith("!") || str.StartsWith("*") || str.StartsWith("$") || str.StartsWith("#")) { } else { break; }
                if (fi.EndOfStream) { break; }
            }             int numValues = InputUtilities.ParseDataLine(str, out values, out commentStr, true);

            // numValues > 7 means eight or more values; seven values, for instance, leave all
            // eight fields unchanged and log an error.
            if (numValues > 7)
            {
                try
                {
                    // A throw partway through leaves the fields before it updated and those after
                    // it at their previous values.
                    wq.KHbmf = EVRALIX.Common.Parse.ParseFltSafe(values[0], wq.KHbmf);
                    wq.BFTAM = EVRALIX.Common.Parse.ParseFltSafe(values[1], wq.BFTAM);
                    wq.Ttam = EVRALIX.Common.Parse.ParseFltSafe(values[2], wq.Ttam);
                    wq.Ktam = EVRALIX.Common.Parse.ParseFltSafe(values[3], wq.Ktam);
                    wq.TAMdmx = EVRALIX.Common.Parse.ParseFltSafe(values[4], wq.TAMdmx);
                    wq.Kdotam = EVRALIX.Common.Parse.ParseFltSafe(values[5], wq.Kdotam);
                    wq.KFCB = EVRALIX.Common.Parse.ParseFltSafe(values[6], wq.KFCB);
                    wq.TFCB = EVRALIX.Common.Parse.ParseFltSafe(values[7], wq.TFCB);
                }
                catch
                {
                    numErrors += 1;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                numErrors += 1;
                InputMaster.AddToErrorLog(cardNo, 1, 1, "efdc.inp");
            }
            // Only a card with no counted errors is checked in.
            if (numErrors == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
        }

        /// <summary>
        /// Reads one integer per water-quality variable into NWQCSR. The number of values needed is
        /// wq.NWQV, not a fixed count, and each value is parsed on its own, so one bad token does
        /// not stop the rest.
        /// </summary>
        public static void ReadCard_C30(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            int numErrors = 0;
            string[] values;
            string commentStr = "";
            string str;
            while (true)
            {
                str = fi.ReadLine();
                // Unlike the other readers, this loop also skips lines that are empty or only
                // whitespace, so a blank line before the data is not taken as the card line.
                if (str.StartsWith("C") || str.StartsWith("E") || str.StartsWith("!") || str.StartsWith("*") || str.StartsWith("$") || str.StartsWith("#") || str.Trim() == "") { } else { break; }
                if (fi.EndOfStream) { break; }
            }  int numValues = InputUtilities.ParseDataLine(str, out values, out commentStr, true);

            // The line must carry at least NWQV values. For example, with NWQV = 3, the line "1 0
            // 1" passes and fills NWQCSR[0] to NWQCSR[2], and any extra tokens are ignored. If
            // NWQV is 0, the test always passes, the loop does nothing, and the card is checked
            // in.
            if (numValues >= wq.NWQV)
            {
                // NWQCSR must have at least NWQV entries, since k runs from 0 to NWQV - 1.
                for (int k = 0; k < wq.NWQV; k++)
                {
                    // The try is inside the loop, so a failure at index k is logged and the loop
                    // moves on to k + 1. Several bad tokens can therefore add several log entries
                    // for one card.
                    try
                    {
                        // ParseInt receives the current array entry along with the token, and its
                        // result replaces that entry.
                        wq.NWQCSR[k] = EVRALIX.Common.Parse.ParseInt(values[k], wq.NWQCSR[k]);
                    }
                    catch
                    {
                        numErrors += 1;
                        InputMaster.AddToErrorLog(cardNo, 1, 2, "efdc.inp");
                    }
                }
            }
            else
            {
                numErrors += 1;
                InputMaster.AddToErrorLog(cardNo, 1, 1, "efdc.inp");
            }

            // A single failed entry among the NWQV values is enough to keep the card from being
            // checked in, even though the other entries were assigned.
            if (numErrors == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
        }

    }
}
