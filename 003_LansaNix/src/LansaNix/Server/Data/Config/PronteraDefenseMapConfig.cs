/*
 * Gives typed access to PronteraDefenseMapConfig rows, reading DefensePoint, Id and MapId as
 * integers from the row's JsonElement each time they are used.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("PronteraDefenseMapConfig")]
public readonly record struct PronteraDefenseMapConfig(JsonElement Row)
{
    public const string TableName = "PronteraDefenseMapConfig";

    [ConfigField("_iDefensePoint")]
    public long DefensePoint => ConfigValue.Integral(Row, "_iDefensePoint");
    [ConfigField("_iId")]
    public long Id => ConfigValue.Integral(Row, "_iId");
    [ConfigField("_iMapId")]
    public long MapId => ConfigValue.Integral(Row, "_iMapId");

    /// <summary>
    /// The lookup goes through data.Row by table name and id. When no row matches, the method
    /// returns null instead of a wrapper.
    /// </summary>
    public static PronteraDefenseMapConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new PronteraDefenseMapConfig(row) : null;

    public static IEnumerable<PronteraDefenseMapConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new PronteraDefenseMapConfig(row));

    /// <summary>
    /// Lists the three fields in the same order and with the same kinds as the properties above.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(
        TableName,
        Optional: false,
        Grouped: false,
        [
            new ConfigFieldInfo("_iDefensePoint", ConfigKind.Integral),
            new ConfigFieldInfo("_iId", ConfigKind.Integral),
            new ConfigFieldInfo("_iMapId", ConfigKind.Integral),
        ]
    );
}
