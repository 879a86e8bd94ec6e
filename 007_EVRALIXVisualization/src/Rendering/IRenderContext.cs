using System;
using System.Drawing;
using OpenTK.Mathematics;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Styles;
using EVRALIX.Visualization.Text;

namespace EVRALIX.Visualization.Rendering
{
	/// <summary>
	/// The drawing surface every backend implements. Coordinates are <b>world</b> coordinates and
	/// <b>z is always carried</b> (a 2-D feature sets z = 0). Ownership/transform policy lives in
	/// the layer above the context (layer-owned 3-D frames; per-feature <c>Elevated</c> samples),
	/// so contexts do no auto-drape. The interface is deliberately small enough for a GDI or other
	/// non-GL backend to implement fully and deterministically.
	/// </summary>
	public interface IRenderContext
	{
		// ---- 2-D primitives (MVP required) ----

		/// <summary>Stroke a polyline through <paramref name="pts"/> with <paramref name="style"/>.</summary>
		void DrawPolyline(ReadOnlySpan<Vector3d> pts, in PenStyle style);

		/// <summary>Draw a marker symbol at each point (same style for the whole set).</summary>
		void DrawPoints(ReadOnlySpan<Vector3d> pts, in SymbolStyle style);

		/// <summary>Fill a (possibly concave) polygon.</summary>
		void FillPolygon(ReadOnlySpan<Vector3d> pts, in FillStyle style);

		/// <summary>
		/// Draw text anchored at <paramref name="anchor"/> (world coordinates) per the anchor/
		/// offset fields of <paramref name="style"/>.
		/// </summary>
		void DrawText(string text, Vector3d anchor, in TextStyle style);

		// ---- images and meshes ----

		/// <summary>
		/// Draw a raster image stretched to <paramref name="extent"/>. Overlay/tile renderers use
		/// this for their diagnostics and fallback paths.
		/// </summary>
		void DrawImage(ImageBuffer image, in Bounds2d extent);

		/// <summary>
		/// Draw a stream-cached (or one-shot) triangle mesh.
		/// </summary>
		void DrawMesh(IGeometryCache mesh, in MaterialStyle material);

		/// <summary>
		/// Upload a mesh to the backend's persistent storage (VBOs on OpenTK; nothing resides
		/// persistently on the GDI context).
		/// </summary>
		IGeometryCache CreateCache(MeshData mesh);

		/// <summary>
		/// Compose <paramref name="worldTransform"/> over the current world→view transform until the
		/// returned scope is disposed. Rotate/translate preserve stroke/point
		/// sizes (the GPU path is model-matrix concatenation); layer-normalized unit spaces
		/// supply this matrix.
		/// </summary>
		IDisposable PushTransform(in Matrix4d worldTransform);

		/// <summary>
		/// Clip subsequent drawing to <paramref name="worldRect"/> (world coordinates, projected
		/// through the current world→view transform) until the returned scope is disposed.
		/// </summary>
		IDisposable PushClip(in Bounds2d worldRect);

		// ---- MVP-optional ergonomics with universal defaults ----

		/// <summary>
		/// Per-vertex colored polyline. Override when the context can honor per-vertex colors
		/// (<c>RenderCapabilities.PerVertexColor</c>); the default draws segment-by-segment, each
		/// segment in the style of its first vertex — correct, just unimplemented fast path.
		/// </summary>
		public void DrawPolyline(ReadOnlySpan<Vector3d> pts, ReadOnlySpan<Color> colors, in PenStyle style)
		{
			// Without this check a shorter color span would fail partway with an index error; a
			// longer one would be silently ignored.
			if (colors.Length != pts.Length)
				throw new ArgumentException("One color per vertex required.", nameof(colors));
			// n points give n-1 segments, each in the color of its first vertex, so the last
			// vertex's color is never used. Example: 4 points draw 3 segments in colors[0..2].
			// Zero or one point draws nothing.
			for (var i = 0; i + 1 < pts.Length; i++)
				DrawPolyline(pts.Slice(i, 2), new PenStyle(colors.At(i), style.Width, style.Dash));
		}

		/// <summary>
		/// Per-vertex colored markers. Override per-vertex capability; the default draws
		/// contiguous same-colored runs as one call each.
		/// </summary>
		public void DrawPoints(ReadOnlySpan<Vector3d> pts, ReadOnlySpan<Color> colors, in SymbolStyle style)
		{
			if (colors.Length != pts.Length)
				throw new ArgumentException("One color per vertex required.", nameof(colors));
			var start = 0;
			// The loop runs up to and including pts.Length so the final run is flushed. Example:
			// colors R,R,G give two calls, points 0–1 in red and point 2 in green. An empty span
			// makes no call.
			for (var i = 1; i <= pts.Length; i++)
			{
				// The i == pts.Length test must come first; the short-circuit keeps colors[i] from
				// reading past the end.
				if (i == pts.Length || colors.At(i) != colors.At(start))
				{
					DrawPoints(pts.Slice(start, i - start), new SymbolStyle(colors.At(start), style.SizePx, style.Shape));
					start = i;
				}
			}
		}

		/// <summary>
		/// Draw text AND report where the backend placed it, for hit-testing.
		/// <see cref="DrawText"/> is unchanged. The returned quad is something the backend WAS
		/// KNOWN to place — null when it can't know (the universal default).
		/// </summary>
		public TextQuad? DrawTextPlaced(string text, Vector3d anchor, in TextStyle style)
		{
			// The text is still drawn; null tells the caller that no placement is known, so it
			// must not hit-test this label.
			DrawText(text, anchor, style);
			return null;
		}

		/// <summary>Disjoint segments: consecutive pairs (odd-length drops the trailing point).</summary>
		public void DrawSegments(ReadOnlySpan<Vector3d> pts, in PenStyle style)
		{
			// Steps by two. Example: 5 points draw pairs (0,1) and (2,3), and point 4 is dropped.
			for (var i = 0; i + 1 < pts.Length; i += 2)
				DrawPolyline(pts.Slice(i, 2), in style);
		}

		/// <summary>
		/// Per-vertex colored segments. Override per-vertex capability; the default draws each
		/// pair in its first vertex's color.
		/// </summary>
		public void DrawSegments(ReadOnlySpan<Vector3d> pts, ReadOnlySpan<Color> colors, in PenStyle style)
		{
			if (colors.Length != pts.Length)
				throw new ArgumentException("One color per vertex required.", nameof(colors));
			// Each pair uses its first vertex's color; the second vertex's color is never read.
			for (var i = 0; i + 1 < pts.Length; i += 2)
				DrawPolyline(pts.Slice(i, 2), new PenStyle(colors.At(i), style.Width, style.Dash));
		}

		/// <summary>Screen-space point sprites (the hot-path marker); the default draws white-styled circles in the per-point colors.</summary>
		public void DrawPointSprites(ReadOnlySpan<Vector3d> pts, ReadOnlySpan<Color> colors, float sizePx)
		{
			if (colors.Length != pts.Length)
				throw new ArgumentException("One color per point required.", nameof(colors));
			// White is a placeholder style. The colored DrawPoints overload builds each run's
			// style from colors, so White is never drawn by this default.
			DrawPoints(pts, colors, new SymbolStyle(Color.White, sizePx, SymbolShape.Circle));
		}

		// ---- per-scene constants (non-strict by default) ----

		/// <summary>
		/// Install per-scene constants for the draws until the returned scope is disposed
		/// (<paramref name="state"/>.<see cref="SceneState.Light"/> carries the lighting). The
		/// default scope is a no-op: GDI has no lighting and the 2-D contexts need none.
		/// </summary>
		public IDisposable BeginScene(in SceneState state) => NullScope.Instance;
	}

	/// <summary>Shared scope used by default capability methods and best-effort contexts.</summary>
	internal sealed class NullScope : IDisposable
	{
		/// <summary>
		/// The private constructor keeps Instance the only object, and because Dispose does
		/// nothing, it can be disposed any number of times.
		/// </summary>
		private NullScope() { }
		public static readonly NullScope Instance = new();
		public void Dispose() { }
	}
}
