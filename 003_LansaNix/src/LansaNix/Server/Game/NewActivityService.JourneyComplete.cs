/*
 * Validates and applies one journey completion request (an act, game, node, node award, travel,
 * travel day or event) to a cloned copy of the player's activity data, then commits that copy.
 * Each request type checks the journey's current state against config rows, which are JSON
 * elements fetched through _data, before changing anything. Failed checks return 105, and failed
 * config lookups or actions return 82. After the switch, attribute deltas between the edited copy
 * and the session's current journey are turned into a notification, and the copy is passed to
 * CommitAdventureAsync along with the collected awards, any node reward and the caller's
 * callbacks.
 */
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Maps;
using System.Text.Json;
using System.Buffers;
using Google.Protobuf.Collections;
using System.Runtime.CompilerServices;
namespace LansaNix.Server.Game;

public sealed partial class NewActivityService
{
    public async Task<int> CompleteJourneyAsync(GameSession session, long activityId, Romsg.JourneyCompleteReq req, bool serverVictory = false, Action<RoleItemPlanBuilder>? persist = null, Action? committed = null, string? journeySource = null)
    {
        // The usual activity validation is skipped only when the server drives the victory and
        // names a journey source; otherwise any non-zero error ends the call.
        if (!serverVictory || journeySource is null)
        {
            var validationErr = ActivityError(session, activityId, 15);
            if (validationErr != 0) return validationErr;
        }
        // The edits below are made on this clone, which is what gets committed, so an early return
        // simply drops it.
        var info = session.NewActivities.Clone();
        var journey = info.ActivityInfo[activityId].ActivityParam.Journey;
        var id = req.CompleteId;
        var curNode = journey.CurNodeId;

        var node = _data.Row("JourneyNodeConfig", curNode);
        // A missing node row is fatal only for Act and Node requests; the other types go on with
        // chapterId 0.
        if (node is null)
        {
            if (req.Type is Romsg.EJourneyCompleteType.Act or Romsg.EJourneyCompleteType.Node)
                return 82;
        }
        long chapterId = node is null ? 0 : GameData.Int(node.Value, "_iChapter");
        // This one record, with Count 1, is stored for whichever act or node gets completed.
        var complete = new Romsg.JourneyCompleteInfo { ChapterId = chapterId, Count = 1 };
        long rewardId = 0;
        var awards = new System.Collections.Generic.List<AwardGrant>();

        switch (req.Type)
        {
            case Romsg.EJourneyCompleteType.Act:
            case Romsg.EJourneyCompleteType.Game:
                // A game request carries the game level, not the act key; resolve it to the matching act.
                if (req.Type == Romsg.EJourneyCompleteType.Game)
                {
                    // Picks the first open act whose action is 406 and whose game level equals the
                    // requested id; FirstOrDefault yields 0 when none match, which is rejected.
                    id = journey.CurActIds.Keys.FirstOrDefault(candidate =>
                        _data.Row("JourneyActConfig", candidate) is { } candidateRow &&
                        JourneyAction(candidateRow) == 406 && JourneyGameLevel(candidateRow) == req.CompleteId);
                    if (id == 0) return 105;
                }
                // Returns success before any edit, so nothing is committed.
                if (journey.CompleteAct.ContainsKey(id) && _data.Row("JourneyActConfig", id) is { } done && JourneyBossScene(done) > 0)
                    return 0; // A boss replay notifies its result but does not advance the route.
                // Every condition must hold: the act is open, belongs to the current node, is not
                // yet completed, passes the boss and 406 gates, and its condition is met unless
                // the server drives the victory with a source.
                if (!(journey.CurActIds.ContainsKey(id) &&
                    _data.Row("JourneyActConfig", id) is { } act &&
                    GameData.Int(act, "_iNode") == curNode &&
                    !journey.CompleteAct.ContainsKey(id) &&
                    // Only the server driver may advance a boss-scene act.
                    (JourneyBossScene(act) <= 0 || serverVictory) &&
                    // Acts with iAction=406 are completed through a game request.
                    (JourneyAction(act) == 406) == (req.Type == Romsg.EJourneyCompleteType.Game) &&
                    (serverVictory && journeySource is not null ||
                     _functions.ConditionMet(session, GameData.Int(act, "_iCondition")))))
                {
                    return 105;
                }

                journey.CompleteAct[id] = complete;
                journey.CurActIds.Remove(id);
                // Closes alternative branches: any completed act whose _kNext lists this act has
                // all of its listed next acts removed. For example, if act 10 is done with _kNext
                // [11, 12], completing 11 removes 12 from the open acts.
                foreach (var branch in _data.Table("JourneyActConfig").Values)
                {
                    var branchId = GameData.Int(branch, "_iID");
                    if (journey.CompleteAct.ContainsKey(branchId) && Contains(branch, "_kNext", id) && branch.TryGetProperty("_kNext", out var siblingNext) &&
                        siblingNext.ValueKind == JsonValueKind.Array)
                    {
                        foreach (var sibling in siblingNext.EnumerateArray()) journey.CurActIds.Remove((long)(GameData.Number(sibling) ?? 0));
                    }
                }

                // iAction 408 is the travel act.
                if (JourneyBossScene(act) == 0 && JourneyAction(act) == 408 && (journey.TravelInfo.CurDay <= 7 || journey.TravelInfo.RemainHour > 0))
                    return 105;

                // Result actions may add entries to awards; a failure rejects the whole request.
                if (!ApplyJourneyActions(journey, act, "_iResultAction", awards, out var results))
                    return 82;

                if (act.TryGetProperty("_kNext", out var nextIds) && nextIds.ValueKind == JsonValueKind.Array)
                    foreach (var candidate in nextIds.EnumerateArray())
                    {
                        // Next ids that are zero, non-numeric or absent from JourneyActConfig are
                        // skipped rather than opened.
                        var nextId = (long)(GameData.Number(candidate) ?? 0);
                        if (nextId > 0 && _data.Row("JourneyActConfig", nextId) is not null)
                            journey.CurActIds[nextId] = true;
                    }
                break;
            case Romsg.EJourneyCompleteType.Node:
                // A node completes only once, only as the current node, and only after all of its
                // open acts are done.
                if (id != curNode || journey.CurActIds.Count > 0 || journey.CompleteNode.ContainsKey(id)) return 105;
                journey.CompleteNode[id] = complete;
                // The null-forgiving use is safe because a missing node row already returned 82
                // for Node requests.
                journey.CurNodeId = GameData.Int(node!.Value, "_iNext");
                if (_data.Row("JourneyNodeConfig", journey.CurNodeId) is { } next && GameData.Int(next, "_iFirstAct") is var first && first > 0)
                    journey.CurActIds[first] = true;
                break;
            case Romsg.EJourneyCompleteType.AwardNode:
                // A node's award can be claimed once, and only after the node itself is completed.
                if (!journey.CompleteNode.ContainsKey(id) || journey.CompleteAwardNode.ContainsKey(id) || _data.Row("JourneyNodeConfig", id) is not { } reward)
                    return 105;
                journey.CompleteAwardNode[id] = true;
                rewardId = GameData.Int(reward, "_iAward");
                break;
            case Romsg.EJourneyCompleteType.Travel:
                // The travel must be open with no active event, on days 1 to 7, and its hour cost
                // must fit the remaining hours.
                if (_data.Row("JourneyTravelConfig", id) is not { } travel || !JourneyTravelOpen(journey) ||
                    journey.EventInfo.EventId != 0 || journey.TravelInfo.CurDay is < 1 or > 7 ||
                    GameData.Int(travel, "_iTime") <= 0 || GameData.Int(travel, "_iTime") > journey.TravelInfo.RemainHour)
                    return 105;
                var hours = GameData.Int(travel, "_iTime");
                // The count starts at 1 when there is no earlier entry, since the null count makes
                // the sum null and the ?? supplies 1.
                journey.CompleteTravel[id] = new Romsg.JourneyCompleteInfo { ChapterId = chapterId, Count = journey.CompleteTravel.GetValueOrDefault(id)?.Count + 1 ?? 1 };
                // For example, with 5 hours left a 2-hour travel leaves 3.
                journey.TravelInfo.RemainHour -= hours;
                // A travel without an event group array, or whose event fails to start, is
                // rejected.
                if (!travel.TryGetProperty("_kEventGroup", out var eventGroup) ||
                    eventGroup.ValueKind != JsonValueKind.Array ||
                    !StartJourneyEvent(journey, eventGroup.EnumerateArray().Select(x => (long)(GameData.Number(x) ?? 0)), awards))
                    return 82;
                break;
            case Romsg.EJourneyCompleteType.TravelDay:
                if (!JourneyTravelOpen(journey) || journey.EventInfo.EventId != 0 || journey.TravelInfo.CurDay is < 1 or > 7) return 105;
                journey.TravelInfo.CurDay++;
                // Each new day resets to 5 hours; moving from day 7 to day 8 sets 0 and retires
                // the travel act below.
                journey.TravelInfo.RemainHour = journey.TravelInfo.CurDay <= 7 ? 5U : 0;
                if (journey.TravelInfo.CurDay == 8)
                {
                    // Finishing the last day retires the travel act itself and
                    // reveals all of its configured next acts.
                    var travelAct = journey.CurActIds.Keys.First(x => _data.Row("JourneyActConfig", x) is { } row && JourneyAction(row) == 408);
                    // Here the next acts are opened without checking that they exist in config,
                    // unlike the act case above.
                    journey.CurActIds.Remove(travelAct);
                    journey.CompleteAct[travelAct] = complete;
                    if (_data.Row("JourneyActConfig", travelAct) is { } travelActRow &&
                        travelActRow.TryGetProperty("_kNext", out var continuations) &&
                        continuations.ValueKind == JsonValueKind.Array)
                        foreach (var candidate in continuations.EnumerateArray()) journey.CurActIds[(long)(GameData.Number(candidate) ?? 0)] = true;
                }
                break;
            case Romsg.EJourneyCompleteType.Event:
                if (journey.EventInfo.EventId == 0 ||
                    _data.Row("JourneyEventConfig", journey.EventInfo.EventId) is not { } activeEvent ||
                    _data.Row("JourneyEventConfig", id) is not { } completionEvent)
                    return 105;
                // Buttons count only when _kBtn is a non-empty array.
                var hasButtons = activeEvent.TryGetProperty("_kBtn", out var buttons) &&
                    buttons.ValueKind == JsonValueKind.Array && buttons.GetArrayLength() > 0;
                // With buttons, the id must be one of the button ids; without them, it must be the
                // active event's own id.
                var eventMatch = hasButtons
                    ? Contains(activeEvent, "_kBtn", id)
                    : id == journey.EventInfo.EventId;
                if (!eventMatch)
                    return 105;
                // For events with buttons, both the chosen button and the event itself count.
                CountJourneyEvent(journey, journey.EventInfo.EventId, chapterId);
                if (hasButtons) CountJourneyEvent(journey, id, chapterId);
                // The current event is cleared before the result actions run, so a follow-up event
                // can start in its place.
                journey.CurEvents.Clear();
                journey.EventInfo = new Romsg.JourneyEventInfo();
                // Any ids returned by the completion event's result actions start a new event;
                // failing to start it rejects the request.
                if (!ApplyJourneyActions(journey, completionEvent, "_iResultAction", awards, out var eventResults) ||
                    (eventResults.Count > 0 && !StartJourneyEvent(journey, eventResults, awards)))
                    return 82;
                break;
            default:
                return 82;
        }

        // The delta is new minus old for each key in the edited copy; for example, old 3 and new 5
        // gives +2. Keys found only in the session's current attributes are not reported.
        var change = new Romsg.JourneyAttrChangeNotify { Type = req.Type, CompleteId = req.CompleteId };
        var attributes = Journey(session, activityId).Attributes;
        foreach (var (key, value) in journey.Attributes)
            if (value != attributes.GetValueOrDefault(key)) change.AttrChange[key] = value - attributes.GetValueOrDefault(key);
        // The attribute notification is sent through beforeSync only when at least one attribute
        // changed, and the node reward is passed only when one was claimed.
        return await CommitAdventureAsync(session, info, rewardId > 0 ? new[] { rewardId } : null,
            null, awards, null, persist,
            beforeSync: change.AttrChange.Count == 0 ? null : () => session.SendGameAsync(Notify, new Romsg.CommonActivityNotify { ActivityId = activityId, JourneyAttrChange = change }),
            committed: committed,
            journeySource: journeySource);
    }
}
