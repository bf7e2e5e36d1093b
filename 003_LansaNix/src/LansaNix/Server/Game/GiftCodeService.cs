using Microsoft.Extensions.Logging;
using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Http;
using System.Globalization;
using System.Text.Json;

namespace LansaNix.Server.Game;

/// <summary>
/// Gift code redemption request.
/// </summary>
/// <param name="AccountId">Selected account id.</param>
/// <param name="AccountToken">Server issued login token.</param>
/// <param name="RoleId">Selected role id.</param>
/// <param name="Code">Gift code.</param>
public sealed record GiftCodeRequest(string AccountId, string AccountToken, string RoleId, string Code);

/// <summary>
/// Client visible outcome of a gift code redemption.
/// </summary>
public readonly record struct GiftCodeAnswer(int Code, string Message);

/// <summary>
/// Validates gift code redemption requests and delivers the rewards through the mail system.
/// </summary>
public sealed partial class GiftCodeService
{
    /// <summary>
    /// Longest gift code the service accepts.
    /// </summary>
    public const int MaxCodeLength = 64;

    /// <summary>
    /// Title of the delivered gift code mail.
    /// </summary>
    public const string MailTitle = "Gift code reward";

    private readonly AccountStore _accounts;
    private readonly RoleStore _roles;
    private readonly MailService _mail;
    private readonly GameData _data;
    private readonly GiftCodeLimiter _limiter;
    private readonly TimeProvider _clock;
    private readonly ILogger<GiftCodeService> _log;

    /// <summary>
    /// Initializes a new instance of the <see cref="GiftCodeService"/> class.
    /// </summary>
    /// <param name="accounts">Account token store.</param>
    /// <param name="roles">Role persistence.</param>
    /// <param name="mail">Mail delivery.</param>
    /// <param name="data">Item configuration.</param>
    /// <param name="limiter">Per account redemption attempts.</param>
    /// <param name="clock">Current time.</param>
    /// <param name="log">Diagnostics sink.</param>
    public GiftCodeService(AccountStore accounts, RoleStore roles, MailService mail, GameData data, GiftCodeLimiter limiter, TimeProvider clock, ILogger<GiftCodeService> log)
    {
        _accounts = accounts;
        _roles = roles;
        _mail = mail;
        _data = data;
        _limiter = limiter;
        _clock = clock;
        _log = log;
    }

    /// <summary>
    /// Body text of the gift code mail.
    /// </summary>
    /// <param name="code">Redeemed code.</param>
    /// <returns>The mail body text.</returns>
    public static string MailBody(string code) => $"Here are the rewards of gift code {code}.";

    /// <summary>
    /// Redeems one gift code for one account's role.
    /// </summary>
    /// <param name="request">Request to redeem.</param>
    /// <returns>The answer to return to the client.</returns>
    public async Task<GiftCodeAnswer> RedeemAsync(GiftCodeRequest request)
    {
        ArgumentNullException.ThrowIfNull(request);

        try
        {
            return await RedeemCoreAsync(request);
        }
        catch (Exception e) when (e is not OperationCanceledException)
        {
            // Code may be null in this fallback path, so an empty string is logged instead.
            LogRequestFailed(_log, e, request.Code ?? "");
            return Answer(ErrorCodes.GiftCardFailed);
        }
    }

    private async Task<GiftCodeAnswer> RedeemCoreAsync(GiftCodeRequest request)
    {
        var account = await AccountAsync(request);
        if (account is null)
        {
            return Answer(ErrorCodes.GiftCardBadCredentials);
        }

        // The attempt is counted only after the login is proven, so invalid tokens never use up
        // the limit of a real account. Every later outcome still uses up one attempt, including a
        // bad role, an invalid code or a refusal.
        if (!_limiter.TryAcquire(default(RequestClient), account))
        {
            return Answer(ErrorCodes.GiftCardRateLimited);
        }

        var role = await RoleAsync(request.RoleId, account);
        if (role is null)
        {
            return Answer(ErrorCodes.GiftCardRoleNotOwned);
        }

        // The code is trimmed before the length check, so an input of only spaces is empty and
        // counts as an invalid code. The limit of 64 applies to the trimmed text.
        var code = request.Code?.Trim() ?? "";
        if (code.Length is 0 || code.Length > MaxCodeLength)
        {
            return Answer(ErrorCodes.GiftCardUnknown);
        }

        var state = await _accounts.ReadGiftCodeAsync(code, account);
        if (state is null)
        {
            return Answer(ErrorCodes.GiftCardUnknown);
        }

        // Refusal receives the current time in Unix seconds and returns a known answer code. It
        // returns null when the code may be redeemed now.
        var refusal = state.Refusal(_clock.GetUtcNow().ToUnixTimeSeconds());
        if (refusal is { } known)
        {
            return Answer(known);
        }

        var items = Attachments(state.Items);
        if (items is null)
        {
            // A stored code with a malformed item list is logged as a warning and shown to the
            // player as AwardFailed, not as InvalidCode.
            LogInvalidItems(_log, state.Code, state.Items);
            return Answer(ErrorCodes.GiftCardInvalidItems);
        }

        return await GrantAsync(state, account, role.Id, items);
    }

    private async Task<string?> AccountAsync(GiftCodeRequest request)
    {
        if (string.IsNullOrEmpty(request.AccountId) || string.IsNullOrEmpty(request.AccountToken))
        {
            return null;
        }

        var account = await _accounts.ResolveEngineSignAsync(request.AccountToken);
        // The token must resolve to exactly the account id the client sent, compared ordinally. An
        // unknown token or a mismatch both give NotLogin.
        return string.Equals(account, request.AccountId, StringComparison.Ordinal) ? account : null;
    }

    private async Task<Role?> RoleAsync(string roleId, string account)
    {
        // NumberStyles.None accepts plain digits only, with no sign, spaces or separators. Zero
        // and anything that does not fit in a long both fail here and give RoleNotFound.
        if (!long.TryParse(roleId, NumberStyles.None, CultureInfo.InvariantCulture, out var id) || id <= 0)
        {
            return null;
        }

        var role = await _roles.GetAsync(id);
        // A role owned by another account is reported the same way as a missing role.
        return role is not null && string.Equals(role.Account, account, StringComparison.Ordinal) ? role : null;
    }

    /// <summary>
    /// Reads the Items array of id and amount pairs, eg [[22010001,1]].
    /// </summary>
    /// <param name="items">Items column.</param>
    /// <returns>The attachments, or null when the column is not a well formed known item list.</returns>
    internal IReadOnlyList<MailService.Attachment>? Attachments(string items)
    {
        try
        {
            using var json = JsonDocument.Parse(items);
            // A root that is not an array, and an empty array, both count as malformed. A code
            // therefore never redeems for zero items.
            if (json.RootElement.ValueKind is not JsonValueKind.Array || json.RootElement.GetArrayLength() is 0)
            {
                return null;
            }

            var result = new List<MailService.Attachment>();
            foreach (var pair in json.RootElement.EnumerateArray())
            {
                // Each entry must be exactly a pair of two numbers that fit in Int32, with a
                // positive amount. For example, [[22010001,1]] passes, while [[22010001,0]],
                // [[22010001]] and [[1.5,1]] all reject the whole list.
                if (pair.ValueKind is not JsonValueKind.Array || pair.GetArrayLength() is not 2 ||
                    pair[0].ValueKind is not JsonValueKind.Number || pair[1].ValueKind is not JsonValueKind.Number ||
                    !pair[0].TryGetInt32(out var id) || !pair[1].TryGetInt32(out var amount) || amount <= 0)
                {
                    return null;
                }

                // One id that is not in the item configuration rejects the whole list, so a
                // partial reward is never mailed.
                if (ItemConfig.Get(_data, id) is null)
                {
                    return null;
                }

                result.Add(new MailService.Attachment(id, amount, 0));
            }

            return result;
        }
        catch (JsonException)
        {
            return null;
        }
    }

    private async Task<GiftCodeAnswer> GrantAsync(GiftCodeState state, string account, long role, IReadOnlyList<MailService.Attachment> items)
    {
        var key = state.NextKey(account);
        // The redemption record stores the time taken here, which is read again after the refusal
        // check and not reused from it.
        var now = _clock.GetUtcNow().ToUnixTimeSeconds();
        try
        {
            // Mail and the delivery record commit together.
            await _mail.SendRawOnceAsync(role, MailTitle, MailBody(state.Code), items, key, tx => tx.Add(new GiftCodeRedeemPlan(key, state.Code, account, role, now), null));
        }
        catch (Exception e) when (Refused(e) is { } refused)
        {
            return Answer(refused.Code);
        }
        catch (Exception e) when (e is not OperationCanceledException)
        {
            LogFailed(_log, e, state.Code, role);
            return Answer(ErrorCodes.GiftCardFailed);
        }

        LogRedeemed(_log, state.Code, account, role, key);
        return Answer(ErrorCodes.GiftCardUseSuccess);
    }

    /// <summary>
    /// Finds the refusal produced by a refused delivery plan, which may arrive wrapped in an
    /// AggregateException.
    /// </summary>
    /// <param name="e">Exception to inspect.</param>
    /// <returns>The refusal, or null for any other failure.</returns>
    private static GiftCodeRefusedException? Refused(Exception e)
    {
        for (Exception? cursor = e; cursor is not null; cursor = cursor.InnerException)
        {
            if (cursor is GiftCodeRefusedException refused)
            {
                return refused;
            }

            // Only an AggregateException with exactly one inner exception is unwrapped. One that
            // holds several inner exceptions falls through to InnerException, which is its first
            // one, so a refusal among the others is not found here.
            if (cursor is AggregateException { InnerExceptions: [var single] })
            {
                return Refused(single);
            }
        }

        return null;
    }

    /// <summary>
    /// Maps an answer code to its fixed client message.
    /// </summary>
    /// <param name="code">Answer code.</param>
    /// <returns>The answer, unknown codes get the generic failure wording.</returns>
    public static GiftCodeAnswer Answer(int code) => code switch
    {
        ErrorCodes.GiftCardUseSuccess => new(code, "Redeemed. The rewards were sent to your mailbox."),
        ErrorCodes.GiftCardBadRequest => new(code, "Invalid request."),
        ErrorCodes.GiftCardBadCredentials => new(code, "Your login is no longer valid. Please log in again."),
        ErrorCodes.GiftCardRoleNotOwned => new(code, "This character does not belong to your account."),
        ErrorCodes.GiftCardUnknown => new(code, "Invalid code."),
        ErrorCodes.GiftCardDisabled => new(code, "This code is no longer active."),
        ErrorCodes.GiftCardNotStarted => new(code, "This code is not active yet."),
        ErrorCodes.GiftCardExpired => new(code, "This code has expired."),
        ErrorCodes.GiftCardExhausted => new(code, "This code has been fully redeemed."),
        ErrorCodes.GiftCardAlreadyRedeemed => new(code, "You have already redeemed this code."),
        ErrorCodes.GiftCardInvalidItems => new(code, "This code cannot be redeemed right now."),
        ErrorCodes.GiftCardRateLimited => new(code, "Too many attempts. Please try again in a minute."),
        _ => new(code, "The code could not be redeemed. Please try again later.")
    };

    [LoggerMessage(Level = LogLevel.Warning, Message = "Gift code {Code} has invalid items {Items}")]
    private static partial void LogInvalidItems(ILogger logger, string code, string items);

    [LoggerMessage(Level = LogLevel.Error, Message = "Gift code {Code} for role {Role} failed")]
    private static partial void LogFailed(ILogger logger, Exception exception, string code, long role);

    [LoggerMessage(Level = LogLevel.Information, Message = "Gift code {Code} redeemed by {Account} for role {Role} ({Key})")]
    private static partial void LogRedeemed(ILogger logger, string code, string account, long role, string key);

    [LoggerMessage(Level = LogLevel.Error, Message = "Gift code request for {Code} failed")]
    private static partial void LogRequestFailed(ILogger logger, Exception exception, string code);
}
