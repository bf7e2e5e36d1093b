using Google.Protobuf;
using Microsoft.Extensions.Options;
using LansaNix.Panel;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;
using Romsg;
using System.Text.Json;

namespace LansaNix.Server.Game;

public sealed partial class TerritoryWarsService
{
    /// <summary>Publishes the siege objects whose health changed since it was last sent.</summary>
    private async Task SiegePublishObjectsAsync(SiegeRun battle)
    {
        var msg = new GlobalObjectDataNotify();
        foreach (var (point, m) in battle.Objects)
        {
            if (!SiegeGlobal(m))
            {
                continue;
            }
            var hp = m.Dead ? 0 : Math.Max(0, m.Hp);
            // An object whose health is unchanged since the last send says nothing new.
            if (battle.SentHp.TryGetValue(point, out var sent) && sent == hp)
            {
                continue;
            }
            battle.SentHp[point] = hp;
            msg.GlobalDatas[m.Uid] = SiegeGlobalEntry(point, m);
        }
        if (msg.GlobalDatas.Count > 0)
        {
            await RoleFanout.EachAsync(SiegeLoadedMembers(battle), member => Send(member, GlobalObjectNotify, msg));
        }
    }

    /// <summary>Whether an object's point may hold a unit now: point 214 only during the build
    /// stage, point 268 from stage 2 on, any other point once its refresh window has ended.</summary>
    private bool SiegePointStands(SiegeRunState r, int point)
    {
        if (point == SiegeCampGatePoint)
        {
            return r.Stage == 0;
        }
        if (point == 268)
        {
            return r.Stage >= 2;
        }
        return !r.Refresh.TryGetValue(point, out var window) || window is not { Length: 2 }
            || _clock.Now * 100 >= window[1];
    }

    private bool SiegeProtected(MonsterUnit m) => _buffs.UnitBuffs(m).Any(b => b.ConfigId == BattleStartProtection);

    /// <summary>The siege scene's object rows: its respawn rows for the spawned NPCs, with the
    /// 4900010 row at point 45 moved to point 286, leaving out the contested attacker's revive
    /// point, the duplicate points and points at the origin; ordered by point and cached.</summary>
    private (int NpcPoint, int Npc, bool SpawnOnGround)[]? _siegeObjectRows;
    private (int NpcPoint, int Npc, bool SpawnOnGround)[] SiegeObjectRows()
    {
        if (_siegeObjectRows != null)
        {
            return _siegeObjectRows;
        }
        var map = _maps.Map(SiegeScene) ?? throw new InvalidOperationException("Siege scene 2230101 is absent");
        return _siegeObjectRows = NpcLevelPointRespawnConfig.All(_data)
            .Where(r => r.Mapid == SiegeScene && SiegeSpawnedNpcs.Contains(r.Npcid))
            .Select(r => (NpcPoint: (int)(r.Npcid == 4900010 && r.Respawnpointid == 45 ? 286L : r.Respawnpointid), Npc: (int)r.Npcid, SpawnOnGround: r.NotGroundBorn == 0))
            .Where(r => r.NpcPoint != SiegeContestedAttackerRevive
                && !SiegeDuplicatePoints.Contains(r.NpcPoint)
                && (!map.Points.TryGetValue(r.NpcPoint, out var at) || at.X != 0f || at.Y != 0f || at.Z != 0f))
            .OrderBy(r => r.NpcPoint).ToArray();
    }

    private static int? SiegeObjectPoint(SiegeRun battle, MonsterUnit m)
    {
        foreach (var (point, unit) in battle.Objects)
        {
            if (ReferenceEquals(unit, m))
            {
                return point;
            }
        }
        return null;
    }

    /// <summary>Spawns every object row whose point is free, not destroyed and standing,
    /// restoring its saved health and clearing its refresh and placement marks. Returns
    /// whether anything was spawned.</summary>
    private async Task<bool> SiegeSpawnObjectsAsync(SiegeRun battle)
    {
        if (battle.Room.Closed || battle.State.Settled)
        {
            return false;
        }
        var map = _maps.Map(SiegeScene)
            ?? throw new InvalidOperationException("Siege scene 2230101 is absent");
        var spawned = false;
        var refreshed = false;
        foreach (var (point, npc, onGround) in SiegeObjectRows())
        {
            if (battle.Objects.ContainsKey(point) || battle.State.Destroyed.Contains(point)
                || !SiegePointStands(battle.State, point))
            {
                continue;
            }
            if (!map.Points.TryGetValue(point, out var spot))
            {
                throw new InvalidOperationException($"Siege object point {point} is absent from scene 2230101");
            }
            var unit = await _instances.SpawnAsync(battle.Room, npc, spot, 10000, 10000, SiegeTemplate(npc), onGround);
            if (unit is null)
            {
                break;
            }
            if (battle.State.ObjectHp.TryGetValue(point, out var hp) && hp > 0)
            {
                unit.Hp = Math.Min(unit.Hp, hp);
            }
            SiegeHoldsDamage(unit);
            battle.Objects[point] = unit;
            refreshed |= battle.State.Refresh.Remove(point) | battle.State.PlacedLadders.Remove(point);
            spawned = true;
        }
        if (refreshed)
        {
            await SaveAsync(state, "state");
        }
        return spawned;
    }

    /// <summary>Marks a spawned object as keeping its damage, and as staying out of battle
    /// unless its AI may fight.</summary>
    private void SiegeHoldsDamage(MonsterUnit actor)
    {
        actor.KeepsDamage = true;
        actor.StaysOutOfBattle = NPCConfig.Get(_data, actor.Template.NpcId) is not { } npc
            || AIConfig.Get(_data, npc.Ai) is not { CanInBattle: 1 };
    }

    /// <summary>Whether a member may strike an object: the siege runs, the member takes part,
    /// the object is selectable, belongs to camp 1 or 2 other than the member's and is not
    /// protected.</summary>
    private bool SiegeObjectHittable(GameSession s, SiegeRun battle, MonsterUnit m)
        => SiegeActive(battle) && SiegeMember(s, battle)
            && NPCConfig.Get(_data, m.Template.NpcId) is { NoSelected: 0, Camp: >= 1 and <= 2 } npc
            && npc.Camp != CampOf(s) && !SiegeProtected(m);

    /// <summary>A siege object killed by a member: the kill is committed under the gate unless
    /// the battle has closed or settled meanwhile.</summary>
    private async Task SiegeObjectKilledAsync(GameSession s, SiegeRun battle, int point)
    {
        using var reservation = await EnterGateAsync("territory/siege object kill", s, null, false);
        using var stagedTerritoryState = StageState();
        try
        {
            if (battle.Room.Closed || battle.State.Settled)
            {
                return;
            }
            await SiegeObjectDestroyedAsync(battle, point);
        }
        finally
        {
            stagedTerritoryState.Dispose();
            _gate.Release();
            reservation?.Dispose();
        }
    }

    private async Task SiegeObjectDestroyedAsync(SiegeRun battle, int point)
    {
        var r = battle.State;
        if (r.Destroyed.Contains(point) || r.Refresh.ContainsKey(point))
        {
            return;
        }
        var stage = r.Stage;
        var walls = SiegeActiveWalls(r).ToHashSet();
        var refresh = SiegeRefreshes(r, point);
        if (refresh)
        {
            r.Refresh[point] = SiegeRefreshWindow(point);
        }
        else
        {
            r.Destroyed.Add(point);
        }
        r.PlacedLadders.Remove(point);
        r.ObjectHp.Remove(point);
        await SaveAsync(state, "state");
        await SiegePublishObjectsAsync(battle);
        if (refresh)
        {
            battle.Objects.Remove(point);
            battle.SentHp.Remove(point);
        }
        await SiegeAdvanceStageAsync(battle);
        var added = SiegeKillAddsTime(r, point);
        if (added)
        {
            await SaveAsync(state, "state");
        }
        if (r.Stage != stage && !added)
        {
            return;
        }
        if (added || refresh || !walls.SetEquals(SiegeActiveWalls(r)))
        {
            await SiegeBroadcastBaseAsync(battle);
        }
    }

    /// <summary>Commits objects found dead, records the health of wounded ones and publishes
    /// what changed. The crystal is left to its own checks.</summary>
    private async Task SiegeObjectsClockAsync(SiegeRun battle)
    {
        foreach (var (point, m) in battle.Objects.ToArray())
        {
            if (point == SiegeCrystalPoint)
            {
                continue;
            }
            if (m.Dead)
            {
                await SiegeObjectDestroyedAsync(battle, point);
            }
            else if (m.Hp < m.Template.MaxHp && battle.State.ObjectHp.GetValueOrDefault(point) != m.Hp)
            {
                battle.State.ObjectHp[point] = m.Hp;
                _siegeDirty = true;
            }
        }
        await SiegePublishObjectsAsync(battle);
    }

    /// <summary>Stage timing in seconds: where the current stage began, when the build stage
    /// ends and when the current stage ends.</summary>
    private static long SiegeStageStart(SiegeRunState r) => r.Stage == 0 ? r.Start : r.StageStart;
    private static long SiegePrepareEnd(SiegeRunState r) => r.PrepareEnd > 0 ? Math.Min(r.PrepareEnd, r.Start + SiegeStageMaxSeconds[0]) : r.Start + SiegeStageMaxSeconds[0];
    private static long SiegeStageEnd(SiegeRunState r) => r.Stage == 0 ? SiegePrepareEnd(r) : Math.Min(SiegeStageStart(r) + SiegeStageMaxSeconds[Math.Clamp(r.Stage, 0, 3)] + r.StageAdded, r.End);
    private int SiegeNextStage(SiegeRunState r) => r.Stage switch
    {
        0 when _clock.Now >= SiegePrepareEnd(r) => 1,
        1 when r.Destroyed.Contains(SiegeGatePoint) => 2,
        2 when SiegeInnerTowers.All(r.Destroyed.Contains) => 3,
        _ => r.Stage,
    };

    /// <summary>Moves the siege through as many stages as are due, then saves, applies the
    /// gate rules, broadcasts the base info and tracks the players.</summary>
    private async Task SiegeAdvanceStageAsync(SiegeRun battle)
    {
        var r = battle.State;
        if (r.Settled)
        {
            return;
        }
        var previous = r.Stage;
        var next = SiegeNextStage(r);
        while (next != r.Stage)
        {
            r.StageStart = r.Stage == 0 ? SiegePrepareEnd(r) : _clock.Now;
            r.Stage = next;
            r.StageAdded = r.LastAdded = 0;
            next = SiegeNextStage(r);
        }
        if (r.Stage == previous)
        {
            return;
        }
        await SaveAsync(state, "state");
        await SiegeGateRulesAsync(battle);
        await SiegeBroadcastBaseAsync(battle);
        SiegeTrack(battle, r.Players.Keys);
    }

    /// <summary>Sends every loaded member the base info, marked as a change.</summary>
    private Task SiegeBroadcastBaseAsync(SiegeRun battle)
    {
        var info = SiegeBaseInfo(battle);
        info.ChangeType = DungeonBaseInfoNotify.Types.eChangeType.Change;
        return RoleFanout.EachAsync(SiegeLoadedMembers(battle), member => Send(member, 30401, info));
    }

    /// <summary>From stage 1 on: removes the start protection from the gate and takes the camp
    /// gate out of the room, telling the loaded members it has gone.</summary>
    private async Task SiegeGateRulesAsync(SiegeRun battle)
    {
        if (battle.State.Stage < 1)
        {
            return;
        }
        if (battle.Objects.GetValueOrDefault(SiegeGatePoint) is { } gate && !gate.Dead && SiegeProtected(gate))
        {
            await _buffs.RemoveUnitConfigAsync(gate, BattleStartProtection);
        }
        if (battle.Objects.Remove(SiegeCampGatePoint, out var campGate))
        {
            battle.SentHp.Remove(SiegeCampGatePoint);
            await _instances.RemoveMonsterAsync(battle.Room, campGate);
            var data = SiegeGlobalEntry(SiegeCampGatePoint, campGate);
            data.Hp = 0;
            var notify = new GlobalObjectDataNotify { GlobalDatas = { [campGate.Uid] = data } };
            await RoleFanout.EachAsync(SiegeLoadedMembers(battle), member => Send(member, GlobalObjectNotify, notify));
        }
    }

    private static IEnumerable<DungeonVar> SiegeVars(SiegeRun battle)
    {
        var r = battle.State;
        yield return SiegeWallVar(r);
        yield return new DungeonVar
        {
            VarId = TopBarStateVar,
            Vi64 = { r.Stage },
        };
        var end = SiegeStageEnd(r) * 100;
        if (r.Stage == 0)
        {
            yield return new DungeonVar
            {
                VarId = TopBarTimestampVar,
                Vi64 = { end },
            };
        }
        else
        {
            yield return new DungeonVar
            {
                VarId = StageCountdownVar,
                Vi64 = { end, r.LastAdded },
            };
        }
        if (battle.Objects.GetValueOrDefault(SiegeGatePoint) is { } gate)
        {
            yield return new DungeonVar
            {
                VarId = GateNpcUidVar,
                Vi64 = { gate.Uid },
            };
        }
    }

    /// <summary>The tags of each cannon skill: the cannon NPC's own tags and, where the skill's
    /// third logic value names a bullet NPC, that bullet's tags. Cached once.</summary>
    private Dictionary<long, long[]>? _skillTags;
    private Dictionary<long, long[]> SkillTags()
    {
        if (_skillTags != null)
        {
            return _skillTags;
        }
        var tags = new Dictionary<long, HashSet<long>>();
        foreach (var row in GVGCannonConfig.All(_data))
        {
            if (!tags.TryGetValue(row.SkillId, out var skill))
            {
                tags[row.SkillId] = skill = [];
            }
            if (NPCConfig.Get(_data, row.NpcId) is { } cannon)
            {
                skill.UnionWith(cannon.NpcTag);
            }
            if (SkillConfig.Get(_data, row.SkillId) is { } definition
                && definition.LogicData is { Length: >= 3 } logic
                && NPCConfig.Get(_data, logic[2]) is { } bullet
                && bullet.NPCType == BulletNpcType)
            {
                skill.UnionWith(bullet.NpcTag);
            }
        }
        return _skillTags = tags.ToDictionary(t => t.Key, t => t.Value.ToArray());
    }

    /// <summary>Scales the damage by every configured (skill tag, NPC tag, rate) triple whose
    /// skill tag the source carries and whose NPC tag the target carries.</summary>
    private long TagDamage(long[] source, long[] target, long damage)
    {
        foreach (var key in SiegeTagDamageParams)
        {
            if (ParamArray(key) is not [var skillTag, var npcTag, var rate]
                || !source.Contains(skillTag) || !target.Contains(npcTag))
            {
                continue;
            }
            damage = damage * (10000 + rate) / 10000;
        }
        return damage;
    }

    /// <summary>Applies the tag rules to a skill row's damage against a target; untagged
    /// skills and targets keep the damage as it is.</summary>
    private long SiegeTagDamage(MonsterUnit target, JsonElement row, long damage)
    {
        var source = SkillTags().GetValueOrDefault(new SkillConfig(row).Id);
        if (source is not { Length: > 0 }
            || NPCConfig.Get(_data, target.Template.NpcId) is not { NpcTag.Length: > 0 } npc)
        {
            return damage;
        }
        return TagDamage(source, npc.NpcTag, damage);
    }

    /// <summary>The archer's template made aggressive and leashed to its attack range; no
    /// special template for any other object.</summary>
    private MonsterTemplate? SiegeTemplate(int npc)
    {
        if (npc != SiegeArcherNpc || _monsters.Template(npc) is not { } stand)
        {
            return null;
        }
        return stand with { Aggressive = true, LeashDistance = stand.AttackRange };
    }

    /// <summary>Whether a camp object in a siege instance leaves a player alone: the player is
    /// in no siege, in another one, or in the object's own camp.</summary>
    private bool SiegeSpares(MonsterUnit m, GameSession p)
        => m.SceneEntry == SiegeScene && m.InstanceId != 0
            && NPCConfig.Get(_data, m.Template.NpcId) is { Camp: >= 1 and <= 2 } attacker
            && (p.SiegeBattle is not { } battle || battle.Room.Id != m.InstanceId || CampOf(p) == attacker.Camp);

    private static bool SiegeRefreshes(SiegeRunState r, int point)
        // The ram's point refreshes only while the gate stands.
        => SiegeRefreshMs.ContainsKey(point) && (point != SiegeRamPoint || !r.Destroyed.Contains(SiegeGatePoint));

    /// <summary>A refresh window starting now and ending after a random span from the
    /// point's range.</summary>
    private long[] SiegeRefreshWindow(int point)
    {
        var start = _clock.Now * 100;
        var (low, high) = SiegeRefreshMs[point];
        return [start, start + Random.Shared.Next(low, high + 1)];
    }

    private static DungeonNpcRefreshModuleData SiegeRefreshData(SiegeRunState r)
    {
        var result = new DungeonNpcRefreshModuleData();
        foreach (var (point, window) in r.Refresh)
        {
            if (window is [var start, var end])
            {
                result.NpcRefreshTime[point] = new NpcRefreshTime { NpcPointId = point, RefreshStartTime = start, RefreshEndTime = end };
            }
        }
        return result;
    }

    /// <summary>A tower kill after the build stage adds its seconds to the current stage, as
    /// far as the siege's end allows. Returns whether any time was added.</summary>
    private static bool SiegeKillAddsTime(SiegeRunState r, int point)
    {
        if (r.Stage < 1 || !SiegeNpcData.TryGetValue(point, out var type))
        {
            return false;
        }
        var addSeconds = type switch
        {
            SiegeObjectType.OuterTower => SiegeKillAddSeconds[0],
            SiegeObjectType.InnerTower => SiegeKillAddSeconds[1],
            _ => 0,
        };
        if (addSeconds == 0)
        {
            return false;
        }
        var before = SiegeStageEnd(r);
        r.StageAdded += addSeconds;
        var added = SiegeStageEnd(r) - before;
        if (added <= 0)
        {
            return false;
        }
        r.LastAdded = added * 100;
        return true;
    }

    /// <summary>From stage 1 on: sends the ladders and the ram off, marks arrived ladders as
    /// placed, holds an unescorted ram, lets the ram strike and the archers shoot.</summary>
    private async Task SiegeUnitsClockAsync(SiegeRun battle)
    {
        var r = battle.State;
        if (r.Stage < 1 || battle.Room.Closed || _maps.Map(SiegeScene) is not { } map)
        {
            return;
        }
        var placed = false;
        foreach (var ladder in SiegeLadders)
        {
            if (battle.Objects.GetValueOrDefault(ladder.Point) is not { Dead: false } m)
            {
                continue;
            }
            SiegeSetOff(m, map, ladder.End);
            if (m.March is { Arrived: true } && r.PlacedLadders.Add(ladder.Point))
            {
                placed = true;
            }
        }
        if (battle.Objects.GetValueOrDefault(SiegeRamPoint) is { Dead: false } ram)
        {
            SiegeSetOff(ram, map, SiegeRamEnd);
            if (ram.March is { Arrived: false })
            {
                await _monsters.HoldMarchAsync(ram, !SiegeRamEscorted(battle, ram));
            }
            await SiegeRamStrikesAsync(battle, ram);
        }
        await SiegeArchersShootAsync(battle);
        if (placed)
        {
            await SaveAsync(state, "state");
            await SiegeBroadcastBaseAsync(battle);
        }
    }

    /// <summary>Starts a unit marching to its end point, leashed to where it stands, unless it
    /// is already marching or the point is missing.</summary>
    private static void SiegeSetOff(MonsterUnit unit, MapWorld map, int end)
    {
        if (unit.March != null || !map.Points.TryGetValue(end, out var to))
        {
            return;
        }
        unit.March = new MonsterMarch(to.X, to.Z, 1f) { LeashX = unit.X, LeashZ = unit.Z };
    }

    /// <summary>Whether a living camp-1 member is within escort reach of the ram.</summary>
    private static bool SiegeRamEscorted(SiegeRun battle, MonsterUnit ram)
        => SiegeLoadedMembers(battle).Any(
            s => s is { Dead: false } && CampOf(s) == 1
                && MonsterService.Distance(ram, s) <= SiegeRamEscortRadius);

    /// <summary>The arrived ram strikes an unprotected standing gate once per its AI's attack
    /// period; a gate brought down is committed as destroyed.</summary>
    private async Task SiegeRamStrikesAsync(SiegeRun battle, MonsterUnit ram)
    {
        if (ram.March is not { Arrived: true }
            || battle.Objects.GetValueOrDefault(SiegeGatePoint) is not { Dead: false } gate
            || SiegeProtected(gate))
        {
            return;
        }
        var now = MonsterService.NowMs;
        if (now < ram.NextSwingMs)
        {
            return;
        }
        var period = NPCConfig.Get(_data, 4900002)?.Ai is { } aiId
            && AIConfig.Get(_data, aiId) is { AttackTickTime: > 0 } ai ? ai.AttackTickTime : 100;
        ram.NextSwingMs = now + period;
        var radius = ((NPCConfig.Get(_data, 4900002)?.PrefabRadius ?? 0)
            + (NPCConfig.Get(_data, gate.Template.NpcId)?.PrefabRadius ?? 0)) / 100f;
        if (!await _combat.MonsterStrikeAsync(ram, gate, radius, damage => damage))
        {
            return;
        }
        if (gate.Dead)
        {
            await SiegeObjectDestroyedAsync(battle, SiegeGatePoint);
        }
    }
}
