/*
 * Provides typed access to BaseLvLimitConfig rows. Each struct keeps one JsonElement, and four
 * properties read integral values from it whenever they are accessed. Get and All take rows from
 * GameData, and Info describes the table name and its integral fields.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
namespace LansaNix.Server.Data.Config;

[ConfigTable("BaseLvLimitConfig")]
public readonly record struct BaseLvLimitConfig(JsonElement Row)
{
    public const string TableName = "BaseLvLimitConfig";

    [ConfigField("_iBaseLimit")] public long BaseLimit => ConfigValue.Integral(Row, "_iBaseLimit");
    [ConfigField("_iDay")] public long Day => ConfigValue.Integral(Row, "_iDay");
    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iServerLv")] public long ServerLv => ConfigValue.Integral(Row, "_iServerLv");

    /// <summary>
    /// Passes the id straight to GameData.Row and wraps the result. A null result is returned as
    /// null.
    /// </summary>
    public static BaseLvLimitConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new BaseLvLimitConfig(row) : null;

    public static IEnumerable<BaseLvLimitConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new BaseLvLimitConfig(row));

    /// <summary>
    /// Info is built once per type and holds the same four field names as the properties, each with
    /// ConfigKind.Integral.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(
        TableName,
        false, false,
        [
            new ConfigFieldInfo("_iBaseLimit", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iDay", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iServerLv", ConfigKind.Integral, false)
        ]);
}
