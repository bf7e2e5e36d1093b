/*
 * Turns a SQLite economy snapshot into ledger records: role purses and blobs, unpaid event grants,
 * guild purses and territory realm state each become Currency, Entry or Resource calls or Issue
 * reports, keyed by paths such as "role/7/mounts". ReadEventParticipants reads only the roles and
 * entities it is given, while ReadRoles walks the role table within RoleScope. Both send each role
 * BLOB column through DecodeRoleBlob, which picks a decoder from the column's RoleBlobs format.
 * Each pass records roles and guilds in shared sets (_roles, _guilds, _deletedRoles,
 * _unknownRoleDeletion) and adds to Holdings and Metrics. Per-row and per-field work runs inside
 * Guard under its key.
 */
using System.Buffers;
using System.Buffers.Binary;
using System.Buffers.Text;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using Microsoft.Data.Sqlite;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Game;

namespace LansaNix.Server.Economy;

public static partial class EconomySnapshotReader
{
    private sealed partial class State
    {
        /// <summary>
        /// Reads in this order: all guild ids if any guild entity exists, then each distinct role's
        /// holdings, blobs and obligations, then guild purses, then territory state. The MVP-entity
        /// and timed-battle checks look at the whole entity list, so a single such entity triggers
        /// those reads for every role in roleParts.
        /// </summary>
        internal void ReadEventParticipants(IReadOnlyList<RoleRevisionKey> roleParts, IReadOnlyList<OwnerRevisionKey> entities)
        {
            // Guild entities make every guild id be collected up front, so later purse and
            // territory reads can attribute funds to guilds.
            if (entities.Any(static entity => entity.Kind == "guild"))
            {
                using var command = Command("SELECT id FROM guild");
                using var reader = command.ExecuteReader();
                while (reader.Read()) _guilds.Add(reader.GetInt64(0));
            }
            foreach (var byRole in roleParts.GroupBy(static part => part.RoleId))
            {
                var role = byRole.Key;
                _roles.Add(role);
                using var command = Command("SELECT deleted_time FROM role WHERE id=$role");
                command.Parameters.AddWithValue("$role", role);
                // Throws when the role row is missing, the deletion time is NULL or not an
                // integer, or it is anything but 0, so only a live role can be a beneficiary.
                if (command.ExecuteScalar() is not long deleted || deleted != 0)
                    throw new InvalidDataException("Missing/deleted event beneficiary " + role);
                Holdings.AddRange(EconomyRoleAssetRead.Read(_connection, _snapshot, role).Values);
                // The column name is the part, or the text after the last '/' of a path-like
                // part, e.g. "role/7/mounts" gives "mounts". Only names listed in RoleBlobs
                // survive the filter.
                foreach (var column in byRole.Select(static part => part.Part.Substring(
                    part.Part.LastIndexOf('/') + 1)).Distinct().Where(RoleBlobs.ContainsKey))
                {
                    // The column name comes from the RoleBlobs key filter above.
                    using var command2 = Command("SELECT " + column + " FROM role WHERE id=$role");
                    command2.Parameters.AddWithValue("$role", role);
                    // A NULL or zero-length blob is skipped, so DecodeRoleBlob never sees an empty
                    // array here.
                    if (command2.ExecuteScalar() is byte[] bytes && bytes.Length > 0)
                        Guard($"role/{role}/{column}", () => DecodeRoleBlob(column, bytes, role, $"role/{role}/{column}"));
                }
                if (byRole.Any(static part => part.Part == RevisionStore.FestivalReward)) ReadEventFestival(role);
                if (byRole.Any(static part => part.Part == RevisionStore.MvpCounter)
                    || entities.Any(static entity => entity.Kind is "mvp_obligation" or "mvp_settlement"))
                    ReadEventMvp(role);
                if (entities.Any(static entity => entity.Kind == "timed_battle_obligation")) ReadEventTimedBattle(role);
            }
            // Purses are read once per distinct guild entity.
            foreach (long guild in entities.Where(static entity => entity.Kind == "guild")
                .Select(static entity => long.Parse(entity.Id, CultureInfo.InvariantCulture)).Distinct())
            {
                using var command = Command("SELECT state FROM guild WHERE id=$guild");
                command.Parameters.AddWithValue("$guild", guild);
                if (command.ExecuteScalar() is not byte[] bytes) throw new InvalidDataException("Missing event guild " + guild);
                using var document = Json(bytes);
                // Each purse field maps to a fixed resource id. For example, Money = 500 in guild
                // 9 gives Resource(GuildResource, 1, 500, ...) keyed "guild/9/Money". A zero field
                // gives no record, and a negative one throws.
                foreach (var (name, id) in new[] { ("Money", 1L), ("Contribute", 2L), ("Materials", 3L),
                    ("Reputation", 4L), ("AuctionMaterials", 5L) })
                {
                    long value = Long(document.RootElement, name);
                    if (value < 0) throw new InvalidDataException("Negative guild event purse.");
                    if (value != 0) Resource(EconomyAssetKind.GuildResource, id, value, Guild(guild, "guild/" + guild),
                        EconomyCompartment.Currency, $"guild/{guild}/{name}");
                }
            }
            if (entities.Any(static entity => entity.Kind == "territory_season" || entity is { Kind: "realm", Id: nameof(RealmStateKind.TerritoryWars) }))
            {
                // The live realm row is decoded with the flag false, and every archived season is
                // then decoded with the flag true, in SQL epoch order and keyed
                // "territory_wars_seasons/<epoch>".
                ReadEventRealm("territory_wars", (key, root) => DecodeWarsWorld(root, key, false));
                using var command = Command("SELECT epoch,state FROM territory_wars_seasons ORDER BY epoch");
                using var reader = command.ExecuteReader();
                while (reader.Read())
                {
                    string epoch = reader.GetString(0);
                    using var document = Json((byte[])reader.GetValue(1));
                    DecodeWarsWorld(document.RootElement, "territory_wars_seasons/" + epoch, true);
                }
            }
            if (entities.Any(static entity => entity is { Kind: "realm", Id: nameof(RealmStateKind.TerritoryEscort) })) ReadEventRealm("territory_escort", DecodeEscort);
        }

        /// <summary>
        /// Quietly does nothing when row id 1 is missing or its state is not a blob. Otherwise it
        /// decodes the row under the key "&lt;table&gt;/1".
        /// </summary>
        private void ReadEventRealm(string table, Action<string, JsonElement> decode)
        {
            using var command = Command("SELECT state FROM " + table + " WHERE id=1");
            if (command.ExecuteScalar() is not byte[] bytes) return;
            using var document = Json(bytes);
            decode(table + "/1", document.RootElement);
        }

        private void ReadEventFestival(long role)
        {
            // Only unclaimed rows are read. A row with cycle 3, role 7 and source 2 gets the key
            // "festival_reward/3/7/2".
            using var command = Command("SELECT cycle,source,award,grants FROM festival_reward WHERE role_id=$role AND claimed=0");
            command.Parameters.AddWithValue("$role", role);
            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                string key = $"festival_reward/{reader.GetInt64(0)}/{role}/{reader.GetInt64(1)}";
                // A NULL grants column gives no pending entries, only a RecoveryDebt issue for
                // that row.
                if (reader.IsDBNull(3))
                    Issue(EconomyIssueKind.RecoveryDebt, key, "Legacy festival award has no frozen result.");
                else ReadFrozenGrants((byte[])reader.GetValue(3), role, key);
            }
        }

        /// <summary>
        /// A null role reads every obligation row; a value limits the read to that player_id.
        /// </summary>
        private void ReadEventMvp(long? role)
        {
            using var command = Command("SELECT source_key,player_id,awards,delivered FROM mvp_award_obligation"
                + (role is null ? "" : " WHERE player_id=$role"));
            if (role is long value) command.Parameters.AddWithValue("$role", value);
            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                string key = "mvp_award_obligation/" + reader.GetString(0);
                long state = reader.GetInt64(3);
                // The delivered marker must be 0 or 1, and any other value aborts the read. Only
                // rows with 0 add pending grants, charged to the row's own player_id.
                if (state is not (0 or 1)) throw new InvalidDataException("Invalid MVP delivery marker.");
                if (reader.GetInt64(3) == 0) ReadFrozenGrants((byte[])reader.GetValue(2), reader.GetInt64(1), key);
            }
        }

        /// <summary>
        /// Turns a frozen JSON grant array into Pending entries for the role. Items whose Entry is
        /// 100 or 101 give no entry, but the index still advances, so keys stay positional: items
        /// [101, 5001] give only "&lt;key&gt;/1".
        /// </summary>
        private void ReadFrozenGrants(byte[] bytes, long role, string key)
        {
            using var document = Json(bytes);
            int index = 0;
            foreach (var item in Elements(document.RootElement))
            {
                Fields(item, "Entry Count BindType ExpireTimeStamp");
                long entry = Long(item, "Entry");
                // The fingerprint is built from BindType and ExpireTimeStamp, so grants with the
                // same Entry but different binding or expiry stay separate.
                if (entry is not (100 or 101)) Entry(entry, Long(item, "Count"), Role(role, key),
                    EconomyCompartment.Pending, key + "/" + index, GrantFingerprint(Long(item, "BindType"),
                    Long(item, "ExpireTimeStamp")));
                index++;
            }
        }

        /// <summary>
        /// Checks each casual battle payout but emits no entries. An undelivered payout with
        /// non-empty Pools becomes a RecoveryDebt issue, because its contents cannot be fixed when
        /// read. The scan counter gives each row its own Guard key, so a bad row reports under
        /// "casual_battle_obligation/row/&lt;n&gt;" even before its source key is read.
        /// </summary>
        private void ReadCasualBattle()
        {
            using var command = Command("SELECT source_key,role_id,payout,delivered FROM casual_battle_obligation ORDER BY source_key");
            using var row = command.ExecuteReader();
            for (int scan = 0; row.Read(); scan++) Guard("casual_battle_obligation/row/" + scan, () =>
            {
                string key = "casual_battle_obligation/" + SqlText(row, 0);
                byte[] payout = SqlBlob(row, 2);
                Measure("casual_battle_obligation", payout.Length, true);
                long state = SqlLong(row, 3);
                if (state is not (0 or 1)) throw new InvalidDataException("Invalid Mock Battle delivery marker.");
                using var document = Json(payout);
                var root = document.RootElement;
                Fields(root, "MatchId RoleId BattleTime ResultId Won Outcome StartMmr MmrDelta Stats Pools");
                Fields(Prop(root, "Stats"), "PersonalScore Damage Kills Assists DamageTaken Healing");
                // The payout's embedded RoleId must equal the row's role_id column.
                if (Long(root, "RoleId") != SqlLong(row, 1)) throw new InvalidDataException("Mock Battle payout role mismatch.");
                if (state == 0 && Elements(Prop(root, "Pools")).Any())
                    Issue(EconomyIssueKind.RecoveryDebt, key, "Unpaid Mock Battle DropPools; random contents cannot be resolved at read time.");
            });
        }

        /// <summary>
        /// Mirrors ReadEventMvp for timed battles: a null role reads every row, the marker must be
        /// 0 or 1, and only undelivered rows give pending grants for the row's role_id.
        /// </summary>
        private void ReadEventTimedBattle(long? role)
        {
            using var command = Command("SELECT source_key,role_id,grants,delivered FROM timed_battle_obligation"
                + (role is null ? "" : " WHERE role_id=$role"));
            if (role is long value) command.Parameters.AddWithValue("$role", value);
            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                string key = "timed_battle_obligation/" + reader.GetString(0);
                long state = reader.GetInt64(3);
                if (state is not (0 or 1)) throw new InvalidDataException("Invalid timed battle delivery marker.");
                if (reader.GetInt64(3) == 0) ReadFrozenGrants((byte[])reader.GetValue(2), reader.GetInt64(1), key);
            }
        }

        /// <summary>
        /// pet_books only has to deserialize as nested int-keyed maps. Other names are resolved
        /// through JsonRoleTypes to a type in ShopService's assembly under the LansaNix.Server.Game
        /// namespace. A missing profile or type gives an UnknownSchema issue instead of throwing.
        /// </summary>
        private void ValidateRoleJson(string name, JsonElement root, string key)
        {
            if (name == "pet_books")
            {
                if (JsonSerializer.Deserialize<Dictionary<int, Dictionary<int, long>>>(root, StrictJson) is null)
                    throw new JsonException("Null pet book ledger.");
                return;
            }
            if (!JsonRoleTypes.TryGetValue(name, out string? typeName)) { Issue(EconomyIssueKind.UnknownSchema, key, "No strict role JSON profile."); return; }
            var type = typeof(ShopService).Assembly.GetType("LansaNix.Server.Game." + typeName);
            if (type is null) { Issue(EconomyIssueKind.UnknownSchema, key, "Persisted JSON type unavailable: " + typeName); return; }
            try
            {
                // A JsonException becomes UnknownPersistedFieldException only when
                // OnlyUnmappedMembers holds, and otherwise propagates unchanged.
                // NotSupportedException is always converted.
                if (JsonSerializer.Deserialize(root, type, StrictJson) is null) throw new JsonException("Null persisted JSON value.");
            }
            catch (JsonException ex) when (OnlyUnmappedMembers(root, type))
            {
                throw new UnknownPersistedFieldException(ex.Message);
            }
            catch (NotSupportedException ex)
            {
                throw new UnknownPersistedFieldException(ex.Message);
            }
            // mounts, lottery and daily carry base64 protobuf inside a JSON string field, so that
            // field is decoded and checked against its own descriptor as well.
            if (name == "mounts" && Try(root, "Info", out var info) && info.ValueKind == JsonValueKind.String)
                ValidateProto(info.GetBytesFromBase64(), Romsg.DBMountsInfo.Descriptor, 0);
            if (name == "lottery" && Try(root, "Data", out var data) && data.ValueKind == JsonValueKind.String)
                ValidateProto(data.GetBytesFromBase64(), Romsg.DBLotteryData.Descriptor, 0);
            if (name == "daily" && Try(root, "Rows", out var rows) && rows.ValueKind == JsonValueKind.String)
                ValidateProto(rows.GetBytesFromBase64(), Romsg.DBDailyActivityInfo.Descriptor, 0);
        }

        /// <summary>
        /// Returns with nothing recorded when there is no role table or no id column. Only columns
        /// that exist are selected, quoted, with id first so it is always ordinal 0.
        /// </summary>
        internal void ReadRoles()
        {
            if (!Has("role")) return;
            var cols = Columns("role");
            if (!cols.ContainsKey("id")) return;
            string selected = string.Join(",", new[] { "id", "deleted_time", "currency" }
                .Concat(RoleBlobs.Keys).Where(cols.ContainsKey).Select(static n => "\"" + n + "\""));
            using var c = ScopeIds(Command("SELECT " + selected + " FROM role" + ScopeFilter(RoleScope, "id") + " ORDER BY id"), RoleScope);
            using var r = c.ExecuteReader();
            string[] names = Enumerable.Range(0, r.FieldCount).Select(r.GetName).ToArray();
            for (long row = 0; r.Read(); row++) Guard("role/row/" + row.ToString(CultureInfo.InvariantCulture), () =>
            {
                long role = SqlLong(r, 0);
                if (role <= 0) throw new FormatException("Invalid role id.");
                _roles.Add(role);
                // Each role starts in _unknownRoleDeletion and leaves it only once deleted_time
                // parses as non-negative. A NULL or negative deletion time leaves it there.
                _unknownRoleDeletion.Add(role);
                Measure("role", 0, false);
                for (int i = 1; i < r.FieldCount; i++)
                {
                    string name = names[i], key = $"role/{role}/{name}";
                    if (name == "deleted_time")
                    {
                        if (r.IsDBNull(i)) Issue(EconomyIssueKind.Corruption, key, "Persisted deletion time is NULL.");
                        else Guard(key, () =>
                        {
                            long value = SqlLong(r, i); if (value < 0) throw new FormatException("Negative role deletion time.");
                            // A value above 0 marks the role deleted, 0 leaves it live, and in
                            // both cases the role is removed from the unknown set.
                            if (value > 0) _deletedRoles.Add(role); _unknownRoleDeletion.Remove(role);
                        });
                        continue;
                    }
                    // A NULL blob column is skipped silently; only a NULL currency column is
                    // reported as corruption.
                    if (r.IsDBNull(i))
                    {
                        if (name == "currency") Issue(EconomyIssueKind.Corruption, key, "Persisted currency purse is NULL.");
                        continue;
                    }
                    if (name == "currency") Guard(key, () =>
                    {
                        string value = SqlText(r, i);
                        PayloadBytes("role", Encoding.UTF8.GetByteCount(value));
                        ParseCurrency(value, role, key);
                    });
                    else Guard(key, () =>
                    {
                        var payload = SqlBlob(r, i);
                        if (payload.Length == 0) return;
                        // Only non-empty blobs add to the role metrics. The byte total is checked,
                        // so an overflow throws inside this field's Guard.
                        var old = Metrics.GetValueOrDefault("role");
                        Metrics["role"] = (old.Rows, old.Blobs + 1, checked(old.Bytes + payload.Length));
                        DecodeRoleBlob(name, payload, role, key);
                    });
                }
            });
        }

        /// <summary>
        /// Parses comma-separated "id:amount" pairs. Ids must be plain digits, positive and unique;
        /// amounts may be signed. For example, "1:500,2:-3" gives Currency(1, 500) and Currency(2,
        /// -3), while "1:5,1:6" or a trailing comma throws. Pairs before a bad one have already
        /// been recorded.
        /// </summary>
        private void ParseCurrency(string value, long role, string key)
        {
            if (value.Length == 0) return;
            var seen = new HashSet<long>();
            foreach (var segment in value.Split(','))
            {
                var pair = segment.Split(':');
                if (pair.Length != 2
                    || !long.TryParse(pair[0], NumberStyles.None, CultureInfo.InvariantCulture, out long id)
                    || !long.TryParse(pair[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out long amount)
                    || id <= 0 || !seen.Add(id)) throw new FormatException("Invalid or duplicate currency pair.");
                Currency(id, amount, Role(role, key), EconomyCompartment.Currency, key + "/" + id);
            }
        }

        /// <summary>
        /// Chooses a decoder from the column's RoleBlobs format. RawEpoch and Protobuf blobs are
        /// only checked, StringSet blobs can raise a debt issue, and the remaining formats are
        /// parsed as a JSON object.
        /// </summary>
        private void DecodeRoleBlob(string name, byte[] value, long role, string key)
        {
            if (!RoleBlobs.TryGetValue(name, out var format))
            {
                Issue(EconomyIssueKind.UnknownSchema, key, "Unclassified role BLOB.");
                return;
            }
            if (format == BlobFormat.RawEpoch)
            {
                // Strict UTF-8 throws on invalid bytes. The text must be two digit-only positive
                // numbers: "12:34" passes and "12:0" throws. Nothing is recorded.
                string epoch = new UTF8Encoding(false, true).GetString(value);
                string[] parts = epoch.Split(':');
                if (parts.Length != 2 || !long.TryParse(parts[0], NumberStyles.None, CultureInfo.InvariantCulture, out long first)
                    || !long.TryParse(parts[1], NumberStyles.None, CultureInfo.InvariantCulture, out long second)
                    || first <= 0 || second <= 0) throw new FormatException("Invalid raw totem refinement epoch.");
                return;
            }
            if (format == BlobFormat.Protobuf)
            {
                // A skill_plans blob starting with '{' holds JSON instead of protobuf, so it is
                // reported for coverage and not parsed.
                if (name=="skill_plans"&&value[0]==(byte)'{'){Issue(EconomyIssueKind.Coverage,key,"Legacy JSON skill plans require migration classification.");return;}
                if (!ProtoDescriptors.TryGetValue(name, out var descriptor))
                    Issue(EconomyIssueKind.UnknownSchema, key, "No pinned protobuf descriptor."); else ValidateProto(value, descriptor, 0);
                return;
            }
            // The document is parsed before the try, so a parse failure propagates with nothing to
            // dispose. The finally block disposes it on every later path.
            var document = Json(value);
            try{
            if (format == BlobFormat.StringSet)
            {
                if (document.RootElement.ValueKind != JsonValueKind.Array) throw new JsonException("Expected task follow-up source array.");
                var sources = new HashSet<string>(StringComparer.Ordinal);
                foreach (var item in document.RootElement.EnumerateArray())
                    if (item.ValueKind != JsonValueKind.String || string.IsNullOrWhiteSpace(item.GetString())
                        || !sources.Add(item.GetString()!)) throw new JsonException("Invalid task follow-up source ID.");
                // An array of unique, non-blank strings is expected. Any entry at all means a
                // committed award still has follow-up work, reported as a RecoveryDebt issue.
                if (sources.Count > 0) Issue(EconomyIssueKind.RecoveryDebt, key, "Committed award has required task follow-up pending.");
                return;
            }
            if (document.RootElement.ValueKind != JsonValueKind.Object) throw new JsonException("Expected JSON object.");
            // Every object format except Mailbox goes through strict type validation before the
            // format-specific reader runs.
            if (format != BlobFormat.Mailbox) ValidateRoleJson(name, document.RootElement, key);
            switch (format)
            {
                case BlobFormat.Mailbox: ReadMailbox(document.RootElement, role, key); break;
                case BlobFormat.TerritoryRole: ReadTerritoryRole(document.RootElement, role, key); break;
                case BlobFormat.Json:
                    if (name == "guild_challenge")
                        Fields(document.RootElement, "Granted");
                    if (name == "activity_runtime") ClassifyActivityRuntime(document.RootElement, key);
                    break;
            }
            }
            finally{document.Dispose();}
        }
    }
}
