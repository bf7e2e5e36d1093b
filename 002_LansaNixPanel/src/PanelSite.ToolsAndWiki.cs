/*
 * Turns the panel's mail, gift code, GM command, news, broadcast and update forms into validated
 * calls on the tools and update services, and maps the public wiki routes onto backend lookups.
 * Each handler reads its JSON body with BodyAsync, trims and range-checks the fields, and answers
 * 400 through Bad before any service is touched. Only valid input reaches _tools or _updates, and
 * write calls pass call.Signed along. The service's result becomes a 200, or a 404 or 409 with a
 * readable message. Wiki routes parse a numeric id with Id and return 404 when the parse fails or
 * the lookup returns null.
 */
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace LansaNix.Panel;

/// <summary>The panel's whole web surface, built from one route table.</summary>
public sealed partial class PanelSite
{
    /// <summary>Parses a posted form into a bounded target, or null when the name is off.</summary>
    private static PanelMailTarget? Target(TargetForm form) => form?.Kind is { } kind
        && MailKinds.Contains(kind)
         && (kind == "everyone" || form.Name?.Trim() is { Length: > 0 and <= 64 })
        ? new PanelMailTarget(kind, form.Name?.Trim() ?? "", form.OnlineOnly, Math.Clamp(form.MinLevel, 0, 9999))
        : null;

    /// <summary>
    /// Resolves who a mail would reach without sending it, so the form can show the list before the
    /// send step.
    /// </summary>
    private async Task<Reply> MailRecipientsAsync(Call call)
    {
        // A missing body gives a null form, so ?.Target passes null to Target, which then yields
        // null and the request gets the same 400 as a bad target.
        var target = Target((await BodyAsync<MailForm>(call))?.Target);
        return target is null ? Bad("Choose who gets the mail.") : Reply.Ok(await _tools.MailRecipientsAsync(target));
    }

    private async Task<Reply> SendMailAsync(Call call)
    {
        var form = await BodyAsync<MailForm>(call);
        var target = form is null ? null : Target(form.Target);
        if (target is null)
        {
            return Bad("Choose who gets the mail.");
        }

        var title = form!.Title?.Trim() ?? "";
        var text = form.Text?.Trim() ?? "";
        // A blank or missing sender falls back to "GM"; the length limit is checked only after
        // that default is applied.
        var sender = form.Sender?.Trim() is { Length: > 0 } name ? name : "GM";
        if (title.Length is 0 or > TitleMax)
        {
            return Bad("Give a title of at most 60 characters.");
        }

        if (text.Length > TextMax || sender.Length > SenderMax)
        {
            return Bad("The text has at most 1000 characters, the sender 24.");
        }

        var attachments = Rewards(form.Attachments);
        if (attachments is null)
        {
            return Bad("Up to 10 attachments, each a count from 1 to 1,000,000,000.");
        }

        // Recipients are resolved again on every send, so the count checked below reflects the
        // characters at the moment of sending.
        var recipients = await _tools.MailRecipientsAsync(target);
        if (recipients.Count is 0)
        {
            return Bad("Nobody matches: no mail was sent.");
        }

        // A mail to one character goes out at once. For an account or everyone, the client must
        // post Confirm with Expected equal to the current count. For example, 250 matches with no
        // confirmation gives a 409 naming 250. A resend with Expected 250 then goes out, but if
        // the count has become 251 by then, another 409 follows.
        return target.Kind != "character" && (!form.Confirm || form.Expected != recipients.Count)
            ? Reply.Error(StatusCodes.Status409Conflict, $"This mail goes to {recipients.Count} characters. Confirm to send it.")
            : Reply.Ok(await _tools.SendMailAsync(call.Signed, target, new PanelMail(title, text, sender, attachments)));
    }

    /// <summary>Reads a posted attachment list, null when one entry is off.</summary>
    private static List<PanelMailAttachment>? Rewards(List<PanelMailAttachment>? rewards)
    {
        // A missing list counts as no attachments, so a mail may carry none; the gift code path
        // rejects the empty result separately.
        rewards ??= [];
        return rewards.Count > AttachmentsMax
             || rewards.Any(r => r.Item <= 0 || r.Count is <= 0 or > CountMax)
            ? null
            : rewards;
    }

    private async Task<Reply> CreateGiftCodesAsync(Call call)
    {
        var form = await BodyAsync<GiftCodeForm>(call);
        if (form is null)
        {
            return Bad("Fill in the form.");
        }

        var attachments = Rewards(form.Rewards);
        // The list pattern [] rejects an empty reward list, because a gift code needs at least one
        // reward.
        if (attachments is null or [])
        {
            return Bad("Give 1 to 10 rewards, each a count from 1 to 1,000,000,000.");
        }

        // By the message, MaxUses 0 means no limit, while PerAccount must allow at least one use.
        if (form.MaxUses < 0 || form.PerAccount < 1)
        {
            return Bad("Max uses is 0 (no limit) or more, uses per account 1 or more.");
        }

        // Order is checked only when both dates are given; either one alone, or neither, passes.
        if (form.Starts is { } opens && form.Expires is { } closes && closes <= opens)
        {
            return Bad("The code must expire after it starts.");
        }

        var note = form.Note?.Trim() ?? "";
        if (note.Length > TitleMax)
        {
            return Bad("The note has at most 60 characters.");
        }

        List<string> codes;
        if (form.GenerateCount > 0)
        {
            // The prefix is upper-cased so the generated codes come out upper-case.
            var prefix = form.Prefix?.Trim().ToUpperInvariant() ?? "";
            // Adding ten characters, as many as the random part has, means the prefix is checked
            // within a code of full generated length, so CodePattern must accept the finished
            // code.
            if (form.GenerateCount > BatchMax || prefix.Length > 12 || !CodePattern().IsMatch(prefix + "XXXXXXXXXX"))
            {
                return Bad("Generate 1 to 500 codes; a prefix has at most 12 letters, digits, - or _.");
            }

            // Each code is the prefix plus ten characters that RandomNumberGenerator.GetString
            // draws from CodeAlphabet.
            codes = Enumerable.Range(0, form.GenerateCount)
                .Select(_ => prefix + RandomNumberGenerator.GetString(CodeAlphabet, 10)).ToList();
        }
        else
        {
            // Typed codes may be split by newlines, commas or spaces. Repeats that differ only in
            // case collapse to the first one seen.
            codes = (form.Codes ?? "").Split(['\n', '\r', ',', ' '], StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            if (codes.Count is 0 or > BatchMax || !codes.All(c => CodePattern().IsMatch(c)))
            {
                return Bad("Codes are 3 to 32 letters, digits, - or _, up to 500 at once.");
            }
        }

        // The store returns the codes that already exist, and an empty list counts as success.
        var taken = await _tools.CreateGiftCodesAsync(call.Signed, codes, new PanelGiftCodeRules(
            attachments, form.MaxUses, form.PerAccount, form.Starts, form.Expires, note));
        // At most ten taken codes are named, which keeps the 409 message short when a large batch
        // collides.
        return taken.Count > 0
            ? Reply.Error(StatusCodes.Status409Conflict, "Already taken: " + string.Join(", ", taken.Take(10)) + ". No code was created.")
            : Reply.Ok(new { codes });
    }

    /// <summary>
    /// Args[0] is the code taken from the route path; a false result from the store becomes a 404.
    /// </summary>
    private async Task<Reply> SetGiftCodeAsync(Call call, bool disabled) => await _tools.SetGiftCodeDisabledAsync(call.Signed, call.Args[0], disabled)
        ? Reply.Ok(new { Code = call.Args[0], Disabled = disabled })
        : Reply.Error(StatusCodes.Status404NotFound, "There is no such code.");

    private async Task<Reply> RunGmAsync(Call call)
    {
        var form = await BodyAsync<GmForm>(call);
        var line = form?.Line?.Trim() ?? "";
        // Control characters, newlines and tabs included, are refused, so the command is always a
        // single line.
        if (line.Length is 0 or > GmLineMax || line.Any(char.IsControl))
        {
            return Bad("Type a command of at most 500 characters.");
        }

        // Commands are sent with a leading '!', so "kick Foo" and "!kick Foo" both become "!kick
        // Foo".
        if (!line.StartsWith('!'))
        {
            line = "!" + line;
        }

        // The target character is optional: a blank name or one over 64 characters becomes null
        // instead of an error.
        var character = form?.Character?.Trim() is { Length: > 0 and <= 64 } name ? name : null;
        return Reply.Ok(await _tools.RunGmAsync(call.Signed, character, line));
    }

    private async Task<Reply> SaveNewsAsync(Call call)
    {
        var form = await BodyAsync<NewsForm>(call);
        if (form is null)
        {
            return Bad("Fill in the form.");
        }

        var title = form.Title?.Trim() ?? "";
        var text = form.Body?.Trim() ?? "";
        // The tag is not trimmed and NewsTags is compared case-sensitively, so "News" or " news"
        // fails the check below.
        var tag = form.Tag ?? "news";
        if (title.Length is 0 or > NewsTitleMax)
        {
            return Bad("Give a title of at most 120 characters.");
        }

        if (text.Length > NewsBodyMax)
        {
            return Bad("The text has at most 10,000 characters.");
        }

        if (!NewsTags.Contains(tag))
        {
            return Bad("The category is news, event, maintenance or patch.");
        }

        // A negative Id is clamped to 0, and a missing publish time defaults to the current clock
        // time.
        var id = await _tools.SaveNewsAsync(
            call.Signed,
            new PanelNewsDraft(Math.Max(0, form.Id), title, text, tag, form.Published ?? _clock.GetUtcNow(), form.Pinned));
        // A returned id of 0 or less is reported as a missing item.
        return id > 0
            ? Reply.Ok(new { id })
            : Reply.Error(StatusCodes.Status404NotFound, "This news item no longer exists.");
    }

    /// <summary>
    /// NumberStyles.None refuses signs, spaces and separators, so "-1" or " 5" fails the parse and
    /// answers 404 like an unknown id.
    /// </summary>
    private async Task<Reply> DeleteNewsAsync(Call call)
        => long.TryParse(call.Args[0], System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out var id) && await _tools.DeleteNewsAsync(call.Signed, id)
            ? Reply.Ok(new { id })
            : Reply.Error(StatusCodes.Status404NotFound, "This news item no longer exists.");

    private async Task<Reply> BroadcastAsync(Call call)
    {
        var form = await BodyAsync<BroadcastForm>(call);
        var text = form?.Text?.Trim() ?? "";
        if (form is null || text.Length is 0 or > BroadcastMax || text.Any(char.IsControl))
        {
            return Bad("Type a message of at most 200 characters on one line.");
        }

        var every = form.EveryMinutes;
        var repeats = form.Repeats;
        // EveryMinutes and Repeats must be both zero, a single message, or both nonzero. For
        // example, every 30 with 0 repeats is refused, and so is every 0 with 5 repeats.
        if (every is < 0 or > ScheduleMinutesMax || repeats is < 0 or > 100 || (every == 0) != (repeats == 0))
        {
            return Bad("Repeat every 1 to 1440 minutes, 1 to 100 more times, or not at all.");
        }

        // The broadcast id returned here is the one CancelBroadcastAsync later takes from the
        // route.
        return Reply.Ok(new { id = await _tools.BroadcastAsync(call.Signed, text, every, repeats) });
    }

    private async Task<Reply> CancelBroadcastAsync(Call call)
        => long.TryParse(call.Args[0], System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out var id) && await _tools.CancelBroadcastAsync(call.Signed, id)
            ? Reply.Ok(new { id })
            : Reply.Error(StatusCodes.Status404NotFound, "This broadcast no longer repeats.");

    /// <summary>The version an operator may publish: digits, dots and a short
    /// suffix. Keeps a typed tag from steering the download anywhere.</summary>
    [System.Text.RegularExpressions.GeneratedRegex(@"^v?\d{1,6}\.\d{1,6}\.\d{1,6}(-[0-9A-Za-z.\-]{1,32})?$")]
    private static partial System.Text.RegularExpressions.Regex ReleaseTag();

    /// <summary>
    /// Every update route needs Admin access. Install and rollback share UpdatePlanAsync, and only
    /// the state route is a GET.
    /// </summary>
    private IEnumerable<Route> UpdateRoutes() =>
    [
        Get("/api/admin/updates", Access.Admin, async _ => Reply.Ok(await _updates.StateAsync())),
        Post("/api/admin/updates/check", Access.Admin, async call => Reply.Ok(await _updates.CheckAsync(call.Signed))),
        Post("/api/admin/updates/download", Access.Admin, DownloadUpdateAsync),
        Post("/api/admin/updates/cancel", Access.Admin, async call => Done(await _updates.CancelDownloadAsync(call.Signed))),
        Post("/api/admin/updates/discard", Access.Admin, async call => Done(await _updates.DiscardAsync(call.Signed))),
        Post("/api/admin/updates/install", Access.Admin, async call => await UpdatePlanAsync(call, _updates.InstallAsync)),
        Post("/api/admin/updates/rollback", Access.Admin, async call => await UpdatePlanAsync(call, _updates.RollbackAsync)),
    ];

    private async Task<Reply> DownloadUpdateAsync(Call call)
    {
        var form = await BodyAsync<DownloadForm>(call);
        var tag = form?.Tag?.Trim() ?? "";
        // A tag such as "v1.2.3" or "1.2.3-rc.1" passes the ReleaseTag check, while "1.2" or one
        // with a slash is answered "Choose a release."
        return ReleaseTag().IsMatch(tag) ? Done(await _updates.DownloadAsync(call.Signed, tag)) : Bad("Choose a release.");
    }

    /// <summary>Reads a scheduled update's countdown and announcement from its
    /// form.</summary>
    private static async Task<Reply> UpdatePlanAsync(
        Call call,
        Func<string, PanelUpdatePlan, Task<PanelActionResult>> plan)
    {
        // The plan delegate is InstallAsync or RollbackAsync, so both share the countdown and
        // reason rules below.
        var form = await BodyAsync<UpdatePlanForm>(call);
        var reason = form?.Reason?.Trim() ?? "";
        // The countdown may be 0 up to ScheduleMinutesMax; a missing form is refused along with an
        // out-of-range value.
        if (form is null || form.Minutes is < 0 or > ScheduleMinutesMax)
        {
            return Bad("Start the countdown 0 to 1440 minutes from now.");
        }

        // The reason shares the broadcast length limit and single-line rule, and RestoreDatabase
        // is passed through unchecked.
        return reason.Length > BroadcastMax || reason.Any(char.IsControl)
            ? Bad("Give a reason of at most 200 characters on one line.")
            : Done(await plan(call.Signed, new PanelUpdatePlan(form.Minutes, reason, form.RestoreDatabase)));
    }

    /// <summary>A refused update answers 409 with its message.</summary>
    private static Reply Done(PanelActionResult result) => result.Done ? Reply.Ok(result) : Reply.Error(StatusCodes.Status409Conflict, result.Message);

    /// <summary>The public card, recipe, class and pet pages.</summary>
    private IEnumerable<Route> WikiRoutes() =>
    [
        Get("/api/cards", Access.Public, async _ => Reply.Ok(await _backend.CardsAsync())),
        Get("/api/cards/{}", Access.Public, call => ById(call, _backend.CardAsync, "There is no such card.")),
        Get("/api/crafting", Access.Public, async _ => Reply.Ok(await _backend.RecipesAsync())),
        Get("/api/items/{}/crafting", Access.Public, async call => Id(call) is { } item ? Reply.Ok(await _backend.ItemCraftingAsync(item)) : Reply.Error(StatusCodes.Status404NotFound, "There is no such item.")),
        Get("/api/classes", Access.Public, async _ => Reply.Ok(new { classes = await _backend.ClassesAsync() })),
        Get("/api/classes/{}", Access.Public, call => ById(call, _backend.ClassAsync, "There is no such class.")),
        Get("/api/skills/{}", Access.Public, call => ById(call, _backend.SkillAsync, "There is no such skill.")),
        Get("/api/pets", Access.Public, async _ => Reply.Ok(new { pets = await _backend.PetsAsync() })),
        Get("/api/pets/{}", Access.Public, call => ById(call, _backend.PetAsync, "There is no such pet.")),
        Get("/api/mounts", Access.Public, async _ => Reply.Ok(new { mounts = await _backend.MountsAsync() })),
        Get("/api/shops", Access.Public, async _ => Reply.Ok(new { shops = await _backend.ShopsAsync() })),
        Get("/api/shops/{}", Access.Public, call => ById(call, _backend.ShopAsync, "There is no such shop.")),
        Get("/api/elements", Access.Public, async _ => Reply.Ok(await _backend.CombatRulesAsync())),
        Get("/api/monsters/{}/combat", Access.Public, call => ById(call, _backend.MonsterCombatAsync, "There is no such monster.")),
        Get("/api/maps/{}/world", Access.Public, call => ById(call, _backend.MapWorldAsync, "There is no such map.")),
        Get("/api/events", Access.Public, async _ => Reply.Ok(await _backend.CalendarAsync())),
        Get("/api/mvps", Access.Public, async _ => Reply.Ok(new { mvps = await _backend.MvpTimersAsync() })),
    ];

    /// <summary>
    /// Uses the same strict digits-only parse as the delete and cancel routes, and returns null
    /// instead of failing when it does not parse.
    /// </summary>
    private static long? Id(Call call) => long.TryParse(call.Args[0], System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out var id) ? id : null;

    /// <summary>A wiki page for one entry, or a 404 for an id that has none.</summary>
    private static async Task<Reply> ById<T>(Call call, Func<long, Task<T>> find, string missing) where T : class => Id(call) is { } id && await find(id) is { } found
        ? Reply.Ok(found)
        : Reply.Error(StatusCodes.Status404NotFound, missing);

    /// <summary>
    /// The ordinal comparer makes page names case-sensitive, and the empty string is one of the
    /// entries.
    /// </summary>
    private static readonly HashSet<string> Pages = new(StringComparer.Ordinal)
    {
        "", "online", "rankings", "news", "login", "register", "account", "admin",
        "items", "monsters", "maps", "characters", "database", "cards", "crafting", "classes", "skills",
        "pets", "mounts", "shops", "elements", "events", "mvps",
        "profiles", "guilds", "territory", "market",
    };

    /// <summary>
    /// Web defaults give camelCase property names and case-insensitive matching when reading.
    /// </summary>
    internal static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    internal static readonly string[] ReportStatuses = ["new", "in-progress", "done", "wont-fix"];

    private static readonly string[] ScheduleKinds = ["restart", "shutdown", "restore"];

    private static readonly string[] NewsTags = ["news", "event", "maintenance", "patch"];

    /// <summary>
    /// Target checks a form's Kind against these with an exact, case-sensitive match, and only
    /// "everyone" may come without a name.
    /// </summary>
    private static readonly string[] MailKinds = ["character", "account", "everyone"];
}
