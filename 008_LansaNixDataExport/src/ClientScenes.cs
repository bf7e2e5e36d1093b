using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Text.Json;

namespace LansaNix.DataExport;

/// <summary>
/// Builds the client scene report. It lists the map scenes named in the map-resource table that have no
/// <c>.unity</c> file in the bundle tree. It also lists the scene names from MapConfig/DungeonConfig whose
/// Lua module is missing or appears more than once.
/// </summary>
public static class ClientScenes
{
    public const string FileName = "client-scenes.json";

    /// <summary>Lua-payload file-name suffix.</summary>
    private const string ModuleSuffix = ".lua.bytes";

    private static readonly JsonSerializerOptions Indented = new() { WriteIndented = true };

    /// <summary>
    /// Non-empty string values of the named column in <paramref name="tableJson"/>, in file order.
    /// The table may be an array of rows or an object keyed by row.
    /// </summary>
    private static List<string> TextColumn(string tableJson, string field)
    {
        using var file = JsonDocument.Parse(File.ReadAllBytes(tableJson));
        // A root that is neither an array nor an object makes EnumerateObject throw. Rows that are
        // not objects, and values that are empty or not strings, are skipped.
        var rows = file.RootElement.ValueKind == JsonValueKind.Array
            ? [.. file.RootElement.EnumerateArray()]
            : file.RootElement.EnumerateObject().Select(p => p.Value).ToList();
        List<string> values = [];
        foreach (var row in rows)
            if (row.ValueKind == JsonValueKind.Object
                && row.TryGetProperty(field, out var v) && v.ValueKind == JsonValueKind.String
                && v.GetString() is { Length: > 0 } name)
                values.Add(name);
        return values;
    }

    /// <summary>
    /// The map-scene names that cannot load: distinct <c>_kResource</c> values from <paramref name="mapResourceJson"/>
    /// that have no matching <c>&lt;name&gt;.unity</c> in <paramref name="vfs"/> (in file order).
    /// </summary>
    public static List<string> Missing(string mapResourceJson, Vfs vfs)
    {
        List<string> missing = [];
        // Map-scene names match case-insensitively, so names differing only in case are checked
        // and reported once, in the spelling seen first.
        HashSet<string> seen = new(StringComparer.OrdinalIgnoreCase);
        foreach (var name in TextColumn(mapResourceJson, "_kResource"))
            if (seen.Add(name) && !vfs.Has(name + ".unity"))
                missing.Add(name);
        return missing;
    }

    /// <summary>
    /// The distinct <c>_kResSceneEditorName</c> values from the <paramref name="configDir"/>'s MapConfig/DungeonConfig
    /// whose Lua module is not found exactly once (<c>&lt;name&gt;.lua.bytes</c>) under <paramref name="luaPayloadDir"/>,
    /// i.e. it is either missing or duplicated.
    /// </summary>
    public static List<string> UnloadableModules(string luaPayloadDir, string configDir)
    {
        // module (un-suffixed) file name -> payload count
        var count = Directory.EnumerateFiles(luaPayloadDir, "*" + ModuleSuffix, SearchOption.AllDirectories)
            .Select(f => Path.GetFileName(f)[..^ModuleSuffix.Length])
            .GroupBy(n => n, StringComparer.OrdinalIgnoreCase)
            .ToDictionary(g => g.Key, g => g.Count(), StringComparer.OrdinalIgnoreCase);

        List<string> unloadable = [];
        // Shared across both configs, so a scene named in MapConfig and again in DungeonConfig is
        // reported once, under the first config that names it.
        HashSet<string> seen = new(StringComparer.OrdinalIgnoreCase); // dedup across both configs
        foreach (var config in new[] { "MapConfig.json", "DungeonConfig.json" })
        {
            var path = Path.Combine(configDir, config);
            // An absent config file is skipped rather than failing, so the list may come from
            // DungeonConfig alone, or be empty.
            if (!File.Exists(path)) continue;
            foreach (var name in TextColumn(path, "_kResSceneEditorName"))
                if (seen.Add(name) && count.GetValueOrDefault(name) is not 1) // missing or duplicated
                    unloadable.Add(name);
        }
        return unloadable;
    }

    /// <summary>
    /// Write the <paramref name="mapResourceJson"/> vs <paramref name="vfs"/> scene difference to <paramref name="outFile"/>
    /// </summary>
    /// <returns>The missing list (also written to the file).</returns>
    public static List<string> Write(string mapResourceJson, Vfs vfs, string outFile, IReadOnlyList<string>? unloadableModules = null
    )
    {
        var missing = Missing(mapResourceJson, vfs);
        // Overwrites outFile; the missing list is computed before the file is written, so a table
        // read failure leaves the old report in place.
        File.WriteAllText(outFile, JsonSerializer.Serialize(new
        {
            Missing = missing,
            UnloadableModules = unloadableModules ?? Array.Empty<string>()
        }, Indented));
        return missing;
    }
}
