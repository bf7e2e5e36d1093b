/*
 * Tracks skill cooldowns and runs the timed life of a cast: starting, shortening and clearing
 * countdowns, releasing swings, scheduling a cast's script and completion, and handling interrupts
 * and movement. Each session keeps two countdown tables, one keyed by skill and one by skill and
 * mode, and every change is reported to the client as a SkillCdNotify batch. A cast becomes the
 * session's current SkillCast, and its script and completion are scheduled on the world scene.
 * Interrupts, buff rules and player movement later mark that same object cancelled and clear it.
 * Staged-hit helpers turn a skill's shown attack points into per-hit timing and payload.
 */
using Json = System.Text.Json.JsonElement;
using LansaNix.Server.Data;
namespace LansaNix.Server.Game;

public sealed partial class CombatService
{
    /// <summary>Cancels an item's ordinary, group and skill-mode countdown.</summary>
    internal static async Task ResetCooldownAsync(GameSession s, int group)
    {
        // Only countdowns still running at this moment are cleared; entries already at or before
        // now stay in the table.
        long now = Now;
        var notice = new Romsg.SkillCdNotify { Uuid = s.Role.Id };
        // ToArray takes a snapshot first because matching entries are removed from the same table
        // inside the loop.
        foreach (var ((_, mode), _) in s.SkillModeCds.Where(c => c.Key.Skill == group && c.Value > now).ToArray())
        {
            s.SkillModeCds.Remove((group, mode));
            notice.Infos.Add(new Romsg.SkillCdInfo { SkillId = group, SkillMode = mode, CdStartTimestampMs = now, CdEndTimestampMs = now });
        }
        // The ordinary entry is removed even if it has already expired, but it only gets its own
        // notice line when no mode line was sent.
        if (s.SkillCds.Remove(group) && notice.Infos.Count == 0)
            notice.Infos.Add(new Romsg.SkillCdInfo { SkillId = group, CdStartTimestampMs = now, CdEndTimestampMs = now });
        if (notice.Infos.Count > 0)
            await s.SendGameAsync(SkillCdUpdate, notice);
    }

    /// <summary>Shortens the skill's ordinary-mode countdown and every group/mode collision.</summary>
    internal static async Task CutCooldownAsync(GameSession s, int group, long ms)
    {
        long now = Now;
        var notice = new Romsg.SkillCdNotify { Uuid = s.Role.Id };
        foreach (var ((_, mode), end) in s.SkillModeCds.Where(c => c.Key.Skill == group && c.Value > now).ToArray())
        {
            // Clamping to now keeps an over-large cut from producing an end in the past: with now
            // 1000, end 5000 and ms 1500 the end becomes 3500, while ms 6000 gives 1000 and the
            // entry is dropped.
            long remaining = Math.Max(now, end - ms);
            if (remaining > now) s.SkillModeCds[(group, mode)] = remaining;
            else s.SkillModeCds.Remove((group, mode));
            notice.Infos.Add(new Romsg.SkillCdInfo { SkillId = group, SkillMode = mode, CdStartTimestampMs = now, CdEndTimestampMs = remaining });
        }
        // Unlike a reset, the ordinary countdown is only touched while it is still running.
        if (s.SkillCds.TryGetValue(group, out long ordinary) && ordinary > now)
        {
            long remaining = Math.Max(now, ordinary - ms);
            if (remaining > now) s.SkillCds[group] = remaining; else s.SkillCds.Remove(group);
            // The client sees the ordinary line only when no mode line already covers this skill.
            if (notice.Infos.Count == 0) notice.Infos.Add(new Romsg.SkillCdInfo { SkillId = group, CdStartTimestampMs = now, CdEndTimestampMs = remaining });
        }
        if (notice.Infos.Count > 0) await s.SendGameAsync(SkillCdUpdate, notice);
    }

    /// <summary>
    /// Starts the skill's own countdown and then any public group countdowns listed on its row,
    /// sending all of them in one notice.
    /// </summary>
    private async Task StartCooldownAsync(GameSession s, Json row, int? askedMode = null)
    {
        // Nothing starts when the shadow-echo wait applies or when the GM no-cooldown switch is
        // on.
        if (ShadowEchoWaits(s, row) || (s.GmCombat & GmCombatSwitches.NoCooldown) != 0) return;
        int group = (int)GameData.Int(row, "_iSkillID"), defaultMode = (int)GameData.Int(row, "_iMode");
        var stats = _character.Stats(s);
        long now = Now;
        // PerCd is applied before the local Start uses it, so the stored end already includes the
        // reduction.
        long ownMsAtStart = ReducedCooldown(GameData.Int(row, "_iCD"), stats[AttributeId.PerCd]);
        var notice = new Romsg.SkillCdNotify { Uuid = s.Role.Id };
        // An asked mode wins; otherwise the configured cooldown mode group, or else the row's own mode.
        int configured = (int)new Data.Config.SkillConfig(row).CdModeGroup;
        // The own countdown counts as content cooldown only when the row configures no cooldown
        // mode group, so the GM content-ignore switch never skips a configured group.
        Start(group, defaultMode, ownMsAtStart, configured < 0, askedMode ?? (configured >= 0 ? configured : defaultMode));

        // The two lists are paired by index and read only up to the shorter one; extra entries in
        // either list are ignored.
        double[] pubMs = Numbers(row, "_iPubCD"), pubGroups = Numbers(row, "_iPubCDGroup");
        for (int i = 0; i < Math.Min(pubMs.Length, pubGroups.Length); i++)
        {
            int pubGroup = (int)pubGroups[i];
            // A group value that names a SkillConfig row is replaced by that row's skill id;
            // otherwise it is used as a skill id directly.
            if (_data.Row("SkillConfig", pubGroup) is Json pubRow) pubGroup = (int)GameData.Int(pubRow, "_iSkillID");
            if (pubGroup > 0) Start(pubGroup, 0, ReducedCooldown((long)pubMs[i], stats[AttributeId.PerPubCd]), true, 0);
        }

        if (notice.Infos.Count > 0) await s.SendGameAsync(SkillCdUpdate, notice);

        // Writes both tables and appends a notice line; it captures now and notice from the outer
        // method, so every line shares one start time.
        void Start(int skill, int modeValue, long ms, bool content, int cdMode)
        {
            if (skill <= 0) return;
            if ((s.GmCombat & GmCombatSwitches.IgnoreContentCooldown) != 0 && content) return;
            long ready = now + ms;
            var key = (skill, cdMode);
            // A non-zero cooldown mode always overwrites its entry, while mode 0 only extends it,
            // so a shorter public countdown never cuts a longer one short.
            if (cdMode != 0 || (!s.SkillModeCds.TryGetValue(key, out long old) || old < ready))
                s.SkillModeCds[key] = ready;
            // Likewise the ordinary table is always overwritten for mode 0 and only extended
            // otherwise.
            if (modeValue == 0 || (!s.SkillCds.TryGetValue(skill, out long old0) || old0 < ready))
                s.SkillCds[skill] = ready;
            notice.Infos.Add(new Romsg.SkillCdInfo
            {
                SkillId = skill, SkillMode = cdMode,
                CdStartTimestampMs = now, CdEndTimestampMs = ready,
            });
        }
    }

    /// <summary>Applies a skill-cooldown percentage, rounding to whole milliseconds.</summary>
    internal static long ReducedCooldown(long ms, long percent) => (long)Math.Round(ms * Math.Max(0, 1 - percent / 10000.0));

    /// <summary>
    /// A cancelled or missing cast lets the next swing start. A live normal attack lets it start
    /// once its chant and action would end within one tick, and any other live cast blocks it.
    /// </summary>
    private bool SwingPlayedOut(ActiveSkillCast? cast, long now) =>
        cast is null || cast.Cancelled || (new Data.Config.SkillConfig(cast.Row).IsNormalAttack(_data) &&
        now + GameLoop.TickInterval.Milliseconds > cast.StartMs + cast.ChantMs + cast.ActionMs);

    /// <summary>The next swing's release: the skill's duration after the planned one, and at least its own duration
    /// less one tick from now.</summary>
    internal static long NextSwing(long planned, long now, int skillMs) =>
        Math.Max(planned + skillMs, now + skillMs - GameLoop.TickInterval.Milliseconds);

    /// <summary>
    /// Releases one automatic swing: it checks the target and the skill under the character lock,
    /// pays any cost, then starts the cast.
    /// </summary>
    private async Task SwingAsync(GameSession s, Maps.MonsterUnit? target, int skillId, long id)
    {
        if (s.Role is null || s.Progress is null) return;
        using var held = await CharacterService.Lock(s);
        // Stats are reused for the rest of this locked work, which covers the reads made while
        // resolving costs and cast timing.
        _character.ReuseStatsInThisWork(s);
        if (target is not null && !CanHitMonster(s, target)) return;

        Json? row = EffectiveSkillRow(s, skillId);
        // Buff rule 5 forbids the swing, and SwingPlayedOut keeps a new swing from overlapping an
        // unfinished one.
        if (row is not Json skillRow || !Learned(s, skillRow) || !SkillModeAllowed(s, skillRow) ||
            _buffs.HasForbidden(s, 5) || !SwingPlayedOut(s.SkillCast, Now))
            return;

        // Without a target the swing aims at a copy of the player's own position with target id 0.
        var request = new Romsg.CastSkillReq
        {
            SkillId = (int)GameData.Int(skillRow, "_iID"), TargetId = target?.Uid ?? 0,
            TargetPos = target?.Pos ?? s.Position.Clone(), Face = s.Face,
        };
        if (!await AdmitAutomaticCostAsync(s, skillRow, request, id))
        {
            // A swing that cannot pay stops the attack loop instead of retrying on the next tick.
            s.Attack = null;
            return;
        }
        await StartCastAsync(s, skillRow, request, id);
    }

    /// <summary>
    /// Admits and pays a swing's costs, returning false when the session moved to another
    /// attachment or scene during any await.
    /// </summary>
    private async Task<bool> AdmitAutomaticCostAsync(GameSession s, Json row, Romsg.CastSkillReq request, long id)
    {
        CastCosts costs = ResolveCosts(s, row);
        // A cost-free skill is admitted at once, with no attachment checks.
        if (costs.Items.Count == 0) return true;
        if (ValidateCosts(s, costs).Error != 0 || !_buffs.CanSpendEnergy(s, row)) return false;
        // Attachment and both scene markers are taken before the first await so later checks can
        // tell whether the session changed under the call.
        object? lease = s.Attachment;
        long scene = s.SceneGeneration;
        long worldScene = s.WorldScene;
        if (!await AdmitCastCostAsync(s, row, request, costs, id) ||
            !IsCurrentAttachment(s, lease, scene, worldScene)) return false;
        await PayCostsAsync(s, costs);
        await _buffs.SpendEnergyAsync(s, row);
        // The final check runs after the costs are paid and the energy is spent.
        return IsCurrentAttachment(s, lease, scene, worldScene);
    }

    /// <summary>
    /// Registers a new cast as the current one, sends its start result, and schedules its script
    /// and completion; leadMs delays all three.
    /// </summary>
    private async Task StartCastAsync(GameSession s, Json row, Romsg.CastSkillReq req, long id, SkillObject? actor = null, int leadMs = 0)
    {
        var origin = actor?.Pos ?? s.Position.Clone();
        var target = FindMonster(s.WorldScene, req.TargetId);
        // When the target monster is found, facing is computed from the origin toward it and
        // overrides the requested face.
        float face = target is not null ? MonsterService.Angle(origin.X, origin.Z, target.X, target.Z) : req.Face;
        var cast = new ActiveSkillCast
        {
            Id = id, OwnerId = s.Role!.Id, WorldScene = s.WorldScene, SceneGeneration = s.SceneGeneration,
            Attachment = s.Attachment, Request = req, Row = row,
            Origin = origin, StartedWalking = actor is null && s.Walking, WalkFromUtc = s.LastWalkUtc,
            StartMs = Now + leadMs, ChantMs = ChantMs(s, row), ActionMs = SkillMs(s, row), Operator = actor,
        };
        // Assigning here replaces any earlier cast; checks that compare the current SkillCast by
        // reference then reject the old one.
        s.SkillCast = cast;
        // An ordinary actor stops and turns at once, then animates for the whole visible cast. Its damage,
        // cooldown and consequences still wait for their own Script/ShowTemplate phases.
        if (actor is null && !s.Walking && new Data.Config.SkillConfig(row).Movement == 0)
            SceneService.HoldWalk(s, DateTime.UtcNow.AddMilliseconds(leadMs + cast.ChantMs + cast.ActionMs), s.Walking);
        // Only a resurrection cast keeps its id here; any other cast clears the marker.
        s.WorldState.ResurrectionCastId = IsResurrection(row) ? id : 0;
        s.Face = face;
        req.Face = face;
        if (leadMs <= 0)
            await PlayerResultAsync(s, id, target, 0, 0, 0, 0, 'F', origin, face,
                ChantMs(s, row), effectiveRow: row, actor: actor);
        else ScheduleRuntime(cast.WorldScene, TimeSpan.FromMilliseconds(leadMs), () => PlayerResultAsync(s, id, target, 0, 0, 0, 0, 'F', origin,
            face, ChantMs(s, row), effectiveRow: row, actor: actor));
        var template = _data.SkillTemplate(GameData.Int(row, "_iScriptShow"));
        double[] points = template is Json t ? Numbers(t, "m_kAtkPoints") : [];
        // Templates without attack points fall back to a single point of 0.2.
        double point = points.FirstOrDefault(0.2);
        int offset = IsResurrection(row) ? cast.ChantMs : ImpactOffset(template, point, cast.ChantMs, cast.ActionMs);
        ScheduleRuntime(cast.WorldScene, TimeSpan.FromMilliseconds(leadMs + offset), () => FireScriptAsync(s, cast));
        // Completion is scheduled one millisecond after the later of the script time and the full
        // chant plus action, so it always follows the script.
        ScheduleRuntime(cast.WorldScene, TimeSpan.FromMilliseconds(leadMs + Math.Max(offset, cast.ChantMs + cast.ActionMs) + 1),
            () => CompleteCastAsync(s, cast));
    }

    /// <summary>
    /// Maps a normalized attack point to milliseconds: points before the state's start key scale
    /// across the chant, later points scale across the action between the start and impact keys.
    /// </summary>
    internal static int ImpactOffset(Json? template, double point, int chantMs, int actionMs)
    {
        double start = 0, impact = 1;
        if (template is Json sampled && sampled.TryGetProperty("m_kState", out var times))
        {
            double[] keys = Numbers(times, "Time");
            // With fewer than three time keys the defaults apply: start 0 and impact 1 make the
            // point a plain fraction of the action.
            if (keys.Length >= 3) { start = keys[1]; impact = keys[2]; }
        }
        // With start 0.3, impact 0.6, chant 500 and action 1000: point 0.45 gives 500 + 0.5 × 1000
        // = 1000, and point 0.15 gives 0.15 / 0.3 × 500 = 250. The 0.001 floor avoids dividing by
        // zero when impact equals start.
        double value = point < start && start > 0 ? point / start * chantMs
            : chantMs + Math.Clamp((point - start) / Math.Max(.001, impact - start), 0, 1) * actionMs;
        return (int)Math.Max(0, Math.Round(value));
    }

    /// <summary>
    /// A cast stays live only while it is still the session's current cast object and the owner,
    /// scene and any operating object are unchanged.
    /// </summary>
    private static bool Live(GameSession s, ActiveSkillCast action) =>
        !action.Cancelled && ReferenceEquals(s.SkillCast, action) && !s.Dead && !s.SceneLoading && s.Role?.Id == action.OwnerId
        && s.WorldScene == action.WorldScene
        && (action.Operator is null || (!action.Operator.Removing && action.Operator.ExpiresMs > Now));

    private int SkillMs(GameSession s, Json row)
    {
        // CrCombat's GetSkillTime: attack speed lets _iActionTime apply its own 0-100 influence weight.
        double attackScale = Math.Clamp(_character.Stats(s)[AttributeId.AtkSpeed] / 100.0, .1, 5);
        double influence = GameData.Int(row, "_iActionTimeInfluence") / 100.0;
        // For _iActionTime 1000, attack speed 150 and influence 50 the divisor is 1 + 0.5 × 0.5 =
        // 1.25, giving 800 ms. Influence 0 leaves the time unchanged, and the 0.1 floor caps the
        // speed-up at tenfold.
        return (int)Math.Round(Math.Max(1, GameData.Int(row, "_iActionTime")) / Math.Max(.1, 1 + (attackScale - 1) * influence));
    }

    public async Task InterruptAsync(GameSession s, Romsg.SkillInterruptReq? req = null)
    {
        // A next skill asked for while the current swing can still turn is decided here without
        // cancelling the running cast.
        if (req?.NxtSkill is { } nextSwing &&
            s.SkillCast is { Cancelled: false } swing &&
            EffectiveSkillRow(s, nextSwing.SkillId) is { } nextRow && SwingTurnLeft(swing, nextRow) > 0)
        {
            bool same = SwingInFlight(swing, nextRow, nextSwing);
            await s.SendGameAsync(SkillInterrupt, new Romsg.SkillInterruptResp { IsInterruptSucc = !same });
            // When the same swing is already in flight, the reply reports failure and the request
            // is refused with code 3005.
            if (same) await RefuseCastAsync(s, nextSwing, 3005, 0);
            else await CastAsync(s, nextSwing);
            return;
        }
        // A repeated, already-refused request against a cast that may not yield is answered with
        // failure and the cast goes on.
        if (DropsWaitingRequest(s, req))
        {
            await s.SendGameAsync(SkillInterrupt, new Romsg.SkillInterruptResp { IsInterruptSucc = false });
            return;
        }
        // An interrupt naming a skill that is neither the cast nor the attack loop succeeds only
        // when it names the held charge; any other request counts as a match.
        bool interrupted = req is not null && req.InterruptSkillId != 0
            && req.InterruptSkillId != s.SkillCast?.Request.SkillId && req.InterruptSkillId != s.Attack?.SkillId
            ? _eventAttacks.TryGetValue(s, out var charge) && req.InterruptSkillId == charge.SkillId : true;
        // Nothing can be interrupted when no cast, attack loop or charge is active.
        interrupted &= s.SkillCast is not null || s.Attack is not null || _eventAttacks.ContainsKey(s);
        if (interrupted)
        {
            s.Attack = null;
            _eventAttacks.Remove(s);
            // The shown impact still lands when another skill replaces the cast.
            if (req?.NxtSkill is not null) await LandShownHitAsync(s, Now);
            await CancelCastAsync(s, req?.NxtSkill is not null
                ? Romsg.SkillInterruptedInfo.Types.SkillInterruptType.Skill
                : Romsg.SkillInterruptedInfo.Types.SkillInterruptType.None);
        }
        // The reply goes out before the next skill is cast, so the client sees the interrupt
        // result first.
        await s.SendGameAsync(SkillInterrupt, new Romsg.SkillInterruptResp { IsInterruptSucc = interrupted });
        if (interrupted && req?.NxtSkill is not null) await CastAsync(s, req.NxtSkill);
    }

    /// <summary>True when the interrupt names a request already refused for the current cast and the cast may not
    /// yield at this point; the cast then goes on. Normal attacks never drop a waiting request here.</summary>
    private bool DropsWaitingRequest(GameSession s, Romsg.SkillInterruptReq? req)
    {
        // Only applies to a bare interrupt, with no next skill, against a cast that is not
        // cancelled.
        if (req is not { NxtSkill: null } || s.SkillCast is not { Cancelled: false } refusable) return false;
        var skill = new Data.Config.SkillConfig(refusable.Row);
        if (skill.IsNormalAttack(_data)) return false;
        // An interrupt id of 0 matches any refused request, and a non-zero id must match one of
        // them.
        bool eligible = req.InterruptSkillId == 0 ? refusable.RefusedRequests.Count > 0
            : refusable.RefusedRequests.Contains(req.InterruptSkillId);
        return eligible && !CastYields(skill.InterruptedType, req.InterruptSkillId == refusable.Request.SkillId,
            Now - refusable.StartMs, Data.Config.SkillShow.InterruptOffset(_data.SkillTemplate(skill.ScriptShow), refusable.ChantMs,
                refusable.ActionMs));
    }

    /// <summary>Ends the cast when a buff forbids casting in its present phase, unless control cannot interrupt it.</summary>
    private Task BreakForbiddenCastAsync(GameSession s)
    {
        var cast = s.SkillCast;
        // The buff rule checked depends on the phase: code 14 while still chanting, code 15
        // afterwards.
        if (cast is null || cast.Cancelled || ControlCannotInterrupt(s) ||
            !_buffs.HasForbidden(s, Now - cast.StartMs < cast.ChantMs ? 14 : 15))
            return Task.CompletedTask;
        return CancelCastAsync(s, Romsg.SkillInterruptedInfo.Types.SkillInterruptType.State);
    }

    /// <summary>Cancels the active cast and tells the player and its viewers that the skill ended interrupted.</summary>
    private async Task CancelCastAsync(GameSession s, Romsg.SkillInterruptedInfo.Types.SkillInterruptType cause)
    {
        // The resurrection marker is cleared even when there is no cast to cancel.
        s.WorldState.ResurrectionCastId = 0;
        if (s.SkillCast is not { } cast) return;
        // The cast is flagged before being detached, so callbacks already scheduled with this
        // object can see it was cancelled.
        cast.Cancelled = true;
        s.SkillCast = null;
        if (cause == Romsg.SkillInterruptedInfo.Types.SkillInterruptType.Move)
        {
            // A normal attack on a living target broken by movement locks the next swing until its move-interrupt offset.
            if (new Data.Config.SkillConfig(cast.Row).IsNormalAttack(_data) &&
                (FindMonster(s.WorldScene, cast.Request.TargetId) is { Hp: > 0 }
                 || EventTarget(s, cast.Request.TargetId) is { Dead: false })
                && Data.Config.SkillShow.MoveInterruptOffset(_data.SkillTemplate(
                    new Data.Config.SkillConfig(cast.Row).ScriptShow), cast.ChantMs, cast.ActionMs) is { } junt)
                s.SwingLockUntilMs = cast.StartMs + junt;
        }
        // Cancelling releases the walk allowance so the player can move again at once.
        s.WalkAllowance.Release(DateTime.UtcNow);
        await ToPlayerAndViewersAsync(s, SkillEnd, new Romsg.SkillEndNotify
        {
            SrcID = cast.SourceId, SessionId = cast.Id, Type = Romsg.SkillEndNotify.Types.SkillEndType.Interrupted,
            ClearEffect = true, InterruptedInfo = new() { Type = cause },
        });
    }

    /// <summary>
    /// Queues one skill for the next real walk step; a later call replaces the queued skill.
    /// </summary>
    internal void CastOnNextWalk(GameSession s, int row) => _castOnNextWalk.AddOrUpdate(s, new(row));

    // CrForwardState waits for MovementState to be OnState; the zero-speed reply is a stop, not an advance.
    internal void PlayerWalked(GameSession s, Romsg.WalkReq walk)
    {
        // Stops, zero-speed steps and sessions without a role leave the queued skill in place.
        if (walk.BStop || walk.SpeedRate <= 0 || s.Role is null || !_castOnNextWalk.TryGetValue(s, out var held)) return;
        // The queued skill is taken out before scheduling, so it fires once.
        _castOnNextWalk.Remove(s);
        // The queued skill waits one millisecond past the current cast's end; with no live cast it
        // runs at once.
        long wait = s.SkillCast is { Cancelled: false } current
            ? Math.Max(0, current.StartMs + current.ChantMs + current.ActionMs + 1 - Now) : 0;
        // The queued skill is cast from where the avatar stands when it runs, facing the walk direction.
        float face = s.WalkDir;
        // The skill targets the player's own role id, and the role is checked again when the
        // scheduled work runs.
        ScheduleRuntime(s.WorldScene, TimeSpan.FromMilliseconds(wait), () => s.Role is null ? Task.CompletedTask
            : CastAsync(s, new Romsg.CastSkillReq
            {
                SkillId = held.Value, TargetId = s.Role.Id, TargetPos = s.Position.Clone(), Face = face,
            }));
    }

    /// <summary>Drops a held charge, an attack loop or a cast that the player's movement breaks.</summary>
    public void PlayerMoved(GameSession s)
    {
        // A held charge survives small drift and is dropped once the player is farther than
        // ChargeStopShort from where it started.
        if (_eventAttacks.TryGetValue(s, out var heldCharge)
            && MonsterService.Distance(heldCharge.StartX, heldCharge.StartZ, s.Position.X, s.Position.Z)
            > ChargeStopShort)
            _eventAttacks.Remove(s);
        // An ordinary attack is pinned to the position it was released from; the tiny tolerance is not a step.
        if (s.Attack is { } loop && MonsterService.Distance(loop.StartX, loop.StartZ, s.Position.X, s.Position.Z) > .1f)
        {
            // Small moves while standing still keep the loop; walking, a loop started while
            // walking, or a move past ChargeStopShort break it unless the re-pin below applies.
            if (s.Walking || loop.StartedWalking || MonsterService.Distance(loop.StartX, loop.StartZ, s.Position.X, s.Position.Z) > ChargeStopShort)
            {
                // An arrival reached shortly after the walk that started the attack re-pins it instead of breaking it.
                if (loop.StartedWalking && !s.Walking && Now - loop.StartMs <= 300 &&
                    MonsterService.Distance(loop.StartX, loop.StartZ, s.Position.X, s.Position.Z)
                    <= loop.ArrivalSpeed * WalkedSeconds(loop.WalkFromUtc) + 0.5)
                {
                    loop.StartX = s.Position.X;
                    loop.StartZ = s.Position.Z;
                    loop.StartedWalking = false;
                }
                else s.Attack = null;
            }
        }
        // Casts whose config allows movement are never broken by moving.
        if (s.SkillCast is not { } cast || new Data.Config.SkillConfig(cast.Row).Movement != 0) return;
        // A cast tolerates 0.1 of drift, and while walking it does so only for its first 300 ms.
        if (Distance(cast.Origin, s.Position) <= .1f &&
            (!s.Walking || Now - cast.StartMs <= 300)) return;
        if (cast.StartedWalking)
        {
            // A cast started while walking follows the avatar until it stops.
            cast.Origin = s.Position.Clone();
            if (!s.Walking) cast.StartedWalking = false;
            return;
        }
        // This method is synchronous, so the cancellation runs as detached runtime work instead of
        // being awaited.
        _loop.TrackRuntimeDetached("cast movement cancellation", () => CancelCastAsync(s, Romsg.SkillInterruptedInfo.Types.SkillInterruptType.Move));
    }

    /// <summary>
    /// Only the listed skill ids hit on every shown point, and only when there are at least two
    /// points; 11624 also needs at least 11 points.
    /// </summary>
    private static bool HitsEveryPoint(Data.Config.SkillConfig skill, int points) => points > 1 && skill.SkillId switch
    {
        11110 => skill.ScriptLogic == "BoomerangBD01",
        11624 => points >= 11, 11628 or 15326 or 16306 => true, _ => false,
    };

    /// <summary>The fixed hit count of scripts that show several hits, or 0.</summary>
    private static int HitsByText(string script) => script switch
    {
        "AxeTornado" or "AxeTornadoS1BD1" or "AxeTornadoS1BD2" => 6,
        "AxeTornadoPro" => 10,
        "AxeTornadoProS1BD1" or "AxeTornadoProS1BD2" => 12,
        "ArmCannon" => 2,
        "ArmCannonPro" or "ArmCannonS1BD1" or "ArmCannonProS1BD2" => 4,
        _ => 0,
    };

    /// <summary>Timing and payload of each hit from one staged script, or the generated fallback table.</summary>
    private static (double Point, Json Effect)[]? StagedHits(Data.Config.SkillConfig skill, double[] all)
    {
        // Returns null when there are no points or no damage ratios, so the caller has no staged
        // table.
        string script = skill.ScriptLogic;
        long[] ratios = skill.DamageParam1;
        if (all.Length == 0 || ratios.Length == 0) return null;
        // Later stages are built from the skill without its first buff.
        var plain = new Data.Config.SkillConfig(skill.WithoutBuff1());
        // Tetra Vortex needs five statuses because stage i uses status i and status i + 1.
        if (script.StartsWith("TetraVortex", StringComparison.Ordinal) && ratios.Length >= 4 && all.Length >= 4 &&
            skill.Buff2 is { Length: >= 5 } statuses)
        {
            return Enumerable.Range(0, 4).Select(i => (all[i],
                skill.AsStage(ratios[i], 0, [statuses[i]], statuses[i + 1], false))).ToArray();
        }
        if (script.StartsWith("SoulExpansion", StringComparison.Ordinal) && ratios.Length >= 2 && all.Length >= 2)
            return [(all[0], plain.AsStage(ratios[0])), (all[1], plain.AsStage(ratios[1]))];
        // Vector Shock and Pinpoint Attack II: the second hit lands on the last shown point with the second shown damage.
        if ((script.StartsWith("VectorShock", StringComparison.Ordinal) || script == "PinpointAttack2") && ratios.Length >= 2 && all.Length >= 2)
        {
            long[] shown = skill.ShowDmg;
            // A missing second shown damage becomes 0, and only Pinpoint Attack II sets the final
            // flag.
            return [(all[0], plain.AsStage(ratios[0])), (all[^1], new Data.Config.SkillConfig(plain.AsStage(ratios[1])).AsStage(shown.Length > 1 ? shown[1] : 0,
                0, null, null, script == "PinpointAttack2"))];
        }
        int fallback = HitsByText(script);
        if (fallback <= 0) return null;
        var tick = plain.AsStage(ratios[0]);
        // With several ratios the ticks run evenly from the second point up to, but not including,
        // the last, and a final hit lands on the last point: points 0.1, 0.2 and 0.8 with 6 hits
        // give ticks at 0.2 through 0.7, then 0.8.
        if (ratios.Length > 1 && all.Length >= 2)
        {
            double from = all[1], step = (all[^1] - from) / fallback;
            var last = new Data.Config.SkillConfig(plain.AsStage(ratios[1])).AsStage(skill.ShowDmg.Length > 1 ? skill.ShowDmg[1] : 0,
                0, null, null, false);
            return Enumerable.Range(0, fallback).Select(i => (from + step * i, tick))
                .Concat([(all[^1], last)]).ToArray();
        }
        // When the point count equals the hit count each point is a tick, and with one extra point
        // the first is skipped.
        if (all.Length == fallback) return all.Select(point => (point, tick)).ToArray();
        if (all.Length == fallback + 1) return all.Skip(1).Select(point => (point, tick)).ToArray();
        // Otherwise the hits are spread evenly from the first to the last point: 6 hits over 0.1
        // and 0.6 give a gap of 0.1.
        double gap = (all[^1] - all[0]) / Math.Max(1, fallback - 1);
        return Enumerable.Range(0, fallback).Select(i => (all[0] + gap * i, tick)).ToArray();
    }
}
