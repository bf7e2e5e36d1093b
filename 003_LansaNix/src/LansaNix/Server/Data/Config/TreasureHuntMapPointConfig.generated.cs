/*
 * Exposes one TreasureHuntMapPointConfig row as three integral fields. Get looks a row up by id
 * through GameData, and All wraps every row of the table.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("TreasureHuntMapPointConfig")]
public readonly record struct TreasureHuntMapPointConfig(JsonElement Row)
{
    public const string TableName = "TreasureHuntMapPointConfig";

    /// <summary>
    /// Id is read from the row's own _iId column. This type does not check whether it matches the
    /// key that was passed to Get.
    /// </summary>
    [ConfigField("_iId")]
    public long Id => ConfigValue.Integral(Row, "_iId");

    [ConfigField("_iMapId")]
    public long MapId => ConfigValue.Integral(Row, "_iMapId");

    [ConfigField("_iMapPointId")]
    public long MapPointId => ConfigValue.Integral(Row, "_iMapPointId");

    public static TreasureHuntMapPointConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new TreasureHuntMapPointConfig(row) : null;

    public static IEnumerable<TreasureHuntMapPointConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new TreasureHuntMapPointConfig(row));

    /// <summary>
    /// Every field is marked non-optional with kind Integral, matching the Integral reads in the
    /// properties above.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false,
    [
        new ConfigFieldInfo("_iId", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iMapId", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iMapPointId", ConfigKind.Integral, false),
    ]);
}
