namespace LansaNix.Server.Data.Config;

[ConfigTable("SpecialStatusDecay")]
public readonly record struct SpecialStatusDecay(System.Text.Json.JsonElement Row)
{
    public const string TableName = "SpecialStatusDecay";

    [ConfigField("_iDecayRatio")]
    public long DecayRatio => ConfigValue.Integral(Row, "_iDecayRatio");

    [ConfigField("_iDecayType")]
    public long DecayType => ConfigValue.Integral(Row, "_iDecayType");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iImmunityTime")]
    public long ImmunityTime => ConfigValue.Integral(Row, "_iImmunityTime");

    [ConfigField("_iImmunodetection")]
    public long Immunodetection => ConfigValue.Integral(Row, "_iImmunodetection");

    [ConfigField("_iIntervalDetection")]
    public long IntervalDetection => ConfigValue.Integral(Row, "_iIntervalDetection");

    [ConfigField("_kBuffCategory")]
    public long[] BuffCategory => ConfigValue.Ints(Row, "_kBuffCategory");

    public static SpecialStatusDecay? Get(GameData data, long id)
    {
        if (data.Row(TableName, id) is { } found) return new SpecialStatusDecay(found);
        return null;
    }

    public static System.Collections.Generic.IEnumerable<SpecialStatusDecay> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new SpecialStatusDecay(row));

    public static ConfigTableInfo Info { get; } = new(
        TableName,
        Optional: false,
        Grouped: false,
        [
            new("_iDecayRatio", ConfigKind.Integral),
            new("_iDecayType", ConfigKind.Integral),
            new("_iID", ConfigKind.Integral),
            new("_iImmunityTime", ConfigKind.Integral),
            new("_iImmunodetection", ConfigKind.Integral),
            new("_iIntervalDetection", ConfigKind.Integral),
            new("_kBuffCategory", ConfigKind.Ints),
        ]);
}
