/*
 * Builds map overlay layers from a model: polylines that boundary-condition groups locate on the
 * model grid, and points taken from the calibration stations. Each static method creates a new
 * OverlayLayer, fills its Objects list and returns it, so nothing is shared between calls. A
 * boundary group turns its position into a list of Polyline3D through Location(model.Grid), and
 * every polyline in that list is added. Two of the methods return null instead of an empty layer
 * when the grid or the station set is missing.
 */
using System.Collections.Generic;
using System.Drawing;

using EVRALIX.Common.Geometry;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
  public class EE_Overlay
  {
    #region Public Methods

    /// <summary>
    /// Create overlay of the grid boundary
    /// </summary>
    /// <param name="id">Overlay ID</param>
    /// <param name="model">Model object</param>
    public static OverlayLayer GridOverlay(int id, Model model)
    {
      // Null here, not an empty layer, so callers must check the result before using it.
      if (model.Grid == null) return null;
      OverlayLayer oLayer = new();

      // Only BcGroupLevel groups contribute, so this layer holds the same polylines as the first
      // loop of BoundaryLocations, without the visibility, marker and label flags set there.
      foreach (var BC in model.BoundaryConditionRepository.BcGroupLevel)
      {
        List<Polyline3D> l = BC.Location(model.Grid);
        // One polyline is added directly and several are appended together; an empty list adds
        // nothing.
        if (l.Count == 1) oLayer.Objects.Add(l[0]);
        if (l.Count > 1) oLayer.Objects.AddRange(l);
      }

      return oLayer;
    }

    /// <summary>
    /// Create overlay of the model boundary group polyline locations
    /// </summary>
    /// <param name="id">Overlay ID</param>
    /// <param name="model">Model object</param>
    public static OverlayLayer BoundaryLocations(int id, Model model)
    {
      OverlayLayer oLayer = new();

      // Groups are added in a fixed order (level, point source, WR, struct, jet), so polylines of
      // later group kinds follow those of earlier ones in Objects.
      foreach (var BC in model.BoundaryConditionRepository.BcGroupLevel)
      {
        List<Polyline3D> l = BC.Location(model.Grid);
        if (l.Count == 1) oLayer.Objects.Add(l[0]);
        if (l.Count > 1) oLayer.Objects.AddRange(l);
      }

      foreach (var BC in model.BoundaryConditionRepository.BcGroupPointSource)
      {
        List<Polyline3D> l = BC.Location(model.Grid);
        if (l.Count == 1) oLayer.Objects.Add(l[0]);
        if (l.Count > 1) oLayer.Objects.AddRange(l);
      }

      foreach (var BC in model.BoundaryConditionRepository.BcGroupWR)
      {
        List<Polyline3D> l = BC.Location(model.Grid);
        if (l.Count == 1) oLayer.Objects.Add(l[0]);
        if (l.Count > 1) oLayer.Objects.AddRange(l);
      }

      foreach (var BC in model.BoundaryConditionRepository.BcGroupStruct)
      {
        List<Polyline3D> l = BC.Location(model.Grid);
        if (l.Count == 1) oLayer.Objects.Add(l[0]);
        if (l.Count > 1) oLayer.Objects.AddRange(l);
      }

      foreach (var BC in model.BoundaryConditionRepository.BcGroupJet)
      {
        List<Polyline3D> l = BC.Location(model.Grid);
        if (l.Count == 1) oLayer.Objects.Add(l[0]);
        if (l.Count > 1) oLayer.Objects.AddRange(l);
      }

      // These three flags are set only here; the other two methods return layers with the
      // OverlayLayer defaults.
      oLayer.IsVisible = true;
      oLayer.IsShowMarkers = true;
      oLayer.IsLabeled = true;

      return oLayer;
    }

    /// <summary>
    /// Create overlay of the calibration station locations
    /// </summary>
    /// <param name="id">Overlay ID</param>
    /// <param name="model">Model object</param>
    public static OverlayLayer StationLocations(int id, Model model)
    {
      if (model.CalTS == null) return null;

      OverlayLayer oLayer = new();

      // Every station goes into one Polyline3D carrying a single red circle marker of size 30, so
      // the layer holds one object whose points share that marker.
      Polyline3D l = new();
      l.Marker = new SymbolObject
      {
        Style = SymbolStyle.Circle,
        Size = 30f,
        FillColor = Color.Red,
        Outline = new Pen(Color.Black)
      };

      // Points follow the CalTS enumeration order; an empty CalTS still gives a layer with one
      // empty polyline.
      foreach (EVRALIX.EFDC.Station S in model.CalTS)
      {
        l.Add(S.Location());
      }

      oLayer.Objects.Add(l);
      return oLayer;
    }

    #endregion
  }
}
