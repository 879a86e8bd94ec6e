using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;

namespace EVRALIX.Common.Graphics.Controls
{
	/// <summary>Orientation of a colour bar; a static bar keeps its place and size.</summary>
	public enum ColorBarStyle
	{
		Vertical = 0,
		Horizontal = 1,
		Static = 2,
	}

	/// <summary>
	/// Colour legend of a colour-ramp layer: its title, the ramp as a bar, and the values along it.
	/// It sits on the map view (the view's colour bar host may take it over as an overlay, see
	/// ColorBarHost) and is drawn through RenderContent, on screen and into exported pictures.
	/// </summary>
	public class ColorBar : UserControl
	{
		/// <summary>Shortest bar length in pixels (ColorBarOverlayHost keeps the same value).</summary>
		public const int MIN_BAR_LENGTH = 100;
		private const int MIN_FONT_SIZE = 6;

		private ColorRamp m_ramp;
		private bool m_usc;
		private string m_label = "";
		private Units m_units;
		private string m_format = "F2";
		private int m_option;
		private double m_minorInc;
		private bool m_labelMajor = true;
		private bool m_labelMinor = false;
		private double m_majorInc;
		private double? m_labelMin, m_labelMax;
		private int m_count = 0;
		private float m_value = float.NaN;
		private ColorBarStyle m_style = ColorBarStyle.Vertical;
		private Font m_valueFont = new Font(FontFamily.GenericSansSerif, 8f);
		private Font m_textFont = new Font(FontFamily.GenericSansSerif, 9f, FontStyle.Bold);
		private ContextMenuStrip m_menu;

		/// <summary>Raised when what the bar shows changes, so a host repaints it.</summary>
		public event EventHandler TickUpdate;
		/// <summary>Raised from the bar's menu to open the settings of the layer it belongs to.</summary>
		public event EventHandler SettingsRequested;

		/// <param name="parent">Control the bar is shown on.</param>
		/// <param name="usc">Whether the values are in US customary units.</param>
		/// <param name="ramp">Colour ramp shown.</param>
		/// <param name="label">Units label written after the title.</param>
		/// <param name="title">Title (the bar's Text).</param>
		/// <param name="units">Display units of the values, if any.</param>
		/// <param name="format">Number format of the values.</param>
		/// <param name="option">1 when the contours are colour filled.</param>
		/// <param name="minorInc">Increment of the minor contours, 0 for none.</param>
		public ColorBar(Control parent, bool usc, ColorRamp ramp, string label, string title, Units units,
			string format, int option = 0, double minorInc = 0)
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
			BackColor = Color.White;
			Size = new Size(90, 260);
			SetValues(usc, ramp, label, title, units, format, option, minorInc);
			InitMenu();
			if (parent != null)
			{
				Parent = parent;
				LocateAnchor();
				BringToFront();
				ColorBarHost.TryHost(this, parent);
			}
		}

		#region Properties
		public ColorRamp ColorRamp
		{
			get { return m_ramp; }
			set { m_ramp = value; Changed(); }
		}

		/// <summary>Sets the ramp and repaints without raising TickUpdate (a layer handing its ramp back).</summary>
		public void SetColorRampSilent(ColorRamp ramp)
		{
			m_ramp = ramp;
			ContentVersion++;
			Invalidate();
		}

		public ColorBarStyle Style
		{
			get { return m_style; }
			set
			{
				if (m_style == value) return;
				// Turning the bar swaps its length and thickness.
				bool turn = (m_style == ColorBarStyle.Horizontal) != (value == ColorBarStyle.Horizontal);
				m_style = value;
				if (turn) Size = new Size(Height, Width);
				Changed();
			}
		}

		/// <summary>Title of the bar.</summary>
		[Browsable(true)]
		public override string Text
		{
			get { return base.Text; }
			set { base.Text = value; Changed(); }
		}

		public string Title
		{
			get { return Text; }
			set { Text = value; }
		}

		/// <summary>Title, a {0} slot in it (Grid+ puts the mean there) filled with Value, and its units label, as drawn.</summary>
		public string Caption => (Text.Contains("{0") ? string.Format(Text, m_value) : Text) + (string.IsNullOrEmpty(m_label) ? "" : " (" + m_label + ")");

		public string Format
		{
			get { return m_format; }
			set { m_format = value; Changed(); }
		}

		public Font ValueFont
		{
			get { return m_valueFont; }
			set { if (value != null) { m_valueFont = value; Changed(); } }
		}

		public Font TextFont
		{
			get { return m_textFont; }
			set { if (value != null) { m_textFont = value; Changed(); } }
		}

		/// <summary>
		/// Number of values written along the bar; 0 writes one per colour of the ramp. Setting it
		/// recomputes the values.
		/// </summary>
		public int Count
		{
			get { return m_count > 0 ? m_count : (m_ramp?.Count ?? 0); }
			set { m_count = value; Changed(); }
		}

		/// <summary>A value marked on the bar; NaN for none.</summary>
		public float Value
		{
			get { return m_value; }
			set { m_value = value; Changed(); }
		}

		/// <summary>Set by the settings dialogs once they have applied their changes.</summary>
		public bool IsUpdated { get; set; }

		/// <summary>Increases with every change of what the bar shows.</summary>
		public long ContentVersion { get; private set; }
		#endregion

		#region Values
		public void UpdateValues(bool usc, ColorRamp ramp, string label, string title, Units units,
			string format, int option = 0, double minorInc = 0)
		{
			SetValues(usc, ramp, label, title, units, format, option, minorInc);
			Changed();
		}

		private void SetValues(bool usc, ColorRamp ramp, string label, string title, Units units,
			string format, int option, double minorInc)
		{
			m_usc = usc;
			m_ramp = ramp;
			m_units = units;
			m_label = !string.IsNullOrEmpty(label) ? label : (units?.Abbr ?? "");
			base.Text = title ?? "";
			if (!string.IsNullOrEmpty(format)) m_format = format;
			m_option = option;
			m_minorInc = minorInc;
		}

		/// <summary>Which contours get values: the major ones every <paramref name="majorInc"/>, the minor ones.</summary>
		public void SetLabelOptions(bool labelMajor, bool labelMinor, double majorInc)
		{
			m_labelMajor = labelMajor;
			m_labelMinor = labelMinor;
			m_majorInc = majorInc;
			Changed();
		}

		/// <summary>Range the values are written for, in display units; null for the ramp's own limits.</summary>
		public void SetLabelRange(double? min, double? max)
		{
			m_labelMin = min;
			m_labelMax = max;
			Changed();
		}

		/// <summary>Recomputes the bar from its ramp; <paramref name="locate"/> also puts it back in its corner.</summary>
		public void UpdateColorBar(bool locate = true)
		{
			if (locate) LocateAnchor();
			Changed();
		}

		/// <summary>The values written along the bar, from the low end to the high end.</summary>
		private double[] TickValues()
		{
			if (m_ramp == null) return new double[0];
			double min = m_labelMin ?? m_ramp.MinValue;
			double max = m_labelMax ?? m_ramp.MaxValue;
			double step;
			if (m_labelMajor && m_majorInc > 0)
				step = m_majorInc;
			else if (m_labelMinor && m_minorInc > 0)
				step = m_minorInc;
			else
			{
				int n = Math.Max(Count, 2);
				step = (max - min) / (n - 1);
			}
			if (!(step > 0) || max <= min) return new[] { min };
			int count = Math.Min((int)Math.Floor((max - min) / step + 1e-9) + 1, 200);
			double[] values = new double[count];
			for (int i = 0; i < count; i++) values[i] = min + i * step;
			return values;
		}

		private void Changed()
		{
			ContentVersion++;
			Invalidate();
			TickUpdate?.Invoke(this, EventArgs.Empty);
		}
		#endregion

		#region Placement and fonts
		/// <summary>Puts the bar in the lower right corner of its parent.</summary>
		public void LocateAnchor()
		{
			if (Parent == null) return;
			Size client = Parent.ClientSize;
			Location = new Point(Math.Max(0, client.Width - Width - 10), Math.Max(0, client.Height - Height - 10));
		}

		public void IncreaseFont()
		{
			ValueFont = new Font(m_valueFont.FontFamily, m_valueFont.Size + 1, m_valueFont.Style);
			TextFont = new Font(m_textFont.FontFamily, m_textFont.Size + 1, m_textFont.Style);
		}

		public void DecreaseFont()
		{
			if (m_valueFont.Size - 1 >= MIN_FONT_SIZE)
				ValueFont = new Font(m_valueFont.FontFamily, m_valueFont.Size - 1, m_valueFont.Style);
			if (m_textFont.Size - 1 >= MIN_FONT_SIZE)
				TextFont = new Font(m_textFont.FontFamily, m_textFont.Size - 1, m_textFont.Style);
		}
		#endregion

		#region Menu
		private void InitMenu()
		{
			m_menu = new ContextMenuStrip();
			m_menu.Items.Add(new ToolStripMenuItem("Settings ...", null, (s, e) => SettingsRequested?.Invoke(this, e)));
			m_menu.Items.Add(new ToolStripMenuItem("Vertical", null, (s, e) => Style = ColorBarStyle.Vertical));
			m_menu.Items.Add(new ToolStripMenuItem("Horizontal", null, (s, e) => Style = ColorBarStyle.Horizontal));
			m_menu.Items.Add(new ToolStripMenuItem("Increase Font", null, (s, e) => IncreaseFont()));
			m_menu.Items.Add(new ToolStripMenuItem("Decrease Font", null, (s, e) => DecreaseFont()));
			m_menu.Items.Add(new ToolStripMenuItem("Hide", null, (s, e) => { Visible = false; Changed(); }));
			ContextMenuStrip = m_menu;
		}

		public void ShowContextMenuAt(Point screenLocation)
		{
			m_menu.Show(screenLocation);
		}
		#endregion

		#region Drawing
		protected override void OnPaint(PaintEventArgs e)
		{
			RenderContent(e.Graphics, new RectangleF(0, 0, Width, Height));
		}

		/// <summary>Draws the bar into <paramref name="rect"/> of <paramref name="g"/>.</summary>
		public void RenderContent(System.Drawing.Graphics g, RectangleF rect)
		{
			g.SmoothingMode = SmoothingMode.AntiAlias;
			using (SolidBrush back = new SolidBrush(BackColor))
				g.FillRectangle(back, rect);
			if (m_ramp == null) return;

			string caption = Caption;
			SizeF captionSize = g.MeasureString(caption, m_textFont, (int)Math.Max(1, rect.Width - 4));
			g.DrawString(caption, m_textFont, Brushes.Black, new RectangleF(rect.X + 2, rect.Y + 2, rect.Width - 4, captionSize.Height));
			float top = rect.Y + captionSize.Height + 6;
			double[] ticks = TickValues();
			float labelWidth = 0, labelHeight = m_valueFont.GetHeight(g);
			foreach (double v in ticks)
				labelWidth = Math.Max(labelWidth, g.MeasureString(v.ToString(m_format), m_valueFont).Width);
			double min = m_labelMin ?? m_ramp.MinValue, max = m_labelMax ?? m_ramp.MaxValue;

			RectangleF bar;
			bool horizontal = m_style == ColorBarStyle.Horizontal;
			if (horizontal)
				bar = new RectangleF(rect.X + labelWidth / 2 + 4, top, Math.Max(1, rect.Width - labelWidth - 8), Math.Max(1, rect.Bottom - top - labelHeight - 8));
			else
				bar = new RectangleF(rect.X + 6, top + labelHeight / 2, Math.Max(1, Math.Min(24, rect.Width - labelWidth - 16)), Math.Max(1, rect.Bottom - top - labelHeight - 4));

			// The bar is filled in thin strips, each in the ramp's colour at its value, so that a
			// stepped ramp shows its steps; a single-colour ramp gives one colour.
			int strips = (int)Math.Max(1, horizontal ? bar.Width : bar.Height);
			for (int i = 0; i < strips; i++)
			{
				float f = (i + 0.5f) / strips;
				float value = (float)(min + f * (max - min));
				Color c = m_ramp.Type == ColorFillStyle.SingleColor ? m_ramp.SingleColor : m_ramp.Interpolate(value);
				using (SolidBrush b = new SolidBrush(Color.FromArgb(255, c)))
				{
					if (horizontal) g.FillRectangle(b, bar.X + i * bar.Width / strips, bar.Y, bar.Width / strips + 1, bar.Height);
					else g.FillRectangle(b, bar.X, bar.Bottom - (i + 1) * bar.Height / strips, bar.Width, bar.Height / strips + 1);
				}
			}
			g.DrawRectangle(Pens.Black, bar.X, bar.Y, bar.Width, bar.Height);

			foreach (double v in ticks)
			{
				float f = max > min ? (float)((v - min) / (max - min)) : 0f;
				string text = v.ToString(m_format);
				SizeF size = g.MeasureString(text, m_valueFont);
				if (horizontal)
				{
					float x = bar.X + f * bar.Width;
					g.DrawLine(Pens.Black, x, bar.Bottom, x, bar.Bottom + 3);
					g.DrawString(text, m_valueFont, Brushes.Black, x - size.Width / 2, bar.Bottom + 3);
				}
				else
				{
					float y = bar.Bottom - f * bar.Height;
					g.DrawLine(Pens.Black, bar.Right, y, bar.Right + 3, y);
					g.DrawString(text, m_valueFont, Brushes.Black, bar.Right + 4, y - size.Height / 2);
				}
			}

			if (!float.IsNaN(m_value) && max > min)
			{
				float f = (float)((m_value - min) / (max - min));
				f = Math.Max(0f, Math.Min(1f, f));
				using (Pen marker = new Pen(Color.Black, 2f))
				{
					if (horizontal) g.DrawLine(marker, bar.X + f * bar.Width, bar.Y - 3, bar.X + f * bar.Width, bar.Bottom);
					else g.DrawLine(marker, bar.X - 3, bar.Bottom - f * bar.Height, bar.Right, bar.Bottom - f * bar.Height);
				}
			}
		}

		/// <summary>Draws the bar into a picture at its place on the view.</summary>
		public void Render(System.Drawing.Graphics g, Rectangle rect)
		{
			RenderContent(g, rect);
		}
		#endregion

		#region Settings
		public void WriteIniFile(StreamWriter fo, string section)
		{
			fo.WriteLine("[{0}]", section);
			fo.WriteLine("Visible={0}", Visible);
			fo.WriteLine("Style={0}", (int)m_style);
			fo.WriteLine("Text={0}", Text);
			fo.WriteLine("Format={0}", m_format);
			fo.WriteLine("Left={0}", Left);
			fo.WriteLine("Top={0}", Top);
			fo.WriteLine("Width={0}", Width);
			fo.WriteLine("Height={0}", Height);
			fo.WriteLine("ValueFontSize={0}", m_valueFont.Size);
			fo.WriteLine("TextFontSize={0}", m_textFont.Size);
		}

		public void WriteIniFile(IniFile fi, string section, string key = "")
		{
			fi.WriteBoolean(section, key + "Visible", Visible);
			fi.WriteInteger(section, key + "Style", (int)m_style);
			fi.WriteString(section, key + "Text", Text);
			fi.WriteString(section, key + "Format", m_format);
			fi.WriteInteger(section, key + "Left", Left);
			fi.WriteInteger(section, key + "Top", Top);
			fi.WriteInteger(section, key + "Width", Width);
			fi.WriteInteger(section, key + "Height", Height);
			fi.WriteString(section, key + "ValueFontSize", m_valueFont.Size.ToString(System.Globalization.CultureInfo.InvariantCulture));
			fi.WriteString(section, key + "TextFontSize", m_textFont.Size.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		/// <summary>Reads what WriteIniFile wrote; <paramref name="locate"/> also restores the place and size.</summary>
		public void ReadIniFile(IniFile fi, string section, string key = "", bool locate = true)
		{
			Visible = fi.ReadBoolean(section, key + "Visible", Visible);
			m_style = (ColorBarStyle)fi.ReadInteger(section, key + "Style", (int)m_style);
			base.Text = fi.ReadString(section, key + "Text", Text);
			m_format = fi.ReadString(section, key + "Format", m_format);
			if (locate)
			{
				Location = new Point(fi.ReadInteger(section, key + "Left", Left), fi.ReadInteger(section, key + "Top", Top));
				Size = new Size(fi.ReadInteger(section, key + "Width", Width), fi.ReadInteger(section, key + "Height", Height));
			}
			if (float.TryParse(fi.ReadString(section, key + "ValueFontSize", ""), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float vs) && vs >= MIN_FONT_SIZE)
				m_valueFont = new Font(m_valueFont.FontFamily, vs, m_valueFont.Style);
			if (float.TryParse(fi.ReadString(section, key + "TextFontSize", ""), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float ts) && ts >= MIN_FONT_SIZE)
				m_textFont = new Font(m_textFont.FontFamily, ts, m_textFont.Style);
			Changed();
		}
		#endregion
	}
}
