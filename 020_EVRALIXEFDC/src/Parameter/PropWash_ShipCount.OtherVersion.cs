/*
 * Counts, for each grid cell, how many ship tracks cross its edges with segments that pass up to
 * three filter criteria, and returns the counts as a single-value horizontal layer.
 * GetVerticallyAggregatedValues reads the ship index and the three criteria from repurposed
 * LayerOptions fields. It passes them to GetShipCount, which picks ships through GetShips and
 * fills m_values, and then writes a descriptive title into layerName. BuildLayer2DH copies that
 * title onto the layer after the base build, so the title shown is the one left by the last
 * aggregation call. Cells that are never crossed hold NaN rather than zero.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.ModelArchive.EFDC;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.UnitConversion.Acceleration;
using EVRALIX.EFDC.TreeView;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EVRALIX.EFDC.Parameter
{
	public class PropWash_ShipCount : Parameter
	{
		/// <summary>
		/// Per-cell result of the last GetShipCount call, indexed by position in cellIdx when one
		/// is given and by cell id otherwise; each call replaces the array instead of reusing it.
		/// </summary>
		protected float[] m_values;
		/// <summary>
		/// Layer title built in GetVerticallyAggregatedValues and applied in BuildLayer2DH; it
		/// stays empty until the first aggregation.
		/// </summary>
		protected string layerName = "";

		public PropWash_ShipCount(Model model)
			: base(model, EVRALIX.EFDC.Parameters.ShipCount)
		{
			Name = "Ship Position Count";
			Desc = "Ship Position Count";
			Abbr = "";

			m_NC = 1;
			m_NK = 1;
			Group = EVRALIX.EFDC.Group.PropWash;
			// Counts carry no physical unit, so both unit slots are dimensionless.
			m_units = new Units[2] { new UnitDimensionless(), new UnitDimensionless() };
			m_3D = View3DType.SurfaceShade;

			ViewOpt = VIEW_2DH | VIEW_3D;
		}

		public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
		{
			base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);
			if (layer != null)
			{ 
				// Counts are whole numbers, so the layer shows them with no decimals.
				layer.Format = "F0";
				layer.Name = layerName;
			};
		}

		/// <summary>
		/// Maps a criterion code from 1 to 11 to a display name and unit for the layer title. Any
		/// other code leaves both refs unchanged, so the caller's earlier text stays in place.
		/// </summary>
		private void GetParamName(int param, ref string name, ref string unit)
		{
			switch(param)
			{
				case 1 :
					name = "Speed";
					unit = "m/s";
					break;
				case 2 :
					name = "Absolute Speed Difference";
					unit = "m/s";
					break;
				case 3:
					name = "Relative Speed difference";
					unit = "%";
					break;
				case 4:
					name = "Draft";
					unit = "m";
					break;
				case 5:
					name = "Heading";
					unit = "deg.";
					break;
				case 6:
					name = "Heading Difference";
					unit = "deg.";
					break;
				case 7:
					name = "Course";
					unit = "deg.";
					break;
				case 8:
					name = "Course Difference";
					unit = "deg.";
					break;
				case 9:
					name = "Output frequency";
					unit = "min";
					break;
				case 10:
					name = "Applied power factor";
					unit = "fraction";
					break;
				case 11:
					name = "Acceleration";
					unit = "m/s^2";
					break;

			}
		}

		/// <summary>
		/// Maps an operator code to its symbol: 0 is "=", 1 "&lt;", 2 "&gt;", 3 "&lt;=" and 4
		/// "&gt;=". Any other code gives an empty string, so the title then shows no operator.
		/// </summary>
		private string GetOperator(int opt)
		{
			switch(opt)
			{
				case 0:
					return "=";
				case 1:
					return "<";
				case 2:
					return ">";
				case 3:
					return "<=";
				case 4:
					return ">=";
				default :
					return "";
			}
		}


		/// <summary>
		/// Returns data itself when the comparison chosen by opt holds against value, and NaN
		/// otherwise; the codes follow GetOperator and an unlisted code gives NaN. For example,
		/// data 3 and value 5 return 3 with opt 1 and NaN with opt 2.
		/// </summary>
		private float GetValue(float data, float value, int opt)
		{
			switch(opt)
			{
				case 0 :
					return data == value ? data : float.NaN;
				case 1 :
					return data < value ? data : float.NaN;
				case 2 :
					return data > value ? data : float.NaN;
				case 3 :
					return data <= value ? data : float.NaN;
				case 4 :
					return data >= value ? data : float.NaN;
				default :
					return float.NaN;
			}
		}

		/// <summary>
		/// Boolean form of GetValue with the same operator codes; an unlisted code returns false.
		/// </summary>
		private bool CheckValue(float data, float value, int opt)
		{
			switch(opt)
			{
				case 0 :
					return data == value;
				case 1 :
					return data < value;
				case 2 :
					return data > value;
				case 3 :
					return data <= value;
				case 4 :
					return data >= value;
				default :
					return false;
			}
		}

		/// <summary>
		/// An index of -1 returns every ship, active or not. Any other index keeps only ships whose
		/// active_flag is positive (null counts as 0), sorts them by their string form and returns
		/// a one-element list holding the ship at that sorted position. An index that matches no
		/// position gives null. Sorting keeps an index pointing at the same ship across calls while
		/// the ship set and their string forms stay the same.
		/// </summary>
		private List<ShipInfo> GetShips(int shipIdx)
		{
			if(shipIdx != -1)
			{ 
				List<ShipInfo> ships = m_model.PropWash.Ships.Where(s => (s.active_flag ?? 0) > 0).OrderBy(s => $"{s}").ToList();
				int i = 0;
				foreach (var ship in ships)
				{
					// The range check stops negative indices other than -1 from ever matching a
					// position.
					if(Utilities.IsBetween(shipIdx, 0, ships.Count - 1) && i == shipIdx)
					{
						List<ShipInfo> returnValue = new List<ShipInfo>();
						returnValue.Add(ship);
						return returnValue;
					}
					i++;
				}
				return null;
			}

			return m_model.PropWash.Ships;
		}

		/// <summary>
		/// Fills m_values. For each selected ship and each of its tracks, it marks every cell that
		/// any qualifying segment of the track crosses, then adds one to the count of each marked
		/// cell. A segment qualifies when all three CheckCriteria calls pass. For example, a ship
		/// with two tracks that both cross cell 7 gives cell 7 a count of 2, while one track
		/// crossing cell 7 in three separate segments adds only 1.
		/// </summary>
		private void GetShipCount(int shipIdx, int param1, int opt1, float criteria1, int param2, int opt2, float criteria2, int param3, int opt3, float criteria3, int[] cellIdx = null)
		{
			double xx = default, yy = default, aa = default, bb = default;
			int cid;

			int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
			m_values = new float[LC];
			Array.Clear(m_values, 0, LC);
			int[] count = new int[LC];
			Array.Clear(count, 0, LC);

			bool check1 = true;
			bool check2 = true;
			bool check3 = true;

			// For each ship
			List<ShipInfo> ships = GetShips(shipIdx) ?? new List<ShipInfo>();
			foreach (var ship in ships)
			{
				// For each track
				foreach (var track in ship.Tracks)
				{
					// Reset for each track so that a track adds at most one to any cell, however
					// many of its segments or of the cell's edges it crosses.
					int[] hit = new int[LC];
					for (int i1 = 0; i1 < LC; i1++)
					{ 
						hit[i1] = 0;
					}

					int n = track.track.Count;

					// Need at least two points
					if (n < 2)
						continue;

					// Use first and second points
					ShipTrackPoint spt1, spt2;
					spt2 = null;
					for (int j = 0; j < n - 1; j++)
					{
						spt1 = track.track[j];
						// This always holds inside the loop because j stops at n - 2, so spt2 is
						// always the next point.
						if(j < track.track.Count - 1)
						{ 
							spt2 = track.track[j + 1];
						}

						check1 = PropWashModel.CheckCriteria(spt1, spt2, param1, criteria1, opt1);
						check2 = PropWashModel.CheckCriteria(spt1, spt2, param2, criteria2, opt2);
						check3 = PropWashModel.CheckCriteria(spt1, spt2, param3, criteria3, opt3);

						if(check1 && check2 && check3)
						{ 
							// check if there is any overlapping between track and cell
							for (int i = 0; i < LC; i++)
							{
								cid = (cellIdx == null) ? i : cellIdx[i];
								Cell c = m_model.Grid.Cells[cid];

								for (int k = 0; k < c.Nodes.Length; k++)
								{
									// Wraps to node 0 so that the last edge closes the cell
									// polygon.
									int k1 = (k + 1) % c.Nodes.Length;

									Geometry.Intersect(spt1.x, spt1.y, spt2.x, spt2.y,
										c.Nodes[k].Item1, c.Nodes[k].Item2, c.Nodes[k1].Item1, c.Nodes[k1].Item2,
										ref xx, ref yy, ref aa, ref bb);
									// aa and bb are the crossing's fractions along the segment and
									// along the cell edge; both lying in [0,1] means the two
									// segments really meet. Only edges are tested, so a segment
									// lying wholly inside a cell without touching an edge does not
									// mark that cell.
									if (aa >=0 && aa <= 1 && bb >= 0 && bb <= 1 && hit[i] == 0)
									{ 
										count[i]++;
										hit[i] = 1;
									}	
								}
							}
						}
					}
				}
			}
			for (int i = 0; i < LC; i++)
			{
				// Zero counts become NaN so that untouched cells render as no data instead of 0.
				m_values[i] = count[i] > 0 ? count[i] : float.NaN; ;
			}
		}

		/// <summary>
		/// Repeats GetShipCount step for step, except that the list from GetShips is used as
		/// returned, with no empty list put in place of null.
		/// </summary>
		private void GetShipCount_bak(int shipIdx, int param1, int opt1, float criteria1, int param2, int opt2, float criteria2, int param3, int opt3, float criteria3, int[] cellIdx = null)
		{
			double xx = default, yy = default, aa = default, bb = default;
			int cid;

			int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
			m_values = new float[LC];
			Array.Clear(m_values, 0, LC);
			int[] count = new int[LC];
			Array.Clear(count, 0, LC);

			bool check1 = true;
			bool check2 = true;
			bool check3 = true;

			// For each ship
			List<ShipInfo> ships = GetShips(shipIdx);
			foreach (var ship in ships)
			{
				// For each track
				foreach (var track in ship.Tracks)
				{
					int[] hit = new int[LC];
					for (int i1 = 0; i1 < LC; i1++)
					{ 
						hit[i1] = 0;
					}

					int n = track.track.Count;

					// Need at least two points
					if (n < 2)
						continue;

					// Use first and second points
					ShipTrackPoint spt1, spt2;
					spt2 = null;
					for (int j = 0; j < n - 1; j++)
					{
						spt1 = track.track[j];
						if(j < track.track.Count - 1)
						{ 
							spt2 = track.track[j + 1];
						}

						check1 = PropWashModel.CheckCriteria(spt1, spt2, param1, criteria1, opt1);
						check2 = PropWashModel.CheckCriteria(spt1, spt2, param2, criteria2, opt2);
						check3 = PropWashModel.CheckCriteria(spt1, spt2, param3, criteria3, opt3);

						if(check1 && check2 && check3)
						{ 
							// check if there is any overlapping between track and cell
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
									if (aa >=0 && aa <= 1 && bb >= 0 && bb <= 1 && hit[i] == 0)
									{ 
										count[i]++;
										hit[i] = 1;
									}	
								}
							}
						}
					}
				}
			}
			for (int i = 0; i < LC; i++)
			{
				m_values[i] = count[i] > 0 ? count[i] : float.NaN; ;
			}
		}

		public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
		{		
			if (m_model.PropWash.Ships != null)
			{
				int shipIdx = (int)lyrOpts.StationId;  // Use the station id to indicate ship index. -1 for all

				// Each criterion is a triple of parameter code, operator code and threshold. This
				// first one is carried in LayerOption, ClassOption and Level, the second in
				// ToxicOption, WQOption and DOCutoff, and the third in BlockTimeId, TimeOption and
				// TimeLen.
				int column1 = lyrOpts.LayerOption;
				int column1Data = lyrOpts.ClassOption;
				float column1Value = Utilities.ParseFltSafe($"{lyrOpts.Level}");

				int column2 = lyrOpts.ToxicOption;
				int column2Data = lyrOpts.WQOption;
				float column2Value = lyrOpts.DOCutoff;

				int column3 = lyrOpts.BlockTimeId;
				int column3Data = lyrOpts.TimeOption;
				float column3Value = lyrOpts.TimeLen;

				string parName = "";
				string parUnit = "";

				// Counting runs before the title is built; the title describes only the filters
				// and does not depend on the counts.
				GetShipCount(shipIdx, column1, column1Data, column1Value, column2, column2Data, column2Value, column3, column3Data, column3Value, cellIdx);

				if(shipIdx == -1)
				{ 
					layerName = $"Ship Position Count";
				}
				else
				{
					List<ShipInfo> ship = GetShips(shipIdx);
					// If GetShips returns null, the null-conditional yields null, which
					// interpolates as empty, so the title ends in "of " with no name.
					layerName = $"Ship Position Count of {ship?[0].name}";
				}
				
				// A code of 0 adds nothing to the title. The first nonzero criterion is joined
				// with "by" and later ones with "and"; for example, codes 1 (opt 2, value 5) and 4
				// (opt 3, value 10) give "Ship Position Count by Speed > 5 m/s and Draft <= 10 m".
				if(column1 != 0)
				{
					GetParamName(column1, ref parName, ref parUnit);
					layerName = $"{layerName} by {parName} {GetOperator(column1Data)} {column1Value} {parUnit}";					
				}

				if(column2 != 0)
				{
					GetParamName(column2, ref parName, ref parUnit);
					if(column1 != 0)
					{ 
						layerName = $"{layerName} and {parName} {GetOperator(column2Data)} {column2Value} {parUnit}";	
					}
					else
					{
						layerName = $"{layerName} by {parName} {GetOperator(column2Data)} {column2Value} {parUnit}";	
					}				
				}

				if(column3 != 0)
				{
					GetParamName(column3, ref parName, ref parUnit);
					if(column1 == 0 && column2 == 0)
					{ 
						layerName = $"{layerName} by {parName} {GetOperator(column3Data)} {column3Value} {parUnit}";	
					}
					else
					{
						layerName = $"{layerName} and {parName} {GetOperator(column3Data)} {column3Value} {parUnit}";	
					}
				}

				// One value per cell, wrapped as a single-component array; when there is no ship
				// list the method returns null instead.
				return new float[1][] { m_values };
			}
			return null;
		}
	}
}
