/*
 * Exposes the VehicleConfig table's single seat-list field from one JSON row, with Get looking up
 * a row by id, All wrapping every row, and Info describing the one field.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
namespace LansaNix.Server.Data.Config;

[ConfigTable("VehicleConfig")]
public readonly record struct VehicleConfig(JsonElement Row) {

    public const string TableName = "VehicleConfig";

    /// <summary>
    /// Each access calls ConfigValue.Ints again, so hold the result in a local when reading it
    /// repeatedly.
    /// </summary>
    [ConfigField("_kSeats")]    public long[] Seats         => ConfigValue.Ints(Row, "_kSeats");

    public static VehicleConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new VehicleConfig(row) : null;

    public static IEnumerable<VehicleConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new VehicleConfig(row));

    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false, [
        new ConfigFieldInfo("_kSeats", ConfigKind.Ints, false),
    ]);
}
