// Stand-in for the Facebook SDK's Facebook.MiniJSON.Json: Deserialize gives Dictionary<string, object>, List<object>, string, long, double, bool or null (null for bad JSON), built on Newtonsoft.Json.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            try
            {
                using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
                {
                    return ToPlain(JToken.ReadFrom(reader));
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object ToPlain(JToken token)
        {
            if (token is JObject obj)
            {
                var dict = new Dictionary<string, object>();
                foreach (var property in obj.Properties())
                {
                    dict[property.Name] = ToPlain(property.Value);
                }
                return dict;
            }
            if (token is JArray array)
            {
                var list = new List<object>();
                foreach (var item in array)
                {
                    list.Add(ToPlain(item));
                }
                return list;
            }
            return ((JValue)token).Value;
        }
    }
}
