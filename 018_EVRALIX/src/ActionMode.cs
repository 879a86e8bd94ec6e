namespace EVRALIX
{
    /// <summary>
    /// The commands of the grid generation view's context menu (frm_GridGeneration.ShowContextMenu),
    /// kept as each menu item's Tag.
    /// </summary>
    public enum ActionMode
    {
        ViewFullExtent,
        SetLowerLeft,
        SetUpperRight,
        SetForcalPoint,
        ActiveGridCell,
        DeactiveGridCell,
        FlipI,
        FlipJ,
        TransposeIJ
    }
}
