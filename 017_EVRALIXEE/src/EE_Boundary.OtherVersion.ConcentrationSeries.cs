/*
 * Builds chart series of boundary-group concentrations over a time window. GetTimeRange_CSeries
 * widens the caller's T1/T2 to cover the series assigned to the group's first cell for each
 * enabled constituent, or the model run window when none is assigned. GetTS_Const draws a flat
 * line between T1 and T2 from LoadPlt_Const. GetTS_TransportDataSeries and GetTS_Classes reduce
 * per-layer values to one value per time and clamp times to the window. GetTSS must run after the
 * class series are added, because it sums the series from index iSed to the end of chart.Series
 * into a total.
 */
using EVRALIX.Common.UnitConversion;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Parameter;
using OpenTK.Mathematics;
using System;
using System.Linq;
using Debug = System.Diagnostics.Debug;

namespace EVRALIX.EE
{
	public partial class EE_Boundary
	{

		/// <summary>
		/// T1 and T2 are only widened with Math.Min/Math.Max and never reset, so the result is the
		/// union of the incoming range and every range found here. ICSER slots 1, 2, 3, 5, 6 and 7
		/// pair with SSER, TSER, DSER, TXSER, SDSER and SNSER, each checked only when its model
		/// flag is on.
		/// </summary>
		private static void GetTimeRange_CSeries(Model model, BoundaryGroup group, ref double T1, ref double T2)
		{
			double t1, t2, T;
			int n;
			t1 = double.MaxValue;
			t2 = double.MinValue;
			T = 0;
			n = 0;

			// Run length in days is NTC times TREF divided by the 86400 seconds in a day; for
			// example, NTC 10 and TREF 86400 give T = 10, so the fallback window runs from TBEGIN
			// to TBEGIN + 10.
			T = model.Timing.NTC * model.Timing.TREF / 86400d;
			if (T < 0.1)
			{
				t1 = model.Timing.TBEGIN;
				t2 = model.Timing.TBEGIN + T;
			}
			else
			{
				t1 = double.MaxValue;
				t2 = double.MinValue;
			}
			// This window is what each constituent contributes when the cell has no usable series
			// number.
			t1 = model.Timing.TBEGIN;
			t2 = model.Timing.TBEGIN + T;

			TransportDataSeries ser;
			if (model.IsSalinityOn && model.SaltModule != null && model.SSER != null && model.SSER.Count > 0)
			{
				// ICSER holds a 1-based series number: 0 or a value above NCSER means no series,
				// so the else branch uses the run window. A value of 3 selects SSER[2].
				if (group.Cells[0].ICSER[1] > 0 && group.Cells[0].ICSER[1] <= model.NCSER[1])
				{
					if (group.Cells.Count > 0 && group.Cells[0].ICSER[1] > 0)
						n = group.Cells[0].ICSER[1] - 1;
					// An index outside the list falls back to the first series rather than
					// throwing.
					if (n < 0 || n >= model.SSER.Count)
						n = 0;
					// Only the first and last entries of Times are read, taken as the series start
					// and end.
					ser = (TransportDataSeries)model.SSER[n];
					if (ser.Times != null && ser.Times.Length > 0)
						T1 = Math.Min(T1, ser.Times[0]);
					if (ser.Times != null && ser.Times.Length > 0)
						T2 = Math.Max(T2, ser.Times[ser.Times.Length - 1]);
				}
				else
				{
					T1 = Math.Min(T1, t1);
					T2 = Math.Max(T2, t2);
				}
			}

			if (model.IsTemperatureOn && model.TempModule != null && model.TSER != null)
			{
				if (group.Cells[0].ICSER[2] > 0 && group.Cells[0].ICSER[2] <= model.NCSER[2])
				{
					if (group.Cells.Count > 0 && group.Cells[0].ICSER[2] > 0)
						n = group.Cells[0].ICSER[2] - 1;
					if (n < 0 || n >= model.TSER.Count)
						n = 0;
					ser = (TransportDataSeries)model.TSER[n];
					if (ser.Times != null && ser.Times.Length > 0)
						T1 = Math.Min(T1, ser.Times[0]);
					if (ser.Times != null && ser.Times.Length > 0)
						T2 = Math.Max(T2, ser.Times[ser.Times.Length - 1]);
				}
				else
				{
					T1 = Math.Min(T1, t1);
					T2 = Math.Max(T2, t2);
				}
			}

			ConcentrationDataSeries cser;
			if (model.IsDyeOn && model.DyeModule != null && model.DSER != null)
			{
				if (group.Cells[0].ICSER[3] > 0 && group.Cells[0].ICSER[3] <= model.NCSER[3])
				{
					if (group.Cells.Count > 0 && group.Cells[0].ICSER[3] > 0)
						n = group.Cells[0].ICSER[3] - 1;
					if (n < 0 || n >= model.DSER.Count)
						n = 0;
					cser = (ConcentrationDataSeries)model.DSER[n];
					if (cser.Times != null && cser.Times.Length > 0)
						T1 = Math.Min(T1, cser.Times[0]);
					if (cser.Times != null && cser.Times.Length > 0)
						T2 = Math.Max(T2, cser.Times[cser.Times.Length - 1]);
				}
				else
				{
					T1 = Math.Min(T1, t1);
					T2 = Math.Max(T2, t2);
				}
			}

			// Toxics, sediment and noncohesive series are read as ConcentrationDataSeries, with
			// classes in the first dimension of Values; only their time span matters here.
			if (model.IsToxicsOn)
			{
				if (group.Cells[0].ICSER[5] > 0 && group.Cells[0].ICSER[5] <= model.NCSER[5])
				{
					if (group.Cells.Count > 0 && group.Cells[0].ICSER[5] > 0)
						n = group.Cells[0].ICSER[5] - 1;
					if (n < 0 || n >= model.TXSER.Count)
						n = 0;
					cser = (ConcentrationDataSeries)model.TXSER[n];
					if (cser.Times != null && cser.Times.Length > 0)
						T1 = Math.Min(T1, cser.Times[0]);
					if (cser.Times != null && cser.Times.Length > 0)
						T2 = Math.Max(T2, cser.Times[cser.Times.Length - 1]);
				}
				else
				{
					T1 = Math.Min(T1, t1);
					T2 = Math.Max(T2, t2);
				}
			}

			if (model.IsSedimentOn && model.SDSER.Count > 0)
			{
				if (group.Cells[0].ICSER[6] > 0 && group.Cells[0].ICSER[6] <= model.NCSER[6])
				{
					if (group.Cells.Count > 0 && group.Cells[0].ICSER[6] > 0)
						n = group.Cells[0].ICSER[6] - 1;
					if (n < 0 || n >= model.SDSER.Count)
						n = 0;
					cser = (ConcentrationDataSeries)model.SDSER[n];
					if (cser.Times != null && cser.Times.Length > 0)
						T1 = Math.Min(T1, cser.Times[0]);
					if (cser.Times != null && cser.Times.Length > 0)
						T2 = Math.Max(T2, cser.Times[cser.Times.Length - 1]);
				}
				else
				{
					T1 = Math.Min(T1, t1);
					T2 = Math.Max(T2, t2);
				}
			}

			if (model.IsNoncohesiveOn)
			{
				if (group.Cells[0].ICSER[7] > 0 && group.Cells[0].ICSER[7] <= model.NCSER[7])
				{
					if (group.Cells.Count > 0 && group.Cells[0].ICSER[7] > 0)
						n = group.Cells[0].ICSER[7] - 1;
					if (n < 0 || n >= model.SNSER.Count)
						n = 0;
					cser = (ConcentrationDataSeries)model.SNSER[n];
					if (cser.Times != null && cser.Times.Length > 0)
						T1 = Math.Min(T1, cser.Times[0]);
					if (cser.Times != null && cser.Times.Length > 0)
						T2 = Math.Max(T2, cser.Times[cser.Times.Length - 1]);
				}
				else
				{
					T1 = Math.Min(T1, t1);
					T2 = Math.Max(T2, t2);
				}
			}
		}

		/// <summary>
		/// Adds one series titled with title: two points at T1 and T2 with the same constant. For
		/// any other boundary type the series is added empty. When isTSS is true it starts hidden,
		/// so only the total built by GetTSS shows.
		/// </summary>
		private static void GetTS_Const(Model model, BoundaryGroup group, EFDCChart chart, System.Windows.Forms.DockStyle ydtype, 
			string title, EFDC.Parameter.Parameter par, int type, double T1, double T2, bool isTSS)
		{
			double val;
			EFDCSeries ser = new (chart)
			{
				YDockType = ydtype,
				XAxis = new EVRALIX.ChartAxis(chart, System.Windows.Forms.DockStyle.Bottom, true, "Time", new Units[] { new UnitTimeDay(), new UnitTimeDay() }),
				YAxis = new EVRALIX.ChartAxis(chart, ydtype, true, par.Name, par.Units),
				YQuantity = par
			};

			// Depends on BoundaryType ordering: only types strictly between QSER_OP_FLO_HDN and
			// OP_STG_TIME, plus FLO_PRCP, get points, matching the cases where LoadPlt_Const reads
			// stored values.
			if ((group.Type > BoundaryType.QSER_OP_FLO_HDN && group.Type < BoundaryType.OP_STG_TIME) ||
				group.Type == BoundaryType.FLO_PRCP)
			{
				val = LoadPlt_Const(model, group, type);
				ser.Add(T1, val);
				ser.Add(T2, val);
			}

			ser.Title = title;
			ser.Visible = !isTSS;
			chart.Add(ser);
		}

		/// <summary>
		/// Adds one series from a layered series with Values indexed [time, layer]. iOpt 1 gives a
		/// thickness-weighted depth average; any other nonzero iOpt takes the lowest-index usable
		/// layer. Layers are skipped when their value is the -999 marker or isLayers[k] is false.
		/// </summary>
		private static void GetTS_TransportDataSeries(Model model, EFDCChart chart, System.Windows.Forms.DockStyle type,
			string title, TransportDataSeries cser, EFDC.Parameter.Parameter par, int iOpt, bool[] isLayers, double T1, double T2)
		{
			EFDCSeries ser = new (chart)
			{
				YDockType = type,
				XAxis = new EVRALIX.ChartAxis(chart, System.Windows.Forms.DockStyle.Bottom, true, "Time", new Units[] { new UnitTimeDay(), new UnitTimeDay() }),
				YAxis = new EVRALIX.ChartAxis(chart, type, true, par == null ? title : par.Name, par.Units),
				YQuantity = par
			};
			double value = 0;
			double dz;
			int cnt;
			int KC = model.Grid.KC;

			for (int n = 0; n < cser.Times.Length; n++)
			{
				// Whether point n is kept is left to TimeValidInRange with the T1..T2 window.
				if (EFDC_DataSeries.TimeValidInRange(cser.Times, n, cser.Times.Length, T1, T2))
				{
					if (iOpt == 1) // Depth Average
					{
						value = 0;
						dz = 0;
						cnt = 0;
						for (int k = 0; k < KC; k++)
						{
							if (cser.Values[n, k] != -999f && isLayers[k])
							{
								// Weighting by GetDZC(k): values 10 and 20 with thicknesses 0.4
								// and 0.6 give (4 + 12) / 1.0 = 16.
								value += cser.Values[n, k] * model.Grid.GetDZC(k);
								cnt++;
								dz += model.Grid.GetDZC(k);
							}
						}
						// With no usable layer dz stays 0 and the value is left at 0 instead of
						// dividing.
						if (dz > 0)
							value /= dz;
					}
					else if (iOpt != 0) // Bottom
					{
						value = 0;
						dz = 0;
						cnt = 0;
						for (int k = 0; k < KC; k++)
						{
							// The cnt < 1 test keeps the first usable layer found from k = 0
							// upward and ignores the rest.
							if (cser.Values[n, k] != -999f && isLayers[k] && cnt < 1)
							{
								value = cser.Values[n, k];
								cnt++;
							}
						}
					}

					// Kept times outside the window are drawn at the nearest bound, so the plotted
					// line reaches the window edge instead of stopping short.
					if (cser.Times[n] < T1)
					{
						ser.Add(T1, value);
					}
					else if (cser.Times[n] > T2)
					{
						ser.Add(T2, value);
					}
					else
					{
						ser.Add(cser.Times[n], value);
					}
				}
			}

			ser.Title = string.Format("{0}, {1}", title, cser.Name);
			chart.Add(ser);
		}

		/// <summary>
		/// Totals the series from index iSed to the last one by point index n, hides those series,
		/// and adds the sum as a right-axis TSS series. All of those series must have at least as
		/// many points as the last one, at matching times, or the per-index sum mixes times or goes
		/// out of range.
		/// </summary>
		private static void GetTSS(Model model, EFDCChart chart, string title, int iSed, double T1, double T2)
		{
			EFDCSeries ser = new (chart)
			{
				YDockType = System.Windows.Forms.DockStyle.Right,
				XAxis = new EVRALIX.ChartAxis(chart, System.Windows.Forms.DockStyle.Bottom, true, "Time", new Units[] { new UnitTimeDay(), new UnitTimeDay() })
			};
			EFDC.Parameter.Parameter par = model.GetParameter(Parameters.TSS);
			// With no TSS parameter the axis takes title as its label and null units.
			ser.YAxis = new EVRALIX.ChartAxis(chart, System.Windows.Forms.DockStyle.Right, true, par == null ? title : par.Name, par?.Units);
			ser.YQuantity = par;
			double t1 = 0, t2 = 0;
			double value = 0;
			bool hit = false;

			// The loop bound comes from the last series while times are read from series iSed.
			for (int n = 0; n < chart.Series[chart.Series.Count - 1].Points.Count; n++)
			{
				t1 = chart.Series[iSed].Points[n].X;
				if (t1 >= T1 && t1 <= T2)
				{
					hit = true;
				}
				else if (t1 < T1 && n < chart.Series[chart.Series.Count - 1].Points.Count - 1 && chart.Series[iSed].Points[n + 1].X > T1)
				{
					hit = true;
				}
				else if (t1 > T2 && n > 0 && chart.Series[iSed].Points[n - 1].X < T2)
				{
					hit = true;
				}
				else
				{
					hit = false;
				}

				if (hit)
				{
					value = 0f;
					for (int i = iSed; i < chart.Series.Count; i++)
					{
						value = value + chart.Series[i].Points[n].Y;
						chart.Series[i].Visible = false;
					}
					ser.Add(t1, (float)value);

					if (t1 < T1)
					{
						ser.Add(T1, value);
					}
					else if (t1 > T2)
					{
						ser.Add(T2, value);
					}
					else
					{
						ser.Add(t1, value);
					}
				}
			}

			ser.Title = "Total Suspended Sediments";
			chart.Add(ser);
		}

		/// <summary>
		/// Adds one series per class, 0 to clscnt - 1, from Values[class, time, layer], with the
		/// same layer filters as GetTS_TransportDataSeries. Here every iOpt other than 1 takes the
		/// lowest-index usable layer. isTSS hides each class series so GetTSS can total them.
		/// </summary>
		private static void GetTS_Classes(Model model, BoundaryGroup group, EFDCChart chart, System.Windows.Forms.DockStyle ydtype, 
			string title, EFDC.Parameter.Parameter par, int clscnt, ConcentrationDataSeries cser, bool isTSS, int iOpt, bool[] isLayers, 
			double T1, double T2)
		{
			double value = 0;
			double dz;
			int cnt;
			int KC = model.Grid.KC;

			for (int i = 0; i < clscnt; i++)
			{
				EFDCSeries ser = new (chart)
				{
					YDockType = ydtype,
					XAxis = new EVRALIX.ChartAxis(chart, System.Windows.Forms.DockStyle.Bottom, true, "Time", new Units[] { new UnitTimeDay(), new UnitTimeDay() }),
					YAxis = new EVRALIX.ChartAxis(chart, ydtype, true, par == null ? title : par.Name, par.Units),
					YQuantity = par
				};

				for (int n = 0; n < cser.Times.Length; n++)
				{
					if (EFDC_DataSeries.TimeValidInRange(cser.Times, n, cser.Times.Length, T1, T2))
					{
						if (iOpt == 1) // Depth Average
						{
							value = 0;
							dz = 0;
							cnt = 0;
							for (int k = 0; k < KC; k++)
							{
								if (cser.Values[i, n, k] != -999f && isLayers[k])
								{
									value += cser.Values[i, n, k] * model.Grid.GetDZC(k);
									cnt++;
									dz += model.Grid.GetDZC(k);
								}
							}
							if (dz > 0)
								value /= dz;
						}
						else // Bottom
						{
							value = 0;
							dz = 0;
							cnt = 0;
							for (int k = 0; k < KC; k++)
							{
								if (cser.Values[i, n, k] != -999f && isLayers[k] && cnt < 1)
								{
									value = cser.Values[i, n, k];
									cnt++;
								}
							}
						}


						if (cser.Times[n] < T1)
						{
							ser.Add(T1, value);
						}
						else if (cser.Times[n] > T2)
						{
							ser.Add(T2, value);
						}
						else
						{
							ser.Add(cser.Times[n], value);
						}
					}
				}

				// Classes are numbered from 1 in the title, such as "Sediment (1), name".
				ser.Title = string.Format("{0} ({1}), {2}", title, i + 1, cser.Name);
				ser.Visible = !isTSS;
				chart.Add(ser);
			}
		}

		/// <summary>
		/// Returns the constant plotted by GetTS_Const; iParam 1 to 7 picks salinity, temperature,
		/// dye, shellfish, toxics, sediment or noncohesive. The result stays 0 when the flag
		/// checked for that iParam is off, the array is null, or the type matches neither branch.
		/// Flags gate only iParam 1 to 4.
		/// </summary>
		private static double LoadPlt_Const(Model model, BoundaryGroup group, int iParam)
		{
			double value = 0;
			if (group.Type > BoundaryType.QSER_OP_FLO_HDN &&
				group.Type < BoundaryType.OP_STG_TIME)
			{
				if (iParam == 1 && model.IsSalinityOn)
				{
					if (group.SAL != null)
						value = (group.SAL[0] + group.SAL[1]) / 2.0f;
				}
				else if (iParam == 2 && model.IsTemperatureOn)
				{
					if (group.TEM != null)
						value = (group.TEM[0] + group.TEM[1]) / 2.0f;
				}
				else if (iParam == 3 && model.IsDyeOn)
				{
					if (group.DYE != null)
					{
						// Multi-class constituents average each class's pair, then the classes:
						// NDYE 2 with pairs (1, 3) and (5, 7) gives (2 + 6) / 2 = 4. With a class
						// count of 0 the division is 0 / 0 and yields NaN.
						for (int n = 0; n < model.NDYE; n++)
							value += (group.DYE[0, n] + group.DYE[1, n]) / 2.0f;
						value /= model.NDYE;
					}
				}
				else if (iParam == 4 && model.IsShellfishOn)
				{
					if (group.SFL != null)
						value = (group.SFL[0] + group.SFL[1]) / 2.0f;
				}
				else if (iParam == 5)
				{
					if (group.TOX != null)
					{
						for (int n = 0; n < model.NTOX; n++)
							value += (group.TOX[0, n] + group.TOX[1, n]) / 2.0f;
						value /= model.NTOX;
					}
				}
				else if (iParam == 6)
				{
					if (group.SED != null)
					{
						for (int n = 0; n < model.NSED; n++)
							value += (group.SED[0, n] + group.SED[1, n]) / 2.0f;
						value /= model.NSED;
					}
				}
				else if (iParam == 7)
				{
					if (group.SND != null)
					{
						for (int n = 0; n < model.NSND; n++)
							value += (group.SND[0, n] + group.SND[1, n]) / 2.0f;
						value /= model.NSND;
					}
				}
			}
			else if (group.Type == BoundaryType.QSER_OP_FLO_HDN)
			{
				// This type always plots 0 for every constituent.
				value = 0;
			}
			else if (group.Type == BoundaryType.FLO_PRCP)
			{
				// FLO_PRCP uses only entry 0 of each array, with no averaging of a pair.
				if (iParam == 1 && model.IsSalinityOn)
				{
					if (group.SAL != null)
						value = group.SAL[0];
				}
				else if (iParam == 2 && model.IsTemperatureOn)
				{
					if (group.TEM != null)
						value = group.TEM[0];
				}
				else if (iParam == 3 && model.IsDyeOn)
				{
					if (group.DYE != null)
					{
						for (int n = 0; n < model.NDYE; n++)
							value += group.DYE[0, n];
						value /= model.NDYE;
					}
				}
				else if (iParam == 4 && model.IsShellfishOn)
				{
					if (group.SFL != null)
						value = group.SFL[0];
				}
				else if (iParam == 5)
				{
					if (group.TOX != null)
					{
						for (int n = 0; n < model.NTOX; n++)
							value += group.TOX[0, n];
						value /= model.NTOX;
					}
				}
				else if (iParam == 6)
				{
					if (group.SED != null)
					{
						for (int n = 0; n < model.NSED; n++)
							value += group.SED[0, n];
						value /= model.NSED;
					}
				}
				else if (iParam == 7)
				{
					if (group.SND != null)
					{
						for (int n = 0; n < model.NSND; n++)
							value += group.SND[0, n];
						value /= model.NSND;
					}
				}
			}

			return value;
		}

	}
}
