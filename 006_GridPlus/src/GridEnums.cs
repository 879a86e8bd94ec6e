namespace GridPlus
{
    /// <summary>
    /// Cell property a curvilinear grid is coloured by (CurvilinearGrid.PropertyType).
    /// </summary>
    public enum GridProperties
    {
        None = 0,
        Orthogonal,
        AspectRatio,
        Area,
        DX,
        DY,
        NodeZ,
        MinDXDY,
    }

    /// <summary>
    /// Labels drawn on a curvilinear grid (CurvilinearGrid.LabelType).
    /// </summary>
    public enum GridLabels
    {
        None = 0,
        CellL,
        CellIJ,
        NodeIJ,
        NodeZ,
        IJC,
    }

    /// <summary>
    /// Result of the checks of GridNode.Status, in the order they are made.
    /// </summary>
    public enum NodeStatus
    {
        Valid = 0,
        OverIndex,
        NegativeIndex,
        Inactive,
        Invalid,
    }

    /// <summary>
    /// Cell codes kept in GridNode.Code, as in EFDC's cell.inp: 0 no cell, 5 a Cartesian water
    /// cell; codes from 1 to 8 are active cells, 9 and above are not.
    /// </summary>
    public static class BCType
    {
        public const byte NONE = 0;
        public const byte CartesianInterior = 5;
    }

    /// <summary>
    /// Bounds of the cell codes a generated grid gives its nodes (GridNode.Code).
    /// </summary>
    public static class HasProperties
    {
        public const byte Empty = 0;
        public const byte Property2D = 5;
        public const byte Property9 = 9;
    }

    /// <summary>
    /// What dragging a grid's ControlPoint does: move the grid (Focal), turn it or resize it.
    /// </summary>
    public enum ControlType
    {
        Focal = 0,
        Rotation,
        Resize,
    }

    /// <summary>
    /// Kind of an edit step, written with each undo snapshot (UndoRedo.Save).
    /// </summary>
    public enum ActionType
    {
        Baseline = 0,
        // layers
        CreateOverlayLayer, CreateTransectLayer, CreateSplineLayer, RemoveLayers,
        ImportOverlayLayer, ImportTransectLayer, ImportScatterLayer, ImportLabelLayer, ImportDEMLayer,
        ImportSpline, ImportCVLGrid, ImportRGFGrid, ImportEFDCGrid, CreateDEM,
        // grids
        CreateCurvilinearGrid, CreateRegularGrid, CreateRadialGrid, CreateGridFromSplines,
        RefineGrid, GuidingRefineGrid, CoarsenGrid, OrthogonalizeGrid, SmoothGridLine, MirrorGridLine,
        LineAttraction, LineRepulsion, FitGridToNearestSpline, ExtractGrid, ConnectGrid, ModifyGridIndex,
        SetGridProperties, AddGridNode, MoveGridNode, DeleteGridNode, ActiveNode, DeactiveNode,
        ActiveGridCell, DeactiveGridCell, DeleteGridBlock, DeleteGridOutsideBlock,
        // splines
        CreateSpline, AddSpline, CopySpline, DeleteSpline, JoinSpline, BreakSpline,
        AddSplineNode, MoveSplineNode, DeleteSplineNode, InsertSplineControlPoint, DeleteSplineControlPoint,
        // polylines
        CreatePolyline, AddPolyline, CopyPolyline, DeletePolyline, BreakPolyline,
        AddPolylineNode, MovePolylineNode, DeletePolylineNode, DeletePolylineSegment,
    }

    /// <summary>
    /// System of equations F(x) = f solved by Broyden.broyden_update; custom is handed on to it.
    /// </summary>
    public delegate void Function(double[] x, ref double[] f, object custom);
}
