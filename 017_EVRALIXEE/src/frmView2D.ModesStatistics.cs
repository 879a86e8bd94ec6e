/*
 * Switches the 2D view between mouse modes and runs its menu-driven actions: the settings dialog,
 * the layer panel toggle, statistics reports, user cell labels and coordinate-system assignment.
 * ChangeMouseModeState does most of the work. It swaps the tool inside m_chord, resets the drawing
 * state and sets the cursor and status prompt for the chosen mode, and it calls EditMode4PolyTool
 * for the polyline-editing modes. GeneralStatistics and GeneralStatisticsVolume both act on the
 * layer selected in layerControl1 and on the current cell selection in m_selection. The volume
 * report asks for a day range through the shared EE_General.GenOpts block and frmOptionView, then
 * plots two series in a new chart window.
 */
using System;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.EFDC.FieldData;
using EVRALIX.Interfaces;
using EVRALIX.Visualization.Input;
using EVRALIX.Visualization.Input.Tools;
using DrawMode = EVRALIX.Common.Enums.DrawMode;

namespace EVRALIX.EE;

public partial class frmView2D : frmBase, IFormInputUpdater, IView2DLayoutHost, IView2DLayerFactory
{
	/// <summary>
	/// Sets the active mouse mode along with its tool, cursor and status prompt, and clears any
	/// photo move or drawing in progress. A mode with no registered tool falls back to MouseInfo
	/// only when m_chord exists; without a chord the requested mode goes to the switch unchanged.
	/// </summary>
	public void ChangeMouseModeState(MouseMode mode)
	{
		m_active_mode = mode;
		m_movePhotoLayer = null;
		m_movePhoto = null;

		if (m_chord != null)
		{
			// Modes missing from m_modeTools are replaced by MouseInfo and its tool, so
			// m_modeTools must hold a MouseInfo entry for this fallback to work.
			if (!m_modeTools.TryGetValue(mode, out ITool tool))
			{
				mode = MouseMode.MouseInfo;
				tool = m_modeTools[MouseMode.MouseInfo];
			}

			m_chord.Inner = tool;
			// In CopyCellProperties Ctrl+right-click pastes, so the zoom box starts with Alt there;
			// every other mode starts it with Control.
			m_chord.ZoomBoxModifiers = mode == MouseMode.CopyCellProperties ? InputModifiers.Alt : InputModifiers.Control | InputModifiers.Shift;
		}

		// Stored again after the lookup so that a fallback to MouseInfo is the mode the switch
		// below acts on.
		m_active_mode = mode;
		// Resets the drawing state: no shape in progress and no picked polyline or vertex, with -1
		// meaning none.
		m_draw = DrawMode.None;
		m_startdraw = false;
		m_polyindex = -1;
		m_pointindex = -1;
		plCopyCell.Visible = false;
		// Computed once the mode is final, because the EditCellProperties case below opens the
		// editor only when this is true.
		m_editing_mode = IsCellEditingMode();

		// Set to Default first so that a case which leaves the cursor alone ends with the default
		// cursor, such as PolylineRM when ShowRiverMiles returns true.
		Cursor = Cursors.Default;
		switch (m_active_mode)
		{
			case MouseMode.ZoomIn: //zoom in
				Cursor = ZoomCursor;
				tsslStatusLabel.Text = "Zoom In: Click mouse to define a rectangle";
				break;
			case MouseMode.Pan: //Pan
				Cursor = PanCursor;
				tsslStatusLabel.Text = "Pan: Drag mouse to shift";
				break;

			case MouseMode.PolylineAdd: //polyline
				Cursor = Cursors.Cross;
				// Only retypes a polyline that already exists; when m_poly is null the mode still
				// changes.
				if (m_poly != null)
				{
					m_poly.Type = PolylineType.Default;
				}
				tsslStatusLabel.Text = "Create Polyline: LMC to add a point, RMC to add the end point";
				break;

			case MouseMode.SplineAdd: //spline
				Cursor = Cursors.Cross;
				if (m_poly != null)
				{
					m_poly.Type = PolylineType.Spline;
				}
				tsslStatusLabel.Text = "Create Spline: LMC to add a point, RMC to add the end point";
				break;

			case MouseMode.PolylineMovePoint: //polyline move vertex
				Cursor = Cursors.NoMove2D;
				tsslStatusLabel.Text = "Move Polyline Node: Select a node by left-clicking, then drag it to a new position.";
				// Polyline edit modes make the selected overlay layer editable before any vertex
				// is picked.
				EditMode4PolyTool();
				break;

			case MouseMode.PolylineAddPoint: //polyline add vertex
				Cursor = Cursors.Cross;
				tsslStatusLabel.Text = "Add Polyline Node: Click anywhere on the line to add a new node.";
				EditMode4PolyTool();
				break;

			case MouseMode.PolylineRemovePoint: //polyline delete vertex
				Cursor = Cursors.No;
				tsslStatusLabel.Text = "Delete Polyline Node: Select polyline node to delete";
				EditMode4PolyTool();
				break;

			case MouseMode.PolylineRemove: //polyline remove
				Cursor = Cursors.No;
				tsslStatusLabel.Text = "Delete Polyline: Select polyline to delete";
				EditMode4PolyTool();
				break;

			case MouseMode.PolylineRM:
				// When ShowRiverMiles returns true, the cursor stays default and the status text
				// is left unchanged; only on false is the user asked to pick a polyline.
				if (!ShowRiverMiles())
				{
					Cursor = Cursors.Hand;
					tsslStatusLabel.Text = "Select polyline to show River Miles";
				}
				break;

			case MouseMode.PolyClose: //Make polylines Closed
				Cursor = Cursors.Default;
				tsslStatusLabel.Text = "Set Polyline Close";
				break;

			case MouseMode.PolyOpen: //Make polylines Open
				Cursor = Cursors.Default;
				tsslStatusLabel.Text = "Set Polyline Open";
				break;

			case MouseMode.ModifySpline:
				Cursor = Cursors.Default;
				tsslStatusLabel.Text = "Set Spline On / Off";
				break;


			case MouseMode.SelectObject: //select iobject

				Cursor = Cursors.Hand;
				tsslStatusLabel.Text = "Select Object: CTRL = select multiple cells, SHIFT = select cell range, ALT = unselect cell";

				break;
			case MouseMode.PickLine:
				Cursor = Cursors.Cross;
				tsslStatusLabel.Text = "Draw line by holding down right mouse to select objects intersecting the line";
				break;
			case MouseMode.PickRectangle:
				Cursor = Cursors.Cross;
				tsslStatusLabel.Text = "Draw a rectangle by holding down right mouse to select inside objects";
				break;
			case MouseMode.PickPolygon:
				Cursor = Cursors.Cross;
				tsslStatusLabel.Text = "Draw a polygon by holding down right mouse to select inside objects. RMC to add end point";
				break;
			case MouseMode.PickCircle:
				Cursor = Cursors.Cross;
				tsslStatusLabel.Text = "Draw a circle by holding down right mouse to select inside objects";
				break;
			case MouseMode.MouseInfo:
				Cursor = Cursors.Default;
				tsslStatusLabel.Text = "Click mouse to get grid cell information";

				break;
			case MouseMode.MeasurementMode:
				ResetMeasurement();
				Cursor = Cursors.Cross;
				tsslStatusLabel.Text = MeasurementPrompt;
				glControl1.Invalidate();
				break;

			case MouseMode.EditCellProperties:
				// The hint appears only at the initial-condition time; with an empty selection the
				// status text keeps its previous value.
				if (IsAtInitialConditionTime)
				{
					if (m_selection.Count == 1)
						tsslStatusLabel.Text = "Click cell to edit data. Note that must be enable Layer Edit Mode.";
					else if (m_selection.Count > 1)
						tsslStatusLabel.Text = "To edit selected cells, please use Cell Tool -> Modify Selected Values.";
				}
				// Opens the editor for the current selection at once when the mode counts as a
				// cell-editing mode.
				if (m_editing_mode)
				{
					EditCellProperties(m_selection);
				}

				Cursor = Cursors.Default;
				break;


			case MouseMode.CopyCellProperties:
				plCopyCell.Visible = true;
				Cursor = Cursors.Default;
				tsslStatusLabel.Text = "Ctrl+LMC to get cell's value then Ctrl+RMC to paste the value. Note that the Layer Edit Mode must be enabled.";
				break;

			case MouseMode.AddConnection: //Add Connections
				Cursor = Cursors.Cross;
				tsslStatusLabel.Text = "Add New Connection: Click";
				break;

			case MouseMode.RemoveConnection:
				Cursor = Cursors.No;
				tsslStatusLabel.Text = "Delete Connection:";
				break;

			// Any mode without a case here is recorded as MouseInfo and gets the neutral prompt.
			default:
				m_active_mode = MouseMode.MouseInfo;
				Cursor = Cursors.Default;
				tsslStatusLabel.Text = "Ready";
				break;
		}
	}

	/// <summary>
	/// Makes the overlay layer selected in layerControl1 editable and refreshes the control to show
	/// that; any other type of selected layer is left as it is.
	/// </summary>
	protected void EditMode4PolyTool()
	{
		if (layerControl1.SelectedLayer is OverlayLayer)
		{
			OverlayLayer overlayLayer = (OverlayLayer)layerControl1.SelectedLayer;
			if (overlayLayer != null)
			{
				this.EnableEditable(overlayLayer);
				layerControl1.RefreshData();
			}
		}
	}

	/// <summary>
	/// Refreshes the layer panel before flipping its visibility so that it lists current data when
	/// opened. Returns true when the panel is now shown.
	/// </summary>
	public bool ToggleLayerControl()
	{
		layerControl1.RefreshData();
		layerControl1.Visible = !layerControl1.Visible;
		ResetControl(layerControl1);
		return layerControl1.Visible;
	}

	/// <summary>
	/// Opens the 2D settings dialog on the shared viewer, settings and legend objects, and rebuilds
	/// the view only on OK. Layers are redrawn first, then the viewer is reset to the GL control's
	/// client area, and only then is the camera synced from it, followed by the scale bar, the
	/// legend and a repaint.
	/// </summary>
	public void EditSetting()
	{
		frmView2DSettings frm = new frmView2DSettings(m_viewer, m_viewSettings, m_legend);
		SetControlCenter(frm);
		if (frm.ShowDialog(this) == DialogResult.OK)
		{
			if (m_background != null)
			{
				m_background.ViewChanged();
			}

			foreach (Layer layer in m_layers)
			{
				layer.ReDraw();
			}

			m_viewer.SetView(glControl1.ClientRectangle, false);
			SyncCameraFromViewer();
			UpdateScaleBar();
			Decorations.MarkLegendDirty();
			glControl1.Invalidate();
		}
	}

	/// <summary>
	/// Builds a text statistics report for the selected layer and shows it in a non-modal report
	/// window that shares this form's MDI parent. ADCP layers use Report.Stats_ADCP, EFDC layers
	/// use Report.GeneralStatistics over m_selection, and any other layer type gets a message.
	/// </summary>
	public void GeneralStatistics()
	{
		if (layerControl1.SelectedLayer is ADCPLayer)
		{
			Cursor = Cursors.WaitCursor;
			string returnvalue = Report.Stats_ADCP(layerControl1.SelectedLayer as ADCPLayer, true);
			frmReport frm = new frmReport("General Statistics", returnvalue, "");
			frm.MdiParent = this.MdiParent;
			Cursor = Cursors.Default;

			frm.Show();
		}
		else if (layerControl1.SelectedLayer is EFDC_Layer)
		{
			EFDC_Layer layer = (EFDC_Layer)layerControl1.SelectedLayer;

			if (layer == null)
			{
				DialogService.Show("Please select layer for General Statistics.", "General Statistics", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			Cursor = Cursors.WaitCursor;

			// time_idx is fixed at 0; the time itself is passed as ti in days since the model base
			// date. For example, a time control value 36 hours after the base date gives ti = 1.5.
			int time_idx = 0;
			DateTime time2 = timeControl1.Value;
			double ti = time2.Subtract(m_model.JsonInputData.RunControl.Timing.BaseDate).TotalDays;

			string returnValue;
			returnValue = Report.GeneralStatistics(m_model, m_selection, time_idx, ti, layer, true);

			frmReport frm = new frmReport("General Statistics", returnValue, "");
			frm.MdiParent = this.MdiParent;
			Cursor = Cursors.Default;

			frm.Show();

		}
		else
		{
			DialogService.Show("This layer is not supported to generate statistics.");
		}
	}

	/// <summary>
	/// Plots a parameter series and a volume series over a user-chosen day range for the selected
	/// EFDC layer and cell selection. The chart opens in a new frmPlotTS window.
	/// </summary>
	public void GeneralStatisticsVolume()
	{
		if (!(layerControl1.SelectedLayer is EFDC_Layer))
		{
			DialogService.Show("This layer is not supported to generate statistics volume.");
			return;
		}
		EFDC_Layer layer = (EFDC_Layer)layerControl1.SelectedLayer;

		if (layer == null)
		{
			DialogService.Show("Please select layer for General Statistics.", "General Statistics", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			return;
		}

		// Output times are required: they supply the default range, and the plot loop indexes
		// them.
		if (m_model.Results.Times is null)
		{
			DialogService.Show("This model has not output result to generate the report.", "General Statistics", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			return;
		}

		Cursor = Cursors.WaitCursor;

		// Passed by reference to GetTimeIdx below, which starts from these values.
		int time_start = 1;
		int time_end = 10;
		bool show_mass = false;
		float time;
		string title = string.Format("General Statistics Volume Start/Stop", Array.Empty<object>());
		double start_time = m_model.Results.Times[0];
		double stop_time = m_model.Results.Times[m_model.Results.Times.Length - 1];
		// EE_General.GenOpts is a shared static block that carries the prompts and defaults to
		// frmOptionView, which is built with null options. Edited values are read back from Def
		// after OK, so the block must be filled before the dialog is shown.
		EE_General.GenOpts.Caption = title;
		EE_General.GenOpts.nOpts = 3;
		EE_General.GenOpts.Prompt = new string[EE_General.GenOpts.nOpts];
		EE_General.GenOpts.Def = new string[EE_General.GenOpts.nOpts];
		EE_General.GenOpts.DefToolTips = new string[EE_General.GenOpts.nOpts];

		EE_General.GenOpts.Prompt[0] = "Start Extraction (day):";
		EE_General.GenOpts.Prompt[1] = "Stop Extraction (day):";
		EE_General.GenOpts.Prompt[2] = "Show Mass:";

		// Defaults span the whole run, from the first to the last output time, at three decimals,
		// e.g. 0.000 and 365.250.
		EE_General.GenOpts.Def[0] = start_time.ToString("F3");
		EE_General.GenOpts.Def[1] = stop_time.ToString("F3");
		EE_General.GenOpts.Def[2] = "false";

		frmOptionView frm = new frmOptionView(null, false);
		SetControlCenter(frm);
		// Only Cancel aborts; any other result that is not OK proceeds with the default range and
		// show_mass false.
		if (frm.ShowDialog(this) == DialogResult.OK)
		{
			// A failed TryParse sets the value to 0 or false rather than keeping the default; for
			// example, a blank stop field makes stop_time 0.
			double.TryParse(EE_General.GenOpts.Def[0], out start_time);
			double.TryParse(EE_General.GenOpts.Def[1], out stop_time);
			bool.TryParse(EE_General.GenOpts.Def[2], out show_mass);
		}
		else if (frm.DialogResult == DialogResult.Cancel)
		{
			Cursor = Cursors.Default;
			return;
		}

		// Converts the day range into output-time indices for Stat_Volume and the plot loop.
		GetTimeIdx(start_time, stop_time, ref time_start, ref time_end);

		IODiagnostic.Instance.SetText("Get data...", true);
		Cursor = Cursors.WaitCursor;
		// Stat_Volume is given a callback that binds data into the sink layer through
		// ViewLayerBinding.Bind2DH, using the layer's model and ID. It returns one row per time
		// index counted from time_start; column 1 is plotted as the parameter and column 2 as the
		// volume.
		float[,] vals = Report.Stat_Volume(m_model, m_selection, time_start, time_end, layer, show_mass, (request, when, sink) => ViewLayerBinding.Bind2DH(layer.Model, request, when, (EFDC_Layer)sink, layer.ID, true));
		if (vals == null)
		{
			Cursor = Cursors.Default;
			DialogService.Show("Could not get data.", "General Statistics", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			return;
		}

		// The chart form is registered with the parent only when that parent is frmMain.
		frmPlotTS frm2 = new frmPlotTS(base.MdiParent, m_model);

		if (m_parent is frmMain)
			(m_parent as frmMain).SetEventPlotEEChart(frm2);

		EFDCChart chart = frm2.EFDC_Chart;
		chart.Series.Clear();

		EFDCSeries series = new EFDCSeries(chart);
		EFDCSeries series2 = new EFDCSeries(chart);
		// time_end is exclusive. With time_start 1 and time_end 10, rows 0 to 8 are plotted at
		// output times 1 to 9.
		for (int t = time_start; t < time_end; t++)
		{
			time = (float)m_model.Results.Times[t];
			series.Add(time, vals[t - time_start, 1]);
			series2.Add(time, vals[t - time_start, 2]);
		}

		series.Title = layer.Name;
		series.XAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Time", new Units[] { new UnitTimeDay(), new UnitTimeDay() });
		chart.BottomAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Time", new Units[] { new UnitTimeDay(), new UnitTimeDay() });

		// Left-axis units: million kg for mass and kg/m³ for water density. Tracers use the unit
		// of their class, indexed by ClassOption - 1, so ClassOption counts from 1; any other
		// parameter uses its own units.
		if (show_mass)
		{
			title = string.Format("{0}", layer.Parameter.Name);
			series.YAxis = new ChartAxis(chart, DockStyle.Left, true, title, new Units[] { new UnitWeightMilKilogram(), new UnitWeightMilKilogram() });
			chart.LeftAxis = new ChartAxis(chart, DockStyle.Left, true, title, new Units[] { new UnitWeightMilKilogram(), new UnitWeightMilKilogram() });
		}
		else
		{
			if (layer.Parameter.ID == Parameters.WaterDensity)
			{
				title = string.Format("{0}", layer.Parameter.Name);
				series.YAxis = new ChartAxis(chart, DockStyle.Left, true, title, new Units[] { new UnitDensityKilogramPerCubicMeter(), new UnitDensityKilogramPerCubicMeter() });
				(series).YQuantity = layer.Parameter;
				chart.LeftAxis = new ChartAxis(chart, DockStyle.Left, true, title, new Units[] { new UnitDensityKilogramPerCubicMeter(), new UnitDensityKilogramPerCubicMeter() });
			}
			else if (layer.Parameter != null)
			{
				title = string.Format("{0}", layer.Parameter.Name);
				series.YAxis = new ChartAxis(chart, DockStyle.Left, true, layer.Parameter.Name, null);
				if (layer.Parameter.ID == Parameters.Tracer)
				{
					chart.LeftAxis = new ChartAxis(chart, DockStyle.Left, true, layer.Parameter.Name, new Units[] { (Units)layer.Model.TracerModule.Classes[layer.ClassOption - 1].Unit, (Units)layer.Model.TracerModule.Classes[layer.ClassOption - 1].Unit });
				}
				else
				{
					chart.LeftAxis = new ChartAxis(chart, DockStyle.Left, true, layer.Parameter.Name, layer.Parameter.Units);
					(series).YQuantity = layer.Parameter;
				}

				series.YAxis.Title.Text = title;
			}

		}
		series.YDockType = DockStyle.Left;
		chart.Add(series);

		series2.Title = "Volume";
		series2.XAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Time", new Units[] { new UnitTimeDay(), new UnitTimeDay() });
		// The volume axis on the right is in cubic metres for tracer-group parameters and million
		// cubic metres for all others.
		if (layer.Parameter.Group == EVRALIX.Common.Enums.Group.Tracer)
		{
			series2.YAxis = new ChartAxis(chart, DockStyle.Right, true, "Volume", new Units[] { new UnitVolumeCubicMeter(), new UnitVolumeCubicMeter() });
			chart.RightAxis = new ChartAxis(chart, DockStyle.Right, true, "Volume", new Units[] { new UnitVolumeCubicMeter(), new UnitVolumeCubicMeter() });
		}
		else
		{
			series2.YAxis = new ChartAxis(chart, DockStyle.Right, true, "Volume", new Units[] { new UnitVolumeMillionCubicMeter(), new UnitVolumeMillionCubicMeter() });
			chart.RightAxis = new ChartAxis(chart, DockStyle.Right, true, "Volume", new Units[] { new UnitVolumeMillionCubicMeter(), new UnitVolumeMillionCubicMeter() });
		}
		series2.YDockType = DockStyle.Right;
		chart.Add(series2);

		frm2.EFDC_Chart.MainTitle.Text = m_model.Title;
		// For example, a parameter named Temperature with show_mass false gives "Temperature
		// Concentration & Volume".
		frm2.EFDC_Chart.SubTitle.Text = $"{layer.Parameter.Name}{((show_mass) ? " Mass" : " Concentration")} & Volume";
		Cursor = Cursors.Default;

		IODiagnostic.Instance.SetText("Ready...", true);

		EVRALIX.Common.Utilities.SetControlCenter(this, frm2);
		frm2.Show();
	}

	/// <summary>
	/// For each editable EE_CellIndices layer, when m_prev lies within the selection tolerance of
	/// m_current, adds a label at m_current showing the ID of the cell found there. The inner break
	/// stops at the first EFDC layer that returns a Cell. The outer loop keeps going, so every
	/// matching cell-indices layer gets its own label.
	/// </summary>
	public void AddUserDefinedLabel()
	{
		foreach (Layer layer in m_layers)
		{
			if ((layer is EE_CellIndices))
			{
				if (((layer as EE_CellIndices)).IsEditable && m_prev.NearPoint(m_current, m_viewer.Distance(m_sel_tol, _fromViewer)))
				{
					object rv = null;
					// The same tolerance, converted through m_viewer, is used for the cell hit
					// test.
					float dist = (float)m_viewer.Distance(m_sel_tol, _fromViewer);

					foreach (Layer temp in m_layers)
					{
						if ((temp is EFDC_Layer))
						{
							rv = (temp).GetObjectAt(m_current, dist);
							if ((rv is Cell))
							{
								Cell cell = (Cell)rv;
								(layer as EE_CellIndices).AddUserLabel(new TextLabel(m_current.X, m_current.Y, 0, cell.ID.ToString()));
								glControl1.Invalidate();
								break;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs only when the projection is not the default one and the layer has no spatial reference.
	/// It asks for a coordinate system, starting from the model's system, UTM zone and option. On
	/// OK it applies the result to the layer and, for a GeoImageLayer, to each raster image the
	/// layer holds.
	/// </summary>
	private void UpdatedLayerBound(Layer layer)
	{
		if (!Projection.ProjectionDefault)
		{
			if (layer != null && !layer.IsSpatialRef)
			{
				frmProjection f = new frmProjection(this._modelCoordSys, m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone, m_model.JsonInputData.CoordinateSystems.Horizontal.Option);
				EVRALIX.Common.Utilities.SetControlCenter(this, f);
				if (f.ShowDialog() == DialogResult.OK)
				{
					layer.SetCoordSys(f.CoordSys, false);

					if (layer is GeoImageLayer)
					{
						foreach (RasterLayer rlayer in (layer as GeoImageLayer).Images)
						{
							rlayer.SetCoordSys(f.CoordSys, false);
						}
					}
				}
			}
		}
	}

}
