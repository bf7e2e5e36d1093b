/*
 * Runs two activities on the server: a season-wide progress meter whose milestones players claim
 * for coins, and a journey through nodes, weighted random events and attribute changes. Eve
 * progress lives in one global record keyed by activity and cycle start. ReadEveGlobal loads it,
 * SaveEveGlobal queues its write on a transaction, and ReconcileEveGlobalAsync advances it on a
 * time schedule while holding a shared gate. Per-player changes are made on a clone of
 * session.NewActivities and handed to CommitAdventureAsync, so early returns leave the session's
 * own state unchanged. Config rows are read as JSON from the loaded game data, and malformed
 * members are skipped or become zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Google.Protobuf;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Economy;
using Romsg;

namespace LansaNix.Server.Game;

/// <summary>Server-owned new activity lifecycle, progress, and rewards.</summary>
public sealed partial class NewActivityService
{
    /// <summary>
    /// Claims exactly one season milestone. The claim map must hold a single entry set to true,
    /// otherwise 82 is returned. Its key is matched against the first value of each award triple,
    /// and a key of 0 counts as not found. Shared progress must reach that triple's threshold (else
    /// 105), and the key must not already be in ClaimedReward (else 359). Then the flag is set on a
    /// clone and committed together with the triple's coins.
    /// </summary>
    private async Task<int> ClaimEveAsync(GameSession session, long activityId, SeasonEveClaimAwardReq req) { int gate = ActivityError(session, activityId, 19, false); if (gate != 0) return gate; if (req.ClaimId.Count != 1 || !req.ClaimId.Single().Value) return 82; long id = req.ClaimId.Single().Key; (long ActivityId, long Progress, long Coins) award = EveProgressAwards().FirstOrDefault(x => x.ActivityId == id); if (award.ActivityId == 0) return 82; DBSeasonEveInfo global = ReadEveGlobal(session, activityId); if (global.Progress < award.Progress) return 105; DBNewActivityInfo snapshot = session.NewActivities.Clone(); var eve = snapshot.ActivityInfo[activityId].ActivityParam.SeasonEve; if (eve.ClaimedReward.ContainsKey(id)) return 359; eve.ClaimedReward[id] = true; return await CommitAdventureAsync(session, snapshot, [award.Coins], null, null, null, null, false, null, null, null, nameof(ClaimEveAsync)); }

    private SeasonEveGetGlobalInfoResp EveGlobalInfo(GameSession session)
    {
        // The activity id is fixed here rather than passed in, so this answer always describes
        // activity 117's global record.
        const long ActivityId = 117;
        DBSeasonEveInfo global = ReadEveGlobal(session, ActivityId);
        var resp = new SeasonEveGetGlobalInfoResp { Progress = global.Progress };
        resp.BulletInfo.AddRange(global.PlayerBullet);
        // Chapters are listed from the config table, not from the stored record. A chapter with no
        // stored clues still appears with an empty clue map, and ids below 1 are skipped.
        foreach (JsonElement row in _data.Table("SeasonEveChapterConfig").Values)
        {
            long id = GameData.Int(row, "_iId");
            if (id < 1) continue;
            var item = new SeasonEveGlobalChapterInfo { ChapterId = id, OpenTime = EveChapterOpenTime(session, ActivityId, row) };
            if (global.ChapterInfo.TryGetValue(id, out DBSeasonEveChapterInfo? chapter)) foreach ((long clueId, long count) in chapter.Clues) item.Clues[clueId] = count;
            resp.ChapterInfo[id] = item;
        }
        return resp;
    }

    /// <summary>
    /// A missing key and a non-numeric value both become 0, which AdvanceEveGlobal treats as
    /// disabled.
    /// </summary>
    private int EveConstant(string key) => _data.Table("ActivityConstant").TryGetValue(key, out JsonElement row) ? (int)GameData.Number(row).GetValueOrDefault() : 0;
    /// <summary>
    /// Each entry is a triple of award id, required progress and coin amount. Entries that are not
    /// three-element arrays are skipped, and non-numeric members become 0.
    /// </summary>
    private IEnumerable<(long ActivityId, long Progress, long Coins)> EveProgressAwards()
    {
        if (!_data.Table("ActivityConstant").TryGetValue("SeasonEveProgressAward", out JsonElement rows)) yield break;
        foreach (JsonElement row in rows.EnumerateArray()) if (row.ValueKind == JsonValueKind.Array && row.GetArrayLength() == 3) yield return ((long)GameData.Number(row[0]).GetValueOrDefault(), (long)GameData.Number(row[1]).GetValueOrDefault(), (long)GameData.Number(row[2]).GetValueOrDefault());
    }
    /// <summary>
    /// Cycles through 1..noteTypes for indexes starting at 1. With 3 types, index 3 gives 3 and
    /// index 5 gives 1 + 4 % 3 = 2; noteTypes must be nonzero.
    /// </summary>
    private static long EveNoteType(int index, int noteTypes) => 1 + ((index - 1) % noteTypes);
    /// <summary>
    /// The open time is the activity's current start plus an offset. The offset comes from the
    /// first subcondition of the chapter's condition whose data begins with 16500 and this activity
    /// id. With no such subcondition, or no condition row, the chapter opens at the start.
    /// </summary>
    private long EveChapterOpenTime(GameSession session, long activityId, JsonElement chapter)
    {
        long start = session.NewActivities.ActivityInfo[activityId].CurStartTime;
        JsonElement? condition = _data.Row("LC_ConditionList", GameData.Int(chapter, "_iCondition"));
        if (!condition.HasValue || !condition.Value.TryGetProperty("m_kSubConditionList", out JsonElement subs)) return start;
        foreach (JsonElement sub in subs.EnumerateArray()) if (sub.TryGetProperty("m_kData", out JsonElement data) && data.GetArrayLength() >= 3 && GameData.Number(data[0]) == 16500 && GameData.Number(data[1]) == activityId) return start + (long)GameData.Number(data[2]).GetValueOrDefault();
        return start;
    }

    /// <summary>
    /// The record is keyed by activity and CycleStartTime, so a new cycle reads a fresh record.
    /// When nothing is stored, an empty record with zero progress and zero LastCalcTime is
    /// returned.
    /// </summary>
    private DBSeasonEveInfo ReadEveGlobal(GameSession session, long activityId)
    {
        byte[]? bytes = _accounts.ReadSync<byte[]?>(new AdventureEveGlobalReadPlan(activityId, session.NewActivities.ActivityInfo[activityId].CycleStartTime));
        return bytes is null ? new() : DBSeasonEveInfo.Parser.ParseFrom(bytes);
    }
    /// <summary>
    /// Get-or-create: a missing chapter is inserted into global with its ChapterId set, so the
    /// returned object can be edited in place and saved with the record.
    /// </summary>
    private static DBSeasonEveChapterInfo EveGlobalChapter(DBSeasonEveInfo global, long id)
    {
        if (!global.ChapterInfo.TryGetValue(id, out DBSeasonEveChapterInfo? chapter)) global.ChapterInfo[id] = chapter = new DBSeasonEveChapterInfo { ChapterId = id };
        return chapter;
    }
    /// <summary>
    /// Only queues the write on builder; nothing is stored until the builder is committed. The key
    /// must match the one ReadEveGlobal uses.
    /// </summary>
    private static void SaveEveGlobal(GameSession session, long activityId, DBSeasonEveInfo global, RoleItemPlanBuilder builder) => builder.Add(new ActivityEveGlobalPlan(activityId, session.NewActivities.ActivityInfo[activityId].CycleStartTime, global.ToByteArray()));
    private async Task ReconcileEveGlobalAsync(GameSession session, long activityId)
    {
        // The gate is held from the read through the commit, so two reconciles cannot both read
        // the same record and overwrite each other's advance. When AdvanceEveGlobal reports no
        // change, nothing is committed.
        await _adventureSocialGate.WaitAsync();
        try
        {
            DBSeasonEveInfo global = ReadEveGlobal(session, activityId);
            if (!AdvanceEveGlobal(session, activityId, global)) return;
            RoleItemPlanBuilder builder = _accounts.NewTransaction();
            SaveEveGlobal(session, activityId, global, builder);
            // The escrow intent carries the role id, activity id, LastCalcTime and progress as
            // evidence for this commit.
            _ = builder.WithEscrowEconomy(new EscrowEconomyIntent("activity/eve-reconcile", session.Account ?? "", session.Role.Id, null, 0, EconomyReason.TradeEscrow).Evidence(new { session.Role.Id, activityId, global.LastCalcTime, global.Progress }));
            await _roles.CommitAsync(builder, "adventure/eve-reconcile");
        }
        finally { _adventureSocialGate.Release(); }
    }

    /// <summary>
    /// Moves shared progress forward in fixed interval steps from LastCalcTime and returns whether
    /// anything changed. It edits global in place and leaves saving to the caller. An interval,
    /// per-step cap or total of 0 or below disables it without touching global.
    /// </summary>
    private bool AdvanceEveGlobal(GameSession session, long activityId, DBSeasonEveInfo global)
    {
        PlayerActivityInfo activity = session.NewActivities.ActivityInfo[activityId];
        long start = activity.CycleStartTime, end = activity.CycleEndTime, lastCalc = global.LastCalcTime, progress = global.Progress;
        int interval = EveConstant("SeasonEveProgressCheckInterval"), max = EveConstant("SeasonEveProgressCheckAddMax"); long total = EveConstant("SeasonEveTotalProgress");
        if (interval <= 0 || max <= 0 || total <= 0) return false;
        // A LastCalcTime earlier than the cycle start is clamped so steps never count time before
        // the cycle; the clamp alone counts as a change.
        if (global.LastCalcTime < start) global.LastCalcTime = start;
        // Once within SeasonEveProgressFullTime of the cycle end (or at the end itself when that
        // constant is 0), progress jumps to the total. LastCalcTime is never moved backward.
        if (Now >= end - EveConstant("SeasonEveProgressFullTime")) { global.Progress = total; global.LastCalcTime = Math.Max(global.LastCalcTime, Now); return global.LastCalcTime != lastCalc || global.Progress != progress; }
        // Population counts the connected sessions that pass the activity gate. It is measured
        // once and used for every catch-up step below.
        long current = Math.Min(Now, end), population = _sessions.All().Count(s => ActivityError(s, activityId, 19, false) == 0);
        long coefficient = EveCoefficient((int)population);
        // Each step aims at the checkpoint curve at its own elapsed time. Example: target 1000,
        // progress 400, coefficient 5000 and per-step cap 200 give remaining 600 and delta 600 *
        // 5000 / 10000 = 300, so the gain is min(200, 600, 300) = 200. A nonzero remaining gains
        // at least 1, and progress never passes the target or the total.
        for (long due = global.LastCalcTime + interval; due <= current; due += interval)
        {
            long target = EveCheckpointTarget(due - start), remaining = Math.Max(0, target - global.Progress);
            long delta = remaining > 0 ? Math.Max(1, remaining * coefficient / 10000) : 0;
            global.Progress = Math.Min(total, global.Progress + Math.Min(max, Math.Min(remaining, delta)));
            global.LastCalcTime = due;
        }
        return global.LastCalcTime != lastCalc || global.Progress != progress;
    }
    /// <summary>
    /// Follows a piecewise-linear curve through (time, value) points, starting from (0, 0);
    /// malformed rows and points not later than the previous one are skipped. With points (100,
    /// 1000) and (300, 2000), elapsed 200 gives 1000 + 1000 * 100 / 200 = 1500. Past the last point
    /// the last value holds, and with no table the target is 0.
    /// </summary>
    private long EveCheckpointTarget(long elapsed)
    {
        if (!_data.Table("ActivityConstant").TryGetValue("SeasonEveProgressCheckPoint", out JsonElement rows)) return 0;
        long fromTime = 0, from = 0;
        foreach (JsonElement row in rows.EnumerateArray())
        {
            if (row.ValueKind != JsonValueKind.Array || row.GetArrayLength() < 2) continue;
            long toTime = (long)GameData.Number(row[0]).GetValueOrDefault(), to = (long)GameData.Number(row[1]).GetValueOrDefault();
            if (toTime <= fromTime) continue;
            if (elapsed <= toTime) return from + (to - from) * Math.Max(0, elapsed - fromTime) / (toTime - fromTime);
            fromTime = toTime; from = to;
        }
        return from;
    }
    /// <summary>
    /// Rows are (population limit, coefficient in ten-thousandths), checked in table order, so the
    /// first row whose limit is at least population wins. No match, no table or a non-numeric
    /// coefficient gives 10000, which lets a step take the whole remaining gap, subject to the
    /// per-step cap.
    /// </summary>
    private long EveCoefficient(int population)
    {
        if (!_data.Table("ActivityConstant").TryGetValue("SeasonEveProgressCheckCoefficient", out JsonElement rows)) return 10000;
        foreach (JsonElement row in rows.EnumerateArray()) if (row.ValueKind == JsonValueKind.Array && row.GetArrayLength() >= 2 && GameData.Number(row[0]) is { } max && population <= max) return (long)GameData.Number(row[1]).GetValueOrDefault(10000);
        return 10000;
    }

    /// <summary>
    /// Only the caller's own record is returned; for any other playerId the response carries just
    /// the id. Data is read from activity 112, and entries are cloned so the response holds no
    /// references into session state.
    /// </summary>
    private JourneyGetPlayerCompleteResp JourneyPlayerComplete(GameSession session, long playerId)
    {
        var resp = new JourneyGetPlayerCompleteResp { PlayerId = playerId };
        if (playerId != session.Role.Id) return resp;
        DBJourneyInfo journey = Journey(session, 112);
        foreach (var kv in journey.CompleteNode) resp.CompleteNode[kv.Key] = kv.Value.Clone();
        foreach (var kv in journey.CompleteAct) resp.CompleteAct[kv.Key] = kv.Value.Clone();
        foreach (var kv in journey.CompleteEvent) resp.CompleteEvent[kv.Key] = kv.Value.Clone();
        foreach (var kv in journey.CompleteTravel) resp.CompleteTravel[kv.Key] = kv.Value.Clone();
        foreach (var kv in journey.Attributes) resp.Attributes[kv.Key] = kv.Value;
        resp.GainCoinCount = journey.GainCoinCount; resp.TitleId = journey.TitleId; return resp;
    }
    private async Task<int> JourneyEnterAsync(GameSession session, long activityId)
    {
        int code = ActivityError(session, activityId, 15, false); if (code != 0) return code;
        DBNewActivityInfo snapshot = session.NewActivities.Clone(); DBJourneyInfo journey = snapshot.ActivityInfo[activityId].ActivityParam.Journey;
        // Only the first entry is recorded. Later calls return 0 without committing, so
        // ReportEnterTime keeps the first time.
        if (journey.ReportEnterTime > 0) return 0;
        journey.ReportEnterTime = Now;
        return await CommitAdventureAsync(session, snapshot, null, null, null, null, null, false, null, null, null, nameof(JourneyEnterAsync));
    }
    private async Task<int> JourneyPanelAsync(GameSession session, long activityId)
    {
        int code = ActivityError(session, activityId, 15, false); if (code != 0) return code;
        // Unlike entering, this commits on every call, even when the flag is already set.
        DBNewActivityInfo snapshot = session.NewActivities.Clone(); snapshot.ActivityInfo[activityId].ActivityParam.Journey.IsOpenCompletePanel = true;
        return await CommitAdventureAsync(session, snapshot, null, null, null, null, null, false, null, null, null, nameof(JourneyPanelAsync));
    }
    private async Task<int> JourneyRestartAsync(GameSession session, long activityId)
    {
        int code = ActivityError(session, activityId, 15, false); if (code != 0) return code;
        return await _dungeons.RestartJourneyAsync(session);
    }
    /// <summary>
    /// A missing key or a non-array value gives an empty sequence rather than an error.
    /// </summary>
    private IEnumerable<JsonElement> JourneyPublicArray(string key) => _data.Table("PublicParamConfig").TryGetValue(key, out JsonElement row) && row.ValueKind == JsonValueKind.Array ? row.EnumerateArray().ToList() : Array.Empty<JsonElement>();
    /// <summary>
    /// Travel is open when some current act is configured with action 408 and sits on the journey's
    /// current node. Acts with no config row are ignored.
    /// </summary>
    private bool JourneyTravelOpen(DBJourneyInfo journey) => journey.CurActIds.Keys.Any(id => _data.Row("JourneyActConfig", id) is JsonElement act && JourneyAction(act) == 408 && GameData.Int(act, "_iNode") == journey.CurNodeId);
    /// <summary>
    /// Action fields are arrays of arrays; this reads the first number of the first inner array, or
    /// 0 when that shape is missing or empty.
    /// </summary>
    private static long JourneyAction(JsonElement row) => row.TryGetProperty("_iAction", out JsonElement a) && a.ValueKind == JsonValueKind.Array && a.GetArrayLength() > 0 && a[0].ValueKind == JsonValueKind.Array && a[0].GetArrayLength() > 0 ? (long)GameData.Number(a[0][0]).GetValueOrDefault() : 0;
    /// <summary>
    /// Same shape as JourneyAction, but reads the third number of the first action, or 0 when it
    /// has fewer than three members.
    /// </summary>
    private static long JourneyGameLevel(JsonElement row) => row.TryGetProperty("_iAction", out JsonElement a) && a.ValueKind == JsonValueKind.Array && a.GetArrayLength() > 0 && a[0].ValueKind == JsonValueKind.Array && a[0].GetArrayLength() > 2 ? (long)GameData.Number(a[0][2]).GetValueOrDefault() : 0;
    /// <summary>
    /// Replaces the entry with a count one higher than before, or 1 when it is absent, and
    /// overwrites its chapter with the one given.
    /// </summary>
    private static void CountJourneyEvent(DBJourneyInfo journey, long id, long chapter) => journey.CompleteEvent[id] = new JourneyCompleteInfo { ChapterId = chapter, Count = journey.CompleteEvent.GetValueOrDefault(id)?.Count + 1 ?? 1 };
    /// <summary>
    /// Picks one eligible event by weight, makes it the only current event and applies its enter
    /// actions. An event is eligible when its group is among the positive groupIds, its weight is
    /// positive and its condition passes. With none eligible, nothing changes and false is
    /// returned.
    /// </summary>
    private bool StartJourneyEvent(DBJourneyInfo journey, IEnumerable<long> groupIds, List<AwardGrant> grants)
    {
        var groups = groupIds.Where(id => id > 0).ToHashSet();
        // Sorting by id fixes the order the ticket walks, so for a given table the same ticket
        // always maps to the same event.
        JsonElement[] events = _data.Table("JourneyEventConfig").Values.Where(row => groups.Contains(GameData.Int(row, "_iGroup")) && GameData.Int(row, "_iWeight") > 0 && JourneyEventCondition(journey, GameData.Int(row, "_iCondition"))).OrderBy(row => GameData.Int(row, "_iID")).ToArray();
        long total = events.Sum(row => GameData.Int(row, "_iWeight")); if (total <= 0) return false;
        // The ticket lies in [0, total), and each weight is subtracted in turn until the ticket
        // drops below 0. Weights 3 and 5 give total 8; ticket 4 passes the first (4 - 3 = 1) and
        // lands on the second (1 - 5 = -4).
        long ticket = Random.Shared.NextInt64(total); JsonElement chosen = events.First(row => (ticket -= GameData.Int(row, "_iWeight")) < 0); long id = GameData.Int(chosen, "_iID");
        journey.CurEvents.Clear(); journey.CurEvents[id] = true; journey.EventInfo = new JourneyEventInfo { EventId = id };
        // Attributes are copied before the actions so each changed key's difference can be stored
        // in EventInfo; a key that was absent counts from 0.
        var previous = journey.Attributes.ToDictionary(kv => kv.Key, kv => kv.Value);
        // A false return here comes after CurEvents, EventInfo and any earlier actions' changes
        // have already been written to journey.
        if (!ApplyJourneyActions(journey, chosen, "_kEnterAction", grants, out _)) return false;
        foreach ((long key, long value) in journey.Attributes) if (value != previous.GetValueOrDefault(key)) journey.EventInfo.AttrChange[key] = value - previous.GetValueOrDefault(key);
        return true;
    }
    /// <summary>
    /// Every subcondition must be of type 15100 with four data values and must pass, or the whole
    /// condition fails. It passes when the attribute (0 if unset) lies in the inclusive range
    /// data[2]..data[3], or, when m_bInverse is set, when it lies outside that range.
    /// </summary>
    private bool JourneyEventCondition(DBJourneyInfo journey, long conditionId)
    {
        if (conditionId == 0) return true;
        JsonElement? condition = _data.Row("LC_ConditionList", conditionId); if (!condition.HasValue || !condition.Value.TryGetProperty("m_kSubConditionList", out JsonElement subs) || subs.ValueKind != JsonValueKind.Array) return false;
        foreach (JsonElement sub in subs.EnumerateArray())
        {
            if (!sub.TryGetProperty("m_kData", out JsonElement data) || data.ValueKind != JsonValueKind.Array || data.GetArrayLength() < 4 || GameData.Number(data[0]) != 15100) return false;
            long key = (long)GameData.Number(data[1]).GetValueOrDefault(), lower = (long)GameData.Number(data[2]).GetValueOrDefault(), upper = (long)GameData.Number(data[3]).GetValueOrDefault();
            bool matches = journey.Attributes.GetValueOrDefault(key) >= lower && journey.Attributes.GetValueOrDefault(key) <= upper;
            bool inverse = sub.TryGetProperty("m_bInverse", out JsonElement inv) && inv.ValueKind == JsonValueKind.True;
            // Example: attribute 5 with range 1..10 matches, so it passes without inverse and
            // fails with inverse.
            if (matches == inverse) return false;
        }
        return true;
    }
    /// <summary>
    /// Runs the actions in order on journey, adding coin grants to grants and returning type-402
    /// group ids in groups. A missing or non-array field means no actions and succeeds. Actions
    /// applied before a failing one stay applied.
    /// </summary>
    private static bool ApplyJourneyActions(DBJourneyInfo journey, JsonElement row, string field, List<AwardGrant> grants, out List<long> groups)
    {
        groups = []; if (!row.TryGetProperty(field, out JsonElement actions) || actions.ValueKind != JsonValueKind.Array) return true;
        foreach (JsonElement action in actions.EnumerateArray())
        {
            if (action.ValueKind != JsonValueKind.Array || action.GetArrayLength() == 0) return false; long type = (long)GameData.Number(action[0]).GetValueOrDefault();
            if (type == 0) continue;
            // Type 400 adds a random amount from lower to upper inclusive to an attribute. Checked
            // arithmetic throws OverflowException instead of wrapping.
            if (type == 400 && action.GetArrayLength() == 4) { long key = (long)GameData.Number(action[1]).GetValueOrDefault(), lower = (long)GameData.Number(action[2]).GetValueOrDefault(), upper = (long)GameData.Number(action[3]).GetValueOrDefault(); if (key <= 0 || upper < lower) return false; journey.Attributes[key] = checked(journey.Attributes.GetValueOrDefault(key) + Random.Shared.NextInt64(lower, upper + 1)); continue; }
            // Type 401 rolls a coin amount in the inclusive range, adds it to GainCoinCount and
            // queues a grant when it is positive. Bounds below 0 or above int.MaxValue reject the
            // action.
            if (type == 401 && action.GetArrayLength() == 3) { long lower = (long)GameData.Number(action[1]).GetValueOrDefault(), upper = (long)GameData.Number(action[2]).GetValueOrDefault(); if (lower < 0 || upper < lower || upper > int.MaxValue) return false; int amount = checked((int)Random.Shared.NextInt64(lower, upper + 1)); journey.GainCoinCount = checked(journey.GainCoinCount + amount); if (amount > 0) grants.Add(new(1100000, amount, 0, 0)); continue; }
            // Type 402 collects every following number as a group id; StartJourneyEvent ignores
            // ids of 0 or below.
            if (type == 402 && action.GetArrayLength() >= 2) { for (int i = 1; i < action.GetArrayLength(); i++) groups.Add((long)GameData.Number(action[i]).GetValueOrDefault()); continue; }
            return false; // unknown or malformed action: reject before committing reward side effects.
        }
        return true;
    }
    /// <summary>
    /// Returns the second number of the first action only when that action is type 407 with at
    /// least three members; otherwise returns 0.
    /// </summary>
    private static long JourneyBossScene(JsonElement row) => row.TryGetProperty("_iAction", out JsonElement a) && a.ValueKind == JsonValueKind.Array && a.GetArrayLength() > 0 && a[0].ValueKind == JsonValueKind.Array && a[0].GetArrayLength() >= 3 && GameData.Number(a[0][0]) == 407 ? (long)GameData.Number(a[0][1]).GetValueOrDefault() : 0;
}
