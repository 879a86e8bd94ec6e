/*
 * Converts pens, fonts, sizes and points to and from MongoDB BSON, and registers serializers for
 * several drawing and label types. The extension methods write a named sub-document or array into
 * a writer that is already inside an open document, and read it back from the matching reader
 * position. PenSerializer writes pens with the short keys c, w and d, while WritePen uses color,
 * width and style, so the two pen layouts can't be read by each other's reader. The label and
 * symbol serializers write null themselves but leave the rest of the layout to each value's own
 * Write and Read. The pen and font readers loop over fields and match each by both name and BSON
 * type, so field order is free and a missing field keeps the starting value.
 */
using EVRALIX.Common.Geometry;
using EVRALIX.Common.ViewLayers;
using MongoDB.Bson;
using MongoDB.Bson.IO;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Serializers;
using System.Drawing.Drawing2D;
using BsonSerializer = MongoDB.Bson.Serialization.BsonSerializer;
namespace EVRALIX.Common.Graphics.Serializers
{
    #region ---Pen---
    /// <summary>
    /// Extends the MongoDB BSON writer and reader classes to serialize Pen.
    /// </summary>
    public static class MyExtensions
    {
        /// <summary>
        /// Write the pen to BSON.
        /// </summary>
        public static void WritePen(this Pen pen, IBsonWriter writer, string name)
        {
            // Opens a named sub-document, so the writer must be at a point where a field name is
            // expected; these keys must stay in step with ReadPen.
            writer.WriteStartDocument(name);
            // ToArgb packs alpha, red, green and blue into one Int32, so transparency survives;
            // for example opaque black is stored as -16777216 and Color.FromArgb turns it back.
            writer.WriteInt32("color", pen.Color.ToArgb());
            // BSON has no single-precision number, so the float width is widened to double here
            // and narrowed again when read.
            writer.WriteDouble("width", pen.Width);
            // The dash style is kept as its enum integer value.
            writer.WriteInt32("style", (int)pen.DashStyle);
            writer.WriteEndDocument();
        }

        /// <summary>
        /// Read the pen from BSON.
        /// </summary>
        public static void ReadPen(this Pen pen, IBsonReader reader)
        {
            // ReadPen changes the pen it is given rather than making one, so any field missing
            // from the document leaves that pen's current value in place.
            reader.ReadStartDocument();
            while (reader.ReadBsonType() != BsonType.EndOfDocument)
            {
                var name = reader.ReadName();
                // After ReadBsonType and ReadName, this gives the type of the value about to be
                // read, which is checked together with the name before anything is consumed.
                var bsonType = reader.GetCurrentBsonType();
                if (bsonType == BsonType.Double)
                {
                    if (name == "width")
                    {
                        pen.Width = (float)reader.ReadDouble();
                        continue;
                    }
                }
                if (bsonType == BsonType.Int32)
                {
                    if (name == "color")
                    {
                        pen.Color = Color.FromArgb(reader.ReadInt32());
                        continue;
                    }
                    if (name == "style")
                    {
                        pen.DashStyle = (DashStyle)reader.ReadInt32();
                        continue;
                    }
                }
            }

            // Closes the sub-document, leaving the reader just after it for the caller's next
            // field.
            reader.ReadEndDocument();
        }
        /// <summary>
        /// Write the font to BSON.
        /// </summary>
        public static void WriteFont(this Font font, IBsonWriter writer, string name)
        {
            // Keys here must match the names ReadFont looks for.
            writer.WriteStartDocument(name);
            writer.WriteString("name", font.Name);
            // Only the size number is stored, not its GraphicsUnit; ReadFont's Font constructor
            // takes the size in points.
            writer.WriteDouble("size", font.Size);
            // FontStyle is a flags enum, so combined styles travel as one number, for example Bold
            // | Italic as 3.
            writer.WriteInt32("style", (int)font.Style);
            writer.WriteEndDocument();
        }

        /// <summary>
        /// Read the font from BSON.
        /// </summary>
        public static Font ReadFont(this Font font, IBsonReader reader)
        {
            // The passed font's values seed the result, so fields missing from the document keep
            // them; the passed font itself is not changed.
            var name = font.Name;
            var size = font.Size;
            var style = font.Style;
            reader.ReadStartDocument();
            while (reader.ReadBsonType() != BsonType.EndOfDocument)
            {
                var readername = reader.ReadName();
                var bsonType = reader.GetCurrentBsonType();
                if (bsonType == BsonType.String)
                {
                    if (readername == "name")
                    {
                        name = reader.ReadString();
                        continue;
                    }
                }
                if (bsonType == BsonType.Int32)
                {
                    if (readername == "style")
                    {
                        style = (FontStyle)reader.ReadInt32();
                        continue;
                    }
                }
                if (bsonType == BsonType.Double)
                {
                    if (readername == "size")
                    {
                        size = (float)reader.ReadDouble();
                    }
                }
            }
            reader.ReadEndDocument();

            // A Font cannot be changed once created, so a new one is built from the name, size and
            // style that were collected and returned for the caller to keep.
            return new Font(name, size, style);
        }
        /// <summary>
        /// Writes the size as a two-element array with no field names, width first, then height.
        /// </summary>
        public static void WriteSizeF(this SizeF size, IBsonWriter writer, string name)
        {
            writer.WriteStartArray(name);
            writer.WriteDouble(size.Width);
            writer.WriteDouble(size.Height);
            writer.WriteEndArray();
        }

        /// <summary>
        /// Read the size from BSON.
        /// </summary>
        public static void ReadSizeF(this ref SizeF size, IBsonReader reader)
        {
            // Elements are read by position, so the array must hold exactly two doubles in width,
            // height order; the ref receiver lets the change reach the caller's SizeF variable.
            reader.ReadStartArray();
            size.Width = (float)reader.ReadDouble();
            size.Height = (float)reader.ReadDouble();
            reader.ReadEndArray();
        }
        /// <summary>
        /// Same layout as WriteSizeF: an unnamed two-element array, X first, then Y.
        /// </summary>
        public static void WritePointF(this PointF pt , IBsonWriter writer, string name)
        {
            writer.WriteStartArray(name);
            writer.WriteDouble(pt.X);
            writer.WriteDouble(pt.Y);
            writer.WriteEndArray();
        }

        /// <summary>
        /// Read the point from BSON.
        /// </summary>
        public static void ReadPointF(this ref PointF pt, IBsonReader reader)
        {
            // Reads X then Y by position into the caller's PointF through the ref receiver.
            reader.ReadStartArray();
            pt.X = (float)reader.ReadDouble();
            pt.Y = (float)reader.ReadDouble();
            reader.ReadEndArray();
        }
    }

    /// <summary>
    /// Extends the MongoDB BSON serializer to serialize Pen.
    /// </summary>
    public class PenSerializer : SerializerBase<Pen>
    {
        /// <summary>
        /// Serialize the pen to BSON.
        /// </summary>
        public override void Serialize(BsonSerializationContext context, BsonSerializationArgs args, Pen pen)
        {
            IBsonWriter writer = context.Writer;
            // A null pen becomes a BSON null, which Deserialize checks for first.
            if (pen == null)
            {
                context.Writer.WriteNull();
                return;
            }
            // The document has no name because the enclosing serializer has already written the
            // field name.
            writer.WriteStartDocument();
            writer.WriteName("c");
            writer.WriteInt32(pen.Color.ToArgb());
            writer.WriteName("w");
            writer.WriteDouble(pen.Width);
            writer.WriteName("d");
            writer.WriteInt32((int)pen.DashStyle);
            writer.WriteEndDocument();
        }

        /// <summary>
        /// Deserialize the pen to BSON.
        /// </summary>
        public override Pen Deserialize(BsonDeserializationContext context, BsonDeserializationArgs args)
        {
            // Mirrors the null written by Serialize and consumes it so the reader moves on.
            if (context.Reader.GetCurrentBsonType() == BsonType.Null)
            {
                context.Reader.ReadNull();
                return null;
            }
            // Starts from black with the Pen constructor's width of 1, so keys missing from the
            // stored document leave those values.
            var pen=new  Pen(Color.Black);
            context.Reader.ReadStartDocument();
            while (context.Reader.ReadBsonType() != BsonType.EndOfDocument)
            {
                var name = context.Reader.ReadName();
                var bsonType = context.Reader.GetCurrentBsonType();
                if (bsonType == BsonType.Double)
                {
                    if (name == "w")
                    {
                        pen.Width = (float)context.Reader.ReadDouble();
                        continue;
                    }
                }
                if (bsonType == BsonType.Int32)
                {
                    if (name == "c")
                    {
                        pen.Color = Color.FromArgb(context.Reader.ReadInt32());
                        continue;
                    }
                    if (name == "d")
                    {
                        pen.DashStyle = (DashStyle)context.Reader.ReadInt32();
                        continue;
                    }
                }
            }

            context.Reader.ReadEndDocument();
            return pen;
        }

    }
    #endregion

    #region ---TextLabel---
    /// <summary>
    /// Extends the MongoDB BSON serializer to serialize LabelList.
    /// </summary>
    public class LabelListSerialiser : SerializerBase<LabelList>
    {
        /// <summary>
        /// Serialize the LabelList to BSON.
        /// </summary>
        public override void Serialize(BsonSerializationContext context, BsonSerializationArgs args, LabelList value)
        {
            // The list lays out its own BSON through Write; Deserialize uses Read, so the two must
            // agree on that layout.
            var writer = context.Writer;
            if (value == null)
            {
                writer.WriteNull();
                return;
            }
            value.Write(writer);
        }

        /// <summary>
        /// Deserialize the LabelList from BSON.
        /// </summary>
        public override LabelList Deserialize(BsonDeserializationContext context, BsonDeserializationArgs args)
        {
            // A fresh list is filled by Read from the reader's current position.
            var t = new LabelList();
            t.Read(context.Reader);
            return t;
        }
    }
    /// <summary>
    /// Extends the MongoDB BSON serializer to serialize LabelStyle.
    /// </summary>
    public class LabelStyleSerialiser : SerializerBase<LabelStyle>
    {
        public override void Serialize(BsonSerializationContext context,
                  BsonSerializationArgs args, LabelStyle value)
        {
            var writer = context.Writer;
            if (value == null)
            {
                writer.WriteNull();
                return;
            }
            // The style writes itself, given the writer and a null second argument.
            value.Write(writer, null);
        }

        public override LabelStyle Deserialize(BsonDeserializationContext context,
                          BsonDeserializationArgs args)
        {
            var t = new LabelStyle();
            t.Read(context.Reader);
            return t;
        }
    }

    /// <summary>
    /// Extends the MongoDB BSON serializer to serialize TextLabel.
    /// </summary>
    public class TextLabelSerialier : SerializerBase<TextLabel>
    {
        /// <summary>
        /// Serialize the TextLabel to BSON.
        /// </summary>
        public override void Serialize(BsonSerializationContext context,
            BsonSerializationArgs args, TextLabel value)
        {
            var writer = context.Writer;
            // Non-null labels write themselves; a null label falls through to a BSON null.
            if(value != null)
            {
                value.Write(writer);
                return;
            }
            context.Writer.WriteNull();
        }
        /// <summary>
        /// Deserialize the TextLabel from BSON.
        /// </summary>
        public override TextLabel Deserialize(BsonDeserializationContext context, BsonDeserializationArgs args)
        {
            var t = new TextLabel();
            t.Read(context.Reader);
            return t;
        }
    }
    #endregion

    #region --- Symbol Serialiser ---
    /// <summary>
    /// Extends the MongoDB BSON serializer to serialize SymbolObject.
    /// </summary>
    public class SymbolSerializer : SerializerBase<SymbolObject>
    {
        /// <summary>
        /// Serialize the SymbolObject to BSON.
        /// </summary>
        public override void Serialize(BsonSerializationContext context,
                  BsonSerializationArgs args, SymbolObject value)
        {
            var writer = context.Writer;
            if (value == null)
            {
                writer.WriteNull();
                return;
            }
            // The symbol writes itself, given the writer and a null second argument.
            value.Write(writer, null);
        }

        /// <summary>
        /// Deserialize the SymbolObject from BSON.
        /// </summary>
        public override SymbolObject Deserialize(BsonDeserializationContext context,
                          BsonDeserializationArgs args)
        {
            // A new symbol is filled by its own Read from the current reader position.
            var t = new SymbolObject();
            t.Read(context.Reader);
            return t;
        }
    }
    #endregion
}
