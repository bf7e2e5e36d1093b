/*
 * Runs the territory-war battle tick and the systems around it. On battle stages it creates a
 * saved record for each qualifying zone. For each saved battle it either removes players after
 * settlement or settles it at End, or it advances point capture, scores, resources and fatigue and
 * pushes object state to members. It also keeps fatigue stacks, runs the entry queue with an area
 * check and a delayed admission, and handles entering, leaving and configuring cannons. State is
 * shared through `state.Battles` (persisted at the end of each battle tick), the live `_battles`
 * rooms, `_queue`, `_cannons` and `_operators`.
 */
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;
using Google.Protobuf;
using MessagePack;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class TerritoryWarsService : IGameTicker
{
    private async Task BattleClockAsync()
    {
        var stage = _clock.Current;
        // On stage types 5, 6, 9, 10, 13 and 14, a record is created for each zone of the round
        // that has none yet and has at least one qualifier; a statistics id is allocated only when
        // a record is made.
        if (stage.Type is 5 or 6 or 9 or 10 or 13 or 14) foreach (var zone in BattleZones(stage.Round))
            if (!state.Battles.ContainsKey(BattleKey(stage.Round, zone)) && QualifiedFor(zone).Length > 0)
                state.Battles[BattleKey(stage.Round, zone)] = MakeBattle(stage.Round, zone,
                    await AllocateStatisticsIdAsync());
        // Iterating a snapshot lets settlement change `state.Battles` during the loop without
        // breaking the enumeration.
        foreach (var (key, saved) in state.Battles.ToArray())
        {
            // `battle` is null when no live room exists for the key; the saved record is still
            // settled at End.
            _battles.TryGetValue(key, out var battle);
            if (saved.Settled)
            {
                // Once GVGEndAutoLeaveTime (default 5) has passed after End, members still in this
                // battle are removed unless they are loading a scene; a settled record gets no
                // further updates.
                if (battle != null && _clock.Now >= saved.End + Gvg("GVGEndAutoLeaveTime", 5))
                    await RoleFanout.EachAsync(battle.Room.ActiveMembers.Select(m => m.Session), async s =>
                    {
                        if (s.TerritoryBattle == battle && !s.SceneLoading) await _instances.LeaveAsync(s);
                    });
                continue;
            }
            if (_clock.Now >= saved.End) { await SettleAsync(key); continue; }
            // Time is counted from the later of LastTick and Start and clamped to 0..5. Example:
            // LastTick 100, Start 90, Now 108 gives 8, which is clamped to 5. Before Start the
            // difference is negative and becomes 0.
            var elapsed = Math.Clamp(_clock.Now - Math.Max(saved.LastTick, saved.Start), 0, 5);
            // LastTick moves forward even when the room is missing or the battle has not started,
            // so later ticks do not credit that gap.
            saved.LastTick = _clock.Now;
            if (battle == null || battle.Room.Closed || _clock.Now < saved.Start) continue;
            await RoleFanout.EachAsync(battle.Room.ActiveMembers.Select(m => m.Session), async s =>
            {
                // Members who no longer pass `Member` for this battle are removed unless they are
                // loading a scene.
                if (!s.SceneLoading && s.TerritoryBattle == battle && !Member(s, battle))
                    await _instances.LeaveAsync(s);
            });
            await SpawnObjectivesAsync(battle);
            await SpawnScenePointsAsync(battle);
            await PlatformClockAsync(battle, elapsed);
            // Only non-crystal points whose guard period has ended can be contested.
            foreach (var point in saved.Points.Values.Where(p => !p.Crystal && _clock.Now >= p.GuardUntil))
            {
                var counts = battle.Room.ActiveMembers.Select(m => m.Session)
                    .Where(s => !s.Dead && Member(s, battle)
                        && MonsterService.Distance(s.Position.X, s.Position.Z, point.X, point.Z) <= 5)
                    .GroupBy(s => Own(s)!.Id).Select(g => (Guild: g.Key, Count: g.Count()))
                    .OrderByDescending(g => g.Count).ToArray();
                // A point is left as it is when nobody alive is within 5 units or when the two
                // largest guild groups tie; progress is neither kept growing nor reset.
                if (counts.Length == 0 || counts.Length > 1 && counts[0].Count == counts[1].Count) continue;
                var contestant = counts[0];
                // When the owner's guild holds the majority, any capture in progress is cancelled.
                if (contestant.Guild == point.Owner)
                {
                    point.Progress = 0;
                    point.Challenger = 0;
                    continue;
                }
                // A different leading guild restarts progress from zero and does not inherit the
                // previous challenger's progress.
                if (point.Challenger != contestant.Guild) { point.Challenger = contestant.Guild; point.Progress = 0; }
                // Rate is elapsed × min(max speed, players × speed). With defaults 3 and 1 and
                // elapsed 5, two players add 10, so the amount of 30 takes three ticks. Four
                // players are capped at 3 and add 15.
                point.Progress += elapsed * Math.Min(Gvg("GVGFieldOccupyMaxSpeed", 3),
                    contestant.Count * Gvg("GVGFieldOccupySpeed", 1));
                if (point.Progress >= Gvg("GVGFieldOccupyAmount", 30))
                    await CaptureAsync(battle, point, contestant.Guild);
            }
            foreach (var guild in saved.Guilds)
            {
                // Score grows by elapsed for each owned point, crystal points included, because
                // this count does not filter them.
                var oldOwned = saved.Points.Values.Count(p => p.Owner == guild);
                if (oldOwned > 0) saved.Scores[guild] += elapsed * oldOwned;
                // Defaults give (owned × 14 + 4) × elapsed / 1. Example: 2 points over 5 units add
                // (28 + 4) × 5 = 160. The total is capped at GVGResourceLimit (48000).
                var gained = (oldOwned * Gvg("GVGFieldResourceGrowNum", 14)
                    + Gvg("GVGGuildResourceAutoGrowNum", 4)) * elapsed
                    / Math.Max(1, Gvg("GVGFieldResourceGrowInterval", 1));
                saved.Resources[guild] = Math.Min(Gvg("GVGResourceLimit", 48000), saved.Resources[guild] + gained);
            }
            // Each active member gets the object update first and then the fatigue step.
            await RoleFanout.EachAsync(battle.Room.ActiveMembers.Select(m => m.Session), async s =>
            {
                await SendObjectsAsync(s, battle);
                await FatigueAsync(s, battle);
            });
        }
        // The whole state is saved once per tick whenever any battle record exists.
        if (state.Battles.Count > 0) await SaveAsync(state);
    }
    /// <summary>
    /// Reapplies the field buff to every active member. The pile count is the number of non-crystal
    /// points owned by the member's guild, and the duration is the remaining battle time in
    /// milliseconds, capped at int.MaxValue. Members whose guild owns no points only lose the buff.
    /// </summary>
    private async Task UpdateFieldBuffsAsync(Battle b)
    {
        var buff = (int)Gvg("GVGFieldBuff", 10301);
        await RoleFanout.EachAsync(b.Room.ActiveMembers.Select(m => m.Session), async s =>
        {
            var owned = b.State.Points.Values.Count(p => !p.Crystal && p.Owner == Own(s)?.Id);
            await RemoveBuffAsync(s, buff);
            if (owned > 0) await _buffs.SetPileCountAsync(s, buff,
                (int)Math.Min(int.MaxValue, (b.State.End - _clock.Now) * MsPerSecond), s.Role!.Id, owned);
        });
    }
    /// <summary>
    /// The matches are copied first because removing a buff changes `s.Buffs`.
    /// </summary>
    private async Task RemoveBuffAsync(GameSession s, int id)
    { foreach (var active in s.Buffs.Where(b => b.ConfigId == id).ToArray()) await _buffs.RemoveAsync(s, active); }
    /// <summary>
    /// Uses `committedRole` when given, otherwise reloads the role, and stores the result on the
    /// session before building sync 5020. Royal qualification requires the guild to own a zone of
    /// type 1; senior qualification accepts type 1 or 2. Only one of the fatigue enter and leave
    /// times is non-zero, depending on whether the session is in a battle.
    /// </summary>
    private Task SyncSiegeAsync(GameSession s, RoleState? committedRole = null)
    {
        s.TerritoryWars = committedRole ?? LoadRole(s.Role!.Id);
        var info = new DBRoleSiegeData
        {
            HonorPoints = s.TerritoryWars.Honor, ValorPoints = s.TerritoryWars.Valor,
            HistoryHonor = new PlayerHonor(),
            IsRoyalQualification = Own(s) is { } g && state.Owners.Any(x => x.Value == g.Id && ZoneType(x.Key) == 1),
            IsSeniorQualification = Own(s) is { } secondary && state.Owners.Any(x => x.Value == secondary.Id && ZoneType(x.Key) <= 2),
            FatigueInfo = new TerritoryFatigueInfo { FatigueBuffPile = s.TerritoryWars.Fatigue,
                FatigueKillPlayerCount = s.TerritoryWars.FatigueKills,
                FatigueEnterTime = s.TerritoryBattle == null ? 0 : s.TerritoryWars.LastFatigue * MsPerSecond,
                FatigueLeaveTime = s.TerritoryBattle == null ? s.TerritoryWars.LastFatigue * MsPerSecond : 0,
                LastAddBuffPileTime = s.TerritoryWars.LastFatigue * MsPerSecond,
                LastDelBuffPileTime = s.TerritoryWars.LastFatigue * MsPerSecond }
        };
        if (Own(s) is { } ownGuild) info.GuildValorPoints[ownGuild.Id] = s.TerritoryWars.Valor;
        return CharacterService.SyncAsync(s, 5020, info);
    }
    /// <summary>
    /// Fatigue is capped at 20 stacks. A role already at the cap is sent out before anything else.
    /// </summary>
    private async Task FatigueAsync(GameSession s, Battle battle)
    {
        var role = LoadRole(s.Role!.Id);
        if (role.Fatigue >= 20) { await FatigueReturnAsync(s); return; }
        // The parameter is converted to clock units by dividing by MsPerSecond, with a minimum of
        // 1, so the step is never zero.
        var step = Math.Max(1, Param("TerritoryFatigueBuffPileAddTime", 60_000_000) / MsPerSecond);
        var buffId = (int)Param("TerritoryFatigueBuffId", 4920001);
        var changed = false;
        if (_clock.Now >= role.LastFatigue + step)
        {
            // Several missed steps are added together: with a 60-step interval and 150 units since
            // LastFatigue, 2 stacks are added, capped at 20.
            role.Fatigue = (int)Math.Min(20, role.Fatigue + (_clock.Now - role.LastFatigue) / step);
            role.LastFatigue = _clock.Now; await SaveRoleAsync(s.Role.Id, role); s.TerritoryWars = role; changed = true;
        }
        // The buff is rebuilt when stacks changed or when the visible pile count differs from the
        // stored fatigue. When fatigue is 0 the expected value is null, so a session with no buff
        // and no fatigue is left alone.
        if (changed || s.Buffs.FirstOrDefault(b => b.ConfigId == buffId)?.PileCount != (role.Fatigue != 0 ? role.Fatigue : (int?)null))
        {
            await SyncSiegeAsync(s);
            await RemoveBuffAsync(s, buffId);
            if (role.Fatigue > 0) await _buffs.SetPileCountAsync(s, buffId, int.MaxValue, s.Role.Id,
                role.Fatigue);
        }
        // A role that reaches 20 during this step is sent out in the same tick.
        if (role.Fatigue >= 20) await FatigueReturnAsync(s);
    }
    private async Task FatigueReturnAsync(GameSession s)
    {
        // The player is notified first and then moved to TerritoryFatigueBuffReturnMapId (default
        // 10100).
        await Send(s, FatigueNotify, new TerritoryWarsFatigueTeleportNtf());
        await _scene.EnterSceneAsync(s, Param("TerritoryFatigueBuffReturnMapId", 10100L), null, 0, 0, null,
            0, SwitchSceneSourceType.SwitchSceneSourceNone);
    }
    private async Task ClearFatigueAsync()
    {
        // Only sessions outside a battle with loaded siege data that do not need recovery are
        // considered; the cached fatigue lets zero-fatigue sessions skip the role load.
        await RoleFanout.EachAsync(_sessions.All().Where(s => s.Role != null
            && !RoleRequiresRecovery(s.Role.Id) && s.TerritoryWars != null && s.TerritoryBattle == null), async s =>
        {
            if (s.TerritoryWars!.Fatigue == 0) return;
            var role = LoadRole(s.Role!.Id);
            // Stacks are removed at most once per delete interval since LastFatigue; the interval
            // is converted and floored at 1 like the add step.
            if (role.Fatigue == 0 || _clock.Now < role.LastFatigue + Math.Max(1, Param("TerritoryFatigueBuffPileDelTime", 1000L) / MsPerSecond)) return;
            // TerritoryFatigueBuffPileDelStacks (default 20) stacks are removed at a time, and the
            // result never goes below 0.
            role.Fatigue = Math.Max(0, role.Fatigue - (int)Param("TerritoryFatigueBuffPileDelStacks", 20));
            role.LastFatigue = _clock.Now;
            await SaveRoleAsync(s.Role.Id, role);
            s.TerritoryWars = role;
            await RemoveBuffAsync(s, (int)Param("TerritoryFatigueBuffId", 4920001));
            await SyncSiegeAsync(s);
        });
    }
    /// <summary>
    /// AheadCount counts only entries for the same zone that joined earlier. SceneEntryId is the
    /// zone's _iDungeonID, or 0 when the zone is unknown.
    /// </summary>
    private Task SendQueueAsync(GameSession s, QueueEntry e)
        => Send(s, 83020, new TerritoryWarQueueNotify { Channel = 1,
            AheadCount = _queue.Count(p => p.Value.Zone == e.Zone && p.Value.Joined < e.Joined),
            SceneEntryId = Zone(e.Zone) is { } z ? LansaNix.Server.Data.GameData.Int(z, "_iDungeonID") : 0 });
    private async Task CancelQueueAsync(GameSession s, TerritoryWarQueueExitReason reason)
    {
        // Calling this for a session that is not queued does nothing; otherwise the entry is
        // removed before the exit notice is sent.
        if (!_queue.Remove(s, out var e)) return;
        await Send(s, 83020, new TerritoryWarQueueNotify { Channel = 1, ExitReason = reason,
            ExitPlayerId = s.Role?.Id ?? 0,
            SceneEntryId = Zone(e.Zone) is { } z ? LansaNix.Server.Data.GameData.Int(z, "_iDungeonID") : 0 });
    }
    private async Task QueueClockAsync()
    {
        // Entries are processed in join order, so earlier entrants claim free capacity first
        // within a tick.
        foreach (var (s, e) in _queue.OrderBy(x => x.Value.Joined).ToArray())
        {
            // An entry is cancelled when the role is gone, the player is dead, the scene changed,
            // or EntryError fails. Death reports Dead and every other case reports LeaveScene.
            if (s.Role == null || s.Dead || s.SceneEntry != e.Scene || EntryError(s, e.Zone) != 0) { await CancelQueueAsync(s, s.Dead ? TerritoryWarQueueExitReason.Dead : TerritoryWarQueueExitReason.LeaveScene); continue; }
            var away = MonsterService.Distance(s.Position.X, s.Position.Z, e.Position.X, e.Position.Z) > 5;
            if (away)
            {
                // Moving more than 5 units away starts a 5-unit grace period, announced once with
                // its expiry in milliseconds. When it runs out, the entry is cancelled with
                // LeaveArea.
                if (e.AwaySince == 0) { e.AwaySince = _clock.Now; await Send(s, QueueArea, new TerritoryWarQueueAreaStatusNotify { Status = 1, ExpireTime = (_clock.Now + 5) * MsPerSecond }); }
                if (_clock.Now >= e.AwaySince + 5) await CancelQueueAsync(s, TerritoryWarQueueExitReason.LeaveArea);
                continue;
            }
            // Returning to the area ends the grace period and sends an empty status notice.
            if (e.AwaySince != 0) { e.AwaySince = 0; await Send(s, QueueArea, new TerritoryWarQueueAreaStatusNotify()); }
            // A full room cancels any admission countdown, so a room that fills during the
            // countdown sends the player back to waiting.
            if (InRoom(e.Zone) >= Capacity(e.Zone)) { e.EnterAt = 0; await SendQueueAsync(s, e); continue; }
            // The first tick with room schedules admission 3 units later. The entry is removed
            // with EnterMatch before AdmitBattleAsync runs.
            if (e.EnterAt == 0) { e.EnterAt = _clock.Now + 3; await Send(s, QueueEnter, new TerritoryWarQueueEnterNotify { EnterTime = e.EnterAt * MsPerSecond }); }
            else if (_clock.Now >= e.EnterAt) { await CancelQueueAsync(s, TerritoryWarQueueExitReason.EnterMatch); await AdmitBattleAsync(s, e.Zone, false); }
        }
    }
    /// <summary>
    /// Uses the event faction when it is positive, otherwise 1.
    /// </summary>
    private static long CampOf(GameSession s) => s.EventFaction > 0 ? s.EventFaction : 1;

    /// <summary>
    /// Returns true when the message was handled here. Message 32700 is handled only for a known
    /// cannon NpcUid, and 32703 only for a session currently operating a cannon.
    /// </summary>
    public async Task<bool> CannonSharedAsync(GameSession s, uint id, ReadOnlyMemory<byte> body)
    {
        if (id == 32700)
        {
            var req = NpcInteractionReq.Parser.ParseFrom(body.Span);
            if (!_cannons.TryGetValue(req.NpcUid, out var cannon)) return false;
            var result = await CannonInteractAsync(s, cannon.Unit, cannon.Room, req);
            // Only failures are answered here; success responses are sent inside
            // CannonInteractAsync.
            if (result != 0) await Send(s, id, new NpcInteractionRsp { Result = result, Req = req });
            return true;
        }
        if (id != 32703 || !_operators.TryGetValue(s, out var unit)) return false;
        var use = UseInteractActionReq.Parser.ParseFrom(body.Span);
        var rsp = await CannonActionAsync(s, unit, use);
        await Send(s, id, new UseInteractActionRes { Result = rsp });
        return true;
    }
    /// <summary>
    /// While operating, the only accepted interaction is the configured exit on the same cannon,
    /// which leaves it; anything else returns 806. On entry, the success response is sent before
    /// the operator is set and the state, bullet count and cooldown are pushed.
    /// </summary>
    private async Task<int> CannonInteractAsync(GameSession s, CannonUnit unit, InstanceService.Room room,
        NpcInteractionReq req)
    {
        if (CannonConfig(unit) is not { } cfg) return 801;
        if (_operators.TryGetValue(s, out var current))
        {
            if (current != unit || req.InteractionId != cfg.ExitInteractId) return 806;
            await Send(s, 32700, new NpcInteractionRsp { Result = 0, Req = req });
            await LeaveCannonAsync(s, false);
            return 0;
        }
        var rsp = CanEnterCannon(s, unit, room, req);
        if (rsp != 0) return rsp;
        await Send(s, 32700, new NpcInteractionRsp { Result = 0, Req = req });
        unit.Operator = s; _operators[s] = unit;
        await CannonStateAsync(s, unit, cfg, false);
        await CannonBulletsAsync(s, unit);
        await CannonCooldownAsync(s, unit, cfg);
        return 0;
    }
    /// <summary>
    /// Checks run in order: 801 for an invalid session, room or cannon; 806 for config or
    /// interaction mismatch; 804 when farther than max(InteractDistance, 3) + 1; then 806 for
    /// failed conditions or a cannon held by someone else.
    /// </summary>
    private int CanEnterCannon(GameSession s, CannonUnit unit, InstanceService.Room room, NpcInteractionReq req)
    {
        if (s.Role == null || s.Dead || s.SceneLoading || WarRoomOf(s)?.Room != room || unit.Removed || room.Closed) return 801;
        if (NPCConfig.Get(_data, unit.NpcId) is not { } npc || !npc.InteractId.Contains(req.InteractionId)) return 806;
        if (NPCInteractConfig.Get(_data, req.InteractionId) is not { } interaction
            || GameplayStatusConfig.Get(_data, interaction.StatusId)?.StatusType != 2) return 806;
        if (MonsterService.Distance(s.Position.X, s.Position.Z, unit.X, unit.Z) > Math.Max(npc.InteractDistance, 3) + 1)
            return 804;
        if (!CannonCondition(s, unit, interaction.NPCCondition)) return 806;
        return unit.Operator is { } op && op != s ? 806 : 0;
    }
    /// <summary>
    /// Condition 0 means no requirement. An unknown id fails. A list without a sub-condition array
    /// is evaluated as one condition; otherwise every sub-condition must pass, so an empty array
    /// passes.
    /// </summary>
    private bool CannonCondition(GameSession s, CannonUnit unit, long conditionId)
    {
        if (conditionId == 0) return true;
        if (LCConditionList.Get(_data, conditionId) is not { } list) return false;
        if (list.SubConditionList is not { ValueKind: JsonValueKind.Array } arr)
            return CannonSubCondition(s, unit, list);
        return arr.EnumerateArray().All(sub => CannonSubCondition(s, unit, new LCConditionList(sub)));
    }
    /// <summary>
    /// The first data value selects the check, and unknown kinds fail. Inverse flips the result: a
    /// matching camp with Inverse set fails.
    /// </summary>
    private bool CannonSubCondition(GameSession s, CannonUnit unit, LCConditionList sub)
    {
        if (sub.Data is not { Length: >= 1 } p) return false;
        var result = p[0] switch { CheckCamp => OwnSide(s, unit.Camp, unit.Guild), CheckBuilder => unit.Builder == s.Role!.Id,
            InStatus => _operators.ContainsKey(s), _ => (bool?)null };
        return result.HasValue && result.Value != sub.Inverse;
    }
    private GVGCannonConfig? CannonConfig(CannonUnit unit) => GVGCannonConfig.Get(_data, unit.ConfigId);
    private async Task CannonStateAsync(GameSession s, CannonUnit unit, GVGCannonConfig? cfg, bool interrupt)
    {
        if (s.Role == null) return;
        // A null unit or config sends the Idle state in place of the cannon state. The notice goes
        // to the session and to each of its viewers.
        var info = unit == null || cfg == null ? new InteractInfo { EType = InteractInfo.Types.EState.Idle }
            : new InteractInfo { EType = InteractInfo.Types.EState.Gvgcannon, StateId = 2, ActiveObjId = unit.Uid,
                EnterCannonInfo = new EnterCannonState { CannonUId = unit.Uid, GvgCannonConfigId = cfg.Value.Id } };
        var message = new InteractChangeNtf { Uid = s.Role.Id, DataInfo = info, Interrupt = interrupt };
        await Send(s, 32702, message);
        foreach (var viewer in _world.Viewers(s))
            await Send(viewer, 32702, message);
    }
    /// <summary>
    /// The remaining bullet count is sent as custom data to the operator and to every viewer.
    /// </summary>
    private async Task CannonBulletsAsync(GameSession s, CannonUnit unit)
    {
        var change = new CustomDataChange { EntityId = unit.Uid };
        change.CustomDatas.Add(CannonLong(BulletRestNum, unit.Bullets));
        await Send(s, 31018, change);
        foreach (var viewer in _world.Viewers(s))
            await Send(viewer, 31018, change);
    }
    /// <summary>
    /// Unlike state and bullets, the cooldown is sent only to this session.
    /// </summary>
    private Task CannonCooldownAsync(GameSession s, CannonUnit unit, GVGCannonConfig cfg)
    => Send(s, NpcSkillCd, new NpcSkillsCdNotify { NpcUid = unit.Uid,
        SkillCds = { [cfg.SkillId] = new SkillCdInfo { SkillId = cfg.SkillId,
            CdStartTimestampMs = unit.CdStartMs, CdEndTimestampMs = unit.ReadyMs } } });
    private static CustomData CannonLong(long id, long value) => new() { Id = id,
        CustomParam = new CustomParam { Tp = CustomParam.Types.ParamType.Long, LongParam = value } };
}
