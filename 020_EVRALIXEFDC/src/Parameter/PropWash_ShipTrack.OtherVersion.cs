/*
 * Builds 2D and 3D layers that draw the tracks of active ships, either one ship or all at once.
 * The build methods and GetShip all filter ships to those with active_flag above zero and sort
 * them by their text form. A class option n therefore means the n-th ship in that sorted list, and
 * -1 means all ships. A new layer gets its gap from ShipTrackLayer.GetMaxGap (in all-ships mode,
 * the largest over the list) and one label per shown ship. Later builds refresh the gap and times
 * only when a different single ship is picked, and UpdateShipLayerDisplay applies the same gap and
 * label rules to an existing layer.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.Project;
using EVRALIX.Common.Trees;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using Sentry;
using System;
using System.Linq;
using Point3D = EVRALIX.Common.Geometry.Point3D;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class PropWash_ShipTrack : Parameter
    {
        protected int m_x0;
        protected int m_y0;

        /// <summary>
        /// Starts with one class and one layer; the builds reset m_NC to the number of active
        /// ships.
        /// </summary>
        public PropWash_ShipTrack(Model model) : base(model, Parameters.Ship_Track)
        {

            Name = "Ship Track";
            Desc = "Ship Track";
            Abbr = "";

            m_NC = 1; // Number of classes
            m_NK = 1; // Number of vertical layers
            Group = Group.PropWash;

            m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };

            m_3D = View3DType.SurfaceTrack;
            ViewOpt = VIEW_2DH | VIEW_3D;
        }

        /// <summary>
        /// A negative class option returns all ship times. Otherwise times come from the first ship
        /// that PropWash.GetShip returns, or null when none matches.
        /// </summary>
        public override double[] GetTimes(bool forced = false)
        {
            if (m_model.PropWash == null)
                return null;
            if (m_clsOpt < 0)
                return m_model.PropWash.GetAlltimes();
            var ship = m_model.PropWash.GetShip(m_clsOpt, false);
            if (ship != null && ship.Count > 0)
            {
                return m_model.PropWash.GetMeshTimes(ship[0],null,forced);
            }
            return null;
        }

        /// <summary>
        /// Returns the water surface elevation as a one-element jagged array; when no elevation is
        /// available, the array holds a single null entry rather than being null itself.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            var wse = m_model.Results.GetWaterElevation(time, timeIdx);
            var topoSigArr = new float[][] { wse };
            return topoSigArr;
        }

        /// <summary>
        /// Brings an existing layer's gap, labels and times in line with classOption. In all-ships
        /// mode, a label count equal to the active ship count is taken as up to date and nothing
        /// changes, not even the times; otherwise the labels are rebuilt, one per ship in sorted
        /// order. For a single ship, an existing sole label is renamed rather than replaced.
        /// </summary>
        public void UpdateShipLayerDisplay(ShipTrackLayer shipLayer, int classOption)
        {
            var ships = m_model.PropWash.Ships.Where(s => s.active_flag > 0).OrderBy(s => s.ToString()).ToList();
            var ship = GetShip(classOption);
            if (classOption == -1)
            {
                if (shipLayer.Labels.Count == ships.Count)
                    return;

                // The layer uses the largest gap among the active ships.
                var maxGap = ships.Max(ship => shipLayer.GetMaxGap(ship));
                shipLayer.Gap = maxGap;

                shipLayer.Labels.Clear();
                foreach (var ittrship in ships)
                {
                    shipLayer.Labels.Add(new TextLabel(new Point3D(0, 0, 0), ittrship.ToString(), new LabelStyle()));
                }
            }
            else if (ship != null)
            {
                shipLayer.Gap = shipLayer.GetMaxGap(ship);
                if (shipLayer.Labels.Count == 1)
                    shipLayer.Labels[0].Text = ship.ToString();
                else
                {
                    shipLayer.Labels.Clear();
                    shipLayer.Labels.Add(new TextLabel(new Point3D(0, 0, 0), ship.ToString(), new LabelStyle()));
                }
            }
            // Times are reloaded for the chosen option after the gap and labels are set.
            shipLayer.GetTimes(classOption, true);
        }

        /// <summary>
        /// Errors anywhere in the build go to the generic error handler instead of propagating.
        /// </summary>
        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            try
            {
                if (m_model.PropWash == null)
                    return;
                var classOption = lyrOpts.ClassOption;
                var ships = m_model.PropWash.Ships.Where(s => s.active_flag > 0).OrderBy(s => s.ToString()).ToList();
                m_NC = ships?.Count ?? 1;
                var ship = GetShip(classOption);

                if (layer == null)
                {
                    // ActiveMSSI is 0 when no ship matches, which includes all-ships mode.
                    layer = new ShipTrackLayer(0, m_model, false, classOption);
                    var shipLayer = (ShipTrackLayer)layer;
                    shipLayer.ActiveMSSI = ship != null ? ship.mmsi : 0;
                    if (classOption == -1)
                    {
                        // The shared gap is the largest gap of any ship, so the gap suits every
                        // track shown; with no active ship the gap is left as it is.
                        if (ships.Count > 0)
                        {
                            var maxGap = ships.Max(ship => shipLayer.GetMaxGap(ship));
                            shipLayer.Gap = maxGap;
                        }
                        foreach (var ittrship in ships)
                        {
                            layer.Labels.Add(new TextLabel(new Point3D(0, 0, 0), ittrship.ToString(), new LabelStyle()));
                        }
                        // Only an all-ships layer loads its times at creation here.
                        shipLayer.GetTimes(classOption, true);
                    }
                    else if (ship != null)
                    {
                        shipLayer.Gap = shipLayer.GetMaxGap(ship);
                        layer.Labels.Add(new TextLabel(new Point3D(0, 0, 0), ship.ToString(), new LabelStyle()));
                    }
                }
                else
                {
                    // On an existing layer, the gap and times are redone only when a different
                    // single ship is picked; switching to all ships leaves them as they were.
                    if (classOption >= 0 && classOption != layer.ClassOption && ship != null)
                    { //update times
                        var shipLayer = (ShipTrackLayer)layer;
                        shipLayer.Gap = shipLayer.GetMaxGap(ship);
                        shipLayer.GetTimes(classOption);
                    }
                }
                // ActiveMSSI is kept in step with the chosen ship on every build, not just at
                // creation.
                if (ship != null)
                {
                    ((ShipTrackLayer)layer).ActiveMSSI = ship.mmsi;
                    if (!layer.IsUserChanged)
                        layer.Name = $"{Name} ({ship})";
                }
                else
                {
                    if (!layer.IsUserChanged)
                        layer.Name = Name;
                }
                layer.Parameter = this;
                layer.Group = Group;
                layer.FixedLayer = true;
                // Layer options below -1 are clamped to -1; for example, -5 becomes -1, while 0
                // and above pass through.
                layer.LayerOption = Math.Max(lyrOpts.LayerOption, -1);
                layer.ClassOption = classOption;
                // In all-ships mode this replaces the name set just above.
                if (classOption < 0 && !layer.IsUserChanged)
                    layer.Name = $"{Name} (All Ships)";

                ((ShipTrackLayer)layer).UpdateBounds(m_model.PropWash.isJson, ((ShipTrackLayer)layer).ActiveMSSI);
                layer.Time = time;
                layer.TimeIdx = timeIdx;
            }
            catch (Exception ex)
            {
                ErrorHelpers.Instance.GenericErrorHandler(ex);
            }
        }

        /// <summary>
        /// 3D counterpart of BuildLayer2DH. It needs the water elevation at this time and passes it
        /// to Update3D, and it does nothing when the 3D view option is off or there is no wash
        /// model.
        /// </summary>
        public override void BuildLayer3D(View3D viewer, ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            try
            {
                if ((ViewOpt & VIEW_3D) == 0)
                    return;
                if (m_model.PropWash == null)
                    return;
                var ships = m_model.PropWash.Ships.Where(s => s.active_flag > 0).OrderBy(s => s.ToString()).ToList();
                m_NC = ships != null ? ships.Count : 1;
                var wse = m_model.Results.GetWaterElevation(time, timeIdx);
                var cls = GetShip(lyrOpts.ClassOption);
                if (wse != null)
                {
                    if (layer == null)
                    {
                        layer = new ShipTrackLayer(0, m_model, true, lyrOpts.ClassOption);
                        layer.IsView3D = true;
                        ((ShipTrackLayer)layer).ActiveMSSI = cls != null ? cls.mmsi : 0;
                        if (lyrOpts.ClassOption == -1)
                        {
                            // Starting from float.MinValue means that with no active ships the gap
                            // is set to float.MinValue.
                            var maxGap = float.MinValue;
                            foreach (var item in ships)
                            {
                                maxGap = Math.Max(maxGap, ((ShipTrackLayer)layer).GetMaxGap(item));
                            }
                            ((ShipTrackLayer)layer).Gap = maxGap;
                        }
                        else if (m_model.PropWash.Ships != null && cls != null)
                        {
                            ((ShipTrackLayer)layer).Gap = ((ShipTrackLayer)layer).GetMaxGap(cls);
                        }
                    }
                    else if (lyrOpts.ClassOption >= 0 && lyrOpts.ClassOption != layer.ClassOption && cls != null)
                    { //update times if user switches on display
                        ((ShipTrackLayer)layer).Gap = ((ShipTrackLayer)layer).GetMaxGap(cls);
                        ((ShipTrackLayer)layer).GetTimes(lyrOpts.ClassOption);
                    }
                    if (cls != null)
                    {
                        ((ShipTrackLayer)layer).ActiveMSSI = cls.mmsi;
                        if (!layer.IsUserChanged)
                            layer.Name = (string)$"{Name} ({cls})";
                    }
                    else
                    {
                        if (!layer.IsUserChanged)
                            layer.Name = Name;
                    }
                    ((ShipTrackLayer)layer).Update3D(viewer, time, timeIdx, wse, null);
                    layer.Parameter = this;
                    layer.FixedLayer = true;
                    // Negative layer options become -1, the same rule as in the 2D build.
                    layer.LayerOption = lyrOpts.LayerOption >= 0 ? lyrOpts.LayerOption : -1;
                    layer.ClassOption = lyrOpts.ClassOption;
                    if (lyrOpts.ClassOption < 0 && !layer.IsUserChanged)
                        layer.Name = (string)$"{Name} (All Ships)";
                    layer.Group = Group;
                    layer.Level = lyrOpts.Level;
                    layer.TimeIdx = timeIdx;
                    layer.Time = time;
                }
            }
            catch (Exception ex)
            {
                ErrorHelpers.Instance.GenericErrorHandler(ex);
            }
        }

        /// <summary>
        /// Returns the ship at index clsOpt among active ships sorted by their text, or null when
        /// clsOpt is outside 0 to count-1; with two active ships, option 1 gives the second in sort
        /// order and option 2 gives null.
        /// </summary>
        public ShipInfo GetShip(int clsOpt)
        {
            var ships = m_model.PropWash.Ships.Where(s => s.active_flag > 0).OrderBy(s => s.ToString()).ToList();
            int ii = 0;
            foreach (var item in ships)
            {
                if (Utilities.IsBetween(clsOpt, 0, ships.Count - 1) && ii == clsOpt)
                    return item;
                ii++;
            }
            return null;
        }
    }
}
