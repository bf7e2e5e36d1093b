using System.Diagnostics;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using LansaNix.ClientTools;
using LansaNix.Setup;
using LansaNix.Setup.Install;
using LansaNix.Tests.ClientTools;

namespace LansaNix.Tests.Setup;

/// <summary>LansaNix.exe's commands, run through Program.Main as the command line gives them.</summary>
[Collection("LansaNix.exe")]
public sealed class SetupTests : IDisposable, IUiSink
{
    private readonly string _home = Directory.CreateTempSubdirectory("lansanix-home-").FullName;
    private readonly List<string> _said = [];

    /// <summary>
    /// Ui.Sink is static; it is set for each test and cleared in Dispose.
    /// </summary>
    public SetupTests() => Ui.Sink = this;

    public void Dispose()
    {
        Ui.Sink = null;
        Directory.Delete(_home, true);
    }

    void IUiSink.Message(UiKind kind, string text) => _said.Add(text);

    void IUiSink.Progress(string stage, long done, long total)
    {
    }

    private int Run(params string[] args) => Program.Main([.. args, "--home", _home, "--yes"]).GetAwaiter().GetResult();

    /// <summary>The stand-in game with its data and, on this system, a game program that writes down how it was started.</summary>
    internal static StandInGame Game()
    {
        StandInGame game = new();
        string from = Path.Combine(GameDataExportStandIn(), "ro3_Data", "StreamingAssets");
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(game.Dir, "ro3_Data", "StreamingAssets", Path.GetRelativePath(from, file));
            Directory.CreateDirectory(Path.GetDirectoryName(to)!);
            File.Copy(file, to);
        }

        // The game program is a shell script that writes its arguments to started.txt beside it,
        // which the join test reads back.
        File.WriteAllText(ClientLocator.Exe(game.Dir), "#!/bin/sh\necho \"$@\" > \"$(dirname \"$0\")/started.txt\"\n");
        // It must be executable to be started. SetUnixFileMode throws on Windows, so tests using
        // this need a Unix system.
        File.SetUnixFileMode(ClientLocator.Exe(game.Dir), UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        return game;
    }

    private static string GameDataExportStandIn() => LansaNix.Tests.DataExport.GameDataExportTests.StandIn;

    [Fact]
    public void A_bad_command_line_exits_64()
    {
        // 64 is the exit code for a bad command line: an unknown command, a port above 65535, a
        // non-http purchase URL, an unknown option.
        Assert.Equal(64, Run("bogus"));
        Assert.Equal(64, Run("start", "--http-port", "70000"));
        Assert.Equal(64, Run("join", "--purchase-url", "ftp://shop"));
        Assert.Equal(64, Run("--nope"));
    }

    [Fact]
    public void Export_writes_the_data_folder_then_finds_it_up_to_date()
    {
        string data = Path.Combine(_home, "exported");

        // The second export of the same data changes nothing and says so. Exporting from the temp
        // home, which has no game data, exits 1.
        Assert.Equal(0, Run("export", GameDataExportStandIn(), data));
        Assert.True(File.Exists(Path.Combine(data, "export.json")));
        Assert.Equal(0, Run("export", GameDataExportStandIn(), data));
        Assert.Contains(_said, s => s.Contains("is up to date"));
        Assert.Equal(1, Run("export", _home, data));
        Assert.Contains(_said, s => s.Contains("The game folder is incomplete"));
    }

    [Fact]
    public void Join_patches_the_game_and_starts_it_at_the_server_and_restore_gives_the_originals_back()
    {
        using StandInGame game = Game();
        byte[] original = game.Read("Assembly-CSharp.dll");

        Assert.Equal(0, Run("join", "127.0.0.1:6000", "--client", game.Dir));

        Assert.Equal("-server http://127.0.0.1:6000", File.ReadAllText(Path.Combine(game.Dir, "started.txt")).Trim());
        Assert.True(ClientPatch.IsPatched(game.Dir));
        Assert.True(File.Exists(Path.Combine(game.Dir, "lansanix", "loc_en.tsv")));
        // restore is given no folder; it works from what join left in the temp home.
        Assert.Equal(0, Run("restore"));
        Assert.Equal(original, game.Read("Assembly-CSharp.dll"));
        Assert.False(ClientPatch.IsPatched(game.Dir));
    }

    [Fact]
    public void Check_says_whether_the_folder_fits_and_changes_nothing()
    {
        using StandInGame game = Game();
        byte[] original = game.Read("Assembly-CSharp.dll");

        Assert.Equal(0, Run("check", "--client", game.Dir));
        Assert.Equal(original, game.Read("Assembly-CSharp.dll"));
        Assert.False(ClientPatch.IsPatched(game.Dir));

        // Without UnityEngine.UI.dll, check exits 1 and says the patches do not fit; a folder with
        // no game also exits 1.
        File.Delete(Path.Combine(game.Managed, "UnityEngine.UI.dll"));
        Assert.Equal(1, Run("check", "--client", game.Dir));
        Assert.Contains(_said, s => s.Contains("the patches do not fit"));
        Assert.Equal(1, Run("check", "--client", _home));
    }

    // The README's start command on the stand-in game: LansaNix.exe as built, with the server beside it.
    [Fact]
    public void Start_exports_patches_and_starts_the_server_and_the_game_signed_in_on_it_then_stops_the_server()
    {
        using StandInGame game = new(whole: true);
        // The built launcher runs as its own process, since start runs the server and the game
        // from it.
        string launcher = Path.Combine(LansaNix.Tests.Server.ServerFixture.Root, "007_LansaNix", "bin",
            LansaNix.Tests.Server.ServerFixture.Configuration, "net10.0", "LansaNix");
        // Three free ports for HTTP, micro gate and game gate.
        int[] ports = [.. Enumerable.Range(0, 3).Select(_ => LansaNix.Tests.Server.ServerFixture.FreePort())];
        ProcessStartInfo start = new(launcher) { RedirectStandardOutput = true, RedirectStandardInput = true };
        foreach (string arg in new[] { "start", "--client", game.Dir, "--home", _home, "--yes", "--no-panel",
            "--http-port", $"{ports[0]}", "--micro-port", $"{ports[1]}", "--game-port", $"{ports[2]}" })
            start.ArgumentList.Add(arg);
        // The sign-in is given as account:password through the environment.
        start.Environment["LANSANIX_TEST_LOGIN"] = "starter:pw-starter";

        using Process run = Process.Start(start)!;
        // All output is read before WaitForExit, so a full pipe cannot stall the process.
        string output = run.StandardOutput.ReadToEnd();
        run.WaitForExit();

        // The output is the assertion message, so a failure shows what start printed.
        Assert.True(run.ExitCode == 0, output);
        Assert.True(File.Exists(Path.Combine(_home, "data", "export.json")));
        Assert.True(ClientPatch.IsPatched(game.Dir));
        Assert.Contains("\"name\":\"ConnectServerResp\",\"body\":{ \"type\": \"Connected\" }", output);
        Assert.Contains("the server stopped", output);
        using TcpClient http = new();
        // A refused connection on the HTTP port shows the server really stopped.
        Assert.ThrowsAny<SocketException>(() => http.Connect(IPAddress.Loopback, ports[0]));
    }

    [Fact]
    public void Panel_says_where_the_panel_of_the_server_on_this_pc_will_be()
    {
        // No server runs here, so panel exits 1 but still says where the panel will be.
        Assert.Equal(1, Run("panel", "--panel-port", "5999"));
        Assert.Contains(_said, s => s.Contains("will be at http://127.0.0.1:5999"));
    }

    [Fact]
    public void Diag_writes_the_zip_with_the_log()
    {
        Assert.Equal(0, Run("diag"));

        using ZipArchive zip = ZipFile.OpenRead(Path.Combine(_home, DiagnosticsZip.FileName));
        Assert.NotNull(zip.GetEntry("about.txt"));
        Assert.NotNull(zip.GetEntry("setup.log"));
    }
}
