namespace LansaNix.Server.Data.Config;

using System.Text.Json;

/// <summary>Strongly-typed view over the <c>PronteraDefenseMonsterConfig</c> config table.</summary>
[ConfigTable("PronteraDefenseMonsterConfig")]
public readonly record struct PronteraDefenseMonsterConfig(JsonElement Row)
{
    public const string TableName = "PronteraDefenseMonsterConfig";

    [ConfigField("_iDifficulty")]
    public long Difficulty => ConfigValue.Integral(Row, "_iDifficulty");

    [ConfigField("_iId")]
    public long Id => ConfigValue.Integral(Row, "_iId");

    [ConfigField("_iNpcId")]
    public long NpcId => ConfigValue.Integral(Row, "_iNpcId");

    public static PronteraDefenseMonsterConfig? Get(GameData data, long id)
    {
        return data.Row(TableName, id) is { } row ? new(row) : null;
    }

    public static IEnumerable<PronteraDefenseMonsterConfig> All(GameData data)
    {
        return data.Table(TableName).Values.Select(row => new PronteraDefenseMonsterConfig(row));
    }

    public static ConfigTableInfo Info { get; } = new(
        Name: TableName,
        Optional: false,
        Grouped: false,
        Fields:
        [
            new("_iDifficulty", ConfigKind.Integral, Optional: false),
            new("_iId", ConfigKind.Integral, Optional: false),
            new("_iNpcId", ConfigKind.Integral, Optional: false),
        ]);
}
