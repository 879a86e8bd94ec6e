// Stand-in for the dBase header types of NetTopologySuite.IO.ShapeFile's old API (namespace
// NetTopologySuite.IO), which no registry serves for NetTopologySuite 2.6. Only the members that
// 001, 002, 006 and 020 call: the header's columns, as the shapefile writer and reader use them.
namespace NetTopologySuite.IO
{
    /// <summary>One column of a dBase table.</summary>
    public class DbaseFieldDescriptor
    {
        public string Name { get; set; }

        /// <summary>C (character), N (numeric), F (float), L (logical) or D (date).</summary>
        public char DbaseType { get; set; }

        public int Length { get; set; }
        public int DecimalCount { get; set; }
    }

    /// <summary>The columns of a dBase table and its number of records.</summary>
    public class DbaseFileHeader
    {
        readonly List<DbaseFieldDescriptor> fields = new List<DbaseFieldDescriptor>();

        public DbaseFieldDescriptor[] Fields => fields.ToArray();

        public int NumRecords { get; set; }

        /// <summary>Adds a column; the type is one of C, N, F, L, D.</summary>
        public void AddColumn(string fieldName, char fieldType, int fieldLength, int decimalCount)
        {
            fieldType = char.ToUpperInvariant(fieldType);
            if ("CNFLD".IndexOf(fieldType) < 0)
                throw new ArgumentException("Unknown dBase field type " + fieldType + ".", nameof(fieldType));
            fields.Add(new DbaseFieldDescriptor { Name = fieldName, DbaseType = fieldType, Length = fieldLength, DecimalCount = decimalCount });
        }
    }
}
