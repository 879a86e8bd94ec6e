using EVRALIX.Common;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.Controls;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Layers.Overlays;
using EVRALIX.Visualization.Styles;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace EVRALIX
{

    /// <summary>
    /// Shape-agnostic legend container.
    /// Holds layers, viewer, title/time, and styling (fonts, colors, border, gap/padding), and reduces
    /// them to a pure <see cref="LegendPanelContent"/> container via <see cref="BuildPanelContent"/>.
    /// </summary>
    ///
    public class EE_Legend : EvralixControl
    {
        /// <summary>
        /// Default legend column width, sized to the primary monitor's DPI when this class is first loaded.
        /// </summary>
        private static readonly float DefaultColorRangeWidth = ComputeDefaultColorRangeWidth();
        /// <summary>
        /// Returns the primary monitor's raw horizontal DPI, so the column is about one physical
        /// inch wide. For example, 144 DPI gives 144 px. It falls back to 96 when there is no
        /// primary screen or the reported DPI is 0.
        /// </summary>
        private static float ComputeDefaultColorRangeWidth()   {
            try
            {
                var primary = Screen.PrimaryScreen;
                if (primary is null) return 96f; // standard 96 DPI
                // Only the horizontal value matters because the result is used as a width.
                primary.GetDpi(DpiType.Raw, out uint dpiX, out uint _);
                return dpiX > 0 ? (float)dpiX : 96f;
            }
            catch // fallback if GetDpi is unavailable
            {
                return 96f;
            }
        }

        protected bool              m_revert;
        protected LayerManager      m_layers;
        protected Viewer            m_viewer;
        private string              m_time;
        protected Model             m_model;

        /// <summary>Border pen for the legend panel. Null → no border.</summary>
        public Pen Border { get => m_border; set => m_border = value; }
        /// <summary>Font used for the legend title.</summary>
        public Font HeaderFont { get => m_fontHeader; set => m_fontHeader = value; }
        /// <summary>Font used for the simulation-time caption.</summary>
        public Font TimeFont { get => m_fontTime; set => m_fontTime = value; }
        /// <summary>Font used for layer rows.</summary>
        public Font TextFont { get => m_fontText; set => m_fontText = value; }
        /// <summary>Show or hide the time caption (default true).</summary>
        public bool ShowTime = true;

        /// <summary>Vertical gap between legend rows, in logical pixels.</summary>
        public float m_gap = 2f;
        private Font m_fontHeader = new Font(StringConstants.FontName, 10);
        private Font m_fontTime = new Font(StringConstants.FontName, 10);
        protected Font m_fontText = new Font(StringConstants.FontName, 10);
        public float m_padding = 4f;
        protected PointF m_Pos = new PointF(100f, 100f);

        /// <summary>
        /// Width reserved for the color/range column.
        /// Defaults to a per-monitor DPI value (see <see cref="DefaultColorRangeWidth"/>).
        /// </summary>
        protected float m_colorrangeWidth = DefaultColorRangeWidth;
        public float ColorRangeWidth                           { get => m_colorrangeWidth; set => m_colorrangeWidth = value; }

        protected Color m_textcolor = Color.Black;
        protected Color m_bgcolor = Color.White;

        /// <summary>
        /// Panel border pen. Null → no border.
        /// Defaults to a 1 px black pen.
        /// </summary>
        protected Pen m_border = new Pen(Color.Black, 1);

        /// <summary>Legend title text.</summary>
        protected string m_title = "";

        /// <param name="model">A data warehouse of information describing the model (e.g., visual styles for data layers, reference data sets, view portal to present the simulation temporal spatial results)</param>
        /// <param name="layers">Layers of information for a view (i.e. dxf, masks, bathymetry, ect.)</param>
        /// <param name="time">Label for the specific temporal data selected</param>
        /// <param name="viewer">Information pertaining to the scope of the view</param>
        public EE_Legend(Model model,LayerManager layers, string time, Viewer viewer) {
            Refresh(model, layers, time, viewer);
            Name = "Legend";
            AccessibleName = Name;
            Resizable = false;
        }
        /// <summary>
        /// All four fields are stored before the early return, so a null or empty time is kept as
        /// is and the panel then shows no time line.
        /// </summary>
        public void Refresh(Model model, LayerManager layers, string time, Viewer viewer) {
            m_layers = layers;
            m_model = model;
            m_time = time;
            m_viewer = viewer;

            if(string.IsNullOrEmpty(time)) return;
            // A numeric time gets a " Time: " prefix and other text is only space-padded. For
            // example, "12.5" becomes " Time: 12.5 ". Parsing uses the current culture.
            if (double.TryParse(time, out double result))
                m_time = $" Time: {time} ";
            else
                m_time = $" {time} ";
        }
        /// <summary>
        /// An axis gets a line when its window is blanked or when it is the sweep axis. Otherwise
        /// its out value is null and the caller skips it.
        /// </summary>
        private static void BuildBlankingLines(EFDC_Layer layer, out string i, out string j, out string k) {
            var sweep = layer.IndexSweepAxis; // 1=I, 2=J, 3=K
            i = AxisLine(layer, "I", layer.WindowI, sweep == 1);
            j = AxisLine(layer, "J", layer.WindowJ, sweep == 2);
            k = AxisLine(layer, "K", layer.WindowK, sweep == 3);
        }
        private static string AxisLine(EFDC_Layer layer, string axis, EFDC_Layer.IndexWindow window, bool sweeping) {
            if (!window.IsBlanked && !sweeping) return null;
            return $"{layer.Name}'s {axis} Index Range: {window.Lo} to {window.Hi}";
        }

        /// <summary>Load title, time, text color, fonts and border from an ini Prefix section.</summary>
        public void ReadIniFile(IniFile fi, string Section, string Prefix, bool LoadTitle = false) {
            // Without LoadTitle the current title is kept.
            if (LoadTitle)
                m_title = fi.ReadString(Section, Prefix + ".Title", "");
            // Time is read verbatim, not passed through Refresh's formatting. The file already
            // holds the padded text that WriteIniFile wrote.
            m_time = fi.ReadString(Section, Prefix + ".Time", "");
            ShowTime = fi.ReadBoolean(Section, Prefix + ".ShowTime", true);

            m_textcolor = fi.ReadColor(Section, Prefix + ".TextColor", "");
            m_fontHeader    = fi.ReadFont(Section, Prefix + ".FontHeader");
            m_fontTime      = fi.ReadFont(Section, Prefix + ".FontTime");
            m_fontText      = fi.ReadFont(Section, Prefix + ".FontText");

            m_border = fi.ReadPen(Section, Prefix + ".Border");
        }

        /// <summary>Persist visibility, scale, font colors + the legend's own font/style to an ini Prefix section.</summary>
        public override void WriteIniFile(StreamWriter fo, string Prefix) {
            float Min = 0, Max = 0; bool IsVisible = false, IsLegendOn = false; double Scale = 0;
            string Name = "";

            // Title is always written, although ReadIniFile loads it only on request. Background,
            // gap, padding and column width are neither written nor read.
            fo.WriteLine(Prefix + ".Title={0}", m_title);
            fo.WriteLine(Prefix + ".Time={0}", m_time);
            fo.WriteLine(Prefix + ".ShowTime={0}", ShowTime);

            fo.WriteLine(Prefix + ".IsVisible={0}", IsVisible);
            fo.WriteLine(Prefix + ".IsLegendOn={0}", IsLegendOn);
            fo.WriteLine(Prefix + ".Min={0}", Min);
            fo.WriteLine(Prefix + ".Max={0}", Max);
            fo.WriteLine(Prefix + ".Scale={0}", Scale);
            fo.WriteLine(Prefix + ".Name={0}", Name);

            fo.WriteColor(Prefix + ".TextColor", m_textcolor);
            fo.WriteFont(Prefix + ".FontHeader", m_fontHeader);
            fo.WriteFont(Prefix + ".FontTime", m_fontTime);
            fo.WriteFont(Prefix + ".FontText", m_fontText);

            fo.WritePen(Prefix + ".Border", m_border);
        }

        // ------------------------------------------------------------------
        // Shape-agnostic reduction
        // ------------------------------------------------------------------

        /// <summary>LegendItem rows × LegendAnnotationLine annotations → LegendPanelContent.</summary>
        public LegendPanelContent BuildPanelContent() {
            // Reverted mode draws white text, a white border and no background fill. A null border
            // stays null.
            Color textColor = m_revert ? Color.White : m_textcolor;

            // The sample column is included only when the layer manager exists and holds at least
            // one layer.
            var content = new LegendPanelContent {
                Title       = m_title ?? "",
                TitleStyle  = m_fontHeader.ToTextStyle(textColor),
                TimeText    = (ShowTime && !string.IsNullOrEmpty(m_time)) ? m_time : "",
                TimeStyle   = m_fontTime.ToTextStyle(textColor),
                RowStyle    = m_fontText.ToTextStyle(textColor),
                BackgroundColor = m_revert ? (Color?)null : m_bgcolor,
                BorderPen   = m_border is { } b ? b.ToPenStyle() with { Color = m_revert ? Color.White : b.Color } : null, // reverted → white outline
                Gap         = m_gap,
                Padding     = m_padding,
                ColorRangeWidth = ColorRangeWidth,
                IncludeSampleColumn = m_layers is not null && m_layers.Count > 0,
            };

            var rows = new List<LegendItem>();
            var annotations = new List<LegendAnnotationLine>();

            // A failure while gathering layers is logged and swallowed. Rows and notes added
            // before it remain, and the panel is still returned.
            try {
                BuildLayerRows(rows, annotations); // per-layer rows + EFDC_Layer/EE_Volume annotations
            }
            catch (Exception exception) {
                LimitedLogger.Log("Error: ", exception.Message);
            }

            // 3D view: vertical exaggeration note
            if (m_viewer is View3D)
                annotations.Add(new LegendAnnotationLine($"Vertical Exaggeration: {m_viewer.VerticalExaggeration}", 0));

            // Each note carries the number of rows added so far, which ties it to the rows of its
            // own layer. The exaggeration note passes 0.
            content = content with { Rows = rows };
            content = content with { Annotations = annotations };
            return content;
        }

        /// <summary>Adds the legend rows of each visible layer, plus blanking annotations for EFDC_Layer and EE_Volume layers.</summary>
        private void BuildLayerRows(List<LegendItem> rows, List<LegendAnnotationLine> annotations) {
            // A null layer manager yields no rows. LegendOrderedLayers would otherwise dereference
            // it.
            if (m_layers is null) return;

            foreach (var layer in LegendOrderedLayers()) {
                // Non-DEM rasters and geo images never add rows, but the annotation checks below
                // still run for them.
                bool skipLegend = (layer is RasterLayer && layer is not DemLayer) || layer is GeoImageLayer;
                if (!skipLegend) {
                    if (layer is Layer dataLayer) {
                        // A layer with a legend contributes only its items, and a legend with null
                        // Items adds nothing. The name row is used only when the layer returns no
                        // legend at all.
                        if (dataLayer.GetLegend() is { } legend) {
                            if (dataLayer.IsVisible && dataLayer.IsLegendOn && legend.Items is not null)
                                for (int i = 0; i < legend.Items.Count; i++)
                                    rows.Add(legend.Items[i]);
                        }
                        else if (dataLayer.IsVisible && dataLayer.IsLegendOn && !string.IsNullOrEmpty(dataLayer.Name))
                            rows.Add(new LegendText(dataLayer.Name));
                    }
                }

                // Up to three notes are added in I, J, K order, all placed after this layer's
                // rows.
                if (layer is EFDC_Layer dxfValueLayer && dxfValueLayer.IsVisible && dxfValueLayer.IsLegendOn) {
                    BuildBlankingLines(dxfValueLayer, out var i, out var j, out var k);
                    if (!string.IsNullOrEmpty(i)) annotations.Add(new LegendAnnotationLine(i, rows.Count));
                    if (!string.IsNullOrEmpty(j)) annotations.Add(new LegendAnnotationLine(j, rows.Count));
                    if (!string.IsNullOrEmpty(k)) annotations.Add(new LegendAnnotationLine(k, rows.Count));
                }

                if (layer is EE_Volume eeVolumeLayer && eeVolumeLayer.IsVisible && eeVolumeLayer.IsLegendOn) {
                    // Only these two blanking values add a value-range note. The group suffix
                    // appears only for a positive threshold, for example "Vol Value Range: 0.5 to
                    // 3, groups > 10 cells".
                    if (eeVolumeLayer.Blanking == 3 || eeVolumeLayer.Blanking == 2) {
                        annotations.Add(new LegendAnnotationLine($"{eeVolumeLayer.Name} Value Range: {eeVolumeLayer.LowerClipValue} to {eeVolumeLayer.UpperClipValue}{(eeVolumeLayer.ClipGroupThreshold > 0 ? ", groups > " + eeVolumeLayer.ClipGroupThreshold + " cells" : "")}", rows.Count));
                    }
                }
            }
        }

        /// <summary>The layers in legend order: tile layers last.</summary>
        private List<object> LegendOrderedLayers() {
            // This is a stable partition: tile layers go last and both groups keep their original
            // order. For example, [TileA, Mask, TileB, Grid] becomes [Mask, Grid, TileA, TileB].
            var ordered = new List<object>(m_layers.Count);
            var tileLayers = new List<object>();
            for (int i = 0; i < m_layers.Count; i++) {
                object layer = m_layers[i];
                if (layer is TileLayer) tileLayers.Add(layer);
                else ordered.Add(layer);
            }
            ordered.AddRange(tileLayers);
            return ordered;
        }

        #region Accessibility
        /// <summary>
        /// Exposes this legend to accessibility tools as a grouping of legend rows.
        /// </summary>
        protected override AccessibleRole DefaultAccessibleRole => AccessibleRole.Grouping;
        public class EELegendAccessibleObject : EvralixControlAccessibleObject
        {
            private readonly EE_Legend _legend;
            public EELegendAccessibleObject(EE_Legend owner) : base(owner) {
                _legend = owner;
            }
            public override string Name {
                // The constructor sets AccessibleName to "Legend", so the title-based name is used
                // only after AccessibleName is cleared.
                get => !string.IsNullOrEmpty(_legend.AccessibleName) 
                    ? _legend.AccessibleName 
                    : (string.IsNullOrEmpty(_legend.m_title) ? "Legend" : "Legend: " + _legend.m_title);
                set => base.Name = value;
            }
            public override string Description {
                // The time is trimmed because Refresh pads it with spaces.
                get => !string.IsNullOrEmpty(_legend.AccessibleDescription)
                            ? _legend.AccessibleDescription 
                            : (_legend.ShowTime && !string.IsNullOrEmpty(_legend.m_time) ? _legend.m_time.Trim() : base.Description);
            }
        }
        protected override AccessibleObject CreateAccessibilityInstance() => new EELegendAccessibleObject(this);
        #endregion
    }
}
