/*
 * Contract for the scale factor, the scaled size and the centred aspect-ratio fit used when
 * resizing captures.
 */
using System.Drawing;

namespace EVRALIX.Common.Graphics
{
    public interface IScalingCalculator
    {
        float CalculateScaling(Size outputSize, Size controlSize);
        (int width, int height) CalculateScaledDimensions(Size controlSize, float scalingFactor);
        (int width, int height, int xOffset, int yOffset) CalculateAspectRatioFit(Size sourceSize, Size targetSize);
    }
}
