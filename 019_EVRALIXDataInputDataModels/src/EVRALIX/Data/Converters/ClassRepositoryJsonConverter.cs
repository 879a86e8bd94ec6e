/*
 * Writes an EntityRepository as a plain JSON array of its GetAll items and reads such an array
 * back into a new repository. A JSON null or a null list yields an empty repository, and any
 * existing repository is replaced rather than filled.
 */
using EVRALIX.Common.Repositories;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace EVRALIX.Data.Converters
{
  public class ClassRepositoryJsonConverter<T> : JsonConverter<EntityRepository<T>> where T : EVRALIX.Common.Repositories.IClassRepository<T>, EVRALIX.Data.Components.IConstituentClass, ICloneable
{
    public override void WriteJson(JsonWriter writer, EntityRepository<T> value, JsonSerializer serializer)
    {
      List<T> items = value.GetAll();
      serializer.Serialize(writer, items);
    }

    public override EntityRepository<T> ReadJson(JsonReader reader, Type objectType, EntityRepository<T> existingValue, bool hasExistingValue, JsonSerializer serializer)
    {
      if (reader.TokenType == JsonToken.Null)
        return new EntityRepository<T>();

      var items = serializer.Deserialize<List<T>>(reader) ?? [];
      return new EntityRepository<T>(items);
    }
  }
}
