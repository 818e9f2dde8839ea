/*
 * Reads and writes whole files as single-line JSON with Newtonsoft.Json, in two pairs. The typed
 * pair embeds "$type" names for objects and resolves them through a binder. The plain pair carries
 * no type names. SerializeWrapper builds an ExpandoObject keyed by the entity's runtime class name
 * and hands it to the plain Serialize, so an Order instance is saved as {"Order":{...}}.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using ZENBERA.Shared.KnownTypesBinder;
using System.Dynamic;
using System.Collections.Generic;

namespace ZENBERA.Shared.JsonHelpers
{
  public static class JsonSerializator
  {
    /// <summary>
    /// The binder comes in as an argument here, while Serialize takes it from entity.KnownTypes, so
    /// both must accept the same type names for a saved file to load back.
    /// </summary>
    public static T Deserialize<T>(string filePath, JsonKnownTypesBinder knownTypesBinder)
      where T : IDaSerializationBinder
    {
      T result = default;
      if (File.Exists(filePath))
      {
        try
        {
          using (StreamReader reader = new StreamReader(filePath))
          {
            string line = reader.ReadToEnd();
            // A missing file, a read error or a parse failure all leave result at
            // default, which is null for reference types.
            result = JsonConvert.DeserializeObject<T>(line, new JsonSerializerSettings()
            {
              TypeNameHandling = TypeNameHandling.Objects,
              SerializationBinder = knownTypesBinder
            });
          }
        }
        catch (Exception) { }
      }
      return result;
    }

    public static void Serialize<T>(T entity, string filePath)
      where T : IDaSerializationBinder
    {
      try
      {
        // StreamWriter overwrites any existing file, and TypeNameHandling.Objects writes $type
        // for objects but not for arrays or primitives.
        string jsonString = JsonConvert.SerializeObject(entity, Formatting.None, new JsonSerializerSettings()
        {
          TypeNameHandling = TypeNameHandling.Objects,
          SerializationBinder = entity.KnownTypes
        });

        using (StreamWriter writer = new StreamWriter(filePath))
        {
          writer.Write(jsonString);
        }
      }
      catch (Exception) { }
    }


    public static T Deserialize<T>(string filePath)
    {
      T result = default;
      if (File.Exists(filePath))
      {
        try
        {
          using (StreamReader reader = new StreamReader(filePath))
          {
            string line = reader.ReadToEnd();
            result = JsonConvert.DeserializeObject<T>(line);
          }
        }
        catch (Exception) { }
      }
      return result;
    }

    public static void Serialize(object entity, string filePath)
    {
      try
      {
        string jsonString = JsonConvert.SerializeObject(entity, Formatting.None);
        using (StreamWriter writer = new StreamWriter(filePath))
        {
          writer.Write(jsonString);
        }
      }
      catch (Exception) { }
    }

    public static void SerializeWrapper(object entity, string filePath)
    {
      // The runtime type name is used, so a derived instance is keyed by its own class name, not
      // the declared one.
      Serialize(
        new ExpandoObject().AddProperty(entity.GetType().Name, entity),
        filePath);
    }

    private static object AddProperty(
      this ExpandoObject wrapper,
      string propertyName,
      object propertyValue)
    {
      IDictionary<string, object> dynamicWrapper = wrapper;
      // The containment check stops a repeated name from throwing. On the fresh ExpandoObject from
      // SerializeWrapper, the Add branch is always taken.
      if (dynamicWrapper.ContainsKey(propertyName))
        dynamicWrapper[propertyName] = propertyValue;
      else
        dynamicWrapper.Add(propertyName, propertyValue);

      return wrapper;
    }
  }
}
