namespace EVRALIX.Common.Graphics.Controls
{
    using System;

    /// <summary>
    /// Raster policy for the North Arrow: decides when the cached arrow bitmap must be rebuilt
    /// and resolves the arrow's placement.
    /// </summary>
    public static class NorthArrowRaster
    {
        /// <summary>Decide whether the cached arrow buffer needs rebuilding for the next rasterization key.</summary>
        /// <remarks>
        /// Returns true when there is no current key or when any of style, width, height or angle differs.
        /// </remarks>
        public static bool ShouldRerasterize(NorthArrowRasterKey? current, in NorthArrowRasterKey next)
        {
            // No key means nothing has been rasterized yet.
            if (current is null)
            {
                return true;
            }
            // Record equality compares all four fields; Angle uses exact float comparison, so any
            // angle change triggers a rebuild.
            return !current.Value.Equals(next);
        }

        /// <summary>Resolve the persisted geometry against the current control state.</summary>
        /// <param name="ctlPresent">True when the parent control exists.</param>
        /// <param name="ctlVisible">Visible flag of the parent control.</param>
        /// <param name="ctlLeft">Left x of the parent control's bounds.</param>
        /// <param name="ctlTop">Top y of the parent control's bounds.</param>
        /// <param name="ctlWidth">Width of the parent control's bounds.</param>
        /// <param name="ctlHeight">Height of the parent control's bounds.</param>
        /// <param name="ownVisible">The arrow's own Visible value.</param>
        /// <param name="ownLeft">The arrow's own Left value.</param>
        /// <param name="ownTop">The arrow's own Top value.</param>
        /// <param name="defaultWidth">Default width.</param>
        /// <param name="defaultHeight">Default height.</param>
        /// <returns>
        /// A <see cref="NorthArrowPlacementResult"/> with the resolved (Left, Top, Width, Height, Visible).
        /// </returns>
        /// <remarks>
        /// Width and Height take the control's values when the control is present and reports a
        /// positive size; otherwise the defaults are used. Left, Top and Visible come from the
        /// arrow's own values.
        /// </remarks>
        public static NorthArrowPlacementResult ResolvePersisted(
            bool ctlPresent,
            bool ctlVisible,
            int ctlLeft,
            int ctlTop,
            int ctlWidth,
            int ctlHeight,
            bool ownVisible,
            int ownLeft,
            int ownTop,
            int defaultWidth,
            int defaultHeight)
        {
            int w = defaultWidth;
            int h = defaultHeight;
            int top = 0;
            bool vis = true;
            if (ctlPresent)
            {
                vis = ctlVisible;
                top = ctlTop;
                // Width and height fall back independently. With ctlWidth 0, ctlHeight 40 and
                // defaults 64x64, the result is 64x40.
                if (ctlWidth > 0)
                {
                    w = ctlWidth;
                }
                if (ctlHeight > 0)
                {
                    h = ctlHeight;
                }
            }

            // Left always comes from the arrow's own value, whether or not the control is present.
            int left = ownLeft;

            // Top and Visible always end up as the arrow's own values.
            top = ownTop;
            vis = ownVisible;
            return new NorthArrowPlacementResult(left, top, w, h, vis);
        }
    }
}
