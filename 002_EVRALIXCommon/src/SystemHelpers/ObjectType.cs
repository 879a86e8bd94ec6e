namespace EVRALIX.Common.SystemHelpers
{
    /// <summary>
    /// What a SelectedObject points at in a view: a grid or overlay item, a spline, a ship or
    /// track item, and so on. The names are those the views and layers select by; names for the
    /// same hit (a layer's and its callers') share one value.
    /// </summary>
    public enum ObjectType
    {
        None,
        Cell,
        OverlayGridBlock = Cell,
        Element,
        Node,
        GridBlock,
        GridNode,
        PolyLine3D,
        Polyline,
        OverlayPolyLine3D = Polyline,
        Polyline3D = Polyline,
        PolyLineNode = Polyline,
        Spline,
        SplineNode = Spline,
        SplineObject = Spline,
        SplineCollection,
        SplineObjectCollection = SplineCollection,
        Track,
        TrackPoint,
        DrifterSite,
        Ship,
        SHIP,
        SHIP_TRACK_POINT,
        ShipDelete,
        ShipInfo,
        ShipSite,
        ShipTrack,
        ShipTrackBreak,
        ShipTrackDelPt,
        ShipTrackDelete,
        ShipTrackPoint,
        ShipWakeSite,
        PropWashShip,
        PropWashTrackCurrent,
        PropWashTracksAll,
        VSShip,
        VSStack,
        VesselWindow
    }
}
