/*
 * Reads and writes the hydraulic-structure operating rules file. ReadQCTRULES turns each rule
 * header line, and the trigger rows that follow it, into a ControlRules holding six on/off flags
 * and a list of OperationData. WriteQCTRULES emits the same layout back. A header holds ITYPE,
 * NTRIGGERS, six flags and a trailing name after '!'. NTRIGGERS decides how many following lines
 * belong to the rule, so a header and its rows must stay together, with at most one blank or
 * comment line between them. The writer recomputes NTRIGGERS from the list, so files it produces
 * read back with matching counts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using SystemHelpers = EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Provides access to hydraulic control operational rules defined in the qctrules.inp file
    /// Rules define conditional logic and actions for hydraulic structures based on calculated conditions in model
    /// Control rules are an extended set of <See cref="ControlStructure"/>
    /// </summary>
    public class ControlRules
    {
        /// <summary>
        /// Plain name
        /// </summary>
        public string Name;

        /// <summary>
        /// Returns Name, which is null until assigned because the field has no initializer.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
        /// <summary>
        /// 'NTRIGS','NACTS','ITYPE'
        /// </summary>
        public Int32[] isType = new Int32[6];

        /// <summary>
        /// The list of conditions an actions that control a hydraulic structure
        /// </summary>
        public List<OperationData> Trigger = new List<OperationData>();

        /// <summary>
        /// Parse the input file (<c>qctrules.inp</c>) in order to load database. 
        /// </summary>
        /// <param name="model"></param>
        /// <param name="strWorkPath">Working directory or direct the file name</param>
        /// <param name="diag"></param>
        public static List<ControlRules> ReadQCTRULES(Model model, string strWorkPath, IODiagnostic diag)
        {
            string filePath = "";
            // A path that names the file, or any existing file, is used as given. Otherwise the
            // path is treated as a directory, and the lower-case name is tried before the
            // upper-case QCRULES.INP alternative.
            if (strWorkPath.Contains("qctrules.inp") || File.Exists(strWorkPath))
            {
                filePath = strWorkPath;
            }
            else
            {
                filePath = Path.Combine(strWorkPath, "qctrules.inp");
                if (!File.Exists(filePath))
                {
                    filePath = Path.Combine(strWorkPath, "QCRULES.INP");
                }
            }
            // When no candidate exists, the rule count is zeroed and null is returned, so callers
            // must handle null as well as a list.
            if (!File.Exists(filePath))
            {
                Console.WriteLine("Error reading hydraulic control rules! File not found: " + filePath);
                model.JsonInputData.boundary_conditions.structurebc.NumberOfRules = 0;
                return null;
            }
            // Rules are only read when the structurebc or the wrbc boundary set has at least one
            // cell. With neither, the file is never opened and null is returned.
            if (model.JsonInputData.boundary_conditions.structurebc.CellCount < 1 && model.JsonInputData.boundary_conditions.wrbc.CellCount < 1)
            {
                model.JsonInputData.boundary_conditions.structurebc.NumberOfRules = 0;
                return null;
            }
            Int32 i, nTriggers, c;
            string cur;
            string defName = "";
            string[] data;

            // Rules are collected here so that a failure part way through can still return the
            // ones already parsed.
            var items = new List<ControlRules>();
            try
            {
                using (StreamReader stream = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    while (!stream.EndOfStream)
                    {
                        cur = stream.ReadLine();
                        if (string.IsNullOrEmpty(cur)) { continue; }
                        // A line counts as a comment only when its very first character is in
                        // Utilities.Comments.
                        if (Utilities.Comments.Contains(cur[0])) { continue; }
                        // The header's trailing name comes back in defName. Fewer than 8 fields,
                        // or a non-integer NTRIGGERS in field 1, means the line is not a rule
                        // header, so stray lines between rules are skipped rather than failing the
                        // read.
                        c = InputUtilities.ParseDataLine(cur, out data, out defName, true);
                        if (c < 8) { continue; }
                        if (!Int32.TryParse(data[1], out nTriggers)) { continue; }

                        ControlRules item = new ControlRules();
                        // Fields 2 to 7 fill the six flags in the writer's order ISHEIGHT,
                        // ISWIDTH, ISSILL, ISUNITS, ISFLOW, ISCURVE, with the current value 0
                        // passed as the fallback. Field 0, ITYPE, is not stored.
                        for (i = 0; i < item.isType.Length; i++)
                        {
                            item.isType[i] = Utilities.ParseInt(data[i + 2], item.isType[i], "");
                        }
                        item.Name = defName;

                        /// Process trigger, action table
                        //  LEVEL(ID)    STATE    HEIGHT    WIDTH     SILL    UNITS     FLOW     RATE    CURVE
                        /// comments lines might be between trigger table and control table
                        /// some comments lines might be on the first or the second (itype=8) line of the Control table

                        cur = stream.ReadLine();
                        // Only one line is stepped over here, so whatever follows it is taken as
                        // the first trigger row. At end of file cur stays null and the loop below
                        // exits at once.
                        if (string.IsNullOrEmpty(cur) || Utilities.Comments.Contains(cur[0]))
                        {
                            cur = stream.ReadLine();
                        }
                        /// read control table
                        for (i = 0; i < nTriggers; i++)
                        {
                            // The first row is already in cur from the lines above, so only later
                            // rows read a new line.
                            if (i > 0)
                            {
                                cur = stream.ReadLine();
                            }
                            // Reaching end of file ends this rule early, and it is still added
                            // with the rows read so far.
                            if (cur == null) { break; }
                            data = cur.Split(SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);

                            // A row needs at least 9 tokens, one per column LEVEL through IDX. A
                            // shorter row is still consumed and counted against NTRIGGERS but
                            // yields no OperationData, so Trigger.Count can end up below
                            // NTRIGGERS.
                            if (data.Length > 8)
                            {
                                OperationData rx = new OperationData();
                                // The LEVEL column is stored as Threshold, and every parse falls
                                // back to the value OperationData already holds.
                                rx.Threshold = Utilities.ParseFltSafe(data[0], rx.Threshold);
                                rx.State = Utilities.ParseInt(data[1], rx.State);
                                rx.Height = Utilities.ParseFltSafe(data[2], rx.Height);
                                rx.Width = Utilities.ParseFltSafe(data[3], rx.Width);
                                rx.Sill = Utilities.ParseFltSafe(data[4], rx.Sill);
                                rx.Units = Utilities.ParseInt(data[5], rx.Units);
                                rx.Flow = Utilities.ParseFltSafe(data[6], rx.Flow);
                                rx.Rate = Utilities.ParseFltSafe(data[7], rx.Rate);
                                rx.CurveID = Utilities.ParseInt(data[8], rx.CurveID);
                                item.Trigger.Add(rx);
                            }
                        }

                        items.Add(item);
                    }
                    stream.Close();
                }
            }
            catch (Exception ex)
            {
                // After the error is shown, the rules completed before the failure are returned
                // rather than null.
                CommonLib.ShowReadWriteFileError(filePath, ex, true);
                return items;
            }
            return items;
        }

        /// <summary>
        /// Write information in qctrules.inp
        /// </summary>
        /// <param name="model"></param>
        /// <param name="rules"></param>
        /// <param name="strWorkPath"></param>
        /// <param name="diag"></param>
        /// <param name="fileFormat"></param>
        static public void WriteQCTRULES(Model model, List<ControlRules> rules, string strWorkPath, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            // Unlike the reader, there is no existence check and no upper-case alternative: any
            // path that does not contain the file name is treated as a directory.
            string filePath = strWorkPath.Contains("qctrules.inp") ? strWorkPath : Path.Combine(strWorkPath, "qctrules.inp");

            try
            {
                // Only the file name is lower-cased, so on a case-sensitive file system a directory
                // with capitals in its name is still found.
                using (StreamWriter stream1 = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower())))
                {
                    // EEMS85 gets a starred banner. Every other format, including the default
                    // EEMS10, gets version and project-title lines instead.
                    if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                    {
                        stream1.WriteLine("***************************************************************************************");
                        stream1.WriteLine("**  qctrules.inp - OPERATION RULES FOR HYDRAULIC STRUCTURE CONTROL, USE WITH EFDC+ V8.40 AND LATER.");
                        stream1.WriteLine("**");
                    }
                    else
                    {
                        stream1.WriteLine("* {0} - OPERATION RULES FOR HYDRAULIC STRUCTURE CONTROL - Version: {1}", "qctrules.inp", BoundaryConditions.EFDC_Data.Version);
                        stream1.WriteLine("* Project: " + model.ProjectTitle);
                        stream1.WriteLine("* USE WITH EFDC+ V10.3 AND LATER.");
                        stream1.WriteLine("*");
                    }

                    // This legend is written once, ahead of the first rule, and is not repeated
                    // per rule.
                    stream1.WriteLine("* ITYPE     : INPUT TYPE (Not Used)");
                    stream1.WriteLine("* NTRIGGERS : NUMBER OF TRIGGERS");
                    stream1.WriteLine("* ISHEIGHT  : 1 - GATE RAISES/LOWERS (E.G. TAINTER)");
                    stream1.WriteLine("* ISWIDTH   : 1 - SIDES OPEN/CLOSE");
                    stream1.WriteLine("* ISSILL    : 1 - BOTTOM/SILL RAISES/LOWERS");
                    stream1.WriteLine("* ISUNITS   : (Not Used)");
                    stream1.WriteLine("* ISFLOW    : 1 - FLOW/PUMP RATES VARY");
                    stream1.WriteLine("* ISCURVE   : 1 - USE DIFFERENT RATING CURVES (NOT AVAILABLE)");

                    stream1.WriteLine("*");
                    stream1.WriteLine("* LEVEL     : THRESOLD LEVEL (m) BASED ON TRIGGER TYPE (UPSTREAM, DIFFERENCE)");
                    stream1.WriteLine("* STATE     : 0 = OFF, 1 = ON");
                    stream1.WriteLine("* HEIGHT    : MAXIMUM OPENING HEIGHT (m) FOR TOP GATE");
                    stream1.WriteLine("* WIDTH     : MAXIMUM WIDTH (m) FOR HORIZONTAL OPENING");
                    stream1.WriteLine("* SILL      : MAXIMUM SILL LEVEL (m) FOR BOTTOM OPENING");
                    stream1.WriteLine("* UNITS     : (Not Used)");
                    stream1.WriteLine("* FLOW      : MAXIMUM FLOW RATE (m^3/s), FOR PUMPS");
                    stream1.WriteLine("* RATE      : RATE OF OPENING/CLOSING, m/minute FOR GATES, m^3/s/minute FOR FLOW");
                    stream1.WriteLine("* IDX       : INDEX OF RATING CURVE/LOOKUP TABLE");
                    stream1.WriteLine("*");

                    foreach (ControlRules item in rules)
                    {
                        stream1.WriteLine("*    ITYPE NTRIGGERS  ISHEIGHT   ISWIDTH    ISSILL   ISUNITS    ISFLOW   ISCURVE");
                        // ITYPE is always written as 0 and NTRIGGERS as Trigger.Count, so the
                        // count always matches the rows written below.
                        stream1.Write(" {0,9:D} {1,9:D}", 0, item.Trigger.Count);
                        for (Int32 i = 0; i < 6; i++)
                        {
                            // The flags are clamped in place, which changes the caller's rule
                            // objects: -2 becomes 0 and 3 becomes 1.
                            if (item.isType[i] < 1) { item.isType[i] = 0; }
                            if (item.isType[i] > 0) { item.isType[i] = 1; }
                            stream1.Write(" {0,9:D}", item.isType[i]);
                        }
                        // The name goes on the same line after '!', where the reader's
                        // ParseDataLine call returns it as defName.
                        stream1.WriteLine(" ! {0}", item.Name);

                        // This single line between a header and its rows is what the reader's
                        // one-line skip after each header allows for.
                        stream1.WriteLine("*   LEVEL   STATE  HEIGHT   WIDTH    SILL   UNITS    FLOW    RATE     IDX");
                        foreach (OperationData rx in item.Trigger)
                        {
                            // Each row has exactly nine columns, which meets the reader's
                            // more-than-8-token check. LEVEL keeps three decimals and the other
                            // reals two, so a width of 2.346 reads back as 2.35.
                            stream1.WriteLine(" {0,7:F3} {1,7:D} {2,7:F2} {3,7:F2} {4,7:F2} {5,7:D} {6,7:F2} {7,7:F2} {8,7:D}", rx.Threshold, rx.State, rx.Height, rx.Width, rx.Sill, rx.Units, rx.Flow, rx.Rate, rx.CurveID);
                        }
                    }
                    stream1.Close();
                }
            }
            catch (Exception ex)
            {
                // The error is reported and writing stops, so the file may hold only the rules
                // written before the failure.
                CommonLib.ShowReadWriteFileError(filePath, ex, true);
                return;
            }
        }
    }
}
