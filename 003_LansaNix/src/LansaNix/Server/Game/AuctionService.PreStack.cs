/*
 * Answers a pre-auction stack query by grouping the open lots that match the requested auction
 * type and source by item entry. Inside a session auction scope, it builds one stack per entry
 * with the caller's own lot count, earliest end time, state and stored prebuy count. Each lot in a
 * stack carries its auto-bid details, taken from the caller's own auto lot or from a pending
 * prebuy. The response is sent only after the scope is disposed, using the role id and attachment
 * read before the scope was entered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using System.Threading.Channels;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Game.Ownership;
namespace LansaNix.Server.Game;
public sealed partial class AuctionService : IHostedService
{
    public async Task PreStackAsync(GameSession s, Romsg.PreAuctionItemStackQueryReq req)
    {
        long requestRole = s.Role?.Id ?? 0;
        AttachmentLease attachment = s.Attachment;
        Romsg.PreAuctionItemStackQueryRes res;
        using (var scope = await EnterSessionAuctionAsync(s, "auction/prestack-read", id => RoleKeys([id])))
        {
            res = new();
            // Pending prebuys are keyed by the lot id they target, so that each lot lookup below
            // is direct; two prebuys with the same RequestedId make ToDictionary throw.
            var pending = _store.Prebuys(true).Where(p => p.Type == req.AuctionType && p.SrcType == RowSrc(req.AuctionType, (int)req.SrcType)).ToDictionary(p => p.RequestedId);
            foreach (var group in _store.OpenItems().Where(i => i.Type == req.AuctionType && i.SrcType == RowSrc(req.AuctionType, (int)req.SrcType)).GroupBy(i => (long)i.Entry))
            {
                // FirstEndTime is the earliest end among lots that already have a bidder (Owner !=
                // 0), and otherwise the earliest end among all lots. For example, ends 50 (owner
                // 0) and 80 (owner 7) give 80 and Bidding.
                var stack = new Romsg.PreAuctionItemStack { ItemId = group.Key, OwnCount = group.LongCount(i => i.Owner == s.Role!.Id), FirstEndTime = group.Any(i => i.Owner != 0) ? group.Where(i => i.Owner != 0).Min(i => i.End) : group.Min(i => i.End), State = group.Any(i => i.Owner != 0) ? Romsg.AuctionState.Bidding : Romsg.AuctionState.Public };
                string key = PrebuyKey(req.AuctionType, RowSrc(req.AuctionType, (int)req.SrcType), (int)group.Key);
                stack.PreBuyNum = s.Auction?.PreBuyNum.GetValueOrDefault(key) ?? 0;
                foreach (var lot in group)
                {
                    bool hasPrebuy = pending.TryGetValue(lot.Id, out AuctionStore.Prebuy? prebuy);
                    // The caller's own auto lot reports its reserve, and otherwise a pending
                    // prebuy reports its unit price; with neither the price is 0, which leaves
                    // AutoBidding null on the next line.
                    int prebuyPrice = lot.Owner == s.Role!.Id && lot.Auto ? lot.Reserve : hasPrebuy ? prebuy!.UnitPrice : 0;
                    stack.PreAuctionItem[lot.Id] = new() { AuctionId = lot.Id, BiddingPrice = lot.Price, OwnerId = lot.Owner, SelfIsAutoBidding = lot.Owner == s.Role!.Id && lot.Auto || hasPrebuy, AutoBidding = prebuyPrice <= 0 ? null : new() { RoleId = s.Role.Id, MaxPrice = prebuyPrice, BiddingTime = lot.LastBid, IsPaused = lot.AutoPaused } };
                }
                res.PreItems[group.Key] = stack;
            }
        }
        await SendSessionAuctionAsync(s, requestRole, attachment, PreStack, res);
    }
}
