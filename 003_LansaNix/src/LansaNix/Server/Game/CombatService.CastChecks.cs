/*
 * Runs a character's skill casts on the server. It plays a queued skill lineup one cast at a time,
 * decides whether a new cast replaces the cast in progress, checks the target and the range, and
 * prices, refuses or charges a cast. A lineup starts behind a chant bar and schedules each next
 * step after the previous cast's chant and action time. Before every step it re-checks the
 * LineupRun token, the scene generation and the caster's state, so a newer lineup or a scene
 * change ends the older one. Target checks rewrite req.TargetId and req.TargetPos in place, so
 * later steps see the corrected request. Costs are parsed into CastCosts, validated, then paid;
 * item costs go through a locked economy exchange.
 */
using Google.Protobuf;
using Romsg;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace LansaNix.Server.Game;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Economy;
using LansaNix.Server.Maps;

// Skill casting (CD13C).
// Owns: casts, skill timelines, lineup execution, combat resources.
public sealed partial class CombatService : IGameTicker
{
    /// <summary>
    /// Needs a chant bar, skill plans and progress. Otherwise no lineup starts and any earlier
    /// LineupRun is left as it was.
    /// </summary>
    private void StartLineup(GameSession s, ActiveSkillCast? bar)
    {
        if (bar is null || s.SkillPlans is null || s.Progress is null) return;
        // The current plan's queue is taken in slot-key order, and empty slots (SkillId 0) are
        // dropped.
        var lineup = s.SkillPlans.SkillAssignPlans[s.SkillPlans.CurrentPlanIndex].SkillQueue
            .OrderBy(kv => kv.Key).Select(kv => kv.Value)
            .Where(m => m.SkillId > 0).Select(m => (m.SkillId, m.SkillLevel)).ToList();
        if (lineup.Count == 0) return;
        // A fresh object serves as the run's identity; a later StartLineup replaces it, and
        // pending steps compare by reference and stop.
        var run = new object();
        s.LineupRun = run;
        // Captures scene and generation so steps can detect a scene change. For example, a bar
        // starting 500 ms from now with 1000 ms chant and 300 ms action runs the first step after
        // 1801 ms.
        var step = new LineupStep(s, run, lineup, s.SceneGeneration, s.WorldScene);
        // The chant bar is the server clock's to keep, not the client's.
        ScheduleRuntime(step.WorldScene, TimeSpan.FromMilliseconds(
            Math.Max(0, bar.StartMs - Now) + bar.ChantMs + bar.ActionMs + 1), () => LineupStepAsync(step, 0, false));
    }

    /// <summary>
    /// Plays members from index onward and returns as soon as it schedules the next step, so each
    /// run has at most one pending step. When waited is true, the step skips the chant wait and
    /// goes on instead of waiting a second time.
    /// </summary>
    private async Task LineupStepAsync(LineupStep step, int index, bool waited)
    {
        var s = step.Session;
        while (index < step.Members.Count)
        {
            // Any change of run, death, loading, missing role or progress, or scene ends the run
            // quietly.
            if (s.LineupRun != step.Run || s.Dead || s.SceneLoading || s.Role is null || s.Progress is null ||
                s.SceneGeneration != step.Generation || s.WorldScene != step.WorldScene) return;
            // Another cast still chanting or acting (such as a manual one) delays this same member
            // to 1 ms after that cast's end.
            if (!waited && s.SkillCast is { Cancelled: false } chanting && Now < chanting.StartMs + chanting.ChantMs + chanting.ActionMs)
            {
                var resume = index;
                ScheduleRuntime(step.WorldScene, TimeSpan.FromMilliseconds(
                    chanting.StartMs + chanting.ChantMs + chanting.ActionMs + 1 - Now), () => LineupStepAsync(step, resume, true));
                return;
            }
            var (skillId, queuedLevel) = step.Members[index];
            // An unlearned skill (level 0) is skipped; the queued level is capped by the learned
            // one, e.g. queued 5 with learned 3 resolves RealId(skillId, 3).
            int level = _skills.Level(s.Progress, skillId), current = level > 0 ? _skills.RealId(skillId, Math.Min(queuedLevel, level)) : 0;
            if (current > 0)
            {
                // Lineup casts aim at the caster itself, from its current position and facing.
                await CastAsync(s, new CastSkillReq { SkillId = current, TargetId = s.Role!.Id, TargetPos = s.Position.Clone(), Face = s.Face }, lineup: true);
                // Success shows as a live, uncancelled session cast with this same id; a refused
                // cast falls through, and the loop tries the next member at once.
                if (s.SkillCast is { Cancelled: false } landed && landed.Request.SkillId == current)
                {
                    int next = index + 1;
                    if (next < step.Members.Count)
                        ScheduleRuntime(step.WorldScene, TimeSpan.FromMilliseconds(
                            Math.Max(0, landed.StartMs - Now) + landed.ChantMs + landed.ActionMs + 1), () => LineupStepAsync(step, next, false));
                    else if (s.LineupRun == step.Run) s.LineupRun = null;
                    return;
                }
            }
            // Skipped or refused members advance immediately; waited is reset so the next member
            // checks for chanting again.
            index++;
            waited = false;
        }
        // Every remaining member was skipped or refused.
        if (s.LineupRun == step.Run) s.LineupRun = null;
    }

    // Validate, then take — before the chant is promised.
    private async Task<bool> AdmitCastCostAsync(GameSession s, JsonElement row, CastSkillReq request, CastCosts costs, long id)
    {
        // With no item costs the cast is admitted without any transaction.
        if (costs.Items.Count == 0) return true;
        // The economy record carries the cast id, the raw row, the request serialized as base64,
        // and plan, attachment, scene and non-item costs for that cast.
        var mutation = _character.ProgressionEconomy(s, "cd13c/cast-admit", costs.Items, [],
            new
            {
                id, row = row.GetRawText(), request = Convert.ToBase64String(request.ToByteArray()),
                plan = s.SkillPlans?.CurrentPlanIndex, attachment = s.Attachment?.Generation, scene = s.WorldScene, generation = s.SceneGeneration,
                costs.Attrs, costs.Buffs, costs.Energy, state = "admitted",
            });
        // Items are only removed, with nothing granted; a null result means the exchange did not
        // happen, and admission fails.
        var removed = await _character.ExchangeLockedAsync(s, costs.Items, [], null, false, true, tx => tx.WithEconomy(mutation));
        return removed is not null;
    }
    private Task RefuseCastAsync(GameSession s, CastSkillReq req, int error, long parameter)
        => RefuseCoreAsync(s, req, error, parameter);

    /// <summary>
    /// Sends the failed response with its error and optional parameter, then ends the client's
    /// skill only when no live cast remains.
    /// </summary>
    private async Task RefuseCoreAsync(GameSession s, CastSkillReq req, int error, long parameter)
    {
        var rsp = new CastSkillRsp { Result = error, IsAutoCast = req.IsAutoCast };
        if (parameter != 0)
            rsp.Params.Add(parameter);
        // A live cast records the refused skill id and is not reported as ended.
        if (s.SkillCast is { Cancelled: false } active)
            active.RefusedRequests.Add(req.SkillId);
        await s.SendGameAsync(UseSkill, rsp);
        if (s.SkillCast is not { Cancelled: false })
        {
            // Without a live cast, the client gets an Interrupted end carrying the same error and
            // parameter.
            var end = new SkillEndNotify { SrcID = s.Role?.Id ?? 0, Type = SkillEndNotify.Types.SkillEndType.Interrupted, Result = error };
            if (parameter != 0) end.Params.Add(parameter);
            await s.SendGameAsync(SkillEnd, end);
        }
    }

    // Does a new cast take the caster off the cast in progress (SkillLogic.cs:3907-4002).
    private bool CastYields(ActiveSkillCast active, JsonElement row, CastSkillReq req, long nowMs)
    {
        // Both rows are read as configs: the incoming request's row and the active cast's row.
        var incoming = new SkillConfig(row);
        var current = new SkillConfig(active.Row);
        if (incoming.IsNormalAttack(_data) && current.IsNormalAttack(_data))
            // The client always hands over a target, so "a different target" was every swing.
            return incoming.CancelCast && !SwingInFlight(active, row, req);
        // Other casts follow the active skill's interrupt type, using the time elapsed since it
        // started and the interrupt point from its show template.
        return CastYields(current.InterruptedType, current.Id == incoming.Id,
            nowMs - active.StartMs, SkillShow.InterruptOffset(_data.SkillTemplate(current.ScriptShow), active.ChantMs, active.ActionMs));
    }

    // Pure on purpose: type 1 yields to any other skill, type 2 once its interrupt point is reached.
    internal static bool CastYields(long interruptedType, bool sameSkill, long elapsedMs, int? interruptOffsetMs)
        => interruptedType switch
        {
            1 => !sameSkill,
            2 => interruptOffsetMs is int offset && elapsedMs >= offset - CombatService.SwingJitterMs,
            _ => false,
        };

    // The same request again before the swing has visibly yielded.
    private bool SwingInFlight(ActiveSkillCast active, JsonElement row, CastSkillReq req)
        => req.TargetId != 0 && req.TargetId == active.Request.TargetId && SwingTurnLeft(active, row) > 0;

    /// <summary>
    /// A swing within SwingJitterMs of its end counts as having no turn left.
    /// </summary>
    private int SwingTurnLeft(ActiveSkillCast active, JsonElement row) => Math.Max(0, SwingLeft(active, row) - SwingJitterMs);

    // Milliseconds left on a normal attack that another normal attack would replace.
    private int SwingLeft(ActiveSkillCast? active, JsonElement row)
    {
        // Zero unless both the active cast and the new row are normal attacks and the active cast
        // is not cancelled.
        if (active is null || active.Cancelled
            || !new SkillConfig(row).IsNormalAttack(_data) || !new SkillConfig(active.Row).IsNormalAttack(_data)) return 0;
        // Time remaining until chant plus action ends, clamped to zero and to int range.
        long left = active.StartMs + active.ChantMs + active.ActionMs - Now;
        return left <= 0 ? 0 : (int)Math.Min(left, int.MaxValue);
    }

    // A skill whose hit already showed before its interrupt point still lands when it yields.
    private bool HitShownBeforeYield(ActiveSkillCast action, long nowMs)
    {
        // Decides whether a non-normal-attack cast that is yielding already reached its shown hit.
        var config = new SkillConfig(action.Row);
        // Normal attacks, cancelled or already resolved casts, and a clock still before the cast's
        // start never qualify.
        if (action.Cancelled || action.Resolved || config.IsNormalAttack(_data) || nowMs < action.StartMs) return false;
        var template = _data.SkillTemplate(config.ScriptShow);
        var points = SkillShow.AttackPoints(template);
        // Uses the first attack point, or 0.2 when the template lists none, as the impact offset.
        return HitPrecedesYield(config.InterruptedType, ImpactOffset(template, points.FirstOrDefault(0.2), action.ChantMs, action.ActionMs),
            SkillShow.InterruptOffset(template, action.ChantMs, action.ActionMs), nowMs - action.StartMs);
    }

    private async Task LandShownHitAsync(GameSession s, long nowMs)
    {
        if (s.SkillCast is not { } action || !HitShownBeforeYield(action, nowMs)) return;
        // Marked resolved before the await, so a second call sees Resolved and does not land the
        // hit twice.
        action.Resolved = true;
        await ResolveCastAsync(s, action);
    }

    /// <summary>
    /// Only interrupt type 2 counts. E.g. impact 400 ms and interrupt point 600 ms at elapsed 650
    /// gives true; an impact at 700 ms gives false.
    /// </summary>
    internal static bool HitPrecedesYield(long interruptedType, int impactMs, int? interruptMs, long elapsedMs)
        => interruptedType == 2 && interruptMs is int yieldAt && impactMs <= yieldAt && elapsedMs >= yieldAt - SwingJitterMs;

    // Is this skill row the caster's to use: the world-tree skill always, a skill rule when one
    // answers, otherwise the attack check or the learned level.
    private bool Learned(GameSession s, JsonElement row)
    {
        if (GameData.Int(row, "_iID") == PublicSkill("WorldTreeSkillId")) return true;
        // A missing rule hook, or one that answers null, falls through to the later checks.
        if (MatchSkillRule?.Invoke(s, (int)GameData.Int(row, "_iID")) is bool ruled) return ruled;
        var config = new SkillConfig(row);
        if (config.IsNormalAttack(_data)) return _skills.MayCastAttack(s, config);
        // Compares the learned level of the base skill (_iSkillID) with the row's required
        // _iLevel.
        return _skills.Level(s.Progress, (int)GameData.Int(row, "_iSkillID")) >= GameData.Int(row, "_iLevel");
    }

    // Skill row that actually executes. Wild hunts substitute Melee/Ranged by distance; every
    // caller must agree on that row or cost/respawn/hit drift to the base attack.
    private JsonElement WargHuntRow(GameSession s, JsonElement row, CastSkillReq req)
    {
        // Rows not using the hunt script pass through unchanged.
        var cfg = new SkillConfig(row);
        if (cfg.ScriptLogic != WargHuntScript) return row;
        // The logic data must hold exactly two branches, near then far.
        if (cfg.LogicData is not [var near, var far]) return row;
        // DescData[4] is parsed invariantly as the split distance; e.g. split 5 with the target 7
        // away picks far, and 4 away picks near.
        if (req.TargetPos is { } target && cfg.DescData.Length > 4
            && float.TryParse(cfg.DescData[4], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var split)
            && SkillConfig.Get(_data, Distance(s.Position, target) >= split ? far : near) is { } branch)
        {
            // Prefers the effective row for the branch's real id, else the branch's own row.
            var skill = EffectiveSkillRow(s, _skills.RealId((int)branch.SkillId, (int)branch.Level)) ?? branch.Row;
            // Rewrites the request's skill id so later cost, hit and refusal steps use the branch
            // skill.
            req.SkillId = (int)new SkillConfig(skill).Id;
            return skill;
        }
        // A missing point, a short description, an unparsable split or an unknown branch keeps the
        // base row.
        return row;
    }

    /// <summary>
    /// Only living monsters are found.
    /// </summary>
    private MonsterUnit? FindMonster(long sceneId, long uid) => _world.Map(sceneId).Units.OfType<MonsterUnit>().FirstOrDefault(m => m.Uid == uid && !m.Dead);

    /// <summary>
    /// The dead flag must match exactly: plain lookups find the living only, and revive lookups
    /// find the dead only.
    /// </summary>
    private GameSession? FindPlayer(GameSession s, long uid, bool dead = false) =>
        _world.PlayersIn(s.WorldScene).FirstOrDefault(p => p.Role is not null && p.Role.Id == uid && p.Dead == dead);

    // A numeric key of the public-parameter table.
    private long PublicSkill(string key) => _data.Table("PublicParamConfig").TryGetValue(key, out var p) ? (long)(GameData.Number(p) ?? 0) : 0;
    private static bool Finite(Vec3 p) => float.IsFinite(p.X) && float.IsFinite(p.Y) && float.IsFinite(p.Z);
    /// <summary>
    /// Horizontal distance on X and Z only; height is ignored here and checked separately.
    /// </summary>
    private static float Distance(Vec3 a, Vec3 b) => MonsterService.Distance(a.X, a.Z, b.X, b.Z);

    /// <summary>
    /// _iDistanceMax is in hundredths: 250 gives 2.5, and negatives give 0.
    /// </summary>
    private static float Range(JsonElement row) => Math.Max(0f, GameData.Int(row, "_iDistanceMax") / 100f);

    /// <summary>
    /// Missing or non-array keys give an empty array; non-numeric entries become 0.
    /// </summary>
    private static double[] Numbers(JsonElement row, string key) => row.TryGetProperty(key, out var e) && e.ValueKind == JsonValueKind.Array
        ? e.EnumerateArray().Select(v => GameData.Number(v) ?? 0).ToArray() : [];
    /// <summary>
    /// Only nested arrays are yielded, so malformed tuple entries are skipped silently.
    /// </summary>
    private static IEnumerable<JsonElement> Tuples(JsonElement row, string key) => row.TryGetProperty(key, out var e) && e.ValueKind == JsonValueKind.Array
        ? e.EnumerateArray().Where(v => v.ValueKind == JsonValueKind.Array) : [];

    /// <summary>
    /// A missing or non-string script reads as empty.
    /// </summary>
    private static string Script(JsonElement row) => row.TryGetProperty("_kScriptLogic", out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() ?? "" : "";

    private static bool IsResurrection(JsonElement row) => Script(row) is "Resurrection" or "AcolyteBD4";

    private bool Relation(JsonElement row, bool friendly, bool self = false, int race = 0, bool dead = false)
    {
        // Looks up the row's show template, whose selection list says which targets the skill may
        // touch.
        var template = _data.SkillTemplate(GameData.Int(row, "_iScriptShow"));
        if (template is not { } t || !t.TryGetProperty("m_kSelectInfo", out var selection) || selection.ValueKind != JsonValueKind.Array)
            return friendly == (GameData.Int(row, "_iDmgType") == 3);   // no recipe: hostile spells pass by, kindness doesn't
        // Who the spell CAN touch: the selection list a row DECLARED is exactly what separates
        // a skill that accepts a target from one that refuses it.
        foreach (var wanted in selection.EnumerateArray())
        {
            // The select type is a bit mask, and the subtype narrows it to self or party.
            var type = (int)GameData.Int(wanted, "m_kSelectType");
            var sub = (int)GameData.Int(wanted, "m_kSelectSubType");
            // alive/dead × friend/hostile — friend 2/32, hostile 1/16 — and 4/64 for either.
            if ((type & (dead ? (friendly ? 32 : 16) : (friendly ? 2 : 1))) == 0
                && (type & (dead ? 64 : 4)) == 0) continue;
            if (sub == 2 && !self) continue;           // MYSELF (SkillLogic.cs:4804-4807)
            if (sub == 16 && self) continue;           // PARTY: the caster answers with a seat now
            var races = GameData.Int(wanted, "m_kSelectRaceType");
            // Hostile targets also need a race bit: race 3 tests bit 1<<2 = 4, which a mask of 5
            // contains. Friendly targets, and unset masks or races, skip this test.
            if (friendly || races <= 0 || race <= 0 || (races & (1L << (race - 1))) != 0) return true;
        }
        // No selection entry accepted this kind of target.
        return false;
    }

    // Wall seconds walked since the course began, capped at the world's own walk interval.
    private static double WalkedSeconds(DateTime since) => Math.Clamp((DateTime.UtcNow - since).TotalSeconds, 0, 5);

    // How far a walking caster may have moved since its last walk report.
    private static float WalkSlack(GameSession s) => s.Walking ? (float)(s.Speed / 100d * WalkedSeconds(s.LastWalkUtc)) : 0f;

    // The point nearest the target that the caster can have reached along its walking or facing
    // direction, at most `travelled` away from where it was.
    private static Vec3 WalkPoint(GameSession s, Vec3 origin, Vec3 target, float travelled)
    {
        // The origin stays the answer when neither direction brings the caster closer.
        var best = origin;
        var bestDistance = Distance(origin, target);
        foreach (var degrees in new float[] { s.WalkDir, s.Face })
        {
            // Angles put sin on X and cos on Z, so 0° points along +Z.
            double radians = degrees * Math.PI / 180d;
            float sin = (float)Math.Sin(radians), cos = (float)Math.Cos(radians);
            // Projects the offset to the target onto the direction, clamped to [0, travelled];
            // e.g. facing 90°, target at X=3, travelled 2 gives the point (2, 0).
            float along = Math.Clamp((target.X - origin.X) * sin + (target.Z - origin.Z) * cos, 0f, travelled);
            var point = new Vec3 { X = origin.X + sin * along, Y = origin.Y, Z = origin.Z + cos * along };
            if (Distance(point, target) < bestDistance)
            {
                bestDistance = Distance(point, target);
                best = point;
            }
        }
        return best;
    }

    // 0, or the refusal code: resolves the cast's target and point, then checks sight, range,
    // height and the line between caster and point.
    private int ValidateTarget(GameSession s, JsonElement row, CastSkillReq req, Vec3 origin, float slack = 0f, float askedRange = 0f)
    {
        int release = (int)GameData.Int(row, "_iRelease");
        var config = new SkillConfig(row);
        // Seat-aimed skills use the first of TargetsId when no single target is given. They drop
        // an unhittable monster, default the point to the origin, and skip every range check.
        if (AimsFromSeat?.Invoke(s, (int)config.Id) ?? false)
        {
            if (req.TargetId == 0 && req.TargetsId.Count > 0) req.TargetId = req.TargetsId[0];
            var aimed = FindMonster(s.WorldScene, req.TargetId);
            if (aimed is null || !CanHitMonster(s, aimed)) req.TargetId = 0;
            req.TargetPos ??= origin.Clone();
            return 0;
        }
        var monster = FindMonster(s.WorldScene, req.TargetId);
        bool revive = IsResurrection(row);
        var player = req.TargetId == s.Role!.Id ? s : FindPlayer(s, req.TargetId, revive);
        var eventTarget = EventTarget(s, req.TargetId);
        Vec3 point;
        // Release 1 targets a unit. Priority: a hittable hostile monster, an event target (not for
        // revives), a player whose dead state matches the revive flag, then the caster itself when
        // no target was given.
        if (release == 1)
        {
            if (monster is not null && CanHitMonster(s, monster) && Relation(row, false, false, monster.Template.Race, false))
                point = monster.Pos;
            else if (!revive && eventTarget is not null)
                point = eventTarget.Position;
            else if (player is not null && player.Dead == revive && Relation(row, true, ReferenceEquals(player, s), 0, revive)
                     && (!revive || !_buffs.HasForbidden(player, 16)))
                point = player.Position;
            else if (req.TargetId == 0 && Relation(row, true, true, 0, false))
            {
                // An empty target becomes a self-cast when the row allows touching oneself.
                req.TargetId = s.Role.Id;
                point = s.Position;
            }
            else return 3022;
            req.TargetPos = point.Clone();
            if (revive)
            {
                // A caster cannot revive itself; the world-tree skill needs the item-revive
                // handler, and other revives need the offer handler.
                if (ReferenceEquals(player, s)) return 3022;
                if (req.SkillId == PublicSkill("WorldTreeSkillId") ? ReviveItemSkill is null : ReviveOffer is null) return 566;
                if (ReviveCheck?.Invoke(player!) is int refused && refused != 0) return refused;
            }
        }
        else if (release is 7 or 8)
        {
            // Releases 7 and 8 need an explicit point, which the sight, range and height checks
            // below then test.
            if (req.TargetPos is null) return 3022;
            point = req.TargetPos;
        }
        else
        {
            // Ground casts: reach is the largest of row range, asked range and first config range
            // (in hundredths), plus 1 and slack; e.g. 3, 0 and 400 give 4 + 1 = 5.
            float reach = Math.Max(Math.Max(Range(row), askedRange), config.Range.FirstOrDefault() / 100f) + 1f + slack;
            // A point missing or out of reach snaps to the origin instead of refusing.
            if (req.TargetPos is null || Distance(origin, req.TargetPos) > reach) req.TargetPos = origin.Clone();
            // For range type 1, a target beyond reach plus the monster's damage radius is dropped;
            // this branch always returns 0.
            if (config.RangeType == 1 && reach > 1f + slack && (monster?.Pos ?? eventTarget?.Position) is { } aim
                && Distance(origin, aim) > reach + (monster?.Template.DamageRadius ?? 0f))
                req.TargetId = 0;
            return 0;
        }
        if (!_buffs.CanSeePosition(s, point)) return 3022;
        float distance = Distance(origin, point);
        // A walking caster is measured from its nearest reachable point, less a 1-unit tolerance.
        float reached = slack > 0f ? Distance(WalkPoint(s, origin, point, slack), point) - 1f : distance;
        float radius = monster?.Template.DamageRadius ?? 0f;
        // Minimum distance is eased by slack; the maximum allows the monster's radius plus 0.5.
        if (distance < config.DistanceMin / 100f - slack || reached > Math.Max(Range(row), askedRange) + radius + 0.5f) return 3024;
        // Height range is in hundredths; 0 disables the check.
        float height = GameData.Int(row, "_iHeightRange") / 100f;
        if (height > 0f && MathF.Abs(origin.Y - point.Y) > height) return 3025;
        // Blocking applies only when PassBlock is 2, and the monster is passed only for unit
        // targets.
        if (config.PassBlock == 2 && (SkillLineBlocked?.Invoke(s, release == 1 ? monster : null, origin, point) ?? false)) return 3026;
        return 0;
    }

    private bool ItemAllowedInMap(GameSession s, int entry)
        => _data.Row("ItemConfig", entry) is { } row && ItemMapLimit.Allows(_data, s.SceneEntry, row);

    // The skill row's `_kCost` tuples, summed by kind: attributes (HP/SP), items, buff piles, energy.
    private CastCosts ResolveCosts(GameSession s, JsonElement row)
    {
        var costs = new CastCosts();
        var stats = _character.Stats(s);
        foreach (var tuple in Tuples(row, "_kCost"))
        {
            var cost = tuple.EnumerateArray().Select(v => (long)(GameData.Number(v) ?? 0)).ToArray();
            // A two-element tuple of kind 4 is skipped rather than treated as invalid.
            if (cost is [4, _]) continue;
            // Any other tuple shorter than three values makes the whole cost invalid.
            if (cost.Length < 3)
            {
                costs.Invalid = true;
                continue;
            }
            int key = (int)cost[1];
            // The flat amount is the fourth value when present, else the third.
            long amount = cost.Length > 3 ? cost[3] : cost[2];
            // HP/SP handling needs four values and key 2000 or 2001; other kind 1 or 7 tuples fall
            // to default and mark the cost invalid.
            bool hpOrSp = cost.Length >= 4 && key is 2000 or 2001;
            switch (cost[0])
            {
                case 1 when hpOrSp:
                    // Kind 1 adds basis points of stat 101 or 102; e.g. [1,2000,500,30] with stat
                    // 101 at 2000 gives 30 + 2000·500/10000 = 130.
                    amount += stats[key == 2000 ? 101 : 102] * cost[2] / 10_000;
                    costs.Attrs[key] = costs.Attrs.GetValueOrDefault(key) + Math.Max(0, amount);
                    break;
                case 7 when hpOrSp:
                    // Kind 7 charges basis points (the fourth value) of the stat named by the
                    // third value.
                    costs.Attrs[key] = costs.Attrs.GetValueOrDefault(key) + Math.Max(0, stats[(int)cost[2]] * cost[3] / 10_000);
                    break;
                case 2:
                    // Items stay as a list, so repeated item ids are not merged.
                    costs.Items.Add((key, Math.Max(0, cost[2])));
                    break;
                case 3:
                    // Buff piles and energy are summed per id, with negatives floored to 0.
                    costs.Buffs[key] = costs.Buffs.GetValueOrDefault(key) + Math.Max(0, cost[2]);
                    break;
                case 8:
                    costs.Energy[key] = costs.Energy.GetValueOrDefault(key) + Math.Max(0, amount);
                    break;
                default:
                    costs.Invalid = true;
                    break;
            }
        }
        // SP is adjusted once, after every tuple is summed.
        if (costs.Attrs.TryGetValue(2001, out var sp))
            costs.Attrs[2001] = ModifiedSpCost(stats, sp);
        return costs;
    }

    // (0, 0), or the refusal code with the attribute or buff that falls short. HP may not be spent to zero.
    private (int Error, long Parameter) ValidateCosts(GameSession s, CastCosts costs)
    {
        // Malformed costs refuse with 3018 before any stat is read.
        if (costs.Invalid) return (3018, 0);
        var stats = _character.Stats(s);
        foreach (var (attr, amount) in costs.Attrs)
            if (amount > stats[attr] || attr == 2000 && amount >= stats[attr]) return (3013, attr);
        foreach (var (buff, piles) in costs.Buffs)
            if (!_buffs.HasBuffPiles(s, buff, (int)piles)) return (3015, buff);
        return (0, 0);
    }

    /// <summary>
    /// Pays attributes and buff piles only; nothing here re-validates the amounts.
    /// </summary>
    private async Task PayCostsAsync(GameSession s, CastCosts costs)
    {
        if (costs.Attrs.Count > 0)
        {
            var stats = _character.Stats(s);
            // Both values are written in one call, and a missing key subtracts 0.
            await _character.SetHpSpAsync(s, stats[2000] - costs.Attrs.GetValueOrDefault(2000), stats[2001] - costs.Attrs.GetValueOrDefault(2001));
        }
        foreach (var (buff, piles) in costs.Buffs)
            await _buffs.ConsumeBuffPilesAsync(s, buff, (int)piles);
    }
}
