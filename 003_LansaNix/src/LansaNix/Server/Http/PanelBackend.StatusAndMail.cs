/*
 * Serves the admin panel's read-only views: server info and status, cached account and role
 * counts, news, online roles, a role's mailbox paged for display, and the recipe book. The
 * constructor stores the injected services and builds the server info once. Counts share one read
 * task under a lock so that concurrent callers reuse a single store query. A mail page first
 * checks that the role exists, then decodes its "mailbox" blob as JSON, sorts the letters and
 * turns each one into a display letter with resolved text and items.
 */
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using Microsoft.Extensions.Options;
using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Diagnostics;
using LansaNix.Server.Game;
using LansaNix.Server.Maps;
using LansaNix.Server.Micro;

namespace LansaNix.Server.Http;

public sealed partial class PanelBackend : IPanelBackend
{
    public PanelBackend(IOptions<ServerOptions> options, AccountStore accounts, RankService ranks,
        GameData data, GameLoop loop, SessionRegistry sessions, ReconnectService reconnect,
        SessionCensus census, ServerMetrics metrics, CredentialLimiter limiter, TimeProvider clock,
        StaffRoles staff, TerritoryWarsService territory, MvpService mvp, TimedTodoSchedule todo,
        ActivityClock activities, SeasonService seasons, TestingSwitches testing, CheatMonitor cheats,
        WorldData world)
    {
        _options = options;
        _accounts = accounts;
        _ranks = ranks;
        _gameData = data;
        _loop = loop;
        _sessions = sessions;
        _reconnect = reconnect;
        _census = census;
        _metrics = metrics;
        _credentials = limiter;
        _time = clock;
        _staff = staff;
        _territoryWars = territory;
        _mvps = mvp;
        _schedule = todo;
        _activity = activities;
        _seasons = seasons;
        _switches = testing;
        _cheats = cheats;
        _world = world;
        // Info is built once, using the clock's time at construction, so it stays the same for the
        // life of this backend.
        Info = new PanelServerInfo(_options.Value.ClusterName, _options.Value.AreaName,
            ServerVersion(), _time.GetUtcNow());
    }

    public PanelServerInfo Info { get; }

    /// <summary>
    /// True only while the game loop is in the Accepting phase; every other phase reports false.
    /// </summary>
    public bool Accepting => _loop.Phase == GameLoopPhase.Accepting;

    public bool TryAcquireCredentialCheck(RequestClient client) => _credentials.TryAcquire(client);

    /// <summary>
    /// Any staff role other than None counts as admin.
    /// </summary>
    public bool IsAdmin(string account) => _staff.RoleOf(account) != PanelRole.None;

    /// <summary>
    /// Counts the roles in the census's current snapshot, not accounts.
    /// </summary>
    public int PlayersOnline() => _census.Current.Roles.Count;

    public async Task<PanelCounts> CountsAsync()
    {
        Task<(int Accounts, int Roles)> task;
        lock (_gate)
        {
            var now = _time.GetUtcNow();
            // A new read starts when there is no task yet, the last one faulted, or it finished at
            // least LevelBoardTtl ago. A task still running is handed to every caller, so only one
            // read is in flight at a time.
            if (_counts is null || _counts.IsFaulted
                || (_counts.IsCompleted && now - _countsAt >= LevelBoardTtl))
            {
                _counts = _accounts.ReadAsync<(int, int)>(new PanelCountsRead());
                _countsAt = now;
            }
            // The task is taken under the lock but awaited outside it, so the lock is never held
            // across an await.
            task = _counts;
        }
        var (accountCount, roleCount) = await task;
        return new PanelCounts(accountCount, roleCount);
    }

    long Now => _time.GetUtcNow().ToUnixTimeSeconds();

    static string ServerVersion()
    {
        var info = typeof(ServerHost).Assembly
            .GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion ?? "";
        // Drops build metadata after '+', e.g. "1.2.3+abc" becomes "1.2.3". A missing attribute
        // yields "".
        var plus = info.IndexOf('+');
        return plus < 0 ? info : info[..plus];
    }

    public async Task<IReadOnlyList<PanelNewsItem>> NewsAsync(int limit)
    {
        var items = new List<PanelNewsItem>();
        // The query gets the limit and the current Unix seconds. Stored publish times are Unix
        // seconds and are converted here.
        items.AddRange((await _accounts.ReadAsync<List<PanelNewsRow>>(new PanelNewsRead(limit, Now, false)))
            .Select(n => new PanelNewsItem(n.Id, n.Title, n.Body, n.Tag,
                DateTimeOffset.FromUnixTimeSeconds(n.PublishedUtc), n.Author, n.Pinned)));
        return items.AsReadOnly();
    }

    // ------------------------------------------------------------------ roles

    public async Task<IReadOnlyList<PanelOnlineRole>> OnlineAsync()
    {
        var rows = new List<PanelOnlineRole>();
        // Sorted by name, ignoring case; the raw scene is passed as well as its map name.
        rows.AddRange((await OnlineRowsAsync()).OrderBy(r => r.Name, StringComparer.OrdinalIgnoreCase)
            .Select(r => new PanelOnlineRole(r.Name, ClassName(r.Career), r.Level,
                MapName(r.Scene), r.Account, ClassIcon(r.Career), r.Scene)));
        return rows.AsReadOnly();
    }

    public async Task<PanelMailPage?> MailAsync(long id, int page, int pageSize)
    {
        var role = (await _accounts.ReadAsync<List<Role>>(
            new RoleProjectionRead(RoleProjectionKind.ById, null, id))).FirstOrDefault();
        // An unknown role id gives null, and the mailbox is not read.
        if (role is null)
        {
            return null;
        }
        var blob = await _accounts.ReadAsync<byte[]>(new RoleBlobReadPlan(id, "mailbox"));
        var readable = true;
        MailService.Mailbox mailbox;
        try
        {
            // A missing or empty blob, or JSON that decodes to null, gives an empty mailbox.
            mailbox = blob is null || blob.Length <= 0
                ? new MailService.Mailbox()
                : JsonSerializer.Deserialize<MailService.Mailbox>(blob) ?? new MailService.Mailbox();
        }
        catch (JsonException)
        {
            // Malformed JSON still returns a page, with no letters and readable set to false.
            mailbox = new MailService.Mailbox();
            readable = false;
        }
        // Newest first, with equal times ordered by id descending, so page boundaries stay stable.
        var letters = mailbox.Letters.OrderByDescending(l => l.CreatedTime)
            .ThenByDescending(l => l.Id, StringComparer.Ordinal).ToList();
        var shown = new List<PanelLetter>();
        // Pages start at 1: page 2 with size 10 skips 10 and takes the next 10. A page past the
        // end is empty, but the full letter count is still reported.
        shown.AddRange(letters.Skip((page - 1) * pageSize).Take(pageSize).Select(Mail));
        return new PanelMailPage(role.Id, role.Name, shown.AsReadOnly(), letters.Count, page, pageSize, readable);
    }

    PanelLetter Mail(MailService.Letter letter)
    {
        // The template is looked up only for a positive id. The letter's own title and content win
        // when non-empty, then the template's text, then "".
        var template = letter.TemplateId <= 0 ? null : MailConfig.Get(_gameData, letter.TemplateId);
        var title = letter.Title.Length > 0
            ? letter.Title
            : template.HasValue ? _gameData.TextOf(template.Value.Title) : "";
        var content = letter.Content.Length > 0
            ? letter.Content
            : template.HasValue ? _gameData.TextOf(template.Value.Content) : "";
        // Items are listed as attachments, then items, then currencies ordered by key.
        var items = letter.Attachments.Select(a => MailItem(a.Entry, a.Count))
            .Concat(letter.Items.Select(i => MailItem(i.Entry, i.Stack)))
            .Concat(letter.Currency.OrderBy(c => c.Key).Select(c => MailItem(c.Key, c.Value)))
            .ToList();
        // Colour markup is stripped from title and content before trimming. An empty sender shows
        // as "System", and a remove time of zero or less gives no expiry.
        return new PanelLetter(letter.Id,
            ColourMark().Replace(title, "").Trim(),
            ColourMark().Replace(content, "").Trim(),
            letter.Sender.Length > 0 ? letter.Sender : "System",
            DateTimeOffset.FromUnixTimeSeconds(letter.CreatedTime),
            letter.RemoveTime <= 0 ? null : DateTimeOffset.FromUnixTimeSeconds(letter.RemoveTime),
            letter.Read, letter.Claimed, items);
    }

    PanelLetterItem MailItem(long item, long count)
        => new(item, ItemName(item), ItemIconOf(item),
            (int)(ItemConfig.Get(_gameData, item)?.Quality ?? 1), count);

    public async Task<PanelRecipeBook> RecipesAsync()
    {
        var recipes = await RecipeListAsync();
        return new PanelRecipeBook(recipes,
            [new PanelOption(1, "Cooking"), new PanelOption(2, "Equipment crafting")]);
    }

    /// <summary>
    /// Built through CachedAsync under the key "recipes". Life formulas are ordered by job then
    /// formula, followed by equipment crafts ordered by rank then equip type.
    /// </summary>
    Task<List<PanelRecipe>> RecipeListAsync() => CachedAsync("recipes", async () =>
    {
        var catalog = await CatalogAsync();
        return LifeFormulaConfig.All(_gameData).OrderBy(f => f.JobId).ThenBy(f => f.FormulaId)
            .Select(f => Formula(f, catalog))
            .Concat(EquipCraftConfig.All(_gameData).OrderBy(e => e.Rank).ThenBy(e => e.EquipType)
                .Select(EquipRecipe))
            .ToList();
    });

    string LifeJobRequirement(LifeFormulaConfig formula)
    {
        var job = formula.JobId;
        var level = 1L;
        // Starts from the formula's JobId at level 1. Each sub-condition with at least three
        // values whose first value is LifeJobLevelCondition overrides job and level, and the last
        // match wins. For example, values [LifeJobLevelCondition, 3, 20] give job 3 at level 20.
        if (LCConditionList.Get(_gameData, formula.UnlockCondition)?.SubConditionList
            is { ValueKind: JsonValueKind.Array } conditions)
        {
            foreach (var element in conditions.EnumerateArray())
            {
                if (new LCConditionList(element).Data is { Length: >= 3 } condition
                    && condition[0] == LifeJobLevelCondition)
                {
                    job = condition[1];
                    level = condition[2];
                }
            }
        }
        var config = LifeJobConfig.All(_gameData).FirstOrDefault(j => j.Id == job);
        var name = config.Name is { Length: > 0 } ? Name(config.Name) : null;
        // With no usable name the label falls back to the number, e.g. "Life job 3 Lv 20".
        var label = name is { Length: > 0 }
            ? name
            : "Life job " + job.ToString(CultureInfo.InvariantCulture);
        return label + " Lv " + level.ToString(CultureInfo.InvariantCulture);
    }
}
