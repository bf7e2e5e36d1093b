/*
 * Declares the form records the panel reads, and handles a signed-in user's password change. The
 * request body is checked for a current password and a valid new one, a credential check is
 * acquired per caller, and the backend verifies the old password and stores the new one. On
 * success, the account's sessions are ended, with the caller's session id passed along, and the
 * change is logged.
 */
using System.IO.Pipelines;
using System.Text.Json;
using System.Threading.RateLimiting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace LansaNix.Panel
{
  public sealed partial class PanelSite
  {
    internal sealed record GmForm(string Character, string Line);

    internal sealed record NewsForm(
      long Id,
      string Title,
      string Body,
      string? Tag,
      DateTimeOffset? Published,
      bool Pinned
    );

    internal sealed record BroadcastForm(string Text, int EveryMinutes, int Repeats);

    internal sealed record DownloadForm(string Tag);

    internal sealed record UpdatePlanForm(int Minutes, string? Reason, bool RestoreDatabase);

    private async Task<Reply> ChangePasswordAsync(Call call)
    {
      // A missing body or field becomes an empty string, so a null form fails the current-password
      // check with 400.
      PasswordChange? form = await BodyAsync<PasswordChange>(call);
      string current = form?.Current ?? "";
      string next = form?.Next ?? "";
      if (current.Length == 0)
        return Reply.Error(StatusCodes.Status400BadRequest, "Enter your current password.");

      string? problem = PasswordProblem(next);
      if (problem != null)
        return Reply.Error(StatusCodes.Status400BadRequest, problem);

      // Keyed on call.From and reached only after both input checks, so malformed requests return
      // before any attempt is taken.
      if (!_backend.TryAcquireCredentialCheck(call.From))
        return Reply.Error(StatusCodes.Status429TooManyRequests, TooManyAttempts);

      string account = call.Signed;
      // The account comes from the signed identity, not the body.
      if (!await _backend.ChangePasswordAsync(account, current, next))
        return Reply.Error(StatusCodes.Status400BadRequest, "Your current password is not right.");

      _sessions.EndAll(account, call.SessionId);
      LogPasswordChanged(_log, account);
      return Reply.Ok(new Result<bool>(true));
    }
  }
}
