/*
 * Builds two panel views from account storage: a guild's page and a list of every stack of one
 * item or all items. The guild page joins the stored guild state with territory, league, online,
 * role-name and merit-board reads, then sorts members and totals their merit. Holdings come from
 * item rows, unclaimed mail, market listings and auctions, each tagged with where the stack sits.
 * Market sellers' names are resolved in a second name read after the stacks are collected.
 */
using System.Text;

using LansaNix.Panel;

using LansaNix.Server.Accounts;

using LansaNix.Server.Accounts.Persistence;

using LansaNix.Server.Game;



namespace LansaNix.Server.Http;



public sealed partial class PanelBackend : IPanelBackend

{

    /// <summary>
    /// Returns null when no guild state is read for the id, before any other read is made.
    /// </summary>
    public async Task<PanelGuildPage?> GuildAsync(long id)

    {

        var guild = await _accounts.ReadAsync<GuildStore.State>(new GuildReadPlan(GuildReadKind.Guild, id, ""));

        if (guild == null)

            return null;

        var territoryMap = await TerritoryAsync();

        var leagueState = await LeagueAsync();

        var online = (await OnlineRowsAsync()).Select(r => r.RoleId).ToHashSet();

        // A member missing from this read gets the default tuple, so its name falls back to the
        // stored member name and the two numbers become 0.
        var names = await _accounts.ReadAsync<Dictionary<long, (string, int, int)>>(new PanelRoleNamesRead([.. guild.Members.Keys]));

        // Members off the merit board count as 0 merit; negating merit in OrderBy puts the highest
        // first, then the third name value descending, then name ignoring case.
        var merit = (await _ranks.TopAsync(2102, MeritBoardRows)).ToDictionary(r => r.Item1, r => r.Item2);

        var members = guild.Members.Values

            .Select(m => (Member: m, Info: names.GetValueOrDefault(m.RoleId)))

            .OrderBy(m => -merit.GetValueOrDefault(m.Member.RoleId))

            .ThenByDescending(m => m.Info.Item3)

            .ThenBy(m => m.Info.Item1, StringComparer.OrdinalIgnoreCase)

            .Select(m => new PanelGuildMember(

                m.Info.Item1 ?? m.Member.Name,

                ClassName(m.Info.Item2),

                ClassIcon(m.Info.Item2),

                m.Info.Item3,

                PositionName(m.Member.Official),

                online.Contains(m.Member.RoleId),

                merit.GetValueOrDefault(m.Member.RoleId)))

            .ToList();

        // Zones or castles with no owner or defender fail the id test through the null-conditional
        // and are left out.
        var held = territoryMap.Zones

            .Where(z => z.Owner?.Id == id)

            .Select(z => new PanelHeldZone(z.Id, z.Name, z.Kind, z.MapId, z.Image))

            .ToList();

        var castles = territoryMap.Castles.Where(c => c.Defender?.Id == id).Select(c => c.Name).ToList();

        // Standing stays null when there is no league state or the guild has no entry in it.
        var standing = leagueState?.Guilds.GetValueOrDefault(id) is { } l

            ? new PanelLeagueStanding(l.Tier, TierName(l.Tier), l.Group, l.Place, l.Strength)

            : null;

        // Total merit is summed from the members, so anyone off the board adds 0.
        return new PanelGuildPage(

            GuildSummary(guild, territoryMap, leagueState),

            guild.Announce,

            DateTimeOffset.FromUnixTimeMilliseconds(guild.CreateTime),

            members,

            held,

            castles,

            standing,

            await GuildRanksAsync(id),

            members.Sum(m => m.Merit));

    }



    // Every stack of one item (of all items when no entry is given): bag, cart, worn,

    // mailed, on the market and at auction.

    private async Task<List<HeldStack>?> HoldingsAsync(long? entry)

    {

        var rows = await _accounts.ReadAsync<PanelHoldingsRows>(new PanelHoldingsRead(entry, HoldingKinds));

        var held = new List<HeldStack>();

        // Grid above 0 wins over pack: a row with Grid 3 in the cart pack is still "Worn".
        foreach (var i in rows.Items)

            held.Add(new HeldStack(i.Entry, i.Grid > 0 ? "Worn" : i.Pack == CartPack ? "Cart" : "Bag", i.Name, i.RoleId, i.Account, i.Stack, i.Guid));

        // When decoding a mailbox gives null, that box adds nothing.
        foreach (var box in rows.Mailboxes)

        {

            // A claimed letter is history: the panel shows what is actually held.

            var unclaimed = Decode<MailService.Mailbox>(Encoding.UTF8.GetString(box.Mailbox))?.Letters.Where(static l => !l.Claimed) ?? [];

            foreach (var letter in unclaimed)

            {

                // Attachments with a count of 0 and items with Guid 0 are skipped.
                held.AddRange(letter.Attachments.Where(a => a.Count > 0 && (entry == null || a.Entry == entry))

                    .Select(a => new HeldStack(a.Entry, "Mail", box.Name, box.RoleId, box.Account, a.Count)));

                held.AddRange(letter.Items.Where(i => i.Guid > 0 && (entry == null || i.Entry == entry))

                    .Select(i => new HeldStack(i.Entry, "Mail", box.Name, box.RoleId, box.Account, i.Stack, i.Guid)));

            }

        }

        // Market stacks carry the seller's character name where one is known.

        var sold = MarketStacks(rows.Market, c => entry == null || c == entry);

        // Role ids of 0 or below are not looked up; a seller not found keeps the owner
        // MarketStacks gave.
        var names = await _accounts.ReadAsync<Dictionary<long, (string, int, int)>>(new PanelRoleNamesRead([.. sold.Select(s => s.RoleId).Where(r => r > 0).Distinct()]));

        held.AddRange(sold.Select(s => s with { Owner = names.TryGetValue(s.RoleId, out var role) ? role.Item1 : s.Owner }));

        // Each auction counts as a single stack of 1, owned by "System" with role 0.
        held.AddRange(rows.Auctions.Where(a => entry == null || a.Entry == entry)

            .Select(a => new HeldStack(a.Entry, "Auction", "System", 0, "", 1)));

        return held;

    }

}
