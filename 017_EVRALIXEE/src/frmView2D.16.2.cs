#define UseCamera

#define USEGLU

using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using EVRALIX.Interfaces;
using MongoDB.Bson;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;
using Vector3 = OpenTK.Mathematics.Vector3;

namespace EVRALIX.EE
{
  public partial class frmView2D : frmBase, IFormInputUpdater
  {
    #region Handle Hydrodynamic 

    #region Select tools

    /// <summary>
    /// Toggle handler shared by buttons and menu items whose Tag holds a MouseMode value. The
    /// Checked state read here is the state before this click.
    /// </summary>
    private void btn2DHZoomRect_Click(object sender, EventArgs e)
    {
      var mode = 0;
      bool btnChecked;
      if (sender is ToolStripButton)
      {
        var button = (ToolStripButton) sender;
        mode = Convert.ToInt16(button.Tag);
        btnChecked = button.Checked;
      }
      else if (sender is ToolStripMenuItem)
      {
        var menuItem = (ToolStripMenuItem) sender;
        mode = Convert.ToInt16(menuItem.Tag);
        btnChecked = menuItem.Checked;
      }
      else
      {
        return;
      }

      // Turning a tool on unchecks every other tool first, so only one mouse mode shows as active.
      // A Tag of zero or less clears the checks without changing the mode.
      if (!btnChecked)
      {
        ResetToolStripCheck(tspView2D);
        ResetToolStripDropDownButtonCheck(btn2DHCellEdit);
        ResetToolStripDropDownButtonCheck(btn2DHSelect);
        ResetToolStripDropDownButtonCheck(btn2DHPolyTool);
        if (mode > 0) ChangeMouseModeState((MouseMode)mode);
      }
      else
      {
        // When the tool was already checked, its own mode is set again rather than falling back to
        // CellInfo, unlike the water quality handler below.
        ChangeMouseModeState((MouseMode)mode);
      }

      // Checked is flipped by hand after the mode change, so the control reflects the new state
      // even when it does not auto-check.
      if (sender is ToolStripButton) ((ToolStripButton) sender).Checked = !btnChecked;
      if (sender is ToolStripMenuItem) ((ToolStripMenuItem) sender).Checked = !btnChecked;
    }

    private void ResetToolStripCheck(ToolStrip control)
    {
      foreach (var item in control.Items)
        if (item is ToolStripButton)
        {
          var button = (ToolStripButton) item;
          // Buttons with a Tag of zero or less are not mode tools and keep their checked state.
          if (Convert.ToInt32(button.Tag) > 0) button.Checked = false;
        }
    }

    public void ResetToolStripDropDownButtonCheck(ToolStripSplitButton control)
    {
      foreach (var item in control.DropDownItems)
        if (item is ToolStripMenuItem)
          (item as ToolStripMenuItem).Checked = false;
      // An empty drop-down makes DropDownItems[0] throw. The catch leaves the split button image
      // unchanged in that case.
      try
      {
        if (control.DropDownItems[0].Image != null)
          control.Image = control.DropDownItems[0].Image;
      }
      catch
      {
      }
    }

    #endregion

    #region Polygons

#pragma warning disable IDE1006 // Naming Styles
    private void btn2DHPolyTool_ButtonClick(object sender, EventArgs e)
#pragma warning restore IDE1006 // Naming Styles
    {
      // The split button's Tag mirrors the last chosen poly submenu mode, so clicking the button
      // face repeats that action.
      btn2DHPolyTool.Tag = (int)m_poly_menu_mode;
      switch (m_poly_menu_mode)
      {
        case MouseMode.PointLocator:
          if (EnableDrawing())
            polyToolStripMenuItem_Click(sender, e);
          break;
        case MouseMode.PolygonTool:
        case MouseMode.CreatePolyline:
        case MouseMode.MovePoint:
        case MouseMode.InsertPoint:
        case MouseMode.MoveLine:
          polyToolStripMenuItem_Click(sender, e);
          break;
        case MouseMode.GeneratePolygon:
          mnu2DHGenPolygon_Click(sender, e);
          break;
        case MouseMode.GeneratePolyline:
          mnu2DHGenPolyline_Click(sender, e);
          break;
        case MouseMode.ClearPolylines:
          clearPolylinesToolStripMenuItem_Click(sender, e);
          break;
        case MouseMode.SavePolylines:
          savePolylinesToolStripMenuItem_Click(sender, e);
          break;
        case MouseMode.LoadPolylines:
          loadPolylinesToolStripMenuItem_Click(sender, e);
          break;
        default:
          // Any mode not handled above is remembered as CellInfo, so the next click on the button
          // face lands in this branch again.
          m_poly_menu_mode = MouseMode.CellInfo;
          break;
      }

      Active_Mode();
    }

    private void polyToolStripMenuItem_Click(object sender, EventArgs e)
    {
      var mode = 0;
      var btnChecked = false;
      if (sender is ToolStripButton)
      {
        var button = (ToolStripButton) sender;
        mode = Convert.ToInt16(button.Tag);
        btnChecked = button.Checked;
      }
      else if (sender is ToolStripMenuItem)
      {
        var menuItem = (ToolStripMenuItem) sender;
        mode = Convert.ToInt16(menuItem.Tag);
        btnChecked = menuItem.Checked;
      }
      else
      {
        var splitButton = sender as ToolStripSplitButton;
        if (splitButton != null)
        {
          // Clicking the poly split button face always falls back to CellInfo, so this path only
          // resets the tool state rather than entering a drawing mode.
          if (splitButton.Name == "btn2DHPolyTool")
            splitButton.Tag = MouseMode.CellInfo;
          mode = Convert.ToInt16(splitButton.Tag);
          btnChecked = false;
        }
        else
        {
          return;
        }
      }

      if (!btnChecked)
      {
        ResetToolStripCheck(tspView2D);
        ResetToolStripDropDownButtonCheck(btn2DHPolyTool);
        if (mode > 0) ChangeMouseModeState((MouseMode)mode);
      }
      else
      {
        // Clicking an already checked poly tool turns it off: the mouse returns to CellInfo and
        // the split button forgets the drawing mode.
        ChangeMouseModeState(MouseMode.CellInfo);
        btn2DHPolyTool.Tag = MouseMode.CellInfo;
      }

      if (sender is ToolStripButton) ((ToolStripButton)sender).Checked = !btnChecked;
      if (sender is ToolStripMenuItem) ((ToolStripMenuItem)sender).Checked = !btnChecked;

      // Only a menu item carries a Tag that is copied into m_poly_menu_mode; buttons and the split
      // button leave the remembered mode unchanged.
      ChangeMenuState(sender, ref m_poly_menu_mode);
      Active_Mode();
    }

    private void mnu2DHGenPolygon_Click(object sender, EventArgs e)
    {
      GeneratePolygonFromSelectedCells();
      btn2DHPolyTool.Image = btn2DHGenPolygonFromSelectedCells.Image;
      ChangeMenuState(sender, ref m_poly_menu_mode);
    }

    private void mnu2DHGenPolyline_Click(object sender, EventArgs e)
    {
      GeneratePolygonFromSelectedCells();
      btn2DHPolyTool.Image = btn2DHGenPolylineFromSelectedCells.Image;
      ChangeMenuState(sender, ref m_poly_menu_mode);
    }

    private void clearPolylinesToolStripMenuItem_Click(object sender, EventArgs e)
    {
      ResetToolStripCheck(tspView2D);
      ResetToolStripDropDownButtonCheck(btn2DHSelect);
      ResetToolStripDropDownButtonCheck(btn2DHPolyTool);
      ResetPolyTool();
      btn2DHPolyTool.Image = btn2DHClearPolylines.Image;
      ChangeMenuState(sender, ref m_poly_menu_mode);
    }

    private void loadPolylinesToolStripMenuItem_Click(object sender, EventArgs e)
    {
      ResetToolStripCheck(tspView2D);
      ResetToolStripDropDownButtonCheck(btn2DHSelect);
      ResetToolStripDropDownButtonCheck(btn2DHPolyTool);
      try
      {
        var dlg = new OpenFileDialog
        {
          Title = "Open Polygon File",
          Filter =
          "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz|All Files (*.*)|*.*"
        };
        if (ActiveModel != null)
          dlg.InitialDirectory = ActiveModel.AnalysisPath;
        else
          dlg.InitialDirectory = FolderSettings.GetWorkingFolder();
        if (dlg.ShowDialog(this) == DialogResult.OK)
        {
          LoadPolylines(dlg.FileName);
          FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
          btn2DHPolyTool.Image = btn2DHLoadPolylines.Image;
          ChangeMenuState(sender, ref m_poly_menu_mode);
        }
      }
      catch (Exception ex)
      {
        DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    private void savePolylinesToolStripMenuItem_Click(object sender, EventArgs e)
    {
      ResetToolStripCheck(tspView2D);
      ResetToolStripDropDownButtonCheck(btn2DHSelect);
      ResetToolStripDropDownButtonCheck(btn2DHPolyTool);
      SavePolylines();
      btn2DHPolyTool.Image = btn2DHSavePolylines.Image;
      ChangeMenuState(sender, ref m_poly_menu_mode);
    }

    #endregion

    #endregion

    #region Handle Water Quality

    #region Select tools

    private void stbZoomRect_Click(object sender, EventArgs e)
    {
      var mode = 0;
      bool btnChecked;
      if (sender is ToolStripButton)
      {
        var button = (ToolStripButton) sender;
        mode = Convert.ToInt16(button.Tag);
        btnChecked = button.Checked;
      }
      else if (sender is ToolStripMenuItem)
      {
        var menuItem = (ToolStripMenuItem) sender;
        mode = Convert.ToInt16(menuItem.Tag);
        btnChecked = menuItem.Checked;
      }
      else
      {
        return;
      }

      if (!btnChecked)
      {
        ResetToolStripCheck(tspView2D);
        ResetToolStripDropDownButtonCheck(btn2DHCellEdit);
        ResetToolStripDropDownButtonCheck(btn2DHSelect);
        ResetToolStripDropDownButtonCheck(btn2DHPolyTool);
        if (mode > 0) ChangeMouseModeState((MouseMode)mode);
      }
      else
      {
        // Unchecking a water quality tool always returns the mouse to CellInfo.
        ChangeMouseModeState(MouseMode.CellInfo);
      }

      if (sender is ToolStripButton) ((ToolStripButton) sender).Checked = !btnChecked;
      if (sender is ToolStripMenuItem) ((ToolStripMenuItem) sender).Checked = !btnChecked;
    }

    #endregion

    #region Select menu button click methods

    /// <summary>
    /// Used by the select split button and its items. A split button click keeps the current icon
    /// and is always treated as unchecked, so it re-enters its Tag mode.
    /// </summary>
    private void tsmnuSelectObject_Click(object sender, EventArgs e)
    {
      var mode = 0;
      var btnChecked = false;
      Image icon = null;

      if (sender is ToolStripButton)
      {
        var button = (ToolStripButton) sender;
        mode = Convert.ToInt16(button.Tag);
        btnChecked = button.Checked;
        icon = button.Image;
      }
      else if (sender is ToolStripMenuItem)
      {
        var menuItem = (ToolStripMenuItem) sender;
        mode = Convert.ToInt16(menuItem.Tag);
        btnChecked = menuItem.Checked;
        icon = menuItem.Image;
      }
      else if (sender is ToolStripSplitButton)
      {
        var splitButton = (ToolStripSplitButton) sender;
        mode = Convert.ToInt16(splitButton.Tag);
        icon = splitButton.Image;
        btnChecked = false;
      }
      else
      {
        return;
      }

      if (!btnChecked)
      {
        ResetToolStripCheck(tspView2D);
        ResetToolStripDropDownButtonCheck(btn2DHSelect);
        ResetToolStripDropDownButtonCheck(btn2DHPolyTool);
        btn2DHSelect.Image = icon;
        if (mode > 0) ChangeMouseModeState((MouseMode)mode);
        // Entering a select mode resets the poly split button so that its face click no longer
        // repeats a drawing action.
        btn2DHPolyTool.Tag = MouseMode.CellInfo;
        btn2DHPolyTool.Image = Properties.Resources._120;
      }
      else
      {
        ChangeMouseModeState(MouseMode.CellInfo);
      }

      if (sender is ToolStripButton) ((ToolStripButton) sender).Checked = !btnChecked;
      if (sender is ToolStripMenuItem) ((ToolStripMenuItem) sender).Checked = !btnChecked;
      ChangeMenuState(sender, ref m_2dh_select_menu_mode);
    }

    private void tsmnuPolylineFile_Click(object sender, EventArgs e)
    {
      try
      {
        var dlg = new OpenFileDialog
        {
          Title = "Open Polygon File",
          Filter =
          "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz|All Files (*.*)|*.*"
        };
        if (ActiveModel != null)
          dlg.InitialDirectory = ActiveModel.AnalysisPath;
        else
          dlg.InitialDirectory = FolderSettings.GetWorkingFolder();
        if (dlg.ShowDialog(this) == DialogResult.OK)
        {
          SelectByPolylineFile(dlg.FileName);
          FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
          btn2DHSelect.Image = btn2DHCrossingPolylineFile.Image;
          ChangeMenuState(sender, ref m_2dh_select_menu_mode);
        }
      }
      catch (Exception ex)
      {
        DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    private void tsmnuSelectFile_Click(object sender, EventArgs e)
    {
      try
      {
        var dlg = new OpenFileDialog
        {
          Title = "Open Polygon File",
          Filter =
          "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz"
        };
        if (ActiveModel != null)
          dlg.InitialDirectory = ActiveModel.AnalysisPath;
        else
          dlg.InitialDirectory = FolderSettings.GetWorkingFolder();
        if (dlg.ShowDialog(this) == DialogResult.OK)
        {
          SelectByPolygonFile(dlg.FileName);
          FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
          btn2DHSelect.Image = btn2DHInsidePolygonFile.Image;
          ChangeMenuState(sender, ref m_2dh_select_menu_mode);
        }
      }
      catch (Exception ex)
      {
        DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    private void mnu2DHPointFile_Click(object sender, EventArgs e)
    {
      try
      {
        var dlg = new OpenFileDialog
        {
          Title = "Open XYZ File",
          Filter = "Point Scatter (XYZ) Data (*.xyz, *.p2d, *.txt, *.dat)|*.xyz;*.p2d;*.txt;*.dat|All Files (*.*)|*.*"
        };
        if (ActiveModel != null)
          dlg.InitialDirectory = ActiveModel.AnalysisPath;
        else
          dlg.InitialDirectory = FolderSettings.GetWorkingFolder();
        if (dlg.ShowDialog(this) == DialogResult.OK)
        {
          SelectByXyzFile(dlg.FileName);
          FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
          btn2DHSelect.Image = btn2DHPointFile.Image;
          ChangeMenuState(sender, ref m_2dh_select_menu_mode);
          glControl1.Invalidate();
        }
      }
      catch (Exception ex)
      {
        DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Only menu items update the remembered mode; clicks from buttons or split buttons leave it
    /// unchanged.
    /// </summary>
    private void ChangeMenuState(object sender, ref MouseMode mode)
    {
      var iMode = 0;
      if (sender is ToolStripMenuItem)
      {
        iMode = Convert.ToInt16(((ToolStripMenuItem) sender).Tag);
        mode = (MouseMode)iMode;
      }
    }

    private void usingCriteriaToolStripMenuItem_Click(object sender, EventArgs e)
    {
      float[] arr = null;
      var name = string.Empty;
      var model = ActiveModel;
      var layer = SelectedLayer;
      if (layer is EE_Surface)
      {
        var eesurface = layer as EE_Surface;
        arr = eesurface.Data;
        name = eesurface.Name;
      }

      // The handler is detached while the dialog edits the selection so intermediate changes do
      // not fire it. It runs once on OK and is reattached on every path.
      m_selection.OnChanged -= Selection_Changed;
      var frm = new frmCellSelect(model, m_selection, arr, name, m_manager.TimeIndex);
      SetControlCenter(frm);
      if (frm.ShowDialog(this) == DialogResult.OK)
      {
        Selection_Changed(this, EventArgs.Empty);
        Refresh();
        btn2DHSelect.Image = btn2DHCriteriaSelect.Image;
        ChangeMenuState(sender, ref m_2dh_select_menu_mode);
      }

      // Reattaching also runs after Cancel, otherwise selection changes would stop reaching the
      // view.
      m_selection.OnChanged += Selection_Changed;
    }

    private void showSelectedCellsToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (sender is ToolStripMenuItem)
      {
        var item = (ToolStripMenuItem) sender;
        // The item's Checked value before this click is inverted to decide whether cells are shown
        // or hidden.
        ShowSelectedCells(!item.Checked);
        btn2DHSelect.Image = btn2DHShowSelectedCells.Image;
        ChangeMenuState(sender, ref m_2dh_select_menu_mode);
      }
    }

    private void invertSelectionToolStripMenuItem_Click(object sender, EventArgs e)
    {
      InvertSelection();
      btn2DHSelect.Image = btn2DHInvertSelection.Image;
      ChangeMenuState(sender, ref m_2dh_select_menu_mode);
    }

    private void tsmnuClearSelection_Click(object sender, EventArgs e)
    {
      ClearSelection();
      btn2DHSelect.Image = btn2DHClearSelection.Image;
      ChangeMenuState(sender, ref m_2dh_select_menu_mode);
    }

    private void tsmnuSaveSelection_Click(object sender, EventArgs e)
    {
      var model = ActiveModel;
      var selection = Selection;
      try
      {
        var sfd = new SaveFileDialog
        {
          Title = "Save Selection Set",
          Filter = "Selection Set (*.sel)|*.sel|All Files (*.*)|*.*"
        };
        if (ActiveModel != null)
          sfd.InitialDirectory = ActiveModel.AnalysisPath;
        else
          sfd.InitialDirectory = FolderSettings.GetWorkingFolder();
        if (sfd.ShowDialog(this) == DialogResult.OK)
        {
          // The extension is forced to .sel even when the user typed another one or picked All
          // Files.
          Selection.SaveSelection(Path.ChangeExtension(sfd.FileName, ".sel"));
          FolderSettings.SetWorkingFolder(Path.GetDirectoryName(sfd.FileName));
          btn2DHSelect.Image = btn2DHSaveSelection.Image;
          ChangeMenuState(sender, ref m_2dh_select_menu_mode);
        }
      }
      catch (Exception ex)
      {
        DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    private void tsmnuLoadSelection_Click(object sender, EventArgs e)
    {
      var model = ActiveModel;
      var selection = Selection;
      try
      {
        var ofd = new OpenFileDialog
        {
          Title = "Load Selection Set",
          Filter = "Selection Set (*.sel)|*.sel|All Files (*.*)|*.*"
        };
        if (ActiveModel != null)
          ofd.InitialDirectory = ActiveModel.AnalysisPath;
        else
          ofd.InitialDirectory = FolderSettings.GetWorkingFolder();
        if (ofd.ShowDialog(this) == DialogResult.OK)
        {
          // The selection is bound to the active model before loading so the file resolves against
          // the current grid.
          Selection.Model = ActiveModel;
          // Change events are muted while loading, so the file's many cell changes do not each
          // redraw the view. The single Invalidate after loading repaints once.
          m_selection.OnChanged -= Selection_Changed;
          Selection.LoadSelection(ofd.FileName);
          m_selection.OnChanged += Selection_Changed;
          glControl1.Invalidate();
          FolderSettings.SetWorkingFolder(Path.GetDirectoryName(ofd.FileName));
          btn2DHSelect.Image = btn2DHLoadSelection.Image;
          ChangeMenuState(sender, ref m_2dh_select_menu_mode);
        }
      }
      catch (Exception ex)
      {
        DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    #endregion

    #region cell properties button click

    private void mnuViewCellProperties_Click(object sender, EventArgs e)
    {
      var mode = 0;
      bool btnChecked;
      Image icon = null;
      // All plain toolbar buttons are unchecked before the sender is examined, including for
      // CellInfo.
      ResetToolStripCheck(tspView2D);

      if (sender is ToolStripButton)
      {
        var button = (ToolStripButton) sender;
        mode = Convert.ToInt16(button.Tag);
        btnChecked = button.Checked;
        icon = button.Image;
      }
      else if (sender is ToolStripMenuItem)
      {
        var menuItem = (ToolStripMenuItem) sender;
        mode = Convert.ToInt16(menuItem.Tag);
        btnChecked = menuItem.Checked;
        icon = menuItem.Image;
      }
      else if (sender is ToolStripSplitButton)
      {
        var splitButton = (ToolStripSplitButton) sender;
        mode = Convert.ToInt16(splitButton.Tag);
        icon = splitButton.Image;
        btnChecked = false;
      }
      else
      {
        return;
      }

      if (mode == (int)MouseMode.CellInfo)
      {
        btn2DHCellEdit.Image = btn2DHCellInfo.Image;
        ChangeMouseModeState(MouseMode.CellInfo);
      }
      else
      {
        // Edit modes other than CellInfo switch only when TimeIndex is 0; at any other time step
        // the mode and icon stay unchanged, and only the item's check is toggled.
        if (m_manager.TimeIndex == 0)
        {
          ResetToolStripDropDownButtonCheck(btn2DHCellEdit);
          btn2DHCellEdit.Image = icon;
          ChangeMouseModeState((MouseMode)mode);
        }

        if (sender is ToolStripButton) ((ToolStripButton) sender).Checked = !btnChecked;
        if (sender is ToolStripMenuItem) ((ToolStripMenuItem) sender).Checked = !btnChecked;
      }

      ChangeMenuState(sender, ref m_2dh_cell_edit_mode);
    }

    private void modifySelectedCellsToolStripMenuItem_Click(object sender, EventArgs e)
    {
      var model = ActiveModel;
      var selection = Selection;
      // modify Opt
      object obj = SelectedLayer;
      object layerParam = null;
      // Only an EFDC_Layer supplies a parameter ID; any other layer passes null so the dialog
      // opens without a preselected parameter.
      if (obj is EFDC_Layer)
        layerParam = (obj as EFDC_Layer).Parameter.ID;
      var frm = new frmSelectOpt(model, selection, layerParam, m_parent);
      frm.OnDataUpdated += CellsPropertiesUpdated;
      Utilities.SetControlCenter(this, frm);
      if (frm.ShowDialog(this) == DialogResult.OK)
      {
        // The view is redrawn and the manager data reloaded only on OK; a cancelled dialog leaves
        // both as they were.
        Refresh();
        m_manager.RefreshData();
        btn2DHCellEdit.Image = btn2DHModifySelectedCells.Image;
        ChangeMenuState(sender, ref m_2dh_cell_edit_mode);
      }
    }

    private void mnuDeleteSelectedValues_Click(object sender, EventArgs e)
    {
      DeleteSelectedValues();
      btn2DHCellEdit.Image = btn2DHDeleteSelectedValues.Image;
      ChangeMenuState(sender, ref m_2dh_cell_edit_mode);
    }

    private void mnuFillMissing_Click(object sender, EventArgs e)
    {
      FillMissingValues();
      btn2DHCellEdit.Image = btn2DHFillMissingValues.Image;
      ChangeMenuState(sender, ref m_2dh_cell_edit_mode);
    }

    #endregion

    #endregion
  }
}
