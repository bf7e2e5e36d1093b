using System.Buffers;
using System.Buffers.Binary;
using System.Collections;
using System.Data;
using System.Globalization;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Options;
using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game;
using LansaNix.Server.Net;

namespace LansaNix.Server.Http;

/// <summary>
/// Answers the panel's questions from the server.
/// </summary>
public sealed partial class PanelBackend : IPanelBackend
{
    [GeneratedRegex("[A-Z]")]
    private static partial Regex WordBreak();

    /// <summary>
    /// A service's own icons: an <c>icons</c>‑style folder holding <c>index.json</c> and the pictures it
    /// names. Null until the folder exists, so a page can hide its artwork before a first scrape has run.
    /// </summary>
    public string? ImageDir => Directory.Exists(ImageFolder) ? ImageFolder : null;

    /// <summary>
    /// The brand logo chosen on the <b>Branding</b> page, or null when the shell should show its default.
    /// </summary>
    public string? BrandLogoFile
    {
        get
        {
            var relative = _options.Value.Panel.Branding.LogoPath;
            if (String.IsNullOrEmpty(relative))
                return null;

            // The override is a path inside the data folder; refuse any path that escapes it.
            var data = Path.GetFullPath(_options.Value.DataDir);
            var file = Path.GetFullPath(Path.Combine(data, relative));
            // The separator is appended so that a sibling folder sharing the data folder's name as
            // a prefix does not pass, and the data folder itself is refused too. An absolute
            // LogoPath replaces the data folder in Path.Combine, so it passes only if it points
            // back inside.
            return file.StartsWith(Path.TrimEndingDirectorySeparator(data) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase)
                ? file
                : null;
        }
    }

    /// <summary>
    /// The icon folder as configured. When none is set, the <c>icons</c> folder under the game data folder,
    /// or under the data folder when that is not set either.
    /// </summary>
    private string ImageFolder =>
        _options.Value.Panel.ImageDir is { Length: > 0 } dir
            ? dir
            : Path.Combine(_options.Value.GameDataDir ?? _options.Value.DataDir, "icons");

    // <img> 'src' for one picture. The stamp comes from the index, so a picture that changes is fetched
    // again while an unchanged one stays in the browser cache.
    private string Image(string kind, string? file)
    {
        if (String.IsNullOrEmpty(file))
            return "";

        // Anything not named in the index gives an empty src, which the page treats as no picture.
        return Images().TryGetValue($"{kind}/{file}", out var stamp) ? $"/img/{kind}/{file}?v={stamp}" : "";
    }

    private string ItemIcon(ItemConfig item) => Image("items", item.Icon);

    internal string ItemIconOf(long item) => ItemConfig.Get(_gameData, item) is { } entry ? ItemIcon(entry) : "";

    private string ClassIcon(long career) => JobConfig.Get(_gameData, career) is { } job ? Image("classes", job.Icon) : "";

    /// <summary>
    /// Only the first background image of a map is used, and a map with none gets no picture.
    /// </summary>
    private string MapImage(long map) => Image("maps", MapConfig.Get(_gameData, map)?.BgImage is [{ } image, ..] ? image : null);

    /// <summary>
    /// The change stamps the icon index names, keyed by its entry names. The map is read again only when the
    /// file's own timestamp moves, so a fresher scrape is picked up with no stale map left behind.
    /// </summary>
    private Dictionary<string, string> Images()
    {
        var path = Path.Combine(ImageFolder, IconIndex);
        // The timestamp is read outside the lock. A missing index yields default, which keeps
        // matching and so is not read again until the file appears.
        var stamp = File.Exists(path) ? File.GetLastWriteTimeUtc(path) : default;

        lock (_imageGate)
        {
            // The cached map is shared by all callers and is replaced whole rather than edited, so
            // a returned map never changes under a reader.
            if (stamp == _imagesStamp)
                return _images;

            var map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            try
            {
                if (stamp != default)
                {
                    using var index = JsonDocument.Parse(File.ReadAllBytes(path));
                    foreach (var entry in index.RootElement.EnumerateObject().Where(static e => e.Value.ValueKind == JsonValueKind.Object))
                    {
                        var main = entry.Value.TryGetProperty("Hash", out var v) ? v.GetString() ?? "" : "";
                        var atlas = entry.Value.TryGetProperty("AtlasHash", out var a) && a.ValueKind == JsonValueKind.String ? a.GetString()! : "";

                        // Both go in, so a change to either the picture or its atlas changes the stamp.
                        map[entry.Name] = (main.Length > 8 ? main[..8] : main) + (atlas.Length > 4 ? atlas[..4] : atlas) is { Length: > 0 } stampKey ? stampKey : "1";
                    }
                }
            }
            // A scrape rewrites this file as a client is reading it; a missing or half-written one is just
            // omitted for now and picked up again when the timestamp next moves.
            catch (Exception e) when (e is IOException or JsonException or UnauthorizedAccessException)
            {
                map.Clear();
                // Resetting the stamp means the next call after the file changes parses it again
                // rather than keeping this empty map.
                stamp = default;
            }

            _images = map;
            _imagesStamp = stamp;
            return map;
        }
    }

    // --- Item trace -------------------------------------------------------------------------------

    /// <summary>
    /// Everything the panel knows about one asset: where it is, what is unexplained, and the ledger behind both.
    /// </summary>
    public async Task<PanelItemTrace?> TraceItemAsync(long id)
    {
        var catalog = await CatalogAsync();
        if (catalog.ItemSummary(id) is not { } item)
            return null;

        var kits = await UnrecordedKitsAsync();
        // The kit count is read once and reused for every total, so trace and dupe check agree on
        // the starter allowance.
        var totals = Ledger(await _accounts.ReadAsync<List<PanelLedgerRow>>(new PanelLedgerTotalsRead(id)), id, kits);

        var recent = (await EconomyAsync(new PanelEconomyQuery(
            "", "", id, "",
            null, null,
            Page: 1, PageSize: TraceEntries))).Entries;

        // Currency lives in the asset column but is not one thing to hold, and is not peer to peer.
        if (ItemConfig.Get(_gameData, id) is { Type: 1 })
            return new(item, true, [], 0, totals, recent, []);

        var stacks = await HoldingsAsync(id);
        var holders = stacks
            .GroupBy(s => (s.Place, s.RoleId, s.Owner, s.Account))
            .Select(g => new PanelHolding(
                g.Key.Place, g.Key.Owner, g.Key.RoleId, g.Key.Account,
                g.Sum(s => s.Count),
                [.. g.Select(s => s.Guid).Where(guid => guid != 0).Order()]))
            .OrderByDescending(h => h.Count).ThenBy(h => h.Owner, StringComparer.OrdinalIgnoreCase)
            .ToList();
        var held = stacks.Sum(s => s.Count);

        return new(item, false, holders, held, totals, recent, Flags(stacks, held, totals));
    }

    /// <summary>
    /// Held against what the server let in: anything the ledger did not explain, and any instance seen
    /// twice.
    /// </summary>
    private static List<PanelDupeFlag> Flags(
        IReadOnlyList<HeldStack> stacks, long held, PanelLedgerTotals ledger)
    {
        // Only stacks with an instance id can be seen twice. Stacks with guid 0 are left out of
        // this check.
        var flags = stacks.Where(s => s.Guid != 0).GroupBy(s => s.Guid)
            .Where(g => g.Count() > 1 && !PartialListing(g.ToList()))
            .Select(g => new PanelDupeFlag(
                "Instance seen twice",
                String.Join(" and ", g.Select(s => $"{s.Place} of {s.Owner}")),
                g.Key))
            .ToList();

        // With no ledger entries at all, the item is flagged only when more is held than the
        // unrecorded starter kits account for. For example, 25 held against 20 from kits is
        // flagged, while 20 held is not.
        if (ledger.Entries == 0 && held > ledger.StarterKits)
            flags.Add(new(
                "Unrecorded",
                $"{held.ToString("N0", CultureInfo.InvariantCulture)} held, the ledger never recorded this item."));
        else if (ledger.Entries > 0 && held > ledger.Explained)
            flags.Add(new(
                "Exceeds ledger",
                $"{held.ToString("N0", CultureInfo.InvariantCulture)} held, the ledger let in {ledger.Entered.ToString("N0", CultureInfo.InvariantCulture)} and out {(-ledger.Left).ToString("N0", CultureInfo.InvariantCulture)}" +
                    (ledger.StarterKits > 0 ? $" (and {ledger.StarterKits.ToString("N0", CultureInfo.InvariantCulture)} in starter kits it never recorded)" : "") +
                    $": {(held - ledger.Explained).ToString("N0", CultureInfo.InvariantCulture)} more than it explains."));

        return flags;
    }

    private static bool PartialListing(IReadOnlyList<HeldStack> stacks) =>
        stacks.Select(s => s.Guid).Distinct().Count() == 1 && stacks.Count(s => s.Guid != 0) <= 1;

    private static int Severity(string kind) => kind switch
    {
        "Instance seen twice" => 0,
        "Exceeds ledger" => 1,
        _ => 2,
    };

    /// <summary>
    /// The number of starter kits handed out that the ledger never recorded.
    /// </summary>
    private async Task<long> UnrecordedKitsAsync() =>
        await _accounts.ReadAsync<long>(new PanelUnrecordedStarterKitsRead("cd13a/character-starter-kit"));

    /// <summary>
    /// Everything the server recorded about one item, summed.
    /// </summary>
    private static PanelLedgerTotals Ledger(IEnumerable<PanelLedgerRow> rows, long asset, long kits)
    {
        // Kit holdings are the number of unrecorded kits times this item's quantity across the
        // starter kit. For example, 10 kits each giving 2 count as 20.
        var starter = kits * CharacterService.StarterKit.Where(k => k.Entry == asset).Sum(static k => (long)k.Amount);

        var assetRows = rows.Where(r => r.Asset == asset).ToList();
        // Zero stands for no rows and becomes a null First or Last below.
        var first = assetRows.Count > 0 ? assetRows.Min(static r => r.FirstMs) : 0;
        var last = assetRows.Count > 0 ? assetRows.Max(static r => r.LastMs) : 0;

        return new(
            Entered: assetRows.Where(static r => r.Sum > 0).Sum(static r => r.Sum),
            Left: assetRows.Where(static r => r.Sum < 0).Sum(static r => r.Sum),
            Entries: assetRows.Sum(static r => r.Count),
            First: first > 0 ? DateTimeOffset.FromUnixTimeMilliseconds(first) : null,
            Last: last > 0 ? DateTimeOffset.FromUnixTimeMilliseconds(last) : null,
            StarterKits: starter);
    }

    // --- Dupe check -------------------------------------------------------------------------------

    /// <summary>
    /// Items whose held count exceeds what the ledger let in or that the ledger never recorded, and
    /// instances seen in more than one place.
    /// </summary>
    public async Task<PanelDupeReport> DupeCheckAsync()
    {
        var catalog = await CatalogAsync();
        var ledgerRows = await _accounts.ReadAsync<List<PanelLedgerRow>>(new PanelLedgerTotalsRead(null)); // every entry's lifetime totals, in one grouped read
        var kits = await UnrecordedKitsAsync();
        var byAsset = ledgerRows.GroupBy(r => r.Asset)
            .ToDictionary(g => g.Key, g => Ledger(g, g.Key, kits));

        var stacks = await HoldingsAsync(null);
        var rows = new List<PanelDupeRow>();
        foreach (var group in stacks.GroupBy(static s => s.Entry))
        {
            // Entries missing from the catalog are skipped here, but they are still counted in the
            // total below.
            if (catalog.ItemSummary(group.Key) is not { } entry)
                continue;

            // An item held but absent from the ledger still gets totals, so its starter kit
            // allowance applies and it can be flagged as unrecorded.
            var totals = byAsset.GetValueOrDefault(group.Key) ?? Ledger([], group.Key, kits);
            var held = group.Sum(static s => s.Count);
            var flags = Flags([.. group], held, totals);
            if (flags.Count > 0)
                rows.Add(new(entry, held, totals.Net, flags));
        }

        // Most serious first: duplicated instances, then excess over the ledger, then the unrecorded;
        // within each, by how far past the ledger they are.
        var first = ledgerRows.Count > 0 ? ledgerRows.Min(static r => r.FirstMs) : 0;
        return new(
            [.. rows.OrderBy(r => r.Flags.Min(f => Severity(f.Kind)))
            .ThenByDescending(r => r.Held - r.Net)
            .Take(DupeRows)],
            stacks.Select(static s => s.Entry).Distinct().Count(),
            first > 0 ? DateTimeOffset.FromUnixTimeMilliseconds(first) : null);
    }
}
