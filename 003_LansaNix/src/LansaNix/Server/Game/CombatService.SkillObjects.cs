/*
 * Turns resolved casts into timed combat effects. BossCastAsync runs one boss skill: it checks
 * that the cast serial is still current, optionally charges, turns the boss to face its aim, and
 * broadcasts the timeline. It then starts the cooldown and ground warnings and schedules one hit
 * per entry in HitMs. ApplyRowAsync replays one effect row of a player cast as its own pass,
 * sharing the original cast's landed-status set. TrySpawnSkillObjectAsync and CreateZoneAsync
 * build SkillObject units from skill and NPC config rows, then add them to the owner's
 * SkillObjects list and to the world. The _sessionIds and _skillObjectIds counters are shared
 * across all four methods.
 */
using System.Globalization;
using System.Linq;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using Romsg;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

public sealed partial class CombatService : IGameTicker
{
    /// <summary>
    /// Returns at once if BossCastCurrent rejects the serial, so a cast that has been replaced does
    /// nothing.
    /// </summary>
    private async Task BossCastAsync(MonsterUnit boss, GameSession player, TowerPetUnit pet, BossSkill skill, long serial)
    {
        if (!BossCastCurrent(boss, serial)) return;
        var state = boss.BossSkills!;
        var opts = _monsters.BossOptions;
        var start = Now;
        // The new session id goes into the boss state, the broadcast timeline and every scheduled
        // hit.
        var session = ++_sessionIds;
        var chant = _monsters.BossChant(boss, skill);
        state.ActiveSession = session;
        var role  = player?.Role;
        // With a player, a target needs a role, a living player and the same WorldScene as the
        // boss; otherwise it needs a living pet in that scene. With neither, this is false.
        var hasTarget = player is not null
            ? role != null && !player.Dead && player.WorldScene == boss.WorldScene
            : pet is not null && !pet.Dead && pet.WorldScene == boss.WorldScene;
        var aim = player is null
            ? pet?.Pos ?? boss.Pos                    // no player → the pet, else where the boss stands
            : player.Position.Clone();                // aim at the player they are locked to

        // scripted charge: the boss dashes toward its target before the skill goes off
        if (skill.ChargeEffect > 0 && hasTarget)
            await ChargeAsync(boss, skill, aim);
        // Checked again because the charge was awaited and the cast may have been superseded
        // meanwhile.
        if (!BossCastCurrent(boss, serial)) return;
        // Turns toward the aim point only when there is a live target; otherwise the boss keeps
        // its current facing.
        var face = hasTarget ? MonsterService.Angle(boss.X, boss.Z, aim.X, aim.Z) : boss.Face;
        boss.Face = face;

        var origin = boss.Pos;
        // fall back to where the boss stands
        var center = skill.Area == BossSkillArea.AroundTarget && hasTarget ? aim : origin;
        // Only area skills around self or around the target name a target, using the role id or
        // else the pet uid. Every other case sends 0.
        var targetId = hasTarget && skill.Area is BossSkillArea.AroundSelf or BossSkillArea.AroundTarget
            ? role?.Id ?? pet!.Uid : 0;
        await SendMonsterTimelineAsync(boss, new UseInSkillInfo
        {
            SrcID = boss.Uid, SkillID = skill.Id, TargetId = targetId,
            TargetPos = hasTarget ? aim : origin, Face = face,
            SessionId = session, ChantMs = chant, SkillMs = skill.ActionMs, StartTime = start,
        }, skill.HighLevel);
        // The cooldown is only started for repeatable skills with a positive cooldown, ending at
        // start plus CdMs. For example, a start of 10000 with CdMs 8000 ends at 18000.
        if (!skill.Once && skill.CdMs > 0) await BossCooldownStartedAsync(boss, skill.Id, start + skill.CdMs);
        await FightingAsync(boss);
        BossGroundWarnings(boss, skill, serial, hasTarget ? aim : origin, targetId, chant);
        var show = HitEffect(GameData.Int(skill.Row, "_iScriptShow"));
        for (var i = 0; i < skill.HitMs.Length; i++)
        {
            var first = i == 0;
            // Each hit's offset is shifted by how far the real chant differs from the configured
            // one. With HitMs 1200, a configured chant of 1000 and a real chant of 600, the hit
            // lands after 800 ms. Offsets below zero are clamped to 0, and only index 0 is flagged
            // as the first hit.
            ScheduleRuntime(boss.WorldScene, TimeSpan.FromMilliseconds(Math.Max(0, skill.HitMs[i] + chant - skill.ChantMs)),
                () => BossSkillHitAsync(boss, player, role, pet, skill, serial, session, origin, center, face, show, first, opts));
        }
        _log.LogDebug("Boss {Npc} casts {Skill} (phase {Phase})", boss.Template.NpcId, skill.Id, state.Phase);
    }

    /// <summary>Applies one effect row of a live cast as its own pass; passes after the first are marked as extra
    /// skills, and the first may also move the caster.</summary>
    private async Task ApplyRowAsync(GameSession s, ActiveSkillCast action, bool first, JsonElement row)
    {
        // A row is skipped entirely once the original cast is no longer live.
        if (!Live(s, action)) return;
        var request = action.Request.Clone();
        // The OR keeps a request that is already an extra skill marked as one.
        request.IsExtraSkill |= !first;
        // PinpointAttack2 rows keep the cast's origin, while all other rows start from the
        // caster's current position. StatusLanded is created on the original action if missing, so
        // every row shares one set. SourceEligible keeps checking the original cast.
        var cast = new ActiveSkillCast
        {
            Id = action.Id, OwnerId = action.OwnerId, WorldScene = action.WorldScene,
            SceneGeneration = action.SceneGeneration, Attachment = action.Attachment,
            Request = request, Row = row,
            Origin = Script(row) == "PinpointAttack2" ? action.Origin : s.Position.Clone(),
            StatusLanded = action.StatusLanded ??= new HashSet<long>(),
            StartMs = action.StartMs, ChantMs = action.ChantMs, ActionMs = action.ActionMs,
            Operator = action.Operator,
            SourceEligible = () => Live(s, action),
        };
        // With no target position in the request, the effects are centred on the origin.
        await ApplyEffectsAsync(s, cast, request.TargetPos ?? cast.Origin, null, null, null);
        // Only the first row can move the caster, and only while the cast is still live.
        if (first && Live(s, action) && AlsoMovesCaster(action.Row) is { } move)
            await MoveCasterAsync(s, action, move);
    }

    // ---- SkillObjects -----------------------------------------------------------------------------

    /// <summary>Builds, registers and starts an object for a cast that just resolved. Returns false if this
    /// cast is not an object type.</summary>
    private async Task<bool> TrySpawnSkillObjectAsync(GameSession s, ActiveSkillCast action)
    {
        // Returns true without spawning when the cast's map is no longer current.
        if (!CurrentCastMap(s, action)) return true;
        var row = action.Row;
        var script = Script(row);
        var logic = Numbers(row, "_kLogicData");
        var npc = 0;
        var durationMs = 0;
        var intervalMs = FalconEffectShowScale;
        var protection = 0;
        var charges = 0;
        // Stays -1 unless Meteor_Storm sets a wave count, as TouchesLeft does unless Fire_Wall
        // sets touches.
        var waves = -1;
        var touches = -1;
        var keep = 0;
        var described = new SkillConfig(row).DescData;
        // Reads description entry i as a number, giving 0 when there is no description data.
        double Desc(int i) => described is null ? 0d : Convert.ToDouble(described.ElementAtOrDefault(i), CultureInfo.InvariantCulture);
        var trap = false;
        // The first _kRange value is divided by 100, with a default of 150 giving 1.5.
        var radius = (float)(Numbers(row, "_kRange").FirstOrDefault(150d) / 100d);
        switch (script)
        {
            case "Fire_Wall":
            case "Quagmire":
            case "Fire_Pillar":
            case "Meteor_Storm":
            case "Lord_of_Vermilion":
            case "Lord_of_Vermilion_BD":
            case "Storm_Gust":
                // These scripts need at least three logic values, read as npc, interval and
                // duration. Meteor_Storm also reads a wave count from the sixth value, and
                // Fire_Wall reads touches and keep from description entries 6 and 7.
                if (logic.Length >= 3)
                {
                    npc = (int)logic[0];
                    intervalMs = (int)logic[1];
                    durationMs = (int)logic[2];
                    if (script == "Meteor_Storm" && logic.Length > 5) waves = (int)logic[5];
                    if (script == "Fire_Wall")
                    {
                        touches = (int)Desc(6);
                        keep = (int)Desc(7);
                    }
                }
                break;
            case "Magnus_Exorcismus":
            case "Magnus_ExorcismusBD":
                // The duration is description entry 3 in seconds, split into logic[2] ticks. For
                // example, 10 seconds and 5 ticks give 10000 and 2000.
                if (logic.Length >= 3 && logic[2] > 0d && Desc(3) > 0d)
                {
                    npc = (int)logic[0];
                    durationMs = (int)(Desc(3) * 1000d);
                    intervalMs = (int)(durationMs / logic[2]);
                }
                break;
            case "Sanctuary":
                // Both the duration and the interval come from the description in seconds.
                if (Desc(3) > 0d && Desc(4) > 0d)
                {
                    npc = SanctuaryNpc;
                    durationMs = (int)(Desc(3) * 1000d);
                    intervalMs = (int)(Desc(4) * 1000d);
                }
                break;
            case "ZhongLiYuanYe":
                if (logic.Length >= 2)
                {
                    npc = GravitationFieldNpc;
                    intervalMs = (int)logic[0];
                    durationMs = (int)logic[1];
                }
                break;
            case "Safety_Wall":
            case "Pneuma":
                // Needs eight logic values. The protection type is 1 for Safety_Wall and 2 for
                // Pneuma.
                if (logic.Length >= 8)
                {
                    npc = (int)logic[5];
                    durationMs = (int)logic[2];
                    radius = (float)(logic[7] / 100d);
                    protection = script == "Safety_Wall" ? 1 : 2;
                    charges = (int)logic[3];
                    keep = (int)logic[6];
                }
                break;
            case "LandMine":
                // Trap cases only pick a fixed NPC; their duration, radius and interval are set
                // after the switch.
                npc = 22000016;
                trap = true;
                break;
            case "ClaymoreTrap":
                npc = 22000017;
                trap = true;
                break;
            case "FreezingTrap":
                npc = 22000018;
                trap = true;
                break;
            case "BlastMine":
                npc = 22000019;
                trap = true;
                break;
            default:
                if (script.Contains("Summon", StringComparison.OrdinalIgnoreCase))
                {
                    // Takes the first logic value that names an existing NPCConfig row and gives
                    // it a fixed 30-second life.
                    npc = logic.Select(v => (int)v).FirstOrDefault(v => _data.Row("NPCConfig", v).HasValue);
                    durationMs = 30000;
                }
                break;
        }
        // An unknown script, too few logic values or a missing NPC row all end here with false.
        if (npc == 0 || _data.Row("NPCConfig", npc) is not { } npcRow) return false;

        if (trap)
        {
            var desc = row.TryGetProperty("_kDescData", out var d) && d.ValueKind == JsonValueKind.Array
                ? d.EnumerateArray().ToArray()
                : Array.Empty<JsonElement>();
            // A trap's life is the last description entry in seconds, defaulting to 20000 ms. For
            // example, "15" gives 15000.
            durationMs = desc.Length != 0 && double.TryParse(desc[^1].ToString(), CultureInfo.InvariantCulture, out var seconds)
                ? (int)(seconds * 1000d)
                : 20000;
            radius = 3f;
            intervalMs = 100;
        }
        var pos = action.Request.TargetPos ?? action.Origin;
        // Expiry is at least 1 ms away, and the interval is floored at ReflectGrantsStancePercent.
        // The first tick is due immediately.
        var obj = new SkillObject
        {
            Uid = ++_skillObjectIds,
            SceneEntry = s.SceneEntry, InstanceId = s.InstanceId, RuntimeMap = s.RuntimeMap,
            OwnerSession = s, OwnerId = s.Role.Id, NpcId = npc,
            EntityType = (int)GameData.Int(npcRow, "_iNPCType"),
            Cast = action,
            X = pos.X, Y = pos.Y, Z = pos.Z, Face = action.Request.Face,
            ExpiresMs = Now + Math.Max(1, durationMs),
            IntervalMs = Math.Max(ReflectGrantsStancePercent, intervalMs),
            NextTickMs = Now,
            Radius = radius, Trap = trap,
            ProtectionDistanceType = protection, Charges = charges, WavesLeft = waves, TouchesLeft = touches,
        };
        // Removes the oldest objects of the same script, by rising Uid, until keep minus one
        // remain, so the total including the new one is keep. With keep 2 and three existing, the
        // two oldest go.
        if (keep > 0)
        {
            var stale = s.SkillObjects.Where(o => o.Cast is { } c && Script(c.Row) == script)
                .OrderBy(o => o.Uid).SkipLast(keep - 1).ToArray();
            foreach (var old in stale) await RemoveSkillObjectAsync(old);
        }
        foreach (var skillId in Numbers(npcRow, "_kSkills").Select(v => (int)v))
            obj.Skills.Add(skillId);
        s.SkillObjects.Add(obj);
        await _world.AddUnitAsync(obj);
        // The map is checked again after the awaits above. If it changed, the new object is
        // removed and the method still returns true.
        if (!CurrentCastMap(s, action))
        {
            await RemoveSkillObjectAsync(obj);
            return true;
        }
        // Each _kBuff1 entry is rolled separately, and any that succeed are applied to the caster.
        foreach (var buff in Tuples(row, "_kBuff1"))
            if (RollBuff(buff, out var buffId, out var buffMs))
                await ApplySkillBuffAsync(_character.Stats(s), s, buffId, buffMs, s.Role.Id);
        return true;
    }

    /// <summary>Places a field object for the given NPC at a point, carrying its own extra-skill cast.</summary>
    internal async Task CreateZoneAsync(GameSession s, JsonElement row, int npc, Vec3 center, int durationMs, int intervalMs)
    {
        // Returns silently when the session has no role or the NPC row is missing.
        if (s.Role == null || _data.Row("NPCConfig", npc) is not { } npcRow) return;
        // The zone gets its own extra-skill cast with a fresh id, no chant and a 1 ms action time.
        var cast = new ActiveSkillCast
        {
            Id = ++_sessionIds,
            OwnerId = s.Role.Id, WorldScene = s.WorldScene, SceneGeneration = s.SceneGeneration,
            Attachment = s.Attachment,
            Row = ExtraRow(s, row),
            Request = new CastSkillReq
            {
                SkillId = (int)new SkillConfig(row).Id,
                TargetPos = center.Clone(),
                Face = s.Face,
                IsExtraSkill = true,
            },
            Origin = s.Position.Clone(),
            StartMs = Now, ChantMs = 0, ActionMs = 1,
        };
        var range = new SkillConfig(row).Range;
        // Unlike spawned skill objects, the first tick waits one interval and the expiry is not
        // floored. The radius is the first range value divided by 100, with 150 as the default.
        var obj = new SkillObject
        {
            Uid = ++_skillObjectIds,
            SceneEntry = s.SceneEntry, InstanceId = s.InstanceId, RuntimeMap = s.RuntimeMap,
            OwnerSession = s, OwnerId = s.Role.Id, NpcId = npc,
            EntityType = (int)new NPCConfig(npcRow).NPCType,
            Cast = cast,
            X = center.X, Y = center.Y, Z = center.Z, Face = s.Face,
            ExpiresMs = Now + durationMs,
            IntervalMs = Math.Max(ReflectGrantsStancePercent, intervalMs),
            NextTickMs = Now + intervalMs,
            Radius = (range is { Length: >= 1 } ? range[0] : 150L) / 100f,
        };
        s.SkillObjects.Add(obj);
        await _world.AddUnitAsync(obj);
    }
}
