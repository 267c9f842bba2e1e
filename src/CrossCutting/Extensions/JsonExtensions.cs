/*
 * Thin Newtonsoft.Json wrappers that read strings into objects or dictionaries and write objects
 * as JSON, with the default serializer settings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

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
            // Nested objects and arrays come back as Json.NET JToken values, not as dictionaries
            // or lists.
            return json.Deserialize<Dictionary<string, object>>();
        }

        /// <summary>
        /// Reads the JSON as one T; false, with no result, where it is not one.
        /// </summary>
        public static bool TryDeserializeSingle<T>(this string json, out T result)
        {
            try
            {
                result = json.Deserialize<T>();
                // A JSON literal null parses without error but still gives false here.
                return result != null;
            }
            catch (JsonException)
            {
                // Only parse errors are caught. Any other exception reaches the caller.
                result = default;
                return false;
            }
        }

        public static string ToJson(this object value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }
}
