/*
 * Looks up an already committed mail delivery by source key, to replay its result. It cross-checks
 * the source row, its receipt, the realm, the leg count, the intent JSON and the evidence hashes
 * before returning the stored letter ID. Null means the source was never committed. A matching
 * source with a different role, delivery key or semantic hash is a conflict. Any other
 * inconsistency is treated as corrupt data.
 */
namespace LansaNix.Server.Accounts.Persistence;

using Microsoft.Data.Sqlite;
using LansaNix.Server.Economy;
using System.IO;
using System.Security.Cryptography;
using System.Text.Json;

internal sealed class MailDeliveryReceiptReadPlan(string sourceKey, long role, string deliveryKey, string semanticHash) : DbReadPlan
{
    internal override int Bytes => 256 + sourceKey.Length * 2 + deliveryKey.Length * 2;
    internal override string Label => "mail/delivery-replay";
    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        // The LEFT JOIN keeps a source row even when its receipt is absent, so the two cases can
        // be told apart below.
        using var cmd = DbSql.Command(db, tx, """
SELECT s.realm_id,s.operation_id,r.realm_id,r.actor_account,r.actor_role,r.command_kind,
       r.request_fingerprint,r.intent_hash,r.intent_payload,r.source_key,r.outcome,
       r.child_receipts,r.leg_count
FROM operation_source s LEFT JOIN operation_receipt r
  ON r.operation_id=s.operation_id AND r.realm_id=s.realm_id
WHERE s.realm_id=(SELECT realm_id FROM economy_meta WHERE singleton=1)
  AND s.source_key=$source
""");
        cmd.Parameters.AddWithValue("$source", sourceKey);
        using var r = cmd.ExecuteReader();
        // No source row for this key in the current realm means nothing was delivered yet.
        if (!r.Read()) return null;
        // Column 2 is the receipt's realm_id. NULL here means the join found no receipt for the
        // claimed operation.
        if (r.IsDBNull(2)) throw new InvalidDataException("Mail delivery source lost its receipt.");
        var realm = r.GetString(0);
        var operation = r.GetString(1);
        var intent = (byte[])r.GetValue(8);
        var outcome = (byte[])r.GetValue(10);
        var stored = (byte[])r.GetValue(11);
        var legCount = r.GetInt32(12);
        // Caps the intent at 16 MiB and the outcome at 64 MiB. The receipt must be a system action
        // (empty actor account, actor role 0) of kind "mail/deliver" for this same source key. Its
        // outcome must equal child_receipts byte for byte.
        if (intent.Length > 16_777_216 || outcome.Length > 64 * 1024 * 1024 || legCount < 0
         || r.GetString(2) != realm || r.GetString(3) != ""
         || r.GetInt64(4) != 0 || r.GetString(5) != "mail/deliver"
         || r.GetString(9) != sourceKey || !outcome.AsSpan().SequenceEqual(stored))
            throw new InvalidDataException("Committed mail delivery receipt is invalid.");
        // The SHA-256 of the intent payload, as uppercase hex, must equal both the request
        // fingerprint and the intent hash columns.
        var outcomeHash = Convert.ToHexString(SHA256.HashData(intent));
        if (r.GetString(6) != outcomeHash || r.GetString(7) != outcomeHash)
            throw new InvalidDataException("Committed mail delivery payload hash differs from receipt.");
        EscrowEconomyReceiptCodec.Decode(stored);
        // All needed columns are already copied into locals before the reader is released and
        // further commands run.
        r.Close();
        using var realmCmd = DbSql.Command(db, tx, "SELECT realm_id FROM economy_meta WHERE singleton=1");
        // Re-reads the realm singleton separately and requires it to equal the realm on the source
        // row.
        if (realmCmd.ExecuteScalar() is not string currentRealm || currentRealm != realm) throw new InvalidDataException("Committed mail delivery has a foreign realm.");
        FamilyEconomyTransactionPlan.ValidateLegCount(db, tx, operation, legCount);
        using var intentDocument = JsonDocument.Parse(intent);
        var root = intentDocument.RootElement;
        // The intent's own fields must repeat the operation, source key, command kind and system
        // actor already checked on the row.
        if (root.GetProperty("OperationId").GetString() != operation || root.GetProperty("SourceKey").GetString() != sourceKey
         || root.GetProperty("CommandKind").GetString() != "mail/deliver" || root.GetProperty("ActorAccount").GetString() != ""
         || root.GetProperty("ActorRoleId").GetInt64() != 0)
            throw new InvalidDataException("Committed mail delivery intent differs from source claim.");
        foreach (var evidence in root.GetProperty("Evidence").EnumerateArray())
        {
            // Evidence entries without a string Json field, or whose JSON lacks
            // DeliverySemanticHash, are skipped. The first entry that has both decides the
            // outcome.
            if (!evidence.TryGetProperty("Json", out var jsonElement) || jsonElement.ValueKind != JsonValueKind.String) continue;
            var json = jsonElement.GetString()!;
            using var evidenceDocument = JsonDocument.Parse(json);
            if (!evidenceDocument.RootElement.TryGetProperty("DeliverySemanticHash", out _)) continue;
            var bytes = System.Text.Encoding.UTF8.GetBytes(json);
            // The recorded Bytes and Hash must match the UTF-8 encoding of the Json string
            // exactly, so any re-serialisation would fail here.
            if (evidence.GetProperty("Bytes").GetInt32() != bytes.Length || evidence.GetProperty("Hash").GetString() != Convert.ToHexString(SHA256.HashData(bytes)))
                throw new InvalidDataException("Committed mail delivery evidence hash differs from receipt.");
            var value = evidenceDocument.RootElement;
            // A well-formed record for a different role, delivery key or semantic hash means this
            // source key was spent on another reward. That raises a conflict rather than a data
            // error.
            if (value.GetProperty("Role").GetInt64() != role || value.GetProperty("DeliveryKey").GetString() != deliveryKey
                || value.GetProperty("DeliverySemanticHash").GetString() != semanticHash)
                throw new EconomyOperationConflictException("Mail delivery source was already committed with another reward.");
            var letter = value.GetProperty("LetterId").GetString() ?? "";
            // The letter ID must be 1 to 32 ASCII digits, so for example "0042" passes and "" or
            // "12a" fail.
            if (letter.Length is < 1 or > 32 || !letter.All(char.IsAsciiDigit)) throw new InvalidDataException("Committed mail delivery ID is invalid.");
            return letter;
        }
        throw new InvalidDataException("Committed mail delivery has no replay evidence.");
    }
}
