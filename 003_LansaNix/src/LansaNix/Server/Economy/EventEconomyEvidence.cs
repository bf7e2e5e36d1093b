/*
 * Builds event economy mutations, serializes their intent to JSON in a fixed layout, and checks
 * stored intent and revision snapshots against that layout. EventEconomyMutation validates every
 * input in its constructor, takes a SHA-256 fingerprint of the outcome bytes, then hashes a
 * versioned JSON intent. EventEconomyEvidence.ReadIntent rebuilds a mutation from a stored payload
 * plus identity fields supplied by the caller. It accepts the result only when the rebuilt payload
 * is byte-identical and both hashes match. ValidateRevisions compares before and after JSON
 * snapshots, requiring unchanged pins and revisions that advance by zero or one.
 */
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using LansaNix.Server.Accounts.Persistence;

namespace LansaNix.Server.Economy;

/// <summary>Validated, immutable event economy mutation with a canonical intent fingerprint.</summary>
public sealed class EventEconomyMutation
{
    /// <summary>
    /// Kept private and handed out only as clones through Outcome, so callers cannot change bytes
    /// that feed RequestFingerprint and the version 1 payload.
    /// </summary>
    private readonly byte[] outcome;
    private readonly byte[] payload;
    public EconomyCatalog Catalog { get; }
    public string OperationId { get; }
    public string ActorAccount { get; }
    public long ActorRoleId { get; }
    public string CommandKind { get; }
    public string SourceKey { get; }
    public long EffectiveUtcMs { get; }
    public IReadOnlyList<EconomyQuantity> Costs { get; }
    public IReadOnlyList<EconomyQuantity> Goods { get; }
    public IReadOnlyList<EventEconomyOwnerDelta> OwnerDeltas { get; }
    public EconomyReason SourceReason { get; }
    public EconomyReason SinkReason { get; }
    public EconomyReason TransferReason { get; }
    public byte[] Outcome => (byte[])outcome.Clone();
    public byte[] IntentPayload => (byte[])payload.Clone();
    public string IntentHash { get; }
    public string RequestFingerprint { get; }
    public string? ChildPlanHash { get; }
    public EventEconomyMutation(EconomyCatalog catalog, string operationId, string actorAccount,
        long actorRoleId, string commandKind, string sourceKey, long effectiveUtcMs,
        IReadOnlyList<EconomyQuantity> costs, IReadOnlyList<EconomyQuantity> goods,
        IReadOnlyList<EventEconomyOwnerDelta> ownerDeltas, byte[] outcome,
        EconomyReason sourceReason = EconomyReason.ActivityReward,
        EconomyReason sinkReason = EconomyReason.ItemUse,
        EconomyReason transferReason = EconomyReason.MailDelivery, string? childPlanHash = null, int intentVersion = 2)
    {
        // Rejects null, whitespace-only, or text longer than limit UTF-16 chars; every identity
        // string goes through this before anything is hashed.
        string Required(string? text, int limit)
        {
            if (string.IsNullOrWhiteSpace(text) || text.Length > limit) throw new ArgumentException("Missing or oversized event identity.");
            return text;
        }
        Catalog = catalog ?? throw new ArgumentNullException(nameof(catalog)); OperationId = Required(operationId, 128); ActorAccount = Required(actorAccount, 512); CommandKind = Required(commandKind, 128); SourceKey = Required(sourceKey, 512);
        // The ordinal "event/" prefix is case-sensitive; a role id of 0 passes, while an effective
        // time of 0 or below fails.
        if (!CommandKind.StartsWith("event/", StringComparison.Ordinal) || actorRoleId < 0 || effectiveUtcMs <= 0) throw new ArgumentException("Invalid event family, actor or effective time.");
        // The lists are copied into new arrays, so later changes to the caller's lists cannot
        // change the hashed intent.
        ActorRoleId = actorRoleId; EffectiveUtcMs = effectiveUtcMs; Costs = Array.AsReadOnly(costs.ToArray()); Goods = Array.AsReadOnly(goods.ToArray()); OwnerDeltas = Array.AsReadOnly(ownerDeltas.ToArray());
        // Costs and goods need a positive quantity; owner deltas are checked only for asset, owner
        // kind and owner id, so their Delta sign is unrestricted here.
        if (Costs.Concat(Goods).Any(q => q.Quantity <= 0 || !ValidAsset(q.Asset)) || OwnerDeltas.Any(q => !ValidAsset(q.Asset) || !Enum.IsDefined(q.Owner.Kind) || string.IsNullOrWhiteSpace(q.Owner.Id))) throw new ArgumentException("Invalid event amounts or beneficiary identity.");
        if (!EconomyReasonCatalog.Allows(sourceReason, EconomyLegKind.Source) || !EconomyReasonCatalog.Allows(sinkReason, EconomyLegKind.Sink) || !EconomyReasonCatalog.Allows(transferReason, EconomyLegKind.Transfer)) throw new ArgumentException("Invalid event accounting reasons.");
        SourceReason = sourceReason; SinkReason = sinkReason; TransferReason = transferReason;
        // 64 characters matches a hex SHA-256 digest; Uri.IsHexDigit accepts both upper and lower
        // case.
        if (childPlanHash is not null)
            if (childPlanHash.Length != 64 || childPlanHash.Any(c => !Uri.IsHexDigit(c))) throw new ArgumentException("Invalid detached event plan hash.");
        ChildPlanHash = childPlanHash;
        // The clone is taken before the size check, and the allowed length is 1 to 262144 bytes.
        this.outcome = (byte[])outcome.Clone(); if (this.outcome.Length is < 1 or > 256 * 1024) throw new ArgumentException("Event result exceeds receipt bound.");
        // Convert.ToHexString yields uppercase, so fingerprints compared in ReadIntent must be
        // uppercase too.
        RequestFingerprint = Convert.ToHexString(SHA256.HashData(this.outcome));
        if (intentVersion is not (1 or 2)) throw new ArgumentException("Unsupported event intent version.");
        IntentVersion = intentVersion;
        // The payload is capped at 1 MiB after serialization, and the cap holds for both versions.
        payload = Canonical(intentVersion); if (payload.Length > 1024 * 1024) throw new ArgumentException("Event intent exceeds receipt bound.");
        IntentHash = Convert.ToHexString(SHA256.HashData(payload));
    }
    public int IntentVersion { get; }
    /// <summary>
    /// Any version other than 1 produces version 2, which omits Outcome and relies on
    /// RequestFingerprint to bind it. Version 1 also embeds the outcome as Base64. The byte layout
    /// follows the property order of the anonymous types, so renaming, reordering or changing
    /// serializer options changes IntentHash and makes earlier payloads fail ReadIntent's byte
    /// comparison.
    /// </summary>
    private byte[] Canonical(int version) { if (version!=1) return JsonSerializer.SerializeToUtf8Bytes(new { Version=2, OperationId, ActorAccount, ActorRoleId, CommandKind, RequestFingerprint, SourceKey, EffectiveUtcMs, CatalogVersion=Catalog.DenominationsVersion, Costs, Goods, OwnerDeltas, SourceReason, SinkReason, TransferReason, ChildPlanHash }); return JsonSerializer.SerializeToUtf8Bytes(new { Version=1, OperationId, ActorAccount, ActorRoleId, CommandKind, RequestFingerprint, SourceKey, EffectiveUtcMs, CatalogVersion=Catalog.DenominationsVersion, Costs, Goods, OwnerDeltas, SourceReason, SinkReason, TransferReason, ChildPlanHash, Outcome = Convert.ToBase64String(outcome) }); }
    /// <summary>
    /// Always yields the version 1 form, whatever IntentVersion this instance was built with.
    /// </summary>
    internal (string Hash, byte[] Payload) LegacyIntent() { var p = Canonical(1); return (Convert.ToHexString(SHA256.HashData(p)), p); }
    /// <summary>
    /// Going back through the constructor reruns every check and recomputes IntentHash to cover the
    /// new plan hash; this instance is left unchanged.
    /// </summary>
    internal EventEconomyMutation BindPlan(string hash) => new(Catalog, OperationId, ActorAccount, ActorRoleId, CommandKind, SourceKey, EffectiveUtcMs, Costs, Goods, OwnerDeltas, outcome, SourceReason, SinkReason, TransferReason, hash, IntentVersion);
    /// <summary>
    /// EventResource assets must carry a non-empty epoch; every other kind must have an epoch of
    /// length zero, and a null epoch always fails.
    /// </summary>
    internal static bool ValidAsset(EconomyAsset asset) => Enum.IsDefined(asset.Kind) && asset.Id > 0 && asset.Epoch is not null && (asset.Kind == EconomyAssetKind.EventResource ? asset.Epoch.Length > 0 : asset.Epoch == "");
}

/// <summary>Hash, size and JSON of escrow evidence.</summary>
internal sealed record EscrowEvidence(string Hash, int Bytes, string Json);

/// <summary>Read-only checks of receipt-bound event intent and revision evidence.</summary>
internal static class EventEconomyEvidence
{
    /// <summary>
    /// Only amounts, reasons, plan hash and version are read from the payload; identity, outcome
    /// and expected hashes come from the caller. Rebuilding from them and comparing bytes shows
    /// that the payload is exactly what the constructor would write.
    /// </summary>
    internal static EventEconomyMutation ReadIntent(EconomyCatalog catalog, byte[] payload,
        string hash, string operation, string account, long actor, string command,
        string fingerprint, string source, long effective, byte[] outcome)
    {
        using var document = JsonDocument.Parse(payload);
        var root = document.RootElement;
        int version = root.GetProperty("Version").GetInt32();
        // A catalog denominations change makes every payload written under the old version
        // unreadable.
        if (version is < 1 or > 2 || root.GetProperty("CatalogVersion").GetString()
            != catalog.DenominationsVersion)
            throw new InvalidDataException("Unsupported event intent/catalog version.");
        var mutation = new EventEconomyMutation(catalog, operation, account, actor, command, source,
            effective,
            JsonSerializer.Deserialize<EconomyQuantity[]>(root.GetProperty("Costs"))!,
            JsonSerializer.Deserialize<EconomyQuantity[]>(root.GetProperty("Goods"))!,
            JsonSerializer.Deserialize<EventEconomyOwnerDelta[]>(root.GetProperty("OwnerDeltas"))!,
            outcome,
            JsonSerializer.Deserialize<EconomyReason>(root.GetProperty("SourceReason"))!,
            JsonSerializer.Deserialize<EconomyReason>(root.GetProperty("SinkReason"))!,
            JsonSerializer.Deserialize<EconomyReason>(root.GetProperty("TransferReason"))!,
            root.GetProperty("ChildPlanHash").GetString(), version);
        // The constructor allows a null plan hash, but a stored receipt must already be bound
        // through BindPlan.
        if (mutation.ChildPlanHash is null) throw new InvalidDataException("Event receipt has no detached plan fingerprint.");
        // The byte check catches payloads that parse to the same values but differ in whitespace
        // or property order.
        if (mutation.RequestFingerprint != fingerprint || mutation.IntentHash != hash ||
            !mutation.IntentPayload.AsSpan().SequenceEqual(payload))
            throw new InvalidDataException("Event receipt differs from canonical frozen intent.");
        return mutation;
    }

    internal static void ValidateRevisions(string beforeJson, string afterJson, long actor)
    {
        using var before = JsonDocument.Parse(beforeJson); using var after = JsonDocument.Parse(afterJson);
        var beforeRoles = Roles(before.RootElement); var afterRoles = Roles(after.RootElement);
        // A duplicate RoleId makes ToDictionary throw ArgumentException rather than
        // InvalidDataException.
        var beforePins = before.RootElement.GetProperty("Pins").EnumerateArray()
            .ToDictionary(v => v.GetProperty("RoleId").GetInt64(), v => v.GetProperty("Epoch").GetInt64());
        var afterPins = after.RootElement.GetProperty("Pins").EnumerateArray()
            .ToDictionary(v => v.GetProperty("RoleId").GetInt64(), v => v.GetProperty("Epoch").GetInt64());
        // Passing actor 0 skips the presence check. Otherwise the pin sets must match exactly with
        // positive keys and epochs; a role pinned at epoch 3 before must still be at 3 after.
        if ((actor > 0 && !beforePins.ContainsKey(actor)) || beforePins.Count != afterPins.Count || beforePins.Any(p => p.Key <= 0 || p.Value <= 0 || !afterPins.TryGetValue(p.Key, out long e) || e != p.Value)) throw new InvalidDataException("Invalid event lifecycle pin evidence.");
        // Roles are keyed by role id and part, and each epoch must stay fixed. A revision of 4 may
        // become 4 or 5; 3 or 6 is rejected.
        if (afterRoles.Count != beforeRoles.Count || beforeRoles.Any(p => p.Key.RoleId <= 0 || string.IsNullOrWhiteSpace(p.Key.Part) || p.Value.Epoch <= 0 || p.Value.Revision < 0 || !afterRoles.TryGetValue(p.Key, out var a) || a.Epoch != p.Value.Epoch || a.Revision < p.Value.Revision || a.Revision > p.Value.Revision + 1)) throw new InvalidDataException("Invalid event role revision evidence.");
        var b = JsonSerializer.Deserialize<OwnerRevisionValue[]>(before.RootElement.GetProperty("Entities"))!.ToDictionary(v => v.Key);
        var a2 = JsonSerializer.Deserialize<OwnerRevisionValue[]>(after.RootElement.GetProperty("Entities"))!.ToDictionary(v => v.Key);
        // An entity may appear (Exists false to true) but may not disappear, and its revision
        // follows the same zero-or-one step rule as roles.
        if (a2.Count != b.Count || b.Any(p => p.Value.Revision < 0 || !a2.TryGetValue(p.Key, out var a) || (p.Value.Exists && !a.Exists) || a.Revision < p.Value.Revision || a.Revision > p.Value.Revision + 1)) throw new InvalidDataException("Invalid event entity revision evidence.");
    }

    /// <summary>
    /// A null Part slips past the null-forgiving operator here but fails the whitespace check in
    /// ValidateRevisions.
    /// </summary>
    internal static Dictionary<(long RoleId, string Part), (long Epoch, long Revision)> Roles(JsonElement root) => root.GetProperty("Roles").EnumerateArray().ToDictionary(v => (RoleId: v.GetProperty("RoleId").GetInt64(), Part: v.GetProperty("Part").GetString()!), v => (Epoch: v.GetProperty("Epoch").GetInt64(), Revision: v.GetProperty("Revision").GetInt64()));
}

/// <summary>
/// Delta is a signed long with no sign constraint, unlike the positive quantities of costs and
/// goods.
/// </summary>
public readonly record struct EventEconomyOwnerDelta(EconomyOwner Owner, EconomyAsset Asset, long Delta);
