/*
 * Contract for scaling a captured bitmap to a target size and painting child controls with a scale
 * factor.
 */
using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX.Common.Graphics
{
    public interface IBitmapProcessor
    {
        Bitmap ScaleBitmap(Bitmap source, Size targetSize, float scalingFactor);
        void DrawChildControls(System.Drawing.Graphics graphics, Control.ControlCollection controls, float scalingFactor);
    }
}
