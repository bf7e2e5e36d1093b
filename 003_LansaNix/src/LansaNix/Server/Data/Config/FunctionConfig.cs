/*
 * Wraps a FunctionConfig row: an integral id and open condition plus a name kept as a JsonElement,
 * with Get, All and Info following the same pattern as the other config tables.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("FunctionConfig")]
public readonly record struct FunctionConfig(JsonElement Row)
{
    public const string TableName = "FunctionConfig";

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_kOpenCondition")]
    public long OpenCondition => ConfigValue.Integral(Row, "_kOpenCondition");

    /// <summary>
    /// Name comes back as a nullable JsonElement rather than a converted value, so callers check
    /// for null and inspect ValueKind before reading it.
    /// </summary>
    [ConfigField("_iName")]
    public JsonElement? Name => ConfigValue.Raw(Row, "_iName");

    public static FunctionConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new(row) : null;

    public static IEnumerable<FunctionConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new FunctionConfig(row));

    public static ConfigTableInfo Info { get; } = new(
        "FunctionConfig",
        false,
        false,
        [
            new("_iID", ConfigKind.Integral, false),
            new("_kOpenCondition", ConfigKind.Integral, false),
            new("_iName", ConfigKind.Raw, false)
        ]);
}
