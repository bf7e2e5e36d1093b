/*
 * Builds a character's attribute sheet and sends it to the client and to nearby viewers.
 * AddOwnAttributes gathers contributions from equipment, enchantments, stunts, strengthen and
 * refine levels, resonance tiers, cards, emblems, talents, extra providers and buffs. Keys 1 to 6
 * are held in a separate pool that is emitted at the end and also scaled through
 * AttributeConversionConfig. ApplySpeedOverflow turns attack or cast speed above configured caps
 * into a damage bonus and recomputes the sheet. SendStatsAsync sends the full property list, while
 * SetHpSpAsync clamps and sends only HP and SP; the level, card-upgrade, card and resonance
 * lookups are built on first use and cached in fields.
 */
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Maps;
using Google.Protobuf;
using System.Text.Json;

namespace LansaNix.Server.Game;

public sealed partial class CharacterService
{
    // FinalAtkSpdThdAndCastSpdThd in PublicParamConfig holds the caps and the
    // OverflowAtkSpd2PhysDmgR / OverflowCastSpd2MagicDmgR pair say how much
    // overflow converts into damage bonus.
    internal StatSheet ApplySpeedOverflow(Dictionary<int, double> raw, StatSheet sheet)
    {
        var cfg = _data.Table("PublicParamConfig");
        // Needs at least two caps, index 0 for attack speed and index 1 for cast speed; without
        // them the sheet is returned unchanged.
        if (!cfg.TryGetValue("FinalAtkSpdThdAndCastSpdThd", out var caps) || caps.ValueKind != JsonValueKind.Array || caps.GetArrayLength() < 2)
            return sheet;
        bool changed = false;
        foreach (var (param, capIndex) in new[] { ("OverflowAtkSpd2PhysDmgR", 0), ("OverflowCastSpd2MagicDmgR", 1) })
        {
            // Each rule must hold five numbers: the speed stat key, speed per step, the
            // destination key, bonus per step and the bonus ceiling. A short or missing rule skips
            // only that one conversion.
            if (!cfg.TryGetValue(param, out var rule) || rule.ValueKind != JsonValueKind.Array || rule.GetArrayLength() < 5 || GameData.Number(caps[capIndex]) is not double cap)
                continue;
            // Entries that are not numbers become 0.
            var numbers = rule.EnumerateArray().Select(v => GameData.Number(v) ?? 0).ToArray();
            int statKey = (int)numbers[0]; double perSpd = numbers[1]; int destKey = (int)numbers[2]; double perBonus = numbers[3]; double maxBonus = numbers[4];
            // Example: cap 100, stat 130, perSpd 10, perBonus 2, maxBonus 5 gives over 30, then
            // floor(3)*2 = 6, which the ceiling cuts to 5.
            double over = sheet[statKey] - cap;
            // The perSpd check also keeps the division below from dividing by zero.
            if (over <= 0 || perSpd <= 0) continue;
            // This writes into the caller's raw dictionary, so the caller sees the added bonus.
            raw[destKey] = raw.GetValueOrDefault(destKey) + Math.Min(Math.Floor(over / perSpd) * perBonus, maxBonus);
            changed = true;
        }
        // Recomputes from the updated raw only if at least one bonus was added; otherwise the
        // original sheet object comes back.
        return changed ? StatCalculator.Compute(raw, _data) : sheet;
    }

    private void AddOwnAttributes(GameSession session, RoleProgress p, Action<long, double> Add)
    {
        // Pool for keys 1 to 6, seeded from p.Stats[0..5], so p.Stats needs at least six entries.
        // Every source routes these keys here instead of to Add, so each one is emitted once at
        // the end and can then be scaled by conversion.
        var baseAttr = new double[6];
        for (int i = 0; i < 6; i++) baseAttr[i] = p.Stats[i];
        foreach (var item in Equipped(session))
        {
            var equip = EquipRow(item.Entry);
            // An item with no equipment row contributes nothing, and its enchantments are skipped
            // as well.
            if (equip is JsonElement e)
            {
                // base attributes and affixes fold into the scaling baseAttr pool.
                foreach (var (k, v) in BaseAttributes(item, e).Concat(EquipmentAffixes.Entries(item)))
                    if (k is >= 1 and <= 6) baseAttr[k - 1] += v; else Add(k, v);
                // Each enchantment adds its own attributes plus the skill attributes
                // EnchantService reports for that skill.
                foreach (var (skillId, enchantment) in item.Enchantments)
                    foreach (var (k, v) in enchantment.Attr.Select(a => (a.Key, (double)a.Value)).Concat(EnchantService.SkillAttributes(session, skillId, _data).Select(a => (a.Item1, a.Item2))))
                        if (k is >= 1 and <= 6) baseAttr[k - 1] += v; else Add(k, v);
            }
        }
        foreach (var (k, v) in EquipmentStunts.FlatAttributes(session, _data))
            if (k is >= 1 and <= 6) baseAttr[k - 1] += v; else Add(k, v);
        // Only grids up to 7 get strengthen and refine rows; a grid with no stored level is looked
        // up as level 0.
        foreach (var item in Equipped(session).Where(i => i.Grid <= 7))
        {
            foreach (var levelRow in new JsonElement?[] { StrengthenRow(item.Grid, session.EquipLevels.Strength.GetValueOrDefault(item.Grid)),
                                                      RefineRow(item.Grid, session.EquipLevels.Refine.GetValueOrDefault(item.Grid)) })
                if (levelRow is { } row)
                    foreach (var (k, v) in GameData.Pairs(row, "_kAttr"))
                        Add(k, v);
        }

        // Each resonance table yields at most one row, the highest tier whose requirement is met.
        foreach (var table in new[] { "StrengthenEffectTable", "RefiningEffectTable" })
            if (ResonanceRow(session, table) is { } resonance)
                foreach (var (k, v) in GameData.Pairs(resonance, "_kEffect"))
                    Add(k, v);
        // worn cards: the star's basic attributes plus the CardUpgradeConfig row
        // for the card's level, part and quality.
        foreach (var item in EquipmentStunts.ActiveCards(session, _data))
        {
            // A card without attributes is treated as star 0 and level 0.
            long star = item.Attrs?.GetValueOrDefault(AttrCardStar) ?? 0;
            long level = item.Attrs?.GetValueOrDefault(AttrCardLevel) ?? 0;
            if (CardRow(item.Entry, (int)star) is { } row)
            {
                foreach (var (k, v) in GameData.Pairs(row, "_kBasicAttribute"))
                    if (k is >= 1 and <= 6) baseAttr[k - 1] += v; else Add(k, v);
                // The upgrade bonus applies only when the card has an ItemConfig row and a
                // CardUpgradeConfig row matches its level, part and quality.
                if (_data.Row("ItemConfig", item.Entry) is { } confRow
                    && CardUpgradeRow(level, GameData.Int(confRow, "_iCardPart"), GameData.Int(confRow, "_iQuality")) is { } upgrade)
                    foreach (var (k, v) in GameData.Pairs(upgrade, "_iAttr"))
                        if (k is >= 1 and <= 6) baseAttr[k - 1] += v; else Add(k, v);
            }
        }
        foreach (var emblem in EmblemService.Worn(session))
            foreach (var (k, v) in EmblemService.Attributes(emblem, _data))
                if (k is >= 1 and <= 6) baseAttr[k - 1] += v; else Add(k, v);
        // When no talent provider is set, this contributes nothing.
        foreach (var (k, v) in TalentAttributes?.Invoke(session) ?? [])
            if (k is >= 1 and <= 6) baseAttr[k - 1] += v; else Add(k, v);
        foreach (var extra in ExtraAttributes)
            foreach (var (k, v) in extra(session))
                if (k is >= 1 and <= 6) baseAttr[k - 1] += v; else Add(k, v);
        // active buff attribute changes.
        foreach (var buff in session.Buffs)
            foreach (var (k, v) in buff.Changes)
                if (k is >= 1 and <= 6) baseAttr[k - 1] += v; else Add(k, v);
        // The pooled attributes are emitted only after every source has been added to them.
        for (int i = 0; i < 6; i++) Add(i + 1, baseAttr[i]);
        // career base row: career*1000+level, falling back to the shared row.
        if (BaseRow(p.Career, p.Level) is { } baseRow)
            foreach (var (k, v) in GameData.Pairs(baseRow, "_kAttri"))
                Add(k, v);
        // Job attributes for the career come on top of the level base row.
        foreach (var (k, v) in _data.JobAttributes(p.Career))
            Add(k, v);
        // _iDistanceType 2 selects the _kAttribute2 conversion set; any other value, or a missing
        // JobConfig row, uses _kAttribute1.
        bool isRemote = _data.Row("JobConfig", p.Career) is { } jobCfg && GameData.Int(jobCfg, "_iDistanceType") == 2;
        // Example: a pool value of 50 and a conversion pair (k, 2) give Add(k, 100). A negative
        // pool value is treated as 0, so it never subtracts derived stats.
        for (int i = 1; i <= 6; i++)
            if (_data.Row("AttributeConversionConfig", i) is { } conv)
                foreach (var (k, v) in GameData.Pairs(conv, isRemote ? "_kAttribute2" : "_kAttribute1"))
                    Add(k, v * Math.Max(0, baseAttr[i - 1]));
    }

    /// <summary>
    /// SelfProperties and the sheet's own keys, without duplicates and in ascending order.
    /// </summary>
    private static IEnumerable<int> PropertyIds(StatSheet sheet)
        => SelfProperties.Union(sheet.Data.Keys).Order();
    /// <summary>
    /// When a property has no base value, its base falls back to its current value.
    /// </summary>
    private static (long Id, long Data, long Base)[] EntityPropertiesOf(StatSheet stats)
        => PropertyIds(stats).Select(id => ((long)id, stats[id], stats.Base.GetValueOrDefault(id, stats[id]))).ToArray();

    /// <summary>
    /// Example: career 3 at level 20 looks up 3020; if that row is missing, it falls back to
    /// 1000020.
    /// </summary>
    private JsonElement? BaseRow(int career, int level)
        => _data.Row("AttriBaseLvConfig", career * 1000L + level)
           ?? _data.Row("AttriBaseLvConfig", 1000000L + level);

    public Task RefreshStatsAsync(GameSession session) => SendStatsAsync(session);

    public Func<GameSession, long>? TitleOf { get; set; }

    /// <summary>
    /// Providers AddOwnAttributes calls for each session; keys 1 to 6 they return join the scaling
    /// pool like any other source.
    /// </summary>
    public List<Func<GameSession, IEnumerable<(long Key, double Value)>>> ExtraAttributes { get; } = [];

    public Func<GameSession, IReadOnlyList<(long Key, double Value)>>? MatchAttributes { get; set; }

    public List<Func<GameSession, IEnumerable<(int Key, long Value)>>> DynamicProperties { get; } = [];

    public Func<GameSession, int, int, Task>? GiveBuff { get; set; }

    private async Task SendStatsAsync(GameSession session, bool showChange = false)
    {
        // IDs from the last stored properties are captured before Refresh. Properties that drop
        // out of the new sheet are still sent with whatever value the new stats report.
        var previous = session.EntityProperties.Select(p => (int)p.Item1).ToHashSet();
        Refresh(session);
        var stats = Stats(session);
        var sheet = new Romsg.AllProperty { EntityID = session.Role.Id };
        // The union with SentPropertyIds resends every ID this session has ever been sent, not
        // just the current ones.
        foreach (var id in PropertyIds(stats).Union(previous).Union(session.SentPropertyIds).Order())
        {
            long value = stats[id];
            sheet.Propertys.Add(new Romsg.Property { PropertyId = id, Data = value,
                BaseData = stats.Base.GetValueOrDefault(id, value), Vd64 = value });
            session.SentPropertyIds.Add(id);
        }
        var stat = new Romsg.OnePropertyChange { Property = sheet };
        // showChange tags the update with AttrModTypeBase.
        if (showChange)
            stat.AttrModTypes.Add(AttrModTypeBase);
        await session.SendGameAsync(OnePropertyChange, stat);
        var change = new Romsg.AOIAttrChange { EntityUuid = (ulong)session.Role.Id };
        // Viewers receive only the AoiProperties subset, with BaseData equal to Data.
        foreach (int id in AoiProperties)
            change.Property.Add(new Romsg.AoIProperty { Idx = id, Data = stats[id], BaseData = stats[id] });
        await ToSelfAndViewersAsync(session, AoiAttrChange, change);
    }

    public async Task SetHpSpAsync(GameSession session, long? hp = null, long? sp = null)
    {
        var before = Stats(session);
        // The clamp uses maximums read before the change. Example: MaxHp 500 and hp 700 gives 500,
        // a negative hp gives 0, and null leaves the value as it was.
        if (hp is { } newHp) session.CurrentHp = Math.Clamp(newHp, 0, before[MaxHp]);
        if (sp is { } newSp) session.CurrentSp = Math.Clamp(newSp, 0, before[MaxSp]);
        // Stats are read again so that EntityProperties and both messages carry the new HP and SP.
        var remembered = Stats(session);
        session.EntityProperties = EntityPropertiesOf(remembered);
        var property = new Romsg.OnePropertyChange
        {
            Property = new Romsg.AllProperty { EntityID = session.Role.Id }
        };
        var aoi = new Romsg.AOIAttrChange { EntityUuid = (ulong)session.Role.Id };
        foreach (int id in new[] { Hp, Sp })
        {
            property.Property.Propertys.Add(new Romsg.Property
                { PropertyId = id, Data = remembered[id], BaseData = 0, Vd64 = remembered[id] });
            aoi.Property.Add(new Romsg.AoIProperty { Idx = id, Data = remembered[id] });
        }
        await session.SendGameAsync(OnePropertyChange, property);
        await ToSelfAndViewersAsync(session, AoiAttrChange, aoi);
    }
    private async Task ToSelfAndViewersAsync(GameSession session, uint msgId, IMessage body)
    {
        // The owner always receives the message, even when presentation to others is not allowed.
        await session.SendGameAsync(msgId, body);
        if (!session.Owners.AllowsPresentation(session)) return;
        var viewers = _world.Viewers(session);
        if (viewers.Count == 0) return;
        // The message is prepared once and shared by every viewer.
        var prepared = new PreparedMessage(msgId, body);
        foreach (var viewer in viewers)
        {
            // Presentation permission is checked again before each viewer, because it can change
            // during the awaits. IO, disposed and invalid-operation errors are ignored for that
            // viewer so the remaining viewers are still served.
            if (!session.Owners.AllowsPresentation(session)) break;
            try { await viewer.SendPreparedAsync(prepared); }
            catch (Exception e) when (e is IOException or ObjectDisposedException or InvalidOperationException) { }
        }
    }

    /// <summary>
    /// The equipment grid is matched against the table's _iEquipType column; in LevelRow, the first
    /// row for each (type, level) pair wins.
    /// </summary>
    internal JsonElement? StrengthenRow(int grid, int level) => LevelRow("StrengthenTable", "_iStrengthenInterval", grid, level);
    internal JsonElement? RefineRow(int grid, int level) => LevelRow("RefiningTable", "_iRefiningInterval", grid, level);
    // grid/level row index, built once per table.
    private JsonElement? LevelRow(string table, string levelField, int grid, int level)
        => _levelRows.GetOrAdd(table, t => _data.Table(t).Values.GroupBy(r => (kind: GameData.Int(r, "_iEquipType"), level: GameData.Int(r, levelField))).ToDictionary(g => g.Key, g => g.First()))
                       .TryGetValue((grid, level), out var row) ? row : null;
    /// <summary>
    /// Rows are keyed by level, part and quality; duplicate keys keep the first row, and a missing
    /// match returns null.
    /// </summary>
    private JsonElement? CardUpgradeRow(long level, long part, long quality) => (_cardUpgradeRows ??= _data.Table("CardUpgradeConfig").Values.GroupBy(r => (level: GameData.Int(r, "_iLevel"), part: GameData.Int(r, "_iParts"), quality: GameData.Int(r, "_iQuality"))).ToDictionary(g => g.Key, g => g.First())).TryGetValue((level, part, quality), out var row) ? row : null;

    // resonance requirements parsed once per table.
    private (JsonElement row, long kind, long level)[] ResonanceRows(string table)
    {
        // Cached per table. Rows are sorted by _iEffectLev ascending, and rows without a
        // two-element _kRequest are dropped; kind is how many grids must qualify and level is the
        // minimum level each needs.
        if (!_resonanceRows.TryGetValue(table, out var rows))
            _resonanceRows[table] = rows = _data.Table(table).Values
                .OrderBy(r => GameData.Int(r, "_iEffectLev"))
                .Where(r => r.TryGetProperty("_kRequest", out var rq) && rq.ValueKind == JsonValueKind.Array && rq.GetArrayLength() >= 2)
                .Select(r => (r, (long)(GameData.Number(r.GetProperty("_kRequest")[0]) ?? 0), (long)(GameData.Number(r.GetProperty("_kRequest")[1]) ?? 0))).ToArray();
        return rows;
    }

    private JsonElement? ResonanceRow(GameSession session, string table)
    {
        // A table name starting with "Strengthen" checks strengthen levels; any other name checks
        // refine levels.
        var levels = table.StartsWith("Strengthen") ? session.EquipLevels.Strength : session.EquipLevels.Refine;
        JsonElement? best = null;
        // Later rows overwrite earlier matches, so the highest satisfied _iEffectLev wins.
        // Example: a request of (4, 10) needs at least four of grids 1 to 7 at level 10 or higher.
        foreach (var (row, kind, level) in ResonanceRows(table))
            if (Enumerable.Range(1, 7).Count(g => levels.GetValueOrDefault(g) >= level) >= kind)
                best = row;
        return best;
    }

    // the _iEffectLev of the highest tier whose requirement is met, or 0.
    internal int Resonance(GameSession session, string table)
        => ResonanceRow(session, table) is { } row ? (int)GameData.Int(row, "_iEffectLev") : 0;

    /// <summary>
    /// EquipLevels is stored as UTF-8 JSON under the role id.
    /// </summary>
    internal void SaveEquipLevels(GameSession session) => _roles.SaveEquipLevels(session.Role.Id, JsonSerializer.SerializeToUtf8Bytes(session.EquipLevels));

    /// <summary>
    /// The steps run in order: persist if asked, sync equipment, resend stats, then notify every
    /// StateChanged handler.
    /// </summary>
    internal async Task EquipLevelsChangedAsync(GameSession session, bool persist = true)
    {
        if (persist) SaveEquipLevels(session);
        await SyncAsync(session, EquipSync, BuildEquip(session));
        await SendStatsAsync(session);
        foreach (var r in StateChanged) r(session);
    }
    private Dictionary<int, long> RollAttrs(int entry) => EquipmentAffixes.Create(entry, _data);

    // rolled lines: keys at AttrKeyStart+i and values at 60+i; items without
    // them fall back to the row's _kBasicAttribute.
    private static IEnumerable<(long Key, double Value)> BaseAttributes(InvItem item, JsonElement equip)
    {
        // Items with no rolled lines, marked by having no AttrKeyStart key, use the template's
        // basic attributes instead.
        if (item.Attrs is not { } a || !a.ContainsKey(AttrKeyStart))
            return GameData.Pairs(equip, "_kBasicAttribute");
        var lines = new List<(long, double)>();
        // Reads consecutive slots up to AttrSlots and stops at the first missing key; a missing
        // value counts as 0.
        for (int i = 0; i < AttrSlots && a.TryGetValue(AttrKeyStart + i, out long key); i++)
            lines.Add((key, a.GetValueOrDefault(AttrValueStart + i)));
        return lines;
    }

    /// <summary>
    /// A card is an ItemConfig row of type ItemTypeCard with sub-type 400.
    /// </summary>
    public bool IsCard(int entry) => _data.Row("ItemConfig", entry) is { } r && GameData.Int(r, "_iType") == ItemTypeCard && GameData.Int(r, "_iSubType") == 400;
    // a socketed card's grid is -(worn_grid*10 + socket).
    public static (int Worn, int Socket) CardSocket(InvItem card) => (-card.Grid / 10, -card.Grid % 10);
    /// <summary>
    /// Example: grid 3, socket 2 gives -32, and CardSocket(-32) gives (32/10, 32%10) = (3, 2). This
    /// works only while socket stays between 0 and 9.
    /// </summary>
    public static int CardGrid(int grid, int socket) => -(grid * 10 + socket);

    /// <summary>
    /// Card rows are keyed by card id and star tier, and the first row wins for any duplicate key.
    /// </summary>
    private JsonElement? CardRow(int entry, int tier)
        => (_cardRows ??= _data.Table("CardConfig").Values.GroupBy(r => (card: GameData.Int(r, "_iCardID"), tier: GameData.Int(r, "_iTier"))).ToDictionary(g => g.Key, g => g.First()))
           .TryGetValue((entry, tier), out var row) ? row : null;
}
