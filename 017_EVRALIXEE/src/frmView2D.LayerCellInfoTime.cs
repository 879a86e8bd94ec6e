/*
 * Adds layers through the view-options dialog, reacts to selection and layer-control events, lets
 * the user drag the cell-info label and the copy panel, and keeps the time control in step with
 * either the manager's global time or a local time array. All of these handlers work on shared
 * form state: m_selection, m_layers, m_active_mode, m_manager and timeControl1. Model (EFDC)
 * layers can only be edited at the initial-conditions time. When the view is elsewhere, the user
 * is offered a jump to that time, or the layer is made non-editable again. Several handlers finish
 * by invalidating glControl1 so the OpenGL view redraws.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.IO;
using EVRALIX.Common;
using ProjNet.CoordinateSystems;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using EVRALIX.Controls;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.Enums;
using EVRALIX.Common.TimeSeries;
using System.Drawing.Text;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Visualization.Layers;

namespace EVRALIX.EE
{
  public partial class frmView2D : frmBase, EVRALIX.Interfaces.IFormInputUpdater, IView2DLayoutHost
  {
    #region Add Layers
    // 2D view option form
    #region AddLayer_Click (View Menu)
    private void AddLayer_Click(object sender, EventArgs e)
    {
      // The current time is measured against the model's base date and passed to the options
      // dialog along with the layer collection.
      double time = this.timeControl1.GetTime(this.m_model.JsonInputData.RunControl.Timing.BaseDate);
      frmViewOpt frmViewOpt = new frmViewOpt(this, m_manager, time, this.m_model, this.layerControl1, this.m_layers, false);
      //relabel selected view options control.
      frmViewOpt.Text = "2DH View Option";
      frmViewOpt.Icon = this.Icon;

      frmViewOpt.SetLayerControls();

      EVRALIX.Common.Utilities.SetControlCenter(this, frmViewOpt);

      // All follow-up work happens only when the dialog returns OK. Every existing layer is first
      // made non-editable, so the new layer does not start out alongside another layer in edit
      // mode.
      if (frmViewOpt.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
      {
        Decorations.MarkLegendDirty();
        foreach (Layer layer in m_layers)
        {
          layerControl1.SetLayerEditable(layer, false);
        }
        if (frmViewOpt.Layer != null)
        {
          frmViewOpt.Layer.OnViewMoving += Layer_ViewMoving;

          if (frmViewOpt.Layer != null)
          {
            frmViewOpt.Layer.OnToggleVisibility += Layer_OnToggleVisibility;
            layerControl1.ClearSelection();
            layerControl1.SelectedLayer = frmViewOpt.Layer;
          }
          // Start and End Cyclone Times on CycloneTrackLayer
          if (frmViewOpt.Layer is TrackLayer<CycloneTrack> && m_model.IsCycloneOn && m_model.Cyclone != null)
            (frmViewOpt.Layer as TrackLayer<CycloneTrack>).UpdateLables();
          // Ship track layers get the go-to-time handler and the form's shared undo/redo stack,
          // and their insertion is recorded as an "Insert Layer" undo step.
          if (frmViewOpt.Layer is EVRALIX.EFDC.ViewLayers.ShipTrackLayer shipTrackLayer)
          {
            shipTrackLayer.OnGotoShipTime += ShipTrackLayer_OnGotoShipTime;
            shipTrackLayer.UndoRedo = m_UndoRedo;
            m_UndoRedo.SaveUndoRedo(frmViewOpt.Layer, null, 0, "Insert Layer");
          }
          // Called only after a layer was actually created, so the time control is rebuilt from
          // the layer set that now includes it.
          SetTimeControlByLayerTimes();
        }
      }
    }
    #endregion
    #region AddNewLayer_Click (Layer Menu)
    #endregion
    #region OpenLayer_Click (Layer Menu)
    #endregion
    #endregion
    #region Base Data

    #endregion


    #region Selection /Information/ ReferencePoints

    // used by map control
    private void Selection_Changed(object sender, System.EventArgs e)
    {
      double totalArea = 0;
      glControl1.Invalidate();

      // Editing mode is recomputed on every selection change. In editing mode the selection is
      // pushed into the cell editor and cell info is read without fragments. Otherwise fragments
      // are read unless the mouse mode is SelctCellFragment.
      m_editing_mode = IsCellEditingMode();
      bool bGetFragment = !(m_active_mode == EVRALIX.Common.OpenGL.MouseMode.SelctCellFragment);
      if (m_editing_mode)
      {
        EditCellProperties(m_selection);

        GetCellInfo(false);
      }
      else
      {
        GetCellInfo(bGetFragment);
      }

      ControlsIC(layerControl1.SelectedLayer, m_selection.Objects.Count);

      objSelecteCells.UpdateSelectedCells(m_model, m_selection);
      objSelecteCells.BindGrid(m_model, m_selection);

      // The status label is left untouched in reference-point mode.
      if (m_active_mode != EVRALIX.Common.OpenGL.MouseMode.ReferencePoints)
      {
        if (m_selection.Count > 0)
        {
          // only check these modes because area is only defined for them
          if (m_active_mode == EVRALIX.Common.OpenGL.MouseMode.SelectObject || m_active_mode == EVRALIX.Common.OpenGL.MouseMode.Zoom)
          {
            // Only Cell objects add to the area. For example, two cells of 1500 and 2500 m² give
            // "2 objects selected. Total Area (m²): 4,000". If no selected object is a Cell, the
            // total stays 0 and the label keeps its previous text.
            foreach (object obj in m_selection.Objects)
            {
              if (obj is EVRALIX.EFDC.Cell)
              {
                totalArea += (obj as EVRALIX.EFDC.Cell).Area;
              }
            }
            if (totalArea > 0)
            {
              tsslStatusLabel.Text = String.Format("{0} objects selected.   Total Area (m²): {1:N0}", m_selection.Count, totalArea);
            }
          }
        }
        else
        {
          tsslStatusLabel.Text = "No objects found";
        }
      }
    }
    #endregion
    #region Cell Info

    private void lblCellInfo_MouseDown(object sender, MouseEventArgs e)
    {
      // Records the pointer position where the drag starts. The move handlers for the label and
      // the copy panel both offset from this point.
      m_MoveCellInfo = true;
      m_oldX = e.X;
      m_oldY = e.Y;
    }

    private void lblCellInfo_MouseUp(object sender, MouseEventArgs e)
    {
      m_MoveCellInfo = false;
    }

    public void ToggleObjectProperties(out bool result)
    {
      objEditCell.Visible = !objEditCell.Visible;
      result = objEditCell.Visible;
    }

    // mouse Move event handle for label of cell info
    private void lblCellInfo_MouseMove(object sender, MouseEventArgs e)
    {
      if (m_MoveCellInfo)
      {
        // The label shifts by the pointer's movement since the drag started. For example, m_oldX
        // 10 and e.X 15 move it 5 pixels right. Mouse coordinates are relative to the label, which
        // moves with the pointer, so the start point needs no update during the drag.
        lblCellInfo.Location = new Point(lblCellInfo.Location.X - (m_oldX - e.X), lblCellInfo.Location.Y - (m_oldY - e.Y));
        lblCellInfo.Refresh();
      }
    }

    public void CellsPropertiesUpdated(object sender, System.EventArgs e)
    {
      // Model input is pushed back only when the parent form is a frmMain; the view is refreshed
      // either way.
      frmMain main = m_parent as frmMain;

      if (main != null)
        main.UpdateModelInput(this, null);
      this.Refresh();
    }

    public void SaveLayersSettings_Event(object sender, System.EventArgs e)
    {
      // All four layout handlers share one dialog helper. The filter selects the .lys or .2dl file
      // type, and the last argument chooses load (true) or save (false).
      LayoutSettings.ShowDialog(this, m_model, "Layers Settings (*.lys)|*.lys|All Files (*.*)|*.*", false);
    }

    public void LoadLayersSettings_Event(object sender, System.EventArgs e)
    {
      LayoutSettings.ShowDialog(this, m_model, "Layers Settings (*.lys)|*.lys|All Files (*.*)|*.*", true);
    }

    public void Save2DLayout_Event(object sender, System.EventArgs e)
    {
      LayoutSettings.ShowDialog(this, m_model, "2D Layout (*.2dl)|*.2dl|All Files (*.*)|*.*", false);
    }

    public void Load2DLayout_Event(object sender, System.EventArgs e)
    {
      LayoutSettings.ShowDialog(this, m_model, "2D Layout (*.2dl)|*.2dl|All Files (*.*)|*.*", true);
    }

    // mouse move event handle for cell copy
    private void plCopyCell_MouseMove(object sender, MouseEventArgs e)
    {
      if (m_MoveCellCopy)
      {
        // This drag reuses m_oldX and m_oldY, the same start point the cell-info label drag uses.
        plCopyCell.Location = new Point(plCopyCell.Location.X - (m_oldX - e.X), plCopyCell.Location.Y - (m_oldY - e.Y));
      }
    }

    #endregion

    #region Time Control
    public void timeControl1_GlobalCheck(object sender, EventArgs e)
    {
      // This time array is built from the model's result times, base date and start time, keeping
      // the control's current Julian setting.
      TimeArray newArray = new TimeArray(m_parent, m_model.Results.Times, m_model.JsonInputData.RunControl.Timing.BaseDate, m_model.JsonInputData.RunControl.Timing.StartTime, timeControl1.TimeArray.IsJulian);
      if (timeControl1.UseGlobal)
      {
        // Both branches keep the manager's current frame index, so switching between global and
        // local time does not jump to another frame.
        int frame = m_manager.TimeIndex;
        timeControl1.SetTimeArray(m_manager, m_manager.TimeArray, frame);
      }
      else
      {
        int frame = m_manager.TimeIndex;
        timeControl1.CloneTimeArray(m_manager, newArray, frame);
        SetTimeControlByLayerTimes();
      }
      UpdateTimeFrames();
      RefreshLegend();
    }
    public void timeControl1_TimeScroll(object sender, EventArgs e)
    {
      // Ignores scroll events while an update is still in progress.
      if (m_IsInProgress)
        return;

      // In global mode the main form drives time: the control's value is passed as the sender, and
      // a null argument is replaced by EventArgs.Empty. Otherwise only this view is updated.
      if (timeControl1.UseGlobal && GotoTimeClicked != null)
      {
        GotoTimeClicked(timeControl1.Value, e ?? EventArgs.Empty);
      }
      else
      {
        UpdateTime(false, timeControl1.Value, timeControl1.Play);
      }
    }

    // for main frm controlling time
    private void OnGotoTime_Click(object sender, EventArgs e)
    {
      // The time arrives in the sender. A float is a day offset from the base date, so 1.5 means
      // base date plus 36 hours. A DateTime is used as it is. Any other type is ignored.
      if (sender is float)
      {
        float fltDays = (float)sender;

        DateTime dtTime = ((EFDC.Model)m_manager.ActiveModel).JsonInputData.RunControl.Timing.BaseDate.AddDays(fltDays);

        this.timeControl1.SetTime(dtTime);
        UpdateTime(true, dtTime, this.timeControl1.Play);
      }
      else if (sender is DateTime)
      {
        DateTime dtTime = (DateTime)sender;
        this.timeControl1.SetTime(dtTime);
        UpdateTime(true, dtTime, this.timeControl1.Play);
      }
    }
    #endregion
    #region Layer Control Event Handles

    // layer control select a layer event handle
    private void LayerControl_SelectLayer(object sender, EventArgs e)
    {
      m_viewSettings.IsAnimate = timeControl1.Play;
      // Work is done only when the selected layer actually changes. Selecting a non-overlay layer
      // that is not the editing layer puts the mouse back in Zoom mode.
      if (m_selectedlayer != layerControl1.SelectedLayer)
      {
        ControlsIC();

        // Overlay editing state is cleared first, before the newly selected layer is examined.
        Update4OverlayLayer(null);
        if (!(layerControl1.SelectedLayer is OverlayLayer))
        {
          if (layerControl1.SelectedLayer == null || layerControl1.SelectedLayer != layerControl1.EditingLayer)
          {
            ChangeMouseModeState(EVRALIX.Common.OpenGL.MouseMode.Zoom);
            tsslStatus.Text = "";
          }
        }
        m_selectedlayer = layerControl1.SelectedLayer;
      }
    }

    // layer control editing event handle
    private void LayerControlEditting(object sender, EventArgs e)
    {
      // try to convert the input sender parameter into ViewLayerPanel when possible, if not returns null
      ViewLayerPanel panel = sender as ViewLayerPanel;
      if (panel != null)
      {
        // Ship track layers skip all editing handling here.
        if (panel.EditingLayer is EVRALIX.EFDC.ViewLayers.ShipTrackLayer)
          return;

        // determine if editing layer is of layer class type "OverlayLayer"
        OverlayLayer overlay = panel.EditingLayer as OverlayLayer;
        if (overlay != null)
        {
          Update4OverlayLayer(overlay);
          glControl1.Invalidate();
        }

        EFDC_Layer layer = panel.EditingLayer as EFDC_Layer;
        // If the user declines, or the initial-conditions time is not a loaded snapshot, the layer
        // is set back to non-editable.
        if (layer != null && !IsAtInitialConditionTime)
        {
          if (System.Windows.Forms.DialogResult.Yes == DialogService.Show("Model data can only be edited at the initial conditions time.  Do you want to reset the time to the initial conditions time?", "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
          {
            if (!GoToInitialConditionTime())
            {
              DialogService.Show("The initial conditions time is not one of the loaded snapshot times, so the model data cannot be edited.", "Initial Conditions", MessageBoxButtons.OK, MessageBoxIcon.Warning);

              panel.SetLayerEditable(layer, false);
            }
          }
          else
          {
            panel.SetLayerEditable(layer, false);
          }
        }

        // This is checked after the prompt, so a layer that was reverted above does not switch the
        // view into selection mode.
        if (layer != null && layer.IsEditable)
        {
          if (layer.IsSelectable == false)
            layer.IsSelectable = true;

          ChangeMouseModeState(EVRALIX.Common.OpenGL.MouseMode.SelectObject);
          // only 2DH mode should be selectable
          ResetToolbars2DH();
        }

        ControlsIC(layerControl1.SelectedLayer, m_selection.Objects.Count);
      }
    }
    #endregion

    #region edit cell object event handle
    private void objEditCell_KeyDown(object sender, KeyEventArgs e)
    {
    }

    private void objEditCell_MouseClick(object sender, MouseEventArgs e)
    {
      objEditCell.Focus();
    }
    #endregion

    #region Drag/Drop events

    private void glControl1_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
    {
      // Only file drops are handled. Each file is first offered to m_layers, and if that returns
      // null the layer control's own loader is tried.
      if (e.Data.GetDataPresent(DataFormats.FileDrop) == false)
        return;

      Cursor.Current = Cursors.WaitCursor;
      string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
      foreach (string inputFile in files)
      {
        // Layers loaded this way are wired to PropertiesChanged, and the layer control is given
        // the updated collection.
        Layer layer = m_layers.LoadLayerFromFile(m_viewer, LayerType.NotSpecified, inputFile, _modelCoordSys, Layer_ViewExtent, false, true, null, true);
        if (layer != null)
        {
          layer.PropertiesChanged += PropertiesChanged;
          layerControl1.Layers = m_layers;
        }
        else
        {
          layerControl1.LoadLayerFromFile(inputFile, LayerType.NotSpecified);
        }
      }
      Cursor.Current = Cursors.Default;
      glControl1.Invalidate();
    }

    private void glControl1_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
    {
      e.Effect = DragDropEffects.All;
    }

    #endregion

    private void PropertiesChanged(object sender, EventArgs e)
    {
      object selectedLayer = layerControl1.SelectedLayer;
      // Snapshot time is in days since the base date; for example, 36 hours after the base date
      // gives 1.5.
      double snapshotTime = (timeControl1.Value - m_model.JsonInputData.RunControl.Timing.BaseDate).TotalDays;


      if (selectedLayer is EVRALIX.EFDC.ViewLayers.ShipTrackLayer)
      {
        var shipTrackLayer = (EVRALIX.EFDC.ViewLayers.ShipTrackLayer)layerControl1.SelectedLayer;
        // When the active track changes, the selection is cleared and the flag reset, so the
        // clearing happens once per change.
        if (shipTrackLayer.IsActiveTrackChanged)
        {
          m_selection.Clear();
          shipTrackLayer.IsActiveTrackChanged = false;
        }
        ControlsIC();
      }

      else if (selectedLayer is CompositeLayer)
      {
        // Composite layers and composite vectors rebuild their comparison data at the current
        // snapshot time.
        GetCompareModels(selectedLayer as CompositeLayer, snapshotTime);
      }
      else if (selectedLayer is CompositeVector)
      {
        GetCompareModels(selectedLayer as CompositeVector, snapshotTime);
      }
      else if (selectedLayer is EVRALIX.EFDC.ViewLayers.PropWashMeshLayer)
      {
        var washLayer = (EVRALIX.EFDC.ViewLayers.PropWashMeshLayer)layerControl1.SelectedLayer;
        BindLayerData(washLayer, snapshotTime, false);
      }
      else if (selectedLayer is EVRALIX.Common.ViewLayers.ADCPLayer)
      {
        ((EVRALIX.Common.ViewLayers.ADCPLayer)selectedLayer).UpdateTime(timeControl1.Value, m_manager.TimeArray.Tolerance);
      }
      else if (selectedLayer is EVRALIX.Common.ViewLayers.OverlayLayer)
      {
        Update4OverlayLayer(null);
      }
      // Redraws after any of the layer-specific updates above.
      glControl1.Invalidate();
    }

    private void frmView2D_Activated(object sender, EventArgs e)
    {
      glControl1.Focus();
    }

    private void btn2DHLayerControl_Click(object sender, EventArgs e)
    {
      // The toolbar button's checked state mirrors the state that ToggleLayerControl returns.
      btn2DHLayerControl.Checked = ToggleLayerControl();
    }

    private void tsb2dZoomExtent_Click(object sender, EventArgs e)
    {
      ViewFullExtent();
    }

    private void tsb2dZoomPrev_Click(object sender, EventArgs e)
    {
      ViewPrevious();
    }


  }
}
