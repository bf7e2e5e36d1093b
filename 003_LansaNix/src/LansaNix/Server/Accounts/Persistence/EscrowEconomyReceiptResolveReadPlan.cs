/*
 * Finds the stored receipt for an escrow economy operation and returns its decoded child receipt
 * values, or null when no receipt exists yet. The read plan loads the operation_receipt row by
 * operation ID. If there is no row, it checks operation_source so that a source key already
 * claimed by another operation raises a conflict. If a row exists, its identity columns must match
 * the intent, its realm must equal the local realm, and its source claim and ledger leg count must
 * check out before the values are returned. The codec stores child receipts as a JSON array of
 * kind-tagged values, and Validate checks the decoded values against the plan's parts position by
 * position.
 */
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.Data.Sqlite;
using LansaNix.Server.Economy;

namespace LansaNix.Server.Accounts.Persistence;

internal sealed class EscrowEconomyReceiptResolveReadPlan(EscrowEconomyIntent intent,
    RoleItemPlan child) : DbReadPlan
{
    /// <summary>
    /// The size estimate grows with the intent payload: a 500-byte payload reports 1524.
    /// </summary>
    internal override int Bytes => 1024 + intent.Payload.Length;
    internal override string Label => "economy/e03-resolve";

    internal override object? Execute(SqliteConnection db, SqliteTransaction tx)
        => Read(db, tx, intent, child);

    internal static object?[]? Read(SqliteConnection db, SqliteTransaction tx,
        EscrowEconomyIntent intent, RoleItemPlan child)
    {
        using var command = DbSql.Command(
            db,
            tx,
            """
            SELECT realm_id,actor_account,actor_role,command_kind,request_fingerprint,intent_hash,intent_payload,
                source_key,outcome,child_receipts,leg_count FROM operation_receipt WHERE operation_id=$op
            """);
        command.Parameters.AddWithValue("$op", intent.OperationId);
        using var reader = command.ExecuteReader();
        if (!reader.Read())
        {
            // The receipt reader is released before the source lookup runs on the same connection
            // and transaction.
            reader.Close();
            using var source = DbSql.Command(db, tx, "SELECT operation_id FROM operation_source WHERE source_key=$key");
            source.Parameters.AddWithValue("$key", intent.SourceKey);
            // With no receipt, a claimed source key means another operation owns it. An unclaimed
            // key yields null, meaning nothing is stored for this intent.
            if (source.ExecuteScalar() is string existing)
                throw new EconomyOperationConflictException(
                    $"E03 natural source belongs to {existing}");
            return null;
        }

        var payload = intent.Payload;
        // Both the request fingerprint and intent hash columns are compared with intent.Hash.
        // SameOutcome gets the outcome, payload and child receipt blobs together. Any mismatch
        // means this operation ID was stored for a different intent.
        if (reader.GetString(1) != intent.ActorAccount || reader.GetInt64(2) != intent.ActorRoleId ||
            reader.GetString(3) != intent.CommandKind || reader.GetString(4) != intent.Hash ||
            reader.GetString(5) != intent.Hash || !ReceiptBlobs.SamePayload((byte[])reader.GetValue(6), payload) ||
            reader.GetString(7) != intent.SourceKey || !ReceiptBlobs.SameOutcome(
                (byte[])reader.GetValue(8), (byte[])reader.GetValue(6), (byte[])reader.GetValue(9)))
            throw new EconomyOperationConflictException("E03 operation ID belongs to another intent.");
        var realm = reader.GetString(0);
        // Child receipts are decoded and checked against the child plan before the realm, claim
        // and ledger lookups.
        var values = EscrowEconomyReceiptCodec.Decode((byte[])reader.GetValue(9));
        EscrowEconomyReceiptCodec.Validate(child, values);
        var legCount = reader.GetInt32(10);
        if (legCount < 0) throw new InvalidDataException("Negative E03 ledger leg count.");
        reader.Close();
        using var realmCommand = DbSql.Command(db, tx, "SELECT realm_id FROM economy_meta WHERE singleton=1");
        // A missing economy_meta row fails this check just as a different realm does.
        if (realmCommand.ExecuteScalar() is not string localRealm || localRealm != realm)
            throw new InvalidDataException("E03 receipt has a foreign realm.");
        using var claim = DbSql.Command(
            db,
            tx,
            "SELECT 1 FROM operation_source WHERE realm_id=$realm AND source_key=$key AND operation_id=$op");
        claim.Parameters.AddWithValue("$realm", realm);
        claim.Parameters.AddWithValue("$key", intent.SourceKey);
        claim.Parameters.AddWithValue("$op", intent.OperationId);
        // The receipt is only accepted when its source claim matches the same realm, key and
        // operation.
        if (claim.ExecuteScalar() is null)
            throw new InvalidDataException("E03 source claim is missing.");
        FamilyEconomyTransactionPlan.ValidateLegCount(db, tx, intent.OperationId, legCount);
        return values;
    }
}

internal static class EscrowEconomyReceiptCodec
{
    /// <summary>
    /// Kind records the original CLR type, so Decode can rebuild values that JSON alone cannot tell
    /// apart, such as int and long.
    /// </summary>
    private sealed record Value(string Kind, JsonElement Data);

    internal static byte[] Encode(object?[] values)
    {
        var count = values.Length;
        // An empty array is rejected, so every encoded receipt holds 1 to 16,384 values.
        if (count is < 1 or > 16_384)
            throw new InvalidDataException("Invalid E03 child receipt count.");
        var encoded = values.Select(EncodeOne).ToArray();
        return JsonSerializer.SerializeToUtf8Bytes(encoded);
    }

    /// <summary>
    /// Null is stored with placeholder data 0, which Decode ignores. An int 7 becomes
    /// {"Kind":"int","Data":7}.
    /// </summary>
    private static Value EncodeOne(object? value) => value switch
    {
        null => new Value("null", JsonSerializer.SerializeToElement(0)),
        bool flag => new Value("bool", JsonSerializer.SerializeToElement(flag)),
        int number => new Value("int", JsonSerializer.SerializeToElement(number)),
        long longNumber => new Value("long", JsonSerializer.SerializeToElement(longNumber)),
        string text => new Value("string", JsonSerializer.SerializeToElement(text)),
        long[] ids => new Value("ids", JsonSerializer.SerializeToElement(ids)),
        byte[] bytes => new Value("bytes", JsonSerializer.SerializeToElement(bytes)),
        AuctionItemWriteReceipt receipt => new Value("auction", JsonSerializer.SerializeToElement(receipt)),
        _ => throw new InvalidDataException($"Unsupported E03 child receipt {value.GetType().Name}")
    };

    internal static object?[] Decode(byte[] payload)
    {
        // The 64 MiB cap (67,108,864 bytes) is checked before any JSON parsing.
        if (payload.Length > 64 * 1024 * 1024)
            throw new InvalidDataException("E03 child receipt is too large.");
        var values = JsonSerializer.Deserialize<Value[]>(payload) ??
            throw new InvalidDataException("Missing E03 children.");
        var count = values.Length;
        if (count is < 1 or > 16_384)
            throw new InvalidDataException("Invalid E03 child count.");
        // The tag decides the result type, so a stored "long" 7 comes back as a long, not an int.
        return values.Select<Value, object?>(x => x.Kind switch
        {
            "null" => null,
            "bool" => x.Data.GetBoolean(),
            "int" => x.Data.GetInt32(),
            "long" => x.Data.GetInt64(),
            "string" => x.Data.GetString(),
            "ids" => JsonSerializer.Deserialize<long[]>(x.Data),
            "bytes" => JsonSerializer.Deserialize<byte[]>(x.Data),
            "auction" => JsonSerializer.Deserialize<AuctionItemWriteReceipt>(x.Data),
            _ => throw new InvalidDataException("Unknown E03 child receipt kind.")
        }).ToArray();
    }

    internal static void Validate(RoleItemPlan child, object?[] values)
    {
        if (values.Length != child.Parts.Count)
            throw new InvalidDataException("E03 child receipt count mismatch.");
        for (var index = 0; index < values.Length; index++)
        {
            // This ID check applies to any long[] value, whatever the matching part is.
            if (values[index] is long[] ids && ids.Any(id => id <= 0))
                throw new InvalidDataException("Invalid E03 generated IDs.");
            // An auction part needs an auction receipt with a positive Id at the same position.
            if (child.Parts[index] is AuctionItemWritePlan &&
                (values[index] is not AuctionItemWriteReceipt receipt || receipt.Id <= 0))
                throw new InvalidDataException("Invalid E03 auction item receipt.");
            var expected = child.Parts[index] switch
            {
                MarketItemsWritePlan plan => plan.ExpectedReceiptCount,
                ItemDeltaWritePlan plan => plan.ExpectedReceiptCount,
                ItemSnapshotWritePlan plan => plan.ExpectedReceiptCount,
                _ => (int?)null
            };
            // Market, delta and snapshot parts need a long[] of exactly the expected length. With
            // ExpectedReceiptCount 3, the value [5,6] fails.
            if (expected is { } expectedCount &&
                (values[index] is not long[] itemIds || itemIds.Length != expectedCount))
                throw new InvalidDataException("Invalid E03 item receipt length or type.");
            // Delta IDs must also be distinct: [4,4,9] passes the positive-ID check but fails
            // here.
            if (child.Parts[index] is ItemDeltaWritePlan &&
                values[index] is long[] deltaIds && deltaIds.Distinct().Count() != deltaIds.Length)
                throw new InvalidDataException("Duplicate E03 delta generated IDs.");
        }
    }
}
