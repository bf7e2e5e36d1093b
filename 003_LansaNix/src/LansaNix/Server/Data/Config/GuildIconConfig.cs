/*
 * Wraps one GuildIconConfig row, reading integer columns, a text column and one column kept as raw
 * JSON from the underlying element whenever a property is used. Get and All pull rows from
 * GameData under TableName, and Info records each column's key and kind in the same order as the
 * properties.
 */
namespace LansaNix.Server.Data.Config;

using System.Text.Json;

/// <summary>GuildIcon row. _iCreateShow -> CreateShow [Integral]; _iDefaultUnlock -> DefaultUnlock [Integral]; _iID -> Id [Integral]; _iType -> Type [Integral]; _kBigIcon -> BigIcon [Text]; _iNameDesc -> NameDesc [Raw].</summary>
[ConfigTable("GuildIconConfig")]
public readonly record struct GuildIconConfig(JsonElement Row)
{
    public const string TableName = "GuildIconConfig";

    [ConfigField("_iCreateShow")]
    public long CreateShow => ConfigValue.Integral(Row, "_iCreateShow");

    [ConfigField("_iDefaultUnlock")]
    public long DefaultUnlock => ConfigValue.Integral(Row, "_iDefaultUnlock");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iType")]
    public long Type => ConfigValue.Integral(Row, "_iType");

    /// <summary>
    /// The only column read as text, through ConfigValue.Text.
    /// </summary>
    [ConfigField("_kBigIcon")]
    public string BigIcon => ConfigValue.Text(Row, "_kBigIcon");

    /// <summary>
    /// Left as an unparsed, nullable JsonElement through ConfigValue.Raw, so callers interpret its
    /// contents themselves.
    /// </summary>
    [ConfigField("_iNameDesc")]
    public JsonElement? NameDesc => ConfigValue.Raw(Row, "_iNameDesc");

    /// <summary>
    /// Yields null, not a struct over a default element, when GameData has no row for the id.
    /// </summary>
    public static GuildIconConfig? Get(GameData data, long id)
        => data.Row(TableName, id) is { } row ? new GuildIconConfig(row) : null;

    public static IEnumerable<GuildIconConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new GuildIconConfig(row));

    /// <summary>
    /// Info marks _iNameDesc as Raw and _kBigIcon as Text to match how the properties read them.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(TableName, false, false, new ConfigFieldInfo[] { new("_iCreateShow", ConfigKind.Integral, false), new("_iDefaultUnlock", ConfigKind.Integral, false), new("_iID", ConfigKind.Integral, false), new("_iType", ConfigKind.Integral, false), new("_kBigIcon", ConfigKind.Text, false), new("_iNameDesc", ConfigKind.Raw, false) });
}
