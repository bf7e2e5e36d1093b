using System.Globalization;
using System.Text;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using System.Text.Json;

namespace LansaNix.Server.Maps;

/// <summary>Loads and caches each map's world data from the game data and the scene editor files.</summary>
public sealed partial class WorldData(
    IOptions<ServerOptions> options,
    GameData data,
    ILogger<WorldData> log)
{
    private const long NpcUidBase = 1L << 40;
    private const int SubTypeAirTeleport = 300;
    public const string ClientSceneList = "client-scenes.json";

    private Dictionary<long, MapWorld> _maps = new Dictionary<long, MapWorld>();
    private readonly object _sync = new object();

    /// <summary>Destination ids of toAct "Capra" entries: the scenes a Kafra teleport may
    /// name. Null until loaded.</summary>
    private HashSet<long>? _kafraDestinations;

    /// <summary>Monsters placed at spawn points per map, applied when the map loads.</summary>
    private readonly Dictionary<long, (int Npc, int Count)[]> _pointNpcs = new();

    /// <summary>The scene names and module names the client's data omits. Null until loaded.</summary>
    private ClientGaps? _clientGaps;

    private string Dir(string sub) => Path.Combine(options.Value.GameDataDir ?? options.Value.DataDir, sub);

    public MapWorld Map(long sceneEntry)
    {
        lock (_sync)
        {
            // The load runs inside the lock, so each scene is built at most once. Every other
            // caller waits while a map loads, whatever scene it wants.
            if (!_maps.TryGetValue(sceneEntry, out var map)) _maps[sceneEntry] = map = Load(sceneEntry);
            return map;
        }
    }

    /// <summary>The map's Fly Wing return points, warmed by the map. When that fails, every
    /// walkable spot of the map stays in use.</summary>
    public async Task<IReadOnlyList<MapPoint>> RandomSpotsAsync(MapWorld map, long sceneEntry)
    {
        // If warming fails, the map's full set of walkable spots is used instead, so a Fly Wing
        // still lands somewhere.
        try { return await map.WarmRandomSpots(); }
        catch (Exception error)
        {
            FlyWingSpotsFailed(log, sceneEntry, error);
            return map.RandomSpots;
        }
    }

    public void PlacePointNpcs(long sceneEntry, IReadOnlyList<(int Npc, int Count)> npcs)
    {
        lock (_sync)
        {
            // The list is copied, so later changes the caller makes to its own list do not reach
            // the next rebuild.
            _pointNpcs[sceneEntry] = npcs.ToArray();
            // A loaded world was built without them. Unload so the next entry rebuilds from the files.
            _maps.Remove(sceneEntry);
        }
    }

    public WorldNpc? Npc(long uid)
    {
        if (uid < NpcUidBase) return null;
        // The uid packs base, scene and list index as NpcUidBase | (scene << 16) | index, so this
        // subtraction and shift recover the scene. Example: scene 1001, index 3 gives 2^40 + 1001
        // × 65536 + 3, which decodes back to scene 1001 and index 3. The scene must stay below
        // 2^24 to keep clear of the base bit.
        var scene = (uid - NpcUidBase) >> 16;
        // Only the low 16 bits hold the index. A map with more than 65535 placed NPCs would push
        // the index into the scene bits, and the uid would no longer decode.
        var index = (int)(uid & 0xFFFF);
        var npcs = Map(scene)?.Npcs;
        return npcs is null || index >= npcs.Count ? null : npcs[index];
    }

    /// <summary>Whether scene <paramref name="sceneEntry"/> is a Kafra's toAct "Capra"
    /// destination. Read from the scene editor data.</summary>
    public bool IsKafraDestination(long sceneEntry)
    {
        lock (_sync)
        {
            if (_kafraDestinations is null)
            {
                // The set is assigned before the file is read. A missing file is then not searched
                // for again, and if parsing throws, later calls find the set empty and refuse
                // every Kafra destination.
                _kafraDestinations = [];
                var path = DataFiles.Find(Dir("sceneeditor"), "MapLinkData.json");
                if (path is null)
                {
                    // Without the export every Kafra teleport is refused, so say why.
                    log.LogWarning("No scene editor MapLinkData.json in {Dir}: every Kafra teleport is refused; run tools/ConfigExport with Config\\SceneEditor", Dir("sceneeditor"));
                }
                else
                {
                    using var doc = JsonDocument.Parse(File.ReadAllBytes(path));
                    if (doc.RootElement.TryGetProperty("Capra", out var capra) &&
                        capra.ValueKind == JsonValueKind.Object)
                        foreach (var entry in capra.EnumerateObject())
                            if (long.TryParse(entry.Name, out var destination)) _kafraDestinations.Add(destination);
                }
            }
            return _kafraDestinations.Contains(sceneEntry);
        }
    }

    /// <summary>
    /// Whether the game client can be told to load scene <paramref name="sceneEntry"/>. Two
    /// things stop it: a map resource the client's scene list marks as missing, and a map
    /// script the client's module list marks as unloadable. Either leaves the client loading
    /// forever, so such maps are refused instead of put on the wire.
    /// </summary>
    public bool ClientCanEnter(long sceneEntry) => WhyClientCannotEnter(sceneEntry) is null;

    /// <summary>The reason the client cannot be told to enter scene
    /// <paramref name="sceneEntry"/>, or null when it can. The same two gaps
    /// <see cref="ClientCanEnter"/> checks, with the cause kept, for the refusal notice.</summary>
    public string? WhyClientCannotEnter(long sceneEntry)
    {
        var gaps = LoadClientGaps();
        var mapConfig = MapConfig.Get(data, sceneEntry);
        // DungeonConfig is only consulted when the scene has no MapConfig row, so a MapConfig row
        // always wins.
        var dungeonConfig = mapConfig is null ? DungeonConfig.Get(data, sceneEntry) : null;
        var resource = (mapConfig?.MapResourceId ?? dungeonConfig?.MapResourceId) ?? 0;
        var name = MapResource.Get(data, resource)?.Resource;
        // A map with no resource name is not checked against the missing-scene list; it goes
        // straight on to the script check.
        if (name is { Length: > 0 } && gaps.Scenes.Contains(name))
            return "the game client has no scene for it (its map files are not in this client), so the client would never finish loading";
        var script = mapConfig?.ResSceneEditorName ?? dungeonConfig?.ResSceneEditorName ?? "";
        if (!gaps.Modules.Contains(script)) return null;
        return $"the game client cannot load its map script {script}, so the client would never finish loading";
    }

    /// <summary>Replaces the client's scene list and module list. Tests only.</summary>
    internal void UseClientSceneListForTest(
        IEnumerable<string> missing,
        IEnumerable<string>? modules = null)
    {
        lock (_sync)
        {
            // Names compare case-insensitively, matching how LoadClientGaps builds its sets.
            _clientGaps = new ClientGaps(
                new HashSet<string>(missing, StringComparer.OrdinalIgnoreCase),
                new HashSet<string>(modules ?? [], StringComparer.OrdinalIgnoreCase));
        }
    }

    /// <summary>The scene names and module names the client's data omits, read from
    /// client-scenes.json. Read once: the client's data never changes while we run.</summary>
    private ClientGaps LoadClientGaps()
    {
        lock (_sync)
        {
            if (_clientGaps is not null) return _clientGaps;
            // The empty gaps are stored before the file is read, so a missing or failing file is
            // not retried. The client is then treated as able to enter every map.
            _clientGaps = new ClientGaps(
                new HashSet<string>(StringComparer.OrdinalIgnoreCase),
                new HashSet<string>(StringComparer.OrdinalIgnoreCase));
            var path = DataFiles.Find(options.Value.GameDataDir ?? options.Value.DataDir, ClientSceneList);
            if (path is null)
            {
                LogNoClientSceneList(log, ClientSceneList, "lists");
                return _clientGaps;
            }
            using var doc = JsonDocument.Parse(File.ReadAllBytes(path));
            ReadClientGapList(doc.RootElement, "Missing", _clientGaps.Scenes);
            ReadClientGapList(doc.RootElement, "UnloadableModules", _clientGaps.Modules);
            return _clientGaps;
        }
    }

    /// <summary>Reads one name list out of the client's scene list. Says so when the key or the
    /// array a list lives in is missing: a list left empty makes a warp to a map the game client
    /// cannot show succeed and hang it.</summary>
    private void ReadClientGapList(JsonElement root, string key, HashSet<string> into)
    {
        if (!root.TryGetProperty(key, out var list) || list.ValueKind != JsonValueKind.Array)
        {
            LogNoClientSceneList(log, ClientSceneList, key);
            return;
        }
        // Non-string entries are skipped. A list with only such entries ends up empty and is not
        // warned about.
        foreach (var name in list.EnumerateArray().Where(n => n.ValueKind == JsonValueKind.String))
            into.Add(name.GetString()!);
    }

    [LoggerMessage(Level = LogLevel.Warning, Message = "{File} in the game data has no {List}: a warp to a map the game client cannot show is not refused; export the game data again")]
    private static partial void LogNoClientSceneList(ILogger logger, string file, string list);

    [LoggerMessage(Level = LogLevel.Error, Message = "Fly Wing spots of map {Scene} failed; every walkable spot stays in use")]
    private static partial void FlyWingSpotsFailed(ILogger logger, long scene, Exception error);

    /// <summary>The scene data's key for its spot groups.</summary>
    private const string GroupsField = "m_kGroups";

    private MapWorld Load(long sceneEntry)
    {
        // MapConfig is checked before DungeonConfig, the same precedence used in
        // WhyClientCannotEnter.
        var scene = data.Row("MapConfig", sceneEntry) ?? data.Row("DungeonConfig", sceneEntry);
        if (scene is null) return null!;
        var map = new MapWorld { SceneEntry = sceneEntry, Nav = LoadNav(scene.Value) };
        // With no editor name, the map carries only its nav grid: no NPCs, points or spawn groups.
        if (!scene.Value.TryGetProperty("_kResSceneEditorName", out var editorName) ||
            editorName.GetString() is not { Length: > 0 } editorFile) return map;
        var editorPath = DataFiles.Find(Dir("sceneeditor"), editorFile + ".json");
        if (editorPath is null)
        {
            log.LogWarning("No scene editor {Path} for map {Scene}; run tools/ConfigExport with Config\\SceneEditor", Path.Combine(Dir("sceneeditor"), editorFile + ".json"), sceneEntry);
            return map;
        }
        using var doc = JsonDocument.Parse(File.ReadAllBytes(editorPath));
        // The clone outlives the document disposed at the end of Load. The local functions and the
        // Load* helpers read only this copy.
        var se = doc.RootElement.Clone();
        MapPoint? Point(JsonElement r, string faceField)
        {
            if (!r.TryGetProperty("position", out var p)) return null;
            return new MapPoint(WorldNpc.Float(p, "x"), WorldNpc.Float(p, "y"), WorldNpc.Float(p, "z"), WorldNpc.Float(r, faceField));
        }
        MapPoint? born = null, revive = null;
        if (se.TryGetProperty("m_kBornPoints", out var borns) && borns.ValueKind == JsonValueKind.Array)
        {
            // Any point may carry isDefault; the first point is the fallback only.
            var points = borns.EnumerateArray().ToList();
            var def = points.FirstOrDefault(b => b.TryGetProperty("isDefault", out var isDef) && isDef.ValueKind == JsonValueKind.True);
            // The first born point is used only when none has isDefault true; an empty list leaves
            // born null.
            if (def.ValueKind == JsonValueKind.Undefined && points.Count > 0) def = points[0];
            if (def.ValueKind != JsonValueKind.Undefined) born = Point(def, "direction");
        }
        if (se.TryGetProperty("m_kResurrectionPointList", out var resurrections) && resurrections.ValueKind == JsonValueKind.Array && resurrections.GetArrayLength() > 0) revive = Point(resurrections[0], "direction");
        var serverPoints = new Dictionary<long, MapPoint>();
        if (se.TryGetProperty("m_kAllPoints", out var allPoints) && allPoints.ValueKind == JsonValueKind.Object)
            foreach (var entry in allPoints.EnumerateObject())
                if (long.TryParse(entry.Name, out var pointId))
                {
                    // A point without a position is left out of the point table, but it can still
                    // be recorded as off-ground.
                    if (Point(entry.Value, "direction") is { } at) serverPoints[pointId] = at;
                    // isOnGround false: this point is not on the ground.
                    if (entry.Value.TryGetProperty("isOnGround", out var onGround) && onGround.ValueKind == JsonValueKind.False) map.OffGroundPoints.Add(pointId);
                }
        var npcs = new List<WorldNpc>();
        if (se.TryGetProperty("kNpcList", out var npcList) && npcList.ValueKind == JsonValueKind.Object)
            foreach (var entry in npcList.EnumerateObject())
            {
                var line = entry.Value;
                var kind = (WorldNpcKind)(int)GameData.Int(line, "NpcTag");
                bool enabled = kind switch
                {
                    // An NPC is placed only when the editor marks it as a server NPC.
                    WorldNpcKind.Npc => line.TryGetProperty("IsServerNpc", out var server) && server.ValueKind == JsonValueKind.True,
                    // A portal or a Kafra is always placed.
                    WorldNpcKind.Portal or WorldNpcKind.Kafra => true,
                    // Everything else stays with the client.
                    _ => false,
                };
                var at = (int)GameData.Int(line, "NpcId");
                // An NPC id with no NPCConfig row is dropped, even for portals and Kafras that
                // would otherwise always be placed.
                if (!enabled || data.Row("NPCConfig", at) is not { } conf) continue;
                // A portal of the air teleport subtype is not placed.
                if (kind == WorldNpcKind.Portal && GameData.Int(conf, "_iNPCSubType") == SubTypeAirTeleport) continue;
                var angle = kind == WorldNpcKind.Npc ? WorldNpc.Float(line, "FaceDirection") : WorldNpc.Float(line, "eulerAnglesY");
                var x = WorldNpc.Float(line, "x");
                var walk = WorldNpc.Float(line, "y");
                var z = WorldNpc.Float(line, "z");
                // A Kafra is snapped to the walkable height under it when the nav grid has one;
                // otherwise the editor height stays.
                if (kind == WorldNpcKind.Kafra && map.Nav?.WalkHeight(x, z, walk) is { } onFloor)
                    walk = onFloor;
                // This runs after the nav snap, which applies only to Kafras, so NPC heights come
                // from the editor value.
                if (kind == WorldNpcKind.Npc) walk = map.RaisedGroundNpcHeight(GameData.Int(line, "Id"), x, walk, z);
                // The uid takes npcs.Count before the add, so its index equals the NPC's position
                // in the list. Npc(uid) relies on that when it indexes the list directly.
                npcs.Add(new WorldNpc(NpcUidBase | (sceneEntry << 16) | npcs.Count, sceneEntry,
                    kind, at, data.TextOf(conf, "_kName"), (int)GameData.Int(conf, "_iCamp"),
                    x, walk, z, angle, line));
            }
        // Monsters placed at the scene's monster spawn points.
        if (_pointNpcs.TryGetValue(sceneEntry, out var extra) &&
            se.TryGetProperty("m_kMonsterSpawnPoints", out var monsterPoints) && monsterPoints.ValueKind == JsonValueKind.Object)
            foreach (var (npc, pointId) in extra)
            {
                // The spawn point key is formatted with the invariant culture so it matches the
                // JSON property names whatever the server's locale.
                if (!monsterPoints.TryGetProperty(pointId.ToString(CultureInfo.InvariantCulture), out var point) ||
                    !point.TryGetProperty("position", out var position) ||
                    data.Row("NPCConfig", npc) is not { } conf) continue;
                // This uses the same uid scheme, continuing the count after the editor NPCs, so
                // these monsters decode through Npc(uid) as well.
                npcs.Add(new WorldNpc(NpcUidBase | (sceneEntry << 16) | npcs.Count, sceneEntry,
                    WorldNpcKind.Npc, npc, data.TextOf(conf, "_kName"), (int)GameData.Int(conf, "_iCamp"),
                    WorldNpc.Float(position, "x"), WorldNpc.Float(position, "y"), WorldNpc.Float(position, "z"),
                    WorldNpc.Float(point, "direction"), point));
            }
        // The map's placed monsters are the scene editor's spawn points grouped by
        // m_kWorldMonsterSpawnGroups: each group's reset timer, max alive count and
        // wave hosts.
        var groups = LoadSpawnGroups(se);
        log.LogInformation("Map {Scene} {Name}: {Npcs} NPC/portal/Kafra, {Groups} spawn groups, born {Born}, nav {W}x{H}",
            sceneEntry, data.MapName(sceneEntry), npcs.Count, groups.Count, born, map.Nav?.Width, map.Nav?.Height);
        // A fresh MapWorld is returned. The off-ground point set and the nav grid from the first
        // one are carried over, and the rest is rebuilt from the scene data.
        return new MapWorld
        {
            SceneEntry = sceneEntry, Born = born, Revive = revive, Npcs = npcs, Points = serverPoints,
            OffGroundPoints = map.OffGroundPoints,
            Nav = map.Nav, SpawnGroups = groups,
            GatheringPoints = LoadGatheringPoints(se, sceneEntry),
            DungeonGroups = LoadDungeonGroups(se),
            SceneGroups = LoadSceneGroups(se), Regions = LoadRegions(se),
            GuideRoutes = SceneEditorGuides.RouteIds(se), GuidePaths = SceneEditorGuides.Paths(se),
            PatrolPaths = SceneEditorGuides.Patrols(se),
            AirWalls = SceneEditorAirWalls.Read(se),
        };
    }

    private static Dictionary<long, MapRegion> LoadRegions(JsonElement se)
    {
        Dictionary<long, MapRegion> regions = [];
        // A region entry without a numeric key or a center is skipped. A missing actions string
        // becomes empty.
        if (!se.TryGetProperty("m_kRegins", out var entries) || entries.ValueKind != JsonValueKind.Object) return regions;
        foreach (var entry in entries.EnumerateObject())
        {
            var region = entry.Value;
            if (!long.TryParse(entry.Name, out var id) || !region.TryGetProperty("center", out var center)) continue;
            regions[id] = new MapRegion(id, WorldNpc.Float(center, "x"),
                WorldNpc.Float(center, "y"), WorldNpc.Float(center, "z"),
                WorldNpc.Float(region, "width"), WorldNpc.Float(region, "length"),
                region.TryGetProperty("actions", out var actions) && actions.ValueKind == JsonValueKind.String
                    ? actions.GetString() ?? "" : "", (int)GameData.Int(region, "shapeType"), WorldNpc.Float(region, "direction"));
        }
        return regions;
    }

    /// <summary>Ordered member point ids of each scene spot group.</summary>
    private static List<SceneGroup> LoadSceneGroups(JsonElement se)
    {
        var groups = new List<SceneGroup>();
        if (!se.TryGetProperty(GroupsField, out var entries) || entries.ValueKind != JsonValueKind.Object) return groups;
        foreach (var entry in entries.EnumerateObject())
        {
            if (!entry.Value.TryGetProperty("itemIdList", out var ids) || ids.ValueKind != JsonValueKind.Array) continue;
            var name = entry.Value.TryGetProperty("name", out var n) && n.ValueKind == JsonValueKind.String ? n.GetString() : "";
            groups.Add(new SceneGroup((int)GameData.Int(entry.Value, "Id"), name!,
                [.. ids.EnumerateArray().Select(id => (long)GameData.Number(id).GetValueOrDefault()).Where(id => id > 0)]));
        }
        return groups;
    }

    /// <summary>Each dungeon stage's scene spot group: the monster spawn points (and their
    /// npc ids) of the group's itemIdList, keyed by the group id.</summary>
    private static Dictionary<int, IReadOnlyList<SpawnPoint>> LoadDungeonGroups(JsonElement se)
    {
        var result = new Dictionary<int, IReadOnlyList<SpawnPoint>>();
        if (!se.TryGetProperty(GroupsField, out var groups) || groups.ValueKind != JsonValueKind.Object ||
            !se.TryGetProperty("m_kMonsterSpawnPoints", out var points) || points.ValueKind != JsonValueKind.Object) return result;
        foreach (var group in groups.EnumerateObject())
        {
            if (!group.Value.TryGetProperty("itemIdList", out var ids) || ids.ValueKind != JsonValueKind.Array) continue;
            var members = new List<SpawnPoint>();
            foreach (var id in ids.EnumerateArray())
            {
                // The element's raw text serves as the lookup key, so numeric ids and string ids
                // both match the point table's names.
                if (!points.TryGetProperty(id.ToString(), out var point) ||
                    !point.TryGetProperty("position", out var position)) continue;
                members.Add(new SpawnPoint((int)GameData.Int(point, "Id"),
                    WorldNpc.Float(position, "x"), WorldNpc.Float(position, "y"), WorldNpc.Float(position, "z"),
                    WorldNpc.Float(point, "direction"), (int)GameData.Int(point, "npcId")));
            }
            // Groups with no resolvable points are still kept, as empty lists. A repeated group Id
            // overwrites the earlier group.
            result[(int)GameData.Int(group.Value, "Id")] = members;
        }
        return result;
    }

    /// <summary>Each scene spawn group and its spawn point locations. A spawn point names
    /// its group by monsterGroupId; the NPC config id rides on the point's config ids.</summary>
    internal static List<SpawnGroup> LoadSpawnGroups(JsonElement se)
    {
        var members = new Dictionary<int, List<SpawnPoint>>();
        if (se.TryGetProperty("m_kWorldMonsterSpawnPoints", out var points) && points.ValueKind == JsonValueKind.Object)
            foreach (var entry in points.EnumerateObject())
            {
                var point = entry.Value;
                // A point without monsterGroupId lands in group 0.
                var group = (int)GameData.Int(point, "monsterGroupId");
                var id = 0;
                if (point.TryGetProperty("m_kConfigIds", out var configIds) && configIds.ValueKind == JsonValueKind.Array && configIds.GetArrayLength() > 0 &&
                    GameData.Number(configIds[0]) is { } configId) id = (int)configId;
                if (!point.TryGetProperty("position", out var position)) continue;
                if (!members.TryGetValue(group, out var list)) members[group] = list = [];
                list.Add(new SpawnPoint((int)GameData.Int(point, "Id"),
                    WorldNpc.Float(position, "x"), WorldNpc.Float(position, "y"), WorldNpc.Float(position, "z"),
                    WorldNpc.Float(point, "direction"), id));
            }
        var result = new List<SpawnGroup>();
        if (se.TryGetProperty("m_kWorldMonsterSpawnGroups", out var groups) && groups.ValueKind == JsonValueKind.Object)
            foreach (var entry in groups.EnumerateObject())
            {
                var group = entry.Value;
                var id = (int)GameData.Int(group, "Id");
                var useMaxMin = group.TryGetProperty("m_bUseMaxMinRefreshId", out var flag) && flag.ValueKind == JsonValueKind.True;
                // With no genNumberRandomRange the range is 0; only its x component is read, and
                // it is truncated to an int.
                var refreshRange = group.TryGetProperty("genNumberRandomRange", out var range) ? (int)WorldNpc.Float(range, "x") : 0;
                // With no reSpawnTime the refresh time defaults to 5.
                var refreshTime = group.TryGetProperty("reSpawnTime", out var time) ? (int)WorldNpc.Float(time, "x") : 5;
                var limits = new List<(int Config, int Min, int Max)>();
                if (group.TryGetProperty("m_kMonsterRefreshLimitDatas", out var limit) && limit.ValueKind == JsonValueKind.Array)
                    foreach (var mapping in limit.EnumerateArray())
                        limits.Add(((int)GameData.Int(mapping, "m_kConfigId"),
                            (int)GameData.Int(mapping, "m_iLimitCount_min"), (int)GameData.Int(mapping, "m_iLimitCount_max")));
                result.Add(new SpawnGroup(id, useMaxMin, refreshRange, refreshTime, limits,
                    members.GetValueOrDefault(id) ?? []));
            }
        return result;
    }

    /// <summary>The map's nav grid, read from the file its <c>MapResource._kNavDataName</c>
    /// names (as &lt;name&gt;_dynamicmapdata.bytes); a missing file leaves no grid.</summary>
    private NavGrid? LoadNav(JsonElement mapRow)
    {
        var resource = GameData.Int(mapRow, "_iMapResourceID");
        if (data.Row("MapResource", resource) is not { } mapResource ||
            !mapResource.TryGetProperty("_kNavDataName", out var nav) ||
            nav.GetString() is not { Length: > 0 } name) return null;
        // A name that already ends in the dynamic form is used as it is. Otherwise "foodata.bytes"
        // becomes "foo_dynamicmapdata.bytes".
        var file = name.Contains("_dynamicmapdata.bytes") ? name : name.Replace("data.bytes", "_dynamicmapdata.bytes");
        var path = DataFiles.Find(Dir("nav"), file);
        if (path is null) return null;
        // Only IO and argument errors leave the map without a grid. Any other exception propagates
        // out of Load and Map.
        try { return NavGrid.Load(path); }
        catch (Exception ex) when (ex is IOException or ArgumentException)
        {
            log.LogWarning(ex, "Bad nav grid {Path}", path);
            return null;
        }
    }

    /// <summary>
    /// Gathering nodes: spawn points of spawn groups that use refresh info, whose RefreshInfo
    /// units include a gathering NPC (type 2, subtype 12) with a LifeCollectionConfig slot
    /// that lists this scene.
    /// </summary>
    private List<GatheringSpawnPoint> LoadGatheringPoints(JsonElement scene, long sceneEntry)
    {
        List<GatheringSpawnPoint> points = [];
        if (!scene.TryGetProperty("m_kWorldMonsterSpawnGroups", out var groups) || groups.ValueKind != JsonValueKind.Object ||
            !scene.TryGetProperty("m_kWorldMonsterSpawnPoints", out var all) || all.ValueKind != JsonValueKind.Object) return points;
        foreach (var entry in all.EnumerateObject())
        {
            var point = entry.Value;
            var groupId = (int)GameData.Int(point, "monsterGroupId");
            if (!groups.TryGetProperty(groupId.ToString(), out var group) || group.ValueKind != JsonValueKind.Object ||
                !group.TryGetProperty("useRefreshInfo", out var useable) || useable.ValueKind != JsonValueKind.True) continue;
            // A per-point flag overrides the group's.
            if (point.TryGetProperty("useRefreshInfo", out var own) && own.ValueKind != JsonValueKind.True) continue;
            var refresh = (int)GameData.Int(point, "m_iRefreshId");
            // The point's refresh id wins, and the group's is used only when the point has none
            // (0).
            if (refresh == 0) refresh = (int)GameData.Int(group, "m_iRefreshId");
            if (refresh == 0 || data.Row("RefreshInfo", refresh) is not { } info ||
                !info.TryGetProperty("_kUnitIDs", out var units) || units.ValueKind != JsonValueKind.Array ||
                !point.TryGetProperty("position", out var position)) continue;
            // The units that are this scene's gathering nodes: a gathering NPC whose
            // LifeCollectionConfig slot names this scene in its _iMapIds.
            List<(int Npc, int Count)> mine = [];
            foreach (var slot in units.EnumerateArray())
            {
                if (slot.ValueKind != JsonValueKind.Array || slot.GetArrayLength() < 2) continue;
                // Missing or non-numeric slot values read as 0. A count of 0 is then skipped.
                int npc = (int)GameData.Number(slot[0]).GetValueOrDefault(), count = (int)GameData.Number(slot[1]).GetValueOrDefault();
                if (count <= 0 || data.Row("NPCConfig", npc) is not { } npcConfig ||
                    GameData.Int(npcConfig, "_iNPCType") != 2 || GameData.Int(npcConfig, "_iNPCSubType") != 12 ||
                    !CurrentFor101(npcConfig) ||
                    data.Row("LifeCollectionConfig", GameData.Int(npcConfig, "_iSubTypeValue")) is not { } life ||
                    !CurrentFor101(life) ||
                    !life.TryGetProperty("_iMapIds", out var sites) || sites.ValueKind != JsonValueKind.Array ||
                    !sites.EnumerateArray().Any(id => GameData.Number(id) == sceneEntry)) continue;
                mine.Add((npc, count));
            }
            if (mine.Count == 0) continue;
            var id = (int)GameData.Int(point, "Id");
            // Point ids must be positive and unique. The first point with a given id wins, and
            // later duplicates are dropped.
            if (id <= 0 || points.Any(p => p.Id == id)) continue;
            points.Add(new GatheringSpawnPoint(id, groupId, refresh,
                new MapPoint(WorldNpc.Float(position, "x"), WorldNpc.Float(position, "y"), WorldNpc.Float(position, "z"),
                    WorldNpc.Float(point, "direction")),
                mine,
                (int)GameData.Int(info, "_iMinExistUnitNum"), (int)GameData.Int(info, "_iUnitNum"),
                (int)GameData.Int(info, "_iRefreshTime")));
        }
        return points;
    }

    /// <summary>
    /// Whether a row serves multiverse 101: it has no _kMultiverseArray, an empty one, or one
    /// that lists 0 (all) or 101.
    /// </summary>
    private static bool CurrentFor101(JsonElement row) =>
        !row.TryGetProperty("_kMultiverseArray", out var values) || values.ValueKind != JsonValueKind.Array ||
        values.GetArrayLength() == 0 || values.EnumerateArray().Any(value => GameData.Number(value) is 0 or 101);

    /// <summary>The scene names and the module names the client's data omits.</summary>
    private sealed record ClientGaps(HashSet<string> Scenes, HashSet<string> Modules);
}
