/*
 * Answers only getUidByName: it trims the Name argument, finds the role by that name, and replies
 * with the role's Id as a string or a TID_NO_DOCUMENT failure.
 */
using LansaNix.Server.Accounts;

namespace LansaNix.Server.Micro;

/// <summary>
/// "NameService" — resolves a role name (or a numeric uid) to its uid.
/// </summary>
public sealed class NameService(RoleStore roles) : IMicroService
{
    public string Name => "NameService";

    public async ValueTask<object?> InvokeAsync(MicroSession session, string method, object? args)
    {
        if (method != "getUidByName")
        {
            return null;
        }
        var name = (MicroServiceRouter.MapString(args, "Name") ?? "").Trim();
        // A name match wins; an all-digit string is tried as a numeric uid only when no role has
        // that name.
        var role = await roles.FindByNameAsync(name)
                   ?? (long.TryParse(name, out var uid) ? await roles.GetAsync(uid) : null);
        return role is null
            ? MicroServiceRouter.Fail("TID_NO_DOCUMENT")
            : new Dictionary<string, object?> { ["Ret"] = MicroServiceRouter.Ret(), ["Uid"] = role.Id.ToString() };
    }
}
