/*
 * Runs a timed city-defense event whose season starts at the opening of time-limit window 1012,
 * with up to four round windows placed at configured offsets from that opening. Once per second,
 * Tick posts AdvanceAsync, which clears invaders when the round changes, lowers each active city's
 * defense points once a minute according to the round's intensity, and spawns configured invader
 * waves that march toward a city heart. Kills add to the killer's contribution, stored as JSON in
 * the role's "timed_activity" blob, and restore points to the city. Donations of the supply item
 * raise a guild's prep level, which grants a buff. Rounds that have closed are turned into awards
 * at login and on each round change. Shared in-memory maps and persisted writes are entered under
 * ownership reservation keys whenever the loop has an owner registry.
 */
using System.Text;
using System.Text.Json;
using Microsoft.Extensions.Logging;

namespace LansaNix.Server.Game;

public sealed class PronteraDefenseService : IGameTicker
{
    public const int ActivityId = 118;
    public const int TimeLimitId = 1012;
    /// <summary>
    /// Item id that donations consume and that is counted as the guild's prep experience, one point
    /// per item.
    /// </summary>
    public const int SupplyItem = 600;
    /// <summary>
    /// Minimum character level needed for HandleAsync to accept any request.
    /// </summary>
    private const int UnlockLevel = 99;
    /// <summary>
    /// Current intensity divided by this gives the defense points each active city loses per
    /// minute, so intensity 2500 costs 25 points a minute.
    /// </summary>
    internal const long ErosionDivisor = 100;
    /// <summary>
    /// HeartRadius is the arrival radius given to each invader's march. HeartSpread is the largest
    /// random distance of a march target from the heart centre.
    /// </summary>
    internal const float HeartRadius = 2, HeartSpread = 4;
    /// <summary>
    /// Scene group name that HeartCentre looks for to find a map's heart points.
    /// </summary>
    internal const string HeartGroup = "普隆德拉保卫战刷怪点位";
    /// <summary>
    /// Length of time, in milliseconds, that invaders ignore a player after a revive.
    /// ApplyPrepBuffAsync also divides ticks by this value, because 10,000 ticks make one
    /// millisecond.
    /// </summary>
    internal const long ReviveGraceMs = 10_000;
    private readonly Data.GameData _data;
    private readonly ActivityClock _clock;
    private readonly Accounts.RoleStore _roles;
    private readonly Accounts.AccountStore _accounts;
    private readonly Accounts.GuildStore _guilds;
    private readonly CharacterService _character;
    private readonly AwardService _awards;
    private readonly FunctionService _functions;
    private readonly MonsterService _monsters;
    private readonly Maps.WorldData _worldData;
    private readonly Maps.World _world;
    private readonly SessionRegistry _sessions;
    private readonly GameLoop _loop;
    private readonly Microsoft.Extensions.Logging.ILogger<PronteraDefenseService> _log;
    /// <summary>
    /// Invaders spawned for the active round, keyed by unit uid. OnKilledAsync counts only kills of
    /// units found here.
    /// </summary>
    private readonly Dictionary<long, Maps.MonsterUnit> _actors = new();
    /// <summary>
    /// Defense points a city regains when the invader with this uid is killed, taken from its
    /// difficulty's KillPoint.
    /// </summary>
    private readonly Dictionary<long, long> _restore = new();
    /// <summary>
    /// Cache of monster templates copied with Aggressive set to true, keyed by npc id.
    /// </summary>
    private readonly Dictionary<int, Maps.MonsterTemplate> _invaders = new();
    /// <summary>
    /// Spawns already done, keyed by round, point config id and wave. Wave 0 marks a point that has
    /// no wave list, so each spawn happens once per round.
    /// </summary>
    private readonly HashSet<(int Round, int Monster, int Wave)> _spawned = new();
    /// <summary>
    /// Current defense points per map. A map without an entry is read as being at its full
    /// configured DefensePoint.
    /// </summary>
    private readonly Dictionary<long, long> _defensePoints = new();
    /// <summary>
    /// Map each guild has stationed at, keyed by guild id.
    /// </summary>
    private readonly Dictionary<long, long> _station = new();
    /// <summary>
    /// _lastSecond limits Tick to one advance per wall-clock second. _lastDamageMinute limits
    /// erosion to one application per minute.
    /// </summary>
    private long _lastSecond = -1, _lastDamageMinute = -1;
    /// <summary>
    /// Round whose invaders are currently alive, or 0 when none is. GmAsync sets it to -1 so the
    /// next advance always sees a round change.
    /// </summary>
    private int _activeRound;
    /// <summary>
    /// Set while a posted AdvanceAsync is still running, so Tick does not post another one on top
    /// of it.
    /// </summary>
    private bool _advancing;
    /// <summary>
    /// Callback that pushes a player's activity state. NotifyAsync does nothing while it is null.
    /// </summary>
    public Func<GameSession, Task>? Changed { get; set; }
    /// <summary>
    /// Millisecond time of each role's last revive. It is concurrent because invader AI reads it
    /// through RecentlyRevived.
    /// </summary>
    private readonly System.Collections.Concurrent.ConcurrentDictionary<long, long> _revivedAt = new();
    /// <summary>
    /// Total supply items donated by each guild during the current opening.
    /// </summary>
    private readonly Dictionary<long, long> _prepExp = new();
    /// <summary>
    /// RecentlyRevived stored once as a delegate so every spawned invader shares the same Ignores
    /// callback.
    /// </summary>
    private readonly Func<GameSession, bool> _ignoresRevived;
    private readonly BuffService _buffs;

    /// <summary>
    /// Per-role event progress, persisted as JSON in the role's "timed_activity" blob and replaced
    /// as a whole through CopyState and commit callbacks, never changed in place.
    /// </summary>
    public sealed class State
    {
        /// <summary>
        /// Opening second of the season this state belongs to, or 0 for a role that has never been
        /// stamped.
        /// </summary>
        public long SeasonOpen { get; set; }
        public long ContributionPoint { get; set; }
        public Dictionary<int, long> RoundContribution { get; set; } = new();
        /// <summary>
        /// Map of the role's latest counted kill in each round. Settlement uses it to choose
        /// between the main-city award and the other-city award.
        /// </summary>
        public Dictionary<int, long> RoundMap { get; set; } = new();
        /// <summary>
        /// Rounds that have already been awarded, so SettleClosedAsync never pays the same round
        /// twice.
        /// </summary>
        public HashSet<int> SettledRounds { get; set; } = new();
    }

    public PronteraDefenseService(Data.GameData data, ActivityClock clock, Accounts.RoleStore roles,
        Accounts.AccountStore accounts, Accounts.GuildStore guilds, CharacterService character, AwardService awards,
        FunctionService functions, MonsterService monsters, Maps.WorldData worldData, Maps.World world,
        CombatService combat, SessionRegistry sessions, GameLoop loop, GmCommands gm,
        Microsoft.Extensions.Logging.ILogger<PronteraDefenseService> log, BuffService buffs, SceneService scene)
    {
        (_data, _clock, _roles, _accounts, _guilds, _character, _awards, _functions, _monsters, _worldData, _world, _sessions, _loop, _log)
            = (data, clock, roles, accounts, guilds, character, awards, functions, monsters, worldData, world, sessions, loop, log);
        _buffs = buffs;
        // Loads persisted city points, stations and guild prep for the opening that is current at
        // construction.
        LoadWorld();
        combat.Killed.Add(OnKilledAsync);
        combat.PlayerRevived.Add(OnRevivedAsync);
        _ignoresRevived = RecentlyRevived;
        scene.Loaded.Add(ApplyPrepBuffAsync);
        // "round n" moves the test window so round n is running now, "end" removes the test
        // window, and "status" or no arguments prints the state of each active city.
        gm.Register("defense", "round <1-4> | end | status (Battle for Prontera test aid: TimeLimit 1012 opens so that round n starts now, or back to the real schedule; status lists City Defense and the invaders)", GmAsync);
    }

    public async Task LoginAsync(GameSession session)
    {
        // When a role exists, state is loaded, and closed rounds from the stored season are
        // settled before the session is used. With no role, nothing happens.
        if (session.Role == null) return;
        // A missing blob, or one that deserializes to null, becomes a fresh State with SeasonOpen
        // 0, which SettleClosedAsync then stamps with the current opening.
        session.Defense = _roles.LoadTimedActivity(session.Role.Id)
                              is { } state ? JsonSerializer.Deserialize<State>(state) ?? new State()
                               : new State();
        await SettleClosedOwnedAsync(session);
    }

    public Romsg.PlayerActivityPronteraDefense BuildPlayerState(GameSession session)
    {
        var global = BuildGlobal();
        AddOwnGuildInfo(session, global);
        // Contribution stored from an earlier season is reported as 0 until settlement resets the
        // state.
        return new() { ContributionPoint = session.Defense?.SeasonOpen == Opening() ? session.Defense.ContributionPoint : 0, GlobalInfo = global };
    }

    public Romsg.DBPronteraDefenseInfo BuildGlobal()
    {
        long now = _clock.UtcNow.ToUnixTimeSeconds();
        // CurRound is 0 outside every round window. CurIntensity is the latest intensity sample
        // reached in the current round.
        var info = new Romsg.DBPronteraDefenseInfo { CurRound = RoundAt(now), CurIntensity = IntensityAt(now) };
        foreach (int round in Enumerable.Range(1, 4))
        {
            // Rounds with no configured window, or with no opening, are left out of RoundInfo.
            // Their times are sent in milliseconds.
            if (RoundWindow(round) is not var (start, end)) continue;
            Romsg.DBPronteraDefenseRoundInfo item = new() { RoundId = round, StartTime = start * 1000, EndTime = end * 1000 };
            foreach (var config in _data.Table("PronteraDefenseRoundConfig").Values.Where(r => Data.GameData.Int(r, "_iRoundId") == round))
                item.MapIds[Data.GameData.Int(config, "_iMapId")] = true;
            info.RoundInfo[round] = item;
        }
        foreach (var config in _data.Table("PronteraDefenseMapConfig").Values)
        {
            long map = Data.GameData.Int(config, "_iMapId"); long total = Data.GameData.Int(config, "_iDefensePoint");
            // Map rows that have no map id or no defense total are skipped.
            if (map <= 0 || total <= 0) continue;
            long point = _defensePoints.GetValueOrDefault(map, total);
            Romsg.DBPronteraDefenseMapInfo item = new()
            {
                MapId = map, DefensePoint = point, MaxDefensePoint = total, IsFall = point <= 0,
                FallRound = point <= 0 ? info.CurRound : 0, CurResistLevel = 0, DefendRoundCount = Math.Max(0, info.CurRound - 1)
            };
            // Lists every guild stationed at this map. Each board entry carries only the guild id.
            foreach (var (guild, _) in _station.Where(x => x.Value == map))
            {
                item.DefenseGuilds[guild] = true;
                item.GuildContributionBoard[guild] = new Romsg.DBPronteraDefenseGuildBoardInfo { GuildId = guild };
            }
            info.MapInfo[map] = item;
        }
        AddGuildInfo(info);
        return info;
    }

    internal Ownership.ReservationKey[] OwnerKeys(GameSession session, Romsg.CommonActivityReq req)
    {
        // Every request reserves the event state for the current opening. Enlisting also reserves
        // the guild and its station, and donating reserves the guild's prep record, so these
        // writes run one at a time.
        var keys = new List<Ownership.ReservationKey> { Ownership.ReservationKey.Entity("prontera_event", Opening().ToString(System.Globalization.CultureInfo.InvariantCulture), "state") };
        if (req.PronteraDefenseGuildDefense != null && session.Role != null && _guilds.ForRole(session.Role.Id) is { } guild)
        {
            keys.Add(Ownership.ReservationKey.Entity("guild", guild.Id.ToString(System.Globalization.CultureInfo.InvariantCulture), "state"));
            keys.Add(Ownership.ReservationKey.Entity("prontera_station", $"{Opening()}/{guild.Id}", "state"));
        }
        if (req.PronteraDefenseDonate != null && session.Role != null && _guilds.ForRole(session.Role.Id) is { } donor)
            keys.Add(Ownership.ReservationKey.Entity("prontera_prep", $"{Opening()}:{donor.Id}", "state"));
        return keys.ToArray();
    }

    public async Task<Romsg.CommonActivityRes> HandleAsync(GameSession session, Romsg.CommonActivityReq req)
    {
        Romsg.CommonActivityRes response = new() { ActivityId = ActivityId, RequestId = req.RequestId };
        // Rejects requests with no role, no progress, no defense state or the wrong activity id
        // before any other check.
        if (session.Role == null || session.Progress == null || session.Defense == null || req.ActivityId != ActivityId) { response.Result = 82; return response; }
        long now = _clock.UtcNow.ToUnixTimeSeconds();
        // The level, function 68 and the time-limit window must all be open. Otherwise the result
        // is 28.
        if (session.Progress.Level < UnlockLevel || !_functions.IsOpen(session, 68) || !_clock.IsOpen(TimeLimitId, _clock.UtcNow)) { response.Result = 28; return response; }
        if (req.PronteraDefenseDonate is { } donation) await DonateAsync(session, donation, response, now);
        else if (req.PronteraDefenseGuildDefense is { } enlist)
        {
            response.PronteraDefenseGuildDefense = new() { Req = enlist.Clone() };
            var guild = _guilds.ForRole(session.Role.Id);
            int round = RoundAt(now);
            // Only a guild member whose Official is 1 may station or unstation, and the map must
            // belong to the current round. This gives 28 for permission and 82 for the map.
            response.Result = guild == null || !guild.Members.TryGetValue(session.Role.Id, out var member) || member.Official != 1 ? 28 : !resultMap(round, enlist.MapId) ? 82 : 0;
            if (response.Result == 0)
            {
                int ok = await _accounts.WriteAsync(new Accounts.Persistence.PronteraDefenseStationPlan(Opening(), guild!.Id, enlist.MapId, enlist.BStation));
                // Stationing is accepted whatever WriteAsync returns. Unstationing fails with 82
                // when the write reports 0.
                response.Result = !enlist.BStation && ok == 0 ? 82 : 0;
                // The in-memory station table changes only after the write, and every ready player
                // is then notified so their map info updates.
                if (response.Result == 0) { if (enlist.BStation) _station[guild.Id] = enlist.MapId; else _station.Remove(guild.Id); await NotifyAllAsync(); }
            }
        }
        else if (req.ActivityCase == Romsg.CommonActivityReq.ActivityOneofCase.None) { response.Result = 0; await NotifyAsync(session); }
        else response.Result = 82;
        return response;
    }

    /// <summary>
    /// True when the round is above 0 and PronteraDefenseRoundConfig has a row joining this round
    /// to this map. Round 0 matches no map.
    /// </summary>
    private bool resultMap(int round, long map) => round > 0 && _data.Table("PronteraDefenseRoundConfig").Values.Any(r => Data.GameData.Int(r, "_iRoundId") == round && Data.GameData.Int(r, "_iMapId") == map);

    public void Tick(GameTime time)
    {
        long now = _clock.UtcNow.ToUnixTimeSeconds();
        // Skips a tick in the same second as the last one, or while the previous advance is still
        // running.
        if (now == _lastSecond || _advancing) return;
        _lastSecond = now; _advancing = true;
        // _advancing is cleared in finally, so an exception in AdvanceAsync does not stop later
        // ticks.
        _loop.PostRuntime(async () => { try { await AdvanceAsync(now); } finally { _advancing = false; } });
    }

    private async Task AdvanceAsync(long now)
    {
        bool roundChanged;
        // Reserves the event key and every city's point key, so damage, restores and kills for
        // this opening do not interleave with spawning.
        using (_loop.Owners == null ? null : await _loop.Owners.EnterAsync("defense/advance",
            [EventKey(), .. Data.Config.PronteraDefenseMapConfig.All(_data).Select(CityKey)]))
        {
            int round = RoundAt(now);
            roundChanged = round != _activeRound;
            if (roundChanged)
            {
                // On a round change, every invader left from the previous round is marked dead,
                // loses its target and is removed from the world before the tracking tables are
                // cleared.
                foreach (var monster in _actors.Values.ToArray()) { monster.Dead = true; monster.Target = null; await _world.RemoveUnitAsync(monster); }
                _actors.Clear(); _restore.Clear(); _spawned.Clear(); _activeRound = round;
                // Starting the damage clock at the current minute means a new round does not erode
                // cities in its first partial minute.
                _lastDamageMinute = now / 60;
            }
            if (round != 0 && RoundWindow(round) is var (start, _))
            {
                await DamageDefensesAsync(now, round);
                foreach (var monster in _data.Table("PronteraDefensePointConfig").Values)
                {
                    int point = (int)Data.GameData.Int(monster, "_iId"); long map = Data.GameData.Int(monster, "_iMapId");
                    // A point row is skipped unless its map is in this round and its first point
                    // id resolves to a map point.
                    if (!resultMap(round, map) || !monster.TryGetProperty("_iPointId", out var points) || points.ValueKind != System.Text.Json.JsonValueKind.Array || points.GetArrayLength() == 0 || _worldData.Map(map)?.Points.TryGetValue((long)(Data.GameData.Number(points[0]) ?? 0), out var at) != true) continue;
                    if (!monster.TryGetProperty("_iRoundMonster", out var waves) || waves.ValueKind != System.Text.Json.JsonValueKind.Array || waves.GetArrayLength() == 0)
                    {
                        // A point without a wave list spawns one invader a round, using
                        // _iDifficulty as the monster-config selector.
                        if (_spawned.Add((round, point, 0))) await SpawnAsync(map, (int)Data.GameData.Int(monster, "_iDifficulty"), at);
                        continue;
                    }
                    int wave = 0;
                    foreach (var entry in waves.EnumerateArray())
                    {
                        // Each wave entry is [offset, selector, count, selector, count, ...]. An
                        // entry that is malformed still advances the wave counter.
                        if (entry.ValueKind != System.Text.Json.JsonValueKind.Array || entry.GetArrayLength() < 3 || Data.GameData.Number(entry[0]) is not { } offset) { wave++; continue; }
                        // A wave spawns once its offset from round start has passed, and only the
                        // first time its (round, point, wave) key is added.
                        if (now < start + (long)offset || !_spawned.Add((round, point, ++wave))) continue;
                        for (int index = 1; index + 1 < entry.GetArrayLength(); index += 2)
                        {
                            int npc = (int)(Data.GameData.Number(entry[index]) ?? 0);
                            int count = (int)(Data.GameData.Number(entry[index + 1]) ?? 0);
                            // Up to 20 units for each pair, laid out in rows of four 1.5 apart.
                            // Unit 5, for example, lands at X + 1.5, Z + 1.5.
                            for (int unit = 0; unit < Math.Clamp(count, 0, 20); unit++)
                            { var offsetAt = at with { X = at.X + unit % 4 * 1.5f, Z = at.Z + unit / 4 * 1.5f }; await SpawnAsync(map, npc, offsetAt); }
                        }
                    }
                }
            }
        }
        // Runs after the reservation scope is released, because settlement enters its own role and
        // settlement keys. A round change then awards the round that just closed.
        if (roundChanged) await RoleFanout.EachAsync(_sessions.All().Where(s => s.Role != null && s.ActivitiesReady), SettleAndNotifyAsync);
    }

    private async Task DamageDefensesAsync(long now, int round)
    {
        // Runs at most once per minute. For example, intensity 3000 gives 30 points of damage, and
        // a city at 20 drops to 0 rather than going negative.
        long minute = now / 60; if (minute == _lastDamageMinute) return;
        long damage = IntensityAt(now) / ErosionDivisor;
        Dictionary<long, long> changed = new();
        foreach (var city in Data.Config.PronteraDefenseMapConfig.All(_data))
        {
            // Only cities that are configured with points and belong to the running round are
            // eroded.
            if (city.MapId <= 0 || city.DefensePoint <= 0 || !resultMap(round, city.MapId)) continue;
            long before = _defensePoints.GetValueOrDefault(city.MapId, city.DefensePoint), after = Math.Max(0, before - damage);
            if (after != before) changed[city.MapId] = after;
        }
        // When every city is already at 0 or the damage is 0, the minute is marked done without a
        // write.
        if (changed.Count == 0) { _lastDamageMinute = minute; return; }
        var tx = _accounts.NewTransaction();
        foreach (var plan in changed) tx.Add(new Accounts.Persistence.PronteraDefensePointPlan(Opening(), plan.Key, plan.Value));
        // In-memory points and the handled minute are updated in the commit callback, so memory
        // follows what was committed.
        await tx.CommitAsync(_accounts, "prontera-defense/damage", _ => { foreach (var item in changed) _defensePoints[item.Key] = item.Value; _lastDamageMinute = minute; });
        await NotifyAllAsync();
    }

    private async Task RestoreAsync(long map,long points)
    {
        // The city's configured maximum, or 0 for an unknown map.
        long maximum = Data.Config.PronteraDefenseMapConfig.All(_data).Where(c => c.MapId == map).Select(c => c.DefensePoint).FirstOrDefault();
        long before = _defensePoints.GetValueOrDefault(map, maximum);
        // Nothing happens for a fallen city (0 points), a full city, an unknown map or a zero
        // reward. Kills can therefore never bring back a city that has fallen.
        if (points <= 0 || maximum <= 0 || before <= 0 || before >= maximum) return;
        // Capped at the maximum, so 90 points plus 25 on a city with a maximum of 100 gives 100.
        long next = Math.Min(maximum, before + points);
        var tx = _accounts.NewTransaction(); tx.Add(new Accounts.Persistence.PronteraDefensePointPlan(Opening(), map, next));
        await tx.CommitAsync(_accounts, "prontera-defense/restore", _ => _defensePoints[map] = next);
        await NotifyAllAsync();
    }

    private async Task SpawnAsync(long map, int selector, Maps.MapPoint point)
    {
        // The selector names a PronteraDefenseMonsterConfig row. Rows without an npc, and npcs
        // without a template, spawn nothing.
        if (Data.Config.PronteraDefenseMonsterConfig.Get(_data, selector) is not { NpcId: > 0 } config || Invader((int)config.NpcId) is not { } template) return;
        if (await _monsters.SpawnSingleAsync(map, template.NpcId, point, 0, 10000, 10000, template, true) is not { } unit) return;
        // Stores the unit for kill checks, together with the points its death restores to the
        // city, or 0 when the difficulty has no row.
        _actors[unit.Uid] = unit; _restore[unit.Uid] = Data.Config.PronteraDefenseDifficultyConfig.Get(_data, config.Difficulty)?.KillPoint ?? 0;
        // The invader marches toward a random point near the heart, leashed to where it spawned.
        // Maps with no heart point get no march.
        if (Heart(map) is { } heart) unit.March = new Maps.MonsterMarch(heart.X, heart.Z, HeartRadius) { LeashX = unit.X, LeashZ = unit.Z };
        // Invaders ignore players who revived within the grace period.
        unit.Ignores = _ignoresRevived;
    }

    private Task OnRevivedAsync(GameSession session)
    {
        // Revive time is recorded in the same millisecond clock that RecentlyRevived compares
        // against.
        if (session.Role is { } role) _revivedAt[role.Id] = MonsterService.NowMs;
        return Task.CompletedTask;
    }

    internal bool RecentlyRevived(GameSession session)
    {
        if (session.Role is not { } role || !_revivedAt.TryGetValue(role.Id, out long at)) return false;
        // True for 10 seconds after a revive.
        if (MonsterService.NowMs - at < ReviveGraceMs) return true;
        // Removes the entry only if it still holds the old time, so a revive recorded meanwhile is
        // kept.
        _revivedAt.TryRemove(new KeyValuePair<long, long>(role.Id, at));
        return false;
    }

    internal IEnumerable<Maps.MonsterUnit> Invaders => _actors.Values;

    private Maps.MonsterTemplate? Invader(int npc)
    {
        if (_invaders.TryGetValue(npc, out var value)) return value;
        if (_monsters.Template(npc) is not { } monster) return null;
        // The first request for an npc copies its template with Aggressive set and caches the
        // copy. An unknown npc returns null and is not cached.
        _invaders[npc] = value = monster with { Aggressive = true };
        return value;
    }

    private Maps.MapPoint? Heart(long map)
    {
        if (_worldData.Map(map) is not { } world || HeartCentre(world) is not { } point) return null;
        // Picks a random direction and a distance up to HeartSpread from the centre. The shifted
        // point then goes through Standable, which can reject it and return null.
        double heading = Random.Shared.NextDouble() * Math.PI * 2, distance = Random.Shared.NextDouble() * HeartSpread;
        point = point with { X = point.X + (float)(Math.Cos(heading) * distance), Z = point.Z + (float)(Math.Sin(heading) * distance) };
        return world.Standable(point, 8);
    }

    internal static Maps.MapPoint? HeartCentre(Maps.MapWorld world)
    {
        var group = world.SceneGroups.FirstOrDefault(group => group.Name == HeartGroup);
        // Ids in the heart group that are missing from the map's points are dropped. With no
        // usable point, the map's Born point is the centre.
        var points = group?.Points.Where(world.Points.ContainsKey).Select(id => world.Points[id]).ToArray() ?? [];
        return points.Length > 0 ? points[Random.Shared.Next(points.Length)] : world.Born;
    }

    private async Task OnKilledAsync(GameSession killer, Maps.MonsterUnit monster)
    {
        // Counts only tracked invaders, killed by a role with loaded state, while the active round
        // is still the clock's current round.
        if (!_actors.ContainsKey(monster.Uid) || killer.Role == null || killer.Defense == null || _activeRound == 0 || RoundAt(_clock.UtcNow.ToUnixTimeSeconds()) != _activeRound) return;
        var role = killer.Role; var state = killer.Defense; var attachment = killer.Attachment; var owner = killer.Owner;
        // The session's identity, state and lifecycle epoch are captured before waiting for
        // reservations.
        long? generation = owner?.LifecycleEpoch;
        using var scope = _loop.Owners == null ? null : await _loop.Owners.EnterAsync("defense/kill contribution", [EventKey(), PointKey(monster.SceneEntry), Ownership.ReservationKey.Entity("prontera_actor", monster.Uid.ToString(System.Globalization.CultureInfo.InvariantCulture), "state"), Ownership.ReservationKey.Role(role.Id)]);
        // After the wait, every captured value is checked again. If the session relogged, changed
        // owner or state, or the round or invader went away, the kill is dropped rather than
        // credited to stale state.
        if (killer.Role != role || killer.Defense != state || killer.Attachment != attachment || killer.Owner != owner || (owner?.LifecycleEpoch ?? generation) != generation || RoundAt(_clock.UtcNow.ToUnixTimeSeconds()) != _activeRound || !_actors.ContainsKey(monster.Uid)) return;
        if (owner != null) scope?.Context.Pin(owner);
        // The kill adds one to season and round contribution and records this map as the round's
        // map, on a copy that becomes live only on commit.
        var next = CopyState(state); next.ContributionPoint++; next.RoundContribution[_activeRound] = next.RoundContribution.GetValueOrDefault(_activeRound) + 1; next.RoundMap[_activeRound] = monster.SceneEntry;
        var tx = _roles.NewTransaction(); tx.RoleBlob(role.Id, "timed_activity", JsonSerializer.SerializeToUtf8Bytes(next));
        // The invader is untracked in the commit callback, so a second kill event for it finds
        // nothing to credit.
        await _roles.CommitAsync(tx, "prontera-defense/kill", _ => { killer.Defense = next; _actors.Remove(monster.Uid); });
        await NotifyAsync(killer);
        // Restore points are taken once per uid, so a city is healed at most once for each
        // invader.
        if (_restore.Remove(monster.Uid, out long restore)) await RestoreAsync(monster.SceneEntry, restore);
    }

    internal Ownership.ReservationKey[] LoginKeys(long roleId)
    {
        // Builds settlement keys from the season stored in the role's blob, so the keys can be
        // known before the session state is loaded.
        var state = _roles.LoadTimedActivity(roleId) is { } value ? JsonSerializer.Deserialize<State>(value) ?? new State() : new State();
        return SettlementKeys(roleId, state.SeasonOpen);
    }

    /// <summary>
    /// One key per round for this season and role, in the form "season/round/role".
    /// </summary>
    private static Ownership.ReservationKey[] SettlementKeys(long roleId, long season) => Enumerable.Range(1, 4).Select(round => Ownership.ReservationKey.Entity("prontera_round_settlement", $"{season}/{round}/{roleId}", "state")).ToArray();

    private async Task SettleClosedOwnedAsync(GameSession session)
    {
        if (session.Role == null || session.Defense == null) return;
        // Runs under the role, its lifecycle and all four settlement keys, so a login and a round
        // change cannot pay a round twice.
        var keys = new[] { Ownership.ReservationKey.Role(session.Role.Id), Ownership.ReservationKey.Lifecycle(session.Role.Id) }.Concat(SettlementKeys(session.Role.Id, session.Defense.SeasonOpen)).ToArray();
        if (_loop.Owners is { } registry) await registry.RunSessionAsync("defense/settle", keys, session, () => SettleClosedAsync(session));
        else await SettleClosedAsync(session);
    }

    private async Task SettleClosedAsync(GameSession session)
    {
        if (session.Role == null || session.Defense == null) return;
        foreach (int round in Enumerable.Range(1, 4))
        {
            // A round is settled only after its window in the stored season has ended, if it has
            // not been settled yet and the role contributed to it. Windows are computed from the
            // stored season, not the current one.
            if (RoundWindowFor(session.Defense.SeasonOpen, round) is not var (_, end) || _clock.UtcNow.ToUnixTimeSeconds() < end || session.Defense.SettledRounds.Contains(round) || session.Defense.RoundContribution.GetValueOrDefault(round) <= 0) continue;
            // Map 10100 picks the main-city award group. Any other map picks the other-city group,
            // and a round with no recorded map counts as 10100.
            long map = session.Defense.RoundMap.GetValueOrDefault(round, 10100);
            // The copy marks the round settled and is committed in the same transaction as the
            // grants. session.Defense changes only when committed is called, so later rounds build
            // on it.
            State next = CopyState(session.Defense!); next.SettledRounds.Add(round);
            string award = map == 10100 ? "PronteraDefenseMainCityDefendAward" : "PronteraDefenseOtherCityDefendAward";
            long group = _data.Table("ActivityConstant").TryGetValue(award, out var value) ? (long)(Data.GameData.Number(value) ?? 0) : 0;
            try
            {
                var plan = _awards.Resolve(session, group, 101);
                // An empty award plan raises an exception, which is logged, and the round stays
                // unsettled so the next settlement tries it again.
                if (plan.Grants.Count == 0) throw new AwardResolutionException($"Prontera round {round} has empty award {group}");
                var applied = await _character.ApplyAwardAsync(session, plan, persist: tx =>
                {
                    tx.RoleBlob(session.Role.Id, "timed_activity", JsonSerializer.SerializeToUtf8Bytes(next));
                    // An event-economy record is added only when some grant has an entry other
                    // than 100 or 101.
                    if (plan.Grants.Any(grant => grant.Entry is not 100 and not 101))
                        tx.WithEventEconomy(Economy.EventEconomy.ForRole(_data, session,
                            "prontera-round", $"prontera/round/{next.SeasonOpen}/{round}/{session.Role.Id}",
                            [], plan.Grants, new { next.SeasonOpen, round, map }));
                }, committed: () => session.Defense = next);
                if (applied) await NotifyAsync(session); else _log.LogWarning("Prontera round {Round} reward transaction failed for {Role} on {Map}", round, session.Role.Id, map);
            }
            catch (AwardResolutionException exception) { _log.LogWarning(exception, "Prontera round {Round} reward {Group} rejected for {Role}", round, group, session.Role.Id); }
        }
        // State from an older season is replaced with a fresh one once each round it contributed
        // to has been settled. A reward that failed keeps the old season, so it can be retried.
        if (session.Defense.SeasonOpen != Opening() && Enumerable.Range(1, 4).All(round => session.Defense.RoundContribution.GetValueOrDefault(round) <= 0 || session.Defense.SettledRounds.Contains(round)))
        {
            State next = new() { SeasonOpen = Opening() };
            var tx = _roles.NewTransaction(); tx.RoleBlob(session.Role.Id, "timed_activity", JsonSerializer.SerializeToUtf8Bytes(next));
            await _roles.CommitAsync(tx, "prontera-defense/new-season", _ => session.Defense = next);
            await NotifyAsync(session);
        }
    }

    private Task NotifyAsync(GameSession s) => Changed?.Invoke(s) ?? Task.CompletedTask;
    private Task NotifyAllAsync() => RoleFanout.EachAsync(_sessions.All().Where(s => s.Role != null && s.ActivitiesReady), NotifyAsync);
    /// <summary>
    /// Deep copy by JSON round-trip, so changes to the copy leave the live state alone until a
    /// commit swaps it in.
    /// </summary>
    private static State CopyState(State source) => JsonSerializer.Deserialize<State>(JsonSerializer.SerializeToUtf8Bytes(source))!;

    /// <summary>
    /// Unix second at which the current time-limit window opens, or 0 when the clock has no window.
    /// </summary>
    private long Opening() => _clock.TryWindow(TimeLimitId, out var window, out _) ? window.ToUnixTimeSeconds() : 0;
    private (long Start, long End)? RoundWindow(int id) => RoundWindowFor(Opening(), id);
    private (long Start, long End)? RoundWindowFor(long open, int id)
    {
        // Null for a missing opening or a round without a two-element _iTime.
        if (open <= 0 || _data.Row("PronteraDefenseIntensityConfig", id) is not { } row || !row.TryGetProperty("_iTime", out var time) || time.ValueKind != System.Text.Json.JsonValueKind.Array || time.GetArrayLength() < 2) return null;
        // Offsets are added to the opening. With opening 1000 and _iTime [3600, 7200], the window
        // is 4600 to 8200, with the end excluded.
        return (open + (long)(Data.GameData.Number(time[0]) ?? 0), open + (long)(Data.GameData.Number(time[1]) ?? 0));
    }
    private int RoundAt(long now)
    {
        // 0 whenever the time-limit window is closed.
        if (!_clock.IsOpen(TimeLimitId, DateTimeOffset.FromUnixTimeSeconds(now))) return 0;
        // First round whose window holds now. FirstOrDefault gives 0 between rounds.
        return Enumerable.Range(1, 4).FirstOrDefault(id => RoundWindow(id) is var (start, end) && start <= now && now < end);
    }
    private long IntensityAt(long now)
    {
        // 0 outside rounds or when the round has no _kIntensity list.
        int round = RoundAt(now); if (round == 0 || RoundWindow(round) is not var (start, _) || _data.Row("PronteraDefenseIntensityConfig", round) is not { } row || !row.TryGetProperty("_kIntensity", out var samples) || samples.ValueKind != System.Text.Json.JsonValueKind.Array) return 0;
        // Samples are [offset, value] pairs. The last one in array order whose offset has passed
        // wins, so [[0,1000],[600,2000]] gives 1000 at 300 s and 2000 at 900 s.
        return samples.EnumerateArray().Where(s => s.ValueKind == System.Text.Json.JsonValueKind.Array && s.GetArrayLength() >= 2 && start + (long)(Data.GameData.Number(s[0]) ?? 0) <= now).Select(s => (long)(Data.GameData.Number(s[1]) ?? 0)).LastOrDefault();
    }

    public (int Round, long Intensity) ProjectionPhase(long now) => (RoundAt(now), IntensityAt(now));

    public long NextProjectionBoundary(long now)
    {
        long next = long.MaxValue;
        // Keeps the earliest instant that is strictly after now.
        void Consider(long at) { if (at > now && at < next) next = at; }
        foreach (int round in Enumerable.Range(1, 4))
        {
            if (RoundWindow(round) is not var (start, end)) continue;
            Consider(start); Consider(end);
            if (_data.Row("PronteraDefenseIntensityConfig", round) is not { } config || !config.TryGetProperty("_kIntensity", out var samples) || samples.ValueKind != System.Text.Json.JsonValueKind.Array) continue;
            foreach (var sample in samples.EnumerateArray())
                if (sample.ValueKind == System.Text.Json.JsonValueKind.Array && sample.GetArrayLength() >= 2 &&
                    start + (long)(Data.GameData.Number(sample[0]) ?? 0L) is var at && at < end) Consider(at);
        }
        // long.MaxValue when no round start, round end or intensity step lies ahead.
        return next;
    }

    private async Task GmAsync(GameSession s, string[] args)
    {
        long now = _clock.UtcNow.ToUnixTimeSeconds();
        string? reply = null;
        using (_loop.Owners == null ? null : await _loop.Owners.EnterAsync("defense/gm", [EventKey()]))
        {
            // A round argument needs a parseable number and an intensity row with at least two
            // time values.
            if (args is ["round", var value] && int.TryParse(value, out var round) && Data.Config.PronteraDefenseIntensityConfig.Get(_data, round) is { Time: { Length: >= 2 } time })
            {
                long offset = time[0];
                // Keeps the current window's length, or uses 1,814,400 seconds (21 days) when
                // there is no valid window.
                long duration = _clock.TryWindow(TimeLimitId, out var open, out var close) && close > open ? (long)(close - open).TotalSeconds : 1814400;
                // Starts the window the round's offset before now, so RoundAt reports that round
                // from this second on.
                long starts = now - offset; _clock.TestWindows[TimeLimitId] = new("Start", starts, starts + duration);
                reply = $"Battle for Prontera test window: round {round} started now (opening {starts}).";
            }
            else if (args is ["end"]) { _clock.TestWindows.TryRemove(TimeLimitId, out _); reply = "Battle for Prontera test window removed; real schedule restored."; }
            else if (args is [] or ["status"]) reply = Status(now);
            else throw new ArgumentException("Use !defense round <1-4> | end | status");
            // After a valid round or end command, in-memory city, station and prep data are
            // dropped and reloaded for the new opening. Resetting _lastSecond and _activeRound
            // makes the next tick advance and treat the round as new.
            if (args is [_, _] or ["end"]) { _defensePoints.Clear(); _station.Clear(); _prepExp.Clear(); LoadWorld(); _lastSecond = -1; _activeRound = -1; }
        }
        // Status is read-only, so only changes are pushed to players.
        if (args is not [] and not ["status"]) await NotifyAllAsync();
        await GmCommands.ReplyAsync(s, reply!);
    }

    private string Status(long now)
    {
        int round = RoundAt(now); StringBuilder text = new(string.Create(System.Globalization.CultureInfo.InvariantCulture, $"Round {round}, intensity {IntensityAt(now)}."));
        foreach (var city in Data.Config.PronteraDefenseMapConfig.All(_data).Where(c => resultMap(round, c.MapId)))
        {
            // Counts live invaders on this city, with those that have reached the heart and those
            // holding a target.
            var invaders = _actors.Values.Where(a => !a.Dead && a.SceneEntry == city.MapId).ToArray();
            text.Append(System.Globalization.CultureInfo.InvariantCulture, $" Map {city.MapId}: defense {_defensePoints.GetValueOrDefault(city.MapId, city.DefensePoint)}/{city.DefensePoint}, {invaders.Length} invaders ({invaders.Count(a=>a.March?.Arrived==true)} at the heart, {invaders.Count(a=>a.Target!=null)} fighting).");
        }
        return text.ToString();
    }

    private Ownership.ReservationKey EventKey() => Ownership.ReservationKey.Entity("prontera_event", Opening().ToString(System.Globalization.CultureInfo.InvariantCulture), "state");
    private Ownership.ReservationKey PointKey(long map) => Ownership.ReservationKey.Entity("prontera_point", string.Create(System.Globalization.CultureInfo.InvariantCulture, $"{Opening()}:{map}"), "state");

    private void LoadWorld()
    {
        // The maps are filled but not cleared first, so GmAsync clears them before it calls this.
        long open = Opening();
        var rows = _accounts.ReadSync(new Accounts.Persistence.PronteraDefenseWorldReadPlan(open));
        foreach (var (map, points) in rows.Points) _defensePoints[map] = points;
        foreach (var (guild, map) in rows.Stations) _station[guild] = map;
        LoadPrep(open);
    }

    internal static (long Level, long Progress) PrepLevel(Data.GameData data, long total)
    {
        // Levels are ordered by id. Each rule's Exp is the donation needed to pass that level.
        var rules = Data.Config.PronteraDefenseGuildPrepConfig.All(data).OrderBy(r => r.Id).ToArray();
        if (rules.Length == 0) return (0, 0);
        long progress = Math.Max(0, total);
        int index = 0;
        // Exp is used up level by level. The last rule, or a rule with Exp 0 or less, stops the
        // climb. With Exp 100 and 200, a total of 250 gives the second rule's id with progress
        // 150.
        while (index + 1 < rules.Length && rules[index].Exp > 0 && progress >= rules[index].Exp)
            progress -= rules[index++].Exp;
        return (rules[index].Id, progress);
    }

    private Romsg.DBPronteraDefenseGuildInfo GuildInfo(long guild)
    {
        long total = _prepExp.GetValueOrDefault(guild); var (level, progress) = PrepLevel(_data, total);
        return new() { GuildId=guild, GuildPrepLv=level, GuildPrepExp=progress, GuildContribution=total };
    }
    private void AddGuildInfo(Romsg.DBPronteraDefenseInfo global)
    {
        // Covers guilds that have stationed or donated, skipping ids whose guild no longer exists.
        foreach (long guild in _station.Keys.Concat(_prepExp.Keys).Distinct())
            if (_guilds.Get(guild) != null) global.GuildInfo[guild] = GuildInfo(guild);
    }

    private void AddOwnGuildInfo(GameSession session, Romsg.DBPronteraDefenseInfo global)
    {
        // Adds the requester's own guild when it is not already listed, so they see its prep level
        // even before it takes part.
        if (session.Role == null || _guilds.ForRole(session.Role.Id) is not { } own || global.GuildInfo.ContainsKey(own.Id)) return;
        global.GuildInfo[own.Id] = GuildInfo(own.Id);
    }

    private async Task DonateAsync(GameSession session, Romsg.PronteraDefenseDonateReq donation, Romsg.CommonActivityRes response, long now)
    {
        response.PronteraDefenseDonate = new() { Req = donation.Clone() };
        long amount = donation.ItemCount; var guild = _guilds.ForRole(session.Role!.Id);
        // Amounts of 0 or less, or above int.MaxValue, are rejected with 82. No guild gives 462,
        // and too few items gives 154.
        if (amount is <= 0 or > int.MaxValue) { response.Result = 82; return; }
        if (guild == null) { response.Result = 462; return; }
        if (_character.CountOf(session, SupplyItem) < amount) { response.Result = 154; return; }
        // checked makes contribution overflow throw instead of wrapping.
        State next = CopyState(session.Defense!); next.ContributionPoint = checked(next.ContributionPoint + amount);
        // Donations outside a round raise season contribution only, not any round's contribution.
        int round = RoundAt(now); if (round > 0) next.RoundContribution[round] = next.RoundContribution.GetValueOrDefault(round) + amount;
        byte[] blob = JsonSerializer.SerializeToUtf8Bytes(next);
        long open = Opening();
        // Removing the items, saving the role state, crediting the guild's prep and writing the
        // economy record all commit together. The Guid keeps each donation's record key unique.
        var items = await _character.ExchangeAsync(session, [(SupplyItem, amount)], [], persist: tx =>
        {
            tx.RoleBlob(session.Role!.Id, "timed_activity", blob);
            tx.Add(new Accounts.Persistence.PronteraDefenseGuildPrepPlan(open, guild.Id, amount));
            tx.WithEventEconomy(Economy.EventEconomy.ForRole(_data, session, "prontera-donate", $"prontera/donate/{open}/{session.Role.Id}/{Guid.NewGuid():N}", [(SupplyItem, amount)], [], new { Count = amount, next.ContributionPoint, GuildId = guild.Id }));
        }, committed: () => session.Defense = next);
        // A null exchange result means nothing was committed, and the request fails with 24.
        response.Result = items == null ? 24 : 0; if (items == null) return;
        await NotifyAsync(session); await AddPrepAsync(guild.Id, amount);
    }
    private void LoadPrep(long open) { foreach (var (guild, total) in _accounts.ReadSync(new Accounts.Persistence.PronteraDefenseGuildPrepReadPlan(open))) _prepExp[guild] = total; }
    private async Task AddPrepAsync(long guild, long amount)
    {
        // The level is read before and after the addition. The in-memory total is raised only
        // after the donation has committed.
        long previous = PrepLevel(_data, _prepExp.GetValueOrDefault(guild)).Level; _prepExp[guild] = checked(_prepExp.GetValueOrDefault(guild) + amount);
        // When the prep level changes, every online member of the guild, ready or not, is given
        // the buff for the new level.
        if (PrepLevel(_data, _prepExp[guild]).Level != previous) await RoleFanout.EachAsync(_sessions.All().Where(s => s.Role != null && GuildOf(s) == guild), ApplyPrepBuffAsync);
        await RoleFanout.EachAsync(_sessions.All().Where(s => s.Role != null && s.ActivitiesReady && GuildOf(s) == guild), NotifyAsync);
    }
    private long GuildOf(GameSession s) => s.Role != null && _guilds.ForRole(s.Role.Id) is { } guild ? guild.Id : 0;
    private async Task ApplyPrepBuffAsync(GameSession s)
    {
        long guild = GuildOf(s);
        // A buff is given only to a living, guilded role standing on a defense city map while the
        // time-limit window is open.
        if (s.Role == null || s.Dead || guild == 0 || !Data.Config.PronteraDefenseMapConfig.All(_data).Any(c => c.MapId == s.SceneEntry) || !_clock.TryWindow(TimeLimitId, out _, out var end) || !_clock.IsOpen(TimeLimitId, _clock.UtcNow)) return;
        long level = PrepLevel(_data, _prepExp.GetValueOrDefault(guild)).Level;
        if (Data.Config.PronteraDefenseGuildPrepConfig.Get(_data, level) is not { BuffId: > 0 } prep) return;
        // Ticks divided by 10,000 give the milliseconds left in the window, so 2 hours left gives
        // 7,200,000. The result is clamped to at least 1,000.
        long duration = (end - _clock.UtcNow).Ticks / ReviveGraceMs;
        await _buffs.AddAsync(s, (int)prep.BuffId, (int)Math.Clamp(duration, 1000, int.MaxValue), s.Role.Id);
    }

    private Ownership.ReservationKey CityKey(Data.Config.PronteraDefenseMapConfig city) => PointKey(city.MapId);
    /// <summary>
    /// Settlement runs first so the pushed state already includes any award or season reset.
    /// </summary>
    private async Task SettleAndNotifyAsync(GameSession s) { await SettleClosedOwnedAsync(s); await NotifyAsync(s); }
}
