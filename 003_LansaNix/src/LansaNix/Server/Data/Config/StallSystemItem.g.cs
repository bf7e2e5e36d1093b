namespace LansaNix.Server.Data.Config;

[ConfigTable("StallSystemItem")]
public readonly record struct StallSystemItem(System.Text.Json.JsonElement Row)
{
    public const string TableName = "StallSystemItem";

    [ConfigField("_iBuyLimit")]
    public long BuyLimit => ConfigValue.Integral(Row, "_iBuyLimit");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iItemID")]
    public long ItemId => ConfigValue.Integral(Row, "_iItemID");

    [ConfigField("_iTakeCycle")]
    public long[] TakeCycle => ConfigValue.Ints(Row, "_iTakeCycle");

    [ConfigField("_iTakeFirst")]
    public long[] TakeFirst => ConfigValue.Ints(Row, "_iTakeFirst");

    [ConfigField("_kCond")]
    public long[][] Cond => ConfigValue.IntRows(Row, "_kCond");

    [ConfigField("_kIsBindGive")]
    public long[] IsBindGive => ConfigValue.Ints(Row, "_kIsBindGive");

    [ConfigField("_kPrice")]
    public long[] Price => ConfigValue.Ints(Row, "_kPrice");

    public static StallSystemItem? Get(GameData data, long id)
    {
        if (data.Row(TableName, id) is { } found) return new StallSystemItem(found);
        return null;
    }

    public static System.Collections.Generic.IEnumerable<StallSystemItem> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new StallSystemItem(row));

    public static ConfigTableInfo Info { get; } = new(
        TableName,
        Optional: false,
        Grouped: false,
        [
            new("_iBuyLimit", ConfigKind.Integral),
            new("_iID", ConfigKind.Integral),
            new("_iItemID", ConfigKind.Integral),
            new("_iTakeCycle", ConfigKind.Ints),
            new("_iTakeFirst", ConfigKind.Ints),
            new("_kCond", ConfigKind.IntRows),
            new("_kIsBindGive", ConfigKind.Ints),
            new("_kPrice", ConfigKind.Ints),
        ]);
}
