using System;
using System.Runtime.CompilerServices;
using EVRALIX.Common.Mapping;
using ProjNet.CoordinateSystems.Transformations;
using OpenTK.Mathematics;

namespace EVRALIX.Common.ViewLayers
{
	/// <summary>
	/// Shared corner-building arithmetic for cell-map quads and their highlights.
	/// </summary>
	public static class CellQuadGeometry
	{
		// Corner sign-pattern: (-,-) (+,-) (+,+) (-,+).
		private static readonly int[] SgnX = { -1, 1, 1, -1 };
		/// <summary>
		/// The corners run bottom-left, bottom-right, top-right, top-left, which is
		/// counter-clockwise with y up.
		/// </summary>
		private static readonly int[] SgnY = { -1, -1, 1, 1 };

		/// <summary>
		/// Corner count of a cell polygon: 4 open, 5 closed.
		/// </summary>
		public static int CornerCount(bool closed) => closed ? 5 : 4;

		/// <summary>
		/// Half-extent of a cell in model space; irregular cells are scaled by their size
		/// relative to the grid maximum.  Regular geometry is unit-sized.
		/// </summary>
		public static float HalfExtent(bool regular, float size, float maxSize) =>
			regular ? 0.5f : 0.5f / maxSize * size;

		/// <summary>
		/// Four (fill) or five (closed outline) model-space corners for a cell at
		/// <paramref name="centerX"/>, <paramref name="centerY"/> with per-cell dimensions (
		/// <paramref name="dx"/>, <paramref name="dy"/>) and grid maxima (<paramref name="maxDx"/>,
		/// <paramref name="maxDy"/>), transformed to the viewer CRS.
		/// </summary>
		public static Vector3d[] Corners(float centerX, float centerY, float dx, float dy,
		                                 float maxDx, float maxDy, bool regular, bool closed,
		                                 ICoordinateTransformation toViewer = null) {
			var corners = new Vector3d[CornerCount(closed)];
			Corners(corners, centerX, centerY, dx, dy, maxDx, maxDy, regular, closed, toViewer);
			return corners;
		}

		/// <summary>
		/// Span form writing into a caller-provided buffer.
		/// </summary>
		public static void Corners(Span<Vector3d> corners, float centerX, float centerY, float dx, float dy,
		                           float maxDx, float maxDy, bool regular, bool closed,
		                           ICoordinateTransformation toViewer = null) {
			// The buffer must hold CornerCount(closed) entries, or the Span indexer throws
			// IndexOutOfRangeException.
			float hx = HalfExtent(regular, dx, maxDx);
			float hy = HalfExtent(regular, dy, maxDy);

			for (int c = 0; c < 4; c++) {
				corners[c] = ToView(toViewer, centerX + SgnX[c] * hx,
				                    centerY + SgnY[c] * hy);
			}

			if (closed) {
				// Copying the transformed first corner closes the ring exactly, without a second
				// transform.
				corners[4] = corners[0];
			}
		}

		private static Vector3d ToView(ICoordinateTransformation toViewer, double x, double y) {
			(x, y) = Cartography.Transform(toViewer, x, y);
			return new Vector3d(x, y, 0);
		}

	}
}
