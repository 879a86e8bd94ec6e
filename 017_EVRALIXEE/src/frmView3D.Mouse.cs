/*
 * Handles mouse and resize events on the 3D GL control, plus a Julian-date toggle that refreshes
 * the time displays. A left click casts a ray through the layers to pick a cell or a 3D object. A
 * left drag moves a picked object across the z = 0 plane. Otherwise left, right and middle drags
 * move the camera or view, and the wheel is passed to the viewer. The handlers share m_last (the
 * previous cursor point), m_selectObject, m_selection and m_view_changed, which MouseDown sets,
 * MouseMove reads and MouseUp resets. Every mouse and resize handler does nothing until gl_loaded
 * is true.
 */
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

			// A zero-size client area, such as a minimized window, is skipped so SetView never
			// receives an empty rectangle.
			if (glControl1.ClientRectangle.Width < 1 || glControl1.ClientRectangle.Height < 1) return;
			try
			{
				// The GL context must be made current before SetView so the viewport calls reach
				// this control.
				glControl1.MakeCurrent();

				m_viewer.SetView(glControl1.ClientRectangle, true);

				glControl1.Invalidate();

				// Update Position of All Controls
				foreach (Control c in glControl1.Controls)
				{
					// Child controls pushed fully off an edge are pulled back, and only the first
					// matching edge is handled per control. For example, a control 30 high at Top
					// 410 in a 400-high view moves to 400 - 30 - 20 = 350.
					if (c.Top <= -c.Height) c.Top = 5;
					else if (c.Top >= glControl1.Height) c.Top = glControl1.Height - c.Height - 20;
					else if (c.Left <= -c.Width) c.Left = 5;
					else if (c.Left >= glControl1.Width) c.Left = glControl1.Width - c.Width - 5;
				}

				UpdateView();
			}
			catch (Exception ex) { var x = ex.Message; }
		}

		public void ToggleJulianDates(bool isJulian)
		{
			// Once the flag changes, the legend, its 3D overlay, the time array and the time
			// control are all redrawn so each shows the new date style.
			timeControl1.TimeArray.IsJulian = isJulian;
			m_legend.Refresh(m_model, m_layers, timeControl1.ToString(), m_viewer as View3D);
			SyncLegendOverlay3D();
			m_legend.Invalidate();
			timeControl1.UpdateTimeArray(timeControl1.TimeArray);
			ChangeTimeOptions(null, null);
			timeControl1.Invalidate();
		}

		private void glControl1_MouseDown(object sender, MouseEventArgs e)
		{
			if (!gl_loaded) return;

			// A left click starts a pick only when no object drag is in progress.
			if (!m_selectObject && e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				object hit = null;
				Select();
				switch (m_active_mode)
				{
					// Pan and rotate modes mark the view as changing. MouseMove rotates only when
					// this flag is set and the mode is RotateMouse.
					case MouseMode.PanMouse: m_view_changed = true; break;
					case MouseMode.RotateMouse: m_view_changed = true; break;
				}
				Ray3D ray = new Ray3D(e.X, e.Y);
				// The hit tolerance is 1.5 times m_sel_tol after conversion through the viewer's
				// Distance.
				var tol = 1.5f * (float)m_viewer.Distance(m_sel_tol, _toViewer);
				m_selection.Clear();
				// Layers are scanned from last to first, and the first hit ends the scan.
				for (int i = m_layers.Count - 1; i >= 0; i--)
				{
					var layer = m_layers[i];
					if (layer is OverlayLayer)
					{
						OverlayLayer lyr = (OverlayLayer)layer;
						if (!lyr.IsVisible || !lyr.IsSelectable) continue;
						hit = lyr.GetObjectAt(m_viewer, ray, tol);
						// Only an Object3D hit in an overlay layer turns on drag mode. Cell hits
						// only fill the info label.
						if (hit is Object3D)
						{
							m_selection.Add(hit);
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
										// Cell IDs are 1-based, hence ID - 1, and the layer number
										// is shown 1-based. For example, cell 5 with LayerIndex 0
										// reads Data[4][0] and prints "Layer: 1".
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
									// If the value can't be read, the label keeps the basic cell
									// info.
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
				// The press point becomes the origin for the first drag delta.
				m_last = e.Location;
			}
			else if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				// A right press cancels object drag mode.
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
				// Only the active MDI child reacts to drags.
				if (MdiParent != null && (MdiParent.ActiveMdiChild != this)) return;

				if (e.Button == System.Windows.Forms.MouseButtons.Left)
				{
					if (m_view_changed && m_active_mode == MouseMode.RotateMouse)
					{
						Cursor = Cursors.SizeAll;
						m_viewer.Camera.OnMouseMove_LMC(e.X - m_last.X, e.Y - m_last.Y);
						m_last = e.Location;
						glControl1.Invalidate();
					}
				}
				else if (e.Button == System.Windows.Forms.MouseButtons.Right)
				{
					// Only Ctrl alone counts here; for example, Ctrl+Shift takes the else branch.
					if (ModifierKeys == Keys.Control)
					{
						Cursor = Cursors.SizeAll;
						m_viewer.Camera.OnMouseMove_LMC(e.X - m_last.X, e.Y - m_last.Y);
					}
					else
					{
						Cursor = Cursors.Hand;
						m_viewer.OnMouseMove(e.X - m_last.X, e.Y - m_last.Y);
					}
					// m_last is updated after each step, so every delta is measured from the
					// previous event.
					m_last = e.Location;
					glControl1.Invalidate();
				}
				else if (e.Button == System.Windows.Forms.MouseButtons.Middle)
				{
					Cursor = Cursors.SizeAll;
					m_viewer.Camera.OnMouseMove_LMC(e.X - m_last.X, e.Y - m_last.Y);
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
						// The previous and current cursor points become rays, which are mapped
						// back through _fromViewer and intersected with the z = 0 plane. The
						// difference between the two hits is the world displacement applied to the
						// object.
						Ray3D before = new Ray3D(m_last.X, m_last.Y);
						Ray3D after = new Ray3D(e.X, e.Y);

						Vector3 v = m_viewer.Backward(before.End, _fromViewer);
						Ray3D r2 = new Ray3D(m_viewer.Backward(before.Start, _fromViewer), v);

						v = m_viewer.Backward(after.End, _fromViewer);
						Ray3D r3 = new Ray3D(m_viewer.Backward(after.Start, _fromViewer), v);

						Vector3 n = new Vector3(0, 0, 1);
						Vector3 p = new Vector3(0, 0, 0);

						Vector3 hit1 = r2.IntersectPlane(p, n);
						Vector3 hit2 = r3.IntersectPlane(p, n);

						var dx = hit2.X - hit1.X;
						var dy = hit2.Y - hit1.Y;
						var dz = hit2.Z - hit1.Z;
						(obj as Object3D).OnMouseMove(dx, dy, dz);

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

			// Releasing any button stops the rotation started in MouseDown.
			m_view_changed = false;

			if (m_selectObject)
			{
				// Only an object drag clears the selection. A picked cell stays selected until the
				// next left press clears it.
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

			// The wheel delta goes straight to the viewer. The context is made current before the
			// repaint is requested.
			m_viewer.OnMouseWheel(e.Delta);
			glControl1.MakeCurrent();
			glControl1.Invalidate();
		}

	}
}
