/*
 * Stores an operation's result under its operation id in owner_operation_receipt and reads it
 * back, all on the caller's SQLite transaction, so a receipt commits or rolls back with that
 * transaction's other writes. Each result is wrapped in a Value that pairs a kind tag with JSON
 * data, and the tag later picks the CLR type to rebuild, so a stored int comes back as an int.
 */
using System.Text.Json;

namespace LansaNix.Server.Accounts.Persistence;

using Microsoft.Data.Sqlite;
internal static class OperationReceipts
{
    /// <summary>
    /// A null result gets a placeholder 0 that Decode ignores. An object[] is encoded one element
    /// at a time, so new object[]{1, "a"} becomes parts [{int,1},{string,"a"}]. Any other type
    /// throws, so a new result type needs a case here and in Decode.
    /// </summary>
    private static Value Encode(object? value) => value switch
    {
        null => new("null", JsonSerializer.SerializeToElement(0)),
        bool x => new("bool", JsonSerializer.SerializeToElement(x)),
        int x => new("int", JsonSerializer.SerializeToElement(x)),
        long x => new("long", JsonSerializer.SerializeToElement(x)),
        string x => new("string", JsonSerializer.SerializeToElement(x)),
        long[] x => new("ids", JsonSerializer.SerializeToElement(x)),
        byte[] x => new("bytes", JsonSerializer.SerializeToElement(x)),
        AuctionItemWriteReceipt x => new("auction",
            JsonSerializer.SerializeToElement(x)),
        FriendStore.ChatGroup x => new("friend-group",
            JsonSerializer.SerializeToElement(x)),
        object[] x => new("parts",
            JsonSerializer.SerializeToElement(x.Select(Encode).ToArray())),
        _ => throw new InvalidOperationException(
            $"Unsupported owner receipt {value.GetType().Name}.")
    };

    /// <summary>
    /// Reverses Encode by Kind. "parts" rebuilds an object[] whose elements are decoded
    /// recursively, and an unknown tag throws.
    /// </summary>
    private static object? Decode(Value value) => value.Kind switch
    {
        "null" => null,
        "bool" => value.Data.GetBoolean(),
        "int" => value.Data.GetInt32(),
        "long" => value.Data.GetInt64(),
        "string" => value.Data.GetString(),
        "ids" => JsonSerializer.Deserialize<long[]>(value.Data),
        "bytes" => JsonSerializer.Deserialize<byte[]>(value.Data),
        "auction" => JsonSerializer.Deserialize<AuctionItemWriteReceipt>(
            value.Data),
        "friend-group" => JsonSerializer.Deserialize<FriendStore.ChatGroup>(
            value.Data),
        "parts" => JsonSerializer.Deserialize<Value[]>(value.Data)!
            .Select(Decode).ToArray(),
        _ => throw new InvalidOperationException("Unknown owner receipt format.")
    };

    internal static bool TryRead(SqliteConnection db, SqliteTransaction tx,
        string id, out object? result)
    {
        using var command = db.CreateCommand();
        command.Transaction = tx;
        command.CommandText = "SELECT result FROM owner_operation_receipt " +
            "WHERE operation_id=$id";
        command.Parameters.AddWithValue("$id", id);
        // A missing row or a non-blob value returns false. A stored null result still returns true
        // with a null result.
        if (command.ExecuteScalar() is not byte[] bytes)
        {
            result = null;
            return false;
        }
        result = Decode(JsonSerializer.Deserialize<Value>((ReadOnlySpan<byte>)bytes)!);
        return true;
    }

    internal static void Save(SqliteConnection db, SqliteTransaction tx,
        DbPlan plan, object? result)
    {
        using var command = DbSql.Command(db, tx,
            "INSERT INTO owner_operation_receipt(operation_id,family,result) " +
            "VALUES($id,$family,$result)");
        command.Parameters.AddWithValue("$id", plan.OperationId);
        command.Parameters.AddWithValue("$family", plan.Label);
        command.Parameters.AddWithValue("$result", JsonSerializer.SerializeToUtf8Bytes(Encode(result)));
        command.ExecuteNonQuery();
    }

    private sealed record Value(string Kind, JsonElement Data);
}
