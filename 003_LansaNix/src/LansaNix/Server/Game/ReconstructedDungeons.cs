/*
 * Loads three embedded JSON resources once, in the constructor, into lookup tables that are only
 * read afterwards: dungeon monster waves per scene with per-NPC attack-source and solo-tuning
 * maps, scripted scenes made of ordered steps, and raid scripts keyed by boss NPC id. Each loader
 * walks the JSON with System.Text.Json and builds the immutable records declared at the end of the
 * class, and small helpers fill in defaults for absent fields. Bad content fails construction: a
 * missing resource, a step that cannot complete, a raid without boss or trial, a boss claimed
 * twice, or a trial without window or start throws InvalidOperationException. The per-id lookups
 * return null whenever the server option turns the feature off.
 */
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using Microsoft.Extensions.Options;

namespace LansaNix.Server.Game;

public sealed class ReconstructedDungeons
{
    /// <summary>
    /// Keyed by scene id parsed from the property names under "dungeons"; a repeated scene name
    /// keeps the last entry.
    /// </summary>
    private readonly Dictionary<long, Dungeon> _dungeons = new();
    /// <summary>
    /// Maps an NPC id to the id given in its "from" field; filled only from keys that parse as int.
    /// </summary>
    private readonly Dictionary<int, int> _attackSources = new();
    /// <summary>
    /// Optional per-NPC hp and attack pair from "soloTuning"; stays empty when that section is
    /// absent.
    /// </summary>
    private readonly Dictionary<int, (int Hp, int Attack)> _soloTuning = new();
    /// <summary>
    /// Index from each boss NPC id to the raid script naming it, so one script appears under
    /// several keys when it lists several bosses.
    /// </summary>
    private readonly Dictionary<int, RaidScript> _raids = new();
    /// <summary>
    /// Holds each raid script once, in resource order, for AllRaids.
    /// </summary>
    private readonly List<RaidScript> _raidList = new();

    /// <summary>
    /// Parsing runs eagerly, so any malformed resource stops the server from building this service
    /// instead of failing later at lookup time.
    /// </summary>
    public ReconstructedDungeons(IOptions<ServerOptions> options)
    {
        // Read before parsing, yet parsing still runs when the option is off; only the per-id
        // lookups check it.
        Enabled = options.Value.ReconstructedDungeons;
        using Stream? stream = typeof(ReconstructedDungeons).Assembly
            .GetManifestResourceStream("LansaNix.Server.Reconstructed.dungeon-monsters.json");
        // GetManifestResourceStream returns null when no resource has that exact name, so a
        // renamed or unembedded file is reported here.
        if (stream is null)
        {
            throw new InvalidOperationException(
                "Embedded Reconstructed/dungeon-monsters.json is missing.");
        }
        using JsonDocument document = JsonDocument.Parse(stream);
        // "monsterAttacks" is required; GetProperty throws KeyNotFoundException when it is absent.
        foreach (JsonProperty attack in document.RootElement.GetProperty("monsterAttacks")
                     .EnumerateObject())
        {
            // Non-numeric keys are skipped without error, unlike scene keys below, which must
            // parse.
            if (int.TryParse(attack.Name, out int key))
            {
                _attackSources[key] = attack.Value.GetProperty("from").GetInt32();
            }
        }
        // The section is optional, so its absence leaves every SoloTuning lookup returning null.
        if (document.RootElement.TryGetProperty("soloTuning", out JsonElement tuning))
        {
            foreach (JsonProperty monster in tuning.EnumerateObject())
            {
                if (int.TryParse(monster.Name, out int key))
                {
                    _soloTuning[key] = (monster.Value.GetProperty("hp").GetInt32(),
                        monster.Value.GetProperty("attack").GetInt32());
                }
            }
        }
        // Each scene holds ordered waves; each wave carries an optional quest id (0 when absent)
        // and its spawn list.
        foreach (JsonProperty dungeon in document.RootElement.GetProperty("dungeons")
                     .EnumerateObject())
        {
            // Invariant culture keeps parsing independent of the host locale; a non-numeric key
            // throws FormatException.
            long scene = long.Parse(dungeon.Name, CultureInfo.InvariantCulture);
            Wave[] waves = dungeon.Value.GetProperty("waves").EnumerateArray().Select(
                w =>
                {
                    // A wave without "quest" gets 0.
                    int quest = w.TryGetProperty("quest", out JsonElement q) ? q.GetInt32() : 0;
                    var spawns = new List<Spawn>();
                    JsonElement spawnArray = w.GetProperty("spawns");
                    spawns.AddRange(spawnArray.EnumerateArray().Select(
                        s => new Spawn(s.GetProperty("point").GetInt64(),
                            s.GetProperty("npc").GetInt32())));
                    return new Wave(quest, new List<Spawn>(spawns));
                }).ToArray();
            // A null "name" or "confidence" string becomes empty rather than null.
            _dungeons[scene] = new Dungeon(scene, dungeon.Value.GetProperty("name").GetString()
                                                      ?? "",
                dungeon.Value.GetProperty("confidence").GetString() ?? "", waves);
        }
        // Scripted scenes load before raid trials; both read separate resources and fill separate
        // tables, so either would fail construction on its own.
        LoadScriptedScenes();
        LoadRaidTrials();
    }

    /// <summary>
    /// Gates For, AttackSource, SoloTuning, Raid and Scripted; All, AllRaids and AllScripted ignore
    /// it and always expose the loaded data.
    /// </summary>
    public bool Enabled { get; }
    public IReadOnlyCollection<Dungeon> All => _dungeons.Values;
    /// <summary>
    /// Null both when disabled and when the scene has no entry, so callers cannot tell the two
    /// apart.
    /// </summary>
    public Dungeon? For(long scene) => Enabled && _dungeons.TryGetValue(scene, out var
        dungeon) ? dungeon : null;
    public int? AttackSource(int npcId) => Enabled && _attackSources.TryGetValue(npcId,
        out int source) ? source : null;
    /// <summary>
    /// Returns the tuple as a whole or null, never a partial pair.
    /// </summary>
    public (int Hp, int Attack)? SoloTuning(int npcId) => Enabled && _soloTuning.TryGetValue(
        npcId, out var values) ? values : null;
    public IReadOnlyList<RaidScript> AllRaids => _raidList;
    /// <summary>
    /// Any of a raid's boss ids leads to the same RaidScript instance.
    /// </summary>
    public RaidScript? Raid(int bossNpc) => Enabled && _raids.TryGetValue(bossNpc,
        out RaidScript? raid) ? raid : null;

    /// <summary>
    /// Reads "raids", whose property names become RaidScript keys; each raid needs a non-empty
    /// "bosses" array and "trials" array.
    /// </summary>
    private void LoadRaidTrials()
    {
        using Stream? stream = typeof(ReconstructedDungeons).Assembly
            .GetManifestResourceStream("LansaNix.Server.Reconstructed.raid-trials.json");
        if (stream is null)
        {
            throw new InvalidOperationException(
                "Embedded Reconstructed/raid-trials.json is missing.");
        }
        using JsonDocument document = JsonDocument.Parse(stream);
        foreach (JsonProperty raid in document.RootElement.GetProperty("raids").EnumerateObject()
                     )
        {
            // Ints yields an empty list when "bosses" is missing, which the check below then
            // rejects.
            List<int> bosses = Ints(raid.Value, "bosses");
            RaidTrial[] trials = raid.Value.GetProperty("trials").EnumerateArray()
                .Select(Trial).ToArray();
            // Trials are parsed and validated before this check, so a bad trial throws from Trial
            // before an empty boss list would be reported.
            if (bosses.Count == 0 || trials.Length == 0)
            {
                throw new InvalidOperationException(
                    $"Raid {raid.Name} has no boss or trial.");
            }
            var script = new RaidScript(raid.Name, raid.Value.GetProperty("name").GetString()
                                                       ?? "", bosses, trials);
            // Added before bosses are indexed, so when the duplicate check throws the script is
            // already in the list, but construction fails anyway.
            _raidList.Add(script);
            foreach (int npc in bosses)
            {
                // TryAdd refuses a second script for a boss already indexed, whether from another
                // raid or a repeat within the same "bosses" array.
                if (!_raids.TryAdd(npc, script))
                {
                    throw new InvalidOperationException($"Boss {npc} has two raid scripts.");
                }
            }
        }
    }

    /// <summary>
    /// Builds one RaidTrial from a trial object; "start", "rule", "name", "windowMs" and "fail" are
    /// required, the rest fall back to zero, empty or null.
    /// </summary>
    private static RaidTrial Trial(JsonElement t)
    {
        JsonElement timing = t.GetProperty("start");
        // A missing "boss" becomes default(JsonElement), whose ValueKind is Undefined; later reads
        // test for Object before touching it.
        JsonElement boss = t.TryGetProperty("boss", out JsonElement b) ? b :
            default;
        // Matches enum names ignoring case, so "avoid" and "Avoid" both give Avoid; an unknown
        // name throws ArgumentException.
        var rule = Enum.Parse<TrialRule>(t.GetProperty("rule").GetString()!, true);
        var tipByCount = new Dictionary<int, int>();
        // Property names are counts parsed as ints, each mapped to an int value; a non-numeric
        // name throws FormatException.
        if (t.TryGetProperty("tipByCount", out JsonElement counts))
        {
            foreach (JsonProperty count in counts.EnumerateObject())
            {
                tipByCount[int.Parse(count.Name, CultureInfo.InvariantCulture)] =
                    count.Value.GetInt32();
            }
        }
        // Left Undefined when absent; Int checks ValueKind, so reads from these give 0 instead of
        // throwing.
        JsonElement marks = t.TryGetProperty("marks", out JsonElement m) ? m : default;
        JsonElement carry = t.TryGetProperty("carry", out JsonElement c) ? c : default;
        string name = t.GetProperty("name").GetString() ?? "";
        int first = Int(timing, "firstMs");
        int every = Int(timing, "everyMs");
        var hp = Ints(timing, "hp");
        var tips = Ints(t, "tips");
        var tipSay = tipByCount;
        string tipParam = t.TryGetProperty("tipParam", out JsonElement p) ? p.GetString() ??
            "" : "";
        int window = t.GetProperty("windowMs").GetInt32();
        // True only when "boss" is an object holding "hold": true.
        bool hold = boss.ValueKind == JsonValueKind.Object && boss.TryGetProperty("hold", out JsonElement
            hold_v) && hold_v.GetBoolean();
        long show = boss.ValueKind == JsonValueKind.Object ? Int(boss, "show") : 0;
        var colors = Ints(t, "colors");
        bool assign = t.TryGetProperty("assign", out JsonElement a) && a.GetBoolean();
        int markTimes = marks.ValueKind == JsonValueKind.Object ? Int(marks, "count") : 0;
        int markBuff = marks.ValueKind == JsonValueKind.Object ? Int(marks, "buff") : 0;
        // All three parts are 0 when "carry" is absent, because Int returns 0 for a non-object
        // element.
        var carryBuff = (Int(carry, "buff"), Int(carry, "ms"), Int(carry, "say"));
        TrialRule ruleValue = rule;
        float radius = Float(t, "radius");
        float width = Float(t, "width");
        float depth = Float(t, "depth");
        // Absent "objects" gives a shared empty array rather than a new list.
        IReadOnlyList<TrialObject> objects = t.TryGetProperty("objects", out JsonElement o)
            ? new List<TrialObject>(o.EnumerateArray().Select(Object))
            : Array.Empty<TrialObject>();
        // "fail" is required, while "success" may be missing and then stays null.
        TrialOutcome miss = Outcome(t.GetProperty("fail"));
        TrialOutcome? success = t.TryGetProperty("success", out JsonElement s) ? Outcome(s) :
            null;
        // Breaker and cast lists come from inside "boss" and are empty whenever "boss" is absent
        // or not an object.
        IReadOnlyList<long> breakers = boss.ValueKind == JsonValueKind.Object && boss.TryGetProperty(
            "breakers", out JsonElement br) ?
            new List<long>(br.EnumerateArray().Select(v => v.GetInt64())) :
            Array.Empty<long>();
        IReadOnlyList<TrialCast> casts = boss.ValueKind == JsonValueKind.Object && boss.TryGetProperty(
            "casts", out JsonElement cs) ?
            new List<TrialCast>(cs.EnumerateArray().Select(Cast)) :
            Array.Empty<TrialCast>();
        var value = new RaidTrial(name, first, every, hp, tips, tipSay, tipParam, window, hold,
            show, colors, assign, markTimes, markBuff, carryBuff, ruleValue, radius, width, depth
            , objects, miss, success, breakers, casts);
        // A trial must have a positive window and must start either by time (FirstMs above 0) or
        // by hp thresholds. A repeat interval between 1 and 9999 ms is refused: EveryMs 5000
        // throws, while 0 or 10000 passes.
        if (value.WindowMs <= 0 || (value.FirstMs <= 0 && value.Hp.Count == 0) ||
            value.EveryMs is > 0 and < 10000)
        {
            throw new InvalidOperationException(
                $"Raid trial '{value.Name}' has no window or no start.");
        }
        return value;
    }

    /// <summary>
    /// The "npc" field may be one number or an array, and both become an int array, so 7 gives [7].
    /// The "at" object supplies placement, with Max defaulting to int.MaxValue and the other absent
    /// fields to 0 or false; "lane" is read as an [x, z] pair and "use" parses ignoring case,
    /// defaulting to None.
    /// </summary>
    private static TrialObject Object(JsonElement o) => new(o.GetProperty("npc").ValueKind ==
        JsonValueKind.Array ?
            o.GetProperty("npc").EnumerateArray().Select(v => v.GetInt32()).ToArray() :
            new[] { o.GetProperty("npc").GetInt32() }, new(Longs(o.GetProperty("at"),
            "points"), Longs(o.GetProperty("at"), "regions"), Int(o.GetProperty("at"), "group"),
            Bool(o.GetProperty("at"), "onMarked"), Bool(o.GetProperty("at"), "onPlayers"),
            Bool(o.GetProperty("at"), "atBoss"), Int(o.GetProperty("at"), "count"),
            Int(o.GetProperty("at"), "perPlayer"), Int(o.GetProperty("at"), "min"),
            o.GetProperty("at").TryGetProperty("max", out JsonElement max) ?
                max.GetInt32() :
                int.MaxValue, Float(o.GetProperty("at"), "inward")),
        Ints(o, "buffs"), Bool(o, "monster"), Int(o, "hits"), Bool(o, "match"),
        o.TryGetProperty("use", out JsonElement use) ?
            Enum.Parse<TrialUse>(use.GetString()!, true) :
            TrialUse.None, Bool(o, "chosen"), Int(o, "markBuff"), Int(o, "markMs"),
        o.TryGetProperty("lane", out JsonElement lane) ?
            (lane[0].GetSingle(), lane[1].GetSingle()) :
            null) { Still = Bool(o, "still") };
    /// <summary>
    /// "skill" and "everyMs" are required; "beam" is read as [length, width], and both are 0 when
    /// absent.
    /// </summary>
    private static TrialCast Cast(JsonElement c) => new(c.GetProperty("skill").GetInt64(),
        c.GetProperty("everyMs").GetInt32(),
        c.TryGetProperty("beam", out JsonElement beam) ? beam[0].GetSingle() : 0,
        c.TryGetProperty("beam", out beam) ? beam[1].GetSingle() : 0);

    /// <summary>
    /// "who" parses ignoring case and defaults to 0, which is TrialWho.Failing; "capPercent"
    /// defaults to 100 and other absent numbers to 0.
    /// </summary>
    private static TrialOutcome Outcome(JsonElement o) =>
        new((TrialWho)(o.TryGetProperty("who", out JsonElement v) ?
                Enum.Parse<TrialWho>(v.GetString()!, true) :
                0), Int(o, "hpPercent"), Bool(o, "perObject"), o.TryGetProperty(
                "capPercent", out JsonElement cap) ?
            cap.GetInt32() :
            100, Int(o, "skill"), Int(o, "buff"), Int(o, "buffMs"), Int(o, "say"),
            Int(o, "stagger"), Int(o, "staggerMs"));

    /// <summary>
    /// Safe on non-object elements such as a default JsonElement, giving 0; a present but
    /// non-integer value still throws from GetInt32.
    /// </summary>
    private static int Int(JsonElement e, string name) => e.ValueKind == JsonValueKind.Object &&
    e.TryGetProperty(name, out JsonElement v) ? v.GetInt32() : 0;

    /// <summary>
    /// Unlike Int, this calls TryGetProperty without checking ValueKind, so it expects an object
    /// element.
    /// </summary>
    private static float Float(JsonElement e, string name) =>
        e.TryGetProperty(name, out JsonElement v) ? v.GetSingle() : 0;
    /// <summary>
    /// Absent means false; a present non-boolean value throws from GetBoolean.
    /// </summary>
    private static bool Bool(JsonElement e, string name) => e.TryGetProperty(name,
        out JsonElement v) && v.GetBoolean();

    /// <summary>
    /// Returns a fresh empty list when the element is not an object or the field is missing; a
    /// non-array value throws from EnumerateArray.
    /// </summary>
    private static List<int> Ints(JsonElement e, string name) => e.ValueKind == JsonValueKind.
        Object && e.TryGetProperty(name, out JsonElement a) ?
        a.EnumerateArray().Select(x => x.GetInt32()).ToList() :
        new List<int>();

    /// <summary>
    /// Like Ints but for 64-bit ids, and without the object-kind check.
    /// </summary>
    private static List<long> Longs(JsonElement e, string name) =>
        e.TryGetProperty(name, out JsonElement a) ?
            a.EnumerateArray().Select(x => x.GetInt64()).ToList() :
            new List<long>();

    /// <summary>
    /// Keyed by scene id; filled by LoadScriptedScenes, which the constructor calls before raid
    /// trials.
    /// </summary>
    private readonly Dictionary<long, ScriptedScene> _scripted = new();
    /// <summary>Scenes driven by server-side sequence items instead of NPC spawn scripts.</summary>
    public IReadOnlyCollection<ScriptedScene> AllScripted => _scripted.Values;
    /// <summary>
    /// Null when disabled or when the scene is not scripted, like For.
    /// </summary>
    public ScriptedScene? Scripted(long scene) =>
        Enabled && _scripted.TryGetValue(scene, out var s) ? s : null;

    /// <summary>
    /// Reads "scenes"; each needs numeric key, "name", "confidence" and a non-empty "steps" array,
    /// while "unplayed", "continuesTo", "leavesAfterClear" and "continueAfterMs" are optional.
    /// </summary>
    private void LoadScriptedScenes()
    {
        using Stream? stream = typeof(ReconstructedDungeons).Assembly.GetManifestResourceStream(
            "LansaNix.Server.Reconstructed.scripted-scenes.json");
        if (stream is null)
        {
            throw new InvalidOperationException(
                "Embedded Reconstructed/scripted-scenes.json is missing.");
        }
        using JsonDocument document = JsonDocument.Parse(stream);
        foreach (JsonProperty element in document.RootElement.GetProperty("scenes")
                     .EnumerateObject())
        {
            long scene = long.Parse(element.Name, CultureInfo.InvariantCulture);
            ScriptedStep[] steps =
                element.Value.GetProperty("steps").EnumerateArray().Select(Step).ToArray();
            // A scene with zero steps is refused; per-step checks in Step have already run by this
            // point.
            if (steps.Length == 0)
            {
                throw new InvalidOperationException($"Scripted scene {scene} has no steps.");
            }
            // "unplayed" is an array of objects, each giving its "quest" id; only those ids are
            // kept.
            int[] unplayed = element.Value.TryGetProperty("unplayed", out JsonElement u) ?
                u.EnumerateArray().Select(q => q.GetProperty("quest").GetInt32()).ToArray() :
                Array.Empty<int>();
            // Absent continuesTo gives 0, leavesAfterClear false and ContinueAfterMs 0.
            _scripted[scene] = new ScriptedScene(scene, element.Value.GetProperty("name")
                    .GetString() ?? "",
                element.Value.GetProperty("confidence").GetString() ?? "", steps, unplayed,
                element.Value.TryGetProperty("continuesTo", out JsonElement n) ? n.GetInt64() : 0,
                element.Value.TryGetProperty("leavesAfterClear", out JsonElement g) &&
                g.GetBoolean())
            {
                ContinueAfterMs = element.Value.TryGetProperty("continueAfterMs",
                    out JsonElement hold) ?
                    hold.GetInt32() :
                    0
            };
        }
    }

    /// <summary>
    /// Builds one ScriptedStep. A step must finish through at least one "complete" trigger or a
    /// "fight" list, else construction throws. Optional blocks such as "after", "cannon", "seek",
    /// "shelter", "react", "guides" and "slide" become fields, with absent ones giving 0, false,
    /// 100 for ride speed or null.
    /// </summary>
    private static ScriptedStep Step(JsonElement s)
    {
        (int Progress, int Target) goal = s.TryGetProperty("goal", out JsonElement g) ?
            (g[0].GetInt32(), g[1].GetInt32()) :
            (0, 1);
        // Actors are collected once and then split by the companion flag into Actors and
        // Companions, so each actor lands in exactly one list.
        JsonElement[] sceneActors = s.TryGetProperty("actors", out JsonElement ar) ?
            ar.EnumerateArray().ToArray() :
            Array.Empty<JsonElement>();
        SceneActor[] actors = sceneActors.Where(x => !IsCompanion(x))
            .Select(Actor)
            .ToArray();
        // Triggers validates each entry, so a trigger naming two kinds throws before the
        // completion check below.
        IReadOnlyList<StepTrigger> complete = Triggers(s, "complete");
        // Fight spawns default point and route to 0; "npc" is required.
        Spawn[] fight = s.TryGetProperty("fight", out JsonElement f) ?
            f.EnumerateArray().Select(
                x => new Spawn(
                    x.TryGetProperty("point", out JsonElement p) ? p.GetInt64() : 0,
                    x.GetProperty("npc").GetInt32(),
                    x.TryGetProperty("route", out JsonElement route) ? route.GetInt64() : 0)).
            ToArray() :
            Array.Empty<Spawn>();
        // Without any completion trigger or fight the step would never advance, so the resource is
        // refused here.
        if (complete.Count == 0 && fight.Length == 0)
        {
            throw new InvalidOperationException(
                "Scripted step '" + s.GetProperty("stage").GetString() + "' cannot complete.");
        }
        // "teleport" is read from the "after" object; "goal" is a [progress, target] pair
        // defaulting to (0, 1).
        return new ScriptedStep(s.GetProperty("stage").GetString() ?? "",
            s.GetProperty("quest").GetInt32(), goal, actors,
            s.TryGetProperty("story", out JsonElement st) ? st.GetInt64() : 0, complete,
            Triggers(s, "ignore"),
            s.TryGetProperty("after", out JsonElement after) &&
            after.TryGetProperty("teleport", out JsonElement arrive) ?
                arrive.GetInt64() :
                0, fight, s.TryGetProperty("all", out JsonElement all) && all.GetBoolean(),
            s.TryGetProperty("cannon", out JsonElement cannon) ?
                new Cannon(cannon.GetProperty("interaction").GetInt64(),
                    cannon.GetProperty("fire").GetInt32()) :
                null, s.TryGetProperty("seek", out JsonElement seek) ?
                new Seek(seek.GetProperty("rounds").GetInt32(),
                    seek.GetProperty("searchedRadius").GetSingle(),
                    new List<int>(
                        seek.GetProperty("opening").EnumerateArray().Select(v => v.GetInt32())),
                    seek.GetProperty("round").GetInt32(),
                    seek.GetProperty("countdown").GetInt32(),
                    seek.GetProperty("longer").GetInt32(),
                    seek.GetProperty("won").GetInt32(),
                    seek.GetProperty("found").GetInt32()) :
                null, s.TryGetProperty("shelter", out JsonElement safe) ?
                new Shelter(safe.GetProperty("boss").GetInt32(),
                    safe.GetProperty("cover").GetInt32(), safe.GetProperty("tip").GetInt32(),
                    safe.GetProperty("skill").GetInt64(), safe.GetProperty("everyMs").GetInt32(),
                    safe.GetProperty("warnMs").GetInt32(),
                    safe.GetProperty("width").GetSingle(), safe.GetProperty("depth").GetSingle()) :
                null, s.TryGetProperty("react", out JsonElement r) ? ParseReaction(r) : null)
        {
            // Built from the same actor array with the opposite filter to Actors.
            Companions = new List<SceneActor>(sceneActors.Where(IsCompanion).Select(Actor)),
            RideAfter = s.TryGetProperty("after", out JsonElement ride) &&
            ride.TryGetProperty("ride", out JsonElement until) ?
                until.GetInt64() :
                0,
            DriveAfter = s.TryGetProperty("after", out JsonElement drive) &&
            drive.TryGetProperty("drive", out JsonElement driveUntil) ?
                driveUntil.GetInt64() :
                0,
            RideAlone = s.TryGetProperty("after", out JsonElement alone) &&
                alone.TryGetProperty("alone", out JsonElement alone_value) &&
                alone_value.GetBoolean(),
            RideSpeedPercent = s.TryGetProperty("after", out JsonElement speed) &&
            speed.TryGetProperty("speed", out JsonElement speed_value) ?
                speed_value.GetInt32() :
                100,
            HoldAfterMs = s.TryGetProperty("after", out JsonElement hold) &&
                hold.TryGetProperty("hold", out JsonElement hold_value) ?
                    hold_value.GetInt32() :
                    0, Guides = !s.TryGetProperty("guides", out JsonElement guide) ?
                null :
                new List<long>(guide.GetProperty("routes").EnumerateArray().Select(v => v.GetInt64(
                ))), Slide = !s.TryGetProperty("slide", out JsonElement slide) ?
                null :
                new Slide(slide.GetProperty("side").GetInt32(),
                    slide.GetProperty("down").GetInt32(),
                    slide.TryGetProperty("endSkill", out JsonElement endSkill) ?
                        endSkill.GetInt32() :
                        0, slide.TryGetProperty("camera", out JsonElement camera) ?
                        camera.GetInt32() :
                        0, slide.TryGetProperty("buff", out JsonElement buff) ?
                        buff.GetInt32() :
                        0) };
    }

    /// <summary>
    /// "npc" and "point" are required; "offset" is read as [dx, dz], and both are 0 when absent.
    /// </summary>
    private static SceneActor Actor(JsonElement x) => new(x.GetProperty("npc").GetInt32(),
        x.GetProperty("point").GetInt64(),
        x.TryGetProperty("buffs", out JsonElement buffs) ?
            buffs.EnumerateArray().Select(v => v.GetInt32()).ToArray() :
            Array.Empty<int>(), x.TryGetProperty("offset", out JsonElement offset) ?
            offset[0].GetSingle() :
            0, x.TryGetProperty("offset", out offset) ? offset[1].GetSingle() : 0);

    /// <summary>
    /// "speaker" is required; "start" gives a list of ints, and the "ignored" and "complete"
    /// responses stay null when absent.
    /// </summary>
    private static Reaction ParseReaction(JsonElement r) => new(
        r.GetProperty("speaker").GetInt32(),
        r.TryGetProperty("start", out JsonElement start) ?
            new List<int>(start.EnumerateArray().Select(v => v.GetInt32())) :
            Array.Empty<int>(),
        r.TryGetProperty("ignored", out JsonElement ignored) ? ParseResponse(ignored) : null,
        r.TryGetProperty("complete", out JsonElement complete) ? ParseResponse(complete) : null);

    /// <summary>
    /// Each of "say", "buff" and "on" defaults to 0.
    /// </summary>
    private static Response ParseResponse(JsonElement r) => new(r.TryGetProperty("say",
        out JsonElement say) ?
        say.GetInt32() :
        0, r.TryGetProperty("buff", out JsonElement buff) ?
        buff.GetInt32() :
        0, r.TryGetProperty("on", out JsonElement on) ? on.GetInt32() : 0);

    /// <summary>
    /// Each trigger object names its kind by a key equal to a lower-cased TriggerKind name whose
    /// value is the id, plus an optional "radius". For example {"region": 12, "radius": 3} gives
    /// (Region, 12, 3), while {"point": 1, "region": 2} throws.
    /// </summary>
    private static IReadOnlyList<StepTrigger> Triggers(JsonElement step, string field)
    {
        // A missing field yields an empty list rather than null, so callers can count it directly.
        if (!step.TryGetProperty(field, out JsonElement list))
        {
            return Array.Empty<StepTrigger>();
        }
        var result = new List<StepTrigger>();
        foreach (JsonElement trigger in list.EnumerateArray()
                     )
        {
            // Tests every enum name against the object's keys; other keys such as "radius" are
            // ignored.
            TriggerKind[] kinds = Enum.GetValues<TriggerKind>()
                .Where(
                    k => trigger.TryGetProperty(k.ToString().ToLowerInvariant(), out _)).ToArray()
                    ;
            // Zero matches and more than one match both throw, and the message shows the count and
            // the raw JSON.
            if (kinds.Length != 1)
            {
                throw new InvalidOperationException(
                    $"A scripted trigger names {kinds.Length} kinds: {trigger}");
            }
            TriggerKind kind = kinds[0];
            result.Add(new StepTrigger(kind,
                trigger.GetProperty(kind.ToString().ToLowerInvariant()).GetInt64(),
                trigger.TryGetProperty("radius", out JsonElement radius) ? radius.GetSingle() : 0));
        }
        return result;
    }

    /// <summary>
    /// True only when "companion" is present and true; absent means a regular actor.
    /// </summary>
    internal static bool IsCompanion(JsonElement x) => x.TryGetProperty("companion", out
        JsonElement c) && c.GetBoolean();

    /// <summary>
    /// Lower-cased member names are the JSON keys Triggers looks for, so renaming a member changes
    /// the accepted format.
    /// </summary>
    public enum TriggerKind
    {
        Interaction,
        Message,
        Region,
        Point,
        Plot
    }

    /// <summary>
    /// Route defaults to 0; dungeon waves never set it, while scripted fights may.
    /// </summary>
    public sealed record Spawn(long Point, int NpcId, long Route = 0);
    public sealed record Wave(int Quest, IReadOnlyList<Spawn> Spawns);
    public sealed record Dungeon(long Scene, string Name, string Confidence,
        IReadOnlyList<Wave> Waves);

    /// <summary>
    /// Parsed by name ignoring case from a trial's "rule".
    /// </summary>
    public enum TrialRule
    {
        Stand,
        Avoid,
        Shelter,
        Guard,
        Spread,
        Occupy,
        Collect,
        Kill,
        Carry,
        Lure
    }

    /// <summary>
    /// Failing is 0, the value Outcome uses when "who" is absent.
    /// </summary>
    public enum TrialWho
    {
        Failing,
        All,
        Marked,
        Passing,
        Inside
    }

    /// <summary>
    /// None is the value used when an object has no "use".
    /// </summary>
    public enum TrialUse
    {
        None,
        Color,
        Warp
    }

    /// <summary>
    /// Max is int.MaxValue when "max" is absent; other fields are 0 or false.
    /// </summary>
    public sealed record TrialPlace(IReadOnlyList<long> Points, IReadOnlyList<long> Regions,
        int Group, bool OnMarked, bool OnPlayers, bool AtBoss, int Count, int PerPlayer, int Min,
        int Max, float Inward);

    /// <summary>
    /// Still is an init property, set from "still" after construction.
    /// </summary>
    public sealed record TrialObject(IReadOnlyList<int> Npcs, TrialPlace Place,
        IReadOnlyList<int> Buffs, bool Monster, int Hits, bool Match, TrialUse Use, bool Chosen,
        int MarkBuff, int MarkMs, (float X, float Z)? Lane)
    {
        public bool Still { get; init; }
    }

    /// <summary>
    /// CapPercent is 100 when absent; Skill and Stagger are read as 32-bit ints although stored as
    /// long.
    /// </summary>
    public sealed record TrialOutcome(TrialWho Who, int HpPercent, bool PerObject, int CapPercent,
        long Skill, int Buff, int BuffMs, int Say, long Stagger, int StaggerMs);

    /// <summary>
    /// Validated in Trial: WindowMs above 0, FirstMs above 0 or a non-empty Hp, and EveryMs not
    /// between 1 and 9999.
    /// </summary>
    public sealed record RaidTrial(string Name, int FirstMs, int EveryMs, IReadOnlyList<int> Hp,
        IReadOnlyList<int> Tips, IReadOnlyDictionary<int, int> TipByCount, string TipParam,
        int WindowMs, bool Hold, long Show, IReadOnlyList<int> Colors, bool Assign, int Marks,
        int MarkBuff, (int Buff, int Ms, int Say) Carry, TrialRule Rule, float Radius, float Width,
        float Depth, IReadOnlyList<TrialObject> Objects, TrialOutcome Fail, TrialOutcome? Success,
        IReadOnlyList<long> Breakers, IReadOnlyList<TrialCast> Casts);

    /// <summary>
    /// Beam sizes come from the "beam" pair and are 0 without one.
    /// </summary>
    public sealed record TrialCast(long Skill, int EveryMs, float BeamLength, float BeamWidth);

    /// <summary>
    /// Key is the raid's property name in the resource; Bosses and Trials are non-empty.
    /// </summary>
    public sealed record RaidScript(string Key, string Name, IReadOnlyList<int> Bosses,
        IReadOnlyList<RaidTrial> Trials);

    /// <summary>
    /// Radius is 0 when the trigger object has no "radius".
    /// </summary>
    public sealed record StepTrigger(TriggerKind Kind, long Id, float Radius = 0);

    /// <summary>
    /// Dx and Dz are the "offset" pair, 0 when absent.
    /// </summary>
    public sealed record SceneActor(int NpcId, long Point, IReadOnlyList<int> Buffs,
        float Dx = 0, float Dz = 0);

    /// <summary>
    /// Complete or Fight is non-empty for every loaded step; the optional blocks are null when
    /// their JSON is absent.
    /// </summary>
    public sealed record ScriptedStep(string Stage, int Quest, (int Progress, int Target) Goal,
        IReadOnlyList<SceneActor> Actors, long Story, IReadOnlyList<StepTrigger> Complete,
        IReadOnlyList<StepTrigger> Ignore, long TeleportAfter, IReadOnlyList<Spawn> Fight,
        bool All, Cannon? Cannon = null, Seek? Seek = null, Shelter? Shelter = null,
        Reaction? React = null)
    {
        public IReadOnlyList<SceneActor> Companions { get; init; } = Array.Empty<SceneActor>();
        public long RideAfter { get; init; }
        public long DriveAfter { get; init; }
        public bool RideAlone { get; init; }
        /// <summary>
        /// Defaults to 100 here and in Step when "after" has no "speed".
        /// </summary>
        public int RideSpeedPercent { get; init; } = 100;
        /// <summary>Dwell on the answer before the next step.</summary>
        public int HoldAfterMs { get; init; }
        /// <summary>Names the route whose icons mark the goal of this step.</summary>
        public IReadOnlyList<long>? Guides { get; init; }
        public Slide? Slide { get; init; }
    }

    /// <summary>
    /// EndSkill, Camera and Buff are 0 when their fields are absent; SideCm and DownCm are
    /// required.
    /// </summary>
    public sealed record Slide(int SideCm, int DownCm, int EndSkill, int Camera = 0,
        int Buff = 0);

    /// <summary>
    /// Both fields are required inside "cannon".
    /// </summary>
    public sealed record Cannon(long Interaction, int Fire);

    /// <summary>
    /// Every field is required inside "seek", "opening" being an int array.
    /// </summary>
    public sealed record Seek(int Rounds, float SearchedRadius, IReadOnlyList<int> Opening,
        int Round, int Countdown, int Longer, int Won, int Found);
    /// <summary>Hide behind the cover until the boss stops seeing the player.</summary>
    public sealed record Shelter(int Boss, int Cover, int Tip, long Skill, int EveryMs,
        int WarnMs, float Width, float Depth);

    /// <summary>What an NPC answers after being clicked, and how its speech bubble stops.</summary>
    public sealed record Reaction(int Speaker, IReadOnlyList<int> Start, Response? Ignored,
        Response? Complete);

    /// <summary>
    /// All three values are 0 when their fields are absent.
    /// </summary>
    public sealed record Response(int Say, int Buff, int On);

    /// <summary>
    /// ContinuesTo 0 and LeavesAfterClear false are what absent JSON fields produce.
    /// </summary>
    public sealed record ScriptedScene(long Scene, string Name, string Confidence,
        IReadOnlyList<ScriptedStep> Steps, IReadOnlyList<int> Unplayed, long ContinuesTo = 0,
        bool LeavesAfterClear = false)
    {
        /// <summary>Wait after the last step before continuing.</summary>
        public int ContinueAfterMs { get; init; }
    }
}
