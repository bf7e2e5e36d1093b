/*
 * Handles hero-spirit challenges and statue offerings for a session. Load restores the statue from
 * the role store, or starts a fresh one marked inited. LoginAsync, the completion hook for
 * play-type-23 scenes and a successful offering each push a snapshot of the statue, the latest
 * challenge and the cleared layers. ChallengeAsync validates, resolves a catalog plan and asks the
 * dungeon service to admit, then replies; only on success does it record the layer and begin the
 * run. PrayAsync, under the character lock, prices one bar of coins, simulates the level-up on a
 * clone and swaps it into the session only after the debit commits.
 */
using System.Text.Json;
using Google.Protobuf;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;

namespace LansaNix.Server.Game;

/// <summary>
/// Valhalla (hero-spirit temple) challenge runs and the Odin statue
/// offering. A challenge checks the layer from <c>HeroicSpiritLayerConfig</c>
/// (function unlock, previous layer, level limit), then admits and begins a
/// run built from the dungeon catalog. Clearing a <c>DungeonConfig</c> scene
/// of <c>_iGamePlayType</c> 23 re-syncs the hero-spirit info and refreshes
/// tasks. The statue offering spends hero-spirit items and climbs the
/// <c>HeroicSpiritLevelConfig</c> ladder.
/// </summary>
public sealed class ValhallaService
{
    /// <summary>Sync message carrying the hero-spirit info.</summary>
    public const uint Sync = 5046;
    public const uint Challenge = 83490;
    public const uint Pray = 83491;

    const int GamePlayType = 23;
    public const int Function = 96;
    const int FieldAutoBattleExp = 4008;

    /// <summary>Refusal codes for challenges and offerings.</summary>
    public const int ErrDone = 7101, ErrCoins = 7102, ErrNoLayer = 7103, ErrPrevious = 7104, ErrLevel = 7105, ErrConfig = 7108;

    readonly GameData _data;
    readonly DungeonCatalog _catalog;
    readonly DungeonService _dungeons;
    readonly CharacterService _character;
    readonly FunctionService _functions;
    readonly TaskService _tasks;
    readonly RoleStore _roles;

    /// <summary>
    /// ExpPerCoin is floored at 1, so the ceiling division in PrayAsync never divides by zero.
    /// </summary>
    int CoinItem => Param("HeroSpiritItemId", 2000001);
    int ExpPerCoin => Math.Max(1, Param("HeroSpiritItemExp", 2));

    /// <summary>
    /// A missing key, or an entry for which GameData.Number gives null, falls back to the default;
    /// the number is truncated to int.
    /// </summary>
    int Param(string key, int fallback) =>
        _data.Table("PublicParamConfig").TryGetValue(key, out var e) ? (int)(GameData.Number(e) ?? fallback) : fallback;

    public ValhallaService(GameData data, DungeonCatalog catalog, DungeonService dungeons,
        CharacterService character, FunctionService functions, TaskService tasks, RoleStore roles)
    {
        _data = data;
        _catalog = catalog;
        _dungeons = dungeons;
        _character = character;
        _functions = functions;
        _tasks = tasks;
        _roles = roles;
        // Subscribes to every dungeon completion; ClearedAsync itself filters out non-Valhalla
        // scenes.
        dungeons.Completed.Add(ClearedAsync);
    }

    /// <summary>
    /// Cumulates, level by level in <c>_iHeroicSpiritLevel</c> order, the
    /// field auto-battle exp attribute (4008) of <c>HeroicSpiritLevelConfig</c>.
    /// </summary>
    internal static Dictionary<long, long> FieldExpBonuses(GameData data)
    {
        // Example: levels 1, 2, 3 granting 5, 0, 3 of attribute 4008 map to 5, 5, 8, so a level
        // without the attribute still gets an entry holding the running total.
        var exp = new Dictionary<long, long>();
        long bonus = 0;
        foreach (var row in HeroicSpiritLevelConfig.All(data).OrderBy(row => row.Level))
        {
            foreach (var (attribute, value) in row.Attributes)
                if (attribute == FieldAutoBattleExp) bonus += (long)value;
            exp[row.Level] = bonus;
        }

        return exp;
    }

    public void Load(GameSession s)
    {
        byte[]? saved = _roles.LoadHeroicSpirit(s.Role.Id);
        // An absent or empty blob counts as a first visit.
        s.OdinStatue = saved is { Length: > 0 }
            ? DBOdinStatue.Parser.ParseFrom(saved)
            : new DBOdinStatue { Inited = 1 };
    }

    public async Task LoginAsync(GameSession s)
    {
        await SyncAsync(s);
        // Tasks are refreshed at login only when at least one layer is already cleared.
        if (DungeonService.ValhallaCleared(s.Dungeons).Any()) await _tasks.RefreshAsync(s);
    }

    Task SyncAsync(GameSession s) =>
        CharacterService.SyncAsync(s, Sync, Snapshot(s));

    static DBHeroicSpiritInfo Snapshot(GameSession s)
    {
        var info = new DBHeroicSpiritInfo
        {
            OdinStatue = s.OdinStatue?.Clone() ?? new DBOdinStatue(),
            LatestChallengeId = s.ValhallaLatest
        };
        foreach (var layer in DungeonService.ValhallaCleared(s.Dungeons))
            info.FinishedChallenge[layer] = 1;
        return info;
    }

    Task ClearedAsync(GameSession s, int scene, bool paid)
    {
        // A scene missing from DungeonConfig is treated as non-Valhalla; the paid flag is ignored
        // here.
        bool valhalla = _data.Row("DungeonConfig", scene) is { } row
                        && GameData.Int(row, "_iGamePlayType") == GamePlayType;
        return valhalla ? RefreshAsync(s) : Task.CompletedTask;
    }

    /// <summary>
    /// Ships the current hero-spirit info, then runs the ordinary task refresh.
    /// </summary>
    async Task RefreshAsync(GameSession s)
    {
        await SyncAsync(s);
        await _tasks.RefreshAsync(s);
    }

    int ChallengeError(GameSession s, long layerId, out JsonElement layer)
    {
        layer = default;
        // The checks run in a fixed order, so the first failing rule decides the code. The order
        // is session state, function unlock, layer row, already cleared, previous layer, then
        // level. layer is assigned only once the row exists.
        if (s.Role == null || s.Progress == null || s.Dungeons == null) return (int)GameSvrCode.FIELD_RETURN_PARAM_ERROR;
        if (!_functions.IsOpen(s, Function)) return (int)GameSvrCode.CS_FUNCTION_NOT_UNLOCKED;
        if (_data.Row("HeroicSpiritLayerConfig", layerId) is not { } row) return ErrNoLayer;
        layer = row;

        var cleared = DungeonService.ValhallaCleared(s.Dungeons).ToHashSet();
        if (cleared.Contains(layerId)) return ErrDone;
        long previous = GameData.Int(row, "_iPreLayer");
        // A _iPreLayer of 0 means the layer has no prerequisite.
        if (previous != 0 && !cleared.Contains(previous)) return ErrPrevious;
        if (s.Progress.Level < GameData.Int(row, "_iLevelLimit")) return ErrLevel;
        return (int)GameSvrCode.OK;
    }

    public async Task ChallengeAsync(GameSession s, HeroicSpiritChallengeReq req)
    {
        int error = ChallengeError(s, req.ChallengeId, out var layer);
        // A failed check skips the catalog lookup; a valid layer the catalog cannot plan becomes
        // ErrConfig, and admission can still refuse with its own code.
        var plan = error == (int)GameSvrCode.OK ? _catalog.Valhalla(layer) : null;
        if (error == (int)GameSvrCode.OK && plan == null) error = ErrConfig;
        if (error == (int)GameSvrCode.OK)
            error = await _dungeons.AdmitValhallaAsync(s, plan!);

        // The reply is sent in every case, before either the error report or the run begins;
        // ValhallaLatest changes only after admission succeeds.
        await s.SendGameAsync(Challenge, new HeroicSpiritChallengeRes { Err = error });
        if (error != (int)GameSvrCode.OK)
        {
            // Only a refusal is reported through the error channel.
            await WorldCoreService.ErrorAsync(s, Challenge, error);
            return;
        }

        s.ValhallaLatest = req.ChallengeId;
        await _dungeons.BeginValhallaAsync(s, plan!);
    }

    /// <summary>
    /// The <c>HeroicSpiritLevelConfig</c> row whose <c>_iLevel</c> is the given level.
    /// </summary>
    JsonElement? LevelRow(long level) => _data.Table("HeroicSpiritLevelConfig").Values
        .Where(r => GameData.Int(r, "_iLevel") == level).Select(r => (JsonElement?)r).FirstOrDefault();

    public async Task PrayAsync(GameSession s)
    {
        using var gate = await CharacterService.Lock(s);
        var error = s.Role == null || s.OdinStatue == null ? GameSvrCode.FIELD_RETURN_PARAM_ERROR
            : !_functions.IsOpen(s, Function) ? GameSvrCode.CS_FUNCTION_NOT_UNLOCKED : GameSvrCode.OK;

        DBOdinStatue? saved = null;
        (int item, long count)[] cost = [];
        if (error == GameSvrCode.OK)
        {
            var statue = s.OdinStatue!;
            // One offering buys exactly the items needed to fill the current level's bar.
            long needed = LevelRow(statue.CurLv) is { } at ? GameData.Int(at, "_iExp") : 0;
            if (needed <= 0)
                error = GameSvrCode.GAME_LEVEL_ERROR;
            else
            {
                // This is a ceiling division. With needed 10, CurExp 3 and ExpPerCoin 2, it gives
                // (10 - 3 + 1) / 2 = 4 coins worth 8 exp. The Max keeps a cost of at least 1 when
                // CurExp already reaches needed.
                long coins = (needed - statue.CurExp + ExpPerCoin - 1) / ExpPerCoin;
                cost = [(CoinItem, Math.Max(1L, coins))];
                saved = statue.Clone();
                saved.Inited = 1;
                saved.CurExp += cost[0].count * ExpPerCoin;
                // Continuing the example, CurExp 3 + 8 = 11 passes the bar of 10 and leaves 1 exp
                // at the next level. The loop can climb several levels and stops at a level with
                // no row or a non-positive _iExp.
                while (LevelRow(saved.CurLv) is { } lvl && GameData.Int(lvl, "_iExp") is var per && per > 0 && saved.CurExp >= per)
                {
                    saved.CurExp -= per;
                    saved.CurLv += 1;
                }

                // The balance is checked on the simulated result, so a shortfall reports ErrCoins
                // without touching the session statue.
                if (_character.CountOf(s, CoinItem) < cost[0].count) error = (GameSvrCode)ErrCoins;
            }
        }

        if (error == GameSvrCode.OK)
        {
            DBOdinStatue written = saved!;
            // The debit, the heroic_spirit blob write and the economy record go through one
            // exchange. s.OdinStatue is replaced in the committed callback, so a null debit leaves
            // the old statue in place.
            var debit = await _character.ExchangeLockedAsync(s, cost, [], null, false, true, tx =>
            {
                tx.RoleBlob(s.Role!.Id, "heroic_spirit", written.ToByteArray());
                tx.WithEconomy(_character.FamilyEconomy(s, "cd13b/valhalla-pray",
                    cost,
                    [],
                    new { written.CurLv, written.CurExp }));
            }, committed: () => s.OdinStatue = written);
            if (debit == null) error = (GameSvrCode)ErrCoins;
        }

        // The hero-spirit sync follows the reply only on success.
        await s.SendGameAsync(Pray, new HeroicSpiritPrayRes { Err = error });
        if (error == GameSvrCode.OK)
            await SyncAsync(s);
    }
}
