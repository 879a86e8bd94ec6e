using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using EVRALIX.Data;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Common.Mapping;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using Newtonsoft.Json.Linq;

namespace GridPlus
{
    /// <summary>
    /// Preserves the boundary conditions when a grid built in Grid+ is exported back
    /// onto the model it was imported from.
    /// </summary>
    /// <remarks>
    /// Exporting the grid only writes cell.inp, dxdy.inp, lxly.inp and corners.inp,
    /// and leaves efdcplus.jnp exactly as it found it - cell_map, ActiveCellsCount,
    /// NumberOfRows and NumberOfColumns are never touched, which is why EE reports an
    /// inconsistent active-cell count and "applies" the boundary conditions to cells
    /// that no longer exist.
    /// 
    /// Grid+ does no model I/O of its own, so the fix is to hand EE the whole folder:
    /// the grid files, then an efdcplus.jnp whose grid section matches them.
    /// 
    /// A (I,J) key cannot be merged:
    ///   1. the grid structure was changed (refine / coarsen / insert / transpose /
    ///      flip), so every index moved and there is no correspondence to merge;
    ///   2. cells still exist but at a different column/row.
    ///   Boundary conditions, and every other input keyed by (I,J) (initial
    ///   conditions, SGZ layers, masks, zone maps), would be silently assigned to
    ///   the wrong cells.
    /// 
    /// Deleting and adding cells is fine.
    /// </remarks>
    public sealed class EfdcJnpMerge
    {
        /// <summary>
        /// Only this control file name is merged. Prepare returns null for a folder whose input
        /// file has any other name.
        /// </summary>
        private const string ControlFile = "efdcplus.jnp";

        /// <summary>
        /// These are backed up before export and listed in the report. WrittenFiles sorts them for
        /// display, so the order here is not the order shown.
        /// </summary>
        private static readonly string[] GridFiles =
        {
            "cell.inp", "dxdy.inp", "lxly.inp", "corners.inp"
        };

        /// <summary>
        /// The suffix is appended to the full file name, so cell.inp becomes cell.inp.bak.
        /// </summary>
        private const string BackupSuffix = ".bak";

        // invalid after a grid change without EE interaction; handled on write
        private const string RestartFile = "restart.inp";
        private const string DecompFile = "decomp.jnp";
        private const string CellLtFile = "celllt.inp";
        private const string PhytoFile = "phyto.inp";

        /// <summary>
        /// Listed for the user to review.
        /// 
        /// Deliberately not deleted: Grid+ cannot say which variable a given file
        /// holds, whether the model is 2D, or what value a newly added cell should
        /// take. Deleting initial conditions the model needs would run it with no
        /// values at all, while a dry element is harmless to EE.
        /// 
        /// Left untouched the consequences are mild: rows for deleted cells are
        /// ignored by EE (it works per active cell), and added cells take the file's
        /// default.
        /// </summary>
        private static readonly string[] CellKeyedFiles =
        {
            "sgzlayer.inp", "mask.inp", "laymask.inp",
            "mappgns.inp", "mappgew.inp", "ahmap.inp", "gwmap.inp", "qwrs.inp",
            "salt.inp", "temp.inp", "dye.inp", "sfl.inp",
            "sedb.inp", "sedw.inp", "sndb.inp", "sndw.inp",
            "bedlay.inp", "toxb.inp", "toxw.inp", "wqini.inp"
        };

        /// <summary>
        /// Files whose records are a bare list in cell order, with no (I,J) key.
        /// 
        /// Adding or deleting cells shifts every record after the change onto a
        /// different cell - salinity on a new cell, temperature three cells away,
        /// dye on the bank.
        /// 
        /// IC.JCLAL line 3 is a per-file format flag: 1 reads (I,J) pairs, every
        /// other value reads position. Files whose records carry their own key
        /// (eg wqini.inp) are checked as CellKeyedFiles instead.
        /// </summary>
        private static readonly (string File, int Field)[] PositionalCandidates =
        {
            ("salt.inp", 0), ("temp.inp", 0), ("dye.inp", 0), ("sfl.inp", 0),
            ("phyto.inp", 0), ("sedw.inp", 0), ("sndw.inp", 0), ("sedb.inp", 0),
            ("sndb.inp", 0), ("toxw.inp", 0), ("toxb.inp", 0), ("docw.inp", 0),
            ("docb.inp", 0), ("pocw.inp", 0), ("pocb.inp", 0), ("fpocw.inp", 0),
            ("fpocb.inp", 0), ("bedlay.inp", 1)
        };

        private readonly string _folder;
        private readonly CurvilinearGrid.CellMap _map;
        /// <summary>
        /// Added holds cells in the new map that are missing from the cell.inp on disk, and deleted
        /// holds the reverse. Both are sorted by I, then J.
        /// </summary>
        private readonly List<(int I, int J)> _added = new();
        private readonly List<(int I, int J)> _deleted = new();
        /// <summary>
        /// A single entry here is enough to reject the whole merge.
        /// </summary>
        private readonly List<(int I, int J)> _reindexed;
        private readonly List<string> _orphanBcs = new();
        private readonly List<string> _staleFiles = new();
        private readonly List<string> _positionalFiles = new();
        private readonly bool _structural;
        private readonly int _oldColumns;
        private readonly int _oldRows;
        /// <summary>
        /// This is set only in Inspect. It stays false when the model on disk has no horizontal
        /// coordinate system, so Apply then leaves the projection alone.
        /// </summary>
        private bool _projectionChanged;
        private CoordSysOpt _newOption;
        private int _newUtmZone;
        private string _newWkt = "";

        /// <summary>
        /// This is built only through Prepare, which reads oldCells from the cell.inp still on
        /// disk, before the new grid files replace it.
        /// </summary>
        private EfdcJnpMerge(string folder, CurvilinearGrid.CellMap map,
            HashSet<(int, int)> oldCells, int oldColumns, int oldRows,
            List<(int I, int J)> reindexed, bool structural)
        {
            _folder = folder;
            _map = map;
            _oldColumns = oldColumns;
            _oldRows = oldRows;
            _reindexed = reindexed;
            _structural = structural;

            // This runs before the set difference below, which reads _map.Cells.
            _map.EnsureExtent(oldColumns, oldRows);
            // The difference is taken both ways. A cell present in both sets is neither added nor
            // deleted, whatever else about it changed.
            foreach (var c in _map.Cells)
            {
                if (!oldCells.Contains(c)) _added.Add(c);
            }
            foreach (var c in oldCells)
            {
                if (!_map.Cells.Contains(c)) _deleted.Add(c);
            }
            // Tuples sort by I, then J, so the report and newcells.txt list cells in a repeatable
            // order.
            _added.Sort();
            _deleted.Sort();
        }

        /// <summary>
        /// Either condition refuses the merge, and BuildReport then returns before listing any
        /// other finding.
        /// </summary>
        public bool IsRejected => _structural || _reindexed.Count > 0;
        public CurvilinearGrid.CellMap CellMap => _map;
        private bool CellsChanged => _added.Count > 0 || _deleted.Count > 0;
        /// <summary>
        /// The extent is compared with the one read from cell.inp: the largest row number and the
        /// longest row.
        /// </summary>
        private bool ExtentChanged => _map.Columns != _oldColumns || _map.Rows != _oldRows;

        /// <summary>
        /// Figures out what merging and exporting back onto the source model would
        /// need to change.
        /// 
        /// Returns null when this is not an export of a grid back into the folder of
        /// the model it was imported from - then the plain four-file export is the
        /// right answer.
        /// </summary>
        public static EfdcJnpMerge Prepare(CurvilinearGrid grid, string savePath,
            ProjNet.CoordinateSystems.CoordinateSystem coordSys)
        {
            // Every guard below returns null. That means a plain four-file export, not an error.
            EFDC_Grid efdcGrid = grid as EFDC_Grid;
            if (efdcGrid == null || grid.Type != EVRALIXGridType.EFDCPlus)
            {
                return null;
            }

            // null only on a programmatically-constructed grid; nothing to merge with then
            if (string.IsNullOrEmpty(grid.FileName))
            {
                return null;
            }

            // GetDirectoryName returns null for a root path. SafeFullPath then yields null and the
            // merge is skipped.
            string folder = SafeFullPath(Path.GetDirectoryName(grid.FileName));
            // PathsEqual ignores case and one trailing separator, so C:\Model\ and c:\model match.
            if (folder == null || !PathsEqual(folder, SafeFullPath(savePath)))
            {
                // saving anywhere else is writing a different model, not this one
                return null;
            }

            InputFileHandler handler = new InputFileHandler(folder, false);
            if (!handler.IsValid)
            {
                return null;
            }

            // only JNP control files
            string inputFile = Path.GetFileName(handler.InputFilePath);
            if (!string.Equals(inputFile, ControlFile, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            // The file is read before the export overwrites it, because it holds the cell set the
            // model had.
            string cellFile = Path.Combine(folder, "cell.inp");
            if (!File.Exists(cellFile))
            {
                return null;
            }

            // The old extent comes from cell.inp itself, not from the counts in the control file.
            HashSet<(int, int)> old = ReadCellMapFile(cellFile, out int oldColumns, out int oldRows);

            EfdcJnpMerge merge = new EfdcJnpMerge(
                folder, grid.BuildCellMap(), old, oldColumns, oldRows, efdcGrid.ReindexedCells(), grid.StructureChanged);
            merge.Inspect(coordSys);
            return merge;
        }

        private void Inspect(ProjNet.CoordinateSystems.CoordinateSystem coordSys)
        {
            // This is the projection Grid+ would write, in the control file's own terms, and it is
            // compared below field by field.
            CoordinateSystem projection = new CoordinateSystem();
            CurvilinearGrid.ApplyProjection(projection, coordSys);
            _newOption = projection.Option;
            _newUtmZone = projection.UtmZone;
            _newWkt = projection.Wkt;

            InputData current = new InputFileHandler(_folder, false).Read();
            CoordinateSystem was = current?.CoordinateSystems?.Horizontal;
            if (was != null)
            {
                // A null Wkt on either side counts as empty, so null against "" is not a change.
                _projectionChanged =
                    was.Option != _newOption ||
                    was.UtmZone != _newUtmZone ||
                    !string.Equals(was.Wkt ?? "", _newWkt ?? "");
            }

            // only once the set of cells is known to have changed - every EFDC model
            // carries orphaned BC cells from earlier editing, so this list is routinely
            // non-empty even when the export changes nothing
            if (CellsChanged)
            {
                CollectOrphanBoundaryCells();
            }

            // The list is collected on every run but reported only when cells were added or
            // deleted.
            foreach (string f in CellKeyedFiles)
            {
                if (File.Exists(Path.Combine(_folder, f)))
                {
                    _staleFiles.Add(f);
                }
            }

            if (CellsChanged)
            {
                CollectPositionalFiles();
            }
        }

        /// <summary>
        /// Flags files whose cell order Grid+ just changed.
        /// 
        /// Format 1 files carry their own (I,J) key and are left to the CellKeyedFiles check.
        /// </summary>
        private void CollectPositionalFiles()
        {
            foreach (var candidate in PositionalCandidates)
            {
                string file = candidate.File;
                string path = Path.Combine(_folder, file);
                if (!File.Exists(path))
                {
                    continue;
                }

                // Only 1 means (I,J)-keyed. A flag of 0, 2 or any other non-negative value counts
                // as positional.
                int format = ReadFormatFlag(path, candidate.Field);
                // -1 unreadable; leave it to EE's own error handling rather than warning
                // over a file that may be perfectly fine
                if (format < 0 || format == 1)
                {
                    continue;
                }

                _positionalFiles.Add(file);
            }
        }

        /// <summary>
        /// The IC.JCLAL per-file format flag, read from the first meaningful record of the file.
        /// </summary>
        private static int ReadFormatFlag(string path, int field)
        {
            try
            {
                foreach (string line in File.ReadLines(path))
                {
                    // Blank lines and lines starting with C, c, * or # are skipped. Only the first
                    // remaining line is examined, and a missing or non-integer field there gives
                    // -1.
                    string trimmed = line.Trim();
                    if (trimmed.Length == 0 || "Cc*#".IndexOf(trimmed[0]) >= 0)
                    {
                        continue;
                    }

                    // Fields may be separated by spaces, tabs or commas, so "1, 0" and "1 0" both
                    // give the tokens "1" and "0".
                    string[] tokens = Regex.Split(trimmed, @"[\s,]+");
                    return field < tokens.Length && int.TryParse(tokens[field], out int f) ? f : -1;
                }
            }
            catch
            {
                // absence of a detectable flag is not an error
            }
            return -1;
        }

        /// <summary>
        /// Boundary conditions applied to cells the grid no longer has.
        /// 
        /// EE never reports these.
        /// </summary>
        private void CollectOrphanBoundaryCells()
        {
            try
            {
                JObject root = JObject.Parse(File.ReadAllText(Path.Combine(_folder, ControlFile)));
                Dictionary<string, int> orphans = new Dictionary<string, int>();

                // Every object anywhere in the file is checked, not only those under
                // boundary_conditions. Any object with integer column and row counts as a cell
                // reference.
                foreach (JObject obj in root.Descendants().OfType<JObject>())
                {
                    if (obj["column"] is not JValue column || obj["row"] is not JValue row)
                    {
                        continue;
                    }
                    // Column or row values stored as strings or decimals are skipped rather than
                    // parsed.
                    if (column.Type != JTokenType.Integer || row.Type != JTokenType.Integer)
                    {
                        continue;
                    }

                    if (_map.Cells.Contains(((int)column, (int)row)))
                    {
                        continue;
                    }

                    string section = SectionName(obj);
                    orphans.TryGetValue(section, out int count);
                    orphans[section] = count + 1;
                }

                // biggest first - that is where the mistake is
                foreach (var pair in orphans.OrderByDescending(k => k.Value))
                {
                    _orphanBcs.Add($"{pair.Key}: {pair.Value} cell(s)");
                }
            }
            catch (Exception ex)
            {
                // A scan failure still yields one entry, so the report shows the section instead
                // of implying there are no orphans.
                _orphanBcs.Add("could not be scanned: " + ex.Message);
            }
        }

        /// <summary>
        /// The name of the section a node lives in, for reporting only.
        /// </summary>
        private static string SectionName(JToken token)
        {
            // This is the path of the object itself, for example
            // boundary_conditions.Flow[2].elem_groups[0], which gives Flow.
            string path = token.Path ?? "";

            // boundary_conditions.<Name>[i].elem_groups[j].(column/row)
            Match match = Regex.Match(path, @"^boundary_conditions\.([A-Za-z0-9_]+)");
            if (match.Success)
            {
                return match.Groups[1].Value;
            }

            // Outside boundary_conditions the first dotted segment is used, so foo.bar[0] gives
            // foo.
            return path.Length > 0 ? path.Split('.').First() : "boundary_conditions";
        }

        /// <summary>
        /// Shows the merge review. Returns true when the user chose to export.
        /// </summary>
        public bool Confirm(IWin32Window owner)
        {
            return frmMergeSummary.Show(owner, BuildReport());
        }

        /// <summary>
        /// The findings, as sections the dialog renders.
        /// </summary>
        public MergeReport BuildReport()
        {
            MergeReport report = new MergeReport { Rejected = IsRejected };

            if (IsRejected)
            {
                report.Headline = "This grid cannot be merged back into the model.";

                report.Sections.Add((
                    _structural ? "The grid structure was changed" : "Cells have been re-indexed",
                    _structural
                        ? "It was refined, coarsened, had a row or column inserted, or had its indices transposed or flipped. Every cell index now means something different."
                        : $"{_reindexed.Count} cell(s) that still exist have moved to a different column and row since the model was imported.",
                    true));

                report.Sections.Add((
                    "Why this is refused",
                    "Boundary conditions, and every input file keyed by (I,J) — initial conditions, SGZ layers, masks, zone maps — identify their cell by column and row alone. Re-indexing the grid would move all of them onto the wrong cells with nothing reported.",
                    false));

                report.Sections.Add((
                    "What you can do",
                    "Deleting cells and editing cell properties can be merged. To keep this grid, export it to an empty folder and rebuild the model from it in EE.",
                    false));

                report.Footer = "Nothing has been changed.";

                return report;
            }

            // On an accepted merge, Grid Changes is always the first section.
            report.Sections.Add(("Grid Changes", DescribeGridChanges(), false));

            if (_orphanBcs.Count > 0)
            {
                report.Sections.Add((
                    "Boundary conditions now referring to cells that no longer exist",
                    string.Join(Environment.NewLine, _orphanBcs) +
                    Environment.NewLine + "They are kept as they are — open the model in EE and re-assign them.",
                    true));
            }

            // a positional file is merely outdated about added cells - it can be completed
            // by hand - but deleting a cell re-maps every record after it, and EE cannot
            // infer what happened from the files
            if (_positionalFiles.Count > 0)
            {
                report.Sections.Add((
                    "Per-cell files that identify their cells by position, not by (I,J)",
                    string.Join(", ", _positionalFiles) +
                    Environment.NewLine +
                    "Their records are a bare list in cell order, so adding or removing a cell moves every record after it onto a different cell, with nothing reported. EE cannot repair this - rebuild these files from the model in EE, or re-save the model in EE before updating the grid, which rewrites them keyed by (I,J).",
                    true));
            }

            // This is checked separately from the positional-file warning, which can also list
            // phyto.inp.
            if (_added.Count > 0 && File.Exists(Path.Combine(_folder, PhytoFile)))
            {
                report.Sections.Add((
                    "phyto.inp is never rewritten by EE",
                    "EE reads it and never writes it, so the cells added here will have no phytoplankton initial conditions in that file however often the model is saved. Edit it by hand if phytoplankton is active.",
                    true));
            }

            if (CellsChanged && _staleFiles.Count > 0)
            {
                report.Sections.Add((
                    "Per-cell data keyed by (I,J), not updated",
                    string.Join(", ", _staleFiles) +
                    Environment.NewLine +
                    "Rows for deleted cells are ignored by EE; added cells get defaults.",
                    false));
            }

            // These use the same conditions as ApplySpecialFileActions. Change both together, or
            // the report will describe actions that are not taken.
            List<string> specialFileActions = SpecialFileActions();
            if (specialFileActions.Count > 0)
            {
                report.Sections.Add(("File actions", string.Join(Environment.NewLine, specialFileActions), false));
            }

            // The backup list is derived from this same list, so the two sections always name the
            // same files.
            List<string> written = WrittenFiles();
            report.Sections.Add(("", "Click **Update Model** to update the existing EFDC model with the current grid.", false));
            report.Sections.Add(("Updated files:", JoinAnd(written), false));
            report.Sections.Add(("Backup files created:",
                JoinAnd(written.Select(f => f + BackupSuffix)) + Environment.NewLine +
                "The original files have been preserved as backup files with the .bak extension.", false));

            if (_added.Count > 0)
            {
                report.Sections.Add(("", "**Note:** When new cells are added to the grid, the newcells.txt file will be automatically created to store information about the added cells.", false));
            }

            return report;
        }

        private string DescribeGridChanges()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("•  ").Append("Cells added: ").Append(_added.Count).AppendLine();
            sb.Append("•  ").Append("Cells deleted: ").Append(_deleted.Count).AppendLine();
            sb.Append("•  ").Append("Total cells after changes: ").Append(_map.ActiveCells).AppendLine();
            sb.Append("•  ").Append("Grid projection: ")
              .Append(_projectionChanged ? "Changed in Grid+, will be updated" : "Unchanged");
            return sb.ToString();
        }

        /// <summary>
        /// The grid files plus the control file, in user-facing form.
        /// </summary>
        private static List<string> WrittenFiles()
        {
            // The grid files are sorted regardless of case and the control file goes last, giving
            // "cell.inp, corners.inp, dxdy.inp, lxly.inp, and efdcplus.jnp".
            var files = GridFiles.OrderBy(f => f, StringComparer.OrdinalIgnoreCase).ToList();
            files.Add(ControlFile);
            return files;
        }

        /// <summary>
        /// Joins with commas and 'and'.
        /// </summary>
        private static string JoinAnd(IEnumerable<string> items)
        {
            // Zero items give "" and one item is returned unchanged. From two items on, a comma
            // precedes "and".
            var list = items.ToList();
            if (list.Count < 2)
            {
                return string.Join("", list);
            }
            return string.Join(", ", list.Take(list.Count - 1)) + ", and " + list[^1];
        }

        private string DescribeNewCells()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0} cell(s) added: {1}", _added.Count, DescribeCells(_added)).AppendLine();
            sb.AppendLine("Their bottom elevation and roughness are interpolated from the neighbouring");
            sb.AppendLine("cells - check them in EE (Bathymetry, or Grid Cell Assignments), then set the");
            sb.AppendLine("vertical layering, then the initial conditions, in that order.");
            sb.Append("Load them from newcells.txt, which Grid Cell Assignments reads, to select them all at once.");
            return sb.ToString();
        }

        private static string DescribeCells(List<(int I, int J)> cells)
        {
            // At most six cells are listed. Eight cells give six [I,J] pairs followed by ", ...".
            string list = string.Join(", ", cells.Take(6).Select(c => $"[{c.I},{c.J}]"));
            return cells.Count > 6 ? list + ", ..." : list;
        }

        private const string NewCellsFile = "newcells.txt";

        /// <summary>
        /// Records which cells the grid gained, as 'I , J' pairs after a comment block.
        /// 
        /// EE never writes this file, so rewriting it is this tool's. Overwritten
        /// on every export and removed when no cells were added, so it never offers
        /// a list that no longer describes the grid.
        /// </summary>
        private void WriteNewCellsFile()
        {
            string path = Path.Combine(_folder, NewCellsFile);

            try
            {
                // When no cells were added, an older list is deleted rather than left describing a
                // previous grid.
                if (_added.Count == 0)
                {
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                    return;
                }

                var lines = new List<string>
                {
                    "C " + NewCellsFile + " - cells added by Grid+ on " +
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm"),
                    "C These cells have interpolated bottom elevation and roughness, and no vertical",
                    "C layering or initial conditions yet. Load this file in EE's Grid Cell Assignments.",
                    "C      I       J"
                };
                // Each value is right-aligned in six characters, so cell (12,7) is written as "
                // 12       7".
                lines.AddRange(_added.Select(c => string.Format(" {0,6:D}  {1,6:D}", c.I, c.J)));

                File.WriteAllLines(path, lines);
            }
            catch (Exception ex)
            {
                // the grid is valid without it, so this only costs the user a file list
                DialogService.Show("Could not write " + NewCellsFile + ": " + ex.Message,
                    "Export to EFDC Model Grid", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// The special EFDC files Grid+ can prepare a concrete answer to, for display.
        /// </summary>
        private List<string> SpecialFileActions()
        {
            List<string> messages = new List<string>();

            // This uses the same CellsChanged test as the rename in ApplySpecialFileActions.
            if (CellsChanged && File.Exists(Path.Combine(_folder, RestartFile)))
            {
                messages.Add($"{RestartFile} stores values by cell position, not by (I,J), so " +
                    $"it no longer matches this grid. It will be renamed to {RestartFile}{BackupSuffix}");
            }

            // Here only a change of extent, not of the cell set, leads to deleting decomp.jnp.
            if (ExtentChanged && File.Exists(Path.Combine(_folder, DecompFile)))
            {
                messages.Add($"{DecompFile} states the domain decomposition in IC/JC and will be " +
                    "deleted; EE regenerates it on the next save.");
            }

            // celllt.inp is only reported. Nothing in this class changes it.
            if (CellsChanged && File.Exists(Path.Combine(_folder, CellLtFile)))
            {
                messages.Add($"{CellLtFile} still holds the old cell map and Grid+ cannot rebuild it. " +
                    "Open the model in EE and save it once: EE rewrites it from the new grid and " +
                    "the boundary conditions.");
            }

            return messages;
        }

        /// <summary>
        /// Copies all the grid files to &lt;name&gt;.bak before anything is written over them.
        /// 
        /// Missing files are skipped: a first export into an empty folder has nothing
        /// to back up and must not fail for that.
        /// </summary>
        public bool BackupGridFiles()
        {
            // The variable is declared outside the try so the error message can name the file that
            // failed.
            string current = null;
            try
            {
                foreach (string file in GridFiles)
                {
                    current = Path.Combine(_folder, file);
                    if (File.Exists(current))
                    {
                        // An existing .bak is overwritten, so only the state before the latest
                        // export is kept. A failure part way leaves the copies already made in
                        // place.
                        File.Copy(current, current + BackupSuffix, true);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                DialogService.Show($"Could not back up {Path.GetFileName(current)}: {ex.Message}" +
                    Environment.NewLine + Environment.NewLine +
                    "The model has not been changed.",
                    "Export to EFDC Model Grid", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Writes the corrected efdcplus.jnp over the one in the folder.
        /// 
        /// Only the grid section is read and rewritten; every other section of the
        /// model is carried over exactly as loaded.
        /// 
        /// The merged control file is assembled in a scratch folder first and only
        /// swapped in once the write has succeeded, so a failed write leaves the
        /// original control file in place.
        /// </summary>
        public void Apply()
        {
            string merged = Path.Combine(_folder, ControlFile);
            // The file is re-read from disk rather than kept from Inspect, so every other section
            // comes from the file as it is now.
            InputData data = new InputFileHandler(_folder, false).Read();
            if (data == null)
            {
                // can only happen if the file vanished between Prepare and here
                DialogService.Show("Could not read " + ControlFile +
                    ". The grid files were written but the control file is unchanged.",
                    "Export to EFDC Model Grid", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Only these counts and, below, the projection are changed in the loaded data.
            Grid.Horizontal grid = data.GridSettings.GridHorizontal;
            grid.NumberOfColumns = _map.Columns;
            grid.NumberOfRows = _map.Rows;
            grid.ActiveCellsCount = _map.ActiveCells;

            if (_projectionChanged)
            {
                data.CoordinateSystems.Horizontal.Option = _newOption;
                data.CoordinateSystems.Horizontal.UtmZone = _newUtmZone;
                data.CoordinateSystems.Horizontal.Wkt = _newWkt;
            }

            // This is a scratch folder inside the model folder. A leftover from an earlier run is
            // deleted first, so an old efdcplus.jnp there cannot pass the existence check.
            string staging = Path.Combine(_folder, "~jnpmerge");
            try
            {
                if (Directory.Exists(staging))
                {
                    Directory.Delete(staging, true);
                }
                Directory.CreateDirectory(staging);

                InputFileHandler.Write(data, staging);

                string produced = Path.Combine(staging, ControlFile);
                // Write reports its failures rather than throwing, so success cannot be
                // assumed from it returning - but failure can be assumed from the file
                if (!File.Exists(produced))
                {
                    throw new IOException("Writing the merged " + ControlFile + " produced no file.");
                }

                // only a successful build touches the file the user is exporting into
                File.Copy(merged, merged + BackupSuffix, true);
                // The backup is taken first. If that copy throws, the live control file is not
                // overwritten.
                File.Copy(produced, merged, true);
            }
            catch (Exception ex)
            {
                DialogService.Show(
                    $"Could not update {ControlFile}: {ex.Message}" +
                    "\n\nThe original control file is unchanged.",
                    "Export to EFDC Model Grid", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                // Cleanup errors are ignored so they cannot replace the outcome already reported.
                try { if (Directory.Exists(staging)) Directory.Delete(staging, true); } catch { }
            }

            // This is reached only after the control file was replaced, since every failure above
            // returns first.
            WriteNewCellsFile();
            ApplySpecialFileActions();
        }

        /// <summary>
        /// Deals with the special EFDC files the control file has nothing to say about.
        /// 
        /// The restart file is kept as a backup; the decomposition file is regenerated
        /// by EE the next time the model is saved, so deleting it is safe.
        /// </summary>
        private void ApplySpecialFileActions()
        {
            try
            {
                string restart = Path.Combine(_folder, RestartFile);
                if (CellsChanged && File.Exists(restart))
                {
                    string backup = restart + BackupSuffix;
                    // File.Move throws when the destination exists, so an older backup is removed
                    // first.
                    if (File.Exists(backup))
                    {
                        File.Delete(backup);
                    }
                    File.Move(restart, backup);
                }

                string decomp = Path.Combine(_folder, DecompFile);
                if (ExtentChanged && File.Exists(decomp))
                {
                    File.Delete(decomp);
                }
            }
            catch (Exception ex)
            {
                DialogService.Show("The control file was updated, but restart.inp / decomp.jnp " +
                    "could not be handled: " + ex.Message, "Export to EFDC Model Grid",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Cell map read direct from the file, for the cells this file still holds.
        /// </summary>
        private static HashSet<(int I, int J)> ReadCellMapFile(string fileName, out int columns, out int rows)
        {
            HashSet<(int, int)> cells = new HashSet<(int, int)>();
            Dictionary<int, string> rowText = new Dictionary<int, string>();
            columns = 0;
            rows = 0;

            foreach (string line in File.ReadLines(fileName))
            {
                // Only the first character is tested against Parse.Comments.
                if (string.IsNullOrEmpty(line) || Parse.Comments.Contains(line[0]))
                {
                    continue;
                }

                string[] tokens = Regex.Split(line.Trim(), @"[\s,]+");
                if (tokens.Length < 2)
                {
                    continue;
                }

                // The first token is the row number, J. Lines whose row does not parse to a
                // positive number are skipped.
                int rowPos = Parse.ParseInt(tokens[0], 0, "");
                if (rowPos <= 0)
                {
                    continue;
                }

                // Lines with the same row number are joined in file order, so a row split over two
                // lines reads as one string.
                rowText[rowPos] = rowText.TryGetValue(rowPos, out string existing)
                    ? existing + tokens[1].Trim()
                    : tokens[1].Trim();
            }

            // EFDC writes cell.inp j-descending; builds that write ascending exist
            foreach (var row in rowText)
            {
                // Rows is the largest row number seen and columns the longest row string, whether
                // the file lists rows ascending or descending.
                rows = Math.Max(rows, row.Key);
                columns = Math.Max(columns, row.Value.Length);

                // Each character is one column, counted from 1. Digits 1 to 8 are taken as cells,
                // while anything parsing to 0 or 9 is not. For example, "3 0551110" adds columns 2
                // to 6 of row 3.
                for (int col = 0; col < row.Value.Length; col++)
                {
                    int value = Parse.ParseInt(row.Value.Substring(col, 1), 0, "");
                    if (value > 0 && value < 9)
                    {
                        cells.Add((col + 1, row.Key));
                    }
                }
            }

            return cells;
        }

        /// <summary>
        /// The full path, or null for an empty or unusable path, so this preflight stays out of
        /// the way and lets the writer fail with its own, more actionable, message.
        /// </summary>
        private static string SafeFullPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            try
            {
                // A relative path resolves against the process's current directory.
                return Path.GetFullPath(path);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static bool PathsEqual(string a, string b)
        {
            if (a == null || b == null)
            {
                return false;
            }
            // Only DirectorySeparatorChar is trimmed, and the comparison ignores case.
            return string.Equals(a.TrimEnd(Path.DirectorySeparatorChar),
                                 b.TrimEnd(Path.DirectorySeparatorChar),
                                 StringComparison.OrdinalIgnoreCase);
        }
    }
}
