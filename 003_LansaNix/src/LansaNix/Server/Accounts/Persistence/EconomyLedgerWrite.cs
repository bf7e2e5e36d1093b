/*
 * Appends one economy operation to the ledger using the caller's connection and transaction, and
 * never commits or rolls back itself. It reads the realm identity, bumps the commit sequence, and
 * writes one operation_receipt row and one operation_source claim. It then inserts one
 * economy_entry row per leg. Every row shares the same commit sequence, recorded timestamp,
 * operation id and source key, so a receipt and its entries line up by commit_seq. The assigned
 * sequence is returned to the caller.
 */
using LansaNix.Server.Economy;
using Microsoft.Data.Sqlite;
using System;
using System.Data.Common;

namespace LansaNix.Server.Accounts.Persistence;

/// <summary>Append-only writer for legs already reduced inside one transaction.</summary>
internal static class EconomyLedgerWrite
{
    /// <summary>
    /// The economy_meta singleton row must exist; otherwise an InvalidOperationException is thrown
    /// before any row is written.
    /// </summary>
    internal static long Append(SqliteConnection db, SqliteTransaction tx,
        EconomyLedgerCommit commit)
    {
        string realm;
        long sequence, recorded;
        using (var q = DbSql.Command(db, tx,
            "SELECT realm_id FROM economy_meta WHERE singleton=1"))
            realm = q.ExecuteScalar() as string
                ?? throw new InvalidOperationException("Missing economy realm identity.");
        // Increment and read happen in one statement within tx. For example, a stored
        // next_sequence of 41 becomes 42, and 42 is used as commit_seq.
        using (var q = DbSql.Command(db, tx,
            "UPDATE economy_meta SET next_sequence=next_sequence+1 WHERE singleton=1 RETURNING next_sequence"))
            sequence = (long?)q.ExecuteScalar() ?? throw new InvalidOperationException("Missing economy watermark.");
        // The clock is read once, so the receipt and all its entries carry the same
        // recorded_utc_ms.
        recorded = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        using (var i = DbSql.Command(db, tx, @"INSERT INTO operation_receipt(operation_id,realm_id,commit_seq,actor_account,actor_role,command_kind,
    request_fingerprint,intent_hash,intent_payload,source_key,recorded_utc_ms,effective_utc_ms,outcome,child_receipts,
    before_revisions,after_revisions,leg_count)
VALUES($op,$realm,$seq,$account,$role,$kind,$fingerprint,$intent,$payload,$source,$recorded,$effective,$outcome,$children,
    $before,$after,$count)"))
        {
            i.Parameters.AddWithValue("$op", commit.OperationId);
            i.Parameters.AddWithValue("$realm", realm);
            i.Parameters.AddWithValue("$seq", sequence);
            i.Parameters.AddWithValue("$account", commit.ActorAccount);
            i.Parameters.AddWithValue("$role", commit.ActorRoleId);
            i.Parameters.AddWithValue("$kind", commit.CommandKind);
            i.Parameters.AddWithValue("$fingerprint", commit.RequestFingerprint);
            i.Parameters.AddWithValue("$intent", commit.IntentHash);
            i.Parameters.AddWithValue("$payload", commit.IntentPayload);
            i.Parameters.AddWithValue("$source", commit.SourceKey);
            i.Parameters.AddWithValue("$recorded", recorded);
            i.Parameters.AddWithValue("$effective", commit.EffectiveUtcMs);
            i.Parameters.AddWithValue("$outcome", commit.Outcome);
            i.Parameters.AddWithValue("$children", commit.ChildReceipts);
            i.Parameters.AddWithValue("$before", commit.BeforeRevisions);
            i.Parameters.AddWithValue("$after", commit.AfterRevisions);
            // leg_count records how many economy_entry rows follow for this operation; the resolve
            // plan rejects a negative stored value.
            i.Parameters.AddWithValue("$count", commit.Legs.Count);
            i.ExecuteNonQuery();
        }
        // This claim row is what the resolve plan later looks up by realm, source key and
        // operation id.
        using (var j = DbSql.Command(db, tx,
            "INSERT INTO operation_source(realm_id,source_key,operation_id) VALUES($realm,$source,$op)"))
        {
            j.Parameters.AddWithValue("$realm", realm);
            j.Parameters.AddWithValue("$source", commit.SourceKey);
            j.Parameters.AddWithValue("$op", commit.OperationId);
            j.ExecuteNonQuery();
        }
        // leg_no is the zero-based index into Legs, so entries keep the plan's leg order. Three
        // legs get leg_no 0, 1 and 2.
        for (var n = 0; n < commit.Legs.Count; n++)
        {
            var leg = commit.Legs[n];
            // A new command is built per leg and disposed at the end of each iteration.
            using var c = DbSql.Command(db, tx, @"INSERT INTO economy_entry(commit_seq,operation_id,leg_no,recorded_utc_ms,effective_utc_ms,
    owner_kind,owner_id,compartment_kind,compartment_key,instance_key,asset_kind,asset_id,asset_epoch,
    delta,reason_code,leg_kind,edge_no,counterparty_owner_kind,counterparty_owner_id,
    counterparty_compartment_kind,counterparty_compartment_key,counterparty_instance_key,
    before_fingerprint,after_fingerprint,source_key)
VALUES($seq,$op,$no,$recorded,$effective,$ownerKind,$owner,$compartment,$key,$instance,$assetKind,$asset,
    $epoch,$delta,$reason,$legKind,$edge,$counterOwnerKind,$counterOwner,$counterCompartment,
    $counterKey,$counterInstance,$before,$after,$source)");
            c.Parameters.AddWithValue("$seq", sequence);
            c.Parameters.AddWithValue("$op", commit.OperationId);
            c.Parameters.AddWithValue("$no", n);
            c.Parameters.AddWithValue("$recorded", recorded);
            c.Parameters.AddWithValue("$effective", commit.EffectiveUtcMs);
            // Enum fields are stored as their integer values.
            c.Parameters.AddWithValue("$ownerKind", (int)leg.Location.Owner.Kind);
            c.Parameters.AddWithValue("$owner", leg.Location.Owner.Id);
            c.Parameters.AddWithValue("$compartment", (int)leg.Location.Compartment);
            c.Parameters.AddWithValue("$key", leg.Location.Key);
            c.Parameters.AddWithValue("$instance", leg.Location.Instance);
            c.Parameters.AddWithValue("$assetKind", (int)leg.Asset.Kind);
            c.Parameters.AddWithValue("$asset", leg.Asset.Id);
            c.Parameters.AddWithValue("$epoch", leg.Asset.Epoch);
            c.Parameters.AddWithValue("$delta", leg.Delta);
            c.Parameters.AddWithValue("$reason", (int)leg.Reason);
            c.Parameters.AddWithValue("$legKind", (int)leg.Kind);
            c.Parameters.AddWithValue("$edge", leg.EdgeNumber);
            // Without a counterparty, all five counterparty columns are NULL. With one, the owner
            // id, key and instance can still each be NULL individually, while kind and compartment
            // are always written.
            c.Parameters.AddWithValue("$counterOwnerKind",
                leg.Counterparty is { } counterOwnerKind
                    ? (object)(int)counterOwnerKind.Owner.Kind
                    : DBNull.Value);
            c.Parameters.AddWithValue("$counterOwner",
                leg.Counterparty is { } counterOwner
                    ? (object?)counterOwner.Owner.Id ?? DBNull.Value
                    : DBNull.Value);
            c.Parameters.AddWithValue("$counterCompartment",
                leg.Counterparty is { } counterCompartment
                    ? (object)(int)counterCompartment.Compartment
                    : DBNull.Value);
            c.Parameters.AddWithValue("$counterKey",
                leg.Counterparty is { } counterKey
                    ? (object?)counterKey.Key ?? DBNull.Value
                    : DBNull.Value);
            c.Parameters.AddWithValue("$counterInstance",
                leg.Counterparty is { } counterInstance
                    ? (object?)counterInstance.Instance ?? DBNull.Value
                    : DBNull.Value);
            // Missing before or after fingerprints are stored as NULL.
            c.Parameters.AddWithValue("$before", leg.BeforeFingerprint ?? (object)DBNull.Value);
            c.Parameters.AddWithValue("$after", leg.AfterFingerprint ?? (object)DBNull.Value);
            c.Parameters.AddWithValue("$source", commit.SourceKey);
            c.ExecuteNonQuery();
        }
        // The caller gets the commit sequence shared by the receipt and all of its entries.
        return sequence;
    }
}
