/*
 * Converts Bounds values to and from BSON for the MongoDB driver. A non-null Bounds is written by
 * its own WriteData and null as a BSON null. Reading rebuilds a Bounds through ReadData only when
 * the current value is an array.
 */
using System;

using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Options;
using MongoDB.Bson.Serialization.Serializers;

namespace EVRALIX.Common.Geometry.Serializers
{
    public class BoundsSerializer : SerializerBase<Bounds>
    {
        public override Bounds Deserialize(BsonDeserializationContext context, BsonDeserializationArgs args)
        {
            // Stays null both for a BSON null and for any type other than an array, so callers get
            // null in either case.
            Bounds bounds = null;
            var reader = context.Reader;
            var type = reader.CurrentBsonType;
            switch (type)
            {
                case BsonType.Array:
                    bounds = new Bounds();
                    bounds.ReadData(reader);
                    break;
                case BsonType.Null:
                    reader.ReadNull();
                    break;
            }
            return bounds;
        }

        public override void Serialize(BsonSerializationContext context, BsonSerializationArgs args, Bounds bounds)
        {
            var writer = context.Writer;

            if (bounds == null)
            {
                writer.WriteNull(); 
                return;
            }
 
            bounds.WriteData(writer);
        }
    }
}
