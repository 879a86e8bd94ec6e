/*
 * Holds geotagged photos and shows them on the map. PhotoImage reads a photo's EXIF thumbnail,
 * digitized time and GPS position, draws the full file fitted into a rectangle, and builds a small
 * map image that it keeps after the first read. PhotoLayer keeps these photos in its object list
 * and draws each visible photo that has a position as a coloured point, recorded in a display
 * list. It keeps the layer bounds in longitude and latitude, and GetObjectAt and the options
 * dialog work on the same list.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers.Controls;
using EVRALIX.Common.ViewLayers.Settings;
using OpenTK.Graphics.OpenGL;

namespace EVRALIX.Common.ViewLayers;

public class PhotoImage
{
    public string FileName;
    public string Folder;

    public string Desc;
    public double? Longitude;
    public double? Latitude;
    public DateTime? Time;

    public Image Thumbnail;
    public SymbolObject Marker;
    public bool ShowThumbnail;
    public bool Visible;
    public EvralixControl Frame;
    /// <summary>Map thumbnail size in pixels for this photo; null takes the layer's.</summary>
    public float? ThumbnailSize;

    /// <summary>
    /// Marker is created here so Draw can take its fill colour, and Visible starts true so a new
    /// photo is drawn and can be picked.
    /// </summary>
    public PhotoImage()
    {
        Marker = new SymbolObject();
        Visible = true;
    }

    public void Open(string fileName)
    {
        string ErrMsg = "";
        try
        {
            // Any failure while reading EXIF is caught and leaves thumbnail, time and position
            // null. Folder and file name are still set below, so the photo can still be listed
            // without a location.
            using (ExifReader exifReader = new ExifReader(fileName))
            {
                byte[] jpgThumbnail = exifReader.GetJpegThumbnailBytes();
                if (jpgThumbnail != null)
                    Thumbnail = Image.FromStream(new MemoryStream(jpgThumbnail));

                exifReader.GetTagValue(ExifTags.DateTimeDigitized, out DateTime? dateCreated);
                Time = dateCreated;

                Longitude = exifReader.GetLongitude();
                Latitude = exifReader.GetLatitude();
            }
        }
        catch (Exception ex)
        {
            ErrMsg = ex.Message;
        }

        Folder = Path.GetDirectoryName(fileName);
        FileName = Path.GetFileName(fileName);
    }

    public void Draw(System.Drawing.Graphics g, Rectangle rect, Color backColor)
    {
        int rWidth = rect.Width;
        int rHeight = rect.Height;

        // The file is read again on each call and released once drawn.
        using (Image image = Image.FromFile(Path.Combine(Folder, FileName)))
        {
            // Picks the smaller ratio so the image fits both sides, capped at 1 so it is never
            // enlarged. For example, an 800x400 image in a 400x300 rect gives ratio 0.5, so it is
            // drawn at 400x200 with left 0 and top 50.
            float widthRatio = (float)rWidth / image.Width;
            float heightRatio = (float)rHeight / image.Height;
            float currentRatio = widthRatio < heightRatio ? widthRatio : heightRatio;
            if (currentRatio > 1)
                currentRatio = 1;

            int desiredWidth = (int)(currentRatio * image.Width);
            int desiredHeight = (int)(currentRatio * image.Height);

            int left = (rWidth - desiredWidth) / 2;
            int top = (rHeight - desiredHeight) / 2;

            g.Clear(backColor);
            g.DrawImage(image, left, top, desiredWidth, desiredHeight);
        }
    }

    /// <summary>
    /// The image drawn on the map: the embedded thumbnail, else the file scaled to fit size
    /// pixels (kept once read); null when the file cannot be read as an image.
    /// </summary>
    public Image MapImage(int size)
    {
        if (Thumbnail != null) return Thumbnail;
        try
        {
            using (Image image = Image.FromFile(Path.Combine(Folder ?? "", FileName)))
            {
                // The longer side is scaled to size and each side is kept at least 1 pixel. For
                // example, size 64 and a 4000x3000 image give ratio 0.016 and a 64x48 bitmap.
                float ratio = Math.Min(1f, (float)size / Math.Max(image.Width, image.Height));
                Thumbnail = new Bitmap(image, Math.Max(1, (int)(image.Width * ratio)), Math.Max(1, (int)(image.Height * ratio)));
            }
        }
        catch (Exception)
        {
            // Nothing is kept on failure, so each later call tries the file again.
            return null;
        }
        return Thumbnail;
    }

    public override string ToString()
    {
        return FileName;
    }
}

public class PhotoLayer : Layer
{
    public PhotoLayer() : base()
    {
        // The coordinates are geographic WGS84, with longitude used as X and latitude as Y, in
        // degrees.
        _coordSys = ProjNet.CoordinateSystems.GeographicCoordinateSystem.WGS84;
    }

    /// <summary>Map thumbnail size in pixels of the photos that set none of their own.</summary>
    public float ThumbnailSize = 64;

    public void Add(PhotoImage photo)
    {
        m_objects.Add(photo);
        // A photo that lacks either coordinate joins the list but leaves the bounds unchanged.
        if (photo.Longitude.HasValue)
            if (photo.Latitude.HasValue)
                m_bounds.Check((double)photo.Longitude, (double)photo.Latitude, 0, m_objects.Count == 0);
    }

    /// <summary>Takes the photo off the layer; false when the layer does not hold it.</summary>
    public bool Remove(PhotoImage photo)
    {
        if (!m_objects.Remove(photo)) return false;
        RebuildBounds();
        return true;
    }

    /// <summary>The bounds taken again from the located photos, after one was moved or removed.</summary>
    public void RebuildBounds()
    {
        bool first = true;
        // The first photo with a position is passed with the flag true and the rest with false. If
        // no photo has a position, Check is never called and the bounds keep their old values.
        foreach (PhotoImage photo in m_objects)
            if (photo.Longitude.HasValue && photo.Latitude.HasValue)
            {
                m_bounds.Check((double)photo.Longitude, (double)photo.Latitude, 0, first);
                first = false;
            }
    }

    // прорисовка фотографий
    public override void Draw(Viewer viewer)
    {
        // IsReDrawn is set at the end, so later calls skip drawing until it is cleared.
        if (!m_visible || IsReDrawn)
            return;

        UpdateTransformations(viewer);

        // нарисуем объекты в контейнер
        if (m_showmarker)
        {
            // The points are recorded only while there is no list id. While the viewer animates,
            // they are drawn directly without being recorded.
            if (m_gl_id < 0)
            {
                if (!viewer.IsAnimate)
                    BeginDisplayList();

                if (m_smooth)
                    GL.Enable(EnableCap.Multisample);
                else
                    GL.Disable(EnableCap.Multisample);

                GL.PointSize(m_size);
                GL.Begin(PrimitiveType.Points);
                foreach (PhotoImage photo in m_objects)
                    if (photo.Visible && photo.Longitude.HasValue && photo.Latitude.HasValue)
                    {
                        // A photo whose Marker is null is drawn in the colour set last.
                        if (photo.Marker != null)
                            GL.Color4(photo.Marker.FillColor);

                        viewer.Vertex((double)photo.Longitude, (double)photo.Latitude, 0, _toViewer);
                    }

                GL.End();

                if (!viewer.IsAnimate)
                    EndDisplayList();
            }

            CallDisplayList(); // показываем спсиок из контейнера
        }

        if (m_labeled && m_label_list != null && m_label_list.Count > 0)
            m_label_list.Draw(viewer, _toViewer, m_isView3D);

        IsReDrawn = true;
    }

    // поиск фотографий в заданной окрестности
    public override object GetObjectAt(Point3D point, float tolerance)
    {
        // Tests a square box on each axis and returns the first match in list order, not the
        // nearest. For example, with tolerance 0.01, the point (10.0, 50.0) matches a photo at
        // (10.008, 49.995).
        foreach (PhotoImage photo in m_objects)
            if (photo.Visible && photo.Longitude.HasValue && photo.Latitude.HasValue)
                if (Math.Abs((double)photo.Longitude - point.X) <= (double)tolerance)
                    if (Math.Abs((double)photo.Latitude - point.Y) <= (double)tolerance)
                        return photo;

        return null;
    }

    public override void ChangePropertiesClick(object sender, EventArgs e)
    {
        frmPhotoOptions frm = new frmPhotoOptions(this);
        frm.StartPosition = FormStartPosition.CenterParent;
        // The layer is redrawn and listeners are told of the change only when the dialog closes
        // with OK.
        if (frm.ShowDialog() == DialogResult.OK)
        {
            ReDraw();
            OnPropertiesChanged(sender, e);
        }
    }
}
