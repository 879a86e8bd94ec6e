using EVRALIX.Common.Repositories;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels.ChemFate;
using System.IO;
using System.Linq;

namespace EVRALIX.EFDC.Modules.IO.ChemFate
{
    /// <summary>
    /// Internal helpers shared by ChemFate IC ModuleFileBase classes.
    /// </summary>
    internal static class ChemFateFileHelper
    {
        /// <summary>
        /// Reads a single-class IC file. Common to docb.inp and docw.inp.
        /// </summary>
        /// <param name="filePath">File path.</param>
        /// <param name="grid">Grid geometry (for I,J lookup when ISALTYP=1).</param>
        /// <param name="IC">GridData&lt;float&gt; to fill (already allocated to grid).</param>
        /// <param name="nLayers">Number of layers to read per cell (KC for water, KB for bed).</param>
        /// <param name="isDocBed">True if this is DOCB (zero IC before filling).</param>
        /// <param name="intype">Returns the read ISALTYP.</param>
        /// <param name="nKB">Returns the number of layers per cell (set to nLayers).</param>
        /// <param name="header">Header dictionary to stash the comment header lines for write-back.</param>
        /// <param name="fileName">Filename for header dictionary key.</param>
        internal static void ReadSingleClassIC(string filePath, Grid grid, GridData<float> IC, int nLayers, bool isDocBed,
                                               ref int intype, ref int nKB, System.Collections.Generic.Dictionary<string, string> header, string fileName)
        {
            var useHeader = new System.Collections.Generic.List<string>();
            // With no allocated grid the file is never opened, and intype, nKB and the header are
            // left untouched.
            if (!IC.IsAllocated)
            {
                return;
            }

            // For docb this overwrites the IcConstant fill the caller has just done, so bed cells
            // the file does not list end up 0. In the water column, values set before the call
            // stay wherever the file gives none.
            if (isDocBed)
            {
                // Zero all DOCB bed cells before filling.
                for (int ic = 0; ic < grid.LC && ic < IC.MaxCells; ic++)
                {
                    for (int k = 0; k < nLayers && k < IC.MaxLayers; k++)
                    {
                        IC[ic, k] = 0f;
                    }
                }
            }

            string line = "";
            using (StreamReader fi = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                // skip comments
                do
                {
                    // Every line read, including the first non-comment control line, goes into
                    // useHeader. The control line is removed again once the data has been read.
                    string fileLine = fi.ReadLine();
                    line = fileLine.Trim();
                    useHeader.Add(fileLine);
                } while (!fi.EndOfStream && (string.IsNullOrEmpty(line) || Common.Parse.Comments.Contains(line[0])));

                // Only the first token (ISALTYP) is used. Any IREAD or KBINPUT on the line is
                // ignored, and nKB is always set to nLayers.
                string[] Tokens = line.Split(Common.SystemHelpers.StringConstants.Separators, System.StringSplitOptions.RemoveEmptyEntries);
                if (Tokens.Length >= 1)
                {
                    intype = Common.Parse.ParseInt(Tokens[0]);
                    nKB = nLayers;
                }

                // Exactly LC data lines are read. With ISALTYP 0, line c feeds array index c. With
                // ISALTYP 1, the L column is skipped and the cell is found by I, J.
                for (int c = 0; c < grid.LC; c++)
                {
                    int ic = c;
                    int cstart = 0;
                    line = fi.ReadLine();
                    if (line == null) break;
                    Tokens = line.Split(Common.SystemHelpers.StringConstants.Separators, System.StringSplitOptions.RemoveEmptyEntries);

                    if (intype == 1)
                    {
                        // -999 marks a line whose I, J match no cell, and that line's values are
                        // skipped.
                        ic = -999;
                        int icol, irow;
                        int.TryParse(Tokens[1], out icol);
                        int.TryParse(Tokens[2], out irow);
                        Cell cell = grid.Cell(icol, irow);
                        if (cell != null)
                        {
                            ic = cell.ID - 1; // 0-based
                        }
                        cstart = 3;
                    }
                    if (ic != -999 && ic < IC.MaxCells)
                    {
                        for (int k = 0; k < nLayers && k < IC.MaxLayers; k++)
                        {
                            // On a short line the missing layers stay unchanged, and a token that
                            // does not parse keeps the current value.
                            if (k + cstart < Tokens.Length)
                            {
                                IC[ic, k] = Common.Parse.ParseFltSafe(Tokens[k + cstart], IC[ic, k]);
                            }
                        }
                    }
                    // If the cell was not found, the values are left unchanged.
                }

                // Removes the control line so that write-back can place its own control line after
                // the header.
                useHeader.RemoveAt(useHeader.Count - 1);
                // The header is stored only when the dictionary already has a key for this file.
                if (header.ContainsKey(fileName))
                {
                    header[fileName] = string.Join(System.Environment.NewLine, useHeader.ToArray());
                }
            }
        }

        /// <summary>
        /// Writes a single-class IC file. Common to docb.inp and docw.inp.
        /// </summary>
        /// <param name="filePath">Output file path.</param>
        /// <param name="model">Model reference for grid + project title.</param>
        /// <param name="IC">GridData&lt;float&gt; source array.</param>
        /// <param name="nK">Number of layers to write per cell.</param>
        /// <param name="fileHeader">Comment header written before the control line.</param>
        /// <param name="controlLine">"ISALTYP  IREAD KBINPUT" line for bed files; "ISALTYP" line for water files.</param>
        internal static void WriteSingleClassIC(string filePath, Model model, GridData<float> IC, int nK,
                                                string fileHeader, string controlLine)
        {
            // Builds " {0:0.00000E+00}", so 12.5 is written as " 1.25000E+01".
            int nnn = 5;
            string blank = new string('0', nnn) + "E+00";
            string strFormat = " {0:0." + blank + "}";

            using (StreamWriter writer = new StreamWriter(filePath))
            {
                writer.Write(fileHeader);
                writer.WriteLine(controlLine);

                for (int c = 0; c < model.Grid.LC; c++)
                {
                    Cell cell = model.Grid.Cell(c + 1);
                    // Inactive cells get no row, so the file can have fewer rows than LC.
                    if (cell.IsActive)
                    {
                        // L is written as cell.ID + 1. The reader locates cells by I, J, not by
                        // this value.
                        writer.Write(" {0,7:D} {1,5:D} {2,5:D}", cell.ID + 1, cell.Col, cell.Row);
                        // Never writes more layers than the cell holds, even when nK is larger.
                        for (int k = 0; k < nK && k < IC[c].Count; k++)
                        {
                            writer.Write(strFormat, IC[c][k]);
                        }
                        writer.WriteLine();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if any contributing class uses the given ISTOC mode for the given ipoc channel.
        /// ipoc 1=DOC, 2=POC_Bed, 3=POC_Water.
        /// </summary>
        internal static bool AnyClassUsesISTOC(EntityRepository<ChemFateClass> classes, int ipoc)
        {
            // DOC counts ISTOC 1 or 2, bed POC counts only ISTOC 1, and water POC counts ISTOC 2
            // or 3. Any other ipoc, or an empty class list, gives false.
            for (int i = 0; i < classes.Count; i++)
            {
                if (ipoc == 1)
                {
                    if (classes[i].Partitioning.ISTOC == 1 || classes[i].Partitioning.ISTOC == 2) return true;
                }
                else if (ipoc == 2)
                {
                    if (classes[i].Partitioning.ISTOC == 1) return true;
                }
                else if (ipoc == 3)
                {
                    if (classes[i].Partitioning.ISTOC == 2 || classes[i].Partitioning.ISTOC == 3) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Skips comment lines on a stream reader, updating the line counter.
        /// </summary>
        internal static string SkipComments(StreamReader fi, ref int iline)
        {
            // Returns the last line read, trimmed, or null for an empty stream. iline is
            // incremented on every pass. A read error is swallowed, and the line read so far is
            // returned.
            string line = null;
            try
            {
                do
                {
                    if (!fi.EndOfStream)
                    {
                        line = fi.ReadLine().Trim();
                    }
                    iline++;
                } while (!fi.EndOfStream && (string.IsNullOrEmpty(line) || Common.Parse.Comments.Contains(line[0])));
            }
            catch { }
            return line;
        }

        /// <summary>
        /// prec 5 gives " {0:0.00000E+00}", the same layout that WriteSingleClassIC uses.
        /// </summary>
        internal static string GetFormat(int prec = 5)
        {
            string blank = new string('0', prec) + "E+00";
            return " {0:0." + blank + "}";
        }
    }
}
