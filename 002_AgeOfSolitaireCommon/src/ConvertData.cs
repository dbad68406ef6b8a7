// Game class (from its call sites): stores a value as JSON with its type name, and gives back a value of that type.
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class ConvertData
{
    public static string SaveData(object data)
    {
        JObject box = new JObject();
        box["type"] = data.GetType().FullName;
        box["data"] = JToken.FromObject(data);
        return box.ToString(Formatting.None);
    }

    // dynamic, so callers may cast the result to the saved class or pass a saved string on as string.
    public static dynamic LoadData(string data)
    {
        JsonSerializerSettings settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };
        JObject box = JsonConvert.DeserializeObject<JObject>(data, settings);
        return box["data"].ToObject(Type.GetType((string)box["type"]));
    }
}
