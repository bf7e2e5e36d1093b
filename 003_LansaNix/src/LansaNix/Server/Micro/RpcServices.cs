using Google.Protobuf;
using System.Security.Cryptography;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Game;
using Romsg;

namespace LansaNix.Server.Micro;

/// <summary>
/// Guid → (account, token) of the gate's micro-RPC connections that authenticated with
/// AUTH_LOGIN: the every-call auth validate re-checks the token against these, so a micro
/// connection cannot call methods on another account's uid.
/// </summary>
public sealed class GateAuthRegistry
{
    private readonly object _sync = new();
    private readonly Dictionary<string, (string Account, byte[] Token)> _byCaller =
        new(StringComparer.Ordinal);

    public byte[] Issue(string callerId, string account)
    {
        var token = RandomNumberGenerator.GetBytes(16);
        lock (_sync)
        {
            // Issuing again for the same caller replaces its previous token, so the older one
            // stops verifying.
            _byCaller[callerId] = (account, token);
        }
        return token;
    }

    /// <summary>The account a caller's token authenticates, or null when it does not.</summary>
    public string? Verify(string callerId, byte[]? auth)
    {
        if (callerId is null || auth is null)
        {
            return null;
        }
        lock (_sync)
        {
            // FixedTimeEquals keeps comparison time independent of where the bytes first differ;
            // differing lengths simply fail.
            return _byCaller.TryGetValue(callerId, out var entry)
                   && CryptographicOperations.FixedTimeEquals(entry.Token, auth)
                ? entry.Account
                : null;
        }
    }

    /// <summary>
    /// A caller's token rotates on every call: given the token a call
    /// authenticated with, issue and return the next one — null when the caller is unknown or the
    /// token does not match (the validate already refused the call in that case).
    /// </summary>
    public byte[]? Refresh(string callerId, byte[] oldAuth, string account)
    {
        if (callerId is null || oldAuth is null || account is null)
        {
            return null;
        }
        lock (_sync)
        {
            // The old token must match and the account must be the one it was issued to; otherwise
            // nothing changes and null is returned.
            if (!_byCaller.TryGetValue(callerId, out var entry)
                || !CryptographicOperations.FixedTimeEquals(entry.Token, oldAuth)
                || !string.Equals(entry.Account, account, StringComparison.Ordinal))
            {
                return null;
            }
            // The new token replaces the old one under the same lock, so a token authenticates at
            // most one refresh and a concurrent second refresh with it fails.
            var token = RandomNumberGenerator.GetBytes(16);
            _byCaller[callerId] = (entry.Account, token);
            return token;
        }
    }

    public void Revoke(string callerId)
    {
        lock (_sync)
        {
            _byCaller.Remove(callerId);
        }
    }
}

/// <summary>
/// "LoginService" — verifySdk (a ticket exchanged for a signed token) and getRoleInfo
/// (configured roles with appearances).
/// </summary>
public sealed partial class LoginService(
    AccountStore accounts, RoleStore roles, MicroSessions micro, ILogger<LoginService> log) : IMicroService
{
    public string Name => "LoginService";

    private readonly LogThrottle _unknownTicketLog = new();

    [LoggerMessage(Level = LogLevel.Warning,
        Message = "verifySdk: unknown ticket from {Remote} ({Suppressed} more since the last such line)")]
    private static partial void LogUnknownTicket(ILogger logger, string remote, long suppressed);

    public async ValueTask<object?> InvokeAsync(MicroSession session, string method, object? args) =>
        method switch
        {
            "verifySdk"   => await VerifySdkAsync(session, MicroServiceRouter.MapString(args, "Ticket")),
            "getRoleInfo" => await GetRoleInfoAsync(session),
            _                 => null,
        };

    /// <summary>
    /// getRoleInfo: one entry per role the verified account has configured — its area, the
    /// protobuf base info (name/uid/level…), and the role's wardrobe appearances. The client builds
    /// its role/tunnel directory lists from this.
    /// </summary>
    private async Task<Dictionary<string, object?>> GetRoleInfoAsync(MicroSession session)
    {
        if (session.Account is null)
        {
            // Only a session that passed verifySdk has an account set.
            return MicroServiceRouter.Fail("not verified");
        }
        var configured = await roles.ForAccountAsync(session.Account);
        var infos = new List<object>();
        foreach (var role in configured)
        {
            infos.Add(new Dictionary<string, object?>
            {
                ["area"] = role.Area,
                ["baseInfo"] = RoleProto.BaseInfo(role, accounts.ClientAccount(role.Account)).ToByteArray(),
                // The role's configured wardrobe as appearances.
                ["appearances"] = RoleProto.WardrobeBytes(role, await roles.LoadWardrobeAsync(role.Id)),
            });
        }
        log.LogInformation("getRoleInfo: {Account} has {Count} role(s)", session.Account, infos.Count);
        return new Dictionary<string, object?>
        {
            ["Ret"] = MicroServiceRouter.Ret(),
            ["RoleInfos"] = infos.ToArray(),
        };
    }

    private async Task<Dictionary<string, object?>> VerifySdkAsync(MicroSession session, string? ticket)
    {
        // An unresolved ticket fails without touching the session, so a previous sign-in stays as
        // it was.
        var account = await accounts.ResolveSdkTokenAsync(ticket);
        if (account is null)
        {
            // A garbage-ticket flood becomes at most one line per throttle window.
            if (_unknownTicketLog.Allow(out var suppressed))
            {
                LogUnknownTicket(log, session.Channel.Remote, suppressed);
            }
            return MicroServiceRouter.Fail("invalid ticket");
        }
        // The session is bound to the account before the token is built, so getRoleInfo on this
        // session works even if signing later throws.
        micro.SignIn(session, account);
        // Token carries the verified account, an expiry a day ahead and the account's sign.
        var info = new Dictionary<string, object?>
        {
            ["Username"] = account,
            ["Expired"] = DateTimeOffset.UtcNow.AddDays(1).ToUnixTimeSeconds(),
            ["Sign"] = await accounts.IssueEngineSignAsync(account),
        };
        var token = MessagePack.MessagePackSerializer.Serialize(info);
        log.LogInformation("verifySdk: {Account} verified", account);
        return new Dictionary<string, object?> { ["Token"] = token, ["Ret"] = MicroServiceRouter.Ret() };
    }
}
