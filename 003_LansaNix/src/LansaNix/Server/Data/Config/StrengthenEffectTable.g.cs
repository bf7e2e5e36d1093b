namespace LansaNix.Server.Data.Config;

[ConfigTable("StrengthenEffectTable")]
public readonly record struct StrengthenEffectTable(System.Text.Json.JsonElement Row)
{
    public const string TableName = "StrengthenEffectTable";

    [ConfigField("_iEffectLev")]
    public long EffectLev => ConfigValue.Integral(Row, "_iEffectLev");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iPower")]
    public long Power => ConfigValue.Integral(Row, "_iPower");

    [ConfigField("_kEffect")]
    public long[][] Effect => ConfigValue.IntRows(Row, "_kEffect");

    public static StrengthenEffectTable? Get(GameData data, long id)
    {
        if (data.Row(TableName, id) is { } found) return new StrengthenEffectTable(found);
        return null;
    }

    public static System.Collections.Generic.IEnumerable<StrengthenEffectTable> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new StrengthenEffectTable(row));

    public static ConfigTableInfo Info { get; } = new(
        TableName,
        Optional: false,
        Grouped: false,
        [
            new("_iEffectLev", ConfigKind.Integral),
            new("_iID", ConfigKind.Integral),
            new("_iPower", ConfigKind.Integral),
            new("_kEffect", ConfigKind.IntRows),
        ]);
}
