namespace LansaNix.Server.Data.Config;

using System.Text.Json;

/// <summary>Strongly-typed view over the <c>RainbowKoiQuestionConfig</c> config table.</summary>
[ConfigTable("RainbowKoiQuestionConfig")]
public readonly record struct RainbowKoiQuestionConfig(JsonElement Row)
{
    public const string TableName = "RainbowKoiQuestionConfig";

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iQuestionAnswer")]
    public long QuestionAnswer => ConfigValue.Integral(Row, "_iQuestionAnswer");

    public static RainbowKoiQuestionConfig? Get(GameData data, long id)
    {
        return data.Row(TableName, id) is { } row ? new(row) : null;
    }

    public static IEnumerable<RainbowKoiQuestionConfig> All(GameData data)
    {
        return data.Table(TableName).Values.Select(row => new RainbowKoiQuestionConfig(row));
    }

    public static ConfigTableInfo Info { get; } = new(
        Name: TableName,
        Optional: false,
        Grouped: false,
        Fields:
        [
            new("_iID", ConfigKind.Integral, Optional: false),
            new("_iQuestionAnswer", ConfigKind.Integral, Optional: false),
        ]);
}
