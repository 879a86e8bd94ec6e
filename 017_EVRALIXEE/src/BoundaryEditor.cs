using System;
using System.Collections.Generic;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.BoundaryConditions.Open;

namespace EVRALIX.EE
{
    // Boundary-condition edit operations. The parent Form, the model, the
    // clicked Cell, the target layer and small callbacks (show a cell,
    // refresh bathymetry, redraw the view) are passed in.
    public sealed class BoundaryEditor
    {
        private readonly EE_Selection _selection;
        private readonly EventHandler _showCell;
        private readonly Action _refreshBathymetry;

        private readonly Action _redrawView;

        public BoundaryEditor(EE_Selection selection, EventHandler showCell, Action refreshBathymetry, Action redrawView)
        {
            _selection = selection;
            _showCell = showCell;
            _refreshBathymetry = refreshBathymetry;
            _redrawView = redrawView;
        }

        /// <summary>
        /// The model's five BC group lists, in the order Level, PointSource,
        /// WR, Structure, Jet.
        /// </summary>
        private static IEnumerable<BoundaryGroupBase> AllGroups(Model model)
        {
            var repo = model.BoundaryConditionRepository;
            foreach (var g in repo.BcGroupLevel) yield return g;
            foreach (var g in repo.BcGroupPointSource) yield return g;
            foreach (var g in repo.BcGroupWR) yield return g;
            foreach (var g in repo.BcGroupStruct) yield return g;
            foreach (var g in repo.BcGroupJet) yield return g;
        }

        /// <summary>
        /// Finds the group holding a BC cell in this [col,row] (or null),
        /// returning the found cell as an out parameter.
        /// </summary>
        private static BoundaryGroupBase? FindGroupAt(Model model, int col, int row, out BoundaryCell? bccell)
        {
            // The first match in AllGroups order wins, so a position held by both a Level and a
            // Structure group resolves to the Level group.
            foreach (var g in AllGroups(model))
            {
                var bc = g.FindBcCell(col, row);
                if (bc != null)
                {
                    bccell = bc;
                    return g;
                }
            }
            bccell = null;
            return null;
        }

        /// <summary>
        /// The message label for a group, chosen by the concrete group type.
        /// </summary>
        private static string KindLabel(BoundaryGroupBase group)
        {
            switch (group)
            {
                case OpenBcGroup _: return "Open";
                case PointSourceBcGroup _: return "Flow";
                case WithdrawalReturnBcGroup _: return "WR";
                case StructureBcGroup _: return "Structure";
                case JetPlumeBcGroup _: return "Jet/Plume";
                default: return group.Type.ToString();
            }
        }

        /// <summary>
        /// A fresh group on a chart right-click, driven by the add-group
        /// dialog and then the editor of the new group. On cancel the last
        /// label of the layer is removed again.
        /// </summary>
        public void AddNewBcGroup(System.Windows.Forms.Form parent, Model model, Cell[] cells, BoundaryLayer? layer, BoundaryType type = BoundaryType.Level)
        {
            if (!ShowNewGroupDialogs(parent, model, cells, layer, type))
            {
                // Cancelling either dialog removes the layer's last label, whatever it is. This
                // needs the label list to be non-empty.
                if (layer != null) layer.Labels.Remove(layer.Labels[layer.Labels.Count - 1]);
                return;
            }
            Redraw(layer);
            UpdateModelControlMenu(model);
        }

        /// <summary>
        /// Adds the right-clicked cell to whichever group neighbours it, in
        /// the fixed type order (Level, PointSource, WR, Structure, Jet).
        /// A failed add shows an error.
        /// </summary>
        public void AddAdjacentBcCell(Model model, Cell cell, BoundaryLayer? layer)
        {
            var repo = model.BoundaryConditionRepository;
            int col = cell.Col;
            int row = cell.Row;
            // || short-circuits, so the type lists are tried in this order and only the first one
            // that finds a neighbour gets the cell.
            bool added =
                TryAddAdjacent<OpenBcGroup, BcLevelCell>(repo.BcGroupLevel, model, col, row, (m, g, c, i, j) => new BcLevelCell(m, g, c, i, j))
                || TryAddAdjacent<PointSourceBcGroup, BcPtSrcCell>(repo.BcGroupPointSource, model, col, row, (m, g, c, i, j) => new BcPtSrcCell(m, g, c, i, j))
                || TryAddAdjacent<WithdrawalReturnBcGroup, BcWRPair>(repo.BcGroupWR, model, col, row, (m, g, c, i, j) => new BcWRPair(m, g, c, i, j))
                || TryAddAdjacent<StructureBcGroup, BcStructCell>(repo.BcGroupStruct, model, col, row, (m, g, c, i, j) => new BcStructCell(m, g, c, i, j))
                || TryAddAdjacent<JetPlumeBcGroup, BcJetPlumeCell>(repo.BcGroupJet, model, col, row, (m, g, c, i, j) => new BcJetPlumeCell(m, g, c, i, j));
            // The view is redrawn even when no group took the cell.
            if (!added) DialogService.Show("Error: Cannot add boundary cell!");
            Redraw(layer);
        }

        /// <summary>
        /// The double-click edit: the BC group for the clicked cell is located
        /// in type order and its editor dialog runs; the view is redrawn also
        /// when nothing was clicked.
        /// </summary>
        public void EditBcGroup(System.Windows.Forms.Form parent, Model model, Cell? cell, BoundaryLayer? layer)
        {
            if (cell != null)
            {
                var group = FindGroupAt(model, cell.Col, cell.Row, out var bccell);
                // Clicking a cell that has no BC group opens no dialog, but the view is still
                // redrawn.
                if (group != null) EditBcGroupDialog(parent, model, group, bccell, true);
            }
            Redraw(layer);
            UpdateModelControlMenu(model);
        }

        /// <summary>
        /// The single-cell BC edit; it is the EditBcGroup behaviour under
        /// another name.
        /// </summary>
        public void EditBcCell(System.Windows.Forms.Form parent, Model model, Cell? cell, BoundaryLayer? layer) =>
            EditBcGroup(parent, model, cell, layer);

        /// <summary>
        /// Deletes every selected cell from its group, then the right-clicked
        /// cell; a cell that is no longer in any group is skipped.
        /// </summary>
        public void DeleteBcCell(Model model, Cell cell, BoundaryLayer? layer)
        {
            foreach (var obj in _selection.Objects)
            {
                if (obj is Cell c2) DeleteBcCell(model, c2);
            }
            // If the clicked cell was also selected, its first group was already handled in the
            // loop above. This call then acts on the next group found at that position, if there
            // is one.
            DeleteBcCell(model, cell);
            Redraw(layer);
        }

        /// <summary>
        /// Deletes whole BC groups — over every selected cell when the
        /// selection is non-empty, else just the right-clicked cell's group.
        /// </summary>
        public void DeleteBcGroups(Model model, Cell cell, bool withSeries, BoundaryLayer? layer)
        {
            // A non-empty selection gets one confirmation covering all groups, followed by forced
            // deletes. The single-cell path asks once per group.
            if (_selection != null && _selection.Count > 0)
            {
                DeleteSelectedBcGroups(model, withSeries);
            }
            else
            {
                DeleteBcGroup(model, cell, false, withSeries);
            }
            Redraw(layer);
        }

        /// <summary>
        /// Label edit for the group at the cell, followed by a redraw.
        /// </summary>
        public void EditBcGroupLabel(System.Windows.Forms.Form parent, Model model, Cell cell, BoundaryLayer? layer)
        {
            EditBcGroupLabel(parent, model.BoundaryConditionRepository.FindBcGroup(cell));
            Redraw(layer);
        }

        /// <summary>
        /// Opens the BC time series chart for the group owning a BC cell.
        /// </summary>
        public static void View_BCGroups(System.Windows.Forms.Form parent, Model model, Cell cell, bool isTSS)
        {
            // Equal start and end times are taken as uninitialised timing; the chart range would
            // otherwise be empty.
            if (model.JsonInputData.RunControl.Timing.StartTime == model.JsonInputData.RunControl.Timing.EndTime)
            {
                DialogService.Show("Model timing hasn't been initialized!");
                return;
            }
            var grp = model.BoundaryConditionRepository.FindBcGroup(cell);
            if (grp == null) return;
            var tssChart = new EVRALIX.frmPlotTS(parent, model);
            if (parent is frmMain mainForm)
            {
                // Chart events are hooked up only when the parent is the main form.
                mainForm.SetEventPlotEEChart(tssChart);
            }
            var series = tssChart.EFDC_Chart;
            double xa = model.JsonInputData.RunControl.Timing.StartTime;
            double xb = model.JsonInputData.RunControl.Timing.EndTime;
            // GetBC_Series may adjust xa and xb by ref, and the chart axis uses the adjusted
            // range. When it returns false, the chart is never shown.
            if (!EVRALIX.EE.EE_Boundary.GetBC_Series(model, series, grp, isTSS, ref xa, ref xb))
                return;
            string subTitle;
            switch (grp.Type)
            {
                case BoundaryType.FluxInOut:
                    subTitle = string.Format("Time Series Inflow/Outflow Plot, Group: {0}", grp.Name);
                    break;
                case BoundaryType.Structure:
                    subTitle = string.Format("Head Control Structure, Group: {0}", grp.Name);
                    break;
                case BoundaryType.Level:
                    subTitle = string.Format("Head Type Boundary, Group: {0}", grp.Name);
                    break;
                case BoundaryType.WithdrawalReturn:
                    subTitle = string.Format("Time Series Withdrawal/Return Plot, Group ID: {0}", grp.Name);
                    break;
                case BoundaryType.JetPlume:
                    subTitle = string.Format("Open Boundary, Group: {0}", grp.Name);
                    break;
                default:
                    subTitle = "";
                    break;
            }
            tssChart.TSPlotType = TimeSeriesPlotType.XY_Section;
            tssChart.TimeStart = xa;
            tssChart.TimeEnd = xb;
            tssChart.EFDC_Chart.MainTitle.Text = model.Title;
            tssChart.EFDC_Chart.SubTitle.Text = subTitle;
            tssChart.EFDC_Chart.Set_Properties(TS_General.ChartTS, false, false, false, false, true);
            tssChart.EFDC_Chart.Legend.Visible = true;
            tssChart.UpdateAxis(true, false, false);
            EVRALIX.Common.Utilities.SetControlCenter(parent, tssChart);
            tssChart.Show();
        }

        /// <summary>
        /// Opens the structure lookup table of the BC cell's group.
        /// </summary>
        public void ViewBcCellLookupTable(System.Windows.Forms.Form parent, Model model, Cell cell)
        {
            // Only structure cells have a lookup table; any other cell opens nothing.
            if (model.BoundaryConditionRepository.FindBCCell(cell, null) is BcStructCell bcs)
                EE_BoundaryDataEdit.ViewBoundaryLookupTableDataSeries(parent, model, model.FLOWTABLE, bcs.Options.TableControlId);
        }

        /// <summary>
        /// Cell flow chart for a BC cell.
        /// </summary>
        public void ViewBcCellFlow(System.Windows.Forms.Form parent, Model model, Cell cell)
        {
            EVRALIX.EE.EE_Boundary.View_BC_Flow_Cell(parent, model, cell);
        }

        /// <summary>
        /// Group flow chart for the BC cell's group.
        /// </summary>
        public void ViewBcGroupFlow(System.Windows.Forms.Form parent, Model model, Cell cell)
        {
            if (model.BoundaryConditionRepository.FindBCCell(cell, null) == null)
            {
                DialogService.Show("Could not find BC cell.");
                return;
            }
            EVRALIX.EE.EE_Boundary.View_BC_Group_Flow(parent, model, model.BoundaryConditionRepository.FindBcGroup(cell));
        }

        /// <summary>
        /// Opening-series chart for the BC cell's group.
        /// </summary>
        public void ViewBcOpeningSeries(System.Windows.Forms.Form parent, Model model, Cell cell, int series)
        {
            if (model.BoundaryConditionRepository.FindBCCell(cell, null) == null)
            {
                DialogService.Show("Could not find BC cell.");
                return;
            }
            EVRALIX.EE.EE_Boundary.View_BC_HSGroup(parent, model, model.BoundaryConditionRepository.FindBcGroup(cell), series);
        }

        /// <summary>
        /// Every BC group found in the cell's [col,row] with its kind label
        /// and name.
        /// </summary>
        public string ViewBcCell(Model model, Cell cell)
        {
            // Each found group adds a line that starts with a newline. With no match, the result
            // is an empty string.
            string txt = string.Empty;
            foreach (var g in AllGroups(model))
            {
                if (g.FindBcCell(cell.Col, cell.Row) != null)
                {
                    txt += string.Format("\n{0} BC ID = {1}", KindLabel(g), g.Name);
                }
            }
            return txt;
        }

        /// <summary>
        /// The BC groups that hold a cell in the cell's [col,row].
        /// </summary>
        public List<object> FindBCCell(Model model, Cell cell)
        {
            var foundList = new List<object>();
            foreach (var g in AllGroups(model))
            {
                if (g.FindBcCell(cell.Col, cell.Row) != null)
                    foundList.Add(g);
            }
            return foundList;
        }

        /// <summary>
        /// Harmonic water-level data series for the selected cells, built
        /// through the frmGetHarmonics dialog and TideStation.PredictTides.
        /// </summary>
        public void GetHarmonicsData(System.Windows.Forms.Form owner, Model model, object sender, EventArgs e)
        {
            var coordinateSystem = model.JsonInputData.CoordinateSystems.Horizontal;
            var projection = new Projection { Zone = coordinateSystem.UtmZone };

            // Step 1: Gather selected cells into tide stations
            var stations = new List<TideStation>();
            foreach (var item in _selection.Objects)
            {
                // Selected objects that are not cells are skipped, so cellCount below counts cells
                // only.
                if (item is not Cell cell) continue;

                var station = new TideStation
                {
                    Name = $"I={cell.Col}, J={cell.Row}"
                };

                // For SPC, the cell centre is used directly as longitude/latitude, and the planar
                // X/Y comes from CoordinateAt, with 0 where a value is missing. Otherwise the
                // centre is taken as UTM and converted to geographic with the projection's zone.
                if (coordinateSystem.Option == EVRALIX.Common.Mapping.CoordSysOpt.SPC)
                {
                    var coord = coordinateSystem.CoordinateAt(cell.Xc, cell.Yc);
                    station.Longitude = cell.Xc;
                    station.Latitude = cell.Yc;
                    station.X = coord.X ?? 0;
                    station.Y = coord.Y ?? 0;
                }
                else
                {
                    station.X = cell.Xc;
                    station.Y = cell.Yc;
                    projection.UTM_2_Geo(cell.Xc, cell.Yc, out station.Longitude, out station.Latitude);
                }

                station.TimeStart = model.JsonInputData.RunControl.Timing.StartTime;
                station.Duration = model.JsonInputData.RunControl.Timing.Length;
                station.TimeStep = 60.0;

                stations.Add(station);
            }

            // Step 2: Show selection dialog
            var cellCount = stations.Count;
            if (cellCount == 0)
            {
                DialogService.Show("You should bring up a 2DH View and select cells at a model boundary\nto be able to generate a water level data series for these cells.", "Information", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }

            var dlg = new frmGetHarmonics(model, stations);
            EVRALIX.Common.Utilities.SetControlCenter(owner, dlg);
            if (dlg.ShowDialog(owner) != System.Windows.Forms.DialogResult.OK)
                return;

            double tide = 0.0;
            // The loop below runs to cellCount, which was counted before the dialog. The returned
            // list must therefore hold at least that many stations, in the same order.
            stations = dlg.Stations;

            // Step 3: Generate tide data for each selected station
            double[] dTime = default!, wsel = default!;
            for (int i = 0; i < cellCount; i++)
            {
                // The series number is the PSER count plus one, read after the previous series was
                // added, so numbers run on consecutively. With 3 existing series, three stations
                // get 4, 5 and 6.
                var newSeries = new EVRALIX.EFDC.BoundaryConditions.WSELDataSeries(model.PSER.Count + 1);
                newSeries.Name = stations[i].Name;
                // The UTM zone comes from the new series' default Station, not from the zone set
                // on the projection above.
                newSeries.Station = new EVRALIX.Common.Mapping.GeoreferencedCoordinate(
                    stations[i].Longitude,
                    stations[i].Latitude,
                    stations[i].X,
                    stations[i].Y,
                    newSeries.Station.UtmZone
                );

                // dTime and wsel are handed by ref to every call. Each series gets the arrays that
                // the latest call left in them.
                stations[i].PredictTides(model.JsonInputData.RunControl.Timing.BaseDate, out dTime, out wsel, tide);
                newSeries.SetData(dTime, wsel);

                model.PSER.Add(newSeries);
            }

            // One change notification is sent after all series have been added; a cancelled dialog
            // adds nothing and sends none.
            model.Changed(sender, e); // Notify model update
        }

        /// <summary>Deletes the BC cell of the group at the selected cell.</summary>
        public void DeleteBcCell(Model model, Cell cell)
        {
            var group = FindGroupAt(model, cell.Col, cell.Row, out var bccell);
            if (group != null)
                DeleteBcCell(group, bccell!, cell);
        }

        /// <summary>
        /// Delete one cell from its group, or the whole group (after a
        /// confirmation) when it is the last cell.
        /// </summary>
        public void DeleteBcCellBelongGroups(Model model, BoundaryGroupBase grp, int col, int row)
        {
            // With a single cell left, the delete becomes a whole-group delete, and answering No
            // keeps both the group and its cell. The group delete is forced, so no second prompt
            // follows.
            if (grp.CellCnt() == 1)
            {
                // If only one cell for this type, delete the whole group (as before)
                if (System.Windows.Forms.DialogResult.Yes ==
                    DialogService.Show(string.Format(Constants.OnlyCellforBCGroup, grp.Name), "BC Edit", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning))
                    DeleteBcGroup(model, grp, true);
            }
            else
            {
                grp.Remove(col, row);
            }
        }

        /// <summary>
        /// Deletes the BC group in which the cell sits, trying each type in
        /// turn: Level, PointSource, WR, Structure, Jet. For a structure
        /// group the matching hydraulic structures are removed as well.
        /// </summary>
        public void DeleteBcGroup(Model model, Cell cell, bool forced = false, bool BCandSeries = false)
        {
            var repo = model.BoundaryConditionRepository;
            int col = cell.Col;
            int row = cell.Row;
            // Every list is tried, not only the first match, so a position held by groups of
            // several types loses all of them. When forced is false, each of those groups asks for
            // its own confirmation.
            TryDeleteGroup<OpenBcGroup, BcLevelCell>(repo.BcGroupLevel, col, row, forced, BCandSeries, model);
            TryDeleteGroup<PointSourceBcGroup, BcPtSrcCell>(repo.BcGroupPointSource, col, row, forced, BCandSeries, model);
            TryDeleteGroup<WithdrawalReturnBcGroup, BcWRPair>(repo.BcGroupWR, col, row, forced, BCandSeries, model);
            TryDeleteGroup<StructureBcGroup, BcStructCell>(repo.BcGroupStruct, col, row, forced, BCandSeries, model, true, model.HYDSTR);
            TryDeleteGroup<JetPlumeBcGroup, BcJetPlumeCell>(repo.BcGroupJet, col, row, forced, BCandSeries, model);
        }

        /// <summary>
        /// Removal by group handle instead of by cell; a structure group also
        /// drops its hydraulic structures and updates the equation count.
        /// </summary>
        public void DeleteBcGroup(Model model, BoundaryGroupBase grp, bool forced = false)
        {
            // Declining the confirmation leaves the label, the group and its structures untouched.
            if (!RemoveTextLabel(grp.Tag, grp.Name, forced))
                return;
            if (grp.Type == BoundaryType.Structure)
            {
                // Structures are matched by ControlData.Name equal to the group name. The equation
                // count is set afterwards so it equals the number that remain.
                grp.Model.HYDSTR.RemoveAll(item => item.ControlData.Name.Equals(grp.Name));
                grp.Model.JsonInputData.boundary_conditions.structurebc.PhysicEquations.NumberOfEquations = grp.Model.HYDSTR.Count;
            }
            var repo = model.BoundaryConditionRepository;
            switch (grp.Type)
            {
                // Removal is by Index, so every group in that list that shares the deleted group's
                // Index is removed.
                case BoundaryType.Level: repo.BcGroupLevel.RemoveAll(g => g.Index == grp.Index); break;
                case BoundaryType.FluxInOut: repo.BcGroupPointSource.RemoveAll(g => g.Index == grp.Index); break;
                case BoundaryType.WithdrawalReturn: repo.BcGroupWR.RemoveAll(g => g.Index == grp.Index); break;
                case BoundaryType.Structure: repo.BcGroupStruct.RemoveAll(g => g.Index == grp.Index); break;
                case BoundaryType.JetPlume: repo.BcGroupJet.RemoveAll(g => g.Index == grp.Index); break;
            }
            UpdateModelControlMenu(grp.Model);
            grp.Clear();
        }

        /// <summary>
        /// Runs the label options dialog for the group's text label and keeps
        /// the edited label on the group.
        /// </summary>
        public void EditBcGroupLabel(System.Windows.Forms.Form parent, BoundaryGroupBase? group)
        {
            if (group == null) return;
            // Tag must be a TextLabel. Any other type fails the cast, and a null tag fails at
            // source.Style.
            var source = (TextLabel)group.Tag; // The group is created with a label
            var list = new LabelList(0);
            list.Add(source);
            list.Style = source.Style;
            var optWin = new EVRALIX.Common.ViewLayers.Settings.frmLabelOptions(list, source, null, 0);
            EVRALIX.Common.Utilities.SetControlCenter(parent, optWin);
            // Only an accepted dialog replaces the tag, and it is replaced with the dialog's first
            // label.
            if (optWin.ShowDialog(parent) == System.Windows.Forms.DialogResult.OK)
                group.Tag = optWin.Labels[0]; // Maintain a link to the label
        }

        /// <summary>
        /// One editor dialog is built and run for the concrete group's kind.
        /// When the edit is accepted and syncLabel is set, the group's label
        /// is synchronised; the open and point-source dialogs may also ask for
        /// a bathymetry refresh.
        /// </summary>
        public void EditBcGroupDialog(System.Windows.Forms.Form parent, Model model, BoundaryGroupBase group, BoundaryCell? bccell, bool syncLabel = false)
        {
            switch (group)
            {
                case OpenBcGroup open:
                {
                    // bccell must be null or of the cell class that matches the group, or the cast
                    // throws. EditBcGroup passes the cell that FindGroupAt found in this same
                    // group.
                    var dlg = new frmBcOpen(parent, model, open, open.Type, false, (BcLevelCell?)bccell);
                    dlg.OnShowCell += _showCell;
                    if (Run(parent, dlg) && syncLabel) SyncGroupLabel(open, true);
                    // The bathymetry refresh follows the dialog's flag whether or not the edit was
                    // accepted.
                    if (dlg.BathymetryModified) _refreshBathymetry();
                    break;
                }
                case PointSourceBcGroup pointSource:
                {
                    var dlg = new frmBC_PointSource(parent, model, pointSource, (BcPtSrcCell?)bccell);
                    dlg.OnShowCell += _showCell;
                    if (Run(parent, dlg) && syncLabel) SyncGroupLabel(pointSource, true);
                    if (dlg.BathymetryModified) _refreshBathymetry();
                    break;
                }
                case WithdrawalReturnBcGroup wr:
                {
                    var dlg = new frmBcWR(parent, model, wr, (BcWRPair?)bccell);
                    dlg.OnShowCell += _showCell;
                    if (Run(parent, dlg) && syncLabel) SyncGroupLabel(wr, true);
                    break;
                }
                case StructureBcGroup structure:
                {
                    var dlg = new frmBcStructure(parent, model, structure, (BcStructCell?)bccell);
                    dlg.OnShowCell += _showCell;
                    if (Run(parent, dlg) && syncLabel) SyncGroupLabel(structure, true);
                    break;
                }
                case JetPlumeBcGroup jetPlume:
                {
                    var dlg = new frmBcJetPlume(parent, model, jetPlume, (BcJetPlumeCell?)bccell);
                    dlg.OnShowCell += _showCell;
                    // Jet/plume labels are renamed even when the group has no centroid.
                    if (Run(parent, dlg) && syncLabel) SyncGroupLabel(jetPlume, false);
                    break;
                }
            }
        }

        /// <summary>
        /// The add-group dialog, then the editor for the newly created group
        /// of the chosen type; the result is whether both were confirmed.
        /// </summary>
        private bool ShowNewGroupDialogs(System.Windows.Forms.Form parent, Model model, Cell[] cells, BoundaryLayer? layer, BoundaryType type)
        {
            var frmNew = new frmBcAddGroup(model, cells, layer, type);
            EVRALIX.Common.Utilities.SetControlCenter(parent, frmNew);
            if (frmNew.ShowDialog(parent) != System.Windows.Forms.DialogResult.OK)
                return false;
            var bcCell = frmNew.BcCell!;
            var bcr = model.BoundaryConditionRepository;
            // The switch uses the type chosen in the add dialog, not the type passed in. Open
            // picks the jet list and dialog, as the handle-based DeleteBcGroup does. Any type not
            // listed returns false.
            switch (frmNew.Type)
            {
                case BoundaryType.FluxInOut:
                    // The new group is taken to be the last entry of its list, so the add dialog
                    // must have appended it before returning OK. bcCell is cast to the cell class
                    // of the chosen type, and a mismatch throws.
                    var bcPointSource = bcr.BcGroupPointSource[bcr.BcGroupPointSource.Count - 1];
                    var frmBC_PointSource1 = new frmBC_PointSource(parent!, model!, bcPointSource, (BcPtSrcCell)bcCell, true);
                    EVRALIX.Common.Utilities.SetControlCenter(parent, frmBC_PointSource1);
                    frmBC_PointSource1.OnShowCell += _showCell;
                    bool ok = (frmBC_PointSource1.ShowDialog(parent) == System.Windows.Forms.DialogResult.OK);
                    if (frmBC_PointSource1.BathymetryModified)
                        _refreshBathymetry();
                    return ok;
                case BoundaryType.Structure:
                    var bcStructure = bcr.BcGroupStruct[bcr.BcGroupStruct.Count - 1];
                    var frmBcStructure1 = new frmBcStructure(parent!, model!, bcStructure, (BcStructCell)bcCell, true);
                    EVRALIX.Common.Utilities.SetControlCenter(parent, frmBcStructure1);
                    frmBcStructure1.OnShowCell += _showCell;
                    return frmBcStructure1.ShowDialog(parent) == System.Windows.Forms.DialogResult.OK;
                case BoundaryType.Level:
                    var bcLevel = bcr.BcGroupLevel[bcr.BcGroupLevel.Count - 1];
                    var frmBcOpen1 = new frmBcOpen(parent!, model!, bcLevel, frmNew.Type, true, (BcLevelCell)bcCell, true);
                    EVRALIX.Common.Utilities.SetControlCenter(parent, frmBcOpen1);
                    frmBcOpen1.OnShowCell += _showCell;
                    bool ok2 = (frmBcOpen1.ShowDialog(parent) == System.Windows.Forms.DialogResult.OK);
                    if (frmBcOpen1.BathymetryModified)
                        _refreshBathymetry();
                    return ok2;
                case BoundaryType.WithdrawalReturn:
                    var bcWR = bcr.BcGroupWR[bcr.BcGroupWR.Count - 1];
                    var frmBcWR1 = new frmBcWR(parent!, model!, bcWR, (BcWRPair)bcCell, true);
                    EVRALIX.Common.Utilities.SetControlCenter(parent, frmBcWR1);
                    frmBcWR1.OnShowCell += _showCell;
                    return frmBcWR1.ShowDialog(parent) == System.Windows.Forms.DialogResult.OK;
                case BoundaryType.JetPlume:
                    var bcJetPlume = bcr.BcGroupJet[bcr.BcGroupJet.Count - 1];
                    var frmBcJetPlume1 = new frmBcJetPlume(parent!, model!, bcJetPlume, (BcJetPlumeCell)bcCell, true);
                    EVRALIX.Common.Utilities.SetControlCenter(parent, frmBcJetPlume1);
                    frmBcJetPlume1.OnShowCell += _showCell;
                    return frmBcJetPlume1.ShowDialog(parent) == System.Windows.Forms.DialogResult.OK;
            }
            return false;
        }

        /// <summary>
        /// Tries each of the eight adjacency offsets (c-1,r)…(c-1,r+1) in
        /// order against one group list; the first group holding a neighbour
        /// gains a new cell copied from it and the add is reported done.
        /// </summary>
        private static bool TryAddAdjacent<TGroup, TCell>(List<TGroup> groups, Model model, int col, int row, Func<Model, TGroup, TCell, int, int, TCell> copyNeighbour)
            where TGroup : BoundaryGroup<TCell>
            where TCell : BoundaryCell
        {
            foreach (var g in groups)
            {
                foreach (var bc in g.Cells)
                {
                    foreach (var off in AdjacentOffsets)
                    {
                        // Groups are scanned in list order, then each group's cells, then the
                        // offsets for each cell. The first group with any matching cell wins, even
                        // if a later group has a nearer edge neighbour.
                        if (bc.FindBcCell(col + off.dc, row + off.dr) is TCell neighbour)
                        {
                            // The new cell is built by the factory from the neighbour, but placed
                            // at the clicked col/row.
                            g.Add(copyNeighbour(model, g, neighbour, col, row));
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The four edge neighbours come first, then the diagonals. For a click at (10,5), the
        /// positions asked for are (9,5), (11,5), (10,4), (10,6), (9,4), (11,6), (11,4), (9,6).
        /// </summary>
        private static readonly (int dc, int dr)[] AdjacentOffsets = new[]
        {
            (-1, 0), (1, 0), (0, -1), (0, 1), (-1, -1), (1, 1), (1, -1), (-1, 1)
        };

        /// <summary>
        /// Deletes the first group of the list that holds a cell at
        /// [col,row]: either together with its series, or by removing its
        /// label, the group and (for structures) its hydraulic structures.
        /// </summary>
        private static void TryDeleteGroup<TGroup, TCell>(List<TGroup> groupList, int col, int row, bool forced, bool BCandSeries, Model model, bool removeFromHydStr = false, List<HydraulicStructure>? hydStrList = null)
            where TGroup : BoundaryGroup<TCell>
            where TCell : BoundaryCell
        {
            foreach (TGroup grp in groupList)
            {
                if (grp.FindBcCell(col, row) is TCell)
                {
                    if (BCandSeries)
                    {
                        // This branch leaves all of the label, list and structure removal below to
                        // DeleteBCSandSeries.
                        grp.DeleteBCSandSeries(model, forced);
                    }
                    else
                    {
                        // Declining the prompt ends the search in this list; the group stays.
                        if (!RemoveTextLabel(grp.Tag, grp.Name, forced))
                            break;
                        // groupList is changed here while the foreach above is still enumerating
                        // it. This only works because the break below leaves the loop without
                        // advancing the enumerator; any further iteration would throw
                        // InvalidOperationException.
                        groupList.RemoveAll(g => g.Index == grp.Index);

                        // Remove the Hydraulic Structure data and Force the Model Controls & ModelView windows to be updated
                        UpdateModelControlMenu(grp.Model);
                        grp.Clear();
                        // Structures are matched by ControlData.Name equal to the group name.
                        if (removeFromHydStr && hydStrList != null)
                            hydStrList.RemoveAll(item => item.ControlData.Name.Equals(grp.Name));
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Unless forced, asks for confirmation; when confirmed, removes the
        /// group's TextLabel from its label list. Returns whether the delete
        /// may go on.
        /// </summary>
        private static bool RemoveTextLabel(object? tag, string name, bool forced)
        {
            if (!forced && DialogService.Show(string.Format("Do you really want to delete BC Group {0}?", name), "Delete BC Group", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning) != System.Windows.Forms.DialogResult.Yes)
                return false;
            // A tag that is not a TextLabel is passed over and the delete still goes on. A
            // TextLabel's Parent must be a LabelList, or the cast throws.
            if (tag is TextLabel label)
                ((LabelList)label.Parent).Remove(label);
            return true;
        }

        /// <summary>
        /// After one confirmation, every selected cell goes to the per-cell
        /// group delete; with BCandSeries true the group's data series are
        /// deleted as well.
        /// </summary>
        private void DeleteSelectedBcGroups(Model model, bool BCandSeries)
        {
            if (DialogService.Show("Do you really want to delete these BC Groups?", "Delete BC Group", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning) != System.Windows.Forms.DialogResult.Yes)
                return;
            foreach (var item in _selection.Objects)
            {
                if (item is not Cell cell) continue;
                // forced is true because the confirmation above already covers every group.
                DeleteBcGroup(model, cell, true, BCandSeries);
            }
        }

        /// <summary>
        /// With one cell left, this deletes by position across all five lists with forced set. Any
        /// other group that also holds this [col,row] goes as well, with no prompt. group.Model
        /// must be non-null.
        /// </summary>
        private void DeleteBcCell(BoundaryGroupBase group, BoundaryCell bccell, Cell cell)
        {
            // Remove cell from BC Group Type; remove the whole group if that was the only cell
            if (group.CellCnt() == 1)
            {
                // If only one cell for this type, delete the whole group (as before)
                DeleteBcGroup(group.Model!, cell, true);
                return;
            }
            group.Remove(bccell.CellIn.Col, bccell.CellIn.Row);
        }

        /// <summary>
        /// Moves the group's label to its centroid and renames it after an
        /// edit; without a centroid the rename is skipped when
        /// renameNeedsCentroid is set.
        /// </summary>
        private static void SyncGroupLabel<TCell>(BoundaryGroup<TCell> group, bool renameNeedsCentroid) where TCell : BoundaryCell
        {
            if (!(group.Tag is TextLabel txt))
                return;
            if (group.Centroid != null)
            {
                txt.Position.X = group.Centroid.X;
                txt.Position.Y = group.Centroid.Y;
            }
            else
            {
                // With no centroid, a label that needs one keeps both its old position and its old
                // text.
                if (renameNeedsCentroid) return;
            }
            txt.Text = group.Name;
        }

        /// <summary>
        /// The dialog is centred on the form and run modally; the result is
        /// whether it was confirmed.
        /// </summary>
        private static bool Run(System.Windows.Forms.Form parent, System.Windows.Forms.Form dialog)
        {
            EVRALIX.Common.Utilities.SetControlCenter(parent, dialog);
            return dialog.ShowDialog(parent) == System.Windows.Forms.DialogResult.OK;
        }

        // Redraws the layer, then the view.
        private void Redraw(BoundaryLayer? layer)
        {
            if (layer != null) layer.ReDraw();
            _redrawView();
        }

        // Updates the menu of the model control form, if the model has one.
        private static void UpdateModelControlMenu(Model? model)
        {
            if (model?.Form is frmModelControl modelControl)
                modelControl.UpdateMenu();
        }
    }
}
