using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;

namespace LansaNix.Server.Game;

/// <summary>
/// Resolves what consuming a character box yields. Boxes reuse the item-award table: <c>_iAward</c> is the
/// award group the box draws from.
/// The two playable shapes:
/// <list type="bullet">
/// <item><b>Award boxes</b> — every box consumed draws the award group once and grants what it resolves to.</item>
/// <item><b>Choice boxes</b> — pick-one-of-N; the SelfChooseGift<c>.ChooseGift</c> selection maps ordinal→quantity (ordinals from 1),
/// and the quantities must add up to the number of boxes consumed.</item>
/// </list>
/// The contents are merged per (entry, bind), granted together with the removal of the boxes, and echoed back to the client.
/// </summary>
public sealed class ItemBoxService : IGameTicker
{
    internal const string BoxKind = "cd13a/character-box";
    const int ManifestCommon = 2;
    const int ErrUseParam = 155;

    readonly CharacterService _character;
    readonly AwardService _awards;
    readonly SeasonService _seasons;
    readonly SessionRegistry _sessions;
    readonly GameLoop _loop;
    readonly TimeProvider _clock;
    readonly ILogger<ItemBoxService> _log;
    TimeSpan _lastTick;
    DateTime _gameDay;

    public ItemBoxService(CharacterService character, AwardService awards, SeasonService seasons,
        SessionRegistry sessions, GameLoop loop, TimeProvider clock, ILogger<ItemBoxService> log)
    {
        _character = character; _awards = awards; _seasons = seasons; _sessions = sessions; _loop = loop;
        _clock = clock; _log = log;
        _gameDay = DailyActivityService.GameDay(clock.GetLocalNow().DateTime);
        // _kUseTimes per-day cap: the service's clock decides the day, and its daily tick
        // rolls the counters of every session that has them back to zero without waiting for a use.
        character.UseClock = clock;
        character.SpecialItemUse.Add(TryOpenAsync);
    }

    /// <inheritdoc />
    public void Tick(GameTime time)
    {
        // Day rollover is checked at most once per second of game time, not on every tick.
        if (time.Now - _lastTick < TimeSpan.FromSeconds(1)) return;
        _lastTick = time.Now;
        var day = DailyActivityService.GameDay(_clock.GetLocalNow().DateTime);
        // Only the first tick of a new game day reaches the sessions; later ticks that day return
        // here.
        if (day == _gameDay) return;
        _gameDay = day;
        foreach (var s in _sessions.All())
            if (s.Role is not null && _character.HasUseTimes(s))
                _loop.PostOwned(s, () => s.Role is not null ? _character.SyncUseTimesAsync(s) : Task.CompletedTask);
    }

    /// <summary>Operational day counted from the season's start time (day 1 at the start, one day per 86400s); never below 1.</summary>
    int OpenDay()
    {
        // Floor keeps times before the season start below day 1 before the clamp: 90000s after the
        // start gives 1 + 1 = day 2, and 10s before it gives 0, raised to 1.
        var day = (int)Math.Floor((_clock.GetUtcNow().ToUnixTimeSeconds() - _seasons.StartTime) / 86400d) + 1;
        return Math.Max(1, day);
    }

    async Task<int?> TryOpenAsync(GameSession s, Romsg.ItemUseReq req, InvItem item, System.Text.Json.JsonElement row, int count)
    {
        if (!_character.IsAwardBox(row)) return null; // not a box: left to the other handlers
        var param = req.ItemParam.Count == 1 ? req.ItemParam[0] : null;
        var isChoice = _character.IsChoiceBox(row);
        // More than one parameter is always refused, whatever the box shape.
        if (req.ItemParam.Count > 1 || (isChoice ? param?.VarCase != Romsg.ItemUseParamInfo.VarOneofCase.SelfChooseGift
            : param is not null and not { VarCase: Romsg.ItemUseParamInfo.VarOneofCase.IsFirstHeartBox }))
            return ErrUseParam; // choice boxes need a self-chosen gift; award boxes take none or the first-heart flag only
        long group = GameData.Int(row, "_iAward");
        var goods = new List<(int Entry, int Num, int Bind)>();
        try
        {
            if (isChoice) // ChooseGift maps ordinal->quantity; each chosen gift is granted once per unit chosen
            {
                // A choice box resolves its award group once, and the resolved grants are the list
                // the ordinals index into.
                var options = _awards.ResolveItemAward(s, group, _seasons.PlayBook, OpenDay()).Grants;
                var gift = param!.SelfChooseGift.ChooseGift;
                // Every picked ordinal must name an option and carry a positive quantity, and the
                // quantities, summed as long so large values cannot wrap, must equal the boxes
                // consumed: with 3 boxes, {1:2, 3:1} passes but {1:2} or {4:3} against three
                // options does not.
                if (gift.Count == 0 || gift.Any(p => p.Key < 1 || p.Key > options.Count || p.Value <= 0)
                    || gift.Values.Sum(v => (long)v) != count)
                    return ErrUseParam; // the chosen quantities must add up to the boxes consumed
                foreach (var (ordinal, qty) in gift.OrderBy(p => p.Key))
                {
                    // Ordinals start at 1, so ordinal 1 is options[0].
                    var grant = options[ordinal - 1];
                    // A pick of 2 units on an option granting 5 gives 10; checked makes an int
                    // overflow throw here instead of granting a wrapped amount.
                    goods.Add((grant.Entry, checked(grant.Count * qty), grant.BindType));
                }
            }
            else
                // one box = one draw: each box rolls its own award
                for (var i = 0; i < count; i++)
                    foreach (var grant in _awards.ResolveItemAward(s, group, _seasons.PlayBook, OpenDay()).Grants)
                        goods.Add((grant.Entry, grant.Count, grant.BindType));
        }
        catch (AwardConditionException) { return 172; }
        catch (AwardResolutionException ex) { _log.LogWarning("Box {Item} award {Group} does not resolve: {Reason}", item.Entry, group, ex.Message); return 151; } // never consumed
        // merge the echo per (entry, bind)
        goods = goods.GroupBy(g => (g.Entry, g.Bind)).Select(g => (g.Key.Entry, g.Sum(x => x.Num), g.Key.Bind)).ToList();
        // This check runs after merging, so it sees the final totals; returning here leaves the
        // boxes unspent.
        if (goods.Count == 0 || goods.Any(g => g.Entry is 100 or 101 || g.Bind == 2))
            return 28; // an empty award, or entries a box may not grant
        var plain = goods.Where(g => g.Bind == 0).Select(g => (g.Entry, g.Num)).ToList();
        // Every nonzero bind goes to the bound list, but bind 2 has already been refused above.
        var bound = goods.Where(g => g.Bind != 0).ToList();

        // All grants are validated before any write, so a refusal here leaves the inventory
        // untouched.
        var err = _character.PlainGrantError(s, plain, null, null, bound);
        if (err != 0) return err; // the box stays banked, nothing has been granted

        var granted = await _character.ExchangeLockedAsync(s, [], plain,
            new Dictionary<long, int> { [item.Guid] = count }, true, true,
            tx =>
            {
                // the same write that removes the boxes and grants the awards books the economy record
                tx.WithEconomy(_character.FamilyEconomy(s, BoxKind,
                    [(item.Entry, (long)count)], [.. goods.Select(g => (g.Entry, g.Num))], new { item.Entry, item.Guid, count, group, goods }));
            }, 0, null, null, bound);
        if (granted is null)
            return 154; // the use failed, nothing changed, the box is still banked

        // The notify cost is the first positive number in _kAwardperformance, truncated to int,
        // falling back to ManifestCommon when the property is missing, empty, not numeric or not
        // positive.
        var cost = row.TryGetProperty("_kAwardperformance", out var performance)
            && performance.ValueKind == System.Text.Json.JsonValueKind.Array && performance.GetArrayLength() > 0
            && GameData.Number(performance[0]) is double p && p > 0 ? (int)p : ManifestCommon;
        await s.SendGameAsync(31322u, _character.BoxRewardNotify(s, goods, granted, cost));
        return 0;
    }
}
