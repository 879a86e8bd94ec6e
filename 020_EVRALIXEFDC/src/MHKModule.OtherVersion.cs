/*
 * Manages the list of MHK device types and the grid cells that use them, and reads and writes them
 * in the MHK.INP text layout. ReadFromFile parses a header line, one line per device type and a
 * trailing turbulence-coefficient line into Devices and the module's flags; WriteToFile emits the
 * same layout behind '*' comment lines so the two round-trip. CheckQA rebuilds Cells from the
 * model grid, treating a grid cell's Veg value above 90 as a one-based device index (Veg - 90). A
 * missing input file instead triggers ResetVeg, which clears those Veg markers and turns MHK off
 * on the model.
 */
using EVRALIX.Common.SystemHelpers;
using System.IO;
using System.Globalization;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace EVRALIX.EFDC
{
    // class MHK
    public class MHKModule
    {

        private Model m_model = null;
        /// <summary>
        /// Derived from Devices, so it always equals the number of device rows WriteToFile writes
        /// and is the upper bound CheckQA accepts for a device index.
        /// </summary>
        public int MHKCount { get { return Devices.Count; } }
        public int MHKCells { get { return Cells.Count; } }
        public bool IsUse;
        /// <summary>
        /// These defaults survive a read whenever the file omits a value or it fails to parse,
        /// because ReadFromFile assigns only on a successful TryParse.
        /// </summary>
        public int FlagPwr = 1;
        public int Upstream = 1;
        public int OutputFlag;
        public float BetaP = 0.05f;
        public float BetaD = 2.5f;
        public float CE4MHK = 10;
        public float PBCoef;

        public string FileName = null;
        public bool UseDeviceSettings = false;

        public List<MHKDevice> Devices = new List<MHKDevice>();
        public List<MHKCell> Cells = new List<MHKCell>();

        /// <summary>
        /// Both display models are loaded from a Resources folder under the application base
        /// directory; the turbine starts visible and the support hidden.
        /// </summary>
        public MHKObject Turbine = new MHKObject(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Resources", "turbine.dae"), true);
        public MHKObject Support = new MHKObject(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Resources", "turbine_support.dae"), false);

        public MHKModule(Model model)
        {
            m_model = model;
        }

        /// <summary>
        /// Copies identity, position and bed elevation from the grid cell into a new entry; there
        /// is no duplicate check, so calling it twice for one cell adds two entries.
        /// </summary>
        public void AddCell(Cell gc, int type)
        {
            MHKCell cell = new MHKCell();
            cell.I = gc.Col;
            cell.J = gc.Row;
            cell.L = gc.ID;
            cell.X = gc.Xc;
            cell.Y = gc.Yc;
            cell.Z = gc.BELV;
            cell.Type = type;
            Cells.Add(cell);
        }

        public void CheckQA()
        {
            // Without a model there is no grid to scan, so Cells is left as it was.
            if (m_model == null)
            {
                return;
            }

            // Cells is rebuilt from scratch on each call so it mirrors the grid's current Veg
            // values rather than accumulating.
            this.Cells.Clear();
            foreach (Cell cell in this.m_model.Grid.Cells)
            {
                if (cell.Veg > 90)
                {
                    // The index is one-based: Veg 91 maps to device type 1 and Veg 92 to type 2;
                    // with 3 devices, Veg 94 gives 4, which exceeds MHKCount and is reported and
                    // skipped.
                    int n = cell.Veg - 90;
                    if (n > this.MHKCount)
                    {
                        System.Console.WriteLine($"Error: Invalid MHK device type index {n} in grid cell ({cell.Col }, {cell.Row})");
                        continue;
                    }
                    AddCell(cell, n);
                }

            }

        }


        // Read from file
        public void ReadFromFile(string fileName)
        {
            // A missing file means no MHK data, so grid markers are cleared and MHK is switched
            // off rather than leaving device cells pointing at types that were never loaded.
            if (!File.Exists(fileName))
            {
                ResetVeg();
                return;
            }


            string line;
            string[] items;
            // n stays 0 unless the header supplies a parsable count, in which case no device rows
            // are read.
            int n = 0;
            int i;
            int iFlag = 0;
            float w;

            // open file and read all lines
            using (StreamReader sr = new StreamReader(fileName))
            {
                while (!sr.EndOfStream)
                {
                    line = sr.ReadLine();
                    // Lines starting with C, * or ! are comments; the first other line is treated
                    // as the header, and everything after it is consumed positionally within the
                    // same pass.
                    if (line.StartsWith("C") || line.StartsWith("*") || line.StartsWith("!"))
                    { continue; }
                    if (iFlag != 0)
                    {
                        break;
                    }
                    iFlag += 1;

                    // Fields are split on any run of whitespace or commas, so "2, 1 1 0" yields
                    // four items.
                    items = Regex.Split(line.Trim(), @"[\s,]+");
                    // All four header fields must be present; with fewer, FlagPwr, Upstream and
                    // OutputFlag keep their defaults and n stays 0.
                    if (items.Length > 3)
                    {
                        if (int.TryParse(items[0], out i))
                        {
                            n = i;
                        }
                        if (int.TryParse(items[1], out i))
                        {
                            FlagPwr = i;
                        }
                        if (int.TryParse(items[2], out i))
                        {
                            Upstream = i;
                        }
                        if (int.TryParse(items[3], out i))
                        {
                            OutputFlag = i;
                        }
                    }

                    // Exactly n following lines are read as device rows, with no comment skipping
                    // between them, so the header count must match the rows that follow.
                    for (i = 0; i < n; i++)
                    {
                        line = sr.ReadLine().Trim();
                        // Text after '!' becomes the device ID, matching the " ! {ID}" suffix that
                        // WriteToFile appends to each device row.
                        int index = line.IndexOf("!");
                        string id;
                        // index > 0 excludes both a missing '!' and one in the first column; those
                        // rows get a one-based default name such as "Device 1".
                        if (index > 0)
                        {
                            id = line.Substring(index + 1).Trim();
                            // index - 1 also drops the character just before '!', which in written
                            // files is the separating space.
                            line = line.Substring(0, index - 1);
                        }
                        else
                        {
                            id = string.Format("Device {0}", (i + 1));
                        }
                        items = Regex.Split(line.Trim(), @"[\s,]+");
                        // A row with fewer than eleven fields is dropped entirely, so Devices can
                        // end up shorter than the header count.
                        if (items.Length > 10)
                        {
                            MHKDevice device = new MHKDevice();
                            device.ID = id;
                            // Each field replaces the MHKDevice default only when it parses; for
                            // example a non-numeric CTMHK entry leaves it at 0.8.
                            if (float.TryParse(items[0], out w))
                            {
                                device.WIDTHMHK = w;
                            }
                            if (float.TryParse(items[1], out w))
                            {
                                device.WIDTHSUP = w;
                            }
                            if (float.TryParse(items[2], out w))
                            {
                                device.BOFFMHK = w;
                            }
                            if (float.TryParse(items[3], out w))
                            {
                                device.BOFFSUP = w;
                            }
                            if (float.TryParse(items[4], out w))
                            {
                                device.TOFFMHK = w;
                            }
                            if (float.TryParse(items[5], out w))
                            {
                                device.TOFFSUP = w;
                            }
                            if (float.TryParse(items[6], out w))
                            {
                                device.CTMHK = w;
                            }
                            if (float.TryParse(items[7], out w))
                            {
                                device.CDSUP = w;
                            }
                            if (float.TryParse(items[8], out w))
                            {
                                device.VMinCut = w;
                            }
                            if (float.TryParse(items[9], out w))
                            {
                                device.VMaxCut = w;
                            }
                            if (float.TryParse(items[10], out w))
                            {
                                device.DenMHK = w;
                            }
                            Devices.Add(device);
                        }

                    }

                    // After the device rows, the first read skips one line (the BETAMHK_P comment
                    // header in written files) and the second is taken as the coefficient line.
                    line = sr.ReadLine();
                    line = sr.ReadLine();
                    line = line.Trim();
                    items = Regex.Split(line, @"[\s,]+");
                    // All four coefficients must be present; otherwise BetaP, BetaD, CE4MHK and
                    // PBCoef keep their current values.
                    if (items.Length > 3)
                    {
                        if (float.TryParse(items[0], out w))
                        {
                            BetaP = w;
                        }
                        if (float.TryParse(items[1], out w))
                        {
                            BetaD = w;
                        }
                        if (float.TryParse(items[2], out w))
                        {
                            CE4MHK = w;
                        }
                        if (float.TryParse(items[3], out w))
                        {
                            PBCoef = w;
                        }
                    }
                    // Only one header, device and coefficient block is processed; the rest of the
                    // file, such as the END OF DATA line, is never read.
                    break;
                }
            }
        }

        // Write
        public void WriteToFile(string fileName)
        {
            // Overwrites fileName; every descriptive line starts with '*' so ReadFromFile skips it
            // and lands on the header values line.
            using (StreamWriter sw = new StreamWriter(fileName))
            {
                // m_model must be set here, since its EEVersion is written into the first line.
                sw.WriteLine("*  MHK.INP file, Generated by EVRALIX's EFDC+ EXPLORER:  " + m_model.EEVersion);
                sw.WriteLine("*");
                sw.WriteLine("*  NMHKTYPE  : the number of MHK types");
                sw.WriteLine("*  NFLAGPWR  : a flag to indicate power curve calculation type (1=calculate from ~cube of velocity, 2=user-defined power curve)");
                sw.WriteLine("*  UPSTREAM  : a flag to indicate if you use the velocity in the cell of the MHK (0) or upstream of it (1)");
                sw.WriteLine("*  OUTPUTFLAG: output flag");
                sw.WriteLine("*");
                sw.WriteLine("*  If NFLAGPWR=1 then input NMHKTYPE lines of the following variables:");
                sw.WriteLine("*  WIDTHMHK  : the width of MHK device type");
                sw.WriteLine("*  WIDTHSUP  : the width of MHK support structure type");
                sw.WriteLine("*  BOFFMHK   : the bottom offset of the MHK device type (how far from the bottom)");
                sw.WriteLine("*  BOFFSUP   : the bottom offset of the MHK support structure type");
                sw.WriteLine("*  TOFFMHK   : the top offset of the MHK device type");
                sw.WriteLine("*  TOFFSUP   : the top offset of the MHK support structure type");
                sw.WriteLine("*  CTMHK     : the thrust coefficient of MHK device type");
                sw.WriteLine("*  CDSUP     : the coefficient of power dissipation of MHK support structure type");
                sw.WriteLine("*  VMINCUT   : the minimum velocity cut-in for MHK device type power curve");
                sw.WriteLine("*  VMAXCUT   : the maximum velocity cut-out for MHK device type power curve");
                sw.WriteLine("*  DENMHK    : the number of MHK devices in a cell");
                sw.WriteLine("*");
                sw.WriteLine("*  If NFLAGPWR=2 then input NMHKTYPE entries of the following variables:");
                sw.WriteLine("*  NPWRCRV   : the number of points on user-defined power curve, by device type");
                sw.WriteLine("*  VPWRCRV   : the velocity value on user-defined power curve");
                sw.WriteLine("*  PPWRCRV   : the corresponding power dissipation value on user-defined power curve");
                sw.WriteLine("*");
                sw.WriteLine("* NMHKTYPE NFLAGPWR UPSTREAM OUTPUTFLAG");
                sw.WriteLine("*   (-)       (-)     (-)        (-)");
                sw.WriteLine("* WIDTHMHK WIDTHSUP BOFFMHK BOFFSUP TOFFMHK TOFFSUP CTMHK CDSUP VMINCUT VMAXCUT DENMHK");
                sw.WriteLine("*   (m)      (m)      (m)     (m)     (m)     (m)    (-)   (-)   (m/s)   (m/s)    (-)");
                // NMHKTYPE is written from Devices.Count, so it always matches the number of
                // device rows that follow.
                sw.WriteLine("    {0,7} {1,7} {2,7} {3,7}", MHKCount, FlagPwr, Upstream, OutputFlag);
                for (int i = 0; i < MHKCount; i++)
                {
                    MHKDevice device = Devices[i];
                    // InvariantCulture fixes '.' as the decimal separator in the numbers, and the
                    // trailing " ! ID" is what ReadFromFile splits off as the device name.
                    sw.WriteLine(string.Format(CultureInfo.InvariantCulture, "    {0,7} {1,7} {2,7} {3,7} {4,7} {5,7} {6,7} {7,7} {8,7} {9,7} {10,7} ! {11}", device.WIDTHMHK, device.WIDTHSUP, device.BOFFMHK, device.BOFFSUP, device.TOFFMHK, device.TOFFSUP, device.CTMHK, device.CDSUP, device.VMinCut, device.VMaxCut, device.DenMHK, device.ID));
                }
                // This comment line fills the slot that ReadFromFile skips with its first ReadLine
                // after the device rows, so it must stay exactly one line.
                sw.WriteLine("* BETAMHK_P BETAMHK_D CE4MHK PBCOEF   [Turbulence coefficients that can be tuned for calibration (Rethore et al 2009; Katul et al 2004)]");
                sw.WriteLine(string.Format(CultureInfo.InvariantCulture, "    {0,7} {1,7} {2,7} {3,7}", BetaP, BetaD, CE4MHK, PBCoef));

                sw.WriteLine("****  END OF DATA  **************");


            }

        }

        /// <summary>
        /// Sets every grid cell whose Veg marks an MHK device (above 90) back to 0 and flags the
        /// model as not using MHK; Devices and Cells are left untouched, and m_model must be
        /// non-null.
        /// </summary>
        public void ResetVeg()
        {
            foreach (Cell cell in this.m_model.Grid.Cells)
            {
                if (cell.Veg > 90)
                {
                    cell.Veg = 0;
                }
            }
            m_model.IsMHKOn = false;
        }
    }



}
