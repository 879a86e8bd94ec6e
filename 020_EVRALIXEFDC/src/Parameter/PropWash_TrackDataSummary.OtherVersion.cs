/*
 * Summarizes ship track data on the grid. For each cell it finds every point where a track segment
 * crosses a cell edge, interpolates a track quantity there, and reduces those samples to a mean or
 * a maximum. LayerOption picks one of six statistics: speed, course change or percent speed
 * change, each as a mean or a maximum. GetVerticallyAggregatedValues runs the matching routine to
 * fill m_values, and BuildLayer2DH sets the units and layer name for the same option. The six
 * routines share one crossing search and differ only in the sampled quantity and the reduction;
 * cells with no crossing get NaN.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.ModelArchive.EFDC;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.UnitConversion.Acceleration;
using EVRALIX.EFDC.TreeView;
using System;
using System.Linq;

namespace EVRALIX.EFDC.Parameter
{
	public class PropWash_TrackDataSummary : Parameter
	{
		/// <summary>
		/// Per-cell result of the last statistic computed, indexed by position in cellIdx when one
		/// is given; an unlisted LayerOption leaves it as the previous call left it.
		/// </summary>
		protected float[] m_values;

		public PropWash_TrackDataSummary(Model model)
			: base(model, EVRALIX.EFDC.Parameters.TrackDataSummary)
		{
			Name = "Track Data Summary";
			Desc = "Track Data Summary";
			Abbr = "";

			m_NC = 1;
			m_NK = 1;
			Group = EVRALIX.EFDC.Group.PropWash;
			m_3D = View3DType.SurfaceShade;

			ViewOpt = VIEW_2DH | VIEW_3D;
		}

		public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
		{
			// Records the option in the shared field before the base build runs.
			m_lyrOpt = lyrOpts.LayerOption;
			base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);

			if (layer == null)
			{ return; };

			// Options 0 and 1 are speeds in m/s with knots as the second unit, 2 and 3 are course
			// changes in degrees, and 4 and 5 are percent speed changes. Any other option leaves
			// the units and name as they were.
			switch (lyrOpts.LayerOption)
			{
				case 0:
					m_units = new Units[2] { new UnitSpeedMeterPerSecond(), new UnitSpeedKnot() };
					layer.Name = "Avg. Ship Speed";
					break;
				case 1:
					m_units = new Units[2] { new UnitSpeedMeterPerSecond(), new UnitSpeedKnot() };
					layer.Name = "Max. Ship Speed";
					break;
				case 2:
					m_units = new Units[2] { new UnitArcDegree(), new UnitArcDegree() };
					layer.Name = "Avg. Course Difference";
					break;
				case 3:
					m_units = new Units[2] { new UnitArcDegree(), new UnitArcDegree() };
					layer.Name = "Max. Course Difference";
					break;
				case 4:
					m_units = new Units[2] { new UnitPercent(), new UnitPercent() };
					layer.Name = "Avg. Speed Difference Fraction";
					break;
				case 5:
					m_units = new Units[2] { new UnitPercent(), new UnitPercent() };
					layer.Name = "Max. Speed Difference Fraction";
					break;
			}
		}

		public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
		{		
			if (m_model.PropWash.Ships != null)
			{
		
				// This dispatch must match the switch in BuildLayer2DH so that the values, units
				// and name describe the same statistic. Option 5 takes the maximum of the same
				// percent speed change whose mean option 4 computes.
				switch (lyrOpts.LayerOption)
				{
					case 0:
						GetMeanSpeed(cellIdx);
						break;
					case 1:
						GetMaxSpeed(cellIdx);
						break;
					case 2:
						GetMeanCourseDiff(cellIdx);
						break;
					case 3:
						GetMaxCourseDiff(cellIdx);
						break;
					case 4:
						GetMeanSpeedDiffFraction(cellIdx);
						break;
					case 5:
						GetMaxSpeedDiff(cellIdx);
						break;
				}

				return new float[1][] { m_values };
			}
			return null;
		}

		/// <summary>
		/// Mean speed at track crossings. Each crossing adds the speed interpolated between the
		/// segment's end points, and the cell value is the sum divided by the number of crossings.
		/// Every ship in the list is used, with no active filter and no criteria.
		/// </summary>
		private void GetMeanSpeed(int[] cellIdx = null)
		{
			double xx = default, yy = default, aa = default, bb = default, xval;
			int cid;

			int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
			m_values = new float[LC];
			Array.Clear(m_values, 0, LC);
			int[] count = new int[LC];
			Array.Clear(count, 0, LC);

			// For each ship
			foreach (var ship in m_model.PropWash.Ships)
			{
				// For each track
				foreach (var track in ship.Tracks)
				{
					int n = track.track.Count;
					
					// Need at least two points
					if (n < 2)
						continue;

					// check if there is any overlapping between track and cell
					for (int j = 0; j < n - 1; j++)
					{
						ShipTrackPoint spt1 = track.track[j];
						ShipTrackPoint spt2 = track.track[j + 1];

						for (int i = 0; i < LC; i++)
						{
							cid = (cellIdx == null) ? i : cellIdx[i];
							Cell c = m_model.Grid.Cells[cid];

							for (int k = 0; k < c.Nodes.Length; k++)
							{
								int k1 = (k + 1) % c.Nodes.Length;

								Geometry.Intersect(spt1.x, spt1.y, spt2.x, spt2.y,
									c.Nodes[k].Item1, c.Nodes[k].Item2, c.Nodes[k1].Item1, c.Nodes[k1].Item2,
									ref xx, ref yy, ref aa, ref bb);
								// aa is the crossing's fraction along the segment and bb its
								// fraction along the cell edge. Either value outside [0,1] means
								// the lines meet beyond one of the two segments, so that edge is
								// skipped.
								if (aa < 0 || aa > 1 || bb < 0 || bb > 1)
									continue;

								// Linear interpolation along the segment: speeds of 4 and 6 with
								// aa = 0.25 give 4.5.
								xval = spt1.s + aa * (spt2.s - spt1.s);
								m_values[i] += (float)xval;
								// Each crossed edge is one sample, so a segment that enters and
								// leaves a cell adds two samples, and a segment that ends inside a
								// cell adds one.
								count[i]++;
							}
						}

					}
				}

			}

			for (int i = 0; i < LC; i++)
			{
				m_values[i] = count[i] > 0 ? m_values[i] / count[i] : float.NaN; 
			}
		}

		/// <summary>
		/// Largest interpolated speed over all crossings of each cell, found with the same crossing
		/// search as GetMeanSpeed.
		/// </summary>
		private void GetMaxSpeed(int[] cellIdx = null)
		{
			double xx = default, yy = default, aa = default, bb = default, xval;
			int cid;

			int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
			m_values = new float[LC];
			Array.Clear(m_values, 0, LC);
			int[] count = new int[LC];
			Array.Clear(count, 0, LC);

			// For each ship
			foreach (var ship in m_model.PropWash.Ships)
			{
				// For each track
				foreach (var track in ship.Tracks)
				{
					int n = track.track.Count;

					// Need at least two points
					if (n < 2)
						continue;

					// check if there is any overlapping between track and cell
					for (int j = 0; j < n - 1; j++)
					{
						ShipTrackPoint spt1 = track.track[j];
						ShipTrackPoint spt2 = track.track[j + 1];

						for (int i = 0; i < LC; i++)
						{
							cid = (cellIdx == null) ? i : cellIdx[i];
							Cell c = m_model.Grid.Cells[cid];

							for (int k = 0; k < c.Nodes.Length; k++)
							{
								int k1 = (k + 1) % c.Nodes.Length;

								Geometry.Intersect(spt1.x, spt1.y, spt2.x, spt2.y,
									c.Nodes[k].Item1, c.Nodes[k].Item2, c.Nodes[k1].Item1, c.Nodes[k1].Item2,
									ref xx, ref yy, ref aa, ref bb);
								if (aa < 0 || aa > 1 || bb < 0 || bb > 1)
									continue;

								xval = spt1.s + aa * (spt2.s - spt1.s);
								// The running maximum starts at 0 from the cleared array, so a
								// sample replaces it only when it is larger than 0 and than every
								// earlier sample.
								if (m_values[i] < xval)
									m_values[i] = (float)xval;

								count[i]++;
							}
						}

					}
				}

			}

			for (int i = 0; i < LC; i++)
			{
				// Here count only records that at least one crossing happened, so an untouched
				// cell becomes NaN instead of 0.
				m_values[i] = count[i] > 0 ? m_values[i] : float.NaN;
			}
		}

		/// <summary>
		/// Mean change of course at crossings. Each segment first gets the absolute turn between
		/// its two points' course values, folded into the range 0 to 180. A crossing then takes a
		/// value interpolated between this segment's turn and the next segment's.
		/// </summary>
		private void GetMeanCourseDiff(int[] cellIdx = null)
		{
			double xx = default, yy = default, aa = default, bb = default, xval;
			int cid;

			int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
			m_values = new float[LC];
			Array.Clear(m_values, 0, LC);
			int[] count = new int[LC];
			Array.Clear(count, 0, LC);

			// For each ship
			foreach (var ship in m_model.PropWash.Ships)
			{
				// For each track
				foreach (var track in ship.Tracks)
				{
					int n = track.track.Count;

					// Need at least two points
					if (n < 2)
						continue;

					float[] cdiff = new float[n];
					for (int j = 0; j < n - 1; j++)
					{
						ShipTrackPoint spt1 = track.track[j];
						ShipTrackPoint spt2 = track.track[j + 1];

						cdiff[j] = Math.Abs(spt2.c - spt1.c);
						// Folding takes the short way round: courses of 350 and 10 differ by 340,
						// which becomes 20.
						cdiff[j] = cdiff[j] > 180f ? Math.Abs(360f - cdiff[j]) : cdiff[j];
					}
					// Gives the last segment a following value to interpolate towards, so cdiff[j
					// + 1] stays in range; a two-point track therefore has a constant turn along
					// its only segment.
					cdiff[n - 1] = cdiff[n - 2];

					// check if there is any overlapping between track and cell
					for (int j = 0; j < n - 1; j++)
					{
						ShipTrackPoint spt1 = track.track[j];
						ShipTrackPoint spt2 = track.track[j + 1];

						for (int i = 0; i < LC; i++)
						{
							cid = (cellIdx == null) ? i : cellIdx[i];
							Cell c = m_model.Grid.Cells[cid];

							for (int k = 0; k < c.Nodes.Length; k++)
							{
								int k1 = (k + 1) % c.Nodes.Length;

								Geometry.Intersect(spt1.x, spt1.y, spt2.x, spt2.y,
									c.Nodes[k].Item1, c.Nodes[k].Item2, c.Nodes[k1].Item1, c.Nodes[k1].Item2,
									ref xx, ref yy, ref aa, ref bb);
								if (aa < 0 || aa > 1 || bb < 0 || bb > 1)
									continue;

								// Interpolates between the turns of segments j and j + 1: turns of
								// 10 and 30 at aa = 0.5 give 20.
								xval = cdiff[j] + aa * (cdiff[j+1] - cdiff[j]);
								m_values[i] += (float)xval;
								count[i]++;
							}
						}

					}

				}

			}

			for (int i = 0; i < LC; i++)
			{
				m_values[i] = count[i] > 0 ? m_values[i] / count[i] : float.NaN;
			}
		}

		/// <summary>
		/// Maximum of the same interpolated course change that GetMeanCourseDiff averages, with the
		/// running maximum starting at 0.
		/// </summary>
		private void GetMaxCourseDiff(int[] cellIdx = null)
		{
			double xx = default, yy = default, aa = default, bb = default, xval;
			int cid;

			int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
			m_values = new float[LC];
			Array.Clear(m_values, 0, LC);
			int[] count = new int[LC];
			Array.Clear(count, 0, LC);

			// For each ship
			foreach (var ship in m_model.PropWash.Ships)
			{
				// For each track
				foreach (var track in ship.Tracks)
				{
					int n = track.track.Count;

					// Need at least two points
					if (n < 2)
						continue;

					float[] cdiff = new float[n];
					for (int j = 0; j < n - 1; j++)
					{
						ShipTrackPoint spt1 = track.track[j];
						ShipTrackPoint spt2 = track.track[j + 1];

						cdiff[j] = Math.Abs(spt2.c - spt1.c);
						cdiff[j] = cdiff[j] > 180 ? Math.Abs(360 - cdiff[j]) : cdiff[j];
					}
					cdiff[n - 1] = cdiff[n - 2];

					// check if there is any overlapping between track and cell
					for (int j = 0; j < n - 1; j++)
					{
						ShipTrackPoint spt1 = track.track[j];
						ShipTrackPoint spt2 = track.track[j + 1];

						for (int i = 0; i < LC; i++)
						{
							cid = (cellIdx == null) ? i : cellIdx[i];
							Cell c = m_model.Grid.Cells[cid];

							for (int k = 0; k < c.Nodes.Length; k++)
							{
								int k1 = (k + 1) % c.Nodes.Length;

								Geometry.Intersect(spt1.x, spt1.y, spt2.x, spt2.y,
									c.Nodes[k].Item1, c.Nodes[k].Item2, c.Nodes[k1].Item1, c.Nodes[k1].Item2,
									ref xx, ref yy, ref aa, ref bb);
								if (aa < 0 || aa > 1 || bb < 0 || bb > 1)
									continue;

								xval = cdiff[j] + aa * (cdiff[j + 1] - cdiff[j]);
								if (m_values[i] < xval)
									m_values[i] = (float)xval;

								count[i]++;
							}
						}

					}

				}

			}

			for (int i = 0; i < LC; i++)
			{
				m_values[i] = count[i] > 0 ? m_values[i] : float.NaN;
			}
		}

		/// <summary>
		/// Mean percent change of speed at crossings. Each segment's value compares its end speed
		/// with its start speed, and crossings interpolate between consecutive segments' values as
		/// in GetMeanCourseDiff.
		/// </summary>
		private void GetMeanSpeedDiffFraction(int[] cellIdx = null)
		{
			double xx = default, yy = default, aa = default, bb = default, xval;
			int cid;

			int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
			m_values = new float[LC];
			Array.Clear(m_values, 0, LC);
			int[] count = new int[LC];
			Array.Clear(count, 0, LC);

			// For each ship
			foreach (var ship in m_model.PropWash.Ships)
			{
				// For each track
				foreach (var track in ship.Tracks)
				{
					int n = track.track.Count;

					// Need at least two points
					if (n < 2)
						continue;

					float[] sdiff = new float[n];
					for (int j = 0; j < n - 1; j++)
					{
						ShipTrackPoint spt1 = track.track[j];
						ShipTrackPoint spt2 = track.track[j + 1];

						// A zero start speed has no ratio and is set to 100, or 0 when the end speed
						// is also zero; otherwise e.g. 5 to 6 m/s gives 20.
						sdiff[j] = spt1.s == 0 ? (spt2.s == 0 ? 0 : 100) : 100 * ((spt2.s - spt1.s) / spt1.s);
					}
					// Repeats the last segment's value so that interpolation on the final segment
					// has an end value.
					sdiff[n - 1] = sdiff[n - 2];

					// check if there is any overlapping between track and cell
					for (int j = 0; j < n - 1; j++)
					{
						ShipTrackPoint spt1 = track.track[j];
						ShipTrackPoint spt2 = track.track[j + 1];

						for (int i = 0; i < LC; i++)
						{
							cid = (cellIdx == null) ? i : cellIdx[i];
							Cell c = m_model.Grid.Cells[cid];

							for (int k = 0; k < c.Nodes.Length; k++)
							{
								int k1 = (k + 1) % c.Nodes.Length;

								Geometry.Intersect(spt1.x, spt1.y, spt2.x, spt2.y,
									c.Nodes[k].Item1, c.Nodes[k].Item2, c.Nodes[k1].Item1, c.Nodes[k1].Item2,
									ref xx, ref yy, ref aa, ref bb);
								if (aa < 0 || aa > 1 || bb < 0 || bb > 1)
									continue;

								// Interpolation between percent changes: 20 and -10 at aa = 0.5
								// give 5.
								xval = sdiff[j] + aa * (sdiff[j + 1] - sdiff[j]);
								m_values[i] += (float)xval;
								count[i]++;
							}
						}

					}

				}

			}

			for (int i = 0; i < LC; i++)
			{
				m_values[i] = count[i] > 0 ? m_values[i] / count[i] : float.NaN;
			}
		}

		/// <summary>
		/// Maximum of the same percent speed change that GetMeanSpeedDiffFraction averages. The
		/// running maximum starts at 0, so a cell whose samples are all negative, for instance only
		/// slowdowns, reports 0 rather than its largest negative value.
		/// </summary>
		private void GetMaxSpeedDiff(int[] cellIdx = null)
		{
			double xx = default, yy = default, aa = default, bb = default, xval;
			int cid;

			int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
			m_values = new float[LC];
			Array.Clear(m_values, 0, LC);
			int[] count = new int[LC];
			Array.Clear(count, 0, LC);

			// For each ship
			foreach (var ship in m_model.PropWash.Ships)
			{
				// For each track
				foreach (var track in ship.Tracks)
				{
					int n = track.track.Count;

					// Need at least two points
					if (n < 2)
						continue;

					float[] sdiff = new float[n];
					for (int j = 0; j < n - 1; j++)
					{
						ShipTrackPoint spt1 = track.track[j];
						ShipTrackPoint spt2 = track.track[j + 1];

						// Same zero-start-speed rule as in the mean routine.
						sdiff[j] = spt1.s == 0 ? (spt2.s == 0 ? 0 : 100) : 100 * ((spt2.s - spt1.s) / spt1.s);
					}
					sdiff[n - 1] = sdiff[n - 2];

					// check if there is any overlapping between track and cell
					for (int j = 0; j < n - 1; j++)
					{
						ShipTrackPoint spt1 = track.track[j];
						ShipTrackPoint spt2 = track.track[j + 1];

						for (int i = 0; i < LC; i++)
						{
							cid = (cellIdx == null) ? i : cellIdx[i];
							Cell c = m_model.Grid.Cells[cid];

							for (int k = 0; k < c.Nodes.Length; k++)
							{
								int k1 = (k + 1) % c.Nodes.Length;

								Geometry.Intersect(spt1.x, spt1.y, spt2.x, spt2.y,
									c.Nodes[k].Item1, c.Nodes[k].Item2, c.Nodes[k1].Item1, c.Nodes[k1].Item2,
									ref xx, ref yy, ref aa, ref bb);
								if (aa < 0 || aa > 1 || bb < 0 || bb > 1)
									continue;

								xval = sdiff[j] + aa * (sdiff[j + 1] - sdiff[j]);
								if (m_values[i] < xval)
									m_values[i] = (float)xval;

								count[i]++;
							}
						}

					}

				}

			}

			for (int i = 0; i < LC; i++)
			{
				m_values[i] = count[i] > 0 ? m_values[i] : float.NaN;
			}
		}
	}
}
