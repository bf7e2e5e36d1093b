using System.Diagnostics;
using LansaNix.ClientTools;
using LansaNix.Tests.ClientTools;

namespace LansaNix.Tests.ClientHooks;

/// <summary>The host example (stubs/HooksHost) runs the patched stand-in game and prints what the hooks did.</summary>
public class HooksHostTests
{
    static string Host(string gameDir)
    {
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "LansaNix.slnx"))) root = Path.GetDirectoryName(root)!;
        string configuration = new DirectoryInfo(Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory)).Parent!.Name;
        var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = gameDir };
        start.ArgumentList.Add(Path.Combine(root, "stubs/HooksHost/bin", configuration, "net10.0/HooksHost.dll"));
        start.ArgumentList.Add(gameDir);
        using var host = Process.Start(start)!;
        string output = host.StandardOutput.ReadToEnd() + host.StandardError.ReadToEnd();
        host.WaitForExit();
        Assert.True(host.ExitCode == 0, output);
        return output;
    }

    [Fact]
    public void The_patched_game_runs_each_hook()
    {
        using var game = new StandInGame();
        string map = Path.Combine(game.Dir, "loc_en.tsv");
        File.WriteAllText(map, "确定\tConfirm the selection now\n登录\tLog in\n");
        ClientPatch.Apply(game.Dir, StandInGame.Hooks, locMap: map, voice: true);

        string output = Host(game.Dir);

        Assert.Contains("host: chat adapter LansaNix.ClientHooks.ServerImAdapter", output);
        Assert.Contains("[LansaNix.UrlRewrite] purchase link not opened", output);
        Assert.Contains("host: chat started True", output);
        Assert.Contains("host: game sent 77010", output);
        Assert.Contains("host: IM reply cmd=7 error=0 body=hi", output);
        Assert.Contains("[LansaNix.Diag]", output);
        Assert.Contains("lua: LC_TipHelper.PopCommonTips(Bem-vindo ao servidor)", output);
        Assert.Contains("host: label 'Confirm the selection now' at 20", output);
        Assert.Contains("(auto-size True)", output);
        Assert.Contains("host: login 'Log in' text 5001 'Confirm the selection now' HUD cell 'Confirm the selection now'", output);
        Assert.Contains("host: HUD plate written 32x32", output);
        Assert.Contains("[LansaNix.Voice] join 101: ticket requested", output);
        Assert.Contains("host: game sent 77015", output);
        Assert.Contains("lua: VoiceCall_Util.OnJoinChannel(101", output);
        Assert.Contains("[LansaNix.LuaPatches] lc_itemshowfunc: 2 card show-func method(s) added", output);
    }
}
