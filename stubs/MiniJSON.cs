// Stands in for MiniJSON; System.Text.Json does the work.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        // Objects become Dictionary<string, object>, arrays List<object>, numbers long or double.
        public static object Deserialize(string json)
        {
            // A null or malformed string throws here, where MiniJSON itself returns null.
            using var document = JsonDocument.Parse(json);
            return Convert(document.RootElement);
        }

        static object Convert(JsonElement e) => e.ValueKind switch
        {
            JsonValueKind.Object => e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value)),
            JsonValueKind.Array => e.EnumerateArray().Select(Convert).ToList(),
            JsonValueKind.String => e.GetString(),
            JsonValueKind.Number => e.TryGetInt64(out var l) ? l : (object)e.GetDouble(),
            JsonValueKind.True => true,
            JsonValueKind.False => false,
            _ => null,
        };

        public static string Serialize(object obj) => JsonSerializer.Serialize(obj);
    }
}
