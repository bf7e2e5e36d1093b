/*
 * Keeps each role's lottery state (pool openness, daily draw counts and pity counters) in step
 * with the game data and activity windows, and performs paid draws. LoginAsync loads the saved
 * blob, projects it onto the current day, persists it if changed, syncs it to the client and arms
 * a deadline. Schedule sets that deadline at the next window edge. Character or activity changes
 * also queue a reconcile through QueueRefresh, and ReconcileAsync re-runs the projection under the
 * role's activity gate. DrawAsync takes the same gate, rolls weighted pools with pity, stages
 * pets, then commits the lottery blob, pet blob and item changes through CharacterService in one
 * award call.
 */
using System.Text.Json;

using Google.Protobuf;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;
using Romsg;

namespace LansaNix.Server.Game;

public sealed class LotteryService
{
    /// <summary>
    /// Message id used both to answer a draw request and to report its failures.
    /// </summary>
    public const uint DrawRequest = 83410;
    /// <summary>
    /// Message id used to push a full copy of the lottery state to the client after login,
    /// reconcile or draw.
    /// </summary>
    public const uint LotterySync = 5011;
    private readonly ActivityClock _activityClock;
    private readonly CharacterService _character;
    private readonly TimeProvider _clock;
    private readonly Deadlines _deadlines;
    private readonly GameData _data;
    private readonly FunctionService _functions;
    private readonly GameLoop _loop;
    /// <summary>
    /// Refreshes already posted to the loop, keyed by session and attachment generation, so
    /// repeated change events for one attachment post only one reconcile.
    /// </summary>
    private readonly HashSet<(GameSession Session, long Generation)> _queued = new();
    private readonly RoleStore _roles;
    private readonly SeasonService _seasons;
    private readonly PetService _pets;

    public LotteryService(GameData data, CharacterService character, PetService pets, RoleStore roles,
        FunctionService functions, SeasonService seasons, ActivityClock activityClock, TimeProvider clock,
        SessionRegistry sessions, GameLoop loop, Deadlines deadlines, NewActivityService activities)
    {
        _data = data;
        _character = character;
        _pets = pets;
        _roles = roles;
        _functions = functions;
        _seasons = seasons;
        _activityClock = activityClock;
        _clock = clock;
        _deadlines = deadlines;
        _loop = loop;
        // Both events feed QueueRefresh, because character state and activity projections decide
        // whether each pool is open.
        character.StateChanged.Add(QueueRefresh);
        activities.ProjectionChanged.Add(QueueRefresh);
    }

    /// <summary>
    /// Reads a numeric array column; a missing or non-array property gives an empty array and
    /// non-numeric elements become 0, so callers check the length and sign before using the values.
    /// </summary>
    private static long[] Flat(JsonElement row, string key)
    {
        if (!row.TryGetProperty(key, out var value) || value.ValueKind != JsonValueKind.Array) return [];
        return value.EnumerateArray().Select(v => (long)(GameData.Number(v) ?? 0)).ToArray();
    }

    /// Is a banner's draw offerable on the login's playbook?
    private bool Open(GameSession session, JsonElement draw)
    {
        // A positive function id gates the banner behind that function being open; zero or
        // negative skips this check.
        var function = GameData.Int(draw, "_iFunctionID");
        if (function > 0 && !_functions.IsOpen(session, function)) return false;
        var ticket = GameData.Int(draw, "_iNewAct");
        // No linked activity means the banner depends only on the function gate.
        if (ticket == 0) return true;
        if (session.NewActivities?.ActivityInfo.ContainsKey(ticket) != true ||
            _data.Row("NewActivityConfig", ticket) is not { } config) return false;
        // If the activity lists playbooks, one entry must be 0 or equal the session's playbook,
        // falling back to the global one; an absent array imposes no playbook limit.
        if (config.TryGetProperty("_kMultiverseArray", out var books) &&
            books.ValueKind == JsonValueKind.Array &&
            !books.EnumerateArray().Any(book => GameData.Number(book) == 0 ||
                                                GameData.Number(book) == (session.SeasonState?.PlayBookId ?? _seasons.PlayBook)))
            return false;
        var now = _clock.GetUtcNow().ToUnixTimeSeconds();
        // Open also requires the activity's open condition to hold and the current time to lie
        // inside the window resolved for this role's creation time.
        return _functions.ConditionMet(session, GameData.Int(config, "_kOpenCondition")) &&
               _activityClock.ResolveActivity(config, now, session.Role.CreateTime, _seasons.PlayBook).Contains(now);
    }

    /// <summary>
    /// Works on a clone, so the source stays unchanged and ReconcileAsync can compare old and new
    /// with Equals. resetDay is true on a day change or when nothing was saved.
    /// </summary>
    private DBLotteryData Project(GameSession session, DBLotteryData source, bool resetDay)
    {
        var next = source.Clone();
        if (resetDay)
        {
            foreach (var (pool, data) in next.LotteryPool)
            {
                if (_data.Row("DrawConfig", pool) is { } d)
                {
                    var cnt = Flat(d, "_kMaxCnt");
                    // Only pools whose _kMaxCnt starts with 1 have their daily count cleared; for
                    // example [2, 30] keeps its count across the day change, while DailyRecord is
                    // always cleared.
                    if (cnt.Length >= 1 && cnt[0] == 1) data.DailyCount = 0;
                }
            }
            next.DailyRecord.Clear();
        }

        // Every DrawConfig row with a positive id gets a pool entry, created if missing, and its
        // openness is recomputed on every projection instead of trusting the saved value.
        foreach (var draw in _data.Table("DrawConfig").Values)
        {
            var id = checked((int)GameData.Int(draw, "_iID"));
            if (id <= 0) continue;
            if (!next.LotteryPool.TryGetValue(id, out var data))
                next.LotteryPool[id] = data = new LotteryPoolData { PoolId = id };
            data.PoolId = id;
            data.IsOpen = Open(session, draw);
            var maxRoll = Flat(draw, "_kMaxRoll");
            // The max-roll draw type counts as available only when _kMaxRoll is exactly two
            // positive numbers, the same shape DrawAsync requires.
            data.MaxDrawTypeOpen = maxRoll.Length == 2 && maxRoll[0] > 0 && maxRoll[1] > 0;
        }

        return next;
    }

    /// <summary>
    /// Saves the protobuf bytes inside a JSON wrapper together with the activity day they were
    /// projected for, which is how the next load detects a day change.
    /// </summary>
    internal static byte[] Pack(DBLotteryData data, long day) => JsonSerializer.SerializeToUtf8Bytes(new LotterySave
    {
        Data = data.ToByteArray(), Day = day
    });

    public async Task LoginAsync(GameSession session)
    {
        var row = _roles.LoadLottery(session.Role!.Id);
        // A missing row and a wrapper with empty data both start from an empty DBLotteryData, but
        // only a missing row or a different stored day triggers the daily reset.
        var saved = row is null ? null : JsonSerializer.Deserialize<LotterySave>(row);
        var parsed = saved is { Data.Length: > 0 } ? DBLotteryData.Parser.ParseFrom(saved.Data) : new DBLotteryData();
        var day = _activityClock.Day(_clock.GetUtcNow().ToUnixTimeSeconds());
        var projected = Project(session, parsed, saved is null || saved.Day != day);
        var encoded = Pack(projected, day);
        // Skips the write when the stored blob already has these exact bytes, so an unchanged
        // login costs no transaction.
        if (!_roles.BlobUnchanged(session.Role.Id, "lottery", encoded))
        {
            var role = _roles.NewTransaction();
            role.RoleBlob(session.Role.Id, "lottery", encoded);
            await _roles.CommitAsync(role, "lottery/login-reconcile");
        }
        session.Lottery = projected;
        session.LotteryDay = day;
        await CharacterService.SyncAsync(session, LotterySync, session.Lottery.Clone());
        // The deadline is armed only after session state is set, because Schedule returns early
        // while Lottery is null.
        Schedule(session);
    }

    public Task ReconcileAsync(GameSession session)
    {
        // Runs on the game loop; calls from elsewhere are marshalled onto it and capture the
        // deadline lease there.
        if (!_loop.IsOnLoop)
            return _loop.InvokeAsync(() => ReconcileAsync(session, _deadlines.Capture(session)));
        return ReconcileAsync(session, _deadlines.Capture(session));
    }
    private async Task ReconcileAsync(GameSession session, DeadlineLease attachment)
    {
        // The lease captured before the wait lets later checks tell whether this session has been
        // reattached or rescheduled meanwhile.
        if (!session.ActivitiesReady || session.Lottery is null || session.Role is null) return;
        var succeeded = false;
        if(session.Role is not { } role) return;
        var roleAttachment = session.Attachment;
        var owner = _loop.Owners ??
                    throw new InvalidOperationException("Lottery needs an owner registry.");
        using var scope = await owner
            .EnterWithGateAsync("lottery/reconcile", session.ActivityGate,
                [ReservationKey.Role(role.Id, "WholeRole")]);
        try
        {
            // State is checked again after the gate is acquired, since the session can change
            // attachment, role or readiness while the wait is pending.
            if (!session.ActivitiesReady || session.Lottery is null || session.Role is null ||
                !ReferenceEquals(session.Attachment, roleAttachment) ||
                !_deadlines.IsCurrent(session, attachment))
                return;

            var day = _activityClock.Day(_clock.GetUtcNow().ToUnixTimeSeconds());
            var projected = Project(session, session.Lottery, session.LotteryDay != day);
            // No change on the same day counts as success, so the next deadline is still scheduled
            // without a write or sync.
            if (session.LotteryDay == day && session.Lottery.Equals(projected))
            {
                succeeded = true;
                return;
            }

            var transaction = _roles.NewTransaction();
            transaction.RoleBlob(role.Id, "lottery", Pack(projected, day));
            await _roles.CommitAsync(transaction, "lottery/reconcile");
            // Session state is replaced only after the commit returns, so a failed commit leaves
            // the in-memory lottery as it was.
            session.Lottery = projected;
            session.LotteryDay = day;
            await CharacterService.SyncAsync(session, LotterySync, projected.Clone());
            succeeded = true;
        }
        finally
        {
            // The gate is released before scheduling. While the lease is still current, success
            // arms the next window edge, and any other exit, including an exception or an early
            // return, retries one second later.
            session.ActivityGate.Release();
            if (_deadlines.IsCurrent(session, attachment))
            {
                if (succeeded) Schedule(session);
                else _deadlines.Set(session, nameof(LotteryService), _clock.GetUtcNow().AddSeconds(1),
                    OnDeadlineAsync);
            }
        }
    }

    private void QueueRefresh(GameSession session)
    {
        // Refreshes are ignored until activities are ready and a lottery has been loaded at login.
        if (!session.ActivitiesReady || session.Lottery is null) return;
        if (!_loop.IsOnLoop)
        {
            // Off the loop, the role id and account serial are captured so the posted callback
            // only continues if the same character is still attached when it runs.
            var role = session.Role?.Id;
            var serial = session.AccountEntitySerial;
            _loop.PostOwned(session, () =>
            {
                if (session.Role?.Id == role && session.AccountEntitySerial == serial)
                    QueueRefresh(session);
                return Task.CompletedTask;
            }, nameof(QueueRefresh), null);
        }
        else
        {
            var attachment = _deadlines.Capture(session);
            var updateId = attachment.AttachmentGeneration;
            // Generation 0 means there is no attachment to refresh, so nothing is queued.
            if (updateId == 0) return;
            var key = (session, updateId);
            // A second event for the same session and generation returns here while the first
            // refresh is still pending.
            if (!_queued.Add(key)) return;
            _loop.PostOwned(session, async () =>
            {
                try
                {
                    if (_deadlines.IsCurrent(session, attachment)) await ReconcileAsync(session);
                }
                finally { _queued.Remove(key); }
            }, "lottery projection", () => _queued.Remove(key));
        }
    }

    private void Schedule(GameSession session)
    {
        if (session.Role is null || session.Lottery is null) return;
        var now = _clock.GetUtcNow().ToUnixTimeSeconds();
        // Scan to tomorrow, so a late login cannot hide the next edge.
        var foundAt = _clock.GetLocalNow().Date.AddDays(1);
        var next = new DateTimeOffset(foundAt, _clock.LocalTimeZone.GetUtcOffset(foundAt)).ToUnixTimeSeconds();
        foreach (var draw in _data.Table("DrawConfig").Values)
        {
            var ticket = GameData.Int(draw, "_iNewAct");
            if (_data.Row("NewActivityConfig", ticket) is not { } config) continue;
            var window = _activityClock.ResolveActivity(config, now, session.Role.CreateTime, _seasons.PlayBook);
            // Takes the earliest future start or end among all linked activity windows; for
            // example, with midnight in 5 hours and a window ending in 2 hours, the deadline is in
            // 2 hours.
            if (window.Start > now) next = Math.Min(next, window.Start);
            if (window.End > now) next = Math.Min(next, window.End);
        }
        _deadlines.Set(session, nameof(LotteryService), DateTimeOffset.FromUnixTimeSeconds(next), OnDeadlineAsync);
    }
    /// <summary>
    /// Deadline callbacks go straight to the gated reconcile with the lease they fired for.
    /// </summary>
    private Task OnDeadlineAsync(GameSession session, DateTimeOffset due, DeadlineLease lease, CancellationToken cancellation)
        => ReconcileAsync(session, lease);

    /// <summary>
    /// Weighted pick among pool rows in the given groups that have a positive weight and at least
    /// one valid item; returns null when none qualify.
    /// </summary>
    private Outcome? Roll(IReadOnlySet<long> groups)
    {
        var eligible = _data.Table("DrawPoolConfig").Values
            .Where(row => groups.Contains(GameData.Int(row, "_iGroupID")) && GameData.Int(row, "_iWeight") > 0 &&
                          Candidates(row).Count > 0).ToArray();
        var totalWeight = eligible.Sum(row => GameData.Int(row, "_iWeight"));
        if (totalWeight <= 0) return null;
        // Walks the cumulative weights: for weights 3 and 7 the ticket lies in 0 to 9, a ticket of
        // 4 becomes 1 after the first row and -6 after the second, which selects the second row.
        var ticket = Random.Shared.NextInt64(totalWeight);
        foreach (var row in eligible)
        {
            ticket -= GameData.Int(row, "_iWeight");
            if (ticket >= 0) continue;
            var candidates = Candidates(row);
            // Within the chosen row each valid item is equally likely, and the row's group is
            // stamped onto the result for the pity check.
            var selected = candidates[Random.Shared.Next(candidates.Count)];
            return selected with { Group = checked((int)GameData.Int(row, "_iGroupID")) };
        }
        return null;
    }

    /// <summary>
    /// Parses _kItem as triples of kind, id and count. Kind 1 is kept only with count 1 and an
    /// existing pet row, kind 2 only with an existing item row, and every other kind or
    /// non-positive count is dropped.
    /// </summary>
    private List<Outcome> Candidates(JsonElement row)
    {
        var result = new List<Outcome>();
        if (!row.TryGetProperty("_kItem", out var list) || list.ValueKind != JsonValueKind.Array) return result;
        foreach (var entry in list.EnumerateArray())
        {
            if (entry.ValueKind != JsonValueKind.Array || entry.GetArrayLength() != 3) continue;
            var kind = checked((int)(GameData.Number(entry[0]) ?? 0));
            var id = checked((int)(GameData.Number(entry[1]) ?? 0));
            var count = checked((int)(GameData.Number(entry[2]) ?? 0));
            if (count <= 0) continue;
            if (kind == 1 ? count != 1 || _data.Row("PetBaseConfig", id) is null :
                kind == 2 ? _data.Row("ItemConfig", id) is null : true)
            {
                if (kind != 2 || _data.Row("ItemConfig", id) is null) continue;
            }
            result.Add(new Outcome(kind, id, count, 0));
        }
        return result;
    }

    public async Task DrawAsync(GameSession session, LotteryReq request)
    {
        // Without a role the request is answered with an error and the echoed pool id, without
        // taking the gate.
        if(session.Role is not { } role)
        {
            await session.SendGameAsync(DrawRequest, new LotteryResp
            {
                Result = (int)Result.ErrLoginMysql, Type = request.Type,
                PoolData = new LotteryPoolData { PoolId = request.PoolId }
            });
            return;
        }
        var attachment = session.Attachment;
        var owner = _loop.Owners ??
                    throw new InvalidOperationException("Lottery needs an owner registry.");
        // The pool draw, the pet pulls and the save are one atomic section.
        using var scope = await owner
            .EnterWithGateAsync("lottery/draw", session.ActivityGate,
                [ReservationKey.Role(role.Id, "WholeRole"),
                 ReservationKey.Entity("lottery", role.Id.ToString(), "state")]);
        try
        {
            if (!session.ActivitiesReady || !ReferenceEquals(session.Attachment, attachment) ||
                session.Role?.Id != role.Id || session.Lottery is null || session.Pets is null)
            {
                await session.SendGameAsync(DrawRequest, new LotteryResp
                {
                    Result = (int)Result.ErrLoginMysql, Type = request.Type,
                    PoolData = new LotteryPoolData { PoolId = request.PoolId }
                });
                return;
            }
            var pool = _data.Row("DrawConfig", request.PoolId);
            var now = session.Lottery ?? new DBLotteryData();
            var day = _activityClock.Day(_clock.GetUtcNow().ToUnixTimeSeconds());

            // Projects onto today first, so a draw that crosses the day boundary is checked
            // against reset counts and fresh openness.
            var next = Project(session, now, session.LotteryDay != day);
            var response = new LotteryResp { Type = request.Type, PoolData = next.LotteryPool.GetValueOrDefault(request.PoolId)?.Clone() ?? new LotteryPoolData { PoolId = request.PoolId } };
            var code = 0;
            if (pool is null || request.PoolId <= 0) code = (int)Result.ErrDrawNotFound;
            else if (!response.PoolData.IsOpen) code = (int)Result.ErrDrawNotOpen;
            // The request type picks the roll column; any other type leaves aim empty, which fails
            // with ErrDrawNotFound.
            var rollField = request.Type switch
            {
                ELotteryPoolType.GachaCountMin => "_kMinRoll",
                ELotteryPoolType.GachaCountMid => "_kMidRoll",
                ELotteryPoolType.GachaCountMax => "_kMaxRoll",
                _ => ""
            };
            var aim = pool is { } bank && rollField.Length > 0 ? Flat(bank, rollField) : [];
            // The roll column is [cost item id, roll count] with 1 to 50 rolls, and each roll
            // consumes one of that item.
            if (code == 0 && (aim.Length != 2 || aim[0] <= 0 || aim[1] <= 0 || aim[1] > 50)) code = (int)Result.ErrDrawNotFound;
            var rolls = code == 0 ? (int)aim[1] : 0;
            var itemId = code == 0 ? checked((int)aim[0]) : 0;
            var cap = pool is { } capPool ? Flat(capPool, "_kMaxCnt") : [];
            // _kMaxCnt must be [1 or 2, limit] and today's count plus these rolls must stay within
            // the limit; for example 8 already drawn plus 10 rolls against a limit of 15 fails
            // with ErrDrawCount.
            if (code == 0 && (cap.Length != 2 || cap[0] is not (1 or 2) || cap[1] <= 0 ||
                              (long)response.PoolData.DailyCount + rolls > cap[1])) code = (int)Result.ErrDrawCount;
            if (code == 0 && _character.CountOf(session, itemId) < rolls) code = (int)Result.ErrItemNotEnough;
            if (code == 0 && session.Pets is null) code = (int)Result.ErrLoginMysql;
            if (code == 0)
            {
                // Pets are staged on a clone and the pity counters live in the projected copy, so
                // a failed draw leaves session state unchanged.
                var petState = session.Pets!.Clone();
                var grants = new List<AwardGrant>();
                var subBanner = Flat(pool!.Value, "_kSubBanner").ToHashSet();
                var guaranteed = Flat(pool.Value, "_kGuaranteedBanner").ToHashSet();
                var drawType = checked((int)GameData.Int(pool.Value, "_iType"));
                if (!next.PityRecords.TryGetValue(drawType, out var counter)) next.PityRecords[drawType] = counter = new();
                var guaranteeAt = checked((int)GameData.Int(pool.Value, "_iGuaranteedCnt"));
                for (var index = 0; index < rolls; index++)
                {
                    // With a guarantee at 10 and a pity count of 9, the tenth roll draws from the
                    // guaranteed groups; a result from a guaranteed group resets the pity count,
                    // and any other result increments it.
                    var useGuaranteed = guaranteeAt > 0 && counter.PityCount + 1 >= guaranteeAt;
                    var outcome = Roll(useGuaranteed ? guaranteed : subBanner);
                    if (outcome is null)
                    {
                        code = (int)Result.ErrDrawPoolEmpty;
                        break;
                    }
                    var guaranteedHit = guaranteed.Contains(outcome.Group);
                    counter.TotalCount++;
                    counter.PityCount = guaranteedHit ? 0 : counter.PityCount + 1;
                    counter.MustCount = guaranteeAt;
                    if (useGuaranteed) counter.HitPityCount++;

                    var item = new LotteryItemData { ItemId = outcome.Id, ItemCount = outcome.Count, IsPet = outcome.Kind == 1, PoolId = request.PoolId };
                    if (outcome.Kind == 1)
                    {
                        // A pet that cannot be staged stops the whole draw. When staging returns
                        // an award instead, the pet is marked broken and that item is granted in
                        // its place.
                        if (!_pets.TryStageLotteryPet(petState, outcome.Id, out var petAward))
                        {
                            code = (int)Result.ErrPetMaxCount;
                            break;
                        }
                        if (petAward is { } petGrant)
                        {
                            item.IsBroken = true;
                            grants.Add(new AwardGrant(petGrant.Item1, petGrant.Item2, 0, 0));
                        }
                    }
                    else grants.Add(new AwardGrant(outcome.Id, outcome.Count, 0, 0));
                    response.ItemList.Add(item);
                }
                if (code == 0)
                {
                    var rollNum = Flat(pool.Value, "_kRollNum");
                    // An optional bonus item is granted per roll; for example [id, 2] with 10
                    // rolls grants 20 of that item.
                    if (rollNum is { Length: 2 } && rollNum[0] > 0 && rollNum[1] > 0 && _data.Row("ItemConfig", rollNum[0]) is not null)
                        grants.Add(checked(new AwardGrant((int)rollNum[0], (int)(rollNum[1] * rolls), 0, 0)));
                    next.LotteryPool[request.PoolId].DailyCount += rolls;
                    next.DailyRecord[request.PoolId] = new LotteryModuleDailyCount { Count = next.LotteryPool[request.PoolId].DailyCount };
                    _pets.FinalizeLotteryPets(petState);
                    var saved = Pack(next, day);
                    var petBytes = petState.ToByteArray();
                    var anyPet = response.ItemList.Any(result => result.IsPet);
                    // Draws that produced a pet get their economy record from the pet service;
                    // other draws build an event record whose idempotency key uses role, draw type
                    // and the running total count.
                    var hit = anyPet ? _pets.LotteryEconomy(session, request.PoolId, itemId, rolls, petState, saved,
                        [.. grants.Select(grant => (grant.Entry, grant.Count))], response.ItemList) : null;
                    var idempotency = $"lottery/draw/{role.Id}/{drawType}/{counter.TotalCount}";
                    var downstream = response.ItemList.Select(item => new { item.ItemId, item.ItemCount, item.IsPet, item.IsBroken, item.PoolId }).ToArray();
                    var economy = anyPet ? null :
                    EventEconomy.ForRole(_data, session, "lottery-draw", idempotency,
                        [(itemId, (long)rolls)], grants, new
                        {
                            requestPoolId = request.PoolId,
                            requestType = (int)request.Type,
                            day = day,
                            downstreamActions = downstream,
                            dbLottery = Convert.ToBase64String(saved),
                            dbPet = Convert.ToBase64String(petBytes)
                        });
                    // The cost, grants, lottery blob and pet blob commit together, and the
                    // assignment of the new session state is passed in as a callback to this award
                    // call.
                    var committed = await _character.ApplyAwardAsync(session,
                        new AwardPlan(0, 0, grants), 0L, [(itemId, rolls)], null, null, 1, null, null, null,
                        transaction =>
                        {
                            transaction.RoleBlob(session.Role!.Id, "lottery", saved);
                            transaction.RoleBlob(session.Role.Id, "pets", petBytes);
                            if (economy is not null) transaction.WithEventEconomy(economy);
                        },
                        true,
                        () =>
                        {
                            session.Lottery = next; session.LotteryDay = day; session.Pets = petState;
                        }, hit, null, false, null);
                    // Any failed commit is reported as ErrItemNotEnough.
                    if (!committed) code = (int)Result.ErrItemNotEnough;
                    else
                    {
                        await CharacterService.SyncAsync(session, LotterySync, next.Clone());
                        await _pets.SyncLotteryPetsAsync(session);
                        response.PoolData = next.LotteryPool[request.PoolId].Clone();
                        foreach (var (type, value) in next.PityRecords)
                            response.PityRecords[type] = value.Clone();
                    }
                }
            }
            // Failed draws send the error code with no items, but keep the pool data from the
            // projection.
            if (code != 0) response.ItemList.Clear();
            response.Result = code;
            await session.SendGameAsync(DrawRequest, response);
        }
        finally { session.ActivityGate.Release(); }
    }

    /// <summary>
    /// JSON wrapper stored in the role's lottery blob: the activity-clock day and the serialized
    /// DBLotteryData.
    /// </summary>
    private sealed class LotterySave
    {
        public long Day { get; set; }
        public byte[] Data { get; set; } = [];
    }

    /// <summary>
    /// Kind 1 is a pet and kind 2 an item. Group is 0 from Candidates and is set by Roll.
    /// </summary>
    private sealed record Outcome(int Kind, int Id, int Count, int Group);
}
