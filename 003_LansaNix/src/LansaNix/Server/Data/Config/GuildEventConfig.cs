/*
 * Wraps a GuildEventConfig row whose only read column is Type, and reaches rows through GameData
 * by id or as a whole table.
 */
namespace LansaNix.Server.Data.Config;

using System.Text.Json;

/// <summary>GuildEvent row. _iType -> Type [Integral].</summary>
[ConfigTable("GuildEventConfig")]
public readonly record struct GuildEventConfig(JsonElement Row)
{
    public const string TableName = "GuildEventConfig";

    [ConfigField("_iType")]
    public long Type => ConfigValue.Integral(Row, "_iType");

    /// <summary>
    /// The id is the key GameData.Row uses, not a column of this struct, since Type is the only one
    /// read.
    /// </summary>
    public static GuildEventConfig? Get(GameData data, long id)
        => data.Row(TableName, id) is { } row ? new GuildEventConfig(row) : null;

    public static IEnumerable<GuildEventConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new GuildEventConfig(row));

    /// <summary>
    /// Info lists just the one Integral column.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(TableName, false, false, new ConfigFieldInfo[] { new("_iType", ConfigKind.Integral, false) });
}
