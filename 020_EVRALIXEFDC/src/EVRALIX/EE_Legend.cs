/*
 * Builds and paints a floating map legend: a header, an optional time line, one row per visible
 * layer whose legend is on, and closing annotation lines. UpdateSize first measures every row with
 * the same fonts used for painting and records the widest text per column in itemWidth. It then
 * resizes the control through ApplyLayout. Legend_Paint walks the layers again and places each row
 * with that column layout, advancing a shared y offset by reference. The sizing dispatch and the
 * paint dispatch must agree on which rows a layer produces, or text is clipped or space is left
 * empty.
 */
using System;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.Controls;
using System.Drawing;
using EVRALIX.Common.Geometry;
using EVRALIX.EFDC.Parameter;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX
{
    public class EE_Legend : EvralixControl
    {
        /// <summary>
        /// Only stores the point in m_Pos. Nothing here moves the control, resizes it or repaints
        /// it when the value changes.
        /// </summary>
        public System.Drawing.PointF Position
        {
            get { return m_Pos; }
            set { m_Pos = value; }
        }

        /// <summary>
        /// When false, UpdateSize reserves no height for the time line and Legend_Paint does not
        /// draw it, even when m_time holds text.
        /// </summary>
        public bool ShowTime = true;
        /// <summary>
        /// m_width and m_height hold the last content size computed by UpdateSize, before padding
        /// and gaps are added. ApplyLayout then overwrites them with the rounded control size.
        /// </summary>
        public float m_width;
        public float m_height;
        /// <summary>
        /// Vertical spacing between rows, and horizontal spacing between the label columns and the
        /// swatch, in pixels.
        /// </summary>
        public float m_gap = 2.0f;
        /// <summary>
        /// Inner margin in pixels. Every row starts at this x, and UpdateSize adds it twice to the
        /// total width.
        /// </summary>
        public float m_padding = 4.0f;
        /// <summary>
        /// Starts at (100, 100) until the Position setter replaces it.
        /// </summary>
        protected PointF m_Pos = new System.Drawing.PointF(100, 100);
        /// <summary>
        /// Column widths shared by sizing and painting. Index 0 holds minimum labels, right-aligned
        /// left of the swatch. Index 1 holds maximum or scale labels right of the swatch. Index 2
        /// holds layer titles. Each entry only grows during one UpdateSize pass, so every row lines
        /// up on the widest entry.
        /// </summary>
        float[] itemWidth = new float[3];
        /// <summary>
        /// Background and border rectangle used by Legend_Paint. Only its width and height are set,
        /// by ApplyLayout, so it stays anchored at the control's origin.
        /// </summary>
        protected RectangleF m_rect;
        System.Drawing.Font m_fontHeader = new System.Drawing.Font(StringConstants.FontName, 10f);
        System.Drawing.Font m_fontTime = new System.Drawing.Font(StringConstants.FontName, 10f);
        protected System.Drawing.Font m_fontText = new System.Drawing.Font(StringConstants.FontName, 10f);
        /// <summary>
        /// Width of the swatch, arrow or line sample column. The constructor and UpdateSize replace
        /// this starting value with the horizontal DPI, so the sample is one inch of pixels wide,
        /// for example 96 at 96 DPI.
        /// </summary>
        protected float m_colorrangeWidth = 96;
        protected float m_colorrangeHeight = 20;

        /// <summary>
        /// Unlike the font properties, setting the pen neither recomputes the size nor repaints.
        /// </summary>
        public System.Drawing.Pen Border
        {
            get { return m_border; }
            set { m_border = value; }
        }
        /// <summary>
        /// A new font changes every measured string, so the setter measures the layout again before
        /// invalidating. That way the next paint uses column widths that match the new font.
        /// </summary>
        public System.Drawing.Font HeaderFont
        {
            get { return m_fontHeader; }
            set
            {
                m_fontHeader = value;
                UpdateSize();
                Invalidate();
            }
        }
        public System.Drawing.Font TimeFont
        {
            get { return m_fontTime; }
            set
            {
                m_fontTime = value;
                UpdateSize();
                Invalidate();
            }
        }
        public System.Drawing.Font TextFont
        {
            get { return m_fontText; }
            set
            {
                m_fontText = value;
                UpdateSize();
                Invalidate();
            }
        }
        protected Color m_textcolor = System.Drawing.Color.Black;
        protected Color m_bgcolor = System.Drawing.Color.White;
        protected System.Drawing.SizeF m_size;
        protected Pen m_border = new System.Drawing.Pen(System.Drawing.Color.Black, 1);
        protected Pen m_pen = new System.Drawing.Pen(System.Drawing.Color.Black, 1);
        protected Font m_caption = new System.Drawing.Font(StringConstants.FontName, 10.0F, System.Drawing.FontStyle.Regular);

        /// <summary>
        /// When set, Legend_Paint skips the background fill and draws the border and text in white.
        /// </summary>
        protected bool m_revert;

        protected EVRALIX.Common.Graphics.ColorRamp m_colorramp = new EVRALIX.Common.Graphics.ColorRamp();

        protected EFDC.Model m_model;
        protected EVRALIX.EFDC.EFDCLayerManager m_layers;
        protected EVRALIX.Common.OpenGL.Viewer m_viewer;

        /// <summary>
        /// An empty title means no header row is measured or drawn.
        /// </summary>
        protected string m_title = "";
        /// <summary>
        /// Holds the decorated time text built by Refresh, GetTime or ReadIniFile. An empty string
        /// suppresses the time row.
        /// </summary>
        string m_time = "";

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Data is stored and the size measured before the mouse and paint handlers are attached
        /// and the control is added to its parent. The one-inch swatch width taken from the primary
        /// screen is replaced again by the measuring Graphics' DpiX on the next UpdateSize.
        /// </summary>
        public EE_Legend(Control parent, EFDC.Model model, EFDC.EFDCLayerManager layers, string time, Common.OpenGL.Viewer viewer)
        {
            Refresh(model, layers, time, viewer);

            UpdateSize();

            Common.DpiType dpiType = new Common.DpiType();
            uint dpiX, dpiY;
            Common.ScreenExtensions.GetDpi(Screen.PrimaryScreen, dpiType, out dpiX, out dpiY);
            m_colorrangeWidth = dpiX;

            Name = "Legend";
            AccessibleName = Name;
            Paint += Legend_Paint;
            MouseDown += Legend_MouseDown;
            MouseMove += DoingChange;
            MouseUp += EndChange;
            Resizable = false;
            this.DoubleBuffered = true;
            AddToParent(parent, true);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The one-pixel measuring bitmap exists only if sizing ran before the window handle
            // was created. It is released only on an explicit dispose, then the base control
            // cleans up.
            if (disposing && (_measureBitmap != null))
            {
                _measureBitmap.Dispose();
                _measureBitmap = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Lazily created by CreateMeasureGraphics and kept for reuse, so repeated sizing before
        /// the handle exists does not allocate a new bitmap each time.
        /// </summary>
        private System.Drawing.Bitmap _measureBitmap;

        /// <summary>
        /// Returns a Graphics for MeasureString. Once the window exists, it comes from the control
        /// itself, so measurements use the screen's DPI. Before that, it draws on a cached 1x1
        /// bitmap. The caller owns the returned Graphics and must dispose it; UpdateSize does this
        /// with a using block.
        /// </summary>
        private System.Drawing.Graphics CreateMeasureGraphics()
        {
            // CreateGraphics needs a window handle, so the bitmap fallback covers measurements
            // taken in the constructor.
            if (IsHandleCreated)
                return CreateGraphics();

            if (_measureBitmap == null)
                _measureBitmap = new System.Drawing.Bitmap(1, 1);

            return System.Drawing.Graphics.FromImage(_measureBitmap);
        }

        /// <summary>
        /// Turns the measured float size into whole pixels, rounding up so text is never clipped by
        /// a fractional pixel. For example, 279.2 x 143.6 becomes 280 x 144.
        /// </summary>
        private void ApplyLayout(float height, float width)
        {
            int newWidth = (int)Math.Ceiling(width);
            int newHeight = (int)Math.Ceiling(height);

            // While the viewer animates, the legend may grow but never shrinks. This keeps its
            // width steady as changing labels such as the time text vary from frame to frame.
            if (newWidth < Width && m_viewer != null && m_viewer.IsAnimate)
                newWidth = Width;

            // m_rect and the m_width/m_height fields are set to the rounded size, so Legend_Paint
            // fills and borders exactly the control's client area.
            m_rect.Width = m_width = newWidth;
            m_rect.Height = m_height = newHeight;

            // The change flag is taken before Width and Height are assigned, because afterwards
            // both comparisons would be equal.
            bool changed = Width != newWidth || Height != newHeight;

            if (Width != newWidth)
                Width = newWidth;

            if (Height != newHeight)
                Height = newHeight;

            // The parent repaints only when the size changed, so an area the legend no longer
            // covers after shrinking is redrawn without needless repaints otherwise.
            if (changed)
                Parent?.Invalidate();
        }

        /// <summary>
        /// Only stores the references and builds the time text. The new content shows after
        /// UpdateSize is called and the control is repainted. A null or empty time leaves m_time as
        /// given and adds no time row.
        /// </summary>
        public void Refresh(EFDC.Model model, EFDC.EFDCLayerManager layers, string time, Common.OpenGL.Viewer viewer)
        {
            m_layers = layers;
            m_model = model;
            m_time = time;
            m_viewer = viewer;
            if (string.IsNullOrEmpty(time))
                return;

            Double timeValue = 0;

            // A numeric time gets a label, and any other text is used as is; both are padded with
            // a space on each side. For example, "12.5" becomes " Time: 12.5 " and "Jan-03"
            // becomes " Jan-03 ". The parse follows the current culture's number format.
            if (Double.TryParse(time, out timeValue))
                m_time = String.Format(" Time: {0} ", time);
            else
                m_time = String.Format(" {0} ", time);
        }

        /// <summary>
        /// Builds the time text from the model's result times with four decimals. For example,
        /// index 2 holding 1.5 gives "[Day: 1.5000]". A missing model, missing or empty times, or
        /// an index past the end clears the text instead.
        /// </summary>
        private void GetTime(int timeIdx)
        {
            if (m_model != null && m_model.Results.Times != null && m_model.Results.Times.Length > 0 && timeIdx < m_model.Results.Times.Length)
                m_time = string.Format("[Day: {0:F4}]",
                    timeIdx == 0 ? m_model.Results.Times[0] : m_model.Results.Times[timeIdx]);
            else
                m_time = "";
        }

        private void Legend_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Every press, with either button, begins a change through StartChange, which pairs with
        /// the DoingChange and EndChange handlers attached to mouse move and mouse up. With the
        /// right button, the context menu also opens at the cursor when one is assigned.
        /// </summary>
        void Legend_MouseDown(object sender, MouseEventArgs e)
        {
            m_mode = 0;
            StartChange(sender, e);

            // Right Button Event exists.
            if (e.Button == MouseButtons.Right && m_menu != null)
                m_menu.Show(this, e.Location);
        }

        /// <summary>
        /// Measures every row that Legend_Paint will draw and resizes the control to fit. It must
        /// run after anything that changes text, fonts, layer visibility or legend flags, because
        /// painting reuses the itemWidth columns set here. A hidden control is not measured, so the
        /// size stays stale until it is shown and this is called again.
        /// </summary>
        public void UpdateSize()
        {
            if (!Visible)
                return;

            // Width starts at zero and height at the top padding. The header line assigns rather
            // than adds, so when a title exists the starting padding is replaced by one gap.
            m_width = 0f;
            m_height = m_padding;
            try
            {
                int itemIndex;
                SizeF size;

                // All column widths are cleared, so each pass yields the widest entry among the
                // current layers only, and removed or hidden layers stop widening the legend.
                for (itemIndex = 0; itemIndex < 3; itemIndex++)
                    itemWidth[itemIndex] = 0;

                // The measuring Graphics is disposed at the end of the block, including on the
                // early return when there are no layers.
                using (System.Drawing.Graphics graphics = CreateMeasureGraphics())
                {
                    // The swatch width follows the measuring surface's DPI, so a 120 DPI display
                    // gives a 120-pixel sample column.
                    m_colorrangeWidth = graphics.DpiX;

                    if (m_title != "")
                    {
                        size = graphics.MeasureString(m_title, m_fontHeader);
                        // Title and time are centered across the whole legend rather than placed
                        // in columns. They therefore widen m_width directly instead of itemWidth.
                        m_height = m_gap + size.Height;
                        if (m_width < size.Width)
                            m_width = size.Width;
                    }

                    // Mirrors the painting condition, so hiding the time removes its height as
                    // well as its drawing.
                    if (ShowTime && m_time != "")
                    {
                        size = graphics.MeasureString(m_time, m_fontTime);
                        m_height += m_gap + size.Height;
                        if (m_width < size.Width)
                            m_width = size.Width;
                    }
                    // Annotation
                    if (m_viewer is Common.OpenGL.View3D)
                        UpdateSizeVertAnnotation(graphics);

                    // With no layer list, the method returns before ApplyLayout. The control keeps
                    // its previous pixel size even though m_width and m_height were reset above.
                    if (m_layers == null)
                        return;

                    // Each layer adds its row heights to m_height and widens itemWidth. The branch
                    // order below must mirror Legend_Paint, because the first matching type
                    // decides what is measured and what is drawn.
                    for (int index = 0; index < m_layers.Count; index++)
                    {
                        // dynamic plus runtime type tests let one loop handle unrelated layer
                        // classes. Each branch casts to the concrete type before calling the
                        // matching sizing helper.
                        dynamic layer = m_layers[index];

                        if (layer is EFDC.LPTLayer)
                        {
                            UpdateSize4LPT(graphics, (EFDC.LPTLayer)layer);
                        }
                        else if (layer is EFDC.HabitatLayer)
                        {
                            UpdateSize4Habitat(graphics, (EFDC.HabitatLayer)layer);
                        }
                        else if (layer is EFDC.EE_Surface)
                        {
                            // A clipping line is measured only for layers that reach this branch.
                            // An EE_Volume must also pass the EE_Surface test for its value-range
                            // line to be counted. Blanking values 3 and 2 give the clipping line,
                            // and 3 and 1 give the index-range lines.
                            UpdateSize4ColorRamp(graphics, (EFDC.EE_Surface)layer);

                            // Annotation
                            if (layer is EFDC.EE_Volume)
                                if (((EFDC.EE_Volume)layer).Blanking == 3 || ((EFDC.EE_Volume)layer).Blanking == 2)
                                    UpdateSize4Clipping(graphics, (EFDC.EE_Volume)layer);

                            if (layer is EFDC_Layer && (((EFDC_Layer)layer).Blanking == 3 || ((EFDC_Layer)layer).Blanking == 1))
                                UpdateSize4Blanking(graphics, (EFDC_Layer)layer);
                        }
                        else if (layer is EFDC.PropWashMeshLayer)
                        {
                            UpdateSize4ColorRamp(graphics, (EFDC.PropWashMeshLayer)layer);
                        }
                        else if (layer is EFDC.EE_Layer3D)
                        {
                            UpdateSize4ColorRamp(graphics, (EFDC.EE_Layer3D)layer);
                        }
                        else if (layer is Common.Griding.CVL_Grid)
                        {
                            UpdateSize4CVLGrid(graphics, (Common.Griding.CVL_Grid)layer);
                        }
                        else if (layer is EFDC.EE_Vector2D vector)
                        {
                            // LegendType 0 shows an arrow with a scale label, so the label width
                            // goes into column 1. Any other type is sized as a color ramp.
                            if (vector.LegendType == 0)
                            {
                                var scaleText = vector.ScaleFormat(m_colorrangeWidth);
                                UpdateSize4Title(graphics, vector, scaleText, vector.Name);
                            }
                            else
                                UpdateSize4ColorRamp(graphics, vector);
                        }
                        else if (layer is Common.ViewLayers.ADCPLayer adcpLayer)
                        {
                            // The scale label reports the speed the one-inch arrow represents. For
                            // example, a 96-pixel swatch and Scale 48 give "2.0000 (m/s)". A Scale
                            // below 1e-9 shows 1 instead of dividing by a near-zero value.
                            float scale = adcpLayer.Scale < 0.000000001d ? 1 : m_colorrangeWidth / adcpLayer.Scale;
                            var value = scale.ToString("F4") + " (m/s)";
                            UpdateSize4Title(graphics, adcpLayer, value, adcpLayer.Name);
                        }
                        else if (layer is EFDC.MaskLayer mask)
                        {
                            // A mask layer can add two rows: one when fully masked cells exist and
                            // one for partially masked cells. Each row counts a gap plus the text
                            // height, matching the two blocks in DrawMarks.
                            if (mask.IsVisible && mask.IsLegendOn)
                            {
                                if (mask.HasMask())
                                {
                                    size = graphics.MeasureString(mask.Name.Trim(), m_fontText);
                                    if (itemWidth[2] < size.Width)
                                        itemWidth[2] = size.Width;
                                    m_height += m_gap + size.Height;
                                }

                                if (mask.HasMask(true))
                                {
                                    var title = mask.Name.Trim() + " (Partially)";
                                    size = graphics.MeasureString(title, m_fontText);
                                    if (itemWidth[2] < size.Width)
                                        itemWidth[2] = size.Width;
                                    m_height += m_gap + size.Height;
                                }
                            }
                        }
                        else if (layer is EFDC_Layer)
                        {
                            // A generic EFDC_Layer gets a single title row with no value label,
                            // plus the index-range lines when its blanking mode is 3 or 1.
                            EFDC_Layer l3d = (EFDC_Layer)layer;
                            UpdateSize4Title(graphics, l3d, "", l3d.Name);

                            // Annotation
                            if (layer is EFDC_Layer && (((EFDC_Layer)layer).Blanking == 3 || ((EFDC_Layer)layer).Blanking == 1))
                                UpdateSize4Blanking(graphics, (EFDC_Layer)layer);

                        }
                        else if (layer is Common.ViewLayers.OverlayLayer)
                        {
                            Common.ViewLayers.OverlayLayer ovlyr = (Common.ViewLayers.OverlayLayer)layer;
                            UpdateSize4Title(graphics, ovlyr, "", ovlyr.Name);
                        }
                        else if (layer is Common.ViewLayers.DemLayer)
                        {
                            UpdateSize4DemLayer(graphics, (Common.ViewLayers.DemLayer)layer);
                        }
                        else if (layer is Common.ViewLayers.ScatterLayer)
                        {
                            // Only ramp-style and unique-class scatter shading add a row. Other
                            // shading styles leave the layer out of the size, just as Legend_Paint
                            // draws nothing for them.
                            Common.ViewLayers.ScatterLayer scatter = layer as Common.ViewLayers.ScatterLayer;

                            if (scatter.ShadingStyle == Common.Graphics.ShadingStyle.ColorRamp
                                || scatter.ShadingStyle == Common.Graphics.ShadingStyle.ScaleLength)
                                UpdateSize4ColorRamp(graphics, scatter);
                            else if (scatter.ShadingStyle == Common.Graphics.ShadingStyle.UniqueClass)
                                UpdateSize4Title(graphics, layer, "", scatter.Name);

                        }
                        else if (!(layer is Common.ViewLayers.DemLayer) &&
                                 !(layer is Common.ViewLayers.RasterLayer) &&
                                 !(layer is Common.ViewLayers.GeoImageLayer))
                        {
                            // Any other layer except raster, DEM and georeferenced image layers
                            // falls back to a single title row.
                            Common.ViewLayers.Layer lyr = (Common.ViewLayers.Layer)layer;
                            UpdateSize4Title(graphics, lyr, "", lyr.Name);
                        }

                        // After each layer, the width is raised to the swatch plus all three
                        // columns if that exceeds the title and time widths. For example, columns
                        // {30, 40, 100} with a 96-pixel swatch give 266, and ApplyLayout then adds
                        // 2 × 4 padding and 3 × 2 gaps for a 280-pixel control.
                        if (m_width < m_colorrangeWidth + itemWidth.Sum())
                            m_width = m_colorrangeWidth + itemWidth.Sum();
                    }

                    // add 2 more lines just looks better
                    // add an extra gap for legend bottom line
                    ApplyLayout(m_height + 3 * m_gap, m_width + (2 * m_padding) + (3 * m_gap));
                }
            }
            catch (System.Exception ex)
            {
                // Any error during measurement is written to the console. ApplyLayout is skipped,
                // so the control keeps its previous size while m_width, m_height and itemWidth
                // hold the partial results.
                Console.WriteLine("Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// The clipping annotation is drawn starting at the swatch column and runs across the
        /// swatch and both label columns. Column 2 is widened only by the shortfall. For example,
        /// text 250 wide, column 1 at 40 and a 96 swatch leave column 2 needing at least 114.
        /// </summary>
        private void UpdateSize4Clipping(System.Drawing.Graphics g, EFDC.EE_Volume layer)
        {
            if (!layer.IsVisible)
                return;

            if (!layer.IsLegendOn)
                return;

            string title;
            SizeF size;

            title = string.Format("{0} Value Range: {1} to {2}", layer.Name, layer.LowerClipValue, layer.UpperClipValue);
            size = g.MeasureString(title, m_fontText);
            if (itemWidth[2] + itemWidth[1] + m_colorrangeWidth < size.Width)
                itemWidth[2] = size.Width - itemWidth[1] - m_colorrangeWidth;

            m_height += m_gap + size.Height;
        }

        /// <summary>
        /// Measures up to three index-range lines for one layer and adds their heights together.
        /// Like the clipping line, it widens column 2 only as far as needed to fit the widest of
        /// them in the area from the swatch to the right edge.
        /// </summary>
        private void UpdateSize4Blanking(System.Drawing.Graphics g, EFDC_Layer layer)
        {
            if (!layer.IsVisible)
                return;

            if (!layer.IsLegendOn)
                return;

            float width = 0;
            float height = 0;
            string title;
            SizeF size;

            if (layer.I1 > 3 || layer.I2 != layer.Model.Grid.IC)
            {
                title = string.Format("{0}'s I Index Range: {1} to {2}",
                    layer.Name, layer.I1, layer.I2);
                size = g.MeasureString(title, m_fontText);
                width = size.Width > width ? size.Width : width;
                height += size.Height + m_gap;
            }
            if (layer.J1 > 3 || layer.J2 != layer.Model.Grid.JC)
            {
                title = string.Format("{0}'s J Index Range: {1} to {2}",
                    layer.Name, layer.J1, layer.J2);
                size = g.MeasureString(title, m_fontText);
                width = size.Width > width ? size.Width : width;
                height += size.Height + m_gap;
            }
            if (layer.K1 > 1 || layer.K2 != layer.Model.Grid.KC)
            {
                title = string.Format("{0}'s K Index Range: {1} to {2}",
                    layer.Name, layer.K1, layer.K2);
                size = g.MeasureString(title, m_fontText);
                width = size.Width > width ? size.Width : width;
                height += size.Height + m_gap;
            }
            if (itemWidth[2] + itemWidth[1] + m_colorrangeWidth < width)
                itemWidth[2] = width - itemWidth[1] - m_colorrangeWidth;

            m_height += height;
        }

        /// <summary>
        /// Measured only when the viewer is a View3D. The text embeds the viewer's
        /// VerticalExaggeration value as formatted by string interpolation, and uses the same
        /// spread-over-columns width rule as the clipping line.
        /// </summary>
        private void UpdateSizeVertAnnotation(System.Drawing.Graphics g)
        {
            string title;
            SizeF size;

            title = $"Vertical Exaggeration: {m_viewer.VerticalExaggeration}";
            size = g.MeasureString(title, m_fontText);
            if (itemWidth[2] + itemWidth[1] + m_colorrangeWidth < size.Width)
                itemWidth[2] = size.Width - itemWidth[1] - m_colorrangeWidth;

            m_height += m_gap + size.Height;
        }

        /// <summary>
        /// Measures a one-line row: an optional value label for column 1 and the title for column
        /// 2. A null or empty value leaves column 1 untouched, so plain named layers do not widen
        /// the value column.
        /// </summary>
        private void UpdateSize4Title(System.Drawing.Graphics g, Common.ViewLayers.Layer lyr, string value, string title)
        {
            if (!lyr.IsVisible)
                return;

            if (!lyr.IsLegendOn)
                return;

            SizeF size;

            if (!string.IsNullOrEmpty(value))
            {
                size = g.MeasureString(value, m_fontText);
                if (itemWidth[1] < size.Width)
                    itemWidth[1] = size.Width;
            }

            size = g.MeasureString(title, m_fontText);
            if (itemWidth[2] < size.Width)
                itemWidth[2] = size.Width;

            m_height += m_gap + size.Height;
        }

        /// <summary>
        /// Sizes particle-tracking rows, following the same branches as DrawLPT. The value named
        /// shouldReturn is true for any parameter other than LPT_Count, and for LPT_Count with a
        /// LayerOption other than -999, 0 or 5. True rows get a ramp with min and max labels. False
        /// rows get a symbol sample per drifter group.
        /// </summary>
        private void UpdateSize4LPT(System.Drawing.Graphics g, EFDC.LPTLayer lyr)
        {
            if (!lyr.IsVisible)
                return;

            if (!lyr.IsLegendOn)
                return;

            SizeF size;
            var ramp = lyr.ColorRamp;
            EFDC.Parameter.Parameter param = lyr.Parameter;
            bool shouldReturn = param.ID != EFDC.Parameters.LPT_Count ||
                                (lyr.LayerOption != -999 && lyr.LayerOption != 0 && lyr.LayerOption != 5);
            string format;
            var title = lyr.Name;

            if (shouldReturn)
            {
                // The min and max labels are converted by the parameter's DisplayValue and
                // formatted with the layer's format string, the same values DrawLPT prints.
                format = lyr.Format;
                size = g.MeasureString(param.DisplayValue(ramp.MinValue).ToString(format), m_fontText);
                if (itemWidth[0] < size.Width)
                    itemWidth[0] = size.Width;

                size = g.MeasureString(param.DisplayValue(ramp.MaxValue).ToString(format), m_fontText);
                if (itemWidth[1] < size.Width)
                    itemWidth[1] = size.Width;

                title = lyr.Name;
                // For particle counts, LayerOption 1 to 4 picks a base title, and TimeOption then
                // appends a track description. For example, LayerOption 2, TimeOption 1 and
                // TimeLen 24 give "Particles Colored by Depth, Track: Last 24 hrs". TimeOption 0
                // keeps the title, using an empty string if it is null.
                if (param.ID == EFDC.Parameters.LPT_Count)
                {
                    if (lyr.LayerOption == 1)
                        title = "Particles Colored by Elevation";
                    else if (lyr.LayerOption == 2)
                        title = "Particles Colored by Depth";
                    else if (lyr.LayerOption == 3)
                        title = "Particles Colored by Layer";
                    else if (lyr.LayerOption == 4)
                        if (lyr.UseTimeRelease)
                            title = "Particles [Date Released]";
                        else
                            title = "Particles [Elapsed Time]";

                    if (lyr.TimeOption == 1)
                        title = title + ", Track: Last " + lyr.TimeLen.ToString() + " hrs";
                    else if (lyr.TimeOption == 3)
                        title = title + ", Track: To Current Time";
                    else if (lyr.TimeOption == 0)
                        title = title ?? "";
                    else if (lyr.TimeOption == 2)
                        title = title + ", Entire Track";
                }
                else
                {
                    // Other parameters show the layer name followed by the text returned by
                    // DisplayUnits.AsPrefix() when units exist, else the bare name.
                    title = param.DisplayUnits != null
                        ? title = lyr.Name + param.DisplayUnits.AsPrefix()
                        : lyr.Name;
                }

                size = g.MeasureString(title, m_fontText);
                if (itemWidth[2] < size.Width)
                    itemWidth[2] = size.Width;

                // With time-based release colouring, each drifter group gets its own row, so the
                // height grows once per group. Otherwise a single row is counted using the height
                // of the last measured title.
                var n = 1;
                if (lyr.LayerOption == 4 && lyr.UseTimeRelease)
                {
                    n = lyr.DrifterGroup.Count;

                    for (int i = 0; i < n; i++)
                    {
                        if (lyr.LayerOption == 5 && lyr.DrifterGroup[i].IsVisible == false)
                            continue;

                        format = lyr.Format;
                        size = g.MeasureString(param.DisplayValue(ramp.MinValue).ToString(format), m_fontText);
                        if (itemWidth[0] < size.Width)
                            itemWidth[0] = size.Width;

                        size = g.MeasureString(param.DisplayValue(ramp.MaxValue).ToString(format), m_fontText);
                        if (itemWidth[1] < size.Width)
                            itemWidth[1] = size.Width;

                        // The per-group title starts from the group ID, then takes the
                        // release-mode suffix for LayerOption 4 or a time-option suffix otherwise.
                        title = string.Format("{0}", lyr.DrifterGroup[i].ID);
                        if (lyr.LayerOption == 4)
                            if (lyr.UseTimeRelease)
                                title = title + " [Date Released]";
                            else
                                title = title + " [Elapsed Time]";
                        else if (lyr.TimeOption == 1)
                            title = title + "Particles: Last " + lyr.TimeLen.ToString() + " hrs";
                        else if (lyr.TimeOption == 3)
                            title = title + "Particles: To Current Time";
                        else if (lyr.TimeOption == 0)
                            title = title + "Particles: Current Time";
                        else if (lyr.TimeOption == 2)
                            title = title + "Entire Track";

                        size = g.MeasureString(title, m_fontText);
                        if (itemWidth[2] < size.Width)
                            itemWidth[2] = size.Width;

                        m_height += m_gap + size.Height;
                    }
                }
                else
                {
                    m_height += m_gap + size.Height;
                }
            }
            else
            {
                // Symbol rows: LayerOption 5 gives one row per drifter group and skips hidden
                // groups. Any other option counts a single row.
                var rowCount = 1;

                if (lyr.LayerOption == 5)
                    rowCount = lyr.DrifterGroup.Count;

                title = "";
                for (int i = 0; i < rowCount; i++)
                {
                    if (lyr.LayerOption == 5 && lyr.DrifterGroup[i].IsVisible == false)
                        continue;

                    // Under LayerOption 5 the row shows the group ID. Otherwise the title is built
                    // from the layer name and the release or time option, exactly as DrawLPT
                    // builds it.
                    if (lyr.LayerOption == 5)
                    {
                        title = lyr.DrifterGroup[i].ID;
                    }
                    else
                    {
                        title = lyr.Name;
                        if (lyr.LayerOption == 4)
                            if (lyr.UseTimeRelease)
                                title = title + " [Date Released]";
                            else
                                title = title + " [Elapsed Time]";
                        else if (lyr.TimeOption == 1)
                            title = "Particles: Last " + lyr.TimeLen.ToString() + " hrs";
                        else if (lyr.TimeOption == 3)
                            title = "Particles: To Current Time";
                        else if (lyr.TimeOption == 0)
                            title = "Particles: Current Time";
                        else if (lyr.TimeOption == 2)
                            title = "Entire Track";
                    }

                    size = g.MeasureString(title, m_fontText);
                    if (itemWidth[2] < size.Width)
                        itemWidth[2] = size.Width;
                    m_height += m_gap + size.Height;
                }
            }
        }

        /// <summary>
        /// A grid layer always adds its title row. The min and max labels, formatted with two
        /// decimals, widen columns 0 and 1 only when grid values are shown; for example, 3.5
        /// becomes "3.50".
        /// </summary>
        private void UpdateSize4CVLGrid(System.Drawing.Graphics g, Common.Griding.CVL_Grid lyr)
        {
            if (!lyr.IsVisible)
                return;

            if (!lyr.IsLegendOn)
                return;

            SizeF size;
            var title = lyr.Name;

            size = g.MeasureString(title, m_fontText);
            if (itemWidth[2] < size.Width)
                itemWidth[2] = size.Width;
            m_height += m_gap + size.Height;
            string maxText;
            string minText;
            if (lyr.ShowGridValue)
            {
                minText = lyr.ColorRamp.MinValue.ToString("F2");
                maxText = lyr.ColorRamp.MaxValue.ToString("F2");
                size = g.MeasureString(minText, m_fontText);
                if (itemWidth[0] < size.Width)
                    itemWidth[0] = size.Width;

                size = g.MeasureString(maxText, m_fontText);
                if (itemWidth[1] < size.Width)
                    itemWidth[1] = size.Width;
            }
        }

        /// <summary>
        /// Builds the same texts as DrawHabitat so the columns fit. Opt 1 has only a fixed
        /// "&gt;=3.000" label. Opt 2 adds a tide-line ID to the title. Opt 3 adds the ID plus ramp
        /// labels. Unknown Opt values measure empty labels and the bare name.
        /// </summary>
        private void UpdateSize4Habitat(System.Drawing.Graphics g, EFDC.HabitatLayer lyr)
        {
            if (!lyr.IsVisible)
                return;

            if (!lyr.IsLegendOn)
                return;

            string maxText;
            string minText;
            System.Drawing.SizeF size;
            var ramp = lyr.ColorRamp;
            EFDC.Parameter.Parameter param = lyr.Parameter;
            var title = lyr.Name;
            minText = "";
            maxText = "";
            if (lyr.Opt == 1)
            {
                maxText = ">=3.000";
            }
            else if (lyr.Opt == 2)
            {
                // The file system is checked on every sizing pass. The ID is the file name without
                // extension, so "line07.dat" gives " ID:line07". If the file is missing, the title
                // stays the layer name.
                if (System.IO.File.Exists(lyr.Critical.TideLine))
                    title = title + " ID:" + System.IO.Path.GetFileNameWithoutExtension(lyr.Critical.TideLine);
            }
            else if (lyr.Opt == 3)
            {
                if (System.IO.File.Exists(lyr.Critical.TideLine))
                {
                    title = title + " ID:" + System.IO.Path.GetFileNameWithoutExtension(lyr.Critical.TideLine);
                    minText = param.DisplayValue(ramp.MinValue).ToString(lyr.Format);
                    maxText = param.DisplayValue(ramp.MaxValue).ToString(lyr.Format);
                }
            }

            // Empty strings are still measured here. MeasureString of "" returns a zero width, so
            // the columns are unaffected.
            size = g.MeasureString(minText, m_fontText);
            if (itemWidth[0] < size.Width)
                itemWidth[0] = size.Width;

            size = g.MeasureString(maxText, m_fontText);
            if (itemWidth[1] < size.Width)
                itemWidth[1] = size.Width;

            size = g.MeasureString(title, m_fontText);
            if (itemWidth[2] < size.Width)
                itemWidth[2] = size.Width;

            m_height += m_gap + size.Height;
        }

        /// <summary>
        /// Scatter ramps print raw ramp values with the ramp's own format, or "F4" when none is
        /// set, matching DrawColorRamp for scatter layers.
        /// </summary>
        private void UpdateSize4ColorRamp(System.Drawing.Graphics g, Common.ViewLayers.ScatterLayer lyr)
        {
            if (!lyr.IsVisible)
                return;

            if (!lyr.IsLegendOn)
                return;

            string maxText;
            string minText;
            System.Drawing.SizeF size;
            var ramp = lyr.ColorRamp;
            // ?? replaces only a null format. An empty format string is passed through to
            // ToString.
            var format = ramp.Format ?? "F4";
            minText = ramp.MinValue.ToString(format);
            maxText = ramp.MaxValue.ToString(format);

            size = g.MeasureString(minText, m_fontText);
            if (itemWidth[0] < size.Width)
                itemWidth[0] = size.Width;

            size = g.MeasureString(maxText, m_fontText);
            if (itemWidth[1] < size.Width)
                itemWidth[1] = size.Width;

            var title = lyr.Name;
            size = g.MeasureString(title, m_fontText);
            if (itemWidth[2] < size.Width)
                itemWidth[2] = size.Width;

            m_height += m_gap + size.Height;
        }

        /// <summary>
        /// Must build exactly the labels and title that the EFDC_Layer overload of DrawColorRamp
        /// prints, since column widths come only from here. A layer without a parameter adds
        /// nothing here and draws nothing there.
        /// </summary>
        private void UpdateSize4ColorRamp(System.Drawing.Graphics g, EFDC_Layer lyr)
        {
            if (!lyr.IsVisible)
                return;

            if (!lyr.IsLegendOn)
                return;

            string maxText;
            string minText;
            System.Drawing.SizeF size;
            var ramp = lyr.ColorRamp;
            EFDC.Parameter.Parameter param = lyr.Parameter;

            if (param == null)
                return;

            // Nutrient-limitation parameters label the ramp ends "N" and "P" instead of numbers.
            bool isNutrientLimit = (param.ID == EFDC.Parameters.WQ_LimNPC || param.ID == EFDC.Parameters.WQ_LimNPD || param.ID == EFDC.Parameters.WQ_LimNPG);

            if (isNutrientLimit)
            {
                minText = "N";
                maxText = "P";
            }
            else if (ramp.MinValue == float.MinValue || ramp.MaxValue == float.MaxValue)
            {
                // A ramp still at the float extremes is shown with fixed sentinel text rather than
                // formatting ±3.4e38.
                minText = "-1e+32";
                maxText = "1e+32";
            }
            else if (ramp.IsReverseLegend == true)
            {
                // With a reversed legend, the ends swap, so the maximum sits left of the swatch.
                // Volume layers print raw ramp values. Other layers convert through the
                // parameter's DisplayValue first.
                if (lyr is EFDC.EE_Volume)
                {
                    minText = ramp.MaxValue.ToString(lyr.Format);
                    maxText = ramp.MinValue.ToString(lyr.Format);
                }
                else
                {
                    minText = param.DisplayValue(ramp.MaxValue).ToString(lyr.Format);
                    maxText = param.DisplayValue(ramp.MinValue).ToString(lyr.Format);
                }
            }
            else
            {
                if (lyr is EFDC.EE_Volume)
                {
                    minText = ramp.MinValue.ToString(lyr.Format);
                    maxText = ramp.MaxValue.ToString(lyr.Format);
                }
                else
                {
                    minText = param.DisplayValue(ramp.MinValue).ToString(lyr.Format);
                    maxText = param.DisplayValue(ramp.MaxValue).ToString(lyr.Format);
                }
            }
            size = g.MeasureString(minText, m_fontText);
            if (itemWidth[0] < size.Width)
                itemWidth[0] = size.Width;

            size = g.MeasureString(maxText, m_fontText);
            if (itemWidth[1] < size.Width)
                itemWidth[1] = size.Width;

            // The title normally carries units. Dissolved oxygen with a non-zero WQOption uses the
            // plain name instead.
            var title = lyr.NameWithUnits;
            if ((param.ID == EFDC.Parameters.WQ_DOX) && (lyr.WQOption != 0))
                title = lyr.Name;

            size = g.MeasureString(title, m_fontText);

            if (itemWidth[2] < size.Width)
                itemWidth[2] = size.Width;

            m_height += m_gap + size.Height;
        }

        /// <summary>
        /// DEM ramps print raw values with the layer's LabelFormat, swapping the ends when the
        /// legend is reversed, as DrawDemLayer does.
        /// </summary>
        private void UpdateSize4DemLayer(System.Drawing.Graphics g, Common.ViewLayers.DemLayer lyr)
        {
            if (!lyr.IsVisible)
                return;

            if (!lyr.IsLegendOn)
                return;

            string maxText;
            string minText;
            System.Drawing.SizeF size;
            var ramp = lyr.ColorRamp;
            if (ramp.IsReverseLegend == true)
            {
                minText = ramp.MaxValue.ToString(lyr.LabelFormat);
                maxText = ramp.MinValue.ToString(lyr.LabelFormat);
            }
            else
            {
                minText = ramp.MinValue.ToString(lyr.LabelFormat);
                maxText = ramp.MaxValue.ToString(lyr.LabelFormat);
            }

            size = g.MeasureString(minText, m_fontText);
            if (itemWidth[0] < size.Width)
                itemWidth[0] = size.Width;

            size = g.MeasureString(maxText, m_fontText);
            if (itemWidth[1] < size.Width)
                itemWidth[1] = size.Width;

            var title = lyr.Name;
            size = g.MeasureString(title, m_fontText);
            if (itemWidth[2] < size.Width)
                itemWidth[2] = size.Width;

            m_height += m_gap + size.Height;
        }

        /// <summary>
        /// Paints the legend from top to bottom. The background, border, title and time come first.
        /// Then one block per layer is drawn in list order, followed by blanking, clipping and
        /// vertical-exaggeration notes. The x positions rely on the itemWidth columns from the last
        /// UpdateSize, so the paint is only as current as that measurement.
        /// </summary>
        private void Legend_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (!Visible)
                return;

            try
            {
                float x, y;
                System.Drawing.Graphics g = e.Graphics;
                System.Drawing.SizeF size;

                // In revert mode, the background is left transparent to whatever is behind the
                // control, and m_bgcolor is forced to white for the brush below.
                if (!m_revert)
                {
                    using (SolidBrush redBrush = new SolidBrush(m_bgcolor))
                    {
                        g.FillRectangle(redBrush, m_rect);
                    }
                }
                else
                    m_bgcolor = System.Drawing.Color.White;

                // A single brush serves all text. It is the text color normally, or white in
                // revert mode.
                using (System.Drawing.Brush brush = new SolidBrush(m_revert ? m_bgcolor : m_textcolor))
                {
                    // Revert mode recolours the shared border pen itself, so the border stays
                    // white on later paints until the color is set again.
                    if (m_revert)
                        m_border.Color = System.Drawing.Color.White;

                    // Width and height are reduced by the pen width, so the right and bottom edges
                    // fall inside the control instead of being clipped.
                    g.DrawRectangle(m_border, m_rect.Left, m_rect.Top, m_rect.Width - m_border.Width, m_rect.Height - m_border.Width);

                    y = m_padding;
                    if (m_title != "")
                    {
                        size = g.MeasureString(m_title, m_fontHeader);
                        // The header is centered. For example, a 280-pixel legend and 120-pixel
                        // text put it at x = 80, and it is nudged down by half the padding.
                        x = (m_rect.Width - size.Width) / 2;

                        y += m_padding / 2;
                        g.DrawString(m_title, m_fontHeader, brush, x, y);
                        y = y + m_gap + size.Height;
                    }

                    if (ShowTime && m_time != "")
                    {
                        size = g.MeasureString(m_time, m_fontTime);
                        x = (m_rect.Width - size.Width) / 2;
                        g.DrawString(m_time, m_fontTime, brush, x, y);
                        y = y + m_gap + size.Height;
                        // An extra gap separates the time line from the first layer row.
                        y += m_gap;
                    }

                    // Layers are drawn in list order. Each Draw method receives y by reference and
                    // advances it past its own rows, so hidden layers and layers with the legend
                    // off consume no space.
                    if (m_layers == null)
                        return;

                    for (int index = 0; index < m_layers.Count; index++)
                    {
                        dynamic layer = m_layers[index];
                        if (layer is EFDC.CalibrationLayer)
                        {
                            var calib = layer as EFDC.CalibrationLayer;
                            // Cross-section and track calibration layers are shown as a line
                            // sample. Other calibration layers are shown as a marker symbol.
                            var shouldReturn = ((EFDC.CalibrationLayer)layer).Parameter.ID == EFDC.Parameters.CalibXS ||
                                               ((EFDC.CalibrationLayer)layer).Parameter.ID ==
                                               EFDC.Parameters.CalibTracks;

                            if (shouldReturn)
                                DrawLine(g, brush, calib, ref y);
                            else
                                DrawSymbol(g, brush, calib, ref y);
                        }
                        else if (layer is EVRALIX.EFDC.StationLayer)
                        {
                            DrawSymbol(g, brush, (EFDC.StationLayer)layer, ref y);
                        }
                        else if (layer is EFDC.LPTLayer)
                        {
                            DrawLPT(g, brush, (EFDC.LPTLayer)layer, ref y);
                        }
                        else if (layer is EFDC.HabitatLayer)
                        {
                            DrawHabitat(g, brush, (EFDC.HabitatLayer)layer, ref y);
                        }
                        else if (layer is EFDC.EE_Surface)
                        {
                            DrawColorRamp(g, brush, (EFDC.EE_Surface)layer, ref y);
                        }
                        else if (layer is EFDC.PropWashMeshLayer)
                        {
                            DrawColorRamp(g, brush, (EFDC.PropWashMeshLayer)layer, ref y);
                        }
                        else if (layer is EVRALIX.EFDC.ShipTrackLayer)
                        {
                            DrawShipTrack(g, brush, (EVRALIX.EFDC.ShipTrackLayer)layer, ref y);
                        }
                        else if (layer is EVRALIX.EFDC.EE_Layer3D)
                        {
                            DrawColorRamp(g, brush, (EVRALIX.EFDC.EE_Layer3D)layer, ref y);
                        }
                        else if (layer is EVRALIX.Common.Griding.CVL_Grid)
                        {
                            DrawCVLGrid(g, brush, (EVRALIX.Common.Griding.CVL_Grid)layer, ref y);
                        }
                        else if (layer is EVRALIX.EFDC.EE_Vector2D)
                        {
                            EFDC.EE_Vector2D vector = (EFDC.EE_Vector2D)layer;

                            if (vector.LegendType == 0)
                                DrawVector(g, brush, vector, ref y);
                            else
                                DrawColorRamp(g, brush, vector, ref y);
                        }
                        else if (layer is EVRALIX.EFDC.BoundaryLayer)
                        {
                            DrawLine(g, brush, (EFDC.BoundaryLayer)layer, ref y);
                        }
                        else if (layer is EVRALIX.EFDC.ConnectionLayer)
                        {
                            // Connection layers reuse the line drawer. Before drawing, the
                            // east-west style is copied into the layer's LineStyle when the grid
                            // has no north-south entries but at least one east-west entry;
                            // otherwise the north-south style is used. This assignment changes the
                            // layer itself, not just the legend.
                            EFDC.ConnectionLayer l = (EVRALIX.EFDC.ConnectionLayer)layer;
                            l.LineStyle = l.Model.Grid.NS.Count < 1 && l.Model.Grid.EW.Count > 0 ? l.StyleEW : l.StyleNS;
                            DrawLine(g, brush, l, ref y);
                        }
                        else if (layer is EVRALIX.EFDC.MaskLayer)
                        {
                            DrawMarks(g, brush, (EFDC.MaskLayer)layer, ref y);
                        }
                        else if (layer is EVRALIX.EFDC.GridLayer)
                        {
                            DrawGridSymbol(g, brush, (EFDC.GridLayer)layer, ref y);
                        }
                        else if (layer is EVRALIX.Common.ViewLayers.OverlayLayer)
                        {
                            DrawOverlay(g, brush, (EVRALIX.Common.ViewLayers.OverlayLayer)layer, ref y);
                        }
                        else if (layer is EVRALIX.Common.ViewLayers.ScatterLayer)
                        {
                            // Scatter layers follow the same shading split as UpdateSize: a ramp
                            // for ColorRamp or ScaleLength, a coloured square for UniqueClass, and
                            // nothing for other styles.
                            Common.ViewLayers.ScatterLayer scatter = (EVRALIX.Common.ViewLayers.ScatterLayer)layer;
                            if (scatter.ShadingStyle == Common.Graphics.ShadingStyle.ColorRamp
                                || scatter.ShadingStyle == Common.Graphics.ShadingStyle.ScaleLength)
                                DrawColorRamp(g, brush, (EVRALIX.Common.ViewLayers.ScatterLayer)layer, ref y);
                            else if (scatter.ShadingStyle == Common.Graphics.ShadingStyle.UniqueClass)
                            {
                                DrawScatter(g, brush, (EVRALIX.Common.ViewLayers.ScatterLayer)layer, ref y);
                            }
                        }
                        else if (layer is EVRALIX.Common.ViewLayers.GraticuleLayer)
                        {
                            DrawLine(g, brush, (EVRALIX.Common.ViewLayers.GraticuleLayer)layer, ref y);
                        }
                        else if (layer is EVRALIX.Common.ViewLayers.ADCPLayer)
                        {
                            DrawADCP(g, brush, (EVRALIX.Common.ViewLayers.ADCPLayer)layer, ref y);

                        }
                        else if (layer is EVRALIX.Common.ViewLayers.DemLayer)
                        {
                            DrawDemLayer(g, brush, (EVRALIX.Common.ViewLayers.DemLayer)layer, ref y);
                        }
                        else if (layer is EVRALIX.EFDC.MHKLayer)
                        {
                            DrawSymbol(g, brush, layer as EFDC.MHKLayer, ref y);
                        }
                        else if (layer is EVRALIX.EFDC.TrackLayer<EVRALIX.EFDC.CycloneTrack>)
                        {
                            DrawLine(g, brush, (EVRALIX.EFDC.TrackLayer<EFDC.CycloneTrack>)layer, ref y);
                        }
                        else if (layer is EVRALIX.EFDC.CalibrationLayer)
                        {
                            DrawLine(g, brush, (EVRALIX.EFDC.CalibrationLayer)layer, ref y);
                        }
                        else if (!(layer is EVRALIX.Common.ViewLayers.DemLayer) &&
                                 !(layer is EVRALIX.Common.ViewLayers.RasterLayer) &&
                                 !(layer is EVRALIX.Common.ViewLayers.GeoImageLayer))
                        {
                            // The fallback shows only the name, with no line sample, for layers
                            // not handled above, excluding raster, DEM and georeferenced image
                            // layers.
                            DrawLine(g, brush, (Common.ViewLayers.Layer)layer, ref y, false);
                        }
                    }

                    // Annotation
                    for (int index = 0; index < m_layers.Count; index++)
                    {
                        // A second pass places all annotations below every layer row.
                        dynamic layer = m_layers[index];
                        // These two tests are independent, so a volume layer with Blanking 3 gets
                        // both the index-range lines and the value-range line.
                        if (layer is EFDC_Layer)
                        {
                            if (((EFDC_Layer)layer).Blanking == 3 || ((EFDC_Layer)layer).Blanking == 1)
                                BlankingAnnotation(g, brush, (EFDC_Layer)layer, ref y);
                        }
                        if (layer is EFDC.EE_Volume)
                        {
                            if (((EFDC.EE_Volume)layer).Blanking == 3 || ((EFDC.EE_Volume)layer).Blanking == 2)
                                ClippingAnnotation(g, brush, (EFDC.EE_Volume)layer, ref y);
                        }
                    }

                    // The vertical exaggeration note is written last, and only for 3D viewers,
                    // matching the condition in UpdateSize.
                    if (m_viewer is Common.OpenGL.View3D)
                        VertScaleAnnotation(g, brush, ref y);
                }
            }
            catch (System.Exception ex)
            {
                Console.WriteLine("Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Writes the index-range lines under the same conditions as UpdateSize4Blanking. Each line
        /// starts at the swatch column rather than the title column, using the width reserved for
        /// it there.
        /// </summary>
        private void BlankingAnnotation(System.Drawing.Graphics g, System.Drawing.Brush brush, EFDC_Layer layer, ref float y)
        {
            if (!layer.IsVisible)
                return;

            if (!layer.IsLegendOn)
                return;

            float x;
            SizeF size;
            // Each test is repeated independently, so zero to three lines may appear, each
            // advancing y by its height plus a gap.
            if (layer.I1 > 3 || layer.I2 != layer.Model.Grid.IC)
            {
                var title = string.Format("{0}'s I Index Range: {1} to {2}",
                        layer.Name, layer.I1, layer.I2);
                size = g.MeasureString(title, m_fontText);
                x = m_padding + itemWidth[0] + m_gap;
                g.DrawString(title, m_fontText, brush, x, y);
                y = y + m_gap + size.Height;
            }
            if (layer.J1 > 3 || layer.J2 != layer.Model.Grid.JC)
            {
                var title = string.Format("{0}'s J Index Range: {1} to {2}",
                    layer.Name, layer.J1, layer.J2);
                size = g.MeasureString(title, m_fontText);
                x = m_padding + itemWidth[0] + m_gap;
                g.DrawString(title, m_fontText, brush, x, y);
                y = y + m_gap + size.Height;
            }
            if (layer.K1 > 1 || layer.K2 != layer.Model.Grid.KC)
            {
                var title = string.Format("{0}'s K Index Range: {1} to {2}",
                    layer.Name, layer.K1, layer.K2);
                size = g.MeasureString(title, m_fontText);
                x = m_padding + itemWidth[0] + m_gap;
                g.DrawString(title, m_fontText, brush, x, y);
                y = y + m_gap + size.Height;
            }
        }

        /// <summary>
        /// Writes one line with the layer's lower and upper clip values, formatted by
        /// string.Format's default conversion, starting at the swatch column.
        /// </summary>
        private void ClippingAnnotation(System.Drawing.Graphics g, System.Drawing.Brush brush, EFDC.EE_Volume layer, ref float y)
        {
            if (!layer.IsVisible)
                return;

            if (!layer.IsLegendOn)
                return;

            float x;
            SizeF size;
            var title = string.Format("{0} Value Range: {1} to {2}",
                layer.Name, layer.LowerClipValue,layer.UpperClipValue);
            size = g.MeasureString(title, m_fontText);
            x = m_padding + itemWidth[0] + m_gap;
            g.DrawString(title, m_fontText, brush, x, y);
            y = y + m_gap + size.Height;
        }

        /// <summary>
        /// Writes the vertical exaggeration text at the swatch column and advances y, with no
        /// visibility checks of its own.
        /// </summary>
        private void VertScaleAnnotation(System.Drawing.Graphics g, System.Drawing.Brush brush, ref float y)
        {
            float x;
            SizeF size;
            var title = $"Vertical Exaggeration: {m_viewer.VerticalExaggeration}";
            size = g.MeasureString(title, m_fontText);
            x = m_padding + itemWidth[0] + m_gap;
            g.DrawString(title, m_fontText, brush, x, y);
            y = y + m_gap + size.Height;
        }

        /// <summary>
        /// Draws a grid layer row: either min and max labels around a colour swatch, or a line
        /// sample when only grid lines are shown. The name is then written in the title column.
        /// </summary>
        private void DrawCVLGrid(System.Drawing.Graphics g, System.Drawing.Brush brush, Common.Griding.CVL_Grid lyr, ref float y)
        {
            if (!lyr.IsVisible)
                return;

            if (!lyr.IsLegendOn)
                return;

            // Measuring the name first gives a row height for the line-only and label-free cases.
            // When values are shown, the height is taken from the max label instead.
            SizeF size = g.MeasureString(lyr.Name.ToString(), m_fontText);

            float x;

            if (lyr.ShowGridValue)
            {
                string minText = lyr.ColorRamp.MinValue.ToString("F2");
                string maxText = lyr.ColorRamp.MaxValue.ToString("F2");

                size = g.MeasureString(minText, m_fontText);
                // The min label is right-aligned against the swatch. With padding 4, gap 2, column
                // 0 at 30 and a text width of 18, x = 4 + 12 + 2 = 18, so the text ends at 36
                // where the swatch begins.
                x = m_padding + (itemWidth[0] - size.Width) + m_gap;
                g.DrawString(minText, m_fontText, brush, x, y);
                x = m_padding + itemWidth[0] + m_gap;
                FillColorRamp(g, lyr.ColorRamp, x, y, size);

                size = g.MeasureString(maxText, m_fontText);
                // The max label starts one gap after the swatch and is left-aligned in column 1.
                x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap;
                g.DrawString(maxText, m_fontText, brush, x, y);
            }
            else if (lyr.ShowGridLine)
            {
                // The sample line runs across the full swatch width at the row's vertical middle.
                x = m_padding + itemWidth[0] + m_gap;
                g.DrawLine(lyr.LineStyle, new System.Drawing.Point((int)x, (int)(y + size.Height / 2)),
                                       new System.Drawing.Point((int)(x + m_colorrangeWidth), (int)(y + size.Height / 2)));
            }

            // Legend Title
            x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
            // Title x is the running sum: padding, column 0, gap, swatch, gap, column 1, gap.
            // Every row type uses this same position.
            g.DrawString(lyr.Name.ToString(), m_fontText, brush, x, y);
            y = y + m_gap + size.Height;
        }

        /// <summary>
        /// Draws particle-tracking rows with the same branch split as UpdateSize4LPT. shouldReturn
        /// true draws ramp rows, per drifter group when time release colouring is on. False draws
        /// trace lines and symbols for one row, or for each visible group when LayerOption is 5.
        /// </summary>
        private void DrawLPT(System.Drawing.Graphics g, System.Drawing.Brush brush, EFDC.LPTLayer lyr, ref float y)
        {
            if (!lyr.IsVisible)
                return;

            if (!lyr.IsLegendOn)
                return;

            SizeF size;
            float x;
            Rectangle rectangle;
            string maxText, minText;
            EFDC.Parameter.Parameter param = lyr.Parameter;

            var ramp = lyr.ColorRamp;

            Brush cbrush;
            var format = lyr.Format;
            var title = lyr.Name;
            bool shouldReturn = param.ID != EFDC.Parameters.LPT_Count ||
                                (lyr.LayerOption != -999 && lyr.LayerOption != 0 && lyr.LayerOption != 5);
            if (shouldReturn)
            {
                // With time-based release colouring, one ramp row per drifter group is drawn. When
                // the ramp is automatic, each group's own DayStart and DayEnd give its labels;
                // otherwise all groups share the ramp's min and max.
                if (lyr.LayerOption == 4 && lyr.UseTimeRelease)
                {
                    int groupCount = lyr.DrifterGroup.Count;
                    title = "";

                    for (int i = 0; i < groupCount; i++)
                    {
                        if (!ramp.IsAuto)
                        {
                            minText = ramp.MinValue.ToString(format);
                        }
                        else
                            minText = lyr.DrifterGroup[i].DayStart.ToString(format);

                        if (!ramp.IsAuto)
                        {
                            maxText = ramp.MaxValue.ToString(format);
                        }
                        else
                        {
                            maxText = lyr.DrifterGroup[i].DayEnd.ToString(format);
                        }

                        x = m_padding + itemWidth[0] + m_gap;
                        size = g.MeasureString(minText, m_fontText);
                        // The min label is right-aligned so it ends at padding plus column 0, one
                        // gap short of the swatch at padding + column 0 + gap.
                        x = m_padding + (itemWidth[0] - size.Width);
                        g.DrawString(minText, m_fontText, brush, x, y);

                        x = m_padding + itemWidth[0] + m_gap;
                        // The swatch is a whole-pixel rectangle one label tall, filled with the
                        // ramp's gradient brush for that rectangle.
                        rectangle = new Rectangle((int)x, (int)y, (int)m_colorrangeWidth, (int)size.Height);
                        cbrush = ramp.LinearBrush(rectangle);
                        g.FillRectangle(cbrush, rectangle);

                        size = g.MeasureString(maxText, m_fontText);
                        // The max label is right-aligned within column 1, so labels of different
                        // lengths share one right edge.
                        x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + (itemWidth[1] - size.Width);
                        g.DrawString(maxText, m_fontText, brush, x, y);

                        title = string.Format("{0}", lyr.DrifterGroup[i].ID);
                        if (lyr.LayerOption == 4)
                            if (lyr.UseTimeRelease)
                                title = title + " [Date Released]";
                            else
                                title = title + " [Elapsed Time]";
                        else if (lyr.TimeOption == 1)
                            title = title + ", Track: Last " + lyr.TimeLen.ToString() + " hrs";
                        else if (lyr.TimeOption == 3)
                            title = title + ", Track: To Current Time";
                        else if (lyr.TimeOption == 0)
                            title = title ?? "";
                        else if (lyr.TimeOption == 2)
                            title = title + "Entire Track";

                        size = g.MeasureString(title, m_fontText);
                        x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
                        g.DrawString(title, m_fontText, brush, x, y);

                        y = y + m_gap + size.Height;
                    }
                }
                else
                {
                    // The left label gets the minimum and the right label the maximum, even though
                    // the local names read the other way. IsAutoScaleView takes them from the view
                    // range; otherwise the layer's full Min and Max are used.
                    if (lyr.IsAutoScaleView)
                    {
                        maxText = param.DisplayValue(lyr.MinView).ToString(format);
                        minText = param.DisplayValue(lyr.MaxView).ToString(format);
                    }
                    else
                    {
                        maxText = param.DisplayValue(lyr.Min).ToString(format);
                        minText = param.DisplayValue(lyr.Max).ToString(format);
                    }

                    size = g.MeasureString(maxText, m_fontText);
                    x = m_padding + (itemWidth[0] - size.Width);
                    g.DrawString(maxText, m_fontText, brush, x, y);

                    x = m_padding + itemWidth[0] + m_gap;
                    rectangle = new Rectangle((int)x, (int)y, (int)m_colorrangeWidth, (int)size.Height);
                    cbrush = ramp.LinearBrush(rectangle);
                    g.FillRectangle(cbrush, rectangle);

                    size = g.MeasureString(minText, m_fontText);
                    x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + (itemWidth[1] - size.Width);
                    g.DrawString(minText, m_fontText, brush, x, y);

                    // The title rules for particle counts mirror UpdateSize4LPT: a base title from
                    // LayerOption, then a suffix from TimeOption. Other parameters use the name
                    // with the units prefix.
                    if (param.ID == EFDC.Parameters.LPT_Count)
                    {
                        if (lyr.LayerOption == 1)
                            title = "Particles Colored by Elevation";
                        else if (lyr.LayerOption == 2)
                            title = "Particles Colored by Depth";
                        else if (lyr.LayerOption == 3)
                            title = "Particles Colored by Layer";
                        else if (lyr.LayerOption == 4)
                            if (lyr.UseTimeRelease)
                                title = title + " [Date Released]";
                            else
                                title = title + " [Elapsed Time]";

                        if (lyr.TimeOption == 1)
                            title = title + ", Track: Last " + lyr.TimeLen.ToString() + " hrs";
                        else if (lyr.TimeOption == 3)
                            title = title + ", Track: To Current Time";
                        else if (lyr.TimeOption == 0)
                            title = title ?? "";
                        else if (lyr.TimeOption == 2)
                            title = title + "Entire Track";
                    }
                    else
                    {
                        title = param.DisplayUnits != null
                            ? title = lyr.Name + param.DisplayUnits.AsPrefix()
                            : lyr.Name;
                    }

                    size = g.MeasureString(title, m_fontText);
                    x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
                    g.DrawString(title, m_fontText, brush, x, y);
                    y = y + m_gap + size.Height;
                }
            }
            else
            {
                // The ramp values are set up here but not printed in this branch. Their measured
                // height only sets the vertical centre of the trace line and symbols.
                minText = ramp.MaxValue.ToString(format);
                maxText = ramp.MinValue.ToString(format);

                size = g.MeasureString(minText, m_fontText);
                // Only LayerOption 5 iterates over groups. Otherwise rowCount is 1 and index 0 is
                // read below, so DrifterGroup must hold at least one entry.
                int rowCount = 1;
                if (lyr.LayerOption == 5)
                    rowCount = lyr.DrifterGroup.Count;

                title = "";

                for (int i = 0; i < rowCount; i++)
                {
                    // Hidden groups are skipped only under LayerOption 5. A skipped group consumes
                    // no vertical space.
                    if (lyr.LayerOption != 5 || lyr.DrifterGroup[i].IsVisible)
                    {
                        x = m_padding + itemWidth[0] + m_gap;
                        // A trace line is drawn only when a track is shown (TimeOption not 0) and
                        // the group has an ID. It starts two gaps into the swatch and ends at its
                        // right edge.
                        if (lyr.TimeOption != 0 && !string.IsNullOrEmpty(lyr.DrifterGroup[i].ID))
                            g.DrawLine(lyr.DrifterGroup[i].DrifterTrace, x + (2 * m_gap), y + size.Height / 2, x + m_colorrangeWidth, y + size.Height / 2);

                        // The initial-position symbol sits at the start of the trace. It is copied
                        // from the group's SymbolIC at a fixed size of 12 and skipped when that
                        // symbol's style is Unknown.
                        if (lyr.ShowIP)
                        {
                            SymbolObject icSymbol = new SymbolObject();
                            icSymbol.GetProperties(lyr.DrifterGroup[i].SymbolIC);
                            icSymbol.Size = 12;
                            // NoSymStyle overrides the symbol with an empty circle whose outline
                            // takes the fill colour.
                            if (lyr.NoSymStyle)
                            {
                                icSymbol.Style = SymbolStyle.EmptyCircle;
                                icSymbol.Outline.Color = icSymbol.FillColor;
                            }

                            if (lyr.DrifterGroup[i].SymbolIC.Style != SymbolStyle.Unknown)
                                icSymbol.DrawGDI(g, x + (2 * m_gap), y + size.Height / 2);
                        }

                        var symbol = new SymbolObject();
                        symbol.GetProperties(lyr.DrifterGroup[i].Symbol);
                        symbol.Size = 12;
                        if (lyr.NoSymStyle)
                        {
                            symbol.Style = SymbolStyle.EmptyCircle;
                            symbol.Outline.Color = symbol.FillColor;
                        }
                        // The current-position marker sits at the trace end when a track is drawn,
                        // or in the swatch centre when only the current time is shown.
                        if (lyr.DrifterGroup[i].Symbol.Style != SymbolStyle.Unknown)
                            if (lyr.TimeOption != 0)
                                symbol.DrawGDI(g, x + m_colorrangeWidth, y + size.Height / 2);
                            else
                                symbol.DrawGDI(g, x + m_colorrangeWidth / 2, y + size.Height / 2);

                        if (lyr.LayerOption == 5)
                        {
                            title = lyr.DrifterGroup[i].ID;
                        }
                        else
                        {
                            title = lyr.Name;
                            if (lyr.LayerOption == 4)
                                if (lyr.UseTimeRelease)
                                    title = title + " [Date Released]";
                                else
                                    title = title + " [Elapsed Time]";
                            else if (lyr.TimeOption == 1)
                                title = "Particles: Last " + lyr.TimeLen.ToString() + " hrs";
                            else if (lyr.TimeOption == 3)
                                title = "Particles: To Current Time";
                            else if (lyr.TimeOption == 0)
                                title = "Particles: Current Time";
                            else if (lyr.TimeOption == 2)
                                title = "Entire Track";
                        }
                        size = g.MeasureString(title, m_fontText);
                        x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
                        g.DrawString(title, m_fontText, brush, x, y);
                        // These rows advance by half the padding instead of a gap. UpdateSize4LPT
                        // counts a full gap per row, so the measured height slightly exceeds what
                        // these rows use.
                        y = y + m_padding / 2 + size.Height;
                    }
                }
            }
        }

        /// <summary>
        /// Draws a habitat row matching UpdateSize4Habitat. Opt 1 shows a dark green swatch with
        /// "&gt;=3.000" after it. Opt 2 shows a dark green swatch plus tide-line ID when the file
        /// exists. Opt 3 shows a ramp with converted min and max labels. The title is always
        /// written in the title column.
        /// </summary>
        private void DrawHabitat(System.Drawing.Graphics g, System.Drawing.Brush brush, EFDC.HabitatLayer lyr, ref float y)
        {
            if (!lyr.IsVisible)
                return;

            if (!lyr.IsLegendOn)
                return;

            float x;
            SizeF size;
            var ramp = lyr.ColorRamp;
            EFDC.Parameter.Parameter param = lyr.Parameter;
            var title = lyr.Name;
            string minText;
            minText = "";
            string maxText;
            maxText = "";

            if (lyr.Opt == 1)
            {
                maxText = ">=3.000";
                // The swatch height is taken from measuring "H", one text line tall, because no
                // label is drawn on its left.
                size = g.MeasureString("H", m_fontText);
                x = m_padding + itemWidth[0] + m_gap;
                System.Drawing.Rectangle rect = new Rectangle((int)x, (int)y, (int)m_colorrangeWidth, (int)size.Height);
                g.FillRectangle(new SolidBrush(System.Drawing.Color.DarkGreen), rect);

                size = g.MeasureString(maxText, m_fontText);
                // The threshold text starts one gap after the swatch, left-aligned in column 1.
                x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap;
                g.DrawString(maxText, m_fontText, brush, x, y);
            }
            else if (lyr.Opt == 2)
            {
                // When the tide-line file is missing, Opt 2 and Opt 3 draw no swatch and no
                // labels, only the plain name. UpdateSize4Habitat measures the same fallback.
                if (System.IO.File.Exists(lyr.Critical.TideLine))
                {
                    title = title + " ID:" + System.IO.Path.GetFileNameWithoutExtension(lyr.Critical.TideLine);

                    size = g.MeasureString("H", m_fontText);
                    x = m_padding + itemWidth[0] + m_gap;
                    System.Drawing.Rectangle rect = new Rectangle((int)x, (int)y, (int)m_colorrangeWidth, (int)size.Height);
                    g.FillRectangle(new SolidBrush(System.Drawing.Color.DarkGreen), rect);
                }
            }
            else if (lyr.Opt == 3)
            {
                if (System.IO.File.Exists(lyr.Critical.TideLine))
                {
                    title = title + " ID:" + System.IO.Path.GetFileNameWithoutExtension(lyr.Critical.TideLine);
                    minText = param.DisplayValue(ramp.MinValue).ToString(lyr.Format);
                    maxText = param.DisplayValue(ramp.MaxValue).ToString(lyr.Format);

                    size = g.MeasureString(minText, m_fontText);
                    // The min label is right-aligned against the swatch as in DrawColorRamp, and
                    // the swatch is filled by FillColorRamp.
                    x = m_padding + (itemWidth[0] - size.Width) + m_gap;
                    g.DrawString(minText, m_fontText, brush, x, y);
                    x = m_padding + itemWidth[0] + m_gap;
                    FillColorRamp(g, ramp, x, y, size);

                    size = g.MeasureString(maxText, m_fontText);
                    x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap;
                    g.DrawString(maxText, m_fontText, brush, x, y);
                }
            }

            size = g.MeasureString(title, m_fontText);
            x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
            g.DrawString(title, m_fontText, brush, x, y);
            y = y + m_gap + size.Height;
        }

        /// <summary>
        /// Draws an overlay row whose sample depends on the source. A shapefile's ShapeFileType
        /// value selects marker and line, marker only, or line only. Other files follow the layer's
        /// IsShowLines and IsShowMarkers flags. The name always goes in the title column.
        /// </summary>
        private void DrawOverlay(System.Drawing.Graphics g, System.Drawing.Brush brush, Common.ViewLayers.OverlayLayer lyr, ref float y)
        {
            if (!lyr.IsVisible)
                return;

            if (!lyr.IsLegendOn)
                return;

            SizeF size;
            float x;
            // The extension is lowercased so ".SHP" and ".shp" take the same branch.
            string ext = System.IO.Path.GetExtension(lyr.FileName).ToLower();
            var symbol = new SymbolObject(lyr.MarkerStyle.Style, lyr.MarkerStyle.FillColor);
            symbol.GetProperties(lyr.MarkerStyle);

            size = g.MeasureString(lyr.Name.ToString(), m_fontText);
            // Markers larger than 80% of the text height are shrunk so they fit the row. For
            // example, a 15-pixel line caps the marker at 12; smaller markers keep their size.
            if (lyr.MarkerStyle.Size > (size.Height * 0.8f))
            {
                symbol.Size = size.Height * 0.8f;
            }

            // The symbol is then drawn at half scale.
            symbol.Scale = 0.5f;

            // Type 0 draws the marker over a line and type 2 draws the marker alone; any other
            // type draws only the line. All are centred vertically in the row.
            if (ext == ".shp")
            {
                int shpType = lyr.ShapeFileType();
                x = m_padding + itemWidth[0] + m_gap;
                if (shpType == 0)
                {
                    symbol.DrawGDI(g, x + m_colorrangeWidth / 2, y + size.Height / 2);
                    g.DrawLine(lyr.LineStyle, new System.Drawing.Point((int)x, (int)(y + size.Height / 2)),
                                       new System.Drawing.Point((int)(x + m_colorrangeWidth), (int)(y + size.Height / 2)));
                }
                else if (shpType == 2)
                {
                    symbol.DrawGDI(g, x + m_colorrangeWidth / 2, y + size.Height / 2);

                }
                else
                {
                    g.DrawLine(lyr.LineStyle, new System.Drawing.Point((int)x, (int)(y + size.Height / 2)),
                                        new System.Drawing.Point((int)(x + m_colorrangeWidth), (int)(y + size.Height / 2)));
                }

                x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
                g.DrawString(lyr.Name.ToString(), m_fontText, brush, x, y);
                y = y + m_gap + size.Height;
            }
            else
            {
                // Re-measures the name; the result is identical to the measurement above and sets
                // the row height.
                size = g.MeasureString(lyr.Name.ToString(), m_fontText);

                x = m_padding + itemWidth[0] + m_gap;
                // Either sample, both or neither may appear; the name row is drawn regardless.
                if (lyr.IsShowLines)
                    g.DrawLine(lyr.LineStyle, new System.Drawing.Point((int)x, (int)(y + size.Height / 2)),
                                     new System.Drawing.Point((int)(x + m_colorrangeWidth), (int)(y + size.Height / 2)));
                if (lyr.IsShowMarkers)
                    symbol.DrawGDI(g, x + m_colorrangeWidth / 2, y + size.Height / 2);

                x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
                g.DrawString(lyr.Name.ToString(), m_fontText, brush, x, y);
                y = y + m_gap + size.Height;
            }
        }

        /// <summary>
        /// Draws a unique-class scatter row: a square of the layer's point colour and Size, with
        /// its top-left corner at the swatch's centre, followed by the name.
        /// </summary>
        private void DrawScatter(System.Drawing.Graphics g, System.Drawing.Brush brush, Common.ViewLayers.ScatterLayer lyr, ref float y)
        {
            if (!lyr.IsVisible)
                return;

            if (!lyr.IsLegendOn)
                return;

            SizeF size;
            float x;

            size = g.MeasureString(lyr.Name.ToString(), m_fontText);

            x = m_padding + itemWidth[0] + m_gap;
            SolidBrush cbrush = new SolidBrush(lyr.ColorPoint);
            g.FillRectangle(cbrush, x + m_colorrangeWidth / 2, y + size.Height / 2, lyr.Size, lyr.Size);

            x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
            g.DrawString(lyr.Name.ToString(), m_fontText, brush, x, y);
            y = y + m_gap + size.Height;
        }

        /// <summary>
        /// Draws a marker in the swatch centre, when markers are visible, using the layer's symbol
        /// style with outline and fill in the same colour. The name follows in the title column.
        /// </summary>
        private void DrawSymbol(System.Drawing.Graphics g, System.Drawing.Brush brush, EFDC_Layer lyr, ref float y)
        {
            if (!lyr.IsVisible)
                return;

            if (!lyr.IsLegendOn)
                return;

            SizeF size;
            float x;

            size = g.MeasureString(lyr.Name.ToString(), m_fontText);

            if (lyr.IsMarkerVisible)
            {
                x = m_padding + itemWidth[0] + m_gap;
                SymbolObject symbol = new SymbolObject(lyr.Symbol.Style, lyr.Symbol.FillColor);
                symbol.Outline.Color = lyr.Symbol.FillColor;
                symbol.DrawGDI(g, x + m_colorrangeWidth / 2, y + size.Height / 2);
            }

            x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
            g.DrawString(lyr.Name.ToString(), m_fontText, brush, x, y);
            y = y + m_gap + size.Height;
        }

        /// <summary>
        /// Every failure here is caught and ignored, so a broken ship-track layer leaves y
        /// unchanged and painting continues with the next layer.
        /// </summary>
        private void DrawShipTrack(System.Drawing.Graphics g, System.Drawing.Brush brush, EFDC.ShipTrackLayer lyr, ref float y)
        {
            try
            {
                if (lyr == null)
                    return;

                // A null name is replaced on the layer itself with an empty string, so the
                // measurement and drawing below have text to work with.
                if (String.IsNullOrEmpty(lyr.Name))
                    lyr.Name = "";

                if (!lyr.IsVisible)
                    return;

                if (!lyr.IsLegendOn)
                    return;
                SizeF size;
                float x;
                size = g.MeasureString(lyr.Name.ToString(), m_fontText);

                x = m_padding + itemWidth[0] + m_gap;
                SolidBrush cbrush = new SolidBrush(System.Drawing.Color.Gray);
                // The left half of the swatch uses the past-track style and the right half the
                // future-track style, meeting at the centre.
                g.DrawLine(lyr.StylePast, new System.Drawing.Point((int)x, (int)(y + size.Height / 2)),
                                   new System.Drawing.Point((int)(x + m_colorrangeWidth / 2), (int)(y + size.Height / 2)));

                g.DrawLine(lyr.StyleFuture, new System.Drawing.Point((int)(x + m_colorrangeWidth / 2), (int)(y + size.Height / 2)),
                                   new System.Drawing.Point((int)(x + m_colorrangeWidth), (int)(y + size.Height / 2)));

                // A gray square marks the ship near the midpoint. For example, Size 6 at
                // mid-height 10 gives a square 8 pixels wide whose top is at 2, starting one gap
                // left of centre.
                g.FillRectangle(cbrush, x + m_colorrangeWidth / 2 - m_gap, y + size.Height / 2 - lyr.Size - 2, lyr.Size + 2, lyr.Size + 2);
                x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
                g.DrawString(lyr.Name.ToString(), m_fontText, brush, x, y);
                y = y + m_gap + size.Height;
            }
            catch { }
        }

        /// <summary>
        /// Draws an ADCP row: an optional transect tick, an arrow one swatch long, the speed that
        /// length represents, and the name.
        /// </summary>
        private void DrawADCP(System.Drawing.Graphics g, System.Drawing.Brush brush, Common.ViewLayers.ADCPLayer lyr, ref float y)
        {

            if (!lyr.IsVisible)
                return;

            if (!lyr.IsLegendOn)
                return;

            SizeF size;
            float x;

            size = g.MeasureString(lyr.Name.ToString(), m_fontText);
            x = m_padding + itemWidth[0] + m_gap;
            // The transect tick is a 10-pixel vertical stroke at the swatch's left edge, centred
            // on the row, drawn only when the transect is shown.
            PointF point1 = new PointF(x, y + size.Height / 2 - 5);
            PointF point2 = new PointF(x, y + size.Height / 2 + 5);
            if (lyr.ShowTransect)
                g.DrawLine(lyr.TransetStyle, point1, point2);

            point1 = new PointF(x, y + size.Height / 2);
            point2 = new PointF(x + m_colorrangeWidth, y + size.Height / 2);
            lyr.DrawArrow(g, point1, point2);

            // Same scale rule as UpdateSize: the one-inch arrow length divided by Scale, or 1 for
            // a near-zero Scale. The label here uses the layer's LabelFormat and its height sets
            // the row advance.
            float scale = lyr.Scale < 0.000000001d ? 1 : m_colorrangeWidth / lyr.Scale;
            var value = scale.ToString(lyr.LabelFormat) + " (m/s)";
            size = g.MeasureString(value, m_fontText);
            x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap;
            g.DrawString(value, m_fontText, brush, x, y);

            x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
            g.DrawString(lyr.Name.ToString(), m_fontText, brush, x, y);

            y = y + m_gap + size.Height;
        }

        /// <summary>
        /// Draws a vector arrow spanning the swatch, whole-pixel rounded, then the scale text from
        /// ScaleFormat for that same pixel length in column 1. The same call in UpdateSize sized
        /// the column, so both agree.
        /// </summary>
        private void DrawVector(System.Drawing.Graphics g, System.Drawing.Brush brush, EFDC.EE_Vector2D lyr, ref float y)
        {
            if (!lyr.IsVisible)
                return;

            if (!lyr.IsLegendOn)
                return;

            SizeF size;
            float x;

            size = g.MeasureString(lyr.Name.ToString(), m_fontText);

            x = m_padding + itemWidth[0] + m_gap;

            lyr.DrawArrow(g, new PointF((int)x, (int)(y + size.Height / 2)),
                new PointF((int)(x + m_colorrangeWidth), (int)(y + size.Height / 2)), true);

            var scaleString = lyr.ScaleFormat(m_colorrangeWidth);
            size = g.MeasureString(scaleString, m_fontText);

            x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap;
            g.DrawString(scaleString, m_fontText, brush, x, y);

            x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
            g.DrawString(lyr.Name.ToString(), m_fontText, brush, x, y);
            y = y + m_gap + size.Height;
        }

        /// <summary>
        /// Draws up to two mask rows. Fully masked cells use LineStyle and partially masked cells
        /// use BlockLine, matching the two rows counted in UpdateSize. With neither kind of mask
        /// present, nothing is drawn and y is unchanged.
        /// </summary>
        private void DrawMarks(System.Drawing.Graphics g, System.Drawing.Brush brush, EFDC.MaskLayer lyr, ref float y, bool showline = true)
        {
            if (!lyr.IsVisible)
                return;

            if (!lyr.IsLegendOn)
                return;

            SizeF size;
            float x;

            if (lyr.HasMask())
            {
                size = g.MeasureString(lyr.Name.Trim(), m_fontText);

                x = m_padding + itemWidth[0] + m_gap;
                if (showline)
                    g.DrawLine(lyr.LineStyle, new System.Drawing.Point((int)x, (int)(y + size.Height / 2)),
                                       new System.Drawing.Point((int)(x + m_colorrangeWidth), (int)(y + size.Height / 2)));

                x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
                g.DrawString(lyr.Name.Trim(), m_fontText, brush, x, y);
                y = y + m_gap + size.Height;
            }

            if (lyr.HasMask(true))
            {
                var title = lyr.Name.Trim() + " (Partially)";

                size = g.MeasureString(title, m_fontText);

                x = m_padding + itemWidth[0] + m_gap;
                if (showline)
                    g.DrawLine(lyr.BlockLine, new System.Drawing.Point((int)x, (int)(y + size.Height / 2)),
                                       new System.Drawing.Point((int)(x + m_colorrangeWidth), (int)(y + size.Height / 2)));

                x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
                g.DrawString(title, m_fontText, brush, x, y);
                y = y + m_gap + size.Height;
            }
        }

        /// <summary>
        /// Draws a line sample across the swatch and the name; showline false draws only the name.
        /// A layer with a null or empty name adds no row here at all.
        /// </summary>
        private void DrawLine(System.Drawing.Graphics g, System.Drawing.Brush brush, Common.ViewLayers.Layer lyr, ref float y, bool showline = true)
        {
            if (!lyr.IsVisible)
                return;

            if (!lyr.IsLegendOn)
                return;

            if (!String.IsNullOrEmpty(lyr.Name))
            {
                SizeF size;
                float x;

                size = g.MeasureString(lyr.Name.ToString(), m_fontText);
                x = m_padding + itemWidth[0] + m_gap;
                if (showline)
                    g.DrawLine(lyr.LineStyle, new System.Drawing.Point((int)x, (int)(y + size.Height / 2)),
                                       new System.Drawing.Point((int)(x + m_colorrangeWidth), (int)(y + size.Height / 2)));

                x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
                g.DrawString(lyr.Name.ToString(), m_fontText, brush, x, y);
                y = y + m_gap + size.Height;
            }
        }

        /// <summary>
        /// Draws a small 3-by-2 cell grid across the swatch as the sample for grid layers, using a
        /// pen copied from the layer's line colour and width, then the name.
        /// </summary>
        private void DrawGridSymbol(System.Drawing.Graphics g, System.Drawing.Brush brush, Common.ViewLayers.Layer lyr, ref float y)
        {
            if (!lyr.IsVisible)
                return;

            if (!lyr.IsLegendOn)
                return;

            SizeF size;
            float x;
            size = g.MeasureString(lyr.Name.ToString(), m_fontText);

            x = m_padding + itemWidth[0] + m_gap;

            var boxW = m_colorrangeWidth;             // legend width for boxes
            // The box is 80% of the text height, centred on the row. With a 96-pixel swatch and
            // 15-pixel text, cells are 32 wide and 6 tall inside a 96 × 12 box.
            var boxH = size.Height * 0.8f;
            var cols = 3;
            var rows = 2;
            var colW = boxW / cols;
            var rowH = boxH / rows;

            var yMid = y + size.Height / 2f;
            var rectTop = yMid - boxH / 2f;

            // A new pen is created and disposed locally, so the layer's own LineStyle pen is never
            // altered or disposed here.
            using (var pen = new Pen(lyr.LineStyle.Color, lyr.LineStyle.Width))
            {
                // Outer rectangle
                g.DrawRectangle(pen, x, rectTop, boxW, boxH);

                // Vertical lines
                for (var c = 1; c < cols; c++)
                {
                    var vx = x + c * colW;
                    g.DrawLine(pen, vx, rectTop, vx, rectTop + boxH);
                }

                // Horizontal lines
                for (var r = 1; r < rows; r++)
                {
                    var hy = rectTop + r * rowH;
                    g.DrawLine(pen, x, hy, x + boxW, hy);
                }
            }

            // draw label
            var textX = x + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
            g.DrawString(lyr.Name.ToString(), m_fontText, brush, textX, y);

            // y advances by text height plus one gap, the same step as the other single-line rows.
            y = y + (size.Height + m_gap);
        }

        /// <summary>
        /// Draws a single outlined box as the layer sample instead of a grid, with the name after
        /// it. A layer with an empty name adds no row.
        /// </summary>
        private void DrawGridBox(System.Drawing.Graphics g, System.Drawing.Brush brush, Common.ViewLayers.Layer lyr, ref float y)
        {
            if (!lyr.IsVisible)
                return;

            if (!lyr.IsLegendOn)
                return;

            if (!String.IsNullOrEmpty(lyr.Name))
            {
                SizeF size = g.MeasureString(lyr.Name.ToString(), m_fontText);
                float x = m_padding + itemWidth[0] + m_gap;

                float boxW = m_colorrangeWidth;              // legend width for the label
                float boxH = size.Height * 0.8f;
                float cx = x + boxW / 4f;                  // center the box in the reserved space
                float cy = y + size.Height / 2f;
                float boxTop = cy - boxH / 2f;

                using (var pen = new Pen(lyr.LineStyle.Color, lyr.LineStyle.Width))
                {
                    // The box is half the swatch wide and starts a quarter in. For example, a
                    // 96-pixel swatch gives a 48-pixel box starting at x + 24.
                    g.DrawRectangle(pen, cx, boxTop, boxW / 2, boxH);
                }

                // draw label
                float textX = x + boxW + m_gap + itemWidth[1] + m_gap;
                g.DrawString(lyr.Name.ToString(), m_fontText, brush, textX, y);

                // advance
                y = y + (size.Height + m_gap);
            }
        }

        /// <summary>
        /// Draws a ramp row for model layers. The label texts come from the same rules as the
        /// EFDC_Layer overload of UpdateSize4ColorRamp, so the measured columns fit. The min label
        /// is right-aligned left of the swatch, the max label after it, and the title last.
        /// </summary>
        private void DrawColorRamp(System.Drawing.Graphics g, System.Drawing.Brush brush, EFDC_Layer lyr, ref float y)
        {
            if (!lyr.IsVisible)
                return;

            if (!lyr.IsLegendOn)
                return;

            string maxText;
            string minText;
            SizeF size;
            float x;
            var ramp = lyr.ColorRamp;
            EFDC.Parameter.Parameter param = lyr.Parameter;

            if (param == null)
                return;

            bool isNutrientLimit = (param.ID == EFDC.Parameters.WQ_LimNPC || param.ID == EFDC.Parameters.WQ_LimNPD || param.ID == EFDC.Parameters.WQ_LimNPG);

            if (isNutrientLimit)
            {
                minText = "N";
                maxText = "P";
            }
            else if (ramp.MinValue == float.MinValue || ramp.MaxValue == float.MaxValue)
            {
                minText = "-1e+32";
                maxText = "1e+32";
            }
            else if (ramp.IsReverseLegend == true)
            {
                if (lyr is EFDC.EE_Volume)
                {
                    minText = ramp.MaxValue.ToString(lyr.Format);
                    maxText = ramp.MinValue.ToString(lyr.Format);
                }
                else
                {
                    minText = param.DisplayValue(ramp.MaxValue).ToString(lyr.Format);
                    maxText = param.DisplayValue(ramp.MinValue).ToString(lyr.Format);
                }
            }
            else
            {
                if (lyr is EFDC.EE_Volume)
                {
                    minText = ramp.MinValue.ToString(lyr.Format);
                    maxText = ramp.MaxValue.ToString(lyr.Format);
                }
                else
                {
                    minText = param.DisplayValue(ramp.MinValue).ToString(lyr.Format);
                    maxText = param.DisplayValue(ramp.MaxValue).ToString(lyr.Format);
                }
            }
            size = g.MeasureString(minText, m_fontText);
            // Adding the gap to the right-aligned position makes the label end exactly where the
            // swatch begins.
            x = m_padding + (itemWidth[0] - size.Width) + m_gap;
            g.DrawString(minText, m_fontText, brush, x, y);
            x = m_padding + itemWidth[0] + m_gap;
            FillColorRamp(g, ramp, x, y, size);

            size = g.MeasureString(maxText, m_fontText);
            x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap;
            g.DrawString(maxText, m_fontText, brush, x, y);

            // The title rule must stay identical to the sizing method, or a long units title can
            // overflow the computed width.
            var title = lyr.NameWithUnits;
            if ((param.ID == EFDC.Parameters.WQ_DOX) && (lyr.WQOption != 0))
                title = lyr.Name;
            size = g.MeasureString(title, m_fontText);
            x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
            g.DrawString(title, m_fontText, brush, x, y);

            y = y + m_gap + size.Height;
        }

        /// <summary>
        /// Fills one swatch-sized rectangle, one text line tall, at (x, y), either with a
        /// left-to-right gradient along the row's middle or with a solid colour for unique-symbol
        /// ramps. Each brush is disposed after use.
        /// </summary>
        private void FillColorRamp(System.Drawing.Graphics g, Common.Graphics.ColorRamp ramp, float x, float y, System.Drawing.SizeF size)
        {
            System.Drawing.Rectangle rectangle = new Rectangle((int)x, (int)y, (int)m_colorrangeWidth, (int)size.Height);
            PointF point1 = new PointF((int)x, (int)(y + size.Height / 2));
            PointF point2 = new PointF((int)(x + m_colorrangeWidth), (int)(y + size.Height / 2));

            // Ramps of type FillWithUniqueSymbol show a single colour rather than a gradient.
            if (ramp.Type != Common.Graphics.ColorFillStyle.FillWithUniqueSymbol)
            {
                // The gradient runs right to left only when the ramp is reversed and the legend is
                // not. A reversed legend already swaps the printed labels, so flipping the
                // gradient as well would cancel that out.
                using (Brush cbrush = ramp.IsReverseLegend == false && ramp.IsReverse == true
                    ? ramp.LinearBrush(point2, point1)
                    : ramp.LinearBrush(point1, point2))
                {
                    g.FillRectangle(cbrush, rectangle);
                }
            }
            else
            {
                using (Brush cbrush = new SolidBrush(ramp.SingleColor))
                {
                    g.FillRectangle(cbrush, rectangle);
                }
            }
        }

        /// <summary>
        /// Draws a scatter ramp row with raw ramp values formatted by the ramp's format, or "F4"
        /// when none is set, matching the scatter overload of UpdateSize4ColorRamp.
        /// </summary>
        private void DrawColorRamp(System.Drawing.Graphics g, System.Drawing.Brush brush, Common.ViewLayers.ScatterLayer lyr, ref float y)
        {
            if (!lyr.IsVisible)
                return;

            if (!lyr.IsLegendOn)
                return;

            string maxText;
            string minText;
            SizeF size;
            float x;
            var ramp = lyr.ColorRamp;
            var format = ramp.Format ?? "F4";
            minText = ramp.MinValue.ToString(format);
            maxText = ramp.MaxValue.ToString(format);

            size = g.MeasureString(minText, m_fontText);
            x = m_padding + (itemWidth[0] - size.Width) + m_gap;
            g.DrawString(minText, m_fontText, brush, x, y);
            x = m_padding + itemWidth[0] + m_gap;
            FillColorRamp(g, ramp, x, y, size);

            size = g.MeasureString(maxText, m_fontText);
            x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap;
            g.DrawString(maxText, m_fontText, brush, x, y);

            var title = lyr.Name;
            size = g.MeasureString(title, m_fontText);
            x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
            g.DrawString(title, m_fontText, brush, x, y);

            y = y + m_gap + size.Height;
        }

        /// <summary>
        /// Draws a DEM ramp row. Labels use LabelFormat and swap ends when the legend is reversed,
        /// matching UpdateSize4DemLayer.
        /// </summary>
        private void DrawDemLayer(System.Drawing.Graphics g, System.Drawing.Brush brush, Common.ViewLayers.DemLayer lyr, ref float y)
        {
            if (!lyr.IsVisible)
                return;

            if (!lyr.IsLegendOn)
                return;

            string maxText;
            string minText;
            SizeF size;
            float x;
            var ramp = lyr.ColorRamp;
            if (ramp.IsReverseLegend == true)
            {
                minText = ramp.MaxValue.ToString(lyr.LabelFormat);
                maxText = ramp.MinValue.ToString(lyr.LabelFormat);
            }
            else
            {
                minText = ramp.MinValue.ToString(lyr.LabelFormat);
                maxText = ramp.MaxValue.ToString(lyr.LabelFormat);
            }
            size = g.MeasureString(minText, m_fontText);
            x = m_padding + (itemWidth[0] - size.Width) + m_gap;
            g.DrawString(minText, m_fontText, brush, x, y);
            x = m_padding + itemWidth[0] + m_gap;
            FillColorRamp(g, ramp, x, y, size);

            size = g.MeasureString(maxText, m_fontText);
            x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap;
            g.DrawString(maxText, m_fontText, brush, x, y);

            var title = lyr.Name;
            size = g.MeasureString(title, m_fontText);
            x = m_padding + itemWidth[0] + m_gap + m_colorrangeWidth + m_gap + itemWidth[1] + m_gap;
            g.DrawString(title, m_fontText, brush, x, y);
            y = y + m_gap + size.Height;
        }

        /// <summary>
        /// Saves the title, time text and one entry set per layer to a named INI file section. Keys
        /// are numbered from 1, for example "Layer_3.Min" for the third layer.
        /// </summary>
        public void WriteIniFile(string fileName, string Section)
        {
            float min = 0.0f, max = 0.0f;
            bool IsVisible = false, IsLegendOn = false;
            double pscale = 0;
            string name = "";

            string Prefix;
            // The INI file object is disposed in the finally block even when writing throws.
            IniFile fi = new IniFile(fileName);

            try
            {
                fi.WriteString(Section, "Title", m_title);
                fi.WriteString(Section, "Time", m_time);

                // min, max, pscale and name are declared once outside the loop and are refreshed
                // only when a matching layer is visible with its legend on. A layer that matches
                // no branch writes the values left from an earlier layer, and IsVisible and
                // IsLegendOn are reset only by matching branches.
                for (Int32 index = 0; index < m_layers.Count; index++)
                {
                    dynamic layer = m_layers[index];

                    if (layer is EFDC.EE_Surface)
                    {
                        EFDC.EE_Surface sedlyr = (EFDC.EE_Surface)layer;
                        IsVisible = sedlyr.IsVisible;
                        IsLegendOn = sedlyr.IsLegendOn;
                        if (IsVisible && IsLegendOn)
                        {
                            min = sedlyr.ColorRamp.MinValue;
                            max = sedlyr.ColorRamp.MaxValue;
                            name = sedlyr.Name;
                        }
                    }
                    else if (layer is EFDC.EE_Vector2D)
                    {
                        EFDC.EE_Vector2D vec = (EFDC.EE_Vector2D)layer;
                        IsVisible = vec.IsVisible;
                        IsLegendOn = vec.IsLegendOn;

                        if (IsVisible && IsLegendOn)
                        {
                            pscale = vec.Scale;
                            name = vec.Name;
                        }
                    }
                    else if (layer is EFDC_Layer efdclyr)
                    {
                        IsVisible = efdclyr.IsVisible;
                        IsLegendOn = efdclyr.IsLegendOn;
                        if (IsVisible && IsLegendOn)
                        {
                            name = efdclyr.Name;
                        }
                    }

                    // Every layer writes all six keys, whatever its type, so readers always find a
                    // complete set for each index.
                    Prefix = $"Layer_{index + 1}";
                    fi.WriteBoolean(Section, Prefix + ".IsVisible", IsVisible);
                    fi.WriteBoolean(Section, Prefix + ".IsLegendOn", IsLegendOn);
                    fi.WriteDouble(Section, Prefix + ".Min", min);
                    fi.WriteDouble(Section, Prefix + ".Max", max);
                    fi.WriteDouble(Section, Prefix + ".Scale", pscale);
                    fi.WriteString(Section, Prefix + ".Name", name);
                }
            }
            finally
            {
                fi?.Dispose();
            }
        }

        /// <summary>
        /// Writes the legend settings as "Prefix.Key=value" lines to an open stream. For example,
        /// prefix "Legend1" gives "Legend1.Title=...". Colour, fonts and border pen go through
        /// IniFile's writer helpers.
        /// </summary>
        public override void WriteIniFile(System.IO.StreamWriter fo, string Prefix)
        {
            float min = 0.0f, max = 0.0f;
            bool IsVisible = false, IsLegendOn = false;
            double pscale = 0;
            string name = "";

            fo.WriteLine(Prefix + ".Title={0}", m_title);
            fo.WriteLine(Prefix + ".Time={0}", m_time);
            fo.WriteLine(Prefix + ".ShowTime={0}", ShowTime);

            // These six entries are written from the local starting values: false, false, 0, 0, 0
            // and an empty name. They do not come from any layer.
            fo.WriteLine(Prefix + ".IsVisible={0}", IsVisible);
            fo.WriteLine(Prefix + ".IsLegendOn={0}", IsLegendOn);
            fo.WriteLine(Prefix + ".Min={0}", min);
            fo.WriteLine(Prefix + ".Max={0}", max);
            fo.WriteLine(Prefix + ".Scale={0}", pscale);
            fo.WriteLine(Prefix + ".Name={0}", name);

            IniFile.WriteColor(fo, Prefix + ".TextColor", m_textcolor);
            IniFile.WriteFont(fo, Prefix + ".FontHeader", m_fontHeader);
            IniFile.WriteFont(fo, Prefix + ".FontTime", m_fontTime);
            IniFile.WriteFont(fo, Prefix + ".FontText", m_fontText);
            IniFile.WritePen(fo, Prefix + ".Border", m_border);
        }

        /// <summary>
        /// Reads back the keys written by the stream overload of WriteIniFile. The title is
        /// replaced only when LoadTitle is set; otherwise the current title is kept. The time
        /// defaults to empty and ShowTime to true when their keys are absent.
        /// </summary>
        public void ReadIniFile(IniFile fi, string Section, string Prefix, bool LoadTitle = false)
        {
            float min = 0.0f, max = 0.0f;
            bool IsVisible = false, IsLegendOn = false;
            float pscale = 1;
            string name = "";

            if (LoadTitle)
                m_title = fi.ReadString(Section, Prefix + ".Title", "");
            m_time = fi.ReadString(Section, Prefix + ".Time", "");
            ShowTime = fi.ReadBoolean(Section, Prefix + ".ShowTime", true);

            IsVisible = fi.ReadBoolean(Section, Prefix + ".IsVisible", false);
            IsLegendOn = fi.ReadBoolean(Section, Prefix + ".IsLegendOn", false);
            min = (float)fi.ReadDouble(Section, Prefix + ".Min", 0);
            max = (float)fi.ReadDouble(Section, Prefix + ".Max", 0);
            // The per-layer values are read into locals only; they do not change the control's
            // state.
            pscale = (float)fi.ReadDouble(Section, Prefix + ".Scale", 0);

            m_textcolor = fi.ReadColor(Section, Prefix + ".TextColor", "");
            name = fi.ReadString(Section, Prefix + ".Name", "");

            // Fonts and the border pen are assigned to the fields directly, bypassing the property
            // setters. Unlike those setters, this does not recompute the size or repaint, so call
            // UpdateSize and Invalidate after reading.
            m_fontHeader = fi.ReadFont(Section, Prefix + ".FontHeader");
            m_fontTime = fi.ReadFont(Section, Prefix + ".FontTime");
            m_fontText = fi.ReadFont(Section, Prefix + ".FontText");

            m_border = fi.ReadPen(Section, Prefix + ".Border", null);
        }

        /// <summary>
        /// Sets the control name to "EE_Legend" inside a SuspendLayout/ResumeLayout pair, without
        /// forcing a layout pass on resume.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            Name = "EE_Legend";
            ResumeLayout(false);

        }

        /// <summary>
        /// Opens the legend settings dialog through DialogService, passing "Legend Settings" as the
        /// title.
        /// </summary>
        private void menuSettings_Click(object sender, EventArgs e)
        {
            DialogService.Show("Legend Settings");
        }
    }
}
