/*
 * Runs a player or party from a dungeon entry request to a started instance. EnterAsync and
 * Admission check the requester and every online roster member. A single member begins at once; a
 * party shares a Preparation in _pending that each member confirms through ConfirmAsync, and a
 * timer cancels it if it stays open. BeginAsync creates the room and the Attempt, records a
 * starting inventory and stats entry per member, and transfers each member. The run starts only
 * after the transfers finish and every active member's scene has loaded. The constructor hooks
 * this service into combat, scene, team and character events, so combat damage and healing build
 * up the per-role statistics of whichever attempt is active.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

/// <summary>
/// Dungeon instances: entry through EnterDungeonReq, team preparation and
/// confirmation, instance creation, combat statistics, and the
/// DungeonBaseInfoNotify snapshot.
/// </summary>
public sealed partial class DungeonService
{
    public List<Func<GameSession, int, bool, Task>> Completed { get; } = [];

    public List<Func<GameSession, long, IReadOnlyCollection<GameSession>, Task>> MultiBossCleared { get; } = [];

    /// <summary>Subscribers told of each member's run progress: the session,
    /// the entrance, the instance and the current step.</summary>
    public List<Action<GameSession, long, long, int>> RunTracked { get; } = [];

    /// <summary>
    /// Every member of an open team preparation maps to the same Preparation object; an entry here
    /// is what Preparing and ConfirmAsync look up for a member.
    /// </summary>
    private readonly Dictionary<GameSession, Preparation> _pending = new();
    private readonly HashSet<GameSession> _rolling = new();
    private readonly ConcurrentDictionary<long, (Attempt Attempt, TrialUnit Unit)> _trialMonsters = new();
    private long _sceneActorBuffGuid = 1L << 56;

    /// <summary>
    /// Stores the dependencies, registers two GM commands, and adds handlers to other services'
    /// hook lists and delegate properties, so these methods run for every session those services
    /// handle.
    /// </summary>
    public DungeonService(GameData data, DungeonCatalog catalog, RoleStore roles, OwnerRegistry owners,
        DungeonObligationStore obligations, CharacterService character, FunctionService functions,
        SeasonService seasons, InstanceService instances, TeamService teams, SessionRegistry sessions,
        RewardService rewards, AuctionService auctions, GuildStore guilds, MonsterService monsters,
        CombatService combat, SceneService scene, BuffService buffs, GameLoop loop, TimeProvider clock,
        ILogger<DungeonService> log, World world, GmCommands gm, AccountStore accounts, AwardService awards,
        IOptions<ServerOptions> options, PraiseService praise, WorldInteractionService vehicles, TestingSwitches testing)
    {
        _accounts = accounts;
        _awards = awards;
        _options = options.Value;
        _praise = praise;
        _testing = testing;
        gm.Register("firstclear", "<bossId> [daysAgo] | <bossId> clear (Realm of the Gods test aid: the server's first clear of a boss, which unlocks its hall of fame entry and Sacred Blessing)",
            FirstClearGmAsync);
        _data = data; _catalog = catalog; _roles = roles; _owners = owners; _obligations = obligations;
        _character = character; _functions = functions; _seasons = seasons; _instances = instances; _teams = teams;
        _sessions = sessions; _rewards = rewards; _auctions = auctions; _guilds = guilds;
        _monsters = monsters; _loop = loop; _clock = clock; _log = log; _combat = combat;
        _buffs = buffs; _scenes = scene; _world = world; _vehicles = vehicles;
        // Walking while riding is allowed when the player is seated on a scene actor or is
        // sliding.
        scene.WalkOnRide = s => vehicles.IsSeatedOnSceneActor(s) || Sliding(s);
        vehicles.ExitHeld = RideHolds;
        // FiresCannon is registered both as a granted-skill check and as the seat-aiming delegate.
        combat.GrantedSkill.Add(FiresCannon);
        combat.AimsFromSeat = FiresCannon;
        gm.Register("actors", "[npcId | walk <x> <z> | use] (scripted scene test aid: the step's scene actors, jump beside one, arrive at x z as a walk would, or complete the step server-side)",
            ActorsGmAsync);
        WireRaidTrials(combat, gm);
        teams.MultiDungeonInfo = TeamDungeonInfo;
        // The same BondDamage adjusts outgoing damage (last argument false) and incoming damage
        // (true).
        combat.DamageAdjusters.Add((s, m, _, _, damage) => BondDamage(s, m, damage, false));
        // The incoming adjuster list takes tasks, so the synchronous result is wrapped with
        // Task.FromResult.
        combat.IncomingDamageAdjusters.Add((m, s, _, damage) => Task.FromResult(BondDamage(s, m, damage, true)));
        scene.Loaded.Add(LoadedAsync);
        scene.Leaving.Add(AbandonAsync);
        scene.Leaving.Add(StopSlideAsync);
        combat.Killed.Add(KilledAsync);
        // Inserting at index 0 places FreezeTerminalKillAsync ahead of every BeforeKilled handler
        // already in the list when this constructor runs.
        combat.BeforeKilled.Insert(0, FreezeTerminalKillAsync);
        combat.PlayerDied.Add(PlayerDiedAsync);
        combat.ReviveInfoOwners.Add(s => Active(s) != null);
        // Damage dealt and taken count only when the monster belongs to the attempt's own room;
        // healing has no monster, so any heal during an active attempt counts.
        combat.Dealt.Add((s, m, n) =>
        {
            Attempt a = Active(s);
            if (a != null && m.InstanceId == a.Room.Id)
                a.Stats[s.Role.Id].TotalDamage += n;
        });
        combat.Taken.Add((m, s, n, _) =>
        {
            Attempt a = Active(s);
            if (a != null && m.InstanceId == a.Room.Id)
                a.Stats[s.Role.Id].TotalBeDamage += n;
        });
        combat.Healed.Add((s, n) =>
        {
            Attempt a = Active(s);
            if (a != null)
                a.Stats[s.Role.Id].TotalCure += n;
        });
        character.ProgressHandlers.Add(SyncLockedAsync);
    }

    /// <summary>A player's live run, if she is still in it: started,
    /// unsettled, its room open, and her scene loaded.</summary>
    private static Attempt? Active(GameSession s)
    {
        // The attempt is not active when it is missing, not yet started, settled, its room closed,
        // the player in another instance, or still loading. Counters therefore skip anything that
        // happens during a scene transfer.
        Attempt? a = s.DungeonAttempt;
        return a == null || !a.Started || a.Settled || a.Room.Closed || s.InstanceId != a.Room.Id || s.SceneLoading
            ? null : a;
    }

    /// <summary>
    /// The room's active members that are still bound to this exact attempt, inside its instance,
    /// and have a role.
    /// </summary>
    private static GameSession[] Present(Attempt a) =>
        a.Room.ActiveMembers.Select(m => m.Session).Where(
            s => ReferenceEquals(s.DungeonAttempt, a) && s.InstanceId == a.Room.Id && s.Role != null).ToArray();

    private static Dictionary<int, long> Inventory(GameSession s)
    {
        // Stacks of the same entry are summed as long. For example, stacks of 99 and 1 for one
        // entry give 100.
        Dictionary<int, long> counts = s.Items.GroupBy(i => i.Entry).ToDictionary(g => g.Key, g => g.Sum(i => (long)i.Stack));
        // A currency amount replaces any item count that has the same id.
        foreach ((int id, long n) in s.Progress.Currency)
            counts[id] = n;
        return counts;
    }

    /// <summary>Admission error codes: an unmet gate, and an instance
    /// already held.</summary>
    const int DungeonGate = 28, Busy = 7107;

    /// <summary>
    /// Returns 0 when the player may enter, otherwise the code of the first failed check, in the
    /// order below. With continuation, a player already in an instance passes only if her current
    /// attempt is settled.
    /// </summary>
    private int Admission(GameSession s, DungeonCatalog.Plan plan, bool continuation = false)
    {
        // A session without role, dungeon or progress data is rejected with 82 before any other
        // check.
        if (s.Role == null || s.Dungeons == null || s.Progress == null)
            return 82;
        SeasonState? season = s.SeasonState;
        // The player's season state must match both the current season id and the current play
        // book.
        if (season == null || season.SeasonId != _seasons.SeasonId || season.PlayBookId != _seasons.PlayBook)
            return DungeonGate;
        if (s.SceneLoading)
            return ErrorCodes.SwitchingScenes;
        if (s.Dead)
            return DungeonGate;
        // For example, a player in an instance with an unsettled attempt gets Busy even when
        // continuation is true.
        if (s.InstanceId != 0 && (!continuation || s.DungeonAttempt is not { Settled: true }))
            return Busy;
        // Both condition ids come from the plan config; the first key is read with the spelling it
        // has in the data.
        if (!_functions.ConditionMet(s, GameData.Int(plan.Config, "_iDungoenLockCondition")) ||
            !_functions.ConditionMet(s, GameData.Int(plan.Config, "_iDungeonConditionConfig")))
        {
            return DungeonGate;
        }
        // Entrances of gameplay type 24 must also pass JourneyCanEnter for the scene entry, or the
        // player gets 105.
        if (GameData.Int(plan.Config, "_iGamePlayType") == 24 && !JourneyCanEnter(s, plan.SceneEntry))
            return 105;
        if (plan.Multi is { } achievements)
        {
            // Config type 10 checks function 61 to be open; any other type checks 62.
            int locker = GameData.Int(achievements, "_iDungeonType") == 10 ? 61 : 62;
            // A multi entrance also needs the play book to fit and the achievement requirements to
            // be met. The plan must have a boss whose requirements are met too, so a multi plan
            // without a boss is rejected.
            if (!TowerService.FitsPlayBook(achievements, _seasons.PlayBook) || !_functions.IsOpen(s, locker) ||
                !Meets(s, achievements) || plan.Boss is not { } boss || !Meets(s, boss))
            {
                return DungeonGate;
            }
        }
        return 0;
    }

    /// <summary>The scene entry request. A solo entrance creates the
    /// instance at once; one with a member range asks every member first.
    /// A limit of one enters alone even for a party leader, which is how
    /// the client plays a combat room on its own.</summary>
    public async Task EnterAsync(GameSession s, EnterDungeonReq req, bool alone = false)
    {
        // Pending deliveries are handled before any check or response.
        await DeliverPendingAsync(s);
        // A guild member only ever plays her guild's own entrance, which is
        // not in the scene's combat-dungeon table (DungeonCatalog), so
        // Resolve returns nothing and rejects. Intercepted first.
        if (GuildChallengeEnter != null && await GuildChallengeEnter(s, req))
            return;
        DungeonCatalog.Plan? plan = _catalog.Resolve(req);
        // When no plan resolves, error is non-zero, so none of the later plan! dereferences run.
        int error = plan != null ? Admission(s, plan, true) : ErrorCodes.DungeonDataMissing;
        if (error == 0 && Preparing(s))
            error = ErrorCodes.DungeonPreparing;
        (long teamId, long leaderId) membership = s.Role != null ? _teams.TeamOf(s.Role.Id) : (0L, 0L);
        // The roster is empty without a role. It is only the requester when entering alone or when
        // the plan allows one player; otherwise it is the member list the team service returns.
        long[] roster = s.Role == null ? [] : alone || plan?.MaxPlayers == 1
            ? [s.Role.Id] : _teams.MembersOf(s.Role.Id).ToArray();
        // An online lookup keyed by role id; ToDictionary throws if two sessions share a role id.
        Dictionary<long, GameSession> online = _sessions.All().Where(e => e.Role != null)
            .ToDictionary(i => i.Role!.Id);
        // Only online roster members are kept, so a length mismatch further down means someone is
        // offline.
        GameSession[] members = roster.Where(online.ContainsKey).Select(id => online[id]).ToArray();
        // With more than one roster member, only the team leader may start the entry.
        if (error == 0 && roster.Length > 1 && membership.leaderId != s.Role!.Id)
            error = ErrorCodes.NoPermission;
        // A multi-player entrance needs its minimum roster; a player set to
        // match alone may enter a multi-player entrance by herself.
        if (error == 0 && roster.Length < plan!.MinPlayers &&
            (roster.Length != 1 || !s.DungeonSoloMatch || plan.Multi == null))
        {
            // For example, with MinPlayers 2 a lone player who chose solo matching may enter a
            // multi entrance, but not an entrance without Multi data.
            error = ErrorCodes.DungeonTeamSize;
        }
        if (error == 0 && roster.Length > plan!.MaxPlayers)
            error = ErrorCodes.PartyFull;
        if (error == 0)
        {
            if (members.Length != roster.Length)
                error = ErrorCodes.PlayerOffline;
        }
        if (error == 0)
        {
            foreach (GameSession m in members)
            {
                // Each member is checked for an open preparation and for admission; the loop stops
                // at the first failure.
                error = Preparing(m) ? ErrorCodes.DungeonPreparing : Admission(m, plan!, true);
                if (error != 0)
                    break;
                // A member in the requester's own instance is accepted; any other instance makes
                // the entry Busy.
                if (m.InstanceId != 0 && m.InstanceId != s.InstanceId)
                {
                    error = Busy;
                    break;
                }
            }
        }
        MultiDungeonInitData? inbound = req.InitData?.MultiDungeonInitData;
        // Fields of the client's init data are compared only when non-zero: the team id must match
        // the team and the dungeon id must match the current instance.
        if (error == 0 && inbound != null &&
            ((inbound.TeamID != 0 && inbound.TeamID != membership.teamId) ||
             (inbound.DungeonId != 0 && inbound.DungeonId != s.InstanceId)))
        {
            error = 82;
        }

        // The response is always sent, even on error, before anything begins.
        await s.SendGameAsync(Enter, new EnterDungeonRsp { Result = error });
        if (error != 0)
            return;
        if (members.Length == 1)
        {
            // A single present member begins at once; entering alone uses team id 0.
            await BeginAsync(plan!, members, s.Role!.Id, alone ? 0L : membership.teamId);
            return;
        }
        Preparation preparation = new()
        {
            Plan = plan!, Members = members, Leader = s, TeamId = membership.teamId
        };
        // The leader counts as ready from the start, so only the other members need to confirm.
        preparation.Ready.Add(s);
        foreach (GameSession m in members)
            _pending[m] = preparation;
        await BroadcastReadyAsync(preparation);
        // The wait time comes from GetInPositionMaxTime and falls back to 30 seconds when the
        // value is missing or not numeric; a value like 45.7 is cut to 45.
        int seconds = _data.Table("PublicParamConfig").TryGetValue("GetInPositionMaxTime", out JsonElement value)
            ? (int)(GameData.Number(value) ?? 30) : 30;
        // When the timer fires it cancels with 82 only if the preparation is still open; a
        // confirmation or an earlier cancel closes it first.
        _loop.ScheduleLegacy(TimeSpan.FromSeconds(seconds), () =>
            preparation.Closed ? Task.CompletedTask : CancelAsync(preparation, 82), "EnterAsync");
    }

    internal async Task<int> AdmitValhallaAsync(GameSession s, DungeonCatalog.Plan plan)
    {
        await DeliverPendingAsync(s);
        // Valhalla admission does not pass continuation, so being in any instance makes the entry
        // Busy.
        int error = Admission(s, plan);
        return error == 0 && Preparing(s) ? ErrorCodes.DungeonPreparing : error;
    }

    internal Task BeginValhallaAsync(GameSession s, DungeonCatalog.Plan plan)
    {
        return BeginAsync(plan, [s], s.Role!.Id, 0L);
    }

    /// <summary>
    /// A record counts only if it has passed and its key starts with ValhallaPrefix; the rest of
    /// the key is parsed as a long id, and long.Parse throws if that part is not numeric.
    /// </summary>
    internal static IEnumerable<long> ValhallaCleared(DungeonService.State? state) => state == null
        ? Array.Empty<long>()
        : state.Records.Where(r => r.Value.Passed && r.Key.StartsWith(ValhallaPrefix, StringComparison.Ordinal))
            .Select(r => long.Parse(r.Key.AsSpan(ValhallaPrefix.Length), System.Globalization.CultureInfo.InvariantCulture));

    private Task BroadcastReadyAsync(Preparation p, bool cancel = false, int error = 0, long role = 0)
    {
        // The init data uses instance id 0 because no room exists while the party prepares.
        TeamEnterReadyQueueNotify notify = new()
        {
            DungeonId = p.Plan.SceneEntry,
            DungeonInitData = p.Plan.Init(p.TeamId, 0),
            Cancel = cancel,
            CancelErrorCode = error,
            CancelRoleId = role
        };
        // The ready queue maps each member's role id to whether she has confirmed.
        foreach (GameSession m in p.Members)
            if (m.Role != null)
                notify.ReadyQueue[m.Role.Id] = p.Ready.Contains(m);
        return Task.WhenAll(p.Members.Where(s => s.Role != null).Select(s => SendQuietAsync(s, ReadyQueue, notify)));
    }

    private async Task CancelAsync(Preparation p, int error, long role = 0)
    {
        // Closed makes a repeated cancel do nothing.
        if (p.Closed)
            return;
        p.Closed = true;
        // Only entries still pointing at this preparation are removed, so a member already mapped
        // to a newer one keeps it.
        foreach (GameSession m in p.Members)
            if (ReferenceEquals(_pending.GetValueOrDefault(m), p))
                _pending.Remove(m);
        await BroadcastReadyAsync(p, true, error, role);
    }

    /// <summary>ConfirmTeamDungeon: the confirming member gets a response,
    /// and any member's refusal or failed admission cancels the shared
    /// preparation. Once everyone is ready the instance begins.</summary>
    public async Task ConfirmAsync(GameSession s, ConfirmTeamDungeonReq req)
    {
        Preparation? p = _pending.GetValueOrDefault(s);
        // A missing or closed preparation gives 82; otherwise admission is checked again for the
        // confirming member.
        int error = p == null || p.Closed ? 82 : Admission(s, p.Plan, true);
        if (error == 0 && p is not null)
        {
            (long teamId, long leaderId) = _teams.TeamOf(p.Leader.Role!.Id);
            // The team id, the leader and the sorted member role ids must still match the
            // preparation; members without a role compare as 0. Any change gives MemberLeft.
            if (teamId != p.TeamId || leaderId != p.Leader.Role.Id ||
                !_teams.MembersOf(p.Leader.Role.Id).Order().SequenceEqual(p.Members.Select(m => m.Role?.Id ?? 0).Order()))
            {
                error = ErrorCodes.MemberLeft;
            }
        }
        await s.SendGameAsync(Confirm, new ConfirmTeamDungeonRsp
        {
            Result = error
        });
        // The response has already been sent; without an open preparation there is nothing more to
        // do.
        if (p == null || p.Closed)
            return;
        if (error != 0 || !req.IsAgree)
        {
            // A refusal with no error cancels with DungeonDeclined, and the confirming member is
            // named as the cause.
            await CancelAsync(p, error != 0 ? error : ErrorCodes.DungeonDeclined, s.Role!.Id);
            return;
        }
        p.Ready.Add(s);
        await BroadcastReadyAsync(p);
        // The run begins only when the ready count equals the member count.
        if (p.Ready.Count != p.Members.Length)
            return;
        foreach (GameSession m in p.Members)
        {
            // Every member is checked again for being online and admitted; the first failure
            // cancels the preparation and names that member.
            error = _sessions.Contains(m) ? Admission(m, p.Plan, true) : ErrorCodes.PlayerOffline;
            if (error != 0)
            {
                await CancelAsync(p, error, m.Role?.Id ?? 0);
                return;
            }
        }
        // Closed is set before BeginAsync, so the scheduled timeout does nothing afterwards.
        p.Closed = true;
        foreach (GameSession m in p.Members)
            _pending.Remove(m);
        await BeginAsync(p.Plan, p.Members, p.Leader.Role!.Id, p.TeamId);
    }

    /// <summary>TeamConfirmRemindersReq: the leader of an open preparation
    /// nudges one member who has not yet confirmed.</summary>
    public async Task RemindAsync(GameSession s, TeamConfirmRemindersReq req)
    {
        Preparation? p = _pending.GetValueOrDefault(s);
        GameSession? target = p?.Members.FirstOrDefault(m => m.Role?.Id == req.RemindersGuid);
        // The code is 0 only when the sender leads an open preparation, names herself as the
        // player, and targets another member who is in it and not yet ready.
        int code = p is { Closed: false } && ReferenceEquals(p.Leader, s) &&
            target != null && !p.Ready.Contains(target) && req.PlayerId == s.Role?.Id && req.RemindersGuid != s.Role?.Id
                ? 0 : ErrorCodes.NoPermission;
        await s.SendGameAsync(ConfirmReminder, new TeamConfirmRemindersResp { Result = code });
        // The reminded member is told the leader's role id.
        if (code == 0)
            await SendQuietAsync(target!, ConfirmReminderNotify, new TeamConfirmRemindersNotify { MemberGuid = s.Role!.Id });
    }

    private async Task BeginAsync(DungeonCatalog.Plan plan, GameSession[] members, long leader, long team, bool matched = false)
    {
        // An entrance flagged with a roll table is a random loadout, not
        // a first-come scene: poll the votes first.
        if (IsRandom(plan))
        {
            // Random entrances go to the roll vote instead of creating a room here.
            await RollAsync(members, leader, team, matched, plan);
            return;
        }
        InstanceService.Room room = _instances.Create(plan.SceneEntry, members);
        _praise.Remember(room.Id, plan.SceneEntry, members.Select(m => m.Role!.Id));
        foreach (GameSession m in members)
            await SendQuietAsync(m, CreateResult, new CreateDungeonResultNotify());
        // The blessing detail is filled in only when the plan has a boss and Blessing returns a
        // value for it.
        Attempt attempt = new()
        {
            Room = room, Plan = plan, Leader = leader, TeamId = team,
            PlayBook = _seasons.PlayBook, SeasonId = _seasons.SeasonId, Matched = matched,
            Blessing = plan.Boss is { } boss ? Blessing(boss)?.Detail : null
        };
        foreach (GameSession m in members)
        {
            attempt.Stats[m.Role!.Id] = new()
            {
                BaseInfo = new()
                {
                    Id = m.Role.Id, Name = m.Role.Name, Job = m.Progress.Career, Area = 1, TeamId = team,
                    RewardData = new() { PlayerLevel = m.Progress.Level, Job = m.Progress.Career }
                }
            };
            // Each member's inventory is recorded before any transfer.
            attempt.StartingItems[m] = Inventory(m);
        }
        foreach (GameSession member in members)
        {
            try
            {
                // A member who still carries an earlier attempt is first sent a reset notice.
                if (member.DungeonAttempt != null)
                    await member.SendGameAsync(Reset, new DungeonResetNtf());
                // The transfer passes 5 when there are several members and 3 for a single member.
                bool ready = await _instances.EnterAsync(room, member,
                    members.Length > 1 ? 5 : 3);
                // Only a member whose transfer succeeds is bound to the attempt; otherwise she is
                // abandoned from the room.
                if (ready)
                {
                    member.DungeonAttempt = attempt;
                    await SendQuietAsync(member, EnterSceneResult, new ToSceneEnterDungeonResult
                    {
                        SceneId = plan.SceneEntry, DungeonId = room.Id
                    });
                }
                else
                    await _instances.AbandonAsync(room, member);
            }
            catch (Exception e)
            {
                // A failed transfer is logged and abandoned like an unready one, and the loop goes
                // on with the next member.
                _log.LogWarning(e, "Dungeon transfer failed for {Role}, instance {Instance}",
                    member.Role?.Id, room.Id);
                await _instances.AbandonAsync(room, member);
            }
        }
        // Entering stays true until every transfer is done, so LoadedAsync cannot start the run
        // partway through the transfers.
        attempt.Entering = false;
        if (ReadyToStart(attempt))
            await StartAsync(attempt);
        // The timeout is scheduled for 60 seconds after the transfers, whether or not the run has
        // started.
        _loop.ScheduleLegacy(TimeSpan.FromSeconds(60), () => Timeout(attempt), "BeginAsync");
    }

    /// <summary>A member's world load finished. The rooms that wait for
    /// everyone to be inside start once the party is complete.</summary>
    private async Task LoadedAsync(GameSession s)
    {
        Attempt? attempt = s.DungeonAttempt;
        // Loads that belong to another instance or to a closed room are ignored.
        if (attempt == null || s.InstanceId != attempt.Room.Id || attempt.Room.Closed)
            return;
        // A repeated load of a member already in the Loaded set is ignored, so the setup below
        // runs once per member.
        if (!attempt.Loaded.Add(s))
            return;
        // The newly loaded member gets the full snapshot and revive info; the roster and bonds are
        // refreshed for everyone.
        await s.SendGameAsync(BaseInfo, Snapshot(attempt));
        TrackRun(attempt, [s], TrackerStep(attempt));
        await SendReviveInfoAsync(s, attempt);
        await SendRosterAsync(attempt);
        await RefreshBondsAsync(attempt);
        if (ReadyToStart(attempt))
            await StartAsync(attempt);
    }

    /// <summary>The step reported to run trackers: the current wave, one
    /// below <c>int.MaxValue</c> while a guild challenge runs, and
    /// <c>int.MaxValue</c> once settled.</summary>
    private static int TrackerStep(Attempt a) => a.Settled ? int.MaxValue
        : a.GuildChallenge == null ? a.Wave : int.MaxValue - 1;

    /// <summary>Every member's own bookkeeping (Milestones, obligations,
    /// the survival package): settlement, closure and abandon each call
    /// with a different roster.</summary>
    internal void TrackRun(Attempt a, IEnumerable<GameSession> members, int step)
    {
        // Every subscriber is called once for every member given.
        foreach (GameSession member in members)
            foreach (Action<GameSession, long, long, int> tracked in RunTracked)
                tracked(member, a.Plan.SceneEntry, a.Room.Id, step);
    }

    /// <summary>
    /// A run never starts here while guild challenge data is present or when the room has no active
    /// members.
    /// </summary>
    private static bool ReadyToStart(Attempt a) => !a.Entering && !a.Started && !a.Settled &&
        a.GuildChallenge == null && a.Room.ActiveMembers.Count > 0 &&
        a.Room.ActiveMembers.All(m => a.Loaded.Contains(m.Session));

    private DungeonBaseInfoNotify Snapshot(Attempt a)
    {
        // Init data carries the team and the real room id, and is flagged as matched for matched
        // runs.
        DungeonInitData init = a.Plan.Init(a.TeamId, a.Room.Id);
        if (a.Matched && init.MultiDungeonInitData != null)
            init.MultiDungeonInitData.IsMatch = true;
        // Stage is the wave plus one, so wave 0 shows as stage 1. Map state is 2 once settled, 1
        // once started and 0 before, and the end times are StartMs plus the plan duration only
        // after the start.
        DungeonBaseInfoNotify notify = new()
        {
            DungeonEntry = a.Plan.SceneEntry,
            DungeonId = a.Room.Id,
            Stage = a.Wave + 1,
            Level = 1,
            InitData = init,
            ChangeType = DungeonBaseInfoNotify.Types.eChangeType.All,
            Vars = { PlayerList(a) },
            StageModuleData = new()
            {
                MapState = a.Settled ? 2 : a.Started ? 1 : 0,
                Stage = a.Wave + 1,
                MapStateStartTime = a.StartMs,
                StageStartTime = a.StartMs,
                MapStateEndTime = a.Started ? a.StartMs + a.Plan.DurationMs : 0,
                StageEndTime = a.Started ? a.StartMs + a.Plan.DurationMs : 0,
                NextStageStartTime = 0,
                NextStageEndTime = 0
            }
        };
        if (QuestList(a) is { } quests)
            notify.Vars.Add(quests);
        if (GoalParams(a) is { } kills)
            notify.Vars.Add(kills);
        if (a.GuildChallenge is { } guild)
        {
            notify.Vars.Add(guild.Vars());
            notify.Level = guild.Difficulty;
            // A guild challenge replaces the stage with the same 0, 1 or 2 value as the map state,
            // and takes its end time from guild.End in seconds times 1000.
            notify.Stage = notify.StageModuleData.Stage = a.Settled ? 2 : a.Started ? 1 : 0;
            notify.StageModuleData.MapStateEndTime = guild.End * 1000L;
        }
        if (a.Dracula is { } dracula)
            notify.Vars.Add(dracula.Vars());
        if (FunctionButtons(a) is { } buttons)
            notify.Vars.Add(buttons);
        if (GuideWays(a) is { } guides)
            notify.Vars.Add(guides);
        if (Resurrections(a) is { } revives)
            notify.Vars.Add(revives);
        // While a raid prepares, the map state is waiting and counts down
        // to the end of the preparation.
        if (a.Preparing)
        {
            notify.StageModuleData.MapState = 0;
            // This override comes last, so it wins over the earlier values; for example, with 30
            // preparation seconds the end is StartMs plus 30000.
            notify.StageModuleData.MapStateEndTime = a.StartMs + _options.RaidPreparationSeconds * 1000L;
            notify.StageModuleData.StageEndTime = notify.StageModuleData.MapStateEndTime;
        }
        return notify;
    }
}
