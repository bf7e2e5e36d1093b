/*
 * Handles combat inside a territory battle room: who counts as a battle member and as an enemy,
 * which objectives a player may hit, and what happens when a player loads in, deals damage or
 * healing, kills, dies, revives or leaves. Damage, heal, PvP, kill and death updates each run a
 * cheap check, take the shared gate and staged state, and check again because the session may have
 * changed while waiting. Only then do they change the battle state and save it. A change of point
 * owner updates scores, then resends base info, objects and field buffs to every active member of
 * the room.
 */
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
namespace LansaNix.Server.Game;

public sealed partial class TerritoryWarsService : IGameTicker
{
    /// <summary>
    /// A session counts only when it has a role, sits in this battle's room with its scene loaded,
    /// and appears by reference among the active members. Its participant entry must name its
    /// current guild, and that guild must be one of the battle's guilds, so a player who changed
    /// guild after joining fails.
    /// </summary>
    private bool Member(GameSession s, Battle b) {
        return s.Role is not null && s.InstanceId == b.Room.Id && !s.SceneLoading && b.Room.ActiveMembers.Any(m => ReferenceEquals(m.Session, s))
            && b.State.Players.TryGetValue(s.Role.Id, out Participant p) && OwnId(s) == p.Guild && b.State.Guilds.Contains(p.Guild);
    }
    /// <summary>
    /// Siege hostility is checked first. Otherwise both sessions must share the same active battle
    /// object, both must pass Member, and their guilds must differ.
    /// </summary>
    public bool Hostile(GameSession a, GameSession b) {
        if (SiegeHostile(a, b)) return true;
        { Battle? battle = a.TerritoryBattle; return battle is not null && ReferenceEquals(b.TerritoryBattle, battle) && Active(battle) && Member(a, battle) && Member(b, battle) && OwnId(a) != OwnId(b); }
    }
    /// <summary>
    /// Returns true for monsters outside the player's siege or territory room. Inside the territory
    /// room, other guilds may hit a machine-owned monster, and a capture-point actor may be hit
    /// only when the player's guild does not own its point.
    /// </summary>
    public bool CanHitObjective(GameSession s, LansaNix.Server.Maps.MonsterUnit m) {
        { SiegeRun? siege = s.SiegeBattle; if (siege is not null && m.InstanceId == siege.Room.Id) return SiegeCanHit(s, m, siege); }
        { Battle? b = s.TerritoryBattle; if (b is null || m.InstanceId != b.Room.Id) return true;
        if (!Active(b) || !Member(s, b)) return false;
        if (MachineGuild(m) is { } owner) return owner != b.State.Players[s.Role!.Id].Guild;
        var point = b.Actors.FirstOrDefault(x => ReferenceEquals(x.Value, m)); return point.Value is null || b.State.Points[point.Key].Owner != Own(s).Id; }
    }
    private async Task LoadedAsync(GameSession s) {
        Battle? b = s.TerritoryBattle;
        if (b is null || s.InstanceId != b.Room.Id) return;
        // A session in the battle room whose role and current guild lack a matching participant
        // entry is removed from the instance.
        if (s.Role is null || !b.State.Players.TryGetValue(s.Role.Id, out Participant? p) || Own(s)?.Id != p.Guild) {
            await _instances.LeaveAsync(s);
            return;
        }
        // The participant is marked loaded and saved before anything is sent. The full battle
        // picture then goes out in this order, and field buffs are recomputed for the whole
        // battle.
        p.Loaded = true; await SaveAsync(state); await Send(s, 30401u, BaseInfo(b)); await SendObjectsAsync(s, b); await SendScenePointsAsync(s, b); await SyncSiegeAsync(s); await SendMarkersAsync(s); await SendCommandBoardAsync(s); await UpdateFieldBuffsAsync(b);
    }
    private Romsg.DungeonBaseInfoNotify BaseInfo(Battle b) {
        // Zone type 1 is sent as a zone id. Other types are sent as a state id, using the parent
        // zone for type 3 and the zone itself otherwise.
        BattleState st = b.State; var map = MapData(ZoneType(st.Zone) == 1 ? new() { ZoneIds = { st.Zone } } : new() { StateIds = { ZoneType(st.Zone) == 3 ? Parent(st.Zone) : st.Zone } });
        // Times are kept in seconds and sent in milliseconds. The zone's owning guild is read from
        // point key 0, so the state must hold that key.
        var init = new Romsg.TerritoryWarsInitData { MapData = map, EndTime = st.End * MsPerSecond }; foreach (long g in st.Guilds) { init.GuildIds[g] = g; if (_guildStore.Get(g) is { } guild) init.GuildInfos[g] = _guilds.Snapshot(guild, 0); } init.PointWarZoneIdGuild[st.Zone] = st.Points[0].Owner;
        // Stage is 3 once settled, 1 before the start time and 2 otherwise, and the same value
        // fills both map state and stage.
        int stage = st.Settled ? 3 : _clock.Now < st.Start ? 1 : 2;
        return new Romsg.DungeonBaseInfoNotify { DungeonEntry = st.Scene, DungeonId = b.Room.Id, Stage = stage, Level = 99, InitData = new Romsg.DungeonInitData { TerritoryWarInitData = init, PlaybookId = _clock.PlayBook }, StageModuleData = new Romsg.DungeonStageModuleData { MapState = stage, Stage = stage, StageStartTime = st.Start * MsPerSecond, StageEndTime = st.End * MsPerSecond, MapStateStartTime = st.Start * MsPerSecond, MapStateEndTime = st.End * MsPerSecond }, ChangeType = Romsg.DungeonBaseInfoNotify.Types.eChangeType.All };
    }
    /// <summary>
    /// Cancels any queue entry with the disconnect reason, then runs scene-leave and siege-leave
    /// cleanup in that order.
    /// </summary>
    public async Task DisconnectAsync(GameSession s) { await CancelQueueAsync(s, Romsg.TerritoryWarQueueExitReason.Disconnect); await OnLeaveSceneAsync(s); await SiegeLeavingAsync(s); }
    public async Task<bool> LeaveAsync(GameSession s) {
        // Returns false when the session is in neither kind of battle. Otherwise the leave
        // response is sent before the instance is left.
        if (s.TerritoryBattle is null && s.SiegeBattle is null) return false;
        await Send(s, 30402u, new Romsg.LeaveDungeonRsp()); await _instances.LeaveAsync(s); return true;
    }
    /// <summary>
    /// For each battle guild, counts the active members now in that guild and sends that count to
    /// every active member, so each client gets one message per guild.
    /// </summary>
    private async Task SendCountsAsync(Battle b) { foreach (long g in b.State.Guilds) { var msg = new Romsg.TerritoryWarsGuildScenePlayerCountNtf { GuildId = g, PlayerCount = b.Room.ActiveMembers.Count(m => OwnId(m.Session) == g) }; await RoleFanout.EachAsync(b.Room.ActiveMembers.Select(m => m.Session), s => Send(s, 83094, msg)); } }
    /// <summary>
    /// Without a territory battle an empty map notify is sent. Each point reports its owner as the
    /// state id and its actor uid, or 0 when no actor is recorded.
    /// </summary>
    private Task SendMarkersAsync(GameSession s) { var msg = new Romsg.TerritoryWarsMapNotify(); { Battle? b = s.TerritoryBattle; if (b is not null) foreach (CapturePoint p in b.State.Points.Values) msg.MapInfo.Add(new Romsg.TerritoryWarsMapInfo { SceneConfigId = b.State.Scene, PointId = p.EditorPoint, Data = new Romsg.InteractInfo { StateId = p.Owner, ActiveObjId = b.Actors.GetValueOrDefault(p.Id)?.Uid ?? 0 } }); } return Send(s, MarkerNotify, msg); }
    private Task SendObjectsAsync(GameSession s, Battle b) {
        var msg = new Romsg.GlobalObjectDataNotify();
        foreach (CapturePoint p in b.State.Points.Values) {
            // A point without an actor gets an id made from the statistics id and the point id.
            // For example, statistics id 5 and point 3 give 5*16+3 = 83.
            LansaNix.Server.Maps.MonsterUnit? m = b.Actors.GetValueOrDefault(p.Id); long id = m?.Uid ?? b.State.StatisticsId * 16 + p.Id;
            // Without an actor, capture progress stands in for hp and the configured occupy amount
            // (default 30) for max hp. The point shows as locked until its guard time passes.
            msg.GlobalDatas[id] = new Romsg.GlobalObjectData { GlobalObjId = id, ConfigId = p.Npc, Pos = new() { X = p.X, Y = p.Y, Z = p.Z }, BelongGuild = p.Owner, Hp = m?.Hp ?? p.Progress, MaxHp = m?.Template.MaxHp ?? Gvg("GVGFieldOccupyAmount", 30), DungeonPointId = p.EditorPoint, PointData = new Romsg.GlobalPointData { GvgWarzoneId = b.State.Zone, LockTime = p.GuardUntil * MsPerSecond, IsLock = _clock.Now < p.GuardUntil, GetCount = p.Captures } };
        }
        return Send(s, GlobalObjectNotify, msg);
    }
    private async Task DamageRecordedAsync(GameSession s, LansaNix.Server.Maps.MonsterUnit m, long amount) {
        Battle? b = s.TerritoryBattle;
        if (b is null || !Active(b) || m.InstanceId != b.Room.Id || s.Role is null) return;
        // The checks above are repeated after the gate is taken. The finally block disposes the
        // staged state, releases the gate and disposes the reservation, in that order.
        using var reservation = await EnterGateAsync("territory/battle damage", s, null); using var staged = StageState(); try {
        if (!ReferenceEquals(s.TerritoryBattle, b) || !Active(b) || m.InstanceId != b.Room.Id || s.Role is null) return;
        // Negative amounts add nothing. Damage is credited only to a known participant, but point
        // hp is synced either way.
        if (b.State.Players.TryGetValue(s.Role.Id, out Participant? p)) p.Damage += Math.Max(0, amount);
        // Copies the live hp of the monster into every capture point whose actor it is.
        foreach ((int id, LansaNix.Server.Maps.MonsterUnit item) in b.Actors) if (ReferenceEquals(item, m)) b.State.Points[id].Hp = item.Hp;
        await SaveAsync(state); } finally { staged.Dispose(); _gate.Release(); reservation?.Dispose(); } }
    private async Task BattleHealRecordedAsync(GameSession s, long amount) {
        Battle? b = s.TerritoryBattle;
        // Heals of zero or less are dropped before the gate is taken; battle activity is not
        // checked here.
        if (amount <= 0 || b is null || s.Role is null) return;
        using var reservation = await EnterGateAsync("territory/battle heal", s, null); using var staged = StageState(); try {
        if (ReferenceEquals(s.TerritoryBattle, b) && s.Role is not null && b.State.Players.TryGetValue(s.Role.Id, out Participant? p)) { p.Healed += amount; await SaveAsync(state); } } finally { staged.Dispose(); _gate.Release(); reservation?.Dispose(); } }
    private async Task PvpRecordedAsync(GameSession s, GameSession victim, long amount, bool lethal) {
        Battle? b = s.TerritoryBattle;
        if (b is null || !Hostile(s, victim)) return;
        using var reservation = await EnterGateAsync("territory/battle pvp", s, null); using var staged = StageState(); try {
        if (!ReferenceEquals(s.TerritoryBattle, b) || !Hostile(s, victim)) return;
        // Both sessions have participant entries because Hostile required Member for each.
        // Negative amounts are clamped to zero on both sides.
        RoleState? next = null; Participant attacker = b.State.Players[s.Role!.Id], target = b.State.Players[victim.Role!.Id]; attacker.Damage += Math.Max(0, amount); target.Taken += Math.Max(0, amount);
        // A lethal hit adds one kill, one player score and one guild score, then raises the
        // killer's fatigue. Every config rule [min, max, add] whose range holds the new kill count
        // adds its amount, with a missing amount counted as 0 and the total capped at 20. For
        // example, rule [1, 3, 2] on a second kill with fatigue 19 gives min(20, 21) = 20.
        if (lethal) { attacker.Kills++; attacker.Score++; b.State.Scores[attacker.Guild]++; RoleState r = LoadRole(s.Role.Id); r.FatigueKills++; if (_data.Table("PublicParamConfig").TryGetValue("TerritoryFatigueBuffPileAddFromKill", out var rules)) foreach (var e in rules.EnumerateArray()) if (r.FatigueKills >= LansaNix.Server.Data.GameData.Number(e[0]) && r.FatigueKills <= LansaNix.Server.Data.GameData.Number(e[1])) r.Fatigue = (int)Math.Min(20, r.Fatigue + (LansaNix.Server.Data.GameData.Number(e[2]) ?? 0)); next = r; }
        // Battle state and the updated role state are written in one transaction.
        RoleItemPlanBuilder plan = _roles.NewTransaction(); Save(state, plan); if (next is not null) SaveRole(s.Role.Id, next, plan); await _roles.CommitAsync(plan, "territory/battle-pvp");
        // The session's cached role state is replaced only after the commit returns.
        PublishCommitted(state); if (next is not null) s.TerritoryWars = next; } finally { staged.Dispose(); _gate.Release(); reservation?.Dispose(); } }
    private async Task KilledAsync(GameSession s, LansaNix.Server.Maps.MonsterUnit m) {
        Battle? b = s.TerritoryBattle; if (b is null || !Active(b) || !Member(s, b) || m.InstanceId != b.Room.Id) return;
        // Role and attachment are captured before waiting on the gate and compared afterwards. A
        // session that switched either in the meantime records nothing.
        LansaNix.Server.Accounts.Role? owning = s.Role; var attachment = s.Attachment;
        using var reservation = await EnterGateAsync("territory/battle actor kill", s, null); using var staged = StageState(); try {
        if (!ReferenceEquals(s.Role, owning) || !ReferenceEquals(s.Attachment, attachment) || !Active(b) || !Member(s, b)) return;
        var actor = b.Actors.FirstOrDefault(x => ReferenceEquals(x.Value, m));
        /* Non-capture creature death — award the configured participant score. */
        if (actor.Value is null) { await ScoreKillAsync(b, owning!.Id, m); return; }
        // A repeat kill report for the same actor uid stops here, because Add then returns false.
        if (!b.State.Points.TryGetValue(actor.Key, out CapturePoint? p) || !b.CapturedActors.Add(m.Uid)) return;
        // The killer's current guild takes the point. The callback zeroes the point's hp, sets a
        // respawn time from config (default 30 s) and gives the killer the type-1 score for this
        // NPC.
        long guild = Own(s).Id; await CaptureAsync(b, p, guild, async () => { (p.Hp, p.RespawnAt) = (0, _clock.Now + Gvg("GVGEmperiumReviveTime", 30)); b.State.Players[owning!.Id].Score += LansaNix.Server.Data.Config.WarzoneTaskConfig.ScoreOf(_data, 1, m.Template.NpcId); await SaveAsync(state); }); } finally { staged.Dispose(); _gate.Release(); reservation?.Dispose(); } }
    /// <summary>
    /// Adds the type-2 score for the NPC only when it is positive and the role is a participant;
    /// nothing is saved otherwise.
    /// </summary>
    private async Task ScoreKillAsync(Battle b, long role, LansaNix.Server.Maps.MonsterUnit m) { long add = LansaNix.Server.Data.Config.WarzoneTaskConfig.ScoreOf(_data, 2, m.Template.NpcId); if (add > 0 && b.State.Players.TryGetValue(role, out Participant? p)) { p.Score += add; await SaveAsync(state); } }
    private async Task CaptureAsync(Battle b, CapturePoint p, long guild, Func<Task>? afterCapture = null) {
        bool changed = p.Owner != guild;
        // A new owner resets challenger and progress, counts one capture, starts a guard window
        // (default 15 s) and gets 50 guild score. For example, 100 becomes 150, and a missing
        // score entry starts from 0.
        if (changed) { p.Owner = guild; p.Challenger = 0; p.Progress = 0; p.Captures++; p.GuardUntil = _clock.Now + Gvg("GVGFieldGuardTime", 15); b.State.Scores[guild] = b.State.Scores.GetValueOrDefault(guild) + 50; await SaveAsync(state); }
        // The callback runs even when the guild already owned the point, but the broadcast below
        // happens only on a change.
        if (afterCapture is not null) await afterCapture();
        if (!changed) return;
        // Every active member gets fresh base info and objects, while markers go only to those
        // with the minimap open.
        await RoleFanout.EachAsync(b.Room.ActiveMembers.Select(m => m.Session), async s => { await Send(s, 30401u, BaseInfo(b)); await SendObjectsAsync(s, b); if (s.TerritoryMinimapOpen) await SendMarkersAsync(s); });
        await UpdateFieldBuffsAsync(b);
    }
    private async Task DiedAsync(GameSession s) {
        LansaNix.Server.Accounts.Role? owning = s.Role; var attachment = s.Attachment;
        // The queue is cancelled with the death reason even when the session is in no territory
        // battle.
        await CancelQueueAsync(s, Romsg.TerritoryWarQueueExitReason.Dead); Battle? b = s.TerritoryBattle;
        if (b is null || owning is null) return;
        Participant p;
        { using var reservation = await EnterGateAsync("territory/battle death", s, null); using var staged = StageState(); try {
            if (!ReferenceEquals(s.Role, owning) || !ReferenceEquals(s.Attachment, attachment) || !b.State.Players.TryGetValue(owning.Id, out Participant? entry)) return;
            // The revive deadline is the current time plus the configured countdown (default 15).
            entry.Deaths++; entry.DeadUntil = _clock.Now + Gvg("GVGReviveCountDown", 15); await SaveAsync(state); } finally { staged.Dispose(); _gate.Release(); reservation?.Dispose(); } }
        p = b.State.Players[owning.Id];
        await Send(s, 30112u, new Romsg.SyncClientPlayerReviveInfoNtf { BDead = true, ReviveTime = p.DeadUntil, SceneEntry = s.SceneEntry });
    }
    /// <summary>
    /// Returns false outside a territory battle. Inside one, a revive request gets the fixed
    /// rejection ack while the player is alive or the deadline is still ahead; otherwise the combat
    /// service handles it. Either way the method returns true.
    /// </summary>
    public async Task<bool> ReviveAsync(GameSession s, Romsg.EntityReliveReq req, CombatService combat) { Battle? b = s.TerritoryBattle; if (b is null) return false; if (!s.Dead || b.State.Players[s.Role!.Id].DeadUntil > _clock.Now) await Send(s, 31013u, new Romsg.EntityReliveAck { Result = 28, EntityID = (ulong)s.Role.Id }); else await combat.ReviveAsync(s, req); return true; }
}
