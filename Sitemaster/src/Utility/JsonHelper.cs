/*
 * Turns request and response objects into JSON text and back by passing them straight to
 * Newtonsoft.Json's JsonConvert.
 */
using Newtonsoft.Json;

namespace Sitemaster.Utility
{
    /// <summary>
    /// JSON of request and response bodies.
    /// </summary>
    public static class JsonHelper
    {
        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
