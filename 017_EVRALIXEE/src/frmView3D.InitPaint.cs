/*
 * Handles the interactive side of the 3D view: painting the OpenGL control, keyboard shortcuts,
 * mouse picking of cells, legend font sizing, lighting and window sizing, and finding the orbit
 * pivot. A paint runs in a fixed order: sync the scene, render it, publish the pick matrices, draw
 * the flight path, swap buffers, then refresh the cell label and visible time frames. Most
 * handlers change state and then invalidate glControl1, so the change shows on the next paint.
 * Picking walks m_layers from the last entry to the first and stops at the first hit, so layers
 * later in the list take priority.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using static EVRALIX.Bounds;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.Interfaces;
using EVRALIX.Visualization.Hosting.WinForms;
using EVRALIX.Visualization.Input;
using EVRALIX.Visualization.Scene3D;
using EVRALIX.Visualization.Scene3D.Input;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;

using Parameters = EVRALIX.Common.Enums.Parameters;
using Grid = EVRALIX.EFDC.Grid;
using Model = EVRALIX.EFDC.Model;
using Label = System.Windows.Forms.Label;

namespace EVRALIX.EE
{
	public partial class frmView3D : EVRALIX.Common.frmBase, IFormTimeUpdater, IView3DLayoutHost, IViewLayoutHost, IView3DLayerFactory, IViewLayerFactory
	{	
		#region Initialization Methods

		/// <summary>
		/// Lets the user set the size of the OpenGL area in inches, not the size of the whole form.
		/// For example, at 96 dpi a 960x480 pixel area is offered as "10.00, 5.00", and entering
		/// "8, 4" makes the area 768x384 pixels.
		/// </summary>
		private void SetWindowSize()
		{
			//Determine system's dpi
			float dpiX, dpiY;
			using (var graphics = CreateGraphics())
			{
				dpiX = graphics.DpiX;
				dpiY = graphics.DpiY;
			}
			
			SizeF size = glControl1.ClientSize; // Size of the OpenGL viewable area in pixels
			// Everything outside the GL area (borders, toolbars, panels) is kept as a pixel
			// offset, so the form grows or shrinks only by the change in the GL area.
			float otherWidth = this.Width - size.Width;
			float otherHeight = this.Height - size.Height;
			
			// Find size in inches
			float setWidth = size.Width / dpiX;
			float setHeight  = size.Height/ dpiY;

			var result = EVRALIX.Common.SystemHelpers.InputBox.Show("Enter new window size (width, height) in inches:\n", 
				"Set Window Size For View 3D", $"{setWidth:F2}, {setHeight:F2}");

			if(result.ReturnCode == DialogResult.OK)
			{
				// Commas and spaces both split the input and empty pieces are dropped, so "8, 4",
				// "8,4" and "8 4" all give two tokens. Any other count leaves the size unchanged.
				string [] ss = result.Text.Split(new[] {',', ' '}, StringSplitOptions.RemoveEmptyEntries);
				if (ss.Length != 2)
					return;
				// If a token does not parse, TryParse sets that dimension to 0, so the form size
				// on that axis becomes just the surrounding offset.
				float.TryParse(ss[0], out setWidth);
				float.TryParse(ss[1], out setHeight);
				setWidth *= dpiX;
				setHeight *= dpiY;
				// The cast to int truncates any fractional pixel.
				this.Size = new Size((int)(setWidth + otherWidth), (int)(setHeight + otherHeight));
			}
		}
		
	
		#endregion
		#region IView3DLayoutHost Members
		#endregion

		/// <summary>
		/// Both titles get a 14-point font in the shared font name. The main title is shown, while
		/// the subtitle's text is stored but kept hidden.
		/// </summary>
		private void SetTitles(string mainTitle, string subTitle)
		{
			m_viewSettings.MainTitle.Text = mainTitle;
			m_viewSettings.MainTitle.Font = new System.Drawing.Font(EVRALIX.Common.SystemHelpers.StringConstants.FontName, 14);
			m_viewSettings.MainTitle.Visible = true;

			m_viewSettings.SubTitle.Text = subTitle;
			m_viewSettings.SubTitle.Font = new System.Drawing.Font(EVRALIX.Common.SystemHelpers.StringConstants.FontName, 14);
			m_viewSettings.SubTitle.Visible = false;
		}

		#region Event Handlers
			#region FOR OPENTK MOUSE TRACKING
			#endregion
		private void Control_Click(object sender, EventArgs e)
		{
			this.Activate();
		}

		/// <summary>
		/// Plain arrow keys are caught here, before a control can use them to move focus, and
		/// become fly-by moves. Returning true marks them handled, so they never reach
		/// glControl1_KeyDown. keyData includes modifiers, so Shift+Up or Ctrl+Left match no case
		/// and go to the base handler.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			bool flyby = false;
			switch (keyData)
			{
				case Keys.Up:
					FlyByKey(FlyDirection.Forward);
					flyby = true;
					break;

				case Keys.Down:
					FlyByKey(FlyDirection.Backward);
					flyby = true;
					break;

				case Keys.Left:
					FlyByKey(FlyDirection.Left);
					flyby = true;
					break;

				case Keys.Right:
					FlyByKey(FlyDirection.Right);
					flyby = true;
					break;
			}

			if (flyby)
			{
				glControl1.Invalidate();
				return true;
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}
		
		#endregion
		/// <summary>
		/// Flips the light flag, then rebuilds the scene lighting before the repaint so the new
		/// state is drawn.
		/// </summary>
		public void TurnLightOnOff()
		{
			Light.LightOn = !Light.LightOn;
			RefreshSceneLight();
			glControl1.Invalidate();
		}

		public void UpdateLight(object sender, System.EventArgs e)
		{
			RefreshSceneLight();
			glControl1.Invalidate();
		}

		/// <summary>
		/// The dialog lists the 3D color-bar rows first, then the map comment rows, and is shown
		/// modally over this form.
		/// </summary>
		public void ManageControls()
		{
			var overlayRows = new List<EVRALIX.Common.SystemHelpers.Controls.frmWinCtrl.OverlayRow>(this.ColorBarOverlayRows3D());
			overlayRows.AddRange(MapComments3D.OverlayRows());
			EVRALIX.Common.SystemHelpers.Controls.frmWinCtrl dlg = new EVRALIX.Common.SystemHelpers.Controls.frmWinCtrl(glControl1, overlayRows);
			EVRALIX.Common.Utilities.SetControlCenter(this, dlg);
			dlg.ShowDialog(this);
		}

		public void UpdateView()
		{
			glControl1.Invalidate();
		}

		/// <summary>
		/// The frame counter advances before the gl_loaded check, so paints that return early are
		/// still counted.
		/// </summary>
		private void glControl1_Paint(object sender, PaintEventArgs e)
		{
			RenderTiming.NextFrame();

			if (!gl_loaded)
				return;
			
			// Makes this control's GL context current so the sync and render calls draw into it.
			glControl1.MakeCurrent();

			// Syncing can leave m_scene3D null when there is nothing to show. The paint then
			// returns before any buffer swap or label refresh.
			using (var t = RenderTiming.Begin("Frame3D.Sync")) SyncScene3D();
			if (m_scene3D == null)
				return; // scene not yet constructed (empty map)

			using (var t = RenderTiming.Begin("Frame3D.Render"))
				EVRALIX.Common.ViewLayers.MapLayerBridge.RenderFrame(m_viewer, m_scene3D, m_viewSettings.BackgroundColor);
			// The flight path is drawn over the scene with this frame's camera matrices.
			PublishPickMatrices();
			DrawFlightPath(m_viewer);
			// The swap comes after the flight path is drawn, so the overlay is part of the image
			// shown.
			using (var t = RenderTiming.Begin("Frame3D.Swap")) glControl1.SwapBuffers();

			//refresh the timeframes and cell information so the graphs and information get displayed.
			if (lblCellInfo.Visible)
				lblCellInfo.Refresh();
			// The time frames and cell label are refreshed after the swap so they stay on top of
			// the new GL image.
			foreach (EVRALIX.Controls.TimeFrame tf in m_frames)
			{
				if (tf.Visible)
					tf.Refresh();
			}
		}

		/// <summary>
		/// Each of the three legend fonts is rebuilt one point larger with the same name and style,
		/// always in points. For example, 10pt becomes 11pt.
		/// </summary>
		public void IncreaseLegendFonts()
		{
			Font f = m_legend.TextFont;
			m_legend.TextFont = new Font(f.Name, f.Size + 1, f.Style, GraphicsUnit.Point);
			f = m_legend.HeaderFont;
			m_legend.HeaderFont = new Font(f.Name, f.Size + 1, f.Style, GraphicsUnit.Point);
			f = m_legend.TimeFont;
			m_legend.TimeFont = new Font(f.Name, f.Size + 1, f.Style, GraphicsUnit.Point);

			RefreshLegend3D();
		}

		/// <summary>
		/// The fonts are checked and shrunk one after another, and the method stops at the first
		/// font at or below 1 point. For example, with text 8pt and header 1pt, the text becomes
		/// 7pt, the header and time fonts stay the same, and RefreshLegend3D is not called.
		/// </summary>
		public void DecreaseLegendFonts()
		{
			Font f = m_legend.TextFont;
			if (f.Size <= 1.0)
				return;
			m_legend.TextFont = new Font(f.Name, f.Size - 1, f.Style, GraphicsUnit.Point);
			f = m_legend.HeaderFont;
			if (f.Size <= 1.0)
				return;
			m_legend.HeaderFont = new Font(f.Name, f.Size - 1, f.Style, GraphicsUnit.Point);
			f = m_legend.TimeFont;
			if (f.Size <= 1.0)
				return;
			m_legend.TimeFont = new Font(f.Name, f.Size - 1, f.Style, GraphicsUnit.Point);

			RefreshLegend3D();
		}

		/// <summary>
		/// Keys with no case fall to the default branch and repaint. Listed keys whose modifier
		/// test fails, such as a plain E, break without repainting. Arrow keys never arrive here
		/// because ProcessCmdKey consumes them.
		/// </summary>
		private void glControl1_KeyDown(object sender, KeyEventArgs e)
		{
			if (!gl_loaded)
				return;
			switch (e.KeyCode)
			{
				case Keys.F2: // F2 Key Help
				{
					const string caption = "Shortcut keys in 3D View";
					frmReport.ShowShortcutKeys(m_parent, "Help3DView.htm", caption);
					break;
				}
				case Keys.F4: // F4 Key Full Screen
				{
					// The argument is true when the form is currently borderless.
					ChangeFormStyle(this.FormBorderStyle == FormBorderStyle.None);
					break;
				}
				case Keys.F5: // F5 Refresh
				{
					// With no time steps loaded, F5 returns without updating or repainting.
					if (timeControl1.TimeArray.Times == null)
						return;
					UpdateTime(true, timeControl1.Value, timeControl1.Play);
					glControl1.Invalidate();
					break;
				}
				case Keys.F7:	// F7 Toggle Jullian dates
				{
					// The Julian flag is flipped here first. If the control follows global time,
					// the new value goes to the main form (only when the parent is a frmMain);
					// otherwise this view applies it itself.
					timeControl1.TimeArray.IsJulian = !timeControl1.TimeArray.IsJulian;
					if (timeControl1.UseGlobal)
					{
						if (m_parent is frmMain)
						{
							var frm = m_parent as frmMain;
							frm.ToggleJulianDates(timeControl1.TimeArray.IsJulian);
						}
					}
					else
						ToggleJulianDates(timeControl1.TimeArray.IsJulian);
					break;
				}
				case Keys.Space: // Spacebar to refresh screen
				{
					glControl1.Invalidate();
					break;
				}
				case Keys.E:
					// Ctrl+E shows the full extent and Alt+E exports a bitmap. Ctrl is tested
					// first, so Ctrl+Alt+E shows the full extent.
					if (e.Control == true)
						ViewFullExtent();
					else if (e.Alt == true)
						ExportBitmap();
					break;
				case Keys.W:
					if (e.Control == true)
						SetWindowSize();
					break;
				case Keys.OemCloseBrackets:
				{
					if(e.Shift)
						DecreaseLegendFonts(); //Decrease Font Size
					break;
				}
				case Keys.OemOpenBrackets:
				{
					if (e.Shift)
						IncreaseLegendFonts(); // Increase Font Size
					break;
				}
				case Keys.L:
				{
					// Alt+L and Alt+K open the same layout dialog and differ only in the final
					// flag. Alt+K first points the working folder at the model's work path when a
					// model is loaded.
					if (e.Alt == true)
						LayoutSettings.ShowDialog(this, m_model, "3D Layout (*.3dl)|*.3dl|All Files (*.*)|*.*", true);
					else if (e.Control == true)
						TurnLightOnOff();
					break;
				}


				case Keys.K:
				{
					if (e.Alt == true)
					{
						if (m_model != null)
							FolderSettings.SetWorkingFolder(m_model.WorkPath);
						LayoutSettings.ShowDialog(this, m_model, "3D Layout (*.3dl)|*.3dl|All Files (*.*)|*.*", false);
					}
					break;
				}
				case Keys.Escape:
				{
					// If the gizmo is mid-drag, let the controller cancel the drag
					// rather than cancelling the running operation.
					if (m_controller3D != null && m_controller3D.IsOverlayDragging)
					{
						m_controller3D.KeyDown(EVRALIX.Visualization.Input.Key.Escape, EVRALIX.Visualization.Input.InputModifiers.None);
						break;
					}
					// Raises the escape flag the animations ask on (AskToESC) and the flight polls,
					// then cancels any running token-based operation. A rotation animation is
					// then paused while the user is asked, and restarted if they decline.
					EVRALIX.Common.Utilities.isEscape = true;
					tokenSource.Cancel();
					// The pause-and-ask step only applies while the timer is running a Z rotation.
					// Other escapes only set the flag and cancel the token.
					if (m_timer.Enabled && m_IsRotateZ)
					{
						m_timer.Stop();
						if (EVRALIX.Common.Utilities.AskToESC("Animation"))
						{
							FinalizeRotationZ(null);
							btnRotateZ.Checked = false;
							this.Cursor = Cursors.Default;
						}
						else
							m_timer.Start();
					}
					break;
				}
				case Keys.Home:
				{
					// Home and End move the time control, and SetTime then applies the new step to
					// the view.
					timeControl1.GoFirst();
					SetTime(timeControl1.Value);
					break;
				}
				case Keys.End:
				{
					timeControl1.GoLast();
					SetTime(timeControl1.Value);
					break;
				}
				case Keys.PageUp:
				{
					// Ctrl moves 100 steps, Shift 10 and no modifier 1. Ctrl is tested first, so
					// Ctrl+Shift moves 100.
					if (e.Control == true)
						timeControl1.Go(-100);
					else if (e.Shift == true)
						timeControl1.Go(-10);
					else
						timeControl1.Go(-1);
					SetTime(timeControl1.Value);
					break;
				}
				case Keys.PageDown:
				{
					if (e.Control == true)
						timeControl1.Go(100);
					else if (e.Shift == true)
						timeControl1.Go(10);
					else
						timeControl1.Go(1);
					SetTime(timeControl1.Value);
					break;
				}
				case Keys.G:
				{
					if (e.Control == true)
					{
						GotoTime();
						break;
					}

					break;
				}
				case Keys.R:
				{
					// R and F match on KeyCode alone, so they fly up or down with any modifier
					// held, such as Ctrl+R.
					FlyByKey(FlyDirection.Up);
					glControl1.Invalidate();
					break;
				}
				case Keys.F:
				{
					FlyByKey(FlyDirection.Down);
					glControl1.Invalidate();
					break;
				}
				default:
				{
					glControl1.Invalidate();
					break;
				}
			}
		}

        /// <summary>
        /// A left click picks only while no overlay object is selected. A right click clears that
        /// state, so the next left click can pick again. Active_Mode runs for every button,
        /// including presses that do neither.
        /// </summary>
        private void Legacy3DMouseDown(object sender, MouseEventArgs e)
        {
            if (!gl_loaded)
                return;

            if (!m_selectObject && e.Button == MouseButtons.Left)
            {
                // find out which cell, if any, was clicked on
                Object obj = null;

                Select();

                // The pick geometry is refreshed before the ray is built and layers are
                // hit-tested.
                EnsurePickGeometryFresh();
                Ray3D ray = new Ray3D(e.X, e.Y);
                float tol = PickTolerance();
                // The selection is cleared before the walk, so a click that hits nothing leaves it
                // empty.
                m_selection.Clear(false);
                for (int i = m_layers.Count - 1; i >= 0; i--)
                {
                    Object object3D = m_layers[i];
                    if (object3D is OverlayLayer)
                    {
                        OverlayLayer overlayLayer = (OverlayLayer)object3D;
                        if (!IsEffectivelyVisible(overlayLayer))
                            continue;
                        if (!overlayLayer.IsSelectable)
                            continue;
                        obj = overlayLayer.GetObjectAt(m_viewer, ray, tol);
                        if (!(obj is Object3D))
                            continue;
                        m_selection.Add(obj);
                        // Only an overlay hit sets m_selectObject. Cell hits leave it false, so
                        // further left clicks keep picking.
                        m_selectObject = true;
                        m_selectedLayer = object3D;
                        glControl1.Invalidate();
                        break;
                    }
                    if (!(object3D is EFDC_Layer))
                        continue;
                    EFDC_Layer efdcLayer = (EFDC_Layer)object3D;
                    if (!IsEffectivelyVisible(efdcLayer) ||
                        !efdcLayer.IsSelectable)
                        continue;
                    obj = efdcLayer.GetObjectAt(m_viewer, ray, tol);
                    if (obj == null)
                        continue;
                    // A non-null hit from an EFDC layer is treated as a Cell.
                    Cell cell_clicked = (Cell)obj;
                    lblCellInfo.Visible = true;
                    lblCellInfo.Text = cell_clicked.CellInfo(_toUtm);
                    if (efdcLayer is EE_Volume || efdcLayer is EE_Surface)
                    {
                        try
                        {
                            if (efdcLayer is EE_Volume)
                            {
                                var cellVolObject = efdcLayer as EE_Volume;
                                // Cell IDs are 1-based, so the data row is ID - 1, and the layer
                                // index is shown 1-based. Any exception here is only logged, and
                                // the label keeps the basic cell information.
                                lblCellInfo.Text += $"\nLayer: {cellVolObject.LayerIndex + 1}\n{cellVolObject.Name}: {cellVolObject.Parameter?.DisplayValue(cellVolObject.Data[cell_clicked.ID - 1][cellVolObject.LayerIndex]).ToString()}";
                            }
                            else if (efdcLayer is EE_Surface)
                            {
                                var cellVolObject = efdcLayer as EE_Surface;
                                lblCellInfo.Text += $"\n{cellVolObject.Name}: {cellVolObject.Parameter?.DisplayValue(cellVolObject.Data[cell_clicked.ID - 1]).ToString()}";
                            }
                        }
                        catch (Exception exc)
                        {
                            LimitedLogger.Log("Error: Could not get the layer data ({0})", exc.Message);
                        }
                        
                    }
                    else
                    {

                        if ((efdcLayer is EE_Vector3D))
                        {
                            
                            try
                            {
                                // Depth-averaged velocity for the clicked cell.
                                var vectObject = efdcLayer as EE_Vector3D;
                                if (vectObject.TryGetCellVelocity(cell_clicked, out float vx, out float vy, out float vz, out int velLayers))
                                {
                                    // The model's Velocity parameter is used for units and display
                                    // values, falling back to the layer's parameter. If both are
                                    // null, raw values are shown with no unit prefix.
                                    var velParm = m_model.GetParameter(Parameters.Velocity) ?? efdcLayer.Parameter;
                                    string velUnits =      velParm?.DisplayUnits?.AsPrefix() ?? "";

                                    // Atan2(vx, vy) measures the angle from +Y toward +X. For
                                    // example, vx=1, vy=0 gives 90° and vx=0, vy=-1 gives 180°.
                                    // The magnitude uses the horizontal parts only, so vx=3, vy=4
                                    // gives 5 whatever vz is.
                                    double degrees = (180.0 / Math.PI) * Math.Atan2(vx, vy);        // 0 == +Y (north), clockwise
                                    float  magnitude = (float)Math.Sqrt(vx * vx + vy * vy);

                                    lblCellInfo.Text += $"\n{efdcLayer.Name}: Vx={(velParm != null ? velParm.DisplayValue(vx) : vx):F4} {velUnits}, " +
                                                        $"Vy={(velParm != null ? velParm.DisplayValue(vy) : vy):F4} {velUnits}, " +
                                                        $"Vz={(velParm != null ? velParm.DisplayValue(vz) : vz):F4} {velUnits}," +
                                                        $"\nAng={degrees:F1}°, Mag={(velParm != null ? velParm.DisplayValue(magnitude) : magnitude):F4} {velUnits} (depth-avg of {velLayers} layer{(velLayers == 1 ? "" : "s")})";
                                }
                            }
                            catch (Exception exc)
                            {
                                LimitedLogger.Log("Error: Could not get the velocity data ({0})", exc.Message);
                            }
                        }
                    }
                    m_selection.Add(obj);
                    m_selectedLayer = object3D;
                    glControl1.Invalidate();
                    break;
                }

                // The click location is stored whether or not anything was hit.
                m_last = e.Location;
            }
            else if (e.Button == MouseButtons.Right)
            {
                m_selectObject = false;
                m_last = e.Location;
                glControl1.Invalidate();
            }

            Active_Mode();
        }

        /// <summary>
    	/// Pivot the orbit camera should spin about: the point at the centre of the view on the
    	/// topmost visible cell (at its selection height).  When no cell is hit there,
    	/// falls back to the point where the centre ray meets the viewer bounds.
    	/// </summary>
    	private Nullable<OpenTK.Mathematics.Vector3d> ResolveOrbitPivot(OpenTK.Mathematics.Vector2d screenPt)
    	{
    		// Returns null when GL is not loaded or there is no camera, as well as when neither
    		// the cell nor the bounds test finds a point.
    		if (!gl_loaded || m_camera3D == null)
    			return default;
    		EnsurePickGeometryFresh();
    
    		OpenTK.Mathematics.Vector2d center = new OpenTK.Mathematics.Vector2d(
    			glControl1.ClientSize.Width / 2.0, glControl1.ClientSize.Height / 2.0);
    		Ray3d ray = m_camera3D.ScreenRay(center);
    
    		// --- Preferred: topmost visible cell at the view centre.
    		double? terrainZ = PickCellElevation((int)center.X, (int)center.Y);
    		// When the ray is almost horizontal (|Direction.Z| at most 1e-9), the cell-height test
    		// is skipped and the bounds test is used.
    		if (terrainZ is double tz && System.Math.Abs(ray.Direction.Z) > 1e-9)
    		{
    			// Solves Origin.Z + t·Direction.Z = tz. For example, origin z 100, direction z
    			// -0.5 and cell height 10 give t = 180. Only t > 0 is accepted, so the point lies
    			// in front of the camera.
    			double t = (tz - ray.Origin.Z) / ray.Direction.Z;
    			if (t > 0.0)
    				return ray.Origin + ray.Direction * t;
    		}
    
    		// --- Fallback: intersection with the viewer bounds.
    		if (RayHitsBounds(ray, ViewerBounds3d(), out var fallback))
    			return fallback;
    
    		return default;
    	}

    	/// <summary>Walks visible selectable layers and returns the selection height of the topmost cell hit at the screen point.</summary>
    	private double? PickCellElevation(int x, int y)
    	{
    		if (m_layers == null) return null;
    		EVRALIX.Common.OpenGL.Ray3D ray = new EVRALIX.Common.OpenGL.Ray3D(x, y);
    		float tol = PickTolerance();
    		// Same last-to-first walk as the mouse handler, but only a Cell hit ends it. A hit on
    		// any other kind of object moves on to the next lower layer.
    		for (int i = m_layers.Count - 1; i >= 0; i--)
    		{
    			object object3D = m_layers[i];
    			object obj = null;
    			if (object3D is OverlayLayer overlayLayer)
    			{
    				if (!IsEffectivelyVisible(overlayLayer)) continue;
    				if (!overlayLayer.IsSelectable) continue;
    				obj = overlayLayer.GetObjectAt(m_viewer, ray, tol);
    			}
    			else if (object3D is EFDC_Layer efdcLayer)
    			{
    				if (!IsEffectivelyVisible(efdcLayer) || !efdcLayer.IsSelectable) continue;
    				obj = efdcLayer.GetObjectAt(m_viewer, ray, tol);
    			}
    			if (obj is EVRALIX.EFDC.Cell c)
    				return c.SelectionHeight;
    		}
    		return null;
    	}
	}
}
