/*
 * Loads one committed operation receipt from the SQLite ledger database by its operation id,
 * reading inside a transaction opened through the ledger reader's helpers. The child-receipt blob
 * is decoded with the escrow codec or the transaction-plan decoder, chosen by the command kind.
 * Each decoded value is then tagged by its runtime type, and everything is packed into a persisted
 * receipt record.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using LansaNix.Server.Accounts.Persistence;

namespace LansaNix.Server.Economy;

public static class EconomyReceiptReader
{
    /// <summary>
    /// Returns null when no row has this operation id, which is bound as a parameter rather than
    /// spliced into the SQL.
    /// </summary>
    public static EconomyPersistedReceipt? Read(string databasePath,string operationId)
    {
        using SqliteConnection c=EconomyLedgerReader.Open(databasePath);using SqliteTransaction t=c.BeginTransaction(true);
        using SqliteCommand m=EconomyLedgerReader.Command(c,t,"SELECT realm_id,commit_seq,operation_id,actor_account,actor_role,command_kind,request_fingerprint,\r\nsource_key,recorded_utc_ms,effective_utc_ms,outcome,leg_count,before_revisions,after_revisions,\r\nchild_receipts,intent_hash,intent_payload\r\nFROM operation_receipt WHERE operation_id=$op");m.Parameters.AddWithValue("$op",operationId);using SqliteDataReader r=m.ExecuteReader();if(!r.Read())return null;
        // A compacted blob gives no children. Each child keeps its position as its index, and
        // auction writes are labelled auction-item for escrow kinds and auction-lot otherwise. Any
        // other value type throws InvalidDataException.
        bool escrow=EscrowEconomyIntent.IsKind(r.GetString(5));byte[] encoded=(byte[])r.GetValue(14);object?[] raw=ReceiptBlobs.IsCompacted(encoded)?System.Array.Empty<object?>():escrow?EscrowEconomyReceiptCodec.Decode(encoded):EconomyTransactionPlan.DecodeChildReceipts(encoded);EconomyChildReceipt[] children=raw.Select((value,index)=>value switch{null=>new EconomyChildReceipt(index,"null"),int i=>new EconomyChildReceipt(index,"int",i),long l=>new EconomyChildReceipt(index,"long",l),long[] ids=>new EconomyChildReceipt(index,"generated-ids",GeneratedIds:System.Array.AsReadOnly(ids)),bool flag=>new EconomyChildReceipt(index,"bool",Flag:flag),AuctionItemWriteReceipt o=>new EconomyChildReceipt(index,escrow?"auction-item":"auction-lot",o.Id,Payload:o.State),byte[] bytes=>new EconomyChildReceipt(index,"bytes",Payload:bytes),string s=>new EconomyChildReceipt(index,"string",Text:s),_=>throw new InvalidDataException("Unknown committed child result type.")}).ToArray();
        // The constructor takes the intent hash and payload (columns 15 and 16) before source_key
        // (column 7), so the ordinals are not in select order.
        return new EconomyPersistedReceipt(r.GetString(0),r.GetInt64(1),r.GetString(2),r.GetString(3),r.GetInt64(4),r.GetString(5),r.GetString(6),r.GetString(15),(byte[])r.GetValue(16),r.GetString(7),r.GetInt64(8),r.GetInt64(9),(byte[])r.GetValue(10),r.GetInt32(11),r.GetString(12),r.GetString(13),children);
    }
}
