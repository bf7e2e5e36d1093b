/*
 * Exposes one TotemRestraintConfig row as a read-only typed view over its JSON, reading Id from
 * _iID on each access; the static members fetch one row or every row through GameData and describe
 * the table's single field.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable(TableName)]
public readonly record struct TotemRestraintConfig(JsonElement Row) {
    public const string TableName = "TotemRestraintConfig";

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    public static TotemRestraintConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new TotemRestraintConfig(row) : null;

    public static IEnumerable<TotemRestraintConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new TotemRestraintConfig(row));

    public static ConfigTableInfo Info { get; } = new(
        TableName,
        false,
        false,
        new ConfigFieldInfo[] {
            new("_iID", ConfigKind.Integral, false),
        });
}
