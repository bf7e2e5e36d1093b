/*
 * Runs a guild's daily camp-fire event inside the guild home dungeon. A per-second tick derives
 * the current stage from the activity's start time and the timeline table, then pushes stage
 * changes, seed and fire objects, prize draws and monster spawns to each live guild room. Clicks
 * on the fire, seeds and manual NPCs arrive through TryInteractAsync and fuel arrives through
 * AccelerantAsync; scene loads and monster kills come through handlers registered in the
 * constructor. Each guild's progress for the day is one JSON state record that is read, changed
 * and saved while holding a per-guild semaphore plus owner reservations, and Read discards a
 * record from an earlier day. Room-bound spawn and manual bookkeeping stays in memory and is
 * cleared when a room disappears or is reset.
 */
namespace LansaNix.Server.Game;

using System.Globalization;
using System.Text.Json;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;

/// <summary>Camp-fire daily stages, seeds, fuel, affixes, bosses and buff draws.</summary>
public sealed class GuildCampfireService : IGameTicker
{
    /// <summary>
    /// Message ids used for the camp-fire responses and notices this class sends; the internal
    /// constants below are config ids compared against requests and table rows.
    /// </summary>
    public const uint Lucky = 83240;
    public const uint Stage = 83241;
    public const uint Info = 83242;
    public const uint Accelerant = 83243;
    public const uint PlayerInfo = 83244;
    public const uint Fruit = 83245;
    public const uint Hurray = 83246;
    public const uint BossDead = 83247;
    public const uint Finish = 83248;
    internal const int ManualNpc = 7020027;
    internal const int ManualInteraction = 41002109;
    internal const int PrizeDrawAction = 5;

    /// <summary>
    /// Scene entry of the guild home dungeon; sessions only receive camp-fire traffic while their
    /// SceneEntry equals this.
    /// </summary>
    public const long Dungeon = 4000101;
    /// <summary>
    /// Equals 2^48; Uid ORs it with the room and point bits, and TryInteractAsync treats any NPC
    /// uid in [2^48, 2^49) as a camp-fire object.
    /// </summary>
    internal const long UidPrefix = 281474976710656;
    /// <summary>
    /// Manual NPCs take point ids 2001 to 3000 by cycling through ManualPointCount slots, which
    /// matches the upper bound of 3001 in IsManualPoint.
    /// </summary>
    const int ManualPointBase = 2001;
    const int ManualPointCount = 1000;
    const int ManualLifeSeconds = 30;
    const float ManualReach = 4.5f;
    /// <summary>
    /// Counter behind the cycling manual point ids; it is never reset, and the modulo keeps ids
    /// inside the range.
    /// </summary>
    int _nextManual;
    /// <summary>
    /// Live manual NPCs keyed by uid; entries leave on use, on expiry after ManualLifeSeconds, or
    /// when their room goes away.
    /// </summary>
    readonly Dictionary<long, Manual> _manuals = [];
    /// <summary>
    /// Role id mapped to the room and the millisecond time when its fuel animation ends;
    /// FinishPerformances broadcasts the idle state once that time passes.
    /// </summary>
    readonly Dictionary<long, (InstanceService.Room Room, long Until)> _performing = [];
    /// <summary>
    /// In-memory guard so Tick schedules at most one prize draw per room, day and stage; the
    /// persisted PrizeStages set guards the payout itself.
    /// </summary>
    readonly HashSet<(long Room, long Day, int Stage)> _prizePosted = [];
    readonly AwardService _awards;

    sealed record Manual(long Room, MapPoint Position, long ExpireSecond);
    /// <summary>
    /// Callbacks run once per role per day, when MarkJoined first sees that role at the event.
    /// </summary>
    public List<Action<GameSession>> Joined { get; } = [];
    /// <summary>
    /// Boss unit per room id; its presence stops SpawnBossAsync from spawning a second boss and
    /// lets KilledAsync recognise the boss kill.
    /// </summary>
    readonly Dictionary<long, MonsterUnit> _bosses = [];
    /// <summary>
    /// Spawned fruit monster uid mapped to its guild, room and stage, so KilledAsync can count the
    /// kill against the right guild and stage.
    /// </summary>
    readonly Dictionary<long, (long Guild, long Room, int Stage)> _fruitActors = [];
    /// <summary>
    /// Number of fruit monsters spawned per room and stage; the key's existence also marks that
    /// stage's cohort as already started.
    /// </summary>
    readonly Dictionary<(long Room, int Stage), int> _fruitCreated = [];
    /// <summary>
    /// Persisted kill count for the stage at the moment the cohort started, subtracted from the
    /// plan total to bound further spawns.
    /// </summary>
    readonly Dictionary<(long Room, int Stage), int> _fruitInitialKills = [];
    readonly GuildHomeService _home;
    /// <summary>
    /// One semaphore per guild, created lazily by Gate and never removed; every state
    /// read-modify-save path takes it first.
    /// </summary>
    readonly Dictionary<long, SemaphoreSlim> _guildGates = [];
    /// <summary>
    /// Last UTC second processed, so Tick does its work at most once per second.
    /// </summary>
    long _lastSecond = -1;
    /// <summary>
    /// Room id mapped to the day and stage Tick last broadcast; a different day counts as nothing
    /// sent yet.
    /// </summary>
    readonly Dictionary<long, (long Day, int Stage)> _sentStage = [];
    /// <summary>
    /// Room id mapped to the day AdvanceAsync started the event there; LoadedAsync spawns monsters
    /// only when this equals today.
    /// </summary>
    readonly Dictionary<long, long> _eventDay = [];
    /// <summary>
    /// Role and day pairs that have already fired the Joined callbacks.
    /// </summary>
    readonly HashSet<(long Role, long Day)> _joined = [];

    readonly GameData data;
    readonly AccountStore accounts;
    readonly CharacterService character;
    readonly BuffService _buffs;
    readonly FunctionService functions;
    readonly TimedTodoSchedule schedule;
    readonly ActivityClock clock;
    readonly TimeProvider time;
    readonly InstanceService instances;
    readonly WorldData maps;
    readonly CombatService combat;
    readonly GameLoop loop;

    public GuildCampfireService(
        GameData data,
        AccountStore accounts,
        CharacterService character,
        BuffService buffs,
        FunctionService functions,
        TimedTodoSchedule schedule,
        ActivityClock clock,
        TimeProvider time,
        InstanceService instances,
        SceneService scene,
        WorldData maps,
        CombatService combat,
        GameLoop loop,
        GuildHomeService home,
        AwardService awards)
    {
        _awards = awards;
        this.data = data;
        this.accounts = accounts;
        this.character = character;
        _buffs = buffs;
        this.functions = functions;
        this.schedule = schedule;
        this.clock = clock;
        this.time = time;
        this.instances = instances;
        this.maps = maps;
        this.combat = combat;
        this.loop = loop;
        _home = home;
        // Hooks into scene loads and monster kills, so late joiners get the current view and fruit
        // or boss kills update guild state.
        scene.Loaded.Add(LoadedAsync);
        combat.Killed.Add(KilledAsync);
    }

    /// <summary>
    /// Per-guild state for one event day, stored as JSON; Read drops it and starts fresh when Day
    /// differs from today.
    /// </summary>
    sealed class StateData
    {
        public long Day { get; set; }
        public long Exp { get; set; }
        /// <summary>
        /// Role id mapped to the seed point ids that role planted today; the count per role is
        /// limited by MaxSeeds.
        /// </summary>
        public Dictionary<long, HashSet<int>> Seeds { get; set; } = [];
        /// <summary>
        /// Role id mapped to that role's fuel uses today; together with Seeds it decides who can
        /// win in DrawAsync.
        /// </summary>
        public Dictionary<long, int> FuelCount { get; set; } = [];
        public HashSet<int> DrawnStages { get; set; } = [];
        /// <summary>
        /// Stage mapped to fruit monsters killed today, read when a cohort starts so already-killed
        /// fruit are not spawned again.
        /// </summary>
        public Dictionary<int, int> FruitKills { get; set; } = [];
        public HashSet<int> PrizeStages { get; set; } = [];
        public bool BossDead { get; set; }
    }

    long NowMs() => time.GetUtcNow().ToUnixTimeMilliseconds();

    /// <summary>
    /// Reads one number from PublicParamConfig and truncates it to long; an absent key or a row
    /// with no number yields the fallback.
    /// </summary>
    long PublicParam(string key, long fallback) =>
        data.Table("PublicParamConfig").TryGetValue(key, out var row) ? (long)(GameData.Number(row) ?? fallback) : fallback;

    /// <summary>
    /// Collects the first buff id of each Buff1 entry of the configured skill (an empty entry gives
    /// 0). Only ids with a CampFireBonus row are kept, sorted ascending so index positions stay
    /// stable for HenshinType and PrizeDrawAsync.
    /// </summary>
    long[] TransformBuffs()
    {
        if (SkillConfig.Get(data, PublicParam("CampFireHenshinSkill", 5701501)) is not { } skill)
        {
            return [];
        }

        return skill.Buff1.Select(b => b.Length == 0 ? 0L : b[0])
            .Where(id => CampFireBonus.Get(data, id).HasValue).Order().ToArray();
    }

    /// <summary>
    /// The first buff on the session that has a CampFireBonus row, or null when there is none.
    /// </summary>
    CampFireBonus? TransformOf(GameSession s) =>
        s.Buffs.Select(b => CampFireBonus.Get(data, b.ConfigId)).FirstOrDefault(row => row.HasValue);

    /// <summary>
    /// Picks a 1-based index into TransformBuffs for stages 2 to 4 and 0 otherwise, varying with
    /// guild, day and stage. Example with three buffs, guild 10, day 3, stage 2: (10 + 3 + 14) % 3
    /// = 0, giving type 1.
    /// </summary>
    int HenshinType(long guild, int stage)
    {
        var buffs = TransformBuffs();
        return buffs.Length == 0 || stage is < 2 or > 4 ? 0 : (int)((guild + Today() + stage * 7) % buffs.Length) + 1;
    }

    /// <summary>
    /// Broadcasts the fuel animation at the camp fire by following the fuel row to its performance
    /// row to its status row. It stops silently if any row is missing or the session has no role.
    /// The role is recorded in _performing so the tick later resets it to idle.
    /// </summary>
    async Task PerformFuelAsync(GameSession s, InstanceService.Room room, long fuelId)
    {
        if (CampFireFuel.Get(data, fuelId) is not { } fuel)
        {
            return;
        }

        if (InteractPerformance.Get(data, fuel.InteractPerformId) is not { } perform)
        {
            return;
        }

        if (GameplayStatusConfig.Get(data, perform.GameStatusId) is not { } status)
        {
            return;
        }

        if (s.Role is null)
        {
            return;
        }

        Romsg.InteractInfo info = new()
        {
            EType = (Romsg.InteractInfo.Types.EState)status.StatusType,
            StateId = (int)perform.GameStatusId,
            ActiveObjId = Uid(room, 413)
        };
        // AnimTime is floored at zero, so a negative value ends the animation on the next tick.
        _performing[s.Role.Id] = (room, NowMs() + Math.Max(0, perform.AnimTime));
        await ToRoomAsync(room, 32702, new Romsg.InteractChangeNtf { Uid = s.Role.Id, DataInfo = info });
    }

    /// <summary>
    /// Expired entries are copied with ToArray before removal because the dictionary cannot change
    /// while it is enumerated; each idle notice is sent detached so the tick does not await network
    /// sends.
    /// </summary>
    void FinishPerformances()
    {
        var now = NowMs();
        foreach (var (role, (room, until)) in _performing.Where(p => p.Value.Until <= now).ToArray())
        {
            _performing.Remove(role);
            Romsg.InteractChangeNtf idle = new()
            {
                Uid = role,
                DataInfo = new Romsg.InteractInfo { EType = Romsg.InteractInfo.Types.EState.Idle }
            };
            loop.TrackLegacyDetached("campfire performance end", () => ToRoomAsync(room, 32702, idle));
        }
    }

    /// <summary>
    /// Sends to each active member whose scene is the dungeon and who has finished loading; loading
    /// members get their view from LoadedAsync instead.
    /// </summary>
    static async Task ToRoomAsync(InstanceService.Room room, uint id, Google.Protobuf.IMessage message)
    {
        foreach (var member in room.ActiveMembers)
        {
            if (member.Session.SceneEntry == Dungeon && !member.Session.SceneLoading)
            {
                await member.Session.SendGameAsync(id, message);
            }
        }
    }

    /// <summary>
    /// Spawns one or two manual NPCs around a fruit kill, since the upper bound of Random.Next is
    /// exclusive. It sends their view to the room and appends each one to the caller's notice,
    /// which the caller sends. Nothing happens when the manual NPC config row is missing.
    /// </summary>
    async Task DropManualsAsync(InstanceService.Room room, Romsg.Vec3 dead, Romsg.GuildCampFireCreateMonsterFruitNotify notice)
    {
        if (!data.Row("NPCConfig", ManualNpc).HasValue)
        {
            return;
        }

        Romsg.AoIViewChangeData view = new();
        var count = Random.Shared.Next(1, 3);
        for (var i = 0; i < count; i++)
        {
            // Example: a counter value of 1005 gives point 2001 + 5 = 2006; the point is then
            // encoded with the room by Uid like seeds and the fire.
            var point = ManualPointBase + _nextManual++ % ManualPointCount;
            var angle = Random.Shared.NextSingle() * MathF.PI * 2;
            // Places the manual 1.5 units from the death position at a random angle on the X/Z
            // plane, keeping the death height.
            MapPoint pos = new(
                dead.X + 1.5f * MathF.Cos(angle),
                dead.Y,
                dead.Z + 1.5f * MathF.Sin(angle),
                0);
            var uid = Uid(room, point);
            _manuals[uid] = new(
                room.Id,
                pos,
                time.GetUtcNow().ToUnixTimeSeconds() + ManualLifeSeconds);
            AddNpc(view, room, point, ManualNpc, pos);
            notice.Infos.Add(new Romsg.CreateMonsterFruitInfo
            {
                NpcGuid = uid,
                CreatePosition = new Romsg.Vec3 { X = pos.X, Y = pos.Y, Z = pos.Z }
            });
        }

        await ToRoomAsync(room, 31037, view);
    }

    /// <summary>
    /// Adds every stored manual of this room to a view, so a player who loads later still sees the
    /// manuals that are alive.
    /// </summary>
    void AddManuals(Romsg.AoIViewChangeData view, InstanceService.Room room)
    {
        foreach (var (uid, manual) in _manuals.Where(m => m.Value.Room == room.Id))
        {
            AddNpc(view, room, PointFromUid(room, uid), ManualNpc, manual.Position);
        }
    }

    /// <summary>
    /// Removing first makes the call idempotent: a second removal of the same uid finds nothing and
    /// sends no leave notice.
    /// </summary>
    async Task RemoveManualAsync(InstanceService.Room room, long uid)
    {
        if (!_manuals.Remove(uid))
        {
            return;
        }

        Romsg.AoIViewChangeData view = new() { LeaveAoi = { (ulong)uid } };
        await ToRoomAsync(room, 31037, view);
    }

    /// <summary>
    /// Manuals whose room is still listed are removed through RemoveManualAsync so clients get a
    /// leave notice. Manuals of rooms no longer listed are simply dropped, since nobody is left to
    /// notify.
    /// </summary>
    void ExpireManuals(long second)
    {
        var live = _home.Rooms.ToDictionary(r => r.Room.Id, r => r.Room);
        foreach (var (uid, manual) in _manuals.Where(m => m.Value.ExpireSecond <= second || !live.ContainsKey(m.Value.Room)).ToArray())
        {
            if (live.TryGetValue(manual.Room, out var room))
            {
                loop.TrackLegacyDetached("campfire manual expiry", () => RemoveManualAsync(room, uid));
            }
            else
            {
                _manuals.Remove(uid);
            }
        }
    }

    static bool IsManualPoint(int point) => point is >= ManualPointBase and < 3001;

    /// <summary>
    /// The checks run in this order: interaction id, the manual exists in this room, stage 2 to 4,
    /// within reach, not already transformed, and some transform buff configured. Only then is the
    /// manual consumed and a random transform buff applied.
    /// </summary>
    async Task<int> UseManualAsync(GameSession s, InstanceService.Room room, Romsg.NpcInteractionReq req)
    {
        if (req.InteractionId != ManualInteraction)
        {
            return 806;
        }

        if (!_manuals.TryGetValue(req.NpcUid, out var manual) || manual.Room != room.Id)
        {
            return 801;
        }

        var stage = CurrentStage();
        if (stage is < 2 or > 4)
        {
            return 28;
        }

        if (!Near(s, manual.Position, ManualReach))
        {
            return 804;
        }

        if (TransformOf(s).HasValue)
        {
            return 2062;
        }

        var buffs = TransformBuffs();
        if (buffs.Length == 0)
        {
            return 2061;
        }

        // The manual is removed before the buff await, so a second click on the same manual fails
        // the lookup with 801.
        await RemoveManualAsync(room, req.NpcUid);
        // The parameter is in seconds and becomes milliseconds clamped to at least one second; the
        // default 1200 gives 1,200,000 ms.
        var timeout = (int)Math.Clamp(PublicParam("CampFireHenshinTimeout", 1200) * 1000L, 1000, int.MaxValue);
        await _buffs.AddAsync(s, (int)buffs[Random.Shared.Next(buffs.Length)], timeout, s.Role.Id);
        return 0;
    }

    /// <summary>
    /// A default result whose Row is not a JSON object means no row matched, so null is returned.
    /// </summary>
    CampFireAffixNewConfig? PrizeDraw(int stage)
    {
        var draw = CampFireAffixNewConfig.All(data).FirstOrDefault(r => r.Phase == stage && r.ActionType == PrizeDrawAction);
        return draw.Row.ValueKind == JsonValueKind.Object ? draw : null;
    }

    /// <summary>
    /// A prize is due at start time plus the timeline offset and the draw delay, both in
    /// milliseconds and divided together. Example: timeline 300000 and delay 60000 make it due 360
    /// seconds after start.
    /// </summary>
    bool PrizeDue(int stage, long second)
    {
        if (PrizeDraw(stage) is not { } draw)
        {
            return false;
        }

        if (CampFireTimeLine.Get(data, stage) is not { } line)
        {
            return false;
        }

        return second >= StartTime() + (line.TimeLine + draw.DelayTime) / 1000;
    }

    /// <summary>
    /// Schedules one detached prize draw per room once the stage's prize is due; later ticks find
    /// the tuple already in _prizePosted and skip it.
    /// </summary>
    void RunDueDraws(IEnumerable<(long Guild, InstanceService.Room Room)> live, int stage, long day, long second)
    {
        if (stage is < 2 or > 4 || !PrizeDue(stage, second))
        {
            return;
        }

        foreach (var (guild, room) in live)
        {
            if (_prizePosted.Add((room.Id, day, stage)))
            {
                loop.TrackLegacyDetached("campfire prize draw", () => PrizeDrawAsync(guild, room, stage));
            }
        }
    }

    /// <summary>
    /// Runs one prize draw for a room. Under the guild gate it marks the stage in the persisted
    /// PrizeStages, picks winners and saves; it then pays and announces outside the gate. A stage
    /// already marked today returns without paying again.
    /// </summary>
    async Task PrizeDrawAsync(long guild, InstanceService.Room room, int stage)
    {
        // ActionParams must hold an ignored first entry, a level list, a group list and then zero
        // or more [min, max, count] bands; any other shape ends the draw.
        if (room.Closed || PrizeDraw(stage) is not { } draw ||
            draw.ActionParams is not [_, [var level, ..], [var group, ..], .. var bands])
        {
            return;
        }

        // The reservation covers the guild state plus every active member role, because winners
        // are chosen from those members.
        using var scope = await EnterWithGuildGateAsync("campfire/prize draw", guild,
            room.ActiveMembers.Select(m => m.Session.Role?.Id ?? 0));
        List<GameSession> winners;

        try
        {
            var locked = Read(guild);
            if (!locked.PrizeStages.Add(stage))
            {
                return;
            }

            // Present players are eligible role holders in this room who have finished loading.
            var present = room.ActiveMembers.Select(m => m.Session).Where(s =>
                s.Role is not null && s.InstanceId == room.Id && !s.SceneLoading && Eligible(s)).ToList();
            // The first band whose [min, max] contains the present count sets how many winners are
            // drawn. Example: five present with bands [1,4,1] and [5,10,2] give two winners; no
            // matching band gives zero.
            var band = bands.FirstOrDefault(b => b is [var min, var max, _] && present.Count >= min && present.Count <= max);
            var include = band is [_, _, var value] ? (int)value : 0;
            var appearance = HenshinType(guild, stage);
            // The transform type for the stage's HenshinType appearance; only players currently in
            // that type can win, shuffled by random keys and cut to the band's count.
            var type = appearance > 0 ? TransformBuffs().Select(b => CampFireBonus.Get(data, b)!.Value.TypeId).ElementAt(appearance - 1) : 0;
            winners = present.Where(s => TransformOf(s) is { } bonus && bonus.TypeId == type)
                .OrderBy(_ => Random.Shared.Next()).Take(include).ToList();
            // The state is saved in the first present player's name; with nobody present the
            // PrizeStages mark is not saved.
            if (present.FirstOrDefault() is { } saver)
            {
                await SaveAsync(guild, locked, saver);
            }
        }
        finally
        {
            // Releases the per-guild semaphore taken through EnterWithGuildGateAsync; the using
            // scope is disposed separately when the method exits.
            _guildGates[guild].Release();
        }

        // Payment runs after the gate is released; a winner whose payment fails is left out of the
        // notice, and the stage stays marked so it is not drawn again.
        Romsg.GuildCampFireLuckyPlayerNotify notice = new() { AwardLevel = level };
        foreach (var winner in winners)
        {
            if (await PayPrizeAsync(winner, guild, stage, level, group) is { } postcard)
            {
                notice.PlayerList.Add(postcard);
            }
        }

        await ToRoomAsync(room, Lucky, notice);
    }

    /// <summary>
    /// Pays one winner. The bonus row's Prize gives an extra award group and a show value for the
    /// level, and the positive ids among the draw group and that group are resolved into grants.
    /// Returns null when the player has no transform or role, or when ApplyAwardAsync reports
    /// failure.
    /// </summary>
    async Task<Romsg.GuildCampFireLuckyPlayerInfo?> PayPrizeAsync(GameSession s, long guild, int stage, long level, long group)
    {
        if (TransformOf(s) is not { } bonus || s.Role is not { } role)
        {
            return null;
        }

        var (buff, show) = bonus.Prize(level);
        long[] groups = new[] { group, buff }.Where(g => g > 0).ToArray();
        var grants = groups.SelectMany(g => _awards.Resolve(s, g).Grants).ToArray();
        var paid = await character.ApplyAwardAsync(s, new AwardPlan(0, 0, grants), 0, null, null, null, 1, null, null, null,
            tx =>
            {
                // An event-economy record is attached only when some grant's Entry is outside 100
                // and 101; its key includes guild, day, stage and role.
                if (grants.Any(g => g.Entry is not (100 or 101)))
                {
                    tx.WithEventEconomy(EventEconomy.ForRole(data, s, "guild-campfire-prize",
                        $"guild-campfire/prize/{guild}/{Today()}/{stage}/{role.Id}", [], grants,
                        new { guild, stage, level, groups }));
                }
            });
        if (!paid)
        {
            return null;
        }

        return new Romsg.GuildCampFireLuckyPlayerInfo { PlayerId = role.Id, BuffId = bonus.BuffId, BonusShow = show, AwardList = { groups } };
    }

    /// <summary>
    /// Fires Joined once per role per day, because the HashSet add fails on repeats.
    /// </summary>
    void MarkJoined(GameSession session)
    {
        if (session.Role is { } role && _joined.Add((role.Id, Today())))
        {
            foreach (var joined in Joined)
            {
                joined(session);
            }
        }
    }

    /// <summary>
    /// Loads the guild's stored bytes as today's state; missing bytes or a record from another day
    /// yield an empty state for today, which resets daily progress.
    /// </summary>
    StateData Read(long guildId)
    {
        var bytes = accounts.ReadSync<byte[]>(new CampfireReadPlan(guildId));
        var state = bytes is null ? null : JsonSerializer.Deserialize<StateData>(bytes);
        return state is { } current && current.Day == Today() ? current : new StateData { Day = Today() };
    }

    SemaphoreSlim Gate(long guildId) => _guildGates.TryGetValue(guildId, out var gate) ? gate : _guildGates[guildId] = new(1, 1);

    /// <summary>
    /// Builds reservation keys for the guild state, the camp-fire state and each distinct positive
    /// role id; the 0 passed for members without a role is filtered out.
    /// </summary>
    static ReservationKey[] Keys(long guild, IEnumerable<long> roles)
    {
        List<ReservationKey> keys = [
            ReservationKey.Entity("guild", guild.ToString(CultureInfo.InvariantCulture), "state"),
            ReservationKey.Entity("guild_campfire", guild.ToString(CultureInfo.InvariantCulture), "state")
        ];
        keys.AddRange(roles.Where(id => id > 0).Distinct().Select(id => ReservationKey.Role(id, "WholeRole")));
        return [.. keys];
    }

    /// <summary>
    /// Acquires the guild semaphore together with the owner reservations; callers release
    /// Gate(guild) themselves in a finally and dispose the returned scope.
    /// </summary>
    async Task<LegacyOwnerScope> EnterWithGuildGateAsync(string origin, long guild, IEnumerable<long> roles)
    {
        var owners = loop.Owners ?? throw new InvalidOperationException("Campfire owner registry is unavailable.");
        return await owners.EnterWithGateAsync(origin, Gate(guild), Keys(guild, roles));
    }

    /// <summary>
    /// Takes the guild semaphore, then the session's state lock, then tries to reserve the keys
    /// without waiting. If reservation fails it releases both locks, waits for the reservations to
    /// change and retries, so no lock is held while waiting. On success the locks and reservation
    /// pass to a FuelScope that the caller disposes.
    /// </summary>
    async Task<FuelScope> EnterFuelAsync(GameSession session, long guild, long role)
    {
        var owners = loop.Owners ?? throw new InvalidOperationException("Campfire owner registry is unavailable.");
        var guildGate = Gate(guild);
        var generation = session.Attachment;
        while (true)
        {
            await guildGate.WaitAsync();
            var characterLocked = false;
            var handedOff = false;
            LegacyOwnerScope? admitted = null;
            Task? wait = null;
            try
            {
                await session.StateLock.WaitAsync();
                characterLocked = true;
                // After the lock waits the session may belong to another role or attachment, so
                // the operation is cancelled rather than acting for a different character.
                if (session.Role?.Id != role || session.Attachment != generation)
                {
                    throw new OperationCanceledException("Campfire actor changed while waiting for the character gate.");
                }

                admitted = owners.TryEnter("campfire/fuel", Keys(guild, [role]));
                if (admitted is null)
                {
                    wait = owners.Reservations.Changed;
                }
                else
                {
                    if (session.Owner is { } owner)
                    {
                        admitted.Context.Pin(owner);
                    }

                    // Marks ownership as handed to FuelScope, so the finally block does not
                    // release what the scope now owns.
                    handedOff = true;
                    return new FuelScope(guildGate, session.StateLock, admitted);
                }
            }
            finally
            {
                if (!handedOff)
                {
                    admitted?.Dispose();
                    if (characterLocked)
                    {
                        session.StateLock.Release();
                    }

                    guildGate.Release();
                }
            }

            // Only reached when reservation failed, which is the branch that set wait.
            await wait!;
        }
    }

    /// <summary>
    /// Writes the whole state in one account transaction with an economy envelope that carries no
    /// effects. The key joins guild, actor role and a fresh GUID, so every save has a distinct key.
    /// </summary>
    async Task SaveAsync(long guildId, StateData state, GameSession actor)
    {
        _ = actor.Role ?? throw new InvalidOperationException("Campfire actor is detached.");
        var id = Guid.NewGuid().ToString("N");
        var key = $"guild-campfire:state:{guildId}:{actor.Role.Id}:{id}";
        var bytes = JsonSerializer.SerializeToUtf8Bytes(state);
        var tx = accounts.NewTransaction();
        tx.Add(new CampfireWritePlan(guildId, bytes));
        tx.WithEconomy(new EconomyEnvelope(id, actor.Role.Account, actor.Role.Id, "guild-campfire-state", key, key,
            time.GetUtcNow().ToUnixTimeMilliseconds(), Array.Empty<EconomyEffect>(), []));
        await tx.CommitAsync(accounts, "guild-campfire/state");
    }

    long? GuildId(GameSession session) => _home.GuildId(session);

    /// <summary>
    /// Eligible players count only while the schedule for activity 116 is open.
    /// </summary>
    bool Open(GameSession session) => Eligible(session) && schedule.IsOpen(116);

    /// <summary>
    /// Requires loaded activities, a guild, and progress whose level is at least the _iiLv of the
    /// DailyActivityConfig row; function 1321 must also be open.
    /// </summary>
    bool Eligible(GameSession session) => session.ActivitiesReady && GuildId(session).HasValue && session.Progress is { } progress &&
        data.Row("DailyActivityConfig", 116) is { } row && progress.Level >= GameData.Int(row, "_iiLv") &&
        functions.IsOpen(session, 1321);

    /// <summary>
    /// Packs 2^48, the low 24 bits of the room id shifted left by 12, and the point id into one
    /// uid. Example: room 5, point 413 gives 281474976710656 + 20480 + 413 = 281474976731549.
    /// </summary>
    static long Uid(InstanceService.Room room, int point) =>
        UidPrefix | ((room.Id & 0xFFFFFF) << 12) | (uint)point;

    /// <summary>
    /// Returns the low 12 bits when the uid carries this room's prefix and room bits, otherwise 0,
    /// which callers treat as no camp-fire object of this room.
    /// </summary>
    static int PointFromUid(InstanceService.Room room, long uid) =>
        (uid & ~0xFFFL) != (Uid(room, 0) & ~0xFFFL) ? 0 : (int)(uid & 0xFFF);

    /// <summary>
    /// The guild's home room, but only if the session is in that instance, in the dungeon scene and
    /// done loading; requireLoaded false skips the loading check.
    /// </summary>
    InstanceService.Room? RoomFor(GameSession session, bool requireLoaded = true)
    {
        if (!(GuildId(session) is { } guild && _home.RoomOf(guild) is { } room
            && session.InstanceId == room.Id && session.SceneEntry == Dungeon
            && (!requireLoaded || !session.SceneLoading)))
        {
            return null;
        }

        return room;
    }

    /// <summary>
    /// The fire's position comes from point 413 of dungeon group 414; null when the map or point is
    /// absent, which blocks the fire, fuel and boss paths.
    /// </summary>
    MapPoint? FirePoint()
    {
        var spawn = maps.Map(Dungeon)?.DungeonGroups.GetValueOrDefault(414)
            ?.FirstOrDefault(p => p.Id == 413);
        return spawn is not { Id: 413 }
            ? null
            : new(spawn.X, spawn.Y, spawn.Z, spawn.Face);
    }

    /// <summary>
    /// Spawn group 22 of the dungeon, ordered by id so each ordinal maps to the same point every
    /// time.
    /// </summary>
    IReadOnlyList<SpawnPoint> SeedPoints() =>
        maps.Map(Dungeon)?.SpawnGroups.FirstOrDefault(g => g.Id == 22)?.Points.OrderBy(p => p.Id).ToArray() ?? [];

    /// <summary>
    /// Clamped to 1..20, with 20 when the key or its number is missing.
    /// </summary>
    int MaxSeeds() =>
        data.Table("PublicParamConfig").TryGetValue("CampfireMaxSeedNum", out var row)
            ? Math.Clamp((int)(GameData.Number(row) ?? 20), 1, 20)
            : 20;

    (int SeedId, MapPoint Point)? SeedAt(int pointId)
    {
        // Maps seed point ids from 1001 upward to an ordinal below MaxSeeds. The anchor cycles
        // through the spawn points, and ordinals past the first round sit at radius 1 with a
        // rotated angle. The NPC is 7020001 plus ordinal mod 3; for example, point 1005 gives
        // ordinal 4 and NPC 7020002.
        var ordinal = pointId - 1001;
        if (ordinal is < 0 || ordinal >= MaxSeeds())
        {
            return null;
        }

        var points = SeedPoints();
        if (points.Count == 0)
        {
            return null;
        }

        var anchor = points[ordinal % points.Count];
        var angle = ordinal * 2.3999631f;
        var radius = ordinal < points.Count ? 0 : 1f;
        return (7020001 + ordinal % 3,
            new(anchor.X + radius * MathF.Cos(angle), anchor.Y, anchor.Z + radius * MathF.Sin(angle), anchor.Face));
    }

    /// <summary>
    /// Measures distance on X and Z only; height is ignored.
    /// </summary>
    static bool Near(GameSession session, MapPoint point, float distance)
    {
        return MonsterService.Distance(session.Position.X, session.Position.Z, point.X, point.Z) <= distance;
    }

    /// <summary>
    /// While a testing window for activity 116 contains now, that window's start is used. Otherwise
    /// it is today's 20:00 in the clock's local time zone, converted to Unix seconds with that
    /// zone's offset at that time.
    /// </summary>
    long StartTime()
    {
        var test = schedule.TestingOpens(116) ? schedule.CurrentOrNext(116) : null;
        if (test?.Contains(time.GetUtcNow().ToUnixTimeSeconds()) == true)
        {
            return test.Start;
        }

        var local = clock.LocalNow;
        var open = local.Date.AddHours(20);
        return new DateTimeOffset(open, clock.LocalTimeZone.GetUtcOffset(open)).ToUnixTimeSeconds();
    }

    /// <summary>
    /// Before the start, or 1,500,000 ms (25 minutes) after it, the stage is 5. Otherwise it is the
    /// largest _iId among timeline rows already reached, or 0 if none. Example: rows at 0 and
    /// 300000 ms with ids 1 and 2 give stage 2 at 400000 ms.
    /// </summary>
    int CurrentStage()
    {
        var elapsed = (time.GetUtcNow().ToUnixTimeSeconds() - StartTime()) * 1000;
        if (elapsed is < 0 or >= 1500000)
        {
            return 5;
        }

        return data.Table("CampFireTimeLine").Values
            .Where(r => GameData.Int(r, "_iTimeLine") <= elapsed)
            .Select(r => (int)GameData.Int(r, "_iId")).DefaultIfEmpty(0).Max();
    }

    /// <summary>
    /// The highest _iExp in CampFireLevel caps the guild's experience; 300 is used when the table
    /// is empty.
    /// </summary>
    long MaxExp() => data.Table("CampFireLevel").Values.Select(r => GameData.Int(r, "_iExp")).DefaultIfEmpty(300).Max();

    /// <summary>
    /// Picks a positive show id by (guild + day + stage) modulo the count of sorted ids, so it
    /// stays fixed for a guild within one day and stage.
    /// </summary>
    int Show(long guild, int stage)
    {
        var ids = data.Table("CampFireShow").Values.Select(r => (int)GameData.Int(r, "_iShowId"))
            .Where(id => id > 0).OrderBy(id => id).ToArray();
        return ids.Length == 0 ? 0 : ids[(int)((guild + Today() + stage) % ids.Length)];
    }

    /// <summary>
    /// Reads the guild state for BossDead on each call; show start times are offset by 30, 300 and
    /// 900 seconds for stages 2, 3 and 4.
    /// </summary>
    Romsg.GuildCampFireStageInfo StageInfo(long guild)
    {
        var stage = CurrentStage();
        Romsg.GuildCampFireStageInfo info = new()
        {
            NowStage = stage,
            StartTime = StartTime(),
            BossDead = Read(guild).BossDead,
            NowHenshinType = HenshinType(guild, stage)
        };
        var show = stage is >= 2 and <= 4 ? Show(guild, stage) : 0;
        if (show > 0)
        {
            Romsg.GuildCampFireShowInfo showInfo = new()
            {
                Type = Romsg.GuildCampFireShowType.Show,
                Param = show,
                StartTimeStamp = StartTime() + stage switch { 2 => ManualLifeSeconds, 3 => 300, 4 => 900, _ => 0 }
            };
            info.NowShowInfo = showInfo;
        }

        return info;
    }

    long Today() => clock.Day(time.GetUtcNow().ToUnixTimeSeconds());

    /// <summary>
    /// Brings a player who just finished loading up to date with the fire, seeds in stage 1, live
    /// manuals, stage info and player info. Monsters spawn only if this room's event day is today,
    /// which AdvanceAsync sets on the room's first stage broadcast of the day.
    /// </summary>
    async Task LoadedAsync(GameSession session)
    {
        var room = RoomFor(session);
        if (room is null || !Open(session) || FirePoint() is not { } point)
        {
            return;
        }

        var stage = CurrentStage();
        if (stage is < 1 or > 4)
        {
            return;
        }

        MarkJoined(session);
        Romsg.AoIViewChangeData view = new();
        AddNpc(view, room, 413, 7020004, point);
        if (stage == 1)
        {
            AddSeeds(view, room);
        }

        AddManuals(view, room);
        await session.SendGameAsync(31037, view);
        await session.SendGameAsync(Stage, StageInfo(GuildId(session) ?? 0));
        await PlayerInfoAsync(session);
        if (!_eventDay.TryGetValue(room.Id, out var day) || day != Today())
        {
            return;
        }

        if (stage is >= 2 and <= 4)
        {
            // Spawn the cohort only after the player can receive the object and progress reports.
            await SpawnFruitCohortAsync(GuildId(session) ?? 0, room, stage);
        }

        // Both spawn calls check their own per-room guards, so further loads in the same stage add
        // no monsters.
        if (stage == 4)
        {
            await SpawnBossAsync(GuildId(session) ?? 0, room);
        }
    }

    /// <summary>
    /// Adds one NPC per seed ordinal below MaxSeeds, skipping any ordinal that SeedAt rejects.
    /// </summary>
    void AddSeeds(Romsg.AoIViewChangeData view, InstanceService.Room room)
    {
        for (var i = 0; i < MaxSeeds(); i++)
        {
            if (SeedAt(1001 + i) is { } seed)
            {
                AddNpc(view, room, 1001 + i, seed.SeedId, seed.Point);
            }
        }
    }

    /// <summary>
    /// A missing NPCConfig row skips the NPC silently; the entity uid is the room-encoded point id.
    /// </summary>
    void AddNpc(Romsg.AoIViewChangeData view, InstanceService.Room room, int pointId, int configId, MapPoint point)
    {
        if (data.Row("NPCConfig", configId) is not { } npc)
        {
            return;
        }

        WorldNpc worldNpc = new(Uid(room, pointId), Dungeon, WorldNpcKind.Npc, configId, data.TextOf(npc, "_kName"),
            (int)GameData.Int(npc, "_iCamp"), point.X, point.Y, point.Z, point.Face);
        view.Bases.Add(SceneService.NpcEntity(worldNpc));
    }

    /// <summary>Handles one camp-fire click and seed.</summary>
    public async Task<bool> TryInteractAsync(GameSession session, Romsg.NpcInteractionReq req)
    {
        // Uids outside [2^48, 2^49) are not camp-fire objects, so the method returns false without
        // sending a response.
        if (req.NpcUid is < UidPrefix or >= UidPrefix * 2)
        {
            return false;
        }

        // No room, or a uid encoded for another room, yields point 0 and also returns false.
        var room = RoomFor(session);
        var pointId = room is null ? 0 : PointFromUid(room, req.NpcUid);
        if (pointId == 0)
        {
            return false;
        }

        int result;
        // Past this point each request sends exactly one response, either at the end or from the
        // detached task.
        if (!Open(session))
        {
            result = 28;
        }
        else if (pointId == 413)
        {
            // Clicking the fire only checks the interaction id and a 10-unit distance; a 0 result
            // changes no state.
            result = req.InteractionId == 41002101 && FirePoint() is { } fire && Near(session, fire, 10f) ? 0 : 806;
        }
        else if (IsManualPoint(pointId))
        {
            result = await UseManualAsync(session, room!, req);
        }
        else if (SeedAt(pointId) is not { } seed)
        {
            result = 801;
        }
        else if (CurrentStage() != 1)
        {
            result = 28;
        }
        else if (req.InteractionId != 41002104 + (pointId - 1001) % 3)
        {
            result = 806;
        }
        else if (!Near(session, seed.Point, 3.2f))
        {
            result = 804;
        }
        else if (loop.Owners?.Current is { RuntimeOnly: false })
        {
            var seedKind = 1 + (pointId - 1001) % 3;
            loop.TrackRuntimeDetached("campfire seed", async () =>
            {
                await session.SendGameAsync(32700, new Romsg.NpcInteractionRsp
                {
                    Result = await AddSeedAsync(session, pointId, seedKind),
                    Req = req
                });
            });
            return true;
        }
        else
        {
            // Otherwise the seed is added inline; the seed kind 1 to 3 selects the CampFireSeed
            // row.
            result = await AddSeedAsync(session, pointId, 1 + (pointId - 1001) % 3);
        }

        await session.SendGameAsync(32700, new Romsg.NpcInteractionRsp { Result = result, Req = req });
        return true;
    }

    /// <summary>
    /// Rechecks identity and stage under the guild gate, since the session may change while
    /// waiting. A role may plant each point once and at most MaxSeeds points in all, and no seed is
    /// accepted once the guild reaches MaxExp.
    /// </summary>
    async Task<int> AddSeedAsync(GameSession session, int pointId, int seedId)
    {
        var guild = GuildId(session)!.Value;
        var role = session.Role!.Id;
        using var scope = await EnterWithGuildGateAsync("campfire/seed", guild, [role]);
        try
        {
            if (session.Role?.Id != role || GuildId(session) != guild)
            {
                return 462;
            }

            if (!Open(session) || CurrentStage() != 1)
            {
                return 28;
            }

            var state = Read(guild);
            if (state.Seeds.GetValueOrDefault(role)?.Contains(pointId) == true)
            {
                return 2062;
            }

            if (state.Seeds.GetValueOrDefault(role)?.Count >= MaxSeeds() || state.Exp >= MaxExp())
            {
                return 2062;
            }

            var exp = data.Row("CampFireSeed", seedId) is { } row ? (int)GameData.Int(row, "_iExp") : 0;
            if (exp <= 0)
            {
                return 2061;
            }

            if (!state.Seeds.TryGetValue(role, out var points))
            {
                state.Seeds[role] = points = [];
            }

            points.Add(pointId);
            // Experience is capped at MaxExp, and checked makes an overflow throw instead of
            // wrapping.
            state.Exp = Math.Min(MaxExp(), checked(state.Exp + exp));
            await SaveAsync(guild, state, session);
            await PlayerInfoAsync(session);
            return 0;
        }
        finally
        {
            // Releases the gate taken in EnterWithGuildGateAsync on every path, including early
            // returns.
            Gate(guild).Release();
        }
    }

    /// <summary>Sends the camp-fire stage and show list.</summary>
    public async Task InfoAsync(GameSession session)
    {
        // Outside the room or while the activity is closed, an empty response is still sent.
        Romsg.GetGuildCampFireRsp rsp = new();
        if (RoomFor(session) is not null && Open(session))
        {
            var guild = GuildId(session)!.Value;
            rsp.NowStageInfo = StageInfo(guild);
            rsp.ShowList.AddRange(data.Table("CampFireShow").Values.Select(r => GameData.Int(r, "_iShowId"))
                .Where(id => id > 0).OrderBy(id => id));
        }

        await session.SendGameAsync(Info, rsp);
    }

    /// <summary>
    /// Only the caller's planted seed count is filled in; the other two fields are always 0.
    /// </summary>
    public async Task PlayerInfoAsync(GameSession session)
    {
        var state = GuildId(session) is { } guild ? Read(guild) : null;
        Romsg.CampFirePlayerInfo info = new()
        {
            AddSeedCount = state?.Seeds.GetValueOrDefault(session.Role?.Id ?? 0)?.Count ?? 0,
            BubblesRewardCount = 0,
            FireBlessingEndTime = 0
        };
        await session.SendGameAsync(PlayerInfo, info);
    }

    /// <summary>
    /// The result is sent first; the animation and the draw follow only on success. DrawAsync also
    /// runs from the stage broadcast, and its DrawnStages check limits it to one draw per stage.
    /// </summary>
    public async Task AccelerantAsync(GameSession session, Romsg.GuildCampFireAddAccelerantReq req)
    {
        var error = await AddAccelerantAsync(session, req);
        await session.SendGameAsync(Accelerant, new Romsg.GuildCampFireAddAccelerantRsp { Result = error });
        if (error == 0 && RoomFor(session) is { } fuelRoom)
        {
            await PerformFuelAsync(session, fuelRoom, req.AcceleantCfgId);
        }
        if (error == 0 && CurrentStage() is >= 2 and <= 4 && RoomFor(session) is { } room && GuildId(session) is { } guild)
        {
            await DrawAsync(guild, room, CurrentStage());
        }
    }

    /// <summary>
    /// Cheap checks run before any locks. The guild and character state are then locked through
    /// EnterFuelAsync and rechecked, since the session may have changed while waiting.
    /// </summary>
    async Task<int> AddAccelerantAsync(GameSession session, Romsg.GuildCampFireAddAccelerantReq req)
    {
        if (RoomFor(session) is not { } room || !Open(session) || CurrentStage() is < 1 or > 4)
        {
            return 28;
        }

        if (req.CampFireId != Uid(room, 413))
        {
            return 801;
        }

        if (FirePoint() is not { } fire || !Near(session, fire, 10f))
        {
            return 804;
        }

        if (data.Row("CampFireFuel", req.AcceleantCfgId) is not { } fuel)
        {
            return 82;
        }

        var item = (int)GameData.Int(fuel, "_iItemId");
        var quality = (int)GameData.Int(fuel, "_iQuality");
        if (item <= 0 || quality <= 0 || data.Row("ItemConfig", item) is null)
        {
            return 2061;
        }

        var guild = GuildId(session)!.Value;
        var role = session.Role!.Id;
        using var scope = await EnterFuelAsync(session, guild, role);
        if (session.Role?.Id != role || GuildId(session) != guild || RoomFor(session)?.Id != room.Id)
        {
            return 462;
        }

        var state = Read(guild);
        if (state.Exp >= MaxExp())
        {
            return 2062;
        }

        // The fuel's quality is used as the CampFireSeed row id that sets the experience added.
        var exp = data.Row("CampFireSeed", quality) is { } seed ? (int)GameData.Int(seed, "_iExp") : 0;
        if (exp <= 0)
        {
            return 2061;
        }

        state.Exp = Math.Min(MaxExp(), checked(state.Exp + exp));
        // The per-role fuel counter feeds the economy key below, so each fuel use in a day gets a
        // distinct key.
        state.FuelCount[session.Role.Id] = state.FuelCount.GetValueOrDefault(session.Role.Id) + 1;
        List<(int, int)> grants = [(item, 1)];
        var domain = Guid.NewGuid().ToString("N");
        var kind = data.Row("ItemConfig", item) is { } itemRow && GameData.Int(itemRow, "_iType") == 1 ? EconomyAssetKind.Currency : EconomyAssetKind.Item;
        EconomyAsset asset = new(kind, item);
        EconomyEffect effect = new(asset, new(EconomyOwnerKind.Role, session.Role.Id.ToString(CultureInfo.InvariantCulture)), asset.Kind == EconomyAssetKind.Currency ? EconomyCompartment.Currency : EconomyCompartment.Inventory, -1,
            EconomyLegKind.Sink, EconomyReason.GuildActivityCost);
        var economy = new EconomyEnvelope(domain, session.Role.Account, session.Role.Id, "guild-campfire-fuel", $"{guild}:{req.AcceleantCfgId}:{state.FuelCount[session.Role.Id]}",
            $"guild-campfire:fuel:{guild}:{session.Role.Id}:{domain}", time.GetUtcNow().ToUnixTimeMilliseconds(), new[] { effect }, []);
        // The state is written in the same transaction that applies the one-unit sink of the item,
        // so experience is only saved when that cost commits. On failure the shortage code for one
        // unit of that item is returned.
        var paid = await character.ApplyAwardAsync(session, new AwardPlan(0, 0, []), 0, grants, null, null,
            1, null, null, null,
            tx =>
            {
                tx.Add(new GuildCampfireStatePlan(guild, JsonSerializer.SerializeToUtf8Bytes(state)));
                tx.WithEconomy(economy);
            }, true);
        return paid ? 0 : character.ShortageOf(session, [(item, 1L)]);
    }

    /// <summary>Handles elapsed stages without a client command.</summary>
    public void Tick(GameTime gameTime)
    {
        // Rooms no longer listed lose their in-memory tracking, then animations and manuals are
        // settled. Each room gets one detached AdvanceAsync when its broadcast stage changes, and
        // due prize draws follow.
        var second = time.GetUtcNow().ToUnixTimeSeconds();
        if (_lastSecond == second)
        {
            return;
        }

        _lastSecond = second;
        var rooms = _home.Rooms;
        var liveIds = rooms.Select(r => r.Room.Id).ToHashSet();
        foreach (var stale in _sentStage.Keys.Concat(_eventDay.Keys).Distinct().Where(id => !liveIds.Contains(id)).ToArray())
        {
            _sentStage.Remove(stale);
            Forget(stale);
        }

        FinishPerformances();
        ExpireManuals(second);
        if (rooms.Count == 0)
        {
            return;
        }

        var day = Today();
        // A closed schedule counts as stage 5, and stage 0 (no timeline row reached yet) ends the
        // tick.
        var stage = schedule.IsOpen(116) ? CurrentStage() : 5;
        if (stage is < 1 or > 5)
        {
            return;
        }

        foreach (var (guild, room) in rooms)
        {
            var (recordedDay, sent) = _sentStage.GetValueOrDefault(room.Id);
            if (recordedDay != day)
            {
                sent = 0;
            }

            // Skips rooms already told this stage and rooms that reach stage 5 with no stage sent
            // today, so those get no finish notice.
            if (stage == sent || (stage == 5 && sent == 0))
            {
                continue;
            }

            // Recorded before the detached advance runs, so the next tick does not schedule it
            // again.
            _sentStage[room.Id] = (day, stage);
            // The first broadcast of the day for a room resets it and places the fire.
            var fresh = sent == 0;
            loop.TrackLegacyDetached("campfire stage", () => AdvanceAsync(guild, room, stage, day, fresh));
        }

        RunDueDraws(rooms.Select(r => (r.Guild, r.Room)), stage, day, second);
    }

    /// <summary>
    /// Drops all in-memory tracking for a room and leaves persisted guild state untouched.
    /// </summary>
    void Forget(long roomId)
    {
        _eventDay.Remove(roomId);
        _bosses.Remove(roomId);
        foreach (var key in _fruitCreated.Keys.Where(k => k.Room == roomId).ToArray())
        {
            _fruitCreated.Remove(key);
            _fruitInitialKills.Remove(key);
        }

        foreach (var uid in _fruitActors.Where(p => p.Value.Room == roomId).Select(p => p.Key).ToArray())
        {
            _fruitActors.Remove(uid);
        }

        foreach (var uid in _manuals.Where(p => p.Value.Room == roomId).Select(p => p.Key).ToArray())
        {
            _manuals.Remove(uid);
        }
    }

    /// <summary>
    /// Clears tracking and the room's monsters. Passing a day marks the room as running the event
    /// so LoadedAsync may spawn; null leaves it unmarked.
    /// </summary>
    async Task ResetAsync(InstanceService.Room room, long? day)
    {
        Forget(room.Id);
        await instances.ClearMonstersAsync(room, false);
        if (day is { } activeDay && !room.Closed)
        {
            _eventDay[room.Id] = activeDay;
        }
    }

    /// <summary>
    /// Stage 5 resets the room without an event day, and a fresh start resets it with today. One
    /// view change then adds the fire on a fresh start, adds seeds in stage 1, removes all seed
    /// uids in stages 2 and 5, and removes the fire in stage 5.
    /// </summary>
    async Task AdvanceAsync(long guild, InstanceService.Room room, int stage, long day, bool fresh)
    {
        if (room.Closed)
        {
            return;
        }

        if (stage == 5)
        {
            await ResetAsync(room, null);
        }
        else if (fresh)
        {
            await ResetAsync(room, day);
        }

        var info = StageInfo(guild);
        Romsg.AoIViewChangeData seeds = new();
        if (fresh && stage < 5 && FirePoint() is { } fire)
        {
            AddNpc(seeds, room, 413, 7020004, fire);
        }

        if (stage == 1)
        {
            AddSeeds(seeds, room);
        }
        else if (stage is 2 or 5)
        {
            for (var i = 0; i < MaxSeeds(); i++)
            {
                seeds.LeaveAoi.Add((ulong)Uid(room, 1001 + i));
            }
        }

        if (stage == 5)
        {
            seeds.LeaveAoi.Add((ulong)Uid(room, 413));
        }

        // Only eligible members in the loaded dungeon receive these updates and count as joined.
        foreach (var member in room.ActiveMembers)
        {
            var session = member.Session;
            if (session.SceneEntry != Dungeon || session.SceneLoading || !Eligible(session))
            {
                continue;
            }

            if (seeds.Bases.Count > 0 || seeds.LeaveAoi.Count > 0)
            {
                await session.SendGameAsync(31037, seeds);
            }

            await session.SendGameAsync(Stage, info);
            if (stage < 5)
            {
                MarkJoined(session);
            }

            if (stage == 5)
            {
                await session.SendGameAsync(Finish, new Romsg.GuildCampFireFinishNotify());
            }
        }

        // Draw, fruit cohort and boss each guard against repeats, so a repeated stage broadcast
        // does not duplicate them.
        if (stage is >= 2 and <= 4)
        {
            await DrawAsync(guild, room, stage);
        }

        if (stage is >= 2 and <= 4)
        {
            await SpawnFruitCohortAsync(guild, room, stage);
        }

        if (stage == 4)
        {
            await SpawnBossAsync(guild, room);
        }
    }

    (int Monster, int Total)? FruitPlan(int stage)
    {
        // Reads the stage's action-type 25 row. Its params must be three non-empty lists whose
        // first value is 22, followed by the monster config id and the stage's total. Any other
        // shape, a non-positive value or a missing NPC row gives null.
        var row = data.Table("CampFireAffixNewConfig").Values.FirstOrDefault(r =>
            GameData.Int(r, "_iPhase") == stage && GameData.Int(r, "_iActionType") == 25);
        if (row.ValueKind != JsonValueKind.Object || !row.TryGetProperty("_iActionParams", out var p) ||
            p.ValueKind != JsonValueKind.Array || p.GetArrayLength() < 3 ||
            p[0].ValueKind != JsonValueKind.Array || p[0].GetArrayLength() == 0 ||
            p[1].ValueKind != JsonValueKind.Array || p[1].GetArrayLength() == 0 ||
            p[2].ValueKind != JsonValueKind.Array || p[2].GetArrayLength() == 0 || GameData.Number(p[0][0]) != 22)
        {
            return null;
        }

        var monster = (int)(GameData.Number(p[1][0]) ?? 0);
        var total = (int)(GameData.Number(p[2][0]) ?? 0);
        return monster > 0 && total > 0 && data.Row("NPCConfig", monster).HasValue
            ? (monster, total)
            : null;
    }

    /// <summary>
    /// Starts a stage's fruit cohort once per room and stage. The first batch is the limit clamped
    /// to 1..Total (default 10), but never more than remain after today's stored kills. Example:
    /// total 30, 25 killed and limit 10 spawn 5.
    /// </summary>
    async Task SpawnFruitCohortAsync(long guild, InstanceService.Room room, int stage)
    {
        if (room.Closed || _fruitCreated.ContainsKey((room.Id, stage)) || FruitPlan(stage) is not { } plan)
        {
            return;
        }

        var points = SeedPoints();
        if (points.Count == 0)
        {
            return;
        }

        var killed = Read(guild).FruitKills.GetValueOrDefault(stage);
        var cap = data.Table("PublicParamConfig").TryGetValue("CampfireMonsterLimit", out var row)
            ? Math.Clamp((int)(GameData.Number(row) ?? 10), 1, plan.Total)
            : Math.Min(10, plan.Total);
        // Set before the spawn awaits, so a concurrent call sees the key and returns.
        _fruitCreated[(room.Id, stage)] = 0;
        _fruitInitialKills[(room.Id, stage)] = killed;
        for (var i = 0; i < Math.Min(cap, plan.Total - killed); i++)
        {
            await SpawnOneFruitAsync(guild, room, stage, plan);
        }
    }

    /// <summary>
    /// Spawns one fruit unless Total minus the initial kills have already been created. Placement
    /// follows the SeedAt pattern, using the created count as the ordinal.
    /// </summary>
    async Task<MonsterUnit?> SpawnOneFruitAsync(long guild, InstanceService.Room room, int stage, (int Monster, int Total) plan)
    {
        var created = _fruitCreated.GetValueOrDefault((room.Id, stage));
        if (created >= plan.Total - _fruitInitialKills.GetValueOrDefault((room.Id, stage)))
        {
            return null;
        }

        var points = SeedPoints();
        if (points.Count == 0)
        {
            return null;
        }

        var anchor = points[created % points.Count];
        var angle = created * 2.3999631f;
        var radius = created < points.Count ? 0 : 1f;
        var point = new MapPoint(anchor.X + radius * MathF.Cos(angle), anchor.Y,
            anchor.Z + radius * MathF.Sin(angle), anchor.Face);
        var fruit = await instances.SpawnAsync(room, plan.Monster, point, 10000, 10000);
        if (fruit is null)
        {
            return null;
        }

        // The counter advances only when the spawn succeeds, so a failed spawn retries the same
        // slot next time.
        _fruitCreated[(room.Id, stage)] = created + 1;
        _fruitActors[fruit.Uid] = (guild, room.Id, stage);
        return fruit;
    }

    /// <summary>
    /// Spawns the boss at the fire once per room, and never again once today's state marks it dead.
    /// It also needs some action-type 15 row whose second param starts with 7020012.
    /// </summary>
    async Task SpawnBossAsync(long guild, InstanceService.Room room)
    {
        if (room.Closed || _bosses.ContainsKey(room.Id) || Read(guild).BossDead || FirePoint() is not { } point)
        {
            return;
        }

        if (data.Table("CampFireAffixNewConfig").Values.All(r =>
            GameData.Int(r, "_iActionType") != 15 || !r.TryGetProperty("_iActionParams", out var p) ||
            p.ValueKind != JsonValueKind.Array || p.GetArrayLength() < 2 ||
            p[1].ValueKind != JsonValueKind.Array || p[1].GetArrayLength() == 0 || GameData.Number(p[1][0]) != 7020012))
        {
            return;
        }

        if (await instances.SpawnAsync(room, 7020012, point, 10000, 10000) is { } boss)
        {
            _bosses[room.Id] = boss;
        }
    }

    /// <summary>
    /// Fruit kills are counted and replaced; any other kill is checked against the room's tracked
    /// boss.
    /// </summary>
    async Task KilledAsync(GameSession killer, MonsterUnit monster)
    {
        if (_fruitActors.TryGetValue(monster.Uid, out var fruit))
        {
            // The killer must be a member of the fruit's guild standing in the fruit's room, and
            // the monster must be in that instance.
            if (killer.Role is null || GuildId(killer) != fruit.Guild || RoomFor(killer) is not { } fruitRoom ||
                fruitRoom.Id != fruit.Room || fruitRoom.Id != monster.InstanceId)
            {
                return;
            }

            var role = killer.Role;
            var attachment = killer.Attachment;
            using var fruitScope = await EnterWithGuildGateAsync("campfire/fruit kill", fruit.Guild, [role.Id]);
            try
            {
                // Rechecked after the gate wait, since the session's role, attachment or room may
                // have changed.
                if (killer.Role != role || killer.Attachment != attachment || GuildId(killer) != fruit.Guild ||
                    RoomFor(killer)?.Id != fruit.Room)
                {
                    return;
                }

                // If another handler already processed this fruit, the actor entry is gone, so the
                // kill is not counted twice.
                if (!_fruitActors.TryGetValue(monster.Uid, out var current) || current != fruit) return;
                var state = Read(fruit.Guild);
                state.FruitKills[fruit.Stage] = state.FruitKills.GetValueOrDefault(fruit.Stage) + 1;
                await SaveAsync(fruit.Guild, state, killer);
                _fruitActors.Remove(monster.Uid);
                // Kills made after the stage moved on or the activity closed are saved but spawn
                // no replacement and no manuals.
                if (!Open(killer) || CurrentStage() != fruit.Stage)
                {
                    return;
                }

                Romsg.GuildCampFireCreateMonsterFruitNotify notice = new() { DeadPosiiton = monster.Pos };
                if (FruitPlan(fruit.Stage) is { } plan &&
                    await SpawnOneFruitAsync(fruit.Guild, fruitRoom, fruit.Stage, plan) is { } newFruit)
                {
                    notice.Infos.Add(new Romsg.CreateMonsterFruitInfo
                    {
                        NpcGuid = newFruit.Uid,
                        CreatePosition = newFruit.Pos
                    });
                }

                // Manuals are added to the same notice as the replacement fruit.
                await DropManualsAsync(fruitRoom, monster.Pos, notice);
                if (notice.Infos.Count > 0)
                {
                    await ToRoomAsync(fruitRoom, Fruit, notice);
                }
            }
            finally
            {
                Gate(fruit.Guild).Release();
            }

            return;
        }

        if (killer.Role is null)
        {
            return;
        }

        var room = RoomFor(killer);
        if (room is null || room.Id != monster.InstanceId || !_bosses.TryGetValue(room.Id, out var boss) ||
            boss.Uid != monster.Uid || !Open(killer) ||
            GuildId(killer) is not { } guild)
        {
            return;
        }

        var bossRole = killer.Role;
        var bossAttachment = killer.Attachment;
        // This reservation covers all active member roles and is disposed explicitly in finally
        // rather than by using.
        var bossScope = await EnterWithGuildGateAsync("campfire/boss kill", guild,
            room.ActiveMembers.Select(m => m.Session.Role?.Id ?? 0));
        try
        {
            if (killer.Role != bossRole || killer.Attachment != bossAttachment || GuildId(killer) != guild || RoomFor(killer)?.Id != room.Id)
            {
                return;
            }

            // The persisted BossDead flag makes the kill count once per guild per day and stops
            // SpawnBossAsync from spawning again.
            var state = Read(guild);
            if (state.BossDead)
            {
                return;
            }

            state.BossDead = true;
            await SaveAsync(guild, state, killer);
            _bosses.Remove(room.Id);
            foreach (var member in room.ActiveMembers)
            {
                var session = member.Session;
                if (session.SceneEntry != Dungeon || session.SceneLoading)
                {
                    continue;
                }

                await session.SendGameAsync(BossDead, new Romsg.GuildCampFireBossDeadNotify());
                await session.SendGameAsync(Hurray, new Romsg.GuildCampFireHurrayNotify
                {
                    HurrayType = Romsg.GuildCampFireHurrayType.Fireworks
                });
            }
        }
        finally
        {
            Gate(guild).Release();
            bossScope.Dispose();
        }
    }

    /// <summary>
    /// Gives one random buff per stage per guild-day to a random present player who planted a seed
    /// or used fuel today. The candidate buffs are the entries after the first in the stage's
    /// action-type 34 params whose first number is a BuffConfig id. The stage is marked and saved
    /// before the buff is added.
    /// </summary>
    async Task DrawAsync(long guild, InstanceService.Room room, int stage)
    {
        using var scope = await EnterWithGuildGateAsync("campfire/draw", guild,
            room.ActiveMembers.Select(m => m.Session.Role?.Id ?? 0));
        try
        {
            var state = Read(guild);
            if (state.DrawnStages.Contains(stage))
            {
                return;
            }

            var sessions = room.ActiveMembers.Select(m => m.Session).Where(s => s.Role is not null && s.InstanceId == room.Id
                && !s.SceneLoading && (state.Seeds.ContainsKey(s.Role!.Id) || state.FuelCount.ContainsKey(s.Role.Id))).ToArray();
            if (sessions.Length == 0 ||
                data.Table("CampFireAffixNewConfig").Values.FirstOrDefault(r =>
                    GameData.Int(r, "_iPhase") == stage && GameData.Int(r, "_iActionType") == 34) is not
                { ValueKind: JsonValueKind.Object } draw ||
                !draw.TryGetProperty("_iActionParams", out var @params) || @params.ValueKind != JsonValueKind.Array || @params.GetArrayLength() < 2)
            {
                return;
            }

            var buffs = @params.EnumerateArray()
                .Skip(1).Where(a => a.ValueKind == JsonValueKind.Array && a.GetArrayLength() >= 1)
                .Select(a => (int)(GameData.Number(a[0]) ?? 0))
                .Where(id => data.Row("BuffConfig", id).HasValue)
                .ToArray();
            if (buffs.Length == 0)
            {
                return;
            }

            var winner = sessions[Random.Shared.Next(sessions.Length)];
            var buff = buffs[Random.Shared.Next(buffs.Length)];
            state.DrawnStages.Add(stage);
            await SaveAsync(guild, state, winner);
            await _buffs.AddAsync(winner, buff, 0, winner.Role!.Id);
        }
        finally
        {
            Gate(guild).Release();
        }
    }

    /// <summary>
    /// Holds the guild semaphore, the session state lock and the reservation from EnterFuelAsync;
    /// disposing releases the state lock, then the semaphore, then the reservation.
    /// </summary>
    sealed class FuelScope(SemaphoreSlim guildGate, SemaphoreSlim characterGate, LegacyOwnerScope owner) : IDisposable
    {
        public void Dispose()
        {
            characterGate.Release();
            guildGate.Release();
            owner.Dispose();
        }
    }
}
