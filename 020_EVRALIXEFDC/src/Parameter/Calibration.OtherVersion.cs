using EVRALIX.Common.usEPASolution;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Calibration data object
    /// </summary>
    public class Calibration : Parameter
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="model">Model for the parameter</param>
        public Calibration(Model model, Parameters par)
            : base(model, par)
        {
            // Base for the calibration station groups; it has no output file and only 2D plan and
            // 3D views.
            Name = "Calibration Stations";
            Desc = "Calibration Stations";
            Abbr = "";
            Group = EFDC.Group.Calibration;
            m_editable = true;
            m_NC = 1;
            m_NK = 1;
            m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
            m_out = null;
            // Calibration values are dimensionless with a minimum of zero.
            m_ValidMin = 0;
            m_3D = View3DType.None;
            ViewOpt = Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }
    }

    /// <summary>
    /// Group of time-series calibration data
    /// </summary>
    public class CalibStationTS : Calibration
    {
        /// <summary>
        /// Each subclass only binds its own Parameters value and display name; Desc repeats the
        /// name.
        /// </summary>
        public CalibStationTS(Model model) : base(model, Parameters.CalibTS)
        {
            Name = "Time-Series Stations";
            Desc = Name;
        }
    }

    /// <summary>
    /// Group of correlation calibration data
    /// </summary>
    public class CalibStationCR : Calibration
    {
        public CalibStationCR(Model model) : base(model, Parameters.CalibCR)
        {
            Name = "Correlation Stations";
            Desc = Name;
        }
    }

    /// <summary>
    /// Group of high frequency results calibration data
    /// </summary>
    public class CalibStationHF : Calibration
    {
        public CalibStationHF(Model model) : base(model, Parameters.CalibHF)
        {
            Name = "High Frequency Stations";
            Desc = Name;
        }
    }

    /// <summary>
    /// Group of vertical profile data
    /// </summary>
    public class CalibStationVP : Calibration
    {
        public CalibStationVP(Model model) : base(model, Parameters.CalibVP)
        {
            Name = "Vertical Profile Stations";
            Desc = Name;
        }
    }

    /// <summary>
    /// Group of transect data
    /// </summary>
    public class CalibTransects : Calibration
    {
        public CalibTransects(Model model) : base(model, Parameters.CalibXS)
        {
            Name = "Transects";
            Desc = Name;
        }
    }

    /// <summary>
    /// Group of cruise track data
    /// </summary>
    public class CalibTracks : Calibration
    {
        public CalibTracks(Model model) : base(model, Parameters.CalibTracks)
        {
            Name = "Cruise Tracks";
            Desc = Name;
        }
    }
}
