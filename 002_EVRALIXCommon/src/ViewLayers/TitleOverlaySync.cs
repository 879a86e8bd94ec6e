using EVRALIX.Visualization.Layers.Overlays;
using EVRALIX.Visualization.Overlays;

namespace EVRALIX.Common.ViewLayers
{
    /// <summary>
    /// Keeps the two title <see cref="TextOverlay"/>s in step with their persisted
    /// <see cref="TitleSettings"/>.
    /// </summary>
    public static class TitleOverlaySync
    {
        /// <summary>
        /// Gap between the viewport's top edge and the main title's top edge.
        /// </summary>
        public const double TopMarginPx = 12;

        /// <summary>
        /// Sets the main title first, then the sub title placed beneath it. Example: a main title
        /// of height 23 puts the sub title at 12 + 23 = 35 px from the top.
        /// </summary>
        public static void Sync(TextOverlay main, TextOverlay sub, ViewSettings settings)
        {
            Sync(main, settings.MainTitle, TopMarginPx);

            // Below the main title rather than at the viewport edge, so the two titles are not
            // drawn on top of each other.
            Sync(sub, settings.SubTitle, TopMarginPx + settings.MainTitle.Height);
        }

        private static void Sync(TextOverlay overlay, TitleSettings title, double offsetY)
        {
            overlay.Text = title.Text;
            // A title with empty text stays hidden even when Visible is true.
            overlay.Visible = title.Visible && title.Text != "";
            overlay.Style = title.Style;
            overlay.Placement = OverlayPlacement.At(
                OverlayAnchor.TopCenter,
                offsetX: 0,
                offsetY: offsetY);
        }
    }
}
