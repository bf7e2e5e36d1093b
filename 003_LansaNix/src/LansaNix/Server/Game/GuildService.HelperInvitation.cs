/*
 * Declares a private record for one helper invitation, holding guild, recipient, inviter and
 * expiry in milliseconds.
 */
namespace LansaNix.Server.Game;

public sealed partial class GuildService {
    private sealed record HelperInvitation(long GuildId, long Recipient, long Inviter, long ExpiresMs);
}
