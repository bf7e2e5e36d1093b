using System.Security.Cryptography;
using Romsg;
using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Diagnostics;
using LansaNix.Server.Game;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Micro;

namespace LansaNix.Server.Http;

public static class AccountEndpoints
{
    /// "Delete another character":
    /// POST /lansanix/account/delete-role with account,
    /// password, and one of that account's roles (id or name).
    /// The account's credential is what authorizes deleting its
    /// roles: knowing a character's name is not enough.
    ///
    /// This exists because the server is meant to run on a LAN (or
    /// the open internet), so it can no longer assume anything
    /// about the machine asking it to delete a character. No
    /// `--local` flag, no localhost check.
    public static void Map(WebApplication app)
    {
        // Order: rate limit, form parse, size check, credential, role lookup, then the mutation
        // inside the game loop.
        app.MapPost("/lansanix/account/delete-role", async (
            HttpRequest request,
            CredentialLimiter limiter,
            AccountStore accounts, RoleStore roles,
            SessionRegistry sessions, GameLoop loop, OwnerRegistry owners,
            ILogger<RoleStore> log) =>
        {
            // Same per-minute ceiling the client's own login gets, so a
            // caller trying to guess cannot spend a later bucket here.
            if (!limiter.TryAcquire(request.HttpContext)) return Results.StatusCode(429);
            if (!request.HasFormContentType) return Results.StatusCode(400);
            IFormCollection form;
            try { form = await request.ReadFormAsync(SdkEndpoints.LoginForm); }
            // A form over the allowed limits throws InvalidDataException;
            // answer 400 for the bad request rather than 500.
            catch (InvalidDataException) { return Results.StatusCode(400); }
            // Identity and role are trimmed; the password is taken verbatim, since spaces may
            // belong to it.
            var identity = form["identity"].ToString().Trim();
            var password = form["credential"].ToString();
            var which = form["role"].ToString().Trim();

            // Long enough for any real password, short enough that a POST
            // saying credential=<millions> in a megabyte body is refused before
            // PBKDF2 — the one attempt-capped price we can hand out.
            if (password.Length > 1024) return Results.Json(new { Code = 401, Msg = "bad account or password" });
            // Behind the same account lockout as login — a second
            // JSON endpoint that checked the password by comparison
            // would let anyone spend guesses the first one refuses.
            var account = await accounts.VerifiedAccountAsync(identity, password);
            if (account is null)
                return Results.Json(new { Code = 401, Msg = "bad account or password" });

            // Matches by numeric id text or case-insensitive name; if a name equals another role's
            // id, the first listed role wins.
            var role = roles.ForAccount(account).FirstOrDefault(r =>
                r.Id.ToString() == which ||
                string.Equals(r.Name, which, StringComparison.OrdinalIgnoreCase));
            if (role is null)
                return Results.Json(new { Code = 404, Msg = "no such character on this account" });

            // Re-read inside the mutation turn and apply lifecycle closure.
            // The cached role can lawfully change while this web request is
            // parsing its form.
            return await loop.InvokeAsync(async () =>
            {
                // Holding the lifecycle reservation keeps a login or other lifecycle change from
                // racing the delete.
                using var owner = await owners.EnterAsync("HTTP delete", ReservationKey.Lifecycle(role.Id));
                var current = roles.Get(role.Id);
                // The role may have been deleted or moved between lookup and this turn; re-check
                // both.
                if (current is null || current.Account != account)
                    return Results.Json(new { Code = 404, Msg = "no such character on this account" });

                if (RoleAttachment.IsAttached(owners, sessions, role.Id))
                    return Results.Json(new { Code = 409, Msg = "the character is in the game; log out first" });

                var done = roles.Delete(account, role.Id);
                // Ownership is updated only when the store actually deleted the role.
                if (done) owners.RoleDeleted(role.Id, roles.ReadRevisionVector(role.Id).Epoch);
                // The log carries the clipped account tag rather than the account itself.
                var tag = MicroServiceRouter.Clip(account);
                log.LogInformation(
                    "Account {Account} deletes role {Name} ({Id}): {Result}",
                    tag, current.Name, role.Id, done);
                return Results.Json(new { Code = done ? 0 : 500, Msg = done ? current.Name + " deleted" : "not deleted" });
            });
        });
    }
}
