extern alias hooks;
using System.Net.Sockets;
using LansaNix.Tests.Server.Host;
using Hooks = hooks::LansaNix.ClientHooks;

namespace LansaNix.Tests.Server.Voice;

/// <summary>Voice as two teammates use it: the ticket over the game gate, then the relay's auth, join, audio and leave.</summary>
[Collection("server")]
public sealed class VoiceJobTests(ServerFixture server)
{
    /// <summary>The client's end of the relay, framed and sealed as the hooks' voice link does it.</summary>
    private sealed class Link(Hooks.VoiceProtocol.Ticket ticket) : IDisposable
    {
        private readonly TcpClient _tcp = new(ticket.Host, ticket.Port);
        private readonly Hooks.VoiceCipher _cipher = Hooks.VoiceCipher.ForClient(ticket.Secret);

        public void Send(byte[] frame)
        {
            // Auth goes out as built. Every other frame has its payload (the bytes after the
            // header) sealed, with the type byte frame[2] passed to Seal.
            if (frame[2] != Hooks.VoiceProtocol.Auth)
                frame = Hooks.VoiceProtocol.Frame(frame[2], _cipher.Seal(frame[2], frame[Hooks.VoiceProtocol.HeaderSize..]));
            _tcp.GetStream().Write(frame);
        }

        /// <summary>The next frame of this type, opened; others are passed over.</summary>
        public async Task<byte[]> ReadAsync(byte type)
        {
            // The 10 s limit covers the whole call, across however many frames it passes over.
            using var wait = new CancellationTokenSource(TimeSpan.FromSeconds(10));
            while (true)
            {
                var header = new byte[Hooks.VoiceProtocol.HeaderSize];
                await _tcp.GetStream().ReadExactlyAsync(header, wait.Token);
                // The header gives the payload length, so each frame takes two exact reads.
                var payload = new byte[Hooks.VoiceProtocol.PayloadLength(header)];
                await _tcp.GetStream().ReadExactlyAsync(payload, wait.Token);
                if (header[2] == type) return _cipher.Open(type, payload)!;
                // Frames passed over still go through Open, so the cipher sees every frame in
                // arrival order.
                _cipher.Open(header[2], payload);
            }
        }

        public void Dispose() => _tcp.Dispose();
    }

    private static async Task<(LiveClient Client, long Role)> PlayAsync(ServerFixture server, string account, string name)
    {
        // 1006 creates the role and returns its id as a string; 1007 enters the game with that
        // role.
        var client = new LiveClient(server, account, "1006", $$"""{"roleName":"{{name}}","sex":1,"areaId":1}""");
        var role = (await client.ReplyAsync(1006)).GetProperty("roleBaseInfo").GetProperty("id").GetString();
        client.Send("1007", $$"""{"id":"{{role}}","areaId":1}""");
        await client.ReplyAsync(1007);
        return (client, long.Parse(role!));
    }

    private static async Task<Link> ConnectAsync(LiveClient client)
    {
        // 77015 with an empty JSON string asks for a voice ticket, and 77016 returns it
        // base64-encoded.
        client.Send("77015", "\"\"");
        var ticket = Hooks.VoiceProtocol.ParseTicket(Convert.FromBase64String((await client.ReplyAsync(77016)).GetString()!));
        var link = new Link(ticket);
        link.Send(Hooks.VoiceProtocol.AuthFrame(ticket.RoleId, ticket.Token, ticket.Secret));
        // The link is used only once AuthOk has arrived.
        await link.ReadAsync(Hooks.VoiceProtocol.AuthOk);
        return link;
    }

    [Fact]
    public async Task Two_teammates_join_their_team_room_and_hear_each_other_until_one_leaves()
    {
        var (a, roleA) = await PlayAsync(server, "voice-a", "VoiceA");
        var (b, roleB) = await PlayAsync(server, "voice-b", "VoiceB");
        using (a)
        using (b)
        {
            // A creates a team and invites B (42004). B receives the invite as 42005 and accepts
            // with 42006.
            a.Send("42000", """{"teamType":1}""");
            var team = (await a.ReplyAsync(42000)).GetProperty("teamId").GetString()!;
            a.Send("42004", $$"""{"guid":"{{roleB}}"}""");
            await b.ReplyAsync(42005);
            b.Send("42006", $$"""{"isAgree":true,"teamId":"{{team}}"}""");
            await b.ReplyAsync(42006);

            using var voiceA = await ConnectAsync(a);
            using var voiceB = await ConnectAsync(b);
            // A room the role is not in is refused.
            voiceA.Send(Hooks.VoiceProtocol.ChannelFrame(Hooks.VoiceProtocol.Join, (long.Parse(team) + 1).ToString()));
            // A join result code of 1 means refused; 0 below means joined.
            Hooks.VoiceProtocol.ParseJoinResult(await voiceA.ReadAsync(Hooks.VoiceProtocol.JoinResult), out var code, out _);
            Assert.Equal(1, code);
            voiceA.Send(Hooks.VoiceProtocol.ChannelFrame(Hooks.VoiceProtocol.Join, team));
            Hooks.VoiceProtocol.ParseJoinResult(await voiceA.ReadAsync(Hooks.VoiceProtocol.JoinResult), out code, out _);
            Assert.Equal(0, code);
            voiceB.Send(Hooks.VoiceProtocol.ChannelFrame(Hooks.VoiceProtocol.Join, team));
            // B's join reaches A, already in the room, as a MemberChange with the flag set.
            Hooks.VoiceProtocol.ParseRoleFlag(await voiceA.ReadAsync(Hooks.VoiceProtocol.MemberChange), out var joined, out var isIn);
            Assert.Equal((roleB, true), (joined, isIn));

            // The mic is switched on before audio is sent. B receives A's role id and sequence 7
            // unchanged.
            voiceA.Send(Hooks.VoiceProtocol.SwitchFrame(Hooks.VoiceProtocol.Mic, true));
            voiceA.Send(Hooks.VoiceProtocol.AudioFrame(7, Hooks.VoiceProtocol.CodecMuLaw, [1, 2, 3], 3));
            var audio = await voiceB.ReadAsync(Hooks.VoiceProtocol.AudioDown);
            Assert.True(Hooks.VoiceProtocol.ParseAudio(audio, out var speaker, out var seq, out _, out var at));
            Assert.Equal((roleA, (ushort)7), (speaker, seq));
            // at is where the audio bytes start in the frame, and they arrive exactly as sent.
            Assert.Equal([1, 2, 3], audio[at..]);

            voiceB.Send(Hooks.VoiceProtocol.Frame(Hooks.VoiceProtocol.Leave, []));
            // Leave has an empty payload; A then sees B's MemberChange with the flag cleared.
            Hooks.VoiceProtocol.ParseRoleFlag(await voiceA.ReadAsync(Hooks.VoiceProtocol.MemberChange), out var left, out isIn);
            Assert.Equal((roleB, false), (left, isIn));
        }
    }
}
