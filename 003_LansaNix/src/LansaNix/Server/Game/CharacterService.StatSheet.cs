/*
 * Builds a role's full property sheet and sends item, equipment and stat snapshots to the client.
 * It also turns owned exchanges and awards into economy mutation records. Stats gathers raw
 * attributes, applies grouped conversions, speed defaults, equipment and emblem conversions, then
 * overlays current HP/SP and dynamic values. It can reuse a per-session memo only within a work
 * serial marked by ReuseStatsInThisWork. Economic notices diff and record each snapshot at capture
 * time, while the caller still holds reservations, and return a deferred send. Other services
 * register the delegate lists and hooks, which run when items, items used or state change.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Microsoft.Extensions.Logging;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Economy;
using LansaNix.Server.Maps;
using LansaNix.Server.Game.Ownership;

namespace LansaNix.Server.Game;

/// <summary>角色状态：组装基本信息/属性，联动背包与换装。</summary>
public sealed partial class CharacterService
{
    /// <summary>Character-owned stat preference operation committed atomically with its accepted plan.</summary>
    private Task CommitStatsAsync(GameSession session, string operation, RoleProgress? progress, BaseAttrInfo plans) =>
        CommitCharacterAsync(session, operation, null, progress, new Dictionary<string, byte[]>
        {
            ["stat_plans"] = plans.ToByteArray(),
        }, () =>
        {
            // The in-memory plan is assigned only inside the callback handed to
            // CommitCharacterAsync, together with the serialized stat_plans bytes, so both go
            // through the same commit call.
            session.StatPlans.Info = plans;
        });

    public Func<int, Dictionary<int, long>>? EmblemAttrFactory { get; set; }
    public Func<int, Dictionary<int, long>>? TotemAttrFactory { get; set; }
    public List<Func<GameSession, ItemUseReq, Accounts.InvItem, JsonElement, int, Task<int?>>> SpecialItemUse { get; } = [];

    public CharacterService(RoleStore roles, ItemStore itemStore, GameData data, World world, SeasonService seasons,
        ILogger<CharacterService> log)
    {
        _roles = roles; _itemStore = itemStore; _data = data; _world = world; _seasons = seasons; _logger = log;
    }

    /// <summary>Persists progression changes produced by a live action.</summary>
    internal void Save(GameSession session) => _roles.SaveProgress(session.Role.Id, session.Progress);

    public List<Action<GameSession, int, int>> ItemGained { get; } = [];
    public List<Action<GameSession, IReadOnlyList<(int Item, int Number)>>> ItemsAwarded { get; } = [];
    internal Func<GameSession, IReadOnlyList<int>, int, FirstCardSightPlan>? StageFirstCardSight { get; set; }
    /// <summary>(gameSession, itemEntry, number) — after an item is used.</summary>
    public List<Action<GameSession, int, int>> ItemUsed { get; } = [];
    internal Func<GameSession, Accounts.InvItem, JsonElement, int, Task<int?>>? LifeItemUse { get; set; }
    public List<Action<GameSession>> StateChanged { get; } = [];

    /// <summary>
    /// Order matters here: observers deferred by an exchange scope run first, then the item sync,
    /// then the optional stat resend, and finally every StateChanged handler.
    /// </summary>
    internal async Task ItemsChangedAsync(GameSession session, bool stats = true)
    {
        // Deferred StateChanged observers are flushed only when an active, committed life-item
        // exchange scope belongs to this exact session object.
        if (LifeItemExchange.Value is { Active: true, Committed: true } scope
            && scope.PendingStateChanged is { } pending
            && ReferenceEquals(scope.Session, session))
        {
            // The pending list is cleared before the observers run, so a re-entrant call cannot
            // invoke the same observers a second time.
            scope.PendingStateChanged = null;
            foreach (var observer in pending) observer(session);
        }
        await SyncItemsAsync(session);
        if (stats) await SendStatsAsync(session);
        foreach (var h in StateChanged) h.Invoke(session);
    }

    internal Romsg.ItemBaseInfo ItemInfoOf(Accounts.InvItem item) => ItemInfo(item);
    internal Task EquipmentChangedAsync(GameSession session) =>
        SyncAsync(session, EquipSync, BuildEquip(session));

    /// <summary>Allocates one unused sort from the active reservation ledger.</summary>
    internal static long NextBagSort(GameSession session, int pack) => NextSort(session, pack);

    internal static Task<IDisposable> Lock(GameSession session) => LockAsync(session);
    internal static Task<IDisposable> Lock(GameSession session, IReadOnlyList<ReservationKey> additionalKeys) => LockAsync(session, additionalKeys);
    /// <summary>
    /// This overload checks that the owner context belongs to the session's role before taking the
    /// same lock as the plain overload. A mismatch fails before any lock is acquired.
    /// </summary>
    internal static Task<IDisposable> Lock(GameSession session, OwnerContext context)
    {
        context.AssertRole(session.Role.Id);
        return LockAsync(session);
    }

    /// <summary>
    /// Fails with InvalidOperationException when the session has no current owner capability. It
    /// also asserts that the capability matches the session's role before returning it.
    /// </summary>
    private static OwnerContext RequireOwnedRole(GameSession session)
    {
        var current = session.Owners?.Current
            ?? throw new InvalidOperationException("Character Core requires an active owner capability.");
        current.AssertRole(session.Role.Id);
        return current;
    }

    /// <summary>Enumerates current talent grants without owning talent state.</summary>
    internal Func<GameSession, IEnumerable<(long Property, double Value)>>? TalentAttributes { get; set; }

    /// <summary>Local role progress handlers.</summary>
    public List<Func<GameSession, Task>> ProgressHandlers { get; } = [];
    /// <summary>Reads the running monster-kill event's already-notified participants.</summary>
    internal Func<GameSession, MonsterUnit, ReservationKey[]>? GetKillTaskParticipantKeys { get; set; }
    /// <summary>Records a monster's settled cards on each matching active obligation.</summary>
    internal Action<GameSession, MonsterUnit, RewardSettlement>? StageKillTaskObligations { get; set; }

    internal EconomyMutation EconomyForOwnedExchange(
        GameSession session,
        string kind,
        string sourceKey,
        IReadOnlyList<(int Asset, long Amount)> costs,
        IReadOnlyList<(int Asset, int Amount)> goods,
        object outcome)
    {
        // Only command kinds accepted by IsOwnedExchangeCommand get through; any other kind throws
        // ArgumentException before anything is serialized.
        if (!EconomyMutation.IsOwnedExchangeCommand(kind))
            throw new ArgumentException("Expected a C/D 13e owned exchange.", nameof(kind));
        var outcomeJson = JsonSerializer.SerializeToUtf8Bytes(outcome);
        // The digest always covers the full serialized outcome, even when only a compacted summary
        // is stored.
        var outcomeDigest = Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(outcomeJson));
        // Outcomes over 15360 bytes are stored as a summary holding the digest and original byte
        // length instead of the JSON itself.
        var storedOutcome = outcomeJson.Length <= 15360
            ? outcomeJson
            : JsonSerializer.SerializeToUtf8Bytes(new { compacted = 1, sha256 = outcomeDigest, bytes = outcomeJson.Length });
        // Costs and goods drop non-positive amounts and merge duplicate assets. For example, costs
        // (5,10),(5,3),(7,0) become a single quantity of 13 for AssetOf(5).
        return new EconomyMutation(Guid.NewGuid().ToString("N"), session.Account, session.Role.Id,
            kind, outcomeDigest, sourceKey, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            costs.Where(cost => cost.Amount > 0).GroupBy(cost => cost.Asset)
                .Select(group => new EconomyQuantity(AssetOf(group.Key), group.Sum(cost => cost.Amount))).ToArray(),
            goods.Where(good => good.Amount > 0).GroupBy(good => good.Asset)
                .Select(group => new EconomyQuantity(AssetOf(group.Key), group.Sum(good => good.Amount))).ToArray(), storedOutcome);
    }

    /// <summary>Credits and cards use one value/context-keyed owned plan.</summary>
    private EconomyMutation EconomyForOwnedAward(GameSession session, OwnedAwardSource source,
        AwardPlan plan, RoleProgress before, RoleProgress after,
        IReadOnlyList<(int Asset, long Amount)> costs, long baseExp, long jobExp,
        ItemAutoDecomposeTipsNtf conversion)
    {
        // The source's command kind must be one of the listed award kinds; anything else throws
        // ArgumentException.
        if (source.CommandKind is not ("cd13e/quest-award" or "cd13e/guild-award" or "cd13e/daily-stage"
            or "cd13e/achievement-award" or "cd13e/monsterhunt-award" or "cd13e/growthclass-award"
            or "cd13e/advguild-award" or "cd13e/library-award" or "cd13e/firstheart-award"
            or "cd13e/journey-victory" or "cd13e/grant" or "cd13e/gm-grant"))
            throw new ArgumentException("Unsupported owned award source.", nameof(source));
        // Grants pass through the local Quantities helper, which merges duplicate entries but
        // keeps zero or negative totals.
        var grants = Quantities(plan.Grants.Select(grant => (grant.Entry, (long)grant.Count)));
        var immatureCards = Quantities(conversion.DecomposeItemInfo.Select(pair =>
            (Asset: (int)pair.Key, Amount: (long)pair.Value)));
        var matureCards = Quantities(conversion.DecomposeGainItemInfo.Values.SelectMany(items => items.ItemInfo)
            .Select(pair => (Asset: (int)pair.Key, Amount: (long)pair.Value)));
        // Immature card amounts are floored at zero before merging. After grants, immature and
        // mature cards are summed per asset, only positive totals become gains.
        var gains = grants.Concat(immatureCards.Select(card => new EconomyQuantity(card.Asset, Math.Max(0, card.Quantity))))
            .Concat(matureCards)
            .GroupBy(reward => reward.Asset)
            .Select(group => new EconomyQuantity(group.Key, group.Sum(reward => reward.Quantity)))
            .Where(reward => reward.Quantity > 0).ToArray();
        // Lists the experience threshold of each base level crossed. Going from level 10 to 12
        // yields BaseExpNeed(10) and BaseExpNeed(11). Enumerable.Range throws if the level went
        // down.
        var baseNeeds = Enumerable.Range(before.Level, after.Level - before.Level)
            .Select(level => BaseExpNeed(level)).ToArray();
        // Job thresholds use the career after the award, which matters if the career changed
        // between before and after.
        var jobNeeds = Enumerable.Range(before.JobLevel, after.JobLevel - before.JobLevel)
            .Select(level => JobExpNeed(after.Career, level)).ToArray();
        // The two residuals are before plus gained experience, minus crossed thresholds, minus
        // after. With 50 + 300 − (100 + 150) − 100 the residual is 0. Overflow in this arithmetic
        // throws OverflowException.
        var evidence = checked(new EconomyRewardEvidence(before.Level, before.Exp, after.Level, after.Exp,
            before.JobLevel, before.JobExp, after.JobLevel, after.JobExp, baseExp, jobExp,
            baseNeeds, jobNeeds,
            before.Exp + baseExp - baseNeeds.Sum() - after.Exp,
            before.JobExp + jobExp - jobNeeds.Sum() - after.JobExp,
            grants, immatureCards, matureCards));
        var outcome = JsonSerializer.SerializeToUtf8Bytes(source.Outcome);
        // Unlike the exchange variant, the compacted summary here carries only the digest, and the
        // digest recorded below hashes the stored bytes rather than the original JSON.
        if (outcome.Length > 15360)
        {
            outcome = JsonSerializer.SerializeToUtf8Bytes(new
            {
                compacted = 1,
                sha256 = Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(outcome)),
            });
        }
        return new EconomyMutation(Guid.NewGuid().ToString("N"), session.Account, session.Role.Id,
            source.CommandKind, Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(outcome)), source.SourceKey,
            DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            Quantities(costs),
            gains, outcome, evidence);

        // Groups values by asset and sums them without filtering, so a net-zero or negative total
        // still appears.
        EconomyQuantity[] Quantities(IEnumerable<(int Asset, long Amount)> values) =>
            values.GroupBy(value => value.Asset)
                .Select(group => new EconomyQuantity(AssetOf(group.Key), group.Sum(value => value.Amount))).ToArray();
    }

    /// <summary>Starts an item notice exchange while reservations remain locked.</summary>
    internal Func<Task> CaptureEconomicItemsNotice(GameSession session, bool publishStateChanged = true)
    {
        var items = BuildItems(session);
        // When a whole-list resend is triggered, the snapshot is rebuilt so the captured sync
        // reflects the post-resend item state.
        if (ResendItemsWholeIfNeeded(session, items))
            items = BuildItems(session);
        List<Func<Task>> notices = [CaptureEconomicSync(session, ItemsSync, items)];
        // Equipment plans that pruning changed are saved and sent as an equipment snapshot
        // alongside the item notice.
        if (PruneEquipmentPlans(session))
        {
            _roles.SaveEquipPlans(session.Role.Id, session.EquipmentPlans.ToByteArray());
            notices.Add(CaptureEconomicSync(session, EquipSync, BuildEquip(session)));
        }
        // StateChanged observers run now, at capture time, not when the returned sends execute.
        if (publishStateChanged)
            foreach (var observer in StateChanged) observer(session);
        // The returned function starts all captured sends together and completes when every one
        // has finished.
        return () => Task.WhenAll(notices.Select(notice => notice()));
    }

    /// <summary>Captures an already-credited Backend result as the next item snapshot.</summary>
    internal static Func<Task> CaptureEconomicSync(GameSession session, uint id, Google.Protobuf.IMessage snapshot)
    {
        // The role and attachment are captured now so the deferred send can detect a role switch
        // or reattachment that happened in between.
        var role = session.Role;
        var lease = session.Attachment;
        session.PlanPowers?.Invoke(id, snapshot);
        // A diff against the previous synced snapshot is sent when one exists; otherwise a full
        // snapshot is sent. Each path draws one new version from NextVersion.
        var increment = session.Synced.TryGetValue(id, out var previous)
            ? AutoSync.Changes(previous, snapshot, NextVersion(session, id))
            : AutoSync.Full(snapshot, NextVersion(session, id));
        // The snapshot is recorded immediately, even if the send is later suppressed, so the next
        // diff is computed against this state.
        session.Synced[id] = snapshot;
        // A disconnected attachment still owns the committed Backend outcome;
        // only the socket/stable-handle effects are stale.  Keep its snapshot
        // comparable for restart or future reconciliation, but suppress any send.
        return () => increment != null && ReferenceEquals(session.Role, role)
            && ReferenceEquals(session.Attachment, lease) && lease?.Cancelled != true
            ? session.SendGameAsync(id, increment)
            : Task.CompletedTask;
    }

    /// <summary>Recomputes the cached [113]/[2000]/[2001]/[2002] properties from stats+level+equipment.</summary>
    public void Refresh(GameSession session)
    {
        // Clearing the memo forces BuildStats to recompute, so the cached entity properties, look
        // and speed reflect current state.
        session.StatsMemo = null;
        var s = Stats(session);
        session.EntityProperties = EntityPropertiesOf(s);
        session.EquipLook = EquipInfo(session);
        session.Speed = s[Speed];
    }

    /// <summary>The 0x2b57 AllDetailInfo (working character), incl. Selfproperty.PropertyBin.</summary>
    internal Romsg.RoleDetailInfo DetailInfo(GameSession session)
    {
        var role = session.Role;
        var p = session.Progress;
        var s = Stats(session);
        var d = new Romsg.RoleDetailInfo
        {
            Rolebase = new RolePublicBaseInfo
            {
                Roleid = role.Id, Name = role.Name, Career = p.Career,
                BaseLevel = p.Level, JobLevel = p.JobLevel,
                Gender = role.Sex, Title = TitleOf?.Invoke(session) ?? 0,
            },
            EquipInfo = BuildEquip(session),
            Selfproperty = new AllProperty { EntityID = role.Id },
        };
        // A missing wardrobe keeps the legacy role copy for compatibility.
        d.Rolebase.Appearances.Add(session.Wardrobe?.CurUseAppearances.ToDictionary(a => a.Key, a => a.Value)
            ?? RoleProto.Appearances(role));
        // Data and Vd64 both carry the final value. BaseData falls back to the final value when
        // the sheet has no base entry for that property.
        foreach (var id in PropertyIds(s))
            d.Selfproperty.Propertys.Add(new Property
            {
                PropertyId = id, Data = s[id],
                BaseData = s.Base.GetValueOrDefault(id, s[id]), Vd64 = s[id],
            });
        return d;
    }

    private static long[] EquipInfo(GameSession session)
    {
        // Each grid from 1 to EquipInfoSlots fills index grid−1, so grid 1 lands at index 0. Grids
        // outside that range are ignored, empty slots stay 0, and a later item in the same grid
        // overwrites an earlier one.
        var layer = new long[EquipInfoSlots];
        foreach (var e in Equipped(session))
            if (e.Grid >= 1 && e.Grid <= EquipInfoSlots) layer[e.Grid - 1] = e.Entry;
        return layer;
    }

    internal Func<long>? WorkSerial { get; set; }
    internal Func<long>? TickSerial { get; set; }
    /// <summary>
    /// Stats reads or writes the memo only when the current work serial equals StatsReuseSerial.
    /// Without this call, every Stats call rebuilds the sheet.
    /// </summary>
    internal void ReuseStatsInThisWork(GameSession session)
    {
        if (WorkSerial is not null)
            session.StatsReuseSerial = WorkSerial();
    }

    /// <summary>The role's full property sheet (base → equipment → conversions → current HP/SP and dynamic values).</summary>
    public StatSheet Stats(GameSession session)
    {
        var p = session.Progress;
        // Any work serial other than the one marked for reuse becomes −1, which disables the memo
        // entirely.
        var work = WorkSerial?.Invoke() ?? -1;
        if (work != session.StatsReuseSerial) work = -1;
        // Without a tick source, the work serial acts as the tick, so the age check compares work
        // serials.
        var tick = TickSerial?.Invoke() ?? work;
        StatSheet sheet;
        // The memo is reused only if the tick has not gone backward, is at most
        // StatsMemoMaxTickAge past the memo's tick, and Unchanged finds no difference in tracked
        // state.
        if (work >= 0 && session.StatsMemo is StatsMemoEntry memo && tick >= memo.Tick
            && tick - memo.Tick <= StatsMemoMaxTickAge && Unchanged(memo, session, p))
        {
            sheet = memo.Sheet.Clone();
        }
        else
        {
            sheet = BuildStats(session, p);
            if (work >= 0)
                session.StatsMemo = new StatsMemoEntry(tick, p, p.Career, p.Level, p.Stats[0],
                    p.Stats[1], p.Stats[2], p.Stats[3], p.Stats[4], p.Stats[5], session.Items.Count,
                    session.SpeedBonus, MountService.Rider(session),
                    session.CurrentHp, session.StatusBits, session.Dead, session.Buffs.ToArray(), sheet.Clone());
        }
        // Cache stores a clone; later assignment of current HP/SP below
        // must never mutate this shared base cell.
        var maxHp = sheet[MaxHp];
        var maxSp = sheet[MaxSp];
        // Missing current HP/SP means full. Values are clamped into [0, max]: with max 5000, a
        // current value of 6000 reads as 5000 and −3 reads as 0.
        sheet[Hp] = Math.Clamp(session.CurrentHp ?? maxHp, 0L, maxHp);
        sheet[Sp] = Math.Clamp(session.CurrentSp ?? maxSp, 0L, maxSp);
        // Property 2003 accumulates across sources through decimal and is clamped into [0,
        // long.MaxValue]; 10 plus −25 gives 0. Every other dynamic property is overwritten, so the
        // last source wins.
        foreach (var source in DynamicProperties)
            foreach (var (property, value) in source(session))
                sheet[property] = property == 2003
                    ? (long)Math.Clamp((decimal)sheet[property] + value, 0m, long.MaxValue)
                    : value;
        // Level is written last, so no dynamic source can override it.
        sheet[Lv] = p.Level;
        return sheet;
    }

    private static bool Unchanged(StatsMemoEntry memo, GameSession session, RoleProgress p)
    {
        // Progress is compared by reference and items by count only. A change that keeps the same
        // item count is therefore not detected here.
        if (!ReferenceEquals(memo.Progress, p) || memo.Career != p.Career || memo.Level != p.Level
            || memo.S0 != p.Stats[0] || memo.S1 != p.Stats[1] || memo.S2 != p.Stats[2]
            || memo.S3 != p.Stats[3] || memo.S4 != p.Stats[4] || memo.S5 != p.Stats[5]
            || memo.ItemCount != session.Items.Count || memo.SpeedBonus != session.SpeedBonus
            || memo.Mount != MountService.Rider(session) || memo.CurrentHp != session.CurrentHp
            || memo.StatusBits != session.StatusBits || memo.Dead != session.Dead
            || memo.Buffs.Length != session.Buffs.Count) return false;
        // Buffs are compared by reference and position, so reordering the same buffs still
        // invalidates the memo.
        for (var index = 0; index < memo.Buffs.Length; ++index)
            if (!ReferenceEquals(memo.Buffs[index], session.Buffs[index])) return false;
        return true;
    }

    private StatSheet BuildStats(GameSession session, RoleProgress p)
    {
        var raw = new Dictionary<int, double>();
        // When match attributes are supplied, they plus buff changes replace the role's own
        // attributes entirely.
        var matchAttributes = MatchAttributes?.Invoke(session);
        if (matchAttributes != null)
        {
            foreach (var change in matchAttributes) Add(change.Key, change.Value);
            foreach (var b in session.Buffs)
                foreach (var change in b.Changes) Add(change.AttrType, change.Amount);
        }
        else AddOwnAttributes(session, p, Add);

        void Add(long property, double value) =>
            raw[(int)property] = raw.GetValueOrDefault((int)property) + value;

        foreach (var grouped in GroupedAttributes)
            if (AttributeConversionConfig.Get(_data, grouped) is { } conversion)
                AddGroupedConversion(raw, grouped, conversion);

        // Speed defaults to 700 when no attribute set it, and SpeedBonus is added after the
        // default. BaseAspd defaults to 100.
        if (!raw.ContainsKey(Speed)) raw[Speed] = 700;
        raw[Speed] += session.SpeedBonus;
        if (!raw.ContainsKey(BaseAspd)) raw[BaseAspd] = 100;

        var s = EquipmentStunts.ApplyConversions(session, raw, _data);
        // Emblem resonance conversions apply only to the role's own attributes, never to
        // match-supplied ones.
        if (matchAttributes is null) s = EmblemService.ApplyResonanceConversions(session, raw, s, _data);
        return ApplySpeedOverflow(raw, s);
    }

    internal static void AddGroupedConversion(Dictionary<int, double> raw,
        int grouped, AttributeConversionConfig conversion)
    {
        // Does nothing when the grouped property has no raw value.
        if (!raw.TryGetValue(grouped, out var value)) return;
        // Each rule of exactly two numbers means target and factor. With a grouped value of 20 and
        // rule {T, 0.5}, T gains 10. Rules of any other length are skipped.
        foreach (var rule in conversion.Attribute1)
            if (rule is { Length: 2 }) raw[(int)rule[0]] = raw.GetValueOrDefault((int)rule[0]) + rule[1] * value;
    }
}
