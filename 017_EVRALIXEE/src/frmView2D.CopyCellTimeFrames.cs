/*
 * Restores time-series frames from an INI section, copies and pastes cell values on editable
 * surfaces, and keeps layer time indexes in step with the form's time control. LoadIniTimeFrame
 * rebuilds m_frames from numbered subsections, binds each frame to a boundary group or a wind or
 * atmospheric series, and refreshes them at the current time. CopyCellValue puts a picked cell's
 * value into txtCopyCell. PasteCellValue reads that text back and passes it, with a multiplier
 * chosen by the radio buttons, to UpdateCellValue for every selected cell. The comparison methods
 * load a composite's base and secondary layers at one shared time index before the composite
 * assigns its own data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.Controls;
using EVRALIX.Common.TimeHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Interfaces;
using EVRALIX.Common.TimeSeries;

namespace EVRALIX.EE {
    public partial class frmView2D:frmBase, IFormInputUpdater {
        /// <summary>
        /// Load time frames from Initial file (.ini)
        /// </summary>
        /// <param name="fi">a file</param>
        /// <param name="Section">seaction</param>
        void LoadIniTimeFrame(IniFile fi, string Section) {
            // Any exception from reading or binding is caught at the end and reported through
            // diag, so frames added before the failure stay in m_frames.
            try {
                string name, subSection;
                int timeFrameCount = (Int32)fi.ReadInteger(Section, "TimeFrameCount", 0);

                // A missing or zero count returns before the existing frames are touched, so the
                // current frames stay as they are.
                if (timeFrameCount == 0) return;

                // Old frames are removed from glControl1's child controls before the list is
                // cleared, so they do not stay on the GL view.
                foreach (TimeFrame timeFrame in m_frames) {
                    glControl1.Controls.Remove(timeFrame);
                }

                this.m_frames.Clear();

                for (int i = 0; i < timeFrameCount; i++) {
                    TimeFrame frame = new TimeFrame(m_model, 0);
                    // Subsections are numbered from 1. For example, Section "View" and i = 0 give
                    // "View.TimeFrame_1".
                    name = string.Format("TimeFrame_{0}", i + 1);
                    subSection = Section + "." + name;
                    frame.ReadIniFile(fi, subSection, ""); // This will set the SourceId.
                    // With SourceID -1 the binding is skipped, but the frame is still laid out
                    // from its CTL entry and added to m_frames.
                    if (frame.SourceID != -1) {
                        switch (frame.Type) {
                            case FrameType.TimeSeries:
                            case FrameType.OpenBCTS:
                                // Boundary frames are matched by Index within the repository list
                                // for the resolved boundary type. PrimaryId is one-based, so
                                // PrimaryId 3 selects series index 2, and a zero or out-of-range
                                // PrimaryId assigns null data.
                                BoundaryType bT = TimeFrame.ResolveSourceBoundaryType(frame.Type, frame.SourceType);
                                if (bT == BoundaryType.OpenBC) {
                                    foreach (var bG in m_model.BoundaryConditionRepository.BcGroupLevel) {
                                        if (bG.Index == frame.SourceID) {
                                            frame.Source = bG;
                                            // An ID read from the file is kept, and the group name
                                            // fills it only when it is empty.
                                            if (string.IsNullOrEmpty(frame.ID)) frame.ID = bG.Name;
                                            if (bG.PrimaryId > 0 && bG.PrimaryId - 1 < m_model.PSER.Count) {
                                                frame.AssignData(m_model.PSER[bG.PrimaryId - 1]);
                                            }
                                            else frame.AssignData(null);
                                            break;
                                        }
                                    }
                                }
                                else if (bT == BoundaryType.Flow) {
                                    foreach (var bG in this.m_model.BoundaryConditionRepository.BcGroupPointSource) {
                                        if (bG.Index == frame.SourceID) {
                                            frame.Source = bG;
                                            if (string.IsNullOrEmpty(frame.ID)) frame.ID = bG.Name;
                                            if (bG.PrimaryId > 0 && bG.PrimaryId - 1 < m_model.QSER.Count) {
                                                frame.AssignData(m_model.QSER[bG.PrimaryId - 1]);
                                            }
                                            else frame.AssignData(null);
                                            break;
                                        }
                                    }
                                }
                                else if (bT == BoundaryType.WR) {
                                    foreach (var bG in this.m_model.BoundaryConditionRepository.BcGroupWR) {
                                        // Here the match itself requires a PrimaryId within QWRSR,
                                        // so a WR group with an invalid PrimaryId is not matched
                                        // and the frame keeps no source.
                                        if ((bG.Index == frame.SourceID) && (bG.PrimaryId > 0) && (bG.PrimaryId - 1 < m_model.QWRSR.Count)) {
                                            frame.Source = bG;
                                            if (string.IsNullOrEmpty(frame.ID)) frame.ID = bG.Name;
                                            if (bG.PrimaryId > 0 && bG.PrimaryId - 1 < m_model.QWRSR.Count) {
                                                frame.AssignData(m_model.QWRSR[bG.PrimaryId - 1]);
                                            }
                                            else frame.AssignData(null);
                                            break;
                                        }
                                    }
                                }
                                else if (bT == BoundaryType.Struct) {
                                    foreach (var bG in this.m_model.BoundaryConditionRepository.BcGroupStruct) {
                                        if (bG.Index == frame.SourceID) {
                                            frame.Source = bG;
                                            if (string.IsNullOrEmpty(frame.ID)) frame.ID = bG.Name;
                                            if (bG.PrimaryId > 0 && bG.PrimaryId - 1 < m_model.FLOWTABLE.Count) {
                                                frame.AssignData(m_model.FLOWTABLE[bG.PrimaryId - 1]);
                                            }
                                            else frame.AssignData(null);
                                            break;
                                        }
                                    }
                                }
                                else if (bT == BoundaryType.JetPlume) {
                                    foreach (var bG in this.m_model.BoundaryConditionRepository.BcGroupJet) {
                                        if (bG.Index == frame.SourceID) {
                                            frame.Source = bG;
                                            if (string.IsNullOrEmpty(frame.ID)) frame.ID = bG.Name;

                                            // Jet/plume data is looked up first in QWRSR and then
                                            // in QSER with the same one-based PrimaryId. If
                                            // PrimaryId is positive but out of range for both,
                                            // AssignData is not called.
                                            if (bG.PrimaryId > 0) {
                                                if ((bG.PrimaryId != -1) &&
                                                    (bG.PrimaryId - 1 < m_model.QWRSR.Count) &&
                                                    (m_model.QWRSR.Count > 0)) {
                                                    frame.AssignData(m_model.QWRSR[bG.PrimaryId - 1]);
                                                }
                                                else if ((bG.PrimaryId != -1) &&
                                                         (bG.PrimaryId - 1 < m_model.QSER.Count) &&
                                                         (m_model.QSER.Count > 0)) {
                                                    frame.AssignData(m_model.QSER[bG.PrimaryId - 1]);
                                                }
                                            }
                                            else frame.AssignData(null);
                                            break;
                                        }
                                    }
                                }
                                break;
                            case FrameType.Wind:
                                // Wind and atmospheric frames index WSER and ASER directly with
                                // SourceID rather than searching by Index. An out-of-range
                                // SourceID throws and ends the load through the catch.
                                WindDataSeries wDS = m_model.WindModule.WSER[frame.SourceID];
                                frame.Source = wDS;
                                if (string.IsNullOrEmpty(frame.ID)) frame.ID = wDS.Name;
                                frame.AssignData(wDS);
                                break;
                            case FrameType.ATM:
                                AtmosphericDataSeries aDS = m_model.AtmModule.ASER[frame.SourceID];
                                frame.Source = aDS;
                                if (string.IsNullOrEmpty(frame.ID)) frame.ID = aDS.Name;
                                // For atmospheric frames the source type is also kept as the
                                // integer ATM value.
                                frame.ATM = (int)frame.SourceType;
                                frame.AssignData(aDS);
                                break;
                        }
                    }

                    // Layout is read after binding, for every frame, including frames with no
                    // source.
                    fi.ReadControl(frame, subSection, "CTL", true, true);
                    frame.BringToFront();
                    this.m_frames.Add(frame);
                }

                // All frames are refreshed at the time control's current time, converted against
                // the model's base date.
                double v = this.timeControl1.GetTime(m_model.Timing.DateBase);
                UpdateTimeFrames(true, v);
            }
            catch (Exception ex) {
                diag.SetText("Loading Timming Frame... " + ex.Message, false);
            }
        }
        #region Commands


        /// <summary>
        /// Layers are scanned in m_layers order, and the first visible, editable surface that
        /// returns a Cell at pt wins. The selection becomes that cell alone, and its value is
        /// written with four decimals, e.g. 12.3 becomes "12.3000". If nothing is hit, the
        /// selection and text stay unchanged.
        /// </summary>
        public void CopyCellValue(Point3D pt) {
            object obj = null;
            // The pick tolerance m_sel_tol is converted through m_viewer.Distance into the
            // distance that GetObjectAt uses for hit testing.
            float dis = (float)m_viewer.Distance(m_sel_tol, _fromViewer);

            foreach (object cLayer in m_layers) {
                if (cLayer is EE_Surface) {
                    EE_Surface surface = cLayer as EE_Surface;

                    if (surface.IsVisible && surface.IsEditable) {
                        obj = surface.GetObjectAt(pt, (float)dis);

                        if (obj is Cell) {
                            Cell c = obj as Cell;
                            m_selection.Clear(false);
                            m_selection.Add(c);
                            c.Grid.ClearSelection();
                            c.IsSelected = true;
                            this.glControl1.Invalidate();

                            this.txtCopyCell.Text = surface.GetCellValue(c).ToString("F4");
                            this.tsslStatus.Text = "Copied cell value.";
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the value in txtCopyCell to the cell at pt, or to the whole current selection,
        /// on the first visible, editable surface. It then refreshes the view, the cell info and
        /// the main form's model input.
        /// </summary>
        public void PasteCellValue(Point3D pt) {
            object obj = null;
            float dis = (float)m_viewer.Distance(m_sel_tol, _fromViewer);
            float constant = 0;
            float multi = 0;
            // Unparsable text leaves constant at 0, because TryParse sets its out value to 0 on
            // failure.
            float.TryParse(this.txtCopyCell.Text, out constant);

            // The radio buttons map to a (multi, constant) pair. With 2.5 in the box, Equal gives
            // (0, 2.5), Add gives (1, 2.5), Subtract gives (1, -2.5) and Multiply gives (2.5, 0).
            if (this.rdValue_Equal.Checked) {
                multi = 0;
            }
            else if (rdValue_Add.Checked) {
                multi = 1;
            }
            else if (rdValue_Subtract.Checked) {
                multi = 1;
                constant = -constant;
            }
            else if (rdValue_Mult.Checked) {
                multi = constant;
                constant = 0;
            }
            else if (rdValue_Devide.Checked) {
                // A zero or unparsable value cannot be used as a divisor, so nothing is pasted.
                if (constant == 0) {
                    this.tsslStatus.Text = "Cannot divide by zero.";
                    return;
                }
                // Divide uses the reciprocal as multiplier, e.g. 4 gives multi 0.25 and constant
                // 0.
                multi = 1 / constant;
                constant = 0;
            }

            // Only the first visible, editable surface is processed: the break at the end runs
            // whether or not a cell was hit on it.
            foreach (object cLayer in m_layers) {
                if (cLayer is EE_Surface) {
                    EE_Surface surface = cLayer as EE_Surface;

                    if (surface.IsVisible && surface.IsEditable) {
                        obj = surface.GetObjectAt(pt, (float)dis);

                        if (obj is Cell) {
                            Cell c = obj as Cell;

                            // If the clicked cell is already selected, the whole selection is
                            // kept, so one click pastes into every selected cell. Otherwise the
                            // selection becomes that cell only.
                            if (!m_selection.Objects.Contains(obj)) {
                                m_selection.Clear(false);
                                m_selection.Add(c);
                                c.Grid.ClearSelection();
                                c.IsSelected = true;
                            }
                        }

                        // When no cell was hit, this still runs over whatever selection already
                        // exists, which may be empty.
                        foreach (Cell c in m_selection.Objects) {
                            surface.UpdateCellValue(c, multi, constant);
                        }

                        // After the values change, the surface's 2D data, the layer data, the view
                        // scale, the GL view, the cell info and the main form's input state are
                        // refreshed, in that order.
                        surface.Update2DH(surface.Data);
                        m_layers.UpdateData();
                        AutoScaleView(surface);
                        this.glControl1.Invalidate();
                        this.tsslStatus.Text = "Pasted cell value.";
                        GetCellInfo(this.lblCellInfo.Visible);
                        if (m_parent is frmMain) (m_parent as frmMain).UpdateModelInput(this, null);
                        break;
                    }
                }
            }
        }

        private void plCopyCell_MouseUp(object sender, MouseEventArgs e) {
            // Releasing the mouse ends the copy panel drag started in plCopyCell_MouseDown.
            this.m_MoveCellCopy = false;
        }

        private void plCopyCell_MouseDown(object sender, MouseEventArgs e) {
            // Sets m_MoveCellCopy and stores the press point in m_oldX and m_oldY. MouseUp clears
            // the flag again.
            this.m_MoveCellCopy = true;
            m_oldX = e.X;
            m_oldY = e.Y;
        }
        #endregion

        void GetBottomAndDepth() {
            // The work runs only when the time control index is above 0, so index 0 does nothing.
            double dTime = timeControl1.GetTime(m_model.Timing.DateBase);
            int tIdx = timeControl1.Index;
            int tmIdx;

            if (tIdx > 0) {
                tmIdx = m_model.Results.TimeIndex(dTime, -1);

                // TimeIndex is clamped to the last stored time, e.g. with 10 times a result of 12
                // becomes 9.
                if (tmIdx >= m_model.Results.Times.Length) tmIdx = m_model.Results.Times.Length - 1;

                // Depth and bottom elevation are requested only once the results report IsReady.
                if (m_model.Results.IsReady) {
                    m_model.Results.GetWaterDepth(dTime, tmIdx, null, false);
                    m_model.Results.GetBottomElevation(dTime, tmIdx, null, false);
                }
            }
        }

        /// <summary>
        /// Updates the TimeFrame's time event
        /// </summary>
        private void UpdateTimeFrames() {
            // Each frame's handler is removed before the other is added, so repeated calls leave a
            // single handler for the current mode. Removing a delegate that is not subscribed has
            // no effect. In global mode, go-to-time clicks go to the main form; otherwise they go
            // to this form's OnGotoTime_Click.
            foreach (TimeFrame tFrame in m_frames) {
                if (timeControl1.UseGlobal) {
                    tFrame.GotoTimeClicked -= new EventHandler<EventArgs>(OnGotoTime_Click);
                    if (m_parent is frmMain) tFrame.GotoTimeClicked += new EventHandler<EventArgs>((m_parent as frmMain).OnGotoTime_Click);
                }
                else {
                    if (m_parent is frmMain) tFrame.GotoTimeClicked -= new EventHandler<EventArgs>((m_parent as frmMain).OnGotoTime_Click);
                    tFrame.GotoTimeClicked += new EventHandler<EventArgs>(OnGotoTime_Click);
                }
            }
        }

        /// <summary>
        /// Set control times to match the available times within the Layer
        /// </summary>
        private void SetTimeControlByLayerTimes() {
            // In global time mode the time array is not replaced per layer, and without layers
            // there is nothing to match.
            if (timeControl1.UseGlobal || this.layerControl1.Layers == null) {
                return;
            }

            EFDC_Layer layer = this.layerControl1.SelectedLayer as EFDC_Layer;

            // Only a selected EFDC layer that is visible and not fixed in time drives the time
            // control.
            if (layer != null && layer != null && layer.IsVisible && !layer.FixedTime) {
                // m_IsInProgress is true only while the array is replaced and the layer redrawn.
                m_IsInProgress = true;
                // The layer takes the control's current index, and that index is passed back with
                // the new array. IsJulian is saved before SetTimeArray and written back after it,
                // so the display mode carries over to the new array.
                layer.TimeIdx = this.timeControl1.Index;
                bool isJulian = this.timeControl1.TimeArray.IsJulian;
                var time = GetTimeArray(layer.Parameter.ID, layer.ClassOption);
                timeControl1.SetTimeArray(m_manager, time, layer.TimeIdx);
                timeControl1.TimeArray.IsJulian = isJulian;
                layer.ReDraw();
                this.glControl1.Invalidate();
                m_IsInProgress = false;
            }
        }

        public void UpdateLPTLayers() {
            // Every LPT layer in m_layers has UpdateIC called; other layers are skipped.
            for (int i = 0; i < m_layers.Count; i++) {
                Layer cLayer = (Layer)m_layers[i];

                if (cLayer is EVRALIX.EFDC.LPTLayer) {
                    ((EVRALIX.EFDC.LPTLayer)cLayer).UpdateIC();
                }
            }
        }

        /// <summary>
        /// Compare two models (some for vectors).
        /// </summary>
        /// <param name="layer">Layer with pointers two two other layers.</param>
        /// <param name="time">Time to fetch the Model output data.</param>
        void GetCompareModels(CompositeLayer layer, double time) {
            // Fixed-time or hidden composites are left as they are, and so are composites that
            // lack either side or either side's model.
            if (layer.FixedTime || !layer.IsVisible) return;

            int idx = 0;
            double curTime = m_model.Timing.TBEGIN;
            double[] lTimes;

            if ((layer.BaseLayer == null) || (layer.SecondaryLayer == null)) return;

            if ((layer.BaseLayer.Model == null) || (layer.SecondaryLayer.Model == null)) return;

            TimeComparer tC = new TimeComparer(this.m_manager.TimeArray.Tolerance);
            // GetTimes returns the parameter's time list and sets idx. curTime is taken from it
            // before any later reset of idx, so a reset does not change curTime.
            lTimes = m_model.GetTimes(layer.Parameter.ID, time, out idx, false, layer.ClassOption);

            if (lTimes != null) curTime = lTimes[idx];

            // When idx is nonzero and the layer already holds this time within tolerance, nothing
            // is reloaded. At idx 0 a reload always happens.
            if (0 != idx && tC.Equals(layer.Time, time)) {
                return;
            }

            if (lTimes != null) {
                // A time before the first or after the last layer time, beyond tolerance, resets
                // idx to 0.
                if (tC.Compare(time, lTimes[0]) == -1 ||
                     tC.Compare(lTimes[lTimes.Length - 1], time) == -1)
                    idx = 0;
            }

            // Level defaults to 0 when unset.
            if (layer.Level == null) layer.Level = 0;

            EFDC_Layer bL = layer.BaseLayer;
            
            // A nested composite is resolved recursively with the same requested time. A plain
            // layer is loaded through ChangeViewOptions at curTime and idx.
            if (bL is CompositeLayer)
                GetCompareModels(bL as CompositeLayer, time);
            else
                EFDC.EFDC_Layers.ChangeViewOptions(bL.ID,
                    bL.Model,
                    bL.Parameter.ID,
                    curTime,
                    idx,
                    ref bL,
                    null, this.diag, false, false);
            
            EFDC_Layer sL = layer.SecondaryLayer;
            
            if (sL is CompositeLayer)
                GetCompareModels(sL as CompositeLayer, time);
            else
                EFDC.EFDC_Layers.ChangeViewOptions(sL.ID,
                    sL.Model,
                    sL.Parameter.ID,
                    curTime,
                    idx,
                    ref sL,
                    null, diag, false, false);

            // Time and TimeIdx are stored before AssignData, so the next call with the same time
            // returns early when idx is nonzero.
            layer.Time = time;
            layer.TimeIdx = idx;
            layer.AssignData();
            layer.IsUserChanged = true;
        }

        /// <summary>
        /// The vector variant follows the same time lookup but does not recurse into its base and
        /// secondary layers and does not store Time or TimeIdx here.
        /// </summary>
        void GetCompareModels(CompositeVector layer, double time) {
            if (layer.FixedTime || !layer.IsVisible) return;

            int idx = 0;
            double curTime = m_model.Timing.TBEGIN;
            double[] lTimes;
            TimeComparer tC = new TimeComparer(this.m_manager.TimeArray.Tolerance);
            lTimes = m_model.GetTimes(layer.Parameter.ID, time, out idx, false, layer.ClassOption);

            if (lTimes != null) curTime = lTimes[idx];

            if (0 != idx && tC.Equals(layer.Time, time)) {
                return;
            }

            if (lTimes != null) {
                if (tC.Compare(time, lTimes[0]) == -1 ||
                     tC.Compare(lTimes[lTimes.Length - 1], time) == -1)
                    idx = 0;
            }

            if (layer.Level == null) layer.Level = 0;

            EFDC_Layer bL = layer.BaseLayer;

            EFDC.EFDC_Layers.ChangeViewOptions(bL.ID,
                bL.Model,
                bL.Parameter.ID,
                curTime,
                idx,
                ref bL,
                null, this.diag, false, false);

            EFDC_Layer sL = layer.SecondaryLayer;

            EFDC.EFDC_Layers.ChangeViewOptions(sL.ID,
                sL.Model,
                sL.Parameter.ID,
                curTime,
                idx,
                ref sL,
                null, diag, false, false);

            layer.AssignData();
        }

        int GetTimeIdx(double[] layerTimes, double time) {
            int timeIdx = 0;
            double tol = Manager.TimeArray.Tolerance;
            // Tolerance is capped at half the first step. For times 0, 0.5, … and a tolerance of
            // 0.4, halfway is 0.25, so 0.25 is used.
            double halfway = 0;

            if (layerTimes != null && layerTimes.Length > 1) {
                halfway = (layerTimes[1] - layerTimes[0]) / 2.0;
                if (tol > halfway) {
                    // Do not allow tolerance to be greater than half of time step for this layer
                    tol = halfway;
                }
            }

            // A null time list or a NaN time returns 0. A single-element list keeps the full
            // tolerance, because no step can be measured.
            if (layerTimes != null && !float.IsNaN((float)time)) {
                timeIdx = m_model.Results.FindTime(layerTimes, time, tol);
            }

            return timeIdx;
        }

    }
}
