namespace EVRALIX.Common.SystemHelpers
{
    /// <summary>
    /// What a SelectedObject points at in a view: a grid or overlay item, a spline, a ship or
    /// track item, and so on. The names are those the views and layers select by.
    /// </summary>
    public enum ObjectType
    {
        None,
        Cell,
        Element,
        Node,
        GridBlock,
        GridNode,
        OverlayGridBlock,
        OverlayPolyLine3D,
        PolyLine3D,
        Polyline3D,
        Polyline,
        PolyLineNode,
        Spline,
        SplineNode,
        SplineCollection,
        SplineObject,
        SplineObjectCollection,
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
