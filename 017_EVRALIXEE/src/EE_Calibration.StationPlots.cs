/*
 * Draws calibration comparison charts that set station observations against model results. A plot
 * window event goes through TimeseriesPlotGroup to DrawTimeseriesGroup. That method loads model
 * results for the shared Stations list and picks the stations of the plot's group. It then hands
 * them to the flux, correlation or time-series routine according to the comparison type. The
 * time-series and flux routines clear the chart and add model and data series for each station,
 * with an optional filter or moving average. The layout is then reapplied, and the chart or each
 * station can be exported to .dat files; the cruise routine instead builds separate field and
 * model profile charts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using EVRALIX.Common;
using EVRALIX.EFDC;
using EVRALIX.Data.InputDataModels.RunControl;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.Enums;
using EVRALIX.Controls;
using EVRALIX.EFDC.Parameter;
using Calibration = EVRALIX.EFDC.Calibration;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EE
{
	public partial class EE_Calibration
	{
		/// <summary>
		/// Picks the stations for one plot. In the calibration view menu it returns just
		/// Stations[id]. Otherwise, if the used stations span more than one group ID, it keeps
		/// those whose GrpID equals stnIdx + 1, so stnIdx 2 selects GrpID 3. With a single group it
		/// returns every used station. It returns null instead of an empty list, and the caller
		/// treats null as nothing to draw.
		/// </summary>
		private static List<Station> GetStations(int stnIdx, int id)
		{
			List<Station> usedStations = new List<Station>();
			if (m_model.isCalViewMenu)
				usedStations.Add(Stations[id]);
			else
			{
				// Counts distinct group IDs among used stations; for example, stations in groups
				// 1, 1 and 2 give two IDs, so group filtering applies.
				if (Stations.Where(s => s.IsUsed).Select(s => s.GrpID).Distinct().ToList().Count > 1)
					usedStations = Stations.Where(s => s.IsUsed && s.GrpID == stnIdx + 1).ToList();
				else
					usedStations = Stations.Where(s => s.IsUsed).ToList();
			}
			if (usedStations == null || usedStations.Count == 0) return null;
			return usedStations;
		}

		/// <summary>
		/// Ignores senders that are not a calibration time-series plot. The group index comes from
		/// the plot, and the wait cursor is set on Parent while drawing.
		/// </summary>
		private static void DrawTimeseriesGroup(object sender, EventArgs e)
		{
			if (!(sender is frmPlotCalibTS plot)) return;
			int nG = plot.GroupIdx;
			// 1st section of code controls the index of the plotted station
			string fileName = "";
			// An out-of-range group index falls back to the first group.
			if (nG < 0 || nG >= EE_Calibration.GroupsIdx.Count) nG = 0;
			// GroupsIdx holds one-based values, so n is zero-based: GroupsIdx[nG] = 4 gives n = 3.
			// A zero entry gives n = 0.
			int n = nG < GroupsIdx.Count && GroupsIdx[nG] > 0 ? GroupsIdx[nG] - 1 : 0;
			EFDCChart chart = plot.EFDC_Chart;
			var _ti = m_model.JsonInputData.RunControl.Timing;
			chart.DateBase = _ti.BaseDate;
			chart.UpdateSize = false;
			if (Parent != null) Parent.Cursor = Cursors.WaitCursor;
			// For non-flux comparisons, a lone station outside the model grid stops drawing before
			// anything is loaded.
			if (Calitype != ComparisonType.FX && Stations.Count == 1 && !m_model.Grid.isInside(Stations[0].X, Stations[0].Y))
				return;


			//if it is NOT, and existing extraction, and a series being loaded, extract the stations
			Calibration calibration = m_model.Calibration;
			// Runs before the stations are picked and plotted, with the calibration time window
			// and the flag for reusing an existing model extraction.
			calibration.CalibrationLoadModel(ViewLayerFactory.Source, m_model, Stations, plot.Calitype, calibration.TBegin, calibration.TEnd, calibration.UseExistingModelExtraction);

			// The group value n goes in as stnIdx and the plot's group index nG as id, which is
			// used only in the view-menu case.
			List<Station> stns = GetStations(n, nG);
			if (stns == null)
			{
				if (Parent != null) Parent.Cursor = Cursors.Default;
				return;
			}
			// In split mode this duration is the length of each plotted section.
			float absDur = calibration.Duration;
			int nSteps = 0;
			// The time-series routine gets SeriesIdx + 1 as a one-based section number and returns
			// the section count in nSteps.
			if (Calitype == ComparisonType.FX)
				PlottingStationFX(m_model, stns, chart, nG, ref fileName);
			else if (Calitype == ComparisonType.CP)
				PlottingStationCP(m_model, stns, chart, nG, ref fileName);
			else
				PlottingStationTS(m_model, stns, plot.Calitype, chart, nG, ref fileName, out nSteps, calibration.isSplit, absDur, plot.SeriesIdx + 1, false, calibration.UseExistingModelExtraction);

			// In split mode the plot's series count becomes the section count computed for the
			// last station that reached that step.
			if (calibration.isSplit)
				plot.nSeries = nSteps;


			// fileName was set by the plotting routine to the first station's image file. When
			// reusing an extraction and that file exists, the station is marked as loaded from
			// export. An empty chart clears that mark and disables the station.
			if (!stns[0].IsLoadExported && calibration.UseExistingModelExtraction && File.Exists(fileName))
			{
				fileName = FolderEE.CheckFolder(calibration.Calib_Paths[3], "") + stns[0].FileExport;
				stns[0].IsLoadExported = true;

				if (chart.Series.Count < 1)
				{
					stns[0].IsUsed = false;
					stns[0].IsLoadExported = false;
				}
			}

			// This covers the case where the exported timeseries/stations contain NO data.
			// This is probably fine as long as the other timeseries/station do contain data.  
			// How would one handle if ALL the stations have no data loaded/exported.
			if (chart.Series.Count < 1)
				stns[0].IsUsed = false;

			// Layout key for this group; for example, n = 2 gives "TimeSeries_3".
			string t = string.Format("{0}_{1}", "TimeSeries", n + 1);
			plot.UpdateAxis(Calitype != ComparisonType.FX);
			UpdateLayoutTS(plot, m_model, chart, ChartTS, LayoutFile, t, nG, Calitype == ComparisonType.CP);

			// Load the layout again, if files already exist, because updateAxis may have reverted the axis
			if (nG < ChartTS.Count && ChartTS[nG].IsSettingLoaded)
			{
				plot.UpdateAxis(Calitype != ComparisonType.FX);
				plot.UpdateSeriesAxis();
			}

			// Correlation plots fit their axes to the data, refresh the series axes and rebuild
			// the picture comments.
			if (plot.Calitype == ComparisonType.CP)
			{
				FitCorrelationAxes(chart);
				plot.UpdateSeriesAxis();
				plot.RemovePicComments();
				plot.InitPicComments();
			}

			//
			// If user has check marked the export function, get the path and export.
			// 

			string folder;
			// Export happens only when the export option is on and a target folder is obtained.
			if (calibration.isGenExported && TryGetExportFolder(calibration, out folder))
			{

				fileName = FolderEE.CheckFolder(calibration.Calib_Paths[3], "") + stns[0].FileExport;
				// Only the base name is kept, with a .dat extension, and it is joined to the
				// export folder later.
				fileName = Path.GetFileNameWithoutExtension(fileName) + ".dat";

				bool hasPoints = false;
				if (chart.Series != null || chart.Series.Count > 0)
				{
					foreach (EFDCSeries s in chart.Series)
					{
						// A series counts as having data only with at least two points.
						if (s.Points.Count > 1)
						{
							hasPoints = true;
							break;
						}
					}
				}

				if (hasPoints)
				{
					// Multi-column export writes one file per station, named from its image file
					// with a .dat extension. Otherwise the whole chart goes to one file.
					if (calibration.isMultiColumn)
					{
						for (int sIdx = 0; sIdx < stns.Count; sIdx++)
						{
							Station stn = stns[sIdx];
							fileName = Path.ChangeExtension(stn.FileImage, ".dat");
							IODiagnostic.Instance.SetText(IODiagnostic.Instance.Prefix + String.Format("Station ({0}/{1}): Exported Data: {2}", sIdx + 1, stns.Count, fileName), true);
							stn.ExportCalibrationTimeSeries(Path.Combine(folder, fileName));
						}
					}
					else
					{
						plot.ExportToFile(Path.Combine(folder, fileName));
						// Progress is reported as group number over group count.
						IODiagnostic.Instance.SetText(IODiagnostic.Instance.Prefix + String.Format("Station ({0}/{1}): Exported Data: {2}", nG + 1, EE_Calibration.GroupsIdx.Count, fileName), true);
					}
				}

			}

			plot.EFDC_Chart.Invalidate();
			IODiagnostic.Instance.SetText("", true);
			IODiagnostic.Instance.Done();
			if (Parent != null) Parent.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Clears the chart and sets a day-based time axis. For each station it adds a model
		/// series, a data series and an optional filtered or averaged line. In split mode, step is
		/// the one-based section to draw and dur is the section length. nsteps receives the section
		/// count.
		/// </summary>
		public static void PlottingStationTS(Model m_model, List<Station> stations, ComparisonType calType, EFDCChart chart, int n, ref string fileName, out int nsteps, bool isSplit = false, float dur = 0, int step = 0, bool isBoxW = false, bool isLoadExisting=false)
		{
			nsteps = 0;
			if (stations == null || stations.Count == 0) return; // No station is selected.

			ChartAxis bottomAxis = chart.PrimaryXAxis();
			ChartAxis leftAxis = chart.PrimaryYAxis();
			bottomAxis.Title.Text = "Time";
			bottomAxis.Units = new Units[2] { new UnitTimeDay(), new UnitTimeDay() };
			fileName = "";
			string className = "";
			string splitname = "";
			string optName = "";
			string lyrName = "";
			chart.Series.Clear();
			// The Explorer interval divided by 60 is the step handed to the moving average; an
			// interval of 30 gives 0.5.
			double stepDT = m_model.JsonInputData.Linkages.Explorer.Interval / 60d;
			Units[] units = null;
			if (stations.Count < 1) return;
			int p = 0;
			string seriesLabel = "";
			foreach (Station stn in stations)
			{
				p++;
				// The section suffix, for example "_Section2" for step 2, gives each section its
				// own file names.
				if (isSplit)
					splitname = String.Format("_Section{0}", step);
				stn.UpdateFileName(calType, splitname);
				FieldRequest optLyr = Station.GetLayerOption(stn);
				className = Calibration.GetClassName(m_model, stn.Parameter, optLyr, true);
				if (stn.Parameter != null) leftAxis.UnitSystem = stn.Parameter.UnitSystem;
				// The option name returned here is replaced by the parameter name on the next
				// line.
				units = Station.GetUnitOptions(stn, stn.SubOpt, out optName, className);
				optName = Calibration.GetParName(m_model, stn, true, false);
				if (stn.Parameter != null && stn.Parameter.ID == Parameters.MD_GROW)
					optName = "Growth Factor";
				// Prefixing ", " lets the class name be appended straight onto labels.
				className = className == "" ? "" : ", " + className;
				if (leftAxis.Units != null && units != null)
				{
					// Left-axis units are taken from the first station only.
					if (p == 1)
					{
						for (int i = 0; i < 2; i++)
						{
							if (leftAxis.Units[i] == null)
								leftAxis.Units[i] = new UnitDimensionless();
							leftAxis.Units[i].GetUnits(units[i]);
						}
					}
				}
				leftAxis.Title.Text = optName;
				fileName = stn.FileImage;
				chart.FileName = stn.FileExport;
				bottomAxis.AutoScale = true;
				bottomAxis.AutoMajor = true;
				// A parameter counts as layer averaged when its layer count equals the grid's KC;
				// the growth parameter never does.
				bool isLayerAveraged = false;
				if (stn.Parameter != null && stn.Parameter.ID == Parameters.MD_GROWTH)
					isLayerAveraged = false;
				else if (stn.Parameter != null)
					isLayerAveraged = stn.Parameter.Layers == m_model.Grid.KC;
				double durTmp = 0;
				if (isSplit)
				{
					// The section count is the ceiling of each series' time span over dur, taking
					// the larger of the two. With a data span of 10, a result span of 12 and dur
					// 5, that is max(2, 3) = 3.
					if (stn.Data != null && stn.Data.Data.Count > 0)
						durTmp = stn.Data.Data[stn.Data.Data.Count - 1].X - stn.Data.Data[0].X;
					nsteps = (int)Math.Ceiling(durTmp / dur);
					if (stn.Result != null && stn.Result.Data.Count > 0)
						durTmp = stn.Result.Data[stn.Result.Data.Count - 1].X - stn.Result.Data[0].X;
					nsteps = Math.Max(nsteps, (int)Math.Ceiling(durTmp / dur));
					// A step past this station's own sections skips only this station, so later
					// stations and the generated titles still come.
					if (step > nsteps || step < 1) continue; // This split is not necessary for data member
				}
				seriesLabel = stn.Name;
				// The label gains the model label and class, for example "St1 - Model, Salinity".
				if (!string.IsNullOrEmpty(m_model.Calibration.ModelLabel) || !string.IsNullOrEmpty(className))
					seriesLabel += String.Format(" - {0}{1}", m_model.Calibration.ModelLabel, className);
				if (isLayerAveraged)
				{
					// K = -6 plots the layer average plus the lower and upper bound series when
					// present. Each suffix is appended to the same label, so later labels carry
					// the earlier suffixes.
					if (stn.K == -6)
					{
						if (stn.Result != null && stn.Result.Data.Count > 0)
						{
							optName = "Layer Avg";
							seriesLabel += String.Format(", {0}", optName);
							ShowAs(AddSeries(stn, chart, stn.Result, seriesLabel, className, stn.Parameter, false, step, dur, isSplit), CalibrationSeriesRole.LayerAverage, stn);
							if (stn.Result.LBound != null && stn.Result.LBound.Data.Count > 0)
							{
								optName = "Layer Min";
								seriesLabel += String.Format(", {0}", optName);
								ShowAs(AddSeries(stn, chart, stn.Result.LBound, seriesLabel, className, stn.Parameter, false, step, dur, isSplit), CalibrationSeriesRole.LayerMinimum, stn);
							}
							if (stn.Result.UBound != null && stn.Result.UBound.Data.Count > 0)
							{
								optName = "Layer Max";
								seriesLabel += String.Format(", {0}", optName);
								ShowAs(AddSeries(stn, chart, stn.Result.UBound, seriesLabel, className, stn.Parameter, false, step, dur, isSplit), CalibrationSeriesRole.LayerMaximum, stn);
							}
						}
					}
					else
					{
						// K selects the label: 0 depth average, -4 flow weighted, -2 depth Z, -3
						// elevation Z, and any other value a layer number, so K = 5 gives "Layer
						// 5".
						if (stn.K == 0)
							optName = "Depth Avg";
						else if (stn.K == -4)
							optName = "Flow Weighted";
						else if (stn.K == -2)
						{
							optName = String.Format("Depth {0} m", stn.Z);
						}
						else if (stn.K == -3)
						{
							optName = String.Format("Elevation {0} m", stn.Z);
						}
						else
							optName = String.Format("Layer {0}", stn.K);
						seriesLabel += String.Format(", {0}", optName);
						ShowAs(AddSeries(stn, chart, stn.Result, seriesLabel, className, stn.Parameter, false, step, dur, isSplit), CalibrationSeriesRole.Model, stn);
					}
				}
				else
				{
					ShowAs(AddSeries(stn, chart, stn.Result, seriesLabel, className, stn.Parameter, false, step, dur, isSplit), CalibrationSeriesRole.Model, stn);
				}
				// Called after the model series and before the data series are added.
				bottomAxis.HoldFittedRange();
				string dName = stn.Name;
				if (!string.IsNullOrEmpty(m_model.Calibration.DataLabel)) dName += String.Format(" - {0}", m_model.Calibration.DataLabel);
				ShowAs(AddSeriesBW(stn, chart, stn.Data, dName, stn.Parameter, false, step, dur, isSplit), CalibrationSeriesRole.Data, stn);
				string p_name = stn.Parameter != null? stn.Parameter.Name : EnumHelper.GetDescription(stn.VarID);
				IODiagnostic.Instance.SetText(String.Format("Generating Station: {0}-{1}", stn.Name, p_name), true);
				// Stations with K = -6 get no extra line. Otherwise a negative Ravg adds a filter
				// line, a positive one a moving average, and zero nothing.
				if (stn.K != -6)
				{
					if (stn.Ravg < 0)
					{
						FilterLine(chart, stn);
					}
					else if (stn.Ravg > 0)
					{
						Moving_AvgDate(chart, stn, stepDT);
					}
				}
			}


			// Titles are set once, after every station is plotted.
			SetGeneratedTitles(chart, m_model.Title, "Calibration Results: Time Series Summary");
		}

		/// <summary>
		/// Plots flux-line comparisons against a discharge left-axis quantity. A station without a
		/// parameter is skipped entirely. Each remaining station adds its flux series first and
		/// then its data series.
		/// </summary>
		public static void PlottingStationFX(Model model, List<Station> stations, EFDCChart chart, int n, ref string fileName)
		{
			if (stations == null || stations.Count == 0) return; // No station is selected.
			bool isBoxW = false;

			ChartAxis bottomAxis = chart.PrimaryXAxis();
			ChartAxis leftAxis = chart.PrimaryYAxis();
			bottomAxis.Title.Text = "Time";
			bottomAxis.Units = new Units[2] { new UnitTimeDay(), new UnitTimeDay() };
			fileName = "";
			chart.Series.Clear();

			string chartname = "";
			Parameter AxisPar = model.GetParameter(Parameters.Q);
			chart.LeftAxisQuantity = AxisPar;
			double stepDT = model.JsonInputData.Linkages.Explorer.Interval / 60d;
			foreach (Station stn in stations)
			{
				stn.UpdateFileName(ComparisonType.FX);
				if (stn.Parameter != null)
				{
					leftAxis.UnitSystem = stn.Parameter.UnitSystem;
					if (leftAxis.Units != null && stn.Parameter.Units != null)
					{
						for (int j = 0; j < 2; j++)
						{
							if (leftAxis.Units[j] == null)
								leftAxis.Units[j] = new UnitDimensionless();
							if (stn.Parameter.Units[j] != null)
								leftAxis.Units[j].GetUnits(stn.Parameter.Units[j]);
						}
					}
					fileName = stn.FileImage;
					chart.FileName = stn.FileExport;
					if (stn.Parameter != null) leftAxis.Title.Text = stn.Parameter.Name;
					bottomAxis.AutoScale = true;
					FieldRequest optLyr = Station.GetLayerOption(stn);
					string className = Calibration.GetClassName(model, stn.Parameter, optLyr, true);
					className = className == "" ? "" : ", " + className;
					if (stn.FluxData != null)
					{
						int iFlow = 0;
						foreach (TimeSeriesData ft in stn.FluxData)
						{
							// The first flux series uses the model label and the second and third
							// use the flux name. Any later series keep the previous label.
							if (iFlow == 0)
								chartname = stn.Name + " - " + model.Calibration.ModelLabel;
							else
							{
								if (iFlow == 1)//Mass flux into control volume
									chartname = stn.Name + ", " + ft.Name;
								else if (iFlow == 2)//Mass flux out of control volume
									chartname = stn.Name + ", " + ft.Name;
							}

							// The role index is capped at the last FluxRoles entry, so extra flux
							// series share the final role.
							ShowAs(AddSeriesFX(stn, chart, ft, chartname, stn.Parameter, true), FluxRoles[Math.Min(iFlow, FluxRoles.Length-1)], stn);
							iFlow++;
						}
					}
					ShowAs(AddSeries(stn, chart, stn.Data, stn.Name + " - " + model.Calibration.DataLabel, className, stn.Parameter, isBoxW), CalibrationSeriesRole.Data, stn);
					IODiagnostic.Instance.SetText(String.Format("Generating Station: {0}-{1}", stn.Name, stn.Parameter.Name), true);
					if (stn.Ravg < 0)
					{
						FilterLine(chart, stn);
					}
					else if (stn.Ravg > 0)
					{
						Moving_AvgDate(chart, stn, stepDT);
					}

					// For water-column, water-quality or velocity output the left axis becomes
					// dimensionless. Its title names discharge, plus mass flux unless the
					// parameter is discharge itself.
					if (stn.Parameter != null && (stn.Parameter.Output is OutputWC || stn.Parameter.Output is OutputWQ || stn.Parameter.Output is OutputVel))
					{
						chart.LeftAxis.Units = new Units[2] { new UnitDimensionless(), new UnitDimensionless() };
						if (stn.Parameter.ID == Parameters.Q)
							chart.LeftAxis.Title.Text = String.Format("Discharge {0}", new UnitFlowCubicMeterPerSecond().AsPrefix());
						else
							chart.LeftAxis.Title.Text = String.Format("Discharge {0} and Mass Flux Rate (g/s)", new UnitFlowCubicMeterPerSecond().AsPrefix());
					}
				}
			}
			SetGeneratedTitles(chart, model.Title, "Calibration Results: Flux Line Time Series Summary");
		}

		/// <summary>
		/// Builds up to two cruise profile charts, field data first (j = 0) and then model results
		/// (j = 1), and skips a chart whose cells are null. The multi-chart list is replaced on
		/// each call, and the main title is shown only on first initialisation.
		/// </summary>
		public static void PlottingStationCRP(Model model, Station stn, MultiChart Mcharts, Form parent, Cruise m_cruise, int n, ref string fileName)
		{
			if (stn == null) return ; // No station is selected.

			fileName = "";
			stn.UpdateFileName(ComparisonType.CP);
			fileName = stn.FileImage;
			Mcharts.FileName = stn.FileExport;
			Mcharts.ListCharts = new List<EFDCChart>();

			Units[] units=null;
			string optName = "", className = "";
			// Make field data charts first and then model output charts
			for (int j = 0; j < 2; j++)
			{
				EFDCChart chart = new EFDCChart();
				// The watermark painter is attached only when the parent is the main form.
				if (parent is frmMain) chart.PostPaint += DemoWatermark.DrawWaterMark;
				chart.Series.Clear();
				ChartAxis bottomAxis = chart.PrimaryXAxis();
				ChartAxis leftAxis = chart.PrimaryYAxis();
				chart.ChartType = (int)ChartType.CruiseProfile;
				chart.cruiseCells = j == 0 ? stn.CruiseData : stn.CruiseResult;
				if (chart.cruiseCells != null)
				{
					leftAxis.UnitSystem = stn.Parameter.UnitSystem;
					if (leftAxis.Units != null && stn.Parameter.Units != null)
					{
						for (int k = 0; k < 2; k++)
						{
							if (leftAxis.Units[k] == null)
								leftAxis.Units[k] = new UnitDimensionless();
							if (stn.Parameter.Units[k] != null)
								leftAxis.Units[k].GetUnits(stn.Parameter.Units[k]);
						}
					}
					FieldRequest optLyr = Station.GetLayerOption(stn);
					className = Calibration.GetClassName(model, stn.Parameter, optLyr, true);
					if(stn.Parameter != null)
						leftAxis.UnitSystem = stn.Parameter.UnitSystem;
					units = Station.GetUnitOptions(stn, stn.SubOpt, out optName, className);
					optName = Calibration.GetParName(model, stn, true, false);
					if (stn.Parameter != null && stn.Parameter.ID == Parameters.MD_GROW)
						optName = "Growth Factor";

					if (leftAxis.Units != null && units != null)
					{
						for (int i = 0; i < 2; i++)
						{
							if (leftAxis.Units[i] == null)
								leftAxis.Units[i] = new UnitDimensionless();
							if (units[i] != null)
								leftAxis.Units[i].GetUnits(units[i]);
						}
					}
					leftAxis.Title.Text = optName;
					//vertical line only
					double minx = Double.MaxValue, maxx = Double.MinValue; //for x-axis (Dist)
					double miny = Double.MaxValue, maxy = Double.MinValue; //for y-axis (Parameter)
					// Scans every cell's nodes for extents. Item1 bounds the bottom axis and Item2
					// bounds the left axis.
					for (int k = 0; k < chart.cruiseCells.Count; k++)
					{
						Cell cell = chart.cruiseCells[k];
						double bot = cell.Nodes.Min(v => v.Item1);
						double top = cell.Nodes.Max(x => x.Item1);
						double min = cell.Nodes.Min(y => y.Item2);
						double max = cell.Nodes.Max(z => z.Item2);
						if (minx > bot)
							minx = bot;
						if (miny > min)
							miny = min;
						if (maxx < top)
							maxx = top;
						if (maxy < max)
							maxy = max;
					}

					Parameter parameter = model.GetParameter(Parameters.WSEL);
					// The axes are rebuilt as distance against water elevation, using the water
					// elevation parameter's units for the vertical axis.
					chart.BottomAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Distance", new Units[2] { new UnitLengthMeter(), new UnitLengthFoot() });
					// The vertical axis takes its units from the water elevation parameter.
					chart.LeftAxis = new ChartAxis(chart, DockStyle.Left, true, "Water Elevation", parameter.Units);
					chart.LeftAxisQuantity = parameter;
					chart.LeftAxis.Title.Text = "Elevation";
					chart.BottomAxis.MinVal = minx;
					chart.BottomAxis.MaxVal = maxx;
					chart.BottomAxis.MinView = minx;
					chart.BottomAxis.MaxView = maxx;
					chart.BottomAxis.AutoPrecision = false;
					chart.BottomAxis.Format = "F0";
					chart.BottomAxis.AutoScale = true;
					chart.LeftAxis.MinVal = miny;
					chart.LeftAxis.MaxVal = maxy;
					chart.LeftAxis.MinView = miny;
					chart.LeftAxis.MaxView = maxy;
					chart.LeftAxis.AutoScale = true;
					chart.SubTitle.Visible = true;
					// The subtitle tells the field chart from the model chart by the data or model
					// label.
					chart.SubTitle.Text = j == 0 ? "Cruise " + model.Calibration.DataLabel : "Cruise " + model.Calibration.ModelLabel;
					chart.MainTitle.Visible = false;
					chart.ShowBox = false;
					chart.Parent = parent;
					chart.Selection = m_cruise;
					Mcharts.ListCharts.Add(chart);
				}
			}

			Mcharts.MainTitle.GeneratedText = string.Format("{0}: {1}({2})", model.Title, stn.Parameter.Name, stn.Parameter.DisplayUnits.Abbr);
			// The generated title is applied and made visible only once per multi-chart, through
			// IsInit.
			if (!Mcharts.IsInit)
			{
				Mcharts.MainTitle.ShowGenerated(Mcharts.MainTitle.GeneratedText);
				Mcharts.MainTitle.Visible = true;
				Mcharts.SubTitle.Visible = false;
				Mcharts.IsInit = true;
			}
			IODiagnostic.Instance.SetText(String.Format("Generating Station: {0}-{1}", stn.Name, stn.Parameter.Name), true);
		}

			/// <summary>
			/// Event entry point that runs the group drawing through RunWithWaitCursor.
			/// </summary>
			public static void TimeseriesPlotGroup(object sender, EventArgs e)
		{
			RunWithWaitCursor(sender, () => { DrawTimeseriesGroup(sender, e); });
		}
}
}
