using System;
using System.Collections.Generic;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EE;
using EVRALIX.EFDC.Parameter;

namespace EVRALIX.EE
{
	/// <summary>
	/// Boundary load and mass balance reconstructed from EE_BC.OUT — the simulated flux through
	/// every boundary cell at every snapshot the model wrote.
	///
	/// A layer moving water into the model carries the group's inflow constant plus the matching
	/// inp series column; a layer moving water out carries the simulated cell concentration.
	/// </summary>
	internal static class BcOutMassBalance
	{
		/// <summary>
		/// Cell-summed load per EE_BC.OUT snapshot, plus the reconciliation totals, for a list of
		/// boundary groups. parId selects the parameter; water volume flux needs none. Null when
		/// no output file was loaded or when no group returned a flux series. progress, when
		/// given, is reported three times per boundary group.
		/// </summary>
		public static Result Compute(Model model, Parameters parId, int clsId, IEnumerable<BoundaryGroupBase> groups, double time1, double time2, ProgressReporter progress = null)
		{
			if (model == null || groups == null)
				return null;

			var outFile = model.Results.OutputBC;
			if (outFile == null || !model.Results.IsOutputBcReady)
				return null;

			// Water volume flux needs no parameter; everything else needs the loading record.
			var par = parId == Parameters.BC_WATER_VOLUME ? null : model.GetParameter(parId);

			Result total = null;
			double[] times = null;
			float[] rates = null;
			// Materialises groups once, because they are both counted and enumerated.
			var groupList = groups as BoundaryGroupBase[] ?? groups.ToArray();
			// Three progress ticks per group: flux read, concentrations ready, sums folded in.
			int total_ticks = Math.Max(1, groupList.Length) * 3;
			int tick = 0;
			// One shared-cell claim per run: a cell two groups both touch is credited to the
			// first group that claims it.
			var claims = new BcCellClaims();

			// The file is closed afterwards only if it was opened here.
			bool wasOpen = outFile.IsOpened;
			if (!wasOpen)
				outFile.Open();
			try
			{
				foreach (var group in groupList)
				{
					// One boundary group at a time: read its series, fold it into the totals,
					// move on to the next. Only one group's cell values are in memory at once.
					BcFluxSeries fs = outFile.ReadFluxSeries(group, time1, time2, progress, claims);

					if (progress != null && !progress.Report(++tick, total_ticks))
						break;
					if (fs == null || fs.Count < 1)
					{
						// Skip the two remaining ticks of this group.
						tick += 2;
						continue;
					}

					ConcentrationLookup lookup = par == null ? null : new ConcentrationLookup(model, group, par, clsId, fs, progress);
					Func<int, int, int, double> weight = lookup == null ? null : lookup.At;

					if (progress != null && !progress.Report(++tick, total_ticks))
						break;

					if (total == null)
						total = new Result();
					total.Total += fs.Volume(weight);
					var inOut = fs.InOutVolume(weight);
					total.InOut[0] += inOut[0];
					total.InOut[1] += inOut[1];
					var groupRates = GroupRates(fs, weight);
					// The first group with data fixes the time line. rates is that group's own
					// array, and later groups add into it in place.
					if (times == null)
					{
						times = fs.Times;
						rates = groupRates;
						// Intervals come from the first contributing group only.
						total.Intervals = fs.Intervals;
					}
					else if (times.Length == groupRates.Length)
					{
						for (int i = 0; i < rates.Length; i++)
							rates[i] += groupRates[i];
					}
					else
					{
						// One group returned a distinct compact time list, so its rate cannot be
						// lined up with the ones already summed: keep the volumes, leave the series
						// short, and say so rather than plotting a misleading load.
						LimitedLogger.Log(Constants.ErrorPrefix + "Boundary group '" + group.Name + "' returned " +
							groupRates.Length + " EE_BC.OUT snapshots against " + times.Length + " for the group before " +
							"it; its loading rate is missing from the plot. The reported totals are unaffected.");
					}

					if (progress != null && !progress.Report(++tick, total_ticks))
						break;
				}
			}
			finally
			{
				if (!wasOpen)
					outFile.Close();
			}

			if (total == null)
				return null;
			// No warning is given for water volume, because the flow itself is split correctly and
			// only concentrations differ.
			ReportSharedCells(model, claims, par);
			total.Rates = times == null ? null : new TimeSeries(times, rates);
			return total;
		}

		private static void ReportSharedCells(Model model, BcCellClaims claims, Parameter par)
		{
			if (par == null || claims == null || claims.SharedCells.Count < 1)
				return;
			var cells = new List<string>();
			foreach (int cellId in claims.SharedCells)
			{
				// Lists the first six shared cells, then a count of the rest.
				if (cells.Count >= 6)
				{
					cells.Add($"and {claims.SharedCells.Count - 6} more");
					break;
				}
				// Claims hold 0-based cell ids, while Grid.Cell takes 1-based ids.
				Cell cell = model?.Grid?.Cell(cellId + 1);
				string names = string.Join(", ", claims.GroupsOn(cellId));
				cells.Add((cell != null ? $"I={cell.Col} J={cell.Row}" : $"cell {cellId + 1}") + " (" + names + ")");
			}
			LimitedLogger.Log("Warning: EE_BC.OUT holds one flow per grid cell, not one per boundary, so the whole flow through " +
				string.Join("; ", cells) + " is credited to the first group named and carries that group's inflow concentration. Water volumes are unaffected; the " +
				par.Name + " load through those cells is only right where the groups share a concentration.");
		}

		/// <summary>
		/// One snapshot's cell-summed load, weighting every layer flux by its concentration. A null
		/// weight credits the whole flux.
		/// </summary>
		private static float[] GroupRates(BcFluxSeries fs, Func<int, int, int, double> weight)
		{
			// Water volume has no lookup, so the raw flux totals are the rate.
			if (weight == null)
				return fs.TotalRates();
			var rates = new float[fs.Count];
			for (int t = 0; t < fs.Count; t++)
			{
				double sum = 0;
				for (int c = 0; c < fs.CellCount; c++)
				{
					for (int k = 0; k < fs.Layers; k++)
					{
						double q = fs.Value(t, c, k);
						// A zero flux contributes nothing, so its weight is never looked up.
						if (q == 0)
							continue;
						double w = weight(t, c, k);
						// A NaN weight drops that layer from the sum instead of poisoning the
						// whole snapshot.
						if (!double.IsNaN(w))
							sum += q * w;
					}
				}
				rates[t] = (float)sum;
			}
			return rates;
		}

		internal sealed class Result
		{
			public TimeSeries Rates;
			public double Total;

			// Inflow and outflow totals reconstructed from the same files.
			public double[] InOut = new double[2];
			// Length of the interval ending at each snapshot's [sec].
			public double[] Intervals;
		}

		/// <summary>
		/// A layer moving water into the model carries the boundary group's inflow constant, plus
		/// the interpolated inp series column where the BC type has one; a layer moving water out
		/// carries the simulated cell concentration.
		/// </summary>
		private sealed class ConcentrationLookup
		{
			private readonly int clsId;
			private readonly BcFluxSeries fs;
			// +1 when a positive layer flux moves water into the model, -1 when a negative one does;
			// constant for the group, computed once.
			private readonly int inwardSign;
			// [cell][layer] — the group constant profile for every cell.
			private readonly double[][] constant;
			private readonly DataSeries series;
			// Simulated concentration per layer and cell at the model output times.
			private readonly float[][][] simulated;
			// Snapshot index into the simulated series, computed once per snapshot.
			private readonly int[] simIdx;

			public ConcentrationLookup(Model model, BoundaryGroupBase group, Parameter par, int clsId, BcFluxSeries fs, ProgressReporter progress = null)
			{
				this.clsId = clsId;
				this.fs = fs;
				this.inwardSign = InwardSign(group);
				this.constant = ConstantProfiles(model, group, par.ID, clsId, fs);
				this.series = InputSeries(model, group, par.ID);
				double[] simTimes;
				this.simulated = ReadSimulated(model, group, par, clsId, fs, out simTimes, progress);
				this.simIdx = MapTimes(fs.Times, simTimes);
			}

			private static int InwardSign(BoundaryGroupBase group)
			{
				if (group.Type != EFDC.BoundaryConditions.BoundaryType.Open)
					return 1;
				var open = group as OpenBcGroup;
				var face = open?.Options?.Face;
				// Open groups on a north or west face count a negative layer flux as inward. Every
				// other face, every non-open group, and an open group without options count a
				// positive flux as inward.
				return face == FaceType.North || face == FaceType.West ? -1 : 1;
			}

			/// <param name="snapshot">Index into the series' snapshot list.</param>
			/// <param name="cell">0 based cell index.</param>
			/// <param name="layer">0 based layer index.</param>
			public double At(int snapshot, int cell, int layer)
			{
				// Only flux moving into the model takes the configured boundary value. Outflow,
				// and a zero flux, fall through to the simulated concentration.
				if (fs.Value(snapshot, cell, layer) * inwardSign > 0)
				{
					// Layers below the cell's KL carry no boundary values.
					double[] profile = constant != null && cell < constant.Length ? constant[cell] : null;
					double value = profile != null && layer < profile.Length ? profile[layer] : 0;
					if (series != null)
					{
						// The series is interpolated again on every call, once per inward cell and
						// layer at this snapshot. Its column is added on top of the constant, not
						// used in place of it.
						var interpolated = series.Interpolate(fs.Times[snapshot], clsId);
						if (interpolated != null && layer < interpolated.Length)
							value += interpolated[layer];
					}
					return value;
				}
				return Simulated(snapshot, cell, layer);
			}

			private double Simulated(int snapshot, int cell, int layer)
			{
				if (simulated == null || layer >= simulated.Length || simulated[layer] == null)
					return 0;
				var profile = simulated[layer];
				if (cell >= profile.Length || profile[cell] == null)
					return 0;
				// simIdx points at the last simulated time at or before the snapshot. Past the end
				// it is clamped to the last stored value. si<0 only happens for an empty profile.
				int si = simIdx != null && snapshot < simIdx.Length ? simIdx[snapshot] : 0;
				if (si >= profile[cell].Length)
					si = profile[cell].Length - 1;
				if (si < 0)
					return 0;
				var v = profile[cell][si];
				return float.IsNaN(v) ? 0 : v;
			}

			/// <summary>
			/// The group's constant as a per-cell, per-layer profile, interpolated linearly from the
			/// bottom to the surface value across the layers from the cell's KL up. A single layer
			/// takes the mean of both.
			/// </summary>
			private static double[][] ConstantProfiles(Model model, BoundaryGroupBase group, Parameters parId, int clsId, BcFluxSeries fs)
			{
				var profiles = new double[fs.CellCount][];
				var surface = GroupConstants(group, true);
				var bottom = GroupConstants(group, false);
				double s0 = surface != null ? ConstantValue(model, surface, parId, clsId) : 0;
				// A missing bottom constant falls back to the surface value, which gives a uniform
				// profile. A missing surface constant gives 0.
				double b0 = bottom != null ? ConstantValue(model, bottom, parId, clsId) : s0;
				for (int c = 0; c < fs.CellCount; c++)
				{
					var profile = new double[Math.Max(fs.Layers, 1)];
					profiles[c] = profile;
					if (profile.Length < 2)
					{
						profile[0] = (s0 + b0) / 2;
						continue;
					}
					var cell = model.Grid.Cell(fs.CellIds[c] + 1);
					int kl = cell != null ? Math.Max(cell.KL, 1) : 1;
					// Worked example with Layers=5 and KL=2: nTrans=3, so k=1 gets b0, k=2 gets
					// b0+(s0-b0)/3, and k=4 gets s0. Layers below KL stay 0. When KL equals Layers
					// only the top layer is set, to s0. When KL exceeds Layers nothing is set.
					int nTrans = profile.Length - kl;
					for (int k = kl - 1; k < profile.Length; k++)
						profile[k] = nTrans > 0 ? b0 + (s0 - b0) * (k - kl + 1) / nTrans : s0;
				}
				return profiles;
			}

			private static TimeConstantConcentrations GroupConstants(BoundaryGroupBase group, bool surface)
			{
				switch (group)
				{
					case OpenBcGroup o:
						return surface ? o.Options?.ConstantConcentration : o.Options?.BottomConcentration;
					case PointSourceBcGroup p:
						return p.Options?.ConstantConcentration;
					case StructureBcGroup s:
						return s.Options?.ConstantConcentration;
				}
				return null;
			}

			/// <summary>
			/// Collapses a group constant to one number for the parameter. The total sediment
			/// parameter sums the cohesive and non-cohesive classes.
			/// </summary>
			private static double ConstantValue(Model model, TimeConstantConcentrations c, Parameters parId, int clsId)
			{
				double At(List<float> list, int idx) => list != null && idx >= 0 && idx < list.Count ? list[idx] : 0;
				double Sum(List<float> list, int from, int count)
				{
					double sum = 0;
					for (int i = from; list != null && i < from + count && i < list.Count; i++)
						sum += list[i];
					return sum;
				}
				switch (parId)
				{
					case Parameters.BC_SALINITY:
						return c.Salinity;
					case Parameters.BC_TEMPERATURE:
						return c.Temperature;
					case Parameters.BC_TRACERS:
						// clsId is 1-based. Class 0, or a class past the end of the list, yields
						// 0.
						return At(c.Tracers, clsId - 1);
					case Parameters.BC_SEDIMENT:
						return Sum(c.CohesiveSediment, 0, model.NSED) + Sum(c.NonCohesiveSediment, 0, model.NSND);
					case Parameters.BC_COHESIVE:
						return At(c.CohesiveSediment, clsId - 1);
					case Parameters.BC_NONCOHESIVE:
						return At(c.NonCohesiveSediment, clsId - 1);
					case Parameters.BC_CHEMFATE:
						return At(c.Chemfate, clsId - 1);
					case Parameters.BC_EUTROPHICATION:
						return At(c.Eutrophication, clsId - 1);
					case Parameters.BC_EUTRO_CARBON_DIOXIDE:
						// Sum(list, from, count) adds entries from..from+count-1 and stops early
						// at the end of the list. For example, (4, 4) adds entries 4 to 7.
						return Sum(c.Eutrophication, 0, 3);
					case Parameters.BC_EUTRO_NON_LIVING_ORGANIC_MATTER_7:
						return Sum(c.Eutrophication, 4, 4);
					case Parameters.BC_EUTRO_PHOSPHATE_PHOSPHORUS_PC:
						return Sum(c.Eutrophication, 8, 5);
				}
				// The switch runs first, so the three combined keys are never read as a single
				// index. This offset relies on the single eutrophication keys following
				// BC_EUTRO_CHLORA in the same order as the Eutrophication list.
				if (IsSingleEutrophicationParameter(parId))
					return At(c.Eutrophication, (int)parId - (int)Parameters.BC_EUTRO_CHLORA);
				return 0;
			}


			// The single eutrophication variables; the three combined keys sum their variable
			// blocks above.
			private static bool IsSingleEutrophicationParameter(Parameters parId) => parId >= Parameters.BC_EUTRO_CHLORA && parId <= Parameters.BC_EUTRO_DIATOM_SILICA;
			/// <summary>
			/// The inp series backing the parameter for the group, or null when there is none.
			/// </summary>
			private static DataSeries InputSeries(Model model, BoundaryGroupBase group, Parameters parId)
			{
				var indices = GroupSeriesIndices(group);
				if (indices == null)
					return null;
				SeriesKey key;
				List<DataSeries> series;
				switch (parId)
				{
					case Parameters.BC_SALINITY:
						key = SeriesKey.Salinity; series = model.SSER?.Cast<DataSeries>().ToList(); break;
					case Parameters.BC_TEMPERATURE:
						key = SeriesKey.Temperature; series = model.TSER?.Cast<DataSeries>().ToList(); break;
					case Parameters.BC_TRACERS:
						key = SeriesKey.Tracer; series = model.TracerModule?.DataSeries?.Cast<DataSeries>().ToList(); break;
					case Parameters.BC_COHESIVE:
						key = SeriesKey.Cohesive; series = model.SDSER?.Cast<DataSeries>().ToList(); break;
					case Parameters.BC_NONCOHESIVE:
						key = SeriesKey.NonCohesive; series = model.SNSER?.Cast<DataSeries>().ToList(); break;
					case Parameters.BC_CHEMFATE:
						key = SeriesKey.Toxic; series = model.TXSER?.Cast<DataSeries>().ToList(); break;
					default:
						return null;
				}
				// Series indices are 1-based. An index of 0, or one past the series count, means
				// no series.
				return series != null && indices.TryGetValue(key, out int idx) && idx >= 1 && idx <= series.Count
					? series[idx - 1]
					: null;
			}

			/// <summary>
			/// Which series the group points into, per series key; null when the group has none.
			/// </summary>
			private static Dictionary<SeriesKey, int> GroupSeriesIndices(BoundaryGroupBase group)
			{
				switch (group)
				{
					case OpenBcGroup o: return o.Options?.SeriesIndices;
					case PointSourceBcGroup p: return p.Options?.SeriesIndices;
					case StructureBcGroup s: return s.Options?.SeriesIndices;
				}
				return null;
			}

			/// <summary>
			/// Simulated values per layer and cell, profiles[layer][cell][k], at the model output
			/// times from the one matching the first EE_BC.OUT snapshot on; simTimes returns those
			/// times. Null when the model has no output times.
			/// </summary>
			private static float[][][] ReadSimulated(Model model, BoundaryGroupBase group, Parameter par, int clsId, BcFluxSeries fs, out double[] simTimes, ProgressReporter progress = null)
			{
				simTimes = model.GetTimes(par.ID, false, -1);
				if (simTimes == null || simTimes.Length < 1 || fs.Count < 1)
					return null;
				// BC cell index -> simulated grid cell: open boundaries read the interior cell
				// next to the boundary face.
				var cells = new int[fs.CellCount];
				// Open boundaries sample the interior cell. Other groups sample the boundary cell
				// itself.
				for (int c = 0; c < fs.CellCount; c++)
					cells[c] = InteriorCell(model, group, fs.CellIds[c]);
				// If the first snapshot time cannot be found, reading starts at output 0. last is
				// kept at or after first, so at least one output time is requested.
				int first = model.Results.FindTime(simTimes, fs.Times[0]);
				int last = model.Results.FindTime(simTimes, fs.Times[fs.Count - 1]);
				if (first < 0)
					first = 0;
				if (last < first)
					last = first;

				var profiles = new float[fs.Layers][][];
				for (int k = 0; k < fs.Layers; k++)
				{
					if (progress != null && !progress.Report())
						break;
					var req = new FieldRequest { ParameterId = par.ID, ClassOption = clsId, Vertical = VerticalMode.SpecificLayer(k + 1) };
					int toIndex = last;
					var values = par.GetTimeSeriesValues(first, ref toIndex, req, cells);
					if (values == null)
						continue;
					profiles[k] = new float[fs.CellCount][];
					for (int c = 0; c < fs.CellCount && c < values.Length; c++)
					{
						var layer = values[c];
						if (layer == null)
							continue;
						var interpolated = new float[layer.Length];
						for (int t = 0; t < layer.Length; t++)
							interpolated[t] = layer[t] != null && layer[t].Length > 0 ? layer[t][0] : float.NaN;
						profiles[k][c] = interpolated;
					}
				}
				// The simulated times are trimmed to start at first, so their indices line up with
				// the values read from first on.
				simTimes = simTimes.Skip(first).ToArray();

				return profiles;
			}

			/// <summary>For open boundaries, the cell just inside the boundary face.</summary>
			private static int InteriorCell(Model model, BoundaryGroupBase group, int cellId)
			{
				var cell = model.Grid.Cell(cellId + 1);
				if (cell == null || group.Type != EFDC.BoundaryConditions.BoundaryType.Open)
					return cellId;
				var open = group as OpenBcGroup;
				Cell inner;
				switch (open?.Options?.Face ?? FaceType.South)
				{
					case FaceType.North: inner = model.Grid.Cell(cell.Col, cell.Row - 1); break;
					case FaceType.South: inner = model.Grid.Cell(cell.Col, cell.Row + 1); break;
					case FaceType.West: inner = model.Grid.Cell(cell.Col - 1, cell.Row); break;
					case FaceType.East: inner = model.Grid.Cell(cell.Col + 1, cell.Row); break;
					default: inner = null; break;
				}
				// If there is no interior neighbour, the boundary cell itself is read.
				return inner != null ? inner.ID - 1 : cellId;
			}

			/// <summary>For each fine snapshot time, the index of the last coarse time at or before it.</summary>
			private static int[] MapTimes(double[] fine, double[] coarse)
			{
				var map = new int[fine.Length];
				if (coarse == null || coarse.Length < 1)
					return map;
				// Both time lists must be ascending, because j only moves forward. Worked example:
				// coarse {0,3600,7200} with fine {0,1800,3600,5400} gives {0,0,1,1}. Fine times
				// before coarse[0] map to 0.
				int j = 0;
				for (int i = 0; i < fine.Length; i++)
				{
					while (j + 1 < coarse.Length && coarse[j + 1] <= fine[i])
						j++;
					map[i] = j;
				}
				return map;
			}
		}
	}
}
