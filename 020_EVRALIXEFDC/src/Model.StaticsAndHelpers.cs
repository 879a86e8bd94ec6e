/*
 * Holds general Model helpers: static settings, identity overrides, a point lookup of bed
 * elevation, INI and timing-log I/O, vertical-layer and bed-temperature setup, a demo-mode check
 * and cleanup. DemoVersion and isEvralixWebsiteModel both call Demo_ComputeModelMetrics first.
 * They then pass the area, centroid and transport count to Is_EVRALIXModel_Example and, if that
 * fails, to Is_EVRALIXModel_TestCase. ReadTIMELOG refills the instance arrays CPUDesc and CPUTime
 * from a timing log. Dispose drops the references to the time-series and control tables, and the
 * finalizer runs it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using OpenTK.Mathematics;
using System.Text.Json;
using System.IO;
using System.Windows.Forms;
using Message = EVRALIX.Common.Message;
using Sentry;
using System.Security.AccessControl;
using System.Windows.Media.Effects;
using System.Xml.Serialization;
using DefaultShader = EVRALIX.OpenTKControl.Shaders.DefaultShader;
using EngineControl = EVRALIX.OpenTKControl.EngineControl;
using Point3 = EVRALIX.OpenTKControl.Graphics.Point3;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.Particle_Tracking;
using EVRALIX.OpenTKControl.Graphics;
using EVRALIX.SMS.FrameworkBase;
using EVRALIX.SMS.Vectors;
using EVRALIX.EFDC.OpenTK;
using EVRALIX.EFDC.WaveApproximation;

namespace EVRALIX.EFDC
{
    public partial class Model : IDisposable
    {
        #region STATIC VARIABLES
        /// <summary>
        /// Static, so one value is shared by every Model instance; the literal is a float, so the
        /// stored double carries float precision.
        /// </summary>
        public static double GSI = 9.8071f; // gravitaitional acceleration
        /// <summary>
        /// Static default unit system shared by all models until some code assigns another value.
        /// </summary>
        public static UnitSystem UnitSystemType = UnitSystem.English; 
        #endregion
        /// <summary>
        /// Explicit numbering, so casting a result to int gives 0 for WARNING, 1 for ERROR and 2
        /// for OK.
        /// </summary>
        public enum CheckEFDCDataResult
        {
            WARNING = 0, ERROR = 1, OK = 2
        };

        /// <summary>
        /// Returns the BELV of a cell whose Contains test accepts (x, y), or NaN when no cell
        /// contains the point.
        /// </summary>
        public float GetBottom(double x, double y)
        {
            float b = float.NaN;
            // Cells are tested in parallel, and state.Break stops new iterations from starting
            // once a containing cell is found.
            Parallel.ForEach(Grid.Cells, (cell, state) =>
            {
                if (cell.Contains(x, y))
                {
                    b = cell.BELV;
                    state.Break();
                }
            });
            // Still NaN here if the loop found no match, so callers must test with float.IsNaN
            // rather than compare values.
            return b;
        }

        /// <summary>
        /// Writes four key=value lines, each key preceded by Prefix, so several models can share
        /// one INI stream; for example, Prefix "M1_" gives "M1_RunID=...".
        /// </summary>
        public void WriteIniFile(StreamWriter fo, string Prefix)
        {
            // Prefix is joined into the format string itself, so it must not contain braces or
            // WriteLine will read them as placeholders.
            fo.WriteLine(Prefix + "RunID={0}", RunID);
            fo.WriteLine(Prefix + "Title={0}", RunTitle);
            fo.WriteLine(Prefix + "Project={0}", ProjectTitle);
            fo.WriteLine(Prefix + "Path={0}", originalFolder);
        }

        /// <summary>
        /// Identity is by ID alone: two Model objects with equal IDs compare equal whatever else
        /// differs.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is Model))
                return false;
            var v = (Model)obj;
            return this.ID.Equals(v.ID);
        }

        /// <summary>
        /// Hashes the same ID that Equals compares, so equal models land in the same hash bucket of
        /// a dictionary or set.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ID.GetHashCode();
        }

        /// <summary>
        /// Shows the run ID, so any display that calls ToString lists models by RunID.
        /// </summary>
        public override string ToString()
        {
           return RunID;
        }

        /// <summary>
        /// Parses a timing log into parallel arrays: CPUDesc[i] holds a label and CPUTime[i] the
        /// matching value, with the thread count at the index current when its line is read.
        /// </summary>
        public void ReadTIMELOG(string fileName, IODiagnostic diag)
        {
            // A missing file leaves CPUDesc and CPUTime as they were, because the reset below
            // comes after this return.
            if (!File.Exists(fileName))
                return;

            // The file that is opened is the name joined to WorkPath; if fileName is already
            // absolute, Path.Combine returns it unchanged.
            var fpath = Path.Combine(this.WorkPath, fileName);
            string str;
            string[] Sim = null;

            bool hasData = false;
            // Fresh arrays before parsing; a trigger line with the "***T" marker later replaces
            // them with 25-slot arrays.
            CPUDesc = new string[28];
            CPUTime = new string[28];

            try
            {
                using (StreamReader objReader = new StreamReader(new FileStream(fpath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    List<string> logInfo = new List<string>();
                    int LineN = 0;
                    while (!objReader.EndOfStream)
                    {
                        string sLine = objReader.ReadLine();
                        str = sLine.Trim();
                        logInfo.Add(sLine);
                        // Blank lines are skipped, but the last line is still processed even when
                        // it is blank.
                        if (!objReader.EndOfStream && string.IsNullOrEmpty(str))
                            continue;

                        try
                        {
                            // Parsing begins at the "Run used" summary line or a "***T" line; once
                            // hasData is set, every later line goes through this block.
                            if ((str.Contains("This EFDCPlus Run used") || str.Contains("***T")) || hasData)
                            {
                                // Sim holds the parts of the line between '=' signs; a line with
                                // two '=' gives three parts, which the timing branch below
                                // requires.
                                Sim = Regex.Split(str.Trim(), "=");
                                if (str.Contains("***T"))
                                {
                                    Sim = Regex.Split(str.Trim(), "=");
                                    // The arrays are replaced at the current LineN without
                                    // resetting it, so later entries keep counting from where they
                                    // were.
                                    CPUDesc = new string[25];
                                    CPUTime = new string[25];
                                    hasData = true;
                                    // Only a "***T" line of the form label = value stores the
                                    // thread count; hasData is set either way.
                                    if (Sim.Length == 2)
                                    {
                                        CPUDesc[LineN] = "Number of Threads Used";
                                        CPUTime[LineN] = Sim[1].Trim();
                                        hasData = true;
                                    }
                                }
                                else if (str.Contains("This EFDCPlus Run used"))
                                {
                                    // The thread count is the first run of digits after the first
                                    // "and"; for example, "...used 2.5 hours and 8 threads" gives
                                    // 8.
                                    int IndexT = str.IndexOf("and");
                                    int iDU = 0;
                                    // If no digits follow "and", hasData stays false and later
                                    // lines are ignored until a trigger line appears again.
                                    Match mDU = Regex.Match(str.Substring(IndexT + 3, str.Length - IndexT - 3), @"(\d+)");
                                    if (mDU.Success)
                                    {
                                        iDU = Utilities.ParseInt(mDU.Groups[1].Value, iDU);  
                                        CPUDesc[LineN] = "Number of Threads Used";
                                        CPUTime[LineN] = iDU.ToString();
                                        hasData = true;
                                    }
                                }

                                else if (Sim.Length > 2 & hasData)
                                {
                                    // Handles lines with two timings, "A = t1  B = t2". Sim[1] is
                                    // split on a double space, so sTime[0] is t1 and sTime[1] is
                                    // the second label B.
                                    string[] sTime = Regex.Split(Sim[1].Trim(), "  ");
                                    // LineN is advanced before writing, so timing pairs start at
                                    // index 1 after a thread count at 0; 25 slots allow 24 more
                                    // entries.
                                    if (Sim.Length > 1)
                                    {
                                        LineN = LineN + 1;
                                        // A third part longer than 10 characters is read as two
                                        // values separated by spaces or commas; the second is
                                        // stored under the fixed label "T Toxics =".
                                        if (Sim[2].Trim().Length > 10)
                                        {
                                            CPUDesc[LineN] = Sim[0] + "=";
                                            CPUTime[LineN] = sTime[0].Trim();
                                            LineN = LineN + 1;
                                            CPUDesc[LineN] = sTime[1] + "=";
                                            // Splits on any run of whitespace or commas, so "1.5,
                                            // 2.0" gives "1.5" and "2.0".
                                            sTime = Regex.Split(Sim[2].Trim(), @"[\s,]+");
                                            CPUTime[LineN] = sTime[0].Trim();
                                            LineN = LineN + 1;
                                            CPUDesc[LineN] = "T Toxics =";
                                            CPUTime[LineN] = sTime[1].Trim();
                                        }
                                        else
                                        {
                                            // Worked example: "A = 1.2  B = 3.4" gives Sim = ["A
                                            // ", " 1.2  B ", " 3.4"], so CPUDesc gets "A =" with
                                            // 1.2, then "B=" with 3.4.
                                            CPUDesc[LineN] = Sim[0] + "=";
                                            CPUTime[LineN] = sTime[0].Trim();
                                            LineN = LineN + 1;
                                            CPUDesc[LineN] = sTime[1] + "=";
                                            CPUTime[LineN] = Sim[2].Trim();
                                        }
                                    }

                                }
                            }

                        }
                        catch (Exception e)
                        {
                            // A line that fails to parse, for example one missing the second
                            // label, is written to the console and reading goes on with the next
                            // line.
                            Console.WriteLine("Error when reading the file <" + Path.GetFileName(fileName) + ">. " + e.Message);
                        }
                    }

                    if (logInfo.Count > 0)
                    {
                        logInfo.RemoveAt(logInfo.Count - 1);
                    }
                }
            }
            catch (Exception e)
            {
                // Only failures opening or reading the file reach here; they are shown through the
                // shared read/write error helper.
                CommonLib.ShowReadWriteFileError(fileName, e);
            }
        }

        public event EventHandler<EventArgs> OnChanged;

        #region METHODS
        /// <summary>
        /// Checks whether this is one of the provided example models
        /// The code is separated out so the DEMO mode can be easily removed
        /// </summary>
        private bool Is_EVRALIXModel_Example(double AREA, double Xc, double Yc, int nTran)
        {
            // Matches the model against fixed fingerprints: cell count, total area and centroid
            // each within 1, plus module on/off flags.
            bool isEVRALIXModel = false;

            // Without a grid there is nothing to compare, so the model is not treated as a
            // provided example.
            if (this.Grid == null) return isEVRALIXModel;

            // Each branch compares LC + 1 against the stored count, and the tolerance of 1 is
            // absolute, so large areas must agree almost exactly.
            if (Grid.LC + 1 == 694 && Math.Abs(AREA - 511.7) < 1 && Math.Abs(Xc - 43.1) < 1 && Math.Abs(Yc - 2.4) < 1 && nTran < 3 && IsTemperatureOn)
            {
                isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 511 && ((Math.Abs(AREA - 2.2803901185E+07) < 1) || (Math.Abs(AREA - 2.28027685E+07) < 1) || (Math.Abs(AREA - 2.28039620E+07) < 1) || (Math.Abs(AREA - 2.28039673E+07) < 1) || (Math.Abs(AREA - 2.280390001E+07) < 1)) && Math.Abs(Xc - 706994.2) < 1 && Math.Abs(Yc - 4.3219692E+06) < 1)
            {
                isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 2122 && Math.Abs(AREA - 1.7813396765E+09) < 1 && Math.Abs(Xc - 515392.6) < 1 && Math.Abs(Yc - 2.9781357E+06) < 1 && nTran < 3 && ISTRAN[2] > 0)
            {
                isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 2122 && Math.Abs(AREA - 1.78149153E+09) < 1 && Math.Abs(Xc - 515392.6) < 1 && Math.Abs(Yc - 2.97813643E+06) < 1 && nTran < 3 && ISTRAN[2] > 0)
            {
                isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 5061 && Math.Abs(AREA - 5.0837020E+06) < 1 && Math.Abs(Xc - 585315.3) < 1 && Math.Abs(Yc - 2.3279233E+06) < 1)
            {
                // When a branch checks module flags in a nested if, a geometry match with the
                // wrong flags ends the else-if chain and returns false; later branches are not
                // tried.
                if (!IsSalinityOn && IsTemperatureOn && !IsToxicsOn && IsSedimentOn && !IsWaterQualityOn)
                {
                    isEVRALIXModel = true;
                }
                else if (!IsSalinityOn && IsTemperatureOn && IsToxicsOn && IsSedimentOn && !IsWaterQualityOn) isEVRALIXModel = true;

            }
            else if (Grid.LC + 1 == 1697 && Math.Abs(AREA - 3.05774916E+07) < 1 && Math.Abs(Xc - 270676.5) < 1 && Math.Abs(Yc - 1673940) < 1)
            {
                if (IsSalinityOn && !IsTemperatureOn && !IsToxicsOn && IsSedimentOn && !IsWaterQualityOn)
                {
                    isEVRALIXModel = true;
                }
            }
            else if (Grid.LC + 1 == 2205 && Math.Abs(AREA - 58349470.5) < 1 && Math.Abs(Xc - 272291.2) < 1 && Math.Abs(Yc - 1674375.8) < 1)
            {
                if (IsSalinityOn && !IsTemperatureOn && !IsToxicsOn && IsSedimentOn && !IsWaterQualityOn)
                {
                    isEVRALIXModel = true;
                }
            }
            else if (Grid.LC + 1 == 2205 && Math.Abs(AREA - 58349835.5) < 1 && Math.Abs(Xc - 272291.27) < 1 && Math.Abs(Yc - 1674375.85) < 1)
            {
                if (IsSalinityOn && !IsTemperatureOn && !IsToxicsOn && IsSedimentOn && !IsWaterQualityOn)
                {
                    isEVRALIXModel = true;
                }
            }
            else if (Grid.LC == 2206 && Math.Abs(AREA - 5.762318767E+07) < 1 && Math.Abs(Xc - 272311.63) < 1 && Math.Abs(Yc - 1674333.02) < 1)
            {
                if (IsSalinityOn && !IsTemperatureOn && !IsToxicsOn && !IsWaterQualityOn)
                {
                    isEVRALIXModel = true;
                }
            }
            else if (Grid.LC + 1 == 1184 && Math.Abs(AREA - 99241721.2) < 1 && Math.Abs(Xc - 555227.9) < 1 && Math.Abs(Yc - 5271020.7) < 1)
            {
                if (!IsSalinityOn && IsTemperatureOn && !IsToxicsOn && !IsSedimentOn && !IsWaterQualityOn)
                {
                    isEVRALIXModel = true;
                }
            }
            else if (Grid.LC + 1 == 196 && Math.Abs(AREA - 53072870.1) < 1 && Math.Abs(Xc - 319953) < 1 && Math.Abs(Yc - 3931601.1) < 1)
            {
                if (!IsSalinityOn && IsTemperatureOn && !IsToxicsOn && IsCohesiveOn && !IsNoncohesiveOn && IsWaterQualityOn && !IsLPTOn) isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 101 && Math.Abs(AREA - 1525000) < 1 && Math.Abs(Xc - 15) < 1 && Math.Abs(Yc - 24752.4) < 1)
            {
                if (IsSalinityOn && IsTemperatureOn && !IsToxicsOn && IsCohesiveOn && !IsNoncohesiveOn && IsWaterQualityOn && !IsLPTOn) isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 357 && Math.Abs(AREA - 3560000) < 1 && Math.Abs(Xc - 373409.9) < 1 && Math.Abs(Yc - 3095891.3) < 1)
            {
                if (!IsSalinityOn && IsTemperatureOn && !IsToxicsOn && !IsSedimentOn && !IsWaterQualityOn && !IsLPTOn) isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 708 && Math.Abs(AREA - 1414000) < 1 && Math.Abs(Xc - 15028.7) < 1 && Math.Abs(Yc - 69.9) < 1)
            {
                if (!IsSalinityOn && !IsTemperatureOn && !IsToxicsOn && !IsSedimentOn && !IsWaterQualityOn && !IsLPTOn) isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 91 && Math.Abs(AREA - 6750) < 1 && Math.Abs(Xc - 222.5) < 1 && Math.Abs(Yc - 7.4) < 1)
            {
                if (!IsSalinityOn && !IsTemperatureOn && !IsToxicsOn && !IsSedimentOn && !IsWaterQualityOn && !IsLPTOn) isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 1829 && (Math.Abs(AREA - 47572313.5) < 1 || Math.Abs(AREA - 47572344.9) < 1) && Math.Abs(Xc - 498367.9) < 1 && Math.Abs(Yc - 3412080.8) < 1 && !IsSalinityOn && !IsTemperatureOn && !IsToxicsOn && !IsSedimentOn && !IsWaterQualityOn && !IsLPTOn)
            {
                isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 356 && Math.Abs(AREA - 3550000) < 1 && Math.Abs(Xc - 373407.8) < 1 && Math.Abs(Yc - 3095861.7) < 1)
            {
                if (!IsSalinityOn && !IsToxicsOn && !IsSedimentOn) isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 1184 && Math.Abs(AREA - 99242107.71) < 1 && Math.Abs(Xc - 555227.9) < 1 && Math.Abs(Yc - 5271020.95) < 1)
            {
                if (!IsSalinityOn && IsTemperatureOn && !IsToxicsOn && !IsSedimentOn && !IsWaterQualityOn && !IsLPTOn)
                {
                    isEVRALIXModel = true;
                }
                else if (!IsSalinityOn && IsTemperatureOn && !IsToxicsOn && !IsCohesiveOn && !IsNoncohesiveOn && !IsWaterQualityOn && IsLPTOn)
                {
                    isEVRALIXModel = true;
                }
            }
            else if (Grid.LC + 1 == 5905 && Math.Abs(AREA - 147600) < 1 && Math.Abs(Xc - 1251.6) < 1 && Math.Abs(Yc - 1149.8) < 1)
            {
                if (!IsSalinityOn && !IsTemperatureOn && !IsToxicsOn && !IsSedimentOn && !IsWaterQualityOn && !IsLPTOn) isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 401 && Math.Abs(AREA - 1.9) < 1 && Math.Abs(Xc - 0.9) < 1 && Math.Abs(Yc - 0.4) < 1)
            {
                if (IsSalinityOn && !IsTemperatureOn && !IsToxicsOn && !IsSedimentOn && !IsWaterQualityOn && !IsLPTOn) isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 957 && Math.Abs(AREA - 95600) < 1 && Math.Abs(Xc - 248.1) < 1 && Math.Abs(Yc - 136.8) < 1)
            {
                if (!IsSalinityOn && !IsTemperatureOn && !IsToxicsOn && !IsSedimentOn && !IsWaterQualityOn && IsLPTOn) isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 3825 && Math.Abs(AREA - 95600) < 1 && Math.Abs(Xc - 248.3) < 1 && Math.Abs(Yc - 136.9) < 1)
            {
                if (!IsSalinityOn && !IsTemperatureOn && !IsToxicsOn && !IsSedimentOn && !IsWaterQualityOn && IsLPTOn) isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 81 && Math.Abs(AREA - 248378.8) < 1 && Math.Abs(Xc - 84685.4) < 1 && Math.Abs(Yc - 0) < 1)
            {
                if (!IsSalinityOn && !IsTemperatureOn && IsToxicsOn && IsSedimentOn && !IsWaterQualityOn && !IsLPTOn) isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 34 && Math.Abs(AREA - 7.9) < 1 && Math.Abs(Xc - 6.5) < 1 && Math.Abs(Yc - 0.29) < 1)
            {
                if (!IsSalinityOn && !IsTemperatureOn && !IsToxicsOn && IsCohesiveOn && !IsNoncohesiveOn && !IsWaterQualityOn && !IsLPTOn) isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 303 && Math.Abs(AREA - 36.1) < 1 && Math.Abs(Xc - 17.7) < 1 && Math.Abs(Yc - 0.49) < 1)
            {
                if (!IsSalinityOn && !IsTemperatureOn && IsToxicsOn && IsCohesiveOn && !IsNoncohesiveOn && !IsWaterQualityOn && !IsLPTOn) isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 896 && Math.Abs(AREA - 17900000) < 1 && Math.Abs(Xc - 6282) < 1 && Math.Abs(Yc - 1492) < 1)
            {
                if (!IsSalinityOn && !IsTemperatureOn && !IsToxicsOn && !IsCohesiveOn && !IsNoncohesiveOn && !IsWaterQualityOn && !IsLPTOn) isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 5899 && Math.Abs(AREA - 3367996.4) < 1 && Math.Abs(Xc - 473934.9) < 1 && Math.Abs(Yc - 6301287) < 1)
            {
                if (!IsSalinityOn && !IsTemperatureOn && !IsToxicsOn && !IsCohesiveOn && !IsNoncohesiveOn && !IsWaterQualityOn && !IsLPTOn) isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 4003 && Math.Abs(AREA - 509668269.64) < 1 && Math.Abs(Xc - 398599.4) < 1 && Math.Abs(Yc - 2934727.39) < 1)
            {
                if (IsSalinityOn && IsTemperatureOn && !IsToxicsOn && !IsCohesiveOn && !IsNoncohesiveOn && !IsWaterQualityOn && !IsLPTOn) isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 3367 && Math.Abs(AREA - 41082801.63) < 1 && Math.Abs(Xc - 407202.09) < 1 && Math.Abs(Yc - 2938734.42) < 1)
            {
                if (IsSalinityOn && IsTemperatureOn && !IsToxicsOn && !IsCohesiveOn && !IsNoncohesiveOn && !IsWaterQualityOn && !IsLPTOn) isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 3373 && Math.Abs(AREA - 15867456927.47) < 1 && Math.Abs(Xc - 523615.88) < 1 && Math.Abs(Yc - 2773762.27) < 1)
            {
                if (IsSalinityOn && !IsTemperatureOn && !IsToxicsOn && !IsCohesiveOn && !IsNoncohesiveOn && !IsWaterQualityOn && !IsLPTOn) isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 6001 && Math.Abs(AREA - 600000) < 1 && Math.Abs(Xc - 1499.75) < 1 && Math.Abs(Yc - 99.98) < 1)
            {
                if (!IsSalinityOn && !IsTemperatureOn && !IsToxicsOn && IsCohesiveOn && !IsNoncohesiveOn && !IsWaterQualityOn && !IsLPTOn) isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 9034 && Math.Abs(AREA - 241200682.60595703) < 1 && Math.Abs(Xc - 574443.8022119752) < 1 && Math.Abs(Yc - 2333028.8651454346) < 1 && !IsSalinityOn && !IsTemperatureOn && !IsToxicsOn && !IsCohesiveOn && !IsNoncohesiveOn && !IsWaterQualityOn && !IsLPTOn)
            {
                isEVRALIXModel = true;
            }
            // False unless one branch's geometry and its flag test both matched.
            return isEVRALIXModel;
        }



        /// <summary>
        /// Same fingerprint scheme as Is_EVRALIXModel_Example but with a separate list and no
        /// transport count; it is tried only after that check fails.
        /// </summary>
        private bool Is_EVRALIXModel_TestCase(double AREA, double Xc, double Yc)
        {
            bool isEVRALIXModel = false;

            if (this.Grid == null) return isEVRALIXModel;

            if (Grid.LC + 1 == 2783 && Math.Abs(AREA - 6.02) < 1 && Math.Abs(Xc - 2.2) < 1 && Math.Abs(Yc - 1.2) < 1)
            {
                if (!IsSalinityOn && !IsTemperatureOn && !IsToxicsOn && !IsSedimentOn && !IsWaterQualityOn && !IsLPTOn) isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 101 && Math.Abs(AREA - 50000) < 1 && Math.Abs(Xc - 2475.2) < 1 && Math.Abs(Yc - 4.9) < 1)
            {
                if (!IsSalinityOn && !IsTemperatureOn && !IsToxicsOn && !IsSedimentOn && !IsWaterQualityOn && !IsLPTOn) isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 3007 && Math.Abs(AREA - 115602.3) < 1 && Math.Abs(Xc - 517877.7) < 1 && Math.Abs(Yc - 5408924.7) < 1)
            {
                if (!IsSalinityOn && !IsTemperatureOn && !IsToxicsOn && !IsSedimentOn && !IsWaterQualityOn && !IsLPTOn) isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 4847 && Math.Abs(AREA - 115534.5) < 1 && Math.Abs(Xc - 517973.6) < 1 && Math.Abs(Yc - 5409650.1) < 1)
            {
                if (!IsSalinityOn && !IsTemperatureOn && !IsToxicsOn && !IsSedimentOn && !IsWaterQualityOn && !IsLPTOn) isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 1981 && Math.Abs(AREA - 19.8) < 1 && Math.Abs(Xc - 16.4) < 1 && Math.Abs(Yc - 0.2) < 1)
            {
                if (!IsSalinityOn && !IsTemperatureOn && !IsToxicsOn && !IsSedimentOn && !IsWaterQualityOn && !IsLPTOn) isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 302 && Math.Abs(AREA - 35.2) < 1 && Math.Abs(Xc - 4.9) < 1 && Math.Abs(Yc - 0.3) < 1)
            {
                if (!IsSalinityOn && !IsTemperatureOn && !IsToxicsOn && !IsCohesiveOn && IsNoncohesiveOn && !IsWaterQualityOn && !IsLPTOn)
                {
                    isEVRALIXModel = true;
                }
                else if (!IsSalinityOn && !IsTemperatureOn && !IsToxicsOn && !IsCohesiveOn && !IsNoncohesiveOn && !IsWaterQualityOn && !IsLPTOn) isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 303 && Math.Abs(AREA - 36.1) < 1 && Math.Abs(Xc - 4.9) < 1 && Math.Abs(Yc - 0.35) < 1)
            {
                if (!IsSalinityOn && !IsTemperatureOn && !IsToxicsOn && IsCohesiveOn && !IsNoncohesiveOn && !IsWaterQualityOn && !IsLPTOn) isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 2751 && Math.Abs(AREA - 70.3) < 1 && Math.Abs(Xc - 8.7) < 1 && Math.Abs(Yc - 1.9) < 1)
            {
                if (!IsSalinityOn && !IsTemperatureOn && !IsToxicsOn && !IsSedimentOn && !IsWaterQualityOn && !IsLPTOn) isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 40 && Math.Abs(AREA - 1858428.02) < 1 && Math.Abs(Xc - 14.6) < 1 && Math.Abs(Yc - 191155.09) < 1)
            {
                if (IsSalinityOn && IsTemperatureOn && !IsToxicsOn && !IsSedimentOn && !IsWaterQualityOn && !IsLPTOn)
                {
                    isEVRALIXModel = true;
                }
                else if (!IsSalinityOn && !IsTemperatureOn && !IsToxicsOn && !IsSedimentOn && !IsWaterQualityOn && !IsLPTOn) isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 145 && Math.Abs(AREA - 144000000) < 1 && Math.Abs(Xc - 5958.62) < 1 && Math.Abs(Yc - 5958.62) < 1)
            {
                if (!IsSalinityOn && !IsTemperatureOn && !IsToxicsOn && !IsSedimentOn && !IsWaterQualityOn && IsLPTOn) isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 4 && Math.Abs(AREA - 21414.11) < 1 && Math.Abs(Xc - 158.85) < 1 && Math.Abs(Yc - 52.95) < 1 && !IsSalinityOn && IsTemperatureOn && !IsToxicsOn && !IsSedimentOn && IsWaterQualityOn && !IsLPTOn)
            {
                isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 4 && Math.Abs(AREA - 21413.81) < 1 && Math.Abs(Xc - 90.8) < 1 && Math.Abs(Yc - 159.07) < 1 && !IsSalinityOn && IsTemperatureOn && !IsToxicsOn && !IsSedimentOn && IsWaterQualityOn && !IsLPTOn)
            {
                isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 10201 && Math.Abs(AREA - 25.5) < 1 && Math.Abs(Xc - 12.75) < 1 && Math.Abs(Yc - 0.5) < 1 && !IsSalinityOn && !IsTemperatureOn && !IsToxicsOn && !IsSedimentOn && !IsWaterQualityOn && !IsLPTOn)
            {
                isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 4 && Math.Abs(AREA - 30000) < 1 && Math.Abs(Xc - 112.5) < 1 && Math.Abs(Yc - 37.5) < 1 && IsSalinityOn && IsTemperatureOn && !IsToxicsOn && !IsSedimentOn && IsWaterQualityOn && !IsLPTOn)
            {
                isEVRALIXModel = true;
            }
            else if (Grid.LC + 1 == 977 && Math.Abs(AREA - 3172000) < 1 && Math.Abs(Xc - 397341.41) < 1 && Math.Abs(Yc - 5022958.79) < 1 && !IsSalinityOn && IsTemperatureOn && !IsToxicsOn && !IsSedimentOn && IsWaterQualityOn && !IsLPTOn)
            {
                isEVRALIXModel = true;
            }
            return isEVRALIXModel;
        }


        /// <summary>
        /// Computes the metrics the fingerprint checks compare: total area from DX * DY summed over
        /// non-null cells, a centroid, and the sum of ISTRAN.
        /// </summary>
        private void Demo_ComputeModelMetrics(out double AREA, out double Xc, out double Yc, out int nTran)
        {
            int n = 0;
            AREA = 0;
            Xc = 0;
            Yc = 0;
            nTran = 0;
            try
            {
                // Only indices 0 to LC - 1 are visited; null entries are skipped and do not count
                // toward n.
                for (int i = 0; i < Grid.LC; i++)
                {
                    var c = Grid.Cells[i];
                    if (c != null)
                    {
                        n++;
                        AREA = AREA + c.DX * c.DY;
                        Xc = Xc + c.Xc;
                        Yc = Yc + c.Yc;
                    }
                }
                // Sums are divided by n + 1, not n. For example, two cells with Xc 10 and 20 give
                // 30 / 3 = 10; with one cell the sum is returned undivided.
                if (n > 1)
                {
                    Xc = Xc / (n + 1);
                    Yc = Yc / (n + 1);
                }
                // Adds ISTRAN[1] through ISTRAN[8]; index 0 is not counted, so nTran counts
                // switched-on transport flags only if each is 0 or 1.
                for (int i = 1; i < 9; i++)
                {
                    nTran = nTran + this.ISTRAN[i];
                }
            }
            catch (Exception ex)
            {
                // A failure is reported to Sentry and the outputs keep whatever partial sums they
                // held, so the later comparisons use those values.
                SentrySdk.CaptureException(ex);
            }

        }

        /// <summary>
        /// Always overwrites info with the computed metrics, for use in reporting, and returns true
        /// if either fingerprint list matches.
        /// </summary>
        public bool isEvralixWebsiteModel(ref string info)
        {
            Demo_ComputeModelMetrics(out double AREA, out double Xc, out double Yc, out int nTran);
            // Reports Grid.LC as it stands, while the fingerprint tests compare LC + 1.
            info = string.Format("Cells={0}; AREA={1}; (Xc,Yc)=({2},{3}); nTran={4}", this.Grid.LC, AREA, Xc, Yc, nTran);

            if (Is_EVRALIXModel_Example(AREA, Xc, Yc, nTran)) return true;
            if (Is_EVRALIXModel_TestCase(AREA, Xc, Yc)) return true;

            return false;
        }

        /// <summary>
        /// Returns 2 for a matched provided model, 1 for a small model within the limits, and 3
        /// otherwise; msg always receives the matching text.
        /// </summary>
        public int DemoVersion(out string msg, bool showMsg)
        {
            bool isEVRALIXModel = false;
            int DemoMode = 0;
            Demo_ComputeModelMetrics(out double AREA, out double Xc, out double Yc, out int nTran);

            // Always true at this point, so the example list is always checked before the
            // test-case list.
            if (!isEVRALIXModel)
            {
                isEVRALIXModel = Is_EVRALIXModel_Example(AREA, Xc, Yc, nTran);
            }
            if (!isEVRALIXModel)
            {
                isEVRALIXModel = Is_EVRALIXModel_TestCase(AREA, Xc, Yc);
            }

            if (isEVRALIXModel)
            {
                DemoMode = 2;
                msg = "You are currently using the DEMO mode of EFDC+ Explorer. The current model is limited to: EVRALIX Provided Demonstration Models";
            }
            else if (Grid.LC < 300 && ISTRAN[2] == 0 && ISTRAN[5] == 0 && ISTRAN[6] == 0 && ISTRAN[7] == 0 && ISTRAN[8] == 0 && this.LPTModule != null && LPTModule.Drifters != null && LPTModule.Drifters.Count <= 10)
            {
                // Mode 1 needs fewer than 300 cells, ISTRAN 2 and 5 to 8 all zero, and an LPT
                // module with a drifter list of at most 10.
                DemoMode = 1;
                msg = "You are currently using the DEMO mode of EFDC+ Explorer. The current model is limited to: 300 Active Cells with only Salinity and/or Dye";
            }
            else
            {
                // Any model that neither matches a fingerprint nor meets the small-model limits
                // gets mode 3.
                DemoMode = 3;
                msg = "You are currently using the DEMO mode of EFDC+ Explorer which does not allow saving the model\n";
            }
            // The contact text is appended in all three modes, after the mode-specific line.
            msg += "\n\nContact EVRALIX to obtain an unrestricted licensed version of EFDC+ Explorer at https://www.vendor.example";
            // With showMsg false the caller gets only the code and text, and no dialog blocks.
            if (showMsg)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(msg, "EEMS", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return DemoMode;
        }


        /// <summary>
        /// Appends to m_objects with no check here for null or repeated objects.
        /// </summary>
        public void AddObject(object obj)
        {
            m_objects.Add(obj);
        }

        /// <summary>
        /// Sets each cell's ZScale, iGVC and KL from the grid's vertical scheme and records the
        /// chosen scheme in HydroModule.ISETGVC.
        /// </summary>
        public void InitializeGVC()
        {
            if (Grid.IGRIDV == 0)//sigma layering
            {
                foreach (var c in Grid.Cells)
                {
                    c.ZScale = 1f;
                    c.iGVC = 2;
                    c.KL = 1;
                }
                HydroModule.ISETGVC = 1;
            }
            else
            {
                // In the non-sigma case ZScale depends on how many of the KC layers a cell keeps,
                // starting from its KL.
                foreach (var c in Grid.Cells)
                {
                    // KL of 0 is raised to 1, but ZScale and iGVC are left as they were for that
                    // cell.
                    if (c.KL == 0)
                    {
                        c.KL = 1;
                    }
                    else if (c.KL != 1)
                    {
                        // The division is done in floating point, so it keeps the fraction;
                        // for example, KC = 10 and KL = 4 give 10 / 7 = 1.43.
                        c.ZScale = (float)Grid.KC / (Grid.KC - c.KL + 1);
                        c.iGVC = 1;
                    }
                    else
                    {
                        // A cell with KL of 1 uses all layers, so it gets the same settings as in
                        // the sigma case.
                        c.ZScale = 1f;
                        c.iGVC = 2;
                    }
                }
                // ISETGVC is 0 here and 1 in the sigma branch, so it records which scheme was
                // applied.
                HydroModule.ISETGVC = 0;
            }
        }

        /// <summary>
        /// Fills the bed temperature array for every cell with TBed and sets each bed thickness;
        /// the array shape depends on IsEFDC_GVC.
        /// </summary>
        public void SetTEMPB(double TBed)
        {
            float thick;
            // The thickness comes from TEMTHKO when NASER > 0, taken as an absolute value so a
            // negative setting still gives a positive thickness; otherwise it is 10.
            if (this.NASER > 0)
                thick = Math.Abs(this.AtmModule.TEMTHKO);
            else
                thick = 10;
            // With GVC the bed temperature has KBH rows, one per bed layer; otherwise it has one
            // row of Grid.LC entries.
            if (IsEFDC_GVC)
            {
                ArrayResize.Resize2D(ref this.AtmModule.TBed, KBH, Grid.LC);
                for (int k = 0; k < KBH; k++)
                {
                    for (int m = 0; m < Grid.LC; m++)
                    {
                        if (this.AtmModule.TBed != null)
                            this.AtmModule.TBed[k][m] = (float)TBed;
                        // TBedThk is per cell, so this write repeats the same value once for each
                        // k.
                        if (this.AtmModule.TBedThk != null)
                            this.AtmModule.TBedThk[m] = thick;
                    }
                }
            }
            else
            {
                // Resized to a single row so that row 0 holds one temperature per cell.
                ArrayResize.Resize2D(ref this.AtmModule.TBed, 1, Grid.LC);
                for (int m = 0; m < Grid.LC; m++)
                {
                    if (this.AtmModule.TBed != null)
                        this.AtmModule.TBed[0][m] = (float)TBed;
                    // Writing to TBedThk stops at its length, so a shorter thickness array leaves
                    // later cells unset instead of throwing.
                    if (this.AtmModule.TBedThk != null && m < this.AtmModule.TBedThk.Length)
                        this.AtmModule.TBedThk[m] = thick;
                }
            }
        }

        /// <summary>
        /// Dispose is called through this destructor
        /// </summary>
        ~Model()
        {
            // Runs Dispose on the finalizer thread when the object is collected, even if Dispose
            // was already called.
            Dispose();
        }

        /// <summary>
        /// Only sets the series and table references to null, so calling it more than once does no
        /// harm.
        /// </summary>
        public void Dispose()
        {
            PSER = null;
            QSER = null;
            QWRSR = null;
            SSER = null;
            TSER = null;
            SFLSR = null;
            DSER = null;
            TXSER = null;
            TXDRY = null;
            TXWET = null;
            SDSER = null;
            SNSER = null;
            GWSER = null;
            HARSER = null;
            Tides = null;
            FLOWTABLE = null;
            QCTLSER = null;
            HYDSTR = null;
            QCTRULES = null;
        }
        #endregion

    }

}
