/*
 * Builds database plans for a role's inventory items: a read of one role's items, an owner lookup
 * by item guid, and one write plan covering insert, change, delete and equipment layout.
 * ResolveRoleWrites must be called on the write plan before RoleWrites is read. When no role is
 * given, it uses ItemOwnerReadPlan to find which roles own the touched items and keeps that map
 * for Execute. RoleWrites then names the inventory revision of each owning role, plus equip_plans
 * for equipment writes. Execute runs its SQL inside the given transaction and treats any row count
 * other than one as a conflict or error.
 */
namespace LansaNix.Server.Accounts.Persistence;

/// <summary>
/// Hands the read of one role's items to ItemStore.ReadItems inside the caller's transaction.
/// </summary>
internal sealed class ItemReadPlan(long role) : DbReadPlan<List<InvItem>>
{
    internal override int Bytes => 128;
    internal override string Label => "item/read";

    internal override object Execute(Microsoft.Data.Sqlite.SqliteConnection db, Microsoft.Data.Sqlite.SqliteTransaction tx)
        => ItemStore.ReadItems(db, tx, role);
}

internal sealed class ItemWritePlan : DbPlan
{
    private readonly ItemWriteKind _kind;
    private readonly long _role, _guid;
    private readonly ItemValue[] _items;
    private readonly byte[]? _plans;
    /// <summary>
    /// Null until ResolveRoleWrites runs; after that it holds the distinct roles the write touches,
    /// which may be empty.
    /// </summary>
    private long[]? _resolvedRoles;
    /// <summary>
    /// Maps item guid to owning role, and is set only when owners were looked up because no role
    /// was given.
    /// </summary>
    private Dictionary<long, long>? _resolvedOwners;

    internal ItemWritePlan(ItemWriteKind kind, long role = 0, long guid = 0, IEnumerable<InvItem>? items = null, byte[]? plans = null)
    {
        _kind = kind; _role = role; _guid = guid;
        _items = items?.Select(ItemValue.Capture).ToArray() ?? [];
        // The plans array is cloned, so changes the caller makes to its own array after building
        // the plan do not reach the stored equip_plans value.
        _plans = plans is null ? null : (byte[])plans.Clone();
    }

    /// <summary>
    /// Size estimate: 128, plus 160 per item, plus 2 per element of each item's attribute arrays,
    /// plus one per plans byte. For example, one item with 3 Attrs and no plans gives 128 + 160 + 6
    /// = 294.
    /// </summary>
    internal override int Bytes => 128 + _items.Sum(i => 160
        + (i.Attrs?.Length ?? 0) * 2 + (i.Enchantments?.Length ?? 0) * 2 + (i.StringAttrs?.Length ?? 0) * 2)
        + (_plans?.Length ?? 0);

    internal override string Label => $"item/{_kind}";

    internal override void ResolveRoleWrites(AccountStore accounts)
    {
        // Resolution runs once, and later calls keep the first result.
        if (_resolvedRoles is not null) return;
        if (_role != 0)
        {
            _resolvedRoles = [_role];
            return;
        }
        // Delete targets the single _guid, and every other kind uses the guids of its items.
        long[] guids = _kind == ItemWriteKind.Delete
            ? [_guid]
            : _items.Select(item => item.Guid).ToArray();
        if (guids.Length == 0)
        {
            _resolvedRoles = [];
            return;
        }
        var owners = accounts.ReadSync<Dictionary<long, long>>(new ItemOwnerReadPlan(guids));
        // A guid that is zero, negative or without an item row cannot be tied to an owner, so the
        // plan fails as a conflict.
        if (guids.Any(id => id <= 0 || !owners.ContainsKey(id)))
            throw new RolePlanConflictException();
        _resolvedOwners = owners;
        _resolvedRoles = owners.Values.Distinct().ToArray();
    }

    internal override IReadOnlyList<RoleRevisionKey> RoleWrites
    {
        get
        {
            // Each resolved role gives one inventory key, and Equipment also gives an equip_plans
            // key. For example, Equipment for role 7 yields both keys for role 7.
            var writes = new List<RoleRevisionKey>();
            writes.AddRange((_resolvedRoles
                ?? throw new InvalidOperationException("Item owner was not resolved before submission."))
                .SelectMany(role => _kind == ItemWriteKind.Equipment
                    ? new[] { RevisionStore.Role(role, "inventory"), RevisionStore.Role(role, "equip_plans") }
                    : new[] { RevisionStore.Role(role, "inventory") }));
            return writes;
        }
    }

    internal override object Execute(Microsoft.Data.Sqlite.SqliteConnection db, Microsoft.Data.Sqlite.SqliteTransaction tx)
    {
        if (_kind == ItemWriteKind.Delete)
        {
            using var command = DbSql.Command(db, tx, "DELETE FROM item WHERE guid=$id AND role_id=$r");
            command.Parameters.AddWithValue("$id", _guid);
            // The owner comes from the resolved map. The role filter makes the delete miss if
            // ownership changed, and the count check turns that miss into a conflict.
            command.Parameters.AddWithValue("$r", _resolvedOwners![_guid]);
            if (command.ExecuteNonQuery() != 1) throw new RolePlanConflictException();
            return 1;
        }
        if (_kind == ItemWriteKind.Equipment)
        {
            // Each item's grid and sort are moved only while the item still belongs to _role.
            // After that, the role's equip_plans blob is replaced and its row count is returned.
            foreach (var item in _items)
            {
                using var command = DbSql.Command(db, tx, "UPDATE item SET grid=$g,sort=$s WHERE guid=$id AND role_id=$r");
                command.Parameters.AddWithValue("$g", item.Grid);
                command.Parameters.AddWithValue("$s", item.Sort);
                command.Parameters.AddWithValue("$id", item.Guid);
                command.Parameters.AddWithValue("$r", _role);
                if (command.ExecuteNonQuery() != 1) throw new InvalidOperationException("Equipment instance no longer owned");
            }
            using var plans = DbSql.Command(db, tx, "UPDATE role SET equip_plans=$p WHERE id=$r");
            plans.Parameters.AddWithValue("$p", _plans!);
            plans.Parameters.AddWithValue("$r", _role);
            return plans.ExecuteNonQuery();
        }
        // Holds the guid of each written item in input order: the new guid for inserts and the
        // existing guid otherwise. This array is the result.
        var guids = new long[_items.Length];
        for (var index = 0; index < _items.Length; index++)
        {
            var item = _items[index];
            // Under ApplyChanges, an item whose stack reached 0 is deleted rather than updated,
            // and such a row binds no item values.
            bool insert = _kind == ItemWriteKind.Insert, removeEmpty = _kind == ItemWriteKind.ApplyChanges && item.Stack == 0;
            using var command = DbSql.Command(db, tx, insert
                ? "INSERT INTO item(role_id,entry,stack,pack,sort,grid,attrs,is_locked,enchantments,str_attrs,bind_type,bind_expire) VALUES($r,$e,$s,$p,$o,$g,$a,$l,$n,$sa,$bt,$be) RETURNING guid"
                : removeEmpty ? "DELETE FROM item WHERE guid=$id AND role_id=$r"
                : _kind == ItemWriteKind.ApplyChanges ? "UPDATE item SET entry=$e,stack=$s,pack=$p,sort=$o,grid=$g,attrs=$a,is_locked=$l,enchantments=$n,str_attrs=$sa,bind_type=$bt,bind_expire=$be WHERE guid=$id AND role_id=$r"
                : "UPDATE item SET entry=$e,stack=$s,pack=$p,sort=$o,grid=$g,attrs=$a,is_locked=$l,enchantments=$n,str_attrs=$sa,bind_type=$bt,bind_expire=$be WHERE guid=$id AND role_id=$r");
            // An explicit role wins; otherwise the owner found during resolution is used.
            command.Parameters.AddWithValue("$r", _role != 0 ? _role : _resolvedOwners![item.Guid]);
            if (!insert) command.Parameters.AddWithValue("$id", item.Guid);
            if (!removeEmpty) item.Bind(command);
            // Inserts read the generated guid from RETURNING and skip the count check.
            if (insert) { guids[index] = (long)command.ExecuteScalar()!; continue; }
            if (command.ExecuteNonQuery() != 1) throw new RolePlanConflictException();
            guids[index] = item.Guid;
        }
        return guids;
    }
}

internal sealed class ItemOwnerReadPlan(IEnumerable<long> ids) : DbReadPlan
{
    /// <summary>
    /// Duplicate ids are dropped, so each guid is queried once.
    /// </summary>
    private readonly long[] _ids = [.. ids.Distinct()];

    internal override int Bytes => 64 + _ids.Length * 8;
    internal override string Label => "item/read-owners";

    internal override object Execute(Microsoft.Data.Sqlite.SqliteConnection db, Microsoft.Data.Sqlite.SqliteTransaction tx)
    {
        var owners = new Dictionary<long, long>();
        foreach (var id in _ids)
        {
            using var command = DbSql.Command(db, tx, "SELECT role_id FROM item WHERE guid=$id");
            command.Parameters.AddWithValue("$id", id);
            // Guids with no item row are left out of the map, so callers find them by the missing
            // key.
            if (command.ExecuteScalar() is long owner) owners.Add(id, owner);
        }
        return owners;
    }
}
