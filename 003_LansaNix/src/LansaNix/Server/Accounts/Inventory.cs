/*
 * Maps rows of the SQLite item table to in-memory InvItem objects and sends item changes back
 * through AccountStore as write plans. Load uses a role's cached snapshot when one exists, passing
 * it to SnapshotVerify.Same with a delegate that would read the role fresh; otherwise it reads
 * through an ItemReadPlan. ReadItems and ReadAttributedItems share the column order that Row
 * decodes. Each write builds an ItemWritePlan of one kind, then either runs it at once or queues
 * it on a RoleItemPlanBuilder. Clone and SamePersistedValue let callers copy an item and later
 * test whether its stored state changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Microsoft.Data.Sqlite;
using LansaNix.Server.Accounts.Persistence;

namespace LansaNix.Server.Accounts;

/// <summary>One inventory item.</summary>
public sealed class InvItem
{
    public long Guid { get; set; }
    public int Entry { get; set; }
    public int Stack { get; set; }
    public int Pack { get; set; }
    public long Sort { get; set; }
    public int Grid { get; set; }
    public Dictionary<int, long> Attrs { get; set; }
    public Dictionary<int, string> StringAttrs { get; set; }
    /// <summary>Item-specific bind state.</summary>
    public int BindType { get; set; }
    public long BindExpire { get; set; }
    /// <summary>
    /// Alias with no storage of its own: reading or writing it goes to BindExpire, so the two can
    /// never differ.
    /// </summary>
    public long ExpireTimeStamp { get => BindExpire; set => BindExpire = value; }
    public bool IsLocked { get; set; }
    public Dictionary<int, ItemEnchantment> Enchantments { get; set; } = new();

    /// <summary>
    /// Copies every dictionary, including each enchantment's Attr, so changing the clone leaves the
    /// original untouched. Null Attrs or StringAttrs stay null. Enchantments and each enchantment's
    /// Attr must be non-null, or ToDictionary and the dictionary constructor throw.
    /// </summary>
    internal InvItem Clone() => new InvItem
    {
        Guid = Guid, Entry = Entry, Stack = Stack, Pack = Pack, Sort = Sort, Grid = Grid,
        Attrs = Attrs is null ? null : new Dictionary<int, long>(Attrs),
        StringAttrs = StringAttrs is null ? null : new Dictionary<int, string>(StringAttrs),
        BindType = BindType,
        BindExpire = BindExpire,
        IsLocked = IsLocked,
        Enchantments = Enchantments.ToDictionary(p => p.Key, p => new ItemEnchantment
        {
            Attr = new Dictionary<int, int>(p.Value.Attr),
            GetTime = p.Value.GetTime
        })
    };

    /// <summary>
    /// Whether two items store the same database state.
    /// </summary>
    internal static bool SamePersistedValue(InvItem a, InvItem b)
    {
        if (ReferenceEquals(a, b)) return true;
        // Scalar fields are checked first so a cheap mismatch returns before any dictionary is
        // walked. ExpireTimeStamp needs no check of its own because it is BindExpire.
        if (a.Guid != b.Guid || a.Entry != b.Entry || a.Stack != b.Stack || a.Pack != b.Pack
            || a.Sort != b.Sort || a.Grid != b.Grid || a.IsLocked != b.IsLocked
            || a.BindType != b.BindType || a.BindExpire != b.BindExpire)
            return false;
        // SameDict treats a null dictionary the same as an empty one, so an item read with no
        // attrs equals one holding an empty map.
        if (!SameDict(a.Attrs, b.Attrs) || !SameDict(a.StringAttrs, b.StringAttrs)) return false;
        // Equal counts plus every key of a being found in b means both have the same key set.
        if (a.Enchantments.Count != b.Enchantments.Count) return false;
        foreach (var (key, value) in a.Enchantments)
        {
            if (!b.Enchantments.TryGetValue(key, out var other) || value.GetTime != other.GetTime
                || !SameDict(value.Attr, other.Attr))
                return false;
        }
        return true;
    }

    private static bool SameDict<TValue>(Dictionary<int, TValue> a, Dictionary<int, TValue> b)
    {
        // A null dictionary counts as size 0. Example: null against an empty map gives 0 and 0,
        // which is equal; one entry against null gives 1 and 0, which is not.
        int left = a?.Count ?? 0, right = b?.Count ?? 0;
        if (left != right) return false;
        // Returning here means neither dictionary is dereferenced when both are null or empty.
        // Past this point, equal non-zero counts guarantee both are non-null.
        if (left == 0) return true;
        var comparer = EqualityComparer<TValue>.Default;
        foreach (var (key, value) in a)
        {
            // The default comparer gives value equality for the long, string and int values used
            // here.
            if (!b.TryGetValue(key, out var other) || !comparer.Equals(value, other)) return false;
        }
        return true;
    }
}

/// <summary>One item enchantment.</summary>
public sealed class ItemEnchantment
{
    public Dictionary<int, int> Attr { get; set; } = new();
    public long GetTime { get; set; }
}

/// <summary>Live inventory from SQLite</summary>
public sealed class ItemStore
{
    private readonly AccountStore _accounts;
    public ItemStore(AccountStore accounts) => _accounts = accounts;

    /// <summary>
    /// Both branches return a list for the role. A snapshot entry that is present but null falls
    /// through to the database read.
    /// </summary>
    public List<InvItem> Load(long roleId) =>
        _accounts.Snapshots.TryItems(roleId, out var items) && items is not null
            ? SnapshotVerify.Same(items,
                () => _accounts.ReadSync<List<InvItem>>(new ItemReadPlan(roleId)),
                $"role {roleId} items")
            : _accounts.ReadSync<List<InvItem>>(new ItemReadPlan(roleId));

    internal static List<InvItem> ReadItems(SqliteConnection db, SqliteTransaction tx, long roleId)
    {
        using var c = db.CreateCommand();
        c.Transaction = tx;
        // Ordering by guid gives a stable item order. The selected columns must stay in the order
        // Row reads them by index.
        c.CommandText = "SELECT guid, entry, stack, pack, sort, grid, attrs, is_locked, enchantments, str_attrs, bind_type, bind_expire FROM item WHERE role_id = $r ORDER BY guid";
        c.Parameters.AddWithValue("$r", roleId);
        using var r = c.ExecuteReader(); var list = new List<InvItem>();
        while (r.Read())
        {
            list.Add(Row(r));
        }
        return list;
    }

    /// <summary>Startup-only bulk load of every live role's items that carry attributes, grouped by role.</summary>
    internal static Dictionary<long,List<InvItem>> ReadAttributedItems(SqliteConnection db, SqliteTransaction tx)
    {
        using var c=db.CreateCommand();c.Transaction=tx;
        // Skips roles with a non-zero deleted_time and items whose attrs is NULL. role_id is
        // placed last, at index 12, so Row's indices 0 to 11 still match.
        c.CommandText="SELECT i.guid, i.entry, i.stack, i.pack, i.sort, i.grid, i.attrs, i.is_locked, i.enchantments, i.str_attrs, i.bind_type, i.bind_expire, i.role_id FROM item i JOIN role r ON r.id = i.role_id WHERE r.deleted_time = 0 AND i.attrs IS NOT NULL ORDER BY i.guid";
        using var r=c.ExecuteReader();var result=new Dictionary<long,List<InvItem>>();
        while(r.Read())
        {
            long owner=r.GetInt64(12);
            // Creates each owner's list on its first row. Roles with no matching items get no
            // entry rather than an empty list.
            if(!result.TryGetValue(owner,out var items))result[owner]=items=new List<InvItem>();
            items.Add(Row(r));
        }
        return result;
    }

    /// <summary>Read one item row in the column order of the queries above.</summary>
    private static InvItem Row(SqliteDataReader r) => new InvItem
    {
        Guid = r.GetInt64(0),
        Entry = r.GetInt32(1),
        Stack = r.GetInt32(2),
        Pack = r.GetInt32(3),
        Sort = r.GetInt64(4),
        Grid = r.GetInt32(5),
        Attrs = r.IsDBNull(6) ? null : JsonSerializer.Deserialize<Dictionary<int, long>>(r.GetString(6)),
        IsLocked = r.GetBoolean(7),
        Enchantments = r.IsDBNull(8)
            ? new()
            : JsonSerializer.Deserialize<Dictionary<int, ItemEnchantment>>(r.GetString(8)) ?? new(),
        StringAttrs = r.IsDBNull(9) ? null : JsonSerializer.Deserialize<Dictionary<int, string>>(r.GetString(9)),
        BindType = r.GetInt32(10),
        BindExpire = r.GetInt64(11)
    };

    /// <summary>Create an item row and fill in the id the database assigns to it.</summary>
    public void Insert(long roleId, InvItem item, RoleItemPlanBuilder transaction = null)
    {
        // Passes 0 as the id because the database assigns it. The first element of the returned
        // long array becomes the item's Guid.
        ItemWritePlan plan=new ItemWritePlan(ItemWriteKind.Insert,roleId,0,[item],null);
        // When queued on a transaction, Guid is set only after the callback runs with the receipt.
        // Until then the item keeps whatever Guid it had.
        if(transaction is null)item.Guid=_accounts.WriteLegacySync<long[]>(plan)[0];
        else transaction.Add(plan,receipt=>item.Guid=((long[])receipt)[0]);
    }

    /// <summary>
    /// Rewrite one row from the same value without touching its identity.
    /// </summary>
    public void Update(InvItem item,RoleItemPlanBuilder transaction=null)
    {
        ItemWritePlan plan=new ItemWritePlan(ItemWriteKind.Update,0,0,[item],null);
        if(transaction is null)_accounts.WriteLegacySync<long[]>(plan);
        else transaction.Add(plan);
    }

    /// <summary>Delete one item row by its primary key</summary>
    public void Delete(long guid,RoleItemPlanBuilder transaction=null)
    {
        // The guid travels as the plan's id argument, and no item list is sent.
        ItemWritePlan plan=new ItemWritePlan(ItemWriteKind.Delete,0,guid,null,null);
        if(transaction is null)_accounts.WriteLegacySync<int>(plan);
        else transaction.Add(plan);
    }

    /// <summary>
    /// Write a wear or takeoff move: the moved items, each guid once, plus the client's bucket plan.
    /// </summary>
    public void SaveEquipment(long roleId, IEnumerable<InvItem> moved, byte[] plans)
    {
        // DistinctBy keeps the first item seen for each guid. Example: guids 5, 7, 5 send the
        // first 5 and the 7.
        _accounts.WriteLegacySync<int>(new ItemWritePlan(ItemWriteKind.Equipment,roleId,0,[..moved.DistinctBy(i=>i.Guid)],plans));
    }

    /// <summary>Coalesced persistence for the idle equipment synchronization request.</summary>
    internal void UpdateBatch(IEnumerable<InvItem> items)
    {
        // Sends every item as a single Update-kind plan. Unlike SaveEquipment, items with a
        // repeated guid are not removed.
        _accounts.WriteLegacySync<long[]>(new ItemWritePlan(ItemWriteKind.Update,0,0,[..items],null));
    }

    /// <summary>
    /// Apply one role's item changes as one write.
    /// </summary>
    internal void ApplyChanges(long roleId,IReadOnlyList<InvItem> changes)
    {
        _accounts.WriteLegacySync<long[]>(new ItemWritePlan(ItemWriteKind.ApplyChanges,roleId,0,changes,null));
    }
}
