/*
 * Looks up a committed economy operation receipt by operation ID inside the caller's transaction
 * and checks it against the incoming mutation. When no receipt exists, a source key already held
 * by another operation raises a conflict; otherwise the result is null. A stored receipt whose
 * actor, role, command, fingerprint, source, intent or outcome differs also raises a conflict.
 * Corrupt child results or leg counts, a realm different from the database's, or a missing source
 * claim raise InvalidDataException. On success the decoded child receipts are returned.
 */
using LansaNix.Server.Economy;
using Microsoft.Data.Sqlite;
using System.Data.Common;
using System.IO;
using System.Linq;
namespace LansaNix.Server.Accounts.Persistence;
/// <summary>
/// Expected is the number of item IDs the child receipts must carry. FamilyChildren is the exact
/// number of child receipts required for family or progression mutations.
/// </summary>
internal sealed class EconomyReceiptResolveReadPlan : DbReadPlan{private EconomyMutation Mutation;private int Expected;private int FamilyChildren;
public EconomyReceiptResolveReadPlan(EconomyMutation mutation,int expectedItemIds,int expectedFamilyChildren=0){Mutation=mutation;Expected=expectedItemIds;FamilyChildren=expectedFamilyChildren;}
/// <summary>
/// Bytes estimates the plan's size as 512 plus two per operation ID character.
/// </summary>
internal override int Bytes=>512+Mutation.OperationId.Length*2;internal override string Label=>"economy/resolve-receipt";
/// <summary>
/// The reader is closed before any later command runs on the same connection. For family or
/// progression mutations, receipts[0] must be a long array of Expected distinct positive IDs, and
/// each later entry must be the int 1. For example, FamilyChildren 3 needs exactly three entries.
/// The leg-count floor is zero for family, progression, reward-evidence or the one named command
/// kind, and one for everything else.
/// </summary>
internal override object Execute(SqliteConnection db,SqliteTransaction tx){using var c=DbSql.Command(db,tx,"SELECT realm_id,actor_account,actor_role,command_kind,request_fingerprint,intent_hash,source_key,\n    child_receipts,leg_count,intent_payload,outcome FROM operation_receipt WHERE operation_id=$op");c.Parameters.AddWithValue("$op",Mutation.OperationId);using var r=c.ExecuteReader();if(!r.Read()){r.Close();using var d=DbSql.Command(db,tx,"SELECT operation_id FROM operation_source WHERE source_key=$source");d.Parameters.AddWithValue("$source",Mutation.SourceKey);if(d.ExecuteScalar() is string other)throw new EconomyOperationConflictException("Natural source belongs to committed operation "+other);return null;}if(r.GetString(1)!=Mutation.ActorAccount||r.GetInt64(2)!=Mutation.ActorRoleId||r.GetString(3)!=Mutation.CommandKind||r.GetString(4)!=Mutation.RequestFingerprint||r.GetString(6)!=Mutation.SourceKey||!ReceiptBlobs.SameIntent(r.GetString(5),(byte[])r.GetValue(9),Mutation.IntentHash,Mutation.IntentPayload,Mutation.LegacyIntent)||!ReceiptBlobs.SameOutcome((byte[])r.GetValue(10),(byte[])r.GetValue(9),Mutation.Outcome))throw new EconomyOperationConflictException("Committed operation ID belongs to different actor or intent.");var realm=r.GetString(0);var receipts=EconomyTransactionPlan.DecodeChildReceipts((byte[])r.GetValue(7));var legs=r.GetInt32(8);if(legs<(Mutation.IsFamily||Mutation.IsProgression||Mutation.RewardEvidence is not null||Mutation.CommandKind is "cd13e/daily-reset"?0:1))throw new InvalidDataException("Committed receipt child/leg count is corrupt.");if(Mutation.IsFamily||Mutation.IsProgression){if(FamilyChildren<1||FamilyChildren>32||receipts.Length!=FamilyChildren||receipts[0] is not long[] ids||ids.Length!=Expected||ids.Any(id=>id<=0L)||ids.Distinct().Count()!=ids.Length||receipts.Skip(1).Any(value=>value is not int written||written!=1))throw new InvalidDataException("Family typed child result shape is corrupt.");}else EconomyTransactionPlan.ValidateChildReceipts(receipts,Expected,Mutation.CommandKind);r.Close();using var realmCommand=DbSql.Command(db,tx,"SELECT realm_id FROM economy_meta WHERE singleton=1");if(realmCommand.ExecuteScalar() as string is not {} currentRealm||currentRealm!=realm)throw new InvalidDataException("Committed receipt realm differs from database identity.");using var claim=DbSql.Command(db,tx,"SELECT 1 FROM operation_source WHERE realm_id=$realm AND source_key=$key AND operation_id=$op");claim.Parameters.AddWithValue("$realm",realm);claim.Parameters.AddWithValue("$key",Mutation.SourceKey);claim.Parameters.AddWithValue("$op",Mutation.OperationId);if(claim.ExecuteScalar()is null)throw new InvalidDataException("Committed receipt lost its source claim.");if(Mutation.IsFamily||Mutation.IsProgression)FamilyEconomyTransactionPlan.ValidateLegCount(db,tx,Mutation.OperationId,legs);return receipts;}}
