extern alias hooks;
using System.Buffers.Binary;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Security.Cryptography;
using LansaNix.ClientTools;
using VoiceCipher = hooks::LansaNix.ClientHooks.VoiceCipher;
using LansaNix.Tests.ClientTools;

namespace LansaNix.Tests.ClientHooks;

/// <summary>The host example (stubs/HooksHost) runs the patched stand-in game and prints what the hooks did.</summary>
public class HooksHostTests
{
    static string Host(string gameDir, string? ticket = null)
    {
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "LansaNix.slnx"))) root = Path.GetDirectoryName(root)!;
        string configuration = new DirectoryInfo(Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory)).Parent!.Name;
        var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = gameDir };
        start.ArgumentList.Add(Path.Combine(root, "stubs/HooksHost/bin", configuration, "net10.0/HooksHost.dll"));
        start.ArgumentList.Add(gameDir);
        if (ticket != null) start.ArgumentList.Add(ticket);
        using var host = Process.Start(start)!;
        string output = host.StandardOutput.ReadToEnd() + host.StandardError.ReadToEnd();
        host.WaitForExit();
        Assert.True(host.ExitCode == 0, output);
        return output;
    }

    // A grey square PNG, 8-bit RGB.
    static byte[] Png(int size)
    {
        static byte[] Chunk(string type, byte[] body)
        {
            byte[] head = [.. BitConverter.GetBytes(body.Length).Reverse(), .. Encoding.ASCII.GetBytes(type)];
            uint crc = 0xffffffff;
            foreach (byte b in head[4..].Concat(body))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
            }
            return [.. head, .. body, .. BitConverter.GetBytes(~crc).Reverse()];
        }
        var raw = new MemoryStream();
        using (var z = new System.IO.Compression.ZLibStream(raw, System.IO.Compression.CompressionLevel.Fastest, true))
            for (int y = 0; y < size; y++) z.Write([0, .. Enumerable.Repeat((byte)128, size * 3)]);
        byte[] header = [.. BitConverter.GetBytes(size).Reverse(), .. BitConverter.GetBytes(size).Reverse(), 8, 2, 0, 0, 0];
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
        Assert.Contains("host: login 'Log in' text 5001 'Confirm the selection now' HUD cell 'Confirm the selection now'", output);
        Assert.Contains("host: HUD plate written 32x32", output);
        Assert.Contains("host: banner 32 logo 16 material 32 voice UI True", output);
        Assert.Contains("[LansaNix.Voice] join 101: ticket requested", output);
        Assert.Contains("host: game sent 77015", output);
        Assert.Contains("lua: VoiceCall_Util.OnJoinChannel(101", output);
        Assert.Contains("[LansaNix.LuaPatches] lc_itemshowfunc: 2 card show-func method(s) added", output);
    }

    // The voice relay's side as the server's VoiceGateServer and VoiceTicketService set it out:
    // frames "VT" type u16-length payload; Auth 41 bytes (version 2, role, ticket token, proof),
    // then every frame sealed with the ticket's secret; AuthOk 129, JoinResult 130 (code, name).
    [Fact]
    public async Task The_voice_client_joins_the_relay_with_the_servers_ticket()
    {
        using var game = new StandInGame();
        ClientPatch.Apply(game.Dir, StandInGame.Hooks, voice: true);
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        byte[] secret = VoiceCipher.NewSecret(), token = RandomNumberGenerator.GetBytes(16);
        string ticket = Path.Combine(game.Dir, "ticket.bin");
        File.WriteAllBytes(ticket, [.. BitConverter.GetBytes((ushort)((IPEndPoint)listener.LocalEndpoint).Port), 9, .. "127.0.0.1"u8,
            .. BitConverter.GetBytes(1001L), .. token, .. BitConverter.GetBytes(60u), .. secret]);

        var seen = new List<string>();
        var relay = Task.Run(async () =>
        {
            using var peer = await listener.AcceptTcpClientAsync();
            var stream = peer.GetStream();
            async Task<(byte Type, byte[] Payload)> Read()
            {
                var header = new byte[5];
                await stream.ReadExactlyAsync(header);
                Assert.Equal("VT"u8.ToArray(), header[..2]);
                var payload = new byte[BinaryPrimitives.ReadUInt16LittleEndian(header.AsSpan(3))];
                await stream.ReadExactlyAsync(payload);
                return (header[2], payload);
            }
            var auth = await Read();
            Assert.Equal(1, auth.Type);
            Assert.Equal(41, auth.Payload.Length);
            Assert.Equal(2, auth.Payload[0]);
            Assert.Equal(token, auth.Payload[9..25]);
            Assert.True(VoiceCipher.ProofEquals(VoiceCipher.AuthProof(secret, 1001, token), auth.Payload[25..]));
            using var cipher = VoiceCipher.ForServer(secret);
            async Task Send(byte type, byte[] payload) =>
                await stream.WriteAsync((byte[])[(byte)'V', (byte)'T', type, .. BitConverter.GetBytes((ushort)(payload.Length + VoiceCipher.Overhead)), .. cipher.Seal(type, payload)]);
            await Send(129, []);
            // Leaving sends Leave and closes the link; the relay reads until the client is gone.
            while (true)
            {
                byte type; byte[] sealedPayload;
                try { (type, sealedPayload) = await Read(); }
                catch (Exception e) when (e is EndOfStreamException or IOException) { return; }
                var payload = cipher.Open(type, sealedPayload);
                lock (seen) seen.Add(type + ":" + (type is 2 or 3 ? Encoding.ASCII.GetString(payload, 1, payload[0]) : string.Join(",", payload)));
                if (type == 2) await Send(130, [0, payload[0], .. payload[1..]]);
            }
        });

        string output = Host(game.Dir, ticket);
        await relay.WaitAsync(TimeSpan.FromSeconds(10));

        Assert.Contains("[LansaNix.Voice] authenticated", output);
        Assert.Contains("[LansaNix.Voice] joined 101", output);
        Assert.Equal(["2:101", "8:0", "4:0"], seen.Take(3));
        listener.Stop();
    }
}
