/*
 * Declares the editing and dialog operations a host supplies for view layers and model data: layer
 * properties, clipping, contours and color bars, Tecplot export, combining, time aggregation and
 * interpolation of layers, mask blocks, bed cores, ship tracks, streamlets and choosing a
 * coordinate system. Every member takes an untyped owner object as its last parameter.
 */
using System;
using System.Collections.Generic;

namespace EVRALIX.EFDC
{
    public interface ILayerSettingsEditor
    {
        bool EditProperties(EVRALIX.Common.ViewLayers.Layer layer, object owner);
        bool EditHabitatOptions(EVRALIX.EFDC.FieldData.ISelfLoadingFieldLayer layer, object owner);

        bool EditClipping(EVRALIX.EFDC.FieldData.IFieldLayer layer, bool clipValue, object owner);
        bool EditContourSettings(EVRALIX.Visualization.Contouring.EE_Contour contour, EVRALIX.Common.Graphics.ColorRamp ramp, 
            EVRALIX.EFDC.ContourStyle style, object colorBar, bool showColorFilling,
            EVRALIX.Common.UnitConversion.Units displayUnits, EVRALIX.Common.UnitConversion.Units modelUnits, object owner);
        bool EditColorBarSettings(object colorBar, object owner);

        bool ExportTecplot(EVRALIX.EFDC.Model model, object owner);
        bool CombineLayers(EVRALIX.Common.ViewLayers.LayerManager manager, EVRALIX.EFDC.FieldData.IScalarFieldLayer primary, object owner);
        bool AggregateOverTime(EVRALIX.Common.ViewLayers.LayerManager manager, EVRALIX.EFDC.FieldData.IFieldLayer primary, EVRALIX.Common.TimeSeries.TimeArray times, object owner);
        bool InterpolateData(EVRALIX.EFDC.FieldData.IScalarFieldLayer layer, EVRALIX.Common.ViewLayers.LayerManager manager, object owner);
        bool EditMaskBlocks(Model model, List<Cell> cells, object owner);
        /// <summary>
        /// Returns a BedCore instead of a bool, taking the current core as input.
        /// </summary>
        EVRALIX.BedCore EditBedCore(EVRALIX.BedCore core, object owner);
        bool EditShipTrack(ShipInfo ship, object owner);
        /// <summary>
        /// Also receives an applyCompleted event handler along with the layer.
        /// </summary>
        bool EditShipTrackLayer(EVRALIX.EFDC.FieldData.IShipTrackFieldLayer layer, EventHandler<EventArgs> applyCompleted, object owner);

        bool EditStreamlets(EVRALIX.Common.ViewLayers.Layer layer, object owner);

        /// <summary>
        /// Returns a coordinate system, given the current one and a label string.
        /// </summary>
        ProjNet.CoordinateSystems.CoordinateSystem ChooseCoordinateSystem(ProjNet.CoordinateSystems.CoordinateSystem current, string topLabel, object owner);
    }
}
