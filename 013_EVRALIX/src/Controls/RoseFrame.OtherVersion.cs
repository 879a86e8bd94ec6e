/*
 * A WinForms control that shows a wind or velocity rose as a static picture. On construction it
 * asks the user for a time window, builds per-sample speed and angle arrays from either a cell's
 * U/V results or a wind series, and has a hidden frmRose render them into m_bitmap. Paint then
 * stretches that bitmap over the control. The right-click "Settings" item rebuilds the bitmap in a
 * modal frmRose from the same arrays and caption flags.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.Controls;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Renderer;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX.Controls
{
  public class RoseFrame : EvralixControl
	{
		protected Model m_model;
		protected object m_obj;
		protected IODiagnostic m_diag;
		/// <summary>
		/// Time-matching tolerance passed to FindTime for cell results only; wind series are
		/// matched with zero tolerance.
		/// </summary>
		protected double m_tolerance;
		protected double m_begin;
		protected double m_end;
		
		protected string m_text;

		protected SizeF m_size;
		protected int m_margin = 10;
		protected Pen m_border = new Pen(Color.Black, 1);
		protected Pen m_pen = new Pen(Color.Black, 1);
		protected Font m_font = new Font(StringConstants.FontName, 10);

		// caption attributes
		private bool m_show_maintitle = true;
		/// <summary>
		/// These flags mirror frmRose's caption state after each render, so the Settings dialog
		/// reopens with the user's last choices.
		/// </summary>
		private bool m_show_subtitle = true;
		private bool m_show_info = true;
		private bool m_show_legend = true;
		private bool m_show_directionlabels = true;
		protected Bitmap m_bitmap;	// image of window

		protected string m_id;
		protected float[] m_speeds;
		protected float[] m_angles;
		protected double[] m_times;

		public Point3D PointCell;
		public Point3D PointFrame;

		/// <summary>
		/// Raised on mouse-up, before EndChange, so subscribers see the position before the change
		/// is finished.
		/// </summary>
		public EventHandler<EventArgs> RoseMoving;
		public object RoseObject
		{
			get { return m_obj; }
		}
		public double Begin
		{
			get { return m_begin; }
			set { m_begin = value; }
		}
		public double End
		{
			get { return m_end; }
			set { m_end = value; }
		}
		public string ID
		{
			get { return m_id; }
			set { m_id = value; }
		}
		protected int m_layerOption;
		public int LayerOption
		{
			get { return m_layerOption; }
		}
		protected bool m_ok;
		public bool OK
		{
			get { return m_ok;	}
		}

		/// <summary>
		/// If the time dialog is cancelled, the early returns skip hooking Paint and the mouse
		/// handlers, and OK stays false. A WindDataSeries with null Times shows no dialog and draws
		/// nothing, but its handlers are still hooked.
		/// </summary>
		public RoseFrame(Model model, object obj, int layerOption, IODiagnostic diag, double tolerance)
		{
			m_model = model;
			m_diag = diag;
			m_tolerance = tolerance;
			m_obj = obj;
			m_layerOption = layerOption;

			InitContextMenu();

			if (obj is Cell)
			{
				GetSettings(m_model.Timing.TBEGIN, m_model.Timing.TEND);
				Cell cell = obj as Cell;
				// The L value is shown as cell.ID + 1, so a cell with ID 0 appears as "L= 1".
				m_id = String.Format("L= {0}; I,J = {1}, {2}", cell.ID + 1, cell.Col, cell.Row);
				m_id += VerticalAggregation.LayerName(m_layerOption, m_model.Grid.KC);
				GetTimes();
				if (!m_ok) return;
				ShowVelocityRose(cell);
			}
			else if(obj is WindDataSeries)
			{
				WindDataSeries series = obj as WindDataSeries;
				m_id = series.Name;
				if (series.Times != null)
				{
					GetSettings(series.Times[0], series.Times[series.Times.Length - 1]);
					GetTimes();
					if (!m_ok) return;
					ShowWindRose(series);
				}
			}
			Paint += new PaintEventHandler(RoseControl_Paint);
			MouseDown += new MouseEventHandler(RoseFrame_MouseDown);
			MouseMove += new MouseEventHandler(RoseFrame_MouseMove);
			MouseUp += new MouseEventHandler(RoseFrame_MouseUp);
			Invalidate();
		}

		/// <summary>
		/// A stored start or stop that fails to parse, or parses to 0, falls back to the given
		/// bound. For example, a saved Rose.Start of "0" means the caller's begin is used.
		/// </summary>
		private void GetSettings(double begin, double end)
		{
			double start;
			if (double.TryParse(CommonLib.GetSetting("Rose.Start", ""), out start) &&
				start != 0)
				m_begin = start;
			else
				m_begin = begin;

			double stop;
			if (double.TryParse(CommonLib.GetSetting("Rose.Stop", ""), out stop) &&
				stop != 0)
				m_end = stop;
			else
				m_end = end;
		}
		private void SaveSettings()
		{
			CommonLib.SaveSetting("Rose.Start", m_begin.ToString());
			CommonLib.SaveSetting("Rose.Stop", m_end.ToString());
		}
		/// <summary>
		/// Fills the shared EE_General.GenOpts with two prompts and their defaults, then shows a
		/// modal frmOptionView. The edited values are read back from the same Def array.
		/// </summary>
		private void GetTimes()
		{
			EE_General.GenOpts.Caption = string.Format(
				"Select Times to Plot ([{0} to {1}])", m_begin, m_end);
			EE_General.GenOpts.nOpts = 2;
			EE_General.GenOpts.Prompt = new string[EE_General.GenOpts.nOpts];
			EE_General.GenOpts.Def = new string[EE_General.GenOpts.nOpts];
			EE_General.GenOpts.DefToolTips = new string[EE_General.GenOpts.nOpts];

			// Load the tags and defaults for the prompts
			EE_General.GenOpts.Prompt[0] = "Start time:";
			EE_General.GenOpts.Prompt[1] = "End time:";
			EE_General.GenOpts.Def[0] = m_begin.ToString();
			EE_General.GenOpts.Def[1] = m_end.ToString();

			frmOptionView optionView = new frmOptionView(EE_General.GenOpts, null);
			optionView.ShowDialog(this);
			m_ok = optionView.DialogResult == DialogResult.OK;
			if (!m_ok) return;

			// now we should be free to read settings selected
			m_begin = Utilities.ParseDblSafe(EE_General.GenOpts.Def[0], m_begin);
			m_end = Utilities.ParseDblSafe(EE_General.GenOpts.Def[1], m_end);

			// Saving here makes the chosen window the default for the next rose, through
			// GetSettings.
			SaveSettings();
		}
		private void RoseFrame_MouseDown(object sender, MouseEventArgs e)
		{
			m_mode = 0;
			StartChange(sender, e);
			// A right-click both starts a change and opens the context menu.
			if (e.Button == MouseButtons.Right)
				m_menu.Show(this, e.Location);
		}
		private void RoseFrame_MouseMove(object sender, MouseEventArgs e)
		{
			DoingChange(sender, e);
		}
		private void RoseFrame_MouseUp(object sender, MouseEventArgs e)
		{
			if(RoseMoving != null)
				RoseMoving(sender, e);
			EndChange(sender, e);
		}
		public void ShowWindRose(WindDataSeries series)
    {
      m_diag.Reset(0);
      double[] times = series.Times;
      // The end index is exclusive. For example, beg = 3 and end = 7 give n = 4 samples, taken
      // from indices 3 to 6.
      int beg = m_model.Results.FindTime(times, m_begin, 0);
			int end = m_model.Results.FindTime(times, m_end, 0);

			// Math.Max keeps the arrays empty when End resolves to an index before Begin.
			int n = Math.Max(0, end - beg);
      m_angles = new float[n];
			m_speeds = new float[n];
			m_times = new double[n];
			for (int i = 0; i < n; i++)
			{
				m_times[i] = times[beg + i];
				// Column 0 of series.Values is copied into the speeds and column 1 into the
				// angles.
				m_speeds[i] = (float)series.Values[beg + i, 0];
				m_angles[i] = (float)series.Values[beg + i, 1];
			}
			ShowRose(RoseType.Wind);
    }
		public void ShowVelocityRose(Cell cell)
		{
			m_diag.Reset(0);
			double[] times = m_model.GetTimes(Parameters.U, false, m_diag, -1);
			int startTime = m_model.Results.FindTime(times, m_begin, m_tolerance);
			int finalTime = m_model.Results.FindTime(times, m_end, m_tolerance);

			List<Cell> cells = new List<Cell>();
			cells.Add(cell);
			EFDC_Layer theLayer = null;
			LayerOptions layerOption = new LayerOptions(
				0, m_layerOption, 0, 0, 0, 0, 0, 0, 0, null, false);
			// finalTime is passed by ref and may be changed by the first call. The second call
			// then uses that updated value, and so does n below.
			float[][][] ustar = EFDC_Layers.GetDataTS(cells, m_model, Parameters.U,
				times, startTime, ref finalTime, theLayer, layerOption, m_diag);
			float[][][] vstar = EFDC_Layers.GetDataTS(cells, m_model, Parameters.V,
				times, startTime, ref finalTime, theLayer, layerOption, m_diag);
			// If either series is missing, this returns before ShowRose, so no bitmap is built and
			// m_diag.Done is not called.
			if (ustar == null || vstar == null) return;
			int n = Math.Max(0, finalTime - startTime);
			m_times = new double[n];
			m_speeds = new float[n];
			m_angles = new float[n];
			for (int i = 0; i < n; i++)
			{
				m_times[i] = times[startTime + i];
				// Only the first cell and the first value of each time step are used, matching the
				// single cell in the list.
				m_speeds[i] = (float)ustar[0][i][0];
				m_angles[i] = (float)vstar[0][i][0];
			}
			ShowRose(RoseType.Velocity);
		}
		private void ShowRose(RoseType type)
		{
			// The form is shown while invisible, so it can render off screen before GetRose
			// captures the image.
			frmRose rose = new frmRose();
			rose.BindData(m_id, m_times, m_model.Timing.DateBase,
				m_speeds, m_angles, 0, type);
			rose.Visible = false;
			rose.Show();
			m_bitmap = rose.GetRose();
			// The control is resized to the rendered bitmap, so Paint draws it at its natural
			// size.
			Width = m_bitmap.Width;
			Height = m_bitmap.Height;
			m_show_maintitle = rose.MainTitle.Visible;
			m_show_subtitle = rose.SubTitle.Visible;
			m_show_info = rose.ShowInfo;
			m_show_legend = rose.ShowLegend;
			m_show_directionlabels = rose.ShowDirectionLabels;
			// The form is closed only after its caption settings have been copied into the flags.
			rose.Close();
			m_diag.Done();
			Invalidate();
		}
    public void InitContextMenu()
    {
      m_menu = new ContextMenuStrip();
      AddMenuItem(1, "Settings");
      AddMenuItem(2, "Hide");
    }
    private void AddMenuItem(int tag, string text)
    {
      // Both items share one click handler, which switches on the integer Tag.
      ToolStripMenuItem item = new ToolStripMenuItem(text, null, ScaleBar_MenuClick);
      item.Tag = tag;
      m_menu.Items.Add(item);
    }
    private void ScaleBar_MenuClick(object sender, EventArgs e)
    {
      int tag = Convert.ToInt32(((ToolStripMenuItem) sender).Tag);
      switch (tag)
			{
				// Tag 1 opens a modal rose editor seeded with the current size and caption flags.
				// Its data type is chosen from m_obj.
				case 1:
					// settings
					frmRose rose = new frmRose(Width, Height, m_show_maintitle,
						m_show_subtitle, m_show_info, m_show_legend,
						m_show_directionlabels);
					if (m_obj is Cell)
						rose.BindData(m_id, m_times, m_model.Timing.DateBase,
							m_speeds, m_angles, 0, RoseType.Velocity);
					else if (m_obj is WindDataSeries)
						rose.BindData(m_id, m_times, m_model.Timing.DateBase,
							m_speeds, m_angles, 0, RoseType.Wind);
					rose.Visible = false;
					rose.ShowDialog();
					// The bitmap and flags are taken back from the form after ShowDialog returns,
					// whatever the dialog result.
					m_bitmap = rose.GetRose();
					Width = m_bitmap.Width;
					Height = m_bitmap.Height;
					m_show_maintitle = rose.MainTitle.Visible;
					m_show_subtitle = rose.SubTitle.Visible;
					m_show_info = rose.ShowInfo;
					m_show_legend = rose.ShowLegend;
					m_show_directionlabels = rose.ShowDirectionLabels;
					Invalidate();
					break;
				case 2:
					// hide
					Visible = false;
					break;
			}
    }
		
		private void RoseControl_Paint(object sender, PaintEventArgs e)
		{
			if (m_bitmap != null)
			{
				// The bitmap is scaled to the client area, so a resized control stretches the
				// image. Before any rose is rendered, nothing is drawn.
				e.Graphics.DrawImage(m_bitmap, ClientRectangle);
			}
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// RoseFrame
			// 
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Name = "RoseFrame";
			this.Size = new System.Drawing.Size(148, 148);
			this.ResumeLayout(false);

		}
	}
}
