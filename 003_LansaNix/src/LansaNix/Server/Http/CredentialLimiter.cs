using System.Net;
using System.Security.Cryptography;
using Microsoft.Extensions.Options;
using LansaNix.Panel;

namespace LansaNix.Server.Http;

/// Bounds credential guessing by network identity. The redemption,
/// password-change, and delete routes otherwise pass secrets as form
/// fields while enforcing only the weaker logical lockout on accounts.
public sealed class CredentialLimiter(IOptions<ServerOptions> options, TimeProvider time)
{
    /// <summary>
    /// Keyed by network, not single address, via ClientAddresses.Network.
    /// </summary>
    private readonly FixedWindowCounter<IPAddress> _byAddress =
        new(time);
    private readonly ClientAddresses _clients =
        new(options.Value.Panel.TrustedProxies);

    public bool TryAcquire(HttpContext context)
        => TryAcquire(_clients.Of(context));

    public IPAddress? ClientAddress(HttpContext context)
        => _clients.Of(context).Address;

    public bool TryAcquire(RequestClient client)
    {
        var address = client.Address;
        // A request with no resolvable address is not limited here.
        if (address is null) return true;

        var o = options.Value;
        if (LoopbackExempt(o, client)) return true;

        // A limit of 0 or less still allows one attempt per minute (see FixedWindowCounter).
        return _byAddress.TryAcquire(
            ClientAddresses.Network(address),
            o.LoginAttemptsPerMinute);
    }

    /// Receiving loopback is not by itself proof that the REQUESTER is
    /// on this machine: the server's own fronting proxy lands there too,
    /// and — in production, where the address is already charged in
    /// this limiter's own words — there is nothing to save by crediting
    /// it. In single-player the origin IS the player's machine, and
    /// counting it anyway is what banned them, for everything.
    internal static bool LoopbackExempt(ServerOptions o, RequestClient client)
        => !o.LoginLimitIncludesLoopback
            && client.Address is { } address
            && !client.Forwarded
            && IPAddress.IsLoopback(address)
            && o.LocalOnly();
}

/// A second ceiling keyed on WHICH account a gift-code attempt
/// names, beside the per-address one. The address is a weak key:
/// behind one NAT or one SDK proxy one credential query moves every
/// caller's budget. Attempts against one fixed account still spend
/// the account window, so no address rotation spreads the credential.
public sealed class GiftCodeLimiter(IOptions<ServerOptions> options, TimeProvider time)
{
    private readonly FixedWindowCounter<IPAddress> _byAddress =
        new(time);
    private readonly FixedWindowCounter<string> _byAccount =
        new(time, StringComparer.Ordinal);
    private readonly ClientAddresses _clients =
        new(options.Value.Panel.TrustedProxies);

    public bool TryAcquire(HttpContext context)
        => TryAcquire(_clients.Of(context), null);

    public bool TryAcquire(RequestClient client, string? account)
    {
        var o = options.Value;
        var limit = o.GiftCodeAttemptsPerMinute;

        // Both counters are always charged: non-short-circuit & below, so an address rejection
        // still spends the account window and vice versa.
        bool address = client.Address is not { } a
            || CredentialLimiter.LoopbackExempt(o, client)
            || _byAddress.TryAcquire(ClientAddresses.Network(a), limit);

        // Null or empty account skips the account ceiling; the HttpContext overload always passes
        // null.
        bool byAccount = string.IsNullOrEmpty(account)
            || _byAccount.TryAcquire(account, limit);

        return address & byAccount;
    }
}

/// Fixed one-minute buckets, swept on growth.
/// The per-bucket sweep alone left the count at the cap forever once
/// a flood had enough keys to reach it: nobody came back to those
/// keys, so every new key past 4096 answered 429.
internal sealed class FixedWindowCounter<TKey>(
    TimeProvider time, IEqualityComparer<TKey>? comparer = null)
    where TKey : notnull
{
    /// <summary>
    /// Pruning runs only at 4096 keys and keeps keys of the current window, so a flood within one
    /// minute can still grow past it.
    /// </summary>
    private const int PruneAt = 4096;
    private readonly object _sync = new();
    private readonly Dictionary<TKey, (long Window, int Count)> _byKey = new(comparer);

    public bool TryAcquire(TKey key, int perMinute)
    {
        // Windows are aligned to wall-clock minutes, so a burst spanning a minute boundary may get
        // up to twice the limit.
        var window = time.GetUtcNow().ToUnixTimeSeconds() / 60;
        lock (_sync)
        {
            // At the cap, drop every key whose window has passed
            // before inserting.
            if (_byKey.Count >= PruneAt)
                foreach (var stale in _byKey.Where(e => e.Value.Window != window)
                             .Select(e => e.Key).ToList())
                    _byKey.Remove(stale);

            var (previousWindow, count) = _byKey.GetValueOrDefault(key);
            // A key from an older window restarts at 1; denied attempts still increment, so
            // hammering keeps it denied until the window turns.
            count = previousWindow == window ? count + 1 : 1;
            _byKey[key] = (window, count);
            return count <= Math.Max(1, perMinute);
        }
    }
}
