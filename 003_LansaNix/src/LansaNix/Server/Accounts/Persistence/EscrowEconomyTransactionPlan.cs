/*
 * Wraps a child role-item plan so that its writes, an operation receipt and a balanced set of
 * ledger entries commit together. Execute checks the actor's role ownership and reads the realm.
 * It snapshots the escrow holdings, runs the child, and snapshots them again with a scope widened
 * by the child's receipts. BuildLegs then turns the before/after difference plus the intent's
 * authorised external changes into source, sink, transfer and metadata legs. Only after every
 * check passes does it reserve a commit sequence and insert the receipt, source key and entry
 * rows. TryReplay lets the caller return a stored receipt instead of running the child again.
 */
using System.Data.Common;
using System.Globalization;
using System.Text.Json;
using Microsoft.Data.Sqlite;
using LansaNix.Server.Economy;

namespace LansaNix.Server.Accounts.Persistence;

/// <summary>
/// Transition one typed command and its E03 receipt in a single database transaction.
/// Child plans retain their existing SQL.
/// </summary>
internal sealed class EscrowEconomyTransactionPlan : DbPlan
{
    /// <summary>
    /// Staged plan whose parts and guards do the actual role and entity writes; this wrapper
    /// forwards its write sets and labels unchanged.
    /// </summary>
    private readonly RoleItemPlan child;
    /// <summary>
    /// Declared command: actor, operation id, source key, payload, external changes and mail
    /// realizations that the observed movements must match exactly.
    /// </summary>
    private readonly EscrowEconomyIntent intent;
    /// <summary>
    /// Asset registry used to confirm that item and currency denominations in the intent match
    /// their registered form.
    /// </summary>
    private readonly EconomyCatalog catalog;
    /// <summary>
    /// Set to 1 by the constructor flag and consumed atomically by AfterCommit, so the injected
    /// exception fires at most once.
    /// </summary>
    private int pendingAcknowledgementFault;
    /// <summary>
    /// Records whether the last TryReplay found an existing receipt; exposed through IsReplay.
    /// </summary>
    private bool replay;

    public EscrowEconomyTransactionPlan(
        RoleItemPlan child,
        EscrowEconomyIntent intent,
        EconomyCatalog catalog,
        bool failAcknowledgementForTest = false)
    {
        this.child = child;
        this.intent = intent;
        this.catalog = catalog;
        pendingAcknowledgementFault = failAcknowledgementForTest ? 1 : 0;
    }

    internal override string Label => child.Label;
    /// <summary>
    /// Size estimate: twice the child's bytes, 8192 fixed, the payload length, and 256 per external
    /// change and per child part. For example, child 1000, payload 500, 2 changes and 3 parts give
    /// 2000+8192+500+512+768 = 11972. The checked block throws OverflowException instead of
    /// wrapping.
    /// </summary>
    internal override int Bytes => checked(
        child.Bytes * 2 +
        8192 +
        intent.Payload.Length +
        intent.Changes.Count * 256 +
        child.Parts.Count * 256);
    internal override IReadOnlyList<RoleRevisionKey> RoleWrites => child.RoleWrites;
    /// <summary>
    /// The actor's role is pinned in addition to the child's pins so its owning account can be
    /// checked under the same lock set. A role id of zero or less leaves the child's list
    /// untouched, and Distinct stops a duplicate when the child already pins it.
    /// </summary>
    internal override IReadOnlyList<long> RolePins =>
        intent.ActorRoleId <= 0 ? child.RolePins : [.. child.RolePins.Append(intent.ActorRoleId).Distinct()];
    internal override IReadOnlyList<OwnerRevisionKey> EntityWrites => child.EntityWrites;
    internal override IReadOnlyList<OwnerRevisionKey> EntityDeltaWrites => child.EntityDeltaWrites;
    internal override IReadOnlyList<RoleRevisionKey> MutatedRoleWrites(object result) =>
        child.MutatedRoleWrites(result);
    internal override IReadOnlyList<OwnerRevisionKey> MutatedEntityWrites(object result) =>
        child.MutatedEntityWrites(result);
    internal override IReadOnlyList<OwnerRevisionKey> MutatedEntityDeltaWrites(object result) =>
        child.MutatedEntityDeltaWrites(result);
    internal override void ResolveRoleWrites(AccountStore accounts) => child.ResolveRoleWrites(accounts);

    internal override bool IsReplay => replay;

    internal override void AfterCommit()
    {
        // Exchange both reads and clears the flag, so concurrent or repeated calls throw only
        // once.
        if (Interlocked.Exchange(ref pendingAcknowledgementFault, 0) != 0)
        {
            throw new IOException("Test-only lost E03 commit acknowledgement.");
        }
    }

    internal override bool TryReplay(SqliteConnection db, SqliteTransaction tx, out object result)
    {
        // Shape validation runs before the lookup, so a replay is refused for a plan that would
        // not be allowed to execute.
        ValidateShape();
        // A non-null result means a receipt for this intent already exists; it becomes the result
        // and the child is not run.
        result = EscrowEconomyReceiptResolveReadPlan.Read(db, tx, intent, child);
        replay = result != null;
        return replay;
    }

    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        ValidateShape();
        // Ownership is checked only for positive role ids. A missing role row yields a null
        // scalar, which fails the string pattern and raises the same conflict as an account
        // mismatch.
        if (intent.ActorRoleId > 0)
        {
            using SqliteCommand owner = DbSql.Command(db, tx, "SELECT account FROM role WHERE id=$role");
            owner.Parameters.AddWithValue("$role", intent.ActorRoleId);
            if (owner.ExecuteScalar() is not string ownerAccount || ownerAccount != intent.ActorAccount)
            {
                throw new EconomyOperationConflictException("E03 actor role is not owned by the authenticated account.");
            }
        }

        string realm;
        using (SqliteCommand cmd = DbSql.Command(db, tx, "SELECT realm_id FROM economy_meta WHERE singleton=1"))
        {
            // The realm comes from the single economy_meta row and is stamped on both the receipt
            // and the source-key row; a missing or non-text value aborts before any write.
            realm = cmd.ExecuteScalar() as string ?? throw new InvalidDataException("Missing E03 economy realm.");
        }
        // The first scope is built without receipts, because roles or guilds that only the child
        // creates cannot be read yet.
        EconomySnapshotReader.EscrowScope scope = Scope(null);
        EconomySnapshotReader.EscrowObservedHoldings observed = EconomySnapshotReader.ReadEscrowScope(db, tx, scope, catalog);
        // The cast assumes the child returns one receipt per part, in part order; Scope and the
        // codec both index receipts by part position.
        object[] receipts = (object[])child.Execute(db, tx);
        EscrowEconomyReceiptCodec.Validate(child, receipts);
        // The second scope adds guild ids reported by GuildSavePlan receipts, so holdings of a
        // newly saved guild appear in the final snapshot.
        EconomySnapshotReader.EscrowScope finalScope = Scope(receipts);
        EconomySnapshotReader.EscrowObservedHoldings final = EconomySnapshotReader.ReadEscrowScope(db, tx, finalScope, catalog);
        // Legs are derived and fully balanced before the sequence is reserved, so any imbalance
        // throws before the counter or ledger tables are touched.
        List<EconomyLeg> legs = BuildLegs(observed.Holdings, final.Holdings, final.InventoryBinds);
        long sequence;
        using (SqliteCommand reserve = DbSql.Command(
            db,
            tx,
            "UPDATE economy_meta SET next_sequence=next_sequence+1 WHERE singleton=1 RETURNING next_sequence"))
        {
            // RETURNING yields the incremented value, so a counter at 41 becomes 42 and 42 is the
            // commit sequence for this operation.
            if ((long?)reserve.ExecuteScalar() is not long value) throw new InvalidDataException("Missing E03 watermark.");
            sequence = value;
        }

        // One wall-clock timestamp is shared by the receipt and every entry row, while effective
        // time comes from the intent.
        long recorded = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        var beforeRows = new Dictionary<string, object>();
        var afterRows = new Dictionary<string, object>();
        // Parts the child actually changed, used to decide which after-revisions are bumped.
        HashSet<RoleRevisionKey> mutatedRoleWrites = child.MutatedRoleWrites(receipts).ToHashSet();
        // One before/after revision record is produced per role, keyed by the role id as an
        // invariant-culture string so the JSON keys do not depend on locale.
        foreach (IGrouping<long, RoleRevisionKey> group in RoleWrites.GroupBy(x => x.RoleId))
        {
            // A role write with no expected revision vector, or a null ExpectedRevisions, aborts
            // the operation instead of recording an incomplete receipt.
            if (ExpectedRevisions?[group.Key] is not { } expected)
            {
                throw new InvalidOperationException("Missing E03 role vector.");
            }
            // Parts are de-duplicated and sorted ordinally so the serialized JSON is
            // deterministic. Each part's revision is obtained through expected.Revision.
            var before = group.Select(x => x.Part).Distinct().Order(StringComparer.Ordinal)
                .ToDictionary(part => part, expected.Revision, StringComparer.Ordinal);
            beforeRows[group.Key.ToString(CultureInfo.InvariantCulture)] = new
            {
                role_id = expected.RoleId,
                epoch = expected.Epoch,
                deleted = expected.Deleted,
                revisions = before
            };
            // A part reported as mutated is recorded one revision higher, so 7 becomes 8;
            // untouched parts keep the same value as before. Epoch and deleted are copied
            // unchanged.
            afterRows[group.Key.ToString(CultureInfo.InvariantCulture)] = new
            {
                role_id = expected.RoleId,
                epoch = expected.Epoch,
                deleted = expected.Deleted,
                revisions = before.ToDictionary(
                    x => x.Key,
                    x => mutatedRoleWrites.Contains(new RoleRevisionKey(group.Key, x.Key)) ? checked(x.Value + 1) : x.Value,
                    StringComparer.Ordinal)
            };
        }
        byte[] intentBytes = intent.Payload;
        // Receipts are encoded once and the same bytes are bound to both the outcome and
        // child_receipts columns.
        byte[] receiptBytes = EscrowEconomyReceiptCodec.Encode(receipts);
        // The receipt row ties operation id, realm, commit sequence, intent hash and payload, the
        // revision JSON and the number of ledger legs into one record.
        using (SqliteCommand op = DbSql.Command(db, tx,
            """
            INSERT INTO operation_receipt(operation_id,realm_id,commit_seq,actor_account,actor_role,command_kind,
                request_fingerprint,intent_hash,intent_payload,source_key,recorded_utc_ms,effective_utc_ms,outcome,
                child_receipts,before_revisions,after_revisions,leg_count)
            VALUES($op,$realm,$seq,$account,$role,$kind,$fingerprint,$hash,$payload,$source,$recorded,$effective,
                $outcome,$children,$before,$after,$count)
            """))
        {
            op.Parameters.AddWithValue("$op", intent.OperationId);
            op.Parameters.AddWithValue("$realm", realm);
            op.Parameters.AddWithValue("$seq", sequence);
            op.Parameters.AddWithValue("$account", intent.ActorAccount);
            op.Parameters.AddWithValue("$role", intent.ActorRoleId);
            op.Parameters.AddWithValue("$kind", intent.CommandKind);
            op.Parameters.AddWithValue("$fingerprint", intent.Hash);
            op.Parameters.AddWithValue("$hash", intent.Hash);
            op.Parameters.AddWithValue("$payload", intentBytes);
            op.Parameters.AddWithValue("$source", intent.SourceKey);
            op.Parameters.AddWithValue("$recorded", recorded);
            op.Parameters.AddWithValue("$effective", intent.EffectiveUtcMs);
            op.Parameters.AddWithValue("$outcome", receiptBytes);
            op.Parameters.AddWithValue("$children", receiptBytes);
            op.Parameters.AddWithValue("$before", JsonSerializer.Serialize(beforeRows));
            op.Parameters.AddWithValue("$after", JsonSerializer.Serialize(afterRows));
            op.Parameters.AddWithValue("$count", legs.Count);
            op.ExecuteNonQuery();
        }

        // Maps the realm and source key to this operation id.
        using (SqliteCommand source = DbSql.Command(db, tx,
            "INSERT INTO operation_source(realm_id,source_key,operation_id) VALUES($realm,$key,$op)"))
        {
            source.Parameters.AddWithValue("$realm", realm);
            source.Parameters.AddWithValue("$key", intent.SourceKey);
            source.Parameters.AddWithValue("$op", intent.OperationId);
            source.ExecuteNonQuery();
        }

        // Each leg becomes one entry row under the shared sequence. Leg numbers are the leg's
        // position in the list, starting at 0, and transfer pairs share a non-zero edge number.
        foreach (EconomyLeg leg in legs)
        {
            using SqliteCommand cmd = DbSql.Command(db, tx,
                """
                INSERT INTO economy_entry(commit_seq,operation_id,leg_no,recorded_utc_ms,effective_utc_ms,
                    owner_kind,owner_id,compartment_kind,compartment_key,instance_key,asset_kind,asset_id,asset_epoch,
                    delta,reason_code,leg_kind,edge_no,before_fingerprint,after_fingerprint,source_key)
                VALUES($seq,$op,$no,$recorded,$effective,$ownerKind,$owner,$compartment,$key,$instance,$assetKind,
                    $asset,$epoch,$delta,$reason,$legKind,$edge,$before,$after,$source)
                """);
            cmd.Parameters.AddWithValue("$seq", sequence);
            cmd.Parameters.AddWithValue("$op", intent.OperationId);
            cmd.Parameters.AddWithValue("$no", leg.LegNumber);
            cmd.Parameters.AddWithValue("$recorded", recorded);
            cmd.Parameters.AddWithValue("$effective", intent.EffectiveUtcMs);
            cmd.Parameters.AddWithValue("$ownerKind", (int)leg.Location.Owner.Kind);
            cmd.Parameters.AddWithValue("$owner", leg.Location.Owner.Id);
            cmd.Parameters.AddWithValue("$compartment", (int)leg.Location.Compartment);
            cmd.Parameters.AddWithValue("$key", leg.Location.Key);
            cmd.Parameters.AddWithValue("$instance", leg.Location.Instance);
            cmd.Parameters.AddWithValue("$assetKind", (int)leg.Asset.Kind);
            cmd.Parameters.AddWithValue("$asset", leg.Asset.Id);
            cmd.Parameters.AddWithValue("$epoch", leg.Asset.Epoch);
            cmd.Parameters.AddWithValue("$delta", leg.Delta);
            cmd.Parameters.AddWithValue("$reason", (int)leg.Reason);
            cmd.Parameters.AddWithValue("$legKind", (int)leg.Kind);
            cmd.Parameters.AddWithValue("$edge", leg.EdgeNumber);
            // Fingerprints are only set for item assets; null is bound as DBNull so the column
            // stores SQL NULL.
            cmd.Parameters.AddWithValue("$before", (object?)leg.BeforeFingerprint ?? DBNull.Value);
            cmd.Parameters.AddWithValue("$after", (object?)leg.AfterFingerprint ?? DBNull.Value);
            cmd.Parameters.AddWithValue("$source", intent.SourceKey);
            cmd.ExecuteNonQuery();
        }
        return receipts;
    }

    /// <summary>
    /// Rejects plans outside the accepted shape before any read or write. The checks cover size
    /// bounds, the exact per-part role-write declarations, allow-lists of child plan type names,
    /// role blob columns and entity write kinds, and catalogue agreement for external changes and
    /// mail realizations.
    /// </summary>
    private void ValidateShape()
    {
        int childCount = child.Parts.Count;
        // Parts must number 1 to 16384, guards at most 16384, and the payload at most 1048576
        // bytes.
        if (childCount is < 1 or > 16384 ||
            child.Guards.Count > 16384 ||
            intent.Payload.Length > 1048576)
        {
            throw new InvalidOperationException("Invalid E03 typed child or intent bound.");
        }
        // The intent must list role writes per part in the same order as the parts. Each entry
        // must be the part's role writes de-duplicated and sorted by role id, then ordinally by
        // part, so any difference in content or order fails.
        if (intent.ChildRoleWrites.Length != child.Parts.Count ||
            child.Parts.Select((part, index) => (part, index)).Any(x =>
                !intent.ChildRoleWrites[x.index].SequenceEqual(
                    x.part.RoleWrites.Select(key => new EscrowRolePart(key.RoleId, key.Part))
                        .Distinct().OrderBy(key => key.RoleId).ThenBy(key => key.Part, StringComparer.Ordinal))))
        {
            throw new InvalidOperationException("E03 child role-write declarations differ from the staged plan.");
        }
        // Types are matched by simple class name, so guards must pass the same allow-list as
        // parts.
        foreach (DbPlan part in child.Parts.Concat(child.Guards))
        {
            if (part.GetType().Name is not (
                "MarketItemsWritePlan" or "AuctionItemWritePlan" or "GuildEventAppendPlan" or "FriendGiftSourcePlan" or
                "MarketCurrencyWritePlan" or "FinancialMailAppendPlan" or "ActivityPreDonationPlan" or "MarketBlobWritePlan" or
                "MarketRoleGuardPlan" or "ItemAwardUpsertPlan" or "AuctionRunClearPlan" or "GuildMarketSavePlan" or
                "FriendGiftWritePlan" or "FriendGiftGuardPlan" or "MarketRecordWritePlan" or "MarketRecordGuardPlan" or
                "RoleProgressWritePlan" or "ItemSnapshotWritePlan" or "AuctionBonusWritePlan" or "AuctionBonusClaimPlan" or
                "ActivityEveGlobalPlan" or "RoleBlobGuardPlan" or "RoleBlobWritePlan" or "ItemDeltaWritePlan" or
                "RoleAwardStatePlan" or "AuctionRunSavePlan" or "GiftCodeRedeemPlan" or "AuctionPrebuyWritePlan" or
                "AuctionSourceClaimPlan" or "AuctionPersonalCasPlan" or "GuildCaravanRewardPlan" or "CaravanMemberWritePlan" or
                "GuildSavePlan" or "GuildMaterialContributionPlan" or "ActivityInventoryGuardPlan"))
            {
                throw new InvalidOperationException("Unclassified E03 typed child: " + part.GetType().Name);
            }
        }
        // Only role blob writes have their target column checked against a fixed list.
        foreach (RoleBlobWritePlan blob in child.Parts.OfType<RoleBlobWritePlan>())
        {
            if (blob.Column is not (
                "mailbox" or "library" or "auction" or "new_activities" or "activity_runtime" or "season_page_meta" or
                "tasks" or "daily" or "gifts" or "task_runtime" or "task_followup" or "bag_state" or "trade_info" or
                "guild_info" or "stalls_info" or "season_page"))
            {
                throw new InvalidOperationException("Unclassified E03 role blob: " + blob.Column);
            }
        }
        // Any kind with the "market_record:" prefix is accepted; all other entity kinds must be
        // one of the listed names.
        foreach (OwnerRevisionKey write in EntityWrites.Concat(EntityDeltaWrites))
        {
            if (!write.Kind.StartsWith("market_record:", StringComparison.Ordinal) &&
                write.Kind is not (
                    "market_kind" or "auction_run" or "auction_item" or "guild_market" or "auction_source" or
                    "auction_prebuy" or "guild" or "guild_caravan_member" or "activity_eve_global"))
            {
                throw new InvalidOperationException("Unclassified E03 entity write: " + write.Kind);
            }
        }
        // Only item and currency changes are compared with the catalogue; other asset kinds pass
        // without a lookup.
        foreach (EscrowExternalChange change in intent.Changes)
        {
            if (change.Asset.Kind is EconomyAssetKind.Item or EconomyAssetKind.Currency &&
                (!catalog.TryAsset(change.Asset.Id, out EconomyAsset registered) || registered != change.Asset))
            {
                throw new InvalidOperationException("E03 external denomination disagrees with catalogue.");
            }
        }
        // A realization must target a role in RolePins, which includes the actor role, and its
        // asset must equal the catalogue entry.
        foreach (EscrowMailRealization realization in intent.Realizations)
        {
            if (!RolePins.Contains(realization.RoleId) ||
                !catalog.TryAsset(realization.Asset.Id, out EconomyAsset asset) || asset != realization.Asset)
            {
                throw new InvalidOperationException("E03 mail realization lacks a pinned role or item denomination.");
            }
        }
    }

    /// <summary>
    /// Builds the set of holdings to snapshot from the plan's declared writes. Passing receipts
    /// adds guild ids the child reported, which is how the second snapshot reaches guilds the first
    /// one could not name.
    /// </summary>
    private EconomySnapshotReader.EscrowScope Scope(object[] receipts)
    {
        // Every pinned or written role is read, whether or not it holds escrowed assets.
        HashSet<long> roles = RolePins.Concat(RoleWrites.Select(x => x.RoleId)).ToHashSet();
        HashSet<(string Kind, string Id)> marketRecords = [];
        HashSet<string> auctionItems = new(StringComparer.Ordinal);
        HashSet<long> guilds = [], caravanMembers = [];
        // Role parts "auction_order" and "auction_bonus" select the roles whose auction runs and
        // bonus state are included.
        HashSet<long> auctionRuns = RoleWrites.Where(x => x.Part == "auction_order")
            .Select(x => x.RoleId).ToHashSet();
        HashSet<long> auctionBonusRoles = RoleWrites.Where(x => x.Part == "auction_bonus")
            .Select(x => x.RoleId).ToHashSet();
        bool vendorStore = false;
        foreach (OwnerRevisionKey write in EntityWrites.Concat(EntityDeltaWrites))
        {
            // The prefix is stripped, so "market_record:abc" with id "7" becomes the pair ("abc",
            // "7").
            if (write.Kind.StartsWith("market_record:", StringComparison.Ordinal))
            {
                marketRecords.Add((write.Kind["market_record:".Length..], write.Id));
            }
            else if (write.Kind == "auction_item")
            {
                auctionItems.Add(write.Id);
            }
            else if (write.Kind == "guild" && long.TryParse(write.Id, out long guildId))
            {
                guilds.Add(guildId);
            }
            else if (write.Kind == "guild_market")
            {
                // Any guild_market write switches on the vendor-store read; its id is not used.
                vendorStore = true;
            }
            else if (write.Kind == "guild_caravan_member" && long.TryParse(write.Id, out long memberId))
            {
                caravanMembers.Add(memberId);
            }
        }
        if (receipts != null)
        {
            for (int i = 0; i < child.Parts.Count; i++)
            {
                // Only positive long receipts from GuildSavePlan parts count; zero, negative or
                // non-long receipts add nothing.
                if (child.Parts[i] is GuildSavePlan && receipts[i] is long guildId && guildId > 0)
                {
                    guilds.Add(guildId);
                }
            }
        }
        return new(roles, marketRecords, auctionItems, guilds, vendorStore, caravanMembers, auctionRuns, auctionBonusRoles);
    }

    /// <summary>
    /// Produces the ledger legs for one operation, asset by asset in a fixed order. Per asset it
    /// checks that net movement equals authorised sources minus sinks. It then assigns sinks and
    /// sources to concrete holdings and pairs the remaining debits with credits as transfer edges.
    /// Finally it adds metadata legs and threads item fingerprints through each location's legs.
    /// </summary>
    private List<EconomyLeg> BuildLegs(
        Dictionary<(EconomyAsset Asset, EconomyLocation Location), EconomyHolding> before,
        Dictionary<(EconomyAsset Asset, EconomyLocation Location), EconomyHolding> after,
        IReadOnlyDictionary<EconomyLocation, long> inventoryBinds)
    {
        var result = new List<EconomyLeg>();
        int number = 0;
        // Assets seen in either snapshot or named by an external change are processed once each,
        // ordered by kind, id and then epoch, so leg numbering is reproducible.
        foreach (EconomyAsset asset in before.Keys.Select(x => x.Asset)
                     .Concat(after.Keys.Select(x => x.Asset))
                     .Concat(intent.Changes.Select(x => x.Asset))
                     .Distinct().OrderBy(x => x.Kind).ThenBy(x => x.Id).ThenBy(x => x.Epoch, StringComparer.Ordinal))
        {
            // One movement per location holding this asset, in a fixed owner, compartment, key and
            // instance order. A location missing from one snapshot gets a null holding on that
            // side, and the inventory bind is taken from the final snapshot.
            Movement[] moves = before.Keys.Concat(after.Keys).Where(x => x.Asset == asset).Distinct()
                .OrderBy(x => x.Location.Owner.Kind).ThenBy(x => x.Location.Owner.Id, StringComparer.Ordinal)
                .ThenBy(x => x.Location.Compartment).ThenBy(x => x.Location.Key, StringComparer.Ordinal)
                .ThenBy(x => x.Location.Instance, StringComparer.Ordinal)
                .Select(key => new Movement(
                    key.Location,
                    before.GetValueOrDefault(key),
                    after.GetValueOrDefault(key),
                    inventoryBinds.TryGetValue(key.Location, out long bind) ? bind : null))
                .ToArray();
            var mailRemainders = intent.Realizations.Where(x => x.Asset == asset)
                .Select(x => new MailRealizationRemainder(x)).ToArray();
            var creditedFingerprints = new Dictionary<EconomyLocation, string>();
            foreach (MailRealizationRemainder realization in mailRemainders)
            {
                // A realization's source must be a single location whose whole old stack, with the
                // same quantity and abstract fingerprint, is gone afterwards; SingleOrDefault also
                // throws if more than one movement has that location.
                Movement source = moves.SingleOrDefault(x => x.Location == realization.Value.SourceLocation);
                if (source?.Old?.Quantity != realization.Value.Quantity || source.New != null ||
                    source.Old.Fingerprint != realization.Value.AbstractFingerprint)
                {
                    throw new InvalidOperationException("E03 mail realization does not match its exact abstract attachment.");
                }
            }
            long externalSources = Total(EconomyLegKind.Source);
            long externalSinks = Total(EconomyLegKind.Sink);
            // Conservation check: a holding going 10 to 7 and another going 0 to 2 give a net −1,
            // which is accepted only if sinks exceed sources by exactly 1.
            long actualDelta = moves.Aggregate(0L, (sum, x) => checked(sum + x.Delta));
            if (actualDelta != checked(externalSources - externalSinks))
            {
                throw new InvalidOperationException($"E03 actual asset delta disagrees with authorized external changes: {asset}.");
            }
            // Remainders are mutable counters; debits hold the absolute size of each decrease and
            // credits the size of each increase.
            var debits = moves.Where(x => x.Delta < 0).Select(x => new Remainder(x, -x.Delta)).ToList();
            var credits = moves.Where(x => x.Delta > 0).Select(x => new Remainder(x, x.Delta)).ToList();
            EscrowExternalChange[] changes = intent.Changes.Where(x => x.Asset == asset).ToArray();
            EscrowExternalChange[] sinks = changes.Where(x => x.Kind == EconomyLegKind.Sink).ToArray();
            EscrowExternalChange[] sources = changes.Where(x => x.Kind == EconomyLegKind.Source).ToArray();
            // Only when an asset has both sinks and sources are local movements filtered by the
            // locations each side may touch. With one side alone, every debit or credit counts
            // toward it.
            bool both = sinks.Length != 0 && sources.Length != 0;
            long localDebitSinks = debits.Where(x => !both || sinks.Any(a => LocationAllowed(a, x.Move.Location)))
                .Aggregate(0L, (n, x) => checked(n + x.Quantity));
            long localCreditSources = credits.Where(x => !both || sources.Any(a => LocationAllowed(a, x.Move.Location)))
                .Aggregate(0L, (n, x) => checked(n + x.Quantity));
            // Sink amount not covered by local debits must equal source amount not covered by
            // local credits. That shared surplus is a sink and source on the same holding with no
            // visible net change.
            long crossAuthority = checked(externalSinks - localDebitSinks);
            if (crossAuthority != checked(externalSources - localCreditSources))
            {
                throw new InvalidOperationException("E03 external changes disagree with concrete movements.");
            }
            // For example, a sink and source of 5 on one holding that stays at 10 leave no debits
            // or credits. A synthetic debit and credit of 5 are added here so ApplyChange can
            // consume them.
            if (crossAuthority > 0)
            {
                // Treat a concrete same-location source/sink as aggregate ledger
                // remainder on the retained holding.
                foreach (Movement move in moves.Where(x => x.Old != null && x.New != null &&
                             intent.Changes.Any(a => a.Asset == asset && a.Kind == EconomyLegKind.Sink && LocationAllowed(a, x.Location)) &&
                             intent.Changes.Any(a => a.Asset == asset && a.Kind == EconomyLegKind.Source && LocationAllowed(a, x.Location))))
                {
                    if (crossAuthority == 0) break;
                    // The synthetic amount is capped by the smaller of the old and new quantity so
                    // it never exceeds what the holding held on either side.
                    long q = Math.Min(crossAuthority, Math.Min(move.Old.Quantity, move.New.Quantity));
                    if (q != 0)
                    {
                        debits.Add(new Remainder(move, q));
                        credits.Add(new Remainder(move, q));
                        crossAuthority -= q;
                    }
                }
                if (crossAuthority != 0) throw new InvalidOperationException("E03 same-location source/sink lacks retained holding.");
            }
            // Sinks are applied before pairing so they consume debits first, leaving only the
            // transfer part of each movement for counterparties.
            foreach (EscrowExternalChange authorization in changes.Where(x => x.Kind == EconomyLegKind.Sink))
            {
                ApplyChange(debits, authorization);
            }
            foreach (EscrowExternalChange authorization in changes.Where(x => x.Kind == EconomyLegKind.Source))
            {
                ApplyChange(credits, authorization);
            }
            // The ordering is stable and puts debits at mail-realization sources last, so ordinary
            // transfers claim credits before realizations do.
            foreach (Remainder debit in debits.OrderBy(x =>
                mailRemainders.Any(r => r.Value.SourceLocation == x.Move.Location) ? 1 : 0))
            {
                while (debit.Quantity > 0)
                {
                    // Each realization source is a distinct movement, so a debit matches at most
                    // one realization; a used-up realization with debit left over is an
                    // over-delivery.
                    MailRealizationRemainder realization = mailRemainders
                        .FirstOrDefault(r => r.Value.SourceLocation == debit.Move.Location);
                    if (realization is { Quantity: 0 })
                        throw new InvalidOperationException("E03 mail realization exceeded its authorized amount.");
                    // A credit qualifies if it still has quantity and lies at another location.
                    // Non-item assets need nothing more. Items outside mail must keep their
                    // fingerprint. Items from mail must land in the same owner's inventory with
                    // the realization's bind and either the same fingerprint or a new stack.
                    Func<Remainder, bool> assetObligationMatches = x =>
                    {
                        if (x.Quantity <= 0 || x.Move.Location == debit.Move.Location) return false;
                        if (asset.Kind != EconomyAssetKind.Item) return true;
                        if (realization == null) return debit.Move.Old?.Fingerprint == x.Move.New?.Fingerprint;
                        return x.Move.Location.Owner == debit.Move.Location.Owner &&
                               x.Move.Location.Compartment == EconomyCompartment.Inventory &&
                               x.Move.NewBind == realization.Value.Bind &&
                               (debit.Move.Old?.Fingerprint == x.Move.New?.Fingerprint || x.Move.Old == null);
                    };
                    // Realization debits first look for an exact fingerprint match. Then, for any
                    // debit, the search prefers a credit with the same owner and finally falls
                    // back to any qualifying credit.
                    Remainder credit = realization == null
                        ? null
                        : credits.FirstOrDefault(x => assetObligationMatches(x) &&
                            debit.Move.Old?.Fingerprint == x.Move.New?.Fingerprint);
                    credit ??= credits.FirstOrDefault(x => assetObligationMatches(x) &&
                            x.Move.Location.Owner == debit.Move.Location.Owner)
                        ?? credits.FirstOrDefault(assetObligationMatches);
                    if (credit == null) throw new InvalidOperationException("E03 transfer remainder has no matching counterparty.");
                    // One edge moves the smallest of the debit, the credit and any unfilled
                    // realization amount, and the loop repeats until the debit is exhausted.
                    long q = Math.Min(debit.Quantity, credit.Quantity);
                    if (realization != null) q = Math.Min(q, realization.Quantity);
                    // When a mail attachment arrives with a different fingerprint, the credit must
                    // be a fresh stack of exactly q. Its location may receive such an item only
                    // once, and the abstract fingerprint is recorded for that location.
                    bool splitMailAttachment = realization != null &&
                        debit.Move.Old?.Fingerprint != credit.Move.New?.Fingerprint;
                    if (splitMailAttachment &&
                        (credit.Move.Old != null || credit.Move.New?.Quantity != q || credit.Quantity != q ||
                         creditedFingerprints.ContainsKey(credit.Move.Location)))
                    {
                        throw new InvalidOperationException("E03 randomized mail attachment must occupy one new destination stack.");
                    }
                    // Both legs of a transfer share this edge number, which starts at 1; edge 0
                    // marks unpaired source, sink and metadata legs.
                    int edge = ++number;
                    AddLeg(debit.Move, -q, EconomyLegKind.Transfer, intent.TransferReason, edge);
                    AddLeg(credit.Move, q, EconomyLegKind.Transfer, intent.TransferReason, edge);
                    // The metadata leg records the fingerprint change on the destination
                    // separately from the quantity transfer.
                    if (splitMailAttachment)
                    {
                        creditedFingerprints.Add(credit.Move.Location, debit.Move.Old.Fingerprint);
                        AddLeg(credit.Move, 0, EconomyLegKind.Metadata, EconomyReason.ItemMetadata, 0);
                    }
                    debit.Quantity -= q;
                    credit.Quantity -= q;
                    if (realization != null) realization.Quantity -= q;
                }
            }
            // Every realization must be fully delivered and every debit and credit fully matched;
            // leftover quantity on any side aborts.
            if (mailRemainders.Any(x => x.Quantity != 0))
                throw new InvalidOperationException("E03 mail realization has no complete transfer edge.");
            if (debits.Any(x => x.Quantity != 0) || credits.Any(x => x.Quantity != 0))
                throw new InvalidOperationException("E03 transfer remainder is unbalanced.");
            // A holding whose quantity is unchanged but whose fingerprint differs gets a
            // zero-delta metadata leg.
            foreach (Movement move in moves.Where(x => x.Delta == 0 && x.Old?.Fingerprint != x.New?.Fingerprint))
            {
                AddLeg(move, 0, EconomyLegKind.Metadata, EconomyReason.ItemMetadata, 0);
            }

            // Rewrites fingerprints for each location's legs so they form a chain from the stored
            // old fingerprint to the stored new one.
            foreach (IGrouping<EconomyLocation, EconomyLeg> group in result
                         .Where(x => x.Asset == asset).GroupBy(x => x.Location))
            {
                Movement move = moves.Single(x => x.Location == group.Key);
                // Empty fingerprints are treated as null.
                string oldFingerprint = move.Old?.Fingerprint is { Length: > 0 } old ? old : null;
                string newFingerprint = move.New?.Fingerprint is { Length: > 0 } @new ? @new : null;
                // Leg numbers are positions in result, because AddLeg uses result.Count and the
                // list is only appended to, so they can index result directly.
                int[] edge = group.Select(x => x.LegNumber).ToArray();
                if (asset.Kind == EconomyAssetKind.Item)
                {
                    string previous = oldFingerprint;
                    foreach (int leg in edge)
                    {
                        EconomyLeg current = result[leg];
                        // A debit keeps the running fingerprint, while credits and metadata legs
                        // move to the final one. A split mail credit instead shows the abstract
                        // fingerprint recorded during pairing.
                        string next = current.Kind == EconomyLegKind.Metadata || current.Delta > 0
                            ? newFingerprint
                            : previous;
                        if (current.Kind == EconomyLegKind.Transfer && current.Delta > 0 &&
                            creditedFingerprints.TryGetValue(group.Key, out string credited))
                        {
                            next = credited;
                        }
                        // The last leg at a location always ends on the final fingerprint, so the
                        // chain closes even after a split mail credit.
                        if (leg == edge[^1]) next = newFingerprint;
                        result[leg] = current with { BeforeFingerprint = previous, AfterFingerprint = next };
                        previous = next;
                    }
                }
            }

            // Sum of authorised external quantities of one kind for the current asset, with
            // overflow checked.
            long Total(EconomyLegKind kind) => intent.Changes.Where(x => x.Asset == asset && x.Kind == kind)
                .Aggregate(0L, (sum, x) => checked(sum + x.Quantity));
            // Consumes one authorisation from the given pool at the locations it allows, in pool
            // order, emitting a leg with edge 0 for each slice. Sinks produce negative deltas and
            // sources positive ones. Any amount the pool cannot cover aborts.
            void ApplyChange(List<Remainder> pool, EscrowExternalChange authorization)
            {
                long remaining = authorization.Quantity;
                foreach (Remainder row in pool.Where(x => LocationAllowed(authorization, x.Move.Location)))
                {
                    if (remaining == 0) break;
                    long q = Math.Min(remaining, row.Quantity);
                    if (q == 0) continue;
                    AddLeg(row.Move, authorization.Kind == EconomyLegKind.Sink ? -q : q,
                        authorization.Kind, authorization.Reason, 0);
                    row.Quantity -= q;
                    remaining -= q;
                }
                if (remaining != 0) throw new InvalidOperationException("E03 authorized amount exceeds concrete holding delta.");
            }
            // Appends a leg whose number is its index in result. The edge parameter shadows the
            // outer counter. Item legs start with the location's old and new fingerprints, which
            // the chaining pass later refines.
            void AddLeg(Movement movement, long delta, EconomyLegKind kind, EconomyReason reason, int number)
            {
                result.Add(new EconomyLeg(
                    0,
                    intent.OperationId,
                    result.Count,
                    kind,
                    reason,
                    asset,
                    movement.Location,
                    delta,
                    number,
                    null,
                    asset.Kind == EconomyAssetKind.Item ? movement.Old?.Fingerprint : null,
                    asset.Kind == EconomyAssetKind.Item ? movement.New?.Fingerprint : null,
                    intent.SourceKey));
            }
        }
        return result;
    }

    /// <summary>
    /// Decides whether an authorisation may act on a location. An optional compartment and owner
    /// must match, and some reasons add fixed constraints. Mail expiry needs a mail or legacy mail
    /// compartment, system retire and restock need a system-owned stall, and guild market cap
    /// discard needs a guild market or recovery compartment.
    /// </summary>
    internal static bool LocationAllowed(EscrowExternalChange authorization, EconomyLocation location)
    {
        if (authorization.Compartment is { } compartment && location.Compartment != compartment) return false;
        if (authorization.Owner is { } owner && location.Owner != owner) return false;
        return authorization.Reason switch
        {
            EconomyReason.MailExpiry => location.Compartment is EconomyCompartment.Mail or EconomyCompartment.LegacyMail,
            EconomyReason.SystemRetire => location.Compartment == EconomyCompartment.Stall &&
                                          location.Owner.Kind == EconomyOwnerKind.System,
            EconomyReason.SystemRestock => location.Compartment == EconomyCompartment.Stall &&
                                           location.Owner.Kind == EconomyOwnerKind.System,
            EconomyReason.GuildMarketCapDiscard => location.Compartment is EconomyCompartment.GuildMarket or EconomyCompartment.Recovery,
            _ => true
        };
    }

    /// <summary>
    /// Change of one asset at one location between the two snapshots; a null holding means the
    /// asset was absent on that side.
    /// </summary>
    private sealed record Movement(
        EconomyLocation Location,
        EconomyHolding Old,
        EconomyHolding New,
        long? NewBind)
    {
        /// <summary>
        /// Missing holdings count as zero, so old 10 and no new holding give −10, while new 3 with
        /// no old holding gives 3.
        /// </summary>
        internal long Delta => checked((New?.Quantity ?? 0) - (Old?.Quantity ?? 0));
    }

    /// <summary>
    /// Amount of a movement still to be assigned to a sink, a source or a transfer edge;
    /// decremented as legs are emitted.
    /// </summary>
    private sealed class Remainder(Movement move, long quantity)
    {
        internal Movement Move { get; } = move;
        internal long Quantity { get; set; } = quantity;
    }

    /// <summary>
    /// Tracks how much of a mail realization is still undelivered, starting from its declared
    /// quantity.
    /// </summary>
    private sealed class MailRealizationRemainder(EscrowMailRealization value)
    {
        internal EscrowMailRealization Value { get; } = value;
        internal long Quantity { get; set; } = value.Quantity;
    }
}
