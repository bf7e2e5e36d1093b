using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// Typed row over the <c>EscortCartConfig</c> table. The underlying <see cref="JsonElement"/>
/// row is the source of truth and is available via <see cref="Row"/> for anything
/// the typed properties don't cover.
/// </summary>
[ConfigTable("EscortCartConfig")]
public readonly record struct EscortCartConfig(JsonElement Row)
{
    /// <summary>
    /// Used by Get and All to find rows, so it has to stay equal to the attribute name and the name
    /// in Info.
    /// </summary>
    public const string TableName = "EscortCartConfig";

    /// <summary>
    /// Every ConfigField property below needs an entry here with the same key and kind, or Info
    /// stops describing the row.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new("EscortCartConfig", Optional: false, Grouped: false, [
        new("_iMaxTransportNum", ConfigKind.Integral, false),
        new("_kDamageLevelArgs", ConfigKind.IntRows, false),
        new("_kDrops", ConfigKind.IntRows, false),]);

    [ConfigField("_iMaxTransportNum")] public long MaxTransportNum => ConfigValue.Integral(Row, "_iMaxTransportNum");
    /// <summary>
    /// Each read builds a new jagged array from the row, so cache it when a loop uses it more than
    /// once.
    /// </summary>
    [ConfigField("_kDamageLevelArgs")] public long[][] DamageLevelArgs => ConfigValue.IntRows(Row, "_kDamageLevelArgs");
    [ConfigField("_kDrops")] public long[][] Drops => ConfigValue.IntRows(Row, "_kDrops");

    /// <summary>
    /// A missing id gives null, not a default cart.
    /// </summary>
    public static EscortCartConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new EscortCartConfig(row) : null;

    public static IEnumerable<EscortCartConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new EscortCartConfig(row));
}
