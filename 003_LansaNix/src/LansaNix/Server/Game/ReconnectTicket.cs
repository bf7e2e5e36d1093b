/*
 * Holds what a client needs to reconnect to an entity's session: a random 16-byte auth value, plus
 * the session's account generation and attachment as they were when the ticket was made, along
 * with mutable grace and readiness state.
 */
using LansaNix.Server.Game.Ownership;
using System.Security.Cryptography;

namespace LansaNix.Server.Game;

public sealed class ReconnectTicket
{
	internal byte[] Auth { get; set; } = RandomNumberGenerator.GetBytes(16);
	internal ReconnectTicket(string entityId, GameSession session)
	{
		EntityId = entityId;
		Session = session;
		AccountGeneration = session.AccountGeneration;
		Attachment = session.Attachment;
	}
	public string EntityId { get; }
	public GameSession Session { get; }
	internal long AccountGeneration { get; }
	internal AttachmentLease Attachment { get; }
	public DateTimeOffset? GraceUntil { get; internal set; }
	public bool ClientReady { get; internal set; }
	internal bool ResyncPending { get; set; }
	internal long LostAt { get; set; }
}
