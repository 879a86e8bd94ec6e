/*
 * Models one chart axis: its value range, major and minor tick intervals, model and display units,
 * pens and fonts, and the code that turns these into tick positions, labels and drawing. The usual
 * path is that the range gets set (SetLimits, UpdateAxis, SetProperties, SetValues or an INI
 * read), then UpdateTicks fills TickValues and TickLabels, or DateAxis.TickValues for date axes.
 * UpdateSize then measures the labels into m_draw_size, and Draw dispatches on the dock side to a
 * Draw*Axis routine that first calls SetLine and SetBounds and then paints the title, ticks, grid
 * and labels. Tick values are stored in model units, while intervals and labels are worked out in
 * display units, so every step converts through ModelUnits and DisplayUnits. The Inprogress flag
 * turns UpdateTicks into a no-op while another axis's settings are copied in bulk, so ticks are
 * computed only once at the end.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Windows.Forms;

namespace EVRALIX
{
  /// <summary>
  /// Setters for the intervals, the auto flags and the axis type recompute ticks at once, but
  /// MinVal, MaxVal and OriginVal only store the value. Callers that change the range must
  /// therefore call UpdateAxis or UpdateTicks themselves.
  /// </summary>
  [Serializable]
  public class ChartAxis
  {
    /// <summary>
    /// The owning chart supplies ShowGrid, nMajorTick and DateBase. Draw does nothing while this is
    /// null.
    /// </summary>
    private EVRALIXChart m_parent;
    /// <summary>
    /// The dock side picks the Draw*Axis routine. It also decides whether UpdateSize lays the axis
    /// out as vertical (Left/Right) or horizontal (Top/Bottom).
    /// </summary>
    private DockStyle m_type;

    /// <summary>
    /// Title drawn beside the axis. Its measured width or height is part of the axis size.
    /// </summary>
    private ChartTitle m_title;

    /// <summary>
    /// Both range ends start as NaN. TickLinear, UpdateDateTimeTicks and SetLine all return early
    /// while either end is NaN, so there are no ticks and no value-to-pixel mapping until a range
    /// is supplied.
    /// </summary>
    private double m_min = double.NaN;
    private double m_max = double.NaN;
    /// <summary>
    /// NaN means SetLine maps the pixel span starting from m_min instead of from a separate origin.
    /// </summary>
    private double m_origin = double.NaN;
    public double Delta;
    /// <summary>
    /// Minor and major intervals. TickLinear computes them on the range converted to display units,
    /// and the minor-tick loops add them to display-unit values, so after a tick pass both hold
    /// display-unit steps.
    /// </summary>
    private double m_pminor = 0.5;
    private double m_major = 1.0;

    /// <summary>
    /// When true, SetLine swaps the pixel endpoints so values run the other way along the axis.
    /// </summary>
    private bool m_reverse;

    /// <summary>
    /// With auto scaling on, TickLinear may round m_min/m_max outward (vertical axes only) and
    /// forces the auto major and minor flags back to true, so manual intervals only stick while
    /// this is false.
    /// </summary>
    private bool m_auto_scale = true;
    private bool m_auto_minor = true;
    private bool m_auto_major = true;
    /// <summary>
    /// With auto precision on, TickLinear derives m_format from the major interval and then trims
    /// and realigns the labels.
    /// </summary>
    private bool m_auto_prec = true;

    /// <summary>
    /// When false, UpdateTicks returns at once, Width and Height report 0, and Draw paints nothing.
    /// </summary>
    private bool m_visible;
    private bool m_show_minor = true;
    /// <summary>
    /// Grid lines appear only when the parent's ShowGrid, ShowGridLine and the matching major or
    /// minor flag are all true.
    /// </summary>
    public bool ShowTickLine;
    public bool ShowGridLine = true;
    public bool ShowMajorGridLine = true;
    public bool ShowMinorGridLine = true;
    /// <summary>
    /// In the numeric draw routines, ticks point away from the plot area instead of into it.
    /// </summary>
    private bool m_show_tick_out;

    /// <summary>
    /// Endpoints of the axis line, stored by SetLine during drawing. Draw paints the line from them
    /// as its last step.
    /// </summary>
    private PointF m_begin;
    private PointF m_end;
    /// <summary>
    /// Hit-test rectangle for IsInside. It is stored by SetBounds each time the axis is drawn.
    /// </summary>
    private RectangleF m_rect;
    /// <summary>
    /// Space the axis needs beside the plot, computed by UpdateSize. Draw routines offset the title
    /// and hit area by it.
    /// </summary>
    private SizeF m_draw_size;
    /// <summary>
    /// Largest measured tick label. UpdateSize keeps the previous value when there are no labels to
    /// measure.
    /// </summary>
    private SizeF m_label_size;

    /// <summary>
    /// Maps an axis value to a pixel coordinate. SetLine rebuilds it on every draw, keeping its
    /// current Type.
    /// </summary>
    private Transformation m_trans = new Transformation();

    /// <summary>
    /// Transformation for drawing 
    /// </summary>
    private int[] m_c = { 1, 0, 0, 1 };

    /// <summary>
    /// Numeric format for tick labels. TickLinear overwrites it while auto precision is on.
    /// </summary>
    private string m_format = "#0.00";

    /// <summary>
    /// Tick label font. The logarithmic layout also derives a font 3 points smaller for exponents.
    /// </summary>
    private Font m_font = new Font(StringConstants.FontName, 10f);
    private Color m_color = Color.Black;
    private Pen m_axis_pen = new Pen(Color.Black, 2.0f);
    private Pen m_tick_pen = new Pen(Color.Black, 1.0f);
    private Pen m_major_pen = new Pen(Color.Gray, 0.1f);
    private Pen m_minor_pen = new Pen(Color.Silver, 0.1f);
    /// <summary>
    /// Major tick length in pixels; minor ticks use half of it. TickLinear also divides the range
    /// of an auto-scaled horizontal axis by this value to get the major step, so the default 8
    /// gives eight major intervals.
    /// </summary>
    private float m_tick_length = 8f;
    /// <summary>
    /// Base spacing in pixels. The draw routines double it, and DrawBottomAxis adds 2 more.
    /// </summary>
    private float m_gap = 2f;
    /// <summary>
    /// Chooses the tick computation (linear, logarithmic or date-time). Draw copies it into
    /// m_trans.Type before the transformation is rebuilt.
    /// </summary>
    private TransformationType m_axistype;
    private bool m_zoomable;

    /// <summary>
    /// Keep track of the units conversion index
    /// 0 -> Model units (not converted)
    /// 1 -> Display units
    /// </summary>
    protected int m_uid;

    /// <summary>
    /// Holds the model and display units
    /// </summary>
    protected Units[] m_units = new Units[2];


    public int nSeries;
    public int nProfiles;
    /// <summary>
    /// View limits. They copy the range in UpdateAxis when auto scaling, in TickLinear's auto-scale
    /// branch, and when settings are copied from another axis with manual scaling.
    /// </summary>
    public double MinView;
    public double MaxView;
    public double MinPan;
    /// <summary>
    /// While true, UpdateTicks returns immediately. SetProperties and SetValues raise it around
    /// their bulk copies and clear it just before their own final UpdateTicks.
    /// </summary>
    public bool Inprogress;

    /// <summary>
    /// Date tick settings and the computed tick dates. They are only used when AxisType is
    /// DateTime.
    /// </summary>
    public DateAxis DateAxis = new DateAxis();

    /// <summary>
    /// Setting a title re-measures the axis, because the title's text size is part of m_draw_size.
    /// </summary>
    public ChartTitle Title
    {
      get
      {
        return m_title;
      }
      set
      {
        m_title = value;
        UpdateSize();
      }
    }

    /// <summary>
    /// Changing the dock side does not rebuild the title or the default title text chosen by the
    /// constructor.
    /// </summary>
    public DockStyle Type
    {
      get
      {
        return m_type;
      }

      set
      {
        m_type = value;
      }
    }

    public Color Color
    {
      get
      {
        return m_color;
      }

      set
      {
        m_color = value;
      }
    }

    public Units[] Units
    {
      get
      {
        return m_units;
      }
      set
      {
        m_units = value;
      }
    }

    /// <summary>
    /// Stored as the index m_uid, which selects the entry of m_units that DisplayUnits reads. With
    /// index 0, display units and model units are the same object.
    /// </summary>
    public UnitSystem UnitSystem
    {
      get
      {
        return (UnitSystem)m_uid;
      }
      set
      {
        m_uid = (int)value;
      }
    }

    /// <summary>
    /// Model units are always entry 0. The getter returns null for a null or empty array, and the
    /// setter silently ignores such arrays.
    /// </summary>
    public Units ModelUnits
    {
      get
      {
        if (m_units == null || m_units.Length == 0) return null;
        return m_units[0];

      }
      set
      {
        if (m_units != null && m_units.Length > 0) m_units[0] = value;
      }
    }

    /// <summary>
    /// Display units are the entry at m_uid and need at least two array entries. Otherwise the
    /// getter returns null and the setter does nothing.
    /// </summary>
    public Units DisplayUnits
    {
      get
      {
        if (m_units == null || m_units.Length <= 1) return null;
        return m_units[m_uid];

      }
      set
      {
        if (m_units != null && m_units.Length > 1) m_units[m_uid] = value;
      }
    }
    /// <summary>
    /// Setting the range does not recompute ticks; UpdateAxis or UpdateTicks must follow.
    /// </summary>
    public double MinVal
    {
      get
      {
        return m_min;
      }

      set
      {
        m_min = value;
      }
    }

    public double MaxVal
    {
      get
      {
        return m_max;
      }

      set
      {
        m_max = value;
      }
    }

    public double OriginVal
    {
      get
      {
        return m_origin;
      }

      set
      {
        m_origin = value;
      }
    }

    /// <summary>
    /// Changing the format re-measures the existing labels but does not regenerate them.
    /// </summary>
    public string Format
    {
      get
      {
        return m_format;
      }

      set
      {
        m_format = value;
        UpdateSize();
      }
    }

    public Font Font
    {
      get
      {
        return m_font;
      }

      set
      {
        m_font = value;
        UpdateSize();
      }
    }

    /// <summary>
    /// The tick length affects both the measured axis size and, for horizontal auto-scaled axes,
    /// the major step.
    /// </summary>
    public float TickLength
    {
      get
      {
        return m_tick_length;
      }

      set
      {
        m_tick_length = value;
        UpdateSize();
      }
    }
    public bool ShowTickOut
    {
      get
      {
        return m_show_tick_out;
      }

      set
      {
        m_show_tick_out = value;
      }
    }
    public bool ShowMinor
    {
      get
      {
        return m_show_minor;
      }

      set
      {
        m_show_minor = value;
      }
    }

    /// <summary>
    /// Recomputes ticks at once. TickLinear replaces this value with half the major step whenever
    /// AutoMinor or AutoScale is on.
    /// </summary>
    public double MinorInterval
    {
      get
      {
        return m_pminor;
      }

      set
      {
        m_pminor = value;
        UpdateTicks();
      }
    }

    /// <summary>
    /// Recomputes ticks at once. TickLinear replaces this value whenever AutoMajor or AutoScale is
    /// on.
    /// </summary>
    public double MajorInterval
    {
      get
      {
        return m_major;
      }

      set
      {
        m_major = value;
        UpdateTicks();
      }
    }

    /// <summary>
    /// Get the width of the axis
    /// </summary>
    public float Width
    {
      // Re-measures on every read, which creates a scratch bitmap and Graphics each time.
      get
      {
        if (!m_visible) return 0f;
        UpdateSize();
        return m_draw_size.Width;
      }
    }

    /// <summary>
    /// Get the height of the axis
    /// </summary>
    public float Height
    {
      get
      {
        if (!m_visible) return 0f;
        UpdateSize();
        return m_draw_size.Height;
      }
    }

    public bool Visible
    {
      get
      {
        return m_visible;
      }

      set
      {
        m_visible = value;
      }
    }

    public bool Zoomable
    {
      get
      {
        return m_zoomable;
      }

      set
      {
        m_zoomable = value;
      }
    }

    public bool Reverse
    {
      get
      {
        return m_reverse;
      }

      set
      {
        m_reverse = value;
      }
    }

    /// <summary>
    /// Turning auto scaling off freezes the current range, because TickLinear then stops rewriting
    /// m_min and m_max.
    /// </summary>
    public bool AutoScale
    {
      get
      {
        return m_auto_scale;
      }
      set
      {
        m_auto_scale = value;
        UpdateTicks();
      }
    }

    /// <summary>
    /// Minor line interval is estimated automatically
    /// </summary>
    public bool AutoMinor
    {
      get
      {
        return m_auto_minor;
      }
      set
      {
        m_auto_minor = value;
        UpdateTicks();
      }
    }

    /// <summary>
    /// Major line interval is estimated automatically
    /// </summary>
    public bool AutoMajor
    {
      get
      {
        return m_auto_major;
      }
      set
      {
        m_auto_major = value;
        UpdateTicks();
      }
    }

    /// <summary>
    /// Significant digits are estimated automatically
    /// </summary>
    public bool AutoPrecision
    {
      get
      {
        return m_auto_prec;
      }
      // Unlike the other auto flags, this setter does not recompute ticks, so the change shows
      // only on the next UpdateTicks.
      set
      {
        m_auto_prec = value;
      }
    }
    /// <summary>
    /// The pens are returned by reference, so changing one alters this axis's drawing directly.
    /// SetProperties copies pens instead of sharing them.
    /// </summary>
    public Pen AxisLine
    {
      get
      {
        return m_axis_pen;
      }
      set
      {
        m_axis_pen = value;
      }
    }
    public Pen TickLines
    {
      get
      {
        return m_tick_pen;
      }
      set
      {
        m_tick_pen = value;
      }
    }
    public Pen MajorLines
    {
      get
      {
        return m_major_pen;
      }
      set
      {
        m_major_pen = value;
      }
    }
    public Pen MinorLines
    {
      get
      {
        return m_minor_pen;
      }
      set
      {
        m_minor_pen = value;
      }
    }

    /// <summary>
    /// Switching between linear, logarithmic and date-time recomputes the ticks for the new type.
    /// </summary>
    public TransformationType AxisType
    {
      get
      {
        return m_axistype;
      }
      set
      {
        m_axistype = value;
        UpdateTicks();
      }
    }

    /// <summary>
    /// Array of tick positions
    /// </summary>
    public double[] TickValues { get; set; }

    /// <summary>
    /// Array of tick labels
    /// </summary>
    public string[] TickLabels { get; set; }

    /// <summary>
    /// Replacing this is only temporary, since SetLine builds a new transformation on each draw.
    /// </summary>
    public Transformation Transformation
    {
      get
      {
        return m_trans;
      }

      set
      {
        m_trans = value;
      }
    }

    /// <summary>
    /// The dock side picks the default title text ("Y-Axis" for Left/Right, "X-Axis" for
    /// Bottom/Top) and a bold 12-point title font. Any other DockStyle leaves m_title unset and m_c
    /// at its default.
    /// </summary>
    public ChartAxis(EVRALIXChart parent, DockStyle dock, bool isVisible)
    {
      m_parent = parent;
      m_visible = isVisible;
      m_type = dock;

      switch (m_type)
      {
        case DockStyle.Left:
          m_title = new ChartTitle(parent, dock, isVisible, "Y-Axis");
          m_c = new int[] { 0, -1, 1, 0 };
          m_title.Font = new Font(m_font.Name, 12.0f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          break;
        case DockStyle.Right:
          m_title = new ChartTitle(parent, dock, isVisible, "Y-Axis");
          m_c = new int[] { 0, 1, 1, 0 };
          m_title.Font = new Font(m_font.Name, 12.0f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          break;
        case DockStyle.Bottom:
          m_title = new ChartTitle(parent, dock, isVisible, "X-Axis");
          m_c = new int[] { 1, 0, 0, 1 };
          m_title.Font = new Font(m_font.Name, 12.0f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          break;
        case DockStyle.Top:
          m_title = new ChartTitle(parent, dock, isVisible, "X-Axis");
          m_c = new int[] { 1, 0, 0, -1 };
          m_title.Font = new Font(m_font.Name, 12.0f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
          break;

      }
    }

    /// <summary>
    /// Runs the basic constructor first, then replaces its title with a visible one using text, so
    /// the isVisible argument only affects the axis, not this title.
    /// </summary>
    public ChartAxis(EVRALIXChart parent, DockStyle dock, bool isVisible, string text, Units[] units = null) :
        this(parent, dock, isVisible)
    {
      // When units are given, both entries 0 and 1 are read from the array. Each empty slot is
      // first created as dimensionless and then filled by GetUnits from the matching entry.
      if (units != null)
      {
        for (int i = 0; i < 2; i++)
        {
          if (m_units[i] == null) m_units[i] = new EVRALIX.Common.UnitConversion.UnitDimensionless();
          m_units[i].GetUnits(units[i]);
        }
      }

      m_title = new ChartTitle(parent, dock, true, text);
      m_title.Font = new Font(m_font.Name, 12.0f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
    }


    /// <summary>
    /// Builds a new pen with the source's color, width and dash style only, so the two axes do not
    /// share Pen objects. Other pen settings are not carried over.
    /// </summary>
    public Pen UpdatePen(Pen pen)
    {
      Pen newpen = new System.Drawing.Pen(pen.Color, pen.Width);
      newpen.DashStyle = pen.DashStyle;
      return newpen;
    }

    /// <summary>
    /// Copies another axis's settings into this one. isOpt controls whether the dock, axis type,
    /// visibility, scaling, zoom, units and unit system are copied; isCP blocks the range copy;
    /// updateText is passed to the title and forces both unit entries to be rebuilt. Ticks are
    /// recomputed once at the end.
    /// </summary>
    public void SetProperties(ChartAxis axis, bool isOpt = true, bool isCP = false, bool updateText = false)
    {

      // Blocks UpdateTicks while fields are copied one by one, so half-copied state is never
      // turned into ticks.
      Inprogress = true;
      // A missing title is created from the source title's dock, visibility and text before its
      // properties are copied.
      if (m_title == null) m_title = new ChartTitle(axis.m_parent, axis.Title.Dock, axis.Title.Visible, axis.Title.Text);
      m_title.SetProperties(axis.Title, isOpt, updateText);
      if (isOpt)
      {
        m_type = axis.Type;
        m_axistype = axis.AxisType;
        m_visible = axis.Visible;
        m_auto_scale = axis.AutoScale;
        Zoomable = axis.Zoomable;

        // Units are only touched when both axes have unit arrays. Both indexes 0 and 1 of the
        // source are read.
        if (Units != null && axis.Units != null)
        {
          for (int i = 0; i < 2; i++)
          {
            // An entry is rebuilt from scratch when it is missing or updateText is set. Otherwise
            // it is only updated when the source unit has the same category, so a unit is never
            // replaced by one of another category.
            if (m_units[i] == null || updateText)
            {
              m_units[i] = new EVRALIX.Common.UnitConversion.UnitDimensionless();
              m_units[i].GetUnits(axis.Units[i]);
            }
            else
            if (axis.Units[i] != null && axis.Units[i].Category == m_units[i].Category)
            {
              m_units[i].GetUnits(axis.Units[i]);
            }
            // After the display entry is handled, it is reset to the model unit if their
            // categories differ. This keeps display and model units in the same category.
            if (i == 1)
              if (m_units[i].Category != m_units[0].Category) m_units[i].GetUnits(m_units[0]);            
          }
        }    
        // Copied after the unit entries, so m_uid indexes the freshly updated array.
        UnitSystem = axis.UnitSystem;
      }
      m_auto_prec = axis.AutoPrecision;
      m_reverse = axis.Reverse;
      m_show_tick_out = axis.ShowTickOut;
      m_format = axis.Format;
      // The font is rebuilt in points from the source's name, size and style rather than shared.
      m_font = new Font(axis.Font.Name, axis.Font.Size, axis.Font.Style, GraphicsUnit.Point, ((byte)(0)));
      m_axis_pen = UpdatePen(axis.AxisLine);
      m_major_pen = UpdatePen(axis.MajorLines);
      m_minor_pen = UpdatePen(axis.MinorLines);
      m_tick_pen = UpdatePen(axis.TickLines);
      m_color = axis.Color;
      
      // Date tick settings are copied only when this axis is now a DateTime axis.
      if (m_axistype == TransformationType.DateTime) DateAxis.SetProperties(axis.DateAxis);

      m_auto_major = axis.AutoMajor;
      m_auto_minor = axis.AutoMinor;
      // An interval is copied only when the source sets it by hand; with its auto flag on, the
      // current value stays until TickLinear replaces it.
      m_major = !m_auto_major ? axis.MajorInterval : m_major;
      m_pminor = !m_auto_minor ? axis.MinorInterval : m_pminor;

      // The range and view are copied only for manual scaling, with isOpt set and isCP clear. In
      // every other case this axis keeps its own range.
      if (m_auto_scale==false && isOpt && !isCP)
      {
        m_max = axis.MaxVal;
        m_min = axis.MinVal;
        m_origin = axis.OriginVal;
        MaxView = axis.MaxView;
        MinView = axis.MinView;
      }

      ShowGridLine = axis.ShowGridLine;
      ShowMajorGridLine = axis.ShowMajorGridLine;
      ShowMinorGridLine = axis.ShowMinorGridLine;
      // Cleared before UpdateTicks, otherwise the call would return without computing anything.
      Inprogress = false;
      UpdateTicks();
    }

    /// <summary>
    /// Copies units, unit system, intervals, range, view and title from another axis without
    /// checking any flags, then recomputes ticks once.
    /// </summary>
    public void SetValues(ChartAxis axis)
    {
      Inprogress = true;

      // Each missing entry becomes dimensionless before GetUnits copies the source entry; source
      // entries that are null are skipped.
      if (Units != null && axis.Units != null)
      {
        for (int i = 0; i < 2; i++)
        {
          if (Units[i] == null)
            Units[i] = new EVRALIX.Common.UnitConversion.UnitDimensionless();
          if (axis.Units[i] != null)
            Units[i].GetUnits(axis.Units[i]);
        }
      }

      UnitSystem = axis.UnitSystem;

      // The intervals and range are taken as they are, even when this axis's auto flags would
      // later replace them in TickLinear.
      m_major = axis.MajorInterval;
      m_pminor = axis.MinorInterval;

      m_max = axis.MaxVal;
      m_min = axis.MinVal;
      m_origin = axis.OriginVal;
      MaxView = axis.MaxView;
      MinView = axis.MinView;
      // The title text is set after SetProperties so the text always follows the source.
      if (axis.Title!=null)
      {
        m_title.SetProperties(axis.Title);
        m_title.Text = axis.Title.Text;
      }

      Inprogress = false;

      UpdateTicks();

    }

    /// <summary>
    /// Prepares the range for tick generation and then recomputes ticks.
    /// </summary>
    public void UpdateAxis()
    {

      // A zero-width range is widened by 0.5 on each side, for example min = max = 3 becomes [2.5,
      // 3.5], so the tick step cannot be zero.
      if (MaxVal == MinVal) { MinVal -= 0.5; MaxVal += 0.5; }
      // The view follows the range only when auto scaling is on and MaxVal is a finite number.
      if (AutoScale == true && !double.IsInfinity(MaxVal)
        && !double.IsNegativeInfinity(MaxVal) && !double.IsNaN(MaxVal))
      {
        MaxView = MaxVal;
        MinView = MinVal;
      }

      UpdateTicks();
    }

    /// <summary>
    /// Scales the range about the anchor x: each end becomes x + scale * (end - x).
    /// </summary>
    public void UpdateBound(double x, double scale)
    {
      // For example, range [0, 10] with x = 5 and scale 0.5 becomes [2.5, 7.5]; a scale above 1
      // widens the range instead.
      m_min = (1.0 - scale) * x + scale * m_min;
      m_max = (1.0 - scale) * x + scale * m_max;
      // Going through the property recomputes ticks and freezes the new range, because TickLinear
      // no longer rewrites it once auto scaling is off.
      AutoScale = false;

    }

    /// <summary>
    /// Measures the largest tick label and adds the title, gaps and half a tick length to get the
    /// space the axis needs beside the plot.
    /// </summary>
    public void UpdateSize()
    {
      // A 1x1 bitmap supplies a Graphics object for measuring text before any real drawing surface
      // exists.
      using (Graphics g = Graphics.FromImage(new Bitmap(1, 1)))
      {
        if (this.TickLabels != null && this.TickLabels.Length > 0)
        {
          // A logarithmic label is drawn as "10" with the exponent in a font 3 points smaller. Its
          // height is both parts stacked, and its width is "10" plus half the exponent width.
          if (m_axistype == TransformationType.Logarithmic)
          {
            SizeF size = g.MeasureString("10", m_font);
            m_label_size.Height = size.Height;
            m_label_size.Width = size.Width;
            size = g.MeasureString(TickLabels[0], new Font(m_font.Name,
                            m_font.Size - 3.0f, m_font.Style));
            m_label_size.Height += size.Height;
            m_label_size.Width += size.Width / 2.0f;
          }
          else
          {
            // Only the first label is measured in this way; the loop below measures the other
            // labels in the normal font.
            SizeF size = g.MeasureString(this.TickLabels[0], m_font);
            m_label_size.Height = size.Height;
            m_label_size.Width = size.Width;
          }

          // Keeps the larger width and height found so far.
          for (int i = 1; i < TickLabels.Length; i++)
          {
            SizeF size = g.MeasureString(TickLabels[i], m_font);
            m_label_size.Height = Math.Max(m_label_size.Height, size.Height);
            m_label_size.Width = Math.Max(m_label_size.Width, size.Width);
          }

        }

        // For a vertical axis, the width is title width + label width + 2 gaps + half a tick. For
        // example 20 + 30 + 4 + 4 = 58 pixels; the height is one label height.
        if (m_type == DockStyle.Left || m_type == DockStyle.Right)
        {
          m_draw_size.Width = m_title.TextWidth + m_label_size.Width + 2 * m_gap + m_tick_length / 2f;
          m_draw_size.Height = m_label_size.Height;
        }
        else
        {
          // For a horizontal axis, the height stacks title height, label height, 2 gaps and half a
          // tick, and the width is the title width.
          if (m_title != null)
          {
            m_draw_size.Width = m_title.TextWidth;
            m_draw_size.Height = m_title.TextHeight + m_label_size.Height + 2 * m_gap + m_tick_length / 2f;
          }
        }
      }
    }


    /// <summary>
    /// Smart adjustment of the maximum value and the minimum values
    /// </summary>
    /// <param name="minX">Minimum value of the X-axis</param>
    /// <param name="maxX">Maximum value of the X-axis</param>
    /// <param name="incX">Minimum increment of X-axis</param>
    public void SmartMaxMin(ref double minX, ref double maxX, ref double incX)
    {
      // Rounds a range outward to readable bounds and picks an increment. The range's E2 form
      // supplies the exponent (its last two characters) and the leading digit.
      double x1, x2, range;
      int expon;
      int first_digit = 0;

      x1 = minX;
      x2 = maxX;

      // The absolute value keeps the method working when the range is passed in reverse.
      range = Math.Abs(x2 - x1);

      // Breakup the value into the exponent and the value
      string expon_string = range.ToString("E2");

      // Only the last two exponent digits are parsed, which covers exponents below 100.
      int.TryParse(expon_string.Substring(expon_string.Length - 2, 2), out expon);
      float multipler;
      // Ranges up to 1 trim the bounds to a power-of-ten multiplier based on the exponent. The
      // increment is then a tenth of the resulting span.
      if (range <= 1.0)
      {

        if (expon_string.Length > 3)
        {
          expon = -expon;
        }
        else
        {
          expon = 0;
        }

        //Trim the values to the decimal place after what is required
        multipler = (float)Math.Pow(10, expon + 1);
        x1 = (double)((int)(minX * multipler)) / multipler;
        incX = Math.Pow(10.0, -(expon + 1));
        x2 = (double)((int)((maxX + incX) * multipler + 0.5)) / multipler;

        incX = (x2 - x1) / 10;

      }
      else
      {

        // Ranges above 1 use 10 raised to the exponent as the base step, for example 87 gives
        // "8.70E+001", exponent 1 and multiplier 10.
        if (expon_string.Length > 3)
          expon = expon;
        else
          expon = 0;

        multipler = (float)Math.Pow(10, expon);

        //Get First Digit;
        int.TryParse(expon_string.Substring(0, 1), out first_digit);
        // A leading digit below 6 starts with a quarter of the multiplier as the step, otherwise
        // the whole multiplier; for 87 the leading digit 8 gives a step of 10.
        if (first_digit < 6)
          incX = multipler / 4f;
        else
          incX = multipler;


        // The step is doubled if it would give more than 15 intervals and halved if fewer than 6;
        // 87 / 10 = 8.7 keeps 10.
        if (range / incX > 15.0)
        {
          incX = incX * 2;
        }
        else if (range / incX < 6.0)
        {
          incX = incX / 2;
        }

        // The lower bound is cut toward zero to a multiple of the step, for example minX = 3 with
        // step 10 gives 0.
        x1 = ((int)(minX / incX)) * incX;
        range = maxX - x1;

        // If the remaining span is an exact number of steps, no extra step is added; otherwise one
        // more step makes the upper bound cover maxX.
        if (range / incX == (int)(range / incX)) first_digit = 0;
        else
          first_digit = 1;

        // With maxX = 90, the span 90 is exactly 9 steps, so the result is [0, 90] with increment
        // 10.
        x2 = ((int)(range / incX) + first_digit) * incX + x1;

      }

      // When the lower bound did not move and the range is almost empty (within 0.000001), both
      // bounds shift down one step.
      if (x1 == minX && minX + 0.000001 >= maxX)
      {
        x1 -= incX;
        x2 -= incX;
      }
      // A collapsed result is widened by 1 on each side with a step of 1.
      if (x1 == x2)
      {
        x1 -= 1;
        x2 += 1;
        incX = 1;
      }
      // Results go back through the ref parameters; incX already holds the chosen step.
      minX = (double)x1;
      maxX = (double)x2;
    }

    /// <summary>
    /// Calculate tick positions and text strings
    /// </summary>
    public void UpdateTicks()
    {
      // A hidden axis, or one in the middle of a bulk copy, keeps its previous ticks.
      if (Visible == false || Inprogress == true) return;
      // Date axes fill DateAxis.TickValues and TickLabels instead of the numeric TickValues.
      if (AxisType == TransformationType.DateTime)
      {
        UpdateDateTimeTicks(DateAxis.Frequency, ref DateAxis.TickValues);
        return;
      }

      // Logarithmic ticks sit on each power of ten between the decades of m_min and m_max, and
      // each label is only the exponent.
      if (AxisType == TransformationType.Logarithmic)
      {
        // A non-positive maximum cannot take a logarithm, so it becomes 0.1.
        if (m_max <= 0) m_max = 0.1;
        int step = Math.Log10(m_max) > 0 ? 1 : -1;
        // end is the decade at or above the maximum, for example max 450 gives ceil(2.65) = 3.
        int end = (int)Math.Ceiling(Math.Log10(m_max));
        // A non-positive minimum is placed two decades below end.
        if (m_min <= 0) m_min = Math.Pow(10, end - 2);
        // start is the decade at or below the minimum, for example min 3 gives floor(0.48) = 0.
        int start = m_min <= 0 ? 0 : (int)(Math.Floor(Math.Log10(m_min)));
        // Guarantees at least two decades when the minimum and maximum fall in the same decade.
        end = end <= start ? end + 1 : end;
        // For min 3 and max 450, nticks = 3 - 0 + 1 = 4, giving 1, 10, 100, 1000 with labels "0"
        // to "3".
        int nticks = (int)(end - start + 1);
        int ssign = 0;
        double increment = (m_max - m_min) / (nticks - 1);


        // reverse sequence
        if (nticks < 0)
        {
          // A negative count makes the loop walk the exponents downward from start, for as many
          // ticks as the count's magnitude.
          ssign = -1;
          nticks = Math.Abs(nticks);
        }
        else
          ssign = 1;

        // Both arrays are rebuilt, so their lengths always match.
        TickValues = new double[nticks];
        TickLabels = new string[nticks];

        int cnt = start;
        for (int ctick = 0; ctick < nticks; ctick++)
        {
          TickValues[ctick] = Math.Pow(10, cnt);
          TickLabels[ctick] = cnt.ToString();
          cnt += ssign;
        }
        // The range snaps to the first and last decade, so the axis ends exactly on tick marks.
        m_min = TickValues[0];
        m_max = TickValues[nticks - 1];
      }
      else
        TickLinear();

      return;
    }

    /// <summary>
    /// Picks a fixed-point format from the major interval's exponent, which is read from the last
    /// four characters of its scientific form. An integral major gives "F0"; otherwise the digit
    /// count is the exponent's magnitude plus one, plus one more below 1.
    /// </summary>
    public static string GetTickLabelFormat(double major, bool autoPrecision, IEnumerable<double> valTicks)
    {
      // Invariant culture keeps the exponent's sign and digits in a fixed position for the parse
      // below.
      string value = major.ToString(".000E+000", System.Globalization.CultureInfo.InvariantCulture);
      int lastDigit = 0;

      if (value.Length > 4)
      {
        int.TryParse(value.Substring(value.Length - 4), out lastDigit);
      }
      // Whole-number steps need no decimals, whatever the exponent was.
      if (major == (int)major)
      {
        lastDigit = 0;
      }
      else
      {
        if (lastDigit < 0)
        {
          lastDigit = Math.Abs(lastDigit);
        }
        lastDigit++;

        // For example, a non-integral major below 1 whose exponent reads -1 gives 1 + 1 + 1 = 3,
        // so the result is "F3".
        if (major < 1.0)
        {
          lastDigit++;
          // Beyond six decimals, and only with auto precision, scientific notation with three
          // decimals is used instead.
          if (lastDigit > 6 && autoPrecision)
          {
            // Scientific format
            return "E3";
          }
        }

      }

      // Every path that reaches this point returns fixed-point with the computed digit count.
      if (major >= 1.0 || major < 1.0 && lastDigit <= 6)
        return "F" + lastDigit.ToString();
      else
        return "F" + lastDigit.ToString();

    }

    /// <summary>
    /// Calculate tick positions and text strings for a linear axis
    /// </summary>
    private void TickLinear()
    {
      // Computes evenly spaced ticks on the range converted to display units. They are stored back
      // in model units, and the labels are formatted from display values.
      try
      {
        // An empty range is opened by one unit upward, with fixed intervals of 0.5 and 0.25.
        if (m_max - m_min == 0.0d)
        {
          m_max += 1;
          m_major = 0.5;
          m_pminor = 0.25;
        }

        double major = m_major;
        double minor = m_pminor;
        // delta starts as the magnitude of the major interval, or 1 when that is zero. The
        // vertical auto-scale path refines it.
        double delta = (m_major > 0.0) ? m_major : ((m_major < 0.0) ? -m_major : 1.0);
        // Ordering the ends lets a range stored in reverse still produce ascending ticks.
        var minX = (m_min < m_max) ? m_min : m_max;
        var maxX = (m_max > m_min) ? m_max : m_min;
        if (double.IsNaN(minX) || double.IsNaN(maxX)) return;
        int nticks = 0;


        // Ticks are computed in display units so they land on round display values, for example
        // whole feet rather than whole metres.
        minX = DisplayUnits != null && ModelUnits != null ? ModelUnits.ConvertTo(minX, DisplayUnits) : minX;
        maxX = DisplayUnits != null && ModelUnits != null ? ModelUnits.ConvertTo(maxX, DisplayUnits) : maxX;

        // Auto scaling chooses the step itself and overwrites any manual intervals.
        if (m_auto_scale == true)
        {
          // Vertical axes get outward-rounded bounds and a rounded step from the shared
          // SmartMaxMin, written back to m_min/m_max in model units. Horizontal axes keep their
          // range and split it into m_tick_length equal steps, for example 0 to 100 with length 8
          // gives a step of 12.5.
          if (this.Type == DockStyle.Left || this.Type == DockStyle.Right)
          {

            EVRALIX.Common.Utilities.SmartMaxMin(ref minX, ref maxX, ref delta);

            m_min = DisplayUnits != null && ModelUnits != null ? DisplayUnits.ConvertTo(minX, ModelUnits) : minX;
            m_max = DisplayUnits != null && ModelUnits != null ? DisplayUnits.ConvertTo(maxX, ModelUnits) : maxX;
          }
          else
            delta = (maxX - minX) / m_tick_length;

          // Rounding to 12 decimals removes floating-point noise from the computed step before it
          // is used for labels.
          delta = Math.Round(delta, 12);
          MaxView = m_max;
          MinView = m_min;
          // Auto scaling forces both auto flags on, with the minor step at half the major step.
          m_auto_major = true;
          major = delta;
          m_auto_minor = true;
          minor = major / 2;
        }

        else
        {
          // Refresh the ticks after zooming;
          major = major <= 0 || major > (maxX - minX) || major < (maxX - minX) / 200 ?
             (maxX - minX) / (5) : major;

          // When zoomed or set by hand, a major step that is not positive, exceeds the range, or
          // is finer than range/200 becomes range/5 (for range 0 to 10, a step of 0.01 becomes 2).
          // The minor step falls back to half the major step when it is zero, not smaller than the
          // major step, or below major/100.
          minor = minor == 0 || minor >= major || minor < major / 100 ?
              major / 2 : minor;

          // Auto major divides the range into the parent chart's nMajorTick intervals.
          if (m_auto_major == true)
          {
            nticks = ((EVRALIXChart)m_parent).nMajorTick;
            major = (double)(maxX - minX) / (double)nticks;
          }

          // Auto minor always uses half the major step.
          if (m_auto_minor == true)
          {
            minor = (double)(major / 2);
          }
        }

        if (double.IsNaN(minX) || double.IsNaN(maxX)) return;
        // A final guard keeps the step positive and no larger than the range before the tick loop,
        // which depends on that to end.
        major = major <= 0 || major > ((maxX - minX)) ? ((maxX - minX) / 5) : major;
        minor = minor == 0 ? (major / 2) : minor;

        // The chosen steps are stored in display units, which the minor-tick drawing loops expect.
        m_major = major;
        m_pminor = minor;

        nticks = (int)((maxX - minX) / major);
        if (nticks * major < maxX - minX)
          nticks++;

        List<double> valTicks = new List<double>();
        double val = minX;
        int cnt = 0;
        // Ticks run from minX while they do not exceed maxX, so for 0 to 1 with step 0.25 they are
        // 0, 0.25, 0.5, 0.75, 1.
        while (val <= maxX)
        {
          AddingTick(val, ref valTicks);
          cnt++;
          // The iteration cap stops the loop when a tiny step would produce a huge number of
          // ticks.
          if (cnt > 100000)
            break;
          // Each tick is computed from its index rather than by repeated addition, and rounded to
          // 15 digits, so error does not build up and the last tick can hit maxX exactly.
          val = Math.Round(minX + cnt * major, 15);
        }

        // Values were converted back to model units by AddingTick, so they can go straight into
        // m_trans.Forward.
        TickValues = valTicks.ToArray();

        // The automatic format depends only on the major step.
        if (m_auto_prec == true)
          m_format = GetTickLabelFormat(major, m_auto_prec, valTicks);

        List<string> ListTickStrings = new List<string>();
        foreach (var item in valTicks)
        {
          double temp = item;
          // Each stored model value is converted to display units for its label. When the
          // categories differ, it is converted from model units to model units, so the label shows
          // the model value.
          if (DisplayUnits != null && ModelUnits != null)
          {
            if (DisplayUnits.Category != ModelUnits.Category)
              temp = ModelUnits.ConvertTo(item, ModelUnits);
            else
              temp = ModelUnits.ConvertTo(item, DisplayUnits);
          }
          
            // Invariant culture gives '.' as the decimal separator, which the trimming and
            // decimal-counting helpers search for.
            string num = temp.ToString(m_format,System.Globalization.CultureInfo.InvariantCulture);

          ListTickStrings.Add(num);
        }

        // For example, "0.50", "1.00", "1.50" all end in zero and become "0.5", "1", "1.5". The
        // longest has one decimal, so all are reformatted with F1 as "0.5", "1.0", "1.5".
        if (m_auto_prec)
        {
          // Trim unnecessary trailing zeros first (e.g., "50.00" -> "50")
          List<string> trimmedLabels = TrimTrailingZerosIfAllHave(ListTickStrings);
          
          // Find the maximum decimal places needed across all tick labels
          int maxDecimalPlaces = GetMaximumDecimalPlaces(trimmedLabels);
          
          // Determine if scientific notation was used (check for 'E' or 'e' in any label)
          bool usesScientificNotation = trimmedLabels.Any(lbl => lbl.IndexOf('E') >= 0 || lbl.IndexOf('e') >= 0);
          
          // Determine format type: 'E' for scientific, 'F' for fixed
          char formatType = usesScientificNotation ? 'E' : 'F';
          
          // Reapply formatting to all trimmed labels using minimum decimals
          // This ensures all labels have consistent decimal places
          trimmedLabels = ReapplyFormatWithMinDecimals(trimmedLabels, maxDecimalPlaces, formatType);
          // With auto precision, the labels hold the reformatted strings; otherwise they hold the
          // raw formatted strings.
          TickLabels = trimmedLabels.ToArray();
        }
        else
          TickLabels = ListTickStrings.ToArray();

      }
      catch (Exception ex)
      {
        // Any exception goes to the shared error handler and is swallowed. Drawing then uses
        // whatever TickValues and TickLabels hold at that point.
        ErrorHelpers.Instance.GenericErrorHandler(ex);
        return;
      }
    }

    /// <summary>
    /// Reapplies formatting to tick labels with a minimum number of decimal places.
    /// Parses each label as a number and formats it with the specified minimum decimals,
    /// ensuring all labels have at least the specified number of decimal places.
    /// </summary>
    /// <param name="tickLabels">List of tick label strings</param>
    /// <param name="minDecimalPlaces">Minimum number of decimal places to apply to all labels</param>
    /// <param name="formatType">Format type: 'F' for fixed-point, 'E' for scientific notation (default: 'F')</param>
    /// <returns>List of reformatted tick labels</returns>
    public static List<string> ReapplyFormatWithMinDecimals(List<string> tickLabels, int minDecimalPlaces, char formatType = 'F')
    {
      // A null or empty list is returned as it is, not as a copy.
      if (tickLabels == null || tickLabels.Count == 0)
        return tickLabels;
      
      // Clamp minDecimalPlaces to valid range (0 to 10 for .NET formatting)
      if (minDecimalPlaces < 0) minDecimalPlaces = 0;
      // The clamp keeps the format string within 0 to 10 digits.
      if (minDecimalPlaces > 10) minDecimalPlaces = 10;
      
      // Validate format type
      if (formatType != 'E' && formatType != 'F')
        formatType = 'F';
      
      // Create format string with minimum decimals
      string formatString = formatType + minDecimalPlaces.ToString(CultureInfo.InvariantCulture);
      
      // The result has one entry per input label in the same order, so the list stays parallel to
      // TickValues.
      List<string> reformattedLabels = new List<string>(tickLabels.Count);
      
      foreach (string label in tickLabels)
      {
        // Parsing uses the invariant culture, matching how the labels were formatted, and allows
        // exponents so scientific labels can be read back.
        if (double.TryParse(label, System.Globalization.NumberStyles.AllowLeadingWhite |
                                   System.Globalization.NumberStyles.AllowTrailingWhite |
                                   System.Globalization.NumberStyles.AllowLeadingSign |
                                   System.Globalization.NumberStyles.AllowDecimalPoint |
                                   System.Globalization.NumberStyles.AllowThousands |
                                   System.Globalization.NumberStyles.AllowExponent,
                          CultureInfo.InvariantCulture, out double numValue))
        {
          // Successfully parsed - reformat with minimum decimals
          string reformatted = numValue.ToString(formatString, CultureInfo.InvariantCulture);
          // For example, 1500 with formatType 'E' and 2 decimals becomes "1.50E+003"; 0.5 with 'F'
          // and 1 becomes "0.5".
          reformattedLabels.Add(reformatted);
        }
        else
        {
          // If parsing fails, keep original label
          reformattedLabels.Add(label);
        }
      }
      
      // Labels that did not parse were kept unchanged in their positions.
      return reformattedLabels;
    }

    /// <summary>
    /// Gets the maximum number of decimal places needed across all tick labels.
    /// This determines the minimum decimal places to ensure alignment.
    /// </summary>
    /// <param name="tickLabels">List of tick label strings</param>
    /// <returns>Maximum number of decimal places found</returns>
    public static int GetMaximumDecimalPlaces(List<string> tickLabels)
    {
      // Returns 0 when no label contains a decimal point.
      int maxDecimalPlaces = 0;

      foreach (string label in tickLabels)
      {
        // Null or empty labels are skipped rather than counted.
        if (string.IsNullOrEmpty(label))
          continue;

        // Counts every character after the first '.', for example "12.345" gives 3.
        int decimalIndex = label.IndexOf('.');
        if (decimalIndex >= 0)
        {
          // Count decimal places (handles both fixed and scientific notation)
          // Note: For scientific notation, decimal places in mantissa are what matter
          int decimalPlaces = label.Length - decimalIndex - 1;
          
          if (decimalPlaces > maxDecimalPlaces)
            maxDecimalPlaces = decimalPlaces;
        }
      }

      return maxDecimalPlaces;
    }

    /// <summary>
    /// Trims trailing zeros from all tick labels if every label has a decimal point and ends with a zero.
    /// For example, if "50.00", "75.00", "100.00" all have zeros, they become "50", "75", "100".
    /// </summary>
    /// <param name="tickLabels">The original tick label strings</param>
    /// <returns>Trimmed tick label strings if all have zeros, otherwise original labels</returns>
    public static List<string> TrimTrailingZerosIfAllHave(List<string> tickLabels)
    {
      // A null or empty list is returned as it is.
      if (tickLabels == null || tickLabels.Count == 0)
        return tickLabels;

      // Check if all labels have trailing zeros after decimal point
      bool allHaveTrailingZeros = tickLabels.All(label =>
      {
        // An empty label, a label without '.', a scientific label, or one not ending in '0' fails
        // the check. One such label keeps the whole list unchanged, so all labels keep the same
        // number of decimals.
        if (string.IsNullOrEmpty(label))
          return false;

        int decimalIndex = label.IndexOf('.');
        if (decimalIndex < 0)
          return false; // No decimal point, so no trailing zeros to trim

        // Check if the label ends with a zero
        return label.IndexOf('E') < 0 && label.IndexOf('e') < 0 && label.EndsWith("0");
      });

      // In the unchanged case, the same list instance is returned.
      if (!allHaveTrailingZeros)
        return tickLabels;

      // Trim trailing zeros from all labels
      return tickLabels.Select(label => TrimTrailingZeros(label)).ToList();
    }

    /// <summary>
    /// Removes trailing zeros after the decimal point, and the decimal point itself if nothing follows it
    /// </summary>
    /// <param name="label">Tick label</param>
    /// <returns>Trimmed tick label</returns>
    private static string TrimTrailingZeros(string label)
    {
      // Labels without '.' are left alone, so whole numbers such as "100" do not lose their zeros.
      if (string.IsNullOrEmpty(label) || !label.Contains('.'))
        return label;

      // For example, "50.00" becomes "50." and then "50", and "2.500" becomes "2.5".
      label = label.TrimEnd('0');
      if (label.EndsWith('.'))
        label = label.Substring(0, label.Length - 1);

      return label;
    }


    /// <summary>
    /// Add tick to the tick values
    /// </summary>
    /// <param name="value"></param>
    /// <param name="valTicks"></param>
    private void AddingTick(double value, ref List<double> valTicks)
    {
      // Converts a tick computed in display units back to model units before it is stored. When
      // the categories differ, the value goes through a model-to-model conversion instead.
      if (ModelUnits != null && DisplayUnits != null)
      {
        if (DisplayUnits.Category != ModelUnits.Category)
          value = ModelUnits.ConvertTo(value, ModelUnits);
        else
          value = DisplayUnits.ConvertTo(value, ModelUnits);
      }
      // The list is changed in place; the ref only passes the same list along.
      valTicks.Add(value);
    }
    
    /// <summary>
    /// Reformats a numeric string with format, using en-US conventions for the output. It returns
    /// null when the text does not parse or the format is rejected.
    /// </summary>
    public string NumberFormat(string value, string format)
    {

      string result = "";
      // The output always uses en-US symbols, while the input is parsed with the current culture.
      System.Globalization.CultureInfo nfi =
      System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

      // For example, "1234" with "N0" fits in a long and yields "1,234".
      long lResult;
      BigInteger bigResult = BigInteger.Zero;
      double dResult;

      // Get the decimal point number format info from the current culture
      String decimalSep = System.Globalization.
       NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;

      // value may be a double. So, check to see if value is a double.
      // Otherwise, if it is an Int64, use Int64.Parse() instead.
      // value may not be any kind of number. So, attempt to parse numbers and catch any
      // parsing error so as to avoid an exception when converting non-number strings.
      if (value.Contains(decimalSep))
      {
        // Text containing the current culture's decimal separator is parsed as a double, with the
        // current culture, and formatted from that value.
        try
        {
          // A decimal number was found
          if (!double.TryParse(value, out dResult))
            return null;
      

          // For example, "12.5" with "F3" gives "12.500" when the current culture uses '.'.
          result = dResult.ToString(format, nfi);
        }
        catch (FormatException)
        {
          return null;
        }
      }
      else
      {
        // treat value as an integer
        if (!BigInteger.TryParse(value, out bigResult))
          return null;

        // Integers within the long range are formatted as long; larger ones fall back to
        // BigInteger formatting.
        if (bigResult >= Int64.MinValue && bigResult <= Int64.MaxValue)
        {
          // The big integer fits within the range of .NET data types so use them instead
          // of BigInteger because those types have a format() method that we need
          lResult = (long)bigResult;

          try
          {
            result = lResult.ToString(format, nfi);
          }
          catch (FormatException)
          {
            return null;
          }
        }
        else
        {
          // use the BigInteger format() method to get the output string
          try
          {
            result = bigResult.ToString(format, nfi);
          }
          catch (System.FormatException)
          {

            return null;
          }
        }
      }
      // Returns the formatted text; the parse and format failures above return null instead.
      return result;
    }


    /// <summary>
    /// Picks the major date tick unit, the label format and the frequency from the axis span
    /// measured in days, since UpdateDateTimeTicks treats axis values as day offsets from DateBase.
    /// </summary>
    public void SetGeoTicks()
    {
      var num = (MaxVal - MinVal);
      // All minor date tick flags are cleared first; only the longest-span branch turns one back
      // on.
      DateAxis.SecondTick = false;
      DateAxis.MinuteTick = false;
      DateAxis.HourlyTick = false;
      DateAxis.DailyTick = false;
      DateAxis.WeeklyTick = false;
      DateAxis.MonthlyTick = false;
      DateAxis.YearlyTick = false;
      // A span below 1/24 day (one hour) gets minute ticks.
      if (num < 1f / 24)
      {
        DateAxis.TicksMajor = DateTickType.MinTick;
        DateAxis.FormatDateTime = "mm:ss";
      }
      else if (num < 1)
      {
        // Branches that do not assign Frequency leave the value from any earlier call in place.
        DateAxis.TicksMajor = DateTickType.HourTick;
        DateAxis.FormatDateTime = "hh:mm";
      }
      else if (num < 3)
      {
        // Spans of one to three days use every second hour.
        DateAxis.TicksMajor = DateTickType.HourTick;
        DateAxis.FormatDateTime = "d hh";
        DateAxis.Frequency = 2;
      }

      else if (num < 30)
      {
        // From 3 to 30 days, labels fall on every second day; up to 90 days, on every fourth.
        DateAxis.TicksMajor = DateTickType.DayTick;
        DateAxis.FormatDateTime = "d-MMM-yy";

        DateAxis.Frequency = 2;
      }
      else if (num < 90)
      {
        DateAxis.TicksMajor = DateTickType.DayTick;
        DateAxis.FormatDateTime = "d-MMM-yy";
        DateAxis.Frequency = 4;
      }
      else if(num < 366)
      {
        // Up to about one, two and three years, week ticks are used with a frequency of 1 (unless
        // an earlier value remains), 2 and 3.
        DateAxis.TicksMajor = DateTickType.WeekTick;
        DateAxis.FormatDateTime = "MMM-yy";
      }
      else if (num < 366 * 2)
      {
        DateAxis.TicksMajor = DateTickType.WeekTick;
        DateAxis.FormatDateTime = "MMM-yy";
        DateAxis.Frequency = 2;
      }
      else if (num < 365 * 3)
      {
        DateAxis.TicksMajor = DateTickType.WeekTick;
        DateAxis.FormatDateTime = "MMM-yy";
        DateAxis.Frequency = 3;
      }
      else
      {
        // Longer spans use month ticks labelled by year, with monthly minor ticks turned on.
        DateAxis.TicksMajor = DateTickType.MonthTick;
        DateAxis.FormatDateTime = "yyyy";
        DateAxis.MonthlyTick = true;
      }

    }

    /// <summary>
    /// Builds the date ticks from the range read as days after the parent's DateBase. Each tick
    /// steps interval units of the major type until it passes the end date, then each date is
    /// formatted into TickLabels.
    /// </summary>
    public void UpdateDateTimeTicks(int interval, ref DateTime[] tickValues)
    {
      List<DateTime> dvalues = new List<DateTime>();
      // Ordering the ends lets a range stored in reverse still produce ascending dates.
      double minX = (m_min < m_max) ? m_min : m_max;
      double maxX = (m_max > m_min) ? m_max : m_min;

      // A DateBase at OLE date 0 is replaced by the current time before any dates are computed.
      if (((EVRALIX.EVRALIXChart)m_parent).DateBase.ToOADate() == 0)
        ((EVRALIX.EVRALIXChart)m_parent).DateBase = DateTime.Now;

      // Ticks stay unchanged until both range ends are numbers.
      if (double.IsNaN(minX) || double.IsNaN(maxX)) return;

      DateTime startDate = ((EVRALIX.EVRALIXChart)m_parent).DateBase.AddDays(minX);
      DateTime endtDate = ((EVRALIX.EVRALIXChart)m_parent).DateBase.AddDays(maxX);
      DateTime date0 = ((EVRALIX.EVRALIXChart)m_parent).DateBase.AddDays(minX);

      // With auto format, the unit is chosen from the span and the start is snapped down to that
      // unit's boundary. For example, 14:37 with hour ticks becomes 14:00.
      if (DateAxis.AutoFormat)
      {
        SetGeoTicks();

        if (DateAxis.TicksMajor == DateTickType.YearTick)
          date0 = new DateTime(date0.Year, 1, 1, 0, 0, 0);
        else
          if (DateAxis.TicksMajor == DateTickType.MonthTick)
          date0 = new DateTime(date0.Year, date0.Month, 1 , 0, 0, 0);
        else
            if (DateAxis.TicksMajor == DateTickType.WeekTick)
          date0 = new DateTime(date0.Year, date0.Month, date0.Day, 0, 0, 0);
        else
              if (DateAxis.TicksMajor == DateTickType.DayTick)
          date0 = new DateTime(date0.Year, date0.Month, date0.Day , 0, 0, 0);
        else
        if (DateAxis.TicksMajor == DateTickType.HourTick)
          date0 = new DateTime(date0.Year, date0.Month, date0.Day, date0.Hour, 0, 0);
        else
        if (DateAxis.TicksMajor == DateTickType.MinTick)
          date0 = new DateTime(date0.Year, date0.Month, date0.Day, date0.Hour, date0.Minute, 0);

        // The lower range end moves to the snapped start so the axis begins on a tick.
        m_min = date0.ToOADate() - ((EVRALIX.EVRALIXChart)m_parent).DateBase.ToOADate();
      }

      

      // The first tick is added before the snap below, so with auto format off it keeps the
      // unsnapped start date.
      dvalues.Add(date0);
      if (DateAxis.TicksMajor == DateTickType.YearTick)
        date0 = new DateTime(date0.Year, 1, 1, 0, 0, 0);
      else
      if (DateAxis.TicksMajor == DateTickType.MonthTick)
        date0 = new DateTime(date0.Year, date0.Month, 1, 0, 0, 0);
      else
      if (DateAxis.TicksMajor == DateTickType.WeekTick)
        date0 = new DateTime(date0.Year, date0.Month, date0.Day, 0, 0, 0);
      else
      if (DateAxis.TicksMajor == DateTickType.DayTick)
        date0 = new DateTime(date0.Year, date0.Month, date0.Day, 0, 0, 0);
      else
      if (DateAxis.TicksMajor == DateTickType.HourTick)
        date0 = new DateTime(date0.Year, date0.Month, date0.Day, date0.Hour, 0, 0);
      else
      if (DateAxis.TicksMajor == DateTickType.MinTick)
        date0 = new DateTime(date0.Year, date0.Month, date0.Day, date0.Hour, date0.Minute, 0);

      // The loop tests before stepping, so the last tick added is the first one past the end. For
      // example, 10:00 to 12:30 with hourly steps gives 10, 11, 12 and 13. interval must be
      // positive for the loop to move forward.
      while (date0 <= endtDate)
      {
        if (DateAxis.TicksMajor == DateTickType.YearTick)
          date0 = date0.AddYears(interval);
        else
        if (DateAxis.TicksMajor == DateTickType.MonthTick)
          date0 = date0.AddMonths(interval);
        else
        if (DateAxis.TicksMajor == DateTickType.WeekTick)
          date0 = date0.AddDays(7 * interval);
        else
        if (DateAxis.TicksMajor == DateTickType.DayTick)
          date0 = date0.AddDays(interval);
        else
        if (DateAxis.TicksMajor == DateTickType.HourTick)
          date0 = date0.AddHours(interval);
        else
        if (DateAxis.TicksMajor == DateTickType.MinTick)
          date0 = date0.AddMinutes(interval);
        else
        if (DateAxis.TicksMajor == DateTickType.SecondTick)
          date0 = date0.AddSeconds(interval);

        // The stepped date is appended on every pass.
        dvalues.Add(date0);
      }

      // The result goes to the caller's array, which UpdateTicks passes as DateAxis.TickValues.
      tickValues = dvalues.ToArray();
      // An empty format falls back to the shared default date format, and that choice is stored in
      // DateAxis.
      if (DateAxis.FormatDateTime == "")
        DateAxis.FormatDateTime = StringConstants.FormatDate;

      // Labels are built with a composite format string, so FormatDateTime must be a valid custom
      // DateTime format.
      TickLabels = new string[tickValues.Length];
      for (int i = 0; i < tickValues.Length; i++)
        TickLabels[i] = string.Format("{0:" + DateAxis.FormatDateTime + "}", tickValues[i]);


    }



    /// <summary>
    /// Fix axis limits and major tick interval
    /// </summary>
    /// <param name="min">Minimum value</param>
    /// <param name="max">Maximum value</param>
    /// <param name="interval">Major tick interval</param>
    public void SetLimits(float min, float max, float interval = 0)
    {
      // Sets the range and major interval directly, then lets UpdateAxis widen an empty range and
      // recompute ticks.
      m_min = min;
      m_max = max;
      m_major = interval;
      // With interval 0 and manual scaling, TickLinear replaces the step with range/5, for example
      // 2 for SetLimits(0, 10). AutoScale is not changed here, so an auto-scaled vertical axis may
      // still round these limits outward.
      UpdateAxis();
    }

    /// <summary>
    /// Test if a point is inside the axis area
    /// </summary>
    /// <param name="point">Point to test</param>
    /// <returns>true if the point is inside the axis area</returns>
    public bool IsInside(Point point)
    {
      // Edges count as inside. The rectangle is the one stored by the last SetBounds call, which
      // happens during drawing.
      return (point.X >= m_rect.Left && point.X <= m_rect.Right &&
          point.Y >= m_rect.Top && point.Y <= m_rect.Bottom);
    }

    /// <summary>
    /// Set the bounds of axis area
    /// </summary>
    /// x1 : x coordinate of the left-top corner
    /// y1 : y coordinate of the left-top corner
    /// x2 : x coordinate of the right-bottom corner
    /// y2 : y coordinate of the right-bottom corner
    public void SetBounds(float x1, float y1, float x2, float y2)
    {
      // The draw routines pass the bottom edge as y1 and the top edge as y2.
      m_rect = EVRALIX.Common.Utilities.RectangleF(x1, y1, x2, y2);
    }

    /// <summary>
    /// Define the axis line
    /// </summary>
    /// <param name="begin">starting point</param>
    /// <param name="end">end point</param>
    public void SetLine(PointF begin, PointF end)
    {
      // Stores the axis line and builds the value-to-pixel transformation, mapping [origin, max]
      // onto the line's pixel span.
      m_begin = begin;
      m_end = end;

      // With no range yet, the previous transformation stays in place.
      if (double.IsNaN(m_min) || double.IsNaN(m_max)) return;
      // Without an origin, the mapping starts at m_min.
      double origin = double.IsNaN(m_origin) ? m_min : m_origin;
      double end_value = m_max;
      // A line with equal Y values is horizontal and maps onto X coordinates; any other line maps
      // onto Y. For example, a left axis from (50, 400) to (50, 20) over 0 to 100 passes pixel 400
      // for the origin and 20 for the maximum.
      if (m_begin.Y == m_end.Y)
      {
        // Reverse swaps the pixel endpoints so the maximum sits at the line's start.
        if (m_reverse == true)
          m_trans = new Transformation(m_trans.Type, origin, end_value,
                  m_end.X, m_begin.X);
        else
          m_trans = new Transformation(m_trans.Type, origin, end_value,
                  m_begin.X, m_end.X);
      }
      else
      {
        // The vertical case applies the same swap to the Y endpoints.
        if (m_reverse == true)
          m_trans = new Transformation(m_trans.Type, origin, end_value,
                  m_end.Y, m_begin.Y);
        else
          m_trans = new Transformation(m_trans.Type, origin, end_value,
                  m_begin.Y, m_end.Y);
      }

    }

    /// <summary>
    /// Draws a vertical date axis on the left. Enabled minor date ticks come first, then a tick
    /// (and grid line) at each major date, then the in-between unit steps with one label per
    /// interval to the left of r.Left.
    /// </summary>
    private void DrawLeftGregorianDate(Graphics g, RectangleF r)
    {
      string text = "";
      float ytemp = 0, yp = 0;
      int posdays = 0;
      SizeF size = g.MeasureString(text, m_font);
      float gap = m_gap * 2;
      double xp;
      // The first tick date seeds the walk; it is replaced at the start of each interval.
      DateTime date0 = DateAxis.TickValues[0];
      Brush titleBrush = new SolidBrush(this.m_color);
      // Each enabled minor tick flag draws its own series; the integer is the date unit, 0 for
      // yearly through 6 for seconds.
      if (this.DateAxis.YearlyTick)
        PlotMinorTick(g, r, 0);
      if (this.DateAxis.MonthlyTick)
        PlotMinorTick(g, r, 1);
      if (this.DateAxis.WeeklyTick)
        PlotMinorTick(g, r, 2);
      if (this.DateAxis.DailyTick)
        PlotMinorTick(g, r, 3);
      if (this.DateAxis.HourlyTick)
        PlotMinorTick(g, r, 4);
      if (this.DateAxis.MinuteTick)
        PlotMinorTick(g, r, 5);
      if (this.DateAxis.SecondTick)
        PlotMinorTick(g, r, 6);
      // Major positions are day offsets from DateBase mapped through m_trans.
      for (int j = 0; j < DateAxis.TickValues.Length; j++)
      {
        yp = m_trans.Forward(DateAxis.TickValues[j].ToOADate() - ((EVRALIXChart)m_parent).DateBase.ToOADate());
        if (m_parent.ShowGrid && ShowGridLine && ShowMajorGridLine)
          g.DrawLine(m_major_pen, r.Left, yp, r.Right, yp);
         g.DrawLine(m_tick_pen, r.Left, yp, r.Left + m_tick_length, yp);

        // Intermediate ticks and labels are drawn for every interval except after the last major
        // tick.
        if (j < DateAxis.TickValues.Length - 1)
        {
          date0 = DateAxis.TickValues[j];
          DateTime endDate = DateAxis.TickValues[j + 1];
          bool passed = false;
          float ytemp2 = 0;
          ytemp = 0;
          DateTime curDate = date0;

          // Each pass moves date0 one unit of the major type toward the next major tick and draws
          // a tick there. curDate is moved to the middle of the period so the label names it.
          while (date0 < endDate)
          {
            if (this.DateAxis.TicksMajor == DateTickType.YearTick)
            {
              // Year ticks label mid-year: 6 months on, or 6 minus the start month for the first,
              // partial interval.
              posdays = j == 0 ? 6 - date0.Month : 6;
              if (!passed && !this.DateAxis.ShowPosTickLabels)
                curDate = curDate.AddMonths(posdays);

              // The first step snaps to the next boundary (1 January) before whole-year steps
              // follow.
              if (ytemp == 0)
                date0 = new DateTime(date0.Year + 1, 1, 1);
              else
                date0 = date0.AddYears(1);
            }
            else
            if (this.DateAxis.TicksMajor == DateTickType.MonthTick)
            {

              // Month ticks label half a month on. For a first interval starting on day 10 of a
              // 30-day month, that is 15 - 10 = 5 days.
              posdays = j == 0 ? (int)(DateTime.DaysInMonth(date0.Year, date0.Month)) / 2 - date0.Day :
                                 (int)(DateTime.DaysInMonth(date0.Year, date0.Month)) / 2;
              if (!passed && !this.DateAxis.ShowPosTickLabels)
                curDate = curDate.AddDays(posdays);

              // The first step jumps to the first of the next month; December uses AddMonths
              // instead.
              if (ytemp == 0 && date0.Month < 12)
                date0 = new DateTime(date0.Year, date0.Month + 1, 1);
              else
                date0 = date0.AddMonths(1);
            }
            else
            if (this.DateAxis.TicksMajor == DateTickType.WeekTick)
            {
              // Week ticks label three days into the week.
              if (!passed && !this.DateAxis.ShowPosTickLabels)
                curDate = curDate.AddDays(3);
              date0 = date0.AddDays(7);
            }
            else
            if (this.DateAxis.TicksMajor == DateTickType.DayTick)
            {
              // Day ticks label at midday, or halfway through the rest of the first day.
              posdays = j == 0 ? (24 - date0.Hour) / 2 : 12;
              if (!passed && !this.DateAxis.ShowPosTickLabels)
                curDate = curDate.AddHours(posdays);

              if (ytemp == 0 && date0.Day < DateTime.DaysInMonth(date0.Year, date0.Month))
                date0 = new DateTime(date0.Year, date0.Month, date0.Day + 1);
              else
                date0 = date0.AddDays(1);
            }
            else
            if (this.DateAxis.TicksMajor == DateTickType.HourTick)
            {
              // Hour ticks label at half past, or halfway through the rest of the first hour.
              posdays = j == 0 ? (60 - date0.Minute) / 2 : 30;

              if (!passed && !this.DateAxis.ShowPosTickLabels)
                curDate = curDate.AddMinutes(posdays);


              if (ytemp == 0 && date0.Hour < 23)
              { date0 = new DateTime(date0.Year, date0.Month, date0.Day, date0.Hour + 1, 0, 0); }
              else
                date0 = date0.AddHours(1);
            }
            else
            if (this.DateAxis.TicksMajor == DateTickType.MinTick)
            {
              // Minute ticks label at 30 seconds, or halfway through the rest of the first minute.
              posdays = j == 0 ? (60 - date0.Second) / 2 : 30;
              if (!passed && !this.DateAxis.ShowPosTickLabels)
                curDate = curDate.AddSeconds(posdays);

              if (ytemp == 0 && date0.Minute < 59)
                date0 = new DateTime(date0.Year, date0.Month, date0.Day, date0.Hour, date0.Minute + 1, 0);
              else
                date0 = date0.AddMinutes(1);
            }
            // In the first interval the snapped step may overshoot the next major tick, so it is
            // clamped to it.
            if (j == 0)
              if (date0 > endDate)
                date0 = endDate;

            // The step's position is needed both for the intermediate tick and for the label's
            // midpoint.
            xp = date0.ToOADate() - ((EVRALIXChart)m_parent).DateBase.ToOADate();
            ytemp = m_trans.Forward(xp);

            // Until a label has been drawn in this interval, one is tried at each step.
            if (!passed)
              if (j < DateAxis.TickValues.Length - 1)
              {

                if (DateAxis.FormatDateTime == "")
                  DateAxis.FormatDateTime = StringConstants.FormatDate;
                // The label shows curDate, the mid-period date, unless ShowPosTickLabels keeps the
                // tick date.
                text = string.Format("{0:" + DateAxis.FormatDateTime + "}", curDate);

               

                // ShowPosTickLabels puts the label at the major tick; otherwise it goes midway
                // between the tick and the current step.
                if (this.DateAxis.ShowPosTickLabels)
                  ytemp2 = yp;
                else
                  ytemp2 = (ytemp + yp) / 2;
                size = g.MeasureString(text, m_font);
                // The label is drawn only if its top is not below r.Bottom; otherwise it is
                // retried at the next step.
                if ((ytemp2 - size.Height / 2) <= r.Bottom)
                {
                  g.DrawString(text, m_font, titleBrush,
                      r.Left - gap - size.Width, ytemp2 - size.Height / 2);
                  passed = true;
                }

              }
            // Intermediate ticks and grid lines are drawn only above r.Bottom.
            if (ytemp <= r.Bottom)
            {
              if (m_parent.ShowGrid && ShowGridLine && ShowMajorGridLine)
                g.DrawLine(m_major_pen, r.Left, ytemp, r.Right, ytemp);
              g.DrawLine(m_tick_pen, r.Left, ytemp, r.Left + m_tick_length, ytemp);
            }

          }

        }
      }

    }

    /// <summary>
    /// Draws numeric ticks, labels and minor ticks on a vertical axis at r.Left, with labels
    /// right-aligned to the left of the line.
    /// </summary>
    private void DrawLeftValues(Graphics g, RectangleF r)
    {

      float ytemp = 0;
      SizeF size = g.MeasureString("", m_font);
      float gap = m_gap * 2;
      double val, major;
      double tickvalue = 0;
      Brush titleBrush = new SolidBrush(this.m_color);
      // A null tick array draws nothing.
      int ntick = TickValues != null ? TickValues.Length : 0;
      for (int j = 0; j < ntick; j++)
      {
        if (!double.IsNaN(TickValues[j]))
        {
          // Ticks above the maximum get no line; the label below still uses the last computed
          // position.
          if (TickValues[j] <= m_max)
          {
            ytemp = (float)m_trans.Forward(TickValues[j]);

            // When the grid is shown, the grid line stands in for the major tick; the tick mark is
            // drawn only without a grid.
            if (m_parent.ShowGrid && ShowGridLine && ShowMajorGridLine)
              g.DrawLine(m_major_pen, r.Left, ytemp, r.Right, ytemp);
            else
              g.DrawLine(m_tick_pen, r.Left, ytemp, m_show_tick_out ? r.Left - m_tick_length : r.Left + m_tick_length, ytemp);
          }

          // Logarithmic labels draw "10" at the tick and the exponent in a font 3 points smaller,
          // raised above it.
          if (AxisType == TransformationType.Logarithmic)
          {
            size = g.MeasureString("10", m_font);
            g.DrawString("10", m_font, titleBrush, r.Left - gap - size.Width, ytemp - size.Height / 2);
            size = g.MeasureString(TickLabels[j], m_font);
            g.DrawString(TickLabels[j], new Font(m_font.Name, m_font.Size - 3.0f),
                    titleBrush, r.Left - gap - size.Width / 2.0f, ytemp - size.Height);
          }
          else
          {
            // Plain labels are vertically centred on the tick and end a double gap left of r.Left.
            size = g.MeasureString(TickLabels[j], m_font);
            g.DrawString(TickLabels[j], m_font, titleBrush, r.Left - gap - size.Width, ytemp - size.Height / 2);
          }

          // Minor ticks are placed in display units between this major tick and the next one, then
          // converted back to model units for positioning.
          if (ShowMinor && this.AxisType != TransformationType.Logarithmic)
          {
            // The maximum, in display units, limits the minor ticks after the last major tick.
            val = ModelUnits != null && DisplayUnits != null ? ModelUnits.ConvertTo(m_max, DisplayUnits) : m_max;
            // Up to major/minor candidates are tried, for example 10 / 2.5 = 4.
            for (int k = 1; k <= m_major / m_pminor; k++)
            {
              tickvalue = TickValues[j];
              tickvalue = ModelUnits != null && DisplayUnits != null ? ModelUnits.ConvertTo(tickvalue, DisplayUnits) : tickvalue;
              if (j < ntick - 1)
              {
                major = TickValues[j + 1];
                major = ModelUnits != null && DisplayUnits != null ? ModelUnits.ConvertTo(major, DisplayUnits) : major;
              }
              else
              {
                major = val;
              }

              // For a tick at 20 with minor step 2.5, the candidates are 22.5, 25, 27.5 and 30.
              tickvalue = tickvalue + k * m_pminor;
              // Candidates must not pass the maximum and must stay below the next major tick, so
              // 30 is rejected in that example.
              if (tickvalue <= val && tickvalue < major)
              {
                // The accepted value goes back to model units because m_trans maps model-unit
                // values.
                tickvalue = ModelUnits != null && DisplayUnits != null ? DisplayUnits.ConvertTo(tickvalue, ModelUnits) : tickvalue;
                ytemp = (float)m_trans.Forward(tickvalue);
                if (m_parent.ShowGrid && ShowGridLine && ShowMinorGridLine)
                  g.DrawLine(m_minor_pen, r.Left, ytemp, r.Right, ytemp);

                // Minor ticks are half the major tick length and point the same way.
                g.DrawLine(m_tick_pen, r.Left, ytemp, m_show_tick_out ? r.Left - m_tick_length / 2 : r.Left + m_tick_length / 2, ytemp);
              }
            }

          }
        }
      }
    }


    /// <summary>
    /// Draw left axis in specified region
    /// </summary>
    /// <param name="g">Graphics</param>
    /// <param name="r">Rectangle space where the axis is drawn</param>
    public virtual void DrawLeftAxis(Graphics g, RectangleF r)
    {
      // Draws the whole left axis. It sets the line and hit area, draws the title with a units
      // suffix, then the date or numeric ticks.
      float gap = m_gap * 2;
      Brush brush = new SolidBrush(m_color);

      // The line runs from bottom to top, so larger values are drawn higher up.
      SetLine(new PointF(r.Left, r.Bottom), new PointF(r.Left, r.Top));
      // The hit area is the band of m_draw_size.Width to the left of r, so UpdateSize must have
      // run (Width calls it).
      SetBounds(r.Left - m_draw_size.Width, r.Bottom, r.Left, r.Top);
      // The title text is saved so the units suffix added below is removed again after drawing and
      // never builds up.
      string text = m_title.Text;
      // Date axes get no units suffix.
      if (DisplayUnits != null && AxisType != TransformationType.DateTime) m_title.Text += DisplayUnits.AsPrefix();
      // The title sits at the far left of the band, as wide as its text.
      m_title.SetBounds(r.Left - m_draw_size.Width, r.Bottom, r.Left - m_draw_size.Width + m_title.TextWidth, r.Top);
      m_title.Draw(g);
      m_title.Text = text;

      // Date axes use the Gregorian routine; all others use the numeric one.
      if (AxisType == TransformationType.DateTime)
        DrawLeftGregorianDate(g, r);
      else
        DrawLeftValues(g, r);
    }

    /// <summary>
    /// Draw top axis in specified region
    /// </summary>
    /// <param name="g">Graphics</param>
    /// <param name="r">Rectangle space where the axis is drawn</param>

    public virtual void DrawTopAxis(Graphics g, RectangleF r)
    {
      // The line runs along r.Top from left to right; the hit area is the band of
      // m_draw_size.Height above it.
      SetLine(new PointF(r.Left, r.Top), new PointF(r.Right, r.Top));
      SetBounds(r.Left, r.Top - m_draw_size.Height, r.Right, r.Top);

      // When no display unit exists but a model unit does, the display slot is filled from the
      // model unit, so labels and suffix follow the model units.
      if (DisplayUnits == null && ModelUnits != null)
      {
        if (m_units == null) m_units = new Units[2];
        if (m_units[m_uid] == null) m_units[m_uid] = new EVRALIX.Common.UnitConversion.UnitDimensionless();
        m_units[m_uid].GetUnits(ModelUnits);
      }

      // The title text is saved and restored around drawing, as on the other sides.
      string text = m_title.Text;
      if (DisplayUnits != null && AxisType != TransformationType.DateTime) m_title.Text += DisplayUnits.AsPrefix();
      // The title sits at the top of the band above the axis.
      m_title.SetBounds(r.Left, r.Top - m_draw_size.Height, r.Right, r.Top - m_draw_size.Height + m_title.TextHeight);
      m_title.Draw(g);
      m_title.Text = text;
      if (AxisType == TransformationType.DateTime)
        DrawTopGregorianDate(g, r);
      else
        DrawTopValues(g, r);
    }

    /// <summary>
    /// Steps from the first major date to the last by one unit of the given type and draws a minor
    /// tick or minor grid line at each step. Callers pass 0 for yearly through 6 for seconds, and
    /// the cast relies on DateTickType having that order.
    /// </summary>
    private void PlotMinorTick(Graphics g, RectangleF r, int datetick)
    {
      float x;
      DateTime dateTime0 = this.DateAxis.TickValues[0];
      // As a do-while loop, at least one step is drawn even when the first and last major dates
      // are equal.
      do
      {
        switch ((DateTickType)datetick)
        {
          case DateTickType.YearTick: dateTime0 = dateTime0.AddYears(1); break;
          case DateTickType.MonthTick: dateTime0 = dateTime0.AddMonths(1); break;
          case DateTickType.WeekTick: dateTime0 = dateTime0.AddDays(7); break;
          case DateTickType.DayTick: dateTime0 = dateTime0.AddDays(1); break;
          case DateTickType.HourTick: dateTime0 = dateTime0.AddHours(1); break;
          case DateTickType.MinTick: dateTime0 = dateTime0.AddMinutes(1); break;
          case DateTickType.SecondTick: dateTime0 = dateTime0.AddSeconds(1); break;
        }
        // The step becomes a day offset from DateBase, converted from model to display units when
        // model units exist.
        double ftemp = ModelUnits != null ? ModelUnits.ConvertTo(dateTime0.ToOADate() - ((EVRALIXChart)m_parent).DateBase.ToOADate(), DisplayUnits) :
                                                                     dateTime0.ToOADate() - ((EVRALIXChart)m_parent).DateBase.ToOADate();
        x = (float)m_trans.Forward(ftemp);
        // Steps beyond r.Right are skipped.
        if (x <= r.Right)
          switch (m_type)
          {
            // Each side draws either a full minor grid line across r or a half-length tick from
            // its own edge.
            case DockStyle.Left:
              if (m_parent.ShowGrid && ShowGridLine && ShowMinorGridLine)
                g.DrawLine(m_minor_pen, r.Left, x, r.Right, x);
              else
                g.DrawLine(m_tick_pen, r.Left, x, r.Left + m_tick_length / 2, x);
              break;

            case DockStyle.Right:
              if (m_parent.ShowGrid && ShowGridLine && ShowMinorGridLine)
                g.DrawLine(m_minor_pen, r.Right, x, r.Left, x);
              else
                g.DrawLine(m_tick_pen, r.Right, x, r.Right - m_tick_length / 2, x);
              break;

            case DockStyle.Bottom:
              if (m_parent.ShowGrid && ShowGridLine && ShowMinorGridLine)
                g.DrawLine(m_minor_pen, x, r.Bottom, x, r.Top);
              else
                g.DrawLine(m_tick_pen, x, r.Bottom, x, r.Bottom - m_tick_length / 2);
              break;
            case DockStyle.Top:
              if (m_parent.ShowGrid && ShowGridLine && ShowMinorGridLine)
                g.DrawLine(m_minor_pen, x, r.Top, x, r.Bottom);
              else
                g.DrawLine(m_tick_pen, x, r.Top, x, r.Top + m_tick_length / 2);
              break;
          }
      }
      while (dateTime0 < this.DateAxis.TickValues[this.DateAxis.TickValues.Length - 1]);
    }

    /// <summary>
    /// Draws date ticks along the top edge. It works like the left-side routine but along X, with
    /// labels centred above r.Top.
    /// </summary>
    private void DrawTopGregorianDate(Graphics g, RectangleF r)
    {
      float xtemp;
      SizeF size;
      float gap = m_gap * 2;
      double ftemp;
      Brush titleBrush = new SolidBrush(this.m_color);
      string text = "";
      float xtemp2 = 0;
      int posdays = 0;
      // The first major date seeds the walk and is replaced at the start of each interval.
      DateTime date0 = this.DateAxis.TickValues[0];
      if (this.DateAxis.YearlyTick)
        PlotMinorTick(g, r, 0);
      if (this.DateAxis.MonthlyTick)
        PlotMinorTick(g, r, 1);
      if (this.DateAxis.WeeklyTick)
        PlotMinorTick(g, r, 2);
      if (this.DateAxis.DailyTick)
        PlotMinorTick(g, r, 3);
      if (this.DateAxis.HourlyTick)
        PlotMinorTick(g, r, 4);
      if (this.DateAxis.MinuteTick)
        PlotMinorTick(g, r, 5);
      if (this.DateAxis.SecondTick)
        PlotMinorTick(g, r, 6);

      // Each major date becomes a day offset from DateBase before mapping.
      for (int j = 0; j < this.DateAxis.TickValues.Length; j++)
      {
        ftemp = this.DateAxis.TickValues[j].ToOADate() - ((EVRALIXChart)m_parent).DateBase.ToOADate();
        xtemp = (float)m_trans.Forward(ftemp);
        // Major positions past the right edge are pinned to it.
        if (xtemp > r.Right)
          xtemp = r.Right;

        if (m_parent.ShowGrid && ShowGridLine && ShowMajorGridLine)
          g.DrawLine(m_major_pen, xtemp, r.Top, xtemp, r.Bottom);

        // Major ticks point down from r.Top into the plot at full tick length.
        g.DrawLine(m_tick_pen, xtemp, r.Top, xtemp, r.Top + m_tick_length);

        // Intermediate steps and labels are drawn for every interval except after the last major
        // tick.
        if (j < this.DateAxis.TickValues.Length - 1)
        {
          date0 = this.DateAxis.TickValues[j];
          DateTime endDate = this.DateAxis.TickValues[j + 1];
          bool passed = false;
          float xlabel = 0;
          DateTime curDate = date0;
          xtemp2 = 0;
          // The unit steps and mid-period label dates follow the same rules as
          // DrawLeftGregorianDate.
          while (date0 < endDate)
          {
            if (this.DateAxis.TicksMajor == DateTickType.YearTick)
            {
              posdays = j == 0 ? 6 - date0.Month : 6;
              if (!passed && !this.DateAxis.ShowPosTickLabels)
                curDate = curDate.AddMonths(posdays);
              if (xtemp2 == 0)
                date0 = new DateTime(date0.Year + 1, 1, 1);
              else
                date0 = date0.AddYears(1);
            }
            else
            if (this.DateAxis.TicksMajor == DateTickType.MonthTick)
            {
              posdays = j == 0 ? (int)(DateTime.DaysInMonth(date0.Year, date0.Month)) / 2 - date0.Day :
                                   (int)(DateTime.DaysInMonth(date0.Year, date0.Month)) / 2;
              if (!passed && !this.DateAxis.ShowPosTickLabels)
                curDate = curDate.AddDays(posdays);

              if (xtemp2 == 0 && date0.Month < 12)
                date0 = new DateTime(date0.Year, date0.Month + 1, 1);
              else
                date0 = date0.AddMonths(1);
            }
            else
            if (this.DateAxis.TicksMajor == DateTickType.WeekTick)
            {
              if (!passed && !this.DateAxis.ShowPosTickLabels)
                curDate = curDate.AddDays(3);
              date0 = date0.AddDays(7);
            }
            else
            if (this.DateAxis.TicksMajor == DateTickType.DayTick)
            {
              posdays = j == 0 ? (24 - date0.Hour) / 2 : 12;
              if (!passed && !this.DateAxis.ShowPosTickLabels)
                curDate = curDate.AddHours(posdays);

              if (xtemp2 == 0 && date0.Day < DateTime.DaysInMonth(date0.Year, date0.Month))
                date0 = new DateTime(date0.Year, date0.Month, date0.Day + 1);
              else
                date0 = date0.AddDays(1);
            }
            else
            if (this.DateAxis.TicksMajor == DateTickType.HourTick)
            {
              posdays = j == 0 ? (60 - date0.Minute) / 2 : 30;

              if (!passed && !this.DateAxis.ShowPosTickLabels)
                curDate = curDate.AddMinutes(posdays);

              if (xtemp2 == 0 && date0.Hour < 23)
                date0 = new DateTime(date0.Year, date0.Month, date0.Day, date0.Hour + 1, 0, 0);
              else
                date0 = date0.AddHours(1);
            }
            else
            if (this.DateAxis.TicksMajor == DateTickType.MinTick)
            {
              posdays = j == 0 ? (60 - date0.Second) / 2 : 30;
              if (!passed && !this.DateAxis.ShowPosTickLabels)
                curDate = curDate.AddSeconds(posdays);

              if (xtemp2 == 0 && date0.Minute < 59)
                date0 = new DateTime(date0.Year, date0.Month, date0.Day, date0.Hour, date0.Minute + 1, 0);
              else
                date0 = date0.AddMinutes(1);
            }

            if (j == 0)
              if (date0 > endDate)
                date0 = endDate;

            ftemp = date0.ToOADate() - ((EVRALIXChart)m_parent).DateBase.ToOADate();
            xtemp2 = (float)m_trans.Forward(ftemp);

            if (!passed)
              if (j < this.DateAxis.TickValues.Length - 1)
              {
                if (DateAxis.FormatDateTime == "")
                  DateAxis.FormatDateTime = StringConstants.FormatDate;

                // The label text uses the mid-period curDate unless ShowPosTickLabels keeps the
                // tick date.
                text = string.Format("{0:" + DateAxis.FormatDateTime + "}", curDate);
                // The label goes at the major tick with ShowPosTickLabels, otherwise midway
                // between the tick and the current step.
                if (this.DateAxis.ShowPosTickLabels)
                  xlabel = xtemp;
                else
                  xlabel = (xtemp2 + xtemp) / 2;
                size = g.MeasureString(text, m_font);
                // A label is drawn only when its left edge is not past r.Right; otherwise it is
                // retried at the next step.
                if ((xlabel - size.Width / 2) <= r.Right)
                {
                  g.DrawString(text, m_font, titleBrush, xlabel - size.Width / 2, r.Top - gap - size.Height);
                  passed = true;
                }
              }
            // Intermediate ticks and grid lines stop at the right edge.
            if (xtemp2 <= r.Right)
            {
              if (m_parent.ShowGrid && ShowGridLine && ShowMajorGridLine)
                g.DrawLine(m_major_pen, xtemp2, r.Top, xtemp2, r.Bottom);

              g.DrawLine(m_tick_pen, xtemp2, r.Top, xtemp2, r.Top + m_tick_length);
            }
          }
        }

      }
    }

    /// <summary>
    /// Draws numeric ticks along the top edge, with labels centred above r.Top.
    /// </summary>
    private void DrawTopValues(Graphics g, RectangleF r)
    {
      float xtemp;
      SizeF size;
      float gap = m_gap * 2;
      Brush titleBrush = new SolidBrush(this.m_color);

      int ntick = TickValues != null ? TickValues.Length : 0;
      for (int j = 0; j < TickValues.Length; j++)
      {
        xtemp = (float)m_trans.Forward(TickValues[j]);

        // Ticks whose position passes the right edge get no line, label or minor ticks.
        if (xtemp <= r.Right)
        {
          // As on the left side, the grid line replaces the tick mark when the grid is shown.
          if (m_parent.ShowGrid && ShowGridLine && ShowMajorGridLine)
            g.DrawLine(m_major_pen, xtemp, r.Top, xtemp, r.Bottom);
          else
            g.DrawLine(m_tick_pen, xtemp, r.Top, xtemp, m_show_tick_out ? r.Top - m_tick_length : r.Top + m_tick_length);

          // Logarithmic labels draw "10" centred on the tick and the smaller exponent to its upper
          // right.
          if (AxisType == TransformationType.Logarithmic)
          {
            size = g.MeasureString("10", m_font);
            float y = r.Top - gap - size.Height;
            xtemp = xtemp - size.Width / 2f;
            g.DrawString("10", m_font, titleBrush, xtemp, y);
            size = g.MeasureString(TickLabels[j], m_font);
            g.DrawString(TickLabels[j], new Font(m_font.Name, m_font.Size - 3.0f),
                    titleBrush, xtemp + gap + size.Width / 2, y - size.Height / 2f);
          }
          else
          {
            size = g.MeasureString(TickLabels[j], m_font);
            g.DrawString(TickLabels[j], m_font, titleBrush,
                    xtemp - size.Width / 2f, r.Top - gap - size.Height);

            // Minor ticks use the same display-unit candidates as DrawLeftValues: tick + k *
            // minor, below the maximum and the next major tick.
            if (ShowMinor && this.AxisType != TransformationType.Logarithmic)
            {
              double val = ModelUnits != null && DisplayUnits != null ? ModelUnits.ConvertTo(m_max, DisplayUnits) : m_max;
              double major = ModelUnits != null ? ModelUnits.ConvertTo(m_major, DisplayUnits) : m_major;
              for (int k = 1; k <= m_major / m_pminor; k++)
              {
                double ftemp = TickValues[j];
                ftemp = ModelUnits != null && DisplayUnits != null ? ModelUnits.ConvertTo(ftemp, DisplayUnits) : ftemp;
                if (j < ntick - 1)
                {
                  major = TickValues[j + 1];
                  major = ModelUnits != null && DisplayUnits != null ? ModelUnits.ConvertTo(major, DisplayUnits) : major;
                }
                else
                {
                  major = val;
                }

                // For a tick at 0 with minor 0.5 and next major 2, the candidates are 0.5, 1 and
                // 1.5; 2 is rejected.
                ftemp = ftemp + k * m_pminor;

                // Accepted candidates go back to model units before mapping.
                if (ftemp <= val && ftemp < major)
                {
                  ftemp = ModelUnits != null && DisplayUnits != null ? DisplayUnits.ConvertTo(ftemp, ModelUnits) : ftemp;
                  xtemp = (float)m_trans.Forward(ftemp);

                  if (m_parent.ShowGrid && ShowGridLine && ShowMinorGridLine)
                    g.DrawLine(m_minor_pen, xtemp, r.Top, xtemp, r.Bottom);

                  g.DrawLine(m_tick_pen, xtemp, r.Top, xtemp, m_show_tick_out ? r.Top - m_tick_length / 2 : r.Top + m_tick_length / 2);
                }
              }


            }
          }
        }
      }
    }

    /// <summary>
    /// Draws date ticks along the bottom edge, with labels below r.Bottom.
    /// </summary>
    private void DrawBottomGregorianDate(Graphics g, RectangleF r)
    {
      float xtemp;
      SizeF size;
      string text = "";
      float gap = m_gap * 2;
      double ftemp;
      Brush titleBrush = new SolidBrush(this.m_color);
      float xtemp2 = 0;
      int posdays = 0;
      // A missing date tick array is computed first so the indexing below has data.
      if (this.DateAxis.TickValues == null)
        UpdateTicks();


      DateTime date0 = this.DateAxis.TickValues[0];
      if (this.DateAxis.YearlyTick)
        PlotMinorTick(g, r, 0);
      if (this.DateAxis.MonthlyTick)
        PlotMinorTick(g, r, 1);
      if (this.DateAxis.WeeklyTick)
        PlotMinorTick(g, r, 2);
      if (this.DateAxis.DailyTick)
        PlotMinorTick(g, r, 3);
      if (this.DateAxis.HourlyTick)
        PlotMinorTick(g, r, 4);
      if (this.DateAxis.MinuteTick)
        PlotMinorTick(g, r, 5);
      if (this.DateAxis.SecondTick)
        PlotMinorTick(g, r, 6);

      // Each major date is mapped as a day offset from DateBase and pinned to r.Right when it lies
      // beyond.
      for (int j = 0; j < this.DateAxis.TickValues.Length; j++)
      {
        date0 = this.DateAxis.TickValues[j];
        ftemp = this.DateAxis.TickValues[j].ToOADate() - ((EVRALIXChart)m_parent).DateBase.ToOADate();
        xtemp = (float)m_trans.Forward(ftemp);

        if (xtemp > r.Right)
          xtemp = r.Right;

        // The last major date gets no tick or grid line here.
        if (j < this.DateAxis.TickValues.Length - 1)
        {
          if (m_parent.ShowGrid && ShowGridLine && ShowMajorGridLine)
            g.DrawLine(m_major_pen, xtemp, r.Bottom, xtemp, r.Top);
          g.DrawLine(m_tick_pen, xtemp, r.Bottom, xtemp, r.Bottom - m_tick_length);
        }


        if (j < this.DateAxis.TickValues.Length - 1)
        {
          DateTime endDate = this.DateAxis.TickValues[j + 1];
          bool passed = false;
          float xlabel = 0;
          DateTime curDate = date0;
          xtemp2 = 0;
          // The unit steps and label placement follow the same rules as the other date routines.
          while (date0 < endDate)
          {
            if (DateAxis.TicksMajor == DateTickType.YearTick)
            {
              posdays = j == 0 ? 6 - date0.Month : 6;
              if (!passed && !this.DateAxis.ShowPosTickLabels)
                curDate = curDate.AddMonths(posdays);
              if (xtemp2 == 0)
                date0 = new DateTime(date0.Year + 1, 1, 1);
              else
                date0 = date0.AddYears(1);
            }
            else
            if (this.DateAxis.TicksMajor == DateTickType.MonthTick)
            {
              posdays = j == 0 ? (int)(DateTime.DaysInMonth(date0.Year, date0.Month)) / 2 - date0.Day :
                                   (int)(DateTime.DaysInMonth(date0.Year, date0.Month)) / 2;
              if (!passed && !this.DateAxis.ShowPosTickLabels)
                curDate = curDate.AddDays(posdays);

              if (xtemp2 == 0 && date0.Month < 12)
                date0 = new DateTime(date0.Year, date0.Month + 1, 1);
              else
                date0 = date0.AddMonths(1);
            }
            else
            if (this.DateAxis.TicksMajor == DateTickType.WeekTick)
            {
              if (!passed && !this.DateAxis.ShowPosTickLabels)
                curDate = curDate.AddDays(3);
              date0 = date0.AddDays(7);
            }
            else
            if (this.DateAxis.TicksMajor == DateTickType.DayTick)
            {
              posdays = j == 0 ? (24 - date0.Hour) / 2 : 12;

              if (!passed && !this.DateAxis.ShowPosTickLabels)
                curDate = curDate.AddHours(posdays);

              if (xtemp2 == 0 && date0.Day < DateTime.DaysInMonth(date0.Year, date0.Month))
                date0 = new DateTime(date0.Year, date0.Month, date0.Day + 1);
              else
                date0 = date0.AddDays(1);
            }
            else
            if (this.DateAxis.TicksMajor == DateTickType.HourTick)
            {
              posdays = j == 0 ? (60 - date0.Minute) / 2 : 30;

              if (!passed && !this.DateAxis.ShowPosTickLabels)
                curDate = curDate.AddMinutes(posdays);

              if (xtemp2 == 0 && date0.Hour < 23)
                date0 = new DateTime(date0.Year, date0.Month, date0.Day, date0.Hour + 1, 0, 0);
              else
                date0 = date0.AddHours(1);
            }
            else
            if (this.DateAxis.TicksMajor == DateTickType.MinTick)
            {
              posdays = j == 0 ? (60 - date0.Second) / 2 : 30;
              if (!passed && !this.DateAxis.ShowPosTickLabels)
                curDate = curDate.AddSeconds(posdays);

              if (xtemp2 == 0 && date0.Minute < 59)
                date0 = new DateTime(date0.Year, date0.Month, date0.Day, date0.Hour, date0.Minute + 1, 0);
              else
                date0 = date0.AddMinutes(1);
            }
            if (j == 0)
              if (date0 > endDate)
                date0 = endDate;

            ftemp = date0.ToOADate() - ((EVRALIXChart)m_parent).DateBase.ToOADate();
            xtemp2 = (float)m_trans.Forward(ftemp);
            if (!passed)
              if (j < this.DateAxis.TickValues.Length - 1)
              {
                if (DateAxis.FormatDateTime == "")
                  DateAxis.FormatDateTime = StringConstants.FormatDate;

                text = string.Format("{0:" + DateAxis.FormatDateTime + "}", curDate);
                // The label goes at the major tick with ShowPosTickLabels, otherwise midway to the
                // current step.
                if (this.DateAxis.ShowPosTickLabels)
                  xlabel = xtemp;
                else
                  xlabel = (xtemp2 + xtemp) / 2;
                size = g.MeasureString(text, m_font);
                // Labels whose left edge would pass r.Right are retried at later steps.
                if ((xlabel - size.Width / 2) <= r.Right)
                {
                  g.DrawString(text, m_font, titleBrush, xlabel - size.Width / 2, r.Bottom + gap);
                  passed = true;
                }
              }
            if (xtemp2 <= r.Right)
            {
              if (m_parent.ShowGrid && ShowGridLine && ShowMajorGridLine)
                g.DrawLine(m_major_pen, xtemp2, r.Bottom, xtemp2, r.Top);
              g.DrawLine(m_tick_pen, xtemp2, r.Bottom, xtemp2, r.Bottom - m_tick_length);
            }
          }
        }
      }
    }

    /// <summary>
    /// Draw Bottom axis in specified region
    /// </summary>
    /// <param name="g">Graphics</param>
    /// <param name="r">Rectangle space where the axis is drawn</param>
    public virtual void DrawBottomAxis(Graphics g, RectangleF r)
    {
      // Draws the whole bottom axis: line, hit area, title, then date ticks or numeric ticks with
      // labels and minor ticks.
      float xtemp;
      SizeF size;
      // Labels sit 2 pixels further from the line than on the other sides.
      float gap = m_gap * 2 + 2;
      double val, major, minor;
      Brush titleBrush = new SolidBrush(this.m_color);
      // The line runs along r.Bottom from left to right, so values increase to the right.
      SetLine(new PointF(r.Left, r.Bottom), new PointF(r.Right, r.Bottom));
      // The hit area is the band of m_draw_size.Height below r.
      SetBounds(r.Left, r.Bottom, r.Right, r.Bottom + m_draw_size.Height);
      string text = m_title.Text;
      if (DisplayUnits != null && AxisType != TransformationType.DateTime) m_title.Text += DisplayUnits.AsPrefix();
      // The title sits at the bottom of that band, one title height tall.
      m_title.SetBounds(r.Left, r.Bottom + m_draw_size.Height - m_title.TextHeight, r.Right, r.Bottom + m_draw_size.Height);
      m_title.Draw(g);
      m_title.Text = text;

      // Date axes are handed off completely, so the numeric code below is skipped.
      if (AxisType == TransformationType.DateTime)
      {
        DrawBottomGregorianDate(g, r);
        return;
      }

      int ntick = TickValues != null ? TickValues.Length : 0;
      for (int j = 0; j < ntick; j++)
      {
        if (!double.IsNaN(TickValues[j]))
        {
          xtemp = (float)m_trans.Forward(TickValues[j]);

          // Only ticks within the horizontal span of r are drawn.
          if (xtemp >= r.Left && xtemp <= r.Right)
          {
            // Unlike the left and top sides, the grid line and the tick mark are both drawn.
            if (m_parent.ShowGrid && ShowGridLine && ShowMajorGridLine)
              g.DrawLine(m_major_pen, xtemp, r.Bottom, xtemp, r.Top);
            g.DrawLine(m_tick_pen, xtemp, r.Bottom, xtemp,
                       m_show_tick_out ? r.Bottom + m_tick_length : r.Bottom - m_tick_length);
            // Logarithmic labels put "10" half a line lower and the smaller exponent starting at
            // the tick position.
            if (AxisType == TransformationType.Logarithmic)
            {
              size = g.MeasureString("10", m_font);
              g.DrawString("10", m_font, titleBrush,
                      xtemp - size.Width / 2, r.Bottom + gap + size.Height / 2);
              size = g.MeasureString(TickLabels[j], m_font);
              g.DrawString(TickLabels[j], new Font(m_font.Name,
                      m_font.Size - 3.0f), titleBrush, xtemp, r.Bottom + gap);
            }
            else
            {
              // Plain labels are centred under the tick.
              size = g.MeasureString(TickLabels[j], m_font);
              g.DrawString(TickLabels[j], new Font(m_font.Name,
                    m_font.Size), titleBrush,
                    xtemp - size.Width / 2, r.Bottom + gap);
            }

            // Minor ticks follow the display-unit rule of the other sides: tick + k * minor, below
            // the maximum and the next major tick.
            if (ShowMinor && this.AxisType != TransformationType.Logarithmic)
            {
              val = ModelUnits != null && DisplayUnits != null ? ModelUnits.ConvertTo(m_max, DisplayUnits) : m_max;
              major = ModelUnits != null ? ModelUnits.ConvertTo(m_major, DisplayUnits) : m_major;
              // For major 10 and minor 2.5, k runs 1 to 4, and a tick at 0 gets minor ticks at
              // 2.5, 5 and 7.5.
              for (int k = 1; k <= m_major / m_pminor; k++)
              {
                minor = TickValues[j];
                minor = ModelUnits != null && DisplayUnits != null ? ModelUnits.ConvertTo(minor, DisplayUnits) : minor;
                if (j < ntick - 1)
                {
                  major = TickValues[j + 1];
                  major = ModelUnits != null && DisplayUnits != null ? ModelUnits.ConvertTo(major, DisplayUnits) : major;
                }
                else
                {
                  major = val;
                }

                minor = minor + k * m_pminor;

                // The check j <= ntick - 1 always holds inside this loop; the other two bounds
                // decide.
                if (minor <= val && j <= ntick - 1 && minor < major)
                {
                  minor = ModelUnits != null && DisplayUnits != null ? DisplayUnits.ConvertTo(minor, ModelUnits) : minor;
                  xtemp = (float)m_trans.Forward(minor);
                  // Minor ticks are also limited to the horizontal span of r.
                  if (xtemp >= r.Left && xtemp <= r.Right)
                  {
                    if (m_parent.ShowGrid && ShowGridLine && ShowMinorGridLine)
                      g.DrawLine(m_minor_pen, xtemp, r.Bottom, xtemp, r.Top);
                    g.DrawLine(m_tick_pen, xtemp, r.Bottom, xtemp,
                            m_show_tick_out ? r.Bottom + m_tick_length / 2 : r.Bottom - m_tick_length / 2);
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Draws date ticks on a vertical right-hand axis, with labels to the right of r.Right.
    /// </summary>
    private void DrawRightGregorianDate(Graphics g, RectangleF r)
    {
      float xtemp;
      SizeF size;
      float gap = m_gap * 2;
      double ftemp;
      Brush titleBrush = new SolidBrush(this.m_color);

      string text = "";
      float xtemp2 = 0;
      int posdays = 0;
      DateTime date0 = this.DateAxis.TickValues[0];

      if (this.DateAxis.YearlyTick)
        PlotMinorTick(g, r, 0);
      if (this.DateAxis.MonthlyTick)
        PlotMinorTick(g, r, 1);
      if (this.DateAxis.WeeklyTick)
        PlotMinorTick(g, r, 2);
      if (this.DateAxis.DailyTick)
        PlotMinorTick(g, r, 3);
      if (this.DateAxis.HourlyTick)
        PlotMinorTick(g, r, 4);
      if (this.DateAxis.MinuteTick)
        PlotMinorTick(g, r, 5);
      if (this.DateAxis.SecondTick)
        PlotMinorTick(g, r, 6);

      // Each major date gets a grid line and a tick pointing left into the plot from r.Right.
      for (int j = 0; j < this.DateAxis.TickValues.Length; j++)
      {
        ftemp = this.DateAxis.TickValues[j].ToOADate() - ((EVRALIXChart)m_parent).DateBase.ToOADate();
        xtemp = (float)m_trans.Forward(ftemp);

        if (m_parent.ShowGrid && ShowGridLine && ShowMajorGridLine)
          g.DrawLine(m_major_pen, r.Right, xtemp, r.Left, xtemp);
        g.DrawLine(m_tick_pen, r.Right, xtemp, r.Right - m_tick_length, xtemp);
        // Intermediate steps and labels are drawn for every interval except after the last major
        // tick.
        if (j < DateAxis.TickValues.Length - 1)
        {
          date0 = DateAxis.TickValues[j];

          DateTime endDate = DateAxis.TickValues[j + 1];
          bool passed = false;
          float ylabel = 0;
          DateTime curDate = date0;
          xtemp2 = 0;
          while (date0 < endDate)
          {
            if (this.DateAxis.TicksMajor == DateTickType.YearTick)
            {
              posdays = j == 0 ? 6 - date0.Month : 6;
              if (!passed && !this.DateAxis.ShowPosTickLabels)
                curDate = curDate.AddMonths(posdays);

              if (xtemp2 == 0)
                date0 = new DateTime(date0.Year + 1, 1, 1);
              else
                date0 = date0.AddYears(1);
            }
            else
            if (this.DateAxis.TicksMajor == DateTickType.MonthTick)
            {
              posdays = j == 0 ? (int)(DateTime.DaysInMonth(date0.Year, date0.Month)) / 2 - date0.Day :
                                         (int)(DateTime.DaysInMonth(date0.Year, date0.Month)) / 2;
              if (!passed && !this.DateAxis.ShowPosTickLabels)
                curDate = curDate.AddDays(posdays);

              if (xtemp2 == 0 && date0.Month < 12)
                date0 = new DateTime(date0.Year, date0.Month + 1, 1);
              else
                date0 = date0.AddMonths(1);
            }
            else
            if (this.DateAxis.TicksMajor == DateTickType.WeekTick)
            {
              if (!passed && !this.DateAxis.ShowPosTickLabels)
                curDate = curDate.AddDays(3);
              date0 = date0.AddDays(7);
            }
            else
            if (this.DateAxis.TicksMajor == DateTickType.DayTick)
            {
              posdays = j == 0 ? (24 - date0.Hour) / 2 : 12;
              if (!passed && !this.DateAxis.ShowPosTickLabels)
                curDate = curDate.AddHours(posdays);

              if (xtemp2 == 0 && date0.Day < DateTime.DaysInMonth(date0.Year, date0.Month))
                date0 = new DateTime(date0.Year, date0.Month, date0.Day + 1);
              else
                date0 = date0.AddDays(1);
            }
            else
            if (this.DateAxis.TicksMajor == DateTickType.HourTick)
            {
              posdays = j == 0 ? (60 - date0.Minute) / 2 : 30;
              if (!passed && !this.DateAxis.ShowPosTickLabels)
                curDate = curDate.AddMinutes(posdays);

              if (xtemp2 == 0 && date0.Hour < 23)
                date0 = new DateTime(date0.Year, date0.Month, date0.Day, date0.Hour + 1, 0, 0);
              else
                date0 = date0.AddHours(1);
            }
            else
            if (this.DateAxis.TicksMajor == DateTickType.MinTick)
            {
              posdays = j == 0 ? (60 - date0.Second) / 2 : 30;
              if (!passed && !this.DateAxis.ShowPosTickLabels)
                curDate = curDate.AddSeconds(posdays);

              if (xtemp2 == 0 && date0.Minute < 59)
                date0 = new DateTime(date0.Year, date0.Month, date0.Day, date0.Hour, date0.Minute + 1, 0);
              else
                date0 = date0.AddMinutes(1);
            }
            if (j == 0)
              if (date0 > endDate)
                date0 = endDate;

            ftemp = date0.ToOADate() - ((EVRALIXChart)m_parent).DateBase.ToOADate();
            xtemp2 = (float)m_trans.Forward(ftemp);
            if (!passed)
              if (j < this.DateAxis.TickValues.Length - 1)
              {
                if (DateAxis.FormatDateTime == "")
                  DateAxis.FormatDateTime = StringConstants.FormatDate;

                text = string.Format("{0:" + DateAxis.FormatDateTime + "}", curDate);

                if (this.DateAxis.ShowPosTickLabels)
                  ylabel = xtemp;
                else
                  ylabel = (xtemp2 + xtemp) / 2;
                size = g.MeasureString(text, m_font);

                // A label is drawn only if its top is not below r.Bottom; otherwise it is retried
                // at the next step.
                if ((ylabel - size.Height / 2) <= r.Bottom)
                {
                  // Labels start a double gap to the right of the axis and are centred vertically
                  // on their position.
                  g.DrawString(text, m_font, titleBrush, r.Right + gap, ylabel - size.Height / 2);
                  passed = true;
                }
              }
            if (xtemp2 <= r.Bottom)
            {
              if (m_parent.ShowGrid && ShowGridLine && ShowMajorGridLine)
                g.DrawLine(m_major_pen, r.Right, xtemp2, r.Left, xtemp2);
              g.DrawLine(m_tick_pen, r.Right, xtemp2, r.Right - m_tick_length, xtemp2);
            }
          }
        }
      }
    }

    /// <summary>
    /// Draw Right axis in specified region
    /// </summary>
    /// <param name="g">Graphics</param>
    /// <param name="r">Rectangle space where the axis is drawn</param>
    public virtual void DrawRightAxis(Graphics g, RectangleF r)
    {
      // Draws the whole right axis. It mirrors the left axis: the line at r.Right, the hit area
      // and title to its right, labels left-aligned beyond the gap.
      float ytemp = 0;
      float gap = m_gap * 2;
      double val, major;
      SizeF size;

      Brush titleBrush = new SolidBrush(this.m_color);
      // The line runs from bottom to top, so larger values are drawn higher up.
      SetLine(new PointF(r.Right, r.Bottom), new PointF(r.Right, r.Top));
      SetBounds(r.Right, r.Bottom, r.Right + m_draw_size.Width, r.Top);
      // As on the top side, a missing display unit is filled from the model unit before the suffix
      // is built.
      if (DisplayUnits == null && ModelUnits != null)
      {
        if (m_units[m_uid] == null) m_units[m_uid] = new EVRALIX.Common.UnitConversion.UnitDimensionless();
        m_units[m_uid].GetUnits(ModelUnits);
      }
      // The title text is saved and restored so the units suffix does not build up.
      string text = m_title.Text;
      if (DisplayUnits != null && AxisType != TransformationType.DateTime) m_title.Text += DisplayUnits.AsPrefix();
      m_title.SetBounds(r.Right + m_draw_size.Width - m_title.TextWidth, r.Bottom, r.Right + m_draw_size.Width, r.Top);
      m_title.Draw(g);
      m_title.Text = text;


      // Date axes use the Gregorian routine; all others draw numeric ticks here.
      if (AxisType == TransformationType.DateTime)
        DrawRightGregorianDate(g, r);
      else
      {
        int ntick = TickValues != null ? TickValues.Length : 0;
        // The loop reads TickValues.Length directly, so Draw's null check is what keeps it safe.
        for (int j = 0; j < TickValues.Length; j++)
        {
          // Comparing as decimal rounds both values to about 15 significant digits, so a tick a
          // few bits above the maximum, such as 1.0000000000000002 against 1, still counts as
          // within range.
          if ((decimal)TickValues[j] <= (decimal)m_max)
          {
            ytemp = (float)m_trans.Forward(TickValues[j]);

            if (m_parent.ShowGrid && ShowGridLine && ShowMajorGridLine)
              g.DrawLine(m_major_pen, r.Right, ytemp, r.Left, ytemp);
            g.DrawLine(m_tick_pen, r.Right, ytemp, m_show_tick_out ? r.Right + m_tick_length : r.Right - m_tick_length, ytemp);
          }

          // Logarithmic labels put "10" beside the axis and the smaller exponent past its width,
          // raised half a line.
          if (AxisType == TransformationType.Logarithmic)
          {
            size = g.MeasureString("10", m_font);
            g.DrawString("10", m_font, titleBrush, r.Right + gap, ytemp - size.Height / 2);

            size = g.MeasureString(TickLabels[j], m_font);

            g.DrawString(TickLabels[j], new Font(m_font.Name,
                    m_font.Size - 3.0f),
                    titleBrush, r.Right + gap + size.Width, ytemp - size.Height);
          }
          else
          {
            size = g.MeasureString(TickLabels[j], m_font);
            g.DrawString(TickLabels[j], m_font, titleBrush,
                    r.Right + gap, ytemp - size.Height / 2);
            // Minor ticks follow the same display-unit candidate rule as the other sides.
            if (ShowMinor && this.AxisType != TransformationType.Logarithmic)
            {
              val = ModelUnits != null && DisplayUnits != null ? ModelUnits.ConvertTo(m_max, DisplayUnits) : m_max;
              double major2 = ModelUnits != null ? ModelUnits.ConvertTo(m_major, DisplayUnits) : m_major;
              for (int k = 1; k <= m_major / m_pminor; k++)
              {
                major = TickValues[j];
                major = ModelUnits != null && DisplayUnits != null ? ModelUnits.ConvertTo(major, DisplayUnits) : major;
                if (j < ntick - 1)
                {
                  major2 = TickValues[j + 1];
                  major2 = ModelUnits != null && DisplayUnits != null ? ModelUnits.ConvertTo(major2, DisplayUnits) : major2;
                }
                else
                {
                  major2 = val;
                }

                // The candidate is this tick plus k minor steps, in display units.
                major = major + k * m_pminor;
                // It must not pass the maximum and must stay below the next major tick; accepted
                // values go back to model units for mapping.
                if (major <= val && major < major2)
                {
                  major = ModelUnits != null && DisplayUnits != null ? DisplayUnits.ConvertTo(major, ModelUnits) : major;
                  ytemp = (float)m_trans.Forward(major);
                  if (m_parent.ShowGrid && ShowGridLine && ShowMinorGridLine)
                    g.DrawLine(m_minor_pen, r.Right, ytemp, r.Left, ytemp);
                  g.DrawLine(m_tick_pen, r.Right, ytemp, m_show_tick_out ? r.Right + m_tick_length / 2 : r.Right - m_tick_length / 2, ytemp);
                }
              }

            }
          }
        }
      }
    }




    /// <summary>
    /// Draw the chart into a Graphics object
    /// </summary>
    /// <param name="g">Graphics</param>
    /// <param name="r">Rectangle space where the axis is drawn</param>
    public void Draw(Graphics g, RectangleF r)
    {

      // Nothing is drawn without a parent or while hidden.
      if (m_parent == null || !m_visible) return;
      // Numeric axes need TickValues and date axes need DateAxis.TickValues, so UpdateTicks must
      // have run first.
      if (AxisType != TransformationType.DateTime && TickValues == null) return;
      if (AxisType == TransformationType.DateTime && DateAxis.TickValues == null) return;
      // The type must be set before the side routine calls SetLine, which builds the new
      // transformation with m_trans.Type.
      m_trans.Type = m_axistype;
      // Only the four dock sides draw ticks; for any other value only the axis line is drawn, with
      // its previous endpoints.
      switch (m_type)
      {
        case DockStyle.Left: DrawLeftAxis(g, r); break;
        case DockStyle.Right: DrawRightAxis(g, r); break;
        case DockStyle.Bottom: DrawBottomAxis(g, r); break;
        case DockStyle.Top: DrawTopAxis(g, r); break;
      }

      // The axis line is drawn last, over the ticks, using the endpoints SetLine stored.
      g.DrawLine(m_axis_pen, m_begin, m_end);
    }

    /// <summary>
    /// Write axis properties into file
    /// </summary>
    /// <param name="fo">File</param>
    /// <param name="prefix">Prefix</param>

    public void WriteIniFile(System.IO.StreamWriter fo, string prefix)
    {
      // Writes one "prefix.Key=value" line per setting. Doubles use default formatting, so they
      // may not reload to the exact same value.
      fo.WriteLine(prefix + ".Type={0}", (int)m_type);
      fo.WriteLine(prefix + ".Visible={0}", m_visible);
      m_title.WriteIniFile(fo, prefix + ".Title");
      fo.WriteLine(prefix + ".Reverse={0}", m_reverse);
      fo.WriteLine(prefix + ".AutoScale={0}", m_auto_scale);
      fo.WriteLine(prefix + ".AutoMajor={0}", m_auto_major);
      fo.WriteLine(prefix + ".AutoMinor={0}", m_auto_minor);
      // The range and intervals are written whatever the auto flags say; ReadIniFile only reads
      // them back when the matching flag is off.
      fo.WriteLine(prefix + ".Min={0}", m_min);
      fo.WriteLine(prefix + ".Max={0}", m_max);
      fo.WriteLine(prefix + ".Origin={0}", m_origin);
      fo.WriteLine(prefix + ".Major={0}", m_major);
      fo.WriteLine(prefix + ".Minor={0}", m_pminor);
      fo.WriteLine(prefix + ".AutoPrec={0}", AutoPrecision);
      fo.WriteLine(prefix + ".Format={0}", m_format);
      // The unit system is saved as its integer value; each unit entry writes its own keys under
      // parUnits_0 and parUnits_1.
      fo.WriteLine(prefix + ".UnitSystem={0}", (int)UnitSystem);
      if (Units[0] != null) Units[0].WriteIniFile(fo, prefix + ".parUnits_0");
      if (Units[1] != null) Units[1].WriteIniFile(fo, prefix + ".parUnits_1");
      fo.WriteLine(prefix + ".Format={0}", m_format);
      // Colors, fonts and pens are written through StreamWriter helpers under their own key
      // prefixes.
      fo.WriteColor(prefix + ".Color={0}", m_color);
      fo.WriteFont(prefix + ".Font", m_font);
      fo.WriteLine(prefix + ".TickLength={0}", m_tick_length);
      fo.WriteLine(prefix + ".Gap={0}", m_gap);
      fo.WritePen(prefix + ".AxisLine", m_axis_pen);
      fo.WritePen(prefix + ".TickLine", m_tick_pen);
      fo.WritePen(prefix + ".MajorGrid", m_major_pen);
      fo.WritePen(prefix + ".MinorGrid", m_minor_pen);
      fo.WriteLine(prefix + ".AxisType={0}", (int)m_axistype);
      fo.WriteLine(prefix + ".ShowMajorGridLine={0}", ShowMajorGridLine);
      fo.WriteLine(prefix + ".ShowMinorGridLine={0}", ShowMinorGridLine);
      fo.WriteLine(prefix + ".ShowTickOut={0}", m_show_tick_out);
      // Date settings are written under the fixed prefix "DateAxis", not under the given prefix.
      if (m_axistype == TransformationType.DateTime)
        this.DateAxis.WriteIniFile(fo, "DateAxis");
    }

    /// <summary>
    /// Write axis properties into file
    /// </summary>
    /// <param name="fo">File</param>

    public void WriteIniFile11(System.IO.StreamWriter fo)
    {
      // Writes the same settings as WriteIniFile but with bare keys, for a section of their own.
      fo.WriteLine("Type={0}", (int)m_type);
      fo.WriteLine("Visible={0}", m_visible);
      // The title writes its own keys under "Title".
      m_title.WriteIniFile(fo, "Title");
      fo.WriteLine("Reverse={0}", m_reverse);
      fo.WriteLine("AutoScale={0}", m_auto_scale);
      fo.WriteLine("AutoMajor={0}", m_auto_major);
      fo.WriteLine("AutoMinor={0}", m_auto_minor);
      // The "R" round-trip format lets the range and intervals reload to exactly the same double.
      fo.WriteLine("Min={0:R}", m_min);
      fo.WriteLine("Max={0:R}", m_max);
      fo.WriteLine("Origin={0:R}", m_origin);
      fo.WriteLine("Major={0:R}", m_major);
      fo.WriteLine("Minor={0:R}", m_pminor);
      fo.WriteLine("AutoPrec={0}", AutoPrecision);
      fo.WriteLine("Format={0}", m_format);
      fo.WriteLine("UnitSystem={0}", (int)UnitSystem);
      if (Units[0] != null) Units[0].WriteIniFile(fo, "parUnits_0");
      if (Units[1] != null) Units[1].WriteIniFile(fo, "parUnits_1");
      fo.WriteLine("Format={0}", m_format);
      fo.WriteColor("Color={0}", m_color);
      fo.WriteFont("Font", m_font);
      fo.WriteLine("TickLength={0}", m_tick_length);
      fo.WriteLine("Gap={0}", m_gap);
      fo.WritePen("AxisLine", m_axis_pen);
      fo.WritePen("TickLine", m_tick_pen);
      fo.WritePen("MajorGrid", m_major_pen);
      fo.WritePen("MinorGrid", m_minor_pen);
      fo.WriteLine("AxisType={0}", (int)m_axistype);
      fo.WriteLine("ShowMajorGridLine={0}", ShowMajorGridLine);
      fo.WriteLine("ShowMinorGridLine={0}", ShowMinorGridLine);
      fo.WriteLine("ShowTickOut={0}", m_show_tick_out);
      if (m_axistype == TransformationType.DateTime)
        this.DateAxis.WriteIniFile(fo, "DateAxis");
    }

    /// <summary>
    /// Stores the same settings through the session settings store, with prefixed keys in the given
    /// section.
    /// </summary>
    public void UpdateIniFile(string section, string prefix)
    {
      // Enums are stored as their integer values, the same as in the file writers.
      CommonLib.SaveSettingSession(section, prefix + ".Type", ((int)m_type).ToString());
      CommonLib.SaveSettingSession(section, prefix + ".Visible", m_visible.ToString());
      m_title.UpdateIniFile(section, prefix + ".Title");
      CommonLib.SaveSettingSession(section, prefix + ".Reverse", m_reverse.ToString());
      CommonLib.SaveSettingSession(section, prefix + ".AutoScale", m_auto_scale.ToString());
      CommonLib.SaveSettingSession(section, prefix + ".AutoMajor", m_auto_major.ToString());
      CommonLib.SaveSettingSession(section, prefix + ".AutoMinor", m_auto_minor.ToString());
      // Doubles are stored with default formatting here; UpdateIniFile11 uses round-trip "R".
      CommonLib.SaveSettingSession(section, prefix + ".Min", m_min.ToString());
      CommonLib.SaveSettingSession(section, prefix + ".Max", m_max.ToString());
      CommonLib.SaveSettingSession(section, prefix + ".Origin", m_origin.ToString());
      CommonLib.SaveSettingSession(section, prefix + ".Major", m_major.ToString());
      CommonLib.SaveSettingSession(section, prefix + ".Minor", m_pminor.ToString());
      CommonLib.SaveSettingSession(section, prefix + ".AutoPrec", AutoPrecision.ToString());
      CommonLib.SaveSettingSession(section, prefix + ".Format", m_format.ToString());
      CommonLib.SaveSettingSession(section, prefix + ".UnitSystem", ((int)UnitSystem).ToString());
      // Each unit entry stores its own keys; null entries are skipped.
      if (Units[0] != null) Units[0].UpdateIniFile(section, prefix + ".parUnits_0");
      if (Units[1] != null) Units[1].UpdateIniFile(section, prefix + ".parUnits_1");
      CommonLib.SaveSettingSession(section, prefix + ".Format", m_format.ToString());
      IniFile.UpdateColor(section, prefix + ".Color", m_color);
      IniFile.UpdateFont(section, prefix + ".Font", m_font);
      CommonLib.SaveSettingSession(section, prefix + ".TickLength", m_tick_length.ToString());
      CommonLib.SaveSettingSession(section, prefix + ".Gap", m_gap.ToString());
      IniFile.UpdatePen(section, prefix + ".AxisLine", m_axis_pen);
      IniFile.UpdatePen(section, prefix + ".TickLine", m_tick_pen);
      IniFile.UpdatePen(section, prefix + ".MajorGrid", m_major_pen);
      IniFile.UpdatePen(section, prefix + ".MinorGrid", m_minor_pen);
      CommonLib.SaveSettingSession(section, prefix + ".AxisType", ((int)m_axistype).ToString());
      CommonLib.SaveSettingSession(section, prefix + ".ShowMajorGridLine", ShowMajorGridLine.ToString());
      CommonLib.SaveSettingSession(section, prefix + ".ShowMinorGridLine", ShowMinorGridLine.ToString());
      CommonLib.SaveSettingSession(section, prefix + ".ShowTickOut", m_show_tick_out.ToString());
      // Date settings use the fixed key prefix "DateAxis".
      if (m_axistype == TransformationType.DateTime)
        this.DateAxis.UpdateIniFile(section, "DateAxis".ToString());
    }

    /// <summary>
    /// The same as UpdateIniFile but with bare keys, and with round-trip formatting for the range
    /// and intervals.
    /// </summary>
    public void UpdateIniFile11(string section)
    {
      CommonLib.SaveSettingSession(section, "Type", ((int)m_type).ToString());
      CommonLib.SaveSettingSession(section, "Visible", m_visible.ToString());
      m_title.UpdateIniFile(section, "Title");
      CommonLib.SaveSettingSession(section, "Reverse", m_reverse.ToString());
      CommonLib.SaveSettingSession(section, "AutoScale", m_auto_scale.ToString());
      CommonLib.SaveSettingSession(section, "AutoMajor", m_auto_major.ToString());
      CommonLib.SaveSettingSession(section, "AutoMinor", m_auto_minor.ToString());
      // "R" keeps the full double precision in the stored text.
      CommonLib.SaveSettingSession(section, "Min", m_min.ToString("R"));
      CommonLib.SaveSettingSession(section, "Max", m_max.ToString("R"));
      CommonLib.SaveSettingSession(section, "Origin", m_origin.ToString("R"));
      CommonLib.SaveSettingSession(section, "Major", m_major.ToString("R"));
      CommonLib.SaveSettingSession(section, "Minor", m_pminor.ToString("R"));
      CommonLib.SaveSettingSession(section, "AutoPrec", AutoPrecision.ToString());
      CommonLib.SaveSettingSession(section, "Format", m_format.ToString());
      CommonLib.SaveSettingSession(section, "UnitSystem", ((int)UnitSystem).ToString());
      if (Units[0] != null) Units[0].UpdateIniFile(section, "parUnits_0");
      if (Units[1] != null) Units[1].UpdateIniFile(section, "parUnits_1");
      CommonLib.SaveSettingSession(section, "Format", m_format.ToString());
      IniFile.UpdateColor(section, "Color", m_color);
      IniFile.UpdateFont(section, "Font", m_font);
      CommonLib.SaveSettingSession(section, "TickLength", m_tick_length.ToString());
      CommonLib.SaveSettingSession(section, "Gap", m_gap.ToString());
      IniFile.UpdatePen(section, "AxisLine", m_axis_pen);
      IniFile.UpdatePen(section, "TickLine", m_tick_pen);
      IniFile.UpdatePen(section, "MajorGrid", m_major_pen);
      IniFile.UpdatePen(section, "MinorGrid", m_minor_pen);
      CommonLib.SaveSettingSession(section, "AxisType", ((int)m_axistype).ToString());
      CommonLib.SaveSettingSession(section, "ShowMajorGridLine", ShowMajorGridLine.ToString());
      CommonLib.SaveSettingSession(section, "ShowMinorGridLine", ShowMinorGridLine.ToString());
      CommonLib.SaveSettingSession(section, "ShowTickOut", m_show_tick_out.ToString());
      if (m_axistype == TransformationType.DateTime)
        this.DateAxis.UpdateIniFile(section, "DateAxis");
    }


    /// <summary>
    /// Read axis properties from file
    /// </summary>
    /// <param name="fi">File</param>
    /// <param name="section">Section</param>
    /// <param name="prefix">Prefix</param>
    public void ReadIniFile(IniFile fi, string section, string prefix, bool LoadUnits = false, bool LoadTitle = false)
    {
      // Reads settings written by WriteIniFile, with defaults for missing keys. Ticks are not
      // recomputed, so callers must call UpdateTicks or UpdateAxis afterwards.
      m_type = (DockStyle)fi.ReadInteger(section, prefix + ".Type", (int)DockStyle.Left);
      // An axis with no Visible key is hidden.
      m_visible = fi.ReadBoolean(section, prefix + ".Visible", false);
      // LoadTitle is passed to the title's own reader.
      m_title.ReadIniFile(fi, section, prefix + ".Title", LoadTitle);
      m_reverse = fi.ReadBoolean(section, prefix + ".Reverse", false);
      m_auto_scale = fi.ReadBoolean(section, prefix + ".AutoScale", true);
      m_auto_major = fi.ReadBoolean(section, prefix + ".AutoMajor", true);
      m_auto_minor = fi.ReadBoolean(section, prefix + ".AutoMinor", true);

      // The range is read only for manual scaling; with auto scaling the current range stays. Each
      // value passes through float, so a saved 0.1 returns as 0.10000000149011612.
      if (m_auto_scale == false)
      {
        m_min = (float)fi.ReadDouble(section, prefix + ".Min", -1f);
        m_max = (float)fi.ReadDouble(section, prefix + ".Max", 1f);
        m_origin = (float)fi.ReadDouble(section, prefix + ".Origin", float.NaN);
      }
      // An interval is read only when its auto flag is off, because TickLinear would replace it
      // otherwise.
      if (m_auto_major == false)
        m_major = (float)fi.ReadDouble(section, prefix + ".Major", 1f);
      if (m_auto_minor == false)
        m_pminor = (float)fi.ReadDouble(section, prefix + ".Minor", 0.5f);
      // A missing unit system defaults to Metric.
      UnitSystem = (UnitSystem)fi.ReadInteger(section, prefix + ".UnitSystem", (int)UnitSystem.Metric);
      // Model units are replaced only when LoadUnits is set; otherwise the current model unit
      // stays.
      if (LoadUnits)
      {
        Units[0] = new EVRALIX.Common.UnitConversion.UnitLengthMeter();
        Units[0].ReadIniFile(fi, section, prefix + ".parUnits_0");
      }
      // The display entry is always recreated as a length unit and then read back from the file.
      Units[1] = new EVRALIX.Common.UnitConversion.UnitLengthMeter();
      Units[1].ReadIniFile(fi, section, prefix + ".parUnits_1");
      m_auto_prec = fi.ReadBoolean(section, prefix + ".AutoPrec", true);
      // A missing format falls back to the initial "#0.00".
      m_format = fi.ReadString(section, prefix + ".Format", "#0.00");
      m_color = fi.ReadColor(section, prefix + ".Color", "ff000000");
      m_font = fi.ReadFont(section, prefix + ".Font");
      m_tick_length = (float)fi.ReadDouble(section, prefix + ".TickLength", 8);
      m_gap = (float)fi.ReadDouble(section, prefix + ".Gap", 2);
      // Pens are read with a null default.
      m_axis_pen = fi.ReadPen(section, prefix + ".AxisLine", null);
      m_tick_pen = fi.ReadPen(section, prefix + ".TickLine", null);
      m_major_pen = fi.ReadPen(section, prefix + ".MajorGrid", null);
      m_minor_pen = fi.ReadPen(section, prefix + ".MinorGrid", null);
      // A missing axis type means Identity.
      m_axistype = (TransformationType)fi.ReadInteger(section, prefix + ".AxisType", (int)TransformationType.Identity);
      ShowMajorGridLine = fi.ReadBoolean(section, prefix + ".ShowMajorGridLine", true);
      ShowMinorGridLine = fi.ReadBoolean(section, prefix + ".ShowMinorGridLine", true);
      m_show_tick_out = fi.ReadBoolean(section, prefix + ".ShowTickOut", false);
      // Date settings are read from the fixed prefix "DateAxis" within the same section.
      if (m_axistype == TransformationType.DateTime)
        this.DateAxis.ReadIniFile(fi, section, "DateAxis");
    }

    /// <summary>
    /// Read axis properties from file
    /// </summary>
    /// <param name="fi">File</param>
    /// <param name="section">Section</param>
    /// <param name="prefix">Prefix</param>
    public void ReadIniFile11(IniFile fi, string section, string prefix, bool LoadSettings = false, bool LoadAxisTitle = false)
    {
      // The bare-key settings live in their own section named "section.prefix", as written by
      // WriteIniFile11.
      string section1 = string.Format("{0}.{1}", section, prefix);
      Dictionary<string, string> retval = new Dictionary<string, string>();
      // The section's entries are fetched first only to check that the section exists.
      retval = fi.ReadSection(section1);
      // An empty or missing section leaves the axis completely unchanged; otherwise the same
      // defaults and rules as ReadIniFile apply.
      if (retval.Count > 0)
      {
        m_type = (DockStyle)fi.ReadInteger(section1, "Type", (int)DockStyle.Left);
        m_visible = fi.ReadBoolean(section1, "Visible", false);
        m_title.ReadIniFile(fi, section1, "Title", LoadAxisTitle);
        m_reverse = fi.ReadBoolean(section1, "Reverse", false);
        m_auto_scale = fi.ReadBoolean(section1, "AutoScale", true);
        m_auto_major = fi.ReadBoolean(section1, "AutoMajor", true);
        m_auto_minor = fi.ReadBoolean(section1, "AutoMinor", true);

        if (m_auto_scale == false)
        {
          m_min = (float)fi.ReadDouble(section1, "Min", -1f);
          m_max = (float)fi.ReadDouble(section1, "Max", 1f);
          m_origin = (float)fi.ReadDouble(section1, "Origin", float.NaN);
        }
        if (m_auto_major == false)
          m_major = (float)fi.ReadDouble(section1, "Major", 1f);
        if (m_auto_minor == false)
          m_pminor = (float)fi.ReadDouble(section1, "Minor", 0.5f);
        UnitSystem = (UnitSystem)fi.ReadInteger(section1, "UnitSystem", (int)UnitSystem.Metric);
        if (LoadSettings)
        {
          Units[0] = new EVRALIX.Common.UnitConversion.UnitLengthMeter();
          Units[0].ReadIniFile(fi, section1, "parUnits_0");
        }
        Units[1] = new EVRALIX.Common.UnitConversion.UnitLengthMeter();
        Units[1].ReadIniFile(fi, section1, "parUnits_1");
        m_auto_prec = fi.ReadBoolean(section1, "AutoPrec", true);
        m_format = fi.ReadString(section1, "Format", "#0.00");
        m_color = fi.ReadColor(section1, "Color", "ff000000");
        m_font = fi.ReadFont(section1, "Font");
        m_tick_length = (float)fi.ReadDouble(section1, "TickLength", 8);
        m_gap = (float)fi.ReadDouble(section1, "Gap", 2);
        m_axis_pen = fi.ReadPen(section1, "AxisLine", null);
        m_tick_pen = fi.ReadPen(section1, "TickLine", null);
        m_major_pen = fi.ReadPen(section1, "MajorGrid", null);
        m_minor_pen = fi.ReadPen(section1, "MinorGrid", null);
        m_axistype = (TransformationType)fi.ReadInteger(section1, "AxisType", (int)TransformationType.Identity);
        ShowMajorGridLine = fi.ReadBoolean(section1, "ShowMajorGridLine", true);
        ShowMinorGridLine = fi.ReadBoolean(section1, "ShowMinorGridLine", true);
        m_show_tick_out = fi.ReadBoolean(section1, "ShowTickOut", false);
        if (m_axistype == TransformationType.DateTime)
          this.DateAxis.ReadIniFile(fi, section1, "DateAxis");
      }
    }
    /// <summary>
    /// Create string for Debug
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      // The debug text shows the title, the range as [min:major:max], and the transformation's own
      // text.
      return string.Format("A-xis: {0}\nRange: [{1}:{2}:{3}]\n{4}",
          this.Title.Text, m_min, m_major, m_max, m_trans.ToString());
    }
  }
}
