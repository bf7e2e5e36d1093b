/*
 * Decides whether a match message that timedBattles claims should be admitted for it, turning ids
 * 82681, 82682 and 82637 away when dungeonMatches would take them.
 */
using LansaNix.Server.Game.Messaging;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class ActivitiesMessages
{
    private bool IsTimedBattleOwnerRequest(GameSession session, uint message,
        ReadOnlyMemory<byte> body)
    {
        if (!timedBattles.IsOwnerRequest(message, body)) return false;
        if (message == 82681)
            return !dungeonMatches.WantsEntry(StartMatchReq.Parser.ParseFrom(body.Span).MatchEntryId);
        if (message == 82682)
        {
            var request = CancelMatchReq.Parser.ParseFrom(body.Span);
            // A cancel stays with timedBattles only when no current entry, next entry or next
            // MultiDungeon data points at dungeonMatches.
            return !dungeonMatches.Owns(session) && !dungeonMatches.WantsEntry(request.MatchEntryId)
                && !dungeonMatches.WantsEntry(request.NextMatchEntry)
                && request.NextMatchData?.MultiDungeon == null;
        }
        return message != 82637 || (!dungeonMatches.Owns(session)
            && !dungeonMatches.WantsEntry(MatchReadyReq.Parser.ParseFrom(body.Span).MatchEntryId));
    }
}
