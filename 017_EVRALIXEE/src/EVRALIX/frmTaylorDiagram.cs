/*
 * Form that draws a Taylor diagram on panel1 from a TaylorStats and a TaylorDiagramSettings held
 * in fields. Toolbar buttons pick a series through frmTaylorStats, read and write both objects as
 * an INI-style .taylor file, edit settings, and export the drawing as a raster image or an EMF
 * metafile. Painting and both exports call TaylorDiagram.DrawTaylorDiagram with the same stats and
 * settings, so an export matches the panel. Any change that affects the picture ends with
 * panel1.Invalidate so Paint redraws it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
using System.Runtime.InteropServices;
using EVRALIX.Common;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EE;
using EVRALIX.Common.Graphics;
using Sentry;

namespace EVRALIX
{
    public class frmTaylorDiagram : frmBase
    {
        /// <summary>
        /// Series list handed to frmTaylorStats; m_index holds the index that dialog returns and is
        /// passed back on its next opening.
        /// </summary>
        List<EVRALIX.Controls.ChartSeries> m_series = null;
        int m_index;
        /// <summary>
        /// While null, Paint draws nothing and data export does nothing.
        /// </summary>
        private TaylorStats m_stats;
        private TaylorDiagramSettings m_settings;
        /// <summary>
        /// Cached drawing area for Paint. It is set in the constructor and again on every panel
        /// resize.
        /// </summary>
        private Rectangle m_rect;

        /// <summary>
        /// Win32 GDI imports for copying an enhanced metafile to a file and releasing its handle.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern IntPtr CopyEnhMetaFile(IntPtr hemfSrc, string lpszFile);
        [DllImport("gdi32.dll")]
        private static extern int DeleteEnhMetaFile(IntPtr hemf);

        #region Properties

        public List<EVRALIX.Controls.ChartSeries> Series
        {
            get { return m_series; }
            set { m_series = value; }
        }

        public int Index
        {
            get { return m_index; }
            set { m_index = value; }
        }

        public TaylorStats Stats
        {
            get { return m_stats; }
            set { m_stats = value; }
        }

        public TaylorDiagramSettings Settings
        {
            get { return m_settings; }
            set { m_settings = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates default settings so that Paint, SaveData and LoadData can read m_settings before
        /// any file is loaded. It also hooks Load, so toolbar icon sizing runs once the form's font
        /// is known.
        /// </summary>
        public frmTaylorDiagram()
        {
            InitializeComponent();
            BindIcons();

            m_settings = new TaylorDiagramSettings();
            m_rect = panel1.ClientRectangle;

            this.Load += new EventHandler(this.frm_Load);
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so controls and default settings exist
        /// before stats and series are stored.
        /// </summary>
        public frmTaylorDiagram(TaylorStats stats, List<EVRALIX.Controls.ChartSeries> series) : this()
        {
            m_stats = stats;
            m_series = series;
        }

        private void BindIcons()
        {
            Icons.ApplyDialogIcon(this);

            Icons.Bind(this, (btnImportSeries, "database"),
                            (btnImportData, "import-data"),
                            (btnExportData, "export"),
                            (btnExportImage, "export-image"),
                            (btnSettings, "settings"));
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sizes toolbar images from the font: for example, FontHeight 20 with a vertical margin of
        /// 2 gives 38-pixel square images, and the strip height adds the top and bottom margins
        /// back. Failures are reported through Sentry and are not shown to the user.
        /// </summary>
        public void AddControls()
        {
            try
            {
                this.CreateGraphics();
                int size = this.FontHeight * 2 - toolStrip1.Margin.Vertical;
                toolStrip1.ImageScalingSize = new Size(size, size);
                Icons.Refresh(this);
                this.toolStrip1.Height = size + toolStrip1.Margin.Top + toolStrip1.Margin.Bottom;
                toolStrip1.AutoSize = true;
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
            }
        }

        private void frm_Load(object sender, EventArgs e)
        {
            AddControls();
        }

        /// <summary>
        /// Paint draws into the cached m_rect, so it must be refreshed here before the redraw is
        /// requested.
        /// </summary>
        private void panel1_Resize(object sender, EventArgs e)
        {
            m_rect = panel1.ClientRectangle;
            panel1.Invalidate();
        }

        private void panel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (m_stats == null)
                return;

            TaylorDiagram.DrawTaylorDiagram(e.Graphics, m_rect, m_stats, m_settings);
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

        #endregion

        #region Import and Export

        /// <summary>
        /// Only an OK result adopts the dialog's index and redraws. Cancel keeps the previous
        /// index.
        /// </summary>
        private void btnImportSeries_Click(object sender, EventArgs e)
        {
            frmTaylorStats frmTs = new frmTaylorStats(m_stats, m_series, m_index);
            Utilities.SetControlCenter((Form)this, (Form)frmTs);
            if (frmTs.ShowDialog() == DialogResult.OK)
            {
                m_index = frmTs.Index;
                panel1.Invalidate();
            }
        }

        private void btnImportData_Click(object sender, EventArgs e)
        {
            // Create an instance of the OpenFileDialog class
            OpenFileDialog openFileDialog1 = new OpenFileDialog();

            //Set openFileDialog1 properties
            openFileDialog1.Filter = "Taylor Diagram|*.taylor|All files|*.*";

            //Show the dialog
            if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // readData true replaces the statistics as well as the settings.
                LoadData(openFileDialog1.FileName, true);
                panel1.Invalidate();
            }
        }

        private void btnExportData_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "Taylor Diagram|*.taylor|All files|*.*";
            // The save dialog opens only when statistics exist, because SaveData dereferences
            // m_stats.
            if (m_stats != null && saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                SaveData(saveFileDialog1.FileName);
            }
        }

        /// <summary>
        /// Exports at the panel's current client size. A .emf extension, matched
        /// case-insensitively, selects vector output; any other name goes to SaveImage, which picks
        /// the raster format.
        /// </summary>
        private void btnExportImage_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "Raster images (*.png,*.jpg)|*.png;*.jpg|Vector images (*.emf)|*.emf|All files|*.*";
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                int width = panel1.ClientSize.Width;
                int height = panel1.ClientSize.Height;

                if (Path.GetExtension(saveFileDialog1.FileName).ToLower() == ".emf")
                {
                    SaveMetafile(width, height, saveFileDialog1.FileName);
                }
                else
                {
                    SaveImage(width, height, saveFileDialog1.FileName);
                }
            }
        }

        private void btnSettings_Click(object sender, EventArgs e)
        {
            // The dialog gets the live settings object. Only an OK result triggers a redraw.
            frmTaylorSettings frm = new frmTaylorSettings(m_settings);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                panel1.Invalidate();
            }
        }

        #endregion

        #region Save and Load Data

        /// <summary>
        /// Writes four sections: [TaylorDiagram] with Count, [Series] with 1-based names, [Stats]
        /// with mean, stdev, correl and CRMSD per series, and [Settings]. LoadData reads this same
        /// layout back, so key names must stay in step with it. Requires m_stats to be non-null.
        /// </summary>
        public void SaveData(string fileName)
        {
            using (StreamWriter writer = new StreamWriter(fileName))
            {
                writer.WriteLine("[TaylorDiagram]");
                writer.WriteLine("Count={0}", m_stats.Count);

                writer.WriteLine();
                writer.WriteLine("[Series]");
                for (int i = 0; i < m_stats.Count; i++)
                {
                    writer.WriteLine("{0}={1}", i + 1, m_stats.Name[i]);
                }

                writer.WriteLine();
                writer.WriteLine("[Stats]");
                for (int i = 0; i < m_stats.Count; i++)
                {
                    // Invariant culture keeps '.' as the decimal mark, so the commas stay
                    // unambiguous for LoadData's split. For example, series 2 is written as
                    // "2=0.5,1.2,0.9,0.3".
                    writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}={1},{2},{3},{4}", i + 1, m_stats.Mean[i], m_stats.Stdev[i], m_stats.Correl[i], m_stats.CRMSD[i]));
                }

                writer.WriteLine();
                writer.WriteLine("[Settings]");
                writer.WriteLine("StdInterval={0}", m_settings.StdInterval);
                writer.WriteLine("CRMSDInterval={0}", m_settings.CRMSDInterval);

                writer.WritePen("AxisLine", m_settings.AxisLine);
                writer.WritePen("StdGridLine", m_settings.StdGridLine);
                writer.WritePen("CorrelGridLine", m_settings.CorrelGridLine);
                writer.WritePen("CRMSDGridLine", m_settings.CRMSDGridLine);
                writer.WriteFont("NumberFont", m_settings.NumberFont);
                writer.WriteFont("TitleFont", m_settings.TitleFont);
                writer.WriteFont("CorrelFont", m_settings.CorrelFont);
                writer.WriteLine("ShowLabels={0}", m_settings.ShowLabels ? 1 : 0);
                writer.WriteLine("ShowLegend={0}", m_settings.ShowLegend ? 1 : 0);
                writer.WriteLine("StdTitle={0}", m_settings.StdTitle);
                writer.WriteLine("CorrelTitle={0}", m_settings.CorrelTitle);
            }
        }

        /// <summary>
        /// With readData false, only the [Settings] section is applied. Otherwise the existing
        /// m_stats is reused and resized to Count, and a missing file or key gives Count 0. The
        /// IniFile is disposed in finally even when reading throws.
        /// </summary>
        public void LoadData(string fileName, bool readData)
        {
            IniFile ini = new IniFile(fileName);
            try
            {
                string section;
                if (readData)
                {
                    section = "TaylorDiagram";
                    int count = ini.ReadInteger(section, "Count", 0);
                    m_stats = m_stats ?? new TaylorStats();
                    m_stats.SetSize(count);

                    section = "Series";
                    for (int i = 0; i < count; i++)
                        m_stats.Name[i] = ini.ReadString(section, string.Format("{0}", i + 1), string.Format("Series_{0}", i + 1));

                    string[] s;
                    section = "Stats";
                    for (int i = 0; i < count; i++)
                    {
                        // A line with fewer than four comma fields is skipped, leaving that entry
                        // as SetSize left it. Unparseable fields become 0.0.
                        s = ini.ReadString(section, string.Format("{0}", i + 1), "").Split(",");
                        if (s.Length > 3)
                        {
                            m_stats.Mean[i] = Parse.ParseDblSafe(s[0], 0.0);
                            m_stats.Stdev[i] = Parse.ParseDblSafe(s[1], 0.0);
                            m_stats.Correl[i] = Parse.ParseDblSafe(s[2], 0.0);
                            m_stats.CRMSD[i] = Parse.ParseDblSafe(s[3], 0.0);
                        }
                    }
                }

                section = "Settings";
                m_settings = m_settings ?? new TaylorDiagramSettings();
                // Intervals and the two flags default to their current values when absent.
                m_settings.StdInterval = ini.ReadDouble(section, "StdInterval", m_settings.StdInterval);
                m_settings.CRMSDInterval = ini.ReadDouble(section, "CRMSDInterval", m_settings.CRMSDInterval);

                // Absent pens become null rather than keeping the current pen.
                m_settings.AxisLine = ini.ReadPen(section, "AxisLine", null);
                m_settings.StdGridLine = ini.ReadPen(section, "StdGridLine", null);
                m_settings.CorrelGridLine = ini.ReadPen(section, "CorrelGridLine", null);
                m_settings.CRMSDGridLine = ini.ReadPen(section, "CRMSDGridLine", null);
                m_settings.NumberFont = ini.ReadFont(section, "NumberFont");
                m_settings.TitleFont = ini.ReadFont(section, "TitleFont");
                m_settings.CorrelFont = ini.ReadFont(section, "CorrelFont");
                m_settings.ShowLabels = ini.ReadBoolean(section, "ShowLabels", m_settings.ShowLabels);
                m_settings.ShowLegend = ini.ReadBoolean(section, "ShowLegend", m_settings.ShowLegend);
                m_settings.StdTitle = ini.ReadString(section, "StdTitle", "Standard Deviation");
                m_settings.CorrelTitle = ini.ReadString(section, "CorrelTitle", "Correlation Coefficient");
            }
            finally
            {
                ini?.Dispose();
            }
        }

        #endregion

        #region Render

        /// <summary>
        /// Renders into an off-screen bitmap of the given size, clipped to it on a white
        /// background, using high-quality smoothing.
        /// </summary>
        public void SaveImage(int width, int height, string fileName)
        {
            Rectangle bounds = new Rectangle(0, 0, width, height);
            using (Bitmap bmp = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                    g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;

                    g.SetClip(bounds);
                    g.Clear(Color.White);

                    TaylorDiagram.DrawTaylorDiagram(g, bounds, m_stats, m_settings);
                }

                // The format follows the extension: .jpg/.jpeg gives JPEG, .gif gives GIF,
                // .tif/.tiff gives TIFF and .bmp gives BMP. Anything else, including .png or an
                // unknown extension such as .webp, is saved as PNG data.
                string extension = Path.GetExtension(fileName).ToLower();
                switch (extension)
                {
                    case ".jpg":
                    case ".jpeg": bmp.Save(fileName, System.Drawing.Imaging.ImageFormat.Jpeg); break;
                    case ".gif": bmp.Save(fileName, System.Drawing.Imaging.ImageFormat.Gif); break;
                    case ".tif":
                    case ".tiff": bmp.Save(fileName, System.Drawing.Imaging.ImageFormat.Tiff); break;
                    case ".bmp": bmp.Save(fileName, System.Drawing.Imaging.ImageFormat.Bmp); break;
                    default: bmp.Save(fileName, System.Drawing.Imaging.ImageFormat.Png); break;
                }
            }
        }

        /// <summary>
        /// Records the drawing into a metafile at fileName, using the panel's device context as the
        /// reference. No background is cleared, unlike SaveImage.
        /// </summary>
        public void SaveMetafile(int width, int height, string fileName)
        {
            Rectangle bounds = new Rectangle(0, 0, width, height);
            using (Graphics g1 = panel1.CreateGraphics())
            {
                IntPtr hDC = g1.GetHdc();
                // The panel's HDC must stay acquired while the metafile exists, so it is released
                // only after the recording Graphics and the metafile are disposed.
                System.Drawing.Image bmp = (System.Drawing.Image)new System.Drawing.Imaging.Metafile(fileName, hDC);
                Graphics g = Graphics.FromImage(bmp);
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;

                TaylorDiagram.DrawTaylorDiagram(g, bounds, m_stats, m_settings);

                g.Dispose();
                bmp.Dispose();
                g1.ReleaseHdc(hDC);
                g1.Dispose();
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires the toolbar buttons and the panel's paint, mouse and resize events. panel1 is
        /// added before the two strips, so WinForms docks the strips first and the fill panel takes
        /// only the space between them.
        /// </summary>
        private void InitializeComponent()
        {
            toolStrip1 = new ToolStrip();
            btnImportSeries = new ToolStripButton();
            toolStripSeparator1 = new ToolStripSeparator();
            btnImportData = new ToolStripButton();
            btnExportData = new ToolStripButton();
            toolStripSeparator2 = new ToolStripSeparator();
            btnExportImage = new ToolStripButton();
            toolStripSeparator3 = new ToolStripSeparator();
            btnSettings = new ToolStripButton();
            statusStrip1 = new StatusStrip();
            panel1 = new Panel();
            toolStrip1.SuspendLayout();
            this.SuspendLayout();

            toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { btnImportSeries, toolStripSeparator1, btnImportData, btnExportData, toolStripSeparator2, btnExportImage, toolStripSeparator3, btnSettings });
            toolStrip1.Location = new Point(0, 0);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.Size = new Size(1150, 38);
            toolStrip1.TabIndex = 0;
            toolStrip1.Text = "toolStrip1";
            
            btnImportSeries.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnImportSeries.ImageTransparentColor = Color.Magenta;
            btnImportSeries.Name = "btnImportSeries";
            btnImportSeries.Size = new Size(34, 33);
            btnImportSeries.Text = "Import data series";
            btnImportSeries.Click += new EventHandler(btnImportSeries_Click);

            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(6, 38);

            btnImportData.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnImportData.ImageTransparentColor = Color.Magenta;
            btnImportData.Name = "btnImportData";
            btnImportData.Size = new Size(34, 33);
            btnImportData.Text = "Import Taylor statistics";
            btnImportData.Click += new EventHandler(btnImportData_Click);
            
            btnExportData.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnExportData.ImageTransparentColor = Color.Magenta;
            btnExportData.Name = "btnExportData";
            btnExportData.Size = new Size(34, 33);
            btnExportData.Text = "Export Taylor statistics";
            btnExportData.Click += new EventHandler(btnExportData_Click);

            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new Size(6, 38);
            
            btnExportImage.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnExportImage.ImageTransparentColor = Color.Magenta;
            btnExportImage.Name = "btnExportImage";
            btnExportImage.Size = new Size(34, 33);
            btnExportImage.Text = "Export Taylor diagram";
            btnExportImage.Click += new EventHandler(btnExportImage_Click);
            
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new Size(6, 38);

            btnSettings.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnSettings.ImageTransparentColor = Color.Magenta;
            btnSettings.Name = "btnSettings";
            btnSettings.Size = new Size(34, 33);
            btnSettings.Text = "Taylor diagram settings";
            btnSettings.Click += new EventHandler(btnSettings_Click);
            
            statusStrip1.ImageScalingSize = new Size(20, 20);
            statusStrip1.Location = new Point(0, 762);
            statusStrip1.Name = "statusStrip1";
            statusStrip1.Padding = new Padding(1, 0, 16, 0);
            statusStrip1.Size = new Size(1150, 22);
            statusStrip1.TabIndex = 1;
            statusStrip1.Text = "statusStrip1";
            
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(0, 38);
            panel1.Margin = new Padding(3, 4, 3, 4);
            panel1.Name = "panel1";
            panel1.Size = new Size(1150, 724);
            panel1.TabIndex = 2;
            panel1.Paint += new PaintEventHandler(panel1_Paint);
            panel1.MouseDown += new MouseEventHandler(panel1_MouseDown);
            panel1.MouseMove += new MouseEventHandler(panel1_MouseMove);
            panel1.MouseUp += new MouseEventHandler(panel1_MouseUp);
            panel1.Resize += new EventHandler(panel1_Resize);

            AutoScaleDimensions = new SizeF(9F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1150, 784);
            Controls.Add(panel1);
            Controls.Add(statusStrip1);
            Controls.Add(toolStrip1);
            Margin = new Padding(4, 6, 4, 6);
            Name = "frmTaylorDiagram";
            Text = "Taylor Diagram";
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        private IContainer components;
        private ToolStrip toolStrip1;
        private ToolStripButton btnImportSeries;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton btnImportData;
        private ToolStripButton btnExportData;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton btnExportImage;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton btnSettings;
        private StatusStrip statusStrip1;
        /// <summary>
        /// Drawing surface: its client rectangle becomes m_rect, and its client size sets the
        /// export dimensions.
        /// </summary>
        private Panel panel1;
    }
}
