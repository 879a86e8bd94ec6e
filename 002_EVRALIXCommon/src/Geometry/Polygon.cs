/*
 * Groups point rings with a name, an owning layer and a closed flag. Containment is tested by
 * PointInPolygon across all rings together, and ToJSON emits a GeoJSON geometry whose type follows
 * IsClosed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using EVRALIX.Common.ViewLayers;

using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;

namespace EVRALIX.Common.Geometry
{
    public class Polygon
    {
        public string Name = string.Empty;
        public OverlayLayer Parent;
        protected List<PointCollection> m_rings = new List<PointCollection>();
        protected Bounds m_bounds = new Bounds();
        protected bool m_closed = false;

        protected int m_count;

        public List<PointCollection> Rings
        {
            get { return m_rings; }
            set { m_rings = value; }
        }
        public Bounds Bounds
        {
            get { return m_bounds; }
        }
        public bool IsClosed
        {
            get { return m_closed; }
            set { m_closed = value; }
        }
        public bool Contains(Point3D point, bool winding=false)
        {
            return PointInPolygon.CrossingsTest(point, this, winding);
        }
        public string ToJSON()
        {
            // Closed shapes are written as a Polygon and open ones as a MultiLineString, with each
            // ring's PointCollection.ToJSON array as one element; no rings gives empty
            // coordinates.
            string coords = "";
            int nRings = m_rings.Count;
            if (nRings > 0)
            {
               string[] strXY = new string[nRings];
                for (int n = 0; n < nRings; n++)
                {
                    strXY[n] = m_rings[n].ToJSON();
                }
                coords = String.Join(",", strXY);
            }
            // PointCollection has the outer square brackets, we don't add here.
            string json = "{\"type\":" + (m_closed ? "\"Polygon\"" : "\"MultiLineString\"");
            json += ",\"coordinates\":[" + coords + "]}";

            return json;
        }
    }
}
