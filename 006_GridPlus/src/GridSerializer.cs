/*
 * Reads and writes CurvilinearGrid values for the MongoDB BSON serializer. A null grid is written
 * as BSON null; otherwise the grid writes and reads its own fields through WriteData and ReadData.
 */
using MongoDB.Bson;
using MongoDB.Bson.IO;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Serializers;

namespace GridPlus
{
    /// <summary>MongoDB serializer for CurvilinearGrid.</summary>
    public class GridSerializer : SerializerBase<CurvilinearGrid>
    {
        public override void Serialize(BsonSerializationContext context, BsonSerializationArgs args, CurvilinearGrid? grid)
        {
            IBsonWriter writer = context.Writer;
            if (grid is null) { writer.WriteNull(); return; }
            grid.WriteData(writer);
        }

        public override CurvilinearGrid? Deserialize(BsonDeserializationContext context, BsonDeserializationArgs args)
        {
            CurvilinearGrid? grid = null;
            IBsonReader reader = context.Reader;
            BsonType t = reader.CurrentBsonType;
            if (t == BsonType.Document)
            {
                grid = new CurvilinearGrid();
                grid.ReadData(reader);
            }
            else if (t == BsonType.Null) reader.ReadNull();
            return grid;
        }
    }
}
