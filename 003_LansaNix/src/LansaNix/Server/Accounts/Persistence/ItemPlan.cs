/*
 * Builds SQLite write plans for a role's inventory items and for friend gift data. ItemValue holds
 * an item's stored columns, with its collections serialized to JSON, and binds them as command
 * parameters. The snapshot plan reads the role's current rows, deletes rows absent from its list,
 * updates changed rows and inserts new ones, returning guids in list order. ApplyGuids then writes
 * those guids back onto the same items. The delta plan does the same against a captured before
 * list and throws a conflict exception when a delete or update touches no row.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.Json;
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Accounts.Persistence;

/// <summary>
/// Record equality compares every field, including the JSON strings, and the Execute methods use it
/// to skip rows whose stored values would not change.
/// </summary>
internal sealed record ItemValue(
    long Guid, int Entry, int Stack, int Pack, long Sort, int Grid, string? Attrs, bool IsLocked,
    string? Enchantments, string? StringAttrs, int BindType, long BindExpire)
{
    /// <summary>
    /// Empty collections are stored as null, so an empty collection and a missing one produce the
    /// same value and compare equal.
    /// </summary>
    internal static ItemValue Capture(InvItem item) => new(
        item.Guid, item.Entry, item.Stack, item.Pack, item.Sort, item.Grid,
        item.Attrs is { Count: > 0 } ? JsonSerializer.Serialize(item.Attrs) : null,
        item.IsLocked,
        item.Enchantments.Count > 0 ? JsonSerializer.Serialize(item.Enchantments) : null,
        item.StringAttrs is { Count: > 0 } ? JsonSerializer.Serialize(item.StringAttrs) : null,
        item.BindType, item.BindExpire);

    /// <summary>
    /// Binds every value column except guid and role, so callers add $r and $id themselves. Null
    /// strings are sent as DBNull so the column is written as NULL.
    /// </summary>
    internal void Bind(SqliteCommand cmd)
    {
        cmd.Parameters.AddWithValue("$e", Entry);
        cmd.Parameters.AddWithValue("$s", Stack);
        cmd.Parameters.AddWithValue("$p", Pack);
        cmd.Parameters.AddWithValue("$o", Sort);
        cmd.Parameters.AddWithValue("$g", Grid);
        cmd.Parameters.AddWithValue("$a", (object?)Attrs ?? System.DBNull.Value);
        cmd.Parameters.AddWithValue("$l", IsLocked);
        cmd.Parameters.AddWithValue("$n", (object?)Enchantments ?? System.DBNull.Value);
        cmd.Parameters.AddWithValue("$sa", (object?)StringAttrs ?? System.DBNull.Value);
        cmd.Parameters.AddWithValue("$bt", BindType);
        cmd.Parameters.AddWithValue("$be", BindExpire);
    }
}

internal sealed class ItemSnapshotWritePlan : DbPlan
{
    private readonly long _role;
    private readonly ItemValue[] _items;

    internal int ExpectedReceiptCount => _items.Length;

    internal ItemSnapshotWritePlan(long role, IReadOnlyList<InvItem> items)
    {
        _role = role;
        // Values are captured when the plan is built, so later changes to the InvItem objects do
        // not affect what Execute writes.
        _items = items.Select(ItemValue.Capture).ToArray();
    }

    /// <summary>
    /// Size estimate is 128 plus 160 per item plus two bytes per JSON character. For example, one
    /// item whose Attrs is 10 characters gives 128 + 160 + 20 = 308.
    /// </summary>
    internal override int Bytes => 128 + _items.Sum(i => 160 + (i.Attrs?.Length ?? 0) * 2
        + (i.Enchantments?.Length ?? 0) * 2 + (i.StringAttrs?.Length ?? 0) * 2);
    internal override string Label => "item/write-snapshot";

    internal override IReadOnlyList<RoleRevisionKey> RoleWrites => [
        RevisionStore.Role(_role, "inventory")];

    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        // Holds the role's stored rows keyed by guid. It is used both to find deletions and to
        // detect unchanged items.
        var current = new Dictionary<long, ItemValue>();
        using (var cmd = DbSql.Command(db, tx,
                   "SELECT guid,entry,stack,pack,sort,grid,attrs,is_locked,enchantments,str_attrs,bind_type,bind_expire FROM item WHERE role_id=$r"))
        {
            cmd.Parameters.AddWithValue("$r", _role);
            using var r = cmd.ExecuteReader();
            while (r.Read())
            {
                long guid = r.GetInt64(0);
                current[guid] = new ItemValue(guid, r.GetInt32(1), r.GetInt32(2), r.GetInt32(3), r.GetInt64(4),
                    r.GetInt32(5), r.IsDBNull(6) ? null : r.GetString(6), r.GetBoolean(7),
                    r.IsDBNull(8) ? null : r.GetString(8), r.IsDBNull(9) ? null : r.GetString(9),
                    r.GetInt32(10), r.GetInt64(11));
            }
        }
        // Only positive guids refer to stored rows. Items with guid 0 or below are new, and they
        // never protect an existing row from deletion.
        var desired = new HashSet<long>();
        foreach (var item in _items)
            if (item.Guid > 0) desired.Add(item.Guid);
        // Any stored row not named in the list is deleted. Unlike the delta plan, a delete that
        // matches nothing is not treated as an error.
        foreach (long guid in current.Keys)
        {
            if (desired.Contains(guid)) continue;
            using var cmd = DbSql.Command(db, tx, "DELETE FROM item WHERE guid=$id AND role_id=$r");
            cmd.Parameters.AddWithValue("$id", guid); cmd.Parameters.AddWithValue("$r", _role);
            cmd.ExecuteNonQuery();
        }
        var guids = new long[_items.Length];
        for (int i = 0; i < _items.Length; i++)
        {
            var item = _items[i];
            // An item whose stored row already equals it is skipped, but its guid is still
            // reported in its slot.
            if (item.Guid > 0 && current.TryGetValue(item.Guid, out var old) && old == item)
            {
                guids[i] = item.Guid;
                continue;
            }
            using var cmd = DbSql.Command(db, tx, item.Guid > 0
                ? "UPDATE item SET entry=$e,stack=$s,pack=$p,sort=$o,grid=$g,attrs=$a,is_locked=$l,enchantments=$n,str_attrs=$sa,bind_type=$bt,bind_expire=$be WHERE guid=$id AND role_id=$r"
                : "INSERT INTO item(role_id,entry,stack,pack,sort,grid,attrs,is_locked,enchantments,str_attrs,bind_type,bind_expire) VALUES($r,$e,$s,$p,$o,$g,$a,$l,$n,$sa,$bt,$be) RETURNING guid");
            cmd.Parameters.AddWithValue("$r", _role);
            if (item.Guid > 0) cmd.Parameters.AddWithValue("$id", item.Guid);
            item.Bind(cmd);
            if (item.Guid > 0)
            {
                // The update is limited to this role, so a guid that has no row for the role
                // affects zero rows and aborts the plan.
                if (cmd.ExecuteNonQuery() != 1) throw new System.InvalidOperationException($"missing award item {item.Guid}");
                guids[i] = item.Guid;
            }
            else guids[i] = (long)cmd.ExecuteScalar()!;
        }
        // Slot i holds the guid for the item at index i of the list given to the constructor,
        // including guids newly assigned by INSERT ... RETURNING.
        return guids;
    }

    /// <summary>
    /// Must be given the same list the plan was built from. The length check rejects a list that
    /// has grown or shrunk since then.
    /// </summary>
    internal static void ApplyGuids(IReadOnlyList<InvItem> items, long[] guids)
    {
        if (items.Count != guids.Length) throw new System.InvalidOperationException("item receipt length changed");
        for (int i = 0; i < items.Count; i++) items[i].Guid = guids[i];
    }
}

internal sealed class ItemDeltaWritePlan : DbPlan
{
    private readonly long _role;
    private readonly ItemValue[] _before;
    private readonly ItemValue[] _after;

    internal int ExpectedReceiptCount => _after.Length;

    internal ItemDeltaWritePlan(long role, IReadOnlyList<InvItem> before, IReadOnlyList<InvItem> after)
    {
        _role = role;
        // Maps each before guid to its index. If a guid appears twice, the later index wins.
        var guids = new Dictionary<long, int>(before.Count);
        for (int i = 0; i < before.Count; i++) guids[before[i].Guid] = i;
        _before = new ItemValue[before.Count];
        _after = new ItemValue[after.Count];
        for (int i = 0; i < after.Count; i++)
        {
            var item = after[i];
            var captured = ItemValue.Capture(item);
            _after[i] = captured;
            // When the item is unchanged since before, the before slot reuses the after capture,
            // so Execute sees equal values and issues no UPDATE for it.
            if (item.Guid != 0 && guids.TryGetValue(item.Guid, out int old)
                && InvItem.SamePersistedValue(before[old], item))
                _before[old] = captured;
        }
        // Slots not filled by the loop above are captured from the before items.
        for (int i = 0; i < before.Count; i++)
            _before[i] ??= ItemValue.Capture(before[i]);
    }

    /// <summary>
    /// Both lists count toward the estimate, because both are held by the plan.
    /// </summary>
    internal override int Bytes => 128 + _before.Concat(_after).Sum(i => 160 + (i.Attrs?.Length ?? 0) * 2
        + (i.Enchantments?.Length ?? 0) * 2 + (i.StringAttrs?.Length ?? 0) * 2);
    internal override string Label => "item/write-delta";

    internal override IReadOnlyList<RoleRevisionKey> RoleWrites => [
        RevisionStore.Role(_role, "inventory")];

    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        // ToDictionary throws on duplicate keys, so duplicate guids in before abort the plan. This
        // includes more than one before item with guid 0.
        var oldValues = _before.ToDictionary(i => i.Guid);
        var kept = _after.Where(i => i.Guid != 0).Select(i => i.Guid).ToHashSet();
        // Before rows whose guid is absent from after are deleted. Each delete must remove exactly
        // one row, otherwise the stored state no longer matches before and the plan fails with a
        // conflict.
        foreach (var item in _before.Where(i => !kept.Contains(i.Guid)))
        {
            using var cmd = DbSql.Command(db, tx, "DELETE FROM item WHERE guid=$id AND role_id=$r");
            cmd.Parameters.AddWithValue("$id", item.Guid); cmd.Parameters.AddWithValue("$r", _role);
            if (cmd.ExecuteNonQuery() != 1) throw new RolePlanConflictException();
        }
        var guids = new long[_after.Length];
        for (int i = 0; i < _after.Length; i++)
        {
            var item = _after[i];
            // Skipped only when the after value equals the before value recorded for that guid. A
            // guid not found in before falls through to UPDATE.
            if (item.Guid != 0 && oldValues.TryGetValue(item.Guid, out var old) && old == item)
            {
                guids[i] = item.Guid;
                continue;
            }
            using var cmd = DbSql.Command(db, tx, item.Guid == 0
                ? "INSERT INTO item(role_id,entry,stack,pack,sort,grid,attrs,is_locked,enchantments,str_attrs,bind_type,bind_expire) VALUES($r,$e,$s,$p,$o,$g,$a,$l,$n,$sa,$bt,$be) RETURNING guid"
                : "UPDATE item SET entry=$e,stack=$s,pack=$p,sort=$o,grid=$g,attrs=$a,is_locked=$l,enchantments=$n,str_attrs=$sa,bind_type=$bt,bind_expire=$be WHERE guid=$id AND role_id=$r");
            cmd.Parameters.AddWithValue("$r", _role);
            if (item.Guid != 0) cmd.Parameters.AddWithValue("$id", item.Guid);
            item.Bind(cmd);
            if (item.Guid == 0)
                guids[i] = (long)cmd.ExecuteScalar()!;
            else
            {
                // An update that matches no row for this role means the row is gone, so it is
                // reported as a conflict.
                if (cmd.ExecuteNonQuery() != 1) throw new RolePlanConflictException();
                guids[i] = item.Guid;
            }
        }
        return guids;
    }
}

/// <summary>
/// Writes one of two things: a friend metadata blob when one is given, otherwise the intimacy value
/// of one friend relation.
/// </summary>
internal sealed class FriendGiftWritePlan : DbPlan
{
    private readonly long _role;
    private readonly long _other;
    private readonly byte[]? _blob;
    private readonly int _intimacy;

    internal FriendGiftWritePlan(long role, long other, byte[]? blob, int intimacy)
    {
        // The blob is copied, so later changes to the caller's array do not alter what gets
        // written.
        _role = role; _other = other; _blob = blob?.ToArray(); _intimacy = intimacy;
    }

    internal override int Bytes => 128 + (_blob?.Length ?? 0);
    internal override string Label => "friend/gift-enlisted";

    /// <summary>
    /// The revision key follows the table actually written: friend_metadata for a blob,
    /// friend_relation for an intimacy update.
    /// </summary>
    internal override IReadOnlyList<RoleRevisionKey> RoleWrites => [
        RevisionStore.Role(_role, _blob == null ? "friend_relation" : "friend_metadata")];

    internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
    {
        if (_blob != null)
        {
            // Upsert keyed on role, so a role keeps a single metadata row whose data is replaced
            // on every write.
            using var cmd = DbSql.Command(db, tx, "INSERT INTO friend_metadata(role,data) VALUES($r,$data) ON CONFLICT(role) DO UPDATE SET data=excluded.data");
            cmd.Parameters.AddWithValue("$r", _role);
            cmd.Parameters.AddWithValue("$data", _blob);
            return cmd.ExecuteNonQuery();
        }
        using var rel = DbSql.Command(db, tx, "UPDATE friend SET intimacy=$value WHERE owner=$r AND other=$other");
        rel.Parameters.AddWithValue("$r", _role); rel.Parameters.AddWithValue("$other", _other);
        rel.Parameters.AddWithValue("$value", _intimacy);
        // Returns the affected row count. When no relation exists between the two roles it returns
        // 0 and does not throw.
        return rel.ExecuteNonQuery();
    }
}
