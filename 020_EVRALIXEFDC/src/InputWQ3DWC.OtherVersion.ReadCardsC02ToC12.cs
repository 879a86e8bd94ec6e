/*
 * Reads the water quality control input one card at a time, turning each card's data line into
 * fields on the model's WaterQualityModule. WaterQualityCards pairs each card id with its header.
 * Each ReadCard method reads past lines that start with a comment or header marker, splits the
 * next line into tokens and checks the token count. It then assigns fields in token order. Most
 * readers log error code 1 when there are too few tokens and code 2 when parsing throws, and check
 * the card in only when there were no errors. Order matters: C02 sets NWQV, NWQZ and NTSWQV, and
 * C06 sets IWQTS, and later readers (C02A, C04, C07, C08) size or loop by these values.
 */
namespace EVRALIX.EFDC;

using System;
using System.Collections.Generic;
using System.IO;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;

public partial class InputWQ3DWC : IDisposable
{
    /// <summary>Get the definition of each Water Quality Card element.</summary>
    public static List<InputCard> WaterQualityCards()
    {
        // The card table is rebuilt on every call, so callers get a fresh list they can change.
        var elements = new List<InputCard>() { };

        // AddCard is called 52 times in total: ids C01 through C51, plus C02A placed between C02
        // and C03.
        InputCard.AddCard(elements, "C01", CardHeader_C1);
        InputCard.AddCard(elements, "C02", CardHeader_C2);
        InputCard.AddCard(elements, "C02A", CardHeader_C2A);
        InputCard.AddCard(elements, "C03", CardHeader_C3);
        InputCard.AddCard(elements, "C04", CardHeader_C4);
        InputCard.AddCard(elements, "C05", CardHeader_C5);
        InputCard.AddCard(elements, "C06", CardHeader_C6);
        InputCard.AddCard(elements, "C07", CardHeader_C7);
        InputCard.AddCard(elements, "C08", CardHeader_C8);
        InputCard.AddCard(elements, "C09", CardHeader_C9);
        InputCard.AddCard(elements, "C10", CardHeader_C10);
        InputCard.AddCard(elements, "C11", CardHeader_C11);
        InputCard.AddCard(elements, "C12", CardHeader_C12);
        InputCard.AddCard(elements, "C13", CardHeader_C13);
        InputCard.AddCard(elements, "C14", CardHeader_C14);
        InputCard.AddCard(elements, "C15", CardHeader_C15);
        InputCard.AddCard(elements, "C16", CardHeader_C16);
        InputCard.AddCard(elements, "C17", CardHeader_C17);
        InputCard.AddCard(elements, "C18", CardHeader_C18);
        InputCard.AddCard(elements, "C19", CardHeader_C19);
        InputCard.AddCard(elements, "C20", CardHeader_C20);
        InputCard.AddCard(elements, "C21", CardHeader_C21);
        InputCard.AddCard(elements, "C22", CardHeader_C22);
        InputCard.AddCard(elements, "C23", CardHeader_C23);
        InputCard.AddCard(elements, "C24", CardHeader_C24);
        InputCard.AddCard(elements, "C25", CardHeader_C25);
        InputCard.AddCard(elements, "C26", CardHeader_C26);
        InputCard.AddCard(elements, "C27", CardHeader_C27);
        InputCard.AddCard(elements, "C28", CardHeader_C28);
        InputCard.AddCard(elements, "C29", CardHeader_C29);
        InputCard.AddCard(elements, "C30", CardHeader_C30);
        InputCard.AddCard(elements, "C31", CardHeader_C31);
        InputCard.AddCard(elements, "C32", CardHeader_C32);
        InputCard.AddCard(elements, "C33", CardHeader_C33);
        InputCard.AddCard(elements, "C34", CardHeader_C34);
        InputCard.AddCard(elements, "C35", CardHeader_C35);
        InputCard.AddCard(elements, "C36", CardHeader_C36);
        InputCard.AddCard(elements, "C37", CardHeader_C37);
        InputCard.AddCard(elements, "C38", CardHeader_C38);
        InputCard.AddCard(elements, "C39", CardHeader_C39);
        InputCard.AddCard(elements, "C40", CardHeader_C40);
        InputCard.AddCard(elements, "C41", CardHeader_C41);
        InputCard.AddCard(elements, "C42", CardHeader_C42);
        InputCard.AddCard(elements, "C43", CardHeader_C43);
        InputCard.AddCard(elements, "C44", CardHeader_C44);
        InputCard.AddCard(elements, "C45", CardHeader_C45);
        InputCard.AddCard(elements, "C46", CardHeader_C46);
        InputCard.AddCard(elements, "C47", CardHeader_C47);
        InputCard.AddCard(elements, "C48", CardHeader_C48);
        InputCard.AddCard(elements, "C49", CardHeader_C49);

        // C50 and C51 are registered in the same way as the cards above.
        InputCard.AddCard(elements, "C50", CardHeader_C50);
        InputCard.AddCard(elements, "C51", CardHeader_C51);

        return elements;
    }

    /// <summary>Read Water Quality Flags card from the input file</summary>
    /// <param name="model">EFDC+ model</param>
    /// <param name="fi">Input file being read</param>
    /// <param name="cardNo">Card identifier</param>
    /// <param name="diag">Diagnostic settings to use when reading the input file</param>
    public static void ReadCard_C02(ref Model model, StreamReader fi, string cardNo, IODiagnostic diag)
    {
        // Takes a local reference to the module, so every assignment below changes model.WQModule
        // directly.
        WaterQualityModule wq = model.WQModule;

        string? line = "";
        int runningErrorTotal = 0;
        // Set when any line read during the skip loop, including the data line itself, contains
        // NWQKDPT. It later changes how WQKDPT is read.
        bool oldFileFlag = false;
        do
        {
            line = fi.ReadLine();
            // IndexOf > 0 ignores a match at column 0, so only text after the first character
            // counts. A header such as "C02 ... NWQKDPT" sets the flag.
            if (line.IndexOf("NWQKDPT") > 0)
            {
                oldFileFlag = true;
            }
        } while (!fi.EndOfStream && (line.Trim() == "" || line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!") || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

        // Only this card's skip loop also passes over blank lines. The loop stops at end of file
        // or at the first line that is not blank and does not start with C, E, !, *, $ or #. A
        // data line must therefore not begin with one of those characters. At end of file, the
        // last line read is parsed whatever it holds.
        int items = InputUtilities.ParseDataLine(line, out var data, out var comment, true);
        // Twelve tokens are required. A thirteenth token, when present, sets ISRPEM.
        if (items >= 12)
        {
            try
            {
                // Each parse passes the field's current value as the second argument. This is the
                // pattern used by nearly every reader in this file.
                wq.IWQLVL = Utilities.ParseInt(data[0], wq.IWQLVL);
                // NWQV, NWQZ and NTSWQV set here are used later as counts: C02A loops over NWQV,
                // C04 sizes an array by NWQZ, and C07 sizes by NWQV and caps columns by NTSWQV.
                wq.NWQV = Utilities.ParseInt(data[1], wq.NWQV);
                wq.NWQZ = Utilities.ParseInt(data[2], wq.NWQZ);
                wq.NWQPS = Utilities.ParseInt(data[3], wq.NWQPS);

                wq.NWQTD = Utilities.ParseInt(data[4], wq.NWQTD);
                wq.NWQTS = Utilities.ParseInt(data[5], wq.NWQTS);
                wq.NTSWQV = Utilities.ParseInt(data[6], wq.NTSWQV);
                wq.NSMG = Utilities.ParseInt(data[7], wq.NSMG);

                wq.NSMZ = Utilities.ParseInt(data[8], wq.NSMZ);
                wq.NTSSMV = Utilities.ParseInt(data[9], wq.NTSSMV);
                wq.NSMTS = Utilities.ParseInt(data[10], wq.NSMTS);

                // WQKDPT is parsed as a float. For files that carry the NWQKDPT marker, the next
                // line rescales it.
                wq.WQKDPT = Utilities.ParseFltSafe(data[11], wq.WQKDPT);
                // The scale is TREF * NFLTMT / NTSPTC, evaluated left to right. For example, TREF
                // 100, NFLTMT 1, NTSPTC 50 and a parsed value of 3 give 100 * 1 / 50 * 3 = 6.
                if (oldFileFlag) wq.WQKDPT = (float)(model.Timing.TREF * model.Timing.NFLTMT / model.Timing.NTSPTC * wq.WQKDPT);

                // ISRPEM is read only when a thirteenth token exists. Otherwise it keeps its prior
                // value.
                if (items > 12) wq.ISRPEM = Utilities.ParseInt(data[12], wq.ISRPEM);

                // Force external WQ into using WQ v1.0
                if (model.IsEFDC_EVRALIX && model.IsWaterQualityOn)
                    if (model.WQModule.IWQLVL > 1) model.WQModule.IWQLVL = 1; 
            }
            catch (Exception ex)
            {
                // Any exception while assigning fields counts as one error and is logged with code
                // 2. Fields assigned before the failing token keep their new values.
                var x = ex.Message; runningErrorTotal += 1;
                InputMaster.AddToErrorLog(cardNo, 1, 2, diag);
            }
        }
        else
        {
            // Fewer than 12 tokens means nothing on the line is assigned, and the error is logged
            // with code 1.
            runningErrorTotal += 1; InputMaster.AddToErrorLog(cardNo, 1, 1, diag);
        }

        // The card is checked in only when neither error path ran.
        if (runningErrorTotal == 0) InputMaster.AddToCheckin(cardNo);
    }

    /// <summary>Read Water Quality Flag / Output card from the input file</summary>
    /// <param name="wq">Water Quality settings</param>
    /// <param name="fi">Input file being read</param>
    /// <param name="cardNo">Card identifier</param>
    /// <param name="diag">Diagnostic settings to use when reading the input file</param>
    public static void ReadCard_C02A(ref WaterQualityModule wq, StreamReader fi, string cardNo, IODiagnostic diag)
    {
        int runningErrorTotal = 0;

        string? line = "";
        // Unlike C02, this loop does not skip blank lines, so a blank line ends the search and is
        // parsed as the data line.
        do
        {
            line = fi.ReadLine();
        } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!") || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

        int items = InputUtilities.ParseDataLine(line, out var data, out var comment, true);
        // One flag per water quality variable is required, so this depends on NWQV already having
        // been read from C02. With NWQV of 0, any line passes and nothing is assigned.
        if (items >= wq.NWQV)
        {
            try
            {
                // Flag i goes to Classes[i]. If Classes has fewer than NWQV entries, the indexing
                // throws and the catch logs code 2.
                for (int i = 0; i < wq.NWQV; i++) wq.Classes[i].ISTRWQ = Utilities.ParseInt(data[i], wq.Classes[i].ISTRWQ);
            }
            catch { runningErrorTotal += 1; InputMaster.AddToErrorLog(cardNo, 1, 2, diag); }
        }
        else
        {
            runningErrorTotal += 1; InputMaster.AddToErrorLog(cardNo, 1, 1, diag);
        }

        if (runningErrorTotal == 0) InputMaster.AddToCheckin(cardNo);
    }

    /// <summary>Read Water Quality Settling/Deposition card from the input file</summary>
    /// <param name="wq">Water Quality settings</param>
    /// <param name="fi">Input file being read</param>
    /// <param name="cardNo">Card identifier</param>
    /// <param name="diag">Diagnostic settings to use when reading the input file</param>
    public static void ReadCard_C03(ref WaterQualityModule wq, StreamReader fi, string cardNo, IODiagnostic diag)
    {
        int runningErrorTotal = 0;

        string? line = "";
        do
        {
            line = fi.ReadLine();
        } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!") || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

        int items = InputUtilities.ParseDataLine(line, out var data, out var comment, true);
        // "> 8" means at least nine tokens, matching the highest index read, data[8].
        if (items > 8)
        {
            try
            {
                // Fields are filled from tokens 0 to 8 in order, except token 4.
                wq.IWQDT = Utilities.ParseInt(data[0], wq.IWQDT);
                wq.IWQM = Utilities.ParseInt(data[1], wq.IWQM);
                wq.IWQBEN = Utilities.ParseInt(data[2], wq.IWQBEN);
                wq.IWQSI = Utilities.ParseInt(data[3], wq.IWQSI);

                // data[4] is skipped (NWQSR - it's not constant)

                wq.IWQSRP = Utilities.ParseInt(data[5], wq.IWQSRP);
                wq.IWQSTOX = Utilities.ParseInt(data[6], wq.IWQSTOX);
                wq.IWQKA = Utilities.ParseInt(data[7], wq.IWQKA);

                wq.IWQVLIM = Utilities.ParseInt(data[8], wq.IWQVLIM);
            }
            catch { runningErrorTotal += 1; InputMaster.AddToErrorLog(cardNo, 1, 2, diag); }
        }
        else
        {
            runningErrorTotal += 1; InputMaster.AddToErrorLog(cardNo, 1, 1, diag);
        }

        if (runningErrorTotal == 0) InputMaster.AddToCheckin(cardNo);
    }

    /// <summary>Read Water Quality Light Extinction Parameter card from the input file</summary>
    /// <param name="wq">Water Quality settings</param>
    /// <param name="fi">Input file being read</param>
    /// <param name="cardNo">Card identifier</param>
    /// <param name="diag">Diagnostic settings to use when reading the input file</param>
    public static void ReadCard_C04(ref WaterQualityModule wq, StreamReader fi, string cardNo, IODiagnostic diag)
    {
        int runningErrorTotal = 0;

        string? line = "";
        do
        {
            line = fi.ReadLine();
        } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!") || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

        int items = InputUtilities.ParseDataLine(line, out var data, out var comment, true);
        // Eight tokens are required, but token 0 is not read. Assignment starts at data[1].
        if (items >= 8)
        {
            try
            {
                wq.IWQNC = Utilities.ParseInt(data[1], wq.IWQNC);

                // data[2] is skipped (IWQSUN - it's already defined in IASW)

                wq.NDMWQ = Utilities.ParseInt(data[3], wq.NDMWQ);
                wq.LDMWQ = Utilities.ParseInt(data[4], wq.LDMWQ);
                // WQHRAVG is the only float on this card. The other fields are parsed as integers.
                wq.WQHRAVG = Utilities.ParseFltSafe(data[5], wq.WQHRAVG);

                wq.NDLTAVG = Utilities.ParseInt(data[6], wq.NDLTAVG);

                wq.IDNOTRVA = Utilities.ParseInt(data[7], wq.IDNOTRVA);

                // Resizes WQC47 to 7 by 2 by NWQZ + 1 using the zone count from C02. For example,
                // NWQZ 3 gives a third dimension of 4. Because this runs inside the try, a failure
                // here is also logged as code 2.
                ArrayResize.Resize3D(ref wq.SD.WQC47, 7, 2, wq.NWQZ + 1);
            }
            catch { runningErrorTotal += 1; InputMaster.AddToErrorLog(cardNo, 1, 2, diag); }
        }
        else
        {
            runningErrorTotal += 1; InputMaster.AddToErrorLog(cardNo, 1, 1, diag);
        }

        if (runningErrorTotal == 0) InputMaster.AddToCheckin(cardNo);
    }

    /// <summary>Read Ice Cover Computation card from the input file</summary>
    /// <param name="wq">Water Quality settings</param>
    /// <param name="fi">Input file being read</param>
    /// <param name="cardNo">Card identifier</param>
    /// <param name="diag">Diagnostic settings to use when reading the input file</param>
    public static void ReadCard_C05(ref WaterQualityModule wq, StreamReader fi, string cardNo, IODiagnostic diag)
    {
        int runningErrorTotal = 0;

        string? line = "";
        do
        {
            line = fi.ReadLine();
        } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!") || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

        int items = InputUtilities.ParseDataLine(line, out var data, out var comment, true);
        // Nine tokens are required, matching indices 0 through 8.
        if (items >= 9)
        {
            try
            {
                wq.IWQICI = Utilities.ParseInt(data[0], wq.IWQICI);
                wq.IWQAGR = Utilities.ParseInt(data[1], wq.IWQAGR);
                wq.IWQSTL = Utilities.ParseInt(data[2], wq.IWQSTL);
                // IWQSUN is taken from this card. The note in C04 says the copy on that card is
                // skipped for this reason.
                wq.IWQSUN = Utilities.ParseInt(data[3], wq.IWQSUN);
                wq.IWQPSL = Utilities.ParseInt(data[4], wq.IWQPSL);
                wq.IWQNPL = Utilities.ParseInt(data[5], wq.IWQNPL);

                // Unlike the other fields, ISDIURDO and WQDIUDT pass 0, not the current value, as
                // the second argument.
                wq.ISDIURDO = Utilities.ParseInt(data[6], 0);
                // The value is parsed as a float and cast to int, which truncates toward zero. For
                // example, 2.9 becomes 2.
                wq.WQDIUDT = (int)Utilities.ParseFltSafe(data[7], 0);
                wq.IWQZONES = Utilities.ParseInt(data[8], wq.IWQZONES);
            }
            catch { runningErrorTotal += 1; InputMaster.AddToErrorLog(cardNo, 1, 2, diag); }
        }
        else
        {
            runningErrorTotal += 1; InputMaster.AddToErrorLog(cardNo, 1, 1, diag);
        }

        if (runningErrorTotal == 0) InputMaster.AddToCheckin(cardNo);
    }

    /// <summary>Read Water Quality Time Series Output card from the input file</summary>
    /// <param name="wq">Water Quality settings</param>
    /// <param name="fi">Input file being read</param>
    /// <param name="cardNo">Card identifier</param>
    /// <param name="diag">Diagnostic settings to use when reading the input file</param>
    public static void ReadCard_C06(ref WaterQualityModule wq, StreamReader fi, string cardNo, IODiagnostic diag)
    {
        int runningErrorTotal = 0;

        string? line = "";
        do
        {
            line = fi.ReadLine();
        } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!") || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

        int items = InputUtilities.ParseDataLine(line, out var data, out var comment, true);
        // Eight tokens are required for indices 0 through 7.
        if (items >= 8)
        {
            try
            {
                // IWQTS is the number of time series cells that C07 will try to read. C07 reads
                // nothing when this value is below 1.
                wq.IWQTS = Utilities.ParseInt(data[0], wq.IWQTS);
                // The begin and end times are parsed as doubles.
                wq.TWQTSB = Utilities.ParseDblSafe(data[1], wq.TWQTSB);
                wq.TWQTSE = Utilities.ParseDblSafe(data[2], wq.TWQTSE);
                // The interval is parsed as a double and truncated to int, so 0.5 becomes 0 and
                // 12.7 becomes 12.
                wq.WQTSDT = (int)Utilities.ParseDblSafe(data[3], wq.WQTSDT);

                wq.isWQAVG = Utilities.ParseInt(data[4], wq.isWQAVG);
                wq.isWQMIN = Utilities.ParseInt(data[5], wq.isWQMIN);
                wq.isWQMAX = Utilities.ParseInt(data[6], wq.isWQMAX);
                wq.isCOMP = Utilities.ParseInt(data[7], wq.isCOMP);
            }
            catch { runningErrorTotal += 1; InputMaster.AddToErrorLog(cardNo, 1, 2, diag); }
        }
        else
        {
            runningErrorTotal += 1; InputMaster.AddToErrorLog(cardNo, 1, 1, diag);
        }

        if (runningErrorTotal == 0) InputMaster.AddToCheckin(cardNo);
    }

    /// <summary>Read Water Quality Time Series Cell Location card from the input file</summary>
    /// <param name="model">EFDC+ model</param>
    /// <param name="fi">Input file being read</param>
    /// <param name="cardNo">Card identifier</param>
    /// <param name="diag">Diagnostic settings to use when reading the input file</param>
    public static void ReadCard_C07(Model model, StreamReader fi, string cardNo, IODiagnostic diag)
    {
        // Takes the whole model, not just the module, because cell locations are resolved through
        // model.Grid.
        WaterQualityModule wq = model.WQModule;
        // With no series requested, the method returns before reading any line. Unlike the other
        // readers, it logs no error and does no check-in on any path.
        if (wq.IWQTS < 1) return;

        int runningErrorTotal = 0;

        string? line = "";
        do
        {
            line = fi.ReadLine();
        } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!") || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

        // The first data line is parsed here. Inside the loop, iteration 0 reuses it, and later
        // iterations read their own line.
        int items = InputUtilities.ParseDataLine(line, out var data, out var comment, true);
        // A new array replaces any earlier one: one row per requested series and NWQV + 1 columns.
        // The cell list is cleared so rows and cells stay aligned by index.
        wq.WQTS_Ind = new int[wq.IWQTS, wq.NWQV + 1]; // resize array
        wq.WQTS_Cells.Clear(); // clear list

        // At least two tokens, the two cell indices, are needed before any record is processed.
        if (items > 1)
        {
            Cell? cell = null;
            int tsIndex = 0;
            // Each requested series takes two input lines: a line with the indices and the first
            // flags, then a line with more flags.
            for (int tsCells = 0; tsCells < wq.IWQTS; tsCells++)
            {
                if (tsCells > 0) items = InputUtilities.ReadDataLine(fi, out data, out comment); // skip first read
                // The first two tokens are passed to Grid.Cell. If it returns null, that record's
                // lines are consumed without storing anything.
                cell = model.Grid.Cell(Utilities.ParseInt(data[0], 0), Utilities.ParseInt(data[1], 0));
                if (cell != null)
                {
                    // tsIndex counts only the cells found, so rows are filled densely. Row tsIndex
                    // - 1 matches position tsIndex - 1 in WQTS_Cells.
                    tsIndex += 1;
                    wq.WQTS_Cells.Add(cell);

                    // read first part of data into the matrix
                    int col = 0;
                    // Tokens after the two indices fill columns from 0 upward. For example, "I J a
                    // b c d" fills columns 0 to 3, and col ends at 4.
                    for (int i = 2; i < data.Length; i++) { wq.WQTS_Ind[tsIndex - 1, col] = Utilities.ParseInt(data[i], wq.WQTS_Ind[tsIndex - 1, col]); col += 1; }

                    // read second line for more data
                    items = InputUtilities.ReadDataLine(fi, out data, out comment);
                    // The second line continues from the column where the first line stopped.
                    for (int i = 0; i < data.Length; i++)
                    {
                        // Only columns below NTSWQV + 1 are written. col still advances, so extra
                        // tokens on this line are dropped.
                        if (col < wq.NTSWQV + 1) wq.WQTS_Ind[tsIndex - 1, col] = Utilities.ParseInt(data[i], wq.WQTS_Ind[tsIndex - 1, col]);
                        col += 1;
                    }
                }
                else InputUtilities.ReadDataLine(fi, out data, out comment);
            }
            // IWQTS is reduced to the number of cells found. For example, 5 requested with 2 not
            // found gives 3, and array rows 3 and 4 stay zero.
            wq.IWQTS = tsIndex; // only valid cells are being read
        }
    }

    /// <summary>Read Growth Rate Parameter card from the input file</summary>
    /// <param name="wq">Water Quality settings</param>
    /// <param name="fi">Input file being read</param>
    /// <param name="cardNo">Card identifier</param>
    /// <param name="diag">Diagnostic settings to use when reading the input file</param>
    public static void ReadCard_C08(ref WaterQualityModule wq, StreamReader fi, string cardNo, IODiagnostic diag)
    {
        // Sets the size of group 8 before the line is read, so this happens even if the card then
        // fails.
        wq.WQGroupsN[8] = 10; // Mu - algae groups
        // With more than 21 variables the count becomes 14. With 21 or fewer it stays 10.
        if (wq.NWQV > 21) wq.WQGroupsN[8] += 4; // add 4 more from 9-20

        int runningErrorTotal = 0;

        string? line = "";
        do
        {
            line = fi.ReadLine();
        } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!") || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

        int items = InputUtilities.ParseDataLine(line, out var data, out var comment, true);
        // Nine tokens are required for the half-saturation constants. A tenth token, when present,
        // sets STOX.
        if (items >= 9)
        {
            try
            {
                wq.KHNc = Utilities.ParseFltSafe(data[0], wq.KHNc);
                wq.KHNd = Utilities.ParseFltSafe(data[1], wq.KHNd);
                wq.KHNg = Utilities.ParseFltSafe(data[2], wq.KHNg);
                wq.KHNm = Utilities.ParseFltSafe(data[3], wq.KHNm);

                wq.KHPc = Utilities.ParseFltSafe(data[4], wq.KHPc);
                wq.KHPd = Utilities.ParseFltSafe(data[5], wq.KHPd);
                wq.KHPg = Utilities.ParseFltSafe(data[6], wq.KHPg);
                wq.KHPm = Utilities.ParseFltSafe(data[7], wq.KHPm);

                wq.KHS = Utilities.ParseFltSafe(data[8], wq.KHS);

                if (items > 9) wq.STOX = Utilities.ParseFltSafe(data[9], wq.STOX);
            }
            catch { runningErrorTotal += 1; InputMaster.AddToErrorLog(cardNo, 1, 2, diag); }
        }
        else
        {
            runningErrorTotal += 1; InputMaster.AddToErrorLog(cardNo, 1, 1, diag);
        }

        // This block is checked separately from the one above. The four CO2 constants are read
        // only when 14 or more tokens are present, so 10 to 13 tokens leave them unchanged. A
        // short line fails the first check and skips this one.
        if (items >= 14)
        {
            try
            {
                wq.WQKHCO2C = Utilities.ParseFltSafe(data[10], wq.WQKHCO2C);
                wq.KHCO2D = Utilities.ParseFltSafe(data[11], wq.KHCO2D);
                wq.KHCO2G = Utilities.ParseFltSafe(data[12], wq.KHCO2G);
                wq.KHCO2M = Utilities.ParseFltSafe(data[13], wq.KHCO2M);
            }
            catch { runningErrorTotal += 1; InputMaster.AddToErrorLog(cardNo, 1, 2, diag); }
        }

        if (runningErrorTotal == 0) InputMaster.AddToCheckin(cardNo);
    }

    /// <summary>Read Algal Form Map Parameter card from the input file</summary>
    /// <param name="wq">Water Quality settings</param>
    /// <param name="fi">Input file being read</param>
    /// <param name="cardNo">Card identifier</param>
    /// <param name="diag">Diagnostic settings to use when reading the input file</param>
    public static void ReadCard_C09(ref WaterQualityModule wq, StreamReader fi, string cardNo, IODiagnostic diag)
    {
        int runningErrorTotal = 0;

        string? line = "";
        do
        {
            line = fi.ReadLine();
        } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!") || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

        int items = InputUtilities.ParseDataLine(line, out var data, out var comment, true);
        // This card has no token count check. A line too short for an index used below throws, and
        // the catch logs it as code 2.
        try
        {
            // KeChl comes from data[1] under both layouts. Token 0 is never read.
            wq.KeChl = Utilities.ParseFltSafe(data[1], wq.KeChl);

            // The token count picks the layout. With 10 to 12 tokens, KeChle is forced to 1 and
            // KeDOC to 0. The ratios start at token 2, and a tenth-index token, if present, sets
            // KePOC.
            if (items >= 10 && items < 13) // WQ v2.6
            {
                wq.KeChle = 1.0f;
                wq.KeDOC = 0.0f;
                wq.CChlc = Utilities.ParseFltSafe(data[2], wq.CChlc);
                wq.CChld = Utilities.ParseFltSafe(data[3], wq.CChld);
                wq.CChlg = Utilities.ParseFltSafe(data[4], wq.CChlg);
                wq.CChlm = Utilities.ParseFltSafe(data[5], wq.CChlm);

                wq.DOPTc = Utilities.ParseFltSafe(data[6], wq.DOPTc);
                wq.DOPTd = Utilities.ParseFltSafe(data[7], wq.DOPTd);
                wq.DOPTg = Utilities.ParseFltSafe(data[8], wq.DOPTg);
                wq.DOPTm = Utilities.ParseFltSafe(data[9], wq.DOPTm);

                if (items >= 11) wq.KePOC = Utilities.ParseFltSafe(data[10], wq.KePOC);
            }
            else if (items >= 13) // WQ v3.0
            {
                // With 13 or more tokens, KeChle, KePOC and KeDOC occupy tokens 2 to 4, which
                // shifts the ratios and optima three places to the right.
                wq.KeChle = Utilities.ParseFltSafe(data[2], wq.KeChle);
                wq.KePOC = Utilities.ParseFltSafe(data[3], wq.KePOC);
                wq.KeDOC = Utilities.ParseFltSafe(data[4], wq.KeDOC);
                // A zero or negative KeChle is replaced by 1.
                if (wq.KeChle <= 0) wq.KeChle = 1.0f;

                wq.CChlc = Utilities.ParseFltSafe(data[5], wq.CChlc);
                wq.CChld = Utilities.ParseFltSafe(data[6], wq.CChld);
                wq.CChlg = Utilities.ParseFltSafe(data[7], wq.CChlg);
                wq.CChlm = Utilities.ParseFltSafe(data[8], wq.CChlm);

                wq.DOPTc = Utilities.ParseFltSafe(data[9], wq.DOPTc);
                wq.DOPTd = Utilities.ParseFltSafe(data[10], wq.DOPTd);
                wq.DOPTg = Utilities.ParseFltSafe(data[11], wq.DOPTg);
                wq.DOPTm = Utilities.ParseFltSafe(data[12], wq.DOPTm);
            }

            // qc the Chl-A settings
            if (wq.CChlc <= 0) wq.CChlc = 0.067f;
            // These checks run after either layout, and also when fewer than 10 tokens matched
            // neither layout. Any ratio still at or below zero then becomes 0.067.
            if (wq.CChld <= 0) wq.CChld = 0.067f;
            if (wq.CChlg <= 0) wq.CChlg = 0.067f;
            if (wq.CChlm <= 0) wq.CChlm = 0.067f;
        }
        catch { runningErrorTotal += 1; InputMaster.AddToErrorLog(cardNo, 1, 2, diag); }

        if (runningErrorTotal == 0) InputMaster.AddToCheckin(cardNo);
    }

    /// <summary>Read Endogenous Algae Mortality and Light Parameter card from the input file</summary>
    /// <param name="wq">Water Quality settings</param>
    /// <param name="fi">Input file being read</param>
    /// <param name="cardNo">Card identifier</param>
    /// <param name="diag">Diagnostic settings to use when reading the input file</param>
    public static void ReadCard_C10(ref WaterQualityModule wq, StreamReader fi, string cardNo, IODiagnostic diag)
    {
        int runningErrorTotal = 0;

        string? line = "";
        do
        {
            line = fi.ReadLine();
        } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!") || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

        int items = InputUtilities.ParseDataLine(line, out var data, out var comment, true);
        // Nine tokens are required. A tenth token, when present, sets SIceAdj.
        if (items >= 9)
        {
            try
            {
                wq.I0 = Utilities.ParseFltSafe(data[0], wq.I0);
                wq.IsMIN = Utilities.ParseFltSafe(data[1], wq.IsMIN);
                wq.FD = Utilities.ParseFltSafe(data[2], wq.FD);
                wq.CIa = Utilities.ParseFltSafe(data[3], wq.CIa);

                wq.CIb = Utilities.ParseFltSafe(data[4], wq.CIb);
                wq.CIc = Utilities.ParseFltSafe(data[5], wq.CIc);
                wq.CIm = Utilities.ParseFltSafe(data[6], wq.CIm);
                wq.ReaAdj = Utilities.ParseFltSafe(data[7], wq.ReaAdj);

                wq.PARadj = Utilities.ParseFltSafe(data[8], wq.PARadj);

                // The check that follows keeps SIceAdj in the range (0, 1]. A value of 0 or 1.5
                // becomes 0.1, and exactly 1 is kept. It runs even when no tenth token was given.
                if (items > 9) wq.SIceAdj = Utilities.ParseFltSafe(data[9], wq.SIceAdj);

                // qc
                if (wq.SIceAdj <= 0 || wq.SIceAdj > 1) wq.SIceAdj = 0.1f;
            }
            catch { runningErrorTotal += 1; InputMaster.AddToErrorLog(cardNo, 1, 2, diag); }
        }
        else
        {
            runningErrorTotal += 1; InputMaster.AddToErrorLog(cardNo, 1, 1, diag);
        }

        if (runningErrorTotal == 0) InputMaster.AddToCheckin(cardNo);
    }

    /// <summary>Read Temperature Rates card from the input file</summary>
    /// <param name="wq">Water Quality settings</param>
    /// <param name="fi">Input file being read</param>
    /// <param name="cardNo">Card identifier</param>
    /// <param name="diag">Diagnostic settings to use when reading the input file</param>
    public static void ReadCard_C11(ref WaterQualityModule wq, StreamReader fi, string cardNo, IODiagnostic diag)
    {
        int runningErrorTotal = 0;

        string? line = "";
        do
        {
            line = fi.ReadLine();
        } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!") || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

        int items = InputUtilities.ParseDataLine(line, out var data, out var comment, true);
        // Ten tokens are required: two values for each of five groups, in the order c, d, g, m, p.
        if (items >= 10)
        {
            try
            {
                wq.TMc1 = Utilities.ParseFltSafe(data[0], wq.TMc1);
                wq.TMc2 = Utilities.ParseFltSafe(data[1], wq.TMc2);
                wq.TMd1 = Utilities.ParseFltSafe(data[2], wq.TMd1);
                wq.TMd2 = Utilities.ParseFltSafe(data[3], wq.TMd2);

                wq.TMg1 = Utilities.ParseFltSafe(data[4], wq.TMg1);
                wq.TMg2 = Utilities.ParseFltSafe(data[5], wq.TMg2);
                wq.TMm1 = Utilities.ParseFltSafe(data[6], wq.TMm1);
                wq.TMm2 = Utilities.ParseFltSafe(data[7], wq.TMm2);

                wq.TMp1 = Utilities.ParseFltSafe(data[8], wq.TMp1);
                wq.TMp2 = Utilities.ParseFltSafe(data[9], wq.TMp2);
            }
            catch { runningErrorTotal += 1; InputMaster.AddToErrorLog(cardNo, 1, 2, diag); }
        }
        else
        {
            runningErrorTotal += 1; InputMaster.AddToErrorLog(cardNo, 1, 1, diag);
        }

        if (runningErrorTotal == 0) InputMaster.AddToCheckin(cardNo);
    }

    /// <summary>Read PO4P/NH3N Partition Coefficient Temperature Multiplier card from the input file</summary>
    /// <param name="wq">Water Quality settings</param>
    /// <param name="fi">Input file being read</param>
    /// <param name="cardNo">Card identifier</param>
    /// <param name="diag">Diagnostic settings to use when reading the input file</param>
    public static void ReadCard_C12(ref WaterQualityModule wq, StreamReader fi, string cardNo, IODiagnostic diag)
    {
        int runningErrorTotal = 0;

        string? line = "";
        do
        {
            line = fi.ReadLine();
        } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!") || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

        int items = InputUtilities.ParseDataLine(line, out var data, out var comment, true);
        // "> 9" means at least ten tokens, the same as the ">= 10" check in C11, for five pairs of
        // KTG1 and KTG2 values.
        if (items > 9)
        {
            try
            {
                wq.KTG1c = Utilities.ParseFltSafe(data[0], wq.KTG1c);
                wq.KTG2c = Utilities.ParseFltSafe(data[1], wq.KTG2c);
                wq.KTG1d = Utilities.ParseFltSafe(data[2], wq.KTG1d);
                wq.KTG2d = Utilities.ParseFltSafe(data[3], wq.KTG2d);

                wq.KTG1g = Utilities.ParseFltSafe(data[4], wq.KTG1g);
                wq.KTG2g = Utilities.ParseFltSafe(data[5], wq.KTG2g);
                wq.KTG1m = Utilities.ParseFltSafe(data[6], wq.KTG1m);
                wq.KTG2m = Utilities.ParseFltSafe(data[7], wq.KTG2m);

                wq.KTG1p = Utilities.ParseFltSafe(data[8], wq.KTG1p);
                wq.KTG2p = Utilities.ParseFltSafe(data[9], wq.KTG2p);
            }
            catch { runningErrorTotal += 1; InputMaster.AddToErrorLog(cardNo, 1, 2, diag); }
        }
        else
        {
            runningErrorTotal += 1; InputMaster.AddToErrorLog(cardNo, 1, 1, diag);
        }

        if (runningErrorTotal == 0) InputMaster.AddToCheckin(cardNo);
    }
}
