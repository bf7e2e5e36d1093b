/*
 * Reads and writes one named blob column of a single role row. The column name is checked against
 * a fixed set before it is spliced into the SQL text, because only values, not column names, go in
 * as parameters. Both plans copy the byte array, so the caller's array and the plan's array never
 * share changes.
 */
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Accounts.Persistence;

internal static class RoleColumns
{
    /// <summary>
    /// Ordinal comparison means a name matches only with exact case, and a new role column needs an
    /// entry here before either plan can touch it.
    /// </summary>
    internal static readonly HashSet<string> Blobs = new(StringComparer.Ordinal)
    {
        "settings","guides","emoji_play","achievements","achievement_runtime","adventure_group","library","card_plans",
        "shop","trade_info","stalls_info","daily","new_activities","activity_runtime","timed_activity","timed_battle",
        "training","guild_challenge","lottery","tower","dungeons","territory_wars","territory_escort","lifejob","life_restrict",
        "life_runtime","season_talent","season_page","season_page_meta","season_refine","pets","mounts","wardrobe","totems",
        "totem_refine_epoch","genre","skill_plans","pet_books","equip_levels","equip_plans","auto_decompose","bag_state",
        "stat_plans","world_state","emblems","guild_info","job_exp_catchup","offline_buffs","mailbox","auction","tasks",
        "task_runtime","task_followup","wild_afk","career_special","heroic_spirit","paragon","title","area_concur",
        "growth_class","first_heart","personal","personal_upvote","popularity","social_outfit","emoji_info","gifts","barroom",
        "gm_state",
    };

    internal static void Validate(string column)
    {
        if (!Blobs.Contains(column)) throw new ArgumentOutOfRangeException(nameof(column));
    }
}

internal sealed class RoleBlobReadPlan(long role, string column) : DbReadPlan<byte[]?>
{
    internal override int Bytes => 128;

    internal override string Label => "role/read-blob";

    internal override object? Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        // The read plan checks the column when it runs, not when it is built, so a bad name fails
        // at execution.
        RoleColumns.Validate(column);
        using var read = DbSql.Command(db, tx, "SELECT " + column + " FROM role WHERE id=$id");
        read.Parameters.AddWithValue("$id", role);
        // A NULL column and a missing row both give null, and a blob result is handed back as a
        // copy.
        return read.ExecuteScalar() is byte[] value ? (byte[])value.Clone() : null;
    }
}

internal sealed class RoleBlobWritePlan : DbPlan<int>
{
    internal long RoleId => _role;
    internal string Column => _column;
    internal byte[] Value => _value;
    private readonly long _role;
    private readonly string _column;
    private readonly byte[] _value;

    internal RoleBlobWritePlan(long role, string column, byte[] value)
    {
        // Checking here rejects a bad column before the write plan exists.
        RoleColumns.Validate(column);
        _role = role;
        _column = column;
        _value = (byte[])value.Clone();
    }

    /// <summary>
    /// A 1,000-byte value gives 1,128.
    /// </summary>
    internal override int Bytes => 128 + _value.Length;

    internal override string Label => "role/write-blob";

    internal override IReadOnlyList<RoleRevisionKey>? RoleWrites => [RevisionStore.Role(_role, _column)];

    internal override object? Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        using var write = DbSql.Command(db, tx, "UPDATE role SET " + _column + "=$value WHERE id=$id");
        write.Parameters.AddWithValue("$id", _role);
        write.Parameters.AddWithValue("$value", _value);
        int changed = write.ExecuteNonQuery();
        // Zero changed rows means no role has this id. Only a mailbox write turns that into an
        // error; a settings write to a missing role just returns 0.
        return changed == 1 || _column != "mailbox" ? changed : throw new InvalidOperationException($"Missing mail recipient role {_role}.");
    }
}
