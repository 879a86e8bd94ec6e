/*
 * Exposes propeller wash sub-grid results as a field parameter for plan and 3D bottom-track views,
 * with one class per ship that has an output mesh. ApplyRequest sets m_NC to that ship count and
 * picks display units with GetUnits. Describe builds the label from GetParName and GetParUnits and
 * finds the ship through GetShip, so both depend on the same GetShipsWithOutputMesh ordering.
 * Layer options 0 to 3 select bed elevation, velocity at bed, bed shear and erosion rate, and
 * GetVerticallyAggregatedValues supplies bottom elevation results.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Data;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter
{
    public class PropWash_Mesh : Parameter
    {
        #region constructors
        /// <summary>
        /// Starts with one class and dimensionless units, and ApplyRequest replaces both once ships
        /// with output meshes exist. The 4 given to m_NK equals the number of entries in the
        /// GetParName, GetParUnits and GetUnits tables.
        /// </summary>
        public PropWash_Mesh(Model model) : base(model, Parameters.PROPWASH_GRID)
        {
            Name = "Propeller Wash Sub-Grid";
            Desc = "Propeller Wash Sub-Grid";
            Abbr = "";
            m_NC = 1;
            m_NK = 4;
            Group = Group.PROPELLER_WASH;
            m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
            m_3D = View3DType.BottomTrack;
            ViewOpt = VIEW_2DH | VIEW_3D;
        }
        #endregion

        #region properties
        public override ViewLayerKind LayerKind2DH => ViewLayerKind.PropWashMesh;
        public override ViewLayerKind LayerKind3D => this.LayerKind2DH;
        #endregion

        #region methods
        protected internal override FieldRequest ApplyRequest(FieldRequest request)
        {
            var req = base.ApplyRequest(request);

            // With no PropWash data or no ship carrying an output mesh, the request is returned
            // unchanged and m_NC and m_units keep their earlier values.
            var ships = m_model.PropWash?.GetShipsWithOutputMesh();
            if (ships == null || ships.Count == 0)
                return req;

            m_NC = ships.Count;

            // Units change only for -1 (all ships) or a valid ship index. With 3 ships, option 2
            // updates them, while option 3 leaves the previous units in place.
            if ((request.ClassOption == -1) || MathHelpers.IsBetween(request.ClassOption, 0, ships.Count - 1))
                m_units = GetUnits(request.LegacyLayerOption());

            return req;
        }
        public override FieldDescription Describe(FieldRequest request)
        {
            int lyrOpt = request.LegacyLayerOption();
            if (request.ClassOption == -1)
            {
                return new FieldDescription()
                {
                    Name = "Propwash Sub-Grid: " + GetParName(lyrOpt) + " (All Ships)",
                    Units = GetParUnits(lyrOpt)
                };
            }

            var ship = GetShip(request.ClassOption);
            // A null ship, from an out-of-range option or missing PropWash data, yields just the
            // parameter name with no units.
            if (ship == null)
                return new FieldDescription() { Name = Name };

            var desc = new FieldDescription()
            {
                Name = $"Propwash Sub-Grid: {GetParName(lyrOpt)} ({ship})",
                Units = GetParUnits(lyrOpt)
            };


            return desc;
        }
        /// <summary>
        /// Layer options outside 0 to 3 give the text "Invalid Parameter" instead of throwing, and
        /// GetParUnits gives an empty string for the same range.
        /// </summary>
        public static string GetParName(int lyrOpt)
        {
            string[] parNames = { "Bed Elevation", "Velocity at Bed", "Bed Shear", "Erosion Rate" };
            if (lyrOpt < 0 || lyrOpt >= parNames.Length) return "Invalid Parameter";
            return parNames[lyrOpt];
        }
        public static string GetParUnits(int lyrOpt)
        {
            string[] parNames = { "m", "m/s", "Pa", "mg/cm²/s" };
            if (lyrOpt < 0 || lyrOpt >= parNames.Length) return "";
            return parNames[lyrOpt];
        }
        /// <summary>
        /// Each case returns a two-entry unit array shaped like the one set in the constructor.
        /// Erosion rate repeats the same flux unit, and unknown options fall back to dimensionless.
        /// </summary>
        public static Units[] GetUnits(int lyrOpt)
        {
            switch (lyrOpt)
            {
                case 0:
                    return new Units[] {new UnitLengthMeter(), new UnitLengthFoot() };
                case 1:
                    return new Units[] { new UnitSpeedMeterPerSecond(), new UnitSpeedKnot() };
                case 2:
                    return new Units[] { new UnitPressurePascal(), new UnitPressurePoundPerSqIn() };
                case 3:
                    return new Units[] { new UnitFluxMilligramPerSqCentimeter() , new UnitFluxMilligramPerSqCentimeter() };
                default:
                    return new Units[] { new UnitDimensionless(), new UnitDimensionless() };
            }
        }
        /// <summary>
        /// Walks the list counting positions and returns the element at clsOpt. It returns null
        /// when clsOpt is outside 0 to Count-1 or PropWash is absent.
        /// </summary>
        public ShipInfo GetShip(int clsOpt)
        {
            var opts = m_model.PropWash?.GetShipsWithOutputMesh();
            if (opts == null)
                return null;
            int i = 0;
            foreach (var opt in opts)
            {
                if (MathHelpers.IsBetween(clsOpt, 0, opts.Count - 1) && i == clsOpt)
                    return opt;
                i++;
            }

            return null;
        }
        /// <summary>
        /// Reports whether time lies between the first and last point times of any of the ship's
        /// tracks. Every track needs at least one point, since both ends are read by index.
        /// </summary>
        internal static bool InTrack(ShipInfo ship, double time)
        {
            foreach (var track in ship.Tracks)
            {
                if (MathHelpers.IsBetween(time, track.track[0].t, track.track[track.track.Count-1].t))
                    return true;
            }

            return false;
        }
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            // Fetches bottom elevation at the resolved time index, optionally for a subset of
            // cells, and a null result is passed on as null.
            var values = m_model.Results.GetBottomElevation(time, timeIdx, cellIdx, false);
            if (values == null)
                return null;


            return new float[][] { values };
        }
        #endregion
    }
}
