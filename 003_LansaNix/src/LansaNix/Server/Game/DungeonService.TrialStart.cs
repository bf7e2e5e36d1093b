/*
 * Starts a timed boss trial in a raid and routes players' scene-actor interactions into the
 * dungeon script. StartTrialAsync records the trial as the raid's active run and schedules its
 * next occurrence. It then hands out colors and marks, places objects and broadcasts banners, and
 * schedules casts plus a close callback. TrialCloseAsync judges the run only if it is still the
 * same active, unfinished trial. TryInteractAsync first offers a request to the trial handler,
 * then checks it against the attempt's scene actors, answers the client, and on success feeds
 * triggers into the script.
 */
using Microsoft.Extensions.Logging;
using Romsg;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

public sealed partial class DungeonService
{
    async Task StartTrialAsync(DungeonService.Attempt a, RaidRun raid, int index, MonsterUnit boss)
    {
        var trial = raid.Script.Trials[index];
        var fighters = Fighters(a);
        // With no fighters no run is created, and raid.Active and NextDueMs keep their old values.
        if (fighters.Length == 0)
            return;
        long now = MonsterService.NowMs, len = PacedMs(trial.WindowMs);
        var run = new TrialRun
        {
            Trial = trial, Index = index, Boss = boss, EndsAtMs = now + len, Players = fighters.Length
        };
        raid.Active = run;
        // A trial whose EveryMs is zero or less never comes due again; otherwise it is next due
        // one paced interval after this window ends.
        raid.NextDueMs[index] = trial.EveryMs > 0
            ? now + len + PacedMs(trial.EveryMs)
            : long.MaxValue;
        LogTrialStart(_log, raid.Script.Key, trial.Name, fighters.Length, boss.Hp, boss.Template.MaxHp);
        var colors = new Dictionary<GameSession, int>();
        if (trial.Assign && trial.Colors.Count > 0)
        {
            // Server-owned paint assignment.
            var ordered = fighters.OrderBy(_ => Random.Shared.Next()).ToArray();
            int first = Random.Shared.Next(trial.Colors.Count);
            for (int i = 0; i < ordered.Length; i++)
            {
                // Colors rotate from a random start over the shuffled fighters, so with 3 colors,
                // first 2 and four fighters they get 2, 0, 1, 2, and no color is used more than
                // once more than another. Each color lasts two seconds past the window.
                int color = (first + i) % trial.Colors.Count;
                colors[ordered[i]] = color;
                await SetColorAsync(ordered[i], trial, color, (int)len + 2000, boss.Uid);
            }
        }
        // Marks are capped at the fighter count, so Marks 3 with 2 fighters marks both; a mark
        // buff, if set, lasts one second past the window.
        foreach (var s in fighters.OrderBy(_ => Random.Shared.Next()).Take(Math.Min(trial.Marks, fighters.Length)))
        {
            run.Marked.Add(s.Role.Id);
            if (trial.MarkBuff > 0) await _buffs.AddAsync(s, trial.MarkBuff, (int)len + 1000, boss.Uid);
        }
        await PlaceTrialObjectsAsync(a, run, fighters, colors);
        int count = run.Objects.Count(o => !o.Pickup);
        // The number of non-pickup objects can select a single alternative tip in place of the
        // default tip list.
        var tips = trial.TipByCount.TryGetValue(count, out var alt) ? (IReadOnlyList<int>)[alt] : trial.Tips;
        string? param = trial.TipParam switch
        {
            "countdown" => ((len + 999) / 1000).ToString(System.Globalization.CultureInfo.InvariantCulture),
            "marked" => fighters.FirstOrDefault(s => run.Marked.Contains(s.Role.Id))?.Role.Name,
            _ => null
        };
        foreach (int tip in tips)   // party-wide boss banner
        {
            var banner = new SystemBoardCastMsgNtf { Source = MsgSource.System, ChatId = tip };
            if (param != null)
                banner.ParamList[1] = new ChatParameter { Type = ChatParamType.ChatParamString, Params = { param } };
            await BroadcastAsync(a, SystemBroadcast, banner);
        }
        if (trial.Hold) boss.BusyUntilMs = Math.Max(boss.BusyUntilMs, now + len);   // boss holds the marks until the window ends
        if (trial.Show > 0) run.ShowSession = await _combat.PlayBossShowAsync(boss, (int)trial.Show, (int)len);
        foreach (var cast in trial.Casts) TrialCastLater(a, run, cast);
        TrialLater(a, trial.WindowMs, () => TrialCloseAsync(a, raid, index));
    }

    /// <summary>The trial's window is over: the trial still running at this index is judged.</summary>
    private Task TrialCloseAsync(Attempt a, RaidRun raid, int index)
        => raid.Active is { Over: false } run && run.Index == index ? EndTrialAsync(a, run, judge: true) : Task.CompletedTask;

    /// <summary>Runtime trigger into the script-owned dungeon surface.</summary>
    public async Task<bool> TryInteractAsync(GameSession s, NpcInteractionReq req)
    {
        // Only UIDs from SceneActorUidBase up to below 2^48 are treated as scene actors; returning
        // false leaves other UIDs to other handlers.
        if (req.NpcUid is < SceneActorUidBase or >= 281474976710656L)
            return false;
        if (await TryTrialInteractAsync(s, req))
            return true;
        var a = Active(s);
        var npc = a?.SceneActors.FirstOrDefault(n => n.Uid == req.NpcUid);
        if (npc == null && a != null && a.RetiredActors.Contains(req.NpcUid))
        {
            // A shared scripted object was consumed by another player. The
            // client still owns a visible interaction icon, so retire that
            // replica on its trigger instead of sending the same key again.
            await s.SendGameAsync(32700u,
                new NpcInteractionRsp { Result = 0, Req = req });
            return true;
        }
        // Checks run in order: the actor must exist, a nonzero SceneConfigId must match the
        // session's scene, the interaction must belong to the actor, and the player must be within
        // reach; after that the Dracula owner may still veto, and 0 means success.
        int result = npc == null
            ? ErrorCodes.NpcMissing
            : req.SceneConfigId != 0 && req.SceneConfigId != s.SceneEntry
                ? ErrorCodes.NpcParameter
                : !_catalog.Interactions(npc.NpcId).Contains(req.InteractionId)
                    ? ErrorCodes.NpcParameter
                    : MonsterService.Distance(s.Position.X, s.Position.Z, npc.X, npc.Z) > SceneActorReach
                        ? ErrorCodes.NpcTooFar
                        : a!.Dracula?.Owner.InteractionError(a, s, npc.NpcId) ?? 0;
        _log.LogInformation(
            "{Name} interacts {Interaction} with scene actor {Npc} {Uid} (scene {Scene}, config scene {ConfigScene}, distance {Distance:0.0} m): {Result}",
            s.Role?.Name, req.InteractionId, npc?.NpcId, req.NpcUid, s.SceneEntry, req.SceneConfigId,
            npc == null ? -1 : MonsterService.Distance(s.Position.X, s.Position.Z, npc.X, npc.Z), result);
        await s.SendGameAsync(32700u, new NpcInteractionRsp
        {
            Result = result, Req = req
        });
        // A refused request still counts as handled because the client already got its response.
        if (result != 0)
            return true;
        var dracula = a?.Dracula;
        if (dracula != null)
            await dracula.Owner.InteractedAsync(a!, s, npc!.NpcId);
        await BoardCannonAsync(a!, s, npc, req.InteractionId);
        await SeatRiderAsync(a!, s, npc, req.InteractionId);
        // The interaction trigger is always sent; a message trigger is added when the catalog maps
        // this interaction to a dungeon message.
        var triggers = new List<(ReconstructedDungeons.TriggerKind Kind, long Id)>
        {
            (ReconstructedDungeons.TriggerKind.Interaction, req.InteractionId)
        };
        if (_catalog.DungeonMessage(req.InteractionId) is { } text)
            triggers.Add((ReconstructedDungeons.TriggerKind.Message, text));
        await StepEventAsync(a!, s, triggers, npc);
        return true;
    }
}
