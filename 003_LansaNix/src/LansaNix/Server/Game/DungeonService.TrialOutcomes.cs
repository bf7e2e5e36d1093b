/*
 * Keeps the server-wide record of each boss's first clear and runs the closing half of scripted
 * raid trials. The first-clear state is one protobuf message, stored as base64 under ServerInfoKey
 * and cached after the first read. A first clear is built from the party, then stored in the
 * background under a reservation, and every player with dungeon state is resynced afterwards.
 * During a trial, a boss hit can spend the carry shield and a breaker skill can break objects;
 * either can end the trial. EndTrialAsync judges the players through Judge, applies the fail and
 * success outcomes through TrialOutcomeAsync, then removes trial objects and buffs. A GM command
 * lists, stops or starts trials, and the reaction helpers speak NPC lines spaced by each line's
 * configured time.
 */
using System.Collections.Concurrent;
using System.Globalization;
using System.Text.Json;
using Google.Protobuf;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class DungeonService
{
    /// <summary>
    /// Loaded once and then cached in _serverInfo. A missing or empty stored string yields an empty
    /// message. ReadSync runs on the caller's thread.
    /// </summary>
    internal DBMultiDungeonServerInfo ServerInfo =>
        _serverInfo ??= _accounts.ReadSync<string>(
            new Accounts.Persistence.SeasonStateReadPlan(ServerInfoKey)) is { Length: > 0 } stored
            ? DBMultiDungeonServerInfo.Parser.ParseFrom(Convert.FromBase64String(stored))
            : new DBMultiDungeonServerInfo();

    private async Task SaveServerInfoAsync(DBMultiDungeonServerInfo next)
    {
        // The store is written before the cache is swapped, so a failed write leaves the old
        // cached value in place.
        await _accounts.WriteLegacyAsync(new Accounts.Persistence.SeasonStateWritePlan(
            ServerInfoKey, Convert.ToBase64String(next.ToByteArray())));
        // Callers pass a modified clone (see StoreFirstClearAsync), so the cached object is never
        // mutated in place.
        _serverInfo = next;
    }

    /// <summary>
    /// Every writer of the server info enters this reservation so that read-clone-save steps do not
    /// interleave.
    /// </summary>
    private static ReservationKey ServerInfoReservation =>
        ReservationKey.Entity("server_state", ServerInfoKey, "state");

    /// <summary>ReqQueryHallOfFameInfo: one boss's first-clear record, empty until someone cleared it.</summary>
    public Task HallOfFameAsync(GameSession s, QueryHallOfFameInfoReq req) =>
        s.SendGameAsync(HallOfFame, new QueryHallOfFameInfoResp
        {
            MultiDungeonBossId = req.MultiDungeonBossId,
            HallOfFameInfo = ServerInfo.HallOfFame.TryGetValue(req.MultiDungeonBossId, out var rec) ? rec.Clone() : null,
        });

    /// <summary>
    /// Records the server's first clear of this boss.
    /// </summary>
    private void RecordFirstClear(Attempt a, JsonElement boss, GameSession[] party)
    {
        int id = (int)GameData.Int(boss, "_iBoss");
        // Only the first clear is recorded. An empty party has no leader, so nothing is stored.
        if (ServerInfo.HallOfFame.ContainsKey(id) || party.Length == 0) return;

        // The leader is matched by role id. If the attempt's leader is not in the party, the first
        // member stands in.
        GameSession leader = party.FirstOrDefault(s => s.Role.Id == a.Leader) ?? party[0];
        var record = new DBMultiDungeonHallOfFame
        {
            MultiDungeonBossId = id,
            // The client shows PassTime as seconds, so clamp the battle duration.
            PassTime = (int)Math.Min(int.MaxValue, (_loop.Now - a.StartedAt).TotalSeconds),
            PassTimestamp = _clock.GetUtcNow().ToUnixTimeMilliseconds(),
            TeamLeaderId = leader.Role.Id,
            TeamLeaderName = leader.Role.Name,
        };
        // The leader first, then the rest of the team; ten at most.
        foreach (GameSession s in party.OrderBy(s => s == leader ? 0 : 1).ThenBy(s => Slot(a, s.Role.Id)).Take(10))
            record.RoleInfo.Add(_character.DetailInfo(s));

        // Not awaited here. StoreFirstClearAsync checks for an existing record again under the
        // reservation, because another clear can be stored between the check above and this write.
        _loop.TrackRuntimeDetached("dungeon hall of fame", () => StoreFirstClearAsync(record));
    }

    /// <summary>Stores a first-clear record and, unless the server already held one, sends every connected player the blessing.</summary>
    internal async Task StoreFirstClearAsync(DBMultiDungeonHallOfFame record, bool replace = false)
    {
        // Without an owner registry the using takes null and no reservation is held.
        using (_loop.Owners is { } owners
            ? await owners.EnterAsync("dungeon/hall-of-fame", [ServerInfoReservation]) : null)
        {
            // Without replace, the first stored record wins and the return also skips the blessing
            // sync. With replace, an existing record is overwritten.
            if (!replace && ServerInfo.HallOfFame.ContainsKey(record.MultiDungeonBossId)) return;
            // Cloning keeps ServerInfo unchanged until the save has succeeded.
            DBMultiDungeonServerInfo next = ServerInfo.Clone();
            next.HallOfFame[record.MultiDungeonBossId] = record;
            await SaveServerInfoAsync(next);
        }
        // Runs after the reservation is released. Only sessions with dungeon state and a role are
        // synced, each on its own owner.
        foreach (GameSession session in _sessions.All().Where(s => s.Dungeons is not null && s.Role is not null))
            _loop.PostOwned(session, () => SyncAsync(session), "dungeon blessing sync");
    }

    private async Task TrialBossHitAsync(GameSession s, MonsterUnit m, JsonElement row, long damage)
    {
        // A zero or negative hit never spends the shield.
        if (damage <= 0) return;
        Attempt? a = Active(s);
        TrialRun? run = a?.Raid?.Active;
        // Only a Carry trial that is still running reacts, only to hits on its own boss, and only
        // when a carry buff is configured.
        if (a is null || run is null || run.Over || run.Trial.Rule != ReconstructedDungeons.TrialRule.Carry ||
            m != run.Boss || run.Trial.Carry.Buff <= 0) return;
        // The shield is the configured carry buff, counted only while it has not expired.
        ActiveBuff? shield = s.Buffs.FirstOrDefault(b => b.ConfigId == run.Trial.Carry.Buff &&
                                                         b.ExpireMs > MonsterService.NowMs);
        if (shield is null) return;
        // The shield is spent on the hit.
        await _buffs.RemoveAsync(s, shield);
        // Marking every object gone lets Judge's Carry check pass, as long as the run has at least
        // one object.
        foreach (TrialUnit o in run.Objects) o.Gone = true;
        await EndTrialAsync(a, run, judge: true);
    }

    /// <summary>
    /// A boss skill listed as one of the running trial's breakers breaks every
    /// trial object inside its area.
    /// </summary>
    private async Task TrialBreakersAsync(MonsterUnit boss, BossSkill skill, Vec3 origin, Vec3 center, float face)
    {
        // The attempt is found by scanning sessions for the one whose active trial belongs to this
        // boss. The first match is used.
        Attempt? a = _sessions.All().Select(s => s.DungeonAttempt).FirstOrDefault(x => x?.Raid?.Active?.Boss == boss);
        TrialRun? run = a?.Raid?.Active;
        if (run is null || run.Over || !run.Trial.Breakers.Contains(skill.Id)) return;
        // a is non-null here because run was read through it.
        await BreakTrialObjectsAsync(a!, run, o =>
            CombatService.InBossArea(skill, origin, center, face, o.Unit.X, o.Unit.Z));
    }

    /// <summary>Breaks every still-live object the area test admits, then ends a kill trial that is solved.</summary>
    private async Task BreakTrialObjectsAsync(Attempt a, TrialRun run, Func<TrialUnit, bool> hit)
    {
        // The query is snapshotted with ToArray because the loop flips Gone while it runs. Pickups
        // and already-gone objects are never broken.
        foreach (TrialUnit o in run.Objects.Where(o => !o.Gone && !o.Pickup && hit(o)).ToArray())
        {
            o.Gone = true;
            // A trial monster leaves the lookup before it is killed. Any other unit is removed
            // from the room as a prop.
            if (o.Unit is MonsterUnit monster) { _trialMonsters.TryRemove(monster.Uid, out _); await _monsters.KillAsync(monster); }
            else await _instances.RemovePropAsync(a.Room, o.Unit);
        }
        // Only Kill trials end early when solved. Other rules wait for their normal end.
        if (!run.Over && run.Trial.Rule == ReconstructedDungeons.TrialRule.Kill && KillSolved(run))
            await EndTrialAsync(a, run, judge: true);
    }

    /// <summary>Closes the running trial: verdict, success/failure outcome, cleanup of objects and trial buffs.</summary>
    private async Task EndTrialAsync(Attempt a, TrialRun run, bool judge)
    {
        // Repeated calls are ignored once the run is over.
        if (run.Over || a.Raid is not { } r) return;
        run.Over = true;
        // Active is cleared only if this run is still the active one, so a newer trial is not
        // dropped.
        if (r.Active == run) r.Active = null;
        // Sets the quiet window before the next trial.
        r.QuietUntilMs = MonsterService.NowMs + PacedMs(TrialGapMs);
        ReconstructedDungeons.RaidTrial trial = run.Trial;
        MonsterUnit boss = run.Boss;
        GameSession[] fighters = Fighters(a);
        // A verdict applies only to a live, engaged boss in an open, unsettled attempt. Otherwise
        // the trial is just cleaned up.
        bool landed = !boss.Dead && boss.Hp > 0 && boss.Target is not null && !a.Settled && !a.Room.Closed;
        if (judge && landed)
        {
            (List<GameSession> passed, List<GameSession> failing, bool partyFailed) = Judge(trial, run, boss, fighters);
            LogTrialVerdict(_log, r.Script.Key, trial.Name, partyFailed || failing.Count > 0 ? "failed" : "solved", failing.Count);
            // The live, non-pickup objects still left feed per-object outcome damage.
            int left = run.Objects.Count(o => !o.Gone && !o.Pickup);
            if (partyFailed)
            {
                // Everyone who entered pays; the success outcome must not follow.
                await TrialOutcomeAsync(a, run, trial.Fail, fighters, fighters, left);
            }
            else if (failing.Count > 0)
            {
                // Only the failing players receive the fail outcome.
                await TrialOutcomeAsync(a, run, trial.Fail, failing, fighters, left);
            }
            // Party rules grant success only when nobody failed. Per-player rules reward the
            // players who passed anyway. For example, in Stand with four fighters and one awake,
            // one player gets Fail and three get Success.
            if (!partyFailed && trial.Success is { } success && (failing.Count == 0 || IsPerPlayer(trial.Rule)))
                await TrialOutcomeAsync(a, run, success, passed, fighters, left);
        }
        // The round's special show, unless a judged success stagger is holding it.
        if (run.ShowSession != 0 && (!judge || !(trial.Success?.Stagger > 0)))
            await _combat.InterruptBossShowAsync(boss, run.ShowSession);
        // A Hold trial frees the boss's busy lock at once, unless the success outcome staggers it
        // for a duration.
        if (trial.Hold && boss.BusyUntilMs > MonsterService.NowMs && !(trial.Success?.StaggerMs > 0))
            boss.BusyUntilMs = MonsterService.NowMs;
        foreach (TrialUnit o in run.Objects)
        {
            if (o.Unit is MonsterUnit monster) _trialMonsters.TryRemove(monster.Uid, out _);
            // Trial monsters always leave the lookup and are removed. Non-monster objects already
            // marked gone are skipped.
            if (!o.Gone || o.Unit is MonsterUnit) await _instances.RemovePropAsync(a.Room, o.Unit);
        }
        foreach (GameSession p in Present(a))
        {
            // Colour buffs are removed only when the trial assigns them. The mark and carry buffs
            // are always removed.
            foreach (ActiveBuff b in p.Buffs.Where(b =>
                (trial.Colors.Contains(b.ConfigId) && trial.Assign) ||
                b.ConfigId == trial.MarkBuff ||
                b.ConfigId == trial.Carry.Buff).ToArray())
                await _buffs.RemoveAsync(p, b);
        }
    }

    /// <summary>
    /// Static and side-effect free. Per-player rules fill Failing, and party rules only set
    /// PartyFailed, leaving Passed as every fighter. Occupy, Collect and Lure look only at live,
    /// non-pickup objects.
    /// </summary>
    internal static (List<GameSession> Passed, List<GameSession> Failing, bool PartyFailed) Judge(
        ReconstructedDungeons.RaidTrial trial, TrialRun run, MonsterUnit boss, IReadOnlyList<GameSession> fighters)
    {
        TrialUnit[] objects = run.Objects.Where(o => !o.Gone && !o.Pickup).ToArray();
        var failing = new List<GameSession>();
        bool partyFailed = false;
        switch (trial.Rule)
        {
            case ReconstructedDungeons.TrialRule.Stand:
                failing.AddRange(fighters.Where(p => Awake(run, p)));
                break;
            case ReconstructedDungeons.TrialRule.Avoid:
                failing.AddRange(fighters.Where(p => Touched(run, p)));
                break;
            case ReconstructedDungeons.TrialRule.Shelter:
                failing.AddRange(fighters.Where(p => !Awake(run, p)));
                break;
            case ReconstructedDungeons.TrialRule.Guard:
                failing.AddRange(fighters.Where(p => !OnOwn(run, p)));
                break;
            case ReconstructedDungeons.TrialRule.Spread:
                // Nobody is added for standing alone.
                foreach (GameSession p in fighters.Where(p => !Towered(run, p ,0)))
                {
                    // For each fighter not towered under id 0, the mates are the other fighters
                    // not towered under this fighter's first buff id, or 0 when it has no buffs.
                    // If there is at least one mate, the fighter and the mates fail together.
                    GameSession[] mates = fighters.Where(s => s != p && !Towered(run, s, p.Buffs.Count > 0 ? p.Buffs[0].ConfigId : 0)).ToArray();
                    if (mates.Length == 0) continue;
                    // The filter keeps each player in the list at most once when groups overlap.
                    failing.AddRange(new[] { p }.Concat(mates).Where(s => !failing.Contains(s)));
                }
                break;
            case ReconstructedDungeons.TrialRule.Occupy:
                partyFailed = objects.Any(o => !OnLit(run, o));
                break;
            case ReconstructedDungeons.TrialRule.Collect:
                partyFailed = objects.Length > 0; // a circle the party never went through
                break;
            case ReconstructedDungeons.TrialRule.Kill:
                partyFailed = !KillSolved(run);
                break;
            case ReconstructedDungeons.TrialRule.Carry:
                // This checks every object, pickups included. An empty run fails.
                partyFailed = !run.Objects.All(o => o.Gone) || run.Objects.Count == 0;
                break;
            case ReconstructedDungeons.TrialRule.Lure:
                // A run with no live objects passes. Otherwise it fails only when every live
                // object was touched.
                partyFailed = objects.Length > 0 && !objects.Any(o => !Touched(run, o));
                break;
        }
        // Passed is every fighter not in the failing list.
        return (fighters.Where(p => !failing.Contains(p)).ToList(), failing, partyFailed);
    }

    private static bool IsPerPlayer(ReconstructedDungeons.TrialRule rule) => rule is ReconstructedDungeons.TrialRule.Stand or ReconstructedDungeons.TrialRule.Avoid or ReconstructedDungeons.TrialRule.Shelter or ReconstructedDungeons.TrialRule.Guard or ReconstructedDungeons.TrialRule.Spread;

    private async Task TrialOutcomeAsync(Attempt a, TrialRun run, ReconstructedDungeons.TrialOutcome outcome,
        IReadOnlyList<GameSession> chosen, IReadOnlyList<GameSession> fighters, int left)
    {
        MonsterUnit boss = run.Boss;
        // All, Marked (role id in run.Marked) and Inside (within the trial radius of a live
        // object) pick their own targets. Any other value uses the chosen list.
        IReadOnlyList<GameSession> reached = outcome.Who switch
        {
            ReconstructedDungeons.TrialWho.All => fighters,
            ReconstructedDungeons.TrialWho.Marked => fighters.Where(p => run.Marked.Contains(p.Role.Id)).ToList(),
            ReconstructedDungeons.TrialWho.Inside => fighters.Where(p => run.Objects.Any(o => !o.Gone && !o.Pickup &&
                   InTrialArea(o, run.Trial.Radius, p.Position.X, p.Position.Z))).ToList(),
            _ => chosen,
        };
        // Per-object damage is HpPercent times the objects left, floored at one object and capped
        // at CapPercent. For example, 10% with 3 left and a cap of 25 gives 25; with 0 left it
        // gives 10.
        int damage = outcome.PerObject ? Math.Min(outcome.CapPercent, outcome.HpPercent * Math.Max(1, left))
                                       : outcome.HpPercent;
        // Falls back to the boss's normal skill when the outcome names none.
        long skill = outcome.Skill > 0 ? outcome.Skill : boss.Template.NormalSkill;
        if (damage > 0 && reached.Count > 0 && _data.Row("SkillConfig", skill) is { } row)
            await _combat.MonsterSkillHitAsync(boss, row, reached, boss.Uid, 0, 100, maxHpBasisPoints: damage * 100);
        foreach (GameSession p in reached)
        {
            // A player killed by the hit above gets no buff or message.
            if (p.Dead) continue;
            // The buff lasts at least 1000 ms before pacing.
            if (outcome.Buff > 0) await _buffs.AddAsync(p, outcome.Buff, (int)PacedMs(Math.Max(1000, outcome.BuffMs)), boss.Uid);
            if (outcome.Say > 0) await p.SendGameAsync(SystemBroadcast, new SystemBoardCastMsgNtf { Source = MsgSource.System, ChatId = outcome.Say });
        }
        // The round special. A stagger replaces whatever show is still playing.
        if (outcome.Stagger > 0 || outcome.StaggerMs > 0)
        {
            if (run.ShowSession != 0) await _combat.InterruptBossShowAsync(boss, run.ShowSession);
            // Clearing ShowSession stops EndTrialAsync from interrupting the stagger show
            // afterwards.
            run.ShowSession = 0;
            long floorMs = MonsterService.NowMs + PacedMs(outcome.StaggerMs);
            // With StaggerMs at 0, the boss is busy only until now.
            boss.BusyUntilMs = floorMs;
            if (outcome.Stagger > 0)
                await _combat.PlayBossShowAsync(boss, (int)outcome.Stagger, (int)PacedMs(outcome.StaggerMs));
        }
    }

    private async Task RaidTrialGmAsync(GameSession s, string[] args)
    {
        Attempt? a = Active(s);
        // Works only in a raid that has a trial boss.
        if (a?.Raid is not { } raid || TrialBoss(a) is not { } boss)
        {
            await GmCommands.ReplyAsync(s, "Not in a raid whose boss has scripted trials (start the battle first).");
            return;
        }
        if (args.Length == 0 || args[0].Equals("list", StringComparison.OrdinalIgnoreCase))
        {
            // Trials are listed 1-based, with rule, HP thresholds and interval, followed by the
            // running trial if there is one.
            await GmCommands.ReplyAsync(s, raid.Script.Name + ": " + string.Join("; ", raid.Script.Trials.Select((t, i) =>
                $"{i + 1} {t.Name} ({t.Rule}{(t.Hp.Count > 0 ? ", HP " + string.Join('/', t.Hp) + "%" : "")}" +
                $"{(t.EveryMs > 0 ? $", every {t.EveryMs / 1000} s" : "")})")) +
                (raid.Active is { } running ? $". Running: {running.Trial.Name}." : "."));
            return;
        }
        if (args[0].Equals("stop", StringComparison.OrdinalIgnoreCase))
        {
            // Ends the trial unjudged, so no outcome is applied.
            if (raid.Active is { } run) await EndTrialAsync(a, run, judge: false);
            await GmCommands.ReplyAsync(s, "Trial ended without a verdict (test aid)."); return;
        }
        // Anything other than list, stop or an in-range number throws with the usage text.
        if (!int.TryParse(args[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out int n) || n < 1 ||
            n > raid.Script.Trials.Count) throw new ArgumentException($"list | 1-{raid.Script.Trials.Count} | stop");
        // A running trial is closed unjudged before the new one starts.
        if (raid.Active is { } busy) await EndTrialAsync(a, busy, judge: false);
        // Engaging matters because a boss with no target gets no verdict in EndTrialAsync.
        if (boss.Target is null) _monsters.Engage(boss, s);
        // The engage time is set only once per raid.
        if (raid.EngagedAtMs == 0) raid.EngagedAtMs = MonsterService.NowMs;
        // The user's number is 1-based, while the trial index is 0-based.
        await StartTrialAsync(a, raid, n - 1, boss);
        await GmCommands.ReplyAsync(s, $"Trial {n} '{raid.Script.Trials[n - 1].Name}' started (test aid).");
    }

    // Each reaction line is paced by its own reading time.
    private void StartReaction(Attempt a, ReconstructedDungeons.Reaction react)
    {
        // The current step generation is captured and passed to every scheduled line.
        int gen = a.StepGeneration;
        int offset = 0;
        foreach (int chat in react.Start)
        {
            StepLater(a, gen, offset, () => SayAsync(a, react.Speaker, chat));
            // Offsets accumulate line by line. For example, lines of 3000 and 2000 ms are
            // scheduled at 0 and 3000 ms.
            offset += LineMs(chat);
        }
    }

    /// <summary>
    /// The used NPC's reply to one action (see <see cref="ReconstructedDungeons.Response"/>):
    /// says the reply line and returns its reading time so the caller can hold
    /// the next step back until it has been read.
    /// </summary>
    private async Task<int> RespondAsync(Attempt a, ReconstructedDungeons.Reaction react, ReconstructedDungeons.Response? response, SceneActorUnit? used)
    {
        // Returns 0, meaning no wait, when there is nothing to do or the attempt is over.
        if (react is null || response is null || a.Settled || a.Room.Closed) return 0;
        // The buff goes to the scene actor with NPC id response.On at the used actor's point.
        if (response.Buff != 0 && used is not null &&
            a.SceneActors.FirstOrDefault(u => u.NpcId == response.On && u.Point == used.Point) is { } on)
            await RefreshActorBuffAsync(response.Buff, on);
        if (response.Say == 0) return 0;
        await SayAsync(a, react.Speaker, response.Say);
        return LineMs(response.Say);
    }

    /// <summary>
    /// The speaker is the first scene actor with that NPC id, or 0 when none is present.
    /// </summary>
    private Task SayAsync(Attempt a, int speaker, int chat) =>
        BroadcastAsync(a, SystemBroadcast, new SystemBoardCastMsgNtf
        {
            Source = MsgSource.Npc,
            ChatId = chat,
            PlayerId = a.SceneActors.FirstOrDefault(u => u.NpcId == speaker)?.Uid ?? 0,
        });

    /// <summary>The client's own playtime of a chat line, which paces a reaction.</summary>
    private int LineMs(int chat) => _data.Row("ChatConfig", chat) is { } row
        ? (int)new ChatConfig(row).Time : 0;

    /// <summary>The configured scene pacing percentage, used on a wait.</summary>
    private TimeSpan Paced(int ms) => TimeSpan.FromMilliseconds((long)ms * Math.Max(1, _options.ScriptedScenePacePercent) / 100);
}
