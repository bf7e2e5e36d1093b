using System.Text.Json;
using Microsoft.Data.Sqlite;
using LansaNix.Tests.Server.Host;
using static LansaNix.Tests.Server.ServerFixture;

namespace LansaNix.Tests.Server.Game.Economy;

/// <summary>
/// Items and the economy as the stand-in client plays them on the shared server: a GM role gets items, uses,
/// equips and refines them, combines, dismantles and crafts, sockets a card, changes coin into gold, makes a pet
/// and sets it up, lists one at the exchange and opens a world auction lot; a second role buys both,
/// buys at the NPC shop and at the vendor stall; and what it can't pay or doesn't own is refused.
/// </summary>
[Collection("server")]
public sealed class EconomyJobTests(ServerFixture server)
{
    private const int Potion = 1000000, Knife = 2010121, Shirt = 2550120, Gel = 3000001, PetPiece = 3300001, Card = 4010001, Pet = 1001;

    private static async Task<string> SignInAsync(LiveClient client)
    {
        var id = (await client.ReplyAsync(1006)).GetProperty("roleBaseInfo").GetProperty("id").GetString()!;
        client.Send("1007", $$"""{"id":"{{id}}"}""");
        return id;
    }

    /// <summary>The guid of the bag item of this entry, once an items sync (5009) has told it.</summary>
    internal static async Task<string> GuidAsync(LiveClient client, int entry)
    {
        static IEnumerable<JsonElement> Walk(JsonElement e) => e.ValueKind switch
        {
            JsonValueKind.Object => e.EnumerateObject().SelectMany(p => Walk(p.Value)).Prepend(e),
            JsonValueKind.Array => e.EnumerateArray().SelectMany(Walk),
            _ => [],
        };
        static bool Held(JsonElement e, int entry) =>
            e.TryGetProperty("itemEntry", out var x) && x.GetInt32() == entry && e.TryGetProperty("itemGuid", out _);
        var sync = await client.ReplyAsync(5009, b => Walk(b).Any(e => Held(e, entry)));
        return Walk(sync).First(e => Held(e, entry)).GetProperty("itemGuid").GetString()!;
    }

    [Fact]
    public async Task A_role_gets_uses_equips_refines_and_lists_items_and_a_second_role_buys_at_the_exchange_auction_shop_and_stall()
    {
        using var seller = new LiveClient(server, ServerFixture.Gm, "1006", """{"roleName":"Ecoseller","career":1000,"sex":1}""");
        using var buyer = new LiveClient(server, "ecobuyer", "1006", """{"roleName":"Ecobuyer","career":1000,"sex":1}""");
        await Task.WhenAll(SignInAsync(seller), SignInAsync(buyer));

        // The buyer starts with 1000 gold: 10 for a shop potion, so 200 of them are refused; 5 at the stall.
        buyer.Send("30005", """{"sceneId":"10111"}""");
        buyer.Send("82332", """{"commodityId":101,"count":1,"price":10,"npcId":"10002"}""");
        buyer.Send("82332", """{"commodityId":101,"count":200,"price":10,"npcId":"10002"}""");
        buyer.Send("33406", """{"SystemStallID":"1","stallsItemID":"1","num":1,"price":5}""");

        foreach (var command in new[] { $"!item {Potion} 1", $"!item {Gel} 5", "!item 2 10", $"!item {Card} 1", $"!item {PetPiece} 10", $"!worldauction open {Potion}" })
            seller.Send("1031", $$"""{"data":"{{command}}"}""");
        seller.Send("31323", $$"""{"itemGuid":"{{await GuidAsync(seller, Potion)}}","itemCount":1}""");
        seller.Send("31323", """{"itemGuid":"1","itemCount":1}""");
        seller.Send("31400", $$"""{"pos":"EquipGridType_MainHand","itemGUID":"{{await GuidAsync(seller, Knife)}}"}""");
        seller.Send("31405", """{"equipPos":"EquipGridType_MainHand"}""");
        // The exchange's listing fee is paid in coin (2).
        seller.Send("32613", $$"""{"itemGuid":"{{await GuidAsync(seller, Gel)}}","itemPrice":10,"currencyType":1,"quantity":2}""");
        // A card goes into the knife's first socket (the second is shut), coin changes into gold, two gel make a potion
        // (fifty are refused), ten pieces make the slime pet (a second is refused as owned) and it goes to battle.
        var card = await GuidAsync(seller, Card);
        seller.Send("31406", $$"""{"equipPos":1,"cardGuid":"{{card}}","slotIndex":2}""");
        seller.Send("31406", $$"""{"equipPos":1,"cardGuid":"{{card}}","slotIndex":1}""");
        seller.Send("2005", """{"itemId":2,"count":1}""");
        seller.Send("31326", $$"""{"itemId":{{Potion}},"itemCount":1}""");
        seller.Send("31326", $$"""{"itemId":{{Potion}},"itemCount":50}""");
        seller.Send("33308", $$"""{"petId":{{Pet}}}""");
        seller.Send("33308", $$"""{"petId":{{Pet}}}""");
        seller.Send("33311", $$"""{"petId":{{Pet}},"source":0,"target":1,"sourceSlotIndex":0,"targetSlotIndex":1}""");
        Assert.Equal(Potion, (await seller.ReplyAsync(31323)).GetProperty("itemId").GetInt32());
        Assert.Equal(150, Result(await seller.ReplyAsync(31323, r => Result(r) != 0))); // an item it doesn't own
        Assert.Equal(Knife, (await seller.ReplyAsync(31400)).GetProperty("item").GetProperty("itemEntry").GetInt32());
        Assert.Equal(1, (await seller.ReplyAsync(31405)).GetProperty("refineLv").GetInt32());
        Assert.Equal(0, Result(await seller.ReplyAsync(32613)));

        Assert.Equal(1, (await buyer.ReplyAsync(82332)).GetProperty("buyTimes").GetInt32());
        Assert.Equal(192, Result(await buyer.ReplyAsync(82332, r => Result(r) != 0))); // not enough gold
        Assert.Equal(0, Result(await buyer.ReplyAsync(33406)));
        buyer.Send("82000", """{"auctionType":"WORLD","startIndex":0,"endIndex":100}""");
        var lot = (await buyer.ReplyAsync(82000)).GetProperty("auctions").EnumerateArray()
            .Last(l => l.GetProperty("itemId").GetInt32() == Potion && l.GetProperty("state").GetString() == "BIDDING").GetProperty("auctionId").GetString();
        buyer.Send("82001", $$"""{"auctionId":"{{lot}}","price":500,"opType":"FIXED"}""");
        buyer.Send("32619", $$"""{"spuId":"spu-{{Gel}}","totalQuantity":2,"price":10,"totalPrice":20,"itemId":{{Gel}}}""");
        Assert.Equal("SETTLED", (await buyer.ReplyAsync(82001)).GetProperty("auctionItem").GetProperty("state").GetString());
        Assert.Equal(0, Result(await buyer.ReplyAsync(32619)));

        // The buyer's shirt breaks into two gel, and gel and gold craft a knife; each is refused once (not owned, no
        // rank 2 recipe), as is coin it hasn't got.
        buyer.Send("31327", $$$"""{"decomposeItem":{"{{{await GuidAsync(buyer, Shirt)}}}":1}}""");
        buyer.Send("31327", """{"decomposeItem":{"1":1}}""");
        buyer.Send("31409", """{"rank":1,"subtype":1}""");
        buyer.Send("31409", """{"rank":2,"subtype":1}""");
        buyer.Send("2005", """{"itemId":2,"count":1}""");
        Assert.Equal(1811, Result(await seller.ReplyAsync(31406)));
        Assert.Equal(Card, (await seller.ReplyAsync(31406, r => Result(r) == 0)).GetProperty("cardInfo").GetProperty("itemEntry").GetInt32());
        Assert.Equal(0, Result(await seller.ReplyAsync(2005)));
        Assert.Equal((0, 154), (Result(await seller.ReplyAsync(31326)), Result(await seller.ReplyAsync(31326, r => Result(r) != 0))));
        Assert.Equal((0, 1851), (Result(await seller.ReplyAsync(33308)), Result(await seller.ReplyAsync(33308, r => Result(r) != 0))));
        Assert.Equal(Pet, (await seller.ReplyAsync(33311)).GetProperty("setUpPets").GetProperty("1").GetInt32());
        Assert.Equal((0, 150), (Result(await buyer.ReplyAsync(31327)), Result(await buyer.ReplyAsync(31327, r => Result(r) != 0))));
        Assert.Equal(Knife, (await buyer.ReplyAsync(31409)).GetProperty("item").GetProperty("itemEntry").GetInt32());
        Assert.Equal(661, Result(await buyer.ReplyAsync(31409, r => Result(r) != 0)));
        Assert.Equal(192, Result(await buyer.ReplyAsync(2005)));
    }

    [Fact]
    public async Task A_letter_of_one_potion_is_refused_when_every_item_slot_holds_a_full_stack()
    {
        // The new role's 20 potions and 9880 more make 100 stacks of 99: the item tab's whole capacity.
        string id = await server.CreateRoleAsync(ServerFixture.Gm, "Fullbag");
        var (_, frames) = await server.ClientAsync(ServerFixture.Gm, [.. Core.RoleJourneyTests.Enter(id),
            .. Enumerable.Range(0, 10).SelectMany(i => new[] { "1031", $$"""{"data":"!item {{Potion}} {{(i < 9 ? 999 : 889)}}"}""" }),
            "1031", $$"""{"data":"!mail Full {{Potion}} 1"}"""]);
        string mail = Replies(frames, 83270).Last().GetProperty("content").GetString()!.Split(' ')[1];
        (_, frames) = await server.ClientAsync(ServerFixture.Gm, [.. Core.RoleJourneyTests.Enter(id), "31602", $$"""{"mailUid":["{{mail}}"]}"""]);
        Assert.Equal(159, Result(Replies(frames, 31602).Single()));
    }

    [Fact]
    public async Task An_expired_black_market_stall_of_a_gone_guild_goes_to_recovery_beside_recovery_stalls_stored_without_an_id()
    {
        string id = await server.CreateRoleAsync("ecomarket", "Marketeer");
        // The role's stall has expired and its guild 901 is gone; guild 902's two recovery stalls were stored without an id.
        using (var db = new SqliteConnection($"Data Source={Path.Combine(server.DataDir, "lansanix.db")};Pooling=False"))
        {
            db.Open();
            using var seed = db.CreateCommand();
            seed.CommandText = "INSERT INTO guild_market(id,state) VALUES(1,$state) ON CONFLICT(id) DO UPDATE SET state=$state";
            seed.Parameters.AddWithValue("$state", System.Text.Encoding.UTF8.GetBytes($$"""
                {"Stalls":[{"Id":"stall-1","GuildId":901,"SellerRoleId":{{id}},"UnitPrice":10000,"TotalCount":10,"RemainCount":10,"ExpiresMs":1}],
                 "RecoveryStalls":[{"GuildId":902,"UnitPrice":10000,"TotalCount":10,"RemainCount":4},{"GuildId":902,"UnitPrice":10000,"TotalCount":10,"RemainCount":6}]}
                """));
            seed.ExecuteNonQuery();
        }
        // Any black market request of the seller claims its expired stall first.
        var (exit, _) = await server.ClientAsync("ecomarket", [.. Core.RoleJourneyTests.Enter(id), "83900", "\"\""]);
        Assert.Equal(0, exit);
        using var read = new SqliteConnection($"Data Source={Path.Combine(server.DataDir, "lansanix.db")};Mode=ReadOnly;Pooling=False");
        read.Open();
        using var query = read.CreateCommand();
        query.CommandText = "SELECT state FROM guild_market WHERE id=1";
        using var market = JsonDocument.Parse((byte[])query.ExecuteScalar()!);
        Assert.Equal(0, market.RootElement.GetProperty("Stalls").GetArrayLength());
        Assert.Equal([4L, 6L, 10L], market.RootElement.GetProperty("RecoveryStalls").EnumerateArray().Select(s => s.GetProperty("RemainCount").GetInt64()));
    }
}
