using System.Diagnostics;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Game.Ownership;

namespace LansaNix.Server.Game.Persistence;

/// <summary>
/// The shared machinery behind the lazy part writers: bounded-delay
/// coalescing onto the game loop, optimistic fencing for work that may have
/// been overtaken by a newer writer or an account import, tenant fencing for
/// work that outlived its character, and owner capture so a late write
/// proves it was admitted to the role epoch that started it.
/// </summary>
public abstract class LazyRolePart : IGameTicker
{
    /// <summary>
    /// One State per session and part. Applied, Persisted and Submitted are counters compared
    /// against each other, never store revisions, so a clean part has Applied equal to Persisted.
    /// </summary>
    public sealed class State
    {
        /// <summary>Incremented on every mutation of the in-memory value.</summary>
        public long Applied;
        /// <summary>Highest value known committed in the current role epoch.</summary>
        public long Persisted;
        /// <summary>Highest value handed to the writer in the current epoch.</summary>
        public long Submitted;
        /// <summary>Stopwatch ticks at which the current unpersisted lineage first
        /// appeared; 0 while clean.</summary>
        public long DirtySince;
        /// <summary>The mutation that overtook the current capture (stopwatch
        /// ticks), so a losing owner's completion starts the real lineage's
        /// delay at its own first mutation rather than resetting it; 0 if none.</summary>
        public long DirtyAfterCapture;
        /// <summary>Written between flush intervals; flushed on the next tick.</summary>
        public bool Urgent;
        /// <summary>
        /// True from Submit until the detached write's finally block runs. While set, Tick skips
        /// the session, so at most one write per part is outstanding.
        /// </summary>
        public bool InFlight;
        /// <summary>
        /// Consecutive failed writes. Any completion that did not throw resets it to zero, and it
        /// throttles the warning log.
        /// </summary>
        public int FailureStreak;
    }

    private readonly GameLoop _loop;
    private readonly RoleStore _roles;
    private readonly Microsoft.Extensions.Logging.ILogger _log;
    /// <summary>
    /// Compared by reference, so a reconnected session object is tracked separately from the one it
    /// replaced.
    /// </summary>
    private readonly HashSet<GameSession> _dirty = new(ReferenceEqualityComparer.Instance);

    private long _writes;
    private long _overtaken;
    private long _failures;
    private double _maxDirtyMs;

    /// <summary>Which of the role's revision parts this writer owns.</summary>
    protected abstract string RevisionPart { get; }
    /// <summary>
    /// May return null before the first mutation; MarkDirty creates the state on demand.
    /// </summary>
    protected abstract State Get(GameSession s);
    protected abstract void Set(GameSession s, State state);

    /// <summary>
    /// Snapshot the current value into a closure that performs the eventual
    /// write. Called once per write, on the game loop.
    /// </summary>
    protected abstract Func<long, long, long, Task<bool>> Capture(GameSession s);

    protected LazyRolePart(GameLoop loop, RoleStore roles,
        Microsoft.Extensions.Logging.ILogger log)
    {
        _loop = loop;
        _roles = roles;
        _log = log;
    }

    protected virtual bool Eligible(GameSession s) => s.Role is not null;

    internal TimeSpan Interval { get; set; }

    public void MarkDirty(GameSession s, bool urgent)
    {
        if (!Eligible(s))
        {
            return;
        }

        // Set runs even when the state already exists, so the session always holds this exact
        // instance.
        var state = Get(s) ?? new State();
        Set(s, state);
        state.Applied++;
        var now = Stopwatch.GetTimestamp();
        // While a write is in flight, DirtySince still belongs to the captured lineage, so the new
        // mutation's time goes to DirtyAfterCapture instead. Only the first overtaking mutation is
        // kept.
        if (state.InFlight)
        {
            // Remember when divergence reappeared so a loser's completion can
            // time the real lineage from here rather than resetting the delay.
            if (state.DirtyAfterCapture == 0)
            {
                state.DirtyAfterCapture = now;
            }
        }
        else if (state.DirtySince == 0)
        {
            state.DirtySince = now;
        }

        // Urgent is sticky until a submit or checkpoint clears it, so a later non-urgent mark
        // cannot downgrade it.
        state.Urgent |= urgent;
        _dirty.Add(s);
    }

    /// <summary>
    /// Declare <c>State.Applied</c> committed through the ordinary whole-role
    /// checkpoint, so the next flush does not rewrite an unchanged blob. Only
    /// the value actually snapped into a checkpoint should be passed: declaring
    /// a newer in-memory value committed would let a later mutation skip
    /// flushing and strand itself in memory indefinitely.
    /// </summary>
    public void Persisted(GameSession s)
    {
        var state = Get(s);
        if (state is null)
        {
            return;
        }

        // An in-flight write is not cancelled here. Its completion takes Math.Max, so an older
        // version cannot lower Persisted below this value.
        state.Persisted = state.Applied;
        state.DirtySince = state.DirtyAfterCapture = 0;
        state.Urgent = false;
        if (!state.InFlight)
        {
            // An in-flight session stays registered so its completion can re-add or settle it.
            _dirty.Remove(s);
        }
    }

    public bool IsDirty(GameSession s)
    {
        var state = Get(s);
        return state is not null && state.Applied > state.Persisted;
    }

    public void Tick(GameTime time)
    {
        if (_dirty.Count == 0)
        {
            return;
        }

        var now = Stopwatch.GetTimestamp();
        // Iterates over a copy because Submit and the clean-up branches remove entries during the
        // loop.
        foreach (var session in _dirty.ToArray())
        {
            var state = Get(session);
            if (state is null || session.Role is null)
            {
                _dirty.Remove(session);
                continue;
            }

            if (state.InFlight)
            {
                continue;
            }

            // A checkpoint or completed write caught up with every mutation, so there is nothing
            // to flush.
            if (state.Applied <= state.Persisted)
            {
                _dirty.Remove(session);
                state.DirtySince = 0;
                continue;
            }

            // Non-urgent work waits until Interval has passed since the lineage first diverged.
            // With a 5 s interval, a move at t=0 flushes on the first tick at or after t=5 s,
            // however many moves followed.
            if (!state.Urgent && Stopwatch.GetElapsedTime(state.DirtySince, now) < Interval)
            {
                continue;
            }

            Submit(session, state);
        }
    }

    private void Submit(GameSession s, State part)
    {
        // Continuing an economic role epoch uses the exact revision within its
        // owner capability, not a later epoch of the same embedded route.
        var owner = s.Owner;
        // Only a Loading or Attached owner that already holds a revision for this part may write.
        // Otherwise the session is dropped from tracking and stays dirty in memory for the
        // checkpoint.
        if (!Eligible(s) || owner is not
            { State: RoleOwnerState.Loading or RoleOwnerState.Attached } ||
            !owner.Revisions.TryGetValue(RevisionPart, out var revision))
        {
            _dirty.Remove(s);
            return;
        }

        // Role, owner, version and revision are captured now, so the write and its completion
        // refer to the epoch that started it even if the session is rebound meanwhile.
        var role = s.Role!;
        var write = Capture(s);
        var version = part.Applied;
        var dirtySince = part.DirtySince;
        part.InFlight = true;
        part.Urgent = false;
        // Version is the Applied count at capture. Only this value may be marked persisted on
        // success, not anything mutated afterwards.
        part.Submitted = version;

        _loop.TrackDetached("lazy/" + RevisionPart, async () =>
        {
            var written = false;
            var failed = false;
            try
            {
                written = await write(role.Id, owner.LifecycleEpoch, revision);
                if (written)
                {
                    Interlocked.Increment(ref _writes);
                    // Measured from the captured lineage's first divergence, so it reports how
                    // long a value waited in memory before reaching the store.
                    var lag = Stopwatch.GetElapsedTime(dirtySince).TotalMilliseconds;
                    if (lag > _maxDirtyMs)
                    {
                        _maxDirtyMs = lag;
                    }
                    return;
                }

                // The revision fence refused the write: something else wrote the
                // blob underneath us. Everything routed here is last-writer
                // wins, so the competing write is newer than ours and this one
                // has nothing left to contribute. Adopt the winner's revision so
                // the next submission stays bound to the value the store
                // actually holds, and let the still-dirty value flush again.
                Interlocked.Increment(ref _overtaken);
                var current = await _roles.ReadRevisionVectorAsync(role.Id);
                // Admit only the same live character and economic epoch. A
                // deletion or worldwide-wipe boundary must never revive an
                // older vector into the empty or superseding namespace.
                if (ReferenceEquals(s.Owner, owner) &&
                    owner.LifecycleEpoch == current.Epoch &&
                    !current.Deleted &&
                    current.Parts.TryGetValue(RevisionPart, out var winningRevision))
                {
                    // A fresh dictionary replaces the shared one rather than mutating it. Math.Max
                    // keeps the revision from ever moving backwards.
                    owner.Revisions = new Dictionary<string, long>(
                        owner.Revisions, StringComparer.Ordinal)
                    {
                        [RevisionPart] = Math.Max(
                            winningRevision,
                            owner.Revisions.GetValueOrDefault(RevisionPart)),
                    };
                }
                // The retry skips the delay because the value already waited out its interval
                // once.
                part.Urgent = true;
            }
            catch (Exception ex)
            {
                Interlocked.Increment(ref _failures);
                failed = true;
                // Leave it dirty: the owner still holds the value and every
                // checkpoint that runs before it returns carries it.
                if (++part.FailureStreak % 100 == 1)
                {
                    _log.LogWarning(ex,
                        "Lazy {Part} write for role {Role} failed ({Streak} in a row); it stays dirty",
                        RevisionPart, role.Id, part.FailureStreak);
                }
            }
            finally
            {
                part.InFlight = false;
                if (!failed)
                {
                    part.FailureStreak = 0;
                }

                // The captured value is committed only when the store accepted
                // it. A competing writer may still hold the visible blob, and
                // the bounded-delay retry above re-targets the adopted revision.
                if (written)
                {
                    part.Persisted = Math.Max(part.Persisted, version);
                }

                // A mutation arrived after capture, or the write did not land, so the part is
                // still dirty.
                if (part.Applied > part.Persisted)
                {
                    // Unwritten lineage paid its whole delay while in flight.
                    // A completed newer lineage is timed from its first visible
                    // divergence; a failed one cannot fabricate a commit.
                    part.DirtySince = written
                        ? (part.DirtyAfterCapture != 0
                            ? part.DirtyAfterCapture : Stopwatch.GetTimestamp())
                        : failed ? Stopwatch.GetTimestamp() : part.DirtySince;
                    // The bounded delay makes a failing store be retried once per Interval rather
                    // than on every tick.
                    if (failed)
                    {
                        // Visibly bounded retry; the value stays registered.
                        part.Urgent = false;
                    }
                    // Re-registers only if the session still carries the same role. A rebound
                    // session must not flush into the old role's write path.
                    if (ReferenceEquals(s.Role, role))
                    {
                        _dirty.Add(s);
                    }
                }
                else
                {
                    part.DirtySince = 0;
                }

                // Every outcome consumes the overtaking marker; it is only meaningful for the
                // write that just completed.
                part.DirtyAfterCapture = 0;
            }
        });
    }

    /// <summary>
    /// _maxDirtyMs is read and written without interlocking, so its value is approximate.
    /// </summary>
    public object Snapshot() => new
    {
        writes = Interlocked.Read(ref _writes),
        overtaken = Interlocked.Read(ref _overtaken),
        failures = Interlocked.Read(ref _failures),
        dirty = _dirty.Count,
        maxDirtyMs = _maxDirtyMs,
    };
}
