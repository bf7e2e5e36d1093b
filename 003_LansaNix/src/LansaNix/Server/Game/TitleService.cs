/*
 * Tracks a character's title rank. It loads the stored title blob at login, syncs it to the
 * client, and promotes one rank at a time once level, historical power and configured item costs
 * are met. The constructor hooks title lookups into the power and character services, adds a
 * chance-based crest drop to kill rewards, and registers a GM command. Rank order comes from the
 * TitleConfig table, sorted by Index and cached on first use.
 */
using System.Text.Json;
using Google.Protobuf;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

public sealed class TitleService
{
    public const uint Sync = 5031u;
    public const uint Level = 43102u;
    public const int Function = 14;  // OpenFunc 14 — 称号

    readonly GameData _data;
    readonly CharacterService _character;
    readonly FunctionService _functions;
    readonly RoleStore _roles;
    readonly ServerOptions _options;
    /// <summary>
    /// Built lazily by Ranks and never reset, so table changes after the first use are not picked
    /// up.
    /// </summary>
    List<TitleConfig>? _ranks;

    public TitleService(GameData data, CharacterService character, FunctionService functions, RoleStore roles, PowerService power, RewardService rewards, GmCommands gm, Microsoft.Extensions.Options.IOptions<ServerOptions> options)
    {
        _data = data;
        _character = character;
        _functions = functions;
        _roles = roles;
        _options = options.Value;
        power.TitleId = s => s.TitleInfo?.TitleId ?? 0;
        character.TitleOf = s => s.TitleInfo?.TitleId ?? 0;
        rewards.ExtraKillDrops.Add(CrestDrops);
        gm.Register("title", "set <rank> | info (title rank test aid)", GmAsync);
    }

    /// <summary>
    /// Rows with Id of zero or less are dropped before sorting.
    /// </summary>
    List<TitleConfig> Ranks() => _ranks ??= _data.Table("TitleConfig").Values
        .Select(r => new TitleConfig(r)).Where(r => r.Id > 0).OrderBy(r => r.Index).ToList();

    TitleConfig? Next(long current)
    {
        List<TitleConfig> ranks = Ranks();
        int i = ranks.FindIndex(r => r.Id == current);
        // An unknown or zero title id gives index -1, so the next rank is the first one; the last
        // rank yields null.
        int next = i < 0 ? 0 : i + 1;
        return next >= ranks.Count ? null : ranks[next];
    }

    // 角色档案里存的称号踪迹,login time
    public void Load(GameSession s)
    {
        byte[]? raw = _roles.LoadTitle(s.Role.Id);
        // A missing or empty blob starts the character at title 0.
        s.TitleInfo = raw is { Length: > 0 } ? DBTitleInfo.Parser.ParseFrom(raw) : new DBTitleInfo();
    }

    public Task LoginAsync(GameSession s) => s.TitleInfo == null ? Task.CompletedTask
        : CharacterService.SyncAsync(s, Sync, s.TitleInfo.Clone());

    public async Task LevelAsync(GameSession s)
    {
        int result;
        long titleId;
        // The response fields are read inside the lock so they reflect any promotion, but the send
        // happens after the lock is released.
        using (await CharacterService.Lock(s)) { result = await LevelLockedAsync(s); titleId = s.TitleInfo?.TitleId ?? 0; }
        await s.SendGameAsync(Level, new TitleLevelRsp { Result = result, TitleId = titleId });
    }

    async Task<int> LevelLockedAsync(GameSession s)
    {
        if (s.TitleInfo == null || s.Progress == null)
            return 24;
        if (!_functions.IsOpen(s, Function))
            return 2057;    // "该功能尚未开启"
        if (Next(s.TitleInfo.TitleId) is not { } next) return 82;   // 最高头衔已满
        if (s.Progress.Level < next.Lev) return 31016;  // 升级更高等级,以升级更多头衔哦~
        // A power shortfall returns the same code as already being at the highest rank.
        if (PowerService.Total(PowerService.History(s)) < next.Power) return 82;

        // Spend entries are pairs of item id and count; short entries and non-positive counts are
        // skipped, e.g. [[101,5],[102,0]] becomes [(101,5)].
        var cost = (next.Spend ?? Array.Empty<long[]>()).Where(p => p.Length >= 2 && p[1] > 0)
            .Select(p => ((int)p[0], p[1])).ToList();
        var saved = new DBTitleInfo { TitleId = next.Id };
        byte[] bytes = saved.ToByteArray();
        long role = s.Role.Id;
        // The title blob is saved in the same transaction as the item deduction, and the session's
        // title changes only in the committed callback.
        var bought = await _character.ExchangeLockedAsync(s, cost, Array.Empty<(int, int)>(), null, false, true,
            persist: tx => { tx.RoleBlob(role, "title", bytes); tx.WithEconomy(_character.FamilyEconomy(
                s, "cd13a/character-title", cost, Array.Empty<(int, int)>(), new { next.Id })); }, committed: () => s.TitleInfo = saved);
        // A null result means the exchange did not go through, so the session keeps its old title.
        if (bought == null) return 154;
        await CharacterService.SyncAsync(s, Sync, s.TitleInfo.Clone());
        await _character.RefreshStatsAsync(s);
    return 0;
    }

    // OC_TITLE_DEFINE: 刷怪的击杀掉落里有几率掉称号徽记
    IEnumerable<(int itemId, int count)> CrestDrops(GameSession s, MonsterUnit monster)
    {
        if (_options.TitleCrestPercent <= 0 || s.Progress == null || !_functions.IsOpen(s, Function)) yield break;
        // Only NPC sub types 3, 4 and 6 can drop crests.
        if (_data.Row("NPCConfig", monster.Template.NpcId) is not { } npcRow
            || new NPCConfig(npcRow).NPCSubType is not (3 or 4 or 6)) yield break;
        // Next(100) yields 0 to 99, so a percent of 30 passes for 30 of the 100 values.
        if (Random.Shared.Next(100) >= _options.TitleCrestPercent) yield break;
        // Monster level picks the crest band, e.g. level 72 gives 1250804.
        int itemId = monster.Template.Level switch
        {
            < 50 => 1250801,
            < 60 => 1250802,
            < 70 => 1250803,
            < 80 => 1250804,
            < 90 => 1250805,
            < 95 => 1250806,
            < 100 => 1250807,
            _ => 1250808
        };
        if (_data.Row("ItemConfig", itemId) != null) yield return (itemId, 1);
    }

    async Task GmAsync(GameSession s, string[] a)
    {
        // set writes the given id directly, with no level, power or cost checks, and only when
        // title data is loaded.
        if (a.Length >= 2 && a[0] == "set" && long.TryParse(a[1], out long id) && s.TitleInfo != null)
        {
            var info = new DBTitleInfo { TitleId = id };
            _roles.SaveTitle(s.Role.Id, info.ToByteArray());
            s.TitleInfo = info;
            await CharacterService.SyncAsync(s, Sync, info.Clone());
        }
        // Every call replies with the current and next rank, whether or not set ran.
        var next = Next(s.TitleInfo?.TitleId ?? 0);
        await GmCommands.ReplyAsync(s, $"title {s.TitleInfo?.TitleId ?? 0}, next {next?.Id ?? 0} (level {next?.Lev ?? 0}, power {next?.Power ?? 0}), "
            + $"history power {PowerService.Total(PowerService.History(s))}, open {_functions.IsOpen(s, Function)}");
    }
}
