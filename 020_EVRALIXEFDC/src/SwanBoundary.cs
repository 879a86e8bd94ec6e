#define CSHARP
// SwanBoundary Class
// Description:  An EFDC_Dser class to read, write, hold and modify SWAN boundary specification files.
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using System;
using System.Collections.Generic;

#region using statements
using System.Linq;
using System.IO;
#endregion

namespace EVRALIX.EFDC
{    /// <summary>
     /// SWAN data series class
     /// </summary>
    public class SwanDataSeries
    {
        /// <summary>
        /// Label for this dataset
        /// </summary>
        public string Name;

        /// <summary>
        /// Number of data locations
        /// </summary>
        public int Count;

        /// <summary>
        /// Reference date that the series times are counted from
        /// </summary>
        public DateTime BaseDate;

        /// <summary>
        /// Time
        /// </summary>
        public double[] Times;
        /// <summary>
        /// Wave height
        /// </summary>
        public float[] Heights;
        /// <summary>
        /// Wave Peak Period
        /// </summary>
        public float[] Periods;
        /// <summary>
        /// Wave Direction
        /// </summary>
        public float[] Directions;
        /// <summary>
        /// Wave Spectra (Spectral width, 1 narrow, 45 wide for frequency spread function)
        /// </summary>
        public float[] Spreadings;
        /// <summary>
        /// class constructor with defaults
        /// </summary>
        /// <param name="baseDate"></param>
        public SwanDataSeries(DateTime baseDate)
        {
            // The arrays and Count stay unset until ReadFromFile fills them.
            BaseDate = baseDate;
        }

        /// <summary>
        /// Empty FileName
        /// </summary>
        public string FileName = string.Empty;

        /// <summary>
        /// read the data series from a SWAN BCFILE file
        /// </summary>
        /// <param name="fileName"></param>
        public void ReadFromFile(string fileName)
        {
            try
            {
                // FileShare.ReadWrite lets the file be read while another process still holds it
                // open for writing.
                using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    // The first line is a header and is skipped; WriteToFile writes "TPAR" there,
                    // so a file written here reads back without losing a data row.
                    string s = sr.ReadLine();

                    string dateFormat = "yyyyMMdd.HHmmss";
                    string[] sA;
                    DateTime dtime;
                    float hs, tp, dir, dsp;

                    List<double> times = new List<double>();
                    List<float> his = new List<float>();
                    List<float> tps = new List<float>();
                    List<float> dirs = new List<float>();
                    List<float> dsps = new List<float>();
                    // Count is reset so a second read replaces the series rather than appending to
                    // it.
                    Count = 0;
                    while (!sr.EndOfStream)
                    {
                        s = sr.ReadLine();
                        sA = s.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        // Rows with fewer than five fields are ignored. A field that fails to
                        // parse is still stored, as zero, or as DateTime.MinValue for the time.
                        if (sA.Length > 4)
                        {
                             DateTime.TryParseExact(sA[0], dateFormat,System.Globalization.CultureInfo.InvariantCulture,System.Globalization.DateTimeStyles.None,out dtime);
                            float.TryParse(sA[1], out hs);
                            float.TryParse(sA[2], out tp);
                            float.TryParse(sA[3], out dir);
                            float.TryParse(sA[4], out dsp);
                            Count += 1;
                            // Times are kept as fractional days from BaseDate. A row stamped 12
                            // hours after BaseDate gives 0.5, and one stamped before it gives a
                            // negative value.
                            times.Add(dtime.Subtract(BaseDate).TotalDays);
                            his.Add(hs);
                            tps.Add(tp);
                            dirs.Add(dir);
                            dsps.Add(dsp);
                        }
                    }
                    // The arrays are replaced only after the whole file is read, so an exception
                    // part way through leaves the previous series in place.
                    Times = times.ToArray();
                    Heights = his.ToArray();
                    Periods = tps.ToArray();
                    Directions = dirs.ToArray();
                    Spreadings = dsps.ToArray();
                    this.FileName = fileName;
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

        /// <summary>
        /// write the series data to a SWAN boundary file
        /// </summary>
        /// <param name="fileName"></param>
        public void WriteToFile(string fileName)
        {
            try
            {
                // The file is created under the lower-cased name, while FileName keeps the casing
                // that was passed in.
                using (StreamWriter sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileName(fileName).ToLower())))
                {
                    sw.WriteLine("TPAR");
                    // Times are turned back into timestamps with AddDays, the reverse of
                    // ReadFromFile. Values are rounded to two decimals, so a reread can differ
                    // slightly from what was held.
                    for (int i = 0; i < Count; i++) sw.WriteLine("{0:yyyyMMdd.HHmmss} {1:F2} {2:F2} {3:F2} {4:F2}", BaseDate.AddDays(Times[i]), Heights[i], Periods[i], Directions[i], Spreadings[i]);
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
            // This runs even when writing failed, because the error is handled above rather than
            // rethrown.
            FileName = fileName;
        }
    }
    public class SwanBoundary
    {
        #region Swan Boundary Fields
        public string Name;
        /// <summary>
        /// Open Boundary Side, 1=North(Left), 2=East(Top), 3=South(Right), 4=West(Bottom), 5=Specified, 6=Free
        /// </summary>
        public int Side = 1;
        /// <summary>
        /// Boundary Type, 1=data series, 2=spectra files (unused)
        /// </summary>
        public int Kind;
        /// <summary>
        /// Start Boundary Index I
        /// </summary>
        public int M1 = 1;
        /// <summary>
        /// Start Boundary Index J
        /// </summary>
        public int N1 = 1;
        /// <summary>
        /// End Boundary Index I
        /// </summary>
        public int M2 = 1;
        /// <summary>
        /// End Boundary Index J
        /// </summary>
        public int N2 = 1;
        /// <summary>
        /// Start X Coordinate
        /// </summary>
        public float X1;
        /// <summary>
        /// Start Y Coordinate
        /// </summary>
        public float Y1;
        /// <summary>
        /// End X coordinate
        /// </summary>
        public float X2;
        /// <summary>
        /// End Y Coordinate
        /// </summary>
        public float Y2;
        /// <summary>
        /// Significant Wave Height
        /// </summary>
        public float Hs;
        /// <summary>
        /// Peak Wave Period
        /// </summary>
        public float Tp;
        /// <summary>
        /// Wave Direction
        /// </summary>
        public float Dm;
        /// <summary>
        /// Distance Markers
        /// </summary>
        public double[] Distance;
        public float[] Seq;
        public string[] FileNames;

        /// <summary>
        /// Boundary Length
        /// </summary>
        public double Length;
        private SwanDataSeries Data = null;

        private Model m_model;

        public SwanBoundary(Model model)
        {
            m_model = model;
            // Field initializers run before this body, so NumPnts is already 2 here and the arrays
            // get two entries.
            ArrayResize.Resize1D(ref FileNames, NumPnts);
            ArrayResize.Resize1D(ref Seq, NumPnts);
            ArrayResize.Resize1D(ref Distance, NumPnts);
            // Every Seq entry starts at 1.
            for (int i = 0; i < NumPnts; i++) Seq[i] = 1;
            // Length is still zero at this point, so the end marker starts at zero until Length
            // and Distance are set later.
            Distance[1] = Length;
        }

        public int Type = 1;
        public float Dsp = 20;
        public int NumPnts = 2;

        #endregion
        public override string ToString()
        {
            return this.Name;
        }
    }
}
