/*
 * Keeps each role's mail as a JSON "mailbox" role blob and handles delivery, listing, reading,
 * deletion and attachment claims on it. Most writes follow one path: read the blob through a
 * transaction builder with a guard on the snapshot, purge expired letters while recording their
 * unclaimed assets as escrow sinks, change the letters, then commit the reserialized blob with an
 * economy record through the role store. One semaphore serializes mailbox work, except when the
 * caller already runs on the game loop inside a non-runtime owner context. In that case the
 * context's role assertion takes the place of the lock. Keyed deliveries are deduplicated by a
 * receipt read and by a scan of existing letters, and a new-mail notice is pushed to the
 * recipient's session after the commit.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text;
using System.Globalization;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Micro;
namespace LansaNix.Server.Game;

public sealed class MailService(AccountStore accounts, RoleStore roles, SessionRegistry sessions, MicroSessions micro, CharacterService character, SeasonService seasons, Data.GameData data, TimeProvider clock, Microsoft.Extensions.Logging.ILogger<MailService> log, GameLoop? loop = null) : IMicroService
{
    /// <summary>
    /// DeliverMarket rejects any template id outside this set, even when MailConfig has a row for
    /// it.
    /// </summary>
    private static readonly HashSet<int> MarketTemplates = [1027, 1028, 1029, 1030, 1031, 1032, 1063, 1064, 1065, 1066, 1067];

    /// <summary>
    /// Message id used for every ClaimMailRsp that ClaimAsync sends.
    /// </summary>
    public const uint ClaimMail = 0x7B72;

    /// <summary>
    /// One semaphore for all roles, so mailbox work for different roles also waits on it. It is
    /// released by disposing a RecipientLock that holds it, or by LeaveTransaction.
    /// </summary>
    private readonly SemaphoreSlim _gate = new(1, 1);

    public string Name => nameof(MailService);


    private SemaphoreSlim Gate(long role)
    {
        return _gate;
    }

    /// <summary>
    /// On the loop with a non-runtime owner context, the context must own the role, and the
    /// returned lock releases nothing. Otherwise the shared semaphore is awaited and released when
    /// the returned object is disposed, so each caller must dispose it exactly once.
    /// </summary>
    private async Task<IDisposable> EnterMailboxAsync(long role)
    {
        if (loop?.IsOnLoop == true && loop.Owners?.Current is { RuntimeOnly: false } c)
        {
            c.AssertRole(role);
            return new RecipientLock(null);
        }
        await _gate.WaitAsync();
        return new RecipientLock(_gate);
    }

    /// <summary>
    /// This pairs with LeaveTransaction on the same semaphore without a disposable, so each
    /// completed wait needs exactly one LeaveTransaction.
    /// </summary>
    internal Task EnterTransactionAsync() => _gate.WaitAsync();
    internal void LeaveTransaction() => _gate.Release();

    /// <summary>
    /// Whole Unix seconds, the same unit as Letter.CreatedTime and Letter.RemoveTime.
    /// </summary>
    private long Now => clock.GetUtcNow().ToUnixTimeSeconds();

    /// <summary>
    /// A null or empty blob, or one holding the JSON literal null, decodes to an empty mailbox with
    /// NextId 0.
    /// </summary>
    private static Mailbox DecodeMailbox(byte[]? saved)
    {
        var box = saved is { Length: > 0 }
            ? JsonSerializer.Deserialize<Mailbox>(saved) ?? new()
            : new Mailbox();
        foreach (var letter in box.Letters)
        {
            // Moves the older SourceKey into DeliveryKey only when DeliveryKey is empty. For
            // example, DeliveryKey "" with SourceKey "k" becomes DeliveryKey "k", and if both are
            // set DeliveryKey wins. SourceKey is then nulled so the WhenWritingNull rule leaves it
            // out on the next save.
            if (letter.DeliveryKey.Length == 0 && letter.SourceKey is { Length: > 0 }) letter.DeliveryKey = letter.SourceKey;
            letter.SourceKey = null;
        }
        return box;
    }

    /// <summary>
    /// Decodes whatever ReadRoleBlob returns through the caller's builder. Only DeliverMarket and
    /// EnlistLegacyMigration read mailboxes this way, while the other paths use
    /// CaptureMailboxAsync.
    /// </summary>
    private MailService.Mailbox CaptureMailbox(long role, RoleItemPlanBuilder transaction) => DecodeMailbox(transaction.ReadRoleBlob(accounts, role, "mailbox"));

    /// <summary>
    /// Writes the blob and attaches an escrow intent that carries only the label as evidence, with
    /// an empty account and zero amount. It is used for purge, read and delete commits, where any
    /// asset legs come from sinks Purge already added to the same builder.
    /// </summary>
    private Task CommitMailboxAsync(long role, Mailbox box, RoleItemPlanBuilder transaction, string label)
    {
        transaction.RoleBlob(role, "mailbox", JsonSerializer.SerializeToUtf8Bytes(box));
        transaction.WithEscrowEconomy(new Economy.EscrowEconomyIntent(label, "", 0, transferReason: Economy.EconomyReason.MailClaim).Evidence(new { role, label }));
        return roles.CommitAsync(transaction, label);
    }

    /// <summary>
    /// The asset kind comes from ItemConfig: _iType 1 means currency and anything else means item.
    /// An unconfigured entry throws, which aborts the whole purge, delivery or claim that needed
    /// it.
    /// </summary>
    private Economy.EconomyAsset MailAsset(int entry)
    {
        var row = data.Row("ItemConfig", entry) ?? throw new InvalidOperationException($"Mail asset {entry} is not configured.");
        return new(Data.GameData.Int(row, "_iType") == 1 ? Economy.EconomyAssetKind.Currency : Economy.EconomyAssetKind.Item, entry);
    }

    /// <summary>
    /// Claimed letters are skipped because their assets already left the mail compartment. Each
    /// remaining asset of an expired letter becomes a sink owned by the role, in the Mail
    /// compartment.
    /// </summary>
    private void AuthorizeMailExpiry(long role, RoleItemPlanBuilder transaction, IEnumerable<Letter> expired)
    {
        var owner = new Economy.EconomyOwner(Economy.EconomyOwnerKind.Role, role.ToString(CultureInfo.InvariantCulture));
        foreach (var letter in expired.Where(static m => !m.Claimed))
        {
            // Entries 100 and 101 are never sunk or sourced as assets. ClaimAsync turns them into
            // base and job experience instead.
            foreach (var attachment in letter.Attachments.Where(static a => a.Entry is not (100 or 101)))
                transaction.EscrowSink(MailAsset(attachment.Entry), attachment.Count, owner: owner, reason: Economy.EconomyReason.MailExpiry, compartment: Economy.EconomyCompartment.Mail);
            foreach (var item in letter.Items)
                transaction.EscrowSink(MailAsset(item.Entry), item.Stack, owner: owner, reason: Economy.EconomyReason.MailExpiry, compartment: Economy.EconomyCompartment.Mail);
            foreach (var (entry, count) in letter.Currency)
                transaction.EscrowSink(MailAsset(entry), count, owner: owner, reason: Economy.EconomyReason.MailExpiry, compartment: Economy.EconomyCompartment.Mail);
        }
    }

    /// <summary>
    /// Uses the same selection as AuthorizeMailExpiry but returns the legs instead of writing them,
    /// so a caller's parent envelope can carry them. For example, an unclaimed expired letter with
    /// Attachment(5, 3) yields one Sink effect of -3.
    /// </summary>
    private IReadOnlyList<Economy.EconomyEffect> ExpiredMailEffects(long role, IEnumerable<Letter> expired)
    {
        var owner = new Economy.EconomyOwner(Economy.EconomyOwnerKind.Role, role.ToString(CultureInfo.InvariantCulture));
        var effects = new List<Economy.EconomyEffect>();
        foreach (var letter in expired.Where(static m => !m.Claimed))
        {
            foreach (var attachment in letter.Attachments.Where(static a => a.Entry is not (100 or 101)))
                effects.Add(new(MailAsset(attachment.Entry), owner, Economy.EconomyCompartment.Mail, -attachment.Count, Economy.EconomyLegKind.Sink, Economy.EconomyReason.MailExpiry));
            foreach (var item in letter.Items)
                effects.Add(new(MailAsset(item.Entry), owner, Economy.EconomyCompartment.Mail, -item.Stack, Economy.EconomyLegKind.Sink, Economy.EconomyReason.MailExpiry));
            foreach (var (entry, count) in letter.Currency)
                effects.Add(new(MailAsset(entry), owner, Economy.EconomyCompartment.Mail, -count, Economy.EconomyLegKind.Sink, Economy.EconomyReason.MailExpiry));
        }
        return effects;
    }

    /// <summary>
    /// Expiry rule: RemoveTime 0 never expires, and otherwise a letter expires once now &gt;=
    /// RemoveTime. For example, RemoveTime 1000 is already expired at now 1000. With a builder, the
    /// role must be positive and sinks are recorded before removal. Without one, letters are
    /// dropped with no economy legs. The result tells the caller whether anything changed and so
    /// whether a commit is needed.
    /// </summary>
    private bool Purge(Mailbox box, long now, RoleItemPlanBuilder? transaction = null, long role = 0)
    {
        var expired = box.Letters.Where(m => m.RemoveTime != 0 && now >= m.RemoveTime).ToArray();
        if (transaction is not null)
        {
            ArgumentOutOfRangeException.ThrowIfNegativeOrZero(role);
            AuthorizeMailExpiry(role, transaction, expired);
        }
        if (expired.Length == 0) return false;
        // This uses the same predicate as the selection above, so exactly the letters that got
        // sinks are removed.
        box.Letters.RemoveAll(m => m.RemoveTime != 0 && now >= m.RemoveTime);
        return true;
    }

    /// <summary>
    /// An empty key gives null, which turns off receipt lookup. The key is kept verbatim while
    /// prefix plus key fits in 512 characters, and longer keys are replaced by "sha256:" and the
    /// uppercase hex of their UTF-8 hash. For example, role 7 has the 15-character prefix
    /// "mail/deliver/7/", so a 497-character key is kept and a 498-character key becomes an
    /// 86-character string.
    /// </summary>
    private static string? DeliveryEconomySourceKey(long role, string? deliveryKey)
    {
        if (deliveryKey is not { Length: > 0 }) return null;
        var prefix = $"mail/deliver/{role}/";
        return prefix.Length + deliveryKey.Length <= 512
            ? prefix + deliveryKey
            : prefix + "sha256:" + Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(deliveryKey)));
    }

    /// <summary>
    /// An empty recipient list returns a lock that releases nothing. Otherwise the shared semaphore
    /// is taken once, however many recipients are listed.
    /// </summary>
    internal async Task<IDisposable> LockRecipientsAsync(IEnumerable<long> recipients)
    {
        if (!recipients.Any()) return new RecipientLock(null);
        await _gate.WaitAsync();
        return new RecipientLock(_gate);
    }

    /// <summary>
    /// Validates the role, the template and every attachment (positive count, configured item, not
    /// 100 or 101) before queueing anything. The letter gets no Id or expiry here and is handed to
    /// the builder as a FinancialMailAppendPlan.
    /// </summary>
    internal void QueueTemplateLocked(long role, string key, int templateId, IReadOnlyList<Attachment> attachments, RoleItemPlanBuilder transaction, params object[] contentParams)
    {
        if (roles.Get(role) is null || data.Row("MailConfig", templateId) is null || attachments.Any(a => a.Entry is 100 or 101 || a.Count <= 0 || data.Row("ItemConfig", a.Entry) is null))
            throw new InvalidOperationException("Invalid auction mail recipient, template or attachment.");
        var now = clock.GetUtcNow();
        var letter = new Letter
        {
            DeliveryKey = key,
            CreatedTime = now.ToUnixTimeSeconds(),
            RemoveTime = 0,
            TemplateId = templateId,
            Attachments = [.. attachments],
            ContentParams = EncodeLanguageData(contentParams)
        };
        // The plan receives the ticks of the same instant used for CreatedTime.
        transaction.Add(new FinancialMailAppendPlan(role, key, letter, now.UtcTicks));
    }

    /// <summary>
    /// True means the stored parameters are withheld from the client list, because Row skips
    /// content_params. Templates 1042 and 1045 count when any parameter is not an integer, template
    /// 1029 counts when it has any parameters, and every other template gives false.
    /// </summary>
    internal static bool LegacyAwardParams(Letter mail)
        => mail.TemplateId switch
        {
            1042 or 1045 => Romsg.LanguageData.Parser.ParseFrom(mail.ContentParams).Param.Any(static p => p.Tp != Romsg.LanguageParamType.Int),
            1029 => LegacyStallSale(mail.ContentParams),
            _ => false
        };

    private static bool LegacyStallSale(byte[] contentParams)
    {
        // Parameters that fail to parse count as not withheld, so Row still sends the raw bytes.
        try { return Romsg.LanguageData.Parser.ParseFrom(contentParams).Param.Count > 0; }
        catch (InvalidProtocolBufferException) { return false; }
    }

    /// <summary>
    /// No values gives null, so no content_params are stored. Strings become Str parameters, while
    /// int and long become Int parameters. For example, ("Bob", 5) encodes two parameters, and a
    /// value of any other type throws before anything is returned.
    /// </summary>
    private static byte[]? EncodeLanguageData(object[] values)
    {
        if (values.Length == 0) return null;
        Romsg.LanguageData data = new();
        foreach (var value in values)
        {
            switch (value)
            {
                case string text:
                    data.Param.Add(new Romsg.LanguageParam { Tp = Romsg.LanguageParamType.Str, StrParam = text });
                    break;
                case int number:
                    data.Param.Add(new Romsg.LanguageParam { Tp = Romsg.LanguageParamType.Int, IntParam = number });
                    break;
                case long number:
                    data.Param.Add(new Romsg.LanguageParam { Tp = Romsg.LanguageParamType.Int, IntParam = number });
                    break;
                default:
                    throw new ArgumentException("Auction mail localization parameters must be string or integer.");
            }
        }
        return data.ToByteArray();
    }

    /// <summary>
    /// Category 1 selects the plain newMailNotice push.
    /// </summary>
    internal Task NotifyRecipientAsync(long role) => NotifyAsync(role, 1);

    /// <summary>
    /// Builds a market letter inside the caller's transaction and does not commit or notify, so the
    /// caller does both. Items must be non-experience, have positive entry and stack, sit in grid 0
    /// and be configured as non-currency items. Currency keys must be positive and configured as
    /// currency, with positive amounts. Expired letters are purged with sinks before the new letter
    /// is appended.
    /// </summary>
    internal string DeliverMarket(RoleItemPlanBuilder transaction, DateTimeOffset now, long role,
        int templateId, IEnumerable<InvItem>? items, IReadOnlyDictionary<int,long>? currency,
        string[] contentParams, byte[]? rawContentParams = null)
    {
        if (role <= 0 || !MarketTemplates.Contains(templateId) || data.Row("MailConfig", templateId) is null)
            throw new ArgumentOutOfRangeException(nameof(templateId));
        // The items are cloned so that later changes to the caller's items cannot alter the stored
        // letter.
        List<InvItem> attached = items?.Select(i => i.Clone()).ToList() ?? [];
        if (attached.Any(i => i.Entry is 100 or 101 || i.Entry <= 0 || i.Stack <= 0 || i.Grid != 0
                || data.Row("ItemConfig", i.Entry) is not { } row || Data.GameData.Int(row, "_iType") == 1))
            throw new ArgumentException("Invalid mail item", nameof(items));
        Dictionary<int, long> currencies = currency?.ToDictionary(p => p.Key, p => p.Value) ?? [];
        if (currencies.Any(p => p.Key <= 0 || p.Value <= 0 ||
            data.Row("ItemConfig", p.Key) is not { } row || Data.GameData.Int(row, "_iType") != 1))
            throw new ArgumentException("Invalid mail currency", nameof(currency));
        var box = CaptureMailbox(role, transaction);
        Purge(box, now.ToUnixTimeSeconds(), transaction, role);
        var id = NextId(box, now);
        // Letters carrying items or currency never expire, while empty ones expire after 30 days.
        // For example, now 1,700,000,000 gives RemoveTime 1,702,592,000.
        box.Letters.Add(new()
        {
            Id = id,
            TemplateId = templateId,
            Sender = "",
            CreatedTime = now.ToUnixTimeSeconds(),
            RemoveTime = attached.Count > 0 || currencies.Count > 0 ? 0
                : now.AddDays(30).ToUnixTimeSeconds(),
            Items = attached,
            Currency = currencies,
            ContentParams = rawContentParams ?? EncodeLanguageData(contentParams.Cast<object>().ToArray())
        });
        transaction.RoleBlob(role, "mailbox", JsonSerializer.SerializeToUtf8Bytes(box));
        return id;
    }


    /// <summary>
    /// Ids increase strictly: the counter becomes the larger of previous+1 and the current ticks,
    /// zero-padded to at least 18 digits. Two letters created within the same tick get ticks and
    /// ticks+1. The stored counter keeps ids rising even if the clock moves back.
    /// </summary>
    private static string NextId(Mailbox box, DateTimeOffset now)
    {
        box.NextId = Math.Max(box.NextId + 1, now.UtcTicks);
        return box.NextId.ToString("D18", CultureInfo.InvariantCulture);
    }
    /// <summary>
    /// Imports old market mail rows: rows are ordered by ordinal id, deserialized and grouped by
    /// role, and each role's mailbox is captured once and written once in the caller's transaction.
    /// Letters with assets have their expiry cleared, and string parameters are re-encoded as
    /// LanguageData.
    /// </summary>
    internal void EnlistLegacyMigration(RoleItemPlanBuilder transaction, IReadOnlyList<(string Id, string PayloadJson)> rows)
    {
        foreach (var group in rows.OrderBy(r => r.Id, StringComparer.Ordinal)
            .Select(r => (r.Id, Row: JsonSerializer.Deserialize<LegacyMarketMailRow>(r.PayloadJson)))
            .GroupBy(r => r.Row!.RoleId))
        {
            var box = CaptureMailbox(group.Key, transaction);
            foreach (var source in group)
            {
                var row = source.Row!;
                // The payload's own id is preferred, and the row key is used when that id is
                // empty.
                var id = row.Id.Length > 0 ? row.Id : source.Id;
                // Each pass draws a fresh id from the counter, based on the row's creation time,
                // until it no longer clashes with an existing letter.
                while (box.Letters.Any(m => m.Id == id))
                    id = NextId(box, DateTimeOffset.FromUnixTimeSeconds(row.CreatedTime));
                // Numeric imported ids lift the counter so later ids stay above them. For example,
                // "000000000000000123" raises NextId to at least 123.
                if (long.TryParse(id, CultureInfo.InvariantCulture, out var numericId))
                    box.NextId = Math.Max(box.NextId, numericId);
                box.Letters.Add(new()
                {
                    Id = id,
                    TemplateId = row.TemplateId,
                    Sender = "",
                    CreatedTime = row.CreatedTime,
                    RemoveTime = row.Items.Count > 0 || row.Currency.Count > 0 ? 0 : row.RemoveTime,
                    Read = row.Read,
                    Claimed = row.Claimed,
                    Items = [.. row.Items.Select(i => i.Clone())],
                    Currency = new(row.Currency),
                    ContentParams = EncodeLanguageData(row.ContentParams.Cast<object>().ToArray())
                });
            }
            transaction.RoleBlob(group.Key, "mailbox", JsonSerializer.SerializeToUtf8Bytes(box));
        }
    }

    internal Task NotifyMarketAsync(long role) => NotifyAsync(role, 1);

    /// <summary>
    /// Only the first session whose selected role matches is notified, and nothing happens when
    /// there is no such session or it has no account. Category 3 pushes newGroupMailNotice, and any
    /// other category pushes newMailNotice.
    /// </summary>
    private async Task NotifyAsync(long role, int category)
    {
        if (sessions.All().FirstOrDefault(s => s.Role?.Id == role)?.Account is { } account)
            await micro.PushAsync(account, Name,
                category == 3 ? "newGroupMailNotice" : "newMailNotice", new Dictionary<string, object?>());
    }

    /// <summary>
    /// Without an explicit expiry, mail with attachments lasts 30 days and mail without lasts 7.
    /// DateTimeOffset.MaxValue means the letter never expires (see AddLetter).
    /// </summary>
    public Task<string> SendRawAsync(long role, string title, string content,
        IReadOnlyList<Attachment>? attachments = null, string sender = "RO3",
        DateTimeOffset? expiresAt = null, int category = 1, int importantType = 0)
    {
        return DeliverAsync(role, new Letter { Title = title, Content = content, Sender = sender,
                Category = category, ImportantType = importantType, Attachments = attachments?.ToList() ?? [] },
            expiresAt, attachments is { Count: > 0 } ? 30 : 7);
    }

    /// <summary>
    /// The delivery key makes repeated calls return the first letter's id. persist adds the
    /// caller's own writes to the same transaction, so they commit atomically with the mail.
    /// </summary>
    public Task<string> SendRawOnceAsync(long role, string title, string content,
        IReadOnlyList<Attachment> attachments, string deliveryKey, Action<RoleItemPlanBuilder> persist)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(deliveryKey);
        ArgumentNullException.ThrowIfNull(attachments);
        ArgumentNullException.ThrowIfNull(persist);
        return DeliverAsync(role, new Letter { Title = title, Content = content, DeliveryKey = deliveryKey,
            Attachments = attachments.ToList() }, expiresAt: null, persist: persist, days: attachments.Count > 0 ? 30 : 7);
    }

    /// <summary>
    /// Guild mail is category 3 with a 7-day lifetime and goes through the owner-context branch of
    /// DeliverAsync when a context is given.
    /// </summary>
    internal Task<string> SendGuildAsync(long role, string title, string content, string sender, long senderId, Game.Ownership.OwnerContext? ownerContext)
        => DeliverAsync(role, new Letter { Title = title, Content = content, Sender = sender, Category = 3, SenderId = senderId.ToString(CultureInfo.InvariantCulture) }, null, 7, ownerContext: ownerContext);

    /// <summary>
    /// A template with a non-zero _iTimerMethod must be given an explicit expiry. The lifetime is
    /// _kTimes days when positive, else 30. For example, _kTimes 0 gives 30 days.
    /// </summary>
    public Task<string> SendTemplateAsync(long role, int templateId, IReadOnlyList<Attachment> attachments, DateTimeOffset? expiresAt = null, int category = 1, int importantType = 0)
    {
        ArgumentNullException.ThrowIfNull(attachments);
        var row = data.Row("MailConfig", templateId) ?? throw new ArgumentException($"Unknown MailConfig {templateId}.", nameof(templateId));
        if (Data.GameData.Int(row, "_iTimerMethod") != 0 && expiresAt is null)
            throw new ArgumentException("This MailConfig timer mode requires an explicit expiry.", nameof(expiresAt));
        var configured = (int)Data.GameData.Int(row, "_kTimes");
        return DeliverAsync(role, new Letter { TemplateId = templateId, SenderId = "0", Category = category, ImportantType = importantType, Attachments = attachments.ToList() }, expiresAt, configured > 0 ? configured : 30);
    }

    /// <summary>
    /// Attachments come from the template's award chain, and any config gap there throws
    /// AwardResolutionException before delivery.
    /// </summary>
    public Task<string> SendTemplateAsync(long role, int templateId, DateTimeOffset? expiresAt = null, int category = 1, int importantType = 0)
        => SendTemplateAsync(role, templateId, ResolveTemplateAward(templateId), expiresAt, category, importantType);

    /// <summary>
    /// Any non-zero timer method is refused outright here. sourceKey becomes the DeliveryKey.
    /// authorize can add to the escrow intent, while parentEconomy switches DeliverCoreAsync to
    /// parent-envelope accounting, and the two cannot be combined.
    /// </summary>
    public Task<string> SendTemplateOnceAsync(long role, int templateId, IReadOnlyList<Attachment> attachments, string sourceKey, Action<RoleItemPlanBuilder> persist, Game.Ownership.OwnerContext? ownerContext = null, Action<Economy.EscrowEconomyIntent>? authorize = null, Func<IReadOnlyList<Economy.EconomyEffect>, Economy.EconomyEnvelope>? parentEconomy = null, IReadOnlyList<object>? contentParams = null)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(sourceKey);
        ArgumentNullException.ThrowIfNull(persist);
        var row = data.Row("MailConfig", templateId) ?? throw new ArgumentException($"Unknown MailConfig {templateId}.", nameof(templateId));
        if (Data.GameData.Int(row, "_iTimerMethod") != 0) throw new AwardResolutionException($"Template {templateId} requires a timer policy");
        var configured = (int)Data.GameData.Int(row, "_kTimes");
        return DeliverAsync(role, new Letter { TemplateId = templateId, SenderId = "0", DeliveryKey = sourceKey, Attachments = attachments.ToList(), ContentParams = EncodeLanguageData((contentParams ?? []).ToArray()) }, expiresAt: null, days: configured > 0 ? configured : 30, persist: persist, ownerContext: ownerContext, authorize: authorize, parentEconomy: parentEconomy);
    }

    internal IReadOnlyList<Attachment> TemplateAward(int templateId)
        => ResolveTemplateAward(templateId);

    /// <summary>
    /// Follows a fixed chain: MailConfig._iAward, then a MultiverseGroupConfig row that must have
    /// _itype 0, then an AwardConfig id, then exactly one AwardConfig row with no drop pool,
    /// conditions, EXP or restriction entry. Each _kAward grant must be an [entry, count, bind]
    /// triple of ints with bind 0, a positive count and a configured entry. For example, [[2001, 5,
    /// 0]] yields Attachment(2001, 5). An _iAward of 0 yields no attachments.
    /// </summary>
    private IReadOnlyList<Attachment> ResolveTemplateAward(int templateId)
    {
        var row = data.Row("MailConfig", templateId) ?? throw new ArgumentException($"Unknown MailConfig {templateId}.", nameof(templateId));
        var awardId = Data.GameData.Int(row, "_iAward");
        if (awardId == 0) return [];
        var group = data.Row("MultiverseGroupConfig", awardId) ?? throw new AwardResolutionException($"Missing mail award group {awardId}");
        if (Data.GameData.Int(group, "_itype") != 0) throw new AwardResolutionException($"Mail award group {awardId} is not a fixed AwardConfig route");
        // The column name is "_iValue_" followed by the season service's PlayBook value, and
        // _iValue_default is used when that column reads 0.
        var award = Data.GameData.Int(group, $"_iValue_{seasons.PlayBook}");
        if (award == 0) award = Data.GameData.Int(group, "_iValue_default");
        if (data.Row("AwardConfig", award) is not { ValueKind: JsonValueKind.Array } rows || rows.GetArrayLength() != 1)
            throw new AwardResolutionException($"Mail award {award} has no unique AwardConfig row");
        var selected = rows[0];
        if (Data.GameData.Int(selected, "_iDropPool") != 0 || HasValues(selected, "_kCondition")
            || HasValues(selected, "_kEXP") || data.Table("AwardRestricConfig").Values.Any(r => Data.GameData.Int(r, "_iRewardID") == award))
            throw new AwardResolutionException($"Mail award {award} has unresolved pool, condition, EXP or restriction");
        if (!selected.TryGetProperty("_kAward", out var grants) || grants.ValueKind != JsonValueKind.Array)
            throw new AwardResolutionException($"Mail award {award} has no fixed grants");
        List<Attachment> result = [];
        foreach (var grant in grants.EnumerateArray())
        {
            if (grant.ValueKind != JsonValueKind.Array || grant.GetArrayLength() != 3
                || !grant[0].TryGetInt32(out var entry) || !grant[1].TryGetInt32(out var count)
                || !grant[2].TryGetInt32(out var bind) || bind != 0 || count <= 0 || data.Row("ItemConfig", entry) is null)
                throw new AwardResolutionException($"Mail award {award} has unsupported fixed grant");
            result.Add(new(entry, count));
        }
        return result;
    }

    /// <summary>
    /// A missing field, null, empty array, empty object or zero number counts as absent. Any other
    /// kind, such as a string or a boolean, counts as present.
    /// </summary>
    private static bool HasValues(JsonElement row, string field)
    {
        var found = row.TryGetProperty(field, out var value);
        return found && value.ValueKind switch
        {
            JsonValueKind.Array => value.GetArrayLength() > 0,
            JsonValueKind.Object => value.EnumerateObject().Any(),
            JsonValueKind.Number => Data.GameData.Number(value) != 0,
            JsonValueKind.Null or JsonValueKind.Undefined => false,
            _ => true,
        };
    }

    /// <summary>
    /// An empty sequence passes. Entries 100 and 101 are not excluded here, but they still need
    /// ItemConfig rows.
    /// </summary>
    private bool ConfiguredAttachments(IEnumerable<Attachment> attachments)
        => attachments.All(a => a.Count > 0 && data.Row("ItemConfig", a.Entry) is not null);

    /// <summary>
    /// The id comes from the clock's current instant rather than the `now` argument. RemoveTime is
    /// 0 for DateTimeOffset.MaxValue, the given expiry in seconds when one is set, and otherwise
    /// now + days*86400 with overflow checked. For example, now 1,000,000 and 7 days give
    /// 1,604,800.
    /// </summary>
    private string AddLetter(Mailbox box, Letter letter, long now, DateTimeOffset? expiresAt, int days)
    {
        letter.Id = NextId(box, clock.GetUtcNow());
        letter.CreatedTime = now;
        letter.RemoveTime = expiresAt == DateTimeOffset.MaxValue ? 0 : expiresAt?.ToUnixTimeSeconds() ?? checked(now + days * 86400L);
        box.Letters.Add(letter);
        return letter.Id;
    }

    /// <summary>
    /// There are three routes. With an owner context, the role is asserted and delivered directly.
    /// Without loop owners, delivery is direct. Otherwise the work runs on the loop under a
    /// reservation. Notice failures are only logged because the mail is already committed.
    /// </summary>
    private async Task<string> DeliverAsync(long role, Letter letter, DateTimeOffset? expiresAt, int days, Action<RoleItemPlanBuilder>? persist = null, Game.Ownership.OwnerContext? ownerContext = null, Action<Economy.EscrowEconomyIntent>? authorize = null, Func<IReadOnlyList<Economy.EconomyEffect>, Economy.EconomyEnvelope>? parentEconomy = null)
    {
        if (ownerContext is not null)
        {
            ownerContext.AssertRole(role);
            var delivered = await DeliverCoreAsync(role, letter, expiresAt, days, persist, authorize, parentEconomy);
            try { await NotifyAsync(role, letter.Category); }
            catch (Exception exception) { log.LogWarning(exception, "Mail {Mail} notice failed after delivery", delivered); }
            log.LogInformation("Delivered mail {Mail} to role {Role}, template {Template}, category {Category}", delivered, role, letter.TemplateId, letter.Category);
            return delivered;
        }

        var owners = loop?.Owners;
        var id = owners is null
            ? await DeliverCoreAsync(role, letter, expiresAt, days, persist, authorize, parentEconomy)
            : await loop!.InvokeAsync(async () =>
        {
            // With a persist callback the whole realm is reserved instead of just the recipient
            // role, since the caller's writes join the same transaction.
            Game.Ownership.ReservationKey[] keys = persist is null
                ? [Game.Ownership.ReservationKey.Role(role)]
                : [Game.Ownership.ReservationKey.Realm];
            if (owners.Current is { RuntimeOnly: false })
                return await owners.RunAsync("mail delivery/owned", keys,
                    () => DeliverCoreAsync(role, letter, expiresAt, days, persist, authorize, parentEconomy));
            // The reservation is dropped before awaiting a detaching cache entry so the detach can
            // finish. The loop then retries until no detach is pending.
            while (true)
            {
                Task? released;
                using (await owners.EnterAsync("mail delivery", keys))
                {
                    released = owners.Cached(role)?.Detaching;
                    if (released is null)
                        return await DeliverCoreAsync(role, letter, expiresAt, days, persist, authorize, parentEconomy);
                }
                await released;
            }
        });
        try { await NotifyAsync(role, letter.Category); }
        catch (Exception exception) { log.LogWarning(exception, "Mail {Mail} notice failed after delivery", id); }
        log.LogInformation("Delivered mail {Mail} to role {Role}, template {Template}, category {Category}", id, role, letter.TemplateId, letter.Category);
        return id;
    }

    /// <summary>
    /// Validates first, then takes the mailbox lock, checks for an earlier keyed delivery, captures
    /// with a guard, purges, appends, and commits with either the parent envelope or an escrow
    /// intent.
    /// </summary>
    private async Task<string> DeliverCoreAsync(long role, Letter letter, DateTimeOffset? expiresAt, int days, Action<RoleItemPlanBuilder>? persist, Action<Economy.EscrowEconomyIntent>? authorize, Func<IReadOnlyList<Economy.EconomyEffect>, Economy.EconomyEnvelope>? parentEconomy)
    {
        if (await roles.GetAsync(role) is null) throw new ArgumentException("Recipient role does not exist.", nameof(role));
        // Only categories 1 and 3 and importance values 0 to 2 are accepted.
        if (letter.Category is not (1 or 3) || letter.ImportantType is < 0 or > 2)
            throw new ArgumentException("Unsupported mail category or importance.");
        if (!ConfiguredAttachments(letter.Attachments))
            throw new ArgumentException("Attachment needs a configured item and positive count.");
        using var mailbox = await EnterMailboxAsync(role);
        var deliverySource = DeliveryEconomySourceKey(role, letter.DeliveryKey);
        // The hash covers the letter's content and expiry policy and goes to the receipt read and
        // the escrow evidence alongside the key.
        var deliveryHash = deliverySource is null ? null : DeliverySemanticHash(letter, expiresAt, days);
        if (deliverySource is not null)
        {
            var delivered = await accounts.ReadAsync<string?>(new MailDeliveryReceiptReadPlan(deliverySource, role, letter.DeliveryKey, deliveryHash));
            // A receipt found for this key returns the earlier id, and nothing is written.
            if (delivered is not null) return delivered;
        }

        var transaction = accounts.NewTransaction();
        var box = await CaptureMailboxAsync(role, transaction);
        var now = Now;
        // Effects are taken before Purge removes the letters. With a parent envelope, Purge gets
        // no builder, so each expiry sink is recorded once, in the envelope only.
        var parentEffects = parentEconomy is null ? null : ExpiredMailEffects(role, box.Letters.Where(m => m.RemoveTime != 0 && now >= m.RemoveTime));
        Purge(box, now, parentEconomy is null ? transaction : null, role);
        // A key already present in the surviving letters returns that letter's id with no commit.
        if (letter.DeliveryKey.Length > 0
            && box.Letters.FirstOrDefault(m => m.DeliveryKey == letter.DeliveryKey) is { } existing)
            return existing.Id;
        var id = AddLetter(box, letter, now, expiresAt, days);
        transaction.RoleBlob(role, "mailbox", JsonSerializer.SerializeToUtf8Bytes(box));
        persist?.Invoke(transaction);
        if (parentEconomy is not null)
        {
            // The parent envelope must be the transaction's only economy, so an authorize callback
            // or economy added by persist throws before commit.
            if (authorize is not null || transaction.HasEconomy)
                throw new InvalidOperationException("Mail delivery has more than one economic family.");
            transaction.WithEconomy(parentEconomy(parentEffects!));
            await roles.CommitAsync(transaction, "mail/deliver");
            return id;
        }
        var delivery = new Economy.EscrowEconomyIntent("mail/deliver", "", 0, deliverySource,
            transferReason: Economy.EconomyReason.MailDelivery);
        // Untemplated mail is sourced as helper mail, and templated mail is sourced as admin mail.
        var deliveryReason = letter.TemplateId == 0
            ? Economy.EconomyReason.HelperMail : Economy.EconomyReason.AdminMail;
        // Assets are sourced into the mail. Experience entries 100 and 101 are only listed in the
        // evidence below.
        foreach (var attachment in letter.Attachments.Where(static a => a.Entry is not (100 or 101)))
            delivery.Source(MailAsset(attachment.Entry), attachment.Count, deliveryReason);
        foreach (var item in letter.Items) delivery.Source(MailAsset(item.Entry), item.Stack, deliveryReason);
        foreach (var (entry, count) in letter.Currency) delivery.Source(MailAsset(entry), count, deliveryReason);
        authorize?.Invoke(delivery);
        transaction.WithEscrowEconomy(delivery.Evidence(new { role, id, letter.DeliveryKey, deliveryHash, letter.TemplateId, letter.Category,
            Attachments = letter.Attachments.Where(static a => a.Entry is 100 or 101).ToArray() }));
        await roles.CommitAsync(transaction, "mail/deliver");
        return id;
    }

    public async Task LoginAsync(GameSession session)
    {
        // The session must have a selected role. One push is sent at most, and it is the group
        // notice when any category-3 letter is pending.
        var (pending, guild) = await PendingNoticeAsync(session.Role!.Id);
        if (session.Account is not null && pending)
            await micro.PushAsync(session.Account, Name, guild ? "newGroupMailNotice" : "newMailNotice", new Dictionary<string, object?>());
    }

    /// <summary>
    /// A letter counts as pending when it is unread, or when it still holds assets that are
    /// unclaimed. Purged letters are committed only when something actually expired.
    /// </summary>
    private async Task<(bool Pending, bool Guild)> PendingNoticeAsync(long role)
    {
        using var mailbox = await EnterMailboxAsync(role);
        var transaction = accounts.NewTransaction();
        var box = await CaptureMailboxAsync(role, transaction);
        if (Purge(box, Now, transaction, role)) await CommitMailboxAsync(role, box, transaction, "mail/pending-purge");
        return (box.Letters.Any(static m => m.Category is 1 or 3 && (!m.Read || (HasAssets(m) && !m.Claimed))),
            box.Letters.Any(m => m.Category == 3 && (!m.Read || (HasAssets(m) && !m.Claimed))));
    }

    private async ValueTask<object?> InvokeMicroCoreAsync(MicroSession session, string method, object? args)
    {
        // Unknown methods return null so the router can offer them to other services.
        if (method is not ("getUserMailList" or "getMailContent" or "setMailHaveRead" or "deleteMail" or "syncGroupMail"))
            return null;
        // The role is taken from the first session whose account matches by ordinal comparison.
        var role = sessions.All().FirstOrDefault(s => s.Account?.Equals(session.Account, StringComparison.Ordinal) == true)?.Role;
        if (role is null) return MicroServiceRouter.Fail("no selected role");
        // IGIShowinfoUser response and notification Uids are decimal signed 64-bit strings.
        // protojson also accepts numeric strings; a non-decimal value is a role mismatch.
        var uid = method is "getUserMailList" or "deleteMail"
            ? MicroServiceRouter.MapString(args, "Uid")
            : (args as object?[])?.FirstOrDefault() as string;
        // The Uid is read from the args map for list and delete, and from the first positional
        // argument otherwise. It must equal the role id in invariant decimal form.
        if (uid != role.Id.ToString(CultureInfo.InvariantCulture))
            return MicroServiceRouter.Fail("role mismatch");

        if (method == "syncGroupMail")
        {
            // This sends the plain newMailNotice even when only group mail is pending.
            if ((await PendingNoticeAsync(role.Id)).Pending && session.Account is not null)
                await micro.PushAsync(session.Account, Name, "newMailNotice", new Dictionary<string, object?>());
            return Success();
        }

        using var mailbox = await EnterMailboxAsync(role.Id);
        var transaction = accounts.NewTransaction();
        var box = await CaptureMailboxAsync(role.Id, transaction);
        var now = Now;
        // After a purge commit, a new transaction and a re-capture make later writes guard against
        // the post-purge blob.
        if (Purge(box, now, transaction, role.Id))
        {
            await CommitMailboxAsync(role.Id, box, transaction, "mail/micro-purge");
            transaction = accounts.NewTransaction();
            box = await CaptureMailboxAsync(role.Id, transaction);
        }
        if (method == "getUserMailList")
        {
            // All three values must be boxed integral types that fit in an int.
            if (!TryMapInt(args, "MailType", out var category) || !TryMapInt(args, "Start", out var start) || !TryMapInt(args, "Limit", out var limit))
                return MicroServiceRouter.Fail("bad list range");
            // The category must be 1 to 3 and both start and limit non-negative. The list is
            // newest first by CreatedTime, then by Id in descending ordinal order. A limit of 0 or
            // above 150 takes 150, so start 10 with limit 0 skips 10 and returns up to 150.
            if (category is < 1 or > 3 || start < 0 || limit < 0) return MicroServiceRouter.Fail("bad list range");
            // GetUserMailListReq has no language field: ignore localization and
            // return all unexpired mail for the category/range as message maps.
            var rows = box.Letters.Where(m => m.Category == category && Active(m, now))
                .OrderByDescending(m => m.CreatedTime).ThenByDescending(m => m.Id, StringComparer.Ordinal)
                .Skip(start).Take(limit == 0 ? 150 : Math.Min(limit, 150)).Select(Row).ToArray();
            return new Dictionary<string, object?> { ["Ret"] = MicroServiceRouter.Ret(true), ["MailList"] = rows };
        }
        if (method is "getMailContent" or "setMailHaveRead")
        {
            // The mail id is the second positional argument, after the Uid.
            var id = (args as object?[])?.Skip(1).FirstOrDefault() as string;
            // Letters past their expiry count as missing even though they are still in the blob.
            var mail = box.Letters.FirstOrDefault(m => m.Id == id && Active(m, now));
            if (mail is null) return MicroServiceRouter.Fail("mail missing or expired");
            if (method == "getMailContent")
                return new Dictionary<string, object?> { ["Ret"] = MicroServiceRouter.Ret(true), ["Content"] = mail.Content };
            // Setting the flag commits even when the letter was already read.
            mail.Read = true;
            await CommitMailboxAsync(role.Id, box, transaction, "mail/micro-read");
            return Success();
        }
        {
            // MailIds must be a non-empty array of non-empty strings. Duplicate ids collapse, so
            // ["a","a"] asks for one letter.
            if (Map(args, "MailIds") is not object?[] ids || ids.Length == 0 || ids.Any(static x => x is not string { Length: > 0 }))
                return MicroServiceRouter.Fail("bad mail ids");
            HashSet<string> wanted = [.. ids.Cast<string>()];
            var selected = box.Letters.Where(m => wanted.Contains(m.Id)).ToArray();
            // Every requested id must exist, and no selected letter may still hold unclaimed
            // assets while active. Otherwise nothing is deleted.
            if (selected.Length != wanted.Count || selected.Any(m => HasAssets(m) && !m.Claimed && Active(m, now)))
                return MicroServiceRouter.Fail("mail missing or has unclaimed items");
            box.Letters.RemoveAll(m => wanted.Contains(m.Id));
            await CommitMailboxAsync(role.Id, box, transaction, "mail/micro-delete");
            return Success();
        }
    }

    /// <summary>
    /// Requests with no role, no progress or no ids get result 82 without taking any lock.
    /// Otherwise the character lock and then the mailbox lock are held, expired mail is purged in
    /// its own commit, and each distinct id is claimed in its own guarded exchange. The result is 0
    /// when any letter was claimed, and otherwise the code of the last failure.
    /// </summary>
    public async Task ClaimAsync(GameSession session, Romsg.ClaimMailReq request)
    {
        var response = new Romsg.ClaimMailRsp();
        Game.Ownership.OwnerNotices? owner = null;
        if (session.Role is null || session.Progress is null || request.MailUid.Count == 0)
        {
            response.Result = 82;
            await session.SendGameAsync(ClaimMail, response);
            return;
        }
        using (await CharacterService.Lock(session))
        {
            // Owner notices are collected while locked and flushed only after every lock has been
            // released.
            if (session.Owners?.Current is { } ownerContext) owner = new Game.Ownership.OwnerNotices(ownerContext);
            using (owner)
            {
                var role = session.Role!.Id;
                using (await EnterMailboxAsync(role))
                {
                    // The snapshot tracks the last committed blob and vector, and each later write
                    // is guarded on it.
                    var before = accounts.ReadSync<RoleBlobSnapshot>(new RoleBlobSnapshotRead(role, "mailbox"));
                    var box = DecodeMailbox(before.Value);
                    var now = Now;
                    var expiredIds = box.Letters.Where(m => m.RemoveTime != 0 && now >= m.RemoveTime).Select(m => m.Id).ToHashSet();
                    var purge = accounts.NewTransaction();
                    if (Purge(box, now, purge, role))
                    {
                        purge.Guard(new RoleBlobGuardPlan(role, "mailbox", before));
                        var purged = JsonSerializer.SerializeToUtf8Bytes(box);
                        purge.RoleBlob(role, "mailbox", purged);
                        purge.WithEscrowEconomy(new Economy.EscrowEconomyIntent("mail/claim-purge", session.Account ?? "", role, transferReason: Economy.EconomyReason.MailClaim).Evidence(new { role, ids = expiredIds.Order().ToArray() }));
                        await roles.CommitAsync(purge, "mail/claim-purge");
                        // After the purge commit, the tracked snapshot becomes the purged bytes
                        // and their committed vector, so the first claim guards on the purged
                        // state.
                        before = new RoleBlobSnapshot(true, purged, purge.CommittedVector(role, "mailbox"));
                    }
                    // This starts as 351 when no id matches. Each failing id overwrites it with
                    // 352 (just expired), 359 (already claimed), 358 (no assets), a grant-check
                    // code, or 24 (failed persistence).
                    var reasonMap = 351;
                    var lookup = box.Letters.ToLookup(m => m.Id);
                    foreach (var id in request.MailUid.Distinct())
                    {
                        var mail = lookup[id].FirstOrDefault();
                        if (mail is null) { if (expiredIds.Contains(id)) reasonMap = 352; continue; }
                        if (mail.Claimed) { reasonMap = 359; continue; }
                        if (mail.Attachments.Count == 0 && mail.Items.Count == 0 && mail.Currency.Count == 0)
                        { reasonMap = 358; continue; }
                        var resolved = mail.Attachments.Select(a => (a.Entry, a.Count, a.Bind)).ToArray();
                        var attachments = resolved.Where(static a => a.Entry is not (100 or 101)).ToArray();
                        // Entry 100 counts sum into base experience. Job experience adds entry 101
                        // counts and character.JobExpFromBase(baseExp). For example, (100,50) and
                        // (101,10) give baseExp 50 and jobExp 10 plus JobExpFromBase(50).
                        var baseExp = resolved.Where(static a => a.Entry == 100).Sum(a => (long)a.Count);
                        var jobExp = resolved.Where(static a => a.Entry == 101).Sum(a => (long)a.Count) + character.JobExpFromBase(baseExp);
                        var grantError = character.PlainGrantError(session, [], mail.Items, mail.Currency, resolved);
                        if (grantError != 0) { reasonMap = grantError; continue; }
                        // Working on a copy leaves box untouched when the grant fails. The copy
                        // replaces box only after success, either through the exchange callback or
                        // the assignment below.
                        var next = Clone(box);
                        var current = next.Letters.Single(m => m.Id == id);
                        current.Read = true;
                        current.Claimed = true;
                        var claimed = JsonSerializer.SerializeToUtf8Bytes(next);
                        var expected = before;
                        RoleItemPlanBuilder? claimPlan = null;
                        try
                        {
                            var granted = await character.ExchangeLockedAsync(session, [], [], null, true, false, plan =>
                            {
                                claimPlan = plan;
                                // The mailbox write is guarded on the snapshot from the previous
                                // commit, so the grant and the Claimed flag persist together or
                                // not at all.
                                plan.Guard(new RoleBlobGuardPlan(role, "mailbox", expected));
                                plan.RoleBlob(role, "mailbox", claimed);
                                // Each letter gets its own source key, mail/claim/{role}/{id}.
                                // Item attachments are realized by their index in the letter
                                // together with their bind value.
                                var delivery = new Economy.EscrowEconomyIntent("mail/claim", session.Account ?? "", role, $"mail/claim/{role}/{id}", transferReason: Economy.EconomyReason.MailClaim)
                                    .Evidence(new { role, id, attachments = mail.Attachments, items = mail.Items.Select(static i => new { i.Entry, i.Stack, i.Guid }).ToArray(), currency = mail.Currency, baseExp, jobExp });
                                for (var index = 0; index < mail.Attachments.Count; index++)
                                {
                                    var attachment = mail.Attachments[index];
                                    if (attachment.Entry is 100 or 101) continue;
                                    var asset = MailAsset(attachment.Entry);
                                    if (asset.Kind == Economy.EconomyAssetKind.Item)
                                        delivery.RealizeMailAttachment(asset, attachment.Count, role, id, index, attachment.Bind);
                                }
                                plan.WithEscrowEconomy(delivery);
                            }, 0, null, null, attachments, mail.Items, mail.Currency, baseExp, jobExp, () => box = next, true);
                            // A null grant skips the id without changing the reason code.
                            if (granted is null) continue;
                        }
                        catch (Exception exception) when (exception is Microsoft.Data.Sqlite.SqliteException or PersistenceException or InvalidOperationException)
                        {
                            // Only SQLite, persistence and invalid-operation errors map to 24.
                            // Other exceptions propagate out of the claim.
                            log.LogWarning(exception, "Mail {Mail} grant transaction failed", id); reasonMap = 24; continue;
                        }
                        box = next;
                        // The claim plan's committed vector becomes the guard for the next id in
                        // this request.
                        before = new RoleBlobSnapshot(true, claimed, claimPlan!.CommittedVector(role, "mailbox"));
                        response.MailUid.Add(id);
                    }
                    response.Result = response.MailUid.Count > 0 ? 0 : reasonMap;
                }
                if (response.MailUid.Count > 0)
                    await character.ItemsChangedAsync(session, false);
                await session.SendGameAsync(ClaimMail, response);
            }
        }
        if (owner is not null) await owner.FlushAsync();
    }
    /// <summary>
    /// A JSON round trip gives a deep copy that shares no letters or lists with the source.
    /// </summary>
    private static Mailbox Clone(Mailbox box) => JsonSerializer.Deserialize<Mailbox>(JsonSerializer.SerializeToUtf8Bytes(box))!;

    private static bool HasAssets(Letter mail) => mail.Attachments.Count > 0 || mail.Items.Count > 0 || mail.Currency.Count > 0;

    /// <summary>
    /// This is the exact inverse of Purge's expiry rule.
    /// </summary>
    private static bool Active(Letter mail, long now) => mail.RemoveTime == 0 || now < mail.RemoveTime;

    /// <summary>
    /// Only an IDictionary&lt;object, object?&gt; is searched, and any other args value yields
    /// null.
    /// </summary>
    private static object? Map(object? args, string key) => args is IDictionary<object, object?> map && map.TryGetValue(key, out var value) ? value : null;

    private static bool TryMapInt(object? args, string key, out int result)
    {
        result = 0;
        // Values of non-integral type are rejected, and an out-of-range value such as long
        // 3,000,000,000 makes Convert throw OverflowException, which returns false.
        if (Map(args, key) is not (sbyte or byte or short or ushort or int or uint or long or ulong)) return false;
        try { result = Convert.ToInt32(Map(args, key), CultureInfo.InvariantCulture); return true; } catch (OverflowException) { return false; }
    }

    private static Dictionary<string, object?> Success() => new() { ["Ret"] = MicroServiceRouter.Ret(true) };

    /// <summary>
    /// Builds the message map for one letter, with flags, template id, serialized items and
    /// parameters carried in the Params extension.
    /// </summary>
    private Dictionary<string, object?> Row(Letter mail)
    {
        Dictionary<string, object?> extension = new()
        {
            ["haveRead"] = mail.Read, ["giftReceived"] = mail.Claimed,
            ["important_type"] = mail.ImportantType
        };
        if (mail.TemplateId > 0) extension["cfg_id"] = mail.TemplateId;
        if (mail.Attachments.Count > 0 || mail.Items.Count > 0 || mail.Currency.Count > 0)
        {
            var itemList = new Romsg.MailItemList();
            foreach (var attachment in mail.Attachments)
                itemList.Items.Add(character.ItemInfoOf(new InvItem { Entry = attachment.Entry, Stack = attachment.Count, BindType = attachment.Bind }));
            itemList.Items.AddRange(mail.Items.Select(character.ItemInfoOf));
            foreach (var (entry, count) in mail.Currency)
            {
                // Currency amounts are split into int-sized stacks. For example, 5,000,000,000
                // becomes 2,147,483,647 + 2,147,483,647 + 705,032,706.
                for (var remaining = count; remaining > 0; remaining -= Math.Min(remaining, int.MaxValue))
                    itemList.Items.Add(character.ItemInfoOf(new InvItem { Entry = entry, Stack = (int)Math.Min(remaining, int.MaxValue) }));
            }
            extension["items"] = itemList.ToByteArray();
        }
        // Withheld legacy parameters are left out, and the client receives no content_params for
        // that letter.
        if (mail.ContentParams is { Length: > 0 } && !LegacyAwardParams(mail))
            extension["content_params"] = mail.ContentParams;
        return new()
        {
            ["MailId"] = mail.Id, ["CreatedTime"] = mail.CreatedTime, ["RemoveTime"] = mail.RemoveTime,
            ["MailType"] = mail.Category, ["Title"] = mail.Title, ["SrcName"] = mail.Sender,
            ["SrcId"] = mail.SenderId, ["Abstract"] = mail.Abstract, ["Content"] = mail.Content,
            ["Params"] = extension
        };
    }

    /// <summary>
    /// Currency is sorted by key so that dictionary order cannot change the hash. Days counts only
    /// when no explicit expiry was given, and Forever marks DateTimeOffset.MaxValue. The result is
    /// uppercase hex SHA-256 over the serialized object.
    /// </summary>
    private static string DeliverySemanticHash(Letter letter, DateTimeOffset? expiresAt, int days)
    {
        var semantic = new {
            letter.Category, letter.Title, letter.Content, letter.Abstract, letter.Sender, letter.SenderId, letter.TemplateId, letter.ImportantType, letter.DeliveryKey, letter.ContentParams,
            Attachments = letter.Attachments.ToArray(), Items = letter.Items.Select(ItemValue.Capture).ToArray(), Currency = letter.Currency.OrderBy(x => x.Key).Select(x => new KeyValuePair<int, long>(x.Key, x.Value)).ToArray(),
            Expiry = expiresAt?.ToUnixTimeSeconds(), Forever = expiresAt == DateTimeOffset.MaxValue, Days = expiresAt is null ? days : 0
        };
        return Convert.ToHexString(SHA256.HashData(JsonSerializer.SerializeToUtf8Bytes(semantic)));
    }

    public async ValueTask<object?> InvokeAsync(MicroSession session, string method, object? args)
    {
        if (method is not ("getUserMailList" or "getMailContent" or "setMailHaveRead" or "deleteMail" or "syncGroupMail"))
            return null;
        var owners = loop?.Owners;
        // Without loop owners, the core runs on the calling thread with no role reservation.
        if (owners is null) return await InvokeMicroCoreAsync(session, method, args);
        return await loop!.InvokeAsync(async () =>
        {
            var selected = sessions.All().FirstOrDefault(s => s.Account?.Equals(session.Account, StringComparison.Ordinal) == true);
            var role = selected?.Role;
            if (role is null) return MicroServiceRouter.Fail("no selected role");
            var attachment = selected!.Attachment;
            using var roleScope = await owners.EnterAsync("micro/MailService",
                Game.Ownership.ReservationKey.Role(role.Id));
            // After the reservation is awaited, the session must still select the same role and
            // attachment, must not be cancelled, and must still be the first session for the
            // account. Otherwise the request fails rather than acting on a stale selection.
            if (selected.Role?.Id != role.Id || selected.Attachment != attachment || attachment?.Cancelled == true
                || sessions.All().FirstOrDefault(s => string.Equals(s.Account, session.Account, StringComparison.Ordinal)) != selected)
                return MicroServiceRouter.Fail("no selected role");
            // The role's owned state is pinned to the reservation before the core runs.
            roleScope.Context.Pin(owners.Get(role.Id));
            return await InvokeMicroCoreAsync(session, method, args);
        });
    }

    /// <summary>
    /// Fails for a missing or deleted role. The transaction records the role vector it expects and
    /// a guard on the mailbox snapshot, so the commit depends on both staying as read.
    /// </summary>
    private async Task<Mailbox> CaptureMailboxAsync(long role, RoleItemPlanBuilder transaction)
    {
        var snapshot = await accounts.ReadAsync<RoleBlobSnapshot>(new RoleBlobSnapshotRead(role, "mailbox"));
        if (!snapshot.Exists || snapshot.Vector.Deleted) throw new ArgumentException("Recipient role does not exist.", nameof(role));
        transaction.ExpectRole(snapshot.Vector);
        transaction.Guard(new RoleBlobGuardPlan(role, "mailbox", snapshot));
        return DecodeMailbox(snapshot.Value);
    }

    internal async Task<string> SendSeasonReissueAsync(GameSession session, int templateId, IReadOnlyList<Attachment> attachments,
        string sourceKey, Action<RoleItemPlanBuilder> persist, Action committed)
    {
        var role = session.Role?.Id ?? throw new InvalidOperationException("Season reissue needs a selected role.");
        // The template must exist with timer method 0, and attachments must be configured,
        // positive and unbound.
        if (string.IsNullOrWhiteSpace(sourceKey) || data.Row("MailConfig", templateId) is not { } row
            || Data.GameData.Int(row, "_iTimerMethod") != 0 || !ConfiguredAttachments(attachments) || attachments.Any(static a => a.Bind != 0))
            throw new AwardResolutionException("Unsupported season reissue mail or attachment.");
        using var mailbox = await EnterMailboxAsync(role);
        var transaction = accounts.NewTransaction();
        var box = await CaptureMailboxAsync(role, transaction);
        // The older key form is "season-rank-reissue:" followed by the text after the last colon.
        // For example, "a:b:12" gives "season-rank-reissue:12", and a key with no colon is used
        // whole because LastIndexOf returns -1.
        var legacyKey = "season-rank-reissue:" + sourceKey[(sourceKey.LastIndexOf(':') + 1)..];
        if (box.Letters.FirstOrDefault(m => m.DeliveryKey == sourceKey || m.DeliveryKey == legacyKey) is { } existing)
        {
            // An existing letter still commits the caller's writes and fires committed, but adds
            // no new letter.
            persist(transaction);
            await roles.CommitAsync(transaction, "season-page/reissue-existing", _ => committed());
            return existing.Id;
        }
        var configured = (int)Data.GameData.Int(row, "_kTimes");
        var id = AddLetter(box, new Letter { TemplateId = templateId, SenderId = "0", DeliveryKey = sourceKey, Attachments = attachments.ToList() }, Now, null, configured > 0 ? configured : 30);
        transaction.ItemDelta(role, session.Items, session.Items);
        transaction.RoleBlob(role, "mailbox", JsonSerializer.SerializeToUtf8Bytes(box));
        persist(transaction);
        transaction.WithEconomy(character.ProgressionEconomy(session, "cd13c/season-reissue", [], [.. attachments.Select(static a => (a.Entry, a.Count))], new { session.SeasonState.SeasonId, SourceKey = sourceKey, MailId = id }, sourceKey));
        await roles.CommitAsync(transaction, "season-page/reissue-mail", _ => committed());
        // The notice happens after commit, and its failure is only logged.
        try { await NotifyAsync(role, 1); }
        catch (Exception exception) { log.LogWarning(exception, "Season reissue notice failed for role {Role}", role); }
        return id;
    }
    public sealed record ActivityTemplateDelivery(int TemplateId, IReadOnlyList<Attachment> Attachments);

    /// <summary>
    /// Holds the mailbox lock from prepare until disposed. Pending means a matching gift was
    /// already waiting. In that case the mailbox is null, so Persist throws and NotifyAsync does
    /// nothing.
    /// </summary>
    public sealed class ActivityDeliveryLease : IDisposable
    {
        private readonly MailService _owner;
        private readonly long _recipient;
        private readonly IDisposable _mailboxLease;
        private readonly Mailbox? _mailbox;
        private readonly RoleBlobSnapshot _original;
        internal ActivityDeliveryLease(MailService owner,long recipient,IDisposable mailboxLease,
            Mailbox? mailbox,RoleBlobSnapshot original,bool pending)
        {
            _owner=owner;_recipient=recipient;_mailboxLease=mailboxLease;_mailbox=mailbox;
            _original=original;Pending=pending;
        }
        public bool Pending { get; }
        /// <summary>
        /// Guards on the snapshot read at prepare time, and purges expired letters with sinks at
        /// persist time before writing the prepared mailbox.
        /// </summary>
        public void Persist(RoleItemPlanBuilder builder)
        {
            if(_mailbox is null)throw new InvalidOperationException("No prepared gift.");
            builder.Guard(new RoleBlobGuardPlan(_recipient,"mailbox",_original));
            _owner.Purge(_mailbox,_owner.Now,builder,_recipient);
            builder.RoleBlob(_recipient,"mailbox",JsonSerializer.SerializeToUtf8Bytes(_mailbox));
        }
        public async Task NotifyAsync()
        {
            if(_mailbox is not null) await _owner.NotifyAsync(_recipient,1);
        }
        public void Dispose()=>_mailboxLease.Dispose();
    }
    /// <summary>
    /// The caller must dispose the returned lease to release the lock, and any failure here
    /// releases it before rethrowing.
    /// </summary>
    public async Task<ActivityDeliveryLease> PrepareActivityDeliveryAsync(long recipient,
        long sender,string senderName,long activityId,string message,int entitlementEntry)
    {
        if(data.Row("ItemConfig",entitlementEntry)==null)
            throw new ArgumentException("Recipient or entitlement item is not configured.");
        var mailboxLease=await EnterMailboxAsync(recipient);
        try{
            var original=await accounts.ReadAsync<RoleBlobSnapshot>(new RoleBlobSnapshotRead(recipient,"mailbox"));
            if(!original.Exists||original.Vector.Deleted)
                throw new ArgumentException("Recipient role does not exist.",nameof(recipient));
            var mailbox=DecodeMailbox(original.Value);var marker=$"Battle Pass gift for activity {activityId}";
            // An active, unclaimed letter with the same marker abstract and entitlement attachment
            // counts as the same gift, so no second letter is added.
            if(mailbox.Letters.Any(m=>Active(m,Now)&&m.Abstract==marker&&!m.Claimed
                &&m.Attachments.Any(a=>a.Entry==entitlementEntry)))
                return new ActivityDeliveryLease(this,recipient,mailboxLease,null,original,true);
            // The gift lasts 30 days and carries one unit of the entitlement item.
            AddLetter(mailbox,new Letter{
                Category=1,Title="Battle Pass Gift",Abstract=marker,
                Content=message,Sender=senderName,SenderId=sender.ToString(CultureInfo.InvariantCulture),
                Attachments=[new Attachment(entitlementEntry,1)]},Now,null,30);
            return new ActivityDeliveryLease(this,recipient,mailboxLease,mailbox,original,false);
        }
        catch{mailboxLease.Dispose();throw;}
    }

    /// <summary>
    /// On the loop, the batch runs under a role reservation for the session. One notice follows
    /// when the batch was non-empty, and a notice failure is only logged.
    /// </summary>
    public async Task DeliverActivityBatchAsync(GameSession session,
        IReadOnlyList<ActivityTemplateDelivery> deliveries,Action<RoleItemPlanBuilder> persist,
        Action? committed=null)
    {
        var role=session.Role?.Id??throw new InvalidOperationException("Activity mail needs a selected role.");
        var owners=loop?.Owners;
        if(owners is not null)
        {
            await loop!.InvokeAsync(()=>owners.RunSessionAsync("activity mail",
                [Game.Ownership.ReservationKey.Role(role)],session,
                ()=>DeliverActivityBatchCoreAsync(session,deliveries,persist,committed)));
        }
        else await DeliverActivityBatchCoreAsync(session,deliveries,persist,committed);
        if(deliveries.Count>0) try{await NotifyAsync(role,1);}catch(Exception ex)
            {log.LogWarning(ex,"Activity mail notice failed for role {Role}",role);}
    }

    /// <summary>
    /// The character lock is taken before the mailbox lock, the same order ClaimAsync uses. Expired
    /// mail is purged with sinks first.
    /// </summary>
    private async Task DeliverActivityBatchCoreAsync(GameSession session,
        IReadOnlyList<ActivityTemplateDelivery> deliveries,Action<RoleItemPlanBuilder> persist,
        Action? committed)
    {
        var role=session.Role?.Id??throw new InvalidOperationException("Activity mail needs a selected role.");
        using var space=await CharacterService.Lock(session);
        using var mailbox=await EnterMailboxAsync(role);
        var transaction=accounts.NewTransaction();
        var recipient=await CaptureMailboxAsync(role,transaction);
        var now=Now;Purge(recipient,now,transaction,role);
        foreach(var delivery in deliveries)
        {
            var row=data.Row("MailConfig",delivery.TemplateId);
            // An invalid delivery throws before commit, so none of the batch is stored.
            if(row is null || Data.GameData.Int(row.Value,"_iTimerMethod")!=0)
                throw new InvalidOperationException($"Unsupported activity mail template {delivery.TemplateId}.");
            if(!ConfiguredAttachments(delivery.Attachments))
                throw new InvalidOperationException("Unsupported activity mail attachment.");
            // The checked cast throws when _kTimes does not fit in an int, and a non-positive
            // value falls back to 30 days.
            var days=checked((int)Data.GameData.Int(row.Value,"_kTimes"));
            AddLetter(recipient,new Letter{TemplateId=delivery.TemplateId,SenderId="0",
                Category=1,Attachments=[.. delivery.Attachments]},now,null,days>0?days:30);
        }
        transaction.RoleBlob(role,"mailbox",JsonSerializer.SerializeToUtf8Bytes(recipient));
        persist(transaction);
        await roles.CommitAsync(transaction,"mail/activity-batch",_=>committed?.Invoke());
    }
    /// <summary>
    /// A null semaphore makes Dispose do nothing.
    /// </summary>
    private sealed class RecipientLock(SemaphoreSlim? held) : IDisposable { public void Dispose() => held?.Release(); }
    /// <summary>
    /// Shape of the old market mail JSON read by EnlistLegacyMigration, with parameters stored as
    /// plain strings.
    /// </summary>
    private sealed class LegacyMarketMailRow { public string Id { get; set; }=""; public long RoleId { get; set; } public int TemplateId { get; set; } public long CreatedTime { get; set; } public long RemoveTime { get; set; } public bool Read { get; set; } public bool Claimed { get; set; } public List<InvItem> Items { get; set; }=[]; public Dictionary<int,long> Currency { get; set; }=[]; public string[] ContentParams { get; set; }=[]; }
    /// <summary>
    /// NextId is the last issued id counter, not the next one, since NextId increments before use.
    /// </summary>
    public sealed class Mailbox { public long NextId { get; set; } public List<Letter> Letters { get; set; } = []; }
    /// <summary>
    /// RemoveTime 0 means the letter never expires. Assets can sit in Attachments, Items or
    /// Currency, and a letter holding any of them counts as having assets.
    /// </summary>
    public sealed class Letter
    {
        public string Id { get; set; } = ""; public int Category { get; set; } = 1; public string Title { get; set; } = ""; public string Content { get; set; } = "";
        public string Abstract { get; set; } = ""; public string Sender { get; set; } = "RO3"; public string SenderId { get; set; } = "0"; public string DeliveryKey { get; set; } = "";
        public long CreatedTime { get; set; } public long RemoveTime { get; set; } public int TemplateId { get; set; } public int ImportantType { get; set; }
        /// <summary>
        /// Read only from older blobs and omitted on write once DecodeMailbox nulls it.
        /// </summary>
        [JsonIgnore(Condition=JsonIgnoreCondition.WhenWritingNull)] public string? SourceKey { get; set; }
        public List<Attachment> Attachments { get; set; } = [];
        [JsonConverter(typeof(LanguageDataBytesConverter))] public byte[]? ContentParams { get; set; }
        public bool Read { get; set; }
        public bool Claimed { get; set; } public List<InvItem> Items { get; set; } = []; public Dictionary<int, long> Currency { get; set; } = [];
    }
    /// <summary>
    /// Bind defaults to 0. Entries 100 and 101 are treated as experience rather than items.
    /// </summary>
    public sealed record Attachment(int Entry, int Count, int Bind = 0);
    /// <summary>
    /// Accepts three stored forms: null, base64 bytes, or an older array of string parameters that
    /// is re-encoded as LanguageData. Writing always uses base64 or null, so older arrays are
    /// upgraded on the next save.
    /// </summary>
    private sealed class LanguageDataBytesConverter : JsonConverter<byte[]?>
    {
        public override byte[]? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType == JsonTokenType.Null) return null;
            if (reader.TokenType == JsonTokenType.String) return reader.GetBytesFromBase64();
            if (reader.TokenType != JsonTokenType.StartArray) throw new JsonException("Invalid mail content parameters.");
            var values = new List<object>();
            while (reader.Read() && reader.TokenType != JsonTokenType.EndArray)
            {
                if (reader.TokenType != JsonTokenType.String) throw new JsonException("Invalid legacy mail content parameter.");
                values.Add(reader.GetString()!);
            }
            // Reaching here without EndArray means the input ran out inside the array.
            if (reader.TokenType != JsonTokenType.EndArray) throw new JsonException("Unterminated mail content parameters.");
            // An empty array encodes to null.
            return EncodeLanguageData(values.ToArray());
        }
        public override void Write(Utf8JsonWriter writer, byte[]? value, JsonSerializerOptions options)
        {
            if (value is null) writer.WriteNullValue(); else writer.WriteBase64StringValue(value);
        }
    }
}
