using System.Collections.Generic;
using System.IO;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;

namespace EVRALIX.EFDC
{
    // The single source of truth for exporting a layer as a shapefile set
    // (.shp/.shx/.dbf/.prj).
    public static class LayerShapefileExporter
    {
        // Export the layer's cell grid to a shapefile, together with its projection sidecar.
        public static bool Export(EFDC_Layer layer, string? fileName, float[]? data)
        {
            // Returns true once both writes finish. Exceptions from either write propagate to the
            // caller.
            WriteCells(fileName, layer.Model.Grid, data,
                       layer.Parameter?.Name, layer.Parameter?.Abbr);

            WriteProjection(fileName, layer.UtmZone, layer.CoordSys);

            return true;
        }

        // Grid-level half, usable without an EFDC_Layer. When data is null or shorter than the
        // cell count, only geometry/IJ/cell-ID are written.
        public static void WriteCells(string fileName, Grid grid, float[]? data,
                                      string? valueName, string? valueAbbr)
        {
            int nCells = grid.Cells.Count;
            // Data is indexed by grid cell, not by feature. A longer array is accepted and the
            // extra entries are ignored.
            bool hasData = data != null && data.Length >= nCells;
            string fieldName = "";

            var gf = new GeometryFactory();
            var writer = new ShapefileDataWriter(fileName, gf);

            var header = new DbaseFileHeader();
            // Six-digit numeric fields hold IDs up to 999999. The value field is 15 wide with 9
            // decimals, which leaves 5 characters for the sign and integer part.
            header.AddColumn("L", 'N', 6, 0);           // cell ID
            header.AddColumn("I", 'N', 6, 0);           // column
            header.AddColumn("J", 'N', 6, 0);           // row
            if (hasData)
            {
                fieldName = FieldName(valueName, valueAbbr);
                header.AddColumn(fieldName, 'N', 15, 9);
            }
            writer.Header = header;

            var features = new List<IFeature>();
            for (var n = 0; n < nCells; n++)
            {
                var cell = grid.Cells[n];
                // Unplotted cells are skipped, so there can be fewer features than cells. The L
                // column still identifies each cell.
                if (!cell.IsPlotted)
                    continue;

                var points3D = cell.GetPoints(true);
                var coords = new CoordinateZ[points3D.Count];
                for (var i = 0; i < points3D.Count; i++)
                {
                    coords[i] = new CoordinateZ(points3D[i].X, points3D[i].Y, points3D[i].Z);
                }

                // NetTopologySuite needs a closed ring of at least four points, so GetPoints must
                // return one.
                var poly = gf.CreatePolygon(coords);
                var attributes = new AttributesTable();
                // For example, cell ID 0 is written as L = 1.
                attributes.Add("L", cell.ID + 1);           // 1-based for GIS
                attributes.Add("I", cell.Col);
                attributes.Add("J", cell.Row);

                var feature = new Feature(poly, attributes);
                if (hasData)
                    feature.Attributes.Add(fieldName, float.IsNaN(data![n]) ? (object?)null : data![n]);

                features.Add(feature);
            }

            writer.Write(features);
        }

        // A valid UTM zone number takes precedence; the coordinate system's WKT is written
        // only when no zone was given.
        public static void WriteProjection(string? fileName, int utmZone,
                                           ProjNet.CoordinateSystems.CoordinateSystem? coordSys)
        {
            // Zones from -60 to 60 other than 0 win, such as 17 or -17. If neither a zone nor a
            // coordinate system applies, no .prj is written.
            if (utmZone != 0 && utmZone >= -60 && utmZone <= 60)
            {
                Projection.WriteProjectionFile(fileName, utmZone);
                return;
            }

            if (coordSys != null)
            {
                // Written beside the shapefile, so out.shp gets out.prj.
                string prjPath = Path.ChangeExtension(fileName!, ".prj");
                File.WriteAllText(prjPath, coordSys.WKT);
            }
        }

        private static string FieldName(string? name, string? abbr)
        {
            // dBase field names are limited to 10 characters. A longer name switches to the
            // abbreviation when one exists, and the result is still truncated. For example,
            // "Temperature" with no abbreviation becomes "Temperatur".
            string field = ((name == null || name.Length > 10) && !string.IsNullOrEmpty(abbr))
                         ? abbr! : (name ?? "Value");
            return field.Length <= 10 ? field : field.Substring(0, 10);
        }
    }
}
