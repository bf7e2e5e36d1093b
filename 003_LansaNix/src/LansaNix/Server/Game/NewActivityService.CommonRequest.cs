/*
 * Handles one common activity request for a game session. A session without a role gets result 28.
 * Otherwise the request enters a social owner scope (fragment or pass-gift requests aimed at
 * another user), a local owner scope, or just the session's activity gate. It then settles expired
 * events, refreshes the calendar, dispatches to one claim or handler, syncs and sends the reply. A
 * deadline captured at the start is rechecked after each awaited step, and a stale one stops
 * further work and drops the reply.
 */
using Romsg;
using LansaNix.Server.Game;
using LansaNix.Server.Data;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Game.Ownership;
using Microsoft.Extensions.Logging;
using System.Text.Json.Nodes;
using System.Text.Json;
using System.Runtime.ExceptionServices;

namespace LansaNix.Server.Game;

public sealed partial class NewActivityService
{
    public async Task CommonAsync(GameSession session,
        CommonActivityReq req)
    {
        // Returns before any deadline, scope or gate is taken.
        if (session.Role == null)
        {
            await session.SendGameAsync(Common,
                new CommonActivityRes
                {
                    ActivityId = req.ActivityId,
                    RequestId = req.RequestId,
                    Result = 28,
                });
            return;
        }
        var deadline = this._deadlines.Capture(session);
        // The target user comes from the fragment send, then the fragment ask, then the pass gift,
        // and the ask id falls back to 0 for a pass gift. The null-forgiving access is sound
        // because the condition requires one of the three parts to be present.
        LegacyOwnerScope? openSocialOwner = session.ActivitiesReady
                                           && session.Owner is not null
                                           && session.Attachment is not null
                                           && (req.FragmentGatherSend is not null
                                               || req.FragmentGatherAskFinished is not null
                                               || req.BattlePassGift is not null)
            ? await this.EnterSocialWithGateAsync(session,
                req.FragmentGatherSend?.ToUserID
                ?? req.FragmentGatherAskFinished?.UserID
                ?? req.BattlePassGift!.TargetPlayerId,
                req.FragmentGatherSend is not null
                    ? "activity/fragment-send"
                    : req.FragmentGatherAskFinished is not null
                        ? "activity/fragment-status"
                        : "activity/pass-gift",
                req.FragmentGatherSend?.AskID
                ?? req.FragmentGatherAskFinished?.AskID
                ?? 0L)
            : null;
        // A local scope is tried only when no social scope was entered and the loop has owners.
        LegacyOwnerScope? activityOwner = openSocialOwner is null
                                          && this._loop.Owners is not null
            ? await this.EnterLocalWithGateAsync(
                session,
                "activity/common",
                req)
            : null;
        // With neither scope held, the session's activity gate is awaited directly.
        if (openSocialOwner is null && activityOwner is null)
            await session.ActivityGate.WaitAsync();
        // Notices are collected only under a social owner, for flushing after release.
        var notices = openSocialOwner is not null
            ? new OwnerNotices(openSocialOwner.Context)
            : null;

        Exception? error = null;
        try
        {
            var current = this._deadlines.IsCurrent(session, deadline);
            if (current && session.ActivitiesReady
                        && session.NewActivities != null)
            {
                await this.SettleEveExpiredAsync(session,
                    deadline);
                // Settling awaits, so the deadline is checked again before the calendar is
                // refreshed and saved.
                current = this._deadlines.IsCurrent(session, deadline);
                if (current)
                    await this.RefreshCalendarAndSaveAsync(session);
            }

            if (current)
            {
                var res = new CommonActivityRes {
                    ActivityId = req.ActivityId,
                    RequestId = req.RequestId,
                    Result = this.ActivityError(session,
                        req.ActivityId),
                };
                // Only the first matching branch runs, and a nonzero ActivityError skips them all
                // and is sent as the result.
                if (res.Result == 0 && req.GetRewardCommon is not null)
                {
                    // A claim whose own ActivityID differs from the request's, such as 5 against
                    // 7, yields 82 without claiming.
                    res.Result = req.GetRewardCommon.ActivityID
                                 == req.ActivityId
                        ? await this.ClaimCoreAsync(session,
                            req.GetRewardCommon)
                        : 82;
                    res.GetRewardCommon = new NewActivityGetRewardCommonResp
                    {
                        Result = res.Result,
                    };
                }
                else if (res.Result == 0 && req.LevelAwardGetReward
                         is not null)
                {
                    res.Result = await this.ClaimSimpleAsync(session,
                        req.ActivityId,
                        req.LevelAwardGetReward
                           .LevelAwardCfgId);
                    res.LevelAwardGetReward = new GetThreeDayLevelAwardRsp();
                }
                else if (res.Result == 0 && req.FunctionPreviewGetReward
                         is not null)
                {
                    res.Result = await this.ClaimSimpleAsync(session,
                        req.ActivityId,
                        req.FunctionPreviewGetReward
                           .FunctionPreviewCfgId,
                        true);
                    res.FunctionPreviewGetReward = new GetThreeDayFunctionPreviewAwardRsp();
                }
                else if (res.Result == 0 && req.ActivityId == 118)
                {
                    // Activity 118 goes to the defense handler, whose response replaces the one
                    // built above.
                    res = await this._defense.HandleAsync(session,
                        req);
                }
                else if (res.Result == 0)
                {
                    // Pass, month card and adventure handlers are tried in that order until one
                    // accepts, and if none does the result is 82.
                    if (!await this.HandlePassCommonAsync(session, req,
                            res)
                        && !await this.HandleMonthCardCommonAsync(session, req,
                            res)
                        && !await this.HandleAdventureCommonAsync(session, req,
                            res))
                        res.Result = 82;
                }

                // A deadline that went stale during a claim or sync means the reply is silently
                // not sent.
                current = this._deadlines.IsCurrent(session, deadline);
                if (current && session.ActivitiesReady)
                {
                    await this.SyncAsync(session);
                    current = this._deadlines.IsCurrent(session, deadline);
                }
                if (current)
                    await session.SendGameAsync(Common,
                        res);
            }
        }
        catch (Exception ex)
        {
            // The exception is held rather than rethrown so that the release steps below still
            // run.
            error = ex;
        }

        // Notices, gate and scopes are released before the notices are flushed.
        notices?.Dispose();
        session.ActivityGate.Release();
        activityOwner?.Dispose();
        openSocialOwner?.Dispose();

        if (notices is not null)
        {
            try
            {
                // A flush failure is only logged and never replaces an error from the main body.
                await notices.FlushAsync();
            }
            catch (Exception ex)
            {
                this._log.LogWarning(ex,
                    "Committed activity notice failed for {Role}",
                    session.Role?.Id);
            }
        }
        // Rethrows the held exception with its original stack trace.
        if (error is not null)
            ExceptionDispatchInfo.Capture(error).Throw();
    }
}
