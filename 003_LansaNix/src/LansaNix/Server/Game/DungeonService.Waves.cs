/*
 * Runs a story-dungeon attempt wave by wave. It starts the fight, with a preparation delay for
 * some raid scenes, spawns each wave's monsters and counts kills. When a wave is cleared it moves
 * to the next wave, and it settles the attempt as a win after the last wave or as a loss when time
 * runs out or everyone is defeated. Deaths and revives are tracked against a per-member or shared
 * party budget read from the dungeon and boss config, and leader commands, leaving and abandoning
 * are handled here too. The shared Attempt object carries all state, and its Spawning, Advancing,
 * Preparing and Precounted flags gate AdvanceAsync so a wave ends only when it is really cleared.
 * Clients follow progress through dungeon vars broadcast to members who have finished loading.
 */
using System.Buffers;
using System.Security.Cryptography;
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using MessagePack;
using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;
using LansaNix.Server.Net;
using Role = LansaNix.Server.Accounts.Role;

namespace LansaNix.Server.Game;

/// <summary>Story-dungeon instances.</summary>
public sealed partial class DungeonService
{
    /// <summary>
    /// Var 145 lists the role ids of the present members, in the order Present returns them.
    /// </summary>
    private static Romsg.DungeonVar PlayerList(Attempt a) => new()
    {
        VarId = 145,
        Vi64 = { Present(a).Select(s => s.Role.Id) },
    };

    /// <summary>
    /// Returns null past the last wave or when the current wave has no quest. Otherwise it lists
    /// every quest id configured for this dungeon up to and including the current one, without
    /// duplicates and in ascending order; for example, current quest 3 with config rows 1, 2, 2, 3,
    /// 4 gives [1, 2, 3].
    /// </summary>
    private Romsg.DungeonVar? QuestList(Attempt a)
    {
        if (a.Wave >= a.Plan.Waves.Count || a.Plan.Waves[a.Wave].Quest <= 0) return null;
        var current = a.Plan.Waves[a.Wave].Quest;
        return new()
        {
            VarId = 10001,
            Vi64 = { _data.Table("DungeonQuestConfig").Values
                .Where(q => GameData.Int(q, "_iDungeonID") == a.Plan.SceneEntry &&
                    GameData.Int(q, "_iQuestID") <= current)
                .Select(q => GameData.Int(q, "_iQuestID")).Distinct().Order() },
        };
    }

    /// <summary>
    /// Var 10003 is a [progress, target] pair, sent only for quest waves. A spawn-less wave driven
    /// by a scripted step reports the step: All-steps count seen entries against the Complete list,
    /// and other steps report goal progress, or the full target once GoalFullWave points at this
    /// wave.
    /// </summary>
    private static Romsg.DungeonVar? GoalParams(Attempt a)
    {
        if (a.Wave >= a.Plan.Waves.Count || a.Plan.Waves[a.Wave].Quest <= 0) return null;
        var total = a.Plan.Waves[a.Wave].Spawns.Count;
        var value = new Romsg.DungeonVar { VarId = 10003 };
        var step = Step(a);
        if (step is not null && total == 0)
        {
            var dying = a.GoalFullWave == a.Wave;
            value.Vi64.Add(step.All
                ? ([a.StepSeen.Count, step.Complete.Count])
                : ([dying ? step.Goal.Target : step.Goal.Progress, step.Goal.Target]));
            return value;
        }
        // Kills since this wave began, taken from the attempt-wide Killed set. For example, 12
        // killed with WaveBase 8 and 5 spawns gives [4, 5], and the clamp keeps the result within
        // 0..total.
        var killed = Math.Clamp(a.Killed.Count - a.WaveBase, 0, total);
        value.Vi64.Add([killed, total]);
        return value;
    }

    /// <summary>
    /// Failures are logged and swallowed, so one member's broken connection cannot fault a
    /// broadcast to the others.
    /// </summary>
    private async Task SendQuietAsync(GameSession s, uint id, IMessage msg)
    {
        try { await s.SendGameAsync(id, msg); }
        catch (Exception ex) { _log.LogWarning(ex, "Dungeon notification {Message} failed for {Role}", id, s.Role?.Id); }
    }

    /// <summary>
    /// Only present members who are in Loaded receive the message; all sends run concurrently and
    /// the task ends when every send has finished.
    /// </summary>
    private Task BroadcastAsync(Attempt a, uint id, IMessage msg) =>
        Task.WhenAll(Present(a).Where(a.Loaded.Contains).Select(s => SendQuietAsync(s, id, msg)));

    /// <summary>
    /// The whole attempt is reported as one squad at index 1, led by the attempt leader, and each
    /// present member is placed at their Slot position.
    /// </summary>
    private Task SendRosterAsync(Attempt a)
    {
        var notify = new Romsg.DungeonTeamInfoNotify
        {
            TeamId = 0,
            LeaderGuid = a.Leader,
            TeamType = Romsg.DungeonTeamType.Squad,
        };
        var squad = new Romsg.DungeonTeamSquadInfo { SquadIdx = 1, SquadLeaderGuid = a.Leader };
        notify.Squads[1] = squad;
        foreach (var member in Present(a))
            squad.Members[member.Role.Id] = new()
            {
                Guid = member.Role.Id,
                Position = Slot(a, member.Role.Id),
            };
        return BroadcastAsync(a, TeamInfo, notify);
    }

    /// <summary>
    /// Slots are seeded on first use. If the attempt's TeamId still matches the leader's current
    /// team, the seed is the leader's team members; otherwise it is the leader alone. Unknown roles
    /// are appended, so positions stay stable: with only the leader seeded, the first joiner gets
    /// 1.
    /// </summary>
    private int Slot(Attempt a, long role)
    {
        if (a.Slots.Count == 0)
        {
            if (a.TeamId != 0 && _teams.TeamOf(a.Leader).TeamId == a.TeamId)
                a.Slots.AddRange(_teams.MembersOf(a.Leader));
            else
                a.Slots.Add(a.Leader);
        }
        var index = a.Slots.IndexOf(role);
        if (index >= 0) return index;
        a.Slots.Add(role);
        return a.Slots.Count - 1;
    }

    /// <summary>
    /// Runs at most once per attempt. Scenes in StartBattleScenes with a Multi setting first enter
    /// a preparation phase of RaidPreparationSeconds (negative values count as 0), and
    /// EndPreparationAsync continues from there.
    /// </summary>
    private async Task StartAsync(Attempt a)
    {
        if (a.Started || a.Settled || a.Room.Closed) return;
        a.Started = true;
        a.StartedAt = _loop.Now;
        a.StartMs = MonsterService.NowMs;
        if (StartBattleScenes.Contains(a.Plan.SceneEntry) && a.Plan.Multi is not null)
        {
            a.Preparing = true;
            await BroadcastAsync(a, BaseInfo, Snapshot(a));
            _loop.ScheduleLegacy(TimeSpan.FromSeconds(Math.Max(0, _options.RaidPreparationSeconds)),
                () => EndPreparationAsync(a),
                nameof(StartAsync));
            return;
        }
        await BeginFightAsync(a);
    }

    /// <summary>
    /// Start times are reset here so the duration counts from the actual fight and not from the
    /// preparation phase.
    /// </summary>
    private async Task BeginFightAsync(Attempt a)
    {
        a.StartedAt = _loop.Now;
        a.StartMs = MonsterService.NowMs;
        await BroadcastAsync(a, BaseInfo, Snapshot(a));
        await SpawnWaveAsync(a);
        StartRaidTrials(a);
        // When DurationMs elapses, the attempt is settled as a loss unless it has already settled
        // or its room has closed.
        _loop.ScheduleLegacy(TimeSpan.FromMilliseconds(a.Plan.DurationMs), () => a.Settled || a.Room.Closed
            ? Task.CompletedTask : SettleAsync(a, false), nameof(BeginFightAsync));
    }

    private async Task SpawnWaveAsync(Attempt a)
    {
        if (a.Settled || a.Room.Closed) return;
        // Spawning keeps AdvanceAsync from ending the wave while monsters are still being created,
        // since early kills could otherwise make Killed equal Spawned too soon.
        a.Spawning = true;
        // WaveBase keeps the spawn total from before this wave, and GoalParams subtracts it to
        // count only this wave's kills.
        a.WaveBase = a.Spawned;
        var quests = QuestList(a);
        var notify = new Romsg.DungeonEventNotify
        {
            DungeonEntry = a.Plan.SceneEntry,
            EventType = Romsg.DungeonEventType.DungeonEventLevelChange,
            StageNum = a.Wave + 1,
            LevelNum = 1,
            Vars = { PlayerList(a) },
        };
        if (quests is not null) notify.Vars.Add(quests);
        var goal = GoalParams(a);
        if (goal is not null) notify.Vars.Add(goal);
        if (a.GuildChallenge is { } challenge) notify.Vars.Add(challenge.Vars());
        await BroadcastAsync(a, Event, notify);
        // Later quest waves resend the snapshot so the base info reflects the new quest.
        if (a.Wave > 0 && quests is not null)
            await BroadcastAsync(a, BaseInfo, Snapshot(a));
        if (a.Dracula is { } draculaState)
            await draculaState.Owner.WaveAsync(a);
        // A scripted step starts before any spawns; a wave with no spawns goes straight to
        // AdvanceAsync, which then waits for StepDone.
        var step = Step(a);
        if (step is not null)
        {
            await BeginStepAsync(a, step);
            if (a.Plan.Waves[a.Wave].Spawns.Count == 0)
            {
                a.Spawning = false;
                await AdvanceAsync(a);
                return;
            }
        }
        foreach (var spawn in a.Plan.Waves[a.Wave].Spawns)
        {
            // SpawnAsync awaits, so the attempt can settle or close in the meantime; the state is
            // checked again after each spawn, and any monsters already in the room are cleared.
            if (a.Settled || a.Room.Closed) { a.Spawning = false; return; }
            var monster = await _instances.SpawnAsync(a.Room, spawn.NpcId, spawn.Point, 10000, 10000, null, spawn.Route is null);
            if (a.Settled || a.Room.Closed)
            {
                a.Spawning = false;
                await _instances.ClearMonstersAsync(a.Room, false);
                return;
            }
            // If a monster cannot be spawned, the attempt is settled as a loss.
            if (monster is null) { a.Spawning = false; await SettleAsync(a, false); return; }
            a.Spawned++;
            // Routed spawns fly their route. In single-player attempts (no Multi), unrouted
            // monsters engage the first present member who is alive and not loading.
            if (spawn.Route is { } route)
                await FlyAsync(a, monster, route);
            else if (a.Plan.Multi is null && Present(a).FirstOrDefault(s => !s.Dead && !s.SceneLoading) is { } target)
                _monsters.Engage(monster, target);
        }
        a.Spawning = false;
        await AdvanceAsync(a);
    }

    /// <summary>
    /// Ignores kills from another room and kills of monsters that are no longer listed in the room.
    /// </summary>
    private async Task KilledAsync(GameSession s, MonsterUnit monster)
    {
        var a = Active(s);
        if (a is null || monster.InstanceId != a.Room.Id ||
            !a.Room.Monsters.Contains(monster)) return;
        // Pre-counted monsters are already in Killed, so removing them from Precounted counts them
        // now. Any other uid that is already in Killed is a duplicate and is dropped.
        var precounted = a.Precounted.Remove(monster.Uid);
        if (!precounted && !a.Killed.Add(monster.Uid)) return;
        // Per-NPC kill stats go to the killer's stats entry unless obligations are frozen;
        // pre-counted kills are not added.
        if (!precounted && !a.ObligationsFrozen)
        {
            var stats = a.Stats[s.Role.Id];
            if (!stats.KillNpcData.TryGetValue(monster.Template.NpcId, out var killed)) stats.KillNpcData[monster.Template.NpcId] = killed = new();
            killed.LongValue++;
        }
        if (!a.Settled && GoalParams(a) is not null) await BroadcastAsync(a, BaseInfo, Snapshot(a));
        // AdvanceAsync refuses while pre-counted spawns remain, so the deferred advance fires here.
        if (a.Precounted.Count == 0) await AdvanceAsync(a);
    }

    private async Task AdvanceAsync(Attempt a)
    {
        // Advances only once every spawned monster is counted as killed and no spawn, preparation,
        // pre-count or other advance is in progress.
        if (a.Settled || a.Preparing || a.Spawning || a.Precounted.Count > 0 || a.Killed.Count != a.Spawned || a.Advancing) return;
        if (Step(a) is not null && !a.StepDone) return;
        var step = Step(a);
        // A finished step with HoldAfterMs waits before the wave advances, unless the time limit
        // has already passed. StepHeld makes sure only one delayed retry is scheduled, and
        // StepHoldOver lets that retry past this check.
        if (step is not null && step.HoldAfterMs > 0 && !a.StepHoldOver &&
            _loop.Now - a.StartedAt < TimeSpan.FromMilliseconds(a.Plan.DurationMs))
        {
            if (a.StepHeld) return;
            a.StepHeld = true;
            _loop.ScheduleLegacy(Paced(step.HoldAfterMs), () =>
            {
                a.StepHoldOver = true;
                return a.Settled || a.Room.Closed ? Task.CompletedTask : AdvanceAsync(a);
            }, "dungeon scripted step hold");
            return;
        }
        // Advancing blocks re-entry, because SpawnWaveAsync ends by calling AdvanceAsync.
        a.Advancing = true;
        // Running out of time is a loss even when the wave is cleared; clearing the last wave in
        // time is a win.
        if (_loop.Now - a.StartedAt >= TimeSpan.FromMilliseconds(a.Plan.DurationMs))
            await SettleAsync(a, false);
        else if (a.Wave + 1 == a.Plan.Waves.Count) await SettleAsync(a, true);
        else
        {
            a.Wave++;
            await SpawnWaveAsync(a);
        }
        a.Advancing = false;
        // Nested calls were refused while Advancing was set, so a wave that ended during the spawn
        // (for example an empty one) is checked again here.
        if (!a.Settled && a.Killed.Count == a.Spawned) await AdvanceAsync(a);
    }

    /// <summary>
    /// Timed revives apply only when _iReviveTrigger is 0. The first rule array whose first element
    /// is 2 gives the delay in seconds, clamped to 0..3600: [2, 5000] yields 3600, and a missing
    /// number yields 0.
    /// </summary>
    private static int AutoReviveDelay(Attempt a)
    {
        if (GameData.Int(a.Plan.Config, "_iReviveTrigger") != 0 ||
            !a.Plan.Config.TryGetProperty("_kTriggerParm", out var rules) || rules.ValueKind != JsonValueKind.Array)
            return 0;
        foreach (var rule in rules.EnumerateArray())
            if (rule.ValueKind == JsonValueKind.Array && rule.GetArrayLength() >= 2 && GameData.Number(rule[0]) == 2)
                return (int)Math.Clamp(GameData.Number(rule[1]).GetValueOrDefault(), 0, 3600);
        return 0;
    }

    /// <summary>
    /// Immediate revives require no boss, _iReviveTrigger 0 and any rule whose first element is 0.
    /// </summary>
    private static bool ImmediateRevive(Attempt a)
    {
        if (a.Plan.Boss is not null || GameData.Int(a.Plan.Config, "_iReviveTrigger") != 0 ||
            !a.Plan.Config.TryGetProperty("_kTriggerParm", out var rules) || rules.ValueKind != JsonValueKind.Array)
            return false;
        foreach (var rule in rules.EnumerateArray())
            if (rule.ValueKind == JsonValueKind.Array && rule.GetArrayLength() > 0 && GameData.Number(rule[0]) == 0)
                return true;
        return false;
    }

    /// <summary>
    /// The per-member limit is the boss's _iOriginalReviveNum, floored at 0, plus the blessing
    /// revives. It applies only with trigger 0 and a boss; for example, -1 with 2 blessings gives
    /// 2.
    /// </summary>
    private static int ReviveLimit(Attempt a)
    {
        if (GameData.Int(a.Plan.Config, "_iReviveTrigger") != 0 || a.Plan.Boss is not { } boss) return 0;
        return Math.Max(0,
            (int)GameData.Int(boss, "_iOriginalReviveNum"))
            + BlessingRevives(a);
    }

    /// <summary>
    /// Every present member must be dead, with no timed revive pending and no revives left, from
    /// the party pool or from their own limit. With nobody present, All is true.
    /// </summary>
    private static bool Defeated(Attempt a) => !ImmediateRevive(a) && Present(a).All(p =>
        p.Dead && !a.AutoReviveAt.ContainsKey(p.Role.Id) &&
            (PartyRevives(a) ? PartyRevivesLeft(a) <= 0 : a.RevivesUsed.GetValueOrDefault(p.Role.Id) >= ReviveLimit(a)));
    /// <summary>Whether this member's next revive costs nothing: an immediate-revive dungeon or a
    /// pending timed revive.</summary>
    private static bool ReviveIsFree(Attempt a, long roleId) => ImmediateRevive(a) || a.AutoReviveAt.ContainsKey(roleId);

    /// <summary>Whether this attempt's revives come from a shared party pool.</summary>
    private static bool PartyRevives(Attempt a) =>
        new DungeonConfig(a.Plan.Config).ReviveTrigger == 2 && a.Plan.Boss is not null;
    /// <summary>
    /// The shared pool is the boss's original revive count, floored at 0, plus blessings, minus the
    /// revives every member has used. It can fall below zero (3 granted and 4 used gives -1), so
    /// callers compare it against 0.
    /// </summary>
    private static int PartyRevivesLeft(Attempt a)
    {
        if (a.Plan.Boss is not { } boss) return 0;
        return Math.Max(0,
            (int)new TenGameplayBossConfig(boss).OriginalReviveNum)
            + BlessingRevives(a) - a.RevivesUsed.Values.Sum();
    }

    /// <summary>Whether this dead member's server-side request may spend a revive in this attempt.</summary>
    /// <remarks>0 = proceed, 28 = used up, 570 = the whole party is spent.</remarks>
    public int ExternalReviveError(GameSession s)
    {
        // A member who is not dead gets RoleNotDead. A session with no dungeon attempt gets 0, so
        // the revive can proceed.
        if (!s.Dead) return (int)Romsg.ErrorinfoReasonType.RoleNotDead;
        if (s.DungeonAttempt is not { } attempt) return 0;
        // A missing active attempt, a missing role or a revive already in progress all answer 28.
        if (Active(s) is not { } a || s.Role is null || a.Reviving.Contains(s)) return 28;
        if (PartyRevives(a))
            return PartyRevivesLeft(a) > 0 ? 0 : ErrorCodes.PartyRevivesUsedUp;
        // Free revives skip the per-member limit.
        return ReviveIsFree(a, s.Role.Id) || a.RevivesUsed.GetValueOrDefault(s.Role.Id) < ReviveLimit(a) ? 0 : 28;
    }
    /// <summary>Records a revive paid outside the attempt flow against the attempt's accounting.</summary>
    public void RecordExternalRevive(GameSession s)
    {
        // Only paid revives are added to RevivesUsed, and any pending timed revive is cancelled in
        // both cases.
        if (s.DungeonAttempt is not { } attempt) return;
        if (Active(s) is not { } a || s.Role is null) return;
        if (!ReviveIsFree(a, s.Role.Id)) a.RevivesUsed[s.Role.Id] = a.RevivesUsed.GetValueOrDefault(s.Role.Id) + 1;
        a.AutoReviveAt.Remove(s.Role.Id);
    }
    /// <summary>Makes a revive bought outside the attempt flow visible to the whole party: its own
    /// panel, and the revive-ticket count everyone sees on their counter.</summary>
    public async Task PublishExternalReviveAsync(GameSession s)
    {
        if (s.Role is null || Active(s) is not { } a) return;
        await SendReviveInfoAsync(s, a);
        // The ticket var exists only in party-pool attempts, so other attempts send the member's
        // own panel only.
        if (Resurrections(a) is { } varValue)
            await BroadcastAsync(a, Event, new Romsg.DungeonEventNotify
            {
                DungeonEntry = a.Plan.SceneEntry,
                EventType = Romsg.DungeonEventType.DungeonEventDungeonVarChange,
                StageNum = a.Wave + 1,
                LevelNum = 1,
                Vars = { varValue },
            });
    }
    /// <summary>
    /// Var ResurrectionsVar carries the remaining pool, which may be negative.
    /// </summary>
    private static Romsg.DungeonVar? Resurrections(Attempt a) => PartyRevives(a)
        ? new Romsg.DungeonVar { VarId = ResurrectionsVar, Vi64 = { PartyRevivesLeft(a) } }
        : null;
    /// <summary>
    /// The auto-revive deadline is stored in Unix seconds. TryAdd keeps an existing deadline if the
    /// member dies again before it.
    /// </summary>
    private async Task PlayerDiedAsync(GameSession s)
    {
        if (Active(s) is not { } a) return;
        var delay = AutoReviveDelay(a);
        if (delay > 0)
            a.AutoReviveAt.TryAdd(s.Role!.Id, _clock.GetUtcNow().ToUnixTimeSeconds() + delay);
        await SendReviveInfoAsync(s, a);
        if (Defeated(a)) await SettleAsync(a, false);
    }

    /// <summary>
    /// Sends only to dead members in single-player attempts and to every member in Multi attempts.
    /// FreeReviveNum carries the count of revives used so far.
    /// </summary>
    private Task SendReviveInfoAsync(GameSession s, Attempt a) => !a.Plan.Multi.HasValue && !s.Dead
        ? Task.CompletedTask
        : SendQuietAsync(s, ReviveInfo, new Romsg.SyncClientPlayerReviveInfoNtf
        {
            FreeReviveNum = a.RevivesUsed.GetValueOrDefault(s.Role!.Id),
            ReviveTime = a.AutoReviveAt.GetValueOrDefault(s.Role!.Id),
            SceneEntry = a.Plan.SceneEntry,
            BDead = s.Dead,
        });

    /// <summary>Always acknowledged; the leader may give up a running attempt or reset a settled one.</summary>
    public async Task ClientEventAsync(GameSession s, Romsg.ClientDungeonEvent req)
    {
        // Guild challenges handle the command themselves, and Dracula runs only acknowledge it. In
        // either case this method ends after the reply.
        if (s.DungeonAttempt is { GuildChallenge: { } challenge })
        {
            await challenge.Owner.ClientEventAsync(s, req);
            await s.SendGameAsync(ClientEvent, new Romsg.NullArg());
            return;
        }
        if (s.DungeonAttempt?.Dracula is not null)
        {
            await s.SendGameAsync(ClientEvent, new Romsg.NullArg());
            return;
        }
        // Commands count only from the leader while in the attempt's room and not loading. A reset
        // re-enters the same scene with Init(0).
        if (s.DungeonAttempt is { } a && s.InstanceId == a.Room.Id && !s.SceneLoading && s.Role!.Id == a.Leader)
        {
            if (req.StrCmd == "DungeonGiveUp" && !a.Settled) await SettleAsync(a, false);
            else if (req.StrCmd == "DungeonReset" && a.Settled)
                await EnterAsync(s, new Romsg.EnterDungeonReq
                {
                    SceneEntry = a.Plan.SceneEntry,
                    InitData = a.Plan.Init(0),
                }, false);
        }
        await s.SendGameAsync(ClientEvent, new Romsg.NullArg());
    }

    /// <summary>Silent when there is no real instance (the client waits for the actual unload).</summary>
    public async Task LeaveAsync(GameSession s)
    {
        // A leave is valid only for a loaded member of an existing room whose scene matches the
        // session's.
        var role = s.Role; var room = _instances.Find(s.InstanceId); var member = room?.MemberFor(s);
        var valid = role is not null && !s.SceneLoading && room is not null && member is not null &&
            s.SceneEntry == room.SceneEntry;
        var attempt = s.DungeonAttempt;
        // Without an attempt, the RecoverDeadOnLeave hook decides the return flag, and an unset
        // hook means false. With an attempt, the flag is set only when the attempt owns this room
        // and is not a guild challenge.
        var dungeonReturn = valid && (attempt is null
            ? RecoverDeadOnLeave?.Invoke(room!.Id) ?? false
            : attempt.GuildChallenge is null && ReferenceEquals(attempt.Room, room));
        // The reply goes out first; after that await, every fact checked above is checked again,
        // and the leave is skipped if any of them changed.
        await s.SendGameAsync(Leave, new Romsg.LeaveDungeonRsp { Result = valid ? 0 : (int)Romsg.ErrorinfoReasonType.NoJoinedInstance });
        if (!valid || !ReferenceEquals(s.Role, role) || s.SceneLoading ||
            s.InstanceId != room!.Id || s.SceneEntry != room.SceneEntry ||
            !ReferenceEquals(_instances.Find(room.Id), room) || room.MemberFor(s) != member ||
            !ReferenceEquals(s.DungeonAttempt, attempt)) return;
        await _instances.LeaveAsync(s, dungeonReturn);
    }

    public async Task AbandonAsync(GameSession s)
    {
        // A pending entry for this session is cancelled with FellOut before the attempt is
        // dropped.
        if (_pending.TryGetValue(s, out var pending))
            await CancelAsync(pending, (int)Romsg.ErrorinfoReasonType.FellOut, s.Role?.Id ?? 0);
        if (s.DungeonAttempt is not { } a) return;
        // The session is detached before the awaits; on a refused request it is reattached so the
        // retry can find it.
        s.DungeonAttempt = null;
        s.Attack = null;
        try
        {
            if (a.Dracula is { } dracula) await dracula.Owner.LeftAsync(a, s);
            await ClearBondsAsync(s, a);
            await _instances.AbandonAsync(s);
        }
        // A refused request is retried later; keep the attempt so the retry still finds it.
        catch (Exception ex) when (QueueFullPatience.Refused(ex)) { s.DungeonAttempt = a; throw; }
        var remaining = Present(a);
        // When the last member leaves, the attempt is marked settled and the rest is skipped.
        if (remaining.Length == 0) { a.Settled = true; return; }
        await RefreshBondsAsync(a);
        await SendRosterAsync(a);
        // The remaining members may now all be ready to start, or all be dead, in which case the
        // loss is settled through QueueFullPatience.
        if (ReadyToStart(a))
            await StartAsync(a);
        else if (!a.Settled && Defeated(a))
            await QueueFullPatience.RunAsync(() => SettleAsync(a, false));
    }

    /// <summary>
    /// Creates a new room and attempt for the first entrant, or adds this session to an existing
    /// one. Returns null if joining or entering the instance fails.
    /// </summary>
    internal async Task<Attempt?> EnterDraculaAsync(GameSession s, DungeonCatalog.Plan plan, DraculaWeddingService.Run run,
        Attempt? existing)
    {
        var a = existing;
        if (a is null)
        {
            var newRoom = _instances.Create(plan.SceneEntry, [s]);
            a = new()
            {
                Room = newRoom, Plan = plan, Leader = s.Role!.Id, TeamId = 0,
                PlayBook = _seasons.PlayBook, SeasonId = _seasons.SeasonId, Dracula = run,
            };
        }
        else if (!_instances.AddParticipant(a.Room, s, true)) return null;
        // TryAdd keeps a member's existing stats when they enter again.
        a.Stats.TryAdd(s.Role!.Id, new() { BaseInfo = new()
        {
            Id = s.Role.Id, Name = s.Role.Name, Job = s.Progress.Career, Area = 1,
            RewardData = new() { PlayerLevel = s.Progress.Level, Job = s.Progress.Career },
        } });
        a.StartingItems[s] = Inventory(s);
        await SendQuietAsync(s, CreateResult, new Romsg.CreateDungeonResultNotify());
        if (!await _instances.EnterAsync(a.Room, s, 3)) return null;
        s.DungeonAttempt = a;
        a.Entering = false;
        await SendQuietAsync(s, EnterSceneResult, new Romsg.ToSceneEnterDungeonResult
        {
            SceneId = plan.SceneEntry,
            DungeonId = a.Room.Id,
        });
        // A member who is still tied to this attempt 60 seconds later but has not finished loading
        // is removed from the instance.
        var entering = a;
        _loop.ScheduleLegacy(TimeSpan.FromSeconds(60), async () =>
        {
            if (ReferenceEquals(s.DungeonAttempt, entering) && !entering.Loaded.Contains(s))
                await _instances.LeaveAsync(s, false);
        }, nameof(EnterDraculaAsync));
        return a;
    }

    internal Task StopDraculaAsync(Attempt a) => SettleAsync(a, false);

    /// <summary>
    /// Takes a snapshot of the present members who have finished loading.
    /// </summary>
    internal static IReadOnlyList<GameSession> LoadedMembers(Attempt a) =>
        [.. Present(a).Where(a.Loaded.Contains)];

    internal Task SendToRoomAsync(Attempt a, uint id, IMessage msg) => BroadcastAsync(a, id, msg);

    /// <summary>
    /// Returns finish if the award for this key is already paid and none if there is no passing
    /// record. Otherwise it returns finish when the boss has no partial award (PartAward 0) and
    /// complete when it has one.
    /// </summary>
    private static int FirstPassAwardState(State state, string key, JsonElement boss, Record? record)
    {
        if (state.FirstPassPaid.Contains(key)) return FirstAwardFinish;
        if (record?.Passed != true) return FirstAwardNone;
        return new TenGameplayBossConfig(boss).PartAward == 0 ? FirstAwardFinish : FirstAwardComplete;
    }
}
