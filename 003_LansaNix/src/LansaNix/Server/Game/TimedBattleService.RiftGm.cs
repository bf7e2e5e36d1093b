/*
 * Handles the !rift GM command and builds reservation key sets for timed battles. With no
 * arguments it reports the round end and each Rift map's remaining stones against its total.
 * "party" sets or clears a minimum party override, and "new" forces a new round. A star number
 * places a stone beside the GM and pushes it to players on that map. Login keys come from role
 * obligation rows, and settlement keys come from a match's participants.
 */
using System.Collections.Concurrent;
using System.Globalization;
using System.Net.WebSockets;
using Microsoft.AspNetCore.Http;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

/// <summary>Places the ferrymen on their posts, lets players accept timed-battle challenges,
/// drives the map-shaped battles through the session pipeline, and pays out the interval rewards.</summary>
public sealed partial class TimedBattleService : IGameTicker
{
    private async Task RiftGmAsync(GameSession s, string[] args)
    {
        if (args.Length == 0)
        {
            // Each map entry reads as name, id, then remaining over total stones.
            var maps = string.Join("; ", _riftMapTotals.Keys.Select(m => $"{_data.MapName(m)} {m} {RiftRemaining(m)}/{_riftMapTotals[m]}"));
            await GmCommands.ReplyAsync(s, _riftRound >= 0
                ? $"Rift round until {DateTimeOffset.FromUnixTimeSeconds(RiftRoundEnd()).ToLocalTime():HH:mm}: {maps}"
                : "Rift Crisis is closed (open 10:00-22:00).");
            return;
        }
        if (args[0].Equals("party", StringComparison.OrdinalIgnoreCase))
        {
            // Only a parsed value of at least 1 is kept as the override. A missing or invalid
            // value clears it back to null, so "!rift party" or "!rift party 0" both restore the
            // table's setting.
            RiftTestMinParty = args.Length > 1 && int.TryParse(args[1], out var p) && p >= 1 ? p : null;
            var (min, max) = RiftPartySize();
            await GmCommands.ReplyAsync(s, $"A Rift stone now admits a party of {min}-{max} (OnePieceMapMembersNum is "
                + (RiftTestMinParty is null ? "in force" : "overridden; !rift party resets it") + ").");
            return;
        }
        // Status and party commands still work while closed. Everything after this point needs a
        // non-negative round.
        if (_riftRound < 0)
        {
            await GmCommands.ReplyAsync(s, "Rift Crisis is closed (open 10:00-22:00): stones cannot be fought now.");
            return;
        }
        if (args[0].Equals("new", StringComparison.OrdinalIgnoreCase))
        {
            // This makes the round negative, so until that tick a stone command answers as closed.
            _riftRound = long.MinValue; // roll on the next tick
            await GmCommands.ReplyAsync(s, "A new Rift round starts within a second.");
            return;
        }
        // The star must have a config row, the caller needs a role, and InstanceId must be 0.
        if (!int.TryParse(args[0], out var star) || StarRow(star) is null || s.Role is null || s.InstanceId != 0)
        {
            await GmCommands.ReplyAsync(s, "Usage: !rift | !rift new | !rift party [min] | !rift <star 1-6> [boss name] (on a field map)");
            return;
        }
        long? bossId = null;
        if (args.Length > 1)
        {
            // Boss names may contain spaces, so all remaining arguments are joined. The first
            // reward row whose NPC name contains that text, ignoring case, wins.
            var wanted = string.Join(' ', args[1..]);
            var row = _data.Table("OnePieceRewardConfig").Values.FirstOrDefault(r => NpcName((int)GameData.Int(r, "_iMonsterId")).Contains(wanted, StringComparison.OrdinalIgnoreCase));
            // FirstOrDefault over JsonElement values yields a default element whose kind is
            // Undefined when nothing matched.
            if (row.ValueKind == System.Text.Json.JsonValueKind.Undefined)
            {
                var names = string.Join(", ", _data.Table("OnePieceRewardConfig").Values.Select(r => NpcName((int)GameData.Int(r, "_iMonsterId"))));
                await GmCommands.ReplyAsync(s, $"No Rift boss matches '{wanted}'. Bosses: {names}");
                return;
            }
            // This is the reward row's _iId, not its _iMonsterId.
            bossId = GameData.Int(row, "_iId");
        }
        var post = new MapPoint(s.Position.X + 2, s.Position.Y, s.Position.Z, 0); // just beside them
        var stone = AddRiftStone(s.SceneEntry, post, star, bossId, Random.Shared);
        if (stone is null)
        {
            await GmCommands.ReplyAsync(s, "No Rift stone could be placed here for that star.");
            return;
        }
        // For each player handed to the callback, it sends the new stone's view first and then the
        // map data.
        PostRiftMap(stone.Map, async p =>
        {
            await RiftViewAsync(p, [], [stone]);
            await SendOnePieceMapAsync(p);
        });
        var (partyMin, partyMax) = RiftPartySize();
        await GmCommands.ReplyAsync(s, $"Placed a {star}-star Rift Stone next to you: {NpcName(stone.Boss)} (scene {stone.Scene}). "
            + $"Challenge needs a party of {partyMin}-{partyMax} on this map with you as leader.");
    }

    internal Task<ReservationKey[]> LoginKeysAsync(long roleId)
        => RoleObligations<TimedBattleObligationRow>.LoginKeysAsync(_accounts, roleId);

    /// <summary>
    /// Locks the match state entity, each participant's whole role and each participant's
    /// obligation key. Distinct drops repeats.
    /// </summary>
    private static ReservationKey[] SettlementKeys(Match match, long matchId)
        => [.. new[] { ReservationKey.Entity("timed_match", matchId.ToString(CultureInfo.InvariantCulture), "state") }
            .Concat(match.Participants.Values.Select(participant => ReservationKey.Role(participant.Id, "WholeRole")))
            .Concat(match.Participants.Values.Select(participant => Obligations.Key($"timed_battle/{matchId}/{participant.Id}")))
            .Distinct()];
}
