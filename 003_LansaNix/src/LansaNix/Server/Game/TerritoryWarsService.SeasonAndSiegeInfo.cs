/*
 * Keeps territory-war season state consistent when the configured Epoch changes, and answers
 * siege-city info and history queries. ReconcileSeasonAsync refunds unsettled bids, archives the
 * old world and commits the new season in one account transaction. It then tears down queues and
 * live battles through CleanupSeasonRuntimeAsync and re-projects each online role through
 * ProjectSeasonRolesAsync. _seasonCleanupState and _seasonRoleProjectionPending carry unfinished
 * work between calls, so later ticks can retry it. The siege helpers work out the current window,
 * the city zones and the attacking and defending guilds, and build the notices sent to clients.
 */
using Google.Protobuf;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using System.Text.Json;

namespace LansaNix.Server.Game;

public sealed partial class TerritoryWarsService : IGameTicker
{
    private async Task SetScenePointAsync(Battle b, int pointId, Romsg.EnumGlobalScenePoint status, long readyTime, long owner)
    {
        // Scene points are filled from the scene defaults on first use, so an empty map never
        // blocks an update.
        if (b.State.ScenePoints.Count == 0) b.State.ScenePoints = DefaultScenePoints(b.State.Scene);
        // Unknown point ids are ignored, and an update that changes no field returns before saving
        // or notifying anyone.
        if (!b.State.ScenePoints.TryGetValue(pointId, out var point) || point.Status == (int)status && point.ReadyTime == readyTime && point.Owner == owner) return;
        point.Status = (int)status;
        point.ReadyTime = readyTime;
        point.Owner = owner;
        await SaveAsync(state);
        // The delta holds only this one point; each loaded member gets it together with that
        // point's scene objects.
        var delta = ScenePointMessage(b.State, [pointId]);
        await RoleFanout.EachAsync(LoadedMembers(b), async s =>
        {
            await Send(s, ScenePointNotify, delta);
            await SendScenePointObjectsAsync(s, b, [pointId]);
        });
    }
    private async Task ProjectSeasonRolesAsync()
    {
        // Only roles still flagged as pending and not needing recovery are projected, so roles
        // that succeed drop out of later passes.
        var targets = _sessions.All().Where(s => s.Role is not null && !RoleRequiresRecovery(s.Role.Id) && _seasonRoleProjectionPending.Contains(s.Role.Id)).ToArray();
        await RoleFanout.EachAsync(targets, async s =>
        {
            var roleId = s.Role!.Id; var attachment = s.Attachment;
            try
            {
                var role = LoadRole(roleId);
                await SaveRoleAsync(roleId, role);
                // If the session switched role or attachment during the save, the new projection
                // is not applied and the role stays pending for another pass.
                if (s.Role?.Id != roleId || !ReferenceEquals(s.Attachment, attachment)) return;
                s.TerritoryWars = role;
                await SyncSiegeAsync(s);
                // The pending flag is cleared only after the siege sync succeeds; any other
                // failure is logged and the role is retried later.
                _seasonRoleProjectionPending.Remove(roleId);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { _log.LogWarning(ex, "Territory season role projection pending for {Role}", roleId); }
        });
    }

    private async Task CleanupSeasonRuntimeAsync()
    {
        // Every queued session is removed with SceneDestroyed as the reason.
        await RoleFanout.EachAsync([.. _queue.Keys], s => CancelQueueAsync(s, Romsg.TerritoryWarQueueExitReason.SceneDestroyed));
        foreach (var battle in _battles.Values.ToArray())
        {
            await RoleFanout.EachAsync(battle.Room.ActiveMembers.Select(m => m.Session), async s =>
            {
                var role = s.Role; var attachment = s.Attachment;
                try
                {
                    // A session whose TerritoryBattle is this battle leaves normally; if leaving
                    // reports failure, it is abandoned from the room instead.
                    if (ReferenceEquals(s.TerritoryBattle, battle) && !await _instances.LeaveAsync(s, false)) { await _instances.AbandonAsync(battle.Room, s); return; }
                    if (!ReferenceEquals(s.TerritoryBattle, battle)) await _instances.AbandonAsync(battle.Room, s);
                }
                finally
                {
                    // The battle reference is cleared only if the session still has the same role
                    // and attachment, has left the room, and still points at this battle, so a
                    // session that moved on is left alone.
                    if (ReferenceEquals(s.Role, role) && ReferenceEquals(s.Attachment, attachment) && !battle.Room.ActiveMembers.Any(m => ReferenceEquals(m.Session, s)) && ReferenceEquals(s.TerritoryBattle, battle)) s.TerritoryBattle = null;
                }
            });
            // A battle stays registered while any member remains, so a later cleanup can retry it.
            if (battle.Room.ActiveMembers.Count == 0) _battles.Remove(battle.Key);
        }
        foreach (var battle in _siegeBattles.Values.ToArray())
        {
            await RoleFanout.EachAsync(battle.Room.ActiveMembers.Select(m => m.Session), async s =>
            {
                var role = s.Role; var attachment = s.Attachment;
                try
                {
                    if (ReferenceEquals(s.SiegeBattle, battle) && !await _instances.LeaveAsync(s, false)) { await _instances.AbandonAsync(battle.Room, s); return; }
                    if (!ReferenceEquals(s.SiegeBattle, battle)) await _instances.AbandonAsync(battle.Room, s);
                }
                finally
                {
                    if (ReferenceEquals(s.Role, role) && ReferenceEquals(s.Attachment, attachment) && !battle.Room.ActiveMembers.Any(m => ReferenceEquals(m.Session, s)) && ReferenceEquals(s.SiegeBattle, battle)) s.SiegeBattle = null;
                }
            });
            if (battle.Room.ActiveMembers.Count == 0) _siegeBattles.Remove(battle.Key);
        }
        // The world is reset and _seasonCleanupState cleared only once no queue entries or battles
        // remain; otherwise the cleanup stays pending.
        if (_queue.Count != 0 || _battles.Count != 0 || _siegeBattles.Count != 0) return;
        _siegeTestOpen = null;
        await ResetWorldAsync();
        _seasonCleanupState = null;
    }
    private async Task ReconcileSeasonAsync()
    {
        // A cleanup left over from an earlier rollover runs first, with state swapped to the
        // old-season snapshot and restored afterwards; while it is still unfinished, the rollover
        // does not go on.
        if (_seasonCleanupState is { } candidate)
        {
            var current = state;
            state = candidate;
            try { await CleanupSeasonRuntimeAsync(); }
            finally { state = current; }
            if (_seasonCleanupState is not null) return;
        }
        // With the same epoch there is nothing to roll over, and only the pending role projections
        // run.
        if (state.Epoch == Epoch) { await ProjectSeasonRolesAsync(); return; }
        // A state with no epoch yet takes the current one directly, with no refunds or archive.
        if (state.Epoch.Length == 0) { state.Epoch = Epoch; await SaveAsync(state); return; }
        var old = Copy(state);
        var original = Copy(old);
        var treasury = new Dictionary<long, GuildStore.State>();
        var priorTreasury = new Dictionary<long, GuildStore.State>();
        // Unsettled rounds refund every non-occupier bid with a positive amount to the bidding
        // guild; each guild is looked up once and cached in treasury.
        foreach (var round in old.Rounds.Values.Where(r => !r.Settled))
            foreach (var bid in round.Zones.Values.SelectMany(z => z.Entries).Where(e => !e.Occupier && e.Amount > 0))
            {
                // priorTreasury keeps a second lookup of the same guild, which goes to WarsEconomy
                // together with the credited one.
                if (!treasury.TryGetValue(bid.GuildId, out var g)) { g = _guildStore.Get(bid.GuildId); if (g is not null) { treasury[g.Id] = g; priorTreasury[g.Id] = _guildStore.Get(g.Id)!; } }
                // Legacy bids go back to Materials and the rest to AuctionMaterials; checked
                // arithmetic throws on overflow before anything is committed.
                if (g is not null) { if (bid.Legacy) g.Materials = checked(g.Materials + bid.Amount); else g.AuctionMaterials = checked(g.AuctionMaterials + bid.Amount); }
            }
        // These loops settle old, while original was taken before them and is passed to
        // WarsEconomy as the earlier view.
        foreach (var round in old.Rounds.Values.Where(r => !r.Settled)) { round.Settled = true; foreach (var zone in round.Zones.Values) zone.Entries.Clear(); foreach (var plan in round.Auto.Values) plan.State = 0; }
        foreach (var b in old.Battles.Values.Where(b => !b.Settled)) b.Settled = true;
        foreach (var b in old.SiegeRuns.Values.Where(b => !b.Settled)) b.Settled = true;
        var previousBytes = await _accounts.ReadAsync<byte[]>(new TerritoryWarsSeasonArchiveReadPlan(Epoch));
        // An archive already stored for the new epoch must deserialize to that epoch, or the
        // rollover throws; with no stored bytes, an empty world for the epoch is used.
        var previous = previousBytes is { Length: > 0 }
            ? JsonSerializer.Deserialize<WorldState>(previousBytes) ?? throw new JsonException("Null territory archive.")
            : new WorldState { Epoch = Epoch };
        if (previous.Epoch != Epoch) throw new JsonException("Territory archive epoch mismatch.");
        var transaction = _accounts.NewTransaction();
        // The transition stores the old world and seeds the new one with the new epoch and the old
        // epoch in GlorySettle.
        var receipt = transaction.Add(new TerritoryWarsSeasonTransitionPlan(old.Epoch, JsonSerializer.SerializeToUtf8Bytes(old), Epoch, JsonSerializer.SerializeToUtf8Bytes(new WorldState { Epoch = Epoch, GlorySettle = [old.Epoch] })));
        foreach (var guild in treasury.Values) _guildStore.EnlistSave(guild, transaction, "Guild changed during territory season rollover");
        // The new-epoch archive is written again only when it already existed.
        var writes = previousBytes is { Length: > 0 } ? new[] { (previous, $"archive/{Epoch}/") } : Array.Empty<(WorldState, string)>();
        var mutation = WarsEconomy(original, previous, [.. priorTreasury.Values], [.. treasury.Values], "season-rollover", "territory-season-rollover:" + old.Epoch + ":" + Epoch, null, writes, [(old, $"archive/{old.Epoch}/")]);
        if (mutation is not null) transaction.WithEventEconomy(mutation);
        var receipts = await _roles.CommitAsync(transaction, "territory/season-rollover");
        // The committed new world comes back from the transaction receipt.
        var next = JsonSerializer.Deserialize<WorldState>((byte[])receipts[receipt])!;
        // Every online session with territory data is marked for re-projection into the new
        // season.
        foreach (var session in _sessions.All().Where(s => s.Role is not null && s.TerritoryWars is not null)) _seasonRoleProjectionPending.Add(session.Role!.Id);
        // The old in-memory state is kept so an unfinished cleanup resumes on the next reconcile;
        // the committed world is published even if cleanup throws.
        _seasonCleanupState = state;
        try { await CleanupSeasonRuntimeAsync(); }
        finally { PublishCommitted(next); }
        await ProjectSeasonRolesAsync();
        if (!state.GlorySettle.Contains(old.Epoch)) { state.GlorySettle.Add(old.Epoch); await SaveAsync(state); }
        foreach (var id in treasury.Keys) await _guilds.RefreshResourceAsync(id);
        await PublishAsync();
    }
    /// <summary>
    /// A test-open window lasts one hour from _siegeTestStart, for example start 1000 gives
    /// 1000–4600, and is dropped after that. A test-close skips the scheduled occurrence running
    /// now until _siegeTestClosedUntil passes.
    /// </summary>
    private TimedTodoSchedule.Occurrence? SiegeWindow() { if (_siegeTestOpen == true) { if (_clock.Now < _siegeTestStart + 3600) return new(_siegeTestStart, _siegeTestStart + 3600); _siegeTestOpen = null; } if (_siegeTestOpen == false && _clock.Now >= _siegeTestClosedUntil) _siegeTestOpen = null; var next = _siegeSchedule.CurrentOrNext(SiegeActivity); return _siegeTestOpen == false && next?.Contains(_clock.Now) == true ? _siegeSchedule.CurrentOrNext(SiegeActivity, next.End) : next; }
    private Romsg.SiegeCityActivityState SiegeActivityState(TimedTodoSchedule.Occurrence? window) => window?.Contains(_clock.Now) == true ? Romsg.SiegeCityActivityState.Fighting : Romsg.SiegeCityActivityState.NotOpen;
    /// <summary>
    /// City 1001 maps to the smallest type-1 zone. Cities 1101–1103 pick the first, second or third
    /// type-2 zone, in id order, under that zone's root; for example 1102 gives the second. Any
    /// other city gives 0.
    /// </summary>
    private int SiegeZone(int city) => city switch { 1001 => Zones.Where(z => GameData.Int(z, "_iType") == 1).Select(z => (int)Id(z)).Order().FirstOrDefault(), >= 1101 and <= 1103 => Zones.Where(z => GameData.Int(z, "_iType") == 2 && RootOf((int)Id(z)) == SiegeZone(1001)).Select(z => (int)Id(z)).OrderBy(z => z).Skip(city - 1101).FirstOrDefault(), _ => 0 };
    /// <summary>
    /// A run recorded for the current window fixes both guilds. Otherwise the zone owner defends,
    /// and the attacker is the largest other guild id among qualified and battle guilds, or 0 if
    /// there is none.
    /// </summary>
    private (long Attack, long Defense) SiegeGuilds(int city) { var window = SiegeWindow(); if (window is not null && state.SiegeRuns.TryGetValue(SiegeKey(city, window.Start), out var run)) return (run.Attack, run.Defense); var zone = SiegeZone(city); if (zone == 0) return (0, 0); var defense = OwnerOf(zone); if (defense == 0 || _guildStore.Get(defense) is null) return (0, 0); var type = ZoneType(zone) == 1 ? 3 : 2; state.Battles.TryGetValue(BattleKey(type, zone), out var b); var winner = QualifiedFor(zone, type).Concat(b?.Guilds ?? []).Distinct().Where(id => id != defense).OrderByDescending(id => id).ThenBy(id => id).FirstOrDefault(); return (winner, defense); }
    private Romsg.SiegeBaseInfoNtf SiegeBase(GameSession? viewer = null)
    {
        var window = SiegeWindow();
        var notice = new Romsg.SiegeBaseInfoNtf();
        // One entry per SiegeConfig row, in ascending id order.
        foreach (var row in _data.Table("SiegeConfig").Values.OrderBy(r => GameData.Int(r, "_iID")))
        {
            var city = (int)GameData.Int(row, "_iID");
            var info = new Romsg.SiegeCityBattleInfo { CityId = city, StartTime = window?.Start ?? 0, EndTime = window?.End ?? 0, ActivityState = SiegeActivityState(window), AttackGuildInfo = EmptySiegeGuild(), DefenseGuildInfo = EmptySiegeGuild() };
            var (attack, defense) = SiegeGuilds(city);
            var run = window is null ? null : state.SiegeRuns.GetValueOrDefault(SiegeKey(city, window.Start));
            // Stored run snapshots take priority over live guild data, and a settled run reports
            // End with its settlement time.
            if (run is not null)
            {
                info.AttackGuildInfo = Romsg.GuildSnapInfo.Parser.ParseFrom(run.AttackSnapshot);
                info.DefenseGuildInfo = Romsg.GuildSnapInfo.Parser.ParseFrom(run.DefenseSnapshot);
                if (run.Settled) { info.ActivityState = Romsg.SiegeCityActivityState.End; info.EndTime = run.SettledAt; }
            }
            else
            {
                if (attack > 0 && _guildStore.Get(attack) is { } attacker) info.AttackGuildInfo = SiegeSnapshot(attacker);
                if (defense > 0 && _guildStore.Get(defense) is { } defender) info.DefenseGuildInfo = SiegeSnapshot(defender);
            }
            notice.BattleInfos[city] = info;
        }
        // The viewer's current city is the lowest city where their guild attacks or defends, or 0.
        if (viewer is not null && Own(viewer) is { } guild) notice.CurrentCityId = notice.BattleInfos.Values.Where(c => c.AttackGuildInfo.Guid == guild.Id || c.DefenseGuildInfo.Guid == guild.Id).Select(c => c.CityId).Order().FirstOrDefault();
        return notice;
    }
    /// <summary>
    /// Stands in for a missing guild, with one blank history name and one blank manager entry.
    /// </summary>
    private static Romsg.GuildSnapInfo EmptySiegeGuild() => new() { Name = "", LeaderName = "", Icon = new Romsg.GuildHeadIcon(), HistoryNames = { "" }, GuildManagerData = { new Romsg.GuildManagerInfo() } };
    private Romsg.GuildSnapInfo SiegeSnapshot(GuildStore.State guild)
    {
        var info = _guilds.Snapshot(guild, 0);
        // The strategist is the first member with Official 4, or an empty name.
        info.StrategistName = guild.Members.Values.FirstOrDefault(m => m.Official == 4)?.Name ?? "";
        return info;
    }
    /// <summary>
    /// Result 1204 is set when the player id or guild id is non-zero and does not match the caller,
    /// but the base info is still sent.
    /// </summary>
    private Task SiegeBaseAsync(GameSession s, Romsg.GetSiegeBaseInfoReq req) => Send(s, SiegeBaseQuery, new Romsg.GetSiegeBaseInfoRsp { Result = (req.PlayerId == 0 || req.PlayerId == s.Role.Id) && (req.GuildId == 0 || req.GuildId == (Own(s)?.Id ?? 0)) ? 0 : 1204, SiegeBaseInfo = SiegeBase(s) });
    private Task SiegeHistoryAsync(GameSession s, Romsg.SiegeCityHistoryInfoReq req)
    {
        // CityIds takes precedence over CityId, and duplicates are removed.
        var cities = req.CityIds.Count > 0 ? req.CityIds.Distinct().ToArray() : req.CityId > 0 ? [req.CityId] : [];
        var rsp = new Romsg.SiegeCityHistoryInfoResp { CityId = req.CityId };
        // Result 82 is set for no cities, more than 40, or any id missing from SiegeConfig; each
        // city's records are returned newest-first.
        if (cities.Length == 0 || cities.Length > 40 || cities.Any(id => _data.Row("SiegeConfig", id) is null)) rsp.Result = 82;
        else foreach (var city in cities) if (state.SiegeHistory.TryGetValue(city, out var records)) rsp.Infos.AddRange(records.AsEnumerable().Reverse().Select(Romsg.SiegeCityHistoryInfo.Parser.ParseFrom));
        // A valid query that finds no records gets result 23.
        if (rsp.Result == 0 && rsp.Infos.Count == 0) rsp.Result = 23;
        return Send(s, SiegeHistoryQuery, rsp);
    }
}
