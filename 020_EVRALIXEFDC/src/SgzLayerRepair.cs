using System;
using System.Collections.Generic;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Grid;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EFDC
{
	/// <summary>
	/// Detects and repairs two issues of sigma-zed vertical layering: isolated cells (KL below all four
	/// neighbours, i.e. holes) and thin bottom layers (the bottom cell much thinner than the layer above it).
	/// Holes are fixed first by raising the cell's bottom layer to the surrounding column, which can itself create
	/// a new thin layer, so the repair then merges thin bottom layers into the layer above and repeats the hole fix
	/// so no cell is left floating. ApplyToModel writes the result back and redistributes the boundary and initial
	/// condition data across the new layers.
	/// </summary>
	public sealed class SgzLayerRepair
	{
		/// <summary>
		/// Caps the hole-fix and merge rounds. If the layering is still changing after this many
		/// rounds, Converged stays false and the cells left over are reported as unresolved.
		/// </summary>
		public const int MaxIterations = 10;

		/// <summary>EE's default SGZ thin layer ratio, as a percent.</summary>
		public const double DefaultThinLayerRatioPercent = 20.0;

		/// <summary>The largest thin layer ratio accepted, as a percent.</summary>
		public const double MaxThinLayerRatioPercent = 50.0;

		private const string RatioSettingKey = "SgzThinLayerRatio";

		readonly Grid _grid;
		readonly VerticalGridOption _option;
		readonly int _kc;
		readonly int _maxKL;
		readonly float _ratio;
		readonly float[] _globalDzc;
		readonly int[] _cellIdx; // per-index grid cell index; null when the arrays cover cells 1:1 in order (RunOnCells)
		readonly bool _mergeThin; // false when thin layers are to be left alone: holes are still repaired

		/// <summary>The sigma-zed thin-layer ratio the user last used, as a percent - falls back to EE's 20% default.</summary>
		public static double LoadThinLayerRatioPercent()
		{
			var s = AppSettings.GetSetting(RatioSettingKey, DefaultThinLayerRatioPercent.ToString());
			// A stored value that does not parse, or lies outside 0 to 50, falls back to the 20%
			// default.
			if (!double.TryParse(s, out double v) || !IsValidRatioPercent(v))
			{
				return DefaultThinLayerRatioPercent;
			}
			return v;
		}

		/// <summary>Remembers the percent as the user's next-time default.</summary>
		public static void SaveThinLayerRatioPercent(double percent)
		{
			if (IsValidRatioPercent(percent))
			{
				AppSettings.SaveSetting(RatioSettingKey, percent.ToString());
			}
		}

		public static bool IsValidRatioPercent(double percent) =>
			percent >= 0.0 && percent <= MaxThinLayerRatioPercent;

		/// <summary>The layering styles from sigma-zed on build a depth fraction, so they accept a thin-layer ratio.</summary>
		public static bool UsesThinLayerRatio(VerticalGridOption option) => option >= VerticalGridOption.SigmaZedLayers;

		/// <summary>The deepest cell a cell's bottom layer (KL) may reach while keeping <paramref name="minimumLayers"/> active layers - i.e. EE's (KC - KMin).</summary>
		public static int MaxBottomLayer(int kc, int minimumLayers) => kc - Math.Max(minimumLayers, 1) + 1;

		/// <summary>Repaired bottom layer per cell (1-based), index-aligned to the arrays the run was built from.</summary>
		public int[] KL { get; }

		/// <summary>Repaired layer thickness fractions per cell, index-aligned to the arrays the run was built from.</summary>
		public float[][] DZC { get; }

		/// <summary>True when the last hole-fix/merge round changed nothing - the layering is valid.</summary>
		public bool Converged { get; private set; }

		/// <summary>Cells that still have a hole or a thin bottom layer after the repair.</summary>
		public List<Cell> UnresolvedCells { get; } = new List<Cell>();

		/// <summary>Cells whose bottom layer changed during the repair.</summary>
		public List<Cell> ChangedCells { get; } = new List<Cell>();

		/// <summary>Cells whose thin bottom layer was merged into the layer above.</summary>
		public HashSet<Cell> MergedThinCells { get; } = new HashSet<Cell>(EVRALIX.Common.ViewLayers.ReferenceEqualityComparer.Instance);

		/// <summary>Thin bottom layers found before repair.</summary>
		public List<Cell> ThinCells { get; } = new List<Cell>();

		/// <summary>Holes found before repair.</summary>
		public List<Cell> IsolatedCells { get; } = new List<Cell>();

		public bool HasChanges => ChangedCells.Count > 0;

		public float RatioPercent => _ratio * 100f;

		SgzLayerRepair(Grid grid, VerticalGridOption option, int kc, int minimumLayers, double ratioPercent, float[] globalDzc,
			int[] kl, float[][] dzc, int[] cellIdx, bool mergeThin)
		{
			_grid = grid;
			_option = option;
			_kc = kc;
			_maxKL = MaxBottomLayer(kc, minimumLayers);
			// Options below sigma-zed get a ratio of zero, so no cell is ever judged thin for
			// them.
			_ratio = UsesThinLayerRatio(option) ? (float)(ratioPercent / 100.0) : 0f;
			_globalDzc = globalDzc;
			_cellIdx = cellIdx;
			// Merging needs a positive ratio. With a zero ratio only holes are repaired.
			_mergeThin = mergeThin && _ratio > 0f;

			// If the two arrays differ in length, only the shorter length is used.
			var n = Math.Min(kl.Length, dzc.Length);
			KL = new int[n];
			DZC = new float[n][];
			_slot = new Dictionary<Cell, int>(n, EVRALIX.Common.ViewLayers.ReferenceEqualityComparer.Instance);
			for (var i = 0; i < n; i++)
			{
				KL[i] = kl[i];
				// Each column is copied, so the caller's arrays and the grid's cells keep the old
				// fractions until ApplyToModel assigns these copies.
				DZC[i] = dzc[i] == null ? null : (float[])dzc[i].Clone();
				var cell = CellAt(i);
				if (cell != null)
				{
					_slot[cell] = i; // lets neighbour lookups map back onto the working arrays
				}
			}
		}

		/// <summary>
		/// Repairs the supplied layering. <paramref name="cellIdx"/> maps each array index to a grid cell - pass null when
		/// the arrays run over the grid's cells 1:1 in order (as <see cref="RunOnCells"/> does).
		/// <paramref name="mergeThin"/> false leaves thin bottom layers untouched but still repairs holes.
		/// </summary>
		public static SgzLayerRepair Run(Grid grid, VerticalGridOption option, int kc, int minimumLayers, double ratioPercent,
			float[] globalDzc, int[] kl, float[][] dzc, int[] cellIdx, bool mergeThin)
		{
			var repair = new SgzLayerRepair(grid, option, kc, minimumLayers, ratioPercent, globalDzc, kl, dzc, cellIdx, mergeThin);
			// Traditional sigma or lower is not repaired at all. It reports Converged with every
			// list left empty.
			if (option > VerticalGridOption.TraditionalSigmaLayers)
			{
				repair.Execute();
			}
			else
			{
				repair.Converged = true;
			}
			return repair;
		}

		/// <summary>Repairs the grid's current SGZ layering - used when the model configuration is loaded.</summary>
		public static SgzLayerRepair RunOnCells(Grid grid, double ratioPercent, bool mergeThin)
		{
			var n = grid.LC;
			var kl = new int[n];
			var dzc = new float[n][];
			for (var i = 0; i < n; i++)
			{
				kl[i] = grid.Cells[i].KL;
				dzc[i] = grid.Cells[i].DZC;
			}
			var vertical = grid.ControlData.GridVertical;
			return Run(grid, vertical.Option, grid.KC, vertical.SigmaZed.MinimumLayers, ratioPercent, vertical.GlobalDzc, kl, dzc, null, mergeThin);
		}

		void Execute()
		{
			for (var i = 0; i < KL.Length; i++)
			{
				var cell = CellAt(i);
				if (cell == null)
				{
					continue;
				}
				if (IsHole(i))
				{
					IsolatedCells.Add(cell);
				}
				if (_ratio > 0f && IsThin(i))
				{
					ThinCells.Add(cell);
				}
			}

			// Kept so that ChangedCells lists only the cells whose final KL differs from the
			// starting KL.
			var original = (int[])KL.Clone();

			Converged = false;
			for (var iteration = 0; iteration < MaxIterations; iteration++)
			{
				// Holes are fixed before merging. A merge raises KL and can open a new hole, which
				// the next round then closes.
				var changed = FixHoles();
				if (_mergeThin)
				{
					changed |= MergeThinLayers();
				}
				if (!changed)
				{
					Converged = true;
					break;
				}
			}

			for (var i = 0; i < KL.Length; i++)
			{
				var cell = CellAt(i);
				if (cell == null)
				{
					continue;
				}
				if (KL[i] != original[i])
				{
					ChangedCells.Add(cell);
				}
				// Cells are checked again after the loop. A cell stays listed here when KMin
				// blocked its merge or when the rounds ran out.
				if (IsHole(i) || (_ratio > 0f && IsThin(i)))
				{
					UnresolvedCells.Add(cell);
				}
			}
		}

		/// <summary>Raises the bottom layer of isolated cells to the lowest bottom layer of their neighbours. Returns true if anything changed.</summary>
		bool FixHoles()
		{
			var changed = false;
			for (var i = 0; i < KL.Length; i++)
			{
				if (!IsHole(i))
				{
					continue;
				}
				var minNeighbour = MinNeighbourKL(CellAt(i));

				// Fill the bottom layer with the new layer.
				var dzc = DZC[i];
				if (dzc != null)
				{
					// The zero-based index of the new bottom layer. All fractions below it fold
					// into it, so the column total is kept. Example: with KL = 2 and a neighbour
					// minimum of 4, dzc[0], dzc[1] and dzc[2] are added onto dzc[3].
					var bottomLayer = minNeighbour - 1;
					for (var k = bottomLayer - 1; k >= 0; k--)
					{
						dzc[bottomLayer] += dzc[k];
						dzc[k] = 0f;
					}
				}

				KL[i] = minNeighbour;
				// For modified sigma-zed, the folded fractions are then replaced by ones rebuilt
				// from the global distribution.
				if (_option == VerticalGridOption.ModifiedSigmaZedLayers)
				{
					RederiveLayerFractions(i);
				}
				changed = true;
			}
			return changed;
		}

		/// <summary>
		/// Merges thin bottom layers into the layer above, as long as the raised bottom layer stays within the
		/// minimum active layers. A merge raises KL, which can open up a hole that FixHoles then re-stitches in the
		/// next round. Returns true if anything changed.
		/// </summary>
		bool MergeThinLayers()
		{
			var changed = false;
			for (var i = 0; i < KL.Length; i++)
			{
				// A merge that would push KL past _maxKL is skipped. That cell stays thin and ends
				// up in UnresolvedCells.
				if (!IsThin(i) || KL[i] + 1 > _maxKL)
				{
					continue;
				}
				var prevLayer = KL[i] - 1;
				KL[i]++;
				// IsThin has already ensured that DZC[i] is present and holds kc layers. The
				// bottom fraction folds into the layer above, so the total is kept.
				DZC[i][prevLayer + 1] += DZC[i][prevLayer];
				DZC[i][prevLayer] = 0f;
				MergedThinCells.Add(CellAt(i));
				changed = true;
			}
			return changed;
		}

		bool IsHole(int i)
		{
			var cell = CellAt(i);
			return cell != null && KL[i] < MinNeighbourKL(cell);
		}

		bool IsThin(int i)
		{
			var layer = DZC[i];
			if (CellAt(i) == null || layer == null || layer.Length < _kc)
			{
				return false;
			}
			var prev = KL[i] - 1;
			// KL is 1-based, so prev is the zero-based bottom layer. A bottom layer that is
			// already the top layer has nothing above it to compare with.
			if (prev < 0 || prev + 1 >= _kc)
			{
				return false;
			}
			return Grid.IsThinBottomLayer(layer[prev], layer[prev + 1], _ratio);
		}

		int MinNeighbourKL(Cell cell)
		{
			// Starting at _kc means a hole is never raised above the top layer, even when every
			// neighbour is off the grid.
			var min = _kc;
			min = Math.Min(min, NeighbourKL(cell.North));
			min = Math.Min(min, NeighbourKL(cell.South));
			min = Math.Min(min, NeighbourKL(cell.East));
			min = Math.Min(min, NeighbourKL(cell.West));
			return min;
		}

		/// <summary>A neighbour off the grid, or one that is not part of the repaired set, cannot float this cell.</summary>
		int NeighbourKL(Cell neighbour)
		{
			if (neighbour == null)
			{
				return int.MaxValue;
			}
			// Neighbours that are in the working set give their current working KL, so raises made
			// earlier in the same round count straight away.
			return _slot.TryGetValue(neighbour, out var i) ? KL[i] : neighbour.KL;
		}

		readonly Dictionary<Cell, int> _slot;

		/// <summary>
		/// A cell whose bottom layer was raised has fewer active layers, so its fractions are rebuilt from the global
		/// distribution of the layers from its bottom layer up.
		/// </summary>
		void RederiveLayerFractions(int i)
		{
			if (_globalDzc == null || DZC[i] == null)
			{
				return;
			}
			float sum = 0f;
			// Example: global fractions 0.1, 0.2, 0.3, 0.4 with kc = 4 and KL = 3 give a sum of
			// 0.7. The new fractions are 0, 0, 0.429 and 0.571.
			for (var k = KL[i] - 1; k < _kc && k < _globalDzc.Length; k++)
			{
				sum += _globalDzc[k];
			}
			// When the active layers have no global weight, the fractions are left as they are.
			if (sum <= 0f)
			{
				return;
			}
			for (var k = 0; k < _kc && k < DZC[i].Length; k++)
			{
				DZC[i][k] = k >= KL[i] - 1 && k < _globalDzc.Length ? _globalDzc[k] / sum : 0f;
			}
		}

		Cell CellAt(int i)
		{
			// A null map means that array index i is grid cell i.
			var cellIdx = _cellIdx == null ? i : _cellIdx[i];
			if (cellIdx < 0 || cellIdx >= _grid.Cells.Count)
			{
				return null;
			}
			return _grid.Cells[cellIdx];
		}

		/// <summary>Redistributes the boundary condition series, initial conditions and boundary configuration across the repaired layering, then writes it back onto the grid's cells.</summary>
		public void ApplyToModel(Model model)
		{
			var grid = model.Grid;
			var kc = grid.KC;

			// The global fractions are scaled to sum to 1. For example, 1, 1, 2 becomes 0.25,
			// 0.25, 0.5.
			var column = new float[kc];
			var sum = 0f;
			for (var level = 0; level < kc && level < _globalDzc.Length; level++)
			{
				sum += _globalDzc[level];
			}
			for (var level = 0; level < kc && level < _globalDzc.Length; level++)
			{
				column[level] = sum > 0f ? _globalDzc[level] / sum : 0f;
			}

			// These calls run while the grid's cells still hold the old KL and DZC. The new values
			// are written only afterwards.
			RedistributeLayers.RedistributeBcDataSeries(model, kc, KL, column, DZC, null);
			RedistributeLayers.RedistributeModelIC(model, kc, KL, column, DZC, null);
			RedistributeLayers.RedistributeBCconfiguration(model, kc, KL, column, DZC, null);

			// Indexes grid.Cells directly, so the arrays must run over the cells 1:1, as they do
			// from RunOnCells.
			for (var i = 0; i < KL.Length; i++)
			{
				var cell = grid.Cells[i];
				cell.KL = KL[i];
				cell.DZC = DZC[i];
			}
		}

		/// <summary>Logs the holes and thin bottom layers found before the repair.</summary>
		public void LogFindings()
		{
			if (IsolatedCells.Count > 0)
			{
				var detail = "";
				foreach (var cell in IsolatedCells)
				{
					// L is written 1-based, as ID + 1.
					detail += string.Format("\nWarning: SGZ layering may isolate cell (L, I, J, KL): {0}, {1}, {2}, {3}", cell.ID + 1, cell.Col, cell.Row, cell.KL);
				}
				LimitedLogger.Log("Warning: There are isolated cells due to SGZ layering. Please update the vertical layers options in Model Grid to remove any \"holes\" in the SGZ layering and try again:{0}", detail);
			}
			if (ThinCells.Count > 0)
			{
				var detail = "";
				foreach (var cell in ThinCells)
				{
					detail += string.Format("\nWarning: SGZ bottom layer thinner than {0:0.#}% of the layer above (L, I, J, KL): {1}, {2}, {3}, {4}",
						RatioPercent, cell.ID + 1, cell.Col, cell.Row, cell.KL);
				}
				LimitedLogger.Log("Warning: There are thin bottom layers due to SGZ layering. Please update the vertical layers options in Model Grid to merge them:{0}", detail);
			}
		}

		/// <summary>The yes/no prompt for an arriving configuration.</summary>
		public bool AskToApply(bool offerRelayering)
		{
			var hasHoles = IsolatedCells.Count > 0;
			// Counts thin layers that were actually merged, not the ones that were found. With
			// merging off, only the hole wording is shown.
			var hasThinLayers = MergedThinCells.Count > 0;
			var defaultCondition = string.Format("thin bottom layers (thinner than {0:0.#}% of the layer above)", RatioPercent);
			string message;
			string title;
			if (hasHoles && hasThinLayers)
			{
				title = "Sigma-Z layering issues";
				message = "This model uses Sigma-Zed vertical layers and has isolated cells (i.e. holes) and " + defaultCondition + ". "
					+ "\n\nEE can correct the warnings by changing the vertical layering of these cells. " +
					"\n\n";
			}
			else if (hasThinLayers)
			{
				title = "Thin Sigma-Z bottom layers";
				message = "This model uses Sigma-Zed vertical layers and has " + defaultCondition + ". "
					+ "\n\nEE can correct the warnings by merging each thin bottom layer into the layer above. " +
					"\n\n";
			}
			else
			{
				title = "Isolated Sigma-Z cells";
				message = "This model uses Sigma-Zed vertical layers and has isolated cells (i.e. holes). "
					+ "\n\nEE can correct the warnings by changing vertical layering of the isolated cells. " +
					"\n\n";
			}
			if (offerRelayering)
			{
				message += "If you choose not to fix the issue now, relayer the model in the Vertical Layers tab of the Model Grid form (Domain > Layers). " +
				           "\n\n";
			}
			message += hasHoles && hasThinLayers
				? "Do you want EE to fix them now?"
				: hasThinLayers
					? "Do you want EE to fix the thin bottom layers now?"
					: "Do you want EE to fix the isolated cells now?";

			return DialogService.Show(message, title, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes;
		}

		/// <summary>Tells the user which cells could not be fixed and why.</summary>
		public void ReportUnresolved()
		{
			if (UnresolvedCells.Count == 0)
			{
				return;
			}

			var detail = "";
			foreach (var cell in UnresolvedCells)
			{
				// Shows the repaired KL from the working arrays.
				detail += string.Format("\nWarning: SGZ layering could not be fixed for cell (L, I, J, KL): {0}, {1}, {2}, {3}", cell.ID + 1, cell.Col, cell.Row, KL[_slot[cell]]);
			}
			// If the rounds converged yet cells remain, their merges were blocked by KMin.
			// Otherwise the round limit was reached.
			var why = Converged
				? "their bottom layer cannot be merged without going below the minimum active layers (KMin)"
				: string.Format("the repair was still changing layers after {0} passes", MaxIterations);

			LimitedLogger.Log("Warning: {0} SGZ cells could not be fixed because {1}:{2}", UnresolvedCells.Count, why, detail);
			DialogService.Show(
				string.Format("EE fixed the isolated cells and thin bottom layers it could. \n\n{0} cell(s) could not be fixed because {1}. See the Work Log for the list.",
					UnresolvedCells.Count, why),
				"Sigma-Z layering",
				System.Windows.Forms.MessageBoxButtons.OK,
				System.Windows.Forms.MessageBoxIcon.Information
			);
		}

		/// <summary>
		/// The model-configuration load path: repair an arriving SGZ layering against the thin-layer ratio last used, ask before changing anything, and
		/// redistribute the boundary and initial condition data.
		/// </summary>
		public static void ReviewAfterLoad(Model model)
		{
			var grid = model?.Grid;
			if (grid == null || grid.ControlData.GridVertical.Option <= VerticalGridOption.TraditionalSigmaLayers)
			{
				return;
			}

			// A ratio of zero still repairs holes - only the thin layers are left as they are.
			var ratioPercent = LoadThinLayerRatioPercent();
			// Thin layers are merged only when the ratio is above zero.
			var repair = RunOnCells(grid, ratioPercent, ratioPercent > 0);

			repair.LogFindings();
			// Findings are always logged. The user is asked only when some cell's KL would change.
			if (!repair.HasChanges)
			{
				return;
			}
			if (!repair.AskToApply(true))
			{
				return;
			}
			repair.ApplyToModel(model);
			repair.ReportUnresolved();
		}
	}
}
