/*
 * Wraps one PatronWordLvConfig row from GameData as a typed read-only struct. Get and All produce
 * the wrappers. Day and ServerPatronLv read their integral fields from the stored JsonElement on
 * every access rather than caching them.
 */
namespace LansaNix.Server.Data.Config;

using System.Text.Json;

[ConfigTable("PatronWordLvConfig")]
public readonly record struct PatronWordLvConfig(JsonElement Row)
{
    public const string TableName = "PatronWordLvConfig";

    [ConfigField("_iDay")]
    public long Day => ConfigValue.Integral(Row, "_iDay");

    [ConfigField("_iServerPatronLv")]
    public long ServerPatronLv => ConfigValue.Integral(Row, "_iServerPatronLv");

    public static PatronWordLvConfig? Get(GameData data, long id)
    {
        // Returns null rather than throwing when GameData gives no row for this id.
        if (data.Row(TableName, id) is JsonElement row) return new PatronWordLvConfig(row);
        return null;
    }

    public static IEnumerable<PatronWordLvConfig> All(GameData data)
        => data.Table(TableName).Values.Select(row => new PatronWordLvConfig(row));

    public static ConfigTableInfo Info { get; } = new ConfigTableInfo("PatronWordLvConfig", false, false,
    [
        new ConfigFieldInfo("_iDay", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iServerPatronLv", ConfigKind.Integral, false),
    ]);
}
