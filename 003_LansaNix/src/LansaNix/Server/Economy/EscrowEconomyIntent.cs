/*
 * Builds the record of one escrow economy operation: the command kind and actor, item and currency
 * legs entering or leaving, mail attachment realizations and hashed evidence. Builder methods
 * return the same instance so calls can be chained, and they throw once the intent is frozen.
 * BindCopy freezes the original and returns a frozen copy, optionally with deferred legs appended.
 * Only a frozen intent accepts BindChildRoleWrites, and that call must come before Payload, Hash
 * or ChildRoleWrites are read, because each of those throws while the child writes are unbound.
 */
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace LansaNix.Server.Economy;

public sealed class EscrowEconomyIntent
{
    private readonly List<EscrowExternalChange> changes = [];
    private readonly List<EscrowMailRealization> realizations = [];
    private readonly List<EscrowEvidence> evidence = [];
    /// <summary>
    /// Stays null until BindChildRoleWrites succeeds, and once set it is never replaced.
    /// </summary>
    private EscrowRolePart[][]? childRoleWrites;
    /// <summary>
    /// Set by BindCopy on both the original and the copy, after which Source, Sink,
    /// RealizeMailAttachment and Evidence all throw.
    /// </summary>
    private bool frozen;

    /// <summary>
    /// The operation id is a new Guid in "N" format, which gives 32 hex digits with no hyphens.
    /// </summary>
    public EscrowEconomyIntent(
        string commandKind,
        string actorAccount = "",
        long actorRoleId = 0,
        string? sourceKey = null,
        long effectiveUtcMs = 0,
        EconomyReason transferReason = EconomyReason.TradeEscrow)
        : this(Guid.NewGuid().ToString("N"), commandKind, actorAccount, actorRoleId, sourceKey,
            effectiveUtcMs, transferReason)
    {
    }
    /// <summary>
    /// A role id of 0 means no role, and any positive role id needs a non-blank account; the reason
    /// must be catalogued for transfer legs.
    /// </summary>
    private EscrowEconomyIntent(
        string operationId,
        string commandKind,
        string actorAccount,
        long actorRoleId,
        string? sourceKey,
        long effectiveUtcMs,
        EconomyReason transferReason)
    {
        if (string.IsNullOrWhiteSpace(commandKind) || commandKind.Length > 128 || !IsKind(commandKind))
            throw new ArgumentException("E03 command kind is required and bounded.", nameof(commandKind));
        if (actorAccount.Length > 512 || actorRoleId < 0 ||
            (actorRoleId > 0 && string.IsNullOrWhiteSpace(actorAccount)))
            throw new ArgumentException("Invalid E03 actor identity.", nameof(actorAccount));
        if (!EconomyReasonCatalog.Allows(transferReason, EconomyLegKind.Transfer))
            throw new ArgumentOutOfRangeException(nameof(transferReason));
        OperationId = operationId;
        CommandKind = commandKind;
        ActorAccount = actorAccount;
        ActorRoleId = actorRoleId;
        // With a generated id, the default key is "e03/" plus 32 hex digits, 36 characters, which
        // is well inside the 512 limit.
        SourceKey = sourceKey ?? "e03/" + operationId;
        if (SourceKey.Length is < 1 or > 512)
            throw new ArgumentException("Invalid E03 source key.", nameof(sourceKey));
        // Zero or negative times are replaced by the current UTC time in Unix milliseconds.
        EffectiveUtcMs = effectiveUtcMs > 0 ? effectiveUtcMs :
            DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        TransferReason = transferReason;
    }

    public string OperationId { get; }
    public string CommandKind { get; }
    public string ActorAccount { get; }
    public long ActorRoleId { get; }
    public string SourceKey { get; }
    public long EffectiveUtcMs { get; }
    public EconomyReason TransferReason { get; }

    /// <summary>Symmetric inventory reasons—source perspective (value entered from outside).</summary>
    public EscrowEconomyIntent Source(EconomyAsset asset, long quantity,
        EconomyReason reason,
        EconomyCompartment? compartment = null, EconomyOwner? owner = null) =>
        Add(asset, quantity, reason,
            EconomyLegKind.Source, compartment, owner);

    /// <summary>Sink perspective—value exits the offline-authority universe.</summary>
    public EscrowEconomyIntent Sink(EconomyAsset asset, long quantity,
        EconomyReason reason,
        EconomyCompartment? compartment = null, EconomyOwner? owner = null) =>
        Add(asset, quantity, reason,
            EconomyLegKind.Sink, compartment, owner);

    /// <summary>
    /// Only item assets qualify. The letter id may not contain '/' because it is embedded in the
    /// slash-separated SourceLocation path, and there are at most 8192 realizations.
    /// </summary>
    public EscrowEconomyIntent RealizeMailAttachment(EconomyAsset asset, long quantity,
        long roleId, string letterId, int attachmentIndex, int bind)
    {
        if (frozen) throw new InvalidOperationException("E03 intent is already bound.");
        if (asset.Kind != EconomyAssetKind.Item || asset.Id <= 0 || quantity <= 0 ||
            roleId <= 0 || string.IsNullOrWhiteSpace(letterId) || letterId.Length > 128 ||
            letterId.Contains('/') || attachmentIndex < 0 || bind < 0 || realizations.Count >= 8192)
            throw new ArgumentException("Invalid E03 mail attachment realization.");
        var realization = new EscrowMailRealization(asset, quantity, roleId,
            letterId, attachmentIndex, bind);
        // Duplicates are found by location alone, so the same role, letter and attachment index
        // are rejected even when the asset or quantity differ.
        if (realizations.Any(x => x.SourceLocation == realization.SourceLocation))
            throw new ArgumentException("Duplicate E03 mail attachment realization.");
        realizations.Add(realization);
        return this;
    }

    /// <summary>
    /// Used by Source and Sink, and by BindCopy for deferred legs, so every leg passes the same
    /// checks and the same 8192 cap.
    /// </summary>
    private EscrowEconomyIntent Add(
        EconomyAsset asset,
        long quantity,
        EconomyReason reason,
        EconomyLegKind kind,
        EconomyCompartment? compartment,
        EconomyOwner? owner)
    {
        if (frozen) throw new InvalidOperationException("E03 intent is already bound.");
        // Only items and currencies may cross; the reason must be catalogued for
        // this leg kind, and the list is capped at 8192 entries.
        if (asset.Id <= 0 || asset.Kind is not (EconomyAssetKind.Item or
                EconomyAssetKind.Currency) ||
            quantity <= 0 || !EconomyReasonCatalog.Allows(reason, kind) || changes.Count >= 8192)
            throw new ArgumentException("E03 external change must have an exact positive amount and catalogued reason.");

        changes.Add(new EscrowExternalChange(kind, asset, quantity, reason, compartment, owner));
        return this;
    }

    /// <summary>
    /// The value is serialized with its runtime type, and only the SHA-256 hex and the byte length
    /// are always kept. For example, a 20,000-byte serialization keeps its hash and length but no
    /// text, because text is stored only up to 16 KiB. The limits are 16 MiB per value and 256
    /// entries.
    /// </summary>
    public EscrowEconomyIntent Evidence(object value)
    {
        if (frozen) throw new InvalidOperationException("E03 intent is already bound.");
        ArgumentNullException.ThrowIfNull(value);
        var bytes = JsonSerializer.SerializeToUtf8Bytes(value, value.GetType());
        if (bytes.Length > 16 * 1024 * 1024 || evidence.Count >= 256)
            throw new ArgumentException("E03 evidence is unbounded.", nameof(value));
        evidence.Add(new EscrowEvidence(Convert.ToHexString(SHA256.HashData(bytes)), bytes.Length,
            bytes.Length <= 16 * 1024 ? Encoding.UTF8.GetString(bytes) : null));
        return this;
    }

    internal IReadOnlyList<EscrowExternalChange> Changes => changes;
    internal IReadOnlyList<EscrowMailRealization> Realizations => realizations;
    internal EscrowRolePart[][] ChildRoleWrites => childRoleWrites ??
        throw new InvalidOperationException("E03 child writes are not bound.");

    /// <summary>
    /// The original is frozen first, so it stays frozen even if a deferred leg then fails
    /// validation and the copy is discarded.
    /// </summary>
    internal EscrowEconomyIntent BindCopy(
        IEnumerable<EscrowExternalChange>? deferred = null)
    {
        frozen = true;
        var copy = new EscrowEconomyIntent(OperationId, CommandKind, ActorAccount,
            ActorRoleId, SourceKey, EffectiveUtcMs, TransferReason);
        copy.changes.AddRange(changes);
        copy.realizations.AddRange(realizations);
        copy.evidence.AddRange(evidence);
        // Deferred legs are added through Add while the copy is still unfrozen, which is why
        // copy.frozen is set only afterwards.
        if (deferred is not null)
            foreach (var change in deferred)
                copy.Add(change.Asset, change.Quantity, change.Reason, change.Kind,
                    change.Compartment, change.Owner);
        copy.frozen = true;
        return copy;
    }

    /// <summary>
    /// Each child's parts are deduplicated and then sorted by role id and then ordinally by part,
    /// so (5,"b"),(2,"a"),(5,"b") becomes (2,"a"),(5,"b"). Child order itself is kept. There must
    /// be 1 to 16384 children, each with positive role ids and non-blank parts.
    /// </summary>
    internal void BindChildRoleWrites(
        IEnumerable<IEnumerable<EscrowRolePart>> children)
    {
        // Any frozen intent passes this check, whether it is the original after BindCopy or the
        // copy.
        if (!frozen) throw new InvalidOperationException("E03 child writes require a copied intent.");
        var resolved = children.Select(parts => parts.Distinct()
            .OrderBy(x => x.RoleId).ThenBy(x => x.Part, StringComparer.Ordinal).ToArray()).ToArray();
        if (resolved.Length is < 1 or > 16384 ||
            resolved.SelectMany(x => x).Any(x => x.RoleId <= 0 || string.IsNullOrWhiteSpace(x.Part)))
            throw new InvalidOperationException("Invalid E03 child role-write declaration.");
        // A repeated binding is accepted only when every child matches the stored one element by
        // element after normalization, and in that case it changes nothing.
        if (childRoleWrites is not null)
        {
            if (childRoleWrites.Length != resolved.Length ||
                childRoleWrites.Where((parts, index) =>
                    !parts.SequenceEqual(resolved[index])).Any())
                throw new InvalidOperationException("E03 child role-write declaration changed after binding.");
            return;
        }
        childRoleWrites = resolved;
    }

    /// <summary>
    /// The result is recomputed on every read from the current state. The private lists serialize
    /// under their field names, changes, realizations and evidence.
    /// </summary>
    internal byte[] Payload => Encoding.UTF8.GetBytes(JsonSerializer.Serialize(
        new
        {
            OperationId, CommandKind, ActorAccount, ActorRoleId, SourceKey,
            EffectiveUtcMs, TransferReason,
            changes, realizations, evidence,
            ChildRoleWrites = childRoleWrites ?? throw new InvalidOperationException("E03 child writes are not bound.")
        }));
    /// <summary>
    /// Uppercase hex SHA-256 of a freshly built Payload, so it throws while child writes are
    /// unbound.
    /// </summary>
    internal string Hash => Convert.ToHexString(SHA256.HashData(Payload));

    /// <summary>A subsystem may use the kernel only when its command kind is on this explicit list;
    /// no value crosses the escrow unless its kind can be added here.</summary>
    internal static bool IsKind(string kind) =>
        kind.StartsWith("market/", StringComparison.Ordinal) ||
        kind.StartsWith("auction/", StringComparison.Ordinal) ||
        kind.StartsWith("mail/", StringComparison.Ordinal) ||
        kind.StartsWith("guild-market/", StringComparison.Ordinal) ||
        kind.StartsWith("activity/adventure/", StringComparison.Ordinal) ||
        kind.StartsWith("e03/", StringComparison.Ordinal) ||
        kind is "activity/fragment-transfer" or "activity/eve-settlement" or "activity/eve-reconcile" or
            "activity/treasure-map-use" or "activity/treasure-expire" or "activity/pass-gift";
}

/// <summary>
/// One source or sink leg, as stored in the intent after validation.
/// </summary>
internal readonly record struct EscrowExternalChange(EconomyLegKind Kind,
    EconomyAsset Asset, long Quantity, EconomyReason Reason,
    EconomyCompartment? Compartment, EconomyOwner? Owner);
/// <summary>
/// Record equality on role id and part is what Distinct in BindChildRoleWrites relies on.
/// </summary>
internal readonly record struct EscrowRolePart(long RoleId, string Part);

internal readonly record struct EscrowMailRealization(EconomyAsset Asset, long Quantity,
    long RoleId, string LetterId, int AttachmentIndex, int Bind)
{
    /// <summary>
    /// For role 42, letter "L1" and index 0, the path is "role/42/mailbox/L1/attachment-0", owned
    /// by role "42" in the Mail compartment.
    /// </summary>
    internal EconomyLocation SourceLocation => new(
        new EconomyOwner(EconomyOwnerKind.Role, RoleId.ToString(System.Globalization.CultureInfo.InvariantCulture)),
        EconomyCompartment.Mail, $"role/{RoleId.ToString(System.Globalization.CultureInfo.InvariantCulture)}/mailbox/{LetterId}/attachment-{AttachmentIndex}", "");
    /// <summary>
    /// The hashed string is fixed except for Bind, so realizations with the same bind value share a
    /// fingerprint whatever their asset or quantity.
    /// </summary>
    internal string AbstractFingerprint => Convert.ToHexString(SHA256.HashData(
        Encoding.UTF8.GetBytes($"Attrs={{}}|StringAttrs={{}}|Enchantments={{}}|BindType={Bind}|BindExpire=0|IsLocked=0")));
}
