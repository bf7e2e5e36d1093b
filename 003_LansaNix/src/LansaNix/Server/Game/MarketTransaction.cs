/*
 * Collects the reads and writes for one market operation into a single plan from the account
 * store, then commits them together. Role() loads participants from a live session where one
 * exists, or else from a stored snapshot. Get, All, Put and Delete handle JSON records by kind and
 * key, LoadBlob and SaveBlob handle role blobs, and each read is recorded as a guard on the plan.
 * StageWrites adds the item and currency writes for each participant, plus escrow evidence when
 * the command carried an economy intent. After an async commit, Publish copies the results back
 * into the live sessions.
 */
using System.Text.Json;
using Google.Protobuf;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Economy;
using LansaNix.Server.Game;
using LansaNix.Server.Game.Ownership;
using Romsg;

namespace LansaNix.Server.Game;

public sealed class MarketTransaction
{
    private readonly AccountStore _accounts;
    private readonly RoleItemPlanBuilder _plan;
    /// <summary>
    /// One entry per role id, created on the first Role call, so later calls edit the same lists.
    /// </summary>
    private readonly Dictionary<long, MarketParticipant> _participants = [];
    /// <summary>
    /// A null value means the record was found absent or was deleted in this transaction.
    /// </summary>
    private readonly Dictionary<(string Kind, string Key), string?> _records = [];
    /// <summary>
    /// Kinds fully loaded by All; for these, a cache miss in ReadRecord means the record is absent,
    /// without another read.
    /// </summary>
    private readonly HashSet<string> _completeKinds = new(StringComparer.Ordinal);
    /// <summary>
    /// Blobs saved in this transaction; they answer later LoadBlob calls and are pushed to sessions
    /// by Publish.
    /// </summary>
    private readonly Dictionary<(long Id, string Column), byte[]> _blobs = [];
    private readonly MailService _mail;
    public HashSet<long> MailRecipients { get; } = [];
    public EscrowEconomyIntent Economy { get; }
    public IEnumerable<MarketParticipant> Participants => _participants.Values;
    public DateTimeOffset Now { get; }
    private IReadOnlyList<GameSession> _live;
    /// <summary>
    /// _economicCommand is true only when an intent was passed in; the default intent is never
    /// turned into evidence.
    /// </summary>
    private bool _writes; private readonly bool _economicCommand;
    internal MarketTransaction(AccountStore accounts, MailService mail,
        IReadOnlyList<GameSession> live, DateTimeOffset now,
        EscrowEconomyIntent? economy = null, MarketStore? store = null)
    {
        _accounts = accounts;
        _mail = mail;
        _live = live;
        _store = store;
        Now = now; _plan = accounts.NewTransaction(); _economicCommand = economy is not null;
        // Builds a placeholder intent so Economy is never null; its timestamp is the transaction
        // time in Unix milliseconds.
        Economy = economy ?? new(
            "market/transaction", "", 0, null,
            now.ToUnixTimeMilliseconds(), EconomyReason.TradeEscrow);
    }
    public string DeliverMail(long roleId, int templateId,
        IEnumerable<InvItem>? items = null,
        IReadOnlyDictionary<int, long>? currency = null, params string[] contentParams)
        => Deliver(roleId, templateId, items, currency, contentParams, null);
    public string DeliverMailRaw(long roleId, int templateId, byte[] rawContentParams,
        IReadOnlyDictionary<int, long>? currency = null)
        => Deliver(roleId, templateId, null, currency, [], rawContentParams);
    private string Deliver(long roleId, int templateId,
        IEnumerable<InvItem>? items, IReadOnlyDictionary<int, long>? currency,
        string[] contentParams, byte[]? rawContentParams)
    {
        // The mail goes into the same plan, so it commits or fails with the rest of the
        // transaction.
        var guid = _mail.DeliverMarket(_plan, Now, roleId, templateId, items, currency, contentParams, rawContentParams);
        // Recipients are kept for the escrow evidence in StageWrites.
        _writes = true; MailRecipients.Add(roleId); return guid;
    }

    public MarketParticipant Role(long id)
    {
        if (_participants.TryGetValue(id, out var existing)) return existing;
        // The snapshot is read and guarded even when a live session supplies the data.
        var snapshot = _accounts.ReadSync(new MarketRoleReadPlan(id)); _plan.Guard(new MarketRoleGuardPlan(id, snapshot));
        var live = _live.FirstOrDefault(s => s.Role?.Id == id);
        var role = live?.Role ?? snapshot.Role;
        // Cloning keeps the session's own item objects out of Before and Items.
        var items = (live?.Items ?? snapshot.Items).Select(i => i.Clone()).ToList();
        var currency = new Dictionary<int, long>();
        if (live?.Progress is { } p)
        {
            // The progress source is bound only when the live progress carries a revision.
            if (p.SourceRevision is not null) _plan.BindProgressSource(id, p);
            foreach (var (c, v) in p.Currency) currency[c] = v;
        }
        else foreach (var pair in snapshot.Currency.Split(',', StringSplitOptions.RemoveEmptyEntries))
        {
            var kv = pair.Split(':');
            if (kv.Length == 2 && int.TryParse(kv[0], out var c) && long.TryParse(kv[1], out var v)) currency[c] = v;
        }
        // Before and Items are separate clones, so Publish can tell which items are new.
        var participant = new MarketParticipant
        {
            RoleId = id, Role = role, Session = live, Before = items,
            Items = [.. items.Select(i => i.Clone())], Currency = currency
        };
        _participants.Add(id, participant);
        return participant;
    }

    public T? Get<T>(string kind, string key)
    {
        var payload = ReadRecord(kind, key);
        // A missing or deleted record yields default(T).
        return payload is null ? default : JsonSerializer.Deserialize<T>(payload);
    }
    private string? ReadRecord(string kind, string key)
    {
        // Cached nulls also return here, so an absent record is read only once.
        if (_records.TryGetValue((kind, key), out var cached)) return cached;
        if (!_completeKinds.Contains(kind))
        {
            // The store's cached snapshot is used when a store was given; otherwise the account
            // store is read directly.
            var snapshot = _store is not null
                ? _store.ReadCachedSnapshot(kind, key)
                : _accounts.ReadSync(new MarketRecordSnapshotReadPlan(kind, key));
            var rows = snapshot.Rows;
            _plan.Guard(new MarketRecordGuardPlan(kind, key, snapshot));
            cached = rows.Count == 0 ? null : rows[0].Data;
        }
        // The result is cached even when it is null, so a complete kind's miss also sticks.
        _records[(kind, key)] = cached;
        return cached;
    }
    public IReadOnlyList<T> All<T>(string kind)
    {
        // HashSet.Add is true only the first time, so the full read of a kind happens once.
        if (_completeKinds.Add(kind))
        {
            var snapshot = _store is not null
                ? _store.ReadCachedSnapshot(kind, null)
                : _accounts.ReadSync(new MarketRecordSnapshotReadPlan(kind, null));
            var rows = snapshot.Rows;
            _plan.Guard(new MarketRecordGuardPlan(kind, null, snapshot));
            // TryAdd keeps values already read or written in this transaction over the snapshot
            // rows.
            foreach (var row in rows) _records.TryAdd((kind, row.Id), row.Data);
        }
        var values = new List<T>();
        // Deleted entries are skipped, and keys are ordered by ordinal comparison; keys "b", "a",
        // "B" come out as "B", "a", "b".
        foreach (var entry in _records.Where(x => x.Key.Kind == kind && x.Value is not null).OrderBy(x => x.Key.Key, StringComparer.Ordinal))
        {
            var value = JsonSerializer.Deserialize<T>(entry.Value!);
            if (value is not null) values.Add(value);
        }
        return values;
    }
    public void Put<T>(string kind, string key, T value)
    {
        // Reads first so the prior state is guarded before the write is added, even when the
        // caller never read it.
        ReadRecord(kind, key);
        var payload = JsonSerializer.Serialize(value);
        _records[(kind, key)] = payload;
        _plan.Add(new MarketRecordWritePlan(kind, key, payload)); _writes = true;
    }
    public void Delete(string kind, string key)
    {
        ReadRecord(kind, key);
        _records[(kind, key)] = null;
        _plan.Add(new MarketRecordWritePlan(kind, key, null)); _writes = true;
    }
    public byte[] LoadBlob(long id, string column)
    {
        CheckColumn(column);
        // Returns a copy so the caller cannot change the cached blob; unsaved blobs are read
        // through the plan.
        return _blobs.TryGetValue((id, column), out var cached) ? (byte[])cached.Clone() : _plan.ReadRoleBlob(_accounts, id, column);
    }
    public void SaveBlob(long id, string column, byte[] value)
    {
        CheckColumn(column);
        // The read result is discarded; the call only makes sure the blob was read through the
        // plan before the write is added.
        _plan.ReadRoleBlob(_accounts, id, column);
        _blobs[(id, column)] = (byte[])value.Clone();
        _plan.Add(new MarketBlobWritePlan(id, column, value)); _writes = true;
    }
    private static void CheckColumn(string column)
    {
        // Only "trade_info" and "stalls_info" are accepted; any other name throws.
        if (column is not ("trade_info" or "stalls_info"))
            throw new ArgumentOutOfRangeException(nameof(column));
    }

    private readonly MarketStore? _store;
    internal ReservationKey[] ReservationKeys => _plan.ReservationKeys;
    internal bool HasWrites => _writes;
    private bool _staged;
    internal void StageWrites()
    {
        // Runs once, because both Persist and PersistAsync call it.
        if (_staged) return; _staged = true;
        foreach (var participant in _participants.Values)
        {
            // Added for every participant, even an unchanged one. The callback assigns the
            // returned ids to Items by index, so the result order must match Items.
            _plan.Add(new MarketItemsWritePlan(participant.RoleId, participant.Before, participant.Items),
                result =>
                {
                    var ids = (long[])result;
                    for (var i = 0; i < ids.Length; i++) participant.Items[i].Guid = ids[i];
                });
            _plan.Add(new MarketCurrencyWritePlan(participant.RoleId, participant.Currency));
            _writes = true;
        }
        // Evidence is attached only when something was written and an intent was supplied; records
        // are ordered by kind then key, and role ids ascending.
        if (_writes && _economicCommand)
            _plan.WithEscrowEconomy(Economy.Evidence((
                _records.OrderBy(x => x.Key.Kind).ThenBy(x => x.Key.Key)
                    .Select(x => (x.Key.Kind, x.Key.Key, x.Value)).ToArray(),
                _participants.Keys.Order().ToArray(), MailRecipients.Order().ToArray())));
    }

    internal void Persist()
    {
        StageWrites();
        _plan.Commit(_accounts, "market/transaction");
    }

    internal Task<object?[]> PersistAsync(Action? acknowledged = null)
    {
        StageWrites();
        // After the commit, the acknowledgement runs first and then Publish; the synchronous
        // Persist never publishes.
        return _plan.CommitAsync(_accounts, "market/transaction", _ => { acknowledged?.Invoke(); Publish(); });
    }

    internal void RebindLive(IReadOnlyList<GameSession> current)
    {
        // Participants are bound only to sessions that have progress; otherwise Session becomes
        // null and Publish skips them.
        _live = current;
        foreach (var participant in _participants.Values)
            participant.Session = _live.FirstOrDefault(s => s.Role?.Id == participant.RoleId && s.Progress is not null);
    }

    internal void Publish()
    {
        foreach (var ((id, column), blob) in _blobs)
        {
            var session = _live.FirstOrDefault(s => s.Role?.Id == id);
            if (session is null) continue;
            // Each saved blob is parsed into the protobuf state of the matching live session, if
            // there is one.
            if (column == "trade_info") session.Trade = DBUserTradeInfo.Parser.ParseFrom(blob);
            else if (column == "stalls_info") session.Stalls = DBStallsInfo.Parser.ParseFrom(blob);
        }
        foreach (var participant in _participants.Values)
        {
            // Skipped when there is no progress or the session now holds a different role.
            if (participant.Session?.Progress is not { } progress || participant.Session.Role?.Id != participant.RoleId) continue;
            // New items are those whose Guid is absent from Before; with Before {10, 11} and Items
            // {10, 12}, only 12 is added.
            foreach (var item in participant.Items.Where(i => participant.Before.All(b => b.Guid != i.Guid)))
                participant.Session.NewItems.Add(item.Guid);
            participant.Session.Items = participant.Items;
            progress.Currency.Clear();
            foreach (var (c, v) in participant.Currency) progress.Currency[c] = v;
            // The session's revision is set to the committed progress vector, so the next
            // transaction binds to it.
            progress.SourceRevision = _plan.CommittedVector(participant.RoleId, "progress");
        }
    }

    /// <summary>
    /// Lazily yields one capture for each trade_info blob whose role has a live session with trade
    /// data, using a clone of that data.
    /// </summary>
    internal IEnumerable<Func<global::System.Threading.Tasks.Task>> CaptureTradeNotices()
    {
        foreach (var ((id, column), blob) in _blobs)
        {
            var session = _live.FirstOrDefault(s => s.Role?.Id == id);
            if (session is not null && column == "trade_info" && session.Trade is { } trade)
                yield return CharacterService.CaptureEconomicSync(session, 5033, trade.Clone());
        }
    }
}
