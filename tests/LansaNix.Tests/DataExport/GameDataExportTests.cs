using System.Text.Json;
using LansaNix.DataExport;

namespace LansaNix.Tests.DataExport;

public sealed class GameDataExportTests : IDisposable
{
    private readonly string _temp = Directory.CreateTempSubdirectory("lansanix-export-").FullName;

    public void Dispose() => Directory.Delete(_temp, true);

    /// <summary>The stand-in game folder under stubs/.</summary>
    internal static string StandIn => Path.Combine(LansaNix.Tests.Server.ServerFixture.Root, "stubs", "game");

    /// <summary>A copy of the stand-in game's data to change.</summary>
    private string CopyOfStandIn()
    {
        // Only StreamingAssets is copied, so a test can delete or edit scripts without touching
        // stubs/game.
        string game = Path.Combine(_temp, "game");
        string from = Path.Combine(StandIn, "ro3_Data", "StreamingAssets");
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(game, "ro3_Data", "StreamingAssets", Path.GetRelativePath(from, file));
            Directory.CreateDirectory(Path.GetDirectoryName(to)!);
            File.Copy(file, to);
        }
        return game;
    }

    [Fact]
    public void Run_exports_the_stand_in_game_once_then_says_it_is_up_to_date_until_a_script_changes()
    {
        string game = CopyOfStandIn(), data = Path.Combine(_temp, "data");

        var result = GameDataExport.Run(game, data);

        Assert.Equal((52, 5, 6, 3), (result.ConfigTables, result.SceneEditor, result.Skills, result.NavFiles));
        Assert.True(result.Messages >= 100);
        Assert.Contains("1006\tTT_LOGIN_ROLE_CREATE\tromsg.AccountLoginCreateRoleReq\tromsg.AccountLoginCreateRoleResp",
            File.ReadAllLines(Path.Combine(data, "msgtable.tsv")));
        Assert.Contains("金币\tGold", File.ReadAllLines(Path.Combine(data, "loc_en.tsv")));
        using (var items = JsonDocument.Parse(File.ReadAllText(Path.Combine(data, "config", "ItemConfig.json"))))
            Assert.Equal(1, items.RootElement.GetProperty("1").GetProperty("_iType").GetInt32());
        Assert.True(File.Exists(Path.Combine(data, "nav", "town_map_dynamicmapdata.bytes")));
        Assert.Equal("""{"Missing":[],"UnloadableModules":[]}""",
            JsonSerializer.Serialize(JsonDocument.Parse(File.ReadAllText(Path.Combine(data, ClientScenes.FileName)))));
        // No .export folder may remain in the output after a run.
        Assert.False(Directory.Exists(Path.Combine(data, ".export")));
        Assert.True(GameDataExport.UpToDate(data, game));

        // One appended newline is enough to make the export out of date: any byte change of a
        // script counts.
        File.AppendAllText(Path.Combine(GameDataExport.LuaPayloadDir(game), "Config", "DataConfig", "ItemConfig.lua.bytes"), "\n");
        Assert.False(GameDataExport.UpToDate(data, game));
    }

    [Fact]
    public void A_game_folder_without_MapResource_or_without_scripts_gets_the_exports_own_error()
    {
        string game = CopyOfStandIn();
        // Without MapResource, Run and ServerSourceFiles both throw ExportException naming the
        // table.
        File.Delete(Path.Combine(GameDataExport.LuaPayloadDir(game), "Config", "DataConfig", "MapResource.lua.bytes"));

        var run = Assert.Throws<ExportException>(() => GameDataExport.Run(game, Path.Combine(_temp, "data")));
        Assert.Contains("no MapResource table", run.Message);
        var sources = Assert.Throws<ExportException>(() => GameDataExport.ServerSourceFiles(game, walkMapIcons: true));
        Assert.Equal("The game scripts have no MapResource table.", sources.Message);

        // With the whole payload gone, Missing lists that folder's relative path, and Run still
        // throws ExportException.
        Directory.Delete(GameDataExport.LuaPayloadDir(game), true);
        Assert.Equal([Path.Combine("ro3_Data", "StreamingAssets", "Recovery", "LuaPayload")], GameDataExport.Missing(game));
        Assert.Throws<ExportException>(() => GameDataExport.Run(game, Path.Combine(_temp, "data")));
    }

    [Fact]
    public void ServerSourceFiles_names_the_walk_maps_container_and_with_icons_the_pictures_bundle()
    {
        var maps = GameDataExport.ServerSourceFiles(StandIn, walkMapIcons: false);
        var all = GameDataExport.ServerSourceFiles(StandIn, walkMapIcons: true);

        // Without icons only the walk-map container is named; with icons the bundle follows it, in
        // this order.
        Assert.Equal(["ro3_Data/StreamingAssets/VFS/5e2d47f8d71bdb49.bytes"], maps);
        Assert.Equal(["ro3_Data/StreamingAssets/VFS/5e2d47f8d71bdb49.bytes", "ro3_Data/StreamingAssets/VFS/bf/bfaf64bb145ef0b9.bundle"], all);
    }

    [Fact]
    public void WriteLocMap_puts_our_translations_over_the_client_tables()
    {
        string ours = Path.Combine(_temp, "ours.tsv"), map = Path.Combine(_temp, "loc_en.tsv");
        // In the C# literal, "\\t" is a backslash and a t, and it must reach the map unchanged,
        // not as a tab.
        File.WriteAllText(ours, "金币\tGold coins\n新的\tNew\\tline\n");

        int count = GameDataExport.WriteLocMap(StandIn, map, new GameDataExport.Options { Translations = [ours] });

        string[] lines = File.ReadAllLines(map);
        // WriteLocMap returns the number of lines written.
        Assert.Equal(lines.Length, count);
        // Our entry replaces the client's one for the same key. Keys we don't give keep the
        // client's text, as with Slime.
        Assert.Contains("金币\tGold coins", lines);
        Assert.Contains("新的\tNew\\tline", lines);
        Assert.Contains("史莱姆\tSlime", lines);
    }

    [Fact]
    public void DecodeTree_reads_plain_source_and_5_4_bytecode_and_counts_other_chunks_as_failed()
    {
        string src = Path.Combine(_temp, "src"), dst = Path.Combine(_temp, "luac");
        Directory.CreateDirectory(Path.Combine(src, "Config"));
        File.WriteAllText(Path.Combine(src, "Config", "Plain.lua.bytes"), "return { m_kValues = { [7] = { _iID = 7 } } }");
        File.Copy(Path.Combine(GameDataExport.LuaPayloadDir(StandIn), "Localization_en.lua.bytes"), Path.Combine(src, "Localization_en.lua.bytes"));
        // A bytecode chunk the decoder can't read: counted as failed and reported with its
        // relative name as a prefix.
        File.WriteAllBytes(Path.Combine(src, "Encoded.lua.bytes"), [0x1B, 0x4C, 0x75, 0x61, 0x53, 0x00, 0x7F]);
        var errors = new List<string>();

        var (chunks, failed) = LuaChunkDecoder.DecodeTree(src, dst, errors.Add);

        // Two chunks decoded (plain source and the copied bytecode) and one failed.
        Assert.Equal((2, 1), (chunks, failed));
        Assert.StartsWith("Encoded.lua.bytes: ", Assert.Single(errors));
        using var exporter = new LuaConfigExporter(dst);
        // The decoded tree keeps the relative path, with .luac in place of .lua.bytes. The
        // m_kValues rows come out keyed by their id as a string.
        Assert.True(exporter.TryExport(Path.Combine(dst, "Config", "Plain.luac"), out string json, out _));
        Assert.Equal("""{"7":{"_iID":7}}""", json);
    }
}
