using System.Collections.Concurrent;
using System.Globalization;
using System.Text;
using System.Text.Json;
using LansaNix.Server.Data.Config;
using Microsoft.Extensions.Options;

namespace LansaNix.Server.Data;

/// <summary>
/// The game's tables as the data export writes them: config/&lt;table&gt;.json (rows keyed by id,
/// a table the client keeps as a list is a JSON array whose rows are ids 1, 2, ...), skills/ for
/// the skill templates, and loc_en.tsv for the English text map. A table is read on first use
/// and kept; a missing one reads as empty.
/// </summary>
public sealed class GameData
{
    private static readonly IReadOnlyDictionary<string, JsonElement> Empty = new Dictionary<string, JsonElement>();
    private static readonly JsonElement EmptyObject = JsonSerializer.Deserialize<JsonElement>("{}");

    private readonly string _dir;
    private readonly ConcurrentDictionary<string, Lazy<(JsonElement Root, IReadOnlyDictionary<string, JsonElement> Rows)>> _tables = new(StringComparer.OrdinalIgnoreCase);
    private readonly ConcurrentDictionary<string, Lazy<object>> _derived = new(StringComparer.Ordinal);

    public GameData(IOptions<ServerOptions> options)
    {
        _dir = options.Value.GameDataDir ?? options.Value.DataDir;
    }

    /// <summary>The folder of the tables: config/ under the data folder, or the folder itself when it holds them.</summary>
    private string ConfigDir => Directory.Exists(Path.Combine(_dir, "config")) ? Path.Combine(_dir, "config") : _dir;

    /// <summary>Every row of a table by its key. Empty when the data has no such table.</summary>
    public IReadOnlyDictionary<string, JsonElement> Table(string name) => Load(ConfigDir, name).Rows;

    /// <summary>The row under <paramref name="id"/>, or null.</summary>
    public JsonElement? Row(string table, long id) =>
        Table(table).TryGetValue(id.ToString(CultureInfo.InvariantCulture), out var row) ? row : null;

    public bool TableHasRow(string table, long id) => Row(table, id) is not null;

    /// <summary>One table of the skill templates (skills/&lt;name&gt;.json), keyed like a config table.</summary>
    public IReadOnlyDictionary<string, JsonElement> SkillTemplateTable(string name) => Load(Path.Combine(_dir, "skills"), name).Rows;

    /// <summary>The skill template of a script show (skills/Skill_&lt;show&gt;.json), or null when the data has none.</summary>
    public JsonElement? SkillTemplate(long scriptShow) =>
        Load(Path.Combine(_dir, "skills"), "Skill_" + scriptShow.ToString(CultureInfo.InvariantCulture)) is { Rows.Count: > 0 } template ? template.Root : null;

    /// <summary>The game's global parameters (PublicParamConfig) as one row.</summary>
    public JsonElement Defaults() => Load(ConfigDir, "PublicParamConfig").Root;

    /// <summary>
    /// A value built once from the tables and kept under <paramref name="key"/>; the build runs
    /// once even when several threads ask at the same time.
    /// </summary>
    public T Derived<T>(string key, Func<T> build) where T : notnull =>
        (T)_derived.GetOrAdd(key, _ => new Lazy<object>(() => build())).Value;

    /// <summary>A career's base attributes (JobConfig _kAttri), summed per attribute id.</summary>
    public IReadOnlyDictionary<long, long> JobAttributes(long career)
    {
        var attributes = new Dictionary<long, long>();
        if (Row("JobConfig", career) is { } job)
            foreach (var (id, value) in Pairs(job, "_kAttri"))
                attributes[id] = attributes.GetValueOrDefault(id) + (long)value;
        return attributes;
    }

    /// <summary>The English text of a text id (Localization_en), empty when the table has none.</summary>
    public string Text(long id) =>
        Table(LocalizationEn.TableName).TryGetValue(id.ToString(CultureInfo.InvariantCulture), out var row) ? ConfigValue.Text(row, "_kDes") : "";

    /// <summary>The text of a row's text field.</summary>
    public string TextOf(JsonElement row, string field) =>
        row.ValueKind == JsonValueKind.Object && row.TryGetProperty(field, out var value) ? TextOf(value) : "";

    /// <summary>
    /// The text a field value stands for: a text id reads as its text, a list of text ids as their
    /// texts one after the other, and a string as its English text from the text map (itself when
    /// the map has none).
    /// </summary>
    public string TextOf(JsonElement? value) => value switch
    {
        { ValueKind: JsonValueKind.Number } id => ConfigValue.IntegralValue(id) is { } key ? Text(key) : "",
        { ValueKind: JsonValueKind.String } s => s.GetString() is { Length: > 0 } text ? TextMap.GetValueOrDefault(text, text) : "",
        { ValueKind: JsonValueKind.Array } list => string.Concat(list.EnumerateArray().Select(item => TextOf(item))),
        _ => "",
    };

    /// <summary>The name of an item, empty when the item table has no such item.</summary>
    public string ItemName(long id) => Row("ItemConfig", id) is { } row ? TextOf(row, "_iName") : "";

    /// <summary>The name of a map or dungeon scene, empty when neither table has it.</summary>
    public string MapName(long sceneEntry) =>
        (Row("MapConfig", sceneEntry) ?? Row("DungeonConfig", sceneEntry)) is { } row ? TextOf(row, "_iName") : "";

    /// <summary>Items whose name holds <paramref name="query"/> (any case): exact names first, then by id.</summary>
    public IEnumerable<(long Id, string Name)> FindItems(string query)
    {
        query = query.Trim();
        if (query.Length == 0) return [];
        return Table("ItemConfig")
            .Select(entry => (Id: long.TryParse(entry.Key, NumberStyles.None, CultureInfo.InvariantCulture, out var id) ? id : 0, Name: TextOf(entry.Value, "_iName")))
            .Where(item => item.Id > 0 && item.Name.Contains(query, StringComparison.OrdinalIgnoreCase))
            .OrderBy(item => !item.Name.Equals(query, StringComparison.OrdinalIgnoreCase))
            .ThenBy(item => item.Id)
            .ToList();
    }

    /// <summary>loc_en.tsv: one "Chinese text TAB English text" line each, with \\, \t, \n and \r escaped.</summary>
    private IReadOnlyDictionary<string, string> TextMap => Derived("GameData.TextMap", () =>
    {
        var map = new Dictionary<string, string>(StringComparer.Ordinal);
        if (DataFiles.Find(_dir, "loc_en.tsv") is not { } path) return map;
        foreach (var line in File.ReadLines(path))
        {
            var tab = line.IndexOf('\t');
            if (tab <= 0) continue;
            map[Unescape(line[..tab])] = Unescape(line[(tab + 1)..]);
        }
        return map;
    });

    private static string Unescape(string text)
    {
        if (!text.Contains('\\')) return text;
        var result = new StringBuilder(text.Length);
        for (int i = 0; i < text.Length; i++)
        {
            if (text[i] != '\\' || i + 1 == text.Length) { result.Append(text[i]); continue; }
            result.Append(text[++i] switch { 'n' => '\n', 't' => '\t', 'r' => '\r', var c => c });
        }
        return result.ToString();
    }

    private (JsonElement Root, IReadOnlyDictionary<string, JsonElement> Rows) Load(string dir, string name) =>
        _tables.GetOrAdd(dir + "|" + name, _ => new(() =>
        {
            if (DataFiles.Find(dir, name + ".json") is not { } path) return (EmptyObject, Empty);
            var root = JsonSerializer.Deserialize<JsonElement>(File.ReadAllBytes(path));
            var rows = new Dictionary<string, JsonElement>(StringComparer.Ordinal);
            if (root.ValueKind == JsonValueKind.Object)
                foreach (var property in root.EnumerateObject())
                    rows[property.Name] = property.Value;
            else if (root.ValueKind == JsonValueKind.Array)
            {
                // A Lua list: its first row is key 1.
                int key = 1;
                foreach (var row in root.EnumerateArray())
                    rows[(key++).ToString(CultureInfo.InvariantCulture)] = row;
            }
            return (root, rows);
        })).Value;

    // Field readers for rows; the same rules as ConfigValue.

    public static long Int(JsonElement row, string field) => ConfigValue.Integral(row, field);

    public static double Number(JsonElement row, string field) => ConfigValue.Number(row, field);

    public static double? Number(JsonElement value) => ConfigValue.Number(value);

    public static float Float(JsonElement row, string field) => (float)ConfigValue.Number(row, field);

    public static bool Bool(JsonElement row, string field) => ConfigValue.Bool(row, field);

    public static string String(JsonElement row, string field) => ConfigValue.Text(row, field);

    /// <summary>The entry at <paramref name="index"/> of a list as an integer; 0 when missing or not a number.</summary>
    public static long Long(JsonElement list, int index) =>
        list.ValueKind == JsonValueKind.Array && index < list.GetArrayLength()
            ? ConfigValue.IntegralValue(list[index]) ?? (long)(ConfigValue.Number(list[index]) ?? 0)
            : 0;

    /// <summary>
    /// The (key, value) pairs of a field that holds [key, value] lists, in order. An entry that is
    /// not a list of two numbers is skipped.
    /// </summary>
    public static IEnumerable<(long Key, double Value)> Pairs(JsonElement row, string field)
    {
        if (row.ValueKind != JsonValueKind.Object || !row.TryGetProperty(field, out var list) || list.ValueKind != JsonValueKind.Array)
            yield break;
        foreach (var pair in list.EnumerateArray())
            if (pair.ValueKind == JsonValueKind.Array && pair.GetArrayLength() >= 2
                && ConfigValue.Number(pair[0]) is { } id && ConfigValue.Number(pair[1]) is { } value)
                yield return ((long)id, value);
    }
}
