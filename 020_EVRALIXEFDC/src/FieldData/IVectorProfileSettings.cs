/*
 * Display settings for a vector profile: vertical exaggeration, reversed direction, and a grid
 * toggle with its Pen.
 */
using System.Drawing;

namespace EVRALIX.EFDC.FieldData
{
    public interface IVectorProfileSettings
    {
        float VerticalExaggeration { get; set; }
        bool ReverseDirection { get; set; }
        bool ShowGrid { get; set; }
        Pen GridLineStyle { get; set; }
    }
}
