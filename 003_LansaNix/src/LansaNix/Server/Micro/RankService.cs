/*
 * Serves leaderboard queries by building every board from account, item and guild data and caching
 * the result for a configured interval. BoardsAsync hands out one shared build task, so concurrent
 * callers await the same snapshot. A rebuild starts once that task fails, once Invalidate clears
 * it, or once it has finished and aged past Ttl. BuildAsync collects unsorted candidates per board
 * id, then sorts and trims each board and builds client bytes for the kept rows only. InvokeAsync
 * and the public rank helpers all read that one snapshot.
 */
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Game;
using Romsg;

namespace LansaNix.Server.Micro;

/// <summary>Leaderboards computed from live player data, cached briefly.</summary>
public sealed class RankService(
    GameData data,
    AccountStore accounts,
    GuildService guilds,
    CharacterService character,
    EmblemService emblems,
    TerritoryWarsClock territory,
    TimeProvider clock,
    ILogger<RankService> log) : IMicroService
{
    public string Name => "RankService";

    /// <summary>An entrant before sorting; its client data is built only for the rows that are kept.</summary>
    private sealed record Candidate(long Id, long Score, long Value2, long Tie1, long Tie2, Func<byte[]> GameData);
    /// <summary>
    /// A kept row, with its client bytes already built.
    /// </summary>
    private sealed record Entry(long Id, long Score, long Value2, long Tie1, long Tie2, byte[] GameData);
    /// <summary>
    /// Rows are in rank order, so rank r is Rows[r - 1]. RankOf maps an id to its 1-based rank for
    /// lookups.
    /// </summary>
    private sealed class Board(List<Entry> rows, bool guild)
    {
        public List<Entry> Rows { get; } = rows;
        public bool Guild { get; } = guild;
        /// <summary>
        /// ToDictionary throws on a repeated id, so each id may appear on a board only once.
        /// </summary>
        public Dictionary<long, int> RankOf { get; } = rows.Select((r, i) => (r.Id, i + 1)).ToDictionary(p => p.Id, p => p.Item2);
    }

    /// <summary>
    /// Unknown method names return null rather than a failure reply.
    /// </summary>
    public async ValueTask<object?> InvokeAsync(MicroSession session, string method, object? args)
    {
        switch (method)
        {
            case "rangeUserRank":
                {
                    if (!TryParseRankId(Arg(args, 0, "RankId"), out int board, out bool sub)) return MicroServiceRouter.Fail("bad rank id");
                    // Start is raised to at least 1 and End is used as given. For example, Start 5
                    // and End 7 skip 4 rows and take 3, which yields ranks 5, 6 and 7. A Start
                    // past the end skips every row and returns nothing.
                    long start = Math.Max(1, Number(Arg(args, 1, "Start"))), top = Number(Arg(args, 2, "End"));
                    // Sub-board ids parse successfully but never match a board, so they get an
                    // empty list and Count 0.
                    var hit = sub ? null : (await BoardsAsync()).Boards.GetValueOrDefault(board);
                    var rows = hit is null || top < start ? Array.Empty<Dictionary<string, object?>>()
                        : hit.Rows.Skip((int)Math.Min(start - 1, hit.Rows.Count)).Take((int)Math.Min(top - start + 1, hit.Rows.Count))
                            .Select((row, i) => Row(row, (int)start + i)).ToArray();
                    return Reply(rows, hit);
                }
            case "queryUserRank":
                {
                    if (!TryParseRankId(Arg(args, 0, "RankId"), out int board, out bool sub)) return MicroServiceRouter.Fail("bad rank id");
                    var snapshot = await BoardsAsync();
                    var hit = sub ? null : snapshot.Boards.GetValueOrDefault(board);
                    var found = new List<object?>();
                    if (hit is not null && Arg(args, 1, "UserIds") is object?[] ids)
                        foreach (object? raw in ids)
                        {
                            if (!long.TryParse(Convert.ToString(raw, System.Globalization.CultureInfo.InvariantCulture), out long key)) continue;
                            // On guild boards, a user id that is not itself ranked is swapped for
                            // that user's guild id. For example, a member of guild 7 gets guild
                            // 7's row.
                            if (!hit.RankOf.ContainsKey(key) && hit.Guild && snapshot.GuildOf.TryGetValue(key, out long real)) key = real;
                            if (hit.RankOf.TryGetValue(key, out int rank)) found.Add(Row(hit.Rows[rank - 1], rank));
                        }
                    return Reply(found.ToArray(), hit);
                }
            case "getUserRankSurrounding":
                {
                    // Index -1 makes Arg match by name only. This method therefore reads its
                    // fields from a dictionary argument and never from a positional array.
                    if (!TryParseRankId(Arg(args, -1, "RankId"), out int boardId, out bool sub)) return MicroServiceRouter.Fail("bad rank id");
                    if (!long.TryParse(Convert.ToString(Arg(args, -1, "UserId"), System.Globalization.CultureInfo.InvariantCulture), out long who)) return MicroServiceRouter.Fail("bad user id");
                    // Each side is clamped to 0..100. For example, rank 3 with Before 5 and After
                    // 2 on a 4-row board gives first = 1 and last = 4.
                    int before = (int)Math.Clamp(Number(Arg(args, -1, "Before")), 0, 100), after = (int)Math.Clamp(Number(Arg(args, -1, "After")), 0, 100);
                    var board = sub ? null : (await BoardsAsync()).Boards.GetValueOrDefault(boardId);
                    object?[] rows = Array.Empty<object?>();
                    // A user who is not on the board gets an empty list, not a failure.
                    if (board is not null && board.RankOf.TryGetValue(who, out int mine))
                    {
                        int first = Math.Max(1, mine - before), last = Math.Min(board.Rows.Count, mine + after);
                        rows = Enumerable.Range(first, last - first + 1).Select(r => Row(board.Rows[r - 1], r)).ToArray();
                    }
                    return Reply(rows, board);
                }
        }
        return null;
    }

    /// <summary>An item's current rank on the equipment board, or 0.</summary>
    public async Task<int> EquipRankAsync(int boardId, long itemGuid) =>
        boardId == RankService.Equipment && (await BoardsAsync()).Boards.TryGetValue(RankService.Equipment, out var board)
        && board.RankOf.TryGetValue(itemGuid, out int rank) ? rank : 0;

    /// <summary>Your current rank on a board, or 0 when you are not on it.</summary>
    public async Task<int> RankOfAsync(int boardId, long id)
    {
        var snapshot = await BoardsAsync();
        return snapshot.Boards.TryGetValue(boardId, out var board) && board.RankOf.TryGetValue(id, out int rank) ? rank : 0;
    }

    /// <summary>The top of a board by score.</summary>
    public async Task<IReadOnlyList<(long Id, long Score)>> TopAsync(int boardId, int count)
    {
        var snapshot = await BoardsAsync();
        return !snapshot.Boards.TryGetValue(boardId, out var board) ? Array.Empty<(long, long)>()
            : board.Rows.Take(count).Select(r => (r.Id, r.Score)).ToList();
    }

    /// <summary>The top of a role board by score; empty for guild boards.</summary>
    public async Task<IReadOnlyList<(long Id, long Score)>> RoleTopAsync(int boardId, int count)
    {
        var snapshot = await BoardsAsync();
        return !snapshot.Boards.TryGetValue(boardId, out var board) || board.Guild ? Array.Empty<(long, long)>()
            : board.Rows.Take(count).Select(r => (r.Id, r.Score)).ToList();
    }

    /// <summary>
    /// Clears the cache so the next BoardsAsync call starts a fresh build. A build already handed
    /// out still completes for the callers awaiting it.
    /// </summary>
    internal void Invalidate()
    {
        lock (_gate) _snapshot = null;
    }

    /// <summary>
    /// Maps a training root job to its per-job hero power board. Jobs missing here get only the
    /// HeroAll board.
    /// </summary>
    private static readonly IReadOnlyDictionary<long, int> HeroBoards = new Dictionary<long, int>
    {
        [1100] = 1103, [4100] = 1104, [2100] = 1105,
        [3100] = 1106, [5100] = 1107, [6100] = 1108,
    };

    /// <summary>
    /// Count is the size of the whole board, not the number of rows returned.
    /// </summary>
    private static Dictionary<string, object?> Reply(object?[] rows, Board? board) => new()
    {
        ["Ret"] = MicroServiceRouter.Ret(),
        ["RankList"] = rows,
        ["Count"] = board?.Rows.Count ?? 0,
    };

    /// <summary>
    /// Score goes out as a two-value array of the primary score and Value2. UserId is a string, and
    /// it holds an item guid on the equipment board.
    /// </summary>
    private static Dictionary<string, object?> Row(Entry entry, int rank) => new()
    {
        ["UserId"] = entry.Id.ToString(System.Globalization.CultureInfo.InvariantCulture),
        ["Rank"] = rank,
        ["Score"] = new Dictionary<string, object?> { ["Values"] = new object[] { entry.Score, entry.Value2 } },
        ["GameData"] = entry.GameData,
    };

    /// <summary>A rank id is "prefix:board", with an optional third numeric part marking a sub-board.</summary>
    internal static bool TryParseRankId(object? value, out int board, out bool sub)
    {
        // For example, "1:1401" gives board 1401 and sub false, while "1:1401:5" gives sub true.
        // The first part must parse as a long, and a null or non-string value fails the parse.
        board = 0;
        var parts = (value as string ?? "").Split(':');
        sub = parts.Length > 2;
        if (parts.Length is 2 or 3 && long.TryParse(parts[0], out _) && int.TryParse(parts[1], out board))
            return !sub || long.TryParse(parts[2], out _);
        return false;
    }

    /// <summary>
    /// Array arguments are positional. Dictionary arguments are matched by key name first, then by
    /// the 1-based boxed int key index + 1.
    /// </summary>
    private static object? Arg(object? args, int index, string key)
    {
        if (args is object?[] list) return index >= 0 && index < list.Length ? list[index] : null;
        if (args is IDictionary<object?, object?> dict)
            return dict.TryGetValue(key, out var value) ? value : index >= 0 && dict.TryGetValue(index + 1, out var boxed) ? boxed : null;
        return null;
    }

    /// <summary>
    /// A missing or unparseable value reads as 0.
    /// </summary>
    private static long Number(object? value) => long.TryParse(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture), out long n) ? n : 0;

    private readonly object _gate = new();
    private Task<Snapshot>? _snapshot;
    /// <summary>
    /// Records when the current build started, not when it finished.
    /// </summary>
    private DateTimeOffset _builtAt;

    private Task<Snapshot> BoardsAsync()
    {
        lock (_gate)
        {
            var now = clock.GetUtcNow();
            // A build that is still running is reused even if it is older than Ttl. A faulted
            // build is replaced on the next call.
            if (_snapshot is not { IsFaulted: false } || _snapshot.IsCompleted && now - _builtAt >= Ttl)
            {
                _snapshot = Task.Run(BuildAsync);
                _builtAt = now;
            }
            return _snapshot;
        }
    }

    /// <summary>
    /// Uses the configured refresh seconds when the value is positive, else 30 seconds.
    /// </summary>
    private TimeSpan Ttl => TimeSpan.FromSeconds(data.Table("PublicParamConfig").TryGetValue("LeaderBoardRefreshIntervalTs", out var value)
        && GameData.Number(value) is > 0 and var seconds ? seconds : 30);

    /// <summary>
    /// GuildOf maps a member role id to its guild id. queryUserRank reads it to resolve members on
    /// the guild boards.
    /// </summary>
    private sealed record Snapshot(IReadOnlyDictionary<int, Board> Boards, IReadOnlyDictionary<long, long> GuildOf);

    // Board ids.
    public const int SpiritTower = 1011, GuildPrestige = 1030, GuildActivity = 1031;
    public const int SurvivorOverall = 1052, SurvivorWeeklyKills = 1053, SurvivorWeeklyWins = 1054;
    public const int HeroAll = 1101, DummyOverall = 1201, Fashion = 1301, Equipment = 1401;
    public const int DragonOverall = 1601, DragonWeeklyMvp = 1602, BattleGlory = 2102;

    /// <summary>
    /// Candidates are gathered per board id, then each board is sorted, cut to FullRankMax, and
    /// turned into Entries.
    /// </summary>
    private async Task<Snapshot> BuildAsync()
    {
        var source = await accounts.ReadAsync<RankSource>(new RankSourceRead());
        var allGuilds = await accounts.ReadAsync<List<GuildStore.State>>(new GuildReadPlan(GuildReadKind.List, 0));
        var boards = new Dictionary<int, List<Candidate>>();
        void add(int board, Candidate candidate)
        {
            if (!boards.TryGetValue(board, out var list)) boards[board] = list = [];
            list.Add(candidate);
        }

        var dummies = DummyBoards();
        foreach (var role in source.Roles)
        {
            var items = source.Items.GetValueOrDefault(role.Id) ?? [];
            long job = TrainingService.RootJob(data, role.Career);

            // The spirit tower board is filled by Tower, which returns early when the role has no
            // usable tower data.
            Tower(role, add);

            if (role.Training is { Length: > 0 })
            {
                var training = DBTrainingGroundInfo.Parser.ParseFrom(role.Training);
                if (training is { MaxDps: > 0 })
                {
                    var common = new Commondata(); common.UserDefineData[0] = role.Id; common.UserDefineData[2] = role.Career;
                    // The same candidate goes to the overall dummy board and, when the job has
                    // one, to the job's own dummy board. Its byte builder runs once for each board
                    // that keeps it.
                    var candidate = new Candidate(role.Id, training.MaxDps, 0, 0, 0, () =>
                        new LeaderBoardUserDada { UserCommonData = common }.ToByteArray());
                    add(DummyOverall, candidate);
                    if (dummies.TryGetValue(job, out int world)) add(world, candidate);
                }
            }

            if (role.Wardrobe is { Length: > 0 })
            {
                long score = WardrobeService.FashionScore(data, DBWardRobeInfo.Parser.ParseFrom(role.Wardrobe));
                if (score > 0) add(Fashion, new Candidate(role.Id, score, 0, 0, 0, () => []));
            }

            if (role.TimedBattle is { Length: > 0 })
            {
                // Battle state is stored as JSON rather than protobuf. A null result adds nothing.
                var battle = System.Text.Json.JsonSerializer.Deserialize<TimedBattleService.State>((System.ReadOnlySpan<byte>)role.TimedBattle);
                if (battle is not null)
                {
                    if (battle.ChickenMatches > 0 && battle.ChickenScore > 0)
                        add(SurvivorOverall, new Candidate(role.Id, battle.ChickenScore, 0, 0, 0, () => []));

                    if (battle.DragonSettled.Count > 0)
                    {
                        long points = DragonPoints(battle);
                        if (points > 0) add(DragonOverall, new Candidate(role.Id, points, 0, 0, 0, () => []));
                    }
                }
            }

            foreach (var owned in items)
            {
                long rating = EquipmentRating.Calculate(owned, data);
                if (rating > 0)
                    add(Equipment, new Candidate(owned.Guid, rating, 0, 0, 0, () =>
                        new LeaderBoardUserDada { EquipMetaData = new EquipMetaData { UserId = role.Id, CraftName = "",
                            ItemBaseInfo = character.ItemInfoOf(owned).ToByteString() } }.ToByteArray()));
            }

            if (role.TerritoryWars is { Length: > 0 })
            {
                long reputation = TerritoryWarsService.GloryPointsOf(role.TerritoryWars, territory.Epoch);
                if (reputation > 0) add(BattleGlory, new Candidate(role.Id, reputation, 0, 0, 0, () => []));
            }

            // Falls back to computing power from emblems and items when no stored total exists.
            long total = PowerService.StoredTotal(role.Emblems) ?? emblems.StoredPower(role.Emblems, items);
            if (total > 0)
            {
                add(HeroAll, new Candidate(role.Id, total, 0, 0, 0, () => []));
                if (HeroBoards.TryGetValue(job, out int world)) add(world, new Candidate(role.Id, total, 0, 0, 0, () => []));
            }
        }

        var guildOf = new Dictionary<long, long>();
        foreach (var g in allGuilds)
        {
            // Members of every guild are mapped before the status check, so GuildOf also covers
            // guilds that are not ranked.
            foreach (long id in g.Members.Keys) guildOf[id] = g.Id;
            if (g.Status != (int)GuildStatus.Normal) continue;
            if (g.Reputation > 0) add(GuildPrestige, new Candidate(g.Id, g.Reputation, 0, 0, 0, () => new LeaderBoardUserDada { GveData = Gve(g) }.ToByteArray()));
            long activity = guilds.WeekActivityOf(g);
            if (activity > 0) add(GuildActivity, new Candidate(g.Id, activity, 0, 0, 0, () => new LeaderBoardUserDada { GveData = Gve(g) }.ToByteArray()));
        }

        var result = boards.ToDictionary(pair => pair.Key, pair =>
        {
            // Ranking is by score descending, then Tie1, Tie2 and id ascending, so equal scores
            // resolve to a fixed order. GameData() runs only for rows that survive Take.
            var rows = pair.Value.OrderByDescending(c => c.Score).ThenBy(c => c.Tie1).ThenBy(c => c.Tie2).ThenBy(c => c.Id)
                .Take(FullRankMax(pair.Key)).Select(c => new Entry(c.Id, c.Score, c.Value2, c.Tie1, c.Tie2, c.GameData())).ToList();
            // Only GuildPrestige and GuildActivity are marked as guild boards.
            return new Board(rows, guild: pair.Key is GuildPrestige or GuildActivity);
        });
        log.LogDebug("Leaderboards rebuilt: {Boards}", string.Join(", ", result.Select(b => $"{b.Key}={b.Value.Rows.Count}")));
        return new Snapshot(result, guildOf);
    }

    /// <summary>
    /// Adds one spirit tower candidate when the tower data names a known floor config row with a
    /// positive floor number.
    /// </summary>
    private void Tower(RankSourceRole role, Action<int, Candidate> add)
    {
        if (role.Tower is not { Length: > 0 }) return;
        var tower = DBClimTower.Parser.ParseFrom(role.Tower);
        if (data.Row("PetFloorConfig", tower.LayerConfID) is not { } floor) return;
        long layer = GameData.Int(floor, "_iFloor");
        if (layer <= 0) return;
        // Time used is the floor's limit minus the time remaining, floored at 0. For example, a
        // 600 limit with 420 remaining gives 180.
        int duration = (int)Math.Max(0, GameData.Int(floor, "_iTimeLimit") - tower.RemainDuration);
        var pets = role.Pets is { Length: > 0 } ? DBPetInfo.Parser.ParseFrom(role.Pets).ListPet : null;
        // Tie1 is the completion time and Tie2 is the duration, so among equal layers the earlier
        // finish ranks higher, then the shorter run.
        add(RankService.SpiritTower, new Candidate(role.Id, layer, tower.CompleteTime, tower.CompleteTime, duration, () =>
        {
            var data = new ClimbTowerLeaderBoardUserData { TowerLayer = (int)layer, DurationTime = duration, CompleteTime = tower.CompleteTime };
            // Pet id 0 is skipped. Pets missing from the role's pet list keep their id but add no
            // pet data.
            foreach (int pet in tower.PetIds.Where(p => p != 0))
            {
                data.PetIds.Add(pet);
                if (pets is not null && pets.TryGetValue(pet, out var owned)) data.PetDatas.Add(owned);
            }
            return new LeaderBoardUserDada { ClimbTowerData = data }.ToByteArray();
        }));
    }

    /// <summary>Points earned: what tiers are done plus progress in the current one.</summary>
    private long DragonPoints(TimedBattleService.State battle)
    {
        // For example, rank 3 with rank score 50, where tier 1 has limit 100 and tier 2 has limit
        // 200, gives 50 + 100 + 200 = 350. A missing tier row adds 0.
        long points = battle.DragonRankScore;
        for (int rank = 1; rank < battle.DragonRank; rank++)
            points += data.Row("DragonIslandLevelConfig", rank) is { } tier ? GameData.Int(tier, "_iPointLimit") : 0;
        return points;
    }

    private GuildLeaderBoardGveUserData Gve(GuildStore.State g)
    {
        // The owner is the first member whose Official is 1. Without one, the owner fields fall
        // back to 0 and "".
        var owner = g.Members.Values.FirstOrDefault(m => m.Official == 1);
        return new GuildLeaderBoardGveUserData
        {
            GuildId = g.Id, GuildName = g.Name,
            HeadIcon = GuildService.Icon(g), GuildOwnerId = owner?.RoleId ?? 0, GuildOwnerName = owner?.Name ?? "", GuildOwnerJob = owner?.Career ?? 0,
            MaxMemberCount = guilds.MaxMembers(g), MemberCount = g.Members.Count, GuildLevel = g.Level, RecruitInfo = g.Announce,
        };
    }

    /// <summary>Training root job id to its dummy board.</summary>
    private Dictionary<long, int> DummyBoards()
    {
        var map = new Dictionary<long, int>();
        // Reads a JSON object keyed by job id. Keys that are not numbers and values that are not
        // numbers are skipped.
        if (data.Table("PublicParamConfig").TryGetValue("TrainingRootJob2LdId", out var value) && value.ValueKind == System.Text.Json.JsonValueKind.Object)
            foreach (var property in value.EnumerateObject())
                if (long.TryParse(property.Name, out long job) && GameData.Number(property.Value) is { } board)
                    map[job] = (int)board;
        return map;
    }

    /// <summary>How many entrants a board keeps: from its config row, else a default for the hero and glory boards.</summary>
    private int FullRankMax(int board) => data.Row("LeaderBoardsConfig", board) is { } config
        ? (int)GameData.Int(config, "_iFullRankMax")
        : board is RankService.HeroAll or RankService.BattleGlory ? 3000 : 0;
}
