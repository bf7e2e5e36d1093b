/*
 * Gives typed read access to PerformanceConfig rows from GameData. Each struct holds one
 * JsonElement row, and its properties decode fields on demand through ConfigValue: six as single
 * integers and _iType as an integer array. Get and All only create wrappers, so no field is read
 * until a property is used.
 */
namespace LansaNix.Server.Data.Config;

using System.Text.Json;

[ConfigTable("PerformanceConfig")]
public readonly record struct PerformanceConfig(JsonElement Row)
{
    public const string TableName = "PerformanceConfig";

    [ConfigField("_iDuration")]
    public long Duration => ConfigValue.Integral(Row, "_iDuration");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iPerformanceCD")]
    public long PerformanceCD => ConfigValue.Integral(Row, "_iPerformanceCD");

    [ConfigField("_iSex")]
    public long Sex => ConfigValue.Integral(Row, "_iSex");

    [ConfigField("_iSort")]
    public long Sort => ConfigValue.Integral(Row, "_iSort");

    /// <summary>
    /// Unlike the other fields, this one is read with ConfigValue.Ints, and Info lists it as
    /// ConfigKind.Ints to match.
    /// </summary>
    [ConfigField("_iType")]
    public long[] Type => ConfigValue.Ints(Row, "_iType");

    [ConfigField("_iUnlockCondition")]
    public long UnlockCondition => ConfigValue.Integral(Row, "_iUnlockCondition");

    public static PerformanceConfig? Get(GameData data, long id)
    {
        if (data.Row(TableName, id) is JsonElement row) return new PerformanceConfig(row);
        return null;
    }

    /// <summary>
    /// Select is lazy: rows are wrapped as the result is enumerated, and again on each new
    /// enumeration.
    /// </summary>
    public static IEnumerable<PerformanceConfig> All(GameData data)
        => data.Table(TableName).Values.Select(row => new PerformanceConfig(row));

    public static ConfigTableInfo Info { get; } = new ConfigTableInfo("PerformanceConfig", false, false,
    [
        new ConfigFieldInfo("_iDuration", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iPerformanceCD", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iSex", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iSort", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iType", ConfigKind.Ints, false),
        new ConfigFieldInfo("_iUnlockCondition", ConfigKind.Integral, false),
    ]);
}
