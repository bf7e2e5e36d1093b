/*
 * Runs the guild territory auction and a battle glory tally. The clock handler opens each round's
 * auction record when its stage arrives, takes bids from legacy and current requests and from
 * automatic plans, and settles the round once its final end has passed. Every auction change is
 * made on a copy of the state that is then handed to CommitAsync. After a round settles,
 * QualifiedFor reads each zone's top seats. The glory part keeps per-role season and day counters,
 * plus a map of recent hits that decides who gets kill, assist and death awards.
 */
using System.Collections.Concurrent;
using System.Text.Json;
using Google.Protobuf;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Accounts;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class TerritoryWarsService : IGameTicker
{
    /// <summary>
    /// Flow: map the state to its auctioned zone, check eligibility, raise the guild's bid from its
    /// current amount, and reply. On success it refreshes the bidders and tells the guild's online
    /// members the finish time.
    /// </summary>
    private async Task LegacyBidAsync(GameSession s, TerritoryWarsAuctionReq req)
    {
        var zone = LegacyZone(req.StateId);
        var g = Own(s);
        var error = BidEligibility(s, g, Round(), zone, true, false);
        long[] changed = [];
        if (error == 0)
        {
            // The existing amount goes in as old. PlaceBidAsync refuses the bid if the entry no
            // longer matches this value, so a change made after this read fails instead of being
            // charged twice.
            var old = Round().Zones[zone].Entries.FirstOrDefault(e => e.GuildId == g.Id)?.Amount ?? 0;
            (error, changed) = await PlaceBidAsync(g.Id, zone, req.AuctionPrice, old, true, s);
        }
        var reply = new TerritoryWarsAuctionResp { Result = error };
        if (error == 0) reply.Info = LegacyInfo(req.StateId, Round().Zones[zone]);
        await Send(s, LegacyBid, reply);
        if (error == 0)
        {
            await AuctionChangedAsync(changed);
            // FinalEnd is held in seconds and multiplied by MsPerSecond for the notice.
            var notice = new TerritoryWarsAuctionFinishTimeNotify { GuildId = g.Id, StateId = req.StateId, FinishTime = Round().FinalEnd * MsPerSecond };
            await RoleFanout.EachAsync(_sessions.All().Where(x => x.Role != null && g.Members.ContainsKey(x.Role.Id)), member => Send(member, AuctionTimeNotify, notice));
        }
    }

    /// <summary>
    /// Lists each ranked bidder with its bid and bid time. The points it owns whose ZoneType is 3
    /// are marked with 1.
    /// </summary>
    private TerritoryWarsAuctionStateInfo LegacyInfo(int id, AuctionZone z)
    {
        var stateInfo = new TerritoryWarsAuctionStateInfo { StateId = id };
        foreach (var e in Ranked(z))
        {
            var g = _guildStore.Get(e.GuildId);
            // Guilds missing from the store are skipped, so the reply can list fewer guilds than
            // the zone has entries.
            if (g == null) continue;
            // Ceiling keeps a fractional worth from showing below the amount paid. With a unit of
            // 1 the amount passes unchanged: 1500 stays 1500.
            var info = new TerritoryWarsAuctionGuildInfo { GuildId = g.Id, GuildInfo = _guilds.Snapshot(g, 0), AuctionPrice = (long)Math.Ceiling(BidValue(e) / BidUnit(true)), AuctionTime = e.Time * MsPerSecond };
            // Owned points are looked up across the whole state, not only within this zone.
            foreach (var point in state.Owners.Where(p => p.Value == g.Id && ZoneType(p.Key) == 3))
                info.OccupyPointId[point.Key] = 1;
            stateInfo.GuildInfos[g.Id] = info;
        }
        return stateInfo;
    }

    private Task LegacyQueryAsync(GameSession s, GetTerritoryWarsAuctionInfoReq req)
    {
        var reply = new GetTerritoryWarsAuctionInfoResp { Info = new TerritoryWarsAuctionInfo() };
        // Before the clock's round opens, a fresh round is built but not stored, so the query
        // shows the seats and occupiers it would start with. The round number is clamped to 1..3.
        var round = Round() ?? NewRound(Math.Clamp(_clock.Current.Round, 1, 3));
        // Explicit state ids win over the zone filter. Without them, every auctioned zone whose
        // root equals ZoneId is used, or all zones when ZoneId is 0.
        var ids = req.StateId.Count > 0 ? req.StateId.ToArray() : round.Zones.Keys.Where(z => req.ZoneId == 0 || RootOf(z) == req.ZoneId).ToArray();
        // Ids go through LegacyZone, so a state whose parent is auctioned is answered with the
        // parent's bids under its own id. With no round open, LegacyZone keeps the id as given.
        foreach (var id in ids)
            if (round.Zones.TryGetValue(LegacyZone(id), out var zone))
                reply.Info.StateInfos[id] = LegacyInfo(id, zone);
        return Send(s, LegacyQuery, reply);
    }

    /// <summary>The auction record of the clock's round, null until that round's auction opens.</summary>
    private AuctionRound? Round() => state.Rounds.GetValueOrDefault(_clock.Current.Round);

    /// <summary>Bids are taken in the free and the final auction stages of each round.</summary>
    private static bool Bidding(int type) => type is 4 or 8 or 12 or 16 or 17 or 18;

    /// <summary>
    /// A round auctions the zones its battles are fought for: round one the parents of its points,
    /// later rounds the battle zones themselves. Each battle seats two guilds, and a zone's owner
    /// holds a seat as occupier without bidding. Bidding ends with the round's last auction stage.
    /// </summary>
    private AuctionRound NewRound(int round)
    {
        // Uses the end of the round's stage of type 16, 17 or 18, else of type 4, 8 or 12. With
        // neither it is 0, and since the clock handler settles when Now >= FinalEnd, such a round
        // settles on its next pass.
        var next = new AuctionRound { Round = round, FinalEnd = (_clock.RoundStage(round, 16, 17, 18) ?? _clock.RoundStage(round, 4, 8, 12))?.EndTime ?? 0 };
        // Round one takes the distinct parents, so two battle zones under one parent give one
        // auction zone.
        foreach (var id in BattleZones(round).Select(z => round == 1 ? Parent(z) : z).Distinct())
        {
            // Two seats per battle: a round-one parent with three battle zones has 6 seats, and a
            // later-round zone has 2.
            var zone = next.Zones[id] = new AuctionZone { Id = id, Seats = 2 * (round == 1 ? BattleZones(1).Count(z => Parent(z) == id) : 1) };
            // The owner enters with amount 0 as an occupier. Occupiers rank first, so it takes a
            // seat.
            if (OwnerOf(id) is > 0 and var owner) zone.Entries.Add(new BidEntry { GuildId = owner, Occupier = true, Time = _clock.Now });
        }
        return next;
    }

    /// <summary>A legacy request names a state: the round auctions either that state or its parent.</summary>
    private int LegacyZone(int stateId) => Round()?.Zones.ContainsKey(stateId) != false ? stateId : Parent(stateId);

    /// <summary>
    /// Why a guild may not bid on a zone now, or 0. An automatic plan may be set while the auction is
    /// still being prepared; bids wait for the free or final auction. A guild bids on one zone a round.
    /// </summary>
    private int BidEligibility(GameSession s, GuildStore.State? g, AuctionRound? round, int zone, bool legacy, bool auto)
    {
        var type = _clock.Current.Type;
        if (g is null) return 6001;
        if (!Right(g, s.Role!.Id, 25)) return 1204;
        if (g.Members.Count < Param("TerritoryAuctionMinGuildMemberCount", 20)) return 6129;
        // && binds tighter than ||, so auto only adds stage types 3, 7 and 11 to the bidding
        // stages.
        if (round is null || !(Bidding(type) || auto && type is 3 or 7 or 11)) return 6121;
        if (round.Settled) return 6127;
        if (!round.Zones.TryGetValue(zone, out var target)) return 6035;
        // An occupier already holds a seat on its zone. The two protocols report this with
        // different codes.
        if (target.Entries.Any(e => e.GuildId == g.Id && e.Occupier)) return legacy ? 6051 : 6126;
        // Any entry in another zone of the round, occupier or not, blocks the bid. Raising the bid
        // on the same zone stays allowed.
        return round.Zones.Values.Any(z => z.Id != zone && z.Entries.Any(e => e.GuildId == g.Id)) ? 6123 : 0;
    }

    /// <summary>Materials and auction materials count alike, so a bid is worth its amount.</summary>
    private static double BidUnit(bool legacy) => 1;
    /// <summary>
    /// Worth used for ranking and minimums; with the unit of 1 it equals the amount.
    /// </summary>
    private static double BidValue(BidEntry e) => e.Amount * BidUnit(e.Legacy);

    /// <summary>Occupiers first, then the higher bid, the higher escort score, the earlier bid and the lower guild id.</summary>
    private static IEnumerable<BidEntry> Ranked(AuctionZone z) => z.Entries.OrderByDescending(e => e.Occupier)
        .ThenByDescending(BidValue).ThenByDescending(e => e.EscortScore).ThenBy(e => e.Time).ThenBy(e => e.GuildId);

    /// <summary>
    /// The least a guild may bid on a zone: the minimum bid cost, and while other guilds hold every
    /// seat, one more than the lowest of them.
    /// </summary>
    private long Minimum(AuctionZone zone, long guildId, bool legacy)
    {
        // The floor comes from config and defaults to 1000.
        long least = Param("TerritoryAuctionMinBidCost", 1000);
        // The guild's own entry is excluded, so a raise is priced against the others only.
        // Occupiers rank first and count among the seated.
        var seated = Ranked(zone).Where(e => e.GuildId != guildId).Take(zone.Seats).ToArray();
        // With two seats held by an occupier and a 1500 bid, seated[^1] is the 1500 bid and the
        // minimum is 1501. With only one other entry, the floor applies.
        return seated.Length == 0 || seated.Length < zone.Seats ? least
            : Math.Max(least, (long)Math.Floor(BidValue(seated[^1]) / BidUnit(legacy)) + 1);
    }

    /// <summary>
    /// Raises a guild's bid on a zone of the clock's round from old to amount. The guild pays the
    /// difference from its materials (a legacy bid) or its auction materials, in the commit that
    /// records the bid. Returns the error and the guilds bidding on the zone.
    /// </summary>
    private async Task<(int, long[])> PlaceBidAsync(long guildId, int zone, long amount, long old, bool legacy, GameSession? actor)
    {
        // Every early return below comes before any deduction or entry change.
        var next = Copy(state);
        // Precondition: the clock's round and this zone exist, which callers check through
        // eligibility first; a missing key throws.
        var target = next.Rounds[_clock.Current.Round].Zones[zone];
        var entry = target.Entries.FirstOrDefault(e => e.GuildId == guildId);
        // Refuses the bid if the entry moved since the caller read old, or if it was placed
        // through the other protocol.
        if ((entry?.Amount ?? 0) != old || entry is not null && entry.Legacy != legacy) return (6124, []);
        // Old 1200 with a minimum of 1501 needs at least 1501.
        if (amount <= old || amount < Minimum(target, guildId, legacy)) return (legacy ? 6052 : 6122, []);
        if (_guildStore.Get(guildId) is not { } guild) return (6001, []);
        // Only the difference is charged: raising 1200 to 1600 costs 400.
        long cost = amount - old;
        if ((legacy ? guild.Materials : guild.AuctionMaterials) < cost) return (6128, []);
        // The stored guild object is charged directly and passed to the commit alongside the new
        // state.
        if (legacy) guild.Materials -= cost; else guild.AuctionMaterials -= cost;
        if (entry is null) target.Entries.Add(entry = new BidEntry { GuildId = guildId, Legacy = legacy });
        entry.Amount = amount;
        entry.Time = _clock.Now;
        // The escort score is taken at bid time and breaks ties after bid worth in Ranked.
        entry.EscortScore = GuildEscortScore(guildId, _clock.Current.Round);
        target.Bidded.Add(guildId);
        await CommitAsync(next, [guild], "auction-bid", actor, $"territory-auction-bid:{Epoch}:{_clock.Current.Round}:{zone}:{guildId}:{amount}");
        // Only non-occupier guilds are returned, so a bid brings occupiers no refresh or ranking
        // push.
        return (0, [.. target.Entries.Where(e => !e.Occupier).Select(e => e.GuildId)]);
    }

    /// <summary>After bids or a settlement moved guild funds: the guilds' resources are refreshed and
    /// their online members get the new ranking.</summary>
    private async Task AuctionChangedAsync(IEnumerable<long> guilds)
    {
        // Ids of 0 or less are dropped and duplicates collapse, so each guild is refreshed once.
        var ids = guilds.Where(id => id > 0).ToHashSet();
        foreach (var id in ids) await _guilds.RefreshResourceAsync(id);
        // Built once, and the same message goes to every member.
        var ranks = Ranks();
        await RoleFanout.EachAsync(_sessions.All().Where(x => x.Role != null && ids.Contains(OwnId(x))), member => Send(member, 84037, ranks));
    }

    /// <summary>
    /// Same flow as the legacy bid, but it is keyed by zone id and charges auction materials. The
    /// reply echoes the request even on failure.
    /// </summary>
    private async Task BidAsync(GameSession s, TerritoryAuctionBidReq req)
    {
        var g = Own(s);
        var error = BidEligibility(s, g, Round(), req.ZoneId, false, false);
        long[] changed = [];
        if (error == 0)
            (error, changed) = await PlaceBidAsync(g!.Id, req.ZoneId, req.BidAmount,
                Round()!.Zones[req.ZoneId].Entries.FirstOrDefault(e => e.GuildId == g.Id)?.Amount ?? 0, false, s);
        await Send(s, 84031, new TerritoryAuctionBidRes { Result = error, ZoneId = req.ZoneId, BidAmount = req.BidAmount });
        if (error == 0) await AuctionChangedAsync(changed);
    }

    private Task SendRanksAsync(GameSession s) => Send(s, 84032, Ranks());

    /// <summary>The clock round's auction: its phase, its end and each zone's bids in seat order.</summary>
    private TerritoryAuctionRankDataNtf Ranks()
    {
        var round = Round();
        var type = _clock.Current.Type;
        // Order matters: no round reads as unknown, and a settled round reads as settling even
        // during types 16 to 18. Types 16 to 18 read as final, other bidding types as free, and
        // anything else as preparation.
        var ranks = new TerritoryAuctionRankDataNtf
        {
            Phase = round is null ? TerritoryAuctionPhase.TerritoryPhaseUnknown : round.Settled ? TerritoryAuctionPhase.TerritoryPhaseSettling
                : type is 16 or 17 or 18 ? TerritoryAuctionPhase.TerritoryPhaseFinalAuction : Bidding(type) ? TerritoryAuctionPhase.TerritoryPhaseFreeAuction
                : TerritoryAuctionPhase.TerritoryPhasePreparation,
            FinishTime = (round?.FinalEnd ?? 0) * MsPerSecond,
        };
        // With no round, the zone list is empty.
        foreach (var zone in round?.Zones.Values.ToArray() ?? [])
        {
            var ranked = new TerritoryAuctionZoneRank { ZoneId = zone.Id, Seats = zone.Seats };
            ranked.Bids.AddRange(Ranked(zone).Select(e => new TerritoryAuctionBidInfo
                { GuildId = e.GuildId, BidAmount = e.Amount, BidTime = e.Time * MsPerSecond, Occupier = e.Occupier }));
            ranks.Zones.Add(ranked);
        }
        return ranks;
    }

    /// <summary>
    /// Styles other than 1 and 2 use the third key.
    /// </summary>
    private long AutoDelay(int style)
    {
        var key = style switch
        {
            1 => "TerritoryAuctionAutoBidDelayAggressive",
            2 => "TerritoryAuctionAutoBidDelaySteady",
            _ => "TerritoryAuctionAutoBidDelayStealth",
        };
        var range = ParamArray(key);
        // A config value of any other length gives 5. NextInt64 excludes its upper bound, hence
        // the +1: a range of 3 and 8 yields 3 through 8.
        return range.Length != 2 ? 5 : Random.Shared.NextInt64(range[0], range[1] + 1);
    }

    private async Task AutoSetAsync(GameSession s, TerritoryAutoBidSetReq req)
    {
        var g = Own(s);
        var error = BidEligibility(s, g, Round(), req.ZoneId, false, true);
        if (error == 0 && req.InitialBid < Param("TerritoryAuctionMinBidCost", 1000)) error = 6125;
        // The multiplier is in ten-thousandths. With the default 15000, an initial 1000 needs a
        // maximum of at least 1500. Decimal keeps the products from overflowing long.
        if (error == 0 && (req.MaxBid <= 0 || (decimal)req.MaxBid * 10000m < (decimal)req.InitialBid * Param("TerritoryAuctionMaxBidMinMultiplier", 15000)))
            error = 6130;
        if (error == 0 && ((int)req.Style < 1 || (int)req.Style > 3)) error = 82;
        if (error != 0)
        {
            await Error(s, AutoSet, error);
            return;
        }
        var next = Copy(state);
        // A new plan replaces the guild's earlier one. State 1 is active, 0 is stopped by cancel
        // or settlement, and 2 follows a failed attempt. The first run is due after a style delay.
        next.Rounds[_clock.Current.Round].Auto[g.Id] = new AutoBidPlan { Creator = s.Role.Id, Zone = req.ZoneId, Initial = req.InitialBid, Maximum = req.MaxBid, Style = (int)req.Style, State = 1, Next = _clock.Now + AutoDelay((int)req.Style) };
        await CommitAsync(next, null, "transition", null, null);
        await Send(s, AutoSet, new TerritoryAutoBidSetRes());
        await NotifyAutoGuildAsync(g.Id);
    }

    private async Task AutoCancelAsync(GameSession s, TerritoryAutoBidCancelReq req)
    {
        var g = Own(s);
        if (g == null || !Right(g, s.Role.Id, 25))
        {
            await Error(s, AutoCancel, 1204);
            return;
        }
        // Only a plan for the requested zone is cancelled. Otherwise nothing changes, but the
        // reply and the notice still go out.
        if (Round()?.Auto.TryGetValue(g.Id, out var plan) == true && plan.Zone == req.ZoneId)
        {
            var next = Copy(state);
            // The plan is kept with state 0 rather than removed, so members still see its
            // settings.
            next.Rounds[_clock.Current.Round].Auto[g.Id].State = 0;
            await CommitAsync(next, null, "transition", null, null);
        }
        await Send(s, AutoCancel, new TerritoryAutoBidCancelRes());
        await NotifyAutoGuildAsync(g.Id);
    }

    private Task NotifyAutoGuildAsync(long id) =>
        RoleFanout.EachAsync(_sessions.All().Where(x => x.Role != null && Own(x)?.Id == id), SendAutoAsync);

    /// <summary>
    /// A session without a guild or plan gets an empty notice.
    /// </summary>
    private Task SendAutoAsync(GameSession s)
    {
        var plan = Round()?.Auto.GetValueOrDefault(Own(s)?.Id ?? 0);
        var n = plan == null ? new TerritoryAutoBidSettingChangeNtf() : new TerritoryAutoBidSettingChangeNtf
        {
            ZoneId = plan.Zone, IsActive = (TerritoryAutoBidState)plan.State, InitialBid = plan.Initial,
            MaxBid = plan.Maximum, Style = (TerritoryAutoBidStyle)plan.Style,
        };
        return Send(s, 84036, n);
    }

    /// <summary>
    /// Three steps in order: open the clock round when an auction stage arrives, settle each
    /// unsettled round past its final end, then run the open round's due plans.
    /// </summary>
    private async Task AuctionClockAsync()
    {
        var stage = _clock.Current;
        // Types 3, 7 and 11 open the round too, since automatic plans may be set then.
        if ((stage.Type is 3 or 4 or 7 or 8 or 11 or 12 or 16 or 17 or 18) && !state.Rounds.ContainsKey(stage.Round))
        {
            var opened = Copy(state);
            opened.Rounds[stage.Round] = NewRound(stage.Round);
            await CommitAsync(opened, null, "transition", null, null);
        }
        foreach (var r in state.Rounds.Values.Where(r => !r.Settled && _clock.Now >= r.FinalEnd).ToArray())
        {
            var settled = Copy(state);
            settled.Rounds[r.Round].Settled = true;
            // The guilds the rule returns for refund go into the same commit as the settled flag.
            var refunds = ApplyAuctionResultRule(settled, settled.Rounds[r.Round]);
            // Settlement stops every plan of the round.
            foreach (var plan in settled.Rounds[r.Round].Auto.Values) plan.State = 0;
            await CommitAsync(settled, refunds, "auction-settlement", null, $"territory-auction-settle:{Epoch}:{r.Round}");
            await AuctionChangedAsync(refunds.Select(g => g.Id));
            foreach (var guild in r.Auto.Keys) await NotifyAutoGuildAsync(guild);
        }
        var round = Round();
        if (round == null || round.Settled || !Bidding(stage.Type)) return;
        // A plan is due when active and its Next is not after now, which includes equality.
        foreach (var (guildId, original) in round.Auto.Where(a => a.Value.State == 1 && !(a.Value.Next > _clock.Now)).ToArray())
        {
            var zone = Round().Zones[original.Zone];
            var entry = zone.Entries.FirstOrDefault(e => e.GuildId == guildId);
            // Takes the larger of initial and minimum, then the first configured step at or above
            // it within the maximum. With minimum 1501, initial 1000, steps 1000, 2000, 3000 and
            // maximum 2500, it bids 2000.
            var amount = Math.Max(original.Initial, Minimum(zone, guildId, false));
            var step = ParamArray("TerritoryAuctionAutoBidSteps").FirstOrDefault(v => v >= amount && v <= original.Maximum);
            if (step > 0) amount = step;
            var guild = _guildStore.Get(guildId);
            // Rights are checked for the plan's creator.
            var error = guild == null ? 6001 : !Right(guild, original.Creator, 25) ? 1204 :
                guild.Members.Count < Param("TerritoryAuctionMinGuildMemberCount", 20) ? 6129 : 0;
            long[] changed = [];
            // A bid is placed only while the guild has no entry in the zone.
            if (error == 0 && entry == null)
            {
                if (amount > original.Maximum) error = 6122;
                else (error, changed) = await PlaceBidAsync(guildId, zone.Id, amount, 0, false, null);
            }
            // Each processed plan gets a new due time. Any error sets state 2, so the plan is not
            // picked again.
            var next = Copy(state);
            var updated = next.Rounds[stage.Round].Auto[guildId];
            updated.Next = _clock.Now + AutoDelay(updated.Style);
            if (error != 0) updated.State = 2;
            await CommitAsync(next, null, "transition", null, null);
            if (changed.Length != 0) await AuctionChangedAsync(changed);
            await NotifyAutoGuildAsync(guildId);
        }
    }

    /// <summary>
    /// Guilds seated for a territory in a settled round, filtered by the rule results recorded for
    /// the round's final stage when present.
    /// </summary>
    private long[] QualifiedFor(int territory, int? roundId = null)
    {
        var id = roundId ?? Math.Clamp(_clock.Current.Round, 1, 3);
        if (!state.Rounds.TryGetValue(id, out var round) || !round.Settled) return [];
        // In round one, a territory whose ZoneType is not 2 is looked up through its parent.
        var target = id == 1 && ZoneType(territory) != 2 ? Parent(territory) : territory;
        if (!round.Zones.TryGetValue(target, out var zone)) return [];
        var guilds = Ranked(zone).Take(zone.Seats).Select(x => x.GuildId).Distinct().ToArray();
        // Rule 0 when the final stage is missing.
        var rule = _clock.RoundStage(id, new[] { 16, 17, 18 })?.ResultRule ?? 0;
        if (state.RuleResults.TryGetValue(rule, out var passed)) guilds = guilds.Where(passed.Contains).ToArray();
        if (id != 1) return guilds;
        // In round one, the seated guilds are dealt over the parent's type-3 points sorted by id.
        // With points a and b and guilds g0 to g3, a gets g0 and g2, and b gets g1 and g3.
        var points = Zones.Where(p => Parent((int)Id(p)) == target && GameData.Int(p, "_iType") == 3).Select(p => (int)Id(p)).Order().ToArray();
        var index = Array.IndexOf(points, territory);
        // A territory not among those points gets every guild.
        return index >= 0 ? guilds.Where((_, i) => i % points.Length == index).ToArray() : guilds;
    }

    /// <summary>
    /// When unset, IsSpecialRank is never computed.
    /// </summary>
    public Func<long,Task<int>> GloryBoardRank { get; set; }
    private BattleGloryRules GloryRules => _gloryRules ??= new(_data);
    /// <summary>
    /// Day number of the date DailyActivityService.GameDay gives for the local clock, used to reset
    /// daily counters.
    /// </summary>
    private int GloryDay => DateOnly.FromDateTime(DailyActivityService.GameDay(_clock.LocalNow.DateTime)).DayNumber;

    /// <summary>
    /// A record from another epoch is archived under that epoch, and the current one is restored
    /// from the archive or created. A new day clears the day gain and counts.
    /// </summary>
    private GloryState Glory(RoleState role)
    {
        var item = role.Glory;
        if (item.Epoch != Epoch)
        {
            // A record with an empty epoch is dropped rather than archived.
            if (item.Epoch.Length > 0) role.GlorySeasons[item.Epoch] = item;
            role.Glory = role.GlorySeasons.Remove(Epoch, out var next) ? next : new GloryState { Epoch = Epoch };
            item = role.Glory;
        }

        if (item.Day != GloryDay)
        {
            item.Day = GloryDay;
            item.DayGain = 0;
            item.Counts.Clear();
        }
        return item;
    }

    private async Task SyncGloryAsync(GameSession s)
    {
        var owner = s.Role;
        if (owner is null || s.Progress is null || s.TerritoryWars is not { } role ||
            !_functions.IsOpen(s, 7205)) return;
        var glory = SeasonGlory(role, Epoch);
        var info = new DBBattleGloryInfo
        {
            CurRankId = glory?.Rank ?? 1,
            DayGainScore = glory?.Day == GloryDay ? glory.DayGain : 0,
        };
        foreach (var id in glory?.Claimed ?? []) info.RankRewardReceiveInfo[id] = 1;
        // The board rank is awaited only when a champion is possible for the rank.
        if (glory is not null && GloryBoardRank is { } rank && GloryRules.ChampionPossible(glory.Rank))
            info.IsSpecialRank = GloryRules.IsChampion(glory.Rank, await rank(owner.Id));
        // Checked after the await, so a session that switched roles meanwhile does not get the old
        // role's data.
        if (ReferenceEquals(s.Role, owner))
            await CharacterService.SyncAsync(s, GlorySync, info);
    }

    private static GloryState SeasonGlory(RoleState role, string epoch) =>
        role.Glory.Epoch == epoch ? role.Glory : role.GlorySeasons.GetValueOrDefault(epoch);

    /// <summary>
    /// An empty epoch, or a deserialized value of null, yields 0.
    /// </summary>
    public static long GloryPointsOf(byte[] territoryWars, string epoch) =>
        epoch.Length > 0 && JsonSerializer.Deserialize<RoleState>(territoryWars) is { } role
            ? SeasonGlory(role, epoch)?.Points ?? 0 : 0;
    public long GloryPoints(GameSession s)
    {
        // -1 separates a session with no loaded state from a role with 0 points.
        if (s.TerritoryWars is not { } role) return -1;
        return SeasonGlory(role, Epoch)?.Points ?? 0;
    }
    private BattleGloryBase? GloryMap(GameSession s) => s.InstanceId == 0 && s.LineNumber == 1 ?
        BattleGloryBase.Get(_data, s.SceneEntry) : null;
    private static long GloryPower(GameSession s) => PowerService.Total(PowerService.Current(s));
    /// <summary>
    /// Records hits keyed by target, then source, with the hit time. Each new hit prunes that
    /// target's hits older than 10000 ms, the same window used for assists.
    /// </summary>
    private Task GloryHitAsync(GameSession source, GameSession target, long amount, bool lethal)
    {
        if (amount <= 0 || source.Role is not { } s || target.Role is not { } t || GloryMap(source) is null)
            return Task.CompletedTask;
        var now = MonsterService.NowMs;
        if (!_gloryHits.TryGetValue(t.Id, out var hits)) _gloryHits[t.Id] = hits = [];
        foreach (var expired in hits.Where(h => now - h.Value > 10000).Select(h => h.Key).ToArray()) hits.Remove(expired);
        hits[s.Id] = now;
        return Task.CompletedTask;
    }
    /// <summary>
    /// The leaving role's own hit map goes, its hits on others are removed, and maps left empty are
    /// deleted.
    /// </summary>
    private Task GloryLeavingAsync(GameSession s)
    {
        if (s.Role is not { } role || _gloryHits.Count == 0) return Task.CompletedTask;
        _gloryHits.Remove(role.Id);
        foreach (var (victim, hits) in _gloryHits.ToArray())
            if (hits.Remove(role.Id) && hits.Count == 0) _gloryHits.Remove(victim);
        return Task.CompletedTask;
    }
    /// <summary>
    /// Awards kill glory to the killer, and assist glory to each hostile player still in the scene
    /// who hit the victim within 10000 ms. The victim gets death glory.
    /// </summary>
    private async Task GloryKilledAsync(GameSession killer, GameSession victim)
    {
        if (killer.Role is not { } k || victim.Role is not { } v) return;
        // Removed before the map and hostility checks, so a kill outside a glory map still clears
        // the victim's hits.
        _gloryHits.Remove(v.Id, out var hits);
        if (GloryMap(killer) is not { } map || !WorldHostile(killer, victim)) return;
        var now = MonsterService.NowMs;
        var victimPower = GloryPower(victim);
        var players = _world.PlayersIn(killer.WorldScene).Where(p => p.Role != null).ToDictionary(p => p.Role!.Id);
        var helpers = (hits ?? []).Where(h => h.Key != k.Id && now - h.Value <= 10000)
            .Select(h => players.GetValueOrDefault(h.Key)).OfType<GameSession>().Where(p => WorldHostile(p, victim)).Select(p => (p, power: GloryPower(p))).ToArray();
        var killerPower = GloryPower(killer);
        // Passes victim power minus the earner's: 12000 against 10000 gives 2000, and a weaker
        // victim gives a negative value.
        await AwardGloryAsync(killer, GloryKind.Kill, v.Id, map.KillBase, victimPower - killerPower);
        foreach (var (p, power) in helpers)
            await AwardGloryAsync(p, GloryKind.Assist, v.Id, map.AssistBase, victimPower - power);
        // The death award takes no power difference.
        await AwardGloryAsync(victim, GloryKind.Death, k.Id, map.DeathBase);
    }
}
