using System.Text.Json;
using LansaNix.Server.Game;

namespace LansaNix.Tests.Server.Game.World;

public sealed class TerritoryWarsTests
{
    [Fact]
    public void The_glory_board_reads_the_live_season_and_archived_ones_from_the_stored_role()
    {
        var role = new TerritoryWarsService.RoleState
        {
            Glory = new() { Epoch = TerritoryWarsClock.EpochOf(100, 101, 1), Points = 40 },
            GlorySeasons = { [TerritoryWarsClock.EpochOf(100, 101, 0)] = new() { Epoch = "100:101", Points = 25 } },
        };
        // The points are read from the serialized role, as they are stored, and not from this
        // object.
        var stored = JsonSerializer.SerializeToUtf8Bytes(role);
        // The live season is found by its three-part epoch "100:101:1". The archived season is
        // found by "100:101".
        Assert.Equal(40, TerritoryWarsService.GloryPointsOf(stored, "100:101:1"));
        Assert.Equal(25, TerritoryWarsService.GloryPointsOf(stored, "100:101"));
        // A season the role never fought in, and no season at all, read as no points.
        Assert.Equal(0, TerritoryWarsService.GloryPointsOf(stored, "100:101:2"));
        Assert.Equal(0, TerritoryWarsService.GloryPointsOf(stored, ""));
    }
}
