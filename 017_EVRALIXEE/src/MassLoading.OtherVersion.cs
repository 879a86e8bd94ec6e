/*
 * Builds an HTML report of how much water, salt, heat or a chosen constituent enters the model
 * through its flow boundaries between two times, given in days after the model's base date.
 * ComputeMassLoading writes the header and resets the per-series accumulators on model.QSER. It
 * then walks every cell of every flow boundary group. Cells without a flow series use their
 * constant flow, and the rest call Integrate, which merges time points and hands them to
 * MassBalance.Interpolate before a trapezoid sum. Totals are stored back on each series and group,
 * and GetConversion supplies the single multiplier applied to every number printed in the two
 * closing tables.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX;
using EVRALIX.Common;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EE
{
	public class MassLoading
	{
		/// <summary>
		/// Returns the finished HTML, or the cancellation message if the progress callback or the
		/// escape check asks to stop; opt.Time1 and opt.Time2 are in days, and all amounts are
		/// summed before any unit scaling.
		/// </summary>
		public static string ComputeMassLoading(Model model, MassLoadingArgument opt, BackgroundWorker bw = null, DoWorkEventArgs e = null)
		{
			Parameters parId = opt.ParId;
			int unitOpts = opt.UnitOpts;
			double time = opt.Time1;
			double time2 = opt.Time2;
			int classId = opt.ClassId;
			EFDCChart chart = opt.Chart;
			double factor = 1;
			// Clears any escape left from an earlier run so the checks in the group loop start
			// fresh.
			Utilities.isEscape = false;
			var sCancel = "Computing Mass Loading has been cancelled";
			StringWriter sw = new StringWriter();
			Report.WriteReportHeader(sw, "Flow Boundaries Mass Loading", true);
			sw.WriteLine("<table>");
			Report.WriteTableRow(sw, "Run ID", model.RunID, true);
			Report.WriteTableRow(sw, "Model", model.Title, true);
			Report.WriteTableRow(sw, "Working Folder", model.WorkPath, false);
			sw.WriteLine("</table>");
			sw.WriteLine("<hr/>");

			DateTime dt2 = model.Timing.DateBase;
			sw.WriteLine("<h2>Time from {0:yyyy-MM-dd HH:mm:ss} to {1:yyyy-MM-dd HH:mm:ss}</h2>", dt2.AddDays(time), dt2.AddDays(time2));

			var sUnit = "metric tonnes";
			// Values of unitOpts other than 0, 1 or 2 keep the default label, which lacks the
			// parentheses the other labels carry.
			switch (unitOpts)
			{
				case 0:
					sUnit = "(metric tonnes)";
					break;
				case 1:
					sUnit = "(kilograms)";
					break;
				case 2:
					sUnit = "(grams)";
					break;
			}
			var title = parId.GetDescription();
			// Prints the section heading and picks a unit label; for DYE or TOX with classId
			// outside 1 to the class count, an invalid-class heading is printed and constant-flow
			// cells then add nothing for it.
			switch (parId)
			{
				case Parameters.QSE:
					// Flow
					sw.WriteLine("<h2>Water Volume (10⁶m³)</h2>");
					sUnit = "(10⁶m³)";
					factor = 1E-6;
					break;
				case Parameters.SSE:
					// Salinity
					sw.WriteLine("<h2>Salt {0}</h2>", sUnit);
					factor = 1E-6;
					break;
				case Parameters.TSE:
					// Heat
					sw.WriteLine("<h2>Heat (°C×m³)</h2>");
					sUnit = "(°C×m³)";
					factor = 1;
					break;
				case Parameters.DYE:
					// Dye
					if (classId > 0 && classId <= model.NDYE)
					{
						DyeClass dce = model.DyeModule.Classes[classId - 1];
						sw.WriteLine("<h2>Dye: {0} {1}</h2>", dce.Name, sUnit);
						factor = 1E-6;
					}
					else
						sw.WriteLine("<h2>Invalid Dye class</h2>");
					break;
				case Parameters.SED:
					// Total Sediment
					sw.WriteLine("<h2>Total Sediments {0}</h2>", sUnit);
					factor = 1E-6;
					break;
				case Parameters.COH:
					// Cohesive sediment
					sw.WriteLine("<h2>Cohesive Sediments {0}</h2>", sUnit);
					factor = 1E-6;
					break;
				case Parameters.NCS:
					// Non Cohesive Sediment
					sw.WriteLine("<h2>Non-cohesive Sediments {0}</h2>", sUnit);
					factor = 1E-6;
					break;
				case Parameters.TOX:
					// Toxic
					if (classId > 0 && classId <= model.NTOX)
					{
						ToxicClass ce = (ToxicClass)model.ToxicModule.Classes[classId - 1];
						sw.WriteLine("<h2>Toxic: {0} {1}</h2>", ce.Name, sUnit);
						factor = 1E-9;
					}
					else
						sw.WriteLine("<h2>Invalid Toxic class</h2>");
					break;
				case Parameters.CWQ:
				case Parameters.DOX:
				case Parameters.TAM:
				case Parameters.FCB:
				case Parameters.C1S:
				case Parameters.C2S:
				case Parameters.C3S:
				case Parameters.C1B:
				case Parameters.C2B:
				case Parameters.C3B:
				case Parameters.C4:
				case Parameters.C5S:
				case Parameters.C6S:
				case Parameters.C7S:
				case Parameters.C5B:
				case Parameters.C6B:
				case Parameters.C7B:
				case Parameters.PH:
				case Parameters.DIN:
				case Parameters.TIN:
				case Parameters.TIP:
					var cls = model.WQModule?.Classes[0];
					var title2 = parId.GetDescription();
					sw.WriteLine("<h2>Water Quality: {0} {1}</h2>", title2, sUnit);
					factor = 1E-6;
					break;
				case Parameters.SHP:
					break;
				case Parameters.SHC:
					break;
				case Parameters.WVP:
					break;
				case Parameters.WVC:
					break;
				case Parameters.WQR:
					break;
				case Parameters.COD:
					break;
				case Parameters.TSR:
					break;
				case Parameters.SSR:
					break;
			}
			// Every table value below is multiplied by this result, e.g. SSE with unitOpts 1 gives
			// 1E-3 × 1E3 = 1, and DYE with unitOpts 2 gives 1E-6 × 1E6 = 1.
			factor = GetConversion(parId, unitOpts);

			double sum = 0;
			float QSFACTOR = 0;
			float atmVol = 0, atmConc = 0, conc = 0;
			// Twid is passed to Integrate as its KL argument; i counts processed groups for the
			// progress percentage.
			int KC = model.Grid.KC, Twid = 1, i = 0, k;

			// Factor, Volume and Inflow are added to with += below, so they are zeroed first;
			// otherwise a second run would add onto the first run's totals.
			foreach (var flow in model.QSER)
				flow.Factor = flow.Volume = flow.Inflow = 0;

			if (chart != null)
			{
				chart.LeftAxis = new ChartAxis((EVRALIXChart)chart, DockStyle.Left, true, title + sUnit);
				chart.RightAxis = new ChartAxis((EVRALIXChart)chart, DockStyle.Right, true, string.Format("Mass Loading Rate ({0}/day)", sUnit));
			}

			foreach (BoundaryGroup bc in model.BcGroupFlow)
			{
				// The percentage uses integer division, e.g. group index 3 of 8 reports 37; a
				// false return ends the method with the cancellation message and no report.
				if (!Utilities.ReportProgress("Flow Boundary '" + bc.Name + "' " + "at {0}%...", 100 * i / model.BcGroupFlow.Count, bw, e))
					return sCancel;

				if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
					return sCancel;

				double group_volume = 0;

				foreach (BcFlowCell cell in bc.Cells)
				{
					QSFACTOR = cell.QSFACTOR;

					double cell_volume = 0;
					// IQSERQ 0 means the cell has no flow series: its flow is QSFACTOR × QSSE held
					// constant over the window, and its concentration comes from index 0 of the
					// group's constituent arrays.
					if (cell.IQSERQ == 0)
					{
						atmVol = QSFACTOR * cell.QSSE;
						atmConc = 0;
						// A missing array leaves atmConc at 0, so that cell adds nothing.
						switch (parId)
						{
							case Parameters.QSE:
								atmConc = 1; // Flow
								break;
							case Parameters.SSE:
								if (bc.SAL != null)
									atmConc = bc.SAL[0];
								break;
							case Parameters.TSE:
								if (bc.TEM != null)
									atmConc = bc.TEM[0];
								break;
							case Parameters.DYE:
								if (classId > 0 && classId <= model.NDYE)
									if (bc.DYE != null)
										atmConc = bc.DYE[0, classId - 1];
								break;
							case Parameters.SED:
								// Total sediments
								atmConc = 0;
								if (bc.SED != null)
									for (k = 0; k < model.NSED; k++)
										atmConc += bc.SED[0, k];
								if (bc.SND != null)
									for (k = 0; k < model.NSND; k++)
										atmConc += bc.SND[0, k];
								break;
							case Parameters.COH:
								if (classId > 0 && classId <= model.NSED)
									if (bc.SED != null)
										atmConc = bc.SED[0, classId - 1];
								break;
							case Parameters.NCS:
								if (classId > 0 && classId <= model.NSND)
									if (bc.SND != null)
										atmConc = bc.SND[0, classId - 1];
								break;
							case Parameters.TOX:
								if (classId > 0 && classId <= model.NTOX)
									if (bc.TOX != null)
										atmConc = bc.TOX[0, classId - 1];
								break;
							case Parameters.DOX:
							case Parameters.TAM:
							case Parameters.FCB:
							case Parameters.C1S:
							case Parameters.C2S:
							case Parameters.C3S:
							case Parameters.C1B:
							case Parameters.C2B:
							case Parameters.C3B:
							case Parameters.C4:
							case Parameters.C5S:
							case Parameters.C6S:
							case Parameters.C7S:
							case Parameters.C5B:
							case Parameters.C6B:
							case Parameters.C7B:
							case Parameters.PH:
							case Parameters.COD:
								// Relies on these enum members following DOX in the same order as
								// the columns of bc.CWQ, so DOX maps to column 0.
								int cwqId = (int)parId - (int)Parameters.DOX;
								if (bc.CWQ != null)
									atmConc = bc.CWQ[0, cwqId];
								break;
							// DIN sums columns 0 to 2, TIN columns 8 to 12 and TIP columns 4 to 7;
							// atmConc was already zeroed above, so each sum starts from 0.
							case Parameters.DIN:
								// DIN
								cwqId = (int)parId - (int)Parameters.DOX;
								atmConc = 0;
								if (bc.CWQ != null)
									for (k = 0; k < 3; k++)
										atmConc += bc.CWQ[0, k];
								break;
							case Parameters.TIN:
								cwqId = (int)parId - (int)Parameters.DOX;
								if (bc.CWQ != null)
									for (k = 8; k <= 12; k++)
										atmConc += bc.CWQ[0, k];
								break;
							case Parameters.TIP:
								cwqId = (int)parId - (int)Parameters.DOX;
								if (bc.CWQ != null)
									for (k = 4; k <= 7; k++)
										atmConc += bc.CWQ[0, k];
								break;
							case Parameters.SHP:
								break;
							case Parameters.SHC:
								break;
							case Parameters.TSR:
								break;
							case Parameters.SSR:
								break;
						}
						cell_volume = atmVol * atmConc;
						// Converts days to seconds: e.g. QSSE 2, QSFACTOR 0.5 and atmConc 1 give
						// atmVol 1, and a one-day window yields 86400.
						cell_volume = 24 * 3600 * (time2 - time) * cell_volume;
					}
					else if (cell.IQSERQ > 0 && cell.IQSERQ <= model.QSER.Count)
					{
						var qser = model.QSER[cell.IQSERQ - 1];
						Cell c = model.Grid.Cell(cell.IPS, cell.JPS);
						// Per-layer values from model.Grid.DZCK for this cell, one per layer up to
						// KC, handed on to Interpolate together with the boundary type.
						float[] DZCK = new float[KC];
						for (k = 0; k < KC; k++)
							DZCK[k] = model.Grid.DZCK(c.ID - 1, k, 1f);

						switch (parId)
						{
							case Parameters.QSE:
								// Flow
								atmConc = 1; // Flow

								// For flow, the concentration arguments are 1, isFlow is true and
								// no constituent series is passed, so Integrate takes its else
								// branch and integrates the flow series alone.
								cell_volume = Integrate<EFDC_DataSeries>(model, qser, null, 0, 0, time, time2, QSFACTOR, atmConc, atmConc, Twid, KC, true, 86400, DZCK, (int)bc.Type);
								break;
							case Parameters.SSE:
								// Salinity
								cell_volume = Integrate(model, qser, model.SSER, cell.ICSER[1], classId, time, time2, QSFACTOR, conc, conc, Twid, KC, false, 86400, DZCK, (int)bc.Type);
								break;
							case Parameters.TSE:
								// Heat
								cell_volume = Integrate(model, qser, model.TSER, cell.ICSER[2], classId, time, time2, QSFACTOR, conc, conc, Twid, KC, false, 86400, DZCK, (int)bc.Type);
								break;
							case Parameters.DYE:
								// Dye
								cell_volume = Integrate(model, qser, model.DSER, cell.ICSER[3], classId, time, time2, QSFACTOR, conc, conc, Twid, KC, false, 86400, DZCK, (int)bc.Type);
								break;
							case Parameters.SED:
								// Total Sediment
								cell_volume = 0;
								// Total sediment adds one integral per class, with class numbers 1
								// to NSED and then 1 to NSND.
								for (int j = 0; j < model.NSED; j++)
									cell_volume += Integrate(model, qser, model.SDSER, cell.ICSER[6], j + 1, time, time2, QSFACTOR, conc, conc, Twid, KC, false, 86400, DZCK, (int)bc.Type);

								for (int j = 0; j < model.NSND; j++)
									cell_volume += Integrate(model, qser, model.SNSER, cell.ICSER[7], j + 1, time, time2, QSFACTOR, conc, conc, Twid, KC, false, 86400, DZCK, (int)bc.Type);
								break;
							case Parameters.COH:
								// Cohesive sediment
								cell_volume = Integrate(model, qser, model.SDSER, cell.ICSER[6], classId, time, time2, QSFACTOR, conc, conc, Twid, KC, false, 86400, DZCK, (int)bc.Type);
								break;
							case Parameters.NCS:
								// Non Cohesive Sediment
								cell_volume = Integrate(model, qser, model.SNSER, cell.ICSER[7], classId, time, time2, QSFACTOR, conc, conc, Twid, KC, false, 86400, DZCK, (int)bc.Type);
								break;
							case Parameters.TOX:
								// Toxic
								cell_volume = Integrate(model, qser, model.TXSER, cell.ICSER[5], classId, time, time2, QSFACTOR, conc, conc, Twid, KC, false, 86400, DZCK, (int)bc.Type);
								break;
							case Parameters.CWQ:
							case Parameters.DOX:
							case Parameters.TAM:
							case Parameters.FCB:
							case Parameters.C1S:
							case Parameters.C2S:
							case Parameters.C3S:
							case Parameters.C1B:
							case Parameters.C2B:
							case Parameters.C3B:
							case Parameters.C4:
							case Parameters.C5S:
							case Parameters.C6S:
							case Parameters.C7S:
							case Parameters.C5B:
							case Parameters.C6B:
							case Parameters.C7B:
							case Parameters.PH:
							case Parameters.COD:
							case Parameters.DIN:
							case Parameters.TIN:
							case Parameters.TIP:
								// Nothing is added when water quality is off; otherwise classId is
								// set to the parameter's enum value and passed as the class
								// number.
								if (model.IsWaterQualityOn && model.WQModule != null)
								{
									classId = (int)parId;
									cell_volume = Integrate(model, qser, model.WQModule.CWQSR, cell.ICSER[8], classId, time, time2, QSFACTOR, conc, conc, Twid, KC, false, 86400, DZCK, (int)bc.Type);
								}
								break;
							case Parameters.SHP:
								break;
							case Parameters.SHC:
								break;
							case Parameters.WVP:
								break;
							case Parameters.WVC:
								break;
							case Parameters.WQR:
								break;
							case Parameters.TSR:
								break;
							case Parameters.SSR:
								break;
						}
						// Each series collects the summed QSFACTOR and integrated amount of every
						// cell that uses it, for the data-series table; constant-flow cells do not
						// appear there.
						qser.Factor += QSFACTOR;
						qser.Inflow += (float)cell_volume;
					}
					group_volume += cell_volume;
				}
				// Stored as float on the group for the group table, while sum keeps double
				// precision for the total row.
				bc.Volume = (float)group_volume;
				sum += group_volume;

				i++;
			}

			sw.WriteLine("<hr>");

			sw.WriteLine("<h2>Flow Boundary Data Series</h2>");
			i = 0;
			sw.WriteLine("<table>\r\n<tr><th>#</th><th>Data Series</th><th>Loading Factor</th><th>Loading Input</th></tr>");
			foreach (FlowDataSeries dsr in model.QSER)
				sw.WriteLine("<tr><td>{0}</td><td>{1}</td><td>{2:F3}</td><td>{3:F6}</td></tr>", (i += 1), dsr.Name, dsr.Factor, factor * dsr.Inflow);
			sw.WriteLine("</table>");

			sw.WriteLine("<hr>");

			sw.WriteLine("<h2>Flow Boundary Group Loading</h2>");
			i = 0;
			sw.WriteLine("<table>\r\n<tr><th>#</th><th>Boundary Group</th><th>Loading Input</th></tr>");
			foreach (BoundaryGroup bg in model.BcGroupFlow)
				sw.WriteLine("<tr><td>{0}</td><td>{1}</td><td>{2:F6}</td></tr>", (i += 1), bg.Name, factor * bg.Volume);
			sw.WriteLine("<tr><td colspan=\"2\"><b>{0}</b></td><td><b>{1:F6}</b></td></tr>", "Total", factor * sum);
			sw.WriteLine("</table>");

			Report.WriteReportFooter(sw);

			return sw.ToString();
		}

		/// <summary>
		/// Returns the multiplier from the accumulated amount to the reported unit. unitOpts 0, 1
		/// and 2 scale it by 1, 1E3 and 1E6, except for heat.
		/// </summary>
		static double GetConversion(Parameters parId, int unitOpts)
		{
			// Parameters with no case below, and those whose case only breaks, return this default
			// of 1E-6.
			double factor = 1E-6;
			switch (parId)
			{
				case Parameters.QSE:
					// Flow
					factor = 1E-6;
					break;
				case Parameters.SSE:
				case Parameters.TSE:
					// Salinity, heat
					factor = parId == Parameters.SSE ? 1E-3 : 1;
					// Heat forces the inner switch to case 0, so TSE always returns 1; salinity
					// gives 1E-3, 1 or 1E3 for unitOpts 0, 1 and 2.
					switch (parId == Parameters.SSE ? unitOpts : 0)
					{
						case 0:
							factor *= 1;
							break;
						case 1:
							factor *= 1E+3;
							break;
						case 2:
							factor *= 1E+6;
							break;
					}
					break;
				case Parameters.TOX:
					// Toxic
					factor = 1E-9;
					break;
				case Parameters.DYE:
				case Parameters.SED:
				case Parameters.COH:
				case Parameters.NCS:
				case Parameters.CWQ:
				case Parameters.DOX:
				case Parameters.TAM:
				case Parameters.FCB:
				case Parameters.C1S:
				case Parameters.C2S:
				case Parameters.C3S:
				case Parameters.C1B:
				case Parameters.C2B:
				case Parameters.C3B:
				case Parameters.C4:
				case Parameters.C5S:
				case Parameters.C6S:
				case Parameters.C7S:
				case Parameters.C5B:
				case Parameters.C6B:
				case Parameters.C7B:
				case Parameters.PH:
				case Parameters.COD:
				case Parameters.DIN:
				case Parameters.TIN:
				case Parameters.TIP:
					// Dye, Total sediment, cohesive and non-cohesive sediments, water quality variables
					switch (unitOpts)
					{
						case 0:
							factor *= 1;
							break;
						case 1:
							factor *= 1E+3;
							break;
						case 2:
							factor *= 1E+6;
							break;
					}
					break;
				case Parameters.SHP:
					break;
				case Parameters.SHC:
					break;
				case Parameters.WVP:
					break;
				case Parameters.WVC:
					break;
				case Parameters.WQR:
					break;
				case Parameters.TSR:
					break;
				case Parameters.SSR:
					break;
			}
			return factor;
		}

		/// <summary>
		/// Returns conv times the trapezoid integral, over time1 to time2, of the values
		/// MassBalance.Interpolate fills in for each time point; with conv 86400, a rate per second
		/// over times in days becomes a total.
		/// </summary>
		public static double Integrate<T>(Model model, FlowDataSeries qser, List<T> data, int idx, int clsId,
			double time1, double time2, float factor, float botC, float topC, int KL, int KC,
			bool isFlow = false, double conv = 86400, float[] DZCK = null, int bcType = 0)
			where T : EFDC_DataSeries
		{
			int n = 0;
			float[] conc = null;

			double[] times = new[] { time1, time2 };
			// Enumerable.Union drops duplicate times, so time1 and time2 appear once, and every
			// flow-series time is kept, including those outside the window, which the sum then
			// skips.
			times = times.Union(qser.Times).ToArray();
			if (data != null && idx > 0 && idx <= data.Count)
			{
				var tsr = data[idx - 1];
				// A matched series with null Times leaves n at 0 and conc null, so the result is
				// 0.
				if (tsr.Times != null)
				{
					times = times.Union(tsr.Times).ToArray();
					Array.Sort(times);
					n = times.Length;
					conc = new float[n];
					MassBalance.Interpolate(qser, tsr, clsId, times, ref conc, time1, time2, factor, botC,
						topC, KL, KC, isFlow, model, DZCK, bcType);
				}
			}
			else
			{
				Array.Sort(times);
				n = times.Length;
				conc = new float[n];
				MassBalance.Interpolate(qser, null, clsId, times, ref conc, time1, time2, factor, botC,
					topC, KL, KC, isFlow, model, DZCK, bcType);
			}
			double sum = 0;
			var t1 = time1;
			var c1 = 0.0f;
			// Starts at time1 with c1 set to 0, but time1 is itself a point of width zero, so that
			// start adds nothing. E.g. times 0, 1, 2 with values 2, 4, 6 over 0 to 2 give 0 + 3 +
			// 5 = 8, times conv.
			for (int i = 0; i < n; i++)
				if (times[i] >= time1 && times[i] <= time2)
				{
					sum += (times[i] - t1) * 0.5 * (conc[i] + c1);
					t1 = times[i];
					c1 = conc[i];
				}

			return conv * sum;
		}
	}
}
