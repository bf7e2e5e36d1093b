using LansaNix.Panel;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
namespace LansaNix.Server.Http;
public sealed partial class PanelBackend : IPanelBackend
{
    /// <summary>
    /// Merges drop lists of several monster variants: rows sharing item, kind and map list collapse
    /// into one, tagged with the representative id of each variant that yields it.
    /// </summary>
    private static List<PanelMonsterDrop> MergeDrops(List<MonsterGroup> variants) => variants.SelectMany(v => v.Members.SelectMany(m => m.Drops).Select(d => (v.Rep.Summary.Id, d)))
        .GroupBy(r => (r.d.ItemId, r.d.Kind, Maps: string.Join(',', r.d.Maps))).Select(g =>
        {
            // From lists those variant ids only when some variants lack the drop; null means every
            // variant drops it.
            var variantIds = g.Select(r => r.Id).Distinct().Order().ToList();
            // The highest-chance row supplies the remaining fields, while Min and Max widen to
            // cover every variant.
            var d = g.MaxBy(r => r.d.Chance).d;
            return d with
            {
                Min = g.Min(r => r.d.Min),
                Max = g.Max(r => r.d.Max),
                From = variantIds.Count < variants.Count ? variantIds : null
            };
        })
        .OrderBy(d => d.Kind.Length > 0)
        .ThenByDescending(d => d.Chance)
        .ThenBy(d => d.Item, StringComparer.OrdinalIgnoreCase)
        .ToList();

    public Task<IReadOnlyList<PanelPetSummary>> PetsAsync() => CachedAsync("pets", () =>
    {
        var items = new List<PanelPetSummary>();
        // Pets with an empty display name are left out; the rest go best quality first, then by
        // name.
        items.AddRange(PetBaseConfig.All(_gameData).Select(PetSummary).Where(p => p.Name.Length > 0).OrderByDescending(p => p.Quality).ThenBy(p => p.Name, StringComparer.OrdinalIgnoreCase));
        return Task.FromResult<IReadOnlyList<PanelPetSummary>>(new PanelList<PanelPetSummary>(items));
    });

    private PanelPetSummary PetSummary(PetBaseConfig pet) => new PanelPetSummary(pet.Id, Name(pet.Name), (int)pet.Quality, QualityLabel(pet.Quality), Image("pets", pet.HeadPic), Image("pets", pet.EncyclopediaPic), (int)pet.Camp);

    public async Task<PanelPet?> PetAsync(long id)
    {
        if (PetBaseConfig.Get(_gameData, id) is not { } pet)
            return null;
        var summary = PetSummary(pet);
        // Ordered by star then stage, so stars[0] is the lowest row and feeds the growth table.
        var stars = PetStarConfig.All(_gameData).Where(s => s.PetId == id).OrderBy(s => s.Star).ThenBy(s => s.Stage).ToList();
        if (stars.Count == 0)
            return new PanelPet(summary, [], [], null, null);
        // Stats and collection attributes come from the stage 0 row of each star; a star without
        // one falls back to its own row.
        var firstStage = stars.Where(s => s.Stage == 0).GroupBy(s => s.Star).ToDictionary(g => g.Key, g => g.First());
        var growth = PetGrowth(pet, stars[0]);
        var steps = stars.Select(s =>
        {
            var first = firstStage.GetValueOrDefault(s.Star, s);
            var (strength, assist) = PetPower(pet, s, 1);
            return new PanelPetStar((int)s.Star, (int)s.Stage, s.BaseAttr / 10000.0,
                strength, assist,
                new PanelList<PanelStat>(first.FightSkill.Where(a => a.Length >= 2).Select(a => AttributeLine(a[0], a[1])).ToList()),
                new PanelList<PanelStat>(first.CollectAttr.Where(a => a.Length >= 2).Select(a => AttributeLine(a[0], a[1])).ToList()),
                s.Piece is [var item, var piece, ..] && item > 0 ? Amount(item, piece) : null,
                s.Stage == 0 ? PetSkills(s) : []);
        }).ToList();
        var catalog = await CatalogAsync();
        // The source monster is matched by display name; among several matches the lowest level
        // wins, and none gives null.
        var monster = catalog.MonstersNamed(summary.Name).Select(g => g.Rep.Summary).OrderBy(m => m.Level).FirstOrDefault();
        var sell = pet.Decompose is [var sellItem, var count, ..] && sellItem > 0 ? Amount(sellItem, count) : null;
        return new PanelPet(summary, growth, steps, monster, sell);
    }

    private List<PanelPetGrowth> PetGrowth(PetBaseConfig pet, PetStarConfig first)
    {
        // A missing NPC counts as variation 0, so the curve rows looked up are just the growth
        // levels.
        var variated = NPCConfig.Get(_gameData, pet.Monster)?.AttributeVariated ?? 0;
        var exp = PetExpConfig.All(_gameData).Where(e => e.Quality == pet.Quality).ToDictionary(e => e.Lv);
        var result = new List<PanelPetGrowth>();
        foreach (var level in GrowthLevels)
            if (AttriMonsterConfig.Get(_gameData, variated * Novice + level) is { } curve)
            {
                var values = curve.Attri.Where(a => a.Length >= 2).GroupBy(a => a[0]).ToDictionary(g => g.Key, g => g.First()[1]);
                // BaseAttr is in ten-thousandths: a curve value of 500 with BaseAttr 12000 shows
                // floor(600) = 600.
                var stats = PetStats.Where(values.ContainsKey).Select(a => new PanelStat(AttributeName(a), AttributeValue(a, Math.Floor(values[a] * first.BaseAttr / 10000.0)))).ToList();
                var (strength, assist) = PetPower(pet, first, level);
                // Levels with no exp row show 0, and negative exp is clamped to 0.
                result.Add(new PanelPetGrowth(level, stats, exp.TryGetValue(level, out var row) ? Math.Max(0, row.Exp) : 0, strength, assist));
            }
        return result;
    }

    private (int Strength, int Assist) PetPower(PetBaseConfig pet, PetStarConfig star, int level)
    {
        var row = PetExpConfig.All(_gameData).Where(e => e.Quality == pet.Quality && e.Lv == level).Select(e => (PetExpConfig?)e).FirstOrDefault();
        var multiple = star.FightOrAssistStrengthMultiple;
        var fight = row?.LvFightStrength ?? 0;
        var assist = row?.LvAssistStrength ?? 0;
        // The multiple is in ten-thousandths: star 100 plus level 2000 at 15000 gives 100 + 3000 =
        // 3100.
        return ((int)(star.StarFightStrength + fight * multiple / 10000), (int)(star.StarAssistStrength + assist * multiple / 10000));
    }

    private List<PanelPetSkill> PetSkills(PetStarConfig star)
    {
        var skills = new List<PanelPetSkill>();
        foreach (var id in star.ActiveSkill)
            AddPetSkill("Active", id, skills);
        AddPetSkill("Passive", star.PassiveMain, skills);
        AddPetSkill("Protect", star.ProtectSkill, skills);
        return skills;
#if false // kept out: another version's pet skill rows; AddPetSkill builds the rows PanelPetSkill takes
        void AddSkill(string type, long id)
        {
            // Ids of zero or below and skills with no level rows are skipped silently.
            if (id <= 0 || SkillVariated.Best(PetSkillConfig.Get(_gameData, id)) is not { Length: > 0 } levels)
                return;
            var first = levels[0];
            // The attack attribute is the first entry of the first ItemId element with three or
            // more values, checking only the first two; otherwise 0.
            var attackId = first.ItemId switch
            {
                [{ Length: >= 3 } id0, ..] => id0[0],
                [{ Length: 2 } , { Length: >= 3 } id1, ..] => id1[0],
                _ => 0
            };
            skills.Add(new PanelPetSkill(
                first.Id,
                AttackTypeLabel(type, first.AttackType),
                SkillName(first.Name, (int)first.SkillModelType),
                AttributeName(attackId),
                string.Join(' ', levels.Take(3).Select(l =>
                {
                    // Only the first three levels are shown; ActiveRate is a fraction, so 0.25
                    // prints as 25%.
                    var tail = $"{l.ActiveRate * 100:0.##}% {l.RangeRate:0.##}";
                    if (l.BonusLevelCondition.Count >= 3)
                        return $"+{l.BonusLevelCondition[2]} {l.BonusLevelCondition[0]} CP{l.BonusLevelCondition[1]} {tail}";
                    return tail;
                })),
                first.CastTime * 1000L,
                string.Join(" / ", levels.Take(3).Select(l => $"{l.Duration}/{l.CoolTime}/{l.MpCost}"))));
        }
#endif
    }
}
