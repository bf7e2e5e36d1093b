using System.Text.Json;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;

namespace LansaNix.Server.Game;

/// <summary>
/// A character's power: the parts of the client's power package (level and Paragon, job
/// resonance, title, equipment rating, refine and strengthen, socketed cards, totems, Soul
/// Echoes), each a normal and a season value, and their sum. The current sum and the highest
/// ever reached ride in the role's emblem blob, so boards can rank offline roles. Syncs mark the
/// session; the ticker recomputes it and sends a change notice when the sum moved.
/// </summary>
public sealed class PowerService : IGameTicker
{
    public const uint ChangeNtf = 31502u, PackageNtf = 31503u;
    private const int CardLevel = 501, CardStar = 502;
    // A session's power is republished at most once per second.
    private const long PublishEveryMs = 1000;

    /// <summary>The stored power: last current value and the history maximum, per unit.</summary>
    public sealed record Record(long Normal, long Season, long HistoryNormal, long HistorySeason);

    /// <summary>A session's power as last computed.</summary>
    public sealed class Snapshot
    {
        public Romsg.PlayerPowerPackage Package { get; set; } = new();
        public Romsg.PowerUnit Current { get; set; } = new();
        public Romsg.PowerUnit History { get; set; } = new();
        // Set by any sync once the login has sent the package; cleared when the ticker takes it.
        internal bool Dirty { get; set; }
        internal bool Ready { get; set; }
    }

    /// <summary>Season power of the Paragon (Astral Level) nodes; set by ParagonService.</summary>
    public Func<GameSession, long>? ParagonPower { get; set; }
    /// <summary>The role's title rank; set by TitleService.</summary>
    public Func<GameSession, long>? TitleId { get; set; }

    private readonly GameData _data;
    private readonly CharacterService _character;
    private readonly TotemService _totems;
    private readonly EmblemService _emblems;
    private readonly RoleStore _roles;
    private readonly SessionRegistry _sessions;
    private readonly GameLoop _loop;
    private readonly JobResonance _resonance;

    public PowerService(GameData data, CharacterService character, TotemService totems, EmblemService emblems,
        RoleStore roles, SessionRegistry sessions, GameLoop loop)
    {
        _data = data; _character = character; _totems = totems; _emblems = emblems;
        _roles = roles; _sessions = sessions; _loop = loop;
        _resonance = new JobResonance(data);
        emblems.PublishPower = PublishAsync;
    }

    public static Romsg.PowerUnit Current(GameSession s) => s.Power?.Current ?? new();
    public static Romsg.PowerUnit History(GameSession s) => s.Power?.History ?? new();
    public static long Total(Romsg.PowerUnit? power) => power is null ? 0 : power.NormalPower + power.SeasonPower;

    /// <summary>The current power stored in an emblem blob, null when the blob holds none.</summary>
    public static long? StoredTotal(byte[]? emblems) =>
        emblems is { Length: > 0 } && JsonSerializer.Deserialize<EmblemService.EmblemState>(emblems)?.Power is { } record
            ? record.Normal + record.Season : null;

    /// <summary>Starts the role with no power; nothing is published until the login has sent it.</summary>
    public void Load(GameSession s)
    {
        s.Power = new Snapshot();
        s.PlanPowers = null;
        s.PowerPublishedMs = 0;
    }

    /// <summary>Computes the power once every part has loaded, from the stored history on.</summary>
    public void Prime(GameSession s)
    {
        var snapshot = s.Power ??= new Snapshot();
        if (s.Emblems?.Power is { } stored)
            snapshot.History = new() { NormalPower = stored.HistoryNormal, SeasonPower = stored.HistorySeason };
        Compute(s, snapshot);
        s.PlanPowers = (_, _) => { if (snapshot.Ready) snapshot.Dirty = true; };
    }

    /// <summary>Sends the power package and stores the power the login found.</summary>
    public async Task LoginAsync(GameSession s)
    {
        if (s.Power is not { } snapshot) return;
        Compute(s, snapshot);
        Save(s, snapshot);
        snapshot.Ready = true;
        await s.SendGameAsync(PackageNtf, new Romsg.PlayerPowerPackageNtf { PowerPackage = snapshot.Package.Clone() });
    }

    /// <summary>The power of the session's state as it stands (GenreService projects a plan into it first).</summary>
    public Romsg.PowerUnit GenrePower(GameSession s) => Sum(Package(s));

    public void Tick(GameTime time)
    {
        var now = (long)time.Now.TotalMilliseconds;
        foreach (var s in _sessions.All())
        {
            if (s.Role is null || s.Power is not { Ready: true, Dirty: true } snapshot || now - s.PowerPublishedMs < PublishEveryMs) continue;
            snapshot.Dirty = false;
            s.PowerPublishedMs = now;
            _loop.PostOwned(s, () => PublishAsync(s));
        }
    }

    /// <summary>Recomputes the power and tells the client when it changed.</summary>
    private async Task PublishAsync(GameSession s)
    {
        if (s.Power is not { Ready: true } snapshot || s.Progress is null) return;
        var before = snapshot.Current;
        Compute(s, snapshot);
        if (snapshot.Current.Equals(before)) return;
        Save(s, snapshot);
        await s.SendGameAsync(ChangeNtf, new Romsg.PlayerChangePowerNtf
        {
            CurPower = snapshot.Current.Clone(),
            ChangePower = new() { NormalPower = snapshot.Current.NormalPower - before.NormalPower, SeasonPower = snapshot.Current.SeasonPower - before.SeasonPower },
            MaxHistoryPower = snapshot.History.Clone(),
            PowerPackage = snapshot.Package.Clone(),
        });
    }

    private void Compute(GameSession s, Snapshot snapshot)
    {
        snapshot.Package = Package(s);
        snapshot.Current = Sum(snapshot.Package);
        // Each unit of the history only ever rises.
        snapshot.History = new()
        {
            NormalPower = Math.Max(snapshot.History.NormalPower, snapshot.Current.NormalPower),
            SeasonPower = Math.Max(snapshot.History.SeasonPower, snapshot.Current.SeasonPower),
        };
    }

    /// <summary>Writes the power into the role's emblem blob when it differs from the stored one.</summary>
    private void Save(GameSession s, Snapshot snapshot)
    {
        var record = new Record(snapshot.Current.NormalPower, snapshot.Current.SeasonPower, snapshot.History.NormalPower, snapshot.History.SeasonPower);
        if (s.Role is null || s.Emblems is not { } emblems || record == emblems.Power) return;
        emblems.Power = record;
        _roles.SaveEmblems(s.Role.Id, JsonSerializer.SerializeToUtf8Bytes(emblems));
    }

    private static Romsg.PowerUnit Sum(Romsg.PlayerPowerPackage package)
    {
        Romsg.PowerUnit[] parts = [package.LevelUpAddPointScore, package.SkillAddPointScore, package.TitleScore, package.EquipRankScore,
            package.EquipRefineScore, package.EquipStrengthenScore, package.CardSuitScore, package.CardFillInEquipScore,
            package.TotemScore, package.EmblemScore];
        return new() { NormalPower = parts.Sum(p => p?.NormalPower ?? 0), SeasonPower = parts.Sum(p => p?.SeasonPower ?? 0) };
    }

    private Romsg.PlayerPowerPackage Package(GameSession s)
    {
        var progress = s.Progress;
        var equipped = s.Items.Where(i => i.Grid > 0).ToList();
        long title = TitleId?.Invoke(s) ?? 0;
        return new Romsg.PlayerPowerPackage
        {
            LevelUpAddPointScore = new()
            {
                NormalPower = progress is not null && BaseLvConfig.Get(_data, progress.Level) is { } level ? level.Power : 0,
                SeasonPower = ParagonPower?.Invoke(s) ?? 0,
            },
            SkillAddPointScore = new() { NormalPower = progress is null ? 0 : _resonance.Power(_resonance.ResonanceId(progress)) },
            TitleScore = new() { NormalPower = title > 0 && TitleConfig.Get(_data, title) is { } row ? row.PowerAdd : 0 },
            // An equipment's rating plus the power of its enchantments.
            EquipRankScore = new()
            {
                NormalPower = equipped.Sum(i => EquipmentRating.Calculate(i, _data)
                    + i.Enchantments.Keys.Sum(e => _data.Row("Enchantment", e) is { } row ? GameData.Int(row, "_iPower") : 0)),
                SeasonPower = equipped.Sum(i => i.Enchantments.Keys.Sum(e => _data.Row("Enchantment", e) is { } row ? GameData.Int(row, "_iSeasonPower") : 0)),
            },
            EquipRefineScore = new() { NormalPower = LevelPower(s, equipped, "RefiningEffectTable", s.EquipLevels.Refine, _character.RefineRow) },
            EquipStrengthenScore = new() { NormalPower = LevelPower(s, equipped, "StrengthenEffectTable", s.EquipLevels.Strength, _character.StrengthenRow) },
            CardSuitScore = new(),
            CardFillInEquipScore = Cards(s),
            TotemScore = s.Totems is { } totems ? _totems.CurrentPlanPower(s, totems) : new(),
            EmblemScore = s.Emblems is { } emblems ? _emblems.GenrePower(s, emblems) : new(),
        };
    }

    /// <summary>
    /// Refine or strengthen: each worn grid's level row (grids 1 to 7, as the stats take them)
    /// rated by the attribute weights, plus the reached resonance row's own power.
    /// </summary>
    private long LevelPower(GameSession s, List<InvItem> equipped, string resonanceTable, IReadOnlyDictionary<int, int> levels,
        Func<int, int, JsonElement?> levelRow)
    {
        double rated = 0;
        foreach (var item in equipped.Where(i => i.Grid <= 7))
            if (levelRow(item.Grid, levels.GetValueOrDefault(item.Grid)) is { } row)
                rated += GameData.Pairs(row, "_kAttr").Sum(p => p.Value * AttributePower(p.Key));
        var reached = _character.Resonance(s, resonanceTable);
        var resonance = reached == 0 ? 0 : _data.Table(resonanceTable).Values
            .Where(r => GameData.Int(r, "_iEffectLev") == reached).Select(r => GameData.Int(r, "_iPower")).FirstOrDefault();
        return (long)Math.Ceiling(rated) + resonance;
    }

    private double AttributePower(long attribute) =>
        _data.Row("AttributeConfig", attribute) is { } row && row.TryGetProperty("_iPower", out var power) ? GameData.Number(power) ?? 0 : 0;

    /// <summary>Socketed cards: the card's star row power plus its upgrade row's power.</summary>
    private Romsg.PowerUnit Cards(GameSession s)
    {
        long normal = 0, season = 0;
        foreach (var card in EquipmentStunts.ActiveCards(s, _data))
        {
            long star = card.Attrs?.GetValueOrDefault(CardStar) ?? 0, level = card.Attrs?.GetValueOrDefault(CardLevel) ?? 0;
            if (EquipmentStunts.CardRow(_data, card.Entry, star) is { } row) normal += GameData.Int(row, "_iPower");
            if (_data.Row("ItemConfig", card.Entry) is { } item && CardUpgradeConfig.All(_data).FirstOrDefault(u => u.Level == level
                    && u.Parts == GameData.Int(item, "_iCardPart") && u.Quality == GameData.Int(item, "_iQuality")) is { Row.ValueKind: JsonValueKind.Object } upgrade)
            { normal += upgrade.Power; season += upgrade.SeasonPower; }
        }
        return new() { NormalPower = normal, SeasonPower = season };
    }
}
