/*
 * Resolves dungeon entry requests and a few special instances into a Plan. It checks the
 * DungeonConfig row and the scene map, then builds numbered waves of monster spawns from one of
 * several sources: a selected multi-stage boss, a scripted story arc, reconstructed field waves,
 * scene-editor server points grouped by GroupId, the journey respawn table, or point and region
 * respawn tables. Scene-editor JSON files are found under the configured data directory and parsed
 * again on each call, while GameData tables and WorldData maps supply rows and named points. Most
 * sources void the whole result when a needed row, point or template is missing, though the guild
 * challenge and the point-respawn table skip such rows instead. Plan then derives the init data
 * returned to the client and the reward context, preferring a RandomOrigin when one is set.
 */
using System.Text.Json;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

/// <summary>The single dungeon-context resolver: which dungeon a player enters
/// and what it spawns, recorded as a <see cref="Plan"/>.</summary>
public sealed class DungeonCatalog
{
    private readonly GameData _data;
    private readonly WorldData _worldData;
    private readonly MonsterService _monsters;
    private readonly SeasonService _seasons;
    private readonly Microsoft.Extensions.Options.IOptions<ServerOptions> _options;

    /// <summary>
    /// May be null when no reconstruction is passed in; every use goes through ?. so scripted
    /// lookups then report nothing and the scripted and reconstructed spawn paths stay off.
    /// </summary>
    private readonly ReconstructedDungeons _scripted;

    /// <summary>
    /// 0 when no scripted scene is recorded for this id or no reconstruction is loaded.
    /// </summary>
    public long ScriptedContinuation(long scene) => _scripted?.Scripted(scene)?.ContinuesTo ?? 0;

    public int ScriptedContinueAfterMs(long scene) => _scripted?.Scripted(scene)?.ContinueAfterMs ?? 0;

    /// <summary>
    /// Comparing with true turns a missing scene or reconstruction into false rather than null.
    /// </summary>
    public bool ScriptedLeavesAfterClear(long scene) => _scripted?.Scripted(scene)?.LeavesAfterClear == true;

    public DungeonCatalog(GameData data, WorldData worldData, MonsterService monsters, SeasonService seasons,
        Microsoft.Extensions.Options.IOptions<ServerOptions> options, ReconstructedDungeons reconstructed = null)
    {
        _data = data;
        _worldData = worldData;
        _monsters = monsters;
        _seasons = seasons;
        _options = options;
        _scripted = reconstructed;
    }

    /// <summary>Multi-stage scenario rows admitted by the realm's current PlayBook.</summary>
    public IEnumerable<JsonElement> MultiRows => _data.Table("TenGameplayConfig").Values
        .Where(r => TowerService.FitsPlayBook(r, _seasons.PlayBook));

    /// <summary>
    /// mark is 1-based, so mark 1 reads _kBoss[0]. Each entry must be an array of at least two
    /// items, and item [1] is the boss row id in TenGameplayBossConfig. For example, _kBoss
    /// [[a,7,b],[c,9,d]] with mark 2 looks up boss row 9, while mark 0 or 3 yields null. A
    /// non-number at [1] looks up row 0.
    /// </summary>
    public JsonElement? Boss(JsonElement multi, int mark)
    {
        if (!multi.TryGetProperty("_kBoss", out var bosses) || bosses.ValueKind != JsonValueKind.Array || mark < 1 || mark > bosses.GetArrayLength())
            return null;
        var reference = bosses[mark - 1];
        if (reference.ValueKind != JsonValueKind.Array || reference.GetArrayLength() < 2)
            return null;
        return _data.Row("TenGameplayBossConfig", (long)(GameData.Number(reference[1]) ?? 0));
    }

    /// <summary>
    /// Counts the stages a scenario offers, which is the highest mark Boss accepts; 0 when _kBoss
    /// is absent or not an array.
    /// </summary>
    public static int Marks(JsonElement multi) =>
        multi.TryGetProperty("_kBoss", out var bosses) && bosses.ValueKind == JsonValueKind.Array
            ? bosses.GetArrayLength()
            : 0;

    /// <summary>
    /// Returns the first refresh-time row whose _iGroupID equals the scenario's _iGroup. The Select
    /// to a nullable element lets FirstOrDefault return null instead of a default JsonElement when
    /// nothing matches.
    /// </summary>
    public JsonElement? Refresh(JsonElement multi) => _data.Table("TenGameplayRefreshTimeConfig").Values
        .Where(r => GameData.Int(r, "_iGroupID") == GameData.Int(multi, "_iGroup"))
        .Select<JsonElement, JsonElement?>(r => r)
        .FirstOrDefault();

    /// <summary>
    /// Joins the scenario's _iGroup, the third item of the mark's _kBoss entry, and _iDifficulty
    /// with colons; group 5 and difficulty 2 give "5:&lt;third item&gt;:2". Unlike Boss it checks
    /// no ranges, so the caller must pass a mark within 1..Marks(multi) whose entry holds at least
    /// three items, or the property access or indexing throws.
    /// </summary>
    public static string AllowanceKey(JsonElement multi, int mark) =>
        $"{GameData.Int(multi, "_iGroup")}:{GameData.Number(multi.GetProperty("_kBoss")[mark - 1][2])}:{GameData.Int(multi, "_iDifficulty")}";

    /// <summary>The Hard counterpart of a scenario: the row of the same type
    /// at difficulty 2, lowest id first.</summary>
    public JsonElement? HardCounterpart(JsonElement multi) => MultiRows
        .Where(r => GameData.Int(r, "_iType") == GameData.Int(multi, "_iType")
            && GameData.Int(r, "_iDifficulty") == 2)
        .OrderBy(r => GameData.Int(r, "_iID"))
        .Select<JsonElement, JsonElement?>(r => r)
        .FirstOrDefault();

    /// <summary>
    /// Validates an ordinary dungeon entry and builds its Plan, or returns null to refuse it. The
    /// scene must have a DungeonConfig row and a map with a Born entry, and the request may carry
    /// nothing but a multi-dungeon selection. The limits and spawns then follow from the selection
    /// or from the config alone. The Plan is refused when no wave results or the player bounds
    /// cross.
    /// </summary>
    public Plan Resolve(EnterDungeonReq req)
    {
        if (_data.Row("DungeonConfig", req.SceneEntry) is not { } config
            || _worldData.Map(req.SceneEntry)?.Born == null)
            return null;

        var init = req.InitData?.Clone() ?? new DungeonInitData();
        var selected = init.MultiDungeonInitData;
        // The selection is taken out and its field cleared so CalculateSize then measures only the
        // rest of the payload. A missing InitData becomes an empty one, so it passes the size
        // check.
        init.MultiDungeonInitData = null;
        // Any payload beyond the multi-dungeon selection is declined.
        if (init.CalculateSize() != 0 || req.Param is { } && req.Param.CalculateSize() != 0)
            return null;
        JsonElement? multi = null, boss = null;
        // maxPlayers starts at the config's role limit and a selection can only lower it;
        // minPlayers is 1 unless the scenario's _kLimit says otherwise.
        int mark = 0, minPlayers = 1, maxPlayers = (int)GameData.Int(config, "_iRoleCntLimit");
        var playType = GameData.Int(config, "_iGamePlayType");
        var dungeonType = GameData.Int(config, "_iDungeonType");
        // With a selection, the scenario decides limits and boss. Without one, the entry is
        // refused unless the dungeon type is 1 or 2 and the play type is 6, 24, or 26 with a
        // scripted arc for the scene. It is also refused when any TenGameplayBossConfig row names
        // this scene, so boss-stage scenes are entered only through a selection.
        if (selected is not null)
        {
            // The id must belong to a scenario admitted by the current PlayBook; one outside
            // MultiRows is refused just like an unknown id.
            multi = MultiRows.Where(r => GameData.Int(r, "_iID") == selected.MultiDungeonId)
                .Select<JsonElement, JsonElement?>(r => r).FirstOrDefault();
            // A match lookup, a team creation and a random-origin entry are not stage clears.
            if (multi is null || selected.IsMatch || selected.NeedCreateTeam || selected.Origin is not null)
                return null;
            mark = selected.MarkId;
            boss = Boss(multi.Value, mark);
            // The boss row of the chosen mark must name this very scene, so a mark is accepted
            // only in the dungeon its boss row points to.
            if (boss is null || GameData.Int(boss.Value, "_iDungeon") != req.SceneEntry)
                return null;
            // _kLimit is read as [min, max] and must be present with two items or this throws. A
            // non-number keeps 1 or the config limit. With a config limit of 4, _kLimit [2, 3]
            // gives 2..3 and _kLimit [2, 6] gives 2..4.
            var limit = multi.Value.GetProperty("_kLimit");
            minPlayers = (int)(GameData.Number(limit[0]) ?? 1);
            maxPlayers = Math.Min(maxPlayers, (int)(GameData.Number(limit[1]) ?? maxPlayers));
        }
        else if ((dungeonType != 1 && dungeonType != 2) // Normal, Hard
            || (playType != 6 && playType != 24 // Boss kill, multi-wave instance
                && (playType != 26 || _scripted?.Scripted(req.SceneEntry) is null) // Type 26 with the story arc reconstructed
                || _data.Table("TenGameplayBossConfig").Values
                    .Any(r => GameData.Int(r, "_iDungeon") == req.SceneEntry)))
            return null;

        // Type 24 instances that are neither selected nor scripted spawn from
        // their journey act's respawn table instead of the scene's own points.
        var useJourneyWaves = playType == 24 && selected is null && _scripted?.Scripted(req.SceneEntry) is null;
        // Spawns receives the boss row only in the selected case; without a selection boss is null
        // and the scene's own sources apply.
        var waves = useJourneyWaves ? JourneySpawns(config) : Spawns(config, boss, _worldData.Map(req.SceneEntry));
        // The bounds cross when _kLimit's minimum exceeds the config's role limit, for example a
        // limit of 2 with _kLimit [3, 5].
        if (maxPlayers < minPlayers || waves.Count <= 0)
            return null;
        return new Plan(config, multi, boss, mark, minPlayers, maxPlayers, waves);
    }

    /// <summary>A guild challenge: a timed match in a type-19 dungeon whose
    /// monsters are the challengers, spawned at the scene's server points named
    /// by the respawn rows of the challenge level.</summary>
    internal Plan GuildChallenge(long scene, int limit)
    {
        if (_data.Row("DungeonConfig", scene) is not { } config
            || GameData.Int(config, "_iGamePlayType") != 19
            || _worldData.Map(scene)?.Born is null)
            return null;
        // GetProperty throws when the config lacks _kResSceneEditorName, so a type-19 row is
        // expected to carry it.
        var scene2Editor = config.GetProperty("_kResSceneEditorName").GetString() ?? "";
        var scene2Path = SceneEditorFile(scene2Editor);
        if (scene2Path is null) return null;
        // The file is read and parsed on every call; challengerPoints belongs to this document and
        // is used only before the using scope disposes it.
        using var scene2 = JsonDocument.Parse(File.ReadAllBytes(scene2Path));
        var scene2Root = scene2.RootElement;
        if (!scene2Root.TryGetProperty("m_kMonsterSpawnPoints", out var challengerPoints)) return null;
        // Exactly one GuildChallengeConfig row must list this scene in _kDungeonId; Single throws
        // when none or several do, rather than returning null.
        var difficulty = _data.Table("GuildChallengeConfig").Values
            .Where(r => r.GetProperty("_kDungeonId").EnumerateArray().Any(v => GameData.Number(v) == scene))
            .Select(r => (int)GameData.Int(r, "_iLevel")).Single();
        // The scene's respawn rows at the challenge level, in point order. A row
        // whose point or NPC doesn't fit a hostile, selectable challenger is skipped.
        var respawnRows = _data.Table("NpcLevelPointRespawnConfig").Values
            .Where(r => GameData.Int(r, "_iMapid") == scene && GameData.Int(r, "_iLevel") == difficulty)
            .OrderBy(r => GameData.Int(r, "_iRespawnpointid"))
            .ToArray();
        var spawns = new List<Spawn>();
        foreach (var row in respawnRows)
        {
            var npc = (int)GameData.Int(row, "_iNpcid");
            // Point ids are looked up as invariant-culture decimal strings, matching the keys of
            // m_kMonsterSpawnPoints.
            var point = GameData.Int(row, "_iRespawnpointid").ToString(System.Globalization.CultureInfo.InvariantCulture);
            if (!challengerPoints.TryGetProperty(point, out var p)
                || GameData.Int(p, "monsterType") != 0
                || _data.Row("NPCConfig", npc) is not { } challengerNpc
                || GameData.Int(challengerNpc, "_iNPCType") != 1
                || GameData.Int(challengerNpc, "_iCamp") != 3
                || GameData.Int(challengerNpc, "_iNoSelected") != 0
                || _monsters.Template(npc) is null)
                continue;
            // Coordinates come from the point's position object, while the facing comes from the
            // point's own direction field.
            var position = p.GetProperty("position");
            spawns.Add(new Spawn(npc,
                new MapPoint(WorldNpc.Float(position, "x"), WorldNpc.Float(position, "y"),
                    WorldNpc.Float(position, "z"), WorldNpc.Float(p, "direction"))));
        }
        if (spawns.Count == 0) return null;
        // Builds one wave with no scenario, boss or mark. Players range from 1 up to the smaller
        // of the caller's limit and the config's role limit, so limit 10 with _iRoleCntLimit 5
        // gives 5.
        return new Plan(config, null, null, 0, 1,
            Math.Min(limit, (int)GameData.Int(config, "_iRoleCntLimit")),
            new[] { new Wave(1, spawns) });
    }

    /// <summary>A single boss wave: the boss stands on the point named BOSS,
    /// or else on the first group-0 server point.</summary>
    private IReadOnlyList<Wave> BossWave(int npc, JsonElement[] serverPoints, Func<JsonElement, MapPoint> place)
    {
        // The name match ignores case. Exactly one BOSS point is required; with none or several,
        // the first group-0 point in the caller's order is used instead.
        var boss = serverPoints.Where(p =>
            p.TryGetProperty("name", out var n) && n.ValueKind == JsonValueKind.String
            && string.Equals(n.GetString(), "BOSS", StringComparison.OrdinalIgnoreCase)).ToArray();
        var point = boss.Length == 1 ? boss[0] : serverPoints.FirstOrDefault(p => GameData.Int(p, "GroupId") == 0);
        // FirstOrDefault on JsonElement yields a default element whose ValueKind is Undefined, so
        // the Object check also covers the case where no point was found.
        if (point.ValueKind != JsonValueKind.Object || _monsters.Template(npc) is null) return Array.Empty<Wave>();
        return new[] { new Wave(1, new[] { new Spawn(npc, place(point)) }) };
    }

    /// <summary>A heroic-spirit floor: the floor's first previewed monster as
    /// the boss, one player per instance. Keyed by the requested floor row
    /// (EnterHeroicSpiritDungeonReq.ChallengeId).</summary>
    internal Plan Valhalla(JsonElement layer)
    {
        // The floor row's _iDungeonId names the scene. That scene must be play type 23 with a Born
        // point, and the floor needs a non-empty _kMonsterPreview array.
        var layerId = GameData.Int(layer, "_iDungeonId");
        if (_data.Row("DungeonConfig", layerId) is not { } config
            || GameData.Int(config, "_iGamePlayType") != 23
            || _worldData.Map(layerId) is not { Born: not null }
            || !layer.TryGetProperty("_kMonsterPreview", out var previews)
            || previews.ValueKind != JsonValueKind.Array || previews.GetArrayLength() == 0)
            return null;
        var scene2Editor = config.GetProperty("_kResSceneEditorName").GetString() ?? "";
        var scene2Path = SceneEditorFile(scene2Editor);
        if (scene2Path is null) return null;
        using var scene2 = JsonDocument.Parse(File.ReadAllBytes(scene2Path));
        var scene2Root = scene2.RootElement;
        if (!scene2Root.TryGetProperty("m_kMonsterSpawnPoints", out var points) || points.ValueKind != JsonValueKind.Object)
            return null;
        // Clone detaches each point from scene2, which is disposed when the method returns. Only
        // monsterType 0 points with a position count, in Id order, so BossWave's group-0 fallback
        // takes the lowest such Id.
        var serverPoints = points.EnumerateObject().Select(p => p.Value.Clone())
            .Where(p => GameData.Int(p, "monsterType") == 0 && p.TryGetProperty("position", out _))
            .OrderBy(p => GameData.Int(p, "Id")).ToArray();
        // The first preview entry is taken as the boss NPC id; a non-number becomes 0.
        var waves = BossWave((int)(GameData.Number(previews[0]) ?? 0), serverPoints, p =>
        {
            var position = p.GetProperty("position");
            return new MapPoint(WorldNpc.Float(position, "x"), WorldNpc.Float(position, "y"),
                WorldNpc.Float(position, "z"), WorldNpc.Float(p, "direction"));
        });
        // Min and max players are both 1. The floor row travels along as Layer so Plan.Init
        // reports it as the heroic-spirit challenge.
        return waves.Count == 0 ? null : new Plan(config, null, null, 0, 1, 1, waves, layer);
    }

    /// <summary>The respawn table of a scene that a journey act (action 407)
    /// opens, as a single wave; empty when no act opens it or any row can't be placed.</summary>
    private IReadOnlyList<Wave> JourneySpawns(JsonElement config)
    {
        // A journey act counts when its first _iAction entry is an array of at least three items
        // whose first item is 407 and whose second is this scene id.
        var scene = GameData.Int(config, "_iID");
        if (!_data.Table("JourneyActConfig").Values.Any(r =>
                r.TryGetProperty("_iAction", out var action) && action.ValueKind == JsonValueKind.Array
                && action.GetArrayLength() > 0 && action[0].ValueKind == JsonValueKind.Array
                && action[0].GetArrayLength() >= 3
                && GameData.Number(action[0][0]) == 407 && GameData.Number(action[0][1]) == scene))
            return Array.Empty<Wave>();
        if (_worldData.Map(scene) is not { } map)
            return Array.Empty<Wave>();
        // Rows without a positive _iNpcid are dropped. The rest go in _iId order, and each must
        // land on a named point of the world map rather than the scene-editor file, or the whole
        // result is empty.
        var rows = _data.Table("NpcLevelPointRespawnConfig").Values
            .Where(r => GameData.Int(r, "_iMapid") == scene && GameData.Int(r, "_iNpcid") > 0)
            .OrderBy(r => GameData.Int(r, "_iId"))
            .ToArray();
        var spawns = new List<Spawn>();
        foreach (var row in rows)
        {
            var point = GameData.Int(row, "_iRespawnpointid");
            var npc = (int)GameData.Int(row, "_iNpcid");
            if (!map.Points.TryGetValue(point, out var at) || _monsters.Template(npc) is null)
                return Array.Empty<Wave>();
            spawns.Add(new Spawn(npc, at));
        }
        return spawns.Count > 0 ? new[] { new Wave(1, spawns) } : Array.Empty<Wave>();
    }

    /// <summary>The config's own scene-editor file, or null when none is found.</summary>
    private string SceneEditorFile(string editor) => DataFiles.Find(
        Path.Combine(_options.Value.GameDataDir ?? _options.Value.DataDir, "sceneeditor"), editor + ".json");

    /// <summary>
    /// Tries the placement sources in order: a scripted arc when no boss was picked, then
    /// reconstructed field waves, then the picked boss, then server points that name an NPC, and
    /// finally the point and region respawn tables merged into one wave. At the chosen source, a
    /// missing point, region, group or template empties the whole result rather than dropping one
    /// spawn; the only exception is point-respawn rows with unknown templates, which are skipped.
    /// </summary>
    private IReadOnlyList<Wave> Spawns(JsonElement config, JsonElement? boss, MapWorld map)
    {
        // The placement source is the scene's own editor file; without that
        // file there is nothing to place from.
        var editor = config.TryGetProperty("_kResSceneEditorName", out var e) ? e.GetString() : null;
        if (string.IsNullOrEmpty(editor) || SceneEditorFile(editor) is not { } path)
            return Array.Empty<Wave>();
        using var scene = JsonDocument.Parse(File.ReadAllBytes(path));
        if (!scene.RootElement.TryGetProperty("m_kMonsterSpawnPoints", out var points) || points.ValueKind != JsonValueKind.Object)
            return Array.Empty<Wave>();
        // Server points are the monsterType 0 entries with a position, sorted by Id; this order
        // decides BossWave's fallback point.
        var serverPoints = points.EnumerateObject().Select(p => p.Value)
            .Where(p => GameData.Int(p, "monsterType") == 0 && p.TryGetProperty("position", out _))
            .OrderBy(p => GameData.Int(p, "Id")).ToArray();
        // A scripted arc wins and places its fights on world-map points. The scene-editor file
        // must still exist and hold m_kMonsterSpawnPoints for this branch to be reached.
        if (boss is null && _scripted?.Scripted(GameData.Int(config, "_iID")) is { } scripted)
            return ScriptedWaves(scripted, map);
        // Reconstructed fields place their monsters on the scene's own server
        // points, wave by wave, each wave under its quest.
        if (boss is null && _scripted?.For(GameData.Int(config, "_iID")) is { } reconstructed)
        {
            var fields = new List<Wave>();
            foreach (var wave in reconstructed.Waves)
            {
                var spawns = new List<Spawn>();
                foreach (var spawn in wave.Spawns)
                {
                    // Reconstructed spawns name their points by id within the file's
                    // m_kMonsterSpawnPoints, and each must be a monsterType 0 point.
                    var id = spawn.Point.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    if (!points.TryGetProperty(id, out var at) || GameData.Int(at, "monsterType") != 0
                        || _monsters.Template(spawn.NpcId) is null)
                        return Array.Empty<Wave>();
                    spawns.Add(new Spawn(spawn.NpcId, Point(at)));
                }
                // Waves are numbered 1, 2, … in reconstruction order and keep each wave's quest.
                fields.Add(new Wave(fields.Count + 1, spawns, wave.Quest));
            }
            return fields;
        }
        // A picked boss outranks the file's NPC-bearing points; its _iBoss NPC is placed by
        // BossWave.
        if (boss is { } picked)
            return BossWave((int)GameData.Int(picked, "_iBoss"), serverPoints, Point);
        // Points that name an NPC are grouped by GroupId into ascending waves.
        var slots = serverPoints.Where(p => GameData.Int(p, "npcId") > 0).ToArray();
        // A single npcId without a template among the slots voids every wave.
        if (slots.Any(p => _monsters.Template((int)GameData.Int(p, "npcId")) is null)) return Array.Empty<Wave>();
        if (slots.Length > 0)
        {
            var list = new List<Wave>();
            // Groups become waves in ascending GroupId order, renumbered from 1. For example,
            // GroupIds 0, 0, 2 and 5 give wave 1 with two spawns, then waves 2 and 3.
            list.AddRange(slots.GroupBy(p => GameData.Int(p, "GroupId")).OrderBy(g => g.Key)
                .Select((g, i) => new Wave(i + 1, g.Select(p => new Spawn((int)GameData.Int(p, "npcId"), Point(p))).ToArray())));
            return list;
        }
        var respawning = new List<Spawn>();
        // Reached only when no server point names an NPC. Here a row with an unknown template is
        // skipped, but a row whose point is missing from the file empties everything.
        foreach (var entry in _data.Table("NpcLevelPointRespawnConfig").Values.Where(r => GameData.Int(r, "_iMapid") == GameData.Int(config, "_iID")))
        {
            var npc = (int)GameData.Int(entry, "_iNpcid");
            if (_monsters.Template(npc) is null) continue;
            var id = GameData.Int(entry, "_iRespawnpointid").ToString(System.Globalization.CultureInfo.InvariantCulture);
            if (!points.TryGetProperty(id, out var position) || GameData.Int(position, "monsterType") != 0)
                // A respawn row whose point the file doesn't hold as a server
                // point leaves the scene unplaceable.
                return Array.Empty<Wave>();
            respawning.Add(new Spawn(npc, Point(position)));
        }
        // Region respawns spread each group's members evenly along the region's
        // numbered inner points, facing the region's monster direction. A region
        // the scene file doesn't define leaves the scene unplaceable.
        foreach (var entry in _data.Table("NpcLevelRegionRespawnConfig").Values.Where(r => GameData.Int(r, "_iMapid") == GameData.Int(config, "_iID")))
        {
            var name = (int)GameData.Int(entry, "_iRespawnregionid");
            if (!scene.RootElement.TryGetProperty("m_kRegins", out var regions)
                || !regions.TryGetProperty(name.ToString(System.Globalization.CultureInfo.InvariantCulture), out var region)
                || !region.TryGetProperty("innerPoints", out var inside) || inside.ValueKind != JsonValueKind.Object)
                return Array.Empty<Wave>();
            // Inner points sort by numeric name, and a non-numeric name sorts last; names "2",
            // "0", "1", "x" give the order 0, 1, 2, x.
            var rim = inside.EnumerateObject().OrderBy(p => int.TryParse(p.Name, out var i) ? i : int.MaxValue)
                .Select(p => p.Value).ToArray();
            if (rim.Length == 0 || !entry.TryGetProperty("_iNpcrespawngroup", out var roster)
                || roster.ValueKind != JsonValueKind.Array)
                return Array.Empty<Wave>();
            foreach (var group in roster.EnumerateArray())
            {
                // Each roster entry is a respawn-group row that must list exactly one NPC. Its
                // _iByweightnum is how many copies to place, allowed from 1 to 100.
                if (_data.Row("NpcRespawnGroupConfig", (long)(GameData.Number(group) ?? 0)) is not { } row
                    || !row.TryGetProperty("_kNpcgroup", out var members) || members.ValueKind != JsonValueKind.Array
                    || members.GetArrayLength() != 1) return Array.Empty<Wave>();
                var npc = (int)(GameData.Number(members[0]) ?? 0);
                var count = (int)GameData.Int(row, "_iByweightnum");
                if (_monsters.Template(npc) is null || count < 1 || count > 100)
                    return Array.Empty<Wave>();
                for (var i = 0; i < count; i++)
                {
                    // t runs evenly from 0 to the last rim index, and each spawn is interpolated
                    // between rim[a] and the next point. Five rim points with count 3 give t = 0,
                    // 2, 4, landing on points 0, 2 and 4. Two rim points with count 3 give t = 0,
                    // 0.5, 1, putting the middle spawn halfway. A count of 1 stands on the first
                    // point.
                    var t = count == 1 ? 0 : (double)i * (rim.Length - 1) / (count - 1);
                    var a = (int)t;
                    var next = Math.Min(a + 1, rim.Length - 1);
                    var f = t - a;
                    float Lerp(string axis) => (float)(WorldNpc.Float(rim[a], axis) * (1 - f)
                        + WorldNpc.Float(rim[next], axis) * f);
                    // The interpolated point is passed through map.Grounded. All copies face the
                    // region's monsterDirection rather than any per-point direction.
                    respawning.Add(new Spawn(npc, map.Grounded(new MapPoint(Lerp("x"), Lerp("y"), Lerp("z"),
                        WorldNpc.Float(region, "monsterDirection")))));
                }
            }
        }
        // Point and region respawns share wave 1; when both tables have nothing usable for the
        // scene, no wave is produced.
        return respawning.Count > 0 ? new[] { new Wave(1, respawning) } : Array.Empty<Wave>();

        // A static local so every file-based source builds placements the same way: the position's
        // x, y and z plus the point's own direction.
        static MapPoint Point(JsonElement p)
        {
            var position = p.GetProperty("position");
            return new MapPoint(WorldNpc.Float(position, "x"), WorldNpc.Float(position, "y"),
                WorldNpc.Float(position, "z"), WorldNpc.Float(p, "direction"));
        }
    }

    /// <summary>Reconstructed story arcs (see ReconstructedDungeons): one wave
    /// per step, each step's fight placed on the scene's points or patrol
    /// routes. A scene whose arc cannot be driven yields zero waves.</summary>
    private IReadOnlyList<Wave> ScriptedWaves(ReconstructedDungeons.ScriptedScene scene, MapWorld map)
    {
        // Each step is fully checked before its fight is placed, and one failing step returns no
        // waves instead of a partial arc. The checks also bound the mechanisms. A ride needs a
        // known guide path, a completion trigger of a kind ordered at or before Message, and an
        // actor whose unit has positive speed. A seek needs actors, positive rounds, a
        // non-negative searched radius, only Point completion triggers and real chats. A shelter
        // needs its boss in the fight, its cover among the actors, a real tip and skill, a
        // non-negative warning shorter than its period, and a positive area. A cannon needs fight
        // spawns, a real skill and an actor offering its interaction.
        var waves = new List<Wave>();
        foreach (var step in scene.Steps)
        {
            // Every piece of the step's machinery must stand on reached data:
            // the quest, its actors and companions, the story, every trigger
            // and every mechanism constant. Anything unreached drives nothing.
            if (!_data.Table("DungeonQuestConfig").Values.Any(q =>
                    GameData.Int(q, "_iDungeonID") == scene.Scene && GameData.Int(q, "_iQuestID") == step.Quest)
                // A scripted actor must be a real NPC of type 1 or 2 on a real
                // point, and every buff it carries a real buff row.
                || step.Actors.Any(a => _data.Row("NPCConfig", a.NpcId) is not { } npc
                    || GameData.Int(npc, "_iNPCType") is not (1 or 2)
                    || !map.Points.ContainsKey(a.Point)
                    || a.Buffs.Any(b => _data.Row("BuffConfig", b) is not { } buff || GameData.Int(buff, "_iBuffID") <= 0))
                || step.Companions.Any(c => !map.Points.ContainsKey(c.Point) || c.Buffs.Count > 0
                    || CompanionUnit.Build(_data, _monsters, c.NpcId) is null)
                || step.Story != 0 && _data.Row("PlotInterpretation", step.Story) is null
                // The walk's arrival park is a spawn point the client teleports to.
                || step.TeleportAfter != 0 && !map.Points.ContainsKey(step.TeleportAfter)
                // A negative pause, or one beyond a minute, is no settle at all.
                || step.HoldAfterMs < 0 || step.HoldAfterMs > 60_000
                || step.RideAfter != 0 && (!map.GuidePaths.ContainsKey(step.RideAfter)
                    || !step.Complete.Any(t => t.Kind <= ReconstructedDungeons.TriggerKind.Message)
                    // A zero-speed mover never walks the ride at all.
                    || !step.Actors.Any(a => LansaNix.Server.Data.Config.NPCConfig.Get(_data, a.NpcId)?.UnitId
                        is { } unit && LansaNix.Server.Data.Config.UnitConfig.Get(_data, unit)?.Speed > 0))
                || !step.Complete.Concat(step.Ignore).All(trigger =>
                {
                    // Both Complete and Ignore triggers are checked by kind, and any kind not
                    // listed fails the step.
                    switch (trigger.Kind)
                    {
                        case ReconstructedDungeons.TriggerKind.Interaction:
                            // The trigger id must be one of the NPCConfig interactions of some
                            // step actor.
                            return step.Actors.Any(a => Interactions(a.NpcId).Contains(trigger.Id));
                        case ReconstructedDungeons.TriggerKind.Message: // a message is fired by an interaction
                            // The trigger id must equal the message that DungeonMessage finds for
                            // some interaction of a step actor.
                            return step.Actors.Any(a => Interactions(a.NpcId).Any(i => DungeonMessage(i) == trigger.Id));
                        case ReconstructedDungeons.TriggerKind.Region:
                            return map.Regions.ContainsKey(trigger.Id);
                        case ReconstructedDungeons.TriggerKind.Point:
                            return map.Points.ContainsKey(trigger.Id) && trigger.Radius > 0;
                        case ReconstructedDungeons.TriggerKind.Plot:
                            return _data.Row("PlotInterpretation", trigger.Id) is not null;
                        default:
                            return false;
                    }
                })
                || step.Seek is { } seek
                    && (step.Actors.Count == 0 || seek.Rounds <= 0 || seek.SearchedRadius < 0
                        || step.Complete.Count == 0 || step.Complete.Any(t => t.Kind != ReconstructedDungeons.TriggerKind.Point)
                        || seek.Opening.Append(seek.Round).Append(seek.Countdown).Append(seek.Longer)
                            .Append(seek.Won).Append(seek.Found)
                            .Any(chat => _data.Row("ChatConfig", chat) is null))
                || step.Shelter is { } shelter
                    && (!step.Fight.Any(f => f.NpcId == shelter.Boss)
                        || !step.Actors.Any(a => a.NpcId == shelter.Cover) // the mechanism anchors on the cover NPC
                        || _data.Row("ChatConfig", shelter.Tip) is null
                        || _data.Row("SkillConfig", shelter.Skill) is null
                        || shelter.EveryMs <= shelter.WarnMs || shelter.WarnMs < 0 || shelter.Width <= 0 || shelter.Depth <= 0)
                || step.React is { } react && !ReactionResolves(step, react)
                || step.Cannon is { } cannon
                    && (step.Fight.Count == 0
                        || _data.Row("SkillConfig", cannon.Fire) is null
                        || !step.Actors.Any(a => Interactions(a.NpcId).Contains(cannon.Interaction))))
                return Array.Empty<Wave>();
            // A spawn on a patrol route starts at the route's first point, facing 0, and carries
            // the whole route; any other spawn stands on a named world-map point.
            var fight = new List<Spawn>();
            foreach (var spawn in step.Fight)
            {
                if (_monsters.Template(spawn.NpcId) is null) return Array.Empty<Wave>();
                Spawn placed;
                if (spawn.Route != 0)
                {
                    if (!map.PatrolPaths.TryGetValue(spawn.Route, out var path)) return Array.Empty<Wave>();
                    placed = new Spawn(spawn.NpcId, new MapPoint(path[0].X, path[0].Y, path[0].Z, 0), path);
                }
                else if (!map.Points.TryGetValue(spawn.Point, out var at)) return Array.Empty<Wave>();
                else placed = new Spawn(spawn.NpcId, at);
                fight.Add(placed);
            }
            // Each wave keeps its quest and step, numbered in step order from 1. After every step
            // passes, the arc is still voided if any Unplayed quest is also played by a step or is
            // not a DungeonQuestConfig quest of this scene.
            waves.Add(new Wave(waves.Count + 1, fight, step.Quest, step));
        }
        // An unplayed quest must be a real quest of the scene that no planned step plays.
        return scene.Unplayed.Any(q => scene.Steps.Any(s => s.Quest == q)
            || !_data.Table("DungeonQuestConfig").Values.Any(r =>
                GameData.Int(r, "_iDungeonID") == scene.Scene && GameData.Int(r, "_iQuestID") == q))
            ? Array.Empty<Wave>() : waves.ToArray();
    }

    /// <summary>A planned reaction resolves only on recovered data: the
    /// speaker is a step actor, every line a real chat, every buffed actor
    /// a step actor and every buff a real buff.</summary>
    private bool ReactionResolves(ReconstructedDungeons.ScriptedStep step, ReconstructedDungeons.Reaction react)
    {
        bool Actor(int npc) => step.Actors.Any(a => a.NpcId == npc);
        bool Line(int chat) => _data.Row("ChatConfig", chat) is not null;
        // A response may be absent. When present, a zero Say or Buff means none, and a buff needs
        // its target among the step actors and a BuffConfig row with a positive BuffId.
        bool Response(ReconstructedDungeons.Response r) => r is null
            || ((r.Say == 0 || Line(r.Say))
                && (r.Buff == 0 || Actor(r.On) && BuffConfig.Get(_data, r.Buff) is { BuffId: > 0 }));
        // Every starting line must be a real chat; an empty Start list passes.
        return Actor(react.Speaker) && react.Start.All(Line)
            && Response(react.Ignored) && Response(react.Complete);
    }

    /// <summary>The Dracula instance: a chase and a fight per elite, then the
    /// chase to the boss region, the boss, and the key hunt that opens the cage.</summary>
    internal Plan Dracula(long scene)
    {
        // Refused unless the scene is play type 31 and has a map with a Born point; the map's
        // regions, points and dungeon groups supply every placement below.
        if (_data.Row("DungeonConfig", scene) is not { } config
            || GameData.Int(config, "_iGamePlayType") != 31
            || _worldData.Map(scene) is not { Born: not null } map)
            return null;
        // One NPC per respawn point of this scene.
        var bound = _data.Table("NpcLevelPointRespawnConfig").Values.Where(r => GameData.Int(r, "_iMapid") == scene)
            .GroupBy(r => GameData.Int(r, "_iRespawnpointid"))
            .ToDictionary(g => g.Key, g => (int)GameData.Int(g.First(), "_iNpcid"));
        // A chase is a step with no actors, companions or fight, whose trigger is entering the
        // region. Its wave carries no spawns and quest 0.
        ReconstructedDungeons.ScriptedStep Chase(long region) => new($"chase to region {region}",
            0, (0, 1), Array.Empty<ReconstructedDungeons.SceneActor>(), 0,
            new ReconstructedDungeons.StepTrigger[] { new(ReconstructedDungeons.TriggerKind.Region, region) },
            Array.Empty<ReconstructedDungeons.StepTrigger>(), 0, Array.Empty<ReconstructedDungeons.Spawn>(), false);
        var waves = new List<Wave>();
        // Each elite adds two waves: a chase into its region, then a fight with the elite on its
        // bound point plus every point of each ambush group. The third entry, for example, needs
        // region 408 and groups 120, 280 and 281.
        foreach (var (elite, region, ambush) in DraculaFights)
        {
            if (!map.Regions.ContainsKey(region)) return null;
            // Each fight is preceded by a chase into its region.
            waves.Add(new Wave(waves.Count + 1, Array.Empty<Spawn>(), 0, Chase(region)));
            var fight = new List<Spawn>();
            // SingleOrDefault yields 0 when no point binds the elite, and it throws when several
            // points bind it.
            var anchor = bound.Where(p => p.Value == elite).Select(p => p.Key).SingleOrDefault();
            if (DraculaSpawn(anchor) is not { } elitePlaced) return null;
            fight.Add(elitePlaced);
            foreach (var group in ambush)
            {
                // Ambush groups come from the map's DungeonGroups. An unknown or empty group, or
                // any of its points lacking a bound NPC, map point or template, voids the plan.
                if (!map.DungeonGroups.TryGetValue(group, out var wave) || wave.Count == 0) return null;
                foreach (var point in wave)
                {
                    if (DraculaSpawn(point.Id) is { } spawn) fight.Add(spawn);
                    else return null;
                }
            }
            waves.Add(new Wave(waves.Count + 1, fight));
        }
        // The boss NPC id is read from PublicParamConfig by key; when it is absent or not a
        // number, the id is 0.
        var bossNpc = _data.Table("PublicParamConfig").TryGetValue("DraculaNpcConfigId", out var param)
            ? (int)(GameData.Number(param) ?? 0) : 0;
        if (!map.Regions.TryGetValue(DraculaRegion, out var bossRegion) || _monsters.Template(bossNpc) is null)
            return null;
        waves.Add(new Wave(waves.Count + 1, Array.Empty<Spawn>(), 0, Chase(DraculaRegion)));
        // The boss stands at the boss region's own coordinates and direction, grounded on the map.
        waves.Add(new Wave(waves.Count + 1, new[]
        {
            new Spawn(bossNpc, map.Grounded(new MapPoint(bossRegion.X, bossRegion.Y, bossRegion.Z, bossRegion.Direction))),
        }));
        var levers = new List<ReconstructedDungeons.SceneActor>();
        // The bushes and the cage become the key hunt's actors. Each must be bound to exactly one
        // respawn point on the map and be a type-2 NPC with at least one interaction.
        foreach (var npc in DraculaBushes.Append(DraculaCage))
        {
            var point = bound.Where(p => p.Value == npc).Select(p => p.Key).SingleOrDefault();
            if (!map.Points.ContainsKey(point) || _data.Row("NPCConfig", npc) is not { } row
                || GameData.Int(row, "_iNPCType") != 2 || Interactions(npc).Count == 0)
                return null;
            levers.Add(new(npc, point, Array.Empty<int>()));
        }
        // The cage must carry the unlocking interaction.
        if (!Interactions(DraculaCage).Contains(6000023)) return null;
        // The key-hunt step holds no fight. Its triggers are the cage's unlock interaction and
        // every interaction of the bushes.
        waves.Add(new Wave(waves.Count + 1, Array.Empty<Spawn>(), 0, new("find the key", 0, (0, 1), levers, 0,
            new[] { new ReconstructedDungeons.StepTrigger(ReconstructedDungeons.TriggerKind.Interaction, 6000023) },
            DraculaBushes.SelectMany(Interactions).Select(i => new ReconstructedDungeons.StepTrigger(ReconstructedDungeons.TriggerKind.Interaction, i)).ToArray(),
            0, Array.Empty<ReconstructedDungeons.Spawn>(), false, null, null, null, null)));
        // A complete plan holds eleven waves: two per elite, then the boss chase, the boss and the
        // key hunt. Players range from 1 up to the config's role limit.
        return new Plan(config, null, null, 0, 1, (int)GameData.Int(config, "_iRoleCntLimit"), waves.ToArray());

        // A point yields a spawn only when the respawn table binds it, the map names it and its
        // NPC has a template; otherwise it yields null.
        Spawn DraculaSpawn(long point) => bound.TryGetValue(point, out var npc)
            && map.Points.TryGetValue(point, out var at) && _monsters.Template(npc) is not null
            ? new Spawn(npc, at) : null;
    }

    // Dracula's elites, their regions and their ambush groups.
    internal static readonly (int Elite, long Region, int[] Ambush)[] DraculaFights =
    {
        (4114025, 406, new[] { 118 }), (4114027, 407, new[] { 119 }),
        (4114029, 408, new[] { 120, 280, 281 }), (4114031, 409, new[] { 121 }),
    };
    internal static readonly int[] DraculaBushes = { 4114033, 4114034, 4114035, 4114036 };
    /// <summary>
    /// The region that ends the boss chase and whose coordinates place the boss.
    /// </summary>
    internal const long DraculaRegion = 410;
    /// <summary>
    /// The cage NPC, whose interactions must include the unlock id.
    /// </summary>
    internal const int DraculaCage = 4114038;
    internal const int DraculaUnlock = 6000023;

    internal ReconstructedDungeons Reconstructed => _scripted;
    /// <summary>
    /// The raw world map of a scene, or null for a scene without world data.
    /// </summary>
    internal MapWorld Map(long scene) => _worldData.Map(scene);

    /// <summary>A server-side spawn point's coordinates in a scene.</summary>
    public MapPoint? ScenePoint(long scene, long point)
        => _worldData.Map(scene) is { } map && map.Points.TryGetValue(point, out var found) ? found : null;

    /// <summary>A scene's guide-route ids.</summary>
    public IReadOnlyList<long> GuideRoutes(long scene)
        => _worldData.Map(scene)?.GuideRoutes ?? Array.Empty<long>();

    /// <summary>A guide route's world points in run order, or null.</summary>
    public IReadOnlyList<(float X, float Y, float Z)> GuidePath(long scene, long route)
        => _worldData.Map(scene)?.GuidePaths.TryGetValue(route, out var path) == true ? path : null;

    /// <summary>A scene's region, resolved through the same table the
    /// walk's trigger checks use.</summary>
    public MapRegion SceneRegion(long scene, long region)
        => _worldData.Map(scene)?.Regions.TryGetValue(region, out var found) == true ? found : null;

    /// <summary>An NPC's interaction ids (NPCConfig _iInteractID).</summary>
    public IReadOnlyList<long> Interactions(int npcId) =>
        _data.Row("NPCConfig", npcId) is { } npc
        && npc.TryGetProperty("_iInteractID", out var inters) && inters.ValueKind == JsonValueKind.Array
            ? inters.EnumerateArray().Select(v => (long)(GameData.Number(v) ?? 0)).Where(v => v > 0).ToArray()
            : Array.Empty<long>();

    /// <summary>The chat message an interaction row opens (NPCInteractConfig
    /// _iEXECAction, executor 210), or null when the row opens none.</summary>
    public long? DungeonMessage(long interactionId)
    {
        // The first action that is an array of at least two items with 210 as its first item gives
        // its second item as the message id. For example, [[5,1],[210,88]] yields 88, and no such
        // action yields null.
        if (_data.Row("NPCInteractConfig", interactionId) is not { } row
            || !row.TryGetProperty("_iEXECAction", out var actions) || actions.ValueKind != JsonValueKind.Array)
            return null;
        foreach (var action in actions.EnumerateArray())
        {
            if (action.ValueKind == JsonValueKind.Array && action.GetArrayLength() >= 2
                && GameData.Number(action[0]) == 210 && GameData.Number(action[1]) is { } id)
                return (long)id;
        }
        return null;
    }

    /// <summary>
    /// Route, when set, is the patrol path whose first point is Point; it is null for a standing
    /// spawn.
    /// </summary>
    public sealed record Spawn(int NpcId, MapPoint Point, IReadOnlyList<(float X, float Y, float Z)> Route = null);

    /// <summary>
    /// Number is 1-based within a plan. A null Step marks a plain fight wave, while chase and
    /// key-hunt waves carry a Step and no spawns.
    /// </summary>
    public sealed record Wave(int Number, IReadOnlyList<Spawn> Spawns, int Quest = 0, ReconstructedDungeons.ScriptedStep Step = null);

    public sealed record Plan(JsonElement Config, JsonElement? Multi, JsonElement? Boss, int Mark, int MinPlayers,
        int MaxPlayers, IReadOnlyList<Wave> Waves, JsonElement? Layer = null)
    {
        /// <summary>
        /// 0 when no floor row is set; Init uses this to choose the heroic-spirit form.
        /// </summary>
        public long LayerId => Layer is { } layer ? GameData.Int(layer, "_iID") : 0;

        public long SceneEntry => GameData.Int(Config, "_iID");

        public int MultiId => Multi is { } multi ? (int)GameData.Int(multi, "_iID") : 0;

        /// <summary>
        /// Clamped to at least one second and at most int.MaxValue; _iLimitTime 0 gives 1000, while
        /// 120000 stays 120000.
        /// </summary>
        public int DurationMs => (int)Math.Clamp(GameData.Int(Config, "_iLimitTime"), 1000L, int.MaxValue);

        /// <summary>
        /// When set, the reward properties read the origin's scenario, boss and mark instead of the
        /// plan's own.
        /// </summary>
        public RandomOrigin Origin { get; init; }

        public JsonElement? RewardMulti => Origin is { } origin ? origin.Multi : Multi;

        public JsonElement? RewardBoss => Origin is { } origin ? origin.Boss : Boss;

        public int RewardMark => Origin?.Mark ?? Mark;

        /// <summary>
        /// 0 when there is no reward scenario.
        /// </summary>
        public int RewardMultiId => RewardMulti is { } multi ? (int)GameData.Int(multi, "_iID") : 0;

        public DungeonInitData Init(long teamId = 0, long instanceId = 0)
        {
            // A floor takes precedence over a scenario; with neither, an empty init is returned.
            var init = LayerId != 0
                ? new DungeonInitData { HeroicSpiritDungeonInitData = new HeroicSpiritDungeonInitData { ChallengeId = LayerId } }
                : MultiId != 0
                    ? new DungeonInitData
                    {
                        MultiDungeonInitData = new MultiDungeonInitData
                        {
                            MultiDungeonId = MultiId, MarkId = Mark, TeamID = teamId, DungeonId = instanceId,
                        },
                    }
                    : new DungeonInitData();
            // The origin is echoed only in the multi-dungeon form; a floor or plain plan does not
            // report it.
            if (Origin is { } origin && init.MultiDungeonInitData != null)
                init.MultiDungeonInitData.Origin = new MultiDungeonInfo
                {
                    MultiDungeonId = GameData.Int(origin.Multi, "_iID"), MarkId = origin.Mark,
                };
            return init;
        }
    }

    /// <summary>
    /// The scenario, boss row and mark that a random entry resolved to, used for rewards and echoed
    /// by Init.
    /// </summary>
    public sealed record RandomOrigin(JsonElement Multi, JsonElement Boss, int Mark);
}
