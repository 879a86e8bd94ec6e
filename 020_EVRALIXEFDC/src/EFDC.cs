/*
 * Holds model settings as plain data objects and loads and saves groundwater input text files for
 * the model grid. GroundwaterModule keeps a series number and a factor for each grid cell, stored
 * at cell ID minus one and sized to the grid's LC, along with a list of seepage classes and a
 * header text per file name. Each reader skips a leading block of comment lines and keeps those
 * raw lines in the header. The gwseep writer can then write that header back for the EEMS85
 * format. Read and write errors go to CommonLib.ShowReadWriteFileError and are not rethrown, so
 * callers carry on after a failed file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Serialization;
using EVRALIX.Common;
using EVRALIX.Common.Lookup;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Tools.TypeConversion;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Debug;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Windows.Controls;
using EVRALIX.Windows.Controls.PropertyGridHelpers;
using NetTopologySuite.Geometries;

namespace EVRALIX.EFDC
{
	/// <summary>
	/// Mostly scalar settings with default values. The arrays created here have seven entries,
	/// indexed 0 to 6. The arrays declared without a size stay null until other code assigns them.
	/// </summary>
	public class Dummy
	{
		public int NLCDA = 0;

		public double TSCDA = 0;

		public int[] ISCDA = new int[7];

		public int[] ITPCDA;

		public int[] ICDA;

		public int[] JCDA;

		public int[] ICCDA;

		public int[] JCCDA;

		public int[] IDIRCDA;

		public int[] NS;

		public int[] NT;

		public int[] ND;

		public int[] NSF;

		public int[] NTX;

		public int[] NSD;

		public int[] NSN;

		public double CDLON1 = 0;

		public double CDLON2 = 0;

		public double CDLON3 = 0;

		public double CDLAT1 = 0;

		public double CDLAT2 = 0;

		public double CDLAT3 = 0;

		public int IADJDMP = -32768;

		public int ISDUMP = 0;

		public int ISADMP = 0;

		public int NSDUMP = 0;

		public double TSDUMP = 0;

		public double TEDUMP = 0;

		public int ISDMPP = 0;

		public int ISDMPU = 0;

		public int ISDMPW = 0;

		public int ISDMPT = 0;

		public int ISDMPQ = 0;

		public int ISBPH = 0;

		public int NPBPH = 0;

		public int ISRBPH = 0;

		public int ISBBDN = 0;

		public int ISBLAY = 0;

		public int ISBPOR = 0;

		public int ISBSED = 0;

		public int ISBSND = 0;

		public int ISBVDR = 0;

		public int ISBARD = 0;

		public int[] ISSPH = new int[7];

		public int[] NPSPH = new int[7];

		public int[] ISRSPH = new int[7];

		public int[] ISPHXY = new int[7];

		public int ISVPH = 1;

		public int NPVPH = 1;

		public int IVPHXY = 3;

		public int ISFDCH = 0;

		public int NFDCHZ = 0;

		public double HBFDCH = 0;

		public double TFCAVG = 0;

		// Surface plane variables.
		public int[] NPSPV = new int[] { 1, 1, 1, 1, 1, 1, 1 };

		public int[] ISSPV = new int[7];

		public int[] ISRSPV = new int[7];

		public int[] ISHPLTV = new int[7];

		public int NPVPV = 1;

		public int KPC = 1;

		public int ISRVPH = 0;

		public int ISECSPV = 0;

		public int[] NIJSPV;

		public double[] SECID;

		/// <summary>
		/// Jagged arrays: each row must be allocated on its own before it is used.
		/// </summary>
		public int[][] ISPV;

		public int[][] JSPV;

		public int ISECVPV = 0;

		public int ISVPV = 0;

		public int ISRVPV = 0;

		public int[] NIJVPV;

		public double[] ANGVPV;

		public int[][] IVPV;

		public int[][] JVPV;

		public int IS3DO = 0;

		public int ISR3DO = 0;

		public int NP3DO = 0;

		public int NWGG = 0;

		public int I3DMI = 1;

		public int I3DMA = 1;

		public int J3DMI = 1;

		public int J3DMA = 1;

		public int I3DRW = 0;

		public string VARIABLE;

		public int IS3DUUU = 0;

		public int JS3DUUU = 0;

		public double UUU3DMA = 0;

		public double UUU3DMI = 0;

		public int IS3DVVV = 0;

		public int JS3DVVV = 0;

		public double VVV3DMA = 0;

		public double VVV3DMI = 0;

		public int IS3DWWW = 0;

		public int JS3DWWW = 0;

		public double WWW3DMA = 0;

		public double WWW3DMI = 0;

		public int IS3DSAL = 0;

		public int JS3DSAL = 0;

		public double SAL3DMA = 0;

		public double SAL3DMI = 0;

		public int IS3DTEM = 0;

		public int JS3DTEM = 0;

		public double TEM3DMA = 0;

		public double TEM3DMI = 0;

		public int IS3DDYE = 0;

		public int JS3DDYE = 0;

		public double DYE3DMA = 0;

		public double DYE3DMI = 0;

		public int IS3DSED = 0;

		public int JS3DSED = 0;

		public double SED3DMA = 0;

		public double SED3DMI = 0;

		public int IS3DSND = 0;

		public int JS3DSND = 0;

		public double SND3DMA = 0;

		public double SND3DMI = 0;

		public int IS3DTOX = 0;

		public int JS3DTOX = 0;

		public double TOX3DMA = 0;

		public double TOX3DMI = 0;

		public double SELVMAX = 1000;

		public double BELVMIN = -1000;

		public int ISLSHA = 0;

		public int MLLSHA = 0;

		public int NTCLSHA = 0;

		public int ISLSTR = 0;

		public int ISHTA = 0;

		public int[] ILLSHA;

		public int[] JLLSHA;

		public int[] LSHAP;

		public int[] LSHAB;

		public int[] LSHAUE;

		public int[] LSHAU;

		public string[] CLSL;

		public int MMDVSFP = 0;

		public double[] DMVSFP;

		public int MMLVSFP = 0;

		public double[] TIMVSFP;

		public int[] IVSFP;

		public int[] JVSFP;

		public string[] sparams;

		/// <summary>
		/// Field initializers run before this body, so NPVPH ends at 24, not the 1 it is declared
		/// with. Every NPSPH entry likewise ends at 24, not zero.
		/// </summary>
		public Dummy()
		{
			for (int nSet = 0; nSet < 7; nSet++)
			{
				NPSPH[nSet] = 24;
			}

			NPVPH = 24;
		}
    }

	/// <summary>
	/// One seepage class. ToString returns Name, so lists and controls that show these objects
	/// display the name.
	/// </summary>
	public class GWSeepage
	{
		private int id;

		/// <summary>
		/// Read from and written to the second column of gwseep.inp; the file header labels this
		/// value m/s.
		/// </summary>
		public float Seepage;
		public string Name = "";
		public string Desc = "";

		/// <summary>
		/// The name comes from the id passed in. Read_GWSEEP passes the zero-based line index, so
		/// the first class starts as "Class 0" until ReadClass_EE overwrites it.
		/// </summary>
		public GWSeepage(int id)
		{
			Name = string.Format("Class {0}", id);
		}

		public override string ToString()
		{
			return Name;
		}
	}

    [Serializable]
    public class GroundwaterModule
    {
        #region Properties

        /// <summary>
        /// Supplies the grid, whose LC sets the length of every per-cell array here.
        /// </summary>
        private Model m_model;
        /// <summary>
        /// Series number for each cell, indexed by cell ID minus one and filled from the third
        /// column of gwmap.inp.
        /// </summary>
        public int[] GWSeries;
        public float[] GWFactor;
        /// <summary>
        /// Builds a new float copy of GWSeries on every get and is left out of JSON. It reads the
        /// first LC entries, so GWSeries must have at least that many.
        /// </summary>
        [JsonIgnore]
        public float[] GWMap
        {
            get
            {
                float[] map = new float[m_model.Grid.LC];
                for (int i = 0; i < m_model.Grid.LC; i++)
                {
                    map[i] = GWSeries[i];
                }
                return map;
            }
        }
        public int LayerCnt = 0;
        public int ISGWIE;
        public float DAGWZ; //Depth of active groundwater zone
        /// <summary>
        /// Read_GWATER also resets this to the same 1e-12 when ISGWIE is below 1.
        /// </summary>
        public float RNPOR = 1.0E-12f; //volume of water contained in a unit volume of aquifer
        public float RIFTRM; //limits max active zone infiltration rate due to inadequated water supply
        public List<Cell> Cells = new List<Cell>();
        public List<GWSeepage> Classes = new List<GWSeepage>();

        /// <summary>
        /// Keys are the four input file names. Each value holds the raw comment lines captured on
        /// the last read, or an empty string before any read.
        /// </summary>
        public Dictionary<string, string> header = new Dictionary<string, string>();

        #endregion
        /// <summary>
        /// The grid must already exist, because both per-cell arrays take their length from its LC
        /// here.
        /// </summary>
        public GroundwaterModule(Model model)
        {
            m_model = model;
            GWSeries = new int[m_model.Grid.LC];
            GWFactor = new float[m_model.Grid.LC];

            for (int i = 0; i < m_model.Grid.LC; i++)
            {
                GWSeries[i] = 0;
                GWFactor[i] = 0;
            }
            InitializeHeaderArray();
        }
        /// <summary>
        /// Clear must come first, because Dictionary.Add throws on a duplicate key. Calling this
        /// again therefore resets all four headers to empty.
        /// </summary>
        public void InitializeHeaderArray()
        {
            header.Clear();
            header.Add("gwater.inp", ""); 
            header.Add("gwmap.inp", "");
            header.Add("gwseep.inp", "");
            header.Add("gwser.inp", "");
        }

        /// <summary>
        /// Passes both per-cell arrays by reference, so the grid call may replace the fields with
        /// new arrays. The cast makes the second argument a float to match GWFactor.
        /// </summary>
        public virtual void UpdateCellIndices()
        {
            m_model.Grid.UpdateCellArray(ref GWSeries, 0);
            m_model.Grid.UpdateCellArray(ref GWFactor, (float)0);
        }


        #region Write GWSeep File

        public void Write_GWSEEP(Model model, string fileName, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            try
            {
                using (var outputStream = new StreamWriter(fileName.ToLower()))
                {
                    if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                    {
                        if (header["gwseep.inp"].Length > Constants.HeaderLengthCheck)
                        {
                            outputStream.WriteLine(header["gwseep.inp"]);
                        }
                        else
                        {
                            outputStream.WriteLine("C  {0} - GROUNDWATER SEEPAGE DATA - Version: {1}", "gwseep.inp", EVRALIX.EFDC.BoundaryConditions.EFDC_Data.Version);
                            outputStream.WriteLine("C  Project: " + model.ProjectTitle);
                            outputStream.WriteLine("C");
                            outputStream.WriteLine("C  NGWCLASS:  NUMBER OF SEEPAGE CLASSES");
                            outputStream.WriteLine("C  ICOUNT   SEEPAGE(m/s)");
                        }
                    }
                    else
                    {
                        outputStream.WriteLine("C  {0} - GROUNDWATER SEEPAGE DATA - Version: {1}", "gwseep.inp", EVRALIX.EFDC.BoundaryConditions.EFDC_Data.Version);
                        outputStream.WriteLine("C  Project: " + model.ProjectTitle);
                        outputStream.WriteLine("C");
                        outputStream.WriteLine("C  NGWCLASS:  NUMBER OF SEEPAGE CLASSES");
                        outputStream.WriteLine("C  ICOUNT   SEEPAGE(m/s)");
                    }
                    // Right-aligned in an eight-character field. This count line is what
                    // Read_GWSEEP parses as the number of class lines that follow.
                    outputStream.WriteLine(" {0,8:D}", Classes.Count);
                    for (int iType = 0; iType < Classes.Count; iType++)
                    {
                        outputStream.WriteLine(" {0,8:D} {1}", iType + 1, Classes[iType].Seepage);
                    }
                }

            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e);
            }

        }

        #endregion
        #region Read GWSEEP File

        /// <summary>
        /// The header is cleared first, so a missing file leaves it empty. Lines are read until the
        /// first non-empty line whose first character is not in Utilities.Comments, or until the
        /// end of the stream. Every raw line read, including that first data line, is collected.
        /// The first data line gives the class count. Then that many lines are read, and each one's
        /// second token becomes a seepage. New classes are appended to the existing Classes list.
        /// </summary>
        public void Read_GWSEEP(string strPath, string fileName, IODiagnostic diag)
        {
            string PathName = Path.Combine(strPath, fileName);
            List<String> headerlines = new List<String>();
            header["gwseep.inp"] = string.Empty;

            if (!File.Exists(PathName))
            {
                Console.WriteLine("Error: File {0} does not exist!", fileName);
                return;
            }

            Console.WriteLine("Reading " + fileName);

            int count = 0;
            string[] arr;
            string line = "";

            try
            {
                using (var readStream = new StreamReader(new FileStream(PathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    do
                    {
                        string rawLine = readStream.ReadLine();
                        line = rawLine.Trim();
                        headerlines.Add(rawLine);
                    }
                    while (!readStream.EndOfStream && (String.IsNullOrEmpty(line) || Utilities.Comments.Contains(line[0])));

                    // Read seepage

                    arr = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    // If the first token is not an integer, no classes are read, but the header
                    // lines are still stored below.
                    if (int.TryParse(arr[0], out count))
                    {
                        for (int j = 0; j < count; j++)
                        {
                            line = readStream.ReadLine();
                            arr = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            GWSeepage gwe = new GWSeepage(j);
                            // A line with only an index leaves Seepage at its default of 0.
                            // ParseFltSafe is given the current value as its fallback.
                            if (arr.Length > 1)
                            {
                                gwe.Seepage = Utilities.ParseFltSafe(arr[1], gwe.Seepage);
                            }
                            Classes.Add(gwe);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e);
            }
            // Remove the data line at the end
            if (headerlines.Count > 0)
            {
                headerlines.RemoveAt(headerlines.Count - 1);
            }
            // Joined with the platform newline; for EEMS85 output, Write_GWSEEP writes this text
            // back unchanged when it is long enough.
            header["gwseep.inp"] = string.Join(Environment.NewLine, headerlines.ToArray());
        }

        /// <summary>
        /// Read Seepage class names from EFDC.EE
        /// </summary>
        public void ReadClass_EE()
        {
            // Class names come from an INI-style file in the model's work folder. This must run
            // after the classes exist, because it only updates entries already in Classes.
            string fileName = Path.Combine(m_model.WorkPath, "EFDC.EE");

            if (m_model == null)
            {
                return;
            }

            // Falls back to EFDC.DS in the same folder, and returns without changes if neither
            // file exists.
            if (!File.Exists(fileName))
            {
                fileName = Path.Combine(m_model.WorkPath, "EFDC.DS");
            }
            if (!File.Exists(fileName)) return;
            using (IniFile INI = new IniFile(fileName))
            {
                Dictionary<string, string> values = new Dictionary<string, string>();

                string category = "Seepage";
                // Class i is matched to the keys Class_{i+1}_ID and Class_{i+1}_Desc in the
                // Seepage section. When the section has entries, a missing key yields an empty
                // string, which replaces the default name.
                for (int i = 0; i < Classes.Count; i++)
                {
                    values = INI.ReadSection(category);
                    if (values.Count > 0)
                    {
                        Classes[i].Name = INI.ReadString(category, string.Format("Class_{0}_ID", i + 1), "");
                        Classes[i].Desc = INI.ReadString(category, string.Format("Class_{0}_Desc", i + 1), "");
                    }
                }
            }
        }

        #endregion
        #region Read GWMAP.inp or SEEP2D

        /// <summary>
        /// Returns false only when the file does not exist; it returns true even after a caught
        /// read error. Here the comment test differs from the other readers: a line counts as a
        /// comment if it starts with an uppercase C or is empty.
        /// </summary>
        public bool Read_GWMAP(Model model, string fileName, IODiagnostic diag)
        {
            if (!File.Exists(fileName))
            {
                Console.WriteLine("Error reading model grid! File not found: " + fileName);
                return false;
            }

            List<string> headerlines = new List<string>();
            header["gwmap.inp"] = string.Empty;

            string[] arr;
            int KC = 0;
            int i;
            string line = "";

            try
            {
                using (var readStream = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    do
                    {
                        string rawLine = readStream.ReadLine();
                        line = rawLine.Trim();
                        headerlines.Add(rawLine);
                    }
                    while (line.StartsWith("C") || line.Length == 0);

                    // The first non-comment line is parsed as KC; KC is not used further below.
                    int.TryParse(line.Trim(), out KC);

                    // Both arrays are replaced with new zeroed arrays of length LC, so cells with
                    // no data line end with series 0 and factor 0.
                    GWSeries = new int[model.Grid.LC];
                    GWFactor = new float[model.Grid.LC];

                    // Runs at most LC passes, starting with the line already read. ReadLine
                    // returns null at the end of the file, and the null check then turns the
                    // remaining passes into no-ops.
                    for (i = 0; i < model.Grid.LC; ++i)
                    {
                        if (line != null)
                        {
                            arr = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);

                            // Only lines with at least four tokens are used, in the order I, J,
                            // series, factor. Write_GWMAP writes them as column, row, series,
                            // factor. For example, "12 5 2 1.5" sets series 2 and factor 1.5 for
                            // the cell found at (12, 5). Coordinates that match no cell are
                            // ignored.
                            if (arr.Length > 3)
                            {
                                Cell c = model.Grid.Cell(Utilities.ParseInt(arr[0]), Utilities.ParseInt(arr[1]));
                                if (c != null)
                                {
                                    GWSeries[c.ID - 1] = Utilities.ParseInt(arr[2]);
                                    GWFactor[c.ID - 1] = Utilities.ParseFltSafe(arr[3]);
                                }
                            }
                            line = readStream.ReadLine();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e);
            }
            // Remove the data line at the end
            if (headerlines.Count > 0)
            {
                headerlines.RemoveAt(headerlines.Count - 1);
            }
            header["gwmap.inp"] = string.Join(Environment.NewLine, headerlines.ToArray());

            return true;

        }
        #endregion
        #region Read Gwater.inp

        /// <summary>
        /// Splits on runs of whitespace or commas; the line is trimmed first, so no empty leading
        /// token appears. A failed parse keeps the field's current value. Returns true in every
        /// case except a missing file.
        /// </summary>
        public bool Read_GWATER(Model model, string fileName, IODiagnostic diag)
        {
            diag.Text = "Reading gwmap.inp";

            if (!File.Exists(fileName))
            {
                Console.WriteLine("Error reading model grid! File not found: " + fileName);
                return false;
            }

            string[] arr;

            string line = "";

            try
            {
                using (var readStream = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    do
                    {
                        line = readStream.ReadLine().Trim();
                    }
                    while (!readStream.EndOfStream && (String.IsNullOrEmpty(line) || Utilities.Comments.Contains(line[0])));

                    arr = Regex.Split(line, "[\\s,]+");
                    if ((arr != null) && (arr.Length > 0))
                    {
                        ISGWIE = Utilities.ParseInt(arr[0], ISGWIE);
                    }
                    // A value of 1 or more means the next line holds DAGWZ, RNPOR and RIFTRM. If
                    // that line has fewer than three tokens, all three values stay as they were.
                    if (ISGWIE >= 1)
                    {
                        line = readStream.ReadLine().Trim();
                        arr = Regex.Split(line, "[\\s,]+");
                        if (arr.Length > 2)
                        {
                            DAGWZ = Utilities.ParseFltSafe(arr[0], DAGWZ);
                            RNPOR = Utilities.ParseFltSafe(arr[1], RNPOR);
                            RIFTRM = Utilities.ParseFltSafe(arr[2], RIFTRM);
                            return true;
                        }
                    }
                    else
                    {
                        // Below 1, the three values are reset to their declared defaults, and any
                        // values line in the file is not read.
                        DAGWZ = 0;
                        RNPOR = 1E-12f;
                        RIFTRM = 0;
                    }
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e);
            }
            return true;
        }

        #endregion
        #region Write GWMAP File

        /// <summary>
        /// The header text depends on the format; the EEMS85 header also includes the current date
        /// and time. After the header comes one line per non-null cell in model.Grid.Cells, reading
        /// values at cell ID minus one, so both arrays must cover every cell ID.
        /// </summary>
        public void Write_GWMAP(Model model, string fileName, IODiagnostic dia, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            try
            {
                using (var outputStream = new StreamWriter(fileName.ToLower()))
                {
                    if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                    {
                        outputStream.WriteLine("C   GWMAP.INP file, in free Format across line, repeats nqser times");
                        outputStream.WriteLine("C " + DateTime.Now.ToString("MM/dd/yyyy") + "  " + DateTime.Now.ToString("HH:mm:ss tt"));
                        outputStream.WriteLine("C");
                        outputStream.WriteLine("C   READ I,J,NGWSL(I,J),GWFAC(I,J) for each active horizontal cell");
                        outputStream.WriteLine("C");
                        outputStream.WriteLine("C   NGWSL(I,J) - gwser number for flow into cell");
                        outputStream.WriteLine("C");
                        outputStream.WriteLine("C   GWFAC(I,J) - multipler adjustment factor for flow");
                        outputStream.WriteLine("C");
                        outputStream.WriteLine("C     I    J      NGWSL(I,J)    GWFAC(I,J)");
                    }
                    else
                    {
                        outputStream.WriteLine("C  {0} - GROUNDWATER DATA - Version: {1}", "gwmap.inp", EVRALIX.EFDC.BoundaryConditions.EFDC_Data.Version);
                        outputStream.WriteLine("C  Project: " + model.ProjectTitle);
                        outputStream.WriteLine("C");
                        outputStream.WriteLine("C  READ I,J,NGWSL(I,J),GWFAC(I,J) for each active horizontal cell");
                        outputStream.WriteLine("C");
                        outputStream.WriteLine("C NGWSL(I,J) - GWSER number for flow into cell");
                        outputStream.WriteLine("C");
                        outputStream.WriteLine("C GWFAC(I,J) - multipler adjustment factor for flow");
                        outputStream.WriteLine("C");
                        outputStream.WriteLine("C     I    J      NGWSL(I,J)    GWFAC(I,J)");
                    }

                    foreach (Cell c in model.Grid.Cells)
                    {
                        if (c != null)
                        {
                            // Column, row, series and factor are right-aligned in widths 6, 4, 14
                            // and 14, in the order Read_GWMAP expects. G4 keeps four significant
                            // digits, so a factor of 1.23456 is written as 1.235.
                            outputStream.WriteLine(" {0,6:D} {1,4:D} {2,14:D} {3,14:G4}",
                            c.Col, c.Row, GWSeries[c.ID - 1], GWFactor[c.ID - 1]);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e);
            }

        }

        #endregion
        #region Write GWATER File

        /// <summary>
        /// The same layout is written for every format. The values line is always written, even
        /// though Read_GWATER reads it only when ISGWIE is 1 or more.
        /// </summary>
        public void Write_GWATER(Model model, string fileName, IODiagnostic dia, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            try
            {
                using (var outputStream = new StreamWriter(fileName.ToLower()))
                {
                    outputStream.WriteLine("C  {0} - GROUNDWATER DATA - Version: {1}", "gwater.inp", EVRALIX.EFDC.BoundaryConditions.EFDC_Data.Version);
                    outputStream.WriteLine("C  Project: " + model.ProjectTitle);
                    outputStream.WriteLine("C");
                    outputStream.WriteLine("C  ISGWIE");
                    outputStream.WriteLine("C  gt.1 for on");
                    outputStream.WriteLine("C  DAGWZ :   Depth Active Groundwater");
                    outputStream.WriteLine("C  RNPOR :   Effective Porosity");
                    outputStream.WriteLine("C  RIFTRM :   Max infilt rate");
                    outputStream.WriteLine("C");
                    outputStream.WriteLine("C  DAGWZ   RNPOR    RIFTRM");
                    outputStream.WriteLine(" {0,7:d}", ISGWIE);
                    outputStream.WriteLine(" {0,7:G} {1,7:G} {2,9:G}", DAGWZ, RNPOR, RIFTRM);
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e);
            }
        }

        #endregion
    }

	/// <summary>
	/// A habitat type that also carries a time series in HSC.
	/// </summary>
	public class HSCType : HabitatType
    {
        public TimeSeriesData HSC;

        public HSCType()
        {
        }
    }

	/// <summary>
	/// Describes a habitat setting. ClassWQ starts at -1 while the other numeric fields start at
	/// zero.
	/// </summary>
	public class HabitatType
    {
        #region Properties

        public string Desc;

        public int iParam = 0;

        public EVRALIX.EFDC.Parameter.Parameter Par;

        public int Class = 0;

        public int ClassWQ = -1;

        public float Other = 0;

        public double vMin = 0.0f;
        public double vMax = 0.0f;

        public int KMin = 0;
        public int KMax = 0;
        public int Layer = 0;
        public bool ShowValues = false;

        #endregion

        public HabitatType()
        {
        }
    }
}
