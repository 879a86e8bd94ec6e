namespace EVRALIX.Common.Graphics;

/// <summary>
/// Single choke point for ToolStrip rendering policy in this app - menu bars, context menus,
/// ToolStripDropDownButton menus, and ToolStrip buttons.
/// </summary>
public sealed class IconToolStripRenderer : ToolStripProfessionalRenderer
{
    /// <summary>
    /// Draws a disabled item with the disabled variant recorded for its bound image instead of the
    /// stock grayed image. Items without such a variant take the stock path.
    /// </summary>
    protected override void OnRenderItemImage(ToolStripItemImageRenderEventArgs e)
    {
        // Only disabled items whose image has a recorded variant take the custom path.
        var disabled = e.Item is not null && !e.Item.Enabled && e.Image is not null
            ? Icons.DisabledImageFor(e.Image)
            : null;
        if (disabled is null)
        {
            base.OnRenderItemImage(e);
            return;
        }
        // Let the base class render with no image, then draw the disabled variant into the image rectangle.
        base.OnRenderItemImage(new ToolStripItemImageRenderEventArgs(e.Graphics, e.Item, null, e.ImageRectangle));
        var rect = e.ImageRectangle;
        // An empty image rectangle leaves nothing to draw into.
        if (rect.Width <= 0 || rect.Height <= 0)
        {
            return;
        }
        // The whole variant is scaled into the image rectangle.
        e.Graphics.DrawImage(disabled, rect, new Rectangle(Point.Empty, disabled.Size), GraphicsUnit.Pixel);
    }

    /// <summary>
    /// Checkbox column rendering that does not stretch undersized check images, while leaving
    /// high contrast to the stock path.
    /// </summary>
    protected override void OnRenderItemCheck(ToolStripItemImageRenderEventArgs e)
    {
        var image = e.Image;
        var box = e.ImageRectangle;
        // Images that already fill the box, and all images in high contrast, use the stock path.
        if (image is null || SystemInformation.HighContrast || (image.Width >= box.Width && image.Height >= box.Height))
        {
            base.OnRenderItemCheck(e);
            return;
        }
        // Undersized check image: let the base class lay out the check with no image, then draw ours
        // centred in the image rectangle.
        base.OnRenderItemCheck(new ToolStripItemImageRenderEventArgs(e.Graphics, e.Item, null, box));
        // For example, a 16 px image in a 20 px box is offset by 2 on each axis.
        var drawRect = new Rectangle(
            box.X + ((box.Width - image.Width) / 2),
            box.Y + ((box.Height - image.Height) / 2),
            image.Width,
            image.Height);
        if (e.Item is not null && !e.Item.Enabled)
        {
            // The framework's own disabled treatment of the image.
            var disabled = CreateDisabledImage(image);
            try
            {
                e.Graphics.DrawImage(disabled, drawRect);
            }
            finally
            {
                disabled.Dispose();
            }
        }
        else
        {
            e.Graphics.DrawImage(image, drawRect);
        }
    }
}
