/*
 * Lets the MongoDB BSON layer store a Point3D as an array of three doubles through Point3D.Write
 * and Point3D.Read, and maps BSON null to and from a null point.
 */
using EVRALIX.Common.Geometry;
using MongoDB.Bson;
using MongoDB.Bson.IO;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Serializers;

namespace EVRALIX.Common.Geometry.Serializers
{
    public class Point3DSerializer : SerializerBase<Point3D>
    {
        public override Point3D Deserialize(BsonDeserializationContext context, BsonDeserializationArgs args)
        {
            Point3D pt = null;

            IBsonReader reader = context.Reader;
            BsonType type = reader.CurrentBsonType;

            // Any current BSON type other than an array or null is not consumed, and null is
            // returned.
            if (type == BsonType.Array)
            {
                pt = new Point3D();
                pt.Read(reader);
            }
            else if(type == BsonType.Null)
            {
                reader.ReadNull();
            }

            return pt;
        }

        public override void Serialize(BsonSerializationContext context, BsonSerializationArgs args, Point3D pt)
        {
            IBsonWriter writer = context.Writer;
            // A null name makes Write open an unnamed array at the writer's current position.
            if (pt != null) pt.Write(writer, null);
            else writer.WriteNull();
        }
    }
}
