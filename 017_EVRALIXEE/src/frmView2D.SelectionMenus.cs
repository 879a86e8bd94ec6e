/*
 * Handles the 2D view's toolstrip commands for polylines and polygons, cell selection, cell
 * editing, time frames and control management. The tool handlers read the clicked item's Tag as a
 * MouseMode, its Checked flag and its Image. They clear competing check marks, switch the mouse
 * mode and copy the item's image onto its group's drop-down button so the button shows the last
 * command used. Each handler ends by passing the clicked item and its group's state field
 * (m_poly_menu_mode, m_2dh_select_menu_mode, m_2dh_cell_edit_mode or m_2dh_other_mode) by
 * reference to ChangeMenuState. The file commands open their dialog in the active model's
 * AnalysisPath, or the saved working folder when no model is loaded, store the chosen file's
 * folder afterwards, and show any exception as an error dialog.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using OpenTK.Mathematics;
using Color = System.Drawing.Color;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    public partial class frmView2D : frmBase, EVRALIX.Interfaces.IFormInputUpdater, IView2DLayoutHost, IViewLayoutHost, IView2DLayerFactory, IViewLayerFactory
    {
        #region Polygon Creation

        /// <summary>
        /// Toggles a polyline/polygon drawing tool. The sender can be a plain button, a menu item
        /// or the split button itself, and each is read separately because they share no common
        /// Checked property. A Tag of null converts to 0, and mode 0 clears the other tools without
        /// changing the mouse mode.
        /// </summary>
        private void polyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Mouse mode taken from the sender's Tag; stays 0 for senders that carry none.
            int mode = 0;
            // True when the item was already checked, so this click turns the tool off.
            bool inspecting = false;
            Image btnImage = null;

            if (sender is ToolStripButton)
            {
                ToolStripButton button = (ToolStripButton)sender;
                mode = System.Convert.ToInt16(button.Tag);
                inspecting = button.Checked;
                btnImage = button.Image;
            }
            else if (sender is ToolStripMenuItem)
            {
                ToolStripMenuItem button = (ToolStripMenuItem)sender;
                mode = System.Convert.ToInt16(button.Tag);
                inspecting = button.Checked;
                btnImage = button.Image;
            }
            else if (sender is ToolStripSplitButton)
            {
                // The split button has no Checked state, so a click on its face is always treated
                // as turning a tool on.
                ToolStripSplitButton button = sender as ToolStripSplitButton;
                //initial button is polytool, rename it
                if (button.Name == "btn2DHPolyTool")
                {
                    // The drop-down's Tag is forced to inspect here, so a click on its face uses
                    // the inspect mode rather than whatever Tag it held before.
                    button.Tag = MouseMode.inspect;
                }
                mode = System.Convert.ToInt16(button.Tag);
                inspecting = false;

            }
            else
            {
                return;
            }


            // Turning a tool on: every other check mark in the view strip and in this drop-down is
            // cleared first, so only one tool appears active.
            if (!inspecting)
            {
                ResetToolStripCheck(tspView2D);
                ResetToolStripDropDownButtonCheck(btn2DHPolyTool);
                if (btnImage != null) { this.btn2DHPolyTool.Image = btnImage; }

                if (mode > 0)
                {
                    ChangeMouseModeState((MouseMode)mode);
                }
            }
            else
            {
                // Turning the tool off returns the view to plain inspection and restores the
                // drop-down's default icon, replacing the image of the tool that was just
                // released.
                ChangeMouseModeState(MouseMode.inspect);

                //set icon back to normal
                Icons.Bind(this, (btn2DHPolyTool, "polyline-tool"));
            }
            //Are we checking or unchecking?
            if (sender is ToolStripButton) { ((ToolStripButton)sender).Checked = !inspecting; }
            // The checked state is flipped only for buttons and menu items; the split button keeps
            // no check mark.
            if (sender is ToolStripMenuItem) { ((ToolStripMenuItem)sender).Checked = !inspecting; }
            ChangeMenuState(sender, ref m_poly_menu_mode);
        }

        /// <summary>
        /// Builds a shape from the selected cells and shows the polygon image on the tool
        /// drop-down. It makes the same generation call as mnu2DHGenPolyline_Click; only the image
        /// differs.
        /// </summary>
        private void mnu2DHGenPolygon_Click(object sender, EventArgs e)
        {
            GeneratePolygonFromSelectedCells();
            btn2DHPolyTool.Image = this.btn2DHGenPolygonFromSelectedCells.Image;
            ChangeMenuState(sender, ref m_poly_menu_mode);
        }

        /// <summary>
        /// Same GeneratePolygonFromSelectedCells call as the polygon command, but the drop-down
        /// shows the polyline image.
        /// </summary>
        private void mnu2DHGenPolyline_Click(object sender, EventArgs e)
        {
            GeneratePolygonFromSelectedCells();
            btn2DHPolyTool.Image = this.btn2DHGenPolylineFromSelectedCells.Image;
            ChangeMenuState(sender, ref m_poly_menu_mode);
        }

        /// <summary>
        /// Clears check marks on both the selection and poly tool drop-downs before ResetPolyTool,
        /// so no drawing or selection tool stays marked after the polylines are removed.
        /// </summary>
        private void clearPolylinesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ResetToolStripCheck(tspView2D);
            ResetToolStripDropDownButtonCheck(btn2DHSelect);
            ResetToolStripDropDownButtonCheck(btn2DHPolyTool);
            ResetPolyTool();
            btn2DHPolyTool.Image = this.btn2DHClearPolylines.Image;
            ChangeMenuState(sender, ref m_poly_menu_mode);
        }

        /// <summary>
        /// Loads polylines from an overlay file chosen by the user. The check marks are cleared
        /// before the dialog opens, so they are gone even if the user cancels.
        /// </summary>
        private void loadPolylinesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ResetToolStripCheck(tspView2D);
            ResetToolStripDropDownButtonCheck(btn2DHSelect);
            ResetToolStripDropDownButtonCheck(btn2DHPolyTool);
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Title = "Open Polygon File";
                dlg.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz|All Files (*.*)|*.*";
                // The model's analysis folder takes priority; the saved working folder is used
                // only when no model is active.
                if (ActiveModel != null) { dlg.InitialDirectory = ActiveModel.AnalysisPath; }
                else { dlg.InitialDirectory = FolderSettings.GetWorkingFolder(""); }

                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // The working folder, image and menu state change only after LoadPolylines
                    // returns, so a file that fails to load leaves them as they were and goes to
                    // the catch.
                    LoadPolylines(dlg.FileName);
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
                    btn2DHPolyTool.Image = this.btn2DHLoadPolylines.Image;
                    ChangeMenuState(sender, ref m_poly_menu_mode);
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Clears the selection and poly tool check marks, saves the current polylines, and shows
        /// the save image on the poly tool drop-down.
        /// </summary>
        private void savePolylinesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ResetToolStripCheck(tspView2D);
            ResetToolStripDropDownButtonCheck(btn2DHSelect);
            ResetToolStripDropDownButtonCheck(btn2DHPolyTool);
            SavePolylines();
            btn2DHPolyTool.Image = this.btn2DHSavePolylines.Image;
            ChangeMenuState(sender, ref m_poly_menu_mode);
        }
        #endregion
        #region Zoom To Rectangle
        #endregion

        #region Selection

        /// <summary>
        /// Toggles a cell selection tool, reading Tag, Checked and Image from the sender in the
        /// same way as polyToolStripMenuItem_Click. Picking a selection tool also puts the poly
        /// tool drop-down back to inspect, so the two drop-downs never both hold an active tool.
        /// </summary>
        private void tsmnuSelectObject_Click(object sender, EventArgs e)
        {
            int mode = 0;
            bool selecting = false;
            Image btnImage = null;

            if (sender is ToolStripButton)
            {
                ToolStripButton button = (ToolStripButton)sender;
                mode = System.Convert.ToInt16(button.Tag);
                selecting = button.Checked;
                btnImage = button.Image;
            }
            else if (sender is ToolStripMenuItem)
            {
                ToolStripMenuItem button = (ToolStripMenuItem)sender;
                mode = System.Convert.ToInt16(button.Tag);
                selecting = button.Checked;
                btnImage = button.Image;
            }
            else if (sender is ToolStripSplitButton)
            {
                ToolStripSplitButton button = (ToolStripSplitButton)sender;
                mode = System.Convert.ToInt16(button.Tag);
                btnImage = button.Image;
                // Split-button clicks cannot uncheck a tool, so they always go down the activate
                // path.
                selecting = false; //Coming from split button, so should always be false
            }
            else
            {
                return;
            }

            if (!selecting)
            {
                ResetToolStripCheck(tspView2D);
                ResetToolStripDropDownButtonCheck(btn2DHSelect);
                ResetToolStripDropDownButtonCheck(btn2DHPolyTool);

                // The selection drop-down takes the clicked item's image. For a split-button
                // sender this is its own image.
                this.btn2DHSelect.Image = btnImage;

                if (mode > 0)
                {
                    ChangeMouseModeState((MouseMode)mode);
                }
                // Puts the poly tool back to its inspect Tag and default icon, so a later click on
                // its face does not restart the last drawing tool.
                this.btn2DHPolyTool.Tag = MouseMode.inspect;
                Icons.Bind(this, (this.btn2DHPolyTool, "polyline-tool"));
            }
            else
            {
                // Unchecking a selection tool returns the mouse to inspect mode; the drop-down
                // images are left unchanged.
                ChangeMouseModeState(MouseMode.inspect);
            }
            //Are we checking or unchecking?
            if (sender is ToolStripButton) { ((ToolStripButton)sender).Checked = !selecting; }
            if (sender is ToolStripMenuItem) { ((ToolStripMenuItem)sender).Checked = !selecting; }
            ChangeMenuState(sender, ref m_2dh_select_menu_mode);
        }

        /// <summary>
        /// Selects cells crossed by the polylines in a chosen overlay file, then shows the crossing
        /// image on the selection drop-down.
        /// </summary>
        private void tsmnuPolylineFile_Click(object sender, System.EventArgs e)
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Title = "Open Polygon File";
                dlg.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz|All Files (*.*)|*.*";
                if (ActiveModel != null) { dlg.InitialDirectory = ActiveModel.AnalysisPath; }
                else { dlg.InitialDirectory = FolderSettings.GetWorkingFolder(""); }

                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    SelectByPolylineFile(dlg.FileName);
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
                    btn2DHSelect.Image = this.btn2DHCrossingPolylineFile.Image;
                    ChangeMenuState(sender, ref m_2dh_select_menu_mode);
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Selects cells inside the polygons of a chosen overlay file. This filter lists only
        /// overlay extensions, with no All Files entry.
        /// </summary>
        private void tsmnuSelectFile_Click(object sender, System.EventArgs e)
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Title = "Open Polygon File";
                dlg.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz";
                if (ActiveModel != null) { dlg.InitialDirectory = ActiveModel.AnalysisPath; }
                else { dlg.InitialDirectory = FolderSettings.GetWorkingFolder(""); }

                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    SelectByPolygonFile(dlg.FileName);
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
                    btn2DHSelect.Image = this.btn2DHInsidePolygonFile.Image;
                    ChangeMenuState(sender, ref m_2dh_select_menu_mode);
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Selects cells from an XYZ point file. The GL control is invalidated afterwards so the
        /// new selection is drawn.
        /// </summary>
        private void mnu2DHPointFile_Click(object sender, System.EventArgs e)
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Title = "Open XYZ File";
                dlg.Filter = "Point Scatter (XYZ) Data (*.xyz, *.p2d, *.txt, *.dat)|*.xyz;*.p2d;*.txt;*.dat|All Files (*.*)|*.*";
                if (ActiveModel != null) { dlg.InitialDirectory = ActiveModel.AnalysisPath; }
                else { dlg.InitialDirectory = FolderSettings.GetWorkingFolder(""); }

                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    SelectByXyzFile(dlg.FileName);
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
                    btn2DHSelect.Image = this.btn2DHPointFile.Image;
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
        /// Opens the criteria selection dialog on the shared selection. If the selected layer is an
        /// EE_Surface, its data array and name are passed so criteria can test its values;
        /// otherwise data stays null and the name empty.
        /// </summary>
        private void usingCriteriaToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            float[] data = null;
            string layer_name = string.Empty;
            var model = ActiveModel;
            if (this.SelectedLayer is EE_Surface)
            {
                var surface = this.SelectedLayer as EE_Surface;
                data = surface.Data;
                layer_name = surface.Name;
            }

            // Detached while the dialog edits m_selection, so its changes do not raise
            // Selection_Changed one at a time.
            m_selection.OnChanged -= this.Selection_Changed;
            var frm = new frmCellSelect(model, m_selection, data, layer_name, m_manager.TimeIndex);
            SetControlCenter(frm);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // Raises the selection change once, by hand, only when the dialog is accepted.
                this.Selection_Changed(this, EventArgs.Empty);
                this.Refresh();
                this.btn2DHSelect.Image = this.btn2DHCriteriaSelect.Image;
                ChangeMenuState(sender, ref m_2dh_select_menu_mode);
            }
            // Reattached whatever the dialog result, so later selection changes reach the view
            // again.
            m_selection.OnChanged += this.Selection_Changed;
        }

        /// <summary>
        /// Inverts the current selection and shows the invert image on the selection drop-down.
        /// </summary>
        private void invertSelectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            InvertSelection();
            this.btn2DHSelect.Image = this.btn2DHInvertSelection.Image;
            ChangeMenuState(sender, ref m_2dh_select_menu_mode);
        }

        /// <summary>
        /// Clears the selection and shows the clear image on the selection drop-down.
        /// </summary>
        private void tsmnuClearSelection_Click(object sender, System.EventArgs e)
        {
            ClearSelection();
            this.btn2DHSelect.Image = this.btn2DHClearSelection.Image;
            ChangeMenuState(sender, ref m_2dh_select_menu_mode);
        }

        /// <summary>
        /// Writes the current selection set to a file. The model and selection locals are read but
        /// not used in the rest of the method.
        /// </summary>
        private void tsmnuSaveSelection_Click(object sender, System.EventArgs e)
        {
            var model = ActiveModel;
            var sel = Selection;


            try
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Title = "Save Selection Set";
                dlg.Filter = "Selection Set (*.sel)|*.sel|All Files (*.*)|*.*";
                if (ActiveModel != null) { dlg.InitialDirectory = ActiveModel.AnalysisPath; }
                else { dlg.InitialDirectory = FolderSettings.GetWorkingFolder(""); }

                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // The extension is always replaced with .sel, so a name typed as "run1.txt" is
                    // saved as "run1.sel".
                    Selection.SaveSelection(Path.ChangeExtension(dlg.FileName, ".sel"));
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
                    this.btn2DHSelect.Image = this.btn2DHSaveSelection.Image;
                    ChangeMenuState(sender, ref m_2dh_select_menu_mode);
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Reads a selection set from a file into the shared selection and redraws the GL view.
        /// </summary>
        private void tsmnuLoadSelection_Click(object sender, System.EventArgs e)
        {
            var model = ActiveModel;
            var sel = Selection;

            try
            {

                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Title = "Load Selection Set";
                dlg.Filter = "Selection Set (*.sel)|*.sel|All Files (*.*)|*.*";
                if (ActiveModel != null) { dlg.InitialDirectory = ActiveModel.AnalysisPath; }
                else { dlg.InitialDirectory = FolderSettings.GetWorkingFolder(""); }

                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    //only if we successfully load the selection should we change the model, set it and notify subscribers
                    Selection.Model = ActiveModel;
                    // Change notifications are paused during the load. The finally reattaches the
                    // handler even if LoadSelection throws; the exception then reaches the outer
                    // catch, which skips the redraw and folder update.
                    m_selection.OnChanged -= Selection_Changed;
                    try { Selection.LoadSelection(dlg.FileName); }
                    finally { m_selection.OnChanged += this.Selection_Changed; }

                    glControl1.Invalidate();

                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
                    this.btn2DHSelect.Image = this.btn2DHLoadSelection.Image;
                    ChangeMenuState(sender, ref m_2dh_select_menu_mode);
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Cell Editing
        /// <summary>
        /// Chooses a cell inspection or editing mode. Check marks in the view strip are cleared
        /// before the sender type is tested, so even an unrecognised sender clears them.
        /// </summary>
        private void mnuViewCellProperties_Click(object sender, EventArgs e)
        {
            int mode = 0;
            bool inspecting = false;
            Image btnImage = null;

            ResetToolStripCheck(tspView2D);

            if (sender is ToolStripButton)
            {
                ToolStripButton button = (ToolStripButton)sender;
                mode = System.Convert.ToInt16(button.Tag);
                inspecting = button.Checked;
                btnImage = button.Image;
            }
            else if (sender is ToolStripMenuItem)
            {
                ToolStripMenuItem button = (ToolStripMenuItem)sender;
                mode = System.Convert.ToInt16(button.Tag);
                inspecting = button.Checked;
                btnImage = button.Image;
            }
            else if (sender is ToolStripSplitButton)
            {
                ToolStripSplitButton button = (ToolStripSplitButton)sender;
                mode = System.Convert.ToInt16(button.Tag);
                btnImage = button.Image;
                inspecting = false; //Coming from split button, so should always be false
            }
            else
            {
                return;
            }


            // A Tag value of 3 switches the cell edit drop-down to the cell-info image and returns
            // to inspect mode. It skips the initial-condition check and does not change any check
            // mark.
            if (mode == 3)
            {
                this.btn2DHCellEdit.Image = this.btn2DHCellInfo.Image;
                ChangeMouseModeState(MouseMode.inspect);
            }
            else
            {
                // Other edit modes switch the mouse mode and drop-down image only while the view
                // is at the initial-condition time. Away from that time, only the sender's check
                // mark below changes.
                if (IsAtInitialConditionTime)
                {
                    ResetToolStripDropDownButtonCheck(btn2DHCellEdit);

                    this.btn2DHCellEdit.Image = btnImage;
                    ChangeMouseModeState((MouseMode)mode);
                }
                //Are we checking or unchecking?
                if (sender is ToolStripButton) { ((ToolStripButton)sender).Checked = !inspecting; }
                if (sender is ToolStripMenuItem) { ((ToolStripMenuItem)sender).Checked = !inspecting; }
            }
            ChangeMenuState(sender, ref m_2dh_cell_edit_mode);
        }


        /// <summary>
        /// Opens the dialog that changes properties of the selected cells. When the editing layer
        /// is an EFDC_Layer, its parameter ID is passed so the dialog can start on that parameter;
        /// otherwise null is passed.
        /// </summary>
        private void modifySelectedCellsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            var model = ActiveModel;
            var sel = Selection;
            var editing_layer = this.EditingLayer;

            object param_id = null;
            if (editing_layer is EFDC_Layer) { param_id = (editing_layer as EFDC_Layer).Parameter.ID; }

            frmSelectOpt frm = new frmSelectOpt(model, sel, param_id, m_parent);
            // Lets the dialog report data updates back to the view while it is still open.
            frm.OnDataUpdated += CellsPropertiesUpdated;
            EVRALIX.Common.Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // Accepting the dialog repaints the form and reloads the manager's data so the
                // edited values are displayed.
                this.Refresh();

                m_manager.RefreshData();
                this.btn2DHCellEdit.Image = this.btn2DHModifySelectedCells.Image;
                ChangeMenuState(sender, ref m_2dh_cell_edit_mode);
            }
        }

        /// <summary>
        /// Deletes the values of the selected cells and shows the delete image on the cell edit
        /// drop-down.
        /// </summary>
        private void mnuDeleteSelectedValues_Click(object sender, System.EventArgs e)
        {
            DeleteSelectedValues();
            this.btn2DHCellEdit.Image = this.btn2DHDeleteSelectedValues.Image;
            ChangeMenuState(sender, ref m_2dh_cell_edit_mode);
        }

        /// <summary>
        /// Fills missing cell values and shows the fill image on the cell edit drop-down.
        /// </summary>
        private void mnuFillMissing_Click(object sender, System.EventArgs e)
        {
            FillMissingValues();
            this.btn2DHCellEdit.Image = this.btn2DHFillMissingValues.Image;
            ChangeMenuState(sender, ref m_2dh_cell_edit_mode);
        }

        /// <summary>
        /// Sets IJ slopes and shows the slopes image on the cell edit drop-down.
        /// </summary>
        private void mnuSetIJSlopes_Click(object sender, System.EventArgs e)
        {
            SetIJSlopes();
            this.btn2DHCellEdit.Image = this.btn2DHSetIJSlopes.Image;
            ChangeMenuState(sender, ref m_2dh_cell_edit_mode);
        }
        #endregion


        #region Other

        /// <summary>
        /// Clears check marks in the statistics drop-down, checks the statistics button, and runs
        /// the general statistics.
        /// </summary>
        private void btnGeneralStatistics_Click(object sender, EventArgs e)
        {
            ResetToolStripDropDownButtonCheck(btn2DHGeneralStatistics);
            btnGeneralStatistics.Checked = true;
            GeneralStatistics();
        }

        /// <summary>
        /// Opens the time frame editor. Nothing happens when there is no active model.
        /// </summary>
        private void btnFrames_Click(object sender, EventArgs e)
        {
            EFDC.Model model = (EFDC.Model)m_manager.ActiveModel;
            if (model == null) { return; }

            Controls.TimeFrame wseFrame = null;
            // A menu item whose Tag holds a TimeFrame opens the editor on that frame; other
            // senders pass null.
            if (sender is ToolStripMenuItem && (sender as ToolStripMenuItem).Tag != null) { wseFrame = (sender as ToolStripMenuItem).Tag as Controls.TimeFrame; }

            // The current time is read before the dialog opens and passed to UpdateTimeFrames
            // after an accepted edit.
            var prevTime = this.timeControl1.GetTime(model.JsonInputData.RunControl.Timing.BaseDate);
            var frm = new frm_TimeFrame(this, model, this.TimeFrames, wseFrame);
            Common.Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                UpdateTimeFrames(true, prevTime);
                ResetToolStripDropDownButtonCheck(toolStripDropDownButton1);
                btn2DHTimingFrames.Checked = true;
                ChangeMenuState(sender, ref m_2dh_other_mode);
                toolStripDropDownButton1.Image = this.btn2DHTimingFrames.Image;
            }
        }

        /// <summary>
        /// Opens control management, then marks the controls item in the other drop-down and shows
        /// its image on that drop-down.
        /// </summary>
        private void mnuManageControls_Click(object sender, System.EventArgs e)
        {
            ManageControls();
            ResetToolStripDropDownButtonCheck(toolStripDropDownButton1);
            btn2DHOtherControls.Checked = true;
            ChangeMenuState(sender, ref m_2dh_other_mode);

            toolStripDropDownButton1.Image = this.btn2DHOtherControls.Image;
        }
        #endregion


    }
}
