/*
 * Wraps one PersonalAvatarFrameConfig row from GameData and exposes its integral _iID. Get finds
 * one row by id, and All wraps each row.
 */
namespace LansaNix.Server.Data.Config;

using System.Text.Json;

[ConfigTable("PersonalAvatarFrameConfig")]
public readonly record struct PersonalAvatarFrameConfig(JsonElement Row)
{
    public const string TableName = "PersonalAvatarFrameConfig";

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    public static PersonalAvatarFrameConfig? Get(GameData data, long id)
    {
        if (data.Row(TableName, id) is JsonElement row) return new PersonalAvatarFrameConfig(row);
        return null;
    }

    public static IEnumerable<PersonalAvatarFrameConfig> All(GameData data)
        => data.Table(TableName).Values.Select(row => new PersonalAvatarFrameConfig(row));

    /// <summary>
    /// Metadata for the same table and field; its strings are literal copies of those in the
    /// attributes and must change with them.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo("PersonalAvatarFrameConfig", false, false,
    [
        new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
    ]);
}
