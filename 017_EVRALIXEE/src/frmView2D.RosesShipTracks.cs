/*
 * Handles point rose windows in the 2D view, the leader lines that tie each rose to its map
 * location, panning the camera to follow a focused object, and break and delete edits on ship
 * tracks. ShowRose either raises an existing rose or builds a new frame and hands it to the shared
 * rose host. SyncRoseLeaders and RefreshRoseFrames then work over that host's frames. The ship
 * track edits ask the user to confirm, save an undo step when an undo manager exists, change the
 * ship data, and then invalidate the OpenGL control and update the layers.
 */
namespace EVRALIX.EE
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using EVRALIX.Common;
    using EVRALIX.Common.Enums;
    using EVRALIX.Common.Geometry;
    using EVRALIX.Common.Numerics;
    using EVRALIX.Common.OpenGL;
    using EVRALIX.Common.SystemHelpers;
    using EVRALIX.Common.UnitConversion;
    using EVRALIX.Common.ViewLayers;
    using EVRALIX.Controls;
    using EVRALIX.Data.InputDataModels.Propwash;
    using EVRALIX.EFDC;
    using EVRALIX.EFDC.ViewLayers;
    using EVRALIX.Interfaces;
    using ProjNet.CoordinateSystems;
    using ProjNet.CoordinateSystems.Transformations;

    public partial class frmView2D : frmBase, IFormInputUpdater, IView2DLayoutHost, IViewLayoutHost, IView2DLayerFactory, IViewLayerFactory
    {

        #region Methods
        #region View2D point rose maker
        // Single path for creating-or-raising a point rose.
        private void ShowRose(object roseObject, int layerOption, double defaultBegin, double defaultEnd)
        {
            // The selected layer is read first because it is part of the key used to find an
            // existing rose and is stored with a new one.
            object layer = this.layerControl1.SelectedLayer;

            // One rose per source and layer: a repeat plot raises the existing
            // window instead of opening a duplicate.
            RoseFrame existing = this.m_roseHost.Find(roseObject, layerOption, layer);
            if (existing != null)
            {
                this.m_roseHost.Reveal(existing);
                return;
            }

            // Cancelling the time window prompt ends the call without creating anything.
            if (!RoseFrame.PromptTimeWindow(this, defaultBegin, defaultEnd, out double begin, out double end))
            {
                return;
            }

            var frame = new RoseFrame(this.m_model, roseObject, layerOption, this.m_manager.TimeArray.Tolerance, begin, end);
            if (!frame.HasData)
            {
                // A frame without data is disposed here because it is never handed to the host.
                frame.Dispose();
                MessageBox.Show(this, "There is no data to plot in the selected time window.", "Rose Plot", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The anchor is the rose's world point projected to the screen; when the frame has no
            // anchor, the host receives null.
            PointF? anchor = RoseFrameHost.TryGetAnchor(this.m_model, frame, out EVRALIX.Common.Geometry.Point3D data)
                ? this.m_viewer.WorldToScreen(data, _toViewer)
                : (PointF?)null;
            this.m_roseHost.Add(frame, anchor, layer);
        }

        private void SyncRoseLeaders()
        {
            // The list is rebuilt on every call, so leaders for hidden or removed frames disappear
            // on the next sync.
            var shapes = new List<EVRALIX.Visualization.Layers.ShapeSetLayer.Shape>();
            foreach (RoseFrame frame in this.m_roseHost.Frames)
            {
                if (!frame.Visible || !RoseFrameHost.TryGetAnchor(this.m_model, frame, out EVRALIX.Common.Geometry.Point3D data))
                {
                    continue;
                }

                PointF anchor = this.m_viewer.WorldToScreen(data, _toViewer);
                // The segment runs from the world anchor to the frame's edge point, converted back
                // to world coordinates, so the leader is stored in scene space like the other
                // shapes.
                if (RoseFrameHost.TryGetLeaderEnd(frame.Bounds, anchor, out PointF edge))
                {
                    CursorShapeBridge.BakeSegment(shapes, data, this.m_viewer.ScreenToWorld(edge, _fromViewer), _toViewer, s_cursorPen);
                }
            }

            this.m_roseLeaderLayer.SetShapes(shapes);
            // The layer is hidden when no visible frame produced a segment.
            this.m_roseLeaderLayer.Visible = shapes.Count > 0;
        }

        private void RefreshRoseFrames()
        {
            foreach (RoseFrame frame in this.m_roseHost.Frames)
            {
                if (frame.Visible)
                {
                    // Only visible frames are refreshed, which skips work for hidden rose windows.
                    frame.Refresh();
                }
            }
        }

        #endregion
        private void FocusOnObject()
        {
            if (!this.m_GlLoaded || this.m_focusingObject == null) { return; }

            var pt = this.m_focusingObject.MoveSceneTo(this.timeControl1.Value, this.timeControl1.BaseDate);
            if (pt == null) { return; }

            // The viewer bounds are converted to scene coordinates so that the offset is measured
            // in the same space as the target point.
            var scene = this.m_viewer.Bounds.Transform(_fromViewer);
            var center = scene.Center;

            var dx = pt.X - center.X;
            var dy = pt.Y - center.Y;

            // Moves under 1e-9 skip the redraw; for example, a target at (105, 50) with the centre
            // at (100, 50) gives dx 5 and dy 0, so the scene shifts 5 units in x.
            if (Math.Abs(dx) > 1e-9 || Math.Abs(dy) > 1e-9)
            {
                scene.Offset(dx, dy, 0);

                this.m_viewer.Bounds.Assign(scene.Transform(_toViewer));
                this.SyncCameraFromViewer();
                // The context is made current before SetView because OpenGL calls act on the
                // current context.
                this.glControl1.MakeCurrent();
                this.m_viewer.SetView(this.glControl1.ClientRectangle);
                this.glControl1.Invalidate();   // it is not safe to call invoke on the OpenGL control
            }
        }

        private void BreakShipTrack(ShipTrackLayer lyr, SelectedObject sel)
        {
            Int32 id = 0;
            ShipTrackPoint pt = null;
            // Objects holds the ship, the track and, when present, the picked track point; only a
            // selection that reaches a track point leads to a break.
            if (sel.Level > 1)
            {
                var s = (ShipInfo)((object[])sel.Objects)[0];
                var t = (ShipTrack)((object[])sel.Objects)[1];
                if (((object[])sel.Objects).Length > 2 && ((object[])sel.Objects)[2] is ShipTrackPoint)
                {
                    // The point index is passed unchanged to BreakTrack and shown as is in the
                    // prompt, while the track number is shown one-based.
                    id = sel.Indices[2];
                    pt = (ShipTrackPoint)((object[])sel.Objects)[2];

                    var msg = String.Format("Do you want to break ship track #{0} at track point #{1} of {2} (MMSI: {3})?", sel.Indices[1] + 1, id, s.ToString(), s.ShipInfoData.mmsi); ;
                    if (EVRALIX.Common.SystemHelpers.DialogService.Show(msg, "Break ship track", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                    {
                        if (pt != null)
                        {
                            if (m_UndoRedo != null)
                            {
                                var des = String.Format("track #{0} of {1}", sel.Indices[1] + 1, s.ToString());
                                // The undo step is saved before BreakTrack so it records the track
                                // before the change.
                                m_UndoRedo.SaveUndoRedo(lyr, sel.Indices, (int)ObjectType.ShipTrackBreak, des);
                            }
                            s.BreakTrack(t, id);
                        }
                        this.glControl1.Invalidate();
                        m_layers.UpdateData();
                        this.GetCellInfo(true);
                    }
                }
            }
        }

        private void DeleteShipTrack(ShipTrackLayer lyr, SelectedObject sel)
        {
            // The method returns quietly when there is no selection, no track-level selection or
            // no propwash data.
            if (sel == null || sel.Level <= 1 || this.m_model.PropWash == null) { return; }
            if (!(((object[])sel.Objects)[0] is ShipInfo s)) { return; }
            if (!(((object[])sel.Objects)[1] is ShipTrack t)) { return; }

            String q;
            // When this is the ship's only track, the prompt warns that deleting it also deletes
            // the ship.
            if (s.Tracks.Count == 1 && s.Tracks[0] == t)
            {
                q = String.Format(
                    "Track #{0} is the only track of {1} (MMSI: {2}).\nDeleting it will also delete the ship. Do you want to continue?",
                    sel.Indices[1] + 1,
                    s.ToString(),
                    s.ShipInfoData.mmsi);
            }
            else
            {
                q = String.Format("Do you want to delete ship track #{0} of {1} (MMSI: {2})?", sel.Indices[1] + 1, s.ToString(), s.ShipInfoData.mmsi);
            }

            if (EVRALIX.Common.SystemHelpers.DialogService.Show(q, "Delete Ship Track", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes) { return; }

            if (m_UndoRedo != null)
            {
                var des = String.Format("track #{0} of {1}", sel.Indices[1] + 1, s.ToString());
                m_UndoRedo.SaveUndoRedo(lyr, sel.Indices, (int)ObjectType.ShipTrackDelete, des);
            }

            s.Tracks.Remove(t);
            // Because && short-circuits, the ship is removed only when no tracks remain, and
            // shipRemoved is true only if that removal succeeded.
            var shipRemoved = s.Tracks.Count == 0 && m_model.PropWash.Ships.Remove(s);
            m_model.PropWash.UpdateShips(m_model.PropWash.Ships);
            // The selection is cleared because it still points at the deleted track.
            this.m_selection.Clear(false);

            // if all tracks of the focused ship was deleted
            if (lyr.ActiveMSSI != 0 & shipRemoved == true)
            {
                // When the layer is focused on a ship (ActiveMSSI is not zero) and the ship was
                // removed, the whole layer is dropped and the cell info label hidden; otherwise
                // the layer redraws.
                this.m_layers.Remove(lyr);
                this.lblCellInfo.Visible = false;
            }
            else
            {
                lyr.ReDraw();
                this.GetCellInfo(true);
            }

            this.glControl1.Invalidate();
            m_layers.UpdateData();
        }

        #endregion

    }
}
