/*
 * Wraps a role-item write plan so that one progression economy command commits atomically with an
 * operation receipt, a natural-source claim and a per-asset ledger. TryReplay looks up an earlier
 * receipt by operation id, checks that it matches this request and its stored legs, and returns
 * the stored child receipts. Execute instead runs the child plan between two holdings snapshots,
 * derives ledger legs from the difference plus the declared costs and goods, and inserts the
 * receipt, source claim and legs in the same transaction. Both paths call ValidateShape first, and
 * the write-set and revision queries are forwarded to the child plan.
 */
using System.Collections.Concurrent;
using System.Buffers.Binary;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Microsoft.Data.Sqlite;
using LansaNix.Server.Economy;

namespace LansaNix.Server.Accounts.Persistence
{
    /// <summary>
    /// Decorator around a RoleItemPlan; the only state of its own is the one-shot acknowledgement
    /// fault and the replay flag set by TryReplay.
    /// </summary>
    internal sealed class ProgressionEconomyTransactionPlan : DbPlan
    {
        private readonly RoleItemPlan child;
        private readonly EconomyMutation mutation;
        /// <summary>
        /// Held as an int so AfterCommit can clear it with Interlocked.Exchange; 1 means the next
        /// AfterCommit throws.
        /// </summary>
        private int pendingAcknowledgementFault;
        /// <summary>
        /// Stays false until TryReplay finds a matching committed receipt; Execute never sets it.
        /// </summary>
        private bool isReplay;
        /// <summary>
        /// Passing true arms a single simulated lost acknowledgement after commit; the default
        /// leaves the plan without that fault.
        /// </summary>
        public ProgressionEconomyTransactionPlan(RoleItemPlan child,
            EconomyMutation mutation, bool failAcknowledgementForTest = false) { this.child = child; this.mutation = mutation; pendingAcknowledgementFault = failAcknowledgementForTest ? 1 : 0; }

        /// <summary>
        /// Returns the role blob columns the child plan may guard or write for a command kind: the
        /// family's own columns plus four common task and library columns.
        /// </summary>
        internal static IReadOnlySet<string> AllowedBlobsForKind(string kind)
        {
            // The hyphenated root is the S1 command variant; its suffix is
            // wire context, not evidence for another catalogue.
            if (!EconomyMutation.IsProgressionKind(kind))
                throw new InvalidOperationException("Unknown C/D 13c command kind.");
            // Skips the six-character prefix and keeps the text before the first hyphen, so
            // "cd13c/season-reissue" becomes "season-reissue" and then the family "season".
            var family = kind[6..].Split('-')[0];
            var common = new[] { "library", "tasks", "task_runtime", "task_followup" };
            var familyBlobs = family switch
            {
                "life" => new[] { "lifejob", "life_restrict", "life_runtime", "bag_state" },
                "season" => new[] { "season_page", "season_page_meta", "season_refine", "season_talent" },
                "skill" => new[] { "skill_plans" },
                // The downstream cast creates its own mailbox/session rows; the
                // actor vector only guards settlement and ordering.
                "cast" => Array.Empty<string>(),
                _ => throw new InvalidOperationException("Unknown C/D 13c command kind."),
            };
            // Only the exact kind "cd13c/season-reissue" adds "mailbox"; every other season kind
            // stays within the page, refine and talent columns. The set compares ordinally, so a
            // column name that differs only in case is rejected.
            return familyBlobs.Concat(common).Concat(kind == "cd13c/season-reissue" ? new[] { "mailbox" } : [])
                .ToHashSet(StringComparer.Ordinal);
        }

        /// <summary>
        /// Chooses the reason codes for sink and source legs from the same family prefix as
        /// AllowedBlobsForKind. It does not call IsProgressionKind itself, so an unknown family
        /// surfaces here as InvalidDataException.
        /// </summary>
        internal static (EconomyReason Cost, EconomyReason Source) Reasons(string kind)
        {
            return kind[6..].Split('-')[0] switch
            {
                "life" => (EconomyReason.LifeCost, EconomyReason.LifeGoods),
                "season" => (EconomyReason.SeasonCost, kind.Contains("refund", StringComparison.Ordinal) ? EconomyReason.SeasonRefund : EconomyReason.SeasonGoods),
                "skill" => (EconomyReason.SkillPlanCost, EconomyReason.SkillPlanRefund),
                "cast" => (EconomyReason.CastAdmissionCost, EconomyReason.CastAdmissionRefund),
                _ => throw new System.IO.InvalidDataException("Unknown C/D 13c reason namespace."),
            };
        }

        internal override bool IsReplay { get { return isReplay; } }
        internal override void AfterCommit()
        {
            // Exchange clears the flag while reading it, so the test fault fires on the first
            // AfterCommit only and later calls return normally, even when they race.
            if (Interlocked.Exchange(ref pendingAcknowledgementFault, 0) != 0)
                throw new IOException("Test-only lost economy commit acknowledgement.");
        }

        internal override int Bytes { get {
                // Size estimate: twice the child's size, a fixed 4096, the intent and outcome
                // blobs, and 256 per cost or goods entry. For example child 1000, payload 200,
                // outcome 100 and 3 costs plus 2 goods give 2000+4096+200+100+1280 = 7676.
                // Overflow throws instead of wrapping.
                return checked(child.Bytes*2+4096+mutation.IntentPayload.Length+mutation.Outcome.Length
                    +((mutation.Costs.Count+mutation.Goods.Count)*256));
            } }
        internal override string Label { get { return "economy/"+mutation.CommandKind; } }
        /// <summary>
        /// The write and pin sets are the child's own, so ValidateShape checks these through the
        /// wrapper against the actor role.
        /// </summary>
        internal override IReadOnlyList<RoleRevisionKey> RoleWrites { get { return child.RoleWrites; } }
        internal override IReadOnlyList<long> RolePins { get { return child.RolePins; } }
        internal override IReadOnlyList<OwnerRevisionKey> EntityWrites { get { return child.EntityWrites; } }
        internal override IReadOnlyList<OwnerRevisionKey> EntityDeltaWrites { get { return child.EntityDeltaWrites; } }
        internal override IReadOnlyList<RoleRevisionKey> MutatedRoleWrites(object result) { return child.MutatedRoleWrites(result); }
        internal override IReadOnlyList<OwnerRevisionKey> MutatedEntityWrites(object result) { return child.MutatedEntityWrites(result); }
        internal override IReadOnlyList<OwnerRevisionKey> MutatedEntityDeltaWrites(object result) { return child.MutatedEntityDeltaWrites(result); }
        internal override void ResolveRoleWrites(AccountStore accounts) { child.ResolveRoleWrites(accounts); }

        /// <summary>
        /// Returns true with the stored child receipts when this operation id already committed
        /// with the same actor, kind, fingerprint, intent, source and outcome. Returns false when
        /// the id is unknown and its source key is unclaimed. Any mismatch throws instead of
        /// re-executing.
        /// </summary>
        internal override bool TryReplay(SqliteConnection db, SqliteTransaction tx, out object result)
        {
            ValidateShape();
            using (var cmd = DbSql.Command(db, tx,
                "SELECT realm_id,actor_account,actor_role,command_kind,request_fingerprint,intent_hash,\r\n"
              + "       intent_payload,source_key,outcome,child_receipts,leg_count\r\n"
              + "FROM operation_receipt WHERE operation_id=$op"
            ))
            {
                cmd.Parameters.AddWithValue("$op", mutation.OperationId);
                using (var r = cmd.ExecuteReader())
                {
                if (!r.Read()) {
                    // The append-only source claim covers only a committed
                    // result. An absent operation must still prove its natural
                    // key is free; otherwise a damaged outcome could vanish and
                    // an unrelated retry would be falsely acknowledged.
                    r.Close();
                    using var sourceCmd = DbSql.Command(db, tx,
                        "SELECT operation_id FROM operation_source WHERE source_key=$key");
                    sourceCmd.Parameters.AddWithValue("$key", mutation.SourceKey);
                    // A source key already bound to another operation id means the same natural
                    // action committed under a different id, so the request is refused rather than
                    // run twice.
                    var bound = sourceCmd.ExecuteScalar() as string;
                    if (bound != null) throw new EconomyOperationConflictException(
                        "Natural source already committed by operation " + bound);
                    result = null!; return false; }
                // Every identifying column must match the incoming mutation; intent and outcome
                // are compared through ReceiptBlobs, which also receive the stored payload and the
                // legacy intent flag.
                if (r.GetString(1)!=mutation.ActorAccount || r.GetInt64(2)!=mutation.ActorRoleId
                  || r.GetString(3)!=mutation.CommandKind || r.GetString(4)!=mutation.RequestFingerprint
                  || !ReceiptBlobs.SameIntent(r.GetString(5), (byte[])r.GetValue(6),
                      mutation.IntentHash, mutation.IntentPayload, mutation.LegacyIntent)
                  || r.GetString(7)!=mutation.SourceKey
                  || !ReceiptBlobs.SameOutcome((byte[])r.GetValue(8), (byte[])r.GetValue(6),
                      mutation.Outcome))
                    throw new EconomyOperationConflictException("Committed operation ID belongs to another actor or intent.");
                // The stored child receipts go through the same ValidateResults as fresh ones, so
                // a damaged blob fails the replay instead of being acknowledged.
                var realm=r.GetString(0); var children=EconomyTransactionPlan.DecodeChildReceipts((byte[])r.GetValue(9));
                ValidateResults(children); var legs=r.GetInt32(10); if(legs<0) throw new System.IO.InvalidDataException("Negative family ledger leg count.");
                    // The reader is closed before the realm, source claim and ledger legs are
                    // checked with further commands in the same transaction. isReplay is set only
                    // after every check has passed.
                    r.Close(); ValidateSource(db,tx,realm); ValidateLegCount(db,tx,mutation.OperationId,legs);
                    result=children; isReplay=true; return true; } } }
        /// <summary>
        /// Creates the receipt, source claim and ledger rows around the child's own writes, all
        /// inside the caller's transaction. A throw anywhere here leaves the whole transaction
        /// uncommitted by this method.
        /// </summary>
        internal override object Execute(SqliteConnection db, SqliteTransaction tx)
        {
            ValidateShape();
            // The role must exist and belong to the mutation's account; a missing role yields null
            // and is refused the same way as a foreign owner.
            using (var ownerCmd = DbSql.Command(db, tx, "SELECT account FROM role WHERE id=$role"))
            {
                ownerCmd.Parameters.AddWithValue("$role", mutation.ActorRoleId);
                var owner = ownerCmd.ExecuteScalar() as string;
                if (owner == null || owner != mutation.ActorAccount) throw new EconomyOperationConflictException("Authenticated account does not own the family role.");
            }
            string realm; using (var c=DbSql.Command(db,tx,"SELECT realm_id FROM economy_meta WHERE singleton=1")) realm=c.ExecuteScalar() as string ?? throw new InvalidDataException("Missing economy realm.");
            // Holdings are read immediately before and after the child plan runs on the same
            // transaction, so the difference between the two snapshots holds only this command's
            // effects.
            var before=ReadHoldings(db,tx); var children=(object[])child.Execute(db,tx); ValidateResults(children);
            var after=ReadHoldings(db,tx); var legs=BuildLegs(before,after); long sequence;
            // The commit sequence is taken by incrementing the singleton watermark and using the
            // new value, so it is allocated only after the legs have been built successfully.
            using(var cmd=DbSql.Command(db,tx,"UPDATE economy_meta SET next_sequence=next_sequence+1 WHERE singleton=1 RETURNING next_sequence")) sequence=(long?)cmd.ExecuteScalar() ?? throw new InvalidDataException("Missing economy watermark.");
            var recorded=DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            // Before-revisions cover each distinct written part of the actor role, sorted
            // ordinally and read from the expected revision vector. A missing vector or missing
            // actor entry throws.
            var role=ExpectedRevisions?[mutation.ActorRoleId] ?? throw new InvalidOperationException("Missing role vector."); var builder=role; var watermarks=RoleWrites.Select(x=>x.Part).Distinct(StringComparer.Ordinal).Order(StringComparer.Ordinal).ToDictionary(part=>part,builder.Revision,StringComparer.Ordinal);
            // Each written part is expected to advance by exactly one revision; for example
            // inventory at 41 is recorded as 42 in the after-revisions.
            var after2=watermarks.ToDictionary(x=>x.Key,x=>checked(x.Value+1),StringComparer.Ordinal);
            using(var cmd=DbSql.Command(db,tx,"INSERT INTO operation_receipt(operation_id,realm_id,commit_seq,actor_account,actor_role,command_kind,\r\n    request_fingerprint,intent_hash,intent_payload,source_key,recorded_utc_ms,effective_utc_ms,outcome,\r\n    child_receipts,before_revisions,after_revisions,leg_count)\r\n"
              +"VALUES($op,$realm,$seq,$account,$role,$kind,$fingerprint,$hash,$payload,$source,$recorded,$effective,\r\n    $outcome,$children,$before,$after,$count)"))
            { cmd.Parameters.AddWithValue("$op",mutation.OperationId); cmd.Parameters.AddWithValue("$realm",realm); cmd.Parameters.AddWithValue("$seq",sequence);
              cmd.Parameters.AddWithValue("$account",mutation.ActorAccount); cmd.Parameters.AddWithValue("$role",mutation.ActorRoleId); cmd.Parameters.AddWithValue("$kind",mutation.CommandKind);
              cmd.Parameters.AddWithValue("$fingerprint",mutation.RequestFingerprint); cmd.Parameters.AddWithValue("$hash",mutation.IntentHash);
              cmd.Parameters.AddWithValue("$payload",mutation.IntentPayload); cmd.Parameters.AddWithValue("$source",mutation.SourceKey); cmd.Parameters.AddWithValue("$recorded",recorded);
              cmd.Parameters.AddWithValue("$effective",mutation.EffectiveUtcMs); cmd.Parameters.AddWithValue("$outcome",mutation.Outcome); cmd.Parameters.AddWithValue("$children",EconomyTransactionPlan.EncodeChildReceipts(children));
              // Both revision snapshots share the role id, epoch and deleted flag; only the
              // per-part map differs between before and after.
              cmd.Parameters.AddWithValue("$before",JsonSerializer.Serialize(new{role=role.RoleId,epoch=role.Epoch,deleted=role.Deleted,parts=watermarks})); cmd.Parameters.AddWithValue("$after",JsonSerializer.Serialize(new{role=role.RoleId,epoch=role.Epoch,deleted=role.Deleted,parts=after2}));
              cmd.Parameters.AddWithValue("$count",legs.Count); cmd.ExecuteNonQuery(); }
            // Claims the natural source key for this operation; TryReplay later relies on this row
            // both to refuse a second id and to confirm a replayed receipt.
            using(var cmd=DbSql.Command(db,tx,"INSERT INTO operation_source(realm_id,source_key,operation_id) VALUES($realm,$key,$op)")) { cmd.Parameters.AddWithValue("$realm",realm); cmd.Parameters.AddWithValue("$key",mutation.SourceKey); cmd.Parameters.AddWithValue("$op",mutation.OperationId); cmd.ExecuteNonQuery(); }
            // Each leg carries the commit sequence and the operation's timestamps; fingerprints
            // are written as NULL when absent.
            foreach(var leg in legs) using(var cmd=DbSql.Command(db,tx,"INSERT INTO economy_entry(commit_seq,operation_id,leg_no,recorded_utc_ms,effective_utc_ms,\r\n    owner_kind,owner_id,compartment_kind,compartment_key,instance_key,asset_kind,asset_id,asset_epoch,\r\n    delta,reason_code,leg_kind,edge_no,before_fingerprint,after_fingerprint,source_key)\r\n"
              +"VALUES($seq,$op,$no,$recorded,$effective,$ownerKind,$owner,$compartment,$key,$instance,$assetKind,\r\n    $asset,$epoch,$delta,$reason,$legKind,$edge,$before,$after,$source)"))
            { cmd.Parameters.AddWithValue("$seq",sequence); cmd.Parameters.AddWithValue("$op",mutation.OperationId); cmd.Parameters.AddWithValue("$no",leg.LegNumber); cmd.Parameters.AddWithValue("$recorded",recorded); cmd.Parameters.AddWithValue("$effective",mutation.EffectiveUtcMs);
              cmd.Parameters.AddWithValue("$ownerKind",(int)leg.Location.Owner.Kind); cmd.Parameters.AddWithValue("$owner",leg.Location.Owner.Id); cmd.Parameters.AddWithValue("$compartment",(int)leg.Location.Compartment); cmd.Parameters.AddWithValue("$key",leg.Location.Key); cmd.Parameters.AddWithValue("$instance",leg.Location.Instance); cmd.Parameters.AddWithValue("$assetKind",(int)leg.Asset.Kind); cmd.Parameters.AddWithValue("$asset",leg.Asset.Id); cmd.Parameters.AddWithValue("$epoch",leg.Asset.Epoch); cmd.Parameters.AddWithValue("$delta",leg.Delta); cmd.Parameters.AddWithValue("$reason",(int)leg.Reason); cmd.Parameters.AddWithValue("$legKind",(int)leg.Kind); cmd.Parameters.AddWithValue("$edge",leg.EdgeNumber); cmd.Parameters.AddWithValue("$before",leg.BeforeFingerprint ?? (object)DBNull.Value); cmd.Parameters.AddWithValue("$after",leg.AfterFingerprint ?? (object)DBNull.Value); cmd.Parameters.AddWithValue("$source",mutation.SourceKey); cmd.ExecuteNonQuery(); }
            return children; }

        /// <summary>
        /// Accepts only a child of 1 to 32 parts: an ItemDeltaWritePlan first, then progress writes
        /// or allow-listed blob writes. It also requires allow-listed blob guards, a single pin on
        /// the actor role, and role writes limited to that role that include its inventory.
        /// </summary>
        private void ValidateShape()
        {
            if (!mutation.IsProgression)
                throw new InvalidOperationException("Unknown C/D 13c command kind.");
            // The mutation must carry the fingerprint of exactly this child plan, so an intent
            // cannot be paired with a different detached plan.
            if (mutation.PlanFingerprint != EventPlanFingerprint.Capture(child))
                throw new InvalidOperationException("Progression intent does not bind its detached plan.");
            var allowedBlobs = AllowedBlobsForKind(mutation.CommandKind);
            // The number of distinct role write keys must equal the number of parts, and entity
            // writes of either kind are refused.
            if (!mutation.IsProgression || child.Parts.Count<1 || child.Parts.Count>32
              || child.Parts[0] is not ItemDeltaWritePlan || child.Parts.Skip(1).Any(part=>(part is not RoleProgressWritePlan) && (part is not RoleBlobWritePlan blob || !allowedBlobs.Contains(blob.Column)))
              || child.Guards.Any(guard=>guard is not RoleBlobGuardPlan blob || !allowedBlobs.Contains(blob.Column)) || RolePins.Count!=1 || RolePins[0]!=mutation.ActorRoleId
              || RoleWrites.Any(key=>key.RoleId!=mutation.ActorRoleId || key.Part!="inventory" && key.Part!="progress" && !allowedBlobs.Contains(key.Part))
              || !RoleWrites.Contains(RevisionStore.Role(mutation.ActorRoleId,"inventory")) || RoleWrites.Distinct().Count()!=child.Parts.Count || EntityWrites.Count!=0 || EntityDeltaWrites.Count!=0)
                throw new InvalidOperationException("C/D 13c economy requires actor ItemDelta then allowlisted role state."); }
        /// <summary>
        /// A season reissue reads event holdings through the frozen catalogue and the role write
        /// keys, and fails without a catalogue; every other kind reads the actor role's assets
        /// directly.
        /// </summary>
        private Dictionary<(EconomyAsset,EconomyLocation),EconomyHolding> ReadHoldings(SqliteConnection db,SqliteTransaction tx)
            => mutation.CommandKind=="cd13c/season-reissue"
                ? EconomySnapshotReader.ReadEventHoldings(db,tx,mutation.ProgressionCatalog ?? throw new InvalidOperationException("Reissue requires a frozen catalogue."),RoleWrites,[])
                : EconomyRoleAssetRead.Read(db,tx,mutation.ActorRoleId);
        /// <summary>
        /// Child receipts must match the parts one for one: the first is an array of exactly the
        /// item delta's expected count of distinct positive ids, and each later one is the int 1.
        /// </summary>
        internal void ValidateResults(object[] values)
        {
            if (values.Length!=child.Parts.Count || values[0] is not long[] rows || rows.Length!=((ItemDeltaWritePlan)child.Parts[0]).ExpectedReceiptCount || rows.Any(id=>id<=0) || rows.Distinct().Count()!=rows.Length
              || values.Skip(1).Any(value=>value is not int status || status!=1))
                throw new InvalidDataException("Family typed child receipts are invalid.");
        }
        /// <summary>
        /// Replay check that the receipt's realm is still the store's current realm and that its
        /// source claim row, with the same realm, key and operation, still exists.
        /// </summary>
        private void ValidateSource(SqliteConnection db,SqliteTransaction tx,string realm)
        {
            using var cmd=DbSql.Command(db,tx,"SELECT realm_id FROM economy_meta WHERE singleton=1"); var actual=cmd.ExecuteScalar() as string;
            if (actual is null || actual!=realm) throw new InvalidDataException("Foreign economy realm receipt.");
            using var source=DbSql.Command(db,tx,"SELECT 1 FROM operation_source WHERE realm_id=$realm AND source_key=$key AND operation_id=$op");
            source.Parameters.AddWithValue("$realm",realm); source.Parameters.AddWithValue("$key",mutation.SourceKey); source.Parameters.AddWithValue("$op",mutation.OperationId);
            if (source.ExecuteScalar()==null) throw new InvalidDataException("Family receipt lost natural source claim.");
        }
        /// <summary>
        /// Confirms the ledger holds exactly the claimed number of legs for the operation, numbered
        /// from 0 up to claimed-1. For claimed 3, legs 0,1,2 pass and 0,1,3 fail on the maximum;
        /// for claimed 0 only the zero count is checked.
        /// </summary>
        internal static void ValidateLegCount(SqliteConnection db,SqliteTransaction tx,string operation,int claimed)
        {
            using var cmd=DbSql.Command(db,tx,"SELECT COUNT(*),MIN(leg_no),MAX(leg_no) FROM economy_entry WHERE operation_id=$op");
            cmd.Parameters.AddWithValue("$op",operation); using var r=cmd.ExecuteReader();
            if(!r.Read()||r.GetInt64(0)!=claimed||(claimed>0&&(r.GetInt64(1)!=0||r.GetInt64(2)!=claimed-1))) throw new InvalidDataException("Family receipt has missing or nonconsecutive ledger legs.");
        }

        /// <summary>
        /// Builds the ledger for one command by splitting each asset's before/after change into
        /// sinks for the declared costs, sources for the declared goods, relocations and metadata
        /// changes, and throws when these cannot account for the observed holdings.
        /// </summary>
        private List<EconomyLeg> BuildLegs(Dictionary<(EconomyAsset,EconomyLocation),EconomyHolding> before,
            Dictionary<(EconomyAsset,EconomyLocation),EconomyHolding> after)
        {
            var costs = FoldQuantities(mutation.Costs); var goods = FoldQuantities(mutation.Goods);
            var legs = new List<EconomyLeg>(); var edgeSlot = 0;
            var reasons = Reasons(mutation.CommandKind);
            // Visits every asset that appears in either snapshot or in the costs or goods, ordered
            // by kind and then id, so leg numbers and edge numbers are deterministic.
            foreach (var asset in before.Keys.Select(x => x.Item1).Concat(after.Keys.Select(x => x.Item1))
                .Concat(costs.Keys).Concat(goods.Keys).Distinct().OrderBy(x => x.Kind).ThenBy(x => x.Id))
            {
                // Remaining wrappers let the passes below use up quantities without changing the
                // snapshot holdings; both sides are ordered by location key.
                var old = before.Values.Where(x => x.Asset == asset).OrderBy(x => x.Location.Key, StringComparer.Ordinal)
                    .Select(x => new Remaining(x)).ToArray();
                var new_ = after.Values.Where(x => x.Asset == asset).OrderBy(x => x.Location.Key, StringComparer.Ordinal)
                    .Select(x => new Remaining(x)).ToArray();
                var paidTotal = costs.GetValueOrDefault(asset); var gainedTotal = goods.GetValueOrDefault(asset);
                var afterTotal = new_.Sum(x => x.Quantity);
                var beforeTotal = old.Sum(x => x.Quantity);
                // The net change must equal goods minus costs. For example before 10 and after 7
                // with cost 5 and goods 2 gives -3 on both sides.
                if (checked(afterTotal - beforeTotal != gainedTotal - paidTotal))
                    throw new InvalidOperationException($"Family semantic cost/goods disagree with committed asset {asset}.");
                var transfers = new List<(EconomyHolding Old, EconomyHolding New, long Quantity)>();
                // First pass pairs quantities that stayed in place: items pair by instance and
                // other assets by identical location.
                foreach (var before0 in old)
                    foreach (var after0 in new_.Where(x => x.Quantity > 0
                        && (asset.Kind == EconomyAssetKind.Item ? x.Holding.Location.Instance == before0.Holding.Location.Instance : x.Holding.Location == before0.Holding.Location)))
                    {
                        // A zero minimum can only come from an exhausted old holding, because
                        // candidates are filtered to positive quantities, so the inner loop stops
                        // for that holding.
                        var transfer = Math.Min(before0.Quantity, after0.Quantity); if (transfer == 0) break;
                        transfers.Add((before0.Holding, after0.Holding, transfer)); before0.Quantity -= transfer; after0.Quantity -= transfer;
                    }
                // Costs are charged against old quantities left over after the stay pairing, in
                // location-key order; each sink leg's after fingerprint is whatever remains at
                // that location.
                foreach (var holding in old)
                {
                    var amount = Math.Min(paidTotal, holding.Quantity); if (amount == 0) continue;
                    Emit(legs,ref edgeSlot,EconomyLegKind.Sink,reasons.Cost,asset,holding.Holding.Location,
                        -amount,0,holding.Holding.Fingerprint,after.GetValueOrDefault((asset, holding.Holding.Location))?.Fingerprint); holding.Quantity -= amount; paidTotal -= amount;
                }
                // Goods are credited to new quantities that the stay pairing did not cover.
                foreach (var holding in new_)
                {
                    var amount = Math.Min(gainedTotal, holding.Quantity); if (amount == 0) continue;
                    Emit(legs,ref edgeSlot,EconomyLegKind.Source,reasons.Source,asset,holding.Holding.Location,
                        amount,0,before.GetValueOrDefault((asset, holding.Holding.Location))?.Fingerprint,holding.Holding.Fingerprint); holding.Quantity -= amount; gainedTotal -= amount;
                }
                // When cost and goods of one asset both remain, they are netted against
                // carried-over quantity. For example 10 held at A before and after, cost 3 and
                // goods 3 gives a -3 sink and a +3 source at A and leaves a 7-unit stay.
                if (paidTotal > 0 && gainedTotal > 0)
                    for (var transfer=0; transfer<transfers.Count; transfer++)
                    {
                        var match=transfers[transfer]; var amount=Math.Min(Math.Min(paidTotal,gainedTotal),match.Quantity); if(amount==0) continue;
                        Emit(legs,ref edgeSlot,EconomyLegKind.Sink,reasons.Cost,asset,match.Old.Location,-amount,0,match.Old.Fingerprint,match.Old.Fingerprint);
                        Emit(legs,ref edgeSlot,EconomyLegKind.Source,reasons.Source,asset,match.New.Location,amount,0,match.New.Fingerprint,match.New.Fingerprint);
                        transfers[transfer]=(match.Old,match.New,match.Quantity-amount); paidTotal-=amount; gainedTotal-=amount;
                        if(paidTotal==0||gainedTotal==0)break;
                    }
                // Any cost or goods still left means the declared amounts exceed what the holdings
                // can explain.
                if (paidTotal != 0 || gainedTotal != 0) throw new InvalidOperationException("Semantic amount exceeds concrete holdings.");
                // Old quantity still unpaired is moved to a new holding, preferring the same item
                // instance and then the same location; with no new quantity left it throws.
                foreach (var old0 in old.Where(x => x.Quantity > 0))
                {
                    while(old0.Quantity>0)
                    {
                        var new0 = new_.Where(x => x.Quantity > 0).OrderByDescending(x=>asset.Kind==EconomyAssetKind.Item && x.Holding.Location.Instance==old0.Holding.Location.Instance).ThenByDescending(x=>x.Holding.Location==old0.Holding.Location).FirstOrDefault() ?? throw new InvalidOperationException("Unmatched family asset holding.");
                        var transfer = Math.Min(old0.Quantity, new0.Quantity);transfers.Add((old0.Holding,new0.Holding,transfer));
                        old0.Quantity -= transfer; new0.Quantity -= transfer;
                    }
                }
                // Every closing quantity must have been matched by now.
                if (new_.Any(x => x.Quantity != 0)) throw new InvalidOperationException("Unmatched family closing asset.");
                foreach (var match in transfers)
                    if(match.Quantity==0)continue;
                    else if (match.Old.Location == match.New.Location)
                    {
                        // An in-place pair gets a metadata leg only when its fingerprint changed
                        // and no other leg or relocation already touches that location.
                        if (match.Old.Fingerprint != match.New.Fingerprint && !legs.Any(leg => leg.Asset == asset && leg.Location == match.Old.Location)
                            && !transfers.Any(other => other.Old.Location != other.New.Location && (other.Old.Location == match.Old.Location || other.New.Location == match.Old.Location)))
                            Emit(legs,ref edgeSlot,EconomyLegKind.Metadata,EconomyReason.ItemMetadata,asset,match.Old.Location,0,0,match.Old.Fingerprint,match.New.Fingerprint);
                    }
                    else { var edge = ++edgeSlot; Emit(legs,ref edgeSlot,EconomyLegKind.Transfer,EconomyReason.InventoryRelocation,asset,match.Old.Location,-match.Quantity,edge,match.Old.Fingerprint,after.GetValueOrDefault((asset, match.Old.Location))?.Fingerprint); Emit(legs,ref edgeSlot,EconomyLegKind.Transfer,EconomyReason.InventoryRelocation,asset,match.New.Location,match.Quantity,edge,before.GetValueOrDefault((asset, match.New.Location))?.Fingerprint,match.New.Fingerprint); }
            }
            // For item legs, fingerprints are chained per asset and location in leg order: the
            // first leg starts at the before-holding print and the last ends at the after-holding
            // print.
            foreach (var pair in legs.Select((leg,index)=>(leg,index)).Where(x=>x.leg.Asset.Kind==EconomyAssetKind.Item)
                .GroupBy(x=>(x.leg.Asset,x.leg.Location)))
            {
                // Boundaries between legs use the before print, or the after print when the
                // location was empty before. With two legs and prints B then A, the chain reads
                // B→B then B→A.
                var beforePrint=before.GetValueOrDefault((pair.Key))?.Fingerprint; var afterPrint=after.GetValueOrDefault((pair.Key))?.Fingerprint; var nonNoop=beforePrint??afterPrint;
                var indexes=pair.Select(x=>x.index).Order().ToArray();
                for(var p=0;p<indexes.Length;p++)
                {
                    var edge=indexes[p];
                    legs[edge]=legs[edge] with{BeforeFingerprint=p==0?beforePrint:nonNoop,AfterFingerprint=p==indexes.Length-1?afterPrint:nonNoop};
                }
            }
            return legs;
        }
        /// <summary>
        /// Sums quantities per asset, so duplicate entries merge; for example 3 and 4 of one asset
        /// give 7. Overflow throws.
        /// </summary>
        internal static Dictionary<EconomyAsset,long> FoldQuantities(IReadOnlyList<EconomyQuantity> quantities)
        { var result=new Dictionary<EconomyAsset,long>(); foreach(var q in quantities) result[q.Asset]=checked(result.GetValueOrDefault(q.Asset)+q.Quantity); return result; }
        /// <summary>
        /// Leg numbers come from the list position, giving the consecutive 0-based numbering that
        /// ValidateLegCount checks on replay. Fingerprints are kept only for item assets and are
        /// null otherwise.
        /// </summary>
        private void Emit(List<EconomyLeg> legs,ref int edgeSlot,EconomyLegKind kind,EconomyReason reason,EconomyAsset asset,EconomyLocation location,long delta,int edgeNumber,string? prior,string? next)
            => legs.Add(new EconomyLeg(0,mutation.OperationId,legs.Count,kind,reason,asset,location,delta,edgeNumber,null,
                asset.Kind==EconomyAssetKind.Item?prior:null,asset.Kind==EconomyAssetKind.Item?next:null,mutation.SourceKey));
        /// <summary>
        /// Mutable quantity counter over one holding, used up by the matching passes in BuildLegs.
        /// </summary>
        private sealed class Remaining {
            public Remaining(EconomyHolding holding) { Holding=holding; Quantity=holding.Quantity; }
            internal EconomyHolding Holding { get; }
            internal long Quantity { get; set; }
        }
    }
}
