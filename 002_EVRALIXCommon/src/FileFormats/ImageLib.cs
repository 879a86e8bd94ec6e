/*
 * Lets the user export a control's drawing to an image file. Each export method takes the
 * control's client size, shows a save dialog that opens in a remembered working folder, and stores
 * the chosen folder back. It then has the caller's DrawFunction paint into a raster bitmap or a
 * metafile sized to that client area, and saves the result in a format chosen from the file
 * extension. Any exception is shown to the user in an error dialog and is not rethrown.
 */
namespace EVRALIX.Common.FileFormats;

public class ImageLib
{

  /// <summary>
  /// Maps a file name to a GDI+ format by its lower-cased extension. A null or empty name, ".tif"
  /// and any extension not listed all give Png.
  /// </summary>
  public static System.Drawing.Imaging.ImageFormat GetImageFormat(string filename)
  {
    if (string.IsNullOrEmpty(filename))
      return System.Drawing.Imaging.ImageFormat.Png;

    string ext = Path.GetExtension(filename).ToLower();
    if (ext == ".bmp") return System.Drawing.Imaging.ImageFormat.Bmp;
    if (ext == ".gif") return System.Drawing.Imaging.ImageFormat.Gif;
    if (ext == ".png") return System.Drawing.Imaging.ImageFormat.Png;
    if (ext == ".tiff") return System.Drawing.Imaging.ImageFormat.Tiff;
    if (ext == ".jpg" || ext == ".jpeg") return System.Drawing.Imaging.ImageFormat.Jpeg;
    return System.Drawing.Imaging.ImageFormat.Png;
  }

  public static void ExportBitMap(System.Windows.Forms.Control ctl, string path, DrawFunction Draw) {
    // The size is read before the dialog opens, so the export matches the control as it was when
    // the export started.
    int nWidth = ctl.ClientSize.Width;
    int nHeight = ctl.ClientSize.Height;

    try {
      System.Windows.Forms.SaveFileDialog fileDlg = new System.Windows.Forms.SaveFileDialog();
      fileDlg.Filter =
        "PNG Images (*.png)|*.png|JPEG Images (*.jpg)|*.jpg;*.jpeg|TIFF Images (*.tif)|*.tif;*.tiff|GIF Images (*.gif)|*.gif|Bitmap Images (*.bmp)|*.bmp|All Files (*.*)|*.*";
      fileDlg.Title = "Export to bitmap";
      // The working folder comes from FolderSettings for the given path, and after a successful
      // choice it is replaced by the folder of the chosen file.
      fileDlg.InitialDirectory = SystemHelpers.FolderSettings.GetWorkingFolder(path);
      if (fileDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
        if (fileDlg.FileName != "") {
          string workingfolderpath = Path.GetDirectoryName(fileDlg.FileName);
          SystemHelpers.FolderSettings.SetWorkingFolder(workingfolderpath);
          Rectangle rcl = new Rectangle(0, 0, nWidth, nHeight);
          // The bitmap uses the client size and is painted by the caller's Draw delegate through a
          // Graphics made for it; the rectangle passed always starts at 0,0.
          Bitmap bitMap = new Bitmap(nWidth, nHeight);
          Draw(System.Drawing.Graphics.FromImage(bitMap), rcl);
          switch (Path.GetExtension(fileDlg.FileName).ToLower()) {
            case ".png":
              bitMap.Save(fileDlg.FileName, System.Drawing.Imaging.ImageFormat.Png);
              break;
            case ".bmp":
              bitMap.Save(fileDlg.FileName, System.Drawing.Imaging.ImageFormat.Bmp);
              break;
            case ".gif":
              bitMap.Save(fileDlg.FileName, System.Drawing.Imaging.ImageFormat.Gif);
              break;
            case ".jpg":
            case ".jpeg":
              bitMap.Save(fileDlg.FileName, System.Drawing.Imaging.ImageFormat.Jpeg);
              break;
            case ".tif":
            case ".tiff":
              bitMap.Save(fileDlg.FileName, System.Drawing.Imaging.ImageFormat.Tiff);
              break;
            default:
              // Any other extension, including "All Files" choices, is saved through Image.Save
              // without an explicit format.
              bitMap.Save(fileDlg.FileName);
              break;
          }
        }
      }
    }
    catch (Exception e) {
      SystemHelpers.DialogService.Show(e.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
    }
  }

  public static void ExportEMF(System.Windows.Forms.Control ctl, string path, DrawFunction Draw) {
    int nWidth = ctl.ClientSize.Width;
    int nHeight = ctl.ClientSize.Height;
    try {
      System.Windows.Forms.SaveFileDialog fileDlg = new System.Windows.Forms.SaveFileDialog();
      fileDlg.Filter = "Window Metafiles (*.emf)|*.emf|All Files (*.*)|*.*";
      fileDlg.Title = "Export to metafile";
      fileDlg.InitialDirectory = SystemHelpers.FolderSettings.GetWorkingFolder(path);
      if (fileDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
        if (fileDlg.FileName != "") {
          string workingfolderpath = Path.GetDirectoryName(fileDlg.FileName);
          SystemHelpers.FolderSettings.SetWorkingFolder(workingfolderpath);

          System.Drawing.Graphics grfx;
          // The metafile is created against the control's device context, which sets its reference
          // resolution, so the HDC is taken before the metafile and released only after it is
          // disposed.
          grfx = ctl.CreateGraphics();
          IntPtr hdc = grfx.GetHdc();

          System.Drawing.Imaging.Metafile mf = new System.Drawing.Imaging.Metafile(fileDlg.FileName, hdc);
          System.Drawing.Graphics gp = System.Drawing.Graphics.FromImage(mf);
          gp.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
          Rectangle rcl = new Rectangle(0, 0, nWidth, nHeight);
          Draw(gp, rcl);
          // Disposing the recording Graphics before the metafile completes the recorded drawing
          // before the file is closed.
          gp.Dispose();
          mf.Dispose();
          grfx.ReleaseHdc(hdc);
          grfx.Dispose();
        }
      }
    }
    catch (Exception e) {
      SystemHelpers.DialogService.Show(e.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
    }
  }

  /// <summary>
  /// The caller supplies the dialog filter. Drawing is always recorded into an in-memory metafile,
  /// and only ".emf", ".png" and ".bmp" produce a file; other extensions write nothing.
  /// </summary>
  public static void Export2(System.Windows.Forms.Control ctl, string path, string filter, DrawFunction Draw) {
    int nWidth = ctl.ClientSize.Width;
    int nHeight = ctl.ClientSize.Height;
    try {
      System.Windows.Forms.SaveFileDialog fileDlg = new System.Windows.Forms.SaveFileDialog();
      fileDlg.Filter = filter;
      fileDlg.Title = "Export to image";
      fileDlg.InitialDirectory = SystemHelpers.FolderSettings.GetWorkingFolder(path);
      if (fileDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
        if (fileDlg.FileName != "") {
          string workingfolderpath = Path.GetDirectoryName(fileDlg.FileName);
          SystemHelpers.FolderSettings.SetWorkingFolder(workingfolderpath);
          System.Drawing.Graphics g = ctl.CreateGraphics();
          System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
          IntPtr hdc = g.GetHdc();
          System.Drawing.Imaging.Metafile mf = new System.Drawing.Imaging.Metafile(memoryStream, hdc);
          // The control's HDC is needed only to build the metafile, so it is released and the
          // Graphics disposed at once. The variable g is then reused for the metafile's own
          // Graphics.
          g.ReleaseHdc(hdc);
          g.Dispose();
          g = System.Drawing.Graphics.FromImage(mf);
          g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
          g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
          g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
          g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
          System.Drawing.Imaging.MetafileHeader mfh = mf.GetMetafileHeader();
          // Rescales so that pixel units drawn here map to the metafile's resolution. For example,
          // a header DPI of 96 against a Graphics DPI of 120 gives a factor of 0.8.
          g.ScaleTransform(mfh.DpiX / g.DpiX, mfh.DpiY / g.DpiY);
          g.PageUnit = System.Drawing.GraphicsUnit.Pixel;
          // Clipping to the client area and clearing to white gives the saved image an opaque
          // background of the control's size.
          g.SetClip(new RectangleF(0, 0, (float)nWidth, (float)nHeight));
          g.Clear(Color.White);

          Rectangle rcl = new Rectangle(0, 0, nWidth, nHeight);
          Draw(g, rcl);
          g.Dispose();
          switch (Path.GetExtension(fileDlg.FileName).ToLower()) {
            case ".emf":
              // The enhanced metafile handle is copied to the chosen file and then deleted with
              // DeleteEnhMetaFile.
              IntPtr iptr = mf.GetHenhmetafile();
              EVRALIX.Common.SystemHelpers.MetaFileImage.CopyEnhMetaFile(iptr, fileDlg.FileName);
              EVRALIX.Common.SystemHelpers.MetaFileImage.DeleteEnhMetaFile(iptr);
              break;
            case ".png":
              mf.Save(fileDlg.FileName, System.Drawing.Imaging.ImageFormat.Png);
              break;
            case ".bmp":
              mf.Save(fileDlg.FileName, System.Drawing.Imaging.ImageFormat.Bmp);
              break;
          }


        }
      }
    }
    catch (Exception e) {
      SystemHelpers.DialogService.Show(e.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
    }
  }




}
