/*
 * Builds two read-only panel views: a monster's experience rewards with its element factors, and a
 * map's world view. The world view combines scene-editor NPC and portal placements, world-map
 * neighbours, cave links and on-hook level recommendations. MapWorldAsync caches each map's result
 * by id. MapLinks loads the link data once into _mapLinks and reuses it. Both scene readers look
 * in the "sceneeditor" folder under GameDataDir, or under DataDir when GameDataDir is null.
 */
using Microsoft.Extensions.Options;
using LansaNix.Panel;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game;
using LansaNix.Server.Maps;
using System.Text.Json;

namespace LansaNix.Server.Http;

/// <summary>Read-only browse of the merged game catalogue (non-empty localised names only).</summary>
public sealed partial class PanelBackend : IPanelBackend
{
    public async Task<PanelMonsterCombat?> MonsterCombatAsync(long id)
    {
        PanelCatalog catalog = await CatalogAsync();
        // Returns null unless the id is in the catalogue and also has an NPCConfig row.
        if (!catalog.MonstersById.ContainsKey(id) || NPCConfig.Get(_gameData, id) is not { } npc)
            return null;

        // Bonus-time rows labelled LowLevelBonus are dropped so that low-level bonus entries come
        // only from the normal kill pass and are not listed twice.
        var exp = ExpRows(npc, false).Concat(ExpRows(npc, true).Where(r => r.Kind != LowLevelBonus)).ToList();
        // Takes the factors of the first EleConfig row whose Id matches the NPC's element, or an
        // empty list when none matches.
        var factors = EleConfig.All(_gameData).Where(e => e.Id == npc.Element).Select(ElementFactors)
            .FirstOrDefault() ?? [];
        return new PanelMonsterCombat(exp, factors);
    }

    private IEnumerable<PanelExpRow> ExpRows(NPCConfig npc, bool bonus)
    {
        var first = true;
        foreach (var (entry, maps) in RewardService.KillDropRows(_gameData, npc.Row, bonus))
        {
            // Only the first kill-drop row, and only if it has no map list, is labelled "Kill" or
            // "Bonus Time". Every later row, and any row with maps, is labelled LowLevelBonus.
            var kind = !first || maps.Count > 0 ? LowLevelBonus : bonus ? "Bonus Time" : "Kill";
            first = false;
            foreach (var pool in RewardService.DropPools(entry))
            {
                if (_gameData.Row("DropPoolConfig", pool) is not { } row) continue;
                foreach (var (group, rate, rolls, _) in RewardService.PoolSlots(row))
                {
                    // Slots whose rate is below 1e6 are skipped, so only slots at or above that
                    // rate produce rows.
                    if (rate < 1e6) continue;
                    // Keeps only base-exp drops with no quest or activity limit and scales both
                    // bounds by the slot's rolls. The maximum is raised to at least the minimum:
                    // min 10, max 0 and rolls 3 give 30 to 30.
                    foreach (var drop in DropGroupConfig.Get(_gameData, group)
                                 .Where(r => r.DropItem == BaseExpItem && r.QuestLimit == 0 && r.Activityid == 0))
                        yield return new PanelExpRow(
                            kind,
                            drop.MinNumber * rolls,
                            Math.Max(drop.MinNumber, drop.MaxNumber) * rolls,
                            (int)drop.MinLevelLimit,
                            (int)drop.MaxLevelLimit,
                            [.. maps.Select(MapName)]
                        );
                }
            }
        }
    }

    /// <summary>
    /// Yields null for a map with no config or an empty name; otherwise the world is built once per
    /// id under the key "world/&lt;id&gt;", formatted with the invariant culture.
    /// </summary>
    public async Task<PanelMapWorld?> MapWorldAsync(long id)
        => MapConfig.Get(_gameData, id) is { } map && _gameData.MapName(id).Length > 0
            ? await CachedAsync("world/" + id.ToString(System.Globalization.CultureInfo.InvariantCulture),
                () => Task.FromResult(MapWorld(map)))
            : null;

    private PanelMapWorld MapWorld(MapConfig map)
    {
        var (npcs, links) = ScenePlacements(map);
        var graph = MapLinks();
        // Neighbours are looked up by the key derived from the map's scene-editor name; a map
        // absent from the graph gets none.
        var neighbours = graph.Neighbours.GetValueOrDefault(SceneEditorLinks.Key(map.ResSceneEditorName))
            ?? Array.Empty<long>();
        // Portal targets and world-map neighbours are merged, and self-links and unnamed maps are
        // removed. Grouping by map id lets a map reached both ways carry both "Portal" and "World
        // map". The result is sorted case-insensitively by the link's Map.
        var mapLinks = links.Select(map => (Map: map, Via: "Portal"))
            .Concat(neighbours.Select(map => (Map: map, Via: "World map")))
            .Where(link => link.Map != map.Id && _gameData.MapName(link.Map).Length > 0)
            .GroupBy(link => link.Map)
            .Select(g => MapLink(g.Key, [.. g.Select(l => l.Via).Distinct()]))
            .OrderBy(link => link.Map, StringComparer.OrdinalIgnoreCase)
            .ToList();
        // Rows need at least two recommendation levels so that [0] and [1] exist. The range is the
        // lowest first value to the highest second value: [10,20] and [15,30] give 10 to 30, and
        // no rows give 0 to 0.
        var onHook = OnHookMonsterRecommendConfig.All(_gameData)
            .Where(r => r.MapId.Contains(map.Id) && r.RecommendationLevel.Length >= 2)
            .ToList();
        return new PanelMapWorld(
            map.Id,
            SceneTypeName(map.SceneType),
            onHook.Count > 0 ? (int)onHook.Min(r => r.RecommendationLevel[0]) : 0,
            onHook.Count > 0 ? (int)onHook.Max(r => r.RecommendationLevel[1]) : 0,
            graph.Kafra.Contains(map.Id),
            npcs,
            mapLinks,
            map.CaveBelongsTo > 0 && _gameData.MapName(map.CaveBelongsTo).Length > 0 ? MapLink(map.CaveBelongsTo, []) : null,
            [.. map.CaveEntrance.Where(f => _gameData.MapName(f).Length > 0).Select(f => MapLink(f, []))]
        );
    }

    private PanelMapLink MapLink(long map, IReadOnlyList<string> via)
        => new(map, MapName(map), MapImage(map), via);

    /// <summary>
    /// Types 4 and 5 share one label, and any unlisted type falls back to "Map".
    /// </summary>
    private static string SceneTypeName(long type) => type switch
    {
        0 => "Town",
        1 => "Field",
        2 => "Mirror area",
        3 => "Dungeon",
        4 or 5 => "Guild war",
        6 => "Dungeon floor",
        7 => "Training ground",
        8 => "Territory war",
        _ => "Map",
    };

    private MapLinkIndex MapLinks()
    {
        if (_mapLinks is not null) return _mapLinks;
        var dir = Path.Combine(_options.Value.GameDataDir ?? _options.Value.DataDir, "sceneeditor");
        var file = DataFiles.Find(dir, "MapLinkData.json");
        // The empty index is stored too, so a missing file is not searched for again.
        if (file is null) return _mapLinks = new(new Dictionary<string, long[]>(), new HashSet<long>());
        using var json = JsonDocument.Parse(File.ReadAllBytes(file));
        return _mapLinks = new(
            SceneEditorLinks.Neighbours(json.RootElement),
            SceneEditorLinks.KafraDestinations(json.RootElement));
    }

    /// <summary>
    /// Reads the kNpcList object of the map's scene file. Portal entries contribute their target
    /// map id, Npc and Kafra entries contribute their NpcId, and other tags are ignored. With no
    /// scene name or no file, both lists are empty.
    /// </summary>
    private (List<PanelMapNpc> Npcs, List<long> Portals) ScenePlacements(MapConfig map)
    {
        var dir = Path.Combine(_options.Value.GameDataDir ?? _options.Value.DataDir, "sceneeditor");
        var raw = new List<(long Id, WorldNpcKind Kind)>();
        var portals = new List<long>();
        if (map.ResSceneEditorName.Length > 0
            && DataFiles.Find(dir, map.ResSceneEditorName + ".json") is { } file)
        {
            using var json = JsonDocument.Parse(File.ReadAllBytes(file));
            if (json.RootElement.TryGetProperty("kNpcList", out var npcs) && npcs.ValueKind == JsonValueKind.Object)
                foreach (var entry in npcs.EnumerateObject().Select(e => e.Value)
                             .Where(e => e.ValueKind == JsonValueKind.Object))
                {
                    var kind = (WorldNpcKind)GameData.Int(entry, "NpcTag");
                    // The WorldNpc is built only to read its Target from the raw entry; Item1 is
                    // the destination map id.
                    if (kind == WorldNpcKind.Portal
                        && new WorldNpc(0, map.Id, kind, 0, "", 0, 0, 0, 0, 0, entry).Target is { } target)
                        portals.Add(target.Item1);
                    else if (kind is WorldNpcKind.Npc or WorldNpcKind.Kafra)
                        raw.Add((GameData.Int(entry, "NpcId"), kind));
                }
        }
        // Placements are counted per id and marked Kafra if any of them is. Ids that MapNpc
        // rejects drop out. NPCs sharing a name and function list are then merged by summing
        // counts, keeping the first one's other fields: "Guard" ×2 and "Guard" ×3 become ×5. NPCs
        // with functions sort before those without.
        var npcsForMap = raw.GroupBy(p => p.Id)
            .Select(g => MapNpc(g.Key, g.Any(p => p.Kind == WorldNpcKind.Kafra), g.Count()))
            .OfType<PanelMapNpc>()
            .GroupBy(n => n.Name + "\u001f" + string.Join(";", n.Functions))
            .Select(g => g.First() with { Count = g.Sum(n => n.Count) })
            .OrderBy(n => n.Functions.Count == 0)
            .ThenBy(n => n.Name, StringComparer.OrdinalIgnoreCase)
            .ToList();
        return (npcsForMap, portals);
    }

    private PanelMapNpc? MapNpc(long id, bool kafra, int count)
    {
        // Null for an unknown NPC or one whose name resolves to null or empty, which removes it
        // from the map list.
        if (NPCConfig.Get(_gameData, id) is not { } npc) return null;
        var name = Name(npc.Name);
        if (name is null || name.Length == 0) return null;
        var title = Plain(npc.Title);
        var functions = new List<string>();
        if (title.Length > 0) functions.Add(title);
        // "Kafra services" is added only when no function text already mentions Kafra.
        if (kafra && !functions.Any(f => f.Contains("Kafra", StringComparison.OrdinalIgnoreCase)))
            functions.Add("Kafra services");
        foreach (var interactId in npc.InteractId)
            if (NPCInteractConfig.Get(_gameData, interactId)?.EXECAction is { } actions)
                functions.AddRange(ActionNames(actions, true));
        // The cast to a nullable value makes FirstOrDefault return null rather than a default row
        // when the NPC has no non-match shop.
        var shop = ShopConfig.All(_gameData).Where(s => s.NpcId == id && s.ShopType != MatchShop)
            .Select(s => (ShopConfig?)s).FirstOrDefault();
        if (shop is { } found)
            functions.Add("Shop: " + ShopName(found));
        // Function labels are deduplicated case-insensitively; ClassId is 0 when there is no shop.
        return new(id, name, Plain(npc.Title), Image("npcs", npc.HeadIcon),
            [.. functions.Distinct(StringComparer.OrdinalIgnoreCase)],
            shop?.ClassId ?? 0, count);
    }

    private IEnumerable<string> ActionNames(JsonElement actions, bool nested)
    {
        if (actions.ValueKind != JsonValueKind.Array) yield break;
        // Each action is an array whose first element selects the case. Code 25 yields a function
        // name, 39 a Kafra warp, 141 a teleport target's map name, and 53 the labels of a
        // dialogue's actions.
        foreach (var action in actions.EnumerateArray().Where(a => a.ValueKind == JsonValueKind.Array && a.GetArrayLength() > 0))
            switch (GameData.Long(action, 0))
            {
                case 25 when FunctionConfig.Get(_gameData, GameData.Long(action, 1)) is { } function:
                    var functionName = Plain(function.Name);
                    if (functionName?.Length > 0) yield return functionName;
                    break;
                case 39:
                    yield return "Kafra warp";
                    break;
                case 141:
                    var teleported = _gameData.MapName(GameData.Long(action, 1));
                    if (teleported?.Length > 0) yield return "Teleport to " + teleported;
                    break;
                // Dialogue actions are expanded with nested false, so a dialogue reached from
                // another dialogue is not followed and the recursion stops after one level.
                case 53 when nested:
                    foreach (var dialogue in DialogueConfig.Get(_gameData, GameData.Long(action, 1)))
                        if (dialogue.EXECAction is { } choices)
                            foreach (var choice in ActionNames(choices, false)) yield return choice;
                    break;
            }
    }
}
