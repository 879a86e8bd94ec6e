/*
 * Defines the shared map settings for calibration station layers. It gives a single-layer,
 * dimensionless, editable layer with no output file, shown in 2D plan and 3D views. Each subclass
 * passes its own ID and only replaces Name and Desc.
 */
using EVRALIX.Common;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Calibration Stations
    /// </summary>
    public class Calibration : Parameter
    {
        /// <summary>
        /// The base constructor sets every common field. Subclasses then overwrite Name, so the
        /// name here applies only when Calibration is built directly.
        /// </summary>
        public Calibration(Model model, Parameters par) : base(model, par)
        {
            Name = "Calibration Stations";
            Desc = "Calibration Stations";
            Abbr = "";
            Group = Group.Calibration;
            m_editable = true;
            m_NC = 1;
            m_NK = 1;
            m_units = new Units[2] { new UnitDimensionless(), new UnitDimensionless() };
            // A null m_out means the layer reads no result file.
            m_out = null;
            // Values below 0 are outside the valid range.
            m_ValidMin = 0;
            m_3D = View3DType.None;
            ViewOpt = VIEW_2DH | VIEW_3D;
        }

        /// <summary>
        /// Every subclass inherits the Calibration layer kind for the 2D plan view.
        /// </summary>
        public override FieldData.ViewLayerKind LayerKind2DH { get { return ViewLayerKind.Calibration; } }
    }

    /// <summary>
    /// CalibStationTS
    /// </summary>
    public class CalibStationTS : Calibration
    {
        public CalibStationTS(Model model)
            : base(model, Parameters.CalibStationTS)
        {
            Name = "Time-Series Stations";
            // Desc copies Name, so both show the same label.
            Desc = Name;
        }
    }

    /// <summary>
    /// CalibStationCR
    /// </summary>
    public class CalibStationCR : Calibration
    {
        public CalibStationCR(Model model)
            : base(model, Parameters.CalibStationCR)
        {
            Name = "Correlation Stations";
            Desc = Name;
        }
    }

    /// <summary>
    /// CalibStationHF
    /// </summary>
    public class CalibStationHF : Calibration
    {
        public CalibStationHF(Model model)
            : base(model, Parameters.CalibStationHF)
        {
            Name = "High Frequency Stations";
            Desc = Name;
        }
    }

    /// <summary>
    /// CalibStationVP
    /// </summary>
    public class CalibStationVP : Calibration
    {
        public CalibStationVP(Model model)
            : base(model, Parameters.CalibStationVP)
        {
            Name = "Vertical Profile Stations";
            Desc = Name;
        }
    }

    /// <summary>
    /// CalibTransects
    /// </summary>
    public class CalibTransects : Calibration
    {
        public CalibTransects(Model model)
            : base(model, Parameters.CalibTransects)
        {
            Name = "Transects";
            Desc = Name;
        }
    }

    /// <summary>
    /// CalibTracks
    /// </summary>
    public class CalibTracks : Calibration
    {
        public CalibTracks(Model model)
            : base(model, Parameters.CalibTracks)
        {
            Name = "Cruise Tracks";
            Desc = Name;
        }
    }
}
