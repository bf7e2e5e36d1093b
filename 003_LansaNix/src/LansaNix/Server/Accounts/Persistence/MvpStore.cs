/*
 * Defines the row records used by MVP storage, database plans that read, re-check and rewrite a
 * market participant's role, currency, items and role blobs, and a plan that creates the MVP
 * tables. Each plan runs its SQL on the connection and transaction passed to Execute, reports a
 * byte estimate and a label, and returns its result as an object. Write plans list the role
 * revision keys they touch in RoleWrites. The guard plan is built from the snapshot the read plan
 * returns and throws if the stored currency or items no longer match that snapshot.
 */
using Google.Protobuf.Collections;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Options;
using LansaNix.Panel;
using System.Data.Common;

namespace LansaNix.Server.Accounts.Persistence
{
    internal sealed record MvpStateRow(int Config, int Phase, long Time, string Dead);
    internal sealed record MvpCounterRow(long First, long End, long Join, long Team, long Last);
    internal sealed record MarketRoleSnapshot(
        Role Role, string Currency, List<InvItem> Items, RoleRevisionVector Vector);

    /// <summary>Reads one market participant: role, currency, items and revision vector.</summary>
    internal sealed class MarketRoleReadPlan(long role) : DbReadPlan<MarketRoleSnapshot>
    {
        /// <summary>
        /// Fixed estimate, since the plan holds only a role id.
        /// </summary>
        internal override int Bytes => 128;
        internal override string Label => "market/read-participant";

        internal override object Execute(SqliteConnection db, SqliteTransaction tx)
        {
            using var cmd = DbSql.Command(db, tx,
                "SELECT * FROM role WHERE id=$id AND deleted_time=0");
            cmd.Parameters.AddWithValue("$id", role);
            // SingleOrDefault gives null when no live row matches, which becomes the missing-role
            // exception.
            Role r = RoleStore.Read(cmd).SingleOrDefault() ??
                throw new InvalidOperationException($"Missing market role {role}");
            // Currency needs no deleted_time filter here because the query above already found a
            // live row in the same transaction.
            using var cur = DbSql.Command(db, tx,
                "SELECT currency FROM role WHERE id=$id");
            cur.Parameters.AddWithValue("$id", role);
            string currency = (string)cur.ExecuteScalar()!;
            List<InvItem> items = ItemStore.ReadItems(db, tx, role);
            // The nested plan runs directly on this connection and transaction, so the revision
            // vector is read inside the same transaction as the role and items.
            RoleRevisionVector vector = (RoleRevisionVector)
                new RoleRevisionReadPlan(role).Execute(db, tx);
            return new MarketRoleSnapshot(r, currency, items, vector);
        }
    }

    /// <summary>
    /// Holds the currency string and item values of a snapshot and, when executed, re-reads both
    /// and throws InvalidOperationException if either differs.
    /// </summary>
    internal sealed class MarketRoleGuardPlan : DbPlan
    {
        private readonly long _role;
        private readonly string _currency;
        private readonly ItemValue[] _items;
        /// <summary>
        /// Taken from the snapshot but not compared by Execute; it is only exposed through this
        /// property.
        /// </summary>
        internal RoleRevisionVector CapturedVector { get; }
        internal MarketRoleGuardPlan(long role, MarketRoleSnapshot original)
        {
            _role = role; _currency = original.Currency;
            // Items are kept in snapshot order, and Execute compares them in order, so the same
            // items read back in a different order count as a change.
            _items = [.. original.Items.Select(ItemValue.Capture)];
            CapturedVector = original.Vector;
        }
        /// <summary>
        /// Two bytes per currency character plus the per-item estimate, e.g. currency "1:50,2:7"
        /// and one item with no arrays gives 128 + 16 + 160 = 304.
        /// </summary>
        internal override int Bytes => 128 + _currency.Length * 2 +
            MarketItemsWritePlan.ItemBytes(_items);
        internal override string Label => "market/guard-participant";
        internal override IReadOnlyList<long> RolePins => [_role];

        internal override object Execute(SqliteConnection db, SqliteTransaction tx)
        {
            using var currency = DbSql.Command(db, tx,
                "SELECT currency FROM role WHERE id=$id AND deleted_time=0");
            currency.Parameters.AddWithValue("$id", _role);
            // A deleted or absent role returns no row, so `as string` yields null and is treated
            // as a change.
            string? now = currency.ExecuteScalar() as string;
            if (now is null || now != _currency ||
                !ItemStore.ReadItems(db, tx, _role).Select(ItemValue.Capture).SequenceEqual(_items))
                throw new InvalidOperationException(
                    $"Market participant {_role} changed during transaction capture.");
            return true;
        }
    }

    /// <summary>
    /// Rewrites one role's inventory: deletes items in the before list that are missing from the
    /// after list, updates items that have a guid, inserts those with guid 0, and returns one guid
    /// per entry of the after list.
    /// </summary>
    internal sealed class MarketItemsWritePlan : DbPlan
    {
        private readonly long _role;
        private readonly long[] _before;
        private readonly ItemValue[] _after;
        private readonly int[] _receiptSlots;
        internal int ExpectedReceiptCount => _receiptSlots.Length;
        internal MarketItemsWritePlan(long role, IReadOnlyList<InvItem> before,
            IReadOnlyList<InvItem> after)
        {
            {
                _role = role;
                _before = [.. before.Select(x => x.Guid)];
                // Distinct by reference, so an InvItem object listed twice is captured once; e.g.
                // after = [a, b, a] gives tracked [a, b], slots a→0, b→1 and receipt slots [0, 1,
                // 0].
                InvItem[] tracked = [.. after.Distinct<InvItem>(ReferenceEqualityComparer.Instance)];
                var slots = new Dictionary<InvItem, int>(ReferenceEqualityComparer.Instance);
                for (int i = 0; i < tracked.Length; i++) slots.Add(tracked[i], i);
                _after = [.. tracked.Select(ItemValue.Capture)];
                _receiptSlots = [.. after.Select(item => slots[item])];
            }
        }
        /// <summary>
        /// 160 bytes per item plus two per element of its three arrays, e.g. 3 attrs, 2
        /// enchantments and null string attrs give 160 + 5 * 2 = 170.
        /// </summary>
        internal static int ItemBytes(IEnumerable<ItemValue> items) => items.Sum(i =>
            160 + ((i.Attrs?.Length ?? 0) + (i.Enchantments?.Length ?? 0) +
                (i.StringAttrs?.Length ?? 0)) * 2);
        internal override int Bytes => 128 + _before.Length * 8 +
            _receiptSlots.Length * 4 + ItemBytes(_after);
        internal override string Label => "market/write-items";
        internal override IReadOnlyList<RoleRevisionKey> RoleWrites =>
            [RevisionStore.Role(_role, "inventory")];

        internal override object Execute(SqliteConnection db, SqliteTransaction tx)
        {
            // Only nonzero guids can match stored rows; new items with guid 0 never protect
            // anything from deletion.
            HashSet<long> kept = [.. _after.Where(i => i.Guid != 0).Select(i => i.Guid)];
            // Deletes run before any insert or update, and only for guids from the before list.
            foreach (long id in _before.Where(i => !kept.Contains(i)))
            {
                using var del = DbSql.Command(db, tx,
                    "DELETE FROM item WHERE role_id=$r AND guid=$id");
                del.Parameters.AddWithValue("$r", _role);
                del.Parameters.AddWithValue("$id", id);
                del.ExecuteNonQuery();
            }
            // One guid per tracked slot, 0 until that slot is written.
            long[] guids = new long[_after.Length];
            // Walking receipt slots visits a repeated item again; on the second visit its slot
            // already has a guid, so it is updated with the guid from the insert instead of being
            // inserted twice.
            foreach (int slot in _receiptSlots)
            {
                ItemValue i = _after[slot];
                if (i.Guid == 0 && guids[slot] != 0) i = i with { Guid = guids[slot] };
                // Guid 0 means a new row; otherwise the existing row for this role is rewritten.
                using var cmd = DbSql.Command(db, tx, i.Guid == 0
                    ? "INSERT INTO item(role_id,entry,stack,pack,sort,grid,attrs,is_locked,enchantments,str_attrs,bind_type,bind_expire) VALUES($r,$e,$s,$p,$o,$g,$a,$l,$n,$sa,$bt,$be) RETURNING guid"
                    : "UPDATE item SET entry=$e,stack=$s,pack=$p,sort=$o,grid=$g,attrs=$a,is_locked=$l,enchantments=$n,str_attrs=$sa,bind_type=$bt,bind_expire=$be WHERE role_id=$r AND guid=$id");
                cmd.Parameters.AddWithValue("$r", _role);
                i.Bind(cmd);
                if (i.Guid == 0)
                    guids[slot] = (long)cmd.ExecuteScalar()!;
                else
                {
                    cmd.Parameters.AddWithValue("$id", i.Guid);
                    // Exactly one row must match both role and guid, so an item that is gone or
                    // belongs to another role throws.
                    if (cmd.ExecuteNonQuery() != 1)
                        throw new InvalidOperationException($"no item {i.Guid}");
                    guids[slot] = i.Guid;
                }
            }
            // Repeated entries get the same guid, e.g. receipt slots [0, 1, 0] with an insert
            // returning 41 give [41, b's guid, 41].
            return _receiptSlots.Select(slot => guids[slot]).ToArray();
        }
    }
    internal sealed class MarketCurrencyWritePlan : DbPlan
    {
        private readonly long _role;
        private readonly string _currency;
        /// <summary>
        /// Serializes the map as comma-joined "key:value" pairs in the dictionary's enumeration
        /// order, e.g. {1:50, 2:7} becomes "1:50,2:7", and an empty map becomes "".
        /// </summary>
        internal MarketCurrencyWritePlan(long role, IReadOnlyDictionary<int, long> currency)
        {
            _role = role;
            _currency = string.Join(',', currency.Select(c => (string)
                $"{c.Key}:{c.Value}"));
        }
        internal override int Bytes => 128 + _currency.Length * 2;
        internal override string Label => "market/write-currency";
        /// <summary>
        /// The currency write is recorded under the role's "progress" revision part.
        /// </summary>
        internal override IReadOnlyList<RoleRevisionKey> RoleWrites =>
            [RevisionStore.Role(_role, "progress")];

        internal override object Execute(SqliteConnection db, SqliteTransaction tx)
        {
            using var cmd = DbSql.Command(db, tx,
                "UPDATE role SET currency=$c WHERE id=$id AND deleted_time=0");
            cmd.Parameters.AddWithValue("$c", _currency);
            cmd.Parameters.AddWithValue("$id", _role);
            // Zero updated rows means the role is missing or marked deleted.
            if (cmd.ExecuteNonQuery() != 1)
                throw new InvalidOperationException($"Missing market role {_role}");
            return true;
        }
    }

    internal sealed class MarketBlobWritePlan : DbPlan
    {
        private readonly long _role;
        private readonly string _column;
        private readonly byte[] _value;

        internal MarketBlobWritePlan(long role, string column, byte[] value)
        {
            // The column name is interpolated into the SQL text in Execute, where parameters
            // cannot name columns, so only these two names are accepted.
            if (column is not ("trade_info" or "stalls_info"))
                throw new ArgumentOutOfRangeException(nameof(column));
            _role = role;
            _column = column;
            // The copy keeps later changes to the caller's array from altering what is written.
            _value = (byte[])value.Clone();
        }

        internal override int Bytes => 128 + _value.Length;
        internal override string Label => "market/write-role-blob";
        /// <summary>
        /// The revision part is the column name itself.
        /// </summary>
        internal override IReadOnlyList<RoleRevisionKey> RoleWrites =>
            [RevisionStore.Role(_role, _column)];

        internal override object Execute(SqliteConnection db, SqliteTransaction tx)
        {
            // Unlike the currency write, this update has no deleted_time filter.
            using var cmd = DbSql.Command(db, tx,
                $"UPDATE role SET {_column}=$v WHERE id=$id");
            cmd.Parameters.AddWithValue("$v", _value);
            cmd.Parameters.AddWithValue("$id", _role);
            if (cmd.ExecuteNonQuery() != 1)
                throw new InvalidOperationException($"Missing market role {_role}");
            return true;
        }
    }

    /// <summary>MVP tables plus the durable award obligation.</summary>
    internal sealed class MvpSchemaPlan : DbPlan
    {
        internal override int Bytes => 128;
        internal override string Label => "mvp/schema";
        /// <summary>
        /// Creates the tables and index only when absent, then seeds an owner_revision row at
        /// revision 0 for each existing MVP row; INSERT OR IGNORE leaves revisions that already
        /// exist unchanged, so running it again changes nothing.
        /// </summary>
        internal override object Execute(SqliteConnection db, SqliteTransaction tx)
        {
            // All statements in this text run through one ExecuteNonQuery call.
            using var c = DbSql.Command(db, tx, """
                CREATE TABLE IF NOT EXISTS mvp_state (cfg_id INTEGER PRIMARY KEY, state INTEGER NOT NULL, state_time INTEGER NOT NULL, dead_ms TEXT NOT NULL DEFAULT '');
                CREATE TABLE IF NOT EXISTS mvp_line_cooldown (cfg_id INTEGER PRIMARY KEY, death_ms INTEGER NOT NULL);
                CREATE TABLE IF NOT EXISTS mvp_settlement (
                    source_key TEXT PRIMARY KEY, cfg_id INTEGER NOT NULL, death_ms INTEGER NOT NULL);
                CREATE TABLE IF NOT EXISTS mvp_player (player_id INTEGER PRIMARY KEY, first_num INTEGER NOT NULL, end_num INTEGER NOT NULL, join_num INTEGER NOT NULL, team_num INTEGER NOT NULL, last_time INTEGER NOT NULL);
                CREATE TABLE IF NOT EXISTS mvp_award_obligation (
                    source_key TEXT PRIMARY KEY, cfg_id INTEGER NOT NULL, death_ms INTEGER NOT NULL,
                    player_id INTEGER NOT NULL, awards BLOB NOT NULL, result BLOB NOT NULL,
                    delivered INTEGER NOT NULL DEFAULT 0 CHECK(delivered IN (0,1)));
                CREATE INDEX IF NOT EXISTS mvp_award_pending_player ON mvp_award_obligation(player_id,delivered);
                """);
            c.ExecuteNonQuery();
            SchemaSql.Execute(db, tx, """
                INSERT OR IGNORE INTO owner_revision(kind,id,part,revision)
                    SELECT 'mvp_state',cfg_id,'state',0 FROM mvp_state
                """);
            SchemaSql.Execute(db, tx, """
                INSERT OR IGNORE INTO owner_revision(kind,id,part,revision)
                    SELECT 'mvp_cooldown',cfg_id,'state',0 FROM mvp_line_cooldown
                """);
            // Counter revisions are seeded only for players that have a row in role_lifecycle.
            SchemaSql.Execute(db, tx, """
                INSERT OR IGNORE INTO owner_revision(kind,id,part,revision)
                    SELECT 'role',player_id,'mvp_counter',0 FROM mvp_player
                    WHERE player_id IN (SELECT role_id FROM role_lifecycle)
                """);
            // Obligations and settlements use their text source_key as the revision id, unlike the
            // integer ids above.
            SchemaSql.Execute(db, tx, """
                INSERT OR IGNORE INTO owner_revision(kind,id,part,revision)
                    SELECT 'mvp_obligation',source_key,'state',0 FROM mvp_award_obligation
                """);
            SchemaSql.Execute(db, tx, """
                INSERT OR IGNORE INTO owner_revision(kind,id,part,revision)
                    SELECT 'mvp_settlement',source_key,'state',0 FROM mvp_settlement
                """);
            return 1;
        }
    }
}
