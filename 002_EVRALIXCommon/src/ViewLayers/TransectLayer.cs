/*
 * Shows transect lines from cross-section text files as an overlay of Polyline3D objects.
 * LoadFromFile picks the importer by extension, and ImportCrossSection parses name, count and
 * point lines into polylines. After a successful import the ramp limits follow the layer's Z
 * bounds, and 3D views refresh their buffers. DrawTransects renders each polyline as a line strip
 * and as point markers, coloured per vertex from the ramp or with one colour. A static counter
 * shared by all instances supplies layer IDs.
 */
using System;
using System.Linq;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using MongoDB.Bson.Serialization.Attributes;
using OpenTK.Graphics.OpenGL;

using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers.Serializers;

namespace EVRALIX.Common.ViewLayers
{
    [BsonSerializer(typeof(LayerSerializer))]
    public class TransectLayer: OverlayLayer
    {

        /// <summary>
        /// Hides the base Name, so this setter runs only through a TransectLayer reference: it sets
        /// the base name, then passes the shared counter through CheckID and stores the result.
        /// </summary>
        public new string Name
        {
            set
            {
                base.Name = value;
                m_id = CheckID(m_id);
            }

            get { return base.Name; }
        }

        /// <summary>
        /// Shared by every TransectLayer; each constructor takes its value as ID and then
        /// increments it, so two new layers in a row get consecutive IDs.
        /// </summary>
        protected static int m_id = 1;

        #region Constructor
        public TransectLayer(Viewer viewer) : base(viewer)
        {
            m_layerType = "Transects";
            ID = m_id++;
            SetDefaultName();
            m_type = LayerType.Transects;
        }
        #endregion

        #region Public methods
        public override void Draw(Viewer viewer ) 
        {
            if (!m_visible) return;
            UpdateTransformations(viewer);
            UpdateBounds();
            
            DrawTransects();

        }

        /// <summary>
        /// NoShading draws nothing. With a ramp and shading other than Color, each vertex gets the
        /// ramp colour at its Z; otherwise one colour is set before the loop. Lines and markers are
        /// drawn independently, and only Polyline3D objects are drawn.
        /// </summary>
        public void DrawTransects()
        {
            if (m_shading == ShadingStyle.NoShading) return;
            bool colorInterpolation = m_colorramp != null && m_shading != ShadingStyle.Color;

            if(m_showline)
            {
                GL.Enable(EnableCap.LineStipple);
                Viewer.SetLineStyle(m_line);
                GL.LineWidth(m_line.Width);
                if (!colorInterpolation) GL.Color4(m_line.Color);

                Color c;

                for (int i = 0; i < m_objects.Count; i++) 
                { 
                    if (m_objects[i] is Polyline3D)
                    {
                        Polyline3D line = (Polyline3D)m_objects[i];
                        GL.Begin(PrimitiveType.LineStrip);
                        foreach (Geometry.Point3D p in line.Points)
                        {
                             if (colorInterpolation)
                             {
                                 c = m_colorramp.Interpolate((float)p.Z, false);
                                 GL.Color4(c);
                             }
                             m_viewer.Vertex(p.X, p.Y, p.Z, _toViewer);
                        }
                       GL.End();
                    }
                }

                GL.Enable(EnableCap.PointSmooth);
                GL.Disable(EnableCap.LineStipple);
            }
            if(m_showmarker)
            {
                GL.Enable(EnableCap.PointSmooth);
                GL.PointSize(m_size);
                // In single-colour mode this uses the ramp's single colour when a ramp exists,
                // otherwise the line colour.
                if(!colorInterpolation) GL.Color4(m_colorramp != null ? m_colorramp.SingleColor : m_line.Color);
                // One Points block wraps every polyline, so all markers go out in a single
                // Begin/End pair.
                GL.Begin(PrimitiveType.Points); 
                for (int i = 0; i < m_objects.Count; i++) 
                { 
                    if (m_objects[i] is Polyline3D)
                    {
                        Polyline3D line = (Polyline3D)m_objects[i];
                        Color color;
                        foreach (Geometry.Point3D p in line.Points)
                        {
                             if (colorInterpolation)
                             {
                                 color = m_colorramp.Interpolate((float)p.Z, false);
                                 GL.Color4(color);
                             }
                             m_viewer.Vertex(p.X, p.Y, p.Z, _toViewer);
                        }
                    }
                }
                GL.End();
                GL.Disable(EnableCap.PointSmooth);
            }
        }
        #endregion



        #region Import/Export


        /// <summary>
        /// LoadFromFile: Loads points from cross-section files (.xs)
        /// </summary>
        /// <param name="fileName"></param>
        public override void LoadFromFile(String fileName, object options = null)
        {
            bool loaded = false;
            string caption = Path.GetFileNameWithoutExtension(fileName);
            // Lower-casing lets .XS import too; any other extension imports nothing.
            String s = Path.GetExtension(fileName).ToLower();
            if (s == ".xs") loaded = ImportCrossSection(caption, fileName);
            // The projection file is consulted when no system is set or the layer is not spatially
            // referenced; ImportCrossSection sets that flag only on a projection header.
            if (_coordSys == null || !_spatialRef) LoadProjectionFile(fileName);
            if(loaded)
            {
                if (m_colorramp != null) m_colorramp.SetLimits(m_bounds.Min.Z, m_bounds.Max.Z);
                if (m_isView3D) Update3D(m_viewer);
            }
        }

        /// <summary>
        /// Returns false without changing state when the file is missing. Otherwise the spatial
        /// flag is cleared and the file is read as blocks: optional comment lines, a name line, a
        /// count line and that many point lines. For example T1, 3, "0,0,5", "10 0 4", "20,0" give
        /// polyline T1 with points (0,0,5), (10,0,4) and (20,0,0).
        /// </summary>
        public bool ImportCrossSection(string caption, String fileName)
        {
            bool success = false;
            if (!File.Exists(fileName)) return success;
            int id = 0;
            Polyline3D poly = null;

            IsSpatialRef = false;
            try
            {
                Regex  rx;
                rx = new Regex("[\\s,]+");

                using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    try
                    {
                        while (!sr.EndOfStream)
                        {
                            // Lines begin with * or # are comments
                            String line = sr.ReadLine().Trim();
                            // Substring(12) drops the 12-character prefix and keeps the rest as
                            // the coordinate system text.
                            if (line.StartsWith("*Projection=") || line.StartsWith("$Projection="))
                            {
                                _coordSysInfo = line.Substring(12);
                                _coordSys = Cartography.GetCoordSys(_coordSysInfo);
                                _spatialRef = true;
                            }
                            // Skips consecutive comment lines, still catching projection headers,
                            // and stops at a non-comment line, an empty line or end of file.
                            while (!sr.EndOfStream && !String.IsNullOrEmpty(line) && 
                                (line[0] == '*' || line[0] == '#' || line[0] == '$' || line[0] == '!'))
                            {
                                line = sr.ReadLine().Trim();
                                if (line.StartsWith("*Projection=") || line.StartsWith("$Projection="))
                                {
                                    _coordSysInfo = line.Substring(12);
                                    _coordSys = Cartography.GetCoordSys(_coordSysInfo);
                                    _spatialRef = true;
                                }
                            }
                            String id_name;
                            // An empty name line gets a per-call generated name, so the first
                            // unnamed block becomes Line1.
                            if(String.IsNullOrEmpty(line))
                            {
                                id_name = "Line" + (++id).ToString();
                            }
                            else
                            {
                                id_name = line;
                            }
                            line = sr.ReadLine();
                            String[] parts = rx.Split(line.Trim());

                            if(parts[0].Length > 0)
                            {
                                int nsec = Utilities.ParseInt(parts[0]);
                                
                                if (nsec > 1)
                                {
                                    poly = new Polyline3D();
                                    poly.Name = id_name;
                                    // Read cross-sections
                                    for(int i = 0; i < nsec; i++)
                                    {
                                        line = sr.ReadLine();
                                        parts = rx.Split(line.Trim());
                                        // Needs at least x and y; Z defaults to 0 when absent or
                                        // unparsable, and a line whose x or y fails still counts
                                        // toward nsec.
                                        if (parts.Length > 1)
                                        {
                                            double x = 0, y = 0, z = 0;
                                            if (parts.Length > 2) double.TryParse(parts[2], out z);
                                            if (double.TryParse(parts[0], out x) && double.TryParse(parts[1], out y))
                                            {
                                                poly.Add(new Geometry.Point3D(x,y,z));
                                            }
                                        }
                                    }
                                    poly.Parent = (OverlayLayer)this;
                                    Add(poly);
                                }
                            }
                        }
                        // True when the layer holds any objects, including ones present before
                        // this call.
                        success = m_objects.Count > 0;
                    }
                    catch (Exception e)
                    {
                        // Errors after opening are only written to the console and leave success
                        // false; failures opening the file reach the outer handler, which shows an
                        // error.
                        Console.Write("Error: " + e.Message);
                    }
                }
          
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
            // Recorded even when nothing was imported.
            m_fileName = fileName;
            return success;
        }
        #endregion

        public override string GetInfo()
        {
            return string.Format("Scatter Layer:\nNumber of objects: {0}", m_objects.Count);
        }

    }


}
