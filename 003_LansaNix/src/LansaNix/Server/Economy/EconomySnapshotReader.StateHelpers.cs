/*
 * Reads an economy snapshot out of SQLite through one shared State object. Rows are fetched with
 * commands bound to the snapshot transaction, and their JSON payloads are decoded inside Guard,
 * which turns expected decode failures into recorded issues instead of stopping the read. Decoders
 * pass item, grant, currency and resource amounts through Item, Entry, Currency or Resource, and
 * these validate against the catalog before Hold appends to Holdings. Role and guild ids become
 * owners through Role and Guild, using the role and guild sets held by the State. Metrics tally
 * rows, blob rows and bytes per repository.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Economy;

public static partial class EconomySnapshotReader
{
    private sealed partial class State
    {
        /// <summary>
        /// Returns without reading or recording anything when the table or either column is absent
        /// from the schema. Otherwise it reads rows in key order, so decode calls come in a stable
        /// sequence. Each row is decoded under its own Guard, keyed "table/row/N" with N counting
        /// rows read from zero, so one bad row becomes one issue and the scan goes on.
        /// </summary>
        private void ScanJsonEvidence(string table, string keyColumn, string blobColumn, Action<string, JsonElement> decode, IReadOnlySet<long>? scope = null)
        {
            if (!Has(table) || !new[] { keyColumn, blobColumn }.All(Columns(table).ContainsKey)) return;
            // ScopeFilter and ScopeIds get the same scope, so the $scope parameter is added
            // exactly when the WHERE clause refers to it.
            using var command = ScopeIds(Command($"SELECT \"{keyColumn}\",\"{blobColumn}\" FROM \"{table}\"" + ScopeFilter(scope, $"\"{keyColumn}\"") + $" ORDER BY \"{keyColumn}\""), scope);
            using var r = command.ExecuteReader();
            var row = 0;
            while (r.Read())
                Guard($"{table}/row/{row++}", () =>
                {
                    // A NULL or non-blob value throws InvalidCastException, which Guard records as
                    // Corruption for this row.
                    var data = SqlBlob(r, 1);
                    // The document is disposed when the callback returns, so decode must not keep
                    // the JsonElement after it.
                    using var document = Json(data);
                    // A key value that converts to null is passed on as an empty string.
                    decode(Convert.ToString(r.GetValue(0), CultureInfo.InvariantCulture) ?? "", document.RootElement);
                });
        }
        public State(SqliteConnection db, SqliteTransaction? tx, EconomyCatalog catalog, HashSet<string> tables)
        { (_connection, _snapshot, _catalog, _tables) = (db, tx, catalog, tables); }
        internal HashSet<string> Tables => _tables!;
        internal List<EconomyHolding> Holdings { get; } = new();
        internal List<EconomyIssue> Issues { get; } = new();
        /// <summary>
        /// Keyed by repository name with ordinal comparison; each tuple holds the row count, the
        /// count of rows measured as blobs, and the total bytes.
        /// </summary>
        internal Dictionary<string, (long Rows, long Blobs, long Bytes)> Metrics { get; } = new(StringComparer.Ordinal);
        internal void Issue(EconomyIssueKind kind, string key, string detail) => Issues.Add(new(kind, key, detail));
        /// <summary>
        /// The whole read runs under one Guard, so an exception on any item stops the remaining
        /// items and records a single issue under "dungeon/pending".
        /// </summary>
        internal void ReadDungeonPending()
        {
            if (!Has("dungeon_reward_obligation")) return;
            Guard("dungeon/pending", () =>
            {
                foreach (var item in EconomyDungeonPending.Read(_connection!, _snapshot, null))
                {
                    var key = item.Location.Key;
                    // The frozen asset must exist in the catalog and compare equal to the
                    // catalog's asset; otherwise it is reported as Coverage and skipped.
                    if (!_catalog.TryAsset(item.Asset.Id, out var schema) || schema != item.Asset)
                    { Issue(EconomyIssueKind.Coverage, key, "Frozen dungeon denomination is not catalogued."); continue; }
                    // A non-numeric or out-of-range owner id throws FormatException or
                    // OverflowException, which Guard catches.
                    var role = long.Parse(item.Location.Owner.Id, CultureInfo.InvariantCulture);
                    Hold(item.Asset, Role(role, key), EconomyCompartment.Pending, key, item.Quantity, item.Fingerprint);
                }
            });
        }
        /// <summary>
        /// Counts one row per call. For example, an entry of (2, 1, 100) followed by Measure(repo,
        /// 50, true) becomes (3, 2, 150). An overflowing byte total throws OverflowException.
        /// </summary>
        private void Measure(string repo, long bytes, bool blob = false)
        {
            var old = Metrics.GetValueOrDefault(repo);
            Metrics[repo] = (old.Rows + 1, old.Blobs + (blob ? 1 : 0), checked(old.Bytes + bytes));
        }
        /// <summary>
        /// Adds bytes without counting another row or blob.
        /// </summary>
        private void PayloadBytes(string repo, long bytes)
        {
            var old = Metrics.GetValueOrDefault(repo);
            Metrics[repo] = (old.Rows, old.Blobs, checked(old.Bytes + bytes));
        }
        private SqliteCommand Command(string sql)
        {
            var c = _connection!.CreateCommand();
            // Every command joins the snapshot transaction, which may be null, so all reads share
            // one view of the database.
            c.Transaction = _snapshot;
            c.CommandText = sql;
            return c;
        }

        internal IReadOnlySet<long>? RoleScope { get; init; }
        internal IReadOnlySet<long>? GuildScope { get; init; }
        /// <summary>
        /// An empty scope set still counts as scoped.
        /// </summary>
        internal bool Scoped => RoleScope is not null || GuildScope is not null;

        /// <summary>
        /// For the column "\"role_id\"" this yields " WHERE "role_id" IN (SELECT value FROM
        /// json_each($scope))". An empty scope serializes to "[]" and matches no rows.
        /// </summary>
        private static string ScopeFilter(IReadOnlySet<long>? scope, string column) =>
            scope is null ? "" : $" WHERE {column} IN (SELECT value FROM json_each($scope))";

        private static SqliteCommand ScopeIds(SqliteCommand command, IReadOnlySet<long>? scope)
        {
            // Ids are serialized as an ascending JSON array, so the scope {7, 3} becomes "[3,7]".
            if (scope is not null) command.Parameters.AddWithValue(
                "$scope", JsonSerializer.Serialize(scope.Order()));
            return command;
        }

        /// <summary>
        /// Only a value boxed as a long passes. NULL, REAL and TEXT values throw
        /// InvalidCastException, which Guard records as Corruption.
        /// </summary>
        private static long SqlLong(SqliteDataReader row, int index) =>
            row.GetValue(index) is long v ? v :
            throw new InvalidCastException("Expected persisted INTEGER column.");
        private static string SqlText(SqliteDataReader row, int index) =>
            row.GetValue(index) as string ??
            throw new InvalidCastException("Expected persisted TEXT column.");
        private static byte[] SqlBlob(SqliteDataReader row, int index) =>
            row.GetValue(index) as byte[] ??
            throw new InvalidCastException("Expected persisted BLOB column.");
        private bool Has(string table) => _tables!.Contains(table);
        private static string Id(long value) => value.ToString(CultureInfo.InvariantCulture);
        /// <summary>
        /// A known role that is not deleted maps to a Role owner with its plain id. A known role
        /// that is soft-deleted, or whose deletion state is unknown, maps to a Recovery owner
        /// "role:&lt;id&gt;". A RecoveryDebt issue is raised only for soft-deleted roles, and only
        /// once per role because _deletionRecoveryNoted.Add returns false on repeats. A role with
        /// no row raises an issue on every call and returns a Recovery owner with the bare id, for
        /// example "42" rather than "role:42".
        /// </summary>
        private EconomyOwner Role(long role, string key)
        {
            if (_roles.Contains(role))
            {
                if (_deletedRoles.Contains(role) || _unknownRoleDeletion.Contains(role))
                {
                    if (_deletedRoles.Contains(role) && _deletionRecoveryNoted.Add(role))
                        Issue(EconomyIssueKind.RecoveryDebt, $"role/{Id(role)}/deleted_time", "Soft-deleted role retains assets; recovery ownership requires policy.");
                    return new(EconomyOwnerKind.Recovery, $"role:{Id(role)}");
                }
                return new(EconomyOwnerKind.Role, Id(role));
            }
            Issue(EconomyIssueKind.RecoveryDebt, key, $"Role {role} has persisted assets but no role row.");
            return new(EconomyOwnerKind.Recovery, Id(role));
        }
        /// <summary>
        /// Guilds that are known or recovered keep Guild ownership. Any other guild raises an issue
        /// on every call and maps to a Recovery owner "guild:&lt;id&gt;".
        /// </summary>
        private EconomyOwner Guild(long guild, string key)
        {
            if (_guilds.Contains(guild) || _recoveredGuilds.Contains(guild)) return new(EconomyOwnerKind.Guild, Id(guild));
            Issue(EconomyIssueKind.RecoveryDebt, key, $"Guild {guild} has persisted assets but no guild row.");
            return new(EconomyOwnerKind.Recovery, $"guild:{Id(guild)}");
        }
        private void Hold(EconomyAsset asset, EconomyOwner owner, EconomyCompartment part, string key, long quantity, string fingerprint = "", string epoch = "", string instance = "")
        {
            // A zero or negative quantity is recorded as Corruption and no holding is added.
            if (quantity <= 0) { Issue(EconomyIssueKind.Corruption, key, "Held quantity must be positive."); return; }
            // The epoch is kept only for EventResource assets; for every other kind it is cleared
            // to an empty string, whatever the caller passed.
            Holdings.Add(new(asset with { Epoch = asset.Kind == EconomyAssetKind.EventResource ? epoch : "" }, new(owner, part, key, instance), quantity, fingerprint));
        }
        /// <summary>
        /// Checks run in order: the count must be positive, entries 100 and 101 are refused as EXP
        /// grants under RecoveryDebt, and the entry must be catalogued. Each failure records one
        /// issue and adds nothing.
        /// </summary>
        private void Entry(long entry, long count, EconomyOwner owner, EconomyCompartment part, string key, string fingerprint = "", string epoch = "", string instance = "")
        {
            if (count <= 0) { Issue(EconomyIssueKind.Corruption, key, "Concrete grant/stack quantity must be positive."); return; }
            if (entry is 100 or 101) { Issue(EconomyIssueKind.RecoveryDebt, key, "EXP grant is an entitlement, not an item balance."); return; }
            if (!_catalog.TryAsset(entry, out var asset)) { Issue(EconomyIssueKind.Coverage, key, $"ItemConfig entry {entry} is not catalogued."); return; }
            // The fingerprint is kept only for Item assets, so other kinds with the same owner and
            // key carry no instance content.
            Hold(asset, owner, part, key, count, asset.Kind == EconomyAssetKind.Item ? fingerprint : "", epoch, instance);
        }
        /// <summary>
        /// A zero balance passes every check but records no holding. Here entries 100 and 101 count
        /// as Corruption, not RecoveryDebt as in Entry, and catalogued assets of any kind other
        /// than Currency are reported as Coverage.
        /// </summary>
        private void Currency(long entry, long count, EconomyOwner owner, EconomyCompartment part, string key, string epoch = "")
        {
            if (count < 0) { Issue(EconomyIssueKind.Corruption, key, "Negative currency balance."); return; }
            if (entry is 100 or 101) { Issue(EconomyIssueKind.Corruption, key, "EXP pseudo-entry is not a spendable currency purse."); return; }
            if (!_catalog.TryAsset(entry, out var asset) || asset.Kind != EconomyAssetKind.Currency) { Issue(EconomyIssueKind.Coverage, key, $"Currency {entry} is not catalogued as currency."); return; }
            if (count > 0) Hold(asset, owner, part, key, count, epoch: epoch);
        }
        /// <summary>
        /// The epoch goes into the asset and into Hold, but Hold still clears it unless the kind is
        /// EventResource.
        /// </summary>
        private void Resource(EconomyAssetKind kind, long id, long count, EconomyOwner owner, EconomyCompartment part, string key, string epoch = "") => Hold(new(kind, id, epoch), owner, part, key, count, epoch: epoch);
        /// <summary>
        /// UnknownPersistedFieldException is caught first and becomes UnknownSchema. The listed
        /// exception types become Corruption, with the type name prefixed to the message. Any other
        /// exception propagates and ends the caller's read.
        /// </summary>
        private void Guard(string key, Action decode)
        {
            try { decode(); }
            catch (UnknownPersistedFieldException x) { Issue(EconomyIssueKind.UnknownSchema, key, x.Message); }
            catch (Exception x) when (x is JsonException or FormatException or InvalidDataException or OverflowException or InvalidOperationException or ArgumentException or SqliteException or IndexOutOfRangeException or InvalidCastException)
            { Issue(EconomyIssueKind.Corruption, key, $"{x.GetType().Name}: {x.Message}"); }
        }
        private static JsonDocument Json(byte[] data) => CheckedJson(JsonDocument.Parse(data));
        private static JsonDocument Json(string data) => CheckedJson(JsonDocument.Parse(data));
        /// <summary>
        /// If validation throws, the document is disposed before the exception is rethrown, so its
        /// pooled buffers are returned.
        /// </summary>
        private static JsonDocument CheckedJson(JsonDocument document)
        {
            try { CheckDuplicates(document.RootElement); return document; }
            catch { document.Dispose(); throw; }
        }
        /// <summary>
        /// JsonDocument.Parse accepts repeated property names, so every object at every depth is
        /// checked by ordinal name. The root is depth 0, and a value more than 64 levels below it
        /// throws.
        /// </summary>
        private static void CheckDuplicates(JsonElement value, int depth = 0)
        {
            if (depth > 64) throw new JsonException("Persisted JSON nesting exceeds decoder bound.");
            if (value.ValueKind == JsonValueKind.Object)
            {
                var names = new HashSet<string>(StringComparer.Ordinal);
                foreach (var p in value.EnumerateObject())
                {
                    if (!names.Add(p.Name)) throw new JsonException("Duplicate persisted JSON field " + p.Name);
                    CheckDuplicates(p.Value, depth + 1);
                }
            }
            else if (value.ValueKind == JsonValueKind.Array)
                foreach (var e in value.EnumerateArray()) CheckDuplicates(e, depth + 1);
        }
        private static JsonElement Prop(JsonElement value, string name) => value.GetProperty(name);
        /// <summary>
        /// Unlike TryGetProperty, which throws on non-objects, this returns false for arrays,
        /// scalars and the default element.
        /// </summary>
        private static bool Try(JsonElement value, string name, out JsonElement result)
        {
            result = default;
            return value.ValueKind == JsonValueKind.Object && value.TryGetProperty(name, out result);
        }
        /// <summary>
        /// A missing property gives the fallback. A present value that is not an integer, such as
        /// "5" or 1.5, throws from GetInt64 and is caught by Guard.
        /// </summary>
        private static long Long(JsonElement value, string name, long fallback = 0) => Try(value, name, out var e) ? e.GetInt64() : fallback;
        /// <summary>
        /// A JSON null gives the fallback; a non-string value throws from GetString.
        /// </summary>
        private static string String(JsonElement value, string name, string fallback = "") => Try(value, name, out var e) ? e.GetString() ?? fallback : fallback;
        /// <summary>A market stall's Id; one that is missing, or empty as a re-save writes it, becomes its position in its list.</summary>
        private static string StallId(JsonElement stall, int position) => String(stall, "Id") is { Length: > 0 } id ? id : Id(position);
        private static bool Bool(JsonElement value, string name, bool fallback = false) => Try(value, name, out var e) ? e.GetBoolean() : fallback;
        private static IEnumerable<JsonProperty> Properties(JsonElement value) => value.ValueKind == JsonValueKind.Object ? value.EnumerateObject() : throw new JsonException("Expected JSON object.");
        private static IEnumerable<JsonElement> Elements(JsonElement value) => value.ValueKind == JsonValueKind.Array ? value.EnumerateArray() : throw new JsonException("Expected JSON array.");
        /// <summary>
        /// The allowed names are separated by single spaces. A repeated name throws JsonException,
        /// recorded as Corruption, and a name outside the list throws
        /// UnknownPersistedFieldException, recorded as UnknownSchema. No listed field is required
        /// to be present.
        /// </summary>
        private static void Fields(JsonElement value, string allowed)
        {
            if (value.ValueKind != JsonValueKind.Object) throw new JsonException("Expected JSON object.");
            var allow = allowed.Split(' ').ToHashSet(StringComparer.Ordinal);
            var seen = new HashSet<string>(StringComparer.Ordinal);
            foreach (var p in value.EnumerateObject())
            {
                if (!seen.Add(p.Name)) throw new JsonException("Duplicate persisted JSON field " + p.Name);
                if (!allow.Contains(p.Name)) throw new UnknownPersistedFieldException("Unclassified JSON field " + p.Name);
            }
        }
        /// <summary>Identity/content of the whole sortable object: attrs, string attrs,
        /// enchantments, bind mode and every bind/expiry alias.  Unknown root keys are
        /// rejected separately.</summary>
        private static string Fingerprint(JsonElement item) =>
            EconomySnapshotReader.Hash(
                $"Attrs={OptionalObject(item, "Attrs")}|StringAttrs={OptionalObject(item, "StringAttrs")}|Enchantments={OptionalObject(item, "Enchantments")}|BindType={Long(item, "BindType")}|BindExpire={Long(item, "BindExpire", Long(item, "ExpireTimeStamp"))}|IsLocked={(Bool(item, "IsLocked") ? 1 : 0)}");
        /// <summary>
        /// Builds the same string shape as Fingerprint, using empty objects and IsLocked=0. A grant
        /// therefore matches an unlocked instance with the same binding whose Attrs, StringAttrs
        /// and Enchantments are absent, null or empty.
        /// </summary>
        private static string GrantFingerprint(long bindType, long bindExpire = 0)
        {
            if (bindType < 0 || bindExpire < 0) throw new FormatException("Invalid grant binding or expiry.");
            return EconomySnapshotReader.Hash(
                $"Attrs={{}}|StringAttrs={{}}|Enchantments={{}}|BindType={bindType}|BindExpire={bindExpire}|IsLocked=0");
        }
        /// <summary>
        /// Absent and null both give "{}", the same text as an empty object.
        /// </summary>
        private static string OptionalObject(JsonElement item, string name) => Try(item, name, out var e) && e.ValueKind != JsonValueKind.Null ? Canon(e) : "{}";
        /// <summary>
        /// Object keys are sorted ordinally and re-serialized, while arrays keep their order and
        /// scalars keep their raw text. So {"b":1,"a":[2, 3]} becomes {"a":[2,3],"b":1}, but 1 and
        /// 1.0 stay distinct.
        /// </summary>
        private static string Canon(JsonElement e) => e.ValueKind switch
        {
            JsonValueKind.Object => "{" + string.Join(",", e.EnumerateObject().OrderBy(p => p.Name, StringComparer.Ordinal).Select(p => JsonSerializer.Serialize(p.Name) + ":" + Canon(p.Value))) + "}",
            JsonValueKind.Array => "[" + string.Join(",", e.EnumerateArray().Select(Canon)) + "]",
            _ => e.GetRawText()
        };
        /// <summary>
        /// Fields runs first, so an unknown field is reported as UnknownSchema before any value is
        /// read. A missing or non-positive Entry, a missing Stack, or BindExpire and
        /// ExpireTimeStamp that are both present with different values throws and is caught by the
        /// caller's Guard. The Guid becomes the instance id only when it is positive.
        /// </summary>
        private void Item(JsonElement item, EconomyOwner owner, EconomyCompartment part, string key, string epoch = "")
        {
            Fields(item, "Guid Entry Stack Pack Sort Grid IsLocked Attrs StringAttrs BindType BindExpire ExpireTimeStamp Enchantments");
            var entry = Long(item, "Entry"); var stack = Long(item, "Stack");
            if (entry <= 0) throw new JsonException("Item entry is absent or invalid.");
            // Stack is required by persisted routed instances; an entry with an absent
            // Stack must not become a real one-quantity candidate.
            if (!Try(item, "Stack", out _) || Try(item, "BindExpire", out _) && Try(item, "ExpireTimeStamp", out _) && Long(item, "BindExpire") != Long(item, "ExpireTimeStamp"))
                throw new JsonException("Missing item stack or conflicting expiry aliases.");
            if (!_catalog!.TryAsset(entry, out var asset) || asset.Kind != EconomyAssetKind.Item)
            { Issue(EconomyIssueKind.Coverage, key, "Item instance entry is not catalogued as item."); return; }
            Entry(entry, stack, owner, part, key, Fingerprint(item), epoch, Long(item, "Guid") > 0 ? Long(item, "Guid").ToString(CultureInfo.InvariantCulture) : "");
        }
        /// <summary>
        /// Missing tables are skipped without an issue; only the columns of tables that exist are
        /// checked.
        /// </summary>
        internal void CheckSchema()
        {
            CheckAllColumns();
            if (Has("role"))
            {
                var cols = Columns("role");
                foreach (var required in new[] { "id", "deleted_time", "currency", "mailbox", "territory_wars" })
                    if (!cols.ContainsKey(required)) Issue(EconomyIssueKind.Coverage, $"schema/role.{required}", "Required role column is missing.");
                foreach (var col in cols)
                    if (col.Value.Contains("BLOB", StringComparison.OrdinalIgnoreCase) && !RoleBlobs.ContainsKey(col.Key))
                        Issue(EconomyIssueKind.UnknownSchema, $"schema/role.{col.Key}", "Unclassified role BLOB column.");
                foreach (var expected in RoleBlobs.Keys) if (!cols.ContainsKey(expected)) Issue(EconomyIssueKind.Coverage, $"schema/role.{expected}", "Expected role BLOB column is missing.");
            }
            foreach (var table in new Dictionary<string, string[]>(StringComparer.Ordinal)
                     {
                         ["item"] = new[] { "guid", "role_id", "entry", "stack", "pack", "sort", "grid", "attrs", "enchantments", "str_attrs", "bind_type", "bind_expire", "is_locked" },
                         ["market_record"] = new[] { "kind", "id", "data" },
                         ["auction_item"] = new[] { "id", "source_key", "state" },
                         ["auction_prebuy"] = new[] { "id", "role_id", "quantity", "unit_price", "currency", "processed", "paused" },
                         ["auction_bonus"] = new[] { "role_id", "group_key", "amount", "claimed", "guild_id" },
                         ["guild"] = new[] { "id", "state" }, ["guild_market"] = new[] { "id", "state" }, ["guild_caravan_member"] = new[] { "role_id", "state" },
                         ["territory_wars"] = new[] { "id", "state" }, ["territory_wars_seasons"] = new[] { "epoch", "state" }, ["territory_escort"] = new[] { "id", "state" }
                     })
                if (Has(table.Key))
                {
                    var cols = Columns(table.Key);
                    foreach (var col in table.Value) if (!cols.ContainsKey(col)) Issue(EconomyIssueKind.Coverage, $"schema/{table.Key}.{col}", "Required column is missing.");
                }
        }
        private Dictionary<string, string> Columns(string table)
        {
            using var c = Command($"PRAGMA table_info(\"{table}\")"); using var r = c.ExecuteReader(); var result = new Dictionary<string, string>(StringComparer.Ordinal);
            while (r.Read()) result.Add(r.GetString(1), r.GetString(2));
            return result;
        }
        internal Dictionary<EconomyLocation, long> InventoryBinds { get; } = new();

        /// <summary>
        /// Throws InvalidDataException instead of recording an issue, so inside Guard a bad value
        /// becomes one Corruption issue for the whole guarded unit. The asset's own Epoch is passed
        /// on, and Hold keeps it only for EventResource assets.
        /// </summary>
        private void ScopedHold(EconomyAsset asset, EconomyOwner owner, EconomyCompartment compartment,
            string key, long quantity, string fingerprint = "", string instance = "")
        {
            if (quantity <= 0 || asset.Id <= 0) throw new InvalidDataException("Invalid E03 held quantity or asset.");
            Hold(asset, owner, compartment, key, quantity, fingerprint, asset.Epoch, instance);
        }
    }
}
