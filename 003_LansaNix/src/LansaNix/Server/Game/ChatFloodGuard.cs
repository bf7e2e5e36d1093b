/*
 * Decides, per account, whether a chat line passes, repeats a recent line, or falls under a mute.
 * Check runs under one lock over a shared dictionary: it prunes that dictionary once it is large,
 * rejects muted accounts, and counts the line in a sliding window for open or private channels.
 * Going over the limit starts a mute; otherwise the normalized text is checked for a recent repeat
 * on the same channel. All times are Unix milliseconds from the injected TimeProvider.
 */
using System.Linq;
using Microsoft.Extensions.Options;

namespace LansaNix.Server.Game;

/// <summary>
/// Per-account chat rate limiting with temporary mutes and duplicate-line suppression.
/// </summary>
public sealed class ChatFloodGuard(IOptions<ServerOptions> options, TimeProvider time)
{
    public enum Verdict
    {
        Pass,
        Duplicate,
        Muted,
        MuteStarted,
    }

    private const int PruneAt = 4096;
    private const int MaxRecentLines = 32;
    private readonly object _sync = new();
    private readonly Dictionary<string, State> _byAccount = new(StringComparer.Ordinal);

    public (Verdict Verdict, DateTimeOffset Until) Check(string account, string channel, bool open, string text)
    {
        var o = options.Value.ChatFlood;
        if (!o.Enabled)
            return (Verdict.Pass, default);

        var now = time.GetUtcNow();
        var ms = now.ToUnixTimeMilliseconds();
        lock (_sync)
        {
            if (_byAccount.Count >= PruneAt)
                Prune(ms, o);
            if (!_byAccount.TryGetValue(account, out var s))
                _byAccount[account] = s = new State();
            // Muted attempts return before being enqueued, so they never extend the count.
            if (s.MutedUntil > ms)
                return (Verdict.Muted, DateTimeOffset.FromUnixTimeMilliseconds(s.MutedUntil));

            var lines = open ? s.Open : s.Private;
            // With WindowSeconds 10 and ms 50000, since is 40000 and every stamp at or below it is
            // dropped.
            var since = ms - Math.Max(1, o.WindowSeconds) * 1000L;
            Trim(lines, since);
            // The line is counted before the duplicate check, so repeats still use up the rate
            // limit.
            lines.Enqueue(ms);
            var limit = Math.Max(1, open ? o.OpenLines : o.PrivateLines);
            if (lines.Count > limit)
            {
                s.MutedUntil = ms + Math.Max(1, o.MuteSeconds) * 1000L;
                // Clearing both queues means counting restarts from zero once the mute ends.
                s.Open.Clear();
                s.Private.Clear();
                return (Verdict.MuteStarted, DateTimeOffset.FromUnixTimeMilliseconds(s.MutedUntil));
            }
            return Repeats(s, ms, o, channel, Normalize(text)) ? (Verdict.Duplicate, default) : (Verdict.Pass, default);
        }
    }

    private static bool Repeats(State s, long now, ChatFloodOptions o, string channel, string text)
    {
        if (o.DuplicateSeconds <= 0 || text.Length == 0)
            return false;
        var since = now - o.DuplicateSeconds * 1000L;
        while (s.Recent.Count > 0 && s.Recent.Peek().At <= since)
            s.Recent.Dequeue();
        // A repeat is not re-enqueued, so the duplicate span runs from the first occurrence.
        if (s.Recent.Any(r => r.Channel == channel && r.Text == text))
            return true;
        s.Recent.Enqueue((now, channel, text));
        while (s.Recent.Count > MaxRecentLines)
            s.Recent.Dequeue();
        return false;
    }

    internal static string Normalize(string? text) =>
        string.Join(' ', (text ?? "").Split(default(char[]), StringSplitOptions.RemoveEmptyEntries)).ToLowerInvariant();

    private static void Trim(Queue<long> lines, long since)
    {
        while (lines.Count > 0 && lines.Peek() <= since)
            lines.Dequeue();
    }

    private void Prune(long now, ChatFloodOptions o)
    {
        // The wider of the two spans is used so that no entry still in use is discarded; muted
        // accounts are kept.
        var window = Math.Max(Math.Max(1, o.WindowSeconds), o.DuplicateSeconds) * 1000L;
        foreach (var k in _byAccount.Where(e => e.Value.MutedUntil <= now && Idle(e.Value, now - window)).Select(e => e.Key).ToList())
            _byAccount.Remove(k);
    }

    private static bool Idle(State s, long since) =>
        s.Open.All(t => t <= since) && s.Private.All(t => t <= since) && s.Recent.All(r => r.At <= since);

    private sealed class State
    {
        /// <summary>
        /// Zero means the account has never been muted.
        /// </summary>
        public long MutedUntil;
        public readonly Queue<long> Open = new();
        public readonly Queue<long> Private = new();
        public readonly Queue<(long At, string Channel, string Text)> Recent = new();
    }
}
