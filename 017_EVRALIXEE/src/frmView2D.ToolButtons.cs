/*
 * Toolbar and menu click handlers for the 2D view switch the mouse interaction mode and keep the
 * check marks and split-button images of the view's tools consistent. Each mode handler reads the
 * mode number from the clicked item's Tag and reads its Checked state from before the click, then
 * updates the mode and flips that item's check mark itself. The polygon split button replays
 * whichever polygon action is stored in m_poly_menu_mode, and the selection menu toggles whether
 * selected cells are shown.
 */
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

    private void btn2DHZoomRect_Click(object sender, EventArgs e)
    {
      var mode = 0;
      bool btnChecked;
      if (sender is ToolStripButton)
      {
        var button = (ToolStripButton) sender;
        // Convert.ToInt16 turns a null Tag into 0 and throws on a non-numeric Tag.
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

      // Activating an unchecked tool first clears every other tool's check mark, so only one tool
      // appears active; a Tag of 0 only clears the marks and leaves the mode unchanged.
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
        ChangeMouseModeState((MouseMode)mode);
      }

      // The handler flips the check mark only after the mode has been changed, because btnChecked
      // must hold the state from before the click.
      if (sender is ToolStripButton) ((ToolStripButton) sender).Checked = !btnChecked;
      if (sender is ToolStripMenuItem) ((ToolStripMenuItem) sender).Checked = !btnChecked;
    }

    /// <summary>
    /// Unchecks every menu item under the split button and gives the button the first item's image
    /// again.
    /// </summary>
    public void ResetToolStripDropDownButtonCheck(ToolStripSplitButton control)
    {
      foreach (var item in control.DropDownItems)
        if (item is ToolStripMenuItem)
          (item as ToolStripMenuItem).Checked = false;
      // If the drop-down is empty, indexing item 0 throws, and the empty catch leaves the button's
      // image unchanged.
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
      // The remembered mode is written into the Tag before the same sender is forwarded, so the
      // forwarded handler gets a sender whose Tag matches that mode.
      btn2DHPolyTool.Tag = (int)m_poly_menu_mode;
      switch (m_poly_menu_mode)
      {
        case MouseMode.PointLocator:
          // The point locator is forwarded only when EnableDrawing returns true.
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
          // An unrecognised remembered mode falls back to CellInfo, and nothing is forwarded.
          m_poly_menu_mode = MouseMode.CellInfo;
          break;
      }

      // Runs after every case, including the fallback.
      Active_Mode();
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
        // Unlike the hydrodynamic handler, unchecking here always falls back to CellInfo instead
        // of passing the Tag mode again.
        ChangeMouseModeState(MouseMode.CellInfo);
      }

      if (sender is ToolStripButton) ((ToolStripButton) sender).Checked = !btnChecked;
      if (sender is ToolStripMenuItem) ((ToolStripMenuItem) sender).Checked = !btnChecked;
    }

    #endregion
    #region Select menu button click methods
    private void showSelectedCellsToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (sender is ToolStripMenuItem)
      {
        var item = (ToolStripMenuItem) sender;
        // The menu item's current Checked state is negated and passed on as the new show or hide
        // choice.
        ShowSelectedCells(!item.Checked);
        btn2DHSelect.Image = btn2DHShowSelectedCells.Image;
        // The selection split button takes this item's image, and the selection menu state is
        // updated through m_2dh_select_menu_mode, which is passed by reference.
        ChangeMenuState(sender, ref m_2dh_select_menu_mode);
      }
    }

    #endregion
    #region cell properties button click
    #endregion

    #endregion
  }
}
