/*
 * Static pass-throughs to Json.NET's JsonConvert, using its default serializer settings.
 */
using UnityEngine;
using Newtonsoft.Json;

public class JsonHelper
{
    public static string SerializeObject(System.Object obj)
    {
        return JsonConvert.SerializeObject(obj);
    }
    public static T DeserializeObject<T>(string json)
    {
        return JsonConvert.DeserializeObject<T>(json);
    }
}
