using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX;
using PelriRio;
using EVRALIX.EE.Properties;

namespace EVRALIX.EE
{
    /// <summary>
    /// Marks charts of the Demo version of the software with a watermark
    /// </summary>
    public static class DemoWatermark
    {
        private static Bitmap s_watermarkBitmap;

        public static Bitmap WaterMark()
        {
            // Only an activated demo license without the bypass gets a watermark; every other case
            // returns null and nothing is drawn.
            if (LicInfo.IsActivated && LicInfo.IsDemo && !ActLicense.PMCBypass)
            {
                // Cached after the first successful load. A null load is not cached, so it is
                // tried again on the next call.
                return s_watermarkBitmap ??= LoadWatermarkBitmap();
            }
            return null;
        }

        private static Bitmap LoadWatermarkBitmap()
        {
            const string resourceName = "EVRALIX.EE.Resources.watermark.png";
            using var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
            if (stream != null)
            {
                using var source = new Bitmap(stream);
                // Copied because a GDI+ bitmap built from a stream needs that stream for its whole
                // life, and the stream is closed here.
                return new Bitmap(source);
            }

            // Fallback to legacy resx resource
            return Resources.ResourceManager.GetObject("watermark") as Bitmap;
        }

        public static void DrawWaterMark(object sender, PaintEventArgs e)
        {
            var watermarkBitmap = WaterMark();
            // Senders that are not EVRALIXChart instances get no watermark.
            if (watermarkBitmap == null || !(sender is EVRALIXChart chart)) return;

            Rectangle clientArea = chart.ClientRectangle;

            // Calculate the scaled size of the watermark, e.g., 20% of the EVRALIXChart's width
            float scalingFactor = (clientArea.Width * 0.2f) / watermarkBitmap.Width;
            int scaledWidth = (int)(watermarkBitmap.Width * scalingFactor);
            int scaledHeight = (int)(watermarkBitmap.Height * scalingFactor);

            int x = (clientArea.Width - scaledWidth) / 2;   // Center horizontally
            int y = (clientArea.Height - scaledHeight) / 2; // Center vertically

            // Draw the watermark within the EVRALIXChart's client rectangle
            e.Graphics.DrawImage(watermarkBitmap, x, y, scaledWidth, scaledHeight);
        }
    }
}
