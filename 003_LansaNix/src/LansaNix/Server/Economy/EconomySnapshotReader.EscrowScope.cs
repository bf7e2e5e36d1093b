/*
 * Reads every balance held in escrow for the given scope from a SQLite snapshot and records each
 * one through ScopedHold as an asset, an owner, a compartment and a path-like key. ReadEscrowScope
 * walks the scope's sets in a fixed order: per-role currency, mailbox, inventory items and caravan
 * awards, then market records, auction lots, prebuys, bonuses, guild treasuries and the guild
 * market. ScopedItem is the shared path for item elements stored as JSON. Each scope set is
 * iterated in sorted order, and several queries order their rows, so keys come out in a repeatable
 * sequence. Malformed or unknown data throws instead of being skipped, while claimed, processed,
 * booked or zero amounts are left out.
 */
using System.Data;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Microsoft.Data.Sqlite;
using ICSharpCode.SharpZipLib.Zip;

namespace LansaNix.Server.Economy;

public static partial class EconomySnapshotReader
{
    private sealed partial class State
    {
        /// <summary>
        /// Each section builds keys from a fixed prefix plus row ids or positions, so the same
        /// snapshot yields the same keys.
        /// </summary>
        internal void ReadEscrowScope(EconomySnapshotReader.EscrowScope scope)
        {
            // Resolves a guild id to an owner; if no guild row exists the stock goes to a Recovery
            // owner named "guild:" plus the id instead of a Guild owner.
            EconomyOwner GuildOwner(long guild) { using var row = Command("SELECT 1 FROM guild WHERE id=$id"); row.Parameters.AddWithValue("$id", guild); return row.ExecuteScalar() is null ? new EconomyOwner(EconomyOwnerKind.Recovery, "guild:" + Id(guild)) : new EconomyOwner(EconomyOwnerKind.Guild, Id(guild)); }
            // Roles are sorted first so purses, letters and items are emitted in ascending role
            // order.
            foreach (var role in scope.Roles.Order())
            {
                using (var command = Command("SELECT currency,mailbox FROM role WHERE id=$id"))
                {
                    command.Parameters.AddWithValue("$id", role);
                    using var reader = command.ExecuteReader();
                    // A role id with no row adds no currency or mailbox holds, but the item query
                    // below still runs for it.
                    if (reader.Read())
                    {
                        var roleId = Id(role);
                        var prefix = "role/" + roleId;
                        var owner = new EconomyOwner(EconomyOwnerKind.Role, roleId);
                        if (reader.IsDBNull(0)) throw new InvalidDataException("E03 role currency is NULL.");
                        var currency = reader.GetString(0);
                        var folded = new HashSet<long>();
                        // The column is comma-separated purse:balance pairs; for "5:100,7:0" purse
                        // 5 is held as 100 under role/<id>/currency/5 and purse 7 is skipped for
                        // being zero. A purse id must be unsigned digits and positive, a balance
                        // must not be negative, and a repeated purse fails the HashSet add and
                        // throws. An empty string yields no purses.
                        if (currency.Length > 0) foreach (var fold in currency.Split(',')) { var match = fold.Split(':'); if (match.Length != 2 || !long.TryParse(match[0], NumberStyles.None, CultureInfo.InvariantCulture, out var purse) || !long.TryParse(match[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out var balance) || purse <= 0 || balance < 0 || !folded.Add(purse)) throw new InvalidDataException("Invalid E03 currency purse."); if (balance > 0) ScopedHold(new EconomyAsset(EconomyAssetKind.Currency, purse, ""), owner, EconomyCompartment.Currency, prefix + "/currency/" + purse, balance, "", ""); }
                        if (!reader.IsDBNull(1))
                        {
                            var mail = (byte[])reader.GetValue(1);
                            if (mail.Length > 0)
                            {
                                using var root = Json(mail);
                                var table = root.RootElement;
                                Fields(table, "NextId Letters");
                                if (!Try(table, "Letters", out var letters)) throw new JsonException("Mailbox letters absent.");
                                var position = 0;
                                // position advances for every letter, claimed ones included, so a
                                // letter without an Id keeps the same index-N key whatever the
                                // Claimed flags say.
                                foreach (var letter in Elements(letters))
                                {
                                    Fields(letter, "Id Category CreatedTime RemoveTime Title Content Abstract Sender SenderId TemplateId ImportantType DeliveryKey SourceKey ContentParams Read Claimed Attachments Items Currency");
                                    var letterKey = prefix + "/mailbox/" + String(letter, "Id", "index-" + position++);
                                    // A claimed letter holds nothing; its attachments, items and
                                    // currency are all skipped.
                                    if (Bool(letter, "Claimed", false)) continue;
                                    // The attachment counter advances before the skip of
                                    // denominations 100 and 101, so keys stay tied to list
                                    // position. Currency assets get an empty fingerprint; other
                                    // kinds get GrantFingerprint of the Bind value with a zero
                                    // expiry.
                                    if (Try(letter, "Attachments", out var attachments)) { var attachment = 0; foreach (var current in Elements(attachments)) { Fields(current, "Entry Count Bind"); var denomination = Long(current, "Entry", 0); var quantity = Long(current, "Count", 0); var key = letterKey + "/attachment-" + attachment++; if (denomination is 100 or 101) continue; if (!_catalog.TryAsset(denomination, out var asset)) throw new InvalidDataException("Unknown E03 attachment denomination."); ScopedHold(asset, owner, EconomyCompartment.Mail, key, quantity, asset.Kind == EconomyAssetKind.Currency ? "" : GrantFingerprint(Long(current, "Bind", 0), 0), ""); } }
                                    if (Try(letter, "Items", out var items)) { var index = 0; foreach (var item in Elements(items)) ScopedItem(item, owner, EconomyCompartment.Mail, letterKey + "/item-" + index++); }
                                    // Property names are parsed as purse ids; a zero or negative
                                    // balance adds no hold.
                                    if (Try(letter, "Currency", out var purses)) foreach (var balance in Properties(purses)) if (balance.Value.GetInt64() > 0) ScopedHold(new EconomyAsset(EconomyAssetKind.Currency, long.Parse(balance.Name, CultureInfo.InvariantCulture), ""), owner, EconomyCompartment.Mail, letterKey + "/currency-" + balance.Name, balance.Value.GetInt64(), "", "");
                                }
                            }
                        }
                    }
                }
                // Ordering by guid keeps item holds in a stable order for each role.
                using (var command = Command("SELECT guid,entry,stack,pack,sort,grid,attrs,enchantments,str_attrs,bind_type,bind_expire,is_locked FROM item WHERE role_id=$id ORDER BY guid"))
                {
                    command.Parameters.AddWithValue("$id", role);
                    using var reader = command.ExecuteReader();
                    // A NULL column counts as an empty object "{}"; a JSON value that is not an
                    // object throws, and objects go through Canon so the fingerprint below does
                    // not depend on how the stored text was written.
                    string Extra(int column) { if (reader.IsDBNull(column)) return "{}"; using var document = Json(reader.GetString(column)); if (document.RootElement.ValueKind != JsonValueKind.Object) throw new JsonException("Invalid item attrs."); return Canon(document.RootElement); }
                    while (reader.Read())
                    {
                        var guid = reader.GetInt64(0);
                        var denomination = reader.GetInt64(1);
                        var stack = reader.GetInt64(2);
                        var pack = reader.GetInt64(3);
                        var sort = reader.GetInt64(4);
                        var grid = reader.GetInt64(5);
                        var bindType = reader.GetInt64(9);
                        var bindExpire = reader.GetInt64(10);
                        var locked = reader.GetInt64(11);
                        // The fingerprint joins the attrs, string attrs (column 8) and
                        // enchantments (column 7) with the bind and lock columns, so two stacks of
                        // one entry differ whenever any of these differ.
                        var fingerprint = Hash($"Attrs={Extra(6)}|StringAttrs={Extra(8)}|Enchantments={Extra(7)}|BindType={bindType}|BindExpire={bindExpire}|IsLocked={locked}");
                        var roleOwner = new EconomyOwner(EconomyOwnerKind.Role, Id(role));
                        // The key records where the item sits, for example guid 42 in pack 1, grid
                        // 3, sort 0 gives item/42/pack-1/grid-3/sort-0.
                        var key = $"item/{guid}/pack-{pack}/grid-{grid}/sort-{sort}";
                        ScopedHold(new EconomyAsset(EconomyAssetKind.Item, denomination, ""), roleOwner, EconomyCompartment.Inventory, key, stack, fingerprint, Id(guid));
                        // The bind type is recorded separately against the same location and guid
                        // that the hold used.
                        InventoryBinds.Add(new EconomyLocation(roleOwner, EconomyCompartment.Inventory, key, Id(guid)), bindType);
                    }
                    // Caravan state is read only for roles the scope marks as caravan roles.
                    if (scope.CaravanRoles.Contains(role))
                    {
                        using var command2 = Command("SELECT state FROM guild_caravan_member WHERE role_id=$role");
                        command2.Parameters.AddWithValue("$role", role);
                        if (command2.ExecuteScalar() is byte[] caravan)
                        {
                            using var document = Json(caravan);
                            // Each pending award keys its grants as
                            // caravan/<role>/<award>/<grant>. Grants of denomination 104 become
                            // guild resource 1 held by the award's guild, and only while
                            // GuildBooked is false; any other grant must resolve in the catalog
                            // and is held by the role, with item grants fingerprinted from
                            // BindType and ExpireTimeStamp.
                            if (Try(document.RootElement, "PendingAwards", out var awards))
                            { int award = 0; foreach (var row in Elements(awards)) { var akey = "caravan/" + role + "/" + award++; var booked = Bool(row, "GuildBooked", false); var guild = Long(row, "GuildId", 0); int grant = 0; foreach (var item in Elements(Prop(row, "Grants"))) { var key = akey + "/" + grant++; var denomination = Long(item, "Entry", 0); var count = Long(item, "Count", 0); if (denomination == 104) { if (!booked) ScopedHold(new EconomyAsset(EconomyAssetKind.GuildResource, 1, ""), new EconomyOwner(EconomyOwnerKind.Guild, Id(guild)), EconomyCompartment.CaravanPending, key, count, "", ""); continue; } if (!_catalog.TryAsset(denomination, out var asset)) throw new InvalidDataException("Unknown E03 caravan grant denomination."); ScopedHold(asset, new EconomyOwner(EconomyOwnerKind.Role, Id(role)), EconomyCompartment.CaravanPending, key, count, asset.Kind == EconomyAssetKind.Item ? GrantFingerprint(Long(item, "BindType", 0), Long(item, "ExpireTimeStamp", 0)) : "", ""); } } }
                        }
                    }
                }
            }
            // Market records are visited sorted by kind, then id.
            foreach (var (kind, id) in scope.Markets.OrderBy(x => x.Item1).ThenBy(x => x.Item2))
            {
                using var command = Command("SELECT data FROM market_record WHERE kind=$kind AND id=$id");
                command.Parameters.AddWithValue("$kind", kind); command.Parameters.AddWithValue("$id", id);
                // A missing row, or data that is not text, adds nothing.
                if (command.ExecuteScalar() is not string data) continue;
                using var document = Json(data); var market = document.RootElement; var prefix = "market/" + kind + "/" + id;
                // A listing's Quantity must equal its item's Stack, otherwise the snapshot is
                // rejected; the item is held for the seller.
                switch (kind) { case "trade_listing": if (Long(market, "Quantity", 0) != Long(Prop(market, "Item"), "Stack", 0)) throw new InvalidDataException("E03 listing quantity mismatch."); ScopedItem(Prop(market, "Item"), new EconomyOwner(EconomyOwnerKind.Role, Id(Long(market, "SellerId", 0))), EconomyCompartment.TradeListing, prefix); break;
                    // Only a preorder with Status 0 holds funds, Price times Quantity in the
                    // Currency purse; for Price 250 and Quantity 4 the hold is 1000, and a product
                    // past long range throws through checked.
                    case "trade_preorder": if (Long(market, "Status", 0) != 0) break; ScopedHold(new EconomyAsset(EconomyAssetKind.Currency, Long(market, "Currency", 0), ""), new EconomyOwner(EconomyOwnerKind.Role, Id(Long(market, "BuyerId", 0))), EconomyCompartment.TradePreorder, prefix, checked(Long(market, "Price", 0) * Long(market, "Quantity", 0)), "", ""); break;
                    // An Owner of zero or less makes the stall a System stall keyed by SystemId.
                    // Negative stock always throws; zero stock is accepted only on System stalls
                    // and then adds no hold.
                    case "stall": { var ownerId = Long(market, "Owner", 0); var systemId = Long(market, "SystemId", 0); var owner = ownerId <= 0 ? new EconomyOwner(EconomyOwnerKind.System, Id(systemId)) : new EconomyOwner(EconomyOwnerKind.Role, Id(ownerId)); foreach (var stock in Elements(Prop(market, "Stock"))) { var item = Prop(stock, "Item"); var stack = Long(item, "Stack", 0); if (stack < 0 || (stack == 0 && ownerId > 0)) throw new InvalidDataException("Invalid E03 stall stock."); if (stack > 0) ScopedItem(item, owner, EconomyCompartment.Stall, prefix + "/" + Long(stock, "Id", 0)); } break; }
                    // Unclaimed legacy mail holds its items by position and each positive currency
                    // balance for the RoleId recipient.
                    case "mail": if (Bool(market, "Claimed", false)) break; var recipient = new EconomyOwner(EconomyOwnerKind.Role, Id(Long(market, "RoleId", 0))); var mailItemIndex = 0; if (Try(market, "Items", out var mailItems)) foreach (var item in Elements(mailItems)) ScopedItem(item, recipient, EconomyCompartment.LegacyMail, prefix + "/item-" + mailItemIndex++); if (Try(market, "Currency", out var mailCoins)) foreach (var balance in Properties(mailCoins)) if (balance.Value.GetInt64() > 0) ScopedHold(new EconomyAsset(EconomyAssetKind.Currency, long.Parse(balance.Name, CultureInfo.InvariantCulture), ""), recipient, EconomyCompartment.LegacyMail, prefix + "/currency-" + balance.Name, balance.Value.GetInt64(), "", ""); break;
                    // History and sequence records hold no assets and are skipped on purpose.
                    case "trade_history": case "trade_sequence": break;
                    // Any other kind throws, so an unclassified record cannot be silently left out
                    // of the totals.
                    default: throw new InvalidDataException("Unclassified E03 market kind " + kind); }
            }
            // Lots are read per source key, ordered by id; every lot counts as a single item.
            foreach (var source in scope.AuctionSources.Order())
            {
                using var command = Command("SELECT id,state FROM auction_item WHERE source_key=$source ORDER BY id");
                command.Parameters.AddWithValue("$source", source);
                using var reader = command.ExecuteReader();
                while (reader.Read())
                {
                    var id = reader.GetInt64(0);
                    using var document = Json((byte[])reader.GetValue(1));
                    var item = document.RootElement;
                    var lotKey = "auction/lot/" + id;
                    var winner = Long(item, "Winner", 0);
                    var reserve = Long(item, "Reserve", 0);
                    // The code treats State 3 as terminal: a terminal lot with a winner holds
                    // nothing here, an open lot is held by an Escrow owner, and a terminal lot
                    // without a winner goes to Recovery.
                    var terminal = Long(item, "State", 0) == 3;
                    if (!terminal || winner == 0)
                    {
                        var lotOwner = terminal ? new EconomyOwner(EconomyOwnerKind.Recovery, "auction:" + id) : new EconomyOwner(EconomyOwnerKind.Escrow, "auction:" + id);
                        ScopedHold(new EconomyAsset(EconomyAssetKind.Item, Long(item, "Entry", 0), ""), lotOwner, EconomyCompartment.AuctionLot, lotKey, 1, GrantFingerprint(Long(item, "Bind", 0), 0), "");
                        // A positive reserve stays with the lot's Owner role while open and moves
                        // to a Recovery owner once the lot is terminal.
                        if (reserve > 0)
                        {
                            var reserveOwner = terminal ? new EconomyOwner(EconomyOwnerKind.Recovery, "auction-reserve:" + id) : new EconomyOwner(EconomyOwnerKind.Role, Id(Long(item, "Owner", 0)));
                            ScopedHold(new EconomyAsset(EconomyAssetKind.Currency, Long(item, "Currency", 0), ""), reserveOwner, EconomyCompartment.AuctionReserve, lotKey + "/reserve", reserve, "", "");
                        }
                    }
                }
            }
            foreach (var role in scope.AuctionPrebuyRoles.Order())
            {
                using var command = Command("SELECT id,quantity,unit_price,currency,processed FROM auction_prebuy WHERE role_id=$role");
                command.Parameters.AddWithValue("$role", role);
                using var reader = command.ExecuteReader();
                // Only unprocessed prebuys hold funds; any quantity other than 1 throws, so the
                // hold is the unit price alone.
                while (reader.Read()) if (reader.GetInt64(4) == 0) { if (reader.GetInt64(1) != 1) throw new InvalidDataException("Unknown E03 prebuy quantity."); var id = reader.GetInt64(0); ScopedHold(new EconomyAsset(EconomyAssetKind.Currency, reader.GetInt64(3), ""), new EconomyOwner(EconomyOwnerKind.Role, Id(role)), EconomyCompartment.AuctionPrebuy, "auction/prebuy/" + id, reader.GetInt64(2), "", ""); }
            }
            foreach (var role in scope.AuctionBonusRoles.Order())
            {
                using var command = Command("SELECT group_key,amount,claimed FROM auction_bonus WHERE role_id=$role");
                command.Parameters.AddWithValue("$role", role);
                using var reader = command.ExecuteReader();
                // Unclaimed bonus rows are held in the catalog's auction bonus currency, keyed by
                // role and group.
                while (reader.Read()) if (reader.GetInt64(2) == 0) { var group = reader.GetString(0); ScopedHold(new EconomyAsset(EconomyAssetKind.Currency, _catalog.AuctionBonusCurrency, ""), new EconomyOwner(EconomyOwnerKind.Role, Id(role)), EconomyCompartment.AuctionBonus, "auction/bonus/" + role + "/" + group, reader.GetInt64(1), "", ""); }
            }
            // A missing guild or a state that is not a blob adds nothing.
            foreach (var id in scope.Guilds.Order())
            {
                using var command = Command("SELECT state FROM guild WHERE id=$id"); command.Parameters.AddWithValue("$id", id);
                if (command.ExecuteScalar() is not byte[] data) continue;
                using var document = Json(data); var guild = document.RootElement; var owner = new EconomyOwner(EconomyOwnerKind.Guild, Id(id)); var prefix = "guild/" + id;
                // The five treasury fields map to guild resources 1 through 5 in the order listed,
                // and only positive values are held.
                foreach (var (field, key) in new[] { ("Money", 1L), ("Contribute", 2L), ("Materials", 3L), ("Reputation", 4L), ("AuctionMaterials", 5L) }) if (Long(guild, field, 0) > 0) ScopedHold(new EconomyAsset(EconomyAssetKind.GuildResource, key, ""), owner, EconomyCompartment.GuildTreasury, prefix + "/" + field, Long(guild, field, 0), "", "");
            }
            // The guild market is one row with id 1; stalls with a RemainCount of zero or less add
            // no hold.
            if (scope.GuildMarket)
            {
                using var market0 = Command("SELECT state FROM guild_market WHERE id=1");
                // Guild market stock is held as guild resource 3. A stall without an Id, or with an
                // empty one as a re-save writes it, is keyed by its position in its own list.
                // Recovery stalls are always booked to Recovery, even when the guild still exists.
                if (market0.ExecuteScalar() is byte[] marketData) { using var document = Json(marketData); var position = 0; foreach (var stall in Elements(Prop(document.RootElement, "Stalls"))) { var remaining = Long(stall, "RemainCount", 0); var id = StallId(stall, position++); if (remaining > 0) ScopedHold(new EconomyAsset(EconomyAssetKind.GuildResource, 3, ""), GuildOwner(Long(stall, "GuildId", 0)), EconomyCompartment.GuildMarket, "guild_market/1/" + id, remaining, "", ""); } if (Try(document.RootElement, "RecoveryStalls", out var recovery)) { position = 0; foreach (var stall in Elements(recovery)) { var remaining = Long(stall, "RemainCount", 0); var id = StallId(stall, position++); if (remaining > 0) ScopedHold(new EconomyAsset(EconomyAssetKind.GuildResource, 3, ""), new EconomyOwner(EconomyOwnerKind.Recovery, "guild:" + Long(stall, "GuildId", 0)), EconomyCompartment.Recovery, "guild_market/1/recovery/" + id, remaining, "", ""); } } }
            }
        }
        /// <summary>
        /// Shared by mailbox, listing, stall and legacy mail items: the entry must resolve in the
        /// catalog to an Item asset or the snapshot is rejected, the fingerprint comes from the
        /// whole element, and a Guid of zero or less leaves the id empty.
        /// </summary>
        private void ScopedItem(JsonElement item, EconomyOwner owner, EconomyCompartment compartment, string key)
        {
            Fields(item, "Guid Entry Stack Pack Sort Grid IsLocked Attrs StringAttrs BindType BindExpire ExpireTimeStamp Enchantments");
            var guid = Long(item, "Guid", 0);
            if (!_catalog.TryAsset(Long(item, "Entry", 0), out var asset) || asset.Kind != EconomyAssetKind.Item) throw new InvalidDataException("Unknown E03 item denomination.");
            ScopedHold(asset, owner, compartment, key, Long(item, "Stack", 0), Fingerprint(item), guid > 0 ? Id(guid) : "");
        }
    }
}
