using LansaNix.Server.Data;

namespace LansaNix.Server.Game;

public sealed partial class TaskService
{
    /// <summary>
    /// Returns the progress amount a target row needs; the first element selects the objective type
    /// and the row length picks which element holds the amount. A result of zero or less means the
    /// row cannot be tracked.
    /// </summary>
    private long Required(GameSession session, long[] t)
    {
        if (t != null)
        {
            switch (t.Length)
            {
                // These types take the amount from the last element, so any number of middle
                // entries fits; with four elements, t[1] and t[2] are the entries and t[3] is the
                // amount.
                case >= 3 when t[0] == 104002 || t[0] == 104014:
                    return t[t.Length - 1];
                // The amount sits at t[1] and every element after it is a boss id, which Supported
                // checks against TenGameplayBossConfig.
                case >= 3 when t[0] == 106602:
                    return t[1];
                case 2 when t[0] == 101019 || t[0] == 104004 || t[0] == 104005 || t[0] == 106003 || t[0] == 309003 || t[0] == 334001:
                    return 1;
                // Only the variant whose t[1] is 1 counts as a single step; other values fall
                // through to EventTargetRequired.
                case 2 when (t[0] == 104007 || t[0] == 106701) && t[1] == 1:
                    return 1;
                case 2 when t[0] == 306002 && t[1] == 0:
                    return 1;
                case 2 when t[0] == 101002 || t[0] == 101007 || t[0] == 101009 || t[0] == 101010 || t[0] == 101014 || t[0] == 103005 || t[0] == 103011 || t[0] == 103014 || t[0] == 103019 || t[0] == 103022 || t[0] == 103023 || t[0] == 103033 || t[0] == 103034 || t[0] == 103053 || t[0] == 104008 || t[0] == 104011 || t[0] == 104012 || t[0] == 104013 || t[0] == 106010 || t[0] == 106013 || t[0] == 106014 || t[0] == 106018 || t[0] == 106503 || t[0] == 106504 || t[0] == 106507 || t[0] == 106509 || t[0] == 106605 || t[0] == 106606 || t[0] == 106610 || t[0] == 106801 || t[0] == 106802 || t[0] == 106901 || t[0] == 106902 || t[0] == 210006 || t[0] == 210009 || t[0] == 210010 || t[0] == 210011 || t[0] == 210012 || t[0] == 302001 || t[0] == 306003 || t[0] == 306004 || t[0] == 309002 || t[0] == 317001 || t[0] == 317002 || t[0] == 322001 || t[0] == 322002 || t[0] == 326002:
                    return t[1];
                case 3 when t[0] == 104003:
                    return 1;
                case 3 when t[0] == 106012 || t[0] == 107005 || t[0] == 310001 || t[0] == 322003:
                    return t[1];
                case 3 when t[0] == 101018 || t[0] == 103004 || t[0] == 103006 || t[0] == 103007 || t[0] == 103009 || t[0] == 103010 || t[0] == 103021 || t[0] == 103035 || t[0] == 103036 || t[0] == 103042 || t[0] == 103043 || t[0] == 103044 || t[0] == 103046 || t[0] == 103050 || t[0] == 106002 || t[0] == 106501 || t[0] == 106502 || t[0] == 106505 || t[0] == 106603 || t[0] == 106611 || t[0] == 106906 || t[0] == 302003 || t[0] == 311001 || t[0] == 314001 || t[0] == 315002 || t[0] == 315003 || t[0] == 315004 || t[0] == 316001 || t[0] == 316002 || t[0] == 318004:
                    return t[2];
                case 4 when t[0] == 104001 || t[0] == 106903:
                    return 1;
                case 4 when t[0] == 106506:
                    return t[1];
                case 4 when t[0] == 103051:
                    return t[2];
                case 4 when t[0] == 106019 || t[0] == 302002 || t[0] == 306001:
                    return t[3];
                case 4 when t[0] == 103049:
                    // The amount comes from the referenced RestrictConfig row; a missing row
                    // yields -1, which marks the target as unsupported.
                    return _data.Row("RestrictConfig", t[3]) is { } restrict ? GameData.Int(restrict, "_iMaxRestrictNum") : -1L;
                case 5 when t[0] == 103024:
                    return t[3];
                case 5 when t[0] == 302005:
                    return t[4];
                // Unlisted type and length pairs are handed to EventTargetRequired.
                default:
                    return EventTargetRequired(t);
            }
        }
        // A null row also goes to EventTargetRequired, so null handling depends on that method.
        return EventTargetRequired(t);
    }

    /// <summary>
    /// A target is tracked only when it needs a positive amount and its referenced config rows or
    /// value ranges are valid. Required runs first, so the indexing below relies on the length
    /// checks made there.
    /// </summary>
    private bool Supported(long[] t)
    {
        // A null session is passed because only the row's shape and config are checked here, not a
        // player's state.
        if (Required(null, t) <= 0L)
        {
            return false;
        }
        switch (t[0])
        {
            case 101018:
                return _data.Row("DungeonConfig", t[1]) != null;
            case 101019:
                return t[1] > 0;
            case 103004:
            {
                long v = t[1];
                return v >= 1 && v <= 7;
            }
            case 103021:
            {
                long v = t[1];
                return v >= 0 && v <= 7;
            }
            case 103024:
                return t[1] >= 0 && t[2] > 0 && t[4] >= 0 && t[4] <= 10;
            case 103042:
            case 103050:
                return ItemExists(t[1]);
            case 103043:
                return _data.Row("MapConfig", t[1]) != null;
            case 103049:
                return _data.Row("DailyActivityConfig", t[1]) != null && ItemExists(t[2]) && _data.Row("RestrictConfig", t[3]) != null;
            case 103051:
                return t[3] == 1 && ItemExists(t[1]);
            case 104001:
                return t[1] > 0 && _data.Row("MapConfig", t[2]) != null && _data.Row("DialogueConfig", t[3]) != null;
            case 104002:
            case 104014:
                // Checks only the middle entries, because the last element is the amount and not
                // an npc id.
                return t[1..^1].All((long npc) => _data.Row("NPCConfig", npc) != null);
            case 104003:
                return _data.Row("MapConfig", t[1]) != null && t[2] > 0;
            case 104004:
                return Defs().ContainsKey(t[1]);
            case 104005:
                return _data.Row("JobConfig", t[1]) != null;
            case 106003:
                return GuideExists(t[1]);
            case 106019:
            {
                long v = t[1];
                return v >= 0 && v <= 2 && t[2] >= 0;
            }
            case 106602:
                return t[2..].All((long boss) => _data.Row("TenGameplayBossConfig", boss) != null);
            case 106603:
            {
                long v = t[1];
                return v >= 0 && v <= 3;
            }
            case 106611:
                return t[1] >= 0;
            case 106903:
                return _data.Row("MapConfig", t[1]) != null && t[2] > 0 && _data.Row("PerformanceConfig", t[3]) != null;
            case 106906:
                return t[1] == 1004;
            case 302002:
                return t[1] >= 0 && t[2] >= 0;
            case 302005:
                return t[1] >= 1 && t[2] == 0 && t[3] == 0;
            case 310001:
                return _data.Row("MapConfig", t[2]) != null;
            case 318004:
                return _data.Row("AreaConcurConfig", t[1]) != null;
            case 334001:
                return _data.Row("HeroicSpiritLayerConfig", t[1]) != null;
            default:
                return MiscSupported(t);
        }
    }

    internal bool TargetsSupported(long taskId)
    {
        TaskDef def;
        // A task is trackable only when it has at least one target and every target passes. Type
        // 106010 is further limited to guild event tasks or tasks of type 9.
        return Defs().TryGetValue(taskId, out def) && def.Targets.Length != 0 && def.Targets.All((long[] t) => Supported(t) && Required(null, t) > 0 && (t[0] != 106010 || GuildEventTask(def.Id) || def.Type == 9));
    }

    private bool ItemExists(long id)
    {
        // Ids outside the positive int range are rejected before the ItemConfig lookup.
        if (id > 0 && id <= int.MaxValue)
        {
            return _data.Row("ItemConfig", id) != null;
        }
        return false;
    }

    private bool GuideExists(long group)
    {
        if (group > 0)
        {
            return _data.Row("GuideConfig", group) != null;
        }
        return false;
    }

    /// <summary>
    /// Returns the player's current value together with the needed amount, or null when there is no
    /// progress data, the target is unsupported, or PassiveValue gives a negative result.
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
