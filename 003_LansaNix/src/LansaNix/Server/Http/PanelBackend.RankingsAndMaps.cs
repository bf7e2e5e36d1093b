using System.Globalization;
using System.Threading.Channels;
using Microsoft.Extensions.Options;
using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Http;

/// <summary>The panel's data layer. It resolves names and classes, computes boards, and reads game state.</summary>
public sealed partial class PanelBackend : IPanelBackend
{
    /// <summary>Every online session read from the one connected world on the game loop. The cached answer is shared while the tab polls.</summary>
    async Task<OnlineRow[]> OnlineRowsAsync()
    {
        Task<OnlineRow[]> rows;
        lock (_gate)
        {
            var now = _time.GetUtcNow();
            // A faulted or canceled read is replaced at once; a read still running is reused
            // whatever its age, and a finished one only until OnlineTtl has passed.
            if (_online is null || _online.IsFaulted || _online.IsCanceled
                || (_online.IsCompleted && now - _onlineAt >= OnlineTtl))
            {
                // The sessions are read inside the game loop so they are never enumerated while
                // the loop changes them; the cache holds the task, so concurrent polls share one
                // read.
                _online = _loop.InvokeAsync(() => Task.FromResult(_sessions.All()
                    .Select(s =>
                    {
                        var role = s.Role;
                        // A session with no role yet yields null, which OfType drops below, so it
                        // never reaches the panel.
                        if (role is null) return null!;
                        var progress = s.Progress;
                        return new OnlineRow(role.Id, role.Name,
                            progress?.Career ?? role.Career,
                            progress?.Level ?? role.Level,
                            s.SceneEntry, s.Account ?? "");
                    })
                    .OfType<OnlineRow>().ToArray()));
                _onlineAt = now;
            }
            rows = _online;
        }
        try
        {
            // Awaiting outside the lock keeps other callers from blocking on the game loop.
            return await rows;
        }
        catch (OperationCanceledException)
        {
            return [];
        }
    }

    /// <summary>The boards the page offers, in order.</summary>
    public IReadOnlyList<PanelBoardInfo> Boards()
    {
        List<PanelBoardInfo> boards = [];
        boards.AddRange(BoardList.Select(b => b.Info));
        return new PanelList<PanelBoardInfo>([.. boards]);
    }

    /// <summary>The first-class entries the board picker offers, in id order, each with its unit icon.</summary>
    public IReadOnlyList<PanelClass> Classes()
    {
        List<PanelClass> classes = [];
        classes.AddRange(JobConfig.All(_gameData)
            .Where(j => j.ParentId == Novice)
            .OrderBy(j => j.Id)
            .Select(j => new PanelClass(j.Id, ClassName(j.Id), ClassIcon(j.Id))));
        return new PanelList<PanelClass>([.. classes]);
    }

    /// <summary>One board's rows, ranked from first. Guild rows carry no class or icon.</summary>
    public async Task<PanelBoard?> BoardAsync(string board, long rootClass)
    {
        var entry = BoardList.FirstOrDefault(b => b.Info.Id == board);
        // An unknown board id leaves the default entry, whose Info is null.
        if (entry.Info is null) return null;
        // Boards without a class filter ignore the requested class, so every value reads the same
        // rows.
        if (!entry.Info.ByClass) rootClass = 0;
        IEnumerable<PanelBoardRow> rows = entry.Info.Guild
            ? await GuildRowsAsync(entry.Board)
            : await CharacterRowsAsync(entry.Board, rootClass,
                await HiddenCharactersAsync());
        List<PanelBoardRow> ranked = [];
        // Ranks are assigned after filtering, so they stay contiguous from 1 even when hidden or
        // filtered rows were skipped.
        ranked.AddRange(rows.Take(BoardSize).Select((r, i) => r with { Rank = i + 1 }));
        return new PanelBoard(entry.Info, new PanelList<PanelBoardRow>([.. ranked]));
    }

    /// <summary>The characters the Staff badge hides from rankings; empty when the setting is off.</summary>
    async Task<HashSet<long>> HiddenCharactersAsync()
    {
        // Only the exact value "1" turns hiding on; a missing or different setting hides nobody.
        if (await _accounts.ReadAsync<string>(
                new PanelSettingRead("hide-staff-rankings")) != "1") return [];
        var roles = _staff.All();
        // With no staff roles the store read is skipped.
        return roles.Count == 0
            ? []
            : await _accounts.ReadAsync<HashSet<long>>(new PanelStaffCharactersRead(
                [.. roles.Select(s => s.Account)]));
    }

    Task<IEnumerable<PanelBoardRow>> CharacterRowsAsync(int board, long rootClass,
        HashSet<long> hidden) =>
        board == 0
            ? LevelRowsAsync(rootClass, hidden)
            : RoleRowsAsync(board, rootClass, hidden);

    /// <summary>A character passes a class filter if its career is that class, or a branch of it.</summary>
    bool InClass(int career, long rootClass) =>
        rootClass == 0 || TrainingService.RootJob(_gameData, career) == rootClass;

    /// <summary>The merits ranking, read from the store past the hidden staff and cached briefly.</summary>
    async Task<IEnumerable<PanelBoardRow>> LevelRowsAsync(long rootClass,
        HashSet<long> hidden)
    {
        // Reading hidden.Count extra rows means that after dropping staff there are still
        // MeritBoardRows left, as long as the store has them.
        int limit = MeritBoardRows + hidden.Count;
        Task<List<PanelRoleRow>> reading;
        DateTimeOffset now;
        lock (_gate)
        {
            now = _time.GetUtcNow();
            // A cached read is reused only if it asked for at least this many rows; a larger limit
            // forces a fresh read even inside the TTL.
            if (_levels is null || _levelsLimit < limit || _levels.IsFaulted
                || (_levels.IsCompleted && now - _levelsAt >= LevelBoardTtl))
            {
                _levels = _accounts.ReadAsync<List<PanelRoleRow>>(new PanelRolesRead(null, limit));
                _levelsLimit = limit;
                _levelsAt = now;
            }
            reading = _levels;
        }
        var candidates = await reading;
        // The class filter runs after the cut to MeritBoardRows, so a class page is the members of
        // the overall top list, not a deeper per-class list.
        return candidates
            .Where(r => !hidden.Contains(r.Id))
            .Take(MeritBoardRows)
            .Where(r => InClass(r.Career, rootClass))
            .Select(r => new PanelBoardRow(0, r.Name, ClassName(r.Career),
                r.Level, r.JobLevel, ClassIcon(r.Career)));
    }

    /// <summary>A character ranking, read past the hidden staff. A class page reads deeper so its filter still fills it.</summary>
    async Task<IEnumerable<PanelBoardRow>> RoleRowsAsync(int board,
        long rootClass, HashSet<long> hidden)
    {
        // A class page reads MeritBoardRows rows instead of 100, so the class filter still leaves
        // rows to show; the 100 cap is applied later in BoardAsync.
        int limit = rootClass == 0 ? BoardSize : MeritBoardRows;
        IReadOnlyList<(long Id, long Score)> top = await _ranks.TopAsync(board,
            limit + hidden.Count);
        List<(long Id, long Score)> visible = [.. top
            .Where(t => !hidden.Contains(t.Id))
            .Take(limit)];
        var names = await _accounts.ReadAsync<Dictionary<long, (string Name, int Career, int Level)>>(
            new PanelRoleNamesRead(new PanelList<long>([.. visible.Select(t => t.Id)])));
        // Ids with no stored name are dropped, so a page can hold fewer rows than were read.
        return visible
            .Where(t => names.ContainsKey(t.Id)
                && InClass(names[t.Id].Career, rootClass))
            .Select(t => new PanelBoardRow(0, names[t.Id].Name,
                ClassName(names[t.Id].Career), names[t.Id].Level, t.Score,
                ClassIcon(names[t.Id].Career)));
    }

    async Task<IEnumerable<PanelBoardRow>> GuildRowsAsync(int board)
    {
        // Guild boards never hide staff and never filter by class.
        var top = await _ranks.TopAsync(board, BoardSize);
        var guilds = (await _accounts.ReadAsync<List<GuildStore.State>>(
            new GuildReadPlan(GuildReadKind.List, 0, ""))).ToDictionary(g => g.Id);
        // Ranked ids missing from the guild list are skipped.
        return top
            .Where(t => guilds.ContainsKey(t.Id))
            .Select(t => new PanelBoardRow(0, guilds[t.Id].Name, "",
                (int)guilds[t.Id].Level, t.Score, ""));
    }

    /// <summary>A class's name from the client text table, with the numeric id as the fallback.</summary>
    string ClassName(long career)
    {
        long[]? text = JobConfig.Get(_gameData, career)?.Name;
        // Only the first text id of the name is used; an empty or missing text falls through to
        // the numeric label, e.g. career 12 gives "Class 12".
        if (text is { Length: >= 1 }
            && _gameData.Text(text[0]) is { Length: > 0 } name) return name;
        return "Class " + career.ToString(CultureInfo.InvariantCulture);
    }

    string MapName(long scene) =>
        _gameData.MapName(scene) is { Length: > 0 } name
            ? name
            : "Map " + scene.ToString(CultureInfo.InvariantCulture);

    GameData Tables => _gameData;

    /// <summary>The monster-lord chance the panel shows, as a percentage.</summary>
    int LordsManePercent => _options.Value.LordsManePercent;

    /// <summary>The maps the browser lists: maps with monsters first, then by level and name.</summary>
    public async Task<IReadOnlyList<PanelMapSummary>> MapsAsync()
    {
        var spawns = await MapSpawnsAsync();
        var rows = await OnlineRowsAsync();
        var players = rows.GroupBy(r => r.Scene)
            .ToDictionary(g => g.Key, g => g.Count());
        List<PanelMapSummary> maps = [];
        // Maps with no name in the text table are left out of the list.
        maps.AddRange(MapConfig.All(_gameData)
            .Select(map => (Map: map, Name: _gameData.MapName(map.Id)))
            .Where(m => m.Name.Length > 0)
            .Select(m => MapSummary(m.Map.Id, m.Name,
                spawns.GetValueOrDefault(m.Map.Id) ?? [],
                players.GetValueOrDefault(m.Map.Id))).OrderBy(m => m.Monsters == 0)
            .ThenBy(m => m.MinLevel).ThenBy(m => m.Name,
                StringComparer.OrdinalIgnoreCase));
        return new PanelList<PanelMapSummary>([.. maps]);
    }

    /// <summary>One map with its monsters and players, or null if the map is unknown.</summary>
    public async Task<PanelMapDetail?> MapAsync(long id)
    {
        string name = _gameData.MapName(id);
        // A map must exist in the config and have a name, matching what MapsAsync lists.
        if (MapConfig.Get(_gameData, id) is null || name.Length == 0) return null;
        var spawns = await MapSpawnsAsync();
        var monsters = spawns.GetValueOrDefault(id) ?? [];
        var all = await OnlineRowsAsync();
        List<PanelMapPlayer> players = [];
        players.AddRange(all.Where(r => r.Scene == id).OrderBy(r => r.Name,
                StringComparer.OrdinalIgnoreCase)
            .Select(r => new PanelMapPlayer(r.Name, ClassName(r.Career),
                ClassIcon(r.Career), r.Level)));
        // The player count is taken from the filtered list so the summary agrees with the rows
        // shown.
        return new PanelMapDetail(MapSummary(id, name, monsters, players.Count),
            monsters, [.. players]);
    }

    /// <summary>A map's summary line: its level range from the monsters it can spawn.</summary>
    PanelMapSummary MapSummary(long id, string name, List<PanelMapMonster> monsters,
        int players) => new(id, name, MapImage(id),
            monsters.Count > 0 ? monsters.Min(m => m.Monster.Level) : 0,
            monsters.Count > 0 ? monsters.Max(m => m.Monster.Level) : 0,
            monsters.Count, players,
            _world.ClientCanEnter(id));
}
