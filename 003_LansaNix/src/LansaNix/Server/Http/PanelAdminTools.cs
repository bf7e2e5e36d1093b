/*
 * Carries out the admin panel's operations: timed chat announcements, mail with item rewards, gift
 * codes, GM command runs with their history, and news. Anything that reads or changes live
 * sessions runs through loop.InvokeAsync, and persistent data goes through read and write plans on
 * the account store. Repeating announcements live in a dictionary guarded by _broadcastGate, and
 * each round armed on the deadline wheel rechecks that dictionary before it sends. Reward lists go
 * through RewardText before mail is sent or codes are stored, so a bad item id stops the whole
 * action.
 */
using Microsoft.Extensions.Logging;
using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game;
using System.Globalization;
using System.Text.Json;

namespace LansaNix.Server.Http;

/// The panel's administration surface, over plain values. Runs on the server's threads; whatever
/// touches live sessions goes through the game loop.
public sealed partial class PanelAdminTools(
    AccountStore accounts,
    RoleStore roles,
    MailService mail,
    GameData data,
    GameLoop loop,
    SessionRegistry sessions,
    GmCommands gm,
    Deadlines deadlines,
    PanelBackend panel,
    System.TimeProvider clock,
    ILogger<PanelAdminTools> log) : IPanelAdminTools
{
    /// Deadlines keys a timer without its owner's Lease the way this one keys a broadcast.
    private const string BroadcastKey = "panel-broadcast:";
    // ---- announcements ----

    private readonly object _broadcastGate = new();
    /// <summary>
    /// Keyed by broadcast id. Each round replaces the entry with a new record that has a lower
    /// Remaining and a later Next, so an older timer's record no longer equals the stored one.
    /// </summary>
    private readonly Dictionary<long, PanelBroadcast> _broadcasts = new();
    /// <summary>
    /// Ids are issued by pre-increment under the gate, so the first broadcast gets 1.
    /// </summary>
    private long _nextBroadcast;

    /// <summary>
    /// Unix seconds from the injected clock; used as the timestamp for audit rows and write plans.
    /// </summary>
    private long Now => clock.GetUtcNow().ToUnixTimeSeconds();

    private Task<bool> AuditAsync(string admin, string action, string target, string detail) =>
        accounts.WriteAsync<bool>(new AdminAuditWritePlan(Now, admin, action, target, detail));

    /// These are in memory: a server restart clears them.
    public IReadOnlyList<PanelBroadcast> Broadcasts()
    {
        // Copies a snapshot under the lock, ordered by next due time, so callers never enumerate
        // the live dictionary.
        lock (_broadcastGate)
        {
            return [.. _broadcasts.Values.OrderBy(static b => b.Next)];
        }
    }

    /// Sends the first round, then schedules the rest: each round falls due the interval after
    /// the previous one was due.
    public async Task<int> BroadcastAsync(string admin, string text, int everyMinutes, int repeats)
    {
        int reached;
        try
        {
            // The first send and the registration of the repeats both happen on the game loop. If
            // the server is stopping, the cancellation is turned into a refusal the panel can
            // show.
            reached = await loop.InvokeAsync(async () =>
            {
                int count = await SendBroadcastAsync(text);
                // repeats counts the rounds after the first one, and zero or less stores nothing.
                // For example, everyMinutes 10 and repeats 3 sends now and again at +10, +20 and
                // +30 minutes.
                if (repeats > 0)
                {
                    PanelBroadcast broadcast;
                    lock (_broadcastGate)
                    {
                        // Next is the due time of the first repeat, counted from the clock when
                        // the broadcast is registered.
                        broadcast = new PanelBroadcast(++_nextBroadcast, text, admin, everyMinutes, repeats, clock.GetUtcNow().AddMinutes(everyMinutes));
                        _broadcasts[broadcast.Id] = broadcast;
                    }
                    // Armed outside the lock; the timer callback takes the same lock when it
                    // fires.
                    Schedule(broadcast);
                }
                return count;
            });
        }
        catch (OperationCanceledException)
        {
            throw new PanelRefusalException("The server is stopping.");
        }
        // The audit runs after the loop call returns. Repeat details are added only when repeats
        // are scheduled.
        await AuditAsync(admin, "broadcast", "everyone",
            text + (repeats > 0 ? string.Create(CultureInfo.InvariantCulture, $" (then every {everyMinutes} min, {repeats} more times)") : ""));
        return reached;
    }

    /// Runs on the game loop: the chat lines go to live sockets, which only that thread may touch.
    private async Task<int> SendBroadcastAsync(string text)
    {
        // The targets are copied before any await so the registry is not enumerated while replies
        // are pending. Only sessions that have a role are counted.
        List<GameSession> targets = [.. sessions.All().Where(static s => s.Role != null)];
        foreach (GameSession session in targets)
        {
            try
            {
                // A failure for one session is logged and skipped so the rest still receive the
                // text; cancellation still propagates.
                await GmCommands.ReplyAsync(session, text);
            }
            catch (Exception e) when (e is not OperationCanceledException)
            {
                LogBroadcastFailed(log, e, session.Account ?? "");
            }
        }
        // This count includes sessions whose send failed.
        return targets.Count;
    }

    /// Arms one round on the deadline wheel: it fires on the game loop, which sends it and
    /// schedules the next.
    private void Schedule(PanelBroadcast broadcast) =>
        deadlines.SetGlobal(BroadcastKey + broadcast.Id.ToString(CultureInfo.InvariantCulture), broadcast.Next,
            async (_, __, ___) =>
            {
                // Set under the lock, then used after it to decide whether to rearm.
                PanelBroadcast? next;
                lock (_broadcastGate)
                {
                    // The entry is missing if the broadcast was cancelled, and different if a
                    // newer round replaced it. In both cases this timer is stale and sends
                    // nothing.
                    if (!_broadcasts.TryGetValue(broadcast.Id, out PanelBroadcast? current) || current != broadcast)
                    {
                        return;
                    }
                    // Remaining 3 becomes 2 with Next moved on by the interval. Remaining 1 gives
                    // null, so the entry is removed and this is the last send.
                    next = current.Remaining <= 1 ? null : current with { Remaining = current.Remaining - 1, Next = current.Next.AddMinutes(current.EveryMinutes) };
                    if (next != null) _broadcasts[next.Id] = next;
                    else _broadcasts.Remove(current.Id);
                }
                // Sends outside the lock so chat delivery never holds _broadcastGate.
                await SendBroadcastAsync(broadcast.Text);
                if (next != null)
                {
                    // The next due time is built from the previous due time, not from when this
                    // callback ran, so a late firing does not push later rounds back.
                    Schedule(next);
                }
            });

    /// <summary>
    /// Removing the entry first means that a timer firing before CancelGlobal runs fails the stale
    /// check. An unknown id returns false and writes no audit.
    /// </summary>
    public async Task<bool> CancelBroadcastAsync(string admin, long id)
    {
        PanelBroadcast cancelled;
        lock (_broadcastGate)
        {
            if (!_broadcasts.Remove(id, out PanelBroadcast? found))
                return false;
            cancelled = found;
        }
        try
        {
            // The deadline wheel is touched only on the game loop.
            await loop.InvokeAsync(() => { deadlines.CancelGlobal(BroadcastKey + id.ToString(CultureInfo.InvariantCulture)); return Task.CompletedTask; });
        }
        catch (OperationCanceledException)
        {
            // The server stopped; the repeats died with it anyway.
        }
        await AuditAsync(admin, "broadcast", "everyone", $"cancelled the repeats of: {cancelled.Text}");
        return true;
    }

    // ---- mail ----

    /// The items for the composer's lookup: a number is taken as an item id, anything else is
    /// searched by name.
    public IReadOnlyList<PanelItemChoice> FindItems(string query, int limit)
    {
        // An empty query returns nothing instead of matching every name.
        if (query.Length == 0)
        {
            return [];
        }
        // NumberStyles.None accepts digits only, so "-5" or " 7" fall through to the name search.
        // The id path returns at most one item and ignores limit.
        if (long.TryParse(query, NumberStyles.None, CultureInfo.InvariantCulture, out long id))
        {
            return ItemConfig.Get(data, id) is null
                ? []
                : [new PanelItemChoice(id, data.ItemName(id), panel.ItemIconOf(id))];
        }
        List<PanelItemChoice> found = [];
        // limit caps the name search only.
        found.AddRange(data.FindItems(query).Take(limit).Select(i =>
            new PanelItemChoice(i.Id, i.Name, panel.ItemIconOf(i.Id))));
        return found;
    }

    /// The item table speaks codes for currency, so each reward is checked against it here,
    /// before recipients do. Refusing all of them at once names every bad code in one reply
    /// instead of one per send.
    private string RewardText(IReadOnlyList<PanelMailAttachment> rewards)
    {
        // Each unknown id is listed once. Rewards with items 5, 5 and 9, where only 5 is missing,
        // produce "Not in the item table: 5."
        List<int> unknown = [.. rewards.Where(r => ItemConfig.Get(data, r.Item) is null).Select(static r => r.Item).Distinct()];
        if (unknown.Count > 0)
        {
            throw new PanelRefusalException($"Not in the item table: {string.Join(", ", unknown.Select(static i => i.ToString(CultureInfo.InvariantCulture)))}.");
        }
        // Each reward is followed by its id in parentheses. An empty reward list gives an empty
        // string.
        return string.Join(", ", rewards.Select(r => RewardLine(r) + string.Create(CultureInfo.InvariantCulture, $" ({r.Item})")));
    }

    /// <summary>
    /// Type 1 items are shown as an amount with group separators, so 1500 becomes "1,500 " plus the
    /// name. Other items read "3x " plus the name.
    /// </summary>
    private string RewardLine(PanelMailAttachment r) =>
        ItemConfig.Get(data, r.Item) is { Type: 1 }
            ? r.Count.ToString("N0", CultureInfo.InvariantCulture) + " " + data.ItemName(r.Item)
            : string.Create(CultureInfo.InvariantCulture, $"{r.Count}x {data.ItemName(r.Item)}");

    /// One person can carry hundreds of characters, so the panel shows only the first of them
    /// in the confirmation and says how many there are.
    public async Task<PanelMailRecipients> MailRecipientsAsync(PanelMailTarget target)
    {
        // The count covers every matched character, but only the first 8 names are returned.
        List<(long Id, string Name)> characters = await RecipientsAsync(target);
        return new PanelMailRecipients(characters.Count, [.. characters.Take(8).Select(static r => r.Name)]);
    }

    private async Task<List<(long Id, string Name)>> RecipientsAsync(PanelMailTarget target)
    {
        // "character" looks up one role by name and "account" takes up to 100 roles of that
        // account. Any other kind selects everyone at or above MinLevel.
        List<(long Id, string Name)> found = target.Kind switch
        {
            "character" => await roles.FindByNameAsync(target.Name) is { } role ? [(role.Id, role.Name)] : [],
            "account" => await accounts.ReadAsync<PanelAccountRow?>(new PanelAccountRead(target.Name, Now)) is { } panelAccount
                ? [.. (await accounts.ReadAsync<List<PanelRoleRow>>(new PanelRolesRead(panelAccount.Name, 100))).Select(static r => (r.Id, r.Name))]
                : [],
            _ => [.. (await accounts.ReadAsync<List<(long Id, string Name, string Account)>>(new PanelRecipientsRead(target.MinLevel))).Select(static r => (r.Id, r.Name))],
        };
        // Without the online filter, offline characters receive the mail as well.
        if (!target.OnlineOnly)
        {
            return found;
        }
        HashSet<long> online = await OnlineRoleIdsAsync();
        return [.. found.Where(r => online.Contains(r.Id))];
    }

    private async Task<HashSet<long>> OnlineRoleIdsAsync()
    {
        try
        {
            // Sessions without a role map to 0, which is then dropped.
            return await loop.InvokeAsync(() => Task.FromResult(
                sessions.All().Select(static s => s.Role?.Id ?? 0).Where(static id => id != 0).ToHashSet()));
        }
        catch (OperationCanceledException)
        {
            // If the server is stopping, the set is empty, so an online-only target reaches no
            // one.
            return [];
        }
    }

    public async Task<PanelMailResult> SendMailAsync(string admin, PanelMailTarget target, PanelMail letter)
    {
        // Checked first, so a bad item id throws before any recipient lookup or delivery.
        string rewards = RewardText(letter.Attachments);
        List<MailService.Attachment> attachments = [.. letter.Attachments.Select(a => new MailService.Attachment(a.Item, a.Count))];
        List<(long Id, string Name)> found = await RecipientsAsync(target);
        int delivered = 0, failed = 0;
        // Letters are sent one at a time. A failure is logged and counted without stopping the
        // rest, while cancellation escapes before the audit.
        foreach ((long id, string name) in found)
        {
            try
            {
                await mail.SendRawAsync(id, letter.Title, letter.Text, attachments, letter.Sender);
                delivered++;
            }
            catch (Exception e) when (e is not OperationCanceledException)
            {
                LogMailFailed(log, e, id, name);
                failed++;
            }
        }
        // Used as the audit target. For example, everyone with MinLevel 30 and OnlineOnly gives
        // "everyone from level 30 (online)". Kinds other than "everyone" are written as kind:name.
        string to = target.Kind == "everyone"
            ? $"everyone{(target.MinLevel > 0 ? string.Create(CultureInfo.InvariantCulture, $" from level {target.MinLevel}") : "")}"
            : $"{target.Kind}:{target.Name}";
        if (target.OnlineOnly)
        {
            to += " (online)";
        }
        // A detail looks like "Title [3x name (12)]: 40 delivered, 2 failed". The brackets appear
        // only when there are rewards.
        await AuditAsync(admin, "mail", to, string.Create(CultureInfo.InvariantCulture, $"{letter.Title}{(rewards.Length > 0 ? $" [{rewards}]" : "")}: {delivered} delivered, {failed} failed"));
        return new PanelMailResult(delivered, failed);
    }

    /// <summary>
    /// The body is generated from the LoggerMessage attribute.
    /// </summary>
    [LoggerMessage(Level = LogLevel.Warning, Message = "Panel mail to role {Role} ({Name}) failed")]
    private static partial void LogMailFailed(ILogger logger, Exception error, long role, string name);

    /// Logs a chat failure that would otherwise vanish inside the dispatch.
    [LoggerMessage(Level = LogLevel.Warning, Message = "Panel broadcast to {Account} failed")]
    private static partial void LogBroadcastFailed(ILogger logger, Exception error, string account);

    // ---- gift codes ----

    /// Every code with its consumptions, for the table.
    public async Task<IReadOnlyList<PanelGiftCode>> GiftCodesAsync()
    {
        // Read once so that every row is judged against the same instant.
        long now = Now;
        return [.. (await accounts.ReadAsync<List<GiftCodeRow>>(new GiftCodeListRead(500))).Select(row =>
        {
            List<PanelMailAttachment> rewards = ParseRewards(row.Items);
            // The status checks run in order: disabled, then expired, then scheduled, then used
            // up. MaxUses 0 never counts as used up.
            return new PanelGiftCode(row.Code, rewards, string.Join(", ", rewards.Select(RewardLine)), row.MaxUses, row.PerAccount,
                Time(row.StartsUtc), Time(row.ExpiresUtc), row.Disabled, row.CreatedBy,
                DateTimeOffset.FromUnixTimeSeconds(row.CreatedUtc), row.Note, row.Uses,
                row.Disabled ? "disabled" : row.ExpiresUtc is { } end && now >= end ? "expired"
                    : row.StartsUtc is { } start && now < start ? "scheduled"
                    : row.MaxUses > 0 && row.Uses >= row.MaxUses ? "used up"
                    : "active");
        })];
    }

    /// <summary>
    /// A missing bound stays null instead of becoming the epoch.
    /// </summary>
    private static DateTimeOffset? Time(long? seconds) =>
        seconds is { } s ? DateTimeOffset.FromUnixTimeSeconds(s) : null;

    /// <summary>
    /// Reads a JSON array of [item, count] pairs. Entries that are not two integers are skipped, so
    /// [[5,2],[7]] yields one reward. Invalid JSON or a non-array root gives an empty list.
    /// </summary>
    private static List<PanelMailAttachment> ParseRewards(string items)
    {
        try
        {
            using JsonDocument document = JsonDocument.Parse(items);
            return document.RootElement.ValueKind != JsonValueKind.Array ? [] :
                [.. document.RootElement.EnumerateArray()
                    .Where(static p => p.ValueKind == JsonValueKind.Array && p.GetArrayLength() == 2
                        && p[0].TryGetInt32(out _) && p[1].TryGetInt32(out _))
                    .Select(static p => new PanelMailAttachment(p[0].GetInt32(), p[1].GetInt32()))];
        }
        catch (JsonException)
        {
            return [];
        }
    }

    /// Returns the codes as they were stored.
    public async Task<IReadOnlyList<string>> CreateGiftCodesAsync(string admin, IReadOnlyList<string> codes, PanelGiftCodeRules rules)
    {
        // The text is discarded; the call is made only so that unknown items throw before anything
        // is stored.
        RewardText(rules.Rewards);
        // Writes the same [item, count] pairs that ParseRewards reads back.
        string items = JsonSerializer.Serialize(rules.Rewards.Select(static r => new[] { r.Item, r.Count }));
        return await accounts.WriteAsync<string[]>(new GiftCodeCreatePlan(codes, items, rules.MaxUses,
            rules.PerAccount, rules.Starts?.ToUnixTimeSeconds(), rules.Expires?.ToUnixTimeSeconds(), rules.Note, admin, Now));
    }

    /// <summary>
    /// The admin and the time go into the plan with the code and its new state.
    /// </summary>
    public Task<bool> SetGiftCodeDisabledAsync(string admin, string code, bool disabled) =>
        accounts.WriteAsync<bool>(new GiftCodeDisablePlan(code, disabled, admin, Now));

    // ---- GM commands ----

    /// Runs one line over a character's session, on the game loop: dispatch reads and writes
    /// live player state. The character is the named online one, or else the admin's own.
    public async Task<PanelGmResult> RunGmAsync(string admin, string? character, string line)
    {
        // Filled on the game loop. When the server is stopping, the catch below supplies the
        // result instead.
        PanelGmResult result;
        try
        {
            result = await loop.InvokeAsync(async () =>
            {
                // A named character is matched against role names ignoring case. With no name, the
                // admin's own account is matched exactly. The first match wins.
                GameSession? session = sessions.All()
                    .FirstOrDefault(s => s.Role is { } role && (character is not null
                        ? string.Equals(role.Name, character, StringComparison.OrdinalIgnoreCase)
                        : string.Equals(s.Account, admin, StringComparison.Ordinal)));
                Role? role = session?.Role;
                if (role is null)
                {
                    // Ran is false here, so nothing is audited.
                    return new PanelGmResult(false, character ?? "", [
                        character is null
                            ? "Your account has no character in the game. Choose an online character to run it as."
                            : $"{character} is not in the game."]);
                }
                List<string> replies = [];
                // The replies produced during dispatch are collected into this list. The finally
                // block detaches it even if dispatch throws, so later commands do not write into
                // it.
                session!.GmReplies = replies;
                try
                {
                    await gm.RunForPanelAdminAsync(session, line);
                }
                finally
                {
                    session.GmReplies = null;
                }
                return new PanelGmResult(true, role.Name, replies);
            });
        }
        catch (OperationCanceledException)
        {
            return new PanelGmResult(false, character ?? "", ["The server is stopping."]);
        }
        if (result.Ran)
        {
            string reply = result.Replies.Count > 0 ? result.Replies[0] : "";
            // Only runs that actually happened are audited. The first reply is cut to 200
            // characters plus "..." to keep the detail short.
            await AuditAsync(admin, "gm", result.Character, line + (reply.Length > 0 ? " => " + (reply.Length > 200 ? reply[..200] + "..." : reply) : ""));
        }
        return result;
    }

    /// <summary>
    /// page is 1-based: page 2 with pageSize 20 reads from offset 20. Rows are limited to "gm"
    /// actions by this admin.
    /// </summary>
    public async Task<PanelAuditPage> GmHistoryAsync(string admin, int page, int pageSize)
    {
        (int total, List<AdminAuditRow> rows) = await accounts.ReadAsync<(int, List<AdminAuditRow>)>(new AdminAuditRead((page - 1) * pageSize, pageSize, "gm", admin));
        return new PanelAuditPage([.. rows.Select(static r => new PanelAuditEntry(r.Id, DateTimeOffset.FromUnixTimeSeconds(r.Utc), r.Admin, r.Action, r.Target, r.Detail))], total, page, pageSize);
    }

    // ---- news ----

    public async Task<IReadOnlyList<PanelNewsItem>> AllNewsAsync() =>
        [.. (await accounts.ReadAsync<List<PanelNewsRow>>(new PanelNewsRead(200, Now, true)))
            .Select(static n => new PanelNewsItem(n.Id, n.Title, n.Body, n.Tag,
                DateTimeOffset.FromUnixTimeSeconds(n.PublishedUtc), n.Author, n.Pinned))];

    /// <summary>
    /// The draft's Id, author and current time are passed with the content; the returned number
    /// comes from the write plan.
    /// </summary>
    public Task<long> SaveNewsAsync(string admin, PanelNewsDraft draft) =>
        accounts.WriteAsync<long>(new PanelNewsSavePlan(draft.Id, draft.Title, draft.Body,
            draft.Tag, draft.Published.ToUnixTimeSeconds(), draft.Pinned, admin, Now));

    /// <summary>
    /// Deletion goes through a write plan that records the admin and the time.
    /// </summary>
    public Task<bool> DeleteNewsAsync(string admin, long id) =>
        accounts.WriteAsync<bool>(new PanelNewsDeletePlan(id, admin, Now));
}
