/*
 * Reads phytoplankton initial conditions from a text file into a per-class array of cell-by-layer
 * values, then copies each class's slice into that class's InitialConditions data. The file holds
 * one block per class: a header line whose first token is a flag, then one row per active cell
 * with KC layer values, optionally prefixed by L, I, J. Cells given by I, J are resolved through
 * an InactiveCellRecords log, which reports unresolved and uncovered cells after reading. Writing
 * is turned off, since ShouldWrite is false.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.WaterColumn;
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace EVRALIX.EFDC.Modules.IO.Phytoplankton
{
    public class PhytoplanktonICFile : ModuleFileBase
    {
        private readonly PhytoplanktonModule _module;
        private readonly Model _model;

        #region Properties
        public override string FileName => "phyto.inp";
        public override bool ShouldWrite => false;
        #endregion

        public PhytoplanktonICFile(PhytoplanktonModule module, Model model)
        {
            _module = module;
            _model = model;
        }
        #region Methods
        protected override void ReadCore(string filePath)
        {
            int numActiveCells = _model.Grid.LC;
            int kc = _model.Grid.KC;
            int totalClasses = _module.Classes?.Count ?? 0;
            int lineCount = 0;

            var inactiveCellsLog = new InactiveCellRecords(FileName);
            // IC is allocated only when absent, as classes × LC × KC. An existing array keeps its
            // values, and ParseFltSafe reuses them as fallbacks for tokens that don't parse.
            _module.IC = _module.IC ?? ArrayResize.New<float>(totalClasses, numActiveCells, kc);
            using (var reader = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                for (int i = 0; i < totalClasses; i++)
                {
                    string line = null;
                    try
                    {
                        // Skips blank lines and lines starting with a comment character to reach
                        // the block header; any exception thrown during this scan is swallowed.
                        do
                        {
                            if (reader.EndOfStream == false)
                                line = reader.ReadLine().Trim();
                            lineCount++;
                        }
                        while (!reader.EndOfStream &&
                               (string.IsNullOrEmpty(line) || Parse.Comments.Contains(line[0])));
                    }
                    catch { }
                    if (line != null)
                    {
                        var parts = Regex.Split(line.Trim(), @"[\s,]+");
                        int icflag = (parts.Length >= 1) ? Parse.ParseInt(parts[0]) : 0;

                        int cellIndex = 0;
                        // Each row uses up one cellIndex slot, blank rows and rows with fewer than
                        // KC tokens included, so in positional mode the row order must match the
                        // active-cell order.
                        for (; cellIndex < numActiveCells && !reader.EndOfStream; cellIndex++)
                        {
                            int index = cellIndex;
                            line = reader.ReadLine();
                            lineCount++;
                            if (string.IsNullOrEmpty(line?.Trim())) continue;

                            parts = Regex.Split(line.Trim(), @"[\s,]+");

                            if (parts.Length < kc) continue;

                            int start_index = 0;
                            // With flag 1 a row reads L, I, J and then the values: for KC = 3, "5
                            // 10 12 0.1 0.2 0.3" stores 0.1, 0.2 and 0.3 in the cell at I = 10, J
                            // = 12. An unresolved cell gives back its slot, so it doesn't count
                            // toward LC.
                            if (icflag == 1)
                            {
                                int i_cell = Parse.ParseInt(parts[1]);
                                int j_cell = Parse.ParseInt(parts[2]);
                                var cell = inactiveCellsLog.Resolve(_model.Grid, i_cell, j_cell);
                                if (cell == null) { cellIndex--; continue; }
                                index = cell.ID - 1;
                                start_index = 3;
                            }

                            // The loop stops at the last token, so a short row sets only the first
                            // layers and leaves the rest unchanged.
                            for (int k = 0; k < kc && k + start_index < parts.Length; k++)
                                _module.IC[i][index][k] = Parse.ParseFltSafe(parts[k + start_index], _module.IC[i][index][k]);
                        }

                        if (reader.EndOfStream && cellIndex < numActiveCells)
                            LimitedLogger.Log($"Warning: Not enough data, line {lineCount} while reading {FileName}!");
                    }

                    if (_module.Classes != null)
                    {
                        //Because reading the file can happen prior to being fully initialized, we need to double check we have a class for this index
                        if (_module.Classes.Count <= i)
                            _module.Classes.CreateClass("", "");
                        ((WaterColumnClass)_module.Classes[i]).InitialConditions.Data.ReplaceValues(_module.IC[i]);
                    }
                }
            }

            inactiveCellsLog.Report();
            inactiveCellsLog.ReportUncovered(_model.Grid);
        }

        protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
        {
        }
        #endregion
    }
}
