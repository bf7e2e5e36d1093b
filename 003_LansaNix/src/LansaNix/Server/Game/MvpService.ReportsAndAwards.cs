/*
 * Builds MVP boss scoreboards and death reports, loads and saves each MVP config's state and each
 * player's daily counters, pays frozen award obligations, and turns skill config into boss skill
 * plans. Scores gives each player rank points per stat category, and StoreReports combines those
 * points with a team ranking to keep one report per rank type for each recorded death time. States
 * builds the config-backed state dictionary once and merges persisted phases, death times and
 * cooldowns into it and into _lastDeath. Boss skill plans are resolved once per NPC and cached in
 * _plans.
 */
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Maps;
using LansaNix.Server.Net;
using LansaNix.Server.Game.Ownership;

namespace LansaNix.Server.Game;

public sealed partial class MvpService : IGameTicker
{
    /// <summary>
    /// Every player with a stat starts at zero, then gains or loses the MVPScoreConfig value for
    /// their rank in each of four categories.
    /// </summary>
    Dictionary<long, long> Scores(State st)
    {
        var score = st.Stats.Keys.ToDictionary(id => id, _ => 0L);

        void Rank(Func<Stat, long> value, string field, bool ascending, int sign)
        {
            // Players whose value is zero or less get no rank. For example, Attack values 500, 300
            // and 0 give ranks 1 and 2, and the third player gets nothing for Attack.
            var ranked = st.Stats.Where(kv => value(kv.Value) > 0);
            ranked = ascending ? ranked.OrderBy(kv => value(kv.Value)) : ranked.OrderByDescending(kv => value(kv.Value));
            var rank = 0;
            foreach (var item in ranked)
            {
                rank++;
                // Ranks above 500 all reuse row 500. A rank with no config row adds nothing.
                if (_data.Row("MVPScoreConfig", Math.Min(rank, 500)) is { } row)
                    score[item.Key] += sign * GameData.Int(row, field);
            }
        }

        Rank(s => s.Attack, "_iDemage", false, 1);
        Rank(s => s.BeAttack, "_iDemageSuffer", false, 1);
        Rank(s => s.Cure, "_iHeal", false, 1);
        // Deaths are ranked ascending with sign -1, so the player with the fewest deaths gets rank
        // 1, and the row value is subtracted rather than added.
        Rank(s => s.Dead, "_iDeath", true, -1);
        return score;
    }

    /// <summary>
    /// Builds one report for each MVPRankType value and stores it under the death time.
    /// Per-category reports re-rank teams by that stat, while Total keeps the order of the given
    /// team ranking.
    /// </summary>
    void StoreReports(State st, long killer, long deadMs, long rarePlayer, long rareTeam,
        Dictionary<long, long> scores, List<RankedTeam> ranked, Dictionary<long, List<MVPPlayerAwardItem>> awards)
    {
        foreach (MVPRankType rank in Enum.GetValues<MVPRankType>())
        {
            // Total, and any other enum value without a case, read as zero here. Total uses team
            // and player scores instead.
            Func<Stat, long> value = rank switch
            {
                MVPRankType.Attack => s => s.Attack,
                MVPRankType.BeAttack => s => s.BeAttack,
                MVPRankType.Cure => s => s.Cure,
                MVPRankType.Dead => s => s.Dead,
                _ => _ => 0
            };
            // Floored at 1 so the share fields below never divide by zero.
            long total = Math.Max(1, st.Stats.Values.Sum(value));
            var report = new MVPReportRankInfo
            {
                CfgId = st.Def.CfgId, Tp = rank, FirstPlayerId = st.FirstPlayer,
                EndPlayerId = killer, TimeStamp = deadMs, DeadMs = deadMs,
                RarePlayerId = rarePlayer, RareTeamId = rareTeam
            };
            var teams = rank == MVPRankType.Total ? ranked : ranked
                .OrderByDescending(t => t.Members.Sum(m => value(st.Stats[m]))).ToList();
            // At most 100 teams go into each report.
            foreach (var team in teams.Take(100))
            {
                // Param2 is a share in hundredths of a percent. For example, a team value of 250
                // out of 1000 gives 2500. For Total it is instead 0 if the team decayed and 1
                // otherwise, and for Dead it is always 0.
                long teamValue = rank == MVPRankType.Total ? team.Score : team.Members.Sum(m => value(st.Stats[m]));
                var teamInfo = new MVPReportTeamInfo
                {
                    TeamId = team.Key, LeaderId = team.Leader, Param1 = teamValue,
                    Param2 = rank == MVPRankType.Total ? team.Decayed ? 0 : 1 : rank == MVPRankType.Dead ? 0 : teamValue * 10000 / total
                };
                foreach (long m in team.Members)
                {
                    // For Total, Param1 is the player's combined score, or 0 if the player has no
                    // score. For other ranks it is the raw stat.
                    long playerValue = rank == MVPRankType.Total ? scores.GetValueOrDefault(m) : value(st.Stats[m]);
                    var playerInfo = new MVPReportPlayerInfo
                    {
                        PlayerId = m, Param1 = playerValue,
                        Param2 = rank == MVPRankType.Total || rank == MVPRankType.Dead ? 0 : playerValue * 10000 / total
                    };
                    // The player's award items are repeated in every rank's report.
                    playerInfo.Items.AddRange(awards.GetValueOrDefault(m) ?? new());
                    teamInfo.Players.Add(playerInfo);
                }
                report.Teams.Add(teamInfo);
            }
            // Overwrites any earlier report for the same death time and rank.
            st.Reports[(deadMs, rank)] = report;
        }

        // Keys are copied with ToList before removal, so the dictionary is not changed while it is
        // being enumerated. A report survives only while its death time is still in st.DeadMs.
        foreach (var stale in st.Reports.Keys.Where(k => !st.DeadMs.Contains(k.DeadMs)).ToList())
            st.Reports.Remove(stale);
    }

    /// <summary>
    /// Searches public states and every line state for a non-retired state holding this exact unit
    /// instance. It yields null when _states has not been built.
    /// </summary>
    MvpService.State? Owner(MonsterUnit m) => _states?.Values
        .Concat(_lineStates.Values.SelectMany(v => v.Values))
        .FirstOrDefault(st => !st.Retired && ReferenceEquals(st.Unit, m));

    /// <summary>
    /// The team and leader are captured when the stat is first created and are not refreshed later.
    /// </summary>
    Stat StatOf(State st, long role)
    {
        if (!st.Stats.TryGetValue(role, out var s))
        {
            var (team, leader) = _teams.TeamOf(role);
            st.Stats[role] = s = new Stat { TeamId = team, Leader = leader };
        }
        return s;
    }

    /// <summary>
    /// Falls back to the numeric id as text when the NPC has no config row.
    /// </summary>
    string NpcName(int npcId)
        => _data.Row("NPCConfig", npcId) is { } n ? _data.TextOf(n, "_kName") : npcId.ToString();

    /// <summary>
    /// Message arguments go into ParamList under keys 1 to n. Only sessions with a role in the same
    /// world scene receive the notice.
    /// </summary>
    async Task BroadcastAsync(RuntimeMapKey runtime, int chatId, params string[] args)
    {
        var ntf = new SystemBoardCastMsgNtf { Source = MsgSource.System, ChatId = chatId };
        for (int i = 0; i < args.Length; i++)
            ntf.ParamList[i + 1] = new ChatParameter { Params = { args[i] }, Type = ChatParamType.ChatParamString };
        await RoleFanout.EachAsync(_sessions.All()
            .Where(p => p.Role is not null && p.WorldScene == runtime.WorldScene),
            p => p.SendGameAsync(SystemBroadcast, ntf));
    }

    /// <summary>
    /// Rows with id 0, or whose NPC is missing from NPCConfig, are skipped. Refresh time is floored
    /// at 60 seconds and then converted to milliseconds, so a value of 30 becomes 60000.
    /// </summary>
    Dictionary<int, State> States()
    {
        if (_states is not null) return _states;
        var built = new Dictionary<int, State>();
        foreach (var row in _data.Table("MVPConfig").Values)
        {
            int id = (int)GameData.Int(row, "_iID"), npc = (int)GameData.Int(row, "_iNPCID");
            if (id == 0) continue;
            if (_data.Row("NPCConfig", npc) is not { } monster) continue;
            var def = new Def(id, npc, GameData.Int(row, "_iMapID"),
                (int)(GameData.Int(monster, "_iLevel") + GameData.Int(row, "_iLevelDiff")),
                Math.Max(60, GameData.Int(row, "_iRefreshTime")) * 1000,
                GameData.Int(row, "_iFirstDamageAward"), GameData.Int(row, "_iLastDamageAward"),
                GameData.Int(row, "_iTeamAward"), GameData.Int(row, "_iPartAward"),
                GameData.Int(row, "_iRareAward"), (int)GameData.Int(row, "_iRareRewardProbability"));
            built[id] = new State { Def = def, Runtime = RuntimeMapKey.Public(def.MapId),
                StateTimeMs = MonsterService.NowMs };
        }
        foreach (var persisted in _accounts.ReadSync<List<MvpStateRow>>(new MvpReadPlan(MvpReadKind.States, 0)))
        {
            if (built.TryGetValue(persisted.Config, out var st))
            {
                // A stored phase of 6 means Reborn, and any other value means Born.
                st.Phase = persisted.Phase == 6 ? MVP_STATE.Reborn : MVP_STATE.Born;
                st.StateTimeMs = persisted.Time;
                // Death times are stored as comma-separated milliseconds, the same format
                // SaveStateAsync writes.
                st.DeadMs.AddRange(persisted.Dead.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(long.Parse));
            }
        }
        foreach (var cooldown in _accounts.ReadSync<List<(int Config, long Time)>>(new MvpReadPlan(MvpReadKind.Cooldowns, 0)))
            _lastDeath[cooldown.Config] = cooldown.Time;
        // For Reborn states, _lastDeath keeps whichever is later: the stored cooldown or the state
        // time.
        foreach (var dead in built.Values.Where(st => st.Phase == MVP_STATE.Reborn))
            _lastDeath[dead.Def.CfgId] = Math.Max(_lastDeath.GetValueOrDefault(dead.Def.CfgId), dead.StateTimeMs);
        // Cached only after all loading finishes, so later calls return it immediately.
        _states = built;
        _log.LogInformation("MVP: {Count} field MVPs", built.Count);
        return built;
    }

    async Task SaveStateAsync(State st, MVP_STATE phase, long time, bool onlyIfReborn = false)
    {
        // The public line is production state. Transient lines retain volatile stats/rank for a running copy only.
        if (st.Runtime.LineNumber == 1)
        using (await (_loop.Owners?.EnterAsync("mvp/state",
                    ReservationKey.Entity("mvp_state", st.Def.CfgId.ToString(System.Globalization.CultureInfo.InvariantCulture), "state"))
                  ?? Task.FromResult<LegacyOwnerScope?>(null)))
        {
            // Checked after the reservation is taken, so the phase cannot change between the check
            // and the write. Returning here leaves the phase untouched.
            if (onlyIfReborn && st.Phase != MVP_STATE.Reborn) return;
            var plan = new RoleItemPlanBuilder(_accounts);
            plan.Add(new MvpWritePlan(st.Def.CfgId, (int)phase, time, string.Join(',', st.DeadMs)));
            await plan.CommitAsync(_accounts, "mvp/state");
        }
        else if (onlyIfReborn && st.Phase != MVP_STATE.Reborn) return;
        st.Phase = phase;
        st.StateTimeMs = time;
    }

    /// <summary>
    /// Returns the counters and whether they were reset and so need saving.
    /// </summary>
    async Task<(MVPPlayerInfo Info, bool Persist)> LoadCountersAsync(long player)
    {
        var info = new MVPPlayerInfo { PlayerId = player };
        if (await _accounts.ReadAsync<MvpCounterRow>(new MvpReadPlan(MvpReadKind.Counters, player)) is { } row)
        {
            info.FirstNum = row.First; info.EndNum = row.End; info.JoinNum = row.Join;
            info.TeamNum = row.Team; info.LastTime = row.Last;
        }
        var now = DateTime.Now;
        // The reset boundary is today at ResetHour local time, or yesterday's boundary if that
        // hour has not come yet. With ResetHour 5 at 03:00, the boundary is 05:00 the day before.
        var daily = now.Date.AddHours(ResetHour); if (now < daily) daily = daily.AddDays(-1);
        if (DateTimeOffset.FromUnixTimeMilliseconds(info.LastTime).LocalDateTime < daily)
        {
            info.FirstNum = info.EndNum = info.JoinNum = info.TeamNum = 0;
            info.LastTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            return (info, true);
        }
        return (info, false);
    }

    static MvpCounterRow CounterRow(MVPPlayerInfo info) => new(
        info.FirstNum, info.EndNum, info.JoinNum, info.TeamNum, info.LastTime);

    /// <summary>Released SceneRoleMVPManager reconnect path: replay immutable
    /// frozen award work if no historical item was emitted.</summary>
    internal Task<LansaNix.Server.Game.Ownership.ReservationKey[]> LoginKeysAsync(long roleId)
        => _awardObligations.LoginKeysAsync(roleId);
    /// <summary>
    /// RecoverAsync lets exceptions reach the caller, while TryDeliverPendingAsync logs them.
    /// Cancellation is always passed on.
    /// </summary>
    public Task RecoverAsync(GameSession session) => DeliverPendingAsync(session);
    async Task TryDeliverPendingAsync(GameSession session)
    {
        try { await DeliverPendingAsync(session); }
        catch (Exception e) when (e is not OperationCanceledException)
        { _log.LogError(e, "MVP reward remains durable and pending for role {Role}", session.Role?.Id); }
    }

    async Task DeliverPendingAsync(GameSession session)
    {
        var role = session.Role?.Id;
        // Delivery is skipped when there is no role, no progress, or the owner is waiting for
        // recovery.
        if (role is null || session.Progress is null ||
            session.Owner?.State == LansaNix.Server.Game.Ownership.RoleOwnerState.RecoveryRequired) return;
        var attachment = session.Attachment;
        // The captured attachment makes delivery stop once the session reattaches or its
        // attachment is cancelled.
        await _awardObligations.DeliverPendingAsync(session, role.Value, () =>
        ReferenceEquals(session.Attachment, attachment) && attachment?.Cancelled != true);
    }

    async Task<bool> PayAsync(GameSession session, MvpObligationRow row)
    {
        var attachment = session.Attachment;
        using (await CharacterService.Lock(session, [RoleObligations<MvpObligationRow>.Key(row.SourceKey)]))
        {
            // A row belonging to another role is not paid.
            if (session.Role?.Id != row.PlayerId) return false;
            var grants = System.Text.Json.JsonSerializer.Deserialize<AwardGrant[]>(row.Awards)
                ?? throw new System.IO.InvalidDataException("Invalid frozen MVP award obligation.");
            // An economy record is built only when some grant entry is neither 100 nor 101. It is
            // identified by the source key, the player and a SHA-256 hash of the award JSON.
            var economy = grants.Any(g => g.Entry is not 100 and not 101)
                ? LansaNix.Server.Economy.EventEconomy.ForRole(
                    _data, session, "mvp-delivery", "mvp/delivery/" + row.SourceKey, Array.Empty<(int,long)>(), Array.Empty<AwardGrant>(),
                    (row.SourceKey, row.PlayerId, Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(row.Awards))))
                : null;
            // The delivery plan joins the same builder, so marking the obligation delivered and
            // granting the awards commit together.
            if (!await _character.ApplyAwardAsync(session, new AwardPlan(0, 0, grants), 0, null, null, null, 1, null, null, null,
                    builder => { builder.Add(RoleObligations<MvpObligationRow>.DeliverPlan(row));
                        if (economy is not null) builder.WithEventEconomy(economy); }, true)) return false;
        }
        // The result notice and task refresh go only to the same role on the same uncancelled
        // attachment.
        if (session.Role?.Id != row.PlayerId || !ReferenceEquals(session.Attachment, attachment) || attachment?.Cancelled == true) return false;
        await session.SendGameAsync(ResultNtf, MVPResultNtf.Parser.ParseFrom(row.Result));
        await _tasks.RefreshAsync(session);
        return true;
    }

    /// <summary>
    /// Matches a skill that is either the primary or the phase id of any pair for this boss.
    /// </summary>
    internal static bool OwnsSkill(int bossNpc, int skill)
        => BossSkillIds.TryGetValue(bossNpc, out var pair) &&
           Array.Exists(pair, p => p.Primary == skill || p.Phase == skill);
    internal IReadOnlyList<BossSkillPlan> Plans(int bossNpc)
    {
        // Resolved on first request, then served from the cache.
        if (_plans.TryGetValue(bossNpc, out var plans)) return plans;
        _plans[bossNpc] = plans = ResolveBossSkills(_data, bossNpc);
        return plans;
    }

    // Field BossMgr produces one action per skill on its normal skill-time list.
    internal static List<BossSkillPlan> ResolveBossSkills(GameData data, int bossNpc)
    {
        // Each skill gets at most one plan, and the first match wins: NPC type 1 makes a summon,
        // NPC type 4 with a phase skill row makes a field, and otherwise the first _kBuff2 entry
        // with a positive buff makes a self-buff. Skills without config are skipped.
        var plans = new List<BossSkillPlan>();
        if (!BossSkillIds.TryGetValue(bossNpc, out var ids)) return plans;
        foreach (var (primary, phase) in ids)
            if (data.Row("SkillConfig", primary) is { } row)
            {
                int cd = (int)GameData.Int(row, "_iCD");
                // Action time is floored at 300.
                int duration = (int)Math.Max(300, GameData.Int(row, "_iActionTime"));
                // Only the first value of each list is used, and 0 when the list is empty.
                int pubCd = Ints(row, "_iPubCD").FirstOrDefault();
                int npc = Ints(row, "_kLogicData").FirstOrDefault();
                var npcRow = npc > 0 ? data.Row("NPCConfig", npc) : null;
                long npcType = npcRow is { } n ? GameData.Int(n, "_iNPCType") : 0;
                if (npcType == 1)
                    plans.Add(new BossSkillPlan(primary, BossSkillKind.Summon, cd, duration, pubCd, MinionOf(data, npcRow!.Value, npc)));
                else if (npcType == 4 && data.Row("SkillConfig", phase) is { } phaseRow)
                    plans.Add(new BossSkillPlan(primary, BossSkillKind.Field, cd, duration, pubCd, null, FieldOf(data, row, phaseRow, npc)));
                else if (BuffTuples(row, "_kBuff2").FirstOrDefault() is var buff && buff.Buff > 0)
                    plans.Add(new BossSkillPlan(primary, BossSkillKind.SelfBuff, cd, duration, pubCd, null, null, buff.Buff, buff.DurationMs));
            }
        return plans;
    }

    /// <summary>
    /// Minion lifetime comes from a positive SelfDestructBuff born buff. Failing that, it is the
    /// replacement skill's first description parameter in seconds times 1000, and failing that,
    /// DefaultMinionLifeMs.
    /// </summary>
    static MinionPlan MinionOf(GameData data, JsonElement npcRow, int npc)
    {
        int replacement = (int)GameData.Int(npcRow, "_kRespawnSkill");
        var skill = replacement > 0 ? data.Row("SkillConfig", replacement) : null;
        int life = (int)BornBuffs(npcRow).Where(b => b.Item1 == SelfDestructBuff && b.Item2 > 0).Select(b => b.Item2).FirstOrDefault();
        if (life == 0 && skill is { } s && DescParam(s, 1) is > 0 and var seconds) life = (int)(seconds * 1000);
        // Range is divided by 100, so 350 becomes 3.5. The target maximum is at least 1, and all
        // skill fields are 0 when there is no replacement skill.
        return new(npc, SummonCount, life > 0 ? life : DefaultMinionLifeMs,
            skill is null ? 0 : replacement, skill is null ? 0 : (float)Ints(skill.Value, "_kRange").FirstOrDefault() / 100f,
            skill is null ? 0 : (int)Math.Max(1, GameData.Int(skill.Value, "_iTargetMax")));
    }
}
