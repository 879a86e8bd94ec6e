/*
 * Maps Point3D to BSON and back. A point is written by its own Write method and read by Read when
 * the current value is an array, and null is written and read as a BSON null.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization;

using MongoDB.Bson.Serialization.Serializers;

namespace EVRALIX.Common.Geometry.Serializers
{
    public class Point3DSerializer : SerializerBase<Point3D>
    {
        public override Point3D Deserialize(BsonDeserializationContext context, BsonDeserializationArgs args)
        {
            // Only an array yields a point; a null is consumed, and any other type also returns
            // null.
            Point3D pt = null;
            var reader = context.Reader;
            var type = reader.CurrentBsonType;
            switch (type)
            {
                case BsonType.Array:
                    pt = new Point3D();
                    pt.Read(reader);
                    break;
                case BsonType.Null:
                    reader.ReadNull();
                    break;
            }
            return pt;
        }

        public override void Serialize(BsonSerializationContext context, BsonSerializationArgs args, Point3D pt)
        {
            var writer = context.Writer;
            if (pt != null)
            {
                // The second argument is passed as null and Write decides the layout, which
                // Deserialize only accepts back when it is an array.
                pt.Write(writer, null);
            }
            else
            {
                writer.WriteNull();
            }
        }

    }
}
