/*
 * Reads four SQLite tables (market_record, server_state, festival_round and activity_eve_global)
 * one row at a time in a fixed sort order. For each row it builds a path-style key, passes the
 * payload size to Measure, and then checks the payload inside Guard. Market rows that hold value
 * go to Item or Currency with an owner and an EconomyCompartment: live listings, open preorders,
 * stall stock and unclaimed legacy mail. Other rows are only checked for shape. Unknown kinds or
 * keys are reported through Issue as UnknownSchema instead of thrown. The legacy-mail migration
 * check only sees what _mailDeliveryKeys holds when ReadMarket runs.
 */
using System.Buffers.Binary;
using System.Globalization;
using System.Text;
using System.Text.Json;
using Microsoft.Data.Sqlite;
using Google.Protobuf;
using LansaNix.Panel;
using LansaNix.Server.Game;

namespace LansaNix.Server.Economy;

public static partial class EconomySnapshotReader
{
    private sealed partial class State
    {
        public void ReadMarket(SqliteService sqlite)
        {
            using var cmd = sqlite.CreateCommand();
            // Rows arrive sorted by kind, then id.
            cmd.CommandText = "SELECT kind,id,data FROM market_record ORDER BY kind,id";
            using var r = cmd.ExecuteReader();
            while (r.Read())
            {
                // For example, kind trade_listing with id 42 gives "market/trade_listing/42". This
                // key is used for issues and as the prefix of the sub-keys for stock, mail items
                // and currency.
                var kind = SqlText(r, 0); var id = SqlText(r, 1); var data = SqlText(r, 2); var key=$"market/{kind}/{id}";
                Measure("market_record", Encoding.UTF8.GetByteCount(data), true);
                Guard(key, () => {
                    using var doc=Json(data); var root=doc.RootElement;
                    // trade_sequence is exempt because its payload need not be an object, and its
                    // case below ignores it.
                    if(root.ValueKind!=JsonValueKind.Object && kind!="trade_sequence") throw new JsonException("Expected market row object.");
                    switch(kind)
                    {
                        case "trade_listing":
                            // Allowed field names are passed to Fields as one space-separated
                            // string.
                            Fields(root,"Sku Spu SellerId Entry Currency UnitPrice Quantity SaleTimeMs PublicUntilMs ExpiresAtMs SpecialType Item");
                            var seller=Long(root,"SellerId");var quantity=Long(root,"Quantity");
                            // The embedded Item must exist, its Stack must equal Quantity, and its
                            // Entry must equal the row's Entry. For example, Quantity 5 with Stack
                            // 4 throws.
                            if(!Try(root,"Item",out var li)||Long(li,"Stack")!=quantity||Long(li,"Entry")!=Long(root,"Entry")) throw new FormatException("Trade listing item/quantity mismatch.");
                            Item(li,Role(seller,key),EconomyCompartment.TradeListing,key,"");break;
                        case "trade_preorder":
                            Fields(root,"Id Sku Spu BuyerId Entry Quantity Price Currency TimeMs Sequence Status Hidden Item");
                            var status=Long(root,"Status");var qty=Long(root,"Quantity");var price=Long(root,"Price");if(status<0||status>5||qty<=0||price<=0) throw new FormatException("Invalid preorder status or price.");
                            // Only status 0 is counted, as qty*price of the given currency. For
                            // example, 3 at 100 gives 300. checked makes an overflowing product
                            // throw OverflowException instead of wrapping. Statuses 1 to 5 add
                            // nothing.
                            if(status==0) Currency(Long(root,"Currency"),checked(qty*price),Role(Long(root,"BuyerId"),key),EconomyCompartment.TradePreorder,key,"");break;
                        case "stall":
                            Fields(root,"Key Owner SystemId Scene LineNumber Title OwnerName Career Sex Level Area Appearance X Y Z OpenTime Timeout RestockTime MaxGrid NextItemId Ended EndMailId Stock Records Gains TaxRate");
                            // A stall needs a positive Owner or a positive SystemId. When both are
                            // set, the player owner wins on the next line.
                            var owner=Long(root,"Owner");var system=Long(root,"SystemId");if(owner<=0&&system<=0) throw new FormatException("Stall has no owner identity.");
                            var stallOwner=owner>0?Role(owner,key):new EconomyOwner(EconomyOwnerKind.System,Id(system));
                            if(!Try(root,"Stock",out var stock)) throw new JsonException("Stall stock missing.");int stockIndex=0;
                            // A negative Stack is always rejected. A zero Stack is rejected for
                            // player stalls but allowed for system stalls, where it records
                            // nothing. stockIndex is passed to Long with "Id" and advances once
                            // per entry. The Ended issue sits inside the loop, so an ended player
                            // stall raises it once for each stock entry.
                            foreach(var item in Elements(stock)){Fields(item,"Id Item Price Currency SystemConfig Bought");if(!Try(item,"Item",out var stockItem))throw new JsonException("Stall stock item missing.");var sqty=Long(stockItem,"Stack");if(sqty<0 || (sqty==0&&owner>0))throw new FormatException("Invalid player or negative stall stock.");var stockKey=$"{key}/{Long(item,"Id",stockIndex++)}";if(sqty>0)Item(stockItem,stallOwner,EconomyCompartment.Stall,stockKey,"");if(owner>0&&Bool(root,"Ended",false))Issue(EconomyIssueKind.Corruption,key,"Ended player stall retains stock.");}
                            break;
                        case "mail":
                            // Claimed mail is skipped entirely. Its items and currency are not
                            // counted and the migration check below is not run.
                            Fields(root,"Id RoleId TemplateId CreatedTime RemoveTime Read Claimed Items Currency ContentParams");if(Bool(root,"Claimed",false))break;
                            var recipient=Long(root,"RoleId");if(recipient<=0)throw new FormatException("Legacy mail recipient is invalid.");
                            // An empty or missing Id falls back to the row id, so the delivery
                            // lookup still has a message id.
                            var msgId=String(root,"Id","");if(msgId.Length==0)msgId=id;
                            // Items are keyed by position, as item-0, item-1 and so on.
                            var recipientOwner=Role(recipient,key);if(Try(root,"Items",out var items)){int mailItemIndex=0;foreach(var item in Elements(items))Item(item,recipientOwner,EconomyCompartment.LegacyMail,$"{key}/item-{mailItemIndex++}","");}
                            // Property names are currency ids. For example, {"2":500} records 500
                            // of currency 2 under "…/currency-2". A non-numeric name makes
                            // long.Parse throw.
                            if(Try(root,"Currency",out var currencies))foreach(var c in Properties(currencies))Currency(long.Parse(c.Name,CultureInfo.InvariantCulture),c.Value.GetInt64(),recipientOwner,EconomyCompartment.LegacyMail,$"{key}/currency-{c.Name}","");
                            // The lookup key is "{recipient}/{msgId}", for example "17/abc". A
                            // match flags Corruption, but the items and currency above have
                            // already been recorded.
                            if(_mailDeliveryKeys.Contains($"{recipient}/{msgId}"))Issue(EconomyIssueKind.Corruption,key,"Legacy row appears already migrated to canonical mailbox.");
                            break;
                        case "trade_history":
                            // Trade history is checked for shape only and adds no holdings.
                            Fields(root,"Id Sku Spu SellerId BuyerId Entry Quantity UnitPrice TimeMs Item");if(Try(root,"Item",out var hi))Fields(hi,"Guid Entry Stack Pack Sort Grid IsLocked Attrs StringAttrs BindType BindExpire ExpireTimeStamp Enchantments");break;
                        case "trade_sequence":
                            break;
                        default: Issue(EconomyIssueKind.UnknownSchema,key,"Unclassified market_record.kind.");break;
                    }
                });
            }
        }

        public void ReadState(SqliteService sqlite)
        {
            using var cmd=sqlite.CreateCommand();cmd.CommandText="SELECT key,value FROM server_state ORDER BY key";using var r=cmd.ExecuteReader();
            while(r.Read())
            {
                // Here Measure counts the key bytes plus the value bytes and is passed false,
                // unlike the other three tables, which pass true.
                var stateKey=SqlText(r,0);var value=SqlText(r,1);var key=$"server_state/{stateKey}";Measure("server_state",Encoding.UTF8.GetByteCount(stateKey)+Encoding.UTF8.GetByteCount(value),false);
                Guard(key, () => {
                    switch(stateKey)
                    {
                        // Only the exact yyyy-MM-dd form passes, so a value with a time part or a
                        // different separator fails.
                        case "season_start": if(!DateTime.TryParseExact(value,"yyyy-MM-dd",CultureInfo.InvariantCulture,DateTimeStyles.None,out _)) throw new FormatException("Invalid season start date.");break;
                        // NumberStyles.None rejects signs, whitespace and separators, and "0"
                        // fails the n<=0 test.
                        case "season_id": case "playbook": case "instance_sequence": if(!long.TryParse(value,NumberStyles.None,CultureInfo.InvariantCulture,out var n)||n<=0) throw new FormatException("Invalid positive server state counter.");break;
                        case "season_history":
                            using(var doc=Json(value)) foreach(var row in Properties(doc.RootElement)){
                                // Each history entry is keyed by a positive numeric id.
                                if(!long.TryParse(row.Name,NumberStyles.None,CultureInfo.InvariantCulture,out var historyId)||historyId<=0) throw new FormatException("Invalid season history key.");
                                Fields(row.Value,"Id PlayBook Start End");
                                // The entry's own Id must equal its key, and PlayBook must be
                                // positive.
                                if(Long(row.Value,"Id")!=historyId||Long(row.Value,"PlayBook")<=0) throw new FormatException("Season history identity mismatch.");
                                // GetDateTime throws when Start or End is not a parseable date
                                // string, and that is the whole check.
                                Prop(row.Value,"Start").GetDateTime();Prop(row.Value,"End").GetDateTime();
                            }break;
                        // Convert.FromBase64String throws FormatException on text that is not
                        // valid base64, before any proto check runs.
                        case "multi_dungeon_server": ValidateProto(Convert.FromBase64String(value), Romsg.DBMultiDungeonServerInfo.Descriptor,0);return;
                        case "flying_dragon": ValidateProto(Convert.FromBase64String(value), Romsg.DBFlyingDragonProduceInfo.Descriptor,0);return;
                        case "rank_rewards":
                            using(var doc=Json(value))foreach(var p in Properties(doc.RootElement)){
                                // Each property name must be an unsigned integer, and each value
                                // must be a 10-character yyyyMMddHH string. GetString throws if
                                // the value is not a JSON string or null.
                                if(!(long.TryParse(p.Name,NumberStyles.None,CultureInfo.InvariantCulture,out _) && p.Value.GetString() is { Length:10 } marker && DateTime.TryParseExact(marker,"yyyyMMddHH",CultureInfo.InvariantCulture,DateTimeStyles.None,out _))) throw new FormatException("Invalid rank reward settlement.");
                            }break;
                        default: Issue(EconomyIssueKind.UnknownSchema,key,"Unclassified server_state key.");break;
                    }
                });
            }
        }
        public void ReadFestival(SqliteService sqlite)
        {
            using var cmd=sqlite.CreateCommand();cmd.CommandText="SELECT cycle,state FROM festival_round ORDER BY cycle";using var r=cmd.ExecuteReader();
            while(r.Read())
            {
                long cycle=SqlLong(r,0); string key=$"festival_round/{Id(cycle)}"; var blob=SqlBlob(r,1); Measure("festival_round",blob.Length,true);
                // The cycle must be positive and match the JSON Cycle. Questions and Answers must
                // hold int64 values, because GetInt64 throws otherwise. Candidate keys must be
                // positive role ids, even though the variable is named rank, and each candidate's
                // Rank must be non-negative. Bet keys must be positive role ids with non-negative
                // int64 values. Finally, the whole root must deserialize into
                // FestivalService.Round under StrictJson and must not be null.
                Guard(key,()=>{using var doc=Json(blob);var root=doc.RootElement;Fields(root,"Cycle AnswerStart End Phase Question Deadline Questions Answers Candidates Bets Complete");if(cycle<=0||Long(root,"Cycle")!=cycle)throw new FormatException("Festival round cycle mismatch.");if(Try(root,"Questions",out var q))foreach(var v in Elements(q))v.GetInt64();if(Try(root,"Answers",out var a))foreach(var v in Elements(a))v.GetInt64();if(Try(root,"Candidates",out var candidates))foreach(var c in Properties(candidates)){if(!long.TryParse(c.Name,NumberStyles.None,CultureInfo.InvariantCulture,out var rank)||rank<=0)throw new FormatException("Invalid festival candidate role key.");Fields(c.Value,"Entered Eliminated GiveUp Rank");if(Long(c.Value,"Rank")<0)throw new FormatException("Negative festival rank.");}if(Try(root,"Bets",out var bets))foreach(var c in Properties(bets)){if(!long.TryParse(c.Name,NumberStyles.None,CultureInfo.InvariantCulture,out var betRole)||betRole<=0||c.Value.GetInt64()<0)throw new FormatException("Invalid festival bet history.");}if(JsonSerializer.Deserialize<FestivalService.Round>(root,StrictJson)==null)throw new JsonException("Null festival round.");});
            }
        }

        public void ReadActivityEves(SqliteService sqlite)
        {
            using var cmd=sqlite.CreateCommand();cmd.CommandText="SELECT activity_id,cycle_start,blob FROM activity_eve_global ORDER BY activity_id,cycle_start";using var r=cmd.ExecuteReader();
            while(r.Read())
            {
                // This check runs outside Guard, so a non-positive activity_id or cycle_start
                // throws out of ReadActivityEves and stops the remaining rows.
                var game=SqlLong(r,0);var season=SqlLong(r,1);if(game<=0||season<=0)throw new FormatException("Invalid season eve identity.");
                var key=$"activity_eve_global/{game}/{season}";var blob=SqlBlob(r,2);Measure("activity_eve_global",blob.Length,true);
                // The blob is checked against the DBSeasonEveInfo descriptor with the same
                // ValidateProto call used for the proto-valued server_state keys.
                Guard(key,()=>ValidateProto(blob,Romsg.DBSeasonEveInfo.Descriptor,0));
            }
        }
    }

}
