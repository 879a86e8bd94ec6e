using System;
using OpenTK.Mathematics;
using EVRALIX.Visualization.Geometry;

namespace EVRALIX.Visualization.Rendering
{
	/// <summary>
	/// An identity (1:1) viewport used as the overlay pass's surface under
	/// <see cref="MapScene"/>: overlay code asks the SAME viewport for both
	/// <c>WidthPx</c> and <c>WorldToScreen</c>, so one identity instance serves both
	/// roles. NOT the scene camera's mapping unless the camera is this same 1:1 viewport.
	/// </summary>
	public sealed class ScreenViewport : IViewport
	{
		public ScreenViewport(int widthPx, int heightPx)
		{
			// The exception names widthPx even when it is the height that is invalid.
			if (widthPx <= 0 || heightPx <= 0)
				throw new ArgumentOutOfRangeException(nameof(widthPx), "Viewport pixel size must be positive.");
			WidthPx = widthPx;
			HeightPx = heightPx;
			// World equals pixel space with its origin at (0,0). The y axis is not flipped, unlike
			// Viewport2D, so larger world y lies lower on screen.
			WorldBounds = new Bounds2d(0, 0, widthPx, heightPx);
		}

		public int WidthPx { get; }

		public int HeightPx { get; }

		public Bounds2d WorldBounds { get; }

		public double WorldPerPixel => 1.0;

		public Vector2d WorldToScreen(in Vector3d world) => new(world.X, world.Y);

		/// <summary>
		/// z is dropped by WorldToScreen and always returned as 0 here, so the two are inverses
		/// only in x and y.
		/// </summary>
		public Vector3d ScreenToWorld(in Vector2d screen) => new(screen.X, screen.Y, 0);

		Vector2d IViewport.WorldToScreen(in Vector3d world) => WorldToScreen(in world);

		Vector3d IViewport.ScreenToWorld(in Vector2d screen) => ScreenToWorld(in screen);
	}
}
