/*
 * Converts layers to and from BSON documents. Write emits a null for a missing layer; otherwise it
 * writes a document holding the name, the layer's Type as an int, and then whatever the layer's
 * own WriteData adds. Read creates an instance of the requested type and lets ReadData read the
 * fields. The untyped serializer takes that type from the nominal type of the deserialization, and
 * the spline serializer fixes it to SplineLayer, so the stored type field never chooses the class.
 */
using System;

using MongoDB.Bson;
using MongoDB.Bson.IO;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Serializers;

namespace EVRALIX.Common.ViewLayers.Serializers
{
    /// <summary>
    /// Writes a layer as a document: its name and type, then what the layer's WriteData writes.
    /// Reading creates the requested layer type and hands the whole document to its ReadData.
    /// </summary>
    public class LayerSerializer : IBsonSerializer
    {
        public Type ValueType => typeof(Layer);

        public void Serialize(BsonSerializationContext context, BsonSerializationArgs args, object value)
        {
            Write(context.Writer, value as Layer);
        }

        public object Deserialize(BsonDeserializationContext context, BsonDeserializationArgs args)
        {
            return Read(context.Reader, args.NominalType);
        }

        internal static void Write(IBsonWriter writer, Layer layer)
        {
            if (layer == null)
            {
                writer.WriteNull();
                return;
            }
            writer.WriteStartDocument();
            writer.WriteString("name", layer.Name ?? "");
            writer.WriteInt32("type", (int)layer.Type);
            layer.WriteData(writer);
            writer.WriteEndDocument();
        }

        internal static Layer Read(IBsonReader reader, Type type)
        {
            if (reader.GetCurrentBsonType() == BsonType.Null)
            {
                reader.ReadNull();
                return null;
            }
            // Activator needs a public parameterless constructor, and the cast needs a Layer type;
            // otherwise this throws instead of returning null.
            Layer layer = (Layer)Activator.CreateInstance(type);
            reader.ReadStartDocument();
            // Nothing here skips the name and type fields, so ReadData must read every field of
            // the document, those two included, before ReadEndDocument closes it.
            layer.ReadData(reader);
            reader.ReadEndDocument();
            return layer;
        }
    }

    /// <summary>
    /// LayerSerializer for the spline layer.
    /// </summary>
    public class SplineLayerSerializer : SerializerBase<SplineLayer>
    {
        public override void Serialize(BsonSerializationContext context, BsonSerializationArgs args, SplineLayer value)
        {
            LayerSerializer.Write(context.Writer, value);
        }

        public override SplineLayer Deserialize(BsonDeserializationContext context, BsonDeserializationArgs args)
        {
            return (SplineLayer)LayerSerializer.Read(context.Reader, typeof(SplineLayer));
        }
    }
}
