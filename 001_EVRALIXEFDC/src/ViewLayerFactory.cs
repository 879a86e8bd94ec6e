using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Parameter;
using EVRALIX.EFDC.ViewLayers;
using System;

namespace EVRALIX.EFDC;

/// <summary>
/// Composition root for registered view-layer kinds.
/// </summary>
public static class ViewLayerFactory
{
    /// <summary>
    /// The static constructor builds Source once, before the first member of the factory is used.
    /// </summary>
    static ViewLayerFactory() => Source = new FactorySource();

    /// <summary>
    /// Gets the view-layer source backed by this factory.
    /// </summary>
    public static IViewLayerSource Source { get; }

    private sealed class FactorySource : IViewLayerSource
    {
        /// <summary>
        /// This delegates to CreateCarrier so the interface and direct callers get the same kind of
        /// layer.
        /// </summary>
        public IFieldLayer CreateCarrier(int id) => ViewLayerFactory.CreateCarrier(id);
    }

    /// <summary>
    /// Creates an empty generic 2D carrier for profile/transect layers.
    /// </summary>
    /// <param name="id">The layer instance id.</param>
    public static EFDC_Layer CreateCarrier(int id)
    {
        // Passing no model or parameter yields a layer holding only its id.
        return Create(ViewLayerKind.Base, null, null, id);
    }

    /// <summary>
    /// Creates and initializes a view layer from model and parameter metadata.
    /// </summary>
    /// <param name="kind">The concrete view-layer kind.</param>
    /// <param name="model">The EFDC model.</param>
    /// <param name="par">The parameter being displayed.</param>
    /// <param name="id">The layer instance id.</param>
    /// <param name="view3D">Optional 3D view type.</param>
    /// <param name="interpolated">Whether the layer is interpolated.</param>
    /// <param name="classOption">The selected class option.</param>
    /// <param name="isView3D">Whether the layer is a 3D layer.</param>
    /// <param name="data">Optional initial data.</param>
    public static EFDC_Layer Create(ViewLayerKind kind,
                                    Model model,
                                    Parameter.Parameter par,
                                    int id = 0,
                                    View3DType view3D = View3DType.None,
                                    bool interpolated = false,
                                    int classOption = 0,
                                    bool isView3D = false,
                                    float[] data = null)
    {
        // Not every kind uses every argument. classOption reaches only ship layers, data only
        // Field and Oil, and isView3D is ignored by Field, Station, Calibration and both vector
        // kinds.
        switch (kind)
        {
            // A Generic layer takes the constructor matching what is supplied: an id only, a
            // model, or a model and parameter.
            case ViewLayerKind.Base:
                if (model is null)
                    return new EFDC_Layer(id);
                return par is not null ? new EFDC_Layer(id, model, par) : new EFDC_Layer(id, model);
            case ViewLayerKind.Surface:
                return new EE_Surface(id, model, par, data, interpolated, view3D);
            case ViewLayerKind.SurfaceOil:
                return new EE_Surface_Oil(id, model, par, data, interpolated);
            case ViewLayerKind.Vector2D:
                return new EE_Vector2D(id, model, par, null, view3D);
            case ViewLayerKind.Vector3D:
                return new EE_Vector3D(id, model, par);
            case ViewLayerKind.Volume:
                return new EE_Volume(id, model, par);
            case ViewLayerKind.Drifters:
                return new LPTLayer(id, model);
            case ViewLayerKind.ShipTrack:
                return new ShipTrackLayer(id, model, isView3D, classOption);
            case ViewLayerKind.PropWashMesh:
                return new PropWashMeshLayer(id, model, classOption);
            case ViewLayerKind.CycloneTracks:
                return new TrackLayer<CycloneTrack>(id, model, par, isView3D);
            case ViewLayerKind.Grid:
                return new GridLayer(id, model, par, isView3D);
            case ViewLayerKind.GridMask:
                return new MaskLayer(id, model, par, isView3D);
            case ViewLayerKind.GridConnections:
                return new ConnectionLayer(id, model, par, isView3D);
            case ViewLayerKind.ChannelModifiers:
                return new ModChanLayer(id, model, par, isView3D);
            case ViewLayerKind.CellIndices:
                return new EE_CellIndices(id, model, par, isView3D);
            case ViewLayerKind.Boundaries:
                return new BoundaryLayer(id, model, par, isView3D);
            case ViewLayerKind.Stations:
                return new StationLayer(id, model, par);
            case ViewLayerKind.Mhk:
                return new MHKLayer(id, model, isView3D);
            case ViewLayerKind.Calibration:
                return new CalibrationLayer(id, model, par);
            case ViewLayerKind.SubDomainBoundaries:
                return new SubDomainBoundaryLayer(id, model, par, isView3D);
            // Volume and vector kinds are registered, but any kind without a branch here throws
            // instead of returning null.
            default:
                throw new ArgumentOutOfRangeException(nameof(kind), kind,
    "No view layer class is registered for this kind.");
        }
    }
}
