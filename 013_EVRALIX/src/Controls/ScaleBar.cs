/*
 * Draws a map scale bar control for a Viewer that shows how much ground distance the bar's pixel
 * length covers, in a unit the user picks. UpdateScale builds a UTM transformation from the centre
 * of the viewer's bounds, asks the viewer for the distance across m_length pixels, rounds it to
 * that unit's increment from UnitIncrements, and sizes the control to fit the text. ScaleBar_Paint
 * only draws the cached m_length, m_text and m_size. Context-menu items change the unit, font,
 * rounding increments or visibility, or let the user type a distance. A typed distance resizes the
 * bar and pins its label until the measured distance changes. Settings are saved and restored
 * through INI files, and an accessibility object exposes the current label.
 */
using System.Collections.Generic;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.Controls;
using Microsoft.Web.WebView2.Core;
using OpenTK.WinForms;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;

namespace EVRALIX.Controls
{
    public class ScaleBar : EvralixControl
    {
        #region Member Data

        /// <summary>
        /// Each row gives a unit key, the label used in the precision dialog, the default rounding
        /// increment (also the lowest allowed), and the NumericUpDown decimal places and step. Keys
        /// must match the m_units strings set in ScaleBar_MenuClick, or UpdateScale falls back to
        /// rounding to whole units.
        /// </summary>
        private static readonly UnitDescriptor[] UnitDescriptors = new[]
        {
            new UnitDescriptor("meters",  "Meters",         100, 0, 100m),
            new UnitDescriptor("km",      "Kilometers",     0.1, 1, 0.1m),
            new UnitDescriptor("NM",      "Nautical Miles", 0.1, 1, 0.1m),
            new UnitDescriptor("miles",   "Miles",          0.1, 1, 0.1m),
            new UnitDescriptor("feet",    "Feet",           100, 0, 100m),
            new UnitDescriptor("inches",  "Inches",         10,  0, 10m),
            new UnitDescriptor("cm",      "Centimeters",    100, 0, 100m),
        };

        /// <summary>
        /// Supplies the coordinate system, bounds, axis scale and the pixel-to-distance measurement
        /// that every update uses.
        /// </summary>
        protected Viewer m_viewer;

        /// <summary>
        /// Display suffix and lookup key into UnitIncrements; kept in step with m_scale by
        /// ScaleBar_MenuClick.
        /// </summary>
        protected string m_units = "meters";
        /// <summary>
        /// Factor from the measured distance (UTM meters) to the shown unit. For example, km uses
        /// 0.001, so 2500 m shows as 2.5.
        /// </summary>
        protected float m_scale = 1;
        protected double m_distance = 1;
        /// <summary>
        /// Pixels of padding around the bar and text; the bar's length is Width minus two margins.
        /// </summary>
        protected int m_margin = 10;
        protected int m_thick = 6;
        protected Pen m_border = new(Color.Black, 1);
        protected Pen m_pen = new(Color.Black, 1);
        protected Font m_font = new(StringConstants.FontName, 10);

        /// <summary>
        /// Bar length in pixels. At the constructor's Width of 180 it is 180 - 20 = 160.
        /// </summary>
        protected int m_length;

        /// <summary>
        /// Cached by the update methods and read by painting, CheckMinimumWidth and the accessible
        /// Value.
        /// </summary>
        protected string m_text;
        protected SizeF m_size;

        /// <summary>
        /// Rebuilt by UpdateTransformation, which must run before any Distance or ScreenToWorld
        /// call that uses these.
        /// </summary>
        protected ICoordinateTransformation _toViewer;
        protected ICoordinateTransformation _fromViewer;

        /// <summary>
        /// Set by SetScaleValue. While set, UpdateScale keeps the typed label as long as the
        /// viewer's distance for m_length stays within a relative 1e-9 of m_pinnedDistanceCheck.
        /// </summary>
        private bool m_valuePinned;
        private double m_pinnedDistanceCheck = double.NaN;

        /// <summary>
        /// Rounding increment per unit key. It must contain every descriptor key, because the INI
        /// writers index it directly.
        /// </summary>
        public Dictionary<string, double> UnitIncrements = null;

        #endregion

        #region Constructor

        public ScaleBar(Control parent, Viewer viewer) 
        {
            Name = "Scale Bar";
            AccessibleName = Name;

            m_viewer = viewer;

            m_delta = m_margin;

            Width = 180;
            Height = 40;

            InitContextMenu();

            Paint += new PaintEventHandler(this.ScaleBar_Paint);
            Resize += new EventHandler(this.ScaleBar_Resize);
            MouseDown += new MouseEventHandler(this.ScaleBar_MouseDown);
            MouseMove += DoingChange;
            MouseUp += EndChange;

            // Filled with defaults for every descriptor before the control is attached, since
            // UpdateScale reads it without a null check.
            UnitIncrements = new Dictionary<string, double>();
            foreach (var descriptor in UnitDescriptors)
            {
                UnitIncrements[descriptor.Key] = descriptor.Default;
            }

            AddToParent(parent, true);
        }

        /// <summary>
        /// Each item carries an EnumScaleBarMenu value as its Tag, and ScaleBar_MenuClick switches
        /// on it. The order of the calls is the order of the menu.
        /// </summary>
        public void InitContextMenu()
        {
            m_menu = new ContextMenuStrip();

            AddMenuItem((int)EnumScaleBarMenu.DistanceKilometers, "Distance in Kilometers");
            AddMenuItem((int)EnumScaleBarMenu.DistanceNauticalMiles, "Distance in Nautical Miles");
            AddMenuItem((int)EnumScaleBarMenu.DistanceMiles, "Distance in Miles");
            AddMenuItem((int)EnumScaleBarMenu.DistanceMeters, "Distance in Meters");
            AddMenuItem((int)EnumScaleBarMenu.DistanceFeet, "Distance in Feet");
            AddMenuItem((int)EnumScaleBarMenu.DistanceInches, "Distance in Inches");
            AddMenuItem((int)EnumScaleBarMenu.DistanceCentimeters, "Distance in Centimeters");
            AddMenuItem((int)EnumScaleBarMenu.SetValue, "Set Value...");
            AddMenuItem((int)EnumScaleBarMenu.Hide, "Hide");
            AddMenuItem((int)EnumScaleBarMenu.FontSettings, "Font settings");
            AddMenuItem((int)EnumScaleBarMenu.DistancePrecision, "Distance Precision...");
        }

        private void AddMenuItem(int tag, string text)
        {
            var item = new ToolStripMenuItem(text, null, new EventHandler(this.ScaleBar_MenuClick))
            {
                Tag = tag
            };

            m_menu.Items.Add(item);
        }

        /// <summary>
        /// Snaps to the nearest multiple, e.g. 1234 m with increment 100 gives round(12.34) = 12,
        /// times 100 = 1200. Math.Round uses banker's rounding, so 12.5 becomes 12. A non-positive
        /// increment leaves the value unrounded.
        /// </summary>
        private static double RoundToIncrement(double value, double increment)
        {
            if (increment <= 0)
            {
                return value;
            }
            return Math.Round(value / increment) * increment;
        }

        #endregion

        #region Event Functions

        /// <summary>
        /// Recomputes the measured distance and label and resizes the control. It does nothing
        /// while the control is hidden.
        /// </summary>
        public void UpdateScale()
        {
            if (!Visible)
            {
                return;
            }

            // The UTM zone follows the current view centre, so the transformation is rebuilt on
            // every update.
            UpdateTransformation();

            // Compute the scale
            m_length = this.Width - (m_margin * 2);
            m_distance = m_viewer.Distance(m_length, _fromViewer);

            if (m_valuePinned)
            {
                // If the view still measures the same distance for the pinned length, the typed
                // label stays and only a repaint is needed. Any real change unpins the label and
                // it is recomputed.
                if (Math.Abs(m_distance - m_pinnedDistanceCheck) <= Math.Abs(m_pinnedDistanceCheck) * 1e-9)
                {
                    Invalidate();
                    return;
                }

                m_valuePinned = false;
            }

            // Update the text string
            double d = m_distance * m_scale;
            double v;
            // With km and increment 0.1, a distance of 1.234 becomes round(12.34) * 0.1 = 1.2.
            // Math.Round(v, 4) below trims floating-point residue such as 1.2000000000000002.
            v = UnitIncrements.TryGetValue(m_units, out var inc)
                ? RoundToIncrement(d, inc)
                : Utilities.Round(d, 0);
            
            // Show this as...
            if (m_viewer.Scale.X == m_viewer.Scale.Y)
            {
                m_text = $"{Math.Round(v, 4)} {m_units}";
            }
            else
            {
                m_text = $"X={Math.Round(v, 4)} {m_units} Y={Math.Round(v * (m_viewer.Scale.X / m_viewer.Scale.Y), 4)} {m_units}";
            }

            m_size = TextRenderer.MeasureText(m_text, m_font);

            CheckMinimumWidth();

            // Update the height
            Resize -= new EventHandler(this.ScaleBar_Resize);
            this.Height = (int)(m_thick + (m_margin * 2) + m_size.Height);
            Resize += new EventHandler(this.ScaleBar_Resize);

            Invalidate();
        }

        /// <summary>
        /// Prompts for a distance in meters and zooms the viewer so that the bar's current length
        /// spans it, instead of changing the bar.
        /// </summary>
        public void UpdateValue()
        {
            if (!Visible)
            {
                return;
            }

            // Compute the scale
            m_length = this.Width - (m_margin * 2);
            m_distance = m_viewer.Distance(m_length, _fromViewer);

            // Get the distance in meters
            double d = m_distance;
            // A measured distance that rounds to zero or below ends the method early, so the ratio
            // below never divides by zero.
            float v = (float)Utilities.Round(d, 0);
            float old = v;
            if (old <= 0)
            {
                return;
            }

            // Ask the user what he wants it to be
            InputBoxResult r = InputBox.Show(
                "Enter the Horizontal Scale (meters):",
                "Viewing Options",
                v.ToString());
            // A cancelled dialog or invalid input leaves v equal to old, so update is 1 and the
            // bounds map onto themselves.
            if (r.ReturnCode == DialogResult.OK)
            {
                // Convert the string back into a value if valid
                if (float.TryParse(r.Text, out float parsed) && parsed > 0)
                {
                    v = parsed;
                }
            }

            // The typed value is in meters and is converted to the current unit for display.
            m_text = $"{Math.Round(v * m_scale, 4)} {m_units}";

            // Remeasure it for the new value now
            m_size = TextRenderer.MeasureText(m_text, m_font);

            CheckMinimumWidth();
            Invalidate();

            // How much do we prevent scaling - this is the same as m_length / new
            double update = v / old;

            // Compute the value of the center of the form before we change it so we can be "locked"
            Point center = new Point(m_viewer.Viewport.Width >> 1, m_viewer.Viewport.Height >> 1);
            // The world point under the viewport centre is the fixed point: each corner becomes
            // centre + update * (corner - centre).
            Point3D initial = m_viewer.ScreenToWorld(center, _fromViewer);

            // the value 'update' should not change as a function of grabbing the new bounds, but the center will as we have moved to keep the same center
            Bounds b = m_viewer.Bounds.Transform(_fromViewer);
            double wMinX = (update * b.Min.X) + ((1 - update) * initial.X);
            double wMinY = (update * b.Min.Y) + ((1 - update) * initial.Y);
            double wMaxX = (update * b.Max.X) + ((1 - update) * initial.X);
            double wMaxY = (update * b.Max.Y) + ((1 - update) * initial.Y);
            b.Min.Assign(wMinX, wMinY, -1);
            b.Max.Assign(wMaxX, wMaxY, -1);
            // The scaled UTM bounds are converted back into the viewer's coordinate system.
            m_viewer.Bounds.Assign(b.Transform(_toViewer));
        }

        /// <summary>
        /// Takes the centre of the viewer's bounds to WGS84, picks its UTM zone, and builds
        /// transformations to and from that projection. ProjNet orders geographic coordinates
        /// longitude, latitude, so y is latitude. A point exactly on the equator counts as
        /// southern.
        /// </summary>
        public void UpdateTransformation()
        {
            double x, y;

            CoordinateTransformationFactory ctfac = new CoordinateTransformationFactory();

            GeographicCoordinateSystem wgs84 = GeographicCoordinateSystem.WGS84;

            ICoordinateTransformation fullToWGS = ctfac.CreateFromCoordinateSystems(m_viewer.CoordSys, wgs84);
            Point3D p = m_viewer.Bounds.Center;
            (x, y) = Cartography.Transform(fullToWGS, p.X, p.Y);

            int zone = Cartography.GetZone(x, y);
            ProjectedCoordinateSystem pcs = ProjectedCoordinateSystem.WGS84_UTM(zone, y > 0);

            _fromViewer = ctfac.CreateFromCoordinateSystems(m_viewer.CoordSys, pcs);
            _toViewer = ctfac.CreateFromCoordinateSystems(pcs, m_viewer.CoordSys);
        }

        /// <summary>
        /// Draws from cached values only, so m_length, m_text and m_size must already be set by an
        /// update method.
        /// </summary>
        private void ScaleBar_Paint(object sender, PaintEventArgs e)
        {
            if (!Visible)
            {
                return;
            }

            Graphics g = e.Graphics;
            Rectangle rect = this.ClientRectangle;
            // Shrunk by one pixel because DrawRectangle draws one pixel wider and taller than its
            // size, which would clip the right and bottom edges.
            rect.Width--;
            rect.Height--;

            g.Clear(Color.White);

            // Width 180 and m_length 160 give x1 = 90, x2 = 80 and x3 = 40. The outline spans 10
            // to 170, the right half (90 to 170) is filled, and a tick sits at 50.
            int x1 = this.Width / 2;
            int x2 = (m_length + 1) / 2;
            int x3 = (m_length + 2) / 4;

            g.FillRectangle(new SolidBrush(m_pen.Color), x1, m_margin, x2, m_thick);
            g.DrawRectangle(m_pen, x1-x2, m_margin, m_length, m_thick);

            g.DrawLine(m_pen, x1 - x3, m_margin, x1-x3, m_margin + m_thick);

            // The label is centred horizontally and placed half a margin below the bar: y = 10 + 6
            // + 5 = 21.
            int x = (int)(this.Width - m_size.Width) / 2;
            int y = m_margin + m_thick + (m_margin >> 1);
            g.DrawString(m_text, m_font, Brushes.Black, x, y);

            g.DrawRectangle(m_border, rect);
        }

        /// <summary>
        /// Widens the control so the label plus both margins fits. A 120 px label forces a width of
        /// at least 140. The control is never narrowed.
        /// </summary>
        private void CheckMinimumWidth()
        {
            var theoreticalWidth = (int)m_size.Width + (m_margin * 2);

            if (Width < theoreticalWidth)
            {
                Width = theoreticalWidth;
                }
        }

        /// <summary>
        /// A new size changes the bar length, so any pinned label no longer matches and is
        /// recomputed.
        /// </summary>
        private void ScaleBar_Resize(object sender, EventArgs e)
        {
            CheckMinimumWidth();

            m_valuePinned = false;

            UpdateScale();
        }

        private void ScaleBar_MouseDown(object sender, MouseEventArgs e)
        {
            m_mode = (int)EnumMouseMode.Box;

            this.StartChange(sender, e);

            // Check for right mouse
            if (e.Button == MouseButtons.Right)
            {
                // A right click also opens the context menu at the cursor.
                m_menu.Show(this, e.Location);
            }
        }

        private void ScaleBar_MenuClick(object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            var tag = Convert.ToInt32(item.Tag);

            // What did the user click on?
            switch (tag)
            {
                // Each unit case sets the key used for the suffix and the increment lookup, and
                // the meters-to-unit factor, then unpins and recomputes. Factors are stored as
                // float, so they keep about seven significant digits.
                case (int)EnumScaleBarMenu.DistanceKilometers:

                    m_units = "km";
                    m_scale = (float)(1.0 / 1000);

                    m_valuePinned = false;
                    UpdateScale();
                    break;

                case (int)EnumScaleBarMenu.DistanceNauticalMiles:

                    m_units = "NM";
                    // 3704 m times 1/1852 shows as 2 NM.
                    m_scale = (float)(1.0 / 1852); /* NM */

                    m_valuePinned = false;
                    UpdateScale();
                    break;

                case (int)EnumScaleBarMenu.DistanceMiles:

                    m_units = "miles";
                    m_scale = (float)(1.0 / 1609.344); /* statute */

                    m_valuePinned = false;
                    UpdateScale();
                    break;

                case (int)EnumScaleBarMenu.DistanceMeters:

                    m_units = "meters";
                    m_scale = 1;

                    m_valuePinned = false;
                    UpdateScale();
                    break;

                case (int)EnumScaleBarMenu.DistanceFeet:

                    m_units = "feet";
                    m_scale = (float)(1.0 / 0.3048);

                    m_valuePinned = false;
                    UpdateScale();
                    break;

                case (int)EnumScaleBarMenu.DistanceInches:

                    m_units = "inches";
                    m_scale = (float)(1.0 / 0.0254);

                    m_valuePinned = false;
                    UpdateScale();
                    break;

                case (int)EnumScaleBarMenu.DistanceCentimeters:

                    m_units = "cm";
                    m_scale = 100f;

                    m_valuePinned = false;
                    UpdateScale();
                    break;

                case (int)EnumScaleBarMenu.Hide:

                    // While hidden, UpdateScale, UpdateValue, SetScaleValue and painting all
                    // return early.
                    Visible = false;
                    break;

                case (int)EnumScaleBarMenu.SetValue:

                    SetScaleValue();
                    break;

                case (int)EnumScaleBarMenu.FontSettings:

                    FontDialog fd = new FontDialog();
                    fd.Font = m_font;
                    if (fd.ShowDialog(this) == DialogResult.OK)
                    {
                        m_font = fd.Font;

                        m_valuePinned = false;
                        UpdateScale();
                    }
                    break;

                case (int)EnumScaleBarMenu.DistancePrecision:

                    // Only confirmed values are copied back, one per descriptor key, and the label
                    // is recomputed with the new rounding.
                    using (var dlg = new PrecisionDialog(UnitDescriptors, UnitIncrements))
                    {
                        if (dlg.ShowDialog(this) == DialogResult.OK)
                        {
                            foreach (var kvp in dlg.GetValues())
                            {
                                UnitIncrements[kvp.Key] = kvp.Value;
                            }

                            m_valuePinned = false;
                            UpdateScale();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Resizes the bar, rather than the map, so that its length spans a distance the user types
        /// in the current unit, then pins that label.
        /// </summary>
        private void SetScaleValue()
        {
            if (!Visible)
            {
                return;
            }

            UpdateTransformation();

            m_length = Width - (m_margin * 2);
            m_distance = m_viewer.Distance(m_length, _fromViewer);

            // Guards the proportional resize below against dividing by zero.
            if (m_distance <= 0)
            {
                return;
            }

            double d = m_distance * m_scale;
            double current;
            current = UnitIncrements.TryGetValue(m_units, out var inc)
                ? RoundToIncrement(d, inc)
                : Utilities.Round(d, 0);

            InputBoxResult r = InputBox.Show(
                $"Enter the distance ({m_units}):",
                "Set Scale Bar Value",
                Math.Round(current, 4).ToString());
            if (r.ReturnCode != DialogResult.OK)
            {
                return;
            }

            if (!double.TryParse(r.Text, out var entered) || entered <= 0)
            {
                return;
            }

            // 160 px measuring 800 m, with 1 km entered at scale 0.001, gives 1000 m, so the new
            // length is 160 * 1000 / 800 = 200 px and the width is 220. The length is kept at
            // least 1 px.
            double distanceMeters = entered / m_scale;
            int newLength = Math.Max(1, (int)Math.Round(m_length * distanceMeters / m_distance));

            // The handler is detached for the width and height changes because ScaleBar_Resize
            // would unpin and overwrite the typed label. If CheckMinimumWidth widens the control,
            // the bar stays at newLength and is drawn centred.
            Resize -= ScaleBar_Resize;
            Width = newLength + (m_margin * 2);
            m_length = newLength;

            if (m_viewer.Scale.X == m_viewer.Scale.Y)
            {
                m_text = $"{Math.Round(entered, 4)} {m_units}";
            }
            else
            {
                m_text = $"X={Math.Round(entered, 4)} {m_units} Y={Math.Round(entered * (m_viewer.Scale.X / m_viewer.Scale.Y), 4)} {m_units}";
            }

            m_size = TextRenderer.MeasureText(m_text, m_font);

            CheckMinimumWidth();

            Height = (int)(m_thick + (m_margin * 2) + m_size.Height);
            Resize += ScaleBar_Resize;

            m_valuePinned = true;
            // Records the distance at the new length so that later UpdateScale calls can tell
            // whether the view has changed since pinning.
            m_pinnedDistanceCheck = m_viewer.Distance(m_length, _fromViewer);

            Invalidate();
        }

        /// <summary>
        /// Writes a section header, the unit, the factor, the font and one Prec_ key per
        /// descriptor. Interpolated doubles are formatted with the current culture.
        /// </summary>
        public override void WriteIniFile(StreamWriter fo, string Section)
        {
            fo.WriteLine($"[{Section}]");

            fo.WriteLine($"Units={m_units}");
            fo.WriteLine($"Scale={m_scale}");

            IniWriter.WriteFont(fo, "font", m_font);

            foreach (var descriptor in UnitDescriptors)
            {
                fo.WriteLine($"Prec_{descriptor.Key}={UnitIncrements[descriptor.Key]}");
            }
        }

        /// <summary>
        /// Writes the unit, factor and per-unit increments through the IniFile API into the given
        /// section.
        /// </summary>
        public override void WriteIniFile(EVRALIX.Common.SystemHelpers.IniFile fi, string Section, string Prefix = "")
        {
            fi.WriteString(Section, "Units", m_units);
            fi.WriteDouble(Section, "Scale", m_scale);

            foreach (var descriptor in UnitDescriptors)
            {
                fi.WriteDouble(Section, "Prec_" + descriptor.Key, UnitIncrements[descriptor.Key]);
            }
        }

        /// <summary>
        /// A missing key falls back to km at scale 0.001. Each stored increment is raised to at
        /// least its descriptor default, matching the dialog's minimum, so a stored 50 for meters
        /// becomes 100.
        /// </summary>
        public override void ReadIniFile(EVRALIX.Common.SystemHelpers.IniFile fi, string Section, string Prefix = "")
        {
            m_units = fi.ReadString(Section, "Units", "km");
            m_scale = (float)fi.ReadDouble(Section, "Scale", 0.001f);

            m_font = fi.ReadFont(Section, "font");

            foreach (var descriptor in UnitDescriptors)
            {
                UnitIncrements[descriptor.Key] = Math.Max(
                    fi.ReadDouble(Section, "Prec_" + descriptor.Key, descriptor.Default),
                    descriptor.Default);
            }

            // Recomputes the label from the restored settings. This has no effect while the
            // control is hidden.
            UpdateScale();
        }

        private sealed record UnitDescriptor(string Key, string Label, double Default, int DecimalPlaces, decimal NudIncrement);

        /// <summary>
        /// Modal dialog with one labelled NumericUpDown per descriptor, in table order. GetValues
        /// returns the edited increment for each key.
        /// </summary>
        private sealed class PrecisionDialog : Form
        {
            private readonly Dictionary<string, NumericUpDown> _nudMap = new();

            internal PrecisionDialog(UnitDescriptor[] descriptors, Dictionary<string, double> current)
            {
                Text = "Distance Precision";
                FormBorderStyle = FormBorderStyle.FixedDialog;
                MaximizeBox = false;
                MinimizeBox = false;
                StartPosition = FormStartPosition.CenterParent;
                AutoSize = true;
                AutoSizeMode = AutoSizeMode.GrowAndShrink;
                Padding = new Padding(8, 8, 8, 4);

                var grid = new TableLayoutPanel
                {
                    ColumnCount = 2,
                    AutoSize = true,
                    AutoSizeMode = AutoSizeMode.GrowAndShrink,
                    Padding = new Padding(0, 0, 0, 8)
                };
                grid.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                grid.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));

                var bold = new Font(DefaultFont, FontStyle.Bold);
                grid.Controls.Add(new Label { Text = "Unit", Font = bold, AutoSize = true,
                    Padding = new Padding(0, 0, 16, 4) }, 0, 0);
                grid.Controls.Add(new Label { Text = "Rounding Increment", Font = bold, AutoSize = true,
                    Padding = new Padding(0, 0, 0, 4) }, 1, 0);

                for (int r = 0; r < descriptors.Length; r++)
                {
                    var d = descriptors[r];
                    double val = current.TryGetValue(d.Key, out var c) ? c : d.Default;
                    // NumericUpDown rejects a Value below its Minimum, so the starting value is
                    // raised to at least the default.
                    decimal nudVal = Math.Max((decimal)d.Default, (decimal)val);

                    grid.Controls.Add(new Label { Text = d.Label, AutoSize = true,
                        Padding = new Padding(0, 4, 16, 0) }, 0, r + 1);

                    var nud = new NumericUpDown
                    {
                        Minimum = (decimal)d.Default,
                        Maximum = 1_000_000m,
                        DecimalPlaces = d.DecimalPlaces,
                        Increment = d.NudIncrement,
                        Value = nudVal,
                        Width = 110
                    };
                    _nudMap[d.Key] = nud;
                    grid.Controls.Add(nud, 1, r + 1);
                }

                // Each button's DialogResult closes the form with that result. The right-to-left
                // flow puts Cancel, added first, at the far right.
                var okBtn = new Button { Text = "OK", DialogResult = DialogResult.OK, Width = 80,
                    Margin = new Padding(4) };
                var cancelBtn = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Width = 80,
                    Margin = new Padding(4) };

                var buttons = new FlowLayoutPanel
                {
                    FlowDirection = FlowDirection.RightToLeft,
                    AutoSize = true,
                    AutoSizeMode = AutoSizeMode.GrowAndShrink,
                    Dock = DockStyle.Fill
                };
                buttons.Controls.Add(cancelBtn);
                buttons.Controls.Add(okBtn);

                var layout = new TableLayoutPanel
                {
                    RowCount = 2,
                    ColumnCount = 1,
                    AutoSize = true,
                    AutoSizeMode = AutoSizeMode.GrowAndShrink,
                };
                layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                layout.Controls.Add(grid, 0, 0);
                layout.Controls.Add(buttons, 0, 1);

                Controls.Add(layout);
                AcceptButton = okBtn;
                CancelButton = cancelBtn;

                Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            }

            internal Dictionary<string, double> GetValues()
            {
                var result = new Dictionary<string, double>();
                foreach (var kvp in _nudMap)
                {
                    result[kvp.Key] = (double)kvp.Value.Value;
                }
                return result;
            }
        }

        #endregion

        #region Accessibility

        /// <summary>
        /// Reports the scale bar to accessibility clients with its current label as the Value.
        /// </summary>
        public class ScaleBarAccessibleObject : EvralixControlAccessibleObject
        {
            private readonly ScaleBar _owner;

            public ScaleBarAccessibleObject(ScaleBar owner) : base(owner)
            {
                _owner = owner;
            }

            public override string Name
            {
                // Falls back to "Scale Bar" when AccessibleName is empty.
                get => string.IsNullOrEmpty(_owner.AccessibleName) ? "Scale Bar" : _owner.AccessibleName;
                set => base.Name = value;
            }

            /// <summary>
            /// Empty until an update method has built a label.
            /// </summary>
            public override string Value => _owner.m_text ?? string.Empty;

            public override string Description
            {
                // Uses the owner's AccessibleDescription if set, otherwise describes the bar with
                // its current unit key.
                get => !string.IsNullOrEmpty(_owner.AccessibleDescription)
                    ? _owner.AccessibleDescription
                    : $"Map scale bar in {_owner.m_units}";
            }
        }

        protected override AccessibleRole DefaultAccessibleRole => AccessibleRole.Graphic;

        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new ScaleBarAccessibleObject(this);
        }

        #endregion
    }
}
