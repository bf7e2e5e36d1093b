using Romsg;
using MessagePack;
using Velrozo.Proto;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using LansaNix.Server.Accounts;
using LansaNix.Server.Diagnostics;
using LansaNix.Server.Maps;
using LansaNix.Server.Net;

namespace LansaNix.Server.Game;
public sealed partial class GameSession(VelrozoChannel channel, TrafficLog traffic)
{
    private TrafficLog tgv = traffic;
    public VelrozoChannel Channel { get; internal set; } = channel;
    // Distinguishes a lost hosted reader from an intentional disconnect.
    internal bool TransportLost { get; set; }
    internal bool ReconnectBlocked { get; set; }
    // Reply must leave before the owner releases this endpoint's AoI state.
    internal bool ReconnectAoiPending { get; set; }
    internal List<string>? GmReplies { get; set; }
    // A framed refusal completes independently of its authentication reply.
    internal bool EarlyMessageRefused { get; set; }
    /// <summary>
    /// The block flag is set before the abort so the loss of the connection can be seen as
    /// intentional.
    /// </summary>
    internal void AbortForRecovery()
    {
        ReconnectBlocked = true;
        Channel.AbortAfterFlush();
    }
    // Echoes the account-entity token to the client's successor AccountEntity proxy.
    public long HandshakeToken { get; set; }
    public string? Account { get; internal set; }
    public string? ClientAccount { get; set; }
    internal long AccountGeneration { get; set; }
    // Basis for soft authority. Process-local, intentionally not serialized.
    internal Task PredecessorFence { get; set; } = Task.CompletedTask;
    // Tracks logical, not TCP, Account residence.
    internal SessionRegistry? Registry { get; set; }
    private LansaNix.Server.Accounts.Role? _role;
    // Rebinding to a different role id is reported to the registry.
    public LansaNix.Server.Accounts.Role? Role
    {
        get => _role;
        set
        {
            // A null role is treated as id 0. Rebinding to a different object with the same id, or
            // null to null, is not reported.
            var previousId = _role?.Id ?? 0L;
            _role = value;
            var currentId = value?.Id ?? 0L;
            // The registry is told only on an id change, and with both the previous and the new
            // id. A role going from 5 to null reports (5, 0).
            if (previousId != currentId) Registry?.RoleBound(this, previousId, currentId);
        }
    }
    public LansaNix.Server.Game.Ownership.OwnerRegistry? Owners { get; internal set; }
    public LansaNix.Server.Game.Ownership.RoleOwner? Owner { get; internal set; }
    public LansaNix.Server.Game.Ownership.AttachmentLease? Attachment { get; internal set; }
    internal bool RolePositionReady { get; set; }
    internal bool GuildOnlinePublished { get; set; } // guild roster set?
    /// <summary>
    /// Clears per-role loaded state so the next role load starts fresh. VisibleConches is get-only,
    /// so it is emptied in place. Items gets a new list instead of being cleared.
    /// </summary>
    internal void ClearRoleLoadState()
    {
        RolePositionReady = false;
        GuildOnlinePublished = false;
        Progress = null; Daily = null; DailyRows = null; DailyReady = false;
        WildAfk = null; Guild = null; Tasks = null; Achievements = null; AchievementRuntime = null;
        // Clearing CardLibraryReadyAttachment drops the lease reference held here.
        AdventureGroupRole = null; Library = null; CardLibraryReadyAttachment = null; GrowthClass = null; NewActivities = null; ActivitiesReady = false; VisibleConches.Clear();
        PlayingPillar = null; PendingConch = 0L; ConchStartPosition = null; Dungeons = null; DungeonAttempt = null; Tower = null; TowerAttempt = null; Training = null;
        EventFaction = 0; TerritoryWars = null; TerritoryBattle = null; SiegeBattle = null; TerritoryEscort = null; Defense = null; TimedBattle = null; LifeJob = null; Restrictions = null;
        Items = []; Pets = null;
        // Reset memory, not persisted scene settings or GM presentation.
        WorldState = new();
        Power = null; PowerPublishedMs = 0;
    }
    private CancellationTokenSource _pendingCharacterIntents = new();
    internal CancellationToken PendingCharacterIntent => _pendingCharacterIntents.Token;
    /// <summary>
    /// The new source is installed before the old one is cancelled. Cancellation callbacks that
    /// read PendingCharacterIntent then get the fresh, uncancelled token.
    /// </summary>
    internal void CancelPendingCharacterIntents()
    {
        var old = _pendingCharacterIntents;
        _pendingCharacterIntents = new();
        old.Cancel();
        // The old source is disposed right after Cancel. Holders of its token can still observe
        // that it was cancelled, but must not register on it again.
        old.Dispose();
    }
    // Persisted transition and generation state for the current scene.
    public WorldSessionState WorldState { get; set; } = new();
    /// <summary>
    /// Single-entry gate: only one scene transition runs at a time for this session.
    /// </summary>
    public SemaphoreSlim SceneTransitionGate { get; } = new(1, 1);
    // Scene and runtime instance; zero instance is a public public line.
    public long SceneEntry { get; set; }
    public long InstanceId { get; set; }
    public int LineNumber { get; set; } = 1;
    public RuntimeMapKind RuntimeKind { get; set; }
    /// <summary>
    /// Instance id 0 means a public map keyed by scene and line. Any other instance ignores
    /// LineNumber and is keyed by instance, either as an event map or a private map depending on
    /// RuntimeKind.
    /// </summary>
    public RuntimeMapKey RuntimeMap => InstanceId == 0
        ? RuntimeMapKey.Public(SceneEntry, LineNumber)
        : RuntimeKind == RuntimeMapKind.Event
            ? RuntimeMapKey.Event(SceneEntry, InstanceId)
            : RuntimeMapKey.Private(SceneEntry, InstanceId);
    /// <summary>
    /// WorldScene is derived each time from RuntimeMap, so it follows changes to SceneEntry,
    /// InstanceId, LineNumber and RuntimeKind.
    /// </summary>
    public long WorldScene => RuntimeMap.WorldScene;
    public long SceneGeneration { get; set; }
    public SceneHandoff? Handoff { get; set; }
    // The client did not display this map; retry a byte-identical enter.
    public bool SceneRecoveryRequired { get; set; }
    public Vec3 Position { get; set; } = new();
    public Vec3 PreviousPosition { get; set; } = new();
    public float Face { get; set; }
    public long Speed { get; set; } = 700; // client walk speed #define (0xacf10)
    // Change marks are ordinary; coordinator batches durable save policy.
    internal LansaNix.Server.Game.Persistence.LazyRolePart.State? PositionPart { get; set; }
    public DateTime PositionSavedUtc { get; set; }
    internal Romsg.DBSettingInfo? Settings { get; set; }
    internal LansaNix.Server.Game.Persistence.LazyRolePart.State? SettingsPart { get; set; }
    internal LansaNix.Server.Game.Persistence.LazyRolePart.State? WildAfkPart { get; set; }
    public bool Dead { get; set; }
    internal string? ReviveDeathSource { get; set; }
    // Active auto-attack target
    public long LockTarget { get; set; }
    public AttackLoop? Attack { get; set; }
    // Exclusive hit commitment until the cast deadline.
    public ActiveSkillCast? SkillCast { get; set; }
    internal object? LineupRun { get; set; }
    /// <summary>
    /// Single-entry gate serializing skill casts for this session.
    /// </summary>
    public SemaphoreSlim SkillCastGate { get; } = new(1, 1);
    public List<SkillObject> SkillObjects { get; } = [];
    public Dictionary<(int Skill, int Mode), long> SkillModeCds { get; } = [];
    public CombatService.ProtocolState SkillProtocol { get; set; } = new();
    public long StatusBits { get; set; }
    public long LastCombatMs { get; set; }
    internal long NoRegenUntilMs { get; set; } // BUFF_FORBID(6) recovery barrier
    public List<ActiveBuff> Buffs { get; } = [];
    // TProRole::AddAffectBuff already ran BUFF_TYPE_ONLINE at login.
    // Skip that type when player_buff was merged after login. Monster buff
    // uses TMonster::OnHaveNewAffectBuff, which does not run this offline branch.
    internal bool OfflineBuffsLoaded { get; set; }
    public ulong BuffStatusBits { get; set; }
    public ulong ForbiddenBits { get; set; }
    public ulong StaggerBits { get; set; }
    public HashSet<int> ForbiddenOrdinals { get; } = [];
    // Stamina is grouped by closed use scope; their order is protocol-defined.
    public Dictionary<int, PlayerEnergyState> Energy { get; } = [];
    public int EnergyCareer { get; set; }
    public int EnergyMounts { get; set; }
    public ImmuneDeathOffer? ImmuneDeathOffer { get; set; }
    public Dictionary<long, long> BuffEffectCds { get; } = [];
    public long ImmuneRecoveryUntilMs { get; set; }
    public int ImmuneRecoveryPercent { get; set; }
    public Dictionary<int, long> SkillCds { get; } = [];
    public Dictionary<int, long> ItemCds { get; } = [];
    public Dictionary<int, long> ItemGroupCds { get; } = [];
    public long? CurrentHp { get; set; }
    public long? CurrentSp { get; set; }
    public long SpeedBonus { get; set; }
    // Immutable build inputs; dynamic state lives in WorldComputationSeed.
    internal object? StatsMemo { get; set; }
    // Invalidates both the memo and the buff/vehicle predictions that mint tokens.
    internal long StatsReuseSerial { get; set; } = -1;
    public GmCombatSwitches GmCombat { get; set; }
    // GM_SHOW_ATTR overlay. Null removes it; real stats keep GetModifiedValue order.
    internal Dictionary<int, double>? GmAttributes { get; set; }
    // GM_CAST_SKILL. Nonzero suppresses map respawn without skipping this player's scene transition.
    internal int GmCastSkill { get; set; }
    public bool SceneLoading { get; set; } = false;
    // Per-session world actions use session-local state.
    public DateTime LastWalkUtc { get; set; }
    internal WalkAllowance WalkAllowance { get; } = new();
    // Client drive lock after a confirmed hit. FSTATE_FASTEST (0x7002 = 28674)
    // sets skill[0x52] = this value, overriding MOVE_TYPE_JUMP only through
    // m_skillMoveType != MOVE_TYPE_WALK... | 28672.
    internal long SwingLockUntilMs { get; set; }
    // A skill can move the source and retarget only this connection.
    internal SkillCarry? Carry { get; private set; }
    // Write the confirmed position before answering the skill.
    internal void CarryBySkill(Vec3 start, Vec3 end, long nowMs, int moveMs)
    {
        PreviousPosition = start.Clone();
        Position = end.Clone();
        // The carry ends at least 1 ms after it starts. For nowMs 1000 with moveMs 0 or negative,
        // the end is 1001, and with moveMs 300 it is 1300.
        Carry = new(start.Clone(), end.Clone(), nowMs, nowMs + Math.Max(1, moveMs));
    }
    // INC-MT-6 token bucket + structured per-channel state.
    internal SessionRates MessageRates { get; set; } = null!;
    internal RateBucket ChatLines { get; set; } = null!;
    internal WalkAllowance FlightAllowance { get; } = new();
    public float WalkDir { get; set; }
    public bool Walking { get; set; }
    public RoleProgress? Progress { get; set; }
    public DateTime SkillPlanSwitchUtc { get; set; }
    public DBTaskInfo? Tasks { get; set; }
    // Quests, achievements, and endless rings each own server behavior.
    public TaskRuntimeState TaskRuntime { get; set; } = new();
    public bool InCutScene
    {
        get => TaskRuntime.InCutScene;
        // The timestamp is taken only on a false-to-true change. Setting true again keeps the
        // original start time, and setting false leaves the last start time in place.
        set { if (value && !TaskRuntime.InCutScene) CutSceneSinceMs = MonsterService.NowMs; TaskRuntime.InCutScene = value; }
    }
    // Watchdog owner for orphaned client-local visual cut scenes.
    public long CutSceneSinceMs { get; private set; }
    // Prevents task races across task, map, and NPC handlers.
    public SemaphoreSlim TaskLock { get; } = new(1, 1);
    public DBRoleAchievementInfo? Achievements { get; set; }
    public DBAdventureGroupRelationData? AdventureGroupRole { get; set; }
    public AchievementService.RuntimeState? AchievementRuntime { get; set; }
    public SemaphoreSlim AchievementLock { get; } = new(1, 1);
    public DailyActivityService.DailyState? Daily { get; set; }
    public DBDailyActivityInfo? DailyRows { get; set; }
    public bool DailyReady { get; set; }
    public long DailyWindowRefreshAt { get; set; }
    public long DailyWindowSampledAt { get; set; }
    internal bool DailyReconcileQueued { get; set; }
    public DBNewActivityInfo? NewActivities { get; set; }
    public ActivityRuntimeState ActivityRuntime { get; set; } = new();
    public SemaphoreSlim ActivityGate { get; } = new(1, 1);
    internal HashSet<long> VisibleConches { get; } = []; // real activity visibility
    internal NewActivityService.PillarAttempt? PlayingPillar { get; set; } // pillar attempt
    internal long ConchCycle { get; set; } // odd records use even cycle
    internal long PendingConch { get; set; } // pickup offer
    internal Vec3? ConchStartPosition { get; set; } // pickup start
    public bool ActivitiesReady { get; set; }
    public bool PassChallengeRows { get; set; }
    public PronteraDefenseService.State? Defense { get; set; }
    public TimedBattleService.State? TimedBattle { get; set; }
    public int EventFaction { get; set; } // current identity
    public long UnitTeamId { get; set; }
    public DBTrainingGroundInfo? Training { get; set; } // persisted layer data
    public long? ActivityServerDay { get; set; }
    public DBLotteryData? Lottery { get; set; } // persisted activity data
    public long LotteryDay { get; set; }
    public DBGuideInfo? Guides { get; set; }
    public DBEmojiPlayInfo? EmojiPlay { get; set; }
    public DBEmojiInfo? EmojiInfo { get; set; }
    public TavernService.RoleState? Tavern { get; set; } // Customense state and staff
    public DBPersonalInfo? Personal { get; set; } // persisted rows and sync hook
    public DBSocialOutfit? SocialOutfit { get; set; }
    // Live effect reuses personal state; no separate emote list exists.
    public EmojiService.Emote? Emote { get; set; }
    public long LastEmoteRequestMs { get; set; }
    public DBPetInfo? Pets { get; set; }
    // Defer timer/GM repeats independently; untouched timers suppress nothing.
    public bool DeferFunctionSync { get; set; }
    public bool DeferTaskSync { get; set; }
    internal LansaNix.Server.Game.Ownership.AttachmentLease? CardLibraryReadyAttachment { get; set; }
    // EquipLook lives in PersonalInfo (personalinfo.proto:10, DBPersonalInfo::EquipLook);
    // a 20-entry slot->ItemId list. Empty hides the whole set (real behaviour for data
    // without one). A population-blind default would put armour on a client that never
    // asked for it, which is exactly equipment it doesn't have.
    public PetFollowerActor? PetActor { get; set; }
    public DBLibraryInfo? Library { get; set; }
    public DBStorageHoleInfo? CardPlans { get; set; } // packed plans
    public ShopService.ShopState Shop { get; set; } = null!;
    public DBMountsInfo? Mounts { get; set; }
    public MountService.SavedState MountState { get; set; } = new();
    public DBCareerSpecial? CareerSpecial { get; set; }
    public DBTitleInfo? TitleInfo { get; set; }
    public DBParagonLevel? Paragon { get; set; }
    public DBOdinStatue? OdinStatue { get; set; }
    public long ValhallaLatest { get; set; }
    public DBAreaConcurInfo? AreaConcur { get; set; }
    public byte[] AreaConcurPersisted { get; set; } = [];
    public bool AreaConcurChanged { get; set; }
    public DBGrowthClassInfo? GrowthClass { get; set; }
    public DBFirstHeartTaskActivityData? FirstHeart { get; set; }
    public int[] CareerPendants { get; set; } = [];
    public int CareerMountPendant { get; set; }
    public DBWardRobeInfo? Wardrobe { get; set; }
    public DBTotemInfo? Totems { get; set; }
    public string TotemRefineEpoch { get; set; } = "";
    public DBGenre? Genre { get; set; } // genre.proto:73 selected skills
    public DBSkillData? SkillPlans { get; set; } // plans, selection, selected skills
    internal int WheelAttack { get; set; }
    internal string FollowUpsShown { get; set; } = "";
    // Client refreshes its totem token after this switch deadline.
    public DateTime TotemSwitchUtc { get; set; }
    public DBAuction? Auction { get; set; }
    public DBUserTradeInfo? Trade { get; set; }
    public DBStallsInfo? Stalls { get; set; }
    public long ViewedStall { get; set; }
    public long ViewedSystemStall { get; set; }
    public DBRoleGuildInfo? Guild { get; set; }
    public DBClimTower? Tower { get; set; }
    public TowerService.Attempt? TowerAttempt { get; set; }
    public DungeonService.State? Dungeons { get; set; }
    public long DungeonSyncMinute { get; set; }
    public DungeonService.Attempt? DungeonAttempt { get; set; }
    public GuildChallengeService.PersonalState? GuildChallenge { get; set; }
    public bool DungeonSoloMatch { get; set; }
    // GM_OPEN_ALL grants every client-gated function for this session only.
    public bool GmAllFunctionsOpen { get; set; }
    public TerritoryWarsService.RoleState? TerritoryWars { get; set; }
    public TerritoryWarsService.Battle? TerritoryBattle { get; set; }
    public TerritoryWarsService.SiegeRun? SiegeBattle { get; set; }
    public TerritoryEscortService.RoleState? TerritoryEscort { get; set; }
    public bool TerritoryMinimapOpen { get; set; }
    public EmblemService.EmblemState? Emblems { get; set; } = new();
    public long EmblemPower { get; set; } // emblem PowerContribution
    public DateTime EmblemPlanSwitchUtc { get; set; } // switched equipment id
    public PowerService.Snapshot? Power { get; set; }
    // Identical power notices already wait in the Scene ordered publisher.
    internal long PowerPublishedMs { get; set; }
    // Prevents level-ups during power recalculation.
    internal Action<uint, IMessage>? PlanPowers { get; set; }
    public DBSeasonTalent? SeasonTalent { get; set; } // talent skills and plans
    public DBSeasonPage? SeasonPage { get; set; } // latest personal season page
    public DBSeasonRefine? SeasonRefine { get; set; }
    public SeasonState? SeasonState { get; set; }
    public DBLifeJobInfo? LifeJob { get; set; } // contracts, queue, result
    public DBRestrictInfo? Restrictions { get; set; }
    public LifeJobService.RuntimeState LifeRuntime { get; set; } = new();
    // Applies only while the character intent provides talent plans.
    public bool TalentEffectsEnabled { get; set; }
    // Request-local indexes for talents; role order is unaffected.
    internal IReadOnlyList<(long SourceSkill, long TargetSkill, SkillParameterRules.Modifier Modifier)>
        TalentSkillModifiers { get; set; } = [];
    internal IReadOnlyList<SkillParameterRules.Modifier> TalentChargeModifiers { get; set; } = [];
    internal IReadOnlyList<(long[] SourceSkills, SkillParameterRules.Modifier Modifier)>
        PassiveSkillModifiers { get; set; } = [];
    internal IReadOnlyList<(long SkillId, string[] Buffs)> TalentProcBuffs { get; set; } = [];
    internal IReadOnlyList<SeasonTalentService.BuffAttribute> TalentBuffAttributes { get; set; } = [];
    // Inventory plans and AutoConsume both mediate EquipWeapon commands.
    public DateTime TalentPlanSwitchUtc { get; set; }
    public EquipLevels EquipLevels { get; set; } = new();
    public DBEquipInfo EquipmentPlans { get; set; } = new();
    public AutoDecomposeSetting AutoDecompose { get; set; } = new();
    // Report ready after map, role common data, modules, and schedules.
    public RoleBagState BagState { get; set; } = new(null);
    public StatPlanState StatPlans { get; set; } = new(null);
    public bool AutoBattle { get; set; }
    // Offline/AFK is a main-role choice, not room state.
    public WildAfkService.State? WildAfk { get; set; }
    /// <summary>
    /// Defaults to an empty array, but the property is nullable, so readers must handle both.
    /// </summary>
    public (long Id, long Data, long Base)[]? EntityProperties { get; set; } = [];
    public HashSet<int> SentPropertyIds { get; } = [];
    public long[]? EquipLook { get; set; } = [];
    public List<InvItem> Items { get; set; } = [];
    public Dictionary<uint, IMessage> Synced { get; } = [];
    // Hash equal fields here, not owner projections.
    internal Dictionary<uint, byte[]> SyncedPacked { get; } = [];
    // Station's own set, not persistence's item.IsNew.
    // Held role-wide; a map change is not the client's next berth.
    public HashSet<long> NewItems { get; } = [];
    // Role-complete pane revision. Cannot compare consecutive subsets.
    public Dictionary<uint, long> SyncVersions { get; } = [];
    /// <summary>
    /// Single-entry lock for session state, separate from the task, achievement, activity, scene
    /// and skill gates.
    /// </summary>
    public SemaphoreSlim StateLock { get; } = new(1, 1);
    public int AccountEntitySerial { get; set; }
    public HashSet<GameSession> Visible { get; } = [];
    public HashSet<GameSession> Observers { get; } = [];
    /// <summary>
    /// Defaults to 149 visible sessions.
    /// </summary>
    public int ViewLimit { get; set; } = 149;
    public HashSet<WorldUnit> VisibleUnits { get; } = [];
    // BFX policy: semantic RPCs recompute; status is the only packed refresh.
    public Task SendRpcAsync(string method, params object[] args)
    {
        if (!CanPresent()) return Task.CompletedTask;
        var params_blob = new System.Buffers.ArrayBufferWriter<byte>();
        var mp = new MessagePackWriter(params_blob);
        // Each argument is serialized by its runtime type, and a null argument as object. The
        // values are written back to back, not wrapped in a MessagePack array.
        foreach (var a in args) MessagePackSerializer.Serialize(a?.GetType() ?? typeof(object), ref mp, a);
        mp.Flush();
        // The argument summary is built lazily, only if the traffic logger calls the delegate.
        tgv?.Rpc(Account, "s2c-rpc", method,
            () => string.Join(", ",
                args.Select(a => a?.ToString() ?? "nil")));
        // RPCs travel on channel 2 with the method name set. Game messages use the same channel
        // but leave MethodName empty.
        return Channel.SendAsync(2, new EntityMessage
        {
            MethodName = Google.Protobuf.ByteString.CopyFromUtf8(method),
            Parameters = Google.Protobuf.ByteString.CopyFrom(params_blob.WrittenSpan)
        });
    }
    public HashSet<string> ChatGroups { get; } = [];
    /// <summary>
    /// Null Owners or a null current owner count as allowed: "!= false" fails only when a check
    /// actually returns false.
    /// </summary>
    private bool CanPresent() => Owners?.AllowsPresentation(this) != false
        && Owners?.Current?.CanPresent(this) != false;
    public Task SendGameAsync(uint msgId, IMessage body)
    {
        if (!CanPresent()) return Task.CompletedTask;
        var bodyBytes = body.ToByteArray();
        tgv?.ServerToClient(Account, msgId, body.Descriptor, bodyBytes);
        return SendGameBytesAsync(msgId, bodyBytes);
    }
    // Fan-out serializes once and delays RoleOwner presentation.
    public Task SendPreparedAsync(PreparedMessage prepared)
    {
        if (!CanPresent()) return Task.CompletedTask;
        var notices = Owners?.Current?.Notices;
        // The queued closure calls this method again, so a replayed message is checked and
        // possibly deferred once more.
        if (notices is not null) { DeferPrepared(notices, prepared); return Task.CompletedTask; }
        tgv?.ServerToClient(Account, prepared.MsgId, prepared.Type,
            prepared.Body);
        MessageCoverage.Outbound(prepared.MsgId);
        // The scope is disposed when the frame send is started, not when it finishes.
        using var reply = Channel.Metrics?.Outgoing(prepared.MsgId,
            prepared.Body.Length);
        return Channel.SendFrameAsync(prepared.Frame);
    }

    private void DeferPrepared(LansaNix.Server.Game.Ownership.OwnerNotices notices,
        PreparedMessage prepared)
    {
        notices.Add(this, () => SendPreparedAsync(prepared));
    }
    /// <summary>
    /// Only the body length is logged, because no descriptor is available for raw bytes.
    /// </summary>
    public Task SendGameRawAsync(uint msgId, byte[] body)
    {
        if (!CanPresent()) return Task.CompletedTask;
        tgv?.ServerToClientRaw(Account, msgId, body.Length);
        return SendGameBytesAsync(msgId, body);
    }
    /// <summary>
    /// CanPresent is checked again here because deferred sends come back through this method later,
    /// when presentation may have been withdrawn.
    /// </summary>
    private Task SendGameBytesAsync(uint msgId, byte[] bytes)
    {
        if (!CanPresent()) return Task.CompletedTask;
        // While the current owner holds a notice queue, the send is stored as a closure and
        // nothing reaches the channel. When it is replayed it runs this method again, so it
        // re-checks CanPresent and any queue present at that time.
        var notices = Owners?.Current?.Notices;
        if (notices is not null)
        {
            notices.Add(this, () => SendGameBytesAsync(msgId, bytes));
            return Task.CompletedTask;
        }
        MessageCoverage.Outbound(msgId);
        // The metrics scope ends when this method returns the send task, not when the send
        // completes.
        using var reply = Channel.Metrics?.Outgoing(msgId, bytes.Length);
        // The frame is a 4-byte message id followed by the body. A 10-byte body gives a 14-byte
        // frame with the body starting at offset 4.
        var frame = new byte[4 + bytes.Length];
        // BitConverter writes the id in the host's byte order.
        BitConverter.TryWriteBytes(frame, msgId);
        bytes.CopyTo(frame, 4);
        return Channel.SendAsync(2, new EntityMessage
        {
            Parameters = Google.Protobuf.ByteString.CopyFrom(frame)
        });
    }
    /// <summary>
    /// Channel entity creation goes on channel 4. It skips the CanPresent check and the owner
    /// notice queue, so it is sent even while presentation is held back.
    /// </summary>
    public Task CreateChannelEntityAsync(string type, string entityId, long channelId,
                                          byte[]? reconnectInfo = null)
    {
        var info = new ChannelEntityInfo
        {
            Type = Google.Protobuf.ByteString.CopyFromUtf8(type),
            EntityId = Google.Protobuf.ByteString.CopyFromUtf8(entityId),
            ChannelId = channelId,
            ChannelMode = 0
        };
        // ReconnectInfo is set only when bytes are given. A null argument leaves the field unset,
        // while an empty array sets it to empty.
        if (reconnectInfo is not null) info.ReconnectInfo = Google.Protobuf.ByteString.CopyFrom(reconnectInfo);
        return Channel.SendAsync(4, info);
    }
}
