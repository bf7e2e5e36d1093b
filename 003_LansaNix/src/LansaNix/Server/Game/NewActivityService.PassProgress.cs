/*
 * Converts in-game activity into battle-pass experience for a role, and runs a staged
 * reconciliation of a session's activity state. ApplyPassProgressAsync edits a cloned runtime: it
 * passes the current day and week to Roll, turns new liveness, kills, dungeons, MVPs, chapter ends
 * and challenge completions into points, and scales them. It then either commits the result as
 * currency grants or saves the runtime on its own. ReconcileAsync moves onto the loop and takes
 * the activity gate. It then runs day sync, EVE settlement, calendar refresh, pass and month-card
 * reconciliation, and stops once the deadline lease is no longer current.
 */
using System.Globalization;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class NewActivityService
{
    /// <summary>
    /// A quest of 0 means no quest; each entry in progress pairs a goal with the amount to add to
    /// matching challenges.
    /// </summary>
    internal async Task ApplyPassProgressAsync(GameSession session, (PassGoal Goal, long Amount)[] progress, long kills, long dungeons, long mvps, long quest)
    {
        var roleId = session.Role.Id;
        var runtime = CloneRuntime(session);
        var play = runtime.PassPlay ??= new();
        var (day, week) = PassPeriod(_clock.GetLocalNow());
        bool changed = Roll(play, roleId, day, week);
        var awards = new List<string>();
        long points = 0;
        var liveness = session.Progress.Currency.GetValueOrDefault(Liveness);
        // If the balance fell below the recorded mark, the mark restarts at zero so the whole
        // balance counts: seen 50, balance 20 gives a gain of 20.
        if (liveness < play.LivenessSeen) play.LivenessSeen = 0;
        long livenessGain = liveness - play.LivenessSeen;
        if (livenessGain > 0)
        {
            play.LivenessSeen = liveness;
            points += livenessGain * LivenessExp;
            // Liveness is added as a goal so that challenges tied to it also advance.
            progress = [.. progress, (PassGoal.Liveness, livenessGain)];
            changed = true;
        }
        if (kills > 0)
        {
            // Pays only what is left of the daily kill allowance: if 30 remain and kills earn 50,
            // the award is 30, and Max keeps it at 0 once the cap is used up.
            var award = Math.Min(kills * KillExp, Math.Max(0, KillExpDailyCap - play.KillExpToday));
            play.KillExpToday += award;
            points += award;
        }
        // One payment per call whatever the count, up to the per-day limit; MVPs follow the same
        // rule.
        if (dungeons > 0 && play.DungeonsToday < DungeonsPaidPerDay) { play.DungeonsToday++; points += DungeonExp; }
        if (mvps > 0 && play.MvpsToday < MvpsPaidPerDay) { play.MvpsToday++; points += MvpExp; }
        // ChaptersPaid stops one chapter end from paying twice.
        if (quest != 0 && ChapterEnds().Contains(quest) && !play.ChaptersPaid.Contains(quest))
        {
            play.ChaptersPaid.Add(quest);
            points += ChapterExp;
            awards.Add("Story chapter complete: +" + ChapterExp + " Pass EXP");
        }
        long challenge = 0;
        foreach (var (goal, amount) in progress)
        {
            // Any progress entry marks the state changed, even when no challenge matches.
            changed = true;
            foreach (var challengeTemplate in DailyChallenges.Where(item => item.Goal == goal && !play.DailyDone.Contains(item.Id)))
            {
                // Progress is clamped at the target, and finished challenges are filtered out, so
                // each challenge pays once.
                var value = play.DailyProgress[challengeTemplate.Id] = Math.Min(challengeTemplate.Target, play.DailyProgress.GetValueOrDefault(challengeTemplate.Id) + amount);
                if (value >= challengeTemplate.Target) { play.DailyDone.Add(challengeTemplate.Id); challenge += PassDailyReward; awards.Add($"Daily challenge done: {challengeTemplate.Text}, +{PassDailyReward} Pass EXP"); }
            }
            foreach (var challengeTemplate in WeeklyChallenges.Where(item => item.Goal == goal && !play.WeeklyDone.Contains(item.Id)))
            {
                var value = play.WeeklyProgress[challengeTemplate.Id] = Math.Min(challengeTemplate.Target, play.WeeklyProgress.GetValueOrDefault(challengeTemplate.Id) + amount);
                if (value >= challengeTemplate.Target) { play.WeeklyDone.Add(challengeTemplate.Id); challenge += PassWeeklyReward; awards.Add($"Weekly challenge done: {challengeTemplate.Text}, +{PassWeeklyReward} Pass EXP"); }
            }
        }
        // Also pays weekly challenges whose stored progress already reached the target but that
        // were never marked done.
        foreach (var weekly in WeeklyChallenges.Where(item => play.WeeklyProgress.GetValueOrDefault(item.Id) >= item.Target && !play.WeeklyDone.Contains(item.Id)))
        {
            play.WeeklyDone.Add(weekly.Id); challenge += PassWeeklyReward; awards.Add($"Weekly challenge done: {weekly.Text}, +{PassWeeklyReward} Pass EXP");
        }
        var grants = new List<AwardGrant>();
        var active = OpenPass(session);
        if (active is { } battlePass && points + challenge > 0)
        {
            double factor = 1;
            // A team of more than one member adds 0.2 to the factor.
            if (_teams.MembersOf(roleId).Count > 1) factor += 0.2;
            var info = session.NewActivities.ActivityInfo[battlePass];
            // The time difference is divided by 86400, so it is taken as seconds; the result is at
            // least one day.
            var targetDays = Math.Max(1, (Now - info.CycleStartTime) / 86400.0);
            // A new activity instance resets earned and overflow totals.
            if (play.Instance != info.ActivityInstance) { play.Instance = info.ActivityInstance; play.Earned = 0; play.Overflow = 0; }
            // Catch-up doubling applies below 75% of the expected pace. With 4 days and a pace of
            // 100, less than 300 earned doubles the factor, so a team member gets 1.2 × 2 = 2.4.
            if (play.Earned < targetDays * PacePerDay * 0.75) factor *= 2;
            // For example, 100 points at factor 2.4 gives an award of 240.
            var award = (long)Math.Round((points + challenge) * factor);
            play.Earned += award;
            var pass = info.ActivityParam.BattlePass;
            // At max level the award also builds overflow, and every OverflowChestExp of it yields
            // one chest, with the remainder carried over.
            if (PassConfig(battlePass) is { } config && pass.Level >= GameData.Int(config, "_iMaxLevel"))
            {
                play.Overflow += award;
                while (play.Overflow >= OverflowChestExp)
                {
                    play.Overflow -= OverflowChestExp;
                    grants.AddRange(OverflowChest(session, battlePass));
                    awards.Add("Pass bonus chest earned");
                }
            }
            // The checked cast throws if the award exceeds the int range.
            grants.Add(new(PassExpCurrency, checked((int)award)));
        }
        // Adds a fixed 300 novice-pass grant for type-1 tasks when ActivityError returns 0.
        if (quest != 0 && ActivityError(session, 9201, PassType) == 0 && _data.Row("TaskConfig", quest) is { } task && GameData.Int(task, "_iTaskType") == 1)
            grants.Add(new(NovicePassExpCurrency, 300));
        if (grants.Count == 0)
        {
            // Liveness arrives often during ordinary play. Keep the in-memory
            // state fresh, but persist it only one time in ten.
            if (!changed) return;
            play.Unsaved++;
            if (play.Unsaved < 10)
            {
                session.ActivityRuntime = runtime;
                return;
            }
            play.Unsaved = 0;
            play.Sequence++;
            var updates = _roles.NewTransaction();
            // The whole runtime is written as JSON, and the session's runtime is replaced only
            // inside the commit callback.
            updates.RoleBlob(roleId, "activity_runtime", JsonSerializer.SerializeToUtf8Bytes(runtime));
            await _roles.CommitAsync(updates, "activity/pass-progress", _ => session.ActivityRuntime = runtime);
            foreach (var award in awards) await GmCommands.ReplyAsync(session, award);
            return;
        }
        play.Unsaved = 0;
        play.Sequence++;
        var passSnapshot = session.NewActivities.Clone();
        // The identifier combines role, day and the just-incremented sequence, formatted with the
        // invariant culture.
        var result = await CommitAsync(session, passSnapshot, null, null, grants, runtime, null, false, null, null, null, string.Create(CultureInfo.InvariantCulture, $"pass/play/{roleId}/{play.Day}/{play.Sequence}"));
        // On failure nothing is reconciled and no award messages are sent.
        if (result != 0) { _log.LogWarning("Pass progress for role {Role} not saved: {Result}", roleId, result); return; }
        if (grants.Count > 0) await ReconcilePassAsync(session);
        foreach (var award in awards) await GmCommands.ReplyAsync(session, award);
    }

    public async Task ReconcileAsync(GameSession session, DeadlineLease? scheduled = null)
    {
        // Calls made off the loop are re-dispatched onto it and awaited.
        if (!_loop.IsOnLoop)
        {
            await _loop.InvokeAsync(() => ReconcileAsync(session, scheduled));
            return;
        }
        // This is checked again after the gate is taken, because the state may change while
        // waiting.
        if (!session.ActivitiesReady || session.Role is null || session.NewActivities is null) return;
        // Each stage is followed by an IsCurrent check against this lease, and the run stops once
        // the lease is stale.
        var lease = scheduled ?? _deadlines.Capture(session);
        var owner = _loop.Owners is null ? null : await EnterLocalWithGateAsync(session, "activity reconciliation");
        // The finally block releases ActivityGate on both paths, and disposes owner only when one
        // was obtained.
        if (owner is null) await session.ActivityGate.WaitAsync();
        try
        {
            // An idle visible client can sit on a row for longer than the
            // named activity deadline. Re-evaluate the current calendar
            // first, then settle its EVE payout under that refreshed
            // evidence.
            if (!session.ActivitiesReady || session.Role is null || session.NewActivities is null || !_deadlines.IsCurrent(session, lease)) return;
            await SyncServerDayAsync(session);
            if (!_deadlines.IsCurrent(session, lease)) return;
            await SettleEveExpiredAsync(session, lease);
            if (!_deadlines.IsCurrent(session, lease)) return;
            await RefreshCalendarAndSaveAsync(session);
            // A settlement or service tick may reveal a newly-current
            // timed row. Re-evaluate so an edge between the two is not missed.
            await SyncServerDayAsync(session);
            // The pass and month-card checks use this copy with ScheduleGeneration 0 and Key null
            // instead of the original lease.
            var retired = lease with { ScheduleGeneration = 0, Key = null };
            await ReconcilePassAsync(session);
            if (!_deadlines.IsCurrent(session, retired)) return;
            await ReconcileMonthCardAsync(session);
            if (!_deadlines.IsCurrent(session, retired)) return;
            await SyncAsync(session);
        }
        finally { session.ActivityGate.Release(); owner?.Dispose(); }
    }
}
