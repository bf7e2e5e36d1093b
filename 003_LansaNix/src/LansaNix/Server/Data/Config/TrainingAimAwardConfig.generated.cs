/*
 * Gives typed access to one row of TrainingAimAwardConfig. The award, DPS and root job fields are
 * each parsed from the underlying JSON element whenever they are read.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("TrainingAimAwardConfig")]
public readonly record struct TrainingAimAwardConfig(JsonElement Row)
{
    public const string TableName = "TrainingAimAwardConfig";

    [ConfigField("_iAward")]
    public long Award => ConfigValue.Integral(Row, "_iAward");

    [ConfigField("_iDps")]
    public long Dps => ConfigValue.Integral(Row, "_iDps");

    [ConfigField("_iRootJob")]
    public long RootJob => ConfigValue.Integral(Row, "_iRootJob");

    public static TrainingAimAwardConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new TrainingAimAwardConfig(row) : null;

    /// <summary>
    /// Select is deferred, so rows are wrapped only as the caller enumerates the result. Nothing is
    /// read from the table until then.
    /// </summary>
    public static IEnumerable<TrainingAimAwardConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new TrainingAimAwardConfig(row));

    /// <summary>
    /// Info lists the same keys and kinds that the properties read. Adding a column means updating
    /// both a property and this list.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false,
    [
        new ConfigFieldInfo("_iAward", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iDps", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iRootJob", ConfigKind.Integral, false),
    ]);
}
