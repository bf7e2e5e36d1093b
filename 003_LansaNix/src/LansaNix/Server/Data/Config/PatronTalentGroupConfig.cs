using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>Row of the <c>PatronTalentGroupConfig</c> table.</summary>
[ConfigTable("PatronTalentGroupConfig")]
public readonly record struct PatronTalentGroupConfig(JsonElement Row)
{
    /// <summary>The on-disk table name.</summary>
    public const string TableName = "PatronTalentGroupConfig";

    /// <summary>Field <c>_iID</c> (Integral).</summary>
    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    /// <summary>Field <c>_kTanlentPoints</c> (Ints).</summary>
    [ConfigField("_kTanlentPoints")]
    public long[] TalentPoints => ConfigValue.Ints(Row, "_kTanlentPoints");

    /// <summary>Row <paramref name="id"/>, if present.</summary>
    public static PatronTalentGroupConfig? Get(GameData data, long id)
        => data.Row(TableName, id) is { } row ? new PatronTalentGroupConfig(row) : null;

    /// <summary>All rows.</summary>
    public static IEnumerable<PatronTalentGroupConfig> All(GameData data)
        => data.Table(TableName).Values.Select(row => new PatronTalentGroupConfig(row));

    /// <summary>Static schema information for the dump and validator.</summary>
    public static ConfigTableInfo Info { get; } = new(
        "PatronTalentGroupConfig", Optional: false, Grouped: false,
        [
            new ConfigFieldInfo("_iID", ConfigKind.Integral),
            new ConfigFieldInfo("_kTanlentPoints", ConfigKind.Ints),
        ]);
}
