/*
 * Displays a georeferenced image as a textured quad in the OpenGL viewer. The six affine
 * coefficients in m_trans map pixel columns and rows to world coordinates; they come from an ESRI
 * world file or a GeoMap section, and ImageToWorld, WorldToImage, TexToWorld and TexCoord all work
 * from that one array. Loading happens in two stages: LoadTexture decodes and downsizes the bitmap
 * without touching OpenGL and parks it in m_pendingBitmap, and the next Draw uploads it as a
 * texture and renders the quad at elevation m_level. Layer settings round-trip through BSON and
 * ini files, and SetCoordSys can refit m_trans when the layer is reprojected.
 */
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using Projection = EVRALIX.Common.Mapping.Projection;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using MongoDB.Bson;
using MongoDB.Bson.IO;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime;
using System.Windows.Forms;
using OpenTK.Mathematics;
using OpenTK.Graphics.OpenGL;

namespace EVRALIX.Common.ViewLayers
{
    /// <summary>
    /// Raster image layer. Width and height always hold the full source image size, even when the
    /// GPU copy is smaller. Because the quad is drawn with normalized texture coordinates,
    /// downsizing never changes where the image lands in world space.
    /// </summary>
    public class RasterLayer : Layer, IDisposable
    {
        protected int m_width; // width in pixels
        protected int m_height; // height in pixels
        /// <summary>
        /// Affine coefficients ordered so that world x = [0]*col + [1]*row + [4] and world y =
        /// [2]*col + [3]*row + [5]. The default is the identity with no offset, so pixel (3,4) maps
        /// to world (3,4).
        /// </summary>
        protected double[] m_trans = new double[] { 1, 0, 0, 1, 0, 0 }; // relation image to world
        protected bool m_ready = false;
        /// <summary>
        /// Z value passed to the viewer for each corner of the drawn quad. The ini readers fall
        /// back to -10 when no elevation is stored.
        /// </summary>
        protected float m_level = -0.01f; // elevation level of raster
        protected int m_list = -1; // list number of displayiong image
        /// <summary>
        /// Divisor applied to each side of the bitmap before upload. ResizeBitmap raises it when
        /// memory is short, and LoadTexture divides width and height by it.
        /// </summary>
        protected double m_resize = 1;
        protected string m_bmpfile = "";
        /// <summary>
        /// Hole outlines that SetCoordSys reprojects together with the image corners.
        /// </summary>
        protected List<Polyline3D> m_holes; // lakes were we remove data
        private Bitmap m_pendingBitmap; // GDI image waiting to be moved to GPU on the render thread
        /// <summary>
        /// Set by the first Dispose(bool) call so that later calls do nothing.
        /// </summary>
        private bool disposed = false;

        public int Width { get { return m_width; } }
        public int Height { get { return m_height; } }
        public int TextureId { get { return m_texId; } }
        public float Elevation { get { return m_level; } set { m_level = value; } }
        /// <summary>
        /// The getter hands out the live array and the setter stores the caller's array, so changes
        /// on either side affect every coordinate conversion at once.
        /// </summary>
        public double[] Transformation { get { return m_trans; } set { m_trans = value; } }
        public string ImageFile { get { return m_bmpfile; } set { m_bmpfile = value; } }
        public string WorldFile { get { return m_fileName; } set { m_fileName = value; } }
        /// <summary>
        /// Takes a fresh ID from the shared static counter and builds the context menu. The menu
        /// leaves out "Zoom to Layer" when isView3D is true.
        /// </summary>
        public RasterLayer(Viewer viewer, bool isView3D = false)
        {
            ID = m_id++;
            m_type = LayerType.Raster;
            m_formats = new LayerType[] { LayerType.Raster, LayerType.GeoImages };
            m_viewer = viewer;
            m_isView3D = isView3D;
            InitContexMenu();
        }
        /// <summary>
        /// Sets only the ID, the resize factor, the layer type and the viewer. It does not build a
        /// context menu or store the fileName and coeff arguments.
        /// </summary>
        public RasterLayer(Viewer viewer, string fileName, double[] coeff, double resize)
        {
            ID = m_id++;
            m_resize = resize;
            m_type = LayerType.Raster;
            m_viewer = viewer;
            return;
        }
        /// <summary>
        /// Counter shared by all RasterLayer instances. Each constructor call takes its current
        /// value as the ID and then increments it.
        /// </summary>
        static protected int m_id = 1;

        /// <summary>
        /// When a coordinate system is already set and update is true, the image is reprojected
        /// before the base class records the new system. Passing the current system returns at once
        /// without calling the base. With update false, or with no previous system, m_trans stays
        /// as it is and only the base is updated.
        /// </summary>
        public override void SetCoordSys(CoordinateSystem coordSys, bool update = false)
        {
            if (coordSys == _coordSys)
            {
                return;
            }
            if (_coordSys != null)// change the layer coordinates
            {
                if (update)
                {
                    try
                    {
                        // Only the four image corners are reprojected. A fresh affine is then
                        // fitted to those corners, so any curvature the projection adds between
                        // the corners is not kept.
                        double[] x = new double[4], y = new double[4];
                        double[] imgx = new double[] { 0, m_width, m_width, 0 };
                        double[] imgy = new double[] { 0, 0, m_height, m_height };
                        ICoordinateTransformation trans = Cartography.GetCoordTrans(_coordSys, coordSys);
                        Affine aff = new Affine();
                        for (int u = 0; u < 4; u++)
                        {
                            // Each corner goes pixel → old world through the current m_trans, then
                            // old world → new world through the coordinate transformation. The
                            // pixel and new-world pair is then fed to the fit.
                            Affine.Forward(m_trans, imgx[u], imgy[u], out x[u], out y[u]);
                            (x[u], y[u]) = Cartography.Transform(trans, x[u], y[u]);
                            aff.Add(imgx[u], imgy[u], x[u], y[u]);
                        }
                        // m_trans is replaced only after all four corners succeed. An exception
                        // leaves the old coefficients in place.
                        m_trans = aff.Finalize();
                        if (m_holes != null)
                        {
                            foreach (Polyline3D hole in m_holes)
                            {
                                // Holes use the same transformation object, so they stay aligned
                                // with the reprojected image.
                                hole.ChangeCoordSys(trans);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ErrorHelpers.Instance.GenericErrorHandler(ex);
                        return;
                    }
                }
            }
            // The base class is updated when reprojection was skipped or succeeded. A failure is
            // reported above and keeps the old system.
            base.SetCoordSys(coordSys, update);
        }
        /// <summary>
        /// Returns normalized texture coordinates for a world point by inverting m_trans through
        /// Affine.Backward. For example, with width 1000 a pixel column of 250 gives u = 0.25. Both
        /// components stay NaN when the image has no size or the inverse yields NaN.
        /// </summary>
        public Vector2 TexCoord(float x, float y)
        {
            float u = float.NaN, v = float.NaN;
            if (m_width > 0 && m_height > 0)
            {
                Affine.Backward(m_trans, x, y, out double i, out double j);
                if (!double.IsNaN(i) && !double.IsNaN(j))
                {
                    u = (float)(i / m_width); // width and height of image pixels
                    v = (float)(j / m_height);
                }
            }
            return new Vector2(u, v);
        }
        /// <summary>
        /// Loads a layer from a world file. The image name is the world file name with its
        /// extension swapped, so "map.tfw" leads to "map.tif" and "map.jgw" to "map.jpg". An
        /// extension not listed here leaves the image unloaded.
        /// </summary>
        public override void LoadFromFile(string fileName, object options = null)
        {
            string name = Path.GetExtension(fileName);
            m_ready = false;
            switch (name.ToLower())
            {
                // terrapixels
                case ".jgwx":
                case ".jpgw":
                case ".jgw":
                    name = ".jpg";
                    break;
                case ".tifw":
                case ".tfw":
                    name = ".tif";
                    break;
                case ".pgw":
                    name = ".png";
                    break;
                case ".igw":
                    name = ".img";
                    break;
                case ".j2w":
                    name = ".jp2";
                    break;
                case ".sdw":
                    name = ".sid";
                    break;
                case ".bpw":
                    name = ".bmp";
                    break;
                default:
                    name = "";
                    break;
            }
            if (name.Length > 0)
            {
                m_fileName = fileName;
                // The projection is read before the world file so that the coordinate system is
                // known when LoadTexture computes bounds.
                LoadProjectionFile(fileName)  ;
                bool hasimg= LoadWorldFile(fileName);
                   m_bmpfile = Path.ChangeExtension(fileName, name);
                // ResizeBitmap must run before LoadTexture because it sets the m_resize divisor
                // that LoadTexture applies.
                ResizeBitmap();
                LoadTexture();
                // The layer counts as ready only when all six world-file numbers were read and the
                // bitmap reported a positive size.
                m_ready = hasimg && m_width > 0 && m_height > 0;
                Name = Path.GetFileNameWithoutExtension(fileName);
            }
            // Gives a second chance to pick up a projection when the first read found none or no
            // spatial reference. This also covers files whose extension was not recognized above.
            if(_coordSys==null||!_spatialRef)
                LoadProjectionFile(fileName);
        }
        // read a ESRI world file (*.jgx, *.jgw, *.tifx, *.tifw etc)
        public bool LoadWorldFile(string fileName)
        {
            string str;
            bool ok = false;
            if (File.Exists(fileName))
            {
                try
                {
                    using (StreamReader fi = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    {
                        int i = 0;
                        // The world file lists six numbers one per line: A, D, B, E, C, F. Here
                        // they are stored as A, B, D, E, C, F in m_trans[0..5]. ImageToWorld then uses x
                        // = [0]*col + [1]*row + [4] and y = [2]*col + [3]*row + [5].
                        for (; i < 6 && !fi.EndOfStream; i++)
                        {
                            str = fi.ReadLine();
                            m_trans[i == 1 ? 2 : (i == 2 ? 1 : i)] = Utilities.ParseFltSafe(str, 0, "");
                        }
                        ok = i > 5;
                    }
                }
                catch (Exception ex)
                {
                    CommonLib.ShowReadWriteFileError(fileName, ex);
                }
            }
            return ok;

        }
        // load GeoMap file
        public bool LoadGeoFile(string fileName)
        {
            bool ok = false;
            float wpt1x = 0, wpt2x = 0, wpt1y = 0, wpt2y = 0;//map world coordinates
            int ppt1x = 0, ppt2x = 0, ppt1y = 0, ppt2y = 0;// image point coordinates
            if (File.Exists(fileName))
            {
                m_fileName = fileName;
                try
                {
                    using (StreamReader fi = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    {
                        string str;
                        while (!fi.EndOfStream)
                        {
                            str = fi.ReadLine();// [GeoMap_0]
                            if (str.StartsWith("[GeoMap_"))
                            {
                                while (!fi.EndOfStream)
                                {
                                    str = fi.ReadLine();
                                    if (str.StartsWith("["))// next section
                                    {
                                        break;
                                    }
                                    else if (str.StartsWith("FileName"))
                                    {
                                        // Substring(9) skips "FileName" plus one separator
                                        // character. The image path is taken relative to the
                                        // GeoMap file's folder.
                                        m_bmpfile = Path.Combine(Path.GetDirectoryName(fileName), str.Substring(9));
                                    }
                                    else if (str.StartsWith("pPt1X"))
                                    {
                                        // Substring(6) skips the five-letter key plus its
                                        // separator. The same pattern is used for each of the
                                        // eight control point values.
                                        ppt1x = Utilities.ParseInt(str.Substring(6), 0, "");
                                    }
                                    else if (str.StartsWith("pPt1Y"))
                                    {
                                        ppt1y = Utilities.ParseInt(str.Substring(6), 0, "");
                                    }
                                    else if (str.StartsWith("pPt2X"))
                                    {
                                        ppt2x = Utilities.ParseInt(str.Substring(6), 0, "");
                                    }
                                    else if (str.StartsWith("pPt2Y"))
                                    {
                                        ppt2y = Utilities.ParseInt(str.Substring(6), 0, "");
                                    }
                                    else if (str.StartsWith("wPt1X"))
                                    {
                                        wpt1x = Utilities.ParseFltSafe(str.Substring(6), 0, "");
                                    }
                                    else if (str.StartsWith("wPt1Y"))
                                    {
                                        wpt1y = Utilities.ParseFltSafe(str.Substring(6), 0, "");
                                    }
                                    else if (str.StartsWith("wPt2X"))
                                    {
                                        wpt2x = Utilities.ParseFltSafe(str.Substring(6), 0, "");
                                    }
                                    else if (str.StartsWith("wPt2Y"))
                                    {
                                        wpt2y = Utilities.ParseFltSafe(str.Substring(6), 0, "");
                                    }
                                }
                                // For example, with pixel points (0,0) and (100,200) and world
                                // points (500,1000) and (600,800), this gives scales 1 and -1 and
                                // offsets 500 and 1000. Equal pixel coordinates on an axis make
                                // the float division yield infinity or NaN rather than throw.
                                m_trans[0] = (wpt2x - wpt1x) / (ppt2x - ppt1x);
                                m_trans[1] = 0;
                                m_trans[2] = 0;
                                m_trans[3] = (wpt2y - wpt1y) / (ppt2y - ppt1y);
                                m_trans[4] = wpt1x - ppt1x * m_trans[0];
                                m_trans[5] = wpt1y - ppt1y * m_trans[3];
                                ok = true;
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    CommonLib.ShowReadWriteFileError(fileName, ex);
                }
            }
            return ok;
        }

        // enerate transformation 
        private void ConvertTrans()
        {
            // With no image size there is no grid to sample, and m_trans is kept.
            if (m_width == 0 || m_height == 0) return;
            float deltax = 0.5f * m_width; // create three points for backward transformation
            float deltay = 0.5f * m_height;
            float imagex, imagey;
            double worldx, worldy, wx, wy;
            Affine aff = new Affine();
            int count = 0;
            for (int line = 0; line < 3; line++)
            {
                imagey = line * deltay;
                for (int col = 0; col < 3; col++)
                {
                    imagex = col * deltax;
                    ImageToWorld(imagex, imagey, out worldx, out worldy);
                    wx = worldx;
                    wy = worldy;
                    aff.Add(imagex, imagey, wx, wy);
                    count++;
                }
            }
            m_trans = aff.Finalize();
        }
        /// <summary>
        /// Estimates the memory the image needs and picks a downscale factor if that much cannot be
        /// reserved. The header is read with validation off, so only the dimensions are taken
        /// before the image is released.
        /// </summary>
        public void ResizeBitmap()
        {
            if (!File.Exists(m_bmpfile))
            {
                return;
            }

            using (FileStream fs = new FileStream(m_bmpfile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                var frame = Image.FromStream(fs, false, false);
                int width = frame.Width, height = frame.Height;
                frame.Dispose();
                // Works out to 16 bytes per pixel expressed in megabytes. A 10000×10000 image
                // gives about 1526 MB. A very small image rounds to 0 MB, which MemoryFailPoint
                // rejects; the final catch then returns with m_resize unchanged.
                float size = 32f * width * height / 1024f / 1024f / 8f * 4f;//MB
                try
                {
                    MemoryFailPoint memo = new MemoryFailPoint((int)size);
                    return;
                }
                catch (InsufficientMemoryException)
                {
                    // Tries reserving size/2, size/4 and so on up to size/64, stopping at the
                    // first success. n = 2 sets m_resize to √8 ≈ 2.83, which divides the pixel
                    // count by 8. If every attempt fails, the loop ends at n = 128 and m_resize
                    // keeps its previous value.
                    int n = 2;
                    while (n < 100)
                    {
                        try
                        {
                            MemoryFailPoint memo = new MemoryFailPoint((int)size / n);
                            m_resize = Math.Sqrt(n * 4); // do 4 times less pixels
                            // Setting n past 100 is what ends the loop after a successful
                            // reservation.
                            n = 101;
                        }
                        catch
                        {
                            n *= 2;
                        }
                    }
                    return;
                }
                catch
                {
                    return;
                }
            }
        }
        /// <summary>
        /// Writes a KML GroundOverlay whose four corners are converted from UTM in the given zone
        /// to geographic coordinates. The zone is passed unchanged to Projection.Zone.
        /// </summary>
        public bool ExportKML(string FileName, int utm_zone)
        {
            double worldx, worldy;
            // The corners run bottom-left, bottom-right, top-right, top-left in image terms, since
            // row 0 is the top. This is the counter-clockwise-from-lower-left order that
            // gx:LatLonQuad expects.
            float[] imagex = new float[] { 0, m_width - 1, m_width - 1, 0 };
            float[] imagey = new float[] { m_height - 1, m_height - 1, 0, 0 };
            double[] utmX = new double[4], utmY = new double[4];
            Projection p = new Projection();
            p.Zone = utm_zone;
            for (int i = 0; i < 4; i++)
            {
                ImageToWorld(imagex[i], imagey[i], out worldx, out worldy);
                // UTM_2_Geo returns longitude into utmY and latitude into utmX, so each
                // coordinate line below is written as utmY,utmX: longitude,latitude, as KML requires.
                p.UTM_2_Geo(worldx, worldy, out utmY[i], out utmX[i]);
            }
            try
            {
                // Numbers are formatted with the invariant culture, so the decimal point is always
                // '.' and cannot clash with the comma that separates longitude from latitude.
                using (StreamWriter fo = new StreamWriter(FileName))
                {
                    fo.WriteLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                    fo.WriteLine("<kml xmlns=\"http://www.opengis.net/kml/2.2\" ");
                    fo.WriteLine("xmlns:gx=\"http://www.google.com/kml/ext/2.2\">");
                    fo.WriteLine("<GroundOverlay>");
                    fo.WriteLine("\t<name>" + Name + "</name>");
                    fo.WriteLine("\t<Icon>");
                    // The href is the image file name taken from m_bmpfile.
                    fo.WriteLine("\t\t<href>" + Path.GetFileName(m_bmpfile) + "</href>");
                    fo.WriteLine("\t\t<viewBoundScale>0.75</viewBoundScale>");
                    fo.WriteLine("\t</Icon>");
                    fo.WriteLine("<gx:LatLonQuad>");
                    fo.WriteLine("    <coordinates>");
                    for (int i = 0; i < 4; i++)
                    {
                        fo.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "     {0},{1}", utmY[i], utmX[i]));
                    }
                    fo.WriteLine("     </coordinates>");
                    fo.WriteLine("  </gx:LatLonQuad>");
                    fo.WriteLine("</GroundOverlay>");
                    fo.WriteLine("</kml>");
                }
            }
            catch (Exception ex)
            {
                // A write error is reported against the world file name, and the method still
                // returns true.
                CommonLib.ShowReadWriteFileError(m_fileName, ex);
            }
            return true;

        }
        /// <summary>
        /// Reads the image, records its full size, and keeps a copy scaled down by m_resize for
        /// Draw to upload. A previously pending bitmap that was never uploaded is disposed first.
        /// </summary>
        public virtual void LoadTexture()
        {
            try
            {
                // Do Bitmap work here but DO NOT touch GPU.
                // The UI Thread will pick this up and do the GPU upload.
                using (System.Drawing.Image b = Bitmap.FromFile(m_bmpfile))
                {
                    m_width = b.Width;
                    m_height = b.Height;
                    // Convert.ToInt16 rounds the scaled size and throws once it exceeds 32767
                    // pixels. That exception lands in the catch below and shows the dialog.
                    int w = Convert.ToInt16(b.Width / m_resize);
                    int h = Convert.ToInt16(b.Height / m_resize);
                    m_pendingBitmap?.Dispose();
                    m_pendingBitmap = new Bitmap(b, w, h);
                }

                // Both steps need m_width and m_height, which is why they come after the image is
                // opened. Prepare adds the four world corners to Bounds.
                ConvertTrans();
                Prepare();     // Prepare sets bounds
            }
            catch (Exception ex)
            {
                SystemHelpers.DialogService.Show("Could not load image file: " + m_bmpfile + "\nError: " + ex.Message);
            }
        }
        // prepare bounds
        public void Prepare()
        {
            int[] tx = new int[] { 0, 1, 1, 0 };
            int[] ty = new int[] { 1, 1, 0, 0 };
            double[] w_x = new double[4];
            double[] w_y = new double[4];

            for (int i = 0; i < 4; i++)
            {
                TexToWorld(tx[i], ty[i], out w_x[i], out w_y[i]);
                Bounds.Add(w_x[i], w_y[i], 0);
            }
        }
        /// <summary>
        /// Draws at most once per redraw cycle, using the IsReDrawn flag. The first call after
        /// LoadTexture uploads the pending bitmap. If no valid texture exists, it returns before
        /// setting IsReDrawn, so the next cycle tries again.
        /// </summary>
        public override void Draw(Viewer viewer)
        {
            bool light = Light.LightOn;
            if (!m_visible || IsReDrawn)
            {
                return;
            }
            UpdateTransformations(viewer);
            try
            {
                int[] tx, ty;
                double[] wx, wy;
                if (m_pendingBitmap != null)
                {
                    // The field is cleared before the upload so the bitmap is handed over exactly
                    // once, even if the upload throws.
                    Bitmap bmp = m_pendingBitmap;
                    m_pendingBitmap = null;
                    int max = Texture.GetMaxTextureSize();
                    if (max > 0)
                    {
                        if (bmp.Width > max || bmp.Height > max)
                        {
                            // Shrinks the bitmap uniformly to fit the GPU limit. For example,
                            // 20000×10000 with a limit of 16384 gives a scale of 0.8192 and a size
                            // of 16384×8192. Each side is kept at least 1.
                            double sc = Math.Min((double)max / bmp.Width, (double)max / bmp.Height);
                            int nw = Math.Max(1, (int)(bmp.Width * sc));
                            int nh = Math.Max(1, (int)(bmp.Height * sc));
                            Bitmap rz = new Bitmap(bmp, nw, nh);
                            bmp.Dispose();
                            bmp = rz;
                        }
                    }
                    m_texId = Texture.SetTextureData(bmp);
                }
                if (m_texId <= 0) return;

                // Lighting is turned off and the color set to white, so texels are drawn with
                // their own colors. Blending with source alpha lets transparent pixels show the
                // layers beneath.
                GL.Disable(EnableCap.Light0);
                GL.Disable(EnableCap.Lighting);
                GL.Enable(EnableCap.Blend);
                GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);
                GL.Enable(EnableCap.Texture2D);
               GL.Color3(1.0f, 1.0f, 1.0f);

                GL.BindTexture(TextureTarget.Texture2D, m_texId);
                // Normalized corners, so the full texture maps onto the quad whatever size was
                // uploaded. TexToWorld scales them by the full image size.
                tx = new int[] { 0, 1, 1, 0 };
                ty = new int[] { 1, 1, 0, 0 };
                wx = new double[4];
                wy = new double[4];

                GL.Begin(PrimitiveType.Quads);
                for (int i = 0; i < 4; i++)
                {
                    TexToWorld(tx[i], ty[i], out wx[i], out wy[i]);
                    GL.TexCoord2(tx[i], ty[i]);
                    m_viewer.Vertex(wx[i], wy[i], m_level, _toViewer);
                    // Bounds also grows on every draw, which keeps it in step after m_trans is
                    // changed by reprojection.
                    Bounds.Add(wx[i], wy[i], 0);
                }

                GL.End();
                GL.Disable(EnableCap.Texture2D);
            }
            catch { }
            finally
            {
                GL.Disable(EnableCap.Texture2D);
            }
            // Lighting is switched back on only if it was on when Draw started. The GL disables
            // above are not undone otherwise.
            if (light)
                Light.LightOn = true;
            IsReDrawn = true;

        }
        //
        // Summary:
        // Converts image coordinates to world coordinates using the current transformation.
        // 
        // Parameters: xi: Pixel Image X
        //
        //              yi: Pixel Image Y
        //
        //              x: Projected or lat/long X (World)
        //
        //              y: Projected or lat/long Y (World)
        public void ImageToWorld(float xi, float yi, out double x, out double y)
        {
            // Both results pass through float, so large projected coordinates keep only about
            // seven significant digits. A northing of 5000000.37 comes back as 5000000.5.
            x = (float)(m_trans[0] * xi + m_trans[1] * yi + m_trans[4]);
            y = (float)(m_trans[2] * xi + m_trans[3] * yi + m_trans[5]);
        }
        //
        // Summary:
        // Converts a provided world point to pixel image coordinates using the current transformation.
        // 
        // Parameters: wx: Projected or lat/long X (World)
        //
        //              wy: Projected or lat/long Y (World)
        //
        //              x: Pixel Image X
        //
        //              y: Pixel Image Y
        public void WorldToImage(float wx, float wy, out float x, out float y)
        {
            // Inverts the 2×2 part of m_trans through its determinant. With m_trans =
            // {2,0,0,-2,100,500}, d = -0.25 and world (110,490) gives pixel (5,5), which
            // ImageToWorld maps back to (110,490). A zero determinant makes d infinite.
            float d = (float)(1f / (m_trans[0] * m_trans[3] - m_trans[1] * m_trans[2]));
            x = (float)((m_trans[3] * wx - m_trans[1] * wy - m_trans[4] * m_trans[3] + m_trans[1] * m_trans[5]) * d);
            y = (float)((m_trans[0] * wy - m_trans[2] * wx - m_trans[0] * m_trans[5] + m_trans[4] * m_trans[2]) * d);
        }
        //
        // Summary:
        // Gets the base layer world coordinates for a given texture coordinate.
        //
        // Parameters: tx: Normalized x value (image X / texture width)
        //
        //               ty: Normalized y value (image Y / texture height)
        //
        //             wx: Projected or lat/long X (World)
        //
        //              wy: Projected or lat/long Y (World)
        public void TexToWorld(float tx, float ty, out double wx, out double wy)
        {
            // Scales normalized coordinates by the full image size. With width 1000, tx = 0.5
            // becomes pixel column 500.
            ImageToWorld(tx * m_width, ty * m_height, out wx, out wy);
        }
        //
        // Summary:
        // Gets the texture coordinates for a given world pointd.
        //
        // Parameters: wx: Projected or lat/long X (World)
        //
        //              wy: Projected or lat/long Y (World)
        //
        //              tx: Normalized x value (image X / texture width)
        //
        //              ty: Normalized y value (image Y / texture height)
        public void WorldToTex(float wx, float wy, out float tx, out float ty)
        {
            // The result is the pixel position divided by the full image size, so (500, 300) on a
            // 1000×600 image gives (0.5, 0.5).
            WorldToImage(wx, wy, out float x, out float y);
            tx = x / m_width;
            ty = y / m_height;
        }
        //
        // Summary:
        // Returns the base layer name.
        //
        // Returns: the string name.
        public override string ToString()
        {
            return Name;
        }
        /// init context menu
        /// 
        public override ContextMenuStrip InitContexMenu()
        {
            // Builds a new menu on every call and stores it in m_menu.
            m_menu = new ContextMenuStrip();
            m_menu.Items.Add(new ToolStripMenuItem("Properties ...", null, new EventHandler(ChangePropertiesClick)));
            if (!m_isView3D)
                m_menu.Items.Add(new ToolStripMenuItem("Zoom to Layer", null, new EventHandler(ViewExtentClick)));
            m_menu.Items.Add("-");
            m_menu.Items.Add(new ToolStripMenuItem("Export to KML ...", null, new EventHandler(ExportDataClick)));
            m_menu.Items.Add("-");
            m_menu.Items.Add(new ToolStripMenuItem("Remove", null, new EventHandler(RemoveLayerClick)));
            return m_menu;
        }

        public override void ChangePropertiesClick(object sender, EventArgs e)
        {
            base.ChangePropertiesClick(sender, e);
            return;
        }
        /// export image to KML file
        public virtual void ExportDataClick(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog spf = new SaveFileDialog();
                spf.Filter = "KML Files (*.kmz,*.kml)|*.kmz;*.kml";
                spf.InitialDirectory = FolderSettings.GetWorkingFolder("");
                if (spf.ShowDialog() == DialogResult.OK)
                {
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(spf.FileName));
                    int zone = 0;
                    var input = EVRALIX.Common.SystemHelpers.InputBox.Show("Enter UTM Zone:\nPositive value is the Northern Hemisphere\nNegative value is the Southern Hemisphere", "UTM Zone", (zone).ToString());
                    // The export runs only when the dialog is confirmed and the text parses as an
                    // integer. A positive zone means the northern hemisphere and a negative one
                    // the southern.
                    if (input.ReturnCode == DialogResult.OK && Int32.TryParse(input.Text, out zone))
                    {
                        ExportKML(spf.FileName, zone);
                    }
                }
            }
            catch (Exception ex)
            {
                SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        //
        // Summary:
        // Write base layer properties to the current MongoDB session
        //
        // Parameters:
        //   writer: the MongoDB writer.
        public override void WriteData(IBsonWriter writer)
        {
            // Field names written here must match the names ReadData switches on. The coordinate
            // system is stored as WKT and only when one is set.
            writer.WriteInt32("width", m_width);
            writer.WriteInt32("height", m_height);
            writer.WriteString("imageFile", m_bmpfile);
            writer.WriteString("worldFile", m_fileName);
            if (m_trans != null)
            {
                writer.WriteStartArray("trans");
                for (int u = 0; u < 6; u++)
                {
                    writer.WriteDouble(m_trans[u]);
                }

                writer.WriteEndArray();
            }

            writer.WriteDouble("level", m_level);
            if (_coordSys != null)
            {
                writer.WriteString("coordSys", _coordSys.WKT);
            }
        }
        //
        // Summary:
        // Read base layer properties from the current MongoDB session
        //
        // Parameters:
        //   reader: the MongoDB reader.
        public override void ReadData(IBsonReader reader)
        {
            // Reads fields until the document ends. Fields of unknown name or type are skipped by
            // the SkipName and SkipValue calls below, and nested documents are always skipped.
            while (reader.ReadBsonType() != 0)
            {
                string name = reader.ReadName();
                switch (reader.GetCurrentBsonType())
                {
                    case BsonType.String:
                        if (name == "worldFile")
                        {
                            m_fileName = reader.ReadString();
                        }
                        else if (name == "imageFile")
                        {
                            m_bmpfile = reader.ReadString();
                        }
                        else if (name == "coordSys")
                        {
                            _coordSysInfo = reader.ReadString();
                            _coordSys = EVRALIX.Common.Mapping.Cartography.GetCoordSys(_coordSysInfo);
                        }

                        break;
                    case BsonType.Int32:
                        if (name == "width")
                        {
                            m_width = reader.ReadInt32();
                        }
                        else if (name == "height")
                        {
                            m_height = reader.ReadInt32();
                        }

                        break;
                    case BsonType.Double:
                        if (name == "level")
                        {
                            m_level = (float)reader.ReadDouble();
                        }

                        break;
                    case BsonType.Array:
                        if (name == "trans")
                        {
                            // The array is expected to hold six doubles.
                            m_trans = m_trans ?? new double[6];
                            reader.ReadStartArray();
                            for (int u = 0; u < 6; u++)
                            {
                                m_trans[u] = reader.ReadDouble();
                            }

                            reader.ReadEndArray();
                        }

                        break;
                    case BsonType.Document:
                        break;
                }

                if (reader.State == BsonReaderState.Name)
                {
                    reader.SkipName();
                }

                if (reader.State == BsonReaderState.Value)
                {
                    reader.SkipValue();
                }
            }
            // When the world file still exists, LoadFromFile re-reads it. This replaces the stored
            // size and coefficients with what the files now say and loads the texture.
            if (File.Exists(m_fileName))
            {
                LoadFromFile(m_fileName);
            }
        }
        //
        // Summary:
        // Write base layer properties to the ini file
        //
        // Parameters:
        //   FileName: the file name to save the layer properties.
        //
        //   Section: the section string.
        public override void WriteSection(string FileName, string Section)

        {
            IniFile fi = new IniFile(FileName);
            fi.WriteString(Section, "LayerType", "Raster");
            fi.WriteString(Section, "Title", Name);
            fi.WriteString(Section, "FileName", m_bmpfile);
            fi.WriteInteger(Section, "Type", (int)m_type);
            // UTM Zone and Units are written as empty strings.
            fi.WriteString(Section, "UTM Zone", "");
            fi.WriteString(Section, "Units", "");
            fi.WriteString(Section, "Width", m_width.ToString());
            fi.WriteString(Section, "Height", m_height.ToString());
            fi.WriteString(Section, "Elevation", m_level.ToString());
            string s = "";
            for (int i = 0; i < 6; i++) s += m_trans[i].ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
            // Six values joined with commas; the trailing comma is trimmed. Values are written
            // with the invariant culture, so the decimal separator never clashes with the split
            // on reading.
            fi.WriteString(Section, "Transformation", s.Substring(0, s.Length - 1));

            fi.Flush();
            fi = null;
        }
        //
        // Summary:
        // Read base layer properties from the provided file name and section
        //
        // Parameters:
        //   FileName: the name of the file to read properties from
        //
        //   Section: the section of the file to read properties
        public override void ReadSection(string FileName, string Section)
        {
            // Reads the keys written by WriteSection except Width and Height. The size is set only
            // when an image is loaded.
            IniFile fi = new IniFile(FileName);
            Name = fi.ReadString(Section, "Title", "");
            m_bmpfile = fi.ReadString(Section, "FileName", "");
            m_level = (float)fi.ReadDouble(Section, "Elevation", -10);
            string s = fi.ReadString(Section, "Transformation", "");
            string[] strs = s.Split(',');
            // Fewer than six parts leave m_trans unchanged. With six or more, a part that fails to
            // parse writes 0 into its slot, because TryParse sets its out value even on failure.
            if (strs.Length >= 6)
            {
                for (int i = 0; i < 6; i++)
                {
                    double.TryParse(strs[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out m_trans[i]);
                }
            }

            fi = null;
        }
        /// <summary>
        /// Used by Map Sapler. write the layer information into file "fo"
        /// </summary>
        /// <param name="fo"></param>
        public override void WriteIniFile(StreamWriter fo, string Section)
        {
            base.WriteIniFile(fo, Section);
            fo.WriteLine("Type={0}", (int)m_type);
            fo.WriteLine("Title={0}", Name);
            fo.WriteLine("FileName={0}", m_bmpfile);
            fo.WriteLine("Elevation={0}", m_level);
            fo.WriteLine("ImageFile={0}", m_bmpfile);
            fo.WriteLine("WorldFile={0}", m_fileName);
          
            string s = "";
            for (int i = 0; i < 6; i++) s += m_trans[i].ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
            fo.WriteLine("Transformation={0}", s.Substring(0, s.Length - 1));
        }
        //
        // Summary:
        // Write base layer properties to the map layers note file
        //
        // Parameters:
        //   fo: the text writer object into map layers note file
        //
        //   Section: the section string
        public void WriteLayerIniFile(StreamWriter fo, string Section)
        {
            base.WriteIniFile(fo, Section);

        }
        //
        // Summary:
        // Read base layer properties from map layers note file
        //
        // Parameters:
        //   fi: the reader object into map layers note file
        //
        //   Section: the section string
        public override void ReadIniFile(IniFile fi, string Section)
        {
            // Reads the keys written by WriteIniFile, then lets the base class read its own keys
            // last. A missing WorldFile keeps the current m_fileName.
            m_type = (LayerType)fi.ReadInteger(Section, "Type", 0);// not type for TSG
            Name = fi.ReadString(Section, "Title", "");
            m_bmpfile = fi.ReadString(Section, "ImageFile", "");
            m_fileName = fi.ReadString(Section, "WorldFile", m_fileName);
            m_level = (float)fi.ReadDouble(Section, "Elevation", -10);
            string str = fi.ReadString(Section, "Transformation", "");
            string[] strs = str.Split(',');
            if (strs.Length >= 6)
            {
                for (int i = 0; i < 6; i++)
                {
                    // Unlike ReadSection, a value that fails to parse keeps the current
                    // coefficient.
                    if (double.TryParse(strs[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double v)) m_trans[i] = v;
                }
            }
            base.ReadIniFile(fi, Section);
        }

        /// <summary>
        /// Releases only the bitmap still waiting for upload. The disposed flag makes repeated
        /// calls do nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    m_pendingBitmap?.Dispose();
                    m_pendingBitmap = null;
                }
                disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer goes through the same Dispose path as an explicit call.
        /// </summary>
        ~RasterLayer()
        {
            Dispose();
        }

    }
}
