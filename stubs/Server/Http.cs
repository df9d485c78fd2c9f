// Stand-in web API server: helpers the routes share (reading bodies, writing JSON, the signed-in user).
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static class Http
    {
        public const string Denied = "Authorization has been denied for this request";

        public static IResult Json(JToken value)
        {
            return Results.Text(value.ToString(Formatting.None), "application/json");
        }

        public static async Task<JToken> Body(HttpContext context)
        {
            string text = await new StreamReader(context.Request.Body).ReadToEndAsync();
            return string.IsNullOrWhiteSpace(text) ? JValue.CreateNull() : JToken.Parse(text);
        }

        public static JObject User(HttpContext context)
        {
            return (JObject)context.Items["user"];
        }

        /// <summary>
        /// The first member named one of the names, searched through the whole body (bodies wrap their
        /// values in models whose member names differ between callers).
        /// </summary>
        public static JToken Find(JToken body, params string[] names)
        {
            if (body == null || body.Type == JTokenType.Null)
            {
                return null;
            }
            return body.SelectTokens("..*").OfType<JValue>().Concat<JToken>(body.SelectTokens("..*").Where(t => !(t is JValue)))
                .FirstOrDefault(t => t.Parent is JProperty p && names.Any(n => string.Equals(n, p.Name, StringComparison.OrdinalIgnoreCase)));
        }

        public static long? FindLong(JToken body, params string[] names)
        {
            var token = Find(body, names);
            return token != null && (token.Type == JTokenType.Integer || token.Type == JTokenType.String) && long.TryParse(token.ToString(), out long value) ? value : (long?)null;
        }

        /// <summary>
        /// The "since" date of a download request: the member with one of the names, else the first date in the body.
        /// </summary>
        public static DateTime Since(JToken body, params string[] names)
        {
            var token = Find(body, names) ?? (body == null ? null : body.SelectTokens("..*").FirstOrDefault(t => t.Type == JTokenType.Date || (t.Type == JTokenType.String && LooksLikeDate((string)t))));
            return token == null ? DateTime.MinValue : Date(token);
        }

        public static DateTime Date(JToken token)
        {
            if (token.Type == JTokenType.Date)
            {
                return (DateTime)token;
            }
            return DateTime.TryParse((string)token, out DateTime value) ? value : DateTime.MinValue;
        }

        private static bool LooksLikeDate(string text)
        {
            return text.Length >= 10 && text[4] == '-' && text[7] == '-' && DateTime.TryParse(text, out _);
        }
    }
}
