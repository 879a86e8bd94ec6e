#pragma warning disable CA1416
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using EVRALIX.EFDC;
using EVRALIX.Common;
using EVRALIX.Common.Numerical;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EE.Properties;
using Sentry;


namespace EVRALIX
{
    //***********************************************************************

    public class frmTaylorDiagram : frmBase
	{
		/// <summary>
		/// Series list handed to the import dialog together with m_index.
		/// </summary>
		private System.Collections.Generic.List<EVRALIX.Controls.ChartSeries> m_series;
		/// <summary>
		/// Selection index taken back from the import dialog when it closes with OK.
		/// </summary>
		private int m_index;
		/// <summary>
		/// Holds parallel per-series arrays (Name, Mean, Stdev, Correl, CRMSD, Symbols) indexed 0
		/// to Count-1; null until supplied or loaded.
		/// </summary>
		private EVRALIX.Common.Numerical.TaylorStats m_stats;
		private EVRALIX.Common.Numerical.TaylorDiagramSettings m_settings;

		/// <summary>
		/// Cached panel client area that painting draws into; refreshed in the constructor and on
		/// every resize.
		/// </summary>
		private Rectangle m_rect;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton btnImportSeries;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton btnImportData;
		private System.Windows.Forms.ToolStripButton btnExportData;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton btnExportImage;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripButton btnSettings;
		private StatusStrip statusStrip1;
		private Panel panel1;

		public System.Collections.Generic.List<EVRALIX.Controls.ChartSeries> Series
		{
			get { return m_series;}
			set { m_series = value; }
		}
		public int Index
		{
			get { return m_index;}
			set { m_index = value; }
		}
		public EVRALIX.Common.Numerical.TaylorStats Stats
		{
			get { return m_stats;}
			set { m_stats = value; }
		}
		public EVRALIX.Common.Numerical.TaylorDiagramSettings Settings
		{
			get { return m_settings;}
			set { m_settings = value; }
		}

		//-----------------------------------------------------------------------

		public frmTaylorDiagram()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();
			
			// Default settings exist before any file is read, so painting, saving and the settings
			// dialog always have an object.
			m_settings = new EVRALIX.Common.Numerical.TaylorDiagramSettings();

			// Must come after InitializeComponent, because panel1 does not exist before it.
			m_rect = this.panel1.ClientRectangle;

			//setup event handlers
			this.Load += new System.EventHandler(this.frm_Load);
		}

		/// <summary>
		/// Chains to the parameterless constructor first, so controls and default settings are
		/// ready before the stats and series are stored.
		/// </summary>
		public frmTaylorDiagram(EVRALIX.Common.Numerical.TaylorStats stats, System.Collections.Generic.List<EVRALIX.Controls.ChartSeries> series)
			: this()
		{
			m_stats = stats;
			m_series = series;
		}
		/// <summary>
		/// Sizes toolbar icons from the font: p = 2×FontHeight − vertical margin, and the strip
		/// height adds that margin back. For example, FontHeight 20 with margins 2+2 gives 36-pixel
		/// icons in a 40-pixel strip. Errors are sent to Sentry and not rethrown, so the form still
		/// opens.
		/// </summary>
		public void AddControls()
		{
            try
            {
                this.CreateGraphics();
                int p = this.FontHeight * 2 - this.toolStrip1.Margin.Vertical;
                toolStrip1.ImageScalingSize = new System.Drawing.Size(p, p);
                this.toolStrip1.Height = p + this.toolStrip1.Margin.Top + this.toolStrip1.Margin.Bottom;

                this.toolStrip1.AutoSize = true;
            }
            catch (Exception ex)
            {
                Sentry.SentrySdk.CaptureException(ex);
            }

		}

		/// <summary>
		/// Runs on Load, after the form and its font are set up, so the toolbar sizing sees the
		/// final font height.
		/// </summary>
		private void frm_Load(object sender, System.EventArgs e)
		{
			this.AddControls();
		}

		private void panel1_Resize(object sender, System.EventArgs e)
		{
			m_rect = this.panel1.ClientRectangle;
			// The diagram scales to m_rect, so the whole panel is invalidated rather than only the
			// exposed part.
			this.panel1.Invalidate();
		}

		private void panel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Without stats the panel stays blank.
			if (m_stats == null) { return; }

			EVRALIX.Common.Numerical.TaylorDiagram.DrawTaylorDiagram(e.Graphics, m_rect, m_stats, m_settings);
		}
		private void panel1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{

		}

		private void panel1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{

		}

		private void panel1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			
		}

        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        static extern IntPtr CopyEnhMetaFile(IntPtr hemfSrc, String lpszFile);

        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        static extern int DeleteEnhMetaFile(IntPtr hemf);


        /// <summary>
        /// On OK only the chosen index is copied back; the repaint then draws m_stats as it stands
        /// after the dialog.
        /// </summary>
        private void btnImportSeries_Click(object sender, System.EventArgs e)
		{
			EVRALIX.EE.frmTaylorStats frm = new EVRALIX.EE.frmTaylorStats(m_stats, m_series, m_index);
			EVRALIX.Common.Utilities.SetControlCenter(this, frm);

			if (frm.ShowDialog() == DialogResult.OK)
			{
				m_index = frm.Index;
				this.panel1.Invalidate();
			}
		}

		/// <summary>
		/// Passes readData true, so both statistics and settings are replaced from the file before
		/// the repaint.
		/// </summary>
		private void btnImportData_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.OpenFileDialog ofd = new OpenFileDialog();
			ofd.Filter = "Taylor Diagram|*.taylor|All files|*.*";

			if (ofd.ShowDialog() == DialogResult.OK)
			{
				this.LoadData(ofd.FileName, true);
				this.panel1.Invalidate();
			}

		}

		private void btnExportData_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.SaveFileDialog ofd = new SaveFileDialog();
			ofd.Filter = "Taylor Diagram|*.taylor|All files|*.*";

			// The null check comes first, so with no stats the save dialog is never shown and
			// SaveData never touches a null m_stats.
			if (m_stats != null && ofd.ShowDialog() == DialogResult.OK)
			{
				this.SaveData(ofd.FileName);
			}
		}

		/// <summary>
		/// The export uses the panel's current client size. An .emf extension takes the vector
		/// path; any other extension goes to SaveImage, which picks the raster format itself.
		/// </summary>
		private void btnExportImage_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog ofd = new SaveFileDialog();
			ofd.Filter = "Raster images (*.png,*.jpg)|*.png;*.jpg|Vector images (*.emf)|*.emf|All files|*.*";

			if (ofd.ShowDialog() == DialogResult.OK)
			{
				int width = this.panel1.ClientSize.Width;
				int height = this.panel1.ClientSize.Height;
                string ext = System.IO.Path.GetExtension(ofd.FileName).ToLower();
				if (ext == ".emf")
				{
                    this.SaveMetafile(width, height, ofd.FileName);
				}
				else
				{
					this.SaveImage(width, height, ofd.FileName);
				}
			}
		}

		/// <summary>
		/// The dialog receives m_settings itself; on OK the panel repaints with it.
		/// </summary>
		private void btnSettings_Click(object sender, System.EventArgs e)
		{
			EVRALIX.EE.frmTaylorSettings frm = new EVRALIX.EE.frmTaylorSettings(m_settings);

			if (frm.ShowDialog() == DialogResult.OK)
			{
				this.panel1.Invalidate();
			}
		}

		//-----------------------------------------------------------------------

		public void SaveData(string fileName)
		{
			// The layout written here is the one LoadData reads: [TaylorDiagram] Count, [Series]
			// and [Stats] keyed 1 to Count, then [Settings].
			using(StreamWriter sw = new StreamWriter(fileName))
			{
				sw.WriteLine("[TaylorDiagram]");
				sw.WriteLine("Count={0}", m_stats.Count);
				sw.WriteLine();

				sw.WriteLine("[Series]");
				for(int i=0; i<m_stats.Count; i++)
				{
					// Keys are 1-based, so the first series is written as "1=<name>".
					sw.WriteLine("{0}={1}", i+1, m_stats.Name[i]);
				}
				sw.WriteLine();

				sw.WriteLine("[Stats]");
				for(int i=0; i<m_stats.Count; i++)
				{
					// InvariantCulture keeps '.' as the decimal mark, so the four comma-separated
					// values, e.g. "1=2.5,1.2,0.93,0.41", split cleanly in LoadData.
					sw.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}={1},{2},{3},{4}", i+1, m_stats.Mean[i], m_stats.Stdev[i], m_stats.Correl[i], m_stats.CRMSD[i]));
				}
				sw.WriteLine();

				sw.WriteLine("[Settings]");
				sw.WriteLine("StdInterval={0}", m_settings.StdInterval);
				sw.WriteLine("CRMSDInterval={0}", m_settings.CRMSDInterval);

				// Pens and fonts go through IniFile helpers under the same key names that ReadPen
				// and ReadFont use in LoadData.
				IniFile.WritePen(sw, "AxisLine", m_settings.AxisLine);
				IniFile.WritePen(sw, "StdGridLine", m_settings.StdGridLine);
				IniFile.WritePen(sw, "CorrelGridLine", m_settings.CorrelGridLine);
				IniFile.WritePen(sw, "CRMSDGridLine", m_settings.CRMSDGridLine);
				IniFile.WriteFont(sw, "NumberFont", m_settings.NumberFont);
				IniFile.WriteFont(sw, "TitleFont", m_settings.TitleFont);
				IniFile.WriteFont(sw, "CorrelFont", m_settings.CorrelFont);
				// Booleans are stored as 1 or 0.
				sw.WriteLine("ShowLabels={0}", m_settings.ShowLabels ? 1 : 0);
				sw.WriteLine("ShowLegend={0}", m_settings.ShowLegend ? 1 : 0);
				sw.WriteLine("StdTitle={0}", m_settings.StdTitle);
				sw.WriteLine("CorrelTitle={0}", m_settings.CorrelTitle);
			}
		}

		/// <summary>
		/// With readData false only the [Settings] section is applied; with true the stats are
		/// first created if needed, resized to Count and filled.
		/// </summary>
		public void LoadData(string fileName, bool readData)
		{
			using(EVRALIX.Common.SystemHelpers.IniFile inifile = new IniFile(fileName))
			{
				string secName = "";

				//read data
				if (readData == true)
				{
					secName = "TaylorDiagram";
					// A missing Count gives 0, so SetSize(0) leaves an empty set of statistics.
					int count = inifile.ReadInteger(secName, "Count", 0);

					if (m_stats == null)
					{
						m_stats = new EVRALIX.Common.Numerical.TaylorStats();
					}
					m_stats.SetSize(count);

					secName = "Series";
					for(int i=0; i<count; i++)
					{
						// A missing name falls back to "Series_N" with N 1-based, e.g. "Series_3"
						// for i = 2.
						m_stats.Name[i] = inifile.ReadString(secName, string.Format("{0}", i+1), string.Format("Series_{0}", i+1));
						// The file holds no symbols, so each point takes the next filled shape
						// (Circle to Pentagram) for the legend to tell the points apart.
						m_stats.Symbols[i] = new EVRALIX.Common.Geometry.SymbolObject((EVRALIX.Common.Geometry.SymbolStyle)(1 + i % 10), Color.Red);
					}

					secName = "Stats";
					for(int i=0; i<count; i++)
					{
						string[] s = inifile.ReadString(secName, string.Format("{0}", i+1), "").Split(','); 
						// Entries that are missing or have fewer than four comma-separated parts
						// are skipped, leaving that index as SetSize left it.
						if (s.Length < 4) { continue; }

						m_stats.Mean[i] = Utilities.ParseDblSafe(s[0]);
						m_stats.Stdev[i] = Utilities.ParseDblSafe(s[1]);
						m_stats.Correl[i] = Utilities.ParseDblSafe(s[2]);
						m_stats.CRMSD[i] = Utilities.ParseDblSafe(s[3]);
					}
				}

				secName = "Settings";
				if (m_settings == null)
				{
					m_settings = new EVRALIX.Common.Numerical.TaylorDiagramSettings();
				}
				// A missing interval key keeps the current value as the default.
				m_settings.StdInterval = inifile.ReadDouble(secName, "StdInterval", m_settings.StdInterval);
				m_settings.CRMSDInterval = inifile.ReadDouble(secName, "CRMSDInterval", m_settings.CRMSDInterval);

				// Missing pen keys pass null as the default to ReadPen.
				m_settings.AxisLine = inifile.ReadPen(secName, "AxisLine", null);
				m_settings.StdGridLine = inifile.ReadPen(secName, "StdGridLine", null);
				m_settings.CorrelGridLine = inifile.ReadPen(secName, "CorrelGridLine", null);
				m_settings.CRMSDGridLine = inifile.ReadPen(secName, "CRMSDGridLine", null);

				m_settings.NumberFont = inifile.ReadFont(secName, "NumberFont");
				m_settings.TitleFont = inifile.ReadFont(secName, "TitleFont");
				m_settings.CorrelFont = inifile.ReadFont(secName, "CorrelFont");

				m_settings.ShowLabels = inifile.ReadBoolean(secName, "ShowLabels", m_settings.ShowLabels);
				m_settings.ShowLegend = inifile.ReadBoolean(secName, "ShowLegend", m_settings.ShowLegend);
				// Titles fall back to fixed text, not to the current setting.
				m_settings.StdTitle = inifile.ReadString(secName, "StdTitle", "Standard Deviation");
				m_settings.CorrelTitle = inifile.ReadString(secName, "CorrelTitle", "Correlation Coefficient");
			}
		}

		/// <summary>
		/// Renders the diagram at the given size onto a white bitmap using high-quality rendering
		/// settings, then picks the format from the lower-cased extension. For example, "plot.TIF"
		/// saves as TIFF, and unknown extensions save as PNG.
		/// </summary>
		public void SaveImage(int width, int height, string fileName)
		{
			Rectangle rect = new Rectangle(0, 0, width, height);
			using(Bitmap img = new Bitmap(width, height))
			{
				using(Graphics g = System.Drawing.Graphics.FromImage(img))
				{
					g.SmoothingMode = SmoothingMode.HighQuality;
					g.InterpolationMode = InterpolationMode.HighQualityBicubic;
					g.PixelOffsetMode = PixelOffsetMode.HighQuality;
					g.CompositingQuality = CompositingQuality.HighQuality;

					// Clipping to the bitmap bounds keeps drawing inside the exported area.
					g.SetClip(rect);
					g.Clear(Color.White);

					EVRALIX.Common.Numerical.TaylorDiagram.DrawTaylorDiagram(g, rect, m_stats, m_settings);
				}

				string ext = System.IO.Path.GetExtension(fileName).ToLower();
				switch (ext)
				{
					case ".jpg":
					case ".jpeg":
						img.Save(fileName, System.Drawing.Imaging.ImageFormat.Jpeg);
						break;
					case ".gif":
						img.Save(fileName, System.Drawing.Imaging.ImageFormat.Gif);
						break;
					case ".tif":
					case ".tiff":
						img.Save(fileName, System.Drawing.Imaging.ImageFormat.Tiff);
						break;
					case ".bmp":
						img.Save(fileName, System.Drawing.Imaging.ImageFormat.Bmp);
						break;
					case ".png":
					default:
						img.Save(fileName, System.Drawing.Imaging.ImageFormat.Png);
						break;
				}
			}
		}

        /// <summary>
        /// Records the diagram into an EMF file that uses the panel's device context as reference.
        /// The HDC stays obtained until the metafile's Graphics and image are disposed, and only
        /// then is it released.
        /// </summary>
        public void SaveMetafile(int width, int height, string fileName)
        {
            Rectangle rect = new Rectangle(0, 0, width, height);
            using (Graphics tmpGr = panel1.CreateGraphics())
            {
                System.IntPtr hDC = tmpGr.GetHdc();

                // The metafile is written to fileName and is complete once img is disposed below.
                System.Drawing.Image img = new Metafile(fileName, hDC);
                Graphics g = System.Drawing.Graphics.FromImage(img);
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                g.CompositingQuality = CompositingQuality.HighQuality;

                EVRALIX.Common.Numerical.TaylorDiagram.DrawTaylorDiagram(g, rect, m_stats, m_settings);

                g.Dispose();
                img.Dispose();

                tmpGr.ReleaseHdc(hDC);
                tmpGr.Dispose();
            }

        }

        //-----------------------------------------------------------------------
        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases designer-created components only on an explicit dispose, then lets the base
            // form clean up.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTaylorDiagram));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnImportSeries = new System.Windows.Forms.ToolStripButton();
            this.btnImportData = new System.Windows.Forms.ToolStripButton();
            this.btnExportData = new System.Windows.Forms.ToolStripButton();
            this.btnExportImage = new System.Windows.Forms.ToolStripButton();
            this.btnSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnImportSeries,
            this.toolStripSeparator1,
            this.btnImportData,
            this.btnExportData,
            this.toolStripSeparator2,
            this.btnExportImage,
            this.toolStripSeparator3,
            this.btnSettings});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1150, 38);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 38);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 38);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 38);
            // 
            // statusStrip1
            // 
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip1.Location = new System.Drawing.Point(0, 762);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new System.Windows.Forms.Padding(1, 0, 16, 0);
            this.statusStrip1.Size = new System.Drawing.Size(1150, 22);
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 38);
            this.panel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1150, 724);
            this.panel1.TabIndex = 2;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            this.panel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            this.panel1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseMove);
            this.panel1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseUp);
            this.panel1.Resize += new System.EventHandler(this.panel1_Resize);
            // 
            // btnImportSeries
            // 
            this.btnImportSeries.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnImportSeries.Image = global::EVRALIX.EE.Properties.Resources._84;
            this.btnImportSeries.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnImportSeries.Name = "btnImportSeries";
            this.btnImportSeries.Size = new System.Drawing.Size(34, 33);
            this.btnImportSeries.Text = "Import data series";
            this.btnImportSeries.Click += new System.EventHandler(this.btnImportSeries_Click);
            // 
            // btnImportData
            // 
            this.btnImportData.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnImportData.Image = global::EVRALIX.EE.Properties.Resources._227;
            this.btnImportData.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnImportData.Name = "btnImportData";
            this.btnImportData.Size = new System.Drawing.Size(34, 33);
            this.btnImportData.Text = "Import Taylor statistics";
            this.btnImportData.Click += new System.EventHandler(this.btnImportData_Click);
            // 
            // btnExportData
            // 
            this.btnExportData.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnExportData.Image = global::EVRALIX.EE.Properties.Resources._312;
            this.btnExportData.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnExportData.Name = "btnExportData";
            this.btnExportData.Size = new System.Drawing.Size(34, 33);
            this.btnExportData.Text = "Export Taylor statistics";
            this.btnExportData.Click += new System.EventHandler(this.btnExportData_Click);
            // 
            // btnExportImage
            // 
            this.btnExportImage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnExportImage.Image = global::EVRALIX.EE.Properties.Resources._58;
            this.btnExportImage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnExportImage.Name = "btnExportImage";
            this.btnExportImage.Size = new System.Drawing.Size(34, 33);
            this.btnExportImage.Text = "Export Taylor diagram";
            this.btnExportImage.Click += new System.EventHandler(this.btnExportImage_Click);
            // 
            // btnSettings
            // 
            this.btnSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSettings.Image = global::EVRALIX.EE.Properties.Resources._63;
            this.btnSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.Size = new System.Drawing.Size(34, 33);
            this.btnSettings.Text = "Taylor diagram settings";
            this.btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
            // 
            // frmTaylorDiagram
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1150, 784);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.Name = "frmTaylorDiagram";
            this.Text = "Taylor Diagram";
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

	}

    //***********************************************************************
}
