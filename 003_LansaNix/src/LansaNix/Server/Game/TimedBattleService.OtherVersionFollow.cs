/*
 * Handles a player's follow request in a running chicken match: it checks the session's match and
 * run, then changes who follows whom in run.Follow or sends follow invites. Invites are limited
 * per pair of players by a cooldown in run.InviteCdSec. Each accepted request ends by sending the
 * follow state to the requester's faction in the room.
 */
using System.Collections.Concurrent;
using System.IO.Compression;
using System.Security.Cryptography;
using Google.Protobuf;
using MessagePack;
using Microsoft.Extensions.Logging;
using Microsoft.Data.Sqlite;
using LansaNix.Panel;
using LansaNix.Server.Data;
using LansaNix.Server.Net;
using LansaNix.Server.Maps;
using ICSharpCode.SharpZipLib.Tar;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class TimedBattleService : IGameTicker
{
    /// <summary>Player follows a teammate, cancels a follow, or invites teammates to follow.</summary>
    private async Task OnChickenFollowAsync(GameSession session, Romsg.ChickenFollowReq req)
    {
        // Code 28 is set when the session has no match, the match is settled, or its run is not at
        // stage 2.
        if (!_match.TryGetValue(session, out var match) || match.Settled || _runs.GetValueOrDefault(match) is not { Stage: 2 } run) { session.Result = 28; return; }
        // Requests rejected by the checks below return with this 0 still set and send nothing.
        session.Result = 0;
        var self = match.Participants[session].Id;
        // The client is untrusted: a follow target must be a present teammate who is not
        // following anyone and is not already in the requester's follow group.
        var team = Team(match, match.Faction[session]).Where(p => p != session && !match.Absent.Contains(p))
                                                      .ToDictionary(p => match.Participants[p].Id);
        switch (req.Type)
        {
            case EChickenFollowNotifyType.Followed:
                // FollowLeader must differ for the two players, so the request cannot join a group
                // the requester already shares.
                if (req.RoleId != self || !team.ContainsKey(req.FollowedRoleId) || run.Follow.ContainsKey(req.FollowedRoleId)
                    || FollowLeader(run, req.FollowedRoleId) == FollowLeader(run, self)) return;
                run.Follow[self] = req.FollowedRoleId;
                break;
            case EChickenFollowNotifyType.Cancle:
                // A cancel must name the player being followed, and that cannot be 0.
                if (req.RoleId != self || run.Follow.GetValueOrDefault(self, 0) != req.FollowedRoleId || req.FollowedRoleId == 0) return;
                run.Follow.Remove(self);
                break;
            case EChickenFollowNotifyType.Invite:
                if (req.FollowedRoleId != self || run.Follow.ContainsKey(self) || !((ChickenPlayer)session.ChickenState!).LandChosen) return;
                long now = NowMs() / 1000;
                // A RoleId of 0 invites every present teammate. An unknown id gives an empty list.
                GameSession[] targets = req.RoleId == 0
                    ? team.Values.ToArray()
                    : team.TryGetValue(req.RoleId, out var one) ? [one] : [];
                targets = targets.Where(p => run.InviteCdSec.GetValueOrDefault((self, match.Participants[p].Id)) <= now
                                          && FollowLeader(run, match.Participants[p].Id) != self).ToArray();
                // An empty list also gives this code when the cause was an unknown id or teammates
                // already led by the requester.
                if (targets.Length == 0) { session.Result = ErrTooFrequent; return; }
                foreach (var target in targets)
                {
                    // For example, an invite at now=100 stores 105, so the same pair can be
                    // invited again once now reaches 105.
                    run.InviteCdSec[(self, match.Participants[target].Id)] = now + 5; // also the throttle
                    // The cooldown is also stored for targets outside the room, who get no notify.
                    if ((InRoom(match) as IEnumerable<GameSession>).Contains(target))
                        await target.SendGameAsync(InviteFollowNotify, new Romsg.ChickenInviteFollowNotify { FollowedRoleId = self });
                }
                break;
            default: return;
        }
        session.Result = 0;
        await SendFollowAsync(match, run, InRoom(match).Where(p => match.Faction[p] == match.Faction[session]));
    }
}
