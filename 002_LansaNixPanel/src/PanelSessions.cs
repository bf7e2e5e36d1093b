using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;

namespace LansaNix.Panel;

/// <summary>
/// Panel logins and CSRF secret. In memory by design: they follow the process, which
/// is exactly the semantics you want for a staff tool.
///
/// The id is a random handle, not an account behind an HMAC -- sign-out has to kill
/// one and a server restart has to kill them all.
/// </summary>
internal sealed class PanelSessions(TimeProvider clock, TimeSpan idle)
{
    /// <summary>
    /// One signed-in session. Expiry slides on each use, while Created stays fixed.
    /// </summary>
    private sealed class Entry(string account, DateTimeOffset created, string? address, string agent)
    {
        public string Account { get; } = account;
        public DateTimeOffset Created { get; } = created;

        // The address and device this was created on, kept for the panel's own
        // device list -- forensic, not an authentication input.
        public string? Address { get; } = address;
        /// <summary>
        /// Capped at 120 characters when stored, so a long user-agent cannot bloat memory.
        /// </summary>
        public string Agent { get; } = agent;
        public DateTimeOffset Expires { get; set; }
        public DateTimeOffset LastSeen { get; set; } = created;
    }

    /// <summary>
    /// A pending second-factor challenge between password and code, valid for ChallengeLife.
    /// </summary>
    private sealed class Waiting(string account, DateTimeOffset expires)
    {
        public string Account { get; } = account;
        public DateTimeOffset Expires { get; } = expires;

        // Wrong codes spend the challenge: at six digits this bounds the draw.
        public int Tries;
    }

    private readonly ConcurrentDictionary<string, Entry> _byId = new(StringComparer.Ordinal);
    private readonly ConcurrentDictionary<string, Waiting> _challenges = new(StringComparer.Ordinal);

    // Failed tries per account over a rolling window.
    private readonly ConcurrentDictionary<string, Queue<DateTimeOffset>> _failures = new(StringComparer.Ordinal);

    // Short enough that a code saved anywhere stops working on its own.
    private static readonly TimeSpan ChallengeLife = TimeSpan.FromMinutes(5);
    private static readonly TimeSpan FailureWindow = TimeSpan.FromMinutes(15);
    /// <summary>
    /// Expired sessions are swept only once this many exist, keeping Create cheap. Until then,
    /// expired rows leave only when looked up.
    /// </summary>
    private const int PruneAt = 4096;
    private const int ChallengeTries = 5;

    // Failures per account per window.
    private const int FailuresPerWindow = 10;

    public string Challenge(string account)
    {
        var now = clock.GetUtcNow();
        // Expired challenges are swept on every new challenge, so abandoned ones cannot pile up.
        foreach (var (key, w) in _challenges)
            if (w.Expires <= now) _challenges.TryRemove(key, out _);
        var id = NewId();
        _challenges[id] = new(account, now + ChallengeLife);
        return id;
    }

    public string? TryChallenge(string id)
    {
        // An id that could never have been minted never reaches the dictionary.
        if (string.IsNullOrEmpty(id) || id.Length > 64) return null;
        if (!_challenges.TryGetValue(id, out var w)) return null;
        // Every lookup counts as a try, so the sixth lookup of one id removes it even if earlier
        // codes were never checked.
        if (w.Expires <= clock.GetUtcNow() ||
            Interlocked.Increment(ref w.Tries) > ChallengeTries)
        {
            _challenges.TryRemove(id, out _);
            return null;
        }
        return w.Account;
    }

    public void EndChallenge(string id) => _challenges.TryRemove(id, out _);

    /// <summary>
    /// Allows a code when fewer than ten failures for this account fall inside the last fifteen
    /// minutes. The lock guards the queue, since Queue is not thread-safe.
    /// </summary>
    public bool MayTryCode(string account)
    {
        if (!_failures.TryGetValue(account, out var q)) return true;
        lock (q)
        {
            var cutoff = clock.GetUtcNow() - FailureWindow;
            while (q.Count > 0 && q.Peek() <= cutoff) q.Dequeue();
            return q.Count < FailuresPerWindow;
        }
    }

    public void CodeFailed(string account)
    {
        // The account's queue is never removed, only emptied of old times; it stays in the
        // dictionary for the life of the process.
        var q = _failures.GetOrAdd(account, _ => new());
        lock (q) q.Enqueue(clock.GetUtcNow());
    }

    public string Create(string account, string? address = null, string agent = "")
    {
        var now = clock.GetUtcNow();
        if (_byId.Count >= PruneAt)
            foreach (var (id, e) in _byId) if (e.Expires <= now) _byId.TryRemove(id, out _);
        var sid = NewId();
        _byId[sid] = new(account, now, address, agent.Length > 120 ? agent[..120] : agent)
        { Expires = now + idle };
        return sid;
    }

    /// <returns>The session's account, or null if unknown or expired.</returns>
    public string? Account(string? sessionId)
    {
        // Null, empty and unknown ids all read as signed out.
        if (string.IsNullOrEmpty(sessionId) || !_byId.TryGetValue(sessionId, out var e)) return null;
        var now = clock.GetUtcNow();
        // An expired entry is removed on sight, so a second lookup also fails without rechecking
        // the time.
        if (e.Expires <= now) { _byId.TryRemove(sessionId, out _); return null; }
        // Sliding expiry: each use pushes expiry out by idle from now.
        e.Expires = now + idle;
        e.LastSeen = now;
        return e.Account;
    }

    public void End(string? sessionId)
    {
        if (!string.IsNullOrEmpty(sessionId)) _byId.TryRemove(sessionId, out _);
    }

    /// <summary>
    /// Ends every session of the account except keep, for example "sign out elsewhere". It returns
    /// how many this call actually removed.
    /// </summary>
    public int EndAll(string account, string? keep = null)
    {
        int n = 0;
        foreach (var (id, e) in _byId)
            if (string.Equals(e.Account, account, StringComparison.Ordinal) &&
                !string.Equals(id, keep, StringComparison.Ordinal) &&
                _byId.TryRemove(id, out _)) n++;
        return n;
    }

    /// <summary>
    /// What an account is signed in on right now -- the panel's own device list.
    /// </summary>
    public IReadOnlyList<Info> List(string account, string? current = null)
    {
        var now = clock.GetUtcNow();
        var list = new List<Info>();
        // Expired sessions are hidden even when not yet pruned; the newest use comes first.
        list.AddRange(_byId.Where(p => string.Equals(p.Value.Account, account, StringComparison.Ordinal) && p.Value.Expires > now)
            .OrderByDescending(p => p.Value.LastSeen)
            .Select(p => new Info(Handle(p.Key), p.Value.Created, p.Value.LastSeen,
                p.Value.Address, p.Value.Agent, string.Equals(p.Key, current, StringComparison.Ordinal))));
        return list;
    }

    // The ending handle is not the session id -- that is the credential.
    public bool EndByHandle(string account, string handle)
    {
        foreach (var (id, e) in _byId)
            if (string.Equals(e.Account, account, StringComparison.Ordinal) && Matches(handle, Handle(id)))
                return _byId.TryRemove(id, out _);
        return false;
    }

    /// <summary>
    /// The first 16 Base64 characters of an HMAC of the id, made URL-safe. It cannot be reversed
    /// into the id, and it changes after a restart because the key does.
    /// </summary>
    private string Handle(string sessionId) =>
        Csrf("handle", sessionId)[..16].Replace('+', '-').Replace('/', '_');

    /// <summary>CSRF token bound to this process' key and to whichever handle the form carries.
    /// A session-independent constant would be captured once by any visitor and then attached
    /// to a forged POST from their own page -- that is exactly the login form.</summary>
    public string Csrf(string kind, string cookie)
    {
        // The colon separates kind from value, so different kinds produce different tokens for the
        // same cookie.
        var mac = HMACSHA256.HashData(_key, Encoding.UTF8.GetBytes(kind + ":" + cookie));
        return Convert.ToBase64String(mac);
    }

    /// <summary>
    /// Fixed-time comparison of the UTF-8 bytes. Null never matches; unequal lengths return false.
    /// </summary>
    public static bool Matches(string? sent, string expected) =>
        sent is not null && CryptographicOperations.FixedTimeEquals(
            Encoding.UTF8.GetBytes(sent), Encoding.UTF8.GetBytes(expected));

    /// <summary>
    /// 32 random bytes as unpadded URL-safe Base64, always 43 characters, well under the
    /// 64-character limit TryChallenge accepts.
    /// </summary>
    public static string NewId() =>
        Convert.ToBase64String(RandomNumberGenerator.GetBytes(32))
            .TrimEnd('=').Replace('+', '-').Replace('/', '_');

    /// <summary>
    /// A new key per process, so every CSRF token and handle stops working on restart.
    /// </summary>
    private readonly byte[] _key = RandomNumberGenerator.GetBytes(32);

    /// <param name="Handle">All a session page may show of a session: an opaque
    /// token to pass back when ending one, never the id itself -- the id is the
    /// credential.</param>
    /// <param name="Created">When it signed in.</param>
    /// <param name="LastSeen">Last used; the panel extends expiry on use.</param>
    public sealed record Info(string Handle, DateTimeOffset Created, DateTimeOffset LastSeen,
        string? Address, string Agent, bool Current);
}
