namespace LansaNix.Server.Data.Config;

[ConfigTable("SpecialStatusConfig")]
public readonly record struct SpecialStatusConfig(System.Text.Json.JsonElement Row)
{
    public const string TableName = "SpecialStatusConfig";

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iStaggerType")]
    public long StaggerType => ConfigValue.Integral(Row, "_iStaggerType");

    [ConfigField("_kForbidden")]
    public long[] Forbidden => ConfigValue.Ints(Row, "_kForbidden");

    public static SpecialStatusConfig? Get(GameData data, long id)
    {
        if (data.Row(TableName, id) is { } found) return new SpecialStatusConfig(found);
        return null;
    }

    public static System.Collections.Generic.IEnumerable<SpecialStatusConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new SpecialStatusConfig(row));

    public static ConfigTableInfo Info { get; } = new(
        TableName,
        Optional: false,
        Grouped: false,
        [
            new("_iID", ConfigKind.Integral),
            new("_iStaggerType", ConfigKind.Integral),
            new("_kForbidden", ConfigKind.Ints),
        ]);
}
