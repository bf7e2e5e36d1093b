using System.CodeDom.Compiler;
using System.Net.Sockets;
using Microsoft.Extensions.Logging;
using Velrozo.Proto;

namespace LansaNix.Server.Micro;

/// <summary>
/// The per-account index of signed-in micro sessions, used to address pushes.
/// Every access is under its lock.
/// </summary>
public sealed class MicroSessions(ILogger<MicroSessions> log)
{
    /// <summary>The world frame a service-to-service call (<c>MsPush</c>) is sent on.</summary>
    private const ushort MicroPush = 35;

    /// <summary>
    /// Push sends happen outside this lock; only the dictionary lookups and edits are under it.
    /// </summary>
    private readonly object _sync = new();

    // Authenticated sessions by account: Micro calls are addressed to an account, not a connection.
    private readonly Dictionary<string, MicroSession> _byAccount = new(StringComparer.Ordinal);

    /// <summary>Indexes an authenticated session by account for inbound Micro calls.</summary>
    public void SignIn(MicroSession session, string account)
    {
        lock (_sync)
        {
            // On a re-sign-in under a different account, the old entry is dropped only if it still
            // points at this session, so a newer session for the old account is left bound.
            if (session.Account is not null &&
                !string.Equals(session.Account, account, StringComparison.Ordinal) &&
                _byAccount.TryGetValue(session.Account, out var previous) && ReferenceEquals(previous, session))
                _byAccount.Remove(session.Account);
            session.Account = account;
            // The last sign-in wins: any earlier session under this account is replaced without
            // being told.
            _byAccount[account] = session;
        }
    }

    // The session signed in under an account, if any.
    internal MicroSession? For(string account)
    {
        lock (_sync) return _byAccount.GetValueOrDefault(account);
    }

    /// <summary>Drops a session's account binding on disconnect, unless it was already superseded.</summary>
    public void Remove(MicroSession session)
    {
        lock (_sync)
        {
            // A session that was superseded by a later sign-in leaves the newer binding in place.
            if (session.Account is not null && _byAccount.TryGetValue(session.Account, out var current) &&
                ReferenceEquals(current, session))
                _byAccount.Remove(session.Account);
        }
    }

    /// <summary>Pushes a service-to-service call to a signed-in account's live session; skipped if absent or already gone.</summary>
    public async Task PushAsync(string account, string service, string method, params object?[] args)
    {
        MicroSession? session;
        // The session is read under the lock but used after it, so it may disconnect before the
        // send; the catch below covers that.
        lock (_sync) _byAccount.TryGetValue(account, out session);
        if (session is null) return;

        var push = new MsPush
        {
            OrgType = "WORLD",
            MsgUuid = Guid.NewGuid().ToString("N"),
            Service = service,
            Method = method,
            Params = Google.Protobuf.ByteString.CopyFrom(MessagePack.MessagePackSerializer.Serialize(
                args.Length == 0 ? [true] : args)),
        };
        try
        {
            await session.Channel.SendAsync(MicroPush, push);
            log.LogInformation("Micro push {Service}.{Method} -> {Account}", service, method, account);
        }
        catch (Exception ex) when (ex is IOException or SocketException or ObjectDisposedException)
        {
            // On a transport failure the binding is dropped, but only if it is still this session;
            // other exceptions propagate to the caller.
            Remove(session);
        }
    }
}
