/*
 * LoginAsync handles a panel login request by reading the account name and password from the
 * request body. Empty fields are refused first. Only then does the caller's credential-check
 * budget get spent, so this check comes before any password verification. After the backend
 * accepts the credentials, accounts with two-factor enabled get a challenge token instead of a
 * session. All other accounts are signed in directly.
 */
namespace LansaNix.Panel;

/// The account panel: login, news and banning, plus operations (actions,
/// schedules, maintenance) for staff accounts.
public sealed partial class PanelSite
{
    /// <summary>
    /// The values rise from Public at 0 to Admin at 4.
    /// </summary>
    private enum Access
    {
        Public = 0,
        Player = 1,
        Moderator = 2,
        Gm = 3,
        Admin = 4,
    }

    private async Task<PanelSite.Reply> LoginAsync(Call call)
    {
        Credentials credentials = await BodyAsync<Credentials>(call);
        string account = credentials?.Account?.Trim() ?? "";
        string secret = credentials?.Password ?? "";
        PanelSite.Reply result;
        // This check runs before TryAcquireCredentialCheck, so a blank form does not use up the
        // caller's attempt budget.
        if (account.Length == 0 || secret.Length == 0)
        {
            result = PanelSite.Reply.Error(StatusCodes.Status400BadRequest, "Enter your account name and password.");
        }
        else if (!_backend.TryAcquireCredentialCheck(call.From))
        {
            result = PanelSite.Reply.Error(StatusCodes.Status429TooManyRequests, PanelSite.TooManyAttempts);
        }
        else
        {
            string verified = await _backend.VerifyAsync(account, secret);
            if (verified == null)
            {
                result = PanelSite.Reply.Error(StatusCodes.Status401Unauthorized, PanelSite.WrongCredentials);
            }
            else
            {
                // The value VerifyAsync returned, rather than the typed name, is the identity used
                // from here on.
                PanelTwoFactor second = await _ops.TwoFactorAsync(verified);
                if (second.Enabled)
                {
                    // SignInAsync is not called on this path; the reply carries only the challenge
                    // token and the CSRF value.
                    result = PanelSite.Reply.Ok(new
                    {
                        challenge = true,
                        challengeToken = _sessions.Challenge(verified),
                        csrf = ExpectedCsrf(call.Context, call.SessionId)
                    });
                }
                else
                {
                    result = await SignInAsync(call, verified);
                }
            }
        }
        return result;
    }
}
