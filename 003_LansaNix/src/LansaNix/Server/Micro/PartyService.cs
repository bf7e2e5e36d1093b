/*
 * Serves party micro-RPC calls by dispatching them, inside the game loop, to team-directory,
 * tavern-directory or chat-group lookups. Summary and count calls pass positional argument arrays,
 * and a group type of 4 selects the tavern; getPartysByIDs takes a map with a PartyIDs list. The
 * helpers Arg, Number and Field read loosely typed arguments, turning absent or unparsable values
 * into null or 0. Replies are dictionaries carrying Ret, or a TID_NO_DOCUMENT failure.
 */
using Google.Protobuf;
using LansaNix.Server.Accounts;
using LansaNix.Server.Game;
using Romsg;

namespace LansaNix.Server.Micro;

/// <summary>
/// "PartyService" — the shared-queue directory (party/target/maplist) and the tunnel's parties
/// (getPartysByIDs).
/// </summary>
public sealed class PartyService(
    TeamService teams, TavernService tavern, FriendStore friends,
    SessionRegistry sessions, RoleStore roles, GameLoop loop) : IMicroService
{
    private const int MaxGroupsPerCall = 20;
    private const int ActivityGroupType = 4;

    public string Name => "PartyService";

    /// <summary>
    /// The whole switch, including the awaited group lookup, runs as the delegate given to
    /// loop.InvokeAsync. An unknown method name returns null through it.
    /// </summary>
    public async ValueTask<object?> InvokeAsync(MicroSession session, string method, object? args) =>
        await loop.InvokeAsync<object?>(async () => method switch
        {
            "getPartysSummary" => Summary(args),
            "getSubPartysCountByType" => new Dictionary<string, object?>
            {
                ["Ret"] = MicroServiceRouter.Ret(),
                ["GroupCount"] = Arg(args, 2) == ActivityGroupType.ToString(System.Globalization.CultureInfo.InvariantCulture)
                    ? tavern.Counts()
                    : teams.TargetCounts(Arg(args, 1) ?? ""),
            },
            "getParty" => GetParty(args),
            "getPartysByIDs" => await GetGroupsAsync(session, args),
            _               => null,
        });

    private object? Summary(object? args)
    {
        var list = args as object[] ?? [];
        // When slot 0 is 4, the request goes to the tavern, which reads ranges differently. A
        // missing or non-numeric slot 0 parses as 0 and stays on the team path.
        if (list.Length > 0 && Number(list[0]) == ActivityGroupType)
        {
            return TavernSummary(list);
        }
        long target = 0, playBook = 0;
        var map = 0;
        var area = "";
        if (list.Length > 1 && list[1] is object[] field)
        {
            foreach (var f in field.OfType<IDictionary<object, object?>>())
            {
                // If several "area" fields are sent, the last one wins. Area stays empty when none
                // is sent.
                if (Convert.ToString(Field(f, "Key")) == "area")
                {
                    area = Convert.ToString(Field(f, "Value")) ?? "";
                }
            }
        }
        if (list.Length > 2 && list[2] is object[] range)
        {
            foreach (var r in range.OfType<IDictionary<object, object?>>())
            {
                // Only MinValue is read here. Keys other than target, playBook and map are
                // ignored, and any unsent value stays 0.
                var value = Number(Field(r, "MinValue"));
                switch (Convert.ToString(Field(r, "Key")))
                {
                case "target":   target = value; break;
                case "playBook": playBook = value; break;
                case "map":      map = (int)value; break;
                }
            }
        }
        // Slots 4 and 5 give the paging start and count. They default to 0 and 100 when the array
        // is shorter.
        var from = list.Length > 4 ? (int)Number(list[4]) : 0;
        var max = list.Length > 5 ? (int)Number(list[5]) : 100;
        return new Dictionary<string, object?>
        {
            ["Ret"] = MicroServiceRouter.Ret(), ["SummaryList"] = teams.Directory(target, area, playBook, map, from, max),
        };
    }

    /// <summary>
    /// The tavern's read of the same RPC: every range condition (key, min, max) is handed to the
    /// tavern directory, rather than the team query's target / playBook / map.
    /// </summary>
    private object? TavernSummary(object[] list)
    {
        var conditions = new List<(string Key, long Min, long Max)>();
        if (list.Length > 2 && list[2] is object[] range)
        {
            foreach (var r in range.OfType<IDictionary<object, object?>>())
            {
                // Every range entry is kept whatever its key. A missing MinValue or MaxValue
                // becomes 0.
                conditions.Add((Convert.ToString(Field(r, "Key"), System.Globalization.CultureInfo.InvariantCulture) ?? "",
                               Number(Field(r, "MinValue")), Number(Field(r, "MaxValue"))));
            }
        }
        var from = list.Length > 4 ? (int)Number(list[4]) : 0;
        var max = list.Length > 5 ? (int)Number(list[5]) : 100;
        return new Dictionary<string, object?>
        {
            ["Ret"] = MicroServiceRouter.Ret(), ["SummaryList"] = tavern.Directory(conditions, from, max),
        };
    }

    private object? GetParty(object? args)
    {
        var id = Arg(args, 1);
        return long.TryParse(id, out var target) && teams.DirectoryParty(target) is { } party
            ? new Dictionary<string, object?> { ["Ret"] = MicroServiceRouter.Ret(), ["Party"] = party }
            : MicroServiceRouter.Fail("TID_NO_DOCUMENT");
    }

    /// <summary>
    /// Tunnel parties: one entry per requested chat group that holds at least one of this
    /// account's roles — the group's name and create time, and its members. Capped at 20 IDs per
    /// call.
    /// </summary>
    private async Task<object?> GetGroupsAsync(MicroSession session, object? args)
    {
        var account = session.Account;
        if (string.IsNullOrEmpty(account))
        {
            return MicroServiceRouter.Fail("TID_NO_DOCUMENT");
        }
        // The account's views only exist while its sessions are in a tunnel — the same basis the
        // tunnel itself is built on. If none are connected, fall back to the account's roles.
        var allowed = sessions.All()
            .Where(s => s.Role is not null && string.Equals(s.Account, account, StringComparison.Ordinal))
            .Select(s => s.Role!.Id).ToHashSet();
        // No live session of this account holds a role, so the account's stored roles are used
        // instead. If there are none, the set is empty and every group is filtered out.
        if (allowed.Count == 0)
        {
            var ids = new HashSet<long>();
            foreach (var role in await roles.ForAccountAsync(account))
            {
                ids.Add(role.Id);
            }
            allowed = ids;
        }
        // The cap of 20 is applied before null IDs are dropped, so nulls count toward it. A
        // missing or non-array PartyIDs gives an empty PartyList.
        var requested = args is IDictionary<object, object?> map
                        && map.TryGetValue("PartyIDs", out var request)
                        && request is object[] idArray
            ? idArray.Take(MaxGroupsPerCall).Select(Convert.ToString).Where(id => id is not null).Cast<string>()
            : [];
        var parties = new List<object>();
        foreach (var id in requested)
        {
            var group = await friends.GroupAsync(id);
            // Unknown IDs, and groups holding none of the allowed roles, are skipped silently.
            if (group is null || !group.Members.Any(m => allowed.Contains(m.Role)))
            {
                continue;
            }
            parties.Add(new Dictionary<string, object?>
            {
                ["ID"] = group.Id,
                ["PartyData"] = new ChatGroupData { GroupName = group.Name, CreateTimeSec = group.Created }.ToByteArray(),
                ["MemberList"] = group.Members.Select(m => (object)new Dictionary<string, object?>
                {
                    // The member equal to group.Owner is tagged Master, and every other member is
                    // tagged Member.
                    ["UID"] = m.Role.ToString(),
                    ["GameMemberData"] = new ChatGroupMemberData
                    {
                        Title = m.Role == group.Owner ? ChatGroupTitle.Master : ChatGroupTitle.Member,
                        DoNotDisturb = m.Dnd,
                    }.ToByteArray(),
                }).ToArray(),
            });
        }
        return new Dictionary<string, object?> { ["Ret"] = MicroServiceRouter.Ret(), ["PartyList"] = parties.ToArray() };
    }

    /// <summary>
    /// Dictionary arguments are looked up with the integer index as the key. Array arguments are
    /// read 1-based, and an index past the end gives null.
    /// </summary>
    private static string? Arg(object? args, int index)
    {
        if (args is IDictionary<object, object?> d && d.TryGetValue(index, out var value))
        {
            return Convert.ToString(value);
        }
        return args is object[] list && list.Length >= index ? Convert.ToString(list[index - 1]) : null;
    }

    private static long Number(object? value) =>
        long.TryParse(Convert.ToString(value), out var n) ? n : 0;

    private static object? Field(IDictionary<object, object?> map, string key) =>
        map.TryGetValue(key, out var value) ? value : null;
}
