/*
 * Base for the sediment module's water-column initial-condition files. A subclass picks a class
 * range [StartClassIndex, EndClassIndex) and the variable label used in the header text. ReadCore
 * fills the module's IC array (class × active cell × layer) from one block per class whose water
 * Icflag is nonzero. WriteCore emits blocks for those same classes, always in the L, I, J form.
 * Cells given by I, J are resolved through an InactiveCellRecords log, which reports unresolved
 * and uncovered cells when reading ends.
 */
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.Sediment;
using static EVRALIX.EFDC.Constants;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System;

namespace EVRALIX.EFDC.Modules.IO.Sediment
{
    public abstract class SedWaterICFileBase : ModuleFileBase
    {
        protected readonly SedimentModule _sedModule;
        protected readonly Model _model;

        #region Properties
        /// <summary>
        /// Class indices are global into the module's Classes list, and EndClassIndex is exclusive.
        /// </summary>
        protected abstract int StartClassIndex { get; }
        protected abstract int EndClassIndex { get; }
        protected abstract string VarString { get; }
        #endregion

        protected SedWaterICFileBase(SedimentModule sedModule, Model model)
        {
            _sedModule = sedModule;
            _model = model;
        }

        #region Methods
        protected override void ReadCore(string filePath)
        {
            int numActiveCells = _model.Grid.LC;
            int kc = _model.Grid.KC;
            int start = StartClassIndex;
            int end = EndClassIndex;
            int lineCount = 0;

            var inactiveCellsLog = new InactiveCellRecords(FileName);
            // IC is sized with EndClassIndex as its class count, so global indices below the start
            // are allocated but not touched by this reader. An existing array is kept as it is.
            _sedModule.IC = _sedModule.IC ?? ArrayResize.New<float>(end, numActiveCells, kc);
            using (var reader = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                for (int i = start; i < end; i++)
                {
                    // Classes with water Icflag 0 have no block in the file, so blocks must follow
                    // class order for the nonzero classes only, as WriteCore produces them.
                    if (((BedWaterColumnClass)_sedModule.Classes[i]).InitialConditionsWater.Icflag == 0) continue;

                    string line = null;
                    try
                    {
                        // Skips blank and comment lines to reach the block header; any exception
                        // during the scan is swallowed.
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

                    if (line == null) continue;

                    var parts = Regex.Split(line.Trim(), @"[\s,]+");
                    int icflag = (parts.Length >= 1) ? Parse.ParseInt(parts[0]) : 0;

                    int cellIndex = 0;
                    // Each row uses up one cellIndex slot, blank or short rows included. With flag
                    // 1, an unresolved I, J hands its slot back.
                    for (; cellIndex < numActiveCells && !reader.EndOfStream; cellIndex++)
                    {
                        int index = cellIndex;
                        line = reader.ReadLine();
                        lineCount++;
                        if (string.IsNullOrEmpty(line?.Trim())) continue;

                        parts = Regex.Split(line.Trim(), @"[\s,]+");

                        if (parts.Length < kc) continue;

                        int start_index = 0;
                        // Flag-1 rows read L, I, J and then the layer values from the fourth token
                        // on; otherwise the row's position is the cell index.
                        if (icflag == 1)
                        {
                            int i_cell = Parse.ParseInt(parts[1]);
                            int j_cell = Parse.ParseInt(parts[2]);
                            var cell = inactiveCellsLog.Resolve(_model.Grid, i_cell, j_cell);
                            if (cell == null) { cellIndex--; continue; }
                            index = cell.ID - 1;
                            start_index = 3;
                        }

                        // A token that fails to parse keeps the value already stored in IC, and a
                        // short row fills only its first layers.
                        for (int k = 0; k < kc && k + start_index < parts.Length; k++)
                            _sedModule.IC[i][index][k] = Parse.ParseFltSafe(parts[k + start_index], _sedModule.IC[i][index][k]);
                    }

                    if (reader.EndOfStream && cellIndex < numActiveCells)
                        LimitedLogger.Log($"Warning: Not enough data, line {lineCount} while reading {FileName}!");
                }
            }

            inactiveCellsLog.Report();
            inactiveCellsLog.ReportUncovered(_model.Grid);
        }

        /// <summary>
        /// Hook for subclasses to copy one class's IC slice into their own class data; the base
        /// version does nothing.
        /// </summary>
        protected virtual void UpdateModuleClassIC(int classIndex)
        {

        }

        protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
        {
            if (_sedModule.IC == null) return;

            // The writer always uses the L, I, J form, which matches the tokens the flag-1 reader
            // expects.
            int ISALTYP = 1;
            int kc = _model.Grid.KC;

            int digits = 5;
            // Yields " {0:0.00000E+00}", so 0.0123 is written as " 1.23000E-02".
            string zero = " {0:0." + new string('0', digits) + "E+00}";

            using (var writer = new StreamWriter(filePath))
            {
                string name = FileName;
                int start = StartClassIndex;
                int end = EndClassIndex;

                // The shared header is written once, before the first class that has a block. When
                // no class qualifies, the file is still created but left empty.
                bool bFirst = false;
                for (int i = start; i < end; i++)
                {
                    if (((BedWaterColumnClass)_sedModule.Classes[i]).InitialConditionsWater.Icflag != 0)
                    {
                        if (!bFirst)
                        {
                            writer.WriteLine("C ** {0} - IC data file for the water column - Version: {1}",
                                name.ToUpper(), EFDC_Data.Version);
                            writer.WriteLine("C ** Project: " + _model.ProjectTitle);
                            writer.WriteLine("C **");

                            writer.WriteLine("C **  ISALTYP 0 - {0}", VarString);
                            writer.WriteLine("C **          1 - L, I, J, {0}", VarString);
                            writer.WriteLine("C **");
                            bFirst = true;
                        }
                        writer.WriteLine("C *****************************************************************************");
                        writer.WriteLine("C ** ISALTYP     Class: {0}", i + 1);
                        writer.WriteLine("{0,12}", ISALTYP);
                        // j is incremented before each row, so the L column runs 2, 3, ... for
                        // cells 0, 1, ...
                        int j = 1;
                        int ni = _model.Grid.LC;
                        for (int r = 0; r < ni; r++)
                        {
                            j++;

                            if (ISALTYP == 1)
                            {
                                writer.Write(" {0,8:D} {1,5:D} {2,5:D} ", j,
                                             _model.Grid.Cells[r].Col,
                                             _model.Grid.Cells[r].Row);
                            }

                            for (int k = 0; k < kc; k++)
                            {
                                // A NaN value, or a class beyond the IC array, is written as zero.
                                if (_sedModule.IC.Length > i && !float.IsNaN(_sedModule.IC[i][r][k]))
                                {
                                    writer.Write(zero, _sedModule.IC[i][r][k]);
                                    continue;
                                }

                                writer.Write(zero, 0);
                            }
                            writer.WriteLine();
                        }
                    }
                }
            }
        }
        #endregion
    }
}
