/*
 * Wraps a role-item child plan in an economic envelope that records why holdings changed. On
 * replay, TryReplay matches a stored operation receipt against the frozen mutation, then checks
 * the realm, the ledger leg count and the source claim, and sets the flag that IsReplay reports.
 * On execution, holdings are snapshotted before and after the child runs, and BuildLegs turns the
 * difference into ledger legs. One commit sequence number is then used to write the receipt, the
 * source claim and one economy_entry row per leg, all inside the caller's transaction. Write sets,
 * pins and revision resolution all delegate to the child.
 */
using Microsoft.Data.Sqlite;
using LansaNix.Server.Economy;
using System.Text.Json;

namespace LansaNix.Server.Accounts.Persistence;

internal sealed class EventEconomyTransactionPlan : DbPlan
{
    /// <summary>
    /// The wrapped plan whose execution and write sets this envelope reuses; it is fingerprinted in
    /// the constructor before the mutation is bound.
    /// </summary>
    private RoleItemPlan child;
    private readonly EventEconomyMutation mutation;
    /// <summary>
    /// Becomes true only after TryReplay finds a receipt and every consistency check passes.
    /// </summary>
    private bool replay;
    /// <summary>
    /// Kept as an int so Interlocked.Exchange can consume it; 1 means the next AfterCommit throws
    /// once.
    /// </summary>
    private int acknowledgementFault;

    public EventEconomyTransactionPlan(RoleItemPlan child, EventEconomyMutation semanticMutation,
        bool failAcknowledgementForTest = false)
    {
        this.child = child;
        // The mutation is bound to a fingerprint of this exact child plan, so intent and plan
        // travel together from here on.
        mutation = semanticMutation.BindPlan(EventPlanFingerprint.Capture(this.child));
        acknowledgementFault = failAcknowledgementForTest ? 1 : 0;
    }

    internal override string OperationId => mutation.OperationId;
    internal override bool IsReplay => replay;
    /// <summary>
    /// Checked arithmetic throws OverflowException instead of wrapping; e.g. child 1000 bytes,
    /// payload 200, outcome 50 gives 2000+200+50+8192 = 10442.
    /// </summary>
    internal override int Bytes => checked(child.Bytes * 2 + mutation.IntentPayload.Length + mutation.Outcome.Length +
        8 * 1024);
    internal override string Label => "economy/" + mutation.CommandKind;
    /// <summary>
    /// All write, pin and mutated-key sets come from the child, because the envelope itself adds no
    /// role or entity writes.
    /// </summary>
    internal override IReadOnlyList<RoleRevisionKey> RoleWrites => child.RoleWrites;
    internal override IReadOnlyList<long> RolePins => child.RolePins;
    internal override IReadOnlyList<OwnerRevisionKey> EntityWrites => child.EntityWrites;
    internal override IReadOnlyList<OwnerRevisionKey> EntityDeltaWrites => child.EntityDeltaWrites;
    internal override IReadOnlyList<RoleRevisionKey> MutatedRoleWrites(object result) => child.MutatedRoleWrites(result);
    internal override IReadOnlyList<OwnerRevisionKey> MutatedEntityWrites(object result) => child.MutatedEntityWrites(result);
    internal override IReadOnlyList<OwnerRevisionKey> MutatedEntityDeltaWrites(object result) =>
        child.MutatedEntityDeltaWrites(result);
    internal override void ResolveRoleWrites(AccountStore accounts) => child.ResolveRoleWrites(accounts);

    internal override void AfterCommit()
    {
        // Exchange resets the flag atomically, so the injected failure fires at most once, even if
        // AfterCommit runs concurrently or is called again.
        if (Interlocked.Exchange(ref acknowledgementFault, 0) != 0)
        {
            throw new IOException("Test-only lost event commit acknowledgement.");
        }
    }

    internal override bool TryReplay(SqliteConnection db, SqliteTransaction? tx, out object? result)
    {
        // The ordinal reads below depend on this column order, from intent_hash at 0 to
        // effective_utc_ms at 11.
        using (var cmd = DbSql.Command(db, tx, """
SELECT intent_hash,intent_payload,child_receipts,realm_id,actor_account,actor_role,command_kind,
    request_fingerprint,source_key,outcome,leg_count,effective_utc_ms
FROM operation_receipt WHERE operation_id=$op
"""))
        {
            cmd.Parameters.AddWithValue("$op", mutation.OperationId);
            using var r = cmd.ExecuteReader();
            if (r.Read())
            {
                // Every frozen field of the stored receipt must equal the mutation; realm_id and
                // leg_count are not compared here but are checked against the database below.
                if (!ReceiptBlobs.SameIntent(r.GetString(0), (byte[])r.GetValue(1), mutation.IntentHash,
                        mutation.IntentPayload, mutation.LegacyIntent) ||
                    r.GetString(4) != mutation.ActorAccount || r.GetInt64(5) != mutation.ActorRoleId ||
                    r.GetString(6) != mutation.CommandKind || r.GetString(7) != mutation.RequestFingerprint ||
                    r.GetString(8) != mutation.SourceKey || !ReceiptBlobs.SameOutcome((byte[])r.GetValue(9),
                        (byte[])r.GetValue(1), mutation.Outcome) ||
                    r.GetInt64(11) != mutation.EffectiveUtcMs)
                {
                    // The same operation id carrying a different intent is a conflict, never a
                    // replay.
                    throw new EconomyOperationConflictException(
                        "Event operation ID belongs to another frozen intent.");
                }
                // The stored child results are decoded into the same object[] shape Execute
                // returns and must match the child's expected count.
                result = EconomyTransactionPlan.DecodeChildReceipts((byte[])r.GetValue(2));
                if (((object[])result).Length != child.ChildCount)
                {
                    throw new InvalidDataException("Invalid event child receipt count.");
                }
                var realm = r.GetString(3);
                var legs = r.GetInt64(10);
                // The needed columns are copied into locals first, so the reader is closed before
                // the follow-up queries run on the same connection and transaction.
                r.Close();
                using (var meta = DbSql.Command(db, tx, "SELECT realm_id FROM economy_meta WHERE singleton=1"))
                {
                    // A missing or non-string realm fails the same way as a different one.
                    if (meta.ExecuteScalar() is not string current || current != realm)
                    {
                        throw new InvalidDataException("Event receipt has a foreign realm identity.");
                    }
                }
                using (var count = DbSql.Command(db, tx, "SELECT COUNT(*) FROM economy_entry WHERE operation_id=$op"))
                {
                    count.Parameters.AddWithValue("$op", mutation.OperationId);
                    // Zero or negative counts are rejected because Execute throws before writing a
                    // receipt with no legs; the live economy_entry row count must equal the
                    // recorded count exactly.
                    if (legs <= 0 || (long)count.ExecuteScalar()! != legs)
                    {
                        throw new InvalidDataException("Event receipt has an invalid ledger leg count.");
                    }
                }
                using (var source = DbSql.Command(db, tx, """
SELECT 1 FROM operation_source WHERE realm_id=$realm AND source_key=$source AND operation_id=$op
"""))
                {
                    source.Parameters.AddWithValue("$realm", realm);
                    source.Parameters.AddWithValue("$source", mutation.SourceKey);
                    source.Parameters.AddWithValue("$op", mutation.OperationId);
                    // The claim must exist for this exact realm, source key and operation triple.
                    if (source.ExecuteScalar() == null)
                    {
                        throw new InvalidDataException("Event receipt has no source claim.");
                    }
                }
                replay = true;
                return true;
            }
        }

        // With no receipt, the source key must be unclaimed by any operation in any realm, because
        // this query has no realm filter.
        using (var source = DbSql.Command(db, tx, "SELECT operation_id FROM operation_source WHERE source_key=$source"))
        {
            source.Parameters.AddWithValue("$source", mutation.SourceKey);
            if (source.ExecuteScalar() is string owner)
            {
                throw new EconomyOperationConflictException(
                    $"Natural event source already belongs to operation {owner}");
            }
        }
        // An OperationReceipts entry without a matching operation_receipt row means a half-written
        // operation, so it is reported as corrupt data rather than executed again.
        if (OperationReceipts.TryRead(db, tx, mutation.OperationId, out _))
        {
            throw new InvalidDataException("Event operation has an owner receipt without its economic receipt.");
        }
        result = null;
        return false;
    }

    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        // The actor check only runs for positive role ids; the role must belong to ActorAccount
        // and be among the pinned roles.
        if (mutation.ActorRoleId > 0)
        {
            using var actor = DbSql.Command(db, tx, "SELECT account FROM role WHERE id=$role");
            actor.Parameters.AddWithValue("$role", mutation.ActorRoleId);
            if (actor.ExecuteScalar() as string != mutation.ActorAccount ||
                !RolePins.Contains(mutation.ActorRoleId))
            {
                throw new EconomyOperationConflictException(
                    "Event actor is not a captured role of this account.");
            }
        }

        // Plain and delta entity writes are merged and deduplicated, and their revisions are read
        // before the child runs; these become the before revisions in the receipt.
        var entities = EntityWrites.Concat(EntityDeltaWrites).Distinct().ToArray();
        var observed = entities.Select(key => (OwnerRevisionValue)new OwnerRevisionReadPlan(key)
            .Execute(db, tx)).ToArray();
        // Both snapshots use the same catalog, keys and transaction, so their difference is
        // exactly what the child changed.
        var before = EconomySnapshotReader.ReadEventHoldings(db, tx, mutation.Catalog, RoleWrites, entities);
        var child = (object[])this.child.Execute(db, tx);
        var after = EconomySnapshotReader.ReadEventHoldings(db, tx, mutation.Catalog, RoleWrites, entities);
        var legs = BuildLegs(before, after, mutation);
        // A receipt must explain at least one movement; this also keeps TryReplay's legs > 0 check
        // consistent.
        if (legs.Count == 0)
        {
            throw new InvalidOperationException("Event economy envelope must explain an economic movement.");
        }

        string realm;
        using (var id = DbSql.Command(db, tx, "SELECT realm_id FROM economy_meta WHERE singleton=1"))
        {
            realm = id.ExecuteScalar() as string ?? throw new InvalidDataException("Missing economy realm.");
        }
        long sequence;
        // Incrementing and reading in one statement yields a single sequence number, shared by the
        // receipt and every leg row below.
        using (var seq = DbSql.Command(db, tx,
            "UPDATE economy_meta SET next_sequence=next_sequence+1 WHERE singleton=1 RETURNING next_sequence"))
        {
            sequence = (long)seq.ExecuteScalar()!;
        }
        // Wall-clock time is stored as recorded_utc_ms, while the frozen mutation time is stored
        // as effective_utc_ms; only the latter is compared on replay.
        var effectiveUtcMs = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        var mutated = MutatedRoleWrites(child).ToHashSet();
        var roleBefore = RoleWrites.Distinct()
            .Select(key => new
            {
                key.RoleId,
                key.Part,
                Epoch = ExpectedRevisions[key.RoleId].Epoch,
                Revision = ExpectedRevisions[key.RoleId].Revision(key.Part)
            })
            .ToArray();
        // A part's revision advances by one only if the child reports it mutated; e.g. revision 7
        // becomes 8, and an untouched part stays at 7.
        var roleAfter = roleBefore.Select(value => new
        {
            value.RoleId,
            value.Part,
            value.Epoch,
            Revision = checked(value.Revision + (mutated.Contains(RevisionStore.Role(value.RoleId, value.Part)) ? 1 : 0))
        }).ToArray();
        // Role epochs are written identically into the before and after documents, because
        // execution never changes an epoch.
        var roleEpochs = RolePins.Distinct()
            .Select(role => new { role, epoch = ExpectedRevisions[role].Epoch })
            .ToArray();
        var mutatedEntities = MutatedEntityWrites(child).Concat(MutatedEntityDeltaWrites(child)).ToHashSet();
        // A mutated entity gains one revision and is marked existing; e.g. an absent entity at
        // revision 0 becomes revision 1 with Exists true.
        var entityAfter = observed.Select(value => new OwnerRevisionValue(value.Key,
            checked(value.Revision + (mutatedEntities.Contains(value.Key) ? 1 : 0)),
            value.Exists || mutatedEntities.Contains(value.Key))).ToArray();

        using (var cmd = DbSql.Command(db, tx, """
INSERT INTO operation_receipt(operation_id,realm_id,commit_seq,actor_account,actor_role,command_kind,
    request_fingerprint,intent_hash,intent_payload,source_key,recorded_utc_ms,effective_utc_ms,outcome,
    child_receipts,before_revisions,after_revisions,leg_count)
VALUES($op,$realm,$seq,$account,$role,$kind,$fingerprint,$hash,$payload,$source,$recorded,$effective,
    $outcome,$children,$before,$after,$count)
"""))
        {
            cmd.Parameters.AddWithValue("$op", mutation.OperationId);
            cmd.Parameters.AddWithValue("$realm", realm);
            cmd.Parameters.AddWithValue("$seq", sequence);
            cmd.Parameters.AddWithValue("$account", mutation.ActorAccount);
            cmd.Parameters.AddWithValue("$role", mutation.ActorRoleId);
            cmd.Parameters.AddWithValue("$kind", mutation.CommandKind);
            cmd.Parameters.AddWithValue("$fingerprint", mutation.RequestFingerprint);
            cmd.Parameters.AddWithValue("$hash", mutation.IntentHash);
            cmd.Parameters.AddWithValue("$payload", mutation.IntentPayload);
            cmd.Parameters.AddWithValue("$source", mutation.SourceKey);
            cmd.Parameters.AddWithValue("$recorded", effectiveUtcMs);
            cmd.Parameters.AddWithValue("$effective", mutation.EffectiveUtcMs);
            cmd.Parameters.AddWithValue("$outcome", mutation.Outcome);
            // The encoded child results are what TryReplay later decodes and returns as the replay
            // result.
            cmd.Parameters.AddWithValue("$children", EconomyTransactionPlan.EncodeChildReceipts(child));
            cmd.Parameters.AddWithValue("$before", JsonSerializer.Serialize(new
            {
                roles = roleBefore,
                epochs = roleEpochs,
                entities = observed
            }));
            cmd.Parameters.AddWithValue("$after", JsonSerializer.Serialize(new
            {
                roles = roleAfter,
                epochs = roleEpochs,
                entities = entityAfter
            }));
            cmd.Parameters.AddWithValue("$count", legs.Count);
            cmd.ExecuteNonQuery();
        }
        // This row is what TryReplay's source lookups find, tying the natural source key to this
        // operation.
        using (var source = DbSql.Command(db, tx, """
INSERT INTO operation_source(realm_id,source_key,operation_id) VALUES($realm,$source,$op)
"""))
        {
            source.Parameters.AddWithValue("$realm", realm);
            source.Parameters.AddWithValue("$source", mutation.SourceKey);
            source.Parameters.AddWithValue("$op", mutation.OperationId);
            source.ExecuteNonQuery();
        }
        // Every leg shares the commit sequence, operation id and times of the receipt; leg_no
        // keeps the order BuildLegs produced.
        foreach (var leg in legs)
        {
            using var cmd = DbSql.Command(db, tx, """
INSERT INTO economy_entry(commit_seq,operation_id,leg_no,recorded_utc_ms,effective_utc_ms,
    owner_kind,owner_id,compartment_kind,compartment_key,instance_key,asset_kind,asset_id,asset_epoch,
    delta,reason_code,leg_kind,edge_no,before_fingerprint,after_fingerprint,source_key)
VALUES($seq,$op,$no,$recorded,$effective,$ownerKind,$owner,$part,$key,$instance,$assetKind,$asset,
    $epoch,$delta,$reason,$kind,$edge,$before,$after,$source)
""");
            cmd.Parameters.AddWithValue("$seq", sequence);
            cmd.Parameters.AddWithValue("$op", mutation.OperationId);
            cmd.Parameters.AddWithValue("$no", leg.LegNumber);
            cmd.Parameters.AddWithValue("$recorded", effectiveUtcMs);
            cmd.Parameters.AddWithValue("$effective", mutation.EffectiveUtcMs);
            cmd.Parameters.AddWithValue("$ownerKind", (int)leg.Location.Owner.Kind);
            cmd.Parameters.AddWithValue("$owner", leg.Location.Owner.Id);
            cmd.Parameters.AddWithValue("$part", (int)leg.Location.Compartment);
            cmd.Parameters.AddWithValue("$key", leg.Location.Key);
            cmd.Parameters.AddWithValue("$instance", leg.Location.Instance);
            cmd.Parameters.AddWithValue("$assetKind", (int)leg.Asset.Kind);
            cmd.Parameters.AddWithValue("$asset", leg.Asset.Id);
            cmd.Parameters.AddWithValue("$epoch", leg.Asset.Epoch);
            cmd.Parameters.AddWithValue("$delta", leg.Delta);
            cmd.Parameters.AddWithValue("$reason", (int)leg.Reason);
            cmd.Parameters.AddWithValue("$kind", (int)leg.Kind);
            cmd.Parameters.AddWithValue("$edge", leg.EdgeNumber);
            // Non-item assets carry null fingerprints, which are stored as SQL NULL.
            cmd.Parameters.AddWithValue("$before", (object?)leg.BeforeFingerprint ?? DBNull.Value);
            cmd.Parameters.AddWithValue("$after", (object?)leg.AfterFingerprint ?? DBNull.Value);
            cmd.Parameters.AddWithValue("$source", mutation.SourceKey);
            cmd.ExecuteNonQuery();
        }
        return child;
    }

    /// <summary>
    /// Derives, asset by asset, an ordered list of sink, source, transfer and metadata legs that
    /// exactly accounts for before-to-after holding changes, using the intent's costs and goods. It
    /// throws InvalidOperationException when the changes cannot be fully explained.
    /// </summary>
    internal static List<EconomyLeg> BuildLegs(
        Dictionary<(EconomyAsset Asset, EconomyLocation Location), EconomyHolding> before,
        Dictionary<(EconomyAsset Asset, EconomyLocation Location), EconomyHolding> after, EventEconomyMutation intent)
    {
        // Repeated deltas for the same owner and asset are summed into one expected net change.
        var expected = intent.OwnerDeltas.GroupBy(delta => (delta.Owner, delta.Asset))
            .ToDictionary(g => g.Key, g => g.Aggregate(0L, (n, delta) => checked(n + delta.Delta)));
        var keys = before.Keys.Concat(after.Keys).Distinct().ToArray();
        // Net change per owner and asset, summed over all its locations; a key missing from either
        // snapshot counts as quantity 0.
        var actual = keys.GroupBy(k => (k.Location.Owner, k.Asset)).ToDictionary(g => g.Key,
            g => g.Aggregate(0L, (n, k) => checked(n + (after.GetValueOrDefault(k)?.Quantity ?? 0) -
                (before.GetValueOrDefault(k)?.Quantity ?? 0))));
        // Absent entries compare as 0 on both sides; e.g. expected +5 for owner A passes when A's
        // locations changed by +8 and -3.
        if (expected.Keys.Concat(actual.Keys).Distinct().Any(k => expected.GetValueOrDefault(k) != actual.GetValueOrDefault(k)))
        {
            throw new InvalidOperationException("Event asset delta disagrees with the frozen beneficiaries.");
        }

        var legs = new List<EconomyLeg>();
        // Numbers transfer pairs across all assets; non-transfer legs use edge 0.
        var lineage = 0;
        // Assets named only in costs or goods are still visited, so a cost with no matching
        // holding change is caught by the checks below.
        foreach (var asset in keys.Select(k => k.Asset).Concat(intent.Costs.Select(q => q.Asset))
                     .Concat(intent.Goods.Select(q => q.Asset)).Distinct())
        {
            var changes = keys.Where(k => k.Asset == asset).Select(k => new Change(
                k.Location,
                before.GetValueOrDefault(k),
                after.GetValueOrDefault(k))).ToArray();
            // Fingerprints are tracked only for items; clearing them here means no metadata legs
            // are ever emitted for other assets.
            if (asset.Kind != EconomyAssetKind.Item)
            {
                foreach (var change in changes) change.CurrentFingerprint = null;
            }
            var cost = intent.Costs.Where(q => q.Asset == asset).Aggregate(0L, (n, q) => checked(n + q.Quantity));
            var goods = intent.Goods.Where(q => q.Asset == asset).Aggregate(0L, (n, q) => checked(n + q.Quantity));
            var removed = changes.Where(c => c.Remaining < 0).Aggregate(0L, (n, c) => checked(n - c.Remaining));
            var added = changes.Where(c => c.Remaining > 0).Aggregate(0L, (n, c) => checked(n + c.Remaining));
            // Net movement must equal goods minus cost; e.g. cost 10, goods 4, with locations
            // changing by -10 and +4, gives 4 - 10 = -6 on both sides.
            if (checked(added - removed) != checked(goods - cost))
            {
                throw new InvalidOperationException("Event faucet/sink mismatch.");
            }
            // The sink is the part of cost not covered by observed decreases. It is consumed
            // against opening holdings as a sink leg followed by a matching source leg, so the
            // holding nets unchanged while cost and goods both shrink; e.g. cost 5, goods 5, no
            // net change and an opening of 8 gives -5 then +5.
            var sink = Math.Max(0, cost - removed);
            foreach (var change in changes.Where(c => c.Before != null))
            {
                if (sink == 0) break;
                var q = Math.Min(sink, change.Before!.Quantity);
                Move(change, -q, EconomyLegKind.Sink, intent.SinkReason, terminal: false);
                Move(change, q, EconomyLegKind.Source, intent.SourceReason, terminal: false);
                sink -= q;
                cost -= q;
                goods -= q;
            }
            // The sink was larger than all opening holdings of this asset combined.
            if (sink != 0) throw new InvalidOperationException("Event cost exceeds concrete opening holdings.");

            // The remaining cost is charged to decreasing locations in order; a leg is terminal
            // when that location's change is fully explained.
            foreach (var from in changes.Where(c => c.Remaining < 0))
            {
                var remains = Math.Min(cost, -from.Remaining);
                if (remains == 0) continue;
                from.Remaining += remains;
                cost -= remains;
                Move(from, -remains, EconomyLegKind.Sink, intent.SinkReason, terminal: from.Remaining == 0);
            }
            // Goods are credited to increasing locations in the same greedy way.
            foreach (var to in changes.Where(c => c.Remaining > 0))
            {
                var arrives = Math.Min(goods, to.Remaining);
                if (arrives == 0) continue;
                to.Remaining -= arrives;
                goods -= arrives;
                Move(to, arrives, EconomyLegKind.Source, intent.SourceReason, terminal: to.Remaining == 0);
            }
            // Both must now be zero; leftover cost or goods means the observed changes cannot
            // absorb them.
            if (cost != 0 || goods != 0) throw new InvalidOperationException("Unexplained event source or sink.");

            // Remaining decreases are paired greedily with remaining increases; each pair gets a
            // fresh lineage number, and the two legs name each other as counterparty.
            foreach (var from in changes.Where(c => c.Remaining < 0))
            {
                foreach (var to in changes.Where(c => c.Remaining > 0))
                {
                    var quantity = Math.Min(-from.Remaining, to.Remaining);
                    if (quantity == 0) continue;
                    from.Remaining += quantity;
                    to.Remaining -= quantity;
                    lineage++;
                    Move(from, -quantity, EconomyLegKind.Transfer, intent.TransferReason,
                        from.Remaining == 0, lineage, to.Location);
                    Move(to, quantity, EconomyLegKind.Transfer, intent.TransferReason,
                        to.Remaining == 0, lineage, from.Location);
                }
            }
            // Any unmatched remainder means decreases and increases of this asset do not balance.
            if (changes.Any(c => c.Remaining != 0)) throw new InvalidOperationException("Unpaired event transfer.");
            // An item location whose tracked fingerprint still differs from its final one gets a
            // zero-delta metadata leg.
            foreach (var metadata in changes.Where(c => c.CurrentFingerprint != Fingerprint(c.After)))
            {
                Move(metadata, 0, EconomyLegKind.Metadata, EconomyReason.ItemMetadata, true);
            }
            continue;

            // These local functions capture the current asset and the shared legs list of this
            // iteration.
            string? Fingerprint(EconomyHolding? h) => asset.Kind == EconomyAssetKind.Item ? h?.Fingerprint : null;
            // Leg numbers come from legs.Count, so they run from 0 across all assets. A
            // non-terminal leg keeps the current fingerprint, falling back to the final one when
            // none is tracked yet, as for a new item. A terminal leg jumps to the final
            // fingerprint, and the result becomes the location's current fingerprint.
            void Move(Change change, long delta, EconomyLegKind kind, EconomyReason reason, bool terminal,
                int edgeNumber = 0, EconomyLocation? counterparty = null)
            {
                var before = asset.Kind == EconomyAssetKind.Item ? change.CurrentFingerprint : null;
                var after = asset.Kind != EconomyAssetKind.Item ? null :
                    terminal ? Fingerprint(change.After) : before ?? Fingerprint(change.After);
                legs.Add(new EconomyLeg(0, intent.OperationId, legs.Count, kind, reason, asset, change.Location,
                    delta, edgeNumber, counterparty, before, after, intent.SourceKey));
                change.CurrentFingerprint = after;
            }
        }
        return legs;
    }

    /// <summary>
    /// Mutable working state for one location of one asset; Remaining is driven to zero as legs
    /// explain the change.
    /// </summary>
    private sealed class Change
    {
        internal Change(EconomyLocation location, EconomyHolding? before, EconomyHolding? after)
        {
            Location = location;
            Before = before;
            After = after;
            // E.g. before 3 and after 7 gives +4; a missing side counts as 0.
            Remaining = checked((after?.Quantity ?? 0) - (before?.Quantity ?? 0));
            CurrentFingerprint = before?.Fingerprint;
        }

        internal EconomyLocation Location;
        internal EconomyHolding? Before;
        internal EconomyHolding? After;
        internal long Remaining;
        internal string? CurrentFingerprint;
    }
}
