/*
 * Reconciles month-card items into card expiry times and settles a Season Eve cycle once it has
 * ended, for one session. Neither method edits the session's activity state in place. Each one
 * clones session.NewActivities and, through CloneRuntime, the server-side runtime, changes the
 * copies, and hands them to a persistence call. ReconcileMonthCardAsync commits each changed card
 * separately through CommitAsync, together with the card item and its count. SettleEveExpiredAsync
 * writes both blobs in the same batch as its award mails, and its success callback swaps the
 * copies into the session.
 */
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Data.Sqlite;
using Romsg;
using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game.Ownership;

namespace LansaNix.Server.Game;

public sealed partial class NewActivityService
{
    internal enum PassGoal
    {
        Kills,
        PartyKills,
        Liveness,
        Dungeons,
        Mvps,
        Quests,
        LoginDays
    }

    /// <summary>
    /// For each valid MonthCardConfig row, works out how many owned card items fit into the row's
    /// day limit, counted from today or from the day after the current expiry. A card is committed
    /// only when items are applied, its LastDays or DayAward changes, or a legacy DayAward flag
    /// needs a runtime record.
    /// </summary>
    private async Task ReconcileMonthCardAsync(GameSession session)
    {
        if (session.NewActivities == null || session.ActivityRuntime == null) return;
        if (ActivityError(session, MonthCardActivity, MonthCardType, true) != 0) return;
        foreach (var row in _data.Table("MonthCardConfig").Values)
        {
            var cardId = GameData.Int(row, "_iId");
            // Checked casts throw OverflowException if a configured value does not fit in an int.
            var item = checked((int)GameData.Int(row, "_iItem"));
            var days = checked((int)GameData.Int(row, "_iDay"));
            var period = checked((int)GameData.Int(row, "_iDayLimit"));
            // Skips rows with non-positive values, and rows whose day limit is shorter than the
            // days one card gives, because no card could ever fit.
            if (cardId <= 0 || item <= 0 || days <= 0 || period < days) continue;
            var day = _activityClock.Day(Now);
            session.NewActivities.ActivityInfo[MonthCardActivity].ActivityParam.MonthCard.Infos.TryGetValue(cardId, out var existing);
            // firstDay is the first day after the current expiry. For example, an ExpireTs that
            // falls inside day 130 gives 130 - 1 + 1 = 130.
            var firstDay = existing != null && existing.ExpireTs > 0 ? _activityClock.Day(existing.ExpireTs - 1) + 1 : day;
            var expired = existing == null || existing.ExpireTs <= Now;
            var usableStart = expired ? day : firstDay;
            var baseBalance = NewActivityService.Owned(session, item);
            // Example: days 30, period 90, today 100, still active with firstDay 130. spanDays is
            // 90 - 30 = 60, so at most 60 / 30 = 2 cards are applied, and resultingLastDay is 130
            // + 2 * 30 = 190.
            var spanDays = period - (usableStart - day);
            var count = (int)Math.Min(baseBalance, spanDays / days);
            // count is negative when the covered span already passes the period or the balance is
            // negative; the clamp turns that into zero and applies at most 4 cards per row per
            // call.
            count = Math.Clamp(count, 0, 4);
            var resultingLastDay = usableStart + (long)count * days;
            // When no card is applied, the existing expiry is kept, or 0 if the card has no info
            // yet.
            var expire = count > 0 ? StartOfLocalDay(resultingLastDay) : existing?.ExpireTs ?? 0;
            // LastDays is 0 once expired, otherwise at least 1.
            var lastDays = expire > Now ? Math.Max(1, _activityClock.Day(expire - 1) - day + 2) : 0;
            session.ActivityRuntime.MonthCards.TryGetValue(cardId, out var runtime);
            // A runtime record wins. Without one, an info already flagged DayAward counts as
            // claimed today, and the third condition of changed then forces a write that creates
            // the record.
            var claimed = runtime?.ClaimedDay ?? (existing?.DayAward == true ? day : 0L);
            // DayAward is true when the card has expired or its award was claimed today.
            var dayAward = expire <= Now || claimed == day;
            var changed = count > 0 ||
                          existing != null && (existing.LastDays != lastDays || existing.DayAward != dayAward) ||
                          runtime == null && existing?.DayAward == true;
            if (!changed) continue;
            var next = session.NewActivities.Clone();
            var nextRuntime = CloneRuntime(session);
            nextRuntime.MonthCards[cardId] = new MonthCardRuntime { ClaimedDay = claimed };
            next.ActivityInfo[MonthCardActivity].ActivityParam.MonthCard.Infos[cardId] = new MonthCardInfo
            {
                MonthCardId = cardId,
                ExpireTs = expire,
                LastDays = lastDays,
                DayAward = dayAward
            };
            var items = count > 0 ? new[] { (item, count) } : Array.Empty<(int, int)>();
            // A non-zero result stops the loop, and the cards after this one are not processed in
            // this call.
            if (await CommitAsync(session, next, null, items, null, nextRuntime, null, false,
                    null, null, null, $"month-card/convert/{cardId}/{expire}") != 0) return;
        }
    }

    /// <summary>
    /// A scheduled lease is reused with its ScheduleGeneration and Key cleared; otherwise the
    /// current lease is captured. The lease and the role id are checked before and after waiting on
    /// the gate, so a change during the wait aborts settlement.
    /// </summary>
    private async Task SettleEveExpiredAsync(GameSession session, DeadlineLease? scheduled = null)
    {
        var lease = scheduled is { } captured
            ? captured with { ScheduleGeneration = 0, Key = null }
            : _deadlines.Capture(session);
        var roleId = session.Role?.Id ?? 0L;
        // Returns without work if state is missing, activity 117 is absent or has unset cycle
        // times, the cycle has not ended, or EveSettledCycleStart shows this cycle was already
        // settled.
        if (session.Role == null ||
            session.NewActivities == null || session.ActivityRuntime == null ||
            !session.NewActivities.ActivityInfo.TryGetValue(117, out var info) ||
            info.CycleStartTime <= 0 || info.CycleEndTime <= 0 || Now < info.CycleEndTime ||
            session.ActivityRuntime.EveSettledCycleStart == info.CycleStartTime)
            return;
        // When ownership tracking is active and does not cover the exclusive write key for this
        // cycle, the method throws rather than settling without it.
        if (_loop.Owners is { } owners &&
            !owners.CurrentCovers(EveKey(info.CycleStartTime, writes: true)))
        {
            throw new OperationCanceledException(
                "Season Eve settlement needs the exclusive Eve key; the next admission settles it.");
        }
        if (!_deadlines.IsCurrent(session, lease) ||
            session.Role?.Id != roleId)
        {
            return;
        }

        // Released in the finally block, so an exception from the award lookups or the mail batch
        // still frees the gate.
        await _adventureSocialGate.WaitAsync(
            session.PendingCharacterIntent);
        try
        {
            if (!_deadlines.IsCurrent(session, lease) ||
                session.Role?.Id != roleId)
            {
                return;
            }
            // The global state read here supplies Progress for the progress-award filter below.
            var global = ReadEveGlobal(session, 117);
            AdvanceEveGlobal(session, 117, global);

            var next = session.NewActivities.Clone();
            var runtime = CloneRuntime(session);
            runtime.EveSettledCycleStart = info.CycleStartTime;
            // Awards are mailed only when the type-19 state holds entry 117 with a positive
            // EnterTime.
            var active = next.ActivityTypeState.TryGetValue(19, out var state) &&
                         state.ActivityState.TryGetValue(117,
                             out var eveState) && eveState.EnterTime > 0;
            var eve = next.ActivityInfo[117].ActivityParam.SeasonEve;
            var deliveries = new List<MailService.ActivityTemplateDelivery>();
            if (active && eve != null)
            {
                // With no wish selected, the no-wish constant is used. A selected wish uses its
                // row's _iRewardId, and a missing row gives 0, which throws before anything in the
                // batch is written.
                var wish = eve.SelectWish <= 0
                    ? EveConstant("SeasonEveNoWishAward")
                    : _data.Row("SeasonEveWishConfig", eve.SelectWish) is { } row
                        ? GameData.Int(row, "_iRewardId")
                        : 0L;
                if (wish <= 0)
                {
                    throw new InvalidOperationException("Invalid Season Eve wish award.");
                }
                deliveries.Add(new MailService.ActivityTemplateDelivery(
                    EveConstant("SeasonEveWishMailId"),
                    ResolveEveMailAttachments(session, [wish])));
                // Collects the Coins value of every progress award whose threshold is reached and
                // not already in ClaimedReward; the mail is added only if at least one qualifies.
                var progress = EveProgressAwards()
                    .Where(award => global.Progress >= award.Progress &&
                                    !eve.ClaimedReward.ContainsKey(award.ActivityId))
                    .Select(award => award.Coins)
                    .ToArray();
                if (progress.Length > 0)
                {
                    deliveries.Add(new MailService.ActivityTemplateDelivery(
                        EveConstant("SeasonEveProgressMailId"),
                        ResolveEveMailAttachments(session, progress)));
                }
            }

            // The Eve data is replaced and EnterTime cleared whether or not the player was active,
            // so the next cycle starts from empty state.
            next.ActivityInfo[117].ActivityParam.SeasonEve =
                CreateSeasonEve();
            if (next.ActivityTypeState.TryGetValue(19, out state) &&
                state.ActivityState.TryGetValue(117, out var visibility))
                visibility.EnterTime = 0;
            // Both blobs are serialized before the batch, so the builder writes exactly the copies
            // the callback installs.
            var activityBytes = next.ToByteArray();
            var runtimeBytes = JsonSerializer.SerializeToUtf8Bytes(runtime);
            await _mail.DeliverActivityBatchAsync(
                session,
                deliveries,
                builder =>
                {
                    builder.RoleBlob(roleId, "new_activities", activityBytes);
                    builder.RoleBlob(roleId, "activity_runtime", runtimeBytes);
                },
                () =>
                {
                    session.NewActivities = next;
                    session.ActivityRuntime = runtime;
                });
        }
        finally
        {
            _adventureSocialGate.Release();
        }
    }
}
