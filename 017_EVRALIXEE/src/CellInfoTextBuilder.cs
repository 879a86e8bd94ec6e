/*
 * Turns whatever the user clicked into a multi-line text block for a property grid. GetCellInfo
 * picks a builder by the object's runtime type. Ship selections, points, drifters and polylines
 * yield short summaries. A grid cell gets a time header, its coordinates, bed elevation and water
 * depth, one line per eligible visible layer, and an optional boundary-condition text. The class
 * keeps no state: every model, layer list, time and transform arrives as an argument, and each
 * builder returns a fresh string whose lines start with "\n", so pieces can be concatenated in
 * order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Data.InputDataModels.MarineHydrokinetic;
using EVRALIX.Data.InputDataModels.Propwash;
using EVRALIX.Data.InputDataModels.Tracers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.ViewLayers;
using EVRALIX.EFDC.Parameter;
using EVRALIX.EFDC.Modules;
using ProjNet.CoordinateSystems.Transformations;
using EVRALIX.Common.Enums;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Data.Components;

namespace EVRALIX.EE
{
    /// <summary>
    /// Builds the cell info text shown for a selected object.
    /// </summary>
    public static class CellInfoTextBuilder
    {
        /// <summary>
        /// Builds cell info text for display in a property grid.
        /// Handles EVRALIX.EFDC.Cell, EVRALIX.Common.Geometry.Polyline3D, Point3D, DrifterPosition and SelectedObject.
        /// </summary>
        /// <param name="selectedObject">The object that was clicked (EVRALIX.EFDC.Cell, Polyline3D, Point3D, ShipInfo, etc.)</param>
        /// <param name="model">The EFDC model (provides Results, Grid, JsonInputData, GetParameter).</param>
        /// <param name="layers">Visible layer definitions (provides EE_Surface, CompositeLayer, LPTLayer, etc.).</param>
        /// <param name="selectedLayer">The currently selected layer (provides PropWashMeshLayer info, Parameter.ID, etc.).</param>
        /// <param name="toUtm">Coordinate transformation for cell info.</param>
        /// <param name="timeContext">Delegate that returns the current time, current time index, current date/time and time header text.</param>
        /// <param name="boundaryConditionInfo">Optional provider of the boundary condition info string.
        /// If null, no boundary condition info is added.</param>
        /// <returns>The fully formatted cell info text, or null if no info available for this object type.</returns>
        public static string GetCellInfo(
            object selectedObject,
            EVRALIX.EFDC.Model model,
            IEnumerable<object> layers,
            object selectedLayer,
            ICoordinateTransformation toUtm,
            Func<(double currentTime, int currentTimeIndex, DateTime currentDateTime, string timeHeaderText)> timeContext,
            Func<EVRALIX.EFDC.Cell, string> boundaryConditionInfo)
        {
            // --- SelectedObject (ship info) ---
            if (selectedObject is SelectedObject selOb)
            {
                return GetCellInfo4Ship(selOb);
            }

            // --- EVRALIX.Common.Geometry.Polyline3D ---
            if (selectedObject is Polyline3D line)
            {
                // Polylines describe themselves; no model, layer or time context is used for them.
                return line.GetInfo();
            }

            // --- EVRALIX.Common.Geometry.Point3D ---
            if (selectedObject is Point3D point)
            {
                // Points need only the selected layer, which decides whether the point is shown as
                // a prop wash mesh value.
                return GetCellInfo4Point(point, selectedLayer);
            }

            // --- EVRALIX.EFDC.DrifterPosition ---
            if (selectedObject is EVRALIX.EFDC.DrifterPosition drifter)
            {
                return GetCellInfo4Drifter(drifter);
            }

            // --- EVRALIX.EFDC.Cell (default) ---
            if (selectedObject is EVRALIX.EFDC.Cell cell)
            {
                // The time delegate is invoked only on this branch, at click time, so it is never
                // called when the selection is not a cell.
                var timeCtx = timeContext();
                return GetCellInfo4Cell(model, layers, cell, timeCtx.currentTime, timeCtx.currentTimeIndex,
                    timeCtx.currentDateTime, timeCtx.timeHeaderText, toUtm, boundaryConditionInfo);
            }

            // Any other object type, including null, yields null so the caller can tell that no
            // info exists for it.
            return null;
        }

        /// <summary>
        /// Builds cell info text for SelectedObject containing ship/track/stack data.
        /// </summary>
        /// <param name="sel">The SelectedObject with ship info objects.</param>
        /// <returns>Formatted ship info text.</returns>
        public static string GetCellInfo4Ship(SelectedObject sel)
        {
            // Only selections whose first object is a ShipInfo produce text; Objects must hold at
            // least one entry, and any other first object gives null.
            if (!(sel.Objects[0] is ShipInfo shipInfo))
                return null;

            // The ship ID always starts the text; the remaining lines depend on sel.Type, and
            // types not listed in the switch return the ID alone.
            StringBuilder info = new StringBuilder(shipInfo.GetShipID());
            ShipTrack logRec = null;
            ShipTrackPoint trackPoint = null;
            int index = -1, idx = -1;

            switch (sel.Type)
            {
                case ObjectType.VSShip:
                case ObjectType.VSStack:
                    info.Append(shipInfo.GetInfo());
                    break;
                case ObjectType.ShipTrack:
                    info.Append($"\nGross Tonnage: {shipInfo.ShipInfoData.gross_tonnage}");
                    // For a track selection Objects[1] is either the ShipTrack or a ShipTrackPoint
                    // directly; Objects and Indices are read in parallel, so Indices[n] is the
                    // position of Objects[n].
                    logRec = (sel.Objects[1] is ShipTrack sli ? sli : null);
                    if (logRec != null)
                    {
                        index = sel.Indices[1];
                        // Indices are zero-based and shown one-based: Indices[1] = 0 with five
                        // tracks prints "Ship Track: 1 / 5".
                        info.Append($"\nShip Track: {(index + 1)} / {shipInfo.Tracks.Count}");
                        if (sel.Objects.Length > 2 && sel.Objects[2] is ShipTrackPoint)
                        {
                            idx = sel.Indices[2];
                            trackPoint = (sel.Objects[2] as ShipTrackPoint);
                        }
                        else if (logRec.track.Count > 0)
                        {
                            // With no explicit point in the selection, the track's first point is
                            // shown, so a non-empty track always reports a point.
                            idx = 0;
                            trackPoint = logRec.track[0];
                        }
                    }
                    else if (sel.Objects[1] is ShipTrackPoint)
                    {
                        idx = sel.Indices[1];
                        trackPoint = (sel.Objects[1] as ShipTrackPoint);
                    }
                    else if (sel.Objects.Length > 2 && sel.Objects[2] is ShipTrackPoint)
                    {
                        idx = sel.Indices[2];
                        trackPoint = (sel.Objects[2] as ShipTrackPoint);
                    }
                    if (trackPoint != null)
                    {
                        int count = (logRec != null && logRec.track != null ? logRec.track.Count : 0);
                        // The denominator is the owning track's point count, or 0 when the
                        // selection held a point but no ShipTrack; idx 4 in a 20-point track
                        // prints "5 / 20".
                        info.AppendFormat("\n" + trackPoint.GetInfo($"{(idx + 1)} / {count}"));
                    }
                    break;
            }

            return info.ToString();
        }

        /// <summary>
        /// Builds cell info text for a Point3D (plain point, bed core or mesh layer point).
        /// </summary>
        /// <param name="p">The point (may be a BedCore which inherits Point3D).</param>
        /// <param name="selectedLayer">The selected layer (may be PropWashMeshLayer).</param>
        /// <returns>Formatted point info text.</returns>
        public static string GetCellInfo4Point(EVRALIX.Common.Geometry.Point3D p, object selectedLayer)
        {
            StringBuilder cellInfo = new StringBuilder();

            // The prop wash test comes before the BedCore test, so while a PropWashMeshLayer is
            // selected even a bed core is printed as a mesh point, with Z labelled as the value.
            if (selectedLayer is PropWashMeshLayer pwLayer)
            {
                cellInfo.AppendFormat("{0}: X={1:F6}, Y={2:F6}, Value={3:G6}",
                    pwLayer.Name, p.X, p.Y, p.Z);
            }
            else if (p is BedCore bec)
            {
                // Argument {3}, the core name, is printed first, so the heading line is the name,
                // followed by the coordinates and the D50 grain size.
                cellInfo.AppendFormat("{3}\nX={0:F6}; Y={1:F6}; Z={2:G6} (m)\nD50={4} (μm)",
                    p.X, p.Y, p.Z, bec.Name, bec.D50);
            }
            else
            {
                cellInfo.AppendFormat("X={0:F6}; Y={1:F6}; Z={2:G6}", p.X, p.Y, p.Z);
            }

            return cellInfo.ToString();
        }

        /// <summary>
        /// Builds cell info text for a DrifterPosition.
        /// </summary>
        /// <param name="p">The drifter position.</param>
        /// <returns>Formatted drifter info text.</returns>
        public static string GetCellInfo4Drifter(EVRALIX.EFDC.DrifterPosition p)
        {
            return $"Particle ID: {p.ID}";
        }

        /// <summary>
        /// Builds cell info text for a EVRALIX.EFDC.Cell (the default/un-clicked properties display).
        /// </summary>
        /// <param name="model">The EFDC model.</param>
        /// <param name="layers">All visible layers.</param>
        /// <param name="cell">The cell clicked by the user.</param>
        /// <param name="currentTime">Current simulation time (model days since base date).</param>
        /// <param name="currentTimeIndex">Clamped time index into results.</param>
        /// <param name="currentDateTime">Current simulation date/time (for velocity/EE_VEL.OUT lookup).</param>
        /// <param name="timeHeaderText">Pre-built time header lines.</param>
        /// <param name="toUtm">Coordinate transformation for cell info.</param>
        /// <param name="boundaryConditionInfo">Optional provider of the boundary info string. If null, none is added.</param>
        /// <returns>Formatted cell info text.</returns>
        public static string GetCellInfo4Cell(
            EVRALIX.EFDC.Model model,
            IEnumerable<object> layers,
            EVRALIX.EFDC.Cell cell,
            double currentTime,
            int currentTimeIndex,
            DateTime currentDateTime,
            string timeHeaderText,
            ICoordinateTransformation toUtm,
            Func<EVRALIX.EFDC.Cell, string> boundaryConditionInfo)
        {
            // Cells that are not plotted give null, the same signal GetCellInfo uses for an
            // unsupported object.
            if (!cell.IsPlotted) return null;

            StringBuilder cellInfo = new StringBuilder();
            int timeIdx = currentTimeIndex;
            double time = currentTime;

            // The caller's header comes first, then the cell's coordinate block produced with the
            // UTM transform.
            cellInfo.Append(timeHeaderText);

            // Cell info (coordinates, projection)
            cellInfo.Append(cell.CellInfo(toUtm));

            // Units chosen on a visible EE_Surface layer take precedence over the parameter
            // defaults. Water depth falls back to the units found for the bottom-elevation layer
            // when no depth layer sets its own.
            EVRALIX.Common.UnitConversion.Units activeDepthDisplayUnits = GetActiveLayerDisplayUnits(layers, Parameters.Bottom_Elevation);
            EVRALIX.Common.UnitConversion.Units activeWaterDepthDisplayUnits = GetActiveLayerDisplayUnits(layers, Parameters.WaterDepth) ?? activeDepthDisplayUnits;

            // At time index 0 the static bed elevation and depth stored on the cell are shown;
            // later indices read time-varying values from the results.
            if (timeIdx == 0)
            {
                Parameter belvParam = model.GetParameter(Parameters.Bottom_Elevation);
                EVRALIX.Common.UnitConversion.Units belvDisplay = activeDepthDisplayUnits ?? belvParam.DisplayUnits;
                // A resolved unit converts the raw value from the parameter's model units. With no
                // unit at all, the parameter's own DisplayValue scales it and the label prefix is
                // empty.
                double botElevValue = belvDisplay != null
                    ? EVRALIX.Common.UnitConversion.Units.Convert((double)cell.BELV, belvParam.ModelUnits, belvDisplay)
                    : belvParam.DisplayValue(cell.BELV);
                cellInfo.AppendFormat("\nBot EL {0}: {1:F3}", belvDisplay?.AsPrefix() ?? "", botElevValue);

                Parameter depthParam = model.GetParameter(Parameters.WaterDepth);
                EVRALIX.Common.UnitConversion.Units depthDisplay = activeWaterDepthDisplayUnits ?? depthParam.DisplayUnits;
                double depthValue = depthDisplay != null
                    ? EVRALIX.Common.UnitConversion.Units.Convert((double)cell.Depth, depthParam.ModelUnits, depthDisplay)
                    : depthParam.DisplayValue(cell.Depth);
                cellInfo.AppendFormat("\nDepth {0}: {1:F3}", depthDisplay?.AsPrefix() ?? "", depthValue);
            }
            else
            {
                // The index is recomputed from the time and clamped to the results' range: with 10
                // stored times, an index of 12 becomes 9. With no Times array the upper bound is
                // 0, and with no Results the index stays 0.
                timeIdx = model.Results?.TimeIndex(time) ?? 0;
                int results_maxTimeIdx = model.Results?.Times != null ? model.Results.Times.Length - 1 : 0;
                timeIdx = Math.Clamp(timeIdx, 0, results_maxTimeIdx);

                // Either array can be null, for example when Results is absent, and then its line
                // is left out.
                float[] bottomElevation = model.Results?.GetBottomElevation(time, timeIdx);
                float[] waterDepth = model.Results?.GetWaterDepth(time, timeIdx);

                if (bottomElevation != null)
                {
                    Parameter belvParam = model.GetParameter(Parameters.Bottom_Elevation);
                    EVRALIX.Common.UnitConversion.Units belvDisplay = activeDepthDisplayUnits ?? belvParam.DisplayUnits;
                    // Result arrays are indexed by the cell's 1-based ID minus one, so cell 1
                    // reads element 0.
                    double botElevDisplay = belvDisplay != null
                        ? EVRALIX.Common.UnitConversion.Units.Convert((double)bottomElevation[cell.ID - 1], belvParam.ModelUnits, belvDisplay)
                        : belvParam.DisplayValue(bottomElevation[cell.ID - 1]);
                    cellInfo.AppendFormat("\nBot EL {0}: {1:F3}", belvDisplay?.AsPrefix() ?? "", botElevDisplay);
                }

                if (waterDepth != null)
                {
                    Parameter depthParam = model.GetParameter(Parameters.WaterDepth);
                    EVRALIX.Common.UnitConversion.Units depthDisplay = activeWaterDepthDisplayUnits ?? depthParam.DisplayUnits;
                    double depthVal = depthDisplay != null
                        ? EVRALIX.Common.UnitConversion.Units.Convert((double)waterDepth[cell.ID - 1], depthParam.ModelUnits, depthDisplay)
                        : depthParam.DisplayValue(waterDepth[cell.ID - 1]);
                    cellInfo.AppendFormat("\nDepth {0}: {1:F3}", depthDisplay?.AsPrefix() ?? "", depthVal);
                }
            }

            // --- Loop over visible layers: Layer Info + Velocity Info ---
            cellInfo.Append(GetLayerInformation(model, layers, currentDateTime, cell));

            // --- Boundary condition info ---
            string boundaryInfo = boundaryConditionInfo != null
                ? boundaryConditionInfo(cell)
                : null;
            // Boundary text is appended only when non-empty; with a null delegate no call is made
            // at all.
            if (!string.IsNullOrEmpty(boundaryInfo))
            {
                cellInfo.Append(boundaryInfo);
            }

            return cellInfo.ToString();
        }

        /// <summary>
        /// Appends layer-specific info and velocity info for all visible layers for a given cell.
        /// </summary>
        public static string GetLayerInformation(EVRALIX.EFDC.Model model, IEnumerable<object> layers, System.DateTime currentDateTime, EVRALIX.EFDC.Cell cell)
        {
            StringBuilder cellInfo = new StringBuilder();
            // Layers are scanned in the caller's order, so their lines appear in that order; items
            // that are not layers add nothing.
            foreach (var elemD in layers)
            {
                // Specialised layer types are tested before EFDC_Layer because LPTLayer, MHKLayer
                // and EE_Surface are passed on where an EFDC_Layer is expected. Testing EFDC_Layer
                // first would send them to the velocity check instead. Each branch skips layers
                // that are hidden or not selectable.
                if (elemD is EVRALIX.EFDC.LPTLayer lptLayer)
                {
                    if (!lptLayer.IsVisible || !lptLayer.IsSelectable) continue;
                    cellInfo.Append(GetLayerInfo(model, lptLayer, cell, lptLayer.Data, lptLayer.Format));
                    continue;
                }

                if (elemD is EVRALIX.EFDC.HabitatLayer habitatLayer)
                {
                    if (!habitatLayer.IsVisible || !habitatLayer.IsSelectable) continue;
                    // Habitat values are printed raw with the layer's format string, without
                    // parameter unit conversion.
                    cellInfo.AppendFormat("\n{0}: {1}", habitatLayer.Name,
                        habitatLayer.Data[cell.ID - 1].ToString(habitatLayer.Format));
                    continue;
                }

                if (elemD is EVRALIX.EFDC.MHKLayer mhkLayer)
                {
                    if (!mhkLayer.IsVisible || !mhkLayer.IsSelectable) continue;
                    cellInfo.Append(GetMHKInfo(model, mhkLayer, cell));
                    continue;
                }

                if (elemD is EVRALIX.EFDC.EE_Surface layerTmp)
                {
                    if (!layerTmp.IsVisible || !layerTmp.IsSelectable) continue;
                    cellInfo.Append(GetLayerInfo(model, layerTmp, cell, layerTmp.Data, layerTmp.Format));
                    continue;
                }

                if (elemD is EFDC_Layer efdcLayer)
                {
                    if (!efdcLayer.IsVisible || !efdcLayer.IsSelectable) continue;

                    // Generic EFDC layers contribute only for current or wind parameters, and any
                    // other parameter adds nothing here. The ?. comparisons make a layer without a
                    // Parameter fall through without error.
                    if (efdcLayer.Parameter?.ID == Parameters.VELMAG ||
                        efdcLayer.Parameter?.ID == Parameters.VelX ||
                        efdcLayer.Parameter?.ID == Parameters.VelY ||
                        efdcLayer.Parameter?.ID == Parameters.VelZ ||
                        efdcLayer.Parameter?.ID == Parameters.VelDir ||
                        efdcLayer.Parameter?.ID == Parameters.WindSpeed ||
                        efdcLayer.Parameter?.ID == Parameters.WDIR ||
                        efdcLayer.Parameter?.ID == Parameters.VelVec)
                    {
                        cellInfo.Append(GetVelocityInfo(model, currentDateTime, efdcLayer, cell));
                    }
                }
            }
            // Returns the concatenated lines, or an empty string when no layer qualifies.
            return cellInfo.ToString();
        }

        /// <summary>
        /// Builds layer-specific info for a given EFDC_Layer at a given cell.
        /// </summary>
        public static string GetLayerInfo(EVRALIX.EFDC.Model model, EVRALIX.EFDC_Layer lyr, EVRALIX.EFDC.Cell cell, float[] data, string precision)
        {
            StringBuilder cellInfo = new StringBuilder();
            Parameter parameter = lyr.Parameter;

            // --- PTM info layer ---
            if (parameter.Group == Group.LPT && parameter.ID == Parameters.LPT_Count)
            {
                // The count comes from the layer's drifters whose L[1] equals the clicked cell's
                // ID, not from the data array. This test runs before the null-data check, so it
                // still answers when data is null.
                List<EVRALIX.EFDC.DrifterPosition> visible = (from s in ((EVRALIX.EFDC.LPTLayer)lyr).Drifters where s.L[1] == cell.ID select s).ToList();
                int count = visible.Count;
                cellInfo.AppendFormat("\n # Particles: {0}", count);
                return cellInfo.ToString();
            }

            // Nothing is added when there is no data. Bottom elevation, and water depth without
            // ice, are also skipped on ordinary layers, because those values already appear in the
            // Bot EL and Depth lines; composite layers and composite vectors still print them.
            if (data == null || (!(lyr is EVRALIX.EFDC.CompositeLayer) && !(lyr is CompositeVector) && (parameter.ID == Parameters.Bottom_Elevation || (parameter.ID == Parameters.WaterDepth && !lyr.UseIce))))
                return cellInfo.ToString();

            precision = "";

            // Flag-like and zone parameters print the raw stored number with a fixed label or the
            // parameter description, bypassing DisplayValue so no unit scaling applies.
            if (parameter.ID == Parameters.WetDryCell)
            {
                cellInfo.AppendFormat("\n{0}: {1}", "Wet (0)/Dry (1)", data[cell.ID - 1].ToString());
                return cellInfo.ToString();
            }

            if (parameter.ID == Parameters.WaveCell)
            {
                cellInfo.AppendFormat("\n{0}: {1}", "Wave Cells", data[cell.ID - 1].ToString());
                return cellInfo.ToString();
            }

            if (parameter.ID == Parameters.WQ_Zone || parameter.ID == Parameters.SD_Zone)
            {
                cellInfo.AppendFormat("\n{0}: {1}", parameter.Desc, data[cell.ID - 1].ToString());
                return cellInfo.ToString();
            }

            if (parameter.Group == Group.LPT && parameter.ID == Parameters.LPT_Count)
            {
                cellInfo.AppendFormat("\n{0}: {1}", "Particles #:", parameter.DisplayValue(data[cell.ID - 1]).ToString(precision));
                return cellInfo.ToString();
            }

            if (parameter.ID == Parameters.Dye)
            {
                // Composite dye layers take the unit of the first tracer class. Single layers use
                // ClassOption as a 1-based class number, so ClassOption 2 reads Classes[1]. A null
                // unit leaves the parentheses empty.
                if (lyr is CompositeLayer)
                {
                    cellInfo.AppendFormat("\n{0} ({2}): {1}", lyr.Name, parameter.DisplayValue(data[cell.ID - 1]).ToString(precision),
                        lyr.Model.TracerModule.Classes[0].Unit?.Abbr);
                    return cellInfo.ToString();
                }
                cellInfo.AppendFormat("\n{0} ({2}): {1}", lyr.Name, parameter.DisplayValue(data[cell.ID - 1]).ToString(precision),
                        lyr.Model.TracerModule.Classes[lyr.ClassOption - 1].Unit?.Abbr);
                return cellInfo.ToString();
            }

            // Biota concentration and density both use the layer's own LayerUnits instead of the
            // parameter's display units.
            if (parameter.ID == Parameters.WQ_Bio)
            {
                cellInfo.AppendFormat("\n{0} ({2}): {1}", lyr.Name, parameter.DisplayValue(data[cell.ID - 1]).ToString(precision), lyr.LayerUnits);
                return cellInfo.ToString();
            }

            if (parameter.ID == Parameters.WQ_Bio_Density)
            {
                cellInfo.AppendFormat("\n{0} ({2}): {1}", lyr.Name, parameter.DisplayValue(data[cell.ID - 1]).ToString(precision), lyr.LayerUnits);
                return cellInfo.ToString();
            }

            // In the generic case, a non-empty display unit is printed as an abbreviation after
            // the name; otherwise only name and value appear.
            if (parameter.DisplayUnits != null && parameter.DisplayUnits.ToString() != "")
            {
                string unitAbbr = parameter.DisplayUnits.Abbr;
                // For toxic parameters the abbreviation is passed by ref, so GetLayerName can
                // replace it based on the layer's toxic, layer and class options, and the level
                // for bed toxics.
                if (parameter.ID == Parameters.Bed_Toxics)
                {
                    ToxicBed.GetLayerName(model, lyr.ToxicOption, lyr.LayerOption, lyr.ClassOption, lyr.Level, ref unitAbbr);
                }
                if (parameter.ID == Parameters.Toxics)
                {
                    ToxicWC.GetLayerName(model, lyr.ToxicOption, lyr.LayerOption, lyr.ClassOption, ref unitAbbr);
                }
                cellInfo.AppendFormat("\n{0} ({2}): {1}", lyr.Name, parameter.DisplayValue(data[cell.ID - 1]).ToString(precision), unitAbbr);
                return cellInfo.ToString();
            }

            cellInfo.AppendFormat("\n{0}: {1}", lyr.Name, parameter.DisplayValue(data[cell.ID - 1]).ToString(precision));
            return cellInfo.ToString();
        }

        /// <summary>
        /// Builds MHK layer info for a given cell.
        /// </summary>
        public static string GetMHKInfo(EVRALIX.EFDC.Model model, EVRALIX.EFDC_Layer layer, EVRALIX.EFDC.Cell cell)
        {
            string cellInfo = "";
            // A null layer or cell gives an empty string rather than null, so callers can append
            // the result directly.
            if (layer == null || cell == null) return cellInfo;

            // The cell's Veg code is mapped to a device type by subtracting 91: Veg 93 selects
            // DeviceTypes[2]. Codes below 91 or past the end of the list give an empty string.
            int devIndex = cell.Veg - 91;
            if (devIndex >= 0 && devIndex < model.MHK.ControlData.DeviceTypes.Count)
            {
                EVRALIX.Data.InputDataModels.MarineHydrokinetic.MarineHydrokineticDeviceType device = model.MHK.ControlData.DeviceTypes[devIndex];
                // Offsets are printed with default formatting; the drag and thrust coefficients
                // and the devices per cell are printed with one decimal.
                cellInfo = string.Format("\nMHK {0}: BOFFMHK={1}, BOFFSUB={2}, CDSUP={3:F1}, CTMHK={4:F1},DenMHK={5:F1}",
                    device.Name,
                    device.Device.BottomOffset,
                    device.SupportStructure.BottomOffset,
                    device.SupportStructure.DragCoeff,
                    device.Device.ThrustCoeff,
                    device.Device.DevicesPerCell
                );
            }
            return cellInfo;
        }

        /// <summary>
        /// Builds velocity info (currents and wind) for a given layer and cell.
        /// Reads velocity fields from the model Results.OutputVel.
        /// </summary>
        /// <param name="model">Model.</param>
        /// <param name="currentDateTime">Current simulation date/time.</param>
        /// <param name="layer">Velocity layer (VELX, VELY, VELZ, WSPEED, WDIR, EE_ALLVEL, etc.).</param>
        /// <param name="cell">The cell.</param>
        public static string GetVelocityInfo(EVRALIX.EFDC.Model model, System.DateTime currentDateTime, EVRALIX.EFDC_Layer layer, EVRALIX.EFDC.Cell cell)
        {
            string cellInfo = "";
            if (layer == null || cell == null)
                return cellInfo;

            EVRALIX.Common.Enums.Parameters layerParameterID = layer.Parameter.ID;
            // This list repeats the one in GetLayerInformation, so a direct call with any other
            // parameter returns an empty string.
            bool isVelocity = layerParameterID == Parameters.VELMAG
                || layerParameterID == Parameters.VelX
                || layerParameterID == Parameters.VelY
                || layerParameterID == Parameters.VelZ
                || layerParameterID == Parameters.VelDir
                || layerParameterID == Parameters.WindSpeed
                || layerParameterID == Parameters.WDIR
                || layerParameterID == Parameters.VelVec;

            if (!isVelocity) return cellInfo;

            int timeIdx = 0;
            double time = 0;
            // Time is either the layer's fixed time or days since the run's base date, so 36 hours
            // after it gives 1.5. The model's time table for the layer's parameter then supplies
            // the index.
            GetTimeIdx(model, currentDateTime, layer, out time, out timeIdx);

            // check to see if we have a velocity file
            string velFile = Path.Combine(model.WorkPath, @"#output\EE_VEL.OUT");
            // The velocity file is looked for first in the "#output" folder, then in the work
            // directory. If neither exists, nothing is shown, even for the VelVec branch, which
            // does not read the file.
            if (!File.Exists(velFile))
            {
                velFile = Path.Combine(model.WorkPath, "EE_VEL.OUT");
                if (!File.Exists(velFile))
                    return cellInfo;
            }

            // A one-element ID array limits every results query below to the clicked cell, so each
            // returned array holds its value at index 0.
            int[] cellIDs = [cell.ID - 1];

            float[] wDepth = null;
            wDepth = model.Results.GetWaterDepth(time, timeIdx, cellIDs);

            float[] bottomElevation = null;
            // Time-varying bed elevation is read only for layer option -3; otherwise the cell's
            // stored BELV is used. Water depth likewise falls back to the stored depth when the
            // results give none.
            if (layer.LayerOption == -3)
                bottomElevation = model.Results.GetBottomElevation(time, timeIdx, cellIDs);

            float wd = wDepth != null ? wDepth[0] : cell.Depth;
            float be = bottomElevation != null ? bottomElevation[0] : cell.BELV;

            if (layerParameterID == Parameters.VelVec)
            {
                // capture all the velocities
                var veldParam = model.GetParameter(Parameters.VelVec);
                // For vector layers the components come from vertically aggregated field values
                // built from the layer's settings; values[0] and values[1] hold the two horizontal
                // components for the single requested cell.
                var request = FieldRequest.FromLayer(layer, veldParam.ID, VerticalMode.DomainFor(veldParam));
                float[][] values = veldParam.GetVerticallyAggregatedValues(time, timeIdx, request, cellIDs);
                float vx = values[0][0], vy = values[1][0];
                // The constant is 180/π, converting Atan2's radians to degrees. Atan2(vx, vy)
                // measures the angle from the +Y axis toward +X, in -180..180: vx=3, vy=4 gives
                // 36.9° and Mag 5, and vx=-1, vy=0 gives -90°.
                double vCos = 57.2957795130823208 * Math.Atan2(vx, vy);
                double vMag = Math.Sqrt(vx * vx + vy * vy);
                // Components and magnitude go through the parameter's DisplayValue, while the
                // angle is printed in degrees unchanged.
                cellInfo = $"\n{layer.Name}: Vx={veldParam.DisplayValue(vx):F4} {veldParam.DisplayUnits.AsPrefix()}, "
                    + $"Vy={veldParam.DisplayValue(vy):F4} {veldParam.DisplayUnits.AsPrefix()},"
                    + $"\nAng={vCos:F1}°, Mag={veldParam.DisplayValue(vMag):F4} {veldParam.DisplayUnits.AsPrefix()}";
                return cellInfo;
            }

            // Using velocity output file for this.
            EVRALIX.EFDC.OutputVel outputVel = model.Results.OutputVel;
            // The file is opened just for this read and closed straight after, before the null
            // check, so no handle stays open on the null path.
            outputVel.Open(velFile, false);

            // velSamples[i][0] is an array of samples for component i of the single cell.
            // AggregationWCbyCell reduces each one to a value using the layer's option and level,
            // with the water depth and bed elevation found above.
            float[][][] velSamples = outputVel.GetVelocityField(model.Grid, timeIdx, cellIDs);
            outputVel.Close();
            if (velSamples == null)
                return cellInfo;

            // having sample, now aggregate it down
            float[][] agVel = new float[3][];
            for (int i = 0; i < 3; i++)
                agVel[i] = VerticalAggregation.AggregationWCbyCell(model, cell, layer.LayerOption, velSamples[i][0], wd, be, layer.Level);

            float vel_x = agVel[0][0];
            float vel_y = agVel[1][0];
            float vel_z = agVel[2][0];
            // Angle and magnitude use only the horizontal components; Vz is shown but plays no
            // part in them.
            double vel_cos = 57.2957795130823208 * Math.Atan2(vel_x, vel_y);
            double vel_mag = Math.Sqrt(vel_x * vel_x + vel_y * vel_y);

            // All three components are scaled and labelled with the VelX parameter's display
            // units.
            Parameter p2 = model.GetParameter(Parameters.VelX);
            {
                cellInfo = $"\n{layer.Name}: Vx={p2.DisplayValue(vel_x):F4} {p2.DisplayUnits.AsPrefix()}, "
                    + $"Vy={p2.DisplayValue(vel_y):F4} {p2.DisplayUnits.AsPrefix()}, "
                    + $"Vz={p2.DisplayValue(vel_z):F4} {p2.DisplayUnits.AsPrefix()},"
                    + $"\nAng={vel_cos:F1}°, Mag={p2.DisplayValue(vel_mag):F4} {p2.DisplayUnits.AsPrefix()}";
            }
            return cellInfo;
        }

        /// <summary>
        /// Looks up the display units for an EE_Surface layer by parameter ID.
        /// </summary>
        public static EVRALIX.Common.UnitConversion.Units GetActiveLayerDisplayUnits(IEnumerable<object> layers, Parameters parId)
        {
            // The first EE_Surface layer for the parameter with a non-empty unit abbreviation
            // wins, and matching layers without one are passed over. Null means no layer overrides
            // the units, so callers fall back to parameter defaults.
            foreach (var elemD in layers)
            {
                if (elemD is EVRALIX.EFDC.EE_Surface layer && layer.Parameter?.ID == parId)
                {
                    if (!string.IsNullOrEmpty(layer.DisplayUnitAbbr))
                        return EVRALIX.EFDC.EE_Surface.ResolveUnitFromAbbr(layer.DisplayUnitAbbr);
                }
            }
            return null;
        }

        /// <summary>
        /// Resolves the time index into a parameter's results time array.
        /// </summary>
        private static double[] GetTimeIdx(EVRALIX.EFDC.Model model, System.DateTime timeValue, EVRALIX.EFDC_Layer layer, out double time, out int timeIdx)
        {
            // FixedTime pins the layer to its own Time. Otherwise the offset from the base date is
            // measured in whole and fractional days.
            time = layer.FixedTime ? layer.Time : timeValue.Subtract(model.JsonInputData.RunControl.Timing.BaseDate).TotalDays;
            return model.GetTimes(layer.Parameter.ID, time, out timeIdx);
        }
    }
}
