/*
 * Edits a GraticuleLayer through a modal dialog. The constructor fills the datum, zone and edge
 * combos, and ShowValues copies the layer's settings into the controls. On OK, btnOK_Click checks
 * the pending line count, GetValues writes the controls back to the layer, and the layer
 * regenerates its lines. The m_updating flag is shared by the change handlers, so values the code
 * sets itself do not trigger the conversions and refreshes meant for user edits. Extent, spacing,
 * zone and datum are read from the controls rather than the layer, so the line count, format
 * preview and extent header describe the grid before anything is saved.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Visualization.Layers;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.Common.ViewLayers.Settings;

public class frmGraticuleOptions : Form
{
    #region Unit Lists

    /// <summary>
    /// Units offered while the grid is projected. A new list is built on each call, so each
    /// DataSource binding gets its own instances.
    /// </summary>
    private static List<Units> LengthUnits()
    {
        return new List<Units>
        {
            new UnitLengthMeter(),
            new UnitLengthKilometer(),
            new UnitLengthFoot(),
            new UnitLengthMile(),
            new UnitLengthNauticalMile()
        };
    }

    /// <summary>
    /// Units offered for a geographic grid, chosen by PopulateUnits when the Geographic radio
    /// button is checked.
    /// </summary>
    private static List<Units> AngleUnits()
    {
        return new List<Units>
        {
            new UnitArcDegree(),
            new UnitArcMinute(),
            new UnitArcSecond()
        };
    }

    #endregion

    private readonly GraticuleLayer m_layer;
    /// <summary>
    /// Zone numbers kept in step with the items of cbxZone. Index 0 holds 0 for None, indexes 1 to
    /// 60 hold zones 1 to 60 north, and 61 to 120 hold -1 to -60; so index 61 is -1, shown as Zone
    /// 1 S.
    /// </summary>
    private readonly List<int> m_zones = new();
    /// <summary>
    /// Datums bound to cbxCoordSys, kept so SelectDatum can find an index by name.
    /// </summary>
    private readonly List<CoordSys> m_datums;
    /// <summary>
    /// True while the code itself fills controls. The change handlers then return early or only
    /// record state, so loading values neither converts the spacing nor refreshes derived labels
    /// partway through.
    /// </summary>
    private bool m_updating;
    /// <summary>
    /// The list currently bound to cbxUnits, holding either the angle units or the length units;
    /// SelectUnits searches it.
    /// </summary>
    private List<Units> m_unitList = new();
    /// <summary>
    /// The unit the text in txtDelta is expressed in. cbxUnits_SelectedIndexChanged converts from
    /// it to the newly picked unit, so it lags the combo by one selection until that handler
    /// updates it.
    /// </summary>
    private Units? m_spacingUnits;

    /// <summary>
    /// Above this many lines the OK button asks for confirmation, and the count label turns red.
    /// </summary>
    private const int LineCountWarning = 100;

    public frmGraticuleOptions(GraticuleLayer layer)
    {
        // The controls must exist before the combos below are bound and filled.
        InitializeComponent();
        m_layer = layer;

        // Fill CoordSys combo box
        m_datums = new List<CoordSys>(ReflectionHelper.GetEnumerableOfType<CoordSys>());
        // Bound before ShowValues so that SelectDatum can find the layer's datum by its index.
        cbxCoordSys.DataSource = m_datums;

        // Fill zone combo box
        List<string> zoneNames = new() { "None" };
        // Entry 0 stands for no zone; SelectedZone and PendingProjection treat 0 as none.
        m_zones.Add(0);
        for (int i = 1; i <= 60; i++)
        {
            m_zones.Add(i);
            zoneNames.Add($"Zone {i} N");
        }
        for (int i = 1; i <= 60; i++)
        {
            // Southern zones are stored as negative numbers, which UpdateExtentHeader turns back
            // into N or S.
            m_zones.Add(-i);
            zoneNames.Add($"Zone {i} S");
        }
        cbxZone.DataSource = zoneNames;

        // The edge and placement items are added before ShowValues sets their SelectedIndex,
        // because a combo box rejects an index beyond its item count.
        PopulateLabelEdges();
        ShowValues();
        // Runs once after loading, because the handlers skipped their refresh while ShowValues
        // held m_updating.
        UpdateDerivedText();
    }

    #region Load/Save

    private void ShowValues()
    {
        if (m_layer == null) return;

        // The finally block clears the flag even when reading a layer property throws.
        m_updating = true;
        try
        {
            // General Info
            chkVisible.Checked = m_layer.IsVisible;
            chkShowLegend.Checked = m_layer.IsLegendOn;
            chkLabeled.Checked = m_layer.IsLabeled;

            // Coordinate Info
            rdoGeographic.Checked = m_layer.ShowGeographic;
            rdoProjected.Checked = !m_layer.ShowGeographic;
            txtName.Text = m_layer.Name;
            txtXmin.Text = m_layer.Xmin.ToString();
            txtXmax.Text = m_layer.Xmax.ToString();
            txtYmin.Text = m_layer.Ymin.ToString();
            txtYmax.Text = m_layer.Ymax.ToString();

            // Labels
            txtFormat.Text = m_layer.LabelFormat;
            // Both combos read the same LabelEdges flags, and each keeps only the bits of its own
            // axis.
            SelectEdges(cbxXEdges, XEdgeOptions, m_layer.LabelEdges);
            SelectEdges(cbxYEdges, YEdgeOptions, m_layer.LabelEdges);
            // Only InsideGrid maps to the second item; every other placement shows as Outside
            // grid.
            cbxPlacement.SelectedIndex = m_layer.LabelPlacement == GraticuleLabelPlacement.InsideGrid ? 1 : 0;

            if (m_layer.Projection != null)
            {
                SelectZone(m_layer.Projection.Zone);
                SelectDatum(m_layer.Projection.CoordSys);
            }

            // Angle units for a geographic grid, length units otherwise
            PopulateUnits(m_layer.ShowGeographic);
            // SelectUnits needs the repopulated m_unitList and sets m_spacingUnits. ShowSpacing
            // then uses that unit to convert DeltaX from base units for display.
            SelectUnits(m_layer.Units);
            ShowSpacing(m_layer.DeltaX);

            UpdateLabelEnabled();

            // Line Style
            lineSettings1.Style = m_layer.LineStyle != null ? (Pen)m_layer.LineStyle.Clone() : new Pen(Color.Silver);
        }
        finally
        {
            m_updating = false;
        }
    }

    private void GetValues()
    {
        if (m_layer == null) return;

        m_layer.IsVisible = chkVisible.Checked;
        m_layer.IsLegendOn = chkShowLegend.Checked;
        m_layer.IsLabeled = chkLabeled.Checked;
        m_layer.ShowGeographic = rdoGeographic.Checked;
        m_layer.Name = txtName.Text;
        // Each bound keeps the layer's current value when its text does not parse.
        m_layer.Xmin = Parse.ParseFltSafe(txtXmin.Text, m_layer.Xmin);
        m_layer.Xmax = Parse.ParseFltSafe(txtXmax.Text, m_layer.Xmax);
        m_layer.Ymin = Parse.ParseFltSafe(txtYmin.Text, m_layer.Ymin);
        m_layer.Ymax = Parse.ParseFltSafe(txtYmax.Text, m_layer.Ymax);

        // The units are replaced only when the combo holds a Units item. The spacing text is
        // parsed as shown, and Interval stays as it was when the text does not parse.
        if (cbxUnits.SelectedItem is Units wantedUnits)
        {
            m_layer.Units = wantedUnits;
        }
        m_layer.Interval = Parse.ParseDblSafe(txtDelta.Text, m_layer.Interval);

        // A format that GraticuleLayer.Format rejects keeps the layer's previous LabelFormat.
        if (IsValidLabelFormat(txtFormat.Text))
        {
            m_layer.LabelFormat = txtFormat.Text;
        }
        // Each combo yields one or two flags of its axis, and OR-ing them rebuilds the full set,
        // for example Bottom with Left|Right.
        m_layer.LabelEdges = SelectedEdges(cbxXEdges, XEdgeOptions) | SelectedEdges(cbxYEdges, YEdgeOptions);
        m_layer.LabelPlacement = cbxPlacement.SelectedIndex == 1 ? GraticuleLabelPlacement.InsideGrid : GraticuleLabelPlacement.OutsideGrid;

        // Runs after the other fields, so the projection matches the datum and zone combos as they
        // stand on OK.
        ApplyProjection();

        // The layer takes the editor's pen. Its previous pen is disposed only when it is a
        // different object, so the pen now assigned is not disposed.
        Pen? oldLineStyle = m_layer.LineStyle;
        m_layer.LineStyle = lineSettings1.Style;
        if (!ReferenceEquals(oldLineStyle, m_layer.LineStyle))
        {
            oldLineStyle?.Dispose();
        }
    }

    /// <summary>
    /// Replaces the projection whenever the datum combo or the zone box say the
    /// pending values are not the layer's current ones, so a layer that was created
    /// from scratch still draws a grid once "OK" is pressed.
    /// </summary>
    private void ApplyProjection()
    {
        // A null datum means the combo has no selection. The fallbacks below then use the layer's
        // CoordSys or a new one.
        CoordSys? datum = cbxCoordSys.SelectedItem as CoordSys;
        int zone = SelectedZone();
        Projection? current = m_layer.Projection;

        bool datumChanged = datum != null && !string.Equals(datum.Name, current?.CoordSys?.Name, StringComparison.Ordinal);
        // Without a projection on the layer the zone is compared with 0. The early return also
        // needs an existing projection, though, so such a layer is given a new one here.
        bool zoneChanged = zone != (current?.Zone ?? 0);

        if (current != null && !datumChanged && !zoneChanged)
        {
            return;
        }

        // The datum is taken from the combo first, then from the layer's existing CoordSys, then
        // from a default-constructed one.
        Projection projection = new(datum ?? current?.CoordSys ?? new CoordSys());
        if (current != null)
        {
            //Keep the projection's tuning so a zone change does not reset it
            projection.ScaleFactor = current.ScaleFactor;
            projection.FalseEasting = current.FalseEasting;
        }
        // Zone 0 (None) leaves the new projection's zone as its constructor set it, so the old
        // zone is not carried over.
        if (zone != 0)
        {
            projection.Zone = zone;
        }

        m_layer.Projection = projection;
    }

    #endregion

    #region Controls

    private void btnOK_Click(object? sender, EventArgs e)
    {
        if (m_layer == null) return;

        //Ask before generating a grid with a great many lines.
        int wacky = PendingLineCount(out _, out _);
        if (wacky > LineCountWarning)
        {
            DialogResult askResult = MessageBox.Show("The number of grid lines of " + wacky + " is too many.\n" +
                                                        "Do you want to continue?", "Warning",
                                                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (askResult != DialogResult.Yes)
            {
                // btnOK carries DialogResult OK, which the button assigns to the form before this
                // handler runs. Resetting it to None keeps the dialog open for further edits.
                DialogResult = DialogResult.None;
                return;
            }
        }

        GetValues();
        // The lines are rebuilt only after GetValues has stored the settings, the projection
        // included.
        m_layer.GenerateLines();
    }

    /// <summary>
    /// Shows <paramref name="baseSpacing"/> in the units chosen in the spacing combo.
    /// </summary>
    private void ShowSpacing(double baseSpacing)
    {
        // With no chosen unit, the base value is shown unconverted.
        txtDelta.Text = (m_spacingUnits?.FromBase(baseSpacing) ?? baseSpacing).ToString();
    }

    /// <summary>
    /// The spacing currently in the boxes, in base units of the chosen unit.
    /// </summary>
    private double PendingSpacing()
    {
        // Text that does not parse reads as 0. UpdateLineCount treats 0 as no spacing, and
        // ConvertExtent treats it as no line count.
        double raw = Parse.ParseDblSafe(txtDelta.Text, 0.0);
        return cbxUnits.SelectedItem is Units unit ? unit.ToBase(raw) : raw;
    }

    private int PendingLineCount(out int vertical, out int horizontal)
    {
        // Bounds that do not parse fall back to the layer's stored values rather than to 0, so a
        // half-typed number does not swing the preview. The spacing comes from PendingSpacing, in
        // base units.
        return GraticuleLayer.LineCount(
            Parse.ParseFltSafe(txtXmin.Text, (float)m_layer.Xmin),
            Parse.ParseFltSafe(txtXmax.Text, (float)m_layer.Xmax),
            Parse.ParseFltSafe(txtYmin.Text, (float)m_layer.Ymin),
            Parse.ParseFltSafe(txtYmax.Text, (float)m_layer.Ymax),
            PendingSpacing(),
            out vertical,
            out horizontal);
    }

    /// <summary>
    /// Shared by txtDelta and the four extent boxes.
    /// </summary>
    private void GridDefinitionChanged(object? sender, EventArgs e)
    {
        if (m_updating) return;
        UpdateDerivedText();
    }

    //A change of datum or zone changes the extent header, so the derived text is refreshed.
    private void CoordinateSystemChanged(object? sender, EventArgs e)
    {
        if (m_updating) return;
        UpdateDerivedText();
    }

    /// <summary>
    /// "Grid covers (UTM zone 11 N, meters):" is the axes as they are drawn, and the
    /// line count that goes with them. Both follow the radio buttons, the zone box
    /// and the spacing, so the warning is about the grid that would be made.
    /// </summary>
    private void UpdateDerivedText()
    {
        // Each of the three labels reads the controls itself, so their order does not matter.
        UpdateLineCount();
        UpdateExtentHeader();
        UpdateFormatPreview();
    }

    private void UpdateLineCount()
    {
        if (m_layer == null) return;

        // The comparison is negated so that NaN, which fails every comparison, also gets the
        // prompt instead of a count.
        if (!(PendingSpacing() > 0))
        {
            lblLineCount.ForeColor = SystemColors.GrayText;
            lblLineCount.Text = "Enter a spacing greater than zero.";
            return;
        }

        int count = PendingLineCount(out int vertical, out int horizontal);
        // A count of 110, for example, exceeds LineCountWarning, so the text turns red and ends
        // with (a lot).
        lblLineCount.ForeColor = count > LineCountWarning ? Color.Firebrick : SystemColors.GrayText;
        lblLineCount.Text = $"{vertical} vertical, {horizontal} horizontal — {count} lines{(count > LineCountWarning ? " (a lot)" : "")}";
    }

    private void UpdateExtentHeader()
    {
        // The header follows the radio button and the zone box only; the datum is not shown.
        string units = rdoGeographic.Checked ? "degrees" : "meters";
        int zone = SelectedZone();
        // In projected mode zone -11 reads as UTM zone 11 S and zone 0 as plain projected.
        // Geographic mode ignores the zone.
        string system = rdoGeographic.Checked
            ? "latitude / longitude"
            : zone != 0 ? $"UTM zone {Math.Abs(zone)} {(zone > 0 ? "N" : "S")}" : "projected";

        lblExtent.Text = $"Grid covers ({system}, {units}):";
    }

    private void SelectDatum(CoordSys datum)
    {
        if (datum == null) return;

        // Matching by ordinal name lets a datum object other than the listed instances select the
        // entry with the same name.
        int where = m_datums.FindIndex(item =>
            string.Equals(item.Name, datum.Name, StringComparison.Ordinal));
        // An unknown datum leaves the combo's selection where it was.
        if (where >= 0)
        {
            cbxCoordSys.SelectedIndex = where;
        }
    }

    private void SelectZone(int zone)
    {
        // A zone not in m_zones, such as 61, leaves the combo where it is.
        int where = m_zones.IndexOf(zone);
        if (where >= 0)
        {
            cbxZone.SelectedIndex = where;
        }
    }

    /// <summary>
    /// The zone named in the combo box, or 0 when the box says None.
    /// </summary>
    private int SelectedZone()
    {
        int where = cbxZone.SelectedIndex;
        // A negative index means no selection. It reads as 0, and so does an index past the list.
        return where < 0 || where >= m_zones.Count ? 0 : m_zones[where];
    }

    /// <summary>
    /// A projection built from what the form is showing right now, not from the
    /// layer's stored one: the datum and the zone box can both have been changed
    /// since the dialog opened. Falls back to the layer's zone and datum where
    /// the form names none.
    /// </summary>
    private Projection? PendingProjection()
    {
        int zone = SelectedZone();
        if (zone == 0)
        {
            zone = m_layer?.Projection?.Zone ?? 0;
        }

        // With no zone from either place no UTM conversion is possible, so callers get null and
        // skip the conversion or report it.
        if (zone == 0) return null;

        CoordSys? datum = cbxCoordSys.SelectedItem as CoordSys ?? m_layer?.Projection?.CoordSys;
        Projection projection = new(datum ?? new CoordSys());
        projection.Zone = zone;
        return projection;
    }

    private void PopulateUnits(bool geographic)
    {
        // Binding a new DataSource resets the selection and raises SelectedIndexChanged. Both
        // callers hold m_updating, so the handler only records the new unit.
        m_unitList = geographic ? AngleUnits() : LengthUnits();
        cbxUnits.DataSource = m_unitList;
    }

    /// <summary>
    /// Selects <paramref name="units"/>, falling back to the geographic/projected
    /// default when the layer's own units do not fit the coordinate system shown.
    /// </summary>
    private void SelectUnits(Units units)
    {
        // Units are matched by abbreviation, because the layer's Units object is a different
        // instance from the freshly built list items.
        int where = units != null
            ? m_unitList.FindIndex(item => string.Equals(item.Abbr, units.Abbr, StringComparison.Ordinal))
            : -1;

        if (where < 0)
        {
            where = rdoGeographic.Checked
                ? m_unitList.FindIndex(item => item is UnitArcDegree)
                : m_unitList.FindIndex(item => item is UnitLengthMeter);
        }

        // Index 0 is the last resort. The Count check below covers an empty list, where no index
        // can be set.
        if (where < 0)
        {
            where = 0;
        }
        if (where < m_unitList.Count)
        {
            cbxUnits.SelectedIndex = where;
        }

        //Take the units from the combo only now, so the SelectedIndexChanged of the
        //statement above could not have converted the spacing against a stale value.
        m_spacingUnits = cbxUnits.SelectedItem as Units;
    }

    private void cbxUnits_SelectedIndexChanged(object? sender, EventArgs e)
    {
        Units? newUnits = cbxUnits.SelectedItem as Units;
        // While the code itself fills controls, the text is not converted. Only the unit is
        // recorded, so the next conversion starts from the right one.
        if (m_updating || newUnits == null)
        {
            m_spacingUnits = newUnits;
            return;
        }

        //The box shows the spacing in m_spacingUnits, so converting through base
        //units turns what the user typed against the old units into the new ones.
        if (m_spacingUnits != null && !string.Equals(m_spacingUnits.Abbr, newUnits.Abbr, StringComparison.Ordinal))
        {
            // The typed value is in the old unit. ToBase and then FromBase carry it over, so 1
            // shown in kilometers becomes 1000 after meters is picked.
            double baseSpacing = Parse.ParseDblSafe(txtDelta.Text, 0.0);
            // Flagged so the text change does not trigger a refresh before m_spacingUnits is
            // updated; UpdateDerivedText runs once afterwards.
            m_updating = true;
            try
            {
                txtDelta.Text = newUnits.FromBase(m_spacingUnits.ToBase(baseSpacing)).ToString();
            }
            finally
            {
                m_updating = false;
            }
        }

        m_spacingUnits = newUnits;
        UpdateDerivedText();
    }

    private void rdoGeographic_CheckedChanged(object? sender, EventArgs e)
    {
        if (m_updating) return;

        // The extent is converted before the unit list is swapped, because PendingSpacing still
        // reads the old unit from cbxUnits.
        m_updating = true;
        try
        {
            ConvertExtent(rdoGeographic.Checked);
            PopulateUnits(rdoGeographic.Checked);
            // With null, SelectUnits picks the default for the new mode: degree for geographic,
            // meter for projected.
            SelectUnits(null!);
        }
        finally
        {
            m_updating = false;
        }
        UpdateDerivedText();
    }

    /// <summary>
    /// Re-expresses the grid in the other coordinate system: clicking Geographic turns
    /// the UTM Xmin..Xmax, Ymin..Ymax into longitude and latitude, and clicking
    /// Projected turns it back. The spacing is re-picked so about the same number of
    /// lines is drawn either way.
    /// </summary>
    private void ConvertExtent(bool toGeographic)
    {
        Projection? projection = PendingProjection();
        // Without a zone the extent stays as typed.
        if (projection == null) return;

        double xmin = Parse.ParseDblSafe(txtXmin.Text, 0.0);
        double xmax = Parse.ParseDblSafe(txtXmax.Text, 0.0);
        double ymin = Parse.ParseDblSafe(txtYmin.Text, 0.0);
        double ymax = Parse.ParseDblSafe(txtYmax.Text, 0.0);

        //How many lines the current grid is about, per axis
        double delta = PendingSpacing();
        // For example, 500000 to 510000 with a spacing of 1000 gives 10 lines. A zero spacing or
        // an inverted extent gives no positive count.
        double xLines = delta > 0.0 ? (xmax - xmin) / delta : 0.0;
        double yLines = delta > 0.0 ? (ymax - ymin) / delta : 0.0;

        if (toGeographic)
        {
            // Only the min corner and the max corner are converted, each as one easting and
            // northing pair.
            projection.UTM_2_Geo(xmin, ymin, out xmin, out ymin);
            projection.UTM_2_Geo(xmax, ymax, out xmax, out ymax);
        }
        else
        {
            projection.Geo_2_UTM(xmin, ymin, out xmin, out ymin);
            projection.Geo_2_UTM(xmax, ymax, out xmax, out ymax);
        }

        txtXmin.Text = xmin.ToString();
        txtXmax.Text = xmax.ToString();
        txtYmin.Text = ymin.ToString();
        txtYmax.Text = ymax.ToString();

        //A degree of latitude is not a degree of longitude, so the two lengths are
        //averaged into one spacing.
        if (!(xLines > 0.0) || !(yLines > 0.0))
        {
            // Without a usable line count, five lines per axis are assumed.
            xLines = yLines = 5.0;
        }
        // Each axis's new span divided by its old line count gives a spacing, and their mean is
        // written as it is in the new coordinates. Spans of 0.12 and 0.09 over 10 lines each give
        // 0.0105.
        txtDelta.Text = (0.5 * ((xmax - xmin) / xLines + (ymax - ymin) / yLines)).ToString();
    }

    private void btnFit_Click(object? sender, EventArgs e)
    {
        //The layer's own bounds, or the manager's when the layer has none
        Bounds? extent = m_layer?.Bounds;
        // A missing Bounds and one whose HasValue is false both count as no data.
        if (extent == null || !extent.HasValue)
        {
            extent = m_layer?.Manager?.Bounds;
        }
        if (extent == null || !extent.HasValue)
        {
            MessageBox.Show("There is no layer data to fit the graticule to.", "Fit to Data",
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        double west = extent.Min.X;
        double east = extent.Max.X;
        double south = extent.Min.Y;
        double north = extent.Max.Y;

        //The data is in projected coordinates, so for a geographic grid the corners
        //are carried through the projection first.
        if (rdoGeographic.Checked)
        {
            // The conversion needs a zone from the combo or from the layer. Without one the fit
            // stops before any box changes.
            Projection? projection = PendingProjection();
            if (projection == null)
            {
                MessageBox.Show("Choose a UTM zone before fitting a geographic grid.", "Fit to Data",
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            projection.UTM_2_Geo(west, south, out west, out south);
            projection.UTM_2_Geo(east, north, out east, out north);
        }

        // FitExtent derives the bounds and a spacing from the data extent, and ShowSpacing treats
        // that spacing as a base-unit value.
        GraticuleLayer.FitExtent(west, south, east, north,
                                 out float xmin, out float xmax, out float ymin, out float ymax, out float delta);

        // The five boxes are filled under m_updating, so the line count is computed once, after
        // all of them hold the new values.
        m_updating = true;
        try
        {
            txtXmin.Text = xmin.ToString();
            txtXmax.Text = xmax.ToString();
            txtYmin.Text = ymin.ToString();
            txtYmax.Text = ymax.ToString();
            ShowSpacing(delta);
        }
        finally
        {
            m_updating = false;
        }
        UpdateDerivedText();
    }

    private void chkLabeled_CheckedChanged(object? sender, EventArgs e)
    {
        UpdateLabelEnabled();
    }

    private void UpdateLabelEnabled()
    {
        // The label controls are greyed out, not cleared, so GetValues still passes their values
        // to the layer.
        bool enabled = chkLabeled.Checked;
        label10.Enabled = enabled;
        txtFormat.Enabled = enabled;
        lblFormatPreview.Enabled = enabled;
        lblXEdges.Enabled = enabled;
        cbxXEdges.Enabled = enabled;
        lblYEdges.Enabled = enabled;
        cbxYEdges.Enabled = enabled;
        lblPlacement.Enabled = enabled;
        cbxPlacement.Enabled = enabled;
    }

    private void PopulateLabelEdges()
    {
        // The item order must match XEdgeOptions, YEdgeOptions and the InsideGrid index test,
        // since selections are converted by index.
        cbxXEdges.Items.AddRange(new object[] { "Bottom", "Top", "Both" });
        cbxYEdges.Items.AddRange(new object[] { "Left", "Right", "Both" });
        cbxPlacement.Items.AddRange(new object[] { "Outside grid", "Inside grid" });
    }

    /// <summary>
    /// The third entry of each array is the union of the first two, and it is also the mask for its
    /// axis in SelectEdges.
    /// </summary>
    private static readonly GraticuleEdges[] XEdgeOptions = { GraticuleEdges.Bottom, GraticuleEdges.Top, GraticuleEdges.Bottom | GraticuleEdges.Top };
    private static readonly GraticuleEdges[] YEdgeOptions = { GraticuleEdges.Left, GraticuleEdges.Right, GraticuleEdges.Left | GraticuleEdges.Right };

    private static void SelectEdges(ComboBox combo, GraticuleEdges[] options, GraticuleEdges edges)
    {
        // Masking keeps only this axis's bits: Top|Left for the X combo leaves Top, which is index
        // 1. A masked value that matches no option selects Both.
        GraticuleEdges wanted = edges & options[2];
        int where = Array.IndexOf(options, wanted);
        combo.SelectedIndex = where >= 0 ? where : 2;
    }

    private static GraticuleEdges SelectedEdges(ComboBox combo, GraticuleEdges[] options)
    {
        int where = combo.SelectedIndex;
        // With no selection, the axis gets both of its edges.
        return where >= 0 && where < options.Length ? options[where] : options[2];
    }

    private void txtFormat_TextChanged(object? sender, EventArgs e)
    {
        if (m_updating) return;
        UpdateFormatPreview();
    }

    private void UpdateFormatPreview()
    {
        if (m_layer == null) return;

        // The preview formats the West value, or 0 when it does not parse, using the current units
        // and mode.
        double xmin = Parse.ParseDblSafe(txtXmin.Text, 0.0);
        try
        {
            lblFormatPreview.ForeColor = SystemColors.GrayText;
            lblFormatPreview.Text = "→  " + GraticuleLayer.Format(xmin, txtFormat.Text, cbxUnits.SelectedItem as Units, rdoGeographic.Checked);
        }
        catch (FormatException)
        {
            lblFormatPreview.ForeColor = Color.Firebrick;
            lblFormatPreview.Text = "→  invalid format";
        }
    }

    private bool IsValidLabelFormat(string format)
    {
        try
        {
            // The sample value 0.0 only exercises the format. A FormatException from
            // GraticuleLayer.Format marks it invalid, and other exceptions pass through.
            GraticuleLayer.Format(0.0, format, cbxUnits.SelectedItem as Units, rdoGeographic.Checked);
            return true;
        }
        catch (FormatException)
        {
            return false;
        }
    }

    #endregion

    #region Designer

    private System.ComponentModel.IContainer? components = null;
    private GroupBox grpGeneralInfo;
    private TextBox txtName;
    private Label label1;
    private CheckBox chkVisible;
    private CheckBox chkShowLegend;
    private Button btnCancel;
    private Button btnOK;
    private GroupBox grpCoordinates;
    private Label lblDrawIn;
    private RadioButton rdoProjected;
    private RadioButton rdoGeographic;
    private Label label2;
    private ComboBox cbxCoordSys;
    private Label label6;
    private ComboBox cbxZone;
    private GroupBox grpSpacing;
    private Label label8;
    private TextBox txtDelta;
    private ComboBox cbxUnits;
    private Label lblLineCount;
    private Label lblExtent;
    private Button btnFit;
    private Label label3;
    private TextBox txtXmin;
    private Label label4;
    private TextBox txtXmax;
    private Label label5;
    private TextBox txtYmin;
    private Label label7;
    private TextBox txtYmax;
    private GroupBox grpLabels;
    private CheckBox chkLabeled;
    private Label label10;
    private TextBox txtFormat;
    private Label lblFormatPreview;
    private Label lblXEdges;
    private ComboBox cbxXEdges;
    private Label lblYEdges;
    private ComboBox cbxYEdges;
    private Label lblPlacement;
    private ComboBox cbxPlacement;
    private Common.Graphics.Controls.LineSettings lineSettings1;

    protected override void Dispose(bool disposing)
    {
        // Only the designer container is disposed here; the child controls are disposed by the
        // base Form.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    #endregion

    /// <summary>
    /// Builds and lays out the controls. It wires the extent and spacing boxes to
    /// GridDefinitionChanged and the datum and zone combos to CoordinateSystemChanged. The edge and
    /// placement combos get no handlers and no items here; PopulateLabelEdges adds their items.
    /// AcceptButton routes Enter through btnOK_Click.
    /// </summary>
    private void InitializeComponent() {
        grpGeneralInfo = new GroupBox();
        txtName = new TextBox();
        label1 = new Label();
        chkVisible = new CheckBox();
        chkShowLegend = new CheckBox();
        btnCancel = new Button();
        btnOK = new Button();
        grpCoordinates = new GroupBox();
        lblDrawIn = new Label();
        rdoProjected = new RadioButton();
        rdoGeographic = new RadioButton();
        label2 = new Label();
        cbxCoordSys = new ComboBox();
        label6 = new Label();
        cbxZone = new ComboBox();
        grpSpacing = new GroupBox();
        label8 = new Label();
        txtDelta = new TextBox();
        cbxUnits = new ComboBox();
        lblLineCount = new Label();
        lblExtent = new Label();
        btnFit = new Button();
        label3 = new Label();
        txtXmin = new TextBox();
        label4 = new Label();
        txtXmax = new TextBox();
        label5 = new Label();
        txtYmin = new TextBox();
        label7 = new Label();
        txtYmax = new TextBox();
        grpLabels = new GroupBox();
        chkLabeled = new CheckBox();
        label10 = new Label();
        txtFormat = new TextBox();
        lblFormatPreview = new Label();
        lblXEdges = new Label();
        cbxXEdges = new ComboBox();
        lblYEdges = new Label();
        cbxYEdges = new ComboBox();
        lblPlacement = new Label();
        cbxPlacement = new ComboBox();
        lineSettings1 = new Common.Graphics.Controls.LineSettings();
        grpGeneralInfo.SuspendLayout();
        grpCoordinates.SuspendLayout();
        grpSpacing.SuspendLayout();
        grpLabels.SuspendLayout();
        SuspendLayout();
        // 
        // grpGeneralInfo
        // 
        grpGeneralInfo.Controls.Add(txtName);
        grpGeneralInfo.Controls.Add(label1);
        grpGeneralInfo.Controls.Add(chkVisible);
        grpGeneralInfo.Controls.Add(chkShowLegend);
        grpGeneralInfo.Location = new Point(12, 13);
        grpGeneralInfo.Margin = new Padding(3, 4, 3, 4);
        grpGeneralInfo.Name = "grpGeneralInfo";
        grpGeneralInfo.Padding = new Padding(3, 4, 3, 4);
        grpGeneralInfo.Size = new Size(439, 80);
        grpGeneralInfo.TabIndex = 0;
        grpGeneralInfo.TabStop = false;
        grpGeneralInfo.Text = "General Information";
        // 
        // txtName
        // 
        txtName.Location = new Point(120, 24);
        txtName.Margin = new Padding(3, 4, 3, 4);
        txtName.Name = "txtName";
        txtName.Size = new Size(270, 23);
        txtName.TabIndex = 1;
        // 
        // label1
        // 
        label1.Location = new Point(7, 22);
        label1.Name = "label1";
        label1.Size = new Size(106, 23);
        label1.TabIndex = 0;
        label1.Text = "Layer Name:";
        label1.TextAlign = ContentAlignment.MiddleRight;
        // 
        // chkVisible
        // 
        chkVisible.Location = new Point(14, 53);
        chkVisible.Margin = new Padding(3, 4, 3, 4);
        chkVisible.Name = "chkVisible";
        chkVisible.RightToLeft = RightToLeft.Yes;
        chkVisible.Size = new Size(121, 20);
        chkVisible.TabIndex = 2;
        chkVisible.Text = "Layer Visible";
        chkVisible.UseVisualStyleBackColor = true;
        // 
        // chkShowLegend
        // 
        chkShowLegend.Location = new Point(245, 53);
        chkShowLegend.Margin = new Padding(3, 4, 3, 4);
        chkShowLegend.Name = "chkShowLegend";
        chkShowLegend.RightToLeft = RightToLeft.Yes;
        chkShowLegend.Size = new Size(145, 20);
        chkShowLegend.TabIndex = 3;
        chkShowLegend.Text = "Show in Legend";
        chkShowLegend.UseVisualStyleBackColor = true;
        // 
        // btnCancel
        // 
        btnCancel.DialogResult = DialogResult.Cancel;
        btnCancel.Location = new Point(282, 613);
        btnCancel.Margin = new Padding(3, 4, 3, 4);
        btnCancel.Name = "btnCancel";
        btnCancel.Size = new Size(87, 26);
        btnCancel.TabIndex = 6;
        btnCancel.Text = "Cancel";
        btnCancel.UseVisualStyleBackColor = true;
        // 
        // btnOK
        // 
        btnOK.DialogResult = DialogResult.OK;
        btnOK.Location = new Point(166, 613);
        btnOK.Margin = new Padding(3, 4, 3, 4);
        btnOK.Name = "btnOK";
        btnOK.Size = new Size(87, 26);
        btnOK.TabIndex = 5;
        btnOK.Text = "OK";
        btnOK.UseVisualStyleBackColor = true;
        btnOK.Click += btnOK_Click;
        // 
        // grpCoordinates
        // 
        grpCoordinates.Controls.Add(lblDrawIn);
        grpCoordinates.Controls.Add(rdoProjected);
        grpCoordinates.Controls.Add(rdoGeographic);
        grpCoordinates.Controls.Add(label2);
        grpCoordinates.Controls.Add(cbxCoordSys);
        grpCoordinates.Controls.Add(label6);
        grpCoordinates.Controls.Add(cbxZone);
        grpCoordinates.Location = new Point(12, 99);
        grpCoordinates.Margin = new Padding(3, 4, 3, 4);
        grpCoordinates.Name = "grpCoordinates";
        grpCoordinates.Padding = new Padding(3, 4, 3, 4);
        grpCoordinates.Size = new Size(439, 108);
        grpCoordinates.TabIndex = 1;
        grpCoordinates.TabStop = false;
        grpCoordinates.Text = "Grid Coordinates";
        // 
        // lblDrawIn
        // 
        lblDrawIn.Location = new Point(6, 22);
        lblDrawIn.Name = "lblDrawIn";
        lblDrawIn.Size = new Size(107, 23);
        lblDrawIn.TabIndex = 0;
        lblDrawIn.Text = "Draw grid in:";
        lblDrawIn.TextAlign = ContentAlignment.MiddleRight;
        // 
        // rdoProjected
        // 
        rdoProjected.Location = new Point(121, 22);
        rdoProjected.Margin = new Padding(3, 4, 3, 4);
        rdoProjected.Name = "rdoProjected";
        rdoProjected.Size = new Size(305, 22);
        rdoProjected.TabIndex = 1;
        rdoProjected.TabStop = true;
        rdoProjected.Text = "Projected — UTM, in meters";
        rdoProjected.UseVisualStyleBackColor = true;
        // 
        // rdoGeographic
        // 
        rdoGeographic.Location = new Point(121, 45);
        rdoGeographic.Margin = new Padding(3, 4, 3, 4);
        rdoGeographic.Name = "rdoGeographic";
        rdoGeographic.Size = new Size(305, 22);
        rdoGeographic.TabIndex = 2;
        rdoGeographic.TabStop = true;
        rdoGeographic.Text = "Geographic — latitude / longitude, in degrees";
        rdoGeographic.UseVisualStyleBackColor = true;
        rdoGeographic.CheckedChanged += rdoGeographic_CheckedChanged;
        // 
        // label2
        // 
        label2.Location = new Point(6, 74);
        label2.Name = "label2";
        label2.Size = new Size(107, 23);
        label2.TabIndex = 3;
        label2.Text = "Datum:";
        label2.TextAlign = ContentAlignment.MiddleRight;
        // 
        // cbxCoordSys
        // 
        cbxCoordSys.DropDownStyle = ComboBoxStyle.DropDownList;
        cbxCoordSys.FormattingEnabled = true;
        cbxCoordSys.Location = new Point(120, 74);
        cbxCoordSys.Margin = new Padding(3, 4, 3, 4);
        cbxCoordSys.Name = "cbxCoordSys";
        cbxCoordSys.Size = new Size(180, 23);
        cbxCoordSys.TabIndex = 4;
        cbxCoordSys.SelectedIndexChanged += CoordinateSystemChanged;
        // 
        // label6
        // 
        label6.Location = new Point(300, 74);
        label6.Name = "label6";
        label6.Size = new Size(50, 23);
        label6.TabIndex = 5;
        label6.Text = "Zone:";
        label6.TextAlign = ContentAlignment.MiddleRight;
        // 
        // cbxZone
        // 
        cbxZone.DropDownStyle = ComboBoxStyle.DropDownList;
        cbxZone.FormattingEnabled = true;
        cbxZone.Location = new Point(355, 74);
        cbxZone.Margin = new Padding(3, 4, 3, 4);
        cbxZone.Name = "cbxZone";
        cbxZone.Size = new Size(75, 23);
        cbxZone.TabIndex = 6;
        cbxZone.SelectedIndexChanged += CoordinateSystemChanged;
        // 
        // grpSpacing
        // 
        grpSpacing.Controls.Add(label8);
        grpSpacing.Controls.Add(txtDelta);
        grpSpacing.Controls.Add(cbxUnits);
        grpSpacing.Controls.Add(lblLineCount);
        grpSpacing.Controls.Add(lblExtent);
        grpSpacing.Controls.Add(btnFit);
        grpSpacing.Controls.Add(label3);
        grpSpacing.Controls.Add(txtXmin);
        grpSpacing.Controls.Add(label4);
        grpSpacing.Controls.Add(txtXmax);
        grpSpacing.Controls.Add(label5);
        grpSpacing.Controls.Add(txtYmin);
        grpSpacing.Controls.Add(label7);
        grpSpacing.Controls.Add(txtYmax);
        grpSpacing.Location = new Point(12, 213);
        grpSpacing.Margin = new Padding(3, 4, 3, 4);
        grpSpacing.Name = "grpSpacing";
        grpSpacing.Padding = new Padding(3, 4, 3, 4);
        grpSpacing.Size = new Size(439, 166);
        grpSpacing.TabIndex = 2;
        grpSpacing.TabStop = false;
        grpSpacing.Text = "Grid Spacing";
        // 
        // label8
        // 
        label8.Location = new Point(6, 24);
        label8.Name = "label8";
        label8.Size = new Size(133, 23);
        label8.TabIndex = 0;
        label8.Text = "Draw a line every:";
        label8.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtDelta
        // 
        txtDelta.Location = new Point(145, 24);
        txtDelta.Margin = new Padding(3, 4, 3, 4);
        txtDelta.Name = "txtDelta";
        txtDelta.Size = new Size(90, 23);
        txtDelta.TabIndex = 1;
        txtDelta.TextChanged += GridDefinitionChanged;
        // 
        // cbxUnits
        // 
        cbxUnits.DropDownStyle = ComboBoxStyle.DropDownList;
        cbxUnits.FormattingEnabled = true;
        cbxUnits.Location = new Point(241, 24);
        cbxUnits.Margin = new Padding(3, 4, 3, 4);
        cbxUnits.Name = "cbxUnits";
        cbxUnits.Size = new Size(130, 23);
        cbxUnits.TabIndex = 2;
        cbxUnits.SelectedIndexChanged += cbxUnits_SelectedIndexChanged;
        // 
        // lblLineCount
        // 
        lblLineCount.ForeColor = SystemColors.GrayText;
        lblLineCount.Location = new Point(145, 50);
        lblLineCount.Name = "lblLineCount";
        lblLineCount.Size = new Size(285, 20);
        lblLineCount.TabIndex = 3;
        lblLineCount.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // lblExtent
        // 
        lblExtent.Location = new Point(6, 78);
        lblExtent.Name = "lblExtent";
        lblExtent.Size = new Size(310, 20);
        lblExtent.TabIndex = 4;
        lblExtent.Text = "Grid covers:";
        lblExtent.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // btnFit
        // 
        btnFit.Location = new Point(322, 76);
        btnFit.Margin = new Padding(3, 4, 3, 4);
        btnFit.Name = "btnFit";
        btnFit.Size = new Size(108, 26);
        btnFit.TabIndex = 5;
        btnFit.Text = "Fit to Data";
        btnFit.UseVisualStyleBackColor = true;
        btnFit.Click += btnFit_Click;
        // 
        // label3
        // 
        label3.Location = new Point(6, 106);
        label3.Name = "label3";
        label3.Size = new Size(55, 23);
        label3.TabIndex = 6;
        label3.Text = "West:";
        label3.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtXmin
        // 
        txtXmin.Location = new Point(67, 106);
        txtXmin.Margin = new Padding(3, 4, 3, 4);
        txtXmin.Name = "txtXmin";
        txtXmin.Size = new Size(120, 23);
        txtXmin.TabIndex = 7;
        txtXmin.TextChanged += GridDefinitionChanged;
        // 
        // label4
        // 
        label4.Location = new Point(199, 106);
        label4.Name = "label4";
        label4.Size = new Size(55, 23);
        label4.TabIndex = 8;
        label4.Text = "East:";
        label4.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtXmax
        // 
        txtXmax.Location = new Point(260, 106);
        txtXmax.Margin = new Padding(3, 4, 3, 4);
        txtXmax.Name = "txtXmax";
        txtXmax.Size = new Size(120, 23);
        txtXmax.TabIndex = 9;
        txtXmax.TextChanged += GridDefinitionChanged;
        // 
        // label5
        // 
        label5.Location = new Point(6, 134);
        label5.Name = "label5";
        label5.Size = new Size(55, 23);
        label5.TabIndex = 10;
        label5.Text = "South:";
        label5.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtYmin
        // 
        txtYmin.Location = new Point(67, 134);
        txtYmin.Margin = new Padding(3, 4, 3, 4);
        txtYmin.Name = "txtYmin";
        txtYmin.Size = new Size(120, 23);
        txtYmin.TabIndex = 11;
        txtYmin.TextChanged += GridDefinitionChanged;
        // 
        // label7
        // 
        label7.Location = new Point(199, 134);
        label7.Name = "label7";
        label7.Size = new Size(55, 23);
        label7.TabIndex = 12;
        label7.Text = "North:";
        label7.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtYmax
        // 
        txtYmax.Location = new Point(260, 134);
        txtYmax.Margin = new Padding(3, 4, 3, 4);
        txtYmax.Name = "txtYmax";
        txtYmax.Size = new Size(120, 23);
        txtYmax.TabIndex = 13;
        txtYmax.TextChanged += GridDefinitionChanged;
        // 
        // grpLabels
        // 
        grpLabels.Controls.Add(chkLabeled);
        grpLabels.Controls.Add(label10);
        grpLabels.Controls.Add(txtFormat);
        grpLabels.Controls.Add(lblFormatPreview);
        grpLabels.Controls.Add(lblXEdges);
        grpLabels.Controls.Add(cbxXEdges);
        grpLabels.Controls.Add(lblYEdges);
        grpLabels.Controls.Add(cbxYEdges);
        grpLabels.Controls.Add(lblPlacement);
        grpLabels.Controls.Add(cbxPlacement);
        grpLabels.Location = new Point(12, 385);
        grpLabels.Margin = new Padding(3, 4, 3, 4);
        grpLabels.Name = "grpLabels";
        grpLabels.Padding = new Padding(3, 4, 3, 4);
        grpLabels.Size = new Size(439, 130);
        grpLabels.TabIndex = 3;
        grpLabels.TabStop = false;
        grpLabels.Text = "Labels";
        // 
        // chkLabeled
        // 
        chkLabeled.Location = new Point(14, 26);
        chkLabeled.Margin = new Padding(3, 4, 3, 4);
        chkLabeled.Name = "chkLabeled";
        chkLabeled.RightToLeft = RightToLeft.Yes;
        chkLabeled.Size = new Size(125, 20);
        chkLabeled.TabIndex = 0;
        chkLabeled.Text = "Show Labels";
        chkLabeled.UseVisualStyleBackColor = true;
        chkLabeled.CheckedChanged += chkLabeled_CheckedChanged;
        // 
        // label10
        // 
        label10.Location = new Point(151, 25);
        label10.Name = "label10";
        label10.Size = new Size(60, 23);
        label10.TabIndex = 1;
        label10.Text = "Format:";
        label10.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtFormat
        // 
        txtFormat.Location = new Point(217, 25);
        txtFormat.Margin = new Padding(3, 4, 3, 4);
        txtFormat.Name = "txtFormat";
        txtFormat.Size = new Size(70, 23);
        txtFormat.TabIndex = 2;
        txtFormat.TextChanged += txtFormat_TextChanged;
        // 
        // lblFormatPreview
        // 
        lblFormatPreview.ForeColor = SystemColors.GrayText;
        lblFormatPreview.Location = new Point(293, 25);
        lblFormatPreview.Name = "lblFormatPreview";
        lblFormatPreview.Size = new Size(137, 23);
        lblFormatPreview.TabIndex = 3;
        lblFormatPreview.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // lblXEdges
        // 
        lblXEdges.Location = new Point(6, 60);
        lblXEdges.Name = "lblXEdges";
        lblXEdges.Size = new Size(133, 23);
        lblXEdges.TabIndex = 4;
        lblXEdges.Text = "Easting labels on:";
        lblXEdges.TextAlign = ContentAlignment.MiddleRight;
        // 
        // cbxXEdges
        // 
        cbxXEdges.DropDownStyle = ComboBoxStyle.DropDownList;
        cbxXEdges.FormattingEnabled = true;
        cbxXEdges.Location = new Point(145, 60);
        cbxXEdges.Margin = new Padding(3, 4, 3, 4);
        cbxXEdges.Name = "cbxXEdges";
        cbxXEdges.Size = new Size(120, 23);
        cbxXEdges.TabIndex = 5;
        // 
        // lblYEdges
        // 
        lblYEdges.Location = new Point(6, 91);
        lblYEdges.Name = "lblYEdges";
        lblYEdges.Size = new Size(133, 23);
        lblYEdges.TabIndex = 6;
        lblYEdges.Text = "Northing labels on:";
        lblYEdges.TextAlign = ContentAlignment.MiddleRight;
        // 
        // cbxYEdges
        // 
        cbxYEdges.DropDownStyle = ComboBoxStyle.DropDownList;
        cbxYEdges.FormattingEnabled = true;
        cbxYEdges.Location = new Point(145, 91);
        cbxYEdges.Margin = new Padding(3, 4, 3, 4);
        cbxYEdges.Name = "cbxYEdges";
        cbxYEdges.Size = new Size(120, 23);
        cbxYEdges.TabIndex = 7;
        // 
        // lblPlacement
        // 
        lblPlacement.Location = new Point(271, 60);
        lblPlacement.Name = "lblPlacement";
        lblPlacement.Size = new Size(60, 23);
        lblPlacement.TabIndex = 8;
        lblPlacement.Text = "Draw:";
        lblPlacement.TextAlign = ContentAlignment.MiddleRight;
        // 
        // cbxPlacement
        // 
        cbxPlacement.DropDownStyle = ComboBoxStyle.DropDownList;
        cbxPlacement.FormattingEnabled = true;
        cbxPlacement.Location = new Point(337, 60);
        cbxPlacement.Margin = new Padding(3, 4, 3, 4);
        cbxPlacement.Name = "cbxPlacement";
        cbxPlacement.Size = new Size(93, 23);
        cbxPlacement.TabIndex = 9;
        // 
        // lineSettings1
        // 
        lineSettings1.Caption = "Line Settings";
        lineSettings1.Location = new Point(12, 521);
        lineSettings1.Margin = new Padding(5, 4, 5, 4);
        lineSettings1.Name = "lineSettings1";
        lineSettings1.SelectedIndex = -1;
        lineSettings1.Size = new Size(439, 83);
        lineSettings1.TabIndex = 4;
        // 
        // frmGraticuleOptions
        // 
        AcceptButton = btnOK;
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        CancelButton = btnCancel;
        ClientSize = new Size(464, 651);
        Controls.Add(lineSettings1);
        Controls.Add(grpLabels);
        Controls.Add(grpSpacing);
        Controls.Add(grpCoordinates);
        Controls.Add(grpGeneralInfo);
        Controls.Add(btnCancel);
        Controls.Add(btnOK);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        Margin = new Padding(3, 4, 3, 4);
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "frmGraticuleOptions";
        Text = "Graticule Settings";
        grpGeneralInfo.ResumeLayout(false);
        grpGeneralInfo.PerformLayout();
        grpCoordinates.ResumeLayout(false);
        grpSpacing.ResumeLayout(false);
        grpSpacing.PerformLayout();
        grpLabels.ResumeLayout(false);
        grpLabels.PerformLayout();
        ResumeLayout(false);
    }
}
