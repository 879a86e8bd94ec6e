/*
 * Measures and draws the legend box of an EFDC chart, with one layout for time-series charts and
 * one for the velocity-vector chart type, whose entries come from chart profiles. UpdateSize
 * clears the shared measurement fields and picks a sizing routine: UpdateSizeTS,
 * TSContour_UpdateSize or UpdateSize2DV. It then turns the entry count, the column count and the
 * measured widths into m_rowcnt, m_width, m_height, m_rect and Size. Draw calls UpdateSize before
 * it renders, so DrawSeries, Draw2DV and TSContour_Draw read row counts and itemWidth values from
 * a fresh sizing pass. Entries fill each column top to bottom before the next column starts.
 * FindProfile uses the same grid to turn a point into a profile number.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.ViewLayers;
using Parameters = EVRALIX.Common.Enums.Parameters;

namespace EVRALIX.EE
{
    /// <summary>
    /// Legend tied to an EFDCChart. It reuses the base legend's title, subtitle, fonts, padding,
    /// gap, line length and count fields, and it hides the base Draw with its own version.
    /// </summary>
    [Serializable]
    public class ChartLegend : EVRALIX.ChartLegend
    {
        /// <summary>
        /// Source of chart type, series and profiles for every sizing and drawing routine here.
        /// Draw returns at once when it is null.
        /// </summary>
        public EFDCChart Parent;
        /// <summary>
        /// Scratch ramp. The LPT branches of UpdateSize2DV and Draw2DV overwrite it with the
        /// current LPT layer's ramp before they read its min and max.
        /// </summary>
        private ColorRamp colorRamp;
        /// <summary>
        /// Column widths for the profile layout: [0] is the min-value label, [1] the max-value
        /// label and [2] the entry name. UpdateSize2DV rebuilds the array, and UpdateSize,
        /// FindProfile and Draw2DV read it. Draw2DV also overwrites the entries while drawing each
        /// row, so after a draw they hold the last row's values until the next sizing pass.
        /// </summary>
        private float[] itemWidth = new float[3];


        /// <summary>
        /// Pixel width of the colour-ramp swatch drawn by FillColorRamp and of the drifter track
        /// sample in LPT symbol rows.
        /// </summary>
        protected float m_colorrangeWidth = 50;
        protected float m_colorrangeHeight = 20;

        /// <summary>
        /// Length in pixels of the velocity reference arrow. Sizing and drawing both use it, and
        /// the label value is derived from it. The default of 96 is replaced in the constructor.
        /// </summary>
        protected float m_Length = 96;

        /// <summary>
        /// Passes location and dock to the base legend and keeps a typed reference to the chart for
        /// the EFDC-specific members read later.
        /// </summary>
        public ChartLegend(EFDCChart parent, PointF location, DockStyle dock)
            : base(parent, location, dock)
        {
            this.Parent = parent;

            uint dpiX;
            uint dpiY;

            // The horizontal DPI of the primary screen becomes m_Length, so the reference arrow
            // spans one logical inch on that screen, for example 96 px at 96 DPI or 144 px at 144
            // DPI. The vertical DPI is read but not used.
            Screen screen = Screen.PrimaryScreen;
            screen.GetDpi(DpiType.Default, out dpiX, out dpiY);

            m_Length = dpiX;
        }

        /// <summary>
        /// Update chart legend size based on time series chart
        /// </summary>
        private void UpdateSizeTS(Graphics graphics)
        {

            // These fields build up through max tests and += below, so they must start at zero on
            // each call. UpdateSize clears them too, so the values still start at zero when called
            // from there.
            m_textwidth = 0;
            m_textheight = 0;
            m_seriescnt = 0;
            m_height = 0;
            m_width = 0;

            int iCnt = 0;
            string slabel;
            string sName = "";

            // Does nothing for the velocity-vector chart type, which UpdateSize2DV measures
            // instead.
            if (this.Parent.ChartType != ChartTypeEnum.Velocity_Vector)
            {
                // Keeps the column count at one or more, because UpdateSize divides by m_colcnt
                // after this returns.
                if (m_colcnt < 1) m_colcnt = 1;

                SizeF sf = graphics.MeasureString(m_title.Text, m_title.Font);

                if (m_textwidth < sf.Width) m_textwidth = sf.Width;

                // The title always takes one band: its text height plus half the padding plus one
                // gap.
                m_height += m_title.TextHeight + m_padding / 2 + m_gap;

                // Colormap and shade charts also show the subtitle, which adds its height and can
                // widen the text column.
                if ((this.Parent.ChartType == ChartTypeEnum.Time_Colormap) || (this.Parent.ChartType == ChartTypeEnum.Time_Shade) ||
                    (this.Parent.ChartType == ChartTypeEnum.Time_Colormap) && (this.Parent.Series[0].IsShowContour))
                {
                    sf = graphics.MeasureString(m_subtitle.Text, m_subtitle.Font);

                    if (m_textwidth < sf.Width) m_textwidth = sf.Width;

                    m_height += m_subtitle.TextHeight + m_gap;
                }

                iCnt = 0;

                // Only visible series with ShowLegend set are measured. A contour series adds
                // height directly, and every other series adds one row through m_seriescnt.
                foreach (EFDCSeries series in this.Parent.Series)
                {
                    if (series.Visible && series.ShowLegend)
                    {
                        // A contour series reserves one row of height for a min–max line. The
                        // labels come from the first series' contour, formatted with its
                        // LabelFormat. The width is min + gap + padding + max; for example 30 + 5
                        // + 10 + 28 = 73 when gap is 5 and padding is 10. This row does not count
                        // toward m_seriescnt.
                        if (series.IsShowContour)
                        {
                            float fCWidth = 0;
                            EFDCSeries ser = this.Parent.Series[0];
                            slabel = ser.Contour.sMin.ToString(ser.Contour.LabelFormat);
                            sf = graphics.MeasureString(slabel, m_font);
                            m_height += m_padding / 2 + sf.Height;

                            fCWidth += sf.Width + m_gap;

                            slabel = ser.Contour.sMax.ToString(ser.Contour.LabelFormat);
                            sf = graphics.MeasureString(slabel, m_font);
                            fCWidth += m_padding + sf.Width;

                            if (m_textwidth < fCWidth) m_textwidth = fCWidth;
                        }
                        else
                        {
                            // A plain series adds its title's size to the shared maxima and counts
                            // as one row, which UpdateSize later converts into rows and columns.
                            sName = series.Title;
                            sf = graphics.MeasureString(sName, m_font);

                            if (m_textheight < sf.Height) m_textheight = sf.Height;
                            if (m_textwidth < sf.Width) m_textwidth = sf.Width;

                            m_seriescnt++;
                        }
                    }
                }

                return;
            }
        }

        /// <summary>
        /// Update chart legend size based on 2DV chart
        /// </summary>
        /// <param name="graphics"></param>
        private void UpdateSize2DV(Graphics graphics)
        {
            // Clears the shared size fields, because the measurements below only grow them.
            m_textwidth = 0;
            m_textheight = 0;
            m_seriescnt = 0;
            m_height = 0;
            m_width = 0;

            int iCnt = 0;
            // Replaces the array so that widths Draw2DV left from the last row drawn do not carry
            // into this pass.
            itemWidth = new float[3];
            string slabel = "";
            string sName = "";

            EFDC_Layer layer = null;

            // Only the velocity-vector chart type is measured here. For any other type the method
            // leaves every size at zero.
            if (this.Parent.ChartType == ChartTypeEnum.Velocity_Vector)
            {
                SizeF sf = graphics.MeasureString(m_title.Text, m_title.Font);

                if (m_textwidth < sf.Width) m_textwidth = sf.Width;

                if (m_textheight < sf.Height) m_textheight = sf.Height;

                // Title and subtitle each take their text height plus half the padding. No gap is
                // added, unlike the time-series layout.
                m_height += m_title.TextHeight + m_padding / 2;

                sf = graphics.MeasureString(m_subtitle.Text, m_subtitle.Font);

                if (m_textwidth < sf.Width) m_textwidth = sf.Width;

                if (m_textheight < sf.Height) m_textheight = sf.Height;

                m_height += m_subtitle.TextHeight + m_padding / 2;

                // Each profile whose layer is visible and has its legend on becomes at least one
                // row. A profile counts only when it is not shown as a filled contour colormap
                // with a visible colour bar.
                foreach (ChartProfile profile in this.Parent.Profiles)
                {
                    layer = profile.ViewLayer as EFDC_Layer;
                    // The same colormap test appears in Draw2DV. Both must agree, or the sized row
                    // count and the drawn rows will differ.
                    bool bColorMap = profile.IsShowContour && profile.Contour != null && profile.Contour.FillColor && profile.ColorBar != null && profile.ColorBar.Visible;

                    if (layer != null && layer.IsVisible && layer.IsLegendOn && !bColorMap)
                    {
                        // LPT layers use m_fontText and their own ramp and number format instead
                        // of the profile's.
                        if (layer is LPTLayer)
                        {
                            LPTLayer lptLayer = (LPTLayer)layer;
                            var parm = lptLayer.Parameter;
                            colorRamp = lptLayer.ColorRamp;

                            if (lptLayer.IsVisible && lptLayer.IsLegendOn)
                            {
                                // Shows a min–max ramp row unless the parameter ID is 1601 and
                                // LayerOption is -999, 0 or 5. In those cases the layer is drawn
                                // with symbol rows instead. Draw2DV uses the same predicate.
                                if ((int)parm.ID != 1601 || (lptLayer.LayerOption != -999 && lptLayer.LayerOption != 0 && lptLayer.LayerOption != 5))
                                {
                                    var fmt = (lptLayer).Format;

                                    // Min and max labels are measured in display units with the
                                    // layer's format, and each keeps the widest value seen across
                                    // all profiles.
                                    sf = graphics.MeasureString(parm.DisplayValue(colorRamp.MinValue).ToString(fmt), m_fontText);
                                    if (itemWidth[0] < sf.Width) itemWidth[0] = sf.Width;

                                    sf = graphics.MeasureString(parm.DisplayValue(colorRamp.MaxValue).ToString(fmt), m_fontText);
                                    if (itemWidth[1] < sf.Width) itemWidth[1] = sf.Width;

                                    // The entry name starts from the layer name. For ID 1601 a
                                    // colouring mode and track description are appended; other
                                    // parameters get the unit suffix.
                                    slabel = lptLayer.Name;
                                    var fmtString = fmt;
                                    if ((int)parm.ID == 1601)
                                    {
                                        if (lptLayer.LayerOption == 1)
                                        {
                                            slabel += ", Colored by Elevation";
                                        }
                                        else if (lptLayer.LayerOption == 2)
                                        {
                                            slabel += ", Colored by Depth";
                                        }
                                        else if (lptLayer.LayerOption == 3)
                                        {
                                            slabel += ", Colored by Layer";
                                        }
                                        else if (lptLayer.LayerOption == 4)
                                        {
                                            if (!lptLayer.UseTimeRelease)
                                            {
                                                // With LayerOption 4 and no time release, the time
                                                // shown is the current entry of the LPT module's
                                                // time list minus its drifter start time.
                                                float rlsTime = (float)lptLayer.Model.LPTModule.Times[lptLayer.TimeIdx] - (float)lptLayer.Model.LPTModule.DrifterBeg;
                                                // Splices the layer format into a composite format
                                                // string. For example, fmt "F2" gives "{0:F2}", so a
                                                // time of 3.456 becomes ", Time 3.46".
                                                slabel += string.Format(", Time {0:" + fmtString + "}", rlsTime);
                                            }
                                            else
                                            {
                                                slabel += string.Format(", Time {0:" + fmtString + "}", lptLayer.Time);
                                            }
                                        }

                                        if (lptLayer.TimeOption == (int)LPTTrackType.Last_hrs)
                                        {
                                            slabel += ", Track: Last " + lptLayer.TimeLen.ToString() + " hrs";
                                        }
                                        else if (lptLayer.TimeOption == (int)LPTTrackType.ToCurrentTime)
                                        {
                                            slabel += ", Track: To Current Time";
                                        }
                                        else if (lptLayer.TimeOption == (int)LPTTrackType.NoTrace)
                                        {
                                            slabel = slabel ?? "";
                                        }
                                        else if (lptLayer.TimeOption == (int)LPTTrackType.EntireTrack)
                                        {
                                            slabel += ", Entire Track";
                                        }
                                    }
                                    else
                                    {
                                        // Non-1601 LPT parameters show the layer name followed by
                                        // the unit prefix text when display units exist.
                                        slabel = parm.DisplayUnits != null ? lptLayer.Name + parm.DisplayUnits.AsPrefix() : lptLayer.Name;
                                    }

                                    sf = graphics.MeasureString(slabel, m_fontText);
                                    if (itemWidth[2] < sf.Width) itemWidth[2] = sf.Width;
                                }
                                else
                                {
                                    // Symbol layout. With LayerOption 5 there is one row for each
                                    // visible drifter group, showing the group ID. Otherwise there
                                    // is a single row with the layer name and track description.
                                    int dcnt = 1; int invcnt = 0;
                                    if (lptLayer.LayerOption == 5) dcnt = lptLayer.DrifterGroup.Count;
                                    slabel = "";
                                    for (int i = 0; i < dcnt; i++)
                                    {
                                        if (lptLayer.LayerOption == 5 && !lptLayer.DrifterGroup[i].IsVisible)
                                        {
                                            continue;
                                        }

                                        if (lptLayer.LayerOption == 5) slabel = lptLayer.DrifterGroup[i].ID;
                                        else
                                        {
                                            slabel = lptLayer.Name;

                                            if (lptLayer.TimeOption == (int)LPTTrackType.Last_hrs)
                                            {
                                                slabel += ", Track: Last " + lptLayer.TimeLen.ToString() + " hrs";
                                            }
                                            else if (lptLayer.TimeOption == (int)LPTTrackType.ToCurrentTime)
                                            {
                                                slabel += ", Track: To Current Time";
                                            }
                                            else if (lptLayer.TimeOption == (int)LPTTrackType.NoTrace)
                                            {
                                                slabel = slabel ?? "";
                                            }
                                            else if (lptLayer.TimeOption == (int)LPTTrackType.EntireTrack)
                                            {
                                                slabel += ", Entire Track";
                                            }
                                        }

                                        sf = graphics.MeasureString(slabel, m_fontText);
                                        if (itemWidth[2] < sf.Width) itemWidth[2] = sf.Width;
                                        invcnt++;
                                    }

                                    // The outer loop adds one row for this profile, so only the
                                    // extra rows are added here. Three visible groups give 2 + 1 =
                                    // 3 rows, and zero visible groups give -1 + 1 = 0.
                                    m_seriescnt += invcnt - 1;
                                }
                            }
                        }
                        else
                        {
                            // A non-LPT layer without a parameter ends the whole pass. Later
                            // profiles are not measured and this one is not counted. Draw2DV
                            // returns at the same point.
                            if (layer.Parameter == null) return;

                            // For ID 701 with a velocity profile, the label is the value the
                            // m_Length-pixel arrow stands for: m_Length divided by the profile
                            // scale, converted from base units and formatted. For example, 96 px
                            // at scale 48 gives a base value of 2. A fixed-length arrow only shows
                            // its units.
                            if (layer.Parameter != null && (int)layer.Parameter.ID == 701 && profile.VelProfile != null)
                            {
                                if (profile.VelProfile.isFixedLegth)
                                {
                                    slabel = string.Format("Fixed Length {0}", layer.Parameter.DisplayUnits.AsPrefix());
                                }
                                else
                                {
                                    slabel = layer.Parameter.DisplayUnits.FromBase(m_Length / profile.VelProfile.Scale).ToString(layer.Parameter.Format) + layer.Parameter.DisplayUnits.AsPrefix();
                                    slabel += " " + profile.Title;
                                }
                            }
                            else if (layer.Parameter != null && (int)layer.Parameter.ID == 1003)
                            {
                                // ClassOption is treated as 1-based here: option 1 reads tracer
                                // class index 0 for its unit label.
                                slabel = profile.Title + " (" + layer.Model.TracerModule.Classes[layer.ClassOption - 1].UnitLabel + ")";
                            }
                            else if ((int)layer.Parameter.ID == 1768 || (int)layer.Parameter.ID == 1830)
                            {
                                slabel = profile.Title;
                            }
                            else if ((int)layer.Parameter.ID == 1009)
                            {
                                if (layer.Parameter != null)
                                {
                                    // Sets the toxic option on the parameter before asking for the
                                    // layer name. Only the units returned through the ref argument
                                    // are used in the label.
                                    ToxicWC tox = layer.Parameter as ToxicWC;
                                    if (tox != null)
                                        tox.ToxOpt = layer.ToxicOption;

                                    var sUnits = "";
                                    var sLayerName = ToxicWC.GetLayerName(layer.Model, layer.ToxicOption, layer.LayerOption, layer.ClassOption, ref sUnits);

                                    slabel = profile.Title + string.Format(" ({0})", sUnits);
                                }
                            }
                            else if ((int)layer.Parameter.ID == 1317)
                            {
                                if (layer.Parameter != null)
                                {
                                    var sUnits = "";
                                    ToxicBed tox = layer.Parameter as ToxicBed;
                                    if (tox != null)
                                        tox.ToxOpt = layer.ToxicOption;
                                    var sLayerName = ToxicBed.GetLayerName(layer.Model, layer.ToxicOption, layer.LayerOption, layer.ClassOption, layer.Level, ref sUnits);

                                    slabel = profile.Title + string.Format(" ({0})", sUnits);
                                }
                            }
                            else
                            {
                                slabel = layer.Parameter != null && layer.Parameter.DisplayUnits != null ? profile.Title + layer.Parameter.DisplayUnits.AsPrefix() : profile.Title;
                            }
                            // Entry names use m_font here, while LPT rows above use m_fontText.
                            sf = graphics.MeasureString(slabel, m_font);

                            if (m_textheight < sf.Height) m_textheight = sf.Height;
                            if (m_textwidth < sf.Width) m_textwidth = sf.Width;

                            // fWidth builds the full row width: min label + gap + max label + gap,
                            // then the last measured text + gap + three paddings.
                            var fWidth = 0f;
                            // Water depth, grid depth, the Model Grid, vectors (701) and particle
                            // tracks (1601) have no min/max ramp, so only their name is measured.
                            if ((layer.IsVisible && layer.IsLegendOn) && layer.Parameter != null && layer.Parameter.ID != Parameters.WaterDepth && layer.Parameter.ID != Parameters.GridDepth && layer.Parameter.ID != Parameters.Grid && (int)layer.Parameter.ID != 701 && (int)layer.Parameter.ID != 1601)
                            {
                                // Contour label precision, as "F" plus LabelPrec, overrides the
                                // profile's precision when contours are shown.
                                var sPrec = profile.Precision;
                                if (profile.Contour != null && profile.IsShowContour)
                                {
                                    sPrec = "F" + profile.Contour.LabelPrec;
                                }

                                // Auto ramps label the profile's computed m_vmin rather than the
                                // ramp's MinValue. A magnitude above 1e10 is shown as the NaN text
                                // instead of a huge number.
                                if (profile.ColorRamp.IsAuto)
                                {
                                    if (Math.Abs(profile.m_vmin) > 10000000000)
                                        slabel = float.NaN.ToString();
                                    else
                                        slabel = layer.Parameter != null ? layer.Parameter.DisplayValue(profile.m_vmin).ToString(sPrec) : profile.m_vmin.ToString(sPrec);
                                }
                                else
                                {
                                    slabel = layer.Parameter != null ? layer.Parameter.DisplayValue(profile.ColorRamp.MinValue).ToString(sPrec) : profile.ColorRamp.MinValue.ToString(sPrec);
                                }

                                // itemWidth[0] keeps the widest min label of all profiles, so
                                // every row's min column can share one width.
                                sf = graphics.MeasureString(slabel, m_font);
                                fWidth = sf.Width;
                                fWidth += m_gap;
                                if (itemWidth[0] < sf.Width) itemWidth[0] = sf.Width;

                                if (profile.ColorRamp.IsAuto)
                                {
                                    if (Math.Abs(profile.m_vmax) > 10000000000)
                                        slabel = float.NaN.ToString();
                                    else
                                        slabel = layer.Parameter != null ? layer.Parameter.DisplayValue(profile.m_vmax).ToString(sPrec) : profile.m_vmax.ToString(sPrec);
                                }
                                else
                                {
                                    slabel = layer.Parameter != null ? layer.Parameter.DisplayValue(profile.ColorRamp.MaxValue).ToString(sPrec) : profile.ColorRamp.MaxValue.ToString(sPrec);
                                }

                                sf = graphics.MeasureString(slabel, m_font);

                                if (itemWidth[1] < sf.Width) itemWidth[1] = sf.Width;

                                fWidth += sf.Width;
                                fWidth += m_gap;
                            }

                            // At this point slabel holds the max label when the range block ran,
                            // or the entry name otherwise. That text gives the width of the last
                            // part of the row.
                            sf = graphics.MeasureString(slabel, m_font);
                            fWidth += sf.Width + m_gap + 3 * m_padding;
                            if (m_textwidth < fWidth) m_textwidth = fWidth;

                            // The name column must also fit the arrow. The arrow is m_Length long,
                            // while each row already budgets m_line_length, so only the difference
                            // is added to itemWidth[2].
                            if (itemWidth[2] < sf.Width) itemWidth[2] = sf.Width;
                            // The reference arrow is drawn m_Length long, not m_line_length.
                            if ((int)layer.Parameter.ID == 701 && profile.VelProfile != null && itemWidth[2] < sf.Width + m_Length - m_line_length) itemWidth[2] = sf.Width + m_Length - m_line_length;


                        }
                        // One row for each counted profile. Symbol layouts add their extra rows
                        // before this increment.
                        m_seriescnt++;
                    } //visible        
                }
            }
            return;
        }

        public void UpdateSize()
        {
            // A 1×1 bitmap gives a Graphics object for text measurement only; nothing is drawn to
            // it.
            using (Bitmap bmp = new Bitmap(1, 1))
            using (Graphics graphics = Graphics.FromImage(bmp))
            {
                m_textwidth = 0;
                m_textheight = 0;
                m_seriescnt = 0;
                m_height = 0;
                m_width = 0;

                int iCnt = 0;

                string slabel;
                string sName = "";

                if (this.Parent.ChartType != ChartTypeEnum.Velocity_Vector)
                {
                    // A first series that shows a contour switches the whole legend to the
                    // single-row contour layout, which sets its own size and skips the row and
                    // column math below.
                    if (Parent.Series.Count > 0 && Parent.Series[0].IsShowContour && Parent.Series[0].Contour != null)
                    {
                        TSContour_UpdateSize();
                    }
                    else
                    {
                        UpdateSizeTS(graphics);

                        // Row count is the ceiling of entries over columns. For example, 5 series
                        // in 2 columns gives (5 + 1) / 2 = 3 rows.
                        m_rowcnt = (m_seriescnt + (m_colcnt - 1)) / m_colcnt;
                        m_height += m_rowcnt * (m_textheight + m_gap);
                        m_width = m_colcnt * (m_textwidth + m_line_length + m_gap) + (m_colcnt - 1) * m_padding + m_padding;
                    }
                }
                else if (this.Parent.ChartType == ChartTypeEnum.Velocity_Vector)
                {
                    UpdateSize2DV(graphics);
                    m_rowcnt = (m_seriescnt + (m_colcnt - 1)) / m_colcnt;

                    // Rows are stacked below the title block, with one extra gap at the bottom.
                    m_height += m_rowcnt * (m_textheight + m_gap) + m_gap;
                    // A profile column is the min, max and name widths plus the line length and
                    // four gaps. Columns are joined the same way as in the time-series layout.
                    m_width = m_colcnt * (itemWidth[0] + itemWidth[1] + itemWidth[2] + m_line_length + 4 * m_gap) + (m_colcnt - 1) * m_padding + m_padding;
                    // The legend is never narrower than the widest measured title or full row text
                    // plus padding.
                    m_width = Math.Max(m_textwidth + m_padding, m_width);
                }
                // The float sizes are copied to m_rect and truncated to whole pixels for Size.
                m_rect.Height = m_height;
                m_rect.Width = m_width;
                this.Size = new Size((int)m_width, (int)m_height);
            }
        }

        /// <summary>
        /// Returns the 1-based position in Parent.Profiles of the entry under pt, or -1 when
        /// nothing matches or the chart is not the velocity-vector type. Profiles that are hidden
        /// still count toward the position. The method relies on m_rowcnt, m_colcnt and itemWidth
        /// from an earlier UpdateSize call.
        /// </summary>
        public int FindProfile(Graphics graphics, System.Drawing.Point pt)
        {
            int iPno; int iRow = 0; int iCol = 0; int iCnt = 0;
            int left, right = 0;
            bool inCol = false;
            bool inRow = false;

            string slabel;

            // The size fields are cleared and rebuilt here, so this method changes the legend's
            // measured state as a side effect.
            m_textwidth = 0;
            m_textheight = 0;
            m_seriescnt = 0;
            m_height = 0;
            m_width = 0;

            if (this.Parent.ChartType == ChartTypeEnum.Velocity_Vector)
            {
                // m_height becomes just the title and subtitle stack, which is where the first row
                // starts. It does not include m_rect's position, so pt is compared in legend-local
                // coordinates.
                SizeF sf = graphics.MeasureString(m_subtitle.Text, m_subtitle.Font);

                if (m_textwidth < sf.Width) m_textwidth = sf.Width;

                if (m_textheight < sf.Height) m_textheight = sf.Height;

                sf = graphics.MeasureString(m_title.Text, m_font);

                m_height += m_title.TextHeight + m_padding / 2;

                m_height += m_subtitle.TextHeight + m_padding / 2;

                if (m_textheight < sf.Height) m_textheight = sf.Height;

                // Rebuilds m_textwidth, the single-column hit width, with the same row-width
                // formula as UpdateSize2DV, and counts entries. Drifter groups add one entry each.
                foreach (ChartProfile profile in this.Parent.Profiles)
                {
                    var layer = profile.ViewLayer as EFDC_Layer;
                    if (layer != null && layer.IsVisible && layer.IsLegendOn && layer.Parameter != null)
                    {
                        iCnt++;
                        string sProfileLabel = layer.Parameter != null && layer.Parameter.DisplayUnits != null ? profile.Title + layer.Parameter.DisplayUnits.AsPrefix() : profile.Title;
                        sf = graphics.MeasureString(sProfileLabel, m_font);

                        if (m_textheight < sf.Height) m_textheight = sf.Height;
                        if (m_textwidth < sf.Width) m_textwidth = sf.Width;

                        var fWidth = 0f;

                        if (profile.ColorRamp.IsAuto)
                        {
                            if (Math.Abs(profile.m_vmin) > 10000000000)
                                slabel = float.NaN.ToString();
                            else
                                slabel = layer.Parameter != null ? layer.Parameter.DisplayValue(profile.m_vmin).ToString(profile.Precision) : profile.m_vmin.ToString(profile.Precision);
                        }
                        else
                        {
                            slabel = layer.Parameter != null ? layer.Parameter.DisplayValue(profile.ColorRamp.MinValue).ToString(profile.Precision) : profile.ColorRamp.MinValue.ToString(profile.Precision);
                        }

                        sf = graphics.MeasureString(slabel, m_font);
                        fWidth = sf.Width;
                        fWidth += m_gap;

                        if (profile.ColorRamp.IsAuto)
                        {
                            if (Math.Abs(profile.m_vmax) > 10000000000)
                                slabel = float.NaN.ToString();
                            else
                                slabel = layer.Parameter != null ? layer.Parameter.DisplayValue(profile.m_vmax).ToString(profile.Precision) : profile.m_vmax.ToString(profile.Precision);
                        }
                        else
                        {
                            slabel = layer.Parameter != null ? layer.Parameter.DisplayValue(profile.ColorRamp.MaxValue).ToString(profile.Precision) : profile.ColorRamp.MaxValue.ToString(profile.Precision);
                        }
                        sf = graphics.MeasureString(slabel, m_font);
                        fWidth += sf.Width;
                        fWidth += m_gap;

                        sf = graphics.MeasureString(sProfileLabel, m_font);
                        fWidth += sf.Width + m_gap + 3 * m_padding;
                        if (m_textwidth < fWidth) m_textwidth = fWidth;


                        if ((int)layer.Parameter.ID == 1601 && (layer.LayerOption == 5))
                        {
                            iCnt += ((LPTLayer)layer).DrifterGroup.Count - 1;
                        }

                    } //visible        
                }

                var right1 = (int)m_textwidth;
                // Finds the column under pt.X. With one column the span is padding to m_textwidth.
                // With more, column c spans c × step + padding up to (c + 1) × step, where step =
                // sum of widths + line + 4 gaps + padding. For a step of 100 and padding of 5,
                // column 1 spans x from 105 to 200.
                for (int c = 0; c < m_colcnt; c++)
                {
                    if (m_colcnt < 2)
                    {
                        right1 = (int)m_textwidth;
                    }
                    else
                    {
                        right1 = (int)((c + 1) * (itemWidth[0] + itemWidth[1] + itemWidth[2] + m_line_length + 4 * m_gap + m_padding));
                    }

                    inCol = (pt.X >= (c * (itemWidth[0] + itemWidth[1] + itemWidth[2] + m_line_length + 4 * m_gap + m_padding) + m_padding)) && (pt.X <= right1);
                    if (inCol)
                    {
                        iCol = c; break;
                    }
                }

                // Finds the row under pt.Y. Rows start at m_height and are textheight + gap tall;
                // with m_height 40 and rows 20 tall, row 1 covers y from 60 to 80. When nothing
                // matches, inRow and inCol stay false, and the tests below then reject every
                // profile.
                for (int r = 0; r < m_rowcnt; r++)
                {
                    inRow = (pt.Y >= (m_height + r * (m_textheight + m_gap))) && (pt.Y <= (m_height + (r + 1) * (m_textheight + m_gap)));
                    if (inRow)
                    {
                        iRow = r; break;
                    }
                }

                // iPno counts every profile, visible or not, so the return value indexes
                // Parent.Profiles directly, starting at 1.
                iPno = 0;

                foreach (ChartProfile profile in this.Parent.Profiles)
                {
                    iPno++;
                    var layer = profile.ViewLayer as EFDC_Layer;
                    if (layer != null && layer.IsVisible && layer.IsLegendOn && layer.Parameter != null)
                    {
                        // m_seriescnt is the running 1-based slot of the last entry this profile
                        // occupies.
                        m_seriescnt++;
                        int invcnt = 0;

                        if ((int)layer.Parameter.ID == 1601 && (layer.LayerOption == 5))
                        {
                            invcnt = ((LPTLayer)layer).DrifterGroup.Count - 1;
                            m_seriescnt += invcnt;
                        }

                        // Maps the running entry count to a 1-based cell, column-major as drawn:
                        // with 2 rows, the 3rd entry falls in column 2, row 1.
                        int curCol = (int)(Math.Ceiling((double)m_seriescnt / (double)m_rowcnt));
                        int curRow = (m_seriescnt - 1) % m_rowcnt + 1;

                        // A drifter-group profile spans several slots, from its first slot (lc0,
                        // lr0) to its last. It matches when the hit's linear index falls in that
                        // range. With 3 rows and entries 2 to 4, the range is 1 to 3 in zero-based
                        // order.
                        if (invcnt > 0)
                        {
                            int lr0 = (m_seriescnt - invcnt - 1) % m_rowcnt;
                            int lc0 = (m_seriescnt - invcnt - 1) / m_rowcnt;
                            int hit = iCol * m_rowcnt + iRow;


                            if ((inCol == true && inRow == true) == false || hit < lc0 * m_rowcnt + lr0 || hit > (curCol - 1) * m_rowcnt + curRow - 1)
                            {
                                continue;
                            }

                            return iPno;
                        }
                        else
                        {
                            // A single-slot profile matches only when both its 1-based row and
                            // column equal the hit cell.
                            if (inCol == true && inRow == true && curRow == iRow + 1 && curCol == iCol + 1)
                            {
                                return iPno;
                            }
                        }
                    } //visible 
                }
            }
            return -1;
        }

        /// <summary>
        /// Fills a swatch m_colorrangeWidth wide and size.Height tall at (x, y) with the ramp as a
        /// horizontal gradient through the swatch's middle. A single-colour ramp gets a solid fill
        /// instead. Coordinates are truncated to whole pixels.
        /// </summary>
        private void FillColorRamp(Graphics g, ColorRamp ramp, float x, float y, SizeF size)
        {
            var rect = new Rectangle((int)x, (int)y, (int)m_colorrangeWidth, (int)size.Height);

            var pt1 = new PointF((int)x, (int)(y + size.Height / 2));
            var pt2 = new PointF((int)(x + m_colorrangeWidth), (int)(y + size.Height / 2));

            Brush brush;
            if (ramp.Type != ColorFillStyle.Single)
            {
                // The gradient runs right to left when the ramp is reversed but the legend is not
                // set to reverse. In every other case it runs left to right.
                brush = !ramp.IsReverseLegend && ramp.IsReverse ? ramp.LinearBrush(pt2, pt1) : ramp.LinearBrush(pt1, pt2);
                g.FillRectangle(brush, rect);
            }
            else
            {
                var sb = new SolidBrush(ramp.SingleColor);
                g.FillRectangle(sb, rect);
            }
        }

        private void Draw2DV(Graphics g, bool bRevert, Brush brush)
        {
            string slabel = "";
            string slabelmax = "";
            int row, col;
            // itemWidthSum, the column step, is taken before the drawing loop overwrites itemWidth
            // entries row by row, so columns are spaced by the sized widths.
            int j = 0; float itemWidthSum = itemWidth[0] + itemWidth[1] + itemWidth[2] + m_line_length + 4 * m_gap; float max0 = m_textheight; string maxlabel = "";
            SizeF sf; float left, top, x; float beg = 0, end;
            x = 0;

            // Draws the subtitle below the title if it is visible. top ends as the y where the
            // first row starts.
            left = this.Rect.Left + m_padding;

            top = this.Rect.Top;
            top += m_title.TextHeight + m_padding / 2;
            if (m_subtitle.Visible)
            {
                m_subtitle.SetBounds(this.Rect.Left + m_padding, top,
                    this.Rect.Right + m_padding / 4,
                    top + m_padding / 4 + m_subtitle.TextHeight);
                m_subtitle.Draw(g, bRevert);
                top += m_subtitle.TextHeight + m_padding / 2;
            }
            // x holds the vertical position of the current row, despite its name; it is passed as
            // the y argument to DrawString.
            x = top;

            //check whether to reserve min and max colorrange width
            float ccol1 = float.MinValue;
            float ccol2 = float.MinValue;
            LPTLayer pLptLayer = null;
            bool bLPT = false;
            Parameter prm = null;
            EFDC_Layer layer = null;
            LayerOptions layerOption = null;

            foreach (ChartProfile profile in this.Parent.Profiles)
            {
                layer = profile.ViewLayer as EFDC_Layer;
                prm = layer != null ? layer.Parameter : null;

                // Must match the colormap exclusion in UpdateSize2DV so that drawn rows line up
                // with the sized row count.
                var bColorMap = profile.IsShowContour && profile.Contour != null && profile.Contour.FillColor && profile.ColorBar != null && profile.ColorBar.Visible;

                if (layer != null && layer.IsVisible && layer.IsLegendOn && !bColorMap)
                {
                    if (layer is LPTLayer)
                    {
                        pLptLayer = (LPTLayer)layer;
                        prm = pLptLayer.Parameter;
                        if (prm == null) continue;

                        // Same ramp-versus-symbol predicate as in UpdateSize2DV. An LPT layer
                        // without a parameter is skipped.
                        bLPT = (int)prm.ID != 1601 || (pLptLayer.LayerOption != -999 && pLptLayer.LayerOption != 0 && pLptLayer.LayerOption != 5);
                    }
                    else
                    {
                        // For other layers, only parameters that have a value range get min and
                        // max columns. Depth, grid, ID 701 and ID 1601 are left out.
                        bLPT = (layer.IsVisible && layer.IsLegendOn) && layer.Parameter != null && layer.Parameter.ID != Parameters.WaterDepth && layer.Parameter.ID != Parameters.GridDepth && layer.Parameter.ID != Parameters.Grid && (int)layer.Parameter.ID != 701 && (int)layer.Parameter.ID != 1601;
                    }

                    if (bLPT)
                    {
                        ColorRamp cramp = profile.ColorRamp;

                        bool bDate = ((int)prm.ID == (int)Parameters.WQ_WatrQualBeginDateTime || (int)(prm.ID) == (int)Parameters.WQ_WatrQualEndDateTime || (int)prm.ID == (int)Parameters.WQ_ChlaCutoffTime);
                        if (bDate)
                        {
                            slabel = "N";
                            slabelmax = "P";
                        }
                        else
                        {
                            if (cramp.MinValue == float.MinValue || cramp.MaxValue == float.MaxValue)
                            {
                                slabel = "-1e+32";
                                slabelmax = "1e+32";
                            }
                            else if (cramp.IsReverseLegend)
                            {
                                slabel = layer.Parameter != null ? prm.DisplayValue(cramp.MaxValue).ToString(profile.Precision) : profile.ColorRamp.MaxValue.ToString(profile.Precision);
                                slabelmax = layer.Parameter != null ? prm.DisplayValue(cramp.MinValue).ToString(profile.Precision) : profile.ColorRamp.MinValue.ToString(profile.Precision);
                            }
                            else
                            {
                                slabel = prm.DisplayValue(cramp.MinValue).ToString(profile.Precision);
                                slabelmax = prm.DisplayValue(cramp.MaxValue).ToString(profile.Precision);
                                slabel = layer.Parameter != null ? prm.DisplayValue(cramp.MinValue).ToString(profile.Precision) : profile.ColorRamp.MinValue.ToString(profile.Precision);
                                slabelmax = layer.Parameter != null ? prm.DisplayValue(cramp.MaxValue).ToString(profile.Precision) : profile.ColorRamp.MaxValue.ToString(profile.Precision);
                            }
                        }

                        if (profile.ColorRamp.IsAuto)
                        {
                            if (Math.Abs(profile.ColorRamp.MinValue) > 10000000000)
                                slabelmax = float.NaN.ToString();
                            if (Math.Abs(profile.ColorRamp.MaxValue) > 10000000000)
                                slabel = float.NaN.ToString();
                        }

                        if (profile.IsShowContour && profile.Contour != null && profile.Contour.Levels != null && profile.Contour.Levels.Count() > 1)
                        {
                            var sPrec = String.Format("F{0}", profile.Contour.LabelPrec);
                            maxlabel = profile.Contour.LabelFixed ? prm.DisplayValue(profile.Contour.Levels[0]).ToString(sPrec) : profile.Contour.Levels[0].ToString();
                        }
                        else
                            maxlabel = slabel;

                        sf = g.MeasureString(maxlabel, m_font);

                        ccol1 = Math.Max(ccol1, itemWidth[0]);

                        if (profile.IsShowContour && profile.Contour != null && profile.Contour.Levels != null && profile.Contour.Levels.Length > 1)
                        {
                            var sPrec = String.Format("F{0}", profile.Contour.LabelPrec);
                            maxlabel = profile.Contour.LabelFixed ? prm.DisplayValue(profile.Contour.Levels[profile.Contour.Levels.Length - 1]).ToString(sPrec) : profile.Contour.Levels[profile.Contour.Levels.Length - 1].ToString();
                        }
                        else
                            maxlabel = slabelmax;

                        sf = g.MeasureString(maxlabel, m_font);

                        ccol2 = Math.Max(ccol2, itemWidth[1]);
                    }
                }
            }
            // With no ramp rows the reserved columns are zero, so the name text moves left next to
            // the line sample.
            if (ccol1 == float.MinValue)
                ccol1 = 0;
            if (ccol2 == float.MinValue)
                ccol2 = 0;

            // j is the 1-based slot of the entry being drawn. col = ceil(j / m_rowcnt) and row =
            // (j - 1) % m_rowcnt. With 3 rows, j = 4 gives column 2, row 0, which resets x to top.
            j = 1;

            foreach (ChartProfile profile in Parent.Profiles)
            {
                layer = profile.ViewLayer as EFDC_Layer;
                if (layer == null) continue;
                layerOption = new LayerOptions(layer);
                prm = layer.Parameter;
                bool bColorMap = profile.IsShowContour && profile.Contour != null && profile.Contour.FillColor && profile.ColorBar != null && profile.ColorBar.Visible;

                if (layer.IsVisible && layer.IsLegendOn && !bColorMap)
                {
                    string parmName = "";
                    if (layer is LPTLayer)
                    {
                        pLptLayer = (LPTLayer)layer;
                        // LPT rows take their ramp, labels and format from the layer itself, not
                        // from the profile.
                        colorRamp = pLptLayer.ColorRamp;
                        prm = pLptLayer.Parameter;

                        if (pLptLayer.IsVisible && pLptLayer.IsLegendOn)
                        {
                            var fmt = pLptLayer.Format;

                            row = j % m_rowcnt;

                            //check whether ramp only or color-symbol
                            bLPT = ((int)prm.ID != 1601 || (pLptLayer.LayerOption != -999 && pLptLayer.LayerOption != 0 && pLptLayer.LayerOption != 5));

                            // Ramp row, left to right: the min label right-aligned to beg, the
                            // swatch, the max label, then the name.
                            if (bLPT)
                            {
                                slabel = prm.DisplayValue(colorRamp.MinValue).ToString(fmt);
                                slabelmax = prm.DisplayValue(colorRamp.MaxValue).ToString(fmt);

                                sf = g.MeasureString(slabel, m_fontText);

                                col = (int)(Math.Ceiling((double)j / (double)m_rowcnt));
                                row = (j - 1) % m_rowcnt;

                                // beg is the right edge of the reserved min-label column in this
                                // row's column. Each later column moves it by itemWidthSum +
                                // padding.
                                beg = ccol1 + this.Rect.Left + m_padding;
                                if (col > 0) beg += (col - 1) * (itemWidthSum + m_padding);

                                if (row == 0)
                                    x = top;

                                // Starting the label at beg minus its sized width right-aligns it
                                // inside the reserved column.
                                left = beg - itemWidth[0];
                                g.DrawString(slabel, m_fontText, brush, left, x);

                                left += itemWidth[0] + m_gap;
                                // The step past the swatch uses m_line_length, held in
                                // itemWidth[1], and the step past the max label uses its own
                                // measured width, held in itemWidth[2].
                                itemWidth[1] = m_line_length;
                                var rect = new Rectangle((int)left, (int)x, (int)m_colorrangeWidth, (int)sf.Height);
                                var brush1 = colorRamp.LinearBrush(rect);
                                g.FillRectangle(brush1, rect);

                                sf = g.MeasureString(slabelmax, m_fontText);
                                itemWidth[2] = sf.Width;
                                left += m_gap + itemWidth[1];
                                g.DrawString(slabelmax, m_fontText, brush, left, x);

                                // Builds the same name text as the sizing pass, so the drawn width
                                // matches what was reserved.
                                parmName = pLptLayer.Name;
                                var fmtString = fmt;
                                if ((int)prm.ID == 1601)
                                {
                                    if (pLptLayer.LayerOption == 1)
                                    {
                                        parmName += ", Colored by Elevation";
                                    }
                                    else if (pLptLayer.LayerOption == 2)
                                    {
                                        parmName += ", Colored by Depth";
                                    }
                                    else if (pLptLayer.LayerOption == 3)
                                    {
                                        parmName += ", Colored by Layer";
                                    }
                                    else if (pLptLayer.LayerOption == 4)
                                    {
                                        if (!pLptLayer.UseTimeRelease)
                                        {
                                            float rlsTime = (float)pLptLayer.Model.LPTModule.Times[pLptLayer.TimeIdx] - (float)pLptLayer.Model.LPTModule.DrifterBeg;
                                            parmName += string.Format(", Time {0:" + fmtString + "}", rlsTime);
                                        }
                                        else
                                        {
                                            parmName += string.Format(", Time {0:" + fmtString + "}", pLptLayer.Time);
                                        }
                                    }

                                    if (pLptLayer.TimeOption == (int)LPTTrackType.Last_hrs)
                                    {
                                        parmName += ", Track: Last " + pLptLayer.TimeLen.ToString() + " hrs";
                                    }
                                    else if (pLptLayer.TimeOption == (int)LPTTrackType.ToCurrentTime)
                                    {
                                        parmName += ", Track: To Current Time";
                                    }
                                    else if (pLptLayer.TimeOption == (int)LPTTrackType.NoTrace)
                                    {
                                        parmName = parmName ?? "";
                                    }
                                    else if (pLptLayer.TimeOption == (int)LPTTrackType.EntireTrack)
                                    {
                                        parmName += ", Entire Track";
                                    }
                                }
                                else
                                {
                                    parmName = prm.DisplayUnits != null ? pLptLayer.Name + prm.DisplayUnits.AsPrefix() : pLptLayer.Name;
                                }
                                sf = g.MeasureString(parmName, m_fontText);

                                left += itemWidth[2] + m_gap;
                                g.DrawString(parmName, m_fontText, brush, left, x);

                                // Moves down one row: text height plus gap.
                                x = x + m_gap + sf.Height;
                            }
                            else
                            {
                                slabel = colorRamp.MaxValue.ToString(fmt);
                                slabelmax = colorRamp.MinValue.ToString(fmt);

                                // In symbol rows sf only gives the row height used to centre
                                // symbols and lines vertically.
                                sf = g.MeasureString(slabel, m_fontText);

                                // With LayerOption 5 each drifter group gets its own slot;
                                // otherwise the layer gets one slot.
                                int dcnt = 1;
                                if (pLptLayer.LayerOption == 5) dcnt = pLptLayer.DrifterGroup.Count;

                                parmName = "";

                                for (int i = 0; i < dcnt; i++)
                                {
                                    if (pLptLayer.LayerOption == 5 && !pLptLayer.DrifterGroup[i].IsVisible)
                                    {
                                        // A hidden drifter group takes no slot. When it is the
                                        // last group, the slot already reserved is given back,
                                        // because the outer j++ covers the last one.
                                        if (i == dcnt - 1) j--;
                                        continue;
                                    }

                                    col = (int)(Math.Ceiling((double)j / (double)m_rowcnt));
                                    row = (j - 1) % m_rowcnt;

                                    if (row == 0)
                                        x = top;
                                    beg = ccol1 + this.Rect.Left + m_padding;
                                    if (col > 0) beg += (col - 1) * (itemWidthSum + m_padding);

                                    // When ShowIP is set, the group's initial-position symbol is
                                    // drawn at size 8 near the slot start, and the track shifts 4
                                    // px right. When NoSymStyle is set, the symbol becomes a
                                    // circle outlined in its fill colour.
                                    if (pLptLayer.ShowIP)
                                    {
                                        var symObj = new SymbolObject();
                                        symObj.GetProperties(pLptLayer.DrifterGroup[i].SymbolIC);
                                        symObj.Size = 8;
                                        if (pLptLayer.NoSymStyle)
                                        {
                                            symObj.Style = SymbolStyle.Circle;
                                            symObj.Outline.Color = symObj.FillColor;
                                        }

                                        symObj.DrawGDI(g, beg + m_gap, x + sf.Height / 2);
                                        beg += 4;
                                    }

                                    // A nonzero TimeOption draws the group's trace pen from beg
                                    // for m_colorrangeWidth minus half the padding, and places the
                                    // track symbol at its end. Without a trace the symbol sits at
                                    // the middle of the swatch width.
                                    if (pLptLayer.TimeOption != 0)
                                    {
                                        g.DrawLine(pLptLayer.DrifterGroup[i].DrifterTrace, beg, x + sf.Height / 2, beg + m_colorrangeWidth - m_padding / 2, x + sf.Height / 2);
                                    }

                                    var trackSym = new SymbolObject();
                                    trackSym.GetProperties(pLptLayer.DrifterGroup[i].Symbol);
                                    trackSym.Size = 8;

                                    if (pLptLayer.NoSymStyle)
                                    {
                                        trackSym.Style = SymbolStyle.Circle;
                                        trackSym.Outline.Color = trackSym.FillColor;
                                    }

                                    if (pLptLayer.TimeOption != 0)
                                    {
                                        trackSym.DrawGDI(g, beg + m_colorrangeWidth - m_padding / 2, x + sf.Height / 2);
                                    }
                                    else
                                    {
                                        trackSym.DrawGDI(g, beg + m_colorrangeWidth / 2, x + sf.Height / 2);
                                    }

                                    if (pLptLayer.LayerOption == 5)
                                    {
                                        parmName = pLptLayer.DrifterGroup[i].ID;
                                    }
                                    else
                                    {
                                        parmName = pLptLayer.Name;

                                        if (pLptLayer.TimeOption == (int)LPTTrackType.Last_hrs)
                                        {
                                            parmName += ", Track: Last " + pLptLayer.TimeLen.ToString() + " hrs";
                                        }
                                        else if (pLptLayer.TimeOption == (int)LPTTrackType.ToCurrentTime)
                                        {
                                            parmName += ", Track: To Current Time";
                                        }
                                        else if (pLptLayer.TimeOption == (int)LPTTrackType.NoTrace)
                                        {
                                            parmName = parmName ?? "";
                                        }
                                        else if (pLptLayer.TimeOption == (int)LPTTrackType.EntireTrack)
                                        {
                                            parmName += ", Entire Track";
                                        }
                                    }
                                    sf = g.MeasureString(parmName, m_fontText);

                                    // The name x is the reserved min column plus padding, swatch
                                    // width, the reserved max column and two gaps, measured from
                                    // the legend's left edge.
                                    beg = ccol1 + this.Rect.Left + m_padding + m_colorrangeWidth + m_gap + ccol2 + m_gap;
                                    g.DrawString(parmName, m_fontText, brush, beg, x);
                                    x += sf.Height + m_gap;

                                    // Slots move on only between groups. The outer j++ after this
                                    // profile covers the last group.
                                    if (i < dcnt - 1)
                                        j++;
                                }
                            }
                        }
                    }
                    else
                    {
                        // As in sizing, a layer without a parameter stops drawing for all
                        // remaining profiles.
                        if (layer.Parameter == null) return;
                        // These name rules mirror UpdateSize2DV so that the drawn text matches the
                        // measured widths.
                        if (layer.Parameter != null && (int)layer.Parameter.ID == 701 && profile.VelProfile != null)
                        {
                            if (profile.VelProfile.isFixedLegth)
                            {
                                parmName = string.Format("Fixed Length {0}", layer.Parameter.DisplayUnits.AsPrefix());
                            }
                            else
                            {
                                parmName = layer.Parameter.DisplayUnits.FromBase(m_Length / profile.VelProfile.Scale).ToString(layer.Parameter.Format) + layer.Parameter.DisplayUnits.AsPrefix();
                                parmName += " " + profile.Title;
                            }
                        }
                        else if (layer.Parameter != null && (int)layer.Parameter.ID == 1003)
                        {
                            parmName = profile.Title + " (" + layer.Model.TracerModule.Classes[layer.ClassOption - 1].UnitLabel + ")";
                        }
                        else if ((int)layer.Parameter.ID == 1768 || (int)layer.Parameter.ID == 1830)
                        {
                            parmName = profile.Title;
                        }
                        else if ((int)layer.Parameter.ID == 1009)
                        {
                            if (layer.Parameter != null)
                            {
                                var sUnits = "";
                                var sLayerName = ToxicWC.GetLayerName(layer.Model, layer.ToxicOption, layer.LayerOption, layer.ClassOption, ref sUnits);

                                parmName = profile.Title + string.Format(" ({0})", sUnits);
                            }
                        }
                        else if ((int)layer.Parameter.ID == 1317)
                        {
                            if (layer.Parameter != null)
                            {
                                var sUnits = "";
                                ((ToxicBed)(layer.Parameter)).ToxOpt = (int)(layer.ToxicOption);
                                var sLayerName = ToxicBed.GetLayerName(layer.Model, layer.ToxicOption, layer.LayerOption, layer.ClassOption, layer.Level, ref sUnits);

                                parmName = profile.Title + string.Format(" ({0})", sUnits);
                            }
                        }
                        else
                        {
                            parmName = layer.Parameter != null && layer.Parameter.DisplayUnits != null ? profile.Title + layer.Parameter.DisplayUnits.AsPrefix() : profile.Title;
                        }

                        // Guards the slot math below against division by zero.
                        if (m_rowcnt < 1) m_rowcnt = 1;

                        col = (int)(Math.Ceiling((double)j / (double)m_rowcnt));
                        row = (j - 1) % m_rowcnt;

                        beg = ccol1 + this.Rect.Left + m_padding;
                        if (col > 0) beg += (col - 1) * (itemWidthSum + m_padding);

                        sf = g.MeasureString(parmName, m_font);

                        if (row == 0)
                            x = top;

                        sf = g.MeasureString(parmName, m_font);

                        left = beg;
                        // end is where the name goes in line-sample rows: past the line and the
                        // reserved max column, with two gaps.
                        end = left + m_line_length + ccol2 + 2 * m_gap;

                        if ((layer.IsVisible && layer.IsLegendOn) && layer.Parameter != null && layer.Parameter.ID != Parameters.WaterDepth && layer.Parameter.ID != Parameters.GridDepth && layer.Parameter.ID != Parameters.Grid && (int)layer.Parameter.ID != 701 && (int)layer.Parameter.ID != 1601)
                        {
                            ColorRamp cramp = profile.ColorRamp;

                            // These three date-time parameters show fixed placeholder text instead
                            // of numeric bounds.
                            bool bDate = ((int)prm.ID == (int)Parameters.WQ_WatrQualBeginDateTime || (int)(prm.ID) == (int)Parameters.WQ_WatrQualEndDateTime || (int)prm.ID == (int)Parameters.WQ_ChlaCutoffTime);
                            if (bDate)
                            {
                                slabel = "N";
                                slabelmax = "P";
                            }
                            else
                            {
                                // A ramp bound left at float.MinValue or float.MaxValue is shown
                                // as fixed ±1e+32 text rather than formatted.
                                if (cramp.MinValue == float.MinValue || cramp.MaxValue == float.MaxValue)
                                {
                                    slabel = "-1e+32";
                                    slabelmax = "1e+32";
                                }
                                else if (cramp.IsReverseLegend)
                                {
                                    slabel = layer.Parameter != null ? prm.DisplayValue(cramp.MaxValue).ToString(profile.Precision) : profile.ColorRamp.MaxValue.ToString(profile.Precision);
                                    slabelmax = layer.Parameter != null ? prm.DisplayValue(cramp.MinValue).ToString(profile.Precision) : profile.ColorRamp.MinValue.ToString(profile.Precision);
                                }
                                else
                                {
                                    slabel = layer.Parameter != null ? prm.DisplayValue(cramp.MinValue).ToString(profile.Precision) : profile.ColorRamp.MinValue.ToString(profile.Precision);
                                    slabelmax = layer.Parameter != null ? prm.DisplayValue(cramp.MaxValue).ToString(profile.Precision) : profile.ColorRamp.MaxValue.ToString(profile.Precision);
                                }
                            }

                            if (profile.ColorRamp.IsAuto)
                            {
                                if (Math.Abs(profile.ColorRamp.MinValue) > 10000000000)
                                    slabelmax = float.NaN.ToString();
                                if (Math.Abs(profile.ColorRamp.MaxValue) > 10000000000)
                                    slabel = float.NaN.ToString();
                            }

                            // With two or more contour levels, the first and last levels replace
                            // the bounds, keeping the reverse swap. LabelFixed formats display
                            // values with "F" plus LabelPrec; for example, LabelPrec 2 gives "F2".
                            if (profile.IsShowContour && profile.Contour != null && profile.Contour.Levels != null && profile.Contour.Levels.Count() > 1)
                            {
                                var sPrec = String.Format("F{0}", profile.Contour.LabelPrec);
                                if (cramp.IsReverseLegend)
                                {
                                    slabel = profile.Contour.LabelFixed ? prm.DisplayValue(profile.Contour.Levels[profile.Contour.Levels.Length - 1]).ToString(sPrec) : profile.Contour.Levels[profile.Contour.Levels.Length - 1].ToString();
                                    slabelmax = profile.Contour.LabelFixed ? prm.DisplayValue(profile.Contour.Levels[0]).ToString(sPrec) : profile.Contour.Levels[0].ToString();
                                }
                                else
                                {
                                    slabelmax = profile.Contour.LabelFixed ? prm.DisplayValue(profile.Contour.Levels[profile.Contour.Levels.Length - 1]).ToString(sPrec) : profile.Contour.Levels[profile.Contour.Levels.Length - 1].ToString();
                                    slabel = profile.Contour.LabelFixed ? prm.DisplayValue(profile.Contour.Levels[0]).ToString(sPrec) : profile.Contour.Levels[0].ToString();
                                }
                            }

                            maxlabel = slabel;
                            sf = g.MeasureString(maxlabel, m_font);

                            // itemWidth[0] becomes this label's own width, so the text ends
                            // exactly at beg.
                            itemWidth[0] = sf.Width;
                            left -= itemWidth[0];
                            g.DrawString(maxlabel, m_font, brush, left, x);

                            left += itemWidth[0] + m_gap;
                            itemWidth[1] = m_line_length;
                            // The swatch starts one gap after the min label. The max label is then
                            // placed m_line_length + gap further right.
                            FillColorRamp(g, cramp, left, x, sf);

                            maxlabel = slabelmax;
                            sf = g.MeasureString(maxlabel, m_font);
                            itemWidth[2] = sf.Width;

                            left += m_gap + itemWidth[1];
                            g.DrawString(maxlabel, m_font, brush, left, x);

                            sf = g.MeasureString(parmName, m_font);
                            left += itemWidth[2] + m_gap;
                            g.DrawString(parmName, m_font, brush, left, x);
                            x += sf.Height + m_gap;
                        }
                        else if (layer.Parameter != null && (int)layer.Parameter.ID == 701 && profile.VelProfile != null)
                        {
                            // The arrow starts one gap left of beg and spans m_Length pixels,
                            // centred on the text. The label follows one gap after its tip.
                            left = beg - m_gap;
                            // The reference arrow is drawn m_Length long. Its meaning depends
                            // on that length, which is the one used for the measured label text.
                            profile.VelProfile.DrawArrow(g, new PointF(left, x + sf.Height / 2), new PointF(left + m_Length, x + sf.Height / 2));
                            sf = g.MeasureString(parmName, m_font);
                            left += m_Length + m_gap;
                            g.DrawString(parmName, m_font, brush, left, x);
                            x += sf.Height + m_gap;
                        }
                        else
                        {
                            left = beg;
                            // Water depth and grid entries show one line in the profile's line
                            // style. A grid-depth mask layer shows two lines, half a padding in
                            // from the top and bottom of the row.
                            if (layer.Parameter != null && (layer.Parameter.ID == Parameters.WaterDepth || layer.Parameter.ID == Parameters.Grid))
                            { g.DrawLine(profile.LineStyle, new PointF(left, x + sf.Height / 2), new PointF(left + m_line_length, x + sf.Height / 2)); }
                            else if (layer.Parameter != null && layer.Parameter.ID == Parameters.GridDepth && layer is MaskLayer)
                            {
                                g.DrawLine((layer as MaskLayer).LineStyle, new PointF(left, x + m_padding / 2), new PointF(left + m_line_length, x + m_padding / 2));
                                g.DrawLine((layer as MaskLayer).BlockLine, new PointF(left, x + sf.Height - m_padding / 2), new PointF(left + m_line_length, x + sf.Height - m_padding / 2));
                            }
                            else if (layer is LPTLayer)
                            {
                                LPTLayer lptLayer = (LPTLayer)layer;
                                var drf = lptLayer.DrifterGroup[0];

                                var drfSize = sf.Height - 3 * m_gap;

                                {
                                    if (lptLayer.ShowIP)
                                    {
                                        var symObj = new SymbolObject();
                                        symObj.FillColor = Color.Red;
                                        symObj.Size = drfSize;
                                        if (lptLayer.NoSymStyle)
                                        {
                                            symObj.Style = SymbolStyle.Circle;
                                            symObj.Outline.Color = symObj.FillColor;
                                        }
                                        symObj.DrawGDI(g, left + 2 * m_gap, x + sf.Height / 2);
                                    }

                                    g.DrawLine(drf.DrifterTrace, left, x + sf.Height / 2, left + m_line_length - m_gap, x + sf.Height / 2);
                                    var symObjt = new SymbolObject();
                                    symObjt.FillColor = Color.Red;
                                    symObjt.Size = drfSize;

                                    if (lptLayer.NoSymStyle)
                                    {
                                        symObjt.Style = SymbolStyle.Circle;
                                        symObjt.Outline.Color = symObjt.FillColor;
                                    }
                                    symObjt.DrawGDI(g, left + m_line_length - m_gap - symObjt.Size / 2, x + sf.Height / 2);
                                }
                            }

                            sf = g.MeasureString(parmName, m_font);
                            left += m_line_length + ccol2 + 2 * m_gap;
                            // The name is drawn at end, which was fixed before this branch.
                            g.DrawString(parmName, m_font, brush, end, x);
                            x += sf.Height + m_gap;
                        }
                    }
                    // Each shown profile takes one slot. Drifter groups took their extra slots
                    // inside the LPT loop.
                    j++;
                } //visible 
            }
        }

        private void DrawSeries(Graphics g, bool bRevert, Brush brush)
        {
            int row, col;
            int j = 0;

            // This local shadows the itemWidth field: the time-series column step is text width +
            // gap + line length.
            float itemWidth = m_textwidth + m_gap + m_line_length;
            float max0 = m_textheight;
            float x = 0;
            float left = m_rect.Left + m_padding;
            float beg;
            float top = m_rect.Top + m_padding + m_title.TextHeight + m_gap;
            float end = left + m_line_length + m_gap;
            float[] itemW = new float[3];
            SizeF sf;
            float dash = 2;

            left = m_rect.Left + m_padding;

            top = m_rect.Top + m_padding + m_title.TextHeight + m_gap;

            // Colormap and shade charts draw the subtitle below the title and push the rows down
            // by its height and a gap.
            if ((this.Parent.ChartType == ChartTypeEnum.Time_Colormap) || (this.Parent.ChartType == ChartTypeEnum.Time_Shade))
            {
                m_subtitle.SetBounds(m_rect.Left + m_padding,
                    top + m_subtitle.TextHeight + m_gap,
                    m_rect.Right + m_padding / 4,
                    m_rect.Top + m_padding / 4 + m_subtitle.TextHeight);
                m_subtitle.Draw(g, bRevert);

                top += m_subtitle.TextHeight + m_gap;
            }

            foreach (EFDCSeries series in Parent.Series)
            {
                if (series.Visible && series.ShowLegend)
                {
                    // j is zero-based here, so col = j / m_rowcnt and row = j % m_rowcnt. With 3
                    // rows, j = 4 gives column 1, row 1.
                    col = j / m_rowcnt;
                    row = j % m_rowcnt;

                    beg = m_rect.Left + m_padding + col * (itemWidth + m_padding);

                    sf = g.MeasureString(series.Title, m_font);
                    // The first row of each column restarts half a padding above top. Each later
                    // row moves down by this title's height plus a gap.
                    if (row == 0)
                        x = top - m_padding / 2;
                    else
                        x += sf.Height + m_gap;

                    // The line sample runs from beg - gap to end, and the title starts just past
                    // end, offset by dash.
                    left = beg - m_gap;
                    end = left + m_line_length + m_gap;
                    dash = 2;

                    var strLabel = series.Title;

                    g.DrawString(strLabel, m_font, brush, end + dash, x);

                    // A symbol pulls both ends of the line in by half its size, and the symbol is
                    // centred between the adjusted ends.
                    if (series.ShowSymbol)
                    {
                        left += series.Symbol.Size / 2;
                    }

                    if (series.ShowSymbol)
                    {
                        end -= series.Symbol.Size / 2;
                    }

                    if (series.ShowLine)
                    {
                        g.DrawLine(series.LineStyle, left, x + sf.Height / 2, end - m_gap, x + sf.Height / 2);
                    }

                    if (series.ShowSymbol)
                    {
                        series.Symbol.DrawGDI(g, (left + end) / 2, x + sf.Height / 2);
                    }
                    // Only series that are drawn take a slot, matching the count in UpdateSizeTS.
                    j++;
                }
            }
        }

        /// <summary>
        /// Update the size of TS contour chart
        /// </summary>
        public void TSContour_UpdateSize()
        {
            using (Bitmap bmp = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                // Width and height both start with one padding for the top and left margins.
                m_height = m_padding;
                m_width = m_padding;

                if (m_colcnt < 1) m_colcnt = 1;

                SizeF sf;

                // A non-empty subtitle adds a line of height and can set the minimum width.
                if (this.SubTitle.Text != "")
                {
                    sf = g.MeasureString(this.SubTitle.Text, this.SubTitle.Font);

                    this.m_height += m_gap + sf.Height;

                    if (m_width < sf.Width + m_padding) m_width = sf.Width + m_padding;
                }

                string slabel;
                float w = 0;
                // Reads the first series' contour directly, so the series list must be non-empty
                // and Contour non-null. UpdateSize checks both before calling.
                var srs = Parent.Series[0];
                slabel = srs.Contour.sMin.ToString(srs.Contour.LabelFormat);
                sf = g.MeasureString(slabel, m_font);
                this.m_height += m_gap + sf.Height;

                // Row width: padding + min label + gap + line + gap + max label + padding. For
                // example, 10 + 30 + 5 + 40 + 5 + 30 + 10 = 130. A 60-wide title then adds 5 + 60
                // for 195.
                w += m_padding + sf.Width;

                w += m_gap + m_line_length;

                slabel = srs.Contour.sMax.ToString(srs.Contour.LabelFormat);
                sf = g.MeasureString(slabel, m_font);
                w += m_gap + sf.Width + m_padding;

                if (this.Title.Text != "")
                {
                    sf = g.MeasureString(this.Title.Text, m_font);

                    w += m_gap + sf.Width;

                    // The title alone plus padding also sets a minimum width, which matters when
                    // the row is shorter.
                    if (m_width < sf.Width + m_padding) m_width = sf.Width + m_padding;
                }
                if (m_width < w)
                    m_width = w;

                // Adds bottom padding, then stores the size in m_rect and in the truncated pixel
                // Size.
                m_height += m_padding;
                m_rect.Height = m_height;
                m_rect.Width = m_width;
                this.Size = new Size((int)m_width, (int)m_height);
            }
        }

        /// <summary>
        /// TS contour chart colormap color ramp
        /// </summary>
        /// <param name="g"></param>
        /// <param name="revert"></param>
        /// <param name="brush"></param>
        private void TSContour_Draw(Graphics g, bool revert, Brush brush)
        {
            // Without a contour there is nothing to draw, and even the border is skipped.
            if (Parent.Series[0].Contour == null)
            {
                return;
            }

            // Draws the border over the full rectangle, unlike Draw, which draws it 1 px smaller.
            g.DrawRectangle(Border, m_rect.Left, m_rect.Top, m_rect.Width, m_rect.Height);

            float left, top = m_rect.Top;
            string sMin, sMax;
            SizeF sf;

            if (this.SubTitle.Text != "")
            {
                sf = g.MeasureString(this.SubTitle.Text, this.SubTitle.Font);

                // Centres the subtitle: left = Left + (Width - text - padding) / 2.
                left = m_rect.Left + (m_rect.Width - sf.Width - m_padding) / 2;
                top += m_padding / 2;

                g.DrawString(this.SubTitle.Text, this.SubTitle.Font, brush, left, top);

                top = top + m_gap + sf.Height;
            }
            var srs = Parent.Series[0];

            sMin = srs.Contour.sMin.ToString(srs.Contour.LabelFormat);
            sMax = srs.Contour.sMax.ToString(srs.Contour.LabelFormat);

            // Draws one row: min label, a ramp swatch m_line_length wide using the contour's
            // gradient, the max label, then the title, each separated by a gap.
            left = m_rect.Left + m_padding;
            g.DrawString(sMin, m_font, brush, left, top);
            sf = g.MeasureString(sMin, m_font);

            left += sf.Width + m_gap;
            RectangleF rr = new Rectangle((int)left, (int)top, (int)m_line_length, (int)sf.Height);
            var ramp = srs.Contour.ColorRamp.LinearBrush(rr);
            g.FillRectangle(ramp, rr);

            left += m_line_length + m_gap;
            g.DrawString(sMax, m_font, brush, left, top);

            if (this.Title.Text != "")
            {
                sf = g.MeasureString(sMax, m_font);

                left += sf.Width + m_gap;
                g.DrawString(this.Title.Text, this.m_font, brush, left, top);

                top = top + m_gap + sf.Height;
            }
        }

        /// <summary>
        /// Declared with new, so a call through a variable typed as the base ChartLegend runs the
        /// base Draw, not this one.
        /// </summary>
        public new void Draw(Graphics g, bool bRevert)
        {
            if (Parent == null) return;

            if (!m_visible) return;

            // Sizing runs before each draw, so row counts and widths match the current series and
            // profiles.
            UpdateSize();

            Brush brush;

            // Normally text uses TextColor over a filled background. In revert mode no background
            // is filled; BgColor is set to white and the text brush uses it.
            if (!bRevert)
            {
                brush = new SolidBrush(this.TextColor);
                g.FillRectangle(new SolidBrush(this.BgColor), m_rect);
            }
            else
            {
                this.BgColor = Color.White;
                brush = new SolidBrush(this.BgColor);
            }

            // The border is drawn only when its pen width is nonzero, and 1 px smaller so its
            // right and bottom edges stay inside the rectangle.
            if (bRevert) this.Border.Color = Color.White;
            if (this.Border.Width != 0)
                g.DrawRectangle(Border, m_rect.Left, m_rect.Top, m_rect.Width - 1, m_rect.Height - 1);

            // The title is always shown with a frame, spanning the legend width just inside the
            // top-left corner.
            m_title.ShowFrame = true;
            m_title.Visible = true;

            m_title.SetBounds(m_rect.Left + m_padding / 4,
                m_rect.Top + m_padding / 4, m_rect.Right + m_padding / 4,
                m_rect.Top + m_padding / 4 + m_title.TextHeight);

            // DrawSeries divides by m_rowcnt, so it is kept at one or more.
            if (m_rowcnt < 1) m_rowcnt = 1;

            if (this.Parent.ChartType == ChartTypeEnum.Velocity_Vector)
            {
                m_title.Draw(g, bRevert);

                this.Draw2DV(g, bRevert, brush);
            }
            else
            {
                // The contour layout draws the title text inside its own row instead of through
                // m_title.
                if (Parent.Series.Count > 0 && Parent.Series[0].IsShowContour && Parent.Series[0].Contour != null)
                {
                    TSContour_Draw(g, bRevert, brush);
                }
                else
                {
                    m_title.Draw(g, bRevert);

                    DrawSeries(g, bRevert, brush);
                }
            }
        }
    }
}
