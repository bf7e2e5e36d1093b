/*
 * Interprets task targets, each a long array whose first element is a target kind and whose other
 * elements are parameters laid out by kind and array length. Required picks the goal count out of
 * that layout. Supported also checks the parameters against config tables and value ranges, and
 * TargetsSupported applies both checks to every target of a task definition. SnapshotTarget pairs
 * a target's goal with the player's current value from PassiveValue. Kinds not matched here fall
 * through to EventTargetRequired and MiscSupported.
 */
using LansaNix.Server.Data;

namespace LansaNix.Server.Game;

public sealed partial class TaskService
{
    /// <summary>
    /// Returns a target's goal count by position. For example, the kill target {TKill, npc1, npc2,
    /// 5} has length 4 and matches the first case, so it returns its last element, 5. Kinds that
    /// are plain yes/no goals return 1. A known kind with an unexpected length matches no case and
    /// goes to EventTargetRequired, and so does a null array.
    /// </summary>
    private long Required(GameSession session, long[] t)
    {
        if (t != null)
        {
            switch (t.Length)
            {
                // Kill targets list any number of NPC ids between the kind and the count, so the
                // count is read from the end rather than from a fixed index.
                case >= 3 when t[0] == TKill || t[0] == TKillInvolved:
                    return t[t.Length - 1];
                // Here the count sits at t[1] and the boss ids follow it, which is why Supported
                // checks t[2..].
                case >= 3 when t[0] == TTenBossWin:
                    return t[1];
                case 2 when t[0] == TJobRank || t[0] == TTaskDone || t[0] == TJobChange || t[0] == TGuide || t[0] == TRentCareerSpecial || t[0] == TValhallaLayer:
                    return 1;
                case 2 when (t[0] == TJoinGuild || t[0] == TPydDownload) && t[1] == 1:
                    return 1;
                case 2 when t[0] == TPetCamp && t[1] == 0:
                    return 1;
                case 2 when t[0] == TBaseLevel || t[0] == TTowerJoin || t[0] == TLiveness || t[0] == TTowerWin || t[0] == TTowerFloor || t[0] == TRefineCount || t[0] == TMvp || t[0] == TGveJoin || t[0] == TFriends || t[0] == TMvpOnce || t[0] == TResonance || t[0] == TTotalRefine || t[0] == TPetsDeployed || t[0] == TCargo || t[0] == TTowerFloorReached || t[0] == TCaravan || t[0] == TSkillPoints || t[0] == TStatPoints || t[0] == TBarroomActTime || t[0] == TConnectSurvivor || t[0] == TConnectAfk || t[0] == TCampfire || t[0] == TChickenMonster || t[0] == TChickenBox || t[0] == TChickenKill || t[0] == TTimedBattle || t[0] == TGvgJoin || t[0] == TGvgWin || t[0] == TBattleMerit || t[0] == TLogin || t[0] == TTreasureDig || t[0] == TAfkSeconds || t[0] == TLike || t[0] == TDummyChallenge || t[0] == TDragonCoffin || t[0] == TDraculaWedding || t[0] == TGuildHunt || t[0] == TCoffinOrSurvivor || t[0] == TRefineSlots || t[0] == TPetSupport || t[0] == TPetRoom || t[0] == TPlot || t[0] == TEchoLevelSum || t[0] == TEchoUpgrade || t[0] == TSaplingChosen || t[0] == TDeclaration || t[0] == TTalentLevels:
                    return t[1];
                case 3 when t[0] == TArea:
                    return 1;
                case 3 when t[0] == TConnectMvp || t[0] == TConnectBoss || t[0] == TKillOnMap || t[0] == TWaterSapling:
                    return t[1];
                case 3 when t[0] == TDungeonPass || t[0] == TStrength || t[0] == TCraftQuality || t[0] == TCardQuality || t[0] == TPetQuality || t[0] == TPetLevel || t[0] == TSlotRefine || t[0] == TTotemQuality || t[0] == TEchoQuality || t[0] == TUse || t[0] == TMapKill || t[0] == TCardStars || t[0] == TClientInteract || t[0] == TCollect || t[0] == TEquipmentQuality || t[0] == TChickenRank || t[0] == TChickenUse || t[0] == TChickenEquip || t[0] == TLeagueJoin || t[0] == TSiegeScore || t[0] == TRestrictUse || t[0] == TEnchants || t[0] == TSkillRank || t[0] == TTreasure || t[0] == TTotemSkills || t[0] == TTotemMaxed || t[0] == TTotemCombine || t[0] == TEchoLevel || t[0] == TEchoResonance || t[0] == TMonsterHunt:
                    return t[2];
                case 4 when t[0] == TDialog || t[0] == TAreaAction:
                    return 1;
                case 4 when t[0] == TChickenDisguise:
                    return t[1];
                case 4 when t[0] == TSubmit:
                    return t[2];
                case 4 when t[0] == TLeagueScore || t[0] == TEquipment || t[0] == TPetQualityStar:
                    return t[3];
                case 4 when t[0] == TOnePieceCount:
                    // The goal comes from the RestrictConfig row named by t[3]. A missing row
                    // yields -1, which Supported rejects because it is not positive.
                    return _data.Row("RestrictConfig", t[3]) is { } restrict ? GameData.Int(restrict, "_iMaxRestrictNum") : -1L;
                case 5 when t[0] == TCraft:
                    return t[3];
                case 5 when t[0] == TStunts:
                    return t[4];
                default:
                    return EventTargetRequired(t);
            }
        }
        return EventTargetRequired(t);
    }

    /// <summary>
    /// Accepts a target only if it has a positive goal and its parameters pass the check for its
    /// kind. Each check looks up referenced ids in config tables or bounds a parameter; for
    /// example, TStrength accepts t[1] from 1 to 7.
    /// </summary>
    private bool Supported(long[] t)
    {
        // Required is called without a session, so here the goal comes from t alone.
        if (Required(null, t) <= 0L)
        {
            return false;
        }
        switch (t[0])
        {
            case TDungeonPass:
                return _data.Row("DungeonConfig", t[1]) != null;
            case TJobRank:
                return t[1] > 0;
            case TStrength:
            {
                long v = t[1];
                return v >= 1 && v <= 7;
            }
            case TSlotRefine:
            {
                long v = t[1];
                return v >= 0 && v <= 7;
            }
            case TCraft:
                return t[1] >= 0 && t[2] > 0 && t[4] >= 0 && t[4] <= 10;
            case TUse:
            case TCollect:
                return ItemExists(t[1]);
            case TMapKill:
                return _data.Row("MapConfig", t[1]) != null;
            case TOnePieceCount:
                return _data.Row("DailyActivityConfig", t[1]) != null && ItemExists(t[2]) && _data.Row("RestrictConfig", t[3]) != null;
            case TSubmit:
                return t[3] == 1 && ItemExists(t[1]);
            case TDialog:
                return t[1] > 0 && _data.Row("MapConfig", t[2]) != null && _data.Row("DialogueConfig", t[3]) != null;
            case TKill:
            case TKillInvolved:
                // t[1..^1] skips the kind and the trailing count, so every listed NPC id must
                // exist in NPCConfig. If no ids lie between the kind and the count, All returns
                // true.
                return t[1..^1].All((long npc) => _data.Row("NPCConfig", npc) != null);
            case TArea:
                return _data.Row("MapConfig", t[1]) != null && t[2] > 0;
            case TTaskDone:
                return Defs().ContainsKey(t[1]);
            case TJobChange:
                return _data.Row("JobConfig", t[1]) != null;
            case TGuide:
                return GuideExists(t[1]);
            case TLeagueScore:
            {
                long v = t[1];
                return v >= 0 && v <= 2 && t[2] >= 0;
            }
            case TTenBossWin:
                // t[2..] skips the kind and the count at t[1], leaving only boss ids.
                return t[2..].All((long boss) => _data.Row("TenGameplayBossConfig", boss) != null);
            case TLeagueJoin:
            {
                long v = t[1];
                return v >= 0 && v <= 3;
            }
            case TSiegeScore:
                return t[1] >= 0;
            case TAreaAction:
                return _data.Row("MapConfig", t[1]) != null && t[2] > 0 && _data.Row("PerformanceConfig", t[3]) != null;
            case TRestrictUse:
                return t[1] == 1004;
            case TEquipment:
                return t[1] >= 0 && t[2] >= 0;
            case TStunts:
                return t[1] >= 1 && t[2] == 0 && t[3] == 0;
            case TKillOnMap:
                return _data.Row("MapConfig", t[2]) != null;
            case TMonsterHunt:
                return _data.Row("AreaConcurConfig", t[1]) != null;
            case TValhallaLayer:
                return _data.Row("HeroicSpiritLayerConfig", t[1]) != null;
            default:
                return MiscSupported(t);
        }
    }

    internal bool TargetsSupported(long taskId)
    {
        // Fails for unknown ids and for definitions with no targets, because All would be true on
        // an empty array. TBarroomActTime targets are accepted only for guild event tasks or tasks
        // of BarRoomTaskType.
        TaskDef def;
        return Defs().TryGetValue(taskId, out def) && def.Targets.Length != 0 && def.Targets.All((long[] t) => Supported(t) && Required(null, t) > 0 && (t[0] != TBarroomActTime || GuildEventTask(def.Id) || def.Type == BarRoomTaskType));
    }

    private bool ItemExists(long id)
    {
        // Ids outside 1..int.MaxValue are rejected before the ItemConfig lookup.
        if (id > 0 && id <= int.MaxValue)
        {
            return _data.Row("ItemConfig", id) != null;
        }
        return false;
    }

    private bool GuideExists(long group)
    {
        // Group ids of zero or below are rejected without a lookup.
        if (group > 0)
        {
            return _data.Row("GuideConfig", group) != null;
        }
        return false;
    }

    /// <summary>
    /// Returns (current, required) for a target. It returns null when the session has no progress,
    /// when the target fails Supported, or when PassiveValue is negative.
    /// </summary>
    internal (long, long)? SnapshotTarget(GameSession s, long[] t)
    {
        if (s.Progress != null && Supported(t))
        {
            long passive = PassiveValue(s, t);
            if (passive >= 0)
            {
                return (passive, Required(s, t));
            }
        }
        return null;
    }
}
