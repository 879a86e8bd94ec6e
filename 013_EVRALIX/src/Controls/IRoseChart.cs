/*
 * Declares every rose chart option as a read-write property, with no behaviour, so the settings
 * dialog can edit either holder through the same members. The options cover titles as text labels,
 * parameter, units and time span, the value range, direction settings and Gap, breaks with their
 * type and a colour ramp, the calm radius, which parts are shown, the line pen, and a separate
 * font for each drawn part.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.ViewLayers;

namespace EVRALIX.Controls
{
    /// <summary>
    /// The rose chart options frmRoseSettings reads and writes. The rose window (frmRose) and the
    /// rose frame's plot (RosePlot) both hold them.
    /// </summary>
    public interface IRoseChart
    {
        TextLabel MainTitle { get; set; }
        TextLabel SubTitle { get; set; }
        string Parameter { get; set; }
        string Units { get; set; }
        DateTime StartTime { get; set; }
        DateTime EndTime { get; set; }
        float MinVal { get; set; }
        float MaxVal { get; set; }
        RoseDirection Direction { get; set; }
        int DirOpt { get; set; }
        float Gap { get; set; }
        List<Break> Breaks { get; set; }
        int BreakType { get; set; }
        ColorRamp ColorRamp { get; set; }
        float CalmRadius { get; set; }
        float LabelDirection { get; set; }
        bool ShowInfo { get; set; }
        bool ShowLegend { get; set; }
        bool ShowDirectionLabels { get; set; }
        bool RemoveSmallPercen { get; set; }
        Pen LineStyle { get; set; }
        Font FontSector { get; set; }
        Font FontCalm { get; set; }
        Font FontLegend { get; set; }
        Font FontRange { get; set; }
        Font FontDirection { get; set; }
    }
}
