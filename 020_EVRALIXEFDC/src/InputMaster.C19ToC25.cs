/*
 * Reads cards C19 through C25 of a line-based model input into the shared Model. Each reader shown
 * here takes the card header at strLines[idx] and moves idx forward by ref past the data lines it
 * reads, so the caller must run the cards in order with idx on each header. The open-boundary
 * cards pass the work to ReadOpenBoundary and then recount cells for each side. C21A sets the
 * data-assimilation counts that size the lists read by C21B and C21C, and C22, C22B and C23 set
 * constituent, module and flow-control counts. C24 builds flow boundary cells and their groups
 * using the counts from C22 and C23, and C25 fills first concentrations into those cells through
 * FindBcCellByID. Short lines and parse failures go to AddToErrorLog with the card and entry
 * number, and each card calls AddToCheckin under its own conditions.
 */
namespace EVRALIX.EFDC
{
    using EVRALIX.Common;
    using EVRALIX.EFDC.BoundaryConditions;
    using System;
    using System.IO;
    using System.Collections.Generic;

    /// <summary>
    /// Provides functionality for reading input cards, including open boundaries and Q-CTL.
    /// </summary>
    public partial class InputMaster : IDisposable
    {
        /// <summary>
        /// Reads the west open-boundary card through ReadOpenBoundary, passing the current NPBW,
        /// and then sets NPBW to the number of cells held by West groups in BcGroupLevel.
        /// Afterwards the count matches the groups actually built, not the number given on the
        /// card.
        /// </summary>
        public static void ReadCard_C19(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            InputMaster.ReadOpenBoundary(ref model, ref idx, strLines, model.NPBW, BoundaryType.West, CardNo, diag);
            int tnpbw = 0;
            foreach (BoundaryGroup grp0 in model.BcGroupLevel)
            {
                if (grp0.Type == BoundaryType.West) tnpbw += grp0.Cells.Count;
            }

            model.NPBW = tnpbw;
        }

        /// <summary>
        /// Same pattern as C19 for the east side: NPBE is recomputed from the cells of East groups
        /// in BcGroupLevel after reading.
        /// </summary>
        public static void ReadCard_C20(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            InputMaster.ReadOpenBoundary(ref model, ref idx, strLines, model.NPBE, BoundaryType.East, CardNo, diag);

            int tnpbe = 0;
            foreach (BoundaryGroup grp0 in model.BcGroupLevel)
            {
                if (grp0.Type == BoundaryType.East) tnpbe += grp0.Cells.Count;
            }

            model.NPBE = tnpbe;
        }

        /// <summary>
        /// Same pattern as C19 for the north side: NPBN becomes the total cell count of North
        /// groups in BcGroupLevel.
        /// </summary>
        public static void ReadCard_C21(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            InputMaster.ReadOpenBoundary(ref model, ref idx, strLines, model.NPBN, BoundaryType.North, CardNo, diag);

            int tnpbn = 0;
            foreach (BoundaryGroup grp0 in model.BcGroupLevel)
            {
                if (grp0.Type == BoundaryType.North) tnpbn += grp0.Cells.Count;
            }

            model.NPBN = tnpbn;
        }

        /// <summary>
        /// Reads the one data line of data-assimilation counts, but only for the GVC variant. For
        /// any other variant nothing is read and idx stays on the header.
        /// </summary>
        public static void ReadCard_C21A(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            if (model.IsEFDC_GVC)
            {
                int llIndex;
                string[] strValues;
                string comment = "";

                string strLine = strLines[idx];
                // idx is pre-incremented, so on return strLines[idx] is the data line and the
                // caller continues from the line after it.
                llIndex = InputUtilities.ParseDataLine(strLines[++idx], out strValues, out comment);

                int errors = 0;
                // At least five values are required. A short line is logged with code 1 and an
                // exception while parsing with code 2, the same pairing the other readers here
                // use.
                if (llIndex >= (5))
                {
                    try
                    {
                        model.ISWSEDA = Utilities.ParseInt(strValues[0], model.ISWSEDA);
                        model.NLWSEDA = Utilities.ParseInt(strValues[1], model.NLWSEDA);
                        model.ISUVDA = Utilities.ParseInt(strValues[2], model.ISUVDA);
                        model.NLUVDA = Utilities.ParseInt(strValues[3], model.NLUVDA);
                        model.NUVSER = Utilities.ParseInt(strValues[4], model.NUVSER);

                        // Negative list lengths are clamped to zero because C21B and C21C allocate
                        // arrays of exactly NLWSEDA and NLUVDA elements, and a negative array size
                        // throws.
                        if (model.NLWSEDA < 0) model.NLWSEDA = 0;
                        if (model.NLUVDA < 0) model.NLUVDA = 0;


                    }
                    catch
                    {
                        errors += 1;
                        InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
                    }
                }
                else
                {
                    errors += 1;
                    InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
                }

                // The card is checked in only when the line was long enough and parsed without an
                // exception.
                if (errors == 0)
                {
                    InputMaster.AddToCheckin(CardNo);
                }
            }
        }

        /// <summary>
        /// For GVC models, reads NLWSEDA lines as set by C21A, one per water-surface assimilation
        /// entry. Each line fills four parallel arrays at the same index.
        /// </summary>
        public static void ReadCard_C21B(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            int llIndex;
            int errors = 0;
            string[] strValues;
            string comment = "";

            string strLine = strLines[idx];
            if (model.IsEFDC_GVC)
            {
                // The arrays are reallocated on every call, so earlier contents are dropped, and
                // each current element passed to the parse calls below is the default zero.
                model.IWSEDA = new int[model.NLWSEDA];
                model.JWSEDA = new int[model.NLWSEDA];
                model.NWSESERA = new int[model.NLWSEDA];
                model.TSWSEA = new double[model.NLWSEDA];

                // When NLWSEDA is zero the arrays are empty and no data line is consumed.
                if (model.NLWSEDA > 0)
                {
                    for (int i = 0; i < model.NLWSEDA; i++)
                    {
                        // Each entry consumes its own line even when it fails, so a bad line does
                        // not shift later entries. Errors carry the one-based entry number i + 1.
                        llIndex = InputUtilities.ParseDataLine(strLines[++idx], out strValues, out comment);

                        if (llIndex >= (4))
                        {
                            try
                            {
                                model.IWSEDA[i] = Utilities.ParseInt(strValues[0].ToString(), model.IWSEDA[i]);
                                model.JWSEDA[i] = Utilities.ParseInt(strValues[1].ToString(), model.JWSEDA[i]);
                                model.NWSESERA[i] = Utilities.ParseInt(strValues[2].ToString(), model.NWSESERA[i]);
                                model.TSWSEA[i] = Utilities.ParseDblSafe(strValues[3].ToString(), model.TSWSEA[i]);
                            }
                            catch
                            {
                                errors += 1;
                                InputMaster.AddToErrorLog(CardNo, (i + 1), 2, diag);
                            }
                        }
                        else
                        {
                            errors += 1;
                            InputMaster.AddToErrorLog(CardNo, (i + 1), 1, diag);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For GVC models, reads NLUVDA velocity-assimilation lines as set by C21A. Each line has
        /// eight columns stored into eight parallel arrays at the same entry index.
        /// </summary>
        public static void ReadCard_C21C(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            int llIndex;
            int errors = 0;
            string[] strValues;
            string comment = "";

            string strLine = strLines[idx];
            if (model.IsEFDC_GVC)
            {
                // As in C21B, all eight arrays are recreated at the new length on each call, so
                // the parse fallbacks start from zero.
                model.IUVDA = new int[model.NLUVDA];
                model.JUVDA = new int[model.NLUVDA];
                model.NUVSERA = new int[model.NLUVDA];
                model.TSUVDA = new double[model.NLUVDA];
                model.FSUVDA = new double[model.NLUVDA];
                model.IWUVDA = new int[model.NLUVDA];
                model.IRUVDA = new int[model.NLUVDA];
                model.RRUVDA = new double[model.NLUVDA];

                if (model.NLUVDA > 0)
                {
                    for (int i = 0; i < model.NLUVDA; i++)
                    {
                        llIndex = InputUtilities.ParseDataLine(strLines[++idx], out strValues, out comment);

                        // Eight values are needed per line, columns 0 to 7. A shorter line is
                        // logged with code 1 and still uses up its line.
                        if (llIndex >= (8))
                        {
                            try
                            {
                                model.IUVDA[i] = Utilities.ParseInt(strValues[0].ToString(), model.IUVDA[i]);
                                model.JUVDA[i] = Utilities.ParseInt(strValues[1].ToString(), model.JUVDA[i]);
                                model.NUVSERA[i] = Utilities.ParseInt(strValues[2].ToString(), model.NUVSERA[i]);
                                model.TSUVDA[i] = Utilities.ParseDblSafe(strValues[3].ToString(), model.TSUVDA[i]);
                                // The fields are read in order from index 4 to index 7.
                                model.FSUVDA[i] = Utilities.ParseDblSafe(strValues[4].ToString(), model.FSUVDA[i]);
                                model.IWUVDA[i] = Utilities.ParseInt(strValues[5].ToString(), model.IWUVDA[i]);
                                model.IRUVDA[i] = Utilities.ParseInt(strValues[6].ToString(), model.IRUVDA[i]);
                                // The guard above requires 8 values (indices 0 to 7).
                                model.RRUVDA[i] = Utilities.ParseDblSafe(strValues[7].ToString(), model.RRUVDA[i]);
                            }
                            catch
                            {
                                errors += 1;
                                InputMaster.AddToErrorLog(CardNo, (i + 1), 2, diag);
                            }
                        }
                        else
                        {
                            errors += 1;
                            InputMaster.AddToErrorLog(CardNo, (i + 1), 1, diag);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads constituent class counts and per-constituent series counts from one line, then
        /// adjusts those counts to match the active modules and the series files in WorkPath. It
        /// creates the sediment and toxic modules and resizes the module arrays to the new class
        /// counts.
        /// </summary>
        public static void ReadCard_C22(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            int llIndex;
            int errors = 0;
            string[] strValues;
            string comment = "";

            string strLine = strLines[idx];
            llIndex = InputUtilities.ParseDataLine(strLines[++idx], out strValues, out comment);

            // At least eleven values are required whatever the header. When the header names NDYE,
            // the dye count takes the first column and every later column shifts right by one.
            if (llIndex >= (11))
            {
                try
                {
                    // ndx walks the columns in order. For example, with NDYE in the header NTOX
                    // comes from column 1, NSED from 2 and NSND from 3. Without it they come from
                    // columns 0, 1 and 2, and the dye count stays at its default of 1.
                    int ndx = 0;
                    int ndye = 1;
                    if (strLine.Contains("NDYE"))
                    {
                        ndye = Utilities.ParseInt(strValues[ndx++], ndye);
                    }

                    int ntox = Utilities.ParseInt(strValues[ndx++]);
                    int nsed = Utilities.ParseInt(strValues[ndx++]);
                    int nsnd = Utilities.ParseInt(strValues[ndx++]);

                    // One series count is read for each parameter type from SAL through SNDCL,
                    // stored in NCSER at the enum value, and ISSBAL follows in the next column.
                    for (int i = (int)ParameterType.SAL; i <= (int)ParameterType.SNDCL; i++)
                    {
                        model.NCSER[i] = Utilities.ParseInt(strValues[ndx++], model.NCSER[i]);
                    }

                    model.ISSBAL = Utilities.ParseInt(strValues[ndx++], model.ISSBAL);

                    // The class counts are stored only after every column has parsed. A failure
                    // partway leaves NSED, NSND, NTOX and NDYE unchanged, but NCSER entries read
                    // before the failure keep their new values.
                    model.NSED = nsed;
                    model.NSND = nsnd;
                    model.NTOX = ntox;
                    model.NDYE = ndye;

                    // When salinity transport is off but salinity series are declared, the series
                    // count is zeroed unless sser.inp exists in WorkPath. Temperature does the
                    // same with ISTRAN[2] and tser.inp.
                    if (model.ISTRAN[1] == 0 && model.NCSER[(int)ParameterType.SAL] > 0)
                    {
                        string fullpath = Path.Combine(model.WorkPath, "sser.inp");
                        if (!File.Exists(fullpath)) { model.NCSER[(int)ParameterType.SAL] = 0; }
                    }

                    if (model.ISTRAN[2] == 0 && model.NCSER[(int)ParameterType.TEM] > 0)
                    {
                        string fullpath = Path.Combine(model.WorkPath, "tser.inp");
                        if (!File.Exists(fullpath)) { model.NCSER[(int)ParameterType.TEM] = 0; }
                    }

                    // With dye enabled, at least one dye class is kept. Otherwise dye series
                    // survive only if dser.inp exists.
                    if (model.IsDyeOn)
                    {
                        if (model.NDYE < 1)
                        {
                            model.NDYE = 1;
                        }
                    }
                    else if (model.NCSER[(int)ParameterType.DYE] > 0)
                    {
                        string fullpath = Path.Combine(model.WorkPath, "dser.inp");
                        if (!File.Exists(fullpath)) { model.NCSER[(int)ParameterType.DYE] = 0; }
                    }

                    // When sediment is on or NSXD is positive, the cohesive and non-cohesive
                    // series counts depend on sdser.inp and snser.inp. New sediment module objects
                    // are built from the model and replace any created earlier.
                    if (model.IsSedimentOn || model.NSXD > 0)
                    {
                        string fullpath = Path.Combine(model.WorkPath, "sdser.inp");
                        if (!File.Exists(fullpath)) { model.NCSER[(int)ParameterType.SND] = 0; }
                        fullpath = Path.Combine(model.WorkPath, "snser.inp");
                        if (!File.Exists(fullpath)) { model.NCSER[(int)ParameterType.SNDCL] = 0; }

                        model.SedimentModule = new SedimentModule(model);
                        model.SedimentBed = new SedimentBed(model);
                        model.SedORG = new SedOrigModule(model);
                    }
                    else
                    {
                        if (model.NCSER[(int)ParameterType.SND] + model.NCSER[(int)ParameterType.SNDCL] > 0)
                        {
                            // With sediment off, any declared sediment series counts are zeroed
                            // when NSXD is below 1.
                            if (model.NSXD < 1)
                            {
                                model.NCSER[(int)ParameterType.SND] = 0;
                                model.NCSER[(int)ParameterType.SNDCL] = 0;
                            }
                            else
                            {
                                string fullpath = Path.Combine(model.WorkPath, "sdser.inp");
                                if (!File.Exists(fullpath)) { model.NCSER[(int)ParameterType.SND] = 0; }
                                fullpath = Path.Combine(model.WorkPath, "snser.inp");
                                if (!File.Exists(fullpath)) { model.NCSER[(int)ParameterType.SNDCL] = 0; }

                            }
                        }
                    }

                    // A new toxic module is built when toxics are on or NTOX is positive.
                    // Otherwise the series count at NCSER index 5 is kept only if txser.inp
                    // exists.
                    if (model.IsToxicsOn || model.NTOX > 0)
                    {
                        model.ToxicModule = new ToxicModule(model);
                    }
                    else if (model.NCSER[5] > 0)
                    {
                        string fullpath = Path.Combine(model.WorkPath, "txser.inp");
                        if (!File.Exists(fullpath)) { model.NCSER[5] = 0; }

                    }

                    // Module arrays are resized to the parsed counts after the modules above
                    // exist. The checks that follow zero any series count whose class count is
                    // below 1; for example, NTOX 0 with a toxic series count of 2 leaves that
                    // series count at 0.
                    model.ResizeModuleArrays(ndye, nsed, nsnd, ntox);

                    if (model.NCSER[(int)ParameterType.TOXCL] > 0 && ntox < 1)
                    {
                        Console.WriteLine("Warning: Number of Toxics Series > 0 but Number of Toxic Classes = 0. Resetting.");
                        model.NCSER[(int)ParameterType.TOXCL] = 0;
                    }

                    if (model.NCSER[(int)ParameterType.SND] > 0 && nsed < 1)
                    {
                        Console.WriteLine("Number of Cohesive Sediment Series > 0 but Number of Cohesive Sediment Classes = 0. Resetting");
                        model.NCSER[(int)ParameterType.SND] = 0;
                    }

                    if (model.NCSER[(int)ParameterType.SNDCL] > 0 && nsnd < 1)
                    {
                        Console.WriteLine("Warning: Number of Non-Cohesive Sediment Series > 0 but Number of Non-Cohesive Sediment Classes = 0. Resetting");
                        model.NCSER[(int)ParameterType.SNDCL] = 0;
                    }

                    model.NSED2 = model.NSED;

                }
                catch
                {
                    errors += 1;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
                }

                // This call follows the catch, so the card is checked in even when the try block
                // threw partway.
                InputMaster.AddToCheckin(CardNo);
            }
            else
            {
                errors += 1;
                InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
            }
        }

        /// <summary>
        /// Reads shellfish counts and, on a longer line, algae and zooplankton counts. The
        /// shellfish and zooplankton modules are created only when null, so a module that already
        /// exists keeps its state and only has its counts replaced.
        /// </summary>
        public static void ReadCard_C22B(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            int llIndex;
            int errors = 0;
            string[] strValues;
            string comment = "";

            string strLine = strLines[idx];
            llIndex = InputUtilities.ParseDataLine(strLines[++idx], out strValues, out comment);

            // More than two values means at least three, which is enough for the shellfish part.
            // The zooplankton part below needs at least six.
            if (llIndex > 2)
            {
                try
                {
                    int nsf = Utilities.ParseInt(strValues[0]);
                    model.ISSFFARM = Utilities.ParseInt(strValues[1], model.ISSFFARM);
                    int nsfc = Utilities.ParseInt(strValues[2]);

                    if (model.SFLModule == null)
                    {
                        model.SFLModule = new ShellfishModule(model);
                    }

                    model.SFLModule.NSF = nsf;
                    model.SFLModule.NSFCELLS = nsfc;

                    if (llIndex > 5)
                    {
                        // Column 4 holds NZOOP and column 5 IZOOP, the reverse of the order in
                        // which they are read here.
                        int nalgae = Utilities.ParseInt(strValues[3]);
                        int izoop = Utilities.ParseInt(strValues[5]);
                        int nzoop = Utilities.ParseInt(strValues[4]);

                        model.IZOOP = izoop;
                        model.NZOOP = nzoop;
                        model.NALGAE = nalgae;

                        if (model.ZoopModule == null)
                        {
                            model.ZoopModule = new ZooplanktonModule(model);
                        }

                        model.ZoopModule.NZOOP = nzoop;
                    }
                }
                catch
                {
                    errors += 1;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
                }
                // The card is checked in after the try block whether or not an exception was
                // caught.
                InputMaster.AddToCheckin(CardNo);
            }
            else
            {
                errors += 1;
                InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
            }
        }

        /// <summary>
        /// Reads the flow and control counts in one of three column layouts. The layout is chosen
        /// by the text of the header line, and the number of values only decides whether trailing
        /// columns are read.
        /// </summary>
        public static void ReadCard_C23(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            int llIndex;
            int errors = 0;
            string[] strValues;
            string comment = "";

            string strLine = strLines[idx];
            llIndex = InputUtilities.ParseDataLine(strLines[++idx], out strValues, out comment);

            // Eight values are the minimum for every layout. Any trailing columns beyond that are
            // read only when their own length checks pass.
            if (llIndex >= (8))
            {
                try
                {
                    //C23:  NQSIJ,NQJPIJ,NQSER,NQCTL,NQCTLT,NHYDST,NQWR,NQWRSR,ISDIQ
                    if (strLine.IndexOf("NQCTLSER") > 0 || strLine.IndexOf("NQCTRULES") > 0)
                    {
                        model.NQSIJ = Utilities.ParseInt(strValues[0], model.NQSIJ);
                        model.NQJPIJ = Utilities.ParseInt(strValues[1], model.NQJPIJ);
                        model.NQSER = Utilities.ParseInt(strValues[2], model.NQSER);
                        model.NQCTL = Utilities.ParseInt(strValues[3], model.NQCTL);
                        model.NQCTLT = Utilities.ParseInt(strValues[4], model.NQCTLT);
                        model.NHYDST = Utilities.ParseInt(strValues[5], model.NHYDST);
                        model.NQWR = Utilities.ParseInt(strValues[6], model.NQWR);
                        model.NQWRSR = Utilities.ParseInt(strValues[7], model.NQWRSR);
                        if (llIndex > 10)
                        {
                            model.ISDIQ = Utilities.ParseInt(strValues[8], model.ISDIQ);
                            model.NQCTLSER = Utilities.ParseInt(strValues[9], model.NQCTLSER);
                            model.NQCTRULES = Utilities.ParseInt(strValues[10], model.NQCTRULES);
                        }
                    }
                    else if (strLine.IndexOf("NVBS") > 0 || strLine.IndexOf("NVBN") > 0)
                    {
                        //NVBS,NUBW,NUBE,NVBN,NQSIJ,NQJPIJ,NQSER,NQCTL,NQCTLT/ NWR,NQWRSR,ISDIQ This is the post 31_57 version
                        model.NVBS = Utilities.ParseInt(strValues[0], model.NVBS);
                        // In this layout four boundary counts come before NQSIJ, so NQSIJ is
                        // column 4 instead of 0. The trailing four fields need more than eleven
                        // values.
                        model.NUBW = Utilities.ParseInt(strValues[1], model.NUBW);
                        model.NUBE = Utilities.ParseInt(strValues[2], model.NUBE);
                        model.NVBN = Utilities.ParseInt(strValues[3], model.NVBN);
                        model.NQSIJ = Utilities.ParseInt(strValues[4], model.NQSIJ);
                        model.NQJPIJ = Utilities.ParseInt(strValues[5], model.NQJPIJ);
                        model.NQSER = Utilities.ParseInt(strValues[6], model.NQSER);
                        model.NQCTL = Utilities.ParseInt(strValues[7], model.NQCTL);
                        if (llIndex > 11)
                        {
                            model.NQCTLT = Utilities.ParseInt(strValues[8], model.NQCTLT);
                            model.NQWR = Utilities.ParseInt(strValues[9], model.NQWR);
                            model.NQWRSR = Utilities.ParseInt(strValues[10], model.NQWRSR);
                            model.ISDIQ = Utilities.ParseInt(strValues[11], model.ISDIQ);
                        }
                    }
                    else
                    {
                        //NQSIJ,NQJPIJ,NQSER,NQCTL,NQCTLT,NQWR,NQWRSR,ISDIQ
                        model.NQSIJ = Utilities.ParseInt(strValues[0], model.NQSIJ);
                        // In this layout, whether the header names NHYDST decides where NQWR
                        // starts: column 6 with it, column 5 without. ISDIQ with NHYDST is read
                        // only when the raw value array is longer than eight.
                        model.NQJPIJ = Utilities.ParseInt(strValues[1], model.NQJPIJ);
                        model.NQSER = Utilities.ParseInt(strValues[2], model.NQSER);
                        model.NQCTL = Utilities.ParseInt(strValues[3], model.NQCTL);
                        model.NQCTLT = Utilities.ParseInt(strValues[4], model.NQCTLT);
                        if (strLine.IndexOf("NHYDST") > 0)
                        {
                            model.NHYDST = Utilities.ParseInt(strValues[5], model.NHYDST);
                            model.NQWR = Utilities.ParseInt(strValues[6], model.NQWR);
                            model.NQWRSR = Utilities.ParseInt(strValues[7], model.NQWRSR);
                            if (strValues.Length > 8)
                            {
                                model.ISDIQ = Utilities.ParseInt(strValues[8], model.ISDIQ);
                            }
                        }
                        else
                        {
                            model.NQWR = Utilities.ParseInt(strValues[5], model.NQWR);
                            model.NQWRSR = Utilities.ParseInt(strValues[6], model.NQWRSR);
                            model.ISDIQ = Utilities.ParseInt(strValues[7], model.ISDIQ);
                        }
                    }

                    // Inside the try block, so the card is checked in only when no parse call
                    // threw.
                    InputMaster.AddToCheckin(CardNo);
                }
                catch
                {
                    errors++;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            else
            {
                errors++;
                InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
            }

        }

        /// <summary>
        /// Reads NQSIJ flow-boundary lines into BcFlowCell objects and places each in a flow group,
        /// reusing cells and groups where it can. Lookup is by group name, then by a trailing group
        /// ID, then by matching settings. NQSIJ is finally reset to the total number of flow cells
        /// in all groups.
        /// </summary>
        public static void ReadCard_C24(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            int llIndex;
            string[] strValues;
            string comment = "";
            int k, l;
            int errors = 0;
            string strLine = strLines[idx];
            // The header's column names decide whether a width column comes before QSFACTOR and
            // whether a trailing group ID column is expected.
            bool hasQWidth = strLine.Contains("QWIDTH");
            bool hasGroupId = strLine.Contains("GRPID");

            if (model.NQSIJ > 0)
            {
                int nq = 0;
                // nq advances only after a cell is stored, so a failing line is not counted and
                // the next line is read for the same cell. The idx bound stops the loop when the
                // input runs out before NQSIJ cells are read.
                while (nq < model.NQSIJ && idx < strLines.Count - 1)
                {
                    llIndex = InputUtilities.ParseDataLine(strLines[++idx], out strValues, out comment);
                    //Correctly assemble description here for errant fortran version with spaces, missing quotes.
                    if (strValues != null)
                    {
                        // When the parser returned no quoted description, tokens from column 14,
                        // or 15 with QWIDTH, are joined into one. For example, tokens Main and
                        // Inlet give " Main Inlet" with a leading space, and that exact string is
                        // then compared with group names.
                        if (string.IsNullOrEmpty(comment) && strValues.Length > 14)
                        {
                            int begIdx = (hasQWidth ? 15 : 14);
                            for (int s = begIdx; s < strValues.Length; s++)
                            {
                                comment += " " + strValues[s];
                            }
                        }


                        // More than 13 values are needed for I, J, flow, NQSMUL, NQSMF, IQSERQ,
                        // seven concentration series and QSFACTOR in columns 0 to 13.
                        if (llIndex > 13)
                        {
                            try
                            {
                                //  READ(10,1210,ERR=3010)  IQ, JQ,QSSE(IQSUB)   ,NQSMUL(IQSUB),NQSMF(IQSUB)   ,IQSERQ(IQSUB) ,/
                                //     !                       (ICSER(M,IQSUB),M=1,7)      ,QSFACTOR(IQSUB)
                                //  READ(10,1210,ERR=3010)  IQ,JQ,QSSE(IQS),NQSMUL(IQS),NQSMF(IQS),IQSERQ(IQS),(ICSER(M,IQS),M=1,7),QWIDTH(IQS), QSFACTOR(IQS)
                                int cellI = Utilities.ParseInt(strValues[0]);
                                int cellJ = Utilities.ParseInt(strValues[1]);

                                BoundaryGroup grp0 = null;
                                BcFlowCell cell0 = null;
                                bool grpfound = false;
                                foreach (BoundaryGroup grp in model.BcGroupFlow)
                                {
                                    if (grp.Name.Equals(comment))
                                    {
                                        grp0 = grp;
                                        grpfound = true;
                                        foreach (BcFlowCell cell in grp.Cells)
                                        {
                                            if (cell.IPS == cellI && cell.JPS == cellJ)
                                            {
                                                cell0 = cell;
                                                break;
                                            }
                                        }

                                        break;
                                    }
                                }

                                // A new cell is made when no named group matched or the named
                                // group has no cell at that position.
                                cell0 = cell0 ?? new BcFlowCell(model);

                                // Index is the zero-based order on the card and ID is one-based.
                                // C25 relies on this ID when it looks cells up as k + 1 through
                                // FindBcCellByID.
                                cell0.Index = nq;
                                cell0.ID = nq + 1;
                                cell0.Type = BoundaryType.Flow;
                                cell0.SetCellIndices(model, cellI, cellJ);
                                cell0.QSSE = Utilities.ParseFltSafe(strValues[2], cell0.QSSE);
                                cell0.NQSMUL = Utilities.ParseInt(strValues[3], cell0.NQSMUL);
                                cell0.NQSMF = Utilities.ParseInt(strValues[4], cell0.NQSMF);
                                cell0.IQSERQ = Utilities.ParseInt(strValues[5], cell0.IQSERQ);

                                // ICSER uses indices 1 to 7, read from columns 6 through 12, so
                                // ICSER[1] comes from column 6.
                                for (k = 1; k <= 7; k++)
                                {
                                    cell0.ICSER[k] = Utilities.ParseInt(strValues[5 + k], cell0.ICSER[k]);
                                }

                                // QSS gives each layer the total flow times GetDZC(k). For
                                // example, QSSE 10 with GetDZC returning 0.4 and 0.6 gives layers
                                // 4 and 6.
                                cell0.QSS = new float[model.Grid.KC];
                                for (k = 0; k < model.Grid.KC; k++)
                                {
                                    cell0.QSS[k] = cell0.QSSE * (float)model.Grid.GetDZC(k);
                                }

                                // With QWIDTH in the header, column 13 is the width and 14 is
                                // QSFACTOR. That needs at least 15 values, otherwise the index
                                // throws and the line is logged with code 2. Without QWIDTH,
                                // QSFACTOR is column 13.
                                if (hasQWidth && llIndex > 13)
                                {
                                    cell0.QWidth = Utilities.ParseFltSafe(strValues[13], cell0.QWidth);
                                    cell0.QSFACTOR = Utilities.ParseFltSafe(strValues[14], cell0.QSFACTOR);
                                }
                                else
                                {
                                    cell0.QSFACTOR = Utilities.ParseFltSafe(strValues[13], cell0.QSFACTOR);
                                }

                                // Series numbers must lie from 0 to the declared count, NQSER for
                                // flow and NCSER[k] for each concentration, so C22 and C23 must be
                                // read before this card. An out-of-range number is replaced by 0.
                                if (cell0.IQSERQ < 0 || cell0.IQSERQ > model.NQSER)
                                {
                                    Console.WriteLine("Warning: C24: Invalid Flow Series for BC: " + (nq + 1) + ".  Resetting to # Tables!");
                                    cell0.IQSERQ = 0;
                                }
                                for (k = 1; k <= 7; k++)
                                {
                                    if (cell0.ICSER[k] < 0 || cell0.ICSER[k] > model.NCSER[k])
                                    {
                                        Console.WriteLine("Warning: C24: Invalid Parameter Series for Flow BC: " + ((int)(nq + 1)).ToString() + " for " + EVRALIX.Common.Utilities.GetDescription((ConstituentType)k) + ".  Setting the table ID to # of Tables.");
                                        cell0.ICSER[k] = 0;
                                    }
                                }

                                // Per-cell arrays are allocated only once, so a reused cell keeps
                                // its existing arrays.
                                if (!cell0.IsAllocated)
                                {
                                    cell0.AllocArrays(model);
                                }

                                // If the name lookup failed and the header has GRPID with more
                                // than 14 values, the last value is taken as a group ID. When no
                                // group has that ID, grp0 stays null and a new group is made
                                // further on.
                                if (grp0 == null && hasGroupId && llIndex > 14)
                                {
                                    int groupid;
                                    if (int.TryParse(strValues[llIndex - 1], out groupid))
                                    {
                                        for (k = 0; k < model.BcGroupFlow.Count; k++)
                                        {
                                            if (model.BcGroupFlow[k].ID == groupid)
                                            {
                                                grp0 = model.BcGroupFlow[k];
                                                break;
                                            }
                                        }
                                    }
                                }
                                else if (grp0 == null)
                                {
                                    // Without the group ID path, the cell joins the first group
                                    // holding a cell with equal flow, NQSMUL, NQSMF, IQSERQ,
                                    // QSFACTOR and all seven concentration series. Existing cells
                                    // whose five flow settings are all zero are skipped.
                                    foreach (BoundaryGroup grp in model.BcGroupFlow)
                                    {
                                        grpfound = false;
                                        foreach (BcFlowCell cell in grp.Cells)
                                        {
                                            if (cell.QSSE == cell0.QSSE &&
                                                cell.NQSMUL == cell0.NQSMUL &&
                                                cell.NQSMF == cell0.NQSMF &&
                                                cell.IQSERQ == cell0.IQSERQ &&
                                                cell.QSFACTOR == cell0.QSFACTOR &&
                                                (InputMaster.CheckBcFlowCell(cell))
                                              )
                                            {
                                                grpfound = true;
                                                for (l = 1; l <= 7; l++)
                                                    if (cell.ICSER[l] != cell0.ICSER[l])
                                                    {
                                                        grpfound = false;
                                                        break;
                                                    }
                                                if (grpfound)
                                                {
                                                    grp0 = grp;
                                                    break;
                                                }
                                            }
                                        }

                                        if (grpfound)
                                        {
                                            break;
                                        }
                                    }
                                }

                                // A multiplier outside the range allowed is reset to 0: 0..3
                                // for GVC, else 0..4 or 0..6 by project version.
                                if (model.IsEFDC_GVC)
                                {
                                    if (cell0.NQSMUL > 3 || cell0.NQSMUL < 0)
                                    {
                                        cell0.NQSMUL = 0;
                                    }
                                }
                                else if (model.ProjVersion < Versions.V20190611)
                                {
                                    if (cell0.NQSMUL > 4 || cell0.NQSMUL < 0)
                                    {
                                        cell0.NQSMUL = 0;
                                    }
                                }
                                else if (model.ProjVersion < Versions.V20190628)
                                {
                                    if (cell0.NQSMUL > 6 || cell0.NQSMUL < 0)
                                    {
                                        cell0.NQSMUL = 0;
                                    }
                                }

                                // Multiplier type 6 forces QSFACTOR to 1 after parsing, overriding
                                // the value read from the line.
                                if (cell0.NQSMUL == 6)
                                {
                                    cell0.QSFACTOR = (float)1.0;
                                }


                                // A new group takes the next ID after the current group count and
                                // uses the cell's flow series as PrimaryId. Its name is the
                                // description, or Flow_ plus the ID when the description is blank,
                                // and the cell's multiplier becomes the group's FlowMultiplier.
                                if (grp0 == null) //Flow, NQSMUL, NQSMF, QSFACTOR, ICSERS
                                {
                                    int newGrpId = model.BcGroupFlow.Count + 1;
                                    grp0 = new BoundaryGroup(model, newGrpId);
                                    cell0.Group = grp0;
                                    cell0.GroupID = newGrpId;
                                    grp0.PrimaryId = cell0.IQSERQ;
                                    grp0.Type = cell0.Type;
                                    if (grp0.Cells.Contains(cell0))
                                    {
                                        errors += 1;
                                        InputMaster.AddToErrorLog(CardNo, nq + 1, 3, diag);
                                    }
                                    grp0.Cells.Add(cell0);
                                    grp0.Name = (comment == null || comment.Trim() == "") ? "Flow_" + newGrpId.ToString() : comment;
                                    model.BcGroupFlow.Add(grp0);
                                    grp0.FlowMultiplier = (BoundaryFlowMultiplier)cell0.NQSMUL;
                                }
                                else
                                {
                                    // Joining an existing group points the cell at that group and
                                    // copies the group's ID into the cell.
                                    grp0.Model = model;
                                    cell0.Group = grp0;
                                    cell0.GroupID = grp0.ID;
                                    // A reused cell found by name and position is already in the
                                    // group, so it is logged as a duplicate and not added again.
                                    if (grp0.Cells.Contains(cell0))
                                    {
                                        errors += 1;
                                        InputMaster.AddToErrorLog(CardNo, nq + 1, 3, diag);
                                    }
                                    else
                                    {
                                        grp0.Cells.Add(cell0);
                                    }
                                }
                                // Reached only after the cell is stored, so a thrown parse error
                                // above leaves nq at the same cell.
                                ++nq;
                            }
                            catch
                            {
                                // A failed line is logged with code 2 against the cell number it
                                // was meant to fill.
                                errors += 1;
                                InputMaster.AddToErrorLog(CardNo, nq + 1, 2, diag);
                            }
                        }
                        else
                        {
                            ++errors;
                            InputMaster.AddToErrorLog(CardNo, nq + 1, 1, diag);
                        }
                    }
                }
            }
            // The card is checked in only when no line was short, failed or duplicated.
            if (errors == 0)
            {
                InputMaster.AddToCheckin(CardNo);
            }

            // NQSIJ is recomputed from every cell in every flow group, so cells in groups that
            // existed before this card also count. C25 then reads that many lines.
            int tnqsij = 0;
            foreach (BoundaryGroup grp0 in model.BcGroupFlow)
            {
                tnqsij += grp0.Cells.Count;
            }

            model.NQSIJ = tnqsij;
        }

        /// <summary>
        /// Returns false only when all five flow settings are zero, so such cells never draw a new
        /// cell into their group during C24's matching.
        /// </summary>
        private static bool CheckBcFlowCell(BcFlowCell item)
        {
            if (item.QSSE == 0 &&
                item.NQSMUL == 0 &&
                item.NQSMF == 0 &&
                item.IQSERQ == 0 &&
                item.QSFACTOR == 0
            )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Finds a BcGroup based on the passed ID or Name.  Name is prioritized if they are both passed. Type should always be passed.
        /// </summary>
        /// <param name="boundaries">The BcGroup list from associated with the matching type in the model object.</param>
        /// <param name="groupId">The BcGroup ID to search by. Ignored if name is specified.</param>
        /// <param name="groupName">The BcGroup name to search by. If null or empty, ID will be checked.</param>
        /// <returns></returns>
        public static BoundaryGroup FindBcGroupByIDOrName(List<BoundaryGroup> boundaries, int groupId, string groupName = "", int NQCTLQ = -1)
        {
            // Groups are tested in list order, each by ID, then name, then structure NQCTLQ. An
            // earlier group matching any test wins over a later one. With groupName left at its
            // default, a group whose Name is empty also matches.
            foreach (BoundaryGroup grp in boundaries)
            {
                //Check ID first - this is the most direct
                if (grp.ID == groupId) { return grp; }
                //Check the name second
                if (grp.Name.Equals(groupName)) { return grp; }
                //Hack for NQCTLSER - because the actual BC Type (e.g. 3; (N/S)) in ResSim does not differentiate from regular structures - these come out as BoundaryType.Struct
                //We need to know when this is a dynamic structure - same idea for Group ID holding a truck weight with NHYDST - just look at the first good value
                //Same thing for NQCTLQ - foreach but just path through but the first cell has to have a valid NQCTLQ and there is no group name
                if (grp.Type == BoundaryType.Struct)
                {
                    // A Struct group also matches when any of its cells has the requested NQCTLQ
                    // and no name was given. With the default of -1, cells holding -1 match.
                    foreach (BcStructCell scell in grp.Cells)
                    {
                        if (scell.NQCTLQ == NQCTLQ && groupName == "") { return grp; }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Finds a BcCell by ID.  If none match by ID, attempts to find by index across all groups of the specified cell type.
        /// </summary>
        /// <param name="boundaries">The BcGroup list of the matching type from the specified model object.</param>
        /// <param name="cellId">The BcCell ID to search by.</param>
        /// <returns></returns>
        public static BoundaryCell FindBcCellByID(List<BoundaryGroup> boundaries, BoundaryType type, int cellId)
        {
            //Every standard cell (flow, wq, heat, open, stage, wind, periph) should have an ID that has been adjusted to +1 from the C18 index
            foreach (BoundaryGroup grp in boundaries)
            {
                // The first pass returns the first cell of the requested type whose ID equals
                // cellId, searching groups and cells in list order.
                if (grp.Type == type)
                {
                    foreach (BoundaryCell cell in grp.Cells)
                    {
                        if (cell.ID == cellId) { return cell; }
                    }
                }
            }

            //If we made it here, the IDs for at least this specified type don't align with those specified in input data
            //Fall back on trying to match them by index - the original (maybe fixed) mode of operation 
            int tcnt = 0;
            // The second pass adds each ID of cells of the requested type, plus the cell count of
            // every other group, to a running total. It returns the first cell of that type at
            // which the total equals cellId. For example, one flow group with IDs 1 and 2 and
            // cellId 3 gives totals 1 then 3, so the second cell is returned.
            foreach (BoundaryGroup grp in boundaries)
            {
                if (grp.Type == type)
                {
                    foreach (BoundaryCell cell in grp.Cells)
                    {
                        tcnt += cell.ID;
                        if (tcnt == cellId)
                        {
                            return cell;
                        }
                    }
                }
                else
                {
                    tcnt += grp.Cells.Count;
                }
            }

            return null;
        }

        /// <summary>
        /// Reads one concentration line per flow cell and stores the values in element 0 of each
        /// cell's salinity, temperature, dye, SFL and toxic arrays.
        /// </summary>
        public static void ReadCard_C25(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            int llIndex;
            string[] strValues;
            string comment = "";
            int j, k;
            int errors = 0;

            string strLine = strLines[idx];

            //Done independently regardless of category (new/existing)
            if (model.NQSIJ > 0)
            {
                // One line is read per flow cell, using NQSIJ as recomputed by C24. A line that
                // fails any check still uses up its slot, so later lines keep their cell numbers.
                for (k = 0; k < model.NQSIJ; k++)
                {
                    llIndex = InputUtilities.ParseDataLine(strLines[++idx], out strValues, out comment);

                    if (strValues != null)
                    {
                        // The minimum count is 3 plus the dye and toxic class counts. For example,
                        // NDYE 2 and NTOX 1 need 6 values: SAL in column 0, TEM in 1, dyes in 2
                        // and 3, SFL in 4 and the toxic in 5.
                        if (llIndex >= (3 + model.NDYE + model.NTOX))
                        {
                            try
                            {
                                // The cell is found by the one-based ID set in C24. A missing cell
                                // counts as an error but writes no log entry.
                                BcFlowCell bcCell = (BcFlowCell)InputMaster.FindBcCellByID(model.BcGroupFlow, BoundaryType.Flow, k + 1);
                                if (bcCell != null)
                                {
                                    int ndx = 0;
                                    // At least one dye column is read, even when NDYE is 0.
                                    int ndye = (model.NDYE > 0) ? model.NDYE : 1;
                                    bcCell.SAL[0] = Utilities.ParseFltSafe(strValues[ndx++], bcCell.SAL[0]);
                                    bcCell.TEM[0] = Utilities.ParseFltSafe(strValues[ndx++], bcCell.TEM[0]);
                                    for (j = 0; j < ndye; j++)
                                    {
                                        //ParseFltSafe to be consistent with the handling of heat & salt for the same cell
                                        bcCell.DYE[0, j] = Utilities.ParseFltSafe(strValues[ndx++], bcCell.DYE[0, j]);
                                    }

                                    bcCell.SFL[0] = Utilities.ParseFltSafe(strValues[ndx++], bcCell.SFL[0]);
                                    for (j = 0; j < model.NTOX; j++)
                                    {
                                        bcCell.TOX[0, j] = Utilities.ParseFltSafe(strValues[ndx++], bcCell.TOX[0, j]);
                                    }
                                }
                                else
                                {
                                    ++errors;
                                }
                            }
                            catch
                            {
                                ++errors;
                                InputMaster.AddToErrorLog(CardNo, k + 1, 2, diag);
                            }
                        }
                        else
                        {
                            ++errors;
                            InputMaster.AddToErrorLog(CardNo, k + 1, 1, diag);
                        }
                    }
                }
            }

            // The card is checked in only when every line was long enough, matched a cell and
            // parsed.
            if (errors == 0)
            {
                InputMaster.AddToCheckin(CardNo);
            }
        }
    }
}
