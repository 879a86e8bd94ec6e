/*
 * Turns a resolution string into a Size, or returns the given fallback.
 */
using System.Drawing;

namespace EVRALIX.Common.Graphics
{
    public interface IResolutionParser
    {
        Size ParseResolution(string resolution, Size defaultSize);
    }
}
