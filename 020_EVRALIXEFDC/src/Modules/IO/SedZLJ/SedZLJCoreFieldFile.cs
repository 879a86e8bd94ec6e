/*
 * Reads each cell's SEDFlume core number (LCORENO, valid range 1 to INCORE) from core_field.inp or
 * core_field.sdf, and writes it back as an I / J / core table. Read prefers the .inp and retries
 * with the .sdf when the .inp read fails. ReadCore allocates LCORENO and, when Icflag is 1, parses
 * the file; any other Icflag gives every cell core 1. Before parsing, GetFormatCoreFieldSdf sniffs
 * the layout and the core count, and ParseCoreField then rereads the file from its start using the
 * matching layout. QcCoreNumbers zeroes any out-of-range number, and _coreFieldUnusable carries
 * the outcome both to Read's fallback and to WriteCore's guard.
 */
using System;
using System.IO;
using System.Linq;
using static EVRALIX.EFDC.Constants;
using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC.Modules.IO.SedZLJ
{
    public class SedZLJCoreFieldFile : ModuleFileBase
    {
        private readonly SedZLJModule _module;
        private readonly Model _model;
        // Set when a read leaves the file's cores unusable.
        private bool _coreFieldUnusable;

        public override string FileName => "core_field.inp";
        public override bool ShouldRead => true;
        public override bool ShouldWrite => true;

        public SedZLJCoreFieldFile(SedZLJModule module, Model model)
        {
            _module = module;
            _model = model;
        }

        public override void Read(string directory)
        {
            if (!ShouldRead) return;

            // Prefer the .inp and fall back to the .sdf when the .inp holds no usable grid.
            string inpPath = Path.Combine(directory, "core_field.inp");
            string sdfPath = Path.Combine(directory, "core_field.sdf");
            // When neither file exists, Read returns without touching LCORENO.
            string filePath = File.Exists(inpPath) ? inpPath : sdfPath;

            if (!File.Exists(filePath)) return;
            // Returns after a good read, when the failed file was already the .sdf, or when there
            // is no .sdf to try; only a failed .inp with an existing .sdf goes on to the fallback.
            if (ReadFile(filePath) || filePath == sdfPath || !File.Exists(sdfPath)) return;

            LimitedLogger.Log("Error: {0} holds no usable SEDFlume core assignment, so {1} was read instead.",
                Path.GetFileName(filePath), Path.GetFileName(sdfPath));
            // The second read runs ReadCore again, which reallocates LCORENO, so nothing from the
            // failed .inp is kept.
            ReadFile(sdfPath);
        }

        /// <summary>
        /// Runs ReadCore and turns any exception into an error report plus the unusable flag; it
        /// returns true only when neither the exception nor QC flagged the field.
        /// </summary>
        private bool ReadFile(string path)
        {
            IODiagnostic.Instance.SetText($"Reading {Path.GetFileName(path)}");
            InputFileVocabulary.NoteRead(Path.GetFileName(path));

            try
            {
                ReadCore(path);
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(path, ex);
                _coreFieldUnusable = true;
            }

            return !_coreFieldUnusable;
        }

        protected override void ReadCore(string filePath)
        {
            // Cleared first so that a previous failed read does not carry over into this one.
            _coreFieldUnusable = false;
            // A fresh array of zeros, indexed by cell ID - 1; a zero means the cell has no core.
            _module.LCORENO = new int[_model.Grid.LC];

            // With any Icflag other than 1 the file content is ignored, even though Read has
            // already found the file.
            if (_module.ControlData.CoreField.Icflag == 1)
            {
                ParseCoreField(filePath);
            }
            else
            {
                // A single core across the grid.
                _module.INCORE = 1;
                foreach (Cell cell in _model.Grid.Cells)
                {
                    if (cell != null) _module.LCORENO[cell.ID - 1] = 1;
                }
            }

            // QC runs on both paths, so the single-core case is also checked against INCORE.
            QcCoreNumbers(filePath);
        }

        private void ParseCoreField(string filePath)
        {
            // The sniff sets CoreFieldFormat, and when it finds a count it also sets NumberOfCores
            // and INCORE; the branches below depend on all three.
            GetFormatCoreFieldSdf(filePath);

            if (!File.Exists(filePath))
            {
                _model.SedimentBed.NSEDFLUME = 0;
                return;
            }

            try
            {
                string readLine;
                string[] lines;

                using (StreamReader fi = new StreamReader(new FileStream(filePath, FileMode.Open,
                    FileAccess.Read, FileShare.ReadWrite)))
                {
                    // A core count below 1 zeroes NSEDFLUME and leaves LCORENO all zero, which QC
                    // then reports.
                    if (_module.ControlData.NumberOfCores < 1)
                    {
                        _model.SedimentBed.NSEDFLUME = 0;
                        return;
                    }

                    // Format 0 has one grid row per J, from JC down to 1; its tokens map to I = 1,
                    // 2, … and a row may wrap onto more lines until IC values are read. For
                    // example, with IC = 4, a row split as "1 1" and "2 2" fills I = 1..4 in two
                    // reads.
                    if (_module.CoreFieldFormat == 0)
                    {
                        // Simple format: number of cores, then a grid row per J (JC … 1)
                        lines = NextDataLine(fi);
                        if (lines == null) return;
                        // This parses the same first data line that the sniff already used for the
                        // count.
                        _module.INCORE = Parse.ParseInt(lines[0], 0);

                        int I = 0;
                        for (int J = _model.Grid.JC; J > 0; J--)
                        {
                            I = 0;
                            do
                            {
                                lines = _module.ReadLine(fi);
                                if (lines != null)
                                {
                                    for (int n = 0; n < lines.Length; n++)
                                    {
                                        I++;
                                        Cell cell = _model.Grid.Cell(I, J);
                                        if (cell != null)
                                            _module.LCORENO[cell.ID - 1] = Parse.ParseInt(lines[n], 0);
                                    }
                                }
                            } while (!fi.EndOfStream && I < _model.Grid.IC && lines != null);
                        }
                    }
                    else if (_module.CoreFieldFormat == 1)
                    {
                        // Format with column header
                        lines = NextDataLine(fi);
                        if (lines == null) return;
                        // An unparsable count keeps the INCORE set by the sniff.
                        _module.INCORE = Parse.ParseInt(lines[0], _module.INCORE);

                        int IMin = 0, ICT = 1, tmpInt = 0, nJ = 0;
                        while (!fi.EndOfStream)
                        {
                            lines = _module.ReadLine(fi);
                            if (lines == null) break;
                            if (lines.Length == 0) continue;

                            tmpInt = Parse.ParseInt(lines[0], 0);
                            // Only lines whose first value lies strictly between 1 and JC are
                            // taken as rows; other lines are passed over.
                            if (tmpInt > 1 && tmpInt < _model.Grid.JC)
                            {
                                nJ++;
                                IMin = 0;
                                ICT = 1;
                                do
                                {
                                    IMin = 0;
                                    if (ICT >= lines.Length) break;
                                    // The second token is a string with one single-digit core
                                    // number per column; for example, "5 11220" gives row J = 5
                                    // the cores 1, 1, 2, 2, 0 for I = 1..5.
                                    for (int nl = 0; nl < lines[ICT].Length; nl++)
                                    {
                                        IMin++;
                                        if (IMin > _model.Grid.IC) break;
                                        Cell cell = _model.Grid.Cell(IMin, tmpInt);
                                        if (cell != null)
                                            _module.LCORENO[cell.ID - 1] = Parse.ParseInt(
                                                lines[ICT].Substring(IMin - 1, 1),
                                                _module.LCORENO[cell.ID - 1]);
                                    }
                                    if (IMin >= _model.Grid.IC) break;
                                    lines = _module.ReadLine(fi);
                                    if (lines == null) break;
                                    // A continuation line carries its digits in its first token,
                                    // not its second.
                                    ICT = 0;
                                } while (!fi.EndOfStream);
                            }
                            // Stops once more than JC rows have been taken or the file has ended.
                            if (nJ > _model.Grid.JC || fi.EndOfStream) break;
                        }
                    }
                    else if (_module.CoreFieldFormat == 3 || _module.CoreFieldFormat == 4 || _module.CoreFieldFormat == 5)
                    {
                        // I / J / core number, after a leading column in format 4.
                        int tmpI = _module.CoreFieldFormat == 4 ? 1 : 0;
                        int I, J;
                        int nLine = 0, nBad = 0, firstBad = 0;

                        // Format 5 has one title line. Formats 3 and 4 have six header lines,
                        // matching the header that WriteFileCoreFieldSdfEVRALIX writes. nLine
                        // tracks file line numbers for the report.
                        if (_module.CoreFieldFormat == 5)
                        {
                            lines = _module.ReadLine(fi);  // title line
                            nLine++;
                        }
                        else
                            for (int n = 0; n < 6; n++) { readLine = fi.ReadLine(); nLine++; }

                        while (!fi.EndOfStream)
                        {
                            lines = _module.ReadLine(fi);
                            nLine++;
                            if (lines == null) break;
                            if (lines.Length == 0) continue;

                            // A line too short to hold I, J and the core number is reported.
                            if (lines.Length < tmpI + 3)
                            {
                                // firstBad keeps the file line number of the first short row for
                                // the report.
                                if (nBad == 0) firstBad = nLine;
                                nBad++;
                                continue;
                            }

                            I = Parse.ParseInt(lines[tmpI], 0);
                            J = Parse.ParseInt(lines[tmpI + 1], 0);
                            if (I < 1 || I > _model.Grid.IC || J < 1 || J > _model.Grid.JC) continue;

                            Cell cell = _model.Grid.Cell(I, J);
                            if (cell != null)
                                _module.LCORENO[cell.ID - 1] = Parse.ParseInt(lines[tmpI + 2],
                                    _module.LCORENO[cell.ID - 1]);
                        }

                        if (nBad > 0)
                            LimitedLogger.Log("Error: {0} row(s) of {1} hold no core number, from line {2} on. "+
                                              "Those cells have no core assigned.",
                                nBad, Path.GetFileName(filePath), firstBad);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(filePath, ex);
                _coreFieldUnusable = true;
            }
        }

        // Zeroes core numbers outside 1..INCORE and reports active cells left without one.
        private void QcCoreNumbers(string filePath)
        {
            int activeCells = 0, assignedCells = 0, firstBad = 0;
            foreach (Cell cell in _model.Grid.Cells)
            {
                if (cell == null) continue;
                int index = cell.ID - 1;
                if (index < 0 || index >= _module.LCORENO.Length) continue;

                // With INCORE = 3, a value of 0 or 4 counts as unassigned and is set to 0; the
                // zeroing applies to inactive cells too.
                bool assigned = _module.LCORENO[index] >= 1 && _module.LCORENO[index] <= _module.INCORE;
                if (!assigned) _module.LCORENO[index] = 0;

                if (!cell.IsActive) continue;
                activeCells++;
                if (!assigned)
                {
                    // assignedCells counts active cells left without a valid core, and firstBad
                    // keeps the cell ID of the first one.
                    if (assignedCells == 0) firstBad = cell.ID;
                    assignedCells++;
                }
            }

            if (assignedCells > 0)
                LimitedLogger.Log("QA: {0} of {1} cells have no SEDFlume core number in {2} (expected 1 to {3}); first at L = {4}.",
                    assignedCells, activeCells, Path.GetFileName(filePath), _module.INCORE, firstBad);

            // No active cell has a core: the field is unusable.
            if (activeCells > 0 && assignedCells == activeCells)
                _coreFieldUnusable = true;
        }

        // Guards WriteCore against writing a field with no core assigned.
        private bool AnyCoreAssigned()
        {
            if (_module.LCORENO == null) return false;
            foreach (Cell cell in _model.Grid.Cells)
            {
                if (cell == null || !cell.IsActive) continue;
                int index = cell.ID - 1;
                // Only active cells count; after QC, any positive value lies between 1 and INCORE.
                if (index >= 0 && index < _module.LCORENO.Length && _module.LCORENO[index] > 0)
                    return true;
            }
            return false;
        }

        // Returns the next line with content, or null.
        private string[] NextDataLine(StreamReader fi)
        {
            while (!fi.EndOfStream)
            {
                string[] lines = _module.ReadLine(fi);
                // A null from _module.ReadLine also ends the search.
                if (lines == null) return null;
                if (lines.Length != 0) return lines;
            }
            return null;
        }

        protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
        {
            // Writing is refused only when the last read was flagged and no active cell holds a
            // positive core number.
            if (_coreFieldUnusable && !AnyCoreAssigned())
            {
                LimitedLogger.Log("Error: {0} was left as it is - EE read no core field from this model, so it has none to write.",
                    Path.GetFileName(filePath));
                return;
            }

            WriteFileCoreFieldSdfEVRALIX(filePath);
        }

        /// <summary>
        /// Sniffs the layout from the first data line and up to 20 lines after it. The first value
        /// of that data line sets NumberOfCores and INCORE. An exception here is reported but does
        /// not set the unusable flag.
        /// </summary>
        private void GetFormatCoreFieldSdf(String fileName)
        {
            try
            {
                string rdLine;
                string[] lines;

                using (StreamReader fi = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    while (!fi.EndOfStream)
                    {
                        rdLine = fi.ReadLine();
                        lines = rdLine.Split(EVRALIX.Common.SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        // Any line starting with C, # or * is taken as a comment. A comment
                        // holding the marker that WriteFileCoreFieldSdfEVRALIX writes means
                        // format 3: two more header lines follow, then the core count.
                        if (rdLine.StartsWith("C") || rdLine.StartsWith("#") || rdLine.StartsWith("*"))
                        {
                            if (rdLine.ToUpper().Contains("EVRALIX"))
                            {
                                // This marker comes from the header line that
                                // WriteFileCoreFieldSdfEVRALIX writes, and the count sits on the
                                // fourth line.
                                _module.CoreFieldFormat = 3;
                                rdLine = fi.ReadLine();
                                rdLine = fi.ReadLine();
                                lines = NextDataLine(fi);
                                if (lines == null) break;
                                _module.ControlData.NumberOfCores = Parse.ParseInt(lines[0], 0);
                                _module.INCORE = _module.ControlData.NumberOfCores;
                                break;
                            }
                            continue;
                        }

                        if (lines.Length != 0) //Has data
                        {
                            // The first uncommented line with values gives the core count, and
                            // format 0 is assumed until later lines say otherwise.
                            _module.ControlData.NumberOfCores = Parse.ParseInt(lines[0], 0);
                            _module.INCORE = _module.ControlData.NumberOfCores;
                            _module.CoreFieldFormat = 0;

                            int tmpLocation = 0;
                            // Scan up to 20 following lines, counting rows of three or more values.
                            for (int n = 0; n < 20; n++)
                            {
                                if (fi.EndOfStream) break;
                                rdLine = fi.ReadLine();
                                lines = rdLine.Split(EVRALIX.Common.SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                // A comment after the count marks format 1, meaning a header that
                                // comes before the data rows.
                                if (rdLine.StartsWith("C") || rdLine.StartsWith("#") || rdLine.StartsWith("*"))
                                    _module.CoreFieldFormat = 1;
                                else
                                {
                                    if (lines.Length >= 3) tmpLocation++;

                                    // Once a comment has been seen, the first row decides the
                                    // format; for example, "12 7 3" gives 3, while "1 12 7 3"
                                    // gives 4 when 3 is between 1 and INCORE.
                                    if (_module.CoreFieldFormat == 1 && lines.Length != 0
                                                                     && lines[lines.Length - 1].Length < 10)
                                    {
                                        // Three columns, or four with a valid core number last.
                                        if (lines.Length == 3 ||
                                            (lines.Length == 4 && Parse.ParseInt(lines[lines.Length - 1], 0) >= 1 &&
                                             Parse.ParseInt(lines[lines.Length - 1], 0) <= _module.INCORE))
                                        {
                                            _module.CoreFieldFormat = (lines.Length == 3) ? 3 : 4;
                                            break;
                                        }
                                    }

                                    // Any other row of more than two values after a comment gives
                                    // format 2.
                                    if (lines.Length > 2 && _module.CoreFieldFormat == 1)
                                    {
                                        _module.CoreFieldFormat = 2;
                                        break;
                                    }
                                }
                            }

                            // Twenty uncommented rows of three or more values make the file format
                            // 5; a shorter file, or any row with fewer values, leaves format 0.
                            if (_module.CoreFieldFormat == 0 && tmpLocation == 20)
                                _module.CoreFieldFormat = 5;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
        }

        private void WriteFileCoreFieldSdfEVRALIX(string fileName)
        {
            // Nothing is written when no read has allocated LCORENO.
            if (_module.LCORENO == null) return;
            try
            {
                // The file name is lowercased, and an existing file is overwritten.
                using (StreamWriter sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileName(fileName).ToLower())))
                {
                    // These six header lines are the ones that formats 3 and 4 skip on reading;
                    // the marker in the first line is what makes the sniff choose format 3.
                    sw.WriteLine("* SEDZLJ CORE_FIELD.SDF File    [Written by EVRALIX's EE8.2 or higher]");
                    sw.WriteLine("* ");
                    sw.WriteLine("* Number of Sedflume Cores");
                    sw.WriteLine("{0,10}", _module.INCORE);
                    sw.WriteLine("* ");
                    sw.WriteLine("*    I     J     CORE #");
                    for (int I = 1; I <= _model.Grid.IC; I++)
                        for (int J = 1; J <= _model.Grid.JC; J++)
                        {
                            Cell cell = _model.Grid.Cell(I, J);
                            if (cell != null)
                            {
                                if (!cell.IsActive) continue;
                                int NC = cell.ID - 1;

                                // When a read has run, QC has already applied, so each value
                                // written is either 0 or between 1 and INCORE.
                                sw.WriteLine(" {0,5} {1,5} {2,5}", I, J, _module.LCORENO[NC]);
                            }
                        }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
        }
    }
}
