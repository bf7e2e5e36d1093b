using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// Typed row over the <c>EscortPointAreaConfig</c> table. The underlying <see cref="JsonElement"/>
/// row is the source of truth and is available via <see cref="Row"/> for anything
/// the typed properties don't cover.
/// </summary>
[ConfigTable("EscortPointAreaConfig")]
public readonly record struct EscortPointAreaConfig(JsonElement Row)
{
    /// <summary>
    /// Kept equal to the attribute and Info names, since lookups go through this constant.
    /// </summary>
    public const string TableName = "EscortPointAreaConfig";

    /// <summary>
    /// Keys are spelled exactly as in the table, including "_kOutpostlNpcConfig", and must match
    /// the ConfigField keys character for character.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new("EscortPointAreaConfig", Optional: false, Grouped: false, [
        new("_iMapId", ConfigKind.Integral, false),
        new("_iPointId", ConfigKind.Integral, false),
        new("_kOutpostlNpcConfig", ConfigKind.IntRows, false),]);

    [ConfigField("_iMapId")] public long MapId => ConfigValue.Integral(Row, "_iMapId");
    [ConfigField("_iPointId")] public long PointId => ConfigValue.Integral(Row, "_iPointId");
    /// <summary>
    /// The property name keeps the key's spelling so the two can be matched by eye.
    /// </summary>
    [ConfigField("_kOutpostlNpcConfig")] public long[][] OutpostlNpcConfig => ConfigValue.IntRows(Row, "_kOutpostlNpcConfig");

    /// <summary>
    /// Gives null when the id has no row.
    /// </summary>
    public static EscortPointAreaConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new EscortPointAreaConfig(row) : null;

    public static IEnumerable<EscortPointAreaConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new EscortPointAreaConfig(row));
}
