/*
 * Builds the display products for one model parameter: plan slices, vector fields, 3D products,
 * drifter clouds, ship tracks, propeller-wash meshes, vertical profiles and time series. Every
 * public builder throws on a null model or request, looks the parameter up by the request's id and
 * returns null when it is missing, then calls ApplyRequest before reading any values. Each read is
 * wrapped in a result record, and a `with` expression adds the legend Description afterwards, in
 * most builders only when the result reports values. The private helpers share the work of
 * geometry, source units, 0-based cell indices, component shape and time windows. The class keeps
 * no state between calls.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Data.InputDataModels.Propwash;
using EVRALIX.EFDC.Parameter;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EVRALIX.EFDC.FieldData
{
    public static class FieldProviders
    {
        //  A plan field: the column aggregated vertically as the request selects.
        public static FieldSlice Build2DH(Model model, FieldRequest request, TimeRef time)
        {
            if(model == null)
                throw new ArgumentNullException(nameof(model));
            if(request == null)
                throw new ArgumentNullException(nameof(request));

            // A parameter the model does not know is not an error: it yields null, while the null
            // arguments above throw.
            Parameter.Parameter par = model.GetParameter(request.ParameterId);
            if(par == null)
                return null;                            //  unsupported parameter: caller shows no data

            // The slice is read with the request as given, but the result is stamped with the
            // request ApplyRequest hands back, so Request and Description report the effective
            // settings.
            FieldRequest effective = par.ApplyRequest(request);
            // ReadSlice asks the parameter for vertically aggregated values and fills in geometry
            // over one layer, the time and the source units.
            FieldSlice result = ReadSlice(model, par, request, time);
            return result with {Request = effective, Description = result.HasValues ? par.Describe(effective) : null}; //  the legend says what was read
        }

        //  A horizontal current vector field, read with the class option unset.
        public static VectorField BuildVector2DH(Model model, FieldRequest request, TimeRef time)
        {
            if(model == null)
                throw new ArgumentNullException(nameof(model));
            if(request == null)
                throw new ArgumentNullException(nameof(request));

            Parameter.Parameter par = model.GetParameter(request.ParameterId);
            if(par == null)
                return null;                            //  unsupported parameter: caller shows no data

            // A copy with ClassOption -1 is applied and the returned request is dropped; the
            // caller's record is unchanged because `with` builds a new one.
            par.ApplyRequest(request with {ClassOption = -1});
            VectorField result = ReadVectors(model, par, request, time);
            // The description is copied with Format and Units set to null, and stays null when no
            // vectors were read.
            return result with {Description = result.HasValues ? par.Describe(request) with {Format = null, Units = null} : null};
        }

        //  The 3D view's product, shaped by the parameter's layer kind.
        public static FieldProduct Build3D(Model model, FieldRequest request, TimeRef time)
        {
            if(model == null)
                throw new ArgumentNullException(nameof(model));
            if(request == null)
                throw new ArgumentNullException(nameof(request));

            Parameter.Parameter par = model.GetParameter(request.ParameterId);
            if(par == null)
                return null;                            //  unsupported parameter: caller shows no data

            par.ApplyRequest(request);                  //  shared contract, same as the other providers
            // LayerKind3D chooses the product type; a kind not listed here falls to the default
            // and returns null.
            switch(par.LayerKind3D)
            {
                case ViewLayerKind.Volume:
                    // Depth and bottom elevation place the layered values vertically; this case
                    // passes request.UseIce to the depth read, the Vector3D case passes false.
                    float[] depth = model.Results.GetWaterDepth(time.Time, time.Index, null, false, request.UseIce);
                    float[] bottom = model.Results.GetBottomElevation(time.Time, time.Index, null, false);
                    // One array per layer; a null result leaves Description null, but the
                    // VolumeField is still returned.
                    float[][] values = par.GetLayeredValues(time.Time, time.Index, request, request.CellSubset);
                    // Geometry uses par.Layers as its layer count, while the plan products use one
                    // layer.
                    return new VolumeField {Request = request, Values = values, Depth = depth, Bottom = bottom, Geometry = GeometryFor(model, request, par.Layers), Time = time, SourceUnits = SourceUnitsOf(par, request), Description = values == null ? null : par.Describe3D(request)};

                case ViewLayerKind.Vector3D:
                    float[] dpth = model.Results.GetWaterDepth(time.Time, time.Index, null, false, false);
                    float[] bot = model.Results.GetBottomElevation(time.Time, time.Index, null, false);

                    VectorVolumeField result = new VectorVolumeField
                    {
                        Request = request,
                        Components = par.GetValues(time.Time, time.Index, request.CellSubset),
                        Depth = dpth,
                        Bottom = bot,
                        Geometry = GeometryFor(model, request, par.Layers),
                        Time = time,
                        SourceUnits = SourceUnitsOf(par, request)
                    };
                    return result with {Description = result.HasValues ? par.Describe3D(request) : null};

                case ViewLayerKind.Surface:
                    // Same plan slice as Build2DH, but the raw request is kept and the legend
                    // comes from Describe3D.
                    FieldSlice slice = ReadSlice(model, par, request, time);
                    return slice with {Description = slice.HasValues ? par.Describe3D(request) : null};

                case ViewLayerKind.Vector2D:
                    // The vectors are read over all cells, so their geometry is the whole grid;
                    // the result's Request is then reset to the caller's request, subset included.
                    VectorField vectors = ReadVectors(model, par, request with {CellSubset = null}, time);
                    return vectors with {Request = request, Description = vectors.HasValues ? par.Describe3D(request) : null};

                default:
                    return null;
            }
        }

        //  A Lagrangian cloud; null unless the parameter is particle tracking.
        public static DrifterSet BuildDrifters(Model model, FieldRequest request, TimeRef time)
        {
            if(model == null)
                throw new ArgumentNullException(nameof(model));
            if(request == null)
                throw new ArgumentNullException(nameof(request));

            // A missing parameter and one of another type both end here with null.
            if(model.GetParameter(request.ParameterId) is not LagrangianParticleTracking par)
                return null;                                                        //  drifters live only in the LPT instance

            FieldRequest effective = par.ApplyRequest(request);
            // GetData gives one list of positions per snapshot for the requested time option and
            // length; a null read leaves Snapshots null.
            var read = par.GetData(time.Time, request.TimeOption, request.TimeLen, request.CellSubset);
            IReadOnlyList<IReadOnlyList<DrifterPosition>> snapshots = read == null ? null : CollectDrifters(model, read, request);
            // Counts are sized to the grid's LC, or to zero cells when there is no grid; with no
            // snapshots they stay all zero.
            var (counts, volumes) = CountDrifters(snapshots, model.Grid != null ? model.Grid.LC : 0);

            DrifterSet result = new DrifterSet
            {
                Request = effective,
                Initial = model.LPTModule?.Drifters,
                Snapshots = snapshots,
                Times = model.GetTimes(request.ParameterId, false, -1),
                Depth = par.Depth,
                BotElv = par.BotElv,
                CellCounts = counts,
                CellVolumes = volumes,
                Geometry = GeometryFor(model, request, 1),
                Time = time,
                SourceUnits = SourceUnitsOf(par, request)
            };
            return result with {Description = result.HasValues ? par.Describe(effective) : null}; //  the legend says what every drifter is coloured by
        }

        //  Active ships ordered by name; the class option picks one of them, otherwise all are shown.
        public static ShipTrackSet BuildShipTracks(Model model, FieldRequest request, TimeRef time)
        {
            if(model == null)
                throw new ArgumentNullException(nameof(model));
            if(request == null)
                throw new ArgumentNullException(nameof(request));

            if(model.GetParameter(request.ParameterId) is not PropWash_ShipTrack par)
                return null;

            FieldRequest effective = par.ApplyRequest(request);
            // With no ship list the set carries only the request, and its Description stays unset.
            if(model.PropWash?.Ships == null)
                return new ShipTrackSet {Request = effective};

            // Ships with active_flag above 0, sorted by their ToString text; ClassOption indexes
            // this sorted list, e.g. 2 with five active ships picks the third name, while -1 or 5
            // shows all five.
            List<ShipInfo> active = model.PropWash.Ships.Where(s => s.ShipInfoData.active_flag > 0).OrderBy(s => s.ToString()).ToList();
            ShipInfo selected = effective.ClassOption >= 0 && effective.ClassOption < active.Count ? active[effective.ClassOption] : null;
            IReadOnlyList<ShipInfo> ships = selected == null ? active : new ShipInfo[] {selected};

            // Model time is in days from the run's base date, so time.Time 1.5 is base date plus
            // 36 hours.
            DateTime baseDate = model.JsonInputData.RunControl.Timing.BaseDate;
            DateTime current = baseDate.AddDays(time.Time);
            List<FieldLabel> labels = new List<FieldLabel>(ships.Count);
            foreach(ShipInfo ship in ships)
            {
                // A ship with no track points is labelled at (0, 0).
                ShipTrackPoint point = ship.Tracks.Count > 0 ? ship.GetPosition(current, baseDate) : null;
                labels.Add(new FieldLabel {Text = ship.ToString(), X = point?.x ?? 0, Y = point?.y ?? 0});
            }

            // ActiveMSSI holds the selected ship's mmsi, or 0 when every active ship is shown.
            ShipTrackSet result = new ShipTrackSet
            {
                Request = effective,
                Ships = ships,
                ActiveMSSI = selected?.ShipInfoData.mmsi ?? 0,
                Labels = labels
            };
            return result with {Description = result.HasValues ? par.Describe(effective) : null};
        }

        //  Propeller-wash mesh snapshots, for the selected ship or every ship with an output mesh.
        public static ShipMeshSet BuildShipMesh(Model model, FieldRequest request, TimeRef time)
        {
            if(model == null)
                throw new ArgumentNullException(nameof(model));
            if(request == null)
                throw new ArgumentNullException(nameof(request));

            if(model.GetParameter(request.ParameterId) is not PropWash_Mesh par)
                return null;

            FieldRequest effective = par.ApplyRequest(request);
            List<ShipInfo> withMesh = model.PropWash?.GetShipsWithOutputMesh();
            // No ship with an output mesh gives an empty set with no Description.
            if(withMesh == null || withMesh.Count == 0)
                return new ShipMeshSet {Request = effective};

            // ClassOption -1 means every ship with a mesh; any other value must resolve through
            // par.GetShip, or the set comes back empty.
            ShipInfo selected = request.ClassOption == -1 ? null : par.GetShip(request.ClassOption);
            if(request.ClassOption != -1 && selected == null)
                return new ShipMeshSet {Request = effective};

            List<ShipInfo> ships = selected == null ? withMesh : new List<ShipInfo> {selected};
            // The layer comes from LegacyLayerOption and is passed straight to each mesh read.
            int layer = request.LegacyLayerOption();
            DateTime baseDate = model.JsonInputData.RunControl.Timing.BaseDate;

            // snapshots, x0, y0 and labels run in parallel, indexed by the ship's position in
            // `ships`.
            float[][,,] snapshots = new float[ships.Count][,,];
            int[] x0 = new int[ships.Count];
            int[] y0 = new int[ships.Count];
            List<FieldLabel> labels = new List<FieldLabel>(ships.Count);
            for(int i = 0; i < ships.Count; i++)
            {
                ShipInfo ship = ships[i];
                // The mesh is created on first use and stored on the ship, so later calls reuse
                // it; only IsInterp is refreshed from each request.
                ship.Mesh ??= new PropWashMesh(model, ship);
                ship.Mesh.IsInterp = request.Interpolate;
                x0[i] = ship.Mesh.X0;
                y0[i] = ship.Mesh.Y0;

                // A single selected ship is always read and labelled at its mesh origin; in the
                // all-ships branch the label follows the track position.
                if(selected != null)
                {
                    snapshots[i] = ship.Mesh.ReadSnapshot(time.Time, layer, out _);
                    labels.Add(new FieldLabel {Text = ship.ToString(), X = x0[i], Y = y0[i]});
                }
                else
                {
                    // Ships without Times get no position and fall back to a new ShipTrackPoint
                    // below.
                    ShipTrackPoint point = ship.Times != null ? ship.GetPosition(baseDate.AddDays(time.Time), baseDate) : null;
                    // Only ships in their track at this time are read; the others keep a null
                    // snapshot but still get a label.
                    if(PropWash_Mesh.InTrack(ship, time.Time))
                    {
                        float[,,] snapshot = ship.Mesh.ReadSnapshot(time.Time, layer, out _);
                        // The stored array is the result of DeepCopyByExpressionTrees.DeepClone on
                        // the snapshot, not the array ReadSnapshot returned.
                        snapshots[i] = snapshot == null ? null : DeepCopyByExpressionTrees.DeepClone(snapshot, null);
                    }
                    point ??= new ShipTrackPoint();
                    labels.Add(new FieldLabel {Text = ship.ToString(), X = point.x, Y = point.y});
                }
            }

            ShipMeshSet result = new ShipMeshSet {Request = effective, Snapshots = snapshots, X0 = x0, Y0 = y0, Labels = labels};
            // Unlike the other builders, the description is set whether or not any snapshot was
            // read, and SourceUnits falls back to an empty string.
            FieldDescription description = par.Describe(effective);
            return result with {Description = description, SourceUnits = description.Units ?? ""};
        }

        //  One cloud per snapshot, keeping drifters with a known release and a placed position that
        //  fall inside the requested cells.
        private static IReadOnlyList<IReadOnlyList<DrifterPosition>> CollectDrifters(Model model, List<DrifterPosition>[] read, FieldRequest request)
        {
            // Drifter IDs are 1-based indices into the released list: with 100 released, ID 1 maps
            // to 0 and is kept, while ID 0 or 101 is skipped.
            int released = model.LPTModule?.Drifters?.Count ?? 0;
            int[] subset = request.CellSubset;
            // Output keeps the read's length; a null snapshot in the read stays null here.
            IReadOnlyList<DrifterPosition>[] snapshots = new IReadOnlyList<DrifterPosition>[read.Length];
            for(int i = 0; i < read.Length; i++)
            {
                if(read[i] == null)
                    continue;
                List<DrifterPosition> live = new List<DrifterPosition>(read[i].Count);
                foreach(DrifterPosition p in read[i])
                {
                    int parent = p.ID - 1;
                    if(parent < 0 || parent >= released || p.X[0] == 0 || p.Y[0] == 0)
                        continue;                                           //  deactivated: X/Y at 0
                    int cell;
                    // Without a subset every placed drifter is kept; with one, DrifterSet.Collects
                    // decides using the request's tolerances, and the cell it reports is not used.
                    if(subset != null && !DrifterSet.Collects(p, 0, subset, request.Tolerance, request.ToleranceLine, out cell))
                        continue;
                    live.Add(p);
                }
                snapshots[i] = live;
            }
            return snapshots;
        }

        //  Occupancy and volume per cell across the collected snapshots, one pass.
        static (float[] counts, float[] volumes) CountDrifters(IReadOnlyList<IReadOnlyList<DrifterPosition>> snapshots, int cellCount)
        {
            // Counts are floats, so they sit in the same array type as the volumes.
            float[] counts = new float[cellCount];
            float[] volumes = new float[cellCount];
            if(snapshots == null)
                return (counts, volumes);

            foreach(IReadOnlyList<DrifterPosition> snapshot in snapshots)
                if(snapshot != null)
                    foreach(DrifterPosition p in snapshot)
                    {
                        // L[0] is the drifter's cell; cells outside 0..cellCount-1 are ignored, so
                        // with no grid nothing is counted.
                        int cell = p.L[0];
                        if(cell >= 0 && cell < cellCount)
                        {
                            // Totals run over all snapshots: a drifter seen in one cell in three
                            // snapshots adds 3 to the count and its volume three times.
                            counts[cell]++;
                            volumes[cell] += p.Volume[0];
                        }
                    }
            return (counts, volumes);
        }

        /// <summary>
        /// Plan values aggregated vertically as the request selects, on the one-layer geometry.
        /// </summary>
        private static FieldSlice ReadSlice(Model model, Parameter.Parameter par, FieldRequest request, TimeRef time)
            => new FieldSlice
            {
                Request = request,
                Values = par.GetVerticallyAggregatedValues(time.Time, time.Index, request, request.CellSubset),
                Geometry = GeometryFor(model, request, 1),
                Time = time,
                SourceUnits = SourceUnitsOf(par, request)
            };

        /// <summary>
        /// Components are read with ClassOption -1, while the returned Request keeps the caller's
        /// class option.
        /// </summary>
        private static VectorField ReadVectors(Model model, Parameter.Parameter par, FieldRequest request, TimeRef time)
            => new VectorField
            {
                Request = request,
                Components = par.GetVerticallyAggregatedValues(time.Time, time.Index, request with {ClassOption = -1}, request.CellSubset),
                Geometry = GeometryFor(model, request, 1),
                Time = time,
                SourceUnits = SourceUnitsOf(par, request)
            };

        /// <summary>
        /// Vertical profiles at chosen cells, for the water column or the sediment bed as the
        /// request's Domain selects.
        /// </summary>
        public static VerticalProfileSet BuildVP(Model model, FieldRequest request, IReadOnlyList<Cell> cells, TimeRef time)
        {
            if(model == null)
                throw new ArgumentNullException(nameof(model));
            if(request == null)
                throw new ArgumentNullException(nameof(request));

            Parameter.Parameter par = model.GetParameter(request.ParameterId);
            if(par == null)
                return null;                                            //  unsupported parameter: caller shows no data

            // Explicit cells take precedence, converted to 0-based indices; with no cells the
            // request's own subset is used.
            int[] indices = CellIndices(cells) ?? request.CellSubset;
            par.ApplyRequest(request);                                  //  shared contract: class and layer option from the request

            float[][] values = par.GetProfileValues(time.Time, time.Index, request, indices);
            bool bed = request.Domain == VerticalDomain.SedimentBed;
            // The bed uses the model's KB layers and the water column the grid's KC, and that
            // count also sizes the geometry.
            int layerCount = bed ? model.KB : model.Grid.KC;

            return new VerticalProfileSet
            {
                Request = request,
                Values = values,
                Orientation = OrientationFor(model, bed),
                LayerCount = layerCount,
                FirstActiveLayer = FirstActiveLayers(cells),
                Geometry = FieldGeometry.Subset(indices, layerCount, request.Domain),
                Time = time,
                SourceUnits = SourceUnitsOf(par, request),
                Description = par.Describe(request)
            };
        }

        //  One profile for every cell over the requested span, so the time series view can page
        //  through it without rereading.
        public static TimeSeriesSet BuildTS(Model model, FieldRequest request, IReadOnlyList<Cell> cells, TimeRange range)
        {
            if(model == null)
                throw new ArgumentNullException(nameof(model));
            if(request == null)
                throw new ArgumentNullException(nameof(request));
            if(range == null)
                throw new ArgumentNullException(nameof(range));

            Parameter.Parameter par = model.GetParameter(request.ParameterId);
            if(par == null)
                return null;                                            //  unsupported parameter: caller shows no data

            // A range without its own times takes every time the model lists for the parameter.
            double[] times = range.Times ?? model.GetTimes(request.ParameterId, false, -1);    //  full span a caller left to the provider
            int[] indices = CellIndices(cells) ?? request.CellSubset;
            int begin = range.BeginIndex;
            int end = range.EndIndex;                                   //  re-read below: the reader returns the end it clamps to
            par.ApplyRequest(request);                                  //  shared contract: class and layer option from the request

            IODiagnostic.Instance.SetText(IODiagnostic.Instance.Prefix + "Extracting data...", true);
            // end is passed by reference and may come back changed by the reader; the diagnostic
            // text brackets the extraction.
            float[][][] values = par.GetTimeSeriesValues(begin, ref end, request, indices);
            IODiagnostic.Instance.SetText(IODiagnostic.Instance.Prefix + "Ready", true);

            // BeginIndex and EndIndex report the window actually read, and Times is cut to the
            // same window.
            return new TimeSeriesSet
            {
                Request = request,
                Values = values,
                ComponentAxis = ComponentAxisOf(values, request),
                Times = WindowOf(times, begin, end),
                BeginIndex = begin,
                EndIndex = end,
                Geometry = FieldGeometry.Subset(indices, 1, request.Domain),
                SourceUnits = SourceUnitsOf(par, request),
                Description = par.Describe(request)
            };
        }

        //  The source units a value is stored in: the class the request selects, the quantity's
        //  model unit otherwise, empty when unit-free.
        private static string SourceUnitsOf(Parameter.Parameter par, FieldRequest request)
        {
            if(par == null)
                return "";
            // A unit for the selected class wins; otherwise the parameter's model unit; with a
            // null request only the model unit is tried.
            Units source = (request != null ? par.ClassUnits(request.ClassOption) : null) ?? par.ModelUnits;
            return source == null ? "" : source.Abbr;
        }

        //  Cells carry 1-based identifiers; the readers index from 0.
        private static int[] CellIndices(IReadOnlyList<Cell> cells)
        {
            if(cells == null)
                return null;
            // The result keeps one slot per cell, in the same order as the list.
            int[] result = new int[cells.Count];
            for(int i = 0; i < cells.Count; i++)
                if(cells[i] != null)
                    result[i] = cells[i].ID - 1;                        //  stays 0 for a missing cell
            return result;
        }

        /// <summary>
        /// KL of each cell, in list order; 0 for a null cell, and null when no cells are given.
        /// </summary>
        private static int[] FirstActiveLayers(IReadOnlyList<Cell> cells)
        {
            if(cells == null)
                return null;
            int[] result = new int[cells.Count];
            for(int i = 0; i < cells.Count; i++)
                if(cells[i] != null)
                    result[i] = cells[i].KL;
            return result;
        }

        //  "All cells" is the grid's own plan; a subset keeps exactly the cells named.
        private static FieldGeometry GeometryFor(Model model, FieldRequest request, int layerCount)
            => request.CellSubset == null
                ? FieldGeometry.AllCells(model.Grid != null ? model.Grid.LC : 0, layerCount, request.Domain)
                : FieldGeometry.Subset(request.CellSubset, layerCount, request.Domain);

        /// <summary>
        /// The water column always runs bottom-up; the bed runs bottom-up when NSEDFLUME is above 0
        /// and top-down otherwise, including when there is no SedimentBed.
        /// </summary>
        private static VerticalAxisOrientation OrientationFor(Model model, bool isBed)
        {
            if(!isBed)
                return VerticalAxisOrientation.WaterColumnBottomUp;
            bool hasFlumes = model.SedimentBed != null && model.SedimentBed.NSEDFLUME > 0;
            return hasFlumes ? VerticalAxisOrientation.BedBottomUp : VerticalAxisOrientation.BedTopDown;
        }

        //  Three shapes only: per-layer columns, an average/min/max ribbon, or one value per cell.
        private static FieldComponentAxis ComponentAxisOf(float[][][] values, FieldRequest request)
        {
            // AllLayers mode gives PerLayer without looking at the values.
            if(request.Vertical != null && request.Vertical.Kind == VerticalModeKind.AllLayers)
                return FieldComponentAxis.PerLayer;
            // Only the first cell's first entry is inspected, so empty or null data is treated as
            // scalar.
            if(values == null || values.Length == 0 || values[0] == null || values[0].Length == 0 || values[0][0] == null)
                return FieldComponentAxis.Scalar;
            // Three or more numbers per entry read as average/min/max; one or two read as a single
            // value.
            return values[0][0].Length >= 3 ? FieldComponentAxis.AverageMinMax : FieldComponentAxis.Scalar;
        }

        //  The reader clamps the end bound into the data, so the caller's axis uses that same window.
        private static double[] WindowOf(double[] times, int beginIndex, int endIndex)
        {
            if(times == null)
                return null;
            // Both ends are clamped: with 10 times, begin -2 and end 15 give all 10 entries, while
            // begin 5 and end 3 give an empty array.
            int first = Math.Max(0, beginIndex);
            int last = Math.Min(endIndex, times.Length - 1);
            if(last < first)
                return Array.Empty<double>();
            double[] result = new double[last - first + 1];
            Array.Copy(times, first, result, 0, result.Length);
            return result;
        }
    }
}
