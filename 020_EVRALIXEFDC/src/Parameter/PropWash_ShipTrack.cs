/*
 * Shows ship tracks as a field parameter with one class per active ship, meaning a ship whose
 * active_flag is greater than 0. ApplyRequest sets m_NC to the active-ship count. GetShip indexes
 * the same filtered set sorted by each ship's text form, so class indices 0 to m_NC-1 line up with
 * that list. Describe names the layer through GetLayerName, and values come from water surface
 * elevation results for the surface-track 3D view.
 */
using System;
using System.Linq;

using EVRALIX.Common.Enums;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Data;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter
{
    public class PropWash_ShipTrack : Parameter
    {
        #region constructors
        public PropWash_ShipTrack(Model model) : base(model, Parameters.PROPWASH_SHIP)
        {
            Name = "Ship Track";
            Desc = "Ship Track";
            Abbr = "";
            m_NC = 1;
            m_NK = 1;
            Group = Group.PROPELLER_WASH;
            m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
            m_3D = View3DType.SurfaceTrack;
            ViewOpt = VIEW_2DH | VIEW_3D;
        }
        #endregion

        #region properties
        public override ViewLayerKind LayerKind2DH => ViewLayerKind.ShipTrack;

        public override ViewLayerKind LayerKind3D => this.LayerKind2DH;
        #endregion

        #region methods
        protected internal override FieldRequest ApplyRequest(FieldRequest request)
        {
            var req = base.ApplyRequest(request);

            // Leaves m_NC unchanged when there is no ship list. The active_flag filter here must
            // match the one in GetShip, or the class count and the ship indices stop agreeing.
            if (m_model.PropWash?.Ships != null)
                m_NC = m_model.PropWash.Ships.Count(s => s.ShipInfoData.active_flag > 0);

            return req;
        }
        public override FieldDescription Describe(FieldRequest request)
        {
            var desc = new FieldDescription()
            {
                Name = GetLayerName(request.ClassOption),
            };
            return desc;
        }
        /// <summary>
        /// Returns time specific layer values.
        /// Rows of a returned array should match IndexMap layers.
        /// </summary>
        /// <param name="time">time (in seconds) to query for</param>
        /// <param name="timeIdx">(optional) time index</param>
        /// <param name="lyrOpts"></param>
        /// <returns>Array of time specific layer values.</returns>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            // Water elevation at the resolved time index is returned as the single row.
            var values = m_model.Results.GetWaterElevation(time, timeIdx, false, false);

            return new float[][] { values };
        }
        public string GetLayerName(int classOption)
        {
            // Any negative option, not just -1, labels the layer as covering all ships.
            if (classOption < 0)
                return Name + " (All Ships)";

            var ship = GetShip(classOption);
            if (ship == null)
                return Name;

            return $"{Name} ({ship})";
        }
        public ShipInfo GetShip(int clsOpt)
        {
            if (m_model.PropWash?.Ships == null)
                return null;
            // Sorting by ToString fixes the order. Active ships whose text forms are "B" and "A"
            // give option 0 = "A" and option 1 = "B".
            var opts = m_model.PropWash.Ships.Where(s => s.ShipInfoData.active_flag > 0).OrderBy(s => s.ToString()).ToList();
            int i = 0;
            foreach (var opt in opts)
            {
                if (MathHelpers.IsBetween(clsOpt, 0, opts.Count - 1) && i == clsOpt)
                    return opt;
                i++;
            }

            return null;
        }
        #endregion
    }
}
