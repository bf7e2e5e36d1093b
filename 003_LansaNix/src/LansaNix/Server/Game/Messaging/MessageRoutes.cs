/*
 * Keeps the message table for the dispatcher, which is exact ids plus inclusive id ranges, and
 * rejects any overlap when a route is registered. It also keeps the per-message admission rules.
 * Admit picks the message's mode, in this order: economic tests, runtime families, unknown ids,
 * then session keys scoped to account, role or realm. DispatchAsync then offers the message to
 * interceptors in registration order and falls back to the matching route or the unrouted handler.
 * Each Route counts calls, failures and elapsed time with Interlocked, and Snapshot reads these
 * counters.
 */
using System.Diagnostics;
using LansaNix.Server.Game.Ownership;

namespace LansaNix.Server.Game.Messaging;

/// <summary>
///     One place for the message table, its interceptors and its admission rules.
/// </summary>
public sealed class MessageRoutes
{
    /// <summary>
    /// Single-id routes, keyed by message id.
    /// </summary>
    readonly Dictionary<uint, Route> _exact = [];
    /// <summary>
    /// Inclusive ranges, scanned in registration order.
    /// </summary>
    readonly List<Route> _ranges = [];
    readonly List<(string Owner, Func<uint, bool> Claims, MessageInterceptor Handler)> _interceptors = [];
    // The admission tables below decide which reservation keys a message needs
    // before any handler for it runs.
    readonly List<AdmissionTest> _economic = [];
    /// <summary>
    /// Families admitted without reservation keys, each with the origin reported for it.
    /// </summary>
    readonly List<(Func<uint, bool> Ids, string Origin)> _runtime = [];
    readonly List<Func<uint, bool>> _role = [];
    readonly List<Func<uint, bool>> _account = [];
    /// <summary>
    /// Stage exceptions. Messages that match none of these require SessionStage.World.
    /// </summary>
    readonly List<(SessionStage Stage, Func<uint, bool> Ids)> _early = [];

    /// <summary>
    ///     Let a family be answered once its session has reached the given stage;
    ///     every other message needs the world.
    /// </summary>
    public void AllowFrom(SessionStage stage, Func<uint, bool> ids) =>
        _early.Add((stage, ids));

    /// <summary>
    /// If several registrations match, the lowest stage by enum order wins. If none match, the
    /// result is World.
    /// </summary>
    public SessionStage RequiredStage(uint msgId) =>
        _early.Where(early => early.Ids(msgId))
            .Select(early => early.Stage).DefaultIfEmpty(SessionStage.World).Min();

    public bool Accepts(GameSession session, uint msgId) =>
        SessionStages.Of(session) >= RequiredStage(msgId);

    /// <summary>Run before routing; the first claim wins, so register more specific claims first.</summary>
    public void Intercept(string owner, Func<uint, bool> claims, MessageInterceptor handler) =>
        _interceptors.Add((owner, claims, handler));

    public void AdmitEconomic(AdmissionTest when) => _economic.Add(when);

    /// <summary>
    /// Adapts a plain id test to AdmissionTest by ignoring the session and the body.
    /// </summary>
    public void AdmitEconomic(Func<uint, bool> ids) =>
        _economic.Add((_, id, _) => ids(id));

    /// <summary>
    ///     Admit a family without reservation keys; the origin labels it for diagnostics.
    /// </summary>
    public void AdmitRuntime(Func<uint, bool> ids, string origin) => _runtime.Add((ids, origin));
    public void AdmitRole(Func<uint, bool> ids) => _role.Add(ids);
    public void AdmitAccount(Func<uint, bool> ids) => _account.Add(ids);

    /// <summary>
    ///     Account families key on the account, role families on the bound role;
    ///     everything else takes the whole realm.
    /// </summary>
    ReservationKey[] SessionKeys(GameSession session, uint msgId)
    {
        // Account families are checked before role families, so an id registered in both gets the
        // account key. All unbound sessions share the single "unbound" account key.
        if (_account.Any(ids => ids(msgId)))
            return [ReservationKey.Account(session.Account ?? "unbound")];
        // A role family on a session with no bound role falls through to the realm key.
        if (session.Role is { } role && _role.Any(ids => ids(msgId)))
            return [ReservationKey.Role(role.Id, "WholeRole")];
        return [ReservationKey.Realm];
    }

    /// <summary>
    /// The first match ends the search, so a registered economic test takes priority over every
    /// runtime and session rule for the same id.
    /// </summary>
    public Admission Admit(GameSession session, uint msgId, ReadOnlyMemory<byte> body,
        Func<uint, bool> unknown)
    {
        foreach (var economic in _economic)
            if (economic(session, msgId, body)) return Admission.Economic;
        foreach (var (ids, origin) in _runtime)
            if (ids(msgId)) return Admission.Runtime(origin);
        if (unknown(msgId))
            return Admission.Runtime("dispatcher/unknown message");
        // The realm label records whether the id has a route: routed id 42 gets "dispatcher/42",
        // and an id with no route gets "dispatcher/unrouted".
        return Admission.Session(SessionKeys(session, msgId),
            TryGet(msgId, out var route) ? $"dispatcher/{msgId}" : "dispatcher/unrouted");
    }

    /// <summary>
    ///     Consult interceptors, then the router, then the unrouted handler.
    /// </summary>
    public async Task DispatchAsync(GameSession session, uint msgId, ReadOnlyMemory<byte> body,
        MessageHandler unrouted)
    {
        // An interceptor that returns false lets the later interceptors and the router still see
        // the message.
        foreach (var (_, claims, handler) in _interceptors)
            if (claims(msgId) && await handler(session, msgId, body))
                return;

        if (TryGet(msgId, out var route)) await route.InvokeAsync(session, msgId, body);
        else await unrouted(session, msgId, body);
    }

    public IReadOnlyCollection<Route> Exact => _exact.Values;
    public IReadOnlyList<Route> Ranges => _ranges;

    /// <summary>
    /// Throws if the id already has an exact route or lies inside a registered range, so each id
    /// resolves to at most one route.
    /// </summary>
    public void Map(uint id, string owner, MessageHandler handler)
    {
        if (_exact.TryGetValue(id, out var existing))
            throw new InvalidOperationException(
                $"Message {id} is routed twice ({existing.Owner}, {owner}).");
        var range = _ranges.FirstOrDefault(r => id >= r.From && id <= r.To);
        if (range is not null)
            throw new InvalidOperationException(
                $"Message {id} ({owner}) falls in {range.Owner}'s range {range.From}-{range.To}.");
        _exact.Add(id, new Route(id, id, owner, handler));
        LansaNix.Server.Diagnostics.MessageCoverage.Route(id, id, owner);
    }

    /// <summary>
    /// Both ends are inclusive, so from == to registers a one-id range.
    /// </summary>
    public void MapRange(uint from, uint to, string owner, MessageHandler handler)
    {
        if (from > to)
            throw new ArgumentException($"Empty range {from}-{to} for {owner}.");
        // Finds an exact route that the new range would cover.
        var shadowed = _exact.Keys.FirstOrDefault(id => id >= from && id <= to);
        if (shadowed != 0)
            throw new InvalidOperationException(
                $"Range {from}-{to} ({owner}) covers routed message {shadowed} ({_exact[shadowed].Owner}).");
        // This is the inclusive overlap test: 10-20 and 20-30 overlap because 10 <= 30 and 20 <=
        // 20.
        var overlap = _ranges.FirstOrDefault(r => from <= r.To && r.From <= to);
        if (overlap is not null)
            throw new InvalidOperationException(
                $"Range {from}-{to} ({owner}) overlaps {overlap.Owner}'s {overlap.From}-{overlap.To}.");
        _ranges.Add(new Route(from, to, owner, handler));
        LansaNix.Server.Diagnostics.MessageCoverage.Route(from, to, owner);
    }

    /// <summary>
    /// Checks exact routes before ranges. Registration forbids overlaps, so at most one route can
    /// match.
    /// </summary>
    public bool TryGet(uint id, out Route route)
    {
        if (_exact.TryGetValue(id, out route!)) return true;
        foreach (var candidate in _ranges)
            if (id >= candidate.From && id <= candidate.To)
            {
                route = candidate;
                return true;
            }
        route = null!;
        return false;
    }

    public sealed class Route(uint from, uint to, string owner, MessageHandler handler)
    {
        long _calls, _failures, _ticks;
        public uint From { get; } = from;
        public uint To { get; } = to;
        public string Owner { get; } = owner;
        public long Calls => Interlocked.Read(ref _calls);
        public long Failures => Interlocked.Read(ref _failures);
        /// <summary>
        /// Converts Stopwatch ticks to milliseconds. With a frequency of 10,000,000, a total of
        /// 25,000,000 ticks gives 2500 ms.
        /// </summary>
        public double TotalMs => Interlocked.Read(ref _ticks) * 1000.0 / Stopwatch.Frequency;

        /// <summary>
        /// The call is counted before the handler runs. A failure is counted and rethrown, and
        /// elapsed time is added in every case, including the throwing one.
        /// </summary>
        public async Task InvokeAsync(GameSession session, uint msgId, ReadOnlyMemory<byte> body)
        {
            Interlocked.Increment(ref _calls);
            var started = Stopwatch.GetTimestamp();
            try { await handler(session, msgId, body); }
            catch { Interlocked.Increment(ref _failures); throw; }
            finally { Interlocked.Add(ref _ticks, Stopwatch.GetTimestamp() - started); }
        }
    }

    /// <summary>
    /// Only routes that have been called are reported, so AverageMs never divides by zero. Routes
    /// are ordered by total time; 2500 ms over 1000 calls shows AverageMs 2.5.
    /// </summary>
    public object Snapshot(int top = 20) => Exact.Concat(Ranges)
        .Where(r => r.Calls > 0).OrderByDescending(r => r.TotalMs).Take(top)
        .Select(r => new
        {
            Message = r.From == r.To ? r.From.ToString() : $"{r.From}-{r.To}",
            r.Owner, r.Calls, TotalMs = Math.Round(r.TotalMs, 1),
            AverageMs = Math.Round(r.TotalMs / r.Calls, 3), r.Failures
        }).ToArray();
}
