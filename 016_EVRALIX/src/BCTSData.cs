/*
 * Turns a model's boundary-condition and forcing data series into lines on the EFDCChart of a
 * frmPlotTS form. LoadBCForcingData picks a loader by series type, and the LoadTS overloads,
 * LoadTSSingleAll, LoadTSLayer and LoadTStable then read the form's selections (series, layers,
 * classes, averaging or summing flags, layer option and time window). They build an EFDCSeries for
 * every selected series, column, class or combination and add it to the chart. Values are plotted
 * as they are, summed, or averaged over layers with each layer weighted by its GlobalDzc
 * thickness; in most loaders, points outside the time window are moved to its edges, and a window
 * of -1 at both ends keeps every row. Harmonic series are sampled at a fixed step through the
 * boundary-condition repository instead of being read row by row. The public fields (idxBC,
 * bcGroup, LyrOpt, clsOpt) must be set before a load call, and CopyData with the file-size helpers
 * copies series lists, cloning only series whose input file is small.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Parameter;
using EVRALIX.EE;
using Sentry;
using DataSeriesType = EVRALIX.Common.Enums.DataSeriesType;

namespace EVRALIX
{
    /// <summary>
    /// Holds the selection state that the load methods read, plus the model they plot from; one
    /// instance can serve several load calls because every loader rebuilds its lines from the model
    /// and the form each time it runs.
    /// </summary>
    public class BCTSData
    {
        /// <summary>
        /// Source of grid layer thicknesses, modules and series for the loaders that have no Model
        /// parameter; overloads taking a parameter named m_model hide this field and use the model
        /// passed in instead.
        /// </summary>
        private Model m_model;
        private Form m_parent;
        /// <summary>
        /// A value of -1 at both ends is what the loaders treat as "no time window" when they read
        /// the same-named properties of the plot form.
        /// </summary>
        public double TimeStart = -1;
        public double TimeEnd = -1;
        public bool isViewforcingBCData;
        /// <summary>
        /// Passed to BindClass by the class-aware LoadTS overload to choose which list of class
        /// names labels its lines.
        /// </summary>
        public DataSeriesType bcGroup;
        /// <summary>
        /// Index of the reference series whose type decides axis quantity and units; every loader
        /// replaces a negative or too large value with 0, so with 3 series and idxBC = 5 series 0
        /// is used.
        /// </summary>
        public int idxBC;
        public int TSType;
        /// <summary>
        /// Read by LoadTStable: -1 sums the flow over all layers of the lookup table, and a
        /// positive value is a 1-based layer number, so 2 reads layer index 1; 0 or anything below
        /// -1 falls outside the layer dimension of QCTL.
        /// </summary>
        public int LyrOpt;
        /// <summary>
        /// Class index (first dimension of Values) plotted by the concentration overload that takes
        /// a Model, and shown one-based in its sediment titles, so clsOpt = 0 appears as "(1)".
        /// </summary>
        public int clsOpt;
        public bool[] isSeries;
        public bool[] isLayer;
        public bool[] isClasses;
        public bool isAVG;
        public bool isSUM;

        /// <summary>
        /// Quantity of the reference series, set by LoadTSSingleAll and given to each averaged or
        /// summed line as its Y quantity.
        /// </summary>
        private EVRALIX.EFDC.Parameter.Parameter m_par;

        /// <summary>
        /// Stores the form and model; the model must be non-null before calling the loaders that
        /// use the field, since they read its grid and modules without checking.
        /// </summary>
        public BCTSData(Form parent, Model model)
        {
            m_parent = parent;
            m_model = model;
        }

        /// <summary>
        /// Returns class display names in class order, so entry m labels class index m of a
        /// concentration series; unknown types, a null model or missing modules give an empty list,
        /// and the titles that index this list then need an entry for each selected class.
        /// </summary>
        private List<string> BindClass(DataSeriesType m_type, ConcentrationDataSeries m_active = null)
        {
            List<string> actToBind = new List<string>();
            // Water-quality names are built from three sources in order: kinetic parameter
            // descriptions, then phytoplankton class names, then zooplankton class names.
            if (m_type == DataSeriesType.WQ_TIME_SERIES_DATA)
            {
                if (m_model != null && m_model.WQModule != null)
                {
                    // The argument is the negation of IsWQ102, so the parameter set requested
                    // depends on which water-quality variant is active.
                    EEParameter[] pars = EVRALIX.EFDC.Parameter.WaterQuality.WqParamHelpers.GetParametersWQ(!m_model.WQModule.IsWQ102);

                    int nKin;
                    // With IsWQ102 the count follows the module's class list; otherwise a fixed 19
                    // descriptions are taken.
                    if (m_model.WQModule.IsWQ102)
                        nKin = m_model.WQModule.Classes.Count;
                    else
                        nKin = 19;

                    // Descriptions start at index 9 of the parameter array, so for i = 0..nKin-1
                    // the entries read are pars[9]..pars[nKin+8]; the array must therefore hold at
                    // least nKin + 9 items.
                    for (int i = 0; i < nKin; i++)
                        actToBind.Add(pars[i + 9].Desc);

                    var m_phyto = m_model.WQModule.SubModules.Phyto;
                    var m_zoop = m_model.WQModule.SubModules.Zoop;

                    // Phytoplankton class names are appended only when IsWQ102 is false, because
                    // in the other case the module's own class count already covers the kinetic
                    // list.
                    if (m_phyto != null && !m_model.WQModule.IsWQ102)
                        for (int i = 0; i < m_phyto.Classes.Count; i++)
                            actToBind.Add(m_phyto.Classes[i].Name);

                    // The zooplankton loop runs NZOOP times and indexes the class list directly,
                    // so NZOOP must not exceed the number of zooplankton classes.
                    if (m_model != null && m_model.WQModule.SubModules.Zoop != null)
                        for (int i = 0; i < m_model.NZOOP; i++)
                            actToBind.Add(m_model.WQModule.SubModules.Zoop.Classes[i].Name);
                }
            }
            else if (
                (m_type == DataSeriesType.TOXIC_TIME_SERIES_DATA) ||
                (m_type == DataSeriesType.NEUTRAL_MAPPING_DATA_BED_SEDIMENT) ||
                (m_type == DataSeriesType.NEUTRAL_MAPPING_DATA)
                )
            {
                if (m_model != null && m_model.ChemFate != null)
                {
                    // Toxic and both neutral-mapping types share the chemical-fate class names,
                    // NTOX of them.
                    for (int i = 0; i < m_model.NTOX; i++)
                        actToBind.Add(m_model.ChemFate.Classes[i].Name);
                }
            }
            else if (m_type == DataSeriesType.SEDIMENT_COHESIVE_TIME_SERIES_DATA)
            {
                if (m_model != null && m_model.SedimentModule != null && m_model.SedimentModule.Classes != null)
                {
                    // Take stops at the end of the list, so if fewer classes exist than NSED the
                    // result is simply shorter instead of raising an error.
                    var csedClass = m_model.SedimentModule.Classes.Take(m_model.NSED).ToList();
                    for (int i = 0; i < csedClass.Count; i++)
                        actToBind.Add(csedClass[i].Name);
                }
            }
            else if (m_type == DataSeriesType.SEDIMENT_NONCOHESIVE_TIME_SERIES_DATA)
            {
                if (m_model != null && m_model.SedimentModule != null && m_model.SedimentModule.Classes != null)
                {
                    // Non-cohesive classes follow the cohesive ones in the same list, so with NSED
                    // = 2 and NSND = 3 the names come from indices 2, 3 and 4.
                    for (int i = 0; i < m_model.NSND; i++)
                        actToBind.Add(m_model.SedimentModule.Classes[m_model.NSED + i].Name);
                }
            }
            else if (m_type == DataSeriesType.ZOOPLANKTON_TIME_SERIES_DATA)
            {
                // Zooplankton names for the dedicated zooplankton type, NZOOP entries in class
                // order.
                if (m_model != null && m_model.WQModule.SubModules.Zoop != null && m_model.WQModule.SubModules.Zoop.Classes != null)
                {
                    for (int i = 0; i < m_model.NZOOP; i++)
                        actToBind.Add(m_model.WQModule.SubModules.Zoop.Classes[i].Name);
                }
            }
            // Returned list is new on every call, so callers may change it without touching the
            // model.
            return actToBind;
        }
        #region LOAD

        /// <summary>
        /// Returns the size in whole megabytes of the input file that backs a series type in the
        /// model's work folder, or 0 when the work path is null; CopyData compares it with a limit
        /// to decide whether to clone.
        /// </summary>
        public static float GetTimeSeriesFileSize(Model model, DataSeriesType type)
        {
            String FileName = String.Empty;

            // Maps each series type to its input file name; types with no case keep the empty
            // name.
            switch (type)
            {
                case DataSeriesType.WIND_TIME_SERIES_DATA:
                    FileName = "wser.inp";
                    break;
                case DataSeriesType.ATMOSPHERIC_TIME_SERIES_DATA:
                    FileName = "aser.inp";
                    break;
                case DataSeriesType.BOUNDARY_INTERPOLATION_TIME_SERIES_DATA:
                    FileName = "pser.inp";
                    break;
                case DataSeriesType.WITHDRAW_RETURN_FLOWS_DATA:
                    FileName = "qwrs.inp";
                    break;
                case DataSeriesType.CULV_TIME_SERIES_DATA:
                    FileName = "qctl.inp";
                    break;
                case DataSeriesType.FLOW_TIME_SERIES_DATA:
                    FileName = "qser.inp";
                    break;
                case DataSeriesType.SEDIMENT_COHESIVE_TIME_SERIES_DATA:
                    FileName = "sdser.inp";
                    break;
                case DataSeriesType.SEDIMENT_NONCOHESIVE_TIME_SERIES_DATA:
                    FileName = "snser.inp";
                    break;
                case DataSeriesType.DYE_TIME_SERIES_DATA:
                    FileName = "dser.inp";
                    break;
                case DataSeriesType.GROUNDWATER_TIME_SERIES_DATA:
                    FileName = "gwser.inp";
                    break;
                case DataSeriesType.ICE_TIME_SERIES_DATA:
                    FileName = "iser.inp";
                    break;
                case DataSeriesType.SALT_TEMPERATURE_TIME_SERIES_DATA:
                    FileName = "sser.inp";
                    break;
                case DataSeriesType.FLOW_CONTROL_STRUCTURE_TIME_SERIES_DATA:
                    FileName = "qctlser.inp";
                    break;
                case DataSeriesType.TEMPERATURE_TIME_SERIES_DATA:
                    FileName = "tser.inp";
                    break;
                case DataSeriesType.TOXIC_TIME_SERIES_DATA:
                    FileName = "txser.inp";
                    break;
                case DataSeriesType.NEUTRAL_MAPPING_DATA_BED_SEDIMENT:
                    FileName = "txdry.inp";
                    break;
                case DataSeriesType.NEUTRAL_MAPPING_DATA:
                    FileName = "txwet.inp";
                    break;
                case DataSeriesType.VEGETATION_TIME_SERIES_DATA:
                    FileName = "vegser.inp";
                    break;
            }
            // With an empty name Path.Combine returns the work folder itself, and File.Exists is
            // false for a folder, so an unmapped type reports 0.
            if ((type != DataSeriesType.WQ_TIME_SERIES_DATA) && model.WorkPath != null)
            {
                return GetFileSize(System.IO.Path.Combine(model.WorkPath, FileName));
            }
            else
            {
                if (model.WorkPath != null)
                {
                    float Size = 0;
                    //time_variable_a
                    for (int i = 0; i < 21; i++)
                    {
                        FileName = String.Format("cwqsr{0:D2}.inp", i + 1);
                        Size += GetFileSize(System.IO.Path.Combine(model.WorkPath, FileName));
                    }


                    //time_variable_algae_C and time_variable_algae_L 
                    Size = 0;
                    // Adds the sizes of wqcsr01.inp to wqcsr19.inp, named with the same two-digit
                    // padding.
                    for (int i = 0; i < 19; i++)
                    {
                        FileName = String.Format("wqcsr{0:D2}.inp", i + 1);
                        Size += GetFileSize(System.IO.Path.Combine(model.WorkPath, FileName));
                    }

                    // Both phytoplankton input files are measured and only the larger one is kept.
                    float phyto = GetFileSize(System.IO.Path.Combine(model.WorkPath, "wqpsl.inp")),
                        phytoc = GetFileSize(System.IO.Path.Combine(model.WorkPath, "wqpslc.inp")),
                        phyto_max = Math.Max(phyto, phytoc);
                    // The water-quality result is the larger of the phytoplankton file size and
                    // the accumulated wqcsr total, not their sum.
                    return Math.Max(phyto_max, Size);
                }

                return 0;


            }
        }

        /// <summary>
        /// Returns 0 for a missing path instead of throwing, which lets the callers sum over file
        /// names that may not exist.
        /// </summary>
        public static float GetFileSize(string FilePath)
        {
            float sizeinmb = 0;
            if (System.IO.File.Exists(FilePath))
            {
                System.IO.FileInfo info = new System.IO.FileInfo(FilePath);

                long sizeinBytes = info.Length;
                // Both divisions are on long values before the result becomes a float, so the size
                // is truncated: 1,572,864 bytes gives 1536 KB and then 1 MB, and any file under 1
                // MB gives 0.
                sizeinmb = (sizeinBytes / 1024) / 1024; //whole MB
            }
            return sizeinmb;
        }



        /// <summary>
        /// Copy source to dest, cloning series whose input file is small enough and assigning the others
        /// </summary>
        /// <param name="source">Source List of Concentration data series</param>
        /// <param name="dest">Destination List of Concentration data series</param>
        public void CopyData<T>(List<T> source, ref List<ConcentrationDataSeries> dest)
            where T : ConcentrationDataSeries
        {

            // The ref parameter receives a new list, so the caller's previous list object is left
            // unchanged; null source items are skipped, so the result can be shorter than the
            // source.
            dest = new List<ConcentrationDataSeries>();
            foreach (T item in source)
            {
                if (item != null)
                {
                    ConcentrationDataSeries tmp = new ConcentrationDataSeries(item.Type, item.ColCnt, item.ClassCnt, 0);

                    // Large time series files are not cloned, check the file size instead of the number of records
                    float size = GetTimeSeriesFileSize(m_model, item.Type);
                    // The size is looked up per item by that item's type, so series of different
                    // types in one list may be treated differently.
                    try
                    {
                        // Below MAX_TIME_SERIES_FILE_SIZE the item is deep-copied through Clone;
                        // otherwise the same object is put in the destination, so edits made
                        // through the destination then also change the source.
                        if (size < CommonLib.MAX_TIME_SERIES_FILE_SIZE)
                            tmp = (ConcentrationDataSeries)item.Clone();
                        else
                            tmp = item;
                    }
                    catch (Exception ex)
                    {
                        // A failing Clone is reported to Sentry and the original object is shared
                        // instead, so the copy still completes with one entry per non-null item.
                        SentrySdk.CaptureException(ex);
                        tmp = item;
                    }
                    dest.Add(tmp);
                }
            }
        }

        /// <summary>
        /// Assign source to dest instead of cloning
        /// </summary>
        /// <param name="source">Source List of EFDC data series</param>
        /// <param name="dest">Destination List of EFDC data series</param>
        public void CopyData<T>(List<T> source, ref List<DataSeries> dest)
            where T : DataSeries
        {

            // Unlike the concentration overload, no item is cloned and nulls are not filtered, so
            // the new list holds exactly the source references in the same order.
            dest = new List<DataSeries>();
            foreach (T item in source)
            {

                DataSeries tmp = item;

                dest.Add(tmp);
            }
        }


        /// <summary>
        /// Load Chart<ConcentrationDataSeries>
        /// </summary>
        /// <param name="m_data">List &lt; T &gt; m_data</param>
        /// <param name="bclass">class</param>
        /// <param name="ClsOpt">Class Option: (0) Single Class, (1) Averaged Class, (2) Total Class</param>
        /// <param name="LyrOpt">Layer Option: (0) Single Layer, (1) Averaged Layer, (2) Total Layer</param>
        public void LoadTS<T>(Form parent, List<T> m_data, bool bclass = false, int ClsOpt = 0, int LyrOpt = 0)
            where T : ConcentrationDataSeries
        {
            // The reference series supplies the type used for the axis quantity and units of every
            // line this overload draws.
            ConcentrationDataSeries dataSeries = null;
            // A negative or too large idxBC falls back to 0, so with 4 series and idxBC = -1
            // series 0 becomes the reference.
            int idx = idxBC < 0 || idxBC >= m_data.Count ? 0 : idxBC;
            if (idx < m_data.Count)
                dataSeries = (ConcentrationDataSeries)m_data[idx];

            Units[] Unit = null;
            // The parent must be a frmPlotTS; any other form makes the cast throw
            // InvalidCastException.
            frmPlotTS pt = (frmPlotTS)parent;
            // The selection arrays are indexed by series number, class number and column (layer)
            // number below, so each must be at least as long as the data it flags.
            bool[] Class = pt.isClasses;
            bool[] Series = pt.isSeries;
            bool[] layers = pt.isLayer;
            EFDCChart m_chart = pt.EFDC_Chart;
            m_chart.BottomAxis.Title.Text = "Time";
            // Class names come from the bcGroup field, not from the series type, so bcGroup must
            // match the data or the "Class" titles will carry names from another set.
            List<String> actToBind = BindClass(bcGroup, dataSeries);
            double time1 = pt.TimeStart;
            double time2 = pt.TimeEnd;
            string tscontituityCheckStr = "";

            string TSItem = "";

            // A NaN at either end of the window means nothing is plotted.
            if (double.IsNaN(time1) || double.IsNaN(time2))
                return;
            // Both window ends are passed by reference, so CheckTimeModel may change the window
            // before any row is tested.
            EE_General.CheckTimeModel(m_model, ref time1, ref time2, out tscontituityCheckStr);

            float value = 0, tempV = 0, V = 0;
            // SeriesQuantity returns the parameter for the type along with a fallback name and
            // units; the parameter's own name wins when it is not null.
            EVRALIX.EFDC.Parameter.Parameter tmpPar = EVRALIX.EFDC.BoundaryConditions.EFDC_DataSeries.SeriesQuantity(m_model, dataSeries.Type, out TSItem, out Unit);
            TSItem = tmpPar != null ? tmpPar.Name : TSItem;

            // Four layouts follow, chosen by LyrOpt and ClsOpt: both nonzero gives one line per
            // series combining classes and layers; LyrOpt 0 gives one line per selected layer
            // combining classes; ClsOpt 0 gives one line per selected class combining layers; both
            // 0 gives one line per class and layer pair with raw values.
            for (int i = 0; i < m_data.Count; i++)
            {
                if (Series[i])
                {
                    int cols = m_data[i].ColCnt;
                    int rows = m_data[i].RowCnt;


                    // Becomes true once a value that differs from InvalidFlag is used, and a line
                    // is added to the chart only after that happens.
                    bool flgInvalid = false;

                    if (LyrOpt != 0 && ClsOpt != 0)
                    {
                        EFDCSeries line = new EFDCSeries(m_chart);
                        line.XAxis = new ChartAxis(m_chart, DockStyle.Bottom, true, "Time", new UnitTimeDay[] { new UnitTimeDay(), new UnitTimeDay() });

                        if (m_data[i].Type == DataSeriesType.WQ_TIME_SERIES_DATA)
                        {
                            line.YAxis = new ChartAxis(m_chart, DockStyle.Left, true, "Concentration", Unit);
                        }
                        else
                        {
                            line.YAxis = new ChartAxis(m_chart, DockStyle.Left, true, TSItem, Unit);
                        }

                        line.YQuantity = tmpPar;
                        // ClsOpt 2 labels the line as a class total; any other nonzero value
                        // labels it as a class average.
                        string clsType = ClsOpt == 2 ? "Total Classes" : "Averaged Class";

                        line.Title = TSItem + ", " + m_data[i].Name + ", " + clsType;
                        // Sediment types replace the generic title with one naming cohesive or
                        // non-cohesive classes and the series.
                        if (m_data[i].Type == DataSeriesType.SEDIMENT_COHESIVE_TIME_SERIES_DATA)
                        {
                            clsType = ClsOpt == 2 ? "Total Cohesive Classes" : "Averaged Cohesive Class";
                            line.Title = string.Format("{0}, Series {1}", clsType, m_data[i].Name);
                        }
                        else if (m_data[i].Type == DataSeriesType.SEDIMENT_NONCOHESIVE_TIME_SERIES_DATA)
                        {
                            clsType = ClsOpt == 2 ? "Total Non-Cohesive Classes" : "Averaged Non-Cohesive Class";
                            line.Title = string.Format("{0}, Series {1}", clsType, m_data[i].Name);
                        }
                        else if (string.IsNullOrEmpty(TSItem))
                        {
                            line.Title = TSItem + ", " + m_data[i].Name + ", " + clsType;
                        }
                        else
                        {
                            line.Title = m_data[i].Name + ", " + clsType;
                        }
                        // Appends the layer mode, "Total Layers" for LyrOpt 2 and "Averaged Layer"
                        // otherwise.
                        line.Title += LyrOpt == 2 ? "Total Layers" : "Averaged Layer";

                        for (int n = 0; n < rows; n++)
                        {
                            if ((time1 == -1 && time1 == -1) || EFDC_DataSeries.TimeValidInRange(m_data[i].Times, n, rows, time1, time2))
                            {
                                value = 0;
                                int clsCnt = 0;

                                // For each row, every selected class is reduced over the selected
                                // layers first, and the class results are then combined.
                                for (int m = 0; m < Class.Length; m++)
                                {
                                    if (Class[m])
                                    {
                                        int tempCnt = 0;
                                        tempV = 0;
                                        V = 0;
                                        for (int k = 0; k < cols; k++)
                                        {
                                            // Column k is a layer, so GlobalDzc must have at least
                                            // as many entries as the series has columns; entries
                                            // equal to InvalidFlag add neither value nor
                                            // thickness.
                                            if (layers[k] && m_data[i].Values[m, n, k] != m_data[i].InvalidFlag)
                                            {
                                                flgInvalid = true;
                                                // LyrOpt 1 builds a thickness-weighted mean: layers
                                                // with thickness 0.4 and 0.6 holding 10 and 20 give
                                                // (4 + 12) / 1.0 = 16, while LyrOpt 2 simply sums
                                                // them to 30.
                                                if (LyrOpt == 1)
                                                {
                                                    float t = m_data[i].Values[m, n, k] * m_model.Grid.ControlData.GridVertical.GlobalDzc[k];
                                                    V += m_model.Grid.ControlData.GridVertical.GlobalDzc[k];
                                                    tempV += t;
                                                }
                                                else
                                                {
                                                    tempV += m_data[i].Values[m, n, k];
                                                }

                                                tempCnt++;
                                            }
                                        }
                                        // The V > 0 test skips the division when no valid layer
                                        // was found, leaving that class at 0.
                                        if (LyrOpt == 1 && V > 0)
                                        {
                                            tempV /= V;
                                        }
                                        // Class results are summed, so with ClsOpt 2 class
                                        // averages of 16 and 8 give 24.
                                        value += tempV;
                                        clsCnt++;
                                    }
                                }
                                // ClsOpt 1 divides by the number of selected classes, so 16 and 8
                                // give 12; with no class selected the count is 0 and the float
                                // division gives NaN rather than throwing.
                                if (ClsOpt == 1)
                                {
                                    value /= clsCnt;
                                }

                                // With no window the row time is used as is; otherwise a time
                                // before the window is drawn at its start and one after it at its
                                // end, so with a window of 10 to 20 a row at 8 is drawn at x = 10.
                                if (time1 == -1 && time2 == -1)
                                {
                                    line.Add(m_data[i].Times[n], value);
                                }
                                else
                                {
                                    if (m_data[i].Times[n] < time1)
                                    {
                                        line.Add(time1, value);
                                    }
                                    else if (m_data[i].Times[n] > time2)
                                    {
                                        line.Add(time2, value);
                                    }
                                    else
                                    {
                                        line.Add(m_data[i].Times[n], value);
                                    }
                                }

                            }
                        }
                        // Series whose selected values are all InvalidFlag produce no line.
                        if (flgInvalid)
                        {
                            line.isBcTSData = true;
                            m_chart.Add(line);
                        }
                    }
                    else if (LyrOpt == 0 && ClsOpt != 0)// single layer
                    {
                        // One line per selected layer; each one combines the selected classes at
                        // that layer.
                        for (int k = 0; k < cols; k++)
                        {
                            if (layers[k])
                            {
                                EFDCSeries line = new EFDCSeries();
                                line.XAxis = new ChartAxis(m_chart, DockStyle.Bottom, true, "Time", new UnitTimeDay[] { new UnitTimeDay(), new UnitTimeDay() });

                                if (m_data[i].Type == DataSeriesType.WQ_TIME_SERIES_DATA)
                                {
                                    line.YAxis = new ChartAxis(m_chart, DockStyle.Left, true, "Concentration", Unit);
                                }
                                else
                                {
                                    line.YAxis = new ChartAxis(m_chart, DockStyle.Left, true, TSItem, Unit);
                                }

                                line.YQuantity = tmpPar;
                                string clsType = ClsOpt == 2 ? "Total Classes" : "Averaged Class";
                                line.Title = TSItem + ", " + m_data[i].Name + ", " + clsType;
                                if (m_data[i].Type == DataSeriesType.SEDIMENT_COHESIVE_TIME_SERIES_DATA)
                                {
                                    clsType = ClsOpt == 2 ? "Total Cohesive Classes" : "Averaged Cohesive Class";
                                    line.Title = string.Format("{0}, Series {1}", clsType, m_data[i].Name);
                                }
                                else if (m_data[i].Type == DataSeriesType.SEDIMENT_NONCOHESIVE_TIME_SERIES_DATA)
                                {
                                    clsType = ClsOpt == 2 ? "Total Non-Cohesive Classes" : "Averaged Non-Cohesive Class";
                                    line.Title = string.Format("{0}, Series {1}", clsType, m_data[i].Name);
                                }
                                else if (string.IsNullOrEmpty(TSItem))
                                {
                                    line.Title = TSItem + ", " + m_data[i].Name + ", " + clsType;
                                }
                                else
                                {
                                    line.Title = m_data[i].Name + ", " + clsType;
                                }
                                // The layer number is shown one-based, so column 0 is titled
                                // "Layer 1".
                                line.Title = line.Title + ", Layer " + (k + 1).ToString();

                                for (int n = 0; n < rows; n++)
                                {
                                    if ((time1 == -1 && time1 == -1) || EFDC_DataSeries.TimeValidInRange(m_data[i].Times, n, rows, time1, time1))
                                    {
                                        value = 0;
                                        V = 0;
                                        int tempCnt = 0;
                                        // Only selected classes are read at layer k, and entries
                                        // equal to InvalidFlag are skipped.
                                        for (int m = 0; m < Class.Length; m++)
                                        {
                                            if (Class[m] && m_data[i].Values[m, n, k] != m_data[i].InvalidFlag)
                                            {
                                                flgInvalid = true;
                                                // With ClsOpt 1 each class value is multiplied by
                                                // the thickness of layer k and that thickness is
                                                // added to V; otherwise the raw values are summed.
                                                if (ClsOpt == 1)
                                                {
                                                    float z = m_data[i].Values[m, n, k] * m_model.Grid.ControlData.GridVertical.GlobalDzc[k];
                                                    value += z;
                                                    V += m_model.Grid.ControlData.GridVertical.GlobalDzc[k];
                                                }
                                                else
                                                {
                                                    value += m_data[i].Values[m, n, k];
                                                }
                                                tempCnt++;
                                            }
                                        }
                                        if (LyrOpt == 1 && V > 0)
                                        {
                                            value /= V;
                                        }
                                        if (time1 == -1 && time1 == -1)
                                        {
                                            line.Add(m_data[i].Times[n], value);
                                        }
                                        else
                                        {
                                            // Same window edge rule as above: times before the
                                            // start are drawn at the start, times after the end at
                                            // the end.
                                            if (m_data[i].Times[n] < time1)
                                            {
                                                line.Add(time1, value);
                                            }
                                            else if (m_data[i].Times[n] > time2)
                                            {
                                                line.Add(time2, value);
                                            }
                                            else
                                            {
                                                line.Add(m_data[i].Times[n], value);
                                            }

                                        }
                                    }
                                }
                                if (flgInvalid)
                                {
                                    line.isBcTSData = true;
                                    m_chart.Add(line);
                                }

                            }
                        }
                    }
                    else if (LyrOpt != 0 && ClsOpt == 0)
                    {
                        // One line per selected class; each one reduces the selected layers of
                        // that class.
                        for (int m = 0; m < Class.Length; m++)
                        {
                            if (Class[m])
                            {
                                EFDCSeries line = new EFDCSeries();
                                line.XAxis = new ChartAxis(m_chart, DockStyle.Bottom, true, "Time", new UnitTimeDay[] { new UnitTimeDay(), new UnitTimeDay() });
                                if (m_data[i].Type == DataSeriesType.WQ_TIME_SERIES_DATA)
                                {
                                    line.YAxis = new ChartAxis(m_chart, DockStyle.Left, true, "Concentration", Unit);
                                }
                                else
                                {
                                    line.YAxis = new ChartAxis(m_chart, DockStyle.Left, true, TSItem, Unit);
                                }

                                line.YQuantity = tmpPar;
                                // Generic label; the branches below replace it for sediment types
                                // and use the BindClass name otherwise.
                                string clsType = "Class " + (m + 1).ToString();

                                line.Title = TSItem + ", " + m_data[i].Name + ", " + clsType;

                                if (m_data[i].Type == DataSeriesType.SEDIMENT_COHESIVE_TIME_SERIES_DATA)
                                {
                                    line.Title = string.Format("Cohesive Class {0}, Series {1}", m + 1, m_data[i].Name);
                                }
                                else if (m_data[i].Type == DataSeriesType.SEDIMENT_NONCOHESIVE_TIME_SERIES_DATA)
                                {
                                    line.Title = string.Format("Non-Cohesive Class {0}, Series {1}", m + 1, m_data[i].Name);
                                }
                                else if (!string.IsNullOrEmpty(TSItem))
                                {
                                    // actToBind must have an entry at index m, so every selected
                                    // class needs a name from the bcGroup list.
                                    line.Title = TSItem + ", " + m_data[i].Name + ", Class " + actToBind[m];
                                }
                                else
                                {
                                    line.Title = m_data[i].Name + ", Class " + actToBind[m];
                                }
                                // Here the layer suffix has a leading comma, giving titles such as
                                // "Flow, S1, Class Sand, Total Layers".
                                line.Title += LyrOpt == 2 ? ", Total Layers" : ", Averaged Layer";

                                for (int n = 0; n < rows; n++)
                                {
                                    if ((time1 == -1 && time1 == -1) || EFDC_DataSeries.TimeValidInRange(m_data[i].Times, n, rows, time1, time2))
                                    {
                                        value = 0;
                                        V = 0;
                                        int tempCnt = 0;
                                        // Same layer reduction as in the combined case: sum for
                                        // LyrOpt 2, thickness-weighted mean for LyrOpt 1, with
                                        // InvalidFlag entries left out.
                                        for (int k = 0; k < cols; k++)
                                        {
                                            if (layers[k] && m_data[i].Values[m, n, k] != m_data[i].InvalidFlag)
                                            {
                                                flgInvalid = true;
                                                if (LyrOpt == 1)
                                                {
                                                    float z = m_data[i].Values[m, n, k] * m_model.Grid.ControlData.GridVertical.GlobalDzc[k];
                                                    value += z;
                                                    V += m_model.Grid.ControlData.GridVertical.GlobalDzc[k];
                                                }
                                                else
                                                {
                                                    value += m_data[i].Values[m, n, k];
                                                }
                                                tempCnt++;
                                            }
                                        }

                                        // Divides by the summed thickness only in averaging mode
                                        // and only when some layer was valid.
                                        if (LyrOpt == 1 && V > 0)
                                        {
                                            value /= V;
                                        }
                                        if (time1 == -1 && time1 == -1)
                                        {
                                            line.Add(m_data[i].Times[n], value);
                                        }
                                        else
                                        {
                                            if (m_data[i].Times[n] < time1)
                                            {
                                                line.Add(time1, value);
                                            }
                                            else if (m_data[i].Times[n] > time2)
                                            {
                                                line.Add(time2, value);
                                            }
                                            else
                                            {
                                                line.Add(m_data[i].Times[n], value);
                                            }
                                        }
                                    }
                                }
                                if (flgInvalid)
                                {
                                    line.isBcTSData = true;
                                    m_chart.Add(line);
                                }

                            }
                        }
                    }
                    else
                    {
                        // Neither option is set, so each selected class and layer pair gets its
                        // own line of raw values.
                        for (int m = 0; m < Class.Length; m++)
                        {
                            if (Class[m])
                            {
                                for (int k = 0; k < cols; k++)
                                {
                                    if (layers[k])
                                    {
                                        EFDCSeries line = new EFDCSeries();
                                        line.XAxis = new ChartAxis(m_chart, DockStyle.Bottom, true, "Time", new UnitTimeDay[] { new UnitTimeDay(), new UnitTimeDay() });

                                        if (m_data[i].Type == DataSeriesType.WQ_TIME_SERIES_DATA)
                                        {
                                            line.YAxis = new ChartAxis(m_chart, DockStyle.Left, true, "Concentration", Unit);
                                        }
                                        else
                                        {
                                            line.YAxis = new ChartAxis(m_chart, DockStyle.Left, true, TSItem, Unit);
                                        }

                                        line.YQuantity = tmpPar;
                                        // Sediment titles use one-based class and layer numbers;
                                        // other types use the BindClass name and a one-based layer
                                        // number.
                                        if (m_data[i].Type == DataSeriesType.SEDIMENT_COHESIVE_TIME_SERIES_DATA)
                                        {
                                            line.Title = string.Format("Cohesive Class {0}, Series {1}, Layer {2}", m + 1, m_data[i].Name, k + 1);
                                        }
                                        else if (m_data[i].Type == DataSeriesType.SEDIMENT_NONCOHESIVE_TIME_SERIES_DATA)
                                        {
                                            line.Title = string.Format("Non-Cohesive Class {0}, Series {1}, Layer {2}", m + 1, m_data[i].Name, k + 1);
                                        }
                                        else if (!string.IsNullOrEmpty(TSItem))
                                        {
                                            line.Title = TSItem + ", " + m_data[i].Name + ", Class " + actToBind[m] + ", Layer " + (k + 1).ToString();
                                        }
                                        else
                                        {
                                            line.Title = m_data[i].Name + ", Class " + actToBind[m] + ", Layer " + (k + 1).ToString();
                                        }


                                        // Values are added without comparing them to InvalidFlag,
                                        // so flagged entries are plotted as numbers.
                                        for (int n = 0; n < rows; n++)
                                        {
                                            if (time1 == -1 && time1 == -1)
                                            {
                                                line.Add(m_data[i].Times[n], m_data[i].Values[m, n, k]);
                                            }
                                            else
                                            {
                                                if (EFDC_DataSeries.TimeValidInRange(m_data[i].Times, n, rows, time1, time1))
                                                {
                                                    if (m_data[i].Times[n] < time1)
                                                    {
                                                        line.Add(time1, (double)m_data[i].Values[m, n, k]);
                                                    }
                                                    else if (m_data[i].Times[n] > time2)
                                                    {
                                                        line.Add(time2, (double)m_data[i].Values[m, n, k]);
                                                    }
                                                    else
                                                    {
                                                        line.Add(m_data[i].Times[n], (double)m_data[i].Values[m, n, k]);
                                                    }
                                                }
                                            }
                                        }
                                        // The line is added even when it has no points, since this
                                        // layout does not track valid values.
                                        line.isBcTSData = true;
                                        m_chart.Add(line);

                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        #region Load Harmonic

        /// <summary>
        /// Draws water surface elevation computed from each selected harmonic series over the
        /// model's run time, sampling at a fixed step instead of reading stored rows.
        /// </summary>
        public void LoadTS<T>(Form parent, Model m_model, List<T> m_data)
           where T : HarmonicDataSeries
        {
            bool flgInvalid = false;
            int idx = idxBC < 0 || idxBC >= m_data.Count ? 0 : idxBC;
            Units[] Unit = null;

            double strt = Double.MaxValue;
            double end = Double.MinValue;
            double wse = 0;
            frmPlotTS pt = (frmPlotTS)parent;
            bool[] Series = pt.isSeries;
            EFDCChart m_chart = pt.EFDC_Chart;
            // Lines are appended straight to the chart's Series list instead of going through
            // m_chart.Add.
            List<EFDCSeries> m_lines = m_chart.Series;

            // The run's begin and end times seed the range, which the boundary-interpolation
            // series may then widen.
            strt = m_model.Timing.TBEGIN; //use TBEGIN as start time
            end = m_model.Timing.TEND; //use TEND    as end time


            //Note always run Water Level plots first, so that has the PSER to set the max and min
            //Get max and min from available TimeSeries
            for (int i = 0; i < m_model.PSER.Count; i++)
            {
                // Each PSER series must have at least one time, since its first and last entries
                // are read without a length check.
                strt = Math.Min(strt, m_model.PSER[i].Times[0]);
                end = Math.Max(end, m_model.PSER[i].Times[m_model.PSER[i].Times.Length - 1]);
            }

            // The loop runs over the model's HARSER list rather than m_data, so Series must have
            // an entry for each harmonic series.
            for (int i = 0; i < m_model.HARSER.Count; i++)
            {
                if (Series[i])
                {
                    EFDCSeries line = new EFDCSeries(m_chart);
                    line.XAxis = new ChartAxis(m_chart, DockStyle.Bottom, true, "Time", new UnitTimeDay[] { new UnitTimeDay(), new UnitTimeDay() });
                    // The Y axis and quantity are water elevation for every harmonic line,
                    // whatever the series holds.
                    line.YAxis = new ChartAxis(m_chart, DockStyle.Left, true, m_model.Parameters[EVRALIX.Common.Enums.Parameters.WaterElevation].Name, null);
                    line.YQuantity = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.WaterElevation);
                    line.Title = m_model.HARSER[i].Name;
                    double tideDuration = end - strt;
                    int NHPD;//Number of Harmonic Per Day
                    // Spans over 50 days use 24 samples per day (a step of 1/24 day, about one
                    // hour); shorter spans use 48 (half an hour), so a 30-day span gives 1440
                    // points.
                    if (tideDuration > 50)
                    {
                        NHPD = 24;
                    }
                    else
                    {
                        NHPD = 48;
                    }
                    float deltT = 1.0f / NHPD;
                    if (deltT < 0)
                    {
                        DialogService.Show(Constants.CanNotGenerateTideSeries);
                        return;
                    }
                    int nOut = (int)(tideDuration / deltT);
                    if (nOut > 1000000)
                    {
                        DialogService.Show(Constants.TooManyPointForGeneratingTideSeries);
                    }
                    else
                        if (nOut < 100)
                        {
                            nOut = 200;

                            deltT = (float)(tideDuration / nOut);
                        }
                    double t = strt;
                    // Sampling starts at the span start and stops before reaching the end, so the
                    // end time itself is never sampled.
                    while (t < end)
                    {
                        wse = m_model.BoundaryConditionRepository.Get_CurBCHead(null, ((HarmonicDataSeries)m_model.HARSER[i]), t, true);
                        line.Add(t, wse);
                        t += deltT;
                    }

                    // An empty line, which happens when the start is not before the end, shows a
                    // message and returns, so later harmonic series are not drawn either.
                    if (line.Points.Count < 1)
                    {
                        DialogService.Show("There is no time series data to plot!", "Plotting " + m_model.HARSER[i].Name);
                        return;
                    }
                    else
                    {
                        line.isBcTSData = true;
                        m_lines.Add(line);
                    }
                }
            }
        }

        #endregion

        #region Load Harmonic Single
        /// <summary>
        /// Draws a single harmonic series chosen by iser, using the same sampling as the
        /// multi-series overload but the model stored in the field.
        /// </summary>
        public void LoadTS<T>(Form parent, List<T> m_data,int iser)
           where T : HarmonicDataSeries
        {
            bool flgInvalid = false;
            int idx = idxBC < 0 || idxBC >= m_data.Count ? 0 : idxBC;
            Units[] Unit = null;

            double strt = Double.MaxValue;
            double end = Double.MinValue;
            double wse = 0;
            // -1 or an index past the end of HARSER draws nothing.
            if (iser == -1 || iser >= m_model.HARSER.Count)
                return;
            frmPlotTS pt = (frmPlotTS)parent;
            EFDCChart m_chart = pt.EFDC_Chart;
            List<EFDCSeries> m_lines = m_chart.Series;

            strt = m_model.Timing.TBEGIN; //use TBEGIN as start time
            end = m_model.Timing.TEND; //use TEND    as end time

            // Equal begin and end times mean the model run period has not been set, so the user is
            // told and nothing is drawn.
            if (strt == end)
            {
                DialogService.Show("Model timing hasn't been initialize!");
                return;
            }


            //Note always run Water Level plots first, so that has the PSER to set the max and min
            //Get max and min from available TimeSeries
            for (int i = 0; i < m_model.PSER.Count; i++)
            {
                strt = Math.Min(strt, m_model.PSER[i].Times[0]);
                end = Math.Max(end, m_model.PSER[i].Times[m_model.PSER[i].Times.Length - 1]);
            }

            EFDCSeries line = new EFDCSeries(m_chart);
            line.XAxis = new ChartAxis(m_chart, DockStyle.Bottom, true, "Time", new UnitTimeDay[] { new UnitTimeDay(), new UnitTimeDay() });
            line.YAxis = new ChartAxis(m_chart, DockStyle.Left, true, m_model.Parameters[EVRALIX.Common.Enums.Parameters.WaterElevation].Name, null);
            line.YQuantity = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.WaterElevation);
            line.Title = m_model.HARSER[iser].Name;


            double tideDuration = end - strt;
            int NHPD;//Number of Harmonic Per Day
            // Same step rule as the multi-series overload: 24 samples per day above 50 days, 48
            // otherwise.
            if (tideDuration > 50)
            {
                NHPD = 24;
            }
            else
            {
                NHPD = 48;
            }
            float deltT = 1.0f / NHPD;
            if (deltT < 0)
            {
                DialogService.Show(Constants.CanNotGenerateTideSeries);
                return;
            }
            int nOut = (int)(tideDuration / deltT);
            if (nOut > 1000000)
            {
                DialogService.Show(Constants.TooManyPointForGeneratingTideSeries);
            }
            else
                if (nOut < 100)
                {
                    nOut = 200;
                    
                    deltT = (float)(tideDuration / nOut);
                }
            double t = strt;
            // Each sample asks the repository for the head at time t from the chosen harmonic
            // series.
            while (t < end)
            {
                wse = m_model.BoundaryConditionRepository.Get_CurBCHead(null, ((HarmonicDataSeries)m_model.HARSER[iser]), t, true);
                line.Add(t, wse);
                t += deltT;
            }

            // No sample means the span was empty, so a message names the series and no line is
            // added.
            if (line.Points.Count < 1)
            {
                DialogService.Show("There is no time series data to plot!", "Plotting " + m_model.HARSER[iser].Name);
                return;
            }
            else
            {
                line.isBcTSData = true;
                m_lines.Add(line);
            }
        }

        #endregion

        #region Load Concentration
        /// <summary>
        /// Plots one concentration series, the reference chosen by idxBC, with one line per column
        /// and the class fixed by the clsOpt field; no series, layer or class selection from the
        /// form is used.
        /// </summary>
        public void LoadTS<T>(Form parent, Model m_model, List<T> m_data, bool bclass = false)
           where T : ConcentrationDataSeries
        {
            ConcentrationDataSeries dataSeries = null;
            int idx = idxBC < 0 || idxBC >= m_data.Count ? 0 : idxBC;
            if (idx < m_data.Count)
                dataSeries = (ConcentrationDataSeries)m_data[idx];

            Units[] Unit = null;
            // A reference series with no rows draws nothing.
            if (dataSeries.RowCnt == 0)
                return;
            frmPlotTS pt = (frmPlotTS)parent;

            EFDCChart m_chart = pt.EFDC_Chart;
            m_chart.BottomAxis.Title.Text = "Time";
            double time1 = pt.TimeStart;
            double time2 = pt.TimeEnd;
            string TSItem = "";
            string tscontituityCheckStr = "";

            // The axis quantity and units come from the reference series type; its parameter name
            // replaces the fallback name when present.
            EVRALIX.EFDC.Parameter.Parameter tmpPar = EVRALIX.EFDC.BoundaryConditions.EFDC_DataSeries.SeriesQuantity(m_model, dataSeries.Type, out TSItem, out Unit);
            TSItem = tmpPar != null ? tmpPar.Name : TSItem;

            // Every column becomes a line, and the line is added even if the window removes all
            // its rows.
            for (int j = 0; j < dataSeries.ColCnt; j++)
            {
                EFDCSeries line = new EFDCSeries(m_chart);
                line.XAxis = new ChartAxis(m_chart, DockStyle.Bottom, true, "Time", new UnitTimeDay[] { new UnitTimeDay(), new UnitTimeDay() });
                if (dataSeries.Type == DataSeriesType.WQ_TIME_SERIES_DATA)
                {
                    line.YAxis = new ChartAxis(m_chart, DockStyle.Left, true, "Concentration", Unit);
                }
                else
                {
                    line.YAxis = new ChartAxis(m_chart, DockStyle.Left, true, TSItem, Unit);
                }

                line.YQuantity = tmpPar;
                // Sediment titles show the class as clsOpt + 1 together with the series name and
                // column header; other types use the quantity name when there is one.
                if (dataSeries.Type == DataSeriesType.SEDIMENT_COHESIVE_TIME_SERIES_DATA)
                {
                    line.Title = string.Format("Cohesive ({0}), Series: {1}, {2}", clsOpt + 1, dataSeries.Name, dataSeries.Columns[j]);
                }
                else if (dataSeries.Type == DataSeriesType.SEDIMENT_NONCOHESIVE_TIME_SERIES_DATA)
                {
                    line.Title = string.Format("Non-Cohesive ({0}), Series: {1}, {2}", clsOpt + 1, dataSeries.Name, dataSeries.Columns[j]);
                }
                else if (!string.IsNullOrEmpty(TSItem))
                {
                    line.Title = TSItem + ", " + dataSeries.Name + ", " + dataSeries.Columns[j];
                }
                else
                {
                    line.Title = dataSeries.Name + ", " + dataSeries.Columns[j];
                }
                for (int i = 0; i < dataSeries.RowCnt; i++)
                {
                    if (time1 == -1 && time1 == -1)
                    {
                        // Values are read at [clsOpt, row, column], so clsOpt must be a valid
                        // class index for this series.
                        line.Add(dataSeries.Times[i], dataSeries.Values[clsOpt, i, j]);
                    }
                    else
                        if (EFDC_DataSeries.TimeValidInRange(dataSeries.Times, i, dataSeries.RowCnt, time1, time1))
                        {
                            // Rows before the window are drawn at its start and rows after it at
                            // its end.
                            if (dataSeries.Times[i] < time1)
                            {
                                line.Add(time1, dataSeries.Values[clsOpt, i, j]);
                            }
                            else
                                if (dataSeries.Times[i] > time2)
                                {
                                    line.Add(time2, dataSeries.Values[clsOpt, i, j]);
                                }
                                else
                                {
                                    line.Add(dataSeries.Times[i], dataSeries.Values[clsOpt, i, j]);
                                }

                        }
                }
                line.isBcTSData = true;
                m_chart.Add(line);
            }
        }

        #endregion

        #region Load TimeSeries Default
        /// <summary>
        /// Plots one line per selected series and selected column of plain two-dimensional series,
        /// with the selections and window passed in by the caller; a window of -1 at both ends
        /// keeps every row.
        /// </summary>
        public void LoadTS<T>(Form parent, List<T> m_data, bool[] isSeries, bool[] isLayer, double time1 = 0, double time2 = 0)
            where T : DataSeries
        {
            DataSeries m_item = null;
            int idx = idxBC < 0 || idxBC >= m_data.Count ? 0 : idxBC;
            if (idx < m_data.Count)
                m_item = (DataSeries)m_data[idx];

            Units[] Unit = null;
            frmPlotTS pt = (frmPlotTS)parent;
            EFDCChart m_chart = pt.EFDC_Chart;
            m_chart.BottomAxis.Title.Text = "Time";
            string tscontituityCheckStr = "";

            string TSItem = "";

            // isSeries is indexed by series number and isLayer by column number, so both arrays
            // must cover the data.
            for (int i = 0; i < m_data.Count; i++)
            {
                if (isSeries[i])
                {
                    for (int j = 0; j < m_data[i].ColCnt; j++)
                    {
                        if (isLayer[j])
                        {
                            EFDCSeries line = new EFDCSeries(m_chart);
                            line.XAxis = new ChartAxis(m_chart, DockStyle.Bottom, true, "Time", new UnitTimeDay[] { new UnitTimeDay(), new UnitTimeDay() });
                            // The quantity is looked up per series type, and its units replace the
                            // fallback units when the parameter exists.
                            EVRALIX.EFDC.Parameter.Parameter tmpPar = EVRALIX.EFDC.BoundaryConditions.EFDC_DataSeries.SeriesQuantity(m_model, m_data[i].Type, out TSItem, out Unit);
                            TSItem = tmpPar != null ? tmpPar.Name : TSItem;
                            Unit = tmpPar != null ? tmpPar.Units : Unit;

                            // The special axis cases test the reference series type, not the type
                            // of the series being drawn.
                            if (j == 1 && m_item.Type == DataSeriesType.WIND_TIME_SERIES_DATA)//Type
                            {
                                // For wind, the second column goes on a right-hand axis with the
                                // CONSTITUENTS_CONCEN_FOR_ENTRAINMENT_SWWR parameter, or
                                // arc-degree units when that parameter is missing.
                                line.YDockType = DockStyle.Right;
                                tmpPar = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.CONSTITUENTS_CONCEN_FOR_ENTRAINMENT_SWWR);
                                Unit = tmpPar != null ? tmpPar.Units : new Units[] { new UnitArcDegree(), new UnitArcDegree() };
                                line.YAxis = new ChartAxis(m_chart, DockStyle.Right, true, Utilities.GetDescription(EVRALIX.Common.Enums.Parameters.CONSTITUENTS_CONCEN_FOR_ENTRAINMENT_SWWR), Unit);
                                line.YQuantity = tmpPar;
                            }
                            else if (j == 1 && m_item.Type == DataSeriesType.GROUNDWATER_TIME_SERIES_DATA)//Type
                            {
                                //entrainment concentration for all constituents
                                line.YDockType = DockStyle.Right;
                                line.YAxis = new ChartAxis(m_chart, DockStyle.Right, true, "Water Column Constituents", null);
                            }

                            else if (m_item.Type == DataSeriesType.ATMOSPHERIC_TIME_SERIES_DATA)//Type
                            {
                                // Atmospheric columns are each labelled by their own column
                                // header.
                                line.YAxis = new ChartAxis(m_chart, DockStyle.Left, true, m_data[i].Columns[j], null);
                            }
                            else if (m_item.Type == DataSeriesType.WITHDRAW_RETURN_FLOWS_DATA)//Type
                            {
                                // The first withdrawal column uses the flow parameter and flow
                                // units on the left axis, and any further column goes on a
                                // right-hand "Rise/Fall" axis.
                                if (j == 0)
                                {
                                    //Scale back to original input unit
                                    tmpPar = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.WITHDRAW_RETURN_FLOWS_SWWR);
                                    Unit = tmpPar != null ? tmpPar.Units : new Units[] { new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond() };

                                    line.YAxis = new ChartAxis(m_chart, DockStyle.Left, true, "WithDraw/Return Flows", Unit);
                                    line.YQuantity = tmpPar;
                                }
                                else
                                {
                                    line.YDockType = DockStyle.Right;
                                    line.YAxis = new ChartAxis(m_chart, DockStyle.Right, true, "Rise/Fall", null);
                                }
                                // Clearing the parameter makes the title below fall back to the
                                // column header and units.
                                tmpPar = null;
                            }

                            
                                else
                                {
                                    line.YAxis = new ChartAxis(m_chart, DockStyle.Left, true, TSItem, Unit);
                                    line.YQuantity = tmpPar;
                                }
                            
                            // Titles use the parameter name unless there is none or it is
                            // shortwave radiation, in which case the column header and its units
                            // are shown, for example "S1, Solar (W/m2)".
                            if (tmpPar != null && tmpPar.ID != EVRALIX.Common.Enums.Parameters.SHORTWAVE_RADIATION_SWVC)
                            {
                                line.Title = m_data[i].Name + ", " + tmpPar.Name;
                            }
                            else
                            {
                                line.Title = m_data[i].Name;
                                line.Title += ", " + m_data[i].Columns[j] + " (" + m_data[i].Units[j] + ")";
                            }
                            for (int k = 0; k < m_data[i].RowCnt; k++)
                            {
                                // Both ends at -1 keep every row with its own time.
                                if (time1 == -1 && time2 == -1)
                                {
                                    line.Add(m_data[i].Times[k], m_data[i].Values[k, j]);
                                }
                                else
                                {
                                    // Otherwise only rows accepted by TimeValidInRange are drawn,
                                    // with times outside the window moved to its nearer edge.
                                    if (EFDC_DataSeries.TimeValidInRange(m_data[i].Times, k, m_data[i].RowCnt, time1, time2))
                                    {
                                        if (m_data[i].Times[k] < time1)
                                        {
                                            line.Add(time1, m_data[i].Values[k, j]);
                                        }
                                        else if (m_data[i].Times[k] > time2)
                                        {
                                            line.Add(time2, m_data[i].Values[k, j]);
                                        }
                                        else
                                        {
                                            line.Add(m_data[i].Times[k], m_data[i].Values[k, j]);
                                        }
                                    }
                                }
                            }
                            line.isBcTSData = true;
                            m_chart.Add(line);
                            // The chart file name is rewritten for each line, so the name of the
                            // last line drawn remains; the D3 format pads the index, so series 5
                            // named "A/B" with quantity "Flow" gives "Flow_005_AB.dat" once
                            // invalid characters are removed.
                            m_chart.FileName = string.Format("{0}_{1:D3}_{2}.dat", TSItem, i + 1, m_data[i].Name);
                            // GetInvalidFileNameChars includes path separators, so characters such
                            // as '/' are stripped from quantity and series names.
                            char[] invalids = System.IO.Path.GetInvalidFileNameChars();
                            foreach (char ch in invalids)
                            {
                                m_chart.FileName = m_chart.FileName.Replace(ch.ToString(), "");
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Load Single All

        /// <summary>
        /// Plots single-layer style series: with neither averaging nor summing selected it hands
        /// over to the per-column overload, otherwise it draws one combined line per selected
        /// series.
        /// </summary>
        public void LoadTSSingleAll<T>(Form parent, Model m_model, List<T> m_data, DataSeriesType type)
            where T : DataSeries
        {
            DataSeries m_item = null;
            int idx = idxBC < 0 || idxBC >= m_data.Count ? 0 : idxBC;
            if (idx < m_data.Count)
                m_item = (DataSeries)m_data[idx];

            Units[] Unit = null;
            frmPlotTS pt = (frmPlotTS)parent;
            bool AVG, SUM;
            bool[] Series, Layer;
            double time1 = 0;
            double time2 = 0;

            // Selections and window are taken from the form, so the form's state at call time
            // decides the result.
            Series = pt.isSeries;
            Layer = pt.isLayer;
            AVG = pt.isAVG;
            SUM = pt.isSUM;
            time1 = pt.TimeStart;
            time2 = pt.TimeEnd;
            if (!AVG && !SUM)
            {
                // Per-column plotting uses the same window that was read from the form.
                LoadTS(parent, m_data, Series, Layer, time1, time2);
            }
            else
            {
                EFDCChart m_chart = pt.EFDC_Chart;
                string TSItem = "";
                List<EFDCSeries> m_lines = new List<EFDCSeries>();
                // The quantity of the reference series is stored in m_par and used for every
                // combined line.
                m_par = EVRALIX.EFDC.BoundaryConditions.EFDC_DataSeries.SeriesQuantity(m_model, m_item.Type, out TSItem, out Unit);
                TSItem = m_par != null ? m_par.Name : TSItem;
                for (int i = 0; i < m_data.Count; i++)
                {
                    if (Series[i])
                    {
                        int cols = m_data[i].ColCnt;

                        EFDCSeries line = new EFDCSeries(m_chart);
                        line.XAxis = new ChartAxis(m_chart, DockStyle.Bottom, true, "Time", new UnitTimeDay[] { new UnitTimeDay(), new UnitTimeDay() });
                        line.YAxis = new ChartAxis(m_chart, DockStyle.Left, true, TSItem, Unit);
                        line.YQuantity = m_par;

                        line.Title = m_data[i].Name;
                        for (int k = 0; k < m_data[i].RowCnt; k++)
                        {
                            // Rows are used when both window ends are -1 or when TimeValidInRange
                            // accepts them.
                            if ((time1 == -1 && time2 == -1) || EFDC_DataSeries.TimeValidInRange(m_data[i].Times, k, m_data[i].RowCnt, time1, time2))
                            {
                                float value = 0, sum = 0;
                                for (int j = 0; j < cols; j++)
                                {
                                    // Only selected columns whose value differs from InvalidFlag
                                    // are combined.
                                    if (Layer[j] && m_data[i].Values[k, j] != m_data[i].InvalidFlag)
                                    {
                                        // Averaging weights each column by the layer thickness of
                                        // the same index and divides by the summed thickness; when
                                        // both flags are set, averaging wins.
                                        if (AVG)
                                        {
                                            float t = m_data[i].Values[k, j] * m_model.Grid.ControlData.GridVertical.GlobalDzc[j];
                                            value += t;
                                            sum += m_model.Grid.ControlData.GridVertical.GlobalDzc[j];
                                        }
                                        else
                                        {
                                            value += Convert.ToSingle(m_data[i].Values[k, j]);
                                        }

                                    }
                                }
                                // No valid column leaves the sum at 0, and the division is then
                                // skipped so the point is plotted as 0.
                                if (AVG && sum > 0)
                                {
                                    value /= sum;
                                }
                                if (AVG || SUM)
                                {
                                    if (time1 == -1 && time2 == -1)
                                    {
                                        line.Add(m_data[i].Times[k], value);
                                    }
                                    else
                                    {
                                        // Times before the window are drawn at its start, times
                                        // after it at its end.
                                        if (m_data[i].Times[k] < time1)
                                        {
                                            line.Add(time1, value);
                                        }
                                        else
                                        {
                                            if (m_data[i].Times[k] > time2)
                                            {
                                                line.Add(time2, value);
                                            }
                                            else
                                            {
                                                line.Add(m_data[i].Times[k], value);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // The combined line is added even if no row fell inside the window.
                        line.isBcTSData = true;
                        m_chart.Add(line);
                    }
                }
            }
        }

        #endregion

        #region Load TS Table
        /// <summary>
        /// Plots a lookup table as flow on the X axis against water level on the Y axis, using the
        /// reference table chosen by idxBC and the layer rule in the LyrOpt field.
        /// </summary>
        public void LoadTStable<T>(Form parent, Model m_model, List<T> m_data)
            where T : LookupTableDataSeries
        {
            string yName = "Water Level";
            string xName = "Flow";
            DataSeries m_item = null;
            int idx = idxBC < 0 || idxBC >= m_data.Count ? 0 : idxBC;
            if (idx < m_data.Count)
                m_item = (DataSeries)m_data[idx];

            Units[] Unit = null;

            // The table read is m_data[idx], so the list must hold at least one entry.
            LookupTableDataSeries tmp = m_data[idx];


            frmPlotTS pt = (frmPlotTS)parent;
            EFDCChart m_chart = pt.EFDC_Chart;
            double flw = 0;

            // The chart's own bottom and left axes are replaced too, so they match the flow and
            // water-level axes given to the line.
            EFDCSeries line = new EFDCSeries(m_chart);
            // Flow units come from the WITHDRAW_RETURN_FLOWS_SWWR parameter, or cubic metres and
            // cubic feet per second when it is missing.
            EVRALIX.EFDC.Parameter.Parameter tmpPar = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.WITHDRAW_RETURN_FLOWS_SWWR);
            Unit = tmpPar != null ? tmpPar.Units : new Units[] { new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond() };
            line.XAxis = new ChartAxis(m_chart, DockStyle.Bottom, true, Utilities.GetDescription(EVRALIX.Common.Enums.Parameters.WITHDRAW_RETURN_FLOWS_SWWR), Unit);
            m_chart.BottomAxis = new ChartAxis(m_chart, DockStyle.Bottom, true, Utilities.GetDescription(EVRALIX.Common.Enums.Parameters.WITHDRAW_RETURN_FLOWS_SWWR), Unit);
            line.XQuantity = tmpPar;
            line.XAxis.Title.Text = xName;
            // Elevation units come from the water elevation parameter, or metres and feet when it
            // is missing.
            tmpPar = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.WaterElevation);
            Unit = tmpPar != null ? tmpPar.Units : new Units[] { new UnitLengthMeter(), new UnitLengthFoot() };
            line.YAxis = new ChartAxis(m_chart, DockStyle.Left, true, tmpPar.Name, Unit);
            m_chart.LeftAxis = new ChartAxis(m_chart, DockStyle.Left, true, tmpPar.Name, Unit);
            line.YQuantity = tmpPar;
            line.YAxis.Title.Text = yName;
            // A null table leaves the axes configured but adds no line.
            if (tmp == null)
                return;
            line.Title = tmp.Name;
            int cnt = tmp.InType > 1 ? tmp.RowCnt : tmp.ColCnt;
            // InType above 1 gives one curve per column, each titled with HU of that column index;
            // otherwise a single curve holds every cell.
            if (tmp.InType > 1)
            {
                for (int j = 0; j < tmp.ColCnt; j++)
                {
                    if (tmp.InType > 1)
                    {
                        line = new EFDCSeries(m_chart);
                        tmpPar = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.WITHDRAW_RETURN_FLOWS_SWWR);
                        Unit = tmpPar != null ? tmpPar.Units : new Units[] { new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond() };
                        line.XAxis = new ChartAxis(m_chart, DockStyle.Bottom, true, Utilities.GetDescription(EVRALIX.Common.Enums.Parameters.WITHDRAW_RETURN_FLOWS_SWWR), Unit);
                        line.XQuantity = tmpPar;
                        line.XAxis.Title.Text = xName;
                        tmpPar = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.WaterElevation);
                        Unit = tmpPar != null ? tmpPar.Units : new Units[] { new UnitLengthMeter(), new UnitLengthFoot() };
                        line.YAxis = new ChartAxis(m_chart, DockStyle.Left, true, tmpPar.Name, Unit);
                        line.YQuantity = tmpPar;
                        line.YAxis.Title.Text = yName;
                        line.Title = tmp.Name + ", DN: " + tmp.HU[j];
                    }
                    for (int i = 0; i < tmp.RowCnt; i++)
                    {
                        flw = 0;
                        // LyrOpt -1 adds QCTL over all LyrCnt layers; any other value reads the
                        // single layer LyrOpt - 1, so LyrOpt = 1 reads layer index 0.
                        if (LyrOpt == -1)// sum for all layers
                        {
                            for (int k = 0; k < tmp.LyrCnt; k++)
                            {
                                flw += tmp.QCTL[k, i, j];
                            }
                        }
                        else
                        {
                            flw = tmp.QCTL[LyrOpt - 1, i, j];
                        }
                        // Each point pairs the flow of row i with HU of row i, so HU must have at
                        // least RowCnt entries.
                        line.Add(flw, tmp.HU[i]);
                    }
                    line.isBcTSData = true;
                    m_chart.Add(line);
                }
            }
            else
            {
                // In the single-curve layout every column of row i is plotted at the same water
                // level HU[i], giving RowCnt × ColCnt points.
                for (int i = 0; i < tmp.RowCnt; i++)
                {
                    for (int j = 0; j < tmp.ColCnt; j++)
                    {
                        flw = 0;
                        if (LyrOpt == -1)// sum for all layers
                        {
                            for (int k = 0; k < tmp.LyrCnt; k++)
                            {
                                flw += tmp.QCTL[k, i, j];
                            }
                        }
                        else
                        {
                            flw = tmp.QCTL[LyrOpt - 1, i, j];
                        }
                        line.Add(flw, tmp.HU[i]);
                    }
                }
                line.isBcTSData = true;
                m_chart.Add(line);
            }
        }
        #endregion

        #region Load TimeSeries
        /// <summary>
        /// Draws one line per selected series and selected column, with chart-level axes set from
        /// the reference series and the window read from the form.
        /// </summary>
        public void LoadTS<T>(Form parent, List<T> m_data, bool[] Series, bool[] layers)
            where T : DataSeries
        {
            DataSeries m_item = null;
            int idx = idxBC < 0 || idxBC >= m_data.Count ? 0 : idxBC;
            if (idx < m_data.Count)
                m_item = (DataSeries)m_data[idx];
            Units[] Unit = null;
            frmPlotTS pt = (frmPlotTS)parent;
            EFDCChart m_chart = pt.EFDC_Chart;
            double ts_start = pt.TimeStart;
            double ts_end = pt.TimeEnd;
            // A NaN at either window end draws nothing.
            if (double.IsNaN(ts_start) || double.IsNaN(ts_end))
                return;
            string TSItem = "";

            TSItem = m_item.Name;

            // The chart's bottom axis is set to time in days and its left axis to the reference
            // quantity before any line is added.
            m_chart.BottomAxis = new ChartAxis(m_chart, DockStyle.Bottom, true, "Time", new UnitTimeDay[] { new UnitTimeDay(), new UnitTimeDay() });
            EVRALIX.EFDC.Parameter.Parameter tmpPar = EVRALIX.EFDC.BoundaryConditions.EFDC_DataSeries.SeriesQuantity(m_model, m_item.Type, out TSItem, out Unit);
            TSItem = tmpPar != null ? tmpPar.Name : TSItem;
            m_chart.LeftAxis = new ChartAxis(m_chart, DockStyle.Left, true, TSItem, Unit);
            m_chart.LeftAxisQuantity = tmpPar;
            for (int i = 0; i < m_data.Count; i++)
            {
                if (Series[i])
                {
                    for (int j = 0; j < m_data[i].ColCnt; j++)
                    {
                        if (layers[j])
                        {
                            EFDCSeries line = new EFDCSeries(m_chart);
                            line.XAxis = new ChartAxis(m_chart, DockStyle.Bottom, true, "Time", new UnitTimeDay[] { new UnitTimeDay(), new UnitTimeDay() });
                            tmpPar = EVRALIX.EFDC.BoundaryConditions.EFDC_DataSeries.SeriesQuantity(m_model, m_data[i].Type, out TSItem, out Unit);
                            TSItem = tmpPar != null ? tmpPar.Name : TSItem;

                            line.Title = TSItem + ", " + m_data[i].Name + ", " + m_data[i].Columns[j];
                            line.YAxis = new ChartAxis(m_chart, DockStyle.Left, true, TSItem, Unit);
                            line.YQuantity = tmpPar;
                            // A series with no rows shows a message and returns, so later series
                            // are not drawn, while lines already added stay on the chart.
                            if (m_data[i].RowCnt < 1)
                            {
                                DialogService.Show("Not enough data to plot.");
                                return;
                            }

                            for (int k = 0; k < m_data[i].RowCnt; k++)
                            {
                                if (ts_start == -1 && ts_end == -1)//can't use NaN to count for flag_TS==-1
                                {
                                    line.Add(m_data[i].Times[k], m_data[i].Values[k, j]);
                                }
                                else
                                {
                                    // With a window, only rows accepted by TimeValidInRange are
                                    // drawn, and their times are moved to the nearer edge when
                                    // outside.
                                    if (EFDC_DataSeries.TimeValidInRange(m_data[i].Times, k, m_data[i].RowCnt, ts_start, ts_end))
                                    {
                                        if (m_data[i].Times[k] < ts_start)
                                        {
                                            line.Add(ts_start, m_data[i].Values[k, j]);
                                        }
                                        else if (m_data[i].Times[k] > ts_end)
                                        {
                                            line.Add(ts_end, m_data[i].Values[k, j]);
                                        }
                                        else
                                        {
                                            line.Add(m_data[i].Times[k], m_data[i].Values[k, j]);
                                        }
                                    }

                                }
                            }
                            // Lines that ended up with no points are not added.
                            if (line.Points.Count > 0)
                            {
                                line.isBcTSData = true;
                                m_chart.Add(line);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Load Total or Averaged
        /// <summary>
        /// Draws layer totals or thickness-weighted averages per series; lyrOpt 2 hands over to the
        /// per-column overload, 1 averages, 0 sums.
        /// </summary>
        public void LoadTS<T>(Form parent, List<T> m_data, int lyrOpt, bool[] Series, bool[] layers)
            where T : DataSeries
        {
            if (lyrOpt == 2)// Show total layers
            {
                LoadTS(parent, m_data, Series, layers);
            }
            else
            {
                DataSeries m_item = null;
                int idx = idxBC < 0 || idxBC >= m_data.Count ? 0 : idxBC;
                if (idx < m_data.Count)
                    m_item = (DataSeries)m_data[idx];

                Units[] Unit = null;
                frmPlotTS pt = (frmPlotTS)parent;
                EFDCChart m_chart = pt.EFDC_Chart;
                double ts_start = pt.TimeStart;
                double ts_end = pt.TimeEnd;

                if (double.IsNaN(ts_start) || double.IsNaN(ts_end))
                    return;
                string TSItem = "";


                TSItem = m_item.Name;

                m_chart.BottomAxis = new ChartAxis(m_chart, DockStyle.Bottom, true, "Time", new UnitTimeDay[] { new UnitTimeDay(), new UnitTimeDay() });
                EVRALIX.EFDC.Parameter.Parameter tmpPar = EVRALIX.EFDC.BoundaryConditions.EFDC_DataSeries.SeriesQuantity(m_model, m_item.Type, out TSItem, out Unit);
                TSItem = tmpPar != null ? tmpPar.Name : TSItem;
                m_chart.LeftAxis = new ChartAxis(m_chart, DockStyle.Left, true, TSItem, Unit);
                m_chart.LeftAxisQuantity = tmpPar;

                float value = 0, V = 0;
                bool flgInvalid = false;
                for (int i = 0; i < m_data.Count; i++)
                {
                    // The length test lets the Series array be shorter than the data; series
                    // beyond it are skipped.
                    if (i < Series.Length && Series[i])
                    {
                        flgInvalid = false;
                        EFDCSeries line = new EFDCSeries(m_chart);
                        line.XAxis = new ChartAxis(m_chart, DockStyle.Bottom, true, "Time", new UnitTimeDay[] { new UnitTimeDay(), new UnitTimeDay() });
                        tmpPar = EVRALIX.EFDC.BoundaryConditions.EFDC_DataSeries.SeriesQuantity(m_model, m_data[i].Type, out TSItem, out Unit);
                        TSItem = tmpPar != null ? tmpPar.Name : TSItem;

                        line.Title = TSItem + ", " + m_data[i].Name;

                        line.YAxis = new ChartAxis(m_chart, DockStyle.Left, true, TSItem, Unit);
                        line.YQuantity = tmpPar;
                        // A series with no rows shows a message and ends the call, so later series
                        // are not drawn.
                        if (m_data[i].RowCnt < 1)
                        {
                            DialogService.Show("Not enough data to plot.");
                            return;
                        }
                        for (int j = 0; j < m_data[i].RowCnt; j++)
                        {
                            // Both window ends at -1 accept every row even when TimeValidInRange
                            // would not.
                            if (EFDC_DataSeries.TimeValidInRange(m_data[i].Times, j, m_data[i].RowCnt, ts_start, ts_end) || (ts_start == -1 && ts_end == -1))
                            {
                                value = 0;
                                V = 0;
                                for (int k = 0; k < m_data[i].ColCnt; k++)
                                {
                                    // Every selected column is combined; unlike the form-driven
                                    // loaders, no column is compared to InvalidFlag.
                                    if (layers[k])
                                    {
                                        flgInvalid = true;
                                        // Averaging weights each column by the thickness at the
                                        // same index: values 10 and 20 over thicknesses 0.4 and
                                        // 0.6 give 16, while summing gives 30.
                                        if (lyrOpt == 1)//average
                                        {
                                            float t = m_data[i].Values[j, k] * m_model.Grid.ControlData.GridVertical.GlobalDzc[k];
                                            value += t;
                                            V += m_model.Grid.ControlData.GridVertical.GlobalDzc[k];
                                        }
                                        else
                                        {
                                            value += Convert.ToSingle(m_data[i].Values[j, k]);
                                        }
                                    }
                                }
                                if (lyrOpt == 1 && V > 0)
                                {
                                    value /= V;
                                }
                                // Points are added only for lyrOpt 0 or 1, so any other value
                                // gives lines with no points.
                                if (lyrOpt == 1 || lyrOpt == 0)// average or sum
                                {
                                    if (ts_start == -1 && ts_end == -1)//can't use NaN to count for flag_TS==-1
                                    {
                                        line.Add(m_data[i].Times[j], value);
                                    }
                                    else
                                    {
                                        if (m_data[i].Times[j] < ts_start)
                                        {
                                            line.Add(ts_start, value);
                                        }
                                        else if (m_data[i].Times[j] > ts_end)
                                        {
                                            line.Add(ts_end, value);
                                        }
                                        else
                                        {
                                            line.Add(m_data[i].Times[j], value);
                                        }
                                    }
                                }
                            }
                        }
                        // A line is added only if some layer was selected; its file name ends in
                        // "Total" for lyrOpt 0 and "Averaged" otherwise, so series 2 named
                        // "Inflow" with quantity "Flow" averaged gives
                        // "Flow_002_Inflow_Averaged.dat".
                        if (flgInvalid)
                        {
                            line.isBcTSData = true;
                            m_chart.Add(line);
                            m_chart.FileName = string.Format("{0}_{1:D3}_{2}_{3}.dat", TSItem, i + 1, m_data[i].Name, lyrOpt == 0 ? "Total" : "Averaged");
                            char[] invalids = System.IO.Path.GetInvalidFileNameChars();
                            foreach (char ch in invalids)
                            {
                                m_chart.FileName = m_chart.FileName.Replace(ch.ToString(), "");
                            }
                        }
                    }
                }
            }
        }


        #endregion

        #region Load Layers

        /// <summary>
        /// Plots layered series: with neither averaging nor summing selected it hands over to the
        /// lyrOpt overload using the form's LyrOpt, otherwise it draws one combined line per
        /// selected series.
        /// </summary>
        public void LoadTSLayer<T>(Form parent, Model m_model, List<T> m_data)
           where T : DataSeries
        {
            DataSeries m_item = null;
            int idx = idxBC < 0 || idxBC >= m_data.Count ? 0 : idxBC;
            if (idx < m_data.Count)
                m_item = (DataSeries)m_data[idx];

            Units[] Unit = null;

            frmPlotTS pt = (frmPlotTS)parent;
            bool AVG, SUM;
            bool[] Series, Layer;
            double time1 = 0;
            double time2 = 0;

            Series = pt.isSeries;
            Layer = pt.isLayer;
            AVG = pt.isAVG;
            SUM = pt.isSUM;
            time1 = pt.TimeStart;
            time2 = pt.TimeEnd;
            if (!AVG && !SUM)
            {
                // Delegation uses the form's LyrOpt, not this instance's field.
                LoadTS(parent, m_data, pt.LyrOpt, Series, Layer);
            }
            else
            {
                EFDCChart m_chart = pt.EFDC_Chart;
                string TSItem = "";
                List<EFDCSeries> m_lines = new List<EFDCSeries>();
                // The reference series type decides the quantity and units shared by every
                // combined line.
                EVRALIX.EFDC.Parameter.Parameter tmpPar = EVRALIX.EFDC.BoundaryConditions.EFDC_DataSeries.SeriesQuantity(m_model, m_item.Type, out TSItem, out Unit);
                TSItem = tmpPar != null ? tmpPar.Name : TSItem;
                for (int i = 0; i < m_data.Count; i++)
                {
                    if (Series[i])
                    {
                        EFDCSeries line = new EFDCSeries(m_chart);
                        line.XAxis = new ChartAxis(m_chart, DockStyle.Bottom, true, "Time", new UnitTimeDay[] { new UnitTimeDay(), new UnitTimeDay() });
                        line.YAxis = new ChartAxis(m_chart, DockStyle.Left, true, TSItem, Unit);
                        line.YQuantity = tmpPar;

                        line.Title = m_data[i].Name;
                        for (int k = 0; k < m_data[i].RowCnt; k++)
                        {
                            // Rows are kept when the window is -1 at both ends or TimeValidInRange
                            // accepts them.
                            if ((time1 == -1 && time2 == -1) || EFDC_DataSeries.TimeValidInRange(m_data[i].Times, k, m_data[i].RowCnt, time1, time2))
                            {
                                float value = 0, sum = 0;
                                for (int j = 0; j < m_data[i].ColCnt; j++)
                                {
                                    // Selected columns equal to InvalidFlag are skipped before
                                    // averaging or summing.
                                    if (Layer[j] && m_data[i].Values[k, j] != m_data[i].InvalidFlag)
                                    {
                                        // Averaging is thickness-weighted by GlobalDzc at the
                                        // column index; summing adds the raw values.
                                        if (AVG)
                                        {
                                            float t = m_data[i].Values[k, j] * m_model.Grid.ControlData.GridVertical.GlobalDzc[j];
                                            value += t;
                                            sum += m_model.Grid.ControlData.GridVertical.GlobalDzc[j];
                                        }
                                        else
                                        {
                                            value += Convert.ToSingle(m_data[i].Values[k, j]);
                                        }
                                    }
                                }
                                // The division is skipped when no valid layer was found, so such
                                // rows plot as 0.
                                if (AVG && sum > 0)
                                {
                                    value /= sum;
                                }
                                if (AVG || SUM)
                                {
                                    if (time1 == -1 && time2 == -1)
                                    {
                                        line.Add(m_data[i].Times[k], value);
                                    }
                                    else
                                    {
                                        // Times outside the window are moved to its nearer edge.
                                        if (m_data[i].Times[k] < time1)
                                        {
                                            line.Add(time1, value);
                                        }
                                        else
                                        {
                                            if (m_data[i].Times[k] > time2)
                                            {
                                                line.Add(time2, value);
                                            }
                                            else
                                            {
                                                line.Add(m_data[i].Times[k], value);
                                            }
                                        }
                                    }
                                }
                            }

                        }
                        // The line is added whether or not any row fell inside the window.
                        line.isBcTSData = true;
                        m_chart.Add(line);

                    }
                }
            }
        }
        #endregion

        #region Load TimeSeries for viewing main inp files
        /// <summary>
        /// Load TimeSeries for viewing main inp files
        /// </summary>
        public void LoadBCForcingData(Form m_parent, Model model, DataSeriesType group)
        {
            // Each series type is sent to the loader that fits its shape; types with no case draw
            // nothing.
            switch (group)
            {
                // Wind, structure-control, atmospheric, boundary-interpolation, withdrawal, ice
                // and groundwater series use LoadTSSingleAll, which allows per-column, averaged or
                // summed views.
                case DataSeriesType.WIND_TIME_SERIES_DATA:
                    LoadTSSingleAll(m_parent, model, model.WindModule.WSER, DataSeriesType.WIND_TIME_SERIES_DATA);
                    break;
                case DataSeriesType.CULV_TIME_SERIES_DATA:
                    LoadTSSingleAll(m_parent, model, model.QCTLSER, DataSeriesType.CULV_TIME_SERIES_DATA);
                    break;
                case DataSeriesType.ATMOSPHERIC_TIME_SERIES_DATA:
                    LoadTSSingleAll(m_parent, model, model.AtmModule.ASER, DataSeriesType.ATMOSPHERIC_TIME_SERIES_DATA);
                    break;
                case DataSeriesType.BOUNDARY_INTERPOLATION_TIME_SERIES_DATA:
                    LoadTSSingleAll(m_parent, model, model.PSER, DataSeriesType.BOUNDARY_INTERPOLATION_TIME_SERIES_DATA);
                    break;

                // Harmonic tidal data is drawn by sampling the harmonic series, not from stored
                // rows.
                case DataSeriesType.TIDAL_BOUNDARY_FORCING_HARMONICDATA:
                    LoadTS(m_parent, model, model.HARSER);
                    break;
                // Flow, salinity and temperature series go through LoadTSLayer, which also allows
                // the form's layer total or average option.
                case DataSeriesType.FLOW_TIME_SERIES_DATA:
                    LoadTSLayer(m_parent, model, model.QSER);
                    break;
                case DataSeriesType.WITHDRAW_RETURN_FLOWS_DATA:
                    LoadTSSingleAll(m_parent, model, model.QWRSR, DataSeriesType.WITHDRAW_RETURN_FLOWS_DATA);
                    break;
                // The lookup table is drawn as a flow against water level curve using the LyrOpt
                // field.
                case DataSeriesType.LOOKUP_TABLEDATA:
                    LoadTStable(m_parent, model, model.FLOWTABLE);
                    break;
                case DataSeriesType.SALT_TEMPERATURE_TIME_SERIES_DATA:
                    LoadTSLayer(m_parent, model, model.SSER);
                    break;
                case DataSeriesType.TEMPERATURE_TIME_SERIES_DATA:
                    LoadTSLayer(m_parent, model, model.TSER);
                    break;
                // Dye, sediment, toxic and neutral-mapping series use the concentration overload,
                // which plots one reference series at the class chosen by clsOpt.
                case DataSeriesType.DYE_TIME_SERIES_DATA:
                    LoadTS(m_parent, model, model.TracerModule.DataSeries, false);
                    break;
                case DataSeriesType.SEDIMENT_COHESIVE_TIME_SERIES_DATA:
                    LoadTS(m_parent, model, model.SDSER, false);
                    break;
                case DataSeriesType.SEDIMENT_NONCOHESIVE_TIME_SERIES_DATA:
                    LoadTS(m_parent, model, model.SNSER, false);
                    break;
                case DataSeriesType.TOXIC_TIME_SERIES_DATA:
                    LoadTS(m_parent, model, model.TXSER, false);
                    break;
                case DataSeriesType.NEUTRAL_MAPPING_DATA_BED_SEDIMENT:
                    LoadTS(m_parent, model, model.TXDRY, false);
                    break;
                case DataSeriesType.NEUTRAL_MAPPING_DATA:
                    LoadTS(m_parent, model, model.TXWET, false);
                    break;
                case DataSeriesType.WQ_TIME_SERIES_DATA:
                    LoadTS(m_parent, model, model.SDSER, false);
                    break;
                case DataSeriesType.ICE_TIME_SERIES_DATA:
                    LoadTSSingleAll(m_parent, model, model.IceModule.ISER, DataSeriesType.ICE_TIME_SERIES_DATA);
                    break;
                case DataSeriesType.GROUNDWATER_TIME_SERIES_DATA:
                    LoadTSSingleAll(m_parent, model, model.GWSER, DataSeriesType.GROUNDWATER_TIME_SERIES_DATA);
                    break;
            }
        }
        #endregion



    }
}
#endregion
