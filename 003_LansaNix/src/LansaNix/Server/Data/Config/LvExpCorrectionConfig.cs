namespace LansaNix.Server.Data.Config;

using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

/// <summary>
/// Typed view over one <c>LvExpCorrectionConfig</c> row.
/// </summary>
[ConfigTable("LvExpCorrectionConfig")]
public readonly record struct LvExpCorrectionConfig(JsonElement Row)
{
    /// <summary>Table name shared by every row in this struct.</summary>
    public const string TableName = "LvExpCorrectionConfig";

    /// <summary>Column: <c>_iBaseLvGap</c>.</summary>
    [ConfigField("_iBaseLvGap")]
    public long BaseLvGap => ConfigValue.Integral(Row, "_iBaseLvGap");

    /// <summary>Column: <c>_iLvDifferenceCorrection</c>.</summary>
    [ConfigField("_iLvDifferenceCorrection")]
    public long LvDifferenceCorrection => ConfigValue.Integral(Row, "_iLvDifferenceCorrection");

    /// <summary>Look up one row by key. Returns <see langword="null"/> when missing.</summary>
    public static LvExpCorrectionConfig? Get(GameData data, long id)
    {
        // The id passed here is the table key, not a level gap. To find the row for a gap, callers
        // must scan All and compare BaseLvGap.
        if (data.Row(TableName, id) is { } row)
        {
            // Both columns are read as integers when accessed. How a correction is applied to
            // experience is decided by the caller.
            return new LvExpCorrectionConfig(row);
        }

        // `default` for the nullable struct is null, so a gap with no configured row is reported
        // as absent, not as zero correction.
        return default;
    }

    /// <summary>Stream every row of this table.</summary>
    public static IEnumerable<LvExpCorrectionConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(static row => new LvExpCorrectionConfig(row));

    /// <summary>Schema metadata for this table.</summary>
    public static ConfigTableInfo Info { get; } = new(
        Name: "LvExpCorrectionConfig",
        Optional: false,
        Grouped: false,
        Fields:
        [
            new ConfigFieldInfo(Name: "_iBaseLvGap", Kind: ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo(Name: "_iLvDifferenceCorrection", Kind: ConfigKind.Integral, Optional: false),
        ]);
}
