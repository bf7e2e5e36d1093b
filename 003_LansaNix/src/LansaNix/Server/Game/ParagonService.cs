/*
 * Keeps each role's talent grid: it builds nodes from the talent and talent-group config tables,
 * accepts point allocation, rune sockets, rune removal and resets, and derives points left, active
 * groups, power and attributes from the stored state. The constructor hooks the service into
 * character attributes, state-change resync, the power total, kill drops and GM commands. Each
 * request handler takes the character lock, checks Gate, clones the state, changes the clone and
 * commits it. Point-only changes commit through SaveAsync; changes that move rune items commit
 * through CommitCoresAsync inside one item exchange. Both paths then resync the client and refresh
 * stats.
 */
using System.Security.Cryptography;
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Extensions.Options;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

/// <summary>Astral Level (patron talent) grid: node points, rune sockets, resets, stats and power.</summary>
public sealed class ParagonService
{
    /// <summary>
    /// Sync is the message id used to push the snapshot. The next five ids tag each handler's
    /// reply. Function is the feature id passed to FunctionService.IsOpen.
    /// </summary>
    public const uint Sync = 5015u;
    public const uint Allocate = 83101u;
    public const uint Install = 83102u;
    public const uint Remove = 83103u;
    public const uint ResetAll = 83104u;
    public const uint ResetSingle = 83105u;
    public const int Function = 71;

    private readonly GameData _data;
    private readonly CharacterService _character;
    private readonly FunctionService _functions;
    private readonly RoleStore _roles;
    private readonly ServerOptions _options;
    /// <summary>
    /// These three caches are filled together by BuildNodes on the first Nodes() call. _groups and
    /// _predecessors are only set after that call, which is why Groups and Predecessors call
    /// Nodes() first.
    /// </summary>
    private Dictionary<int, Node>? _nodes;
    private Dictionary<int, int[]>? _predecessors;
    private int[]? _groups;

    public ParagonService(GameData data, CharacterService character, FunctionService functions, RoleStore roles,
        PowerService power, RewardService rewards, GmCommands gm, IOptions<ServerOptions> options)
    {
        _data = data;
        _character = character;
        _functions = functions;
        _roles = roles;
        _options = options.Value;
        // Attributes adds the grid's stats to the character. Any character state change starts a
        // resync of this grid without awaiting it.
        character.ExtraAttributes.Add(Attributes);
        character.StateChanged.Add(session => _ = SyncIfOpenAsync(session));
        // Power counts as 0 until both the grid state and progress are loaded.
        power.ParagonPower = session => session.Paragon == null || session.Progress == null ? 0 : Power(session, session.Paragon);
        rewards.ExtraKillDrops.Add(StarCoreDrops);
        gm.Register("paragon", "exp <n> | level <n> | info (Astral Level test aid)", GmAsync);
    }

    private Dictionary<int, Node> Nodes()
    {
        // A talent config row becomes a node only when a talent group claims its id.
        return _nodes ??= BuildNodes();
    }

    private Dictionary<int, Node> BuildNodes()
    {
        // Maps talent id to owning group id. If a talent appears in several group rows, the last
        // row read wins.
        var groupOf = new Dictionary<int, int>();
        foreach (var row in _data.Table("PatronTalentGroupConfig").Values)
        {
            var g = new PatronTalentGroupConfig(row);
            foreach (var link in g.TalentPoints)
            {
                groupOf[(int)link] = (int)new PatronTalentGroupConfig(row).Id;
            }
        }
        // Group ids are sorted ascending, and ActiveGroups unlocks groups in that order.
        _groups = groupOf.Values.Distinct().Order().ToArray();
        var nodes = new Dictionary<int, Node>();
        foreach (var row in _data.Table("PatronTalentConfig").Values)
        {
            var c = new PatronTalentConfig(row);
            var id = (int)c.Id;
            if (groupOf.TryGetValue(id, out var group))
            {
                nodes[id] = new Node(id, group, (int)c.Type, (int)c.MaxLevel,
                    Ints(c.PostTalentId), Ints(c.SeasonPower), Ints(c.TalentAttrIds));
            }
        }
        // For each node, the ids of the nodes whose Post lists it. For example, if node 3 has Post
        // [5,6], then Predecessors(5) is [3]. Post ids that are not nodes get no entry.
        _predecessors = nodes.Keys.ToDictionary(id => id, id => nodes.Values.Where(n => n.Post.Contains(id)).Select(n => n.Id).ToArray());
        return nodes;
    }

    /// <summary>
    /// A null config array becomes empty, and each long is cast to int.
    /// </summary>
    private static int[] Ints(long[]? values) => (values ?? []).Select(v => (int)v).ToArray();

    private int[] Groups()
    {
        Nodes();
        return _groups!;
    }

    private int[] Predecessors(int id)
    {
        Nodes();
        // An id that is not a node has no predecessors.
        return _predecessors!.GetValueOrDefault(id) ?? [];
    }

    public void Load(GameSession s)
    {
        // Role must be set. A missing or empty blob gives a fresh empty state, so every later call
        // sees a non-null Paragon.
        var blob = _roles.LoadParagon(s.Role!.Id);
        s.Paragon = blob is { Length: > 0 } ? DBParagonLevel.Parser.ParseFrom(blob) : new DBParagonLevel();
    }

    public Task LoginAsync(GameSession s) => SyncIfOpenAsync(s);

    private Task SyncIfOpenAsync(GameSession s)
    {
        // Nothing is pushed until the state, progress and role are loaded and the feature is open.
        if (s.Paragon == null || s.Progress == null || s.Role == null || !_functions.IsOpen(s, Function))
        {
            return Task.CompletedTask;
        }
        return CharacterService.SyncAsync(s, Sync, Build(s, s.Paragon));
    }

    /// <summary>The snapshot the client shows: stored node points and applied runes, plus identity
    /// and points left.</summary>
    private DBParagonLevel Build(GameSession s, DBParagonLevel stored)
    {
        // Level is shown as at least 1. The same floor is used for the exp bonus and for the
        // points earned.
        var p = s.Progress!;
        var msg = new DBParagonLevel
        {
            Lv = Math.Max(1, p.ParagonLevel),
            Exp = p.ParagonExp,
            LeftPoints = LeftPoints(p, stored),
            LvPower = (int)Power(s, stored),
            ExtraAdd = _character.ParagonExpBonus(Math.Max(1, p.ParagonLevel)),
        };
        // Every id up to the highest node id is sent with its points and its installed rune, if any.
        for (var id = 1; id <= Nodes().Keys.DefaultIfEmpty().Max(); id++)
        {
            // Ids with no stored entry are sent with 0 points.
            var entry = new ParagonLevelRune { Points = stored.Runegroup.GetValueOrDefault(id)?.Points ?? 0 };
            var rune = stored.Runegroup.GetValueOrDefault(id)?.Rune;
            if (rune != null && rune.ItemEntry > 0)
            {
                // The rune is cloned so the outgoing message does not share the object held in
                // session state.
                entry.Rune = rune.Clone();
            }
            else if (Nodes().TryGetValue(id, out var node) && node.Type != 1)
            {
                entry.Rune = new ItemBaseInfo(); // an empty rune slot
            }
            // When no nodes exist, Max over DefaultIfEmpty is 0 and the loop sends nothing. Ids
            // that are not nodes are still sent, with points but no rune field.
            msg.Runegroup[id] = entry;
        }
        foreach (var group in ActiveGroups(stored))
        {
            // Each active group is sent as both key and value.
            msg.ActiveGroup[group] = group;
        }
        return msg;
    }

    private static int Points(DBParagonLevel state, int id) => state.Runegroup.GetValueOrDefault(id)?.Points ?? 0;

    /// <summary>
    /// All() is true on an empty set, so a group with no nodes counts as completed.
    /// </summary>
    private bool Completed(DBParagonLevel state, int group) =>
        Nodes().Values.Where(n => n.Group == group).All(n => Points(state, n.Id) >= n.MaxLevel);

    private List<int> ActiveGroups(DBParagonLevel state)
    {
        // Groups open in order; a group opens once every node of the group before it is maxed.
        var active = new List<int>();
        // For example, with groups [1,2,3], where group 1 is fully maxed and group 2 is not, the
        // result is [1,2]. The first group is always active.
        foreach (var group in Groups())
        {
            if (active.Count > 0 && !Completed(state, active[^1]))
            {
                break;
            }
            active.Add(group);
        }
        return active;
    }

    /// <summary>Points earned at the current Paragon level minus the points allocated to nodes.</summary>
    private long LeftPoints(RoleProgress p, DBParagonLevel state) =>
        _character.ParagonPointsEarned(Math.Max(1, p.ParagonLevel)) - state.Runegroup.Values.Sum(r => (long)r.Points);

    /// <summary>Season power from the points in active nodes plus installed rune configs.</summary>
    private long Power(GameSession s, DBParagonLevel state)
    {
        var active = ActiveGroups(state).ToHashSet();
        long total = 0;
        foreach (var node in Nodes().Values.Where(n => active.Contains(n.Group)))
        {
            var points = Points(state, node.Id);
            if (points > 0 && node.Power.Length > 0)
            {
                // Power is indexed by points, capped at the array length. For example, with Power
                // [10,25,45], 2 points add 25 and 5 points add 45.
                total += node.Power[Math.Min(points, node.Power.Length) - 1];
            }
            var rune = state.Runegroup.GetValueOrDefault(node.Id)?.Rune;
            if (rune is { ItemEntry: > 0 } && _data.Row("PatronRuneConfig", rune.ItemEntry) is { } runeCfg)
            {
                total += new PatronRuneConfig(runeCfg).SeasonPower;
            }
        }
        return total;
    }

    private IEnumerable<(long Attr, double Value)> Attributes(GameSession s)
    {
        var state = s.Paragon;
        // Attributes only apply once the character is at max level.
        if (state == null || s.Progress == null || s.Progress.Level < _character.MaxLevel)
        {
            yield break;
        }
        var active = ActiveGroups(state).ToHashSet();
        foreach (var node in Nodes().Values.Where(n => active.Contains(n.Group)))
        {
            var points = Points(state, node.Id);
            if (points <= 0)
            {
                continue;
            }
            // The attribute row is picked like power: AttrIds[min(points, length) - 1]. A missing
            // config row contributes nothing.
            if (node.AttrIds.Length > 0 && _data.Row("PatronTalentAttrConfig", node.AttrIds[Math.Min(points, node.AttrIds.Length) - 1]) is { } cfg)
            {
                foreach (var pair in Pairs(new PatronTalentAttrConfig(cfg).Attrs))
                {
                    yield return pair;
                }
            }
            var rune = state.Runegroup.GetValueOrDefault(node.Id)?.Rune;
            if (rune is { ItemEntry: > 0 } && _data.Row("PatronRuneConfig", rune.ItemEntry) is { } runeCfg)
            {
                foreach (var pair in Pairs(new PatronRuneConfig(runeCfg).Attrs))
                {
                    yield return pair;
                }
            }
        }
    }

    /// <summary>
    /// Each attribute is a pair of id and value. Shorter rows are skipped, and elements after the
    /// second are ignored.
    /// </summary>
    private static IEnumerable<(long, double)> Pairs(long[][]? pairs) =>
        (pairs ?? []).Where(p => p.Length >= 2).Select(p => (p[0], (double)p[1]));

    // ============ messages ============

    public async Task AllocateAsync(GameSession s, ParagonLevelAllocatePointReq req)
    {
        int result;
        using (await CharacterService.Lock(s))
        {
            // The reply is sent only after the lock is released.
            result = await AllocateLockedAsync(s, req.Slot, req.Points);
        }
        await s.SendGameAsync(Allocate, new ParagonLevelAllocatePointResp { Result = result });
    }

    private async Task<int> AllocateLockedAsync(GameSession s, int slot, int points)
    {
        if (Gate(s) is { } code && code != 0)
        {
            return code;
        }
        var state = s.Paragon!;
        // An allocation is rejected with 82 unless all of these hold: the node exists, points is
        // positive, its group is active, every predecessor is maxed, the node's max level is not
        // exceeded, and enough points are left. For example, with MaxLevel 5, 3 points held and 3
        // requested, 6 > 5 is rejected.
        if (!Nodes().TryGetValue(slot, out var node) || points <= 0
            || !ActiveGroups(state).Contains(node.Group)
            || Predecessors(slot).Any(pre => Points(state, pre) < Nodes()[pre].MaxLevel)
            || Points(state, slot) + points > node.MaxLevel
            || LeftPoints(s.Progress!, state) < points)
        {
            return 82;
        }
        // The clone leaves session state unchanged until SaveAsync swaps it in.
        var next = state.Clone();
        if (!next.Runegroup.TryGetValue(slot, out var entry))
        {
            next.Runegroup[slot] = entry = new ParagonLevelRune();
        }
        entry.Points += points;
        await SaveAsync(s, next);
        return 0;
    }

    public async Task InstallAsync(GameSession s, ParagonLevelRuneInstallReq req)
    {
        int result;
        using (await CharacterService.Lock(s))
        {
            result = await InstallLockedAsync(s, req.Slot, req.RuneGuid);
        }
        await s.SendGameAsync(Install, new ParagonLevelRuneInstallResp { Result = result });
    }

    private async Task<int> InstallLockedAsync(GameSession s, int slot, long guid)
    {
        if (Gate(s) is { } code && code != 0)
        {
            return code;
        }
        var state = s.Paragon!;
        // Type 1 nodes take no rune. A node must hold at least one point and belong to an active
        // group before a rune can be socketed.
        if (!Nodes().TryGetValue(slot, out var node) || node.Type == 1 || Points(state, slot) <= 0
            || !ActiveGroups(state).Contains(node.Group))
        {
            return 82;
        }
        // Only items with Grid 0 qualify, and items reserved by the emblem or totem services are
        // rejected with 154.
        var item = s.Items.FirstOrDefault(i => i.Guid == guid && i.Grid == 0);
        if (item == null || EmblemService.IsReserved(s, item) || TotemService.IsReserved(s, item))
        {
            return 154;
        }
        // The item's SubType must equal the node Type, and the item entry must also have a
        // PatronRuneConfig row.
        if (_data.Row("ItemConfig", item.Entry) is not { } itemCfg
            || new ItemConfig(itemCfg).SubType != node.Type
            || _data.Row("PatronRuneConfig", item.Entry) == null)
        {
            return 82;
        }
        var next = state.Clone();
        // The socketed rune is a new single-count item info that copies the entry and binding. The
        // inventory item itself is not stored in the grid.
        var core = _character.ItemInfoOf(new InvItem { Entry = item.Entry, Stack = 1, BindType = item.BindType, BindExpire = item.BindExpire });
        // The indexer is safe here because Points > 0 above implies a stored entry for the slot.
        var previous = next.Runegroup[slot].Rune;
        next.Runegroup[slot].Rune = core;
        // One unit of the chosen item is paid, and any previously socketed rune is handed back in
        // the same exchange.
        return await CommitCoresAsync(s, next, "install", new Dictionary<long, int> { [guid] = 1 },
            [item.Entry], previous is { ItemEntry: > 0 } ? [previous] : []);
    }

    public async Task RemoveAsync(GameSession s, ParagonLevelRuneRemoveReq req)
    {
        int result;
        using (await CharacterService.Lock(s))
        {
            // Removal clears only the rune and keeps the node's points. The rune goes back through
            // the exchange. When the slot is not a node or holds no rune, the result is 82.
            result = Gate(s) is { } code && code != 0 ? code
                : Nodes().ContainsKey(req.SlotId)
                    && s.Paragon!.Runegroup.GetValueOrDefault(req.SlotId)?.Rune is { ItemEntry: > 0 } rune
                    ? await CommitCoresAsync(s, Without(s.Paragon!, [req.SlotId], true), "remove", null, [], [rune])
                    : 82;
        }
        await s.SendGameAsync(Remove, new ParagonLevelRuneRemoveResp { Result = result });
    }

    public async Task ResetSingleAsync(GameSession s, ParagonLevelResetSingleReq req)
    {
        int result;
        using (await CharacterService.Lock(s))
        {
            if (Gate(s) is { } code && code != 0)
            {
                result = code;
            }
            else if (!Nodes().ContainsKey(req.SlotId) || Points(s.Paragon!, req.SlotId) <= 0)
            {
                result = 82;
            }
            else
            {
                var ids = new List<int>();
                // A depth-first walk over Post links collects the slot and everything reachable
                // from it. For example, if 3 has Post [5,6] and 5 has Post [7], the ids are
                // 3,6,5,7. Visited ids stop cycles, and ids that are not nodes are skipped without
                // following their links.
                var pending = new Stack<int>([req.SlotId]);
                while (pending.TryPop(out var id))
                {
                    if (ids.Contains(id) || !Nodes().TryGetValue(id, out var node))
                    {
                        continue;
                    }
                    ids.Add(id);
                    foreach (var post in node.Post)
                    {
                        pending.Push(post);
                    }
                }
                result = await ResetAsync(s, ids, "reset-single");
            }
        }
        await s.SendGameAsync(ResetSingle, new ParagonLevelResetSingleResp { Result = result });
    }

    public async Task ResetAllAsync(GameSession s)
    {
        int result;
        using (await CharacterService.Lock(s))
        {
            if (Gate(s) is { } code && code != 0)
            {
                result = code;
            }
            else if (s.Paragon!.Runegroup.Values.All(r => r.Points == 0))
            {
                result = 82;
            }
            else
            {
                // Refund applied runes directly and clear the whole grid structure.
                result = await ResetAsync(s, [.. Nodes().Keys], "reset-all");
            }
        }
        await s.SendGameAsync(ResetAll, new ParagonLevelResetAllResp { Result = result });
    }

    private async Task<int> ResetAsync(GameSession s, IReadOnlyList<int> ids, string action)
    {
        // Runes are collected before Without drops the entries that hold them.
        var cores = ids.Select(id => s.Paragon!.Runegroup.GetValueOrDefault(id)?.Rune)
            .Where(c => c is { ItemEntry: > 0 }).ToList();
        var next = Without(s.Paragon!, ids, false);
        // With no runes to return, the new state is saved directly and no item exchange happens.
        if (cores.Count == 0)
        {
            await SaveAsync(s, next);
            return 0;
        }
        return await CommitCoresAsync(s, next, action, null, [], cores!);
    }

    /// <summary>
    /// With keepPoints set, an entry with points only loses its rune, and an entry with 0 points is
    /// removed. Without keepPoints, every listed entry is removed. Ids with no entry are ignored.
    /// </summary>
    private static DBParagonLevel Without(DBParagonLevel state, IReadOnlyList<int> ids, bool keepPoints)
    {
        var next = state.Clone();
        foreach (var id in ids)
        {
            if (next.Runegroup.TryGetValue(id, out var entry))
            {
                if (keepPoints && entry.Points > 0)
                {
                    entry.Rune = null; // keep the node's points, drop only its rune
                }
                else
                {
                    next.Runegroup.Remove(id);
                }
            }
        }
        return next;
    }

    /// <summary>Gates: 24 no paragon state or progress, 2057 feature not open.</summary>
    private int? Gate(GameSession s) =>
        s.Paragon == null || s.Progress == null ? 24
        : _functions.IsOpen(s, Function) ? 0 : 2057;

    private async Task SaveAsync(GameSession s, DBParagonLevel next)
    {
        // The blob is persisted before the session state is swapped, and stats are refreshed after
        // the swap.
        _roles.SaveParagon(s.Role!.Id, next.ToByteArray());
        s.Paragon = next;
        await PublishAsync(s);
    }

    private async Task<int> CommitCoresAsync(GameSession s, DBParagonLevel next, string action,
        IReadOnlyDictionary<long, int>? paid, IReadOnlyList<int> costEntries, IReadOnlyList<ItemBaseInfo> returned)
    {
        var role = s.Role!.Id;
        var bytes = next.ToByteArray();
        // The grid blob is written in the same transaction as the paid items, the returned runes
        // and the economy record. Session state changes only in the committed callback.
        var items = await _character.ExchangeLockedAsync(s, [], [], paid, false, true,
            tx =>
            {
                tx.RoleBlob(role, "paragon", bytes);
                // The economy record counts each cost and each returned rune as 1. It also carries
                // the SHA-256 hex of the new state bytes.
                tx.WithEconomy(_character.FamilyEconomy(s, $"cd13b/paragon-{action}",
                    [.. costEntries.Select(e => (e, 1L))],
                    [.. returned.Select(c => (c.ItemEntry, 1))],
                    new { action, paragon = Convert.ToHexString(SHA256.HashData(bytes)) }));
            },
            boundGoods: [.. returned.Select(c => (c.ItemEntry, 1, (int)(c.ItemBindInfo?.ItemBindType ?? ItemBindType.EitemBindTypeNotBind)))],
            committed: () => s.Paragon = next);
        if (items == null)
        {
            // A failed exchange leaves the state unchanged. The result is 159 when runes were to
            // be returned, and 154 otherwise.
            return returned.Count > 0 ? 159 : 154;
        }
        await PublishAsync(s);
        return 0;
    }

    private async Task PublishAsync(GameSession s)
    {
        // The client snapshot is pushed first, then character stats are recomputed from the new
        // state.
        await SyncIfOpenAsync(s);
        await _character.RefreshStatsAsync(s);
    }

    // ============ star-core drops ============

    /// <summary>Kills may drop a Star Core rune item (a PatronRuneConfig row whose item sub-type is
    /// 920..923), its quality rolled by weight. Enabled through ServerOptions.StarCoreDrops.</summary>
    private IEnumerable<(int item, int count)> StarCoreDrops(GameSession s, MonsterUnit monster)
    {
        if (!_options.StarCoreDrops || s.Progress == null || !_functions.IsOpen(s, Function))
        {
            yield break;
        }
        // NPC sub-types 3, 4 and 6 count as bosses. A missing NPC row counts as a normal monster.
        bool boss = _data.Row("NPCConfig", monster.Template.NpcId) is { } row
            && new NPCConfig(row).NPCSubType is 3 or 4 or 6;
        // Chance is independent of the character: 1/5 boss, 1/2000 normal.
        if (Random.Shared.Next(boss ? 5 : 2000) != 0)
        {
            yield break;
        }
        // Core quality is a separate weighted roll (colors 1..6, golden = 6): 50/25/13/7/4/1.
        int[] quality = [50, 25, 13, 7, 4, 1];
        // The weights sum to 100. For example, a roll of 80 passes 50 (30 left), then 25 (5 left),
        // then 5 < 13 gives quality 3. Because the roll is below the sum, the loop always picks a
        // quality.
        var roll = Random.Shared.Next(quality.Sum());
        int q = 1;
        for (int i = 0; i < quality.Length; i++)
        {
            if (roll < quality[i]) { q = i + 1; break; }
            roll -= quality[i];
        }
        // The quality lives on the item (ItemConfig.Quality), not the rune row.
        var rows = _data.Table("PatronRuneConfig").Values
            .Select(r => (int)new PatronRuneConfig(r).Id).Where(id =>
                _data.Row("ItemConfig", id) is { } item && new ItemConfig(item) is var c
                && c.SubType is >= 920 and <= 923 && c.Quality == q).ToArray();
        if (rows.Length > 0)
        {
            yield return (rows[Random.Shared.Next(rows.Length)], 1);
        }
    }

    // ============ GM helpers ============

    private async Task GmAsync(GameSession s, string[] a)
    {
        // "exp" adds experience, and "level" sets the level with the value cast to int. Any other
        // input prints the info line.
        if (a.Length >= 2 && a[0] is "exp" or "level" && long.TryParse(a[1], out var v))
        {
            var reply = a[0] == "exp"
                ? await _character.AddExpAsync(s, v, 0)
                : await _character.SetParagonLevelAsync(s, (int)v);
            await SyncIfOpenAsync(s);
            await GmCommands.ReplyAsync(s, reply);
            return;
        }
        var p = s.Progress!;
        // The info line reports level, exp, points left, active groups, power and whether the
        // feature is open.
        await GmCommands.ReplyAsync(s,
            $"Astral Level {p.ParagonLevel} ({p.ParagonExp} EXP), {LeftPoints(p, s.Paragon!)} points left, "
            + $"groups [{string.Join(',', ActiveGroups(s.Paragon!))}], power {Power(s, s.Paragon!)}, open {_functions.IsOpen(s, Function)}");
    }

    /// <summary>
    /// Post lists follower node ids. Power and AttrIds are indexed by points minus one. Type 1
    /// takes no rune, and any other Type must match the rune item's SubType.
    /// </summary>
    private sealed record Node(int Id, int Group, int Type, int MaxLevel, int[] Post, int[] Power, int[] AttrIds);
}
