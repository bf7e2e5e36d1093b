/*
 * Gives typed access to BarroomTypeConfig rows. Each struct holds one JsonElement, and its three
 * properties read integral values from it on demand. GameData supplies the rows to Get and All,
 * and Info lists the same fields for metadata use.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
namespace LansaNix.Server.Data.Config;

[ConfigTable("BarroomTypeConfig")]
public readonly record struct BarroomTypeConfig(JsonElement Row)
{
    public const string TableName = "BarroomTypeConfig";

    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iNameID")] public long NameId => ConfigValue.Integral(Row, "_iNameID");
    [ConfigField("_iType")] public long Type => ConfigValue.Integral(Row, "_iType");

    public static BarroomTypeConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new BarroomTypeConfig(row) : null;

    /// <summary>
    /// Select is deferred, so rows are wrapped only as the result is enumerated, and this happens
    /// again on each new enumeration.
    /// </summary>
    public static IEnumerable<BarroomTypeConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new BarroomTypeConfig(row));

    public static ConfigTableInfo Info { get; } = new(
        TableName,
        false, false,
        [
            new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iNameID", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iType", ConfigKind.Integral, false)
        ]);
}
