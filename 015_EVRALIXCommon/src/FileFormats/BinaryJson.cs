/*
 * Stores an array in a binary stream as a signed element-count header followed by a
 * length-prefixed UTF-8 JSON body. A count of -1 marks a null array, and ReadBinary expects
 * exactly the layout WriteBinary produces.
 */
using System.IO;
using System.Text;
using System.Text.Json;

namespace EVRALIX.Common.FileFormats;

public static class BinaryJson
{
    public static T[] ReadBinary<T>(BinaryReader reader)
    {
        // Only the sign of the element count is used here; the byte length that follows decides
        // how much is read.
        if(reader.ReadInt32() < 0) return null;  // Array null check
        int size = reader.ReadInt32();
        var array = reader.ReadBytes(size);
        if(array == null) return null;
        string JSON = Encoding.UTF8.GetString(array);
        return JsonSerializer.Deserialize<T[]>(JSON);
    }

    public static void WriteBinary<T>(BinaryWriter writer, T[] array)
    {
        int len = array == null ? -1 : array.Length;
        writer.Write(len);    // Array null check
        if(array != null)
        {
            var JSON = JsonSerializer.Serialize<T[]>(array);
            var data = Encoding.UTF8.GetBytes(JSON);
            writer.Write(data.Length);
            writer.Write(data, 0, data.Length);
        }
    }
}
