/*
 * Runs the timed-battle treasure challenge started from a rift stone. A private instance room is
 * created for the party, the members are entered, and the guardian is spawned once every member
 * still in the run has loaded. The _treasure map ties each session to its Treasure run, and every
 * handler finds the run and checks membership through it. Present narrows that to members still
 * mapped, inside the room and holding a role. Deaths, departures and a 60-second check settle the
 * run as a loss once all present members are dead or gone, while killing the guardian settles it
 * as a win. A win stages rewards per member, commits them in one role transaction as obligations,
 * then delivers them after the settlement lock is released.
 */
using System.Collections.Concurrent;
using System.Globalization;
using System.Security.Cryptography;
using System.Text.Json;
using Google.Protobuf;
using MessagePack;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

public sealed partial class TimedBattleService : IGameTicker
{
    /// <summary>
    /// True when the id is a OnePieceMonsterConfig _iId itself, or appears in the _iInteractID
    /// array of the NPCConfig row sharing that _iId; a missing NPC row or a non-array property just
    /// fails that branch.
    /// </summary>
    private bool IsStoneReference(long id) => _data.Table("OnePieceMonsterConfig").Values.Any(row =>
        GameData.Int(row, "_iId") == id || _data.Row("NPCConfig", GameData.Int(row, "_iId")) is { } npc &&
        npc.TryGetProperty("_iInteractID", out var values) && values.ValueKind == JsonValueKind.Array &&
        values.EnumerateArray().Any(x => GameData.Number(x) == id));

    private async Task BeginTreasureAsync(GameSession leader, GameSession[] members, RiftStone stone)
    {
        InstanceService.Room room;
        // On failure the stone is handed back only if it is still the registered stone for its Uid
        // and this leader is still its challenger, so a stone someone else has taken over is left
        // alone.
        try { room = _instances.Create(stone.Scene, members); }
        catch (Exception exception) when (exception is not OperationCanceledException)
        {
            _log.LogWarning(exception, "OnePiece room create failed for {Role}",
                leader.Role?.Id);
            if (_riftStones.GetValueOrDefault(stone.Uid) == stone && stone.Challenger == leader)
            { stone.Challenger = null; PostRiftState(stone); }
            return;
        }
        var run = new Treasure { Leader = leader, Members = members, Room = room, Monster = stone.Boss,
            Stone = stone, Started = _time.GetUtcNow().ToUnixTimeMilliseconds() };
        // Every member is mapped before any transfer, so handlers that fire during EnterAsync
        // already find the run.
        foreach (var member in members) _treasure[member] = run;
        foreach (var member in members)
        {
            try
            {
                // A successful entry keeps the mapping; a false result or a thrown error falls
                // through and drops the mapping, but only if it still points at this run.
                if (await _instances.EnterAsync(room, member, members.Length > 1 ? 5 : 3)) continue;
            }
            catch (Exception exception) when (exception is not OperationCanceledException)
            {
                _log.LogWarning(exception, "OnePiece transfer failed for {Role}, instance {Instance}",
                    member.Role?.Id, room.Id);
            }
            if (_treasure.GetValueOrDefault(member) == run) _treasure.Remove(member);
        }
        // When nobody ended up inside the room, the run is closed at once and the stone is
        // released without a win.
        if (!members.Any(member => member.InstanceId == room.Id))
        {
            run.Settled = true;
            ReleaseRiftStone(run, false);
            return;
        }
        // Safety check after 60 seconds: if the run is still open and every present member is
        // dead, it settles as a loss; an empty Present is left alone here.
        _loop.ScheduleRuntime(TimeSpan.FromSeconds(60), async () =>
        {
            if (!run.Settled && Present(run) is { Length: > 0 } present &&
                present.All(member => member.Dead))
                await SettleTreasureAsync(run, false);
        }, "BeginTreasureAsync");
    }

    private GameSession[] Present(Treasure run)
    {
        // Keeps members still mapped to this very run, inside its room and with a role loaded;
        // settlement relies on the role check because it reads Role!.Id.
        return run.Members.Where(member =>
            _treasure.GetValueOrDefault(member) == run && member.InstanceId == run.Room.Id &&
            member.Role != null).ToArray();
    }

    private Task OnePieceLeavingAsync(GameSession session)
    {
        // Only a departure from inside the run's own room counts; sessions mapped to the run but
        // elsewhere are ignored.
        if (!_treasure.TryGetValue(session, out var run) || session.InstanceId != run.Room.Id) return Task.CompletedTask;
        _treasure.Remove(session);
        run.Loaded.Remove(session);
        if (run.Settled) return Task.CompletedTask;
        var remaining = Present(run).Where(member => member != session).ToArray();
        // The last one out closes the run with no result message. If others remain but all are
        // dead, the loss is posted to the loop, and Settled is checked again when it runs because
        // another path may settle first.
        if (remaining.Length == 0)
        { run.Settled = true; ReleaseRiftStone(run, false); }
        else if (remaining.All(member => member.Dead)) _loop.PostRuntime(() => run.Settled ?
            Task.CompletedTask : SettleTreasureAsync(run, false), "OnePieceLeavingAsync");
        return Task.CompletedTask;
    }

    /// <summary>
    /// A member who has loaded into his run's room stands there; once every member still in the
    /// run stands there at once, the guardian is spawned at the room map's born point.
    /// </summary>
    private async Task OnePieceLoadedAsync(GameSession session)
    {
        if (_treasure.GetValueOrDefault(session) is not { Settled: false } run || session.InstanceId != run.Room.Id) return;
        run.Loaded.Add(session);
        // Spawning blocks a second spawn while SpawnAsync is awaited. Members whose mapping was
        // dropped, through failed entry or leaving, are not waited for.
        if (run.Boss is not null || run.Spawning
            || run.Members.Any(member => _treasure.GetValueOrDefault(member) == run && !run.Loaded.Contains(member))) return;
        run.Spawning = true;
        try
        {
            // Falls back to the loading member's own position, with a zero fourth component, when
            // the scene's map or born point is missing.
            var at = _worldData.Map(run.Room.SceneEntry)?.Born
                ?? new MapPoint(session.Position.X, session.Position.Y, session.Position.Z, 0f);
            run.Boss = await _instances.SpawnAsync(run.Room, run.Monster, at);
        }
        finally { run.Spawning = false; }
    }

    private Task OnePieceDiedAsync(GameSession player)
    {
        // A death only schedules a check 3 seconds later; the party loses only if, at that moment,
        // the run is still open and every present member is dead.
        if (_treasure.GetValueOrDefault(player) is { } run && !run.Settled && run.Room.Id == player.InstanceId)
            _loop.ScheduleRuntime(TimeSpan.FromSeconds(3), async () =>
            { if (!run.Settled && Present(run) is { Length: > 0 } present &&
                present.All(member => member.Dead)) await SettleTreasureAsync(run, false); }, "OnePieceDiedAsync");
        return Task.CompletedTask;
    }
    private bool InRiftFight(GameSession session) =>
        _treasure.GetValueOrDefault(session) is { Settled: false } run && run.Room.Id == session.InstanceId;

    private async Task OnePieceKilledAsync(GameSession killer, MonsterUnit monster)
    {
        // A win needs the killer's run to be open, and the monster to be in that run's room and to
        // be the spawned guardian by Uid; other kills are ignored.
        if (_treasure.GetValueOrDefault(killer) is { Settled: false } run && run.Room.Id == monster.InstanceId &&
            run.Boss?.Uid == monster.Uid) await SettleTreasureAsync(run, true);
    }

    /// <summary>
    /// Builds the per-role obligation source key, so room 42 and role 7 give
    /// "timed_battle/onepiece/42/7", distinct for each room and role.
    /// </summary>
    private static string TreasureSource(Treasure run, long roleId) => "timed_battle/onepiece/" +
        run.Room.Id.ToString(CultureInfo.InvariantCulture) + "/" + roleId.ToString(CultureInfo.InvariantCulture);

    private async Task SettleTreasureAsync(Treasure run, bool win)
    {
        if (run.Settled) return;
        var present = Present(run);
        // Role ids are captured before awaiting the lock, so the re-filter below can drop a
        // session whose role changed in the meantime.
        var roleIds = present.ToDictionary(member => member, member => member.Role!.Id);
        // Lock keys are the room's state entity, each role's WholeRole key and each role's
        // obligation key; with no owner registry, the using gets null and nothing is locked.
        var keys = new[] { ReservationKey.Entity("timed_onepiece",
            run.Room.Id.ToString(CultureInfo.InvariantCulture), "state") }
            .Concat(roleIds.Values.Select(id => ReservationKey.Role(id, "WholeRole")))
            .Concat(roleIds.Values.Select(id => Obligations.Key(TreasureSource(run, id)))).ToArray();
        TreasurePay[] paid = [];
        using (_loop.Owners is { } owners ? await owners.EnterAsync("timed battle onepiece settlement", keys) : null)
        {
        // Checked again after the await, because another settlement path may have finished while
        // this one waited for the keys.
        if (run.Settled) return;
        present = present.Where(member => member.Role?.Id == roleIds[member] &&
            _treasure.GetValueOrDefault(member) == run && member.InstanceId == run.Room.Id).ToArray();
        if (win)
        {
            try
            {
                // Only members with activities ready and both TimedBattle and Progress loaded are
                // paid. If none qualify, or resolution throws AwardResolutionException, the win
                // becomes a loss; a successful commit sets Settled inside CommitTreasureAsync's
                // callback.
                paid = present.Where(member => member.ActivitiesReady &&
                        member.TimedBattle != null && member.Progress != null)
                    .Select(member => StageTreasureReward(run, member)).ToArray();
                if (paid.Length == 0) win = false;
                else await CommitTreasureAsync(run, paid);
            }
            catch (AwardResolutionException exception)
            { _log.LogWarning(exception, "OnePiece award rejected for room {Room}", run.Room.Id); win = false; paid = []; }
        }
        // On a loss, a result with no rewards goes to each present member; on a win, the result
        // travels inside each obligation row instead.
        if (!win)
        {
            run.Settled = true;
            ReleaseRiftStone(run, false);
            var lost = TreasureResult(run, false, [], [], false);
            foreach (var player in present)
                await SendRiftQuietAsync(player, DungeonService.Result, lost);
        }
        }
        // Delivery runs after the lock is released, each under its own role and obligation keys. A
        // failure is logged and not rethrown, so the committed obligation and its pending-delivery
        // entry stay in place.
        await RoleFanout.EachAsync(paid.Select(payment => payment.Player),
            async recipient =>
            {
                var payment = paid.First(item => item.Player == recipient);
                try
                {
                    var deliveryKeys = new[] { ReservationKey.Role(payment.Obligation.RoleId, "WholeRole"),
                        Obligations.Key(payment.Obligation.SourceKey) };
                    if (_loop.Owners is { } registry)
                        await registry.RunSessionAsync("timed battle onepiece delivery", deliveryKeys,
                            recipient, () => DeliverOneAsync(recipient, payment.Obligation), null);
                    else await DeliverOneAsync(recipient, payment.Obligation);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception exception) { _log.LogError(exception,
                    "OnePiece delivery deferred for role {Role}", payment.Obligation.RoleId); }
            });
        // Mappings for all members, not only present ones, are cleared so later handlers ignore
        // this run.
        foreach (var member in run.Members)
            if (_treasure.GetValueOrDefault(member) == run) _treasure.Remove(member);
        // A dead member still in the room first tries LeaveAsync with true; if that returns false,
        // or if the member is alive, LeaveAsync with false is used.
        foreach (var member in present)
            if (member.InstanceId != run.Room.Id) continue;
            else if (member.Dead && await _instances.LeaveAsync(member, true)) continue;
            else await _instances.LeaveAsync(member, false);
    }

    private TreasurePay StageTreasureReward(Treasure run, GameSession member)
    {
        var roleId = member.Role!.Id;
        // Works on a deep copy made by a JSON round trip, so live TimedBattle state changes only
        // when the commit callback assigns Next.
        var next = JsonSerializer.Deserialize<State>(JsonSerializer.SerializeToUtf8Bytes(member.TimedBattle))!;
        var day = RiftDay();
        var week = RiftWeek(day);
        next.OnePieceGains = null; next.OnePieceItemGains = null;
        // The daily extra counter resets on a new rift day, and the weekly item tallies reset on a
        // new rift week.
        if (next.OnePieceExtraDay != day) { next.OnePieceExtraDay = day; next.OnePieceExtraUsed = 0; }
        if (next.OnePieceWeek != week) { next.OnePieceWeek = week; next.OnePieceWeekItems.Clear(); }
        // Clamped to at least 1 ms, so a stored best is never 0, which means no record yet. For
        // example, an old best of 90000 and an elapsed time of 75000 is a record, while 95000 is
        // not.
        var elapsed = Math.Max(1, _time.GetUtcNow().ToUnixTimeMilliseconds() - run.Started);
        var oldBest = next.OnePieceBestMilliseconds.GetValueOrDefault(run.Room.SceneEntry);
        var record = oldBest == 0 || elapsed < oldBest;
        if (record) next.OnePieceBestMilliseconds[run.Room.SceneEntry] = elapsed;
        // A missing star row throws AwardResolutionException, which settlement turns into a loss
        // for the whole party.
        var star = StarRow(run.Stone.Star) ?? throw new AwardResolutionException($"OnePiece star {run.Stone.Star} has no row.");
        var baseGrants = _awards.Resolve(member, GameData.Int(star, "_iAward"), 101).Grants.ToArray();
        var extra = new List<AwardGrant>();
        // Extras apply while the daily count is under its limit, and each capped item is trimmed
        // to what is left that week. For example, cap 10 with 8 already and a grant of 5 gives 2;
        // with 10 already it gives 0 and the item is skipped. Unlimited testing mode skips both
        // limits and all tallies.
        if (_testing.UnlimitedRewards || next.OnePieceExtraUsed < RiftRestrictMax(RiftExtraRestrict))
        {
            foreach (var item in RestrictedExtra(GameData.Int(star, "_iExtraAward")))
            {
                var have = next.OnePieceWeekItems.GetValueOrDefault(item.Grant.Entry);
                var count = item.Cap is int cap && !_testing.UnlimitedRewards
                    ? Math.Min(item.Grant.Count, Math.Max(0, cap - have)) : item.Grant.Count;
                if (count <= 0) continue;
                extra.Add(item.Grant with { Count = count });
                if (!_testing.UnlimitedRewards) next.OnePieceWeekItems[item.Grant.Entry] = have + count;
            }
            // The daily count goes up once per run, and only if some extra was granted.
            if (extra.Count > 0 && !_testing.UnlimitedRewards) next.OnePieceExtraUsed++;
        }
        var allGrants = baseGrants.Concat(extra).ToArray();
        if (allGrants.Length == 0) throw new AwardResolutionException("OnePiece has no resolved reward.");
        var source = TreasureSource(run, roleId);
        // The row carries the grants, an empty array, the next state and the serialized win
        // result; the checked cast throws if SceneEntry does not fit in an int.
        var obligation = new TimedBattleObligationRow(source, run.Room.Id,
            checked((int)run.Room.SceneEntry), roleId, JsonSerializer.SerializeToUtf8Bytes(allGrants),
            JsonSerializer.SerializeToUtf8Bytes(Array.Empty<object>()), JsonSerializer.SerializeToUtf8Bytes(next),
            TreasureResult(run, true, baseGrants, extra, record).ToByteArray());
        return new TreasurePay(member, next, obligation, allGrants, _tasks.StageOnePieceReward(member, source));
    }

    private async Task CommitTreasureAsync(Treasure run, TreasurePay[] paid)
    {
        // All payments share one transaction: each role's next timed_battle blob, its staged task
        // changes and the obligation rows.
        var persist = _roles.NewTransaction();
        foreach (var payment in paid)
        {
            persist.RoleBlob(payment.Obligation.RoleId, "timed_battle", payment.Obligation.NextState);
            payment.TaskPlan?.Persist(persist);
        }
        persist.Add(Obligations.CreatePlan(paid.Select(payment => payment.Obligation)));
        // Grants with entries 100 and 101 are kept out of the event economy record. Every other
        // grant must be catalogued, or InvalidDataException is thrown before anything is
        // committed.
        var tradable = paid.SelectMany(payment => payment.Grants.Where(grant =>
                grant.Entry is not 100 and not 101)
            .Select(grant => (payment, grant))).ToArray();
        if (tradable.Length > 0)
        {
            var catalog = LansaNix.Server.Economy.EventEconomy.Catalog(_data);
            LansaNix.Server.Economy.EconomyAsset Asset(int entry) => catalog.TryAsset(entry, out var asset) ? asset
                : throw new InvalidDataException($"OnePiece reward item {entry} is not catalogued.");
            persist.WithEventEconomy(new LansaNix.Server.Economy.EventEconomyMutation(catalog,
                Guid.NewGuid().ToString("N"), "realm", 0, "event/timed-battle-onepiece",
                "timed_battle/onepiece/" + run.Room.Id.ToString(CultureInfo.InvariantCulture),
                DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), [], [.. tradable.Select(item =>
                    new LansaNix.Server.Economy.EconomyQuantity(Asset(item.grant.Entry), item.grant.Count))],
                [.. tradable.Select(item =>
                    new LansaNix.Server.Economy.EventEconomyOwnerDelta(
                        new LansaNix.Server.Economy.EconomyOwner(LansaNix.Server.Economy.EconomyOwnerKind.Role,
                            item.payment.Obligation.RoleId.ToString(CultureInfo.InvariantCulture)),
                        Asset(item.grant.Entry), item.grant.Count))],
                JsonSerializer.SerializeToUtf8Bytes(new { run.Started, run.Room.SceneEntry,
                    RoleIds = paid.Select(payment => payment.Obligation.RoleId).ToArray() }),
                LansaNix.Server.Economy.EconomyReason.ActivityReward,
                LansaNix.Server.Economy.EconomyReason.ItemUse,
                LansaNix.Server.Economy.EconomyReason.MailDelivery));
        }
        // In-memory effects happen only in this callback after the commit: state and task plans
        // are applied, roles are queued for delivery, the run is marked settled and the stone is
        // released with true.
        await _roles.CommitAsync(persist, "timed-battle/onepiece-obligation", _ =>
        {
            foreach (var payment in paid)
            {
                payment.Player.TimedBattle = payment.Next;
                payment.TaskPlan?.Apply();
                _pendingDeliveryRoles.Add(payment.Obligation.RoleId);
            }
            run.Settled = true;
            ReleaseRiftStone(run, true);
        });
    }

    private DungeonResNotify TreasureResult(Treasure run, bool win, IEnumerable<AwardGrant> baseGrants,
        IEnumerable<AwardGrant> extraGrants, bool record)
    {
        // PassTime is measured at call time from run.Started; IsNewRecord needs both a win and a
        // record.
        var data = new OnePieceDungeonResData { PassTime = _time.GetUtcNow().ToUnixTimeMilliseconds() - run.Started,
            BossLevel = run.Stone.Star, IsNewRecord = win && record };
        data.BaseReward.Add(baseGrants.Select(grant => new ItemBaseInfo { ItemEntry = grant.Entry, Stack = grant.Count }));
        data.ExtraReward.Add(extraGrants.Select(grant => new ItemBaseInfo { ItemEntry = grant.Entry, Stack = grant.Count }));
        return new DungeonResNotify { DungeonEntry = run.Room.SceneEntry, Res = win ? DungeonRes.Success : DungeonRes.Fail,
            Data = new DungeonResData { OnePieceData = data } };
    }
    /// <summary>
    /// Packs the local calendar day as year*10000 + month*100 + day, so month 3 and day 7 add 307
    /// to the year part.
    /// </summary>
    private long TreasureDay() { var now = TimeZoneInfo.ConvertTime(_time.GetUtcNow(), _time.LocalTimeZone); return now.Year * 10000 + now.Month * 100 + now.Day; }
}
