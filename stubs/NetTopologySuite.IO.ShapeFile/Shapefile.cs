// Stand-in for the shapefile writer and reader of NetTopologySuite.IO.ShapeFile's old API
// (namespace NetTopologySuite.IO), which no registry serves for NetTopologySuite 2.6. Only the
// members that 001, 002, 006 and 020 call. Writing and reading are handed on to the served
// NetTopologySuite.IO.Esri.Shapefile.
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using NetTopologySuite.IO.Esri.Dbf;
using NetTopologySuite.IO.Esri.Dbf.Fields;
using NetTopologySuite.IO.Esri.Shapefiles.Readers;
using NetTopologySuite.IO.Esri.Shapefiles.Writers;

namespace NetTopologySuite.IO
{
    /// <summary>Writes features to a shapefile (.shp, .shx, .dbf) with the columns of Header.</summary>
    public class ShapefileDataWriter
    {
        readonly string path;

        /// <summary>fileName: the shapefile, with or without its .shp extension.</summary>
        public ShapefileDataWriter(string fileName, GeometryFactory geometryFactory)
        {
            path = Path.ChangeExtension(fileName, ".shp");
        }

        public DbaseFileHeader Header { get; set; }

        /// <summary>
        /// A header with one column per attribute of feature: whole numbers N(10,0), other
        /// numbers N(18,8), text C(254), dates D, booleans L; count records.
        /// </summary>
        public static DbaseFileHeader GetHeader(IFeature feature, int count)
        {
            var header = new DbaseFileHeader { NumRecords = count };
            foreach (string name in feature.Attributes.GetNames())
            {
                var type = feature.Attributes.GetType(name);
                type = Nullable.GetUnderlyingType(type) ?? type;
                if (type == typeof(int) || type == typeof(short) || type == typeof(byte) || type == typeof(long) || type == typeof(uint) || type == typeof(ushort))
                    header.AddColumn(name, 'N', type == typeof(long) ? 18 : 10, 0);
                else if (type == typeof(double) || type == typeof(float) || type == typeof(decimal))
                    header.AddColumn(name, 'N', 18, 8);
                else if (type == typeof(DateTime))
                    header.AddColumn(name, 'D', 8, 0);
                else if (type == typeof(bool))
                    header.AddColumn(name, 'L', 1, 0);
                else
                    header.AddColumn(name, 'C', 254, 0);
            }
            return header;
        }

        /// <summary>Writes the features: the shape type is that of the first geometry.</summary>
        public void Write(IEnumerable<IFeature> featureCollection)
        {
            var features = featureCollection.ToList();
            var first = features.FirstOrDefault(f => f.Geometry != null && !f.Geometry.IsEmpty)?.Geometry;
            var shapeType = first == null ? ShapeType.NullShape : Esri.Shapefile.GetShapeType(first);
            var columns = (Header ?? new DbaseFileHeader()).Fields;
            var fields = columns.Select(ToDbfField).ToArray();
            using (var writer = Esri.Shapefile.OpenWrite(path, new ShapefileWriterOptions(shapeType, fields)))
            {
                foreach (var feature in features)
                {
                    writer.Geometry = feature.Geometry;
                    for (int i = 0; i < columns.Length; i++)
                    {
                        object value = feature.Attributes?.GetOptionalValue(columns[i].Name);
                        fields[i].Value = value == null ? null : ToFieldValue(fields[i], value);
                    }
                    writer.Write();
                }
            }
        }

        static DbfField ToDbfField(DbaseFieldDescriptor column)
        {
            switch (column.DbaseType)
            {
                case 'N':
                    if (column.DecimalCount > 0)
                        return new DbfNumericDoubleField(column.Name, column.Length, column.DecimalCount);
                    return column.Length > 10 ? (DbfField)new DbfNumericInt64Field(column.Name, column.Length) : new DbfNumericInt32Field(column.Name, column.Length);
                case 'F':
                    return new DbfFloatField(column.Name, column.Length, column.DecimalCount);
                case 'L':
                    return new DbfLogicalField(column.Name);
                case 'D':
                    return new DbfDateField(column.Name);
                default:
                    return new DbfCharacterField(column.Name, column.Length);
            }
        }

        /// <summary>The attribute value in the column's own type.</summary>
        static object ToFieldValue(DbfField field, object value)
        {
            switch (field)
            {
                case DbfNumericInt32Field _: return Convert.ToInt32(value);
                case DbfNumericInt64Field _: return Convert.ToInt64(value);
                case DbfNumericDoubleField _: return Convert.ToDouble(value);
                case DbfFloatField _: return Convert.ToDouble(value);
                case DbfLogicalField _: return Convert.ToBoolean(value);
                case DbfDateField _: return Convert.ToDateTime(value);
                default: return Convert.ToString(value);
            }
        }
    }

    /// <summary>
    /// Reads a shapefile record by record: ordinal 0 is the geometry, the dBase columns follow.
    /// With only the .dbf present, the geometry is null.
    /// </summary>
    public class ShapefileDataReader : IDisposable
    {
        readonly IDisposable source;
        readonly Func<bool> read;
        readonly Func<Geometry> geometry;
        readonly DbfFieldCollection fields;

        /// <summary>filename: the .shp or .dbf of the shapefile (the extension is swapped as needed).</summary>
        public ShapefileDataReader(string filename, GeometryFactory geometryFactory)
        {
            string shp = Path.ChangeExtension(filename, ".shp");
            if (File.Exists(shp))
            {
                var reader = Esri.Shapefile.OpenRead(shp, new ShapefileReaderOptions { Factory = geometryFactory });
                source = reader;
                read = reader.Read;
                geometry = () => reader.Geometry;
                fields = reader.Fields;
            }
            else
            {
                var reader = new DbfReader(Path.ChangeExtension(filename, ".dbf"), null);
                source = reader;
                read = reader.Read;
                geometry = () => null;
                fields = reader.Fields;
            }
            DbaseHeader = new DbaseFileHeader();
            foreach (var field in fields)
                DbaseHeader.AddColumn(field.Name, (char)field.FieldType, field.Length, field.NumericScale);
        }

        public DbaseFileHeader DbaseHeader { get; }

        /// <summary>Moves to the next record; false past the last.</summary>
        public bool Read()
        {
            return read();
        }

        /// <summary>The current record's geometry (0) or dBase column value (1 on).</summary>
        public object GetValue(int i)
        {
            return i == 0 ? geometry() : fields[i - 1].Value;
        }

        public void Dispose()
        {
            source.Dispose();
        }
    }
}
