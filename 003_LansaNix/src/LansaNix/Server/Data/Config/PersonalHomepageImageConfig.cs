/*
 * Typed read-only wrapper over one PersonalHomepageImageConfig row from GameData, exposing three
 * integral fields: _iID, _iImageType and _iUnlockCondition. Each property reads its field from the
 * held JsonElement through ConfigValue.Integral at access time. Get and All only build wrappers.
 */
namespace LansaNix.Server.Data.Config;

using System.Text.Json;

[ConfigTable("PersonalHomepageImageConfig")]
public readonly record struct PersonalHomepageImageConfig(JsonElement Row)
{
    public const string TableName = "PersonalHomepageImageConfig";

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iImageType")]
    public long ImageType => ConfigValue.Integral(Row, "_iImageType");

    [ConfigField("_iUnlockCondition")]
    public long UnlockCondition => ConfigValue.Integral(Row, "_iUnlockCondition");

    public static PersonalHomepageImageConfig? Get(GameData data, long id)
    {
        if (data.Row(TableName, id) is JsonElement row) return new PersonalHomepageImageConfig(row);
        return null;
    }

    /// <summary>
    /// Each enumeration wraps the table's Values anew, and an empty table yields an empty sequence.
    /// </summary>
    public static IEnumerable<PersonalHomepageImageConfig> All(GameData data)
        => data.Table(TableName).Values.Select(row => new PersonalHomepageImageConfig(row));

    /// <summary>
    /// Field order matches the properties above.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo("PersonalHomepageImageConfig", false, false,
    [
        new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iImageType", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iUnlockCondition", ConfigKind.Integral, false),
    ]);
}
