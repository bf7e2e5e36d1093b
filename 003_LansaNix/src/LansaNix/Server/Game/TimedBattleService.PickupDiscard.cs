/*
 * Moves items between chests and a player's pack during a run. Pickup and discard both start with
 * CanAct, then check the request against the chest or the pack. They move stacks with Take,
 * RemoveFromPack and AddToChest. Changes are then pushed through AfterPickupAsync,
 * ChestChangedAsync or SpawnChestAsync before a result code is returned.
 */
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class TimedBattleService : IGameTicker
{
    /// <summary>从宝箱拾取物品：请求数量 ≤0 时取整栈；转入背包后同步拾取结果。
    /// 返回结果码（0 = 成功，150 = 物品不存在，159 = 未取到任何数量）。</summary>
    private async Task<int> PickUpChickenItemAsync(Match match, ChickenRun run, ChickenPlayer me, GameSession session,
        PickUpChickenItemReq req, PickUpChickenItemResp resp)
    {
        int result;
        if ((result = CanAct(run, me, session)) != 0)
            return result;
        var chest = ChestInReach(run, session, req.NpcId, out result);
        if (chest is null)
            return result;
        if (!chest.Items.TryGetValue(req.ItemGuid, out var item))
            return 150;
        var taken = new List<ItemBaseInfo>();
        // A count of zero or below asks for the whole stack, so Count 0 on a stack of 5 requests
        // 5. Take may return less than that.
        var count = Take(run, me, chest, item, req.Count > 0 ? req.Count : item.Stack, taken);
        if (count == 0)
            return 159;
        resp.Count = count;
        resp.ItemInfo = taken[0];
        await AfterPickupAsync(match, run, session, taken, [chest]);
        return 0;
    }

    /// <summary>丢弃背包物品：指定了可达宝箱则放入该宝箱，否则在脚下（请求坐标距离 ≤10 时用请求坐标）
    /// 的可行走点生成新宝箱。丢弃装备栏中的物品后刷新属性。返回结果码（0 = 成功，150 = 请求无效）。</summary>
    private async Task<int> DiscardChickenItemAsync(Match match, ChickenRun run, ChickenPlayer me, GameSession session,
        DiscardChickenItemReq req, DiscardChickenItemResp resp)
    {
        int result;
        if ((result = CanAct(run, me, session)) != 0)
            return result;
        // Every entry must pass (it is in the pack, and its count is within 1 to the stack size)
        // or nothing is removed.
        if (req.Items.Count == 0 || req.Items.Any(kv => !me.Pack.TryGetValue(kv.Key, out var packed) || kv.Value <= 0 || kv.Value > packed.Stack))
            return 150;
        // Checked before removal, while the equip bar still reflects the state before the discard.
        var equippedDropped = req.Items.Keys.Any(guid => me.EquipBar.ContainsValue(guid));
        var dropped = req.Items.Select(kv => (me.Pack[kv.Key], kv.Value)).ToArray();
        // An unknown or unreachable NpcId gives null, so the items go to a new crate and the error
        // code is dropped.
        var chest = req.NpcId != 0 ? ChestInReach(run, session, req.NpcId, out _) : null;
        foreach (var (item, count) in dropped)
            RemoveFromPack(me, item.Guid, count);
        if (chest is not null)
        {
            foreach (var (item, count) in dropped)
                AddToChest(run, chest, item.Entry, count, item.OwnerId, item.OwnerName);
            await ChestChangedAsync(match, run, chest);
        }
        else
        {
            // A requested position is used only within 10 units of the player on X/Z. A point 12
            // units away falls back to the player's position.
            var pos = req.Pos is { } p && MonsterService.Distance(session.Position.X, session.Position.Z, p.X, p.Z) <= 10f ? p : session.Position;
            // Without a walkable point, the crate spawns at the player's exact position.
            var spot = WalkablePoint(pos.X, pos.Z) ?? new MapPoint(session.Position.X, session.Position.Y, session.Position.Z, 0f);
            chest = await SpawnChestAsync(match, run, ChickenRules.DiscardCrate, spot, spawned =>
            {
                foreach (var (item, count) in dropped)
                    AddToChest(run, spawned, item.Entry, count, item.OwnerId, item.OwnerName);
            });
        }
        // Reports 0 if no chest was obtained.
        resp.NpcId = chest?.Uid ?? 0;
        if (equippedDropped)
            await _character.RefreshStatsAsync(session);
        await SyncRoundAsync(match, run, session);
        return 0;
    }
}
