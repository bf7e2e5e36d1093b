/*
 * Reads obligation tables and guild-market state from an economy snapshot, and computes a hash
 * that describes every stored data format the reader depends on. ReadObligations runs each reader
 * in a fixed sequence. It reads festival rewards first, then the optional obligation tables, then
 * guild challenge clears. It ends by handing the same connection and snapshot to the
 * SqliteService-based readers. Pending grants become entries or resources, and rows that cannot be
 * resolved at read time are recorded as issues. FormatManifestHash builds a sorted set of
 * protobuf, enum and JSON shape lines once per process and hashes them.
 */
using System.Collections.Concurrent;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using MessagePack;
using Microsoft.Data.Sqlite;
using LansaNix.Server.Accounts;
using LansaNix.Server.Game;

namespace LansaNix.Server.Economy;

public static partial class EconomySnapshotReader
{
    private sealed partial class State
    {
        internal void ReadObligations()
        {
            // The table is read only if it exists and has all five required columns; otherwise it
            // is skipped without an issue.
            if (Has("festival_reward")
                && new[] { "cycle", "role_id", "source", "award", "claimed" }.All(Columns("festival_reward").ContainsKey))
            {
                // The grants column is optional; when present it is selected as column 5, which
                // the unclaimed branch below reads.
                var frozen = Columns("festival_reward").ContainsKey("grants");
                // Ordering by the full key gives a stable row order, so the row numbers in the
                // Guard labels are reproducible.
                using var command = Command("SELECT cycle,role_id,source,award,claimed" + (frozen ? ",grants" : "") + " FROM festival_reward ORDER BY cycle,role_id,source");
                using var rows = command.ExecuteReader();
                for (var row = 0; rows.Read(); row++) Guard("festival_reward/row/" + row, () =>
                {
                    // Cycle 7, role 42 and source 3 give the key "festival_reward/7/42/3".
                    var key = $"festival_reward/{SqlLong(rows, 0)}/{SqlLong(rows, 1)}/{SqlLong(rows, 2)}";
                    // The row is counted under festival_reward with a size of zero, whereas guild
                    // clears below pass their blob length and true.
                    Measure("festival_reward", 0, false);
                    // The claimed value 0 means unclaimed and 1 means claimed, which yields
                    // nothing. Any other value is recorded as corruption.
                    if (SqlLong(rows, 4) == 0)
                    {
                        // Frozen grants, when stored, resolve the reward for the row's role.
                        // Without them only the AwardId is known, so a recovery debt is raised
                        // instead.
                        if (frozen && !rows.IsDBNull(5)) ReadFrozenGrants(SqlBlob(rows, 5), SqlLong(rows, 1), key);
                        else Issue(EconomyIssueKind.RecoveryDebt, key, $"Unclaimed earned AwardId {SqlLong(rows, 3)}; random contents cannot be resolved at read time.");
                    }
                    else if (SqlLong(rows, 4) != 1) Issue(EconomyIssueKind.Corruption, key, "Invalid claim status.");
                });
            }
            // Each obligation table is read only when present; the event readers receive null as
            // their argument.
            if (Has("mvp_award_obligation")) Guard("mvp_award_obligation", () => ReadEventMvp(null));
            if (Has("timed_battle_obligation")) Guard("timed_battle_obligation", () => ReadEventTimedBattle(null));
            if (Has("casual_battle_obligation")) Guard("casual_battle_obligation", ReadCasualBattle);
            if (Has("guild_challenge_clear") && new[] { "id", "pending", "state" }.All(Columns("guild_challenge_clear").ContainsKey))
            {
                using var command = Command("SELECT id,pending,state FROM guild_challenge_clear ORDER BY id");
                using var rows = command.ExecuteReader();
                for (var row = 0; rows.Read(); row++) Guard("guild_challenge_clear/row/" + row, () =>
                {
                    // The row key uses the text id, and the JSON Id below must equal it exactly.
                    var key = "guild_challenge_clear/" + SqlText(rows, 0);
                    // Column 2 holds the clear's JSON state as a blob; its length is what Measure
                    // records.
                    var bytes = SqlBlob(rows, 2);
                    Measure("guild_challenge_clear", bytes.Length, true);
                    Guard(key, () =>
                    {
                        using var document = Json(bytes);
                        var root = document.RootElement;
                        Fields(root, "Id Guild Cycle Season PlayBook OpenDay Challenge Difficulty Stage StageTimeMs PassTimeMs NewRecord Personal Delivered AuctionPublished AuctionEntries");
                        if (String(root, "Id", "") != SqlText(rows, 0)) throw new FormatException("Guild clear identity mismatch.");
                        var pending = SqlLong(rows, 1);
                        // The pending marker must be exactly 0 or 1; any other value throws and
                        // fails this clear.
                        if (pending != 0 && pending != 1) throw new FormatException("Invalid guild challenge pending status.");
                        // Delivered lists role ids. When it is absent the set is empty, so every
                        // personal entry counts as undelivered.
                        var delivered = Try(root, "Delivered", out var deliveredElement) ? Elements(deliveredElement).Select(x => x.GetInt64()).ToHashSet() : [];
                        if (Try(root, "Personal", out var personalElement))
                        {
                            foreach (var personal in Properties(personalElement))
                            {
                                // Personal is keyed by role id; a name that is not an integer
                                // makes Parse throw for the whole clear.
                                var role = long.Parse(personal.Name, CultureInfo.InvariantCulture);
                                // Roles that already received their goods contribute nothing.
                                if (delivered.Contains(role)) continue;
                                // A pending marker of 0 alongside undelivered goods is flagged,
                                // but the goods are still recorded below.
                                if (pending == 0) Issue(EconomyIssueKind.Corruption, key + "/" + role, "Undelivered personal clear has terminal pending marker.");
                                // Grant indexes restart for each role, so clear "c1" for role 42
                                // yields keys "guild_challenge_clear/c1/42/0", ".../1" and so on.
                                var index = 0;
                                foreach (var grant in Elements(personal.Value))
                                {
                                    Fields(grant, "Entry Count Bind");
                                    // Each undelivered grant is held in the Pending compartment
                                    // for its role, with a fingerprint built from its Bind value.
                                    Entry(Long(grant, "Entry", 0), Long(grant, "Count", 0), Role(role, key), EconomyCompartment.Pending,
                                        key + "/" + role + "/" + index++, GrantFingerprint(Long(grant, "Bind", 0), 0));
                                }
                            }
                        }
                        // A pending clear raises one debt for the whole clear, whether or not any
                        // personal grants remained.
                        if (pending == 1) Issue(EconomyIssueKind.RecoveryDebt, key, "Earned guild challenge clear has undelivered goods or auction publication.");
                    });
                });
            }
            // The service wraps the same open connection and snapshot; the three readers then run
            // in this order.
            var sqlite = new SqliteService(_connection!, _snapshot);
            ReadFestival(sqlite);
            ReadActivityEves(sqlite);
            ReadState(sqlite);
        }

        /// <summary>
        /// Computed on first access and reused afterwards.
        /// </summary>
        internal static string FormatManifestHash => FormatManifest.Value;

        /// <summary>
        /// Maps role-data names to the protobuf message that stores them; ordinal comparison keeps
        /// keys case-sensitive.
        /// </summary>
        private static readonly Dictionary<string, MessageDescriptor> ProtoDescriptors = new(StringComparer.Ordinal)
        {
            ["settings"] = global::Romsg.DBSettingInfo.Descriptor,
            ["skill_plans"] = global::Romsg.DBSkillData.Descriptor,
            ["tasks"] = global::Romsg.DBTaskInfo.Descriptor,
            ["guides"] = global::Romsg.DBGuideInfo.Descriptor,
            ["emoji_play"] = global::Romsg.DBEmojiPlayInfo.Descriptor,
            ["achievements"] = global::Romsg.DBRoleAchievementInfo.Descriptor,
            ["adventure_group"] = global::Romsg.DBAdventureGroupRelationData.Descriptor,
            ["library"] = global::Romsg.DBLibraryInfo.Descriptor,
            ["card_plans"] = global::Romsg.DBStorageHoleInfo.Descriptor,
            ["trade_info"] = global::Romsg.DBUserTradeInfo.Descriptor,
            ["stalls_info"] = global::Romsg.DBStallsInfo.Descriptor,
            ["auction"] = global::Romsg.DBAuction.Descriptor,
            ["guild_info"] = global::Romsg.DBRoleGuildInfo.Descriptor,
            ["tower"] = global::Romsg.DBClimTower.Descriptor,
            ["lifejob"] = global::Romsg.DBLifeJobInfo.Descriptor,
            ["life_restrict"] = global::Romsg.DBRestrictInfo.Descriptor,
            ["season_talent"] = global::Romsg.DBSeasonTalent.Descriptor,
            ["season_page"] = global::Romsg.DBSeasonPage.Descriptor,
            ["season_refine"] = global::Romsg.DBSeasonRefine.Descriptor,
            ["equip_plans"] = global::Romsg.DBEquipInfo.Descriptor,
            ["auto_decompose"] = global::Romsg.AutoDecomposeSetting.Descriptor,
            ["bag_state"] = global::Romsg.DBItemsInfo.Descriptor,
            ["stat_plans"] = global::Romsg.BaseAttrInfo.Descriptor,
            ["pets"] = global::Romsg.DBPetInfo.Descriptor,
            ["wardrobe"] = global::Romsg.DBWardRobeInfo.Descriptor,
            ["totems"] = global::Romsg.DBTotemInfo.Descriptor,
            ["genre"] = global::Romsg.DBGenre.Descriptor,
            ["career_special"] = global::Romsg.DBCareerSpecial.Descriptor,
            ["paragon"] = global::Romsg.DBParagonLevel.Descriptor,
            ["title"] = global::Romsg.DBTitleInfo.Descriptor,
            ["heroic_spirit"] = global::Romsg.DBOdinStatue.Descriptor,
            ["area_concur"] = global::Romsg.DBAreaConcurInfo.Descriptor,
            ["growth_class"] = global::Romsg.DBGrowthClassInfo.Descriptor,
            ["first_heart"] = global::Romsg.DBFirstHeartTaskActivityData.Descriptor,
            ["personal"] = global::Romsg.DBPersonalInfo.Descriptor,
            ["personal_upvote"] = global::Romsg.PersonalUpvoteList.Descriptor,
            ["popularity"] = global::Romsg.DBPopularityStar.Descriptor,
            ["social_outfit"] = global::Romsg.DBSocialOutfit.Descriptor,
            ["emoji_info"] = global::Romsg.DBEmojiInfo.Descriptor,
            ["new_activities"] = global::Romsg.DBNewActivityInfo.Descriptor,
            ["training"] = global::Romsg.DBTrainingGroundInfo.Descriptor,
        };

        /// <summary>
        /// Lazy with its default thread-safety mode runs ComputeFormatManifest at most once, even
        /// under concurrent first access.
        /// </summary>
        private static readonly Lazy<string> FormatManifest = new(ComputeFormatManifest);

        /// <summary>
        /// Every field number, name, type, enum value and JSON name or converter becomes one line.
        /// A change to any of them changes the final hash.
        /// </summary>
        private static string ComputeFormatManifest()
        {
            // The ordinal SortedSet removes duplicate lines and fixes their order regardless of
            // traversal order.
            var entries = new SortedSet<string>(StringComparer.Ordinal);
            var seenTypes = new HashSet<Type>();
            var seenMessages = new HashSet<string>(StringComparer.Ordinal);
            void Message(MessageDescriptor descriptor)
            {
                // Already-visited messages are skipped, which stops recursion on self-referencing
                // or shared message types.
                if (!seenMessages.Add(descriptor.FullName)) return;
                foreach (var field in descriptor.Fields.InFieldNumberOrder())
                {
                    // An example line is "proto:pkg.Msg:3:name:String:False:False:False".
                    entries.Add($"proto:{descriptor.FullName}:{field.FieldNumber}:{field.Name}:{field.FieldType}:{field.IsRepeated}:{field.IsMap}:{field.IsRequired}");
                    if (field.FieldType == FieldType.Message) Message(field.MessageType);
                    // Enum values are recorded by number and name, so renumbering or renaming a
                    // value changes the hash.
                    if (field.FieldType == FieldType.Enum) foreach (var value in field.EnumType.Values) entries.Add($"enum:{field.EnumType.FullName}:{value.Number}:{value.Name}");
                }
            }
            void TypeShape(Type type)
            {
                // Visited types are skipped to prevent infinite recursion through cyclic
                // properties.
                if (!seenTypes.Add(type)) return;
                // Arrays contribute only their element type's shape.
                if (type.IsArray) { TypeShape(type.GetElementType()!); return; }
                // For a generic such as List<Foo>, Foo is walked. List itself then stops at the
                // assembly check below.
                if (type.IsGenericType) foreach (var arg in type.GetGenericArguments()) TypeShape(arg);
                // Each enum name is paired with its numeric value, formatted with "D".
                if (type.IsEnum) { foreach (var name in Enum.GetNames(type)) entries.Add($"enum:{type.FullName}:{name}:{Enum.Format(type, Enum.Parse(type, name), "D")}"); return; }
                // Properties are listed only for this assembly's types; framework types contribute
                // only through their generic arguments.
                if (type.Assembly != typeof(EconomySnapshotReader).Assembly) return;
                foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance).OrderBy(x => x.Name, StringComparer.Ordinal))
                {
                    // Indexers and properties that JSON always ignores are left out because they
                    // never appear in stored JSON.
                    if (property.GetIndexParameters().Length != 0 || property.GetCustomAttribute<JsonIgnoreAttribute>()?.Condition == JsonIgnoreCondition.Always) continue;
                    // The recorded name is the JSON override if present; the converter segment is
                    // empty when no converter attribute exists.
                    entries.Add($"json:{type.FullName}:{property.GetCustomAttribute<JsonPropertyNameAttribute>()?.Name ?? property.Name}:{property.PropertyType.FullName}:{property.GetCustomAttribute<JsonConverterAttribute>()?.ConverterType?.FullName}");
                    TypeShape(property.PropertyType);
                }
                // Public fields count only when marked JsonInclude, matching what System.Text.Json
                // serializes.
                foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(x => x.IsDefined(typeof(JsonIncludeAttribute))))
                {
                    entries.Add($"field:{type.FullName}:{field.Name}:{field.FieldType.FullName}");
                    TypeShape(field.FieldType);
                }
            }

            foreach (var pair in ProtoDescriptors.OrderBy(x => x.Key, StringComparer.Ordinal))
            {
                entries.Add("role-proto:" + pair.Key + ":" + pair.Value.FullName);
                Message(pair.Value);
            }
            foreach (var pair in JsonRoleTypes.OrderBy(x => x.Key, StringComparer.Ordinal))
            {
                entries.Add("role-json:" + pair.Key + ":" + pair.Value);
                // Names in JsonRoleTypes are resolved under LansaNix.Server.Game. An unresolvable
                // name adds a "missing:" line, so the hash still reflects it.
                var type = typeof(EconomySnapshotReader).Assembly.GetType("LansaNix.Server.Game." + pair.Value);
                if (type is null) entries.Add("missing:" + pair.Value); else TypeShape(type);
            }
            // These fixed lines cover the remaining stored formats that are not reached through
            // the two role maps.
            entries.Add("role-string-set:task_followup:System.String");
            entries.Add("dungeon_reward_obligation:LansaNix.Server.Accounts.DungeonRewardObligation");
            TypeShape(typeof(DungeonRewardObligation));
            entries.Add("casual_battle_obligation:LansaNix.Server.Game.CasualBattleService+Payout");
            TypeShape(typeof(CasualBattleService.Payout));
            Message(global::Romsg.DBMountsInfo.Descriptor); Message(global::Romsg.DBLotteryData.Descriptor); Message(global::Romsg.DBDailyActivityInfo.Descriptor);
            entries.Add("activity_eve_global:romsg.DBSeasonEveInfo"); Message(global::Romsg.DBSeasonEveInfo.Descriptor);
            entries.Add("festival_round:LansaNix.Server.Game.FestivalService.Round"); TypeShape(typeof(FestivalService.Round));
            entries.Add("server_state/season_history:LansaNix.Server.Game.SeasonService.Season"); TypeShape(typeof(SeasonService.Season));
            // Rank rewards store plain settlement stamps, so only a descriptive line is recorded.
            entries.Add("server_state/rank_rewards:board id -> yyyyMMddHH settlement");
            entries.Add("server_state/multi_dungeon_server:romsg.DBMultiDungeonServerInfo"); Message(global::Romsg.DBMultiDungeonServerInfo.Descriptor);
            // Lines are joined with newlines before hashing, so the hash depends on the sorted
            // line set.
            return Hash(string.Join("\n", entries));
        }

        /// <summary>
        /// Stall stock still on sale stays owned by its guild in the GuildMarket compartment. Stock
        /// in recovery stalls is moved to a recovery owner and raises a debt.
        /// </summary>
        private void DecodeGuildMarket(string key, JsonElement state)
        {
            Fields(state, "NextId RecentAvgPrice RecentPrices PriceHistory Stalls RecoveryStalls Trades LastListedMs");
            // Without a Stalls array the method returns early, so RecoveryStalls is not read
            // either.
            if (!Try(state, "Stalls", out var stalls)) return;
            var index = 0;
            foreach (var stall in Elements(stalls))
            {
                Fields(stall, "Id GuildId UnitPrice TotalCount RemainCount CreatedMs AvailableMs ExpiresMs");
                // StallId falls back to the position index when needed; the index advances for
                // every stall.
                var id = StallId(stall, index++);
                var stallKey = key + "/" + id;
                var guild = Long(stall, "GuildId", 0);
                var total = Long(stall, "TotalCount", 0); var remain = Long(stall, "RemainCount", 0);
                // The rules are a positive guild, no negative stock, and no more remaining than
                // was listed. Total 10 with remain 4 passes; remain 11 throws.
                if (guild <= 0 || remain < 0 || total < remain) throw new FormatException("Invalid guild market remaining material.");
                // Only unsold stock is counted; an emptied stall adds nothing.
                if (remain > 0) Resource(EconomyAssetKind.GuildResource, 3, remain, Guild(guild, stallKey), EconomyCompartment.GuildMarket, stallKey);
            }
            // Recovery stalls are numbered from 0 independently of the active stalls.
            index = 0;
            if (Try(state, "RecoveryStalls", out var recovery)) foreach (var stall in Elements(recovery))
            {
                    Fields(stall, "Id GuildId UnitPrice TotalCount RemainCount CreatedMs AvailableMs ExpiresMs");
                    var guild = Long(stall, "GuildId", 0); var remain = Long(stall, "RemainCount", 0);
                    var id = StallId(stall, index++);
                    // Recovery stalls have no TotalCount check; only the guild and non-negative
                    // stock are enforced.
                    if (guild <= 0 || remain < 0) throw new FormatException("Invalid recovery guild stall.");
                    if (remain > 0)
                    {
                        // Recovery keys use a fixed market prefix instead of the row key, and an
                        // Id that is missing or empty becomes the stall's position among them.
                        var stallKey = "guild_market/1/recovery/" + id;
                        Resource(EconomyAssetKind.GuildResource, 3, remain, new EconomyOwner(EconomyOwnerKind.Recovery, "guild:" + Id(guild)), EconomyCompartment.Recovery, stallKey);
                        // Each recovery stall with stock raises its own debt under the same key as
                        // its resource.
                        Issue(EconomyIssueKind.RecoveryDebt, stallKey, "Orphaned guild-market stock needs return or retirement.");
                    }
                }
        }

#pragma warning disable CA1822
        /// <summary>
        /// Forwards to DecodeWarsWorld with the key as the second argument and false as the third.
        /// The analyzer rule CA1822 (mark members as static) is suppressed around this instance
        /// method.
        /// </summary>
        private void DecodeWarsWorldState(string key, JsonElement value) => DecodeWarsWorld(value, key, false);
#pragma warning restore CA1822
    }
}
