using System.Text.Json.Nodes;
using LansaNix.DataExport;

namespace LansaNix.Tests.DataExport;

public sealed class DataDiffTests : IDisposable
{
    private readonly string _temp = Directory.CreateTempSubdirectory("lansanix-diff-").FullName;

    public void Dispose() => Directory.Delete(_temp, true);

    [Fact]
    public void Compare_pairs_rows_and_messages_by_id_and_marks_the_columns_the_server_reads()
    {
        string old = Path.Combine(_temp, "old"), changed = Path.Combine(_temp, "new");
        GameDataExport.Run(GameDataExportTests.StandIn, old);
        GameDataExport.Run(GameDataExportTests.StandIn, changed);
        string items = Path.Combine(changed, "config", "ItemConfig.json");
        var table = JsonNode.Parse(File.ReadAllText(items))!;
        // Row 1 gets one changed column and row 9 is new: one Changed and one Added, with _iType
        // counted once in Fields.
        table["1"]!["_iType"] = 2;
        table["9"] = new JsonObject { ["_iID"] = 9 };
        File.WriteAllText(items, table.ToJsonString());
        // Dropping the first message line leaves one message whose New is null.
        File.WriteAllLines(Path.Combine(changed, "msgtable.tsv"), File.ReadAllLines(Path.Combine(changed, "msgtable.tsv")).Skip(1));
        string views = Path.Combine(_temp, "views.json");
        // Views are keyed by the lower-case table name and list the columns the server reads; the
        // markdown marks them as "read columns changed".
        File.WriteAllText(views, """{"itemconfig": ["_iType"]}""");

        var report = DataDiff.Compare(old, changed);
        string markdown = DataDiff.ToMarkdown(report, DataDiff.ReadViews(views));

        var item = Assert.Single(report.Tables);
        Assert.Equal(("ItemConfig", 1, 1), (item.Name, item.Added, item.Changed));
        Assert.Equal(1, item.Fields["_iType"]);
        Assert.Null(Assert.Single(report.Messages).New);
        Assert.Contains("- ItemConfig: +1 added, -0 removed, ~1 changed; read columns changed: `_iType` (1)", markdown);
        Assert.Contains("| top-level | 0 | 0 | 1 | 2 |", markdown);
        // Comparing a folder with itself gives the "No differences." report.
        Assert.Contains("No differences.", DataDiff.ToMarkdown(DataDiff.Compare(old, old)));
    }

    [Fact]
    public void ClientScenes_lists_the_scenes_the_VFS_lacks_and_the_map_scripts_the_payload_lacks()
    {
        string resource = Path.Combine(_temp, "MapResource.json"), config = Path.Combine(_temp, "config");
        File.WriteAllText(resource, """{"101":{"_kResource":"Town"},"104":{"_kResource":"Cave"}}""");
        Directory.CreateDirectory(config);
        File.WriteAllText(Path.Combine(config, "MapConfig.json"),
            """{"10111":{"_kResSceneEditorName":"Town_SceneEditor"},"10311":{"_kResSceneEditorName":"Cave_SceneEditor"}}""");
        string payload = GameDataExport.LuaPayloadDir(GameDataExportTests.StandIn);
        using var vfs = new Vfs(GameDataExport.VfsDir(GameDataExportTests.StandIn));

        var missing = ClientScenes.Write(resource, vfs, Path.Combine(_temp, ClientScenes.FileName),
            ClientScenes.UnloadableModules(payload, config));

        // Write returns the Missing list it also writes to the file.
        Assert.Equal(["Cave"], missing);
        Assert.Equal("""{"Missing":["Cave"],"UnloadableModules":["Cave_SceneEditor"]}""",
            JsonNode.Parse(File.ReadAllText(Path.Combine(_temp, ClientScenes.FileName)))!.ToJsonString());
    }
}
