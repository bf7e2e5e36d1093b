/*
 * Handles admission into the newer activity screens: a request waits for the session's activity
 * gate and a set of owner reservations, then checks that nothing changed while it waited.
 * EnterLocalWithGateAsync and EnterSocialWithGateAsync build the reservation keys, enter them
 * through the owner registry, and loop until the keys built before the wait still match those
 * built after it, pinning the sender's owner only then. PinSocialRecipientAsync adds a recipient
 * inside an already entered reservation, and AttachedSocialSession maps an attached owner back to
 * its live session. Fixed tables hold fallback placements and challenge definitions, with helpers
 * that turn challenge progress into task messages and text lines.
 */
using System.Globalization;
using System.Text.Json;
using Google.Protobuf;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

/// <summary>The newer activity screens: the battle pass, the note pillar,
/// the daily/weekly challenges and the treasure box.</summary>
public sealed partial class NewActivityService
{
    /// <summary>Waits for an activity admission and makes sure the role it was gated for is still the role attached.</summary>
    private async Task<LansaNix.Server.Game.Ownership.LegacyOwnerScope> EnterLocalWithGateAsync(
        GameSession session,
        string origin,
        CommonActivityReq? request = null,
        long? loadedEveCycle = null,
        bool? loadedEveEnded = null)
    {
        // A missing registry is an InvalidOperationException, while a missing role or owner is a
        // cancellation; role, owner and attachment are captured now so they can be compared by
        // reference after the wait.
        var owners = _loop.Owners ?? throw new InvalidOperationException("Activity owner registry is unavailable.");
        var role = session.Role ?? throw new OperationCanceledException("Activity role disappeared before admission.");
        var owner = session.Owner ?? throw new OperationCanceledException("Activity owner disappeared before admission.");
        var attachment = session.Attachment;
        // Repeats until the key set built before the wait still matches the one rebuilt after
        // admission.
        while (true)
        {
            // Every admission reserves the role as a whole and its lifecycle.
            var keys = new List<LansaNix.Server.Game.Ownership.ReservationKey>
            {
                LansaNix.Server.Game.Ownership.ReservationKey.Role(role.Id, "WholeRole"),
                LansaNix.Server.Game.Ownership.ReservationKey.Lifecycle(role.Id)
            };
            // The eve key depends on the request and the loaded cycle and ended values, and may be
            // absent.
            if (EveKeyFor(session, request, loadedEveCycle, loadedEveEnded) is { } eveKey) keys.Add(eveKey);
            // Activity 118 also reserves the defence owners.
            if (request?.ActivityId == 118)
                keys.AddRange(_defense.OwnerKeys(session, request));
            // The wait can be long, and the session may detach or change its keys meanwhile.
            var scope = await owners.EnterWithGateAsync(
                origin,
                session.ActivityGate,
                keys.ToArray());
            try
            {
                // Throwing here lands in the catch below, which releases the gate and disposes the
                // scope, so a caller never receives a scope for a session whose attachment was
                // swapped or cancelled.
                if (!ReferenceEquals(session.Role, role) ||
                    !ReferenceEquals(session.Owner, owner) ||
                    !ReferenceEquals(session.Attachment, attachment) ||
                    attachment?.Cancelled == true)
                    throw new OperationCanceledException("Activity attachment changed before admission.");
                var recomputed = new List<LansaNix.Server.Game.Ownership.ReservationKey>
                {
                    LansaNix.Server.Game.Ownership.ReservationKey.Role(role.Id, "WholeRole"),
                    LansaNix.Server.Game.Ownership.ReservationKey.Lifecycle(role.Id)
                };
                if (EveKeyFor(session, request, loadedEveCycle, loadedEveEnded) is { } recomputedEveKey)
                    recomputed.Add(recomputedEveKey);
                if (request?.ActivityId == 118)
                    recomputed.AddRange(_defense.OwnerKeys(session, request));
                // SequenceEqual compares in order, so both lists must be built in the same order
                // for equal key sets to match.
                if (!recomputed.SequenceEqual(keys))
                {
                    // The keys changed while waiting; never pin under a different context.
                    session.ActivityGate.Release();
                    scope.Dispose();
                    continue;
                }
                // The owner is pinned only after both checks have passed.
                scope.Context.Pin(owner);
                return scope;
            }
            catch
            {
                session.ActivityGate.Release();
                scope.Dispose();
                throw;
            }
        }
    }

    /// <summary>Enters the sender's reservation, and a distinct recipient's, under the sender's activity gate.</summary>
    private async Task<LansaNix.Server.Game.Ownership.LegacyOwnerScope> EnterSocialWithGateAsync(
        GameSession sender,
        long recipient,
        string origin,
        long ask = 0)
    {
        var owners = _loop.Owners ?? throw new InvalidOperationException("Activity owner registry is unavailable.");
        var role = sender.Role ?? throw new OperationCanceledException("Activity sender has no role.");
        var owner = sender.Owner ?? throw new OperationCanceledException("Activity sender has no owner.");
        var attachment = sender.Attachment;
        while (true)
        {
            var keys = new List<LansaNix.Server.Game.Ownership.ReservationKey>
            {
                LansaNix.Server.Game.Ownership.ReservationKey.Role(role.Id, "WholeRole"),
                LansaNix.Server.Game.Ownership.ReservationKey.Lifecycle(role.Id)
            };
            // Recipient keys are added only for a positive id other than the sender's; a gift to
            // oneself reserves the sender's keys once.
            if (recipient > 0 && recipient != role.Id)
            {
                keys.Add(LansaNix.Server.Game.Ownership.ReservationKey.Role(recipient, "WholeRole"));
                keys.Add(LansaNix.Server.Game.Ownership.ReservationKey.Lifecycle(recipient));
            }
            // The ask id is formatted with the invariant culture, so 1234 always becomes "1234" in
            // the entity key.
            if (ask > 0)
                keys.Add(LansaNix.Server.Game.Ownership.ReservationKey.Entity(
                    "activity_fragment_ask", ask.ToString(CultureInfo.InvariantCulture), "state"));
            // No request is passed, so the activity 118 defence keys never join a social
            // admission.
            var eveKey = EveKeyFor(sender, null, null, null);
            if (eveKey.HasValue) keys.Add(eveKey.Value);
            var scope = await owners.EnterWithGateAsync(
                origin,
                sender.ActivityGate,
                [.. keys.Distinct()]);
            try
            {
                if (!ReferenceEquals(sender.Role, role) ||
                    !ReferenceEquals(sender.Owner, owner) ||
                    !ReferenceEquals(sender.Attachment, attachment) ||
                    attachment?.Cancelled == true)
                    throw new OperationCanceledException("Activity sender attachment changed before admission.");
                // Only the eve key can change during the wait; recipient and ask keys come from
                // the parameters. Two absent keys compare equal.
                if (EveKeyFor(sender, null, null, null) != eveKey)
                {
                    sender.ActivityGate.Release();
                    scope.Dispose();
                    continue;
                }
                scope.Context.Pin(owner);
                return scope;
            }
            catch
            {
                sender.ActivityGate.Release();
                scope.Dispose();
                throw;
            }
        }
    }

    /// <summary>
    /// Returns null when the owner is not Attached, or when no session holds this same owner and
    /// attachment with a matching role id; the search is a linear scan over all sessions.
    /// </summary>
    private GameSession? AttachedSocialSession(LansaNix.Server.Game.Ownership.RoleOwner owner)
    {
        var attachment = owner.State == LansaNix.Server.Game.Ownership.RoleOwnerState.Attached
            ? owner.Attachment
            : null;
        return attachment is null
            ? null
            : _sessions.All().FirstOrDefault(session => ReferenceEquals(session.Owner, owner) &&
                ReferenceEquals(session.Attachment, attachment) &&
                session.Role?.Id == owner.RoleId);
    }

    private async Task<LansaNix.Server.Game.Ownership.RoleOwner?> PinSocialRecipientAsync(long roleId)
    {
        var owners = _loop.Owners ?? throw new InvalidOperationException("Activity owner registry is unavailable.");
        // Must run while a reservation is entered, since the current owner context is where the
        // recipient gets pinned.
        var context = owners.Current ?? throw new InvalidOperationException("Activity gift needs an owner reservation.");
        var role = await _roles.GetAsync(roleId);
        // An unknown role, or one whose revision vector marks it deleted, yields null rather than
        // an error.
        if (role is null) return null;
        var revisions = await _roles.ReadRevisionVectorAsync(roleId);
        if (revisions.Deleted) return null;
        // The owner is registered from the revision vector if the registry does not hold it yet.
        var owner = owners.GetOrRegister(revisions);
        // Pin only a recipient this context can take and that is not still loading.
        if (!context.CanPin(owner) ||
            owner.State == LansaNix.Server.Game.Ownership.RoleOwnerState.Loading) return null;
        context.Pin(owner);
        return owner;
    }

    /// <summary>
    /// Five fragment item ids.
    /// </summary>
    private static readonly int[] FragmentItems =
        [1111001, 1111002, 1111003, 1111004, 1111005];

    // Battle pass ids.
    private static readonly long[] PassIds = [200, 201, 9201];

    // Fallback (point, npc, x, z) placements.
    private static readonly (int Point, int Npc, float X, float Z)[] MorrocFallback =
    [
        (900001, MorrocConch, 180.5f, 354.5f), (900002, MorrocConch, 60.5f, 63.5f), (900003, MorrocConch, 276.5f, 84.5f),
        (900004, MorrocConch, 63.5f, 231.5f), (900005, MorrocConch, 270.5f, 231.5f), (900006, MorrocConch, 57.5f, 351.5f),
        (900007, MorrocConch, 162.5f, 255.5f), (900008, MorrocConch, 183.5f, 57.5f), (900009, MorrocConch, 261.5f, 318.5f),
        (900010, MorrocConch, 75.5f, 147.5f), (900011, MorrocConch, 246.5f, 156.5f), (900012, MorrocConch, 123.5f, 96.5f),
        (900013, MorrocPillar, 165.5f, 153.5f)
    ];

    /// <summary>The daily challenges and the actions that count towards them.</summary>
    internal static readonly PassChallenge[] DailyChallenges =
    [
        new("d.kills", "Defeat 100 monsters", PassGoal.Kills, 100),
        new("d.party", "Defeat 50 monsters in a party", PassGoal.PartyKills, 50),
        new("d.activity", "Reach 60 daily activity", PassGoal.Liveness, 60),
        new("d.dungeon", "Clear a dungeon", PassGoal.Dungeons, 1),
        new("d.quests", "Complete 3 quests", PassGoal.Quests, 3)
    ];

    /// <summary>
    /// Same shape as the daily list, with larger targets and two extra goals, Mvps and LoginDays.
    /// </summary>
    internal static readonly PassChallenge[] WeeklyChallenges =
    [
        new("w.kills", "Defeat 1000 monsters", PassGoal.Kills, 1000),
        new("w.party", "Defeat 300 monsters in a party", PassGoal.PartyKills, 300),
        new("w.activity", "Earn 300 daily activity", PassGoal.Liveness, 300),
        new("w.dungeons", "Clear 5 dungeons", PassGoal.Dungeons, 5),
        new("w.mvps", "Take part in 3 MVP fights", PassGoal.Mvps, 3),
        new("w.quests", "Complete 20 quests", PassGoal.Quests, 20),
        new("w.days", "Play on 5 days", PassGoal.LoginDays, 5)
    ];

    /// <summary>
    /// Succeeds only when the field is a three-element array whose first element is 4 and whose
    /// second names an entry in stages; otherwise seconds stays 0 and false is returned.
    /// </summary>
    internal static bool TryStageSeconds(JsonElement phase, string field, Google.Protobuf.Collections.MapField<long, SeasonStageTimeInfo> stages, out long seconds)
    {
        seconds = 0;
        if (!phase.TryGetProperty(field, out var at) || at.ValueKind != JsonValueKind.Array || at.GetArrayLength() != 3
            || GameData.Number(at[0]) != 4)
            return false;
        // A missing or non-numeric element counts as 0.
        var entry = (long)(GameData.Number(at[1]) ?? 0);
        if (!stages.TryGetValue(entry, out var stage)) return false;
        // The third element is an offset from the stage start, so [4, 2, 3600] with stage 2
        // starting at 1000 gives 4600.
        seconds = stage.StartTime + (long)(GameData.Number(at[2]) ?? 0);
        return true;
    }

    /// <summary>
    /// A challenge in the done list is Delivery and all others Running; progress is capped at the
    /// target, so 130 kills against 100 reports 100, and a missing entry reports 0.
    /// </summary>
    internal static TaskInfo ChallengeTask(PassChallenge c, Dictionary<string, long> progress, List<string> done) =>
        new()
        {
            TaskId = TaskIdOf(c),
            Status = done.Contains(c.Id) ? TaskState.Delivery : TaskState.Running,
            CompleteNum = { Math.Min(c.Target, progress.GetValueOrDefault(c.Id)) }
        };

    /// <summary>
    /// Unlike ChallengeTask, progress is shown uncapped here, so 130 against 100 reads "130/100"
    /// until the challenge is marked done.
    /// </summary>
    internal static string ChallengeLine(PassChallenge c, Dictionary<string, long> progress, List<string> done) =>
        done.Contains(c.Id)
            ? $"{c.Text} (done)"
            : $"{c.Text} {progress.GetValueOrDefault(c.Id)}/{c.Target}";

    /// <summary>A note pillar attempt this role has started.</summary>
    internal sealed record PillarAttempt(long Uid, long Cycle, DateTimeOffset End);
    /// <summary>
    /// Ties a map region to an explore phase and a function id.
    /// </summary>
    private sealed record ConchTrigger(MapRegion Area, ExplorePhaseConfig Phase, long Function);

    /// <summary>
    /// Holds a map's spawn points and conch triggers, each keyed by a long id.
    /// </summary>
    private sealed class ConchMap
    {
        public Dictionary<long, SpawnPoint> Points { get; } = [];
        public Dictionary<long, ConchTrigger> Triggers { get; } = [];
    }

    /// <summary>
    /// Id is the key used in the progress dictionary and the done list.
    /// </summary>
    internal sealed record PassChallenge(string Id, string Text, PassGoal Goal, long Target);
}
