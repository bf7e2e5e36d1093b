using System.Diagnostics;
using System.Text;
using LansaNix.ClientTools;
using LansaNix.Tests.ClientTools;
using LansaNix.Tests.Server;

namespace LansaNix.Tests.ClientHooks;

/// <summary>The host example (stubs/HooksHost) runs the patched stand-in game and prints what the hooks did.</summary>
public class HooksHostTests
{
    /// <summary>
    /// Runs the built HooksHost.dll under dotnet with the game folder as both working directory and
    /// first argument; any extra arguments follow it. The login goes in LANSANIX_TEST_LOGIN only
    /// when one is given.
    /// </summary>
    internal static string Host(string gameDir, string? login = null, params string[] args)
    {
        var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = gameDir };
        start.ArgumentList.Add(Path.Combine(ServerFixture.Root, "stubs/HooksHost/bin", ServerFixture.Configuration, "net10.0/HooksHost.dll"));
        start.ArgumentList.Add(gameDir);
        foreach (string arg in args) start.ArgumentList.Add(arg);
        if (login != null) start.Environment["LANSANIX_TEST_LOGIN"] = login;
        using var host = Process.Start(start)!;
        // Both streams are read to their end before WaitForExit. The returned text has all of
        // stdout first, then all of stderr, not interleaved by time.
        string output = host.StandardOutput.ReadToEnd() + host.StandardError.ReadToEnd();
        host.WaitForExit();
        // A non-zero exit fails the test with the host's whole output as the message.
        Assert.True(host.ExitCode == 0, output);
        return output;
    }

    // A grey square PNG, 8-bit RGB.
    static byte[] Png(int size)
    {
        // One PNG chunk: a 4-byte big-endian length, the 4-byte type, the body, and a CRC-32 over
        // the type and body only.
        static byte[] Chunk(string type, byte[] body)
        {
            // BitConverter gives the machine's byte order; reversing it yields the big-endian
            // length on a little-endian machine.
            byte[] head = [.. BitConverter.GetBytes(body.Length).Reverse(), .. Encoding.ASCII.GetBytes(type)];
            uint crc = 0xffffffff;
            // head[4..] skips the length, which the CRC does not cover.
            foreach (byte b in head[4..].Concat(body))
            {
                crc ^= b;
                // Bitwise CRC-32 with the reflected polynomial 0xedb88320, starting from all ones;
                // the result is inverted when appended.
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
            }
            return [.. head, .. body, .. BitConverter.GetBytes(~crc).Reverse()];
        }
        var raw = new MemoryStream();
        // leaveOpen is true so raw can still be read after the stream is disposed. The using must
        // end before raw.ToArray so the zlib trailer is written.
        using (var z = new System.IO.Compression.ZLibStream(raw, System.IO.Compression.CompressionLevel.Fastest, true))
            for (int y = 0; y < size; y++) z.Write([0, .. Enumerable.Repeat((byte)128, size * 3)]);
        // IHDR: width, height, bit depth 8, colour type 2 (RGB), then compression, filter and
        // interlace all 0.
        byte[] header = [.. BitConverter.GetBytes(size).Reverse(), .. BitConverter.GetBytes(size).Reverse(), 8, 2, 0, 0, 0];
        // The eight-byte PNG signature, then IHDR, one IDAT with the whole image, and an empty
        // IEND.
        return [137, 80, 78, 71, 13, 10, 26, 10, .. Chunk("IHDR", header), .. Chunk("IDAT", raw.ToArray()), .. Chunk("IEND", [])];
    }

    [Fact]
    public void The_patched_game_runs_each_hook()
    {
        using var game = new StandInGame();
        string map = Path.Combine(game.Dir, "loc_en.tsv");
        File.WriteAllText(map, "确定\tConfirm the selection now\n登录\tLog in\n");
        ClientPatch.Apply(game.Dir, StandInGame.Hooks, locMap: map, voice: true);
        Directory.CreateDirectory(Path.Combine(game.Dir, "lansanix/textures"));
        // The two pictures have different sizes (32 and 16), so the host's "banner 32 logo 16"
        // line shows which file went where.
        File.WriteAllBytes(Path.Combine(game.Dir, "lansanix/textures/login_bg.png"), Png(32));
        File.WriteAllBytes(Path.Combine(game.Dir, "lansanix/textures/login_logo.png"), Png(16));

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
        Assert.Contains("host: prefab label 'Log in'", output);
        Assert.Contains("host: login 'Log in' text 5001 'Confirm the selection now' HUD cell 'Confirm the selection now'", output);
        Assert.Contains("host: HUD plate written 32x32", output);
        Assert.Contains("host: banner 32 logo 16 material 32 voice UI True", output);
        Assert.Contains("[LansaNix.Voice] join 101: ticket requested", output);
        Assert.Contains("host: game sent 77015", output);
        Assert.Contains("lua: VoiceCall_Util.OnJoinChannel(101", output);
        Assert.Contains("[LansaNix.LuaPatches] lc_itemshowfunc: 2 card show-func method(s) added", output);
    }
}

/// <summary>The host example on the running server: the game's connection carried by the stand-in client.</summary>
[Collection("server")]
public class HooksOnServerTests(ServerFixture server)
{
    [Fact]
    public async Task The_hooks_take_the_servers_messages_and_the_voice_client_joins_its_relay()
    {
        string role = await server.CreateRoleAsync(ServerFixture.Gm, "Hooks");
        using var game = new StandInGame(whole: true);
        ClientPatch.Apply(game.Dir, StandInGame.Hooks, voice: true);

        // The login is "account:password" with the fixture's "pw-" password. After the server
        // address come two number-and-JSON pairs; the first carries the role just made.
        string output = HooksHostTests.Host(game.Dir, ServerFixture.Gm + ":pw-" + ServerFixture.Gm,
            "--server", server.Http, "1007", $$"""{"id":"{{role}}"}""", "42000", """{"teamType":1}""");

        // The GM line's reply on the IM tunnel, and its command back as 77012 for the diagnostics.
        Assert.Contains("host: IM reply cmd=3 error=0", output);
        Assert.Contains("host: server sent 77012", output);
        Assert.Contains("[LansaNix.Diag] find", output);
        // The ticket, the relay's handshake, the join to the role's team and the leave.
        Assert.Contains("host: server sent 77016", output);
        Assert.Contains("[LansaNix.Voice] authenticated", output);
        // Channel numbers come from the server, so only the shape of the line is checked.
        Assert.Matches(@"\[LansaNix.Voice\] joined \d+", output);
        Assert.Matches(@"\[LansaNix.Voice\] leave \d+", output);
    }
}
