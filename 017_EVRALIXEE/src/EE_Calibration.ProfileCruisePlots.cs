/*
 * Builds calibration comparison charts for one station and batch-exports saved plots to PNG files.
 * The vertical-profile routine makes one chart per observed profile time and pairs it with the
 * model profile at the same index. It then gives every chart one shared axis range and publishes
 * the list to a multi-chart page with a role-based legend. The cruise routine plots model against
 * data on one chart and adds a box of error statistics. AddSeries copies a template series' style,
 * fills the points and adds the series to a chart. The batch exporters share Utilities.isEscape
 * and write into FilePaths[2], and UpdateLayoutTS reapplies a stored layout to a time-series chart
 * but keeps its axis titles and units.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Drawing;
using System.IO;

using System.Linq;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
	/// <summary>
	/// Summary description for EE_Calibration.
	/// </summary>
	public partial class EE_Calibration
	{
		#region public static methods


		/// <summary>
		/// Plot for station profiling
		/// </summary>
		public static void PlottingStationVP(Model model, Station stn, MultiChart Mcharts, Form parent, int n, ref string fileName)
		{
			// A null station empties the page's chart list when a page exists, so no profile
			// charts are left showing.
			if( stn==null)
			{
				if( Mcharts!=null)
					Mcharts.ListCharts=null;
				return;
			}//No need routine
			
			EFDCSeries moSeriesData=new EFDCSeries(); //station's data profile
			EFDCSeries moSeriesModel=new EFDCSeries();    //station's model profile

			// Template for the horizontal water-surface and bottom lines: a black 1-pixel pen with
			// no symbols.
			var LineWS=new EFDCSeries();
			LineWS.LineStyle=new Pen(Color.Black,1);
			LineWS.ShowSymbol=false;
			LineWS.Title="Line1";

			// Styles the data and model templates before any series copies them through AddSeries.
			setstyle_modelanddataseries(moSeriesModel,moSeriesData);

			if(Mcharts==null)
				return;

			Mcharts.nMajorTick=8;
			//Create and set up a chart for each time in the Vertical Profile Data set.
			List<EFDCChart> ChartList=new ();


			stn.UpdateFileName(ComparisonType.VP);
			// Assigned before the later early returns, so the caller gets the image path on those
			// paths too.
			fileName = stn.FileImage;//IMPORTANT TO GET FIRST VALID FILENAME
			if(moSeriesData.Title==null || moSeriesData.Title=="")
				moSeriesData.Title=model.Calibration.DataLabel;
			
			if(moSeriesModel.Title==null || moSeriesModel.Title=="")
				moSeriesModel.Title=model.Calibration.ModelLabel;
			

			
			// strParameter is overwritten by the out argument of GetUnitOptions and again by
			// GetParName; from that call only the returned units are used, for the bottom axis.
			var strParameter = stn.Parameter != null ? stn.Parameter.Name : "Value";
			Units[] units = null;
				
			var layerOption = Station.GetLayerOption(stn);

			var typeName = Calibration.GetClassName(model, stn.Parameter, layerOption);

			units = Station.GetUnitOptions(stn,stn.SubOpt,out strParameter,typeName);
			
			//Create Parameter Name
			strParameter = Calibration.GetParName(model, stn);
			if (stn.Parameter != null)
				if (stn.Parameter.ID == Parameters.ALG_GRO) strParameter = "Growth Factor";

			// Linear search for the first grid cell that contains the station's X,Y. Its Col and
			// Row go into the subtitle, and if no cell matches the page is cleared.
			Cell cell = null;
			foreach(var c in model.Grid.Cells)
			{
				double dx= stn.X, dy= stn.Y;
			if( c.Contains( dx, dy))
				{
					cell = c;
					break;
				}
			}
			var ij=new int[1];
			if( cell == null)
			{
				Mcharts.ListCharts=null;
				return;
			}
			// Turns the cell ID into a zero-based index, for example ID 1 becomes 0.
			ij[0] = cell.ID - 1;


			if( stn.VPData !=null && stn.VPData.pfDatas.Count>0)
			{
				EFDCSeries lineWS = new ();

				// The extremes start inverted so the first chart's axis limits replace them; after
				// the loop every chart gets this combined range.
				double xmin=double.MaxValue, xmax=double.MinValue,ymin=double.MaxValue, ymax=double.MinValue;
				List<DataPoint> data = new ();

				OutputWS outputWS = model.Results.OutputWS;
				
				if(outputWS==null)
				{
					Mcharts.ListCharts=null;
					return;
				}
				// Records whether each output reader was already open so that only readers opened
				// here are closed at the end.
				bool isWsOpen = outputWS.IsOpened;
				if(!isWsOpen && outputWS != null)
					outputWS.Open();

				OutputWC outputWC = model.Results.OutputWC;
				
				bool isWcOpen = outputWC != null && outputWC.IsOpened;
				if(!isWcOpen && outputWC != null)
					outputWC.Open();

				double deTime = 0;
				
				// One chart per observed profile time i; data and model profiles are matched by
				// the same index i.
				for(int i=0;i<stn.VPData.pfDatas.Count;i++)
				{					
					// Escape stops building further charts, and the charts already built are still
					// published.
					if (Utilities.AskToESC("Loading Data") || Utilities.isEscape) break;

					EFDCChart oChart= new EFDCChart();
					if(parent is frmMain)
						oChart.PostPaint+=new EventHandler<PaintEventArgs>(DemoWatermark.DrawWaterMark);
					ChartAxis bottomAxis = oChart.PrimaryXAxis(), leftAxis = oChart.PrimaryYAxis();
					bottomAxis.AutoScale = true;
					bottomAxis.AutoMajor = true;
					bottomAxis.AutoMinor = true;
					leftAxis.AutoScale = true;
					leftAxis.AutoMajor = true;
					leftAxis.AutoMinor = true;
					bottomAxis.Visible = true;
					leftAxis.Visible = true;
					EFDC.Parameter.Parameter p;
					// The vertical axis takes the elevation parameter's unit system and its two
					// unit slots; an empty slot gets a UnitDimensionless before the copy.
					p = model.Parameters[Parameters.ELEVATION];
					leftAxis.UnitSystem = p.UnitSystem;
					int j;
					DateTime dtBase;
					bool isModel;
					
					if (leftAxis.Units != null && p.Units != null)
					{
						for (j = 0; j < 2; j++)
						{
							if (leftAxis.Units[j] == null)
								leftAxis.Units[j] = new UnitDimensionless();

							if (p.Units[j] != null)
								leftAxis.Units[j].GetUnits(p.Units[j]);
						}
					}

					leftAxis.Title.Text = "Elevation";
					
					bottomAxis.Title.Text = strParameter;
					if (stn.Parameter != null)
						bottomAxis.UnitSystem = stn.Parameter.UnitSystem;
					// p now holds the station parameter, but the bottom-axis units are copied from
					// the units array returned earlier.
					p = stn.Parameter;
					if (bottomAxis.Units != null && units != null)
					{
						for (j = 0; j < 2; j++)
						{
							if (bottomAxis.Units[j] == null)
								bottomAxis.Units[j] = new UnitDimensionless();

							if (units[j] != null)
								bottomAxis.Units[j].GetUnits(units[j]);
						}
					}

					oChart.MainTitle.Visible = false;
					oChart.DateBase = model.JsonInputData.RunControl.Timing.BaseDate;
					oChart.nMajorTick = Mcharts.nMajorTick;

					data.Clear();
					dtBase = model.JsonInputData.RunControl.Timing.BaseDate;
					// isModel is true only when a model result exists and PairsWith accepts
					// profile i against the data time within VPTimeTol; otherwise the label gets
					// no model time.
					isModel = stn.VPResult != null && stn.VPResult.pfDatas != null && stn.VPResult.PairsWith(stn.VPData, i, model.Calibration.VPTimeTol);
					oChart.ProfileTime = new ProfileTimeLabel(
						model.Calibration.DataLabel, dtBase.AddDays(stn.VPData.Times[i]),
						model.Calibration.ModelLabel, isModel ? dtBase.AddDays(stn.VPResult.Times[i]) : null);
					oChart.SubTitle.Font = new Font(bottomAxis.Title.Font.FontFamily, bottomAxis.Title.Font.Size - 2, bottomAxis.Title.Font.Style); // for EE only
					//Draw data profiles
					// Model read out should be after data read out since data defines output time					
					model.Results.TimeIndex(stn.VPData.Times[i]);
					// With no model profiles, data Y values are subtracted from the cell's BELV
					// (for example 10 - 2 = 8), and that same level later places the water-surface
					// line.
					if (stn.VPResult == null || stn.VPResult.pfDatas == null || stn.VPResult.pfDatas.Count == 0)
					{
						Cell c = model.Grid.Cell(stn.I, stn.J); // I is load to avoid marsh cells
						deTime = c != null ? c.BELV : 0;

						for (int k = 0; k < stn.VPData.pfDatas[i].Count; k++)
						{
							data.Add(new DataPoint(stn.VPData.pfDatas[i][k].X, deTime - stn.VPData.pfDatas[i][k].Y));
						}
						Tag(AddSeries(stn, oChart,data,oChart.ProfileTime.DataText,moSeriesData), CalibrationSeriesRole.Data, stn);
						moSeriesModel.XAxis=bottomAxis;
						moSeriesModel.YAxis=leftAxis;

					}
					else if (i < stn.VPResult.pfDatas.Count)
					{
						// With model profiles, the reference level is the Y of the last point of
						// model profile i, for example 5.0 - 1.5 = 3.5. When i is past the model
						// count neither branch runs and deTime keeps its previous value.
						deTime = stn.VPResult.pfDatas[i][stn.VPResult.pfDatas[i].Count - 1].Y;
						for (int k = 0; k < stn.VPData.pfDatas[i].Count; k++)
						{
							data.Add(new DataPoint(stn.VPData.pfDatas[i][k].X, deTime - stn.VPData.pfDatas[i][k].Y));
						}
						var dataseries = AddSeries(stn, oChart, data, oChart.ProfileTime.DataText, moSeriesData);

						Tag(dataseries, CalibrationSeriesRole.Data, stn);
						
						moSeriesModel.XAxis=bottomAxis;
						moSeriesModel.YAxis=leftAxis;

						if (isModel)
						{
							List<DataPoint> modeldata = new List<DataPoint>();

							// Takes indices 1 to Count-2, so 12 points give 10 plotted. The first
							// point's Y becomes the bottom line and the last point's Y becomes the
							// surface level.
							for (int k = 1; k < stn.VPResult.pfDatas[i].Count - 1; k++) //First and last points removed.
							{
								modeldata.Add(stn.VPResult.pfDatas[i][k]);
							}

							Tag(AddSeries(stn, oChart, modeldata, oChart.ProfileTime.ModelText, moSeriesModel), CalibrationSeriesRole.Model, stn);
						}
					}

					//Drawing limited waster surface elevation line for each profiling times	
					var linedata = new List<DataPoint>();
				    // The surface line is drawn only when the chart already has a series; it spans
				    // from the axis PlotMin to MaxVal at height deTime.
				    if (oChart.Series.Count > 0)
				        {
				        linedata.Add(new DataPoint(bottomAxis.PlotMin, deTime));
				        linedata.Add(new DataPoint(bottomAxis.MaxVal, deTime));
			            ShowAs(AddSeries(stn, oChart, linedata, "Watersurface", LineWS, model.Parameters[Parameters.ELEVATION]), CalibrationSeriesRole.WaterSurface, stn);
			        }

					linedata.Clear();
				
					// The bottom line is drawn only when model profile i exists, at the Y of its
					// first point.
					if (stn.VPResult != null && stn.VPResult.pfDatas != null && i < stn.VPResult.pfDatas.Count && oChart.Series.Count > 0)
					{
						linedata.Add(new DataPoint(bottomAxis.PlotMin, stn.VPResult.pfDatas[i][0].Y));
						linedata.Add(new DataPoint(bottomAxis.MaxVal, stn.VPResult.pfDatas[i][0].Y));
					    ShowAs(AddSeries(stn, oChart, linedata, "Bottom", LineWS, model.Parameters[Parameters.BELV]), CalibrationSeriesRole.Bottom, stn);
					}

						// Adds this chart's axis limits to the combined range; NaN limits are
						// skipped.
						if(!double.IsNaN(oChart.BottomAxis.MinVal))
							xmin=Math.Min(xmin,bottomAxis.MinVal);

						if(!double.IsNaN(oChart.BottomAxis.MaxVal))
							xmax=Math.Max(xmax,bottomAxis.MaxVal);

						if(!double.IsNaN(oChart.LeftAxis.MinVal))
							ymin=Math.Min(ymin,leftAxis.MinVal);

						if(!double.IsNaN(oChart.LeftAxis.MaxVal))
							ymax=Math.Max(ymax,leftAxis.MaxVal);
					
						// The chart is kept even when it has no series.
						ChartList.Add(oChart);
				}
			
				// Every chart gets the same limits and view on both axes, so the profiles can be
				// compared at one scale; HoldFittedRange is then called on each axis.
				foreach( EFDCChart chart in ChartList)
				{
					var xax = chart.PrimaryXAxis();
					var yax = chart.PrimaryYAxis();
					
					yax.MaxVal=ymax;
					yax.MinVal=ymin;
					xax.MaxVal=xmax;
					xax.MinVal=xmin;

					yax.MaxView=ymax;
					yax.MinView=ymin;
					xax.MaxView=xmax;
					xax.MinView=xmin;
					
					yax.HoldFittedRange();
					xax.HoldFittedRange();
				}
				
				Mcharts.ListCharts=ChartList; //this refreshes images and view
				Mcharts.ShowProfileTimes();
				
				// When no chart was produced, for example after an escape on the first profile,
				// the readers opened here are closed and titles and legend are left unset.
				if(Mcharts.ListCharts==null ||Mcharts.ListCharts.Count<1)
				{
					if(!isWsOpen && outputWS!=null)
						outputWS.Close();

					if(!isWcOpen && outputWC!=null)
						outputWC.Close();
					return;
				}
				// After the loop the data and model templates point at the first chart's axes and
				// take that chart as their parent.
				moSeriesData.XAxis=Mcharts.ListCharts[0].BottomAxis;
				moSeriesData.YAxis=Mcharts.ListCharts[0].LeftAxis;

				moSeriesData.Parent=Mcharts.ListCharts[0];
				EFDCSeries moSeriesN = new EFDCSeries();

				moSeriesModel.XAxis=Mcharts.ListCharts[0].BottomAxis;
				moSeriesModel.YAxis=Mcharts.ListCharts[0].LeftAxis;

				moSeriesModel.Parent=Mcharts.ListCharts[0];

				
				// Closes only the readers that this call opened.
				if(!isWsOpen && outputWS!=null)
					outputWS.Close();

				if(!isWcOpen && outputWC!=null)
					outputWC.Close();
			}
			else
			{
				Mcharts.ListCharts=null;
				return;
			}
			// For example station S1 in column 12, row 5 gives "Vertical Profile: S1, Model Cell:
			// 12, 5".
			string Title = "Vertical Profile: " + stn.Name;
			if(cell!=null)
				Title += ", Model Cell: "+ cell.Col+", " + cell.Row;
			
			Mcharts.MainTitle.GeneratedText=model.Title;

			// The generated main title is shown only while IsInit is false; on later calls only
			// GeneratedText is updated.
			if(!Mcharts.IsInit)
			{
				Mcharts.MainTitle.ShowGenerated(model.Title);
				Mcharts.IsInit=true;
			}
			Mcharts.SubTitle.ShowGenerated(Title);
			// One legend entry per series role; empty calibration labels fall back to "Data" and
			// "Model".
			Mcharts.PageLegend = new List<PageLegendEntry>
			{
				new PageLegendEntry(CalibrationSeriesRole.Data, string.IsNullOrEmpty(model.Calibration.DataLabel) ? "Data" : model.Calibration.DataLabel, 0),
				new PageLegendEntry(CalibrationSeriesRole.Model, string.IsNullOrEmpty(model.Calibration.ModelLabel) ? "Model" : model.Calibration.ModelLabel, 0),
				new PageLegendEntry(CalibrationSeriesRole.WaterSurface, "Water Surface", 0),
				new PageLegendEntry(CalibrationSeriesRole.Bottom, "Bottom", 0)
            };
			
			IODiagnostic.Instance.SetText(string.Format("Generating Station: {0}-{1}", stn.Name, stn.Parameter.Name));
		}


		/// <summary>
		/// Add new series(Data or model) which has profile data of a station and its time.
		/// all the other plots has same profile series which time is not correct.
		/// </summary>
		/// <param name="chart">demanded chart</param>
		/// <param name="data">input source of plot</param>
		/// <param name="title">The title of legend</param> 
		/// <param name="tseries">a series which has common properties</param>
		/// <returns>a new series</returns>
		public static EFDCSeries AddSeries(Station sta, EFDCChart chart, List<DataPoint> data, string title, EFDCSeries tseries, EFDC.Parameter.Parameter Par = null)
		{
				
			// Null or empty input returns null and adds nothing to the chart.
			if (data == null|| data.Count==0)
				return null;

			var newSeries=new EFDCSeries();
			// Copies the template's styling, then sets its own title and the template's axes; Par,
			// when given, becomes the Y quantity, as for the surface and bottom lines.
			newSeries.Set_Properties(tseries);
			newSeries.Title=title;
			newSeries.XAxis = tseries.XAxis;
			newSeries.YAxis = tseries.YAxis;
			if (Par != null)
				newSeries.YQuantity = Par;


			// When the station has a parameter and the template has a Y axis, the axis titles are
			// set on the axes taken from the template: "Elevation" on Y and the parameter name on
			// X.
			if(sta.Parameter != null) 
			{
				if(tseries.YAxis != null) 
				{
					newSeries.YAxis.Title.Visible=true;
					newSeries.YAxis.Title.Text = "Elevation";
				
					newSeries.XAxis.Title.Text=sta.Parameter.Name;
					newSeries.XAxis.Title.Visible=true;
				}
			}

			// Clears any points and calls SetRange before the points are added in input order.
			newSeries.Points.Clear();
			newSeries.SetRange();

			for (int i=0; i<data.Count; i++) 
				newSeries.Add(data[i].X, data[i].Y);

			chart.Add(newSeries);
			return newSeries;
		}

		/// <summary>
		/// Plot for station cruise.
		/// </summary>
		public static void PlottingStationCR(Model model, Station stn, EFDCChart chart, int n, ref string fileName)
		{
			if( stn==null)
				return;
			// Reuses the chart it is given; fileName is reset and the old series are removed
			// before new ones are added.
			ChartAxis bottomAxis = chart.PrimaryXAxis(), leftAxis = chart.PrimaryYAxis();


			fileName = "";
				chart.Series.Clear();

			stn.UpdateFileName(ComparisonType.CR);
			
			leftAxis.UnitSystem=stn.Parameter.UnitSystem;// do not have an effect on axis label
			
			if(leftAxis.Units != null && stn.Parameter.Units != null) 
			{
				for(int i=0;i<2;i++) 
				{
					if (leftAxis.Units[i] == null)
						leftAxis.Units[i] = new UnitDimensionless();

					if (stn.Parameter.Units[i] != null)
						leftAxis.Units[i].GetUnits(stn.Parameter.Units[i]);
				}
			}
			
			//Create Parameter Name

			leftAxis.Title.Text = Calibration.GetParName(model, stn);
			if (stn.Parameter != null)
				if (stn.Parameter.ID == Parameters.ALG_GRO) leftAxis.Title.Text ="Growth Factor";

			var layerOption = Station.GetLayerOption(stn);
			var typeName = Calibration.GetClassName(model, stn.Parameter, layerOption);
			// A non-empty class name gets a ", " prefix, so "X" becomes ", X"; it is passed to an
			// AddSeries overload that takes this suffix string.
			typeName = typeName == "" ? "" : ", " + typeName;

			// The model series is added before the data series, and each is tagged with its role.
			Tag(AddSeries(stn, chart, stn.Result, stn.Name + " - " + model.Calibration.ModelLabel, typeName, stn.Parameter), CalibrationSeriesRole.Model, stn);
			Tag(AddSeries(stn, chart, stn.Data , stn.Name + " - " + model.Calibration.DataLabel, typeName, stn.Parameter), CalibrationSeriesRole.Data, stn);

			// The image and export names are read after UpdateFileName has run for the cruise
			// type.
			fileName=stn.FileImage;//IMPORTANT TO GET THE FIRST VALID FILE NAME
			chart.FileName=stn.FileExport;
			//Changing Title
			if (stn.Parameter != null)
				leftAxis.Title.Text =stn.Parameter.Name;
			// Statistics are computed only when both result and data exist. The result takes the
			// data's BaseDate before ErrorStatistics fills stn.Stats, and the labels below name
			// the statistic read from each index.
			if(stn.Result!=null && stn.Data!=null)
			{
				stn.Result.BaseDate=stn.Data.BaseDate;
				stn.Result.ErrorStatistics(stn.Data, stn.Parameter, out stn.Stats);
				var comments = new Comments(chart);

				string txt = String.Format("Number of Data/Model Pairs: {0}\n", stn.Stats[2]);
				if (stn.Stats!=null)
				{
					txt += String.Format("R²: {0:F4}, Average Error: {1:F5}\n", stn.Stats[24], stn.Stats[11]);
					txt += String.Format("Relative Error: {0:F4}", stn.Stats[12]);
					txt += String.Format(", Absolute Error: {0:F5}\n", stn.Stats[13]);
					txt += String.Format("RMS Error: {0:F5}, Scaled RMSE: {1:F4}\n", stn.Stats[15], stn.Stats[17]);
					txt += String.Format("Nash-Sutcliffe: {0:F4}\n", stn.Stats[19]);
				}
				// The statistics box sits at the legend's left edge, 60 units from the top.
				comments.Location=new PointF(chart.Legend.Left,60);
				comments.Text=txt;
				comments.Visible=true;
				chart.Comments.Add(comments);
			}
			SetGeneratedTitles(chart,model.Title,"Calibration Results: " + "Cruise Line Summary");
			
		}
		/// <summary>
		/// Batch generate 2D Horizontal Plot
		/// </summary>
		/// <param name="isReload">All saved plot files are reloaded</param>
		public static void GenAutoSP_2DH(Form parent, Model model, string[] FilePaths, bool[] Errors, bool isReload, int FileOpt)
		{
			// Returns without status text when nothing is saved.
			if(model.SavedPlots_2DH.Count<1)
				return;
			IODiagnostic.Instance.SetText("Generating 2DH Plots...");


			// Clears the escape flag; the loop stops when AskToESC returns true or the flag
			// becomes set.
			Utilities.isEscape=false;
			foreach(var sp in model.SavedPlots_2DH)
			{
				if( Utilities.AskToESC("Loading Data")) break;
				if( Utilities.isEscape)
					break;
				// Only plots with valid output files should be created.
				if(sp.IsUsed && File.Exists(sp.FileData))
				{	
					// A new 2D view is made for each plot and closed after each one, whether or
					// not the load succeeded.
					frmView2D view2D=new frmView2D(parent, model.Manager);
					view2D.timeControl1_GlobalCheck(null,null);
					bool isSuccessLoad=false;

					using(var dsrm = new IniFile(sp.FileData)) 
					{
						IODiagnostic.Instance.SetText(string.Format("Loading 2DH Plots: {0}", sp.FileData));
						isSuccessLoad=view2D.LoadIniFile(dsrm,"View2D",false,true);
					}

					if(isSuccessLoad)
					{
						view2D.StartPosition=FormStartPosition.Manual;
						// The plot time is the base date plus sp.Time days, so 1.5 means 36 hours
						// after the base date.
						view2D.UpdateTime(true, model.JsonInputData.RunControl.Timing.BaseDate.AddDays(sp.Time), false);
						view2D.Show();
						// Writes to FilePaths[2] under sp.Name plus ".png", passed through
						// AddPlotSuffix.
						string fPath = Path.Combine(FilePaths[2],FileEE.AddPlotSuffix(sp.Name + ".png"));	

						view2D.AutoExport(fPath);
						view2D.Close();
					}
					else
						view2D.Close();	
				}
			}
			// Clears the status text after the batch.
			IODiagnostic.Instance.SetText("");
		}
		public static void GenAutoSP_3D(Form parent, Model model, string[] FilePaths, bool[] Errors, bool isReload, int FileOpt)
		{
			if(model.SavedPlots_3D.Count<1)
				return;
			IODiagnostic.Instance.SetText("Generating 3D Plots...");
			// One 3D form is reused for every plot. It is shown before each load, hidden after
			// each export and closed once at the end, and the load result is not checked.
			frmView3D view3D=new frmView3D(parent, model.Manager);

			Utilities.isEscape=false;
			foreach(var sp in model.SavedPlots_3D)
			{
				if(Utilities.AskToESC("Loading Data")) break;
				if(Utilities.isEscape)
					break;
				if(sp.IsUsed && File.Exists(sp.FileData))
				{	
					view3D.StartPosition=FormStartPosition.Manual;
					view3D.Show();
					using(var dsrm = new IniFile(sp.FileData)) 
					{
						IODiagnostic.Instance.SetText(string.Format("Loading 3D Plots: {0}", sp.FileData));
						view3D.LoadIniFile(dsrm,"3DView", true);
					}
					
					view3D.SetTime( model.JsonInputData.RunControl.Timing.BaseDate.AddDays(sp.Time));
					string fPath = Path.Combine(FilePaths[2],FileEE.AddPlotSuffix(sp.Name + ".png"));	
					view3D.AutoExport(fPath);
					view3D.Hide();
				}
			}
			view3D.Close();
			IODiagnostic.Instance.SetText("");
		}
		/// <summary>
		/// Batch generate 2DV Plot
		/// </summary>
		/// <param name="isReload">All saved plot files are reloaded</param>
		public static void GenAutoSP_2DV(Form parent, Model model, string[] FilePaths, bool[] Errors, bool isReload, int FileOpt)
		{
			if(model.SavedPlots_2DV.Count<1)
				return;
			frmPlot2DVView plot2DV=new frmPlot2DVView(parent, model, model.Manager);
			IODiagnostic.Instance.SetText("Generating 2DV Plots...");
			Utilities.isEscape=false;

			// The option array has one slot per LoadLayoutOptions value; only series-by-use and
			// titles are loaded, not the series, legend or other settings.
			bool[] loadOpts=new bool[Enum.GetValues(typeof(LoadLayoutOptions)).Length];
			loadOpts[(int)LoadLayoutOptions.LoadByUsingSeries]=true;
			loadOpts[(int)LoadLayoutOptions.LoadSeries]=false;
			loadOpts[(int)LoadLayoutOptions.LoadLegend]=false;
			loadOpts[(int)LoadLayoutOptions.LoadEtc]=false;
			loadOpts[(int)LoadLayoutOptions.LoadTitleLabel]=true;
			foreach(var sp in model.SavedPlots_2DV)
			{
				if(Utilities.AskToESC("Loading Data")) break;
				if(Utilities.isEscape)
					break;
				if(sp.IsUsed && File.Exists(sp.FileData))
				{				
					using(var dsrm = new IniFile(sp.FileData)) 
					{
						IODiagnostic.Instance.SetText(string.Format("Loading 2DV Plots: {0}", sp.FileData));
						plot2DV.ReadIniFile(dsrm,"2DVView",loadOpts);
						// The time is set right after reading each file and before the image is
						// exported.
						plot2DV.SetTime(false, model.JsonInputData.RunControl.Timing.BaseDate.AddDays(sp.Time));
					}
					string fPath = Path.Combine(FilePaths[2],FileEE.AddPlotSuffix(sp.Name + ".png"));	
					plot2DV.ExportImage(fPath,false, false);
				}
			}
			plot2DV.Close();
			IODiagnostic.Instance.SetText("");
		}
		/// <summary>
		/// Batch generate LP Plot
		/// </summary>
		/// <param name="isReload">All saved plot files are reloaded</param>
		public static void GenAutoSP_LP(Form parent, Model model, string[] FilePaths, bool[] Errors, bool isReload, int FileOpt)
		{

			if(model.SavedPlots_LP.Count<1)
				return;
			frmPlotLP plotLP=new frmPlotLP(parent, model, model.Manager);
			IODiagnostic.Instance.SetText("Generating LP Plots...");

			Utilities.isEscape=false;
			bool[] loadOpts=new bool[Enum.GetValues(typeof(LoadLayoutOptions)).Length];
			// The first three load options come from model.Calibration.LayoutOpts[0] to [2]; the
			// others are fixed.
			loadOpts[(int)LoadLayoutOptions.LoadByUsingSeries]=model.Calibration.LayoutOpts[0];
			loadOpts[(int)LoadLayoutOptions.LoadSeries]=model.Calibration.LayoutOpts[1];
			loadOpts[(int)LoadLayoutOptions.LoadLegend]=model.Calibration.LayoutOpts[2];
			loadOpts[(int)LoadLayoutOptions.LoadEtc]=false;
			loadOpts[(int)LoadLayoutOptions.LoadTitleLabel]=true;
			foreach(var sp in model.SavedPlots_LP)
			{
				if(Utilities.AskToESC("Loading Data")) break;
				if(Utilities.isEscape)
					break;
				if(sp.IsUsed && File.Exists(sp.FileData))
				{	
					using(var dsrm = new IniFile(sp.FileData)) 
					{
						IODiagnostic.Instance.SetText(string.Format("Loading LP Plots: {0}", sp.FileData));
						plotLP.ReadIniFile(dsrm,"LProfile",loadOpts);
						plotLP.SetTime(false,model.JsonInputData.RunControl.Timing.BaseDate.AddDays(sp.Time));
					}
					string fPath = Path.Combine(FilePaths[2],FileEE.AddPlotSuffix( sp.Name + ".png"));	
					plotLP.ExportImage(fPath,false, false);
				}
			}
			plotLP.Close();
			IODiagnostic.Instance.SetText("");
		}
		#endregion
		/// <summary>
		/// Update the layout of a chart depending on the current layout of a demanded chart
		/// The loaded chart is just for time series
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="chart"></param>
		/// <param name="CalLay"></param>
		/// <param name="strFileName"></param>
		/// <param name="id"></param>
		public static void UpdateLayoutTS(object sender, Model model, EFDCChart chart, List<EFDCChart> CalLay, string strFileName, string Section, int id, bool isCP = false)
		{
			// An id past the end of the layout list falls back to 0.
			var plotcfrm = sender as frmPlotCalibTS;
			if (id >= CalLay.Count) id = 0;

			// With an empty layout list nothing changes, and CalTS is not assigned.
			if (CalLay.Count > 0)
 			{ 				
				//load first loaded layout if demanded layout is not loaded yet 
				if(!CalLay[id].IsSettingLoaded) 
				{		
					// append a series if loaded chart has series less than current displayed chart
					if(CalLay[id].Series.Count<chart.Series.Count) 
					{
						// A stored layout that is not loaded yet gains copies of the chart's extra
						// series and then takes the chart's properties, so the current chart
						// becomes that layout.
						for(int k=CalLay[id].Series.Count;k<chart.Series.Count;k++) 
						{
							var series=new EFDCSeries();
							series.Set_Properties(chart.Series[k], true, true);
							CalLay[id].Series.Add(series);
						}
					}
					CalLay[id].Set_Properties(chart,true, isCP);
					if(!CalLay[id].IsInit) CalLay[id].IsInit=true;
				} 	
			
				if (CalLay[id].IsSettingLoaded) 
				{

					// The titles, user-set flags and unit copies of all four axes are saved before
					// the layout is applied and restored afterwards, so the layout changes styling
					// but keeps labels and units.
					var axes = new[] { chart.BottomAxis, chart.LeftAxis, chart.RightAxis, chart.TopAxis };
					var keep = axes
					    .Select(axis => (axis.Title.Text, axis.Title.TextUserSet, Units: CopyUnits(axis.Units)))
					    .ToArray();

                    
					// LoadLayout applies the flags from model.Calibration.LayoutOpts; any other
					// option passes true.
					if (CalLay[id].LayoutOpts == ApplyLayoutOption.LoadLayout)
						chart.ApplyLayoutByRole(CalLay[id], model.Calibration.LayoutOpts[0], isCP, model.Calibration.LayoutOpts[1], model.Calibration.LayoutOpts[2]);
					else
						chart.ApplyLayoutByRole(CalLay[id], true, isCP);

					for (int k = 0; k < axes.Length; k++)
					{
						var axis = axes[k];
						axis.Title.Text = keep[k].Text;
						axis.Title.TextUserSet = keep[k].TextUserSet;
						RestoreUnits(axis.Units, keep[k].Units);
					}
                    
					chart.MainTitle.ShowGeneratedUnlessTyped();
					chart.SubTitle.ShowGeneratedUnlessTyped();
				} 
				
				chart.Legend.Invalidate();
				if(plotcfrm.WindowState ==FormWindowState.Maximized)
					plotcfrm.Refresh();
				// The form keeps the layout list for later calls.
				plotcfrm.CalTS = CalLay;	
			}
		}
	}
}
