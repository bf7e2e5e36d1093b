using System.Text.Json;
using Google.Protobuf;
using LansaNix.Server.Data;
using Romsg;

namespace LansaNix.Server.Game;

/// <summary>
/// A role's combat power: the normal part weighs its stats by AttributeConfig's _iPower and adds
/// its paragon power; the season part is its emblem power. The best power seen is kept with the
/// emblem state (EmblemState.Power) and shown beside the current one in the base info.
/// </summary>
public sealed class PowerService(CharacterService character, GameData data)
{
    /// <summary>The stored best power, saved with the emblem state.</summary>
    public sealed record Record(long Normal, long Season);

    /// <summary>The session's current power and the best it has had.</summary>
    public sealed class Snapshot
    {
        public PowerUnit Current { get; set; } = new();
        public PowerUnit History { get; set; } = new();
    }

    /// <summary>The worn title, supplied by TitleService.</summary>
    public Func<GameSession, long>? TitleId { get; set; }

    /// <summary>The power the paragon levels add, supplied by ParagonService.</summary>
    public Func<GameSession, long>? ParagonPower { get; set; }

    public static PowerUnit Current(GameSession s) => s.Power?.Current ?? new PowerUnit();

    public static PowerUnit History(GameSession s) => s.Power?.History ?? new PowerUnit();

    public static long Total(PowerUnit power) => power.NormalPower + power.SeasonPower;

    /// <summary>The best total stored in an emblem state blob, or null when none is stored.</summary>
    public static long? StoredTotal(byte[]? emblems) =>
        emblems is { Length: > 0 } && JsonSerializer.Deserialize<EmblemService.EmblemState>(emblems)?.Power is { } best
            ? best.Normal + best.Season : null;

    /// <summary>Starts the session from its stored best power, before anything is computed.</summary>
    public void Load(GameSession s) => s.Power = new Snapshot
    {
        History = s.Emblems?.Power is { } best
            ? new PowerUnit { NormalPower = best.Normal, SeasonPower = best.Season } : new PowerUnit(),
    };

    /// <summary>Computes the current power once every source has loaded, raising the best one.</summary>
    public void Prime(GameSession s)
    {
        if (s.Role is null || s.Progress is null) return;
        var snapshot = s.Power ??= new Snapshot();
        snapshot.Current = GenrePower(s);
        if (Total(snapshot.Current) > Total(snapshot.History))
        {
            snapshot.History = snapshot.Current.Clone();
            if (s.Emblems is { } emblems) emblems.Power = new Record(snapshot.History.NormalPower, snapshot.History.SeasonPower);
        }
    }

    /// <summary>After login, every stat or base-info sync recomputes the power.</summary>
    public Task LoginAsync(GameSession s)
    {
        s.PlanPowers = (_, _) => Prime(s);
        Prime(s);
        return Task.CompletedTask;
    }

    /// <summary>The power the session's present stats and sources give.</summary>
    public PowerUnit GenrePower(GameSession s)
    {
        decimal weighted = 0;
        foreach (var (id, value) in character.Stats(s).Data)
            if (data.Row("AttributeConfig", id) is { } config && config.TryGetProperty("_iPower", out var power)
                && power.ValueKind == JsonValueKind.Number && power.TryGetDecimal(out var weight))
                weighted += value * weight;
        long normal = (long)decimal.Round(Math.Max(0, weighted), 0, MidpointRounding.AwayFromZero)
            + (ParagonPower?.Invoke(s) ?? 0);
        return new PowerUnit { NormalPower = normal, SeasonPower = s.EmblemPower };
    }
}
