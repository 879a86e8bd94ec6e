/*
 * Stores a Spline as a BSON document with a count and a points array of its control points, each
 * handled by the registered Point3D serializer through BsonSerializer. Reading looks only at the
 * points array and adds each point to a new Spline in array order. The count and any string,
 * boolean, int or sub-document field are skipped, so a polyline document read as a spline keeps
 * just its points.
 */
using System;

using MongoDB.Bson;
using MongoDB.Bson.IO;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Serializers;

namespace EVRALIX.Common.Geometry.Serializers
{
    public class SplineSerializer : SerializerBase<Spline> 
    {
        const string _points = "points";

        public override void Serialize(BsonSerializationContext context, BsonSerializationArgs args, Spline line)
        {
            var writer = context.Writer;

            if (line == null)
            {
                context.Writer.WriteNull();
                return;
            }
         
            // Count sets how many entries of Controls are written, so a Spline with 4 controls
            // gives count 4 and four array entries.
            int n = line.Count;

            writer.WriteStartDocument();
            writer.WriteName("count");
            writer.WriteInt32(n);
            writer.WriteStartArray(_points);
            for (int i = 0; i < n; i++)
            {
                BsonSerializer.Serialize<Point3D>(writer, line.Controls[i]);
            }
            writer.WriteEndArray();

            writer.WriteEndDocument();

        }

        public override Spline Deserialize(BsonDeserializationContext context, BsonDeserializationArgs args)
        {
            // A BSON null returns null, while any other non-document type returns this empty
            // spline.
            Spline ln = new();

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
                            case BsonType.Array:
                                if (fieldName == _points)
                                {
                                    reader.ReadStartArray();  // Start reading the array
                                    // ReadBsonType reports the array's end as EndOfDocument, which
                                    // ends this loop before ReadEndArray.
                                    while (reader.ReadBsonType() != BsonType.EndOfDocument)
                                    {
                                        Point3D pt = BsonSerializer.Deserialize<Point3D>(reader);
                                        ln.Add(pt);
                                    }
                                    reader.ReadEndArray();
                                }
                                break;
                            case BsonType.Document:
                            case BsonType.String:
                            case BsonType.Boolean:
                            case BsonType.Int32:
                                // These types are not read here; the skip step below consumes
                                // their values.
                                break;
                            default:
                                Console.WriteLine(fieldName + ": " + type.ToString());
                                break;
                        }

                        // see if any pending name or value must be skipped
                        if (reader.State == BsonReaderState.Name)
                        {
                            reader.SkipName();
                        }
                        // Any value the switch left unread is skipped, so the next field's
                        // ReadBsonType finds the reader in step.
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
