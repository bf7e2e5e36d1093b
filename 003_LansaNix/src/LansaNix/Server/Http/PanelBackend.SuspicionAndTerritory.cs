/*
 * Builds two admin panel reports. The suspicion report flags accounts by anti-cheat refusal counts
 * and by per-role gains above a median-based threshold, and can add item duplication flags; all
 * rows are then merged and sorted. The territory map joins a territory war snapshot with the guild
 * list and the zone and siege configuration. One territory build task is shared under `_gate`, so
 * concurrent callers await the same build until it faults, is canceled, or completes and ages past
 * `OnlineTtl`.
 */
using System.Globalization;
using System.Runtime.Versioning;
using System.Text.Encodings.Web;
using System.Text.Json;

using Microsoft.Extensions.Options;

using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game;

namespace LansaNix.Server.Http;

public sealed partial class PanelBackend : IPanelBackend
{
    public async Task<PanelSuspicionReport> SuspicionAsync(int? windowHours, bool duplication)
    {
        var alerts = _options.Value.AntiCheat.Alerts;
        // A missing window falls back to the configured hours, and any value is clamped to 1..720,
        // so 1000 becomes 720 and 0 becomes 1.
        var hours = Math.Clamp(windowHours ?? alerts.WindowHours, 1, 720);
        // The flush is awaited first, so both reads below start only after it finishes.
        await _cheats.FlushAsync();
        var from = _time.GetUtcNow().ToUnixTimeMilliseconds() - hours * HourMs;
        // Refusals are read from the hour bucket (`from / HourMs`), while the gains read also
        // receives the millisecond start.
        var refusals = await _accounts.ReadAsync<List<Accounts.Persistence.AntiCheatRefusalRow>>(new Accounts.Persistence.AntiCheatRefusalsRead(from / HourMs, null));
        var gains = await _accounts.ReadAsync<List<Accounts.Persistence.AntiCheatGainRow>>(new Accounts.Persistence.AntiCheatGainsRead(from, from / HourMs, 1));
        var rows = RefusalRows(refusals, alerts.Refusals);
        // These medians feed the gain thresholds and are also returned in the report.
        var zeny = Median(gains.Select(g => g.Zeny));
        var items = Median(gains.Select(g => g.Items));
        var exp = Median(gains.Select(g => g.BaseExp));
        rows.AddRange(GainRows(gains, "Zeny gain", static g => g.Zeny, Threshold(zeny, alerts.GainFactor, alerts.ZenyFloor), "Zeny"));
        rows.AddRange(GainRows(gains, "Item gain", static g => g.Items, Threshold(items, alerts.GainFactor, alerts.ItemFloor), "items"));
        rows.AddRange(GainRows(gains, "EXP gain", static g => g.BaseExp, Threshold(exp, alerts.GainFactor, alerts.ExpFloor), "base EXP"));
        if (duplication) rows.AddRange(DuplicationRows(await DupeCheckAsync()));
        var thresholds = new PanelSuspicionThresholds(hours, alerts.Refusals, alerts.GainFactor, alerts.ZenyFloor, alerts.ItemFloor, alerts.ExpFloor, zeny, items, exp);
        // Rows sort by the position of their Kind in `SuspicionOrder`, and then by descending
        // Value; a kind missing from `SuspicionOrder` gets -1 and sorts first.
        IReadOnlyList<PanelSuspicionRow> ordered = [.. rows.OrderBy(r => Array.IndexOf(SuspicionOrder, r.Kind)).ThenByDescending(r => r.Value)];
        // The account count covers every refusal in the window, not only accounts over the
        // threshold, and ignores letter case.
        return new PanelSuspicionReport(ordered, thresholds, DateTimeOffset.FromUnixTimeMilliseconds(from), refusals.Select(r => r.Account).Distinct(StringComparer.OrdinalIgnoreCase).Count(), duplication);
    }

    private static List<PanelSuspicionRow> RefusalRows(List<Accounts.Persistence.AntiCheatRefusalRow> refusals, long threshold)
    {
        // A threshold of zero or below is treated as 1, so any account with a refusal qualifies.
        return refusals.GroupBy(r => r.Account, StringComparer.OrdinalIgnoreCase)
            .Where(g => g.Sum(r => r.Count) >= Math.Max(1, threshold))
            .Select(g =>
            {
                // Picks the role with the most refusals, ignoring RoleId 0; if there is none, the
                // row shows role 0 and an empty name.
                var byRole = g.Where(r => r.RoleId != 0).GroupBy(r => r.RoleId).OrderByDescending(r => r.Sum(x => x.Count)).FirstOrDefault();
                // The most recent refusal supplies the row's detail text and time.
                var latest = g.MaxBy(r => r.LastUtc)!;
                var kinds = g.GroupBy(r => r.Kind).Select(k => new PanelSuspicionCount(k.Key, k.Sum(r => r.Count))).OrderByDescending(c => c.Count).ToList();
                return new PanelSuspicionRow("Refused requests", g.Key, byRole?.Key ?? 0, byRole?.First().RoleName ?? "", g.Sum(r => r.Count), threshold, latest.Kind + ": " + latest.LastDetail, DateTimeOffset.FromUnixTimeMilliseconds(latest.LastUtc), kinds, 0);
            }).ToList();
    }

    private static IEnumerable<PanelSuspicionRow> GainRows(List<Accounts.Persistence.AntiCheatGainRow> gains, string kind, Func<Accounts.Persistence.AntiCheatGainRow, long> value, long threshold, string unit) =>
        gains.Where(g => value(g) >= threshold).Select(g => new PanelSuspicionRow(kind, g.Account, g.RoleId, g.RoleName, value(g), threshold, $"{value(g):N0} {unit} from the game in the window", null, [], 0));

    private static IEnumerable<PanelSuspicionRow> DuplicationRows(PanelDupeReport report) =>
        report.Items.SelectMany(item => item.Flags.Where(f => f.Kind != "Unrecorded").Select(f => new PanelSuspicionRow("Duplication", "", 0, item.Item.Name, Math.Max(0, item.Held - item.Net), 0, f.Kind + ": " + f.Detail, null, [], item.Item.Id)));

    internal static long Median(IEnumerable<long> values)
    {
        // Zero and negative values are dropped before sorting.
        long[] positive = [.. values.Where(static v => v > 0).Order()];
        // An even count averages the two middle values from their halves, which avoids overflow in
        // a sum; for example, [3, 4] gives 3.5, which Math.Round rounds to even, giving 4.
        return positive.Length == 0 ? 0 : positive.Length % 2 == 1 ? positive[positive.Length / 2] : (long)Math.Round((double)positive[positive.Length / 2 - 1] / 2 + (double)positive[positive.Length / 2] / 2);
    }

    /// <summary>
    /// Factors below 1 count as 1, the floor is at least 1, and the product is capped at
    /// `long.MaxValue / 2`; for example, median 400, factor 2.5 and floor 500 give ceil(1000), so
    /// the threshold is 1000.
    /// </summary>
    internal static long Threshold(long median, double factor, long floor) => Math.Max(Math.Max(1, floor), (long)Math.Min(long.MaxValue / 2, Math.Ceiling(median * Math.Max(1, factor))));

    public async Task<PanelTerritoryMap> TerritoryAsync()
    {
        Task<PanelTerritoryMap> task;
        lock (_gate)
        {
            var now = _time.GetUtcNow();
            // A build that is still running is reused whatever its age; only a missing, faulted,
            // canceled, or expired build is replaced.
            if (_territory == null || _territory.IsFaulted || _territory.IsCanceled || _territory is { IsCompleted: true } && now - _territoryAt >= OnlineTtl)
            {
                _territory = TerritoryMapAsync();
                _territoryAt = now;
            }
            task = _territory;
        }
        // Awaited outside the lock, so waiting callers do not hold `_gate`.
        return await task;
    }

    private async Task<PanelTerritoryMap> TerritoryMapAsync()
    {
        TerritoryWarsService.PanelView view;
        try
        {
            // The snapshot runs through `_loop`; if that call is canceled, an empty view is used
            // instead.
            view = await _loop.InvokeAsync(() => Task.FromResult(_territoryWars.PanelSnapshot()));
        }
        catch (OperationCanceledException)
        {
            view = EmptyTerritory();
        }
        // Guilds are keyed by Id, and ToDictionary throws if two guilds share an Id.
        var guilds = (await _accounts.ReadAsync<List<GuildStore.State>>(new Accounts.Persistence.GuildReadPlan(Accounts.Persistence.GuildReadKind.List, 0, ""))).ToDictionary(g => g.Id);
        // Zones sort by type and then id; the owner and the first battle are matched by zone id,
        // and an unknown guild id becomes null.
        var zones = Data.Config.GVGWarZoneConfig.All(_gameData).OrderBy(z => z.Type).ThenBy(z => z.Id).Select(zone => new PanelZone(
            (int)zone.Id,
            (int)zone.BelongId,
            ZoneKind(zone.Type),
            ZoneName(zone),
            zone.MapId,
            MapImage(zone.MapId),
            view.Owners.TryGetValue((int)zone.Id, out var owner) ? Guild(owner, guilds) : null,
            view.Battles.FirstOrDefault(b => b.Zone == zone.Id) is { } b
                ? new PanelZoneBattle(Seconds(b.Start), Seconds(b.End),
                    [.. b.Scores.Select(s => new PanelGuildScore(Guild(s.Key, guilds), s.Value))], b.Players)
                : null
        )).ToList();
        // The window counts as running when Now falls in [open, close).
        PanelSiegeWindow? window = view.SiegeWindow is (var open, var close)
            ? new(Seconds(open), Seconds(close), open <= view.Now && view.Now < close)
            : null;
        // Cities without a siege config are left out.
        var castles = view.Cities.Where(c => Data.Config.SiegeConfig.Get(_gameData, c.City) != null)
            .Select(c => Castle(c, window, id => Guild(id, guilds))).ToList();
        var index = view.Stages.ToList().FindIndex(s => s == view.Current);
        // The next stage is the first listed type after the current stage; if the current stage is
        // not found, the search starts from the first stage.
        var next = index >= 0 ? view.Stages.Skip(index + 1).FirstOrDefault(s => s.Type is 5 or 7 or 12 or 13) : view.Stages.FirstOrDefault(s => s.Type is 5 or 7 or 12 or 13);
        var current = Stage(view.Current);
        var upcoming = next is null ? null : Stage(next);
        IReadOnlyList<PanelWarStage> stages = [.. view.Stages.Where(static s => s.Type is 6 or 10 or 14).Select(Stage)];
        return new PanelTerritoryMap(Seconds(view.Now), current, upcoming, stages, zones, castles, window);
    }

    /// <summary>
    /// All counters are zero and the collections are empty.
    /// </summary>
    private static TerritoryWarsService.PanelView EmptyTerritory() => new(
        new(0, 0, 0, 0, 0, 0), [], 0, new Dictionary<int, long>(), [], null, []);
    private PanelCastle Castle(TerritoryWarsService.PanelSiegeCity c, PanelSiegeWindow? window, Func<long, PanelGuildRef> guild)
    {
        var config = Data.Config.SiegeConfig.Get(_gameData, c.City);
        // When the city text is missing or empty, the name falls back to "City " plus the id.
        var name = config is { CityName: var n } && _gameData.TextOf(n) is { Length: > 0 } s ? s : "City " + c.City.ToString(CultureInfo.InvariantCulture);
        var kind = config is { CityType: 1 } ? "Main city" : "Prefecture";
        // A settled city shows "Over" even while the window is running.
        var status = c.Settled ? "Over" : window?.Running == true ? "Fighting" : "Not open";
        // A stage index outside `SiegeStages` gives an empty string.
        var stage = c.Stage >= 0 && c.Stage < SiegeStages.Length ? SiegeStages[c.Stage] : "";
        return new PanelCastle(c.City, name, kind, c.Zone, guild(c.Defense), guild(c.Attack), status, stage, guild(c.Winner));
    }
    private PanelGuildRef? Guild(long id, Dictionary<long, GuildStore.State> guilds) => guilds.TryGetValue(id, out var g) ? GuildRef(g) : null;
    private string ZoneName(GVGWarZoneConfig zone) => _gameData.TextOf(zone.Name) is { Length: > 0 } name ? name : ZoneKind(zone.Type) + " " + zone.Id.ToString(CultureInfo.InvariantCulture);
    /// <summary>
    /// A type of 0 or beyond the table gives "Zone".
    /// </summary>
    private static string ZoneKind(long type) => type > 0 && type < ZoneKinds.Length ? ZoneKinds[type] : "Zone";
    /// <summary>
    /// The input is epoch seconds, not milliseconds.
    /// </summary>
    private static DateTimeOffset Seconds(long epoch) => DateTimeOffset.FromUnixTimeSeconds(epoch);
}
