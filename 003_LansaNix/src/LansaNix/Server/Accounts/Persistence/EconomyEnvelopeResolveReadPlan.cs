/*
 * Looks up the committed receipt for the envelope's operation id inside the caller's open
 * transaction, to tell whether the request was already applied. With no receipt, it checks whether
 * another operation has already claimed the envelope's natural source key: if so it throws a
 * conflict, otherwise it returns null. With a receipt, the stored actor, command, fingerprint,
 * source and intent must match the envelope, the child receipt count must match the caller's
 * expectation, and the realm and source claim must still agree. Only then are the decoded child
 * receipts returned.
 */
using System.Data;
using System.IO;
using Microsoft.Data.Sqlite;
using LansaNix.Server.Economy;

namespace LansaNix.Server.Accounts.Persistence;

/// <summary>Resolve a prior envelope inside the caller's transaction.</summary>
internal sealed class EconomyEnvelopeResolveReadPlan : DbReadPlan
{
    private readonly EconomyEnvelope _envelope;
    /// <summary>
    /// The count of child receipts the caller expects; a different decoded count is treated as
    /// corrupt data, not as a conflict.
    /// </summary>
    private readonly int _childCount;

    public EconomyEnvelopeResolveReadPlan(EconomyEnvelope envelope, int childCount)
    {
        _envelope = envelope;
        _childCount = childCount;
    }

    /// <summary>
    /// Fixed 512 plus two per character of the operation id, so a 36-character id gives 584.
    /// </summary>
    internal override int Bytes => 512 + _envelope.OperationId.Length * 2;
    internal override string Label => "economy/resolve-e05d";
    internal override object? Execute(SqliteConnection db, SqliteTransaction tx)
    {
        using var q = DbSql.Command(db, tx,
            @"SELECT realm_id,actor_account,actor_role,command_kind,request_fingerprint,source_key,intent_hash,
    intent_payload,outcome,child_receipts,leg_count FROM operation_receipt WHERE operation_id=$op");
        q.Parameters.AddWithValue("$op", _envelope.OperationId);
        using var r = q.ExecuteReader();
        if (!r.Read())
        {
            r.Close();
            // No receipt means this operation id never committed, but its source key may already
            // belong to a different operation id.
            using var claim = DbSql.Command(db, tx,
                "SELECT operation_id FROM operation_source WHERE source_key=$key");
            claim.Parameters.AddWithValue("$key", _envelope.SourceKey);
            if (claim.ExecuteScalar() is string owner)
                throw new EconomyOperationConflictException(
                    "Natural source already belongs to operation " + owner);
            // Null means nothing was committed and the source key is still unclaimed.
            return null;
        }
        // Ordinals follow the SELECT list: 1 actor_account, 2 actor_role, 3 command_kind, 4
        // request_fingerprint, 5 source_key, 6 intent_hash, 7 intent_payload, 8 outcome. Any
        // mismatch is a conflict.
        if (r.GetString(1) != _envelope.ActorAccount || r.GetInt64(2) != _envelope.ActorRoleId
            || r.GetString(3) != _envelope.CommandKind
            || r.GetString(4) != _envelope.RequestFingerprint
            || r.GetString(5) != _envelope.SourceKey
            || !ReceiptBlobs.SameIntent(r.GetString(6), (byte[])r.GetValue(7),
                _envelope.IntentHash, _envelope.IntentPayload, _envelope.LegacyIntent)
            || !ReceiptBlobs.SameOutcome((byte[])r.GetValue(8), (byte[])r.GetValue(7),
                _envelope.Outcome))
            throw new EconomyOperationConflictException(
                "Committed E05d operation belongs to a different actor or intent.");
        var value = (byte[])r.GetValue(9);
        var children = EconomyTransactionPlan.DecodeChildReceipts(value);
        // Column 10 is leg_count, which must not be negative.
        if (children.Length != _childCount || r.GetInt32(10) < 0)
            throw new InvalidDataException("Committed E05d child receipt count is invalid.");
        // The realm is copied out before the reader is closed and the follow-up commands run.
        var realm = r.GetString(0);
        r.Close();
        using var meta = DbSql.Command(db, tx,
            "SELECT realm_id FROM economy_meta WHERE singleton=1");
        // The receipt's realm must equal the single realm identity stored in economy_meta.
        if (meta.ExecuteScalar() is not string current || current != realm)
            throw new InvalidDataException("Committed E05d receipt has a foreign realm identity.");
        using var source = DbSql.Command(db, tx,
            "SELECT 1 FROM operation_source WHERE realm_id=$realm AND source_key=$key AND operation_id=$op");
        source.Parameters.AddWithValue("$realm", realm);
        source.Parameters.AddWithValue("$key", _envelope.SourceKey);
        source.Parameters.AddWithValue("$op", _envelope.OperationId);
        // The operation_source row tying this realm, key and operation id must still exist.
        if (source.ExecuteScalar() == null)
            throw new InvalidDataException("Committed E05d receipt lost its source claim.");
        return children;
    }
}
