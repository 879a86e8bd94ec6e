/*
 * Loads a set of georeferenced map images, described by an INI georef file, into one layer, and
 * draws, re-projects, serializes and exports them as a group. LoadFromFile reads the file twice.
 * The first pass sums an estimate of texture memory and derives a downscale factor if that much
 * memory cannot be reserved. The second pass builds an affine pixel-to-world transform for each
 * image and creates a RasterLayer with that factor. Draw, SetCoordSys and ExportKML then iterate
 * the shared m_images list, and ReadData rebuilds the whole layer by calling LoadFromFile again on
 * the stored file name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Runtime;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using Projection = EVRALIX.Common.Mapping.Projection;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.UnitConversion;
using MongoDB.Bson.IO;
using ProjNet.CoordinateSystems;
using EVRALIX.Common.SystemHelpers;
using DialogResult = System.Windows.Forms.DialogResult;

namespace EVRALIX.Common.ViewLayers
{
    public class GeoImageLayer : Layer
    {
        /// <summary>
        /// Child rasters owned by this layer, in georef file order; Draw, SetCoordSys and ExportKML
        /// all walk this list.
        /// </summary>
        protected List<RasterLayer> m_images = new List<RasterLayer>();

        public List<RasterLayer> Images { get { return m_images; } set { m_images = value; } }

        /// <summary>
        /// Explicitly set the coordinate system of the layer and its images
        /// </summary>
        /// <param name="coordSys">The new coordinate system</param>
        /// <param name="update">Update the layer after the change</param>
        public override void SetCoordSys(CoordinateSystem coordSys, bool update = false)
        {
            // Re-assigning the same coordinate system does nothing, so the child rasters are not
            // reprojected.
            if (coordSys == _coordSys) return;

            // Child rasters are only switched when the layer already had a coordinate system; on
            // first assignment only the base layer state is set.
            if (_coordSys != null)
            {
                try
                {
                    // A failing raster stops the loop and the exception is swallowed, so later
                    // rasters keep their old system while the layer still takes the new one below.
                    foreach (RasterLayer R in m_images)
                    {
                        R.SetCoordSys(coordSys);
                    }
                }
                catch (System.Exception)
                {

                }
            }
            // The base call stores the new system and applies the optional update even when
            // reprojecting the rasters failed.
            base.SetCoordSys(coordSys, update);
        }
        
        

        /// <summary>
        /// Construct a new Geo image Layer
        /// </summary>
        /// <param name="viewer">The <see cref="Viewer"/> object that this layer belongs to </param>
        /// <param name="id">The Handle of the Layer</param>
        /// <param name="isView3D">This layer is part of a 3D view</param>
        public GeoImageLayer(Viewer viewer, int id, bool isView3D = false)
            : base(id)
        {
            m_type = LayerType.GeoImages;
            m_isView3D = isView3D;
            m_viewer = viewer;
            // Built after m_isView3D is set, because the menu omits "Zoom to Layer" for 3D views.
            InitContexMenu();
        }

        /// <summary>
        /// Draw the Layer
        /// </summary>
        public override void Draw(Viewer viewer)
        {
            // IsReDrawn stops repeated drawing of the same layer until something clears the flag.
            if (!m_visible || IsReDrawn) return;
            UpdateTransformations(viewer);

            foreach (RasterLayer G in m_images)
            {
                // The child flag is cleared first so each raster actually draws even if it was
                // drawn before.
                G.IsReDrawn = false;
                G.Draw(viewer);
            }
            IsReDrawn = true;
        }

        /// <summary>
        /// Load Map Images from georef file
        /// </summary>
        /// <param Name="georef file"></param>
        public override void LoadFromFile(string fileName, object options = null)
        {
            // Georef layout: a GeoRefMain section with Projection and nMaps, then sections
            // GeoMap_001, GeoMap_002 and so on, each holding FileName and control points.
            string S;
            double mem_required = 0, scale_factor = 1;
            int x1, y1, x2, y2;
            double UTM_x1, UTM_y1, UTM_x2, UTM_y2;
            double[] xform = new double[6];

            // Relative image names in the georef file are resolved against its folder, which also
            // becomes the current directory until the end of the method.
            string WorkingDir = Path.GetDirectoryName(fileName);
            string temp = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(WorkingDir);

            IsSpatialRef = false;

            IniFile file = new IniFile(fileName);
            string Section = "GeoRefMain";

            // A non-empty Projection entry sets the coordinate system and marks the layer as
            // spatially referenced; otherwise the projection file is tried at the end.
            _coordSysInfo = file.ReadString(Section, "Projection", "");
            if (!String.IsNullOrEmpty(_coordSysInfo))
            {
                _coordSys = Cartography.GetCoordSys(_coordSysInfo);
                _spatialRef = true;
            }
            int images = file.ReadInteger(Section, "nMaps", 0);
            /// check how much memory needed
            for (int imageNum = 1; imageNum <= images; imageNum++)
            {
                // The D3 format gives three-digit section names, for example image 7 reads section
                // GeoMap_007.
                Section = string.Format("GeoMap_{0:D3}", imageNum);
                S = file.ReadString(Section, "FileName", "");
                if (!string.IsNullOrWhiteSpace(S))
                {
                    S = Path.Combine(WorkingDir, S);
                    if (File.Exists(S))
                    {
                        // The image is opened only to read its size, without validating the image
                        // data, and is disposed at once.
                        using (FileStream fs = new FileStream(S, FileMode.Open, FileAccess.Read,FileShare.ReadWrite))
                        {
                            // get information about existing image bands
                            Image front = Image.FromStream(fs, false, false);

                            int width = front.Width;
                            int height = front.Height;
                            front.Dispose();
                            // pixel depending of image       
                            int depth = 32;
                            // gl texture required memory
                            int texMemory = (int)((((long)depth * width * height) / 1024) / 1024 / 8);

                            // A 1.5 margin is added to each image, and the running total is what
                            // MemoryFailPoint is asked to reserve.
                            double totalMemoryNeeded = 1.5 * texMemory;
                            mem_required += totalMemoryNeeded;
                            try
                            {
                                MemoryFailPoint MF = new MemoryFailPoint((int)mem_required);
                            }
                            catch(InsufficientMemoryException)
                            {
                                // When the check fails after some images fit, the factor grows
                                // with the share that did not fit. For example, with 9 images
                                // failing at image 5 it is sqrt(10 / 4), about 1.58.
                                if (imageNum != 1)
                                {
                                    scale_factor = Math.Sqrt((double)(images + 1) / (imageNum - 1));
                                }
                                else // imageNum == 1
                                {
                                    // When even the first image does not fit, the required amount
                                    // is halved, then quartered and so on until a reservation
                                    // succeeds. Success at a divisor of 4 with 1 image gives
                                    // sqrt(1 * 4 * 2), about 2.83, and 101 ends the inner loop.
                                    imageNum = 2;
                                    while (imageNum < 100)
                                    {
                                        try
                                        {
                                            MemoryFailPoint MF = new MemoryFailPoint((int)(mem_required / imageNum));
                                            scale_factor = Math.Sqrt(images * imageNum * 2);
                                            imageNum = 101;
                                        }
                                        catch
                                        {
                                            imageNum *= 2;
                                        }
                                    }
                                    if (imageNum == 100)
                                        return;
                                }
                                // Setting the counter to images ends the outer loop after this
                                // iteration, because one scale factor is applied to all images.
                                imageNum = images;
                                continue;
                            }
                        }
                    }
                }
            }
            /// reread file
            file = new IniFile(fileName);
            Section = "GeoRefMain";
            images = file.ReadInteger(Section, "nMaps", 0);

            for (int imageNum = 1; imageNum <= images; imageNum++)
            {
                Section = string.Format("GeoMap_{0:D3}", imageNum);
                S = file.ReadString(Section, "FileName", "");
                // Only the file name part of the entry is kept, so images are always looked up
                // directly in the georef file's folder.
                S = Path.GetFileName(S);
                if (!string.IsNullOrWhiteSpace(S))
                {
                    S = Path.Combine(WorkingDir, S);

                    if (File.Exists(S))  // Image file exists: continue
                    {
                        Affine A = new Affine();
                        A.Init();
                        int points = file.ReadInteger(Section, "Count", 0);
                        // With fewer than two listed points, the transform comes from the fixed
                        // pair keys pPt1/wPt1 and pPt2/wPt2 (pixel and world), and missing keys
                        // default to 0.
                        if (points < 2)
                        {
                            x1 = file.ReadInteger(Section, "pPt1X", 0);
                            y1 = file.ReadInteger(Section, "pPt1Y", 0);
                            UTM_x1 = file.ReadDouble(Section, "wPt1X", 0.0);
                            UTM_y1 = file.ReadDouble(Section, "wPt1Y", 0.0);
                            A.Add(x1, y1, UTM_x1, UTM_y1);
                            x2 = file.ReadInteger(Section, "pPt2X", 0);
                            y2 = file.ReadInteger(Section, "pPt2Y", 0);
                            UTM_x2 = file.ReadDouble(Section, "wPt2X", 0.0);
                            UTM_y2 = file.ReadDouble(Section, "wPt2Y", 0.0);
                            A.Add(x2, y2, UTM_x2, UTM_y2);
                            xform = A.Finalize();
                        }
                        else
                        {
                            for (int i = 0; i < points; i++)
                            {
                                // Each PointN entry is "pixelX,pixelY,worldX,worldY". A part that
                                // fails to parse leaves 0, and a short entry makes the indexing
                                // throw.
                                string point = file.ReadString(Section, $"Point{i + 1}", "");
                                string[] vals = point.Split(',');
                                int.TryParse(vals[0], out x1);
                                int.TryParse(vals[1], out y1);
                                double.TryParse(vals[2], out UTM_x1);
                                double.TryParse(vals[3], out UTM_y1);
                                A.Add(x1, y1, UTM_x1, UTM_y1);
                            }
                            xform = A.Finalize();
                        }

                        try
                        {
                            // Order matters: the coordinate system is set before the bitmap is
                            // resized and the texture is loaded, and the transform is assigned
                            // again after resizing.
                            RasterLayer R = new RasterLayer(m_viewer, S, xform, scale_factor);
                            R.Name = Path.GetFileNameWithoutExtension(S);
                            R.ImageFile = S;
                            R.SetCoordSys(_coordSys);
                            R.ResizeBitmap();
                            R.Transformation = xform;
                            R.LoadTexture();
                            m_images.Add(R);
                            // The layer bounds grow to include each successfully loaded raster.
                            m_bounds.Check(R.Bounds);
                        }
                        catch (Exception ex)
                        {
                            // A raster that fails to load is reported and skipped; the remaining
                            // images still load.
                            ErrorHelpers.Instance.GenericErrorHandler(ex);
                        }
                    }
                    else
                    {
                        System.Console.WriteLine("Cannot load file " + S);
                    }
                }
            }

            // The projection file is consulted when the georef file gave no usable projection.
            if (_coordSys == null || _spatialRef != true)
            {
                LoadProjectionFile(fileName);
            }
            m_fileName = fileName;
            file = null;
            // Restores the current directory that was changed at the start.
            Directory.SetCurrentDirectory(temp);
        }

        /// <summary>
        /// Initialize the ContextMenuStrip for the Image layer
        /// </summary>
        /// <returns>A new ContextMenuStrip.</returns>
        public override ContextMenuStrip InitContexMenu()
        {
            // create a new context menu
            m_menu = new ContextMenuStrip();           
            m_menu.Items.Add(new ToolStripMenuItem("Properties" + " ...", null, ChangePropertiesClick));
            if (!m_isView3D)
                m_menu.Items.Add(new ToolStripMenuItem("Zoom to Layer", null, ViewExtentClick));
            m_menu.Items.Add(new ToolStripMenuItem("Export to KML" + " ...", null, ExportDataClick));
            m_menu.Items.Add(new ToolStripMenuItem("Remove", null, RemoveLayerClick));
            return m_menu;
        }

        /// <summary>
        /// Asks for a KML/KMZ target file and a UTM zone, then exports. A cancelled prompt or a
        /// non-numeric zone exits without writing.
        /// </summary>
        public void ExportDataClick(object sender, EventArgs e)
        {
            try
            {
                /// set save file Dialog for KML/z files
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Filter = "KML Files (*.kmz,*.kml)|*.kmz;*.kml";
                dlg.InitialDirectory = FolderSettings.GetWorkingFolder("");

                if (dlg.ShowDialog() == DialogResult.OK) /// dialog is ok, export GeoImage
                {
                    int utm_zone = 0;
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
                    InputBoxResult input = InputBox.Show("Enter UTM Zone:\n" +
                        "Positive value is the Northern Hemisphere\n" +
                        "Negative value is the Southern Hemisphere", "UTM Zone", utm_zone.ToString());
                    if (input.ReturnCode == DialogResult.OK)
                    {
                        if (Int32.TryParse(input.Text, out utm_zone))
                        {
                            ExportKML(dlg.FileName, utm_zone);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes one KML GroundOverlay per raster. Each overlay places the image by its four
        /// corners, converted from pixels to world coordinates and then from UTM in the given zone
        /// to longitude and latitude. Always returns true; write errors are reported through
        /// ShowReadWriteFileError.
        /// </summary>
        public bool ExportKML(string fileName, int utm_zone)
        {
            double x, y;
            float[] x_pix = new float[4];
            float[] y_pix = new float[4];
            double[] long_geos = new double[4];
            double[] lat_geos = new double[4];

            Projection projection = new Projection();
            projection.Zone = utm_zone;

            try
            {
                StreamWriter stream = new StreamWriter(fileName);
                try
                {
                    stream.WriteLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                    stream.WriteLine("<kml xmlns=\"http://www.opengis.net/kml/2.2\" ");
                    stream.WriteLine("xmlns:gx=\"http://www.google.com/kml/ext/2.2\">");
                    stream.WriteLine("<Folder>");
                    stream.WriteLine("  <name> Ground Overlays </name>");

                    foreach (RasterLayer layer in m_images)
                    {
                        // Corner order is lower-left, lower-right, upper-right, upper-left, with
                        // pixel row Height-1 as the bottom. gx:LatLonQuad expects this
                        // counter-clockwise order, starting at lower-left.
                        x_pix[0] = 0;
                        x_pix[1] = layer.Width - 1;
                        x_pix[2] = layer.Width - 1;
                        x_pix[3] = 0;
                        y_pix[0] = layer.Height - 1;
                        y_pix[1] = layer.Height - 1;
                        y_pix[2] = 0;
                        y_pix[3] = 0;

                        for (int i = 0; i < 4; i++)
                        {
                            layer.ImageToWorld(x_pix[i], y_pix[i], out x, out y);
                            projection.UTM_2_Geo(x, y, out long_geos[i], out lat_geos[i]);
                        }
                        stream.WriteLine("  <GroundOverlay>");
                        stream.WriteLine("\t    <name>" + layer.Name + "</name>");
                        stream.WriteLine("\t    <Icon>");

                        // The href holds only the image file name, so the image is expected next
                        // to the KML file.
                        stream.WriteLine("\t\t    <href>" + Path.GetFileName(layer.FileName) + "</href>");
                        stream.WriteLine("\t\t    <viewBoundScale>0.75</viewBoundScale>");
                        stream.WriteLine("\t    </Icon>");
                        stream.WriteLine("      <gx:LatLonQuad>");
                        stream.WriteLine("          <coordinates>");

                        for (int i = 0; i < 4; i++)
                        {
                            // The invariant culture keeps a decimal point in coordinates whatever
                            // the system locale is.
                            stream.WriteLine(string.Format(CultureInfo.InvariantCulture, "          {0},{1}", long_geos[i], lat_geos[i]));
                        }
                        stream.WriteLine("          </coordinates>");
                        stream.WriteLine("      </gx:LatLonQuad>");
                        stream.WriteLine("  </GroundOverlay>");

                    }
                    stream.WriteLine("</Folder>");
                    stream.WriteLine("</kml>");
                }
                finally
                {
                    stream?.Dispose();
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }

            return true;
        }

        /// <summary>
        /// Write extra BSON data
        /// </summary>
        /// <param Name="writer">The BSON Writer</param>
        public override void WriteData(IBsonWriter writer)
        {
            // Only the georef file name is stored; ReadData rebuilds the images from it.
            writer.WriteString("fileName", m_fileName);
        }

        /// <summary>
        /// Read extra BSON data
        /// </summary>
        /// <param Name="reader">The BSON Reader</param>
        public override void ReadData(IBsonReader reader)
        {
            // Every field other than a string named fileName is skipped, so unknown or extra
            // fields are tolerated.
            while (reader.ReadBsonType() != MongoDB.Bson.BsonType.EndOfDocument)
            {
                string fieldName = reader.ReadName();
                MongoDB.Bson.BsonType fieldType = reader.GetCurrentBsonType();
                if (fieldType == MongoDB.Bson.BsonType.String && fieldName == "fileName")
                {
                    m_fileName = reader.ReadString();
                }

                if (reader.State == BsonReaderState.Name)
                    reader.SkipName();

                if (reader.State == BsonReaderState.Value)
                    reader.SkipValue();   
            }
            /// Reload original file
            if (File.Exists(m_fileName))
            {
                LoadFromFile(m_fileName);
            }
        }


        public override void WriteIniFile(StreamWriter fo, string Section)
        {

            base.WriteIniFile(fo, Section);
        }
        public override void WriteIniFile(IniFile fi, string Section)
        {

            base.WriteIniFile(fi, Section);
        }
        
        /// <summary>
        /// Read data specific to the geo image layer from ini file
        /// </summary>
        /// <param Name="fi"></param>
        /// <param Name="Section"></param>
        public override void ReadIniFile(IniFile fi, string Section)
        {

            base.ReadIniFile(fi, Section);
        }

    }
}
