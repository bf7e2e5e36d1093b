namespace LansaNix.Server.Data.Config;

[ConfigTable("StallSystemTrigger")]
public readonly record struct StallSystemTrigger(System.Text.Json.JsonElement Row)
{
    public const string TableName = "StallSystemTrigger";

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_kCond")]
    public long[][] Cond => ConfigValue.IntRows(Row, "_kCond");

    [ConfigField("_kJob")]
    public long[] Job => ConfigValue.Ints(Row, "_kJob");

    [ConfigField("_kLevel")]
    public long[] Level => ConfigValue.Ints(Row, "_kLevel");

    [ConfigField("_kSaleGoods")]
    public long[] SaleGoods => ConfigValue.Ints(Row, "_kSaleGoods");

    public static StallSystemTrigger? Get(GameData data, long id)
    {
        if (data.Row(TableName, id) is { } found) return new StallSystemTrigger(found);
        return null;
    }

    public static System.Collections.Generic.IEnumerable<StallSystemTrigger> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new StallSystemTrigger(row));

    public static ConfigTableInfo Info { get; } = new(
        TableName,
        Optional: false,
        Grouped: false,
        [
            new("_iID", ConfigKind.Integral),
            new("_kCond", ConfigKind.IntRows),
            new("_kJob", ConfigKind.Ints),
            new("_kLevel", ConfigKind.Ints),
            new("_kSaleGoods", ConfigKind.Ints),
        ]);
}
