/*
 * Builds and caches, per NPC id, the set of casts a boss may use, drawn from the JSON config
 * tables. For memoizes Resolve under a lock. Resolve takes candidate skill ids from Candidates:
 * the NPC's _kSkills plus a family chosen by its _iAISpecial string. It then filters them by
 * castability, summon ownership, difficulty tier and cooldown, and spreads numbered sibling skills
 * over HP phases. Each surviving row becomes a BossSkill through Build, which reads area shape,
 * reach, hit timings, buffs, summons, ground objects and displacement from the row and its show
 * template. The book cache and the lazily built logic-name index are the shared state.
 */
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace LansaNix.Server.Game;

// What each boss casts: NPCConfig._kSkills plus the family its `_iAISpecial` names,
// with the level-difficulty skins (_easy/_hard) kept for the boss's own level tier.
public sealed class BossSkillSets(GameData data, BossSkillOptions options)
{
    // Macros as `_iAISpecial` keys.
    internal static readonly IReadOnlyDictionary<string, int[]> MvpFamilies = new Dictionary<string, int[]>(StringComparer.OrdinalIgnoreCase)
    {
        ["AngelingMVP"] = [5201301, 5201401, 5201701, 5202101],
        ["GoldenBugMVP"] = [5201901, 5202001, 5202201, 5202301],
        ["DevilingMVP"] = [5202401, 5202501, 5202801, 5202901],
        ["orkheroMVP"] = [5203001, 5203101, 5203301, 5203401, 5203501],
        ["mayaMVP"] = [5203601, 5203701, 5203801, 5203901],
        ["OrcLordMVP"] = [5211201, 5211301, 5211401, 5211501, 5211701],
        ["goblinLeaderMVP"] = [5207701, 5207801, 5207901, 5208601, 5208701],
        ["DrakeMVP"] = [5213101, 5215001, 5215101, 5215201, 5215301],
        ["EddgaMVP"] = [5214201, 5214301, 5214401, 5214501],
        ["MistressMiddleMVP"] = [5208001, 5208101, 5208201, 5208301, 5208401],
        ["osirisMVP"] = [5207101, 5207201, 5207501],
        ["piliennMVP"] = [5205101, 5205201, 5205301, 5205401, 5205501],
        ["BaphometMVP"] = [5209201, 5209301, 5209401, 5209501, 5209601],
        ["MoonlightMVP"] = [5212201, 5212301, 5212401, 5212501],
        ["DraculaMVP"] = [5210601, 5210701, 5210801, 5210901, 5211001],
        ["PharaohMVP"] = [5209701, 5209801, 5209901, 5210001, 5210101, 5210201],
        ["DoppelgangerMVP"] = [5213401, 5213501, 5213601, 5213701],
    };

    // Secret Lair floors, keyed by `_iAISpecial`.
    internal static readonly IReadOnlyDictionary<string, int[]> RiftFamilies = new Dictionary<string, int[]>(StringComparer.OrdinalIgnoreCase)
    {
        ["Secretlair1"] = [16000201],
        ["Secretlair2"] = [16003201],
        ["Secretlair3"] = [16003401],
        ["Secretlair4"] = [16002801],
        ["Secretlair5"] = [16003001],
        ["Secretlair6"] = [16000401, 16000501, 16001801],
        ["Secretlair7"] = [16000701, 16000801, 16001901],
        ["Secretlair8"] = [16001001, 16001101, 16002001],
        ["Secretlair9"] = [16001301, 16001401, 16002101, 16002301],
        ["Secretlair10"] = [16001601, 16001701, 16002201, 16002401, 16002501],
    };

    // Story boss names whose skill logic is filed under another name.
    // Compared case-insensitively.
    private static readonly Dictionary<string, string> StoryAliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
    {
        ["HuangJinChong"] = "GoldenBug",
        ["BaFengTe"] = "Baphomet",
        ["DevilBoss"] = "EvilBoss",
    };

    /// <summary>
    /// Matches a difficulty word only as a whole token. The word must follow the start or an
    /// underscore and be followed by an underscore, a digit or the end. So "slam_ez1" matches, but
    /// "freeze" does not.
    /// </summary>
    private static readonly Regex EasyTag = new(@"(^|_)(easy|eazy|ez|simple)(?=_|\d|$)", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
    private static readonly Regex HardTag = new(@"(^|_)(hard|peak|emeng)(?=_|\d|$)", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
    /// <summary>
    /// Unlike the tag patterns, these two have no boundaries and test the AI suffix anywhere in it.
    /// Resolve uses them to pick the boss's own difficulty profile.
    /// </summary>
    private static readonly Regex AiEasy = new(@"(easy|eazy|ez|simple)", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
    private static readonly Regex AiHard = new(@"(hard|peak|emeng)", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
    /// <summary>
    /// Splits one trailing digit 1–9 from a base that ends in a letter, with an optional underscore
    /// between them. "slam_2" and "slam2" both give base "slam" and n 2, while "slam10" and
    /// "slam_12" do not match.
    /// </summary>
    private static readonly Regex Numbered = new(@"^(?<base>.*[a-z])_?(?<n>[1-9])$", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
    private const int RealCooldownMs = 3000;
    /// <summary>
    /// Resolve treats a row whose _iCD is at or above this value as a one-time cast.
    /// </summary>
    private const int OnceCooldownMs = 1000000;
    /// <summary>
    /// Buff id looked for in a summon's _kBornEventBuff. The second value of that entry is read as
    /// the summon's lifetime.
    /// </summary>
    private const int SelfDestructBuff = 5002801;
    /// <summary>
    /// Distance that Push gives every knock-back. Pulls get -1 instead.
    /// </summary>
    private const float KnockbackMeters = 3f;
    private const float PullStopMeters = 1f;

    /// <summary>
    /// Keyed by NPC id only, so the normalSkill passed on the first call for an id decides the book
    /// for every later call. Null results are stored too, so a boss with no castable skills is not
    /// resolved again.
    /// </summary>
    private readonly Dictionary<int, BossSkillBook?> _books = new();
    /// <summary>
    /// Guards _books. Resolve, and through it the lazy logic index, runs while this lock is held
    /// when reached from For.
    /// </summary>
    private readonly object _sync = new();

    /// <summary>
    /// Null until ByLogicPrefix first runs, which happens for mini-boss and story AI names.
    /// </summary>
    private Dictionary<string, List<long>>? _byLogicPrefix;

    // Summons that skills without a `_kLogicData` entry spawn.
    internal static readonly IReadOnlyDictionary<int, int> ReconstructedSummons = new Dictionary<int, int>
    {
        [5209701] = 5001035, [5209901] = 5001036, [5213101] = 5001037, [5207101] = 5001031,
        [5208601] = 5001032, [5212401] = 5001039, [5210601] = 5001042, [5210801] = 5001042,
        [5209401] = 5001033, [5213701] = 5001040,
    };

    /// <summary>
    /// Returns the cached book, or resolves and stores it. Null means the boss has nothing left to
    /// cast after Resolve's filters.
    /// </summary>
    public BossSkillBook? For(int npcId, int normalSkill)
    {
        lock (_sync)
        {
            if (!_books.TryGetValue(npcId, out var book))
            {
                _books[npcId] = book = Resolve(npcId, normalSkill);
            }

            return book;
        }
    }

    // The family label, every candidate skill id, and the AI suffix that carries the
    // difficulty cue.
    internal (string Family, List<long> Skills, string Ai) Candidates(int npcId)
    {
        // Family ids are appended after the listed ones without de-duplication. Resolve removes
        // repeats with Distinct.
        var skills = new List<long>();
        if (data.Row("NPCConfig", npcId) is not { } npc)
        {
            return ("", skills, "");
        }

        if (npc.TryGetProperty("_kSkills", out var listed) && listed.ValueKind == JsonValueKind.Array)
        {
            foreach (var v in listed.EnumerateArray())
            {
                if (GameData.Number(v) is { } n)
                {
                    skills.Add((long)n);
                }
            }
        }

        // The label "listed" is only set when _kSkills yielded ids. It is returned when the AI
        // name is empty or matches no family below.
        var family = skills.Count > 0 ? "listed" : "";
        var ai = Text(npc, "_iAISpecial");
        if (ai.Length == 0)
        {
            return (family, skills, "");
        }

        // An exact, case-insensitive match against the field MVP families comes first.
        if (MvpFamilies.TryGetValue(ai, out var mvp))
        {
            skills.AddRange(mvp.Select(i => (long)i));
            return ("field MVP " + ai, skills, "");
        }

        // Tower bosses reuse MVP families. A trailing "PT" (case-sensitive) is dropped and "MVP"
        // added, so "BaphometPT" becomes "BaphometMVP"; a bare "Baphomet" reaches the same key.
        var towerKey = (ai.EndsWith("PT", StringComparison.Ordinal) ? ai[..^2] : ai) + "MVP";
        if (MvpFamilies.TryGetValue(towerKey, out var tower))
        {
            skills.AddRange(tower.Select(i => (long)i));
            return ("tower " + ai, skills, "");
        }

        if (RiftFamilies.TryGetValue(ai, out var rift))
        {
            skills.AddRange(rift.Select(i => (long)i));
            return ("Rift Crisis " + ai, skills, "");
        }

        // The index lookup uses the full lower-cased AI name. Only ids whose last three digits are
        // 201 and whose id / 100000 equals the NPC's are kept; for NPC 5200123, skill 5201201
        // qualifies (52 and 201).
        if (ai.StartsWith("MiniBoss", StringComparison.OrdinalIgnoreCase))
        {
            // GetValueOrDefault gives null on a miss, which becomes an empty list, so an unknown
            // mini-boss yields no extra ids.
            foreach (var id in ByLogicPrefix().GetValueOrDefault(ai.ToLowerInvariant()) ?? new List<long>())
            {
                if (id % 1000 == 201 && id / 100000 == npcId / 100000)
                {
                    skills.Add(id);
                }
            }

            return ("mini boss " + ai, skills, "");
        }

        if (ai.StartsWith("MainStory_", StringComparison.OrdinalIgnoreCase))
        {
            // "MainStory_BaFengTe" becomes the prefix "mainstory_baphomet" through the alias
            // table. Every indexed logic name starting with that prefix contributes its ids in the
            // NPC's 100000 band.
            var name = ai["MainStory_".Length..];
            var prefix = ("MainStory_" + StoryAliases.GetValueOrDefault(name, name)).ToLowerInvariant();
            foreach (var (logic, ids) in ByLogicPrefix())
            {
                if (logic.StartsWith(prefix, StringComparison.Ordinal))
                {
                    skills.AddRange(ids.Where(id => id / 100000 == npcId / 100000));
                }
            }

            skills.Sort();
            return ("story " + ai, skills, "");
        }

        // Picks the longest AiScriptAttacks key that prefixes the AI name and whose remainder
        // IsVariantSuffix accepts. With no match, FirstOrDefault gives a default pair with Value
        // 0, which the next check tests before touching Key.
        var script = BossNormalAttacks.AiScriptAttacks
            .Where(s => ai.StartsWith(s.Key, StringComparison.OrdinalIgnoreCase) && BossNormalAttacks.IsVariantSuffix(ai[s.Key.Length..]))
            .OrderByDescending(s => s.Key.Length)
            .FirstOrDefault();
        if (script.Value != 0 && !script.Key.EndsWith("_minion", StringComparison.OrdinalIgnoreCase))
        {
            // Every SkillConfig key that shares the attack id's value / 10000 is a candidate. For
            // an attack id 5912345 the group is 591, which takes ids 5910000 to 5919999.
            var group = script.Value / 10000;
            foreach (var (key, _) in data.Table("SkillConfig"))
            {
                if (long.TryParse(key, out var id) && id / 10000 == group)
                {
                    skills.Add(id);
                }
            }

            skills.Sort();
            // The realm label comes only from the attack id's size and its 100000 band. The
            // returned suffix (the AI name after the key) is what Resolve scans for the difficulty
            // profile.
            var realm = script.Value >= 10000000 ? "Realm of the Gods"
                : script.Value / 100000 == 59 ? "Valhalla"
                : "Phantom Realm";
            return (realm + " " + ai, skills, ai[script.Key.Length..]);
        }

        return (family, skills, "");
    }

    /// <summary>
    /// The order matters. Rows are filtered before tagged siblings replace untagged ones, and
    /// cooldown trimming happens before phases are counted.
    /// </summary>
    private BossSkillBook? Resolve(int npcId, int normalSkill)
    {
        var (family, candidates, ai) = Candidates(npcId);
        if (candidates.Count == 0)
        {
            return null;
        }

        var listed = ListedSkills(npcId);
        // Hard is tested first, so a suffix containing both an easy word and a hard word counts as
        // Hard.
        var difficulty = AiHard.IsMatch(ai) ? Difficulty.Hard
            : AiEasy.IsMatch(ai) ? Difficulty.Easy
            : Difficulty.Normal;
        var ladder = new List<(long Id, JsonElement Row, string Logic, Difficulty Tier)>();
        // Skills that belong to an NPC summoned by any candidate are removed, so a summon's kit is
        // never cast by the boss.
        var ownSummons = SummonedOwnSkills(candidates);
        foreach (var id in candidates.Distinct())
        {
            // The boss's normal attack is never part of its cast book.
            if (id == normalSkill || ownSummons.Contains(id))
            {
                continue;
            }

            var row = data.Row("SkillConfig", id);
            // A listed NormalAtk row is the boss's swing, not a cast.
            if (row is null || !Castable(row.Value) || (listed.Contains(id) && GameData.Int(row.Value, "_iIsNormalAtk") == 1)
                || MvpService.OwnsSkill(npcId, (int)id))
            {
                continue;
            }

            // A Normal boss keeps only untagged rows. An Easy or Hard boss also keeps rows tagged
            // with its own tier.
            var logic = Logic(row.Value);
            var tier = HardTag.IsMatch(logic) ? Difficulty.Hard
                : EasyTag.IsMatch(logic) ? Difficulty.Easy
                : Difficulty.Normal;
            if (tier == Difficulty.Normal || tier == difficulty)
            {
                ladder.Add((id, row.Value, logic, tier));
            }
        }

        // With a difficulty profile, an untagged row whose base name has a tagged
        // sibling of that tier is replaced by the sibling.
        if (difficulty != Difficulty.Normal)
        {
            // Tagged names are untagged before taking the base. For a Hard boss, "slam_hard_2"
            // untags to "slam_2" with base "slam", so every untagged "slam_N" row is removed.
            var tagged = ladder.Where(r => r.Tier == difficulty).Select(r => BaseName(Untag(r.Logic)))
                .ToHashSet(StringComparer.OrdinalIgnoreCase);
            ladder.RemoveAll(r => r.Tier == Difficulty.Normal && tagged.Contains(BaseName(r.Logic)));
        }

        // When every cooldown is below the real floor the rows are placeholders and
        // keep a configured cooldown; otherwise only genuinely limited skills stay.
        var placeholder = ladder.Count > 0 && ladder.All(r => GameData.Int(r.Row, "_iCD") < 3_000);
        ladder.RemoveAll(r => GameData.Int(r.Row, "_iCD") <= 0
            || (!placeholder && GameData.Int(r.Row, "_iCD") < 3_000));
        if (ladder.Count == 0)
        {
            return null;
        }

        // Numbered siblings sharing one base name (two to four of them) form a
        // phase ladder, one phase per number.
        var ownSpellGroups = ladder
            .GroupBy(r => BaseName(Untag(r.Logic)), StringComparer.OrdinalIgnoreCase);
        // Maps a skill id to its position in its numbered group and the group's size.
        var phaseByTag = new Dictionary<long, (int Index, int Total)>();
        foreach (var group in ownSpellGroups)
        {
            // Rows with an empty base, or a base ending in "skill", never form a phase group.
            if (group.Key.Length == 0 || group.Key.EndsWith("skill", StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }

            // Rows without a trailing number get 0. When several rows share a number, the first in
            // ladder order is kept. "slam_1", "slam_2" and "slam_3" give indexes 0, 1 and 2 with
            // Total 3.
            var ordered = group
                .Select(r =>
                {
                    var match = Numbered.Match(Untag(r.Logic));
                    return (r.Id, N: match.Success ? int.Parse(match.Groups["n"].Value) : 0);
                })
                .GroupBy(m => m.N)
                .Select(g => g.First())
                .OrderBy(m => m.N)
                .ToArray();
            if (ordered.Length is < 2 or > 4)
            {
                continue;
            }

            for (var i = 0; i < ordered.Length; i++)
            {
                phaseByTag[ordered[i].Id] = (i, ordered.Length);
            }
        }

        // A one-time spell forces at least two phases of demand. The largest group size sets the
        // rest.
        var onceSpell = ladder.Any(r => GameData.Int(r.Row, "_iCD") >= OnceCooldownMs);
        var maxCycle = Math.Max(onceSpell ? 2 : 1, phaseByTag.Count == 0 ? 1 : phaseByTag.Values.Max(t => t.Total));
        // The configured thresholds cap the phase count. PhaseHpPercents [70, 40] with a
        // three-step ladder gives 3 phases and boundaries [7000, 4000], in hundredths of a percent
        // after clamping each to 1–99 and sorting descending.
        var phases = Math.Min(options.PhaseHpPercents.Length + 1, maxCycle);
        var boundaries = options.PhaseHpPercents
            .Select(p => Math.Clamp(p, 1, 99) * 100)
            .OrderDescending()
            .Take(phases - 1)
            .ToArray();
        var skills = new List<BossSkill>();
        foreach (var (id, row, logic, _) in ladder.OrderBy(r => r.Id))
        {
            var from = 0;
            var to = int.MaxValue;
            // With 3 phases and Total 3, indexes 0, 1 and 2 cover phases 0–0, 1–1 and 2 onward.
            // With 2 phases, index 0 covers 0–0, and indexes 1 and 2 both cover phase 1 onward.
            // With one phase, every skill keeps 0 to int.MaxValue.
            if (phaseByTag.TryGetValue(id, out var cycle) && phases > 1)
            {
                from = Math.Min(cycle.Index, phases - 1);
                to = cycle.Index == cycle.Total - 1 || cycle.Index >= phases - 1 ? int.MaxValue : cycle.Index;
            }

            // A skill with the one-time cooldown is cast once, from the second phase on.
            var once = GameData.Int(row, "_iCD") >= OnceCooldownMs;
            if (once)
            {
                // A one-time skill starts at phase 1, or at phase 0 when there is a single phase.
                // This overrides the phase start, while ToPhase stays as computed.
                from = Math.Min(1, phases - 1);
            }

            skills.Add(Build((int)id, row, logic, placeholder, from, to, once));
        }

        return new BossSkillBook
        {
            Family = family,
            Skills = skills.ToArray(),
            Phases = phases,
            PhaseHpBp = boundaries,
        };
    }

    /// <summary>
    /// A row is rejected for a named swing, for _iDmgType 3, for zero total action and chant time,
    /// or for no show script. Otherwise it needs positive damage parameters, any buff tuple, or a
    /// valid summoned or ground NPC.
    /// </summary>
    private bool Castable(JsonElement row)
    {
        if (BossNormalAttacks.IsNamedSwing(row) || GameData.Int(row, "_iDmgType") == 3)
        {
            return false;
        }

        if ((GameData.Int(row, "_iActionTime") + GameData.Int(row, "_iChantFix") + GameData.Int(row, "_iChantVar")) <= 0)
        {
            return false;
        }

        if (GameData.Int(row, "_iScriptShow") <= 0)
        {
            return false;
        }

        var damageShaped = Numbers(row, "_kDamageParam1").Any(v => v > 0)
            || Numbers(row, "_kDamageParam2").Any(v => v > 0);
        var buffs = Tuples(row, "_kBuff1").Any() || Tuples(row, "_kBuff2").Any();
        return damageShaped | buffs || SummonNpc(row) > 0 || GroundNpc(row) > 0;
    }

    /// <summary>
    /// Counts only when the summoned NPC exists and has _iNPCType 1. GroundNpc uses the same
    /// summoned id but requires type 4, so a row yields at most one of the two.
    /// </summary>
    private int SummonNpc(JsonElement row)
    {
        var summoned = Summoned(row);
        return summoned > 0 && data.Row("NPCConfig", summoned) is { } o && GameData.Int(o, "_iNPCType") == 1
            ? summoned
            : 0;
    }

    private int GroundNpc(JsonElement row)
    {
        var summoned = Summoned(row);
        return summoned > 0 && NPCConfig.Get(data, summoned) is { } n && n.NPCType == 4
            ? summoned
            : 0;
    }

    /// <summary>
    /// The first _kLogicData value wins. When it is missing or not positive, the fallback table
    /// keyed by the row's Id applies, and 0 means nothing is summoned.
    /// </summary>
    private static int Summoned(JsonElement row)
    {
        var summoned = Numbers(row, "_kLogicData").FirstOrDefault();
        return summoned > 0 ? (int)summoned : ReconstructedSummons.GetValueOrDefault((int)new SkillConfig(row).Id);
    }

    /// <summary>
    /// Turns a filtered SkillConfig row into a BossSkill. The phase range, the once flag and the
    /// placeholder decision come in from Resolve.
    /// </summary>
    private BossSkill Build(int id, JsonElement row, string logic, bool placeholder, int from, int to, bool once)
    {
        var cooldown = (int)GameData.Int(row, "_iCD");
        if (placeholder)
        {
            // Placeholder rows are raised to at least the configured cooldown, so their short
            // authored values never drive the cast rate.
            cooldown = Math.Max(cooldown, options.PlaceholderCooldownMs);
        }

        var chant = (int)Math.Max(0, GameData.Int(row, "_iChantFix") + GameData.Int(row, "_iChantVar"));
        var action = (int)Math.Max(0, GameData.Int(row, "_iActionTime"));
        var template = data.SkillTemplate(GameData.Int(row, "_iScriptShow"));

        var release = (int)GameData.Int(row, "_iRelease");
        var ranged = GameData.Int(row, "_iRangeType") == 2;
        var dis = Numbers(row, "_kRange");
        // _kRange values are divided by 100. A first entry below 100 counts as absent, so 450
        // gives 4.5 but 80 gives 0.
        var skillRange = dis.Length > 0 && dis[0] >= 100 ? (float)dis[0] / 100f : 0f;
        // The template's m_fAtkRange is used only when above 0.5.
        var effectRange = template is { } tpl && tpl.TryGetProperty("m_fAtkRange", out var attackRangeList) && GameData.Number(attackRangeList) is { } attackRange && attackRange > 0.5 ? (float)attackRange : 0f;
        // Precedence is the row range, then the template range, then DefaultRadius. The result is
        // capped at twice MaxReach.
        var radiusMeters = Math.Min(options.MaxReach * 2, skillRange > 0 ? skillRange : effectRange > 0 ? effectRange : options.DefaultRadius);
        var distance = GameData.Int(row, "_iDistanceMax") / 100f;
        // Release codes map to shapes. For unlisted codes, a ranged row, or release 0 or 2 with
        // more than one target, becomes AroundSelf; anything else is single Target.
        var area = release switch
        {
            4 => BossSkillArea.Fan,
            3 or 5 or 6 or 7 => BossSkillArea.Rect,
            8 => BossSkillArea.AroundTarget,
            1 => ranged ? BossSkillArea.AroundTarget : BossSkillArea.Target,
            _ => ranged || ((release == 0 || release == 2) && GameData.Int(row, "_iTargetMax") > 1)
                ? BossSkillArea.AroundSelf
                : BossSkillArea.Target,
        };
        // Rectangles take their width from the second _kRange entry divided by 100 (3 when it is
        // missing or below 100). Fans take a raw angle in degrees from that entry (120 when it is
        // absent or not positive).
        var width = area == BossSkillArea.Rect && dis.Length > 1 && dis[1] >= 100 ? (float)dis[1] / 100f : area == BossSkillArea.Rect ? 3 : 0;
        var angle = area == BossSkillArea.Fan && dis.Length > 1 && dis[1] > 0 ? (float)dis[1] : area == BossSkillArea.Fan ? 120 : 0;
        // Cones and around-target casts reach by _iDistanceMax; the rest by radius.
        var reach = area == BossSkillArea.Target || area == BossSkillArea.AroundTarget
            ? (distance > 0 && distance <= options.MaxReach ? Math.Max(distance, 2f) : options.MaxReach)
            : Math.Min(radiusMeters, options.MaxReach);
        // Buff type 1 rows in _kBuff2 land on the boss itself; the rest hit players.
        bool selfBuff(double[] b) => data.Row("BuffConfig", (long)b[0]) is { } r && GameData.Int(r, "_iType") == 1;
        // Only tuples with at least three values and a positive buff id are used.
        var buffs = Tuples(row, "_kBuff2").Where(b => b.Length >= 3 && b[0] > 0).ToArray();
        var selfBuffs = buffs.Where(selfBuff).ToArray();
        // Except compares the arrays as instances, which works here because selfBuffs holds the
        // same array objects as buffs.
        var targetBuffs = buffs.Except(selfBuffs).ToArray();
        // A row whose _kBuff2 holds only self buffs counts as non-damaging even when it has damage
        // parameters.
        var damaging = (targetBuffs.Length != 0 || selfBuffs.Length == 0)
            && (Numbers(row, "_kDamageParam1").Any(v => v > 0) || Numbers(row, "_kDamageParam2").Any(v => v > 0));
        var skill = new BossSkill
        {
            Id = id,
            Row = row,
            Logic = logic,
            CdMs = cooldown,
            ChantMs = chant,
            ActionMs = action,
            PublicCdMs = (int)Numbers(row, "_iPubCD").FirstOrDefault(),
            FromPhase = from,
            ToPhase = to,
            Once = once,
            Area = area,
            Radius = radiusMeters,
            Width = width,
            AngleDeg = angle,
            Reach = reach,
            MaxTargets = (int)Math.Max(1, GameData.Int(row, "_iTargetMax")),
            HitMs = HitMoments(template, chant, action),
            HighLevel = GameData.Int(row, "_iSkillEffectLevel") > 0,
            Damages = damaging,
            HitsPlayers = damaging || targetBuffs.Length != 0,
            SelfBuffs = Tuples(row, "_kBuff1").Where(b => b.Length >= 3 && b[0] > 0)
                .Concat(selfBuffs)
                .Select(b => ((int)b[0], (int)b[1], (int)b[2]))
                .ToArray(),
            SummonNpc = SummonNpc(row),
            SummonCount = SummonCountOf(row),
            SummonLifeMs = SummonLifeOf(row),
            SummonBlast = SummonBlastOf(row),
            GroundNpc = GroundNpc(row),
            GroundLifeMs = GroundLifeOf(row),
        };
        // The ground blast is the ground NPC's respawn skill, kept only when that skill exists in
        // SkillConfig.
        var ground = GroundNpc(row);
        skill.GroundBlast = ground > 0 && NPCConfig.Get(data, ground) is { } groundConfig && groundConfig.RespawnSkill > 0
            && data.Row("SkillConfig", groundConfig.RespawnSkill) is not null
                ? (int)groundConfig.RespawnSkill
                : 0;
        // Charge and Push test the same pull and knock keyword sets in opposite senses, so at most
        // one of them returns a direction for a row.
        skill.ChargeEffect = Charge(row, out var chargeMs);
        skill.ChargeMs = chargeMs;
        skill.PushEffect = Push(row, out var pushMs, out var pushDistance);
        skill.PushMs = pushMs;
        skill.PushDistance = pushDistance;
        return skill;
    }

    /// <summary>
    /// Hit points are read from the template's m_kAtkPoints, with negatives dropped and values
    /// de-duplicated and sorted. With no points, or with all points below 0.05 on an action of at
    /// least 1000 ms, a single hit lands at chant plus 70% of the action: chant 500 and action 1000
    /// give 1200. Otherwise each point becomes an offset through CombatService.ImpactOffset, capped
    /// at MaxHitsPerCast (at least one).
    /// </summary>
    private int[] HitMoments(JsonElement? template, int chant, int action)
    {
        var points = template is { } t
            && t.TryGetProperty("m_kAtkPoints", out var a)
            && a.ValueKind == JsonValueKind.Array
            ? a.EnumerateArray().Select(v => GameData.Number(v) ?? 0).Where(v => v >= 0).Distinct().Order().ToArray()
            : [];
        return points.Length == 0 || (points.All(p => p < 0.05) && action >= 1000)
            ? [chant + action * 7 / 10]
            : points
                .Select(p => CombatService.ImpactOffset(template, p, chant, action))
                .Distinct()
                .Take(Math.Max(1, options.MaxHitsPerCast))
                .ToArray();
    }

    /// <summary>
    /// Non-summoning rows give 0. Otherwise the second _iDescription value is used when it is a
    /// whole number from 1 to 10, and the configured default when it is not.
    /// </summary>
    private int SummonCountOf(JsonElement row)
        => SummonNpc(row) == 0
            ? 0
            : DescParam(row, 1) is double n && n >= 1 && n <= 10 && n == Math.Floor(n)
                ? (int)n
                : options.SummonCount;

    // _kSkills as one SET, for membership lookups.
    private HashSet<long> ListedSkills(int npcId)
    {
        // Only numeric entries are added, and repeated ids collapse into one entry.
        var listed = new HashSet<long>();
        if (data.Row("NPCConfig", npcId) is { } o
            && o.TryGetProperty("_kSkills", out var skills) && skills.ValueKind == JsonValueKind.Array)
        {
            foreach (var v in skills.EnumerateArray())
            {
                if (GameData.Number(v) is { } n)
                {
                    listed.Add((long)n);
                }
            }
        }

        return listed;
    }

    /// <summary>
    /// Three sources are tried in order. First comes the summon's self-destruct born buff value.
    /// Next comes the blast skill's second description value read as seconds, so 5 gives 5000 ms.
    /// Then comes the blast skill's action time, and finally the configured default.
    /// </summary>
    private int SummonLifeOf(JsonElement row)
    {
        var summon = SummonNpc(row);
        if (summon > 0 && data.Row("NPCConfig", summon) is { } o
            && o.TryGetProperty("_kBornEventBuff", out var born) && born.ValueKind == JsonValueKind.Array)
        {
            foreach (var e in born.EnumerateArray())
            {
                if (e.ValueKind == JsonValueKind.Array && e.GetArrayLength() >= 2
                    && GameData.Number(e[0]) == SelfDestructBuff && GameData.Number(e[1]) is { } life && life > 0)
                {
                    return (int)life;
                }
            }
        }

        if (SummonBlastOf(row) is var blast && blast > 0 && data.Row("SkillConfig", blast) is { } death
            && DescParam(death, 1) is { } sec && sec > 0)
        {
            return (int)(sec * 1000);
        }

        return SummonBlastOf(row) is var scripted && scripted > 0 && SkillConfig.Get(data, scripted) is { } timedDeath && timedDeath.ActionTime > 0
            ? (int)timedDeath.ActionTime
            : options.SummonLifeMs;
    }

    /// <summary>
    /// Ground objects last the row's action time, but never less than 3000 ms.
    /// </summary>
    private static int GroundLifeOf(JsonElement row) => Math.Max(3000, (int)new SkillConfig(row).ActionTime);

    /// <summary>
    /// Collects the respawn skill and listed skills of every NPC summoned by the given rows.
    /// Resolve skips these ids as the boss's own casts.
    /// </summary>
    private HashSet<long> SummonedOwnSkills(IEnumerable<long> rows)
    {
        var owned = new HashSet<long>();
        foreach (var row in rows)
        {
            if (data.Row("SkillConfig", row) is not { } skill)
            {
                continue;
            }

            var summoned = Summoned(skill);
            if (summoned <= 0 || NPCConfig.Get(data, summoned) is not { } npc)
            {
                continue;
            }

            // The summon's own kit is not the boss's.
            if (npc.RespawnSkill > 0)
            {
                owned.Add(npc.RespawnSkill);
            }

            foreach (var sibling in npc.Skills)
            {
                owned.Add(sibling);
            }
        }

        return owned;
    }

    // The summon's own authored despawn skill (`_kRespawnSkill`).
    private int SummonBlastOf(JsonElement row)
        => SummonNpc(row) is var summon && summon > 0
            && data.Row("NPCConfig", summon) is { } npc
            && GameData.Int(npc, "_kRespawnSkill") is var blast and > 0
            && data.Row("SkillConfig", blast) is not null
                ? (int)blast
                : 0;

    // An authored movement that carries the boss itself; pulls and knock-backs are pushes.
    private int Charge(JsonElement row, out int ms)
    {
        // The duration defaults to 300 ms when the movement effect gives none. The returned value
        // is the effect's direction, and 0 means no charge.
        ms = 0;
        var (direction, duration, primary, text) = Displacement(row);
        if (direction == 0)
        {
            return 0;
        }

        if (primary.Contains("击退") || primary.Contains("震退") || primary.Contains('勾') || primary.Contains('吸') || primary.Contains('拉')
            || text.Contains("pull") || text.Contains("knock") || text.Contains("repel"))
        {
            return 0;
        }

        ms = duration > 0 ? duration : 300;
        return direction;
    }

    private (int Direction, int Ms, string Primary, string Text) Displacement(JsonElement row)
    {
        // The lower-cased name and description text is built only when a movement effect was
        // found. Charge and Push scan it for English keywords.
        var (direction, duration, primary) = CombatService.FindMovementEffect(data, GameData.Int(row, "_iScriptShow"));
        return (direction, duration,
            primary,
            direction == 0 ? "" : (data.TextOf(row, "_iName") + " " + data.TextOf(row, "_iDescription")).ToLowerInvariant());
    }

    // A pull (negative distance) or knock-back applied to the targets.
    private int Push(JsonElement row, out int ms, out float distance)
    {
        ms = 0;
        distance = 0f;
        var (direction, duration, primary, text) = Displacement(row);
        if (direction == 0)
        {
            return 0;
        }

        // A row matching both a pull marker and a knock marker is treated as a pull.
        var pulls = primary.Contains('勾') || primary.Contains('吸') || primary.Contains('拉') || text.Contains("pull");
        var repels = primary.Contains("击退") || primary.Contains("震退") || text.Contains("knock") || text.Contains("repel");
        if (!pulls && !repels)
        {
            return 0;
        }

        ms = duration > 0 ? duration : 300;
        // Pulls carry -1 and knock-backs carry KnockbackMeters.
        distance = pulls ? -1f : KnockbackMeters;
        return direction;
    }

    /// <summary>
    /// Removes easy tags first, then hard tags, each together with its leading underscore.
    /// "slam_hard_2" becomes "slam_2".
    /// </summary>
    private static string Untag(string logic) => HardTag.Replace(EasyTag.Replace(logic, ""), "");

    /// <summary>
    /// "slam_2" gives "slam". A name without a trailing number only loses trailing underscores.
    /// </summary>
    private static string BaseName(string logic)
    {
        var match = Numbered.Match(logic);
        return match.Success ? match.Groups["base"].Value.TrimEnd('_') : logic.TrimEnd('_');
    }

    // Skill ids by lower-cased `_kScriptLogic`, built once.
    private Dictionary<string, List<long>> ByLogicPrefix()
    {
        // Keys are full lower-cased logic names and each id list is sorted ascending. Mini-boss
        // lookups use exact keys, while story lookups scan keys by prefix.
        if (_byLogicPrefix is { } cached)
        {
            return cached;
        }

        var byLogic = new Dictionary<string, List<long>>();
        foreach (var (key, row) in data.Table("SkillConfig"))
        {
            var logic = Logic(row);
            if (logic.Length > 0 && long.TryParse(key, out var id))
            {
                var name = logic.ToLowerInvariant();
                if (!byLogic.TryGetValue(name, out var ids))
                {
                    byLogic[name] = ids = new List<long>();
                }

                ids.Add(id);
            }
        }

        foreach (var ids in byLogic.Values)
        {
            ids.Sort();
        }

        return _byLogicPrefix = byLogic;
    }

    private static string Logic(JsonElement row) => Text(row, "_kScriptLogic");

    /// <summary>
    /// Gives an empty string for a missing or non-string field.
    /// </summary>
    private static string Text(JsonElement row, string field)
        => row.TryGetProperty(field, out var v) && v.ValueKind == JsonValueKind.String
            ? v.GetString() ?? ""
            : "";

    /// <summary>
    /// Non-numeric entries become 0, so an array's length and positions are kept.
    /// </summary>
    private static double[] Numbers(JsonElement row, string field)
        => row.TryGetProperty(field, out var v) && v.ValueKind == JsonValueKind.Array
            ? v.EnumerateArray().Select(n => GameData.Number(n) ?? 0).ToArray()
            : [];

    /// <summary>
    /// Non-array entries are skipped. The result is lazy and re-reads the JSON each time it is
    /// enumerated.
    /// </summary>
    private static IEnumerable<double[]> Tuples(JsonElement row, string field)
    {
        if (!row.TryGetProperty(field, out var v) || v.ValueKind != JsonValueKind.Array)
        {
            return [];
        }

        return v.EnumerateArray()
            .Where(t => t.ValueKind == JsonValueKind.Array)
            .Select(t => t.EnumerateArray().Select(n => GameData.Number(n) ?? 0).ToArray());
    }

    /// <summary>
    /// Reads _iDescription only when it is an array long enough to have index n. Otherwise the
    /// result is null.
    /// </summary>
    private static double? DescParam(JsonElement row, int n)
        => row.TryGetProperty("_iDescription", out var d) && d.ValueKind == JsonValueKind.Array && d.GetArrayLength() > n
            ? GameData.Number(d[n])
            : null;

    /// <summary>
    /// Normal stands for untagged rows and for a boss with no difficulty word in its AI suffix.
    /// </summary>
    private enum Difficulty
    {
        Normal,
        Easy,
        Hard,
    }
}
