/*
 * Reads and writes three hydraulic-structure input files: rating tables in qctl.inp for FLOWTABLE,
 * control time series in qctlser.inp for QCTLSER, and operation rules in qctrules.inp for
 * QCTRULES. Each class holds the model, decides from JSON input counts whether to read and from
 * its model list whether to write, and overrides the DataFileBase header, read and write hooks.
 * The table and series readers skip leading comments, clear the model list, then parse records
 * until a blank line, end of file or the configured count. The rules reader scans to end of file
 * and replaces the list. Each writer emits its header and then the records in list order.
 */
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.Modules.IO;
using System;
using System.IO;
using System.Linq;
using System.Text;
using Encoding = System.Text.Encoding;

namespace EVRALIX.EFDC.BoundaryConditions.IO.HydraulicStructure
{
    /// <summary>
    /// Rating tables are held as LookupTableDataSeries; each table reads and writes its rows with
    /// the model passed in.
    /// </summary>
    public class QctlFile : DataFileBase
    {
        private readonly Model _model;
        public override string FileName => "qctl.inp";
        public override bool ShouldRead => _model.JsonInputData.boundary_conditions.structurebc.RatingTables.NumberOfTables > 0;
        public override bool ShouldWrite => _model.FLOWTABLE != null && _model.FLOWTABLE.Count > 0;

        public QctlFile(Model model)
        {
            _model = model;
        }
        public override string BuildHeader(Constants.Enums.InputFormat format = Constants.Enums.InputFormat.EEMS10)
        {
            using var sb = new StringWriter();
            // {13f} formats the float 13, so the version is written as 13.
            sb.WriteLine($"*  {FileName} - FREE SURFACE ELEVATION OR PRESSURE CONTROLLED FLOWS - Version: {13f}");
            sb.WriteLine("*  Project: " + _model.ProjectTitle);
            sb.WriteLine("*");
            sb.WriteLine("*  The flow is given by:");
            sb.WriteLine("*    HUP = HP()+BELV()+HCTLUA(NS)+HQCTLU(NCTL) = Adjusted elevation of upstream cell free surface");
            sb.WriteLine("*    HDW = HP()+BELV()+HCTLDA(NS)+HQCTLD(NCTL) = Adjusted elevation of downstream cell free surface");
            sb.WriteLine("*    DELH = HCTLUM(NS) * HUP - HCTLDM(NS) * HDW");
            sb.WriteLine("*    If DELH <= 0 Then FLOW = 0  ELSE  FLOW = Lookup(QCTL() VS HDIFCTL())");
            sb.WriteLine("*    ISTYPE:  0 Upstream Only       - Explicit assignment for each layer");
            sb.WriteLine("*    ISTYPE:  1 Upstream Only       - Single flow value split by layer faction");
            sb.WriteLine("*    ISTYPE:  2 Upstream/Downstream - Explicit assignment for each layer");
            sb.WriteLine("*    ISTYPE:  3 Upstream/Downstream - Single flow value split by layer faction");
            sb.WriteLine("*");
            // Write, not WriteLine, so the header's last line has no line break of its own.
            sb.Write(  "*  ISTYPE     MQCTL    HCTLUA    HCTLUM    HCTLDA    HCTLDM   RMULADJ    ADDADJ     AQCTL");
            return sb.ToString();
        }

        protected override void ReadCore(string filePath)
        {
            int kcm = _model.Grid.KC;
            // nbds sets how many tables to read: -1 reads up to a blank line or end of file, and a
            // positive value stops after that many. For example, nbds 3 with 5 tables in the file
            // reads 3; nbds 0 reads none.
            int nbds = _model.JsonInputData.boundary_conditions.structurebc.RatingTables.NumberOfTables;
            var data = _model.FLOWTABLE;

            string s = "";
            string[] formats = null;
            var lines = new System.Collections.Generic.List<string>();
            using (var sr = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, System.IO.FileShare.ReadWrite)))
            {
                // Read past header comment lines
                do
                {
                    string l = sr.ReadLine();
                    s = l.Trim();
                    lines.Add(l);
                    // Only the first non-null result of GetFormat among the header lines is kept;
                    // later format lines are ignored.
                    if (formats == null)
                        formats = EFDC_Data.GetFormat(s);
                } while (!sr.EndOfStream && (string.IsNullOrEmpty(s) || EVRALIX.Common.Parse.Comments.Contains(s[0])));

                int idx = 0;
                int i = 0;
                data.Clear();
                // Unlike gwser.inp there is no count line: s already holds the first table header
                // when the loop starts.
                while (!sr.EndOfStream && !string.IsNullOrWhiteSpace(s) && (nbds == -1 || (nbds > 0 && data.Count < nbds)))
                {
                    // i is the 1-based table number passed to ReadSeriesHeader. It always equals
                    // data.Count after each add.
                    i += 1;
                    var fltTable = new LookupTableDataSeries(kcm, idx++);
                    fltTable.SetFormats(formats);

                    fltTable.ReadSeriesHeader(sr, s, i);

                    if (fltTable.RowCnt > 0)
                    {
                        fltTable.ReadFromFile(_model, sr);
                    }
                    // Tables are added even when they have no rows, so FLOWTABLE positions match
                    // the order of headers in the file.
                    data.Add(fltTable);
                    s = sr.ReadLine();
                }

                // Update series count
                _model.JsonInputData.boundary_conditions.structurebc.RatingTables.NumberOfTables = i;

                // Apply labels from JSON if available
                var labels = _model.JsonInputData.boundary_conditions.structurebc.RatingTables.TableLabels;
                if (labels != null)
                {
                    // Labels are matched to tables by position. Extra labels are ignored, and
                    // tables past the end of the label list keep the name they were read with.
                    for (int j = 0; j < data.Count && j < labels.Count; j++)
                    {
                        // An empty label leaves the table's existing name in place.
                        if (!string.IsNullOrEmpty(labels[j]))
                            data[j].Name = labels[j];
                    }
                }
            }
        }

        protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
        {
            var data = _model.FLOWTABLE;
            if (data == null || data.Count == 0)
                return;

            // Unlike the other writers, the path is used without CheckFilePath; only the file name
            // is lower-cased.
            using var sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower()));
            sw.WriteLine(FileHeader(format).TrimCRLF());
            // The first table's formats are written once and stand for all tables.
            data[0].WriteSeriesFormats(sw);
            foreach (var gwSer in data)
            {
                gwSer.WriteToFile(sw, _model);
            }
        }
    }

    /// <summary>
    /// Control time series for hydraulic structures; each header line in qctlser.inp becomes one
    /// ControlDataSeries.
    /// </summary>
    public class QctlSerFile : DataFileBase
    {
        private readonly Model _model;
        public override string FileName => "qctlser.inp";
        /// <summary>
        /// The cast to Boundary is what gives access to NumberOfTimeSeries on structurebc.
        /// </summary>
        public override bool ShouldRead => ((EVRALIX.Data.InputDataModels.BoundaryConditions.Boundary)_model.JsonInputData.boundary_conditions.structurebc).NumberOfTimeSeries > 0;
        public override bool ShouldWrite => _model.QCTLSER != null && _model.QCTLSER.Count > 0;

        public QctlSerFile(Model model)
        {
            _model = model;
        }
        public override string BuildHeader(Constants.Enums.InputFormat format = Constants.Enums.InputFormat.EEMS10)
        {
            using var sb = new StringWriter();
            sb.WriteLine($"*  {FileName} - TIME SERIES FOR HYDRAULIC CONTROL - Version: {13f}");
            sb.WriteLine("*  Project: " + _model.ProjectTitle);
            sb.WriteLine("*  Use with EFDC+ version 8.40 and later");
            sb.WriteLine("*");
            sb.WriteLine("*  ITYPE(NCTL)  : Type of control data. A combination of following values");
            sb.WriteLine("*           =  1: Gate opening height");
            sb.WriteLine("*           =  2: Gate opening width");
            sb.WriteLine("*           =  4: Gate sill level change");
            sb.WriteLine("*           =  8: Number of gates (not used)");
            sb.WriteLine("*           = 16: Discharge");
            sb.WriteLine("*           = 32: Rating curve (not used)");
            sb.WriteLine("*  MQCTSR(NCTL) : Number of data records");
            sb.WriteLine("*  TCQCTSR(NCTL): Time conversion factor to seconds");
            sb.WriteLine("*  TAQCTSR(NCTL): Additive adjustment of time values (same units as input times)");
            sb.WriteLine("*");
            sb.WriteLine("* ITYPE MQCTSR   TCQCTSR  TAQCTSR");
            sb.WriteLine("*     TQCTL(D) HEIGHT(M)  WIDTH(M)   SILL(M)     UNITS      FLOW     CURVE");
            return sb.ToString();
        }

        protected override void ReadCore(string filePath)
        {
            // Same convention as the rating tables: -1 reads every series, a positive value caps
            // how many are kept.
            int nbds = ((EVRALIX.Data.InputDataModels.BoundaryConditions.Boundary)_model.JsonInputData.boundary_conditions.structurebc).NumberOfTimeSeries;
            var data = _model.QCTLSER;

            string[] st;
            string[] formats = null;
            string name;

            using var sr = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, System.IO.FileShare.ReadWrite));

            // Read past header comment lines
            string s = "";
            // Lines are not trimmed here, so a comment line must start with its marker in the
            // first column to be skipped.
            do
            {
                s = sr.ReadLine();
                if (formats == null)
                    formats = EFDC_Data.GetFormat(s);
            } while (!sr.EndOfStream && (string.IsNullOrEmpty(s) || EVRALIX.Common.Parse.Comments.Contains(s[0])));

            int idx = 0;
            data.Clear();
            while (!sr.EndOfStream && !string.IsNullOrWhiteSpace(s) && (nbds == -1 || (nbds > 0 && data.Count < nbds)))
            {
                var ser = new ControlDataSeries(idx++);
                // idx has already been incremented, so the second argument is true only for the
                // first series.
                ser.ApplyFileFormats(formats, idx == 1);

                // Parse header: ITYPE MQCTSR TCQCTSR TAQCTSR [HEIGHT] [WIDTH] [SILL] [UNITS] [FLOW] [CURVE]
                int cnt = InputUtilities.ParseDataLine(s, out st, out name, true);
                if (!string.IsNullOrWhiteSpace(name))
                    ser.Name = name;
                // The header is applied only when ParseDataLine returns more than nine fields:
                // ITYPE, MQCTSR, TCQCTSR, TAQCTSR and six values for MiscData. With fewer fields
                // the series keeps its constructor defaults, and if RowCnt stays 0 the series is
                // skipped.
                if (cnt > 9)
                {
                    // Per the header text, ITYPE is a sum of flags; for example 17 means 1, gate
                    // height, plus 16, discharge.
                    ser.InType = EVRALIX.Common.Parse.ParseInt(st[0], ser.InType);
                    ser.RowCnt = EVRALIX.Common.Parse.ParseInt(st[1], ser.RowCnt);
                    ser.TimeScale = EVRALIX.Common.Parse.ParseDblSafe(st[2], ser.TimeScale);
                    ser.TimeOffset = EVRALIX.Common.Parse.ParseDblSafe(st[3], ser.TimeOffset);
                    // MiscData is set to exactly six entries, in header order: height, width,
                    // sill, units, flow, curve.
                    EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D(ref ser.MiscData, 6);
                    for (int j = 0; j < 6; j++)
                        ser.MiscData[j] = EVRALIX.Common.Parse.ParseFltSafe(st[4 + j], ser.MiscData[j]);
                }

                // Series with no rows are not added, but idx has advanced, so later indices keep
                // their position in the file.
                if (ser.RowCnt > 0)
                {
                    ser.ReadFromFile(sr);
                    data.Add(ser);
                }
                s = sr.ReadLine();
            }
        }

        protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
        {
            WriteToFile(_model.QCTLSER, filePath, format);
        }

        public void WriteToFile(System.Collections.Generic.List<ControlDataSeries> data, string filePath, Constants.Enums.InputFormat format = Constants.Enums.InputFormat.EEMS10)
        {
            if (data == null || data.Count == 0)
                return;

            filePath = CheckFilePath(filePath, FileName, null);
            // The output name is lower-cased in the directory of the checked path.
            using var sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower()));
            sw.WriteLine(FileHeader(format).TrimCRLF());
            data[0].WriteSeriesFormats(sw);
            foreach (var ser in data)
            {
                ser.WriteToFile(sw);
            }
        }
    }
    /// <summary>
    /// Operation rules for structure control. Each rule has a header with six on/off flags followed
    /// by its trigger lines.
    /// </summary>
    public class QctRulesFile : DataFileBase
    {
        private readonly Model _model;
        public override string FileName => "qctrules.inp";
        public override bool ShouldRead => _model.JsonInputData.boundary_conditions.structurebc.NumberOfRules > 0;
        public override bool ShouldWrite => _model.QCTRULES != null && _model.QCTRULES.Count > 0;

        // Legacy filename for backward compatibility
        private const string LegacyFileName = "qcrules.inp";

        public QctRulesFile(Model model)
        {
            _model = model;
        }

        /// <summary>
        /// Reads from either qctrules.inp or the legacy qcrules.inp
        /// </summary>
        public void Read(string directory)
        {
            // Read resolves the path itself and prefers qctrules.inp. If neither name exists
            // nothing is read and QCTRULES keeps its contents.
            if (!ShouldRead)
                return;

            // Try new filename first, then legacy
            string path = Path.Combine(directory, FileName);
            if (!File.Exists(path))
            {
                path = Path.Combine(directory, LegacyFileName);
                if (!File.Exists(path))
                    return;
            }

            // The progress text names qctrules.inp even when the legacy file is the one read.
            EVRALIX.Common.IODiagnostic.Instance.SetText($"Reading {FileName}", true);
            try
            {
                ReadCore(path);
            }
            catch (Exception ex)
            {
                // Errors are reported rather than rethrown. QCTRULES is assigned only at the end
                // of ReadCore, so a failure part way leaves the earlier rules in place.
                EVRALIX.Common.CommonLib.ShowReadWriteFileError(FileName, ex, true);
            }
        }

        public override string BuildHeader(Constants.Enums.InputFormat format = Constants.Enums.InputFormat.EEMS10)
        {
            using var sb = new StringWriter();
            sb.WriteLine($"* {FileName} - OPERATION RULES FOR HYDRAULIC STRUCTURE CONTROL - Version: {13f}");
            sb.WriteLine("* Project: " + _model.ProjectTitle);
            sb.WriteLine("* USE WITH EFDC+ V10.3 AND LATER.");
            sb.WriteLine("*");
            sb.WriteLine("* ITYPE     : INPUT TYPE (Not Used)");
            sb.WriteLine("* NTRIGGERS : NUMBER OF TRIGGERS");
            sb.WriteLine("* ISHEIGHT  : 1 - GATE RAISES/LOWERS (E.G. TAINTER)");
            sb.WriteLine("* ISWIDTH   : 1 - SIDES OPEN/CLOSE");
            sb.WriteLine("* ISSILL    : 1 - BOTTOM/SILL RAISES/LOWERS");
            sb.WriteLine("* ISUNITS   : (Not Used)");
            sb.WriteLine("* ISFLOW    : 1 - FLOW/PUMP RATES VARY");
            sb.WriteLine("* ISCURVE   : 1 - USE DIFFERENT RATING CURVES (NOT AVAILABLE)");
            sb.WriteLine("*");
            sb.WriteLine("* LEVEL     : THRESOLD LEVEL (m) BASED ON TRIGGER TYPE (UPSTREAM, DIFFERENCE)");
            sb.WriteLine("* STATE     : 0 = OFF, 1 = ON");
            sb.WriteLine("* HEIGHT    : MAXIMUM OPENING HEIGHT (m) FOR TOP GATE");
            sb.WriteLine("* WIDTH     : MAXIMUM WIDTH (m) FOR HORIZONTAL OPENING");
            sb.WriteLine("* SILL      : MAXIMUM SILL LEVEL (m) FOR BOTTOM OPENING");
            sb.WriteLine("* UNITS     : (Not Used)");
            sb.WriteLine("* FLOW      : MAXIMUM FLOW RATE (m^3/s), FOR PUMPS");
            sb.WriteLine("* RATE      : RATE OF OPENING/CLOSING, m/minute FOR GATES, m^3/s/minute FOR FLOW");
            sb.WriteLine("* IDX       : INDEX OF RATING CURVE/LOOKUP TABLE");
            sb.Write("*");
            return sb.ToString();
        }

        protected override void ReadCore(string filePath)
        {
            // ReadCore is called by Read() with the resolved file path
            int i, ityp;
            string temp = "";
            string s = "";
            string[] st;
            var data = new System.Collections.Generic.List<ControlRules>();

            using (var sr = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, System.IO.FileShare.ReadWrite)))
            {
                // The whole file is scanned; blank and comment lines are skipped wherever they
                // occur, including the column lines the writer puts before each rule.
                while (!sr.EndOfStream)
                {
                    s = sr.ReadLine();
                    if (string.IsNullOrEmpty(s) || EVRALIX.Common.Parse.Comments.Contains(s[0]))
                    {
                        continue;
                    }
                    int istat = InputUtilities.ParseDataLine(s, out st, out temp, true);

                    // A rule header needs at least eight fields, with the second an integer
                    // trigger count. The first field, ITYPE, is not stored. Lines that fail the
                    // test are skipped.
                    if (istat < 8 || !int.TryParse(st[1], out ityp))
                        continue;

                    var cr = new ControlRules();
                    for (i = 0; i < 6; i++)
                    {
                        // Fields 3 to 8 fill the six flags in header order, ISHEIGHT through
                        // ISCURVE.
                        cr.isType[i] = EVRALIX.Common.Parse.ParseInt(st[i + 2], cr.isType[i]);
                    }
                    cr.Name = temp;

                    // The line after a rule header is skipped if blank or a comment, such as the
                    // writer's LEVEL column line; only one such line is skipped.
                    s = sr.ReadLine();
                    if (string.IsNullOrEmpty(s) || EVRALIX.Common.Parse.Comments.Contains(s[0]))
                    {
                        s = sr.ReadLine();
                    }

                    // The first trigger line is already in s, so only later triggers read a new
                    // line. A null line at end of file stops the rule early.
                    for (i = 0; i < ityp; i++)
                    {
                        if (i > 0)
                        {
                            s = sr.ReadLine();
                        }
                        if (s == null) { break; }
                        st = s.Split(EVRALIX.Common.SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        // A trigger needs nine values; a shorter line is consumed but not added,
                        // so a rule can hold fewer triggers than its header count.
                        if (st.Length > 8)
                        {
                            var cd = new OperationData();
                            cd.Threshold = EVRALIX.Common.Parse.ParseFltSafe(st[0], cd.Threshold);
                            cd.State = EVRALIX.Common.Parse.ParseInt(st[1], cd.State);
                            cd.Height = EVRALIX.Common.Parse.ParseFltSafe(st[2], cd.Height);
                            cd.Width = EVRALIX.Common.Parse.ParseFltSafe(st[3], cd.Width);
                            cd.Sill = EVRALIX.Common.Parse.ParseFltSafe(st[4], cd.Sill);
                            cd.Units = EVRALIX.Common.Parse.ParseInt(st[5], cd.Units);
                            cd.Flow = EVRALIX.Common.Parse.ParseFltSafe(st[6], cd.Flow);
                            cd.Rate = EVRALIX.Common.Parse.ParseFltSafe(st[7], cd.Rate);
                            cd.CurveID = EVRALIX.Common.Parse.ParseInt(st[8], cd.CurveID);
                            cr.Trigger.Add(cd);
                        }
                    }
                    data.Add(cr);
                }
            }

            // The list is replaced rather than cleared, and NumberOfRules is set to the number of
            // rule headers parsed.
            _model.QCTRULES = data;
            _model.JsonInputData.boundary_conditions.structurebc.NumberOfRules = data.Count;
        }

        protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
        {
            var data = _model.QCTRULES;
            if (data == null || data.Count == 0)
                return;

            using var sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower()));
            sw.Write(FileHeader(format));
            sw.WriteLine(); // EXTRA Line to replicate EE blank added to header for the first one
            foreach (var rule in data)
            {
                sw.WriteLine($"*    ITYPE NTRIGGERS  ISHEIGHT   ISWIDTH    ISSILL   ISUNITS    ISFLOW   ISCURVE");
                // ITYPE is always written as 0. NTRIGGERS is the trigger count, which is how many
                // lines the reader will take for this rule.
                sw.Write($" {0,9:D} {rule.Trigger.Count,9:D}");
                for (int i = 0; i < 6; i++)// Always put in 6 types.
                {
                    // The flags are forced to 0 or 1 on the model's own rule objects, so writing
                    // changes them in memory; for example 5 becomes 1 and -2 becomes 0.
                    if (rule.isType[i] < 1)
                        rule.isType[i] = 0;
                    if (rule.isType[i] > 0)
                        rule.isType[i] = 1;
                    sw.Write($" {rule.isType[i],9:D}");
                }
                // The rule name follows " ! " at the end of its header line.
                sw.WriteLine($" ! {rule.Name}");
                sw.WriteLine("*   LEVEL   STATE  HEIGHT   WIDTH    SILL   UNITS    FLOW    RATE     IDX");
                foreach (var opr in rule.Trigger)
                {
                    // Each column is 7 wide. Threshold has three decimals and the other decimal
                    // values two, so values are rounded on write; for example a threshold of 2.5
                    // is written as 2.500.
                    sw.WriteLine($" {opr.Threshold,7:F3} {opr.State,7:D} {opr.Height,7:F2} {opr.Width,7:F2} {opr.Sill,7:F2} {opr.Units,7:D} {opr.Flow,7:F2} {opr.Rate,7:F2} {opr.CurveID,7:D}");
                }
            }
        }
    }
}
