/*
 * Wraps one VehicleSeatConfig JSON row, reading three integral and three integer-list fields on
 * demand through ConfigValue. Get returns null when GameData has no row for the id; otherwise it
 * wraps that row. All wraps every row of the table, and Info lists the same six fields and kinds
 * as the attributes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
namespace LansaNix.Server.Data.Config;

[ConfigTable("VehicleSeatConfig")]
public readonly record struct VehicleSeatConfig(JsonElement Row) {

    public const string TableName = "VehicleSeatConfig";

    /// <summary>
    /// Field names in the attribute, the getter and Info must stay identical, because each is
    /// matched by its exact string.
    /// </summary>
    [ConfigField("_iChange3C")]    public long Change3C         => ConfigValue.Integral(Row, "_iChange3C");
    [ConfigField("_iExitNpcAction")]    public long ExitNpcAction         => ConfigValue.Integral(Row, "_iExitNpcAction");
    [ConfigField("_iType")]    public long Type         => ConfigValue.Integral(Row, "_iType");
    [ConfigField("_kGameplayBtnId")]    public long[] GameplayBtnId         => ConfigValue.Ints(Row, "_kGameplayBtnId");
    [ConfigField("_kMainSkills")]    public long[] MainSkills         => ConfigValue.Ints(Row, "_kMainSkills");
    [ConfigField("_kSkills")]    public long[] Skills         => ConfigValue.Ints(Row, "_kSkills");

    /// <summary>
    /// The result is a nullable struct, so callers check HasValue rather than testing against null
    /// on a reference.
    /// </summary>
    public static VehicleSeatConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new VehicleSeatConfig(row) : null;

    public static IEnumerable<VehicleSeatConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new VehicleSeatConfig(row));

    /// <summary>
    /// Adding a property means adding a matching entry here, or the table description and the
    /// wrapper fall out of step.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false, [
        new ConfigFieldInfo("_iChange3C", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iExitNpcAction", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iType", ConfigKind.Integral, false),
        new ConfigFieldInfo("_kGameplayBtnId", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kMainSkills", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kSkills", ConfigKind.Ints, false),
    ]);
}
