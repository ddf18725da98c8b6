// Stand-in for the game server's copy of the master data: it reads the same tables the game loads from the data folder
// (`Resources/<name>.json`, `{"$type":..., "DataList":[...]}`), so that start square, shop lineups and prices agree with
// what the game shows. A missing table reads as empty.
using System.Text.Json;

namespace GameServer;

public sealed class Master
{
    readonly Dictionary<string, List<JsonElement>> tables = new();
    public string Dir { get; }

    public Master(string dir) => Dir = dir;

    /// <summary>The rows (`DataList`, or another list of the file) of master table `name`, or none.</summary>
    public List<JsonElement> Rows(string name, string listName = "DataList")
    {
        lock (tables)
        {
            if (tables.TryGetValue(name + "/" + listName, out var rows)) return rows;
            rows = new List<JsonElement>();
            string file = Dir == null ? null : Path.Combine(Dir, name + ".json");
            if (file != null && File.Exists(file))
            {
                using var doc = JsonDocument.Parse(File.ReadAllText(file));
                if (doc.RootElement.TryGetProperty(listName, out var list) && list.ValueKind == JsonValueKind.Array)
                    rows.AddRange(list.EnumerateArray().Select(e => e.Clone()));
            }
            return tables[name + "/" + listName] = rows;
        }
    }

    /// <summary>The land square (a `FieldDatas` row) at map id x * 1000 + y of the map that master_world names for the world.</summary>
    public JsonElement? Land(int world, int mapId) => Square(world, mapId, "FieldDatas");

    /// <summary>The road square (a `RouteDatas` row, or of another list) at map id x * 1000 + y of the world's map.</summary>
    public JsonElement? Square(int world, int mapId, string listName = "RouteDatas")
    {
        string map = Row("master_world", world) is JsonElement w ? S(w, "GridFileName") : "";
        foreach (var r in Rows(map, listName))
            if (r.TryGetProperty("pos", out var pos) && I(pos, "x") * 1000 + I(pos, "y") == mapId) return r;
        return null;
    }

    /// <summary>The row of table `name` whose `key` field equals `id`.</summary>
    public JsonElement? Row(string name, int id, string key = "Id")
    {
        foreach (var r in Rows(name))
            if (I(r, key) == id) return r;
        return null;
    }

    public static int I(JsonElement e, string field) =>
        e.ValueKind == JsonValueKind.Object && e.TryGetProperty(field, out var v) ? v.ValueKind switch
        {
            JsonValueKind.Number => v.TryGetInt32(out int i) ? i : (int)v.GetDouble(),
            JsonValueKind.True => 1,
            JsonValueKind.String => int.TryParse(v.GetString(), out int s) ? s : 0,
            _ => 0,
        } : 0;

    public static string S(JsonElement e, string field) =>
        e.ValueKind == JsonValueKind.Object && e.TryGetProperty(field, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : "";

    public static IEnumerable<JsonElement> A(JsonElement e, string field) =>
        e.ValueKind == JsonValueKind.Object && e.TryGetProperty(field, out var v) && v.ValueKind == JsonValueKind.Array ? v.EnumerateArray() : Enumerable.Empty<JsonElement>();

    public static float F(JsonElement e) => e.ValueKind == JsonValueKind.Number ? e.GetSingle() : 0f;

    /// <summary>Where the game's data folder is: the setting, else a `Resources` folder in the current folder or above it.</summary>
    public static string FindDir(string setting)
    {
        if (!string.IsNullOrEmpty(setting)) return setting;
        foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "Resources"))) return Path.Combine(d.FullName, "Resources");
        return null;
    }
}
