/*
 * Settles a Guild League cup and defines the stored league state and the in-memory match model.
 * SettleCupAsync works on a copy of the current state. For each group it ranks guilds by score,
 * records each guild's group, place and lift, and moves its tier. It also collects an honor letter
 * for the top guild's leader when the group's rank row lists guild icons. The copy is marked
 * settled and committed together with the queued mails while the recipients' mail locks are held,
 * and notices go out only after that commit. AwardSource turns per-role mail attachments into one
 * economy mutation with asset-wide deposits and per-role deltas.
 */
using System.Globalization;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Economy;
using LansaNix.Server.Data;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

public sealed partial class GuildLeagueService : IGameTicker
{
    private static readonly long[] MoraleSteps = [1000, 2000, 3000];
    private static readonly int[] MoraleBuffs = [4_801_101, 4_801_102, 4_801_103];
    private static readonly int[] CapturePoints = [42, 43, 44];
    private static readonly int[] CourtyardBosses = [4_800_020, 4_800_021, 4_800_022, 4_800_023, 4_800_024];
    private static readonly int[] Guards = [4_800_014, 4_800_015, 4_800_016, 4_800_017, 4_800_018];
    private static readonly int[] Commanders = [4_800_025, 4_800_026];
    private static readonly int[][] SubWaves = [[50], [22, 23, 51], [52]];

    /// <summary>
    /// Grants with a count of zero or less are dropped, and any remaining grant whose entry is not
    /// in the catalog aborts the whole build with InvalidOperationException. Returns null when
    /// nothing is left, so callers must check. Deposits total each asset across all roles, and
    /// deltas total each (role, asset) pair. For example, role 7 with two grants of entry A, counts
    /// 2 and 3, gives one delta of 5 and adds 5 to A's deposit. The sums are checked and throw
    /// OverflowException past long range.
    /// </summary>
    private EventEconomyMutation AwardSource(IReadOnlyDictionary<long, List<MailService.Attachment>> awards, string sourceKey)
    {
        var catalog = EventEconomy.Catalog(_data);
        var grants = awards.SelectMany(pair => pair.Value.Where(grant => grant.Count > 0)
                .Select(grant => catalog.TryAsset(grant.Entry, out var asset)
                    ? (pair.Key, grant, asset)
                    : throw new InvalidOperationException($"Uncatalogued Guild League award {grant.Entry}")))
            .ToArray();
        if (grants.Length == 0)
            return null!;
        var deposits = grants.GroupBy(x => x.asset).Select(g => new EconomyQuantity(g.Key, g.Aggregate(0L, (n, x) => checked(n + x.grant.Count)))).ToArray();
        var deltas = grants.GroupBy(x => (x.Key, x.asset)).Select(g => new EventEconomyOwnerDelta(new EconomyOwner(EconomyOwnerKind.Role, g.Key.Key.ToString(CultureInfo.InvariantCulture)), g.Key.asset, g.Aggregate(0L, (n, x) => checked(n + x.grant.Count)))).ToArray();
        // Each mutation gets a fresh GUID id, and its JSON payload lists every individual grant
        // with its bind flag rather than the grouped totals.
        return new EventEconomyMutation(catalog, Guid.NewGuid().ToString("N"), "realm", 0, "event/guild-league-award", sourceKey, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), [], deposits, deltas,
            JsonSerializer.SerializeToUtf8Bytes(new { source = sourceKey, claims = grants.Select(x => new { recipient = x.Key, entry = x.grant.Entry, quantity = x.grant.Count, bind = x.grant.Bind }) }),
            EconomyReason.ActivityReward, EconomyReason.ItemUse, EconomyReason.MailDelivery);
    }

    /// <summary>
    /// All changes go to a copy of _state, so nothing is visible until CommitAsync succeeds.
    /// </summary>
    private async Task SettleCupAsync()
    {
        var next = Copy(_state);
        var cup = next.Cup;
        var tiers = Tiers;
        var letters = new List<(long Leader, string Guild, int Tier)>();
        foreach (var group in cup.Groups)
        {
            var scores = Scores(group, 3);
            // Pair position gives the tie order: pair i seeds its first guild at i+1 and its
            // second at i+5, so pairs [[10,11],[12,13]] give the order 10, 12, 11, 13. Zero ids
            // are empty slots and are skipped. Guilds are sorted first by the place their score
            // maps to, then by seed.
            var standings = group.Pairs.SelectMany((p, i) => new[] { (guild: p[0], place: i + 1), (guild: p[1], place: i + 5) })
                .Where(x => x.guild > 0).OrderBy(x => GuildLeagueBracket.Place(scores.GetValueOrDefault(x.guild))).ThenBy(x => x.place).Select(x => x.guild).ToList();
            // Without a rank row for the tier, up and down are both zero.
            var rule = Rank(group.Tier); int up = rule.HasValue ? (int)GameData.Int(rule.Value, "_iGroupUpNum") : 0, down = rule.HasValue ? (int)GameData.Int(rule.Value, "_iGroupDownNum") : 0;
            // index is -1 when the group's tier is not in Tiers, and then neither the up flag nor
            // the down flag passed to Lift is set.
            int index = Array.IndexOf(tiers, group.Tier);
            foreach (var s in standings)
            {
                // Guilds without a standing entry are skipped, so no standing is created here.
                if (!next.Guilds.TryGetValue(s, out var standing))
                    continue;
                standing.Group = group.Order;
                standing.Place = GuildLeagueBracket.Place(scores.GetValueOrDefault(s));
                standing.Lift = (int)GuildLeagueBracket.Lift(standing.Place, up, down, index > 0, index >= 0 && index + 1 < tiers.Length);
                // Lift 1 moves the guild to the previous entry of Tiers and Lift 2 to the next
                // one. The flags passed to Lift are true only when that neighbouring entry exists.
                if (standing.Lift == 1)
                    standing.Tier = tiers[index - 1];
                else if (standing.Lift == 2)
                    standing.Tier = tiers[index + 1];
            }
            // Only the first guild in the sorted standings can get an honor letter. It needs a
            // non-empty _iGuildIconID array in the rank row and a member with Official 1. The
            // letter carries the tier's display name and a tier argument of 1.
            if (standings.Count > 0 && rule is { } rankRow && rankRow.TryGetProperty("_iGuildIconID", out var icons) && icons.ValueKind == JsonValueKind.Array && icons.GetArrayLength() > 0)
            {
                GuildStore.State? guild = _guilds.Get(standings[0]);
                GuildStore.Member? leader = guild?.Members.Values.FirstOrDefault(m => m.Official == 1);
                if (leader is not null)
                    letters.Add((leader.RoleId, _data.TextOf(rankRow, "_iName"), 1));
            }
        }
            // cup belongs to the copy, so this flag is kept only through the commit below.
            cup.Settled = true;
            int template = (int)Setting("GuildLeagueGuildIconNoticeMailID", 1039);
            // Every leader's mail is queued inside the same commit transaction while their
            // recipient locks are held, each with a key built from the cup index and the leader's
            // role id.
            using (await _mail.LockRecipientsAsync(letters.Select(l => l.Leader)))
                await CommitAsync(next, "settle", tx =>
                {
                    foreach (var (leader, guild, tier) in letters)
                        _mail.QueueTemplateLocked(leader, $"guild-league:{cup.Index}:honor:{leader}", template, [], tx, guild, tier);
                });
            // Notices run after the lock is released. A failed notice is logged and neither stops
            // the remaining notices nor undoes the committed state.
            foreach (var (leader, _, _) in letters)
                try { await _mail.NotifyRecipientAsync(leader); }
                catch (Exception x) { _log.LogWarning(x, "Guild League honor mail notice deferred for {Role}", leader); }
            _log.LogInformation("Guild League tournament {Index} settled", cup.Index);
    }

    /// <summary>
    /// Guilds maps a guild id to its Standing, as looked up during settlement.
    /// </summary>
    public sealed class LeagueState { public int Season { get; set; } public int Index { get; set; } public Cup Cup { get; set; } = null!; public Dictionary<long, Standing> Guilds { get; set; } = []; public List<Report> Reports { get; set; } = []; }
    /// <summary>
    /// Lift keeps the settlement result: 1 and 2 shift Tier as in SettleCupAsync, and any other
    /// value leaves it.
    /// </summary>
    public sealed class Standing { public string Name { get; set; } = ""; public int Tier { get; set; } public int Group { get; set; } public int Place { get; set; } public int Lift { get; set; } public int Misses { get; set; } public long Strength { get; set; } public long Background { get; set; } public long Icon { get; set; } }
    /// <summary>
    /// Windows stores two entries per round, and Round is 1-based. Round 1 reads Windows[0] and
    /// [1], and round 3 reads [4] and [5]. Round 0, or a round past the stored windows, throws
    /// IndexOutOfRangeException.
    /// </summary>
    public sealed class Cup { public int Index { get; set; } public long Init { get; set; } public long[] Windows { get; set; } = []; public List<Group> Groups { get; set; } = []; public int SettledRound { get; set; } public bool Settled { get; set; } public GuildLeagueCalendar.Window Round(int round) => new(Windows[(2 * round) - 2], Windows[(2 * round) - 1]); }
    /// <summary>
    /// Each Pairs entry is read as two guild ids with 0 for an empty slot, and its list position
    /// sets the seeding used on ties.
    /// </summary>
    public sealed class Group { public int Tier { get; set; } public int Order { get; set; } public List<long[]> Pairs { get; set; } = []; public List<Outcome> Outcomes { get; set; } = []; }
    public sealed class Outcome { public int Round { get; set; } public int Pair { get; set; } public long Blue { get; set; } public long Red { get; set; } public long Winner { get; set; } public long BluePoints { get; set; } public long RedPoints { get; set; } public long Time { get; set; } public string Report { get; set; } = ""; public Dictionary<long, long[]> Players { get; set; } = []; public bool Rewarded { get; set; } public bool AuctionDone { get; set; } }
    public sealed class Report { public string Id { get; set; } = ""; public long Time { get; set; } public long[] Guilds { get; set; } = []; public byte[] History { get; set; } = []; }

    /// <summary>
    /// Live state of one match between the Blue and Red guilds. Dirty starts true.
    /// </summary>
    internal sealed class Match
    {
        public required string Key { get; init; }
        public required int Index { get; init; }
        public required int Round { get; init; }
        public required int Tier { get; init; }
        public required int Order { get; init; }
        public required int Pair { get; init; }
        public required long Blue { get; init; }
        public required long Red { get; init; }
        public required long Start { get; init; }
        public required long End { get; init; }
        public required Field Main { get; init; }
        public required Field Sub { get; init; }
        /// <summary>
        /// Camp is 1 for Blue, 2 for Red and 0 for any other guild. Enemy returns Red only for Blue
        /// and Blue for every other id. FieldOf falls back to Sub for any scene that is not Main's.
        /// </summary>
        public int Camp(long guild) => guild == Blue ? 1 : guild == Red ? 2 : 0;
        public long Enemy(long guild) => guild == Blue ? Red : Blue;
        public Field FieldOf(long scene) => scene == Main.Scene ? Main : Sub;
        public Dictionary<long, long> Points { get; } = [];
        public Dictionary<long, long> Morale { get; } = [];
        public Dictionary<long, long> MainKills { get; } = [];
        public HashSet<long> Carriers { get; } = [];
        public HashSet<long> Leaving { get; } = [];
        public int Bosses { get; set; }
        public MonsterUnit Boss { get; set; } = null!;
        public int Wave { get; set; }
        public bool FirstBlood { get; set; }
        public bool Ended { get; set; }
        public long EndedAt { get; set; }
        public long Winner { get; set; }
        public bool Committed { get; set; }
        public bool Dirty { get; set; } = true;
    }

    /// <summary>
    /// One scene of a match. Live holds only while a Room is attached and not closed.
    /// </summary>
    internal sealed class Field(long scene)
    {
        public long Scene { get; } = scene;
        public InstanceService.Room? Room { get; set; }
        public Dictionary<long, Fighter> Fighters { get; } = []; public Dictionary<int, Point> Points { get; } = [];
        public Dictionary<MonsterUnit, (Kind Kind, string Slot)> Actors { get; } = [];
        public HashSet<string> Killed { get; } = [];
        public Dictionary<MonsterUnit, HashSet<long>> Hitters { get; } = [];
        public bool Spawning { get; set; }
        public bool Live => Room is { Closed: false };
    }

    /// <summary>
    /// Per-player match tallies. Name, role, guild and job are fixed at creation through init
    /// setters, and the counters change during play.
    /// </summary>
    internal sealed class Fighter
    {
        public string Name { get; init; } = "";
        public long Role { get; init; }
        public long Guild { get; init; }
        public int Job { get; init; }
        public long Score { get; set; }
        public int Kills { get; set; }
        public int Assists { get; set; }
        public int Deaths { get; set; }
        public int MonsterKills { get; set; }
        public int BossKills { get; set; }
        public int CommanderKills { get; set; }
        public int Captures { get; set; }
        public int Flags { get; set; }
        public int GetFlags { get; set; }
        public int Revives { get; set; }
        public long Damage { get; set; }
        public long Taken { get; set; }
        public long Heal { get; set; }
        public long DeadUntil { get; set; }
        public long NextHold { get; set; }
        public long InCircle { get; set; }
        public Dictionary<long, long> HitBy { get; } = [];
    }

    /// <summary>
    /// Capture point state. Uid, Circle, At and Area are set once, with Area required at
    /// construction, while the camp counts, owner and timing fields change.
    /// </summary>
    internal sealed class Point
    {
        public long Uid { get; init; }
        public int Circle { get; init; }
        public MapPoint At { get; init; }
        public required MapRegion Area { get; init; }
        public int Blue { get; set; }
        public int Red { get; set; }
        public long Owner { get; set; }
        public long Challenger { get; set; }
        public long Since { get; set; }
        public string Shown { get; set; } = "";
        public long FortifiedUntil { get; set; }
        public long NextHold { get; set; }
    }
}
