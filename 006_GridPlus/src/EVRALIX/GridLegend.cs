/*
 * Draws a legend panel for the visible layers of a LayerManager: a centered title, an optional
 * time stamp, then one row per layer showing a swatch, color bar, line, symbol or icon next to the
 * layer name. Every paint runs in two passes. UpdateSize first measures all strings into the
 * shared itemWidth columns and m_height and sizes the control. Legend_Paint then draws with a
 * running y that each Draw* helper advances by reference. Rows share one column layout: min label,
 * a bar m_colorrangeWidth wide, max label, then the name. Refresh must supply the layers and
 * viewer before painting, and the settings can be written and read back as key=value lines through
 * IniFile helpers.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.Griding;
using EVRALIX.Common;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Common.SystemHelpers.Controls;
using EVRALIX.EFDC;
using GridPlus;

namespace EVRALIX
{
    /// <summary>
    /// A legend control that cannot be resized. Dragging goes through the base class's StartChange,
    /// DoingChange and EndChange handlers, which are wired up in the constructor.
    /// </summary>
    public class GridLegend : EvralixControl
    {
        // data member definition
        public float m_width;
        /// <summary>
        /// After UpdateSize this holds the control height in pixels, and m_width holds the width;
        /// during measurement both act as running accumulators for row heights and the widest
        /// content.
        /// </summary>
        public float m_height;
        /// <summary>
        /// Pixel spacing placed between columns and added after each row; it appears many times in
        /// every x offset below.
        /// </summary>
        public float m_gap = 2;
        /// <summary>
        /// Pixel margin inside the border. The final size adds it twice, once per side.
        /// </summary>
        public float m_padding = 2;
        /// <summary>
        /// Stored and exposed through Position only; layout and painting in this class do not read
        /// it.
        /// </summary>
        protected System.Drawing.PointF m_Pos = new System.Drawing.PointF(100, 100);
        /// <summary>
        /// Gets and sets the position of the legend on the view.
        /// </summary>
        public System.Drawing.PointF Position
        {
            get { return m_Pos; }
            set { m_Pos = value; }
        }
        /// <summary>
        /// Column widths shared by measuring and drawing: [0] is the widest min label, [1] the
        /// widest max label or value text, [2] the widest layer name. UpdateSize zeroes them and
        /// then grows them; every Draw* helper reads them to align its row. For example, min labels
        /// "0.0000" and "12.5000" leave [0] at the wider one's width, so both print right-aligned
        /// to the same edge.
        /// </summary>
        float[] itemWidth = new float[] { 0, 0, 0 };
        /// <summary>
        /// Legend box that is filled and outlined during paint. UpdateSize sets only its Width and
        /// Height, so its location stays at the control's origin.
        /// </summary>
        protected System.Drawing.RectangleF m_rect;

        /// <summary>
        /// Font for the title row; both measuring and drawing use it.
        /// </summary>
        private Font m_fontHeader = new Font(StringConstants.FontName, 10);

        /// <summary>
        /// Gets and sets the header font.
        /// </summary>
        public System.Drawing.Font HeaderFont
        {
            get { return m_fontHeader; }
            set
            {
                // Re-measures first so that the invalidated paint uses the new size. UpdateSize
                // does nothing while the control is hidden, and the next paint re-measures anyway.
                m_fontHeader = value; UpdateSize(); Invalidate();
            }
        }
        /// <summary>
        /// Font for the time stamp row, which is shown only when ShowTime is set and the text is
        /// not empty.
        /// </summary>
        private Font m_fontTime = new Font(StringConstants.FontName, 10);
        /// <summary>
        /// Gets and sets the time font.
        /// </summary>
        public Font TimeFont
        {
            get { return m_fontTime; }
            set
            {
                m_fontTime = value; UpdateSize(); Invalidate();
            }
        }
        /// <summary>
        /// Font for every layer row, including min/max labels, names and the vertical exaggeration
        /// line.
        /// </summary>
        protected Font m_fontText = new Font(StringConstants.FontName, 10);
        /// <summary>
        /// Gets and sets the text font.
        /// </summary>
        public Font TextFont
        {
            get { return m_fontText; }
            set
            {
                m_fontText = value; UpdateSize(); Invalidate();
            }
        }
        /// <summary>
        /// Width of the bar/swatch column in pixels. The 96 default is replaced by the screen's
        /// horizontal DPI in the constructor and by the measuring graphics' DpiX in each
        /// UpdateSize, which makes the bar about one logical inch wide; at 144 DPI it is 144
        /// pixels.
        /// </summary>
        protected float m_colorrangeWidth = 96f;
        protected float m_colorrangeHeight = 20f;
        /// <summary>
        /// Color of the text brush in the normal, non-reverted mode.
        /// </summary>
        protected Color m_textcolor = Color.Black;
        /// <summary>
        /// Background fill color in normal mode; the reverted mode overwrites it with white.
        /// </summary>
        protected Color m_bgcolor = Color.White;
        protected SizeF m_size;
        /// <summary>
        /// Pen for the outline drawn last in Legend_Paint; its width is forced to 1 before drawing.
        /// </summary>
        protected Pen m_border = new Pen(Color.Black, 1);
        protected Pen m_pen = new Pen(Color.Black, 1);
        protected Font m_caption = new Font(StringConstants.FontName, 10, FontStyle.Regular);
        /// <summary>
        /// When true, paint skips the background fill and draws text with a white brush.
        /// </summary>
        protected bool m_revert;
        protected ColorRamp m_colorramp = new ColorRamp();

        /// <summary>
        /// Gets and sets the border pen.
        /// </summary>
        public Pen Border
        {
            get { return m_border; }
            set { m_border = value; }
        }
        /// <summary>
        /// Only used to detect a View3D and to read its vertical exaggeration for the extra line
        /// after the layer rows.
        /// </summary>
        protected Viewer m_viewer;
        /// <summary>
        /// Header text. An empty string removes the title row from both measuring and drawing.
        /// </summary>
        protected string m_title = "Legend";
        /// <summary>
        /// Time stamp text. It is set only by ReadIniFile here and shown when ShowTime is true and
        /// the text is not empty.
        /// </summary>
        private string m_time;
        protected EFDC.Model m_model;
        /// <summary>
        /// Controls the time stamp row; ReadIniFile defaults it to true when the key is missing.
        /// </summary>
        public bool ShowTime;
        /// <summary>
        /// Layers in drawing order, from top row to bottom. When it is null, only the title and
        /// time rows are laid out and drawn.
        /// </summary>
        protected LayerManager m_layers;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Constructor.
        /// </summary>
        public GridLegend(Control parent, LayerManager layers, Viewer viewer)
        {
            // This call is required by the Windows.Forms Designer
            InitializeComponent();

            // Refresh setters per layers and viewer
            Refresh(layers, viewer);

            // Set dpi for m_colorrangeWidth
            uint dpix, dpiy;
            // Queries the effective DPI of the primary screen; the horizontal value becomes the
            // bar width so the bar matches one logical inch before the first UpdateSize.
            Screen.PrimaryScreen.GetDpi(DpiType.Effective, out dpix, out dpiy);
            // Only the horizontal DPI is used; dpiy is read and ignored.
            m_colorrangeWidth = dpix;

            // Setup as a UserControl
            this.Name = "Legend";
            // Accessibility name mirrors the control name set just above.
            this.AccessibleName = this.Name;

            // Setup envent handlers.
            this.Paint += Legend_Paint;
            // Mouse down starts a drag (and may open the context menu), mouse move continues it
            // and mouse up ends it, all through the base class.
            this.MouseDown += Legend_MouseDown;
            this.MouseMove += DoingChange;
            this.MouseUp += EndChange;

            // Disallow resize
            this.Resizable = false;

            // Add it to the parent control
            AddToParent(parent, true);
        }

        /// <summary>
        /// Refresh all data members with the given datum.
        /// </summary>
        /// <param name="layers"></param>
        /// <param name="viewer"></param>
        public void Refresh(LayerManager layers, Viewer viewer)
        {
            // Stores references only. Nothing is measured or repainted here; the new layers take
            // effect at the next paint, because Legend_Paint calls UpdateSize first.
            m_layers = layers;
            m_viewer = viewer;
        }

        /// <summary>
        /// Intentionally empty; UpdateSize detaches and re-attaches it around its own Width/Height
        /// changes.
        /// </summary>
        private void Legend_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Any button sets drag mode 1 and starts a change; a right click also opens m_menu at the
        /// cursor when a menu is assigned.
        /// </summary>
        private void Legend_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Start moving
            m_mode = 1;
            StartChange(sender, e);

            //Context Menu
            if ((e.Button == MouseButtons.Right) && m_menu != null)
            {
                // Show MenuStrip on the parent control
                m_menu.Show(this, e.Location);
            }
        }

        /// <summary>
        /// Computes the legend size from the title, the time stamp and every visible layer. Dem and
        /// gradient scatter layers go through helpers that widen itemWidth and add row height;
        /// other layers measure their name against a fixed or column-based left edge. The result is
        /// written to m_rect, m_width, m_height and the control's Width and Height.
        /// </summary>
        private void UpdateSize()
        {
            // While hidden nothing is measured, so the stored sizes keep their last values until a
            // visible paint.
            if (!this.Visible) return;

            // Height starts at the top padding; the title branch below assigns instead of adding,
            // so with a title the start value is the gap plus the title height.
            m_width = 0; m_height = m_padding; SizeF size;
            string s; float x;
            int i;
            // Columns are rebuilt from scratch each call, so layers that were removed or hidden
            // stop widening the legend.
            for (i = 0; i < 3; i++) itemWidth[i] = 0;
            x = 0;
            // A graphics object on a 1x1 bitmap allows text measurement outside a paint event.
            using (Graphics g = Graphics.FromImage(new Bitmap(1, 1)))
            {
                // The bar width follows the measuring surface's DPI, overriding the screen DPI
                // read in the constructor.
                m_colorrangeWidth = g.DpiX;

                //measure the title
                if (m_title != "")
                {
                    size = g.MeasureString(m_title, m_fontHeader);
                    // Assignment, not addition: the starting padding is replaced by the title's
                    // gap plus height.
                    m_height = m_gap + size.Height;
                    if (m_width < size.Width) m_width = size.Width;
                }
                //measure the timestamp
                if (ShowTime && m_time != "")
                {
                    size = g.MeasureString(m_time, m_fontTime);
                    m_height += m_gap + size.Height;
                    if (m_width < size.Width) m_width = size.Width;
                }
                //Check the layers
                if (m_layers == null) return;
                // Walks the layers in list order; column widths seen by a layer include only the
                // layers measured before it.
                for (int k = 0; k < m_layers.Count; k++)
                {
                    if (m_layers[k] is Layer)
                    {
                        Layer lyr = (Layer)m_layers[k];
                        if (lyr.IsVisible)
                        {
                            // Dem layers contribute min/max label widths, name width and one row
                            // height through their helper.
                            if (lyr is DemLayer)
                            {
                                UpdateSize4DemLayer(g, (DemLayer)lyr);
                            }
                            else if (lyr is ScatterLayer)
                            {
                                ScatterLayer scatterlayer = lyr as ScatterLayer;
                                // Gradient shading needs the full min/bar/max row; plain Color
                                // shading needs only a name; any other shading style adds no row
                                // and no width.
                                if (scatterlayer.ShadingStyle == ShadingStyle.NodeGradient || scatterlayer.ShadingStyle == ShadingStyle.FaceGradient)
                                {
                                    UpdateSize4ColorRamp(g, scatterlayer);
                                }
                                else if (scatterlayer.ShadingStyle == ShadingStyle.Color)
                                {
                                    // An empty value skips the value column, so only the name
                                    // width and one row height are added.
                                    UpdateSize4Title(g, lyr, "", scatterlayer.Name);
                                }
                            }
                            else
                            {
                                // Generic branch: x tracks the widest plain name so the final
                                // width covers it even without columns.
                                s = lyr.Name;
                                size = g.MeasureString(s, m_fontText);
                                if (x < size.Width) x = size.Width;
                                // Each generic row costs the text height plus half the padding and
                                // one gap.
                                m_height += size.Height + m_padding / 2 + m_gap;
                                float left;
                                if (lyr is CurvilinearGrid || lyr is EFDC_Grid || lyr is RadialGrid || lyr is SplineLayer ||
                                    lyr is GeoImageLayer || lyr is TinLayer || lyr is RasterLayer || lyr is TileLayer || lyr is TransectLayer)
                                {
                                    // Icon and glyph rows in paint put their text after a small
                                    // drawing rather than after the columns, so a fixed 45-pixel
                                    // indent stands in for those columns here.
                                    left = 45;
                                }
                                else
                                {
                                    // Other rows draw their name in the fourth column. For
                                    // example, padding 2, itemWidth[0] 40, gap 2, bar 96 and
                                    // itemWidth[1] 45 give a left edge of 2+40+2+96+2+45+2 = 189.
                                    left = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
                                }
                                if (m_width < left + size.Width) m_width = left + size.Width;
                            }
                        }
                    }
                    // Runs for every entry, including hidden or non-Layer ones, so the width
                    // always covers the bar plus all three columns measured so far.
                    if (m_width < m_colorrangeWidth + itemWidth.Sum()) m_width = m_colorrangeWidth + itemWidth.Sum();
                }
                // Ensures the widest generic name fits even when no column row made the legend
                // wider.
                if (m_width < x) m_width = x;

                // Adds the bottom gap and padding on both sides. For example, m_height 60 with gap
                // 2 and padding 2 gives 60+2+4 = 66, and m_width 200 gives 200+4+6+25 = 235 for
                // the width.
                m_rect.Height = (int)(m_height + m_gap + 2 * m_padding);
                m_rect.Width = (int)(m_width + 2 * m_padding + 3 * m_gap + 25);
                // Stored back so that m_width and m_height now describe the whole control, not
                // just the content.
                m_height = m_rect.Height;
                m_width = m_rect.Width;
                // Detaching the handler keeps the control's own size change from reaching
                // Legend_Resize; it is re-attached right after.
                this.Resize -= Legend_Resize;
                this.Width = (int)m_width;
                this.Height = (int)m_height;
                this.Resize += Legend_Resize;
            }
        }

        /// <summary>
        /// Measures a Dem row the same way DrawDemLayer prints it: labels in LabelFormat, swapped
        /// when IsReverseLegend, so the widths match the drawn strings.
        /// </summary>
        private void UpdateSize4DemLayer(Graphics g, DemLayer lyr)
        {
            if (!lyr.IsVisible || !lyr.IsLegendOn) return;
            string s1, s2; SizeF size;
            ColorRamp ramp = lyr.ColorRamp;
            // With a reversed legend the max label sits in the left column and the min label in
            // the right column.
            if (ramp.IsReverseLegend)
            {
                s1 = ramp.MaxValue.ToString(lyr.LabelFormat);
                s2 = ramp.MinValue.ToString(lyr.LabelFormat);
            }
            else
            {
                s1 = ramp.MinValue.ToString(lyr.LabelFormat);
                s2 = ramp.MaxValue.ToString(lyr.LabelFormat);
            }
            size = g.MeasureString(s1, m_fontText);
            // Each column only grows; a narrower label never shrinks a width set by an earlier
            // layer.
            if (itemWidth[0] < size.Width) itemWidth[0] = size.Width;
            size = g.MeasureString(s2, m_fontText);
            if (itemWidth[1] < size.Width) itemWidth[1] = size.Width;
            s1 = lyr.Name;
            size = g.MeasureString(s1, m_fontText);
            if (itemWidth[2] < size.Width) itemWidth[2] = size.Width;
            // Dem rows add half the padding on top of the gap, a little more than the scatter and
            // title rows do.
            m_height += m_gap + size.Height + m_padding / 2;
        }

        /// <summary>
        /// Measures a gradient scatter row with fixed four-decimal labels, the same format
        /// DrawColorRamp uses for ScatterLayer; a value of 12.5 measures as "12.5000".
        /// </summary>
        private void UpdateSize4ColorRamp(Graphics g, ScatterLayer lyr)
        {
            if (!lyr.IsVisible || !lyr.IsLegendOn) return;
            string s1, s2; SizeF size;
            ColorRamp ramp = lyr.ColorRamp;
            string cformat = "F4";
            s1 = ramp.MinValue.ToString(cformat);
            s2 = ramp.MaxValue.ToString(cformat);
            size = g.MeasureString(s1, m_fontText);
            if (itemWidth[0] < size.Width) itemWidth[0] = size.Width;
            size = g.MeasureString(s2, m_fontText);
            if (itemWidth[1] < size.Width) itemWidth[1] = size.Width;
            s1 = lyr.Name;
            size = g.MeasureString(s1, m_fontText);
            if (itemWidth[2] < size.Width) itemWidth[2] = size.Width;
            // Adds one row of name height plus a gap, with no half-padding.
            m_height += m_gap + size.Height;
        }

        /// <summary>
        /// Measures a single-row entry: the optional value goes into the max column and the title
        /// into the name column.
        /// </summary>
        private void UpdateSize4Title(Graphics g, Layer lyr, string value, string title)
        {
            if (!lyr.IsVisible || !lyr.IsLegendOn) return;
            SizeF size;
            // Null or empty values leave the max column untouched.
            if (!string.IsNullOrEmpty(value))
            {
                size = g.MeasureString(value, m_fontText);
                if (itemWidth[1] < size.Width) itemWidth[1] = size.Width;
            }
            size = g.MeasureString(title, m_fontText);
            if (itemWidth[2] < size.Width) itemWidth[2] = size.Width;
            m_height += m_gap + size.Height;
        }

        /// <summary>
        /// Paint the legend.
        /// Called when the legend is visible and needs to be redrawn.
        /// </summary>
        private void Legend_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // Paint starts by re-measuring so m_rect matches the current layers before anything is
            // drawn.
            if (!Visible) return;
            float x = 0, y = 0;
            UpdateSize();
            Graphics g = e.Graphics;
            Brush brush;
            // Normal mode fills the background and writes text in m_textcolor; the reverted mode
            // leaves the background unfilled and writes text in white.
            if (!m_revert)
            {
                brush = new SolidBrush(m_textcolor);
                g.FillRectangle(new SolidBrush(m_bgcolor), m_rect);
            }
            else
            {
                m_bgcolor = Color.White;
                brush = new SolidBrush(m_bgcolor);
            }
            if (m_revert) m_border.Color = Color.White;
            Border = new Pen(Color.Black, 1);
            // Drawing starts one padding below the top edge, the same starting point UpdateSize
            // uses.
            y = m_padding;
            SizeF size;
            //draw the title
            if (m_title != "")
            {
                size = g.MeasureString(m_title, m_fontHeader);
                // Centers the title horizontally within the legend box.
                x = (m_rect.Width - size.Width) / 2;
                // The title sits an extra half padding lower than the other rows.
                y += m_padding / 2;
                g.DrawString(m_title, m_fontHeader, brush, x, y);
                y = y + m_gap + size.Height;
            }

            //draw the timestamp
            if (ShowTime && m_time != "")
            {
                size = g.MeasureString(m_time, m_fontTime);
                x = (m_rect.Width - size.Width) / 2;
                g.DrawString(m_time, m_fontTime, brush, x, y);
                y = y + m_gap + size.Height;
                // The time row is followed by a second gap, which separates the header from the
                // layer rows.
                y = y + m_gap;
            }

            // Without a layer list only the header rows are drawn.
            if (m_layers == null) return;
            string s = "";
            // r is the running row box. Its Top moves down by one text height plus one gap for
            // each layer, starting below the title and time stamp. Layers drawn with a glyph or
            // icon use r, while the Draw* helpers use y.
            Rectangle r = new Rectangle(10, (int)y, 24, 19);
            // All layer text uses the text font, including the glyph rows that do not go through
            // the helpers.
            Font f = m_fontText;
            for (int i = 0; i < m_layers.Count; i++)
            {
                object obj = m_layers[i];
                // Non-Layer entries and hidden layers add no row and do not move r.
                if (!(obj is Layer)) continue;
                Layer lyr = (Layer)obj;
                if (!lyr.IsVisible) continue;

                if (lyr != null)
                {
                    s = lyr.Name;
                    size = g.MeasureString(s, m_fontText);
                    // Moves the row box down by the name height plus one gap and resizes it to the
                    // measured name. For example, Top 40 with a text height of 15 and a gap of 2
                    // gives Top 57 and Height 15.
                    r = new Rectangle(r.Left, r.Top + (int)size.Height + (int)m_gap, (int)size.Width, (int)size.Height);
                }
                else r = new Rectangle(r.Left, r.Top + r.Height, 24, 19);
                // Draws a small hash mark glyph. The cast requires EFDC_Grid and RadialGrid layers
                // to also be CurvilinearGrid instances; otherwise it throws InvalidCastException.
                if (lyr is CurvilinearGrid || lyr is EFDC_Grid || lyr is RadialGrid)
                {
                    CurvilinearGrid ctr = (CurvilinearGrid)lyr;
                    Pen p1 = new Pen(ctr.LineStyle.Color, 1.5F);
                    // With a row height of 15, dy is 5: horizontal lines run from Left+3 to
                    // Left+16 at Top+5 and Bottom-5, and vertical lines sit at Left+7 and Left+12
                    // from Top+4 to Bottom-4.
                    int dy = r.Height / 3;
                    int x1 = r.Left + 3, y1 = r.Top + dy, x2 = r.Left + 3 * dy + 1, y2 = r.Bottom - dy;
                    g.DrawLine(p1, x1, y1, x2, y1); g.DrawLine(p1, x1, y2, x2, y2);
                    x1 = r.Left + 2 + dy;
                    y1 = r.Top + 4;
                    x2 = r.Left + 2 + 2 * dy;
                    y2 = r.Bottom - 4;
                    g.DrawLine(p1, x1, y1, x1, y2);
                    g.DrawLine(p1, x2, y1, x2, y2);
                    // The name starts 18 pixels right of the second vertical line, inside a box
                    // m_width wide.
                    Rectangle r1 = new Rectangle(x2 + 18, r.Top + 2, (int)m_width, r.Height);
                    g.DrawString(s, f, new SolidBrush(Color.Black), r1);
                }
                else if (lyr is SplineLayer)
                {
                    // Two opposite half arcs form a small S-shaped wave in the layer's line color
                    // and width.
                    SplineLayer splinelyr = (SplineLayer)lyr;
                    Pen p1 = new Pen(splinelyr.LineStyle.Color, splinelyr.LineStyle.Width);
                    // Each arc is 2*dy across with dy a quarter of the row height; the first arc
                    // is shifted down a pixel and the second up a pixel.
                    int dy = r.Height / 4;
                    x = r.Left + (int)m_gap;
                    y = (r.Top + r.Bottom) / 2;
                    g.DrawArc(p1, x, y - dy + 1, 2 * dy, 2 * dy, 180, 180);
                    g.DrawArc(p1, x + 2 * dy, y - dy - 1, 2 * dy, 2 * dy, 0, 180);
                    // The text starts 10 pixels after the two arcs, whose combined width is 4*dy.
                    int dx = (int)x + 2 * dy * 2 + 10;
                    Rectangle r1 = new Rectangle(dx, r.Top + 2, (int)m_width, r.Height);
                    g.DrawString(s, f, new SolidBrush(Color.Black), r1);
                }
                else if (lyr is ScatterLayer)
                {
                    // Helpers draw at their own y, so it is set from this row's top plus a gap to
                    // place them on this row.
                    y = r.Top + m_gap;
                    ScatterLayer scatterlayer = (ScatterLayer)obj;
                    // Gradient styles draw a min/bar/max row, Color draws a point swatch, and
                    // other styles draw nothing for the layer.
                    if (scatterlayer.ShadingStyle == ShadingStyle.NodeGradient || scatterlayer.ShadingStyle == ShadingStyle.FaceGradient)
                    {
                        DrawColorRamp(g, brush, scatterlayer, ref y);
                    }
                    else if (scatterlayer.ShadingStyle == ShadingStyle.Color)
                    {
                        DrawScatter(g, brush, (ScatterLayer)obj, ref y);
                    }
                }
                else if (lyr is DemLayer)
                {
                    // Places the Dem helper on this row in the same way as the scatter branch.
                    y = r.Top + m_gap;
                    DrawDemLayer(g, brush, (DemLayer)lyr, ref y);
                }
                else if (lyr is GeoImageLayer || lyr is TinLayer || lyr is RasterLayer ||
                         lyr is TileLayer || lyr is TransectLayer)
                {
                    // Image-type rows show a silver tile 3*dy wide, overlaid with an icon from
                    // imageList2 chosen by index; a layer that matches none of the inner types
                    // keeps the plain silver tile.
                    int dy = r.Height / 3;
                    int x1 = r.Left + (int)m_gap, y1 = r.Top + (int)m_gap;
                    RectangleF r1 = new RectangleF(x1, y1, 3 * dy, r.Height - 4);
                    g.FillRectangle(Brushes.Silver, r1);
                    if (imageList2 != null)
                    {
                        if (lyr is TileLayer)
                        {
                            // Index 0 has the key "Globe.png" in InitializeComponent; the indices
                            // below map to "TIN.png" (3), "BMP.png" (1), "GEO.png" (4) and
                            // "CRS94.png" (6).
                            g.DrawImage(imageList2.Images[0], r1);
                        }
                        else if (lyr is TinLayer)
                        {
                            g.DrawImage(imageList2.Images[3], r1);
                        }
                        else if (lyr is RasterLayer)
                        {
                            g.DrawImage(imageList2.Images[1], r1);
                        }
                        else if (lyr is GeoImageLayer)
                        {
                            g.DrawImage(imageList2.Images[4], r1);
                        }
                        else if (lyr is TransectLayer)
                        {
                            g.DrawImage(imageList2.Images[6], r1);
                        }
                    }
                    // The name starts 10 pixels after the tile.
                    int dx = x1 + 3 * dy + 10;
                    Rectangle r3 = new Rectangle(dx, r.Top + (int)m_gap, (int)m_width, r.Height);
                    g.DrawString(s, f, new SolidBrush(Color.Black), r3);
                }
                else if (lyr is CVL_Grid)
                {
                    // This and the following helper branches draw at the running y as it is,
                    // without resetting it from r.
                    DrawCVLGrid(g, brush, (CVL_Grid)lyr, ref y);
                }
                else if (lyr is EE_Vector2D)
                {
                    EE_Vector2D vectorlyr = (EE_Vector2D)lyr;
                    // LegendType 0 draws a scale arrow; any other value draws a color bar, and the
                    // cast to EFDC_Layer selects the EFDC_Layer overload of DrawColorRamp.
                    if (vectorlyr.LegendType == 0)
                    {
                        DrawVector(g, brush, vectorlyr, ref y);
                    }
                    else
                    {
                        DrawColorRamp(g, brush, (EFDC_Layer)vectorlyr, ref y);
                    }
                }
                else if (lyr is BoundaryLayer)
                {
                    DrawLine(g, brush, (BoundaryLayer)lyr, ref y);
                }
                else if (lyr is ConnectionLayer)
                {
                    ConnectionLayer connectionlyr = (ConnectionLayer)lyr;
                    // Writes into the layer's LineStyle before drawing: the east-west style when
                    // the grid has no NS entries and at least one EW entry, the north-south style
                    // otherwise.
                    connectionlyr.LineStyle = connectionlyr.Model.Grid.NS.Count < 1 && connectionlyr.Model.Grid.EW.Count > 0 ? connectionlyr.StyleEW : connectionlyr.StyleNS;
                    DrawLine(g, brush, connectionlyr, ref y);
                }
                else if (lyr is MaskLayer)
                {
                    DrawMarks(g, brush, (MaskLayer)lyr, ref y);
                }
                else if (lyr is GridLayer)
                {
                    DrawLine(g, brush, (GridLayer)lyr, ref y);
                }
                else if (lyr is OverlayLayer)
                {
                    DrawOverlay(g, brush, (OverlayLayer)lyr, ref y);
                }
                else if (lyr is GraticuleLayer)
                {
                    DrawLine(g, brush, (GraticuleLayer)lyr, ref y);
                }
                else if (lyr is ADCPLayer)
                {
                    DrawADCP(g, brush, (ADCPLayer)lyr, ref y);
                }
                else if (lyr is MHKLayer)
                {
                    DrawSymbol(g, brush, lyr as MHKLayer, ref y);
                }
                else if (lyr != null)
                {
                    // Fallback for any other layer: a short line in the layer's color, width and
                    // dash style, as long as the row is tall, followed by the name.
                    Pen p = new Pen(lyr.LineStyle.Color, lyr.LineStyle.Width);
                    p.DashStyle = lyr.LineStyle.DashStyle;
                    x = r.Left + 2;
                    y = (r.Top + r.Bottom) / 2;
                    g.DrawLine(p, x, y, x + r.Height, y);
                    int dx = (int)x + r.Height + 10;
                    Rectangle r1 = new Rectangle(dx, r.Top + 2, (int)m_width, r.Height);
                    g.DrawString(s, f, new SolidBrush(Color.Black), r1);
                }
            }
            //draw vertical scale
            if (m_viewer is View3D)
            {
                VertScaleAnnotation(g, brush, ref y);
            }
            //Set the border for the legend.
            m_border.Width = 1;
            g.DrawRectangle(m_border, m_rect.Left, m_rect.Top, m_rect.Width - m_border.Width, m_rect.Height - m_border.Width);
        }

        /// <summary>
        /// Annotate on legend the vertical exaggeration of Viewer.
        /// </summary>
        private void VertScaleAnnotation(Graphics g, Brush brush, ref float y)
        {
            SizeF size;
            float x;
            // The text uses the viewer's VerticalExaggeration formatted with the default number
            // format.
            string ve = string.Format("Vertical Exaggeration: {0}", m_viewer.VerticalExaggeration);
            size = g.MeasureString(ve, m_fontText);
            // Starts at the bar column rather than the label column.
            x = m_padding + itemWidth[0] + m_gap;
            g.DrawString(ve, m_fontText, brush, x, y);
            y = y + m_gap + size.Height;
        }

        /// <summary>
        /// A CVL grid row shows either F2 min/max labels around a color bar (ShowGridValue) or a
        /// line in the grid's line style (ShowGridLine), and then always the name. The row advance
        /// uses the last measured size: the max label in the value mode and the name otherwise.
        /// </summary>
        private void DrawCVLGrid(Graphics g, Brush brush, CVL_Grid lyr, ref float y)
        {
            if (!lyr.IsVisible || !lyr.IsLegendOn) return;
            SizeF size = g.MeasureString(lyr.Name, m_fontText);
            float x;
            if (lyr.ShowGridValue)
            {
                string min = lyr.ColorRamp.MinValue.ToString("F2");
                string max = lyr.ColorRamp.MaxValue.ToString("F2");
                size = g.MeasureString(min, m_fontText);
                // Right-aligns the min label in the first column; with itemWidth[0] 40, a label 30
                // wide, padding 2 and gap 2, x is 2+10+2 = 14.
                x = m_padding + (itemWidth[0] - size.Width) + m_gap;
                g.DrawString(min, m_fontText, brush, x, y);
                x = m_padding + itemWidth[0] + m_gap;
                Rectangle r = new Rectangle((int)x, (int)y, (int)m_colorrangeWidth, (int)size.Height);
                PointF pt1 = new PointF(x, y + size.Height / 2);
                PointF pt2 = new PointF(x + m_colorrangeWidth, y + size.Height / 2);
                // Non-single ramps get a left-to-right gradient across the bar; a single-color
                // ramp fills it solid.
                if (lyr.ColorRamp.Type != ColorFillStyle.Single)
                {
                    Brush b = lyr.ColorRamp.LinearBrush(pt1, pt2);
                    g.FillRectangle(b, r);
                }
                else
                {
                    Brush b = new SolidBrush(lyr.ColorRamp.SingleColor);
                    g.FillRectangle(b, r);
                }
                size = g.MeasureString(max, m_fontText);
                // The max label is left-aligned just after the bar.
                x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap;
                g.DrawString(max, m_fontText, brush, x, y);
            }
            else if (lyr.ShowGridLine)
            {
                x = m_padding + itemWidth[0] + m_gap;
                g.DrawLine(lyr.LineStyle, new Point((int)x, (int)(y + size.Height / 2)), new Point((int)(x + m_colorrangeWidth), (int)(y + size.Height / 2)));
            }
            // The name always starts in the fourth column, whichever of the two modes drew the
            // swatch.
            x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
            g.DrawString(lyr.Name, m_fontText, brush, x, y);
            y = y + m_gap + size.Height;
        }

        /// <summary>
        /// Draws the legend for a particle tracking layer. The count parameter in options -999, 0
        /// or 5 takes the second branch, which draws drifter traces and symbols; everything else
        /// draws a min/bar/max row. Option 4 with a time-based release first draws one color row
        /// per drifter group and returns.
        /// </summary>
        private void DrawLPT(Graphics g, Brush brush, LPTLayer lyr, ref float y)
        {
            if (!lyr.IsVisible || !lyr.IsLegendOn) return;
            SizeF size; float x;
            ColorRamp ramp = lyr.ColorRamp;
            Parameter pmt = lyr.Parameter;
            Rectangle r;
            string vmin, vmax;
            Brush b;
            string fm = lyr.Format, s = lyr.Name;
            // The first branch is taken for any parameter other than LPT_Count, or for LPT_Count
            // when LayerOption is not -999, 0 or 5.
            if (pmt.ID != Common.Enums.Parameters.LPT_Count || (lyr.LayerOption != -999 && lyr.LayerOption != 0 && lyr.LayerOption != 5))
            {
                // One row per drifter group. With an auto ramp each group's labels are its
                // DayStart and DayEnd; otherwise every group shows the ramp's min and max.
                if (lyr.LayerOption == 4 && lyr.UseTimeRelease)
                {
                    int count = lyr.DrifterGroup.Count;
                    s = "";
                    for (int n = 0; n < count; n++)
                    {
                        vmin = !ramp.IsAuto ? ramp.MinValue.ToString(fm) : lyr.DrifterGroup[n].DayStart.ToString(fm);
                        vmax = !ramp.IsAuto ? ramp.MaxValue.ToString(fm) : lyr.DrifterGroup[n].DayEnd.ToString(fm);
                        size = g.MeasureString(vmin, m_fontText);
                        // Unlike the other helpers, these min labels are right-aligned without the
                        // extra gap after the padding.
                        x = m_padding + (itemWidth[0] - size.Width);
                        g.DrawString(vmin, m_fontText, brush, x, y);
                        x = m_padding + itemWidth[0] + m_gap;
                        r = new Rectangle((int)x, (int)y, (int)m_colorrangeWidth, (int)size.Height);
                        b = ramp.LinearBrush(r);
                        g.FillRectangle(b, r);
                        size = g.MeasureString(vmax, m_fontText);
                        // The max label is right-aligned within the second column.
                        x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + (itemWidth[1] - size.Width);
                        g.DrawString(vmax, m_fontText, brush, x, y);
                        s = string.Format("{0}", lyr.DrifterGroup[n].ID);
                        if (lyr.LayerOption == 4)
                        {
                            if (lyr.UseTimeRelease) s += " [Date Released]";
                            else s += " [Elapsed Time]";
                        }
                        else if (lyr.TimeOption == 1)
                        {
                            s += ", Track: Last " + lyr.TimeLen.ToString() + " hrs";
                        }
                        else if (lyr.TimeOption == 3)
                        {
                            s += ", Track: To Current Time";
                        }
                        else if (lyr.TimeOption == 0)
                        {
                            s = s ?? "";
                        }
                        else if (lyr.TimeOption == 2)
                        {
                            s += "Entire Track";
                        }
                        size = g.MeasureString(s, m_fontText);
                        x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
                        g.DrawString(s, m_fontText, brush, x, y);
                        y = y + m_gap + size.Height;
                    }
                    // The per-group rows replace the single summary row below.
                    return;
                }
                // Auto-scaled views label the bar with the visible range MinView/MaxView,
                // otherwise with the layer's Min/Max, both converted through the parameter's
                // DisplayValue.
                if (lyr.IsAutoScaleView)
                {
                    vmin = pmt.DisplayValue(lyr.MinView).ToString(fm);
                    vmax = pmt.DisplayValue(lyr.MaxView).ToString(fm);
                }
                else
                {
                    vmin = pmt.DisplayValue(lyr.Min).ToString(fm);
                    vmax = pmt.DisplayValue(lyr.Max).ToString(fm);
                }
                size = g.MeasureString(vmin, m_fontText);
                x = m_padding + (itemWidth[0] - size.Width);
                g.DrawString(vmin, m_fontText, brush, x, y);
                x = m_padding + itemWidth[0] + m_gap;
                r = new Rectangle((int)x, (int)y, (int)m_colorrangeWidth, (int)size.Height);
                b = ramp.LinearBrush(r);
                g.FillRectangle(b, r);
                size = g.MeasureString(vmax, m_fontText);
                x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + (itemWidth[1] - size.Width);
                g.DrawString(vmax, m_fontText, brush, x, y);
                //draw legend text
                if (pmt.ID == Common.Enums.Parameters.LPT_Count)
                {
                    if (lyr.LayerOption == 1)
                    {
                        s = "Particles Colored by Elevation";
                    }
                    else if (lyr.LayerOption == 2)
                    {
                        s = "Particles Colored by Depth";
                    }
                    else if (lyr.LayerOption == 3)
                    {
                        s = "Particles Colored by Layer";
                    }
                    else if (lyr.LayerOption == 4)
                    {
                        if (lyr.UseTimeRelease) s += " [Date Released]";
                        else s += " [Elapsed Time]";
                    }
                    if (lyr.TimeOption == 1)
                    {
                        s += ", Track: Last " + lyr.TimeLen.ToString() + " hrs";
                    }
                    else if (lyr.TimeOption == 3)
                    {
                        s += ", Track: To Current Time";
                    }
                    else if (lyr.TimeOption == 0)
                    {
                        s = s ?? "";
                    }
                    else if (lyr.TimeOption == 2)
                    {
                        s += "Entire Track";
                    }
                }
                else
                {
                    // Other parameters show the layer name followed by the units text from
                    // DisplayUnits.AsPrefix when units are set.
                    s = (pmt.DisplayUnits != null) ? (lyr.Name + pmt.DisplayUnits.AsPrefix()) : lyr.Name;
                }
                size = g.MeasureString(s, m_fontText);
                x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
                g.DrawString(s, m_fontText, brush, x, y);
                y = y + m_gap + size.Height;
            }
            else
            {
                // The max label is only measured to get a row height; nothing in this branch
                // prints it.
                vmax = ramp.MaxValue.ToString(fm);
                size = g.MeasureString(vmax, m_fontText);
                int groups = 1;
                // Option 5 draws one row per drifter group and skips hidden groups; otherwise a
                // single row uses group 0, so DrifterGroup needs at least one entry.
                if (lyr.LayerOption == 5) groups = lyr.DrifterGroup.Count;
                s = "";
                for (int n = 0; n < groups; n++)
                {
                    if (lyr.LayerOption == 5 && !lyr.DrifterGroup[n].IsVisible) continue;
                    x = m_padding + itemWidth[0] + m_gap;
                    if (!string.IsNullOrEmpty(lyr.DrifterGroup[n].ID))
                    {
                        // The trace line runs from two gaps inside the bar to its right end, and
                        // only for groups with a non-empty ID.
                        g.DrawLine(lyr.DrifterGroup[n].DrifterTrace, x + 2 * m_gap, y + size.Height / 2, x + m_colorrangeWidth, y + size.Height / 2);
                    }
                    // The initial-position symbol goes at the left end of the trace and the group
                    // symbol at the right end, both 8 in size. NoSymStyle forces circles whose
                    // outline matches the fill.
                    if (lyr.ShowIP)
                    {
                        SymbolObject symbolIC = new SymbolObject();
                        symbolIC.GetProperties(lyr.DrifterGroup[n].SymbolIC);
                        symbolIC.Size = 8;
                        if (lyr.NoSymStyle)
                        {
                            symbolIC.Style = SymbolStyle.Circle;
                            symbolIC.Outline.Color = symbolIC.FillColor;
                        }
                        // The check reads the group's own symbol style, so a None style suppresses
                        // drawing even when NoSymStyle would turn it into a circle.
                        if (lyr.DrifterGroup[n].SymbolIC.Style != SymbolStyle.None)
                        {
                            symbolIC.DrawGDI(g, x + 2 * m_gap, y + size.Height / 2);
                        }
                    }
                    SymbolObject symbol = new SymbolObject();
                    symbol.GetProperties(lyr.DrifterGroup[n].Symbol);
                    symbol.Size = 8;
                    if (lyr.NoSymStyle)
                    {
                        symbol.Style = SymbolStyle.Circle;
                        symbol.Outline.Color = symbol.FillColor;
                    }
                    if (lyr.DrifterGroup[n].Symbol.Style != SymbolStyle.None)
                    {
                        symbol.DrawGDI(g, x + m_colorrangeWidth, y + size.Height / 2);
                    }
                    // Option 5 labels each row with the group ID; other options use the layer name
                    // or a fixed particles phrase chosen by TimeOption.
                    if (lyr.LayerOption == 5)
                    {
                        s = lyr.DrifterGroup[n].ID;
                    }
                    else
                    {
                        s = lyr.Name;
                        if (lyr.LayerOption == 4)
                        {
                            if (lyr.UseTimeRelease) s += " [Date Released]";
                            else s += " [Elapsed Time]";
                        }
                        else if (lyr.TimeOption == 1)
                        {
                            s = "Particles: Last " + lyr.TimeLen.ToString() + " hrs";
                        }
                        else if (lyr.TimeOption == 3)
                        {
                            s = "Particles: To Current Time";
                        }
                        else if (lyr.TimeOption == 0)
                        {
                            s = "Particles: Current Time";
                        }
                        else if (lyr.TimeOption == 2)
                        {
                            s = "Entire Track";
                        }
                    }
                    size = g.MeasureString(s, m_fontText);
                    x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
                    g.DrawString(s, m_fontText, brush, x, y);
                    // These rows advance by half the padding instead of a gap, so they pack more
                    // tightly than other rows.
                    y = y + m_padding / 2 + size.Height;
                }
            }
        }

        /// <summary>
        /// A ".shp" file, compared case-insensitively, picks its swatch from ShapeFileType: 0 gives
        /// a marker over a line, 2 a marker only, anything else a line only. Other files use the
        /// layer's IsShowMarkers and IsShowLines flags.
        /// </summary>
        private void DrawOverlay(Graphics g, Brush brush, OverlayLayer lyr, ref float y)
        {
            if (!lyr.IsVisible || !lyr.IsLegendOn) return;
            SizeF size;
            float x;
            string ext = Path.GetExtension(lyr.FileName).ToLower();
            if (ext == ".shp")
            {
                size = g.MeasureString(lyr.Name, m_fontText);
                int ptype = lyr.ShapeFileType();
                x = m_padding + itemWidth[0] + m_gap;
                if (ptype == 0)
                {
                    // The marker is centered on the bar, at half its width and half the text
                    // height.
                    lyr.MarkerStyle.DrawGDI(g, x + m_colorrangeWidth / 2, y + size.Height / 2);
                    g.DrawLine(lyr.LineStyle, new Point((int)x, (int)(y + size.Height / 2)), new Point((int)(x + m_colorrangeWidth), (int)(y + size.Height / 2)));
                }
                else if (ptype == 2)
                {
                    lyr.MarkerStyle.DrawGDI(g, x + m_colorrangeWidth / 2, y + size.Height / 2);
                }
                else
                {
                    g.DrawLine(lyr.LineStyle, new Point((int)x, (int)(y + size.Height / 2)), new Point((int)(x + m_colorrangeWidth), (int)(y + size.Height / 2)));
                }
                // Both branches put the name in the fourth column and advance by the name height
                // plus a gap.
                x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
                g.DrawString(lyr.Name, m_fontText, brush, x, y);
                y = y + m_gap + size.Height;
            }
            else
            {
                size = g.MeasureString(lyr.Name, m_fontText);
                x = m_padding + itemWidth[0] + m_gap;
                if (lyr.IsShowMarkers)
                {
                    lyr.MarkerStyle.DrawGDI(g, x + m_colorrangeWidth / 2, y + size.Height / 2);
                }
                if (lyr.IsShowLines)
                {
                    g.DrawLine(lyr.LineStyle, new Point((int)x, (int)(y + size.Height / 2)), new Point((int)(x + m_colorrangeWidth), (int)(y + size.Height / 2)));
                }
                x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
                g.DrawString(lyr.Name, m_fontText, brush, x, y);
                y = y + m_gap + size.Height;
            }
        }

        /// <summary>
        /// Fills a square of the layer's point size in ColorPoint. Its top-left corner sits at the
        /// middle of the bar, so the square extends right and down from the center.
        /// </summary>
        private void DrawScatter(Graphics g, Brush brush, ScatterLayer lyr, ref float y)
        {
            if (!lyr.IsVisible || !lyr.IsLegendOn) return;
            SizeF size = g.MeasureString(lyr.Name, m_fontText);
            float x = m_padding + itemWidth[0] + m_gap;
            var pen = new SolidBrush(lyr.ColorPoint);
            g.FillRectangle(pen, x + m_colorrangeWidth / 2, y + size.Height / 2, lyr.Size, lyr.Size);
            x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
            g.DrawString(lyr.Name, m_fontText, brush, x, y);
            y = y + m_gap + size.Height;
        }

        /// <summary>
        /// When markers are visible, draws the layer's symbol centered on the bar, with the fill
        /// color reused as the outline; the name is drawn either way.
        /// </summary>
        private void DrawSymbol(Graphics g, Brush brush, EFDC_Layer lyr, ref float y)
        {
            if (!lyr.IsVisible || !lyr.IsLegendOn) return;
            SizeF size = g.MeasureString(lyr.Name, m_fontText);
            float x;
            if (lyr.IsMarkerVisible)
            {
                x = m_padding + itemWidth[0] + m_gap;
                SymbolObject symbol = new SymbolObject(lyr.Symbol.Style, lyr.Symbol.FillColor);
                symbol.Outline.Color = lyr.Symbol.FillColor;
                symbol.DrawGDI(g, x + m_colorrangeWidth / 2, y + size.Height / 2);
            }
            x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
            g.DrawString(lyr.Name, m_fontText, brush, x, y);
            y = y + m_gap + size.Height;
        }

        /// <summary>
        /// An ADCP row shows an optional 10-pixel vertical tick in the transect style, an arrow
        /// across the bar, and the speed that the bar length represents. With a bar of 96 and Scale
        /// 48 the label is 2 in LabelFormat followed by " (m/s)"; a Scale below 1e-9 shows 1.
        /// </summary>
        private void DrawADCP(Graphics g, Brush brush, ADCPLayer lyr, ref float y)
        {
            if (!lyr.IsVisible || !lyr.IsLegendOn) return;
            SizeF size = g.MeasureString(lyr.Name, m_fontText);
            float x = m_padding + itemWidth[0] + m_gap;
            PointF p1 = new PointF(x, y + size.Height / 2 - 5);
            PointF p2 = new PointF(x, y + size.Height / 2 + 5);
            if (lyr.ShowTransect)
            {
                g.DrawLine(lyr.TransetStyle, p1, p2);
            }
            p1 = new PointF(x, y + size.Height / 2);
            p2 = new PointF(x + m_colorrangeWidth, y + size.Height / 2);
            lyr.DrawArrow(g, p1, p2);
            // The tiny-scale guard avoids dividing by zero or by a near-zero scale.
            float s = lyr.Scale < 0.000000001 ? 1 : m_colorrangeWidth / lyr.Scale;
            string ss = s.ToString(lyr.LabelFormat) + " (m/s)";
            size = g.MeasureString(ss, m_fontText);
            // The speed label goes in the max column and the name in the fourth column.
            x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap;
            g.DrawString(ss, m_fontText, brush, x, y);
            x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
            g.DrawString(lyr.Name, m_fontText, brush, x, y);
            y = y + m_gap + size.Height;
        }

        /// <summary>
        /// A vector row draws an arrow the length of the bar and labels it with the layer's
        /// ScaleFormat text for that length.
        /// </summary>
        private void DrawVector(Graphics g, Brush brush, EE_Vector2D lyr, ref float y)
        {
            if (!lyr.IsVisible || !lyr.IsLegendOn) return;
            SizeF size = g.MeasureString(lyr.Name, m_fontText);
            float x = m_padding + itemWidth[0] + m_gap;
            // Coordinates are truncated to whole pixels before the arrow is drawn.
            lyr.DrawArrow(g, new PointF((int)x, (int)(y + size.Height / 2)), new PointF((int)(x + m_colorrangeWidth), (int)(y + size.Height / 2)), true);
            string str = lyr.ScaleFormat(m_colorrangeWidth);
            size = g.MeasureString(str, m_fontText);
            x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap;
            g.DrawString(str, m_fontText, brush, x, y);
            x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
            g.DrawString(lyr.Name, m_fontText, brush, x, y);
            y = y + m_gap + size.Height;
        }

        /// <summary>
        /// A mask layer can produce two rows: one for full masks in LineStyle and one named with "
        /// (Partially)" for partial masks in BlockLine, each advancing y.
        /// </summary>
        private void DrawMarks(Graphics g, Brush brush, MaskLayer lyr, ref float y, bool showline = true)
        {
            if (!lyr.IsVisible || !lyr.IsLegendOn) return;
            SizeF size; float x;
            if (lyr.HasMask(false))
            {
                // The name is trimmed for both measuring and drawing, so stray spaces do not shift
                // the row.
                size = g.MeasureString(lyr.Name.Trim(), m_fontText);
                x = m_padding + itemWidth[0] + m_gap;
                if (showline) g.DrawLine(lyr.LineStyle, new Point((int)x, (int)(y + size.Height / 2)), new Point((int)(x + m_colorrangeWidth), (int)(y + size.Height / 2)));
                x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
                g.DrawString(lyr.Name.Trim(), m_fontText, brush, x, y);
                y = y + m_gap + size.Height;
            }
            if (lyr.HasMask(true))
            {
                string str = lyr.Name.Trim() + " (Partially)";
                size = g.MeasureString(str, m_fontText);
                x = m_padding + itemWidth[0] + m_gap;
                if (showline) g.DrawLine(lyr.BlockLine, new Point((int)x, (int)(y + size.Height / 2)), new Point((int)(x + m_colorrangeWidth), (int)(y + size.Height / 2)));
                x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
                g.DrawString(str, m_fontText, brush, x, y);
                y = y + m_gap + size.Height;
            }
        }

        /// <summary>
        /// Draws a line swatch in the layer's line style and then the name. Layers with a null or
        /// empty name get no row and leave y unchanged.
        /// </summary>
        private void DrawLine(Graphics g, Brush brush, Layer lyr, ref float y, bool showline = true)
        {
            if (!lyr.IsVisible || !lyr.IsLegendOn) return;
            if (string.IsNullOrEmpty(lyr.Name)) return;
            SizeF size = g.MeasureString(lyr.Name, m_fontText);
            float x = m_padding + itemWidth[0] + m_gap;
            if (showline) g.DrawLine(lyr.LineStyle, new Point((int)x, (int)(y + size.Height / 2)), new Point((int)(x + m_colorrangeWidth), (int)(y + size.Height / 2)));
            x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
            g.DrawString(lyr.Name, m_fontText, brush, x, y);
            y = y + m_gap + size.Height;
        }

        /// <summary>
        /// Gradient scatter rows use four-decimal labels with min on the left and max on the right,
        /// the same strings UpdateSize4ColorRamp measured.
        /// </summary>
        private void DrawColorRamp(Graphics g, Brush brush, ScatterLayer lyr, ref float y)
        {
            if (!lyr.IsVisible || !lyr.IsLegendOn) return;
            string vmin, vmax;
            SizeF size;
            float x;
            Rectangle r;
            ColorRamp ramp = lyr.ColorRamp;
            string cformat = "F4";
            vmin = ramp.MinValue.ToString(cformat);
            vmax = ramp.MaxValue.ToString(cformat);
            size = g.MeasureString(vmin, m_fontText);
            x = m_padding + (itemWidth[0] - size.Width) + m_gap;
            g.DrawString(vmin, m_fontText, brush, x, y);
            x = m_padding + itemWidth[0] + m_gap;
            r = new Rectangle((int)x, (int)y, (int)m_colorrangeWidth, (int)size.Height);
            PointF pmin = new PointF(x, y + size.Height / 2), pmax = new PointF(x + m_colorrangeWidth, y + size.Height / 2);
            if (ramp.Type != ColorFillStyle.Single)
            {
                // The gradient runs max to min only when the ramp is reversed and the legend is
                // not; in every other combination it runs min to max from left to right.
                Brush b = (!ramp.IsReverseLegend && ramp.IsReverse ? ramp.LinearBrush(pmax, pmin) : ramp.LinearBrush(pmin, pmax));
                g.FillRectangle(b, r);
            }
            else
            {
                Brush b = new SolidBrush(ramp.SingleColor);
                g.FillRectangle(b, r);
            }
            size = g.MeasureString(vmax, m_fontText);
            x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap;
            g.DrawString(vmax, m_fontText, brush, x, y);
            string name = lyr.Name;
            size = g.MeasureString(name, m_fontText);
            x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
            g.DrawString(name, m_fontText, brush, x, y);
            y = y + m_gap + size.Height;
        }

        /// <summary>
        /// Color bar row for EFDC layers. Nutrient limitation parameters show N and P, ramps at the
        /// float extremes show ±1e+32, EE_Volume layers show raw ramp values, and others show
        /// values converted by the parameter's DisplayValue, all in the layer's Format.
        /// IsReverseLegend swaps the two labels.
        /// </summary>
        private void DrawColorRamp(Graphics g, Brush brush, EFDC_Layer lyr, ref float y)
        {
            if (!lyr.IsVisible || !lyr.IsLegendOn) return;
            string vmin, vmax;
            SizeF size;
            float x;
            Rectangle r;
            ColorRamp ramp = lyr.ColorRamp;
            Parameter pmt = lyr.Parameter;
            // A layer without a parameter draws nothing and leaves y unchanged.
            if (pmt is null) return;
            bool isng = pmt.ID == Common.Enums.Parameters.WQ_LimNPC || pmt.ID == Common.Enums.Parameters.WQ_LimNPD || pmt.ID == Common.Enums.Parameters.WQ_LimNPG;
            if (isng)
            {
                vmin = "N"; vmax = "P";
            }
            else if (ramp.MinValue == float.MinValue || ramp.MaxValue == float.MaxValue)
            {
                vmin = "-1e+32"; vmax = "1e+32";
            }
            else
            {
                if (ramp.IsReverseLegend)
                {
                    if (lyr is EE_Volume)
                    {
                        vmin = ramp.MaxValue.ToString(lyr.Format);
                        vmax = ramp.MinValue.ToString(lyr.Format);
                    }
                    else
                    {
                        vmin = pmt.DisplayValue(ramp.MaxValue).ToString(lyr.Format);
                        vmax = pmt.DisplayValue(ramp.MinValue).ToString(lyr.Format);
                    }
                }
                else
                {
                    if (lyr is EE_Volume)
                    {
                        vmin = ramp.MinValue.ToString(lyr.Format);
                        vmax = ramp.MaxValue.ToString(lyr.Format);
                    }
                    else
                    {
                        vmin = pmt.DisplayValue(ramp.MinValue).ToString(lyr.Format);
                        vmax = pmt.DisplayValue(ramp.MaxValue).ToString(lyr.Format);
                    }
                }
            }
            size = g.MeasureString(vmin, m_fontText);
            x = m_padding + (itemWidth[0] - size.Width) + m_gap;
            g.DrawString(vmin, m_fontText, brush, x, y);
            x = m_padding + itemWidth[0] + m_gap;
            r = new Rectangle((int)x, (int)y, (int)m_colorrangeWidth, (int)size.Height);
            PointF pmin = new PointF(x, y + size.Height / 2), pmax = new PointF(x + m_colorrangeWidth, y + size.Height / 2);
            if (ramp.Type != ColorFillStyle.Single)
            {

                // The same direction rule as in the scatter overload: reversed only when IsReverse
                // is set without IsReverseLegend.
                Brush b = (!ramp.IsReverseLegend && ramp.IsReverse ? ramp.LinearBrush(pmax, pmin) : ramp.LinearBrush(pmin, pmax));
                g.FillRectangle(b, r);
            }
            else
            {
                Brush b = new SolidBrush(ramp.SingleColor);
                g.FillRectangle(b, r);
            }
            size = g.MeasureString(vmax, m_fontText);
            x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap;
            g.DrawString(vmax, m_fontText, brush, x, y);
            string name = lyr.NameWithUnits;
            // Chlorophyll with a nonzero WQ option shows the bare name instead of the name with
            // units.
            if (pmt.ID == Common.Enums.Parameters.WQ_Chla && lyr.WQOption != 0)
            {
                name = lyr.Name;
            }
            size = g.MeasureString(name, m_fontText);
            x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
            g.DrawString(name, m_fontText, brush, x, y);
            y = y + m_gap + size.Height;
        }

        /// <summary>
        /// Dem rows follow the same pattern as the EFDC overload, without a parameter conversion:
        /// labels in LabelFormat, swapped when IsReverseLegend, and the gradient reversed under the
        /// same rule.
        /// </summary>
        private void DrawDemLayer(Graphics g, Brush brush, DemLayer lyr, ref float y)
        {
            if (!lyr.IsVisible || !lyr.IsLegendOn) return;
            string vmin, vmax;
            SizeF size;
            float x;
            Rectangle r;
            ColorRamp ramp = lyr.ColorRamp;
            if (ramp.IsReverseLegend)
            {
                vmin = ramp.MaxValue.ToString(lyr.LabelFormat);
                vmax = ramp.MinValue.ToString(lyr.LabelFormat);
            }
            else
            {
                vmin = ramp.MinValue.ToString(lyr.LabelFormat);
                vmax = ramp.MaxValue.ToString(lyr.LabelFormat);
            }
            size = g.MeasureString(vmin, m_fontText);
            x = m_padding + (itemWidth[0] - size.Width) + m_gap;
            g.DrawString(vmin, m_fontText, brush, x, y);
            x = m_padding + itemWidth[0] + m_gap;
            r = new Rectangle((int)x, (int)y, (int)m_colorrangeWidth, (int)size.Height);
            PointF pmin = new PointF(x, y + size.Height / 2), pmax = new PointF(x + m_colorrangeWidth, y + size.Height / 2);
            if (ramp.Type != ColorFillStyle.Single)
            {
                Brush b = (!ramp.IsReverseLegend && ramp.IsReverse ? ramp.LinearBrush(pmax, pmin) : ramp.LinearBrush(pmin, pmax));
                g.FillRectangle(b, r);
            }
            else
            {
                Brush b = new SolidBrush(ramp.SingleColor);
                g.FillRectangle(b, r);
            }
            size = g.MeasureString(vmax, m_fontText);
            x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap;
            g.DrawString(vmax, m_fontText, brush, x, y);
            string name = lyr.Name;
            size = g.MeasureString(name, m_fontText);
            x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
            g.DrawString(name, m_fontText, brush, x, y);
            y = y + m_gap + size.Height;
        }

        // write this dialog and its settings into an inifile

        public void WriteIniFile(string fileName, string Section)
        {
            // These values are declared outside the loop, so a layer that matches no branch, or
            // one that is hidden or has its legend off, writes the values left by the previous
            // layer. For example, after a visible surface with min 0 and max 10, a following plain
            // layer also writes 0 and 10.
            float min1 = 0f, max1 = 0f;
            bool vis1 = false, legend1 = false;
            double scale = 0;
            string name1 = "";
            using (IniFile fi = new IniFile(fileName))
            {
                fi.WriteString(Section, "Title", m_title);
                fi.WriteString(Section, "Time", m_time);
                // Every list entry gets a key group, including non-Layer entries.
                for (int i = 0; i < m_layers.Count; i++)
                {
                    object obj = m_layers[i];
                    if (obj is EE_Surface)
                    {
                        EE_Surface lyr = (EE_Surface)obj;
                        vis1 = lyr.IsVisible;
                        legend1 = lyr.IsLegendOn;
                        if (vis1 && legend1)
                        {
                            min1 = (float)lyr.ColorRamp.MinValue;
                            max1 = (float)lyr.ColorRamp.MaxValue;
                            name1 = lyr.Name;
                        }
                    }
                    else if (obj is EE_Vector2D)
                    {
                        EE_Vector2D lyr = (EE_Vector2D)obj;
                        vis1 = lyr.IsVisible;
                        legend1 = lyr.IsLegendOn;
                        if (vis1 && legend1)
                        {
                            scale = lyr.Scale;
                            name1 = lyr.Name;
                        }
                    }
                    else if (obj is EFDC_Layer)
                    {
                        EFDC_Layer lyr = (EFDC_Layer)obj;
                        vis1 = lyr.IsVisible;
                        legend1 = lyr.IsLegendOn;
                        if (vis1 && legend1)
                        {
                            name1 = lyr.Name;
                        }
                    }
                    // Key groups are numbered from 1, such as Layer_1.IsVisible and Layer_1.Name.
                    string sn = string.Format("Layer_{0}", i + 1);
                    fi.WriteBoolean(Section, sn + ".IsVisible", vis1);
                    fi.WriteBoolean(Section, sn + ".IsLegendOn", legend1);
                    fi.WriteDouble(Section, sn + ".Min", min1);
                    fi.WriteDouble(Section, sn + ".Max", max1);
                    fi.WriteDouble(Section, sn + ".Scale", scale);
                    fi.WriteString(Section, sn + ".Name", name1);
                }
            }
        }

        /// <summary>
        /// Writes one Prefix.Key=value line per setting. The per-layer keys come from locals that
        /// keep their defaults, so they are always written as False, 0 and an empty name; the text
        /// color, the three fonts and the border pen follow through IniFile's writers.
        /// </summary>
        public override void WriteIniFile(StreamWriter fo, string Prefix)
        {
            float min1 = 0f, max1 = 0f;
            bool vis1 = false, legend1 = false;
            double scale = 0;
            string name1 = "";
            fo.WriteLine(Prefix + ".Title={0}", m_title);
            fo.WriteLine(Prefix + ".Time={0}", m_time);
            fo.WriteLine(Prefix + ".ShowTime={0}", ShowTime);
            fo.WriteLine(Prefix + ".IsVisible={0}", vis1);
            fo.WriteLine(Prefix + ".IsLegendOn={0}", legend1);
            fo.WriteLine(Prefix + ".Min={0}", min1);
            fo.WriteLine(Prefix + ".Max={0}", max1);
            fo.WriteLine(Prefix + ".Scale={0}", scale);
            fo.WriteLine(Prefix + ".Name={0}", name1);
            IniFile.WriteColor(fo, Prefix + ".TextColor", m_textcolor);
            IniFile.WriteFont(fo, Prefix + ".FontHeader", m_fontHeader);
            IniFile.WriteFont(fo, Prefix + ".FontTime", m_fontTime);
            IniFile.WriteFont(fo, Prefix + ".FontText", m_fontText);
            IniFile.WritePen(fo, Prefix + ".Border", m_border);
        }

        /// <summary>
        /// Restores the title, time, ShowTime, text color, fonts and border written by the stream
        /// overload. Fonts are assigned to the fields directly, bypassing the setters, so no
        /// re-measure happens until the next paint calls UpdateSize.
        /// </summary>
        public override void ReadIniFile(IniFile fi, string Section, string Prefix)
        {
            float min1 = 0, max1 = 0;
            Boolean vis1 = false, legend1 = false;
            float scale = 1;
            string name1 = "";
            m_title = fi.ReadString(Section, Prefix + ".Title", "");
            m_time = fi.ReadString(Section, Prefix + ".Time", "");
            // A missing ShowTime key turns the time row on.
            ShowTime = fi.ReadBoolean(Section, Prefix + ".ShowTime", true);
            vis1 = fi.ReadBoolean(Section, Prefix + ".IsVisible", false);
            legend1 = fi.ReadBoolean(Section, Prefix + ".IsLegendOn", false);
            min1 = (float)fi.ReadDouble(Section, Prefix + ".Min", 0);
            max1 = (float)fi.ReadDouble(Section, Prefix + ".Max", 0);
            scale = (float)fi.ReadDouble(Section, Prefix + ".Scale", 0);
            m_textcolor = fi.ReadColor(Section, Prefix + ".TextColor", "");
            name1 = fi.ReadString(Section, Prefix + ".Name", "");
            m_fontHeader = fi.ReadFont(Section, Prefix + ".FontHeader");
            m_fontTime = fi.ReadFont(Section, Prefix + ".FontTime");
            m_fontText = fi.ReadFont(Section, Prefix + ".FontText");
            // The border pen is replaced by whatever ReadPen returns for the key, with null as the
            // given default.
            m_border = fi.ReadPen(Section, Prefix + ".Border", null);
        }

        #region Windows Form Design
        /// <summary>
        /// Icons for the image-type rows in Legend_Paint, looked up by position rather than by key.
        /// </summary>
        private ImageList imageList2;
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridLegend));
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // imageList2
            // 
            this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
            this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList2.Images.SetKeyName(0, "Globe.png");
            this.imageList2.Images.SetKeyName(1, "BMP.png");
            this.imageList2.Images.SetKeyName(2, "DEM.png");
            this.imageList2.Images.SetKeyName(3, "TIN.png");
            this.imageList2.Images.SetKeyName(4, "GEO.png");
            this.imageList2.Images.SetKeyName(5, "XYZ.png");
            this.imageList2.Images.SetKeyName(6, "CRS94.png");
            // 
            // GridLegend
            // 
            this.Name = "GridLegend";
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Opens the dialog service with the title "Legend Settings".
        /// </summary>
        private void menuSettings_Click(object sender, EventArgs e)
        {
            DialogService.Show("Legend Settings");
        }

        #endregion
    }
}
