/*
 * Lists the kinds of chart a plot window can show, and each value carries a Description attribute
 * holding its display text.
 */
using System.Runtime;
using System.ComponentModel;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.Interfaces;


namespace EVRALIX{
    public enum ChartType
    {
        [Description("Blank Plot")]
        BlankPlot = -1,
        [Description("Time Series")]
        TimeSeries = 0,
        [Description("Vertical Profiles")]
        VerticalProfile = 1,
        [Description("Longitudinal Profiles")]
        LongitudinalProfile = 2,
        [Description("2DV View")]
        View2DV = 3,
        [Description("Cruise Profile")]
        CruiseProfile = 4,
        [Description("Calibration Plot")]
        CalibrationPlot = 5,
        /// <summary>
        /// A chart of the chart library's own (frmPlotEvralixChart), with no model behind it.
        /// </summary>
        [Description("Internal Plot")]
        InternalPlot = 6,
    }
}
