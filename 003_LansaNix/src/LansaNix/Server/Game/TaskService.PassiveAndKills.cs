/*
 * Computes task-target progress from a role's live state and credits kill, item-use, craft, totem
 * and guide events to running tasks. PassiveValue maps a target row's kind, held in its first
 * element, to a value read from the session, the game data tables or other services. Kill
 * crediting takes one of two paths. When a monster's reward settlement is staged,
 * GetKillTaskParticipantKeys fixes the sorted participant role ids, and StageKillTaskObligations
 * then precomputes cloned task progress and a persistence plan and chains them onto the
 * settlement's callbacks. Otherwise OnKillAsync progresses each participant directly, with
 * participants drawn from _participants for that monster plus the killer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Google.Protobuf;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class TaskService
{
    /// <summary>
    /// Several kinds yield -1 rather than 0 when their source is absent: pets not loaded, no guild
    /// record, or no battle-merit callback. For example, TSlotRefine with t[1]==0 takes the minimum
    /// refine level over slots 1 to 7, so a single slot with no entry makes the result 0.
    /// </summary>
    private long PassiveValue(GameSession s, long[] t)
    {
        RoleProgress p = s.Progress;
        // TAfkSeconds counts stored seconds only when the record's daily epoch equals the
        // session's current one, so a record from an earlier day reads 0. TCardStars with a
        // one-element target counts every item. Kinds that match no arm are resolved by
        // EventTargetValue.
        return t[0] switch
        {
            TBaseLevel => p.Level,
            TAfkSeconds => s.WildAfk is { } storedAfk && s.Daily?.DailyEpoch == storedAfk.DailyEpoch
                ? storedAfk.ConsumedTodaySeconds : 0,
            TJobRank => _data.Row("JobConfig", p.Career) is { } job
                && GameData.Int(job,"_iJobRank")>=t[1] ? 1 : 0,
            TSkillPoints => _skills.SpentPoints(p),
            TSkillRank => _skills.SpentPoints(p,(int)t[1]),
            TStatPoints => _character.SpentStatPoints(p),
            TTaskDone => IsDelivered(s,t[1])?1:0,
            TJobChange => IsDescendant(p.Career,t[1])?1:0,
            TGuide => s.TaskRuntime.CompletedGuides.Contains(t[1])?1:0,
            TBattleMerit => BattleMeritPoints?.Invoke(s) ?? -1,
            TCardStars => s.Items.LongCount(i => t.Length<2||i.Entry==t[1]),
            TRestrictUse => LifeJobService.DailyEnergyUsed(s,t[1]),
            TRentCareerSpecial => CareerSpecialService.HoldsSubType(s,_data,t[1])?1:0,
            TCollect or TSubmit => _character.CountOf(s,(int)t[1]),
            TLiveness => _character.CountOf(s,5),
            TTowerFloor or TTowerFloorReached => s.Tower is { LayerConfID: > 0 } tower
                && _data.Table("PetFloorConfig").Values.FirstOrDefault(row => GameData.Int(row,"_iId")==tower.LayerConfID)
                    is { ValueKind: JsonValueKind.Object } floor
                ? GameData.Int(floor,"_iFloor") : 0,
            TStrength => s.EquipLevels.Strength.GetValueOrDefault((int)t[1]),
            TCardQuality => s.Items.LongCount(i => i.Entry==t[1]),
            TPetQuality => s.Pets is { } pets
                ? pets.ListPet.Values.LongCount(x => PetQuality(x.PetId)>=t[1]) : -1,
            TPetLevel => s.Pets is { } ownedPets
                ? ownedPets.ListPet.Values.LongCount(x => x.Level>=t[1]) : -1,
            TFriends => FriendCount(s),
            TSlotRefine => t[1]==0
                ? Enumerable.Range(1,7).Min(slot => s.EquipLevels.Refine.GetValueOrDefault(slot))
                : s.EquipLevels.Refine.GetValueOrDefault((int)t[1]),
            TResonance => _character.Resonance(s,"RefiningEffectTable"),
            TTotalRefine => Enumerable.Range(1,7).Sum(slot => s.EquipLevels.Strength.GetValueOrDefault(slot)),
            TPetsDeployed => s.Pets?.SetupPlans.GetValueOrDefault(s.Pets.CurrentPlan)?.SetUpPets.Values.LongCount(id => id!=0) ?? 0,
            TTotemQuality => TotemService.Deployed(s,_data).LongCount(i => ItemQuality(i.Entry)>=t[1]),
            TEchoQuality => EmblemService.Worn(s).LongCount(i => ItemQuality(i.Entry)>=t[1]),
            TJoinGuild => s.Guild == null ? -1 : s.Guild.GuildId != 0 ? 1 : 0,
            TEquipmentQuality => s.Items.LongCount(i => CraftPartMatches(i.Entry,t[1])),
            TRefineSlots => Enumerable.Range(1,7).LongCount(slot => s.EquipLevels.Strength.GetValueOrDefault(slot)>=t[1]),
            TEquipment => s.Items.LongCount(i => ItemQuality(i.Entry)>=t[1]),
            TEnchants => s.Items.Where(i => i.Entry==t[1]).Sum(i => Math.Max(i.Stack,1L)),
            TStunts => s.Items.LongCount(i => !i.IsLocked && i.Entry==t[1]),
            TPetQualityStar => s.Pets == null ? -1 : FightPets(s).LongCount(x => PetQuality(x.PetId)>=t[1]),
            TPetCamp => s.Pets == null ? -1
                : FightPets(s).Select(x => PetQuality(x.PetId)).Where(q => q>=0).GroupBy(q => q).Any(g => g.Count()>1) ? 1 : 0,
            TPetSupport => s.Pets == null ? -1
                : s.Pets.SetupPlans.GetValueOrDefault(s.Pets.CurrentPlan)?.SupportPets.Values.LongCount(id => id!=0) ?? 0,
            TPetRoom => s.Pets?.IncubationLv ?? -1,
            TTreasure => !ReferenceEquals(s.CardLibraryReadyAttachment, s.Attachment) ? 0
                : s.Library is { } library ? library.Cards.Values.LongCount(card => card.CardStar>=t[1]) : 0,
            TTotemSkills => TotemService.Deployed(s,_data).SelectMany(TotemService.Skills).LongCount(skill => skill==t[1]),
            TTotemMaxed => TotemService.Deployed(s,_data).Where(i => i.Entry==t[1]).Sum(i => ItemQuality(i.Entry)),
            TEchoLevel => EmblemService.Worn(s).LongCount(i => i.Entry==t[1]),
            TEchoResonance => EmblemService.Resonances(s,_data).Values.LongCount(v => v>=t[1]),
            TEchoLevelSum => EmblemService.Worn(s).Sum(i => i.Stack),
            TMonsterHunt => MonsterHuntService.AreaProgress(s,t[1]),
            TTalentLevels => s.SeasonTalent is { } talent && talent.Plan.TryGetValue(talent.CurPlanId, out var talentPlan)
                ? talentPlan.TalentNodes.Values.Sum(node => node.Level) : 0,
            TValhallaLayer => DungeonService.ValhallaCleared(s.Dungeons).Contains(t[1]) ? 1 : 0,
            _ => EventTargetValue(s, t)
        };
    }

    /// <summary>
    /// An unknown pet id gives -1, which fails any non-negative quality threshold and is filtered
    /// out by TPetCamp's q&gt;=0 check.
    /// </summary>
    private long PetQuality(int pet)=>_data.Row("PetBaseConfig",pet) is{} r?GameData.Int(r,"_iQuality"):-1;

    /// <summary>
    /// Resolves the current plan's deployed pet ids to PetData. Ids not present in ListPet are
    /// dropped by OfType, and a missing pet record or plan yields an empty sequence.
    /// </summary>
    private static IEnumerable<PetData> FightPets(GameSession s)
        => s.Pets?.SetupPlans.GetValueOrDefault(s.Pets.CurrentPlan)?.SetUpPets.Values
               .Select(id => s.Pets.ListPet.GetValueOrDefault(id))
               .OfType<PetData>()
           ?? Array.Empty<PetData>();

    /// <summary>
    /// An unknown item entry gives quality -1.
    /// </summary>
    private long ItemQuality(int entry)=>_data.Row("ItemConfig",entry) is{} r?GameData.Int(r,"_iQuality"):-1;

    private bool CraftPartMatches(int entry, long part)
    {
        long equipPart = _data.Row("ItemConfig",entry) is{} row ? GameData.Int(row,"_iEquipPart") : -1;
        // Part 0 matches any item, and part 2 also accepts equip part 1. An unknown item, with
        // equipPart -1, matches only part 0. For example, part=2 with an item whose _iEquipPart is
        // 1 returns true.
        return part == 0 || equipPart == part || part == 2 && equipPart == 1;
    }

    /// <summary>
    /// Only ancestors are compared, never the career itself. For a chain 30→20→10→0, ancestor 10
    /// returns true on the second step and ancestor 30 returns false.
    /// </summary>
    private bool IsDescendant(int career, long ancestor)
    {
        var seen = new HashSet<long>();
        long current = career;
        do
        {
            // The seen set stops the walk if parent ids ever form a cycle.
            if (!seen.Add(current)) break;
            // A missing JobConfig row ends the walk with false.
            if (_data.Row("JobConfig", current) is not { } job) break;
            current = GameData.Int(job, "_iParentId");
            if (current == ancestor) return true;
        } while (current > 0);
        return false;
    }

    /// <summary>
    /// Requires a staged settlement. When any of the task, AFK or hunt stages was already staged,
    /// all three are reset and the participants are recomputed, so a repeated call re-stages from
    /// scratch.
    /// </summary>
    private ReservationKey[] GetKillTaskParticipantKeys(GameSession killer, MonsterUnit monster)
    {
        RewardSettlement settlement = monster.RewardSettlement
            ?? throw new InvalidOperationException("Kill source was not staged.");
        if (settlement.TaskObligationsStaged || settlement.AfkRecordStaged || settlement.HuntStaged)
        {
            settlement.ResetHuntStage?.Invoke();
            settlement.ResetAfkStage?.Invoke();
            settlement.ResetTaskStage?.Invoke();
            settlement.TaskParticipantIds = null;
        }
        if (settlement.TaskParticipantIds == null)
        {
            // Credited ids are read without removing the entry, which OnKillAsync removes later.
            HashSet<long> credited = _participants.TryGetValue(monster, out var known) ? known : new HashSet<long>();
            // Only sessions with a role and loaded tasks in the monster's world scene count, and
            // only if they are the killer or were credited. Distinct plus Order yields sorted ids,
            // so the reservation keys come out in a stable order.
            settlement.TaskParticipantIds = _sessions.All()
                .Where(s => s.Role != null && s.Tasks != null && s.WorldScene == monster.WorldScene
                    && (s == killer || credited.Contains(s.Role.Id)))
                .Select(s => s.Role.Id)
                .Distinct()
                .Order()
                .ToArray();
        }
        // Each participant gets one whole-role reservation key.
        return settlement.TaskParticipantIds.Select(id => ReservationKey.Role(id, "WholeRole")).ToArray();
    }

    private void StageKillTaskObligations(GameSession killer, MonsterUnit monster, RewardSettlement settlement)
    {
        // Resetting first restores any callbacks from an earlier staging before new ones are
        // chained.
        settlement.ResetTaskStage?.Invoke();
        if (killer.Role == null)
            throw new InvalidOperationException("Kill task source has no killer role.");
        OwnerContext owner = killer.Owners?.Current
            ?? throw new InvalidOperationException("Kill task progress requires its owner.");
        // GetKillTaskParticipantKeys must run first, since it fills TaskParticipantIds.
        long[] roles = settlement.TaskParticipantIds
            ?? throw new InvalidOperationException("Kill task roles were not reserved.");
        var frozen = new List<KillTaskProgress>();
        var applied = new List<(GameSession Session, object Attachment, DBTaskInfo Tasks)>();
        foreach (long role in roles)
        {
            owner.AssertRole(role);
            GameSession? holder = _sessions.All().SingleOrDefault(x => x.Role != null && x.Role.Id == role);
            RoleOwner? roleOwner = holder?.Owner;
            // Roles whose owner cannot be pinned are skipped without progress.
            if (roleOwner == null || !owner.CanPin(roleOwner)) continue;
            owner.Pin(roleOwner);
            // Work happens on a clone, so live tasks stay unchanged until the Applied callback
            // installs them.
            DBTaskInfo tasks = holder!.Tasks.Clone();
            bool changed = false;
            foreach (TaskInfo info in tasks.Infos.Values.Where(x => x.Status == Running))
            {
                if (!Defs().TryGetValue(info.TaskId, out var def)) continue;
                // Bounded by both the definition's targets and the stored counters, so a mismatch
                // in length never indexes past either.
                for (int i = 0; i < def.Targets.Length && i < info.CompleteNum.Count; i++)
                {
                    long[] target = def.Targets[i];
                    // TMapKill and TKillInvolved credit every participant, while TKill and
                    // TKillOnMap credit only the killer. For TKill and TKillInvolved, the npc ids
                    // are every element except the first and last, so {TKill, 5, 6, 10} checks ids
                    // 5 and 6.
                    bool hit = target[0] switch
                    {
                        TMapKill => target.Length == 3 && target[1] == monster.SceneEntry,
                        TKill => holder == killer && target.Length >= 3
                            && target.AsSpan(1, target.Length - 2).Contains(monster.Template.NpcId),
                        TKillInvolved => target.Length >= 3
                            && target.AsSpan(1, target.Length - 2).Contains(monster.Template.NpcId),
                        TKillOnMap => holder == killer && target.Length == 3 && target[2] == monster.SceneEntry,
                        _ => false
                    };
                    if (!hit) continue;
                    long required = Required(holder, target);
                    if (required > 0 && info.CompleteNum[i] < required)
                    {
                        // Adds one kill, capped at the requirement, and checked arithmetic throws
                        // on overflow. With 9 of 10 done this gives 10, and further kills leave
                        // the counter unchanged because 10 is not less than 10.
                        info.CompleteNum[i] = Math.Min(required, checked(info.CompleteNum[i] + 1));
                        changed = true;
                    }
                }
            }
            if (changed)
            {
                // The stored task and follow-up bytes loaded here become the expected values of the
                // kill progress write, which also records this kill as a follow-up of the role.
                byte[] expected = _roles.LoadTasks(role);
                byte[]? followup = _roles.LoadTaskFollowup(role);
                // A null or empty follow-up starts an empty set. Adding the same source key twice
                // leaves a single entry.
                var sources = followup is { Length: > 0 } ? JsonSerializer.Deserialize<HashSet<string>>(followup) ?? [] : [];
                sources.Add("kill/" + settlement.SourceKey);
                frozen.Add(new KillTaskProgress(role, expected, tasks.ToByteArray(), followup, JsonSerializer.SerializeToUtf8Bytes(sources)));
                // Keeps the attachment seen at staging so Applied can tell whether the session was
                // reattached since then.
                applied.Add((holder, holder.Attachment, tasks));
            }
        }
        // The prior callbacks are captured so the new ones can call them first and the reset can
        // restore them.
        var priorAfterCards = settlement.EnlistAfterCards;
        var priorApplied = settlement.Applied;
        // The reset is installed even when no role changed, so the staged flag can always be
        // cleared.
        settlement.ResetTaskStage = () =>
        {
            settlement.EnlistAfterCards = priorAfterCards;
            settlement.Applied = priorApplied;
            settlement.ResetTaskStage = null;
            settlement.TaskObligationsStaged = false;
        };
        if (frozen.Count > 0)
        {
            settlement.EnlistAfterCards = builder =>
            {
                // Plans enlisted earlier are added before this kill's plan.
                priorAfterCards?.Invoke(builder);
                builder.Add(new KillTaskProgressPlan(settlement.SourceKey, frozen));
            };
            // Cloned tasks are installed only on sessions still holding the staging-time
            // attachment. Reattached sessions keep their current tasks.
            settlement.Applied = () =>
            {
                priorApplied?.Invoke();
                foreach (var (session, attachment, tasks) in applied)
                    if (ReferenceEquals(session.Attachment, attachment))
                        session.Tasks = tasks;
            };
        }
        settlement.TaskObligationsStaged = true;
    }

    private async Task OnKillAsync(GameSession killer, MonsterUnit monster)
    {
        // The participant set is copied before the map entry is removed.
        HashSet<long> participants = _participants.TryGetValue(monster, out var known)
            ? known.ToHashSet() : new HashSet<long>();
        if (killer.Role != null)
            participants.Add(killer.Role.Id);
        _participants.Remove(monster);
        // On the staged path, progress was written through the settlement, so each participant
        // only settles.
        if (monster.RewardSettlement?.TaskObligationsStaged ?? false)
        {
            await RoleFanout.EachAsync(
                _sessions.All().Where(s => s.Role != null && s.Tasks != null && participants.Contains(s.Role.Id)),
                s => SettleAsync(s));
            return;
        }
        // 103043 holds its map at target[1], like the staged path; other map kills (310001) at
        // target[2].
        await RoleFanout.EachAsync(
            _sessions.All().Where(s => s.Role != null && s.Tasks != null && participants.Contains(s.Role.Id)),
            s => ProgressAsync(s, null,
                target => target.Length == 3 && target[target[0] == TMapKill ? 1 : 2] == monster.SceneEntry ? 1 : 0, null));
    }

    /// <summary>
    /// Credits count to TUse targets whose t[1] equals the used entry.
    /// </summary>
    private Task OnItemUsedAsync(GameSession session, int entry, int count)
        => ProgressAsync(session, TUse, target => target.Length > 1 && target[1] == entry ? count : 0, null);

    /// <summary>
    /// target[1] is a minimum rank and target[2] a part checked by CraftPartMatches, and each match
    /// counts one craft.
    /// </summary>
    private Task OnCraftedAsync(GameSession s, int entry, int rank, int subtype)
        => ProgressAsync(s, null,
            target => target.Length > 2 && rank >= target[1] && CraftPartMatches(entry, target[2]) ? 1 : 0, null);

    public void OnTotemCombined(GameSession session, int entry)
    {
        // Progress runs on the loop under the session's ownership rather than inline.
        _loop.PostOwned(session,
            () => ProgressAsync(session, null, target => target.Length > 1 && target[1] == entry ? 1 : 0, null),
            "OnTotemCombined", null);
    }

    public async Task OnGuideCompleteAsync(GameSession session, long guide)
    {
        // The task lock is held for the hook, the guide record and settling alike.
        using var gate = await LockTasksAsync(session);
        if (BeforeProgress is { } before)
            await before(session);
        // Nothing is recorded if tasks are not loaded or the guide is unknown.
        if (session.Tasks == null || !GuideExists(guide))
            return;
        session.TaskRuntime.CompletedGuides.Add(guide);
        // Settling after the add lets TGuide targets see the completed guide.
        await SettleAsync(session);
    }
}
