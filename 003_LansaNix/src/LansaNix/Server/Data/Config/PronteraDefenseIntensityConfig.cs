/*
 * Wraps a PronteraDefenseIntensityConfig row that holds an integer id, a flat list of _iTime
 * values and a nested list of _kIntensity rows. Each column is read with the ConfigValue helper
 * that matches its kind.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("PronteraDefenseIntensityConfig")]
public readonly record struct PronteraDefenseIntensityConfig(JsonElement Row)
{
    public const string TableName = "PronteraDefenseIntensityConfig";

    [ConfigField("_iId")]
    public long Id => ConfigValue.Integral(Row, "_iId");
    [ConfigField("_iTime")]
    public long[] Time => ConfigValue.Ints(Row, "_iTime");
    /// <summary>
    /// Read with IntRows, so the result is an array of arrays. Info declares this column as
    /// ConfigKind.IntRows to match.
    /// </summary>
    [ConfigField("_kIntensity")]
    public long[][] Intensity => ConfigValue.IntRows(Row, "_kIntensity");

    public static PronteraDefenseIntensityConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new PronteraDefenseIntensityConfig(row) : null;

    public static IEnumerable<PronteraDefenseIntensityConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new PronteraDefenseIntensityConfig(row));

    public static ConfigTableInfo Info { get; } = new(
        TableName,
        Optional: false,
        Grouped: false,
        [
            new ConfigFieldInfo("_iId", ConfigKind.Integral),
            new ConfigFieldInfo("_iTime", ConfigKind.Ints),
            new ConfigFieldInfo("_kIntensity", ConfigKind.IntRows),
        ]
    );
}
