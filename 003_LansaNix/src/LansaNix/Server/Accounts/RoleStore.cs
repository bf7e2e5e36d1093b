/*
 * Maps role operations onto plan objects and hands them to an AccountStore, which runs them
 * through its sync, async, legacy or lazy read and write paths. Per-column role blobs go through
 * LoadBlob and SaveBlob, which check login staging and the snapshot cache before touching SQLite,
 * and check cached values against a fresh read with SnapshotVerify.Same. Multi-part changes are
 * collected in a RoleItemPlanBuilder and committed as one labelled unit. The commit returns an
 * object array, and the index that Add or Items handed back picks out that step's result. Progress
 * writes carry a RoleRevisionVector in RoleProgress.SourceRevision that is expected on commit and
 * replaced afterwards. Several callers turn RolePlanConflictException into a false result. A login
 * snapshot is installed by PrepareLoginSnapshotAsync and dropped by ReleaseLoginSnapshot.
 */
using Microsoft.Data.Sqlite;
using System.Data.Common;
using LansaNix.Server.Accounts.Persistence;

namespace LansaNix.Server.Accounts;

/// <summary>SQLite-backed characters under an account: NAME JOB LEVEL GENDER
/// MAP_ID HAIR CREATE_DATE LAST_LOGIN, plus the presentation quad the
/// reference survives a region change with.</summary>
public sealed class RoleStore(AccountStore accounts) {
    /// <summary>Mirror West Kingdom Meadow on every fresh character.</summary>
    public const long SpawnSceneEntry = 10111;
    /// <summary>The arrival both 3.0c clients place their hero at: PC drops
    /// it at cell (9,12) — X = 156, Z = 192 — measured the same as mobile.</summary>
    public const float SpawnX = 156, SpawnZ = 192;

    /// <summary>
    /// Every read, write, staging call, snapshot lookup and builder commit in this class goes
    /// through this one store, so they all share its cache and staging state.
    /// </summary>
    private readonly AccountStore _accounts = accounts;
    /// <summary>Initial role ids are shared by every Scene shard, while later
    /// rows use AccountStore's process-wide sequence.</summary>
    public const long RoleIdFloor = 1_000_000_000;
    /// <summary>
    /// Filled on the first RewardRealmId access. The ??= keeps the first non-null result for the
    /// life of this instance, but a null result leaves the field empty, so the next access reads
    /// again.
    /// </summary>
    private string? _rewardRealm;
    /// <summary>Bounded for TCP startup. Round-1 still owns FIFO patience.</summary>
    internal string RewardRealmId => _rewardRealm ??=
        _accounts.ReadSync<string>(new RewardSourceReadPlan(null));

    /// <summary>Optional fixture override for the FIFO-outage boundary.</summary>
    internal TimeSpan RewardSourcePatience { get; set; } = TimeSpan.FromSeconds(30);

    /// <summary>
    /// Wraps the same RewardSourceReadPlan that RewardRealmId uses, this time with a non-null
    /// source and a bool result, in QueueFullPatience.RunAsync. RewardSourcePatience is 30 seconds
    /// unless a fixture sets it, and it is read on each call, so a change applies to the next call
    /// only.
    /// </summary>
    internal Task<bool> RewardSourceCommittedAsync(string source) =>
        QueueFullPatience.RunAsync(() => _accounts.ReadAsync<bool>(new RewardSourceReadPlan(source)),
            RewardSourcePatience);

    /// <summary>Build one durable command without committing or changing memory.</summary>
    public RoleItemPlanBuilder NewTransaction() => new(_accounts);

    /// <summary>Keep cold helpers on the above-block bypass while the Round-1
    /// tick is still connecting (Log v189: 8 003 ms was only the first one).</summary>
    internal void BeginLoginStaging(long role) =>
        _accounts.BeginStaging(role);

    /// <summary>Commit the connection's well-ordered staged intent as
    /// Round 1's own durable callback, then make the computed polish take
    /// ordinary bounded FIFO turns.</summary>
    internal Task CommitLoginStagingAsync(long role) =>
        _accounts.CommitStagedAsync(role);

    /// <summary>Old best-effort shape, used only when an older caller has
    /// no staging scope; ordinary failure/close leaves the scope open and
    /// any still-running worker drains through the identical guard.</summary>
    internal void FlushLoginStaging(long role) =>
        _accounts.FlushStaged(role);

    /// <summary>
    /// A negative StagedCount is the only "not staging" answer. An open scope with zero staged
    /// entries still returns true.
    /// </summary>
    internal bool IsLoginStaging(long role) =>
        _accounts.StagedCount(role) >= 0;

    /// <summary>Classify a blob as current so its write can stop.</summary>
    internal bool BlobUnchanged(long id, string column,
        byte[] value)
    {
        // If any value is staged for this column the blob counts as changed, whatever its bytes.
        // The staged entry is what a flush would write, so the snapshot comparison below would not
        // describe it.
        if (_accounts.TryGetStaged(id, column, out _)) return false;
        // Either comparison alone is enough to treat the value as current. Only when the snapshot
        // check and the persisted check both fail does the method report a change.
        if (!_accounts.Snapshots.Unchanged(id, column, value) &&
            !_accounts.Snapshots.PersistedEqual(id, column, value)) return false;
        // Before claiming the write can be skipped, the value is checked against a direct ReadSync
        // of the column, with the label naming the role and column. Whatever Same returns is not
        // used, and the method goes on to return true.
        SnapshotVerify.Same(value, () => _accounts.ReadSync(
            new RoleBlobReadPlan(id, column)),
            $"role {id} {column} unchanged");
        // Reached only with nothing staged and one of the two snapshot comparisons matching.
        return true;
    }

    /// <summary>
    /// Synchronous twin of CommitAsync. The returned array is what callers index with the receipt
    /// numbers from builder.Add or builder.Items.
    /// </summary>
    internal object[] Commit(RoleItemPlanBuilder builder,
        string label) => builder.Commit(_accounts, label);
    /// <summary>Publish after this request's full ordered transaction.</summary>
    internal Task<object[]> CommitAsync(RoleItemPlanBuilder builder, string label,
        Action<object[]>? publish = null) =>
        builder.CommitAsync(_accounts, label, publish);
    /// <summary>Claim the next id in the one durable shared space. Do not seed
    /// per-role magic floors — every new character's inventory uses it.</summary>
    public long AllocateInstanceId() => _accounts.WriteLegacySync<long>(
        new RoleIdentityWritePlan(RoleIdentityWriteKind.AllocateInstance, 0, 0, 0,
            null, null, 0, 0, 0, 0, 0, 0, 0, 0));

    /// <summary>
    /// Reads the role's current revision vector straight from the store. The snapshot cache is not
    /// consulted.
    /// </summary>
    public RoleRevisionVector ReadRevisionVector(long roleId) =>
        _accounts.ReadSync(new RoleRevisionReadPlan(roleId));

    /// <summary>
    /// Async form of ReadRevisionVector, with the same plan and no cache step.
    /// </summary>
    public Task<RoleRevisionVector> ReadRevisionVectorAsync(long roleId) =>
        _accounts.ReadAsync(new RoleRevisionReadPlan(roleId));

    /// <summary>
    /// Lists every role row for the account through the ForAccount projection. The id argument is 0
    /// because the account string selects the rows.
    /// </summary>
    public List<Role> ForAccount(string account) =>
        _accounts.ReadSync(new RoleProjectionRead(RoleProjectionKind.ForAccount, account, 0));

    /// <summary>
    /// Async form of ForAccount, built from the same projection arguments.
    /// </summary>
    public Task<List<Role>> ForAccountAsync(string account) =>
        _accounts.ReadAsync(new RoleProjectionRead(RoleProjectionKind.ForAccount, account, 0));

    /// <summary>
    /// When the snapshot holds an identity for this id, the cached Role is checked against a fresh
    /// ById read and Same's result is returned. Otherwise the fresh read is used directly.
    /// FirstOrDefault gives null when no row matches.
    /// </summary>
    public Role? Get(long id) => _accounts.Snapshots.TryIdentity(
            id, out Role? cached)
        ? SnapshotVerify.Same(cached,
            () => _accounts.ReadSync(
                new RoleProjectionRead(RoleProjectionKind.ById, null, id))
                .FirstOrDefault(),
            $"role {id} identity")
        : _accounts.ReadSync(
                new RoleProjectionRead(RoleProjectionKind.ById, null, id))
            .FirstOrDefault();

    /// <summary>
    /// Unlike Get, this skips the snapshot and always performs the ById read. It returns null for
    /// an unknown id.
    /// </summary>
    public async Task<Role?> GetAsync(long id) =>
        (await _accounts.ReadAsync(
            new RoleProjectionRead(RoleProjectionKind.ById, null, id))).FirstOrDefault();

    /// <summary>
    /// The name goes in the string slot and the id slot is 0. With several matching rows, only the
    /// first one the projection returns is kept.
    /// </summary>
    public Role? FindByName(string name) =>
        _accounts.ReadSync(new RoleProjectionRead(RoleProjectionKind.ByName, name, 0)).FirstOrDefault();

    /// <summary>
    /// Async form of FindByName with the same first-row rule.
    /// </summary>
    public async Task<Role?> FindByNameAsync(string name) =>
        (await _accounts.ReadAsync(
            new RoleProjectionRead(RoleProjectionKind.ByName, name, 0))).FirstOrDefault();

    // ---- account row ops (CMD_210: one condition → cumulative sum) -------

    /// <summary>CMD_210 delete_role: visibility 1, not physical.</summary>
    public bool Delete(string account, long id) => _accounts.WriteLegacySync<bool>(
        new RoleIdentityWritePlan(RoleIdentityWriteKind.Delete, id,
            DateTimeOffset.UtcNow.ToUnixTimeSeconds(), 0, account, null,
            0, 0, 0, 0, 0, 0, 0, 0));

    /// <summary>create_role: CAREER occupation id 1/2/3 (Figure Sword /
    /// Heavenly Tripod / Demonic Decay), sex + hair as the client packed
    /// them, map where the client put its spawn.</summary>
    public Role Create(string account, int area, string name, int sex, int career, int hair) =>
        _accounts.WriteLegacySync<Role>(new RoleIdentityWritePlan(RoleIdentityWriteKind.Create, 0,
            DateTimeOffset.UtcNow.ToUnixTimeSeconds(), 0, account, name, area, sex, career, hair,
            0, 0, 0, 0));

    /// <summary>Create without blocking the stream; SQLite still serializes.
    /// The Swift Role test preserves Nil slots and the ordered instance row.</summary>
    public Task<Role> CreateAsync(string account, int area, string name, int sex,
        int career, int hair, long scene, float x, float y, float z, float face) =>
        _accounts.WriteAsync<Role>(new RoleIdentityWritePlan(RoleIdentityWriteKind.Create, 0,
            DateTimeOffset.UtcNow.ToUnixTimeSeconds(), scene, account, name, area, sex, career,
            hair, x, y, z, face));

    /// <summary>
    /// The current Unix time in seconds goes in the timestamp slot. All other plan fields are zero
    /// or null for this write kind.
    /// </summary>
    public Task TouchLoginAsync(long id) =>
        _accounts.WriteLegacyAsync<int>(
            new RoleIdentityWritePlan(RoleIdentityWriteKind.TouchLogin, id,
                DateTimeOffset.UtcNow.ToUnixTimeSeconds(), 0, null, null,
                0, 0, 0, 0, 0, 0, 0, 0));

    /// <summary>
    /// Blocking form of TouchLoginAsync, built from the same plan.
    /// </summary>
    public void TouchLogin(long id) =>
        _accounts.WriteLegacySync<int>(
            new RoleIdentityWritePlan(RoleIdentityWriteKind.TouchLogin, id,
                DateTimeOffset.UtcNow.ToUnixTimeSeconds(), 0, null, null,
                0, 0, 0, 0, 0, 0, 0, 0));

    /// <summary>Persist where the player is and how they are facing —
    /// restoring the quad is the whole point of SCENE_ID/POS_*/FACE.</summary>
    public void SavePosition(long id, long sceneEntry, float x, float y,
        float z, float face) => _accounts.WriteLegacySync<int>(
            new RoleIdentityWritePlan(RoleIdentityWriteKind.Position, id, 0, sceneEntry,
                null, null, 0, 0, 0, 0, x, y, z, face));

    /// <summary>Only queues the latest current position; older ownership
    /// or losing a Round-1 mail batch becomes an in-process rebind.</summary>
    public async Task<bool> SavePositionLazyAsync(long id, long epoch,
        long expectedRevision, long sceneEntry, float x, float y, float z,
        float face)
    {
        // Only the position fields, the scene entry and the id are set. The timestamp and identity
        // fields stay zero or null.
        RoleIdentityWritePlan plan = new(RoleIdentityWriteKind.Position, id,
            0, sceneEntry, null, null, 0, 0, 0, 0, x, y, z, face);
        // The write succeeds only if the role's epoch and its "public_position" revision still
        // match the values the caller last saw. For example, a caller holding revision 7 will not
        // overwrite a row that has since moved on to 8.
        plan.Expect([new RoleRevisionVector(id, epoch, false,
            new Dictionary<string, long> { ["public_position"] = expectedRevision })]);
        // A revision mismatch comes back as false instead of an exception. Any other failure from
        // WriteLazyAsync still propagates.
        try { await _accounts.WriteLazyAsync<int>(plan); return true; }
        catch (RolePlanConflictException) { return false; }
    }

    /// <summary>
    /// Same expect-then-write pattern as SavePositionLazyAsync, but the revision key is the blob's
    /// own column name.
    /// </summary>
    public async Task<bool> SaveBlobLazyAsync(long id, long epoch,
        long expectedRevision, string column, byte[] value)
    {
        // Goes straight to a blob write plan, so staging, the snapshot shortcuts and the
        // BeginSave/EndSave guard used by SaveBlob are all bypassed.
        RoleBlobWritePlan plan = new(id, column, value);
        // The expected revision is keyed by the column name, so a conflict on one blob column does
        // not affect another.
        plan.Expect([new RoleRevisionVector(id, epoch, false,
            new Dictionary<string, long> { [column] = expectedRevision })]);
        // False means the column's revision or the epoch no longer matched. Other exceptions are
        // not caught here.
        try { await _accounts.WriteLazyAsync<int>(plan); return true; }
        catch (RolePlanConflictException) { return false; }
    }

    /// <summary>
    /// Writes every listed role's position in one transaction, so either all of them commit or none
    /// does.
    /// </summary>
    public void SaveReturnPositions(
        IReadOnlyList<RoleReturnPosition> positions) {
        // An empty list commits nothing and opens no builder.
        if (positions.Count == 0) return;
        // Duplicate role ids are rejected before any write. For example, roles [5, 5, 7] give 2
        // distinct ids against a count of 3, so the method throws.
        if (positions.Select(x => x.RoleId).Distinct().Count() !=
            positions.Count)
            throw new ArgumentException(
                "Return position roles must be distinct.", nameof(positions));
        // At most two commit attempts are made. The exception filter only catches
        // OwnerRevisionConflictException while attempt is 0, so a second conflict escapes to the
        // caller.
        for (int attempt = 0; ; attempt++) {
            // A fresh builder is made on each attempt, so the retry does not reuse plans that were
            // rejected in the first commit.
            var builder = NewTransaction();
            // Each position becomes its own Position plan, in list order, inside the shared
            // builder.
            foreach (RoleReturnPosition position in positions)
                builder.Add(new RoleIdentityWritePlan(RoleIdentityWriteKind.Position,
                    position.RoleId, 0, position.SceneEntry, null, null, 0, 0, 0, 0,
                    position.X, position.Y, position.Z, position.Face), null);
            // A successful commit returns at once. A first-attempt owner conflict is swallowed and
            // the loop rebuilds, and any other exception ends the method.
            try { Commit(builder, "room/return-position-barrier"); return; }
            catch (OwnerRevisionConflictException) when (attempt == 0) { }
        }
    }

    // ---- bulk blobs --------------------------------------------------------

    public byte[] LoadSettings(long id) => LoadBlob(id, "settings");
    /// <summary>
    /// force: true means no staging, no snapshot check and no persisted-equal check, so every call
    /// reaches the real blob write.
    /// </summary>
    public void SaveSettings(long id, byte[] settings) =>
        SaveBlob(id, "settings", settings, force: true);
    /// <summary>
    /// Goes through LoadBlob: a staged value wins, then a verified snapshot copy, then a direct
    /// read.
    /// </summary>
    public byte[] LoadGuides(long id) => LoadBlob(id, "guides");
    /// <summary>Saved /eee operator state: absent means default off.</summary>
    public byte[] LoadEmojiPlay(long id) => LoadBlob(id, "emoji_play");
    /// <summary>
    /// Without a transaction this save may be absorbed by login staging or skipped as unchanged, as
    /// SaveBlob decides.
    /// </summary>
    public void SaveEmojiPlay(long id, byte[] value) =>
        SaveBlob(id, "emoji_play", value);
    /// <summary>Durable account + role achievement progress.</summary>
    public byte[] LoadAchievements(long id) => LoadBlob(id, "achievements");
    /// <summary>
    /// When a transaction is passed, the achievements blob is only added to it and is written when
    /// that builder commits.
    /// </summary>
    public void SaveAchievements(long id, byte[] value,
        RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "achievements", value, transaction);
    /// <summary>Recoverable achievement intent, not a credited snapshot.</summary>
    public byte[] LoadAchievementRuntime(long id) => LoadBlob(id, "achievement_runtime");
    /// <summary>
    /// No transaction overload, so this save always takes the standalone SaveBlob path.
    /// </summary>
    public void SaveAchievementRuntime(long id, byte[] value) =>
        SaveBlob(id, "achievement_runtime", value);
    /// <summary>Persistent adventure/stall group state.</summary>
    public byte[] LoadAdventureGroup(long id) => LoadBlob(id, "adventure_group");
    /// <summary>
    /// Like every optional-transaction save here, a null transaction writes on its own, and a
    /// non-null one defers the write to the caller's commit.
    /// </summary>
    public void SaveAdventureGroup(long id, byte[] value, RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "adventure_group", value, transaction);
    /// <summary>
    /// Library and card plans both take a builder on save, so a caller can commit them together.
    /// </summary>
    public byte[] LoadLibrary(long id) => LoadBlob(id, "library");
    /// <summary>Immortal-card slot intent, committed through the library builder.</summary>
    public byte[] LoadCardPlans(long id) => LoadBlob(id, "card_plans");

    /// <summary>
    /// Passing the same builder used for SaveLibrary puts card plans and library in one commit.
    /// </summary>
    public void SaveCardPlans(long id, byte[] plans, RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "card_plans", plans, transaction);

    /// <summary>
    /// See SaveCardPlans for the shared-builder use.
    /// </summary>
    public void SaveLibrary(long id, byte[] library, RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "library", library, transaction);
    /// <summary>
    /// Paired with SaveShop further down, which accepts a builder.
    /// </summary>
    public byte[] LoadShop(long id) => LoadBlob(id, "shop");
    /// <summary>Confirmed offer with its durable/runtime revisions.</summary>
    public byte[] LoadTrade(long id) => LoadBlob(id, "trade_info");
    /// <summary>Atomic trade settlement; never queued as independent saves.</summary>
    public void SaveTrade(long id, byte[] value) => SaveBlob(id, "trade_info", value);
    /// <summary>Reference role-owned stalls_info settlement surface.</summary>
    public byte[] LoadStalls(long id) => LoadBlob(id, "stalls_info");
    /// <summary>
    /// Standalone blob save only; there is no builder overload for stalls.
    /// </summary>
    public void SaveStalls(long id, byte[] value) => SaveBlob(id, "stalls_info", value);
    /// <summary>
    /// Paired with SaveDaily and with the daily reset and award commits, which change the same
    /// column through plans.
    /// </summary>
    public byte[] LoadDaily(long id) => LoadBlob(id, "daily");
    /// <summary>Recoverable new-player event state; never credited twice.</summary>
    public byte[] LoadNewActivities(long id) => LoadBlob(id, "new_activities");
    /// <summary>
    /// Optional builder, as with the other event-state saves.
    /// </summary>
    public void SaveNewActivities(long id, byte[] state,
        RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "new_activities", state, transaction);
    /// <summary>Three-stage event runtime and unresolved effect IDs.</summary>
    public byte[] LoadActivityRuntime(long id) => LoadBlob(id, "activity_runtime");
    /// <summary>
    /// Optional builder, so runtime state can commit alongside new_activities or other blobs.
    /// </summary>
    public void SaveActivityRuntime(long id, byte[] state,
        RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "activity_runtime", state, transaction);
    /// <summary>Default-22's authenticated server timeline intent.</summary>
    public byte[] LoadTimedActivity(long id) => LoadBlob(id, "timed_activity");
    /// <summary>Path-of-Triumph danger clock, persisted with its geometry.</summary>
    public byte[] LoadTimedBattle(long id) => LoadBlob(id, "timed_battle");
    /// <summary>Paired practice/recovery intent; the tick owns command placement.</summary>
    public byte[] LoadTraining(long id) => LoadBlob(id, "training");
    /// <summary>
    /// Paired with SaveGuildChallenge just below.
    /// </summary>
    public byte[] LoadGuildChallenge(long id) => LoadBlob(id, "guild_challenge");
    /// <summary>
    /// Optional builder.
    /// </summary>
    public void SaveGuildChallenge(long id, byte[] state,
        RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "guild_challenge", state, transaction);

    /// <summary>
    /// Optional builder. The load side is LoadTraining above.
    /// </summary>
    public void SaveTraining(long id, byte[] state,
        RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "training", state, transaction);
    /// <summary>Cache roll-10 acknowledgement plus its Zen/Token deltas atomically.</summary>
    public byte[] LoadLottery(long id) => LoadBlob(id, "lottery");

    /// <summary>
    /// Optional builder, so the lottery blob can commit together with other plans in one builder.
    /// </summary>
    public void SaveLottery(long id, byte[] state,
        RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "lottery", state, transaction);

    /// <summary>
    /// Optional builder. The load side is LoadTimedBattle above.
    /// </summary>
    public void SaveTimedBattle(long id, byte[] state,
        RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "timed_battle", state, transaction);

    /// <summary>Persist only an accepted clock transition with its participant bag.</summary>
    public void SaveTimedActivity(long id, byte[] state,
        RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "timed_activity", state, transaction);
    /// <summary>
    /// Also read inside a builder by ReadWildAfk, and written by the daily reset when a wildAfk
    /// value is given.
    /// </summary>
    public byte[] LoadWildAfk(long id) => LoadBlob(id, "wild_afk");
    /// <summary>
    /// Standalone save. The daily reset writes this column through its own builder instead.
    /// </summary>
    public void SaveWildAfk(long id, byte[] state) => SaveBlob(id, "wild_afk", state);

    /// <summary>Write the state itself; reconcile is read-only by contract.</summary>
    public void SaveDaily(long id, byte[] daily) => SaveBlob(id, "daily", daily);

    /// <summary>Durable, confirmed handoff to the CD-06 whole-day boundary.</summary>
    public void SaveDailyReset(long id, byte[] daily, byte[] tasks, string? currency,
        RoleProgress progress, Economy.EconomyMutation economy,
        byte[]? wildAfk = null)
    {
        // The builder assembly is shared with SaveDailyResetAsync, so both run the same economy
        // check and the same plan order.
        RoleItemPlanBuilder builder = DailyResetBuilder(
            id, daily, tasks, currency, progress, economy, wildAfk);
        // The commit happens before the revision update, so a failed commit leaves
        // progress.SourceRevision untouched.
        Commit(builder, "role/daily-reset");
        // Takes the committed progress revision from the builder, so the next progress save
        // expects the post-reset vector.
        progress.SourceRevision = builder.CommittedVector(id, "progress");
    }

    /// <summary>Actor loop shape; callers apply/publish only an accepted plan.</summary>
    internal async Task SaveDailyResetAsync(long id, byte[] daily, byte[] tasks,
        string? currency, RoleProgress progress, Economy.EconomyMutation economy,
        byte[]? wildAfk = null)
    {
        // Same builder as the synchronous path.
        RoleItemPlanBuilder builder = DailyResetBuilder(
            id, daily, tasks, currency, progress, economy, wildAfk);
        // SourceRevision is set inside the publish callback, which the builder runs after the
        // ordered commit. It is not set after the await.
        await CommitAsync(builder, "role/daily-reset",
            _ => progress.SourceRevision = builder.CommittedVector(id, "progress"));
    }

    /// <summary>
    /// Shared by both daily reset entry points. It builds the plan but does not commit it.
    /// </summary>
    private RoleItemPlanBuilder DailyResetBuilder(long id, byte[] daily,
        byte[] tasks, string? currency, RoleProgress progress,
        Economy.EconomyMutation economy, byte[]? wildAfk)
    {
        // The economy envelope must be of the daily reset kind and belong to this same role. For
        // example, a mutation with ActorRoleId 8 passed for role 9 throws before any plan is
        // added.
        if (economy.CommandKind != "cd13e/daily-reset" || economy.ActorRoleId != id)
            throw new ArgumentException(
                "Daily reset needs its own economic source.", nameof(economy));
        // A new builder, not a caller's transaction, so the reset always commits as its own unit.
        var builder = NewTransaction();
        // Binds progress before any other plan so its revision applies to the whole commit.
        builder.BindProgressSource(id, progress);
        // The daily blob, task blob and currency string all go in one dedicated plan.
        builder.Add(new RoleDailyResetPlan(id, daily, tasks, currency), null);
        // Wild AFK state is written only when given. A null leaves the stored column unchanged.
        if (wildAfk != null) builder.RoleBlob(id, "wild_afk", wildAfk);
        // The economy mutation is attached last, after all state plans.
        builder.WithEconomy(economy);
        // The caller commits this builder. Nothing is persisted here.
        return builder;
    }

    /// <summary>Persist one LoginGift reward and confirm overlap first.</summary>
    public bool CommitDailyAward(long id, byte[] previousDaily, byte[] daily,
        RoleProgress progress, IReadOnlyList<InvItem> touchedItems,
        byte[]? previousTasks = null, byte[]? tasks = null)
    {
        // Duplicates are removed by object identity. Two entries pointing at the same InvItem
        // become one, but two separate objects with equal contents both stay.
        var items = touchedItems.Distinct<InvItem>(ReferenceEqualityComparer.Instance).ToArray();
        // Always a fresh builder, so the award commits alone.
        var builder = new RoleItemPlanBuilder(_accounts);
        // A revision conflict while binding progress returns false before any plan is added.
        try { builder.BindProgressSource(id, progress); }
        catch (RolePlanConflictException) { return false; }
        // Carries both previous and next daily and task states, so the plan can compare the stored
        // rows with what the caller started from.
        builder.Add(new RoleDailyAwardPlan(id, previousDaily, daily, progress,
            previousTasks, tasks));
        // The returned index is where this plan's result sits in the commit's object array.
        int itemReceipt = builder.Add(new ItemAwardUpsertPlan(id, items));
        // Commit conflicts return false. Other exceptions propagate.
        try {
            // Commits under the label "role/daily-award".
            var result = builder.Commit(_accounts, "role/daily-award");
            // Records the committed progress revision for the next save.
            progress.SourceRevision = builder.CommittedVector(id, "progress");
            // The item plan's result is a long array that ApplyGuids copies onto the deduplicated
            // items, in their array order.
            ItemSnapshotWritePlan.ApplyGuids(items, (long[])result[itemReceipt]);
            return true;
        } catch (RolePlanConflictException) { return false; }
    }
    /// <summary>Accept the WeeklyEventReceiveManager job before item credit.</summary>
    public bool CommitRingAccept(long id, byte[] previousDaily,
        byte[] daily, byte[] tasks) => _accounts.WriteLegacySync(
            new RoleRingAcceptPlan(id, previousDaily, daily, tasks));

    /// <summary>
    /// Tower blob load. Per-floor first-pass records are kept separately through
    /// RecordTowerFirstPass.
    /// </summary>
    public byte[] LoadTower(long id) => LoadBlob(id, "tower");
    /// <summary>Durable source-owned mission state: timer, completion, reward
    /// intent and internal source key. Never the paged mission wire.</summary>
    public byte[] LoadDungeons(long id) => LoadBlob(id, "dungeons");
    /// <summary>
    /// Paired with SaveTerritoryWars.
    /// </summary>
    public byte[] LoadTerritoryWars(long id) =>
        LoadBlob(id, "territory_wars");

    /// <summary>
    /// Optional builder.
    /// </summary>
    public void SaveTerritoryWars(long id, byte[] state,
        RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "territory_wars", state, transaction);

    /// <summary>
    /// Paired with SaveTerritoryEscort.
    /// </summary>
    public byte[] LoadTerritoryEscort(long id) =>
        LoadBlob(id, "territory_escort");

    /// <summary>
    /// Optional builder.
    /// </summary>
    public void SaveTerritoryEscort(long id, byte[] state,
        RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "territory_escort", state, transaction);

    /// <summary>
    /// One of three columns that SaveLifeJob always writes together.
    /// </summary>
    public byte[] LoadLifeJob(long id) => LoadBlob(id, "lifejob");
    /// <summary>
    /// Written only through SaveLifeJob, together with lifejob and life_runtime.
    /// </summary>
    public byte[] LoadLifeRestrict(long id) => LoadBlob(id, "life_restrict");
    /// <summary>
    /// Third column of the SaveLifeJob trio.
    /// </summary>
    public byte[] LoadLifeRuntime(long id) => LoadBlob(id, "life_runtime");

    /// <summary>Save JobInfo/JobRestrict and recoverable output claims together.</summary>
    public void SaveLifeJob(long id, byte[] info, byte[] restrict, byte[] runtime,
        RoleItemPlanBuilder? transaction = null)
    {
        // Without a caller transaction, the three blobs get their own builder so they still commit
        // as one unit.
        if (transaction == null) {
            // This path bypasses SaveBlob, so staging and the unchanged-value shortcuts do not
            // apply and all three columns are sent to the commit.
            var builder = new RoleItemPlanBuilder(_accounts);
            // The order of the three RoleBlob steps sets their order within the commit.
            builder.RoleBlob(id, "lifejob", info);
            builder.RoleBlob(id, "life_restrict", restrict);
            builder.RoleBlob(id, "life_runtime", runtime);
            // Commits under the label "role/lifejob".
            builder.Commit(_accounts, "role/lifejob");
            // Returning here keeps the builder path below from also running.
            return;
        }
        // With a transaction, SaveBlob only appends to it, so the three columns still land in the
        // caller's single commit.
        SaveBlob(id, "lifejob", info, transaction);
        SaveBlob(id, "life_restrict", restrict, transaction);
        SaveBlob(id, "life_runtime", runtime, transaction);
    }

    /// <summary>
    /// Optional builder.
    /// </summary>
    public void SaveDungeons(long id, byte[] state, RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "dungeons", state, transaction);

    /// <summary>
    /// Optional builder.
    /// </summary>
    public void SaveTower(long id, byte[] tower, RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "tower", tower, transaction);

    /// <summary>
    /// Runs the caller's action against a fresh builder and then commits it. If the action throws,
    /// the commit is never reached and nothing from it is written.
    /// </summary>
    public void WithTransaction(Action<RoleItemPlanBuilder> action) {
        var builder = new RoleItemPlanBuilder(_accounts);
        action(builder);
        // Every use commits under the one generic label "role/transaction".
        builder.Commit(_accounts, "role/transaction");
    }

    /// <summary>
    /// First-pass records are keyed by floor alone, with no role id.
    /// </summary>
    public void RecordTowerFirstPass(long floor, byte[] record,
        RoleItemPlanBuilder? transaction = null) {
        // The same plan object is used for both the standalone write and the transaction paths.
        var plan = new TowerFirstPassWritePlan(floor, record);
        // With no transaction the record is written immediately. Otherwise it waits for the
        // caller's commit.
        if (transaction == null) _accounts.WriteLegacySync<int>(plan);
        else transaction.Add(plan);
    }

    /// <summary>
    /// Returns records keyed by floor for the requested min/max range.
    /// </summary>
    public Dictionary<long, byte[]> LoadTowerFirstPasses(long min, long max) =>
        _accounts.ReadSync(new TowerFirstPassReadPlan(min, max));

    /// <summary>
    /// Battle Royale's persistent Astral Tree, proficiency points included:
    /// {"points":N,"water":{"<nodeId>":<level>},"fire":{…}}.
    /// </summary>
    public byte[] LoadSeasonTalent(long id) =>
        LoadBlob(id, "season_talent");

    /// <summary>The Astral Tree page's persistent UI surface, survives
    /// relogin.</summary>
    public byte[] LoadSeasonPage(long id) =>
        LoadBlob(id, "season_page");
    /// <summary>
    /// Optional builder. The three season page and refine saves below follow the same pattern.
    /// </summary>
    public void SaveSeasonPage(long id, byte[] page,
        RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "season_page", page, transaction);
    /// <summary>Refine-page unlock handshake state, survives relogin.</summary>
    public byte[] LoadSeasonPageMeta(long id) =>
        LoadBlob(id, "season_page_meta");
    /// <summary>Reference TalentProbabilitySurpriseAnswer answer/reward intent.</summary>
    public byte[] LoadSeasonRefine(long id) =>
        LoadBlob(id, "season_refine");
    /// <summary>
    /// Optional builder.
    /// </summary>
    public void SaveSeasonRefine(long id, byte[] refine,
        RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "season_refine", refine, transaction);
    /// <summary>
    /// Optional builder.
    /// </summary>
    public void SaveSeasonPageMeta(long id, byte[] meta,
        RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "season_page_meta", meta, transaction);

    /// <summary>
    /// Plain blob save. CommitTalentPurchase writes the same column together with currency instead.
    /// </summary>
    public void SaveSeasonTalent(long id, byte[] talent,
        RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "season_talent", talent, transaction);

    /// <summary>Atomically debit + consume + apply a proficiency-page socket buy.</summary>
    public void CommitTalentPurchase(long id, byte[] talent,
        IReadOnlyDictionary<int, long> currency, IReadOnlyDictionary<long, int> stacks,
        IReadOnlyCollection<long> removed, ItemStore items, RoleProgress? progress = null) {
        // Always a fresh builder, so the purchase is one atomic commit.
        var builder = new RoleItemPlanBuilder(_accounts);
        // Progress is bound only when supplied. Without it, no progress revision is checked or
        // updated.
        if (progress != null) builder.BindProgressSource(id, progress);
        // Item cost first: stack changes and removed item ids for this role.
        builder.Add(new ItemTalentCostPlan(id, stacks, removed));
        // Currency and the season_talent blob go in one plan. The true flag is passed as given.
        builder.Add(new RoleCurrencyBlobPlan(id, currency, "season_talent", talent, true));
        // Any exception from the commit propagates. This method has no conflict-to-false handling.
        builder.Commit(_accounts, "role/talent-purchase");
        // Updated only after a successful commit and only when progress was supplied.
        if (progress != null) progress.SourceRevision = builder.CommittedVector(id, "progress");
    }
    /// <summary>
    /// Written by SavePets or together with currency through SavePetExchange.
    /// </summary>
    public byte[] LoadPets(long id) => LoadBlob(id, "pets");
    /// <summary>Persisted family role/gender DRLG; false only when never selected.</summary>
    public byte[] LoadCareerSpecial(long id) => LoadBlob(id, "career_special");
    /// <summary>
    /// Standalone blob save.
    /// </summary>
    public void SaveCareerSpecial(long id, byte[] value) =>
        SaveBlob(id, "career_special", value);
    /// <summary>The hero's talent-slot states.</summary>
    public byte[] LoadHeroicSpirit(long id) => LoadBlob(id, "heroic_spirit");
    /// <summary>The hero's cross-character ride progression.</summary>
    public byte[] LoadParagon(long id) => LoadBlob(id, "paragon");
    /// <summary>
    /// Paired with SaveTitle.
    /// </summary>
    public byte[] LoadTitle(long id) => LoadBlob(id, "title");

    /// <summary>
    /// Optional builder.
    /// </summary>
    public void SaveTitle(long id, byte[] value, RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "title", value, transaction);

    /// <summary>
    /// Optional builder.
    /// </summary>
    public void SaveParagon(long id, byte[] value, RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "paragon", value, transaction);
    /// <summary>
    /// Also readable inside a builder through ReadAreaConcur.
    /// </summary>
    public byte[] LoadAreaConcur(long id) => LoadBlob(id, "area_concur");

    /// <summary>
    /// Optional builder.
    /// </summary>
    public void SaveAreaConcur(long id, byte[] value, RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "area_concur", value, transaction);
    /// <summary>
    /// Paired with SaveGrowthClass.
    /// </summary>
    public byte[] LoadGrowthClass(long id) => LoadBlob(id, "growth_class");

    /// <summary>
    /// Optional builder.
    /// </summary>
    public void SaveGrowthClass(long id, byte[] value, RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "growth_class", value, transaction);
    /// <summary>
    /// Paired with SaveFirstHeart.
    /// </summary>
    public byte[] LoadFirstHeart(long id) => LoadBlob(id, "first_heart");
    /// <summary>
    /// Optional builder.
    /// </summary>
    public void SaveFirstHeart(long id, byte[] value, RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "first_heart", value, transaction);
    /// <summary>
    /// Load only; this class shows no matching save.
    /// </summary>
    public byte[] LoadPersonal(long id) => LoadBlob(id, "personal");
    /// <summary>
    /// Load only; this class shows no matching save.
    /// </summary>
    public byte[] LoadSocialOutfit(long id) => LoadBlob(id, "social_outfit");
    /// <summary>
    /// Load only; this class shows no matching save.
    /// </summary>
    public byte[] LoadEmojiInfo(long id) => LoadBlob(id, "emoji_info");
    /// <summary>
    /// Passing a builder reads through it and skips staging and the snapshot.
    /// </summary>
    public byte[] LoadPersonalUpvotes(long id, RoleItemPlanBuilder? transaction = null) =>
        LoadBlob(id, "personal_upvote", transaction);
    /// <summary>
    /// The builder is required here, so upvotes are only ever written as part of a caller's commit.
    /// </summary>
    public void SavePersonalUpvotes(long id, byte[] value,
        RoleItemPlanBuilder transaction) =>
        SaveBlob(id, "personal_upvote", value, transaction);
    /// <summary>Reference-compatible popularity ledger; publicly visible state.</summary>
    public byte[] LoadPopularity(long id, RoleItemPlanBuilder? transaction = null) =>
        LoadBlob(id, "popularity", transaction);
    /// <summary>
    /// Also requires a builder, like SavePersonalUpvotes.
    /// </summary>
    public void SavePopularity(long id, byte[] value,
        RoleItemPlanBuilder transaction) =>
        SaveBlob(id, "popularity", value, transaction);
    /// <summary>
    /// Paired with SaveMounts.
    /// </summary>
    public byte[] LoadMounts(long id) => LoadBlob(id, "mounts");
    /// <summary>
    /// Optional builder.
    /// </summary>
    public void SaveMounts(long id, byte[] state,
        RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "mounts", state, transaction);
    /// <summary>
    /// This sync load goes through LoadBlob, while LoadWardrobeAsync uses a separate Wardrobe
    /// projection read that skips staging and the snapshot.
    /// </summary>
    public byte[] LoadWardrobe(long id) => LoadBlob(id, "wardrobe");
    /// <summary>Saved outfit runtime, awaited so background SQLite contention
    /// cannot delay an entering player's dresser copy or apparel broadcast.</summary>
    public Task<byte[]> LoadWardrobeAsync(long id) =>
        _accounts.ReadAsync<byte[]>(
            new RoleProjectionRead(RoleProjectionKind.Wardrobe, null, id));
    /// <summary>
    /// Optional builder.
    /// </summary>
    public void SaveWardrobe(long id, byte[] state,
        RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "wardrobe", state, transaction);
    /// <summary>
    /// Paired with SaveTotems.
    /// </summary>
    public byte[] LoadTotems(long id) => LoadBlob(id, "totems");
    /// <summary>
    /// Paired with SaveTotemRefineEpoch.
    /// </summary>
    public byte[] LoadTotemRefineEpoch(long id) => LoadBlob(id, "totem_refine_epoch");
    /// <summary>
    /// Optional builder, so the epoch can commit in the same builder as the totems blob.
    /// </summary>
    public void SaveTotemRefineEpoch(long id, byte[] epoch,
        RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "totem_refine_epoch", epoch, transaction);
    /// <summary>
    /// Optional builder.
    /// </summary>
    public void SaveTotems(long id, byte[] state,
        RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "totems", state, transaction);
    /// <summary>
    /// Paired with SaveGenre.
    /// </summary>
    public byte[] LoadGenre(long id) => LoadBlob(id, "genre");
    /// <summary>
    /// Optional builder.
    /// </summary>
    public void SaveGenre(long id, byte[] state,
        RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "genre", state, transaction);
    /// <summary>
    /// Looks up by code rather than role, passing the caller's now into the read plan, and returns
    /// a nullable long.
    /// </summary>
    public long? FindGenreCode(string code, long now) =>
        _accounts.ReadSync(new RoleGenreCodeReadPlan(code, now));
    /// <summary>
    /// Paired with SaveSkillPlans.
    /// </summary>
    public byte[] LoadSkillPlans(long id) => LoadBlob(id, "skill_plans");
    /// <summary>
    /// Optional builder.
    /// </summary>
    public void SaveSkillPlans(long id, byte[] state,
        RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "skill_plans", state, transaction);

    /// <summary>
    /// Optional builder. SavePetExchange writes the pets column together with currency instead.
    /// </summary>
    public void SavePets(long id, byte[] pets, RoleItemPlanBuilder? tx = null) =>
        SaveBlob(id, "pets", pets, tx);
    /// <summary>Persisted Pet Handbook rewards and delivery state.</summary>
    public byte[] LoadPetBooks(long id) => LoadBlob(id, "pet_books");
    /// <summary>
    /// Optional builder.
    /// </summary>
    public void SavePetBooks(long id, byte[] books,
        RoleItemPlanBuilder? tx = null) =>
        SaveBlob(id, "pet_books", books, tx);
    /// <summary>
    /// Item exchange, currency and the pets blob commit together in one builder.
    /// </summary>
    internal void SavePetExchange(long id, byte[] pets,
        IReadOnlyDictionary<int, long> currency, IReadOnlyList<InvItem> before,
        IReadOnlyList<InvItem> after, RoleProgress? progress = null) {
        // Always a fresh builder.
        RoleItemPlanBuilder builder = new(_accounts);
        // Progress is bound only when supplied.
        if (progress != null)
            builder.BindProgressSource(id, progress);
        // The item plan is added first, and its receipt index picks its result out of the commit
        // array.
        int itemReceipt = builder.Add(
            new ItemExchangeWritePlan(id, before, after));
        // Currency and the pets blob share one plan.
        builder.Add(new RoleCurrencyBlobPlan(id, currency, "pets", pets, true));
        // Commits under the label "role/pet-exchange". Exceptions propagate.
        object[] result = builder.Commit(_accounts, "role/pet-exchange");
        // Updated only when progress was supplied.
        if (progress != null) progress.SourceRevision = builder.CommittedVector(id, "progress");
        // Guids from the exchange result are applied to the after list, not the before list.
        ItemSnapshotWritePlan.ApplyGuids(after, (long[])result[itemReceipt]);
    }
    /// <summary>
    /// Paired with SaveEquipLevels.
    /// </summary>
    public byte[] LoadEquipLevels(long id) => LoadBlob(id, "equip_levels");
    /// <summary>
    /// Standalone save only.
    /// </summary>
    public void SaveEquipLevels(long id, byte[] levels) =>
        SaveBlob(id, "equip_levels", levels);
    /// <summary>
    /// Paired with SaveEquipPlans.
    /// </summary>
    public byte[] LoadEquipPlans(long id) => LoadBlob(id, "equip_plans");
    /// <summary>
    /// Optional builder.
    /// </summary>
    public void SaveEquipPlans(long id, byte[] plans, RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "equip_plans", plans, transaction);
    /// <summary>The reference's SystemBagSettingPacket state (default ON).</summary>
    public byte[] LoadAutoDecompose(long id) => LoadBlob(id, "auto_decompose");
    /// <summary>Visual refresh's still-privileged mercenary-key state and
    /// the ignored table it resets against (reference ResetBagCapacity
    /// keeps card rows and clears only these two below the 400 base).</summary>
    public byte[] LoadBagState(long id) => LoadBlob(id, "bag_state");
    /// <summary>
    /// Overload without a builder; it may be staged or skipped as unchanged.
    /// </summary>
    public void SaveBagState(long id, byte[] state) =>
        SaveBlob(id, "bag_state", state);
    /// <summary>
    /// Builder overload; the write joins the caller's commit.
    /// </summary>
    public void SaveBagState(long id, byte[] state, RoleItemPlanBuilder transaction) =>
        SaveBlob(id, "bag_state", state, transaction);
    /// <summary>The client's own modified/current stat plus talent solution.</summary>
    public byte[] LoadStatPlans(long id) => LoadBlob(id, "stat_plans");
    /// <summary>
    /// Optional builder.
    /// </summary>
    public void SaveStatPlans(long id, byte[] state, RoleItemPlanBuilder? tx = null) =>
        SaveBlob(id, "stat_plans", state, tx);
    /// <summary>Consume one proficiency point for an accepted owner plan.</summary>
    public void SaveStatPlanProgress(long id, RoleProgress progress, byte[] plans) {
        // Always a fresh builder.
        var builder = new RoleItemPlanBuilder(_accounts);
        // Progress goes in through builder.Progress, not BindProgressSource, and this method does
        // not update progress.SourceRevision.
        builder.Progress(id, progress);
        // Added after progress so both land in the same commit.
        builder.RoleBlob(id, "stat_plans", plans);
        // Commits under the label "role/stat-plan-progress".
        builder.Commit(_accounts, "role/stat-plan-progress");
    }

    /// <summary>Saved enable_load_planB handler state; false means UNDECIDED.</summary>
    public byte[] LoadWorldState(long id) => LoadBlob(id, "world_state");
    /// <summary>
    /// Standalone save.
    /// </summary>
    public void SaveWorldState(long id, byte[] state) => SaveBlob(id, "world_state", state);
    /// <summary>
    /// Standalone save. The load side is LoadAutoDecompose.
    /// </summary>
    public void SaveAutoDecompose(long id, byte[] setting) =>
        SaveBlob(id, "auto_decompose", setting);
    /// <summary>
    /// Paired with SaveEmblems.
    /// </summary>
    public byte[] LoadEmblems(long id) => LoadBlob(id, "emblems");
    /// <summary>
    /// Optional builder.
    /// </summary>
    public void SaveEmblems(long id, byte[] emblems, RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "emblems", emblems, transaction);
    /// <summary>Unified independent-factor exchange/discount ledgers.</summary>
    public void SaveShop(long id, byte[] shop, RoleItemPlanBuilder? tx = null) =>
        SaveBlob(id, "shop", shop, tx);
    /// <summary>Persisted in-game Mail payload and pendings (role-scoped).</summary>
    public byte[] LoadGifts(long id, RoleItemPlanBuilder? transaction = null) =>
        LoadBlob(id, "gifts", transaction);
    /// <summary>
    /// Optional builder. LoadGifts can also read through a builder.
    /// </summary>
    public void SaveGifts(long id, byte[] gifts, RoleItemPlanBuilder? tx = null) =>
        SaveBlob(id, "gifts", gifts, tx);
    /// <summary>Saved marriage tavern/door optionsClass state.</summary>
    public byte[] LoadBarRoom(long id) => LoadBlob(id, "barroom");
    /// <summary>The final-save Alt+G/client-preference blob.</summary>
    public byte[] LoadGmState(long id) => LoadBlob(id, "gm_state");
    /// <summary>
    /// Standalone save.
    /// </summary>
    public void SaveGmState(long id, byte[] state) =>
        SaveBlob(id, "gm_state", state);
    /// <summary>
    /// Paired with SaveOfflineBuffs.
    /// </summary>
    public byte[] LoadOfflineBuffs(long id) => LoadBlob(id, "offline_buffs");
    /// <summary>
    /// Standalone save.
    /// </summary>
    public void SaveOfflineBuffs(long id, byte[] state) =>
        SaveBlob(id, "offline_buffs", state);
    /// <summary>One exact god/level report per authoritative logout-catchup stamp.</summary>
    public byte[] LoadJobExpCatchUp(long id) => LoadBlob(id, "job_exp_catchup");
    /// <summary>
    /// Optional builder.
    /// </summary>
    public void SaveJobExpCatchUp(long id, byte[] state,
        RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "job_exp_catchup", state, transaction);
    /// <summary>
    /// Paired with SaveGuildInfo.
    /// </summary>
    public byte[] LoadGuildInfo(long id) => LoadBlob(id, "guild_info");
    /// <summary>
    /// Optional builder.
    /// </summary>
    public void SaveGuildInfo(long id, byte[] info,
        RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "guild_info", info, transaction);
    /// <summary>Durable off-line mail folder and its send charges.</summary>
    public byte[] LoadMailbox(long id, RoleItemPlanBuilder? transaction = null) =>
        LoadBlob(id, "mailbox", transaction);

    /// <summary>
    /// Optional builder. LoadMailbox can read through the same builder.
    /// </summary>
    public void SaveMailbox(long id, byte[] mailbox,
        RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "mailbox", mailbox, transaction);
    /// <summary>Durable exact pet-market ledger and owner-menu refund intent.</summary>
    public byte[] LoadAuction(long id) => LoadBlob(id, "auction");
    /// <summary>
    /// Builder overload: reads through the caller's transaction instead of staging or the snapshot.
    /// </summary>
    public byte[] LoadAuction(long id, RoleItemPlanBuilder transaction) =>
        LoadBlob(id, "auction", transaction);
    /// <summary>
    /// Optional builder.
    /// </summary>
    public void SaveAuction(long id, byte[] auction,
        RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "auction", auction, transaction);
    /// <summary>
    /// Standalone save.
    /// </summary>
    public void SaveGuides(long id, byte[] guides) =>
        SaveBlob(id, "guides", guides);
    /// <summary>
    /// Lookup order: a staged value, then a snapshot copy checked against SQLite, then the builder,
    /// then a direct read. A builder skips the first two steps.
    /// </summary>
    private byte[] LoadBlob(long id, string column,
        RoleItemPlanBuilder? transaction = null)
    {
        // A value staged during login wins over both the cache and the database.
        if (transaction == null &&
            _accounts.TryGetStaged(id, column, out var staged)) return staged;
        // A cached blob is returned only through SnapshotVerify.Same, which also performs a direct
        // read for comparison.
        if (transaction == null && _accounts.Snapshots.TryBlob(
                id, column, out var cached))
            return SnapshotVerify.Same(cached, () =>
                _accounts.ReadSync(new RoleBlobReadPlan(id, column)),
                $"role {id} {column}");
        // Inside a transaction the builder does the read.
        if (transaction != null)
            return transaction.ReadRoleBlob(_accounts, id, column);
        // No staging, cache or builder: a direct synchronous read.
        return _accounts.ReadSync(new RoleBlobReadPlan(id, column));
    }

    /// <summary>
    /// Save order: staging, snapshot-unchanged skip, builder, persisted-equal skip, then a guarded
    /// write. force disables only the three shortcuts, not the builder path.
    /// </summary>
    private void SaveBlob(long id, string column, byte[] value,
        RoleItemPlanBuilder? transaction = null, bool force = false) {
        // TryStage gets the value plus a deferred check of whether it matches the snapshot or the
        // persisted copy. A true result means staging took the save and nothing else runs.
        if (transaction == null && !force && _accounts.TryStage(id, column,
                value, () =>
                    _accounts.Snapshots.Unchanged(id, column, value) ||
                    _accounts.Snapshots.PersistedEqual(id, column, value))) return;
        // Not staged but equal to the snapshot: the write is skipped.
        if (transaction == null && !force &&
            _accounts.Snapshots.Unchanged(id, column, value)) {
            // The skip is checked against a fresh read labelled as a skipped write.
            SnapshotVerify.Same(value, () => _accounts.ReadSync(
                new RoleBlobReadPlan(id, column)),
                $"role {id} {column} skipped write");
            return;
        }
        // With a builder the blob is only appended. Staging is never tried on this path, because
        // the first two checks require a null transaction.
        if (transaction != null) {
            transaction.RoleBlob(id, column, value);
            return;
        }
        // A value equal to the persisted copy is also skipped after the same verification.
        if (!force && _accounts.Snapshots.PersistedEqual(id, column, value)) {
            SnapshotVerify.Same(value, () => _accounts.ReadSync(
                new RoleBlobReadPlan(id, column)),
                $"role {id} {column} unchanged save");
            return;
        }
        // The guard from BeginSave is passed back to EndSave along with the outcome.
        object guard = _accounts.Snapshots.BeginSave(id, column);
        // Stays false if the write throws, so EndSave hears of the failure.
        bool succeeded = false;
        try {
            // Success means the write reported more than zero affected rows.
            succeeded = _accounts.WriteLegacySync(
                new RoleBlobWritePlan(id, column, value)) > 0;
        } finally {
            // Runs in finally, so every BeginSave is matched by an EndSave even when the write
            // throws.
            _accounts.Snapshots.EndSave(id, column, guard, value, succeeded);
        }
    }
    /// <summary>SQLite-restored quest progress; empty until UpdateTasks/accept
    /// serialises SubmitAcceptedTasks/SaveFinishTasks/SaveClearTask.</summary>
    public byte[] LoadTasks(long id) => LoadBlob(id, "tasks");
    /// <summary>
    /// Optional builder.
    /// </summary>
    public void SaveTasks(long id, byte[] tasks, RoleItemPlanBuilder? transaction = null) =>
        SaveBlob(id, "tasks", tasks, transaction);
    /// <summary>Durable daily-cycle gate plus declarative recipe/duration
    /// intent for confirmed recovery-followup commands.</summary>
    public byte[] LoadTaskRuntime(long id) =>
        LoadBlob(id, "task_runtime");
    /// <summary>Persist only legacy constructor/status defaults after the
    /// awaited follow-up path has deliberately quiesced the combat actor.</summary>
    public void SaveTaskRuntime(long id, byte[] runtime) =>
        SaveBlob(id, "task_runtime", runtime);

    /// <summary>Replay-guarded Task record and covering library unlock.</summary>
    internal async Task CommitCardUnlockAsync(long role, long epoch,
        int card, bool treasure, byte[] library,
        IReadOnlyList<InvItem>? inventory = null, Economy.EconomyMutation? economy = null,
        Action? publish = null)
    {
        // A fresh builder, so the unlock always commits on its own.
        RoleItemPlanBuilder builder = NewTransaction();
        // The economy envelope is optional. Without it, only the follow-up record and the library
        // are written.
        if (economy != null) {
            // An envelope needs both the owned inventory and the "cd13a/card-unlock" kind,
            // otherwise it throws before anything is staged.
            if (inventory == null || economy.CommandKind != "cd13a/card-unlock")
                throw new ArgumentException(
                    "Card unlock envelope requires the owned inventory and command kind.");
            // The same inventory is passed as both before and after, so the item plan covers the
            // owned items without changing them.
            builder.ItemDelta(role, inventory, inventory);
            builder.WithEconomy(economy);
        }
        // The follow-up key and the library blob are added after any item and economy plans.
        StageCardUnlock(builder, role, epoch, card, treasure, library);
        // The optional publish action runs only from the commit's callback.
        await CommitAsync(builder, "card/unlock-task-followup", _ => publish?.Invoke());
    }
    /// <summary>
    /// Adds the replay key and the library blob to a caller's builder without committing.
    /// </summary>
    internal void StageCardUnlock(RoleItemPlanBuilder builder, long role,
        long epoch, int card, bool treasure, byte[] library)
    {
        // Reads through the builder, so a value written earlier in the same builder is seen.
        byte[]? raw = builder.ReadRoleBlob(_accounts, role, "task_followup");
        // Null or empty bytes start an empty set, and a JSON null also falls back to an empty set.
        HashSet<string> set = raw is { Length: > 0 }
            ? System.Text.Json.JsonSerializer.Deserialize<HashSet<string>>(raw) ?? []
            : [];
        // The key is role, epoch, card and treasure flag joined by colons. For example, role 42,
        // epoch 3, card 7 with treasure gives "42:3:7:1". Adding a key that is already present
        // does not grow the set.
        set.Add($"{role}:{epoch}:{card}:{(treasure ? 1 : 0)}");
        // The library is written in the same builder as the key, so neither commits without the
        // other.
        builder.RoleBlob(role, "library", library);
        // The whole set is serialized back as a JSON string array.
        builder.RoleBlob(role, "task_followup",
            System.Text.Json.JsonSerializer.SerializeToUtf8Bytes(set));
    }
    /// <summary>
    /// An emptied set serializes to the two bytes "[]", so only content longer than two bytes
    /// counts as a pending follow-up.
    /// </summary>
    internal bool HasTaskFollowup(long role) =>
        LoadBlob(role, "task_followup") is { Length: > 2 };
    /// <summary>
    /// Returns the raw JSON set through LoadBlob.
    /// </summary>
    internal byte[]? LoadTaskFollowup(long role) =>
        LoadBlob(role, "task_followup");
    /// <summary>
    /// Reads inside a builder so the caller sees its own pending writes.
    /// </summary>
    internal byte[]? ReadTaskFollowup(RoleItemPlanBuilder builder, long role) =>
        builder.ReadRoleBlob(_accounts, role, "task_followup");
    /// <summary>
    /// Builder read of wild_afk, the same column the daily reset may write.
    /// </summary>
    internal byte[]? ReadWildAfk(RoleItemPlanBuilder builder, long role) =>
        builder.ReadRoleBlob(_accounts, role, "wild_afk");
    /// <summary>
    /// Builder read of area_concur.
    /// </summary>
    internal byte[]? ReadAreaConcur(RoleItemPlanBuilder builder, long role) =>
        builder.ReadRoleBlob(_accounts, role, "area_concur");
    /// <summary>
    /// Writes tasks, task runtime and an emptied follow-up set in one commit.
    /// </summary>
    internal async Task SaveSettledTasksAsync(long role, byte[] tasks, byte[] runtime)
    {
        RoleItemPlanBuilder builder = NewTransaction();
        // Reads task_followup through the builder before it is overwritten. The returned bytes are
        // not used here.
        builder.ReadRoleBlob(_accounts, role, "task_followup");
        // Settled tasks and runtime are written before the follow-up set is cleared, all within
        // the same builder.
        builder.RoleBlob(role, "tasks", tasks);
        builder.RoleBlob(role, "task_runtime", runtime);
        // Clearing writes "[]", which HasTaskFollowup then treats as empty.
        builder.RoleBlob(role, "task_followup",
            System.Text.Json.JsonSerializer.SerializeToUtf8Bytes(Array.Empty<string>()));
        // Commits under the label "task/settled-followup" with no publish callback.
        await CommitAsync(builder, "task/settled-followup");
    }
    /// <summary>Persist authored progress, item credit and optional delivery
    /// after their preceding source awaits. Returns false when overlapping
    /// reward state or accepted-Task fields changed in the await window.</summary>
    public bool SaveAwardState(long id, RoleProgress p,
        byte[]? deliveredTaskState, byte[]? taskRuntimeState,
        IReadOnlyList<InvItem> items,
        Action<RoleItemPlanBuilder>? persist = null, byte[]? expectedDaily = null,
        byte[]? nextDaily = null, byte[]? expectedTasks = null, bool checkTasks = false)
    {
        // The daily pair must be both present or both absent. Passing only nextDaily throws.
        if ((expectedDaily == null) != (nextDaily == null))
            throw new ArgumentException("Daily award requires both expected and next daily state");
        // Task comparison needs the next task state to compare with.
        if (checkTasks && deliveredTaskState == null)
            throw new ArgumentException("Task comparison requires a next task state");
        // Always a fresh builder.
        RoleItemPlanBuilder builder = new(_accounts);
        // A conflict while binding progress returns false before any plan is added.
        try { builder.BindProgressSource(id, p); }
        catch (RolePlanConflictException) { return false; }
        // One plan carries progress, task state, runtime and the optional daily and task
        // expectations.
        builder.Add(new RoleAwardStatePlan(id, p, deliveredTaskState,
            taskRuntimeState, expectedDaily, nextDaily, expectedTasks, checkTasks));
        // Items returns the index of the item result in the commit array.
        int itemReceipt = builder.Items(id, items);
        // The caller's extra steps are added last, so they commit in the same unit as the award.
        persist?.Invoke(builder);
        // Commit conflicts, whether from progress, daily or task expectations, become false. Other
        // exceptions propagate.
        try {
            // Commits under the label "role/award-state".
            var receipts = builder.Commit(_accounts, "role/award-state");
            // The next progress save expects this committed revision.
            p.SourceRevision = builder.CommittedVector(id, "progress");
            // The item result is a long array applied onto the items list.
            ItemSnapshotWritePlan.ApplyGuids(items, (long[])receipts[itemReceipt]);
            // Reached only after the commit, the revision update and the guid copy all succeed.
            return true;
        } catch (RolePlanConflictException) { return false; }
    }

    /// <summary>Every synchronous actor/test call observes its own prior saves.</summary>
    internal async Task<bool> SaveAwardStateAsync(long id, RoleProgress p,
        byte[]? deliveredTaskState, byte[]? taskRuntimeState,
        IReadOnlyList<InvItem> items,
        Action<RoleItemPlanBuilder>? persist = null, byte[]? expectedDaily = null,
        byte[]? nextDaily = null, byte[]? expectedTasks = null,
        bool checkTasks = false)
    {
        // Same argument checks as SaveAwardState.
        if ((expectedDaily == null) != (nextDaily == null))
            throw new ArgumentException("Daily award requires both expected and next daily state");
        // Same task-state requirement as SaveAwardState.
        if (checkTasks && deliveredTaskState == null)
            throw new ArgumentException("Task comparison requires a next task state");
        // NewTransaction gives the same fresh builder as in the sync version.
        RoleItemPlanBuilder builder = NewTransaction();
        // A binding conflict returns false.
        try { builder.BindProgressSource(id, p); }
        catch (RolePlanConflictException) { return false; }
        // Same plan arguments as the sync version.
        builder.Add(new RoleAwardStatePlan(id, p, deliveredTaskState,
            taskRuntimeState, expectedDaily, nextDaily, expectedTasks, checkTasks));
        // The receipt index is used after the await.
        int itemReceipt = builder.Items(id, items);
        // Caller steps join this commit.
        persist?.Invoke(builder);
        // Conflicts during the awaited commit return false.
        try {
            // The await goes through CommitAsync with no publish callback.
            object[] receipts = await CommitAsync(
                builder, "role/award-state");
            // Unlike the daily reset, the revision here is set after the await rather than inside
            // a publish callback.
            p.SourceRevision = builder.CommittedVector(id, "progress");
            // The commit result is cast to long[] and applied onto items.
            ItemSnapshotWritePlan.ApplyGuids(items,
                (long[])receipts[itemReceipt]);
            // True only after a successful commit.
            return true;
        } catch (RolePlanConflictException) { return false; }
    }

    // ---- A's presence snapshot: one read before CMD_XP_GUIDE -----------

    /// <summary>Ordered startup sections as one immutable Round-1 capture.
    /// No sibling mutates shared results while the caller is loading a role.</summary>
    public async Task<bool> PrepareLoginSnapshotAsync(long id, string account)
    {
        // With snapshots turned off the caller gets false, and no read is made.
        if (!LoginSnapshots) return false;
        // The sequence taken before the read is handed to Install, so the snapshot is tied to the
        // state as it stood before the read began.
        long started = _accounts.Snapshots.Sequence;
        // Assigned only inside the try, and used only once the read has succeeded.
        RoleSnapshot snap;
        // Only a full queue is turned into false. Any other read failure propagates.
        try {
            // The whole role snapshot comes from one read plan.
            snap = await _accounts.ReadAsync(
                new RoleSnapshotReadPlan(id));
        } catch (DbQueueFullException) { return false; }
        // A snapshot whose identity is missing or belongs to another account is never installed. A
        // null identity fails this check for any non-null account.
        if (snap.Identity?.Account != account) return false;
        // Installed only after the account check passes.
        _accounts.Snapshots.Install(snap, started);
        // Byte size and read time of the last installed snapshot are kept here.
        LastLoginSnapshot = (snap.Bytes, snap.ReadMs);
        // True means a snapshot for this role is now installed.
        return true;
    }

    /// <summary>
    /// Drops the installed snapshot for this role.
    /// </summary>
    public void ReleaseLoginSnapshot(long id) => _accounts.Snapshots.Remove(id);
    /// <summary>Disabled only by the replaceability fixture shim. Production
    /// keeps all independent login section reads inside the snapshot round.</summary>
    internal bool LoginSnapshots { get; set; } = true;
    /// <summary>
    /// Written only by PrepareLoginSnapshotAsync after a successful install.
    /// </summary>
    internal (long Bytes, double ReadMs) LastLoginSnapshot { get; private set; }

    /// <summary>
    /// A cached non-null progress is checked against a fresh read. Otherwise the progress is read
    /// directly.
    /// </summary>
    public RoleProgress LoadProgress(long id) =>
        _accounts.Snapshots.TryProgress(id, out RoleProgress? cached) && cached != null
            ? SnapshotVerify.Same(cached, () => _accounts.ReadSync(
                new RoleProgressReadPlan(id)), $"role {id} progress")
            : _accounts.ReadSync(new RoleProgressReadPlan(id));
    /// <summary>
    /// Expects the progress columns at fixed ordinals 0 to 12. Some columns are plain numbers, and
    /// the others (5, 7, 9 and 10) are comma-separated text.
    /// </summary>
    internal static RoleProgress ReadProgress(SqliteDataReader r) {
        // Column 8 becomes a bool, where any non-zero value means true.
        RoleProgress p = new() {
            Career = r.GetInt32(0), Level = r.GetInt32(1), JobLevel = r.GetInt32(2),
            Exp = r.GetInt64(3), JobExp = r.GetInt64(4), BonusPoints = r.GetInt32(6),
            StarterKit = r.GetInt32(8) != 0, ParagonLevel = r.GetInt32(11),
            ParagonExp = r.GetInt64(12),
        };
        // Stats are split without dropping empty entries, so an empty string still yields one
        // entry.
        string[] base5 = r.GetString(5).Split(',');
        // Parsing stops at whichever is shorter, the stat array or the list. For example, "5,x,7"
        // gives 5, 1, 7, and a missing tail leaves the defaults in place.
        for (int i = 0; i < p.Stats.Length && i < base5.Length; i++)
            p.Stats[i] = int.TryParse(base5[i], out int v) ? v : 1;
        // Currency is a comma list of key:value pairs with empty entries dropped.
        foreach (string pair in r.GetString(7).Split(',',
                     StringSplitOptions.RemoveEmptyEntries)) {
            // Pairs with more or fewer than one colon are skipped.
            string[] kv = pair.Split(':');
            // For example, "1:100,2:abc" stores only key 1. A repeated key keeps its last value.
            if (kv.Length == 2 && int.TryParse(kv[0], out int k) &&
                long.TryParse(kv[1], out long v)) p.Currency[k] = v;
        }
        // Skills use the int:int map format.
        ReadIntMap(r.GetString(9), p.Skills);
        // The skill bar uses the same format.
        ReadIntMap(r.GetString(10), p.SkillBar);
        // Returns a fresh object that is not bound to any revision.
        return p;
    }

    /// <summary>
    /// Fills the dictionary in place. Malformed pairs are skipped and later duplicates overwrite
    /// earlier ones.
    /// </summary>
    private static void ReadIntMap(string text,
        Dictionary<int, int> into) {
        // Empty entries are dropped, so an empty string adds nothing.
        foreach (string pair in text.Split(',', StringSplitOptions.RemoveEmptyEntries)) {
            // Split on colon; only exactly two parts are accepted.
            string[] kv = pair.Split(':');
            // Both key and value must parse as int.
            if (kv.Length == 2 && int.TryParse(kv[0], out int key) &&
                int.TryParse(kv[1], out int value)) into[key] = value;
        }
    }

    /// <summary>
    /// Three paths: append to a builder, a checked write against a known source revision, or a
    /// legacy write.
    /// </summary>
    public void SaveProgress(long id, RoleProgress p,
        RoleItemPlanBuilder? transaction = null) {
        // With a builder, the revision is not touched here.
        if (transaction != null) {
            transaction.Progress(id, p);
            return;
        }
        // The plan is built once and used by both standalone paths.
        RoleProgressWritePlan plan = new(id, p);
        // A non-null source means the caller loaded progress with a known revision.
        var source = p.SourceRevision;
        if (source != null) {
            // A vector belonging to a different role is rejected before any write.
            if (source.RoleId != id)
                throw new InvalidOperationException(
                    "Progress source role does not match save role.");
            // The write must match this source vector, otherwise WriteSync fails.
            plan.Expect([source]);
            // Uses the checked WriteSync path, not the legacy one.
            _accounts.WriteSync<int>(plan);
            // Advances the source's progress component so the next save expects the new revision.
            p.SourceRevision = source.Advance("progress");
            return;
        }
        // No known source: a legacy write.
        _accounts.WriteLegacySync<int>(plan);
        // After the legacy write, the vector for this role comes from the plan's ExpectedRevisions
        // and is advanced.
        p.SourceRevision = plan.ExpectedRevisions[id].Advance("progress");
    }

    /// <summary>
    /// Maps role rows by column name rather than position, so column order in the query does not
    /// matter.
    /// </summary>
    internal static List<Role> Read(SqliteCommand cmd) {
        // An empty result gives an empty list.
        var list = new List<Role>();
        using SqliteDataReader r = cmd.ExecuteReader();
        // Rows are added in the order the reader returns them.
        while (r.Read()) {
            // Every named column must be present in the result set.
            list.Add(new Role(r.GetInt64(r.GetOrdinal("id")), r.GetString(r.GetOrdinal("account")),
                r.GetInt32(r.GetOrdinal("area")), r.GetString(r.GetOrdinal("name")),
                r.GetInt32(r.GetOrdinal("sex")), r.GetInt32(r.GetOrdinal("career")),
                r.GetInt32(r.GetOrdinal("level")), r.GetInt32(r.GetOrdinal("hair")),
                r.GetInt64(r.GetOrdinal("create_time")), r.GetInt64(r.GetOrdinal("last_login_time")),
                r.GetInt64(r.GetOrdinal("scene_entry")),
                r.GetFloat(r.GetOrdinal("pos_x")), r.GetFloat(r.GetOrdinal("pos_y")),
                r.GetFloat(r.GetOrdinal("pos_z")), r.GetFloat(r.GetOrdinal("face"))));
        }
        // The reader is disposed when the method returns, since it was declared with using.
        return list;
    }

}
