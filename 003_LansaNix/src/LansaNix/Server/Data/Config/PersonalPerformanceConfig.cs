/*
 * Wraps one PersonalPerformanceConfig row from GameData, exposing the integral _iID and
 * _iUnlockCondition fields. Each is read from the stored JsonElement whenever its property is
 * used.
 */
namespace LansaNix.Server.Data.Config;

using System.Text.Json;

[ConfigTable("PersonalPerformanceConfig")]
public readonly record struct PersonalPerformanceConfig(JsonElement Row)
{
    public const string TableName = "PersonalPerformanceConfig";

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iUnlockCondition")]
    public long UnlockCondition => ConfigValue.Integral(Row, "_iUnlockCondition");

    public static PersonalPerformanceConfig? Get(GameData data, long id)
    {
        // The pattern match succeeds only when GameData returns a JsonElement for this id.
        // Otherwise the method returns null, so callers must check before reading fields.
        if (data.Row(TableName, id) is JsonElement row) return new PersonalPerformanceConfig(row);
        return null;
    }

    public static IEnumerable<PersonalPerformanceConfig> All(GameData data)
        => data.Table(TableName).Values.Select(row => new PersonalPerformanceConfig(row));

    public static ConfigTableInfo Info { get; } = new ConfigTableInfo("PersonalPerformanceConfig", false, false,
    [
        new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iUnlockCondition", ConfigKind.Integral, false),
    ]);
}
