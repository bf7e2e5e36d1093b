using LansaNix.Server.Game;

namespace LansaNix.Tests.Server.Game.Core;

public sealed class StatSheetTests
{
    [Fact]
    public void An_absent_stat_reads_zero_and_a_set_one_reads_back()
    {
        var sheet = new StatSheet();
        Assert.Equal(0, sheet[101]);
        sheet[101] = 8_000;
        Assert.Equal(8_000, sheet[101]);
    }

    [Fact]
    public void A_clone_does_not_follow_later_changes()
    {
        var sheet = new StatSheet();
        // The indexer and Base are separate stores, and the clone has to copy both.
        sheet[2000] = 500;
        sheet.Base[101] = 900;
        var copy = sheet.Clone();
        sheet[2000] = 1;
        sheet.Base[101] = 2;
        Assert.Equal(500, copy[2000]);
        Assert.Equal(900, copy.Base[101]);
    }

    [Fact]
    public void Power_totals_add_the_normal_and_season_parts()
    {
        // A missing power unit totals 0.
        Assert.Equal(0, PowerService.Total(null));
        Assert.Equal(1_250, PowerService.Total(new Romsg.PowerUnit { NormalPower = 1_000, SeasonPower = 250 }));
    }
}
