using LansaNix.Server;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;

namespace LansaNix.Tests.Server.Data;

public class GameDataTests : IDisposable
{
    /// <summary>
    /// Each instance writes its own data folder and deletes it on Dispose.
    /// </summary>
    private readonly string _dir = Directory.CreateTempSubdirectory("lansanix-gamedata-").FullName;

    public void Dispose() => Directory.Delete(_dir, true);

    // A data folder in the layout the export writes: config/<table>.json and loc_en.tsv.
    private GameData Load()
    {
        Directory.CreateDirectory(Path.Combine(_dir, "config"));
        File.WriteAllText(Path.Combine(_dir, "config", "MapConfig.json"),
            """{"1001":{"_iID":1001,"_iName":[5001],"_kResSceneEditorName":"prontera"}}""");
        File.WriteAllText(Path.Combine(_dir, "config", "ItemConfig.json"),
            """{"501":{"_iID":501,"_iName":[5002],"_kAttri":[[113,650]]}}""");
        File.WriteAllText(Path.Combine(_dir, "config", "Localization_en.json"),
            """{"5001":{"_iID":5001,"_kDes":"Prontera"},"5002":{"_iID":5002,"_kDes":"Red Potion"}}""");
        // A table the client keeps as a Lua list: its rows are ids 1, 2, ...
        File.WriteAllText(Path.Combine(_dir, "config", "AttributeConversionConfig.json"),
            """[{"_kAttribute1":[[101,10]]},{"_kAttribute1":[[103,2]]}]""");
        File.WriteAllText(Path.Combine(_dir, "loc_en.tsv"), "波利\tPoring\n");
        return new GameData(Options.Create(new ServerOptions { GameDataDir = _dir }));
    }

    [Fact]
    public void Reads_rows_texts_and_names_from_the_exported_data_folder()
    {
        var data = Load();

        Assert.Equal("prontera", MapConfig.Get(data, 1001)?.ResSceneEditorName);
        Assert.Equal("Prontera", data.MapName(1001));
        Assert.Equal("Red Potion", data.ItemName(501));
        // "potion" matches "Red Potion" even though the case differs.
        Assert.Equal([(501L, "Red Potion")], data.FindItems("potion"));
        Assert.Equal([(113L, 650.0)], GameData.Pairs(data.Row("ItemConfig", 501)!.Value, "_kAttri"));
        // An unknown id gives an empty name, not null.
        Assert.Equal("", data.MapName(9999));
        // A missing table file reads as an empty table, not an error.
        Assert.Empty(data.Table("NoSuchTable"));
    }

    [Fact]
    public void A_list_table_is_keyed_from_1_and_a_string_text_goes_through_the_text_map()
    {
        var data = Load();

        Assert.Equal([(103L, 2.0)], GameData.Pairs(data.Row("AttributeConversionConfig", 2)!.Value, "_kAttribute1"));
        // List rows start at 1, so 0 has no row.
        Assert.Null(data.Row("AttributeConversionConfig", 0));
        Assert.Equal("Poring", data.TextOf(System.Text.Json.JsonSerializer.SerializeToElement("波利")));
    }

    [Fact]
    public async Task Preload_stops_start_up_when_a_row_does_not_hold_the_shape_its_view_reads()
    {
        var data = Load();
        await new GameDataPreload(data, NullLogger<GameDataPreload>.Instance).StartAsync(default);

        // The id is a string where the view reads a number. Load rewrites the other files but
        // leaves this one in place.
        File.WriteAllText(Path.Combine(_dir, "config", "JobConfig.json"), """{"1000":{"_iID":"novice"}}""");
        var error = await Assert.ThrowsAsync<ConfigValidationException>(() =>
            new GameDataPreload(Load(), NullLogger<GameDataPreload>.Instance).StartAsync(default));
        // The message names the table and the field that failed.
        Assert.Contains("JobConfig._iID", error.Message);
    }
}
