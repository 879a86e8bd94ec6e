/*
 * Holds ice settings, the ice time series (ISER) with their stations, per-cell ice temperature and
 * thickness arrays and an optional spatial weight map (IceMap), and spreads station ice values
 * over the grid. Enabled reads and writes the ice option kept in the temperature module's control
 * data. With at most one series, IceThick_Weight spreads values by inverse-cube distance using
 * Ice_Distance and GetDSum. With more series it defers to IceThick_Weight_Map, which applies
 * IceMap weights prepared by TMap_UpdateCells. ReadInputIce reads through the module's file
 * objects and then loads a time-varying thickness field when the boundary input asks for one.
 */
using System;
using System.Collections.Generic;
using EVRALIX.EFDC.BoundaryConditions;
using static EVRALIX.EFDC.Constants.Enums;
using EVRALIX.EFDC.Modules.IO.Ice;
using Newtonsoft.Json;
using System.IO;
using EVRALIX.EFDC.Fields;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common;
using EVRALIX.EFDC.Modules.IO;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Ice Module class
    /// </summary>
    public class IceModule
    {
        // <summary>
        // Icge parameters
        // </summary>
        public int ISICECOV = 0;  // 0-no ice cover maps; 1-use ice cover maps
        public double DYICEBEG = 0.0;  // dynamic ice cover start time
        public double DYICEEND = 0.0;  // dynamic ice cover end time
        public double DYICEM1 = 0.0;     // dynamic ice cover parameter  
        public double DYICEM2 = 0.0;     // dynamic ice cover parameter  //m^2/day (EE3.2) or gram/m^2/day (EFDC)

        private Model m_model;
        /// <summary>
        /// The loops below index this list by the temperature module's NumberOfTimeSeries, so it
        /// must hold at least that many entries.
        /// </summary>
        public List<IceDataSeries> ISER;

        public float[] IceTemperature;
        public float[] IceThickness;

        public EFDC_Weight IceMap;

        public float ISICETHK = 1f;
        public float ICETHKFUN = 0.1f;
        public double BETAI = 0.6;

        /// <summary>
        /// Returned by ReadFromFiles, which does not set it itself.
        /// </summary>
        public bool isDataRead = false;
        private List<IModuleFile> _files;
        public IReadOnlyList<IModuleFile> Files => _files ??= CreateFiles();

        [JsonIgnore]
        public bool Enabled
        {
            get => m_model.TempModule.ControlData.Ice.IceOption > 0;
            // Enabling allocates missing or empty thickness and temperature arrays sized to the
            // cell count, and sets the option to 1 only when it was 0, so a nonzero option such as
            // 2 is kept. Disabling only sets the option to 0 and keeps the arrays.
            set
            {
                if (value)
                {
                    if (IceThickness == null || IceThickness.Length == 0)
                        IceThickness = new float[m_model.Grid.Cells.Count];
                    if (IceTemperature == null || IceTemperature.Length == 0)
                        IceTemperature = new float[m_model.Grid.Cells.Count];
                    if (m_model.TempModule.ControlData.Ice.IceOption == 0)
                        m_model.TempModule.ControlData.Ice.IceOption = 1;
                }
                else
                {
                    m_model.TempModule.ControlData.Ice.IceOption = 0;
                }
            }
        }

        private List<IModuleFile> CreateFiles()
        {
            return new List<IModuleFile>
            {
                new IceFile(this, m_model),
                new ISerFile(this, m_model),
                new IStatFile(this, m_model),
            };
        }

        public IceModule(Model model)
        {
            m_model = model;
            ISER = new List<IceDataSeries>();

            InitializeHeaderArray();
        }

        public virtual void UpdateCellIndices()
        {
            m_model.Grid.UpdateCellArray(ref IceTemperature, 0f);
            m_model.Grid.UpdateCellArray(ref IceThickness, 0f);

            // IceMap is optional; without it, only the two cell arrays are refitted.
            if (IceMap != null)
                IceMap.UpdateCellIndices();
        }

        public void ResizeWCLayers(int KKC)
        {
        }

        public Dictionary<string, string> header = new Dictionary<string, string>();

        public void InitializeHeaderArray()
        {
            // Dictionary.Add throws on a key that is already present, so repeated calls would fail
            // without this Clear.
            header.Clear();

            header.Add("ice.inp", ""); // Do not add empty lines to this block
        }

        /// <summary>
        /// Blends inverse-distance station weights into IceMap's existing weights for each cell and
        /// time, then renormalizes them to sum to 1. IceMap must be set and ISER must hold
        /// NumberOfTimeSeries entries.
        /// </summary>
        public void TMap_UpdateCells(Model model, int InverseDistacePowerMap)
        {
            float[] w2;
            float[] w2_sum;

            IceMap.ComputeMap(model, model.IceModule.ISER);

            int TimeStepsCnt = IceMap.TimeCount;
            w2 = new float[model.TempModule.ControlData.Ice.NumberOfTimeSeries];
            w2_sum = new float[model.TempModule.ControlData.Ice.NumberOfTimeSeries];


            var horizontalCoordSys = model.JsonInputData.CoordinateSystems.Horizontal;

            foreach (var cell in model.Grid.Cells)
            {
                var cell_id = cell.ID - 1;
                for (int k1 = 0; k1 < model.TempModule.ControlData.Ice.NumberOfTimeSeries; k1++)
                {
                    var position = horizontalCoordSys.PositionOf(model.IceModule.ISER[k1].Station);
                    double x, y;
                    if (position.HasValue)
                    {
                        (x, y) = position.Value;
                    }
                    else
                    {
                        w2[k1] = 0;
                        continue;
                    }
                    // The weight is (1/distance) raised to InverseDistacePowerMap; for example,
                    // power 2 with stations 10 and 20 away gives 0.01 and 0.0025. A station
                    // without a position gets weight 0.
                    float dist = (float) Math.Sqrt(Math.Pow((cell.Xc - x), 2) + Math.Pow((cell.Yc - y), 2));
                    w2[k1] = 1 / dist;
                    w2[k1] = (float) Math.Pow(w2[k1], InverseDistacePowerMap);
                }
                // A cell centre lying on a station gives distance 0 and an infinite weight; the
                // coincident stations then take weight 1 and all others 0.
                if (Array.Exists(w2, float.IsPositiveInfinity))
                {
                    for (int k1 = 0; k1 < w2.Length; k1++)
                        w2[k1] = float.IsPositiveInfinity(w2[k1]) ? 1f : 0f;
                }

                // For each time, the station weight times the map weight is normalized over all
                // series; with equal map weights, the 0.01 and 0.0025 above become 0.8 and 0.2. A
                // zero sum sets every weight to 0.
                for (var t = 0; t < TimeStepsCnt; t++)
                {
                    double den = 0;
                    for (var k1 = 0; k1 < model.TempModule.ControlData.Ice.NumberOfTimeSeries; k1++)
                    {
                        w2_sum[k1] = w2[k1] * (float) IceMap.Weights(t, k1)[cell_id];
                        den += w2_sum[k1];
                    }

                    for (var k1 = 0; k1 < model.TempModule.ControlData.Ice.NumberOfTimeSeries; k1++)
                    {
                        IceMap.Weights(t, k1)[cell_id] =
                            den != 0 ? (float) (w2_sum[k1] / den) : 0.0f;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a series × cell matrix of distances from each series' station to each cell
        /// centre. A station with no position gives positive infinity for every cell, which later
        /// yields a zero inverse weight.
        /// </summary>
        public double[,] Ice_Distance()
        {
            double[,] dis = null;
            ArrayResize.Resize2D(ref dis, m_model.TempModule.ControlData.Ice.NumberOfTimeSeries, m_model.Grid.LC);
            var horizontalCoordSys = m_model.JsonInputData.CoordinateSystems.Horizontal;
            for (int n = 0; n < m_model.TempModule.ControlData.Ice.NumberOfTimeSeries; n++)
            {
                var position = horizontalCoordSys.PositionOf(ISER[n].Station);
                for (int i = 0; i < m_model.Grid.LC; i++)
                {
                   var cell = m_model.Grid.Cells[i];
                   double x, y;
                   if (position.HasValue)
                   {
                      (x, y) = position.Value;
                   }
                   else
                   {
                      dis[n, i] = double.PositiveInfinity;
                      continue;
                   }

                   dis[n, i] =Math.Sqrt(Math.Pow((cell.Xc - x), 2) + Math.Pow(
                      (cell.Yc - y), 2));
                }
            }

            return dis;
        }

        /// <summary>
        /// Sums 1/d^3 for cell j over the series that have a row at exactly this time, stopping at
        /// the first match per series; this is the normalizing denominator for IceThick_Weight.
        /// </summary>
        private double GetDSum(double time, double[,] IceDis, int j)
        {
            double dSum = 0.0;
            for (int n = 0; n < m_model.TempModule.ControlData.Ice.NumberOfTimeSeries; n++)
            {
                for (int k = 0; k < ISER[n].RowCnt; k++)
                {
                    if (time == ISER[n].Times[k])
                    {
                        dSum += (1 / Math.Pow(IceDis[n, j], 3));
                        break;
                    }
                }
            }

            return dSum;
        }

        public float[] IceThick_Weight(double time)
        {
            // More than one series goes through the IceMap weights instead.
            if (m_model.TempModule.ControlData.Ice.NumberOfTimeSeries > 1)
                return IceThick_Weight_Map(time);
            float[] ice_con = new float[m_model.Grid.LC];
            var IceDis = Ice_Distance();
            bool isExist = false;

            for (int i = 0; i < m_model.Grid.LC; i++)
            {
                double dSum = GetDSum(time, IceDis, i);

                isExist = false;
                for (int n = 0; n < m_model.TempModule.ControlData.Ice.NumberOfTimeSeries; n++)
                {
                    for (int k = 0; k < ISER[n].RowCnt; k++)
                    {
                        if (time == ISER[n].Times[k])
                        {
                            // The weight is (1/d^3)/dSum, or 1 for a cell at zero distance. With a
                            // single matching series the weight is 1, so the cell takes that
                            // series' value; times must match exactly.
                            ice_con[i] += (float) ((IceDis[n, i] == 0 ? 1.0 : 1.0F / (Math.Pow(IceDis[n, i], 3)) / dSum) *
                                                  ISER[n].Values[k, 0]);
                            isExist = true;
                            break;
                        }
                    }
                }

                // No series has a row at this exact time, so the cell is marked NaN.
                if (!isExist)
                {
                    ice_con[i] = float.NaN;
                }
            }

            return ice_con;
        }

        public float[] IceThick_Weight_Map(double time)
        {
            float[] ice_con = new float[m_model.Grid.LC];
            var isExist = false;
            float[] w;


            for (var i = 0; i < m_model.Grid.LC; i++)
            {
                isExist = false;
                // Runs at most once, and not at all when IceMap has no times, in which case every
                // cell ends as NaN.
                for (var t = 0; t < Math.Min(IceMap.TimeCount, 1); t++)
                {
                    for (var n = 0; n < m_model.TempModule.ControlData.Ice.NumberOfTimeSeries; n++)
                    {
                        for (int k = 0; k < ISER[n].RowCnt; k++)
                        {
                            if (time == ISER[n].Times[k])
                            {
                                // Weights are fetched by the requested time and series position n
                                // + 1. A null result leaves this series out, and the break ends
                                // only this series' row search.
                                w = IceMap.Weights(time, n + 1);

                                if (w != null)
                                {
                                    ice_con[i] += ISER[n].Values[k, 0] * w[i];
                                    isExist = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                if (!isExist)
                {
                    ice_con[i] = float.NaN;
                }
            }

            return (ice_con);
        }

        public bool ReadFromFiles(Model model, string strPath)
        {
            foreach (var file in Files)
            {
                if (file.ShouldRead)
                    file.Read(strPath);
            }

            // Option 2 replaces whatever thickness the files loaded with Ricethk0 in every cell.
            if (model.TempModule.ControlData.Ice.IceOption == 2)
            {
                model.IceModule.IceThickness = new float[model.Grid.LC];
                for (int j = 0; j < model.Grid.LC; j++)
                {
                    model.IceModule.IceThickness[j] = (float) model.TempModule.ControlData.Ice.Ricethk0;
                }
            }

            return isDataRead;
        }

        public void WriteToFiles(Model model, string strPath, InputFormat fileFormat = InputFormat.EEMS10)
        {
            foreach (var file in Files)
            {
                if (file.ShouldWrite)
                    file.Write(strPath, fileFormat);
            }
        }

        public void ReadInputIce(string folder, string msg, Model model)
        {
            EVRALIX.Common.IODiagnostic.Instance.SetText($"Reading Ice Data...", true);
            ReadFromFiles(model, folder);

            // Advance json data to ice related files
            model.MoveForward("iser.inp", "icecover.inp", "icemap.inp", "istat.inp", "ice.inp");

            // The time-varying thickness field is loaded only when the boundary input sets it
            // above 0. Its object is created once under WorkPath/icefld, reused on later calls and
            // reread each time.
            if (model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.IceThickness > 0)
            {
                var icePath = Path.Combine(model.WorkPath, "icefld");

                model.IceThickness ??= new EfdcField(model, FieldDataType.Ice,
                    model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.IceThickness, icePath);

                model.IceThickness.ReadFromFile();
            }
        }
    }
}
