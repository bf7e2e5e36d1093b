using Microsoft.Extensions.Options;
using LansaNix.Server;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Game;

namespace LansaNix.Tests.Server.Game.Economy;

public sealed class EquipmentRatingTests : IDisposable
{
    private readonly string _dir = Directory.CreateTempSubdirectory("lansanix-rating-").FullName;
    private readonly GameData _data;

    public EquipmentRatingTests()
    {
        var config = Directory.CreateDirectory(Path.Combine(_dir, "config")).FullName;
        File.WriteAllText(Path.Combine(config, "ItemConfig.json"),
            """{"2001":{"_iID":2001,"_iType":5},"501":{"_iID":501,"_iType":2}}""");
        File.WriteAllText(Path.Combine(config, "AttributeConfig.json"),
            """{"103":{"_iID":103,"_iPower":1.5},"105":{"_iID":105,"_iPower":0.25},"109":{"_iID":109}}""");
        File.WriteAllText(Path.Combine(config, "SpecialEffectConfig.json"), """{"7001":{"_iID":7001,"_iPower":40}}""");
        _data = new GameData(Options.Create(new ServerOptions { GameDataDir = _dir }));
    }

    public void Dispose() => Directory.Delete(_dir, true);

    // Key 3 marks an appraised item; base attributes sit at 30../60.., entries at 100../140..,
    // special effects at 80...
    private static InvItem Equipment(int entry, Dictionary<int, long> attrs) => new() { Entry = entry, Stack = 1, Attrs = attrs };

    [Fact]
    public void An_appraised_equipment_sums_weighted_attributes_and_specials_rounding_once()
    {
        var item = Equipment(2001, new()
        {
            [3] = 1,
            [30] = 103, [60] = 10,   // 10 x 1.5
            [31] = 105, [61] = 10,   // 10 x 0.25
            [32] = 109, [62] = 500,  // no _iPower: nothing
            [100] = 103, [140] = 1,  // an entry: 1 x 1.5
            [80] = 7001, [81] = 9999, // a special, then one with no effect row
        });
        // 15 + 2.5 + 1.5 + 40 = 59 exactly; a half would round away from zero.
        Assert.Equal(59, EquipmentRating.Calculate(item, _data));
        item.Attrs[61] = 12;
        Assert.Equal(60, EquipmentRating.Calculate(item, _data));
    }

    [Fact]
    public void Unappraised_items_and_other_kinds_carry_no_rating()
    {
        Assert.Equal(0, EquipmentRating.Calculate(Equipment(2001, new() { [30] = 103, [60] = 10 }), _data));
        Assert.Equal(0, EquipmentRating.Calculate(Equipment(501, new() { [3] = 1, [30] = 103, [60] = 10 }), _data));
        // A gap in the base attributes ends them: the pair after it is not read.
        Assert.Equal(15, EquipmentRating.Calculate(Equipment(2001, new() { [3] = 1, [30] = 103, [60] = 10, [32] = 103, [62] = 10 }), _data));
    }
}
