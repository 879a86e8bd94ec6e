/*
 * Turns a field request and a time into a view layer, either updating the layer passed in or
 * creating one through ViewLayerFactory. Bind2DH and Bind3D switch on the parameter's layer kind.
 * Static kinds such as grids, masks and boundaries are only created and returned, and cyclone
 * tracks go through BindCycloneTracks. Data kinds build a FieldProduct through FieldProviders,
 * then StampRequest, ApplyDescription, ApplyLabels and Push copy it onto the layer in that order.
 * BindProfile follows the same path for drifter and surface-oil parameters with an explicit cell
 * list, and ResolveTimeIndex maps the requested time to the output index each parameter uses.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Enums;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Parameter;
using EVRALIX.EFDC.ViewLayers;
using System;
using System.Collections.Generic;

namespace EVRALIX.EFDC;

/// <summary>
/// Binds a view layer to a <see cref="TimeRef"/> through <see cref="FieldRequest"/>
/// and <see cref="FieldProviders"/>.
/// </summary>
public static class ViewLayerBinding
{
    /// <summary>
    /// Updates a 2DH layer from the supplied request and time.
    /// </summary>
    /// <param name="model">The EFDC model.</param>
    /// <param name="request">The model-relative field request.</param>
    /// <param name="time">The requested simulation time.</param>
    /// <param name="layer">An existing layer to update, or <c>null</c> to create one.</param>
    /// <param name="id">The layer id used when a new layer must be created.</param>
    /// <param name="announceParticleCount">Whether LPT particle count should be reported.</param>
    /// <returns>The supplied or newly created layer.</returns>
    public static EFDC_Layer Bind2DH(Model model,
                                     FieldRequest request,
                                     TimeRef time,
                                     EFDC_Layer layer,
                                     int id = 0,
                                     bool announceParticleCount = true)
    {
        // Only model and request are required; a null layer means one may be created.
        if (model == null) throw new ArgumentNullException(nameof(model));
        if (request == null) throw new ArgumentNullException(nameof(request));

        // A reused layer takes the new request but keeps its own AverageCells and drops
        // CellSubset, so plan layers never hold a cell subset. This runs before the parameter
        // lookup, so the request is stored even when the parameter turns out to be unknown.
        if (layer != null)
            layer.Request = request with { AverageCells = layer.Request.AverageCells, CellSubset = null };

        // An unknown parameter id returns the layer unchanged, which may still be null.
        var par = model.GetParameter(request.ParameterId);
        if (par == null)
            return layer;

        switch (par.LayerKind2DH)
        {
            // These kinds carry no time-dependent product: an existing layer is returned as is,
            // and otherwise one is created with default options and the time is ignored.
            case ViewLayerKind.Grid:
            case ViewLayerKind.GridMask:
            case ViewLayerKind.GridConnections:
            case ViewLayerKind.ChannelModifiers:
            case ViewLayerKind.CellIndices:
            case ViewLayerKind.Boundaries:
            case ViewLayerKind.Stations:
            case ViewLayerKind.Mhk:
            case ViewLayerKind.Calibration:
            case ViewLayerKind.SubDomainBoundaries:
                return layer ?? ViewLayerFactory.Create(par.LayerKind2DH, model, par, id);
            case ViewLayerKind.CycloneTracks:
                return BindCycloneTracks(id, model, par, layer, ResolveTimeIndex(model, par, time), isView3D: false);
            case ViewLayerKind.Surface:
            case ViewLayerKind.SurfaceOil:
            case ViewLayerKind.Vector2D:
            case ViewLayerKind.Drifters:
            case ViewLayerKind.ShipTrack:
            case ViewLayerKind.PropWashMesh:
                // Without the VIEW_2DH bit in ViewOpt, nothing is built or created and the layer
                // comes back untouched.
                if ((par.ViewOpt & Parameter.Parameter.VIEW_2DH) == 0)
                    return layer;

                // The sync text is formatted only while RenderTiming is enabled, so the string
                // cost is paid only when timing is on.
                string sync = null;
                if (RenderTiming.Enabled)
                    sync = $"param={par.ID} LC={model.Grid.LC} KC={model.Grid.KC} timeIdx={time.Index}";
                FieldProduct product;
                // The timing scope covers product building and the layer update; the returns
                // inside the using block still dispose it.
                using (var s = RenderTiming.Begin("Field.Bind2DH", sync))
                {
                // Vector2D keeps the caller's index, while the other kinds take ResolveTimeIndex,
                // which for drifters and MAXIMUM, MINIMUM or EXTREM_MAX_Z groups looks up the
                // parameter's own output times.
                var productTime = par.LayerKind2DH == ViewLayerKind.Vector2D
                    ? time
                    : new TimeRef(time.Time, ResolveTimeIndex(model, par, time));
                var planRequest = request with { CellSubset = null };
                // Surface and SurfaceOil both fall through to Build2DH; the other four kinds have
                // dedicated providers.
                product = par.LayerKind2DH switch
                {
                    ViewLayerKind.Vector2D => FieldProviders.BuildVector2DH(model, planRequest, productTime),
                    ViewLayerKind.Drifters => FieldProviders.BuildDrifters(model, planRequest, productTime),
                    ViewLayerKind.ShipTrack => FieldProviders.BuildShipTracks(model, planRequest, productTime),
                    ViewLayerKind.PropWashMesh => FieldProviders.BuildShipMesh(model, planRequest, productTime),
                    _ => FieldProviders.Build2DH(model, planRequest, productTime)
                };

                // An empty product is still pushed to an existing layer, but no layer is created
                // for it. Stamping, description and labels are skipped, so a null layer stays
                // null.
                if (!product.HasValues)
                {
                    layer?.Push(product);
                    AnnounceParticleCount(par, layer, time, announceParticleCount);
                    return layer;
                }

                // The created flag lets LayerPresentation.Apply tell a fresh layer from a reused
                // one.
                var created = layer == null;
                // New plan layers use the View2D type and take their class option from the
                // request.
                if (layer == null)
                    layer = ViewLayerFactory.Create(
                        par.LayerKind2DH,
                        model,
                        par,
                        id,
                        Parameter.View3DType.View2D,
                        classOption: planRequest.ClassOption);

                // The order matters: ApplyDescription may overwrite the Units, ClassOption and
                // FixedTime that StampRequest just set, and Push comes last, after the layer's
                // metadata matches the product.
                StampRequest(layer, par, product, productTime, BindView.Plan);
                ApplyDescription(layer, product.Description);
                ApplyLabels(layer, product);
                layer.Push(product);
                LayerPresentation.Apply(par.ID, layer, created, isView3D: false);
                AnnounceParticleCount(par, layer, time, announceParticleCount);
                return layer;
                }
        }

        // Kinds not handled above, such as Vector3D or Volume, leave the layer unchanged.
        return layer;
    }

    /// <summary>
    /// Binds a profile or LPT transect through <see cref="FieldProviders"/>.
    /// </summary>
    /// <remarks>
    /// Callers supply the selected cells explicitly.
    /// </remarks>
    public static EFDC_Layer BindProfile(Model model,
                                         FieldRequest request,
                                         TimeRef time,
                                         IReadOnlyList<Cell> cells,
                                         EFDC_Layer carrier,
                                         int id = 0)
    {
        // Same binding with the built product discarded.
        return BindProfile(model, request, time, cells, carrier, out _, id);
    }

    /// <summary>
    /// Binds a profile through <see cref="FieldProviders"/> and exposes its assembled core.
    /// </summary>
    public static EFDC_Layer BindProfile(Model model,
                                         FieldRequest request,
                                         TimeRef time,
                                         IReadOnlyList<Cell> cells,
                                         EFDC_Layer carrier,
                                         out FieldProduct product,
                                         int id = 0)
    {
        // The out value is set before any throw or early return, so callers see null whenever no
        // product was built.
        product = null;
        if (model == null) throw new ArgumentNullException(nameof(model));
        if (request == null) throw new ArgumentNullException(nameof(request));

        var par = model.GetParameter(request.ParameterId);
        if (par == null)
            return carrier;

        // Profile products are built for VP vectors and LPT transect rows.
        if (par.LayerKind2DH != ViewLayerKind.Drifters && par.LayerKind2DH != ViewLayerKind.SurfaceOil)
            return carrier;
        // The parameter must also allow the 2DV view through its ViewOpt bits.
        if ((par.ViewOpt & Parameter.Parameter.VIEW_2DV) == 0)
            return carrier;

        // Profiles always resolve the time index, unlike Vector2D plan layers.
        var productTime = new TimeRef(time.Time, ResolveTimeIndex(model, par, time));
        // With cells, CellSubset holds zero-based indices in the given order. With null cells, the
        // request keeps whatever CellSubset it already had.
        var profileRequest = cells != null ? request with { CellSubset = CellIndices(cells) } : request;
        // Drifter parameters build transect rows through BuildDrifters, and surface oil builds
        // vertical profiles through BuildVP, which also receives the raw cell list.
        product = par.LayerKind2DH == ViewLayerKind.Drifters
            ? FieldProviders.BuildDrifters(model, profileRequest, productTime)
            : FieldProviders.BuildVP(model, profileRequest, cells, productTime);

        // An empty product is pushed to an existing carrier so it can reflect the empty result;
        // the out value still holds that empty product.
        if (!product.HasValues)
        {
            carrier?.Push(product);
            return carrier;
        }

        // A new carrier uses the factory's default view type, since profiles are not plan or 3D
        // layers.
        if (carrier == null)
            carrier = ViewLayerFactory.Create(par.LayerKind2DH, model, par, id,
                classOption: profileRequest.ClassOption);

        // Unlike Bind2DH and Bind3D, no LayerPresentation.Apply runs for profiles.
        StampRequest(carrier, par, product, productTime, BindView.Profile);
        ApplyDescription(carrier, product.Description);
        ApplyLabels(carrier, product);
        carrier.Push(product);

        return carrier;
    }

    /// <summary>
    /// Resolves the source-cell indices for an ordered profile cell list.
    /// </summary>
    private static int[] CellIndices(IReadOnlyList<Cell> cells)
    {
        // The result has one slot per cell. A null entry leaves 0 in its slot, so cells with IDs
        // 5, null, 12 give [4, 0, 11].
        var indices = new int[cells.Count];
        for (int i = 0; i < cells.Count; i++)
            if (cells[i] != null)
                indices[i] = cells[i].ID - 1; // Cell.ID is 1-based.
        return indices;
    }

    private static void AnnounceParticleCount(Parameter.Parameter par,
                                              EFDC_Layer layer,
                                              TimeRef time,
                                              bool announce)
    {
        // The message is shown only for the LPT parameter bound to an LPTLayer; a null layer fails
        // the type pattern and shows nothing.
        if (announce && par.ID == Parameters.Eulerian_Lagrangian_particle_tracking_model
            && layer is LPTLayer lpt)
        {
            // Time is printed with six decimals, for example "Time 3.250000: 120 particles".
            IODiagnostic.Instance.SetText($"Time {time.Time:F6}: {lpt.ParticleCount} particles", true);
        }
    }

    private static void StampRequest(EFDC_Layer layer,
                                     Parameter.Parameter par,
                                     FieldProduct product,
                                     TimeRef time,
                                     BindView view)
    {
        // Values come from the product's request, which the provider built, not from
        // layer.Request.
        var r = product.Request;

        // Cases match on the product's runtime type and the first match wins: a FieldSlice in plan
        // view takes the full copy below, and other views share the VolumeField branch. Product
        // types not listed leave the layer unchanged.
        switch (product)
        {
            case DrifterSet:
                layer.Parameter = par;
                layer.Group = par.Group;
                layer.FixedLayer = true;
                // Profile transects keep their existing LayerOption.
                if (view != BindView.Profile)
                    layer.LayerOption = r.LegacyLayerOption();
                layer.TimeOption = r.TimeOption;
                layer.TimeLen = r.TimeLen;
                // FixedTime is derived here only for 3D and profile views, where a TimeOption of 2
                // marks a fixed time.
                if (view != BindView.Plan)
                    layer.FixedTime = r.TimeOption == 2;
                layer.TimeIdx = time.Index;
                layer.Time = time.Time;
                break;
            // Vertical profiles record only the time index, not the time value.
            case VerticalProfileSet:
                layer.Parameter = par;
                layer.Group = par.Group;
                layer.FixedLayer = true;
                layer.TimeOption = r.TimeOption;
                layer.TimeLen = r.TimeLen;
                layer.TimeIdx = time.Index;
                break;
            // Plan slices copy the whole option set, including station, toxic, ice and
            // orthogonality options.
            case FieldSlice when view == BindView.Plan:
                layer.Level = r.LegacyLevel();
                layer.Parameter = par;
                layer.Group = par.Group;
                layer.StationId = r.StationId;
                layer.LayerOption = r.LegacyLayerOption();
                layer.ClassOption = r.ClassOption;
                layer.ToxicOption = r.ToxicOption;
                layer.WQOption = r.WQOption;
                layer.DOCutoff = r.DOCutoff;
                layer.TimeIdx = time.Index;
                layer.UseIce = r.UseIce;
                layer.OrthorPositive = r.OrthogonalityPositive;
                layer.BlockTimeId = r.BlockTimeId;
                layer.TimeOption = r.TimeOption;
                layer.TimeLen = r.TimeLen;
                layer.Time = time.Time;
                break;
            // 3D slices and volumes take display units from the parameter and are marked as 3D
            // layers.
            case FieldSlice:
            case VolumeField:
                layer.Parameter = par;
                layer.Units = par.DisplayUnits;
                layer.LayerOption = r.LegacyLayerOption();
                layer.ClassOption = r.ClassOption;
                layer.Group = par.Group;
                layer.Level = r.LegacyLevel();
                layer.WQOption = r.WQOption;
                layer.DOCutoff = r.DOCutoff;
                layer.TimeIdx = time.Index;
                layer.Time = time.Time;
                layer.IsView3D = true;
                break;
            case VectorField:
                // A non-negative legacy layer option selects a layer, so Level becomes 0;
                // otherwise the legacy level is used. For example, option 2 gives level 0, and
                // option -1 gives LegacyLevel().
                layer.Level = r.LegacyLayerOption() >= 0 ? 0 : r.LegacyLevel();
                layer.Group = par.Group;
                layer.LayerOption = r.LegacyLayerOption();
                layer.Time = time.Time;
                break;
            case VectorVolumeField:
                layer.Units = par.DisplayUnits;
                layer.Group = par.Group;
                layer.TimeIdx = time.Index;
                layer.Time = time.Time;
                break;
            case ShipTrackSet:
                layer.Parameter = par;
                layer.Group = par.Group;
                layer.FixedLayer = true;
                // The layer option is clamped to at least -1, so -3 is stored as -1.
                layer.LayerOption = Math.Max(r.LegacyLayerOption(), -1);
                layer.ClassOption = r.ClassOption;
                if (view == BindView.ThreeD)
                {
                    layer.Level = r.LegacyLevel();
                    layer.IsView3D = true;
                }
                layer.TimeIdx = time.Index;
                layer.Time = time.Time;
                break;
            case ShipMeshSet:
                // A class-option change clears the cached Times. This comparison must run before
                // the new ClassOption is stored below.
                if (layer.ClassOption != r.ClassOption)
                    layer.Times = null;
                layer.Parameter = par;
                layer.Group = par.Group;
                // Prop-wash meshes are fixed-layer only in 3D.
                layer.FixedLayer = view == BindView.ThreeD;
                layer.ClassOption = r.ClassOption;
                layer.Time = time.Time;
                layer.TimeIdx = time.Index;
                layer.LayerOption = r.LegacyLayerOption();
                if (view == BindView.ThreeD)
                {
                    layer.Level = r.LegacyLevel();
                    layer.IsView3D = true;
                }
                break;
        }
    }

    private static void ApplyLabels(EFDC_Layer layer, FieldProduct product)
    {
        // A product without labels leaves the layer's existing labels in place.
        var labels = product.Labels;
        if (labels == null || labels.Count == 0)
            return;

        // With a matching count, only the text is replaced, so existing positions and styles are
        // kept.
        if (layer.Labels.Count == labels.Count)
        {
            for (int i = 0; i < labels.Count; i++)
                layer.Labels[i].Text = labels[i].Text;
            return;
        }

        // Otherwise the labels are rebuilt at z = 0 with a default style.
        layer.Labels.Clear();
        foreach (var item in labels)
            layer.Labels.Add(new TextLabel(new Point3D(item.X, item.Y, 0d), item.Text, new LabelStyle()));
    }

    private static void ApplyDescription(EFDC_Layer layer, FieldDescription description)
    {
        if (description == null)
            return;

        // The generated name is always passed on; FieldLayerNaming decides how it applies to the
        // layer.
        FieldLayerNaming.ApplyGeneratedName(layer, description.Name);
        // Format and ClassOption are left alone once the user has changed the layer, while units
        // are overwritten whenever the description supplies them.
        if (!layer.IsUserChanged && description.Format != null)
            layer.Format = description.Format;
        if (description.Units != null)
            layer.LayerUnits = description.Units;
        if (description.DisplayUnits != null)
            layer.Units = description.DisplayUnits;
        if (!layer.IsUserChanged && description.ClassOption.HasValue)
        {
            var v = description.ClassOption.GetValueOrDefault();
            layer.ClassOption = v;
        }
        // Time invariance from the description overrides any FixedTime set by StampRequest.
        if (description.IsTimeInvariant.HasValue)
        {
            var v = description.IsTimeInvariant.GetValueOrDefault();
            layer.FixedTime = v;
        }
    }

    /// <summary>
    /// Updates a 3D layer from the supplied request and time.
    /// </summary>
    /// <param name="model">The EFDC model.</param>
    /// <param name="request">The model-relative field request.</param>
    /// <param name="time">The requested simulation time.</param>
    /// <param name="layer">An existing layer to update, or <c>null</c> to create one.</param>
    /// <param name="viewer">The OpenGL viewer used by 3D push layers.</param>
    /// <param name="id">The layer id used when a new layer must be created.</param>
    /// <param name="announceParticleCount">Whether LPT particle count should be reported.</param>
    public static EFDC_Layer Bind3D(Model model,
                                    FieldRequest request,
                                    TimeRef time,
                                    EFDC_Layer layer,
                                    Viewer viewer,
                                    int id = 0,
                                    bool announceParticleCount = true)
    {
        if (model == null) throw new ArgumentNullException(nameof(model));
        if (request == null) throw new ArgumentNullException(nameof(request));

        // The subset is read before the request is rewritten. Bind3D keeps it and passes it on to
        // grid data, providers and Update3D.
        var cellIdxs = request.CellSubset;
        if (layer != null)
        {
            // A reused 3D layer keeps its own ice, orthogonality and averaging settings, and its
            // subset moves from the request to layer.CellIdxs.
            layer.Request = request with { UseIce = layer.Request.UseIce,
                                           OrthogonalityPositive = layer.Request.OrthogonalityPositive,
                                           AverageCells = layer.Request.AverageCells,
                                           CellSubset = null };
            layer.CellIdxs = cellIdxs;
        }

        var par = model.GetParameter(request.ParameterId);
        if (par == null)
            return layer;

        switch (par.LayerKind3D)
        {
            // MHK layers get the viewer and reload their devices on every call; the cast relies on
            // the factory returning an MHKLayer for this kind.
            case ViewLayerKind.Mhk:
                if (layer == null)
                    layer = ViewLayerFactory.Create(par.LayerKind3D, model, par, id,
                                                    isView3D: true);
                layer.Viewer = viewer;
                ((MHKLayer)layer).LoadDevices();
                break;
            // Grid layers are refreshed each call with water depth and bottom elevation for the
            // requested time and cell subset.
            case ViewLayerKind.Grid:
                if (layer == null)
                    layer = ViewLayerFactory.Create(par.LayerKind3D, model, par, id,
                                                    isView3D: true);
                var wse = model.Results.GetWaterDepth(time.Time, time.Index, cellIdxs, false, false);
                var bot = model.Results.GetBottomElevation(time.Time, time.Index, cellIdxs, false);
                ((GridLayer)layer).SetData3D(viewer, wse, bot, cellIdxs);
                break;
            // Stations, Calibration and SubDomainBoundaries are not listed here, so in 3D they
            // reach the default branch.
            case ViewLayerKind.GridMask:
            case ViewLayerKind.GridConnections:
            case ViewLayerKind.ChannelModifiers:
            case ViewLayerKind.CellIndices:
            case ViewLayerKind.Boundaries:
                return layer ?? ViewLayerFactory.Create(par.LayerKind3D, model, par, id,
                                                        isView3D: true);
            case ViewLayerKind.CycloneTracks:
                return BindCycloneTracks(id, model, par, layer, ResolveTimeIndex(model, par, time), isView3D: true);
            default:
                // The default branch requires the VIEW_3D bit in ViewOpt.
                if ((par.ViewOpt & Parameter.Parameter.VIEW_3D) == 0)
                    return layer;

                // Both vector kinds keep the caller's index; the others resolve it as in Bind2DH.
                var productTime = par.LayerKind3D is ViewLayerKind.Vector2D or ViewLayerKind.Vector3D
                                    ? time
                                    : new TimeRef(time.Time, ResolveTimeIndex(model, par, time));
                // Only drifters drop the cell subset; ship tracks, meshes and Build3D receive the
                // request with CellSubset.
                var product = par.LayerKind3D switch
                {
                    ViewLayerKind.Drifters => FieldProviders.BuildDrifters(model,
                                                 request with { CellSubset = null }, productTime),
                    ViewLayerKind.ShipTrack => FieldProviders.BuildShipTracks(model, request, productTime),
                    ViewLayerKind.PropWashMesh => FieldProviders.BuildShipMesh(model, request, productTime),
                    _ => FieldProviders.Build3D(model, request, productTime)
                };

                var kind = par.LayerKind3D;
                // Unlike Bind2DH, an empty or null product is not pushed. Only the Surface kind
                // shows a message to the user.
                if (product == null || !product.HasValues)
                {
                    if (kind == ViewLayerKind.Surface)
                        DialogService.Show("No data to create layer!");
                    AnnounceParticleCount(par, layer, time, announceParticleCount);
                    return layer;
                }

                float[] watElev = null;
                // Ship tracks and prop-wash meshes need water elevation for the product time.
                // Without it the layer is returned unchanged and no particle count is announced.
                if (kind == ViewLayerKind.ShipTrack || kind == ViewLayerKind.PropWashMesh)
                {
                    watElev = model.Results.GetWaterElevation(productTime.Time, productTime.Index,
                                                              force: false, useIce: false);
                    if (watElev == null)
                        return layer;
                }

                // The created flag is passed to LayerPresentation.Apply so new layers are
                // distinguished from reused ones.
                var created = layer == null;
                if (layer == null)
                    layer = ViewLayerFactory.Create(
                        kind,
                        model,
                        par,
                        id,
                        par.View3D,
                        interpolated: true,
                        classOption: request.ClassOption,
                        isView3D: true);

                // StampRequest runs before ApplyDescription so the description can override
                // stamped values, as in Bind2DH.
                StampRequest(layer, par, product, productTime, BindView.ThreeD);
                ApplyDescription(layer, product.Description);
                // Ship-track labels are not applied in 3D.
                if (kind != ViewLayerKind.ShipTrack)
                    ApplyLabels(layer, product);
                layer.Push(product);
                LayerPresentation.Apply(par.ID, layer, created, isView3D: true);
                // IsView3D is set again after presentation, so the layer is always marked 3D
                // before Update3D.
                layer.IsView3D = true;
                // watElev is null for every kind except ship tracks and meshes; the cell subset
                // limits the 3D update.
                layer.Update3D(viewer, productTime.Time, productTime.Index, watElev, cellIdxs);
                AnnounceParticleCount(par, layer, time, announceParticleCount);
                return layer;
        }

        return layer;
    }

    private static EFDC_Layer BindCycloneTracks(int id,
                                                Model model,
                                                Parameter.Parameter par,
                                                EFDC_Layer layer,
                                                int timeIdx,
                                                bool isView3D)
    {
        // The view bit checked depends on which view is being bound.
        int viewFlag = isView3D ? Parameter.Parameter.VIEW_3D : Parameter.Parameter.VIEW_2DH;
        if ((par.ViewOpt & viewFlag) == 0)
            return layer;

        if (layer == null)
            layer = ViewLayerFactory.Create(ViewLayerKind.CycloneTracks, model, par, id,
                                            isView3D: isView3D);

        // TimeIdx must be set before RefreshFromModel; the cast relies on the factory creating a
        // TrackLayer<CycloneTrack> for this kind.
        layer.TimeIdx = timeIdx;
        ((TrackLayer<CycloneTrack>)layer).RefreshFromModel();
        return layer;
    }

    /// <summary>
    /// Resolves the concrete output time used for a binding request.
    /// </summary>
    private static int ResolveTimeIndex(Model model, Parameter.Parameter par, TimeRef time)
    {
        // The check uses LayerKind2DH even when called from Bind3D, so drifter parameters always
        // map time through their own GetTimeIdx.
        if (par.LayerKind2DH == ViewLayerKind.Drifters)
            return par.GetTimeIdx(time.Time, time.Index);

        switch (par.Group)
        {
            // Extreme-value groups have their own output times, so the requested time is searched
            // in that list within the time array's tolerance.
            case Group.MAXIMUM:
            case Group.MINIMUM:
            case Group.EXTREM_MAX_Z:
                var times = model.GetTimes(par.ID, false, -1);
                return model.Results.FindTime(times, time.Time, model.Manager.TimeArray.Tolerance);
        }

        // All other parameters use the caller's index unchanged.
        return time.Index;
    }

    /// <summary>
    /// Chooses the branches StampRequest takes: Plan from Bind2DH, ThreeD from Bind3D and Profile
    /// from BindProfile.
    /// </summary>
    private enum BindView
    {
        Plan,
        ThreeD,
        Profile
    }
}
