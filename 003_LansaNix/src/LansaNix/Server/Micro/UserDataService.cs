using Google.Protobuf;
using Microsoft.Extensions.Options;

namespace LansaNix.Server.Micro;

/// <summary>Serves RunServer's role snapshots from current server-owned state.</summary>
public sealed class UserDataService(SocialOwnerCache cache, LansaNix.Server.Game.Ownership.OwnerRegistry owners, LansaNix.Server.Game.GameLoop loop, LansaNix.Server.Game.SessionRegistry sessions,
    LansaNix.Server.Game.GuildService guilds, LansaNix.Server.Game.TeamService teams, LansaNix.Server.Game.PersonalService personalCards, LansaNix.Server.Accounts.GuildStore guildStore,
    LansaNix.Server.Data.GameData data, TimeProvider clock,
    IOptions<ServerOptions> options, ILogger<UserDataService> log) : IMicroService
{
    /// <summary>
    /// The counter starts at the current Unix time in milliseconds, so versions handed out after a
    /// restart stay above those issued before it, provided the clock has not gone backwards.
    /// </summary>
    private long _version = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    internal const int MaxRolesPerBatch = 50;

    public string Name => "UserDataService";

    /// <summary>
    /// The whole batch runs inside the game loop, so sessions, teams and guild memory are read from
    /// one loop turn. Any other method name answers null.
    /// </summary>
    public async ValueTask<object?> InvokeAsync(MicroSession session, string method, object? args) => method switch
    {
        "getAttributeBatchByVersion" => await loop.InvokeAsync(() => GetAttributesAsync(args)),
        _ => null,
    };

    private async Task<object> GetAttributesAsync(object? args)
    {
        var results = new List<object>();
        if (args is IDictionary<object, object?> request && request.TryGetValue("UidFieldVersions", out var versions)
            && versions is IDictionary<object, object?> uids)
        {
            // Only the first 50 requested keys are served; later keys are dropped without an
            // entry, not rejected.
            var asks = uids.Keys.Take(MaxRolesPerBatch).ToArray();
            // Keys that do not parse, or parse to zero or below, never reach the cache; duplicate
            // uids are loaded once.
            var ids = asks.Select(key => long.TryParse(key.ToString(), out var id) ? id : 0L).Where(id => id > 0).Distinct().ToArray();
            // Common case: nothing it can see has changed, so neither the role database nor
            // mutable guild memory is loaded. A role refresh later observes a newer guild
            // version and protobuf serialisation re-clones only that guild.
            var stamps = await cache.GuildStampsAsync(ids);
            var profiles = await cache.TryProfilesAsync(ids, stamps);
            while (profiles is null)
            {
                // Visibility can be removed between sampling and loading. Loading only the
                // stamped profiles yields a consistent snapshot; if a kick raced the load,
                // bounded optimistic refresh retries under the identities being cleaned.
                stamps = await cache.GuildStampsAsync(ids);
                // Reservations cover every role as a whole plus the state of each non-zero guild
                // seen in the fresh stamps, deduplicated so the same key is never entered twice.
                using (await owners.EnterAsync("micro/user-data", ids.Select(id => LansaNix.Server.Game.Ownership.ReservationKey.Role(id, "WholeRole"))
                    .Concat(stamps.Values.Where(s => s.Id != 0).Select(s => LansaNix.Server.Game.Ownership.ReservationKey.Entity("guild", s.Id.ToString(), "state"))).Distinct().ToArray()))
                {
                    // Stamps are sampled again under the reservations; if any role's stamp moved
                    // since the pre-lock sample, the loop starts over instead of loading against
                    // stale stamps.
                    var stable = await cache.GuildStampsAsync(ids);
                    if (ids.Any(id => stamps[id] != stable[id])) continue;
                    profiles = await cache.LoadProfilesAsync(ids, stable);
                }
            }
            // Results follow the request order. A uid that parses but has no profile yields a
            // guild entry only if it names an active guild, and is otherwise left out.
            foreach (var requested in asks)
            {
                if (!long.TryParse(requested.ToString(), out var uid)) continue;
                // A requested value that is not a field map is treated as asking for no optional
                // fields; the base fields are still sent.
                var asked = uids[requested] is IDictionary<object, object?> fields
                    ? fields.Keys.Select(field => field?.ToString() ?? "").ToHashSet() : new HashSet<string>();
                if (profiles.TryGetValue(uid, out var profile) && profile is not null) results.Add(Entry(profile, asked));
                else if (GuildEntry(uid) is { } guildEntry) results.Add(guildEntry);
            }
        }
        log.LogDebug("getAttributeBatchByVersion -> {Count} role(s)", results.Count);
        // Ret is always true, even when nothing matched or the request was malformed.
        return new Dictionary<string, object?> { ["Ret"] = MicroServiceRouter.Ret(true), ["Results"] = results.ToArray() };
    }

    /// <summary>
    /// Writes each value as a varint field numbered from 1 in argument order; for example, (5, 7)
    /// becomes field 1 = 5 and field 2 = 7.
    /// </summary>
    private static byte[] Explicit(params long[] values)
    {
        using var buffer = new MemoryStream();
        var output = new Google.Protobuf.CodedOutputStream(buffer);
        // IntMapTypeConvertor's integer path is ReadInt64(), whose wire type is varint.
        for (var i = 0; i < values.Length; i++) { output.WriteTag(i + 1, Google.Protobuf.WireFormat.WireType.Varint); output.WriteInt64(values[i]); }
        output.Flush();
        return buffer.ToArray();
    }

    // RunServer's ordinary guild query has no character to read. It needs only its
    // identity version plus a whole protobuf snapshot.
    private Dictionary<string, object?>? GuildEntry(long uid)
    {
        // Only a stored guild with Status 2 answers; anything else, including a uid of zero or
        // below, gives no entry.
        if (uid <= 0 || guildStore.Get(uid) is not { Status: 2 } guild) return null;
        // Every answer takes a fresh version, so a client never treats a rebuilt snapshot as
        // already seen.
        var v = Interlocked.Increment(ref _version);
        return new Dictionary<string, object?>
        {
            ["Uid"] = uid,
            ["FieldsVersion"] = new Dictionary<string, object?> { ["GuildSnap"] = v },
            ["Data"] = new Dictionary<string, object?> { ["GuildSnap"] = guilds.Snapshot(guild).ToByteArray() },
        };
    }

    private Dictionary<string, object?> Entry(LansaNix.Server.Accounts.Persistence.ProfileSnapshot profile, IReadOnlySet<string> asked)
    {
        var role = profile.Role;
        var session = sessions.All().FirstOrDefault(s => s.Role?.Id == role.Id);
        var progress = session?.Progress;
        var guild = profile.Guild; var member = guild?.Members.GetValueOrDefault(role.Id);
        var personal = profile.PersonalGuild is { } guildInfo ? Romsg.DBRoleGuildInfo.Parser.ParseFrom(guildInfo) : null;
        // An online role reports -1. Offline, the member's own offline time wins when it is
        // positive, else the last login time; the seconds value is scaled to milliseconds.
        var offline = progress is null ? (member?.OfflineTime is > 0 ? member.OfflineTime : role.LastLoginTime) * 1000 : -1;
        var info = new Romsg.RoleAdditionBaseInfo
        {
            Career = progress?.Career ?? role.Career, Gender = role.Sex,
            // The induced client asserts that a role attribute's level is at least 1.
            JobLevel = progress?.JobLevel ?? 1, BornArea = role.Area, GuildID = guild?.Id ?? 0,
            GuildOfficial = member?.Official ?? 0,
            // RunServer only asserts non-nil and reads this as Lua boolean metadata. Do not
            // turn an invite-privacy fault into an invalid role attribute block.
            CantBeInvited = personal?.CantBeInvited ?? false,
            Offlinetime = offline,
        };
        // A legacy RoleAdditionBaseInfo map has key 37 = int32 appearance id and value 38 =
        // int32 real item id. Emit only confirmed body/hat/hair/back. The wardrobe still remains
        // a separate protobuf block for the data types the client does request.
        info.Appearances.Add(session?.Wardrobe?.CurUseAppearances.ToDictionary(p => p.Key, p => p.Value)
            ?? LansaNix.Server.Game.RoleProto.Appearances(role, profile.Wardrobe));
        // The score is clamped so a sum above int.MaxValue does not wrap negative.
        info.FashionScore = (int)Math.Min(int.MaxValue, LansaNix.Server.Game.WardrobeService.FashionScore(data, session?.Wardrobe
            ?? (profile.Wardrobe is { Length: > 0 } w ? Romsg.DBWardRobeInfo.Parser.ParseFrom(w) : null)));
        var card = personalCards.PublicCard(session?.Personal
            ?? (profile.Personal is { Length: > 0 } personal_bytes ? Romsg.DBPersonalInfo.Parser.ParseFrom(personal_bytes) : null));
        info.AvatarId = card.AvatarId; info.AvatarFrameId = card.AvatarFrameId; info.PersonalTitleId = card.PersonalTitleId;
        info.SocialOutfitData = LansaNix.Server.Game.SocialOutfitService.Worn(data, role.Sex, progress?.Career ?? role.Career,
            session?.SocialOutfit ?? (profile.SocialOutfit is { Length: > 0 } worn ? Romsg.DBSocialOutfit.Parser.ParseFrom(worn) : null),
            clock.GetUtcNow().ToUnixTimeSeconds());
        var fields = new Dictionary<string, object?>
        {
            ["Base"] = info.ToByteArray(), ["Name"] = role.Name, ["Level"] = progress?.Level ?? role.Level,
            ["Online"] = progress is not null, ["OfflineTime"] = offline, ["ClusterId"] = options.Value.ClusterId,
            ["GuildSnap"] = (guild is null ? new Romsg.GuildSnapInfo() : guilds.Snapshot(guild)).ToByteArray(),
        };
        if (asked.Contains("Team")) fields["Team"] = teams.CacheTeam(role.Id).ToByteArray();
        if (asked.Contains("Personal")) fields["Personal"] = card.ToByteArray();
        if (asked.Contains("PopularityStar"))
        {
            var p = LansaNix.Server.Game.PersonalService.Popularity(profile.Popularity, LansaNix.Server.Game.PersonalService.WeekStartMs(clock));
            // Fields 1 to 4 carry the popularity values and field 5 is always written as zero.
            fields["PopularityStar"] = Explicit(p.Affection, p.Popularity, p.PopularityWeekly, p.UpdateTime, 0);
        }
        var upvotes = LansaNix.Server.Game.PersonalService.Upvotes(profile.PersonalUpvotes);
        if (asked.Contains("PersonalUpvoteCount")) fields["PersonalUpvoteCount"] = Explicit(upvotes?.Infos.Count ?? 0);
        if (asked.Contains("PersonalUpvoteList") && upvotes is not null) fields["PersonalUpvoteList"] = upvotes.ToByteArray();
        // All fields in one entry share a single version value.
        var v = Interlocked.Increment(ref _version);
        return new Dictionary<string, object?>
        {
            ["Uid"] = role.Id, ["FieldsVersion"] = fields.Keys.ToDictionary(k => k, _ => (object)v), ["Data"] = fields,
        };
    }
}
