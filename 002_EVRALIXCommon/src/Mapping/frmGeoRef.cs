/*
 * Lets the user attach world coordinates to raster images. Images come in directly, from world
 * files or from .geo files into m_images, which is bound to the list box, and m_idx follows the
 * list selection. Selecting an image runs BindImage, which shows the raster and fills the
 * control-point grid from the image's stored points or from its four corners. Clicks on the
 * picture, grid row edits and the Calc. Errors button each run ComputeCoefficients and then
 * ComputeErrors, in that order, because the errors are measured against the fit just finalized.
 * The selected image, or all images, can then be written back as world files or .geo sections.
 */
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using ProjNet.CoordinateSystems;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
namespace EVRALIX.Common.Mapping
{
  /// <summary>
  /// Form that keeps the image list, the displayed raster and the control-point grid for the
  /// selected image in step through the handlers below.
  /// </summary>
  public class frmGeoRef : System.Windows.Forms.Form
  {
    /// <summary>
    /// Raster currently shown in the picture box; OpenFileRaster replaces it and disposes the one
    /// it held before.
    /// </summary>
    protected Image m_bitmap;
    /// <summary>
    /// Bound to lbxImages as its DataSource, so an index in the list box is an index here and the
    /// bound items are these same objects.
    /// </summary>
    protected List<GeoImage> m_images = new List<GeoImage>();
    protected DataGridViewRow m_selected;
    /// <summary>
    /// Last mouse position over the picture; Point.Empty means no crosshair or point markers are
    /// painted.
    /// </summary>
    protected Point m_cursor = Point.Empty;
    /// <summary>
    /// Set while the grid is cleared in code so dgvControlPoint_RowValidated does not refit the
    /// image during the clear.
    /// </summary>
    protected bool m_clearing = false;
    /// <summary>
    /// Index of the selected image, -1 when none; every handler that touches an image checks it
    /// against m_images.Count first.
    /// </summary>
    protected int m_idx = -1;
    public double m_latitude;
    public double m_longitude;
    private int m_utm_zone;
    /// <summary>
    /// Chosen in btnOpen_Click through frmProjection and passed on to OpenFileGeo.
    /// </summary>
    ProjNet.CoordinateSystems.CoordinateSystem _coordSys;
    private IContainer components;
    private PictureBox pbxGeoReference;
    private SplitContainer splitContainer1;
    private DataGridView dgvControlPoint;
    private Button btnClose;
    private Button btnFind;
    private Button btnDelete;
    private Button btnAdd;
    private Button btnSave;
    private Button btnOpen;
    private Button btnReset;
    private Button btnCompute;
    private Panel panel3;
    private ListBox lbxImages;
    private Panel panel2;
    private Button btnAddImage;
    private ContextMenuStrip contextMenuStrip1;
    private ToolStripMenuItem mnuAddImage;
    private ToolStripMenuItem mnuRemoveImage;
    private ToolStripMenuItem mnuRemoveAllImages;
    private GroupBox grpImageFiles;
    private Panel panel4;
    private GroupBox grpControlPoints;
    private Panel panel5;
    /// <summary>
    /// Columns are read by position: cells 0 and 1 hold image pixels, 2 and 3 world metres, 4 the
    /// error that ComputeErrors writes.
    /// </summary>
    private DataGridViewTextBoxColumn ColXim;
    private DataGridViewTextBoxColumn ColYim;
    private DataGridViewTextBoxColumn ColXw;
    private DataGridViewTextBoxColumn ColYw;
    private DataGridViewTextBoxColumn ColErr;
    private Button btnSaveAll;
    public frmGeoRef(int utm_zone = 0, double latitude = 0, double longitude = 0)
    {
      InitializeComponent();
      // Makes the empty picture box fill the lower panel; image removal resets it the same way
      // once no image is left.
      pbxGeoReference.Size = splitContainer1.Panel2.ClientSize;
      m_latitude = latitude ;
      m_longitude = longitude;
      m_utm_zone = utm_zone;
    }
    private void dgvControlPoint_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
    {
      foreach (DataGridViewRow row in dgvControlPoint.SelectedRows)
      {
        row.Selected = false;
      }
      // e.RowIndex is the first added row; selecting it means the next click on the picture
      // overwrites this row instead of adding another.
      dgvControlPoint.Rows[e.RowIndex].Selected = true;
    }
    private void btnAdd_Click(object sender, EventArgs e)
    {
      dgvControlPoint.Rows.Add();
    }
    private void btnDelete_Click(object sender, EventArgs e)
    {
      foreach (DataGridViewRow row in dgvControlPoint.SelectedRows)
      {
        // Skipped because the grid's uncommitted new row cannot be removed.
        if (!row.IsNewRow)
          dgvControlPoint.Rows.Remove(row);
      }
    }
    private void btnFind_Click(object sender, EventArgs e)
    {
      // Uses the first selected row; the grid is single-select, so there is at most one.
      if (dgvControlPoint.SelectedRows.Count <= 0) return;
      DataGridViewRow row = dgvControlPoint.SelectedRows[0];
      if (row.Cells[0].Value != null && row.Cells[1].Value != null)
      {
        int x = Utilities.ParseInt(row.Cells[0].Value.ToString(), 0);
        int y = Utilities.ParseInt(row.Cells[1].Value.ToString(), 0);
        int w = pbxGeoReference.Width;
        int h = pbxGeoReference.Height;
        // Scrolls in proportion to the point's place in the picture: x = 500 in a 1000-pixel-wide
        // picture with a scroll range of 0 to 2000 gives 2000 * 500 / 1000 = 1000. The
        // multiplication comes first so integer division does not round to zero.
        splitContainer1.Panel2.HorizontalScroll.Value =
          (splitContainer1.Panel2.HorizontalScroll.Maximum - splitContainer1.Panel2.HorizontalScroll.Minimum) * x / w;
        splitContainer1.Panel2.VerticalScroll.Value =
          (splitContainer1.Panel2.VerticalScroll.Maximum - splitContainer1.Panel2.VerticalScroll.Minimum) * y / h;
      }
    }
    private void btnReset_Click(object sender, EventArgs e)
    {
      // The grid is cleared first; the selected image's fit is then reset so the cleared points
      // leave no old coefficients behind.
      dgvControlPoint.Rows.Clear();
      if (m_idx < 0 || m_idx >= m_images.Count) return;
      GeoImage image = (GeoImage)lbxImages.Items[m_idx];
      image.Affine.Init();
    }
    private void btnOpen_Click(object sender, EventArgs e)
    {
      try
      {
        // When the default projection is not in use, the user picks a coordinate system before any
        // file is read; a cancelled dialog keeps the previous _coordSys.
        if (!Projection.ProjectionDefault)
        {
          frmProjection frm = new frmProjection(_coordSys);
          Utilities.SetControlCenter(this, frm);
          if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            _coordSys = frm.CoordSys;
        }
        Cursor.Current = Cursors.WaitCursor;
        OpenFileDialog dlg = new OpenFileDialog();
        dlg.Filter = "Georeferenced Images|*.geo;*.jgw;*.jpgw;*.tfw;*.pgw;*.bpw;*.igw;*.j2w;*.sdw" +
                     "|Raster Images|*.jpg;*.gif;*.png;*.bmp" +
                     "|All Files (*.*)|*.*";
        dlg.InitialDirectory = FolderSettings.GetWorkingFolder("");
        dlg.Multiselect = true;
        if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
        {
          foreach (string fileName in dlg.FileNames)
          {
            string ext = Path.GetExtension(fileName).ToLower();
            // FilterIndex is 1-based, so 1 is the georeferenced filter, where the extension picks
            // the reader and any other extension is ignored; other filters add the files as plain
            // images with no points.
            if (dlg.FilterIndex == 1)
            {
              switch (ext)
              {
                case ".geo":
                  OpenFileGeo(fileName, _coordSys);
                  break;
                case ".jgw":
                case ".j2w":
                case ".tfw":
                case ".pgw":
                case ".iwg":
                case ".igw":
                case ".sdw":
                case ".bpw":
                case ".jgwx":
                case ".jpgw":
                case ".tifw":
                  OpenFileWorld(fileName);
                  break;
              }
            }
            else
            {
              GeoImage image = new GeoImage();
              image.FileName = fileName;
              m_images.Add(image);
            }
          }
          // Clearing DataSource first forces the list box to rebind and show the items just added
          // to m_images; selecting index 0 then raises SelectedIndexChanged, which binds that
          // image.
          lbxImages.DataSource = null;
          lbxImages.DataSource = m_images;
          if (lbxImages.Items.Count > 0)
            lbxImages.SelectedIndex = 0;
        }
        Cursor.Current = Cursors.Default;
      }
      catch (System.Exception ex)
      {
        DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }
    private void btnSave_Click(object sender, EventArgs e)
    {
      if (lbxImages.Items.Count == 0) return;
      string fileName = (lbxImages.SelectedItem as GeoImage).FileName;
      // Derived from the selected image's file name and offered as the save dialog's default
      // extension.
      string ext = Utilities.WorldFileExtension(fileName);
      try
      {
        SaveFileDialog dlg = new SaveFileDialog();
        dlg.Filter = "World Files|*.jgw;*.jpgw;*.tfw;*.pgw;*.bpw;*.igw;*.j2w;*.sdw" +
                     "|Georeferenced Files|*.geo";
        dlg.FileName = Path.GetFileNameWithoutExtension(fileName);
        dlg.InitialDirectory = Path.GetDirectoryName(fileName);
        dlg.DefaultExt = ext;
        if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        {
          FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
          // Filter 1 writes a world file through the selected GeoImage, filter 2 a one-section
          // .geo file; the working folder is remembered in either case.
          switch (dlg.FilterIndex)
          {
            case 1:
              (lbxImages.SelectedItem as GeoImage).SaveFileWorld(dlg.FileName);
              break;
            case 2:
              SaveFileGeo(dlg.FileName);
              break;
          }
        }
      }
      catch (System.Exception ex)
      {
        DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }
    private void btnSaveAll_Click(object sender, EventArgs e)
    {
      if (lbxImages.Items.Count == 0) return;
      try
      {
        SaveFileDialog dlg = new SaveFileDialog();
        dlg.Filter = "Georeferenced Files|*.geo";
        // Starts the dialog in the folder of the selected image.
        dlg.InitialDirectory = Path.GetDirectoryName((lbxImages.SelectedItem as GeoImage).FileName);
        if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
        {
          FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
          SaveAllGeo(dlg.FileName);
        }
      }
      catch (System.Exception ex)
      {
        DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }
    private void btnClose_Click(object sender, EventArgs e)
    {
      Close();
    }
    private void pbxGeoReference_Paint(object sender, PaintEventArgs e)
    {
      // Nothing is drawn until the mouse has moved over a loaded image.
      if (m_cursor != Point.Empty)
      {
        System.Drawing.Graphics g = e.Graphics;
        int x = 0;
        int y = 0;
        int offset = 10;
        int i = 0;
        Pen crosshair = new Pen(Color.Red);
        foreach (DataGridViewRow row in dgvControlPoint.Rows)
        {
          // Counts every grid row, including skipped ones, so the label drawn beside a marker
          // matches that row's position in the grid.
          i++;
          if (row.Cells[0].Value != null && row.Cells[1].Value != null)
          {
            // The previous row's value is passed as the parse default.
            x = Utilities.ParseInt(row.Cells[0].Value.ToString(), x);
            y = Utilities.ParseInt(row.Cells[1].Value.ToString(), y);
            g.DrawLine(crosshair, x, y - offset, x, y + offset);
            g.DrawLine(crosshair, x - offset, y, x + offset, y);
            g.DrawString(i.ToString(), this.Font, Brushes.Red, x + 4, y + 4);
          }
        }
        // Black lines through the cursor across the full picture width and height.
        crosshair = new Pen(Color.Black);
        g.DrawLine(crosshair, 0, m_cursor.Y, pbxGeoReference.Width, m_cursor.Y);
        g.DrawLine(crosshair, m_cursor.X, 0, m_cursor.X, pbxGeoReference.Height);
      }
    }
    private void pbxGeoReference_MouseDown(object sender, MouseEventArgs e)
    {
      if (m_idx < 0 || m_idx >= m_images.Count) return;
      GeoImage image = (GeoImage)lbxImages.Items[m_idx];
      int x = e.X;
      int y = e.Y;
      // With no selected row a new row holding only the pixel position is added; otherwise the
      // clicked pixel replaces the pixel cells of the selected row and its world cells are kept.
      if (dgvControlPoint.SelectedRows.Count == 0)
        dgvControlPoint.Rows.Add(new object[] { x, y });
      else
      {
        DataGridViewRow row = dgvControlPoint.SelectedRows[0];
        row.Cells[0].Value = x;
        row.Cells[1].Value = y;
      }
      // Refits straight away so the error column follows each click.
      ComputeCoefficients(image);
      ComputeErrors(image);
    }
    private void pbxGeoReference_MouseMove(object sender, MouseEventArgs e)
    {
      // Without an image, m_cursor stays as it is and nothing is repainted.
      if (pbxGeoReference.Image == null) return;
      m_cursor = e.Location;
      pbxGeoReference.Invalidate();
    }
    /// <summary>
    /// Rebuilds the image's Affine from the grid: Init clears it, each row with all four coordinate
    /// cells filled is passed to Add as pixel x, pixel y, world x, world y, and Finalize is called
    /// once after the last row.
    /// </summary>
    public void ComputeCoefficients(GeoImage image)
    {
      double ix = 0;
      double iy = 0;
      double wx = 0;
      double wy = 0;
      image.Affine.Init();
      foreach (DataGridViewRow row in dgvControlPoint.Rows)
      {
        // Rows missing any coordinate, such as a row added by a click but not yet given world
        // values, take no part in the fit.
        if (row.Cells[0].Value != null && row.Cells[1].Value != null &&
             row.Cells[2].Value != null && row.Cells[3].Value != null)
        {
          ix = Utilities.ParseDblSafe(row.Cells[0].Value.ToString(), ix);
          iy = Utilities.ParseDblSafe(row.Cells[1].Value.ToString(), iy);
          wx = Utilities.ParseDblSafe(row.Cells[2].Value.ToString(), wx);
          wy = Utilities.ParseDblSafe(row.Cells[3].Value.ToString(), wy);
          image.Affine.Add(ix, iy, wx, wy);
        }
      }
      image.Affine.Finalize();
    }
    /// <summary>
    /// Writes into column 4 of each complete row the distance between the world point the current
    /// Affine gives for that row's pixel and the world point typed in. A prediction of (100, 200)
    /// against typed (103, 204) gives dx = -3, dy = -4 and an error of 5. ComputeCoefficients must
    /// run first.
    /// </summary>
    public void ComputeErrors(GeoImage image)
    {
      int ix = 0;
      int iy = 0;
      double wx = 0;
      double wy = 0;
      double wxc = 0;
      double wyc = 0;
      double dx;
      double dy;
      double err;
      foreach (DataGridViewRow row in dgvControlPoint.Rows)
      {
        if (row.Cells[0].Value != null && row.Cells[1].Value != null &&
             row.Cells[2].Value != null && row.Cells[3].Value != null)
        {
          ix = Utilities.ParseInt(row.Cells[0].Value.ToString(), ix);
          iy = Utilities.ParseInt(row.Cells[1].Value.ToString(), iy);
          wx = Utilities.ParseDblSafe(row.Cells[2].Value.ToString(), wx);
          wy = Utilities.ParseDblSafe(row.Cells[3].Value.ToString(), wy);
          wxc = image.Affine.XCoord(ix, iy);
          wyc = image.Affine.YCoord(ix, iy);
          dx = wxc - wx;
          dy = wyc - wy;
          err = Math.Sqrt(dx * dx + dy * dy);
          row.Cells[4].Value = err;
        }
      }
    }
    /// <summary>
    /// Shows the image's raster and refills the grid from its points; returns false with the grid
    /// untouched when the raster file is missing.
    /// </summary>
    public bool BindImage(GeoImage image)
    {
      if (!OpenFileRaster(image.FileName)) return false;
      image.Width = m_bitmap.Width;
      image.Height = m_bitmap.Height;
      // Guards the clear so RowValidated does not refit the image while its rows disappear.
      m_clearing = true;
      dgvControlPoint.Rows.Clear();
      m_clearing = false;
      // An image with no points gets its four corners as starting points, each mapped through the
      // Affine's current transform. For an 800 x 600 raster these are pixels (0,0), (799,0),
      // (799,599) and (0,599), added both to the Affine and to the grid.
      if (image.Affine.Count == 0)
      {
        double[] ix = { 0, m_bitmap.Width - 1, m_bitmap.Width - 1, 0 };
        double[] iy = { 0, 0, m_bitmap.Height - 1, m_bitmap.Height - 1 };
        double xw;
        double yw;
        for (int i = 0; i < ix.Length; i++)
        {
          image.Affine.Transform(ix[i], iy[i], out xw, out yw);
          image.Affine.Add(ix[i], iy[i], xw, yw);
          dgvControlPoint.Rows.Add(new object[] { ix[i], iy[i], xw, yw });
        }
      }
      else
      {
        // Each stored point is one row of Data, in the grid's column order.
        double[,] data = image.Affine.Data;
        for (int i = 0; i < image.Affine.Count; i++)
        {
          dgvControlPoint.Rows.Add(new object[] { data[i, 0], data[i, 1], data[i, 2], data[i, 3] });
        }
      }
      return true;
    }
    /// <summary>
    /// Returns false with nothing changed when the file is missing. Otherwise the picture box is
    /// sized to the bitmap so the scrolling panel covers the whole image, and the old bitmap is
    /// disposed only after the picture box has the new one.
    /// </summary>
    public bool OpenFileRaster(string FileName)
    {
      if (!File.Exists(FileName)) return false;
      Image previous = m_bitmap;
      m_bitmap = Image.FromFile(FileName);
      pbxGeoReference.Width = m_bitmap.Width;
      pbxGeoReference.Height = m_bitmap.Height;
      pbxGeoReference.Image = m_bitmap;
      if (previous != null && previous != m_bitmap) previous.Dispose();
      return true;
    }
    /// <summary>
    /// Reads coefficients from a world file into a new GeoImage, loads the matching raster and
    /// appends the image to m_images even when the raster cannot be found; the result is true only
    /// when the raster loaded.
    /// </summary>
    public bool OpenFileWorld(string fileName)
    {
      bool success = false;
      if (!File.Exists(fileName)) return success;
      GeoImage image = new GeoImage();
      try
      {
        using (StreamReader sr = new StreamReader(new FileStream(
                                                                fileName,
                                                                FileMode.Open,
                                                                FileAccess.Read,
                                                                FileShare.ReadWrite)))
        {
          // Stops at whichever comes first, the coefficient count or the end of the file, and each
          // value is parsed with the existing coefficient as its default.
          for (int i = 0; i < image.Affine.Coefficients.Length && !(sr.EndOfStream); i++)
          {
            string s = sr.ReadLine();
            int k = i == 1 ? 2 : (i == 2 ? 1 : i);    // file order A, D, B, E, C, F
            image.Affine.Coefficients[k] = Utilities.ParseDblSafe(s.Trim(), image.Affine.Coefficients[k]);
          }
        }
      }
      catch (System.Exception e)
      {
        CommonLib.ShowReadWriteFileError(fileName, e, true);
      }
      // The raster path is the world file path with the extension from ImageFileExtension; when
      // that is empty no raster is opened.
      string ext = Utilities.ImageFileExtension(fileName);
      if (!string.IsNullOrEmpty(ext))
      {
        image.FileName = Path.ChangeExtension(fileName, ext);
        success = OpenFileRaster(Path.ChangeExtension(fileName, ext));
        if (success)
        {
          image.Width = m_bitmap.Width;
          image.Height = m_bitmap.Height;
        }
      }
      m_images.Add(image);
      return success;
    }
    /// <summary>
    /// Reads every [GeoMap_...] section of a .geo file into a new GeoImage appended to m_images.
    /// Returns false when the file is missing or empty and true otherwise, including when a read
    /// error was reported.
    /// </summary>
    public bool OpenFileGeo(string fileName, ProjNet.CoordinateSystems.CoordinateSystem coordSys)
    {
      bool success = false;
      if (!File.Exists(fileName)) return success;
      double xw;
      double yw;
      float wx1 = 0;
      float wy1 = 0;
      float wx2 = 0;
      float wy2 = 0;
      int ix1 = 0;
      int iy1 = 0;
      int ix2 = 0;
      int iy2 = 0;
      string s;
      string imageFile;
      double lat;
      double lon;
      // The grid is cleared under the m_clearing guard before any section is read.
      m_clearing = true;
      dgvControlPoint.Rows.Clear();
      m_clearing = false;
      try
      {
        using (StreamReader sr = new StreamReader(new FileStream(
                                                                fileName,
                                                                FileMode.Open,
                                                                FileAccess.Read,
                                                                FileShare.ReadWrite)))
        {
          if (sr.EndOfStream) return success;
          s = sr.ReadLine();
          while (!(sr.EndOfStream))
          {
            // Lines outside a map section are read past.
            if (s.StartsWith("[GeoMap_"))
            {
              GeoImage image = new GeoImage();
              while (!sr.EndOfStream)
              {
                s = sr.ReadLine();
                // A new section header ends this one; s keeps the header, so the outer loop starts
                // on it without reading another line.
                if (s.StartsWith("[")) break;
                if (s.StartsWith(@"FileName"))
                {
                  // Substring(9) drops "FileName="; a leading ".\" is removed and the name is
                  // taken relative to the folder of the .geo file.
                  imageFile = s.Substring(9);
                  if (imageFile.StartsWith(@".\")) imageFile = imageFile.Substring(2);
                  image.FileName = Path.Combine(Path.GetDirectoryName(fileName), imageFile);
                }
                else if (s.StartsWith("pPt1X"))
                  ix1 = Utilities.ParseInt(s.Substring(6), ix1);
                else if (s.StartsWith("pPt1Y"))
                  iy1 = Utilities.ParseInt(s.Substring(6), iy1);
                else if (s.StartsWith("pPt2X"))
                  ix2 = Utilities.ParseInt(s.Substring(6), ix2);
                else if (s.StartsWith("pPt2Y"))
                  iy2 = Utilities.ParseInt(s.Substring(6), iy2);
                else if (s.StartsWith("wPt1X"))
                  wx1 = Utilities.ParseFltSafe(s.Substring(6), wx1);
                else if (s.StartsWith("wPt1Y"))
                  wy1 = Utilities.ParseFltSafe(s.Substring(6), wy1);
                else if (s.StartsWith("wPt2X"))
                  wx2 = Utilities.ParseFltSafe(s.Substring(6), wx2);
                else if (s.StartsWith("wPt2Y"))
                  wy2 = Utilities.ParseFltSafe(s.Substring(6), wy2);
                else if (s.StartsWith("Point"))
                {
                  // Text after '=' is split on commas, and its first four fields go to Add in
                  // order.
                  s = s.Substring(s.IndexOf('=') + 1);
                  string[] sa = s.Split(',');
                  xw = Utilities.ParseDblSafe(sa[0], 0);
                  yw = Utilities.ParseDblSafe(sa[1], 0);
                  lat = Utilities.ParseDblSafe(sa[2], 0);
                  lon = Utilities.ParseDblSafe(sa[3], 0);
                  image.Affine.Add(xw, yw, lat, lon);
                }
              }
              // With fewer than two Point lines, the two pPt/wPt pairs are added as points.
              if (image.Affine.Count < 2)
              {
                image.Affine.Add(ix1, iy1, wx1, wy1);
                image.Affine.Add(ix2, iy2, wx2, wy2);
              }
              image.Affine.Finalize();
              m_images.Add(image);
            }
            else
              s = sr.ReadLine();
          }
        }
      }
      catch (System.Exception e)
      {
        CommonLib.ShowReadWriteFileError(fileName, e, true);
      }
      return true;
    }
    /// <summary>
    /// Writes a [GeoRefMain] header with the image count, then one numbered section per image whose
    /// body GeoImage.SaveFileGeo writes; a write error is reported and the method still returns
    /// true.
    /// </summary>
    public bool SaveAllGeo(string FileName)
    {
      try
      {
        using (StreamWriter sw = new StreamWriter(FileName))
        {
          sw.WriteLine("[GeoRefMain]");
          sw.WriteLine("nMaps={0}", m_images.Count);
          for (int i = 0; i < m_images.Count; i++)
          {
            sw.WriteLine();
            // Sections are numbered from 1 with three digits, so the third image becomes
            // [GeoMap_003].
            sw.WriteLine(string.Format("[GeoMap_{0:D3}]", i + 1));
            m_images[i].SaveFileGeo(sw);
          }
        }
      }
      catch (System.Exception e)
      {
        CommonLib.ShowReadWriteFileError(FileName, e, true);
      }
      return true;
    }
    /// <summary>
    /// Same layout as SaveAllGeo with a single [GeoMap_001] section for the selected image.
    /// </summary>
    public bool SaveFileGeo(string FileName)
    {
      try
      {
        using (StreamWriter sw = new StreamWriter(FileName))
        {
          sw.WriteLine("[GeoRefMain]");
          sw.WriteLine("nMaps=1");
          sw.WriteLine();
          sw.WriteLine("[GeoMap_001]");
          (lbxImages.SelectedItem as GeoImage).SaveFileGeo(sw);
        }
      }
      catch (System.Exception e)
      {
        CommonLib.ShowReadWriteFileError(FileName, e, true);
      }
      return true;
    }
    private void dgvControlPoint_RowValidated(object sender, DataGridViewCellEventArgs e)
    {
      // Refits after a row is committed, unless no image is selected or the grid is being cleared
      // in code.
      if (m_idx < 0 || m_idx >= m_images.Count || m_clearing) return;
      GeoImage image = (GeoImage)lbxImages.Items[m_idx];
      ComputeCoefficients(image);
      ComputeErrors(image);
    }
    private void btnCompute_Click(object sender, EventArgs e)
    {
      if (m_idx < 0 || m_idx >= m_images.Count) return;
      GeoImage image = (GeoImage)lbxImages.Items[m_idx];
      ComputeCoefficients(image);
      ComputeErrors(image);
    }
    private void dgvControlPoint_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
    {
      CustomDraw.DataGridViewRowID(sender as DataGridView, e);
    }
    /// <summary>
    /// Keeps m_idx equal to the list selection and binds the newly selected image.
    /// </summary>
    private void lbxImages_SelectedIndexChanged(object sender, EventArgs e)
    {
      m_idx = lbxImages.SelectedIndex;
      if (m_idx < 0 || m_idx >= m_images.Count) return;
      GeoImage image = (GeoImage)lbxImages.Items[m_idx];
      BindImage(image);
    }
    private void btnAddImage_Click(object sender, EventArgs e)
    {
      try
      {
        OpenFileDialog dlg = new OpenFileDialog();
        dlg.Multiselect = true;
        dlg.Filter = "Raster Images|*.jpg;*.gif;*.png;*.bmp" +
                     "|All Files (*.*)|*.*";
        dlg.InitialDirectory = FolderSettings.GetWorkingFolder("");
        if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
        {
          foreach (string fileName in dlg.FileNames)
          {
            GeoImage image = new GeoImage();
            image.FileName = fileName;
            m_images.Add(image);
          }
          lbxImages.DataSource = null;
          lbxImages.DataSource = m_images;
          // Selects the last image, so the most recently added file is bound.
          lbxImages.SelectedIndex = m_images.Count - 1;
        }
      }
      catch (System.Exception ex)
      {
        DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }
    private void mnuRemoveImage_Click(object sender, EventArgs e)
    {
      m_idx = lbxImages.SelectedIndex;
      if (m_idx < 0 || m_idx >= m_images.Count) return;
      m_images.RemoveAt(m_idx);
      // Keeps the selection in range: removing index 2 of three images leaves two and selects
      // index 1, while removing index 0 selects the new first image.
      if (m_idx >= m_images.Count) m_idx--;
      lbxImages.DataSource = null;
      if (m_images.Count > 0)
      {
        lbxImages.DataSource = m_images;
        lbxImages.SelectedIndex = m_idx;
      }
      else
      {
        // With the list empty, the cursor overlay and picture are cleared and the picture box
        // returns to the panel size.
        m_cursor = Point.Empty;
        pbxGeoReference.Image = null;
        pbxGeoReference.Size = splitContainer1.Panel2.ClientSize;
        pbxGeoReference.Invalidate();
      }
    }
    private void mnuRemoveAllImages_Click(object sender, EventArgs e)
    {
      // DataSource is released before the list is emptied, and the grid, cursor and picture are
      // reset so no state of the removed images is left.
      lbxImages.DataSource = null;
      m_images.Clear();
      m_idx = -1;
      dgvControlPoint.Rows.Clear();
      m_cursor = Point.Empty;
      pbxGeoReference.Image = null;
      pbxGeoReference.Size = splitContainer1.Panel2.ClientSize;
      pbxGeoReference.Invalidate();
    }
    private void dgvControlPoint_KeyDown(object sender, KeyEventArgs e)
    {
      // Key handling for the grid goes to the shared DataGrid helper.
      SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, dgvControlPoint, null);
    }
    private void lbxImages_DragEnter(object sender, DragEventArgs e)
    {
      // Accepts whatever effect the drag source allows.
      e.Effect = e.AllowedEffect;
    }
    /// <summary>
    /// Shared drop handler for the list box, the picture box and the lower panel. Georeferenced
    /// extensions go to their reader and any other file is added as a plain image, unlike the Open
    /// button's georeferenced filter, which ignores them.
    /// </summary>
    private void lbxImages_DragDrop(object sender, DragEventArgs e)
    {
      if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop))
      {
        string[] files = (string[])e.Data.GetData(System.Windows.Forms.DataFormats.FileDrop);
        foreach (string fileName in files)
        {
          string ext = Path.GetExtension(fileName).ToLower();
          switch (ext)
          {
            case ".geo":
              OpenFileGeo(fileName, _coordSys);
              break;
            case ".jgw":
            case ".j2w":
            case ".tfw":
            case ".pgw":
            case ".iwg":
            case ".igw":
            case ".sdw":
            case ".bpw":
            case ".jgwx":
            case ".jpgw":
            case ".tifw":
              OpenFileWorld(fileName);
              break;
            default:
              GeoImage image = new GeoImage();
              image.FileName = fileName;
              m_images.Add(image);
              break;
          }
        }
        // Rebinds and selects the last image, which binds it and loads its raster.
        lbxImages.DataSource = null;
        lbxImages.DataSource = m_images;
        lbxImages.SelectedIndex = m_images.Count - 1;
      }
    }

    private void frmGeoRef_HelpButtonClicked(object sender, CancelEventArgs e)
    {
      CommonLib.ShowHelp(this);
    }

    private void frmGeoRef_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      Control ctl = (Control)sender;
      CommonLib.ShowHelp(this);
      // Marked handled so the request is not also passed on to a parent control.
      hlpevent.Handled = true;
    }
    /// <summary>
    /// Disposes the components container, which owns the context menu, before the base form is
    /// disposed.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    /// <summary>
    /// Builds the controls and subscribes the handlers above. The picture box sizes itself to its
    /// image inside an auto-scrolling panel, which btnFind_Click's scroll arithmetic relies on, and
    /// the grid's five columns are added in the cell order the code reads by index.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmGeoRef));
      this.pbxGeoReference = new System.Windows.Forms.PictureBox();
      this.splitContainer1 = new System.Windows.Forms.SplitContainer();
      this.panel3 = new System.Windows.Forms.Panel();
      this.grpImageFiles = new System.Windows.Forms.GroupBox();
      this.lbxImages = new System.Windows.Forms.ListBox();
      this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.mnuAddImage = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuRemoveImage = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuRemoveAllImages = new System.Windows.Forms.ToolStripMenuItem();
      this.panel4 = new System.Windows.Forms.Panel();
      this.btnSaveAll = new System.Windows.Forms.Button();
      this.btnAddImage = new System.Windows.Forms.Button();
      this.btnOpen = new System.Windows.Forms.Button();
      this.btnClose = new System.Windows.Forms.Button();
      this.btnSave = new System.Windows.Forms.Button();
      this.panel2 = new System.Windows.Forms.Panel();
      this.grpControlPoints = new System.Windows.Forms.GroupBox();
      this.dgvControlPoint = new System.Windows.Forms.DataGridView();
      this.ColXim = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.ColYim = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.ColXw = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.ColYw = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.ColErr = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.panel5 = new System.Windows.Forms.Panel();
      this.btnCompute = new System.Windows.Forms.Button();
      this.btnAdd = new System.Windows.Forms.Button();
      this.btnReset = new System.Windows.Forms.Button();
      this.btnDelete = new System.Windows.Forms.Button();
      this.btnFind = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.pbxGeoReference)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      this.panel3.SuspendLayout();
      this.grpImageFiles.SuspendLayout();
      this.contextMenuStrip1.SuspendLayout();
      this.panel4.SuspendLayout();
      this.panel2.SuspendLayout();
      this.grpControlPoints.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dgvControlPoint)).BeginInit();
      this.panel5.SuspendLayout();
      this.SuspendLayout();
      // 
      // pbxGeoReference
      // 
      this.pbxGeoReference.Cursor = System.Windows.Forms.Cursors.Cross;
      this.pbxGeoReference.Location = new System.Drawing.Point(0, 84);
      this.pbxGeoReference.Margin = new System.Windows.Forms.Padding(6);
      this.pbxGeoReference.Name = "pbxGeoReference";
      this.pbxGeoReference.Size = new System.Drawing.Size(1100, 627);
      this.pbxGeoReference.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.pbxGeoReference.TabIndex = 0;
      this.pbxGeoReference.TabStop = false;
      this.pbxGeoReference.DragDrop += new System.Windows.Forms.DragEventHandler(this.lbxImages_DragDrop);
      this.pbxGeoReference.DragEnter += new System.Windows.Forms.DragEventHandler(this.lbxImages_DragEnter);
      this.pbxGeoReference.Paint += new System.Windows.Forms.PaintEventHandler(this.pbxGeoReference_Paint);
      this.pbxGeoReference.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbxGeoReference_MouseDown);
      this.pbxGeoReference.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pbxGeoReference_MouseMove);
      // 
      // splitContainer1
      // 
      this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainer1.Location = new System.Drawing.Point(0, 0);
      this.splitContainer1.Margin = new System.Windows.Forms.Padding(6);
      this.splitContainer1.Name = "splitContainer1";
      this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // splitContainer1.Panel1
      // 
      this.splitContainer1.Panel1.Controls.Add(this.panel3);
      this.splitContainer1.Panel1.Controls.Add(this.panel2);
      this.splitContainer1.Panel1MinSize = 190;
      // 
      // splitContainer1.Panel2
      // 
      this.splitContainer1.Panel2.AllowDrop = true;
      this.splitContainer1.Panel2.AutoScroll = true;
      this.splitContainer1.Panel2.Controls.Add(this.pbxGeoReference);
      this.splitContainer1.Panel2.Padding = new System.Windows.Forms.Padding(12);
      this.splitContainer1.Panel2.DragDrop += new System.Windows.Forms.DragEventHandler(this.lbxImages_DragDrop);
      this.splitContainer1.Panel2.DragEnter += new System.Windows.Forms.DragEventHandler(this.lbxImages_DragEnter);
      this.splitContainer1.Panel2MinSize = 250;
      this.splitContainer1.Size = new System.Drawing.Size(1668, 1171);
      this.splitContainer1.SplitterDistance = 400;
      this.splitContainer1.SplitterWidth = 2;
      this.splitContainer1.TabIndex = 2;
      // 
      // panel3
      // 
      this.panel3.Controls.Add(this.grpImageFiles);
      this.panel3.Controls.Add(this.panel4);
      this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel3.Location = new System.Drawing.Point(0, 0);
      this.panel3.Margin = new System.Windows.Forms.Padding(6);
      this.panel3.Name = "panel3";
      this.panel3.Size = new System.Drawing.Size(814, 400);
      this.panel3.TabIndex = 1;
      // 
      // grpImageFiles
      // 
      this.grpImageFiles.Controls.Add(this.lbxImages);
      this.grpImageFiles.Dock = System.Windows.Forms.DockStyle.Fill;
      this.grpImageFiles.Location = new System.Drawing.Point(0, 0);
      this.grpImageFiles.Margin = new System.Windows.Forms.Padding(6);
      this.grpImageFiles.Name = "grpImageFiles";
      this.grpImageFiles.Padding = new System.Windows.Forms.Padding(6);
      this.grpImageFiles.Size = new System.Drawing.Size(814, 329);
      this.grpImageFiles.TabIndex = 1;
      this.grpImageFiles.TabStop = false;
      this.grpImageFiles.Text = "Image Files";
      // 
      // lbxImages
      // 
      this.lbxImages.AllowDrop = true;
      this.lbxImages.ContextMenuStrip = this.contextMenuStrip1;
      this.lbxImages.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lbxImages.FormattingEnabled = true;
      this.lbxImages.HorizontalScrollbar = true;
      this.lbxImages.ItemHeight = 25;
      this.lbxImages.Location = new System.Drawing.Point(6, 30);
      this.lbxImages.Margin = new System.Windows.Forms.Padding(6);
      this.lbxImages.Name = "lbxImages";
      this.lbxImages.Size = new System.Drawing.Size(802, 293);
      this.lbxImages.TabIndex = 0;
      this.lbxImages.SelectedIndexChanged += new System.EventHandler(this.lbxImages_SelectedIndexChanged);
      this.lbxImages.DragDrop += new System.Windows.Forms.DragEventHandler(this.lbxImages_DragDrop);
      this.lbxImages.DragEnter += new System.Windows.Forms.DragEventHandler(this.lbxImages_DragEnter);
      // 
      // contextMenuStrip1
      // 
      this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
      this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAddImage,
            this.mnuRemoveImage,
            this.mnuRemoveAllImages});
      this.contextMenuStrip1.Name = "contextMenuStrip1";
      this.contextMenuStrip1.Size = new System.Drawing.Size(348, 118);
      // 
      // mnuAddImage
      // 
      this.mnuAddImage.Name = "mnuAddImage";
      this.mnuAddImage.Size = new System.Drawing.Size(347, 38);
      this.mnuAddImage.Text = "Add Image";
      this.mnuAddImage.Click += new System.EventHandler(this.btnAddImage_Click);
      // 
      // mnuRemoveImage
      // 
      this.mnuRemoveImage.Name = "mnuRemoveImage";
      this.mnuRemoveImage.Size = new System.Drawing.Size(347, 38);
      this.mnuRemoveImage.Text = "Remove Selected Image";
      this.mnuRemoveImage.Click += new System.EventHandler(this.mnuRemoveImage_Click);
      // 
      // mnuRemoveAllImages
      // 
      this.mnuRemoveAllImages.Name = "mnuRemoveAllImages";
      this.mnuRemoveAllImages.Size = new System.Drawing.Size(347, 38);
      this.mnuRemoveAllImages.Text = "Remove All Images";
      this.mnuRemoveAllImages.Click += new System.EventHandler(this.mnuRemoveAllImages_Click);
      // 
      // panel4
      // 
      this.panel4.Controls.Add(this.btnSaveAll);
      this.panel4.Controls.Add(this.btnAddImage);
      this.panel4.Controls.Add(this.btnOpen);
      this.panel4.Controls.Add(this.btnClose);
      this.panel4.Controls.Add(this.btnSave);
      this.panel4.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panel4.Location = new System.Drawing.Point(0, 329);
      this.panel4.Margin = new System.Windows.Forms.Padding(6);
      this.panel4.Name = "panel4";
      this.panel4.Size = new System.Drawing.Size(814, 71);
      this.panel4.TabIndex = 2;
      // 
      // btnSaveAll
      // 
      this.btnSaveAll.Location = new System.Drawing.Point(490, 13);
      this.btnSaveAll.Margin = new System.Windows.Forms.Padding(6);
      this.btnSaveAll.Name = "btnSaveAll";
      this.btnSaveAll.Size = new System.Drawing.Size(150, 44);
      this.btnSaveAll.TabIndex = 4;
      this.btnSaveAll.Text = "Save All";
      this.btnSaveAll.UseVisualStyleBackColor = true;
      this.btnSaveAll.Click += new System.EventHandler(this.btnSaveAll_Click);
      // 
      // btnAddImage
      // 
      this.btnAddImage.Location = new System.Drawing.Point(168, 13);
      this.btnAddImage.Margin = new System.Windows.Forms.Padding(6);
      this.btnAddImage.Name = "btnAddImage";
      this.btnAddImage.Size = new System.Drawing.Size(150, 44);
      this.btnAddImage.TabIndex = 2;
      this.btnAddImage.Text = "Add Images";
      this.btnAddImage.UseVisualStyleBackColor = true;
      this.btnAddImage.Click += new System.EventHandler(this.btnAddImage_Click);
      // 
      // btnOpen
      // 
      this.btnOpen.Location = new System.Drawing.Point(6, 13);
      this.btnOpen.Margin = new System.Windows.Forms.Padding(6);
      this.btnOpen.Name = "btnOpen";
      this.btnOpen.Size = new System.Drawing.Size(150, 44);
      this.btnOpen.TabIndex = 1;
      this.btnOpen.Text = "&Open";
      this.btnOpen.UseVisualStyleBackColor = true;
      this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
      // 
      // btnClose
      // 
      this.btnClose.Location = new System.Drawing.Point(652, 13);
      this.btnClose.Margin = new System.Windows.Forms.Padding(6);
      this.btnClose.Name = "btnClose";
      this.btnClose.Size = new System.Drawing.Size(150, 44);
      this.btnClose.TabIndex = 5;
      this.btnClose.Text = "&Close";
      this.btnClose.UseVisualStyleBackColor = true;
      this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
      // 
      // btnSave
      // 
      this.btnSave.Location = new System.Drawing.Point(328, 13);
      this.btnSave.Margin = new System.Windows.Forms.Padding(6);
      this.btnSave.Name = "btnSave";
      this.btnSave.Size = new System.Drawing.Size(150, 44);
      this.btnSave.TabIndex = 3;
      this.btnSave.Text = "&Save";
      this.btnSave.UseVisualStyleBackColor = true;
      this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
      // 
      // panel2
      // 
      this.panel2.Controls.Add(this.grpControlPoints);
      this.panel2.Controls.Add(this.panel5);
      this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
      this.panel2.Location = new System.Drawing.Point(814, 0);
      this.panel2.Margin = new System.Windows.Forms.Padding(6);
      this.panel2.Name = "panel2";
      this.panel2.Size = new System.Drawing.Size(854, 400);
      this.panel2.TabIndex = 2;
      // 
      // grpControlPoints
      // 
      this.grpControlPoints.Controls.Add(this.dgvControlPoint);
      this.grpControlPoints.Dock = System.Windows.Forms.DockStyle.Fill;
      this.grpControlPoints.Location = new System.Drawing.Point(0, 0);
      this.grpControlPoints.Margin = new System.Windows.Forms.Padding(6);
      this.grpControlPoints.Name = "grpControlPoints";
      this.grpControlPoints.Padding = new System.Windows.Forms.Padding(6);
      this.grpControlPoints.Size = new System.Drawing.Size(854, 329);
      this.grpControlPoints.TabIndex = 1;
      this.grpControlPoints.TabStop = false;
      this.grpControlPoints.Text = "Control Points";
      // 
      // dgvControlPoint
      // 
      this.dgvControlPoint.AllowUserToResizeRows = false;
      dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
      dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
      dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
      dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.dgvControlPoint.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
      this.dgvControlPoint.ColumnHeadersHeight = 45;
      this.dgvControlPoint.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
      this.dgvControlPoint.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColXim,
            this.ColYim,
            this.ColXw,
            this.ColYw,
            this.ColErr});
      this.dgvControlPoint.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
      dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
      dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
      dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
      dataGridViewCellStyle2.Format = "F3";
      dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      this.dgvControlPoint.DefaultCellStyle = dataGridViewCellStyle2;
      this.dgvControlPoint.Dock = System.Windows.Forms.DockStyle.Fill;
      this.dgvControlPoint.Location = new System.Drawing.Point(6, 30);
      this.dgvControlPoint.Margin = new System.Windows.Forms.Padding(6);
      this.dgvControlPoint.MultiSelect = false;
      this.dgvControlPoint.Name = "dgvControlPoint";
      this.dgvControlPoint.RowHeadersWidth = 35;
      this.dgvControlPoint.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
      this.dgvControlPoint.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.dgvControlPoint.Size = new System.Drawing.Size(842, 293);
      this.dgvControlPoint.TabIndex = 0;
      this.dgvControlPoint.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgvControlPoint_RowPostPaint);
      this.dgvControlPoint.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dgvControlPoint_RowsAdded);
      this.dgvControlPoint.RowValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvControlPoint_RowValidated);
      this.dgvControlPoint.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvControlPoint_KeyDown);
      // 
      // ColXim
      // 
      this.ColXim.HeaderText = "Image X (pixels)";
      this.ColXim.MinimumWidth = 10;
      this.ColXim.Name = "ColXim";
      this.ColXim.Width = 231;
      // 
      // ColYim
      // 
      this.ColYim.HeaderText = "Image Y (pixels)";
      this.ColYim.MinimumWidth = 10;
      this.ColYim.Name = "ColYim";
      this.ColYim.Width = 232;
      // 
      // ColXw
      // 
      this.ColXw.HeaderText = "World X (m)";
      this.ColXw.MinimumWidth = 10;
      this.ColXw.Name = "ColXw";
      this.ColXw.Width = 185;
      // 
      // ColYw
      // 
      this.ColYw.HeaderText = "World Y (m)";
      this.ColYw.MinimumWidth = 10;
      this.ColYw.Name = "ColYw";
      this.ColYw.Width = 186;
      // 
      // ColErr
      // 
      this.ColErr.HeaderText = "Error (m)";
      this.ColErr.MinimumWidth = 10;
      this.ColErr.Name = "ColErr";
      this.ColErr.Width = 153;
      // 
      // panel5
      // 
      this.panel5.Controls.Add(this.btnCompute);
      this.panel5.Controls.Add(this.btnAdd);
      this.panel5.Controls.Add(this.btnReset);
      this.panel5.Controls.Add(this.btnDelete);
      this.panel5.Controls.Add(this.btnFind);
      this.panel5.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panel5.Location = new System.Drawing.Point(0, 329);
      this.panel5.Margin = new System.Windows.Forms.Padding(6);
      this.panel5.Name = "panel5";
      this.panel5.Size = new System.Drawing.Size(854, 71);
      this.panel5.TabIndex = 5;
      // 
      // btnCompute
      // 
      this.btnCompute.Location = new System.Drawing.Point(664, 12);
      this.btnCompute.Margin = new System.Windows.Forms.Padding(6);
      this.btnCompute.Name = "btnCompute";
      this.btnCompute.Size = new System.Drawing.Size(150, 44);
      this.btnCompute.TabIndex = 5;
      this.btnCompute.Text = "Calc. Errors";
      this.btnCompute.UseVisualStyleBackColor = true;
      this.btnCompute.Click += new System.EventHandler(this.btnCompute_Click);
      // 
      // btnAdd
      // 
      this.btnAdd.Location = new System.Drawing.Point(12, 12);
      this.btnAdd.Margin = new System.Windows.Forms.Padding(6);
      this.btnAdd.Name = "btnAdd";
      this.btnAdd.Size = new System.Drawing.Size(150, 44);
      this.btnAdd.TabIndex = 1;
      this.btnAdd.Text = "&Add Point";
      this.btnAdd.UseVisualStyleBackColor = true;
      this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
      // 
      // btnReset
      // 
      this.btnReset.Location = new System.Drawing.Point(340, 12);
      this.btnReset.Margin = new System.Windows.Forms.Padding(6);
      this.btnReset.Name = "btnReset";
      this.btnReset.Size = new System.Drawing.Size(150, 44);
      this.btnReset.TabIndex = 3;
      this.btnReset.Text = "&Clear Points";
      this.btnReset.UseVisualStyleBackColor = true;
      this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
      // 
      // btnDelete
      // 
      this.btnDelete.Location = new System.Drawing.Point(174, 12);
      this.btnDelete.Margin = new System.Windows.Forms.Padding(6);
      this.btnDelete.Name = "btnDelete";
      this.btnDelete.Size = new System.Drawing.Size(150, 44);
      this.btnDelete.TabIndex = 2;
      this.btnDelete.Text = "&Delete Point";
      this.btnDelete.UseVisualStyleBackColor = true;
      this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
      // 
      // btnFind
      // 
      this.btnFind.Location = new System.Drawing.Point(502, 12);
      this.btnFind.Margin = new System.Windows.Forms.Padding(6);
      this.btnFind.Name = "btnFind";
      this.btnFind.Size = new System.Drawing.Size(150, 44);
      this.btnFind.TabIndex = 4;
      this.btnFind.Text = "&Find Point";
      this.btnFind.UseVisualStyleBackColor = true;
      this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
      // 
      // frmGeoRef
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(1668, 1171);
      this.Controls.Add(this.splitContainer1);
      this.HelpButton = true;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Margin = new System.Windows.Forms.Padding(6);
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(1670, 1081);
      this.Name = "frmGeoRef";
      this.Tag = "3407892";
      this.Text = "Image GeoReference Tool";
      this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmGeoRef_HelpButtonClicked);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmGeoRef_HelpRequested);
      ((System.ComponentModel.ISupportInitialize)(this.pbxGeoReference)).EndInit();
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel2.ResumeLayout(false);
      this.splitContainer1.Panel2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
      this.splitContainer1.ResumeLayout(false);
      this.panel3.ResumeLayout(false);
      this.grpImageFiles.ResumeLayout(false);
      this.contextMenuStrip1.ResumeLayout(false);
      this.panel4.ResumeLayout(false);
      this.panel2.ResumeLayout(false);
      this.grpControlPoints.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.dgvControlPoint)).EndInit();
      this.panel5.ResumeLayout(false);
      this.ResumeLayout(false);

    }
  }
}
