/*
 * Edits and saves the grid's MPI sub-domain decomposition in one of two layouts: structured boxes,
 * or cut lines with seeded sub-domains. Context-menu and key handlers change the cut specification
 * (seeds, cut lines, legs and sub-domains), then call CommitCutGeometry or
 * RecomputeCutDecomposition. The result kept in m_cutResult drives ownership lookups, seeding
 * checks and hover tips. Shared state ties these handlers together: m_cutMenuI/J is the cell the
 * menu opened on, m_selectedCutId and m_selectedSeed are the selection (setting one clears the
 * other), and m_cutKeyEnd is the grip the arrow keys move. On the structured side, UpdateMpiGraph
 * rebuilds grid.MpiGraph and m_domains, and both layouts are saved to decomp.jnp.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EVRALIX.EFDC;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Windows;
using EVRALIX.Data.InputDataModels.Decomposition;

namespace EVRALIX.EE
{
	public partial class frmCellMap : frmBase, EVRALIX.Interfaces.IFormInputUpdater
	{
		/// <summary>
		/// Starts a new sub-domain whose only seed is the menu's cell, then selects that seed. Its
		/// index is 0 because it is the sole seed.
		/// </summary>
		private void AddCutSeedClick(object sender, System.EventArgs e)
		{
			EVRALIX.EFDC.Cell cell = m_model.Grid.Cell(m_cutMenuI, m_cutMenuJ);
			// Refuses null, dry, already-owned or parked cells, so a new seed never lands inside a
			// sub-domain that already grew.
			if (!CanSeed(cell)) return;
			var spec = EnsureCutSpec();
			var sub = new CutSubDomain { Id = EVRALIX.EFDC.CutSeeding.NextSubdomainId(spec), Active = true,
			                             SeedCells = { new IJ(m_cutMenuI, m_cutMenuJ) } };
			sub.Name = "subdomain_" + sub.Id;
			spec.Subdomains.Add(sub);
			m_selectedSeed = new CutSeedHit(sub.Id, 0);
			// The cut selection is cleared so that only the new seed stays selected.
			m_selectedCutId = null;
			ShowSubDomains(true);
			RecomputeCutDecomposition();
		}

		/// <summary>
		/// Builds the "Merge into" submenu for the sub-domain that owns the menu's cell. Each
		/// item's Tag holds the target Id, which MergeSubdomainClick reads. For example, with
		/// active sub-domains 3, 1 and 2 and the cell owned by 2, the items are 1 then 3.
		/// </summary>
		private ToolStripMenuItem BuildMergeMenu(CutDecomposition spec, EVRALIX.EFDC.Cell cell)
		{
			var submenu = new ToolStripMenuItem("Merge into");
			CutSubDomain from = cell == null ? null : FindSubdomain(spec, OwnerOf(cell));
			if (from == null || !from.Active) { submenu.Enabled = false; return submenu; }
			var targets = new List<CutSubDomain>();
			foreach (CutSubDomain sub in spec.Subdomains)
				if (sub != null && sub.Active && sub.Id != from.Id) targets.Add(sub);
			targets.Sort((x, y) => x.Id.CompareTo(y.Id));
			foreach (CutSubDomain sub in targets)
			{
				var item = new ToolStripMenuItem(CutDecompRows.Describe(sub), null,
				                                 MergeSubdomainClick) { Tag = sub.Id };
				submenu.DropDownItems.Add(item);
			}
			// With a single active sub-domain there are no targets, so the submenu stays disabled.
			submenu.Enabled = targets.Count > 0;
			return submenu;
		}

		/// <summary>The seed under the menu's cell, if its subdomain has more than one seed to detach it from.</summary>
		private CutSeedHit? DetachableSeedUnderMenu(CutDecomposition spec)
		{
			// Looks first for a seed within 0.5 of the menu cell. Failing that, it falls back to
			// the seed whose growth reached the cell.
			CutSeedHit? seed = CutLineEditing.NearestSeed(spec, m_cutMenuI, m_cutMenuJ, 0.5);
			if (seed == null)
			{
				EVRALIX.EFDC.Cell cell = m_model.Grid.Cell(m_cutMenuI, m_cutMenuJ);
				int owner = cell == null ? 0 : OwnerOf(cell);
				int[] ofSeed = m_cutResult == null ? null : m_cutResult.SeedOfCell;
				// SeedOfCell is indexed by 1-based cell ID, so ID k reads entry k-1. The owner <=
				// 0 test comes first, so a null cell is never dereferenced.
				int index = owner <= 0 || ofSeed == null || cell.ID < 1 || cell.ID > ofSeed.Length
					? -1 : ofSeed[cell.ID - 1];
				if (index < 0) return null;
				seed = new CutSeedHit(owner, index);
			}
			CutSubDomain sub = FindSubdomain(spec, seed.Value.SubdomainId);
			// A sub-domain with one seed is not offered, because detaching that seed would leave
			// the sub-domain empty.
			return sub == null || sub.SeedCells.Count <= 1 ? null : seed;
		}

		private void MergeSubdomainClick(object sender, System.EventArgs e)
		{
			// Only menu items built by BuildMergeMenu carry an int Tag. Any other sender is
			// ignored.
			if (!(sender is ToolStripMenuItem item) || !(item.Tag is int intoId)) return;
			CutDecomposition spec = CutSpec();
			EVRALIX.EFDC.Cell cell = m_model.Grid.Cell(m_cutMenuI, m_cutMenuJ);
			CutSubDomain from = cell == null ? null : FindSubdomain(spec, OwnerOf(cell));
			CutSubDomain into = FindSubdomain(spec, intoId);
			if (from == null || into == null || from.Id == into.Id) return;
			// The source's seeds are appended to the target and the source is removed, so the
			// target regrows over both areas.
			into.SeedCells.AddRange(from.SeedCells);
			spec.Subdomains.Remove(from);
			// Drops a seed selection that points into the removed sub-domain.
			if (SelectedSubdomainId == from.Id) m_selectedSeed = null;
			ShowSubDomains(true);
			CommitCutGeometry();
		}

		/// <summary>Peel the seed under the cursor off its subdomain into a subdomain of its own.</summary>
		private void DetachCutSeedClick(object sender, System.EventArgs e)
		{
			CutDecomposition spec = CutSpec();
			CutSeedHit? hit = DetachableSeedUnderMenu(spec);
			if (hit == null) return;
			CutSubDomain from = FindSubdomain(spec, hit.Value.SubdomainId);
			// Rechecks the hit against the current seed list so that RemoveAt stays in range and
			// the source keeps at least one seed.
			if (from == null || from.SeedCells.Count < 2 || hit.Value.Index >= from.SeedCells.Count) return;
			IJ seed = from.SeedCells[hit.Value.Index];
			// The seed is moved, not copied: it leaves the old sub-domain and becomes the only
			// seed of the new one.
			from.SeedCells.RemoveAt(hit.Value.Index);
			var sub = new CutSubDomain { Id = EVRALIX.EFDC.CutSeeding.NextSubdomainId(spec), Active = true,
			                             SeedCells = { seed } };
			sub.Name = "subdomain_" + sub.Id;
			spec.Subdomains.Add(sub);
			m_selectedSeed = new CutSeedHit(sub.Id, 0);
			m_selectedCutId = null;
			ShowSubDomains(true);
			RecomputeCutDecomposition();
		}

		private void AddCutLineClick(object sender, System.EventArgs e)
		{
			// Uses EnsureCutSpec rather than CutSpec, because CutSpec can return null
			// (DeleteSelectedCutOrSeed checks for that).
			CutDecomposition spec = EnsureCutSpec();
			EVRALIX.EFDC.Grid grid = m_model.Grid;
			var cut = CutLineEditing.SouthFaceCut(m_cutMenuI, m_cutMenuJ);
			// The new cut starts on the menu cell's south face. HomeBlock picks the wet block that
			// the first leg belongs to, and SnapToBanks then adjusts the cut within that block.
			CutCellActive home = CutLineEditing.HomeBlock(cut.Segments[0], m_cutMenuI, m_cutMenuJ, CellIsWater, grid.IC, grid.JC);
			CutLineEditing.SnapToBanks(cut, spec, home, grid.IC, grid.JC);
			cut.Id = EVRALIX.EFDC.CutSeeding.NextCutId(spec);
			cut.Name = "cut_" + cut.Id;
			spec.CutLines.Add(cut);
			m_selectedCutId = cut.Id;
			m_selectedSeed = null;
			// Puts the arrow-key handle on the cut's last free end, so the keys extend the line
			// from where it was drawn.
			m_cutKeyEnd = LastFreeEnd(cut);
			ShowSubDomains(true);
			CommitCutGeometry();
		}

		/// <summary>Adds the next leg to the selected cut line.</summary>
		private void AddCutSegmentClick(object sender, System.EventArgs e)
		{
			CutLine cut = FindCut(CutSpec(), m_selectedCutId);
			if (cut == null) return;
			EVRALIX.EFDC.Grid grid = m_model.Grid;
			// Appends the next leg, then moves the key handle to the end of that new leg.
			cut.Segments.Add(CutLineEditing.NextLeg(cut, grid.IC, grid.JC));
			m_cutKeyEnd = LastFreeEnd(cut);
			CommitCutGeometry();
		}

		/// <summary>
		/// The same deletion path the Delete key uses.
		/// </summary>
		private void DeleteSelectedClick(object sender, System.EventArgs e) => DeleteSelectedCutOrSeed();

		/// <summary>The leg a delete/flip right-click landed on, by the menu's cell.</summary>
		private CutSegment SegmentUnderMenu(CutLine cut) => CutLineEditing.NearestSegment(cut, m_cutMenuI, m_cutMenuJ);

		private void DeleteCutSegmentClick(object sender, System.EventArgs e)
		{
			CutLine cut = FindCut(CutSpec(), m_selectedCutId);
			// The last remaining leg is never deleted here. Removing the whole line goes through
			// DeleteSelectedCutOrSeed instead.
			if (cut == null || cut.Segments.Count < 2) return;
			CutSegment seg = SegmentUnderMenu(cut);
			if (seg == null) return;
			RemoveCutSegment(cut, seg);
			CommitCutGeometry();
		}

		private void FlipCutClick(object sender, System.EventArgs e)
		{
			CutLine cut = FindCut(CutSpec(), m_selectedCutId);
			if (cut == null) return;
			EVRALIX.EFDC.Grid grid = m_model.Grid;
			// First tries to flip the whole cut. Only when that returns false does it flip just
			// the leg under the menu.
			if (CutLineEditing.Flip(cut, grid.IC, grid.JC))
			{
				CommitCutGeometry();
				return;
			}
			CutSegment seg = SegmentUnderMenu(cut);
			if (seg == null) return;
			CutLineEditing.Flip(seg, grid.IC, grid.JC);
			// Clearing the grip makes the next arrow key fall back to LastFreeEnd, because the old
			// grip may no longer sit on a free end.
			m_cutKeyEnd = null;
			CommitCutGeometry();
		}

		private void RenameCutClick(object sender, System.EventArgs e)
		{
			CutDecomposition spec = CutSpec();
			CutLine cut = FindCut(spec, m_selectedCutId);
			// A selected cut line takes precedence. The sub-domain is renamed only when no cut is
			// selected.
			CutSubDomain sub = cut == null ? FindSubdomain(spec, SelectedSubdomainId) : null;
			if (cut == null && sub == null) return;
			string target = cut != null ? cut.Name : sub.Name;
			var box = InputBox.Show("Name:", cut != null ? "Rename Cut Line" : "Rename Sub-domain", target ?? "");
			if (box.ReturnCode != DialogResult.OK) return;
			string name = box.Text?.Trim() ?? "";
			// A cancelled dialog or a blank or whitespace-only name leaves the current name
			// unchanged.
			if (name.Length == 0) return;
			if (cut != null) cut.Name = name; else sub.Name = name;
			RecomputeCutDecomposition();
		}

		/// <summary>
		/// Returns whether anything was deleted, which is the value HandleCutEditKey reports for
		/// Delete. A selected cut line is removed whole. For a selected seed, with seeds [A, B] and
		/// index 1, B is removed; with seeds [A], the whole sub-domain is removed.
		/// </summary>
		bool DeleteSelectedCutOrSeed()
		{
			CutDecomposition spec = CutSpec();
			if (spec == null) return false;
			CutLine cut = FindCut(spec, m_selectedCutId);
			if (cut != null)
			{
				spec.CutLines.Remove(cut);
				m_selectedCutId = null;
				m_cutKeyEnd = null;
				CommitCutGeometry();
				return true;
			}
			CutSubDomain sub = FindSubdomain(spec, SelectedSubdomainId);
			if (sub != null)
			{
				int index = m_selectedSeed.Value.Index;
				if (sub.SeedCells.Count > 1 && index < sub.SeedCells.Count)
					sub.SeedCells.RemoveAt(index);
				else
					spec.Subdomains.Remove(sub);
				m_selectedSeed = null;
				RecomputeCutDecomposition();
				return true;
			}
			return false;
		}

		/// <summary>The drawn end the key handle rests on — where the last leg ended.</summary>
		CutGrip? LastFreeEnd(CutLine cut)
		{
			// FreeEnds is ordered so that its last entry is where the most recent leg ended. With
			// no free ends the result is null.
			if (cut == null) return null;
			var ends = CutLineEditing.FreeEnds(cut);
			return ends.Count == 0 ? (CutGrip?)null : ends[ends.Count - 1];
		}

		/// <summary>
		/// Keys a cut line is edited with: Del drops the selection, Esc deselects, and the arrows
		/// move the handle's free end.
		/// </summary>
		bool HandleCutEditKey(Keys keyData)
		{
			// Delete and Escape are checked before looking up a cut, so they also work when a seed
			// is selected.
			if (keyData == Keys.Delete) return DeleteSelectedCutOrSeed();
			if (keyData == Keys.Escape) return ClearCutSelection();
			CutLine cut = FindCut(CutSpec(), m_selectedCutId);
			if (cut == null) return false;
			// Picks the grip lazily, so a cleared m_cutKeyEnd resumes at the last free end.
			if (m_cutKeyEnd == null) m_cutKeyEnd = LastFreeEnd(cut);
			if (m_cutKeyEnd == null) return false;
			CutGrip grip = m_cutKeyEnd.Value;
			// Left/right run along a horizontal leg, up/down along a vertical one.
			bool horizontal = grip.Segment.Orientation == FaceOrientation.Horizontal;
			int direction;
			switch (keyData)
			{
				case Keys.Left:  direction = horizontal ? -1 : 0; break;
				case Keys.Right: direction = horizontal ?  1 : 0; break;
				case Keys.Down:  direction = horizontal ?  0 : -1; break;
				case Keys.Up:    direction = horizontal ?  0 :  1; break;
				default: return false;
			}
			// An arrow across the leg's axis still returns true, so the key is swallowed but
			// nothing moves. For example, Up on a horizontal leg gives 0, while Right gives +1.
			if (direction == 0) return true;  // handled, just not this way round
			EVRALIX.EFDC.Grid grid = m_model.Grid;
			CutCellActive wet = CutLineEditing.HomeBlock(grip, CellIsWater, grid.IC, grid.JC);
			// The end is nudged one step within the wet block around the grip.
			CutEnd moved = CutLineEditing.Nudge(grip.Segment, grip.End, direction, grid.IC, grid.JC, CutSpec(), wet);
			// The grip is rebuilt with the moved end so that the next key press continues from the
			// new position.
			m_cutKeyEnd = new CutGrip(grip.Segment, moved);
			CommitCutGeometry();
			return true;
		}

		void btnCutSettings_Click(object sender, System.EventArgs e)
		{
			// Only one settings dialog exists at a time, and a second click just brings it
			// forward. Opening it also switches the method to cut lines.
			if (m_cutDialog != null) { m_cutDialog.Activate(); return; }
			SetDecompositionMethod(DecompositionMethod.CutLines);
			EnsureCutSpec();
			var dialog = new frmCutDecomp(m_model);
			dialog.Changed += CutDialogChanged;
			dialog.FormClosed += CutDialogClosed;
			m_cutDialog = dialog;
			dialog.Show(this);
			// The dialog is shown first and then filled with the current result.
			dialog.ShowResult(m_cutResult);
		}

		void CutDialogChanged(object sender, CutDecompChangedEventArgs e)
		{
			// A Write action saves to disk. Every other action only commits the geometry.
			if (e.Action == CutDecompAction.Write) SaveCutDecomposition(m_model.Grid);
			else CommitCutGeometry();
		}

		void CutDialogClosed(object sender, FormClosedEventArgs e)
		{
			// Unhooks both handlers and clears the field so the next click builds a fresh dialog.
			if (m_cutDialog == null) return;
			m_cutDialog.Changed -= CutDialogChanged;
			m_cutDialog.FormClosed -= CutDialogClosed;
			m_cutDialog = null;
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// The cut dialog is closed and structured edits are committed before the base close
			// runs.
			if (m_cutDialog != null) m_cutDialog.Close();
			CommitSubDomainEdits();
			base.OnFormClosed(e);
		}

		/// <summary>
		/// Feed the subdomains this form has been editing back into the grid's sub-domain
		/// topology, so they survive closing the form.
		/// </summary>
		private void CommitSubDomainEdits()
		{
			// Does nothing under cut lines or when no structured sub-domains were edited.
			// Otherwise it reuses the existing topology, or creates one if there is none.
			if (m_model == null || this.UsesCutLines || m_domains.Count == 0) return;
			EVRALIX.EFDC.Grid grid = m_model.Grid;
			EVRALIX.EFDC.SubDomainTopology sub = grid.MpiGraph ?? new EVRALIX.EFDC.SubDomainTopology(grid);
			sub.UpdateSubDomains(m_domains);
			grid.MpiGraph = sub;
		}

		void mniMethodStructured_Click(object sender, System.EventArgs e) => SetDecompositionMethod(DecompositionMethod.Structured);

		void mniMethodCutLines_Click(object sender, System.EventArgs e) => SetDecompositionMethod(DecompositionMethod.CutLines);

		void SetDecompositionMethod(EVRALIX.Data.InputDataModels.Decomposition.DecompositionMethod method)
		{
			EVRALIX.EFDC.Grid grid = m_model.Grid;
			// A missing decomposition is created before its method is compared.
			if (grid.Decomp == null) grid.Decomp = new EVRALIX.EFDC.Decomposition(grid);
			if (grid.Decomp.Method == method) { SyncMethodButton(); return; }

			// Whichever picking mode is active belongs to the layout being left behind.
			if (m_active_mode == MouseMode.GridSelRectangle ||
				m_active_mode == MouseMode.SubDomainSelRectangle ||
				m_active_mode == MouseMode.DomainCutLine)
			{
				// Any rectangle or cut-line picking mode is dropped back to Zoom with the tool
				// buttons unchecked.
				m_toolStrips.ResetCheckedButtons();
				this.ChangeMouseModeState(MouseMode.Zoom);
			}

			if (method == DecompositionMethod.CutLines)
			{
				EnsureCutSpec();
				// Index 2 of cbxView is the footprint view, which the inline comment labels.
				cbxView.SelectedIndex = 2;   // Footprint
				ShowSubDomains(true);
				CommitCutGeometry();
			}
			else
			{
				// Back to the box grid — rebuild the structured layout it describes.
				grid.Decomp.Method = DecompositionMethod.Structured;
				// ND becomes the count of positive Flags, or 1 when Flags is null or empty. For
				// example, Flags {1, 0, 2} gives ND 2.
				grid.Decomp.ND = grid.Decomp.Flags != null && grid.Decomp.Flags.Count > 0
					? grid.Decomp.Flags.FindAll(v => v > 0).Count : 1;
				RecomputeCutDecomposition();
				UpdateMpiGraph();
			}
			SyncMethodButton();
		}

		void SyncMethodButton()
		{
			// The structured-only buttons and the cut-line buttons are enabled exclusively of each
			// other.
			bool cut = this.UsesCutLines;
			ddbMethod.Text = cut ? "Method: Cut Lines" : "Method: Structured";
			this.mniMethodStructured.Checked = !cut;
			this.mniMethodCutLines.Checked = cut;
			this.btnDecomp.Enabled = !cut;
			this.btnWorkDecomp.Enabled = !cut;
			this.btnEdit.Enabled = !cut;
			this.btnCutLines.Enabled = cut;
			this.btnDrawCutLine.Enabled = cut;
			this.btnCutSettings.Enabled = cut;
		}

		/// <summary>Sub-domain a cell was grown into, 0 if none or cut-lines off.</summary>
		int OwnerOf(EVRALIX.EFDC.Cell cell)
		{
			// Cell IDs are 1-based. An ID outside DomainOfCell, or no result yet, counts as
			// unowned (0).
			if (m_cutResult == null) return 0;
			int[] domainOfCell = m_cutResult.DomainOfCell;
			if (cell.ID < 1 || cell.ID > domainOfCell.Length) return 0;
			return domainOfCell[cell.ID - 1];
		}

		bool IsParked(EVRALIX.EFDC.Cell cell)
		{
			if (m_cutResult == null) return false;
			// Only orphan regions with ParkedBy set count. BinarySearch assumes each region's
			// Cells is sorted ascending.
			foreach (OrphanRegion region in m_cutResult.Orphans)
				if (region.ParkedBy.HasValue && System.Array.BinarySearch(region.Cells, cell.ID) >= 0)
					return true;
			return false;
		}

		/// <summary>A seed must land on free water — nothing in a sub-domain, nothing on dry land.</summary>
		bool CanSeed(EVRALIX.EFDC.Cell cell)
		{
			return cell != null && cell.IsActive && OwnerOf(cell) == 0 && !IsParked(cell);
		}

		/// <summary>
		/// Save the cut-line decomposition to <c>decomp.jnp</c>, written directly rather than
		/// going through <see cref="EVRALIX.EFDC.Decomposition.UpdateGrid"/>.
		/// </summary>
		void SaveCutDecomposition(EVRALIX.EFDC.Grid grid)
		{
			// Commits first so that the error check and the file reflect the current geometry.
			CommitCutGeometry();
			if (m_cutResult == null) return;
			string error = CutDecompRows.ErrorList(m_cutResult);
			// Errors do not block the save: the user can confirm and write a layout that cannot
			// run.
			if (error.Length > 0)
			{
				var ask = DialogService.Show(
					$"The cut-line decomposition cannot be run as it stands:\n\n{error}\n\nDo you want to save it anyway?",
					"MPI Sub-domain Error", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
				if (ask != DialogResult.OK) return;
			}

			string fileName = System.IO.Path.Combine(m_model.WorkPath, "decomp.jnp");
			EVRALIX.EFDC.DecompInput.SaveJSON(grid.Decomp, grid.MpiGraph, fileName);
			DialogService.Show($"Information for MPI Sub-domain Decomposition has been saved to:\n{fileName}",
							   "Save MPI Sub-domains", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
		
		void UpdateSubDomainHover(System.Windows.Forms.MouseEventArgs e, EVRALIX.Common.Geometry.Point3D pt)
		{
			// Ignore moves that leave the cursor where it was.
			if (e.Location == m_lastHoverScreenPoint)
				return;

			m_lastHoverScreenPoint = e.Location;
			m_lastHoverWorldPoint = pt;
			// Every real move hides the tip and restarts the timer, so a tip appears only once the
			// cursor has rested.
			m_subDomainTip.Hide(glControl1);
			bool suppress = e.Button != MouseButtons.None || m_view.DragRectangleScreen() != null;
			m_subDomainHoverTimer.Stop();
			if (suppress || !toolStripContainer1.LeftToolStripPanelVisible)
				return;
			m_subDomainHoverTimer.Start();
		}

		/// <summary>
		/// Shows the name, id and counts of the subdomain under the cursor.
		/// </summary>
		void SubDomainHoverTick(object sender, System.EventArgs e)
		{
			// The timer fires once per rest. Buttons, a drag rectangle and panel visibility are
			// checked again because they may have changed while waiting.
			m_subDomainHoverTimer.Stop();
			if (Control.MouseButtons != MouseButtons.None || m_view.DragRectangleScreen() != null || !toolStripContainer1.LeftToolStripPanelVisible)
				return;
			CutDecomposition spec = CutSpec();
			// Uses the world point stored on the last move, looked up on the selected cell-map
			// layer.
			EVRALIX.EFDC.Cell cell = spec != null && layerControl1.SelectedLayer is EVRALIX.EFDC.CellMap map
				? map.GetGridCellAtPoint(m_lastHoverWorldPoint, 0f) as EVRALIX.EFDC.Cell : null;
			int owner = cell == null ? 0 : OwnerOf(cell);
			// No tip is shown over unowned water or dry land.
			if (owner == 0) return;
			string text = CutDecompRows.HoverText(FindSubdomain(spec, owner), FindSubdomainStats(owner));
			m_subDomainTip.Show(text, glControl1, m_lastHoverScreenPoint.X + LegendRowH, m_lastHoverScreenPoint.Y + LegendRowH, SubDomainHoverShowMs);
		}

		CutSubDomainStats FindSubdomainStats(int id)
		{
			if (m_cutResult == null) return null;
			// Linear search by Id. The result is null when there is no result yet or the Id is
			// missing.
			foreach (CutSubDomainStats stats in m_cutResult.Subdomains)
				if (stats != null && stats.Id == id) return stats;
			return null;
		}

		void HideSubDomainHover()
		{
			m_subDomainHoverTimer.Stop();
			m_subDomainTip.Hide(glControl1);
		}

		void btnDecomp_Click(object sender, System.EventArgs e)
		{
			frmDecomp dlg = new frmDecomp(m_model);
			// The graph is rebuilt only when the dialog returns OK.
			if(dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				UpdateMpiGraph();
			}
		}

		void btnWorkDecomp_Click(object sender, System.EventArgs e)
		{
			EVRALIX.EFDC.Grid grid = m_model.Grid;
			// A product NH × NV below 1 means no box layout exists to rebalance.
			if (grid.Decomp == null || grid.Decomp.NH * grid.Decomp.NV < 1)
			{
				DialogService.Show("No MPI sub-domain layout has been defined yet.\nUse Cartesian Domains to set the number of sub-domains first.",
								   "Balance by Work", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			this.Cursor = Cursors.WaitCursor;
			bool ok;
			try
			{
				ok = EVRALIX.EFDC.MPI_WorkBalance.Decompose(m_model, grid.Decomp);
			}
			finally
			{
				// The cursor is restored even if Decompose throws.
				this.Cursor = Cursors.Default;
			}

			if (!ok)
			{
				DialogService.Show("The sub-domains could not be balanced by work.\n\n" +
								   "This needs a one-dimensional layout — a row or a column of sub-domains — " +
								   "with at least 5 active cells each.",
								   "Balance by Work", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// Rebuild the topology from the new boundaries and show the result.
			grid.Decomp.UpdateGrid();
			UpdateMpiGraph();
			ShowSubDomains(true);
		}

		void UpdateMpiGraph()
		{
			EVRALIX.EFDC.Grid grid = m_model.Grid;
			// The selection is cleared before m_domains is replaced, so it never refers to old
			// nodes.
			ClearSubDomainSelection();
			grid.MpiGraph = grid.GetDcompSubDomains(grid.Decomp);

			m_domains.Clear();
			// m_domains is refilled from the new topology's nodes. Later edits are folded back
			// through UpdateSubDomains.
			m_domains.AddRange(grid.MpiGraph.nodes);

			// Called with null arguments just to redraw the current view.
			cbxView_SelectedIndexChanged(null, null);
			ShowDecompChecks();
		}

		void btnLoadDecomp_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.OpenFileDialog lOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
			lOpenFileDialog.Filter = "Decomp files|decomp.*;*.jnp|All files|*.*";
			if (lOpenFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				// A decomposition is created if absent, so LoadJSON has something to fill.
				if (m_model.Grid.Decomp == null)
					m_model.Grid.Decomp = new EVRALIX.EFDC.Decomposition(m_model.Grid);

				if (m_model.Grid.Decomp.LoadJSON(lOpenFileDialog.FileName))
				{
					// On success, the graph, the cut result and the method buttons are all
					// refreshed, because the file may hold either method.
					UpdateMpiGraph();
					RecomputeCutDecomposition();
					SyncMethodButton();
				}
			}
		}
		
		void btnSaveDecomp_Click(object sender, System.EventArgs e)
		{
			EVRALIX.EFDC.Decomposition decomp = m_model.Grid.Decomp;
			// Cut-line layouts take their own save path and skip the structured checks below.
			if (decomp != null && decomp.Method == DecompositionMethod.CutLines)
			{
				SaveCutDecomposition(m_model.Grid);
				return;
			}
			if (!this.CheckSubDomainIntersects())
			{
				DialogService.Show("Intersected sub-domains are not allowed.\n" + "Please fix the intersecting sub-domains!",
					"MPI Sub-domain Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			int totalCells = this.SubDomainTotalCells();
			// A cell count that differs from LC only warns. Cancelling aborts the save.
			if (totalCells != m_model.Grid.LC &&
				DialogService.Show(
					string.Format("Number of cells in sub-domains {0} is different with the total grid cells {1}.\nDo you want to continue?",
					totalCells, m_model.Grid.LC),
					"MPI Sub-domain Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
			{
				return;
			}

			EVRALIX.EFDC.Grid grid = m_model.Grid;
			EVRALIX.EFDC.SubDomainTopology sub = grid.MpiGraph ?? new EVRALIX.EFDC.SubDomainTopology(grid);
			// The edited m_domains are folded into the topology before it is written.
			sub.UpdateSubDomains(m_domains);
			grid.MpiGraph = sub;
			
			string fileName = System.IO.Path.Combine(m_model.WorkPath, "decomp.jnp");
			EVRALIX.EFDC.DecompInput.SaveJSON(grid.Decomp, grid.MpiGraph, fileName);
			DialogService.Show("Information for MPI Sub-domain Decomposition has been saved to:\n" + fileName,
				"Save MPI Sub-domains", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// Clean up any unmanaged resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// m_view and the components are disposed only on an explicit Dispose, not from a
			// finalizer.
			if( disposing )
			{
				m_view?.Dispose();
				if (components != null) components.Dispose();
			}
			base.Dispose( disposing );
		}
	}
}
