/*
 * Finds the boundary condition attached to a model grid cell, then opens its edit dialog, deletes
 * it, describes it as text, or plots its concentration series on a chart. Every lookup checks the
 * model's level, flow, WR, structure and jet/plume group lists in that order. In each group it
 * calls FindBcCell with the cell's column and row and accepts only a result of the cell type that
 * list holds. The edit and delete methods act on the first match only, while ViewBcCell reports
 * every match. LoadPlt_CSeries adds one set of series per active constituent, and each set after
 * the first goes on the right-hand axis.
 */
using System;
using System.Linq;
using C = System.Console;
using System.Windows.Forms;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

using EVRALIX.Common;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
// do not clash with System.IO

using static System.Linq.Enumerable;

namespace EVRALIX.EE
{
    public partial class EE_Boundary
    {
        /// <summary>
        /// Opens the modal editor for the first boundary group that holds the given cell, and
        /// afterwards updates that group's map label. If no group holds the cell, nothing happens.
        /// </summary>
        public static void EditBcGroup(Form parent, Model model, Cell cell, EventHandler OnShowCell)
        {
            // A null cell means nothing is selected, so the method returns without searching or
            // showing any dialog.
            if (cell == null)
                return;

            int col = cell.Col;
            int row = cell.Row;

            BoundaryCell bc;
            // The order of the lists sets priority: if a cell sits in both a level group and a
            // flow group, only the level dialog opens.
            foreach (BoundaryGroup group in model.BcGroupLevel)
            {
                bc = group.FindBcCell(col, row);
                // The type test guards the cast below and also rejects a null result, because "is"
                // is false for null.
                if (bc != null && bc is BcLevelCell)
                {
                    frmBcOpen openView = new frmBcOpen(parent, model, group, group.Type, false, (BcLevelCell)bc, false);
                    // Attaching the caller's handler lets the dialog ask the caller to show a cell
                    // while the dialog is open. Each dialog is a new instance, so the handler is
                    // attached once per dialog.
                    openView.OnShowCell += OnShowCell;
                    Utilities.SetControlCenter(parent, openView);
                    // ShowDialog blocks until the user closes the form, and the label is only
                    // refreshed when the user confirms with OK.
                    if (openView.ShowDialog(parent) == DialogResult.OK) 
                    {
                        // When the group's Tag is a TextLabel, the label is moved to the group's
                        // centroid and renamed, so it follows the group's edited name and shape.
                        // Groups without a TextLabel or without a centroid keep their label as it
                        // is.
                        if (group.Tag != null && group.Tag is TextLabel && group.Centroid != null)
                        {
                            TextLabel tl = (TextLabel)group.Tag;
                            tl.Position.X = group.Centroid.X;
                            tl.Position.Y = group.Centroid.Y;
                            tl.Text = group.Name;
                        }
                    }
                    // Returning here ends the search whether the dialog closed with OK or with
                    // Cancel, so later lists are never searched once a group has matched.
                    return;
                }
            }
            // Flow groups are searched only when no level group holds the cell.
            foreach (BoundaryGroup group in model.BcGroupFlow)
            {
                bc = group.FindBcCell(col, row);
                if (bc != null && bc is BcFlowCell)
                {
                    frmBcFlow flowView = new frmBcFlow(parent, model, group, (BcFlowCell)bc, false);
                    flowView.OnShowCell += OnShowCell;
                    Utilities.SetControlCenter(parent, flowView);
                    if (flowView.ShowDialog(parent) == DialogResult.OK)
                    {
                        if (group.Tag != null && group.Tag is TextLabel && group.Centroid != null)
                        {
                            TextLabel tl = (TextLabel)group.Tag;
                            tl.Position.X = group.Centroid.X;
                            tl.Position.Y = group.Centroid.Y;
                            tl.Text = group.Name;
                        }
                    }
                    return;
                }
            }
            foreach (BoundaryGroup group in model.BcGroupWR)
            {
                bc = group.FindBcCell(col, row);
                if (bc != null && bc is BcWRCell)
                {
                    frmBcWR wrView = new frmBcWR(parent, model, group, (BcWRCell)bc, false);
                    wrView.OnShowCell += OnShowCell;
                    Utilities.SetControlCenter(parent, wrView);
                    if (wrView.ShowDialog(parent) == DialogResult.OK)
                    {
                        if (group.Tag != null && group.Tag is TextLabel && group.Centroid != null)
                        {
                            TextLabel tl = (TextLabel)group.Tag;
                            tl.Position.X = group.Centroid.X;
                            tl.Position.Y = group.Centroid.Y;
                            tl.Text = group.Name;
                        }
                    }
                    return;
                }
            }
            foreach (BoundaryGroup group in model.BcGroupStruct)
            {
                bc = group.FindBcCell(col, row);
                if (bc != null && bc is BcStructCell)
                {
                    frmBcStructure structView = new frmBcStructure(parent, model, group, (BcStructCell)bc, false);
                    structView.OnShowCell += OnShowCell;
                    Utilities.SetControlCenter(parent, structView);
                    if (structView.ShowDialog(parent) == DialogResult.OK)
                    {
                        if (group.Tag != null && group.Tag is TextLabel && group.Centroid != null)
                        {
                            TextLabel tl = (TextLabel)group.Tag;
                            tl.Position.X = group.Centroid.X;
                            tl.Position.Y = group.Centroid.Y;
                            tl.Text = group.Name;
                        }
                    }
                    return;
                }
            }
            // Jet/plume groups are checked last, so a cell that also belongs to another kind of
            // group never reaches this dialog.
            foreach (var group in model.BcGroupJet)
            {
                bc = group.FindBcCell(col, row);
                if (bc != null && bc is BcJetPlumeCell)
                {
                    frmBcJetPlume jetView = new frmBcJetPlume(parent, model, group, (BcJetPlumeCell)bc, false);
                    jetView.OnShowCell += OnShowCell;
                    Utilities.SetControlCenter(parent, jetView);
                    if (jetView.ShowDialog(parent) == DialogResult.OK)
                    {
                        // Unlike the other branches, the label text is updated even when the group
                        // has no centroid. In that case the label only keeps its old position.
                        if (group.Tag != null && group.Tag is TextLabel)
                        {
                            TextLabel tl = (TextLabel)group.Tag;
                            if (group.Centroid != null && group.Centroid != null)
                            {
                                tl.Position.X = group.Centroid.X;
                                tl.Position.Y = group.Centroid.Y;
                            }
                            tl.Text = group.Name;
                        }
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Looks up the cell in the same order as EditBcGroup and opens the same dialogs. It also
        /// shares the label refresh on OK and the early return after the first matching group.
        /// </summary>
        public static void EditBcCell(Form parent, Model model, Cell cell, EventHandler OnShowCell)
        {
            // A null cell returns at once, so callers may pass the current selection without
            // checking it first.
            if (cell == null)
                return;

            int col = cell.Col;
            int row = cell.Row;

            BoundaryCell bc;
            foreach (BoundaryGroup group in model.BcGroupLevel)
            {
                bc = group.FindBcCell(col, row);
                if (bc != null && bc is BcLevelCell)
                {
                    // The level dialog also receives the group's Type, which the other dialogs do
                    // not take.
                    frmBcOpen openView = new frmBcOpen(parent, model, group, group.Type, false, (BcLevelCell)bc, false);
                    openView.OnShowCell += OnShowCell;
                    Utilities.SetControlCenter(parent, openView);
                    if (openView.ShowDialog(parent) == DialogResult.OK)
                    {
                        if (group.Tag != null && group.Tag is TextLabel && group.Centroid != null)
                        {
                            TextLabel tl = (TextLabel)group.Tag;
                            tl.Position.X = group.Centroid.X;
                            tl.Position.Y = group.Centroid.Y;
                            tl.Text = group.Name;
                        }
                    }
                    return;
                }
            }
            foreach (BoundaryGroup group in model.BcGroupFlow)
            {
                bc = group.FindBcCell(col, row);
                if (bc != null && bc is BcFlowCell)
                {
                    frmBcFlow flowView = new frmBcFlow(parent, model, group, (BcFlowCell)bc, false);
                    flowView.OnShowCell += OnShowCell;
                    Utilities.SetControlCenter(parent, flowView);
                    if (flowView.ShowDialog(parent) == DialogResult.OK)
                    {
                        if (group.Tag != null && group.Tag is TextLabel && group.Centroid != null)
                        {
                            TextLabel tl = (TextLabel)group.Tag;
                            tl.Position.X = group.Centroid.X;
                            tl.Position.Y = group.Centroid.Y;
                            tl.Text = group.Name;
                        }
                    }
                    return;
                }
            }
            foreach (BoundaryGroup group in model.BcGroupWR)
            {
                bc = group.FindBcCell(col, row);
                if (bc != null && bc is BcWRCell)
                {
                    frmBcWR wrView = new frmBcWR(parent, model, group, (BcWRCell)bc, false);
                    wrView.OnShowCell += OnShowCell;
                    Utilities.SetControlCenter(parent, wrView);
                    if (wrView.ShowDialog(parent) == DialogResult.OK)
                    {
                        if (group.Tag != null && group.Tag is TextLabel && group.Centroid != null)
                        {
                            TextLabel tl = (TextLabel)group.Tag;
                            tl.Position.X = group.Centroid.X;
                            tl.Position.Y = group.Centroid.Y;
                            tl.Text = group.Name;
                        }
                    }
                    return;
                }
            }
            foreach (BoundaryGroup group in model.BcGroupStruct)
            {
                bc = group.FindBcCell(col, row);
                if (bc != null && bc is BcStructCell)
                {
                    frmBcStructure structView = new frmBcStructure(parent, model, group, (BcStructCell)bc, false);
                    structView.OnShowCell += OnShowCell;
                    Utilities.SetControlCenter(parent, structView);
                    if (structView.ShowDialog(parent) == DialogResult.OK)
                    {
                        if (group.Tag != null && group.Tag is TextLabel && group.Centroid != null)
                        {
                            TextLabel tl = (TextLabel)group.Tag;
                            tl.Position.X = group.Centroid.X;
                            tl.Position.Y = group.Centroid.Y;
                            tl.Text = group.Name;
                        }
                    }
                    return;
                }
            }
            // The jet list is searched last, after structures, as in EditBcGroup.
            foreach (BoundaryGroup group in model.BcGroupJet)
            {
                bc = group.FindBcCell(col, row);
                if (bc != null && bc is BcJetPlumeCell)
                {
                    frmBcJetPlume jetView = new frmBcJetPlume(parent, model, group, (BcJetPlumeCell)bc, false);
                    jetView.OnShowCell += OnShowCell;
                    Utilities.SetControlCenter(parent, jetView);
                    if (jetView.ShowDialog(parent) == DialogResult.OK)
                    {
                        // As in EditBcGroup, a missing centroid leaves the label where it is but
                        // still renames it.
                        if (group.Tag != null && group.Tag is TextLabel)
                        {
                            TextLabel tl = (TextLabel)group.Tag;
                            if (group.Centroid != null && group.Centroid != null)
                            {
                                tl.Position.X = group.Centroid.X;
                                tl.Position.Y = group.Centroid.Y;
                            }
                            tl.Text = group.Name;
                        }
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Removes the boundary cell at the given grid cell from the first group that holds it,
        /// searching the five lists in the fixed order. The cell must not be null, because its Col
        /// and Row are read before any check.
        /// </summary>
        public static void DeleteBcCell(Model model, Cell cell)
        {
            int col = cell.Col;
            int row = cell.Row;

            BoundaryCell bc;
            foreach (BoundaryGroup group in model.BcGroupLevel)
            {
                bc = group.FindBcCell(col, row);
                // The type test alone rejects a null FindBcCell result, because "is" is false for
                // null.
                if (bc is BcLevelCell)
                {
                    // The group, the boundary cell and the grid cell are passed to the
                    // three-argument DeleteBcCell overload. The return means one call removes at
                    // most one group's entry, even if several groups hold the cell.
                    DeleteBcCell(group, bc, cell);
                    return;
                }
            }
            foreach (BoundaryGroup group in model.BcGroupFlow)
            {
                bc = group.FindBcCell(col, row);
                if (bc is BcFlowCell)
                {
                    DeleteBcCell(group, bc, cell);
                    return;
                }
            }
            foreach (BoundaryGroup group in model.BcGroupWR)
            {
                bc = group.FindBcCell(col, row);
                if (bc is BcWRCell)
                {
                    DeleteBcCell(group, bc, cell);
                    return;
                }
            }
            foreach (BoundaryGroup group in model.BcGroupStruct)
            {
                bc = group.FindBcCell(col, row);
                if (bc is BcStructCell)
                {
                    DeleteBcCell(group, bc, cell);
                    return;
                }
            }
            foreach (BoundaryGroup group in model.BcGroupJet)
            {
                bc = group.FindBcCell(col, row);
                if (bc is BcJetPlumeCell)
                {
                    DeleteBcCell(group, bc, cell);
                    return;
                }
            }
        }

        /// <summary>
        /// Runs the single-cell delete for every Cell in the selection and then for the given cell,
        /// so the given cell is handled even if it is not selected.
        /// </summary>
        public static void DeleteBcCell(Model model, EVRALIX.EE_Selection selection, Cell cell)
        {
            foreach (object obj in selection.Objects)
            {
                // Objects in the selection that are not grid cells are skipped.
                if (obj is Cell)
                {
                    DeleteBcCell(model, obj as Cell);
                }
            }

            // This runs after the loop, so when the given cell is also in the selection, the
            // lookup repeats for that cell.
            DeleteBcCell(model, cell);
        }

        /// <summary>
        /// Builds a text listing of every boundary group in every list that holds the cell. Unlike
        /// the edit and delete methods, it does not stop at the first match.
        /// </summary>
        public static string ViewBcCell(Model model, Cell cell)
        {
            int col = cell.Col;
            int row = cell.Row;

            // The result starts empty and stays empty when no group holds the cell, so callers can
            // test for string.Empty.
            string viewBC = string.Empty;
            foreach (BoundaryGroup group in model.BcGroupLevel)
            {
                BoundaryCell bc = group.FindBcCell(col, row);
                // Each entry starts with a newline, so a non-empty result begins with a line
                // break.
                if (bc is BcLevelCell)
                    viewBC += string.Format("\nOpen BC ID = {0}", group.Name);
            }
            foreach (BoundaryGroup group in model.BcGroupFlow)
            {
                BoundaryCell bc = group.FindBcCell(col, row);
                if (bc is BcFlowCell)
                    viewBC += string.Format("\nFlow BC ID = {0}", group.Name);
            }
            foreach (BoundaryGroup group in model.BcGroupWR)
            {
                BoundaryCell bc = group.FindBcCell(col, row);
                if (bc is BcWRCell)
                    viewBC += string.Format("\nWR BC ID = {0}", group.Name);
            }
            foreach (BoundaryGroup group in model.BcGroupStruct)
            {
                BoundaryCell bc = group.FindBcCell(col, row);
                if (bc is BcStructCell)
                    viewBC += string.Format("\nStructure BC ID = {0}", group.Name);
            }
            foreach (BoundaryGroup group in model.BcGroupJet)
            {
                BoundaryCell bc = group.FindBcCell(col, row);
                if (bc is BcJetPlumeCell)
                    viewBC += string.Format("\nJet/Plume BC ID = {0}", group.Name);
            }
            // Example: a cell in flow group "F1" and in WR group "W2" gives "\nFlow BC ID = F1\nWR
            // BC ID = W2", in list order.
            return viewBC;
        }
        /// <summary>
        /// Adds to the chart the boundary series of each enabled constituent for the group, or a
        /// constant line when no valid series is assigned. T1 and T2 bound the plotted time window,
        /// and isLayers and isTSS are passed on to the plotting helpers.
        /// </summary>
        static void LoadPlt_CSeries(Model model, EFDCChart chart, DockStyle ydtype, BoundaryGroup group, int iOpt, bool[] isLayers, bool isTSS, double T1=-1, double T2=-1)
        {
            // Holds the chart's series count from just before the first solids series is added,
            // and stays -1 when no solids block runs. GetTSS uses it to find where the solids
            // series begin.
            int iSeriesStart = -1;
            double nDays = 0;
            // When both bounds are left at their -1 defaults, the window is set from the model
            // timing. NTC times TREF, in seconds, is divided by 86400 to give days. Example: NTC
            // 10 and TREF 86400 give a window from TBEGIN to TBEGIN + 10.
            if (T1 == -1 && T2 == -1)
            {
                nDays = model.Timing.NTC * model.Timing.TREF / 86400.0;
                if (nDays < 0.1)
                {
                    T1 = model.Timing.TBEGIN;
                    T2 = model.Timing.TBEGIN + nDays;
                }
                else
                {
                    T1 = double.MaxValue;
                    T2 = double.MinValue;
                }
                T1 = model.Timing.TBEGIN;
                T2 = model.Timing.TBEGIN + nDays;
            }

            int iseries = 0;
            TransportDataSeries tds;
            // Salinity is plotted only when it is switched on, its module exists and at least one
            // salinity series is defined.
            if (model.IsSalinityOn && model.SaltModule != null && model.SSER!=null && model.SSER.Count>0)
            {
                // ICSER holds a 1-based series number for each constituent, read from the group's
                // first cell. A number from 1 to NCSER selects a stored series, and any other
                // number means a constant boundary value. Example: ICSER 3 with NCSER 5 selects
                // SSER[2].
                if (group.Cells.Count > 0 && group.Cells[0].ICSER[iSER.SAL] > 0 && group.Cells[0].ICSER[iSER.SAL] <= model.NCSER[iSER.SAL])
                {
                    if (group.Cells.Count > 0 && group.Cells[0].ICSER[iSER.SAL] > 0)
                    {
                        iseries = group.Cells[0].ICSER[iSER.SAL]-1;
                    }
                    if (iseries < 0 && iseries >= model.SSER.Count)
                    {
                        iseries = 0;
                    }
                    tds = model.SSER[iseries];
                    GetTS_TransportDataSeries(model, chart, ydtype, "Salinity", tds, model.GetParameter(Parameters.ISTRAN + iTransport.SAL), 1, isLayers, T1, T2);
                }
                else
                {
                    // With no valid series number, GetTS_Const plots the group's constant salinity
                    // value instead.
                    GetTS_Const(model, group, chart, ydtype, "Salinity (ppt)", model.GetParameter(Parameters.ISTRAN + iTransport.SAL), iSER.SAL, T1, T2);
                }
                // The first constituent plotted uses the caller's axis side. Once it is drawn on
                // the left axis, every later constituent is switched to the right axis.
                if (ydtype == DockStyle.Left)
                {
                    ydtype = DockStyle.Right;
                }
            }

            // From here on, group.Cells[0] is read before the Count check, so the group must hold
            // at least one cell whenever these constituents are enabled.
            if (model.IsTemperatureOn && model.TempModule != null && model.TSER != null)
            {
                if (group.Cells[0].ICSER[iSER.TEMP] > 0 && group.Cells[0].ICSER[iSER.TEMP] <= model.NCSER[iSER.TEMP])
                {
                    if (group.Cells.Count > 0 && group.Cells[0].ICSER[iSER.TEMP] > 0)
                    {
                        iseries = group.Cells[0].ICSER[iSER.TEMP] - 1;
                    }
                    // A series number beyond the TSER list resets to the first series. Example:
                    // ICSER 4 with only 3 series gives iseries 3, which becomes 0.
                    if (iseries < 0 || iseries >= model.TSER.Count)
                    {
                        iseries = 0;
                    }
                    tds = model.TSER[iseries];
                    GetTS_TransportDataSeries(model, chart, ydtype, "Temperature", tds, model.GetParameter(Parameters.ISTRAN + iTransport.TEMP), 1, isLayers, T1, T2);
                }
                else
                {
                    GetTS_Const(model, group, chart, ydtype, "Temperature (°C)", model.GetParameter(Parameters.ISTRAN + iTransport.TEMP), iSER.TEMP, T1, T2);
                }
                if (ydtype == DockStyle.Left)
                {
                    ydtype = DockStyle.Right;
                }
            }
            // Dye, toxics, cohesive and noncohesive sediment share this variable for their
            // concentration series. They are plotted per class through GetTS_Classes, which takes
            // the class count (NDYE, NTOX, NSED or NSND).
            ConcentrationDataSeries cds;
            if (model.IsDyeOn && model.DyeModule != null && model.DSER != null)
            {
                if (group.Cells[0].ICSER[iSER.DYE] > 0 && group.Cells[0].ICSER[iSER.DYE] <= model.NCSER[iSER.DYE])
                {
                    if (group.Cells.Count > 0 && group.Cells[0].ICSER[iSER.DYE] > 0)
                    {
                        iseries = group.Cells[0].ICSER[iSER.DYE] - 1;
                    }
                    if (iseries < 0 && iseries >= model.DSER.Count - 1)
                    {
                        iseries = 0;
                    }
                    cds = model.DSER[iseries];
                    // Dye passes false for isTSS, because only the solids blocks pass the caller's
                    // TSS flag on.
                    GetTS_Classes(model, group, chart, ydtype, "Dye", model.GetParameter(Parameters.IDNOPT), model.NDYE, cds, false, 1, isLayers, T1, T2);
                }
                else
                {
                    GetTS_Const(model, group, chart, ydtype, "Dye", model.GetParameter(Parameters.IDNOPT), iSER.DYE, T1, T2);
                }
                if (ydtype == DockStyle.Left)
                {
                    ydtype = DockStyle.Right;
                }
            }

            if (model.IsToxicsOn)
            {
                if (group.Cells[0].ICSER[iSER.TOX] > 0 && group.Cells[0].ICSER[iSER.TOX] <= model.NCSER[iSER.TOX])
                {
                    if (group.Cells.Count > 0 && group.Cells[0].ICSER[iSER.TOX] > 0)
                    {
                        iseries = group.Cells[0].ICSER[iSER.TOX] - 1;
                    }
                    if (iseries < 0 && iseries >= model.TXSER.Count)
                    {
                        iseries = 0;
                    }
                    cds = model.TXSER[iseries];
                    GetTS_Classes(model, group, chart, ydtype, "Contaminant", model.GetParameter(Parameters.ITOXOPT), model.NTOX, cds, false, 1, isLayers, T1, T2);
                }
                else
                {
                    GetTS_Const(model, group, chart, ydtype, "Contaminant", model.GetParameter(Parameters.ITOXOPT), iSER.TOX, T1, T2);
                }
                if (ydtype == DockStyle.Left)
                {
                    ydtype = DockStyle.Right;
                }
            }

            // The series count is recorded before any cohesive series is added, so GetTSS can find
            // the first solids series by its index.
            if (model.IsSedimentOn && model.SDSER.Count > 0)
            {
                iSeriesStart = chart.Series.Count;
                if (group.Cells[0].ICSER[iSER.SED] > 0 && group.Cells[0].ICSER[iSER.SED] <= model.NCSER[iSER.SED])
                {
                    if (group.Cells.Count > 0 && group.Cells[0].ICSER[iSER.SED] > 0)
                    {
                        iseries = group.Cells[0].ICSER[iSER.SED] - 1;
                    }
                    if (iseries < 0 && iseries >= model.SDSER.Count)
                    {
                        iseries = 0;
                    }
                    cds = model.SDSER[iseries];
                    // isTSS is passed on here and in the noncohesive block, so those classes are
                    // plotted with the total suspended sediment option.
                    GetTS_Classes(model, group, chart, ydtype, "Cohesives", model.GetParameter(Parameters.ISEDINT), model.NSED, cds, isTSS, 1, isLayers, T1, T2);
                }
                else
                {
                    GetTS_Const(model, group, chart, ydtype, "Solids", model.GetParameter(Parameters.ISEDINT), iSER.SED, T1, T2, isTSS);
                }
                if (ydtype == DockStyle.Left)
                {
                    ydtype = DockStyle.Right;
                }
            }

            if (model.IsNoncohesiveOn)
            {
                // When cohesive sediment already recorded a start, it is kept, so the TSS range
                // covers cohesive and noncohesive series together.
                if (iSeriesStart == -1)
                    iSeriesStart = chart.Series.Count;
                if (group.Cells[0].ICSER[iSER.SND] > 0 && group.Cells[0].ICSER[iSER.SND] <= model.NCSER[iSER.SND])
                {
                    if (group.Cells.Count > 0 && group.Cells[0].ICSER[iSER.SND] > 0)
                    {
                        iseries = group.Cells[0].ICSER[iSER.SND] - 1;
                    }
                    if (iseries < 0 && iseries >= model.SNSER.Count)
                    {
                        iseries = 0;
                    }
                    cds = model.SNSER[iseries];
                    GetTS_Classes(model, group, chart, ydtype, "Non-Cohesives", model.GetParameter(Parameters.ISNDINT), model.NSND, cds, isTSS, 1, isLayers, T1, T2);
                }
                else
                {
                    GetTS_Const(model, group, chart, ydtype, "Solids", model.GetParameter(Parameters.ISNDINT), iSER.SND, T1, T2, isTSS);
                }
                if (ydtype == DockStyle.Left)
                {
                    ydtype = DockStyle.Right;
                }
            }

            // The total suspended sediment series is added only when the caller asked for TSS and
            // a solids block recorded a start index. When iSeriesStart is still -1, GetTSS is not
            // called.
            if (isTSS && iSeriesStart > 0)
            {
                GetTSS(model, chart, "Total Suspended Sediments", iSeriesStart, T1, T2);
            }
        }
    }
}
