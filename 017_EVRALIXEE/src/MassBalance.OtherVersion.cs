/*
 * Builds an HTML mass-balance report for one model parameter over a time window and can also plot
 * the balance terms on a chart. ComputeMassBalance first flags water-level boundary cells in the
 * static isSkipCells array and caches cell areas in CellArea. Both must be set before ModelDomain
 * runs, because WaterColumn reads them to total the water column at each result time. Each
 * external term (flow boundaries, open boundaries, hydraulic structures, rainfall and evaporation,
 * groundwater) is then built as a TimeSeries. Each is integrated over the window with a loading
 * factor, charted, and added with a sign into a running error series. Boundary terms come either
 * from per-group sums in the boundary output file (FlowBC_Groups) or are rebuilt from input series
 * and result values (FlowBoundaries, OpenBoundaries, HydraulicStructures), which share the static
 * in/out arrays; MassBalanceWater is a separate water-only report built from input series and bed
 * elevations.
 */
using System;
using System.Windows.Forms;
using System.Linq;

using EVRALIX;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using EVRALIX.Common.TimeHelpers;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common;

namespace EVRALIX.EE
{
	/// <summary>
	/// All members are static, so the four arrays below are shared state between calls and are
	/// rebuilt by the methods that fill them.
	/// </summary>
	public class MassBalance
	{
		/// <summary>
		/// One flag per grid cell index from 0 to LC-1, set true when the cell's column and row
		/// match a cell of any BcGroupLevel group. WaterColumn leaves flagged cells out of the
		/// domain total, so this must be filled before ModelDomain runs.
		/// </summary>
		private static bool[] isSkipCells;
		/// <summary>
		/// DX × DY for each grid cell, indexed like isSkipCells; entries for null cells stay 0.
		/// GetCellsArea fills it and WaterColumn reads it for every counted cell.
		/// </summary>
		private static double[] CellArea;
		/// <summary>
		/// Per-time positive flow or load contributions gathered by Interpolate and FlowBoundaries;
		/// FlowBoundaries integrates this array into Vinout[0]. Each Interpolate call allocates a
		/// fresh array, so after a call only that call's entries remain.
		/// </summary>
		private static double[] m_inflowInp;
		/// <summary>
		/// Negative counterpart of m_inflowInp, filled the same way; FlowBoundaries integrates it
		/// into Vinout[1].
		/// </summary>
		private static double[] m_outflowInp;
		/// <summary>
		/// Computes the mass balance of the selected parameter over the model domain and returns it as an HTML report.
		/// </summary>
		public static string ComputeMassBalance(MassBalanceOption opt, int unitOpts, BackgroundWorker bgw, DoWorkEventArgs e)
		{
			// A null option set yields an empty string. A missing parameter output later yields
			// null instead, so callers see two different empty results.
			if (opt == null)
				return "";

			// Returned in place of the report when ModelDomain gives back null, which it does when
			// progress reporting fails or Escape is seen.
			string SESSION_CANCELLED = "Computing Mass Balance has been cancelled";

			Model model = opt.Model;
			Parameters parId = opt.ParId;
			int clsId = opt.ClassId;
			EFDCChart chart = opt.Chart;	// chart for plotting various components of mass balance

			double time1 = opt.BeginTime;// start and end times for computing mass balance
			double time2 = opt.EndTime;

			// Clears the shared Escape flag so the per-time check in ModelDomain does not stop at
			// once because of an earlier run.
			Utilities.isEscape = false;

			// note the conversion factor below is used for volume, mass and any concentration type of parameters
			// except for temperature, for temperature it is m³xdeg_C, that is why the implementation is different
			// than other parameters
			double conv = 1.0;		// convert from the computation unit (m³ or kilogram) to the output unit (10⁶m³ or kilogram)
			string parName = "";	// Formatted Parameter name: e.g. "Water Temperature", "Chlorophyll"
			string className = "";	// class name, e.g. sediment class name
			string fullName = "";	// "Parameter Name" + "Class Name"
			string unitName = "metric ton";	// unit name, i.e. 10⁶m³, kg, μg
			// Default axis unit, kept only when unitOpts is outside 0..2 and the parameter is
			// neither flow nor temperature; the parameter switch below overrides it for those two.
			Units units = new UnitMassFluxKgPerSec();
			// unitOpts picks the mass unit for the label and chart axis: 0 metric ton, 1 kilogram,
			// 2 gram. GetConversion applies the matching numeric factor.
			switch ( unitOpts )
			{
				case 0:
					unitName = "(metric ton)";
					units = new UnitWeightMetricTon();
					break;
				case 1:
					unitName = "(kilograms)";
					units = new UnitWeightKilogram();
					break;
				case 2:
					unitName = "(grams)";
					units = new UnitWeightGram();
					break;
			}
			// Parameter object for parId. Its Name labels water-quality variables in the switch
			// below, and its Output supplies the result file that is opened further down.
			EFDC.Parameter.Parameter par = model.GetParameter ( parId );
			switch ( parId )
			{
				case Parameters.flow:
					parName = "Water";
					conv = 1.0E-6;
					unitName = "10⁶m³";
					units = new UnitVolumeMillionCubicMeter();
					break;
				case Parameters.sal:    // salinity
					parName = "Salinity";
					break;
				case Parameters.tem:    // temperature
					parName = "Temperature";
					conv = 1;    // No unit conversion
					unitName = "m³×°C";
					units = new UnitTemperatureCelsius();
					break;
				case Parameters.dye:    // dye
					parName = "Dye";
					// Class indices are 1-based here, so clsId 1 reads Classes[0]; a clsId of 0 or
					// beyond the list leaves the class name empty.
					className = ( model.DyeModule != null && model.DyeModule.Classes != null && clsId > 0 && clsId <= model.DyeModule.Classes.Count ) ? model.DyeModule.Classes[clsId - 1].Name : "";
					break;
				case Parameters.TSED:    // all sediment
					parName = "Total Sediments";
					break;
				case Parameters.SED:    // cohesive sediment
					parName = "Cohesive Sediment";
					className = ( model.SedimentModule != null && model.SedimentModule.Classes != null && clsId > 0 && clsId <= model.SedimentModule.Classes.Count ) ? model.SedimentModule.Classes[clsId - 1].Name : "";
					break;
				case Parameters.SND:    // non-cohesive sediment
					parName = "Non-cohesive Sediment";
					// Non-cohesive classes follow the NSED cohesive ones in the shared sediment
					// class list, so clsId is offset by NSED; e.g. NSED = 2 and clsId = 1 read
					// Classes[2]. clsId must also not exceed NSND.
					className = ( model.SedimentModule != null && model.SedimentModule.Classes != null && clsId > 0 && clsId <= model.NSND && clsId - 1 + model.NSED < model.SedimentModule.Classes.Count ) ? model.SedimentModule.Classes[clsId - 1 + model.NSED].Name : "";
					break;
				case Parameters.TOX:    // toxics
					parName = "Chemical Fate and Transport";
					className = ( model.ToxicModule != null && model.ToxicModule.Classes != null && clsId > 0 && clsId <= model.ToxicModule.Classes.Count ) ? model.ToxicModule.Classes[clsId - 1].Name : "";
					conv = 1.0E-9;
					break;
				case Parameters.CWQ:   //wq state variables
				case Parameters.cwq1:
				case Parameters.cwq2:
				case Parameters.cwq3:
				case Parameters.cwq4:
				case Parameters.cwq5:
				case Parameters.cwq6:
				case Parameters.cwq7:
				case Parameters.cwq8:
				case Parameters.cwq9:
				case Parameters.cwq10:
				case Parameters.cwq11:
				case Parameters.cwq12:
				case Parameters.cwq13:
				case Parameters.cwq14:
				case Parameters.cwq15:
				case Parameters.cwq16:
				case Parameters.cwq17:
				case Parameters.cwq18:
				case Parameters.cwq19:
				case Parameters.cwq20:
				case Parameters.cwq21:
				case Parameters.cwq23:
				case Parameters.cwq24:
				case Parameters.cwq25:
				case Parameters.cwq26:
				case Parameters.cwq27:
				case Parameters.cwq28:
				case Parameters.cwq29:
				case Parameters.cwq30:
				case Parameters.cwq31:
				case Parameters.cwq32:
				case Parameters.cwq33:
				case Parameters.cwq34:
				case Parameters.cwq35:
				case Parameters.cwq36:
				case Parameters.cwq37:
				case Parameters.cwq38:
				case Parameters.cwq39:
				case Parameters.cwq40:
				case Parameters.cwq41:
				case Parameters.cwq42:
				case Parameters.cwq43:
				case Parameters.cwq44:
				case Parameters.cwq45:
				case Parameters.cwq46:
				case Parameters.cwq47:
				case Parameters.cwq48:
				case Parameters.cwq49:
				case Parameters.cwq50:
				case Parameters.cwq51:
				case Parameters.cwq52:
				case Parameters.cwq53:
				case Parameters.cwq54:
				case Parameters.cwq55:
				case Parameters.cwq56:
				case Parameters.cwq57:
				case Parameters.cwq58:
				case Parameters.cwq59:
				case Parameters.cwq60:
				case Parameters.cwq61:
				case Parameters.cwq62:
				case Parameters.cwq63:
				case Parameters.cwq64:
				case Parameters.cwq65:
				case Parameters.algae:
				case Parameters.trm2g3:
					// Water-quality variables take both the parameter label and the class label
					// from the parameter's own name.
					parName = par.Name;
					className = par.Name;
					break;
			}
			fullName = parName;
			// Time factor folded into convLoading: SECONDS_PER_DAY for every parameter except
			// temperature, which uses 1.
			double timeUnit = ( parId == Parameters.tem ) ? 1 : Utilities.SECONDS_PER_DAY;

			// The value computed here replaces whatever the switch above assigned to conv, and it
			// is the factor that scales every reported state and error value.
			conv = GetConversion(parId, unitOpts);

			// Create chart
			if ( chart != null )
			{
				// The left axis carries state quantities, namely the water-column total and the
				// cumulative error, both charted with conv in the parameter's unit.
				chart.LeftAxis = new ChartAxis(
					chart,
					DockStyle.Left,
					true,
					fullName,
					new Units[] { units, units } );

				// The right axis carries loading rates; every boundary, atmospheric and
				// groundwater series is charted on it with convLoading.
				chart.RightAxis = new ChartAxis(
					chart,
					DockStyle.Right,
					true,
					String.Format( "Mass Loading Rate ({0}/day)", unitName ),
					null );
			}
			StringWriter report = new StringWriter();	// the report that hosts the mass balance information
			Report.WriteReportHeader(report, parName + " Mass Balance", true);
			// Class line: with a class index it prints e.g. "Class 2: Name"; with no index but a
			// name, as for water-quality variables, it prints only the name.
			if ( clsId > 0 )
				report.WriteLine( "Class {0}{1}", clsId, ( !String.IsNullOrEmpty( className ) ) ? ": " + className : "" );
			else if ( !String.IsNullOrEmpty ( className ) )
				report.WriteLine( "Class {0}", className );
			report.WriteLine( "<table>" );
			Report.WriteTableRow( report, "Run ID", model.RunID, true );
			Report.WriteTableRow( report, "Model", model.Title, true );
			Report.WriteTableRow( report, "Working Folder", model.WorkPath, false );
			Report.WriteTableRow(report, "Times", String.Format("<b>{0:F3}</b> days to <b>{1:F3}</b> days", time1, time2), false);
			report.WriteLine( "</table>" );
			report.WriteLine( "<hr/>" );

			// Flag each cell matching a water-level boundary cell by column (IBBC) and row (JBBC).
			// The break only leaves the current group's cell loop, so later groups are still
			// scanned and can only set the same flag again.
			int cellCnt = model.Grid.LC;
			isSkipCells = new bool[cellCnt];
			for ( int n = 0; n < cellCnt; n++ )
			{
				foreach ( BoundaryGroup group in model.BcGroupLevel )
				{
					for ( int id = 0; id < group.Cells.Count; id++ )
					{
						Cell cell = model.Grid.Cells[n];
						if ( cell != null && cell.Col == ( (BcLevelCell)group.Cells[id] ).IBBC && cell.Row == ( (BcLevelCell)group.Cells[id] ).JBBC )
						{
							isSkipCells[n] = true;
							break;
						}
					}
				}
			}
			// Must run before ModelDomain, because WaterColumn multiplies by CellArea for every
			// counted cell.
			GetCellsArea ( model );

			// Read the BC mass balance from the model results
			OutputBC bc = model.Results.OutputBC;
			// Result of ReadMassBalance. When true, the flow term comes from FlowBC_Groups and the
			// open-boundary and structure rows are reported; when false, FlowBoundaries rebuilds
			// the flow term and those rows are left out.
			bool isbc_err_flag = false;
			if ( bc != null )
				isbc_err_flag = bc.ReadMassBalance(opt, bgw, e);

			Output output = par.Output;
			// Without a result file for the parameter there is nothing to total, so the caller
			// receives null.
			if ( output == null )
				return null;

			// Remember whether the parameter file was already open, so that only a file opened
			// here is closed at the end.
			bool isOutOpened = output.IsOpened;				// is it already opened
			if ( !isOutOpened )
				output.Open ( false );					// open it
			bool isWCOpened = false;
			isWCOpened = !( output is OutputWC );
			isWCOpened = !isWCOpened || model.Results.OutputWC != null;
			isWCOpened = isWCOpened && model.Results.OutputWC.IsOpened;
			if ( model.Results.OutputWC != null && !isWCOpened )
				model.Results.OutputWC.Open ( false );
			bool isWSOpened = false;
			isWSOpened = !( output is OutputWS );
			isWSOpened = !isWSOpened || model.Results.OutputWS != null;
			isWSOpened = isWSOpened && model.Results.OutputWS.IsOpened;
			if ( model.Results.OutputWS != null && !isWSOpened )
				model.Results.OutputWS.Open ( false );
			// Model Volume
			//
			TimeSeries modVol = MassBalance.ModelDomain(opt, bgw, e);
			if (modVol == null)
				return SESSION_CANCELLED;
			modVol.CreateChartSeries(String.Format("Water Column: {0}", parName), time1, time2, conv, false, chart, DockStyle.Left );
			// Initial and final states are the series interpolated at the window ends and scaled
			// by conv; e.g. for flow, 2.0e8 and 2.1e8 m³ at conv 1e-6 give 200 and 210 (10⁶m³),
			// and a change of 10.
			double modelVal1 = modVol.Interpolate(time1) * conv;	// write the initial and final mass
			double modelVal2 = modVol.Interpolate(time2) * conv;	// in water column
			double modelValChange = modelVal2 - modelVal1;			// mass change in the model

			double[] writeIntervals;
			double convLoading = 1E-06;
			// Loading factor passed to every integration and to every loading chart; it combines
			// the time factor with the unit factor, e.g. SECONDS_PER_DAY × 1e-6 for flow.
			convLoading = timeUnit * conv;
			// cumulError starts as the water-column series on the merged write grid and is
			// differenced here. Each source term is then added with AddVolume using the signs
			// below, and the series is cumulated at the end. Its value at time2 is reported as
			// Mass Error.
			writeIntervals = MergeTimes(new double[][] { modVol.Times }, time1, time2);
			TimeSeries cumulError = modVol.Interpolate(writeIntervals);
			cumulError.Difference();
			double flowBoundaries = 0.0;
			double openSouth = 0, openEast = 0, openWest = 0, openNorth = 0;
			double hydroStructure = 0;
			double groundWater = 0;
			double rainfall = 0, evaporation = 0;
			double netBalance = 0;	// net balance = sum of fluxes - final state + initial state
			double[] inflows = new double[2];		// [0]-in, [1]-out
			double[] initFlows = new double[2];	// [0]-in, [1]-out
			TimeSeries rain = null, evap = null;
			TimeSeries boundaryFlow = null;
			TimeSeries initialFlow = null;
			TimeSeries boundarySouth = null, boundaryEast = null, boundaryWest = null, boundaryNorth = null;
			TimeSeries wqBoundaryFlow = null;
			TimeSeries seepageFlow = null;
			bool isBCFileErrFree = true;

			// Flow Boundaries
			if ( time1 == model.Timing.TBEGIN )
				initialFlow = ( model.NQSIJ < 1 ) ? null : MassBalance.FlowBoundaries(model, parId, time1, time1, out initFlows, clsId, chart);
			// The group-sum path reads the boundary output file; otherwise FlowBoundaries rebuilds
			// the load from QSER flows and concentration series for the whole window.
			if ( isBCFileErrFree && isbc_err_flag )
			{
				// Only a window that starts at TBEGIN has an initial flow row, from FlowBoundaries
				// evaluated at the single instant time1. Its first value becomes the first row of
				// the FlowBC_Groups series; without it the row gets 0.
				float flowInp = ( initialFlow != null && initialFlow.Values != null && initialFlow.Values.Length > 0 ) ? initialFlow.Values[ 0 ] : 0;
				// Group sums of QSER boundaries from the boundary output file. inflows receives
				// the integrated inflow and outflow parts with factor 1, so they still need
				// convLoading.
				boundaryFlow = ( model.NQSIJ < 1 ) ? null : MassBalance.FlowBC_Groups(parId, model, time1, time2, BoundaryType.QSER, flowInp, out inflows);
			}
			else
				boundaryFlow = ( model.NQSIJ < 1 ) ? null : MassBalance.FlowBoundaries(model, parId, time1, time2, out inflows, clsId, chart);
			// Net flow-boundary total over the window, zero when the model has no flow boundary
			// cells (NQSIJ < 1).
			flowBoundaries = ( boundaryFlow == null ) ? 0 : boundaryFlow.Integrate(time1, time2, convLoading);
			if ( boundaryFlow != null )
				boundaryFlow.CreateChartSeries("Mass Loading: Flow", time1, time2, convLoading, true, chart, DockStyle.Right );

			// Rainfall and Evaporation
			//
			RainEvap ( model, parId, time1, time2, out rain, out evap );
			rainfall = ( rain == null ) ? 0 : rain.Integrate ( time1, time2, convLoading );
			evaporation = ( evap == null ) ? 0 : evap.Integrate(time1, time2, convLoading);
			if ( rain != null )
				rain.CreateChartSeries("Rainfall", time1, time2, convLoading, true, chart, DockStyle.Right);
			if ( evap != null )
				evap.CreateChartSeries("Evaporation", time1, time2, convLoading, true, chart, DockStyle.Right);

			// Four decimals after up to twenty-one integer digit placeholders; the spaces in the
			// pattern are literal characters of the custom format.
			string strFormat = "<b>{0:### ### ### ### ### ### ##0.0000}</b> {1}";	// create string for writing the mass balance information in the table
			report.WriteLine( "<table>" );
			// Same three state values either way; only the row labels change between volume for
			// water and mass for other parameters.
			if ( parId == Parameters.flow )
			{
				Report.WriteTableRow( report, "Model Initial Volume", String.Format( strFormat, modelVal1, unitName ), false );
				Report.WriteTableRow( report, "Model Final Volume", String.Format( strFormat, modelVal2, unitName ), false );
				Report.WriteTableRow( report, "Model Volume Change", String.Format( strFormat, modelValChange, unitName ), false );
			}
			else
			{
				Report.WriteTableRow( report, "Model Initial Mass", String.Format( strFormat, modelVal1, unitName ), false );
				Report.WriteTableRow( report, "Model Final Mass", String.Format( strFormat, modelVal2, unitName ), false );
				Report.WriteTableRow( report, "Model Mass Change", String.Format( strFormat, modelValChange, unitName ), false );
			}

			// On the group-sum path the net flow total is split into inflow and outflow rows,
			// scaled here by convLoading because FlowBC_Groups returns raw integrals.
			if ( isBCFileErrFree && isbc_err_flag )
			{
				// These rows must stay ahead of the open-boundary block, which passes inflows as
				// its out argument and overwrites it.
				Report.WriteTableRow( report, "Net Flow Boundaries", String.Format( strFormat, flowBoundaries, unitName ), false );
				Report.WriteTableRow( report, "Inflow Boundaries", String.Format( strFormat, inflows[ 0 ] * convLoading, unitName ), false );
				Report.WriteTableRow( report, "Outflow Boundaries", String.Format( strFormat, inflows[ 1 ] * convLoading, unitName ), false );
			}
			else
			{
				Report.WriteTableRow( report, "Flow Boundaries", String.Format( strFormat, flowBoundaries, unitName ), false );
			}
			// Each term enters the error series with the opposite sign to the one it has in
			// balance below; the flow boundaries enter with -1.
			cumulError.AddVolume ( boundaryFlow, -1.0 );

			// Open boundaries and hydraulic structures are only counted, charted and reported on
			// this path.
			if ( isbc_err_flag )
			{
				if ( isBCFileErrFree )
				{
					// Open Boundaries
					TimeSeries[] batches = new TimeSeries[ 4 ];
					// Initial open-boundary loads, evaluated at time1 alone and only when the
					// window starts at TBEGIN. Each one supplies the first row of the matching
					// FlowBC_Groups series below.
					if ( time1 == model.Timing.TBEGIN )
					{
						batches[ 0 ] = model.NPBS < 1 ? null : MassBalance.OpenBoundaries( model, parId, time1, time1, clsId, chart, BoundaryType.OPENSOUTH );
						batches[ 1 ] = model.NPBE < 1 ? null : MassBalance.OpenBoundaries( model, parId, time1, time1, clsId, chart, BoundaryType.OPENEAST );
						batches[ 2 ] = model.NPBW < 1 ? null : MassBalance.OpenBoundaries( model, parId, time1, time1, clsId, chart, BoundaryType.OPENWEST );
						batches[ 3 ] = model.NPBN < 1 ? null : MassBalance.OpenBoundaries( model, parId, time1, time1, clsId, chart, BoundaryType.OPENNORTH );
					}
					// First value of the matching initial series, or 0 when that side has no cells
					// or no initial series.
					float val = ( batches[ 0 ] != null && batches[ 0 ].Values != null && batches[ 0 ].Values.Length > 0 ) ? batches[ 0 ].Values[ 0 ] : 0;
					boundarySouth = model.NPBS < 1 ? null : MassBalance.FlowBC_Groups ( parId, model, time1, time2, BoundaryType.OPENSOUTH, val, out inflows );
					val = ( batches[ 1 ] != null && batches[ 1 ].Values != null && batches[ 1 ].Values.Length > 0 ) ? batches[ 1 ].Values[ 0 ] : 0;
					boundaryEast = model.NPBE < 1 ? null : MassBalance.FlowBC_Groups ( parId, model, time1, time2, BoundaryType.OPENEAST, val, out inflows );
					val = ( batches[ 2 ] != null && batches[ 2 ].Values != null && batches[ 2 ].Values.Length > 0 ) ? batches[ 2 ].Values[ 0 ] : 0;
					boundaryWest = model.NPBW < 1 ? null : MassBalance.FlowBC_Groups ( parId, model, time1, time2, BoundaryType.OPENWEST, val, out inflows );
					val = ( batches[ 3] != null && batches[ 3 ].Values != null && batches[ 3].Values.Length > 0 ) ? batches[ 3 ].Values[ 0 ] : 0;
					boundaryNorth = model.NPBN < 1 ? null : MassBalance.FlowBC_Groups ( parId, model, time1, time2, BoundaryType.OPENNORTH, val, out inflows );
				}
				else
				{
					boundarySouth = model.NPBS < 1 ? null : MassBalance.OpenBoundaries ( model, parId, time1, time2, clsId, chart, BoundaryType.OPENSOUTH );
					boundaryEast = model.NPBE < 1 ? null : MassBalance.OpenBoundaries ( model, parId, time1, time2, clsId, chart, BoundaryType.OPENEAST );
					boundaryWest = model.NPBW < 1 ? null : MassBalance.OpenBoundaries ( model, parId, time1, time2, clsId, chart, BoundaryType.OPENWEST );
					boundaryNorth = model.NPBN < 1 ? null : MassBalance.OpenBoundaries ( model, parId, time1, time2, clsId, chart, BoundaryType.OPENNORTH );
				}

				// Each side is integrated and charted only when its series exists; a side with no
				// cells (NPBS, NPBE, NPBW or NPBN < 1) contributes zero.
				openSouth = boundarySouth == null ? 0 : boundarySouth.Integrate(time1, time2, convLoading);
				if(boundarySouth != null)
					boundarySouth.CreateChartSeries("Mass Loading: Open South", time1, time2, convLoading, true, chart, DockStyle.Right);
				openEast = boundaryEast == null ? 0 : boundaryEast.Integrate(time1, time2, convLoading);
				if(boundaryEast != null)
					boundaryEast.CreateChartSeries("Mass Loading: Open East", time1, time2, convLoading, true, chart, DockStyle.Right);
				openWest = boundaryWest == null ? 0 : boundaryWest.Integrate(time1, time2, convLoading);
				if(boundaryWest != null)
					boundaryWest.CreateChartSeries("Mass Loading: Open West", time1, time2, convLoading, true, chart, DockStyle.Right);
				openNorth = boundaryNorth == null ? 0 : boundaryNorth.Integrate(time1, time2, convLoading);
				if(boundaryNorth != null)
					boundaryNorth.CreateChartSeries("Mass Loading: Open North", time1, time2, convLoading, true, chart, DockStyle.Right);

				// Hydraulic Structures
				//
				wqBoundaryFlow = null;
				// Receives the structure inflow and outflow integrals; the report does not list
				// them separately.
				double[] structFlows;
				// An initial structure flow of 0: when the window starts at TBEGIN, the first row
				// of the structure series is 0 and no file data is read for it.
				float structInp = 0;
				if ( isBCFileErrFree )
					wqBoundaryFlow = MassBalance.FlowBC_Groups(parId, model, time1, time2, BoundaryType.WQ, structInp, out structFlows);
				else
					wqBoundaryFlow = MassBalance.HydraulicStructures ( model, parId, time1, time2, clsId, chart, structInp, out structFlows );
				// Net load through hydraulic structures over the window, zero when no series is
				// produced.
				hydroStructure = wqBoundaryFlow == null ? 0 : wqBoundaryFlow.Integrate(time1, time2, convLoading);
				if ( wqBoundaryFlow != null )
					wqBoundaryFlow.CreateChartSeries("Hydraulic Structures", time1, time2, convLoading, true, chart, DockStyle.Right );

				// Seepage Flow
				seepageFlow = null;
				groundWater = 0;

				// write times from various time series
				if ( seepageFlow != null )
					writeIntervals = MergeTimes(new double[][] { writeIntervals, seepageFlow.Times }, time1, time2);
				// Extend the write grid with each boundary series' times so the error series has a
				// point wherever a term can change; MergeTimes keeps only times inside the window.
				if ( boundarySouth != null )
					writeIntervals = MergeTimes(new double[][] { writeIntervals, boundarySouth.Times }, time1, time2);
				if ( boundaryEast != null )
					writeIntervals = MergeTimes(new double[][] { writeIntervals, boundaryEast.Times }, time1, time2);
				if ( boundaryWest != null )
					writeIntervals = MergeTimes(new double[][] { writeIntervals, boundaryWest.Times }, time1, time2);
				if ( boundaryNorth != null )
					writeIntervals = MergeTimes(new double[][] { writeIntervals, boundaryNorth.Times }, time1, time2);
				if ( wqBoundaryFlow != null )
					writeIntervals = MergeTimes(new double[][] { writeIntervals, wqBoundaryFlow.Times }, time1, time2);

				// Signs mirror balance: south, west and structures add to balance and enter here
				// with -1, while east and north are subtracted in balance and enter with +1.
				cumulError.AddVolume ( seepageFlow, -1.0 );
				cumulError.AddVolume ( boundarySouth, -1.0 );
				cumulError.AddVolume ( boundaryEast, 1.0 );
				cumulError.AddVolume ( boundaryWest, -1.0 );
				cumulError.AddVolume ( boundaryNorth, 1.0 );
				cumulError.AddVolume ( wqBoundaryFlow, -1.0 );

				// Structures and the four open sides appear in the report only on this path.
				Report.WriteTableRow( report, "Hydraulic Structure", String.Format( strFormat, hydroStructure, unitName ), false );
				Report.WriteTableRow( report, "South Open Boundaries", String.Format( strFormat, openSouth, unitName ), false );
				Report.WriteTableRow( report, "East Open Boundaries", String.Format( strFormat, openEast, unitName ), false );
				Report.WriteTableRow( report, "West Open Boundaries", String.Format( strFormat, openWest, unitName ), false );
				Report.WriteTableRow( report, "North Open Boundaries", String.Format( strFormat, openNorth, unitName ), false );
			}

			// Combine all non-zero time series.
			//
			if(rain != null)
				writeIntervals = MergeTimes(new double[][] { writeIntervals, rain.Times }, time1, time2);
			// Rain, evaporation and flow-boundary times join the write grid on both paths.
			if(evap != null)
				writeIntervals = MergeTimes(new double[][] { writeIntervals, evap.Times }, time1, time2);
			if(boundaryFlow != null)
				writeIntervals = MergeTimes(new double[][] { writeIntervals, boundaryFlow.Times }, time1, time2);

			// groundwater flow
			TimeSeries gwm = GroundWaterMass( model, parId, time1, time2, clsId, chart );
			if ( gwm != null )
				writeIntervals = MergeTimes( new double[][] { writeIntervals, gwm.Times }, time1, time2 );
			// The groundwater total is subtracted in balance and added to the error series.
			groundWater = ( gwm == null ) ? 0 : gwm.Integrate ( time1, time2, convLoading );
			if ( gwm != null )
				gwm.CreateChartSeries( "Groundwater", time1, time2, convLoading, true, chart, DockStyle.Right );

			// Shown negated to match its place in balance. StringFrm switches to scientific
			// notation at or below 0.0001, which includes every negative value and zero.
			Report.WriteTableRow( report, "Groundwater", StringFrm(strFormat, -groundWater, unitName), false );

			// Close the output that are open by this function.
			//
			if ( !isOutOpened )
				output.Close ();
			if ( model.Results.OutputWC != null && !isWCOpened )
				model.Results.OutputWC.Close ();
			if ( model.Results.OutputWS != null && !isWSOpened )
				model.Results.OutputWS.Close ();

			// Sum of the external terms, each signed as a gain to the domain. Flow boundaries, the
			// south and west sides, structures and rainfall add; the east and north sides,
			// groundwater and evaporation subtract. e.g. flow 5, rain 1, evaporation 0.5 and the
			// rest 0 give 5.5.
			double balance = flowBoundaries + openSouth - openEast + openWest - openNorth + hydroStructure - groundWater + rainfall - evaporation;
			// What the terms leave unexplained: e.g. initial 200, final 206 and balance 5.5 give
			// 0.5, which is reported as a Gain.
			netBalance = modelVal2 - ( modelVal1 + balance );

			// Add time series below to get cumulative error in mass balance.
			//
			if ( parId == Parameters.flow )
			{
				// Rainfall and evaporation enter the error series only for water, the only case in
				// which RainEvap fills them.
				cumulError.AddVolume(rain, -1.0);
				cumulError.AddVolume(evap, 1.0);
			}
			// Added after the grids were merged and the totals computed, so gwm's own times
			// already take part in the write grid.
			cumulError.AddVolume(gwm, 1.0);
			// Cumulating turns the per-interval residuals into a running error; it must come after
			// all AddVolume calls.
			cumulError.Cumulate();
			cumulError.CreateChartSeries(String.Format("Cumulative Error: {0}", parName), time1, time2, conv, false, chart, DockStyle.Left);
			// Final cumulative error at time2, scaled by conv like the state values so that both
			// share a unit.
			double cumulVal2 = cumulError.Interpolate(time2) * conv;

			// Rainfall and evaporation rows are listed only for water, with evaporation negated to
			// match its subtraction in balance.
			if ( parId == Parameters.flow )
			{
				Report.WriteTableRow( report, "Rainfall", StringFrm(strFormat, rainfall, unitName), false );
				Report.WriteTableRow( report, "Evaporation", StringFrm(strFormat, -evaporation, unitName), false );
			}
			// Adds "Gain" for a positive value and "Loss" otherwise, plus a percentage only when
			// the initial state is positive, which avoids dividing by zero; e.g. 0.5 against 200
			// prints 0.2500%.
			Report.WriteTableRow( report, "Net Balance", String.Format( strFormat + " {2} " + ( modelVal1 > 0d ? "({3:F4}% of Initial Mass)" : "" ), netBalance, unitName, netBalance > 0d ? "Gain" : "Loss", modelVal1 > 0d ? 100.0 * netBalance / modelVal1 : 0d ), false );
			// Same layout as Net Balance, applied to the cumulated error at time2 rather than to
			// the end-point difference.
			Report.WriteTableRow( report, "Mass Error", String.Format( strFormat + " {2} " + ( modelVal1 > 0d ? "({3:F4}% of Initial Mass)" : "" ), cumulVal2, unitName, cumulVal2 > 0d ? "Gain" : "Loss", modelVal1 > 0d ? 100.0 * cumulVal2 / modelVal1 : 0d ), false );
			report.WriteLine("</table>");
			Report.WriteReportFooter(report);
			return report.ToString ();
		}

		/// <summary>
		/// Formats one report value with the given pattern and unit name; the threshold below
		/// decides between fixed and scientific notation.
		/// </summary>
		static string StringFrm(string format, double val, string unitName)
		{
			// Any value at or below 0.0001, zero and all negatives included, switches to
			// scientific notation with four decimals.
			if (val <= 0.0001)
				format = "<b>{0:0.0000e-0}</b> {1}";
			return String.Format(format, val, unitName);
		}
		/// <summary>
		/// Factor from computed totals to report units. Flow uses 1e-6, salinity starts at 0.001,
		/// temperature at 1 and toxics at 1e-9; the other listed constituents keep the default
		/// 1e-6. unitOpts 1 and 2 then multiply by 1000 and 1000000, e.g. dye with unitOpts 1 gives
		/// 1e-3. Parameters not listed keep 1e-6.
		/// </summary>
		static double GetConversion(Parameters parId, int unitOpts)
		{
			// this method returns the conversion factor that is used to convert the unit from 
			// the computation unit to the output unit
			double conv = 1E-06;

			switch ( parId )
			{
				case Parameters.flow:
					conv = 1.0E-6;
					break;
				case Parameters.sal:    // salinity
				case Parameters.tem:    // temperature
					conv = ( parId == Parameters.sal ) ? 0.001 : 1;
					// Only salinity follows unitOpts; temperature always takes case 0 and keeps
					// its factor of 1.
					switch ( parId == Parameters.sal ? unitOpts : 0 )
					{
						case 0:
							conv *= 1;
							break;
						case 1:
							conv *= 1000;
							break;
						case 2:
							conv *= 1000000;
							break;
					}
					break;
				case Parameters.TOX:    // toxics
					conv = 1.0E-9;
					// Toxics set their own base factor, then jump into the shared unitOpts scaling
					// under the SND case.
					goto case Parameters.SND;
				case Parameters.dye:    // dye
				case Parameters.TSED:    // all sediment
				case Parameters.SED:    // cohesive sediment
				case Parameters.SND:    // non-cohesive sediment
				case Parameters.CWQ:	//wq state variables
				case Parameters.cwq4:
				case Parameters.cwq5:
				case Parameters.cwq6:
				case Parameters.cwq7:
				case Parameters.cwq8:
				case Parameters.cwq9:
				case Parameters.cwq10:
				case Parameters.cwq11:
				case Parameters.cwq12:
				case Parameters.cwq13:
				case Parameters.cwq14:
				case Parameters.cwq15:
				case Parameters.cwq16:
				case Parameters.cwq17:
				case Parameters.cwq18:
				case Parameters.cwq19:
				case Parameters.cwq20:
				case Parameters.cwq21:
				case Parameters.cwq24:
				case Parameters.cwq25:
				case Parameters.cwq26:
					switch (unitOpts)
					{
						case 0:
							conv *= 1;
							break;
						case 1:
							conv *= 1000;
							break;
						case 2:
							conv *= 1000000;
							break;
					}
					break;
			}
			return conv;
		}

		// this reads the cell volumes (or masses) of the model domain at the result times
		public static TimeSeries ModelDomain(MassBalanceOption opt, BackgroundWorker bgw, DoWorkEventArgs e)
		{
			// Builds the water-column series from the window ends plus every result time inside
			// the window, sorted, each filled by WaterColumn. isSkipCells and CellArea must
			// already be set, or WaterColumn has no cells or areas to use.
			string MSG_FORMAT = "Compute model mass at {0}%...";
			double cellMass = 0;		// mass in a cell
			double totalArea = 0;		// total area
			Model model = opt.Model;
			double time1 = opt.BeginTime;// start and end times for computing mass balance
			double time2 = opt.EndTime;
			Parameters parId = opt.ParId;
			if ( parId == Parameters.flow )
				MSG_FORMAT = "Compute model volume at {0}%...";
			int clsId = opt.ClassId;

			// Without result times, the series holds only the two window ends.
			double[] times = new double[] { time1, time2 };		// combine times on which computation information is available

			// this combines the requested times and the results file times to estimate the mass balance
			if(model.Results.Times != null)
			{
				JulianComparer jc = new JulianComparer();
				// The union with JulianComparer drops times the comparer treats as equal, so a
				// window end that matches a result time appears once.
				times = times.Union ( model.Results.Times, jc ).ToArray ();
			}
			int size = times.Length;
			List<double> list = new List<double>();
			for ( int i = 0; i < size; i++ )
				if ( times[ i ] >= time1 && times[ i ] <= time2 )
					list.Add ( times[ i ] );
			// Times are sorted after filtering so the series is in time order, whatever order the
			// union produced.
			list.Sort ();
			TimeSeries vol = new TimeSeries ( list.ToArray() );

			// filling the volume in the time series at the time from results file
			for ( int i = 0; i < vol.Count; i++ )
			{
				// Stops with null when ReportProgress returns false or Escape is seen;
				// ComputeMassBalance then returns the cancelled message.
				if ( !Utilities.ReportProgress ( MSG_FORMAT, 100 * i / size, bgw, e ) ) return null;
				if ( Utilities.AskToESC ( "Loading Data" ) || Utilities.isEscape )
					return null;
				// i is the position within the filtered window times and is passed through as the
				// time index.
				MassBalance.WaterColumn( model, vol.Times[ i ], i, parId, clsId, out cellMass, out totalArea );
				// Stored as float, so totals keep only about seven significant digits.
				vol.Values[ i ] = (float)cellMass;
			}

			return vol;
		}

		// Compute Mass at each cell.
		public static void WaterColumn(Model model, double time, int timeIdx, Parameters parId, int clsId, out double totalMass, out double totalArea )
		{
			// Sums over non-skipped cells: area × depth for water, or, for other parameters, area
			// × layer factor × value for each layer from the cell's KL-1 to KC-1. totalArea adds
			// the area of every counted cell. e.g. a 100 m² cell at depth 2 adds 200 m³ of water.
			EFDC.Parameter.Parameter par = null;
			if ( parId != Parameters.flow )
				par = model.GetParameter ( parId );
			// Depth per cell at this time. When none is returned, each cell falls back to its
			// static Depth.
			float[] wdepth = model.Results.GetWaterDepth(time, timeIdx, null, false, false);	// water depth at a given time
			totalMass = 0;							// total mass
			totalArea = 0;							// total area
			int CLC = model.Grid.LC;						// number of cell in model domain
			float[][][] v = ( par != null ) ? par.GetValues ( time, timeIdx, null ) : null;	// mass or concentration
			// Class index: clsId 1..count maps to a 0-based index, while 0 or a value out of range
			// uses the first class.
			int n = ( v != null && clsId > 0 && clsId <= v.Length ) ? clsId - 1 : 0;		// corresponding class number
			for ( int i = 0; i < CLC; i++ )
			{
				Cell cell = model.Grid.Cells[ i ];
				// Null cells and cells on water-level boundaries are left out of both the area and
				// the mass totals.
				if ( cell != null && !isSkipCells[i] )
				{
					float depth = wdepth == null ? cell.Depth : wdepth[ i ];// water depth at cell i
					totalArea += CellArea[ i ];
					if ( v == null )
					{
						// CellArea is cast to float first, so the water volume of the cell is
						// formed in single precision before it is added.
						double massvol = (float)CellArea[ i ] * depth;
						totalMass += massvol;
					}
					else
						for ( int k = cell.KL - 1; k < model.Grid.KC; k++ )
						{
							// The DZCK value for layer k at this depth acts as the layer's
							// thickness, so area × dzc is the layer volume that scales the value
							// v.
							double dzc = model.Grid.DZCK ( cell.ID - 1, k, depth );
							double massvol = CellArea[ i ] * dzc;
							totalMass += massvol * v[ n ][ i ][ k ];
						}
				}
			}
		}

		/// <summary>
		/// Fills CellArea with DX × DY per cell, 0 for null cells, and returns the total; e.g. a 50
		/// × 20 m cell stores 1000 m². The product is taken in float.
		/// </summary>
		static double GetCellsArea( Model model )
		{
			double modelArea = 0;	// total model domain area in Model Unit [m²]
			CellArea = new double[model.Grid.LC];
			for ( int i = 0; i < model.Grid.LC; i++ )
			{
				Cell c = model.Grid.Cells[i];
				if ( c != null )
				{
					float area = c.DX*c.DY;
					CellArea[i] = area;
					modelArea += area;
				}
			}
			return modelArea;
		}

		/// <summary>
		/// Merges the times of the selected data series into the list of times (in array double[]).
		/// </summary>
		static T MergeTime<T> ( Model model, List<T> data, int idx, ref double[] times ) where T : EFDC_DataSeries
		{
			// idx is 1-based: it picks data[idx-1], merges that series' times into times and
			// returns the series. A value of 0 or one out of range leaves times unchanged and
			// returns default(T).
			if ( idx > 0 && idx <= data.Count )
			{
				T d = data[ idx - 1 ];
				JulianComparer jc = new JulianComparer ();
				times = times.Union( d.Times , jc).ToArray();
				return d;
			}
			else
				return default( T );
		}

		/// <summary>
		/// Interpolate from the dataseries to a list of times (in array double[]).
		/// </summary>
		public static void Interpolate<T> ( Model model, FlowDataSeries qser, List<T> data, int idx, int clsId, double[] times, ref float[] values, double time1, double time2, float factor, float botC, float topC, int KL, int KC, bool isFlow = false, float[] DZCK = null, int bcType = 0 ) where T : EFDC_DataSeries
		{
			// Resolves the 1-based idx to a concentration series, or passes null when data is null
			// or idx is out of range. In that case the core overload uses 1 for flow and 0 for
			// other parameters.
			if ( data != null && idx > 0 && idx <= data.Count )
			{
				T d = data[ idx - 1 ];
				MassBalance.Interpolate ( qser, d, clsId, times, ref values, time1, time2, factor, botC, topC, KL, KC, isFlow, model, DZCK, bcType );
			}
			else
				MassBalance.Interpolate ( qser, null, clsId, times, ref values, time1, time2, factor, botC, topC, KL, KC, isFlow, model, DZCK, bcType );
		}

		/// <summary>
		/// Multiplier for a flow-boundary cell's series flow, chosen by the group's FlowMultiplier:
		/// DY, DX, DX + DY or DX × DY. e.g. DX 30 and DY 20 with DYDX give 50.
		/// </summary>
		public static float SQMULT(Model model, BoundaryGroup bcGroup, BcFlowCell bc)
		{
			// Stays 1 when the cell is off the grid or the multiplier is none of the four options.
			float sqmult = 1.0f;
			Cell cell = model.Grid.Cell(bc.IPS, bc.JPS);
			if (cell != null)
			{
				if (bcGroup.FlowMultiplier == BoundaryFlowMultiplier.DY)
					sqmult = cell.DY;
				else if (bcGroup.FlowMultiplier == BoundaryFlowMultiplier.DX)
					sqmult = cell.DX;
				else if (bcGroup.FlowMultiplier == BoundaryFlowMultiplier.DYDX)
					sqmult = cell.DX + cell.DY;
				else if (bcGroup.FlowMultiplier == BoundaryFlowMultiplier.AREA)
					sqmult = cell.DX * cell.DY;
			}
			return sqmult;
		}

		/// <summary>
		/// Calculate the mass per time into the system.
		/// M = Qser * Cser * Multiplier (dx, dy, sqrt(dx*dy))
		/// Mass of pollutant in the Bcgroup * cell size.
		/// </summary>
		/// <param name="qser">Flow vector for bc group.</param>
		/// <param name="cser">Concentration values for the flow.</param>
		/// <param name="factor">(From FlowMultiplier array)</param>
		/// <param name="botC">Bottom Concentration value.</param>
		/// <param name="topC">Top Concentration value.</param>
		/// <param name="KL">The first layer where flow inputs</param>
		/// <param name="KC">The last layer.</param>
		public static void Interpolate ( FlowDataSeries qser, EFDC_DataSeries cser, int clsId, double[] times, ref float[] values, double time1, double time2, float factor, float botC, float topC, int KL, int KC, bool isFlow = false, Model model = null, float[] DZCK = null, int bcType = 0 )
		{
			// For each time inside the window, scales the flow profile by factor and moves
			// inactive-layer flow into the active layers. It then multiplies each layer's flow by
			// concentration plus a bottom-to-top offset and adds the result to values[i]. Inflow
			// and outflow parts are tallied into the static arrays by sign.
			double flowVal, wtc, flotobePushed, vol1;
			double[] qValue;
			double[] cValue = null;

			// Only indices present in both times and values are processed.
			int len = Math.Min(times.Length, values.Length);
			// Factor used in place of a concentration when no series value exists: 1 for flow, 0
			// otherwise.
			float bcFlow = isFlow ? 1 : 0;

			// New in/out arrays for this call, one slot per processed time.
			m_inflowInp = new double[ len ];
			m_outflowInp = new double[ len ];
			for ( int i = 0; i < len; i++ )
			{
				if ( times[ i ] >= time1 && times[ i ] <= time2 )
				{
					qValue = qser.Interpolate ( times[ i ], 0, null );
					// A null profile stops the whole loop, leaving the remaining times unchanged.
					if ( qValue == null )
						break;
					double totalflow = 0.0;
					// Layers below KL-1 are inactive: their scaled flow is collected into
					// totalflow and zeroed. e.g. KL = 2, factor 1 and q = [3, 5] give totalflow 3
					// and q = [0, 5].
					for (int n = 0; n < qValue.Length; n++)
					{
						qValue[n] = qValue[n] * factor;
						if ( n < KL - 1 )
						{
							totalflow += qValue[n];
							qValue[n] = 0;
						}
					}
					// The collected flow is spread over the active layers by their DZCK fractions;
					// continuing the example with DZCK = [0.5, 0.5], layer 1 gains 1.5 and becomes
					// 6.5.
					if (totalflow != 0)
					{
						for (int n = 0; n < qValue.Length; n++)
						{
							if (n >= KL - 1)
								qValue[n] += (totalflow * DZCK[n]);
						}
					}

					if ( cser != null )
						cValue = cser.Interpolate ( times[ i ], clsId, model );
					vol1 = 0;
					if ( qValue != null )
					{
						// A single-layer grid (KC < 2) uses layer 0 only, with a uniform offset
						// instead of a layer profile.
						if ( KC < 2 )
						{
							// Uniform offset: the mean of the bottom and top values, e.g. botC 2
							// and topC 4 give 3.
							wtc = ( topC + botC ) / 2f;
							flowVal = qValue[ 0 ];
							if ( qValue[ 0 ] > 0 )
								m_inflowInp[ i ] += qValue[ 0 ];
							if ( qValue[ 0 ] < 0 )
								m_outflowInp[ i ] += qValue[ 0 ];
							// Concentration plus offset when a series value exists, otherwise
							// bcFlow, so a non-flow boundary without a series adds nothing.
							flotobePushed = ( cser != null && cValue != null ) ? cValue[ 0 ] + wtc : bcFlow;
							if ( isFlow )
								vol1 += flowVal;
							else
								vol1 += flowVal * flotobePushed;
						}
						else
						{
							for ( int n = KL - 1; n < KC; n++ )
							{
								if ( isFlow )
									vol1 += qValue[ n ];
								else
								{
									// Linear offset from botC at layer KL-1 to topC at layer KC-1;
									// e.g. KL = 1, KC = 3, botC 0 and topC 2 give 0, 1 and 2.
									wtc = botC + ( topC - botC ) / ( KC - KL ) * ( n - KL + 1 );
									// For QSER boundaries only layers with positive flow count.
									// For bcType between WQ and OPENNORTH (per
									// Utilities.IsBetween), every layer counts in either
									// direction.
									if ( ( qValue[n] > 0 && bcType == (int)BoundaryType.QSER ) || Utilities.IsBetween(bcType, (int)BoundaryType.WQ, (int)BoundaryType.OPENNORTH) )
									{
										flowVal = qValue[n];
										if ( qValue[ n ] > 0 )
											m_inflowInp[ i ] += qValue[ n ];
										if ( qValue[ n ] < 0 )
											m_outflowInp[ i ] += qValue[ n ];
										flotobePushed = ( cser != null && cValue != null ) ? cValue[ n ] + wtc : bcFlow;
										vol1 += flowVal * flotobePushed;
									}
								}
							}
						}
					}
					// NaN or zero loads are skipped. A NaN already in values counts as 0 before
					// the load is added, so slots start from NaN or 0 alike.
					if(!double.IsNaN(vol1) && vol1 != 0)
						values[i] = ( float.IsNaN ( values[ i ] ) ? 0 : values[ i ] ) + (float)vol1;
				}
			}
		}

		/// <summary>
		/// The flow vector times per BC group.
		/// </summary>
		private static double[] FlowBoundaryTimes(Model model, Parameters parId, double time1, double time2)
		{
			// combining time from flow and results files
			double[] times = new double[] { time1, time2 };

			// Without result times the grid is just the two window ends.
			if(model.Results.Times != null)
			{
				JulianComparer jc = new JulianComparer ();
				times = times.Union ( model.Results.Times, jc ).ToArray ();
			}

			// remove all elements outside time1 and time2.
			List<double> list = new List<double>();
			int num = times.Length;
			for ( int i = 0; i < num; i++ )
				if ( times[ i ] >= time1 && times[ i ] <= time2 )
					list.Add ( times[ i ] );
			// Sorted so that later integration and interpolation see increasing times.
			list.Sort ();
			times = list.ToArray ();
			return times;
		}

		/// <summary>
		/// for BC Inflow only
		/// Create a timeseries of the mass loading from the flow boundaries
		/// (QSER with the SSER, TSER, DSER, SDSER, SNSER, TXSER, CWQSR concentrations).
		/// </summary>
		public static TimeSeries FlowBoundaries(Model model, Parameters parId, double time1, double time2, out double[] Vinout, int clsId = 0, EFDCChart chart = null)
		{
			// Builds the flow-boundary load series on the FlowBoundaryTimes grid by walking every
			// cell of every flow group. Constant-flow cells (IQSERQ 0) add QSFACTOR × QSSE × the
			// group's first-row concentration at every time. Series cells add their load through
			// Interpolate, using the concentration series chosen by parId. Vinout returns the
			// integrals of the static in/out arrays.
			float row1, load;
			float qConst = 0f;
			float conc = 0f;
			float baseC = 0f;
			FlowDataSeries qser;
			int KC = model.Grid.KC;
			// The grid starts from both window ends, so an instant window (time1 equal to time2)
			// yields a single-time series.
			double[] times = FlowBoundaryTimes(model, parId, time1, time2);
			int len = times.Length;
			float[] values = new float[len];
			m_inflowInp = new double[len];
			m_outflowInp = new double[len];
			Vinout = new double[2];
			EFDC.Parameter.Parameter par = model.GetParameter(parId);
			// rowStart and rowEnd bound the result rows of the parameter between time1 and time2.
			// They are passed to GetTimeSeriesValues, which may update rowEnd.
			double[] btimes = model.GetTimes(parId, false, null, -1);
			int rowStart = model.Results.FindTime(btimes, time1, 1.0);
			int rowEnd = model.Results.FindTime(btimes, time2, 1.0);
			List<int> cellLst = new List<int>();
			float[][][] trSer = null;
			int trCnt = -1;
			// True for parameters between cwq22 and trm2g3 (per IsBetween) when water quality is
			// on. For these, values are taken from results at the boundary cells (trSer) as well
			// as from input series.
			bool isWQWC = par != null && Utilities.IsBetween((int)parId, (int)Parameters.cwq22, (int)Parameters.trm2g3) && model.IsWaterQualityOn && model.WQModule != null;

			// First pass: collect the 0-based IDs of valid boundary cells, namely constant-flow
			// cells and cells whose IQSERQ falls within QSER, so that trSer rows line up with
			// trCnt in the second pass.
			foreach ( BoundaryGroup bcGroup in model.BcGroupFlow )
			{
				foreach ( BcFlowCell bc in bcGroup.Cells )
				{
					// Cells whose IQSERQ points outside QSER are skipped; a null QSER makes the
					// range test false.
					if ( bc.IQSERQ != 0 && !( bc.IQSERQ > 0 && bc.IQSERQ <= model.QSER?.Count ) )
						continue;
					Cell c = model.Grid.Cell ( bc.IPS, bc.JPS );
					if ( c != null )
						cellLst.Add ( c.ID - 1 );
				}
			}
			LayerOptions layerOpt = new LayerOptions ();
			layerOpt.ClassOption = clsId;
			layerOpt.LayerOption = model.Grid.KC;
			if ( cellLst.Count > 0 )
				trSer = par.GetTimeSeriesValues(rowStart, ref rowEnd, layerOpt, cellLst.ToArray(), null);

			foreach ( BoundaryGroup bcGroup in model.BcGroupFlow )
			{
				foreach ( BcFlowCell bc in bcGroup.Cells )
				{
					row1 = bc.QSFACTOR;
					// Same validity test as the first pass; a constant-flow cell (IQSERQ 0) is
					// valid by definition.
					bool isValid = bc.IQSERQ == 0 || ( bc.IQSERQ > 0 && bc.IQSERQ <= model.QSER?.Count );
					// trCnt advances under the same condition that added the cell to cellLst, so
					// trSer[trCnt] belongs to this cell.
					if ( isValid && model.Grid.Cell ( bc.IPS, bc.JPS ) != null )
						trCnt++;

					if ( bc.IQSERQ == 0 )
					{
						// constant flow
						qConst = row1 * bc.QSSE;
						// Constant flow is QSFACTOR × QSSE; e.g. 2 × 1.5 = 3, which with group
						// salinity 30 gives a load of 90 at every time.
						conc = 0;
						switch ( parId )
						{
							case Parameters.flow:
								conc = 1;
								break;
							case Parameters.sal:    // salinity
								if ( bcGroup.SAL != null )
									conc = bcGroup.SAL[ 0 ];
								break;
							case Parameters.tem:    // temperature
								if ( bcGroup.TEM != null )
									conc = bcGroup.TEM[ 0 ];
								break;
							case Parameters.dye:    // dye
								if ( clsId > 0 && clsId <= model.NDYE && bcGroup.DYE != null )
									conc = bcGroup.DYE[ 0, clsId - 1 ];
								break;
							case Parameters.TSED:    // all sediment
								conc = 0;
								// Total sediment sums every cohesive and non-cohesive class from
								// the group's first row.
								for ( int ps = 0; ps < model.NSED; ps++ )
									conc += bcGroup.SED[ 0, ps ];
								for ( int ps = 0; ps < model.NSND; ps++ )
									conc += bcGroup.SND[ 0, ps ];
								break;
							case Parameters.SED:    // cohesive sediment
								if ( clsId > 0 && clsId <= model.NSED )
									conc = bcGroup.SED[ 0, clsId - 1 ];
								break;
							case Parameters.SND:    // non-cohesive sediment
								if ( clsId > 0 && clsId <= model.NSND )
									conc = bcGroup.SND[ 0, clsId - 1 ];
								break;
							case Parameters.TOX:    // toxics
								if ( clsId > 0 && clsId <= model.NTOX )
									conc = bcGroup.TOX[ 0, clsId - 1 ];
								break;
							case Parameters.CWQ:
								if ( clsId > 0 && clsId <= bcGroup.CWQ.Length )
									conc = bcGroup.CWQ[ 0, clsId - 1 ];
								break;
							case Parameters.cwq4:	//wq state variables
							case Parameters.cwq5:
							case Parameters.cwq6:
							case Parameters.cwq7:
							case Parameters.cwq8:
							case Parameters.cwq9:
							case Parameters.cwq10:
							case Parameters.cwq11:
							case Parameters.cwq12:
							case Parameters.cwq13:
							case Parameters.cwq14:
							case Parameters.cwq15:
							case Parameters.cwq16:
							case Parameters.cwq17:
							case Parameters.cwq18:
							case Parameters.cwq19:
							case Parameters.cwq20:
							case Parameters.cwq21:
								// cwq4..cwq21 map to CWQ columns by their offset from cwq4: cwq4
								// reads column 0, cwq5 column 1.
								conc = bcGroup.CWQ[ 0, (int)parId - (int)Parameters.cwq4 ];
								break;
							// Composite variables sum fixed column ranges of the first row: cwq24
							// columns 0–2, cwq25 columns 8–12 and cwq26 columns 4–7.
							case Parameters.cwq24:
								conc = 0;
								for ( int w = 0; w < 3; w++ )
									conc += bcGroup.CWQ[ 0, w ];
								break;
							case Parameters.cwq25:
								for ( int w = 8; w < 13; w++ )
									conc += bcGroup.CWQ[ 0, w ];
								break;
							case Parameters.cwq26:
								for ( int w = 4; w < 8; w++ )
									conc += bcGroup.CWQ[ 0, w ];
								break;
							default:
								if ( isWQWC )
								{
									Cell c = model.Grid.Cell ( bc.IPS, bc.JPS );
									if ( trSer != null && c != null )
									{
										for ( int i = 0; i < len; i++ )
										{
											if ( i < trSer[ 0 ].Length )
												values[ i ] = !float.IsNaN ( trSer[ trCnt ][ i ][ 0 ] ) ? trSer[ trCnt ][ i ][ 0 ] : 0;
										}
									}
								}
								break;
						}

						// The same constant load is added at every grid time and tallied as inflow
						// or outflow by its sign.
						load = qConst * conc;
						for ( int i = 0; i < len; i++ )
						{
							values[ i ] = ( !float.IsNaN ( values[ i ] ) ? values[ i ] : 0 ) + load;
							if ( load > 0 )
								m_inflowInp[ i ] += load;
							if ( load < 0 )
								m_outflowInp[ i ] += load;
						}
					}
					else if ( isValid )
					{
						// IQSERQ is 1-based into QSER; the isValid test above keeps it in range.
						qser = model.QSER[ bc.IQSERQ - 1 ];
						Cell c = model.Grid.Cell ( bc.IPS, bc.JPS );
						// Series flows are also scaled by the cell's SQMULT; constant flows are
						// not.
						row1 *= MassBalance.SQMULT ( model, bcGroup, bc );
						// When result values exist for a non-flow parameter, each time's profile
						// is scaled by row1 and inactive-layer flow is moved up by DZCK. Only
						// negative layer flows are then multiplied by the boundary cell's result
						// value and added.
						if ( trSer != null && c != null && parId != Parameters.flow )
						{
							double[] tq = null;
							double v = 0;
							for ( int p = 0; p < len; p++ )
							{
								if ( times[ p ] >= time1 && times[ p ] <= time2 )
								{
									tq = qser.Interpolate ( times[ p ], 0, null );
									v = 0;
									for ( int u = 0; u < tq.Length; u++ )
									{
										tq[ u ] = tq[ u ] * row1;
										if ( u < c.KL - 1 )
										{
											v += tq[ u ];
											tq[ u ] = 0;
										}
									}
									if ( v != 0 )
									{
										for ( int u = 0; u < tq.Length; u++ )
										{
											if ( u >= c.KL - 1 )
												tq[ u ] += ( v * model.Grid.DZCK( c.ID - 1, u, 1 ) );
										}
									}
									if ( p < trSer[ 0 ].Length )
									{
										float[] cnc = trSer[ trCnt ][ p ];
										if ( cnc != null && cnc.Length != 0 )
											conc = !float.IsNaN ( trSer[ trCnt ][ p ][ 0 ] ) ? trSer[ trCnt ][ p ][ 0 ] : 0;
									}
									if ( float.IsNaN ( values[ p ] ) )
										values[ p ] = 0;
									load = 0;
									for ( int q1 = 0; q1 < tq.Length; q1++ )
									{
										// A layer contributes only when its flow is negative and
										// trSer has a row for this time.
										if ( p < trSer[ 0 ].Length && tq[ q1 ] < 0 )
										{
											if ( tq[ q1 ] * conc > 0 )
												m_inflowInp[ p ] += tq[ q1 ] * conc;
											if ( tq[ q1 ] * conc < 0 )
												m_outflowInp[ p ] += tq[ q1 ] * conc;
											load += (float)tq[ q1 ] * conc;
										}
									}
									values[ p ] += load;
								}
							}
						}

						// First active layer (KL) of the cell, or 1 when the cell is off the grid.
						int layers = ( c != null ) ? c.KL : 1;

						// precompute DZCK for each cell for this bc
						float[] dzck = new float[ KC ];
						// Layer fractions at unit depth for this cell, passed to Interpolate to
						// spread inactive-layer flow.
						for ( int k1 = 0; k1 < KC; k1++ )
							dzck[ k1 ] = model.Grid.DZCK ( c.ID - 1, k1, 1 );

						switch ( parId )
						{
							case Parameters.flow:	// flow bc
								conc = 1.0f;
								// Flow uses concentration 1 and isFlow true, so the load added is
								// the flow itself.
								Interpolate<EFDC_DataSeries> ( model, qser, null, 0, 0, times, ref values, time1, time2, row1, conc, conc, layers, KC, true, dzck, (int)bcGroup.Type );
								break;
							case Parameters.sal:    // salinity
								// ICSER holds the cell's concentration-series index per
								// constituent: salinity uses slot 1, temperature 2, dye 3, toxics
								// 5, cohesive 6, non-cohesive 7 and water quality 8.
								Interpolate ( model, qser, model.SSER, bc.ICSER[ 1 ], clsId, times, ref values, time1, time2, row1, baseC, baseC, layers, KC, false, dzck, (int)bcGroup.Type );
								break;
							case Parameters.tem:    // temperature
								Interpolate ( model, qser, model.TSER, bc.ICSER[ 2 ], clsId, times, ref values, time1, time2, row1, baseC, baseC, layers, KC, false, dzck, (int)bcGroup.Type );
								break;
							case Parameters.dye:    // dye
								Interpolate ( model, qser, model.DSER, bc.ICSER[ 3 ], clsId, times, ref values, time1, time2, row1, baseC, baseC, layers, KC, false, dzck, (int)bcGroup.Type );
								break;
							case Parameters.TSED:    // all sediment
								// Total sediment adds two loads, one from the cohesive and one
								// from the non-cohesive series.
								Interpolate ( model, qser, model.SDSER, bc.ICSER[ 6 ], clsId, times, ref values, time1, time2, row1, baseC, baseC, layers, KC, false, dzck, (int)bcGroup.Type );
								Interpolate ( model, qser, model.SNSER, bc.ICSER[ 7 ], clsId, times, ref values, time1, time2, row1, baseC, baseC, layers, KC, false, dzck, (int)bcGroup.Type );
								break;
							case Parameters.SED:    // cohesive sediment
								Interpolate ( model, qser, model.SDSER, bc.ICSER[ 6 ], clsId, times, ref values, time1, time2, row1, baseC, baseC, layers, KC, false, dzck, (int)bcGroup.Type );
								break;
							case Parameters.SND:    // non-cohesive sediment
								Interpolate ( model, qser, model.SNSER, bc.ICSER[ 7 ], clsId, times, ref values, time1, time2, row1, baseC, baseC, layers, KC, false, dzck, (int)bcGroup.Type );
								break;
							case Parameters.TOX:    // toxics
								Interpolate ( model, qser, model.TXSER, bc.ICSER[ 5 ], clsId, times, ref values, time1, time2, row1, baseC, baseC, layers, KC, false, dzck, (int)bcGroup.Type );
								break;
							case Parameters.CWQ:	//wq state variables
							case Parameters.cwq4:
							case Parameters.cwq5:
							case Parameters.cwq6:
							case Parameters.cwq7:
							case Parameters.cwq8:
							case Parameters.cwq9:
							case Parameters.cwq10:
							case Parameters.cwq11:
							case Parameters.cwq12:
							case Parameters.cwq13:
							case Parameters.cwq14:
							case Parameters.cwq15:
							case Parameters.cwq16:
							case Parameters.cwq17:
							case Parameters.cwq18:
							case Parameters.cwq19:
							case Parameters.cwq20:
							case Parameters.cwq21:
							case Parameters.cwq24:
							case Parameters.cwq25:
							case Parameters.cwq26:
								// Water-quality loads are only added when the water-quality module
								// is on and present.
								if ( !model.IsWaterQualityOn || model.WQModule == null )
									break;
								// For water-quality variables the parameter id itself is passed as
								// the class index into the CWQSR interpolation.
								clsId = (int)parId;
								Interpolate ( model, qser, model.WQModule.CWQSR, bc.ICSER[ 8 ], clsId, times, ref values, time1, time2, row1, baseC, baseC, layers, KC, false, dzck, (int)bcGroup.Type );
								break;
							default:
								// values is first overwritten with the boundary cell's result
								// value at each time, and the series load is then added on top.
								if ( isWQWC )
								{
									clsId = (int)parId;
									if ( trSer != null && c != null )
									{
										for ( int i = 0; i < len; i++ )
										{
											if ( i < trSer[ 0 ].Length )
												values[ i ] = !float.IsNaN ( trSer[ trCnt ][ i ][ 0 ] ) ? trSer[ trCnt ][ i ][ 0 ] : 0;
										}
									}
									Interpolate ( model, qser, model.WQModule.CWQSR, bc.ICSER[ 8 ], clsId, times, ref values, time1, time2, row1, baseC, baseC, layers, KC, false, dzck, (int)bcGroup.Type );
								}
								else if ( (int)parId >= (int)Parameters.CWQ && (int)parId <= (int)Parameters.trm2g3 )
								{
									clsId = (int)parId;
									if ( model.IsWaterQualityOn && model.WQModule != null )
										Interpolate ( model, qser, model.WQModule.CWQSR, bc.ICSER[ 8 ], clsId, times, ref values, time1, time2, row1, baseC, baseC, layers, KC, false, dzck, (int)bcGroup.Type );
								}
								break;
						}
					}
				}
			}
			// In/out totals come from the static arrays as they were last filled, with factor 1.
			Vinout[ 0 ] = Integrate ( times, m_inflowInp, time1, time2, 1.0 );
			Vinout[ 1 ] = Integrate ( times, m_outflowInp, time1, time2, 1.0 );
			return new TimeSeries ( times, values );
		}

		public static double[] OpenBoundaryTimes( Model model, Parameters parId, double time1, double time2, BoundaryType type)
		{
			// combine the boundary output times with the requested times.
			double[] times = new double[] { time1, time2 };
			// Null when the model is missing or its boundary output is not ready.
			if ( model == null || !model.Results.IsOutputBcReady )
				return null;
			// Boundary output times from the file, merged with the window ends below and kept only
			// inside the window.
			double[] btimes = ( ( OutputBC )model.Results.OutputBC ).ReadTimes ( false );

			if ( btimes != null )
			{
				JulianComparer jc = new JulianComparer ();
				times = times.Union ( btimes, jc ).ToArray ();
			}
			int len = times.Length;
			List<double> list = new List<double>();
			for ( int i = 0; i < len; i++ )
				if ( times[ i ] >= time1 && times[ i ] <= time2 )
					list.Add ( times[ i ] );
			list.Sort ();
			times = list.ToArray ();
			return times;
		}

		private static FlowDataSeries OpenFlowSeries( Model model, int L, float[][] QSUME, float[][][] QSUM )
		{
			// Wraps boundary flow sums into a FlowDataSeries with KC columns and one row per QSUME
			// entry. With several rows it copies QSUM[j][i][k] for each i, and each pass replaces
			// v, so the last i's layers remain. With one row, QSUME[0][L-1] goes into layer 0.
			if ( model == null || QSUME == null )
				return null;
			int num = QSUME.Length;
			int KC = model.Grid.KC;
			FlowDataSeries src = new FlowDataSeries( KC, 0 );
			src.RowCnt = num;
			src.Values = null;
			float[,] v = new float[ num, KC ];
			// With several rows, QSUM must exist and hold at least one row, otherwise null is
			// returned.
			if ( num > 1 )
			{// compute flow differences
				if ( QSUM == null || QSUM.Length < 1 )
					return null;
				for ( int i = 0; i < QSUM[ 0 ].Length; i++ )
				{
					for ( int j = 0; j < num; j++ )
						for ( int k = 0; k < KC; k++ )
							v[ j, k ] = QSUM[ j ][ i ][ k ];
					src.Values = v;
				}
			}
			else
			{
				int L1 = L - 1;
				for ( int k = 0; k < num; k++ )
					v[k, 0] = QSUME[k][L1];
				src.Values = v;
			}
			return src;
		}

		/// to compute mass flux one must multiply it by DZC instead of DZCK
		private static FlowDataSeries GetBCFlux ( Model model, int ib, int ie, double[] times, BcLevelCell bc, EFDC.Parameter.Parameter par, int clsId,  int l, ref float[] values )
		{
			// Computes the open-boundary flux for output rows ib..ie through GetBC_Flux, adds it
			// into values from index 0, and returns a series of the same fluxes. e.g. ib 5 and ie
			// 7 write values[0..2].
			if ( model == null )
				return null;
			int KC = model.Grid.KC;
			int size = ie - ib + 1;
			FlowDataSeries src = new FlowDataSeries( KC, 0 );
			src.RowCnt = size;
			src.Values = null;
			float[,] v = new float[ size, KC ];
			double flux = 0;
			// With several rows each flux is spread over the layers by DZCK of cell l at unit
			// depth; a single row keeps it in layer 0.
			if ( size > 1 )
			{// compute flow differences
				// Rows ib..ie are filled, stored in v and values from index 0.
				for ( int i = ib; i <= ie; i++ )
				{
					flux = MassBalance.GetBC_Flux ( model, bc, par, clsId, times[ i ], i );
					for ( int k = 0; k < KC; k++ )
						v[ i - ib, k ] = (float)flux* model.Grid.DZCK(l, k, 1);
					// NaN and zero fluxes are not added; a NaN already in values counts as 0.
					if ( !double.IsNaN ( flux ) && flux != 0 )
						values[ i - ib ] = ( float.IsNaN ( values[ i - ib ] ) ? 0 : values[ i - ib ] ) + (float)flux;
				}
				src.Values = v;
			}
			else
			{
				// Single-row case: the flux goes to layer 0 of the series and is added to values
				// the same way.
				for ( int i = ib; i <= ie; i++ )
				{
					flux = GetBC_Flux ( model, bc, par, clsId, times[ i ], i );
					v[ i - ib, 0 ] = (float)flux;
					if ( !double.IsNaN ( flux ) && flux != 0 )
						values[ i - ib ] = ( float.IsNaN ( values[ i - ib ] ) ? 0 : values[ i - ib ] ) + (float)flux;
				}
				src.Values = v;
			}
			return src;
		}

		/// <summary>
		/// Mass loading through the open boundaries of the given type.
		/// </summary>
		public static TimeSeries OpenBoundaries( Model model, Parameters parId, double time1, double time2, int clsId, EFDCChart chart, BoundaryType type )
		{
			// Sums the flux of every cell in level groups of the requested type into values, one
			// slot per result row from rowStart to rowEnd, and pairs them with OpenBoundaryTimes.
			FlowDataSeries flow;
			OutputBC out1 = model.Results.OutputBC;
			// Boundary flow arrays for all sides and for each side; only the OpenFlowSeries branch
			// reads them.
			float[][][] cAll = out1.QBC;
			float[][][] cSouth = out1.QBCS;
			float[][][] cWest = out1.QBCW;
			float[][][] cEast = out1.QBCE;
			float[][][] cNorth = out1.QBCN;

			float[][] QSUMEx = out1.QSUME;
			int KC = model.Grid.KC;
			double[] times = OpenBoundaryTimes(model,parId,time1,time2,type);
			EFDC.Parameter.Parameter par = model.GetParameter ( parId );
			double[] btimes = model.GetTimes ( parId, false, null, -1 );
			int rowStart = model.Results.FindTime ( btimes, time1, 1.0 );
			int rowEnd = model.Results.FindTime ( btimes, time2, 1.0 );
			// Number of result rows in the window; e.g. rows 10 to 14 give 5 slots.
			int nm = ( rowEnd - rowStart + 1 );
			float[] values = new float[ nm ];
			List<int> cellLst = new List<int> ();
			float[][][] trSer = null;
			int trCnt = -1;
			// Water-quality parameters between cwq22 and CWQS (per IsBetween) with the module on
			// take result values at the boundary cells.
			bool isWQWC = par != null && Utilities.IsBetween ( (int)parId, (int)Parameters.cwq22, (int)Parameters.CWQS ) && model.IsWaterQualityOn && model.WQModule != null;
			if ( isWQWC )
			{
				// Reads result values once for every level-boundary cell of any type, in group and
				// cell order.
				foreach ( BoundaryGroup bcGroup in model.BcGroupLevel )
					foreach ( BcLevelCell bc in bcGroup.Cells )
					{
						Cell c = model.Grid.Cell ( bc.IBBC, bc.JBBC );
						if ( c != null )
							cellLst.Add ( c.ID - 1);
					}
				LayerOptions layerOpt = new LayerOptions ();
				layerOpt.ClassOption = 0;
				layerOpt.LayerOption = (int)model.Grid.KC;
				if ( cellLst.Count > 0 )
					trSer = par.GetTimeSeriesValues(rowStart, ref rowEnd, layerOpt, cellLst.ToArray(), null);
			}
			foreach ( BoundaryGroup bcGroup in model.BcGroupLevel )
			{
				if ( bcGroup.Type == type )
				{
					foreach ( BcLevelCell bc in bcGroup.Cells )
					{
						Cell cc = model.Grid.Cell ( bc.IBBC, bc.JBBC );
                        // Cells off the grid are skipped, so they add no flux and no slot.
                        if ( cc == null )
                            continue;
						int layers = cc != null ? cc.KL : 1;
						int ic = (int)cc.ID;
						float row1 = 1f;
						float botC = 0f;
						float topC = 0f;
						float[] dzck = new float[model.Grid.KC];
						// Layer fractions at unit depth for this cell, used when a flow series is
						// interpolated.
						for (int k = 0; k < model.Grid.KC; k++)
							dzck[k] = model.Grid.DZCK(cc.ID - 1, k, 1);  // precompute the dzck
						bool isKeys = false;
                        // Every side calls GetBCFlux with the same arguments; ic - 1 is the
                        // 0-based cell index used for the DZCK layer split.
                        switch ( bc.Type )
                        {
                            case BoundaryType.OPENNORTH:
                                if ( isKeys )
                                    flow = OpenFlowSeries(model, ic, QSUMEx, cNorth);
                                else
                                    flow = GetBCFlux(model, rowStart, rowEnd, btimes, bc, par, clsId, ic - 1, ref values );
                                break;
                            case BoundaryType.OPENSOUTH:
                                if ( isKeys )
                                    flow = OpenFlowSeries(model, ic, QSUMEx, cSouth);
                                else
                                    flow = GetBCFlux(model, rowStart, rowEnd, btimes, bc, par, clsId, ic - 1, ref values );
                                break;
                            case BoundaryType.OPENEAST:
                                if ( isKeys )
                                    flow = OpenFlowSeries(model, ic, QSUMEx, cEast);
                                else
                                    flow = GetBCFlux(model, rowStart, rowEnd, btimes, bc, par, clsId, ic - 1, ref values );
                                break;
                            case BoundaryType.OPENWEST:
                                if ( isKeys )
                                    flow = OpenFlowSeries(model, ic, QSUMEx, cWest);
                                else
                                    flow = GetBCFlux(model, rowStart, rowEnd, btimes, bc, par, clsId, ic - 1, ref values );
                                break;
                            default:
                                if ( isKeys )
                                    flow = OpenFlowSeries(model, ic, QSUMEx, cAll);
                                else
                                    flow = GetBCFlux(model, rowStart, rowEnd, btimes, bc, par, clsId, ic - 1, ref values );
                                break;
                        }
                        if ( flow != null && flow.Values != null && isKeys )
                        {
                            flow.Times = out1.Times;

                            // Bottom and top offsets for each constituent come from the group's
                            // first and second rows and are passed to Interpolate for a linear
                            // profile over the layers.
                            switch (parId)
                            {
                                case Parameters.flow:	// flow bc
                                    botC = 1.0f;
                                    topC = 1.0f;
                                    Interpolate<EFDC_DataSeries>(model, flow, null, 0, 0, times, ref values, time1, time2, row1, botC, topC, layers, KC, true, dzck, (int)bcGroup.Type);
                                    break;
                                case Parameters.sal:    // salinity
                                    if (bcGroup.SAL != null)
                                    {
                                        botC = bcGroup.SAL[0];
                                        topC = bcGroup.SAL[1];
                                    }
                                    Interpolate(model, flow, model.SSER, bc.ICSER[1], clsId, times, ref values, time1, time2, row1, botC, topC, layers,
                                        KC, false, dzck, (int)bcGroup.Type);
                                    break;
                                case Parameters.tem:    // temperature
                                    if (bcGroup.TEM != null)
                                    {
                                        botC = bcGroup.TEM[0];
                                        topC = bcGroup.TEM[1];
                                    }
                                    Interpolate(model, flow, model.TSER, bc.ICSER[2], clsId, times, ref values, time1, time2, row1, botC, topC, layers,
                                        KC, false, dzck, (int)bcGroup.Type);
                                    break;
                                case Parameters.dye:    // dye
                                    if (bcGroup.DYE != null && clsId > 0 && clsId <= model.NDYE)
                                    {
                                        botC = bcGroup.DYE[0, clsId - 1];
                                        topC = bcGroup.DYE[1, clsId - 1];
                                    }
                                    Interpolate(model, flow, model.DSER, bc.ICSER[3], clsId, times, ref values, time1, time2, row1, botC, topC, layers, KC, false, dzck, (int)bcGroup.Type);
                                    break;
                                case Parameters.TSED:    // all sediment
                                    botC = topC = 0;
                                    if (bcGroup.SED != null)
                                        for (int ps = 0; ps < model.NSED; ps++)
                                        {
                                            botC += bcGroup.SED[0, ps];
                                            topC += bcGroup.SED[1, ps];
                                        }
                                    Interpolate(model, flow, model.SDSER, bc.ICSER[6], clsId, times, ref values, time1, time2, row1, botC, topC, layers,
                                        KC, false, dzck, (int)bcGroup.Type);
                                    botC = topC = 0;
                                    if (bcGroup.SND != null)
                                        for (int ps = 0; ps < model.NSND; ps++)
                                        {
                                            botC += bcGroup.SND[0, ps];
                                            topC += bcGroup.SND[1, ps];
                                        }
                                    Interpolate(model, flow, model.SNSER, bc.ICSER[7], clsId, times, ref values, time1, time2, row1, botC, topC, layers,
                                        KC, false, dzck, (int)bcGroup.Type);
                                    break;
                                case Parameters.SED:    // cohesive sediment
                                    if (bcGroup.SED != null && clsId > 0 && clsId <= model.NSED)
                                    {
                                        botC = bcGroup.SED[0, clsId - 1];
                                        topC = bcGroup.SED[1, clsId - 1];
                                    }
                                    Interpolate(model, flow, model.SDSER, bc.ICSER[6], clsId, times, ref values, time1, time2, row1, botC, topC, layers,
                                        KC, false, dzck, (int)bcGroup.Type);
                                    break;
                                case Parameters.SND:    // non-cohesive sediment
                                    if (bcGroup.SND != null && clsId > 0 && clsId <= model.NSND)
                                    {
                                        botC = bcGroup.SND[0, clsId - 1];
                                        topC = bcGroup.SND[1, clsId - 1];
                                    }
                                    Interpolate(model, flow, model.SNSER, bc.ICSER[7], clsId, times, ref values, time1, time2, row1, botC, topC, layers,
                                        KC, false, dzck, (int)bcGroup.Type);
                                    break;
                                case Parameters.TOX:    // toxics
                                    if (bcGroup.TOX != null && clsId > 0 && clsId <= model.NTOX)
                                    {
                                        botC = bcGroup.TOX[0, clsId - 1];
                                        topC = bcGroup.TOX[1, clsId - 1];
                                    }
                                    Interpolate(model, flow, model.TXSER, bc.ICSER[5], clsId, times, ref values, time1, time2, row1, botC, topC, layers,
                                        KC, false, dzck, (int)bcGroup.Type);
                                    break;
                                case Parameters.CWQ:	//wq state variables
                                    if (bcGroup.CWQ != null && clsId > 0 && clsId <= bcGroup.CWQ.Length)
                                    {
                                        botC = bcGroup.CWQ[0, clsId - 1];
                                        topC = bcGroup.CWQ[1, clsId - 1];
                                    }
                                    if ( !model.IsWaterQualityOn || model.WQModule == null )
                                        break;
                                    Interpolate(model, flow, model.WQModule.CWQSR, bc.ICSER[8], clsId, times, ref values, time1, time2, row1, botC, topC, layers, KC, false, dzck, (int)bcGroup.Type);
                                    break;
                                default:
                                    if ( isWQWC )
                                    {
                                        if ( trSer != null && cc != null )
                                        {
                                            trCnt++;
                                            for ( int i = 0; i < nm; i++ )
                                            {
                                                if(i < trSer[0].Length)
                                                    values[ i ] = !float.IsNaN ( trSer[ trCnt ][ i ][ 0 ] ) ? trSer[ trCnt ][ i ][ 0 ] : 0;
                                            }
                                        }
                                        Interpolate(model, flow, model.WQModule.CWQSR, bc.ICSER[8], clsId, times, ref values, time1, time2, row1, botC, botC, layers, KC, false, dzck, (int)bcGroup.Type);
                                    }
                                    break;
                            }
                        }
					}
				}
			}
			return new TimeSeries ( times, values );
		}

		/// <summary>
		/// Mass loading through the boundary cell face (over the layers open for flow)
		/// </summary>
		private static double BC_Flux(BcLevelCell bc, Cell bccell, int[] CellIdxs,  Model model, EFDC.Parameter.Parameter par, int clsId,  double time, int timeIdx, double CellDim )
		{
			// Flux across the face between the boundary cell and its inner neighbour. For each
			// active layer of the neighbour, a velocity entry chosen by side is multiplied by the
			// face width CellDim and by DZCK at the mean depth. The sign is flipped for east and
			// north, and the result is scaled by the neighbour's value: summed over classes for
			// clsId 0, 1 for flow.
			float depth = 0;
			float flux = 0;
			float masses = 0;
			float par1 = 0;
			if ( bccell != null )
			{
				// Slot 0 already holds the boundary cell, and slot 1 takes the neighbour, so
				// depths, values and velocities are read for both cells.
				CellIdxs[1] = bccell.ID - 1;
				float[] wdepth = model.Results.GetWaterDepth(time, timeIdx, CellIdxs, false, false);
				// Mean depth of the two cells, used in the DZCK layer factor.
				depth = ( wdepth[0] + wdepth[1] ) / 2;
				float[][][] massVals = par.GetValues(time, timeIdx, CellIdxs);

				OutputVel outVel = model.Results.OutputVel;
				// Without velocity output the flux is zero.
				if ( outVel == null ) return masses;
				int ti = timeIdx;
				// The velocity time index is looked up from the time when the time is
				// non-negative; a negative index falls back to 0.
				if ( time >= 0 )
					ti = outVel.TimeIndex(time, timeIdx, null);
				if ( ti < 0 )
					ti = 0;
				float[][][] velArray = outVel.ReadVelocities_UnRotated ( Parameters.vel, ti, CellIdxs );
				// Velocity entries by side: north reads [1][0], south [1][1], east [0][0] and west
				// [0][1].
				for ( int k = bccell.KL - 1; k < model.Grid.KC; k++ )
				{
					if ( bc.Type == BoundaryType.OPENNORTH )
						flux = velArray[ 1 ][ 0 ][ k ];
					else if ( bc.Type == BoundaryType.OPENSOUTH )
						flux = velArray[ 1 ][ 1 ][ k ];
					else if ( bc.Type == BoundaryType.OPENEAST )
						flux = velArray[ 0 ][ 0 ][ k ];
					else if ( bc.Type == BoundaryType.OPENWEST )
						flux = velArray[ 0 ][ 1 ][ k ];

					// e.g. velocity 0.2, face width 100 and layer factor 1.5 give 30, which
					// becomes -30 for east or north.
					flux = (float)(flux * CellDim * model.Grid.DZCK(bccell.ID - 1, k, depth));
					if ( bc.Type == BoundaryType.OPENEAST || bc.Type == BoundaryType.OPENNORTH )
						flux = -flux;

					if ( par.ID != Parameters.flow )
					{
						// clsId 0 sums every class with NaN read as 0; a clsId in range reads one
						// class; any other clsId keeps the previous par1.
						if ( clsId == 0 )
						{
							par1 = 0;
							for ( int j = 0; j < par.Classes; j++ )
								par1 += ( !float.IsNaN ( massVals[ j ][ 1 ][ k ] ) ? massVals[ j ][ 1 ][ k ] : 0 );
						}
						else if ( Utilities.IsBetween ( clsId, 1, par.Classes ) )
							par1 = ( !float.IsNaN ( massVals[ clsId - 1 ][ 1 ][ k ] ) ? massVals[ clsId - 1 ][ 1 ][ k ] : 0 );
					}
					// For flow the multiplier is 1, so the volume flux is kept.
					if ( par.ID == Parameters.flow )
						par1 = 1;
					flux *= par1;
					masses += flux;
				}
			}

			return masses;
		}

		public static double GetBC_Flux ( Model model, BcLevelCell bc, EFDC.Parameter.Parameter par, int clsId, double time, int timeIdx )
		{
			// Finds the interior neighbour for the boundary side (one row lower for north, higher
			// for south, one column lower for east, higher for west) and hands the face width to
			// BC_Flux. Other boundary types give 0.
			int[] CellIdxs = null;
			double massFlux = 0;
			Cell c = model.Grid.Cell ( bc.IBBC, bc.JBBC ) ;
			CellIdxs = new int[2];
			CellIdxs[ 0 ] = c.ID - 1;
			double di = 0, masses = 0;
			if ( c != null )
			{
				switch ( bc.Type )
				{
					case BoundaryType.OPENNORTH:
						Cell c1 = model.Grid.Cell ( c.Col, c.Row - 1 );
						if ( c1 != null )
						{
							// Face width for north and south is the mean DX of the two cells, e.g.
							// 100 and 80 give 90; east and west use DY the same way.
							di = ( c.DX + c1.DX ) / 2;
							masses = BC_Flux(bc, c1, CellIdxs, model, par, clsId, time, timeIdx, di );
						}
						break;
					case BoundaryType.OPENSOUTH:
						Cell c2 = model.Grid.Cell ( c.Col, c.Row + 1 );
						if ( c2 != null )
						{
							di = ( c.DX + c2.DX ) / 2;
							masses = BC_Flux(bc, c2, CellIdxs, model, par, clsId, time, timeIdx, di );
						}
						break;
					case BoundaryType.OPENEAST:
						Cell c3 = model.Grid.Cell ( c.Col - 1, c.Row );
						if ( c3 != null )
						{
							di = ( c.DY + c3.DY ) / 2;
							masses = BC_Flux(bc, c3, CellIdxs, model, par, clsId, time, timeIdx, di );
						}
						break;
					case BoundaryType.OPENWEST:
						Cell c4 =  model.Grid.Cell ( c.Col + 1, c.Row );
						if ( c4 != null )
						{
							di = ( c.DY + c4.DY ) / 2;
							masses = BC_Flux(bc, c4, CellIdxs, model, par, clsId, time, timeIdx, di );
						}
						break;
				}
				massFlux += masses;
			}
			return massFlux;
		}

		/// <summary>
		/// Trapezoid sum over points inside the window, with each interval converted to seconds:
		/// 0.5 × (previous + current) × Δt × SECONDS_PER_DAY. e.g. values 2 and 4 one day apart
		/// give 3 × SECONDS_PER_DAY.
		/// </summary>
		public static double Integrate(double[] times, float[] values, double time1, double time2)
		{
			double dt;
			int len = Math.Min(times.Length , values.Length);
			double sum = 0;
			float val1 = Single.NaN;// no value available
			for (int i = 0; i < len; i++)
			{
				if (times[i] >= time1 && times[i] <= time2)
				{
					// The first in-window point only seeds val1; a NaN value breaks the chain
					// until the next valid pair.
					if (!float.IsNaN(val1) && !float.IsNaN(values[i]))
					{
						dt = (times[i] - times[i - 1]) * Utilities.SECONDS_PER_DAY;
						sum += 0.5 * (val1 + values[i]) * dt;
					}
					val1 = values[i];
				}
			}
			return sum;
		}

		/// <summary>
		/// Integrates flow × (concentration + linear offset) over active layers with the trapezoid
		/// rule. The grid is the union of the window ends, the flow times and the concentration
		/// times, sorted, with Δt in seconds.
		/// </summary>
		private static double Integrate( FlowDataSeries qser, EFDC_DataSeries cser, int clsId, double time1, double time2, float factor, float botC, float topC, int KL, int KC )
        {
			// adding the times from flow series and boundary concentration series for computing the mass
			double val, wtc, time, prev = Double.NaN;
			double sum = 0;

			double[] queryTimes = new double[] { time1, time2 };
			JulianComparer jc = new JulianComparer();
			// Both series' times are merged so that each change in either one becomes a point of
			// the integration.
			queryTimes = queryTimes.Union(qser.Times, jc).ToArray();
			queryTimes = queryTimes.Union(cser.Times, jc).ToArray();
			System.Array.Sort(queryTimes);
			int len = queryTimes.Length;
			double[] vol1 = new double[ len];
			double[] q, cs;
			for ( int i = 0; i < len; i++ )
				if ( queryTimes[ i ] >= time1 && queryTimes[ i ] <= time2 )
				{
					time = queryTimes[ i ];
					vol1[ i ] = 0;
					q = qser.Interpolate ( time, 0, null );
					cs = cser.Interpolate ( time, clsId, null );
					for ( int k = KL - 1; k < KC; k++ )
					{
						// Same linear bottom-to-top offset as in Interpolate, from botC at layer
						// KL-1 to topC at KC-1.
						wtc = botC + ( topC - botC ) / ( KC - KL ) * ( k - KL + 1 );
						val = factor * q[ k ];
						vol1[ i ] += ( val * ( cs[ k ] + wtc ) );
					}
					if ( !double.IsNaN ( prev ) && !Double.IsNaN ( vol1[ i ] ) )
					{
						var dt = ( queryTimes[ i ] - queryTimes[ i - 1 ] ) * Utilities.SECONDS_PER_DAY;
						// integrating the mass 
						sum += 0.5 * ( prev + vol1[ i ] ) * dt;
					}
					prev = vol1[ i ];
				}
			return sum;
		}

		/// <summary>
		/// Return the time vector of open boundaries
		/// BndFlow, WQBnd, OpenBnd are all the same.
		/// </summary>
		public static double[] BoundaryOutputTimes(Model model, Parameters parId, double time1, double time2)
		{
			// combine the boundary output times with the requested times.
			double[] times = new double[] { time1, time2 };
			// Null when the model is missing or its boundary output is not ready.
			if ( model == null || !model.Results.IsOutputBcReady )
				return null;
			OutputBC out_bnd = (OutputBC)model.Results.OutputBC ;
			// Opens the boundary file only to read its times.
			if ( !out_bnd.IsOpened )
				out_bnd.Open ();
			double[] btimes = out_bnd.ReadTimes ( true );
			// The file is closed afterwards whenever it is open, whether or not this method opened
			// it.
			if ( out_bnd.IsOpened )
				out_bnd.Close ();
			if ( btimes != null )
			{
				JulianComparer jc = new JulianComparer ();
				times = times.Union ( btimes, jc ).ToArray ();
			}
			// only the times requested
			int len = times.Length;
			List<double> list = new List<double>();
			for ( int i = 0; i < len; i++ )
				if ( times[ i ] >= time1 && times[ i ] <= time2 )
					list.Add ( times[ i ] );
			list.Sort ();
			times = list.ToArray ();
			return times;
		}

		public static TimeSeries FlowBC_Groups( Parameters parId, Model model, double time1, double time2, BoundaryType bctype, float flowinp, out double[] Vinout )
		{
			// Load series for one boundary type from per-group sums in the boundary output file,
			// on the FlowBoundaryTimes grid. QSER uses flow groups, WQ structure groups and the
			// open types the level groups of that exact type. Returns null for a zero-length run
			// or when boundary output is not ready.
			Vinout = new double[2];
			if ( model.Timing.TBEGIN == model.Timing.TEND )
				return null;
			if ( !model.Results.IsOutputBcReady )
				return null;
			double[] times = FlowBoundaryTimes( model, parId, time1, time2 );
			if ( times == null )
				return null;
			OutputBC out_BC = model.Results.OutputBC;
			float[] values = new float[ times.Length ];
			double[] inp = new double[ times.Length ];
			double[] outp = new double[ times.Length ];
			out_BC.Open ();
			List<BoundaryGroup> bcgList = new List<BoundaryGroup>();
			// Any other type leaves the group list empty, so every row after the first is 0.
			if ( bctype == BoundaryType.QSER )
				bcgList = model.BcGroupFlow;
			else if ( bctype == BoundaryType.WQ )
				bcgList = model.BcGroupStruct;
			else if ( (int)bctype >= (int)BoundaryType.OPENSOUTH && (int)bctype <= (int)BoundaryType.OPENNORTH )
				bcgList = model.BcGroupLevel.Where(s => s.Type == bctype).ToList();
			for ( int j = 0; j < times.Length; j++)
			{
				// When the window starts at TBEGIN, row 0 takes flowinp instead of file data and
				// is tallied as inflow or outflow by sign.
				if(time1== model.Timing.TBEGIN && j == 0)
                { 
					values[j] += flowinp;
                    if (flowinp > 0)
                        inp[j] += flowinp;
                    if (flowinp < 0)
                        outp[j] += flowinp;
				}
				else
				{
					foreach ( BoundaryGroup bcg in bcgList )
					{
						// Loads row j for the group, with the flag set for structure groups when
						// NQCTL > 0 and for QWR groups when NQWR > 0. A failed load stops summing
						// further groups for this row.
						if ( !out_BC.Load_BC_Group( j, bcg, ( ( model.NQCTL > 0 && bcg.Type == BoundaryType.WQ ) || ( model.NQWR > 0 && bcg.Type == BoundaryType.QWR ) ) ) )
							break;
						// SumData's return is added to the row total, and the in and out parts it
						// writes into Vinout are accumulated per row.
						values[ j ] += out_BC.SumData ( 1, ref Vinout );
                        inp[j] += Vinout[0];
                        outp[j] += Vinout[1];
					}
				}
			}
			out_BC.Close ();

			// Vinout is reused: after the loop it takes the integrated inflow and outflow with
			// factor 1.
			Vinout[0] = Integrate(times, inp, time1, time2, 1.0);
			Vinout[1] = Integrate(times, outp, time1, time2, 1.0);
			TimeSeries src = new TimeSeries(times, values);
			return src;
		}

		public static double Integrate(double[] times, double[] values, double time1, double time2, double conv = Utilities.SECONDS_PER_DAY )
		{
			// Inside the window and past index 0, each point adds (t[i+1] − t[i-1]) × (4·v[i] +
			// previous v + v[i+1]) / 12 × conv, and the last point adds a trapezoid. Index 0 and
			// points outside add v × conv. e.g. times 0, 1, 2 with values 0, 6, 6 give 0 + 5 + 6 =
			// 11 times conv.
			int len = times.Length;
			double sum = 0;
			double valold = 0;
			double vol2 = time1;
			for ( int i = 0; i < len; i++ )
			{
				// valold and vol2 advance only on in-window points past index 0, so the first such
				// point uses a previous value of 0.
				if ( times[ i ] >= time1 && times[ i ] <= time2 && i > 0 )
				{
					if ( i < len -1 )
						sum += ( times[ i + 1 ] - times[ i - 1 ] ) * ( ( 4 * values[ i ] ) + valold + values[ i + 1 ]) / 12 * conv;
					else
						sum += ( times[ i ] - vol2 ) * (values[i] +valold ) / 2 * conv;
					vol2 = times[ i ];
					valold = values[ i ];
				}
				else
					sum += values[ i ] * conv;
			}
			return sum;
		}

		/// <summary>
		/// Return the flows in Hydraulic Structures, note that they are inflows, a negative value for them will mean flow out.
		/// </summary>
		public static TimeSeries HydraulicStructures(Model model, Parameters parId, double time1, double time2, int clsId, EFDCChart chart, float flowinp, out double[] vflow)
		{
			// this has to do with only hydraulic structures
			TimeSeries hydroStruct = null;
			// Net structure series: for each output row, upstream flow (QCTUS) minus downstream
			// flow (QCTDS), summed over active layers and over structures. Each is multiplied by
			// the cell's value when a non-flow parameter has values.
			vflow = new double[2];
			if ( model == null || !model.Results.IsOutputBcReady )
				return hydroStruct ;
			OutputBC bc = model.Results.OutputBC;
			// Returns null unless the boundary output is ready, NQCTL is at least 1 and both flow
			// arrays exist.
			int NQCTL = (int)bc.NQCTL;
			if(NQCTL < 1)
				return hydroStruct ;

			float[][][] upstr = bc.QCTUS;
			float[][][] downstr = bc.QCTDS;
			if (upstr == null || downstr == null)
				return hydroStruct;
			int KC = model.Grid.KC;
			List<int> upCells = new List<int>();
			List<int> downCells = new List<int>();

			// Upstream and downstream lists are parallel, one entry per structure cell; a missing
			// cell is stored as -1 so the positions stay aligned.
			foreach (BoundaryGroup o in model.BcGroupStruct)
			{
				foreach (BcStructCell x in o.Cells)
				{
					Cell cu = model.Grid.Cell(x.IQCTLU, x.JQCTLU);
					Cell cd = model.Grid.Cell(x.IQCTLD, x.JQCTLD);
					upCells.Add(cu != null ? cu.ID - 1 : -1);
					downCells.Add(cd != null ? cd.ID - 1 : -1);
				}
			}
			// Values are read in this order, upstream entries first, so parArray[k] is structure
			// k's upstream cell and parArray[NQCTL + k] its downstream cell when every downstream
			// cell exists.
			List<int> all = new List<int>();
			all.AddRange ( upCells );
			for ( int i = 0; i < downCells.Count; i++ )
				if ( downCells[ i ] >= 0 )
					all.Add ( downCells[ i ] );
			double[] times = BoundaryOutputTimes ( model, parId, time1, time2 );

			// Rows are limited to those present in QCTUS, and times is trimmed to match.
			int tlen = Math.Min(times.Length, upstr.Length);
			if (tlen < times.Length)
				Array.Resize<double>(ref times, tlen);

			float[] q = new float[tlen];
			double[] wroutp = new double[tlen];
			double[] woutp = new double[tlen];

			for ( int i = 0; i < tlen; i++ )
			{
				// When the window starts at TBEGIN, the first row takes flowinp instead of file
				// data.
				if(time1 == model.Timing.TBEGIN && i == 0)
				{
					q[i] = flowinp;
					if(flowinp > 0)
						wroutp[i] = flowinp;
					if(flowinp < 0)
						woutp[i] = flowinp;
				}
				else
				{
					float[][] parArray = null;
					EFDC.Parameter.Parameter par =null;
					if(parId != Parameters.flow)
					     par = model.GetParameter(parId);
					model.Results.GetWaterDepth(times[ i ], -1, null, false, false);

					if ( par != null )
					{
						float[][][] scVal = par.GetValues(times[i], -1, all.ToArray());
						if ( scVal != null )
						{
							// Class index: clsId 1..count maps to a 0-based index, and any other
							// value uses the first class.
							var k1 = ( clsId > 0 && clsId <= scVal.Length ) ? clsId - 1 : 0;
							parArray = scVal[ k1 ];
						}
					}
					// The name is inverted: it is true when a non-flow parameter has values to
					// multiply by.
					bool isflow = ( parId != Parameters.flow ) && ( parArray != null );
					q[i] = 0;
					for ( int k = 0; k < NQCTL; k++ )
					{
						int ii = upCells[ k ];
						int jj = downCells[ k ];
						float vol1 = 0;
						float vol2 = 0;
						if ( ii >= 0 )
						{
							for ( int kk = model.Grid.Cells[ ii ].KL - 1; kk < KC; kk++ )
							{
								// Multiplies by the upstream cell's value only when parArray has
								// that entry; otherwise the raw flow is used.
								if ( isflow && k < parArray.Length )
									vol1 = upstr[i][k][kk] * parArray[k][kk];
								else
									vol1 = upstr[i][k][kk];
								vol2 += vol1;
								wroutp[ i ] += vol1;
							}
						}

						vol1 = 0;
						float vol3 = 0;
						if ( jj >= 0 )
						{
							for ( int kk = model.Grid.Cells[ jj ].KL - 1; kk < KC; kk++ )
							{
								// Downstream entries sit after the NQCTL upstream ones in
								// parArray.
								if ( isflow && NQCTL + k < parArray.Length )
									vol1 = downstr[i][k][kk] * parArray[NQCTL + k][kk];
								else
									vol1 = downstr[i][k][kk];
								woutp[ i ] += vol1;
								vol3 += vol1;
							}
						}
						// Net flow for the row is the upstream sum minus the downstream sum; e.g.
						// 4 upstream and 1 downstream add 3.
						q[i] += ( vol2 - vol3 );
					}
				}
			}
			hydroStruct = new TimeSeries(times, q);
			// Upstream and downstream totals are integrated with factor 1.
			vflow[0] = Integrate(times, wroutp, time1, time2, 1.0);
			vflow[1] = Integrate(times, woutp, time1, time2, 1.0);
			return hydroStruct;
		}

		public static TimeSeries GroundWater( Model model, Parameters parId, double time1, double time2, int clsId, EFDCChart chart)
		{
			// At each boundary output time, sums QGW over all cells, each multiplied by the value
			// in the cell's bottom active layer for non-flow parameters. Returns null when output
			// or QGW is missing.
			TimeSeries groundWater = null;
			if ( model == null || !model.Results.IsOutputBcReady )
				return groundWater;
			int CLC = model.Grid.LC;
			float[][] gwVal = model.Results.OutputBC.QGW;
			if(gwVal == null)
				return groundWater;
			double[] times = BoundaryOutputTimes ( model, parId, time1, time2 );

			int len = times.Length;
			float[] volMass = new float[len];
			for ( int i = 0; i < len; i++ )
			{
				float[][] parArray = null;
				EFDC.Parameter.Parameter par = null;
				if(parId != Parameters.flow)
				    par = model.GetParameter (parId);
				model.Results.GetWaterDepth(times[i], -1, null, false, false);

				if ( par != null )
				{
					float[][][] scVal = par.GetValues(times[i], -1, null);
					if(scVal != null )
					{
						var k1 = (clsId > 0 && clsId <= scVal.Length ) ? clsId-1 : 0;
						parArray = scVal[k1];
					}
				}
				bool isflow = (parId != Parameters.flow) && (parArray != null);
				volMass[i] = 0;
				// The bottom active layer of each cell is KL-1.
				for ( int j = 0; j < CLC; j++ )
				{
					int kk1 = model.Grid.Cells[ j ].KL - 1;
					volMass[i] += ( gwVal[i][j] * ( isflow ? parArray[j][kk1] : 1 ) );
				}
			}
			groundWater = new TimeSeries(times, volMass);
			return groundWater;
		}

		/// <summary>
		/// Compute Groundwater mass flow in/out
		/// </summary>
		public static TimeSeries GroundWaterMass( Model model, Parameters parId, double time1, double time2, int clsId, EFDCChart chart )
		{
			// Groundwater term on the water-column output times, filled only for flow. ISGWIT 2
			// adds area × GWFactor × the mean of current and previous series averages × Δt. ISGWIT
			// 3 sets the row to area × class seepage × GWFactor. Any ISGWIT > 0 then adds a
			// trapezoid of the summed inflow, outflow and seepage results per cell.
			TimeSeries groundWater = null;
			if ( model == null || !model.Results.IsOutputBcReady )
				return groundWater;
			int CLC = model.Grid.LC;
			// Times come from the water-column output, not from the boundary output.
			double[] times = ( (OutputWC)(model.Results.OutputWC) ).ReadTimes( false );

			if ( times == null )
				return groundWater;

			int len = times.Length;
			float[] volMass = new float[len];
			// Read position per GWSER series, kept across output times so each row is consumed
			// once and in order.
			int[] scSchIdx = new int[model.GWSER.Count];
			double[] prevSeep = new double[CLC];
			float[] saveSal = new float[model.GWSER.Count];
			for ( int i = 0; i < len; i++ )
			{
				// Step in days since the previous output time; 0 at the first time, so the first
				// row gets no volume from the time-weighted terms.
				double timeunit = 0;
				if ( i > 0 )
					timeunit = times[ i ] - times[ i - 1 ];
				else
					timeunit = 0;

				// ISGWIT 2 averages each GWSER series over the rows passed since the last output
				// time.
				if ( model.ISGWIT == 2 && model.GWSER.Count > 0 )
				{
					float[] curSal = new float[model.GWSER.Count];
					int[] cntSal = new int[model.GWSER.Count];
					for ( int k = 0; k < model.GWSER.Count; k++ )
					{
						GroundwaterDataSeries des = model.GWSER[k];

						curSal[k] = 0;
						cntSal[k] = 0;

						// Advance past rows earlier than this output time and average those
						// passed; e.g. rows at 0, 1 and 2, output time 1.5 and start index 0
						// average the rows at 1 and 2. Once the last row is reached it is held.
						while ( des.Times[ scSchIdx[ k ] ] < times[ i ] )
						{
							scSchIdx[ k ] += 1;
							if ( scSchIdx[ k ] >= des.RowCnt )
							{// If the rows have been exceeded, jump out of this series and
								// assume that the last row will apply indefinitely as the series value.
								scSchIdx[ k ] = des.RowCnt - 1;
								break;
							}
							// supplement the current row with an additional one, so the avg is 
							// computed over the interval.
							cntSal[ k ] += 1;
							curSal[ k ] += des.Values[ scSchIdx[ k ], 0 ];
						}

						// With no rows passed, the average stays 0.
						if ( cntSal[ k ] > 0 )
							curSal[ k ] /= cntSal[ k ];
					}

					if ( parId == Parameters.flow )
					{
						double v = 0d;
						for ( int j = 0; j < CLC; j++ )
						{
							Cell c = model.Grid.Cells[j];
							float m = c.DX * c.DY;
							for ( int k = 0; k < model.GWSER.Count; k++ )
							{
								// GWSeries maps each cell to a 1-based series number; saveSal
								// holds the previous step's averages for the trapezoid.
								if ( model.GroundwaterModule.GWSeries[ j ] == ( k + 1 ) )
									v += ( m * ( curSal[ k ] + saveSal[ k ] ) / 2 * timeunit * model.GroundwaterModule.GWFactor[ j ] );
							}
						}
						// Current averages become the previous ones for the next output time.
						for ( int k = 0; k < model.GWSER.Count; k++ )
							saveSal[ k ] = curSal[ k ];
						volMass[ i ] = (float)v;
					}
				}
				if ( model.ISGWIT > 0 && parId == Parameters.flow )
				{
					// ISGWIT 3 replaces the row with a rate-based total that is not multiplied by
					// timeunit.
					if ( model.ISGWIT == 3 && model.GroundwaterModule.Classes.Count > 0 )
					{
						double seep = 0d;
						for ( int j = 0; j < CLC; j++ )
						{
							Cell c = model.Grid.Cells[j];
							float m = c.DX * c.DY;
							for ( int k = 0; k < model.GroundwaterModule.Classes.Count; k++ )
							{
								if ( model.GroundwaterModule.GWSeries[ j ] == ( k + 1 ) )
									seep += m * model.GroundwaterModule.Classes[ k ].Seepage * model.GroundwaterModule.GWFactor[ j ];
							}
						}
						volMass[ i ] = (float)seep;
					}

					// Groundwater result parameters; any missing one contributes nothing.
					EFDC.Parameter.Parameter v = model.GetParameter ( Parameters.gwInflow );
					EFDC.Parameter.Parameter v1 = model.GetParameter ( Parameters.gwOutflow );
					EFDC.Parameter.Parameter v2 = model.GetParameter ( Parameters.gwSeepage );
					// Reads layer 0 of each result at output index i.
					float[][][] v22 = ( v == null ) ? null : model.Results.ReadWaterColumn ( v.ID, i, null );
					float[][][] v12 = ( v1 == null ) ? null : model.Results.ReadWaterColumn ( v1.ID, i, null );
					float[][][] v11 = ( v2 == null ) ? null : model.Results.ReadWaterColumn ( v2.ID, i, null );
					double vol = 0d;
					double v4 = 0d;
					for ( int j = 0; j < CLC; j++ )
					{
						v4 = 0d;
						if ( v22 != null )
							v4 += v22[ 0 ][ j ][ 0 ];
						if ( v12 != null )
							v4 += v12[ 0 ][ j ][ 0 ];
						if ( v11 != null )
							v4 += v11[ 0 ][ j ][ 0 ];
						Cell c = model.Grid.Cells[ j ];
						float area = c.DX * c.DY;
						// v4 holds this cell's value for the trapezoid. prevSeep keeps that
						// value for the next time.
						vol += area * ( prevSeep[ j ] + v4 ) / 2d * timeunit;
						prevSeep[ j ] = v4;
					}
					// The result trapezoid is added on top of whatever the ISGWIT 2 or 3 branch
					// stored.
					volMass[ i ] += (float)vol;
				}
			}

			groundWater = new TimeSeries(times, volMass);
			return groundWater;
		}

		/// <summary>
		/// Rainfall and evaporation time series.
		/// </summary>
		public static void RainEvap( Model model, Parameters parId, double time1, double time2, out TimeSeries rain, out TimeSeries evap )
		{
			// Fills rainfall and evaporation volumes per water-column output time, only for flow.
			// IEvap ≤ 1 averages columns 3 and 4 of each ASER series over rows passed, divides by
			// 86400f, and spreads them over cells by area, AtmMap weight and a trapezoid in time.
			// IEvap > 1 uses per-cell result values over wet cells.
			double val1, val2, dt;
			rain = null;
			evap = null;
			if ( model == null || !model.Results.IsOutputWCReady )
				return ;
            double[] times = ( (OutputWC)model.Results.OutputWC ).ReadTimes( false );
			if (times == null || times.Length < 1)
				return;
			// Result rows nearest the window ends bound the loop; rows outside the window are
			// still skipped inside it.
			int indexStart = model.Results.FindTime(times, time1, 1.0);
			int indexEnd = model.Results.FindTime(times, time2, 1.0);
			rain = new TimeSeries(times);
			evap = new TimeSeries(times);
			int CLC = (int)model.Grid.LC;
			// Rain is filled when IEvap > 0 and evaporation only when IEvap is 1, so with IEvap 0
			// both series exist but are not filled.
			if ( model.AtmModule.IEvap <= 1 && parId == Parameters.flow )
			{
				// Read position per series, kept across output times so each input row is averaged
				// once.
				int[] tables = new int[model.NASER];
				float[] prevRain = new float[model.NASER];
				float[] prevEvap = new float[model.NASER];

				for ( int i = indexStart; i < indexEnd + 1; i++ )
				{
					// check time range.
					if ( times[ i ] < time1 || times[ i ] > time2 || model.NASER <= 0 )
						continue;

					float[] curRain = new float[model.NASER];
					float[] curEvap = new float[model.NASER];
					int[] timeC = new int[model.NASER];
					// Each series is averaged over the rows passed since the last output time, and
					// the last row is held once reached.
					for ( int j = 0; j < model.NASER; j++ )
					{
						AtmosphericDataSeries atmSrc = model.AtmModule.ASER[ j ];

						// reset values.
						curRain[ j ] = 0; curEvap[ j ] = 0;
						timeC[ j ] = 0;

						// Read till the current values.
						while ( atmSrc.Times[ tables[ j ] ] < times[ i ] )
						{
							tables[ j ] += 1;
							if ( tables[ j ] >= atmSrc.RowCnt )
							{
								// If the rows have been exceeded, jump out of this series and
								// assume that the last row will apply indefinitely as the series value.
								tables[ j ] = atmSrc.RowCnt - 1;
								break;
							}

							// supplement the current row with an additional one, so the avg is 
							// computed over the interval.
							timeC[ j ] += 1;
							curRain[ j ] += atmSrc.Values[ tables[ j ], 3 ];
							curEvap[ j ] += atmSrc.Values[ tables[ j ], 4 ];
						}

						if ( timeC[ j ] > 0 )
						{
							// Averaged sums are divided by the row count and by 86400f.
							curRain[ j ] = curRain[ j ] / timeC[ j ] / 86400f;
							curEvap[ j ] = curEvap[ j ] / timeC[ j ] / 86400f;
						}
					}

					// Step in days since the previous output row, 0 at index 0.
					dt = 0;
					if ( i > 0 )
						dt = times[ i ] - times[ i - 1 ];
					// Rain for the row: cell area × AtmMap weight × mean of current and previous
					// averages × Δt, summed over cells and series.
					if ( model.AtmModule.IEvap > 0 )
					{
						val1 = 0;
						for ( int j1 = 0; j1 < CLC; j1++ )
						{
							// Each cell's area is weighted per series by AtmMap.Weights(0, k).
							double m = model.Grid.Cells[ j1 ].CellArea();
							for ( int k = 0; k < model.NASER; k++ )
								val1 += m * ( curRain[ k ] + prevRain[ k ] ) / 2d * dt * model.AtmModule.AtmMap.Weights(0, k)[j1];
						}
						for ( int k = 0; k < model.NASER; k++ )
							prevRain[ k ] = curRain[ k ];
						rain.Values[ i ] = (float)val1;
					}
					// Evaporation uses the same trapezoid with its own previous averages.
					if ( model.AtmModule.IEvap == 1 )
					{
						val2 = 0;
						for ( int j1 = 0; j1 < CLC; j1++ )
						{
							double m = model.Grid.Cells[ j1 ].CellArea();
							for ( int k = 0; k < model.NASER; k++ )
								val2 += m * ( curEvap[ k ] + prevEvap[ k ] ) / 2d * dt * model.AtmModule.AtmMap.Weights(0, k)[j1];
						}
						for ( int k = 0; k < model.NASER; k++ )
							prevEvap[ k ] = curEvap[ k ];
						evap.Values[ i ] = (float)val2;
					}
				}
			}
			else if ( model.AtmModule.IEvap > 1 && parId == Parameters.flow )
			{
				// Needs both result parameters; if either is missing both series stay unfilled.
				EFDC.Parameter.Parameter eva = model.GetParameter(Parameters.rainEvap);
				EFDC.Parameter.Parameter rai = model.GetParameter(Parameters.rain);
				if ( eva == null || rai == null )
					return;
				for ( int i = indexStart; i < indexEnd + 1; i++ )
				{
					// check time range.
					if ( times[ i ] < time1 || times[ i ] > time2 )
						continue;

					float[] vol = model.Results.GetWaterDepth(times[ i ], -1, null, false, false);
					float[][][] r1 = rai.GetValues(times[i], i, null);
					float[][][] e1 = eva.GetValues(times[i], i, null);
					float[][][] tempR = null;
					float[][][] tempE = null;
					EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D<float>(ref tempR, 1, CLC, 1);
					EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D<float>(ref tempE, 1, CLC, 1);
					dt = 0;
					if ( i > 0 )
						dt = times[ i ] - times[ i - 1 ];

					val1 = 0;
					val2 = 0;
					for ( int j1 = 0; j1 < CLC; j1++ )
					{
						// Only cells deeper than HOFF contribute.
						if ( vol[ j1 ] > model.HOFF )
						{
							double m = model.Grid.Cells[ j1 ].CellArea();
							// The two results are divided by different constants before summing.
							if ( e1 != null )
								val1 += m * ( e1[ 0 ][ j1 ][ 0 ] + tempE[ 0 ][ j1 ][ 0 ] ) / 2d * dt / 8.64E+007;
							if ( r1 != null )
								val2 += m * ( r1[ 0 ][ j1 ][ 0 ] + tempR[ 0 ][ j1 ][ 0 ] ) / 2d * dt / 1000d;
						}
					}
					rain.Values[i] = (float)val2;
					evap.Values[i] = (float)val1;
				}
			}
		}

		public static double[] MergeTimes ( double[][] arrays, double time1, double time2 )
		{
			//first do a union, of all time series.
			List<double> tms = new List<double>();
			// The window ends are always part of the result, even when no array contains them.
			tms.Add ( time1 );
			tms.Add ( time2 );
			if ( arrays != null )
			{
				JulianComparer jc = new JulianComparer();
				for ( int i = 0; i < arrays.Length; i++ )
					tms = tms.Union ( arrays[ i ], jc ).ToList ();
			}
			// Keeps times in [time1, time2] and sorts them; e.g. arrays {0.5, 3} and {1, 2} with
			// window 1..2.5 give [1, 2, 2.5].
			tms = tms.Where ( t => t >= time1 && t <= time2 ).ToList ();
			tms.Sort ();
			return tms.ToArray ();
		}

		/// <summary>
		/// Computes the atmospheric depths (rainfall and evaporation) over the time interval
		/// </summary>
		public static double[,] AtmVolumes(Model model, double time1, double time2)
		{
			// Null when the model has no atmospheric series.
			if ( model.NASER < 1 )
				return null;
			double[,] vols = new double[model.NASER,2];
			Array.Clear ( vols, 0, model.NASER * 2);
			for ( int j = 0; j < model.NASER; j++ )
			{
				AtmosphericDataSeries atmSrc = model.AtmModule.ASER[ j ];
				double dt, time0, evp1, evp2, rain1, rain2;
				time0 = time1;
				// Starts from the values interpolated at time1: column 3 goes to vols[j,0] and
				// column 4 to vols[j,1].
				double[] vals = atmSrc.Interpolate (time1, 0, null);
				evp1 = vals[3];
				rain1 = vals[4];
				for ( int i = 0; i < atmSrc.RowCnt; i++ )
				{
					// Adds a trapezoid for each row strictly inside the window, with Δt in days.
					if ( atmSrc.Times[i] > time0 && atmSrc.Times[i] < time2 ) 
					{
						dt = atmSrc.Times[i] - time0;
						evp2 = atmSrc.Values[i, 3];
						rain2 = atmSrc.Values[i, 4];
						vols[j,0] += (0.5 * (evp1 + evp2) * dt);
						vols[j,1] += (0.5 * (rain1 + rain2) * dt);
						time0 = atmSrc.Times[i ];
						evp1 = evp2;
						rain1 = rain2;
					}
				}

				// Closes with the values interpolated at time2; e.g. 2 at day 0, a row of 4 at day
				// 1 and 4 at day 2 give 3 + 4 = 7.
				vals = atmSrc.Interpolate (time2, 0, null);
				evp2 = vals[3];
				rain2 = vals[4];
				vols[ j, 0] += (0.5 * (evp1 + evp2) * (time2 - time0));
				vols[j, 1] += (0.5 * (rain1 + rain2) * (time2 - time0));
			}
			return vols;
		}

		/// <summary>
		/// Compute amounts of flow entering from all flow boundaries.
		/// </summary>
		public static double[] InflowVolumes(Model model, double time1, double time2)
		{
			// For each QSER series, the trapezoid integral of total flow over the window in
			// seconds.
			double[] vols = new double[model.NQSER ];
			for ( int i = 0; i < model.NQSER; i++ )
			{
				FlowDataSeries src = model.QSER[ i ];
				vols[ i ] = 0;
				double dt, time0, vol1, vol2;
				time0 = time1;
				// Starts from the interpolated total at time1, steps through rows strictly inside
				// the window, and closes at time2.
				vol1 = src.InterpolateTotal ( time1, 0 );
				for ( int j = 0; j < src.RowCnt; j++ )
				{
					if ( src.Times[ j ] > time0 && src.Times[ j ] < time2 )
					{
						dt = Utilities.SECONDS_PER_DAY * (src.Times[ j ] - time0);
						vol2 = src.TotalValue( j );
						vols[i] += 0.5 * (vol1 + vol2) * dt;
						time0 = src.Times[ j ];
						vol1 = vol2;
					}
				}
				// e.g. totals 1 at day 0 and 3 at day 1 give 2 × SECONDS_PER_DAY.
				dt = Utilities.SECONDS_PER_DAY * (time2 - time0);
				vol2 = src.InterpolateTotal( time2, 0);
				vols[ i ] += 0.5 * (vol1 + vol2) * dt;
			}
			return vols;
		}
		
		/// <summary>
		/// Mass balance for the Water inside the model.
		/// Takes into account Evaporation, Rainfall and inflow at
		/// flow boundaries.
		/// </summary>
		public static string MassBalanceWater(Model model, double time1, double time2, double level1 = double.NaN, double level2 = double.NaN)
    	{
			// Water-only report: rain and evaporation volumes from the first atmospheric series
			// times the grid area, each flow group's constant plus scaled series volume, and
			// storage from bed elevations when both levels are given.
			double val = 0.0, vol = 0.0;
			StringWriter report = new StringWriter();
			Report.WriteReportHeader(report, "Mass Balance for Water", false);
			report.WriteLine("<table>");
			Report.WriteTableRow(report, "Run ID", model.RunID, true);
			Report.WriteTableRow(report, "Working Folder", model.WorkPath, false);
			Report.WriteTableRow(report, "Times", String.Format("<b>{0:F3}</b> days to <b>{1:F3}</b> days", time1, time2), false);
			// Every volume printed in 10⁶m³ is multiplied by this factor just before formatting.
			const double conv = 1.0E-6; // Convert from m³ to 10⁶m³.

			//1
			double modelArea = model.Grid.Area;
			// Only row 0 of the AtmVolumes result is used below, and both of its columns are
			// multiplied by the whole grid area.
			double[,] atmVol = AtmVolumes( model, time1, time2 ); // depth in meters
			if ( atmVol != null )
			{
				// Net atmospheric volume is taken as the first column minus the second.
				double rain1 = modelArea * atmVol[ 0, 0 ];
				double evap1 = modelArea * atmVol[ 0, 1] ;
				Report.WriteTableRow(report, "Model area", String.Format("<b>{0:F3}</b> m²", modelArea), false);
				Report.WriteTableRow(report, "Rainfall depth", String.Format("<b>{0:F3}</b> m", atmVol[0,0]), false);
				Report.WriteTableRow(report, "Rainfall volume", String.Format("<b>{0:F4}</b> 10⁶m³", rain1 * conv), false);
				Report.WriteTableRow(report, "Evaporation depth", String.Format("<b>{0:F3}</b> m", atmVol[0,1]), false);
				Report.WriteTableRow(report, "Evaporation volume", String.Format("<b>{0:F4}</b> 10⁶m³", evap1 * conv), false);
				val += (rain1 - evap1);
			}

			//2
			//Computes the amount of inflow water.
			double[] flowVol = InflowVolumes(model, time1, time2);
			
            // One row per flow group, each summing its cells' constant and series volumes.
            for ( int i = 0; i < model.BcGroupFlow.Count; i++ ) 
			{
				BoundaryGroup bcg = model.BcGroupFlow[i];
				double boundaryFlow = 0;
				for ( int j = 0; j < bcg.Cells.Count; j++ ) 
				{
					BcFlowCell bcl = (BcFlowCell)bcg.Cells[j];
                    // The constant part of the flow is multiplied by the span in seconds, so it
                    // matches the series part, which is also in seconds.
                    vol = bcl.QSSE * Utilities.SECONDS_PER_DAY * (time2 - time1);
					// IQSERQ is 1-based into flowVol, and the series volume is scaled by QSFACTOR.
					if ( bcl.IQSERQ > 0 )
						vol += bcl.QSFACTOR * flowVol[bcl.IQSERQ - 1];
					boundaryFlow += vol;
				}
				Report.WriteTableRow(report, bcg.Name, String.Format("<b>{0:F4}</b> 10⁶m³", boundaryFlow * conv), false);
				val += boundaryFlow;
			}

			// Total input is the atmospheric net plus every group volume.
			Report.WriteTableRow(report, "Total Input", String.Format("<b>{0:F4}</b> 10⁶m³", val * conv), false);
			
			// Model Storage
			if ( !double.IsNaN ( level1 ) && !double.IsNaN ( level2 ) )
			{
				// Storage at a flat level is area × (level − BELV) over cells whose bed lies below
				// it; e.g. level 5, BELV 3 and a 10 × 10 cell give 200 m³.
				double storage1 = model.Grid.Cells.Where ( c => c.BELV < level1 ).Sum ( c => ( c.DX * c.DY * (level1 - c.BELV) ) );
				double storage2 = model.Grid.Cells.Where ( c => c.BELV < level2 ).Sum ( c => ( c.DX * c.DY * (level2 - c.BELV) ) );
				double dStorage = storage2 - storage1;

				Report.WriteTableRow(report, "Model Initial Volume", String.Format("<b>{0:F4}</b> 10⁶m³", (storage1) * conv), false);
				Report.WriteTableRow(report, "Model Final Volume", String.Format("<b>{0:F4}</b> 10⁶m³", (storage2) * conv), false);
				Report.WriteTableRow(report, "Model Storage", String.Format("<b>{0:F4}</b> 10⁶m³", (dStorage) * conv), false);

				// The gap between input and storage change is shown as a mean rate over the window
				// in m³/s, labelled gain or loss by its sign.
				if(val > dStorage)
    				Report.WriteTableRow(report, "Flow rate of water gain", String.Format("<b>{0:F6}</b> m³/s", (val - dStorage) / (Utilities.SECONDS_PER_DAY *(time2-time1))), false);
				else
					Report.WriteTableRow(report, "Flow rate of water loss", String.Format("<b>{0:F6}</b> m³/s", (dStorage - val) / (Utilities.SECONDS_PER_DAY * (time2 - time1))), false);
				// Net Balance
				double netBal = val - dStorage;
				Report.WriteTableRow(report, "Net Balance", String.Format("<b>{0:F4}</b> 10⁶m³", netBal * conv), false);
			}

			report.WriteLine("</table>");
			Report.WriteReportFooter(report);
            return report.ToString();
    	}
	}
}
