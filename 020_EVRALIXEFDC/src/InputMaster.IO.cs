/*
 * Parses a run of input cards from a list of text lines into a Model: atmospheric heat and light
 * settings (46D), dye class and volatilization settings (46E–46G), open-boundary cells with their
 * concentration values for each side (47–66), and array sizes for 66A. Every reader takes the
 * model and a line cursor by reference; it keeps the line at the cursor on entry and advances with
 * ++idx before each data line it reads, so the caller resumes right after the last line consumed.
 * Data lines are split by InputUtilities.ParseDataLine into columns plus a trailing label.
 * Failures add to a local error count and, where logged, call AddToErrorLog with 1 for a short
 * line or 2 for an exception; AddToCheckin runs only when that count is zero. For each side, the
 * boundary-condition card must be read before its transport and sediment cards, because those look
 * cells up by IDs created there, numbered continuously across South, West, East and North.
 */
using EVRALIX.Common;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Garbage;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.DyeModel;
using EVRALIX.EFDC.Hydrodynamics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EFDC
{
    public partial class InputMaster : IDisposable
    {
        /// <summary>
        /// Card 46D <br />
        /// Added support for adjusting the wind speed by either an additive or multiplicative constant (MiscData assignment).  Added RCHC0 multiplier for an
        /// additive constant to the precipitation, various methods of stipulating solar radiation manually.
        /// </summary>
        /// <param name="Model"></param>
        /// <param name="idx"></param>
        /// <param name="strLines"></param>
        /// <param name="CardNo"></param>
        /// <param name="diag"></param>
        public static void ReadCard_C46D(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            // ParseDataLine fills this with the data columns of the line after the one at the
            // cursor on entry.
            string[] tokens;
            string label = "";
            int errorCount = 0;
            float temp = 0;
            // The line at the cursor on entry; its text, upper-cased, is searched for the keywords
            // ISVHEAT, WQKEB and FSOLRADMIN, which decide how the data columns are laid out.
            string str = strLines[idx];
            AtmosphericModule a = model.AtmModule;
            try
            {
                // Moves the shared cursor onto the single data line of this card before parsing
                // it, so the caller continues after it even if parsing fails.
                int colCount = InputUtilities.ParseDataLine(strLines[++idx], out tokens, out label, true);
                // Both layouts read up to tokens[9] or tokens[10] unconditionally, so at least ten
                // columns are required. A shorter line only raises the error count here, with no
                // log entry, and the card is not checked in.
                if (colCount >= 10)
                {
                    // The first three columns go to MiscData[0..2] unchanged in both layouts; the
                    // same columns are also parsed into IASWRAD, REVC0 and RCHC0 below.
                    for (int i = 0; i < 3; i++)
                    {
                        a.MiscData[i] = Utilities.ParseFltSafe(tokens[i], a.MiscData[i]);    // column 1-3 consistent
                    }


                    //Converting ISWRADO2 to a new IASWRAD parameter
                    if (model.ProjEEVer >= 12.1)
                    {
                        // For projects at 12.1 or later the first column is stored directly as
                        // IASWRAD.
                        a.IASWRAD = Utilities.ParseInt(tokens[0], a.IASWRAD);
                    }
                    else
                    {
                        // For older projects the first column is only used when ISTOPT[2] is 1. A
                        // value of 0 maps to Honjo_Method, any other value is kept as given; with
                        // another ISTOPT[2] value IASWRAD is left unchanged.
                        if (model.ISTOPT[2] == 1)
                        {
                            int iswrado2 = EVRALIX.Common.Utilities.ParseInt(tokens[0], a.IASWRAD);
                            if (iswrado2 == 0)
                            {
                                a.IASWRAD = (int)AtmosphericModule.IASWRAD.Honjo_Method;  // 2   
                            }
                            else
                            {
                                a.IASWRAD = iswrado2;
                            }
                        }
                    }

                    // The second and third columns give REVC0 and RCHC0 in both layouts.
                    a.REVC0 = Utilities.ParseFltSafe(tokens[1], a.REVC0);
                    a.RCHC0 = Utilities.ParseFltSafe(tokens[2], a.RCHC0);

                    // With ISVHEAT in the header, the fourth column is the user-specified heat
                    // flag, and every later field sits one column to the right of the legacy
                    // layout in the else branch (SWRATNF is tokens[4] here and tokens[3] there).
                    if (str.ToUpper().Contains("ISVHEAT"))
                    {
                        //ISVHEAT = "<1:ISVHEAT>, <2:SOLARTYP>, <3:SOLARFRC>, <4:SOLARFRC2>, <5:SLTMPTOP>, <6:SLTMPBOT>, <7:HTBED1>, <8:HTBED2>, <9:KeB>, <10:KeS>"	 
                        //Key = "<1:Index>, <2:Name>, <3:ISVHEAT>, <4:SOLARFRC>, <5:SOLARFRC_2>, <6:FSOLARFRC>, <7:SLTMPTOP>, <8:SLTMPBOT>, <9:HTBED1>, <10:HTBED2>, <11:KeTSS>"	

                        a.HeatFactors = Utilities.ParseInt(tokens[3], 0) > 0 ? true : false;   // WQIHEATOPT "False=`Automatic`, True=`User Specified`"
                        // The heat-flag value counts as true only when it parses to a positive
                        // integer; 0 is used when the column is not an integer.
                        a.SWRATNF = Utilities.ParseFltSafe(tokens[4], a.SWRATNF);
                        a.SWRATNS = Utilities.ParseFltSafe(tokens[5], a.SWRATNS);
                        a.FSWRATF = Utilities.ParseFltSafe(tokens[6], a.FSWRATF);
                        a.TEMTHKO = Utilities.ParseFltSafe(tokens[7], a.TEMTHKO);
                        a.TEMBO = Utilities.ParseFltSafe(tokens[8], a.TEMBO);
                        a.HTBED1 = Utilities.ParseFltSafe(tokens[9], a.HTBED1);
                        a.HTBED2 = Utilities.ParseFltSafe(tokens[10], a.HTBED2);
                        // Called after HTBED2 has been read from its column, so the conversion
                        // acts on the value just parsed in this layout.
                        ConvertHTBED2(model, diag);// If project ver < 20211012
                        // WQKEB adds a Keb column at index 11, which pushes KeTSS to index 12.
                        // Example: with 13 columns, Keb = tokens[11] and KeTSS = tokens[12]; with
                        // 12 columns only Keb is read.
                        if (str.ToUpper().Contains("WQKEB"))
                        {
                            a.Keb = Utilities.ParseFltSafe(tokens[11], a.Keb); // WQKeB
                            if (colCount > 12)
                            {
                                a.KeTSS = Utilities.ParseFltSafe(tokens[12], a.KeTSS);// KeTSS
                            }
                        }
                        else
                        {
                            // Without WQKEB, KeTSS is taken from index 11 only when the line has
                            // at least 12 columns.
                            if (colCount > 11)
                            {
                                a.KeTSS = Utilities.ParseFltSafe(tokens[11], a.KeTSS); // KeTSS
                            }
                        }
                        // FSOLRADMIN follows KeTSS, so it is column 13 without WQKEB and column 14
                        // when WQKEB is present.
                        if (str.ToUpper().Contains("FSOLRADMIN"))
                        {
                            // The bounds check below uses the same index, so a line ending before
                            // that column leaves MinFracSR unchanged.
                            int minFracIdx = str.ToUpper().Contains("WQKEB") ? 13 : 12;
                            if (colCount > minFracIdx)
                            {
                                a.MinFracSR = Utilities.ParseFltSafe(tokens[minFracIdx], a.MinFracSR); 
                            }
                        }
                        temp = a.TEMTHKO;
                    }
                    else
                    {
                        // Legacy layout without ISVHEAT: columns 4 to 10 map to SWRATNF, SWRATNS,
                        // FSWRATF, TEMTHKO, TEMBO, HTBED1 and HTBED2.
                        a.SWRATNF = Utilities.ParseFltSafe(tokens[3], a.SWRATNF);
                        a.SWRATNS = Utilities.ParseFltSafe(tokens[4], a.SWRATNS);
                        a.FSWRATF = Utilities.ParseFltSafe(tokens[5], a.FSWRATF);
                        a.TEMTHKO = Utilities.ParseFltSafe(tokens[6], a.TEMTHKO);
                        a.TEMBO = Utilities.ParseFltSafe(tokens[7], a.TEMBO);
                        a.HTBED1 = Utilities.ParseFltSafe(tokens[8], a.HTBED1);
                        a.HTBED2 = Utilities.ParseFltSafe(tokens[9], a.HTBED2);
                        // Same conversion as in the ISVHEAT branch, applied to the HTBED2 read
                        // from tokens[9].
                        ConvertHTBED2(model, diag);// If project ver < 20211012
                        // An eleventh column, when present, is parsed into SWRATNF again and
                        // replaces the value read from tokens[3].
                        if (colCount > 10)
                        {
                            a.SWRATNF = Utilities.ParseFltSafe(tokens[10], a.SWRATNF);
                        }
                        if (colCount > 11)
                        {
                            a.KeTSS = Utilities.ParseFltSafe(tokens[11], a.KeTSS);          // KeTSS
                        }

                        // Misc
                        for (int i = 3; i < colCount; i++)
                        {
                            a.MiscData[i + 1] = Utilities.ParseFltSafe(tokens[i], a.MiscData[i + 1]);
                        }
                    }

                    // Runs after both layouts. Without WQKEB and with ISTOPT[2] of 4 or more,
                    // KeTSS is replaced by SWRATNS, so any KeTSS read from a column above is
                    // overwritten.
                    if (!str.ToUpper().Contains("WQKEB"))
                    {
                        if (model.ISTOPT[2] >= 4)
                        {
                            //* SUBSTITUTE NEW SW RAD ATTENUATION COEF AND ADD NEW 
                            //* WATER QUALITY SW RAD ATTENUATION
                            a.MiscData[11] = a.MiscData[4];
                            a.KeTSS = a.SWRATNS;
                            // Values below the thresholds count as unset and get defaults.
                            // Example: SWRATNF 0.0 becomes 0.45, and a KeTSS of 0.0005 becomes
                            // 0.052.
                            if (a.SWRATNF < 0.01)
                            {
                                a.SWRATNF = 0.45f;
                            }

                            if (a.KeTSS < 0.001)
                            {
                                a.KeTSS = 0.052f ;
                            }

                            // MiscData[11] and MiscData[12] end up as copies of MiscData[4] and
                            // MiscData[5], with the same 0.45 and 0.052 defaults below the same
                            // thresholds.
                            a.MiscData[12] = a.MiscData[5];
                            a.MiscData[11] = a.MiscData[4] < 0.01 ? 0.45f : a.MiscData[4];
                            a.MiscData[12] = a.MiscData[5] < 0.001 ? 0.052f : a.MiscData[5];
                        }
                    }

                    // Projects older than V20210601 store TEMTHKO with the opposite sign, so it is
                    // negated before its sign is tested below.
                    if (model.ProjVersion < Versions.V20210601)
                    {
                        a.TEMTHKO = -a.TEMTHKO;
                    }
                    // The sign of TEMTHKO picks the bed-temperature mode. A positive value sets
                    // ISBEDTEMI to 0 and clears MiscData[3]; zero or negative sets ISBEDTEMI to 1.
                    // Example: an old project with 5 becomes -5, so ISBEDTEMI = 1.
                    temp = a.TEMTHKO;
                    if (temp > 0)
                    {
                        model.ISBEDTEMI = 0;
                        a.MiscData[3] = 0;
                    }
                    else
                    {
                        model.ISBEDTEMI = 1;
                    }
                }
                else
                {
                    errorCount++;
                }
            }
            catch (Exception)
            {
                errorCount++;
                AddToErrorLog(CardNo, 1, 2, diag);
            }
            // The card is checked in only when no error was counted, whether from a short line or
            // from an exception.
            if (errorCount == 0)
            {
                AddToCheckin(CardNo);
            }
        }

        /// <summary>
        /// Converts the HTBED2 value to the correct unit if the project version is below the version 20211012 requirement
        /// </summary>
        /// <param name="model">The Model</param>
        /// <param name="diag">The IODiagnostic containing errors and warnings</param>
        public static void ConvertHTBED2(Model model, IODiagnostic diag)
        {
            // Scales HTBED2 by 2.393e-07 in place, which the message text describes as converting
            // W/m²/degC to m/s. The first branch applies when ISTOPT[2] is exactly 4 in a project
            // older than V20211012.
            if (model.ISTOPT[2] == 4 && model.ProjVersion < Versions.V20211012)
            {
                model.AtmModule.HTBED2 = model.AtmModule.HTBED2 * 2.393e-07f;
                // diag is optional; its Text is overwritten with the message only when a
                // diagnostic object was passed in.
                if (diag != null)
                {
                    diag.Text = "The Bottom Heat Exchange Coefficient (HTBED2) is converted from W/m²/degC to m/s.";
                }
            }
            // Sometimes the conversion can happen but not register in the htbed2 value because the format is being off slightly
            else if (model.AtmModule.HTBED2 > 0.00001f )
            {

                // In any other case, a value above 1e-5 is taken to still be in W/m²/degC and is
                // scaled. Example: 50 becomes about 1.1965e-5, while 0.000004 is left as it is.
                model.AtmModule.HTBED2 = model.AtmModule.HTBED2 * 2.393e-07f;
                if (diag != null)
                {
                    diag.Text = "The Bottom Heat Exchange Coefficient (HTBED2) is converted from W/m²/degC to m/s.";
                }
            }
        }

        /// <summary>
        /// Card 46E
        /// </summary>
        /// <param name="Model"></param>
        /// <param name="idx"></param>
        /// <param name="strLines"></param>
        /// <param name="CardNo"></param>
        /// <param name="diag"></param>
        public static void ReadCard_C46E(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            // Each dye line is split into these columns; cols[0] is not read, and the label
            // becomes the dye's name.
            string[] cols;
            string label = "";
            int errorCount = 0;
            int colCount;
            string str = strLines[idx];

            try
            {
                // Reads one data line per dye class, in the order of model.DyeModule.Classes. The
                // try surrounds the whole loop, so an exception stops reading the remaining dye
                // lines and leaves the cursor on the line that failed.
                for (int m = 0; m < model.NDYE; m++)
                {
                    colCount = InputUtilities.ParseDataLine(strLines[++idx], out cols, out label, true);
                    // A line with fewer than eight columns is logged with code 1 but still
                    // consumed, and the loop moves on to the next dye.
                    if (colCount >= 8)
                    {
                        var dye = model.DyeModule.Classes[m];
                        // An empty label keeps the dye's existing name.
                        if (!string.IsNullOrEmpty(label))
                        {
                            dye.Name = label;
                        }
                        dye.ITYPE = Utilities.ParseInt(cols[1], dye.ITYPE);                 // Type                                               
                        // Both decay rates are multiplied by Constants.SECONDS_PER_DAY as they are
                        // read; the parsed value is scaled, not the stored default.
                        dye.KRATE0 = Utilities.ParseFltSafe(cols[2], dye.KRATE0) * Constants.SECONDS_PER_DAY;  // KDCAY
                        dye.KRATE1 = Utilities.ParseFltSafe(cols[3], dye.KRATE1) * Constants.SECONDS_PER_DAY;  // KDCAY2
                        dye.THETA = Utilities.ParseFltSafe(cols[4], dye.THETA);         // THETA
                        dye.TREF = Utilities.ParseFltSafe(cols[5], dye.TREF);    // TW    
                        dye.SETTLE = Utilities.ParseFltSafe(cols[6], dye.SETTLE); // Vset                                         
                        dye.ICFLAG = Utilities.ParseInt(cols[7], dye.ICFLAG);               // Cflag                                       
                        if (colCount > 8)
                        {
                            dye.IC_Constant = Utilities.ParseFltSafe(cols[8], dye.IC_Constant);       // Cic
                        }
                        // The optional unit caption follows the last numeric column. With exactly
                        // 10 columns, cols[9] is the caption and WCLimit is not read; with 11 or
                        // more, cols[9] is WCLimit and cols[10] is the caption.
                        int captionindex = 9;
                        if (colCount > 10)
                        {
                            dye.WCLimit = Utilities.ParseFltSafe(cols[9], dye.WCLimit);           // WCLimit
                            captionindex = 10;
                        }
                        // A default unit is chosen from ITYPE before the caption is checked: type
                        // 2 gets days, any other type gets milligrams per liter.
                        if (dye.ITYPE == 2)
                        {
                            dye.Units = new UnitTimeDay();
                        }
                        else
                        {
                            dye.Units = new UnitDensityMilligramPerLiter();
                        }

                        // The caption text is always stored, but it replaces the default unit only
                        // when Units.GetUnits recognises it and returns a non-null unit.
                        if (colCount > captionindex)
                        {
                            dye.UnitLabel = cols[captionindex];
                            Units unit = Units.GetUnits(dye.UnitLabel);
                            if (unit is not null)
                            {
                                dye.Units = unit;
                            }
                        }
                    }
                    else
                    {
                        errorCount++;
                        AddToErrorLog(CardNo, 1, 1, diag);
                    }
                }
            }
            catch
            {
                errorCount++;
                AddToErrorLog(CardNo, 1, 2, diag);
            }
            if (errorCount == 0)
            {
                AddToCheckin(CardNo);
            }
        }

        /// <summary>
        /// Card 46F. Single OR Multiply input applies to ALL dyes
        /// </summary>
        /// <param name="Model"></param>
        /// <param name="idx"></param>
        /// <param name="strLines"></param>
        /// <param name="CardNo"></param>
        /// <param name="diag"></param>
        public static void ReadCard_C46F(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] cols;
            string label = "";
            int errorCount = 0;
            int colCount;
            string str = strLines[idx];

            try
            {
                // One volatilization line per dye class, read in the same order as card 46E; every
                // line needs at least seven columns, and cols[0] is not read.
                for (int m = 0; m < model.NDYE; m++)
                {
                    colCount = InputUtilities.ParseDataLine(strLines[++idx], out cols, out label, true);
                    if (colCount > 6)
                    {
                        var dye = model.DyeModule.Classes[m];
                        dye.Volatil.KL_Opt = Utilities.ParseInt(cols[1], dye.Volatil.KL_Opt); // IKCOPT
                        dye.Volatil.MW = Utilities.ParseFltSafe(cols[2], dye.Volatil.MW); // MW
                        dye.Volatil.HE = Utilities.ParseFltSafe(cols[3], dye.Volatil.HE); // HE
                        dye.Volatil.TCOEFF = Utilities.ParseFltSafe(cols[4], dye.Volatil.TCOEFF); // TMPCOEFF
                        dye.Volatil.AirCon = Utilities.ParseFltSafe(cols[5], dye.Volatil.AirCon); // ATM_Con
                        dye.Volatil.Mult = Utilities.ParseFltSafe(cols[6], dye.Volatil.Mult); // MULTDYE
                        // Volatilization is switched on (1) exactly when the parsed KL_Opt is
                        // positive, so KL_Opt 0 or a negative value leaves it off.
                        dye.Volatil.Activate = dye.Volatil.KL_Opt > 0 ? 1 : 0;
                    }
                    else
                    {
                        errorCount++;
                        AddToErrorLog(CardNo, 1, 1, diag);
                    }
                }
            }
            catch
            {
                errorCount++;
                AddToErrorLog(CardNo, 1, 2, diag);
            }
            if (errorCount == 0)
            {
                AddToCheckin(CardNo);
            }
        }

        /// <summary>
        /// Card 46G
        /// </summary>
        /// <param name="Model"></param>
        /// <param name="idx"></param>
        /// <param name="strLines"></param>
        /// <param name="CardNo"></param>
        /// <param name="diag"></param>
        public static void ReadCard_C46G(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] cols;
            string label = "";
            int colCount;
            int errorCount = 0;
            string str = strLines[idx];

            // With no dye classes the card has no data line: the cursor is not advanced, and the
            // card is still checked in.
            if (model.NDYE > 0)
            {
                colCount = InputUtilities.ParseDataLine(strLines[++idx], out cols, out label, true); // DYERAT
                if (colCount >= 1)
                {
                    try
                    {
                        // Only the first column is used, as the dye time-step ratio DYESTEPW.
                        model.DyeModule.DYESTEPW = Utilities.ParseFltSafe(cols[0], model.DyeModule.DYESTEPW); // DYERAT
                    }
                    catch
                    {
                        errorCount++;
                        AddToErrorLog(CardNo, 1, 2, diag);
                    }
                }
                else
                {
                    errorCount++;
                    AddToErrorLog(CardNo, 1, 1, diag);
                }
            }
            if (errorCount == 0)
            {
                AddToCheckin(CardNo);
            }
        }

        /// <summary>
        /// Scans groups and their cells in list order and returns the first cell at grid position
        /// (IBBC, JBBC), whatever the boundary type, or null when none matches.
        /// </summary>
        public static BcLevelCell FindBcCellLevel(Model model, int IBBC, int JBBC)
        {
            foreach (BoundaryGroup item in model.BcGroupLevel)
            {
                foreach (BcLevelCell cell in item.Cells)
                {
                    if (cell.IBBC == IBBC && cell.JBBC == JBBC)
                    {
                        return cell;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Copies NPSER[0] and NPSER[1] of the matching cell into the two ref arguments. The scan
        /// does not stop at a match, so the last matching cell wins; with no match the arguments
        /// keep their incoming values.
        /// </summary>
        public static void FindBcCellTide(Model model, int IBC, int JBC, ref int iSer1, ref int iSer2)
        {
            foreach (BoundaryGroup item in model.BcGroupLevel)
            {
                foreach (BcLevelCell cell in item.Cells)
                {
                    if (cell.IBBC == IBC && cell.JBBC == JBC)
                    {
                        iSer1 = cell.NPSER[0];
                        iSer2 = cell.NPSER[1];
                    }
                }
            }
        }

        /// <summary>
        /// Reads Open Boundary Conditions <br />
        /// Parent calls <br />
        /// </summary>
        /// <param name="model">The Model</param>
        /// <param name="idx">The index cursor to the current line of the stream</param>
        /// <param name="strLines">The stream containing all lines and data in the data file</param>
        /// <param name="Length">The total number of segments of this type</param>
        /// <param name="Offset"></param>
        /// <param name="Type">The boundary segment type NORTH, SOUTH, EAST, WEST</param>
        /// <param name="CardNo"></param>
        /// <param name="diag"></param>
        public static void ReadOpenBoundaryConditions(ref Model model, ref int idx, List<string> strLines, int Length, int Offset, BoundaryType Type, string CardNo, IODiagnostic diag)
        {
            string[] cols;
            string label = "";
            int colCount;
            int errorCount = 0;
            string str = strLines[idx];
            // Built per row as "<Side> Concentration Table @ cell: " and used only in the console
            // warning below.
            string opening = "";
            if (Length > 0)
            {
                // Length is the number of cells on this side; one data line is read for each.
                for (int m = 0; m < Length; m++)
                {
                    colCount = InputUtilities.ParseDataLine(strLines[++idx], out cols, out label, true);
                    // Expected columns: I, J, NTSCR, then seven concentration-series IDs for
                    // salinity, temperature, dye, SFL, toxics, sediment and SND.
                    if (colCount >= 10)
                    {
                        try
                        {
                            int i = Utilities.ParseInt(cols[0], 0);
                            int j = Utilities.ParseInt(cols[1], 0);

                            BoundaryGroup group = null;
                            BcLevelCell cell = null;
                            bool IsAlready = false;
                            // Looks for a group with the same name as this row's label and the
                            // same side. Inside it a cell at (I, J) is reused, so reading into an
                            // already populated model updates that cell instead of adding a second
                            // one.
                            foreach (var item in model.BcGroupLevel)
                            {
                                if (item.Name.Equals(label) && item.Type == Type)
                                {
                                    group = item;
                                    foreach (var bcell in item.Cells)
                                    {
                                        if (bcell.IBBC == i && bcell.JBBC == j)
                                        {
                                            cell = bcell;
                                            IsAlready = true;
                                            break;
                                        }
                                    }
                                    if (IsAlready)
                                    {
                                        break;
                                    }
                                }
                            }
                            // A new cell is created only when no matching group holds a cell at
                            // (I, J); a group found without that cell is still kept for attaching
                            // the new one.
                            if (cell == null)
                            {
                                cell = new BcLevelCell(model);
                            }
                            // IDs run on across sides through Offset. Example: with NPBS 3 and
                            // NPBW 2, the South cells get 1 to 3 and the West cells 4 and 5. The
                            // transport and sediment readers look cells up by these IDs.
                            cell.ID = (m + Offset) + 1;
                            cell.Type = Type;
                            cell.SetCellIndices(model, i, j);
                            cell.NTSCR = Utilities.ParseInt(cols[2], cell.NTSCR);
                            cell.ICSER[(int)ConstituentType.Salinity] = Utilities.ParseInt(cols[3], cell.ICSER[(int)ConstituentType.Salinity]);
                            cell.ICSER[(int)ConstituentType.Temperature] = Utilities.ParseInt(cols[4], cell.ICSER[(int)ConstituentType.Temperature]);
                            cell.ICSER[(int)ConstituentType.Dye] = Utilities.ParseInt(cols[5], cell.ICSER[(int)ConstituentType.Dye]);
                            cell.ICSER[(int)ConstituentType.SFL] = Utilities.ParseInt(cols[6], cell.ICSER[(int)ConstituentType.SFL]);
                            cell.ICSER[(int)ConstituentType.Tox] = Utilities.ParseInt(cols[7], cell.ICSER[(int)ConstituentType.Tox]);
                            cell.ICSER[(int)ConstituentType.Sediment] = Utilities.ParseInt(cols[8], cell.ICSER[(int)ConstituentType.Sediment]);
                            cell.ICSER[(int)ConstituentType.SND] = Utilities.ParseInt(cols[9], cell.ICSER[(int)ConstituentType.SND]);
                            if (Type == BoundaryType.South)
                            {
                                opening = "South ";
                            }
                            else if (Type == BoundaryType.West)
                            {
                                opening = "West ";
                            }
                            else if (Type == BoundaryType.East)
                            {
                                opening = "East ";
                            }
                            else if (Type == BoundaryType.North)
                            {
                                opening = "North ";
                            }
                            opening += "Concentration Table @ cell: ";
                            // Checks series indices 1 to 7 against the table counts in NCSER. An
                            // index below 0 or above the count is replaced by the count and a
                            // console warning is printed. Example: NCSER[k] = 2 with 5 read gives
                            // 2.
                            for (int k = 1; k < 8; k++)
                            {
                                if (cell.ICSER[k] < 0 || cell.ICSER[k] > model.NCSER[k])
                                {
                                    Console.WriteLine("Warning: " + CardNo + opening + (m + 1) + " for " + Utilities.GetDescription<ConstituentType>((ConstituentType)k) + ".  Setting the table ID to # of Tables.");
                                    cell.ICSER[k] = model.NCSER[k];
                                }
                            }
                            // Arrays are allocated only once per cell, so values already stored in
                            // a reused cell stay in place. The transport and sediment readers
                            // below write these arrays at slot 0 or 1.
                            if (!cell.IsAllocated)
                            {
                                cell.AllocArrays(model, 2);
                            }

                            // No group matched by name and side, so a new group is made with ID
                            // Count + 1 and added to the model at the end.
                            if (group == null)
                            {
                                int id = model.BcGroupLevel.Count + 1;
                                group = new BoundaryGroup(model, id)
                                {
                                    Type = Type
                                };
                                cell.Group = group;
                                cell.GroupID = id;

                                group.Cells.Add(cell);
                                // The new group is not yet in BcGroupLevel when this runs, so
                                // PrimaryId and SecondaryId come from an earlier group's cell at
                                // the same (I, J), if one exists.
                                FindBcCellTide(model, cell.IBBC, cell.JBBC, ref group.PrimaryId, ref group.SecondaryId);

                                // A blank or null label gives the default name "BcGroupLevel_"
                                // followed by the ID. Example: the third group becomes
                                // "BcGroupLevel_3".
                                group.Name = label == null || label.Trim() == "" ? "BcGroupLevel_" + id : label;
                                model.BcGroupLevel.Add(group);
                            }
                            else
                            {
                                // Joining an existing group: the group gets the current model, and
                                // the cell is appended only when it was not found already in the
                                // group.
                                group.Model = model;
                                cell.Group = group;
                                cell.GroupID = group.ID;
                                if (!IsAlready)
                                {
                                    group.Cells.Add(cell);
                                }
                            }
                        }
                        catch
                        {
                            // Exceptions are caught per row, so later rows are still read, and the
                            // 1-based row number is logged.
                            errorCount++;
                            AddToErrorLog(CardNo, m + 1, 2, diag);
                        }
                    }
                    else
                    {
                        errorCount++;
                        AddToErrorLog(CardNo, m + 1, 1, diag);
                    }
                }
            }
            if (errorCount == 0)
            {
                AddToCheckin(CardNo);
            }
        }

        /// <summary>
        /// Reads Open Boundary Transport <br />
        /// Reads Cards<br />
        /// 48 - South, Tracer<br />
        /// 50 - South, Sediment<br />
        /// 53 - West, Tracer<br />
        /// 55 - West, Sediment<br />
        /// 58 - East, Tracer<br />
        /// 60 - East , Sediment<br />
        /// 63 - North, Tracer<br />
        /// 65 - North, Sediment<br />
        /// Parent calls <br />
        /// </summary>
        /// <param name="model"></param>
        /// <param name="index"></param>
        /// <param name="strLines"></param>
        /// <param name="idx"></param>
        /// <param name="Length"></param>
        /// <param name="Offset"></param>
        /// <param name="type"></param>
        /// <param name="CardNo"></param>
        /// <param name="diag"></param>
        public static void ReadOpenBoundaryTransports(ref Model model, ref int index, List<string> strLines, int idx, int Length, int Offset, BoundaryType type, string CardNo, IODiagnostic diag)
        {
            // index is the line cursor; idx is the value slot (0 or 1) written in each cell's SAL,
            // TEM, DYE, SFL and TOX arrays.
            string[] cols;
            string label = "";
            int colCount;
            int errorCount = 0;
            string str = strLines[index];
            if (Length > 0)
            {
                for (int m = 0; m < Length; m++)
                {
                    colCount = InputUtilities.ParseDataLine(strLines[++index], out cols, out label, true);
                    // Columns per row: salinity, temperature, one per dye, SFL, one per toxic.
                    // Example: NDYE 2 and NTOX 1 give SAL, TEM, DYE0, DYE1, SFL, TOX0, six in all.
                    if (colCount >= (3 + model.NDYE + model.NTOX))
                    {
                        try
                        {
                            // Each row belongs to the cell with ID m + Offset + 1 of this side, as
                            // numbered by ReadOpenBoundaryConditions. A missing cell counts as an
                            // error but adds no log entry.
                            BcLevelCell cell = (BcLevelCell)FindBcCellByID(model.BcGroupLevel, type, (m + Offset) + 1);
                            if (cell != null)
                            {
                                int iCol = 0;
                                // At least one dye column is consumed even when NDYE is 0, so that
                                // the SFL and toxic values are read from the columns after it.
                                int dyecount = model.NDYE > 0 ? model.NDYE : 1;
                                cell.SAL[idx] = Utilities.ParseFltSafe(cols[iCol++], cell.SAL[idx]);
                                cell.TEM[idx] = Utilities.ParseFltSafe(cols[iCol++], cell.TEM[idx]);
                                for (int k = 0; k < dyecount; k++)
                                {
                                    cell.DYE[idx, k] = Utilities.ParseFltSafe(cols[iCol++], cell.DYE[idx, k]);
                                }
                                cell.SFL[idx] = Utilities.ParseFltSafe(cols[iCol++], cell.SFL[idx]);
                                for (int j = 0; j < model.NTOX; j++)
                                {
                                    cell.TOX[idx, j] = Utilities.ParseFltSafe(cols[iCol++], cell.TOX[idx, j]);
                                }
                            }
                            else
                            {
                                errorCount++;
                            }
                        }
                        catch
                        {
                            errorCount++;
                            AddToErrorLog(CardNo, m + 1, 2, diag);
                        }
                    }
                    else
                    {
                        errorCount++;
                        AddToErrorLog(CardNo, m + 1, 1, diag);
                    }
                }
            }
            if (errorCount == 0)
            {
                AddToCheckin(CardNo);
            }
        }

        /// <summary>
        /// Reads Open Boundary Sediments <br />
        /// Parent calls <br />
        /// </summary>
        /// <param name="model"></param>
        /// <param name="index"></param>
        /// <param name="strLines"></param>
        /// <param name="idx"></param>
        /// <param name="Length"></param>
        /// <param name="Offset"></param>
        /// <param name="type"></param>
        /// <param name="CardNo"></param>
        /// <param name="diag"></param>
        public static void ReadOpenBoundarySediments(ref Model model, ref int index, List<string> strLines, int idx, int Length, int Offset, BoundaryType type, string CardNo, IODiagnostic diag)
        {
            // Same cursor and slot convention as ReadOpenBoundaryTransports, here filling the
            // cells' SED and SND arrays.
            string[] cols;
            string label = "";
            int colCount;
            int errorCount = 0;
            string str = strLines[index];
            // When sediment is off, no lines are consumed and the card is still checked in.
            if (Length > 0 && model.IsSedimentOn)
            {
                for (int m = 0; m < Length; m++)
                {
                    colCount = InputUtilities.ParseDataLine(strLines[++index], out cols, out label, true);

                    // At least NSXD columns are required for each row.
                    if (colCount >= model.NSXD)
                    {
                        try
                        {
                            BcLevelCell cell = (BcLevelCell)FindBcCellByID(model.BcGroupLevel, type, (m + Offset) + 1);
                            if (cell != null)
                            {
                                // Columns hold the NSED cohesive classes first, then the NSND
                                // non-cohesive classes. Example: NSED 2 and NSND 1 read SED from
                                // cols[0] and cols[1], and SND from cols[2].
                                for (int j = 0; j < model.NSED; j++)
                                {
                                    cell.SED[idx, j] = Utilities.ParseFltSafe(cols[j], cell.SED[idx, j]);
                                }
                                for (int i = 0; i < model.NSND; i++)
                                {
                                    cell.SND[idx, i] = Utilities.ParseFltSafe(cols[i + model.NSED], cell.SND[idx, i]);
                                }
                            }
                            else
                            {
                                errorCount++;
                            }
                        }
                        catch
                        {
                            errorCount++;
                            AddToErrorLog(CardNo, m + 1, 2, diag);
                        }
                    }
                    else
                    {
                        errorCount++;
                        AddToErrorLog(CardNo, m + 1, 1, diag);
                    }

                    // Checked after each row: if the next line contains "C52" past its first
                    // character, the remaining rows are not read, and the cursor stays on the last
                    // line consumed.
                    if (strLines[index + 1].IndexOf(@"C52") > 0)   // catch and avoid multi IDs on same line
                    {
                        break;
                    }
                }
            }
            if (errorCount == 0)
            {
                AddToCheckin(CardNo);
            }
        }

        /// <summary>
        /// BoundaryConditions - South <br />
        /// Card 47 - 48 <br />
        /// </summary>
        /// <param name="Model"></param>
        /// <param name="idx"></param>
        /// <param name="strLines"></param>
        /// <param name="CardNo"></param>
        public static void ReadCard_C47(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            // South side: NPBS cells with ID offset 0. Cards 48 to 51 below read values for these
            // cells into slots 0 and 1.
            ReadOpenBoundaryConditions(ref model, ref idx, strLines, model.NPBS, 0, BoundaryType.South, CardNo, diag);
        }

        public static void ReadCard_C48(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            // Cards 48 and 50 call the transport reader with slot 0 and slot 1; cards 49 and 51
            // call the sediment reader with the same two slots.
            ReadOpenBoundaryTransports(ref model, ref idx, strLines, 0, model.NPBS, 0, BoundaryType.South, CardNo, diag);
        }

        public static void ReadCard_C49(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            ReadOpenBoundarySediments(ref model, ref idx, strLines, 0, model.NPBS, 0, BoundaryType.South, CardNo, diag);
        }

        public static void ReadCard_C50(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            ReadOpenBoundaryTransports(ref model, ref idx, strLines, 1, model.NPBS, 0, BoundaryType.South, CardNo, diag);
        }

        public static void ReadCard_C51(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            ReadOpenBoundarySediments(ref model, ref idx, strLines, 1, model.NPBS, 0, BoundaryType.South, CardNo, diag);
        }

        //BoundaryConditions - West
        public static void ReadCard_C52(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            // West cells are numbered after all South cells, so their offset is NPBS.
            ReadOpenBoundaryConditions(ref model, ref idx, strLines, model.NPBW, model.NPBS, BoundaryType.West, CardNo, diag);
        }

        public static void ReadCard_C53(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            ReadOpenBoundaryTransports(ref model, ref idx, strLines, 0, model.NPBW, model.NPBS, BoundaryType.West, CardNo, diag);
        }

        public static void ReadCard_C54(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            ReadOpenBoundarySediments(ref model, ref idx, strLines, 0, model.NPBW, model.NPBS, BoundaryType.West, CardNo, diag);
        }

        public static void ReadCard_C55(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            ReadOpenBoundaryTransports(ref model, ref idx, strLines, 1, model.NPBW, model.NPBS, BoundaryType.West, CardNo, diag);
        }

        public static void ReadCard_C56(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            ReadOpenBoundarySediments(ref model, ref idx, strLines, 1, model.NPBW, model.NPBS, BoundaryType.West, CardNo, diag);
        }

        //BoundaryConditions - East
        public static void ReadCard_C57(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            // East cells are numbered after South and West, so their offset is NPBW + NPBS.
            ReadOpenBoundaryConditions(ref model, ref idx, strLines, model.NPBE, model.NPBW + model.NPBS, BoundaryType.East, CardNo, diag);
        }

        public static void ReadCard_C58(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            ReadOpenBoundaryTransports(ref model, ref idx, strLines, 0, model.NPBE, model.NPBW + model.NPBS, BoundaryType.East, CardNo, diag);
        }

        public static void ReadCard_C59(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            ReadOpenBoundarySediments(ref model, ref idx, strLines, 0, model.NPBE, model.NPBW + model.NPBS, BoundaryType.East, CardNo, diag);
        }

        public static void ReadCard_C60(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            ReadOpenBoundaryTransports(ref model, ref idx, strLines, 1, model.NPBE, model.NPBW + model.NPBS, BoundaryType.East, CardNo, diag);
        }

        public static void ReadCard_C61(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            ReadOpenBoundarySediments(ref model, ref idx, strLines, 1, model.NPBE, model.NPBW + model.NPBS, BoundaryType.East, CardNo, diag);
        }

        //BoundaryConditions - North
        public static void ReadCard_C62(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            // North cells come last, with offset NPBE + NPBW + NPBS; each reader for this side
            // uses the same offset so that the IDs match.
            ReadOpenBoundaryConditions(ref model, ref idx, strLines, model.NPBN, model.NPBE + model.NPBW + model.NPBS, BoundaryType.North, CardNo, diag);
        }

        public static void ReadCard_C63(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            ReadOpenBoundaryTransports(ref model, ref idx, strLines, 0, model.NPBN, model.NPBE + model.NPBW + model.NPBS, BoundaryType.North, CardNo, diag);
        }

        public static void ReadCard_C64(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            ReadOpenBoundarySediments(ref model, ref idx, strLines, 0, model.NPBN, model.NPBE + model.NPBW + model.NPBS, BoundaryType.North, CardNo, diag);
        }

        public static void ReadCard_C65(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            ReadOpenBoundaryTransports(ref model, ref idx, strLines, 1, model.NPBN, model.NPBE + model.NPBW + model.NPBS, BoundaryType.North, CardNo, diag);
        }

        public static void ReadCard_C66(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            ReadOpenBoundarySediments(ref model, ref idx, strLines, 1, model.NPBN, model.NPBE + model.NPBW + model.NPBS, BoundaryType.North, CardNo, diag);
        }

        public static void ReadCard_C66A(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] cols;
            string label = "";
            int errorCount = 0;
            string str = strLines[idx];
            // One data line: NLCDA, TSCDA, then seven integer flags.
            int colCount = InputUtilities.ParseDataLine(strLines[++idx], out cols, out label, true);
            if (colCount >= 3)
            {
                try
                {
                    // NLCDA sets the length of every array allocated below.
                    model.Dummy.NLCDA = Utilities.ParseInt(cols[0], model.Dummy.NLCDA);
                    model.Dummy.TSCDA = Utilities.ParseDblSafe(cols[1], model.Dummy.TSCDA);
                    // The flags are taken from cols[2] to cols[8], with 0 used for a column that
                    // does not parse.
                    for (int i = 0; i < 7; i++)
                    {
                        model.Dummy.ISCDA[i] = Utilities.ParseInt(cols[2 + i], 0);
                    }
                    // Thirteen integer arrays are created with NLCDA elements each, replacing any
                    // earlier arrays; they are only sized here, not filled. A negative NLCDA makes
                    // the allocation throw, and this is logged with code 2.
                    model.Dummy.ITPCDA = new int[model.Dummy.NLCDA];
                    model.Dummy.IDIRCDA = new int[model.Dummy.NLCDA];
                    model.Dummy.ICDA = new int[model.Dummy.NLCDA];
                    model.Dummy.JCDA = new int[model.Dummy.NLCDA];
                    model.Dummy.ICCDA = new int[model.Dummy.NLCDA];
                    model.Dummy.JCCDA = new int[model.Dummy.NLCDA];
                    model.Dummy.NS = new int[model.Dummy.NLCDA];
                    model.Dummy.NT = new int[model.Dummy.NLCDA];
                    model.Dummy.ND = new int[model.Dummy.NLCDA];
                    model.Dummy.NSF = new int[model.Dummy.NLCDA];
                    model.Dummy.NTX = new int[model.Dummy.NLCDA];
                    model.Dummy.NSD = new int[model.Dummy.NLCDA];
                    model.Dummy.NSN = new int[model.Dummy.NLCDA];
                }
                catch
                {
                    errorCount++;
                    AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            else
            {
                errorCount++;
                AddToErrorLog(CardNo, 1, 1, diag);
            }
            if (errorCount == 0)
            {
                AddToCheckin(CardNo);
            }
        }
    }
}
