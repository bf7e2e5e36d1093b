/*
 * Audits the auction and guild tables of one SQLite economy snapshot, and declares the static
 * schema tables the reader checks against: required table names, role blob formats, JSON type
 * names, strict JSON options and known column lists. ReadAuctions reads four passes in a fixed
 * order: lots, prebuys, bonuses, then run and source evidence. The lot pass fills
 * _auctionCurrency, and the bonus pass depends on it to link bonuses to lots. Each row runs in a
 * Guard labelled by its row position, with a nested Guard labelled by the entity key. Holdings are
 * restated through Hold and Currency, and problems are reported through Issue as Coverage,
 * Corruption or RecoveryDebt.
 */
using System.Diagnostics.CodeAnalysis;
using System.Buffers.Binary;
using System.Collections.Immutable;
using System.Globalization;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;
using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Economy;

/// <summary>Audits one immutable SQLite generation without replaying service behaviour.</summary>
public static partial class EconomySnapshotReader
{
    /// <summary>
    /// Twenty table names treated as required for an economy snapshot. They cover roles and items,
    /// the market, auctions, guilds, territory wars and escort, festival rewards, challenge clears
    /// and dungeon reward obligations.
    /// </summary>
    private static readonly string[] RequiredTables =
    {
        "role", "item",
        "market_record", "auction_item", "auction_prebuy",
        "auction_bonus", "auction_run", "auction_source",
        "guild", "guild_market", "guild_caravan_member",
        "guild_caravan_version", "guild_campfire", "guild_recovery",
        "territory_wars", "territory_wars_seasons", "territory_escort",
        "festival_reward", "guild_challenge_clear",
        "dungeon_reward_obligation"
    };
    /// <summary>
    /// Maps each role-table blob column to the format its bytes are stored in. Lookups use ordinal
    /// comparison, so a column name must match exactly, including case.
    /// </summary>
    private static readonly Dictionary<string, BlobFormat> RoleBlobs = new(StringComparer.Ordinal)
    {
        ["settings"] = BlobFormat.Protobuf,
        ["skill_plans"] = BlobFormat.Protobuf,
        ["tasks"] = BlobFormat.Protobuf,
        ["task_runtime"] = BlobFormat.Json,
        ["task_followup"] = BlobFormat.StringSet,
        ["guides"] = BlobFormat.Protobuf,
        ["emoji_play"] = BlobFormat.Protobuf,
        ["achievements"] = BlobFormat.Protobuf,
        ["achievement_runtime"] = BlobFormat.Json,
        ["adventure_group"] = BlobFormat.Protobuf,
        ["library"] = BlobFormat.Protobuf,
        ["card_plans"] = BlobFormat.Protobuf,
        ["shop"] = BlobFormat.Json,
        ["trade_info"] = BlobFormat.Protobuf,
        ["stalls_info"] = BlobFormat.Protobuf,
        ["mailbox"] = BlobFormat.Mailbox,
        ["auction"] = BlobFormat.Protobuf,
        ["guild_info"] = BlobFormat.Protobuf,
        ["guild_challenge"] = BlobFormat.Json,
        ["pet_books"] = BlobFormat.Json,
        ["daily"] = BlobFormat.Json,
        ["new_activities"] = BlobFormat.Protobuf,
        ["activity_runtime"] = BlobFormat.Json,
        ["timed_activity"] = BlobFormat.Json,
        ["timed_battle"] = BlobFormat.Json,
        ["training"] = BlobFormat.Protobuf,
        ["lottery"] = BlobFormat.Json,
        ["tower"] = BlobFormat.Protobuf,
        ["wild_afk"] = BlobFormat.Json,
        ["dungeons"] = BlobFormat.Json,
        ["territory_wars"] = BlobFormat.TerritoryRole,
        ["territory_escort"] = BlobFormat.Json,
        ["lifejob"] = BlobFormat.Protobuf,
        ["life_restrict"] = BlobFormat.Protobuf,
        ["life_runtime"] = BlobFormat.Json,
        ["season_talent"] = BlobFormat.Protobuf,
        ["season_page"] = BlobFormat.Protobuf,
        ["season_page_meta"] = BlobFormat.Json,
        ["season_refine"] = BlobFormat.Protobuf,
        ["equip_levels"] = BlobFormat.Json,
        ["equip_plans"] = BlobFormat.Protobuf,
        ["auto_decompose"] = BlobFormat.Protobuf,
        ["bag_state"] = BlobFormat.Protobuf,
        ["stat_plans"] = BlobFormat.Protobuf,
        ["world_state"] = BlobFormat.Json,
        ["emblems"] = BlobFormat.Json,
        ["pets"] = BlobFormat.Protobuf,
        ["mounts"] = BlobFormat.Json,
        ["wardrobe"] = BlobFormat.Protobuf,
        ["totems"] = BlobFormat.Protobuf,
        ["totem_refine_epoch"] = BlobFormat.RawEpoch,
        ["genre"] = BlobFormat.Protobuf,
        ["career_special"] = BlobFormat.Protobuf,
        ["heroic_spirit"] = BlobFormat.Protobuf,
        ["paragon"] = BlobFormat.Protobuf,
        ["title"] = BlobFormat.Protobuf,
        ["area_concur"] = BlobFormat.Protobuf,
        ["growth_class"] = BlobFormat.Protobuf,
        ["first_heart"] = BlobFormat.Protobuf,
        ["personal"] = BlobFormat.Protobuf,
        ["personal_upvote"] = BlobFormat.Protobuf,
        ["popularity"] = BlobFormat.Protobuf,
        ["social_outfit"] = BlobFormat.Protobuf,
        ["emoji_info"] = BlobFormat.Protobuf,
        ["gifts"] = BlobFormat.Json,
        ["barroom"] = BlobFormat.Json,
        ["gm_state"] = BlobFormat.Json,
        ["job_exp_catchup"] = BlobFormat.Json,
        ["offline_buffs"] = BlobFormat.Json,
    };

    /// <summary>
    /// Eleven human-readable descriptions of economy families whose movements this audit does not
    /// restate. The array is built once when the type is initialised and is exposed only as a
    /// read-only list.
    /// </summary>
    public static IReadOnlyList<string> UncoveredFamilies { get; } = new[]
    {
        "role/item identity, reset, migration and snapshot replacement",
        "character exchange, direct grants and GM",
        "monster drops, gathering, static pickup and world interaction",
        "shop, card, equipment, appraisal and enchant",
        "pet, mount, wardrobe, library, skill, talent, refine and life",
        "daily, task and activity families outside C/D13f",
        "source-owned financial mail in unconverted parent families",
        "dungeon parent auction clear journal",
        "guild treasury, membership and campfire outside converted commands",
        "guild caravan and guild challenge",
        "earned obligations outside C/D13f"
    };

    /// <summary>
    /// Maps role JSON columns to CLR type names. Nested types are written in Outer+Nested form, the
    /// separator that reflection uses in full type names. Keys use ordinal comparison, like
    /// RoleBlobs.
    /// </summary>
    private static readonly Dictionary<string, string> JsonRoleTypes = new(StringComparer.Ordinal)
    {
        ["task_runtime"] = "TaskRuntimeState",
        ["shop"] = "ShopService+ShopState",
        ["guild_challenge"] = "GuildChallengeService+PersonalState",
        ["daily"] = "DailyActivityService+DailyState",
        ["activity_runtime"] = "ActivityRuntimeState",
        ["timed_activity"] = "PronteraDefenseService+State",
        ["timed_battle"] = "TimedBattleService+State",
        ["lottery"] = "LotteryService+LotterySave",
        ["wild_afk"] = "WildAfkService+State",
        ["dungeons"] = "DungeonService+State",
        ["territory_wars"] = "TerritoryWarsService+RoleState",
        ["territory_escort"] = "TerritoryEscortService+RoleState",
        ["life_runtime"] = "LifeJobService+RuntimeState",
        ["season_page_meta"] = "SeasonPageService+PageMeta",
        ["equip_levels"] = "EquipLevels",
        ["world_state"] = "WorldRoleState",
        ["emblems"] = "EmblemService+EmblemState",
        ["mounts"] = "MountService+SavedState",
        ["achievement_runtime"] = "AchievementService+RuntimeState",
        ["gm_state"] = "GmCommands+RoleGmState",
        ["gifts"] = "ShopService+GiftState",
        ["barroom"] = "TavernService+RoleState",
        ["job_exp_catchup"] = "CharacterService+JobExpCatchUpState",
        ["offline_buffs"] = "BuffService+OfflineBuffState",
    };

    /// <summary>
    /// Deserialisation fails on any JSON property with no matching member, on trailing commas and
    /// on comments. A payload carrying an extra field is therefore rejected, not silently
    /// truncated.
    /// </summary>
    private static readonly JsonSerializerOptions StrictJson = new()
    {
        UnmappedMemberHandling = JsonUnmappedMemberHandling.Disallow,
        AllowTrailingCommas = false,
        ReadCommentHandling = JsonCommentHandling.Disallow
    };

    /// <summary>
    /// Built from StrictJson with the copy constructor, then relaxed in one respect only: unknown
    /// properties are skipped. Trailing commas and comments are still rejected.
    /// </summary>
    private static readonly JsonSerializerOptions UnmappedJson = new(StrictJson)
    {
        UnmappedMemberHandling = JsonUnmappedMemberHandling.Skip
    };

    /// <summary>
    /// Table name to its expected columns as one space-separated string. For example,
    /// "panel_setting" splits into key and value. The long entries are built by concatenation, so
    /// each joined fragment ends in a space to keep the last and first names apart.
    /// </summary>
    private static readonly Dictionary<string, string> KnownColumns = new(StringComparer.Ordinal)
    {
        ["account"] = "name password_hash salt created_utc",
        ["auth_token"] = "token kind account expires_utc",
        ["account_ban"] = "account reason banned_utc until_utc banned_by",
        ["admin_audit"] = "id utc admin action target detail",
        ["panel_news"] = "id title body tag published_utc author pinned",
        ["panel_role"] = "account role granted_by granted_utc",
        ["account_login"] = "id account utc source address",
        ["account_totp"] = "account secret enabled last_step recovery created_utc",
        ["feedback_triage"] = "report_id status assignee updated_utc updated_by",
        ["feedback_note"] = "id report_id utc author text",
        ["panel_setting"] = "key value",
        ["anticheat_refusal"] = "account role_id kind hour count last_utc last_detail",
        ["anticheat_exp"] = "role_id hour account base_exp job_exp",
        ["role_lifecycle"] = "role_id epoch deleted",
        ["owner_revision"] = "kind id part revision",
        ["owner_operation_receipt"] = "operation_id family result",
        ["economy_meta"] = "singleton realm_id next_sequence retained_floor compacted_seq compacted_full_seq",
        ["operation_receipt"] =
            "operation_id realm_id commit_seq actor_account actor_role command_kind request_fingerprint intent_hash intent_payload " +
            "source_key recorded_utc_ms effective_utc_ms outcome child_receipts before_revisions after_revisions leg_count",
        ["operation_source"] = "realm_id source_key operation_id",
        ["economy_entry"] =
            "entry_id commit_seq operation_id leg_no recorded_utc_ms effective_utc_ms owner_kind owner_id compartment_kind compartment_key " +
            "instance_key asset_kind asset_id asset_epoch delta reason_code leg_kind edge_no counterparty_owner_kind counterparty_owner_id " +
            "counterparty_compartment_kind counterparty_compartment_key counterparty_instance_key before_fingerprint after_fingerprint source_key",
        ["dungeon_reward_obligation"] = "source_key role_id room_id activated completed state",
        ["role"] =
            "id account area name sex career level hair create_time last_login_time scene_entry pos_x pos_y pos_z face settings job_level " +
            "exp job_exp stats bonus_points currency starter_kit skills skill_bar paragon_level paragon_exp skill_plans tasks task_runtime " +
            "task_followup guides emoji_play achievements achievement_runtime adventure_group library card_plans shop trade_info stalls_info " +
            "mailbox auction guild_info guild_challenge pet_books daily new_activities activity_runtime timed_activity timed_battle training " +
            "lottery tower wild_afk dungeons territory_wars territory_escort lifejob life_restrict life_runtime season_talent season_page " +
            "season_page_meta season_refine equip_levels equip_plans auto_decompose bag_state stat_plans world_state emblems pets mounts " +
            "wardrobe totems totem_refine_epoch genre career_special heroic_spirit paragon title area_concur growth_class first_heart personal " +
            "personal_upvote popularity social_outfit emoji_info gifts barroom deleted_time gm_state job_exp_catchup offline_buffs",
        ["server_state"] = "key value",
        ["tower_first_pass"] = "floor record",
        ["item"] = "guid role_id entry stack pack sort grid attrs enchantments str_attrs is_locked bind_type bind_expire bind expire_time",
        ["friend"] = "owner other since intimacy",
        ["friend_apply"] = "target applicant time",
        ["blacklist"] = "owner other",
        ["friend_metadata"] = "role data",
        ["friend_chat_group"] = "id owner name created",
        ["friend_chat_member"] = "group_id role dnd",
        ["recent_team_peer"] = "owner other last_seen",
        ["adventure_group"] = "id name state",
        ["adventure_group_member"] = "role_id group_id",
        ["market_record"] = "kind id data",
        ["auction_item"] = "id source_key state settled auction_type run_id end_time",
        ["auction_run"] = "id state",
        ["auction_bonus"] = "role_id group_key amount claimed guild_id",
        ["auction_source"] = "source_key",
        ["auction_prebuy"] = "id role_id auction_type src_type item_id quantity unit_price currency revision processed requested_id paused",
        ["guild"] = "id name state",
        ["guild_member"] = "role_id guild_id",
        ["guild_market"] = "id state",
        ["guild_recovery"] = "guild_id state created_ms",
        ["guild_event"] = "guild_id idx data",
        ["guild_caravan_member"] = "role_id state revision",
        ["guild_caravan_version"] = "guild_id day revision",
        ["guild_campfire"] = "guild_id state",
        ["guild_hunting"] = "cycle_start data runtime",
        ["guild_challenge"] = "guild_id state",
        ["guild_challenge_clear"] = "id guild_id season cycle difficulty pending state",
        ["territory_wars"] = "id state",
        ["territory_wars_seasons"] = "epoch state",
        ["territory_escort"] = "id state",
        ["guild_league"] = "id state",
        ["festival_round"] = "cycle state",
        ["festival_reward"] = "cycle role_id source award claimed grants",
        ["mvp_award_obligation"] = "source_key cfg_id death_ms player_id awards result delivered",
        ["mvp_settlement"] = "source_key cfg_id death_ms",
        ["timed_battle_obligation"] = "source_key match_id entry role_id grants costs next_state result delivered",
        ["casual_battle_obligation"] = "source_key match_id role_id payout delivered",
        ["gift_code"] = "code items max_uses per_account starts_utc expires_utc disabled created_by created_utc note",
        ["gift_code_redemption"] = "redemption_key code account role_id redeemed_utc",
        ["activity_pre_progress"] = "activity_id cycle_start area score",
        ["activity_pre_donation_area"] = "activity_id cycle_start area day role_id amount",
        ["activity_eve_global"] = "activity_id cycle_start blob",
        ["mvp_state"] = "cfg_id state state_time dead_ms",
        ["mvp_line_cooldown"] = "cfg_id death_ms",
        ["mvp_player"] = "player_id first_num end_num join_num team_num last_time",
        ["prontera_defense_world"] = "season_open map_id defense_point",
        ["prontera_defense_station"] = "season_open guild_id map_id",
        ["prontera_defense_guild_prep"] = "season_open guild_id exp",
    };

    private sealed partial class State
    {
        /// <summary>
        /// Both are nullable and are set outside these methods. The methods here dereference
        /// _connection with the null-forgiving operator, so it must be open before ReadGuilds runs.
        /// </summary>
        private SqliteConnection? _connection;
        private SqliteTransaction? _snapshot;
        /// <summary>
        /// Dereferenced with the null-forgiving operator in ReadAuctions, so the catalogue must be
        /// loaded before auctions are read.
        /// </summary>
        private EconomyCatalog? _catalog;
        private HashSet<string>? _tables;
        /// <summary>
        /// Role and guild id sets that accumulate across read passes. They start empty and are
        /// owned by this State instance.
        /// </summary>
        private readonly HashSet<long> _roles = new();
        private readonly HashSet<long> _deletedRoles = new();
        private readonly HashSet<long> _unknownRoleDeletion = new();
        private readonly HashSet<long> _deletionRecoveryNoted = new();
        private readonly HashSet<long> _guilds = new();
        private readonly HashSet<long> _recoveredGuilds = new();
        /// <summary>
        /// Lot id to currency asset id, written only after a lot passes every identity, catalogue
        /// and range check. The bonus pass uses only membership, so a lot rejected earlier makes
        /// its bonuses ambiguous.
        /// </summary>
        private readonly Dictionary<long, long> _auctionCurrency = new();
        /// <summary>
        /// Delivery keys of the form "{role}/auction:{lot}:{suffix}". The winner and bonus checks
        /// below look these up, so the set must be filled before ReadAuctions runs.
        /// </summary>
        private readonly HashSet<string> _mailDeliveryKeys = new();
        private readonly HashSet<string> _activeWarsEpochs = new(StringComparer.Ordinal);

        /// <summary>
        /// Order matters: the lot pass must run before the bonus pass, because bonus linkage looks
        /// lots up in _auctionCurrency. Each pass is skipped when its table or its required columns
        /// are absent, and no issue is reported for the skip.
        /// </summary>
        internal void ReadAuctions()
        {
            // Columns is queried with ContainsKey, so the table must expose all three selected
            // columns. Otherwise the whole lot pass is skipped.
            if (Has("auction_item")
                && new[] { "id", "source_key", "state" }.All(Columns("auction_item").ContainsKey))
            {
                using (SqliteCommand command = Command("SELECT id,source_key,state FROM auction_item ORDER BY id"))
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    // Post-increment gives the first row label 0. With ORDER BY id, the third lot
                    // by id is labelled auction_item/row/2.
                    int count = 0;
                    while (reader.Read())
                    {
                        Guard(
                            "auction_item/row/" + count++.ToString(),
                            () =>
                            {
                                long id = SqlLong(reader, 0);
                                string source = SqlText(reader, 1);
                                // Identifies the lot in issues and holdings, and serves as the
                                // prefix of its reserve key. For example, lot 42 becomes
                                // auction/lot/42.
                                string key = "auction/lot/" + id.ToString();
                                byte[] bytes = SqlBlob(reader, 2);
                                // Runs before the nested Guard, so a lot is measured by its raw
                                // state size even when its JSON later fails to parse or validate.
                                Measure("auction_item", bytes.Length, true);
                                Guard(
                                    key,
                                    () =>
                                    {
                                        using JsonDocument document = Json(bytes);
                                        JsonElement root = document.RootElement;
                                        // Lists the property names that a lot payload is expected
                                        // to use, as one space-separated string.
                                        Fields(
                                            root,
                                            "Id SourceKey Type SrcType GuildId Entry Bind Start End State Owner Price Reserve Currency " +
                                            "Raise FixedPrice MaxPrice TypeAttr LastBid Revision Auto AutoPaused RunId Eligible GiveUp Joined Winner " +
                                            "RandomAward SettlementRecoveryReason"
                                        );
                                        // The JSON must agree with its row: Id must equal the row
                                        // id and SourceKey must equal the row source, which must
                                        // be non-empty. The fallbacks passed are 0 and an empty
                                        // string. Row 42 whose JSON says Id 41 throws.
                                        if (Long(root, "Id", 0) != id || String(root, "SourceKey", "") != source || source.Length == 0)
                                            throw new FormatException("Auction lot identity mismatch.");
                                        // All six are read with a fallback of 0. The checks that
                                        // follow therefore treat a missing property like an
                                        // explicit zero.
                                        long entry = Long(root, "Entry", 0);
                                        long currency = Long(root, "Currency", 0);
                                        long owner = Long(root, "Owner", 0);
                                        long reserve = Long(root, "Reserve", 0);
                                        long winner = Long(root, "Winner", 0);
                                        long state = Long(root, "State", 0);
                                        if (entry <= 0 || !_catalog!.TryAsset(entry, out EconomyAsset entryAsset) || entryAsset.Kind != EconomyAssetKind.Item)
                                        {
                                            Issue(EconomyIssueKind.Coverage, key, "Auction item is absent from item catalogue.");
                                            return;
                                        }
                                        // The currency must resolve to a Currency asset. A lot
                                        // that fails this is also excluded from _auctionCurrency
                                        // and holds nothing.
                                        if (!_catalog.TryAsset(currency, out EconomyAsset currencyAsset) || currencyAsset.Kind != EconomyAssetKind.Currency)
                                        {
                                            Issue(EconomyIssueKind.Coverage, key, "Auction currency is not catalogued.");
                                            return;
                                        }
                                        // State must be 1, 2 or 3, and owner, reserve and winner
                                        // must be non-negative. Zero is allowed and means "none".
                                        // Only state 3 gets special handling; states 1 and 2 fall
                                        // through to the escrow branch.
                                        if (owner < 0 || reserve < 0 || winner < 0 || state <= 0 || state > 3)
                                            throw new FormatException("Invalid auction state or reserve.");
                                        // Reached only by fully validated lots. Later bonus rows
                                        // can link only to these ids.
                                        _auctionCurrency[id] = currency;
                                        // State 3 has two paths: an unsold lot when winner is 0,
                                        // or a sold lot when winner is positive. Both paths
                                        // return, so a settled lot never reaches the escrow hold.
                                        if (state == 3)
                                        {
                                            if (winner == 0)
                                            {
                                                // The unsold lot is restated as one unit held by the
                                                // recovery owner "auction:{id}". Its grant
                                                // fingerprint comes from the lot's Bind value.
                                                Hold(entryAsset, new EconomyOwner(EconomyOwnerKind.Recovery, "auction:" + id.ToString()), EconomyCompartment.AuctionLot, key, 1, GrantFingerprint(Long(root, "Bind", 0), 0));
                                                // An unsold retained lot has two independent claims: the current high bidder reserve,
                                                // and the lot itself. The audit must restate both so a missing/corrupt reserve settlement
                                                // cannot be hidden by the lot's ownership invariant.
                                                if (reserve > 0)
                                                {
                                                    // For example, reserve 500 on lot 42 is restated as
                                                    // 500 of the lot currency under
                                                    // "auction-reserve:42", keyed
                                                    // auction/lot/42/reserve, and the lot is also
                                                    // flagged as corrupt.
                                                    Currency(currency, reserve, new EconomyOwner(EconomyOwnerKind.Recovery, "auction-reserve:" + id.ToString()), EconomyCompartment.AuctionReserve, key + "/reserve");
                                                    Issue(EconomyIssueKind.Corruption, key, "Settled unsold lot retains a bidder reserve.");
                                                }
                                                // Unsold retention owns the representation but has no source-owned retirement/return
                                                // transaction yet. Report that as a typed invariant state, never as coverage.
                                                Issue(EconomyIssueKind.RecoveryDebt, key, "Settled unsold lot retains ownership; retirement/return policy is unresolved.");
                                                return;
                                            }
                                            // A sold lot restates no holding. It only needs one of
                                            // the winner's delivery keys: winner 7 on lot 42 needs
                                            // "7/auction:42:award" or "7/auction:42:unsold". If
                                            // neither exists, a recovery debt is reported.
                                            if (!_mailDeliveryKeys.Contains(winner.ToString() + "/auction:" + id.ToString() + ":award")
                                                && !_mailDeliveryKeys.Contains(winner.ToString() + "/auction:" + id.ToString() + ":unsold"))
                                                Issue(
                                                    EconomyIssueKind.RecoveryDebt,
                                                    key,
                                                    "Settled winner mail linkage is absent or already claimed/deleted."
                                                );
                                            return;
                                        }
                                        // States 1 and 2 are open lots. The item is held by the
                                        // escrow owner "auction:{id}", while any standing bid
                                        // reserve belongs to the bidding role.
                                        Hold(entryAsset, new EconomyOwner(EconomyOwnerKind.Escrow, "auction:" + id.ToString()), EconomyCompartment.AuctionLot, key, 1, GrantFingerprint(Long(root, "Bind", 0), 0));
                                        if (reserve > 0)
                                        {
                                            // A positive reserve needs a positive owner to hold
                                            // it. A zero reserve is accepted whatever the owner
                                            // value is.
                                            if (owner <= 0)
                                                throw new FormatException("Auction reserve has no owner.");
                                            Currency(currency, reserve, Role(owner, key), EconomyCompartment.AuctionReserve, key + "/reserve");
                                        }
                                    }
                                );
                            }
                        );
                    }
                }
            }
            // The if has no braces, so the using statements and their block form its whole body.
            // The pass needs all seven selected columns.
            if (Has("auction_prebuy")
                && new[] { "id", "role_id", "quantity", "unit_price", "currency", "processed", "paused" }.All(Columns("auction_prebuy").ContainsKey))
                using (SqliteCommand command = Command("SELECT id,role_id,quantity,unit_price,currency,processed,paused FROM auction_prebuy ORDER BY id"))
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    int count = 0;
                    while (reader.Read())
                    {
                        Guard(
                            "auction_prebuy/row/" + count++.ToString(),
                            () =>
                            {
                                long id = SqlLong(reader, 0);
                                string key = "auction/prebuy/" + id.ToString();
                                // Prebuy rows carry no blob, so each row is measured with size 0.
                                Measure("auction_prebuy", 0, false);
                                Guard(
                                    key,
                                    () =>
                                    {
                                        long role = SqlLong(reader, 1);
                                        long quantity = SqlLong(reader, 2);
                                        long unit = SqlLong(reader, 3);
                                        long currency = SqlLong(reader, 4);
                                        long processed = SqlLong(reader, 5);
                                        // Quantity must be exactly 1 and the unit price positive.
                                        // The processed and paused flags must each be 0 or 1. A
                                        // quantity of 2 throws. Paused is only validated and never
                                        // changes what is held.
                                        if (quantity != 1 || unit <= 0 || processed is not (0 or 1) || SqlLong(reader, 6) is not (0 or 1))
                                            throw new FormatException("Unknown prebuy quantity/status semantics.");
                                        // An unprocessed prebuy holds its unit price for the role.
                                        // For example, unit 300 restates 300 of the row's currency
                                        // in AuctionPrebuy. A processed row holds nothing.
                                        if (processed == 0)
                                        {
                                            Currency(currency, unit, Role(role, key), EconomyCompartment.AuctionPrebuy, key);
                                        }
                                    }
                                );
                            }
                        );
                    }
                }
            // Rows are read ordered by role, then by group key, so row labels follow that order.
            if (Has("auction_bonus")
                && new[] { "role_id", "group_key", "amount", "claimed", "guild_id" }.All(Columns("auction_bonus").ContainsKey))
                using (SqliteCommand command = Command("SELECT role_id,group_key,amount,claimed,guild_id FROM auction_bonus ORDER BY role_id,group_key"))
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    int count = 0;
                    while (reader.Read())
                    {
                        Guard(
                            "auction_bonus/row/" + count++.ToString(),
                            () =>
                            {
                                long role = SqlLong(reader, 0);
                                string group = SqlText(reader, 1);
                                long amount = SqlLong(reader, 2);
                                long claimed = SqlLong(reader, 3);
                                string key = "auction/bonus/" + role.ToString() + "/" + group;
                                // The group key is the only variable-length value, so its UTF-8
                                // byte count is the measured size.
                                Measure("auction_bonus", System.Text.Encoding.UTF8.GetByteCount(group), false);
                                Guard(
                                    key,
                                    () =>
                                    {
                                        // Amount must be positive and claimed must be 0 or 1.
                                        // Claimed bonuses are settled and restate nothing.
                                        if (amount <= 0 || claimed is not (0 or 1))
                                            throw new FormatException("Invalid auction bonus amount/status.");
                                        if (claimed == 1)
                                            return;
                                        // The last colon-separated segment must parse as a lot id.
                                        // NumberStyles.None admits only digits, with no sign or
                                        // whitespace. "g:42" yields lot 42. "42" alone has a
                                        // single part, and "g:-42" fails to parse; both are
                                        // reported as ambiguous. The parsed lot must also be in
                                        // _auctionCurrency.
                                        string[] parts = group.Split(':');
                                        if (parts.Length < 2 || !long.TryParse(parts[^1], NumberStyles.None, CultureInfo.InvariantCulture, out long lot)
                                            || !_auctionCurrency.ContainsKey(lot))
                                        {
                                            Issue(EconomyIssueKind.Coverage, key, "Legacy unclaimed bonus lot/source linkage is ambiguous.");
                                            return;
                                        }
                                        // Two delivery forms are checked. For role 9 and group
                                        // "g:42" they are "9/auction:42:dividend:9" and
                                        // "9/auction:bonus:g:42:9". A match is flagged as
                                        // corruption, but the code does not return, so the amount
                                        // is still restated below.
                                        if (_mailDeliveryKeys.Contains(role.ToString() + "/auction:" + lot.ToString() + ":dividend:" + role.ToString())
                                            || _mailDeliveryKeys.Contains(role.ToString() + "/auction:bonus:" + group + ":" + role.ToString()))
                                            Issue(EconomyIssueKind.Corruption, key, "Unclaimed bonus has an already-delivered mail entitlement.");
                                        // The currency always comes from the catalogue's bonus
                                        // currency and never from the linked lot. _auctionCurrency
                                        // serves here only as a membership check.
                                        Currency(_catalog!.AuctionBonusCurrency, amount, Role(role, key), EconomyCompartment.AuctionBonus, key);
                                    }
                                );
                            }
                        );
                    }
                }
            // Runs are evidence only and restate no holdings. A run is flagged when Ready is true
            // and Finalized is false, and both default to false when absent. Ready=true with
            // Finalized absent is therefore flagged.
            ScanJsonEvidence(
                "auction_run",
                "id",
                "state",
                (key, root) =>
                {
                    Fields(root, "Id GuildId SrcType PlayBook TierGroups Eligible Finalized Ready");
                    if (!Bool(root, "Finalized", false) && Bool(root, "Ready", false))
                        Issue(EconomyIssueKind.RecoveryDebt, key, "Earned run has unresolved award outcome.");
                }
            );
            // Source keys restate nothing. They are only checked to be text and then measured.
            if (Has("auction_source"))
                ScanTextKeys("auction_source", "source_key");
        }

        /// <summary>
        /// Reads guilds, then guild recoveries, the guild market, caravan members and caravan
        /// versions. When Scoped is set, the market and version tables are skipped. Every market
        /// row passed to the callback is reported as a recovery debt, whatever its content.
        /// </summary>
        internal void ReadGuilds()
        {
            // Calls the overload that takes a connection. The null-forgiving operator requires the
            // connection to be set before this method runs.
            if (Has("guild")) ReadGuilds(_connection!);
            if (Has("guild_recovery")) ReadGuildRecoveries(_connection!);
            if (!Scoped)
                ScanJsonEvidence("guild_market", "id", "state", (key, _) => Issue(EconomyIssueKind.RecoveryDebt, key,
                    "Guild market has no terminal/source-owned economic representation."));
            if (Has("guild_caravan_member")) ReadCaravans(_connection!);
            if (!Scoped && Has("guild_caravan_version"))
                ScanIntegerKeys("guild_caravan_version", "guild_id");
        }

        /// <summary>
        /// Returns without reporting when the table or column is absent. Both names are
        /// double-quoted in the SQL; callers here pass only literal names.
        /// </summary>
        private void ScanTextKeys(string table, string column)
        {
            if (!Has(table) || !Columns(table).ContainsKey(column))
                return;
            using SqliteCommand command = Command($"SELECT \"{column}\" FROM \"{table}\" ORDER BY \"{column}\"");
            using SqliteDataReader reader = command.ExecuteReader();
            int count = 0;
            while (reader.Read())
                Guard(table + "/row/" + count++.ToString(), () =>
                {
                    // The value must come back as a .NET string. Any value that is not a string,
                    // including an SQL NULL, throws under the row's label.
                    if (reader[0] is not string key)
                        throw new InvalidCastException("Expected text key.");
                    // The measured size is the key's UTF-8 byte count, so "abc" measures 3.
                    Measure(table, System.Text.Encoding.UTF8.GetByteCount(key), false);
                });
        }

        /// <summary>
        /// Like ScanTextKeys, but each key is read as an integer, must be positive, and is measured
        /// with size 0.
        /// </summary>
        private void ScanIntegerKeys(string table, string column)
        {
            if (!Has(table) || !Columns(table).ContainsKey(column))
                return;
            using SqliteCommand command = Command($"SELECT \"{column}\" FROM \"{table}\" ORDER BY \"{column}\"");
            using SqliteDataReader reader = command.ExecuteReader();
            int count = 0;
            while (reader.Read())
                Guard(table + "/row/" + count++.ToString(), () =>
                {
                    // A key of 0 or a negative number throws under the row label, for example
                    // guild_caravan_version/row/0 for the first row.
                    if (SqlLong(reader, 0) <= 0)
                        throw new FormatException("Invalid persisted metadata key.");
                    Measure(table, 0, false);
                });
        }
    }
}
