/*
 * Builds the right-click menus of the 2D view. Each method looks at the clicked layer, cell, point
 * or current selection and appends entries to the shared m_menu, mostly through
 * AddContextMenuItem, which gets an EditOptions value plus the cell or layer and the click point.
 * Undo history becomes a nested submenu whose items carry their position in Tag. Station and mask
 * menus find the object near the click using m_sel_tol converted to model units by
 * m_viewer.Distance. PhotoContextMenu can replace m_selection with the photo under the cursor
 * before it reads the selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

using OpenTK.Mathematics;
using OpenTK.Graphics.OpenGL;

using EVRALIX.Common;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.Numerics;

using EVRALIX.EFDC;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.ViewLayers;

using EVRALIX.Data;
using EVRALIX.Data.InputDataModels.Propwash;

using EVRALIX.EFDC.BoundaryConditions;


namespace EVRALIX.EE
{
    public partial class frmView2D : frmBase, Interfaces.IFormInputUpdater, IView2DLayoutHost, IViewLayoutHost, IView2DLayerFactory, IViewLayerFactory
    {
        #region Methods

        /// <summary>
        /// Adds the submenu only when more than one undo action exists, and lists every action
        /// except the last. For example, 4 actions give 3 items tagged 1, 2 and 3 under a parent
        /// tagged 9001.
        /// </summary>
        private void AddUndoContextMenu()
        {
            if (m_UndoRedo.UndoActions.Count > 1)
            {
                var items = new ToolStripMenuItem("Undo...") { Tag = 9001 };
                m_menu.Items.Add(items);
                for (int i = 0; i < m_UndoRedo.UndoActions.Count - 1; i++)
                {
                    var undoAction = m_UndoRedo.UndoActions.ElementAt(i);
                    // The label joins the description of the action's type, cast to EditOptions,
                    // with the action's name. Tag is the one-based position, not the loop index.
                    var item = new ToolStripMenuItem(((EditOptions)undoAction.Type).GetDescription() + " " + undoAction.Name, null, UndoMenuItemClick) { Tag = i + 1 };
                    items.DropDownItems.Add(item); 
                }
            }
        }

        #endregion
        #region IView2DLayoutHost Members
        /// <summary>
        /// Returns without adding anything if the parent form is not a frmMain or if neither plot
        /// kind is available for the layer. A leading separator is added only when the menu already
        /// has items, and a trailing one is always added.
        /// </summary>
        void AddPlotContextMenu(EFDC_Layer layer, Cell cell, Point3D pt)
        {
            var mdi = m_parent as frmMain;
            if (mdi == null)
                return;

            var canPlotTimeSeries = mdi.CanPlotTimeSeries(layer);
            var canPlotVertProfile = mdi.CanPlotVerticalProfile(layer);
            if (!canPlotTimeSeries && !canPlotVertProfile)
                return;

            var cells = PlotCells(cell);
            // When the clicked cell is part of a larger selection, the label counts the whole
            // selection, e.g. "3 Selected Cells". The cell passed to each item is still the
            // clicked cell.
            var locName = cells.Count > 1 ? string.Format("{0} Selected Cells", cells.Count) : string.Format("Cell {0}", cell);

            if (m_menu.Items.Count > 0)
                m_menu.Items.Add(new ToolStripSeparator());

            if (canPlotTimeSeries)
            {
                AddContextMenuItem("Time Series at " + locName, EditOptions.ViewTimeSeriesPlot, cell, pt);
                AddContextMenuItem("Time Series at " + locName + " with Options...", EditOptions.ViewTimeSeriesPlotOptions, cell, pt);
            }
            if(canPlotVertProfile)
            {
                AddContextMenuItem("Vertical Profile at " + locName, EditOptions.ViewVerticalProfilePlot, cell, pt);
                AddContextMenuItem("Vertical Profile at " + locName + " with Options...", EditOptions.ViewVerticalProfilePlotOptions, cell, pt);
            }

            m_menu.Items.Add(new ToolStripSeparator());
        }
        /// <summary>
        /// Returns the selection only when it contains the clicked cell. Otherwise it returns a
        /// one-cell list, so the result is never empty.
        /// </summary>
        List<Cell> PlotCells(Cell cell)
        {
            var selection = SelectedCells();
            return selection == null || !selection.Contains(cell) ? new List<Cell>() { cell } : selection;
        }
        /// <summary>
        /// Returns the first series whose station lies strictly closer to the click than the
        /// tolerance, measured as straight-line distance in horizontal model coordinates. Stations
        /// with no position are skipped. If no station is close enough, it adds no items and
        /// returns null. Wind roses are offered only when the selected layer is a StationLayer.
        /// </summary>
        public DataSeries WeightingStationContextMenu(IEnumerable<DataSeries> series, Point3D pt)
        {
            var layer = layerControl1.SelectedLayer;
            // Converts the pixel tolerance m_sel_tol into a model-space distance so the hit test
            // below compares like units.
            float distInModel = (float)m_viewer.Distance(m_sel_tol, _fromViewer);

            var horizCoords = m_model.JsonInputData.CoordinateSystems.Horizontal;
            foreach (var ds in series)
            {
                var position = horizCoords.PositionOf(ds.Station);
                if (position == null)
                    continue;

                var x = position.Value.Item1;
                var y = position.Value.Item2;

                if (Math.Sqrt(Math.Pow(x - pt.X, 2) + Math.Pow(y - pt.Y, 2)) < distInModel)
                {
                    AddContextMenuItem("View Data Series", EditOptions.ViewWeightingStation, null, pt);
                    AddContextMenuItem("Edit Data Series", EditOptions.EditWeightingStation, null, pt);
                    if (layer is EFDC.StationLayer)
                    {
                        AddContextMenuItem("Show Wind Roses", EditOptions.ShowWindRose, null, pt);
                    }
                    return ds;
                }
            }
            return null;
        }

        /// <summary>
        /// Does nothing unless the layer is visible and editable and a Cell lies under the point.
        /// One combined entry is chosen first: delete both partial blocks, else delete both full
        /// masks, else add both when nothing is masked. Mixed states get no combined entry. Each
        /// face then gets its own entry, with a partial block taking precedence over a full mask.
        /// For example, a cell masked west only gets "Delete West Completely" and "Add South
        /// Completely".
        /// </summary>
        public void MaskContextMenu(MaskLayer layer, Point3D pt)
        {
            if (layer.IsVisible && layer.IsEditable)
            {
                object o = layer.GetGridCellAtPoint(pt, (float)m_viewer.Distance(m_sel_tol, _fromViewer));
                if (o is Cell)
                {
                    Cell cell = (Cell)o;
                    var westMasked = cell.MaskedWest;
                    var southMasked = cell.MaskedSouth;

                    // A face counts as partially blocked when its sill plus draft is nonzero, e.g.
                    // 0.5 + 0 gives true.
                    var eastPartiallyMasked = !(cell.BLSILLU + cell.BLDRAFTU == 0);
                    var northPartiallyMasksed = !(cell.BLSILLV + cell.BLDRAFTV == 0);

                    AddContextMenuItem("Edit Cell Blocking Masks", EditOptions.EditBlockingMask, cell, pt);
                    if (eastPartiallyMasked && northPartiallyMasksed)
                    {
                        // ToolStrip text treats a single & as a mnemonic marker, so && shows one
                        // ampersand.
                        AddContextMenuItem("Delete Both West && South Partially Blocking Masks", EditOptions.DeleteBothBlocks, cell, pt);
                    }
                    else if (westMasked && southMasked)
                    {
                        AddContextMenuItem("Delete Both West && South Completely Blocking Masks", EditOptions.DeleteBothMasks, cell, pt);
                    }
                    else if (!(westMasked || southMasked || eastPartiallyMasked || northPartiallyMasksed))
                    {
                        AddContextMenuItem("Add Both West && South Completely Blocking Masks", EditOptions.AddBothMasks, cell, pt);
                    }

                    if (eastPartiallyMasked)
                    {
                        AddContextMenuItem("Delete West Partially Blocking Mask", EditOptions.DeleteWestBlock, cell, pt);
                    }
                    else if (westMasked)
                    {
                        AddContextMenuItem("Delete West Completely Blocking Mask", EditOptions.DeleteWestMask, cell, pt);
                    }
                    else
                    {
                        AddContextMenuItem("Add West Completely Blocking Mask", EditOptions.AddWestMask, cell, pt);
                    }

                    if (northPartiallyMasksed)
                    {
                        AddContextMenuItem("Delete South Partially Blocking Mask", EditOptions.DeleteSouthBlock, cell, pt);
                    }
                    else if (southMasked)
                    {
                        AddContextMenuItem("Delete South Completely Blocking Mask", EditOptions.DeleteSouthMask, cell, pt);
                    }
                    else
                    {
                        AddContextMenuItem("Add South Completely Blocking Mask", EditOptions.AddSouthMask, cell, pt);
                    }
                }
            }
        }

        /// <summary>
        /// The edit, copy, move and delete entries appear only when exactly one object is selected
        /// and it is a Point3D. Creating a point is offered in every case.
        /// </summary>
        public void ScatterLayerContextMenu(ScatterLayer layer, Point3D pt)
        {
            if (m_selection.Objects.Count == 1 && m_selection[0] is Point3D)
            {
                AddContextMenuItem("Edit Data Point", EditOptions.EditXYZDataPoint, null, pt);
                AddContextMenuItem("Copy Selected Data Point Here", EditOptions.CopyXYZDataPoint, null, pt);
                AddContextMenuItem("Move Selected Data Point Here", EditOptions.MoveXYZDataPoint, null, pt);
                AddContextMenuItem("Delete Data Point", EditOptions.DeleteXYZDataPoint, null, pt);
            }
            AddContextMenuItem("Create New Data Point", EditOptions.CreateXYZDataPoint, null, pt);
        }
        /// <summary>
        /// Shows nothing for a non-editable layer. A photo under the cursor replaces the current
        /// selection, so the entries below act on that photo. Otherwise the existing selection is
        /// used, and only its first object is checked. "Add Photos" is always offered for an
        /// editable layer.
        /// </summary>
        public void PhotoContextMenu(PhotoLayer layer, Point3D pt)
        {
            if (!layer.IsEditable)
                return;

            var photoAtPoint = PhotoAt(layer, pt);
            if (photoAtPoint != null)
            {
                m_selection.Clear(false);
                m_selection.Add(photoAtPoint);
            }

            //is anything selected?
            if (m_selection.Objects.Count > 0)
            {
                //is it a photo?
                PhotoImage sel = m_selection[0] as PhotoImage;
                if (sel != null)
                {
                    //then show the menu
                    AddContextMenuItem("Move Selected Photo ...", EditOptions.MovePhoto, layer, pt);
                    // The size entry appears only when the photo is shown as a thumbnail and
                    // MapImage(256) returns an image.
                    if (sel.ShowThumbnail && sel.MapImage(256) != null)
                        AddContextMenuItem("Set Selected Photo Size ...", EditOptions.SizePhoto, layer, pt);

                    // The label names the mode the photo would switch to, the opposite of its
                    // current ShowThumbnail state.
                    AddContextMenuItem((sel.ShowThumbnail ? "Show Selected Photo as Marker" : "Show Selected Photo as Thumbnail"), EditOptions.TogglePhotoThumbnail, layer, pt);
                    AddContextMenuItem("Remove Selected Photo", EditOptions.DeletePhoto, layer, pt);
                }
            }

            //then allow the user to define a new one
            AddContextMenuItem("Add Photos ...", EditOptions.AddPhoto, layer, pt);
        }
        #endregion
    }
}
