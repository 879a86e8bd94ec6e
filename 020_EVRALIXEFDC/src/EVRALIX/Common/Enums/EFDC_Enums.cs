/*
 * Two enumerations, CellPosition and ShadingOptions, whose members take default values from 0 in
 * declaration order, so reordering them changes those values.
 */
namespace EVRALIX.Common.Enums
{
    /// <summary>
    /// Cell Position as a point
    /// </summary>
    public enum CellPosition
    {
        Center,
        Min,
        Max,
        HalfOffset,
        Media
    }

    public enum ShadingOptions
    {
        TopHSVScale,
        CuspHSVScale,
        BottomHSVScale,
        TopGreyScale,
        CuspGreyScale,
        BottomGreyScale,
        TopBwr2DScale,
        CuspBwr2DScale,
        BottomBwr2DScale,
        None
    }
}
