using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels;
using EVRALIX.EFDC.BoundaryConditions;
using InputFormat = EVRALIX.EFDC.Constants.Enums.InputFormat;

namespace EVRALIX.EFDC.Modules.IO.WCTransport
{
    /// <summary>
    /// Handles reading and writing of water column transport initial condition files.
    /// </summary>
    /// <typeparam name="T">Constituent class type.</typeparam>
    /// <typeparam name="U">Constituent control type.</typeparam>
    public class WCTransportICFile<T, U> : ModuleFileBase
        where T : BaseConstituentClass, IConstituentInitialConditions, ICloneable, new()
        where U : IConstituentControl<T>, new()
    {
        /// <summary>
        /// Owner whose FileIC names the file; its IC array and Classes list are filled on read and
        /// dumped on write.
        /// </summary>
        private readonly WCTransportModule<T, U> _module;
        private readonly Model _model;
        private readonly ConstituentType _type;
        /// <summary>
        /// Number of class blocks ReadCore expects, and the first dimension of a newly created IC
        /// array.
        /// </summary>
        private readonly int _clsCnt;
        /// <summary>
        /// Decimal places for written values; the field width is this plus 5.
        /// </summary>
        private readonly int _precision;

        public override string FileName => _module.FileIC;

        public WCTransportICFile(WCTransportModule<T, U> module, Model model, ConstituentType type, int clsCnt, int precision)
        {
            _module = module;
            _model = model;
            _type = type;
            _clsCnt = clsCnt;
            _precision = precision;
        }

        protected override void ReadCore(string filePath)
        {
            // Grid sizes set the inner two IC dimensions: LC cells by KC layers.
            int LC = _model.Grid.LC;
            int KC = _model.Grid.KC;
            int CLSCNT = _clsCnt;
            // Running count of lines consumed, used only in the short-data warning.
            int LNCNTI = 0;

            // Collects I,J locations that do not resolve to a cell, so they are reported once
            // after all class blocks are read.
            var inactiveCells = new InactiveCellRecords(FileName);

            // Initialize IC array if not already done
            _module.IC = _module.IC ?? ArrayResize.New<float>(CLSCNT, LC, KC);

            // FileShare.ReadWrite lets the file open even while another handle has it open for
            // writing.
            using (var sr = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                for (int cls = 0; cls < CLSCNT; cls++)
                {
                    string line = null;
                    // Reads ahead to the first line that is neither blank nor starts with a
                    // comment character; that line holds this block's read type. If the stream
                    // ends first, line keeps the last line read or stays null, and any exception
                    // here is swallowed.
                    try
                    {
                        // Skip blank and comment lines
                        do
                        {
                            if (!sr.EndOfStream)
                            {
                                line = sr.ReadLine().Trim();
                            }
                            LNCNTI++;
                        } while (!sr.EndOfStream && (string.IsNullOrEmpty(line) || Parse.Comments.Contains(line[0])));
                    }
                    catch
                    {
                        // ignored
                    }

                    // A null line means nothing was left for this class, so IC keeps its prior
                    // values and only the copy to Classes runs.
                    if (line != null)
                    {
                        string[] values = Regex.Split(line.Trim(), "[\\s,]+");

                        // IC Type: 
                        // ISALTYP = 0 - SAL(L, 1:KC)
                        // ISALTYP = 1 - L, I, J, SAL(L, 1:KC)
                        int IRC_READ_TYPE = values.Length >= 1 ? Parse.ParseInt(values[0]) : 0;
                        // LL is the 0-based cell index a row is stored at: the row order in type
                        // 0, the I,J lookup in type 1.
                        int LL;

                        // Read value for all cells
                        int L = 0;
                        // L counts row slots, not lines: blank or short rows still use a slot,
                        // while rows whose I,J do not resolve are undone by L-- below.
                        for (; L < LC && !sr.EndOfStream; L++)
                        {
                            LL = L;

                            line = sr.ReadLine();
                            LNCNTI++;

                            // A blank line uses its slot and leaves that cell's values unchanged.
                            if (string.IsNullOrEmpty(line?.Trim()))
                            {
                                continue;
                            }

                            values = Regex.Split(line.Trim(), "[\\s,]+");
                            // The KC minimum counts every token, including the three index columns
                            // of type 1, so a type 1 row that passes may still fill only some
                            // layers.
                            if (values.Length < KC)
                            {
                                continue;
                            }

                            int start = 0;

                            // Type 1 rows are L, I, J, then the layer values; the L column is
                            // ignored, so rows may come in any order. E.g. KC=3 and '5 10 12 1.0
                            // 2.0 3.0' resolves cell (10,12) and takes tokens 3 to 5 as layers 0
                            // to 2.
                            if (IRC_READ_TYPE == 1)
                            {
                                int IREAD = Parse.ParseInt(values[1]);
                                int JREAD = Parse.ParseInt(values[2]);

                                var cell = inactiveCells.Resolve(_model.Grid, IREAD, JREAD);

                                if (cell == null)
                                {
                                    L--;
                                    continue;
                                }

                                // Cell IDs are 1-based; IC is indexed from 0.
                                LL = cell.ID - 1;
                                start = 3;
                            }

                            // The K + start bound stops at the end of a short row; a token that
                            // fails to parse keeps the value already in IC.
                            for (int K = 0; K < KC && K + start < values.Length; K++)
                            {
                                _module.IC[cls][LL][K] = Parse.ParseFltSafe(values[K + start], _module.IC[cls][LL][K]);
                            }
                        }

                        // Reached when the file ends before LC slots were counted; the values read
                        // so far are kept.
                        if (sr.EndOfStream && L < LC)
                        {
                            LimitedLogger.Log(string.Format("Warning: Not enough data, line {0} while reading {1}!", LNCNTI, FileName));
                        }
                    }

                    // Apply to classes
                    if (_module.Classes != null)
                    {
                        // Each block adds at most one unnamed class, which keeps pace with cls as
                        // blocks are processed in order from 0.
                        if (_module.Classes.Count <= cls)
                        {
                            _module.Classes.CreateClass("", "");
                        }

                        // Copies this class's cell-by-layer slice into its initial-condition data.
                        _module.Classes[cls].InitialConditions.Data.ReplaceValues(_module.IC[cls]);
                    }
                }
            }

            // Reporting runs once after all class blocks, not per block.
            inactiveCells.Report();
            inactiveCells.ReportUncovered(_model.Grid);
        }

        protected override void WriteCore(string filePath, InputFormat format)
        {
            // With no IC array nothing is written, not even the header.
            if (_module.IC == null)
            {
                return;
            }

            // Get parameters for file conditions
            int INCL = 1;
            int KC = _model.Grid.KC;

            // Builds the per-value format; e.g. precision 3 gives ' {0,8:F3}'. Toxic values get no
            // F specifier, so they use default float formatting in the same width.
            string fmt = " {0," + $"{_precision + 5}";
            if (_type != ConstituentType.Toxic)
            {
                fmt += $":F{_precision}";
            }
            fmt += "}";

            using var fo = new StreamWriter(filePath);

            // Write file header
            string varName = GetVariableName();
            WriteFileHeader(fo, varName);

            // Write header
            // WRITE TYPE OF DATA, 1-true
            fo.WriteLine("{0,12}", INCL);

            // LL is incremented before use, so the first cell is written as L = 2 and later cells
            // count up from there; the reader ignores this column.
            int LL = 1;

            for (int I = 0; I < _model.Grid.LC; I++)
            {
                LL++;

                if (INCL == 1)
                {
                    fo.Write(" {0,8:D} {1,5:D} {2,5:D} ", LL, _model.Grid.Cells[I].Col, _model.Grid.Cells[I].Row);
                }

                // Cells or layers beyond IC[0]'s bounds yield NaN and are therefore written as 0.
                for (int K = 0; K < KC; K++)
                {
                    // IC arrays ordered by CLS then LC.  Ignoring legacy multi-class file support.
                    float value = I < _module.IC[0].Length && K < _module.IC[0][I].Length ? _module.IC[0][I][K] : float.NaN;

                    // Handle invalid values
                    if (float.IsNaN(value))
                    {
                        value = 0.0f;
                    }
                    else if (_type == ConstituentType.Temperature)
                    {
                        // Temperature is not written below zero - Max(T1IC(L,K), 0.)
                        value = MathF.Max(value, 0.0f);
                    }

                    fo.Write(fmt, value);
                }

                // One line per grid cell, in grid order.
                fo.WriteLine();
            }
        }

        private string GetVariableName()
        {
            // Types other than these three give an empty name, so the ISALTYP header lines end
            // with no variable.
            return _type switch
            {
                ConstituentType.Salinity => "SAL(L,1:KC)",
                ConstituentType.Temperature => "TEM(L,1:KC)",
                ConstituentType.SFL => "SFL(L,1:KC)",
                _ => ""
            };
        }

        /// <summary>
        /// The last line labels the read-type value that WriteCore writes right after the header.
        /// </summary>
        private void WriteFileHeader(StreamWriter fo, string var)
        {
            fo.WriteLine("C **  {0} - IC data file for the water column - Version: {1}", FileName, EFDC_Data.Version);
            fo.WriteLine("C ** Project: " + _model.ProjectTitle);
            fo.WriteLine("C **");
            fo.WriteLine("C **  ISALTYP 0 - {0}", var);
            fo.WriteLine("C **          1 - L, I, J, {0}", var);
            fo.WriteLine("C **");
            fo.WriteLine("C ** ISALTYP");
        }
    }
}
