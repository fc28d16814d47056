// A small replacement for MiniJSON (not MiniJSON itself), handing on to System.Text.Json: decode
// gives ArrayList, Hashtable, double, string, bool or null; encode writes any of those.
using System.Collections;
using System.Linq;
using System.Text.Json;

public class MiniJSON
{
  public static object jsonDecode(string json)
  {
    try { using (var doc = JsonDocument.Parse(json)) return Convert(doc.RootElement); }
    catch (JsonException) { return null; }
  }

  static object Convert(JsonElement e)
  {
    switch (e.ValueKind)
    {
      case JsonValueKind.Array: return new ArrayList(e.EnumerateArray().Select(Convert).ToList());
      case JsonValueKind.Object:
        var h = new Hashtable();
        foreach (var p in e.EnumerateObject()) h[p.Name] = Convert(p.Value);
        return h;
      case JsonValueKind.Number: return e.GetDouble();
      case JsonValueKind.String: return e.GetString();
      case JsonValueKind.True: return true;
      case JsonValueKind.False: return false;
      default: return null;
    }
  }

  public static string jsonEncode(object json) { return JsonSerializer.Serialize(json); }
}
