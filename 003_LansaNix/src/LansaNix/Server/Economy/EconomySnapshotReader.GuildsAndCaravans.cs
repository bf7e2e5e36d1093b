/*
 * Validates persisted server rows and turns their balances into resource and issue records:
 * state_store entries, live and disbanded guilds, pending caravan awards, and any id/data table
 * through a caller-supplied decoder. Each row is measured and then checked inside Guard under a
 * key made of a table prefix and the row id. ReadGuilds fills _guilds with every guild id, and
 * ReadGuildRecoveries compares against that set, so guilds must be read first. Guild and recovery
 * rows share one field list and one mapping of five treasury fields to asset ids 1 through 5. They
 * differ only in compartment and in the debt issue raised for recoveries.
 */
using System.Globalization;
using System.Data;
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Data.Sqlite;
using LansaNix.Server.Game;
namespace LansaNix.Server.Economy;
/// <summary>Read-only inventory of production SQLite rows and known resource fields.</summary>
public static partial class EconomySnapshotReader
{
    private sealed partial class State
    {
        /// <summary>
        /// Checks each state_store value against a format chosen by its key and records no
        /// resources. Any key not matched by a case is kept but reported as UnknownSchema.
        /// </summary>
        private void ReadState(SqliteConnection connection)
        {
            using SqliteCommand command = connection.CreateCommand();
            command.CommandText = "SELECT key,value FROM state_store";
            using SqliteDataReader row = command.ExecuteReader();
            while (row.Read())
            {
                string stateKey = row.GetString(0), value = row.GetString(1);
                string key = "server_state/" + stateKey;
                Guard(key, () =>
                {
                    switch (stateKey)
                    {
                        case "season_start":
                            // Only an exact yyyy-MM-dd date passes; a time part or a one-digit
                            // month makes the parse fail.
                            if (!DateTime.TryParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out _)) throw new FormatException("Invalid season start date.");
                            break;
                        case "season_id" or "playbook" or "instance_sequence":
                            // NumberStyles.None rejects signs, spaces and separators, so "-3", "
                            // 5" and "1,000" fail, and the counter check also rejects "0".
                            if (!long.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out var counter) || counter <= 0) throw new FormatException("Invalid positive server state counter.");
                            break;
                        case "season_history":
                            using (JsonDocument season = Json(value))
                                foreach (var item in Properties(season.RootElement))
                                {
                                    if (!long.TryParse(item.Name, NumberStyles.None, CultureInfo.InvariantCulture, out long id) || id <= 0) throw new FormatException("Invalid season history key.");
                                    Fields(item.Value, "Id PlayBook Start End");
                                    if (Long(item.Value, "Id", 0) != id || Long(item.Value, "PlayBook", 0) <= 0) throw new FormatException("Season history identity mismatch.");
                                    // The parsed Start and End values are discarded; GetDateTime
                                    // is called only so that a malformed timestamp throws.
                                    _ = Prop(item.Value, "Start").GetDateTime();
                                    _ = Prop(item.Value, "End").GetDateTime();
                                }
                            break;
                        case "multi_dungeon_server":
                            // The value is base64-encoded protobuf, decoded and checked against
                            // the message descriptor; a bad base64 string throws from
                            // FromBase64String.
                            ValidateProto(Convert.FromBase64String(value), Romsg.DBMultiDungeonServerInfo.Descriptor, 0);
                            return;
                        case "flying_dragon":
                            ValidateProto(Convert.FromBase64String(value), Romsg.DBFlyingDragonProduceInfo.Descriptor, 0);
                            return;
                        case "rank_rewards":
                            using (JsonDocument known = Json(value))
                                foreach (var item in Properties(known.RootElement))
                                    if (!long.TryParse(item.Name, NumberStyles.None, CultureInfo.InvariantCulture, out _) || item.Value.GetString() is not { Length: 10 } stamp || !DateTime.TryParseExact(stamp, "yyyyMMddHH", CultureInfo.InvariantCulture, DateTimeStyles.None, out _)) throw new FormatException("Invalid rank reward settlement.");
                            break;
                        default:
                            Issue(EconomyIssueKind.UnknownSchema, key, "Unclassified server_state key.");
                            break;
                    }
                });
            }
        }
        /// <summary>
        /// Reads every guild row, checks its JSON identity and records each positive treasury field
        /// as a GuildResource owned by the guild.
        /// </summary>
        private void ReadGuilds(SqliteConnection connection)
        {
            using SqliteCommand command = Command("SELECT id,state FROM guild");
            using SqliteDataReader r = command.ExecuteReader();
            while (r.Read())
            {
                // The id goes into _guilds before Guard runs, so a guild whose JSON later fails
                // still counts as live for the recovery check.
                long id = SqlLong(r, 0); _guilds.Add(id);
                string key = "guild/" + id;
                byte[] bytes = SqlBlob(r, 1);
                Measure("guild", bytes.Length, true);
                Guard(key, () =>
                {
                    using JsonDocument document = Json(bytes);
                    var j = document.RootElement;
                    Fields(j, "Id Name Announce Notice CreateTime Status HelperDeadlineMs FoundingItem FoundingCount Level Background Icon AutoAccept AutoCreateHelper JoinLevelLimit Money Contribute Materials Reputation AuctionMaterials LastChangeNameTime LastChangeNoticeTime LastRecruitMs HistoryNames Members Applications HelperApplies Rights Buildings BuildingEndTimes CurActivity LastWeekActivity ActivityWeek LeagueElites LeagueEliteVersion UnlockedHeadIcons ShopCommodityBuys ShopCommodityWeek NextBroadEmailMs BroadEmailCount BroadEmailDay ImpeachOwner ImpeachEndMs ImpeachNeed ImpeachResponders NextImpeachMs MergeInvites PendingMergeGuildId MergeAbsorbs MergeAtSec MergeMemberIds MergeCooldownSec WartimeItems WartimeStocked WartimeSlots WartimePrepay");
                    if (Long(j, "Id", 0) != id) throw new FormatException("Guild identity mismatch.");
                    EconomyOwner owner = new(EconomyOwnerKind.Guild, Id(id));
                    // Money, Contribute, Materials, Reputation and AuctionMaterials map to asset
                    // ids 1 to 5; a missing field reads as 0.
                    foreach ((string field, long asset) in new[] { ("Money", 1L), ("Contribute", 2L), ("Materials", 3L), ("Reputation", 4L), ("AuctionMaterials", 5L) })
                    {
                        // Negative amounts reject the row, and zero amounts produce no record, so
                        // {"Money":0,"Materials":40} yields one record for asset 3 with amount 40.
                        long amount = Long(j, field, 0); if (amount < 0) throw new FormatException("Negative guild resource " + field);
                        if (amount > 0)
                        {
                            Resource(EconomyAssetKind.GuildResource, asset, amount, owner, EconomyCompartment.GuildTreasury, key + "/" + field, "");
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Reads snapshots of disbanded guilds, which use the same field list as live guilds, and
        /// places their balances in the Recovery compartment instead of GuildTreasury.
        /// </summary>
        private void ReadGuildRecoveries(SqliteConnection connection)
        {
            using SqliteCommand command = Command("SELECT guild_id,state,created_ms FROM guild_recovery");
            using SqliteDataReader r = command.ExecuteReader();
            while (r.Read())
            {
                long id = SqlLong(r, 0);
                string key = "guild-recovery/" + id;
                byte[] bytes = SqlBlob(r, 1);
                Measure("guild_recovery", bytes.Length, true);
                Guard(key, () =>
                {
                    // Recovery rows must be read after ReadGuilds has filled _guilds, or a live
                    // guild would pass this check. The row is rejected when the id is not
                    // positive, the guild still exists, the id repeats, or created_ms is not positive.
                    if (id <= 0 || _guilds.Contains(id) || !_recoveredGuilds.Add(id) || SqlLong(r, 2) <= 0) throw new FormatException("Invalid or live guild recovery identity.");
                    using JsonDocument document = Json(bytes);
                    var j = document.RootElement;
                    Fields(j, "Id Name Announce Notice CreateTime Status HelperDeadlineMs FoundingItem FoundingCount Level Background Icon AutoAccept AutoCreateHelper JoinLevelLimit Money Contribute Materials Reputation AuctionMaterials LastChangeNameTime LastChangeNoticeTime LastRecruitMs HistoryNames Members Applications HelperApplies Rights Buildings BuildingEndTimes CurActivity LastWeekActivity ActivityWeek LeagueElites LeagueEliteVersion UnlockedHeadIcons ShopCommodityBuys ShopCommodityWeek NextBroadEmailMs BroadEmailCount BroadEmailDay ImpeachOwner ImpeachEndMs ImpeachNeed ImpeachResponders NextImpeachMs MergeInvites PendingMergeGuildId MergeAbsorbs MergeAtSec MergeMemberIds MergeCooldownSec WartimeItems WartimeStocked WartimeSlots WartimePrepay");
                    // After the row checks above, the JSON Id must still match guild_id, just as
                    // it must for live guilds.
                    if (Long(j, "Id", 0) != id) throw new FormatException("Guild recovery snapshot identity mismatch.");
                    EconomyOwner recovery = new(EconomyOwnerKind.Guild, Id(id));
                    foreach ((string field, long asset) in new[] { ("Money", 1L), ("Contribute", 2L), ("Materials", 3L), ("Reputation", 4L), ("AuctionMaterials", 5L) })
                    {
                        long amount = Long(j, field, 0); if (amount < 0) throw new FormatException("Negative recovered guild resource " + field);
                        if (amount > 0)
                        {
                            Resource(EconomyAssetKind.GuildResource, asset, amount, recovery, EconomyCompartment.Recovery, key + "/" + field, "");
                        }
                    }
                    // This issue is raised for every recovery row that passes validation, even
                    // when all five balances are zero and no resource was recorded.
                    Issue(EconomyIssueKind.RecoveryDebt, key, "Disbanded guild retains assets pending an explicit settlement policy.");
                });
            }
        }
        /// <summary>
        /// Reads each role's caravan state and records its pending award grants; a state without
        /// PendingAwards records nothing.
        /// </summary>
        private void ReadCaravans(SqliteConnection connection)
        {
            using SqliteCommand command = Command("SELECT role_id,state FROM guild_caravan_member");
            using SqliteDataReader r = command.ExecuteReader();
            while (r.Read())
            {
                long role = SqlLong(r, 0);
                string key = "caravan/" + role;
                byte[] bytes = SqlBlob(r, 1);
                Measure("guild_caravan_member", bytes.Length, true);
                // Grants with entry 104 become guild asset 1 for the award's GuildId, but only
                // while GuildBooked is false, and each such grant also raises a debt issue. Other
                // entries go to the role through Entry. A missing Grants list rejects the row.
                // Keys fall back to the award's position: role 5, first award with no SourceKey,
                // third grant gives "caravan/5/0/2". Because pendingIndex advances for every
                // award, the fallback is the list position even when earlier awards had SourceKey
                // values.
                Guard(key, () => { using JsonDocument document = Json(bytes); var j = document.RootElement; Fields(j, "Revision GuildId Day CurRound RefreshTimes HelpOtherCount ReqHelpOtherCount IsAwardGot LastRefreshTime Skus PendingAwards"); if (!Try(j, "PendingAwards", out var pending)) return; int pendingIndex = 0; foreach (var award in Elements(pending)) { Fields(award, "GuildId GuildBooked Grants SourceKey"); string source = String(award, "SourceKey", ""); string sourceKey = key + "/" + (source.Length == 0 ? pendingIndex.ToString(CultureInfo.InvariantCulture) : source); pendingIndex++; bool booked = Bool(award, "GuildBooked", false); long guild = Long(award, "GuildId", 0); if (!Try(award, "Grants", out var set)) throw new JsonException("Pending caravan grant list is missing."); int index = 0; foreach (var grant in Elements(set)) { Fields(grant, "Entry Count BindType ExpireTimeStamp"); long entry = Long(grant, "Entry", 0), count = Long(grant, "Count", 0); string grantKey = sourceKey + "/" + (index++); if (entry == 104) { if (!booked) { Resource(EconomyAssetKind.GuildResource, 1L, count, Guild(guild, grantKey), EconomyCompartment.CaravanPending, grantKey, ""); Issue(EconomyIssueKind.RecoveryDebt, grantKey, $"Guild {guild} has unbooked earned funds {count}."); } } else Entry(entry, count, Role(role, grantKey), EconomyCompartment.CaravanPending, grantKey, GrantFingerprint(Long(grant, "BindType", 0), Long(grant, "ExpireTimeStamp", 0)), "", ""); } } });
            }
        }
        /// <summary>
        /// Shared reader for tables with an id column named by field and a data blob; decode runs
        /// once per row whose JSON root is an object, and any other root kind throws before decode
        /// is called.
        /// </summary>
        private void ReadRepeated(SqliteConnection connection, string table, string field, Action<string, JsonElement> decode)
        {
            using SqliteCommand command = connection.CreateCommand();
            command.CommandText = $"SELECT {field},data FROM {table}";
            using SqliteDataReader r = command.ExecuteReader();
            while (r.Read())
            {
                // The key uses the id column's invariant string form, so table "mail" with id 12
                // gives "mail/12".
                string key = table + "/" + Convert.ToString(r[0], CultureInfo.InvariantCulture);
                byte[] bytes = SqlBlob(r, 1);
                Measure(table, bytes.Length, true);
                Guard(key, () => { using JsonDocument d = Json(bytes); if (d.RootElement.ValueKind != JsonValueKind.Object) throw new JsonException("Expected JSON object."); decode(key, d.RootElement); });
            }
        }
    }

    /// <summary>
    /// Exception type carrying only a message; no other state is added to the base Exception.
    /// </summary>
    private sealed class UnknownPersistedFieldException : Exception
    {
        public UnknownPersistedFieldException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Groups the sets that delimit an escrow check: role ids, market pairs, auction source keys,
    /// guild ids, caravan and auction role sets, and a flag for the guild market.
    /// </summary>
    internal sealed record EscrowScope(IReadOnlySet<long> Roles, IReadOnlySet<(string, string)> Markets, IReadOnlySet<string> AuctionSources, IReadOnlySet<long> Guilds, bool GuildMarket, IReadOnlySet<long> CaravanRoles, IReadOnlySet<long> AuctionPrebuyRoles, IReadOnlySet<long> AuctionBonusRoles);

    internal sealed partial record EscrowObservedHoldings(Dictionary<(EconomyAsset, EconomyLocation), EconomyHolding> Holdings, IReadOnlyDictionary<EconomyLocation, long> InventoryBinds);
}
