/*
 * Wraps a child role/item plan so its database writes commit together with an economy journal: a
 * receipt row, a source-key claim and one ledger entry per concrete holding movement. When a
 * receipt for the operation id already exists, TryReplay checks that the stored actor, intent and
 * outcome match and returns the recorded child results instead of running the child again. Execute
 * snapshots entity revisions and economic holdings, runs the child, and snapshots holdings again.
 * It then requires every observed change to be explained by the envelope's declared effects before
 * writing the journal. Revision-key queries are forwarded to the child, and IsReplay reports a
 * field set only by a successful replay.
 */
using System.Globalization;
using System.Numerics;
using System.Text.Json;
using Microsoft.Data.Sqlite;
using LansaNix.Server.Economy;

namespace LansaNix.Server.Accounts.Persistence;

internal sealed class EconomyEnvelopePlan : DbPlan
{
    /// <summary>
    /// Child plan that performs the actual row writes; its write and pin sets are forwarded
    /// unchanged, and its per-part results become the stored child receipts.
    /// </summary>
    readonly RoleItemPlan child;
    readonly EconomyEnvelope envelope; readonly EconomyCatalog catalog;
    /// <summary>
    /// pendingAcknowledgementFault is 1 when a single simulated acknowledgement failure is armed;
    /// replay becomes true only after TryReplay finds a matching committed receipt.
    /// </summary>
    int pendingAcknowledgementFault; bool replay;
    public EconomyEnvelopePlan(RoleItemPlan child,EconomyEnvelope envelope,EconomyCatalog catalog,bool failAcknowledgementForTest=false)
    {
        this.child=child;this.envelope=envelope;this.catalog=catalog;
        pendingAcknowledgementFault=failAcknowledgementForTest?1:0;
    }
    internal override string OperationId=>envelope.OperationId;
    internal override bool OwnsOperationReceipt=>true;
    internal override bool IsReplay=>replay;
    internal override void AfterCommit()
    {
        // Exchange resets the flag atomically, so only the first AfterCommit call throws, even
        // under concurrent calls; later calls return normally.
        if(Interlocked.Exchange(ref pendingAcknowledgementFault,0)!=0)
            throw new IOException("Test-only lost economy commit acknowledgement.");
    }

    /// <summary>
    /// Size estimate is double the child's bytes, plus 4096, the intent payload and outcome
    /// lengths, and 256 per effect. For example, child 1000, payload 200, outcome 50 and 3 effects
    /// give 2000+4096+200+50+768=7114. checked raises OverflowException instead of wrapping.
    /// </summary>
    internal override int Bytes=>checked(child.Bytes*2+4096+envelope.IntentPayload.Length+envelope.Outcome.Length+envelope.Effects.Count*256);
    internal override string Label=>"economy/"+envelope.CommandKind;
    internal override IReadOnlyList<RoleRevisionKey> RoleWrites=>child.RoleWrites;
    internal override IReadOnlyList<long> RolePins=>child.RolePins;
    internal override IReadOnlyList<OwnerRevisionKey> EntityWrites=>child.EntityWrites;
    internal override IReadOnlyList<OwnerRevisionKey> EntityDeltaWrites=>child.EntityDeltaWrites;
    internal override IReadOnlyList<RoleRevisionKey> MutatedRoleWrites(object result)=>
        child.MutatedRoleWrites(result);
    internal override IReadOnlyList<OwnerRevisionKey> MutatedEntityWrites(object result)
        =>child.MutatedEntityWrites(result);
    internal override IReadOnlyList<OwnerRevisionKey> MutatedEntityDeltaWrites(object result)
        =>child.MutatedEntityDeltaWrites(result);
    internal override void ResolveRoleWrites(AccountStore accounts)=>child.ResolveRoleWrites(accounts);
    internal override bool TryReplay(SqliteConnection db,SqliteTransaction tx,out object result)
    {
        // Both replay and execution require the typed child intent; an unbound envelope fails
        // before any query runs.
        if(!envelope.HasChildIntent)throw new InvalidOperationException("E05d typed child intent was not bound.");
        using var command=DbSql.Command(db,tx,
            "SELECT actor_account,actor_role,command_kind,request_fingerprint,source_key,intent_hash,intent_payload,\r\n"+
            "    outcome,child_receipts,leg_count,realm_id FROM operation_receipt WHERE operation_id=$op");
        command.Parameters.AddWithValue("$op",envelope.OperationId);
        using(var reader=command.ExecuteReader())
        {
            if(reader.Read())
            {
                // Every stored identity field must equal the envelope; the same operation id with
                // a different actor, command, fingerprint, source key, intent or outcome is a
                // conflict, not a replay.
                if(reader.GetString(0)!=envelope.ActorAccount||reader.GetInt64(1)!=envelope.ActorRoleId||
                    reader.GetString(2)!=envelope.CommandKind||reader.GetString(3)!=envelope.RequestFingerprint||
                    reader.GetString(4)!=envelope.SourceKey||
                    !ReceiptBlobs.SameIntent(reader.GetString(5),(byte[])reader.GetValue(6),
                        envelope.IntentHash,envelope.IntentPayload,envelope.LegacyIntent)||
                    !ReceiptBlobs.SameOutcome((byte[])reader.GetValue(7),(byte[])reader.GetValue(6),
                        envelope.Outcome))
                    throw new EconomyOperationConflictException("Committed E05d operation belongs to different actor or intent.");
                // The stored child results are decoded and returned as the result, so a replay
                // hands back the per-part results the first execution recorded.
                var childResult=EconomyTransactionPlan.DecodeChildReceipts((byte[])reader.GetValue(8));
                // The decoded result count must equal the child's part count, and a negative
                // stored leg count marks the receipt as invalid.
                if(childResult.Length!=child.ChildCount||reader.GetInt32(9)<0)
                    throw new InvalidDataException("Committed E05d receipt has an invalid result or leg count.");
                // The realm is copied out and the reader closed before VerifyClaim issues its own
                // commands on the same connection and transaction.
                var recordedRealm=reader.GetString(10);reader.Close();
                VerifyClaim(db,tx,recordedRealm);
                result=childResult;
                replay=true;
                return true;
            }
        }
        // No receipt exists for this operation id; if any operation already claims the source key,
        // this one is refused, so a natural source commits at most once.
        using(var source=DbSql.Command(db,tx,"SELECT operation_id FROM operation_source WHERE source_key=$key"))
        {
            source.Parameters.AddWithValue("$key",envelope.SourceKey);
            if(source.ExecuteScalar() is string owner)throw new EconomyOperationConflictException("Natural source already committed by operation "+owner);
        }
        // False with a null result means neither a committed receipt nor a competing source claim
        // was found.
        result=null!;
        return false;
    }
    internal override object Execute(SqliteConnection db,SqliteTransaction tx)
    {
        if(!envelope.HasChildIntent)throw new InvalidOperationException("E05d typed child intent was not bound.");
        // A child with no parts would produce no results to record, so it is refused.
        if(child.ChildCount==0)throw new InvalidOperationException("E05d envelope needs a typed child plan.");
        // The actor role must exist and belong to the authenticated account; a missing role and a
        // role owned by another account both fail here.
        using(var actor=DbSql.Command(db,tx,"SELECT account FROM role WHERE id=$role"))
        {
            actor.Parameters.AddWithValue("$role",envelope.ActorRoleId);
            if(actor.ExecuteScalar() is not string owner||owner!=envelope.ActorAccount)
                throw new EconomyOperationConflictException("Authenticated account does not own the E05d actor role.");
        }
        string realm;
        // The single economy_meta row supplies the realm written into the receipt and into the
        // source claim.
        using(var realmCommand=DbSql.Command(db,tx,"SELECT realm_id FROM economy_meta WHERE singleton=1"))
            realm=realmCommand.ExecuteScalar() as string??throw new InvalidOperationException("Missing economy realm identity.");
        // Revisions of every declared entity write and delta write are captured before the child
        // runs, with absent rows recorded as revision 0 and not existing. These keys bound which
        // entities the child may mutate.
        var entityBefore=EntityWrites.Concat(EntityDeltaWrites).Distinct().ToDictionary(key=>key,key=>ReadEntity(db,tx,key));
        var generatedEntities=new HashSet<OwnerRevisionKey>();
        // Participants decides whether the snapshot is limited to named roles and guilds or, when
        // null, covers the whole transaction. The same scope is used for both reads, so before and
        // after compare like with like.
        var participants=Participants();
        var (beforeMap,beforeIssues)=Read(db,tx,catalog,participants);
        // Issues already present before the child runs are only reported; RefuseNewIssues later
        // fails the operation only for issues that appear afterwards.
        foreach(var issue in beforeIssues)DbWriter.ReportStandingIssue(issue);
        // The child writes inside the same transaction; its result has one entry per part in part
        // order, which the guild and auction checks index by position.
        var children=(object[])child.Execute(db,tx);
        EconomyTransactionPlan.EncodeChildReceipts(children);
        // A newly-created guild child has an opaque owner id. Creation of its
        // owner must create the baseline entity row; a bare delta never gets to
        // invent the first committed owner revision for a child-chosen owner.
        for(int i=0;i<child.Parts.Count;i++)
            if(child.Parts[i] is GuildSavePlan{EntityWrites.Count:0})
            {
                // The guild part's result must be a positive id; that id names the entity key
                // whose revision the receipt reports.
                if(children[i] is not long guildId||guildId<=0)
                    throw new InvalidDataException("E05d guild creation returned no durable owner ID.");
                var key=RevisionStore.Entity("guild",guildId,"state");
                // The new key enters the before map as revision 0 and not existing. If that key
                // was already captured, the child chose an owner that already had a revision,
                // which is refused.
                if(!entityBefore.TryAdd(key,new OwnerRevisionValue(key,0,false)))
                    throw new InvalidDataException("E05d guild creation reused an existing owner revision.");
                generatedEntities.Add(key);
                var created=ReadEntity(db,tx,key);
                // Creation must leave exactly revision 1, matching the 0-to-1 step the
                // after-revision JSON records for generated entities.
                if(!created.Exists||created.Revision!=1)
                    throw new InvalidDataException("E05d guild creation did not install initial owner revision.");
            }
        // Reading again with the same scope gives the after holdings that Match compares.
        var (afterMap,afterIssues)=Read(db,tx,catalog,participants);
        RefuseNewIssues(beforeIssues,afterIssues);
        // Match turns the before/after difference into journal legs, failing if any holding moved
        // without a matching declared effect.
        var legs=Match(beforeMap,afterMap,ResolveEffects(db,tx,children));
        // The watermark is incremented and returned in one statement; the receipt and every entry
        // of this operation share that sequence number.
        long sequence;using(var command=DbSql.Command(db,tx,
            "UPDATE economy_meta SET next_sequence=next_sequence+1 WHERE singleton=1 RETURNING next_sequence"))
            sequence=(long?)command.ExecuteScalar()??throw new InvalidOperationException("Missing economy watermark.");
        // recorded is the wall-clock commit time, kept separate from the envelope's effective
        // time; both go on the receipt and on every entry.
        long recorded=DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        var mutatedEntities=child.MutatedEntityWrites(children)
            .Concat(child.MutatedEntityDeltaWrites(children)).ToHashSet();
        // A mutated entity that was not captured before the child ran would have no before
        // revision, so the operation fails.
        if(mutatedEntities.Except(entityBefore.Keys).Any())
            throw new InvalidDataException("E05d mutated an entity outside its captured participant set.");
        // Ordinal sorting by kind, id and part keeps the serialized revision JSON identical for
        // identical input.
        var before=entityBefore.Values.OrderBy(x=>x.Key.Kind,StringComparer.Ordinal)
            .ThenBy(x=>x.Key.Id,StringComparer.Ordinal).ThenBy(x=>x.Key.Part,StringComparer.Ordinal).ToArray();
        // When ExpectedRevisions is null, roles serializes as null; otherwise roles are ordered by
        // id and their parts by key.
        var beforeRoles=ExpectedRevisions?.Values.OrderBy(x=>x.RoleId).Select(x=>
            new{roleId=x.RoleId,epoch=x.Epoch,deleted=x.Deleted,
                parts=x.Parts.OrderBy(p=>p.Key).ToDictionary(p=>p.Key,p=>p.Value)});
        var beforeJson=JsonSerializer.Serialize(new{roles=beforeRoles,entities=before});
        // Each mutated or generated entity advances one revision and is marked existing; a created
        // guild goes from 0 to 1 and a mutated entity at 4 goes to 5. All others are copied
        // unchanged.
        var afterEntities=before.Select(x=>mutatedEntities.Contains(x.Key)||generatedEntities.Contains(x.Key)
            ?new OwnerRevisionValue(x.Key,checked(x.Revision+1),true):x);
        // Each role part the child reports as mutated advances by one; unchanged parts keep their
        // expected revision.
        var afterRoles=ExpectedRevisions?.Values.OrderBy(x=>x.RoleId).Select(x=>
            new{roleId=x.RoleId,epoch=x.Epoch,deleted=x.Deleted,
                parts=x.Parts.OrderBy(p=>p.Key).ToDictionary(p=>p.Key,
                    p=>child.MutatedRoleWrites(children).Contains(
                        RevisionStore.Role(x.RoleId,p.Key))?checked(p.Value+1):p.Value)});
        var afterJson=JsonSerializer.Serialize(new{roles=afterRoles,entities=afterEntities});
        // The receipt stores the encoded child results and the leg count that TryReplay later
        // validates and returns.
        using(var receipt=DbSql.Command(db,tx,
            "INSERT INTO operation_receipt(operation_id,realm_id,commit_seq,actor_account,actor_role,command_kind,\r\n"+
            "    request_fingerprint,intent_hash,intent_payload,source_key,recorded_utc_ms,effective_utc_ms,outcome,\r\n"+
            "    child_receipts,before_revisions,after_revisions,leg_count)\r\n"+
            "VALUES($op,$realm,$seq,$account,$role,$kind,$fingerprint,$hash,$payload,$source,$recorded,$effective,\r\n"+
            "    $outcome,$children,$before,$after,$count)"))
        {
            receipt.Parameters.AddWithValue("$op",envelope.OperationId);
            receipt.Parameters.AddWithValue("$realm",realm);
            receipt.Parameters.AddWithValue("$seq",sequence);
            receipt.Parameters.AddWithValue("$account",envelope.ActorAccount);
            receipt.Parameters.AddWithValue("$role",envelope.ActorRoleId);
            receipt.Parameters.AddWithValue("$kind",envelope.CommandKind);
            receipt.Parameters.AddWithValue("$fingerprint",envelope.RequestFingerprint);
            receipt.Parameters.AddWithValue("$hash",envelope.IntentHash);
            receipt.Parameters.AddWithValue("$payload",envelope.IntentPayload);
            receipt.Parameters.AddWithValue("$source",envelope.SourceKey);
            receipt.Parameters.AddWithValue("$recorded",recorded);
            receipt.Parameters.AddWithValue("$effective",envelope.EffectiveUtcMs);
            receipt.Parameters.AddWithValue("$outcome",envelope.Outcome);
            receipt.Parameters.AddWithValue("$children",EconomyTransactionPlan.EncodeChildReceipts(children));
            receipt.Parameters.AddWithValue("$before",beforeJson);
            receipt.Parameters.AddWithValue("$after",afterJson);
            receipt.Parameters.AddWithValue("$count",legs.Count);
            receipt.ExecuteNonQuery();
        }
        // The claim links realm, source key and operation; TryReplay's duplicate-source check and
        // VerifyClaim both read this table.
        using(var claim=DbSql.Command(db,tx,
            "INSERT INTO operation_source(realm_id,source_key,operation_id) VALUES($realm,$source,$op)"))
        {
            claim.Parameters.AddWithValue("$realm",realm);
            claim.Parameters.AddWithValue("$source",envelope.SourceKey);
            claim.Parameters.AddWithValue("$op",envelope.OperationId);
            claim.ExecuteNonQuery();
        }
        // One economy_entry row is written per leg, all sharing the sequence, operation id,
        // timestamps and source key; leg_no is the leg's position in emission order.
        foreach(var leg in legs)
        {
            using var entry=DbSql.Command(db,tx,
                "INSERT INTO economy_entry(commit_seq,operation_id,leg_no,recorded_utc_ms,effective_utc_ms,\r\n"+
                "    owner_kind,owner_id,compartment_kind,compartment_key,instance_key,asset_kind,asset_id,asset_epoch,\r\n"+
                "    delta,reason_code,leg_kind,edge_no,before_fingerprint,after_fingerprint,source_key)\r\n"+
                "VALUES($seq,$op,$no,$recorded,$effective,$ownerKind,$owner,$compartment,$key,$instance,$assetKind,$asset,\r\n"+
                "    $epoch,$delta,$reason,$legKind,$edge,$before,$after,$source)");
            entry.Parameters.AddWithValue("$seq",sequence);
            entry.Parameters.AddWithValue("$op",envelope.OperationId);
            entry.Parameters.AddWithValue("$no",leg.LegNumber);
            entry.Parameters.AddWithValue("$recorded",recorded);
            entry.Parameters.AddWithValue("$effective",envelope.EffectiveUtcMs);
            entry.Parameters.AddWithValue("$ownerKind",(int)leg.Location.Owner.Kind);
            entry.Parameters.AddWithValue("$owner",leg.Location.Owner.Id);
            entry.Parameters.AddWithValue("$compartment",(int)leg.Location.Compartment);
            entry.Parameters.AddWithValue("$key",leg.Location.Key);
            entry.Parameters.AddWithValue("$instance",leg.Location.Instance);
            entry.Parameters.AddWithValue("$assetKind",(int)leg.Asset.Kind);
            entry.Parameters.AddWithValue("$asset",leg.Asset.Id);
            entry.Parameters.AddWithValue("$epoch",leg.Asset.Epoch);
            entry.Parameters.AddWithValue("$delta",leg.Delta);
            entry.Parameters.AddWithValue("$reason",(int)leg.Reason);
            entry.Parameters.AddWithValue("$legKind",(int)leg.Kind);
            entry.Parameters.AddWithValue("$edge",leg.EdgeNumber);
            // Fingerprints are set only for item assets, so other assets store NULL.
            entry.Parameters.AddWithValue("$before",(object?)leg.BeforeFingerprint??DBNull.Value);
            entry.Parameters.AddWithValue("$after",(object?)leg.AfterFingerprint??DBNull.Value);
            entry.Parameters.AddWithValue("$source",envelope.SourceKey);
            entry.ExecuteNonQuery();
        }
        return children;
    }
    /// <summary>
    /// Replay is accepted only when the database's realm equals the realm on the receipt and the
    /// exact realm/source/operation claim row still exists.
    /// </summary>
    void VerifyClaim(SqliteConnection db,SqliteTransaction tx,string realm)
    {
        using var c=DbSql.Command(db,tx,"SELECT realm_id FROM economy_meta WHERE singleton=1");
        if(c.ExecuteScalar() as string is not {} r||r!=realm)throw new InvalidDataException("E05d receipt realm differs from database identity.");
        using var source=DbSql.Command(db,tx,
            "SELECT 1 FROM operation_source WHERE realm_id=$realm AND source_key=$key AND operation_id=$op");
        source.Parameters.AddWithValue("$realm",realm);
        source.Parameters.AddWithValue("$key",envelope.SourceKey);
        source.Parameters.AddWithValue("$op",envelope.OperationId);
        if(source.ExecuteScalar()is null)throw new InvalidDataException("E05d receipt lost its source claim.");
    }
    /// <summary>
    /// A missing owner_revision row is returned as revision 0 with Exists false rather than as an
    /// error.
    /// </summary>
    static OwnerRevisionValue ReadEntity(SqliteConnection db,SqliteTransaction tx,OwnerRevisionKey key)
    {
        using var command=DbSql.Command(db,tx,
            "SELECT revision FROM owner_revision WHERE kind=$kind AND id=$id AND part=$part");
        command.Parameters.AddWithValue("$kind",key.Kind);
        command.Parameters.AddWithValue("$id",key.Id);
        command.Parameters.AddWithValue("$part",key.Part);
        return command.ExecuteScalar() is long r?new OwnerRevisionValue(key,r,true):new OwnerRevisionValue(key,0,false);
    }

    /// <summary>
    /// A null scope reads the whole transaction snapshot; otherwise only the given role and guild
    /// ids are read.
    /// </summary>
    static (Dictionary<(EconomyAsset Asset,EconomyLocation Location),EconomyHolding>,HashSet<EconomyIssue>) Read(
        SqliteConnection db,SqliteTransaction tx,EconomyCatalog catalog,
        (HashSet<long> Roles,HashSet<long> Guilds)? scope)
    {
        var (holdings,issues)=scope is {} participants
            ?EconomySnapshotReader.ReadParticipants(db,tx,catalog,participants.Roles,participants.Guilds)
            :EconomySnapshotReader.ReadTransaction(db,tx,catalog);
        var map=new Dictionary<(EconomyAsset,EconomyLocation),EconomyHolding>();
        // Each (asset, location) pair may appear once; a second holding at the same pair fails
        // rather than being merged.
        foreach(var h in holdings)if(!map.TryAdd((h.Asset,h.Location),h))
                throw new InvalidDataException("Duplicate economic holding location.");
        // Only corruption, unknown-schema and coverage issues are kept; other issue kinds play no
        // part in the before/after comparison.
        return (map,issues.Where(x=>x.Kind is EconomyIssueKind.Corruption
            or EconomyIssueKind.UnknownSchema or EconomyIssueKind.Coverage).ToHashSet());
    }
    static void RefuseNewIssues(HashSet<EconomyIssue> before,HashSet<EconomyIssue> after)
    {
        // An issue equal to one already present before the child ran is tolerated; the first issue
        // not seen before fails the operation.
        if(after.FirstOrDefault(x=>!before.Contains(x))is {} issue)
            throw new InvalidDataException("E05d economic decoder found unclassified/corrupt stored value: "+issue.Detail);
    }
    (HashSet<long> Roles,HashSet<long> Guilds)? Participants()
    {
        // Guild-only settlement has no bounded role participant set; the
        // whole transaction snapshot is read instead.
        if(child.Parts.Any(part=>part is GuildSavePlan{EntityWrites.Count:0}))return null;
        // Read exactly the role/guild graph named by the plan and its effects.
        var roles=new HashSet<long>{envelope.ActorRoleId};
        var guilds=new HashSet<long>();
        // The actor, every written role and every pinned role join the role set.
        foreach(var write in RoleWrites)roles.Add(write.RoleId);
        foreach(var pin in RolePins)roles.Add(pin);
        foreach(var write in EntityWrites.Concat(EntityDeltaWrites))
        {
            // Entity ids must be plain unsigned digits; any other id, like an unrecognised entity
            // kind below, returns null and widens the read to the whole transaction.
            if(!long.TryParse(write.Id,NumberStyles.None,CultureInfo.InvariantCulture,out var id))return null;
            // Guild-owned kinds add the id as a guild; caravan membership entities are keyed by
            // role id.
            if(write.Kind is "guild" or "guild_caravan_version" or "guild_campfire" or "guild_challenge")guilds.Add(id);
            else if(write.Kind=="guild_caravan_member")roles.Add(id);else return null;
        }
        foreach(var effect in envelope.Effects)
        {
            // Effects in the listed compartments with numeric owner ids add their role or guild
            // owner; any other compartment, non-numeric id or owner kind makes the scope
            // unbounded.
            if(effect.Compartment is EconomyCompartment.Inventory or EconomyCompartment.Mail
                or EconomyCompartment.Currency or EconomyCompartment.GuildTreasury
                or EconomyCompartment.CaravanPending
                &&long.TryParse(effect.Owner.Id,NumberStyles.None,
                    CultureInfo.InvariantCulture,out var id))
            {
                if(effect.Owner.Kind==EconomyOwnerKind.Role)roles.Add(id);
                else if(effect.Owner.Kind==EconomyOwnerKind.Guild)guilds.Add(id);
                else return null;
            }
            else return null;
        }
        // For example, actor 7 writing role 9 and guild entity 12 with no effects yields roles {7,
        // 9} and guilds {12}.
        return (roles,guilds);
    }
    IReadOnlyList<EconomyEffect> ResolveEffects(SqliteConnection db,SqliteTransaction tx,
        object[] children)
    {
        // Without an escrow effect owned by an auction-source placeholder, the declared effects
        // are used as they are.
        if(!envelope.Effects.Any(x=>x.Owner.Kind==EconomyOwnerKind.Escrow
            &&x.Owner.Id.StartsWith("auction-source:",StringComparison.Ordinal)))
            return envelope.Effects;
        // Claimed source keys come from claim parts whose result is the boolean true; a false or
        // non-boolean result does not count.
        var claimed=child.Parts.Select((part,index)=>(part,index))
            .Where(x=>x.part is AuctionSourceClaimPlan&&children[x.index] is bool and true)
            .Select(x=>((AuctionSourceClaimPlan)x.part).SourceKey)
            .ToHashSet(StringComparer.Ordinal);
        var lots=new Dictionary<string,long>(StringComparer.Ordinal);
        // Each created lot needs a receipt with a positive id whose state names that id and the
        // plan's source key.
        for(int i=0;i<child.Parts.Count;i++)
            if(child.Parts[i] is AuctionItemWritePlan{CreatesNew:true} writePlan)
        {
            if(children[i] is not AuctionItemWriteReceipt{Id:>0} created)
                throw new InvalidDataException("E05d auction source has no typed created-lot receipt.");
            using(var document=System.Text.Json.JsonDocument.Parse(created.State))
            {
                var root=document.RootElement;
                if(root.GetProperty("Id").GetInt64()!=created.Id||root.GetProperty("SourceKey")
                    .GetString()!=writePlan.SourceKey)
                    throw new InvalidDataException("E05d auction lot result changed identity.");
            }
            using var row=DbSql.Command(db,tx,"SELECT source_key,state FROM auction_item WHERE id=$id");
            row.Parameters.AddWithValue("$id",created.Id);
            using var reader=row.ExecuteReader();
            // The auction_item row must hold the same source key and identical state bytes, and a
            // second created lot with the same source key fails through TryAdd.
            if(!reader.Read()||reader.GetString(0)!=writePlan.SourceKey||
                !((byte[])reader.GetValue(1)).AsSpan().SequenceEqual(created.State)
                ||!lots.TryAdd(writePlan.SourceKey,created.Id))
                throw new InvalidDataException("E05d auction lot receipt has no exact stored source row.");
        }
        var effects=new List<EconomyEffect>();
        effects.AddRange(envelope.Effects.Select(effect=>
        {
            // Effects that are not auction-source placeholders pass through unchanged.
            if(effect.Owner.Kind!=EconomyOwnerKind.Escrow
                ||!effect.Owner.Id.StartsWith("auction-source:",StringComparison.Ordinal))
                return effect;
            var source=effect.Owner.Id["auction-source:".Length..];
            // A placeholder is accepted only as a one-unit item Source leg into an auction lot. It
            // also needs the envelope's own source key to be claimed, a canonical lot source name,
            // and a lot created under that name.
            if(source.Length==0||effect.Asset.Kind!=EconomyAssetKind.Item
                ||effect.Compartment!=EconomyCompartment.AuctionLot
                ||effect.Kind!=EconomyLegKind.Source||effect.Delta!=1
                ||!claimed.Contains(envelope.SourceKey)
                ||!IsAuctionLotSource(source,envelope.SourceKey)
                ||!lots.TryGetValue(source,out var lotId))
                throw new InvalidDataException(
                    "E05d auction source effect has no claimed created lot.");
            // The placeholder owner is replaced by the concrete lot escrow; for example, a lot
            // source created as lot 42 becomes owner "auction:42".
            return effect with
            {
                Owner=new EconomyOwner(EconomyOwnerKind.Escrow,
                    "auction:"+lotId.ToString(CultureInfo.InvariantCulture))
            };
        }));
        return effects;
    }
    /// <summary>
    /// True only for batchSource, a colon and a non-negative integer with no sign or leading zeros.
    /// With batch "s", "s:3" passes and "s:03" fails because 3 prints back as "3"; "s:" and "s:-1"
    /// fail to parse.
    /// </summary>
    static bool IsAuctionLotSource(string lotSource,string batchSource)
    {
        if(!lotSource.StartsWith(batchSource+":",StringComparison.Ordinal))return false;
        var suffix=lotSource[(batchSource.Length+1)..];
        return int.TryParse(suffix,NumberStyles.None,CultureInfo.InvariantCulture,out var index)
            &&index>=0&&suffix==index.ToString(CultureInfo.InvariantCulture);
    }

    List<EconomyLeg> Match(Dictionary<(EconomyAsset,EconomyLocation),EconomyHolding> before,
        Dictionary<(EconomyAsset,EconomyLocation),EconomyHolding> after,
        IReadOnlyList<EconomyEffect> effects)
    {
        // changes holds every holding whose quantity differs, with fingerprints carried only for
        // item assets.
        var changes=new List<(EconomyAsset Asset,EconomyLocation Location,long Delta,
            string? Before,string? After)>();
        foreach(var key in before.Keys.Concat(after.Keys).Distinct())
        {
            // A key present on only one side counts as quantity 0 on the other, so a new holding
            // of 5 gives delta +5 and a removed holding of 5 gives -5.
            before.TryGetValue(key,out var old);after.TryGetValue(key,out var now);
            long delta=checked((now?.Quantity??0)-(old?.Quantity??0));
            // A fingerprint change with unchanged quantity has no effect that could explain it, so
            // it fails.
            if(delta==0 && old?.Fingerprint!=now?.Fingerprint)
                throw new InvalidOperationException("E05d changed value metadata without a declared metadata effect.");
            if(delta!=0)changes.Add((key.Item1,key.Item2,delta,
                key.Item1.Kind==EconomyAssetKind.Item?old?.Fingerprint:null,
                key.Item1.Kind==EconomyAssetKind.Item?now?.Fingerprint:null));
        }
        // Declared and observed deltas are summed per asset, owner and compartment as BigInteger,
        // so sums cannot overflow. Any group whose totals differ fails, including a group present
        // on only one side.
        var expected=effects.GroupBy(x=>(x.Asset,x.Owner,x.Compartment))
            .ToDictionary(x=>x.Key,x=>x.Aggregate(BigInteger.Zero,(sum,effect)=>sum+effect.Delta));
        var actual=changes.GroupBy(x=>(x.Asset,x.Location.Owner,x.Location.Compartment))
            .ToDictionary(x=>x.Key,x=>x.Aggregate(BigInteger.Zero,(sum,change)=>sum+change.Delta));
        foreach(var key in expected.Keys.Concat(actual.Keys).Distinct())
            if(expected.GetValueOrDefault(key)!=actual.GetValueOrDefault(key))
                throw new InvalidOperationException("E05d stored value changed outside semantic authorization: "+key);
        // remaining tracks, per concrete location, how much of its observed delta is not yet
        // assigned to a leg.
        var remaining=changes.ToDictionary(x=>(x.Asset,x.Location),x=>x.Delta);
        var legs=new List<EconomyLeg>();int nextEdge=1;
        // Non-transfer effects are sliced across matching locations and emitted directly with edge
        // 0 and no counterpart.
        foreach(var effect in effects.Where(x=>x.Kind!=EconomyLegKind.Transfer))Allocate(effect,null,true);
        // Transfer effects sharing an edge number form a pair that needs exactly one negative and
        // one positive effect; Single throws for any other shape.
        foreach(var pair in effects.Where(x=>x.Kind==EconomyLegKind.Transfer)
            .GroupBy(x=>x.EdgeNumber))
        {
            var effect=pair.ToArray();
            var sourceEffect=effect.Single(x=>x.Delta<0);
            var destinationEffect=effect.Single(x=>x.Delta>0);
            var sources=Allocate(sourceEffect,null,false);
            var destinations=Allocate(destinationEffect,null,false);
            int left=0,right=0;
            // Two pointers pair source and destination slices. Sources -5 at A and -3 at B against
            // +8 at C give A to C for 5 on edge 1, then B to C for 3 on edge 2; each edge is
            // written as a source leg and a destination leg naming the other location.
            while(left<sources.Count&&right<destinations.Count)
            {
                long amount=Math.Min(-sources[left].Delta,destinations[right].Delta);
                var source=sources[left] with{Delta=-amount};
                var destination=destinations[right] with{Delta=amount};
                int edge=nextEdge++;
                legs.Add(Leg(sourceEffect,source,edge,destination.Location));
                legs.Add(Leg(destinationEffect,destination,edge,source.Location));
                // The paired amount moves both slices toward zero; a slice that reaches zero
                // advances its pointer.
                sources[left]=sources[left] with{Delta=checked(sources[left].Delta+amount)};
                destinations[right]=destinations[right] with{Delta=checked(destinations[right].Delta-amount)};
                if(sources[left].Delta==0)left++;if(destinations[right].Delta==0)right++;
            }
            // Any slice left unpaired on either side fails the transfer.
            if(left!=sources.Count||right!=destinations.Count)throw new InvalidOperationException("E05d transfer allocation mismatch.");
        }
        // After every effect is allocated, any location with unassigned delta is movement that no
        // declared effect accounted for.
        if(remaining.Values.Any(x=>x!=0))throw new InvalidOperationException("E05d has undeclared concrete holding movement.");
        return legs;

        List<(EconomyAsset Asset,EconomyLocation Location,long Delta,string? Before,string? After)> Allocate(EconomyEffect effect,
            EconomyLocation? counterpart,bool emit=true)
        {
            // Slices come from same-signed candidates in ordinal key-then-instance order. An
            // effect of -7 against remaining -4 at "a" and -5 at "b" takes -4 from a and -3 from
            // b, leaving -2 at b for another effect or the final check.
            long q=effect.Delta;
            var slices=new List<(EconomyAsset Asset,EconomyLocation Location,long Delta,
                string? Before,string? After)>();
            foreach(var candidate in changes.Where(x=>x.Asset==effect.Asset
                &&x.Location.Owner==effect.Owner&&x.Location.Compartment==effect.Compartment
                &&Math.Sign(x.Delta)==Math.Sign(effect.Delta)).OrderBy(x=>x.Location.Key,StringComparer.Ordinal).ThenBy(x=>x.Location.Instance,StringComparer.Ordinal))
            {
                long available=remaining[(candidate.Asset,candidate.Location)];
                // Locations already used up to zero, or left with the opposite sign, are skipped.
                if(Math.Sign(available)!=Math.Sign(q))continue;
                long slice=Math.Min(Math.Abs(q),Math.Abs(available))*Math.Sign(q);
                slices.Add(candidate with{Delta=slice});
                remaining[(candidate.Asset,candidate.Location)]=checked(available-slice);q=checked(q-slice);
                if(q==0)break;
            }
            // If the matching locations cannot cover the effect's whole delta, the effect is
            // unmatched and fails.
            if(q!=0)throw new InvalidOperationException("E05d effect has no matching concrete holding delta.");
            if(emit)
                foreach(var slice in slices)legs.Add(Leg(effect,slice,0,counterpart));
            return slices;
        }
        // A denominated effect is intentionally logical. Its physical journal is
        // one concrete slice per matching holding location.
        EconomyLeg Leg(EconomyEffect effect,
            (EconomyAsset Asset,EconomyLocation Location,long Delta,string? Before,string? After) slice,int edge,
            EconomyLocation? counterpart)
            =>new(0,envelope.OperationId,legs.Count,effect.Kind,effect.Reason,effect.Asset,slice.Location,
                slice.Delta,edge,counterpart,slice.Before,slice.After,envelope.SourceKey);
    }
}
