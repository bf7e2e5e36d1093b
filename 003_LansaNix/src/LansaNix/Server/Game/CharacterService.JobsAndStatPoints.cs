using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Security.Cryptography;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Economy;
using LansaNix.Server.Net;
using Romsg;

namespace LansaNix.Server.Game;

/// <summary>Level/exp and stat allocation (CharacterSystem CM, main + 0x691/0x692):
/// re-derived base info + EntityBaseChange views, per-plan spending (12@0xc9cfe0),
/// exp->level tables, plus the 8bb3b8 stat plan store (12@0xc89668).</summary>
public sealed partial class CharacterService
{
    public List<Func<GameSession, Task>> JobChanged { get; } = [];
    internal string RewardRealmId => _roles.RewardRealmId;
    internal Task<bool> RewardSourceCommittedAsync(string sourceKey) => _roles.RewardSourceCommittedAsync(sourceKey);
    public async Task<string> AddStatPointsAsync(GameSession session, int points)
    {
        using var _ = await LockAsync(session);
        var progress = CloneProgress(session.Progress);
        // Negative points may be given, but the bonus pool never drops below -48.
        progress.BonusPoints = Math.Max(-48, progress.BonusPoints + points);
        await CommitCharacterAsync(session, "gm-stat-points", null, progress);
        await SendStatPlanAsync(session);
        foreach (var observer in StateChanged) observer(session);
        return $"{TotalPoints(progress) - UsedPoints(progress)} free stat points.";
    }
    private void SkipFreeJobLevels(RoleProgress p)
    {
        var maxLevel = MaxJobLevel(p.Career);
        // Stops at the job cap, at a missing row, or at the first row with non-zero exp, so a job
        // with no empty rows keeps its level.
        while (p.JobLevel < maxLevel)
        {
            // Official CGame::RoleEntity::SetJobExp and OnSvrNotifyJobLv both skip
            // any _iJobeExp == 0 rows.  Jump only the empty rows below the saved
            // exp; do not reset any exp already in the saved row.
            var row = JobLvRow(p.Career, p.JobLevel);
            if (row is not { } r || GameData.Int(r, "_iJobeExp") != 0) break;
            p.JobLevel++;
        }
    }

    private async Task AfterLevelChangeAsync(GameSession session, Func<bool>? stillOwner = null, bool persist = true, bool levelUp = false)
    {
        // Level-up restores HP/SP to max (official MapObject.cs OnRefreshEntity SetLevel + Full).
        // Clear the overrides; CurrentHp/CurrentSp falls back to MaxHp/MaxSp via the
        // existing ?? fallback in BuildBaseInfo/MapService.PlayerPublic.
        if (levelUp && !session.Dead)
        {
            session.CurrentHp = null;
            session.CurrentSp = null;
        }
        if (persist) Save(session);
        // Level/exp changes rebuild the visual and synced base info. Movement speed comes
        // only from stat attrPoint notify 0x11 and PropertyUpdate; do not re-emit 0x11 for
        // a level or exp change, and never send a stale snapshot after an await.
        await SyncAsync(session, RoleBaseInfoSync, BuildBaseInfo(session));
        // Each await may let another request take ownership of the session; once stillOwner
        // reports false, no further sync or observer runs. A null stillOwner never stops the
        // sequence.
        if (stillOwner?.Invoke() == false) return;
        // 0x20f 0x52a: full plan list (CharacterSystem,userCmd.json: RoleAllPlan).
        await SendStatPlanAsync(session);
        if (stillOwner?.Invoke() == false) return;
        await SendStatsAsync(session);
        if (stillOwner?.Invoke() == false) return;
        foreach (var observer in ProgressHandlers)
        {
            await observer(session);
            if (stillOwner?.Invoke() == false) return;
        }
        foreach (var observer in StateChanged) observer(session);
    }

    public async Task TransformJobAsync(GameSession session, PlayerTransformJobReq req)
    {
        using (await LockAsync(session))
        {
            var error = TransformJobError(session, req.JobId);
            _logger.LogInformation("{Name} job change {From} -> {To}: {Result}", session.Role.Name,
                session.Progress.Career, req.JobId, error == 0 ? "ok" : error.ToString());
            if (error == 0) await CommitJobAsync(session, req.JobId, 1);
            await session.SendGameAsync(PlayerTransformJob, new PlayerTransformJobResp { Result = error, JobId = req.JobId });
            if (error != 0) return;
            await PublishJobAsync(session);
        }
        // Catch-up payment and observers run after the lock is released, so they see the committed
        // job rather than the pre-change state.
        await PayJobExpCatchUpAsync(session);
        foreach (var observer in ProgressHandlers) await observer(session);
        foreach (var observer in JobChanged) await observer(session);
    }

    public async Task<string> SetJobAsync(GameSession session, int career)
    {
        if (_data.Row("JobConfig", career) is null) throw new ArgumentException("unknown job");
        using (await LockAsync(session))
        {
            // The current job level is carried over but clamped to the new job's cap;
            // SkipFreeJobLevels may then raise it past empty rows.
            await CommitJobAsync(session, career, Math.Min(session.Progress.JobLevel, MaxJobLevel(career)));
            await session.SendGameAsync(PlayerTransformJob, new PlayerTransformJobResp { Result = 0, JobId = career });
            await PublishJobAsync(session); // level, ChangeJob, MapSession::ForceFixPos, etc.
        }
        await PayJobExpCatchUpAsync(session); // official: OnChangeJob / OnSeverJobLevelUpgrated pay skipped job rows
        foreach (var observer in ProgressHandlers) await observer(session);
        foreach (var observer in JobChanged) await observer(session);
        return $"Job {career} {_data.TextOf(_data.Row("JobConfig", career)!.Value, "_iName")}".TrimEnd();
    }
    /// <summary>The official Role::TransformJob condition (job2_response_error_code_hash).</summary>
    private int TransformJobError(GameSession session, int jobId)
    {
        var progress = session.Progress;
        if (_data.Row("JobConfig", jobId) is not { } job) return ErrJobNotExist;
        if (GameData.Int(job, "_iParentId") != progress.Career || GameData.Int(job, "_iNotTransformJob") != 1)
            return ErrJobCannotAdvance;
        var sex = GameData.Int(job, "_iGenderLimit");
        // A gender limit of 0, or a role sex of 0, matches any sex; otherwise both must be equal.
        if (sex != 0 && session.Role.Sex != 0 && session.Role.Sex != sex) return ErrJobCannotAdvance;
        // Ranks absent from TransformJobLevelLimit have no base or job level requirement.
        if (TransformJobLevelLimit.TryGetValue((int)GameData.Int(job, "_iJobRank"), out var min))
        {
            if (progress.Level < min.Item1) return ErrJobBaseLevel;
            if (progress.JobLevel < min.Item2) return ErrJobJobLevel;
        }
        return 0;
    }
    private async Task CommitJobAsync(GameSession session, int career, int jobLevel)
    {
        var source = CloneProgress(session.Progress);
        source.Career = career;
        source.JobLevel = jobLevel;
        source.JobExp = 0;
        // Official JobConfig uses _iJobeExp == 0 exactly for an empty next level.
        SkipFreeJobLevels(source);
        // RolePropertyData::SetInitPropAndLev applies and saves the level change before
        // the catch-up pass runs, so the corresponding server baseline is current.
        await CommitCharacterAsync(session, "job", null, source, null, () =>
        {
            session.Role = session.Role with { Career = career };
            // Falls back to 700 when the job has no speed attribute.
            session.Speed = _data.JobAttributes(career).GetValueOrDefault(Speed, 700);
        });
    }
    private async Task PublishJobAsync(GameSession session)
    {
        Refresh(session);
        await SyncAsync(session, RoleBaseInfoSync, BuildBaseInfo(session));
        var entity = RoleSessionService.PlayerEntity(session);
        entity.NotifyType = EntityBase.Types.NotifyType.Base; // 31_role_base.lua
        await ToSelfAndViewersAsync(session, EntityBaseChange, entity);
        await SendStatsAsync(session);
    }
    public async Task<string> SetSpeedAsync(GameSession session, long speed)
    {
        using var _ = await LockAsync(session);
        session.SpeedBonus = 0;
        // The bonus is the difference from the computed stat speed, so the effective speed equals
        // the requested value; a speed of 0 or less only clears the override.
        if (speed > 0) session.SpeedBonus = speed - Stats(session)[Speed];
        await SendStatsAsync(session);
        return $"Speed {session.Speed} ({session.Speed / 100d:F2} m/s); run animation from 875.";
    }
    public async Task AllocateAsync(GameSession session, AllocateAttrPointReq req)
    {
        using var _ = await LockAsync(session);
        var progress = CloneProgress(session.Progress);
        var plans = session.StatPlans.Info.Clone();
        if (!plans.AllPlanBaseProperty.TryGetValue(req.PlanIndex, out var selected))
        {
            await session.SendGameAsync(AllocateAttrPoints, new AllocateAttrPointRsp { Result = 82, PlanIndex = req.PlanIndex });
            return;
        }

        // Work from the selected plan, never from the live role stats. The option row
        // chooses its preset/custom page. Custom editing starts from the previously
        // saved custom page, while this client snapshot id (...+300 -> ...+8137)
        // stores a preset or verified custom result; never copy its stale live stats
        // into an omitted custom assignment.
        var baseStats = Enumerable.Range(1, 6).Select(id => selected.BaseProperty.GetValueOrDefault(id, 1)).ToArray();
        var stats = (int[])baseStats.Clone();
        foreach (var (id, value) in req.Points) if (id is >= 1 and <= 6) stats[id - 1] = value;
        // A request is refused if any key lies outside 1..6, any resulting stat falls outside
        // 1..MaxStat, or the summed StatCost exceeds the progress budget; omitted ids keep the
        // plan's saved value.
        var ok = req.Points.Keys.All(k => k is >= 1 and <= 6) &&
            stats.All(v => v is >= 1 and <= MaxStat) &&
            stats.Sum(StatCost) <= TotalPoints(progress);
        if (ok)
        {
            // Cost/remaining must reflect the full submitted plan immediately; otherwise
            // the client briefly paints 0 remaining before its rebasing sequence lands.
            for (var i = 0; i < 6; i++) selected.BaseProperty[i + 1] = stats[i];
            selected.UsedAttrPoints = stats.Sum(StatCost);
            selected.AttrPoints = TotalPoints(progress) - selected.UsedAttrPoints;
            // Only an edit to the currently selected plan changes the live character stats; other
            // plans are stored without touching progress.
            if (req.PlanIndex == plans.CurPlanIndex) stats.CopyTo(progress.Stats, 0);
        }
        _logger.LogInformation("{Name} allocates stats {Stats}: {Result}", session.Role.Name,
            string.Join(',', stats), ok ? "ok" : "refused");
        // Official clients rebase their remaining preview after each manually adjusted
        // attribute, including intermediate states that exceed the current pool; only a
        // state that is actually beyond the bound may be rejected.
        // The client's save_role_plan sequence allocates each plan before updating CurPlanIndex;
        // persist both the authoritative character stats and its selected plan.
        var code = ok ? 0 : stats.Sum(StatCost) > TotalPoints(progress) ? 200 : 82;
        if (ok)
        {
            // The current plan is rebuilt from progress even when a different plan was edited, so
            // the stored selected plan always matches the saved character stats.
            plans.AllPlanBaseProperty[plans.CurPlanIndex] =
                CurrentPlan(progress, plans.AllPlanBaseProperty[plans.CurPlanIndex]);
            await CommitStatsAsync(session, "stat-allocate", progress, plans);
        }
        await session.SendGameAsync(AllocateAttrPoints, new AllocateAttrPointRsp { Result = code, PlanIndex = req.PlanIndex, PlanBaseProperty = selected.Clone() });
        if (!ok) return;
        await SendStatPlanAsync(session);
        if (req.PlanIndex == plans.CurPlanIndex) await SendStatsAsync(session, true);
        foreach (var observer in ProgressHandlers) await observer(session);
        foreach (var observer in StateChanged) observer(session);
    }
    // ResetAttrPointReq 0xc6a -> ResetAttrPointResp 0x7b0d; server-pushed script interface "Attr.ResetAttrPoint".
    public async Task ResetStatsAsync(GameSession session, ResetAttrPointReq? req = null)
    {
        using var _ = await LockAsync(session);
        var progress = CloneProgress(session.Progress);
        var plans = session.StatPlans.Info.Clone();
        var index = req?.PlanIndex ?? plans.CurPlanIndex;
        if (!plans.AllPlanBaseProperty.TryGetValue(index, out var plan))
        {
            await session.SendGameAsync(ResetAttrPoints, new ResetAttrPointResp { Result = 82, PlanIndex = index });
            return;
        }

        // Reset sets all six base values to 1, the zero-investment value, and refunds the full
        // budget to the plan.
        for (var i = 1; i <= 6; i++) plan.BaseProperty[i] = 1;
        plan.AttrPoints = TotalPoints(progress);
        plan.UsedAttrPoints = 0;
        // Only resetting the selected plan resets the live stats; other plans are reset in storage
        // alone.
        if (index == plans.CurPlanIndex) Array.Fill(progress.Stats, 1);
        plans.AllPlanBaseProperty[plans.CurPlanIndex] =
            CurrentPlan(progress, plans.AllPlanBaseProperty[plans.CurPlanIndex]);
        await CommitStatsAsync(session, "stat-reset", progress, plans);
        await session.SendGameAsync(ResetAttrPoints, new ResetAttrPointResp { Result = 0, PlanIndex = index, PlanBaseProperty = plan.Clone() });
        await SendStatPlanAsync(session);
        if (index == plans.CurPlanIndex) await SendStatsAsync(session, true);
        foreach (var observer in ProgressHandlers) await observer(session);
        foreach (var observer in StateChanged) observer(session);
    }
    private void LoadStatPlans(GameSession session)
    {
        var info = session.StatPlans.Info;
        // An out-of-range saved index falls back to plan 0, so the lookup of the selected plan
        // below always succeeds after the five slots are filled.
        if (info.CurPlanIndex is < 0 or >= StatPlanCount) info.CurPlanIndex = 0;
        for (var i = 0; i < StatPlanCount; i++)
            if (!info.AllPlanBaseProperty.TryGetValue(i, out var plan))
            {
                plan = new()
                {
                    AttrPoints = TotalPoints(session.Progress)
                };
                // Official RoleAllPlan always carries six base values (StatToTotal
                // *reads* them); 1 is the zero-investment preset, never 0.
                for (var id = 1; id <= 6; id++) plan.BaseProperty[id] = 1;
                info.AllPlanBaseProperty[i] = plan;
            }
        // Custom plans store only six base values in the protobuf. Rebuild totals from
        // the saved character before exposing or reusing the current selected plan.
        var selected = CurrentPlan(session.Progress, info.AllPlanBaseProperty[info.CurPlanIndex]);
        info.AllPlanBaseProperty[info.CurPlanIndex] = selected;
    }
    private void RefreshPlanBudgets(BaseAttrInfo info, RoleProgress progress)
    {
        var budget = TotalPoints(progress);
        foreach (var plan in info.AllPlanBaseProperty.Values)
        {
            // Plans that do not hold exactly six base values are left with their stored totals.
            if (plan.BaseProperty.Count != 6) continue; // never invent preset ids 7..48
            var used = Enumerable.Range(1, 6).Sum(i => StatCost(plan.BaseProperty.GetValueOrDefault(i)));
            plan.UsedAttrPoints = used;
            // Remaining points are clamped at 0, so a plan that overspends after the budget shrank
            // shows 0 rather than a negative count.
            plan.AttrPoints = Math.Max(0, budget - used);
        }
    }
    private void SaveStatPlans(GameSession session)
    {
        var info = session.StatPlans.Info;
        var selected = CurrentPlan(session.Progress, info.AllPlanBaseProperty[info.CurPlanIndex]);
        info.AllPlanBaseProperty[info.CurPlanIndex] = selected;
        // The selected plan is refreshed from progress first, so the stored plan bytes and
        // progress agree.
        _roles.SaveStatPlanProgress(session.Role.Id, session.Progress, info.ToByteArray());
    }
}
