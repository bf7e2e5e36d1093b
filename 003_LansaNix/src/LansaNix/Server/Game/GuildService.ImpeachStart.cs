/*
 * Starts a guild impeachment vote for the calling member. Eligibility is checked in a fixed order,
 * the vote is written onto the guild state, and an optional item fee is charged. A result code is
 * then sent back. On success the vote either resolves at once, when the starter's own response
 * already meets the need, or is pushed to clients and mailed out. ImpeachScope carries the
 * session, guild and fee into the delegates handed to the item exchange and the member filter.
 */
using System.Security.Cryptography;
using System.Text.Json;
using Microsoft.Extensions.Hosting;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using Romsg;
using LansaNix.Server.Net;

namespace LansaNix.Server.Game;

public sealed partial class GuildService
{
    /// <summary>
    /// Every member takes the acting session, and machines are identified by long ids.
    /// </summary>
    public interface IWarMachineSite
    {
        int CheckPlace(GameSession builder, System.Text.Json.JsonElement cannon, Romsg.Vec3 pos);
        System.Threading.Tasks.Task BuildStateAsync(GameSession builder, Romsg.BuildCannonState state);
        System.Threading.Tasks.Task<long> RaiseAsync(GameSession builder, System.Text.Json.JsonElement cannon, Romsg.Vec3 pos, float face);
        System.Threading.Tasks.Task<long> RaiseVehicleAsync(GameSession owner, int npcId);
        bool Standing(long machine);
        System.Threading.Tasks.Task RemoveAsync(long machine);
        System.Threading.Tasks.Task<bool> RaiseRepairZoneAsync(GameSession user, int item, long skill);
    }

    /// <summary>What ImpeachAsync's callbacks share: the service, the starter, the guild and the fee.</summary>
    private sealed class ImpeachScope
    {
        public GuildService service = null!;
        public GameSession s = null!;
        public GuildStore.State? g;
        /// <summary>
        /// Read as [item id, amount]; an empty or one-element array means no fee.
        /// </summary>
        public long[] cost = [];

        // The paid path saves the started vote in the fee's transaction.
        public void SaveVote(RoleItemPlanBuilder tx) => service._store.EnlistSave(g!, tx, "Guild disappeared during impeach.");

        // The call mail goes to every member but the starter, who has the start mail.
        public bool NotStarter(long member) => member != s.Role!.Id;
    }

    private async System.Threading.Tasks.Task ImpeachAsync(GameSession s)
    {
        GuildService.ImpeachScope scope = new GuildService.ImpeachScope();
        scope.service = this;
        scope.s = s;
        scope.g = Own(scope.s);
        long now = NowMs();
        // Defaults to 30 of ImpeachItem unless the setting overrides it.
        scope.cost = Setting("ActiveImpeachMoney", new long[] { ImpeachItem, 30L });
        GuildStore.State g = scope.g;
        GuildStore.Member member = g == null
            ? null
            : System.Collections.Generic.CollectionExtensions.GetValueOrDefault(
                g.Members, scope.s.Role.Id);

        // The first failing check decides the code. For example, with the default join setting of
        // 10080 minutes (604,800,000 ms), a member who joined five days ago gets 474.
        int result = g == null || member == null ? 462
            : Impeaching(g) ? 478
            : member.Official == 1 ? 475
            : now - member.EnterTime < Setting("ActiveImpeachJoinDay", new long[] { 10080L })[0] * 60000L ? 474
            : now < g.NextImpeachMs ? 472
            : !CanImpeach(g) ? 473
            : 0;

        // The vote fields are set before the fee is taken so that SaveVote persists them inside
        // the exchange.
        if (result == 0)
        {
            g.ImpeachOwner = scope.s.Role.Id;
            // The default of 60 minutes gives an end time of now plus 3,600,000 ms.
            g.ImpeachEndMs = now + Setting("ActiveImpeachTime", new long[] { 60L })[0] * 60000L;
            g.ImpeachNeed = ImpeachNeed(g);
            // The starter counts as the first responder.
            g.ImpeachResponders = new System.Collections.Generic.List<long>(1) { scope.s.Role.Id };

            bool hasCost = scope.cost.Length >= 2 && scope.cost[1] > 0L;
            bool paid;
            if (!hasCost)
            {
                paid = true;
            }
            else
            {
                System.Collections.Generic.List<InvItem> taken = await _character.ExchangeLockedAsync(
                    scope.s,
                    [((int)scope.cost[0], scope.cost[1])],
                    System.Array.Empty<(int, int)>(),
                    null, true, true,
                    new System.Action<RoleItemPlanBuilder>(scope.SaveVote),
                    0L, null,
                    default(System.Nullable<(InvItem, System.Collections.Generic.Dictionary<int, long>)>),
                    null, null, null, 0L, 0L, null, true, null, null, null, null, null);
                // A null return from the exchange is treated as not paid.
                paid = taken != null;
            }

            // Without a fee there is no exchange transaction, so the guild is saved here instead.
            if (paid && !hasCost)
            {
                await SaveGuildAsync(g, null, null);
            }

            // The in-memory vote is cleared so a failed payment leaves no vote open.
            if (!paid)
            {
                g.ImpeachOwner = 0L;
                g.ImpeachEndMs = 0L;
                g.ImpeachNeed = 0;
                g.ImpeachResponders = new System.Collections.Generic.List<long>();
                result = 154;
            }
        }

        // The reply goes out for failures and successes alike, before any resolution or mail.
        await scope.s.SendGameAsync(Peach, new Romsg.GuildPeachResp { Result = result });
        if (result != 0)
        {
            return;
        }

        // When the need is one or less, the starter alone meets it, so the vote resolves now and
        // no mail is sent.
        if (Impeaching(g) && g.ImpeachResponders.Count >= g.ImpeachNeed)
        {
            await ResolveImpeachAsync(g, true);
            return;
        }

        await PushPeach(g);

        string ownerName = g.Members[g.ImpeachOwner].Name;
        string masterName = MasterName(g);
        long hours = ImpeachHours;

        // The key combines guild id, end time and a suffix, so start and call mails for one vote
        // get distinct keys.
        await GuildMailAsync(
            [g.ImpeachOwner],
            ImpeachMail(5),
            $"guild-impeach:{g.Id}:{g.ImpeachEndMs}:start",
            new object[] { hours, (long)g.ImpeachNeed });

        await GuildMailAsync(
            System.Linq.Enumerable.Where(
                g.Members.Keys,
                new System.Func<long, bool>(scope.NotStarter)),
            ImpeachMail(6),
            $"guild-impeach:{g.Id}:{g.ImpeachEndMs}:call",
            new object[] { ownerName, masterName, hours, (long)g.ImpeachNeed, ownerName });
    }
}
