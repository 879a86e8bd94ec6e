/*
 * Opens the editing and plotting dialogs for boundary-condition time series and keeps the model's
 * series lists and counts in step with what the user confirms. Each edit method binds a list to
 * its form and takes a cloned backup, but only when the series input file in the model's work path
 * is smaller than CommonLib.MAX_TIME_SERIES_FILE_SIZE. On OK it refills the caller's list with
 * clones of the form's data; on cancel it restores the backup. Breakpoint helpers thin a series
 * down to the rows where rounded values change. Grid helpers fill DataGridViews of time-varying
 * and constant concentrations in a fixed constituent order that GetConstituentIndex repeats, so a
 * constituent's row can be found again when its editor button is clicked.
 */
namespace EVRALIX.EE
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using EVRALIX.Common;
    using EVRALIX.Common.Numerics;
    using EVRALIX.Common.SystemHelpers;
    using EVRALIX.EFDC;
    using EVRALIX.EFDC.BoundaryConditions;
    using EVRALIX.Visualization;

    /// <summary>
    /// Holds only static methods and no fields; all state lives in the Model, lists and grids
    /// passed in by the caller.
    /// </summary>
    public class EE_BoundaryDataEdit
    {
        // Define the CloneDataSeries function within a non-generic class
        public static void CloneDataSeries<T>(Model model, List<T> source, List<T> destination, Common.Enums.DataSeriesType type) where T : DataSeries
        {
            // Clearing comes first, so source and destination must be different lists: passing one
            // list as both empties it before the loop reads anything.
            if (destination != null)
                destination.Clear();
            else
                destination = [];

            // Every source item yields exactly one entry in destination, so a list of three series
            // gives three clones at positions 0, 1 and 2.
            foreach (var series in source)
            {
                // Create a new instance of T and copy properties
                var clonedSeries = (T)series.Clone();
                destination.Add(clonedSeries);
            }
        }

        /// <summary>
        /// Same clear-and-refill copy as CloneDataSeries, limited to concentration series; it backs
        /// up and restores the list around the by-class editor.
        /// </summary>
        public static void CloneClassDataSeries<T>(Model model, List<T> source, List<T> destination, Common.Enums.DataSeriesType type) where T : ConcentrationDataSeries
        {
            if (destination != null)
                destination.Clear();
            else
                destination = [];

            foreach (var series in source)
            {
                // Create a new instance of T and copy properties
                var clonedSeries = (T)series.Clone();
                destination.Add(clonedSeries);
            }
        }

        /// <summary>
        /// Copy used around the water quality editor. Each source item is cloned as a
        /// ConcentrationDataSeries and then converted to T with as, so a clone that is not a T is
        /// added as a null entry instead of throwing.
        /// </summary>
        public static void CloneWQDataSeries<T>(Model model, List<T> source, List<T> destination, Common.Enums.DataSeriesType type) where T : ConcentrationDataSeries
        {
            if (destination != null)
                destination.Clear();
            else
                destination = [];

            foreach (var series in source)
            {
                var series2 = new ConcentrationDataSeries(type, model.Grid.KC, ((ConcentrationDataSeries)series).ClassCnt, ((ConcentrationDataSeries)series).ID, ((ConcentrationDataSeries)series).MassLoading);
                // Create a new instance of T and copy properties
                var clonedSeries = ((ConcentrationDataSeries)series).Clone() as ConcentrationDataSeries;
                destination.Add(clonedSeries as T);
            }
        }

        /// <summary>
        /// Copies the form's concentration list into the caller's typed list after the by-class
        /// editor closes with OK. destination must already exist, because Clear is called on it
        /// directly. Each clone is cast to T, which throws InvalidCastException for an item of
        /// another type.
        /// </summary>
        public static void CopyDataSeries<T>(Model model, List<ConcentrationDataSeries> source, List<T> destination, Common.Enums.DataSeriesType type) where T : ConcentrationDataSeries
        {
            destination.Clear();
            foreach (var series in source)
            {
                // Create a new instance of T and copy properties
                var clonedSeries = (T)series.Clone();
                destination.Add(clonedSeries);
            }
        }

        /// <summary>
        /// Opens a form to edit a boundary time variable data series ratings
        /// </summary>
        /// <param name="parent">The parent control to hide/show for the duration of the method</param>
        /// <param name="model">The model that the data series is part of</param>
        /// <param name="data">The list of type T objects that contains the data series being edited</param>
        /// <param name="index">The index of the series to edit within the data list</param>
        /// <param name="IsSeriesTotalOrNameChanged">A parameter that is set to true if final model ICSER or NCSER has changed</param>
        public static void EditBoundaryDataSeriesHydraulicStructure<T>(Form parent, Model model, ref List<T> data, int index, out bool IsSeriesTotalOrNameChanged) where T : LookupTableDataSeries
        {
            IsSeriesTotalOrNameChanged = false;
            // A null model returns before any form is built, leaving the flag false and data
            // untouched.
            if (model == null)
                return;

            // The series shown in the form comes from model.FLOWTABLE at the same 1-based
            // position, not from data. It stays null when data is empty, and the combo box is then
            // not bound.
            LookupTableDataSeries ratingSeries = null;
            frmRatingTable form = new frmRatingTable(parent, model, index);

            if (data.Count > 0)
            {
                // index is 1-based, with 0 meaning no series is chosen. Index 2 selects data[1]
                // and model.FLOWTABLE[1]. Index 0 still opens the form on FLOWTABLE[0], but with
                // no combo selection; FLOWTABLE must hold at least index entries.
                if (index >= 1)
                {
                    form.BindToDataSeriesComboBox(data, data[index - 1]);
                    ratingSeries = model.FLOWTABLE[index - 1];
                }
                else
                {
                    form.BindToDataSeriesComboBox(data, default);
                    ratingSeries = model.FLOWTABLE[0];
                }
            }
            // The backup is taken only when the structure series file is smaller than the limit.
            // Above the limit, z stays null and a cancelled dialog has nothing to restore from.
            var fileSize = GetTimeSeriesFileSize(model, Common.Enums.DataSeriesType.Structure);
            List<T> z = null;
            if (fileSize < CommonLib.MAX_TIME_SERIES_FILE_SIZE)
            {
                z = data.DeepClone();
            }

            form.ShowValues(ratingSeries);
            Utilities.SetControlCenter(parent, form);
            // On OK the list stays as the form left it, and the change flag is taken from the
            // form.
            if (form.ShowDialog(parent) == DialogResult.OK)
            {
                IsSeriesTotalOrNameChanged = form.SeriesTotalOrNameChanged;
            }
            else
            {
                // Cancel assigns the backup back through ref, so the caller's variable now refers
                // to the cloned list rather than the list object it passed in.
                if (fileSize < CommonLib.MAX_TIME_SERIES_FILE_SIZE)
                {
                    data = z;
                }
            }
        }

        /// <summary>
        /// Opens a form to edit a boundary time variable data series hydraulic strucuture equations
        /// </summary>
        /// <param name="parent">The parent control to hide/show for the duration of the method</param>
        /// <param name="model">The model that the data series is part of</param>
        /// <param name="index">The index of the series to edit within the data list</param>
        /// <param name="IsSeriesTotalOrNameChanged">A parameter that is set to true if final model ICSER or NCSER has changed</param>
        public static void EditHSEquation(Form parent, Model model, int index, out bool IsSeriesTotalOrNameChanged)
        {
            // Works directly on model.HYDSTR rather than on a list argument. index is 1-based; 0
            // leaves the form without a chosen structure.
            HydraulicStructure ratingSeries = null;
            IsSeriesTotalOrNameChanged = false;

            if (index >= 1)
            {
                ratingSeries = model.HYDSTR[index - 1];
            }
            // The whole structure list is copied before the form opens, whatever the file size,
            // because a cancel puts the copy back by replacing model.HYDSTR.
            var u = model.HYDSTR.DeepClone();
            frmHydStr form = new frmHydStr(model, FlowControlType.None, "", ratingSeries, float.MinValue, float.MinValue);

            if (model.HYDSTR != null)
            {
                if (index >= 1)
                {
                    form.BindToDataSeriesComboBox(model.HYDSTR, model.HYDSTR[index - 1]);
                }
                else
                {
                    form.BindToDataSeriesComboBox(model.HYDSTR, null);
                }
            }

            Utilities.SetControlCenter(parent, form);
            // Only Cancel restores the list. Any other dialog result counts as a change and sets
            // the flag.
            if (form.ShowDialog(parent) == DialogResult.Cancel)
            {
                model.HYDSTR = u;
            }
            else
            {
                IsSeriesTotalOrNameChanged = true;
            }
        }

        /// <summary>
        /// Returns the size in whole megabytes: fi.Length is a long, so both divisions truncate
        /// before the result becomes a float. A 1,572,864-byte file (1.5 MB) gives 1, and anything
        /// under 1,048,576 bytes gives 0. A missing path, or a path that names a directory, gives 0
        /// because File.Exists is false for both.
        /// </summary>
        public static float GetFileSize(string FilePath)
        {
            if (File.Exists(FilePath))
            {
                FileInfo fi = new FileInfo(FilePath);
                return fi.Length / 1024 / 1024;
            }
            return 0;
        }

        /// <summary>
        /// Returns the approximate time series file size in Megabytes
        /// </summary>
        /// <param name="model">The model that the data series will be part of</param>
        /// <param name="type">The type of data series to edit</param> 
        public static float GetTimeSeriesFileSize(Model model, Common.Enums.DataSeriesType type)
        {
            // Stays empty for any type without a case below, such as SFL. Path.Combine then yields
            // the work path itself, which is a directory, so GetFileSize reports 0.
            string dataTimeFilePath = string.Empty;

            // Each listed type maps to exactly one input file name, looked up in the model's work
            // path.
            switch (type)
            {
                case Common.Enums.DataSeriesType.Wind: //wind
                    dataTimeFilePath = "wser.inp";
                    break;
                case Common.Enums.DataSeriesType.Atmospheric: //atm
                    dataTimeFilePath = "aser.inp";
                    break;
                case Common.Enums.DataSeriesType.Level: //open
                    dataTimeFilePath = "pser.inp";
                    break;
                case Common.Enums.DataSeriesType.WithdrawReturn:
                    dataTimeFilePath = "qwrs.inp";
                    break;
                case Common.Enums.DataSeriesType.Structure:
                    dataTimeFilePath = "qctl.inp";
                    break;
                case Common.Enums.DataSeriesType.Flow:
                    dataTimeFilePath = "qser.inp";
                    break;
                case Common.Enums.DataSeriesType.Cohesive:
                    dataTimeFilePath = "sdser.inp";
                    break;
                case Common.Enums.DataSeriesType.NonCohesive:
                    dataTimeFilePath = "snser.inp";
                    break;
                case Common.Enums.DataSeriesType.Dye:
                    dataTimeFilePath = "dser.inp";
                    break;
                case Common.Enums.DataSeriesType.GroundWater:
                    dataTimeFilePath = "gwser.inp";
                    break;
                case Common.Enums.DataSeriesType.Ice:
                    dataTimeFilePath = "iser.inp";
                    break;
                case Common.Enums.DataSeriesType.Salinity:
                    dataTimeFilePath = "sser.inp";
                    break;
                case Common.Enums.DataSeriesType.Control:
                    dataTimeFilePath = "qctlser.inp";
                    break;
                case Common.Enums.DataSeriesType.Temp:
                    dataTimeFilePath = "tser.inp";
                    break;
                case Common.Enums.DataSeriesType.Toxics:
                    dataTimeFilePath = "txser.inp";
                    break;
                case Common.Enums.DataSeriesType.ToxDry:
                    dataTimeFilePath = "txdry.inp";
                    break;
                case Common.Enums.DataSeriesType.ToxWet:
                    dataTimeFilePath = "txwet.inp";
                    break;
                case Common.Enums.DataSeriesType.Vegetation:
                    dataTimeFilePath = "vegser.inp";
                    break;
            }
            // Every type except WaterQuality measures its single file. A null WorkPath reaches the
            // inner else and returns 0, so no file system access is attempted.
            if (type != Common.Enums.DataSeriesType.WaterQuality && model.WorkPath != null)
            {
                return GetFileSize(Path.Combine(model.WorkPath, dataTimeFilePath));
            }
            else
            {
                // Water quality series are spread over numbered files, so the estimate adds
                // several file sizes together.
                if (model.WorkPath != null)
                {
                    float fileSize = 0;
                    for (int i = 0; i < 21; i++)
                    {
                        // {0:D2} pads the number to two digits: i = 0 gives cwqsr01.inp and i = 20
                        // gives cwqsr21.inp.
                        dataTimeFilePath = string.Format("cwqsr{0:D2}.inp", i + 1);
                        fileSize = fileSize + GetFileSize(Path.Combine(model.WorkPath, dataTimeFilePath));
                    }


                    // The running total is reset here, so the figure that reaches the return is
                    // the sum of wqcsr01.inp through wqcsr19.inp alone.
                    fileSize = 0;
                    for (int i = 0; i < 19; i++)
                    {
                        dataTimeFilePath = string.Format("wqcsr{0:D2}.inp", i + 1);
                        fileSize = fileSize + GetFileSize(Path.Combine(model.WorkPath, dataTimeFilePath));
                    }

                    // Returns whichever is larger, wqpsl.inp or that sum. With wqpsl.inp at 3 MB
                    // and two wqcsr files of 2 MB each, the result is 4.
                    return Math.Max(GetFileSize(Path.Combine(model.WorkPath, "wqpsl.inp")), fileSize); ;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Opens a form to edit a boundary single data series
        /// </summary>
        /// <param name="parent">The parent control to hide/show for the duration of the method</param>
        /// <param name="model">The model that the data series is part of</param>
        /// <param name="data">The list of type T objects that contains the data series being edited</param>
        /// <param name="type">The data series type</param>
        /// <param name="index">The index of the series to edit within the data list</param>
        /// <param name="IsSeriesTotalOrNameChanged">A parameter that is set to true if final model ICSER or NCSER has changed</param>
        public static DataSeries EditBoundaryDataSeriesSingle<T>(Form parent, Model model, ref List<T> data, Common.Enums.DataSeriesType type, int index, out bool IsSeriesTotalOrNameChanged) where T : DataSeries
        {
            // Convenience overload that drops the list of deleted series and otherwise behaves
            // identically.
            return EditBoundaryDataSeriesSingle(parent, model, ref data, type, index, out IsSeriesTotalOrNameChanged, out _);
        }

        /// <summary>
        /// Opens a form to edit a boundary single data series
        /// </summary>
        /// <param name="parent">The parent control to hide/show for the duration of the method</param>
        /// <param name="model">The model that the data series is part of</param>
        /// <param name="data">The list of type T objects that contains the data series being edited</param>
        /// <param name="type">The data series type</param>
        /// <param name="index">The index of the series to edit within the data list</param>
        /// <param name="IsSeriesTotalOrNameChanged">A parameter that is set to true if final model ICSER or NCSER has changed</param>
        /// <param name="deletedSeries">The time series that were deleted in this action.</param>
        public static DataSeries EditBoundaryDataSeriesSingle<T>(Form parent, Model model, ref List<T> data, Common.Enums.DataSeriesType type, int index, out bool IsSeriesTotalOrNameChanged, out IReadOnlyList<int> deletedSeries) where T : DataSeries
        {
            IsSeriesTotalOrNameChanged = false;
            // The out values are set before the null checks, so every early return gives an empty
            // list rather than null.
            deletedSeries = [];
            if (model == null)
                return null;

            if (data == null)
                return null;

            frmSeries_SingleClass form = new frmSeries_SingleClass(parent, model, type);
            // index is 1-based here, while the form takes a 0-based position, so index 1 is passed
            // as 0 and index 0 as -1.
            form.BindData(data, index - 1);
            // The size decides whether a backup is made: the list is cloned into z only below
            // CommonLib.MAX_TIME_SERIES_FILE_SIZE. Otherwise z stays an empty list, and a later
            // restore would empty data.
            var fileSize = GetTimeSeriesFileSize(model, type); //.5M
            List<T> z = new List<T>();
            if (fileSize < CommonLib.MAX_TIME_SERIES_FILE_SIZE)
            {
                CloneDataSeries(model, data, z, type);
            }
            Utilities.SetControlCenter(parent, form);
            if (form.ShowDialog(parent) == DialogResult.OK)
            {
                parent?.Activate();
                // The caller's list is refilled in place with clones of the form's list. OfType
                // drops any entries that are not T, so data can end up shorter than form.Data.
                CloneDataSeries(model, form.Data.OfType<T>().ToList(), data, type);
                if (type == Common.Enums.DataSeriesType.Wind)
                {
                    // Map station counts and module activation change only when the number of
                    // series differs from the stored count, for example NWSER of 3 against 4
                    // series after the edit. The map may be absent, in which case only ActiveWind
                    // runs.
                    if (model.WindModule.NWSER != data.Count)
                    {
                        if (model.WindModule.WindMap != null)
                            model.WindModule.WindMap.StationCount = data.Count;
                        model.Parameters.ActiveWind();
                    }
                }
                else if (type == Common.Enums.DataSeriesType.Atmospheric)
                {
                    if (model.AtmModule.NASER != data.Count)
                    {
                        if (model.AtmModule.AtmMap != null)
                            model.AtmModule.AtmMap.StationCount = data.Count;
                        model.Parameters.ActiveAtmospheric();
                    }
                }
                else if (type == Common.Enums.DataSeriesType.Ice)
                {
                    // Ice keeps its series count in the temperature module's control data, so the
                    // count is written there as well as on the ice map when one exists.
                    if (model.TempModule.ControlData.Ice.NumberOfTimeSeries != data.Count)
                    {
                        model.TempModule.ControlData.Ice.NumberOfTimeSeries = data.Count;
                        if (model.IceModule.IceMap != null)
                            model.IceModule.IceMap.StationCount = data.Count;
                    }
                }
                else if (type == Common.Enums.DataSeriesType.Level)
                {
                    // Level and withdrawal/return counts are written to the JSON input data on
                    // every OK, whether or not the count changed.
                    model.JsonInputData.boundary_conditions.openbc.NumberOfTimeSeries = data.Count;
                }
                else if (type == Common.Enums.DataSeriesType.WithdrawReturn)
                {
                    model.JsonInputData.boundary_conditions.wrbc.NumberOfTimeSeries = data.Count;
                }

                // UpdateNCSER runs only after the list and the per-type counts above have been
                // updated.
                model.UpdateNCSER();
                deletedSeries = form.DeletedSeries;

                // Only withdrawal/return and level series get boundary groups whose series numbers
                // are renumbered after deletions; every other type maps to -1 and skips the loop.
                // 9 and 11 are the sertype codes that UpdateBCCellSER hands on to each group.
                int bcType = type switch
                {
                    var v when v == Common.Enums.DataSeriesType.WithdrawReturn => 9,
                    var v when v == Common.Enums.DataSeriesType.Level => 11,
                    _ => -1,
                };

                if (bcType >= 0)
                { 
                    // Each deleted series index is passed on separately, in the order the form
                    // reports them.
                    foreach (var seriesIndex in deletedSeries)
                    {
                        UpdateBCCellSER(model, bcType, seriesIndex);
                    }
                }


                IsSeriesTotalOrNameChanged = form.SeriesTotalOrNameChanged;
                // The active series is located by reference in form.Data, and its position selects
                // the entry in data that CloneDataSeries just wrote there.
                var idx = form.Data.FindIndex(series => series == form.m_active);
                // Protect against modifying a temporary cloned series rather than one in the collection.
                if (idx < 0)
                    return form.m_active;

                return data[idx];
            }
            else
            {
                // On cancel the backup in z is cloned back into data in place. When the file was
                // too large, z was never filled and data is left as it is.
                if (fileSize < CommonLib.MAX_TIME_SERIES_FILE_SIZE)
                {
                    if (z != null)
                    {
                        CloneDataSeries(model, z, data, type);
                    }
                }
            }
            // Null is returned on cancel as well as for a null model or list, so callers cannot
            // tell these cases apart from the return value alone.
            return null;
        }

        /// <summary>
        /// Applies the same backup, edit and restore sequence as EditBoundaryDataSeriesSingle to
        /// control-structure series. On OK the list is refilled from the form's m_data, the
        /// structure boundary count in the JSON input is set to the new list size, and
        /// form.m_active is returned as the form holds it.
        /// </summary>
        public static DataSeries EditBoundaryDataSeriesCTL<T>(Form parent, Model model, ref List<T> data, Common.Enums.DataSeriesType type, int index, out bool IsSeriesTotalOrNameChanged) where T : DataSeries
        {
            IsSeriesTotalOrNameChanged = false;
            if (model == null)
                return null;

            if (data == null)
                return null;

            frmDataCTL form = new frmDataCTL(parent, model, type);
            form.BindData(data, index - 1);
            var fileSize = GetTimeSeriesFileSize(model, type); //.5M
            List<T> z = new List<T>();

            if (fileSize < CommonLib.MAX_TIME_SERIES_FILE_SIZE)
            {
                CloneDataSeries(model, data, z, type);
            }

            Utilities.SetControlCenter(parent, form);
            if (form.ShowDialog(parent) == DialogResult.OK)
            {
                CloneDataSeries(model, form.m_data.OfType<T>().ToList(), data, type);
                model.JsonInputData.boundary_conditions.structurebc.NumberOfTimeSeries = data.Count;
                model.UpdateNCSER();
                IsSeriesTotalOrNameChanged = form.SeriesTotalOrNameChanged;
                return form.m_active;
            }
            else
            {
                if (fileSize < CommonLib.MAX_TIME_SERIES_FILE_SIZE)
                {
                    if (z != null)
                    {
                        CloneDataSeries(model, z, data, type);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Plots one or more series without changing them. index is 1-based. A request whose Action
        /// is not OptionsDialog plots immediately; otherwise an options dialog lets the user choose
        /// series and layers first.
        /// </summary>
        public static void ViewBoundaryDataSeriesSingle<T>(Form parent, Model model, List<T> data, Common.Enums.DataSeriesType type, int index = 1,
            BcSeriesPlotRequest request = null) where T : DataSeries
        {
            if (model == null || data == null)
                return;

            // A null request falls back to BcSeriesPlotRequest.Default, so callers may omit it.
            request ??= BcSeriesPlotRequest.Default;

            frmSeries_SingleClass form = new frmSeries_SingleClass(parent, model, type);
            form.BindData<T>(data, index - 1);
            // x holds one flag per series: index 2 of three series gives [false, true, false]. An
            // index of 0, or one past the end, leaves every flag false.
            var x = new bool[data.Count];
            if (index > 0 && index <= data.Count)
                x[index - 1] = true;

            // A list with a single series has that series selected whatever index says.
            if (data.Count == 1)
                x[0] = true;

            // The layer mask comes from the request and is sized to the active series' column
            // count.
            var y = request.LayerMask(form.m_active.ColCnt);

            // Index 0 always goes to the options dialog, since no single series has been picked.
            if (request.Action != BcPlotAction.OptionsDialog && index > 0)
            {
                form.PlotTS(parent, (int)request.LayerMode, x, y);
                return;
            }

            // Default to showing first layer only
            if (type != Common.Enums.DataSeriesType.Flow)
            {
                // This replaces the request's mask: for a series with 4 columns, y becomes [true,
                // false, false, false]. Flow series keep the request's layer mask.
                y = Enumerable.Repeat(false, form.m_active.ColCnt).ToArray();
                y[0] = true;
            }

            // The second constructor argument is true only for an index strictly between 0 and the
            // series count, so choosing the last series passes false.
            frmViewSeriesOptions frm = new(model, index > 0 && index < data.Count, type)
            {
                m_series = form.m_active,
                isLayers = y,
                isSeries = x
            };
            // Non-flow series open the dialog with layer option 2 preset.
            if (type != Common.Enums.DataSeriesType.Flow)
                frm.iLyrOpt = 2;
            frm.m_lstseries = form.Data;
            frm.ShowClassTab(false);
            frm.ShowSeries("Series");
            frm.ShowValue("Layer");
            // Only OK plots. The option, series flags and layer flags chosen in the dialog replace
            // the defaults computed above.
            if (frm.ShowDialog(parent) == DialogResult.OK)
            {
                form.PlotTS(parent, frm.iLyrOpt, frm.isSeries, frm.isLayers);
            }
        }

        /// <summary>
        /// Layer-based counterpart of EditBoundaryDataSeriesSingle. It uses the same size-gated
        /// backup, refill in place on OK and restore on cancel, but works through the layer editor
        /// form.
        /// </summary>
        public static DataSeries EditBoundaryLayerDataSeries<T>(Form parent, Model model, ref List<T> data, Common.Enums.DataSeriesType type, int index, out bool IsSeriesTotalOrNameChanged) where T : DataSeries
        {
            IsSeriesTotalOrNameChanged = false;
            if (model == null)
                return null;

            if (data == null)
                return null;

            frmEditLayerBasedData form = new frmEditLayerBasedData(parent, model, type);
            form.BindData(data, index - 1);
            var fileSize = GetTimeSeriesFileSize(model, type); //.5M
            List<T> z = new List<T>();
            if (fileSize < CommonLib.MAX_TIME_SERIES_FILE_SIZE)
            {
                CloneDataSeries(model, data, z, type);
            }

            Utilities.SetControlCenter(parent, form);
            if (form.ShowDialog(parent) == DialogResult.OK)
            {
                parent?.Activate();
                CloneDataSeries(model, form.Data.OfType<T>().ToList(), data, type);

                // Only flow series write a count to the JSON input. The level, temperature and
                // salinity cases do nothing here, and any other type falls through unchanged.
                switch (type)
                {
                    case Common.Enums.DataSeriesType.Flow:
                        model.JsonInputData.boundary_conditions.psbc.NumberOfTimeSeries = data.Count;
                        break;
                    case Common.Enums.DataSeriesType.Level: //open
                        break;
                    case Common.Enums.DataSeriesType.Temp:
                        break;
                    case Common.Enums.DataSeriesType.Salinity:
                        break;
                }
                model.UpdateNCSER();
                IsSeriesTotalOrNameChanged = form.SeriesTotalOrNameChanged;
                // Returns form.m_active as the form holds it, while data now holds the clones made
                // by CloneDataSeries.
                return form.m_active;
            }
            else
            {
                if (fileSize < CommonLib.MAX_TIME_SERIES_FILE_SIZE)
                {
                    if (z != null)
                    {
                        CloneDataSeries(model, z, data, type);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Follows the same selection and plotting rules as ViewBoundaryDataSeriesSingle, but draws
        /// the plot through the layer editor form.
        /// </summary>
        public static void ViewBoundaryLayerDataSeries<T>(Form parent, Model model, List<T> data, Common.Enums.DataSeriesType type, int index = 1,
            BcSeriesPlotRequest request = null) where T : DataSeries
        {
            if (model == null || data == null)
                return;

            request ??= BcSeriesPlotRequest.Default;

            frmEditLayerBasedData form = new frmEditLayerBasedData(parent, model, type);
            form.BindData(data, index - 1);
            var x = new bool[data.Count];
            if (index > 0 && index <= data.Count)
                x[index - 1] = true;

            if (data.Count == 1)
                x[0] = true;

            var y = request.LayerMask(form.m_active.ColCnt);

            if (request.Action != BcPlotAction.OptionsDialog && index > 0)
            {
                form.PlotTS(parent, (int)request.LayerMode, x, y);
                return;
            }

            // Default to showing first layer only
            if (type != Common.Enums.DataSeriesType.Flow)
            {
                y = Enumerable.Repeat(false, form.m_active.ColCnt).ToArray();
                y[0] = true;
            }

            frmViewSeriesOptions frm = new(model, index > 0 && index < data.Count, type)
            {
                m_series = form.m_active,
                isLayers = y,
                isSeries = x
            };
            if (type != Common.Enums.DataSeriesType.Flow)
                frm.iLyrOpt = 2;
            frm.m_lstseries = form.Data;
            frm.ShowClassTab(false);
            frm.ShowSeries("Series");
            frm.ShowValue("Layer");
            if (frm.ShowDialog(parent) == DialogResult.OK)
            {
                form.PlotTS(parent, frm.iLyrOpt, frm.isSeries, frm.isLayers);
            }
        }

        /// <summary>
        /// Edits series that carry several classes, such as dye, sediment or contaminant series.
        /// iclss is passed to the form and defaults to -1. After a warning, the editor declines to
        /// open when the model has no active class for the type.
        /// </summary>
        public static DataSeries EditBoundaryClassDataSeries<T>(Form parent, Model model, ref List<T> data, Common.Enums.DataSeriesType type, int index, out bool IsSeriesTotalOrNameChanged, int iclss = -1)
            where T : ConcentrationDataSeries
        {
            IsSeriesTotalOrNameChanged = false;

            if (model == null || data == null)
                return null;

            // Checked before the form is built, so no dialog and no backup are created for a model
            // without classes.
            if (!HasEditableClasses(model, data, type))
                return null;

            var form = new frmSeries_byClass(parent, model, type, null, iclss);
            form.BindData(data, index - 1);
            var fileSize = GetTimeSeriesFileSize(model, type); //.5M
            List<T> z = new List<T>();
            if (fileSize < CommonLib.MAX_TIME_SERIES_FILE_SIZE)
            {
                CloneClassDataSeries(model, data, z, type);
            }
            Utilities.SetControlCenter(parent, form);
            if (form.ShowDialog(parent) == DialogResult.OK)
            {
                // CopyDataSeries clears data and refills it with clones of the form's list, each
                // cast to T.
                CopyDataSeries(model, form.Data, data, type);
                
                model.UpdateNCSER();
                IsSeriesTotalOrNameChanged = form.SeriesTotalOrNameChanged;
                return form.m_active;
            }
            else
            {
                if (fileSize < CommonLib.MAX_TIME_SERIES_FILE_SIZE)
                {
                    if (z != null)
                    {
                        CloneClassDataSeries(model, z, data, type);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns false if the model has no editable concentration classes for the requested time series type.
        /// </summary>
        private static bool HasEditableClasses<T>(Model model, List<T> data, Common.Enums.DataSeriesType type)
            where T : ConcentrationDataSeries
        {
            // Only the first series is passed to the catalog, and it is null for an empty list. A
            // single active class is enough to allow editing.
            if (SeriesClassCatalog.GetClasses(model, type, data.FirstOrDefault()).Any(c => c.IsActive))
                return true;

            // The message names the module where classes are added. Toxics, ToxWet and ToxDry
            // share one text, and any unlisted type gets the generic message.
            string message = type switch
            {
                Common.Enums.DataSeriesType.Dye
                    => "No tracer classes are defined. Add at least one class in the Custom Tracers module before defining a time series.",
                Common.Enums.DataSeriesType.Cohesive
                    => "No cohesive sediment classes are defined. Add at least one class in the Sediment module before defining a time series.",
                Common.Enums.DataSeriesType.NonCohesive
                    => "No non-cohesive sediment classes are defined. Add at least one class in the Sediment module before defining a time series.",
                Common.Enums.DataSeriesType.Toxics
                or Common.Enums.DataSeriesType.ToxWet
                or Common.Enums.DataSeriesType.ToxDry
                    => "No contaminant classes are defined. Add at least one class in the Chemical Fate module before defining a time series.",
                Common.Enums.DataSeriesType.WaterQuality
                    => "No water quality variables are active. Activate at least one variable in the Water Quality module before defining a time series.",
                _ => "No classes are defined for this series type. Add at least one class in the module before defining a time series."
            };

            DialogService.Show(message, EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        /// <summary>
        /// Water quality version of the class editor, fixed to ConcentrationDataSeries lists. On OK
        /// the form's CopyDataWQ writes its data back through the ref list. Backup and restore both
        /// use CloneWQDataSeries.
        /// </summary>
        public static DataSeries EditBoundaryClassWQDataSeries(Form parent, Model model, ref List<ConcentrationDataSeries> data, Common.Enums.DataSeriesType type, int index, out bool IsSeriesTotalOrNameChanged, int iclss = -1)
        {
            IsSeriesTotalOrNameChanged = false;

            if (model == null || data == null)
                return null;

            if (!HasEditableClasses(model, data, type))
                return null;

            var form = new frmSeries_byClass(parent, model, type, null, iclss);
            form.BindData(data, index - 1);
            var fileSize = GetTimeSeriesFileSize(model, type); //.5M
            List<ConcentrationDataSeries> z = new List<ConcentrationDataSeries>();
            if (fileSize < CommonLib.MAX_TIME_SERIES_FILE_SIZE)
            {
                // Both the backup and the restore go through CloneWQDataSeries, so every entry
                // stays a ConcentrationDataSeries.
                CloneWQDataSeries(model, data, z, type);
            }
            Utilities.SetControlCenter(parent, form);
            if (form.ShowDialog(parent) == DialogResult.OK)
            {
                form.CopyDataWQ(form.Data, ref data);
                model.UpdateNCSER();
                IsSeriesTotalOrNameChanged = form.SeriesTotalOrNameChanged;
                return form.m_active;
            }
            else
            {
                if (fileSize < CommonLib.MAX_TIME_SERIES_FILE_SIZE)
                {
                    if (z != null)
                    {
                        CloneWQDataSeries(model, z, data, type);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Adds a class mask to the series and layer masks. When plotting directly, the request's
        /// ClassMode and LayerMode are passed to the plot as integers.
        /// </summary>
        public static void ViewBoundaryClassDataSeries<T>(Form parent, Model model, List<T> data, Common.Enums.DataSeriesType type, int index = 1,
            BcSeriesPlotRequest request = null) where T : ConcentrationDataSeries
        {
            if (model == null || data == null)
                return;

            request ??= BcSeriesPlotRequest.Default;

            frmSeries_byClass form = new frmSeries_byClass(parent, model, type);
            form.BindData(data, index - 1);
            // The class mask is sized to the active series' class count, just as the layer mask is
            // sized to its column count.
            var classSelection = request.ClassMask(form.m_active.ClassCnt);
            var y = request.LayerMask(form.m_active.ColCnt);
            var x = new bool[data.Count];
            if (index > 0 && index <= data.Count)
                x[index - 1] = true;

            if (data.Count == 1)
                x[0] = true;

            if (request.Action != BcPlotAction.OptionsDialog && index > 0)
            {
                // The false argument and the two mode integers are handed to the form's plot
                // exactly as given.
                form.PlotTS(parent, classSelection, x, y, false, (int)request.ClassMode, (int)request.LayerMode);
                return;
            }

            // Default to showing first layer only
            if (type != Common.Enums.DataSeriesType.Flow)
            {
                y = Enumerable.Repeat(false, form.m_active.ColCnt).ToArray();
                y[0] = true;
            }

            // Here the options dialog receives the class series list through m_lstcseries and
            // shows a class selector before plotting.
            frmViewSeriesOptions frm = new(model, index > 0 && index < data.Count, type)
            {
                isLayers = y,
                isSeries = x,
                m_series = form.m_active,
                m_lstcseries = form.Data,
            };
            if (type != Common.Enums.DataSeriesType.Flow)
                frm.iClsOpt = 2;
            frm.ShowClasses(model, 0, "Class");
            frm.ShowValue("Layer");
            frm.ShowSeries("Series");
            Utilities.SetControlCenter(parent, frm);
            if (frm.ShowDialog(parent) == DialogResult.OK)
            {
                form.PlotTS(parent, frm.isClasses, frm.isSeries, frm.isLayers, false, frm.iClsOpt, frm.iLyrOpt);
            }
        }

        /// <summary>
        /// Opens the harmonics editor at the 0-based position index - 1. A change is reported
        /// whenever the user presses OK.
        /// </summary>
        public static void EditBoundaryHarmonicDataSeries(Form parent, Model model, List<HarmonicDataSeries> series, int index, out bool IsSeriesTotalOrNameChanged)
        {
            IsSeriesTotalOrNameChanged = false;
            frmHarmonics form = new frmHarmonics(parent, model, index - 1);
            model.HARSER.DeepClone();
            Utilities.SetControlCenter(parent, form);
            DialogResult result = form.ShowDialog(parent);
            if (result == DialogResult.OK)
            {
                IsSeriesTotalOrNameChanged = true;
                return;
            }
        }

        /// <summary>
        /// Plots harmonic series. Position index - 1 is plotted directly unless the request asks
        /// for the options dialog or index is 0; in those cases the form's own plot options are
        /// shown.
        /// </summary>
        public static void ViewBoundaryHarmonicDataSeries(Form parent, Model model, List<HarmonicDataSeries> series, int index, BcSeriesPlotRequest request = null)
        {
            if (model == null || series == null)
                return;

            if (request == null)
                request = BcSeriesPlotRequest.Default;

            frmHarmonics form = new(parent, model, index - 1);

            if (request.Action != BcPlotAction.OptionsDialog && index > 0)
            {
                form.PlotTS(parent, index - 1);
                return;
            }

            form.PlotOpt();
        }

        /// <summary>
        /// Plots a rating table. Index 0 is treated as the first table; an index beyond the list,
        /// or an empty or null list, plots nothing.
        /// </summary>
        public static void ViewBoundaryLookupTableDataSeries(Form parent, Model model, List<LookupTableDataSeries> series, int index)
        {
            if (index == 0)
            {
                index = 1;
            }
            if (series != null && series.Count >= index && index >= 1) // 0 means not a time varying value, so we can't plot a 0 index.
            {
                frmRatingTable form = new frmRatingTable(parent, model, index);
                form.BindToDataSeriesComboBox(series, series[index - 1]);
                form.PlotTS(parent);
            }
        }

        /// <summary>
        /// Returns the row a constituent takes in the varying-concentration grid by counting the
        /// enabled constituents before it, in the order salinity, temperature, tracer, shellfish,
        /// contaminant, cohesive, non-cohesive, eutrophication. With salinity off and temperature
        /// and tracers on, Shellfish gets 0 + 1 + 1 = 2. BindDataVaryingConcentration must add rows
        /// in this same order, or BindDataSeriesComboBox with addRow false rewrites the wrong row.
        /// </summary>
        public static int GetConstituentIndex(Model model, Common.Enums.SeriesKey type)
        {
            switch (type)
            {
                case Common.Enums.SeriesKey.Salinity: return 0;
                case Common.Enums.SeriesKey.Temperature: return model.IsSalinityOn ? 1 : 0;
                case Common.Enums.SeriesKey.Tracer: return (model.IsSalinityOn ? 1 : 0) + (model.IsTemperatureOn ? 1 : 0);
                case Common.Enums.SeriesKey.Shellfish: return (model.IsSalinityOn ? 1 : 0) + (model.IsTemperatureOn ? 1 : 0) + (model.TracerModule.Enabled ? 1 : 0);
                case Common.Enums.SeriesKey.Toxic: return (model.IsSalinityOn ? 1 : 0) + (model.IsTemperatureOn ? 1 : 0) + (model.TracerModule.Enabled ? 1 : 0) + (model.IsShellfishOn ? 1 : 0);
                case Common.Enums.SeriesKey.Cohesive: return (model.IsSalinityOn ? 1 : 0) + (model.IsTemperatureOn ? 1 : 0) + (model.TracerModule.Enabled ? 1 : 0) + (model.IsShellfishOn ? 1 : 0) + (model.ChemFate.Enabled ? 1 : 0);
                // Cohesive counts as present when either SedZLJ or the organic cohesives are
                // enabled, the same test used when the cohesive row is added.
                case Common.Enums.SeriesKey.NonCohesive: return (model.IsSalinityOn ? 1 : 0) + (model.IsTemperatureOn ? 1 : 0) + (model.TracerModule.Enabled ? 1 : 0) + (model.IsShellfishOn ? 1 : 0) + (model.ChemFate.Enabled ? 1 : 0)
                            + (model.SedimentModule.SedZLJ.Enabled || model.SedimentModule.SedOrg.Cohesives.Enabled ? 1 : 0);
                case Common.Enums.SeriesKey.Eutrophication: return (model.IsSalinityOn ? 1 : 0) + (model.IsTemperatureOn ? 1 : 0) + (model.TracerModule.Enabled ? 1 : 0) + (model.IsShellfishOn ? 1 : 0) + (model.ChemFate.Enabled ? 1 : 0)
                            + (model.SedimentModule.SedZLJ.Enabled || model.SedimentModule.SedOrg.Cohesives.Enabled ? 1 : 0) + (model.SedimentModule.SedOrg.NonCohesives.Enabled ? 1 : 0);


                // Any other key maps to row 0.
                default:
                    return 0;
            }
        }

        /// <param name="series">Original calculated cloned series</param>
        /// <param name="delPoints">Number of points removed</param>
        public static DataSeries BreakpointSingleorLayerDataSeries(Model model, DataSeries series, int precision, out int delPoints)
        {
            // Thins a series to its breakpoints. A row is dropped when every column, rounded to
            // precision decimals, equals the previous row, except that the last row of a flat run
            // is kept just before a change and the final row is always kept. For values 1, 1, 1,
            // 2, 2, 2 over rows 0 to 5, rows 0, 2, 3 and 5 remain and delPoints is 2. The input
            // series is left as is; a trimmed DeepClone copy is returned.
            DataSeries breakpointSeries = series.DeepClone();
            DataSeries ds = series.DeepClone();
            int newRows = 0;
            int i;
            int curRow = 1;
            // rowCnt starts at 0 and marks the last written slot, so the first write lands in
            // slot 1. It is raised by one at the end to equal the number of kept rows. In the
            // example the slots hold rows 0, 2, 3, 4 and rowCnt ends at 4.
            int rowCnt = 0;
            bool FillRow = false;

            // Values is indexed [row, column], so the second dimension gives the column count,
            // held in newRows. sValue holds the rounded previous row and starts with row 0.
            newRows = series.Values.GetUpperBound(1) + 1;
            double[] sValue = new double[newRows];
            for (i = 0; i < newRows; i++)
            {
                sValue[i] = Math.Round(series.Values[0, i], precision);
            }
            delPoints = 0;
            // Every slot after 0 is marked with double.MinValue and float.MinValue, while slot 0
            // keeps row 0, which is always retained. Slots that are never written stay marked and
            // are skipped during compaction.
            for (curRow = 1; curRow < series.Times.Length; curRow++)
            // Clear out series Time and Value arrays.
            {
                breakpointSeries.Times[curRow] = double.MinValue;
                for (i = 0; i < newRows; i++)
                {
                    breakpointSeries.Values[curRow, i] = float.MinValue;
                }
            }
            curRow = 0;
            // Each pass compares the current row with the previous one at the given precision.
            // With precision 2, 1.234 and 1.2349 both round to 1.23 and count as equal.
            while (curRow < series.Times.Length - 1)
            {
                curRow = curRow + 1;
                for (i = 0; i < newRows; i++)
                {
                    if (Math.Round(series.Values[curRow, i], precision) != sValue[i])
                    {
                        break;
                    }
                }
                // i reaching newRows means no column broke the loop, so the row repeats its
                // predecessor and is held back. FillRow records that a flat run is open.
                if (i >= newRows)
                {
                    FillRow = true;
                }
                else
                {
                    // When a change ends a flat run, the run's last row is written first, so the
                    // kept series still holds the old value right up to the row before the change.
                    // In the example this writes row 2 before row 3.
                    if (FillRow)
                    {
                        rowCnt = rowCnt + 1;
                        breakpointSeries.Times[rowCnt] = series.Times[curRow - 1];
                        for (i = 0; i < newRows; i++)
                        {
                            breakpointSeries.Values[rowCnt, i] = series.Values[curRow - 1, i];
                        }
                    }
                    rowCnt = rowCnt + 1;
                    breakpointSeries.Times[rowCnt] = series.Times[curRow];
                    for (i = 0; i < newRows; i++)
                    {
                        breakpointSeries.Values[rowCnt, i] = series.Values[curRow, i];
                    }
                    FillRow = false;
                }
                // The reference row advances on every pass, so each row is compared with its
                // immediate predecessor, not with the last row kept.
                for (i = 0; i < newRows; i++)
                {
                    sValue[i] = Math.Round(series.Values[curRow, i], precision);
                }
            }
            // if needed add last value to retained array.
            if (breakpointSeries.Times[rowCnt] < series.Times[series.Times.Length - 1])
            {
                // Slot rowCnt holds the latest kept time, so the last row is appended only when it
                // was dropped as part of a flat run at the end. In the example, row 5 is added
                // here.
                curRow = series.Times.Length - 1;
                rowCnt = rowCnt + 1;
                breakpointSeries.Times[rowCnt] = series.Times[curRow];
                for (i = 0; i < newRows; i++)
                {
                    breakpointSeries.Values[rowCnt, i] = series.Values[curRow, i];
                }
            }
            //
            // After we have set all of the values in the array to keep we need to
            // repopulate the series struct with just the single value array.
            //
            rowCnt = rowCnt + 1;
            // rowCnt now equals the kept count: 4 in the example, giving delPoints = 6 - 4 = 2.
            delPoints = series.Times.Length - rowCnt;
            ds.Times = new double[rowCnt];
            ds.Values = new float[rowCnt, newRows];
            // RowCnt on the copy is set to the trimmed length so it matches the new arrays.
            ds.RowCnt = rowCnt;
            var newCnt = 0;
            // Compaction walks the marked slots in order and copies each one whose time is not the
            // marker into consecutive positions of the new arrays.
            for (var r = 0; r < breakpointSeries.Times.Length; r++)
            {
                if (breakpointSeries.Times[r] != double.MinValue)
                {
                    ds.Times[newCnt] = breakpointSeries.Times[r];
                    for (i = 0; i < newRows; i++)
                    {
                        ds.Values[newCnt, i] = breakpointSeries.Values[r, i];
                    }
                    newCnt++;
                }
            }
            return ds;
        }

        /// <param name="series">Original calculated cloned series</param>
        /// <param name="delPoints">Number of points removed</param>
        public static ConcentrationDataSeries BreakpointConcentrationSeries(Model model, ConcentrationDataSeries series, int classCount, int clsIdx, int precision, out int delPoints)
        {
            // Applies the same breakpoint thinning to multi-class series, where Values is [class,
            // row, layer]. A row is kept when any layer of any of the first classCount classes
            // changes at the given precision. Only those classCount classes are compared and
            // copied, and the result's Values is sized to classCount.
            ConcentrationDataSeries breakpointSeries = series.DeepClone();
            ConcentrationDataSeries ds = series.DeepClone();
            int newRows = 0;
            int i, curRow, pc;
            int rowCnt = 1;
            bool FillRow = false;
            bool NewValue = false;

            // The third dimension gives the layer count. sValue is laid out [layer, class], the
            // reverse order of Values.
            newRows = series.Values.GetUpperBound(2) + 1;
            double[,] sValue = new double[newRows, classCount];

            delPoints = 0;
            for (curRow = 1; curRow < series.Times.Length; curRow++)
            // Clear out series Time and Value arrays.
            {
                breakpointSeries.Times[curRow] = double.MinValue;
                for (pc = 0; pc < classCount; pc++)
                {
                    for (i = 0; i < newRows; i++)
                    {
                        breakpointSeries.Values[pc, curRow, i] = float.MinValue;
                    }
                }
            }
            for (pc = 0; pc < classCount; pc++)
            {
                for (i = 0; i < newRows; i++)
                {
                    sValue[i, pc] = Math.Round(series.Values[pc, 0, i], precision);
                }
            }

            curRow = 0;
            // rowCnt restarts at 0 here, so the first kept row after row 0 goes to slot 1. This
            // matches the single-class version.
            rowCnt = 0;
            FillRow = false;
            while (curRow < series.Times.Length - 1)
            {
                curRow = curRow + 1;
                NewValue = false;
                // NewValue leaves both loops at the first differing layer of any class; every
                // class must match for the row to join a flat run.
                for (pc = 0; pc < classCount; pc++)
                {
                    for (i = 0; i < newRows; i++)
                    {
                        if (Math.Round(series.Values[pc, curRow, i], precision) != sValue[i, pc])
                        {
                            NewValue = true;
                            break;
                        }
                    }
                    if (NewValue)
                    {
                        break;
                    }
                }
                if (!NewValue)
                {
                    FillRow = true;
                }
                else
                {
                    if (FillRow)
                    {
                        rowCnt = rowCnt + 1;
                        breakpointSeries.Times[rowCnt] = series.Times[curRow - 1];
                        for (pc = 0; pc < classCount; pc++)
                        {
                            for (i = 0; i < newRows; i++)
                            {
                                breakpointSeries.Values[pc, rowCnt, i] = series.Values[pc, curRow - 1, i];
                            }
                        }
                    }
                    rowCnt = rowCnt + 1;
                    breakpointSeries.Times[rowCnt] = series.Times[curRow];
                    for (pc = 0; pc < classCount; pc++)
                    {
                        for (i = 0; i < newRows; i++)
                        {
                            breakpointSeries.Values[pc, rowCnt, i] = series.Values[pc, curRow, i];
                        }
                    }
                    FillRow = false;
                }
                for (pc = 0; pc < classCount; pc++)
                {
                    for (i = 0; i < newRows; i++)
                    {
                        sValue[i, pc] = Math.Round(series.Values[pc, curRow, i], precision);
                    }
                }
            }
            // if needed add last value to retained array.
            if (breakpointSeries.Times[rowCnt] < series.Times[series.Times.Length - 1])
            {
                curRow = series.Times.Length - 1;
                rowCnt = rowCnt + 1;
                breakpointSeries.Times[rowCnt] = series.Times[curRow];
                for (pc = 0; pc < classCount; pc++)
                {
                    for (i = 0; i < newRows; i++)
                    {
                        breakpointSeries.Values[pc, rowCnt, i] = series.Values[pc, curRow, i];
                    }
                }
            }
            //
            // After we have set all of the values in the array to keep we need to
            // repopulate the series struct with just the single value array.
            //
            rowCnt = rowCnt + 1;
            delPoints = series.Times.Length - rowCnt;
            ds.Times = new double[rowCnt];
            ds.Values = new float[classCount, rowCnt, newRows];
            ds.RowCnt = rowCnt;
            var newCnt = 0;

            for (curRow = 0; curRow < breakpointSeries.Times.Length; curRow++)
            {
                // The newCnt < rowCnt test keeps the copy inside the new arrays even if more
                // unmarked slots exist than rows were counted.
                if (breakpointSeries.Times[curRow] != double.MinValue && newCnt < rowCnt)
                {
                    ds.Times[newCnt] = breakpointSeries.Times[curRow];
                    for (pc = 0; pc < classCount; pc++)
                    {
                        for (i = 0; i < newRows; i++)
                        {
                            ds.Values[pc, newCnt, i] = breakpointSeries.Values[pc, curRow, i];
                        }
                    }
                    newCnt++;
                }
            }
            return ds;
        }

        /// <param name="parent">The parent of the form</param>
        /// <param name="series">Series calculator</param>
        public static void SmoothDataSingleOrLayerSeries(Form parent, DataSeries series)
        {
            // Asks for a layer through frmEnterVal, preset with the column count, then smooths
            // that column of Values in place with StatHelpers.Smooth_S. A returned lyr of -1
            // smooths every column in turn. lyr is 1-based, so lyr 1 reads column 0; each column
            // is copied into a float array of RowCnt entries, smoothed and written back.
            int iRow, iCol;

            frmEnterVal frm = new frmEnterVal()
            {
                lyr = series.Values.GetUpperBound(1) + 1
            };
            frm.Text = Constants.TimeSeriesDataSmoothing;
            Utilities.SetControlCenter(parent, frm);
            if (frm.ShowDialog(parent) == DialogResult.OK)
            {
                // If the dialog returns the preset value unchanged, the last column is the one
                // smoothed.
                var lyr = frm.lyr;
                float[] s_dTmp = new float[series.RowCnt];
                if (lyr != -1)
                {
                    // Layer by Layer smoother
                    for (iRow = 0; iRow < series.RowCnt; iRow++) s_dTmp[iRow] = series.Values[iRow, lyr - 1];
                    StatHelpers.Smooth_S(s_dTmp, series.Values.GetUpperBound(0) + 1, 1.5, 1);
                    for (iRow = 0; iRow < series.RowCnt; iRow++) series.Values[iRow, lyr - 1] = s_dTmp[iRow];
                }
                else
                {
                    for (iCol = 0; iCol < series.ColCnt; iCol++)
                    {
                        s_dTmp = new float[series.RowCnt];
                        for (iRow = 0; iRow < series.RowCnt; iRow++)
                        {
                            s_dTmp[iRow] = series.Values[iRow, iCol];
                        }
                        StatHelpers.Smooth_S(s_dTmp, series.Values.GetUpperBound(0) + 1, 1.5, 1);
                        for (iRow = 0; iRow < series.RowCnt; iRow++)
                        {
                            series.Values[iRow, iCol] = s_dTmp[iRow];
                        }
                    }
                }
            }
            // The finishing message is shown whether or not the dialog was confirmed.
            DialogService.Show(Constants.FinishSmoothingSeries, EE_Config.ApplicationName());
        }




        /// <summary>
        /// Binds a data series combobox with a list of data series
        /// </summary>
        /// <param name="model">The EEMODEL object including the constituent (WQ, chemfate, sediment, ......)</param>
        /// <param name="dgvVariable">The datagridview</param>
        /// <param name="ICSER">constituent time series (ICSER or IWQSER) </param> 
        /// <param name="caption">The parameter name</param>
        /// <param name="data">The list of data series</param>
        /// <param name="type">Input time series data type (Wind, Tracer, ......)</param>
        /// <param name="isTimeVarying">final value of isTimeVarying</param>
        /// <param name="addRow">a flag to get new row or edit the current selected one</param>
        public static void BindDataSeriesComboBox<T>(Model model, DataGridView dgvVariable, System.Collections.Generic.Dictionary<Common.Enums.SeriesKey, int> ICSER,
            string caption, List<T> data, Common.Enums.SeriesKey type, ref bool isTimeVarying, bool addRow = true) where T : DataSeries
        {
            // Note: The type integer value order should follow the constituent order and keep the same as the values in 
            //       the ICSER dictionary.
            var constituentIndex = GetConstituentIndex(model, type);

            // addRow true appends a new row; false reuses the row at the constituent's grid
            // position, which assumes the rows follow GetConstituentIndex order. The row Tag keeps
            // that position and the first cell's Tag keeps the SeriesKey.
            DataGridViewRow dgvRow = addRow ? dgvVariable.Rows[dgvVariable.Rows.Add()] : dgvVariable.Rows[constituentIndex];
            dgvRow.Tag = constituentIndex;
            // Cells[0] must be a text box cell and Cells[1] a combo box cell; the casts throw
            // otherwise.
            var dgvitem = (DataGridViewTextBoxCell)dgvRow.Cells[0];
            dgvitem.Tag = type;
            dgvitem.Value = caption;

            bool bln = false;
            DataGridViewComboBoxCell dgvComboBoxCell = ((DataGridViewComboBoxCell)dgvRow.Cells[1]);
            // ICSER holds a 1-based series number per constituent, with 0 meaning none. It must
            // contain the key, or the lookup throws KeyNotFoundException.
            dgvComboBoxCell.Tag = ICSER[type]; //item inside the data series combobox

            // Item 0 is the none entry, and series items get values 1, 2, 3 in list order, so an
            // item's value equals its ICSER number. Two series give None, then values 1 and 2.
            List<ColumnCombobox> comboItems = [ new ColumnCombobox(Constants.NONE_SERIES_NAME, Constants.NONE_SERIES_ID.ToString()) ]; //add none time series Id to the combo box.
            var id = 1;
            // id is captured by the lambda and raised once per item while AddRange enumerates the
            // query, so numbering restarts at 1 on each call.
            comboItems.AddRange(data.Select((T series) =>
            {
                ColumnCombobox dataItem = new ColumnCombobox() { Text = series.ToString() };
                dataItem.Value = (id++).ToString(); // Starts counting at 1.
                return dataItem;
            }));
            // The earlier binding is cleared before the new list is assigned.
            dgvComboBoxCell.DataSource = null;
            dgvComboBoxCell.DataSource = comboItems;
            dgvComboBoxCell.DisplayMember = "Text";
            // ValueMember is Text, so the cell's Value is the shown text rather than the number;
            // the series number travels in the Tag instead.
            dgvComboBoxCell.ValueMember = "Text";

            // The number is valid only when 1 <= ICSER <= data.Count. With ICSER 3 and two series,
            // the row falls back to None and a Tag of 0.
            bln = (data != null && ICSER[type] > 0 && ICSER[type] <= data.Count);
            if (bln)
            {
                //set visible combobox value
                dgvRow.Cells[1].Value = data[ICSER[type] - 1].ToString(); //the retain item is itemname[-1], there itemname[0] is "None".
            }
            // Cells[1] is the same combo cell, so this Tag replaces the ICSER value set earlier,
            // with 0 when the number is out of range.
            dgvRow.Cells[1].Tag = bln ? ICSER[type] : 0;
            // isTimeVarying is overwritten with this row's result, not combined with the value it
            // held before.
            isTimeVarying = bln;
            if (!bln)
            {
                //set visible combobox value
                dgvComboBoxCell.Value = Constants.NONE_SERIES_NAME;
                dgvComboBoxCell.Tag = 0;
            }
        }

        /// <summary>
        /// Sizes each column to its widest header or non-null cell text, measured in the grid's
        /// font, plus 20 pixels, and never below the column's MinimumWidth. A widest text of 85
        /// pixels gives a width of 105.
        /// </summary>
        public static void AdjustColumnWidths(DataGridView dgv)
        {
            // Create Graphics object to measure text width
            using (Graphics g = dgv.CreateGraphics())
            {
                foreach (DataGridViewColumn column in dgv.Columns)
                {
                    int maxWidth;
                    // Measure header width
                    SizeF headerSize = g.MeasureString(column.HeaderText, dgv.Font);
                    maxWidth = (int)headerSize.Width;

                    // Measure the widest cell content in the column
                    foreach (DataGridViewRow row in dgv.Rows)
                    {
                        if (row.Cells[column.Index].Value != null)
                        {
                            string cellValue = row.Cells[column.Index].Value.ToString();
                            SizeF cellSize;
                            cellSize = g.MeasureString(cellValue, dgv.Font);
                            maxWidth = Math.Max(maxWidth, (int)cellSize.Width);
                        }
                    }
                    // Adjust the column width (add extra padding)
                    column.Width = Math.Max(column.MinimumWidth, maxWidth + 20); // Add some padding
                }
            }
        }

        /// <summary>
        /// Binds the locations of the varying time series data with a datagridview object 
        /// </summary>
        /// <param name="model">The EEMODEL object</param>
        /// <param name="dgvVariable">The datagridview object</param>
        /// <param name="IWQPSL">The WQ PSL type flag</param>
        /// <returns>a flag showing there are time varying variables or not</returns>
        public static bool BindDataVaryingConcentration(Model model, DataGridView dgvVariable, System.Collections.Generic.Dictionary<Common.Enums.SeriesKey, int> ICSER, int IWQPSL = 0)
        {
            // Rebuilds the varying-concentration grid. The rows are cleared, then one row is added
            // per enabled constituent in the order GetConstituentIndex counts, each bound to its
            // series list and ICSER number. The local function leaves addRow at its default of
            // true, since the grid has just been emptied.
            bool result = false;
            dgvVariable.Rows.Clear();

            // Each block adds its row only when its module is enabled, so a row's position shifts
            // with the modules that come before it.
            if (model.IsSalinityOn)
            {
                BindDataSeriesComboBox("Salinity", model.SSER, Common.Enums.SeriesKey.Salinity, ref result);
            }
            if (model.IsTemperatureOn)
            {
                BindDataSeriesComboBox("Temperature", model.TSER, Common.Enums.SeriesKey.Temperature, ref result);
            }
            if (model.TracerModule.Enabled)
            {
                BindDataSeriesComboBox("Tracer", model.TracerModule.DataSeries, Common.Enums.SeriesKey.Tracer, ref result);
            }
            if (model.IsShellfishOn)
            {
                BindDataSeriesComboBox("Shellfish", model.SFLSR, Common.Enums.SeriesKey.Shellfish, ref result);
            }
            if (model.ChemFate.Enabled)
            {
                BindDataSeriesComboBox("Chemical Fate and Transport", model.TXSER, Common.Enums.SeriesKey.Toxic, ref result);
            }
            if (model.SedimentModule.SedZLJ.Enabled || model.SedimentModule.SedOrg.Cohesives.Enabled)
            {
                // The caption decides which editor dgvVariable_CellClick opens, so it must match
                // the cases there: Sediments under SedZLJ, Cohesive Sediments otherwise.
                string paramCaption = "";
                if (model.SedimentModule.IsSedZLJ)
                    paramCaption = "Sediments";
                else
                    paramCaption = "Cohesive Sediments";

                BindDataSeriesComboBox(paramCaption, model.SDSER, Common.Enums.SeriesKey.Cohesive, ref result);
            }
            if (model.SedimentModule.SedOrg.NonCohesives.Enabled)
            {
                BindDataSeriesComboBox("Non-Cohesive Sediments", model.SNSER, Common.Enums.SeriesKey.NonCohesive, ref result);
            }
            if (model.IsWaterQualityOn)
            {
                BindDataSeriesComboBox("Eutrophication", model.WQModule.CWQSR, Common.Enums.SeriesKey.Eutrophication, ref result);
            }
            AdjustColumnWidths(dgvVariable);
            // Column 1 gets 20 more pixels after the widths are fitted, and only when the grid has
            // more than one column.
            if (dgvVariable.ColumnCount > 1)
            {
                dgvVariable.Columns[1].Width = dgvVariable.Columns[1].Width + 20;
            }
            return result;

            void BindDataSeriesComboBox<T>(string caption, List<T> data, Common.Enums.SeriesKey type, ref bool isTimeVarying) where T : DataSeries
            {
                EE_BoundaryDataEdit.BindDataSeriesComboBox(model, dgvVariable, ICSER, caption, data, type, ref isTimeVarying);
            }
        }

        /// <summary>
        /// Add a constant concentration data into a datagridview object
        /// </summary>
        /// <param name="dgvConst">Datagridview object</param>
        /// <param name="text">Constant parameter name</param>
        /// <param name="value">Constant value</param>
        /// <param name="type">Model constituent type</param>
        /// <param name="idx">Model constituent index (0, 1, 2, ...)</param>
        public static void AddConstants(DataGridView dgvConst, string text, double value, ConstituentType type, int idx = 0)
        {
            // Appends a two-cell row: the name, with the ConstituentType as an int in its Tag, and
            // the value in G5 format, with the class index in its Tag. A value of 12.3456789 is
            // shown as 12.346.
            DataGridViewRow dgvr = new DataGridViewRow();

            dgvr.Cells.Add(new DataGridViewTextBoxCell() { Value = text, Tag = (int)type }); //tag is the constituent type flag
            dgvr.Cells.Add(new DataGridViewTextBoxCell() { Value = value.ToString("G5"), Tag = idx }); //tag is the index (0, 1, 2, ......) of the item inside constituent group.

            dgvConst.Rows.Add(dgvr);
        }

        /// <summary>
        /// Add a constant concentration data into a datagridview object
        /// </summary>
        /// <param name="dgvConst">Datagridview object</param>
        /// <param name="text">Constant parameter name</param>
        /// <param name="value0">Constant upstream value</param>
        /// <param name="value1">Constant downstream value</param>
        /// <param name="type">Model constituent type</param>
        /// <param name="idx">Model constituent index (0, 1, 2, ...)</param>
        public static void AddConstants(DataGridView dgvConst, string text, double value0, double value1, ConstituentType type, int idx = 0)
        {
            // Two-value form for boundaries that carry an upstream and a downstream value; both
            // value cells carry the same class index in their Tag.
            DataGridViewRow dgvr = new DataGridViewRow();

            dgvr.Cells.Add(new DataGridViewTextBoxCell() { Value = text, Tag = (int)type }); //tag is the constituent type flag
            dgvr.Cells.Add(new DataGridViewTextBoxCell() { Value = value0.ToString("G5"), Tag = idx });
            dgvr.Cells.Add(new DataGridViewTextBoxCell() { Value = value1.ToString("G5"), Tag = idx });//tag is the index (0, 1, 2, ......) of the item inside constituent group.

            dgvConst.Rows.Add(dgvr);
        }

        /// <summary>
        /// Binds the locations of the constant time variable concentration data
        /// </summary>
        /// <param name="model">The model object</param>
        /// <param name="type">The type of boundary condition</param>
        /// <param name="Options">The options included in the boundary condition</param>
        /// <param name="dgvConst">The datagrid view displaying constant concentrations</param>
        /// <param name="resetData">If the data in Options should be ignored</param>
        /// <returns>Returns true if the data in Options there is data other than 0 or all the data is to be zeroed</returns>
        public static bool BindConstantConcentration(Model model, int type, EVRALIX.Data.InputDataModels.BoundaryConditions.IBaseBoundaryGroup Options, DataGridView dgvConst, bool resetData = false)
        {
            // Rebuilds the constant-concentration grid from Options.ConstantConcentration, one row
            // per enabled constituent or class, in the order salinity, temperature, tracers,
            // shellfish, cohesive, non-cohesive, contaminants, then water quality. Unlike the
            // varying grid, contaminants come after the sediments here.
            bool result = false;
            dgvConst.Rows.Clear();
            string paramName = "";
            string units = "";

            // opt supplies the stored constant for each constituent and class, with class arrays
            // indexed from 0.
            var opt = Options.ConstantConcentration;

            if (model.IsSalinityOn)
            {
                var i = 0;
                units = "ppt";
                paramName = "Salinity (" + units + ")";
                // result becomes true on any non-zero stored value, but with resetData it is set
                // back to false right after, and the row shows 0 instead of the stored value.
                if (opt.Salinity != 0)
                    result = true;
                if (resetData)
                {
                    result = false;
                    AddConstant(paramName, 0, ConstituentType.Salinity, i);
                }
                else
                    AddConstant(paramName, (double)opt.Salinity, ConstituentType.Salinity, i);
            }

            if (model.IsTemperatureOn)
            {
                var i = 0;
                units = "°C";// u2103;
                paramName = "Temperature (" + units + ")";
                if (opt.Temperature != 0)
                    result = true;
                if (resetData)
                {
                    result = false;
                    AddConstant(paramName, 0, ConstituentType.Temperature, i);
                }
                else
                    AddConstant(paramName, (double)opt.Temperature, ConstituentType.Temperature, i);
            }

            // units carries over between blocks. After the tracer loop it holds the last tracer
            // class's label, or mg/L when tracers are off, and the shellfish, sediment and
            // contaminant captions all use that value.
            units = "mg/L";
            if (model.TracerModule.Enabled)
            {
                for (int idx = 0; idx < model.TracerModule.ClassCount; idx++)
                {
                    units = model.TracerModule.Classes[idx].UnitLabel;
                    if (opt.Tracers[idx] != 0)
                        result = true;
                    if (resetData)
                    {
                        result = false;
                        AddConstant(model.TracerModule.Classes[idx].NameWithUnits(), 0, ConstituentType.Dye, idx);
                    }
                    else
                        AddConstant(model.TracerModule.Classes[idx].NameWithUnits(), (double)opt.Tracers[idx], ConstituentType.Dye, idx);
                }
            }

            if (model.IsShellfishOn)
            {
                var i = 0; //index 0
                paramName = "Shellfish larvae (" + units + ")";
                if (opt.ShellfishLarvae != 0)
                    result = true;
                if (resetData)
                {
                    result = false;
                    AddConstant(paramName, 0, ConstituentType.SFL, i);
                }
                else
                    AddConstant(paramName, (double)opt.ShellfishLarvae, ConstituentType.SFL, i);
            }
            if (model.SedimentModule.SedZLJ.Enabled || model.SedimentModule.SedOrg.Cohesives.Enabled)
            {
                // NSED gives the number of cohesive classes read from opt.CohesiveSediment.
                for (int idx = 0; idx < model.NSED; idx++)
                {
                    if (opt.CohesiveSediment[idx] != 0)
                        result = true;

                    if (model.SedimentModule.IsSedZLJ)
                    {
                        string sedClass = "";
                        // Under SedZLJ a class is labelled Cohesive when its effective diameter is
                        // below the bedload size cutoff, and Non-Cohesive otherwise. Every class
                        // is still stored as a ConstituentType.Cohesive row with its value from
                        // opt.CohesiveSediment.
                        if (model.SedimentModule.Classes[idx].EffectiveDiameter < model.SedimentModule.SedZLJ.ControlData.Bedload.SizeCutoff)
                        {
                            sedClass = "Cohesive";
                        }
                        else
                        {
                            sedClass = "Non-Cohesive";
                        }
                        if (resetData)
                        {
                            result = false;
                            AddConstant(string.Format("Sediment Class {0} {1} (" + units + ")", (idx + 1), sedClass), 0, ConstituentType.Cohesive, idx);
                        }
                        else
                            AddConstant(string.Format("Sediment Class {0} {1} (" + units + ")", (idx + 1), sedClass), (double)opt.CohesiveSediment[idx], ConstituentType.Cohesive, idx);
                    }
                    else
                    {
                        if (resetData)
                        {
                            result = false;
                            AddConstant(string.Format("Cohesive sediment class {0} (" + units + ")", (idx + 1)), 0, ConstituentType.Cohesive, idx);
                        }
                        else
                            AddConstant(string.Format("Cohesive sediment class {0} (" + units + ")", (idx + 1))
                                , (double)opt.CohesiveSediment[idx], ConstituentType.Cohesive, idx);
                    }
                }
            }
            if (model.SedimentModule.SedOrg.NonCohesives.Enabled)
            {
                // NSND gives the number of non-cohesive classes read from opt.NonCohesiveSediment.
                for (int idx = 0; idx < model.NSND; idx++)
                {
                    if (opt.NonCohesiveSediment[idx] != 0)
                        result = true;
                    if (resetData)
                    {
                        result = false;
                        AddConstant(string.Format("Non-cohesive sediment class {0} (" + units + ")", (idx + 1)), 0, ConstituentType.NonCohesive, idx);
                    }
                    else
                        AddConstant(string.Format("Non-cohesive sediment class {0} (" + units + ")", (idx + 1)), (double)opt.NonCohesiveSediment[idx], ConstituentType.NonCohesive, idx);
                }
            }
            if (model.ChemFate.Enabled)
            {
                for (int idx = 0; idx < model.ChemFate.ClassCount; idx++)
                {
                    if (opt.Chemfate[idx] != 0)
                        result = true;
                    if (resetData)
                    {
                        result = false;
                        AddConstant(string.Format("Contaminant {0} (" + units + ")", (idx + 1)), 0, ConstituentType.Toxic, idx);
                    }
                    else
                        AddConstant(string.Format("Contaminant {0} (" + units + ")", (idx + 1)), (double)opt.Chemfate[idx], ConstituentType.Toxic, idx);
                }
            }

            // Water quality rows are skipped when type is 4. They show the stored values even when
            // resetData is set, and they do not change result.
            if (model.IsWaterQualityOn && type != 4)
            {
                List<string> names = [];
                if (model != null && model.WQModule != null)
                {
                    // names takes parameters from position 9 onward of the list GetParametersWQ
                    // returns. cnt is the class count for WQ102 models and 19 otherwise.
                    var param = EFDC.Parameter.WaterQuality.WqParamHelpers.GetParametersWQ(!model.WQModule.IsWQ102, false);
                    //The wq name won't change with different application beause we encountered an exception when running cases: HT, mercury, PFAS. obj is a null pointer. 
                    //Should decide the count in terms of the different applications.
                    int cnt = model.WQModule.IsWQ102 ? model.WQModule.Classes.Count : 19;
                    for (int idx = 0; idx < cnt; idx++)//the atm names
                    {
                        names.Add(string.Format("{0} ({1})", param[idx + 9].Name, param[idx + 9].Units));
                    }
                }
                // j marks where the fixed water quality values end and the phytoplankton values
                // begin.
                int j = 19;
                if (model.WQModule.IsWQ102) //inflow of 3d phyto in the earlier version.
                {
                    // The three-dimensional layout is chosen only when the project version is at
                    // least 10.3 and the .jnp counterpart of wq3dwc.inp exists in the work path.
                    bool isWQ3D = File.Exists(Path.ChangeExtension(Path.Combine(model.WorkPath, "wq3dwc.inp"), ".jnp"));
                    if (model.ProjEEVer < 10.3 || !isWQ3D)
                    {
                        // In the older layout, value idx pairs with name idx for idx from 0 to
                        // NWQV, and names past the end of the list are skipped.
                        for (int idx = 0; idx < model.WQModule.NWQV + 1; idx++)
                        {
                            if (idx < names.Count)
                                AddConstants(dgvConst, string.Format("{0}", names[idx]), (double)opt.Eutrophication[idx], ConstituentType.WQ, idx);
                        }
                    }
                    else
                    {
                        // In the newer layout, the first 19 values take names 3 to 21 while their
                        // row Tags carry idx + 3; values 19 to 21 then take names 0 to 2. With 22
                        // names, every row is filled.
                        for (int idx = 0; idx < j; idx++) //wq parameters
                        {
                            if (idx + 3 < names.Count)
                                AddConstants(dgvConst, string.Format("{0}", names[idx + 3]), (double)opt.Eutrophication[idx], ConstituentType.WQ, idx + 3);
                        }
                        for (int idx = 0; idx < 3; idx++) //3d phyto parameters 
                        {
                            if (idx < names.Count)
                                AddConstants(dgvConst, string.Format("{0}", names[idx]), (double)opt.Eutrophication[idx + j], ConstituentType.WQ, idx + j);
                        }
                    }
                }
                else
                {
                    for (int idx = 0; idx < j; idx++) //wq parameters
                    {
                        if (idx < names.Count)
                            AddConstants(dgvConst, string.Format("{0}", names[idx]), (double)opt.Eutrophication[idx], ConstituentType.WQ, idx);
                    }

                    // Phytoplankton rows follow at values 19 onward, named from the phyto classes.
                    // The idx < names.Count test caps them at the number of names.
                    for (int idx = 0; idx < model.WQModule.SubModules.Phyto.Classes.Count; idx++) //phyto atmosphere
                    {
                        if (idx < names.Count)
                        {
                            string name = model.WQModule.SubModules.Phyto.Classes[idx].NameWithUnits();
                            AddConstants(dgvConst, string.Format("{0}", name), (double)opt.Eutrophication[idx + j], ConstituentType.WQ, idx + j);
                        }
                    }
                }

                if (model.IsZooplanktonOn)
                {
                    for (int idx = 0; idx < model.WQModule.SubModules.Zoop.Classes.Count; idx++)
                    {
                        // Zooplankton values start after the 19 fixed values and the NALGAE algae
                        // values: with NALGAE 3, zooplankton class 0 reads value 22.
                        int i = 19 + model.NALGAE + idx; ;
                        var name = model.WQModule.SubModules.Zoop.Classes[idx].NameWithUnits();
                        AddConstants(dgvConst, name, (double)opt.Eutrophication[i], ConstituentType.WQ, i);
                    }
                }

            }
            AdjustColumnWidths(dgvConst);
            return result;

            void AddConstant(string text, double value, ConstituentType constituentType, int idx)
            {
                AddConstants(dgvConst, text, value, constituentType, idx);
            }
        }

        /// <summary>
        /// an event to open the data series editor using the selected data series combobox  
        /// </summary>
        /// <param name="sender">import sender</param>
        /// <param name="e">event flag</param>
        /// <param name="model">The EEModel object including the constituent (WQ, chemfate, sediment, ......)</param>
        /// <param name="parent">The Parent window object</param>
        /// <param name="cell">The boundary cell object that is of constituent (WQ, chemfate, sediment, ......)</param>
        /// <param name="dgvVariable">The datagridview control containing the varying concentration and corresponding comboboxes (ICSER)</param>
        /// <param name="ICSER">Constituent type ICSER index</param>
        /// <param name="isSerialTotalOrNameChanged">The final value of isSerialTotalOrNameChanged</param>
        public static void dgvVariable_CellClick(object sender, DataGridViewCellEventArgs e, Model model, Form parent, BoundaryCell cell, DataGridView dgvVariable, System.Collections.Generic.Dictionary<Common.Enums.SeriesKey, int> ICSER, out bool isSerialTotalOrNameChanged)
        {
            // Handles a click on the editor button in column 2 of the varying-concentration grid.
            // The caption in column 0 selects the series list and editor, and the combo cell's Tag
            // gives the 1-based series to open. After editing, the row is rebound from ICSER;
            // then, when the editor returned a series still present in the list, the combo Tag and
            // text are set to that series' 1-based position and name. ICSER itself is not written
            // here.
            isSerialTotalOrNameChanged = false;
            DataSeries series = null;
            bool isTimeVarying = false;
            // Header clicks have RowIndex -1, and clicks in other columns are ignored.
            if (e.ColumnIndex == 2 && e.RowIndex >= 0) //for cell "[btn]"
            {
                DataGridViewRow row = dgvVariable.Rows[e.RowIndex];

                var dgvitem = (DataGridViewTextBoxCell)row.Cells[0];
                var dgvCombobox0 = (DataGridViewComboBoxCell)row.Cells[1];
                // Convert.ToInt32 of a null Tag gives 0, which opens the editor with no series
                // selected.
                var seriesIdx = Convert.ToInt32(dgvCombobox0.Tag); //variable time series index in variable type time series group(Wind, Atm)
                var cnt = 0;
                // The switch compares the exact caption text, so the captions here and in
                // BindDataVaryingConcentration must stay identical.
                switch (dgvitem.Value.ToString())
                {
                    case "Salinity":
                        series = EditBoundaryLayerDataSeries(parent, model, ref model.SSER, Common.Enums.DataSeriesType.Salinity, seriesIdx, out isSerialTotalOrNameChanged);
                        if (model.IsSalinityOn)
                        {
                            BindDataSeriesComboBoxByRow("Salinity", model.SSER, Common.Enums.SeriesKey.Salinity, ref isTimeVarying);
                        }
                        if (series != null)
                        {
                            // The series is matched by ID rather than by reference, because the
                            // list now holds clones made after the dialog closed.
                            cnt = model.SSER.Where(x => x.ID == series.ID).ToList().Count;
                            if (cnt > 0)
                            {
                                dgvCombobox0.Tag = model.SSER.FindIndex(x => x.ID == series.ID) + 1;
                                dgvCombobox0.Value = series.Name;
                            }
                        }
                        break;
                    case "Temperature":
                        series = EditBoundaryLayerDataSeries(parent, model, ref model.TSER, Common.Enums.DataSeriesType.Temp, seriesIdx, out isSerialTotalOrNameChanged);
                        if (model.IsTemperatureOn)
                        {
                            BindDataSeriesComboBoxByRow("Temperature", model.TSER, Common.Enums.SeriesKey.Temperature, ref isTimeVarying);
                        }
                        if (series != null)
                        {
                            cnt = model.TSER.Where(x => x.ID == series.ID).ToList().Count;
                            if (cnt > 0)
                            {
                                dgvCombobox0.Tag = model.TSER.FindIndex(x => x.ID == series.ID) + 1;
                                dgvCombobox0.Value = series.Name;
                            }
                        }
                        break;
                    case "Tracer":
                        // The tracer list is read into a local and passed by ref, then written
                        // back to the module only if the editor assigned a different list object.
                        List<ConcentrationDataSeries> dtaSeries = model.TracerModule.DataSeries;
                        series = EditBoundaryClassDataSeries(parent, model, ref dtaSeries, Common.Enums.DataSeriesType.Dye, seriesIdx, out isSerialTotalOrNameChanged);
                        if (model.TracerModule.DataSeries != dtaSeries)
                            model.TracerModule.DataSeries = dtaSeries;
                        if (model.TracerModule.Enabled)
                        {
                            BindDataSeriesComboBoxByRow("Tracer", model.TracerModule.DataSeries, Common.Enums.SeriesKey.Tracer, ref isTimeVarying);
                        }
                        if (series != null)
                        {
                            cnt = model.TracerModule.DataSeries.Where(x => x.ID == series.ID).ToList().Count;
                            if (cnt > 0)
                            {
                                dgvCombobox0.Tag = model.TracerModule.DataSeries.FindIndex(x => x.ID == series.ID) + 1;
                                dgvCombobox0.Value = series.Name;
                            }
                        }
                        break;
                    case "Shellfish":
                        // Shellfish series go through the layer editor with the SFL type.
                        series = EditBoundaryLayerDataSeries(parent, model, ref model.SFLSR, Common.Enums.DataSeriesType.SFL, seriesIdx, out isSerialTotalOrNameChanged);
                        if (model.IsShellfishOn)
                        {
                            BindDataSeriesComboBoxByRow("Shellfish", model.SFLSR, Common.Enums.SeriesKey.Shellfish, ref isTimeVarying);
                        }
                        if (series != null)
                        {
                            cnt = model.SFLSR.Where(x => x.ID == series.ID).ToList().Count;
                            if (cnt > 0)
                            {
                                dgvCombobox0.Tag = model.SFLSR.FindIndex(x => x.ID == series.ID) + 1;
                                dgvCombobox0.Value = series.Name;
                            }
                        }
                        break;
                    case "Chemical Fate and Transport":
                        // Contaminant series go through the class editor with the Toxics type.
                        series = EditBoundaryClassDataSeries(parent, model, ref model.TXSER, Common.Enums.DataSeriesType.Toxics, seriesIdx, out isSerialTotalOrNameChanged);
                        if (model.ChemFate.Enabled)
                        {
                            BindDataSeriesComboBoxByRow("Chemical Fate and Transport", model.TXSER, Common.Enums.SeriesKey.Toxic, ref isTimeVarying);
                        }
                        if (series != null)
                        {
                            cnt = model.TXSER.Where(x => x.ID == series.ID).ToList().Count;
                            if (cnt > 0)
                            {
                                dgvCombobox0.Tag = model.TXSER.FindIndex(x => x.ID == series.ID) + 1;
                                dgvCombobox0.Value = series.Name;
                            }
                        }
                        break;
                    // Both sediment captions open the cohesive editor on SDSER, so the ZLJ label
                    // and the cohesive label lead to the same list.
                    case "Sediments"://label can be Sediments/Cohesive Sediments/Non-Cohesive Sediments
                    case "Cohesive Sediments":
                        series = EditBoundaryClassDataSeries(parent, model, ref model.SDSER, Common.Enums.DataSeriesType.Cohesive, seriesIdx, out isSerialTotalOrNameChanged);
                        string paramCaption = "";
                        if (model.SedimentModule.SedZLJ.Enabled || model.SedimentModule.SedOrg.Cohesives.Enabled)
                        {
                            if (model.SedimentModule.IsSedZLJ)
                                paramCaption = "Sediments";
                            else
                                paramCaption = "Cohesive Sediments";
                        }
                        if (model.SedimentModule.SedZLJ.Enabled || model.SedimentModule.SedOrg.Cohesives.Enabled)
                        {
                            BindDataSeriesComboBoxByRow(paramCaption, model.SDSER, Common.Enums.SeriesKey.Cohesive, ref isTimeVarying);
                        }
                        if (series != null)
                        {
                            // cnt stays 0 when neither sediment option is on, so the combo is left
                            // unchanged.
                            if (model.SedimentModule.SedZLJ.Enabled || model.SedimentModule.SedOrg.Cohesives.Enabled)
                            {
                                cnt = model.SDSER.Where(x => x.ID == series.ID).ToList().Count;
                            }
                            if (cnt > 0)
                            {
                                dgvCombobox0.Tag = model.SDSER.FindIndex(x => x.ID == series.ID) + 1;
                                dgvCombobox0.Value = series.Name;
                            }
                        }
                        break;
                    case "Non-Cohesive Sediments":
                        series = EditBoundaryClassDataSeries(parent, model, ref model.SNSER, Common.Enums.DataSeriesType.NonCohesive, seriesIdx, out isSerialTotalOrNameChanged);
                        if (model.SedimentModule.SedOrg.NonCohesives.Enabled)
                        {
                            BindDataSeriesComboBoxByRow("Non-Cohesive Sediments", model.SNSER, Common.Enums.SeriesKey.NonCohesive, ref isTimeVarying);
                        }
                        if (series != null)
                        {
                            cnt = model.SNSER.Where(x => x.ID == series.ID).ToList().Count;
                            if (cnt > 0)
                            {
                                dgvCombobox0.Tag = model.SNSER.FindIndex(x => x.ID == series.ID) + 1;
                                dgvCombobox0.Value = series.Name;
                            }
                        }
                        break;
                    case "Eutrophication":
                        // A seriesIdx above the list size skips the editor entirely for the
                        // eutrophication row.
                        if (seriesIdx <= model.WQModule.CWQSR.Count)
                        {
                            series = EditBoundaryClassWQDataSeries(parent, model, ref model.WQModule.CWQSR, Common.Enums.DataSeriesType.WaterQuality, seriesIdx, out isSerialTotalOrNameChanged);
                            if (model.IsWaterQualityOn)
                            {
                                BindDataSeriesComboBoxByRow("Eutrophication", model.WQModule.CWQSR, Common.Enums.SeriesKey.Eutrophication, ref isTimeVarying);
                            }
                            if (series != null)
                            {
                                cnt = model.WQModule.CWQSR.Where(x => x.ID == series.ID).ToList().Count;
                                if (cnt > 0)
                                {
                                    dgvCombobox0.Tag = model.WQModule.CWQSR.FindIndex(x => x.ID == series.ID) + 1;
                                    dgvCombobox0.Value = series.Name;
                                }
                            }
                        }
                        break;
                }
            }

            // Binds the data series combobox of the existing row of the constituent with a list of data series
            void BindDataSeriesComboBoxByRow<T>(string caption, List<T> data, Common.Enums.SeriesKey type, ref bool isTimeVarying, bool addRow = false) where T : DataSeries
            {
                EE_BoundaryDataEdit.BindDataSeriesComboBox(model, dgvVariable, ICSER, caption, data, type, ref isTimeVarying, addRow);
            }
        }

        /// <summary>
        /// Checks that the value is a valid number format
        /// </summary>
        /// <param name="dgvColumns">A data grid view object</param>
        public static bool CheckFormats(DataGridView dgvColumns)
        {
            // Checks column 2 of each row as a numeric format string: zero is formatted with the
            // cell text, and the output must parse back as a double. The text 0.00 gives 0.00 and
            // passes. A format that ToString rejects throws FormatException, and a null cell
            // throws NullReferenceException; both reach the catch, which shows a generic message
            // and returns false.
            double a = 0;
            double b = 0;
            try
            {
                for (int i = 0; i < dgvColumns.RowCount; i++)
                {
                    if (!double.TryParse(a.ToString(dgvColumns.Rows[i].Cells[2].Value.ToString()), out b))
                    {
                        DialogService.Show(string.Format("Format {0} is invalid", dgvColumns.Rows[i].Cells[2].Value.ToString()), EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                DialogService.Show("Format is invalid", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Brings the boundary groups up to date after one was added, edited or deleted: the cells of
        /// every group are indexed again on the grid.
        /// </summary>
        public static void UpdateBC(Model model)
        {
            model.BoundaryConditionRepository.UpdateCellIndices();
        }

        #region UpdateBCCellSER

        /// <summary>
        /// Updates the series index of the boundary condition groups after a series was removed
        /// </summary>
        public static void UpdateBCCellSER(Model model, int sertype, int idx, int IWQPSL = 0)
        {
            // Passes the removed series index idx and the sertype code to UpdateICSERGroup on
            // every group of five boundary lists. For sertype 8, the IWQPSL argument decides which
            // lists are touched: point sources only when it equals the model's WQ IWQPSL, and the
            // Jet, Struct, WR and Level groups only when it is not 1. With the default of 0, point
            // sources are updated only when the model's IWQPSL is also 0.
            if (sertype != 8 || (sertype == 8 && IWQPSL == model.WQModule.IWQPSL))
                foreach (var j in model.BoundaryConditionRepository.BcGroupPointSource)
                {
                    j.UpdateICSERGroup(sertype, idx);
                }
            // For any sertype other than 8, both conditions short-circuit before the water quality
            // module is read, so all five lists are updated.
            if (sertype != 8 || (sertype == 8 && IWQPSL != 1))
            {
                foreach (var j in model.BoundaryConditionRepository.BcGroupJet)
                {
                    j.UpdateICSERGroup(sertype, idx);
                }
                foreach (var j in model.BoundaryConditionRepository.BcGroupStruct)
                {
                    j.UpdateICSERGroup(sertype, idx);
                }
                foreach (var j in model.BoundaryConditionRepository.BcGroupWR)
                {
                    j.UpdateICSERGroup(sertype, idx);
                }
                foreach (var j in model.BoundaryConditionRepository.BcGroupLevel)
                {
                    j.UpdateICSERGroup(sertype, idx);
                }
            }
        }
        #endregion
    }
}
