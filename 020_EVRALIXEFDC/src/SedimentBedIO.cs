/*
 * Reads and writes a Model's initial sediment-bed input files. These hold per-cell, per-layer
 * thickness, wet density, porosity and class fractions, plus the bed map, the consolidation map,
 * the bottom-erosion counts and the sediment boundary cell list. ReadFromFiles uses model flags to
 * pick which readers run; the readers fill the model's sediment arrays by reference, and then the
 * SedimentBed builds its layers from them. The readers keep each file's leading comment block in
 * header, and WritetoFileIC reuses it for the EEMS85 format. WriteToFiles first asks isWriteBed,
 * fills in values for empty layers in place, then writes thickness, wet density and porosity with
 * units and format flags that ReadFromFileBedIC accepts.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace EVRALIX.EFDC
{
    // bed files

    public class SedimentBedIO
    {
        /// <summary>
        /// Units flag from the control line of the last bed IC file read. It is not reset between
        /// files, and it is passed as the second argument when the next file's flag is parsed.
        /// </summary>
        private float m_Units;
        /// <summary>
        /// Layer count used by the readers and by WritetoFileIC. Readers lower it to a file's
        /// KBINPUT (capped at the model's KB), and ReadFromFiles and WriteToFiles reset it to the
        /// model value.
        /// </summary>
        protected int m_KB=0;      // Number of Sediment Bed Layers
        protected int m_LC=0;       // cell count dimension

        protected Model m_model = null;
        protected SedimentModule m_sed = null;
        protected SedimentBed m_bed = null;
        protected SedZLJModule m_zlj = null;
        protected SedOrigModule m_org = null;
        public int MaxUniformLayers;
        public int KB { get { return m_KB; } set { m_KB = value; } }
        /// <summary>
        /// Decimal places for thickness and porosity output; WriteToFiles writes wet density with 3
        /// decimals regardless of this.
        /// </summary>
        public int Precision = 5;
        public bool IsSedFlume = true;
        /// <summary>
        /// Comment block found above the control line of each bed file, keyed by file name.
        /// ReadFromFileBedIC and ReadFromFileBedMap fill it, and WritetoFileIC writes it back for
        /// EEMS85 output of thickness and porosity.
        /// </summary>
        public Dictionary<string, string> header = new Dictionary<string, string>();
        public BedLayer[] LayerData;
        /// <summary>
        /// Caches the model's sediment objects and sizes, then seeds header with an empty entry for
        /// each of the five bed IC files.
        /// </summary>
        public SedimentBedIO(Model model)
        {
            m_model = model;
            m_KB = m_model.KB;
            m_LC = m_model.Grid.LC;

            m_sed = m_model.SedimentModule;
            m_bed = m_model.SedimentBed;
            m_org = m_model.SedORG;

            m_KB = m_model.KB;
            m_LC = m_model.Grid.LC;

            InitializeHeaderArray();
        }

        /// <summary>
        /// Resets header to one empty entry per bed IC file, so that WritetoFileIC's lookups by
        /// these names find a key even before any file has been read.
        /// </summary>
        public void InitializeHeaderArray()
        {
            header.Clear();
            header.Add("bedlay.inp", "");
            header.Add("bedbdn.inp", "");
            header.Add("bedddn.inp", "");
            header.Add("sedb.inp", "");
            header.Add("sndb.inp", "");
        }

        // read

        public void ReadFromFiles(Model model, string strPath, IODiagnostic diag)
        {
            // The model objects are taken again from the argument, so the readers below work on
            // the model passed here, even if it is not the one given to the constructor.
            m_model = model;
            m_sed = m_model.SedimentModule;
            m_bed = m_model.SedimentBed;
            m_org = m_model.SedORG;
                       
            m_KB = model.KB;

            // Nothing is read when NSEDFLUME is above 0 or the model has no bed layers.
            if (m_bed.NSEDFLUME <= 0 && m_KB > 0)
            { // skip if sedflume data active

                // ISEDINT above 1 selects a bed read from files. The three property files come
                // first, and the porosity file also fills VoidRatioIC; only then is GenerateBeds
                // called.
                if (m_org.ISEDINT > 1)
                {
                    ReadFromFileBedIC(strPath, "bedlay.inp", ref m_sed.ThicknessIC);
                    ReadFromFileBedIC(strPath, "bedbdn.inp", ref m_sed.WetDensityIC);
                    ReadFromFileBedIC(strPath, "bedddn.inp", ref m_sed.PorosityIC);

                    // Class fractions share one FractionIC array: cohesive classes fill slots 0 to
                    // NSED-1 and noncohesive classes start at slot NSED, so with NSED=2 the first
                    // sand class lands in slot 2.
                    if (model.NSED > 0 && model.IsCohesiveOn)
                    {
                        ReadFromFileBedClassIC(strPath, "sedb.inp", ref m_sed.FractionIC, 0, model.NSED);
                    }
                    if (model.NSND > 0 && model.IsNoncohesiveOn)
                    {
                        ReadFromFileBedClassIC(strPath, "sndb.inp", ref m_sed.FractionIC, model.NSED, model.NSND);
                    }

                    m_bed.GenerateBeds(model);
                }
                else
                { // initialize uniform bed
                    // Without bed files the bed is generated from the model's uniform settings
                    // instead.
                    m_bed.GenerateUniformBed(model);
                } // ISEDINT>1


                // Initialize_BedMap runs before the file is read, so cells missing from bedmap.inp
                // keep whatever it set.
                if (m_bed.ISBEDMAP > 0)
                {
                    m_bed.Initialize_BedMap();
                    ReadFromFileBedMap(strPath, "bedmap.inp", ref m_bed.BedMap);
                }

                // Consoldiation map - NP algorithm
                if (m_org.IBMECH == 9)
                {
                    Read_ConsolMap(strPath, "consolmap.inp", ref m_org.ConsolMap);
                }

                // bottom erosion - NP algorithm - old algorithm
                if (m_org.ISBKERO > 0)
                {
                    Read_BEMAP(strPath, "BEMAP");
                }
            }
        }

        public void Read_ConsolMap(string strWorkPath, string fileName, ref float[] IC)
        {
            string fn = Path.Combine(strWorkPath, fileName);
            if (!File.Exists(fn))
            {
                Console.WriteLine("Error: File {0} does not exist!", fileName);
                return;
            }
            Console.WriteLine("Reading " + fileName);
            int l;
            int ii = 0;
            int idx = 0;
            int iline = 0;
            string[] ct = null;
            string s = "";
            try
            {
                using FileStream _fs = new FileStream(fn, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                using StreamReader ds = new StreamReader(_fs);

                // Skips blank lines and lines starting with a comment character; the loop stops on
                // the first data line, which holds the format flag.
                do
                {
                    s = ds.ReadLine().Trim();
                    iline++;
                } while (!ds.EndOfStream && (string.IsNullOrEmpty(s) || Utilities.Comments.Contains(s[0])));

                ct = s.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                if (ct.Length > 0)
                {
                    idx = Utilities.ParseInt(ct[0]);
                }
                else
                {
                    idx = 0;
                }

                int iii=0;
                int ival = 0;
                int jval = 0;

                IC = new float[m_model.Grid.LC];

                for (l = 0; l < m_model.Grid.LC; l++)
                {
                    iii = l;
                    iline++;
                    s = ds.ReadLine();
                    ct = s.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    // ii is the index just before the value column: -1 reads field 0 and 2 reads
                    // field 3.
                    ii = -1;
                    if (idx == 1)
                    {
                        int.TryParse(ct[1], out ival);
                        int.TryParse(ct[2], out jval);
                        Cell c = m_model.Grid.Cell(ival, jval);
                        if (c != null)
                        {
                            iii = c.ID - 1;
                        }
                        else
                        {
                            Console.WriteLine("Error reading line {0} in file {1}!", iline, fileName);
                        }
                        ii = 2;
                    }

                    IC[iii] = Utilities.ParseFltSafe(ct[ii + 1]);

                }
            } // try
            catch (Exception ex)
            {
                // Any failure, including running out of lines (ReadLine returns null and Split
                // then throws), ends the read here; values already stored stay in the new IC
                // array.
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }

        }

        /// <summary>
        /// Reads only the first data line of the bottom-erosion map and stores its first two fields
        /// as NBEPAIR and NBESER on the model's SedimentBed; the rest of the file is not read here.
        /// </summary>
        public void Read_BEMAP(string strWorkPath, string fileName)
        {
            string fn = Path.Combine(strWorkPath, fileName);
            if (!File.Exists(fn))
            {
                Console.WriteLine("Error: File {0} does not exist!", fileName);
                return;
            }
            Console.WriteLine("Reading " + fileName);
            int iline = 0;
            string[] ct = null;
            string s = "";
            try
            {
                using FileStream _fs = new FileStream(fn, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                using StreamReader ds = new StreamReader(_fs);

                do
                {
                    s = ds.ReadLine().Trim();
                    iline++;
                    // The loop stops at the first line that is not a comment, or at the end of
                    // the file.
                    if (ds.EndOfStream || (!string.IsNullOrEmpty(s) && !Utilities.Comments.Contains(s[0])))
                    {
                        break;
                    }
                } while (!ds.EndOfStream);

                ct = s.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);

                if (ct.Length > 0)
                {
                    m_model.SedimentBed.NBEPAIR = Utilities.ParseInt(ct[0]);
                    m_model.SedimentBed.NBESER = Utilities.ParseInt(ct[1]);
                }
            } // try
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }

        }

        public void ReadFromFileBedIC(string strWorkPath, string fileName, ref float[][] IC)
        {
            List<string> lines = new List<string>();
            // Cleared first so that a missing or rejected file leaves an empty header; the indexer
            // also adds the key if it is absent.
            header[fileName] = string.Empty;

            string fn = Path.Combine(strWorkPath, fileName);
            if (!File.Exists(fn))
            {
                Console.WriteLine("Error: File {0} does not exist!", fileName);
                return;
            }
            Console.WriteLine("Reading " + fileName);
            int l, k;
            int ii = 0;
            int idx = 0;
            string[] c = null;
            float v = 0;
            string s = "";
            try
            {
                using FileStream _fs = new FileStream(fn, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                using StreamReader ds = new StreamReader(_fs);

                // Every line up to and including the control line goes into lines; the last one is
                // removed after reading, so only the comment block is saved.
                do
                {
                    string headerLine = ds.ReadLine();
                    s = headerLine.Trim();
                    lines.Add(headerLine);
                } while (!ds.EndOfStream && (string.IsNullOrEmpty(s) || Utilities.Comments.Contains(s[0])));

                c = s.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                // With fewer than two fields, the format flag stays 0 and the units and layer
                // count keep their earlier values.
                if (c.Length >= 2)
                {
                    m_Units = Utilities.ParseFltSafe(c[0], m_Units);
                    // A dry-density units flag above 3 stops the read before any value is stored;
                    // the method returns before the header is saved, so it stays empty.
                    if (m_Units > 3 &&  fileName == "bedddn.inp")
                    {
                        Console.WriteLine("Bad units definition in the Dry Density file!  Aborting.", fileName);
                        return;
                    }

                    idx = Utilities.ParseInt(c[1]);
                    // KBINPUT is optional; without it the model's full layer count is used.
                    m_KB = c.Length > 2 ? Utilities.ParseInt(c[2]) : m_model.KB;
                    if (m_KB > m_model.KB) 
                    { 
                        m_KB = m_model.KB; 
                    }
                }

                int IC_index = 0;
                for (l = 0; l < m_model.Grid.LC; l++)
                {
                    IC_index = l;
                    s = ds.ReadLine();
                    // A missing line at end of file is skipped, so a short file leaves the
                    // remaining cells' values unchanged.
                    if(s != null)
                    {
                        c = s.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        ii = 0;
                        if (idx == 1)
                        {
                            Cell cellTemp = m_model.Grid.Cell(EVRALIX.Common.Utilities.ParseInt(c[1]), EVRALIX.Common.Utilities.ParseInt(c[2]));
                            if (cellTemp == null)
                                continue;
                            IC_index = cellTemp.ID - 1;
                            ii = 3;
                        }

                        // The layer count is limited by the fields left after the cell columns.
                        for (k = 0; k < Math.Min(m_KB, c.Length - ii); k++)
                        {
                            v = 0;
                            // An unparsable field becomes 0, because TryParse sets v to 0 on
                            // failure.
                            float.TryParse(c[k + ii], out v);
                            if (fileName == "bedddn.inp")
                            {
                                if (m_Units == 1)
                                {
                                    m_sed.VoidRatioIC[IC_index][k] = 0;
                                    IC[IC_index][0] = 0;
                                }
                                else if(m_Units == 2)
                                {
                                    // Porosity units: v is stored as porosity and the void ratio
                                    // is n/(1-n), so 0.6 gives 1.5.
                                    m_sed.VoidRatioIC[IC_index][k] = (v/(1-v));
                                    IC[IC_index][k] = v;
                                }
                                else
                                {
                                    // Void-ratio units: the value is the void ratio e and the
                                    // stored porosity is e/(1+e), so 1.5 gives 0.6.
                                    m_sed.VoidRatioIC[IC_index][k] = v;
                                    IC[IC_index][k] = (v/(1 + v));
                                }
                            }
                            else if (fileName == "bedbdn.inp")
                            {
                                // Units 2 (labelled g/cm^3 in the written header) is multiplied by
                                // 1000, so 1.8 becomes 1800; any other flag keeps the value as
                                // read.
                                if (m_Units == 2)
                                {
                                    IC[IC_index][k] = v * 1000;
                                }
                                else
                                {
                                    IC[IC_index][k] = v;
                                }
                            }
                            else
                            {
                                // Thickness values are stored as read; the units flag is not
                                // applied to them here.
                                IC[IC_index][k] = v;
                            }
                        }
                    }
                }
            } // try
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
            // Drops the control line, so header holds only the comment lines above it.
            lines.RemoveAt(lines.Count - 1);
            if (header.ContainsKey(fileName)) 
            { 
                header[fileName] = string.Join(Environment.NewLine, lines.ToArray()); 
            }
        }

        // read sediment class fraction IC files
        public void ReadFromFileBedClassIC(string strWorkPath, string fileName, ref float[][][] IC, int idx, int NC)
        {
            string fn = Path.Combine(strWorkPath, fileName);
            if (!File.Exists(fn))
            {
                Console.WriteLine("Error: File {0} does not exist!", fileName);
                return;
            }
            Console.WriteLine("Reading " + fileName);
            int l, k;
            int ii = 0;
            int icol = 0;
            int iline = 0;
            int idummy = 0;
            int ival, jval;
            string[] c = null;
            string s = "";
            try
            {
                using FileStream _fs = new FileStream(fn, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                using StreamReader ds = new StreamReader(_fs);

                for (int m = 0; m < NC; m++)
                {
                    // Skips comment lines before each block's control line. At end of file the
                    // last line read is kept, and a null line stops reading further classes.
                    do
                    {
                        s = ds.ReadLine();
                        iline++;
                        if (ds.EndOfStream) { break; }

                    } while (!ds.EndOfStream && (string.IsNullOrEmpty(s) || Utilities.Comments.Contains(s[0])));
                    if (s == null)
                    {
                        break;
                    }
                    c = s.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    if (c.Length >= 1)
                    {
                        ii = Utilities.ParseInt(c[0]);
                    }
                    else
                    {
                        ii = 0;
                    }
                    if (c.Length > 2)
                    {
                        m_KB = Utilities.ParseInt(c[2]);
                        if (m_KB > m_model.KB)
                        {
                            m_KB = m_model.KB;
                        }
                    }
                    else
                    {
                        m_KB = m_model.KB;
                    }
                    for (l = 0; l < m_model.Grid.LC; l++)
                    {
                        idummy = l;
                        iline++;
                        s = ds.ReadLine();
                        if (s != null)
                        {
                            c = s.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            // rows and columns
                            icol = 0;
                            if (ii == 1)
                            {
                                ival = Utilities.ParseInt(c[1]);
                                jval = Utilities.ParseInt(c[2]);
                                Cell cTemp = m_model.Grid.Cell(ival, jval);
                                if (cTemp != null)
                                {
                                    idummy = cTemp.ID - 1;
                                }
                                icol = 3;
                            }
                            // Layers are limited by both the layer count and the fields present,
                            // so a short line fills only its first layers.
                            for (k = 0; k < Math.Min(m_KB, c.Length - icol); k++)
                            {
                                IC[idx + m][idummy][k] = Utilities.ParseFltSafe(c[k + icol]);
                            }
                        }
                    }
                }
            } // try
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
        }

        public void ReadFromFileBedMap(string strWorkPath, string fileName, ref int[] IC)
        {
            List<string> lines = new List<string>();
            header[fileName] = string.Empty;

            string fn = Path.Combine(strWorkPath, fileName);
            if (!File.Exists(fn))
            {
                Console.WriteLine("Error: File {0} does not exist!", fileName);
                return;
            }
            Console.WriteLine("Reading " + fileName);
            int i, j;
            int l = 0;
            string[] c = null;
            string s = "";
            try
            {
                using FileStream _fs = new FileStream(fn, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                using StreamReader ds = new StreamReader(_fs);

                do
                {
                    string headerLine = ds.ReadLine();
                    s = headerLine.Trim();
                    lines.Add(headerLine);
                } while (!ds.EndOfStream && (string.IsNullOrEmpty(s) || Utilities.Comments.Contains(s[0])));

                for (l = 0; l < m_model.Grid.LC; l++)
                {
                    if (s != null)
                    {
                        c = s.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        // rows and columns
                        int.TryParse(c[0], out i);
                        if (i > 1 && i < m_model.Grid.IC)
                        {
                            int.TryParse(c[1], out j);
                            if (j > 1 && j < m_model.Grid.JC)
                            {
                                Cell cellTmp = m_model.Grid.Cell(i, j);
                                if (cellTmp != null)
                                {
                                    int.TryParse(c[2], out IC[cellTmp.ID - 1]);
                                }
                            }
                        }
                    }
                    // Reading at the end of each pass lets the first pass use the data line left
                    // by the comment skip above.
                    s = ds.ReadLine();
                }
            } // try
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
            // Removes that first data line from the saved lines, leaving only the comment block in
            // header.
            lines.RemoveAt(lines.Count - 1);
            if (header.ContainsKey(fileName)) { header[fileName] = string.Join(Environment.NewLine, lines.ToArray()); }
        }

        // write

        private bool isWriteBed(Model model, int ISEDINT)
        {
            // Decides whether the bed IC files are written. iseds is 1 only for ISEDINT 2 or 3.
            // iwbed is 1 for NSEDFLUME 0, unless ISLTMT is above 0 or a restart (ISRESTI at least
            // 1) has ISCI[6] set with cohesive sediment on or ISCI[7] set with noncohesive on. It
            // is also 1 for NSEDFLUME 3 with IHTSTRT 0. For example, ISEDINT=1 with NSEDFLUME 0
            // gives false because iseds stays 0.
            SedimentBed sedBed = model.SedimentBed;
            SedZLJModule _zlj = m_model.SedZLJ;
            SedOrigModule _org = model.SedORG;

            bool wbed = false;

            int iseds = 0;
            int iwbed = 0;

            // initial suspended solids condition
            iseds = 0;
            if (ISEDINT==2) iseds = 1;
            else if (ISEDINT==3) iseds = 1;

            // 1, bed initial conditions
            if (sedBed.NSEDFLUME == 0)
            {
                iwbed = 1;
                // check restart settings
                if (model.HydroModule.ISLTMT > 0)
                {
                    iwbed = 0;
                }
                else if (model.Restart.ISRESTI >= 1 && model.IsCohesiveOn && model.Restart.ISCI[6] > 0)
                {
                    iwbed = 0;
                }
                else if (model.Restart.ISRESTI >= 1 && model.IsNoncohesiveOn && model.Restart.ISCI[7] > 0)
                {
                    iwbed = 0;
                }
            }
            else if (sedBed.NSEDFLUME == 3 && _zlj.IHTSTRT == 0)
            {
                // This branch sets iseds itself, so ISEDINT has no effect when NSEDFLUME is 3.
                iwbed = 1;
                iseds = 1;
            }
            else
            {
                iwbed = 0;
            }

            // Also requires at least one sediment type to be on and IBMECH other than 9.
            wbed = ((model.IsCohesiveOn || model.IsNoncohesiveOn) && (iwbed == 1 && iseds >= 1 && _org.IBMECH != 9));

            return wbed;
        }

        public void WriteToFiles(Model model, string strPath, IODiagnostic diag, Constants.Enums.InputFormat fileFormat=Constants.Enums.InputFormat.EEMS10)
        {
            m_model = model;
            m_sed = m_model.SedimentModule;
            m_bed = m_model.SedimentBed;
            m_org = m_model.SedORG;

            // Resets the layer count, which an earlier read may have lowered to a file's KBINPUT.
            m_KB = model.KB;

            bool wbed = isWriteBed(model,m_org.ISEDINT);
            // 3,bed thickness IC
            // 5,bed dry density IC
            // 6,bed porosity IC
            if (wbed)
            {
                // With more than one layer, each active cell's arrays are adjusted in place before
                // writing, so that a layer with zero or negative thickness gets its wet density
                // and porosity from a neighbouring layer.
                if (m_model.KB > 1)
                {
                    for (int j = 1; j <= m_model.Grid.JC; j++)
                    {
                        for (int i = 1; i <= m_model.Grid.IC; i++)
                        {
                            Cell c = m_model.Grid.Cell(i, j);
                            if (c != null && c.IsActive)
                            {
                                int cellID = c.ID - 1;
                                if (m_sed.IsSedZLJ)
                                {
                                    // SedZLJ scans down from layer KB-2. At the first empty layer
                                    // k it copies layer k+1's wet density and porosity into layers
                                    // k through 0 and stops. For example, with KB=4 and
                                    // thicknesses 1,0,2,3, layer 2 is kept, layer 1 is zeroed, and
                                    // layers 1 and 0 take layer 2's values.
                                    for (int k = m_model.KB - 2; k >= 0; k--)
                                    {
                                        if (m_sed.ThicknessIC[cellID][k] <= 0)
                                        {
                                            m_sed.ThicknessIC[cellID][k] = 0;
                                            if (k < m_model.KB - 1)
                                            {
                                                for (int n = k; n >= 0; n--)
                                                {
                                                    m_sed.WetDensityIC[cellID][n] = m_sed.WetDensityIC[cellID][k + 1];
                                                    m_sed.PorosityIC[cellID][n] = m_sed.PorosityIC[cellID][k + 1];
                                                }
                                                break;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Other modes scan up from layer 1. At the first empty layer k
                                    // whose layer k-1 has thickness, layers k to KB-1 take layer
                                    // k-1's values; empty layers passed before that point are only
                                    // zeroed. For example, with KB=4 and thicknesses 2,3,0,0,
                                    // layers 2 and 3 take layer 1's values.
                                    for (int k = 1; k < m_model.KB; k++)
                                    {
                                        if (m_sed.ThicknessIC[cellID][k] <= 0)
                                        {
                                            m_sed.ThicknessIC[cellID][k] = 0;
                                            if (m_sed.ThicknessIC[cellID][k - 1] > 0)
                                            {
                                                for (int n = k; n < m_model.KB; n++)
                                                {
                                                    m_sed.WetDensityIC[cellID][n] = m_sed.WetDensityIC[cellID][k - 1];
                                                    m_sed.PorosityIC[cellID][n] = m_sed.PorosityIC[cellID][k - 1];
                                                }
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Only thickness, wet density and porosity are written here; the class fraction
                // files are not.
                WritetoFileIC(strPath,"bedlay.inp", Precision, m_sed.ThicknessIC, fileFormat);
                WritetoFileIC(strPath,"bedbdn.inp", 3, m_sed.WetDensityIC, fileFormat);
                WritetoFileIC(strPath,"bedddn.inp", Precision, m_sed.PorosityIC, fileFormat);
            }
        }

        /// <summary>
        /// Writes one I J FLAG line per active cell from SedimentBed.BedMap, in the layout
        /// ReadFromFileBedMap reads; the whole given name is lowercased before the file is opened.
        /// </summary>
        public void WriteToFileBedMap(string fileName)
        {
            using (StreamWriter sw = new StreamWriter(fileName.ToLower()))
            {
                sw.WriteLine("* BEDMAP - Sediment/Toxic Transport Bed Processes");
                sw.WriteLine("*");
                sw.WriteLine("*   FLAG:  0 - Deactivate all bed processes for cell (i.e. hard bottom)");
                sw.WriteLine("*          1 - All bed processes are active");
                sw.WriteLine("*");
                sw.WriteLine("*   I    J  FLAG");
                for (int i = 1; i <= m_model.Grid.IC; i++)
                {
                    for (int j = 1; j <= m_model.Grid.JC; j++)
                    {
                        Cell c = m_model.Grid.Cell(i, j);
                        if (c != null && c.IsActive)
                        {
                            int cellId = c.ID - 1;
                            sw.WriteLine(" {0,5} {1,5} {2,5}", i, j, m_model.SedimentBed.BedMap[cellId]);
                        }
                    } // j
                } // i
            }
        }

        public void Write_SEDBLBC_File(string strPath, string fileName, int prec, Constants.Enums.InputFormat fileFormat=Constants.Enums.InputFormat.EEMS10)
        {
            int dir = 0;

            try
            {
                using (StreamWriter fo = new StreamWriter(Path.Combine(strPath, fileName.ToLower())))
                {
                    if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                    {
                        fo.WriteLine("* SEDBLBC.INP FILE, IN FREE FORMAT ACROSS LINE");
                        fo.WriteLine("*");
                        fo.WriteLine("*");
                        fo.WriteLine("*");
                        fo.WriteLine("*");
                        fo.WriteLine("*");
                        fo.WriteLine("*");
                        fo.WriteLine("*    IDIR:  1 - EAST/WEST EXITING FLOW");
                        fo.WriteLine("*           2 - NORTH/SOUTH EXITING FLOW");
                        fo.WriteLine("*");
                        fo.WriteLine("*  IQCTLU   JQCTLU   JQCTLD   JQCTLD   IDIR");
                        fo.WriteLine("*");
                    }
                    else
                    {
                        fo.WriteLine("*  sedblbc.inp - SEDIMENT DATA - Version: " + EFDC_Data.Version.ToString());
                        fo.WriteLine("*  Project: " + m_model.ProjectTitle);
                        fo.WriteLine("*  FREE FORMAT ACROSS LINES");
                        fo.WriteLine("*");
                        fo.WriteLine("*    IDIR:  1 - EAST/WEST EXITING FLOW");
                        fo.WriteLine("*           2 - NORTH/SOUTH EXITING FLOW");
                        fo.WriteLine("*");
                        fo.WriteLine("* IQCTLU   JQCTLU   JQCTLD   JQCTLD   IDIR");
                        fo.WriteLine("{0,9}", m_model.NQCTL + m_model.NPBS + m_model.NPBE + m_model.NPBW + m_model.NPBN);
                    }

                    int jqctlu=0;
                    if (m_model.NQSIJ >= 1)
                    {

                        if (m_model.BcGroupStruct.Count>0)
                        {
                            if (m_model.BcGroupStruct[0].Cells.Count > 0)
                            {
                                foreach (BcStructCell bt in m_model.BcGroupStruct[0].Cells)
                                {
                                    if (jqctlu != 0 && m_model.NQCTL > 0)
                                    {
                                        if (m_model.NQCTL == 1)
                                        {
                                            if(m_model.Grid.IC > m_model.Grid.JC)
                                            {
                                                dir = 1;
                                            }
                                            else
                                            {
                                                dir = 2;
                                            }
                                        }
                                        else
                                        {
                                            if(bt.JQCTLU == jqctlu)
                                            {
                                                dir = 1;
                                            }
                                            else
                                            {
                                                dir = 2;
                                            }
                                        }
                                    }
                                    jqctlu = bt.JQCTLU;
                                    break;
                                }
                            }
                            // dir for the next record is set after each line is written: if this
                            // cell's JQCTLU equals the previous cell's it becomes 2, otherwise 1.
                            // For example, with JQCTLU 5, 5, 7, the first two lines use the
                            // incoming dir and the third gets 2.
                            jqctlu = 0;
                            foreach (BoundaryGroup bg in m_model.BcGroupStruct)
                            {
                                foreach (BcStructCell bt in bg.Cells)
                                {
                                    fo.WriteLine("{0,9:D} {1,8:D} {2,8:D} {3,8:D} {4,6:D}", bt.IQCTLU, bt.JQCTLU, 0, 0, dir);
                                    if (jqctlu != 0)
                                    {
                                        if (bt.JQCTLU == jqctlu)
                                        {
                                            dir = 2;
                                        }
                                        else
                                        {
                                            dir = 1;
                                        }
                                    }
                                    jqctlu = bt.JQCTLU;
                                }
                            }
                        }

                        // South and north open-boundary cells are written with direction 2, east
                        // and west ones with 1.
                        dir = 2;
                        if (m_model.NPBS > 0)
                        {
                            WriteLevelBcGroup(fo, BoundaryType.South, dir);
                        }
                        if (m_model.NPBN > 0)
                        {
                            WriteLevelBcGroup(fo, BoundaryType.North, dir);
                        }
                        dir = 1;
                        if (m_model.NPBE > 0)
                        {
                            WriteLevelBcGroup(fo, BoundaryType.East, dir);
                        }
                        if (m_model.NPBW > 0)
                        {
                            WriteLevelBcGroup(fo, BoundaryType.West, dir);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }

        }

        /// <summary>
        /// Writes every cell of each BcGroupLevel group of the given type as I, J, two zero columns
        /// and the direction flag iSW, in width-5 columns.
        /// </summary>
        public void WriteLevelBcGroup(StreamWriter fo, BoundaryType type, int iSW)
        {
            int ibbc = 0;
            int jbbc = 0;
            foreach (BoundaryGroup bg in m_model.BcGroupLevel)
            {
                if (bg.Type == type)
                {
                    foreach (BcLevelCell c in bg.Cells)
                    {
                        ibbc = c.IBBC;
                        jbbc = c.JBBC;
                        fo.WriteLine(" {0,5:D} {1,5:D} {2,5:D} {3,5:D} {4,5:D}", ibbc, jbbc, 0, 0, iSW);
                    }
                }
            }
        }

        /// <summary>
        /// Writes a bed IC array in the format ReadFromFileBedIC reads. The control line always
        /// carries format flag 1, m_KB layers and a units flag chosen per file: 3 for thickness, 1
        /// for wet density and 2 for porosity. With these flags the reader stores the values
        /// unchanged. For EEMS85, a saved thickness or porosity header longer than
        /// HeaderLengthCheck replaces the generated one.
        /// </summary>
        public void WritetoFileIC(string strPath, string fileName, int prec, float[][] IC, Constants.Enums.InputFormat fileFormat=Constants.Enums.InputFormat.EEMS10)
        {

            try
            {
                using (StreamWriter fo = new StreamWriter(Path.Combine(strPath, fileName.ToLower())))
                {
                    // File names other than these three get no header or control line, only data
                    // lines.
                    switch(fileName)
                    {
                        case "bedlay.inp":
                            if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                            {
                                if (header[fileName].Length > Constants.HeaderLengthCheck)
                                {
                                    fo.WriteLine(header[fileName]);
                                }
                                else
                                {
                                    fo.WriteLine("C  {0} - BED LAYER THICKNESS IC DATA - Version: {1}", fileName, EFDC_Data.Version);
                                    fo.WriteLine("C  Project: " + m_model.ProjectTitle);
                                    fo.WriteLine("C ");
                                    fo.WriteLine("C                         IBEDLAYU=1  thickness in mm");
                                    fo.WriteLine("C  IBEDLAYU  ISTYPE       IBEDLAYU=2  thickness in cm");
                                    fo.WriteLine("C                         IBEDLAYU=3  thickness in m");
                                    fo.WriteLine("C");
                                    fo.WriteLine("C  ISTYPE=0  -->    BEDDINIT(L,K=1,KB) Only");
                                    fo.WriteLine("C  ISTYPE=1  -->  L,I,J, BEDDINIT(L,K=1,KB)");

                                }
                            }
                            else
                            {
                                fo.WriteLine("C **  {0} - Bed layer thickness IC data - Version: {1}", fileName, EFDC_Data.Version);
                                fo.WriteLine("C **  Project: " + m_model.ProjectTitle);
                                fo.WriteLine("C ** ");
                                fo.WriteLine("C **  IBEDLAYU:  1 - Thickness in mm,  2 - Thickness in cm, 3 - Thickness in m");
                                fo.WriteLine("C **  ISTYPE:    Layer thicknesses will be read in for each cell in the following format:");
                                fo.WriteLine("C **             0 - BEDLINIT(L,K=1,KB) Only,   1 - L,I,J, BEDLINIT(L,K=1,KB)");
                                fo.WriteLine("C **  KBINPUT:   Number of bed layers to read");
                                fo.WriteLine("C **");
                                fo.WriteLine("C IBEDLAYU  ISTYPE KBINPUT");
                            }
                            fo.WriteLine("{0,10:D} {1,7:D} {2,7:D}", 3, 1, m_KB);
                            break;
                        case "bedbdn.inp":
                            if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                            {
                                fo.WriteLine("C " + m_model.ProjectTitle + "EFDC+ Bed Layer Initialization File: Wet Density");
                                fo.WriteLine("C ");
                                fo.WriteLine("C                       IBEDBDNU=0 no relevant information, data ignored");
                                fo.WriteLine("C  IBEDBDNU  ISTYPE     IBEDBDNU=1 kg/m^3 units");
                                fo.WriteLine("C                       IBEDBDNU=2 gm/cm^3 units");
                                fo.WriteLine("C");
                                fo.WriteLine("C  ISTYPE=0  -->   BEDBINIT(L,K=1,KB) Only");
                                fo.WriteLine("C  ISTYPE=1  --> L,I,J, BEDBINIT(L,K=1,KB)");
                            }
                            else
                            {
                                fo.WriteLine("C  {0} - Bed wet density IC data - Version: {1}", fileName, EFDC_Data.Version);
                                fo.WriteLine("C **  Project: " + m_model.ProjectTitle);
                                fo.WriteLine("C ** ");
                                fo.WriteLine("C **  IBEDBDNU:  0 no relevant information, data ignored");
                                fo.WriteLine("C **             1 units kg/m**3 ");
                                fo.WriteLine("C **             2 units gm/cm**3");
                                fo.WriteLine("C **  ISTYPE:    Layer wet density will be read in for each cell in the following format:");
                                fo.WriteLine("C **             0 - BEDBINIT(L,K=1,KB) Only,   1 - L,I,J, BEDBINIT(L,K=1,KB)");
                                fo.WriteLine("C **  KBINPUT:   Number of bed layers to read");
                                fo.WriteLine("C **");
                                fo.WriteLine("C IBEDBDNU ISTYPE KBINPUT");
                            }
                            fo.WriteLine("{0,10:D} {1,6:D} {2,7:D}", 1, 1, m_KB);
                            break;
                        case "bedddn.inp":
                            if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                            {
                                if (header[fileName].Length > Constants.HeaderLengthCheck)
                                {
                                    fo.WriteLine(header[fileName]);
                                }
                                else
                                {
                                    fo.WriteLine("C  {0} - BED POROSITY IC DATA - Version: {1}", fileName, EFDC_Data.Version);
                                    fo.WriteLine("C  Project: " + m_model.ProjectTitle);
                                    fo.WriteLine("C ");
                                    fo.WriteLine("C                      IBEDDDNU=0 not used in calculations, skip file");
                                    fo.WriteLine("C                      IBEDDDNU=1 dry density");
                                    fo.WriteLine("C  IBEDDDNU  ISTYPE    IBEDDDNU=2 porosity");
                                    fo.WriteLine("C                      IBEDDDNU=3 void ratio");
                                    fo.WriteLine("C  ISTYPE=0  --> BEDDINIT(L,K=1,KB) Only");
                                    fo.WriteLine("C  ISTYPE=1  --> L,I,J, BEDDINIT(L,K=1,KB)");
                                }
                            }
                            else
                            {
                                fo.WriteLine("C  {0} - Bed porosity IC data - Version: {1}", fileName, EFDC_Data.Version);
                                fo.WriteLine("C **  Project: " + m_model.ProjectTitle);
                                fo.WriteLine("C ** ");
                                fo.WriteLine("C **  IBEDDDNU:  0 no relevant information, data ignored");
                                fo.WriteLine("C **             1 dry density");
                                fo.WriteLine("C **             2 porosity");
                                fo.WriteLine("C **             3 void ratio");
                                fo.WriteLine("C **  ISTYPE:    Layer porosity will be read in for each cell in the following format:");
                                fo.WriteLine("C **             0 - BEDDINIT(L,K=1,KB) Only,   1 - L,I,J, BEDDINIT(L,K=1,KB)");
                                fo.WriteLine("C **  KBINPUT:   Number of bed layers to read");
                                fo.WriteLine("C **");
                                fo.WriteLine("C IBEDDDNU ISTYPE KBINPUT");
                                
                            }
                            fo.WriteLine("{0,10:D} {1,6:D} {2,7:D}", 2, 1, m_KB);
                            break;
                    }


                    // Inactive cells are left out; the format flag 1 written above makes the
                    // reader place each line by its second and third columns instead of by line
                    // order.
                    for (int l = 0; l < m_model.Grid.LC; l++)
                    {
                        Cell c = m_model.Grid.Cell(l + 1);
                        if (c.IsActive)
                        {
                            fo.Write(" {0,4:D} {1,4:D} {2,4:D}", (c.ID + 1), c.Col, c.Row);
                            for (int k = 0; k < m_KB; k++)
                            {
                                // Each value takes 11 characters with prec decimals; with prec 5,
                                // for example, 0.45 is written as 0.45000, right-aligned.
                                fo.Write(" {0,11:F" + prec + "}", IC[l][k]);
                            }
                            fo.WriteLine();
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
