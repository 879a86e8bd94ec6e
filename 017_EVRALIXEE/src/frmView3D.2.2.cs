using System;
using System.Drawing;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.ViewLayers;

using EVRALIX.EE;
using EVRALIX.EFDC;
using ProjNet.CoordinateSystems.Transformations;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Controls;
using OpenTK.Graphics.OpenGL;
using EVRALIX.Common.SystemHelpers;
using OpenTK.Mathematics;
using EVRALIX.Interfaces;
using OpenTK.WinForms;
using OpenTK.Windowing.Desktop;
using EVRALIX.Common.TimeHelpers;
using MongoDB.Driver.Core.Misc;

namespace EVRALIX.EE
{
	public partial class frmView3D : frmBase, IFormTimeUpdater
	{
		private void glControl1_Resize(object sender, EventArgs e)
		{
			if (!gl_loaded) return;

			// A minimized or zero-sized control would give a zero-sized viewport, so the resize is
			// skipped.
			if (glControl1.ClientRectangle.Width < 1 || glControl1.ClientRectangle.Height < 1) return;
			try
			{
				// The context must be current before SetView issues GL viewport and projection
				// calls.
				glControl1.MakeCurrent();

				m_viewer.SetView(glControl1.ClientRectangle, true);

				glControl1.Invalidate();

				// Update Position of All Controls
				foreach (Control c in glControl1.Controls)
				{
					// Child controls pushed fully off the client area are moved back inside. Only
					// the first matching edge is corrected on each resize.
					if (c.Top <= -c.Height) c.Top = 5;
					else if (c.Top >= glControl1.Height) c.Top = glControl1.Height - c.Height - 20;
					else if (c.Left <= -c.Width) c.Left = 5;
					else if (c.Left >= glControl1.Width) c.Left = glControl1.Width - c.Width - 5;
				}

				UpdateView();
			}
			catch (Exception ex) { var x = ex.Message; }
		}

		public void UpdateView()
		{
			glControl1.Invalidate();
		}

		private void glControl1_Paint(object sender, PaintEventArgs e)
		{
			if (!gl_loaded) return;
			glControl1.MakeCurrent();

			var s = Light.LightOn;

			GL.ClearColor(m_viewer.BackgroundColor);
			GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);

			var viewMatrix = m_viewer.ViewMatrix;
			GL.LoadMatrix(ref viewMatrix);

			// Rasters are drawn before the layers. Vectors, selection, flight path and text come
			// after, so they draw on top.
			DrawRasters();

			ResetDrawLayers(false);
			
			DrawVectors();
			DrawSelection();
			DrawFlightPath(m_viewer, false);
			DrawTexts();

			GL.Flush();
			// Frames and the legend update after the swap, from the same time and view angle.
			glControl1.SwapBuffers();

			// Frames take time as fractional days since DateBase.
			var time = (timeControl1.Value - m_model.Timing.DateBase).TotalDays;
			UpdateTimeFrames(timeControl1.UseGlobal, time);
			foreach (var frame in m_frames)
			{
				frame.Angle = m_viewer.Angle;
				frame.Invalidate();
			}

			m_legend.Refresh(m_model, m_layers, timeControl1.ToString(), m_viewer as View3D);
			m_legend.UpdateSize();
			m_legend.Invalidate();
		}

		public void ToggleJulianDates(bool isJulian)
		{
			timeControl1.TimeArray.IsJulian = isJulian;
			m_legend.Refresh(m_model, m_layers, timeControl1.ToString(), m_viewer as View3D);
			m_legend.UpdateSize();
			m_legend.Invalidate();
			timeControl1.UpdateTimeArray(timeControl1.TimeArray);
			ChangeTimeOptions(null, null);
			timeControl1.Invalidate();
		}

		public void IncreaseLegendFonts()
		{
			Font fnt = m_legend.TextFont;
			m_legend.TextFont = new Font(fnt.Name, fnt.Size + 1, fnt.Style, GraphicsUnit.Point);
			fnt = m_legend.HeaderFont;
			m_legend.HeaderFont = new Font(fnt.Name, fnt.Size + 1, fnt.Style, GraphicsUnit.Point);
			fnt = m_legend.TimeFont;
			m_legend.TimeFont = new Font(fnt.Name, fnt.Size + 1, fnt.Style, GraphicsUnit.Point);
			m_legend.Invalidate();
		}

		public void DecreaseLegendFonts()
		{
			Font fnt = m_legend.TextFont;
			// Each font stops shrinking below size 1. The first font that stops also stops the
			// later ones, which then keep their size.
			if (fnt.Size < 1) return;
			m_legend.TextFont = new Font(fnt.Name, fnt.Size - 1, fnt.Style, GraphicsUnit.Point);
			fnt = m_legend.HeaderFont;
			if (fnt.Size < 1) return;
			m_legend.HeaderFont = new Font(fnt.Name, fnt.Size - 1, fnt.Style, GraphicsUnit.Point);
			fnt = m_legend.TimeFont;
			if (fnt.Size < 1) return;
			m_legend.TimeFont = new Font(fnt.Name, fnt.Size - 1, fnt.Style, GraphicsUnit.Point);
			m_legend.Invalidate();
		}

		private void glControl1_KeyDown(object sender, KeyEventArgs e)
		{
			if (!gl_loaded) return;

			switch (e.KeyCode)
			{
				case Keys.F2: // Help
					string title = "Shortcut keys in 3D View";
					frmReport.ShowShortcutKeys(m_parent, "Help3DView.htm", title);
					return;

				case Keys.F4: // Toggle Fullscreen
					this.ChangeFormStyle(FormBorderStyle == FormBorderStyle.None);
					return;

				case Keys.F5: // Refresh
					if (timeControl1.TimeArray.Times == null) return;
					UpdateTime(true, timeControl1.Value, timeControl1.Play);
					glControl1.Invalidate();
					return;

				case Keys.F7: // Toggle Date/time/Julian
					timeControl1.TimeArray.IsJulian = !timeControl1.TimeArray.IsJulian;
					if (timeControl1.UseGlobal)
					{
						// In global mode the main form applies the Julian toggle to every view.
						// Otherwise only this view changes.
						if (m_parent is frmMain) (m_parent as frmMain).ToggleJulianDates(timeControl1.TimeArray.IsJulian);
					}
					else ToggleJulianDates(timeControl1.TimeArray.IsJulian);
					return;

				case Keys.F10: // Show Camera Settings
					var cameraDetails = m_viewer.Camera.ToString();
					CommonLib.ClipboardSetText(cameraDetails);
					DialogService.Show(cameraDetails);
					return;

				case Keys.Space:
					glControl1.Invalidate();
					return;

				// CTRL + E: View global extent
				// ALT + E: For exporting bitmap
				case Keys.E:
					if (e.Control) ViewFullExtent();
					else if (e.Alt) ExportBitmap();
					break;

				// CTRL + W: For setting window size
				case Keys.W:
					if (e.Control) SetWindowSize();
					break;

				case Keys.OemCloseBrackets:
					if (e.Shift) DecreaseLegendFonts();
					break;

				case Keys.OemOpenBrackets:
					if (e.Shift) IncreaseLegendFonts();
					break;

				// ALT + L: Show layout dialog (save)
				// CTRL + L: Show light dialog
				// ALT + K: Show layout dialog (open)
				case Keys.L:
					if (e.Alt) LayoutSettings.ShowDialog(this, m_model, "3D Layout (*.3dl)|*.3dl|All Files (*.*)|*.*", true);
					else if (e.Control) TurnLightOnOff();
					break;

				case Keys.K:
					if (e.Alt)
					{
						FolderSettings.SetWorkingFolder(m_model.WorkPath);
						LayoutSettings.ShowDialog(this, m_model, "3D Layout (*.3dl)|*.3dl|All Files (*.*)|*.*", false);
					}
					break;

				case Keys.Escape:
					// Escape always cancels the token. The Z rotation stops only if the user
					// confirms, and otherwise it resumes.
					tokenSource.Cancel();
					if (m_timer.Enabled && m_IsRotateZ)
					{
						m_timer.Stop();
						if (Utilities.AskToESC("Animation"))
						{
							FinalizeRotationZ();
							btnRotateZ.Checked = false;
							btnFly.Enabled = true;
							this.Cursor = Cursors.Default;
						}
						else m_timer.Start();
					}
					break;

				case Keys.Home:
					timeControl1.GoFirst();
					SetTime(timeControl1.Value);
					break;

				case Keys.End:
					timeControl1.GoLast();
					SetTime(timeControl1.Value);
					break;

				case Keys.PageUp:
					// Ctrl jumps 100 time steps, Shift jumps 10, and no modifier jumps 1.
					if (e.Control) timeControl1.Go(-100);
					else if (e.Shift) timeControl1.Go(-10);
					else timeControl1.Go(-1);
					SetTime(timeControl1.Value);
					break;

				case Keys.PageDown:
					if (e.Control) timeControl1.Go(100);
					else if (e.Shift) timeControl1.Go(10);
					else timeControl1.Go(1);
					SetTime(timeControl1.Value);
					break;

				case Keys.G:
					if (e.Control) GotoTime(); 
					break;

				default:
						m_viewer.OnKeyPress(e.KeyCode);
						glControl1.Invalidate();
					break;
			}
		}

		private void glControl1_MouseDown(object sender, MouseEventArgs e)
		{
			if (!gl_loaded) return;

			if (!m_selectObject && e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				object hit = null;
				Select();
				switch (m_active_mode)
				{
					case MouseMode.PanMouse: m_view_changed = true; break;
					case MouseMode.RotateMouse: m_view_changed = true; break;
				}
				Ray3D ray = m_viewer.GetMousePosition(e.X, e.Y);
				var tol = 1.5f * (float)m_viewer.Distance(m_sel_tol, _toViewer);
				m_selection.Clear();
				// Layers are tested from last to first, so the topmost visible, selectable layer
				// wins. The first hit ends the search.
				for (int i = m_layers.Count - 1; i >= 0; i--)
				{
					var layer = m_layers[i];
					if (layer is OverlayLayer)
					{
						OverlayLayer lyr = (OverlayLayer)layer;
						if (!lyr.IsVisible || !lyr.IsSelectable) continue;
						hit = lyr.GetObjectAt(m_viewer, ray, tol);
						if (hit is Object3D)
						{
							m_selection.Add(hit);
							// An overlay hit switches the mouse into drag mode. MouseMove then
							// moves the object until MouseUp clears it.
							m_selectObject = true;
							m_selectedLayer = layer;
							glControl1.Invalidate();
							break;
						}
					}
					else if (layer is EFDC_Layer)
					{
						EFDC_Layer lyr = (EFDC_Layer)layer;
						if (!lyr.IsVisible || !lyr.IsSelectable) continue;
						hit = lyr.GetObjectAt(m_viewer, ray, tol);
						if (hit != null)
						{
							Cell c = (Cell)hit;
							lblCellInfo.Visible = true;
							lblCellInfo.Text = c.CellInfo(_toUtm);
							if (lyr is EE_Volume || lyr is EE_Surface)
							{
								try
								{
									if (lyr is EE_Volume)
									{
										EE_Volume vol = lyr as EE_Volume;
										// Cell IDs start at 1, so the data row is ID - 1. A lookup
										// failure is only logged, and the cell still gets
										// selected.
										string txt = string.Format("\nLayer: {0}\n{1}: {2}", (vol.LayerIndex + 1), vol.Name, vol.Parameter?.DisplayValue(vol.Data[c.ID - 1][vol.LayerIndex]).ToString(vol.Format));
										lblCellInfo.Text += txt;
									}
									else if (lyr is EE_Surface)
									{
										EE_Surface vol = lyr as EE_Surface;
										string txt = string.Format("\n{0}: {1}", vol.Name, vol.Parameter?.DisplayValue(vol.Data[c.ID - 1]).ToString(vol.Format));
										lblCellInfo.Text += txt;
									}
								}
								catch (Exception ex)
								{
									Console.WriteLine("Error: Could not get the layer data ({0})", ex.Message);
								}
							}
							
							m_selection.Add(hit);
							m_selectedLayer = layer;
							glControl1.Invalidate();
							break;
						}
					}
					else if (layer is EE_Layer3D)
					{
						EE_Layer3D lyr = (EE_Layer3D)layer;
						if (lyr.IsVisible && lyr.IsSelectable)
						{
							hit = lyr.GetObjectAt(m_viewer, ray, tol);
							if (hit != null)
							{
								Cell c = (Cell)hit;
								lblCellInfo.Visible = true;
								lblCellInfo.Text = c.CellInfo(_toUtm);
								m_selection.Add(hit);
								m_selectedLayer = layer;
								glControl1.Invalidate();

								break;
							}
						}
					}
				}
				m_last = e.Location;
			}
			else if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				m_selectObject = false;
				m_last = e.Location;
				glControl1.Invalidate();
			}

			Active_Mode();
		}

		private void glControl1_MouseMove(object sender, MouseEventArgs e)
		{
			if (!gl_loaded) return;
			if (!m_selectObject)
			{
				// Only the active MDI child reacts, so drags over an inactive view do not move its
				// camera.
				if (MdiParent != null && (MdiParent.ActiveMdiChild != this)) return;

				if (e.Button == System.Windows.Forms.MouseButtons.Left)
				{
					if (m_view_changed && m_active_mode == MouseMode.RotateMouse)
					{
						Cursor = Cursors.SizeAll;
						m_viewer.OnMouseMove_LMC(e.X - m_last.X, e.Y - m_last.Y);
						m_last = e.Location;
						glControl1.Invalidate();
					}
				}
				else if (e.Button == System.Windows.Forms.MouseButtons.Right)
				{
					if (ModifierKeys == Keys.Control)
					{
						Cursor = Cursors.SizeAll;
						m_viewer.OnMouseMove_LMC(e.X - m_last.X, e.Y - m_last.Y);
					}
					else
					{
						Cursor = Cursors.Hand;
						m_viewer.OnMouseMove(e.X - m_last.X, e.Y - m_last.Y);
					}
					m_last = e.Location;
					glControl1.Invalidate();
				}
				else if (e.Button == System.Windows.Forms.MouseButtons.Middle)
				{
					Cursor = Cursors.SizeAll;
					m_viewer.OnMouseMove_LMC(e.X - m_last.X, e.Y - m_last.Y);
					m_last = e.Location;
					glControl1.Invalidate();
				}
			}
			else
			{
				foreach (var obj in m_selection)
				{
					if (obj is Object3D)
					{
						Ray3D before = m_viewer.GetMousePosition(m_last.X, m_last.Y);
						Ray3D after = m_viewer.GetMousePosition(e.X, e.Y);

						// Both mouse rays are mapped back to model space and cut with the plane z
						// = 0. The object moves by the difference between the two hits, so a drag
						// follows the ground plane.
						Vector3 v = m_viewer.Backward(before.End);
						Ray3D r2 = new Ray3D(m_viewer.Backward(before.Start), v);

						v = m_viewer.Backward(after.End);
						Ray3D r3 = new Ray3D(m_viewer.Backward(after.Start), v);

						Vector3 n = new Vector3(0, 0, 1);
						Vector3 p = new Vector3(0, 0, 0);

						Vector3 hit1 = r2.IntersectPlane(p, n);
						Vector3 hit2 = r3.IntersectPlane(p, n);

						var dx = hit2.X - hit1.X;
						var dy = hit2.Y - hit1.Y;
						var dz = hit2.Z - hit1.Z;
						(obj as Object3D).OnMouseMove(dx, dy, dz);

						// m_last moves after each step, so each delta is relative to the last
						// mouse position and not the drag start.
						m_last = e.Location;
						glControl1.Invalidate();
					}
				}
			}
		}

		private void glControl1_MouseUp(object sender, MouseEventArgs e)
		{
			if (MdiParent != null && (MdiParent.ActiveMdiChild != this)) return;
			if (!gl_loaded) return;

			m_view_changed = false;

			if (m_selectObject)
			{
				m_selection.Clear();
				m_selectObject = false;
				glControl1.Invalidate();
			}

			Cursor = Cursors.Default;
			Active_Mode();
		}

		private void glControl1_MouseWheel(object sender, MouseEventArgs e)
		{
			if (!gl_loaded) return;

			if (MdiParent != null && (MdiParent.ActiveMdiChild != this)) return;

			m_viewer.OnMouseWheel(e.Delta);
			glControl1.MakeCurrent();
			glControl1.Invalidate();
		}

		private void glControl1_LightChanged(object sender, EventArgs e)
		{
			glControl1.Invalidate();
		}

		public void ChangeTimeOptions(object sender, EventArgs e)
		{
			if (timeControl1.UseGlobal && m_parent is frmMain)
			{
				(m_parent as frmMain).UpdateTimeControl(this.timeControl1.TimeArray);
			}
		}

		public void UpdateTimeControl(TimeArray timeArray)
		{
			if (timeControl1.UseGlobal)
			{
				timeControl1.UpdateTimeArray(timeArray);
				m_legend.Refresh(m_model, m_layers, timeControl1.ToString(), m_viewer as View3D);
				m_legend.Invalidate();
			}
		}

		public void UpdateTimingFrames()
		{
			if (m_frames == null) return;

			foreach (var frame in m_frames)
			{
				if (timeControl1.UseGlobal)
				{
					// The handler is removed before it is added, so repeated calls do not add it
					// twice.
					frame.GotoTimeClicked -= this.OnGotoTime_Click;
					if (m_parent is frmMain) frame.GotoTimeClicked += (m_parent as frmMain).OnGotoTime_Click;
				}
				else
				{
					if (m_parent is frmMain) frame.GotoTimeClicked -= (m_parent as frmMain).OnGotoTime_Click;
					frame.GotoTimeClicked += this.OnGotoTime_Click;
				}
			}
		}

		public void UpdateTimeFrames(bool global, double time)
		{
			foreach (var frame in m_frames)
			{
				// A new frame is attached to the GL control once. Its visibility is kept, and it
				// is flagged as attached so this does not happen again.
				if (frame.IsNewlyCreated)
				{
					var isVisible = frame.Visible;
					frame.AddToParent(glControl1, false);
					frame.Visible = isVisible;

					if (GotoTimeClicked != null) frame.GotoTimeClicked += GotoTimeClicked;
					if (SettingTimeFrameClicked != null) frame.SettingTimeFrameClicked += SettingTimeFrameClicked;
					
					frame.IsNewlyCreated = false;
				}
				frame.UpdateTime(time);
			}
		}

		public void timeControl1_GlobalCheck(object sender, EventArgs e)
		{
			if (timeControl1.UseGlobal)
			{
				var idx = m_manager.TimeIndex;
				timeControl1.SetTimeArray(m_manager, m_manager.TimeArray, idx);
			}
			else
			{
				var idx = m_manager.TimeIndex;
				timeControl1.CloneTimeArray(m_manager, m_manager.TimeArray, idx);
				SetTimeControlByLayerTimes();
			}
			UpdateTimingFrames();
		}

		private void OnGotoTime_Click(object sender, EventArgs e)
		{
			if (sender is float)
			{
				var dateTime1 = (float)sender;
				// A float sender is in days since DateBase. A DateTime sender is an absolute time.
				var date1 = ((Model)m_manager.ActiveModel).Timing.DateBase.AddDays(dateTime1);
				timeControl1.SetTime(date1);
				UpdateTime(true, date1, timeControl1.Play);
			}
			else if (sender is DateTime)
			{
				var date = (DateTime)sender;
				timeControl1.SetTime(date);
				UpdateTime(true, date, timeControl1.Play);
			}
		}

		private void SetTimeControlByLayerTimes()
		{
			if (timeControl1.UseGlobal) return;
			
			for (int i = 0; i < layerControl1.Layers?.Count; i++)
			{
				if (layerControl1.Layers[i] is LPTLayer ||
					layerControl1.Layers[i] is EE_Surface ||
					layerControl1.Layers[i] is EE_Vector2D)
				{
					// Only the first visible layer that is not fixed in time sets the local time
					// array. The method returns after it.
					EFDC_Layer layer = (EFDC_Layer)layerControl1.Layers[i];					
					if (layer != null && layer.IsVisible && !layer.FixedTime)
					{
						// m_IsInProgress blocks timeControl1_TimeScroll while the time array is
						// swapped, so the swap does not start a time update.
						this.m_IsInProgress = true;
						layer.TimeIdx = timeControl1.Index;
						// SetTimeArray builds a new array, so the Julian preference is saved first
						// and put back after.
						var preference1 = timeControl1.TimeArray.IsJulian;
						timeControl1.SetTimeArray(m_manager, GetTimeArray(layer.Parameter.ID), layer.TimeIdx);
						timeControl1.TimeArray.IsJulian = preference1;
						this.m_IsInProgress = false;
						return;
					}
				}
			}
		}

		private TimeArray GetTimeArray(Parameters parId)
		{
			int indexInOutput;
			var baseTime = m_model.Timing.TBEGIN;
			var times = m_model.GetTimes(parId, double.NaN, out indexInOutput);
			return new TimeHelpers.TimeArray(this.m_parent, times, m_model.Timing.DateBase, baseTime, timeControl1.TimeArray.IsJulian);
		}

		public void timeControl1_TimeScroll(object sender, EventArgs e)
		{
			if(m_IsInProgress) return;
			UpdateTime(false, timeControl1.Value, timeControl1.Play);
		}

		public virtual void UpdateTime(bool global, DateTime timeValue, bool isAnimate)
		{
			int indexInOutput = 0;
			if (!gl_loaded) return;

			glControl1.MakeCurrent();
			// A global time change only applies when this view follows the global time; a view
			// with its own time array ignores it.
			if (global == true && !timeControl1.UseGlobal) return;

			var timeVal = timeValue.Subtract(m_model.Timing.DateBase).TotalDays;
			TimeComparer tc = new TimeComparer(m_manager.TimeArray.Tolerance);
			if (global && m_model.Results.Times != null)
			{
				// A comparer result of -1 means the first value is before the second. So the time
				// must lie between the first and last output times.
				if (tc.Compare(timeVal, m_model.Results.Times[0]) == -1 || tc.Compare(m_model.Results.Times[m_model.Results.Times.Length - 1], timeVal) == -1) return;
			}

			Cursor = Cursors.WaitCursor;
			this.m_IsInProgress = true;
			if(timeControl1.UseGlobal) timeControl1.SetTime(timeValue);

			// Get Selection Heights
			m_model.GetTimes(EVRALIX.EFDC.Parameters.WaterDepth, timeVal, out indexInOutput);
			float[] dd = m_model.Results.GetWaterDepth(timeVal, indexInOutput);
			float[] bz = m_model.Results.GetBottomElevation(timeVal, indexInOutput);
			// SelectionHeight is water depth plus bottom elevation, the water surface. For
			// example, depth 2.5 and bottom -1.0 give 1.5. Both arrays are read at the index found
			// by the GetTimes call above.
			for (int i = 0; i < m_model.Grid.LC; i++)
				m_model.Grid.Cells[i].SelectionHeight = dd[i] + bz[i];

			// Change Time
			for (int i = 0; i < m_layers.Count; i++)
			{
				var layer = (Layer)m_layers[i];
				if (layer is EFDC_Layer)
				{
					if (layer is CompositeLayer) GetCompareModels(layer as CompositeLayer, timeVal);
					else if (layer is CompositeLayerVolume) GetCompareModelsVolume(layer as CompositeLayerVolume, timeVal);
					else if (layer is EFDC_Layer)
					{
						BindLayerData(layer as EFDC_Layer, timeVal, isAnimate);
					}
					if (layer is EE_Surface)
					{
						(layer as EE_Surface).AutoScaleView();
					}
				}
				else if (layer is OverlayLayer)
				{
					(layer as OverlayLayer).Update3D(m_viewer, timeVal, indexInOutput);
				}
			}

			ReDraw(false);

			UpdateTimeFrames(global, timeVal);
			m_IsInProgress = false;
			Cursor = Cursors.Default;
			m_parent.Cursor = Cursors.Default;
		}

		private void GetCompareModels(CompositeLayer layer, double time)
		{
			if (layer.FixedTime || !layer.IsVisible) return;

			double[] times;
			TimeComparer tc = new TimeComparer(m_manager.TimeArray.Tolerance);
			int i = 0;
			double tVal = m_model.Timing.TBEGIN;
			times = m_model.GetTimes(layer.Parameter.ID, time, out i, false, diag, layer.ClassOption) ;
			// When no times come back, tVal stays at TBEGIN and i stays 0.
			if(times!=null) tVal = times[i];
			// A nonzero index with the layer already at this time means the data is current, so it
			// is not loaded again.
			if (i != 0 && tc.Equals(layer.Time, time))
			{
				return;
			}
			if (times != null)
			{
				// A time outside the output range uses index 0 for both child layers.
				if (tc.Compare(time, times[0]) == -1 || tc.Compare(times[times.Length - 1], time) == -1) i = 0;
			}
			if (layer.Level == null) layer.Level = 0;

			var l1 = layer.BaseLayer;
			// Both child layers load at the same time value and index. AssignData then combines
			// them.
			EFDC_Layers.ChangeViewOptions3D(this.m_viewer, l1.ID, l1.Model, l1.Parameter.ID, tVal, i, ref l1, null, diag);
			var l2 = layer.SecondaryLayer;
			EFDC_Layers.ChangeViewOptions3D(this.m_viewer, l2.ID, l2.Model, l2.Parameter.ID, tVal, i, ref l2, null, diag);
			layer.AssignData();
		}
	}
}
