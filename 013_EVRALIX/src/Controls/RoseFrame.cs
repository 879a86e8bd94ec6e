using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers.Controls;
using EVRALIX.Common.Enums;
using EVRALIX.Data;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.Controls
{
  //---------------------------------------------------------------------------
  /// <summary>
  /// A dockable graph frame showing a rose plot of either a wind series
  /// (speed, direction) or a cell's velocity time-series (speed, direction).
  /// Plot settings and a separate rose plot window are available from the
  /// frame right-click menu.
  /// </summary>
  public class RoseFrame : EvralixControl
  {
    private readonly EVRALIX.EFDC.Model m_model;
    private readonly object m_obj;               //binding object (Cell or WindDataSeries)
    private readonly double m_tolerance;
    private readonly int    m_layerOption;       //EFDC layer option
    private double m_begin;
    private double m_end;
    private string m_id;
    private RosePlot m_plot;                     //null until successfully bound
    private Bitmap  m_cache;
    private double[] m_times;
    private float[]  m_speeds;
    private float[]  m_angles;
    private RoseType m_type;
    private int      m_dirOpt;                   //RosePlot input direction option

    /// <summary>Raised when the user asks to remove this frame (via the context menu).</summary>
    public event EventHandler RemoveRequested;

    //---------------------------------------------------------------------------
    /// <summary>
    /// Creates the frame for a Cell or a WindDataSeries; the layer option follows
    /// the EFDC layer convention and is only used for cell velocities.
    /// </summary>
    public RoseFrame(EVRALIX.EFDC.Model model, object obj, int layerOption, double tolerance, double begin, double end)
    {
      m_model  = model;
      m_obj    = obj;
      m_layerOption = layerOption;
      m_tolerance   = tolerance;
      m_begin  = begin;
      m_end    = end;
      // DefaultId reads m_obj, m_layerOption and m_model, so it must run after they are assigned.
      m_id     = DefaultId();

      // ResizeRedraw makes the whole control repaint on every resize, so a partly stale cache
      // image is never shown.
      SetStyle(ControlStyles.ResizeRedraw, true);
      //initial size 400x420 scaled to device DPI
      float s  = this.DeviceDpi / 96f;
      // At 144 DPI, s is 1.5 and the frame starts at 600x630 pixels.
      Size = new Size((int)(400 * s), (int)(420 * s));

      InitContextMenu();
      MouseDown += RoseFrame_MouseDown;
      MouseMove += (s, e) => DoingChange(s, e);
      // ChangeMode is read before EndChange runs, so it holds the mode of the drag that just
      // ended. Only mode 2, a resize, snaps the frame back to the plot's preferred size.
      MouseUp   += (s, e) => { bool resize = ChangeMode == 2; EndChange(s, e); if (resize) FitToContent(); };

      // Reload runs last because it refits the size and needs the menu and mouse handlers in
      // place.
      Reload();
    }

    //---------------------------------------------------------------------------
    /// <summary>The bound model object: a Cell or a WindDataSeries.</summary>
    public object RoseObject => m_obj;

    /// <summary>The EFDC layer option used to pick the plotted data.</summary>
    public int LayerOption => m_layerOption;

    /// <summary>Selected time window (start/end). Setting these does not reload data;
    /// call Reload() afterwards so the changed window actually takes effect.</summary>
    public double Begin
    {
      get => m_begin;
      // Setting the window alone leaves the plotted data unchanged until Reload.
      set => m_begin = value;
    }

    public double End
    {
      get => m_end;
      set => m_end = value;
    }

    /// <summary>Title text; changing it refreshes the title and (via FitToContent) resizes.
    /// Does not reload data.</summary>
    public string ID
    {
      get => m_id;
      set
      {
        m_id = value;
        // Only the plot's title text changes here, without rebinding the data.
        if (m_plot != null) m_plot.MainTitle.Text = value;
        FitToContent();
        InvalidateCache();
      }
    }

    //---------------------------------------------------------------------------
    /// <summary>True when there is data to plot; otherwise the frame paints a status message.</summary>
    public bool HasData => m_plot != null && m_plot.CanDraw;

    //---------------------------------------------------------------------------
    /// <summary>
    /// Shows the options dialog pre-filled with the saved (or default) start/end
    /// times and stores the chosen time window in the settings.
    /// </summary>
    public static bool PromptTimeWindow(IWin32Window owner, double defaultBegin, double defaultEnd, out double begin, out double end)
    {
      begin = defaultBegin;
      end   = defaultEnd;
      // A saved value of 0, or one that does not parse, counts as unset and the caller's default
      // is kept.
      if (double.TryParse(CommonLib.GetSetting("Rose.Start", ""), out double b) && b != 0) begin = b;
      if (double.TryParse(CommonLib.GetSetting("Rose.Stop", ""), out double e) && e != 0) end = e;

      EE_General.GenOpts.Caption = $"Select Times to Plot ([{begin} to {end}])";
      EE_General.GenOpts.nOpts = 2;
      EE_General.GenOpts.Prompt = new string[EE_General.GenOpts.nOpts];
      EE_General.GenOpts.Def = new string[EE_General.GenOpts.nOpts];
      EE_General.GenOpts.DefToolTips = new string[EE_General.GenOpts.nOpts];
      EE_General.GenOpts.Prompt[0] = "Start time:";
      EE_General.GenOpts.Prompt[1] = "End time:";
      EE_General.GenOpts.Def[0] = begin.ToString();
      EE_General.GenOpts.Def[1] = end.ToString();

      using (frmOptionView frm = new frmOptionView(EE_General.GenOpts, null))
      {
        if (frm.ShowDialog(owner) != DialogResult.OK) return false;
      }

      // The pre-dialog value is the fallback for each field.
      begin = Parse.ParseDblSafe(EE_General.GenOpts.Def[0], begin, "");
      end   = Parse.ParseDblSafe(EE_General.GenOpts.Def[1], end, "");
      CommonLib.SaveSetting("Rose.Start", begin.ToString());
      CommonLib.SaveSetting("Rose.Stop", end.ToString());
      return true;
    }

    //---------------------------------------------------------------------------
    /// <summary>
    /// Loads the data for the current object/time window from the model, rebinds
    /// the rose plot (preserving the user-editable options) and refits. Returns
    /// false (with the frame replaced by a status message) when no data exists.
    /// </summary>
    public bool Reload()
    {
      // Reset and Done are paired in a finally block, so diagnostics are closed even if loading
      // throws.
      IODiagnostic.Instance.Reset(100);
      try
      {
        double[] times;
        float[] speeds, angles;
        // The Cell test comes first. A Cell whose velocity load fails does not match the wind
        // branch, so it ends with no plot.
        if (m_obj is Cell cell && TryLoadVelocity(cell, out times, out speeds, out angles))
        {
          Bind(times, speeds, angles, RoseType.Velocity, 0);
        }
        else if (m_obj is WindDataSeries series && TryLoadWind(series, out times, out speeds, out angles))
        {
          Bind(times, speeds, angles, RoseType.Wind, series.ISWDINT);
        }
        else
        {
          // A null plot makes HasData false, and OnPaint shows the status message instead.
          m_plot = null;
        }
      }
      finally
      {
        IODiagnostic.Instance.Done();
      }

      FitToContent();
      InvalidateCache();
      return HasData;
    }

    //---------------------------------------------------------------------------
    /// <summary>Resizes this frame to fit the rose plot's preferred size.</summary>
    public void FitToContent()
    {
      if (!HasData) return;
      // A throwaway 1x1 bitmap gives a Graphics to measure with.
      using (Bitmap bmp = new Bitmap(1, 1))
      using (Graphics g = Graphics.FromImage(bmp))
      {
        Size preferred = m_plot.GetPreferredSize(g, ClientSize);
        // Setting ClientSize raises OnResize and drops the cache, so it is assigned only when the
        // size really changes.
        if (preferred != ClientSize) ClientSize = preferred;
      }
    }

    //---------------------------------------------------------------------------
    private string DefaultId()
    {
      if (m_obj is Cell cell)
        return $"L= {cell.ID + 1}; I,J = {cell.Col}, {cell.Row}" + VerticalAggregation.LayerName(m_layerOption, m_model.Grid.KC, 0);
      if (m_obj is WindDataSeries series)
        return series.Name;
      return string.Empty;
    }

    //---------------------------------------------------------------------------
    private void Bind(double[] times, float[] speeds, float[] angles, RoseType type, int dirOpt)
    {
      // An empty time window clears the plot rather than binding zero samples.
      if (times.Length == 0)
      {
        m_plot = null;
        return;
      }
      m_times  = times;
      m_speeds = speeds;
      m_angles = angles;
      m_type   = type;
      m_dirOpt = dirOpt;
      // The existing plot is reused, so options edited in the settings dialog survive a reload.
      if (m_plot == null) m_plot = new RosePlot { ShowBorder = true };
      m_plot.BindData(m_id, times, m_model.JsonInputData.RunControl.Timing.BaseDate, speeds, angles, dirOpt, type);
    }

    //---------------------------------------------------------------------------
    /// <summary>Wind series binding (speed and direction columns within the time window).</summary>
    private bool TryLoadWind(WindDataSeries series, out double[] times, out float[] speeds, out float[] angles)
    {
      times = null; speeds = null; angles = null;
      double[] all = series.Times;
      if (all == null || all.Length == 0) return false;

      // Zero tolerance is used here, unlike the cell velocity lookup, which uses m_tolerance.
      int begin = m_model.Results.FindTime(all, m_begin, 0d);
      int end   = m_model.Results.FindTime(all, m_end, 0d);
      // The end index is exclusive: begin 10 and end 25 give 15 samples, indices 10 to 24. An end
      // before the begin gives 0, which Bind treats as no data.
      int n     = Math.Max(0, end - begin);

      times  = new double[n];
      speeds = new float[n];
      angles = new float[n];
      for (int i = 0; i < n; i++)
      {
        times[i]  = all[begin + i];
        // Column 0 of Values is the speed and column 1 the direction.
        speeds[i] = (float)series.Values[begin + i, 0];
        angles[i] = (float)series.Values[begin + i, 1];
      }
      return true;
    }

    //---------------------------------------------------------------------------
    /// <summary>Cell velocity: reconstructs the speed/direction time-series at the layer option.</summary>
    private bool TryLoadVelocity(Cell cell, out double[] times, out float[] speeds, out float[] angles)
    {
      times = null; speeds = null; angles = null;
      double[] all = m_model.GetTimes(Parameters.VelMag, false, -1);
      if (all == null || all.Length == 0) return false;

      int begin = m_model.Results.FindTime(all, m_begin, m_tolerance);
      int end   = m_model.Results.FindTime(all, m_end, m_tolerance);

      List<Cell> cells = new List<Cell> { cell };
      // end is passed by ref. The direction extraction gets the end that the speed extraction may have
      // shortened, so both arrays cover the same range.
      float[][][] uPlan = Extract(Parameters.VelMag, cells, all, begin, ref end);
      float[][][] vPlan = Extract(Parameters.VelDir, cells, all, begin, ref end);
      if (uPlan == null || vPlan == null) return false;

      int n = Math.Max(0, end - begin);
      times  = new double[n];
      speeds = new float[n];
      angles = new float[n];
      for (int i = 0; i < n; i++)
      {
        times[i]  = all[begin + i];
        speeds[i] = (float)uPlan[0][i][0];
        angles[i] = (float)vPlan[0][i][0];
      }
      return true;
    }

    //---------------------------------------------------------------------------
    /// <summary>Reconstructs a [series][time][vertical] field for the given parameter, restricted to [beginIndex .. endIndex).</summary>
    private float[][][] Extract(Parameters parId, List<Cell> cells, double[] times, int beginIndex, ref int endIndex)
    {
      FieldRequest req = new FieldRequest { ParameterId = parId, Vertical = VerticalMode.FromLegacyLayerOption(m_layerOption, VerticalMode.DomainFor(m_model.GetParameter(parId)), null) };

      // These layer options give no series, and TryLoadVelocity then reports no data.
      if (m_layerOption == -2 || m_layerOption == -3 || m_layerOption == -6 || m_layerOption == -8) return null;

      TimeSeriesSet result = FieldProviders.BuildTS(m_model, req, cells, TimeRange.ByIndex(times, beginIndex, endIndex));
      if (result == null) return null;
      // The provider may stop earlier than requested. The actual end is passed back so the caller
      // sizes its arrays to match.
      endIndex = result.EndIndex;
      return result.Values;
    }

    private void InvalidateCache()
    {
      // The old bitmap is disposed before its reference is dropped, to release its GDI memory.
      m_cache?.Dispose();
      m_cache = null;
      Invalidate();
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);
      InvalidateCache();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      Size size = ClientSize;
      // A Bitmap cannot be created with zero width or height.
      if (size.Width < 1 || size.Height < 1) return;

      if (!HasData)
      {
        e.Graphics.Clear(Color.White);
        TextRenderer.DrawText(e.Graphics, $"{m_id}{Environment.NewLine}No data in the selected time window.", Font, ClientRectangle, Color.Black, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        ControlPaint.DrawBorder(e.Graphics, ClientRectangle, Color.Gray, ButtonBorderStyle.Solid);
        return;
      }

      // The plot is rendered once into a bitmap and copied on later paints. It is redrawn only
      // after invalidation or a size change.
      if (m_cache == null || m_cache.Size != size)
      {
        m_cache?.Dispose();
        m_cache = new Bitmap(size.Width, size.Height);
        using (Graphics g = Graphics.FromImage(m_cache)) m_plot.Draw(g, new Rectangle(Point.Empty, size));
      }
      e.Graphics.DrawImageUnscaled(m_cache, 0, 0);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        m_cache?.Dispose();
        m_cache = null;
        // m_menu is created in InitContextMenu and owned by this frame.
        m_menu?.Dispose();
      }
      base.Dispose(disposing);
    }

    //---------------------------------------------------------------------------
    private void RoseFrame_MouseDown(object sender, MouseEventArgs e)
    {
      m_mode = 0;
      StartChange(sender, e);
      if (e.Button == MouseButtons.Right) m_menu.Show(this, e.Location);
    }

    //---------------------------------------------------------------------------
    private void InitContextMenu()
    {
      m_menu = new ContextMenuStrip();
      m_menu.Items.Add(new ToolStripMenuItem("Settings...", null, (s, e) => EditSettings()));
      m_menu.Items.Add(new ToolStripMenuItem("Open in Rose Plot Window", null, (s, e) => OpenWindow()));
      m_menu.Items.Add(new ToolStripSeparator());
      m_menu.Items.Add(new ToolStripMenuItem("Hide", null, (s, e) => Visible = false));
      m_menu.Items.Add(new ToolStripMenuItem("Remove", null, (s, e) => RemoveRequested?.Invoke(this, EventArgs.Empty)));
      // This runs each time the menu opens, so Settings and Open follow the current data. Hide and
      // Remove always stay enabled.
      m_menu.Opening += (s, e) => m_menu.Items[0].Enabled = m_menu.Items[1].Enabled = HasData;
    }

    //---------------------------------------------------------------------------
    private void EditSettings()
    {
      if (!HasData) return;
      using (frmRoseSettings dlg = new frmRoseSettings(m_plot))
      {
        if (dlg.ShowDialog(FindForm()) != DialogResult.OK) return;
      }
      // The already bound data is reprocessed with the edited options, and the model is not read
      // again.
      m_plot.ProcessData(false);
      FitToContent();
      InvalidateCache();
    }

    //---------------------------------------------------------------------------
    private void OpenWindow()
    {
      if (!HasData) return;
      frmRose frm = new frmRose();
      // The arrays passed are from the last successful Bind. If Begin or End changed without a
      // Reload, the window still shows the old time range.
      frm.BindData(m_id, m_times, m_model.JsonInputData.RunControl.Timing.BaseDate, m_speeds, m_angles, m_dirOpt, m_type);
      frm.Show(FindForm());
    }

    public override void WriteIniFile(StreamWriter fo, string Prefix)
    {
      fo.WriteLine("[{0}]", Prefix);
      fo.WriteLine("Visible={0}", Visible);
      fo.WriteLine("LayerOption={0}", m_layerOption);
      // These doubles are formatted with the writer's format provider, which is the current
      // culture unless set otherwise.
      fo.WriteLine("Begin={0}", m_begin);
      fo.WriteLine("End={0}", m_end);
      if (m_obj is Cell cell)
      {
        fo.WriteLine("ObjType=Cell");
        // The raw, 0-based cell ID is written, unlike the 1-based L in the title.
        fo.WriteLine("CellID={0}", cell.ID);
      }
      else if (m_obj is WindDataSeries series)
      {
        fo.WriteLine("ObjType=Wind");
        fo.WriteLine("SeriesID={0}", series.ID);
      }
      else
      {
        fo.WriteLine("ObjType=None");
      }
    }
  }
}
