/*
 * Manages the 2DH view's time frames, window sizing, tool button states, export naming and layer
 * data refresh for frmView2D. Time frames are attached to glControl1 on the first time update
 * after they are created, and every update then moves each frame to the given time. ControlsIC and
 * IsCellEditingMode both allow cell editing only at the first time index and only for an editable
 * EE_Surface layer; ControlsIC also requires metric units. LayerDataChanged and LayerBindData step
 * through every layer, sending composite layers to GetCompareModels and other EFDC layers to
 * BindLayerData, using the model time in days since the model's base date.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX.EE {

	public partial class frmView2D : frmBase, EVRALIX.Interfaces.IFormInputUpdater {
		#region "handle 2DH events and actions"

		/// <summary>
		/// A newly created frame is parented to glControl1 once, and its Visible value from before
		/// AddToParent is put back afterwards. Clearing IsNewlyCreated stops the handlers from
		/// being attached again on later calls.
		/// </summary>
		public void UpdateTimeFrames(bool global, double time) {
			foreach (EVRALIX.Controls.TimeFrame frame in m_frames) {
				if (frame.IsNewlyCreated) {
					bool bVisible = frame.Visible;
					frame.AddToParent(glControl1, false);
					frame.Visible = bVisible;
					frame.BringToFront();
					if (GotoTimeClicked != null) {
						// Wrapping the form's event delegate captures only its subscribers at this
						// moment, so handlers added to the form later do not reach frames that are
						// already attached.
						frame.GotoTimeClicked += new EventHandler<EventArgs>(GotoTimeClicked);
					}
					if (SettingTimeFrameClicked != null) {
						frame.SettingTimeFrameClicked += new EventHandler<EventArgs>(SettingTimeFrameClicked);
					}
					frame.IsNewlyCreated = false;
				}
				frame.UpdateTime(time);
			}
		}

		public void RemoveRoseFrame(EVRALIX.Controls.RoseFrame frame) {
			glControl1.Controls.Remove(frame);
		}

		/// <summary>
		/// Converts the GL control's client size to inches using the screen DPI, asks for a new
		/// size, then converts it back to pixels. For example, at 96 DPI a 960x480 client area is
		/// offered as "10.00, 5.00".
		/// </summary>
		private void SetWindowSize() {
			System.Drawing.SizeF ws;
			SizeF ws1;
			using (Graphics g = CreateGraphics()) {
				ws = new SizeF(g.DpiX, g.DpiY);
			}
			// from control and form size
			ws1 = glControl1.ClientSize;
			// cx and cy are the border and chrome between the form and the GL control, so the size
			// entered applies to the drawing area only.
			float cx = (Width - ws1.Width);
			float cy = (Height - ws1.Height);
			float x = ws1.Width / ws.Width;
			float y = ws1.Height / ws.Height;
			var result = EVRALIX.Common.SystemHelpers.InputBox.Show(
			  "Enter new window size (width, height) in inches:\n"
			, "Set Window Size For View 2DH"
			, String.Format("{0:F2}, {1:F2}", x, y)
			);

			if (result.ReturnCode == System.Windows.Forms.DialogResult.OK) {
				// Splitting on both comma and space accepts "8, 4", "8,4" or "8 4". Any input that
				// does not yield exactly two pieces leaves the size unchanged.
				var vals = result.Text.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (vals.Length == 2) {
					// A piece that fails to parse sets its value to 0, which leaves only the
					// border size for that dimension. Entering "8, 4" at 96 DPI gives 768x384 plus
					// cx and cy.
					float.TryParse(vals[0], out x);
					float.TryParse(vals[1], out y);
					x = x * ws.Width;
					y = y * ws.Height;
					Size = new System.Drawing.Size((int)(x + cx), (int)(y + cy));
				}
			}
		}

		public void SetTime(DateTime timevalue) {
			// With global time and an frmMain parent, the time is routed through the main form so
			// that every view moves to it; otherwise only this view's time control changes.
			if (timeControl1.UseGlobal && MdiParent is frmMain) { // from GoTo
			  (MdiParent as frmMain).SetTime(timevalue);
			} else { // from Input Box
			  timeControl1.SetTime(timevalue);
			}
		}

		#endregion
		#region "Other helper methods of 2DH"
		private void lblCellInfo_MouseClick(object sender, MouseEventArgs e) {
			switch (e.Button) {
				case System.Windows.Forms.MouseButtons.Left:
					break;

				// A right click copies the label text to the clipboard, and all other buttons do
				// nothing.
				case System.Windows.Forms.MouseButtons.Right:
					EVRALIX.Common.CommonLib.ClipboardSetText(lblCellInfo.Text);
					break;
				default:
					break;
			}
		}
		private void SetToolTip() {
			System.Windows.Forms.ToolTip toolTip1 = new System.Windows.Forms.ToolTip();
			toolTip1.SetToolTip(this.lblCellInfo, "Right Mouse Click to Copy Contents to Clipboard");
		}

		/// <summary>
		/// The time array uses the parameter's own output times, and it takes the Julian setting
		/// from the current time control so the times display in the same format. The count
		/// returned by GetTimes is discarded.
		/// </summary>
		private EVRALIX.Common.TimeSeries.TimeArray GetTimeArray(EVRALIX.Common.Enums.Parameters parId, int clsOpt) {
			int count = 0;
			return new EVRALIX.Common.TimeSeries.TimeArray(m_parent
			  , m_model.GetTimes(parId, double.NaN, out count, false, clsOpt)
			  , m_model.Timing.DateBase, m_model.Timing.TBEGIN, timeControl1.TimeArray.IsJulian
			);
		}
		/// <summary>
		/// If the selected layer is an editable overlay whose first object is a Polyline3D, that
		/// polyline becomes m_poly in edit mode and redraw is flagged. IsSmooth chooses between
		/// spline and linear drawing.
		/// </summary>
		private void Update4OverlayLayer() {
			var lyr = layerControl1.SelectedLayer;
			bool isChanged = false;
			if (lyr is EVRALIX.Common.ViewLayers.OverlayLayer) {
				EVRALIX.Common.ViewLayers.OverlayLayer overlay = lyr as EVRALIX.Common.ViewLayers.OverlayLayer;
				if (overlay.IsEditable) {
					isChanged = true;
					if (overlay.Objects != null && overlay.Objects.Count > 0 && overlay.Objects[0] is EVRALIX.Common.Geometry.Polyline3D) {
						m_poly = overlay.Objects[0] as EVRALIX.Common.Geometry.Polyline3D;
						m_poly.Type = overlay.IsSmooth ? EVRALIX.Common.Geometry.PolylineType.Spline : EVRALIX.Common.Geometry.PolylineType.Linear;
						m_poly.IsEditable = true; // must be set
						m_startdraw = true;
						m_view_changed = true;
					}
				}
			}
			// When the selected layer is not an editable overlay, any polyline still held loses
			// edit mode. An editable overlay with no polyline leaves the held one unchanged.
			if (!isChanged && m_poly != null) {
				m_poly.IsEditable = isChanged;
			}
		}

		public void ControlsIC(int timeIdx, object lyr, int selection = 0) {

			if (lyr != null && lyr is EVRALIX.EFDC_Layer) {
				EVRALIX.EFDC_Layer layer = (EVRALIX.EFDC_Layer)lyr;
				if (layer.Parameter != null) {
					// Volume statistics apply only to water level or bottom parameters, and
					// general statistics only to surface, LPT or 2D vector layers. The combined
					// 2DH statistics button is enabled if either one is.
					btnGeneralStatisticsVolume.Enabled = layer.Parameter.Group == EVRALIX.Common.Enums.Group.WaterLevel
					  || layer.Parameter.Group == EVRALIX.Common.Enums.Group.Bottom;
					btnGeneralStatistics.Enabled = layer is EVRALIX.EFDC.EE_Surface || layer is EVRALIX.EFDC.LPTLayer || layer is EVRALIX.EFDC.EE_Vector2D;
					btn2DHGeneralStatistics.Enabled = btnGeneralStatisticsVolume.Enabled || btnGeneralStatistics.Enabled;
				}
			}

			// Editing is blocked for any time index after the first, or when units are not metric.
			// The layer's edit flag is also cleared, and the edit button falls back to the cell
			// info image.
			if (timeIdx > 0 || m_unit != EVRALIX.Common.UnitConversion.UnitSystem.Metric) {
				btn2DHCopyCell.Enabled = false;
				btn2DHEditCell.Enabled = false;
				btn2DHModifySelectedCells.Enabled = false;
				btn2DHSmoothData.Enabled = false;
				btn2DHDeleteSelectedValues.Enabled = false;
				btn2DHFillMissingValues.Enabled = false;
				btn2DHInterpData.Enabled = false;
				btn2DHSetIJSlopes.Enabled = false;
				btn2DHCopyCell.Checked = false;
				btn2DHEditCell.Checked = false;
				if (lyr != null && lyr is EVRALIX.EFDC_Layer) {
					((EVRALIX.EFDC_Layer)lyr).IsEditable = false;
					btn2DHCellEdit.Image = btn2DHCellInfo.Image;
				}
			} else {


				bool isEditable = false, isCopying = false;
				// for color presentation, with out parameter form not cell
				if (lyr != null && lyr is EVRALIX.EFDC_Layer) {
					EVRALIX.EFDC_Layer layer = (EVRALIX.EFDC_Layer)lyr;
					// Copy and edit permissions are checked separately through the second argument
					// of EE_EditCell.IsEditable, so a layer can allow copying without allowing
					// editing.
					if (layer.Parameter != null && layer.IsEditable && lyr is EVRALIX.EFDC.EE_Surface) {
						isEditable = EVRALIX.EFDC.EE_EditCell.IsEditable(lyr as EVRALIX.EFDC.EE_Surface, false);
						isCopying = EVRALIX.EFDC.EE_EditCell.IsEditable(lyr as EVRALIX.EFDC.EE_Surface, true);
					}
				}
				// add parameter read only state check
				btn2DHCopyCell.Enabled = isCopying;
				btn2DHEditCell.Enabled = isEditable;
				btn2DHModifySelectedCells.Enabled = isEditable;
				btn2DHSmoothData.Enabled = isEditable;
				btn2DHDeleteSelectedValues.Enabled = isEditable;
				btn2DHFillMissingValues.Enabled = isEditable;
				btn2DHInterpData.Enabled = isEditable;
				btn2DHSetIJSlopes.Enabled = isEditable;
				if (!isEditable) {
					btn2DHCellEdit.Image = btn2DHCellInfo.Image;
				}
			}
		}

		private bool IsCellEditingMode() {
			// The result is true only in EditCell mouse mode at time index 0, with a selected
			// layer that is a visible, editable EE_Surface.
			bool mode = (m_active_mode == EVRALIX.Common.OpenGL.MouseMode.EditCell && timeControl1.Index == 0);
			if (mode && layerControl1.SelectedLayer is EVRALIX.EFDC_Layer) {
				EVRALIX.EFDC_Layer layer = (EVRALIX.EFDC_Layer)layerControl1.SelectedLayer;
				if (layer != null) {
					mode &= layer.IsVisible && layer.IsEditable && layer is EVRALIX.EFDC.EE_Surface;
				}
			} else {
				mode = false;
			}
			// when switching layers, the objEditCell need to be hide while click on the screen
			if (mode && m_selection.Count == 1 && layerControl1.SelectedLayer is EVRALIX.EFDC_Layer) {
				objEditCell.Visible = mode;
			}
			return mode;
		}
		public void SetControlCenter(System.Windows.Forms.Form ctrl) {
			EVRALIX.Common.Utilities.SetControlCenter(this, ctrl);
		}

		private void objEditCell_KeyPress(object sender, KeyPressEventArgs e) {
			EVRALIX.Common.SystemHelpers.DialogService.Show(e.KeyChar.ToString()); // KeyPress reads msg but cannot get it in the multi-line TextBox 
		}
		public virtual void ChangeUnitSystem(EVRALIX.Common.UnitConversion.UnitSystem unit_system) {
			// Returning early when the unit is unchanged avoids converting the layers a second
			// time; otherwise the layers are converted and the view repaints.
			if (m_unit == unit_system) return;

			m_unit = unit_system;
			if (m_layers != null) {
				m_layers.ChangeUnitSystem(unit_system);
			}
			glControl1.Invalidate();
		}

		/// <summary>
		/// The first visible LPT, habitat or surface layer in layer order sets the suffix: the
		/// parameter name, the layer name, or the parameter ID. With no such layer, the name is
		/// just "2DH_".
		/// </summary>
		public string GetExportFileName() {
			string fname = @"2DH_";
			for (int i = 0; i < m_layers.Count; i++) {
				if (m_layers[i] is EVRALIX.EFDC.LPTLayer) {
					EVRALIX.EFDC.LPTLayer lyr = m_layers[i] as EVRALIX.EFDC.LPTLayer;
					if (lyr.IsVisible) {
						fname += @"" + lyr.Parameter.Name;
						return fname;
					}
				} else if (m_layers[i] is EVRALIX.EFDC.HabitatLayer) {
					EVRALIX.EFDC.HabitatLayer lyr = m_layers[i] as EVRALIX.EFDC.HabitatLayer;
					if (lyr.IsVisible) {
						fname += @"" + lyr.Name;
						return fname;
					}
				} else if (m_layers[i] is EVRALIX.EFDC.EE_Surface) {
					EVRALIX.EFDC.EE_Surface lyr = m_layers[i] as EVRALIX.EFDC.EE_Surface;
					if (lyr.IsVisible) {
						fname += @"" + lyr.Parameter.ID.ToString();
						return fname;
					}
				}
			}

			return fname;
		}

		#endregion "Other helper methods of 2DH"

		#region "ToolStrip Events of 2DH and Overriden OnPaint events of GLControl"

		public void UpdateScaleBarValue() {
			// The scale bar value is updated first, then the view is reset to the client rectangle
			// before the scale is recomputed, so the scale matches the new view.
			m_scalebar.UpdateValue();
			m_viewer.SetView(glControl1.ClientRectangle, false);
			m_scalebar.UpdateScale();
			glControl1.Invalidate();
		}

		/// <summary>
		/// With global time, the main form pushes the time array to all views. The legend is
		/// refreshed in every case so the new time format appears.
		/// </summary>
		public void ChangeTimeOptions(object sender, EventArgs e) {
			if (timeControl1.UseGlobal) {
				frmMain main = m_parent as frmMain;
				if (main != null) {
					//Make a call to set the time option for the whole form, which also sets all the other views.
					main.UpdateTimeControl(timeControl1.TimeArray);
				}
			}

			//Update the legend to apply new timing format
			RefreshLegend();
		}

		public void UpdateTimeControl(EVRALIX.Common.TimeSeries.TimeArray timeArray) {
			// This view takes the shared time array only when it follows global time, then
			// rebuilds the legend with the new time text and updates the title.
			if (timeControl1.UseGlobal) {
				timeControl1.UpdateTimeArray(timeArray);
				m_legend.Refresh(m_model, m_layers, timeControl1.ToString(), m_viewer);
				m_legend.Invalidate();
				UpdateFormTitle();
			}
		}

		private void glControl1_DragOver(object sender, System.Windows.Forms.DragEventArgs e) {
			e.Effect = System.Windows.Forms.DragDropEffects.All;
		}
		/// <summary>
		/// use the big workhorse for updating 2D results
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void LayerDataChanged(object sender, EventArgs e) {
			// Layers are rebound only at the first time index. Model time is days since DateBase;
			// for example, a time 2 days 12 hours after DateBase gives 2.5.
			if (timeControl1.Index != 0)
				return;
			double modelTime = timeControl1.Value.Subtract(m_model.Timing.DateBase).TotalDays;
			foreach (EVRALIX.Common.ViewLayers.Layer lyr in m_layers) {
				if (lyr is EVRALIX.EFDC.CompositeLayer) {
					GetCompareModels(lyr as EVRALIX.EFDC.CompositeLayer, modelTime);
				} else if (lyr is EVRALIX.EFDC.CompositeVector) {
					GetCompareModels(lyr as EVRALIX.EFDC.CompositeVector, modelTime);
				} else if (lyr is EVRALIX.EFDC_Layer) {
					BindLayerData(lyr as EVRALIX.EFDC_Layer, modelTime);
				}
				// The model control's running or dirty status is refreshed once for each layer,
				// inside the loop.
				if (m_model.Form is frmModelControl) ((frmModelControl)m_model.Form).RefreshInfo(); // update status like running/dirty
			}
		}
		/// <summary>
		/// use the big workhorse for updating 2D results
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void LayerBindData(object sender, EventArgs e) {
			// Does the same rebinding as LayerDataChanged, but without refreshing the model
			// control status.
			if (timeControl1.Index != 0)
				return;
			double modelTime = timeControl1.Value.Subtract(m_model.Timing.DateBase).TotalDays;
			foreach (EVRALIX.Common.ViewLayers.Layer lyr in m_layers) {
				if (lyr is EVRALIX.EFDC.CompositeLayer) {
					GetCompareModels(lyr as EVRALIX.EFDC.CompositeLayer, modelTime);
				} else if (lyr is EVRALIX.EFDC.CompositeVector) {
					GetCompareModels(lyr as EVRALIX.EFDC.CompositeVector, modelTime);
				} else if (lyr is EVRALIX.EFDC_Layer) {
					BindLayerData(lyr as EVRALIX.EFDC_Layer, modelTime);
				}
			}
		}

		public void ChangeBaseDate(EVRALIX.EFDC.ModelManager manager) {
			m_manager = manager;
			// Builds the time array from all result times with the current Julian setting, and
			// resets the time control to index 0 under the new manager.
			EVRALIX.Common.TimeSeries.TimeArray timeArray = new EVRALIX.Common.TimeSeries.TimeArray(m_parent, m_model.Results.Times, m_model.Timing.DateBase, m_model.Timing.TBEGIN, timeControl1.TimeArray.IsJulian);
			timeControl1.SetTimeArray(m_manager, timeArray, 0);
		}

		#endregion "ToolStrip Events of 2DH and Overriden OnPaint events of GLControl"

	}
}
