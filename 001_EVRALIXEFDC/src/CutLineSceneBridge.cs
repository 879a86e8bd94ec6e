using System;
using System.Collections.Generic;
using System.Drawing;
using EVRALIX.Common.Mapping;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.Decomposition;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Styles;
using EVRALIX.Visualization.Text;
using OpenTK.Mathematics;
using ProjNet.CoordinateSystems.Transformations;

namespace EVRALIX.EFDC;

/// <summary>
/// Builds, styles, and owns the decomposition scene — cut lines, gates, seeds, names, active
/// cut marks — as a <see cref="ShapeSetLayer" /> shown over the active EFDC grid.
/// </summary>
/// <remarks>
/// The input is held in the <see cref="MapState" /> so the layer fetches nothing and every state change
/// is a <c>Sync</c>; the shapes are rebuilt only when the state differs from the last build.
/// </remarks>
public sealed class CutLineSceneBridge
{
	/// <summary>The layer this bridge owns, as an extra of the active grid environment.</summary>
	public ShapeSetLayer Cuts { get; } = new ShapeSetLayer { Name = "Cell map cut lines" };

	/// <summary>A label matches the cut tool's 11 pt text, not the 15 pt the map text layers default to.</summary>
	const float NameSizePx = 11f;

	/// <summary>Clears the name off the line.</summary>
	const float NameOffsetPx = 4f;

	/// <summary>The two focus bands: white under, then the selected colour, so the focused end reads on light and dark cells alike.</summary>
	const float FocusHaloPx = 10f, FocusBandPx = 6f;

	/// <summary>The build count.</summary>
	public int Bakes { get; private set; }

	MapState m_stamp;
	bool m_stamped;

	/// <summary>Stamps the shapes onto <see cref="Cuts" /> when <paramref name="state" /> differs from the last build.</summary>
	public void Sync(in MapState state)
	{
		// Visibility is set before the same-state check, so hiding or showing follows Spec even
		// when no rebuild happens.
		Cuts.Visible = state.Spec != null;

		// Spec, Result and ToViewer compare by reference, so an in-place edit of the same spec is
		// redrawn only if Revision changes with it.
		if (m_stamped && m_stamp.SameBake(state))
			return;

		m_stamp = state;
		m_stamped = true;
		// Counts rebuilds only; a Sync that matches the last build leaves Bakes unchanged.
		Bakes++;

		Cuts.SetShapes(Bake(state));
	}

	/// <summary>Every shape this state implies, in stacking order.</summary>
	public static List<ShapeSetLayer.Shape> Bake(in MapState state)
	{
		var shapes = new List<ShapeSetLayer.Shape>();
		CutDecomposition spec = state.Spec;
		if (spec == null)
			return shapes;

		// A missing cut list draws the same as an empty one.
		List<CutLine> cuts = spec.CutLines ?? new List<CutLine>();

		// 1. The lines.
		foreach (CutLine cut in cuts)
		{
			if (cut?.Segments == null)
				continue;

			var leak = Leaks(state, cut);
			PenStyle pen = PenFor(state, cut, leak);
			foreach (CutSegment segment in cut.Segments)
				if (segment?.Start != null && segment.End != null)
					shapes.Add(new ShapeSetLayer.Stroke(SegmentOf(segment, state.ToViewer), pen));
		}

		// 2. The ghosts, under the points, so a first point can draw over a ghost end.
		PenStyle ghost = new PenStyle(state.WarningPen.Color, 1f, LineDash.Dot);
		foreach (CutLine cut in cuts)
		{
			// Leaks returns null for a null cut or one with missing segments, so Ghosts only sees
			// cuts whose segments exist and are aligned.
			CutSealDiagnostic seal = Leaks(state, cut);
			if (seal != null)
				Ghosts(shapes, cut, seal, ghost, state.ToViewer);
		}

		// 3. The focus, then the points, so a control point never hides under a line.
		if (state.SelectedCutId is int selected)
		{
			foreach (CutLine cut in cuts)
			{
				// A null cut gives a null Id, which never equals the selection, so it is skipped.
				if (cut?.Id != selected)
					continue;

				// The ring is drawn before the grips, so the grip at the focused end sits on top
				// of it.
				if (state.FocusedEnd is var end && end != null)
				{
					var (ei, ej) = end.Value;

					FocusRing(shapes, state, ToView(state.ToViewer, ei, ej));
				}

				Vector3d[] grips = GripsOf(cut, state.ToViewer);
				if (grips.Length > 0)
				{
					shapes.Add(new ShapeSetLayer.Marks(grips, state.Grip));
				}

				break;
			}
		}

		// 4. Seeds; those of the selected subdomain are drawn larger in the selected colour.
		var normal = new List<Vector3d>();
		var moved = new List<Vector3d>();
		foreach (CutSubDomain domain in spec.Subdomains ?? new List<CutSubDomain>())
		{
			// A subdomain whose Active is null counts as inactive, and so do its seeds.
			if (domain?.Active != true)
				continue;

			foreach (IJ seed in domain.SeedCells ?? new List<IJ>())
			{
				if (seed == null)
					continue;

				Vector3d at = ToView(state.ToViewer, seed.I, seed.J);
				if (state.SelectedSubdomainId == domain.Id)
				{
					moved.Add(at);
				}
				else
				{
					normal.Add(at);
				}
			}
		}
		if (normal.Count > 0)
			shapes.Add(new ShapeSetLayer.Marks(normal.ToArray(), state.Seed));

		// Selected seeds come after the others so they draw on top, 3 px larger than the normal
		// seed size.
		if (moved.Count > 0)
			shapes.Add(new ShapeSetLayer.Marks(moved.ToArray(),
				new SymbolStyle(state.SelectedPen.Color, state.Seed.SizePx + 3, state.Seed.Shape)));

		// 5. Names, drawn off the line.
		foreach (CutLine cut in cuts)
		{
			if (cut?.Segments == null)
				continue;

			Name(shapes, cut, PenFor(state, cut, Leaks(state, cut)), state.ToViewer);
		}

		// 6. The drag counts, on top.
		DragCounts(shapes, state);

		return shapes;
	}

	/// <summary>The low and high side counts of the drag readout, labelled at its anchor.</summary>
	static void DragCounts(List<ShapeSetLayer.Shape> shapes, in MapState state)
	{
		CutDragReadout readout = state.Readout;
		if (readout == null)
			return;

		Vector3d at = ToView(state.ToViewer, readout.AnchorX, readout.AnchorY);
		bool jface = readout.Orientation == FaceOrientation.J;

		shapes.Add(SideCount(at, readout.Low, jface, low: true));
		shapes.Add(SideCount(at, readout.High, jface, low: false));
	}

	/// <summary>One count, offset to the low or high side of the face.</summary>
	static ShapeSetLayer.Label SideCount(Vector3d at, CutDragSide side, bool jface, bool low)
	{
		// The low count moves toward lower values and the high count toward higher; a J face moves
		// along Y, any other face along X.
		float along = low ? -NameOffsetPx : NameOffsetPx;

		return new ShapeSetLayer.Label(at, side.Text, new TextStyle(Color.Black, NameSizePx,
			jface ? (low ? TextAlign.BottomRight : TextAlign.TopRight) : (low ? TextAlign.BottomLeft : TextAlign.TopLeft))
		{
			OffsetXPx = jface ? 0f : along,
			OffsetYPx = jface ? along : 0f,
		});
	}

	/// <summary>Draws the cut's name off the middle of its first complete segment.</summary>
	static void Name(List<ShapeSetLayer.Shape> shapes, CutLine cut, PenStyle pen, ICoordinateTransformation toViewer)
	{
		if (String.IsNullOrEmpty(cut.Name))
			return;

		CutSegment first = null;
		foreach (CutSegment segment in cut.Segments)
		{
			if (segment?.Start != null && segment.End != null)
			{
				first = segment;
				break;
			}
		}

		if (first == null)
			return;

		Vector3d[] ends = SegmentOf(first, toViewer);
		// The midpoint is taken after projection, in viewer coordinates.
		var mid = new Vector3d((ends[0].X + ends[1].X) / 2, (ends[0].Y + ends[1].Y) / 2, 0);
		bool jface = first.Orientation == FaceOrientation.J;

		// Clear off the line.
		shapes.Add(new ShapeSetLayer.Label(mid, cut.Name,
			new TextStyle(pen.Color, NameSizePx, jface ? TextAlign.TopRight : TextAlign.TopLeft)
			{ OffsetXPx = jface ? 0f : NameOffsetPx, OffsetYPx = jface ? NameOffsetPx : 0f }));
	}

	/// <summary>The two ends of a gate or a ghost.</summary>
	/// <remarks>
	/// A j-face runs along i at its own row; any other face runs along j at its own column.
	/// </remarks>
	public static Vector3d[] FaceSegment(FaceOrientation orientation, int face, int from, int to, ICoordinateTransformation toViewer)
	{
		int low = System.Math.Min(from, to);
		int high = System.Math.Max(from, to);

		// Worked example: a J face at row 4 from 7 to 3 gives corners (2.5, 3.5) to (7.5, 3.5);
		// from and to may come in either order.
		return orientation != FaceOrientation.J
			? new[] { ToView(toViewer, face - .5, low - .5), ToView(toViewer, face - .5, high + .5) }
			: new[] { ToView(toViewer, low - .5, face - .5), ToView(toViewer, high + .5, face - .5) };
	}

	/// <summary>The two ends of a segment: the cell-corner run while it is aligned, else its endpoints.</summary>
	/// <remarks>
	/// The run comes from <see cref="CutGeometry.Extent" /> and <see cref="CutGeometry.Face" />.
	/// </remarks>
	public static Vector3d[] SegmentOf(CutSegment segment, ICoordinateTransformation toViewer)
	{
		// Unaligned segments are drawn between their raw endpoints, with no half-cell shift to
		// cell corners.
		if (!segment.IsAligned)
			return new[] { ToView(toViewer, segment.Start.I, segment.Start.J), ToView(toViewer, segment.End.I, segment.End.J) };

		(int low, int high) = CutGeometry.Extent(segment);

		return FaceSegment(segment.Orientation, CutGeometry.Face(segment), low, high, toViewer);
	}

	/// <summary>The focus: two contrasting bands, so the end under the cursor reads on light and dark cells alike.</summary>
	static void FocusRing(List<ShapeSetLayer.Shape> shapes, in MapState state, Vector3d at)
	{
		// The larger white disc goes first so the coloured band covers its centre and leaves a
		// white rim; with an 8 px grip that is 18 px under 14 px.
		shapes.Add(new ShapeSetLayer.Marks(new[] { at },
			new SymbolStyle(Color.White, state.Grip.SizePx + FocusHaloPx, SymbolShape.Circle)));

		shapes.Add(new ShapeSetLayer.Marks(new[] { at },
			new SymbolStyle(state.SelectedPen.Color, state.Grip.SizePx + FocusBandPx, SymbolShape.Circle)));
	}

	/// <summary>The two ends of every complete segment, for the grips.</summary>
	public static Vector3d[] GripsOf(CutLine cut, ICoordinateTransformation toViewer)
	{
		var segments = cut.Segments;
		if (segments == null || segments.Count == 0)
			return Array.Empty<Vector3d>();

		// Capacity allows two grips per segment; incomplete segments add none.
		var grips = new List<Vector3d>(segments.Count * 2);
		foreach (CutSegment segment in segments)
		{
			if (segment?.Start == null || segment.End == null)
				continue;

			Vector3d[] ends = SegmentOf(segment, toViewer);
			grips.Add(ends[0]);
			grips.Add(ends[1]);
		}

		return grips.ToArray();
	}

	/// <summary>The ghost outlines of a leaking cut, per segment.</summary>
	static void Ghosts(List<ShapeSetLayer.Shape> shapes, CutLine cut, CutSealDiagnostic seal, PenStyle ghost,
		ICoordinateTransformation toViewer)
	{
		// A segment's two ends ghost separately; a segment with only one end reported draws one arm.
		var segments = cut.Segments;
		for (int index = 0; index < segments.Count; index++)
		{
			CutEndSeal low = null, high = null;
			foreach (CutEndSeal end in seal.Ends)
			{
				// Ends match segments by their index in cut.Segments; if a side is reported twice
				// for one segment, the later entry wins.
				if (end.Segment != index)
					continue;

				(end.Side == CutSide.Low ? ref low : ref high) = end;
			}

			CutSegment segment = segments[index];
			// With both ends reported, one run spans lowNeed to highNeed; with one end, that arm
			// runs from its need to the far end of the segment's extent.
			if (low != null && high != null)
			{
				// Both ends reported and either leaking is one run between the two needed cells.
				if ((low.Leak > 0 || high.Leak > 0) && low.Needs is int lowNeed && high.Needs is int highNeed)
				{
					shapes.Add(new ShapeSetLayer.Stroke(
						FaceSegment(segment.Orientation, CutGeometry.Face(segment), lowNeed, highNeed, toViewer), ghost));
				}
			}
			else
			{
				if (low != null)
					EndGhost(shapes, segment, CutSide.Low, low.Leak, low.Needs, ghost, toViewer);

				if (high != null)
					EndGhost(shapes, segment, CutSide.High, high.Leak, high.Needs, ghost, toViewer);
			}
		}
	}

	/// <summary>One ghost end: along the segment's face from <paramref name="need" /> to the far end of its extent.</summary>
	static void EndGhost(List<ShapeSetLayer.Shape> shapes, CutSegment segment, CutSide side, int leak, int? need, PenStyle ghost,
		ICoordinateTransformation toViewer)
	{
		// Worked example for a low end with need 3 and extent (5, 9): the ghost runs over cells 3
		// to 9, from corner 2.5 to 9.5.
		if (leak <= 0 || !(need is int short_))
			return; // No leak or no needed cell, no ghost.

		(int low, int high) = CutGeometry.Extent(segment);

		shapes.Add(new ShapeSetLayer.Stroke(
			FaceSegment(segment.Orientation, CutGeometry.Face(segment),
				side == CutSide.Low ? short_ : low, side == CutSide.Low ? high : short_, toViewer),
			ghost));
	}

	/// <summary>This cut's seal diagnostic when it leaks — or <c>null</c>.</summary>
	static CutSealDiagnostic Leaks(in MapState state, CutLine cut)
	{
		// Only an active, fully aligned cut with a result can leak; without seals nothing is
		// warned or ghosted.
		if (cut == null || cut.Active != true || !Aligned(cut) || state.Result?.Seals == null)
			return null;

		foreach (CutSealDiagnostic seal in state.Result.Seals)
		{
			if (seal.CutId == cut.Id)
				return seal.Holds ? null : seal; // An active cut that seals has no ghost.
		}

		return null;
	}

	static bool Aligned(CutLine cut)
	{
		var segments = cut.Segments;
		if (segments == null || segments.Count == 0)
			return false;

		foreach (CutSegment segment in segments)
		{
			if (segment?.IsAligned != true)
				return false;
		}

		return true;
	}

	static PenStyle PenFor(in MapState state, CutLine cut, CutSealDiagnostic leak)
	{
		// An unaligned cut stays in the warning colour even when selected; for aligned cuts,
		// selection outranks a leak.
		PenStyle pen = Aligned(cut)
			? (state.SelectedCutId == cut.Id ? state.SelectedPen : leak != null ? state.WarningPen : state.CutPen)
			: state.WarningPen;

		// An inactive cut gates nothing, so it is drawn dashed.
		if (cut.Active != true)
			pen = pen with { Dash = LineDash.Dash };

		return pen;
	}

	static Vector3d ToView(ICoordinateTransformation toViewer, double x, double y)
	{
		(x, y) = Cartography.Transform(toViewer, x, y);

		return new Vector3d(x, y, 0);
	}

	/// <summary>Everything the scene draws, reduced to values.</summary>
	public readonly record struct MapState(
		CutDecomposition Spec, CutDecompositionResult Result, int Revision,
		int? SelectedCutId, int? SelectedSubdomainId,
		PenStyle CutPen, PenStyle SelectedPen, PenStyle WarningPen,
		SymbolStyle Grip, SymbolStyle Seed, ICoordinateTransformation ToViewer,
		CutDragReadout Readout = null, (double I, double J)? FocusedEnd = null)
	{
		public bool SameBake(in MapState o)
		{
			return ReferenceEquals(Spec, o.Spec) && ReferenceEquals(Result, o.Result) && Revision == o.Revision
				&& SelectedCutId == o.SelectedCutId && SelectedSubdomainId == o.SelectedSubdomainId
				&& CutPen == o.CutPen && SelectedPen == o.SelectedPen && WarningPen == o.WarningPen
				&& Grip == o.Grip && Seed == o.Seed && ReferenceEquals(ToViewer, o.ToViewer)
				&& Readout == o.Readout && FocusedEnd == o.FocusedEnd;
		}
	}
}
