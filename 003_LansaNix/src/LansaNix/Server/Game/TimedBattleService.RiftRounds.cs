/*
 * Runs the OnePiece rift layer and resolves its fixed extra prize. On each tick it works out the
 * current two-hour round inside the treasure window. When the round changes, it drops every stone,
 * rolls a fresh set over the configured maps and star markers, and posts view, map and restriction
 * updates to every session with a role. Live stones sit in _riftStones, keyed by a uid built from
 * the map and a running sequence. ReleaseRiftStone either frees a stone for another challenger or
 * removes it, and announces closure once the last stone of an open round is cleared.
 * RestrictedExtra reads the prize config and throws AwardResolutionException on any shape it
 * cannot handle.
 */
using System.Globalization;
using System.Text.Json;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class TimedBattleService : IGameTicker
{
    // ---------- OnePiece rift puzzle ----------

    // MultiverseGroupConfig._iValue_101 (or _iValue_default) selects one fixed AwardConfig row whose
    // item tuples are the event's extra fixed prize.
    private List<RestrictedItem> RestrictedExtra(long group)
    {
        // The group row must exist and have _itype 0, otherwise the whole group is rejected.
        if (_data.Row("MultiverseGroupConfig", group) is not { } groupRow || GameData.Int(groupRow, "_itype") != 0)
            throw new AwardResolutionException($"OnePiece extra group {group} is invalid");
        long award = GameData.Int(groupRow, "_iValue_101");
        // A non-positive _iValue_101 falls back to _iValue_default.
        if (award <= 0) award = GameData.Int(groupRow, "_iValue_default");
        // The award must be an array holding exactly one row with a _kAward array and _iDropPool
        // 0, so only fixed rewards pass.
        if (_data.Row("AwardConfig", award) is not { } rows || rows.ValueKind != JsonValueKind.Array ||
            rows.GetArrayLength() != 1 || !rows[0].TryGetProperty("_kAward", out var tuples) ||
            tuples.ValueKind != JsonValueKind.Array || GameData.Int(rows[0], "_iDropPool") != 0)
            throw new AwardResolutionException($"OnePiece extra award {award} is not one fixed row");
        var list = new List<RestrictedItem>();
        foreach (var raw in tuples.EnumerateArray())
        {
            // Each tuple must be [item, count, 0]; any other length or a non-zero third element is
            // rejected.
            if (raw.ValueKind != JsonValueKind.Array || raw.GetArrayLength() != 3 ||
                GameData.Number(raw[0]) is not { } item || GameData.Number(raw[1]) is not { } cnt ||
                GameData.Number(raw[2]) != 0)
                throw new AwardResolutionException($"OnePiece extra award {award} has unsupported item tuple");
            // The checked casts throw on ids or counts beyond int range instead of truncating
            // them.
            int entry = checked((int)item), count = checked((int)cnt);
            if (entry <= 0 || count <= 0 || _data.Row("ItemConfig", entry) is null)
                throw new AwardResolutionException($"OnePiece extra award {award} has invalid item {entry}");
            // Scans the whole AwardRestricConfig table for rows matching both this award and this
            // item: no match means unlimited, and more than one is rejected.
            var restrictions = _data.Table("AwardRestricConfig").Values.Where(r =>
                GameData.Int(r, "_iRewardID") == award && GameData.Int(r, "_iItemID") == entry).ToArray();
            if (restrictions.Length > 1)
                throw new AwardResolutionException($"OnePiece item {entry} has multiple restrictions");
            int? limit = null;
            if (restrictions.Length == 1)
            {
                var restriction = restrictions[0];
                long childId = GameData.Int(restriction, "_iRestricid");
                var child = _data.Row("RestrictConfig", childId);
                // A missing child row yields max 0, so the check below rejects it.
                long max = child is { } childRow ? GameData.Int(childRow, "_iMaxRestrictNum") : 0;
                // A restriction is accepted only when it doesn't replace the award, its
                // RestrictConfig row exists with _iRecoverType 2, and its max lies in
                // 1..int.MaxValue. That max becomes the item's limit.
                if (GameData.Int(restriction, "_iReplaceAward") != 0 || child is null ||
                    GameData.Int(child.Value, "_iRecoverType") != 2 || max <= 0 || max > int.MaxValue)
                    throw new AwardResolutionException($"OnePiece item {entry} restriction is unsupported");
                limit = (int)max;
            }
            list.Add(new(new(entry, count), limit));
        }
        return list;
    }

    /// <summary>Two-hour rounds add or clear the complete rift layer.</summary>
    private void TickOnePiece(long now)
    {
        // TickRift reads the clock itself through _time.
        TickRift();
    }

    internal IReadOnlyCollection<RiftStone> RiftStones => _riftStones.Values;
    internal void KeepRiftStonesForTest(Func<RiftStone, bool> keep)
    {
        // ToArray snapshots the stones to drop, so the dictionary isn't changed while it is
        // enumerated.
        foreach (var stone in _riftStones.Values.Where(s => !keep(s)).ToArray())
        {
            _riftStones.Remove(stone.Uid);
        }
    }
    /// <summary>
    /// The lower bound is inclusive and the upper bound exclusive.
    /// </summary>
    internal static bool IsRiftUid(long uid) => uid >= RiftUidBase && uid < 140737488355328L;
    // Rounds are two-hour slices of the treasure window.
    private long CurrentRiftRound()
    {
        // -1 means no round. It is returned when the schedule check fails or the clock is outside
        // the window.
        if (!_schedule.IsOpen(200)) return -1;
        var (start, end) = TreasureWindow();
        long now = _time.GetUtcNow().ToUnixTimeSeconds();
        // Floors to the round start. With a 7200-second round, start 0 and now 18000, 18000/7200=2
        // gives 14400.
        return now >= start && now < end ? start + (now - start) / RiftRoundSeconds * RiftRoundSeconds : -1;
    }
    private long RiftRoundEnd()
    {
        var (start, end) = TreasureWindow();
        // With no active round, the end is measured from the window start; the last round is
        // capped at the window end.
        long roundStart = _riftRound >= 0 ? _riftRound : start;
        return Math.Min(end, roundStart + RiftRoundSeconds);
    }
    private void TickRift()
    {
        long round = CurrentRiftRound();
        // Only a change of round rebuilds the layer, so -1 followed by -1 does nothing.
        if (round == _riftRound) return;
        _riftRound = round;
        // Cleared so the closed chat can fire once for the new round.
        _riftResolved = false;
        // The old stones are snapshotted before Clear so clients can be told which uids leave.
        var removed = _riftStones.Values.ToArray();
        _riftStones.Clear();
        _riftMapTotals.Clear();
        // When the round becomes -1, the layer is only emptied and sessions receive leave updates.
        if (round >= 0) PlaceRiftRound(Random.Shared);
        var added = _riftStones.Values.ToArray();
        foreach (var s in _sessions.All().Where(s => s.Role is not null))
        {
            // Each session's sends run as owned work, in order: view diff, map info, restrictions.
            _loop.PostOwned(s, async () =>
            {
                await RiftViewAsync(s, removed, added);
                await SendOnePieceMapAsync(s);
                await SyncRiftRestrictAsync(s);
            });
        }
        // One open chat per distinct map that received stones.
        foreach (var map in added.Select(s => s.Map).Distinct())
            _loop.PostRuntime(() => RiftChatAsync(RiftOpenChat, _data.MapName(map), "1"));
    }

    // Weighted maps are rolled without replacement; only the authored star markers on
    // each selected map are chances, limited by each star's refresh count.
    private void PlaceRiftRound(Random rng)
    {
        // Maps whose markers resolve to no points are dropped before rolling.
        var maps = _data.Table("OnePieceMapConfig").Values.Select(row =>
            (row, id: GameData.Int(row, "_iId"), points: RiftPoints(row))).Where(m => m.points.Count > 0).ToList();
        // The default is 3 to 4 maps. A two-number OnePieceMapRefresh overrides it, with high
        // clamped to at least low; [2,5] rolls 2 to 5, capped by the maps available.
        int low = 3, high = 4;
        if (_data.Table("PublicParamConfig").TryGetValue("OnePieceMapRefresh", out var p) &&
            p.ValueKind == JsonValueKind.Array && p.GetArrayLength() == 2)
        {
            low = (int)(GameData.Number(p[0]) ?? 3);
            high = Math.Max(low, (int)(GameData.Number(p[1]) ?? 4));
        }
        int mapCount = Math.Min(maps.Count, rng.Next(low, high + 1));
        // Maps star id to its remaining refresh count. The budget is shared by all maps in the
        // round, and ToDictionary throws on a duplicate _iStarId.
        var budget = _data.Table("OnePieceMonsterConfig").Values.ToDictionary(r => (int)GameData.Int(r, "_iStarId"), r => (int)GameData.Int(r, "_iRefreshCount"));
        for (int m = 0; m < mapCount; m++)
        {
            var map = Weighted(maps, x => GameData.Int(x.row, "_iMapWeight"), rng);
            // Removing the rolled map makes the selection without replacement.
            maps.Remove(map);
            foreach (var pt in map.points)
            {
                // Stars are refiltered at each point, so an exhausted star stops competing.
                var stars = Pairs(map.row, "_kStarWeight").Where(p => budget.GetValueOrDefault((int)p.Key) > 0).ToList();
                if (stars.Count == 0) break; // station reached its authored chance total
                int star = (int)Weighted(stars, p => p.Value, rng).Key;
                // The budget drops only when a stone is placed. A failed placement leaves the
                // point empty and the budget intact.
                if (AddRiftStone(map.id, pt, star, null, rng) is not null) budget[star]--;
            }
        }
    }

    // On-map markers are the map's authored points listed in _kMonsterPoint.
    private List<MapPoint> RiftPoints(JsonElement row)
    {
        List<MapPoint> points = [];
        // A missing world map or unknown marker ids are skipped, so such a map contributes no
        // points.
        if (_worldData.Map(GameData.Int(row, "_iId")) is MapWorld world && row.TryGetProperty("_kMonsterPoint", out var marks) && marks.ValueKind == JsonValueKind.Array)
            foreach (var mark in marks.EnumerateArray())
                if (GameData.Number(mark) is { } number && world.Points.TryGetValue((long)number, out var point))
                    points.Add(point);
        return points;
    }

    private static List<KeyValuePair<long, long>> Pairs(JsonElement row, string field)
    {
        List<KeyValuePair<long, long>> result = [];
        if (!row.TryGetProperty(field, out var value) || value.ValueKind != JsonValueKind.Array) return result;
        // Malformed pairs are skipped rather than rejected.
        foreach (var pair in value.EnumerateArray())
            if (pair.ValueKind == JsonValueKind.Array && pair.GetArrayLength() == 2 && GameData.Number(pair[0]) is { } key && GameData.Number(pair[1]) is { } weight)
                result.Add(new((long)key, (long)weight));
        return result;
    }

    private static T Weighted<T>(IReadOnlyList<T> items, Func<T, long> weight, Random rng)
    {
        // Negative weights count as zero, and an all-zero list falls back to a uniform pick. For
        // weights [2,0,3], total 5 and roll 3: 3-2=1, 1-0=1, 1-3=-2, so the third item wins.
        // Callers pass only non-empty lists.
        long total = items.Sum(x => Math.Max(0, weight(x)));
        if (total <= 0) return items[rng.Next(items.Count)];
        long roll = rng.NextInt64(total);
        foreach (var item in items) if ((roll -= Math.Max(0, weight(item))) < 0) return item;
        return items[^1];
    }

    /// <summary>
    /// Linear scan returning the first row with this star id, or null.
    /// </summary>
    private JsonElement? StarRow(int star) => _data.Table("OnePieceMonsterConfig").Values.Cast<JsonElement?>().FirstOrDefault(r => GameData.Int(r!.Value, "_iStarId") == star);
    private RiftStone? AddRiftStone(long map, MapPoint point, int star, long? scene, Random rng)
    {
        if (StarRow(star) is not { } starRow) return null;
        var dungeons = Pairs(starRow, "_kDungeonList");
        // An explicit scene overrides the weighted dungeon roll. No dungeons gives entry 0, which
        // must still exist in OnePieceRewardConfig or no stone is placed.
        long sceneEntry = scene ?? (dungeons.Count > 0 ? Weighted(dungeons, p => p.Value, rng).Key : 0);
        if (_data.Row("OnePieceRewardConfig", sceneEntry) is not { } reward) return null;
        int stoneNpc = (int)GameData.Int(starRow, "_iId");
        if (_worldData.Map(map)?.Nav is { } nav)
        {
            // Snaps to the nearest walkable spot within radius 3 when the map has nav data,
            // keeping the authored facing; maps without nav keep the authored point.
            if (nav.NearestWalkable(point.X, point.Z, point.Y, 3) is not { } p) return null;
            point = new(p.Item1, p.Item2, p.Item3, point.Face);
        }
        // The uid adds map*4096 and the sequence mod 4096. For map 12 and sequence 5000 that is
        // RiftUidBase + 49152 + 904.
        long uid = RiftUidBase + map * 4096 + (_riftSeq++ % 4096);
        var stone = _riftStones[uid] = new() { Uid = uid, Map = map, Point = point, StoneNpc = stoneNpc, Star = star, Scene = sceneEntry, Boss = RiftBoss((int)GameData.Int(reward, "_iMonsterId"), star) };
        // Counts stones placed this round. Release never decrements it, unlike RiftRemaining,
        // which counts live stones.
        _riftMapTotals[map] = _riftMapTotals.GetValueOrDefault(map) + 1;
        return stone;
    }

    private int RiftBoss(int baseBoss, int star)
    {
        // Higher stars use an NPC id offset by star-1, but only if that row exists and has the
        // same name. Base 5000 at star 3 becomes 5002 if the names match, otherwise 5000.
        int candidate = baseBoss + star - 1;
        return star > 1 && _data.Row("NPCConfig", baseBoss) is { } baseRow && _data.Row("NPCConfig", candidate) is { } candidateRow &&
            _data.TextOf(baseRow, "_kName") == _data.TextOf(candidateRow, "_kName") ? candidate : baseBoss;
    }

    private EntityBase RiftEntity(RiftStone stone)
    {
        var row = _data.Row("NPCConfig", stone.StoneNpc);
        // A missing NPC row gives an empty name and camp 0.
        var entity = SceneService.NpcEntity(new(stone.Uid, stone.Map, WorldNpcKind.Npc, stone.StoneNpc, row is { } r ? _data.TextOf(r, "_kName") : "", row is { } n ? (int)GameData.Int(n, "_iCamp") : 0, stone.Point.X, stone.Point.Y, stone.Point.Z, stone.Point.Face, default));
        entity.CustomDatas.Add(RiftInfo(stone));
        return entity;
    }
    /// <summary>
    /// The parameters are star, scene, and 1 while no challenger holds the stone, else 0.
    /// </summary>
    private static CustomData RiftInfo(RiftStone stone) => new()
    {
        Id = StarNpcInfo,
        CustomParam = new() { Tp = CustomParam.Types.ParamType.ListLong, ListLongParam = { new[] { (long)stone.Star, stone.Scene, stone.Challenger is null ? 1 : 0 } } }
    };

    /// <summary>
    /// Matches sessions in the open world on this map that are not loading.
    /// </summary>
    private static bool OnRiftMap(GameSession session, long map) =>
        session.Role is not null && !session.SceneLoading && session.InstanceId == 0 && session.SceneEntry == map;
    private int RiftRemaining(long map) => _riftStones.Values.Count(s => s.Map == map);
    private async Task RiftViewAsync(GameSession session, IEnumerable<RiftStone> removed, IEnumerable<RiftStone> added)
    {
        if (session.Role is null || session.SceneLoading || session.InstanceId != 0) return;
        AoIViewChangeData view = new();
        foreach (var stone in removed.Where(s => s.Map == session.SceneEntry)) view.LeaveAoi.Add((ulong)stone.Uid);
        foreach (var stone in added.Where(s => s.Map == session.SceneEntry)) view.Bases.Add(RiftEntity(stone));
        // Nothing is sent when this session's map had no changes.
        if (view.LeaveAoi.Count + view.Bases.Count > 0) await session.SendGameAsync(31037, view);
    }
    private void PostRiftMap(long map, Func<GameSession, Task> send)
    {
        foreach (var session in _sessions.All().Where(s => OnRiftMap(s, map))) _loop.PostOwned(session, () => send(session));
    }
    private void PostRiftState(RiftStone stone) => PostRiftMap(stone.Map, s => s.SendGameAsync(31018, new CustomDataChange { EntityId = stone.Uid, CustomDatas = { RiftInfo(stone) } }));
    private void ReleaseRiftStone(Treasure run, bool cleared)
    {
        var stone = run.Stone;
        // Stale runs are ignored: the stone must still be the live instance and held by this run's
        // leader.
        if (stone is null || !_riftStones.TryGetValue(stone.Uid, out var live) || live != stone || live.Challenger != run.Leader) return;
        // A failed run frees the stone and broadcasts its availability flag.
        if (!cleared) { stone.Challenger = null; PostRiftState(stone); return; }
        _riftStones.Remove(stone.Uid);
        PostRiftMap(stone.Map, async s => { await RiftViewAsync(s, [stone], []); await SendOnePieceMapAsync(s); });
        // _riftResolved limits the closed chat to once per round.
        if (_riftStones.Count == 0 && _riftRound >= 0 && !_riftResolved)
        {
            _riftResolved = true;
            _loop.PostRuntime(() => RiftChatAsync(RiftClosedChat));
        }
    }

    private async Task RiftChatAsync(int chatId, params string[] args)
    {
        // Unknown chat ids are dropped silently.
        if (_data.Row("ChatConfig", chatId) is not { })
        {
            return;
        }
        SystemBoardCastMsgNtf ntf = new() { Source = MsgSource.System, ChatId = chatId };
        for (int n = 0; n < args.Length; n++)
        {
            // Arguments fill ParamList from key 1 upward.
            ntf.ParamList[n + 1] = new() { Params = { args[n] }, Type = ChatParamType.ChatParamString };
        }
        await RoleFanout.EachAsync(_sessions.All().Where(p => p.Role is not null), p => p.SendGameAsync(SystemBroadcast, ntf));
    }

    /// <summary>
    /// Falls back to the invariant-culture id when the NPC row is missing.
    /// </summary>
    private string NpcName(int npc) => _data.Row("NPCConfig", npc) is { } r ? _data.TextOf(r, "_kName") : npc.ToString(NumberFormatInfo.InvariantInfo);
}
