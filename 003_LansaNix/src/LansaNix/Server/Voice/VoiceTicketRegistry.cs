using System.Collections.Concurrent;
using System.Security.Cryptography;
using LansaNix.ClientHooks;

namespace LansaNix.Server.Voice;

/// <summary>
/// The relay admits only a session the game client elected through
/// <see cref="VoiceTicketService"/>. The gate mints a short-lived ticket keyed
/// to the character the client named: one consume per ticket, expiring after
/// its lifetime, and bound to the client proof.
/// </summary>
public sealed class VoiceTicketRegistry
{
	private readonly TimeProvider _clock;
	private readonly object _sync = new();
	private readonly Dictionary<long, Ticket> _byRole = new();

	public VoiceTicketRegistry(TimeProvider clock) => _clock = clock;

	public VoiceTicketGrant Issue(string account, long roleId, int ttlSeconds)
	{
		var token = RandomNumberGenerator.GetBytes(16);
		var secret = VoiceCipher.NewSecret();
		var expires = _clock.GetUtcNow() + TimeSpan.FromSeconds(ttlSeconds);
		// Issuing again for the same role replaces the earlier ticket, so only the newest grant
		// can be consumed.
		lock (_sync) _byRole[roleId] = new Ticket(account, token, secret, expires);
		return new VoiceTicketGrant(token, secret);
	}

	/// <summary>
	/// Returns null for unknown, expired, mismatched-token or bad-proof requests; all checks run
	/// under the lock so two consumers cannot both claim.
	/// </summary>
	public VoiceTicketClaim? Consume(long roleId, byte[] token, byte[] proof)
	{
		lock (_sync)
		{
			if (!_byRole.TryGetValue(roleId, out var ticket))
				return null;
			// An expired ticket is dropped on first sight; a wrong token or proof leaves a live
			// ticket in place for a later correct attempt.
			if (_clock.GetUtcNow() > ticket.Expires)
			{
				_byRole.Remove(roleId);
				return null;
			}
			if (!CryptographicOperations.FixedTimeEquals(ticket.Token, token))
				return null;
			// The proof is checked against the stored secret and token, so presenting the token
			// alone is not enough to claim.
			var expected = VoiceCipher.AuthProof(ticket.Secret, roleId, ticket.Token);
			if (!VoiceCipher.ProofEquals(expected, proof))
				return null;
			// Removing on success makes each ticket single-use; a second consume returns null.
			_byRole.Remove(roleId);
			return new VoiceTicketClaim(ticket.Account, ticket.Secret);
		}
	}

	private sealed record Ticket(string Account, byte[] Token, byte[] Secret, DateTimeOffset Expires);
}

/// <summary>The client's half: the token it presented and the relay secret it now learns.</summary>
public sealed record VoiceTicketGrant(byte[] Token, byte[] Secret);

public sealed record VoiceTicketClaim(string Account, byte[] Secret);
