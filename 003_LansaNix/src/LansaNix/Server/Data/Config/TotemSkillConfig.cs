/*
 * Gives a typed, read-only view of one TotemSkillConfig row in which each property reads its JSON
 * field from Row again on every access, so nothing is cached. Get and All build views from
 * GameData's stored rows, and Info lists the seven fields with the same names and kinds the
 * properties use.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable(TableName)]
public readonly record struct TotemSkillConfig(JsonElement Row) {
    public const string TableName = "TotemSkillConfig";

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iIsCoexist")]
    public long IsCoexist => ConfigValue.Integral(Row, "_iIsCoexist");

    [ConfigField("_iPower")]
    public long Power => ConfigValue.Integral(Row, "_iPower");

    [ConfigField("_iQuality")]
    public long Quality => ConfigValue.Integral(Row, "_iQuality");

    [ConfigField("_iSuperiorSkillID")]
    public long SuperiorSkillId => ConfigValue.Integral(Row, "_iSuperiorSkillID");

    /// <summary>
    /// Returned as raw, nullable JSON rather than a typed value, so callers interpret this field's
    /// structure themselves.
    /// </summary>
    [ConfigField("_kBasicAttribute")]
    public JsonElement? BasicAttribute => ConfigValue.Raw(Row, "_kBasicAttribute");

    [ConfigField("_kSpecialAttribute")]
    public long[] SpecialAttribute => ConfigValue.Ints(Row, "_kSpecialAttribute");

    /// <summary>
    /// Null when GameData has no row for this id; otherwise a new view wrapping that row.
    /// </summary>
    public static TotemSkillConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new TotemSkillConfig(row) : null;

    public static IEnumerable<TotemSkillConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new TotemSkillConfig(row));

    /// <summary>
    /// Keep in step with the properties above: each entry names a field read there and the
    /// ConfigKind that matches the ConfigValue reader it uses.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(
        TableName,
        false,
        false,
        new ConfigFieldInfo[] {
            new("_iID", ConfigKind.Integral, false),
            new("_iIsCoexist", ConfigKind.Integral, false),
            new("_iPower", ConfigKind.Integral, false),
            new("_iQuality", ConfigKind.Integral, false),
            new("_iSuperiorSkillID", ConfigKind.Integral, false),
            new("_kBasicAttribute", ConfigKind.Raw, false),
            new("_kSpecialAttribute", ConfigKind.Ints, false),
        });
}
