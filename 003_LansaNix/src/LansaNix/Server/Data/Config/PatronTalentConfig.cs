using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>Row of the <c>PatronTalentConfig</c> table.</summary>
[ConfigTable("PatronTalentConfig")]
public readonly record struct PatronTalentConfig(JsonElement Row)
{
    /// <summary>The on-disk table name.</summary>
    public const string TableName = "PatronTalentConfig";

    /// <summary>Field <c>_iID</c> (Integral).</summary>
    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    /// <summary>Field <c>_iMaxLevel</c> (Integral).</summary>
    [ConfigField("_iMaxLevel")]
    public long MaxLevel => ConfigValue.Integral(Row, "_iMaxLevel");

    /// <summary>Field <c>_iPostTalentID</c> (Ints).</summary>
    [ConfigField("_iPostTalentID")]
    public long[] PostTalentId => ConfigValue.Ints(Row, "_iPostTalentID");

    /// <summary>Field <c>_iSeasonPower</c> (Ints).</summary>
    [ConfigField("_iSeasonPower")]
    public long[] SeasonPower => ConfigValue.Ints(Row, "_iSeasonPower");

    /// <summary>Field <c>_iType</c> (Integral).</summary>
    [ConfigField("_iType")]
    public long Type => ConfigValue.Integral(Row, "_iType");

    /// <summary>Field <c>_kTalentAttrIds</c> (Ints).</summary>
    [ConfigField("_kTalentAttrIds")]
    public long[] TalentAttrIds => ConfigValue.Ints(Row, "_kTalentAttrIds");

    /// <summary>Row <paramref name="id"/>, if present.</summary>
    public static PatronTalentConfig? Get(GameData data, long id)
        => data.Row(TableName, id) is { } row ? new PatronTalentConfig(row) : null;

    /// <summary>All rows.</summary>
    public static IEnumerable<PatronTalentConfig> All(GameData data)
        => data.Table(TableName).Values.Select(row => new PatronTalentConfig(row));

    /// <summary>Static schema information for the dump and validator.</summary>
    public static ConfigTableInfo Info { get; } = new(
        "PatronTalentConfig", Optional: false, Grouped: false,
        [
            new ConfigFieldInfo("_iID", ConfigKind.Integral),
            new ConfigFieldInfo("_iMaxLevel", ConfigKind.Integral),
            new ConfigFieldInfo("_iPostTalentID", ConfigKind.Ints),
            new ConfigFieldInfo("_iSeasonPower", ConfigKind.Ints),
            new ConfigFieldInfo("_iType", ConfigKind.Integral),
            new ConfigFieldInfo("_kTalentAttrIds", ConfigKind.Ints),
        ]);
}
