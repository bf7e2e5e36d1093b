/*
 * Turns frozen dungeon reward obligations stored in SQLite into pending economy holdings, and
 * builds validated, immutable economic envelopes whose effects and outcome are reduced to a hashed
 * canonical intent. EconomyDungeonPending.Read first checks that the obligation table exists. It
 * then decodes each activated, uncompleted row's JSON state, checks it against the row's own
 * columns and expands it through Holdings. EconomyEnvelope validates every field and effect in its
 * constructor, copies byte arrays on the way in and out, and hashes the non-legacy canonical JSON.
 * BindChildIntent builds a new envelope, so IntentHash also covers the bound child intent, while
 * LegacyIntent derives an alternative encoding on demand.
 */
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using Microsoft.Data.Sqlite;
using LansaNix.Server.Accounts;

namespace LansaNix.Server.Economy;

public sealed record EconomyProgress(
    int BaseLevel,
    long BaseExp,
    int JobLevel,
    long JobExp);

internal static class EconomyDungeonPending
{
    /// <summary>
    /// Deserialization throws on JSON properties that DungeonRewardObligation does not map, so
    /// unexpected fields in stored state fail instead of being silently dropped.
    /// </summary>
    private static readonly JsonSerializerOptions StrictJson =
        new() { UnmappedMemberHandling = JsonUnmappedMemberHandling.Disallow };

    internal static string EarnedSource(string deliverySource)
    {
        // For example, "abc" becomes "abc/earned".
        return deliverySource + "/earned";
    }

    /// <summary>
    /// A stored literal JSON null deserializes to null and is turned into an InvalidDataException.
    /// </summary>
    internal static DungeonRewardObligation Decode(byte[] state)
    {
        return JsonSerializer.Deserialize<DungeonRewardObligation>(
                   state.AsSpan(),
                   StrictJson)
               ?? throw new InvalidDataException("Frozen dungeon source has no state.");
    }

    internal static IReadOnlyList<EconomyHolding> Holdings(DungeonRewardObligation obligation)
    {
        if (string.IsNullOrWhiteSpace(obligation.Key) || obligation.RoleId <= 0)
            throw new InvalidDataException("Invalid frozen dungeon source identity.");
        var owner = new EconomyOwner(
            EconomyOwnerKind.Role,
            obligation.RoleId.ToString(CultureInfo.InvariantCulture));
        var holdings = new List<EconomyHolding>();
        // Goods with entry 100 or 101 are left out. The rest are merged per (kind, entry, bind)
        // and sorted, so the holdings come out in the same order whatever the input order.
        foreach (var group in obligation.Goods
                     .Where(g => g.Entry is not (100 or 101))
                     .GroupBy(g => (g.Kind, g.Entry, g.Bind))
                     .OrderBy(g => (int)g.Key.Kind)
                     .ThenBy(g => g.Key.Entry)
                     .ThenBy(g => g.Key.Bind))
        {
            var (kind, entry, bind) = group.Key;
            // Only items and currencies with a positive entry and non-negative bind pass, a
            // currency must have bind 0, and every count must be positive. A single bad group
            // rejects the whole obligation.
            if (kind is not (EconomyAssetKind.Item or EconomyAssetKind.Currency) ||
                entry <= 0 || bind < 0 ||
                (kind == EconomyAssetKind.Currency && bind != 0) ||
                group.Any(g => g.Count <= 0))
                throw new InvalidDataException("Invalid frozen dungeon denomination or quantity.");
            // The checked sum throws OverflowException instead of wrapping. For example, counts 3
            // and 4 for the same key give a quantity of 7.
            var quantity = group.Aggregate(0L, (sum, g) => checked(sum + g.Count));
            // With obligation key "k", entry 5 and bind 1 this is "dungeon/k/entry/5/bind/1", so
            // each obligation gets its own pending slot.
            var key = $"dungeon/{obligation.Key}/entry/{entry}/bind/{bind}";
            // The item variant is the uppercase hex SHA-256 of a string built only from entry and
            // bind, so the same denomination gets the same variant in every obligation. Currencies
            // get an empty variant.
            var variant = kind == EconomyAssetKind.Item
                ? Convert.ToHexString(SHA256.HashData(
                    Encoding.UTF8.GetBytes($"DungeonPending|{entry}|{bind}")))
                : "";
            holdings.Add(new EconomyHolding(
                new EconomyAsset(kind, entry, ""),
                new EconomyLocation(owner, EconomyCompartment.Pending, key, ""),
                quantity,
                variant));
        }
        return holdings;
    }

    internal static IReadOnlyList<EconomyHolding> Read(
        SqliteConnection db,
        SqliteTransaction tx,
        long? roleId = null)
    {
        using (var c = db.CreateCommand())
        {
            c.Transaction = tx;
            c.CommandText = "SELECT 1 FROM sqlite_master WHERE type='table' AND " +
                "name='dungeon_reward_obligation'";
            // Without the table there is nothing pending, and an empty list is returned instead of
            // failing.
            if (c.ExecuteScalar() is null)
                return Array.Empty<EconomyHolding>();
        }

        using var command = db.CreateCommand();
        command.Transaction = tx;
        // A null roleId reads every role. Ordering by source_key keeps the output order stable
        // between calls.
        command.CommandText = roleId is null
            ? "SELECT source_key,role_id,state FROM dungeon_reward_obligation " +
              "WHERE activated=1 AND completed=0 ORDER BY source_key"
            : "SELECT source_key,role_id,state FROM dungeon_reward_obligation " +
              "WHERE activated=1 AND completed=0 AND role_id=$role ORDER BY source_key";
        if (roleId is not null) command.Parameters.AddWithValue("$role", roleId.Value);

        using var reader = command.ExecuteReader();
        var holdings = new List<EconomyHolding>();
        while (reader.Read())
        {
            // The state column is cast straight to byte[], so a non-blob value throws
            // InvalidCastException.
            var obligation = Decode((byte[])reader.GetValue(2));
            // The decoded state must name the same key and role as its row, or the read fails.
            if (obligation.Key != reader.GetString(0) ||
                obligation.RoleId != reader.GetInt64(1))
                throw new InvalidDataException("Frozen dungeon source row differs from its state.");
            // An obligation that requires a kill must carry the key of the kill that ends it.
            if (obligation.RequiresKill &&
                string.IsNullOrWhiteSpace(obligation.KillSourceKey))
                throw new InvalidDataException(
                    "Activated dungeon recipient has no terminal kill source.");
            holdings.AddRange(Holdings(obligation));
        }
        return holdings;
    }
}

/// <summary>
/// One signed economic leg. EdgeNumber pairs the two legs of a transfer and must be 0 for every
/// other leg kind.
/// </summary>
public sealed record EconomyEffect(
    EconomyAsset Asset,
    EconomyOwner Owner,
    EconomyCompartment Compartment,
    long Delta,
    EconomyLegKind Kind,
    EconomyReason Reason,
    int EdgeNumber = 0);

public sealed class EconomyEnvelope
{
    private readonly byte[] _outcome;
    private readonly byte[]? childIntent;
    private readonly byte[] _intentPayload;
    public string OperationId { get; }
    public string ActorAccount { get; }
    public long ActorRoleId { get; }
    public string CommandKind { get; }
    public string RequestFingerprint { get; }
    public string SourceKey { get; }
    public long EffectiveUtcMs { get; }
    public IReadOnlyList<EconomyEffect> Effects { get; }
    /// <summary>
    /// A fresh copy on each access keeps callers from changing the bytes that IntentHash covers.
    /// </summary>
    public byte[] Outcome => (byte[])_outcome.Clone();
    internal bool HasChildIntent => childIntent is not null;
    /// <summary>
    /// This throws when no child intent is bound, so check HasChildIntent first.
    /// </summary>
    internal byte[] ChildIntent => childIntent is null
        ? throw new InvalidOperationException("E05d typed child intent is unbound.")
        : (byte[])childIntent.Clone();
    /// <summary>
    /// Fully typed, deterministically ordered and outcome-bound semantic
    /// fields.  Client request bytes are withheld because E05d has no verified
    /// client-canonicalisation artifact.
    /// </summary>
    public byte[] IntentPayload => (byte[])_intentPayload.Clone();
    public string IntentHash { get; }

    public EconomyEnvelope(string operationId, string actorAccount,
        long actorRoleId, string commandKind, string requestFingerprint,
        string sourceKey, long effectiveUtcMs,
        IReadOnlyList<EconomyEffect> effects, byte[] outcome)
        : this(operationId, actorAccount, actorRoleId, commandKind,
            requestFingerprint, sourceKey, effectiveUtcMs, effects, outcome,
            null)
    {
    }

    private EconomyEnvelope(string operationId, string actorAccount,
        long actorRoleId, string commandKind, string requestFingerprint,
        string sourceKey, long effectiveUtcMs,
        IReadOnlyList<EconomyEffect> effects, byte[] outcome,
        byte[]? stagedChildIntent)
    {
        // Rejects null, empty or whitespace-only values and values longer than limit.
        string Required(string value, int limit, string name)
        {
            if (string.IsNullOrWhiteSpace(value) || value.Length > limit)
                throw new ArgumentException(name + " is missing or too long.", name);
            return value;
        }

        OperationId = Required(operationId, 128, nameof(operationId));
        ActorAccount = Required(actorAccount, 512, nameof(actorAccount));
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(actorRoleId);
        ActorRoleId = actorRoleId;
        CommandKind = Required(commandKind, 128, nameof(commandKind));
        RequestFingerprint = Required(requestFingerprint, 1024, nameof(requestFingerprint));
        SourceKey = Required(sourceKey, 512, nameof(sourceKey));
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(effectiveUtcMs);
        EffectiveUtcMs = effectiveUtcMs;
        // Copying into a new array means later changes to the caller's list cannot change the
        // envelope or its hash.
        Effects = Array.AsReadOnly((effects ?? throw new ArgumentNullException(nameof(effects))).ToArray());
        _outcome = (byte[])(outcome ?? throw new ArgumentNullException(nameof(outcome))).Clone();
        childIntent = stagedChildIntent is null ? null : (byte[])stagedChildIntent.Clone();
        // The limits are 512 KiB of child intent, 512 effects and a 16 KiB outcome.
        if (childIntent is { Length: > 512 * 1024 })
            throw new ArgumentException("E05d typed child intent exceeds receipt limit.");
        if (Effects.Count > 512 || _outcome.Length > 16 * 1024)
            throw new ArgumentException("E05d envelope exceeds its receipt limit.");
        foreach (var e in Effects)
        {
            // long.MinValue is rejected because the transfer check negates Delta and that value
            // has no positive counterpart. Sources must be positive, sinks negative, transfers
            // need a positive edge number and all other kinds need 0.
            if (!Enum.IsDefined(e.Asset.Kind) || e.Asset.Id <= 0 ||
                e.Asset.Epoch is null ||
                !Enum.IsDefined(e.Owner.Kind) ||
                string.IsNullOrWhiteSpace(e.Owner.Id) ||
                !Enum.IsDefined(e.Compartment) ||
                !EconomyReasonCatalog.Allows(e.Reason, e.Kind) ||
                e.Delta == 0 || e.Delta == long.MinValue ||
                (e.Kind == EconomyLegKind.Source && e.Delta < 0) ||
                (e.Kind == EconomyLegKind.Sink && e.Delta > 0) ||
                (e.Kind == EconomyLegKind.Transfer && e.EdgeNumber <= 0) ||
                (e.Kind != EconomyLegKind.Transfer && e.EdgeNumber != 0))
                throw new ArgumentException("Invalid E05d semantic economic effect.",
                    nameof(effects));
        }
        // Each transfer edge needs exactly two legs of the same asset whose deltas cancel, such as
        // -5 and +5, and they may not share both owner and compartment.
        foreach (var edge in Effects.Where(x => x.Kind == EconomyLegKind.Transfer)
                     .GroupBy(x => x.EdgeNumber))
        {
            var pair = edge.ToArray();
            if (pair.Length != 2 || pair[0].Asset != pair[1].Asset ||
                pair[0].Delta != -pair[1].Delta ||
                (pair[0].Owner == pair[1].Owner &&
                 pair[0].Compartment == pair[1].Compartment))
                throw new ArgumentException("Transfer edge must have opposite effects in distinct compartments.",
                    nameof(effects));
        }
        // The hash is taken over the non-legacy form, which is capped at 2 MiB.
        _intentPayload = Canonical(legacy: false);
        if (_intentPayload.Length > 2 * 1024 * 1024)
            throw new ArgumentException("E05d canonical intent exceeds receipt limit.");
        IntentHash = Convert.ToHexString(SHA256.HashData(_intentPayload));
    }

    /// <summary>
    /// Every check and the hash run again on the new envelope, and this instance is left unchanged.
    /// </summary>
    internal EconomyEnvelope BindChildIntent(byte[] stagedChildIntent)
    {
        return new EconomyEnvelope(
            OperationId, ActorAccount, ActorRoleId, CommandKind,
            RequestFingerprint, SourceKey, EffectiveUtcMs, Effects, _outcome,
            stagedChildIntent ?? throw new ArgumentNullException(nameof(stagedChildIntent)));
    }

    private byte[] Canonical(bool legacy)
    {
        // Effects are sorted by edge number, asset kind, asset id, ordinal owner id and
        // compartment. OrderBy is stable, so legs that tie on all five keep their input order, and
        // that order affects the hash.
        var ordered = Effects.OrderBy(x => x.EdgeNumber)
            .ThenBy(x => (int)x.Asset.Kind)
            .ThenBy(x => x.Asset.Id)
            .ThenBy(x => x.Owner.Id, StringComparer.Ordinal)
            .ThenBy(x => (int)x.Compartment).ToArray();
        var intent = childIntent is null ? null : Convert.ToBase64String(childIntent);
        // The legacy form embeds the whole outcome as base64. The current form carries only its
        // SHA-256 hex, which keeps the payload small while still binding the outcome.
        var json = legacy
            ? JsonSerializer.Serialize(new
        {
            OperationId, ActorAccount, ActorRoleId, CommandKind,
            RequestFingerprint, SourceKey, EffectiveUtcMs, Effects = ordered,
            Outcome = Convert.ToBase64String(_outcome), TypedIntent = intent
        })
            : JsonSerializer.Serialize(new
        {
            OperationId, ActorAccount, ActorRoleId, CommandKind,
            RequestFingerprint, SourceKey, EffectiveUtcMs, Effects = ordered,
            OutcomeSha256 = Convert.ToHexString(SHA256.HashData(_outcome)),
            TypedIntent = intent
        });
        return Encoding.UTF8.GetBytes(json);
    }

    /// <summary>
    /// This is computed on each call and not stored, and it does not change IntentHash.
    /// </summary>
    internal (string Hash, byte[] Payload) LegacyIntent()
    {
        var payload = Canonical(legacy: true);
        return (Convert.ToHexString(SHA256.HashData(payload)), payload);
    }
}
