using EVRALIX;
using EVRALIX.EFDC;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common;
using EVRALIX.Data.InputDataModels.Propwash;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Enums;
using EVRALIX.Controls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EE
{
	public partial class frmView2D : frmBase, EVRALIX.Interfaces.IFormInputUpdater, IView2DLayoutHost, IViewLayoutHost, IView2DLayerFactory, IViewLayerFactory
	{
		/// <summary>
		/// Selection gesture. The interaction library has already
		/// hit-tested; <paramref name="hits"/> holds the hits for the pick
		/// point. The layers are walked in click order and the first layer
		/// that claims the pick updates the selection. When no layer
		/// reports a hit and no modifier is held, an empty Replace clears
		/// the earlier selection.
		/// </summary>
		internal bool LibrarySelectGesture(EVRALIX.Visualization.Input.PointerEvent e,
			System.Collections.Generic.IReadOnlyList<EVRALIX.Visualization.Query.FeatureHit> hits)
		{
			if (TryArmLabelDrag(e, hits)) return true;
			// A rejected preamble still reports the event as consumed.
			if (!PointerDownPreamble(e, out var pt, out var p)) return true;
			if (m_selectObject) return true;

			var mods = e.Modifiers;  // <- capture once before the layer loop
			// One world-space tolerance is derived from m_sel_tol per gesture and shared by every
			// layer test and IsCloseTo below.
			float tolerance = (float)m_viewer.Distance((float)m_sel_tol, _fromViewer);
			// Built once per gesture and used only for the BedCore transform.
			var ctf = new ProjNet.CoordinateSystems.Transformations.CoordinateTransformationFactory();

			// Index hits by Layer for the per-layer adapter walk.
			var byLayer = new System.Collections.Generic.Dictionary<Visualization.Layers.MapLayer, Visualization.Query.FeatureHit>();
			// Only the first hit reported for a layer is kept. Later hits on the same layer are
			// ignored.
			foreach (var h in hits)
				if (!byLayer.ContainsKey(h.Layer)) byLayer[h.Layer] = h;

			bool any = false;
			bool handled = false;
			// Walk every leaf of the scene tree in click order: the layer the
			// user has armed in the tree goes first so its hit wins on
			// coincident geometry; all other layers follow in scene order.
			foreach (var node in ClickWalkOrder())
			{
				// Once a layer has set handled, this stops the walk. A continue inside the switch
				// goes on to the next leaf and lands here, so continue and break both end the walk
				// after a hit.
				if (handled) break;
				if (node.Layer is not EVRALIX.Common.ViewLayers.LegacyLayerMapAdapter adapterEarly) continue;
				Visualization.Query.FeatureHit earlyHit;
				// With no hit for this layer, earlyHit and item stay null.
				byLayer.TryGetValue(adapterEarly, out earlyHit);
				object item = earlyHit?.Feature;
				switch (adapterEarly.LegacyLayer)
				{
				#region Scatter
				case OverlayLayer scatter:
					// If the library found nothing, a visible, editable, non-selectable overlay
					// runs its own hit test at the pick point.
					if (item == null && node.EffectiveVisible && scatter.IsEditable && !scatter.IsSelectable)
						item = scatter.GetObjectAt(pt, tolerance);
					if (item is EVRALIX.Common.OpenGL.Object3D)
					{
						m_controller.Selection.Apply(
							new[] { adapterEarly.CreateHit(item) },
							Visualization.Query.SelectionChange.Replace);
						// While m_selectObject stays true, the check near the top makes every
						// later select gesture return at once.
						m_selectObject = true;
						layerControl1.SelectedLayer = scatter;
						glControl1.Invalidate();
						any = handled = true;
						continue;
					}
					if (item is not EVRALIX.Common.Geometry.Polyline3D obj)
						continue;
					// IsSelected toggles, so a second click on the same polyline clears its flag
					// while the selection is still replaced with it.
					obj.IsSelected = !obj.IsSelected;
					m_controller.Selection.Apply(new[] { adapterEarly.CreateHit(obj) },
						Visualization.Query.SelectionChange.Replace);
					objEditCell.Visible = true;
					obj.Properties(objEditCell, obj);
					glControl1.Invalidate();
					any = handled = true;
					break;
				case ScatterLayer scatterLayer:
					if (item is List<object> objList)
					{
						m_controller.Selection.Apply(
							objList.Select(adapterEarly.CreateHit).ToList(),
							Visualization.Query.SelectionChange.Replace);
						any = handled = true;
						continue;
					}
					if (item is EVRALIX.BedCore bed)
					{
						// With no layer coordinate system Trans is null. Otherwise it maps the
						// layer's system into the viewer's.
						bed.Trans = scatterLayer.CoordSys == null? null
							: ctf.CreateFromCoordinateSystems(scatterLayer.CoordSys, m_viewer.CoordSys);
						m_controller.Selection.Apply(new[] { earlyHit },
							Visualization.Query.SelectionChange.Replace);
						any = handled = true;
						continue;
					}
					if (item is not EVRALIX.Common.Geometry.Point3D) continue;
					m_controller.Selection.Apply(new[] { earlyHit },
						Visualization.Query.SelectionChange.Replace);
					any = handled = true;
					break;
				#endregion
				#region PhotoLayer
				case PhotoLayer photos:
					if (item is not PhotoImage photo)
						continue;
					m_controller.Selection.Apply(new[] { earlyHit },
						Visualization.Query.SelectionChange.Replace);
					layerControl1.SelectedLayer = photos;
					glControl1.Invalidate();
					tsslStatus.Text = photo.FileName;
					any = handled = true;
					break;
				#endregion
				#region LPT_Layer
				case EVRALIX.EFDC.LPTLayer lpt:
					if (item is Object3D || item is DrifterPosition)
					{
						m_controller.Selection.Apply(new[] { earlyHit },
							Visualization.Query.SelectionChange.Replace);
						layerControl1.SelectedLayer = lpt;
						if (item is DrifterPosition dp)
						{
							objEditCell.Visible = true;
							dp.Properties(objEditCell, dp);
						}
						glControl1.Invalidate();
						any = handled = true;
						break;
					}
					if (item is not EVRALIX.Common.Geometry.Polyline3D trackLine)
						continue;
					trackLine.IsSelected = !trackLine.IsSelected;
					m_controller.Selection.Apply(new[] { earlyHit },
						Visualization.Query.SelectionChange.Replace);
					objEditCell.Visible = true;
					trackLine.Properties(objEditCell, trackLine);
					glControl1.Invalidate();
					any = handled = true;
					break;
				#endregion
				#region EE_SurfaceLayer
				case EE_Surface surface:
					if (item is not Cell cell)
						continue;
					ApplyCellGesture(adapterEarly, earlyHit, cell, mods);
					glControl1.Invalidate();
					any = handled = true;
					break;
				#endregion
				#region ShipTrack
				case EVRALIX.EFDC.ViewLayers.ShipTrackLayer st:
					// A hidden or non-selectable ship-track layer falls back to
					// the grid / drifter pick. An editable layer keeps the
					// click-on-ship-position fast path that arms a move.
					if (!st.IsVisible || !st.IsSelectable)
					{
						if (SelectFallbackPick(adapterEarly, earlyHit, item, mods))
							any = handled = true;
						break;
					}
					if (st.IsEditable)
					{
						// The hit is applied only when nothing is selected yet. An existing
						// selection is kept so a click on its ship position can arm a move.
						if (m_selection.Count == 0 && earlyHit != default)
							m_controller.Selection.Apply(new[] { earlyHit },
								Visualization.Query.SelectionChange.Replace);
						if (m_selection.Count > 0)
						{
							var first = m_selection[0] as SelectedObject;
							if (first != null && first.Level > 2)
							{
								// Objects is read as an array whose element 2 may be the
								// ShipTrackPoint. Any other type there skips the move path.
								var o = ((object[])first.Objects)[2] as ShipTrackPoint;
								if (o != null && pt.IsCloseTo(o.x, o.y, tolerance))
								{
									m_movingObject = first;
									any = handled = true;
									continue;
								}
							}
						}
					}
					if (earlyHit == default)
						continue;
					m_controller.Selection.Apply(new[] { earlyHit },
						Visualization.Query.SelectionChange.Replace);
					if (m_selection.Count > 0)
					{
						var first = m_selection[0] as SelectedObject;
						if (first != null && ((object[])first.Objects)[0] is EVRALIX.EFDC.ShipInfo shipInfo)
							shipInfo.ShipInfoData.ShowAllTracks = false;
					}
					any = handled = true;
					break;
				#endregion
				#region Propwash / Calibration
				case EVRALIX.EFDC.ViewLayers.PropWashMeshLayer:
				case EVRALIX.EFDC.CalibrationLayer:
					var sel = new EVRALIX.Common.SystemHelpers.Selection();
					// This ignores the library hit and item and runs the layer's own hit test with
					// a fresh Selection. Its Objects are read as a List<object>.
					if (adapterEarly.LegacyLayer.SelectObjectAt(ref sel, pt, tolerance, true))
					{
						m_controller.Selection.Apply(
							((List<object>)sel.Objects).Select(adapterEarly.CreateHit).ToList(),
							Visualization.Query.SelectionChange.Replace);
						any = handled = true;
					}
					break;
				#endregion
				#region Default EFDC_Layer fallback
				// Cases are tested top to bottom. This catch-all must stay below any listed layer
				// type that derives from EFDC_Layer, or it would take their picks.
				case EFDC_Layer _:
					if (SelectFallbackPick(adapterEarly, earlyHit, item, mods))
						any = handled = true;
					break;
				#endregion
				#region LabelLayer
				case EVRALIX.Common.ViewLayers.LabelLayer _:
					// A label hit claims the pick without changing the selection.
					if (item is TextLabel) any = handled = true;
					break;
				#endregion
				}
			}

			// With no modifier held: after a hit, re-apply the active mode and
			// refresh the cell info; without a hit, clear the prior selection.
			if ((mods & (Visualization.Input.InputModifiers.Shift | Visualization.Input.InputModifiers.Control | Visualization.Input.InputModifiers.Alt)) == 0)
			{
				if (any)
				{
					if (m_active_mode == EVRALIX.Common.OpenGL.MouseMode.LabelSelect)
						ChangeMouseModeState(EVRALIX.Common.OpenGL.MouseMode.LabelSelect);
					if (m_temp_mode == EVRALIX.Common.OpenGL.MouseMode.Select && m_selection.Count > 0)
						GetCellInfo(true);
				}
				else
				{
					// Apply an empty Replace so any earlier Replace-set goes
					// away.
					m_controller.Selection.Apply(
						System.Array.Empty<Visualization.Query.FeatureHit>(),
						Visualization.Query.SelectionChange.Replace);
				}
			}
			// Always true, also on the early exits, so the library treats every select gesture as
			// consumed.
			return true;
		}

		/// <summary>
		/// Grid / drifter pick used by the model layer and by a hidden or
		/// non-selectable ship-track layer. Returns true when the pick was
		/// handled.
		/// </summary>
		private bool SelectFallbackPick(EVRALIX.Common.ViewLayers.LegacyLayerMapAdapter adapter,
			Visualization.Query.FeatureHit hit,
			object item,
			Visualization.Input.InputModifiers mods)
		{
			if (item is Cell cellFb)
			{
				ApplyCellGesture(adapter, hit, cellFb, mods);
				glControl1.Invalidate();
				tsslStatus.Text = "Found cell.";
				return true;
			}
			if (!(item is DrifterPosition))
				return false;
			// With Ctrl held, a drifter click leaves the selection unchanged and only redraws, but
			// it still counts as handled.
			if ((mods & Visualization.Input.InputModifiers.Control) == 0)
			{
				if ((mods & Visualization.Input.InputModifiers.Shift) != 0)
					m_controller.Selection.Apply(new[] { hit },
						Visualization.Query.SelectionChange.Add);
				else if ((mods & Visualization.Input.InputModifiers.Alt) != 0)
					m_controller.Selection.Apply(new[] { hit },
						Visualization.Query.SelectionChange.Remove);
				else
					m_controller.Selection.Apply(new[] { hit },
						Visualization.Query.SelectionChange.Replace);
			}
			glControl1.Invalidate();
			return true;
		}

		/// <summary>
		/// Returns the leaves of <see cref="m_layerTree"/> in click-resolution
		/// order. If a layer is the user's currently-armed Selected.Layer, its
		/// connected leaf goes first so the layer wins ties on coincident
		/// geometry; everything else walks in scene tree order afterward.
		/// </summary>
		private IEnumerable<Visualization.Composition.LayerLeafNode> ClickWalkOrder()
		{
			// Null when there is no tree projection or the selected layer is not a Layer. The walk
			// is then plain scene order.
			var armed = m_treeProjection?.AdapterFor(layerControl1.SelectedLayer as EVRALIX.Common.ViewLayers.Layer);
			Visualization.Composition.LayerLeafNode first = null;
			if (armed != null)
				foreach (var l in m_layerTree.Leaves(false))
					if (ReferenceEquals(l.Layer, armed)) { first = l; break; }
			// The armed leaf is yielded first and skipped by reference below, so it is never
			// visited twice. The iterator is lazy, so leaves after a handled pick are never
			// enumerated.
			if (first != null) yield return first;
			foreach (var l in m_layerTree.Leaves(false))
				if (!ReferenceEquals(l, first)) yield return l;
		}

		/// <summary>
		/// Drives the grid-selection state machine: Ctrl extends along the
		/// path between the previously-selected cell and the new one; Shift
		/// adds the new cell; Alt subtracts; otherwise replaces with a
		/// single cell.
		/// </summary>
		private void ApplyCellGesture(EVRALIX.Common.ViewLayers.LegacyLayerMapAdapter adapter,
			Visualization.Query.FeatureHit hit,
			Cell cell,
			Visualization.Input.InputModifiers mods)
		{
			if ((mods & Visualization.Input.InputModifiers.Control) != 0)
			{
				// Ctrl: extend along the i/j path between previous + new.
				var previous = m_selection.Last as Cell;
				if (previous != null)
				{
					var path = EVRALIX.EE_Selection.CellPath(m_model, previous, cell);
					m_controller.Selection.Apply(
						path.Select(adapter.CreateHit).ToList(),
						Visualization.Query.SelectionChange.Add);
					// The IsSelected flags are set along with the controller selection so the grid
					// draws the whole path.
					foreach (Cell c in path) c.IsSelected = true;
				}
				else
				{
					m_controller.Selection.Apply(new[] { hit },
						Visualization.Query.SelectionChange.Add);
					cell.IsSelected = true;
				}
			}
			else if ((mods & Visualization.Input.InputModifiers.Shift) != 0)
			{
				// Shift: add this cell to the selection (don't clear prior).
				m_controller.Selection.Apply(new[] { hit },
					Visualization.Query.SelectionChange.Add);
				cell.IsSelected = true;
			}
			else if ((mods & Visualization.Input.InputModifiers.Alt) != 0)
			{
				// Alt: remove just this cell.
				m_controller.Selection.Apply(new[] { hit },
					Visualization.Query.SelectionChange.Remove);
				cell.IsSelected = false;
			}
			else
			{
				// Plain click: replace the entire selection with this cell.
				m_controller.Selection.Apply(new[] { hit },
					Visualization.Query.SelectionChange.Replace);
				// The grid is cleared before the new cell is flagged. Reversing the two would wipe
				// the new flag.
				cell.Grid.ClearSelection();
				cell.IsSelected = true;
			}
		}

		/// <summary>
		/// Library drag-move handler for select mode. Right-button drags are
		/// left to the library; an active label drag and the label hover
		/// cursor are handled here, everything else goes to PointerDragTail.
		/// </summary>
		internal bool SelectDragMove(EVRALIX.Visualization.Input.PointerEvent e)
		{
			// Right-button drag must not intercept: the library uses it for
			// the context-menu path.
			if (e.Button == Visualization.Input.PointerButton.Right) return false;
			if (!PointerMoveHead(e, out var p, out var pt)) return true;

			// An active label drag takes precedence.
			if (m_labelDrag != null)
			{
				LabelDragMove(e);
				return true;
			}

			// Label-drag hover cursor.
			if (e.Button == Visualization.Input.PointerButton.None)
			{
				// The hover cursor is set only when no button is down.
				var labelHover = FindDraggableLabelAt(e.ScreenPoint);
				if (labelHover != null)
					Cursor = Cursors.SizeAll;
			}

			PointerDragTail(e, p, pt);
			return true;
		}

		/// <summary>
		/// Library BandBegin entry-point: stores the draw mode of the band
		/// once the pointer-down preamble accepts the event.
		/// </summary>
		internal void BandBegin(EVRALIX.Common.Enums.DrawMode draw,
			EVRALIX.Visualization.Input.PointerEvent e)
		{
			if (!PointerDownPreamble(e, out var pt, out var p)) return;
			m_draw = draw;
		}

		/// <summary>
		/// Bridge between the library's per-vertex callback and the per-form
		/// <see cref="Polyline3D"/> construction (polyline.Add +
		/// glControl1.Invalidate). After this returns, <see cref="m_startdraw"/>
		/// is true with <see cref="m_poly"/> holding the polyline.
		/// </summary>
		internal void BandPolyAddVertex(EVRALIX.Visualization.Input.PointerEvent e)
		{
			// Fires for each left-click; the preamble guards the active mode.
			if (!PointerDownPreamble(e, out var pt, out _)) return;
			// Only the first vertex creates the polyline. Later clicks append to m_poly.
			if (!m_startdraw)
			{
				m_poly = new Polyline3D(PolylineType.Polyline);
				m_poly.ShowMarkers = true;
				m_poly.IsEditable = true;
				m_startdraw = true;
			}
			// Mark polyline drawing as active.
			m_draw = EVRALIX.Common.Enums.DrawMode.Polyline;
			m_poly.Add(pt);
			glControl1.Invalidate();
		}

		/// <summary>
		/// True if the form is currently capturing multi-vertex polyline
		/// vertices. Reads <c>m_draw == DrawMode.Polyline</c>.
		/// </summary>
		internal bool BandPolyIsDrawing => m_draw == EVRALIX.Common.Enums.DrawMode.Polyline;

		/// <summary>
		/// Applies a completed band selection. When an EFDC_Layer is armed
		/// for editing, the query goes through that layer's adapter;
		/// otherwise the whole layer tree is queried.
		/// </summary>
		internal void FinalizeBandSelection(EVRALIX.Visualization.Query.SpatialFilter filter, bool reset)
		{
			AddUserDefinedLabel();

			IEnumerable<Visualization.Query.FeatureHit> hits;
			// If the armed layer has no adapter, the query falls back to the whole tree.
			if (layerControl1.EditingLayer is EFDC_Layer armed
				&& m_treeProjection?.AdapterFor(armed) is Common.ViewLayers.LegacyLayerMapAdapter targeted)
				hits = targeted.Query(filter, m_controller.Camera);
			else
				hits = m_layerTree.Query(filter, m_controller.Camera);

			// reset picks Replace, otherwise the hits are added to the current selection.
			m_controller.Selection.Apply(
				hits.ToList(),
				reset ? Visualization.Query.SelectionChange.Replace
				: Visualization.Query.SelectionChange.Add);
		}

		/// <summary>
		/// Cleanup after a band gesture. Always runs.
		/// </summary>
		internal void BandEnd()
		{
			// Only reset m_draw for the rect-band / point gestures. For
			// polyline the draw flag must survive across the LMB-UP boundary
			// so the next left-click keeps accumulating vertices. Reset only
			// happens via BandPolyDone.
			if (m_draw != EVRALIX.Common.Enums.DrawMode.None && m_draw != EVRALIX.Common.Enums.DrawMode.SingleLine
				&& m_draw != EVRALIX.Common.Enums.DrawMode.Polyline && m_draw != EVRALIX.Common.Enums.DrawMode.Move)
				m_draw = EVRALIX.Common.Enums.DrawMode.None;
			glControl1.Invalidate();
			// Every band gesture ends back in Select, then Active_Mode reapplies the active mode.
			m_temp_mode = MouseMode.Select;
			Cursor = Cursors.Default;
			Active_Mode();
		}

		/// <summary>
		/// Ends polyline drawing: clears the polyline and returns to
		/// select mode.
		/// </summary>
		internal void BandPolyDone()
		{
			// Expects BandPolyAddVertex to have created m_poly. With no vertex ever added, m_poly
			// is null here.
			m_poly.Clear();
			m_draw = EVRALIX.Common.Enums.DrawMode.None;
			tsslStatusLabel.Text = " ";
			ChangeMouseModeState(MouseMode.Select);
			glControl1.Invalidate();
		}

		/// <summary>
		/// Right-release-without-drag: shows the select context menu
		/// (<see cref="ShowSelectContextMenu"/>) at the pointer's screen
		/// coordinates.
		/// </summary>
		internal void BandContextRequested(EVRALIX.Visualization.Input.PointerEvent e)
		{
			ShowSelectContextMenu(e.ScreenPoint);
		}

		// ---------- Move-node gesture ----------

		/// <summary>
		/// Converts the pointer position to world coordinates and stores it
		/// in <see cref="m_current"/>. Returns false when this form is not
		/// the active MDI child or OpenGL is not loaded.
		/// </summary>
		private bool MoveNodeAt(EVRALIX.Visualization.Input.PointerEvent e, out EVRALIX.Common.Geometry.Point3D pt)
		{
			pt = null;
			// Only the active MDI child, or a form with no MDI parent, converts pointer positions.
			if (MdiParent != null && MdiParent.ActiveMdiChild != (Form)this)
				return false;
			if (!m_GlLoaded) return false;
			// ScreenToWorld runs against this control's GL context, so it is made current first.
			glControl1.MakeCurrent();
			Point screen = new Point((int)e.ScreenPoint.X, (int)e.ScreenPoint.Y);
			pt = m_viewer.ScreenToWorld(screen, _fromViewer, 0);
			// Z is flattened so nodes stay on the 2D plane.
			pt.Z = 0;
			// m_current is updated in place. MoveNodeMove hands m_current, not pt, to ChangePoint.
			m_current.Assign(pt, true);
			return true;
		}

		internal void MoveNodeGrab(EVRALIX.Visualization.Input.PointerEvent e)
		{
			if (!MoveNodeAt(e, out var pt)) return;
			EVRALIX.Common.Geometry.Point3D node = FindPointAt(pt);
			if (node == null) { Cursor = Cursors.Default; return; }
			HighlightNode(node);
			m_moveNodeDragging = true;
		}

		internal void MoveNodeMove(EVRALIX.Visualization.Input.PointerEvent e)
		{
			if (!MoveNodeAt(e, out var pt)) return;
			bool leftDown = e.Button == EVRALIX.Visualization.Input.PointerButton.Left;
			if (m_moveNodeDragging)
			{
				// While dragging, moves without the left button do nothing until release or
				// cancel.
				if (!leftDown) return;
				if (m_poly != null)
				{
					// The polyline's SelectedID decides which vertex moves.
					m_poly.ChangePoint(m_poly.SelectedID, m_current);
					InvalidateEditableOverlays();
					glControl1.Invalidate();
				}
				return;
			}
			EVRALIX.Common.Geometry.Point3D hit = FindPointAt(pt);
			if (hit != null)
			{
				HighlightNode(hit);
				// Hovering a node with the left button already down starts a drag without a
				// separate grab.
				if (leftDown) m_moveNodeDragging = true;   // left still down
			}
			else
			{
				Cursor = Cursors.Default;
			}
		}

		/// <summary>Highlight the single node-under-cursor (selected marker).</summary>
		private void HighlightNode(EVRALIX.Common.Geometry.Point3D node)
		{
			Cursor = Cursors.NoMove2D;
			m_selection.Clear(false);
			m_selection.Add(node);
		}

		/// <summary>Invalidate editable overlays so their markers re-render.</summary>
		private void InvalidateEditableOverlays()
		{
			foreach (var layer in m_layers)
			{
				if (layer is OverlayLayer scatter && scatter.IsEditable)
					scatter.ReDraw();
			}
		}

		internal void MoveNodeRelease()
		{
			// Without a drag, a hover highlight stays in m_selection after release.
			if (m_moveNodeDragging)
			{
				m_selection.Clear(false);
				m_moveNodeDragging = false;
				glControl1.Invalidate();
			}
			Cursor = Cursors.Default;
			Active_Mode();
		}

		internal void MoveNodeCancel()
		{
			m_selection.Clear(false);
			m_poly?.ClearSelection();
			m_moveNodeDragging = false;
			Cursor = Cursors.Default;
			glControl1.Invalidate();
		}
		// ---------- Play-mode external clock + layer stepper ----------
		// During play the model's timer can take over the streamlet clock:
		// the real inter-tick wall time is routed into StreamClock.Tick so
		// the streamlets advance between model frames. The hold / wall-step
		// / trail-life resolvers are read by the time control.
		private StreamletClock StreamClock
		{
			get
			{
				if (m_streamClock == null)
				{
					// Advance the streaming layers, invalidate the view, and
					// run only while animating.
					m_streamClock = new StreamletClock(
						() => HasVisibleStreaming(),
						dt => AdvanceStreamingLayers(dt),
						() => glControl1.Invalidate(),
						() => EVRALIX.Common.Utilities.isAnimating);

					// Hooked only when the clock is created, which happens once, so one Dispose
					// handler is registered.
					Disposed += (s, e) => { m_streamClock?.Dispose(); };
				}
				return m_streamClock;
			}
		}

		/// <summary>True when the form is visible and one of its vector layers is streaming.</summary>
		private bool HasVisibleStreaming()
		{
			// A minimized / hidden host has nothing to stream.
			if (!this.Visible || this.WindowState == FormWindowState.Minimized) return false;

			for (int i = 0; i < m_layers.Count; i++)
			{
				if (m_layers[i] is EE_Vector2D vec && vec.IsStreaming) return true;
			}
			return false;
		}
		private void AdvanceStreamingLayers(double dtSeconds)
		{
			for (int i = 0; i < m_layers.Count; i++)
			{
				if (m_layers[i] is EE_Vector2D vec) vec.AdvanceStream(dtSeconds);
			}
		}

		private void PollStreamClock()
		{
			EnsureHoldRegistered();
			// The clock is not created until something streams. Once it exists it is polled every
			// time, so it sees HasVisibleStreaming turn false.
			if (m_streamClock != null || HasVisibleStreaming())
				StreamClock.Poll();
		}

		private void EnsureHoldRegistered()
		{
			if (m_holdRegistered) return;
			// The flag is set before registering, so the handlers are added once per form however
			// often polling runs.
			m_holdRegistered = true;
			TimeControl.AddHoldProvider(ResolveSnapshotHold);
			TimeControl.AddHoldTickHandler(RepaintDuringHold);
			Disposed += (s, e) =>
			{
				// Removing with a fresh delegate from the same method group works because
				// delegates compare equal by target and method. This keeps the time control from
				// calling a disposed form.
				TimeControl.RemoveHoldProvider(ResolveSnapshotHold);
				TimeControl.RemoveHoldTickHandler(RepaintDuringHold);
			};
		}

		/// <summary>
		/// Time-control hold tick: refreshes the view while the form is
		/// visible and a layer is still streaming.
		/// </summary>
		private void RepaintDuringHold()
		{
			if (!this.Visible || this.WindowState == FormWindowState.Minimized) return;
			if (!HasVisibleStreaming()) return;
			// Refresh paints at once, during the hold tick, rather than queuing a paint.
			glControl1.Refresh();
		}

		/// <summary>
		/// The longest streaming layer's SnapshotHoldSeconds; 0 (no hold)
		/// when no layer streams.
		/// </summary>
		public double ResolveSnapshotHold()
		{
			// The maximum starts at 0, so non-positive holds never count. For example, layers with
			// 0.5 and 2.0 give 2.0.
			double max = 0;
			for (int i = 0; i < m_layers.Count; i++)
			{
				if (m_layers[i] is EE_Vector2D vec && vec.IsStreaming
					&& vec.StreamOptions.SnapshotHoldSeconds > max)
					max = vec.StreamOptions.SnapshotHoldSeconds;
			}
			return max;
		}

		/// <summary>
		/// Wall step per model frame: the clock's average wall step, capped
		/// at 0.25s; 0 when none is known.
		/// </summary>
		public double ResolveStreamWallStep()
		{
			double wall = m_streamClock?.AverageWallStepSeconds ?? 0d;
			// The negated test also returns 0 for NaN. For example, 0.4 s gives 0.25 and 0.1 s
			// stays 0.1.
			if (!(wall > 0)) return 0;
			return Math.Min(wall, 0.25);
		}

		/// <summary>
		/// The longest streaming layer's LifeSeconds (trail horizon).
		/// 0 = no streaming.
		/// </summary>
		public double ResolveStreamTrailLife()
		{
			// Same maximum rule as the hold. Layers with 3 and 8 seconds give 8.
			double max = 0;
			for (int i = 0; i < m_layers.Count; i++)
			{
				if (m_layers[i] is EE_Vector2D vec && vec.IsStreaming
					&& vec.StreamOptions.LifeSeconds > max)
					max = vec.StreamOptions.LifeSeconds;
			}
			return max;
		}

		/// <summary>
		/// Hands the streamlet clock to an external driver (the play loop)
		/// until the returned scope is disposed.
		/// </summary>
		public System.IDisposable BeginStreamExternalDrive(bool reset)
		{
			// Layers are flagged as externally driven before the clock starts. Reading StreamClock
			// creates the clock if needed.
			SetStreamExternallyDriven(true);
			var inner = StreamClock.BeginExternalDrive(reset, ResetStreamingLayers);
			return new ExternalDriveScope(this, inner);
		}

		/// <summary>Routes the model's wall-clock delta into the streamlet clock.</summary>
		public void TickStreamClock(double dtSeconds)
		{
			// Before the clock exists this tick is dropped.
			m_streamClock?.Tick(dtSeconds);
		}

		/// <summary>True when this forms layers have streaming toggled on.</summary>
		public bool HasStreamingLayers()
		{
			// Unlike HasVisibleStreaming, this ignores whether the form is visible or minimized.
			for (int i = 0; i < m_layers.Count; i++)
			{
				if (m_layers[i] is EE_Vector2D vec && vec.IsStreaming) return true;
			}
			return false;
		}

		/// <summary>
		/// Resets the stream of every vector layer.
		/// </summary>
		private void ResetStreamingLayers()
		{
			for (int i = 0; i < m_layers.Count; i++)
			{
				if (m_layers[i] is EE_Vector2D vec) vec.ResetStream();
			}
		}

		private void SetStreamExternallyDriven(bool driven)
		{
			for (int i = 0; i < m_layers.Count; i++)
			{
				if (m_layers[i] is EE_Vector2D vec) vec.SetStreamExternallyDriven(driven);
			}
		}
		public event EventHandler<EventArgs> GotoTimeClicked;
		public event EventHandler<EventArgs> SettingTimeFrameClicked;
		public void SelecteCells_Update(object sender, EventArgs e)
		{
			glControl1.Invalidate();
		}
	}
}
