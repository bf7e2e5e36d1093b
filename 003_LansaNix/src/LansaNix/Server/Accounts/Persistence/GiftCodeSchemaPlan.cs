/*
 * Gift codes and their redemptions are stored in SQLite, and each redemption attempt is accepted
 * or refused with a numeric code. GiftCodeState loads one code with its total and per-account
 * redemption counts, and Refusal turns that state into the first applicable refusal. GiftCodeRead
 * performs the same load without writing. GiftCodeRedeemPlan repeats the load inside its own
 * transaction. It inserts only if nothing refuses and its key equals NextKey for the current
 * count; otherwise it throws GiftCodeRefusedException.
 */
using Microsoft.Data.Sqlite;
using System.Text;

namespace LansaNix.Server.Accounts.Persistence;

internal sealed class GiftCodeSchemaPlan : DbPlan
{
    internal override int Bytes => 512;
    internal override string Label => "gift-code/schema";
    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        // Codes are case-insensitive, trimmed and 1 to 64 characters long. max_uses 0 means
        // unlimited under Refusal, and per_account is at least 1. IF NOT EXISTS leaves existing
        // tables unchanged.
        SchemaSql.Execute(db, tx, """
CREATE TABLE IF NOT EXISTS gift_code (
    code TEXT NOT NULL PRIMARY KEY COLLATE NOCASE
        CHECK(length(code) BETWEEN 1 AND 64 AND code = trim(code)),
    items TEXT NOT NULL,
    max_uses INTEGER NOT NULL DEFAULT 0 CHECK(max_uses >= 0),
    per_account INTEGER NOT NULL DEFAULT 1 CHECK(per_account >= 1),
    starts_utc INTEGER, expires_utc INTEGER,
    disabled INTEGER NOT NULL DEFAULT 0 CHECK(disabled IN (0,1)),
    created_by TEXT,
    created_utc INTEGER NOT NULL DEFAULT (CAST(strftime('%s','now') AS INTEGER)),
    note TEXT);
CREATE TABLE IF NOT EXISTS gift_code_redemption (
    redemption_key TEXT PRIMARY KEY, code TEXT NOT NULL, account TEXT NOT NULL,
    role_id INTEGER NOT NULL, redeemed_utc INTEGER NOT NULL);
CREATE INDEX IF NOT EXISTS gift_code_redemption_code ON gift_code_redemption(code,account);
""");
        return 1;
    }
}

public sealed record GiftCodeState(string Code, string Items, long MaxUses, long PerAccount, long? StartsUtc,
    long? ExpiresUtc, bool Disabled, long TotalUses, long AccountUses, bool Malformed = false)
{
    /// <summary>
    /// Checks run in order and the first match wins. Expiry is exclusive at expires_utc. For
    /// example, with MaxUses 0, PerAccount 1 and AccountUses 1, the result is 1969.
    /// </summary>
    public int? Refusal(long now) => Malformed ? 1970 : Disabled ? 1965 : StartsUtc is not null && now < StartsUtc ? 1966 :
        ExpiresUtc is not null && now >= ExpiresUtc ? 1967 : MaxUses > 0 && TotalUses >= MaxUses ? 1968 :
        AccountUses >= PerAccount ? 1969 : null;
    /// <summary>
    /// The code's length precedes the code, so a code containing colons cannot blur into the
    /// account. Code "AB", account "x" and AccountUses 0 give "giftcode:2:AB:1:x".
    /// </summary>
    public string NextKey(string account) => $"giftcode:{Code.Length}:{Code}:{AccountUses + 1}:{account}";
    internal static GiftCodeState? Read(SqliteConnection db, SqliteTransaction? tx, string code, string account)
    {
        using var command = db.CreateCommand(); command.Transaction = tx;
        // The last column is 1 only when the numeric columns hold integers (or null for the
        // dates); Read sets Malformed when it is 0.
        command.CommandText = """
SELECT g.code, g.items, g.max_uses, g.per_account, g.starts_utc, g.expires_utc, g.disabled,
    (SELECT COUNT(*) FROM gift_code_redemption r WHERE r.code = g.code),
    (SELECT COUNT(*) FROM gift_code_redemption r WHERE r.code = g.code AND r.account = $account),
    typeof(g.max_uses) || typeof(g.per_account) || typeof(g.disabled) = 'integerintegerinteger'
        AND typeof(g.starts_utc) IN ('integer','null') AND typeof(g.expires_utc) IN ('integer','null')
FROM gift_code g WHERE g.code = $code
""";
        command.Parameters.AddWithValue("$code", code); command.Parameters.AddWithValue("$account", account);
        using var r = command.ExecuteReader();
        // An unknown code yields null, which the redeem plan reports as 1964.
        if (!r.Read()) return null;
        return new(r.GetString(0), r.IsDBNull(1) ? "" : r.GetString(1), r.GetInt64(2), r.GetInt64(3), r.IsDBNull(4) ? null : r.GetInt64(4),
            r.IsDBNull(5) ? null : r.GetInt64(5), r.GetInt64(6) != 0, r.GetInt64(7), r.GetInt64(8), r.GetInt64(9) == 0);
    }
}

/// <summary>Queue-only read of a gift code's state. It never inserts a redemption.</summary>
internal sealed class GiftCodeRead : DbReadPlan
{
    private string _code;
    private string _account;
    public GiftCodeRead(string code, string account) { _code = code; _account = account; }
    internal override int Bytes => 256 + Encoding.UTF8.GetByteCount(_code) + Encoding.UTF8.GetByteCount(_account);
    internal override string Label => "gift-code/read";
    /// <summary>
    /// Returns null for an unknown code.
    /// </summary>
    internal override object? Execute(SqliteConnection db, SqliteTransaction tx) => GiftCodeState.Read(db, tx, _code, _account);
}

internal sealed class GiftCodeRedeemPlan : DbPlan
{
    private string _key;
    private string _code;
    private string _account;
    private long _role;
    private long _now;
    public GiftCodeRedeemPlan(string redemptionKey, string code, string account, long roleId, long redeemedUtc)
    { _key = redemptionKey; _code = code; _account = account; _role = roleId; _now = redeemedUtc; }
    internal override int Bytes => 192 + Encoding.UTF8.GetByteCount(_key) + Encoding.UTF8.GetByteCount(_account);
    internal override string Label => "gift-code/redeem";
    internal override object Execute(SqliteConnection db, SqliteTransaction tx)
    {
        var state = GiftCodeState.Read(db, tx, _code, _account);
        var refusal = state is null ? 1964 : state.Refusal(_now);
        // If another redemption by this account landed after the key was built, the count has
        // moved on. The keys then differ and the attempt is refused as 1969.
        if (refusal is null && state!.NextKey(_account) != _key) refusal = 1969;
        if (refusal is int code) throw new GiftCodeRefusedException(code);
        using var command = DbSql.Command(db, tx, """
INSERT INTO gift_code_redemption(redemption_key,code,account,role_id,redeemed_utc)
VALUES($key,$code,$account,$role,$now)
""");
        // The row's own code spelling is stored rather than the caller's, so the exact r.code =
        // g.code counts in Read find this row later.
        command.Parameters.AddWithValue("$key", _key); command.Parameters.AddWithValue("$code", state!.Code);
        command.Parameters.AddWithValue("$account", _account); command.Parameters.AddWithValue("$role", _role);
        command.Parameters.AddWithValue("$now", _now); command.ExecuteNonQuery();
        return 1;
    }
}

/// <summary>
/// Code carries the refusal number produced by GiftCodeRedeemPlan.
/// </summary>
public sealed class GiftCodeRefusedException(int code) : Exception { public int Code { get; } = code; }
