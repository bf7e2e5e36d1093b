/*
 * Stages the database writes for one logical action against role and entity revisions, then
 * commits them in one transaction, with or without one economic mutation. Callers stage guards and
 * parts through Guard, Add and the typed helpers; each staged plan is captured first, which reads
 * or binds the role revision vectors and entity revisions that the commit must still find
 * unchanged. At most one economy form can be installed, and an EconomyEnvelope freezes the staged
 * guards and parts when it is bound. Commit or CommitAsync then builds a RoleItemPlan, wraps it in
 * the matching economy plan, writes it and feeds each receipt back to its part's callback. If the
 * outcome cannot be confirmed, owner recovery is flagged.
 */
using System.Collections.Frozen;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;
namespace LansaNix.Server.Accounts.Persistence;

/// <summary>Owns an action's domain agreement and exactly one durable child intent.</summary>
public sealed class RoleItemPlanBuilder
{
    /// <summary>
    /// Stays null when the parameterless constructor is used; Capture then accepts only staged
    /// plans whose roles already have vectors, and any path that must read the store throws.
    /// </summary>
    private readonly AccountStore? _accounts;
    /// <summary>
    /// One expected vector per role id, compared at commit; it may hold revisions for parts that
    /// were never pinned from a real source.
    /// </summary>
    private readonly Dictionary<long, RoleRevisionVector> _expected = [];
    /// <summary>
    /// Per role, the part names whose revision has actually been pinned from a snapshot or a fresh
    /// read; BindRoleSource and Capture use it to tell a pinned revision from one merely present in
    /// the vector.
    /// </summary>
    private readonly Dictionary<long, HashSet<string>> _capturedParts = [];
    private readonly Dictionary<OwnerRevisionKey, OwnerRevisionValue> _entities = [];
    private readonly List<DbPlan> _guards = [];
    private readonly List<DbPlan> _parts = [];
    /// <summary>
    /// Kept in step with _parts, so _apply[i] receives receipts[i] for the part at the index that
    /// Add returned; entries may be null.
    /// </summary>
    private readonly List<Action<object>> _apply = [];
    /// <summary>
    /// The last value read or written for each (role, column) in this action, so a later
    /// ReadRoleBlob sees this action's own write without hitting the store.
    /// </summary>
    private readonly Dictionary<(long, string), byte[]> _blobs = [];
    private EconomyMutation? _economy;
    private EscrowEconomyIntent? _escrowEconomy;
    /// <summary>
    /// Sinks recorded before an escrow intent exists; WithEscrowEconomy folds them in and clears
    /// the list, and both commits throw while any remain.
    /// </summary>
    private readonly List<(EconomyAsset, long, EconomyReason, EconomyCompartment?, EconomyOwner?)> _escrowSinks = [];
    private EconomyEnvelope? _economyEnvelope;
    private EventEconomyMutation? _eventEconomy;
    private bool _asyncSubmitted;
    /// <summary>
    /// When any requested part is in this set, Vector passes true as the second RoleVector
    /// argument; any other request passes false.
    /// </summary>
    private static readonly HashSet<string> LazyParts = new(StringComparer.Ordinal) { "public_position", "settings" };

    public RoleItemPlanBuilder()
    {
    }

    internal RoleItemPlanBuilder(AccountStore accounts) => _accounts = accounts;

    internal void PinRole(long role) => Guard(new RoleLifecyclePinPlan(role));

    /// <summary>
    /// Adds a role's expected vector as supplied by the caller and pins all of its parts;
    /// ToFrozenDictionary copies the parts, so later edits to the caller's dictionary have no
    /// effect. A second call for the same role throws.
    /// </summary>
    public void ExpectRole(RoleRevisionVector vector)
    {
        if (_expected.ContainsKey(vector.RoleId))
            throw new InvalidOperationException("Role expectation was already captured.");
        _expected.Add(vector.RoleId, new RoleRevisionVector(
            vector.RoleId,
            vector.Epoch,
            vector.Deleted,
            vector.Parts.ToFrozenDictionary(pair => pair.Key, pair => pair.Value, StringComparer.Ordinal)));
        _capturedParts.Add(vector.RoleId, vector.Parts.Keys.ToHashSet(StringComparer.Ordinal));
    }

    /// <summary>Attaches a source snapshot without reinterpreting coherent supporting reads.</summary>
    private void BindRoleSource(RoleRevisionVector source, string part)
    {
        // A role that already has a vector must match the source on epoch and deleted flag. A part
        // that is already pinned must carry the same revision, otherwise a conflict is thrown; a
        // new part takes its revision from the source.
        if (_expected.TryGetValue(source.RoleId, out var captured))
        {
            if (captured.Epoch != source.Epoch || captured.Deleted != source.Deleted)
                throw new OwnerRevisionConflictException();
            var parts = _capturedParts[source.RoleId];
            if (parts.Contains(part))
            {
                // For example, if "progress" was pinned at revision 7 and the source shows 8, the
                // two reads disagree, and this throws instead of silently keeping either revision.
                if (captured.Revision(part) != source.Revision(part))
                    throw new OwnerRevisionConflictException();
                return;
            }
            _expected[source.RoleId] = captured.WithRevision(part, source.Revision(part));
            parts.Add(part);
            return;
        }

        // With no vector yet, the current store vector supplies the epoch and deleted flag, while
        // the part's revision comes from the source, so the commit checks the revision the caller
        // actually read.
        var accounts = _accounts ?? throw new InvalidOperationException("Progress source binding needs a bound AccountStore.");
        var current = Vector(accounts, source.RoleId, [part]);
        if (current.Epoch != source.Epoch || current.Deleted != source.Deleted)
            throw new OwnerRevisionConflictException();
        _expected.Add(source.RoleId, current.WithRevision(part, source.Revision(part)));
        _capturedParts.Add(source.RoleId, new HashSet<string>(StringComparer.Ordinal) { part });
    }

    /// <summary>Rejects a progression value independently authored for another role.</summary>
    internal void BindProgressSource(long role, RoleProgress progress)
    {
        // A progress value with no source revision binds nothing and relies only on whatever
        // Capture pins for the write.
        var source = progress.SourceRevision;
        if (source is null)
            return;
        if (source.RoleId != role)
            throw new InvalidOperationException("Progress source role does not match write role.");
        BindRoleSource(source, "progress");
    }

    /// <summary>Returns a snapshot with this logical action's committed root, without publishing shared state.</summary>
    internal RoleRevisionVector CommittedVector(long role, string part) => _expected[role].Advance(part);

    /// <summary>
    /// Returns the single revision recorded for an entity in this action. A supplied snapshot must
    /// carry the same key and must equal any revision already recorded. Without a snapshot, the
    /// first call reads the revision from the store, which requires a bound AccountStore.
    /// </summary>
    internal OwnerRevisionValue CaptureEntity(OwnerRevisionKey key, OwnerRevisionValue? source = null)
    {
        if (source is { } snapshot && snapshot.Key != key)
            throw new InvalidOperationException("Entity snapshot key does not match the staged write.");
        if (_entities.TryGetValue(key, out var captured))
        {
            if (source is { } suppliedSource && suppliedSource != captured)
                throw new OwnerRevisionConflictException();
            return captured;
        }
        var snapshot_ = source ?? (_accounts ?? throw new InvalidOperationException("Entity capture needs a bound AccountStore.")).ReadSync<OwnerRevisionValue>(new OwnerRevisionReadPlan(key));
        _entities.Add(key, snapshot_);
        return snapshot_;
    }

    /// <summary>
    /// Guards run before parts in the built plan. They bind whatever snapshots they carry before
    /// the common capture, so a guard's captured revisions win over a fresh store read.
    /// </summary>
    internal void Guard(DbPlan guard)
    {
        if (_economyEnvelope is not null)
            throw new InvalidOperationException("E05d child intent is already frozen.");
        if (guard is RoleBlobGuardPlan { CapturedVector: { } blobVector } blob)
            BindRoleSource(blobVector, blob.Column);
        // An entity revision carried by a market record guard is checked against any earlier
        // capture and is otherwise recorded as is, without a store read.
        if (guard is MarketRecordGuardPlan { CapturedRevision: { } capturedEntity })
        {
            if (_entities.TryGetValue(capturedEntity.Key, out var existing) && existing != capturedEntity)
                throw new OwnerRevisionConflictException();
            _entities.TryAdd(capturedEntity.Key, capturedEntity);
        }
        // A market role guard pins both progress and inventory from one captured vector, so both
        // parts must agree with any earlier pins for that role.
        if (guard is MarketRoleGuardPlan market)
        {
            BindRoleSource(market.CapturedVector, "progress");
            BindRoleSource(market.CapturedVector, "inventory");
        }
        Capture(guard);
        _guards.Add(guard);
    }

    /// <summary>
    /// Records the expected vector and entity revisions a staged plan depends on. Without a store
    /// it only checks that every pinned or written role already has a vector, and it rejects item
    /// writes and entity writes.
    /// </summary>
    private void Capture(DbPlan part)
    {
        if (_accounts is null)
        {
            if (part is ItemWritePlan)
                throw new InvalidOperationException("Item owner lookup requires a bound AccountStore.");
            if (part.RolePins.Any(role => !_expected.ContainsKey(role))
                || part.RoleWrites.Any(key => !_expected.ContainsKey(key.RoleId))
                || part.EntityWrites.Count > 0)
                throw new InvalidOperationException("A staged role/entity plan needs a bound AccountStore or prior role vectors.");
            return;
        }

        var accounts = _accounts;
        part.ResolveRoleWrites(accounts);
        // Flush each written column before composing the expected vector.
        foreach (var key in part.RoleWrites)
            accounts.FlushStaged(key.RoleId, key.Part);
        // Roles first seen in this call; their vector was just read with exactly the parts being
        // written, so the loop below reuses it instead of reading again.
        var missingRoles = new HashSet<long>();
        foreach (var role in part.RolePins.Concat(part.RoleWrites.Select(key => key.RoleId)).Distinct())
        {
            if (_expected.ContainsKey(role)) continue;
            // The vector is read while the lazy flag applies: a write to role 5's "settings" part
            // requests lazy parts, while a write to its "inventory" part alone does not.
            _expected.Add(role, Vector(accounts, role, part.RoleWrites.Where(key => key.RoleId == role).Select(key => key.Part)));
            _capturedParts.Add(role, new HashSet<string>(StringComparer.Ordinal));
            missingRoles.Add(role);
        }
        foreach (var writes in part.RoleWrites.GroupBy(key => key.RoleId))
        {
            var captured = _capturedParts[writes.Key];
            // Only written parts not yet pinned for this role are taken from the store; parts
            // already pinned keep their earlier revision.
            var missing = writes.Select(key => key.Part).Distinct().Where(partName => !captured.Contains(partName)).ToArray();
            if (missing.Length == 0)
                continue;
            // For a role that already had a vector, a fresh read supplies the missing parts, and
            // its epoch and deleted flag must still match the stored vector, otherwise this throws
            // a conflict.
            var source = missingRoles.Contains(writes.Key) ? _expected[writes.Key] : Vector(accounts, writes.Key, missing);
            var existing = _expected[writes.Key];
            if (source.Epoch != existing.Epoch || source.Deleted != existing.Deleted)
                throw new OwnerRevisionConflictException();
            foreach (var partName in missing)
            {
                existing = existing.WithRevision(partName, source.Revision(partName));
                captured.Add(partName);
            }
            _expected[writes.Key] = existing;
        }
        // Distinct keeps a repeated entity key from being read twice; CaptureEntity returns the
        // recorded revision anyway.
        foreach (var key in part.EntityWrites.Distinct()) CaptureEntity(key);
    }

    private static RoleRevisionVector Vector(AccountStore accounts, long role, IEnumerable<string>? parts = null)
        => accounts.RoleVector(role, parts is not null && parts.Any(LazyParts.Contains));

    /// <summary>
    /// Pins the role's epoch and deleted state with no parts pinned; a role that already has a
    /// vector is left unchanged.
    /// </summary>
    private void CaptureRole(long role)
    {
        if (_expected.ContainsKey(role)) return;
        var accounts = _accounts ?? throw new InvalidOperationException("A role read-through needs a bound AccountStore.");
        _expected.Add(role, Vector(accounts, role));
        _capturedParts.Add(role, new HashSet<string>(StringComparer.Ordinal));
    }

    /// <summary>Returns this role's transactional artifact and records the value expected to be committed.</summary>
    internal byte[]? ReadRoleBlob(AccountStore accounts, long role, string column)
    {
        // The staged column is flushed before the read, and the role's vector is captured before
        // the blob, so the guard below binds against an existing vector.
        RoleColumns.Validate(column);
        accounts.FlushStaged(role, column);
        CaptureRole(role);
        var key = (role, column);
        if (!_blobs.TryGetValue(key, out var value))
        {
            RoleBlobSnapshot features;
            if (accounts.Snapshots.TryBlob(role, column, out var cached))
            {
                // A cached blob is paired with the action's current expected vector, so the guard
                // adds no new revision beyond what is already held.
                features = new RoleBlobSnapshot(true, cached!, _expected[role]);
            }
            else
            {
                // The snapshot sequence is read before the store read and handed to CacheBlob
                // together with the value.
                var observedSequence = accounts.Snapshots.Sequence;
                features = accounts.ReadSync<RoleBlobSnapshot>(new RoleBlobSnapshotRead(role, column));
                if (features.Exists) accounts.Snapshots.CacheBlob(role, column, features.Value!, observedSequence);
            }
            // The guard records the observed value and vector, so the commit fails with a conflict
            // if the column changed in the meantime.
            Guard(new RoleBlobGuardPlan(role, column, features));
            _blobs.Add(key, value = features.Value);
        }
        // Callers get a copy, so editing the returned array cannot change the recorded value; a
        // second read of the same key returns the recorded value without a store read or a second
        // guard.
        return value is null ? null : (byte[])value.Clone();
    }

    /// <summary>
    /// Parts cannot be added once an envelope has frozen the plan. The returned index is the
    /// position of this part's receipt in the committed result.
    /// </summary>
    internal int Add(DbPlan part, Action<object>? applyReceipt = null)
    {
        if (_economyEnvelope is not null)
            throw new InvalidOperationException("E05d child intent is already frozen.");
        Capture(part);
        _parts.Add(part);
        _apply.Add(applyReceipt);
        return _parts.Count - 1;
    }

    internal int RoleBlob(long role, string column, byte[] value)
    {
        // The recorded copy lets later reads in this action see the new value; the plan itself
        // receives the caller's array, not the copy.
        _accounts?.FlushStaged(role, column);
        _blobs[(role, column)] = (byte[])value.Clone();
        return Add(new RoleBlobWritePlan(role, column, value));
    }

    /// <summary>The progression argument's logical result establishes its own source vector.</summary>
    internal int Progress(long role, RoleProgress value)
    {
        BindProgressSource(role, value);
        // Once the write commits, the receipt callback stamps the progress value with the advanced
        // vector, so a later action that writes the same object binds to the revision this one
        // produced.
        return Add(new RoleProgressWritePlan(role, value), _ => value.SourceRevision = _expected[role].Advance("progress"));
    }

    internal int Items(long role, IReadOnlyList<InvItem> value)
        => Add(new ItemSnapshotWritePlan(role, value));

    internal int ItemDelta(long role, IReadOnlyList<InvItem> before, IReadOnlyList<InvItem> after)
        => Add(new ItemDeltaWritePlan(role, before, after));

    /// <summary>
    /// Item update plans need a bound store, because Capture rejects them otherwise.
    /// </summary>
    internal int ItemUpdate(InvItem value)
        => Add(new ItemWritePlan(ItemWriteKind.Update, 0, 0, [value], null));

    internal int FriendMetadata(long role, byte[] value)
        => Add(new FriendGiftWritePlan(role, 0, value, 0));

    internal int FriendIntimacy(long role, long other, int value)
        => Add(new FriendGiftWritePlan(role, other, null, value));

    /// <summary>
    /// Reads the column as a JSON set, adds the source and writes the set back: ["a"] with source
    /// "b" gives ["a","b"]. An empty or missing column starts an empty set, and adding a source
    /// that is already present still stages a write.
    /// </summary>
    internal void TaskFollowup(long role, string source)
    {
        var accounts = _accounts ?? throw new InvalidOperationException("Unbound task followup.");
        var raw = ReadRoleBlob(accounts, role, "task_followup");
        var values = raw is { Length: > 0 }
            ? System.Text.Json.JsonSerializer.Deserialize<HashSet<string>>(raw)!
            : [];
        values.Add(source);
        RoleBlob(role, "task_followup", System.Text.Json.JsonSerializer.SerializeToUtf8Bytes(values));
    }

    /// <summary>Installs this action's durable economic mutation in the one enclosing transaction.</summary>
    public RoleItemPlanBuilder WithEconomy(EconomyMutation mutation)
    {
        // The economy forms are mutually exclusive; this form is also refused while escrow sinks
        // are pending, since those sinks can only go into an escrow intent.
        if (HasEconomy || _escrowSinks.Count > 0)
            throw new InvalidOperationException("Economy envelope is already set.");
        _economy = mutation ?? throw new ArgumentNullException(nameof(mutation));
        return this;
    }

    /// <summary>Installs the single E03 settlement child before any domain part freezes it.</summary>
    public RoleItemPlanBuilder WithEscrowEconomy(EscrowEconomyIntent intent)
    {
        ArgumentNullException.ThrowIfNull(intent);
        if (HasEconomy)
            throw new InvalidOperationException("Economy envelope is already set.");
        // A positive actor role gets its vector captured. The pending sinks are converted into
        // sink legs on the bound copy and cleared, so they are carried only by the escrow intent.
        if (intent.ActorRoleId > 0) CaptureRole(intent.ActorRoleId);
        var bound = intent.BindCopy(_escrowSinks.Select(sink => new EscrowExternalChange(
            EconomyLegKind.Sink, sink.Item1, sink.Item2, sink.Item3, sink.Item4, sink.Item5)));
        _escrowSinks.Clear();
        _escrowEconomy = bound;
        return this;
    }

    public void EscrowSink(EconomyAsset asset, long quantity, EconomyReason reason,
        EconomyCompartment? compartment = null, EconomyOwner? owner = null)
    {
        // Sinks must be recorded before any economy is installed, with a positive quantity and a
        // reason the catalog allows for a sink leg.
        if (HasEconomy || quantity <= 0 || !EconomyReasonCatalog.Allows(reason, EconomyLegKind.Sink))
            throw new InvalidOperationException("Invalid or late E03 deferred sink.");
        _escrowSinks.Add((asset, quantity, reason, compartment, owner));
    }

    public RoleItemPlanBuilder WithEconomy(EconomyEnvelope envelope)
    {
        if (HasEconomy || _escrowSinks.Count > 0)
            throw new InvalidOperationException("Economy envelope is already set.");
        ArgumentNullException.ThrowIfNull(envelope);
        // Binding captures the guards and parts staged so far; from here on Guard and Add throw,
        // so all domain work must be staged before this call.
        _economyEnvelope = envelope.BindChildIntent(EconomyChildIntent.Capture(_guards, _parts));
        return this;
    }
    internal bool HasEconomy =>
        _economy is not null || _economyEnvelope is not null || _eventEconomy is not null || _escrowEconomy is not null;
    internal bool HasEscrowEconomy => _escrowEconomy is not null;

    /// <summary>
    /// True for family or progression mutations, escrow intents and event mutations; a plain
    /// mutation or an envelope alone does not count.
    /// </summary>
    internal bool HasAsyncFamilyEconomy =>
        _economy?.IsFamily == true || _economy?.IsProgression == true || _escrowEconomy is not null || _eventEconomy is not null;

    internal bool HasCharacterFamilyEconomy =>
        _economy is not null && CharacterFamilyEconomy.IsKind(_economy.CommandKind);

    /// <summary>Arms an already-computed converted cd13e settlement.</summary>
    public RoleItemPlanBuilder WithEventEconomy(EventEconomyMutation mutation)
    {
        // An event mutation can only be committed through CommitAsync; Commit rejects it.
        if (HasEconomy || _escrowSinks.Count > 0)
            throw new InvalidOperationException("Economy envelope is already set.");
        _eventEconomy = mutation ?? throw new ArgumentNullException(nameof(mutation));
        return this;
    }

    /// <summary>Commits and then applies the recorded receipts.</summary>
    internal object[] Commit(AccountStore accounts, string label)
    {
        if (_escrowSinks.Count > 0)
            throw new InvalidOperationException("Deferred E03 sinks require an E03 envelope.");
        if (_eventEconomy is not null)
            throw new InvalidOperationException("Converted events must use owned asynchronous commit.");
        var built = Build(accounts, label, expect: !HasEconomy);
        // A progression mutation is rebound to a fingerprint of the built plan before it is
        // wrapped, so the fingerprint covers exactly the parts being written.
        if (_economy?.IsProgression == true)
            _economy = _economy.BindProgressionPlan(EventPlanFingerprint.Capture(built));
        DbPlan plan;
        if (_escrowEconomy is not null)
        {
            plan = new EscrowEconomyTransactionPlan(built, _escrowEconomy,
                accounts.EscrowCatalog, accounts.ConsumeEconomyAcknowledgementFaultForTest());
            if (_expected.Count > 0) plan.Expect(_expected.Values);
            if (_entities.Count > 0) plan.ExpectEntities(_entities.Values);
            object[] committed;
            // Conflicts and a full queue propagate as is; any other write failure is followed by a
            // receipt lookup to learn whether the escrow operation committed anyway.
            try { committed = accounts.WriteSync<object[]>(plan); }
            catch (EconomyOperationConflictException) { throw; }
            catch (DbQueueFullException) { throw; }
            catch (Exception original)
            {
                object[]? resolved;
                try { resolved = accounts.ReadSync<object[]>(new EscrowEconomyReceiptResolveReadPlan(_escrowEconomy, built)); }
                catch (EconomyOperationConflictException) { throw; }
                catch (Exception unknown)
                {
                    // If the lookup itself fails, owner recovery is flagged and the outcome is
                    // reported as unknown, carrying both exceptions.
                    accounts.RequireOwnerRecovery(plan, _escrowEconomy.OperationId);
                    throw new EconomyOutcomeUnknownException(_escrowEconomy.OperationId, original, unknown);
                }
                // A null lookup means no commit was found, so the original write exception is
                // rethrown; a found result is recorded and then treated as committed.
                if (resolved is null) throw;
                committed = resolved;
                try { accounts.RecordResolvedCommit(plan, committed); }
                catch
                {
                    accounts.RequireOwnerRecovery(plan, _escrowEconomy.OperationId);
                    throw;
                }
            }
            // The write is already durable here, so a failing receipt callback flags owner
            // recovery before the exception propagates.
            try { Apply(committed); }
            catch
            {
                accounts.RequireOwnerRecovery(plan, _escrowEconomy.OperationId);
                throw;
            }
            return committed;
        }
        if (!HasEconomy)
        {
            // With no economy, the built plan already carries the expectations and is written
            // directly.
            var unconditional = accounts.WriteSync<object[]>(built);
            Apply(unconditional);
            return unconditional;
        }
        var envelope = _economyEnvelope;
        // An envelope takes priority; otherwise the mutation's progression flag, then its family
        // flag, selects the wrapper, and a plain economy plan is the fallback.
        plan = envelope is not null
            ? new EconomyEnvelopePlan(built, envelope, accounts.EconomyCatalog, accounts.ConsumeEconomyAcknowledgementFaultForTest())
            : _economy!.IsProgression
                ? new ProgressionEconomyTransactionPlan(built, _economy, accounts.ConsumeEconomyAcknowledgementFaultForTest())
                : _economy.IsFamily
                    ? new FamilyEconomyTransactionPlan(built, _economy, accounts.ConsumeEconomyAcknowledgementFaultForTest())
                    : new EconomyTransactionPlan(built, _economy!, accounts.ConsumeEconomyAcknowledgementFaultForTest());
        if (_expected.Count > 0) plan.Expect(_expected.Values);
        if (_entities.Count > 0) plan.ExpectEntities(_entities.Values);
        object[] receipts;
        try { receipts = accounts.WriteSync<object[]>(plan); }
        catch (DbQueueFullException) { throw; }
        catch (Exception original)
        {
            object[]? resolved;
            try
            {
                if (accounts.ConsumeEconomyResolutionFaultForTest()) throw new IOException("Test-only economy receipt resolution failure.");
                // A first part that is an item delta gives its expected receipt count; any other
                // first part gives -1.
                var deltaReceiptCount = _parts.Count > 0 && _parts[0] is ItemDeltaWritePlan delta ? delta.ExpectedReceiptCount : -1;
                resolved = envelope is not null
                    ? accounts.ReadSync<object[]>(new EconomyEnvelopeResolveReadPlan(envelope, _parts.Count))
                    : accounts.ReadSync<object[]>(new EconomyReceiptResolveReadPlan(_economy!,
                        deltaReceiptCount,
                        _economy!.IsFamily || _economy.IsProgression ? _parts.Count : 0));
            }
            catch (EconomyOperationConflictException) { throw; }
            catch (Exception unknown)
            {
                // As on the escrow path, owner recovery is flagged before throwing.
                accounts.RequireOwnerRecovery(plan, envelope?.OperationId ?? _economy!.OperationId);
                throw new EconomyOutcomeUnknownException(envelope?.OperationId ?? _economy!.OperationId, original, unknown);
            }
            // As in the escrow path, a null resolution rethrows the original error, and a found
            // result is recorded before the receipts are applied.
            if (resolved is null) throw;
            receipts = resolved!;
            accounts.RecordResolvedCommit(plan, receipts);
        }
        Apply(receipts);
        return receipts;
    }

    /// <summary>
    /// Every role with a vector is reserved whole. Entities written by a part get a keyed
    /// reservation; entities that were only captured get a shared one. For example, if entity A is
    /// only read and B is written, the result is SharedEntity(A) and Entity(B).
    /// </summary>
    internal ReservationKey[] ReservationKeys
    {
        get
        {
            var written = _parts.SelectMany(part =>
                part.EntityWrites.Concat(part.EntityDeltaWrites)).ToHashSet();
            var keys = new List<ReservationKey>();
            keys.AddRange(_expected.Keys.Select(role => ReservationKey.Role(role, "WholeRole")));
            keys.AddRange(_entities.Keys.Concat(written).Distinct().Select(key =>
                written.Contains(key) ? ReservationKey.Entity(key.Kind, key.Id, key.Part) : ReservationKey.SharedEntity(key.Kind, key.Id)));
            return keys.ToArray();
        }
    }

    /// <summary>
    /// Can run only once per builder, and the flag is set before any work. Plain economy commands
    /// are accepted only with reward evidence, the "npc-shop-buy" kind or a "cd13e/" prefix.
    /// </summary>
    internal async Task<object[]> CommitAsync(AccountStore accounts, string label, Action<object[]>? publish = null)
    {
        if (_escrowSinks.Count > 0)
            throw new InvalidOperationException("Deferred E03 sinks require an E03 envelope.");
        if (_asyncSubmitted)
            throw new InvalidOperationException("An owner plan can only be submitted once.");
        if (_economy is not null && !_economy.IsFamily && !_economy.IsProgression && _economy.RewardEvidence is null &&
            _economy.CommandKind != "npc-shop-buy" && !_economy.CommandKind.StartsWith("cd13e/", StringComparison.Ordinal))
            throw new NotSupportedException("The economic command has no asynchronous owner adapter.");
        _asyncSubmitted = true;
        // Blob saves open before the write and close in the finally block with the commit flag, so
        // the snapshot cache learns whether each staged blob value became durable.
        var blobSaves = BeginBlobSaves(accounts);
        var committed = false;
        DbPlan plan;
        object[] receipts;
        try
        {
            if (_escrowEconomy is not null)
            {
                var built = Build(accounts, label, expect: false);
                plan = new EscrowEconomyTransactionPlan(
                    built,
                    _escrowEconomy,
                    accounts.EscrowCatalog,
                    accounts.ConsumeEconomyAcknowledgementFaultForTest());
                if (_expected.Count > 0) plan.Expect(_expected.Values);
                if (_entities.Count > 0) plan.ExpectEntities(_entities.Values);
                receipts = await accounts.WriteEscrowEconomyAsync(plan, _escrowEconomy, built);
            }
            else if (_economyEnvelope is { } envelope)
            {
                plan = new EconomyEnvelopePlan(Build(accounts, label, expect: false), envelope, accounts.EconomyCatalog,
                    accounts.ConsumeEconomyAcknowledgementFaultForTest());
                if (_expected.Count > 0) plan.Expect(_expected.Values);
                if (_entities.Count > 0) plan.ExpectEntities(_entities.Values);
                try { receipts = await accounts.WriteOwnedAsync<object[]>(plan); }
                catch (Exception original) when (original is not EconomyOperationConflictException and not DbQueueFullException)
                {
                    object[]? resolved;
                    try
                    {
                        if (accounts.ConsumeEconomyResolutionFaultForTest()) throw new IOException("Test-only economy receipt resolution failure.");
                        resolved = await accounts.ReadAsync<object[]>(new EconomyEnvelopeResolveReadPlan(envelope, _parts.Count));
                    }
                    catch (Exception unknown)
                    {
                        accounts.RequireOwnerRecovery(plan, operationId: null);
                        throw new EconomyOutcomeUnknownException(envelope.OperationId, original, unknown);
                    }
                    if (resolved is null) throw;
                    receipts = resolved;
                    accounts.RecordResolvedCommit(plan, receipts);
                }
            }
            else if (_eventEconomy is { } eventEconomy)
            {
                plan = new EventEconomyTransactionPlan(Build(accounts, label, expect: false), eventEconomy,
                    accounts.ConsumeEconomyAcknowledgementFaultForTest());
                if (_expected.Count > 0) plan.Expect(_expected.Values);
                if (_entities.Count > 0) plan.ExpectEntities(_entities.Values);
                receipts = await accounts.WriteOwnedAsync<object[]>(plan);
            }
            else if (_economy is null)
            {
                // Without economy, the plan gets a fresh operation id and keeps its expectations
                // on the built plan itself.
                plan = Build(accounts, label, Guid.NewGuid().ToString("N"));
                receipts = await accounts.WriteOwnedAsync<object[]>(plan);
            }
            else if (_economy.IsProgression)
            {
                var built = Build(accounts, label, expect: false);
                _economy = _economy.BindProgressionPlan(EventPlanFingerprint.Capture(built));
                plan = new ProgressionEconomyTransactionPlan(built, _economy, accounts.ConsumeEconomyAcknowledgementFaultForTest());
                if (_expected.Count > 0) plan.Expect(_expected.Values);
                if (_entities.Count > 0) plan.ExpectEntities(_entities.Values);
                // This branch expects an item delta as the first part; its receipt count and the
                // number of parts are passed for resolution.
                receipts = await accounts.WriteFamilyEconomyAsync(plan, _economy,
                    ((ItemDeltaWritePlan)_parts[0]).ExpectedReceiptCount, _parts.Count);
            }
            else if (_economy.IsFamily || _economy.CommandKind == "npc-shop-buy")
            {
                var built = Build(accounts, label, expect: false);
                var faultSelected = accounts.ConsumeEconomyAcknowledgementFaultForTest();
                plan = _economy.IsFamily
                    ? new FamilyEconomyTransactionPlan(built, _economy, faultSelected)
                    : new EconomyTransactionPlan(built, _economy, faultSelected);
                if (_expected.Count > 0) plan.Expect(_expected.Values);
                if (_entities.Count > 0) plan.ExpectEntities(_entities.Values);
                // The family wrapper sends the number of parts as the expected child count; an
                // "npc-shop-buy" command sends zero.
                receipts = await accounts.WriteFamilyEconomyAsync(plan, _economy,
                    ((ItemDeltaWritePlan)_parts[0]).ExpectedReceiptCount, _economy.IsFamily ? _parts.Count : 0);
            }
            else
            {
                plan = new EconomyTransactionPlan(
                    Build(accounts, label, expect: false),
                    _economy,
                    accounts.ConsumeEconomyAcknowledgementFaultForTest(),
                    owned: true);
                if (_expected.Count > 0) plan.Expect(_expected.Values);
                if (_entities.Count > 0) plan.ExpectEntities(_entities.Values);
                // "cd13e/" commands go through the family writer with -1 as the receipt count when
                // the first part is not an item delta; the others use the plain owned write.
                receipts = _economy.CommandKind.StartsWith("cd13e/", StringComparison.Ordinal)
                    ? await accounts.WriteFamilyEconomyAsync(plan, _economy,
                        _parts[0] is ItemDeltaWritePlan delta ? delta.ExpectedReceiptCount : -1, expectedChildren: _parts.Count)
                    : await accounts.WriteOwnedAsync<object[]>(plan);
            }
            committed = true;
        }
        finally { EndBlobSaves(accounts, blobSaves, committed); }
        try
        {
            // Receipts are applied before publish. If either throws, recovery is flagged with the
            // id of the first economy form that is set.
            Apply(receipts);
            publish?.Invoke(receipts);
        }
        catch
        {
            accounts.RequireOwnerRecovery(plan, _economy?.OperationId ?? _economyEnvelope?.OperationId ?? _eventEconomy?.OperationId ?? _escrowEconomy?.OperationId);
            throw;
        }
        return receipts;
    }

    /// <summary>Reserves and installs blob snapshots before the queued mutation can expose its receipt.</summary>
    private List<(long, string, byte[], object)>? BeginBlobSaves(AccountStore accounts)
    {
        Dictionary<(long, string), byte[]>? values = null;
        foreach (var part in _parts)
            if (part is RoleBlobWritePlan blob)
                (values ??= [])[(blob.RoleId, blob.Column)] = blob.Value;
        if (values is null) return null;
        var tokens = new List<(long, string, byte[], object)>(values.Count);
        foreach (var ((role, column), value) in values)
            tokens.Add((role, column, value, accounts.Snapshots.BeginSave(role, column)));
        return tokens;
    }

    private static void EndBlobSaves(AccountStore accounts, List<(long Role, string Column, byte[] Value, object Token)>? saves, bool committed)
    {
        if (saves is null) return;
        foreach (var (role, column, value, token) in saves)
            accounts.Snapshots.EndSave(role, column, token, value, committed);
    }

    /// <summary>
    /// Receipts map to callbacks by index. A receipts array longer than the staged parts would
    /// index past _apply.
    /// </summary>
    private void Apply(object[] receipts)
    {
        for (var i = 0; i < receipts.Length; i++)
            _apply[i]?.Invoke(receipts[i]);
    }

    /// <summary>
    /// Builds the plan from the staged parts and guards, then requires a captured vector for every
    /// pinned or written role and a captured revision for every written entity. It binds the escrow
    /// intent's child role writes and adds expectations only when expect is true.
    /// </summary>
    private RoleItemPlan Build(AccountStore accounts, string label,
        string? operationId = null, bool expect = true)
    {
        var built = new RoleItemPlan(_parts, label, _guards, operationId);
        built.ResolveRoleWrites(accounts);
        if (built.RolePins.Any(role => !_expected.ContainsKey(role))
            || built.RoleWrites.Any(key => !_expected.ContainsKey(key.RoleId)))
            throw new InvalidOperationException($"Role-writing builder {label} lacks a captured role vector.");
        if (built.EntityWrites.Any(key => !_entities.ContainsKey(key)))
            throw new InvalidOperationException($"Entity-writing builder {label} lacks a captured entity vector.");
        _escrowEconomy?.BindChildRoleWrites(built.Parts.Select(part => part.RoleWrites.Select(key => new EscrowRolePart(key.RoleId, key.Part))));
        if (expect && _expected.Count > 0) built.Expect(_expected.Values);
        if (expect && _entities.Count > 0) built.ExpectEntities(_entities.Values);
        return built;
    }
}
