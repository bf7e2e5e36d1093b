/*
 * Runs a per-role daily trading board for guild members. Each eligible member gets a board of
 * material slots, generated from role, day and round, and can submit items for award groups, ask
 * guildmates for help, help others and depart to advance rounds. Every handler enters a per-guild
 * gate plus owner-registry reservations through EnterWithGuildGateAsync, loads or rolls over the
 * persisted State through EnsureAsync, and commits revisioned member writes together with economy
 * envelopes, mostly through ExchangeAwardAsync. Help from another member adds a PendingAward to
 * the recipient's record, which DeliverPendingAsync pays out later under the recipient's own
 * session. A minute-throttled Tick posts a sweep that rolls stale records over and mails departure
 * rewards earned on the old day.
 */
using System.Collections.Concurrent;
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;
using Romsg;

namespace LansaNix.Server.Game;

/// Guild caravan: the cat-shop board minted lazily per (role,day).
/// Materials trade for a reward; the board freshens on the day rollover.
public sealed class GuildCaravanService : IGameTicker
{
    /// <summary>
    /// Message identifiers passed to SendGameAsync: each handler answers on its own identifier, and
    /// HelpNotify is pushed to a member whose slot was filled.
    /// </summary>
    public const uint Show = 32247, Submit = 32249, WantHelp = 32250, HelpOther = 32251,
        HelpList = 32252, Depart = 32255, Refresh = 32288, HelpNotify = 32289;
    private readonly GameData _data;
    private readonly GuildStore _guilds;
    private readonly AccountStore _accounts;
    private readonly RoleStore _roles;
    private readonly CharacterService _character;
    private readonly AwardService _awards;
    private readonly MailService _mail;
    private readonly GuildService _guildService;
    private readonly TaskService _tasks;
    private readonly SeasonService _seasons;
    private readonly FunctionService _functions;
    private readonly SessionRegistry _sessions;
    private readonly TimeProvider _clock;
    private readonly GameLoop _loop;
    private readonly Microsoft.Extensions.Logging.ILogger<GuildCaravanService> _log;
    /// <summary>
    /// Game time of the last sweep scheduling; Tick compares against it so that a sweep is posted
    /// at most once a minute.
    /// </summary>
    private TimeSpan _lastTick;
    /// <summary>
    /// True from the moment a sweep is posted until it finishes or posting throws, so a slow sweep
    /// is never overlapped by the next tick.
    /// </summary>
    private bool _sweeping;
    /// <summary>
    /// Award entry treated as guild funds: it is booked to the guild rather than mailed or given to
    /// the role, and it is summed separately wherever grants are split.
    /// </summary>
    private const int GuildFunds = 104;

    public GuildCaravanService(GameData data, GuildStore guilds, AccountStore accounts, RoleStore roles,
        CharacterService character, AwardService awards, MailService mail, GuildService guildService,
        TaskService tasks, SeasonService seasons, FunctionService functions, SessionRegistry sessions,
        TimeProvider clock, GameLoop loop,
        Microsoft.Extensions.Logging.ILogger<GuildCaravanService> log)
        => (_data, _guilds, _accounts, _roles, _character, _awards, _mail, _guildService, _tasks, _seasons,
            _functions, _sessions, _clock, _loop, _log) =
            (data, guilds, accounts, roles, character, awards, mail, guildService, tasks, seasons,
                functions, sessions, clock, loop, log);

    /// <summary>
    /// When set, awaited with the origin string just before a character-gated admission starts its
    /// retry loop.
    /// </summary>
    internal Func<string, Task>? BeforeCharacterAdmissionForTest { get; set; }

    // One gate per guild serialises caravan operations.
    private readonly ConcurrentDictionary<long, SemaphoreSlim> _gates = new();
    /// <summary>
    /// Gates are created on first use and kept for the life of the service; only one semaphore is
    /// stored per guild id.
    /// </summary>
    private SemaphoreSlim Gate(long guildId) => _gates.GetOrAdd(guildId, _ => new(1, 1));

    /// <summary>
    /// Computes the reservation set for a caravan operation. Guild ids are the given guild plus,
    /// for each additional role with a stored record, that record's guild and the guilds of its
    /// pending awards not yet booked to a guild. Every member of those guilds and every additional
    /// role gets a role key and a member-state key, and every guild gets a state key and a version
    /// key. Example: guild 7 with members 1 and 2, plus role 3 stored under guild 9 with members 3
    /// and 4, yields keys for guilds 7 and 9 and roles 1 to 4.
    /// </summary>
    private ReservationKey[] Keys(long guildId, params long[] additionalRoles)
    {
        // Roles without a stored record drop out here, and ids of zero or below are never read.
        State[] materialized = additionalRoles.Where(id => id > 0).Select(Read)
            .OfType<State>().ToArray();
        long[] recipients = materialized.Where(order => order.GuildId > 0).Select(order => order.GuildId)
            .Concat(materialized.SelectMany(order => order.PendingAwards
                .Where(p => !p.GuildBooked && p.GuildId > 0).Select(p => p.GuildId)))
            .Append(guildId).Distinct().ToArray();
        // A guild id no longer present in the store adds no members but still gets its guild keys
        // below.
        long[] roles = recipients.SelectMany(id =>
                (IEnumerable<long>?)_guilds.Get(id)?.Members.Keys ?? Enumerable.Empty<long>())
            .Concat(additionalRoles).Where(id => id > 0).Distinct().ToArray();
        return recipients.SelectMany(id =>
        {
            string text = id.ToString(System.Globalization.CultureInfo.InvariantCulture);
            return new[]
            {
                ReservationKey.Entity("guild", text, "state"),
                ReservationKey.Entity("guild_caravan_version", text, "state")
            };
        }).Concat(roles.SelectMany(id =>
        {
            return new[]
            {
                ReservationKey.Role(id),
                ReservationKey.Entity("guild_caravan_member",
                    id.ToString(System.Globalization.CultureInfo.InvariantCulture), "state")
            };
        })).ToArray();
    }

    /// <summary>
    /// Reserves at login the same set that a caravan operation for the role would reserve. It
    /// prefers the live guild, falls back to the guild in the stored record, and returns no keys
    /// when neither exists.
    /// </summary>
    internal ReservationKey[] LoginKeys(long roleId)
    {
        long guild = _guilds.ForRole(roleId)?.Id ?? Read(roleId)?.GuildId ?? 0L;
        return guild == 0 ? [] : Keys(guild, roleId);
    }

    /// <summary>
    /// Returns the detach task of the first role among the role keys whose cached owner is
    /// detaching, or null when none is. Callers await it and then recompute the keys.
    /// </summary>
    private static Task? Detaching(OwnerRegistry owners, IEnumerable<ReservationKey> keys)
        => keys.Where(key => key.Kind == ReservationKind.RolePart)
            .Select(key => long.Parse(key.Id, System.Globalization.CultureInfo.InvariantCulture))
            .Select(id => owners.Cached(id)?.Detaching).FirstOrDefault(task => task is not null);

    /// <summary>
    /// Holds everything an admission acquired. Dispose releases it in reverse order: the session
    /// state lock if character-gated, then the guild gate, then the owner scope.
    /// </summary>
    private sealed class GuildGateScope : IDisposable
    {
        private readonly SemaphoreSlim _gate;
        private readonly LegacyOwnerScope _owner;
        private readonly SemaphoreSlim? _characterGate;

        public GuildGateScope(SemaphoreSlim gate, LegacyOwnerScope owner, SemaphoreSlim? characterGate = null)
        {
            _gate = gate;
            _owner = owner;
            _characterGate = characterGate;
        }

        public OwnerContext Context => _owner.Context;
        /// <summary>
        /// Callers pass this to ExchangeAwardAsync as stateLockHeld, so it does not take the
        /// character lock a second time.
        /// </summary>
        public bool CharacterLocked => _characterGate is not null;

        public void Dispose()
        {
            _characterGate?.Release();
            _gate.Release();
            _owner.Dispose();
        }
    }

    private Task<GuildGateScope> EnterWithGuildGateAsync(string origin, long guildId, params long[] additionalRoles)
        => EnterWithGuildGateAsync(origin, guildId, additionalRoles, null);

    private Task<GuildGateScope> EnterWithCharacterGateAsync(
        string origin, long guildId, GameSession characterSession, params long[] additionalRoles)
        => EnterWithGuildGateAsync(origin, guildId, additionalRoles, characterSession);

    /// <summary>
    /// Admission loop. Without a session it enters through the owner registry with the guild gate
    /// and accepts only if no role started detaching and the key set is unchanged; otherwise it
    /// releases everything, waits for any detach and retries. With a session it takes the guild
    /// gate, then the session state lock, checks the captured role and attachment, and tries a
    /// non-blocking entry. A busy registry makes it wait on the reservation change signal before
    /// retrying.
    /// </summary>
    private async Task<GuildGateScope> EnterWithGuildGateAsync(
        string origin, long guildId, long[] additionalRoles, GameSession? characterSession = null)
    {
        var owners = _loop.Owners
            ?? throw new InvalidOperationException("Caravan owner registry is unavailable.");
        var gate = Gate(guildId);
        // When the caller already runs inside a non-runtime owner context, every detach wait and
        // detach recheck below is skipped.
        var pinned = owners.Current is { RuntimeOnly: false };
        Role? characterActor = characterSession?.Role;
        long? characterRole = characterActor?.Id;
        AttachmentLease? characterLease = characterSession?.Attachment;
        if (characterSession is not null)
        {
            if (BeforeCharacterAdmissionForTest is { } hook)
                await hook(origin);
        }
        while (true)
        {
            // If the session's role or attachment was replaced since capture, or the lease was
            // cancelled, admission aborts with OperationCanceledException instead of acting for a
            // different character.
            if (characterSession is not null
                && (characterActor is null || characterLease is null
                    || !ReferenceEquals(characterSession.Role, characterActor)
                    || characterRole != characterSession.Role?.Id
                    || !ReferenceEquals(characterSession.Attachment, characterLease) || characterLease.Cancelled))
                throw new OperationCanceledException("Caravan actor changed before character admission.");
            // Keys are recomputed on each pass because membership and stored guilds can change
            // while the loop waits.
            var keys = Keys(guildId, additionalRoles);
            if (!pinned && Detaching(owners, keys) is { } leaving)
            {
                await leaving;
                continue;
            }
            if (characterSession is null)
            {
                var scope = await owners.EnterWithGateAsync(origin, gate, keys);
                var late = !pinned ? Detaching(owners, keys) : null;
                // The second Keys call detects membership changes that happened while entry was
                // pending. On a mismatch the reservation no longer covers every affected role, so
                // it is released and taken again.
                if (late is null && keys.ToHashSet().SetEquals(Keys(guildId, additionalRoles))) return new(gate, scope);
                // The gate was handed to the registry call and is released here, so that call
                // returns with the gate held.
                gate.Release();
                scope.Dispose();
                if (late is not null) await late;
                continue;
            }
            // Locks are taken with the guild gate first and the session state lock second; the
            // finally block releases them in the opposite order when admission fails.
            await gate.WaitAsync();
            bool stateLockHeld = false;
            bool admitted = false;
            LegacyOwnerScope? entered = null;
            Task? waitFor = null;
            try
            {
                await characterSession.StateLock.WaitAsync();
                stateLockHeld = true;
                if (!ReferenceEquals(characterSession.Role, characterActor)
                    || characterRole != characterSession.Role?.Id
                    || !ReferenceEquals(characterSession.Attachment, characterLease)
                    || characterLease?.Cancelled == true)
                    throw new OperationCanceledException("Caravan actor changed while waiting for the character gate.");
                waitFor = !pinned ? Detaching(owners, keys) : null;
                // TryEnter returns null when the keys are held elsewhere; the loop then waits on
                // the registry's reservation change signal instead of spinning.
                if (waitFor is null) entered = owners.TryEnter(origin, keys);
                if (waitFor is null && entered is null) waitFor = owners.Reservations.Changed;
                else if (waitFor is null && entered is not null && keys.ToHashSet().SetEquals(Keys(guildId, additionalRoles)))
                {
                    // On success the session's owner, if any, is pinned into the entered context,
                    // and the state lock stays held inside the returned scope.
                    var owner = characterSession.Owner;
                    if (owner is not null) entered.Context.Pin(owner);
                    admitted = true;
                    return new(gate, entered, characterSession.StateLock);
                }
            }
            finally
            {
                // Every failed pass, including an exception from the identity check, drops what it
                // took, so nothing is held across iterations.
                if (!admitted)
                {
                    entered?.Dispose();
                    if (stateLockHeld) characterSession.StateLock.Release();
                    gate.Release();
                }
            }
            if (waitFor is not null) await waitFor;
        }
    }

    /// <summary>
    /// Per-role caravan record, stored as JSON. Revision is the counter passed to each member
    /// write, Day is the adjusted day number the board belongs to, and GuildId is the guild the
    /// board was built under.
    /// </summary>
    private sealed class State
    {
        public long Revision { get; set; }
        public long GuildId { get; set; }
        public long Day { get; set; }
        public long CurRound { get; set; }
        public long RefreshTimes { get; set; }
        public long HelpOtherCount { get; set; }
        public long ReqHelpOtherCount { get; set; }
        public bool IsAwardGot { get; set; }
        public long LastRefreshTime { get; set; }
        public List<Sku> Skus { get; set; } = new();
        public List<PendingAward> PendingAwards { get; set; } = new();
    }

    // Recipient-owned repayment.  Created when the donor's help is
    // committed; delivered later under the recipient's eligibility.
    private sealed class PendingAward
    {
        public long GuildId { get; set; }
        /// <summary>
        /// When true, the guild-funds part was booked to the guild when the award was created, so
        /// delivery leaves funds out and reserves only the member key.
        /// </summary>
        public bool GuildBooked { get; set; }
        /// <summary>
        /// An empty key makes delivery build a source from role, day and revision instead.
        /// </summary>
        public string SourceKey { get; set; } = "";
        public List<PendingGrant> Grants { get; set; } = new();
    }

    private sealed class PendingGrant
    {
        public int Entry { get; set; }
        public int Count { get; set; }
        public int BindType { get; set; }
        public long ExpireTimeStamp { get; set; }
    }

    /// <summary>
    /// A slot with Status 0 is untouched; SHelp marks a pending help request and SDone a filled
    /// slot. HelperId and HelperName are set when another member filled it, and ReqHelpTime holds
    /// the request time in Unix milliseconds, or 0 when there is none.
    /// </summary>
    private sealed class Sku
    {
        public long Index { get; set; }
        public long CfgId { get; set; }
        public int Status { get; set; }
        public long HelperId { get; set; }
        public long ReqHelpTime { get; set; }
        public string HelperName { get; set; } = "";
    }

    /// <summary>
    /// Days roll over at 05:00 local time. 04:30 minus five hours still falls on the previous
    /// calendar day, while 05:00 starts the new one.
    /// </summary>
    private long Day => DateOnly.FromDateTime(_clock.GetLocalNow().DateTime.AddHours(-5)).DayNumber;
    /// <summary>
    /// Unix milliseconds, used for help request times, refresh times and economy envelopes.
    /// </summary>
    private long NowMs => _clock.GetUtcNow().ToUnixTimeMilliseconds();

    /// <summary>
    /// Returns the store's guild only when the session's guild projection names the same guild, the
    /// guild's status is Normal and the role is still listed as a member. Any mismatch gives null,
    /// which handlers report as result 462.
    /// </summary>
    private Accounts.GuildStore.State? Guild(GameSession s)
    {
        var role = s.Role;
        var guild = role is not null && s.Guild?.GuildId > 0 ? _guilds.ForRole(role.Id) : null;
        return guild is not null && guild.Id == s.Guild!.GuildId && guild.Status == (int)GuildStatus.Normal
            && guild.Members.ContainsKey(role!.Id) ? guild : null;
    }

    /// <summary>
    /// Requires loaded progress, a level of at least the _iiLv of DailyActivityConfig row 101, and
    /// function 1320 open. If that config row is missing, no session is eligible.
    /// </summary>
    private bool Eligible(GameSession s) =>
        s.Progress is { } progress && _data.Row("DailyActivityConfig", 101) is var row && row.HasValue
        && progress.Level >= GameData.Int(row.Value, "_iiLv") && _functions.IsOpen(s, 1320);

    /// <summary>
    /// Reads the stored record synchronously; null means the role has never had a caravan record.
    /// </summary>
    private State? Read(long roleId) => _accounts.ReadSync(new CaravanMemberReadPlan<State?>(roleId));

    /// <summary>
    /// Builds an economy envelope with no effects, so plain state writes still carry an operation
    /// id and a source of the form guild-caravan:kind:role:operation. Throws when the role is
    /// unknown.
    /// </summary>
    private EconomyEnvelope MetadataEnvelope(long roleId, string kind)
    {
        Role role = _roles.Get(roleId) ?? throw new InvalidOperationException("Caravan owner role is missing.");
        string operation = Guid.NewGuid().ToString("N"), source = $"guild-caravan:{kind}:{roleId}:{operation}";
        return new(operation, role.Account, roleId, kind, source, source, NowMs, [], []);
    }

    /// <summary>
    /// Plain member write with no membership requirement; when the commit's receipt arrives,
    /// state.Revision takes the new value.
    /// </summary>
    private Task SaveAsync(long roleId, State state)
    {
        var transaction = _accounts.NewTransaction();
        EnlistMemberSave(transaction, roleId, state.GuildId, state, false);
        transaction.WithEconomy(MetadataEnvelope(roleId, "member-save"));
        return transaction.CommitAsync(_accounts, "guild-caravan/member-save");
    }

    /// <summary>
    /// Board version sent to clients: the day times one million plus the guild's sequence for that
    /// day. Day 739000 with sequence 3 gives 739000000003. The checked arithmetic throws instead of
    /// wrapping.
    /// </summary>
    private long Version(long guildId, long day)
    {
        long sequence = _accounts.ReadSync(new CaravanVersionReadPlan(guildId, day));
        return checked(day * 1_000_000 + sequence);
    }

    /// <summary>
    /// Works like SaveAsync but also enlists CaravanVersionPlan, so the member write and the
    /// version change commit in one transaction.
    /// </summary>
    private async Task SaveBumpAsync(long roleId, State state)
    {
        var transaction = _accounts.NewTransaction();
        EnlistMemberSave(transaction, roleId, state.GuildId, state, false);
        transaction.Add(new CaravanVersionPlan(state.GuildId, state.Day));
        transaction.WithEconomy(MetadataEnvelope(roleId, "member-version"));
        await transaction.CommitAsync(_accounts, "guild-caravan/member-version");
    }

    /// <summary>
    /// Reads a numeric _kValue from GuildSettingConfig. A missing row, a missing field or a
    /// non-number yields the fallback.
    /// </summary>
    private long Setting(string key, long fallback)
        => _data.Table("GuildSettingConfig").TryGetValue(key, out var row)
            && row.TryGetProperty("_kValue", out var value)
            && value.ValueKind is JsonValueKind.Number ? (long)(GameData.Number(value) ?? fallback) : fallback;
    /// <summary>
    /// Reads GuildTransportRoundSAB as one array per round, each entry being a slot count per item
    /// type. A round entry [2,2,1] gives two type-1 slots, two type-2 slots and one type-3 slot. An
    /// out-of-range round or a malformed row gives an empty array and therefore no slots.
    /// </summary>
    private long[] Mix(int round)
    {
        if (_data.Table("GuildSettingConfig").TryGetValue("GuildTransportRoundSAB", out var row)
            && row.TryGetProperty("_kValue", out var value) && value.ValueKind is JsonValueKind.Array
            && round >= 0 && round < value.GetArrayLength() && value[round].ValueKind is JsonValueKind.Array)
            return value[round].EnumerateArray().Select(x => (long)(GameData.Number(x) ?? 0)).ToArray();
        return Array.Empty<long>();
    }

    /// <summary>
    /// Builds a board by weighted random choice. The seed mixes role, day, round and salt, so the
    /// same inputs always give the same board; RefreshAsync passes a new salt for each refresh. A
    /// candidate row must be unlocked by the days since season start, have a server-level span that
    /// covers 1, list universe 0 or the current playbook, have a positive weight and reference an
    /// existing item.
    /// </summary>
    private List<Sku> Generate(GameSession s, long day, long round, long salt = 0)
    {
        var skus = new List<Sku>();
        long[] mix = Mix((int)round);
        var random = new Random(unchecked((int)(s.Role.Id * 7919 + day * 104729 + round * 15485863 + salt * 32452843)));
        // Whole days since the season start, floored at zero; rows whose _iDayMin is above it are
        // excluded.
        int openDay = (int)Math.Max(0, (_clock.GetUtcNow() - DateTimeOffset.FromUnixTimeSeconds(_seasons.StartTime)).TotalDays);
        for (long type = 1; type <= mix.Length; type++)
        {
            var candidates = _data.Table("GuildTransportConfig").Values.Where(row =>
                GameData.Int(row, "_iType") == type && GameData.Int(row, "_iDayMin") <= openDay &&
                row.TryGetProperty("_kServerLv", out var span) && span.ValueKind == JsonValueKind.Array &&
                span.GetArrayLength() >= 2 && ((GameData.Number(span[0]) ?? 1) <= 1 && (GameData.Number(span[1]) ?? 99) >= 1) &&
                row.TryGetProperty("_kMultiverseArray", out var universes) && universes.ValueKind == JsonValueKind.Array &&
                universes.EnumerateArray().Any(x => GameData.Number(x) == 0 || GameData.Number(x) == _seasons.PlayBook) &&
                GameData.Int(row, "_iBasicWeight") > 0 && _data.Row("ItemConfig", GameData.Int(row, "_iItem")) is not null).ToList();
            // Picks are made with replacement, so one config row can fill several slots of a type.
            // A type with no candidates gets no slots, and slot indexes stay contiguous from 1.
            for (int slot = 0; slot < mix[type - 1] && candidates.Count > 0; slot++)
            {
                // Example: weights 3 and 1 give a total of 4 and a roll from 0 to 3. Roll 2 leaves
                // -1 after the first row, so that row is picked. Roll 3 leaves 0, so the loop
                // moves on and stops at the last candidate, which is chosen without being tested.
                long total = candidates.Sum(row => GameData.Int(row, "_iBasicWeight")), roll = random.NextInt64(total);
                int picked = 0;
                for (; picked < candidates.Count - 1; picked++) if ((roll -= GameData.Int(candidates[picked], "_iBasicWeight")) < 0) break;
                skus.Add(new() { Index = skus.Count + 1, CfgId = GameData.Int(candidates[picked], "_iID") });
            }
        }
        return skus;
    }

    /// <summary>
    /// Award group for a slot in a given round, taken from _kAward at the round index. A missing
    /// row, a short array or a non-number yields 0, which callers reject.
    /// </summary>
    private long SlotAward(Sku sku, long round)
        => _data.Row("GuildTransportConfig", sku.CfgId) is { } row && row.TryGetProperty("_kAward", out var values)
            && values.ValueKind is JsonValueKind.Array && round >= 0 && round < values.GetArrayLength()
            ? (long)(GameData.Number(values[(int)round]) ?? 0) : 0;

    /// <summary>
    /// Picks the GuildTransportTaskConfig row with the highest _iNum not above the count of SDone
    /// slots, then takes its _kAward entry for the current round. With rows at _iNum 3 and 5 and
    /// four done slots, the _iNum 3 row applies. No qualifying row, or a round beyond the array,
    /// gives 0.
    /// </summary>
    private long DepartureAward(State state)
    {
        int owned = state.Skus.Count(s => s.Status == (int)GuildCatShopItemStatu.SDone);
        var row = _data.Table("GuildTransportTaskConfig").Values.Where(r => GameData.Int(r, "_iNum") <= owned)
            .OrderByDescending(r => GameData.Int(r, "_iNum")).FirstOrDefault();
        return row.ValueKind == JsonValueKind.Object && row.TryGetProperty("_kAward", out var values)
            && values.ValueKind == JsonValueKind.Array && state.CurRound < values.GetArrayLength()
            ? (long)(GameData.Number(values[(int)state.CurRound]) ?? 0) : 0;
    }

    private async Task<State> EnsureAsync(GameSession s, Accounts.GuildStore.State guild)
    {
        // One persisted state per role; a stored state from an earlier day
        // is rolled over before it is used.
        if (Guild(s)?.Id != guild.Id || !Eligible(s))
            throw new LansaNix.Server.Accounts.Persistence.CaravanMembershipChangedException();
        // Membership and eligibility are checked both before and after the rollover, because the
        // rollover awaits a commit during which the role may leave the guild.
        long roleId = s.Role.Id;
        // A role with no record starts fresh for today under the current guild. The
        // null-coalescing on both lists covers records deserialized without them.
        State state = Read(roleId) ?? new State { Day = Day, GuildId = guild.Id };
        state.PendingAwards ??= new();
        state.Skus ??= new();
        if (state.Day != Day) state = await RolloverAsync(roleId, state, s.Progress!);
        if (Guild(s)?.Id != guild.Id || !Eligible(s) || state.Day != Day)
            throw new LansaNix.Server.Accounts.Persistence.CaravanMembershipChangedException();
        // After a guild change the record moves to the new guild, and every slot awaiting help
        // returns to untouched with its request time cleared, so requests made in the old guild do
        // not show up in the new guild's help list.
        if (state.GuildId != guild.Id)
        {
            state.GuildId = guild.Id;
            foreach (var sku in state.Skus.Where(x =>
                x.Status == (int)GuildCatShopItemStatu.SHelp)) { sku.Status = 0; sku.ReqHelpTime = 0; }
            await SaveAsync(roleId, state);
        }
        // A new board is generated only while rounds remain and the board is empty. That is the
        // case for a new record, after a rollover, or after a departure cleared the board.
        if (state.CurRound < Setting("GuildTransportRoundNum", 5) && state.Skus.Count == 0)
        {
            state.Skus = Generate(s, state.Day, state.CurRound);
            await SaveAsync(roleId, state);
        }
        return state;
    }

    /// <summary>
    /// Starts a blank record for today that keeps the guild, the revision and the pending awards,
    /// so the write replacing the old record passes the old revision. If the old day reached the
    /// required number of SDone slots and IsAwardGot is not set, the departure reward is resolved
    /// against the role's progress and mailed. Item grants become attachments, guild funds and
    /// contribution go to the guild in the same transaction, and one economy envelope records all
    /// of it.
    /// </summary>
    private async Task<State> RolloverAsync(long roleId, State state, Accounts.RoleProgress progress)
    {
        if (state.Day == Day) return state;
        var next = new State { Day = Day, GuildId = state.GuildId, Revision = state.Revision,
            PendingAwards = state.PendingAwards.ToList() };
        // With the default threshold of 5, a day that ends with four done slots pays nothing, and
        // a day that ends with IsAwardGot set pays nothing whatever its slots.
        long reward = state.IsAwardGot || state.Skus.Count(s => s.Status == (int)GuildCatShopItemStatu.SDone)
            < Setting("GuildTransportRequestItemTypeNum", 5) ? 0 : DepartureAward(state);
        if (reward > 0)
        {
            AwardPlan plan = _awards.ResolveForProgress(progress, reward);
            // Only guild funds are kept out of the mail, because their total goes to the guild
            // instead. Entry 102 is also summed, as contribution, for the guild's reward record.
            var attachments = plan.Grants.Where(g => g.Entry != GuildFunds)
                .Select(g => new MailService.Attachment(g.Entry, g.Count, g.BindType)).ToArray();
            long funds = plan.Grants.Where(g => g.Entry == GuildFunds).Sum(g => g.Count);
            long contribution = plan.Grants.Where(g => g.Entry == 102).Sum(g => g.Count);
            string source = $"guild-caravan:{roleId}:{state.Day}:{state.CurRound}";
            List<EconomyEffect> effects = [];
            // Item effects leave out entries 100 and 101 and guild funds; the funds are recorded
            // separately below as a guild-resource source.
            foreach (var grant in plan.Grants.Where(g => g.Entry is not 100 and not 101 and not GuildFunds))
                effects.Add(new(Asset(grant.Entry), RoleOwner(roleId), EconomyCompartment.Mail, grant.Count,
                    EconomyLegKind.Source, EconomyReason.ActivityReward, 0));
            if (funds > 0)
                effects.Add(new(new EconomyAsset(EconomyAssetKind.GuildResource, 1, ""), GuildOwner(state.GuildId),
                    GuildMoneyCompartment(state.GuildId), funds, EconomyLegKind.Source,
                    EconomyReason.GuildResourceGrant, 0));
            // The role is resolved before anything is sent, so a missing role throws first.
            Accounts.Role actor = _roles.Get(roleId) ?? throw new InvalidOperationException("Caravan rollover recipient is missing.");
            string operation = Guid.NewGuid().ToString("N");
            // The callback puts the member write and any guild reward into the mail's own
            // transaction. The envelope factory appends whatever expired effects the mail service
            // supplies. The source is built from role, day and round.
            await _mail.SendTemplateOnceAsync(roleId, 1023, attachments, source,
                tx =>
                {
                    EnlistMemberSave(tx, roleId, state.GuildId, next, false);
                    if (funds > 0 || contribution > 0)
                        _guilds.EnlistCaravanReward(state.GuildId, roleId, funds, contribution, tx);
                },
                _loop.Owners?.Current,
                null,
                expired => new EconomyEnvelope(operation, actor.Account, roleId, "guild-caravan-rollover", source,
                    source, NowMs, [.. effects, .. expired], []));
            // The guild's resource view is refreshed only after the commit, and only when
            // something was booked to the guild.
            if (funds > 0 || contribution > 0) await _guildService.RefreshCaravanResourcesAsync(state.GuildId);
        }
        else await SaveAsync(roleId, next);
        // The new record is returned; the old object passed in is not changed.
        return next;
    }

    /// <summary>
    /// Called by the game loop. It schedules a sweep at most once a minute and never while a
    /// previous sweep is still queued or running, and the sweep is posted to the loop's runtime
    /// queue rather than run inline.
    /// </summary>
    public void Tick(GameTime time)
    {
        if (time.Now - _lastTick < TimeSpan.FromMinutes(1)) return;
        _lastTick = time.Now;
        if (_sweeping) return;
        _sweeping = true;
        try
        {
            _loop.PostRuntime(async () =>
            {
                try
                {
                    await ReconcileAllAsync();
                }
                finally
                {
                    _sweeping = false;
                }
            }, "guild caravan sweep");
        }
        catch
        {
            // If posting throws, the posted finally will never run, so the flag is cleared here
            // and the exception propagates.
            _sweeping = false;
            throw;
        }
    }

    /// <summary>
    /// The sweep is paced: it yields after every 50 records read and sleeps 100 ms after every 10
    /// rollovers.
    /// </summary>
    private static readonly TimeSpan SweepRest = TimeSpan.FromMilliseconds(100);
    private const int SweepReadsPerYield = 50;
    private const int SweepRolloversPerRest = 10;

    public async Task ReconcileAllAsync()
    {
        // Role ids come from a single read, so records created after it wait for the next sweep.
        List<long> roleIds = _accounts.ReadSync(new CaravanRoleIdsReadPlan());
        int read = 0;
        int sinceRest = 0;
        foreach (long roleId in roleIds)
        {
            if (++read % SweepReadsPerYield == 0) await Task.Yield();
            if (sinceRest == SweepRolloversPerRest)
            {
                sinceRest = 0;
                await Task.Delay(SweepRest);
            }
            // A snapshot read outside any lock filters out missing and current records; only stale
            // records are locked.
            State? snapshot = Read(roleId);
            if (snapshot is null || snapshot.Day == Day) continue;
            try
            {
                // The gate is taken for the guild in the snapshot, and the record is read again
                // inside it. A record that became current or moved to another guild in the
                // meantime is skipped.
                using (await EnterWithGuildGateAsync("guild-caravan/rollover", snapshot.GuildId, roleId))
                {
                    State? current = Read(roleId);
                    if (current is null || current.Day == Day || current.GuildId != snapshot.GuildId) continue;
                    await RolloverAsync(roleId, current, _roles.LoadProgress(roleId));
                    sinceRest++;
                    // If the role is online and still in a guild, it gets a fresh board and an
                    // updated show right away.
                    var online = _sessions.All().FirstOrDefault(x => x.Role?.Id == roleId);
                    if (online is not null && Guild(online) is { } guild)
                    {
                        var state = await EnsureAsync(online, guild);
                        await ShowCoreAsync(online, state);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure is logged per role, and the sweep continues with the next role.
                _log.LogError(ex, "Guild caravan reset failed for role {Role}", roleId);
            }
        }
    }

    private static DBGuildCatShopSku Proto(Sku sku) => new()
    {
        Index = sku.Index, CfgId = sku.CfgId, Status = (GuildCatShopItemStatu)sku.Status,
        HelperName = sku.HelperName, HelperId = sku.HelperId, ReqHelpTime = sku.ReqHelpTime
    };

    /// <summary>
    /// Client projection of the whole record, including the current board version read from the
    /// version store.
    /// </summary>
    private DBGuildCatShopInfo Proto(State state, long roleId)
    {
        var info = new DBGuildCatShopInfo
        {
            PlayerID = roleId, IsAwardGot = state.IsAwardGot, LastRefleshTime = state.LastRefreshTime,
            DayVersion = Version(state.GuildId, state.Day), HelperOtherCount = state.HelpOtherCount,
            CurRound = state.CurRound, RefreshTimes = state.RefreshTimes, ReqHelperOtherCount = state.ReqHelpOtherCount
        };
        info.SkuData.AddRange(state.Skus.Select(sku => Proto(sku)));
        return info;
    }

    /// <summary>
    /// Rebuilds the session's guild projection with the caravan info and an all-submitted flag. The
    /// flag is true only while the reward is not yet taken and every slot is SDone. The blob is
    /// persisted only when it differs from the session copy, but the session copy is always
    /// replaced and passed to CharacterService.SyncAsync. A record for another guild than the live
    /// one is ignored.
    /// </summary>
    private async Task PublishAsync(GameSession s, State state)
    {
        if (s.Guild is null || Guild(s)?.Id != state.GuildId) return;
        DBRoleGuildInfo next = s.Guild.Clone();
        next.CatShopInfo = Proto(state, s.Role.Id);
        next.IsCatShopAllSubmit = !state.IsAwardGot && state.Skus.Count > 0
            && state.Skus.All(x => x.Status == (int)GuildCatShopItemStatu.SDone);
        if (!next.Equals(s.Guild))
        {
            var transaction = _roles.NewTransaction();
            transaction.RoleBlob(s.Role.Id, "guild_info", next.ToByteArray());
            transaction.WithEconomy(MetadataEnvelope(s.Role.Id, "projection"));
            await _roles.CommitAsync(transaction, "guild-caravan/projection");
        }
        s.Guild = next;
        await CharacterService.SyncAsync(s, 5047, next, null);
    }

    /// <summary>
    /// Updates the session's projection and then sends the board; result defaults to 0.
    /// </summary>
    private async Task ShowCoreAsync(GameSession s, State state, int result = 0)
    {
        var response = new GuildCatShopShowResp
        {
            Result = result, IsAwardGot = state.IsAwardGot, DayVersion = Version(state.GuildId, state.Day),
            HelpOtherCount = state.HelpOtherCount, CurRound = state.CurRound, RefreshTimes = state.RefreshTimes,
            ReqHelpOtherCount = state.ReqHelpOtherCount
        };
        response.SkuData.AddRange(state.Skus.Select(sku => Proto(sku)));
        await PublishAsync(s, state);
        await s.SendGameAsync(Show, response);
    }

    /// <summary>
    /// Shows the board again to every other online member after a change that bumps the version, so
    /// their clients hold the current version. Members whose membership or eligibility no longer
    /// matches are skipped without error, and EnsureAsync may generate a board for a peer that has
    /// none.
    /// </summary>
    private async Task PushOtherShowsAsync(Accounts.GuildStore.State guild, long exceptRole)
    {
        foreach (var peer in _sessions.All().Where(x =>
            x.Role is { } role && role.Id != exceptRole && guild.Members.ContainsKey(role.Id)).ToArray())
        {
            if (Guild(peer)?.Id != guild.Id) continue;
            State state;
            try
            {
                state = await EnsureAsync(peer, guild);
            }
            catch (CaravanMembershipChangedException)
            {
                continue;
            }
            await ShowCoreAsync(peer, state);
        }
    }

    /// <summary>
    /// Takes only the role reservation, when a registry exists, and refreshes the role's tasks.
    /// DepartAsync calls it outside the guild gate, both before and after a departure.
    /// </summary>
    private async Task RefreshDepartureTasksAsync(GameSession s)
    {
        var owners = _loop.Owners;
        LegacyOwnerScope? scope = owners is null ? null
            : await owners.EnterAsync("guild-caravan/depart-task-refresh", new[] { ReservationKey.Role(s.Role.Id) });
        try
        {
            await _tasks.RefreshAsync(s);
        }
        finally
        {
            scope?.Dispose();
        }
    }

    /// <summary>
    /// Pending help awards are delivered at login even when the role is now guildless or
    /// ineligible. In that case the stored record's guild is used for the gate, the record is
    /// rolled over if stale, and its pending awards are paid. Only a current, eligible member also
    /// gets a board ensured, published and shown.
    /// </summary>
    public async Task LoginAsync(GameSession s)
    {
        var guild = Eligible(s) ? Guild(s) : null;
        long guildId = guild?.Id ?? Read(s.Role.Id)?.GuildId ?? 0L;
        if (guildId == 0) return;
        using (var operation = await EnterWithCharacterGateAsync("guild-caravan/login", guildId, s, s.Role.Id))
        {
            try
            {
                if (guild is null)
                {
                    State? stale = Read(s.Role.Id);
                    if (stale is null) return;
                    // Progress is taken from the session, so a stale record's rollover reward is
                    // resolved at the role's current level.
                    if (stale.Day != Day) stale = await RolloverAsync(s.Role.Id, stale, s.Progress!);
                    await DeliverPendingAsync(s, stale, stale.GuildId, operation.CharacterLocked);
                    return;
                }
                var state = await EnsureAsync(s, guild);
                await DeliverPendingAsync(s, state, guild.Id, operation.CharacterLocked);
                await PublishAsync(s, state);
                await ShowCoreAsync(s, state);
            }
            catch (CaravanMembershipChangedException)
            {
            }
        }
    }

    /// <summary>
    /// Runs as two admissions. The first holds only the guild gate and makes sure the board exists;
    /// the second is character-gated, delivers pending awards and sends the board. Membership is
    /// checked again between them, and a change is reported as 462.
    /// </summary>
    public async Task ShowAsync(GameSession s)
    {
        var guild = Guild(s);
        if (guild is null)
        {
            await s.SendGameAsync(Show, new GuildCatShopShowResp { Result = 462 });
            return;
        }
        if (!Eligible(s))
        {
            await s.SendGameAsync(Show, new GuildCatShopShowResp { Result = 28 });
            return;
        }
        using (await EnterWithGuildGateAsync("guild-caravan/show-order", guild.Id, s.Role.Id))
        {
            try
            {
                await EnsureAsync(s, guild);
            }
            catch (CaravanMembershipChangedException)
            {
                await s.SendGameAsync(Show, new GuildCatShopShowResp { Result = 462 });
                return;
            }
        }
        using (var operation = await EnterWithCharacterGateAsync("guild-caravan/show-delivery", guild.Id, s, s.Role.Id))
        {
            try
            {
                if (Guild(s)?.Id != guild.Id) throw new CaravanMembershipChangedException();
                var state = await EnsureAsync(s, guild);
                await DeliverPendingAsync(s, state, guild.Id, operation.CharacterLocked);
                await ShowCoreAsync(s, state);
            }
            catch (CaravanMembershipChangedException)
            {
                await s.SendGameAsync(Show, new GuildCatShopShowResp { Result = 462 });
            }
        }
    }

    /// <summary>
    /// Finds a slot by index; null when no slot carries that index.
    /// </summary>
    private Sku? Slot(State state, long index) => state.Skus.FirstOrDefault(s => s.Index == index);

    /// <summary>
    /// Shared precondition for slot actions, checked in this order: the client's version must match
    /// the current one (491), rounds must remain (499), and the slot must exist (82). A stale
    /// version is therefore reported before a missing slot.
    /// </summary>
    private int Check(State state, long version, Sku? sku)
    {
        if (version != Version(state.GuildId, state.Day)) return 491;
        if (state.CurRound >= Setting("GuildTransportRoundNum", 5)) return 499;
        return sku is null ? 82 : 0;
    }

    /// <summary>
    /// Queues a revisioned write of a copy of the state. The write is given the current revision as
    /// expected and that revision plus one as new, and the caller's object takes the new revision
    /// only when the commit's receipt arrives. Revision 4 is written with expected 4 and new 5.
    /// requireMembership is passed through to the write plan, and the checked increment throws on
    /// overflow.
    /// </summary>
    private static void EnlistMemberSave(RoleItemPlanBuilder transaction, long roleId, long guildId, State state,
        bool requireMembership)
    {
        long expected = state.Revision;
        long revision = checked(expected + 1);
        // The JSON round trip makes a deep copy, so the written snapshot carries the new revision
        // while the caller's object is left alone until the commit completes.
        var copy = JsonSerializer.Deserialize<State>(JsonSerializer.SerializeToUtf8Bytes(state))!;
        copy.Revision = revision;
        transaction.Add(new CaravanMemberWritePlan(roleId, guildId, requireMembership, expected, revision,
            JsonSerializer.SerializeToUtf8Bytes(copy)), receipt => state.Revision = (long)receipt);
    }

    /// <summary>
    /// An ItemConfig row with _iType 1 is a currency and anything else is an item. A missing row
    /// throws, so no effect is recorded for an unknown entry.
    /// </summary>
    private EconomyAsset Asset(int entry)
    {
        var row = _data.Row("ItemConfig", entry)
            ?? throw new InvalidOperationException($"Missing caravan award denomination {entry}.");
        return new EconomyAsset(GameData.Int(row, "_iType") == 1 ? EconomyAssetKind.Currency : EconomyAssetKind.Item,
            entry, "");
    }

    private static EconomyOwner RoleOwner(long role)
        => new(EconomyOwnerKind.Role, role.ToString(System.Globalization.CultureInfo.InvariantCulture));

    private static EconomyOwner GuildOwner(long guild)
        => new(EconomyOwnerKind.Guild, guild.ToString(System.Globalization.CultureInfo.InvariantCulture));

    /// <summary>
    /// Guild funds go to the treasury of a guild that still exists. Otherwise they go to recovery
    /// when the guild has a recovery record; with neither, the operation throws.
    /// </summary>
    private EconomyCompartment GuildMoneyCompartment(long guild)
    {
        if (_guilds.Get(guild) is not null) return EconomyCompartment.GuildTreasury;
        if (_guilds.HasRecovery(guild)) return EconomyCompartment.Recovery;
        throw new InvalidOperationException($"Unresolved guild {guild} caravan funds require durable recovery.");
    }

    /// <summary>
    /// Currencies land in the currency compartment and everything else in inventory.
    /// </summary>
    private static EconomyCompartment PersonalCompartment(EconomyAsset asset)
        => asset.Kind == EconomyAssetKind.Currency ? EconomyCompartment.Currency : EconomyCompartment.Inventory;

    /// <summary>
    /// Converts a plan into economy legs, skipping entries 100 and 101. For a normal award each
    /// grant is one source leg into the role, or into the guild treasury for guild funds. For a
    /// pending delivery each grant is a transfer pair out of CaravanPending and into its
    /// destination, the two legs sharing a pair number that starts at 1. Guild funds are left out
    /// entirely when already booked.
    /// </summary>
    private List<EconomyEffect> AwardEffects(long role, long guild, AwardPlan plan, bool guildBooked,
        PendingAward? pendingDelivery = null)
    {
        var effects = new List<EconomyEffect>();
        int pair = 0;
        foreach (var grant in plan.Grants.Where(g => g.Entry is not 100 and not 101))
        {
            if (grant.Entry == GuildFunds)
            {
                if (guildBooked) continue;
                var funds = new EconomyAsset(EconomyAssetKind.GuildResource, 1, "");
                if (pendingDelivery is not null)
                {
                    effects.Add(new(funds, GuildOwner(guild), EconomyCompartment.CaravanPending, -grant.Count,
                        EconomyLegKind.Transfer, EconomyReason.GuildResourceTransfer, ++pair));
                    effects.Add(new(funds, GuildOwner(guild), GuildMoneyCompartment(guild), grant.Count,
                        EconomyLegKind.Transfer, EconomyReason.GuildResourceTransfer, pair));
                }
                else
                    effects.Add(new(funds, GuildOwner(guild), GuildMoneyCompartment(guild), grant.Count,
                        EconomyLegKind.Source, EconomyReason.GuildResourceGrant, 0));
                continue;
            }
            var asset = Asset(grant.Entry);
            if (pendingDelivery is not null)
            {
                effects.Add(new(asset, RoleOwner(role), EconomyCompartment.CaravanPending, -grant.Count,
                    EconomyLegKind.Transfer, EconomyReason.CaravanPendingDelivery, ++pair));
                effects.Add(new(asset, RoleOwner(role), PersonalCompartment(asset), grant.Count,
                    EconomyLegKind.Transfer, EconomyReason.CaravanPendingDelivery, pair));
            }
            else
                effects.Add(new(asset, RoleOwner(role), PersonalCompartment(asset), grant.Count,
                    EconomyLegKind.Source, EconomyReason.ActivityReward, 0));
        }
        return effects;
    }

    /// <summary>
    /// Records the creation of a pending award. Item grants become sources into the recipient's
    /// CaravanPending compartment, while guild funds are booked straight to the guild as one source
    /// leg, which matches the GuildBooked flag on awards created by help.
    /// </summary>
    private List<EconomyEffect> PendingCreationEffects(long role, long guild, AwardPlan plan)
    {
        var effects = new List<EconomyEffect>();
        foreach (var grant in plan.Grants.Where(g => g.Entry is not 100 and not 101 and not GuildFunds))
            effects.Add(new(Asset(grant.Entry), RoleOwner(role), EconomyCompartment.CaravanPending, grant.Count,
                EconomyLegKind.Source, EconomyReason.ActivityReward, 0));
        long funds = plan.Grants.Where(g => g.Entry == GuildFunds).Sum(g => (long)g.Count);
        if (funds > 0)
            effects.Add(new(new EconomyAsset(EconomyAssetKind.GuildResource, 1, ""), GuildOwner(guild),
                GuildMoneyCompartment(guild), funds, EconomyLegKind.Source, EconomyReason.GuildResourceGrant, 0));
        return effects;
    }

    /// <summary>
    /// Central commit for awards. It resolves the plan or uses the fixed one, applies mutate to a
    /// deep copy, and splits the grants into guild funds, contribution (entry 102), unbound and
    /// bound items, with entries 100 and 101 becoming experience. Costs become sink legs. Under the
    /// character lock it rechecks session, role, day, guild and the valid callback, then commits
    /// the exchange, member write, guild reward and extra writes in one transaction. It returns
    /// null if any check fails, or else a reward notify after copying the new state into the
    /// caller's object.
    /// </summary>
    private async Task<GetRewardNotify?> ExchangeAwardAsync(GameSession s, State state, long group, long guildId,
        IReadOnlyList<(int, long)> cost, Action<State> mutate, Action<RoleItemPlanBuilder>? additional = null,
        AwardPlan? fixedPlan = null, Func<bool>? valid = null, bool guildBooked = false,
        bool deferResourceRefresh = false, IReadOnlyList<ReservationKey>? ownerKeys = null,
        bool stateLockHeld = false, string? sourceKey = null, IReadOnlyList<EconomyEffect>? extraEffects = null,
        PendingAward? pendingDelivery = null)
    {
        var actor = s.Role;
        AwardPlan plan = fixedPlan ?? _awards.Resolve(s, group);
        var next = JsonSerializer.Deserialize<State>(JsonSerializer.SerializeToUtf8Bytes(state))!;
        mutate(next);
        long funds = plan.Grants.Where(g => g.Entry == GuildFunds).Sum(g => (long)g.Count);
        long contribute = plan.Grants.Where(g => g.Entry == 102).Sum(g => (long)g.Count);
        var fungible = plan.Grants.Where(g => g.Entry is not 100 and not 101 and not GuildFunds && g.BindType == 0)
            .Select(g => (g.Entry, g.Count)).ToArray();
        var bound = plan.Grants.Where(g => g.Entry is not 100 and not 101 and not GuildFunds && g.BindType != 0)
            .Select(g => (g.Entry, g.Count, g.BindType)).ToArray();
        var effects = AwardEffects(actor.Id, guildId, plan, guildBooked, pendingDelivery);
        foreach (var (entry, count) in cost)
        {
            var asset = Asset(entry);
            effects.Add(new(asset, RoleOwner(actor.Id), PersonalCompartment(asset), -count,
                EconomyLegKind.Sink, EconomyReason.ItemUse, 0));
        }
        if (extraEffects is not null) effects.AddRange(extraEffects);
        string operation = Guid.NewGuid().ToString("N");
        sourceKey ??= $"guild-caravan:operation:{actor.Id}:{operation}";
        var economy = new EconomyEnvelope(operation, actor.Account, actor.Id,
            pendingDelivery is null ? "guild-caravan-award" : "guild-caravan-pending-delivery",
            sourceKey, sourceKey, NowMs, effects, []);
        // The lock is skipped when the caller's admission already holds the session state lock;
        // ownerKeys, when given, is passed on to the lock.
        IDisposable? held = stateLockHeld ? null
            : ownerKeys is null ? await CharacterService.Lock(s) : await CharacterService.Lock(s, ownerKeys);
        using (held)
        {
            // Nothing is paid if the session was replaced, lost its progress, crossed a day
            // boundary or left the registry. Nothing has been written at this point.
            if (!ReferenceEquals(s.Role, actor) || s.Progress is null || state.Day != Day
                || !_sessions.All().Any(x => ReferenceEquals(x, s)))
                return null;
            // Fixed plans, used for pending deliveries, skip the eligibility and guild checks, so
            // a pending award is still paid to a role that has left the guild.
            if (fixedPlan is null
                && (!Eligible(s) || Guild(s)?.Id != guildId || Read(actor.Id)?.GuildId != state.GuildId))
                return null;
            if (valid?.Invoke() == false) return null;
            long baseExp = plan.Grants.Where(g => g.Entry == 100).Sum(g => (long)g.Count);
            // Job experience is the total of explicit entry 101 plus whatever the character
            // service derives from the base experience.
            long jobExp = plan.Grants.Where(g => g.Entry == 101).Sum(g => (long)g.Count)
                + _character.JobExpFromBase(plan.Grants.Where(g => g.Entry == 100).Sum(g => (long)g.Count));
            List<InvItem>? items;
            try
            {
                items = await _character.ExchangeLockedAsync(s, cost, fungible, null, false, true, tx =>
                    {
                        // The write demands membership only for resolved plans; pending deliveries
                        // are written whatever the role's membership.
                        EnlistMemberSave(tx, s.Role.Id, guildId, next, fixedPlan is null);
                        if (!guildBooked && (funds > 0 || contribute > 0))
                            _guilds.EnlistCaravanReward(guildId, s.Role.Id, funds, contribute, tx);
                        additional?.Invoke(tx);
                        tx.WithEconomy(economy);
                    }, 0, null, null, bound, null, null, baseExp, jobExp, null, true, null, null, null, null, null);
            }
            catch (CaravanMembershipChangedException)
            {
                return null;
            }
            // A null result means nothing was committed, and the caller's state is left untouched.
            if (items is null) return null;
            // The copy happens only after the commit, so the caller's object never shows
            // uncommitted changes.
            Copy(next, state);
            var notify = new GetRewardNotify { TargetUid = s.Role.Id };
            // The notify also lists guild funds and contribution although they go to the guild;
            // only the experience entries are left out.
            foreach (var grant in plan.Grants.Where(g => g.Entry is not 100 and not 101))
            {
                notify.Rewards.Add(new ItemBaseInfo { ItemEntry = grant.Entry, Stack = grant.Count });
                notify.RewardType.Add(1);
            }
            // HelpOtherAsync defers this refresh until after it releases the gate. Booked awards
            // skip it because no guild write happened in this exchange.
            if (!deferResourceRefresh && !guildBooked && (funds > 0 || contribute > 0))
                await _guildService.RefreshCaravanResourcesAsync(guildId);
            return notify;
        }
    }

    /// <summary>
    /// Shallow field copy. The lists are taken by reference from the source, which in every caller
    /// is a JSON deep copy made for that exchange.
    /// </summary>
    private static void Copy(State from, State into)
    {
        into.Revision = from.Revision;
        into.GuildId = from.GuildId;
        into.Day = from.Day;
        into.CurRound = from.CurRound;
        into.RefreshTimes = from.RefreshTimes;
        into.HelpOtherCount = from.HelpOtherCount;
        into.ReqHelpOtherCount = from.ReqHelpOtherCount;
        into.IsAwardGot = from.IsAwardGot;
        into.LastRefreshTime = from.LastRefreshTime;
        into.Skus = from.Skus;
        into.PendingAwards = from.PendingAwards;
    }

    /// <summary>
    /// Pays pending awards oldest first, one exchange each, and each exchange removes the head of
    /// the list in the same write that pays it. The loop stops at the first exchange that returns
    /// null and leaves the rest for a later login, show or help delivery. Booked awards reserve
    /// only the member key; unbooked ones also reserve their guild's state key.
    /// </summary>
    private async Task DeliverPendingAsync(GameSession s, State state, long guildId, bool stateLockHeld = false)
    {
        while (state.PendingAwards.Count > 0)
        {
            var pending = state.PendingAwards[0];
            var plan = new AwardPlan(0, 0, pending.Grants.Select(g =>
                new AwardGrant(g.Entry, g.Count, g.BindType, g.ExpireTimeStamp)));
            var member = ReservationKey.Entity("guild_caravan_member",
                s.Role.Id.ToString(System.Globalization.CultureInfo.InvariantCulture), "state");
            ReservationKey[] keys = pending.GuildBooked
                ? new[] { member }
                : new[]
                {
                    member,
                    ReservationKey.Entity("guild",
                        pending.GuildId.ToString(System.Globalization.CultureInfo.InvariantCulture), "state")
                };
            // The delivery source appends ":deliver" to the key recorded at creation, or to a
            // fallback built from role, day and revision when no key was stored.
            string source = pending.SourceKey.Length > 0
                ? pending.SourceKey
                : $"guild-caravan:legacy-pending:{s.Role.Id}:{state.Day}:{state.Revision}";
            var notify = await ExchangeAwardAsync(s, state, 0, pending.GuildId, Array.Empty<(int, long)>(),
                x => x.PendingAwards.RemoveAt(0), null, plan, null, pending.GuildBooked, false, keys,
                stateLockHeld, source + ":deliver", null, pending);
            if (notify is null) break;
        }
    }

    /// <summary>
    /// Takes _iNum of the configured _iItem from the player, pays the slot's award group for the
    /// current round, and marks the slot SDone in the same commit. The result is 489 when the slot
    /// is not untouched, 24 for a non-positive item, count or award, 154 when the exchange is
    /// refused, and 462 when membership changed.
    /// </summary>
    public async Task SubmitAsync(GameSession s, GuildCatShopItemSubmitReq req)
    {
        var resp = new GuildCatShopItemSubmitResp { SkuIndex = req.SkuIndex };
        var guild = Guild(s);
        if (guild is null) resp.Result = 462;
        else if (!Eligible(s)) resp.Result = 28;
        else
        {
            using (var operation = await EnterWithCharacterGateAsync("guild-caravan/submit", guild.Id, s, s.Role.Id))
            {
                try
                {
                    var state = await EnsureAsync(s, guild);
                    var sku = Slot(state, req.SkuIndex);
                    resp.Result = Check(state, req.DayVersion, sku);
                    if (resp.Result == 0 && sku!.Status != 0) resp.Result = 489;
                    if (resp.Result == 0 && _data.Row("GuildTransportConfig", sku!.CfgId) is { } row)
                    {
                        int item = (int)GameData.Int(row, "_iItem");
                        int count = (int)GameData.Int(row, "_iNum");
                        long award = SlotAward(sku, state.CurRound);
                        if (item <= 0 || count <= 0 || award <= 0) resp.Result = 24;
                        else
                        {
                            // The source is fixed by role, day, round and slot index, so repeating
                            // the same submission produces the same source key.
                            var notify = await ExchangeAwardAsync(s, state, award, guild.Id, [(item, (long)count)],
                                next => next.Skus.Single(x => x.Index == req.SkuIndex).Status =
                                    (int)GuildCatShopItemStatu.SDone,
                                stateLockHeld: operation.CharacterLocked,
                                sourceKey: $"guild-caravan:submit:{s.Role.Id}:{state.Day}:{state.CurRound}:{req.SkuIndex}");
                            if (notify is null) resp.Result = 154;
                            else
                            {
                                resp.Award = notify;
                                // The slot is read back from state, which ExchangeAwardAsync
                                // updated after the commit.
                                resp.Data = Proto(Slot(state, req.SkuIndex)!);
                                resp.SubmittedCount = state.Skus.Count(x =>
                                    x.Status == (int)GuildCatShopItemStatu.SDone);
                                resp.ReqHelperOtherCount = state.ReqHelpOtherCount;
                                resp.CurRound = state.CurRound;
                                await PublishAsync(s, state);
                            }
                        }
                    }
                }
                catch (CaravanMembershipChangedException)
                {
                    resp.Result = 462;
                }
            }
        }
        await s.SendGameAsync(Submit, resp);
    }

    /// <summary>
    /// Requests help on an untouched slot, or cancels a pending request. A request needs enough
    /// slots already done (498), a daily request count not yet used up (496) and an expired
    /// cooldown (161). Cancelling returns the slot to untouched and clears its time but does not
    /// give back the daily count.
    /// </summary>
    public async Task WantHelpAsync(GameSession s, GuildCatShopItemWantHelpReq req)
    {
        var resp = new GuildCatShopItemWantHelpResp { SkuIndex = req.SkuIndex };
        var guild = Guild(s);
        if (guild is null) resp.Result = 462;
        else if (!Eligible(s)) resp.Result = 28;
        else
        {
            using (await EnterWithGuildGateAsync("guild-caravan/want-help", guild.Id, s.Role.Id))
            {
                try
                {
                    var state = await EnsureAsync(s, guild);
                    var sku = Slot(state, req.SkuIndex);
                    resp.Result = Check(state, req.DayVersion, sku);
                    if (resp.Result == 0 && req.IsCancle && sku!.Status != (int)GuildCatShopItemStatu.SHelp)
                        resp.Result = 492;
                    if (resp.Result == 0 && !req.IsCancle && sku!.Status != 0) resp.Result = 493;
                    if (resp.Result == 0 && !req.IsCancle
                        && state.Skus.Count(x => x.Status == (int)GuildCatShopItemStatu.SDone)
                        < Setting("GuildTransportRequestItemTypeNum", 5))
                        resp.Result = 498;
                    if (resp.Result == 0 && !req.IsCancle
                        && state.ReqHelpOtherCount >= Setting("GuildTransportRequestDayNum", 3))
                        resp.Result = 496;
                    // GuildTransportRequestCD is in seconds: with 60, the slot's request time plus
                    // 60,000 ms must have passed. The default of 0 means no cooldown.
                    if (resp.Result == 0 && !req.IsCancle && sku!.ReqHelpTime > 0
                        && sku.ReqHelpTime + Setting("GuildTransportRequestCD", 0) * 1000 > NowMs)
                        resp.Result = 161;
                    if (resp.Result == 0)
                    {
                        sku!.Status = req.IsCancle ? 0 : (int)GuildCatShopItemStatu.SHelp;
                        sku.ReqHelpTime = req.IsCancle ? 0 : NowMs;
                        if (!req.IsCancle) state.ReqHelpOtherCount++;
                        // Saved without a version bump; other members see the request the next
                        // time HelpListAsync reads the member records.
                        await SaveAsync(s.Role.Id, state);
                        resp.Data = Proto(sku);
                        resp.ReqHelperOtherCount = state.ReqHelpOtherCount;
                        await PublishAsync(s, state);
                    }
                }
                catch (CaravanMembershipChangedException)
                {
                    resp.Result = 462;
                }
            }
        }
        await s.SendGameAsync(WantHelp, resp);
    }

    /// <summary>
    /// Lists every slot awaiting help across guild members whose records are on the caller's day
    /// and guild, the caller's own slots included. The member records are read under the admission
    /// whose keys cover every member of the guild.
    /// </summary>
    public async Task HelpListAsync(GameSession s)
    {
        var resp = new GuildCatShopItemHelpListResp();
        var guild = Guild(s);
        if (guild is null) resp.Result = 462;
        else if (!Eligible(s)) resp.Result = 28;
        else
        {
            using (await EnterWithGuildGateAsync("guild-caravan/help-list", guild.Id, s.Role.Id))
            {
                try
                {
                    var state = await EnsureAsync(s, guild);
                    resp.DayVersion = Version(guild.Id, state.Day);
                    resp.HelpOtherCount = state.HelpOtherCount;
                    var members = _guilds.Get(guild.Id)?.Members.Values.AsEnumerable()
                        ?? Array.Empty<GuildStore.Member>();
                    foreach (var member in members)
                    {
                        var other = Read(member.RoleId);
                        if (other is null || other.GuildId != guild.Id || other.Day != state.Day) continue;
                        foreach (var sku in other.Skus.Where(x => x.Status == (int)GuildCatShopItemStatu.SHelp))
                            resp.Skus.Add(new GuildCatShopItemHelpSku
                            {
                                PlayerID = member.RoleId, PlayerName = member.Name, Data = Proto(sku)
                            });
                    }
                }
                catch (CaravanMembershipChangedException)
                {
                    resp.Result = 462;
                    resp.Skus.Clear();
                }
            }
        }
        await s.SendGameAsync(HelpList, resp);
    }

    /// <summary>
    /// Lets a member fill another member's slot that awaits help. The helper pays the item cost and
    /// receives the row's _iAward; the target's slot becomes SDone with the helper's name and id,
    /// and the target gets a pending award from the per-round slot award. Both records, the
    /// helper's reward and the target's guild reward commit in one transaction. Afterwards an
    /// online target is paid and notified.
    /// </summary>
    public async Task HelpOtherAsync(GameSession s, GuildCatShopItemHelpOtherReq req)
    {
        var resp = new GuildCatShopItemHelpOtherResp { SkuIndex = req.SkuIndex, PlayerID = req.PlayerID };
        var guild = Guild(s);
        if (guild is null) resp.Result = 462;
        else if (!Eligible(s)) resp.Result = 28;
        else
        {
            var actor = s.Role;
            var lease = s.Attachment;
            var owner = s.Owner;
            // Snapshot of the acting session's role, attachment, owner and lifecycle epoch;
            // SameActor compares against it to detect a relog or detach across awaits.
            long? epoch = owner?.LifecycleEpoch;
            long helperId = actor.Id;
            string helperName = actor.Name;
            State? helperState = null;
            State? targetState = null;
            bool refreshResources = false;

            bool SameActor() => ReferenceEquals(s.Role, actor) && ReferenceEquals(s.Attachment, lease)
                && ReferenceEquals(s.Owner, owner) && s.Owner?.LifecycleEpoch == epoch;

            // Both roles are passed as additional roles, so the reservation covers the target's
            // record and guild too.
            using (var operation = await EnterWithCharacterGateAsync("guild-caravan/help-other", guild.Id, s,
                       helperId, req.PlayerID))
            {
                if (!SameActor() || Guild(s)?.Id != guild.Id) resp.Result = 462;
                else
                {
                    if (s.Owner is { } pinned) operation.Context.Pin(pinned);
                    try
                    {
                        if (!SameActor() || Guild(s)?.Id != guild.Id) throw new CaravanMembershipChangedException();
                        var state = await EnsureAsync(s, guild);
                        var target = guild.Members.ContainsKey(req.PlayerID) ? Read(req.PlayerID) : null;
                        var sku = target is null ? null : Slot(target, req.SkuIndex);
                        // Checks in this order: helping oneself (501), target missing or in
                        // another guild (454), stale version (491), missing slot (82); then the
                        // target on another day (491), the slot not awaiting help (494), and the
                        // helper's daily help cap (496).
                        resp.Result = req.PlayerID == helperId ? 501
                            : target is null || target.GuildId != guild.Id ? 454
                            : req.DayVersion != Version(guild.Id, state.Day) ? 491
                            : sku is null ? 82 : 0;
                        if (resp.Result == 0 && target!.Day != state.Day) resp.Result = 491;
                        if (resp.Result == 0 && sku!.Status != (int)GuildCatShopItemStatu.SHelp) resp.Result = 494;
                        if (resp.Result == 0 && state.HelpOtherCount >= Setting("GuildTransportHelpDayNum", 3))
                            resp.Result = 496;
                        if (resp.Result == 0 && _data.Row("GuildTransportConfig", sku!.CfgId) is { } row)
                        {
                            int item = (int)GameData.Int(row, "_iItem");
                            int count = (int)GameData.Int(row, "_iNum");
                            long targetAward = SlotAward(sku, target!.CurRound);
                            long helperAward = GameData.Int(row, "_iAward");
                            if (item <= 0 || count <= 0 || targetAward <= 0 || helperAward <= 0) resp.Result = 24;
                            else
                            {
                                // The target record is changed on a deep copy, which is written
                                // only as part of the helper's exchange.
                                var targetNext = JsonSerializer.Deserialize<State>(JsonSerializer.SerializeToUtf8Bytes(target))!;
                                var helped = targetNext.Skus.Single(x => x.Index == req.SkuIndex);
                                helped.Status = (int)GuildCatShopItemStatu.SDone;
                                helped.HelperName = helperName;
                                helped.HelperId = helperId;
                                helped.ReqHelpTime = 0;
                                var recipient = _sessions.All().FirstOrDefault(x => x.Role?.Id == req.PlayerID);
                                // The target's award is resolved against the recipient's live
                                // progress when it is online, and against stored progress
                                // otherwise.
                                AwardPlan targetPlan = _awards.ResolveForProgress(
                                    recipient?.Progress ?? _roles.LoadProgress(req.PlayerID), targetAward);
                                string source =
                                    $"guild-caravan:help:{guild.Id}:{req.PlayerID}:{target.Day}:{target.CurRound}:{req.SkuIndex}";
                                // GuildBooked is true because the target's funds and contribution
                                // are booked to the guild below in this same transaction, so the
                                // later delivery pays only items.
                                targetNext.PendingAwards.Add(new PendingAward
                                {
                                    SourceKey = source,
                                    GuildId = guild.Id,
                                    GuildBooked = true,
                                    Grants = targetPlan.Grants.Select(g => new PendingGrant
                                    {
                                        Entry = g.Entry, Count = g.Count, BindType = g.BindType,
                                        ExpireTimeStamp = g.ExpireTimeStamp
                                    }).ToList()
                                });
                                long targetFunds = targetPlan.Grants.Where(g => g.Entry == GuildFunds).Sum(g => (long)g.Count);
                                long targetContribution = targetPlan.Grants.Where(g => g.Entry == 102).Sum(g => (long)g.Count);
                                // The additional callback writes the target record with a
                                // membership requirement and books the target's guild reward. The
                                // valid callback rejects the commit if the target left the guild,
                                // deferResourceRefresh moves the guild refresh to after the gate
                                // is released, and the extra effects record the pending award's
                                // creation.
                                var notify = await ExchangeAwardAsync(s, state, helperAward, guild.Id,
                                    [(item, (long)count)], next => next.HelpOtherCount++,
                                    tx =>
                                    {
                                        EnlistMemberSave(tx, req.PlayerID, guild.Id, targetNext, true);
                                        if (targetFunds > 0 || targetContribution > 0)
                                            _guilds.EnlistCaravanReward(guild.Id, req.PlayerID, targetFunds,
                                                targetContribution, tx);
                                    },
                                    null, () => _guilds.ForRole(req.PlayerID)?.Id == guild.Id, false, true, null,
                                    operation.CharacterLocked, source,
                                    PendingCreationEffects(req.PlayerID, guild.Id, targetPlan));
                                if (notify is null) resp.Result = 154;
                                else
                                {
                                    resp.ItemId = item;
                                    resp.ItemNum = count;
                                    helperState = state;
                                    targetState = targetNext;
                                    // Guild resources need a refresh if either side booked funds
                                    // or contribution.
                                    refreshResources = targetFunds > 0 || targetContribution > 0
                                        || notify.Rewards.Any(x => x.ItemEntry is 102 or GuildFunds);
                                }
                            }
                        }
                    }
                    catch (CaravanMembershipChangedException)
                    {
                        resp.Result = 462;
                    }
                }
            }

            // Notices run after the guild gate is released. The realm reservation covers the
            // resource refresh and the helper's republish, which uses a freshly read record and
            // runs only if the helper is still the same session and a member.
            if (helperState is not null && targetState is not null)
            {
                var owners = _loop.Owners;
                using (owners is null ? null
                           : await owners.EnterAsync("guild-caravan/help-notice", new[] { ReservationKey.Realm }))
                {
                    if (refreshResources) await _guildService.RefreshCaravanResourcesAsync(guild.Id);
                    if (SameActor() && _sessions.All().Any(x => ReferenceEquals(x, s)) && Guild(s)?.Id == guild.Id
                        && Read(helperId) is { } fresh && fresh.GuildId == guild.Id)
                        await PublishAsync(s, fresh);
                }

                // The target is served only if it is attached, not quiescing and still in the
                // guild; delivery takes its own character-gated admission for the target.
                var online = _sessions.All().FirstOrDefault(x => x.Role?.Id == req.PlayerID);
                if (online is not null && online.Attachment?.Cancelled != true
                    && online.Owner?.State != RoleOwnerState.Quiescing && Guild(online)?.Id == guild.Id)
                {
                    var recipientActor = online.Role;
                    var recipientLease = online.Attachment;
                    var recipientOwner = online.Owner;
                    long? recipientEpoch = recipientOwner?.LifecycleEpoch;

                    // Same identity snapshot as SameActor, and it also requires the target to be
                    // still registered and still in the guild.
                    bool RecipientCurrent() => ReferenceEquals(online.Role, recipientActor)
                        && ReferenceEquals(online.Attachment, recipientLease)
                        && ReferenceEquals(online.Owner, recipientOwner)
                        && online.Owner?.LifecycleEpoch == recipientEpoch
                        && _sessions.All().Any(x => ReferenceEquals(x, online))
                        && Guild(online)?.Id == guild.Id;

                    try
                    {
                        using (var delivery = await EnterWithCharacterGateAsync("guild-caravan/recipient-delivery",
                                   guild.Id, online, req.PlayerID))
                        {
                            if (Read(req.PlayerID) is { } pending)
                                await DeliverPendingAsync(online, pending, pending.GuildId, delivery.CharacterLocked);
                        }
                        if (RecipientCurrent())
                        {
                            var recipientOwners = _loop.Owners;
                            using (recipientOwners is null ? null
                                       : await recipientOwners.EnterAsync("guild-caravan/recipient-notice",
                                           new[] { ReservationKey.Role(req.PlayerID) }))
                            {
                                if (RecipientCurrent() && Read(req.PlayerID) is { } shown && shown.GuildId == guild.Id)
                                {
                                    await ShowCoreAsync(online, shown);
                                    await online.SendGameAsync(HelpNotify,
                                        new GuildCatShopHelpNotify { HelperName = helperName });
                                }
                            }
                        }
                    }
                    catch (OperationCanceledException) when (recipientLease?.Cancelled == true
                        || !ReferenceEquals(online.Attachment, recipientLease)
                        || !ReferenceEquals(online.Owner, recipientOwner)
                        || !_sessions.All().Any(x => ReferenceEquals(x, online)))
                    {
                        _log.LogDebug("Guild caravan recipient {Role} detached after committed help", req.PlayerID);
                    }
                }
            }
        }
        await s.SendGameAsync(HelpOther, resp);
    }

    /// <summary>
    /// Pays the award for the current round's done count, advances the round, clears the board,
    /// bumps the version and saves staged task progress in one commit. Tasks are refreshed before
    /// and after, outside the guild gate, and the task lock is held around staging and the
    /// exchange.
    /// </summary>
    public async Task DepartAsync(GameSession s)
    {
        var resp = new GuildCatShopDepartResp();
        var guild = Guild(s);
        if (guild is null) resp.Result = 462;
        else if (!Eligible(s)) resp.Result = 28;
        else
        {
            await RefreshDepartureTasksAsync(s);
            bool departed = false;
            using (var operation = await EnterWithCharacterGateAsync("guild-caravan/depart", guild.Id, s, s.Role.Id))
            {
                try
                {
                    var state = await EnsureAsync(s, guild);
                    int submitted = state.Skus.Count(x => x.Status == (int)GuildCatShopItemStatu.SDone);
                    // Rejects when every round is used (499), then when too few slots are done
                    // (498).
                    resp.Result = state.CurRound >= Setting("GuildTransportRoundNum", 5) ? 499
                        : submitted < Setting("GuildTransportRequestItemTypeNum", 5) ? 498 : 0;
                    if (resp.Result == 0)
                    {
                        long group = DepartureAward(state);
                        if (group == 0) resp.Result = 24;
                        else
                        {
                            GetRewardNotify? notify;
                            using (await TaskService.LockTasksAsync(s))
                            {
                                DBTaskInfo? staged = _tasks.StageCaravanDeparture(s);
                                notify = await ExchangeAwardAsync(s, state, group, guild.Id, Array.Empty<(int, long)>(),
                                    next =>
                                    {
                                        next.CurRound++;
                                        // Reaching the round limit sets IsAwardGot, which blocks
                                        // further refreshes and the rollover payout. With a limit
                                        // of 5, departing from round 4 makes CurRound 5 and sets
                                        // the flag.
                                        next.IsAwardGot = next.CurRound >= Setting("GuildTransportRoundNum", 5);
                                        next.Skus.Clear();
                                    },
                                    tx =>
                                    {
                                        tx.Add(new CaravanVersionPlan(guild.Id, state.Day));
                                        if (staged is not null)
                                            tx.RoleBlob(s.Role.Id, "tasks", staged.ToByteArray());
                                    },
                                    stateLockHeld: operation.CharacterLocked,
                                    sourceKey: $"guild-caravan:depart:{s.Role.Id}:{state.Day}:{state.CurRound}");
                                // The session's task copy is replaced only when the commit
                                // succeeded, keeping it matched with the written task blob.
                                if (notify is not null && staged is not null) s.Tasks = staged;
                            }
                            if (notify is null) resp.Result = 24;
                            else
                            {
                                resp.AwardId = group;
                                resp.Award = notify;
                                // state now holds the committed record with an empty board. A new
                                // board is generated for the new round unless the last round was
                                // just completed.
                                if (!state.IsAwardGot)
                                {
                                    state.Skus = Generate(s, state.Day, state.CurRound);
                                    await SaveAsync(s.Role.Id, state);
                                }
                                await PublishAsync(s, state);
                                await ShowCoreAsync(s, state);
                                // Other members are shown the board again because its version
                                // changed.
                                await PushOtherShowsAsync(guild, s.Role.Id);
                                departed = true;
                            }
                        }
                    }
                }
                catch (CaravanMembershipChangedException)
                {
                    resp.Result = 462;
                }
            }
            if (departed) await RefreshDepartureTasksAsync(s);
        }
        await s.SendGameAsync(Depart, resp);
    }

    /// <summary>
    /// Rerolls the untouched slots. A fresh board is generated with salt RefreshTimes+1, and each
    /// untouched slot takes an unused fresh slot of the same type, preferring a different config;
    /// with none left, the slot keeps its config. Done and help-requested slots stay as they are.
    /// The refresh count, refresh time and version bump are saved together.
    /// </summary>
    public async Task RefreshAsync(GameSession s, GuildCatShopRefreshReq req)
    {
        var resp = new GuildCatShopRefreshResp();
        var guild = Guild(s);
        if (guild is null) resp.Result = 462;
        else if (!Eligible(s)) resp.Result = 28;
        else
        {
            using (await EnterWithGuildGateAsync("guild-caravan/refresh", guild.Id, s.Role.Id))
            {
                try
                {
                    var state = await EnsureAsync(s, guild);
                    // Rejects in this order: stale version (504), all rounds done (499), refresh
                    // cap reached (502), no untouched slot (503).
                    resp.Result = req.DayVersion != Version(guild.Id, state.Day) ? 504
                        : state.IsAwardGot ? 499
                        : state.RefreshTimes >= Setting("GuildTransportRefreshNum", 5) ? 502
                        : state.Skus.All(x => x.Status != 0) ? 503 : 0;
                    if (resp.Result == 0)
                    {
                        var fresh = Generate(s, state.Day, state.CurRound, state.RefreshTimes + 1);
                        foreach (var sku in state.Skus.Where(x => x.Status == 0))
                        {
                            long type = _data.Row("GuildTransportConfig", sku.CfgId) is { } row
                                ? GameData.Int(row, "_iType") : 0;
                            var replacement = fresh.FirstOrDefault(x =>
                                    _data.Row("GuildTransportConfig", x.CfgId) is { } other
                                    && GameData.Int(other, "_iType") == type && x.CfgId != sku.CfgId)
                                ?? fresh.FirstOrDefault(x =>
                                    _data.Row("GuildTransportConfig", x.CfgId) is { } other
                                    && GameData.Int(other, "_iType") == type);
                            if (replacement is not null)
                            {
                                sku.CfgId = replacement.CfgId;
                                // Removing the used slot keeps two untouched slots of one type
                                // from getting the same replacement.
                                fresh.Remove(replacement);
                            }
                        }
                        state.RefreshTimes++;
                        state.LastRefreshTime = NowMs;
                        await SaveBumpAsync(s.Role.Id, state);
                        await ShowCoreAsync(s, state);
                        await PushOtherShowsAsync(guild, s.Role.Id);
                    }
                }
                catch (CaravanMembershipChangedException)
                {
                    resp.Result = 462;
                }
            }
        }
        await s.SendGameAsync(Refresh, resp);
    }

    /// <summary>
    /// Guild funds from the award group in the first _kAward entry of the departure row with the
    /// lowest _iNum, resolved for this session; 0 when there is no such group.
    /// </summary>
    internal long FactionGuildFunds(GameSession s)
    {
        long group = Data.Config.GuildTransportTaskConfig.All(_data).OrderBy(r => r.Num)
            .Select(r => r.Award.FirstOrDefault()).FirstOrDefault();
        return group == 0 ? 0
            : _awards.Resolve(s, group).Grants.Where(g => g.Entry == GuildFunds).Sum(g => (long)g.Count);
    }

    /// <summary>
    /// Schedules the territory faction guild-funds award as owned work on the loop, reserving the
    /// guild's state key; a session without a guild gets nothing.
    /// </summary>
    public void PayFactionAward(GameSession s, long day)
    {
        var guild = Guild(s);
        if (guild is null) return;
        var keys = new[]
        {
            ReservationKey.Entity("guild", guild.Id.ToString(System.Globalization.CultureInfo.InvariantCulture), "state")
        };
        _loop.PostOwned(s, keys, () => PayFactionAwardAsync(s, day, guild.Id, keys), "guild faction award", null);
    }

    /// <summary>
    /// Checks role and guild when the work runs and again under the lock, then commits a cost-free
    /// exchange that only books the funds to the guild and records one source leg. The source is
    /// fixed by role and day. Guild resources are refreshed only after a successful commit.
    /// </summary>
    private async Task PayFactionAwardAsync(GameSession s, long day, long guildId, ReservationKey[] keys)
    {
        var role = s.Role;
        if (role is null) return;
        var guild = Guild(s);
        if (guild is null || guild.Id != guildId) return;
        long funds = FactionGuildFunds(s);
        if (funds <= 0) return;
        string source = string.Create(System.Globalization.CultureInfo.InvariantCulture,
            $"territory-faction-guild:{role.Id}:{day}");
        var economy = new EconomyEnvelope(Guid.NewGuid().ToString("N"), role.Account, role.Id,
            "territory-faction-guild-award", source, source, NowMs,
            [
                new EconomyEffect(new EconomyAsset(EconomyAssetKind.GuildResource, 1, ""), GuildOwner(guild.Id),
                    GuildMoneyCompartment(guild.Id), funds, EconomyLegKind.Source, EconomyReason.GuildResourceGrant, 0)
            ], []);
        List<InvItem>? result;
        using (await CharacterService.Lock(s, keys))
        {
            if (!ReferenceEquals(s.Role, role) || Guild(s)?.Id != guild.Id) return;
            result = await _character.ExchangeLockedAsync(s, Array.Empty<(int, long)>(), Array.Empty<(int, int)>(),
                null, false, true, tx =>
                {
                    _guilds.EnlistCaravanReward(guild.Id, role.Id, funds, 0, tx);
                    tx.WithEconomy(economy);
                }, 0, null, null, null, null, null, 0, 0, null, true, null, null, null, null, null);
        }
        if (result is null) return;
        await _guildService.RefreshCaravanResourcesAsync(guild.Id);
    }
}
