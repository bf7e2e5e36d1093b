namespace LansaNix.Server.Data.Config;

[ConfigTable("StateExclusionConfig")]
public readonly record struct StateExclusionConfig(System.Text.Json.JsonElement Row)
{
    public const string TableName = "StateExclusionConfig";

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iSpecialStatusID")]
    public long SpecialStatusId => ConfigValue.Integral(Row, "_iSpecialStatusID");

    public static StateExclusionConfig? Get(GameData data, long id)
    {
        if (data.Row(TableName, id) is { } found) return new StateExclusionConfig(found);
        return null;
    }

    public static System.Collections.Generic.IEnumerable<StateExclusionConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new StateExclusionConfig(row));

    public static ConfigTableInfo Info { get; } = new(
        TableName,
        Optional: false,
        Grouped: false,
        [
            new("_iID", ConfigKind.Integral),
            new("_iSpecialStatusID", ConfigKind.Integral),
        ]);
}
