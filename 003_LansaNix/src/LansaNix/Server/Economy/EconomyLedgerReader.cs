/*
 * Checks escrow intents and their posted ledger legs for consistency. ValidateEscrowIntentPayload
 * authenticates a hashed JSON intent against receipt fields and returns the transfer reason,
 * external source/sink authorizations, mail attachment realizations and per-child role-part write
 * declarations. ValidateEscrowRevisions checks that role part counters in before/after role JSON
 * advanced exactly where a child receipt reported a mutation. MatchEscrowExternal assigns external
 * authorizations to posted legs per (kind, asset, reason) with a max-flow check, and
 * MatchEscrowRealizations checks each mail realization against paired transfer and metadata legs.
 * The validators fail by throwing InvalidDataException; the matchers fail by returning false.
 */
using Microsoft.Data.Sqlite;
using System.Globalization;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LansaNix.Server.Economy;

public static partial class EconomyLedgerReader
{
    /// <summary>
    /// Returns true only when every posted leg sits in a compartment its reason permits and, for
    /// each (kind, asset, reason) family, the authorized quantities can be assigned exactly to the
    /// posted legs' locations. An authorization with a null owner or compartment matches any target
    /// in that field, so comparing totals is not enough; a max-flow check decides whether the
    /// authorizations can cover every target.
    /// </summary>
    private static bool MatchEscrowExternal(
        IReadOnlyList<EscrowExternalChange> authorizations, IReadOnlyList<EconomyLeg> posted)
    {
        // The location check runs first, so a misplaced leg fails even when its quantities
        // balance.
        if (
            posted.Any(x => !EscrowReasonLocation(x))
        )
            return false;
        // Families are drawn from both sides, so a nonzero quantity on one side with nothing on
        // the other makes the totals below differ.
        foreach (var family in authorizations
                     .Select(
                         x => (x.Kind, x.Asset, x.Reason))
                     .Concat(
                         posted.Select(
                             x => (x.Kind, x.Asset, x.Reason)))
                     .Distinct())
        {
            // Authorized quantity per (owner, compartment) pair: Item1 is the owner, Item2 the
            // compartment and Item3 the sum. The sum is checked, so it throws OverflowException
            // rather than wrapping.
            var supply = authorizations
                .Where(x => x.Kind == family.Kind &&
                            x.Asset == family.Asset &&
                            x.Reason == family.Reason)
                .GroupBy(x => (x.Owner, x.Compartment))
                .Select(x => (x.Key.Owner,
                    x.Key.Compartment,
                    x.Aggregate(0L, (sum, value) =>
                        checked(sum + value.Quantity))))
                .ToArray();
            // Posted movement per location uses absolute deltas, so debits and credits both count
            // as volume that must be covered.
            var targets = posted
                .Where(x => x.Kind == family.Kind &&
                            x.Asset == family.Asset &&
                            x.Reason == family.Reason)
                .GroupBy(x =>
                    (x.Location.Owner, x.Location.Compartment))
                .Select(x => (x.Key.Owner,
                    x.Key.Compartment,
                    x.Aggregate(0L, (sum, value) =>
                        checked(sum + Math.Abs(value.Delta)))))
                .ToArray();
            long left = supply.Aggregate(0L,
                (sum, x) => checked(sum + x.Item3));
            long right = targets.Aggregate(0L,
                (sum, x) => checked(sum + x.Item3));
            // Equal totals are necessary but not sufficient. For example, an authorization for
            // owner A of 5 against a posted owner B leg of 5 balances here, but it gets no edge in
            // the network and so fails the flow check.
            if (left != right)
                return false;
            // Node layout: 0 is the source, supply nodes are 1..S, target nodes are sup..sup+T-1,
            // and tgt = 1+S+T is the sink, so the network has tgt+1 nodes. With S=1 and T=2 this
            // gives source 0, supply 1, targets 2 and 3, and sink 4.
            const int source = 0;
            int zero = 1;
            int sup = zero + supply.Length;
            int tgt = sup + targets.Length;
            var flow = new EscrowAuthorizationFlow(tgt + 1);
            for (int index = 0; index < supply.Length; index++)
            {
                flow.Add(source, zero + index,
                    supply[index].Item3);
                // A supply links to a target only when each of its non-null fields equals the
                // target's. The edge capacity is capped at the smaller of the two sums, since no
                // edge can carry more than either end.
                for (int target = 0; target < targets.Length; target++)
                {
                    if (supply[index].Item1 != null &&
                        supply[index].Item1 != targets[target].Item1)
                        continue;
                    if (supply[index].Item2 != null &&
                        supply[index].Item2 !=
                        targets[target].Item2)
                        continue;
                    flow.Add(zero + index, sup + target,
                        Math.Min(supply[index].Item3,
                            targets[target].Item3));
                }
            }
            for (int target = 0; target < targets.Length; target++)
                flow.Add(sup + target, tgt,
                    targets[target].Item3);
            // A max flow equal to the total means every authorized unit lands on a compatible
            // target and, because the totals match, every target is fully covered. Example:
            // authorization (A, null) of 5 against A/Inventory delta -3 and A/Mail +2 gives edges
            // of 3 and 2, a flow of 5, and a match.
            if (flow.MaxFlow(source, tgt) != left)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Mail expiry, arrival and send legs must be in Mail or LegacyMail, and guild market cap
    /// discards must be in GuildMarket or Recovery. Any other reason is accepted in any
    /// compartment.
    /// </summary>
    private static bool EscrowReasonLocation(EconomyLeg leg) =>
        leg.Reason switch
        {
            EconomyReason.MailExpiry =>
                leg.Location.Compartment is EconomyCompartment
                    .Mail or EconomyCompartment.LegacyMail,
            EconomyReason.GuildMarketCapDiscard =>
                leg.Location.Compartment ==
                EconomyCompartment.GuildMarket ||
                leg.Location.Compartment ==
                EconomyCompartment.Recovery,
            EconomyReason.MailArrival or EconomyReason.MailSend =>
                leg.Location.Compartment is EconomyCompartment
                    .Mail or EconomyCompartment.LegacyMail,
            _ => true
        };

    /// <summary>
    /// For each realization, the transfer debits of its asset at its source location must total its
    /// quantity. Each debit must pair with exactly one same-edge credit into the same owner's
    /// Inventory, with the fingerprint carried across unchanged. An empty realization list returns
    /// true.
    /// </summary>
    private static bool MatchEscrowRealizations(
        IReadOnlyList<EscrowMailRealization> realizations,
        IReadOnlyList<EconomyLeg> ledger)
    {
        foreach (var realization in realizations)
        {
            var fingerprint = realization.AbstractFingerprint;
            var debits = ledger.Where(x =>
                x.Kind == EconomyLegKind.Transfer &&
                x.Delta < 0 &&
                x.Asset == realization.Asset &&
                x.Location == realization.SourceLocation).ToArray();
            // The sum is a BigInteger so that many large debits cannot overflow before the
            // comparison. With no debits the sum is 0, so any positive quantity fails.
            if (debits.Aggregate(BigInteger.Zero,
                    (sum, x) => sum - x.Delta) !=
                realization.Quantity ||
                debits.Any(x =>
                    x.BeforeFingerprint != fingerprint))
                return false;
            foreach (var debit in debits)
            {
                // Credits are paired with their debit by EdgeNumber alone; amount, asset, owner
                // and compartment are checked afterwards on the single match.
                var credits = ledger.Where(x =>
                    x.Kind == EconomyLegKind.Transfer &&
                    x.Delta > 0 &&
                    x.EdgeNumber == debit.EdgeNumber).ToArray();
                if (credits.Length != 1)
                    return false;
                var credit = credits[0];
                if (credit.Delta != -debit.Delta ||
                    credit.Asset != realization.Asset ||
                    credit.Location.Owner !=
                    realization.SourceLocation.Owner ||
                    credit.Location.Compartment !=
                    EconomyCompartment.Inventory ||
                    credit.AfterFingerprint != fingerprint)
                    return false;
                // Metadata legs are those for the asset at the credited inventory location. None
                // is fine, and two or more fail; a single one must start at the realization's
                // fingerprint, end at a different fingerprint and carry a zero delta.
                var metadata = ledger.Where(x =>
                    x.Kind == EconomyLegKind.Metadata &&
                    x.Asset == realization.Asset &&
                    x.Location == credit.Location).ToArray();
                if (metadata.Length > 1 ||
                    (metadata.Length == 1 &&
                     (metadata[0].BeforeFingerprint !=
                          fingerprint ||
                      metadata[0].AfterFingerprint ==
                          fingerprint ||
                      metadata[0].Delta != 0)))
                    return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Builds a window with no legs, receipts or source claims. It carries the caller's issues, the
    /// catalog version, a fixed reader tag and EconomySnapshotReader.UncoveredFamilies.
    /// </summary>
    private static EconomyLedgerWindow Empty(string realmId,
        EconomyCatalog catalog, long from, long through,
        IReadOnlyList<EconomyIssue> issues) => new(
            realmId, catalog.Version, "e03-e05e-reader-1", from,
            through, false,
            Array.Empty<EconomyLeg>(),
            Array.Empty<EconomyReceipt>(),
            Array.Empty<EconomySourceClaim>(), issues,
            EconomySnapshotReader.UncoveredFamilies);

    /// <summary>
    /// Maps a family name and command to a pair of reasons, and every family arm puts a cost reason
    /// first. Commands recognized by CharacterFamilyEconomy take precedence over the family name.
    /// Only the pet and totem arms vary the second reason by command, valhalla uses the same reason
    /// twice, and an unrecognized family throws.
    /// </summary>
    private static (EconomyReason, EconomyReason) FamilyReasons(
        string family, string command) =>
        CharacterFamilyEconomy.IsKind(command)
            ? CharacterFamilyEconomy.Reasons(command)
            : family switch
            {
                "pet" => (EconomyReason.PetCost,
                    command == "cd13b/pet-rebirth"
                        ? EconomyReason.PetRebirthRecovery
                        : EconomyReason.PetGoods),
                "mount" => (EconomyReason.MountCost,
                    EconomyReason.MountGoods),
                "wardrobe" => (EconomyReason.WardrobeCost,
                    EconomyReason.WardrobeGoods),
                "totem" => (EconomyReason.TotemCost,
                    command == "cd13b/totem-upgrade"
                        ? EconomyReason.TotemPeelRecovery
                        : EconomyReason.TotemPeelReward),
                "emblem" => (EconomyReason.EmblemCost,
                    EconomyReason.EmblemGoods),
                "genre" => (EconomyReason.GenreCost,
                    EconomyReason.GenreGoods),
                "valhalla" => (EconomyReason.ValhallaCost,
                    EconomyReason.ValhallaCost),
                "paragon" => (EconomyReason.ParagonCost,
                    EconomyReason.ParagonGoods),
                _ => throw new InvalidDataException(
                    "Unknown family reason namespace.")
            };

    /// <summary>
    /// Checks role revision counters between before and after role JSON objects keyed by role id. A
    /// part must advance by exactly one if any child declaring it reported a mutation; otherwise it
    /// must stay equal.
    /// </summary>
    private static void ValidateEscrowRevisions(
        string beforeJson, string afterJson,
        EscrowRolePart[][] childRoleWrites, object[] childReceipts)
    {
        // Children and receipts correspond by index, which the mutated set below relies on.
        if (childRoleWrites.Length != childReceipts.Length)
            throw new InvalidDataException(
                "E03 child write declarations differ from typed receipt count.");
        // Declared parts are grouped by role id written in invariant-culture text, matching the
        // JSON property names. Distinct collapses a part declared by several children into one
        // entry.
        var declared = childRoleWrites
            .SelectMany(x => x)
            .Distinct()
            .GroupBy(x => x.RoleId)
            .ToDictionary(
                group => group.Key.ToString(
                    System.Globalization.CultureInfo.InvariantCulture),
                group => group.Select(x => x.Part)
                    .ToHashSet(StringComparer.Ordinal),
                StringComparer.Ordinal);
        // A child counts as mutating unless its receipt is boxed false, int 0 or long 0. Any other
        // value, including true or another numeric type, marks all its parts as mutated. Example:
        // child 0 declares (7, "bag") with receipt true and child 1 declares (7, "gold") with
        // receipt 0, so only bag must advance.
        var mutated = childRoleWrites
            .SelectMany((parts, index) =>
                childReceipts[index] is false or 0 or 0L
                    ? Array.Empty<EscrowRolePart>() : parts)
            .ToHashSet();
        using var before = JsonDocument.Parse(beforeJson);
        using var after = JsonDocument.Parse(afterJson);
        var oldByRole = before.RootElement.EnumerateObject().ToDictionary(
            x => x.Name, x => x.Value);
        var newByRole = after.RootElement.EnumerateObject().ToDictionary(
            x => x.Name, x => x.Value);
        // Both vectors must hold exactly the declared number of roles; together with the per-role
        // lookups below, this rules out extra or missing roles.
        if (oldByRole.Count != declared.Count ||
            newByRole.Count != declared.Count)
            throw new InvalidDataException("E03 role vector count differs from declared child writes.");
        foreach (var (roleKey, parts) in declared)
        {
            // Each role must keep the same id and the same positive epoch across both vectors and
            // be undeleted in both. Its stored roleId must also print exactly as its key.
            if (!oldByRole.TryGetValue(roleKey, out var old) ||
                !newByRole.TryGetValue(roleKey, out var next) ||
                old.GetProperty("roleId").GetInt64().ToString(
                    System.Globalization.CultureInfo.InvariantCulture) !=
                roleKey ||
                old.GetProperty("roleId").GetInt64() !=
                next.GetProperty("roleId").GetInt64() ||
                old.GetProperty("epoch").GetInt64() <= 0 ||
                old.GetProperty("epoch").GetInt64() !=
                next.GetProperty("epoch").GetInt64() ||
                old.GetProperty("deleted").GetBoolean() ||
                next.GetProperty("deleted").GetBoolean())
                throw new InvalidDataException("Invalid E03 role vector identity.");
            var oldParts = old.GetProperty("parts").EnumerateObject()
                .ToDictionary(x => x.Name, x => x.Value.GetInt64(),
                    StringComparer.Ordinal);
            var newParts = next.GetProperty("parts").EnumerateObject()
                .ToDictionary(x => x.Name, x => x.Value.GetInt64(),
                    StringComparer.Ordinal);
            // Part names must equal the declared set on both sides. Old values must be
            // non-negative, and each new value must be old+1 if the part is mutated, else
            // unchanged. Continuing the example, bag 4 must become 5 while gold 9 stays 9; the
            // checked increment throws OverflowException at long.MaxValue.
            if (oldParts.Count != parts.Count ||
                newParts.Count != parts.Count ||
                !oldParts.Keys.ToHashSet(StringComparer.Ordinal)
                    .SetEquals(parts) ||
                !newParts.Keys.ToHashSet(StringComparer.Ordinal)
                    .SetEquals(parts) ||
                oldParts.Any(x =>
                     x.Value < 0 ||
                     !newParts.TryGetValue(x.Key,
                        out var advanced) ||
                     advanced != (mutated.Contains(
                        new EscrowRolePart(
                            old.GetProperty("roleId").GetInt64(),
                            x.Key))
                        ? checked(x.Value + 1)
                        : x.Value)))
                throw new InvalidDataException(
                    "E03 role revision advancement differs from typed child mutations.");
        }
    }

    /// <summary>
    /// Validates an intent payload against receipt fields and returns the decoded reason, external
    /// changes, realizations and child role writes; evidence is checked but not returned. Any
    /// violation throws InvalidDataException, and a missing property throws KeyNotFoundException
    /// from GetProperty.
    /// </summary>
    private static (EconomyReason, EscrowExternalChange[],
        EscrowMailRealization[],
        EscrowRolePart[][]) ValidateEscrowIntentPayload(
        byte[] payload, string hash, string operation, string account,
        long role, string command, string fingerprint, string source,
        long effective)
    {
        // The payload must be 1 byte to 1 MiB. Its SHA-256 as uppercase hex from
        // Convert.ToHexString must equal both hash and fingerprint under ordinal comparison, so a
        // lowercase hash never matches.
        if (payload.Length < 1 || payload.Length > 1_048_576 ||
            Convert.ToHexString(SHA256.HashData(payload)) != hash ||
            fingerprint != hash) throw new InvalidDataException(
                "Invalid E03 intent hash or length.");
        using var document = JsonDocument.Parse(payload);
        var root = document.RootElement;
        // Every identity field must equal the receipt's value. Role 0 allows a blank account, a
        // positive role needs a non-blank one, and negative roles fail.
        if (root.GetProperty("OperationId").GetString() != operation ||
            root.GetProperty("CommandKind").GetString() != command ||
            root.GetProperty("ActorAccount").GetString() != account ||
            root.GetProperty("ActorRoleId").GetInt64() != role ||
            root.GetProperty("SourceKey").GetString() != source ||
            root.GetProperty("EffectiveUtcMs").GetInt64() != effective ||
            role < 0 || role > 0 && string.IsNullOrWhiteSpace(account))
            throw new InvalidDataException(
                "E03 intent identity differs from receipt.");
        // The cast accepts any integer; only the catalog check rejects reasons not allowed for
        // transfers.
        var reason = (EconomyReason)root.GetProperty(
            "TransferReason").GetInt32();
        if (!EconomyReasonCatalog.Allows(reason,
            EconomyLegKind.Transfer))
            throw new InvalidDataException(
                "Unknown E03 transfer reason.");
        var changes = JsonSerializer.Deserialize<EscrowExternalChange[]>(
            root.GetProperty("Changes"));
        // A JSON null deserializes to null and fails here. Each change must be a Source or Sink
        // with a positive quantity and asset id and a reason allowed for that kind.
        if (changes == null || changes.Length > 8192 ||
            changes.Any(x => x.Quantity <= 0 ||
                             x.Asset.Id <= 0 ||
                             x.Kind is not EconomyLegKind.Source and
                                not EconomyLegKind.Sink ||
                             !EconomyReasonCatalog.Allows(x.Reason,
                                x.Kind)))
            throw new InvalidDataException(
                "Invalid E03 external authorization.");
        var realizations =
            JsonSerializer.Deserialize<EscrowMailRealization[]>(
                root.GetProperty("Realizations"));
        // Source locations must be distinct because MatchEscrowRealizations gathers debits per
        // source location; two realizations sharing a location would each see the combined debits.
        if (realizations == null || realizations.Length > 8192 ||
            realizations.Any(x =>
                x.Asset.Kind != EconomyAssetKind.Item ||
                x.Asset.Id <= 0 ||
                x.Quantity <= 0 || x.RoleId <= 0 ||
                string.IsNullOrWhiteSpace(x.LetterId) ||
                x.LetterId.Length > 128 ||
                x.LetterId.Contains('/') || x.AttachmentIndex < 0 ||
                x.Bind < 0) ||
            realizations.Select(x => x.SourceLocation)
                  .Distinct().Count() != realizations.Length)
            throw new InvalidDataException(
                "Invalid E03 mail attachment realization.");
        var evidence = JsonSerializer.Deserialize<EscrowEvidence[]>(
            root.GetProperty("Evidence"));
        // Evidence hashes must be 64 characters long. Inline JSON, when present, must match the
        // declared UTF-8 byte count and the uppercase SHA-256, while entries without JSON are only
        // range-checked.
        if (evidence == null || evidence.Length > 256 ||
            evidence.Any(x => x.Hash.Length != 64 || x.Bytes < 0 ||
                              x.Bytes > 16_777_216 ||
                              x.Json is not null &&
                              (Encoding.UTF8.GetByteCount(x.Json) !=
                                  x.Bytes || Convert.ToHexString(
                                      SHA256.HashData(
                                          Encoding.UTF8.GetBytes(
                                              x.Json))) != x.Hash)))
            throw new InvalidDataException(
                "Invalid E03 resolved evidence.");
        var childRoleWrites = JsonSerializer.Deserialize<EscrowRolePart[][]>(
            root.GetProperty("ChildRoleWrites"));
        // At least one child list is required and none may be null; an empty inner list is allowed
        // and declares no writes.
        if (childRoleWrites == null ||
            childRoleWrites.Length is < 1 or > 16_384 ||
            childRoleWrites.Any(parts => parts == null))
            throw new InvalidDataException(
                "Invalid E03 child role-write declarations.");
        // Each child list must be strictly ascending by role id, then by ordinal part name, which
        // also forbids duplicates within a child. For example, (7,"a"),(7,"b"),(8,"a") passes but
        // (7,"b"),(7,"a") throws.
        foreach (var parts in childRoleWrites)
        {
            for (int index = 0; index < parts.Length; index++)
            {
                var part = parts[index];
                if (part.RoleId <= 0 ||
                    string.IsNullOrWhiteSpace(part.Part) ||
                    part.Part.Length > 128 ||
                    index > 0 &&
                    (parts[index - 1].RoleId > part.RoleId ||
                     (parts[index - 1].RoleId == part.RoleId &&
                      StringComparer.Ordinal.Compare(
                         parts[index - 1].Part, part.Part) >= 0)))
                    throw new InvalidDataException(
                        "Noncanonical E03 child role-write declaration.");
            }
        }
        return (reason, changes, realizations, childRoleWrites);
    }
}
