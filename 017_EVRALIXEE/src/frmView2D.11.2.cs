using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace EVRALIX.EE;
public partial class frmView2D : frmBase, EVRALIX.Interfaces.IFormInputUpdater
{
    private void AddGraticuleLayer()
    {
        int count = m_layers.Count + 1;

        EVRALIX.Bounds bounds = new EVRALIX.Bounds();
        bounds.Assign(m_viewer.ViewBox(_fromViewer));
        bounds.Check(m_layers.Bounds);
        int zone = 10;
        if (Manager.Models.Count > 0)
        {
            zone = Manager.ActiveModel.UTMZ;
        }
        EVRALIX.Common.ViewLayers.GraticuleLayer layer = new EVRALIX.Common.ViewLayers.GraticuleLayer(bounds, zone, count);
        layer.Name = "Graticule Lines";
        layer.Type = EVRALIX.Common.ViewLayers.LayerType.Graticule;
        layer.SetCoordSys(_modelCoordSys, false);
        layer.OnViewExtent += new EventHandler<EventArgs>(Layer_ViewExtent);
        AddLayer(layer);
        layerControl1.SetLayerEditable(layer, false);
    }
    private void AddChannelModifierLayer(bool forced = false)
    {
        int count = m_layers.Count + 1;
        EVRALIX.EFDC.ModChanLayer layer = new EVRALIX.EFDC.ModChanLayer(count, m_model);
        layer.Name = "Channel Modifiers";
        layer.Parameter = m_model.GetParameter(EVRALIX.EFDC.Parameters.RPOC_RALG);
        layer.Group = layer.Parameter.Group;
        layer.FixedLayer = true;
        layer.LayerOption = 0;
        layer.IsLabeled = false;
        layer.FixedTime = true;
        layer.TimeIdx = 0;
        layer.IsLegendOn = false;
        layer.IsVisible = false;
        layer.SetCoordSys(_modelCoordSys, false);
        layer.OnModifyData += new EventHandler<EventArgs>(EditLayer_Click);
        layer.OnViewExtent += new EventHandler<EventArgs>(Layer_ViewExtent);
        AddLayer(layer);
        if (forced)
        {
            layerControl1.SetLayerEditable(layer, true);
        }
    }
    private void AddShipTrackLayer()
    {
        int count = m_layers.Count + 1;

        EVRALIX.Bounds bounds = new EVRALIX.Bounds();
        bounds.Assign(m_viewer.ViewBox(_fromViewer));
        bounds.Check(m_layers.Bounds);
        int zone = 10;
        if (Manager.Models.Count > 0)
        {
            zone = Manager.ActiveModel.UTMZ;
        }

        EVRALIX.EFDC.ShipTrackLayer layer = new EVRALIX.EFDC.ShipTrackLayer(count, m_model);
        layer.Viewer = m_viewer;
        layer.UndoRedo = m_UndoRedo;
        layer.Name = "Ship Tracks";
        layer.Type = EVRALIX.Common.ViewLayers.LayerType.Graticule;
        layer.IsSelectable = true;
        layer.SetCoordSys(_modelCoordSys, false);
        layer.OnModifyData += new EventHandler<EventArgs>(EditLayer_Click);
        layer.OnViewExtent += new EventHandler<EventArgs>(Layer_ViewExtent);
        layer.OnGotoShipTime += new EventHandler<EVRALIX.EFDC.GotoShipTimeEventArgs>(ShipTrackLayer_OnGotoShipTime);
        AddLayer(layer);
        layerControl1.SetLayerEditable(layer, false);
        layer.UpdateBounds();
    }
    private void ImportShipTracks()
    {
        frmImportPropWashTracks form = new frmImportPropWashTracks(m_model, null);
        EVRALIX.Common.Utilities.SetControlCenter(this, form);
        if (form.ShowDialog() == DialogResult.OK)
        {
            AddShipTrackLayer();
        }
    }
    public void CloseModel(EVRALIX.EFDC.Model model)
    {
        bool close = true;
        int i = m_layers.Count - 1;
        while (i >= 0)
        {
            if (m_layers[i] is EVRALIX.EFDC_Layer)
            {
                if ((m_layers[i] as EVRALIX.EFDC_Layer).Model == model)
                {
                    m_layers.RemoveAt(i);
                    i--;
                }
                else
                {
                    i--;
                    close = false;
                }
            }
            else
            {
                i--;
            }
        }

        if (close)
        {
            Close();
        }
    }
    private void Selection_Changed(object sender, EventArgs e)
    {
        double area = 0;

        glControl1.Invalidate();
        m_editing_mode = IsCellEditingMode();

        bool updateCellValues = m_active_mode != EVRALIX.Common.OpenGL.MouseMode.ProfileLine;

        if (m_editing_mode)
        {
            EditCellProperties(m_selection);
            GetCellInfo(false);
        }
        else
        {
            GetCellInfo(updateCellValues);
        }

        ControlsIC(timeControl1.Index, layerControl1.SelectedLayer, m_selection.Objects.Count);

        objSelecteCells.UpdateSelectedCells(m_model, m_selection);
        if (m_active_mode != EVRALIX.Common.OpenGL.MouseMode.MeasureDistance)
        {
            if (m_selection.Count > 0)
            {
                if (m_active_mode == EVRALIX.Common.OpenGL.MouseMode.MeasureArea || m_active_mode == EVRALIX.Common.OpenGL.MouseMode.Selection)
                {
                    foreach (object obj in m_selection.Objects)
                    {
                        if (obj is EVRALIX.EFDC.Cell)
                        {
                            area += (obj as EVRALIX.EFDC.Cell).Area;
                        }
                    }

                    if (area > 0)
                    {
                        tsslStatusLabel.Text = string.Format("{0} objects selected.   Total Area (m²): {1:N0}", m_selection.Count, area);
                    }
                }
            }
            else
            {
                tsslStatusLabel.Text = "No objects found";
            }
        }
    }
    public void ClearSelection()
    {
        foreach (EVRALIX.EFDC.Cell cell in m_selection.AsGridCells())
        {
            cell.IsSelected = false;
        }
        m_model?.Grid?.ClearSelection();
        m_selection.Clear(true);
    }
    public void InvertSelection()
    {
        m_selection.Model = m_model;
        m_selection.Invert();
    }
    public bool SelectObjectAtPoint(EVRALIX.Common.Geometry.Point3D pt, System.Drawing.Point location, int method, object last = null)
    {
        ProjNet.CoordinateSystems.Transformations.CoordinateTransformationFactory ctfac = new
            ProjNet.CoordinateSystems.Transformations.CoordinateTransformationFactory();
        object obj = null;

        float tolerance = (float)m_viewer.Distance(m_sel_tol, _fromViewer);

        foreach (object lay in m_layers)
        {
            if (lay is EVRALIX.Common.ViewLayers.OverlayLayer)
            {
                EVRALIX.Common.ViewLayers.OverlayLayer layer = lay as EVRALIX.Common.ViewLayers.OverlayLayer;

                if (layer.IsVisible && (layer.IsSelectable || layer.IsEditable))
                {
                    var ict = ctfac.CreateFromCoordinateSystems(m_viewer.CoordSys, layer.CoordSys);
                    float local_tol = (float)m_viewer.Distance(m_sel_tol, ict);
                    ict = ctfac.CreateFromCoordinateSystems(_modelCoordSys, layer.CoordSys);

                    double x = pt.X;
                    double y = pt.Y;
                    (x, y) = EVRALIX.Cartography.Transform(ict, pt.X, pt.Y);

                    obj = layer.GetObjectAt(new EVRALIX.Common.Geometry.Point3D(x, y, pt.Z), local_tol);

                    if (obj is EVRALIX.Common.OpenGL.Object3D)
                    {
                        m_selection.Clear(false);
                        m_selection.Add(obj);

                        m_selectObject = true;

                        layerControl1.SelectedLayer = layer;
                        glControl1.Invalidate();
                        return true;
                    }
                    else if (obj is EVRALIX.Common.Geometry.Polyline3D)
                    {
                        (obj as EVRALIX.Common.Geometry.Polyline3D).IsSelected = !(obj as EVRALIX.Common.Geometry.Polyline3D).IsSelected;

                        m_selection.Clear(false);
                        m_selection.Add(obj);

                        objEditCell.Visible = true;
                        (obj as EVRALIX.Common.Geometry.Polyline3D).Properties(objEditCell, obj);

                        glControl1.Invalidate();
                        return true;
                    }
                }
            }
            else if (lay is EVRALIX.Common.ViewLayers.ScatterLayer)
            {
                EVRALIX.Common.ViewLayers.ScatterLayer layer = (EVRALIX.Common.ViewLayers.ScatterLayer)lay;
                var ict = layer.CoordSys == null ? null : ctfac.CreateFromCoordinateSystems(m_viewer.CoordSys, layer.CoordSys);
                float local_tol = (float)m_viewer.Distance(m_sel_tol, ict);
                if (layer.IsVisible && layer.IsSelectable)
                {
                    double x = pt.X;
                    double y = pt.Y;

                    ict = ctfac.CreateFromCoordinateSystems(_modelCoordSys, layer.CoordSys);
                    (x, y) = EVRALIX.Cartography.Transform(ict, x, y);

                    obj = layer.GetObjectAt(new EVRALIX.Common.Geometry.Point3D(x, y, pt.Z), local_tol);

                    if (obj is System.Collections.Generic.List<object>)
                    {
                        m_selection.Clear(false);
                        m_selection.AddRange(obj as System.Collections.Generic.List<object>);

                        return true;
                    }
                    else if (obj is EVRALIX.Common.Geometry.Point3D || obj is EVRALIX.BedCore)
                    {
                        m_selection.Clear(false);
                        if (obj is EVRALIX.BedCore)
                        {
                            ict = layer.CoordSys == null ? null : ctfac.CreateFromCoordinateSystems(layer.CoordSys, m_viewer.CoordSys);
                            (obj as EVRALIX.BedCore).Trans = ict;
                            m_selection.Add(obj);
                        }
                        else
                        {
                            m_selection.Add(obj);
                        }

                        return true;
                    }
                }
            }
            else if (lay is EVRALIX.EFDC.LPTLayer)
            {
                EVRALIX.EFDC.LPTLayer layer = (EVRALIX.EFDC.LPTLayer)lay;

                if (layer.IsVisible && layer.IsSelectable)
                {
                    var ict = ctfac.CreateFromCoordinateSystems(m_viewer.CoordSys, layer.CoordSys);
                    float local_tol = (float)m_viewer.Distance(m_sel_tol, ict);
                    ict = ctfac.CreateFromCoordinateSystems(_modelCoordSys, layer.CoordSys);

                    double x = pt.X;
                    double y = pt.Y;
                    ict.MathTransform.Transform(ref x, ref y);

                    obj = layer.GetObjectAt(new EVRALIX.Common.Geometry.Point3D(x, y, pt.Z), local_tol);

                    if (obj is EVRALIX.Common.OpenGL.Object3D || obj is EVRALIX.EFDC.DrifterPosition)
                    {
                        m_selection.Clear(false);
                        m_selection.Add(obj);

                        layerControl1.SelectedLayer = lay;

                        if (obj is EVRALIX.EFDC.DrifterPosition)
                        {
                            objEditCell.Visible = true;
                            (obj as EVRALIX.EFDC.DrifterPosition).Properties(objEditCell, obj);
                        }

                        glControl1.Invalidate();
                        return true;
                    }
                    else if (obj is EVRALIX.Common.Geometry.Polyline3D)
                    {
                        (obj as EVRALIX.Common.Geometry.Polyline3D).IsSelected = !(obj as EVRALIX.Common.Geometry.Polyline3D).IsSelected;

                        m_selection.Clear(false);
                        m_selection.Add(obj);

                        objEditCell.Visible = true;
                        (obj as EVRALIX.Common.Geometry.Polyline3D).Properties(objEditCell, obj);

                        glControl1.Invalidate();
                        return true;
                    }
                }
            }
            else if (lay is EVRALIX.EFDC.EE_Surface)
            {
                EVRALIX.EFDC.EE_Surface layer = (EVRALIX.EFDC.EE_Surface)lay;

                if (layer.IsVisible && layer.IsSelectable)
                {
                    obj = layer.GetObjectAt(pt, tolerance);
                    if (obj is EVRALIX.EFDC.Cell)
                    {
                        EVRALIX.EFDC.Cell cell = (EVRALIX.EFDC.Cell)obj;
                        switch (method)
                        {
                            case 0:
                                m_selection.Clear(false);
                                m_selection.Add(cell);
                                cell.Grid.ClearSelection();
                                cell.IsSelected = true;
                                break;
                            case 1:
                                m_selection.Add(cell);
                                cell.IsSelected = true;
                                break;
                            case -1:
                                m_selection.Remove(cell);
                                cell.IsSelected = false;
                                break;
                            case 2:
                                if (last is EVRALIX.EFDC.Cell)
                                {
                                    m_selection.AddCells(last as EVRALIX.EFDC.Cell, cell);
                                }
                                else
                                {
                                    m_selection.Add(cell);
                                    cell.IsSelected = true;
                                }
                                break;
                        }//end switch
                        glControl1.Invalidate();
                        break;
                    }
                }
            }
            else if (lay is EVRALIX.EFDC.ShipTrackLayer)
            {
                EVRALIX.EFDC.ShipTrackLayer layer = (EVRALIX.EFDC.ShipTrackLayer)lay;

                if (layer.IsVisible && layer.IsSelectable)
                {
                    if (layer.IsEditable)
                    {
                        if (m_selection.Count == 0)
                        {
                            obj = layer.GetObjectAt(pt, tolerance);
                            if (obj != null)
                            {
                                m_selection.Clear(false);
                                m_selection.Add(obj);
                            }
                        }
                        if (m_selection.Count > 0 && m_selection[0] is EVRALIX.Common.SystemHelpers.SelectedObject)
                        {
                            EVRALIX.Common.SystemHelpers.SelectedObject sobj = m_selection[0] as EVRALIX.Common.SystemHelpers.SelectedObject;
                            if (sobj.Level > 2 && sobj.Objects[2] is EVRALIX.EFDC.ShipTrackPoint)
                            {
                                EVRALIX.EFDC.ShipTrackPoint pnt = (EVRALIX.EFDC.ShipTrackPoint)sobj.Objects[2];
                                if (pt.IsCloseTo(pnt.x, pnt.y, tolerance))
                                {
                                    m_movingObject = sobj;
                                    return true;
                                }
                            }
                        }
                    }

                    obj = layer.GetObjectAt(pt, tolerance);
                    if (obj != null)
                    {
                        m_selection.Clear(false);
                        m_selection.Add(obj);
                        if (m_selection.Count > 0)
                        {
                            EVRALIX.Common.SystemHelpers.SelectedObject sobj = m_selection[0] as EVRALIX.Common.SystemHelpers.SelectedObject;
                            if (sobj.Objects[0] is EVRALIX.EFDC.ShipInfo)
                            {
                                (sobj.Objects[0] as EVRALIX.EFDC.ShipInfo).ShowAllTracks = false;
                            }
                        }
                        return true;
                    }
                }
            }
            else if (lay is EVRALIX.EFDC.PropWashMeshLayer)
            {
                EVRALIX.EFDC.PropWashMeshLayer layer = (EVRALIX.EFDC.PropWashMeshLayer)lay;

                if (layer.SelectObjectAt(ref m_selection, pt, tolerance))
                {
                    return true;
                }
            }
            else if (lay is EVRALIX.EFDC.CalibrationLayer)
            {
                EVRALIX.EFDC.CalibrationLayer layer = (EVRALIX.EFDC.CalibrationLayer)lay;

                if (layer.SelectObjectAt(ref m_selection, pt, tolerance))
                {
                    return true;
                }
            }
            else if (lay is EVRALIX.EFDC_Layer)
            {
                EVRALIX.EFDC_Layer layer = (EVRALIX.EFDC_Layer)lay;

                if (layer.IsVisible && layer.IsSelectable)
                {
                    obj = layer.GetGridCellAtPoint(pt, tolerance);
                    if (obj is EVRALIX.EFDC.Cell)
                    {
                        EVRALIX.EFDC.Cell cell = (EVRALIX.EFDC.Cell)obj;
                        switch (method)
                        {
                            case 0:
                                m_selection.Clear(false);
                                m_selection.Add(cell);
                                cell.Grid.ClearSelection();
                                cell.IsSelected = true;
                                break;
                            case 1:
                                m_selection.Add(cell);
                                cell.IsSelected = true;
                                break;
                            case -1:
                                m_selection.Remove(cell);
                                cell.IsSelected = false;
                                break;
                            case 2:
                                if (last is EVRALIX.EFDC.Cell)
                                {
                                    m_selection.AddCells(last as EVRALIX.EFDC.Cell, cell);
                                }
                                else
                                {
                                    m_selection.Add(cell);
                                    cell.IsSelected = true;
                                }
                                break;
                        }//end switch
                        glControl1.Invalidate();
                        this.tsslStatus.Text = "Found cell.";
                        break;
                    }
                    else if (obj is EVRALIX.EFDC.DrifterPosition)
                    {
                        EVRALIX.EFDC.DrifterPosition drift = (EVRALIX.EFDC.DrifterPosition)obj;
                        switch (method)
                        {
                            case 0:
                                m_selection.Clear(false);
                                m_selection.Add(drift);
                                break;
                            case 1:
                                m_selection.Add(drift);
                                break;
                            case -1:
                                m_selection.Remove(drift);
                                break;
                            case 2:
                                break;
                        }//end switch
                        glControl1.Invalidate();
                        return true;
                    }
                }
            }

            if (lay is EVRALIX.Common.ViewLayers.LabelLayer)
            {
                EVRALIX.Common.ViewLayers.LabelLayer layer = (EVRALIX.Common.ViewLayers.LabelLayer)lay;

                if (layer.IsVisible && layer.IsSelectable)
                {
                    obj = layer.GetObjectAt(pt, tolerance);
                    if (obj is EVRALIX.Common.ViewLayers.TextLabel)
                    {
                        return true;
                    }
                }
            }
        }

        return obj is EVRALIX.EFDC.Cell;
    }
    private void SelectInBatch(Action select)
    {
        m_selection.OnChanged -= Selection_Changed;
        try
        {
            select();
        }
        finally
        {
            m_selection.OnChanged += Selection_Changed;
        }
        Selection_Changed(this, EventArgs.Empty);
    }
    public void SelectByPolygonFile(string fileName)
    {
        SelectInBatch(() => m_layers.SelectByPolygonFile(m_selection, fileName));
    }
    public void SelectByPolylineFile(string fileName)
    {
        SelectInBatch(() => m_layers.SelectByPolylineFile(m_selection, fileName));
    }
    public void SelectByXyzFile(string fileName)
    {
        if (m_model == null || !File.Exists(fileName))
        {
            return;
        }

        int count = m_model.Grid.LC;
        Array.Clear(new bool[count], 0, count);

        EVRALIX.Common.ViewLayers.ScatterLayer scat = new EVRALIX.Common.ViewLayers.ScatterLayer(m_viewer, 0, false);
        scat.LoadFromFile(fileName);

        ConcurrentBag<EVRALIX.EFDC.Cell> cells = new ConcurrentBag<EVRALIX.EFDC.Cell>();

        Parallel.For(0, count, (L) =>
        {
            EVRALIX.EFDC.Cell cell = m_model.Grid.Cells[L];

            foreach (EVRALIX.Common.Geometry.Point3D pt in scat.Objects)
            {
                if (cell.Contains(pt.X, pt.Y))
                {
                    cells.Add(cell);
                    break;
                }
            }
        }
        );

        SelectInBatch(() =>
        {
            foreach (EVRALIX.EFDC.Cell cell in cells)
            m_selection.Add(cell);
        }
        );
    }
    private void MultiSelectTool(bool reset)
    {
        if (reset)
        {
            m_selection.Clear(false);
        }

        SelectInBatch(() => MultiSelectByActiveTool());
    }
    private void MultiSelectByActiveTool()
    {
        switch (m_active_mode)
        {
            case EVRALIX.Common.OpenGL.MouseMode.SelectLine:
                if (this.layerControl1.EditingLayer is EVRALIX.EFDC_Layer)
                {
                    (this.layerControl1.EditingLayer as EVRALIX.EFDC_Layer).SelectByLine(m_selection, m_prev, m_current);
                }
                else
                {
                    m_layers.SelectByLine(m_selection, m_prev, m_current);
                }
                break;
            case EVRALIX.Common.OpenGL.MouseMode.SelectRectangle:
                if (this.layerControl1.EditingLayer is EVRALIX.EFDC_Layer)
                {
                    (this.layerControl1.EditingLayer as EVRALIX.EFDC_Layer).SelectByRectangle(m_selection, m_prev, m_current);
                }
                else
                {
                    m_layers.SelectByRectangle(m_selection, m_prev, m_current);
                }
                break;
            case EVRALIX.Common.OpenGL.MouseMode.SelectCircle:
                if (this.layerControl1.EditingLayer is EVRALIX.EFDC_Layer)
                {
                    (this.layerControl1.EditingLayer as EVRALIX.EFDC_Layer).SelectByCirle(m_selection, m_prev, m_current);
                }
                else
                {
                    m_layers.SelectByCirle(m_selection, m_prev, m_current);
                }
                break;
            case EVRALIX.Common.OpenGL.MouseMode.SelectPoly:
                if (this.layerControl1.EditingLayer is EVRALIX.EFDC_Layer)
                {
                    (this.layerControl1.EditingLayer as EVRALIX.EFDC_Layer).SelectByPolygon(m_selection, m_poly.ToArray());
                }
                else
                {
                    m_layers.SelectByPolygon(m_selection, m_poly.ToArray());
                }
                m_poly.Clear();
                m_draw = EVRALIX.Common.OpenGL.DrawMode.none;
                m_active_mode = EVRALIX.Common.OpenGL.MouseMode.Selection;
                tsslStatusLabel.Text = "";
                break;
        }
    }
}
