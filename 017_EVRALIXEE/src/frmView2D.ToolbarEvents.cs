/*
 * Toolbar and menu handlers for the 2D view form. Each split-button click re-runs the action last
 * chosen from its dropdown: it switches on a stored mouse-mode field and records that mode's
 * integer value in the button's Tag. Dialog-driven edits such as interpolation and smoothing
 * redraw the view and call ChangeMenuState on OK. isValidLayer decides whether a candidate layer's
 * parameter group is allowed and whether an equivalent layer already exists. WndProc watches
 * title-bar clicks to keep Act_Program.ActivedFormIdx in step with this MDI child, and
 * GetExportPoints gives the GL control's screen rectangle.
 */
using EVRALIX.Common;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.Interfaces;
using OpenTK.Graphics.OpenGL;
using OpenTK.WinForms;
using System.Drawing.Imaging;
using EVRALIX.Common.Enums;

namespace EVRALIX.EE
{
    public partial class frmView2D : frmBase, IFormInputUpdater
    {
        #region Events

        /// <summary>
        /// Only acts when the editing layer is an EE_Surface; any other layer type, or none, leaves
        /// the form untouched. layerManager is null when LayerManager is not an EFDCLayerManager,
        /// because of the "as" cast.
        /// </summary>
        private void interpolateFromDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //Interpolate Data From Another Layer
            EFDCLayerManager layerManager = LayerManager as EFDCLayerManager;
            object lyr = EditingLayer;
            if (lyr is EE_Surface)
            {
                EE_Surface destination = lyr as EE_Surface;
                frmInterpData frm = new frmInterpData(destination, layerManager, Selection);
                Utilities.SetControlCenter(this, frm);
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    destination.ReDraw();
                    this.Refresh();
                    // Copies the interpolation icon onto the cell-edit split button, so the button
                    // shows the action tied to the mode that btn2DHCellEdit_ButtonClick dispatches
                    // on.
                    this.btn2DHCellEdit.Image = this.btn2DHInterpData.Image;
                    ChangeMenuState(sender, ref m_2dh_cell_edit_mode);
                }
            }
        }

        private void btnGeneralStatisticsVolume_Click(object sender, EventArgs e)
        {
            // Clears the check state in the statistics dropdown first, so the volume item is left
            // as the single checked entry.
            ResetToolStripDropDownButtonCheck(this.btn2DHGeneralStatistics);
            this.btnGeneralStatisticsVolume.Checked = true;
            GeneralStatisticsVolume();
        }

        /// <summary>
        /// Every polyline item shares one enable flag from EnableDrawing, recomputed each time the
        /// dropdown opens rather than kept up to date elsewhere.
        /// </summary>
        private void tsbPolyTool_DropDownOpening(object sender, EventArgs e)
        {
            bool enable = this.EnableDrawing();
            this.btn2DHSavePolylines.Enabled = enable;
            this.btn2DHClearPolylines.Enabled = enable;

            this.btn2DHShowRiverMiles.Enabled = enable;
            this.btn2DHInsertPoint.Enabled = enable;
            this.btn2DHMovePoint.Enabled = enable;
            this.btn2DHDeletePoint.Enabled = enable;
            this.btn2DHDeletePolyline.Enabled = enable;
            this.btn2DHDrawPolyline.Enabled = enable;
        }
        /// <summary>
        /// Reuses the frames handler, so this menu entry and the frames button behave the same.
        /// </summary>
        private void OnSettingTimeFrame_Click(object sender, EventArgs e)
        {
            //Open a frame
            btnFrames_Click(sender, e);
        }

        #endregion

        #region Method
        /// <summary>
        /// Returns true only when lyr passes the group filter and no layer in Layers already
        /// matches it. ClassOption -99 on an existing layer acts as a wildcard and matches any
        /// class.
        /// </summary>
        private bool isValidLayer(EFDCLayerManager Layers, EFDC_Layer lyr, bool VPTS = false)
        {
            bool isValid = false;

            // The null-conditional makes group null when lyr is null, and a null group falls to
            // the default branch.
            var group = lyr?.Parameter.Group;
            switch (group)
            {
                case Group.Hydrodynamics:
                    // Hydrodynamics layers are accepted only for parameter ID 667.
                    isValid = (int)lyr.Parameter.ID == 667 ? true : false;
                    break;
                case Group.Toxics:
                case Group.SedimentBed:
                case Group.WaterQuality:
                case Group.SedimentDiagenesis:
                case Group.Fields:
                case Group.UNDEFINED:
                    break;
                // Any group not named above, for example LPT or TimeSeries, is accepted by
                // default.
                default:
                    isValid = true;
                    break;
            }

            // With VPTS set, LPT, TimeSeries and WaterQuality are accepted even though
            // WaterQuality was rejected above.
            if (VPTS)
            {
                switch (group)
                {
                    case Group.LPT:
                    case Group.TimeSeries:
                    case Group.WaterQuality:
                        isValid = true;
                        break;
                }
                // This runs after the switch, so WaveParams or ID 1300 is rejected even when an
                // earlier rule accepted it.
                if (group == Group.WaveParams || (int)lyr.Parameter.ID == 1300)
                    isValid = false;
            }
            if (isValid)
            {
                // Duplicate search: the first match returns false. Vector layers must also match
                // on Type, while other layers are compared without it.
                foreach (EFDC_Layer el in Layers.Layers)
                {
                    if (el.Type == LayerType.Vector)
                    {
                        if (!VPTS)
                        {
                            // ID 1317 also needs the same Level. For example, an existing 1317
                            // layer at Level 5 does not block a new one at Level 3, but one at
                            // Level 3 with the same LayerOption does.
                            if (el.Type == lyr.Type && el.Parameter.ID == lyr.Parameter.ID && (int)el.Parameter.ID == 1317 && el.LayerOption == lyr.LayerOption && el.Level == lyr.Level)
                            {
                                if (el.ClassOption == lyr.ClassOption || el.ClassOption == -99)
                                {
                                    return false;
                                }
                            }
                            else if (el.Type == lyr.Type && el.Parameter.ID == lyr.Parameter.ID && (int)el.Parameter.ID != 1317 && el.LayerOption == lyr.LayerOption && (el.ClassOption == lyr.ClassOption || el.ClassOption == -99))
                            {
                                return false;
                            }
                        }
                        else
                        {
                            // In VPTS mode only ID and class are compared, so LayerOption and
                            // Level differences do not make a layer distinct.
                            if (el.Type == lyr.Type && el.Parameter.ID == lyr.Parameter.ID && (el.ClassOption == lyr.ClassOption || el.ClassOption == -99))
                            {
                                return false;
                            }
                        }

                    }
                    else
                    {
                        if (!VPTS)
                        {
                            if (el.Parameter.ID == lyr.Parameter.ID && (int)el.Parameter.ID == 1317 && el.LayerOption == lyr.LayerOption && el.Level == lyr.Level)
                            {
                                if (el.ClassOption == lyr.ClassOption || el.ClassOption == -99)
                                {
                                    return false;
                                }
                            }
                            else if (el.Parameter.ID == lyr.Parameter.ID && (int)el.Parameter.ID != 1317 && el.LayerOption == lyr.LayerOption && (el.ClassOption == lyr.ClassOption || el.ClassOption == -99))
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (el.Parameter.ID == lyr.Parameter.ID)
                            {
                                if (el.ClassOption == lyr.ClassOption || el.ClassOption == -99)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
                // No existing layer matched, so the candidate is new and allowed.
                return true;
            }
            // Reached only when the group filter rejected the layer; the duplicate search is
            // skipped.
            return isValid;
        }

        private void btnOpenLayout_Click(object sender, EventArgs e)
        {
            //Open layout and move on
            LayoutSettings.ShowDialog(this, m_model, "2D Layout (*.2dl)|*.2dl|All Files (*.*)|*.*", true);
        }

        /// <summary>
        /// The five shape-based selection modes all route to the object-selection handler. A mode
        /// with no case does nothing beyond updating Tag.
        /// </summary>
        private void btn2DHSelect_ButtonClick(object sender, EventArgs e)
        {
            this.btn2DHSelect.Tag = (int)m_2dh_select_menu_mode;
            switch (m_2dh_select_menu_mode)
            {
                case MouseMode.View2DHSelection_Range:
                case MouseMode.View2DHSelection_Rectangle:
                case MouseMode.View2DHSelection_Polygon:
                case MouseMode.View2DHSelection_Polyline:
                case MouseMode.View2DHSelection_Object:
                    this.tsmnuSelectObject_Click(sender, e);
                    break;
                case MouseMode.View2DHSelection_PM:
                    this.tsmnuPolylineFile_Click(sender, e);
                    break;
                case MouseMode.View2DHSelection_Cell:
                    this.tsmnuSelectFile_Click(sender, e);
                    break;
                case MouseMode.View2DHSelection_Point:
                    this.mnu2DHPointFile_Click(sender, e);
                    break;
                case MouseMode.View2DHSelection_Criteria:
                    this.usingCriteriaToolStripMenuItem_Click(sender, e);
                    break;
                case MouseMode.View2DHSelection_ShowSelectedCells:
                    this.showSelectedCellsToolStripMenuItem_Click(sender, e);
                    break;
                case MouseMode.View2DHSelection_InvertSelection:
                    this.invertSelectionToolStripMenuItem_Click(sender, e);
                    break;
                case MouseMode.View2DHSelection_ClearClipboard:
                    this.tsmnuClearSelection_Click(sender, e);
                    break;
                // The Clipboard mode saves the selection and ClipboardCombine loads it.
                case MouseMode.View2DHSelection_Clipboard://
                    this.tsmnuSaveSelection_Click(sender, e);
                    break;
                case MouseMode.View2DHSelection_ClipboardCombine://
                    this.tsmnuLoadSelection_Click(sender, e);
                    break;
            }
        }

        /// <summary>
        /// The four view/edit-cell modes all open the cell properties handler. The interpolation
        /// mode reuses the handler above.
        /// </summary>
        private void btn2DHCellEdit_ButtonClick(object sender, EventArgs e)
        {
            this.btn2DHCellEdit.Tag = (int)m_2dh_cell_edit_mode;
            switch (m_2dh_cell_edit_mode)
            {
                case MouseMode.View2DHCellEdit_EditCell:
                case MouseMode.View2DHCellEdit_EditMultipleCell:
                case MouseMode.View2DHCellEdit_ViewCellProperties:
                case MouseMode.View2DHCellEdit_EditSelectedCell:
                    this.mnuViewCellProperties_Click(sender, e);
                    break;
                case MouseMode.View2DHCellEdit_ModifySelectedCell:
                    this.modifySelectedCellsToolStripMenuItem_Click(sender, e);
                    break;
                case MouseMode.View2DHCellEdit_DeleteSelected:
                    this.mnuDeleteSelectedValues_Click(sender, e);
                    break;
                case MouseMode.View2DHCellEdit_FillMissingData:
                    this.mnuFillMissing_Click(sender, e);
                    break;
                case MouseMode.View2DHCellEdit_InterpSelectedData:
                    this.interpolateFromDataToolStripMenuItem_Click(sender, e);
                    break;
                case MouseMode.View2DHCellEdit_SetIJSlopes:
                    this.mnuSetIJSlopes_Click(sender, e);
                    break;
            }
        }

        /// <summary>
        /// Replays the last "other" action (frames, controls or rose frame) stored in
        /// m_2dh_other_mode.
        /// </summary>
        private void toolStripDropDownButton1_ButtonClick(object sender, EventArgs e)
        {
            this.toolStripDropDownButton1.Tag = (int)m_2dh_other_mode;
            switch (m_2dh_other_mode)
            {
                case MouseMode.View2DHOthers_Frames:
                    this.btnFrames_Click(sender, e);
                    break;
                case MouseMode.View2DHOthers_Controls:
                    this.mnuManageControls_Click(sender, e);
                    break;
                case MouseMode.View2DHOthers_RoseFrame:
                    this.btnRoseFrame_Click(sender, e);
                    break;
            }
        }

        private void btnGraphics_Click(object sender, EventArgs e)
        {
            // Delegates the graphics button to the bitmap export.
            this.ExportBitmap();
        }

        /// <summary>
        /// Intercepts title-bar mouse messages so a double-click on an inactive MDI child's caption
        /// does not reach the default handler. That handler would otherwise maximize or restore the
        /// window.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            const int WM_NCLBUTTONDOWN = 0x00A1;
            const int WM_NCLBUTTONDBLCLK = 0x00A3;
            const int HTCAPTION = 2;

            switch (m.Msg)
            {
                case WM_NCLBUTTONDOWN:
                    if (m.WParam.ToInt32() == HTCAPTION)
                    {
                        int closingIndex = GetCurrentFormIndex();
                        if (closingIndex >= 0)
                        {
                            // Must be computed before ActivedFormIdx is overwritten on the next
                            // line; otherwise the flag would always be true.
                            this._wasActiveOnNcButtonDown =
                                (closingIndex == Act_Program.ActivedFormIdx);

                            Act_Program.ActivedFormIdx = closingIndex;
                        }
                    }
                    break;

                case WM_NCLBUTTONDBLCLK:
                    if (m.WParam.ToInt32() == HTCAPTION)
                    {
                        // The form was not active when the click began, so the message is
                        // swallowed. Result is set to zero and base.WndProc is never called.
                        if (!_wasActiveOnNcButtonDown)
                        {
                            m.Result = IntPtr.Zero;
                            return;
                        }
                    }
                    break;
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Returns this form's position in the parent's MdiChildren. It returns -1 when the parent
        /// is missing or disposed, when there are no children, or when the form is not found, since
        /// Array.IndexOf yields -1 then.
        /// </summary>
        private int GetCurrentFormIndex()
        {
            if (m_parent == null || m_parent.IsDisposed || this.IsDisposed)
                return -1;

            Form[] allMdi = m_parent.MdiChildren;
            if (allMdi == null || allMdi.Length == 0)
                return -1;
            return Array.IndexOf(allMdi, this);
        }

        private void btn2DHSmoothData_Click(object sender, EventArgs e)
        {
            // model is later dereferenced after an OK result to check IsSedimentOn.
            Model? model = this.ActiveModel;
            EE_Selection? select = this.Selection;
            var selectedLayer = this.SelectedLayer;

            object? layerValueID = null;
            // The boxed parameter ID is passed only for an EFDC_Layer; any other selection leaves
            // layerValueID null.
            if (selectedLayer is EFDC_Layer slyr)
            {
                layerValueID = slyr.Parameter.ID;
            }
            
            frmSmoothOpt frmSmoothOpt = new frmSmoothOpt(model, select, layerValueID);
            // Subscribed before ShowDialog so updates raised while the dialog is open reach
            // CellsPropertiesUpdated.
            frmSmoothOpt.OnDataUpdated += this.CellsPropertiesUpdated;
            Utilities.SetControlCenter(this, frmSmoothOpt);
            if (frmSmoothOpt.ShowDialog(this) == DialogResult.OK)
            {
                // Smoothing can change cell data, so sediment beds are recomputed before the view
                // and manager refresh.
                if (model.IsSedimentOn)
                {
                    model.SedimentBed.UpdateSedimentBeds();
                }
                this.Refresh();
                this.m_manager.RefreshData();
                ChangeMenuState(sender, ref m_2dh_cell_edit_mode);
            }
        }

        public Tuple<Point, Point> GetExportPoints()
        {
            // The control's top-left corner in screen coordinates comes from
            // WinCapture.PointToCurrentScreen. Adding width and height gives the opposite corner;
            // for example, a control at (100, 50) sized 800x600 yields (900, 650).
            Point pPoint = WinCapture.PointToCurrentScreen(this.glControl1, Point.Empty);
            Point pMaxPoint = new Point(pPoint.X + this.glControl1.Width, pPoint.Y + this.glControl1.Height);
            return Tuple.Create(pPoint, pMaxPoint);
        }

        #endregion
    }
}
