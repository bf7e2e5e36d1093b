/*
 * Builds panel views of mounts, character titles, achievements, rank positions and guilds from
 * game config tables and stored account data. Mounts come from joining the mount table with
 * wardrobe appearance rows and with the item use-effects that grant each mount, and the finished
 * list goes through CachedAsync under the "mounts" key. Character blobs are protobuf messages
 * parsed into title, achievement and visibility details, and empty blobs give null or a default.
 * Guild summaries combine stored guild state with the territory map and a JSON league snapshot.
 */
using System.Collections.Concurrent;
using System.Globalization;
using System.Text.Json;
using Google.Protobuf;
using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game;
using LansaNix.Server.Micro;
using Romsg;

namespace LansaNix.Server.Http;

public sealed partial class PanelBackend : IPanelBackend
{
    /// <summary>
    /// The factory runs through CachedAsync; since every input is a synchronous config read, the
    /// list is returned as an already completed task.
    /// </summary>
    public Task<IReadOnlyList<PanelMount>> MountsAsync() =>
        this.CachedAsync("mounts", () =>
        {
                        var sources = this.MountItems();
                        // Only appearance rows of the mount type are kept, keyed by SystemId; when
                        // several rows share an id the first wins, so ToDictionary cannot throw on
                        // duplicates.
                        var looks = Data.Config.WardRobeConfig.All(this._gameData).Where(w => w.Type == MountAppearanceType).GroupBy(w => w.SystemId).ToDictionary(g => g.Key, g => g.First());
                        IReadOnlyList<PanelMount> result = [.. Data.Config.MountsConfig.All(this._gameData).Select(m =>
                        {
                            // Mounts that no item grants get an empty source list rather than
                            // null.
                            var grantedBy = sources.GetValueOrDefault(m.Id) ?? new List<PanelMountSource>();
                            var hasLook = looks.TryGetValue(m.Id, out var look);
                            // The wardrobe icon is preferred; when there is no wardrobe row or
                            // Image gives an empty string, the first non-empty icon of a granting
                            // item is used, else "".
                            var icon = hasLook ? this.Image("mounts", look.IconB) : "";
                            if (icon.Length == 0)
                            {
                                icon = grantedBy.Select(i => i.Icon).FirstOrDefault(i => i.Length > 0) ?? "";
                            }
                            // Sums the second value of every attribute pair tagged
                            // SpeedPercentAttribute and divides by 100, so pairs [speed,1500] and
                            // [speed,500] give 20.0; entries with fewer than two values are
                            // ignored here and below.
                            var speed = m.Attr.Where(a => a.Length >= 2 && a[0] == SpeedPercentAttribute).Sum(a => a[1]) / 100d;
                            // An empty display name falls back to "Mount <id>". The fashion score
                            // is 0 without a wardrobe row. Results sort by quality descending,
                            // then speed descending, then name ignoring case.
                            return new PanelMount(m.Id, this.Name(m.Name) is { Length: > 0 } n ? n : "Mount " + m.Id.ToString(), (int)m.Quality, QualityLabel(m.Quality), icon, speed, [.. m.Attr.Where(a => a.Length >= 2 && a[0] != SpeedPercentAttribute).Select(a => AttributeLine(a[0], a[1]))], grantedBy, hasLook ? look.FashionScore : 0L);
                        }).Where(m => m.Name.Length > 0).OrderByDescending(m => m.Quality).ThenByDescending(m => m.SpeedPercent).ThenBy(m => m.Name, StringComparer.OrdinalIgnoreCase)];
                        return Task.FromResult(result);
        });

    /// <summary>
    /// Maps mount id to the items that grant it. Inside an item's UseEffect array, each inner array
    /// with at least three values whose first value parses to MountUseEffect names the mount at
    /// index 2 and a duration at index 1.
    /// </summary>
    private Dictionary<long, List<PanelMountSource>> MountItems()
    {
        var result = new Dictionary<long, List<PanelMountSource>>();
        foreach (var item in Data.Config.ItemConfig.All(this._gameData))
        {
            if (item.UseEffect is { ValueKind: JsonValueKind.Array } effects)
            {
                foreach (var effect in effects.EnumerateArray().Where(e => e.ValueKind == JsonValueKind.Array && e.GetArrayLength() >= 3))
                {
                    if (long.TryParse(Param(effect[0]), CultureInfo.InvariantCulture, out var kind) && kind == MountUseEffect && long.TryParse(Param(effect[2]), CultureInfo.InvariantCulture, out var mount))
                    {
                        // A duration that does not parse stays 0, because TryParse sets its out
                        // value to zero on failure.
                        _ = long.TryParse(Param(effect[1]), CultureInfo.InvariantCulture, out var duration);
                        if (!result.TryGetValue(mount, out var sources))
                        {
                            // Several items, or several effects of one item, can grant the same
                            // mount, so sources accumulate in one list per mount.
                            result[mount] = sources = new List<PanelMountSource>();
                        }
                        // Amount with quantity 1 supplies the item's display name, quality and
                        // icon.
                        var shown = this.Amount(item.Id, 1L);
                        sources.Add(new PanelMountSource(item.Id, shown.Item, shown.Quality, shown.Icon, duration));
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// A missing or empty settings blob means visible. A blob that fails to parse counts as hidden.
    /// Otherwise the character is hidden only when ShowDetailInfo is set to NoShow.
    /// </summary>
    private static bool Hidden(byte[]? settings)
    {
        if (settings == null || settings.Length <= 0)
        {
            return false;
        }
        try
        {
            var info = DBSettingInfo.Parser.ParseFrom(settings);
            var show = info.ShowDetailInfo;
            return show is { ShowDetailInfo: ShowDetailInfoType.NoShow };
        }
        catch (InvalidProtocolBufferException)
        {
            return true;
        }
    }

    /// <summary>
    /// Returns null for an empty blob, a non-positive title id, or an id that has no title config
    /// row.
    /// </summary>
    private PanelTitle? Title(byte[]? blob)
    {
        if (blob == null || blob.Length <= 0)
        {
            return null;
        }
        var id = DBTitleInfo.Parser.ParseFrom(blob).TitleId;
        if (id <= 0)
        {
            return null;
        }
        var titleConfig = Data.Config.TitleConfig.Get(this._gameData, id);
        if (!titleConfig.HasValue)
        {
            return null;
        }
        var title = titleConfig.GetValueOrDefault();
        return new PanelTitle(id, this._gameData.TextOf(title.TitleName), this.Image("titles", title.SmallIcon), (int)title.TitleLev);
    }

    private PanelAchievements? Achievements(byte[]? blob)
    {
        if (blob == null || blob.Length <= 0)
        {
            return null;
        }
        var info = DBRoleAchievementInfo.Parser.ParseFrom(blob);
        // Key 0 of AchievementLevelInfo holds the overall level and points, and positive keys are
        // per-category entries; without key 0 the level and points are both 0.
        var global = info.AchievementLevelInfo.GetValueOrDefault(0L);
        // When no level row matches, this is a default struct, which the constructor call detects
        // through an Undefined Row and then leaves the level name and icon empty.
        var level = Data.Config.AchievementLevel.All(this._gameData).FirstOrDefault(l => l.Level == (global?.Level ?? 0));
        var types = info.AchievementLevelInfo.Where(t => t.Key > 0L).OrderBy(t => t.Key).Select(t => this.AchievementTypeOf(t.Key, t.Value)).ToList();
        // Only achievements with a non-zero status count as done. The RecentAchievements newest by
        // Stamptime are listed, and unknown ids get a placeholder name, an empty description and 0
        // points.
        var done = info.Infos.Values.Where(a => a.Status != 0).ToList();
        var recent = done.OrderByDescending(a => a.Stamptime).Take(RecentAchievements).Select(achievement =>
        {
            var config = Data.Config.AchievementConfig.Get(this._gameData, achievement.AchieveId);
            if (!config.HasValue)
            {
                return new PanelAchievement(achievement.AchieveId, "Achievement " + achievement.AchieveId.ToString(CultureInfo.InvariantCulture), "", 0L, Stamp(achievement.Stamptime));
            }
            var a = config.GetValueOrDefault();
            return new PanelAchievement(achievement.AchieveId, this._gameData.TextOf(a.Name), this._gameData.TextOf(a.Desc), a.Point, Stamp(achievement.Stamptime));
        }).ToList();
        // The total is the count of every row in the achievement config, not just the rows this
        // character has touched.
        return new PanelAchievements(global?.Level ?? 0, level.Row.ValueKind == JsonValueKind.Undefined ? "" : this._gameData.TextOf(level.Name), level.Row.ValueKind == JsonValueKind.Undefined ? "" : this.Image("achievements", level.Icon), global?.Point ?? 0L, done.Count, Data.Config.AchievementConfig.All(this._gameData).Count(), types, recent);
    }

    /// <summary>
    /// Timestamps are Unix milliseconds; zero or negative becomes null.
    /// </summary>
    private static DateTimeOffset? Stamp(long ms) => ms <= 0 ? null : DateTimeOffset.FromUnixTimeMilliseconds(ms);

    private PanelAchievementType AchievementTypeOf(long type, Romsg.AchievementLevelInfo level)
    {
        // Rows of this category, sorted by level: the first gives the name and icon, and the last
        // at or below the character's level gives the reached level name. With rows at levels 1, 2
        // and 3 and character level 2, row 2 is used; at level 0 the level name is empty.
        var rows = Data.Config.AchievementType.All(this._gameData).Where(r => r.TypeId == type).OrderBy(r => r.Level).ToList();
        var first = rows.FirstOrDefault();
        var reached = rows.LastOrDefault(r => r.Level <= level.Level);
        var known = first.Row.ValueKind != JsonValueKind.Undefined;
        var name = known ? this._gameData.TextOf(first.Name) : "";
        if (name.Length == 0)
        {
            name = "Category " + type.ToString(CultureInfo.InvariantCulture);
        }
        return new PanelAchievementType(type, name, reached.Row.ValueKind != JsonValueKind.Undefined ? LevelName(name, this._gameData.TextOf(reached.LevelName)) : "", level.Level, level.Point, known ? this.Image("achievements", first.Icon) : "");
    }

    /// <summary>
    /// When text is the category name followed only by digits, it becomes "Level N": category
    /// "Combat" and text "Combat 3" give "Level 3", while "Combat Master" or plain "Combat" come
    /// back unchanged.
    /// </summary>
    internal static string LevelName(string category, string text)
    {
        if (text.Length <= category.Length || !text.StartsWith(category, StringComparison.Ordinal) || !text[category.Length..].Trim().All(char.IsAsciiDigit))
        {
            return text;
        }
        return "Level " + text[category.Length..].Trim();
    }

    private async Task<List<PanelRankPosition>> RoleRanksAsync(Accounts.Role role)
    {
        var positions = new List<PanelRankPosition>();
        var hidden = await this.HiddenCharactersAsync();
        // Hidden characters get no rank positions at all.
        if (hidden.Contains(role.Id))
        {
            return positions;
        }
        foreach (var (info, board) in BoardList.Where(b => !b.Item1.Guild))
        {
            var rows = (await this.CharacterRowsAsync(board, 0L, hidden)).Take(BoardSize).ToList();
            // Rows are matched by character name, not id, within the top BoardSize rows, and the
            // position is 1-based.
            var index = rows.FindIndex(row => row.Name == role.Name);
            if (index >= 0)
            {
                positions.Add(new PanelRankPosition(info.Id, info.Title, index + 1, rows[index].Score, info.Score));
            }
        }
        return positions;
    }

    public async Task<IReadOnlyList<PanelGuildSummary>> GuildsAsync()
    {
        var guilds = await this._accounts.ReadAsync<List<GuildStore.State>>(new GuildReadPlan(GuildReadKind.List, 0L, ""));
        var map = await this.TerritoryAsync();
        var league = await this.LeagueAsync();
        // Guilds are ordered by prestige descending, then by name ignoring case.
        return [.. guilds.Select(g => this.GuildSummary(g, map, league)).OrderByDescending(g => g.Prestige).ThenBy(g => g.Guild.Name, StringComparer.OrdinalIgnoreCase)];
    }

    private PanelGuildSummary GuildSummary(GuildStore.State g, PanelTerritoryMap map, GuildLeagueService.LeagueState? league)
    {
        var guild = this.GuildRef(g);
        // The leader is the first member whose Official equals GuildLeader, or "" when there is
        // none. Zones are counted by owner id, and the tier is empty without a league snapshot or
        // a standing.
        var leader = g.Members.Values.FirstOrDefault(m => m.Official == GuildLeader)?.Name ?? "";
        var zones = map.Zones.Count(z => z.Owner?.Id == g.Id);
        var standing = league != null ? league.Guilds.GetValueOrDefault(g.Id) : null;
        return new PanelGuildSummary(guild, leader, g.Members.Count, g.Reputation, zones, standing != null ? this.TierName(standing.Tier) : "");
    }

    private async Task<List<PanelRankPosition>> GuildRanksAsync(long id)
    {
        var positions = new List<PanelRankPosition>();
        foreach (var (info, board) in BoardList.Where(b => b.Item1.Guild))
        {
            // RankOfAsync is treated as 1-based; ranks of 0 or beyond BoardSize are skipped, and
            // the score comes from entry rank-1 of the top list, or 0 when that list is shorter.
            var rank = await this._ranks.RankOfAsync(board, id);
            if (rank > 0 && rank <= BoardSize)
            {
                var top = await this._ranks.TopAsync(board, rank);
                positions.Add(new PanelRankPosition(info.Id, info.Title, rank, top.Count >= rank ? top[rank - 1].Item2 : 0L, info.Score));
            }
        }
        return positions;
    }

    private async Task<GuildLeagueService.LeagueState?> LeagueAsync()
    {
        var blob = await this._accounts.ReadAsync<byte[]>(new TerritoryRealmReadPlan(RealmStateKind.GuildLeague));
        try
        {
            // A missing or empty blob, or JSON that fails to deserialize, yields null, so guild
            // summaries then show no tier.
            return blob != null && blob.Length > 0 ? JsonSerializer.Deserialize<GuildLeagueService.LeagueState>(blob) : null;
        }
        catch (JsonException)
        {
            return null;
        }
    }

    private string TierName(int tier)
    {
        var rank = Data.Config.GuildLeagueRankConfig.All(this._gameData).FirstOrDefault(r => r.Rank == tier);
        // Uses the league rank row for this tier only when it is a JSON object with non-empty
        // text; otherwise the label is "Tier N".
        if (rank.Row.ValueKind == JsonValueKind.Object && this._gameData.TextOf(rank.Name) is { Length: > 0 } name)
        {
            return name;
        }
        return "Tier " + tier.ToString(CultureInfo.InvariantCulture);
    }

    private PanelGuildRef GuildRef(GuildStore.State g) => new(g.Id, g.Name, g.Level, this.Emblem(g.Background, g.Icon));

    /// <summary>
    /// The guild's Background is resolved as the emblem frame and its Icon as the design, both
    /// through GuildIcon.
    /// </summary>
    private PanelEmblem Emblem(long frame, long design) => new(this.GuildIcon(frame), this.GuildIcon(design));

    private string GuildIcon(long id)
    {
        // Non-positive ids, and ids with no config row, give an empty icon path.
        if (id <= 0)
        {
            return "";
        }
        var guildIconConfig = Data.Config.GuildIconConfig.Get(this._gameData, id);
        if (!guildIconConfig.HasValue)
        {
            return "";
        }
        var icon = guildIconConfig.GetValueOrDefault();
        return this.Image("guilds", icon.BigIcon);
    }
}
