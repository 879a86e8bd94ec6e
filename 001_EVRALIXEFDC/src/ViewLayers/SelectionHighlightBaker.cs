using System;
using System.Collections.Generic;
using System.Drawing;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Data.InputDataModels.Propwash;
using EVRALIX.Visualization.Layers;
using PenStyle = EVRALIX.Visualization.Styles.PenStyle;
using OpenTK.Mathematics;
using ProjNet.CoordinateSystems.Transformations;

namespace EVRALIX.EFDC.ViewLayers;

/// <summary>
/// The arms of <see cref="SelectionHighlightBaker"/> for the objects that are no <see cref="SelectedObject"/>: the
/// MapLayer twin of native <c>DrawObject</c> (cells, points, polylines, ships, tracks, stations).
/// </summary>
public static partial class SelectionHighlightBaker
{
    // The native DrawObject, per object type; anything else draws nothing.
    private static void BakeObject(List<ShapeSetLayer.Shape> shapes, object obj, EVRALIX.Common.OpenGL.Viewer viewer,
        ICoordinateTransformation? trans, float level, bool showOrigin,
        Func<ICoordinateTransformation?, SelectionShapeBridge.ToScene> sceneFactory, SelectionShapeBridge.ToScene toScene)
    {
        switch (obj)
        {
            case Cell cell:
                // The cell outline at the level, in red, and its first node marked when the origin is asked for.
                var ring = new Vector3d[cell.Nodes.Length + 1];
                for (int i = 0; i < cell.Nodes.Length; i++)
                    ring[i] = toScene(cell.Nodes[i].Item1, cell.Nodes[i].Item2, level);
                ring[cell.Nodes.Length] = ring[0];
                shapes.Add(new ShapeSetLayer.Stroke(ring, new PenStyle(Color.Red, 2)));
                if (showOrigin)
                    SelectionShapeBridge.BakeMarks(shapes, new[] { ring[0] }, Color.Red, 6f);
                break;
            case BedCore core:
                // Bed cores are outlined by a red box in their own transform, not the viewer's.
                double r = viewer.Distance(6, Cartography.GetInvCoordTrans(core.Trans));
                SelectionShapeBridge.ToScene coreScene = sceneFactory(core.Trans);
                shapes.Add(new ShapeSetLayer.Stroke(new[]
                {
                    coreScene(core.X - r, core.Y - r, 0), coreScene(core.X + r, core.Y - r, 0), coreScene(core.X + r, core.Y + r, 0),
                    coreScene(core.X - r, core.Y + r, 0), coreScene(core.X - r, core.Y - r, 0),
                }, new PenStyle(Color.Red)));
                break;
            case Point3D pt:
                BakePointMarker(shapes, pt, viewer, trans, toScene);
                break;
            case DrifterPosition d:
                int idx = (d.SelectedIdx < d.X?.Length) ? d.SelectedIdx : 0;
                BakePointMarker(shapes, new Point3D(d.X[idx], d.Y[idx], d.Z[idx]), viewer, trans, toScene);
                break;
            case Polyline3D line:
                // Twice the polyline's own width, its vertices marked in yellow.
                SelectionShapeBridge.BakeOutline(shapes, line, toScene, new PenStyle(Color.Red, line.Style.Width * 2), Color.Yellow, 4f);
                break;
            case ShipInfo ship:
                BakeAllTracks(shapes, ship, Color.Red, toScene);
                break;
            case ShipTrack track:
                BakeWholeTrack(shapes, track, Color.Red, 1f, toScene);
                break;
            case ShipTrackPoint point:
                BakeBox(shapes, point.x, point.y, viewer, trans, toScene);
                break;
            case Station station when station.Type == ComparisonType.FX || station.Type == ComparisonType.CR:
                // Flux and cross-section stations are outlined along their flux polylines.
                if (station.FluxPoly != null)
                    foreach (Polyline3D flux in station.FluxPoly)
                        SelectionShapeBridge.BakeOutline(shapes, flux, toScene, new PenStyle(Color.Red, flux.Style.Width * 2), Color.Yellow, 4f);
                break;
            case Station station:
                BakeBox(shapes, station.X, station.Y, viewer, trans, toScene);
                break;
            case StationGroup group:
                BakeBox(shapes, group.X, group.Y, viewer, trans, toScene);
                break;
        }
    }

    // A red box with a yellow outline, 6 pixels half-size at the view's scale.
    private static void BakeBox(List<ShapeSetLayer.Shape> shapes, double x, double y, EVRALIX.Common.OpenGL.Viewer viewer,
        ICoordinateTransformation? trans, SelectionShapeBridge.ToScene toScene)
        => SelectionShapeBridge.BakeBoxMarker(shapes, x, y, viewer.Distance(6, Cartography.GetInvCoordTrans(trans)), toScene,
            Color.Red, new PenStyle(Color.Yellow));

    /// <summary>Every track of the ship, whole, in <paramref name="color"/> (the ship shown with all its tracks).</summary>
    internal static void BakeAllTracks(List<ShapeSetLayer.Shape> shapes, ShipInfo ship, Color color, SelectionShapeBridge.ToScene toScene)
    {
        if (ship?.Tracks == null) return;
        foreach (ShipTrack track in ship.Tracks)
            BakeWholeTrack(shapes, track, color, 1f, toScene);
    }
}
