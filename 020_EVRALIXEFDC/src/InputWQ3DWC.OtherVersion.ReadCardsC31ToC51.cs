using System;
using System.IO;
using System.Collections.Generic;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using System.Linq;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Handles input for WQ3DWC.INP
    /// </summary>
    public partial class InputWQ3DWC : IDisposable
    {
        /// <summary>
        /// Read the flags for boundaries for WQ3DWC.INP
        /// </summary>
        public static void ReadCard_C31(ref WaterQualityModule wq, StreamReader fi, string cardNo, IODiagnostic diag)
        {
            // Reads the open-boundary cell counts for the south, west, east and north sides, in
            // that token order; these counts later bound the row loops of ReadOpenBoundary and
            // decide whether ReadConstantBoundary reads anything.
            int check = 0;
            string[] tokens;
            string comment;

            string s = "";
            // Reads at least one line and keeps reading while the line begins with C, E, !, *, $
            // or #; at end of stream the last line read is used even if it is a comment line.
            do
            {
                s = fi.ReadLine();
            }
            while (!fi.EndOfStream && (s.StartsWith("C") || s.StartsWith("E") || s.StartsWith("!") || s.StartsWith("*") || s.StartsWith("$") || s.StartsWith("#")));

            // ParseDataLine returns the token count; the comment text it separates out is not used
            // by this card.
            int ntokens = InputUtilities.ParseDataLine(s, out tokens, out comment);

            // All four values sit in one try, so an exception on any token logs code 2 once, keeps
            // the counts already assigned and leaves the later ones at their old values.
            if (ntokens >= 4)
            {
                try
                {
                    wq.NWQOBS = Utilities.ParseInt(tokens[0], wq.NWQOBS);
                    wq.NWQOBW = Utilities.ParseInt(tokens[1], wq.NWQOBW);
                    wq.NWQOBE = Utilities.ParseInt(tokens[2], wq.NWQOBE);
                    wq.NWQOBN = Utilities.ParseInt(tokens[3], wq.NWQOBN);
                }
                catch
                {
                    check++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, diag);
                }

            }
            else
            {
                check++;
                InputMaster.AddToErrorLog(cardNo, 1, 1, diag);
            }

            // Check-in happens only when neither the column check nor the parse raised the error
            // count.
            if (check == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
        }
        
        /// <summary>
        /// Reads Length rows of open-boundary cells for one side and appends one WQ_Boundary per
        /// valid row to wq.bcCells, tagged with type so that ReadConstantBoundary can find them
        /// later. Each row is I, J, then one integer flag per water-quality variable.
        /// </summary>
        public static void ReadOpenBoundary(ref WaterQualityModule wq, StreamReader fi, string cardNo, int Length, BoundaryConditions.BoundaryType type, IODiagnostic diag)
        {
            string[] tokens;

            string comment = "";
            int check = 0;
            int ntokens;
            int count = 0;

            string s = "";
            do
            {
                s = fi.ReadLine();
            }
            // Unlike the other skip loops, a line starting with "C-" stops the skip and is handed
            // to the parser as the first data row.
            while (!fi.EndOfStream && !s.StartsWith("C-") &&
                    (s.StartsWith("C") ||
                    s.StartsWith("E") ||
                    s.StartsWith("!") ||
                    s.StartsWith("*") ||
                    s.StartsWith("$") ||
                    s.StartsWith("#")));

            ntokens = InputUtilities.ParseDataLine(s, out tokens, out comment);

            // A null token array leaves before any cell is added, and the card is not checked in.
            // When Length is zero the loop below never runs, so the line read here is dropped
            // without check-in.
            if (tokens == null)
            {
                return;
            }
            for (int k = 0; k < Length; k++)
            {
                // ntokens is updated at the end of each pass, so every row is judged by its own
                // token count.
                if (ntokens >= wq.NWQV + 2)
                {
                    // Read in 
                    count++;
                    // Example: with NWQV = 21 a row needs at least 23 tokens; tokens[0] and
                    // tokens[1] give IWQCB and JWQCB, tokens[2] to tokens[22] fill IWQOB[0] to
                    // IWQOB[20], and the extra slot IWQOB[21] stays at zero.
                    WQ_Boundary newCell = new WQ_Boundary();
                    newCell.Type = type;
                    newCell.IWQCB = Utilities.ParseInt(tokens[0], newCell.IWQCB);
                    newCell.JWQCB = Utilities.ParseInt(tokens[1], newCell.JWQCB);
                    newCell.IWQOB = new int[wq.NWQV + 1];
                    for (int i = 0; i < wq.NWQV; i++)
                    {
                        newCell.IWQOB[i] = Utilities.ParseInt(tokens[2 + i], newCell.IWQOB[i]);
                    }

                    wq.bcCells.Add(newCell);
                }
                else
                {
                    // A short row is not added, but the loop still moves on to the next line, so
                    // later valid rows are still read.
                    check++;
                    InputMaster.AddToErrorLog(cardNo, 1, 1, diag);//(to CardNo/1/Number of columns are incorrect)
                }

                // Check-in runs after every row while no row has failed; once check is above zero
                // it stays there for the rest of the loop.
                if (check == 0)
                {
                    InputMaster.AddToCheckin(cardNo);
                }

                // The next row is read directly, with no comment skipping, and this read also
                // happens after the last row.
                s = fi.ReadLine();
                ntokens = InputUtilities.ParseDataLine(s, out tokens, out comment);
                if(tokens == null)
                {
                    break;
                }
            }
        }

        public static void ReadConstantBoundary(ref WaterQualityModule wq, StreamReader fi, string cardNo, int index, BoundaryConditions.BoundaryType type, IODiagnostic diag)
        {
            string[] tokens;

            string comment = "";
            string line = "";
            int check = 0;
            int ntokens;
            int I, J;
            bool cont = true;

            // The whole read depends on the count for the side passed in. When it is
            // zero, no lines are consumed and the card is checked in.
            if ((type == BoundaryType.South ? wq.NWQOBS : type == BoundaryType.West ? wq.NWQOBW : type == BoundaryType.East ? wq.NWQOBE : wq.NWQOBN) > 0)
            {
                // This skip loop also lets a line starting with "C-" through as data, as in
                // ReadOpenBoundary.
                do
                {
                    line = fi.ReadLine();
                }
                while (!fi.EndOfStream && !line.StartsWith("C-") &&
                         (line.StartsWith("C") ||
                         line.StartsWith("E") ||
                         line.StartsWith("!") ||
                         line.StartsWith("*") ||
                         line.StartsWith("$") ||
                         line.StartsWith("#")));
                ntokens = InputUtilities.ParseDataLine(line, out tokens, out comment);

                // A null token array returns without check-in.
                if (tokens == null)
                {
                    return;
                }

                if (tokens != null)
                {
                    // The loop has no count; it ends only when a line read after a record starts
                    // with a character in Utilities.Comments, and that line has already been
                    // consumed when the loop exits.
                    while (cont)
                    {
                        I = Utilities.ParseInt(tokens[0].ToString(), 0);
                        J = Utilities.ParseInt(tokens[1].ToString(), 0);

                        foreach (WQ_Boundary cell in wq.bcCells)
                        {
                            if(cell.Type == type)
                            {
                                ArrayResize.Resize2D(ref cell.WQOBC, 2, wq.NWQV + 1);
                                                                                    
                                if (cell.IWQCB == I & cell.JWQCB == J)
                                {
                                    for (int i = 0; i < tokens.Length - 2; i++)
                                    {
                                        cell.WQOBC[index][i] = Utilities.ParseFltSafe(tokens[2 + i], cell.WQOBC[index][i]);
                                    }


                                    //(WQC columns)
                                    line = fi.ReadLine();
                                    // The two continuation lines are split directly, not through
                                    // ParseDataLine, and land at fixed offsets 6 and 12 whatever
                                    // number of values the first line held.
                                    tokens = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                    for (int i = 0; i < tokens.Length; i++)
                                    {
                                        cell.WQOBC[index][i + 6] = Utilities.ParseFltSafe(tokens[i], cell.WQOBC[index][i + 6]);
                                    }
                                    //(WQC columns)
                                    line = fi.ReadLine();
                                    tokens = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                    for (int i = 0; i < tokens.Length; i++)
                                    {
                                        cell.WQOBC[index][i + 12] = Utilities.ParseFltSafe(tokens[i], cell.WQOBC[index][i + 12]);
                                    }

                                    // Only the first matching cell of the side receives the
                                    // record.
                                    break;
                                }
                            }
                        }
                        line = fi.ReadLine();
                        tokens = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        if (Utilities.Comments.Contains(line[0]))
                        {
                            cont = false;
                        }
                    }   
                }
                else
                {
                    check++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, diag);
                }
            }


            if (check == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
        }
        #region south
        /// <summary>
        /// Reconciles the south open-boundary count with the model's NCBS before reading the rows.
        /// With ParamsOnly the count is overwritten silently; otherwise a mismatch prints two
        /// warnings and NCBS replaces the count, which then sets how many rows ReadOpenBoundary
        /// reads.
        /// </summary>
        public static void ReadCard_C32(ref WaterQualityModule wq, StreamReader fi, string cardNo, IODiagnostic diag, bool ParamsOnly = false)
        {
            Model model = wq.Model;

            if (ParamsOnly) { wq.NWQOBS = wq.Model.NCBS; }
            else if (model.WQModule.NWQOBS != model.NCBS)
            {
                Console.WriteLine("Warning: The number of South BC's differ between the EFDC.INP and the WQ3DWC.INP files!");
                Console.WriteLine("Warning: Setting the WQ BC's to the cells in EFDC.INP!");
                wq.NWQOBS = wq.Model.NCBS;
            }
            InputWQ3DWC.ReadOpenBoundary(ref wq, fi, cardNo, wq.NWQOBS, BoundaryConditions.BoundaryType.South, diag);
        }

        /// <summary>
        /// Fills row 0 of WQOBC for south cells; ReadCard_C34 fills row 1 from the following block.
        /// </summary>
        public static void ReadCard_C33(ref WaterQualityModule wq, StreamReader fi, string cardNo, IODiagnostic diag)
        {
            InputWQ3DWC.ReadConstantBoundary(ref wq, fi, cardNo, 0, BoundaryType.South, diag);

        }

        public static void ReadCard_C34(ref WaterQualityModule wq, StreamReader fi, string cardNo, IODiagnostic diag)
        {
            InputWQ3DWC.ReadConstantBoundary(ref wq, fi, cardNo, 1, BoundaryType.South, diag);

        }
        #endregion

        #region West
        /// <summary>
        /// Same reconciliation as ReadCard_C32, checked against NCBW for the west side.
        /// </summary>
        public static void ReadCard_C35(ref WaterQualityModule wq, StreamReader fi, string cardNo, IODiagnostic diag, bool ParamsOnly = false)
        {
            Model model = wq.Model;

            if (ParamsOnly) { wq.NWQOBW = wq.Model.NCBW; }
            else if (model.WQModule.NWQOBW != model.NCBW)
            {
                Console.WriteLine("Warning: The number of West BC's differ between the EFDC.INP and the WQ3DWC.INP files!");
                Console.WriteLine("Warning: Setting the WQ BC's to the cells in EFDC.INP!");
                wq.NWQOBW = wq.Model.NCBW;
            }
           InputWQ3DWC.ReadOpenBoundary(ref wq, fi, cardNo, wq.NWQOBW, BoundaryConditions.BoundaryType.West, diag);
        }

        /// <summary>
        /// West counterpart of ReadCard_C33: row 0 here, row 1 in ReadCard_C37.
        /// </summary>
        public static void ReadCard_C36(ref WaterQualityModule wq, StreamReader fi, string cardNo, IODiagnostic diag)
        {
            InputWQ3DWC.ReadConstantBoundary(ref wq, fi, cardNo, 0, BoundaryConditions.BoundaryType.West, diag);
        }

        public static void ReadCard_C37(ref WaterQualityModule wq, StreamReader fi, string cardNo, IODiagnostic diag)
        {
            InputWQ3DWC.ReadConstantBoundary(ref wq, fi, cardNo, 1, BoundaryConditions.BoundaryType.West, diag);
        }
        #endregion

        #region East
        /// <summary>
        /// Same reconciliation as ReadCard_C32, checked against NCBE for the east side.
        /// </summary>
        public static void ReadCard_C38(ref WaterQualityModule wq, StreamReader fi, string cardNo, IODiagnostic diag, bool ParamsOnly = false)
        {
            Model model = wq.Model;

            if (ParamsOnly) { wq.NWQOBE = wq.Model.NCBE; }
            else if (model.WQModule.NWQOBE != model.NCBE)
            {
                Console.WriteLine("Warning: The number of East BC's differ between the EFDC.INP and the WQ3DWC.INP files!");
                Console.WriteLine("Warning: Setting the WQ BC's to the cells in EFDC.INP!");
                wq.NWQOBE = wq.Model.NCBE;
            }
            InputWQ3DWC.ReadOpenBoundary(ref wq, fi, cardNo, wq.NWQOBE, BoundaryConditions.BoundaryType.East, diag);
        }

        /// <summary>
        /// East counterpart of ReadCard_C33: row 0 here, row 1 in ReadCard_C40.
        /// </summary>
        public static void ReadCard_C39(ref WaterQualityModule wq, StreamReader fi, string cardNo, IODiagnostic diag)
        {
            InputWQ3DWC.ReadConstantBoundary(ref wq, fi, cardNo, 0, BoundaryConditions.BoundaryType.East, diag);
        }

        public static void ReadCard_C40(ref WaterQualityModule wq, StreamReader fi, string cardNo, IODiagnostic diag)
        {
            InputWQ3DWC.ReadConstantBoundary(ref wq, fi, cardNo, 1, BoundaryConditions.BoundaryType.East, diag);
        }
        #endregion

        #region north
        /// <summary>
        /// Same reconciliation as ReadCard_C32, checked against NCBN for the north side.
        /// </summary>
        public static void ReadCard_C41(ref WaterQualityModule wq, StreamReader fi, string cardNo, IODiagnostic diag, bool ParamsOnly = false)
        {
            Model model = wq.Model;
            if (ParamsOnly) { wq.NWQOBN = wq.Model.NCBN; }
            else if (model.WQModule.NWQOBN != model.NCBN)
            {
                Console.WriteLine("Warning: The number of North BC's differ between the EFDC.INP and the WQ3DWC.INP files!");
                Console.WriteLine("Warning: Setting the WQ BC's to the cells in EFDC.INP!");
                wq.NWQOBN = wq.Model.NCBN;
            }

            InputWQ3DWC.ReadOpenBoundary(ref wq, fi, cardNo, wq.NWQOBN, BoundaryConditions.BoundaryType.North, diag);
        }

        /// <summary>
        /// North counterpart of ReadCard_C33: row 0 here, row 1 in ReadCard_C43.
        /// </summary>
        public static void ReadCard_C42(ref WaterQualityModule wq, StreamReader fi, string cardNo, IODiagnostic diag)
        {
            InputWQ3DWC.ReadConstantBoundary(ref wq, fi, cardNo, 0, BoundaryConditions.BoundaryType.North, diag);
        }

        public static void ReadCard_C43(ref WaterQualityModule wq, StreamReader fi, string cardNo, IODiagnostic diag)
        {
            InputWQ3DWC.ReadConstantBoundary(ref wq, fi, cardNo, 1, BoundaryConditions.BoundaryType.North, diag);
        }
        #endregion

        /// <summary>
        /// Reads constant initial concentrations from three lines of 6, 7 and 10 values into IC0
        /// slots 0 to 5, 6 to 12 and 13 to 22, copying each value into the IC_Constant of the class
        /// at the same index.
        /// </summary>
        public static void ReadCard_C44(ref WaterQualityModule wq, StreamReader fi, string cardNo, IODiagnostic diag)
        {
            string[] tokens;

            string comment = "";
            string line = "";
            int check = 0;

            int ntokens;

            // IC0 is rebuilt on every call with NWQV + 2 slots, so earlier values are discarded;
            // the third line writes up to slot 22, which fits when NWQV is at least 21.
            wq.IC0 = new float[wq.NWQV + 2];//generic initial conditions

            do
            {
                line = fi.ReadLine();
            }
            while (!fi.EndOfStream &&
                    (line.StartsWith("C") ||
                    line.StartsWith("E") ||
                    line.StartsWith("!") ||
                    line.StartsWith("*") ||
                    line.StartsWith("$") ||
                    line.StartsWith("#")));

            ntokens = InputUtilities.ParseDataLine(line, out tokens, out comment);

            // Each value has its own try, so a bad token logs code 2 and the loop goes on with the
            // next value.
            if (ntokens >= 6)
            {
                for (int i = 0; i < 6; i++)
                {
                    try
                    {
                        wq.IC0[i] = Utilities.ParseFltSafe(tokens[i], wq.IC0[i]);
                        wq.Classes[i].IC_Constant = wq.IC0[i];
                    }
                    catch
                    {
                        check++;
                        InputMaster.AddToErrorLog(cardNo, 1, 2, diag);
                    }
                }
            }
            else
            {
                check++;
                InputMaster.AddToErrorLog(cardNo, 1, 1, diag);
            }

            // The second and third lines are read even when the first was short, so a short line
            // does not shift which values the later lines supply.
            ntokens = InputUtilities.ReadDataLine(fi, out tokens, out comment);
            if (ntokens >= 7)
            {
                for (int i = 0; i < 7; i++)
                {
                    try
                    {
                        wq.IC0[i + 6] = Utilities.ParseFltSafe(tokens[i], wq.IC0[i + 6]);
                        wq.Classes[i + 6].IC_Constant = wq.IC0[i + 6];
                    }
                    catch
                    {
                        check++;
                        InputMaster.AddToErrorLog(cardNo, 1, 2, diag);
                    }
                }
            }
            else
            {
                check++;
                InputMaster.AddToErrorLog(cardNo, 1, 1, diag);
            }

            ntokens = InputUtilities.ReadDataLine(fi, out tokens, out comment);
            if (ntokens >= 10)
            {
                for (int i = 0; i < 10; i++)
                {
                    try
                    {
                        wq.IC0[i + 13] = Utilities.ParseFltSafe(tokens[i], wq.IC0[i + 13]);
                        // The tenth value of the third line is stored both in IC0[22] and in Bmin.
                        if (i == 9)
                        {
                            wq.Bmin = Utilities.ParseFltSafe(tokens[i].ToString(),wq.Bmin);//WQBMIN doesn't exist in the wq file
                        }
                        // Only third-line values check NWQV and Classes.Count before the
                        // IC_Constant copy; e.g. with NWQV = 21, indices 13 to 20 are copied and
                        // 21 and 22 stay in IC0 only.
                        if(i + 13 < wq.NWQV && i + 13 < wq.Classes.Count)
                        {
                            wq.Classes[i + 13].IC_Constant = wq.IC0[i + 13];
                        }
                    }
                    catch
                    {
                        check++;
                        InputMaster.AddToErrorLog(cardNo, 1, 2, diag);
                    }
                }
            }
            else
            {
                check++;
                InputMaster.AddToErrorLog(cardNo, 1, 1, diag);
            }

            if (check == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
        }

        /// <summary>
        /// Reads one line of at least 13 values: three sets of four rates in c, d, g, m order, then
        /// Keb. The whole line is in one try, so an exception keeps the values already assigned and
        /// logs code 2 once.
        /// </summary>
        public static void ReadCard_C45(ref WaterQualityModule wq, ref PhytoplanktonModule phyto, StreamReader fi, string cardNo, IODiagnostic diag)
        {
            string[] tokens;

            string comment = "";
            string line  = "";
            int check = 0;

            int ntokens;

            do
            {
                line = fi.ReadLine();
            }
            while (!fi.EndOfStream &&
                   (line.StartsWith("C") ||
                   line.StartsWith("E") ||
                   line.StartsWith("!") ||
                   line.StartsWith("*") ||
                   line.StartsWith("$") ||
                   line.StartsWith("#")));

            ntokens = InputUtilities.ParseDataLine(line, out tokens, out comment);

            if (ntokens >= 13)
            {
                try
                {
                    //WQ3DWC.INP: Growth (C, D, G, M)
                    wq.PMc = Utilities.ParseFltSafe(tokens[0], wq.PMc);
                    wq.PMd = Utilities.ParseFltSafe(tokens[1], wq.PMd);
                    wq.PMg = Utilities.ParseFltSafe(tokens[2], wq.PMg);
                    wq.PMm = Utilities.ParseFltSafe(tokens[3], wq.PMm);
                    //WQ3DWC.INP: Metabolism (C, D, G, M)
                    wq.BMRc = Utilities.ParseFltSafe(tokens[4], wq.BMRc);
                    wq.BMRd = Utilities.ParseFltSafe(tokens[5], wq.BMRd);
                    wq.BMRg = Utilities.ParseFltSafe(tokens[6], wq.BMRg);
                    wq.BMRm = Utilities.ParseFltSafe(tokens[7], wq.BMRm);
                    //WQ3DWC.INP: Mortality (C, D, G, M)
                    wq.PRRc = Utilities.ParseFltSafe(tokens[8], wq.PRRc);
                    wq.PRRd = Utilities.ParseFltSafe(tokens[9], wq.PRRd);
                    wq.PRRg = Utilities.ParseFltSafe(tokens[10], wq.PRRg);
                    wq.PRRm = Utilities.ParseFltSafe(tokens[11], wq.PRRm);
                    wq.Keb = Utilities.ParseFltSafe(tokens[12], wq.Keb);
                    // Keb is copied into row 7 of KineticZones for each of the NWQZ zones, so any
                    // per-zone values in that row are replaced by the single value from the file.
                    for (int i = 0; i < wq.NWQZ; i++)
                    {
                        wq.KineticZones[7, i] = wq.Keb;
                    }
                }
                catch
                {
                    check++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, diag);
                }

            }
            else
            {
                check++;
                InputMaster.AddToErrorLog(cardNo, 1, 1, diag);
            }

            if (check == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
        }

        /// <summary>
        /// Reads eight settling and reaeration values from one line and writes them both to wq
        /// fields and to phytoplankton classes and KineticZones entries.
        /// </summary>
        public static void ReadCard_C46(ref WaterQualityModule wq, ref PhytoplanktonModule phyto, StreamReader fi, string cardNo, IODiagnostic diag)
        {
            string[] tokens;

            string comment = "";
            string line = "";
            int check = 0;

            int ntokens;

            do
            {
                line = fi.ReadLine();
            }
            while (!fi.EndOfStream &&
                     (line.StartsWith("C") ||
                     line.StartsWith("E") ||
                     line.StartsWith("!") ||
                     line.StartsWith("*") ||
                     line.StartsWith("$") ||
                     line.StartsWith("#")));

            ntokens = InputUtilities.ParseDataLine(line, out tokens, out comment);

            // The test "> 7" means at least eight tokens.
            if (ntokens > 7)
            {

                try
                {
                    // float.TryParse writes 0 into the field when a token fails to parse, while
                    // the ParseFltSafe calls below receive the current value as their second
                    // argument.
                    float.TryParse(tokens[0], out wq.WSc);
                    float.TryParse(tokens[1], out wq.WSd);
                    float.TryParse(tokens[2], out wq.WSg);
                    float.TryParse(tokens[3], out wq.WSrp);
                    float.TryParse(tokens[4], out wq.WSlp);
                    float.TryParse(tokens[5], out wq.WSs);
                    float.TryParse(tokens[6], out wq.WSm);
                    float.TryParse(tokens[7], out wq.ReaAdj);

                    // Tokens 0 to 2 go to phytoplankton classes 0 to 2 and token 6 to class 3, so
                    // phyto.Classes needs at least four entries or the catch logs code 2. Tokens
                    // 3, 4, 5 and 7 go to KineticZones rows 8, 9, 10 and 3 for zone 0 only,
                    // whereas C45 fills every zone.
                    for (int i = 0; i < 3; i++)
                    {
                        phyto.Classes[i].settling_velocity = Utilities.ParseFltSafe(tokens[i], 0.0f);
                    }
                    wq.KineticZones[8, 0] = Utilities.ParseFltSafe(tokens[3], wq.KineticZones[8, 0]);
                    wq.KineticZones[9, 0] = Utilities.ParseFltSafe(tokens[4], wq.KineticZones[9, 0]);
                    wq.KineticZones[10, 0] = Utilities.ParseFltSafe(tokens[5], wq.KineticZones[10, 0]);
                    wq.KineticZones[3, 0] = Utilities.ParseFltSafe(tokens[7], wq.KineticZones[3, 0]);
                    phyto.Classes[3].settling_velocity = Utilities.ParseFltSafe(tokens[6], phyto.Classes[3].settling_velocity);

                }
                catch
                {
                    check++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, diag);
                }

            }
            else
            {
                check++;
                InputMaster.AddToErrorLog(cardNo, 1, 1, diag);
            }

            if (check == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
        }

        /// <summary>
        /// Reads six required values and an optional seventh from one line, storing each both in a
        /// named wq field and in entry [n, 0, 0] of sd.WQC47 for n from 0 to 6.
        /// </summary>
        public static void ReadCard_C47(ref WaterQualityModule wq, StreamReader fi, string cardNo, IODiagnostic diag)
        {
            string[] tokens;

            string comment = "";
            string line = "";
            int check = 0;

            int ntokens;

            do
            {
                line = fi.ReadLine();
            }
            while (!fi.EndOfStream &&
                     (line.StartsWith("C") ||
                     line.StartsWith("E") ||
                     line.StartsWith("!") ||
                     line.StartsWith("*") ||
                     line.StartsWith("$") ||
                     line.StartsWith("#")));

            ntokens = InputUtilities.ParseDataLine(line, out tokens, out comment);

            if (ntokens >= 6)
            {
                try
                {
                    SedimentDiagenesisModule sd = wq.SD;

                    wq.FPO4 = Utilities.ParseFltSafe(tokens[0], wq.FPO4);
                    wq.FNH4 = Utilities.ParseFltSafe(tokens[1], wq.FNH4);
                    wq.FNO3 = Utilities.ParseFltSafe(tokens[2], wq.FNO3);
                    wq.FSAD = Utilities.ParseFltSafe(tokens[3], wq.FSAD);
                    wq.FCOD = Utilities.ParseFltSafe(tokens[4], wq.FCOD);
                    wq.SOD = Utilities.ParseFltSafe(tokens[5], wq.SOD);
                    // Without a seventh token, STEMFAC and WQC47[6, 0, 0] keep their previous
                    // values.
                    if (ntokens > 6)
                    {
                        wq.STEMFAC = Utilities.ParseFltSafe(tokens[6], wq.STEMFAC);
                    }

                    sd.WQC47[0, 0, 0] = Utilities.ParseFltSafe(tokens[0], sd.WQC47[0, 0, 0]);
                    sd.WQC47[1, 0, 0] = Utilities.ParseFltSafe(tokens[1], sd.WQC47[1, 0, 0]);
                    sd.WQC47[2, 0, 0] = Utilities.ParseFltSafe(tokens[2], sd.WQC47[2, 0, 0]);
                    sd.WQC47[3, 0, 0] = Utilities.ParseFltSafe(tokens[3], sd.WQC47[3, 0, 0]);
                    sd.WQC47[4, 0, 0] = Utilities.ParseFltSafe(tokens[4], sd.WQC47[4, 0, 0]);
                    sd.WQC47[5, 0, 0] = Utilities.ParseFltSafe(tokens[5], sd.WQC47[5, 0, 0]);
                    if (ntokens > 6)
                    {
                        sd.WQC47[6, 0, 0] = Utilities.ParseFltSafe(tokens[6], sd.WQC47[6, 0, 0]);
                    }
                    // Example: with NSMZ above zero, a seventh value of 0.9 or 2.5 is replaced by
                    // 1.065, while any value from 1 to 2 is kept.
                    if (wq.NSMZ > 0)//if SMUD parameters are read
                    {
                        if ((sd.WQC47[6, 0, 0] < 1) || sd.WQC47[6, 0, 0] > 2)
                        {
                            sd.WQC47[6, 0, 0] = 1.065f;
                        }
                    }
                    // This runs last, so IWQBEN = 1 forces WQC47[6, 0, 0] to 1 even after the
                    // range check above. Only the sd copy is adjusted; wq.STEMFAC keeps the value
                    // read.
                    if (wq.IWQBEN == 1)
                    {
                        sd.WQC47[6, 0, 0] = 1;
                    }
                }
                catch
                {
                    check++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, diag);
                }

            }
            else
            {
                check++;
                InputMaster.AddToErrorLog(cardNo, 1, 1, diag);
            }

            if (check == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
        }

        /// <summary>
        /// Reads point-source loads. The first line gives the number of sources listed in the file
        /// and NPSTMSR. Each source then takes three lines holding 6, 7 and 8 loads.
        /// </summary>
        public static void ReadCard_C48(ref WaterQualityModule wqModel, StreamReader fi, string cardNo, IODiagnostic diag)
        {
            string line = "";
            int i, j, k;
            int check = 0;

            int ntokens = 0;
            string[] tokens;
            string comment;

            do
            {
                line = fi.ReadLine();
            }
            while (!fi.EndOfStream &&
                    (line.StartsWith("C") ||
                    line.StartsWith("E") ||
                    line.StartsWith("!") ||
                    line.StartsWith("*") ||
                    line.StartsWith("$") ||
                    line.StartsWith("#")));

            ntokens = InputUtilities.ParseDataLine(line, out tokens, out comment);

            if (ntokens >= 2)
            {
                try
                {
                    if (tokens != null)
                    {
                        // i is the number of sources the file lists; it only bounds the loop below
                        // and is not stored.
                        i = Utilities.ParseInt(tokens[0], 0);
                        wqModel.NPSTMSR = Utilities.ParseInt(tokens[1], wqModel.NPSTMSR);

                        // psCells is replaced only once the header line has at least two tokens; a
                        // short header leaves any earlier list in place.
                        wqModel.psCells = new List<WQ_PointSource>();

                        do
                        {
                            line = fi.ReadLine();
                        }
                        while (!fi.EndOfStream &&
                               (line.StartsWith("C") ||
                               line.StartsWith("E") ||
                               line.StartsWith("!") ||
                               line.StartsWith("*") ||
                               line.StartsWith("$") ||
                               line.StartsWith("#")));

                        ntokens = InputUtilities.ParseDataLine(line, out tokens, out comment);

                        j = 0;
                        // The loop reads the smaller of the incoming NWQPS and i. Example: i = 5
                        // and NWQPS = 3 reads three sources and leaves the lines of the other two
                        // in the stream.
                        while (j < wqModel.NWQPS && j < i)
                        {
                            WQ_PointSource newCell = new WQ_PointSource();
                            ArrayResize.Resize1D(ref newCell.XPSL, wqModel.NWQV + 2);

                            // The first source reuses the line found by the skip loop above; later
                            // sources read their own first line.
                            if (j > 0) ntokens = InputUtilities.ReadDataLine(fi, out tokens, out comment);

                            // A first line with fewer than 11 tokens logs code 1 and ends the
                            // loop; the partly built cell is not added.
                            if (ntokens >= 11)
                            {
                                j++;//count source
                                newCell.I = Utilities.ParseInt(tokens[0], newCell.I);
                                newCell.J = Utilities.ParseInt(tokens[1], newCell.J);
                                newCell.K = Utilities.ParseInt(tokens[2], newCell.K);
                                newCell.N = Utilities.ParseInt(tokens[3], newCell.N);
                                newCell.XPSQ = Utilities.ParseFltSafe(tokens[4], newCell.XPSQ);
                                newCell.QConst = (float)newCell.XPSQ;
                                for (k = 0; k < 6; k++)//WQV 
                                {
                                    newCell.XPSL[k] = Utilities.ParseFltSafe(tokens[5 + k], newCell.XPSL[k]); /*get first WQV*/
                                }
                            }
                            else
                            {
                                check++;
                                InputMaster.AddToErrorLog(cardNo, 1, 1, diag);
                                break;
                            }

                            ntokens = InputUtilities.ReadDataLine(fi, out tokens, out comment);

                            // Short second or third lines are skipped without logging, leaving
                            // those XPSL slots unset by this card.
                            if (ntokens >= 7)
                            {
                                for (k = 0; k < 7; k++)
                                {
                                    // The second line fills indices 6 to 12.
                                    newCell.XPSL[k + 6] = Utilities.ParseFltSafe(tokens[k].ToString(), newCell.XPSL[k + 6]); /*get WQV from 7 to 12*/
                                }
                            }

                            ntokens = InputUtilities.ReadDataLine(fi, out tokens, out comment);

                            if (ntokens >= 8)
                            {
                                for (k = 0; k < 8; k++)
                                {
                                    newCell.XPSL[k + 13] = Utilities.ParseFltSafe(tokens[k].ToString(), newCell.XPSL[k + 13]);
                                }
                            }

                            // comment comes from the third line, the last one parsed, so a
                            // source's name is the comment text on its third line.
                            newCell.Name = comment;
                            wqModel.psCells.Add(newCell);
                        }
                    }
                }
                catch
                {
                    check++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, diag);
                }
            }
            else
            {
                check++;
                InputMaster.AddToErrorLog(cardNo, 1, 1, diag);
            }

            if (check == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
            // This runs outside the try, so NWQPS ends up equal to the number of cells actually
            // added even when reading stopped early or failed.
            wqModel.NWQPS = wqModel.psCells.Count;
        }

        /// <summary>
        /// Reads XDSQ and 21 XDSL loads over three lines: XDSQ plus six loads into XDSL[0] to
        /// XDSL[5], then seven into XDSL[6] to XDSL[12], then eight into XDSL[13] to XDSL[20].
        /// </summary>
        public static void ReadCard_C49(ref WaterQualityModule wqModel, StreamReader fi, string cardNo, IODiagnostic diag)
        {
            string[] tokens;

            string comment = "";
            string line = "";

            int ntokens;
            int i;

            int check = 0;

            do
            {
                line = fi.ReadLine();
            }
            while (!fi.EndOfStream &&
                     (line.StartsWith("C") ||
                     line.StartsWith("E") ||
                     line.StartsWith("!") ||
                     line.StartsWith("*") ||
                     line.StartsWith("$") ||
                     line.StartsWith("#")));

            ntokens = InputUtilities.ParseDataLine(line, out tokens, out comment);

            if (ntokens >= 7)
            {
                // Each line's loop sits in one try, so an exception stops that line's remaining
                // values, but the later lines are still read.
                try
                {
                    wqModel.XDSQ = Utilities.ParseFltSafe(tokens[0], wqModel.XDSQ);

                    for (i = 0; i < 6; i++)
                    {
                        wqModel.XDSL[i] = Utilities.ParseFltSafe(tokens[i + 1].ToString(), wqModel.XDSL[i]);
                    }
                }
                catch
                {
                    check++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, diag);
                }
            }
            else
            {
                check++;
                InputMaster.AddToErrorLog(cardNo, 1, 1, diag);
            }

            // The second and third lines are read even when the first was short, keeping the line
            // positions fixed.
            ntokens = InputUtilities.ReadDataLine(fi, out tokens, out comment);
            if (ntokens >= 7)
            {
                try
                {
                    for (i = 0; i < 7; i++)
                    {
                        wqModel.XDSL[i + 6] = Utilities.ParseFltSafe(tokens[i].ToString(), wqModel.XDSL[i + 6]);
                    }
                }
                catch
                {
                    check++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, diag);
                }
            }
            else
            {
                check++;
                InputMaster.AddToErrorLog(cardNo, 1, 1, diag);
            }

            ntokens = InputUtilities.ReadDataLine(fi, out tokens, out comment);
            if (ntokens >= 8)
            {
                try
                {
                    for (i = 0; i < 8; i++)
                    {
                        wqModel.XDSL[i + 13] = Utilities.ParseFltSafe(tokens[i].ToString(), wqModel.XDSL[i + 13]);
                    }
                }
                catch
                {
                    check++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, diag);
                }
            }
            else
            {
                check++;
                InputMaster.AddToErrorLog(cardNo, 1, 1, diag);
            }

            if (check == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
        }

        /// <summary>
        /// Same three-line layout as ReadCard_C49 without the leading flow value: 6, 7 and 8 values
        /// fill WQATM[0] to WQATM[20].
        /// </summary>
        public static void ReadCard_C50(ref WaterQualityModule wqModel, StreamReader fi, string cardNo, IODiagnostic diag)
        {
            string[] tokens;

            string comment = "";
            string line = "";

            int ntokens;
            int check = 0;

            int i;

            do
            {
                line = fi.ReadLine();
            }
            while (!fi.EndOfStream &&
                     (line.StartsWith("C") ||
                     line.StartsWith("E") ||
                     line.StartsWith("!") ||
                     line.StartsWith("*") ||
                     line.StartsWith("$") ||
                     line.StartsWith("#")));

            ntokens = InputUtilities.ParseDataLine(line, out tokens, out comment);

            if (ntokens >= 6)
            {
                try
                {
                    for (i = 0; i < 6; i++)
                    {
                        wqModel.WQATM[i] = Utilities.ParseFltSafe(tokens[i], wqModel.WQATM[i]);
                    }
                }
                catch
                {
                    check++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, diag);
                }
            }
            else
            {
                check++;
                InputMaster.AddToErrorLog(cardNo, 1, 1, diag);
            }

            ntokens = InputUtilities.ReadDataLine(fi, out tokens, out comment);

            if (ntokens >= 7)
            {
                try
                {
                    for (i = 0; i < 7; i++)
                    {
                        wqModel.WQATM[i + 6] = Utilities.ParseFltSafe(tokens[i], wqModel.WQATM[i + 6]);
                    }
                }
                catch
                {
                    check++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, diag);
                }
            }
            else
            {
                check++;
                InputMaster.AddToErrorLog(cardNo, 1, 1, diag);
            }

            ntokens = InputUtilities.ReadDataLine(fi, out tokens, out comment);

            if (ntokens >= 8)
            {
                try
                {
                    for (i = 0; i < 8; i++)
                    {
                        wqModel.WQATM[i + 13] = Utilities.ParseFltSafe(tokens[i], wqModel.WQATM[i + 13]);
                    }
                }
                catch
                {
                    check++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, diag);
                }
            }
            else
            {
                check++;
                InputMaster.AddToErrorLog(cardNo, 1, 1, diag);
            }

            if (check == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
        }

        /// <summary>
        /// Reads nine "label = value" lines and keeps the trimmed text after the first '=' as
        /// strings in WQC51[0] to WQC51[8].
        /// </summary>
        public static void ReadCard_C51(ref WaterQualityModule wqModel, StreamReader fi, string cardNo, IODiagnostic diag)
        {
            int check = 0;

            string[] tokens;

            string line = "";

            do
            {
                line = fi.ReadLine();
            }
            while (!fi.EndOfStream &&
                   (line.StartsWith("C") ||
                   line.StartsWith("E") ||
                   line.StartsWith("!") ||
                   line.StartsWith("*") ||
                   line.StartsWith("$") ||
                   line.StartsWith("#")));

            //need to parse these lines because they have "=" tests at the end
            tokens = line.Split('=');
            // Split('=') gives the text between the first and second '='; e.g. "X = 1" stores "1"
            // and "A = B = C" stores "B". This first line is outside any try, so a line without
            // '=' makes the exception leave the method.
            wqModel.WQC51[0] = tokens[1].Trim();
            for (int i = 1; i < 9; i++)
            {
                try
                {
                    // The eight later lines are read directly with no comment skipping; a line
                    // without '=' logs code 2 and leaves its WQC51 entry unchanged.
                    string s = fi.ReadLine();
                    tokens = s.Split('=');
                    wqModel.WQC51[i] = tokens[1].Trim();
                }
                catch
                {
                    check++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, diag);
                }
            }

            if (check == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
        }
    }
}
