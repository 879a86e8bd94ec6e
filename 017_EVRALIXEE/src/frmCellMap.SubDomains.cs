using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Decomposition;
using EVRALIX.EFDC;
using EVRALIX.Interfaces;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Styles;
using PenStyle = EVRALIX.Visualization.Styles.PenStyle;

namespace EVRALIX.EE
{

  public partial class frmCellMap : frmBase, IFormInputUpdater
  {
    private static readonly Color CutWarningColor = Color.Firebrick;

    /// <summary>
    /// Moves the divider between neighbouring blocks from column or row `at` to `to`. I2 and J2 are
    /// inclusive. With at = 10 and to = 12, a block ending at 9 now ends at 11, and a block
    /// starting at 10 now starts at 12. Each block has at most one edge moved.
    /// </summary>
    private void MoveDivider(int at, int to, bool alongI)
    {
      foreach (SubDomain sd in m_domains)
      {
        if (alongI)
        {
          if (sd.I2 == at - 1) sd.I2 = to - 1;       // its right edge left the divider
          else if (sd.I1 == at) sd.I1 = to;          // its left edge is on the divider
        }
        else
        {
          if (sd.J2 == at - 1) sd.J2 = to - 1;
          else if (sd.J1 == at) sd.J1 = to;
        }
      }
    }

    private void UpdateCellDomains()
    {
      Grid g = this.m_model.Grid;
      for (int i = 0; i < m_domains.Count; i++)
        m_domains[i].Count = 0;
      for (int J = 1; J <= g.JC; ++J)
      {
        for (int I = 1; I <= g.IC; ++I)
        {
          Cell c = g.Cell(I, J);

          if (c == null)
            continue;

          // Every non-null cell is reset, active or not, so a cell outside all blocks ends at 0.
          c.Domain = 0;

          for (int i = 0; i < m_domains.Count; i++)
          {
            SubDomain sd = m_domains[i];
            if (c.Col >= sd.I1 && c.Col <= sd.I2 && c.Row >= sd.J1 && c.Row <= sd.J2)
            {
              // Domain holds ID + 1, so 0 stays free for "no block". The first matching block
              // wins, so a cell inside overlapping blocks is counted once.
              c.Domain = sd.ID + 1;
              sd.Count++;
              break;
            }
          }
        }
      }
    }

    private bool CheckSubDomainIntersects()
    {
      int n = m_domains.Count;
      for (int i = 0; i < n-1; i++)
      {
        for (int j = i+1; j < n; j++)
          if (m_domains[i].Intersects(m_domains[j]))
            return false;
      }
      // True only when no two blocks intersect. With zero or one block this is always true.
      return true;
    }

    private int SubDomainTotalCells()
    {
      int sum = 0;
      int n = m_domains.Count;
      for (int i = 0; i < n; i++)
        sum += m_domains[i].Count;
      // Sums the counts left by the last UpdateCellDomains, so the result is stale until that has
      // run.
      return sum;
    }

    /// <summary>
    /// The cut-line specification while cut decomposition is chosen -- the grid's own
    /// spec, nothing else.
    /// </summary>
    private CutDecomposition CutSpec()
    {
      // Null without a model, a grid, a decomposition, or the cut method. The returned Cut itself
      // may still be null.
      Decomposition d = this.m_model != null && this.m_model.Grid != null ? this.m_model.Grid.Decomp : null;
      return d != null && d.Method == DecompositionMethod.CutDecomposition ? d.Cut : null;
    }

    private bool UsesCutLines
    {
      get
      {
        Decomposition d = this.m_model != null && this.m_model.Grid != null ? this.m_model.Grid.Decomp : null;
        // Tests the method only, so this can be true while Decomp.Cut is still null.
        return d != null && d.Method == DecompositionMethod.CutDecomposition;
      }
    }

    /// <summary>
    /// The cut-line spec -- creates it and switches to cut decomposition on the
    /// first edit. The grid keeps it once made.
    /// </summary>
    private CutDecomposition EnsureCutSpec()
    {
      // Needs m_model and its Grid to be non-null. SyncMethodButton runs only when the method
      // actually changes.
      Grid g = this.m_model.Grid;
      if (g.Decomp == null) g.Decomp = new Decomposition(g);
      if (g.Decomp.Cut == null) g.Decomp.Cut = new CutDecomposition();
      if (g.Decomp.Method != DecompositionMethod.CutDecomposition)
      {
        g.Decomp.Method = DecompositionMethod.CutDecomposition;
        SyncMethodButton();
      }
      return g.Decomp.Cut;
    }

    /// <summary>True when the cell at (i, j) exists and is active.</summary>
    private bool CellIsWater(int i, int j)
    {
      Grid g = this.m_model != null ? this.m_model.Grid : null;
      Cell c = g != null ? g.Cell(i, j) : null;
      return c != null && c.IsActive;
    }

    private CutLine FindCut(CutDecomposition spec, int? id)
    {
      if (spec == null || spec.CutLines == null || !id.HasValue) return null;
      // Null entries are skipped, and the first cut with the id is returned.
      foreach (CutLine c in spec.CutLines)
        if (c != null && c.Id == id.Value) return c;
      return null;
    }

    /// <summary>The selected seed's owner -- the id a rebuilt result assigns it.</summary>
    private int? SelectedSubdomainId
    {
      get { return m_selectedSeed.HasValue ? (int?)m_selectedSeed.Value.SubdomainId : null; }
    }

    private CutSubDomain FindSubdomain(CutDecomposition spec, int? id)
    {
      if (spec == null || spec.Subdomains == null || !id.HasValue) return null;
      foreach (CutSubDomain s in spec.Subdomains)
        if (s != null && s.Id == id.Value) return s;
      return null;
    }

    /// <summary>
    /// Push the current cut-line state to the scene bridge; the cut layer is hidden
    /// while sub-domains are not shown.
    /// </summary>
    private void SyncCutLines()
    {
      CutLineSceneBridge.MapState state = new CutLineSceneBridge.MapState(this.CutSpec(), this.m_cutResult, this.m_cutRevision,
                       this.m_selectedCutId, this.SelectedSubdomainId,
                       this.m_display.CutLine, this.m_display.SelectedCutLine,
                       new PenStyle(CutWarningColor, this.m_display.CutLine.Width, LineDash.Solid),
                       this.m_display.Grip, this.m_display.Seed, this.m_view.ToViewer,
                       this.m_dragReadout, this.FocusedEndPoint());
      m_cutBridge.Sync(ref state);
      // This runs after Sync so it overrides the bridge's visibility whenever sub-domains are
      // hidden or no mouse mode is active.
      if (!this.m_showdomains || this.m_active_mode == MouseMode.NONE)
        this.m_cutBridge.Cuts.Visible = false;
    }

    /// <summary>
    /// The selected cut's end the keyboard works -- parked where the last click or
    /// drag left it, valid while its segment is still in the cut.
    /// </summary>
    private (double, double)? FocusedEndPoint()
    {
      if (!m_cutKeyEnd.HasValue) return null;
      CutGrip g = m_cutKeyEnd.Value;
      CutLine c = this.FindCut(this.CutSpec(), this.m_selectedCutId);
      // The parked end becomes unusable once the cut is deselected, its segment leaves the cut, or
      // either end is unset.
      if (c == null || c.Segments == null || !c.Segments.Contains(g.Segment)) return null;
      if (g.Segment.Start == null || g.Segment.End == null) return null;
      CutSegment s = g.Segment;
      (var start, var end) = CutLineEditing.EndPoints(s);
      return g.End == CutEnd.Start ? start : end;
    }

    /// <summary>
    /// Rebuild the result and push it to the layer, the dialog and the status bar.
    /// </summary>
    private void RecomputeCutDecomposition()
    {
      RecomputeCutDecomposition(false);
    }

    /// <summary>
    /// Recompute after a geometry edit, letting regeneration seed unclaimed regions.
    /// </summary>
    private void CommitCutGeometry()
    {
      RecomputeCutDecomposition(true);
    }

    private void RecomputeCutDecomposition(bool seedUnclaimed)
    {
      // Bumped on every recompute, even when the spec is gone, so the scene bridge always sees a
      // change.
      this.m_cutRevision++;
      CutDecomposition spec = this.CutSpec();
      if (spec == null)                                      // grid left cut lines: panels go quiet
      {
        this.m_cutResult = null;
        this.m_selectedCutId = null;
        this.m_selectedSeed = null;
        this.m_cutKeyEnd = null;
        if (this.m_layer != null) this.m_layer.ClearCutDomains();
      }
      else
      {
        Grid g = this.m_model.Grid;
        this.m_cutResult = MPI_CutDecomposer.Regenerate(g, g.Decomp, seedUnclaimed);
        CutSubDomain selSeed = this.FindSubdomain(spec, this.SelectedSubdomainId);
        // Regeneration can drop a sub-domain or shorten its seed list, so the selected seed must
        // still exist at its index.
        if (selSeed == null || this.m_selectedSeed == null ||
            this.m_selectedSeed.Value.Index >= selSeed.SeedCells.Count)
          this.m_selectedSeed = null;
        if (this.m_cutResult != null && this.m_cutResult.OpenedFaces.Count > 0)
          this.m_cutKeyEnd = null;                           // regeneration opened faces: drop the parked end
        List<DomainLegendEntry> legend = new List<DomainLegendEntry>();
        foreach (CutSubDomainStats s in this.m_cutResult.Subdomains)
          legend.Add(new DomainLegendEntry(s.Id, s.Name, s.CellCount));
        if (this.m_layer != null)
          this.m_layer.SetCutDomains(this.m_cutResult.DomainOfCell, legend, this.m_cutResult.Adjacency);
      }
      // Runs in both branches, so the status line falls back to block numbers once cut lines are
      // left.
      ShowDecompChecks();                                    // cut or block numbers
      if (this.m_cutDialog != null) this.m_cutDialog.ShowResult(this.m_cutResult);
      glControl1.Invalidate();
      glControl1.Invalidate();
    }

    /// <summary>
    /// True when the last result holds an orphan region that can be seeded.
    /// </summary>
    private bool HasStrandedRegions()
    {
      if (this.m_cutResult == null) return false;
      CutDecomposition spec = this.CutSpec();
      foreach (OrphanRegion o in this.m_cutResult.Orphans)
        if (CutSeeding.Seedable(spec, o)) return true;
      return false;
    }

    private void SeedStrandedRegionsClick(object sender, EventArgs e)
    {
      // Seeding is done by the regeneration itself, with seedUnclaimed set. No separate seeding
      // step runs.
      CommitCutGeometry();
    }

    private void SplitSubdomainClick(object sender, EventArgs e)
    {
      Grid grd = this.m_model.Grid;
      Cell c = grd.Cell(this.m_cutMenuI, this.m_cutMenuJ);
      // A positive owner means the cell is claimed. m_cutMenuI and m_cutMenuJ come from the
      // right-click that built the menu.
      int label = c != null ? this.OwnerOf(c) : 0;
      if (label <= 0) return;                                // empty space: nothing there to split

      CutDecomposition spec = this.EnsureCutSpec();
      Func<Cell, double> weight = CutPlanning.WeightFor(spec.Options.BalanceMetric, this.m_model);
      this.Cursor = Cursors.WaitCursor;
      CutPlanning.PlanOutcome pl;
      try
      {
        // The planner splits the one label into exactly two parts, weighted by the chosen balance
        // metric.
        pl = CutPlanning.Run(spec, (s) => MPI_CutPlanner.Split(grd, s, label, 2, weight, null));
      }
      finally { this.Cursor = Cursors.Default; }

      if (!pl.Accepted)
      {
        DialogService.Show("This sub-domain could not be split in two:\n\n" + CutDecompRows.PlanRefusalText(pl.Plan),
                           "Split In Two", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      }
      // The geometry is committed only when the plan was accepted.
      this.CommitCutGeometry();
    }

    private void ShowCutChecks()
    {
      if (this.m_cutResult == null)
      {
        this.toolStripStatusLabel3.Text = "";
        this.toolStripStatusLabel3.ForeColor = SystemColors.ControlText;
        return;
      }
      toolStripStatusLabel3.Text = CutDecompRows.SummaryText(this.CutSpec(), this.m_cutResult);
      toolStripStatusLabel3.ForeColor = CutDecompRows.Count(this.m_cutResult, CheckSeverity.Warning) > 0 ? Color.Firebrick : SystemColors.ControlText;
    }

    private void ShowBlockChecks()
    {
      Grid g = this.m_model != null ? this.m_model.Grid : null;
      toolStripStatusLabel3.Text = CutDecompRows.SummaryText(MPI_BlockMeasure.Measure(g, m_domains));
      toolStripStatusLabel3.ForeColor = SystemColors.ControlText;
    }

    private void ShowDecompChecks()
    {
      if (this.UsesCutLines) this.ShowCutChecks();
      else this.ShowBlockChecks();
    }

    // ----- Cut-line editing ---------------------------------------------
    //
    // A press picks an endpoint grip of the selected cut, a cut segment or a seed;
    // dragging moves it, confined to the home block and the bypass band around it;
    // the release commits the edit.
    private void BeginCutEdit(Point3D pt)
    {
      // All drag state is reset first, so a press that hits nothing leaves no stale grip, segment
      // or seed behind.
      m_cutDragEnd = null;
      m_seedDrag = null;
      m_cutDragSegment = null;
      m_cutTranslate = null;
      m_cutHome = null;
      m_cutReach = null;
      m_cutChanged = false;
      this.ClearDragReadout();

      CutDecomposition spec = this.CutSpec();
      if (spec == null) return;                              // block decomposition: the click draws nothing

      Grid g = this.m_model.Grid;
      CutLine sel = FindCut(spec, m_selectedCutId);
      if (sel != null)
      {
        // Endpoint grips are tried only on the already-selected cut, and they take priority over
        // picking another cut.
        CutGrip? hit = CutLineEditing.HitEndpoint(sel, pt.X, pt.Y, CutGripTolerance);
        if (hit != null)
        {
          this.m_cutDragEnd = hit;
          this.m_cutKeyEnd = hit;
          m_cutHome = CutLineEditing.HomeBlock(hit.Value, new CutCellActive(this.CellIsWater), g.IC, g.JC);
          m_cutRevision++;
          glControl1.Invalidate();
          return;
        }
      }

      // The tolerance is in grid units, half a cell, matching the rounding of points to cell
      // indices elsewhere.
      int? cutId = CutLineEditing.NearestCut(spec, pt.X, pt.Y, 0.5);
      CutSeedHit? seed = CutLineEditing.NearestSeed(spec, pt.X, pt.Y, 0.5);
      m_selectedCutId = cutId;
      // A cut under the pointer takes precedence over a seed. A press on either clears the other.
      this.m_selectedSeed = cutId.HasValue ? null : seed;
      m_seedDrag = m_selectedSeed;

      CutLine c = this.FindCut(spec, m_selectedCutId);
      CutSegment seg = CutLineEditing.NearestSegment(c, pt.X, pt.Y);
      m_cutDragSegment = seg;
      // The snapshot is the press-time geometry that every translate step starts from.
      m_cutTranslate = CutLineEditing.Snapshot(seg);
      if (m_cutTranslate != null)
      {
        m_cutHome = CutLineEditing.HomeBlock(m_cutTranslate, pt.X, pt.Y, new CutCellActive(this.CellIsWater), g.IC, g.JC);
        // The home block comes from the press point. The reach is the bypass band the segment may
        // move into.
        m_cutReach = CutLineEditing.BypassReach(m_cutTranslate, m_cutHome, CutBypassLandings.Of(g), g.IC, g.JC);
      }
      if (m_cutTranslate != null && m_cutResult != null)
      {
        // The readout compares areas against this baseline. The first recount is paced at the
        // minimum interval.
        this.m_cutDragBaseline = m_cutResult;                 // areas at the start of the move
        this.m_dragCountTimer.Interval = DragCountMinMs;
        this.m_dragCountTimer.Start();
      }
      // A translate or seed press leaves no parked keyboard end.
      this.m_cutKeyEnd = null;

      m_cutRevision++;
      glControl1.Invalidate();
    }

    private void DragCutEdit()
    {
      CutDecomposition spec = this.CutSpec();
      if (spec == null) return;
      Grid g = this.m_model.Grid;

      if (m_cutDragEnd != null)                                       // segment endpoint
      {
        CutGrip grab = m_cutDragEnd.Value;
        CutEnd end = CutLineEditing.MoveEndpoint(grab.Segment, grab.End,
                                                   m_current.X, m_current.Y, g.IC, g.JC, spec, m_cutHome);
        // The grip is rebuilt with the end MoveEndpoint returns, so later moves keep tracking that
        // end.
        m_cutDragEnd = new CutGrip(grab.Segment, end);
        this.m_cutKeyEnd = m_cutDragEnd;
        m_cutChanged = true;
        m_cutRevision++;
        glControl1.Invalidate();
      }
      else if (m_cutTranslate != null)                                // segment translate
      {
        CutLine line = this.FindCut(spec, m_selectedCutId);
        if (line == null) return;
        // m_prev holds the press point during a drag, so ddx and ddy are the whole-cell offset
        // since the press, applied to the press-time snapshot. A 2.6-cell drag right gives ddx =
        // 3, whatever path the mouse took.
        int ddx = (int)Math.Round(m_current.X - m_prev.X);
        int ddy = (int)Math.Round(m_current.Y - m_prev.Y);
        // Translate still runs when the drag returns to the origin after a change, so the segment
        // is put back. It is skipped only while nothing has moved yet.
        if (ddx == 0 && ddy == 0 && !m_cutChanged) return;
        CutLineEditing.Translate(line, m_cutDragSegment, m_cutTranslate, ddx, ddy,
                                 spec, new CutCellActive(this.CellIsWater), g.IC, g.JC, m_cutHome, m_cutReach);
        m_cutChanged = ddx != 0 || ddy != 0;                   // committed back to origin = no change
        // Only a change of whole-cell delta marks a recount due. Moves within the same cell cost
        // nothing.
        if (ddx != m_cutCountedI || ddy != m_cutCountedJ)      // a delta change makes the readout due again
        {
          m_cutCountedI = ddx; m_cutCountedJ = ddy;
          m_dragCountDue = true;                                // the count itself waits for the timer
        }
        // I-face segments move north-south, others east-west.
        this.Cursor = m_cutDragSegment.Orientation == FaceOrientation.IFace
                        ? Cursors.SizeNS : Cursors.SizeWE;
        m_cutRevision++;
        glControl1.Invalidate();
      }
      else if (m_seedDrag != null)                                    // seed drag
      {
        CutSeedHit grab = m_seedDrag.Value;
        CutSubDomain sd = this.FindSubdomain(spec, grab.SubdomainId);
        if (sd == null || grab.Index >= sd.SeedCells.Count) return;
        IJ old = sd.SeedCells[grab.Index];
        // Seeds snap to whole cells and may only land on active cells.
        int ni = (int)Math.Round(m_current.X), nj = (int)Math.Round(m_current.Y);
        if (old.I == ni && old.J == nj) return;                       // same cell: nothing to do
        Cell dest = g.Cell(ni, nj);
        if (dest == null || !dest.IsActive) return;
        int claimed = OwnerOf(dest);
        if (claimed != sd.Id && !CanSeed(dest)) return;        // re-picking the seed's own block is free
        sd.SeedCells[grab.Index] = new IJ(ni, nj);
        m_cutChanged = true;
        m_cutRevision++;
        glControl1.Invalidate();
      }
    }

    private void EndCutEdit()
    {
      // Drag state is copied before the reset below, because the commit choice at the end depends
      // on it.
      bool changed = m_cutChanged;
      bool geomMove = m_cutDragEnd != null || m_cutTranslate != null;  // cut geometry moved
      bool translated = m_cutTranslate != null;
      CutSegment droppedSeg = m_cutDragSegment;
      bool hadReadout = m_dragReadout != null;
      m_cutDragEnd = null;
      m_seedDrag = null;
      m_cutDragSegment = null;
      m_cutTranslate = null;
      m_cutHome = null;
      m_cutReach = null;
      m_cutChanged = false;
      this.ClearDragReadout();
      // Only a drag that showed a readout needs the plain status line rebuilt.
      if (hadReadout)                                    // restore the plain status line
      {
        m_cutRevision++;
        this.ShowCutChecks();
        glControl1.Invalidate();
      }
      if (translated) this.Cursor = Cursors.Default;
      // Order matters. A translated segment may be dropped before the commit. An endpoint move
      // commits with unclaimed regions seeded. A seed-only move recomputes without seeding.
      if (changed && translated) SettleDraggedSegment(droppedSeg);
      else if (changed && geomMove) CommitCutGeometry();
      else if (changed) RecomputeCutDecomposition();
    }

    /// <summary>
    /// Drop the drag-time balance line: stop the recount, forget the move-start
    /// areas, and let the next count be the first of its move. Every press and
    /// every release calls this, whatever the press grabbed.
    /// </summary>
    private void ClearDragReadout()
    {
      this.m_dragCountTimer.Stop();
      this.m_dragCountDue = false;
      this.m_cutCountedI = 0;
      this.m_cutCountedJ = 0;
      this.m_cutDragBaseline = null;
      this.m_dragReadout = null;
    }

    /// <summary>
    /// Count once per tick, and only if the delta moved since the last count. The
    /// mouse-move handler only marks the count due; this timer is what actually
    /// runs it.
    /// </summary>
    private void DragCountTick(object sender, EventArgs e)
    {
      if (this.m_cutTranslate == null)
      {
        // The timer stops itself once no translation is in progress.
        this.m_dragCountTimer.Stop();
        return;
      }
      if (!this.m_dragCountDue) return;
      m_dragCountDue = false;
      this.UpdateDragReadout();
    }

    /// <summary>
    /// The drag-time area-balance line: recount the decomposition with the dragged
    /// segment in place, pace the next recount by the time this one took (clamped
    /// into [150, 2000] ms), and show the change against the press-time areas.
    /// </summary>
    private void UpdateDragReadout()
    {
      CutDecomposition spec = this.m_model != null ? this.CutSpec() : null;
      Grid g = this.m_model != null ? this.m_model.Grid : null;
      if (spec == null || g == null || m_cutDragBaseline == null ||
          !m_selectedCutId.HasValue) return;                 // block decomposition: no cut decomposition to talk about
      Stopwatch sw = Stopwatch.StartNew();
      // Run leaves m_cutResult untouched. The committed result changes only on release.
      CutDecompositionResult now = MPI_CutDecomposer.Run(g, spec);
      sw.Stop();
      // The next recount waits as long as this one took, kept between DragCountMinMs and
      // DragCountMaxMs. A 40 ms count waits the minimum; a count longer than the maximum waits the
      // maximum.
      this.m_dragCountTimer.Interval = Math.Clamp((int)sw.ElapsedMilliseconds, DragCountMinMs, DragCountMaxMs);
      this.m_dragReadout = CutLineEditing.DragReadout(m_cutDragBaseline, now, m_selectedCutId.Value, m_cutDragSegment);
      if (m_dragReadout == null) return;
      this.toolStripStatusLabel3.Text = m_dragReadout.Text;
      this.toolStripStatusLabel3.ForeColor = SystemColors.ControlText;
      m_cutRevision++;
      glControl1.Invalidate();
    }

    /// <summary>
    /// Settle a segment released after a drag. A segment that no longer separates
    /// anything is dropped; either way the cut decomposition recomputes.
    /// </summary>
    private void SettleDraggedSegment(CutSegment segment)
    {
      Grid g = this.m_model != null ? this.m_model.Grid : null;
      CutLine line = this.FindCut(CutSpec(), m_selectedCutId);
      bool removed = g != null && CutLineEditing.Droppable(g, g.Decomp, line, segment);
      // The segment is removed before the commit so the recompute already sees it gone.
      if (removed) RemoveCutSegment(line, segment);          // clears the parked grip too
      this.CommitCutGeometry();
      if (!removed) return;
      // The prefix is added after the commit, because the commit rewrites the status line.
      toolStripStatusLabel3.Text = "Segment removed: it no longer separates anything · " + toolStripStatusLabel3.Text;
    }

    /// <summary>
    /// Drop one segment by instance, and the keyboard grip parked on the cut.
    /// </summary>
    private void RemoveCutSegment(CutLine cut, CutSegment segment)
    {
      cut.Segments.Remove(segment);
      this.m_cutKeyEnd = null;
    }

    /// <summary>
    /// Commit a rubber-band drag as a single-segment cut line, snapped to the banks
    /// of the block the drag started in.
    /// With Shift held and a cut line selected, the segment is appended to that cut line
    /// instead of starting a new one.
    /// </summary>
    private void CommitDrawnCut()
    {
      Grid g = this.m_model != null ? this.m_model.Grid : null;
      if (g == null) return;

      CutLine cut = CutLineEditing.FromDrag(m_prev.X, m_prev.Y, m_current.X, m_current.Y, g.IC, g.JC);
      if (cut == null)             // no drag: nothing to commit
      {
        glControl1.Invalidate();
        return;
      }

      // The home block is taken where the drag started.
      CutCellActive home = CutLineEditing.HomeBlock(cut.Segments[0], m_prev.X, m_prev.Y, new CutCellActive(this.CellIsWater), g.IC, g.JC);
      CutLineEditing.SnapToBanks(cut, this.CutSpec(), home, g.IC, g.JC);

      CutDecomposition spec = this.EnsureCutSpec();          // first cut: switches to cut decomposition
      CutLine existing = (ModifierKeys & Keys.Shift) != 0
                           ? FindCut(spec, m_selectedCutId) : null;
      // A Shift-drag on a cut that already separates regions starts a new cut instead.
      if (CutDecompRows.SeparatesRegions(existing)) existing = null;   // a cut that already separates regions is not extended
      if (existing != null)
        existing.Segments.Add(cut.Segments[0]);
      else
      {
        cut.Id = CutSeeding.NextCutId(spec);
        cut.Name = "cut_" + cut.Id.ToString();
        spec.CutLines.Add(cut);
      }
      m_selectedCutId = existing != null ? existing.Id : cut.Id;
      m_selectedSeed = null;
      // The keyboard end is parked on the cut that took the segment.
      m_cutKeyEnd = LastFreeEnd(existing != null ? existing : cut);
      // Sub-domains are shown so the new cut is not hidden by SyncCutLines.
      this.ShowSubDomains(true);

      this.CommitCutGeometry();
    }

    private bool ClearCutSelection()
    {
      if (m_selectedCutId == null && m_selectedSeed == null) return false;
      m_selectedCutId = null;
      m_selectedSeed = null;
      m_cutKeyEnd = null;
      m_cutRevision++;
      glControl1.Invalidate();
      return true;
    }

    private void BuildCutContextMenu(ContextMenuStrip menu, EVRALIX.Common.Geometry.Point3D pt)
    {
      // The cell is stored for the handlers that act on the clicked cell, such as split and add
      // seed.
      m_cutMenuI = (int)Math.Round(pt.X);
      m_cutMenuJ = (int)Math.Round(pt.Y);
      Grid grd = this.m_model.Grid;
      Cell c = grd.Cell(m_cutMenuI, m_cutMenuJ);

      ToolStripMenuItem seedItem = new ToolStripMenuItem("Add seed here", null, AddCutSeedClick);
      seedItem.Enabled = CanSeed(c);
      menu.Items.Add(seedItem);
      menu.Items.Add(new ToolStripMenuItem("Add cut line here", null, AddCutLineClick));

      ToolStripMenuItem seedOrphans = new ToolStripMenuItem("Seed unseeded regions", null, SeedStrandedRegionsClick);
      seedOrphans.Enabled = this.HasStrandedRegions();
      menu.Items.Add(seedOrphans);

      ToolStripMenuItem splitItem = new ToolStripMenuItem("Split sub-domain in two", null, SplitSubdomainClick);
      splitItem.Enabled = c != null && this.OwnerOf(c) > 0;
      menu.Items.Add(splitItem);

      menu.Items.Add(BuildMergeMenu(CutSpec(), c));

      if (DetachableSeedUnderMenu(CutSpec()) != null)
        menu.Items.Add(new ToolStripMenuItem("Detach this region as a new sub-domain", null, DetachCutSeedClick));

      CutDecomposition cut = CutSpec();
      CutLine sel = FindCut(cut, m_selectedCutId);
      bool haveCut = sel != null;
      bool haveDomain = FindSubdomain(cut, SelectedSubdomainId) != null;
      if (haveCut)
      {
        menu.Items.Add(new ToolStripSeparator());
        ToolStripMenuItem addSeg = new ToolStripMenuItem("Add segment", null, AddCutSegmentClick);
        addSeg.Enabled = !CutDecompRows.SeparatesRegions(sel);   // a cut that already separates regions takes no more
        menu.Items.Add(addSeg);
        if (sel.Segments.Count > 1 && SegmentUnderMenu(sel) != null)
          menu.Items.Add(new ToolStripMenuItem("Delete segment", null, DeleteCutSegmentClick));
        menu.Items.Add(new ToolStripMenuItem("Delete cut", null, DeleteSelectedClick));
        menu.Items.Add(new ToolStripMenuItem("Flip orientation", null, FlipCutClick));
      }
      else if (haveDomain)
      {
        menu.Items.Add(new ToolStripSeparator());
        CutSubDomain sub = FindSubdomain(cut, SelectedSubdomainId);
        // With more than one seed only that seed goes. The last seed takes the sub-domain with it.
        menu.Items.Add(new ToolStripMenuItem(sub.SeedCells.Count > 1 ? "Delete seed" : "Delete sub-domain",
                                             null, DeleteSelectedClick));
      }
      if (haveCut || haveDomain)
        menu.Items.Add(new ToolStripMenuItem("Rename...", null, RenameCutClick));

      // CutSpec is null under block decomposition, so this item is offered only when there is
      // something to delete.
      if (cut != null && (cut.CutLines.Count > 0 || cut.Subdomains.Count > 0))
      {
        menu.Items.Add(new ToolStripSeparator());
        menu.Items.Add(new ToolStripMenuItem("Delete all cuts and sub-domains", null, DeleteAllCutsClick));
      }
    }

    /// <summary>
    /// Wipe the cut-line spec back to "nothing drawn" -- every line the user drew and
    /// every cut sub-domain -- after the user confirms, then recompute.
    /// </summary>
    private void DeleteAllCutsClick(object sender, EventArgs e)
    {
      CutDecomposition spec = CutSpec();
      if (spec == null) return;
      string what = $"{spec.CutLines.Count} cut line(s) and {spec.Subdomains.Count} sub-domain(s)";
      if (DialogService.Show("Delete all " + what + "?\n\nThe water is then one sub-domain again, as before the first cut.",
                             "Delete All", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
        return;
      // The spec stays in cut mode with empty lists. The commit then seeds the whole water as one
      // region.
      spec.CutLines.Clear();
      spec.Subdomains.Clear();
      this.m_selectedCutId = null;
      this.m_selectedSeed = null;
      this.m_cutKeyEnd = null;
      CommitCutGeometry();                                   // recompute with nothing cut
    }
  }
}
