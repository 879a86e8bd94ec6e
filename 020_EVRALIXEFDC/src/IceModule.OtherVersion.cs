/*
 * Keeps a model's ice parameters and per-cell ice arrays, and moves ice inputs between files and
 * memory according to the model's ISICE value. A value of 1 reads and writes time series with an
 * optional weight map, 2 reads istat.inp into the series list and sets a uniform starting
 * thickness, and values above 2 read or write a per-cell thickness list in ice.inp. ReadFromFiles
 * and WriteToFiles pick the branch, and the private readers and writers do the file work.
 * IceThick_Weight turns the series into a thickness for every cell at a given time, either by
 * inverse-distance weighting or, with more than one series, through IceMap's weights, which
 * TMap_UpdateCells recomputes and normalizes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Geometry;
using System.IO;
using EVRALIX.Common.SystemHelpers.Controls;
using System.Windows.Forms;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Constants;

namespace EVRALIX.EFDC
{
    public class IceModule
    {
        public int ISICECOV;
        public float ISICETHK = 1;
        //! 1.0
        public float  ICETHKFUN = 0.1f;
        //! 0.1
        public double RICETHKMAX = 1.0, RICETHK0 = 1.0;
        //! 1.0,
        //! 1.0,
        public double CDICE = 0.001, RISEVEL = 0.01; //!0.001, 0.03 m/s
        public double HWI = 10; // m
        public double ALBEDO = 0.25; // 1/m 0.25
        public double ICEK = 2.12; // W/(m K) 0.1 - 2.12
        public double BETAI = 0.6; // (Ebert and Curry, 1993)  0.6
        public double GAMMAI = 0.07; // m (Ebert and Curry, 1993) 0.07
        public double ICETHMN = 0.005; //0.005
        public double RHOI = 916; //916 kg/m3 (Ebert and Curry, 1993)
        public double TEMPICE;
        //! 0.0  C ICE CTM CRITICAL COEFF WATER TEMPERATURE
        public double MELTFACTOR = 1;
        //! 1.0  Ice mass loss tuning factor
        public double DYICEBEG, DYICEEND;
        //! 0.0, 365.0
        public int ISRHEVAP;
        //! 0 C ICE REDUCTION OF VAPORIZATION AREA 0 NO, 1 YES
        public double DYICEM1, DYICEM2, AFW, BFW, CFW;
        private Model m_model;
        /// <summary>
        /// Maps an input file name to the raw header text kept from reading it, which Create_ICE
        /// reuses when writing that file again.
        /// </summary>
        public Dictionary<string, string> header = new Dictionary<string, string>();
        /// <summary>
        /// Ice time series, each with a position X, Y, its times and its values; model.NISER is set
        /// from this count when iser.inp is read.
        /// </summary>
        public List<IceDataSeries> ISER;
        /// <summary>
        /// Indexed by cell ID minus one. Read_ICE sizes both arrays by the grid's cell count, while
        /// ReadFromFiles with ISICE 2 sizes IceThickness by Grid.LC.
        /// </summary>
        public float[] IceTemperature;
        public float[] IceThickness;   // ICETHKFUN
        public EFDC_Weight IceMap;
        public bool isDataRead = false;
        // sample Ice.inp
        //I J     ICETHKFUN
        //3  1    0.100E+00         
        //4  1    0.100E+00         
        //5  1    0.100E+00  

        public IceModule(Model model)
        {
            m_model = model;
            ISER = new List<IceDataSeries>();
            InitializeHeaderArray();
        }

        /// <summary>
        /// Creates index mapping to efdc grid cells from 2d array based layers
        /// so that all layers in efdc are mapped to the index for all 3d arrays stored in this manner.
        /// </summary>
        public virtual void UpdateCellIndices()
        {
            // Both arrays are passed by ref, so the grid call may replace them; the weight map is
            // updated only once it exists.
            m_model.Grid.UpdateCellArray(ref IceTemperature, 0f);
            m_model.Grid.UpdateCellArray(ref IceThickness, 0f);

            if (IceMap != null)
            {
                IceMap.UpdateCellIndices();
            }
        }

        /// <summary>
        /// Dummy function so .TargetObject.ResizeWCLayers can be called without causing an error
        /// </summary>
        /// <param name="KKC"></param>
        public void ResizeWCLayers(int KKC)
        {
        }

        /// <summary>
        /// Ensures the "ice.inp" key exists, because the EEMS85 branch of Create_ICE indexes it
        /// directly and Read_ICE stores its header only when the key is present.
        /// </summary>
        public void InitializeHeaderArray()
        {
            header.Clear();
            header.Add("ice.inp", "");
        }

        /// <summary>
        /// Recomputes IceMap. Then, for each cell, it raises the inverse distance to each series to
        /// InverseDistacePowerMap, multiplies that factor by the map's weight for each time slot,
        /// and normalizes the products so they sum to 1. Example: distances 1 and 2, power 2 and
        /// map weights 1 and 1 give factors 1 and 0.25 and normalized weights 0.8 and 0.2. Results
        /// are stored into the array IceMap.Weights returns, at index cell ID minus one.
        /// </summary>
        public void TMap_UpdateCells(Model model, int InverseDistacePowerMap)
        {
            IceMap.ComputeMap(model, model.IceModule.ISER);
            int icell;
            float[] invDistMap;
            float[] normalizedMap;

            int TimeCount = IceMap.TimeCount;

            invDistMap = new float[model.NISER];
            normalizedMap = new float[model.NISER];

            foreach (Cell cell in model.Grid.Cells)
            {
                icell = cell.ID - 1;
                for (int iser = 0; iser < model.NISER; iser++)
                {
                    float dist = (float)Math.Sqrt(Math.Pow(cell.Xc - model.IceModule.ISER[iser].X, 2) + Math.Pow(cell.Yc - model.IceModule.ISER[iser].Y, 2));
                    invDistMap[iser] = (1.0f / dist);
                    invDistMap[iser] = (float)Math.Pow(invDistMap[iser], InverseDistacePowerMap);
                }
                // A cell centre lying on a series point gives distance 0, which float division
                // turns into an infinite factor for a positive power. Infinite factors become 1
                // and all others 0, so the cell takes only the value of the coinciding series.
                if (invDistMap.Any(float.IsPositiveInfinity))
                {
                    for (int iser = 0; iser < model.NISER; iser++)
                    {
                        invDistMap[iser] = float.IsPositiveInfinity(invDistMap[iser]) ? 1f : 0f;
                    }
                }

                for (int iter = 0; iter < TimeCount; iter++)
                {
                    double sumMap = 0;

                    for (int iser = 0; iser < model.NISER; iser++)
                    {
                        normalizedMap[iser] = invDistMap[iser] * IceMap.Weights(iter, iser)[icell];
                        sumMap += normalizedMap[iser];
                    }

                    for (int iser = 0; iser < model.NISER; iser++)
                    {
                        // When every product is zero, the cell's weights are set to 0 instead of
                        // dividing by zero.
                        if (sumMap != 0)
                        {
                            IceMap.Weights(iter, iser)[icell] = (float)(normalizedMap[iser] / sumMap);
                        }
                        else
                        {
                            IceMap.Weights(iter, iser)[icell] = 0;
                        }
                    }

                }
            }
        }

        #region "File Read"

        /// <summary>
        /// Read ICE from ICE INP FILE
        /// </summary>
        /// <param name="strPath"></param>
        /// <param name="diag"></param>
        private void Read_ICE(string strPath, IODiagnostic diag)
        {
            string strFile = Path.Combine(strPath, "ice.inp");
            int IRow, JRow, iCell, nCells;
            string strResult;
            string[] strTemp;
            List<string> Header = new List<string>();
            try
            {
                // A missing file only writes a warning and returns, leaving IceTemperature and
                // IceThickness as they were.
                if (!File.Exists(strFile))
                {
                    Console.WriteLine("Warning: The file <" + strFile + "> does not exist!  Setting Ice thickness to 0.");

                    return;
                }

                Console.WriteLine("Reading ice.inp");
                strResult = "";
                try
                {
                    FileStream fs = new FileStream(strFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    using (StreamReader f2 = new StreamReader(fs))
                    {
                        // Lines are collected into Header until one is neither empty nor starts
                        // with a comment character. That line is the first data row: it stays in
                        // strResult for the first pass of the cell loop and is removed from Header
                        // once reading ends.
                        do
                        {
                            string line = f2.ReadLine();
                            strResult = line.Trim();
                            Header.Add(line);
                        }
                        while (f2.EndOfStream == false && (string.IsNullOrEmpty(strResult) || Common.Utilities.Comments.Contains(strResult[0])));
                        IceTemperature = new float[m_model.Grid.Cells.Count];
                        IceThickness = new float[m_model.Grid.Cells.Count];
                        // At most one line per grid cell is read, and the loop stops at end of
                        // stream. Fresh arrays start at zero, so cells not listed keep thickness
                        // 0. The first pass reuses the row found above, hence ReadLine only when
                        // nCells is above 0.
                        for (nCells = 0; nCells < m_model.Grid.Cells.Count; nCells++)
                        {
                            if (f2.EndOfStream)
                            {
                                break;
                            }
                            if (nCells > 0)
                            {
                                strResult = f2.ReadLine();
                            }
                            strTemp = strResult.Split(Common.SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            if (strTemp.Length >= 3)
                            {
                                IRow = Common.Utilities.ParseInt(strTemp[0], 0, "");
                                JRow = Common.Utilities.ParseInt(strTemp[1], 0, "");
                                var c = m_model.Grid.Cell(IRow, JRow);
                                if (c != null)
                                {
                                    iCell = c.ID;
                                    if (iCell > 0 && iCell <= m_model.Grid.Cells.Count)
                                    {
                                        IceTemperature[iCell - 1] = 0;
                                        IceThickness[iCell - 1] = Utilities.ParseFltSafe(strTemp[2], IceThickness[iCell - 1], "");
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    CommonLib.ShowReadWriteFileError(strFile, ex, true);
                }

                // Drops the data row that ended the header scan, so the stored header holds only
                // the leading blank and comment lines.
                Header.RemoveAt(Header.Count - 1);
                if (header.ContainsKey("ice.inp"))
                    header["ice.inp"] = string.Join(Environment.NewLine, Header.ToArray());
            }
            catch (Exception x)
            {
                Console.WriteLine("Failed to Read_ICE: " + x.Message);
            }
        }

        #endregion

        #region "File Write"
        /// <summary> </summary>
        /// <param name="strPath"></param>
        /// <param name="diag"></param>
        private void Create_ICE(string strPath, IODiagnostic diag, EFDC.Constants.Enums.InputFormat fileFormat = EFDC.Constants.Enums.InputFormat.EEMS10)
        {
            string strFile = Path.Combine(strPath, "ice.inp");
            int j, iCell;
            Console.WriteLine("Creating ice.inp");
            try
            {
                // The whole path, directory included, is lower-cased before the file is opened.
                using (StreamWriter f2 = new StreamWriter(strFile.ToLower()))
                {
                    try
                    {
                        // EEMS85 output reuses the header kept from reading when it is longer than
                        // Constants.HeaderLengthCheck; otherwise it writes a default header with C
                        // comment lines. Other formats always get a default header with * comment
                        // lines.
                        if (fileFormat == Enums.InputFormat.EEMS85)
                        {
                            if (header["ice.inp"].Length > Constants.HeaderLengthCheck)
                            {
                                f2.WriteLine(header["ice.inp"]);
                            }
                            else
                            {
                                f2.WriteLine("C  Project: " + m_model.ProjectTitle);
                                f2.WriteLine("C  {0} - ICE THICKNESS INITIAL CONDITIONS - Version: {1}", "ice.inp", EFDC_Data.Version);
                                f2.WriteLine("C  ");
                                f2.WriteLine("C   I    J    THICKNESS[M]");
                            }
                        }
                        else
                        {
                            f2.WriteLine("*  {0} - ICE THICKNESS INITIAL CONDITIONS - Version: {1}", "ice.inp", EFDC_Data.Version);
                            f2.WriteLine("*  Project: " + m_model.ProjectTitle);
                            f2.WriteLine("*  ");
                            f2.WriteLine("*   I    J    THICKNESS[M]");
                        }

                        for (int i = 0; i < m_model.Grid.IC; i++)
                        {
                            for (j = 0; j < m_model.Grid.JC; j++)
                            {
                                Cell c = m_model.Grid.Cell(i, j);
                                if (c != null && c.IsActive)
                                {
                                    iCell = c.ID;

                                    f2.WriteLine("{0,5}{1,5}{2,10:F3}", i, j, (IceThickness != null && iCell - 1 < IceThickness.Length && !float.IsNaN(IceThickness[iCell - 1]) ? IceThickness[iCell - 1] : 0));
                                }
                            }
                        }
                    }
                    catch (Exception x)
                    {
                        Console.WriteLine("Failed to Write_ICE: " + x.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(strFile, ex, true);
            }
        }

        #endregion
        #region "ISER"

        /// <summary>
        /// Reads the iser.inp file using the iser class to read the time series with meta data about the file
        /// </summary>
        /// <param name="model"></param>
        /// <param name="strPath"></param>
        /// <param name="diag"></param>
        public bool Read_ISER(Model model, string strPath, IODiagnostic diag)
        {
            // NISER follows the number of series read. A weight map is built only for more than
            // one series. icemap.inp is read first, then IceMap.ReadFromEFDC_EE is called with the
            // "ISER_" prefix. A version 80 map is recomputed from the series once the file read
            // succeeds. With one series or none, the return value is whatever isDataRead held
            // before.
            IceData.ReadIser(ISER, strPath, diag);
            model.NISER = ISER.Count;
            if (model.NISER > 1)
            {
                IceMap = new EFDC_Weight(model.Grid, model.Timing, model.NISER, ISER);

                string fileName = "icemap.inp";

                Console.WriteLine("Reading " + fileName);

                isDataRead = IceMap.ReadFromFile(model, model.NISER, Path.Combine(strPath, fileName), diag);

                IceMap.ReadFromEFDC_EE(strPath, model, ISER, "ISER_");

                if (isDataRead && IceMap.Version == 80)
                {
                    IceMap.ComputeMap(model, ISER);
                }
            }
            return isDataRead;
        }

        /// <summary>
        /// Writes ISER with weight maps if applicable
        /// </summary>
        /// <param name="model"></param>
        /// <param name="strPath"></param>
        /// <param name="diag"></param>
        public void Create_ISER(Model model, string strPath, IODiagnostic diag, EFDC.Constants.Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            // icemap.inp is written only when a map exists and there is more than one series, and
            // always in EEMS10 format whatever fileFormat is; iser.inp is always written in
            // fileFormat.
            if (IceMap != null && model.IceModule.ISER.Count > 1)
            {
                IceMap.WriteToFiles(model, ISER, 3, strPath, "icemap.inp", diag, Constants.Enums.InputFormat.EEMS10);
            }

            IceData.WriteIser(model, ISER, Path.Combine(strPath, "iser.inp"), diag, fileFormat);
        }
        #endregion

        #region "ISTAT"

        public void Read_ISTAT(Model model, string strPath, IODiagnostic diag)
        {
            // istat.inp is read into the same ISER list that iser.inp uses.
            IceData.ReadIsat(ISER, strPath, diag);
        }

        public void Create_ISTAT(Model model, string strPath, IODiagnostic diag, EFDC.Constants.Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            IceData.WriteIsat(model, ISER, Path.Combine(strPath, "istat.inp"), diag, fileFormat);
        }
        #endregion
        /// <summary>
        /// Returns an NISER by LC matrix of straight-line distances from each series position to
        /// each cell centre, taking cells from Grid.Cells in list order.
        /// </summary>
        public double[,] Ice_Distance()
        {
            double[,] Ice_Distance = null;
            ArrayResize.Resize(ref Ice_Distance, m_model.NISER, m_model.Grid.LC);

            for (int iser = 0; iser < m_model.NISER; iser++)
            {
                for (int ic = 0; ic < m_model.Grid.LC; ic++)
                {
                    var cell = m_model.Grid.Cells[ic];
                    Ice_Distance[iser, ic] = Math.Sqrt(Math.Pow(cell.Xc - ISER[iser].X, 2) + Math.Pow(cell.Yc - ISER[iser].Y, 2));
                }
            }

            return Ice_Distance;
        }

        /// <summary>
        /// For cell j, sums 1/d³ over the series that have a row at exactly this time; series
        /// without such a row add nothing. The time match is an exact double comparison.
        /// </summary>
        private double GetDSum(double time, double[,] IceDis, int j)
        {
            double DSum = 0;
            for (int iser = 0; iser < m_model.NISER; iser++)
            {
                for (int nt = 0; nt < ISER[iser].RowCnt; nt++)
                {
                    if (time == ISER[iser].Times[nt])
                    {
                        DSum += 1 / Math.Pow(IceDis[iser, j], 3);
                        break;
                    }
                }
            }
            return DSum;
        }

        /// <summary>
        /// Gives each cell the distance-weighted sum of the series values whose time matches
        /// exactly, or NaN when no series has that time. More than one series goes to
        /// IceThick_Weight_Map, so this path runs with at most one series. With one series at
        /// distance d the weight is (1/d³)/(1/d³) = 1, and a distance of 0 gives weight 1 directly,
        /// so each cell takes that series' value. With no series every cell is NaN.
        /// </summary>
        public float[] IceThick_Weight(double time)
        {
            if (m_model.NISER > 1)
            {
                return IceThick_Weight_Map(time);
            }

            float[] ICETHK = new float[m_model.Grid.LC];

            double[,] IceDis = Ice_Distance();

            bool IsDataFound = false;
            for (int j = 0; j < m_model.Grid.LC; j++)
            {
                double sumDist = GetDSum(time, IceDis, j);

                IsDataFound = false;
                for (int iser = 0; iser < m_model.NISER; iser++)
                {
                    for (int nt = 0; nt < ISER[iser].RowCnt; nt++)
                    {
                        if (time == ISER[iser].Times[nt])
                        {
                            ICETHK[j] += (float)((IceDis[iser, j] == 0 ? 1 : 1 / Math.Pow(IceDis[iser, j], 3) / sumDist) * ISER[iser].Values[nt, 0]);
                            IsDataFound = true;
                            break;
                        }
                    }
                }
                if (!IsDataFound)
                {
                    ICETHK[j] = float.NaN;
                }
            }
            return ICETHK;
        }

        /// <summary>
        /// For each cell, adds value times map weight for every series that has a row exactly at
        /// this time and gets a non-null array from IceMap.Weights(time, iser + 1). Every matching
        /// series contributes within one pass, the time-slot loop ends once anything was added, and
        /// a cell with no contribution is set to NaN.
        /// </summary>
        public float[] IceThick_Weight_Map(double time)
        {
            float[] ICETHK = new float[m_model.Grid.LC];

            bool IsDataFound = false;

            float[] targetMap = null;

            for (int j = 0; j < m_model.Grid.LC; j++)
            {
                IsDataFound = false;

                for (int i = 0; i < IceMap.TimeCount; i++)
                {
                    for (int iser = 0; iser < m_model.NISER; iser++)
                    {
                        for (int nt = 0; nt < ISER[iser].RowCnt; nt++)
                        {
                            if (time == ISER[iser].Times[nt])
                            {
                                targetMap = IceMap.Weights(time, iser + 1);
                                if (targetMap != null)
                                {
                                    ICETHK[j] += (float)ISER[iser].Values[nt, 0] * targetMap[j];
                                    IsDataFound = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (IsDataFound)
                    {
                        break;
                    }
                }

                if (!IsDataFound)
                {
                    ICETHK[j] = float.NaN;
                }
            }
            return ICETHK;
        }

        public bool ReadFromFiles(Model model, string strPath, IODiagnostic diag)
        {
            // Only the ISICE 1 branch returns a read result; every other branch returns false.
            // ISICE 2 also fills the model's ice thickness array with RICETHK0 for Grid.LC cells,
            // and ISICE 0 or below reads nothing.
            if (model.ISICE == 1)
            {
                return Read_ISER(model, strPath, diag);
            }
            else if (model.ISICE == 2)
            {
                Read_ISTAT(model, strPath, diag);
                model.IceModule.IceThickness = new float[model.Grid.LC];
                for (int s = 0; s < model.Grid.LC; s++)
                {
                    model.IceModule.IceThickness[s] = (float)model.IceModule.RICETHK0;
                }
            }
            else if (model.ISICE > 2)
            {
                Read_ICE(strPath, diag);
            }
            return false;

        }

        public void WriteToFiles(Model model, string strPath, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            // Mirrors the ISICE branches of ReadFromFiles; ISICE 0 or below writes nothing.
            if (model.ISICE == 1)
            {
                Create_ISER(model, strPath, diag, fileFormat);
            }
            else if (model.ISICE == 2)
            {
                Create_ISTAT(model, strPath, diag, fileFormat);
            }
            else if (model.ISICE > 2)
            {
                Create_ICE(strPath, diag, fileFormat);
            }
        }

    }

}
