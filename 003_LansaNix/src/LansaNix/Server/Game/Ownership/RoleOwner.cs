using System.Threading.Channels;

namespace LansaNix.Server.Game.Ownership;

/// <summary>The single owner of one character role.</summary>
public sealed class RoleOwner
{
    /// <summary>
    /// Backing field for State; written only through the setter so recovery transitions are always
    /// reported.
    /// </summary>
    RoleOwnerState _state;

    /// <summary>Raised on entering or leaving recovery; the flag tells which.</summary>
    internal Action<RoleOwner, bool>? RecoveryChanged;

    internal readonly HashSet<long> Operations = [];
    internal Task? Detaching;
    /// <summary>
    /// Replaced after each completed operation, so a waiter must re-read this field after every
    /// wake rather than hold one instance.
    /// </summary>
    internal TaskCompletionSource OperationsChanged = NewSignal();
    internal long QuiesceAdmission;
    internal long NextGeneration;

    /// <summary>
    /// Continuations run asynchronously so completing a signal never runs a waiter inline on the
    /// thread that finished the operation.
    /// </summary>
    static TaskCompletionSource NewSignal() =>
        new(TaskCreationOptions.RunContinuationsAsynchronously);

    public RoleOwner(long roleId, long lifecycleEpoch)
    {
        RoleId = roleId;
        LifecycleEpoch = lifecycleEpoch;
        Revisions = new Dictionary<string, long>();
    }

    public long RoleId { get; }
    public long LifecycleEpoch { get; internal set; }

    /// <summary>The owner's state; entering or leaving recovery raises <see cref="RecoveryChanged"/>.</summary>
    public RoleOwnerState State
    {
        get => _state;
        internal set
        {
            var previous = _state;
            _state = value;
            // Fires only when recovery is entered or left; moving between two other states, or
            // setting the same state again, raises nothing.
            if (previous != value && (previous == RoleOwnerState.RecoveryRequired
                || value == RoleOwnerState.RecoveryRequired))
                RecoveryChanged?.Invoke(this, value == RoleOwnerState.RecoveryRequired);
        }
    }

    public AttachmentLease? Attachment { get; internal set; }

    /// <summary>The committed revisions this runtime serves.</summary>
    public IReadOnlyDictionary<string, long> Revisions { get; internal set; }

    /// <summary>Advance the change signal once an operation completes, so teardown observes.</summary>
    internal void OperationFinished(long operation)
    {
        // An unknown or already finished operation leaves the signal untouched, so a duplicate
        // finish never wakes waiters twice.
        if (!Operations.Remove(operation)) return;
        var signal = OperationsChanged;
        // The new signal is installed before the old one completes, so a woken waiter that
        // re-reads the field waits for the next change.
        OperationsChanged = NewSignal();
        signal.TrySetResult();
    }
}

public sealed record AttachmentLease(string AccountId, long RoleId, long Generation, long RequestId)
{
    public bool Cancelled { get; internal set; }
}
