// Stand-in for the fastJSON library, handing on to System.Text.Json: Parse gives objects as
// Dictionary<string, object>, arrays as List<object>, numbers as long or double.
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace fastJSON
{
    public class JSON
    {
        public static readonly JSON Instance = new JSON();

        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            IncludeFields = true
        };

        public object Parse(string json)
        {
            using (var doc = JsonDocument.Parse(json))
            {
                return ToObject(doc.RootElement);
            }
        }

        public string ToJSON(object obj)
        {
            return JsonSerializer.Serialize(obj, Options);
        }

        private static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (var p in e.EnumerateObject())
                    {
                        dict[p.Name] = ToObject(p.Value);
                    }
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (var item in e.EnumerateArray())
                    {
                        list.Add(ToObject(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    return e.TryGetInt64(out l) ? (object) l : e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
            }
            return null;
        }
    }
}
