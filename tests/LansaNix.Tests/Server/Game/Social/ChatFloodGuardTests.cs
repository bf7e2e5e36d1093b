using Microsoft.Extensions.Options;
using LansaNix.Server;
using LansaNix.Server.Game;
using static LansaNix.Server.Game.ChatFloodGuard;

namespace LansaNix.Tests.Server.Game.Social;

public sealed class ChatFloodGuardTests
{
    private sealed class Clock : TimeProvider
    {
        public DateTimeOffset Now = new(2026, 3, 2, 12, 0, 0, TimeSpan.Zero);
        public override DateTimeOffset GetUtcNow() => Now;
    }

    private readonly Clock _clock = new();
    private readonly ChatFloodGuard _guard;

    public ChatFloodGuardTests() => _guard = new ChatFloodGuard(
        Options.Create(new ServerOptions { ChatFlood = new() { Enabled = true } }), _clock);

    [Fact]
    public void The_line_past_the_open_limit_mutes_the_sender_until_the_mute_ends()
    {
        for (var i = 0; i < 5; i++)
            Assert.Equal(Verdict.Pass, _guard.Check("alice", "1_world", true, $"line {i}").Verdict);
        var (verdict, until) = _guard.Check("alice", "1_world", true, "line 5");
        Assert.Equal(Verdict.MuteStarted, verdict);
        Assert.Equal(_clock.Now.AddSeconds(60), until);
        // Another sender is not held by alice's mute, and private lines count apart from open ones.
        Assert.Equal(Verdict.Pass, _guard.Check("bob", "1_world", true, "hello").Verdict);
        _clock.Now = _clock.Now.AddSeconds(59);
        Assert.Equal(Verdict.Muted, _guard.Check("alice", "friend_2", false, "still here").Verdict);
        // At the end of the mute every allowance starts afresh.
        _clock.Now = _clock.Now.AddSeconds(1);
        for (var i = 0; i < 5; i++)
            Assert.Equal(Verdict.Pass, _guard.Check("alice", "1_world", true, $"again {i}").Verdict);
    }

    [Fact]
    public void A_line_repeated_in_the_same_channel_is_suppressed_within_the_duplicate_window()
    {
        Assert.Equal(Verdict.Pass, _guard.Check("alice", "2_guild", false, "Hi  THERE").Verdict);
        // Case and runs of spaces do not make a line new; another channel does.
        Assert.Equal(Verdict.Duplicate, _guard.Check("alice", "2_guild", false, "hi there").Verdict);
        Assert.Equal(Verdict.Pass, _guard.Check("alice", "3_team", false, "hi there").Verdict);
        // The window runs from the first time the line was said.
        _clock.Now = _clock.Now.AddSeconds(30);
        Assert.Equal(Verdict.Pass, _guard.Check("alice", "2_guild", false, "hi there").Verdict);
    }
}
