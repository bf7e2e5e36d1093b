/*
 * Reads roles from the role table, skipping rows with a nonzero deleted_time, in one of four ways
 * picked by the kind. Wardrobe returns one blob; the other three kinds return a list of Role
 * records built from each matching row.
 */
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Accounts.Persistence;

internal sealed class RoleProjectionRead(RoleProjectionKind kind, string? text = null, long id = 0) : DbReadPlan<List<Role>>
{
    RoleProjectionKind _kind = kind;
    string? _text = text;
    long _id = id;

    /// <summary>
    /// The size estimate is 128 plus two bytes per character of text. For example, a 10-character
    /// name gives 148.
    /// </summary>
    internal override int Bytes => 128 + (_text?.Length ?? 0) * 2;
    internal override string Label => "role/micro-projection";
    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        // This branch returns a byte array or null instead of a List<Role>, so the caller must
        // know which kind it asked for.
        if (_kind == RoleProjectionKind.Wardrobe)
        {
            using var command = DbSql.Command(db, tx, "SELECT wardrobe FROM role WHERE id=$p AND deleted_time=0");
            command.Parameters.AddWithValue("$p", _id);
            var value = command.ExecuteScalar() as byte[];
            // A missing row or a NULL column gives null. A found blob is cloned so the caller gets
            // its own array.
            return value is null ? null! : (byte[])value.Clone();
        }

        // Only the three list kinds reach here. Any other value throws.
        var sql = _kind switch
        {
            RoleProjectionKind.ForAccount => "SELECT * FROM role WHERE account=$p AND deleted_time=0 ORDER BY last_login_time DESC",
            RoleProjectionKind.ById => "SELECT * FROM role WHERE id=$p AND deleted_time=0",
            RoleProjectionKind.ByName => "SELECT * FROM role WHERE name=$p COLLATE NOCASE AND deleted_time=0",
            _ => throw new ArgumentOutOfRangeException(nameof(kind)),
        };
        using var c = DbSql.Command(db, tx, sql);
        // ById binds the numeric id. ForAccount and ByName bind the text, and ByName matches
        // without regard to case.
        c.Parameters.AddWithValue("$p", _kind == RoleProjectionKind.ById ? _id : _text);
        var result = new List<Role>();
        using var r = c.ExecuteReader();
        // Reading no rows gives an empty list. ForAccount lists the most recently logged-in role
        // first.
        while (r.Read())
            result.Add(new Role(
                r.GetInt64(r.GetOrdinal("id")),
                r.GetString(r.GetOrdinal("account")),
                r.GetInt32(r.GetOrdinal("area")),
                r.GetString(r.GetOrdinal("name")),
                r.GetInt32(r.GetOrdinal("sex")),
                r.GetInt32(r.GetOrdinal("career")),
                r.GetInt32(r.GetOrdinal("level")),
                r.GetInt32(r.GetOrdinal("hair")),
                r.GetInt64(r.GetOrdinal("create_time")),
                r.GetInt64(r.GetOrdinal("last_login_time")),
                r.GetInt64(r.GetOrdinal("scene_entry")),
                r.GetFloat(r.GetOrdinal("pos_x")),
                r.GetFloat(r.GetOrdinal("pos_y")),
                r.GetFloat(r.GetOrdinal("pos_z")),
                r.GetFloat(r.GetOrdinal("face"))));
        return result;
    }
}
