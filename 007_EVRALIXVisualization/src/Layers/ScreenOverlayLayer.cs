using EVRALIX.Visualization.Overlays;
using EVRALIX.Visualization.Rendering;

namespace EVRALIX.Visualization.Layers
{
	/// <summary>
	/// Screen-space layer that renders an <see cref="OverlayCollection"/>. It is never selectable.
	/// </summary>
	public sealed class ScreenOverlayLayer : MapLayer
	{
		/// <summary>
		/// A null argument gets a new empty collection, so Overlays is never null.
		/// </summary>
		public ScreenOverlayLayer(OverlayCollection? overlays = null) => Overlays = overlays ?? new OverlayCollection();

		public OverlayCollection Overlays { get; }
		public override bool IsScreenSpace => true;
		/// <summary>
		/// The setter ignores the value and raises no Invalidated.
		/// </summary>
		public override bool IsSelectable { get => false; set { } }

		public override void Render(IRenderContext ctx, IViewport view) => Overlays.Render(ctx, view);
	}
}
