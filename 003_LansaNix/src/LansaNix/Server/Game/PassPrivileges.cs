using LansaNix.Server.Data;
using Config = LansaNix.Server.Data.Config;

namespace LansaNix.Server.Game;

/// <summary>
/// Applies battle-pass privileges the player ENTERED and is still running, using the activated
/// IDs stored at enter while recomputing the effect from the current config (so bonuses track
/// <c>BattlePassPrivilege.tbl</c> updates). Only premium passes count.
/// </summary>
internal static class PassPrivileges
{
    internal const long StallSlotAdd = 1L, TradeFavAdd = 2L, CopperEffAdd = 3L;

    /// <summary>Distinct config param sets for each entered battle pass privilege of <paramref name="type"/>.</summary>
    internal static IEnumerable<long[]> Of(GameData data, GameSession session, long type)
    {
        Romsg.DBNewActivityInfo? act = session.NewActivities;
        if (act is null)
        {
            return [];
        }

        // A set, so a privilege activated by several passes is counted once.
        HashSet<long> ids = [];
        foreach (Config.BattlePassConfig bp in Config.BattlePassConfig.All(data))
        {
            // Only passes entered and not yet exited count; a pass with no activity record is
            // skipped.
            if (!act.ActivityInfo.TryGetValue(bp.Id, out Romsg.PlayerActivityInfo? pa) || !pa.IsEnterComplete || pa.IsExitComplete)
            {
                continue;
            }

            Romsg.PlayerActivityBattlePass? ep = pa.ActivityParam?.BattlePass;
            if (ep is { Premium: true })
            {
                ids.UnionWith(ep!.ActivatedPrivilegeIds.Select(id => (long)id));
            }
        }

        // Ordered by id so the result does not depend on HashSet order. Ids missing from the
        // privilege config, or of another type, are dropped.
        return [.. ids.Order().Select(id => Config.BattlePassPrivilegeConfig.Get(data, id))
            .Where(row => row is not null && row!.Value.PrivilegeType == type)
            .Select(row => row!.Value.Params)];
    }

    /// <summary>Summed flat addition (Params[0]) of all entered battle pass privileges of <paramref name="type"/>.</summary>
    internal static int Added(GameData data, GameSession session, long type) =>
        (int)Math.Clamp(Of(data, session, type).Sum(p => p.Length > 0 ? p[0] : 0), 0, 1000);

    /// <summary>Applies the copper-efficiency privilege (drops item = Params[0], % bonus = Params[1]).</summary>
    internal static List<(int ItemId, int Count)> BoostDrops(GameData data, GameSession session, List<(int ItemId, int Count)> drops)
    {
        // A boost needs an item id and a percentage, both positive; other rows are ignored.
        long[][] boosts = Of(data, session, CopperEffAdd).Where(p => p != null && p.Length >= 2 && p[0] > 0 && p![1] > 0).ToArray();
        if (boosts.Length == 0)
        {
            // Returns the same list instance, not a copy, when nothing applies.
            return drops;
        }

        // Integer percentage, truncated toward zero: Count 7 with bonuses 10 and 5 (15%) gives 7 +
        // 105/100 = 8. The product is taken in long and the result capped at int.MaxValue; items
        // no boost names keep their count.
        return drops.Select(d => (d.ItemId, Count: (int)Math.Min(int.MaxValue, d.Count + ((long)d.Count
            * boosts.Where(p => p[0] == d.ItemId).Sum(p => p[1])) / 100))).ToList();
    }
}
