/*
 * Wraps one PersonalAvatarConfig row from GameData. Its only exposed field is the integral _iID,
 * read through ConfigValue on each access.
 */
namespace LansaNix.Server.Data.Config;

using System.Text.Json;

[ConfigTable("PersonalAvatarConfig")]
public readonly record struct PersonalAvatarConfig(JsonElement Row)
{
    public const string TableName = "PersonalAvatarConfig";

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    public static PersonalAvatarConfig? Get(GameData data, long id)
    {
        // Returns null when GameData gives no row for id; otherwise the wrapper holds that row's
        // JsonElement as is.
        if (data.Row(TableName, id) is JsonElement row) return new PersonalAvatarConfig(row);
        return null;
    }

    public static IEnumerable<PersonalAvatarConfig> All(GameData data)
        => data.Table(TableName).Values.Select(row => new PersonalAvatarConfig(row));

    public static ConfigTableInfo Info { get; } = new ConfigTableInfo("PersonalAvatarConfig", false, false,
    [
        new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
    ]);
}
