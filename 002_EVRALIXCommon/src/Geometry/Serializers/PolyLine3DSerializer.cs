/*
 * Stores a Polyline3D as one BSON document holding its name, numeric type, closed flag, point
 * count, an array of points and, when set, its pen under linestyle. Each point goes through
 * BsonSerializer for Point3D, so its layout is whatever serializer is registered for that type.
 * Reading walks the fields in any order, matching each by both BSON type and name, and skips
 * whatever it did not consume. The count field is written but never read back; the number of
 * points comes from the array length.
 */
using System;
using System.Drawing;

using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Serializers;
using MongoDB.Bson;
using MongoDB.Bson.IO;
using EVRALIX.Common.Graphics.Serializers;

namespace EVRALIX.Common.Geometry.Serializers
{
    public class Polyline3DSerializer : SerializerBase<Polyline3D>
    {
        /// <summary>
        /// Field names shared by Serialize and Deserialize; renaming one stops documents written
        /// under the old name from being read back.
        /// </summary>
        const string _closed = "closed";
        const string _count = "count";
        const string _style = "linestyle";
        const string _type = "type";
        const string _points = "points";
        const string _name = "name";

        public override void Serialize(BsonSerializationContext context, BsonSerializationArgs args, Polyline3D line)
        {
            var writer = context.Writer;

            if (line == null)
            {
                context.Writer.WriteNull();
                return;
            }

            // n bounds both the written count and the loop, so count always equals the number of
            // array entries written.
            int n = line.PointCount;

            writer.WriteStartDocument(); // The BSON document itself
            writer.WriteString(_name, line.Name);
            writer.WriteInt32(_type, (int)line.Type);
            writer.WriteBoolean(_closed, line.IsClosed);
            writer.WriteInt32(_count, n);

            writer.WriteStartArray(_points); // An array within the document
            for (int i = 0; i < n; i++)
            {
                BsonSerializer.Serialize<Point3D>(writer, line.Points[i]);
            }
            writer.WriteEndArray();
            // Without a Style the linestyle field is left out, and reading then leaves Style as
            // the new Polyline3D has it.
            if (line.Style != null)
                line.Style.WritePen(writer, _style);

            writer.WriteEndDocument();
        }

        public override Polyline3D Deserialize(BsonDeserializationContext context, BsonDeserializationArgs args)
        {
            // Created up front, so a top-level type other than a document or null returns this
            // empty polyline rather than null.
            Polyline3D ln = new();

            var reader = context.Reader;
            var type = reader.CurrentBsonType;
            switch (type)
            {
                case BsonType.Document:
                    reader.ReadStartDocument();

                    while (reader.ReadBsonType() != BsonType.EndOfDocument)
                    {
                        var fieldName = reader.ReadName();
                        var nexttype = reader.GetCurrentBsonType();
                        switch (nexttype)
                        {
                            case BsonType.String:
                                if (fieldName == _name) ln.Name = reader.ReadString();
                                break;
                            case BsonType.Boolean:
                                if (fieldName == _closed) ln.IsClosed = reader.ReadBoolean();
                                break;
                            case BsonType.Int32:
                                // The count field also arrives in this case, but only type matches
                                // by name, so count falls through and is skipped below.
                                if (fieldName == _type) ln.Type = (PolylineType)reader.ReadInt32();
                                break;
                            case BsonType.Array:
                                if (fieldName == _points)
                                {
                                    reader.ReadStartArray();  // Start reading the array
                                    // Inside an array, ReadBsonType reports EndOfDocument at the
                                    // array's end; a stored array of 3 points adds 3 points in the
                                    // same order.
                                    while (reader.ReadBsonType() != BsonType.EndOfDocument)
                                    {
                                        Point3D pt = BsonSerializer.Deserialize<Point3D>(reader);
                                        ln.Add(pt);
                                    }
                                    reader.ReadEndArray();
                                }
                                break;
                            case BsonType.Document:
                                if (fieldName == _style)
                                {
                                    // A black pen is created only when Style is null, and ReadPen
                                    // then fills it from the sub-document.
                                    ln.Style = ln.Style ?? new Pen(Color.Black);
                                    ln.Style.ReadPen(reader);
                                }
                                break;
                            default:
                                // Other BSON types only log the field name; their value is skipped
                                // below.
                                Console.WriteLine(fieldName + ": " + type.ToString());
                                break;
                        }

                        // see if any pending name or value must be skipped
                        if (reader.State == BsonReaderState.Name)
                        {
                            reader.SkipName();
                        }
                        // A case whose name did not match, such as count, leaves its value unread
                        // in the Value state; skipping it puts the reader at the next field so the
                        // loop's ReadBsonType stays in step.
                        if (reader.State == BsonReaderState.Value)
                        {
                            reader.SkipValue();
                        }
                    }

                    reader.ReadEndDocument();
                    break;
                case BsonType.Null:
                    reader.ReadNull();
                    return null;
            }

            return ln;
        }

    }
}
