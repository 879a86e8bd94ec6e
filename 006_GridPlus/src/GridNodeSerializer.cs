/*
 * Converts GridNode values to and from BSON, mapping BSON null to a null node and otherwise
 * delegating to the node's own Read and Write methods.
 */
namespace GridPlus;

using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Serializers;

public class GridNodeSerializer : SerializerBase<GridNode>
{

    public override GridNode Deserialize(BsonDeserializationContext context, BsonDeserializationArgs args)
    {
        if (context.Reader.GetCurrentBsonType() == BsonType.Null)
        {
            // The null value must be consumed so the reader moves past it.
            context.Reader.ReadNull();
            return null!;
        }

        var gn = new GridNode(null);
        gn.Read(context.Reader);    
        return gn;
    }

    public override void Serialize(BsonSerializationContext context, BsonSerializationArgs args, GridNode? node)
    {
        if (node == null)
        {
            context.Writer.WriteNull();
            return;
        }
        
        node.Write(context.Writer);
        
    }

}
