using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CrossCutting.Extensions
{
    public static class JsonExtensions
    {
        public static T Deserialize<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static Dictionary<string, object> ToDictionary(this string json)
        {
            return json.Deserialize<Dictionary<string, object>>();
        }

        /// <summary>
        /// Reads one object: the JSON itself, or the only element of an array that holds one.
        /// </summary>
        public static bool TryDeserializeSingle<T>(this string json, out T result)
        {
            result = default;
            try
            {
                var token = JToken.Parse(json);
                if (token is JArray array)
                {
                    if (array.Count != 1)
                    {
                        return false;
                    }
                    token = array[0];
                }
                result = token.ToObject<T>();
                return result != null;
            }
            catch (JsonException)
            {
                return false;
            }
        }

        public static string ToJson(this object value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }
}
