/*
 * Wraps a typed role-item child plan so that one economic command (an NPC purchase, a reward, an
 * owned award or grant, or a daily reset) commits together with a ledger entry made of asset legs.
 * Both TryReplay and Execute first run ValidateShape, which checks that the child's parts, guards,
 * pins and revision writes fit the command kind. TryReplay looks up a committed receipt for the
 * operation ID and returns its decoded child results. Execute runs the child between two reads of
 * the role's holdings, turns the holdings difference into legs and appends the ledger row with
 * before and after revision vectors. Child results move between these paths through the tagged
 * binary encoding at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using LansaNix.Server.Economy;
namespace LansaNix.Server.Accounts.Persistence; internal sealed class EconomyTransactionPlan:DbPlan{private RoleItemPlan child;private EconomyMutation m;private bool ownsReceipt;private int pendingAcknowledgementFault;private bool isReplay;
 /// <summary>
 /// A true failAcknowledgementForTest arms exactly one IOException in AfterCommit. The flag is kept
 /// as an int so that Interlocked.Exchange can clear it atomically.
 /// </summary>
 public EconomyTransactionPlan(RoleItemPlan child,EconomyMutation mutation,bool failAcknowledgementForTest=false,bool owned=false){this.child=child;this.m=mutation;ownsReceipt=owned;pendingAcknowledgementFault=failAcknowledgementForTest?1:0;}
 internal override bool OwnsOperationReceipt=>!ownsReceipt;internal override bool IsReplay=>isReplay;
 /// <summary>
 /// Exchange swaps in 0 and returns the old value, so only the first call after an armed
 /// construction throws. Any later call returns normally.
 /// </summary>
 internal override string? OperationId=>ownsReceipt?m.OperationId:null;internal override void AfterCommit(){if(System.Threading.Interlocked.Exchange(ref pendingAcknowledgementFault,0)!=0)throw new IOException("Test-only lost economy commit acknowledgement.");}
 /// <summary>
 /// Size estimate for the plan: twice the child's bytes, a fixed 4096, the two payload byte arrays,
 /// two bytes per character of each string field and 256 per cost or good entry. Checked arithmetic
 /// turns overflow into an OverflowException rather than a wrapped negative size.
 /// </summary>
 internal override int Bytes=>checked(child.Bytes*2+4096+m.Outcome.Length+m.IntentPayload.Length+(m.OperationId.Length+m.ActorAccount.Length+m.CommandKind.Length+m.RequestFingerprint.Length+m.SourceKey.Length+m.IntentHash.Length)*2+(m.Costs.Count+m.Goods.Count)*256);
 /// <summary>
 /// Revision keys, pins and mutated-write queries are all taken from the child, so the envelope
 /// adds no revision writes of its own.
 /// </summary>
 internal override string Label=>"economy/"+m.CommandKind;internal override IReadOnlyList<RoleRevisionKey> RoleWrites=>child.RoleWrites;
 internal override IReadOnlyList<long> RolePins=>child.RolePins;internal override IReadOnlyList<OwnerRevisionKey> EntityWrites=>child.EntityWrites;
 internal override IReadOnlyList<OwnerRevisionKey> EntityDeltaWrites=>child.EntityDeltaWrites;
 internal override IReadOnlyList<RoleRevisionKey> MutatedRoleWrites(object? result)=>child.MutatedRoleWrites(result);
 internal override IReadOnlyList<OwnerRevisionKey> MutatedEntityWrites(object? result)=>child.MutatedEntityWrites(result);
 internal override IReadOnlyList<OwnerRevisionKey> MutatedEntityDeltaWrites(object? result)=>child.MutatedEntityDeltaWrites(result);
 internal override void ResolveRoleWrites(AccountStore accounts){child.ResolveRoleWrites(accounts);}
 /// <summary>
 /// Returns true only when a receipt row exists and all of these match: actor, command, request
 /// fingerprint, source key, intent and outcome, leg count, child result shape, realm and the
 /// operation_source claim. A mismatch in actor or intent raises a conflict, and the other
 /// mismatches raise InvalidDataException. The minimum leg count is 1 except for reward-evidence
 /// commands and daily reset, which may commit with zero legs. The reader is closed before the
 /// realm and source queries run on the same connection. Returning isReplay=true also records the
 /// replay for the IsReplay property.
 /// </summary>
 internal override bool TryReplay(Microsoft.Data.Sqlite.SqliteConnection db,SqliteTransaction tx,out object? result)
 {ValidateShape();using var r=DbSql.Command(db,tx,"SELECT actor_account,actor_role,command_kind,request_fingerprint,source_key,child_receipts,intent_hash,realm_id,leg_count,intent_payload,outcome\r\nFROM operation_receipt WHERE operation_id=$op");r.Parameters.AddWithValue("$op",m.OperationId);using var g=r.ExecuteReader();if(g.Read()){if(g.GetString(0)!=m.ActorAccount||g.GetInt64(1)!=m.ActorRoleId||g.GetString(2)!=m.CommandKind||g.GetString(3)!=m.RequestFingerprint||g.GetString(4)!=m.SourceKey||!ReceiptBlobs.SameIntent(g.GetString(6),(byte[])g.GetValue(9),m.IntentHash,m.IntentPayload,m.LegacyIntent)||!ReceiptBlobs.SameOutcome((byte[])g.GetValue(10),(byte[])g.GetValue(9),m.Outcome))throw new EconomyOperationConflictException("Committed operation ID belongs to different actor or intent.");var children=DecodeChildReceipts((byte[])g.GetValue(5));var legCount=g.GetInt32(8);var minimumLegs=m.RewardEvidence is null&&m.CommandKind!="cd13e/daily-reset"?1:0;if(legCount<minimumLegs)throw new InvalidDataException("Committed economic receipt has an invalid leg count.");var results=children;ValidateChildReceipts(results,child.Parts[0] is ItemDeltaWritePlan item?item.ExpectedReceiptCount:-1,m.CommandKind);var realm=g.GetString(7);g.Close();using var realmCommand=DbSql.Command(db,tx,"SELECT realm_id FROM economy_meta WHERE singleton=1");var current=realmCommand.ExecuteScalar() as string;if(current is null||current!=realm)throw new InvalidDataException("Committed purchase receipt has a foreign realm identity.");using var sourceCommand=DbSql.Command(db,tx,"SELECT 1 FROM operation_source WHERE realm_id=$realm AND source_key=$source AND operation_id=$op");sourceCommand.Parameters.AddWithValue("$realm",realm);sourceCommand.Parameters.AddWithValue("$source",m.SourceKey);sourceCommand.Parameters.AddWithValue("$op",m.OperationId);if(sourceCommand.ExecuteScalar()==null)throw new InvalidDataException("Committed purchase receipt lost its natural source claim.");result=results;return isReplay=true;}
 // No receipt exists for this operation. A source key already claimed by any other operation is a
 // conflict, so one natural source cannot be committed twice under different IDs.
 g.Close();using var s=DbSql.Command(db,tx,"SELECT operation_id FROM operation_source WHERE source_key=$source");s.Parameters.AddWithValue("$source",m.SourceKey);var other=s.ExecuteScalar() as string;if(other!=null)throw new EconomyOperationConflictException("Natural source already committed by operation "+other);result=null;return false;}
 /// <summary>
 /// Order matters here. Ownership is checked first, holdings and progress are read before the child
 /// runs, then read again after it, and the ledger append comes last. The difference between the
 /// two holdings reads is the only input to the legs. A holding changed by anything other than the
 /// child between the reads would appear as an unexplained leg and fail validation.
 /// </summary>
 internal override object? Execute(Microsoft.Data.Sqlite.SqliteConnection db,SqliteTransaction tx)
 {ValidateShape();using(var actor=DbSql.Command(db,tx,"SELECT account FROM role WHERE id=$role")){actor.Parameters.AddWithValue("$role",m.ActorRoleId);var account=actor.ExecuteScalar() as string;if(account==null||account!=m.ActorAccount)throw new EconomyOperationConflictException("Authenticated account does not own the economic role.");}
   // Snapshot of every holding of the actor role, keyed by asset and location, taken before the
   // child writes.
   var before=EconomyRoleAssetRead.Read(db,tx,m.ActorRoleId);
   // Progress is read only when frozen reward evidence exists. Both reads stay null otherwise, and
   // the check further down is skipped.
   var roleBefore=m.RewardEvidence is null?(EconomyRoleProgress?)null:EconomyRoleProgressRead.Read(db,tx,m.ActorRoleId);
   // The child result is cast directly to object?[], so it must be an array. The same array is
   // later encoded into the receipt.
   var currentResults=child.Execute(db,tx);var results=(object?[])currentResults;
   // When part 0 is not an item delta plan, -1 is passed, which ValidateChildReceipts rejects for
   // every command except daily reset.
   var item=child.Parts[0] as ItemDeltaWritePlan;ValidateChildReceipts(results,item?.ExpectedReceiptCount??-1,m.CommandKind);
   var after=EconomyRoleAssetRead.Read(db,tx,m.ActorRoleId);
   // Only parts from index 2 on are searched. SingleOrDefault throws if two activation plans are
   // present.
   var activation=child.Parts.Skip(2).OfType<DungeonObligationActivatePlan>().SingleOrDefault();
   // Pending holdings under any activated obligation of the same room are removed from both
   // snapshots. For example, source key "k" yields the prefix "dungeon/k/entry/", and a Pending
   // holding keyed "dungeon/k/entry/..." drops out of both maps. Because the removal is symmetric,
   // changes to those entries produce no legs, while all other compartments are left untouched.
   if(activation is not null){using var otherRooms=DbSql.Command(db,tx,"SELECT source_key FROM dungeon_reward_obligation WHERE room_id=$room AND activated=1");otherRooms.Parameters.AddWithValue("$room",activation.RoomId);using var reader=otherRooms.ExecuteReader();var prefixes=new List<string>();while(reader.Read())prefixes.Add("dungeon/"+reader.GetString(0)+"/entry/");before=before.Where(x=>x.Key.Item2.Compartment!=EconomyCompartment.Pending||!prefixes.Any(prefix=>x.Key.Item2.Key.StartsWith(prefix,StringComparison.Ordinal))).ToDictionary(x=>x.Key,x=>x.Value);after=after.Where(x=>x.Key.Item2.Compartment!=EconomyCompartment.Pending||!prefixes.Any(prefix=>x.Key.Item2.Key.StartsWith(prefix,StringComparison.Ordinal))).ToDictionary(x=>x.Key,x=>x.Value);}
   var roleAfter=m.RewardEvidence is null?(EconomyRoleProgress?)null:EconomyRoleProgressRead.Read(db,tx,m.ActorRoleId);
   // The committed progress before and after the child must equal the frozen evidence exactly,
   // field by field, for base and job level and experience.
   if(m.RewardEvidence is {} evidence){var beforeRole=roleBefore!.Value;var afterRole=roleAfter!.Value;if(beforeRole!=new EconomyRoleProgress(evidence.BeforeBaseLevel,evidence.BeforeBaseExp,evidence.BeforeJobLevel,evidence.BeforeJobExp)||afterRole!=new EconomyRoleProgress(evidence.AfterBaseLevel,evidence.AfterBaseExp,evidence.AfterJobLevel,evidence.AfterJobExp))throw new InvalidOperationException("Committed role progression differs from frozen reward evidence.");}
   // An ordinary purchase with no holding change is rejected. Rewards and daily resets may
   // legitimately commit with no legs.
   var legs=BuildLegs(before,after,db,tx);if(legs.Count==0&&m.RewardEvidence is null&&m.CommandKind!="cd13e/daily-reset")throw new InvalidOperationException("Economic purchase has no asset legs.");
   // A null ExpectedRevisions map raises the exception directly.
   var role=ExpectedRevisions?[m.ActorRoleId]??throw new InvalidOperationException("Missing captured role vector.");
   // Builds the pre-commit revision vector: each distinct part that the actor writes, in ordinal
   // order, mapped through role.Revision.
   var afterBase=RoleWrites.Where(x=>x.RoleId==m.ActorRoleId).Select(x=>x.Part).Distinct(StringComparer.Ordinal).Order(StringComparer.Ordinal).ToDictionary(part=>part,role.Revision,StringComparer.Ordinal);
   var mutated=child.MutatedRoleWrites(results).Where(x=>x.RoleId==m.ActorRoleId).Select(x=>x.Part).ToHashSet(StringComparer.Ordinal);
   // Post-commit vector: a part goes up by one only if the child reports it as mutated. For
   // example, inventory 7 and progress 3 with only inventory mutated become inventory 8 and
   // progress 3.
   var afterCommit=afterBase.ToDictionary(x=>x.Key,x=>checked(x.Value+(mutated.Contains(x.Key)?1:0)),StringComparer.Ordinal);
   // Roles credited by kill-task progress other than the actor. The array is empty when no such
   // plan exists.
   var participantRoles=child.Parts.OfType<KillTaskProgressPlan>().SingleOrDefault()?.CreditedRoles.Where(role=>role!=m.ActorRoleId).ToArray()??Array.Empty<long>();
   // Without participants only the actor's vector is written. With participants, each one carries
   // task_followup and tasks revisions taken from ExpectedRevisions, plus one in the after-commit
   // form. Both forms share the same epoch and deleted flags.
   string Json(Dictionary<string,long> parts,bool afterCommit)=>participantRoles.Length==0
     ? System.Text.Json.JsonSerializer.Serialize(new{roleId=role.RoleId,epoch=role.Epoch,deleted=role.Deleted,parts})
     : System.Text.Json.JsonSerializer.Serialize(new{roleId=role.RoleId,epoch=role.Epoch,deleted=role.Deleted,parts,participants=participantRoles.Select(participant=>{var participantBase=ExpectedRevisions[participant];var participantParts=new Dictionary<string,long>(StringComparer.Ordinal){["task_followup"]=checked(participantBase.Revision("task_followup")+(afterCommit?1:0)),["tasks"]=checked(participantBase.Revision("tasks")+(afterCommit?1:0))};return new{roleId=participant,epoch=participantBase.Epoch,deleted=participantBase.Deleted,parts=participantParts};}).ToArray()});
   // The ledger row stores the request identity, the encoded child results, both revision vectors
   // and the legs. The same results array is returned to the caller.
   EconomyLedgerWrite.Append(db,tx,new(m.OperationId,m.ActorAccount,m.ActorRoleId,m.CommandKind,m.RequestFingerprint,m.IntentHash,m.IntentPayload,m.SourceKey,m.EffectiveUtcMs,m.Outcome,EncodeChildReceipts(results),Json(afterBase,false),Json(afterCommit,true),legs));return results;
 }
 /// <summary>
 /// Dispatch runs in priority order: daily reset, owned exchange, reward evidence, and finally
 /// plain NPC purchase. The purchase shape is exact: no guards, three parts in the order item,
 /// progress and shop blob, one pin equal to the actor, and actor-only writes to exactly inventory,
 /// progress and shop. Entity writes of any kind are refused.
 /// </summary>
 private void ValidateShape(){if(m.CommandKind=="cd13e/daily-reset")ValidateDailyResetShape();else if(EconomyMutation.IsOwnedExchangeCommand(m.CommandKind))ValidateOwnedExchangeShape();else if(m.RewardEvidence is not null)ValidateRewardShape();else if(m.CommandKind!="npc-shop-buy")throw new InvalidOperationException("E01 covers one NPC purchase only.");
   else if(child.Guards.Count!=0||child.Parts.Count!=3||child.Parts[0] is not ItemDeltaWritePlan||child.Parts[1] is not RoleProgressWritePlan||child.Parts[2] is not RoleBlobWritePlan{Column:"shop"})throw new InvalidOperationException("E01 purchase requires the exact item/progress/shop typed child group.");
   else if(RolePins.Count!=1||RolePins[0]!=m.ActorRoleId||RoleWrites.Any(x=>x.RoleId!=m.ActorRoleId||(x.Part is not("inventory"or"progress"or"shop")))||
           !RoleWrites.Contains(RevisionStore.Role(m.ActorRoleId,"inventory"))||!RoleWrites.Contains(RevisionStore.Role(m.ActorRoleId,"progress"))||!RoleWrites.Contains(RevisionStore.Role(m.ActorRoleId,"shop"))||
           EntityWrites.Count!=0||EntityDeltaWrites.Count!=0)throw new InvalidOperationException("E01 envelope requires one role's item, progress and shop quota children.");}
 /// <summary>
 /// Daily reset allows no evidence and no goods, and at most one cost, which must be the specific
 /// currency asset shown. The child must be a daily-reset plan, optionally followed by a wild_afk
 /// blob write. Writes are limited to the actor's progress, daily, tasks and wild_afk parts, with a
 /// single actor pin.
 /// </summary>
 private void ValidateDailyResetShape(){if(m.RewardEvidence is not null||m.Goods.Count!=0||m.Costs.Any(x=>x.Asset!=new EconomyAsset(EconomyAssetKind.Currency,5,""))||m.Costs.Count>1||(child.Guards.Count!=0||child.Parts.Count is not(1 or 2)||child.Parts[0] is not RoleDailyResetPlan||child.Parts.Count==2&&child.Parts[1] is not RoleBlobWritePlan{Column:"wild_afk"})||RolePins.Count!=1||RolePins[0]!=m.ActorRoleId||RoleWrites.Any(x=>x.RoleId!=m.ActorRoleId||x.Part is not("progress"or"daily"or"tasks"or"wild_afk"))||EntityWrites.Count!=0||EntityDeltaWrites.Count!=0)throw new InvalidOperationException("Daily reset needs one typed daily/tasks/currency child and optional AFK rollover.");}
 /// <summary>
 /// Each owned command maps to the blob columns it must write. The allowed set is those plus five
 /// shared columns, and "cd13e/grant" also allows job_exp_catchup. Any unlisted command kind throws
 /// here.
 /// </summary>
 private void ValidateOwnedExchangeShape(){var required=m.CommandKind switch{"cd13e/tower-milestone"=>new[]{"tower"},"cd13e/grant" or"cd13e/gm-grant"or"cd13e/character-exp"=>Array.Empty<string>(),"cd13e/quest-award"=>new[]{"tasks","task_runtime"},"cd13e/achievement-award"=>new[]{"achievements"},"cd13e/advguild-award"=>new[]{"adventure_group"},"cd13e/monsterhunt-award"=>new[]{"area_concur"},"cd13e/guild-award"=>new[]{"guild_info"},"cd13e/growthclass-award"=>new[]{"growth_class"},"cd13e/library-award"=>new[]{"library"},"cd13e/firstheart-award"=>new[]{"first_heart"},"cd13e/daily-stage"=>new[]{"daily"},"cd13e/journey-victory"=>new[]{"new_activities","dungeons"},_=>throw new InvalidOperationException("Unrecognized owned economic command.")};var columns=required.Concat(["daily","library","task_followup","mounts","activity_runtime"]).Concat(m.CommandKind=="cd13e/grant"?["job_exp_catchup"]:Array.Empty<string>()).ToArray();
   // Every owned command except tower-milestone and character-exp is an award. This decides
   // whether part 1 must be an award-state plan or a progress write, and it is matched by the same
   // list in ValidateChildReceipts.
   var award=m.CommandKind is"cd13e/quest-award"or"cd13e/guild-award"or"cd13e/daily-stage"or"cd13e/achievement-award"or"cd13e/monsterhunt-award"or"cd13e/growthclass-award"or"cd13e/advguild-award"or"cd13e/library-award"or"cd13e/firstheart-award"or"cd13e/journey-victory"or"cd13e/grant"or"cd13e/gm-grant";
   // Parts after index 1 must be blob writes to allowed columns with no column repeated. Every
   // required column must actually be written. Guards may only be blob guards on allowed columns,
   // and the role and entity limits match the purchase rule.
   if(child.Parts.Count<2||child.Parts[0] is not ItemDeltaWritePlan||(award?child.Parts[1] is not RoleAwardStatePlan:child.Parts[1] is not RoleProgressWritePlan)||child.Parts.Skip(2).Any(x=>x is not RoleBlobWritePlan blob||!columns.Contains(blob.Column))||
     required.Any(column=>!RoleWrites.Any(x=>x.Part==column))||child.Parts.Skip(2).OfType<RoleBlobWritePlan>().GroupBy(x=>x.Column).Any(x=>x.Count()>1)||child.Guards.Any(x=>x is not RoleBlobGuardPlan blob||!columns.Contains(blob.Column))||RolePins.Count!=1||RolePins[0]!=m.ActorRoleId||RoleWrites.Any(x=>x.RoleId!=m.ActorRoleId||x.Part is not("inventory"or"progress")&&!columns.Contains(x.Part))||EntityWrites.Count!=0||EntityDeltaWrites.Count!=0)throw new InvalidOperationException("Owned economic exchange requires one role's item/progress and declared source children.");}
 private void ValidateRewardShape(){
   // Only world-revive and gather-yield may carry costs, and world-revive may not carry goods.
   if(m.CommandKind=="world-revive"&&m.Goods.Count!=0||m.CommandKind is not("world-revive"or"gather-yield")&&m.Costs.Count!=0)throw new InvalidOperationException("E04 reward command has unsupported costs or goods.");
   // Plain part-type checks use this as the kill-task credit plan. SingleOrDefault throws when
   // more than one such plan is present.
   var taskProgress=child.Parts.OfType<KillTaskProgressPlan>().SingleOrDefault();
   // Expected pins are the actor plus every credited role, deduplicated and sorted. This lets them
   // be compared with the sorted RolePins as a sequence.
   var expectedParts=new[]{m.ActorRoleId}.Concat(taskProgress?.CreditedRoles??Array.Empty<long>()).Distinct().Order().ToArray();
   // Base rule: a reward command with item and progress parts first and the exact pin set. A
   // task-progress plan is only allowed for monster-kill, must be the last part and must share the
   // source key. Other roles may only have their tasks or task_followup written, and only if they
   // are credited. The actor must write both inventory and progress.
   if(!(EconomyMutation.IsRewardCommand(m.CommandKind)&&child.Parts.Count>=2&&child.Parts[0] is ItemDeltaWritePlan&&child.Parts[1] is RoleProgressWritePlan&&RolePins.Order().SequenceEqual(expectedParts)
     &&(taskProgress is null||(m.CommandKind=="monster-kill"&&ReferenceEquals(child.Parts[^1],taskProgress)&&taskProgress.SourceKey==m.SourceKey)))
     ||RoleWrites.Any(x=>x.RoleId!=m.ActorRoleId&&(taskProgress is null||!taskProgress.CreditedRoles.Contains(x.RoleId)||x.Part is not("tasks"or"task_followup")))||!RoleWrites.Contains(RevisionStore.Role(m.ActorRoleId,"inventory"))||!RoleWrites.Contains(RevisionStore.Role(m.ActorRoleId,"progress")))throw new InvalidOperationException("E04 reward requires one role's item/progress typed child group.");
   // The fixed blob columns each reward command must write in order. Monster-kill and world-revive
   // have none here, and monster-kill is checked separately by KillIntentExtensionsValid.
   string[]columns=m.CommandKind switch{"gather-yield"=>["lifejob","life_restrict","life_runtime"],"dungeon-reward"=>["dungeons"],"tower-reward"=>["tower"],"monster-kill"or"world-revive"=>Array.Empty<string>(),_=>throw new InvalidOperationException("Unknown E04 command.")}
   // The count of trailing follow-up blobs is taken from the end of the parts: 2 when library is
   // followed by task_followup, 1 when library alone ends the list, and 0 otherwise. Only
   // gather-yield and dungeon-reward take these.
   ;var ordinary=child.Parts.Skip(2).OfType<RoleBlobWritePlan>().ToArray();var ordinaryColumns=ordinary.Select(x=>x.Column).ToArray();var ordinarySources=child.Parts.Skip(2).ToArray();var followupLibrary=(m.CommandKind is"gather-yield"or"dungeon-reward")switch{
     true when ordinarySources is[..,RoleBlobWritePlan{Column:"library"},RoleBlobWritePlan{Column:"task_followup"}]=>2,true when ordinarySources is[..,RoleBlobWritePlan{Column:"library"}]=>1,_=>0};
   string[]followupColumns=followupLibrary switch{1=>["library"],2=>["library","task_followup"],_=>Array.Empty<string>()};
   // Source parts with the trailing follow-ups removed. For gather-yield and dungeon-reward these
   // must match the exact intent patterns below.
   var ordinaryIntent=ordinarySources.Take(ordinarySources.Length-followupLibrary).ToArray();
   // For commands other than monster-kill, the blob columns written must equal the fixed columns
   // followed by the follow-ups, in order. For example, gather-yield with one follow-up must write
   // lifejob, life_restrict, life_runtime, library.
   var ordinaryExtensionsValid=m.CommandKind=="monster-kill"||ordinaryColumns.SequenceEqual(columns.Concat(followupColumns));
   // The columns that guards and role writes may use: a fixed wider set for monster-kill, the
   // command columns plus the follow-ups for gather-yield and dungeon-reward, and only the command
   // columns otherwise.
   var allowedColumns=m.CommandKind is"monster-kill"? new[]{"library","task_followup","tower","tasks","wild_afk","area_concur","life_restrict"}:m.CommandKind is "gather-yield"or"dungeon-reward" ? columns.Concat(["library","task_followup"]).ToArray():columns;
   var activation=ordinarySources.OfType<DungeonObligationActivatePlan>().SingleOrDefault();
   // Activation and kill-task plans are taken out, so the kill-extension walk sees only blob and
   // tower-pass parts.
   var ordinaryExtra=ordinarySources.Where(x=>x is not DungeonObligationActivatePlan&&x is not KillTaskProgressPlan).ToArray();
   // Parts after the leading blob run. This relies on the blob writes coming first, which the
   // tower-reward and world-revive check below enforces.
   var tail=child.Parts.Skip(2+ordinaryColumns.Length).ToArray();
   // Walks the optional kill extensions in a fixed order: a tower blob, which must be followed by
   // a tower first-pass plan, then wild_afk, then area_concur, then life_restrict (allowed only
   // after wild_afk), then library with an optional task_followup. Any part left over, or any
   // out-of-order part, fails the walk.
   bool KillIntentExtensionsValid(){int index=0;if(index<ordinaryExtra.Length&&ordinaryExtra[index] is RoleBlobWritePlan{Column:"tower"}){index++;if(index>=ordinaryExtra.Length||ordinaryExtra[index++] is not TowerFirstPassWritePlan)return false;}var hasWildAfk=index<ordinaryExtra.Length&&ordinaryExtra[index] is RoleBlobWritePlan{Column:"wild_afk"};if(hasWildAfk)index++;if(index<ordinaryExtra.Length&&ordinaryExtra[index] is RoleBlobWritePlan{Column:"area_concur"})index++;if(hasWildAfk&&index<ordinaryExtra.Length&&ordinaryExtra[index] is RoleBlobWritePlan{Column:"life_restrict"})index++;if(index<ordinaryExtra.Length&&ordinaryExtra[index] is RoleBlobWritePlan{Column:"library"}){index++;if(index<ordinaryExtra.Length&&ordinaryExtra[index] is RoleBlobWritePlan{Column:"task_followup"})index++;}return index==ordinaryExtra.Length;}
   // An activation for monster-kill must be the first source part, must match the kill source and
   // limits the extras to four blob columns. Dungeon-reward accepts a dungeons blob with a
   // completion plan, optionally with an auction-run clear plan between them, and the completion's
   // source key must match. Tower-reward needs exactly one first-pass plan after its blobs, and
   // world-revive needs nothing after them.
   var validIntentShape=m.CommandKind switch{
     "monster-kill"=>(activation is null||ReferenceEquals(ordinarySources[0],activation)&&activation.KillSourceKey==m.SourceKey&&ordinaryExtra.All(x=>x is RoleBlobWritePlan{Column:"library" or "task_followup" or "wild_afk" or "area_concur"}))&&KillIntentExtensionsValid(),
     "gather-yield"=>ordinaryIntent is [RoleBlobWritePlan{Column:"lifejob"},RoleBlobWritePlan{Column:"life_restrict"},RoleBlobWritePlan{Column:"life_runtime"}],
     "dungeon-reward"=>ordinaryIntent is [RoleBlobWritePlan{Column:"dungeons"},DungeonObligationCompletePlan completion]&&completion.SourceKey==m.SourceKey||ordinaryIntent is [RoleBlobWritePlan{Column:"dungeons"},AuctionRunClearPlan,DungeonObligationCompletePlan arenaCompletion]&&arenaCompletion.SourceKey==m.SourceKey,
     "tower-reward"=>tail is [TowerFirstPassWritePlan],
     _=>tail.Length==0};
   // All conditions must hold together. Entity writes of any kind, and auction_order role writes,
   // are accepted only for dungeon-reward.
   if(
     ordinaryExtensionsValid
     &&!child.Guards.Any(x=>x is not RoleBlobGuardPlan guard||!allowedColumns.Contains(guard.Column))
     &&(m.CommandKind is not("tower-reward"or"world-revive")||!child.Parts.Skip(2).Take(ordinaryColumns.Length).Any(x=>x is not RoleBlobWritePlan))
     &&validIntentShape
     &&EntityWrites.All(x=>(x.Kind=="auction_run"||x.Kind=="dungeon_reward_obligation")&&m.CommandKind=="dungeon-reward")
     &&EntityDeltaWrites.All(x=>(x.Kind=="auction_run"||x.Kind=="dungeon_reward_obligation")&&m.CommandKind=="dungeon-reward")
     &&!RoleWrites.Any(x=>!((x.Part is "inventory" or "progress")||allowedColumns.Contains(x.Part)||(m.CommandKind=="dungeon-reward"&&x.Part=="auction_order")))
   )return;
   throw new InvalidOperationException("E04 reward has an unapproved source child, guard or revision part.");}
 /// <summary>
 /// Dungeon rewards are built as pending-to-holding transfers. Every other command produces source
 /// and sink legs checked against the summed semantic costs and goods.
 /// </summary>
 private List<EconomyLeg> BuildLegs(Dictionary<(EconomyAsset Asset,EconomyLocation Location),EconomyHolding> before,Dictionary<(EconomyAsset Asset,EconomyLocation Location),EconomyHolding> after,Microsoft.Data.Sqlite.SqliteConnection db,SqliteTransaction tx){
   if(m.CommandKind=="dungeon-reward")return BuildDungeonTransferLegs(before,after,EconomyRoleAssetRead.ReadItemBinds(db,tx,m.ActorRoleId));
   // Duplicate cost or goods entries for one asset are added together.
   var costs=Sum(m.Costs);var goods=Sum(m.Goods);
   var result=new List<EconomyLeg>();
   // Assets are visited in order of kind then ID, and locations in ordinal order of key then
   // instance, so the leg order is deterministic for the same holdings.
   foreach(var asset in costs.Keys.Concat(goods.Keys).Concat(before.Keys.Select(x=>x.Asset)).Concat(after.Keys.Select(x=>x.Asset)).Distinct().OrderBy(x=>x.Kind).ThenBy(x=>x.Id))
   {var cost=costs.GetValueOrDefault(asset);var good=goods.GetValueOrDefault(asset);var keys=before.Keys.Concat(after.Keys).Where(x=>x.Asset==asset).Distinct().OrderBy(x=>x.Location.Key,StringComparer.Ordinal).ThenBy(x=>x.Location.Instance,StringComparer.Ordinal).ToArray();var signed=keys.Select(key=>(key,before.GetValueOrDefault(key),after.GetValueOrDefault(key),delta:checked((after.TryGetValue(key,out var next)?next.Quantity:0L)-(before.TryGetValue(key,out var prior)?prior.Quantity:0L)))).ToArray();var spent=0L;var gained=0L;foreach(var value in signed){if(value.delta<0)spent=checked(spent-value.delta);if(value.delta>0)gained=checked(gained+value.delta);if(value.Item2!=null&&value.Item3!=null&&value.Item2.Fingerprint!=value.Item3.Fingerprint)throw new InvalidOperationException("E01 purchase changed item metadata without a declared metadata leg.");}
    // Observed decreases may not exceed the cost, observed increases may not exceed the goods, and
    // the shortfalls must be equal. For example, a cost of 100 gold with 30 gold of goods on one
    // wallet shows a single -70 delta: spent 70 and gained 0 give -30 on both sides, which leaves
    // an overlap of 30.
    if(spent>cost||gained>good||spent-cost!=gained-good)throw new InvalidOperationException($"Purchase asset delta disagrees with semantic cost/goods for {asset}.");
    // Same-asset cost is still a transfer from concrete opening holdings. Keep
    // those sources separate; later dependent monetary legs cannot spend it again.
    var overlap=cost-spent;foreach(var source in keys.Where(before.ContainsKey)){if(overlap==0)break;var amount=Math.Min(overlap,before[source].Quantity);var fingerprint=Fingerprint(before[source]);Add(source.Location,-amount,fingerprint,fingerprint);Add(source.Location,amount,fingerprint,fingerprint);overlap-=amount;}
    // The overlap is paired as a -amount sink and a +amount source at each opening holding in
    // order. Opening holdings that total less than the overlap cannot back the offset.
    if(overlap!=0)throw new InvalidOperationException("Same-asset cost exceeds concrete opening holdings.");
    // The real net changes are then emitted after any overlap pairs, one leg per location that
    // changed.
    foreach(var value in signed.Where(x=>x.delta!=0))Add(value.key.Location,value.delta,Fingerprint(value.Item2),Fingerprint(value.Item3));
    // The leg number is the list's current count, so numbering follows emission order. A negative
    // delta becomes a Sink and anything else a Source, each with a reason chosen by command kind.
    // Unlisted kinds fall back to the NPC shop reasons.
    void Add(EconomyLocation location,long delta,string? prior,string? next)=>result.Add(new(0,m.OperationId,result.Count,delta<0?EconomyLegKind.Sink:EconomyLegKind.Source,delta<0?m.CommandKind switch{"gather-yield"=>EconomyReason.LifeCost,"world-revive" or "cd13e/tower-milestone"=>EconomyReason.ItemUse,"cd13e/journey-victory" or "cd13e/quest-award" or "cd13e/guild-award" or "cd13e/daily-stage" or "cd13e/achievement-award" or "cd13e/monsterhunt-award" or "cd13e/growthclass-award" or "cd13e/advguild-award" or "cd13e/library-award" or "cd13e/firstheart-award" => EconomyReason.OwnedAwardCost,"cd13e/daily-reset"=>EconomyReason.DailyReset,_=>EconomyReason.NpcShopPayment}:m.CommandKind switch{"gather-yield"=>EconomyReason.GatherYield,"monster-kill"=>EconomyReason.MonsterDrop,"tower-reward" or "dungeon-reward" or "cd13e/tower-milestone" or "cd13e/journey-victory"=>EconomyReason.ActivityReward,"cd13e/quest-award"=>EconomyReason.QuestReward,"cd13e/achievement-award"=>EconomyReason.AchievementReward,"cd13e/advguild-award"=>EconomyReason.AdventureGroupReward,"cd13e/monsterhunt-award"=>EconomyReason.MonsterHuntReward,"cd13e/guild-award"=>EconomyReason.GuildReward,"cd13e/growthclass-award"=>EconomyReason.GrowthClassReward,"cd13e/library-award"=>EconomyReason.LibraryReward,"cd13e/firstheart-award"=>EconomyReason.FirstHeartReward,"cd13e/daily-stage"=>EconomyReason.DailyReward,"cd13e/gm-grant"=>EconomyReason.GmGrant,"cd13e/grant"=>EconomyReason.OwnedGrant,_=>EconomyReason.NpcShopGoods},
     asset,location,delta,0,null,prior,next,m.SourceKey));
    // Only item holdings carry a fingerprint on legs. Currency legs always record null.
    string? Fingerprint(EconomyHolding? holding)=>asset.Kind==EconomyAssetKind.Item?holding?.Fingerprint:null;
   }return result;}
 /// <summary>
 /// Explains a dungeon delivery as paired transfer legs, each moving a quantity out of this
 /// source's pending entries and into inventory or currency holdings with the same bind type.
 /// </summary>
 private List<EconomyLeg> BuildDungeonTransferLegs(Dictionary<(EconomyAsset Asset,EconomyLocation Location),EconomyHolding> before,Dictionary<(EconomyAsset Asset,EconomyLocation Location),EconomyHolding> after,IReadOnlyDictionary<long,int> itemBinds){
   // Pending entries for this reward live under "dungeon/<source>/entry/". Keys are the union of
   // both snapshots.
   var pendingPrefix="dungeon/"+m.SourceKey+"/entry/";var keys=before.Keys.Concat(after.Keys).Distinct().ToArray();
   // Each tuple holds the key, the prior holding, the next holding and the change in quantity.
   // Unchanged keys are dropped.
   var changed=keys.Select(key=>(key,before.GetValueOrDefault(key),after.GetValueOrDefault(key),checked((after.TryGetValue(key,out var newValue)?newValue.Quantity:0L)-(before.TryGetValue(key,out var oldValue)?oldValue.Quantity:0L)))).Where(x=>x.Item4!=0).ToArray();
   // Sources are decreases in Pending entries under this dungeon's prefix only.
   var negative=changed.Where(x=>x.Item4<0&&x.Item1.Location.Compartment==EconomyCompartment.Pending&&x.Item1.Location.Key.StartsWith(pendingPrefix,StringComparison.Ordinal)).ToArray();
   // Destinations are increases in the Inventory or Currency compartment.
   var positive=changed.Where(x=>x.Item4>0&&x.Item1.Location.Compartment is EconomyCompartment.Inventory or EconomyCompartment.Currency).ToArray();
   // Every change must be a source or a destination. Each pending source must have existed before
   // and be gone entirely afterwards. Items may only land in Inventory and currency in Currency,
   // and an existing destination stack must keep its fingerprint.
   if(negative.Length+positive.Length!=changed.Length||negative.Any(x=>x.Item3!=null||x.Item2==null)||positive.Any(x=>x.Item1.Asset.Kind==EconomyAssetKind.Item&&x.Item1.Location.Compartment!=EconomyCompartment.Inventory||x.Item1.Asset.Kind==EconomyAssetKind.Currency&&x.Item1.Location.Compartment!=EconomyCompartment.Currency||x.Item2!=null&&x.Item3!=null&&x.Item2.Fingerprint!=x.Item3.Fingerprint))throw new InvalidOperationException("Dungeon delivery changed holdings outside its pending transfer.");
   // Total quantity taken out of pending entries, per asset, as a positive number.
   var goods=Sum(m.Goods);var changedByAsset=negative.GroupBy(x=>x.Item1.Asset).ToDictionary(x=>x.Key,x=>x.Aggregate(0L,(sum,value)=>checked(sum-value.Item4)));
   // The pending quantities removed must equal the frozen goods exactly: the same asset set and
   // the same amount for each asset.
   if(changedByAsset.Count!=goods.Count||changedByAsset.Any(x=>goods.GetValueOrDefault(x.Key)!=x.Value))throw new InvalidOperationException("Dungeon pending holdings differ from frozen reward goods.");
   // Bind type is 0 for currency. For a pending item it is parsed from the text after the last
   // "/bind/" in the location key. For a delivered item it is looked up by the numeric instance ID
   // in the role's item binds. A parse failure or a missing entry is treated as corrupt data.
   int Bind((EconomyAsset Asset,EconomyLocation Location) key){if(key.Asset.Kind==EconomyAssetKind.Currency)return 0;if(key.Location.Compartment==EconomyCompartment.Pending){var text=key.Location.Key[(key.Location.Key.LastIndexOf("/bind/",StringComparison.Ordinal)+6)..];if(!int.TryParse(text,System.Globalization.NumberStyles.None,System.Globalization.CultureInfo.InvariantCulture,out var b)||b<0)throw new InvalidDataException("Invalid pending reward bind type.");return b;}if(!long.TryParse(key.Location.Instance,System.Globalization.NumberStyles.None,System.Globalization.CultureInfo.InvariantCulture,out var instanceId)||!itemBinds.TryGetValue(instanceId,out var value))throw new InvalidDataException("Delivered item bind identity is missing.");return value;}
   // Sources and destinations are grouped by asset and bind, each group in ordinal key order.
   var negativeGroups=negative.GroupBy(x=>(x.Item1.Asset,Bind(x.Item1)))
     .ToDictionary(x=>x.Key,x=>x.OrderBy(y=>y.Item1.Location.Key,StringComparer.Ordinal).ToArray());
   var positiveGroups=positive.GroupBy(x=>(x.Item1.Asset,Bind(x.Item1)))
     .ToDictionary(x=>x.Key,x=>x.OrderBy(y=>y.Item1.Location.Key,StringComparer.Ordinal).ToArray());
   // Equal counts plus no source key outside the destination keys means both sides have the same
   // (asset, bind) groups, so delivery never changes an item's bind type.
   if(negativeGroups.Count!=positiveGroups.Count||negativeGroups.Keys.Except(positiveGroups.Keys).Any())
     throw new InvalidOperationException("Dungeon delivery changed the frozen binding allocation.");
   // Running quantities and fingerprints start from the opening holdings and are updated as each
   // transfer pair is emitted.
   var amounts=keys.ToDictionary(x=>x,x=>before.GetValueOrDefault(x)?.Quantity??0L);
   var fingerprints=keys.ToDictionary(x=>x,x=>before.GetValueOrDefault(x)?.Fingerprint);
   var legs=new List<EconomyLeg>();var sourceOrdinal=0;
   // Groups are processed in order of asset kind, then asset ID, then bind.
   foreach(var (bind,pendingLegs) in negativeGroups.OrderBy(x=>x.Key.Item1.Kind).ThenBy(x=>x.Key.Item1.Id).ThenBy(x=>x.Key.Item2))
   {var destinationLegs=positiveGroups[bind];var destination=0;
    foreach(var pending in pendingLegs)
    {var remaining=-pending.Item4;while(remaining>0)
     {if(destination>=destinationLegs.Length)throw new InvalidOperationException("Dungeon pending transfer lacks destination quantity.");
      // Capacity is how much more the destination takes to reach its committed quantity. For
      // example, a stack going from 2 to 4 first offers 2.
      var target=destinationLegs[destination];var capacity=checked(target.Item3.Quantity-amounts[target.Item1]);
      // A full destination is skipped. Running out of destinations before the pending quantity is
      // placed throws above.
      if(capacity==0){destination++;continue;}
      var amount=Math.Min(remaining,capacity);
      var priorPending=pending.Item1.Asset.Kind==EconomyAssetKind.Item?fingerprints[pending.Item1]:null;
      var priorDestination=target.Item1.Asset.Kind==EconomyAssetKind.Item?fingerprints[target.Item1]:null;
      var pendingLeft=checked(amounts[pending.Item1]-amount);
      // Once the pending entry has been drained to zero, its next fingerprint becomes null,
      // because the holding no longer exists.
      var nextPending=pendingLeft>0?priorPending:null;
      var nextDestination=target.Item1.Asset.Kind==EconomyAssetKind.Item?target.Item3.Fingerprint:null;
      // A destination that already held metadata must end with the same fingerprint. New stacks
      // have no prior fingerprint, so they are exempt.
      if(priorDestination!=null&&priorDestination!=nextDestination)throw new InvalidOperationException("Dungeon delivery altered existing item metadata.");
      // Both legs of a pair share one ordinal, counted from 1, and each names the other's location
      // as its counterpart. For example, 5 pending potions going into A (2 to 4) and then a new
      // stack B (0 to 3) give pairs 1 (-2 and +2) and 2 (-3 and +3).
      sourceOrdinal++;
      // The outgoing half of the pair, recorded at the pending entry's location.
      legs.Add(new(0,m.OperationId,legs.Count,EconomyLegKind.Transfer,EconomyReason.DungeonRewardDelivery,pending.Item1.Asset,pending.Item1.Location,checked(-amount),sourceOrdinal,target.Item1.Location,priorPending,nextPending,m.SourceKey));
      legs.Add(new(0,m.OperationId,legs.Count,EconomyLegKind.Transfer,EconomyReason.DungeonRewardDelivery,target.Item1.Asset,target.Item1.Location,amount,sourceOrdinal,pending.Item1.Location,priorDestination,nextDestination,m.SourceKey));
      // Quantities and fingerprints are updated before the next chunk, so later capacity and prior
      // fingerprints see this transfer.
      amounts[pending.Item1]=pendingLeft;
      amounts[target.Item1]=checked(amounts[target.Item1]+amount)
       ;
      fingerprints[pending.Item1]=nextPending;fingerprints[target.Item1]=nextDestination;remaining-=amount;}}
    // After a group is done, each destination must sit at exactly its committed quantity. Extra
    // quantity would be a gain with no pending source.
    if(destinationLegs.Any(target=>amounts[target.Item1]!=(after.GetValueOrDefault(target.Item1)?.Quantity??0L)))throw new InvalidOperationException("Dungeon delivery has extra destination quantity.");}
   // Final check that every touched key, including pending ones, matches the committed holdings.
   if(keys.Any(key=>amounts[key]!=(after.GetValueOrDefault(key)?.Quantity??0L)))throw new InvalidOperationException("Dungeon transfer legs do not explain the committed holdings.");
   return legs;}
 /// <summary>
 /// Sums quantities per asset with checked addition, so duplicate entries are added together and
 /// overflow throws.
 /// </summary>
 private static Dictionary<EconomyAsset,long> Sum(IReadOnlyList<EconomyQuantity> quantities)
 {var result=new Dictionary<EconomyAsset,long>();foreach(var q in quantities)
   result[q.Asset]=checked(result.GetValueOrDefault(q.Asset)+q.Quantity);return result;}
 /// <summary>
 /// Format: an Int32 count, then for each value a one-byte tag and its payload. Tags are 0 null, 1
 /// int, 2 long, 3 long array with count, 4 bool, 5 auction lot (positive ID and a state of 1 to
 /// 512 KiB with its length), 7 byte array with length and 8 string. Any other type, or a lot
 /// outside those bounds, throws. The writer is disposed in the inner block so that it is flushed
 /// before ToArray, and leaveOpen keeps the stream usable.
 /// </summary>
 internal static byte[] EncodeChildReceipts(object?[] values){using var stream=new MemoryStream();using(var writer=new BinaryWriter(stream,System.Text.Encoding.UTF8,true)){writer.Write(values.Length);foreach(var value in values)
   switch(value){case null:writer.Write((byte)0);break;case int i:writer.Write((byte)1);writer.Write(i);break;case long l:writer.Write((byte)2);writer.Write(l);break;case long[] ids:writer.Write((byte)3);writer.Write(ids.Length);foreach(var id in ids)writer.Write(id);break;case bool b:writer.Write((byte)4);writer.Write(b);break;case AuctionItemWriteReceipt lot when lot.Id>0&&lot.State.Length is >0 and <=512*1024:writer.Write((byte)5);writer.Write(lot.Id);writer.Write(lot.State.Length);writer.Write(lot.State);break;case byte[] bytes:writer.Write((byte)7);writer.Write(bytes.Length);writer.Write(bytes);break;case string str:writer.Write((byte)8);writer.Write(str);break;default:throw new InvalidOperationException("Economy child receipt type is not durable: "+value.GetType().Name);}
   return stream.ToArray();}}
 /// <summary>
 /// A compacted payload has been trimmed by retention, so the results cannot be replayed and this
 /// is reported as a conflict. The count is limited to 0 through 100000. Any unknown tag or any
 /// bytes left after the last value make the payload invalid.
 /// </summary>
 internal static object?[] DecodeChildReceipts(byte[] payload)
 {if(ReceiptBlobs.IsCompacted(payload))throw new EconomyOperationConflictException("The operation committed before the receipt retention window; its results are no longer kept.");using var stream=new MemoryStream(payload,false);using var reader=new BinaryReader(stream,System.Text.Encoding.UTF8);var count=reader.ReadInt32();if(count is<0or>100000)throw new InvalidDataException("Invalid child receipt count.");var result=new object?[count];for(var i=0;i<count;i++)result[i]=reader.ReadByte()switch{0=>null,1=>reader.ReadInt32(),2=>reader.ReadInt64(),3=>ReadLongs(reader),4=>reader.ReadBoolean(),5=>ReadAuctionLot(reader),7=>ReadBytes(reader),8=>reader.ReadString(),_=>throw new InvalidDataException("Unknown child receipt type.")};if(stream.Position!=stream.Length)throw new InvalidDataException("Trailing child receipt bytes.");return result;}
 /// <summary>
 /// Daily reset has no item IDs: expectedIds must be -1 and the results must be [true] or [true,
 /// 1].
 /// </summary>
 internal static void ValidateChildReceipts(object?[] values,int expectedIds,string commandKind="npc-shop-buy")
 {if(commandKind=="cd13e/daily-reset"){if(expectedIds!=-1||values is not([true] or [true,1]))throw new InvalidDataException("Daily reset typed child result is invalid.");return;}
   var award=commandKind is "cd13e/quest-award"or"cd13e/guild-award"or"cd13e/daily-stage"or"cd13e/achievement-award"or"cd13e/monsterhunt-award"or"cd13e/growthclass-award"or"cd13e/advguild-award"or"cd13e/library-award"or"cd13e/firstheart-award"or"cd13e/journey-victory"or"cd13e/grant"or"cd13e/gm-grant";
   // A monster-kill result with more than two entries that ends in a long array carries the
   // credited participant IDs. That list must be non-empty, positive and strictly ascending.
   var killHasTail=commandKind=="monster-kill"&&values.Length>2&&values[^1] is long[];
   if(killHasTail&&values[^1] is long[] tail&&(tail.Length==0||tail.Any(id=>id<=0)||!tail.SequenceEqual(tail.Distinct().Order())))throw new InvalidDataException("Kill task participant receipt is invalid.");
   // The participant tail is removed before the shared shape checks.
   var shared=killHasTail?values.SkipLast(1).ToArray():values;
   // Index 0 must hold exactly expectedIds distinct positive generated item IDs. Index 1 must be
   // true for award commands and the int 1 otherwise.
   if(expectedIds<0||shared.Length<2||shared[0] is not long[] ids||ids.Length!=expectedIds||ids.Any(id=>id<=0)||ids.Distinct().Count()!=ids.Length||(award?shared[1] is not true:shared[1] is not 1))throw new InvalidDataException("Economic child item/progress result is invalid.");
   if(commandKind=="npc-shop-buy"){if(shared.Length!=3||shared[2] is not 1)throw new InvalidDataException("Purchase child result shape is invalid.");return;}
   // Beyond the two leading entries, reward and owned results may only be the ints 0 or 1. Any
   // other command kind is rejected here.
   if(!EconomyMutation.IsRewardCommand(commandKind)&&!EconomyMutation.IsOwnedExchangeCommand(commandKind)||shared.Skip(2).Any(x=>x is not int i||i is not(0 or 1)))throw new InvalidDataException("Reward child result shape is invalid.");
   if(EconomyMutation.IsOwnedExchangeCommand(commandKind)){if(shared.Skip(2).Any(x=>x is not 1))throw new InvalidDataException("Owned exchange source/blob child was not committed.");return;}
   // Allowed result counts: gather-yield 5 to 7, dungeon-reward 4 to 7, tower-reward exactly 4,
   // monster-kill 2 to 8 and 2 for any other reward. A count outside its range maps to -1, which
   // never matches.
   var expectedCount=commandKind switch{"gather-yield"=>shared.Length is>=5 and <=7?shared.Length:-1,"dungeon-reward"=>shared.Length is>=4 and <=7?shared.Length:-1,"tower-reward"=>4,"monster-kill" => shared.Length is>=2 and <=8 ? shared.Length : -1,_=>2};
   if(shared.Length!=expectedCount)throw new InvalidDataException("Reward child result count is invalid.");
   // Index 2 onwards must be 1 (committed), with these exceptions. Dungeon-reward may have 0 at
   // index 3, monster-kill may have 0 at index 3, and tower-reward only checks index 2.
   if((commandKind=="dungeon-reward"&&shared[^1] is not 1)||(commandKind=="gather-yield"&&shared.Skip(2).Any(x=>x is not 1))||(commandKind=="monster-kill"&&shared.Skip(2).Where((_,index)=>index!=1).Any(x=>x is not 1))||(commandKind=="dungeon-reward"&&shared[2] is not 1)||(commandKind=="dungeon-reward"&&shared.Skip(4).Any(x=>x is not 1))||(commandKind=="tower-reward"&&shared[2] is not 1))throw new InvalidDataException("Reward source/blob child was not committed.");
 }
 /// <summary>
 /// The count is limited to 0 through 100000 before any ID is read.
 /// </summary>
 private static long[] ReadLongs(BinaryReader reader){var count=reader.ReadInt32();if(count is<0or>100000)throw new InvalidDataException("Invalid generated ID count.");return Enumerable.Range(0,count).Select(_=>reader.ReadInt64()).ToArray();}
 /// <summary>
 /// Uses the same limits as the encoder. ReadBytes returns fewer bytes at the end of the stream
 /// instead of throwing, so the length is checked afterwards.
 /// </summary>
 private static AuctionItemWriteReceipt ReadAuctionLot(BinaryReader reader){var id=reader.ReadInt64();var length=reader.ReadInt32();if(id<=0||length is<=0or>512*1024)throw new InvalidDataException("Invalid auction lot child receipt.");var state=reader.ReadBytes(length);if(state.Length!=length)throw new EndOfStreamException("Truncated auction lot child receipt.");return new AuctionItemWriteReceipt(id,state);}
 /// <summary>
 /// Payloads are limited to 16 MiB, and a short read is detected by comparing lengths, because
 /// ReadBytes does not throw at the end of the stream.
 /// </summary>
 private static byte[] ReadBytes(BinaryReader reader){var length=reader.ReadInt32();if(length is<0or>16*1024*1024)throw new InvalidDataException("Invalid child result bytes.");var result=reader.ReadBytes(length);if(result.Length!=length)throw new EndOfStreamException();return result;}}
