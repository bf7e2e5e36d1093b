namespace LansaNix.Server.Data.Config;

using System.Text.Json;

/// <summary>Strongly-typed view over the <c>PronteraDefenseRoundConfig</c> config table.</summary>
[ConfigTable("PronteraDefenseRoundConfig")]
public readonly record struct PronteraDefenseRoundConfig(JsonElement Row)
{
    public const string TableName = "PronteraDefenseRoundConfig";

    [ConfigField("_iId")]
    public long Id => ConfigValue.Integral(Row, "_iId");

    [ConfigField("_iMapId")]
    public long MapId => ConfigValue.Integral(Row, "_iMapId");

    [ConfigField("_iRoundId")]
    public long RoundId => ConfigValue.Integral(Row, "_iRoundId");

    public static PronteraDefenseRoundConfig? Get(GameData data, long id)
    {
        return data.Row(TableName, id) is { } row ? new(row) : null;
    }

    public static IEnumerable<PronteraDefenseRoundConfig> All(GameData data)
    {
        return data.Table(TableName).Values.Select(row => new PronteraDefenseRoundConfig(row));
    }

    public static ConfigTableInfo Info { get; } = new(
        Name: TableName,
        Optional: false,
        Grouped: false,
        Fields:
        [
            new("_iId", ConfigKind.Integral, Optional: false),
            new("_iMapId", ConfigKind.Integral, Optional: false),
            new("_iRoundId", ConfigKind.Integral, Optional: false),
        ]);
}
