/*
 * Default implementations of the three graphics interfaces. One parses labels such as "1920x1080"
 * into sizes, and one computes a fit-inside scale factor and letterbox placement. ScaleBitmap uses
 * that fit to centre the source on a white canvas. DrawChildControls renders each visible child to
 * its own bitmap and then draws it at scaled coordinates.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX.Common.Graphics
{
    public class ResolutionParser : IResolutionParser
    {
        public Size ParseResolution(string resolution, Size defaultSize)
        {
            if (string.Equals(resolution, "Screen Size", StringComparison.OrdinalIgnoreCase))
            {
                return defaultSize;
            }

            // Everything from the first '(' onward is dropped and the rest trimmed, so "1280x720
            // (HD)" becomes "1280x720". Only a lowercase 'x' separates the two numbers.
            var resolutionParts = resolution.Split('(')[0].Trim();
            var dimensions = resolutionParts.Split('x');

            // int.TryParse accepts surrounding whitespace, so "1280 x 720" also parses. A third
            // part or a non-number falls back to the default.
            if (dimensions.Length == 2 && 
                int.TryParse(dimensions[0], out int width) && 
                int.TryParse(dimensions[1], out int height))
            {
                return new Size(width, height);
            }

            return defaultSize;
        }
    }

    public class ScalingCalculator : IScalingCalculator
    {
        public float CalculateScaling(Size outputSize, Size controlSize)
        {
            // A 1000x1000 output for a 500x250 control gives min(2, 4) = 2.
            return Math.Min(
                (float)outputSize.Width / controlSize.Width,
                (float)outputSize.Height / controlSize.Height
            );
        }

        public (int width, int height) CalculateScaledDimensions(Size controlSize, float scalingFactor)
        {
            // The casts truncate toward zero, so a product just under a whole number loses one
            // pixel.
            return (
                width: (int)(controlSize.Width * scalingFactor),
                height: (int)(controlSize.Height * scalingFactor)
            );
        }

        public (int width, int height, int xOffset, int yOffset) CalculateAspectRatioFit(Size sourceSize, Size targetSize)
        {
            float sourceAspectRatio = (float)sourceSize.Width / sourceSize.Height;
            float targetAspectRatio = (float)targetSize.Width / targetSize.Height;
            
            int scaledWidth, scaledHeight;
            int xOffset = 0, yOffset = 0;

            // A wider target keeps the full height and centres the image horizontally; otherwise
            // the full width is kept and the image is centred vertically. For example, 800x600
            // into 1920x1080 gives 1440x1080 at x offset 240.
            if (targetAspectRatio > sourceAspectRatio)
            {
                scaledHeight = targetSize.Height;
                scaledWidth = (int)(scaledHeight * sourceAspectRatio);
                xOffset = (targetSize.Width - scaledWidth) / 2;
            }
            else
            {
                scaledWidth = targetSize.Width;
                scaledHeight = (int)(scaledWidth / sourceAspectRatio);
                yOffset = (targetSize.Height - scaledHeight) / 2;
            }

            return (scaledWidth, scaledHeight, xOffset, yOffset);
        }
    }

    public class BitmapProcessor : IBitmapProcessor
    {
        private readonly IGraphicsFactory _graphicsFactory;

        public BitmapProcessor(IGraphicsFactory graphicsFactory)
        {
            _graphicsFactory = graphicsFactory;
        }

        public Bitmap ScaleBitmap(Bitmap source, Size targetSize, float scalingFactor)
        {
            Bitmap scaledBitmap = _graphicsFactory.CreateBitmap(targetSize.Width, targetSize.Height);
            
            using (var graphics = _graphicsFactory.CreateGraphics(scaledBitmap))
            {
                // Cleared to white so the bars left around the fitted image are white.
                graphics.Clear(Color.White);
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

                var scalingCalculator = new ScalingCalculator();
                var (width, height, xOffset, yOffset) = scalingCalculator.CalculateAspectRatioFit(source.Size, targetSize);

                graphics.DrawImage(source, xOffset, yOffset, width, height);
            }
            
            return scaledBitmap;
        }

        public void DrawChildControls(System.Drawing.Graphics graphics, Control.ControlCollection controls, float scalingFactor)
        {
            foreach (Control childControl in controls)
            {
                if (childControl.Visible)
                {
                    // Each child is drawn at its own unscaled size and then stretched to its
                    // scaled position and size. The temporary bitmap is disposed after each child.
                    using (Bitmap childBitmap = _graphicsFactory.CreateBitmap(childControl.Width, childControl.Height))
                    {
                        childControl.DrawToBitmap(childBitmap, new Rectangle(0, 0, childControl.Width, childControl.Height));
                        graphics.DrawImage(
                            childBitmap,
                            childControl.Left * scalingFactor,
                            childControl.Top * scalingFactor,
                            childControl.Width * scalingFactor,
                            childControl.Height * scalingFactor
                        );
                    }
                }
            }
        }
    }
}
