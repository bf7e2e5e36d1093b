/*
 * Provides a typed, read-only view over rows of the LifeSkillConfig table, with each row kept as a
 * raw JsonElement. Each property reads its column through ConfigValue on every access, so nothing
 * is parsed or cached when a view is built. Get finds one row by id through GameData.Row, and All
 * wraps every value of GameData.Table lazily as it is enumerated. Info records the schema: nine
 * required fields in a table that is neither optional nor grouped. Its field kinds match the
 * ConfigValue reader each property uses.
 */
namespace LansaNix.Server.Data.Config;

using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

/// <summary>
/// Typed view over one <c>LifeSkillConfig</c> row.
/// </summary>
[ConfigTable("LifeSkillConfig")]
public readonly record struct LifeSkillConfig(JsonElement Row)
{
    /// <summary>Table name shared by every row in this struct.</summary>
    public const string TableName = "LifeSkillConfig";

    /// <summary>Column: <c>_iDescription</c>.</summary>
    [ConfigField("_iDescription")]
    public long[] Description => ConfigValue.Ints(Row, "_iDescription");

    /// <summary>Column: <c>_iFuctionType</c>.</summary>
    [ConfigField("_iFuctionType")]
    public long FuctionType => ConfigValue.Integral(Row, "_iFuctionType");

    /// <summary>Column: <c>_iGroup</c>.</summary>
    [ConfigField("_iGroup")]
    public long Group => ConfigValue.Integral(Row, "_iGroup");

    /// <summary>Column: <c>_iID</c>.</summary>
    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    /// <summary>Column: <c>_iLevel</c>.</summary>
    [ConfigField("_iLevel")]
    public long Level => ConfigValue.Integral(Row, "_iLevel");

    /// <summary>Column: <c>_iProbability</c>.</summary>
    [ConfigField("_iProbability")]
    public long Probability => ConfigValue.Integral(Row, "_iProbability");

    /// <summary>Column: <c>_kFuctionDatas</c>.</summary>
    [ConfigField("_kFuctionDatas")]
    public long[] FuctionDatas => ConfigValue.Ints(Row, "_kFuctionDatas");

    /// <summary>Column: <c>_kFuctionExtraData</c>.</summary>
    [ConfigField("_kFuctionExtraData")]
    public long[] FuctionExtraData => ConfigValue.Ints(Row, "_kFuctionExtraData");

    /// <summary>Column: <c>_kSkillTags</c>.</summary>
    [ConfigField("_kSkillTags")]
    public long[] SkillTags => ConfigValue.Ints(Row, "_kSkillTags");

    /// <summary>Look up one row by key. Returns <see langword="null"/> when missing.</summary>
    public static LifeSkillConfig? Get(GameData data, long id)
    {
        // The empty property pattern matches only a non-null result and binds its value to row, so
        // the constructor is never given a missing row.
        if (data.Row(TableName, id) is { } row)
        {
            // No column is read at this point; a bad column only shows up later, when a caller
            // reads that property.
            return new LifeSkillConfig(row);
        }

        // Because the return type is nullable, default here is null, not a view over an empty
        // JsonElement, so callers must check HasValue.
        return default;
    }

    /// <summary>Stream every row of this table.</summary>
    public static IEnumerable<LifeSkillConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(static row => new LifeSkillConfig(row));

    /// <summary>Schema metadata for this table.</summary>
    public static ConfigTableInfo Info { get; } = new(
        Name: "LifeSkillConfig",
        Optional: false,
        Grouped: false,
        Fields:
        [
            new ConfigFieldInfo(Name: "_iDescription", Kind: ConfigKind.Ints, Optional: false),
            new ConfigFieldInfo(Name: "_iFuctionType", Kind: ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo(Name: "_iGroup", Kind: ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo(Name: "_iID", Kind: ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo(Name: "_iLevel", Kind: ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo(Name: "_iProbability", Kind: ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo(Name: "_kFuctionDatas", Kind: ConfigKind.Ints, Optional: false),
            new ConfigFieldInfo(Name: "_kFuctionExtraData", Kind: ConfigKind.Ints, Optional: false),
            new ConfigFieldInfo(Name: "_kSkillTags", Kind: ConfigKind.Ints, Optional: false),
        ]);
}
