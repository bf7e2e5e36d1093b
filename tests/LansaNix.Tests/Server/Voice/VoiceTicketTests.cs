using LansaNix.ClientHooks;
using LansaNix.Server.Voice;

namespace LansaNix.Tests.Server.Voice;

public class VoiceTicketTests
{
    private sealed class Clock : TimeProvider
    {
        public DateTimeOffset Now = DateTimeOffset.UnixEpoch;
        public override DateTimeOffset GetUtcNow() => Now;
    }

    [Fact]
    public void Voice_auth_spends_the_role_ticket_once_and_only_with_its_proof_in_time()
    {
        // The clock starts at the Unix epoch and moves only when the test moves it, so expiry is
        // exact.
        var clock = new Clock();
        var tickets = new VoiceTicketRegistry(clock);
        // The ticket is for role 7 with a 60 s lifetime.
        var grant = tickets.Issue("alice", 7, 60);
        var proof = VoiceCipher.AuthProof(grant.Secret, 7, grant.Token);

        // A proof for another role, or made without the secret, is refused and spends nothing.
        Assert.Null(tickets.Consume(8, grant.Token, proof));
        Assert.Null(tickets.Consume(7, grant.Token, VoiceCipher.AuthProof(VoiceCipher.NewSecret(), 7, grant.Token)));
        var claim = tickets.Consume(7, grant.Token, proof);
        Assert.Equal("alice", claim!.Account);
        Assert.Equal(grant.Secret, claim.Secret);
        // Single use.
        Assert.Null(tickets.Consume(7, grant.Token, proof));

        // A ticket past its lifetime is gone.
        grant = tickets.Issue("alice", 7, 60);
        // 61 s is one second past the 60 s lifetime given at issue.
        clock.Now += TimeSpan.FromSeconds(61);
        Assert.Null(tickets.Consume(7, grant.Token, VoiceCipher.AuthProof(grant.Secret, 7, grant.Token)));
    }
}
