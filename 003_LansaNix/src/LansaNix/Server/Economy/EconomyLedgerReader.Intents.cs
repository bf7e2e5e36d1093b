/*
 * Re-checks committed economy receipts against the canonical intent payload stored with them, and
 * throws InvalidDataException on any mismatch. Both intent validators first bind the payload to
 * its SHA-256 hex hash and to the receipt's own columns. ValidateEnvelopeIntent then rebuilds the
 * envelope to prove the stored bytes are exactly what the effects serialize to, and resolves
 * auction-source escrow aliases to the lots created by typed children. ValidateIntentPayload
 * returns signed cost and goods amounts, which ValidateDungeonObligation compares with the frozen
 * obligation row and its single earned receipt. The schema helpers name the tables and columns
 * these reads rely on.
 */
using System.Collections.Concurrent;
using System.Text.Json;
using System.Globalization;
using System.IO.Compression;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Economy;

public static partial class EconomyLedgerReader
{
    /// <summary>
    /// Returns the envelope's declared effects, with auction-source escrow owners rewritten to
    /// concrete lot ids. typedChildren is indexed in parallel with the child intent's parts array,
    /// so element i must describe part i.
    /// </summary>
    private static IReadOnlyList<EconomyEffect> ValidateEnvelopeIntent(
        byte[] payload, string hash, string operation, string account, long role, string command, string fingerprint,
        string source, long effective, byte[] outcome, object?[] typedChildren)
    {
        // The limit is 2 MiB. Convert.ToHexString yields uppercase hex, so the stored hash must be
        // uppercase to match.
        if (payload.Length == 0 || payload.Length > 2 * 1024 * 1024 ||
            Convert.ToHexString(SHA256.HashData(payload)) != hash)
        {
            throw new InvalidDataException("E05d canonical intent payload/hash is altered.");
        }

        using var document = JsonDocument.Parse(payload);
        var root = document.RootElement;
        // Each identifying field in the JSON must equal the receipt column passed in. A missing
        // property makes GetProperty throw KeyNotFoundException rather than InvalidDataException.
        if (root.GetProperty("OperationId").GetString() != operation ||
            root.GetProperty("ActorAccount").GetString() != account ||
            root.GetProperty("ActorRoleId").GetInt64() != role ||
            root.GetProperty("CommandKind").GetString() != command ||
            root.GetProperty("RequestFingerprint").GetString() != fingerprint ||
            root.GetProperty("SourceKey").GetString() != source ||
            root.GetProperty("EffectiveUtcMs").GetInt64() != effective ||
            !IntentOutcomeMatches(root, outcome))
        {
            throw new InvalidDataException("E05d canonical intent differs from receipt fields.");
        }

        // A JSON null for Effects deserializes to null and is rejected, while an empty array
        // passes here.
        var declared = JsonSerializer.Deserialize<EconomyEffect[]>(
            root.GetProperty("Effects")) ?? throw new InvalidDataException("E05d semantic effects are absent.");
        // ChildIntent is base64. A null string becomes empty, decodes to zero bytes and fails the
        // length check, and the upper limit is 512 KiB.
        var child = Convert.FromBase64String(root.GetProperty("ChildIntent").GetString() ?? "");
        if (child.Length == 0 || child.Length > 512 * 1024)
            throw new InvalidDataException("E05d typed child intent is absent or oversized.");
        using (var childDoc = JsonDocument.Parse(child))
        {
            // Only structure is checked here: the format tag, an array of parts, and a part count
            // equal to typedChildren.Length, so that the index pairing below holds.
            if (childDoc.RootElement.GetProperty("format").GetString() != "e05d-typed-children-v1" ||
                childDoc.RootElement.GetProperty("parts").ValueKind != JsonValueKind.Array ||
                childDoc.RootElement.GetProperty("parts").GetArrayLength() != typedChildren.Length)
                throw new InvalidDataException("E05d typed child intent is malformed.");
        }

        // Rebuilding from the parsed fields and re-serializing is compared byte for byte. This
        // proves no extra, reordered or reformatted JSON hides in the stored payload.
        var envelope = new EconomyEnvelope(operation, account, role, command, fingerprint, source, effective,
            declared, outcome).BindChildIntent(child);
        // A root carrying an Outcome property is compared against the legacy payload layout,
        // otherwise against the current one.
        var rootIntent = root.TryGetProperty("Outcome", out _) ? envelope.LegacyIntent().Payload : envelope.IntentPayload;
        if (!rootIntent.AsSpan().SequenceEqual(payload))
            throw new InvalidDataException("E05d canonical semantic effects were altered.");

        // If no escrow owner id begins "auction-source:", there is no alias to resolve and the
        // declared effects are returned unchanged.
        if (!declared.Any(x => x.Owner.Kind == EconomyOwnerKind.Escrow &&
                               x.Owner.Id.StartsWith("auction-source:", StringComparison.Ordinal)))
            return declared;

        // The child is parsed again because the earlier document was disposed at the end of its
        // using block.
        using var childDocument = JsonDocument.Parse(child);
        var parts = childDocument.RootElement.GetProperty("parts");
        // claims collects each claim part's auctionSource value, and lots maps a lot's source key
        // to its created item id and entry.
        var claims = new HashSet<string>(StringComparer.Ordinal);
        var lots = new Dictionary<string, (long Id, long Entry)>(StringComparer.Ordinal);
        for (var i = 0; i < parts.GetArrayLength(); i++)
        {
            var part = parts[i];
            var label = part.GetProperty("label").GetString() ?? "";
            if (label == "auction/source-claim")
            {
                // A claim part needs the claim-plan type name and a typed child that is boolean
                // true. A repeated auctionSource makes Add return false and throws.
                if (part.GetProperty("type").GetString() !=
                    typeof(Accounts.Persistence.AuctionSourceClaimPlan).FullName ||
                    typedChildren[i] is not bool claimed || !claimed ||
                    !claims.Add(part.GetProperty("auctionSource").GetString() ?? ""))
                    throw new InvalidDataException("E05d auction source claim child is invalid.");
            }
            else if (label == "auction/item" && typedChildren[i] is Accounts.Persistence.AuctionItemWriteReceipt item)
            {
                // Item parts whose typed child is not an AuctionItemWriteReceipt are skipped.
                // Matched ones must be creations with a positive id.
                if (part.GetProperty("type").GetString() !=
                        typeof(Accounts.Persistence.AuctionItemWritePlan).FullName ||
                    !part.GetProperty("auctionCreatesNew").GetBoolean() || item.Id <= 0)
                    throw new InvalidDataException("E05d auction lot child is not a creation.");
                var sourceKey = part.GetProperty("auctionSource").GetString() ?? "";
                // The receipt's frozen State JSON must echo the same Id and SourceKey. TryAdd
                // rejects a second lot for the same source key, and the lot's Entry is kept for
                // the alias check.
                using var frozen = JsonDocument.Parse(item.State);
                if (sourceKey.Length == 0 ||
                    frozen.RootElement.GetProperty("Id").GetInt64() != item.Id ||
                    frozen.RootElement.GetProperty("SourceKey").GetString() != sourceKey ||
                    !lots.TryAdd(sourceKey, (item.Id, frozen.RootElement.GetProperty("Entry").GetInt64())))
                    throw new InvalidDataException("E05d auction lot receipt identity is invalid.");
            }
        }

        var effects = new List<EconomyEffect>();
        effects.AddRange(declared.Select(effect =>
        {
            // Non-alias effects pass through untouched, and Select keeps the declared order.
            if (effect.Owner.Kind != EconomyOwnerKind.Escrow ||
                !effect.Owner.Id.StartsWith("auction-source:", StringComparison.Ordinal))
                return effect;
            var sourceKey = effect.Owner.Id["auction-source:".Length..];
            // An alias is accepted only as a single item (delta 1) entering the AuctionLot
            // compartment as a Source leg. The claims set must contain this receipt's source,
            // AuctionSourceMatches must accept the pair, and a created lot must exist for the key
            // with an Entry equal to the effect's asset id.
            if (sourceKey.Length == 0 ||
                effect.Asset.Kind != EconomyAssetKind.Item ||
                effect.Compartment != EconomyCompartment.AuctionLot ||
                effect.Kind != EconomyLegKind.Source || effect.Delta != 1 ||
                !claims.Contains(source) || !AuctionSourceMatches(sourceKey, source) ||
                !lots.TryGetValue(sourceKey, out var item) || item.Entry != effect.Asset.Id)
                throw new InvalidDataException("E05d auction alias lacks its authenticated created lot.");
            // Example: owner "auction-source:k" with lot (Id 42, Entry 7) and asset id 7 becomes
            // owner "auction:42". Invariant culture keeps the id as plain digits.
            return effect with { Owner = new EconomyOwner(EconomyOwnerKind.Escrow,
                "auction:" + item.Id.ToString(CultureInfo.InvariantCulture)) };
        }));
        return effects;
    }

    /// <summary>
    /// Parses a non-envelope intent into signed amounts, with costs flagged true and goods false,
    /// plus optional reward evidence.
    /// </summary>
    private static ParsedIntent ValidateIntentPayload(byte[] payload, string hash, string operation,
        string account, long role, string command, string fingerprint, string source, long effective, byte[] outcome)
    {
        // Family and progression commands may be up to 1 MiB, and every other command up to 64
        // KiB.
        if (payload.Length == 0 || payload.Length > (EconomyMutation.IsFamilyKind(command) || EconomyMutation.IsProgressionKind(command) ? 1048576 : 65536) ||
            Convert.ToHexString(SHA256.HashData(payload)) != hash)
        {
            throw new InvalidDataException("Canonical intent payload/hash is missing or altered.");
        }

        using var document = JsonDocument.Parse(payload);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object ||
            root.GetProperty("OperationId").GetString() != operation ||
            root.GetProperty("ActorAccount").GetString() != account ||
            root.GetProperty("ActorRoleId").GetInt64() != role ||
            root.GetProperty("CommandKind").GetString() != command ||
            root.GetProperty("RequestFingerprint").GetString() != fingerprint ||
            root.GetProperty("SourceKey").GetString() != source ||
            root.GetProperty("EffectiveUtcMs").GetInt64() != effective ||
            !IntentOutcomeMatches(root, outcome))
        {
            throw new InvalidDataException("Canonical intent differs from committed receipt fields or outcome.");
        }
        // Progression commands must also carry a PlanFingerprint of exactly 64 uppercase hex
        // characters, so lowercase fails.
        if (EconomyMutation.IsProgressionKind(command) &&
            (!root.TryGetProperty("PlanFingerprint", out var plan) ||
             plan.GetString() is not { Length: 64 } digest ||
             digest.Any(c => c is not (>= '0' and <= '9' or >= 'A' and <= 'F'))))
        {
            throw new InvalidDataException("C/D 13c receipt lacks its frozen plan fingerprint.");
        }
        var costs = JsonSerializer.Deserialize<EconomyQuantity[]>(root.GetProperty("Costs"))
                    ?? throw new InvalidDataException("Intent costs are absent.");
        var goods = JsonSerializer.Deserialize<EconomyQuantity[]>(root.GetProperty("Goods"))
                    ?? throw new InvalidDataException("Intent goods are absent.");
        // Family and progression commands may list up to 8192 amounts and may be empty. Reward,
        // earned-obligation and daily-reset commands may be empty but are capped at 32. All others
        // need 1 to 32 amounts.
        var allowsEarnedAmounts = EconomyMutation.IsFamilyKind(command) || EconomyMutation.IsProgressionKind(command);
        var allowsZeroTransfer = EconomyMutation.IsRewardCommand(command) ||
                                 command == "dungeon-obligation-earn" ||
                                 command == "cd13e/daily-reset";
        // Each amount must be positive, with a positive asset id, an empty epoch and an item or
        // currency kind.
        if ((!allowsEarnedAmounts && !allowsZeroTransfer && costs.Length + goods.Length == 0) ||
            costs.Length + goods.Length > (allowsEarnedAmounts ? 8192 : 32) ||
            costs.Concat(goods).Any(q => q.Quantity <= 0 || q.Asset.Id <= 0 || q.Asset.Epoch != "" ||
                (q.Asset.Kind is not EconomyAssetKind.Item and not EconomyAssetKind.Currency)))
            throw new InvalidDataException("Canonical economic amounts are invalid.");
        // An explicit JSON null is treated the same as an absent RewardEvidence property.
        EconomyRewardEvidence? rewardEvidence =
            root.TryGetProperty("RewardEvidence", out var encodedReward) &&
            encodedReward.ValueKind != JsonValueKind.Null
                ? JsonSerializer.Deserialize<EconomyRewardEvidence>(encodedReward)
                : null;
        // Evidence must be present exactly when the command is a reward command.
        if (EconomyMutation.IsRewardCommand(command) != (rewardEvidence is not null))
            throw new InvalidDataException("Missing or unexpected reward evidence.");
        if (command == "dungeon-obligation-earn" && costs.Length != 0)
            throw new InvalidDataException("Earned obligation has unexpected cost.");
        // Daily reset allows no goods and at most one cost, which must be currency asset 5. Zero
        // costs is allowed.
        if (command == "cd13e/daily-reset")
        {
            if (goods.Length != 0 || costs.Length > 1 ||
                costs.Any(x => x.Asset != new EconomyAsset(EconomyAssetKind.Currency, 5)))
                throw new InvalidDataException("Daily reset may sink only liveness currency.");
        }
        if (rewardEvidence is not null)
        {
            // Evidence is checked against the goods first. Then world-revive must yield no goods,
            // and any other reward command that is not an owned exchange may carry no cost.
            EconomyMutation.ValidateRewardEvidence(rewardEvidence, goods);
            if ((command == "world-revive" && goods.Length != 0) ||
                (command != "world-revive" && !EconomyMutation.IsOwnedExchangeCommand(command) && costs.Length != 0))
                throw new InvalidDataException("Reward command has unsupported cost or goods amounts.");
        }
        // Quantities widen to BigInteger, so later per-asset sums over many amounts cannot
        // overflow.
        return new ParsedIntent([.. costs.Select(q => (q.Asset, true, (BigInteger)q.Quantity)),
            .. goods.Select(q => (q.Asset, false, (BigInteger)q.Quantity))], rewardEvidence);
    }

    /// <summary>
    /// A kind is economic when it is an NPC shop buy or the earned-obligation command, or when any
    /// of the EconomyMutation family, progression, reward or owned-exchange predicates accepts it.
    /// </summary>
    private static bool Economic(string kind) =>
        kind is "npc-shop-buy" ||
              EconomyMutation.IsFamilyKind(kind) ||
              EconomyMutation.IsProgressionKind(kind) ||
              EconomyMutation.IsRewardCommand(kind) ||
              kind is "dungeon-obligation-earn" ||
              EconomyMutation.IsOwnedExchangeCommand(kind);

    /// <summary>
    /// Null counts as valid. Otherwise the value must be exactly 64 uppercase hex digits.
    /// </summary>
    private static bool ValidFingerprint(string? value) => value is null ||
        (value.Length == 64 && value.All(c => c is >= '0' and <= '9' or >= 'A' and <= 'F'));

    /// <summary>
    /// Passes the receipt, entry and source tables, each with the columns this reader uses, to
    /// EconomySchema.Require inside the caller's transaction.
    /// </summary>
    private static void RequireLedgerSchema(SqliteConnection db, SqliteTransaction tx)
    {
        EconomySchema.Require(db, tx, "operation_receipt", "commit_seq", "operation_id", "leg_count", "source_key",
            "realm_id", "actor_account", "actor_role", "command_kind", "request_fingerprint", "intent_hash",
            "outcome", "child_receipts", "before_revisions", "after_revisions", "effective_utc_ms", "intent_payload");
        EconomySchema.Require(db, tx, "economy_entry", "entry_id", "commit_seq", "operation_id", "leg_no",
            "owner_kind", "owner_id", "compartment_kind", "compartment_key", "instance_key", "asset_kind", "asset_id", "asset_epoch",
            "delta", "reason_code", "leg_kind", "edge_no", "before_fingerprint", "after_fingerprint", "source_key",
            "counterparty_owner_kind", "counterparty_owner_id", "counterparty_compartment_kind", "counterparty_compartment_key",
            "counterparty_instance_key");
        EconomySchema.Require(db, tx, "operation_source", "realm_id", "source_key", "operation_id");
    }

    /// <summary>
    /// Does the same for the dungeon obligation table and the columns ValidateDungeonObligation
    /// reads.
    /// </summary>
    private static void RequireObligationSchema(SqliteConnection db, SqliteTransaction tx) =>
        EconomySchema.Require(db, tx, "dungeon_reward_obligation", "source_key", "role_id", "activated", "completed",
            "state");

    /// <summary>
    /// Checks a dungeon delivery receipt against its frozen obligation. The row must belong to the
    /// role and be activated and completed, exactly one earned receipt must exist, and the intent's
    /// goods and reward EXP must equal the frozen state.
    /// </summary>
    private static void ValidateDungeonObligation(
        SqliteConnection db,
        SqliteTransaction tx,
        string sourceKey,
        long role,
        ParsedIntent intent)
    {
        using var obligations = Command(db, tx,
            "SELECT role_id,activated,completed,state FROM dungeon_reward_obligation WHERE source_key=$key");
        obligations.Parameters.AddWithValue("$key", sourceKey);
        using var obligation = obligations.ExecuteReader();
        // Only the first row is read, and a missing row fails Read. Both activated and completed
        // must be 1.
        if (!obligation.Read() || obligation.GetInt64(0) != role ||
            obligation.GetInt64(1) != 1 || obligation.GetInt64(2) != 1)
            throw new InvalidDataException("Dungeon receipt has no completed matching frozen obligation.");
        // The decoded frozen state repeats the key and role, so both are compared again.
        var frozen = EconomyDungeonPending.Decode((byte[])obligation.GetValue(3));
        if (frozen.Key != sourceKey || frozen.RoleId != role)
            throw new InvalidDataException("Frozen dungeon source identity differs from receipt.");
        // The reader is closed before the count query runs on the same connection and transaction.
        obligation.Close();
        using var earnedCommand = Command(db, tx,
            "SELECT COUNT(*) FROM operation_receipt WHERE command_kind='dungeon-obligation-earn' " +
            "AND source_key=$source AND actor_role=$role");
        // The earned receipt is stored under EarnedSource(sourceKey), not the delivery key itself.
        // Exactly one must exist for this role, so zero or two both fail.
        earnedCommand.Parameters.AddWithValue("$source", EconomyDungeonPending.EarnedSource(sourceKey));
        earnedCommand.Parameters.AddWithValue("$role", role);
        if ((long)earnedCommand.ExecuteScalar()! != 1)
            throw new InvalidDataException("Dungeon delivery lacks its earned obligation receipt.");
        // Holdings are summed per asset. For example, two holdings of one asset with quantities 3
        // and 4 give an expected 7.
        var expected = EconomyDungeonPending.Holdings(frozen)
            .GroupBy(h => h.Asset)
            .ToDictionary(x => x.Key, x => x.Aggregate(BigInteger.Zero, (sum, h) => sum + h.Quantity));
        // EXP comes from frozen goods with entry 100 (base) and 101 (job). It is compared with the
        // evidence's resolved values, not with goods amounts.
        var expectedBaseExp = frozen.Goods.Where(g => g.Entry == 100).Aggregate(
            BigInteger.Zero, (sum, g) => sum + g.Count);
        var expectedJobExp = frozen.Goods.Where(g => g.Entry == 101).Aggregate(
            BigInteger.Zero, (sum, g) => sum + g.Count);
        // Only goods (Economic false) are summed and costs are ignored. Both maps must hold the
        // same assets with equal totals.
        var resolved = intent.Amounts.Where(x => !x.Economic).GroupBy(x => x.Asset)
            .ToDictionary(x => x.Key, x => x.Aggregate(BigInteger.Zero, (sum, amount) => sum + amount.Quantity));
        if (expected.Count != resolved.Count || expected.Any(x =>
                resolved.GetValueOrDefault(x.Key) != x.Value) ||
            intent.RewardEvidence is null ||
            expectedBaseExp != intent.RewardEvidence.ResolvedBaseExp ||
            expectedJobExp != intent.RewardEvidence.ResolvedJobExp)
            throw new InvalidDataException("Frozen dungeon outcome differs from committed goods or EXP.");
    }
}
