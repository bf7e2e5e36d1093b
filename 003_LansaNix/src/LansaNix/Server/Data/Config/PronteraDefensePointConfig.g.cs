namespace LansaNix.Server.Data.Config;

using System.Text.Json;

/// <summary>Strongly-typed view over the <c>PronteraDefensePointConfig</c> config table.</summary>
[ConfigTable("PronteraDefensePointConfig")]
public readonly record struct PronteraDefensePointConfig(JsonElement Row)
{
    public const string TableName = "PronteraDefensePointConfig";

    [ConfigField("_iDifficulty")]
    public long Difficulty => ConfigValue.Integral(Row, "_iDifficulty");

    [ConfigField("_iId")]
    public long Id => ConfigValue.Integral(Row, "_iId");

    [ConfigField("_iMapId")]
    public long MapId => ConfigValue.Integral(Row, "_iMapId");

    [ConfigField("_iPointId")]
    public long[] PointId => ConfigValue.Ints(Row, "_iPointId");

    [ConfigField("_iRoundMonster")]
    public long[][] RoundMonster => ConfigValue.IntRows(Row, "_iRoundMonster");

    public static PronteraDefensePointConfig? Get(GameData data, long id)
    {
        return data.Row(TableName, id) is { } row ? new(row) : null;
    }

    public static IEnumerable<PronteraDefensePointConfig> All(GameData data)
    {
        return data.Table(TableName).Values.Select(row => new PronteraDefensePointConfig(row));
    }

    public static ConfigTableInfo Info { get; } = new(
        Name: TableName,
        Optional: false,
        Grouped: false,
        Fields:
        [
            new("_iDifficulty", ConfigKind.Integral, Optional: false),
            new("_iId", ConfigKind.Integral, Optional: false),
            new("_iMapId", ConfigKind.Integral, Optional: false),
            new("_iPointId", ConfigKind.Ints, Optional: false),
            new("_iRoundMonster", ConfigKind.IntRows, Optional: false),
        ]);
}
