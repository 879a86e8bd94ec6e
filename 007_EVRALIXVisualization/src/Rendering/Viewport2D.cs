using System;
using OpenTK.Mathematics;
using EVRALIX.Visualization.Geometry;

namespace EVRALIX.Visualization.Rendering
{
	/// <summary>
	/// The 2-D top-down viewport: a uniform pixels-per-world scale that PRESERVES aspect
	/// (unlike the legacy stretch-to-fill) and a screen y-axis
	/// that increases DOWNWARD (so world-north = up). Given a requested world extent and a pixel
	/// size, the realized <see cref="WorldBounds"/> are the requested extent grown symmetrically on
	/// one axis to match the pixel aspect, same center.
	/// </summary>
	public sealed class Viewport2D : IViewport
	{
		private readonly double _scale;

		public Viewport2D(Bounds2d requestedExtent, int widthPx, int heightPx)
		{
			if (widthPx <= 0 || heightPx <= 0)
				throw new ArgumentOutOfRangeException(nameof(widthPx), "Viewport pixel size must be positive.");
			// A positive area keeps _scale finite and non-zero, which WorldPerPixel and
			// ScreenToWorld depend on when they divide by it.
			if (requestedExtent.Width <= 0 || requestedExtent.Height <= 0)
				throw new ArgumentException("World extent must have positive area.", nameof(requestedExtent));

			WidthPx = widthPx;
			HeightPx = heightPx;

			// One scale that fits the requested extent inside the pixel rect; the other world
			// axis grows to keep aspect.
			_scale = Math.Min(
				widthPx / requestedExtent.Width,
				heightPx / requestedExtent.Height);

			// Example: an extent of 100×50 at 400×400 px gives scale = min(4, 8) = 4 px per unit
			// and half-sizes of 50 and 50, so the height grows from 50 to 100 about the same
			// center.
			var halfW = (widthPx / _scale) / 2.0;
			var halfH = (heightPx / _scale) / 2.0;
			var cx = requestedExtent.CenterX;
			var cy = requestedExtent.CenterY;
			WorldBounds = new Bounds2d(cx - halfW, cy - halfH, cx + halfW, cy + halfH);
		}

		public int WidthPx { get; }

		public int HeightPx { get; }

		public Bounds2d WorldBounds { get; }

		public double WorldPerPixel => 1.0 / _scale;

		/// <summary>
		/// World MinY maps to screen y = HeightPx (the bottom edge), and MaxY maps to 0 (the top).
		/// </summary>
		public Vector2d WorldToScreen(in Vector3d world)
			// y-down: higher world-y maps to smaller screen-y.
			=> new(
				(world.X - WorldBounds.MinX) * _scale,
				HeightPx - (world.Y - WorldBounds.MinY) * _scale);

		/// <summary>
		/// The exact inverse of WorldToScreen in x and y; z is not recoverable.
		/// </summary>
		public Vector3d ScreenToWorld(in Vector2d screen)
			// World returned with z = 0.
			=> new(
				WorldBounds.MinX + screen.X / _scale,
				WorldBounds.MinY + (HeightPx - screen.Y) / _scale,
				0);

		// Explicit interface implementations forward to the public members above.
		Vector2d IViewport.WorldToScreen(in Vector3d world) => WorldToScreen(in world);

		Vector3d IViewport.ScreenToWorld(in Vector2d screen) => ScreenToWorld(in screen);
	}
}
