/*
 * Registers the cyclone track as a dimensionless map layer for the 2D and 3D views. It reads no
 * values itself and only names the track layer kind.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Cyclone Track
    /// </summary>
    public class CycloneTrack : Parameter
    {
        public CycloneTrack(Model model)
            : base(model, Parameters.CycloneTrack)
        {
            Name = "Cyclone Track";
            Desc = "Cyclone Track";
            Abbr = "";
            Group = Group.Atmospheric;
            m_NC = 1;
            m_NK = 1;
            m_units = new Units[2] { new UnitDimensionless(), new UnitDimensionless() };
            m_3D = View3DType.VolumeWC;
            ViewOpt = VIEW_2DV | VIEW_2DH | VIEW_3D;
        }

        public override EVRALIX.EFDC.FieldData.ViewLayerKind LayerKind2DH { get { return ViewLayerKind.CycloneTracks; } }
        /// <summary>
        /// The 3D view uses the same track layer kind as the 2D plan view.
        /// </summary>
        public override EVRALIX.EFDC.FieldData.ViewLayerKind LayerKind3D { get { return LayerKind2DH; } }
    }
}
