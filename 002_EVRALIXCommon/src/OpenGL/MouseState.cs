namespace EVRALIX.Common.OpenGL
{
    /// <summary>
    /// What a mouse drag in a map view is doing at the moment (the grid editor's m_currState).
    /// </summary>
    public enum MouseState
    {
        None = 0,
        Selecting,
        Editing,
        PanWorld,
        ZoomOut,
        RubberBand,
        RubberLine,
        DrawingSpline,
        DrawingPolyline,
        EditingSpline,
        InstantiatingSpline,
        InstantiatingPolyline,
        TranslatePolyline,
        MoveGridNode,
        MovePolylineNode,
    }
}
