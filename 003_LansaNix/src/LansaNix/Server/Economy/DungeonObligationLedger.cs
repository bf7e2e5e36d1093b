/*
 * Records a finished dungeon's frozen reward holdings as one earned economy operation, and later
 * checks that the record exists. Earn and VerifyEarned both derive the operation id from the
 * obligation key the same way, so a row stored by Earn is the one VerifyEarned finds. Earn must
 * run inside the caller's transaction, and the role must still exist and not be deleted.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Security.Cryptography;
using Microsoft.Data.Sqlite;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
namespace LansaNix.Server.Economy;
internal static class DungeonObligationLedger
{
    internal static void VerifyEarned(SqliteConnection db, SqliteTransaction tx, DungeonRewardObligation row)
    {
        // The id is "earned-" plus the uppercase hex SHA-256 of the UTF-8 source, so the same
        // obligation key always gives the same id.
        var source=EconomyDungeonPending.EarnedSource(row.Key);
        var op="earned-"+Convert.ToHexString(SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(source)));
        // Both the receipt and its source claim must carry this source, so a receipt without a
        // matching claim still fails the check.
        using var c=DbSql.Command(db,tx,"SELECT 1 FROM operation_receipt r JOIN operation_source s ON s.operation_id=r.operation_id\r\nWHERE r.operation_id=$op AND r.source_key=$source AND s.source_key=$source");
        c.Parameters.AddWithValue("$op",op);c.Parameters.AddWithValue("$source",source);
        if(c.ExecuteScalar()==null)throw new InvalidDataException("Activated dungeon obligation has no earned receipt/source claim.");
    }
    internal static void Earn(SqliteConnection db,SqliteTransaction tx,DungeonRewardObligation row,byte[] state)
    {
        var source=EconomyDungeonPending.EarnedSource(row.Key);
        var op="earned-"+Convert.ToHexString(SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(source)));
        using var c=DbSql.Command(db,tx,"SELECT r.account,l.epoch,l.deleted FROM role r JOIN role_lifecycle l ON l.role_id=r.id\r\nWHERE r.id=$role");
        c.Parameters.AddWithValue("$role",row.RoleId);
        using var r=c.ExecuteReader();
        // A missing role row or a nonzero deleted flag is reported as an owner revision conflict.
        if(!r.Read()||r.GetInt64(2)!=0)throw new OwnerRevisionConflictException();
        var account=r.GetString(0);var epoch=r.GetInt64(1);
        // The reader is closed before the ledger append reuses the connection.
        r.Close();
        var held=EconomyDungeonPending.Holdings(row);
        // Holding more than 32 entries aborts before anything is written.
        if(held.Count>32)throw new InvalidOperationException("Frozen dungeon goods exceed economy receipt limit.");
        var amounts=held.Select(h=>new EconomyQuantity(h.Asset,h.Quantity)).ToArray();
        // Counts are summed only for goods whose Entry is 100, and separately for Entry 101.
        var gold=row.Goods.Where(g=>g.Entry==100).Sum(g=>g.Count);
        var diamond=row.Goods.Where(g=>g.Entry==101).Sum(g=>g.Count);
        // The state digest is used three times: its hex form is both the proof and the result
        // digest, and its base64 form is the receipt hash.
        var stateDigest=SHA256.HashData(state);
        var stateRoot=Convert.ToHexString(stateDigest);
        var now=DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        var intentBytes=JsonSerializer.SerializeToUtf8Bytes(new{operation=op,owner=account,role=row.RoleId,type="dungeon-obligation-earn",proof=stateRoot,source,completedAt=now,deducted=Array.Empty<EconomyQuantity>(),earned=amounts,receiptHash=Convert.ToBase64String(stateDigest),resultDigest=stateRoot,gold,diamond});
        if(intentBytes.Length>65536)throw new InvalidOperationException("Frozen dungeon intent exceeds receipt limit.");
        // The same snapshot, with an empty resource map, is passed as both the before and after
        // state.
        var before=JsonSerializer.Serialize(new{role=row.RoleId,epoch,terminal=false,resources=new System.Collections.Generic.Dictionary<string,long>()});
        // Each holding gets one Source leg, numbered in holding order; the fingerprint is kept
        // only for item assets.
        var legs=held.Select((h,index)=>new EconomyLeg(0,op,index,EconomyLegKind.Source,EconomyReason.ActivityReward,h.Asset,h.Location,h.Quantity,0,null,null,h.Asset.Kind==EconomyAssetKind.Item?h.Fingerprint:null,source)).ToArray();
        EconomyLedgerWrite.Append(db,tx,new(op,account,row.RoleId,"dungeon-obligation-earn",stateRoot,Convert.ToHexString(SHA256.HashData(intentBytes)),intentBytes,source,now,stateDigest,EconomyTransactionPlan.EncodeChildReceipts(Array.Empty<object>()),before,before,legs));
    }
}
