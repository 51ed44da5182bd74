// Part of the stand-in for the maintenance server: the in-memory store (the JSON data file, kept as JSON
// nodes in the wire shape of the DTOs it serves) and lenient readers for posted JSON.
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

static class Store
{
    public const string EmptyGuid = "00000000-0000-0000-0000-000000000000";
    public static JsonObject Db = new();
    public static readonly object Gate = new();
    // Posted bodies are read case-insensitively, as the client's serializer does.
    public static readonly JsonNodeOptions Lenient = new() { PropertyNameCaseInsensitive = true };

    public static JsonArray Arr(string name) => (Db[name] ??= new JsonArray()).AsArray();
    public static IEnumerable<JsonObject> Rows(string name) => Items(Arr(name));
    public static IEnumerable<JsonObject> Items(JsonNode? n) => (n as JsonArray)?.OfType<JsonObject>() ?? [];
    // Per-user collections are objects keyed by the user id.
    public static JsonArray PerUser(string name, int userId) =>
        ((Db[name] ??= new JsonObject()).AsObject()[userId.ToString()] ??= new JsonArray()).AsArray();
    public static IEnumerable<JsonObject> AllPerUser(string name) =>
        (Db[name] as JsonObject)?.SelectMany(p => Items(p.Value)) ?? [];
    public static IEnumerable<JsonObject> AllTasks() => AllPerUser("workOrders").SelectMany(w => Items(w["tasks"]));
    public static JsonObject? Find(string name, string key, int? id) => id == null ? null : Rows(name).FirstOrDefault(r => I(r[key]) == id);
    public static JsonObject? Param(int? id) => Find("parameters", "id", id);
    public static int Next(IEnumerable<JsonObject> rows, string key = "id") => rows.Select(r => I(r[key]) ?? 0).DefaultIfEmpty(0).Max() + 1;
    public static JsonArray ToArr(IEnumerable<JsonNode?> nodes) => new(nodes.ToArray());
    public static JsonObject Clone(JsonObject o) => o.DeepClone().AsObject();
    public static bool Eq(string? a, string? b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

    public static string? S(JsonNode? n) => n?.GetValueKind() switch
    {
        JsonValueKind.String => n.GetValue<string>(),
        JsonValueKind.Number or JsonValueKind.True or JsonValueKind.False => n.ToJsonString(),
        _ => null
    };
    public static double? D(JsonNode? n) => double.TryParse(S(n), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : null;
    public static int? I(JsonNode? n) => D(n) is double d ? (int)d : null;
    public static bool? B(JsonNode? n) => bool.TryParse(S(n), out var b) ? b : null;
    // The id of a posted reference such as "failure": {"id": 3}.
    public static int? Id(JsonNode? n, string key) => I((n?[key] as JsonObject)?["id"]);
    public static string? GuidOf(JsonNode? n, string key) => S((n?[key] as JsonObject)?["id"]);

    // Dates: stored and served as ISO strings; posted as DateDto {year, month, day, hour, minute, second}
    // (an ISO string is accepted too).
    public static DateTime? T(JsonNode? n) => n is JsonObject o
        ? I(o["year"]) is int y && y > 0
            ? new DateTime(y, I(o["month"]) ?? 1, I(o["day"]) ?? 1, I(o["hour"]) ?? 0, I(o["minute"]) ?? 0, I(o["second"]) ?? 0)
            : null
        : T(S(n));
    public static DateTime? T(string? s) => DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var d) ? d : null;
    public static string? Iso(DateTime? d) => d?.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
    public static JsonObject DateDto(DateTime d) => new()
    {
        ["year"] = d.Year, ["month"] = d.Month, ["day"] = d.Day, ["hour"] = d.Hour, ["minute"] = d.Minute, ["second"] = d.Second
    };

    // Sets "<key>Id" and "<key>" (the description of that parameter).
    public static void Link(JsonObject o, string key, int? id)
    {
        o[key + "Id"] = id;
        o[key] = S(Param(id)?["description"]);
    }

    public static JsonObject Result(string id, bool success = true, string? message = null) => new()
    {
        ["id"] = id, ["newId"] = 0, ["newGuid"] = null, ["message"] = message, ["success"] = success,
        ["childSuccess"] = success, ["children1"] = new JsonArray(), ["children2"] = new JsonArray()
    };

    public static JsonObject Fail(JsonObject result, string message)
    {
        result["success"] = false;
        result["childSuccess"] = false;
        result["message"] = message;
        return result;
    }

    // A one-page PDF listing the given lines (Helvetica, WinAnsi).
    public static byte[] Pdf(IEnumerable<string> lines)
    {
        var text = string.Concat(lines.Select(l => "(" + l.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") '"));
        var content = "BT /F1 12 Tf 16 TL 50 810 Td " + text + " ET";
        string[] objects =
        [
            "<</Type/Catalog/Pages 2 0 R>>",
            "<</Type/Pages/Kids[3 0 R]/Count 1>>",
            "<</Type/Page/Parent 2 0 R/MediaBox[0 0 595 842]/Resources<</Font<</F1 4 0 R>>>>/Contents 5 0 R>>",
            "<</Type/Font/Subtype/Type1/BaseFont/Helvetica/Encoding/WinAnsiEncoding>>",
            $"<</Length {content.Length}>>\nstream\n{content}\nendstream"
        ];
        var pdf = new StringBuilder("%PDF-1.4\n");
        var offsets = new List<int>();
        for (var i = 0; i < objects.Length; i++)
        {
            offsets.Add(pdf.Length);
            pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
        }
        var xref = pdf.Length;
        pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
        foreach (var offset in offsets)
            pdf.Append($"{offset:D10} 00000 n \n");
        pdf.Append($"trailer\n<</Size {objects.Length + 1}/Root 1 0 R>>\nstartxref\n{xref}\n%%EOF\n");
        return Encoding.Latin1.GetBytes(pdf.ToString());
    }
}
