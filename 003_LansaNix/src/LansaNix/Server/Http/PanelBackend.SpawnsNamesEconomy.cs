/*
 * Turns game data and the account store into panel views. These views are the spawn locations of
 * monsters per map, display names for enum codes and attributes, and paged economy ledger entries.
 * The catalog and the spawn index are each built once on a background task and cached under
 * _databaseGate. MapSpawnsAsync flips the spawn index, which goes from monster to maps, into one
 * that goes from map to monsters. Economy queries first resolve asset text to item ids through the
 * catalog, then read a filtered page from the account store and format each row with the name
 * helpers.
 */
using System.Collections.Concurrent;
using System.Globalization;
using System.Text.Json;
using System.Text.RegularExpressions;
using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Economy;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Http;

/// Bridges <see cref="IPanelBackend"/> to the running server.
public sealed partial class PanelBackend : IPanelBackend
{
    /// <summary>
    /// Groups rows by map and then by monster summary id. When one summary appears more than once
    /// on a map, the counts add up and the shortest respawn is kept, so counts 3 and 2 with
    /// respawns of 60 and 30 become 5 and 30.
    /// </summary>
    async Task<Dictionary<long, List<PanelMapMonster>>> MapSpawnsAsync()
    {
        var catalog = await CatalogAsync();
        var rows = new Dictionary<long, Dictionary<long, (PanelMonsterSummary, int, int)>>();
        foreach (var spawn in await SpawnIndexAsync())
        {
            // Spawns whose key is not in the catalog, or whose monster name the catalog hides, are
            // dropped before any map row is created.
            if (!catalog.MonstersById.TryGetValue(spawn.Key, out var monster) ||
                PanelCatalog.Hidden(monster.Rep.Summary.Name)) continue;
            foreach (var group in spawn.Value)
            {
                if (!rows.TryGetValue(group.MapId, out var byMonster)) rows[group.MapId] = byMonster = new();
                var summary = monster.Rep.Summary;
                byMonster[summary.Id] = byMonster.TryGetValue(summary.Id, out var previous)
                    ? (summary, previous.Item2 + group.Count, Math.Min(previous.Item3, group.RespawnSeconds))
                    : (summary, group.Count, group.RespawnSeconds);
            }
        }
        // Each map's monsters are sorted by level, then by name ignoring case.
        return rows.ToDictionary(
            m => m.Key,
            m => m.Value.Values.Select(v => new PanelMapMonster(v.Item1, v.Item2, v.Item3))
                .OrderBy(v => v.Monster.Level).ThenBy(v => v.Monster.Name, StringComparer.OrdinalIgnoreCase).ToList());
    }

    /// <summary>
    /// Pages are numbered from 1, so page 3 with size 20 skips 40 rows and takes the next 20.
    /// </summary>
    static List<T> Page<T>(List<T> rows, int page, int size) => rows.Skip((page - 1) * size).Take(size).ToList();

    /// <summary>
    /// The lock only protects the cached field, and the build itself runs on the thread pool. A
    /// finished or running task is shared by all callers, while a faulted or canceled one is
    /// replaced on the next call.
    /// </summary>
    Task<PanelCatalog> CatalogAsync()
    {
        lock (_databaseGate)
        {
            if (_catalog is null || _catalog.IsFaulted || _catalog.IsCanceled)
                _catalog = Task.Run(() => new PanelCatalog(this));
            return _catalog;
        }
    }

    Task<Dictionary<long, List<PanelSpawn>>> SpawnIndexAsync()
    {
        lock (_databaseGate)
        {
            // Follows the same caching rule as the catalog, so a failed spawn build is retried
            // instead of being kept.
            if (_spawnIndex is null || _spawnIndex.IsFaulted || _spawnIndex.IsCanceled)
                _spawnIndex = Task.Run(BuildSpawnIndex);
            return _spawnIndex;
        }
    }

    /// <summary>
    /// Reads one scene-editor JSON file per map in parallel, which is why the results go into a
    /// ConcurrentBag. GameDataDir falls back to DataDir, and maps with no file found are skipped.
    /// </summary>
    Dictionary<long, List<PanelSpawn>> BuildSpawnIndex()
    {
        var dir = Path.Combine(_options.Value.GameDataDir ?? _options.Value.DataDir, "sceneeditor");
        var found = new ConcurrentBag<(long Npc, long Map, int Count, int Respawn)>();
        Parallel.ForEach(MapConfig.All(_gameData).Where(m => m.ResSceneEditorName.Length > 0), map =>
        {
            var path = DataFiles.Find(dir, map.ResSceneEditorName + ".json");
            if (path is null) return;
            using var doc = JsonDocument.Parse(File.ReadAllBytes(path));
            foreach (var spawn in WorldData.LoadSpawnGroups(doc.RootElement))
            {
                // In pooled spawns each limit whose third value is positive adds that value as the
                // count. In point spawns the points are grouped by ConfigId, and each count is the
                // number of points capped at Total, with a cap of at least 1. So 5 points with
                // Total 3 give 3, and with Total 0 they give 1.
                if (spawn.Pool)
                    foreach (var limit in spawn.Limits.Where(l => l.Item3 > 0))
                        found.Add((limit.Item1, map.Id, limit.Item3, spawn.RespawnSeconds));
                else
                    foreach (var group in spawn.Points.Where(p => p.ConfigId > 0).GroupBy(p => p.ConfigId))
                        found.Add((group.Key, map.Id, Math.Min(group.Count(), Math.Max(1, spawn.Total)), spawn.RespawnSeconds));
            }
        });
        // Each MVP with both an NPC and a map set adds one spawn that uses its refresh time as the
        // respawn.
        foreach (var mvp in MVPConfig.All(_gameData).Where(m => m.NPCId > 0 && m.MapId > 0))
            found.Add((mvp.NPCId, mvp.MapId, 1, (int)mvp.RefreshTime));
        // Per NPC and map, the counts are summed and the shortest respawn is kept. Maps are listed
        // by count from highest, then by map name.
        return found.GroupBy(f => f.Npc).ToDictionary(
            g => g.Key,
            g => g.GroupBy(f => f.Map).Select(m => new PanelSpawn(
                    m.Key, MapName(m.Key), m.Sum(f => f.Count), m.Min(f => f.Respawn), MapImage(m.Key)))
                .OrderByDescending(s => s.Count).ThenBy(s => s.Map, StringComparer.OrdinalIgnoreCase).ToList());
    }

    /// <summary>
    /// Returns the fallback when the text lookup gives null or an empty string.
    /// </summary>
    string EnumText(long textId, string fallback)
    {
        var text = _gameData.Text(textId);
        return text is { Length: > 0 } ? text : fallback;
    }

    /// <summary>
    /// Values count from 1 and map to consecutive text ids. Quality 3 reads text 10100000012 with
    /// QualityNames[2] as the fallback, and values out of range give an empty string.
    /// </summary>
    string Named(string[] names, long firstText, long value) =>
        value < 1 || value > names.Length ? "" : EnumText(firstText + value - 1, names[value - 1]);

    string QualityName(long quality) => Named(QualityNames, 10100000010, quality);
    string RaceName(long race) => Named(RaceNames, 10100000022, race);
    string ElementName(long element) => Named(ElementNames, 10100000032, element);
    string SizeName(long size) => Named(SizeNames, 10100000042, size);

    /// <summary>
    /// Some codes have localized text and others use fixed English labels; any unlisted code gives
    /// "Other".
    /// </summary>
    string TypeName(long type) => type switch
    {
        1 => EnumText(10100000062, "Currency"), 2 => EnumText(10100000080, "Consumable"),
        3 => EnumText(10100000098, "Item Pack"), 4 => EnumText(10100000007, "Card"),
        5 => EnumText(10100000006, "Equip"), 7 => "Mount", 8 => "Treasure", 9 => "Material", 14 => "Vehicle Part",
        _ => "Other",
    };

    /// <summary>
    /// Only type 5 has subtype names. Subtypes 1 to 12 map to weapon names, and unlisted subtypes
    /// give an empty string.
    /// </summary>
    string SubTypeName(long type, long subType) => type != 5 ? "" : subType switch
    {
        >= 1 and <= 12 => Named(WeaponNames, 10100000045, subType),
        50 => EnumText(10100000057, "Shield"), 55 => EnumText(10100000058, "Clothes"),
        60 => EnumText(10100000059, "Muffler"), 65 => EnumText(10100000060, "Shoes"),
        70 => EnumText(10100000061, "Accessory"), _ => "",
    };

    /// <summary>
    /// The mvp flag outranks the subtype, so any subtype with mvp set gives "mvp".
    /// </summary>
    static string Rank(long subType, bool mvp) => mvp || subType == 4 ? "mvp" : subType switch { 3 => "mini", 6 => "boss", _ => "normal" };

    /// <summary>
    /// The first element is a text id and the rest fill placeholders in order, so [id, 7] replaces
    /// "@{1}" with "7".
    /// </summary>
    string Name(long[] text)
    {
        if (text.Length == 0) return "";
        var name = _gameData.Text(text[0]);
        for (var i = 1; i < text.Length; i++) name = name.Replace("@{" + i.ToString(CultureInfo.InvariantCulture) + "}", text[i].ToString(CultureInfo.InvariantCulture));
        return name;
    }

    /// Colour control markup is localisation data only; it is removed before browser display.
    [GeneratedRegex(@"\^\{\d+\}|</?color[^>]*>")] private static partial Regex ColourMark();
    /// <summary>
    /// Matches the whole word test, any underscore, or "blank npc", ignoring case.
    /// </summary>
    [GeneratedRegex(@"\btest\b|_|\bblank npc\b", RegexOptions.IgnoreCase)] private static partial Regex DeveloperRow();

    /// <summary>
    /// Type 1 values are in hundredths shown as a percentage, so 1250 becomes "12.5%". Type 2 uses
    /// the same scale without the sign. Any other type, including an unknown attribute, is rounded
    /// with thousands separators, so 12345.6 becomes "12,346".
    /// </summary>
    string AttributeValue(long attribute, double value)
    {
        var attr = AttributeConfig.Get(_gameData, attribute);
        return (attr?.DataType ?? 0) switch
        {
            1 => (value / 100.0).ToString("0.##", CultureInfo.InvariantCulture) + "%",
            2 => (value / 100.0).ToString("0.##", CultureInfo.InvariantCulture),
            _ => Math.Round(value).ToString("N0", CultureInfo.InvariantCulture),
        };
    }

    string AttributeName(long attribute)
    {
        var attr = AttributeConfig.Get(_gameData, attribute);
        // A missing or empty configured name falls back to the fixed table, then to "Attribute"
        // followed by the id.
        var name = attr is null ? "" : Name(attr.Value.Name);
        return name is { Length: > 0 } ? name
            : AttributeFallback.GetValueOrDefault(attribute) ?? "Attribute " + attribute.ToString(CultureInfo.InvariantCulture);
    }

    public async Task<PanelEconomyPage> EconomyAsync(PanelEconomyQuery query)
    {
        var assets = new List<PanelOption>();
        // An explicit asset id skips the text search.
        if (query.Asset > 0)
        {
            assets.Add(new(query.Asset, AssetName(query.Asset)));
        }
        else if (query.AssetText.Length > 0)
        {
            // Text search keeps at most AssetMatches items, with exact name matches first and
            // shorter names next. When nothing matches, an empty page is returned without reading
            // the store.
            var catalog = await CatalogAsync();
            assets.AddRange(catalog.AllItems
                .Where(i => i.Name.Contains(query.AssetText, StringComparison.OrdinalIgnoreCase))
                .OrderBy(i => !string.Equals(i.Name, query.AssetText, StringComparison.OrdinalIgnoreCase))
                .ThenBy(i => i.Name.Length).Take(AssetMatches).Select(i => new PanelOption(i.Id, i.Name)));
            if (assets.Count == 0)
                return new(Array.Empty<PanelEconomyEntry>(), 0, 0, 0, Array.Empty<PanelOption>(),
                    query.Page, query.PageSize);
        }

        var filter = new PanelEconomyFilter(query.Account, query.Character,
            assets.Select(a => a.Id).ToList(), query.From?.ToUnixTimeMilliseconds(),
            query.To?.ToUnixTimeMilliseconds());
        // The offset uses the same page numbering from 1 as Page.
        var (total, count, grant, rows) =
            await _accounts.ReadAsync<(int, long, long, List<PanelEconomyRow>)>(new PanelEconomyRead(filter, (query.Page - 1) * query.PageSize, query.PageSize));
        return new([.. rows.Select(Entry)], total, count, grant, assets,
            query.Page, query.PageSize);
    }

    /// <summary>
    /// Asset kinds 1 and 2 get item names, while other kinds show the kind's words and the id. The
    /// counterparty is blank when no kind is recorded.
    /// </summary>
    PanelEconomyEntry Entry(PanelEconomyRow r) => new(r.Id,
        DateTimeOffset.FromUnixTimeMilliseconds(r.RecordedMs), r.Account,
        Holder(r.OwnerKind, r.OwnerId, r.OwnerName), r.Command,
        Words(((EconomyReason)r.Reason).ToString()), Words(((EconomyLegKind)r.LegKind).ToString()),
        r.AssetId, r.AssetKind is 1 or 2 ? AssetName(r.AssetId) :
            Words(((EconomyAssetKind)r.AssetKind).ToString()) + " " + r.AssetId.ToString(CultureInfo.InvariantCulture),
        r.Delta, Words(((EconomyCompartment)r.Compartment).ToString()),
        r.CounterpartyKind is { } kind ? Holder(kind, r.CounterpartyId ?? "", r.CounterpartyName) : "",
        r.Operation);

    string AssetName(long id)
    {
        var name = _gameData.ItemName(id);
        return name is { Length: > 0 } ? name : "Item " + id.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Characters fall back to their id when they have no name, and unknown kinds show the raw id.
    /// </summary>
    static string Holder(int kind, string id, string name) => (EconomyOwnerKind)kind switch
    {
        EconomyOwnerKind.Role => name.Length > 0 ? name : "Character " + id,
        EconomyOwnerKind.Guild => "Guild " + id,
        EconomyOwnerKind.System => "System",
        EconomyOwnerKind.Escrow => "Escrow",
        EconomyOwnerKind.Recovery => "Recovery",
        _ => id,
    };

    /// Turns EnumType names such as <c>ProceduralVending</c> into sentence-case words for tables and filters.
    static string Words(string name)
    {
        // Empty names, or names that start with a non-letter, come back unchanged.
        if (name.Length == 0 || !char.IsLetter(name[0])) return name;
        var rest = char.ToUpperInvariant(name[0]) + WordBreak().Replace(name[1..], static m => " " + char.ToLowerInvariant(m.Value[0]));
        // Fixes the acronym casing, so "Npc shop" becomes "NPC shop" and "Gm grant" becomes "GM
        // grant".
        return rest.StartsWith("Npc ", StringComparison.Ordinal) ? "NPC" + rest[3..]
            : rest.StartsWith("Gm ", StringComparison.Ordinal) ? "GM" + rest[2..]
            : rest;
    }
}
