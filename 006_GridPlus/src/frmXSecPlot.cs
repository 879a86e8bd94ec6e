/*
 * Plots elevation profiles of one or more 3D polylines against cumulative horizontal distance,
 * with distances measured after projecting points to UTM metres. The constructor stores the layer
 * and sections, then SetupPlot_Evralix builds one chart series per usable section and sets the
 * elevation range from the Z extent shared in minZ and maxZ through GetNiceRoundNumbers. The
 * toolbar handlers re-walk the sections to write a text file, copy the plotted series to the
 * clipboard, or draw the chart into a metafile saved as EMF or PNG. Mouse movement over the chart
 * shows data coordinates in the status bar.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EVRALIX;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.Controls;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Controls;
using EFDC;
using MongoDB.Bson;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using Sentry;

using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Linq;
using DataPoint = EVRALIX.DataPoint;
using System.Security;


namespace GridPlus;

public partial class frmXSecPlot : System.Windows.Forms.Form
{
    /// <summary>
    /// Only whether its CoordSys is null is read; a null system makes section coordinates count as
    /// raw planar values instead of WGS84 geographic.
    /// </summary>
    private EVRALIX.Common.ViewLayers.Layer _layer;
    /// <summary>
    /// Sections to plot; entries that are null, have no points or have fewer than two points are
    /// skipped both when plotting and when exporting.
    /// </summary>
    private EVRALIX.Common.Geometry.Polyline3D[] m_xsec;
    /// <summary>
    /// Set to the first section's UTM zone by SetupPlot_Evralix, but btnSave_Click replaces it for
    /// each exported section, so after a save it holds the last exported section's transformation.
    /// </summary>
    private ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation _trans;
    private EVRALIX.Common.Geometry.Point3D _pt;
    /// <summary>
    /// Lowest and highest Z across every plotted section, used to set the elevation axis range.
    /// </summary>
    private double minZ;
    private double maxZ;
    protected bool MouseDown;

    /// <summary>
    /// InitializeComponent must run before SetupPlot_Evralix, because the setup replaces axes and
    /// adds series on the designer-created chart.
    /// </summary>
    public frmXSecPlot(EVRALIX.Common.ViewLayers.Layer layer, EVRALIX.Common.Geometry.Polyline3D[] xsec, Point3D pt)
    {
        InitializeComponent();

        _layer = layer;
        m_xsec = xsec;
        _pt = pt;

        SetupPlot_Evralix();

        System.Drawing.Graphics game = this.evralixChart1.CreateGraphics();
        float w = evralixChart1.cWidth;
        float h = evralixChart1.cHeight;

        //Number of pixels to account for margins on either side
        float marginLeft = 4 + (evralixChart1.LeftAxis.Visible ? evralixChart1.LeftAxis.Width : 20);
        // Top margin adds padding, the title heights and the top axis height; hidden titles or
        // axes are replaced by small fixed pixel gaps, and the right and bottom values are edges
        // measured from the chart's full cWidth and cHeight.
        float marginTop = 4 + (evralixChart1.MainTitle.Visible ? evralixChart1.MainTitle.TextHeight : 4) + (evralixChart1.SubTitle.Visible ? 4 + evralixChart1.SubTitle.TextHeight : 4) + 4 + (evralixChart1.TopAxis.Visible ? evralixChart1.TopAxis.Height : 10);
        float marginRight = w - 4 - (evralixChart1.RightAxis.Visible ? evralixChart1.RightAxis.Width : 20);
        float marginBottom = h - 4 - (evralixChart1.BottomAxis.Visible ? evralixChart1.BottomAxis.Height : 20);

        RectangleF PlotRectangle = new RectangleF(marginLeft, marginTop, marginRight - marginLeft, marginBottom - marginTop);

        // Each chart comment is placed 50 pixels inside the top-left corner of the computed plot
        // area.
        foreach (EVRALIX.Comments comm in evralixChart1.Comments)
        {
            comm.Location = new PointF(marginLeft + 50, marginTop + 50);
        }
        evralixChart1.Legend.AddToParent(this.evralixChart1, true);
        this.evralixChart1.Invalidate();
    }

    void SetupPlot_Evralix()
    {
        // With no sections the chart keeps its designer state and no axes are replaced.
        if (m_xsec == null || m_xsec.Length == 0) return;

        double x1 = 0, y1 = 0, x2 = 0, y2 = 0, dx = 0, dy = 0, dist = 0;
        Point3D pt;
        GeographicCoordinateSystem gcs = GeographicCoordinateSystem.WGS84;
        // The sections are in WGS84 geographic, as asked of the layers; a layer with no system
        // gives its own coordinates, which are measured as they are.
        CoordinateSystem cs = _layer != null && _layer.CoordSys == null ? null : gcs;
        // The UTM zone comes from the first section, not from each section. All sections are
        // therefore projected into that single zone so their distances stay comparable.
        Point3D ctr = m_xsec[0].Centroid;
        // Math.Abs drops any sign from the zone, and the hemisphere comes from the centroid Y
        // instead; a centroid exactly at Y = 0 gets the southern projection.
        int zone = Math.Abs(Cartography.GetZone(ctr.X, ctr.Y));
        ProjectedCoordinateSystem pcs = ProjectedCoordinateSystem.WGS84_UTM(zone, ctr.Y > 0);
        this._trans = Cartography.GetCoordTrans(cs, pcs);

        // Starting with no series is also what lets the Count == 0 test below recognise the first
        // plotted section.
        evralixChart1.ChartSeries.Clear();

        // get sections data;  then set up chart X axis list; X axis is station in meters. The sections data must use same X for plotting

        int n = this.m_xsec.Length;

        // Both axes are replaced with new metre-based axes before any series is built, so the
        // series below bind to these instances through XAxis and YAxis.
        this.evralixChart1.BottomAxis = new EVRALIX.ChartAxis(this.evralixChart1, DockStyle.Bottom, true, "Distance", new Units[] { new UnitLengthMeter(), new UnitLengthMeter() });
        this.evralixChart1.LeftAxis = new EVRALIX.ChartAxis(this.evralixChart1, DockStyle.Left, true, "Elevation", new Units[] { new UnitLengthMeter(), new UnitLengthMeter() });

        EVRALIX.ChartAxis xa = evralixChart1.BottomAxis;
        EVRALIX.ChartAxis ya = evralixChart1.LeftAxis;
        // Ticks are set by hand: automatic major and minor intervals are off and minor ticks are
        // hidden.
        xa.TickLength = 6f; ya.TickLength = 6f;
        xa.AutoMajor = false; xa.AutoMinor = false;
        ya.AutoMajor = false; ya.AutoMinor = false;
        xa.MinorInterval = 0; ya.MinorInterval = 0;
        xa.ShowMinor = false; ya.ShowMinor = false;


        // Write lines with known Xs
        for (int i = 0; i < n; i++)
        {
            if (m_xsec[i] != null && m_xsec[i].Points != null && m_xsec[i].PointCount >= 2)
            {

                EVRALIX.Controls.ChartSeries s = new EVRALIX.Controls.ChartSeries(this.evralixChart1);
                s.Title = m_xsec[i].Name;
                s.LineStyle.Width = 2f;

                pt = m_xsec[i].Centroid;
                dist = 0;

                pt = m_xsec[i].Points[0];
                x1 = pt.X;
                y1 = pt.Y;
                // Only points valid for the coordinate system are projected; otherwise the raw X
                // and Y are used as metres, so mixed sections still give a distance.
                if (Cartography.IsCoordinatesValid(pt.X, pt.Y, cs))
                {
                    (x1, y1) = EVRALIX.Cartography.Transform(_trans, pt.X, pt.Y);
                }

                // The first point always sits at distance 0.
                s.Add(dist, pt.Z);
                // These are reset before the first plotted series and widened by every point of
                // every series. A NaN Z leaves them as they are.
                if (this.evralixChart1.ChartSeries.Count == 0)
                {
                    this.minZ = double.MaxValue;
                    this.maxZ = double.MinValue;
                }

                // Comparisons with NaN are false, so the unchecked updates in the inner loop also
                // leave the range unchanged for a NaN Z.
                if (!double.IsNaN(pt.Z))
                {
                    if (minZ > pt.Z) minZ = pt.Z;
                    if (maxZ < pt.Z) maxZ = pt.Z;
                }

                // Distance is cumulative chord length in projected metres; for example, projected
                // points (0,0), (3,4), (6,8) plot at distances 0, 5 and 10.
                for (int j = 1; j < m_xsec[i].PointCount; j++)
                {
                    pt = m_xsec[i].Points[j];
                    x2 = pt.X;
                    y2 = pt.Y;
                    if (EVRALIX.Cartography.IsCoordinatesValid(pt.X, pt.Y, cs))
                    {
                        (x2, y2) = EVRALIX.Cartography.Transform(_trans, pt.X, pt.Y);
                    }

                    dx = x2 - x1;
                    dy = y2 - y1;
                    dist += Math.Sqrt(dx * dx + dy * dy);
                    s.Add(dist, pt.Z);

                    if (minZ > pt.Z) minZ = pt.Z;
                    if (maxZ < pt.Z) maxZ = pt.Z;

                    // The current point becomes the start of the next segment.
                    x1 = x2;
                    y1 = y2;
                }

                ya.AutoScale = false;
                // Major interval is this series' Z span divided by the tick length of 6; each
                // series overwrites it, so the last plotted section decides. A span of 100 to 130
                // gives 5.
                ya.MajorInterval = (s.Ymax - s.Ymin) / ya.TickLength;

                xa.AutoPrecision = false; xa.Format = "F1";
                s.XAxis = xa;
                s.YAxis = ya;

                this.evralixChart1.Add(s);
            }
        }

        // X axes and Y axes
        var xAxis = this.evralixChart1.BottomAxis;
        xAxis.Title.Text = "Distance";
        xAxis.Format = "{0:F1}";
        // Distance always starts at zero on the axis.
        xAxis.MinVal = 0;

        var yAxis = this.evralixChart1.LeftAxis;
        yAxis.Title.Text = "Elevation";
        yAxis.Format = "{0:F2}";

        evralixChart1.ShowGrid = true;
        evralixChart1.Legend.Visible = false;
        // A single section is titled with its own name.
        evralixChart1.MainTitle.Text = n == 1 ? m_xsec[0].Name : "Cross-section Profiles";
        evralixChart1.SubTitle.Visible = false;

        // The nice-number range is applied only when the plotted series had distinct Z values.
        // minZ and maxZ span every section, so the range covers all of them.
        if (minZ < maxZ)
        {
            double ticks = 0, minInt = 0;
            double zmin = minZ, zmax = maxZ;
            // Only the rounded bounds are used; the interval outputs are discarded. For minZ 12.3
            // and maxZ 47.9 the axis becomes 10 to 50.
            GetNiceRoundNumbers(ref zmin, ref zmax, ref ticks, ref minInt);
            yAxis.MinVal = zmin;
            yAxis.MaxVal = zmax;
        }
    }

    private void frmXSecPlot_Load(object sender, EventArgs e)
    {
        // Toolbar sizing is done on Load, once the form font is settled.
        AddControls();
    }

    public void AddControls()
    {
        try
        {
            Graphics g = this.CreateGraphics();
            // Toolbar icons follow 1.5 times the font height, less the vertical margin; a font
            // height of 15 gives 22 before the margin is removed.
            int w = (int)(this.FontHeight * 1.5) - toolStrip1.Margin.Vertical;
            toolStrip1.ImageScalingSize = new Size(w, w);
            toolStrip1.Height = w + toolStrip1.Margin.Top + toolStrip1.Margin.Bottom;
            toolStrip1.AutoSize = true;
        }
        catch (Exception ex)
        {
            // Sizing failures are only reported to Sentry; the form still opens.
            SentrySdk.CaptureException(ex);
        }
    }

    private void chart1_MouseDown(object sender, MouseEventArgs e)
    {
    }

    private void chart1_MouseMove(object sender, MouseEventArgs e)
    {
    }

    private void btnSave_Click(object sender, EventArgs e)
    {
        // Nothing is offered for saving when no section was plotted.
        if (this.evralixChart1.ChartSeries.Count == 0) return;
        double x, y, x2=0, y2=0;
        double dx, dy, dist = 0;

        SaveFileDialog dlg = new SaveFileDialog();
        dlg.Filter = "Text files|*.txt;*.dat|All files|*.*";
        dlg.DefaultExt = ".txt";
        if (dlg.ShowDialog(this) == DialogResult.OK)
        {

            GeographicCoordinateSystem gcs = GeographicCoordinateSystem.WGS84;
            CoordinateTransformationFactory tfac = new CoordinateTransformationFactory();

            using (StreamWriter sw = new StreamWriter(dlg.FileName))
            {
                for (int i = 0; i < m_xsec.Length; i++)
                {
                    if (m_xsec[i] != null && m_xsec[i].Points != null && m_xsec[i].PointCount >= 2)
                    {
                        int n = m_xsec[i].PointCount;
                        // Each section block has a column header, the section name, then the point
                        // count and a literal 4 matching the four columns.
                        sw.WriteLine("* X(m)\tY(m)\tZ(m)\tL(m)");
                        sw.WriteLine(m_xsec[i].Name);
                        sw.WriteLine("{0}\t4",  n, 2);
                        dist = 0;

                        Point3D pt0 = m_xsec[i].Centroid;
                        // Unlike the chart, this export projects each section into the UTM zone of
                        // its own centroid; like it, the input is WGS84 geographic unless the layer has no system.
                        int zone = Math.Abs(Cartography.GetZone(pt0.X, pt0.Y));
                        ProjectedCoordinateSystem pcs = ProjectedCoordinateSystem.WGS84_UTM(zone, pt0.Y > 0);
                        // This overwrites the shared _trans field with the current section's
                        // transformation.
                        this._trans = Cartography.GetCoordTrans(_layer != null && _layer.CoordSys == null ? null : gcs, pcs);
                        pt0 = m_xsec[i].Points[0];
                        (x, y) = EVRALIX.Cartography.Transform(_trans, pt0.X, pt0.Y);

                        // Values are tab separated with three decimals, for example 500000.000,
                        // 4649776.225, 12.500, 0.000.
                        sw.WriteLine("{0:F3}\t{1:F3}\t{2:F3}\t{3:F3}", x, y, pt0.Z, dist);
                        for (int j = 1; j < m_xsec[i].PointCount; j++)
                        {
                            pt0 = m_xsec[i].Points[j];
                            (x2, y2) = EVRALIX.Cartography.Transform(_trans, pt0.X, pt0.Y);
                            dx = x2 - x;
                            dy = y2 - y;
                            // Distance accumulates exactly as in the plot, from the previous
                            // projected point.
                            dist += Math.Sqrt(dx * dx + dy * dy);

                            sw.WriteLine("{0:F3}\t{1:F3}\t{2:F3}\t{3:F3}", x2, y2, pt0.Z, dist);

                            x = x2;
                            y = y2;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The text comes from the plotted series, not the sections, so it holds what is on the chart:
    /// a title line per series, then distance and elevation pairs.
    /// </summary>
    private void btnCopy_Click(object sender, EventArgs e)
    {
        string txt = "";

        // Loop through the series of the chart
        for (int i = 0; i < this.evralixChart1.ChartSeries.Count; i++)
        {
            ChartSeries s = this.evralixChart1.ChartSeries[i];
            txt += s.Title + "\r\n";

            // Loop through all of the points in the series and add to the list
            foreach (DataPoint p in s.Points)
            {
                // Values[0] is the Z passed to s.Add during setup.
                txt += string.Format("{0:F2}\t{1:F3}\r\n", p.X, p.Values[0]);
            }
        }

        // Clipboard format "Text" places plain text on the clipboard.
        Clipboard.SetData("Text", txt);

        EVRALIX.Common.SystemHelpers.DialogService.Show("Data has been copied to clipboard.");
    }

    private void btnExport_Click(object sender, EventArgs e)
    {
        Savetographicfile();
    }

    /// <summary>
    /// The chart is drawn at its cWidth by cHeight size rather than the window size, so the image
    /// does not depend on how the form is sized.
    /// </summary>
    void Savetographicfile()
    {
        // Writes out an image to file.
        // Only image is written not the menus toolbars etc, not like screenshot
        try
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "Window Metafiles (*.emf)|*.emf|PNG Images (*.png)|*.png|JPEG Images (*.jpg)|*.jpg;*.jpeg|TIFF Images (*.tif)|*.tif;*.tiff|GIF Images (*.gif)|*.gif|Bitmap Images (*.bmp)|*.bmp|All Files (*.*)|*.*";
            sfd.Title = "Export to image";
            // The dialog opens in the stored working folder, and the chosen folder is stored back
            // after a confirmed choice.
            sfd.InitialDirectory = FolderSettings.GetWorkingFolder();
            sfd.FileName = this.evralixChart1.Name;

            DialogResult result = sfd.ShowDialog(this);

            if (result == DialogResult.OK && sfd.FileName != "")
            {
                // Save folder that we are getting the file from
                FolderSettings.SetWorkingFolder(Path.GetDirectoryName(sfd.FileName));

                try
                {
                    Graphics g = this.CreateGraphics();
                    IntPtr hd = g.GetHdc();
                    // The metafile is recorded against the screen device context, which is
                    // released as soon as the metafile exists.
                    Metafile mf = new Metafile(sfd.FileName, hd);
                    g.ReleaseHdc(hd);
                    g.Dispose();

                    // For high quality enhanced meta files the key
                    // is to draw the graphic at the resolution of the screen
                    // and with the highest resolution compostitng etc.
                    g = Graphics.FromImage(mf);

                    int w = this.evralixChart1.cWidth;
                    int h = this.evralixChart1.cHeight;

                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                    g.CompositingQuality = CompositingQuality.HighQuality;

                    var metafHeder = mf.GetMetafileHeader();
                    // Scaling by metafile DPI over graphics DPI makes the chart's pixel
                    // coordinates land at screen resolution inside the metafile.
                    g.ScaleTransform(metafHeder.DpiX / g.DpiX, metafHeder.DpiY / g.DpiY);

                    g.PageUnit = GraphicsUnit.Pixel;
                    g.SetClip(new RectangleF(0, 0, w, h));

                    g.Clear(Color.White);

                    RectangleF r = new RectangleF(0, 0, w, h);

                    this.evralixChart1.Draw(g, r, true, false);
                    // The drawing Graphics must be released before the metafile handle is taken
                    // below.
                    g.Dispose();

                    string fileExt = Path.GetExtension(sfd.FileName).ToLower();
                    // A file name without an extension is treated as EMF.
                    if (fileExt == "") fileExt = ".emf";
                    if (fileExt == ".emf")
                    {
                        IntPtr mfhd = mf.GetHenhmetafile();
                        // The enhanced metafile handle is copied to the chosen path, then the
                        // handle is deleted.
                        MetaFileImage.CopyEnhMetaFile(mfhd, sfd.FileName);
                        MetaFileImage.DeleteEnhMetaFile(mfhd);
                    }
                    if (fileExt == ".png")
                    {
                        // PNG output is encoded from the recorded metafile.
                        mf.Save(sfd.FileName, ImageFormat.Png);
                    }
                }
                catch (Exception ex)
                {
                    // Drawing or writing errors are shown as plain messages; the outer catch
                    // reports dialog or folder errors with an error icon.
                    EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message);
                }
                // The chart is redrawn after every confirmed export, whether it succeeded or not.
                this.evralixChart1.Invalidate();
            }
        }
        catch (Exception ex)
        {
            EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Rounds a range outward to multiples of a chosen interval. The span is scaled to a mantissa
    /// between 1 and 10; the first n1 threshold at or above it picks the major interval from n2 and
    /// the minor one from m2, each times the power of ten.
    /// </summary>
    void GetNiceRoundNumbers(ref double minValue, ref double maxValue, ref double interval, ref double intMinor)
    {
        double[] n1 = { 1, 1.2, 1.4, 1.6, 1.8, 2, 2.5, 3, 4, 5, 6, 8, 10 };
        double[] n2 = { 0.2, 0.2, 0.2, 0.2, 0.2, 0.5, 0.5, 0.5, 0.5, 1, 1, 2, 2 };
        double[] m2 = { 5e-2, 5e-2, 5e-2, 5e-2, 5e-2, 1e-1, 1e-1, 1e-1, 1e-1, 2e-1, 2e-1, 5e-1, 5e-1 };
        double mi = Math.Min(minValue, maxValue);
        double ma = Math.Max(minValue, maxValue);
        double a = ma - mi;
        // A zero span is widened to reach 0: 7 to 7 becomes 0 to 7 and -3 to -3 becomes -3 to 0,
        // while 0 to 0 returns fixed values directly.
        if (a == 0)
        {
            if (mi == 0)
            {
                minValue = 0;
                maxValue = 1;
                interval = 0.2;
                intMinor = 0.5;
                return;
            }
            else if (mi < 0)
            {
                ma = 0;
            }
            else
            {
                mi = 0;
            }
            a = ma - mi;
        }

        double f = Math.Log10(a);
        int n = Convert.ToInt32(Math.Floor(f));
        double p = Math.Pow(10, n);
        // a1 is the span in units of its power of ten; a span of 35.6 gives n 1, p 10 and a1 3.56.
        double a1 = a / p;

        // The final threshold of 10 bounds the mantissa, so a normal span finds an entry before
        // the end.
        for (int i = 0; i < n1.Length; i++)
        {
            if (a1 <= n1[i])
            {
                interval = n2[i] * p;
                intMinor = m2[i] * p;
                break;
            }
        }

        // Bounds round outward, so the range always covers the input: with interval 5, 12.3
        // becomes 10 and 47.9 becomes 50.
        minValue = interval * Math.Floor(mi / interval);
        maxValue = interval * Math.Ceiling(ma / interval);
    }

    private void evralixChart1_Load(object sender, EventArgs e) {
        // Only the horizontal axes allow zooming, so elevation keeps the range set during setup.
        this.evralixChart1.TopAxis.Zoomable = true;
        this.evralixChart1.LeftAxis.Zoomable = false;
        this.evralixChart1.RightAxis.Zoomable = false;
        this.evralixChart1.BottomAxis.Zoomable = true;
        this.evralixChart1.Invalidate();
    }

    private void evralixChart1_MouseMove(object sender, MouseEventArgs e)
    {
        System.Drawing.Point pt = e.Location;
        EVRALIX.EVRALIXChart chart = evralixChart1;
        try
        {
            EVRALIX.ChartAxis Xa = evralixChart1.PrimaryXAxis();
            EVRALIX.ChartAxis Ya = evralixChart1.PrimaryYAxis();
            // The mouse pixel position is converted to data values on the primary axes.
            EVRALIX.DataPoint dataPt = evralixChart1.DataCoords(Xa, Ya, e.Location);
            string txt = "";
            // Date formatting applies only to a DateTime X axis, where X counts days from
            // DateBase; distance axes take the numeric branch.
            if (Xa != null && Xa.AxisType == EVRALIX.TransformationType.DateTime)
            {
                txt = string.Format("X: {0:" + Xa.DateAxis.FormatDateTime + "}",
                           evralixChart1.DateBase.AddDays(dataPt.X)) +
                           string.Format(", Y: {0:F3}", dataPt.Y);
            }
            else
            {
                txt = string.Format("X: {0:F2}", dataPt.X) +
                    string.Format(", Y: {0:F3}", dataPt.Y);
            }

            this.lblCoords.Text = txt;
        }
        catch
        {
            // Any failure to convert the position clears the coordinate label instead of showing
            // stale values.
            this.lblCoords.Text = "";
        }
    }
}
