using System.Buffers.Binary;
using System.Text;
using Microsoft.Extensions.Options;
using LansaNix.Server.Game.Messaging;
using LansaNix.Server.Http;

namespace LansaNix.Server.Voice;

/// <summary>
/// To issue a ticket is to start a voice session, so it exists only for a
/// character already elected: admitted, present on the realm, and owned by the
/// gate account whose relay key the ticket carries. The host answers with the
/// relay port, the gate host, and a one-time ticket. Anyone else gets an empty
/// host, meaning voice is off.
/// </summary>
public sealed class VoiceTicketService(IOptions<ServerOptions> options, VoiceTicketRegistry tickets) : IMessageModule
{
	public const uint TicketReq = 77015;
	public const uint Ticket = 77016;

	public void Map(MessageRoutes routes)
	{
		// The request is admitted at role level, so it can arrive before the session has a role;
		// the null check below covers that.
		routes.AdmitRole(id => id == TicketReq);
		routes.Map(TicketReq, "voice", async (session, _, _) =>
		{
			var voice = options.Value.Voice;
			// With no role, roleId stays 0 and goes into the voice-off reply.
			var roleId = session.Role?.Id ?? 0;
			var role = session.Role;
			// Voice off, no role or no account all answer with port 0, an empty host, zero ttl and
			// zeroed token and secret, keeping the layout intact.
			if (!options.Value.VoiceServed() || role == null || session.Account == null)
			{
				await session.SendGameRawAsync(Ticket, Encode(0, "", roleId, new byte[16], 0, new byte[32]));
				return;
			}
			// The host comes from the channel's local address, with the configured public host
			// passed alongside.
			var host = SdkEndpoints.GateHost(session.Channel.LocalAddress?.ToString(), options.Value.PublicHost);
			var grant = tickets.Issue(session.Account, roleId, voice.TicketSeconds);
			await session.SendGameRawAsync(Ticket, Encode(
				(ushort)voice.Port, host, roleId,
				grant.Token, voice.TicketSeconds, grant.Secret));
		});
	}

	// [u16 port][u8 hostLen][host][i64 roleId][u8[16] token][u32 ttlSeconds][u8[32] secret]
	private static byte[] Encode(ushort port, string host, long roleId, byte[] token, int ttlSeconds, byte[] secret)
	{
		// An empty host is the "voice off" verdict.
		var hostBytes = Encoding.ASCII.GetBytes(host.Length > 255 ? host[..255] : host);
		// Layout size is 2 + 1 + host + 8 + 16 + 4 + secret; for a 9-byte host and 32-byte secret
		// that is 72 bytes.
		var body = new byte[2 + 1 + hostBytes.Length + 8 + 16 + 4 + secret.Length];
		BinaryPrimitives.WriteUInt16LittleEndian(body.AsSpan(0, 2), port);
		body[2] = (byte)hostBytes.Length;
		hostBytes.CopyTo(body.AsSpan(3));
		var at = 3 + hostBytes.Length;
		BinaryPrimitives.WriteInt64LittleEndian(body.AsSpan(at, 8), roleId);
		// Exactly 16 token bytes are copied; a shorter token would throw here.
		token.AsSpan(0, 16).CopyTo(body.AsSpan(at + 8, 16));
		// The ttl is written as u32, so a negative setting would wrap to a large value.
		BinaryPrimitives.WriteUInt32LittleEndian(body.AsSpan(at + 24, 4), (uint)ttlSeconds);
		secret.CopyTo(body.AsSpan(at + 28));
		return body;
	}
}
