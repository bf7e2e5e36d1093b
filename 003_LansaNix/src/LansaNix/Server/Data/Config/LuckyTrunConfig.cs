namespace LansaNix.Server.Data.Config;

using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

/// <summary>
/// Typed view over one <c>LuckyTrunConfig</c> row.
/// </summary>
[ConfigTable("LuckyTrunConfig")]
public readonly record struct LuckyTrunConfig(JsonElement Row)
{
    /// <summary>Table name shared by every row in this struct.</summary>
    public const string TableName = "LuckyTrunConfig";

    /// <summary>Column: <c>_iAward</c>.</summary>
    [ConfigField("_iAward")]
    public long Award => ConfigValue.Integral(Row, "_iAward");

    /// <summary>Column: <c>_iID</c>.</summary>
    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    /// <summary>Column: <c>_iweight</c>.</summary>
    [ConfigField("_iweight")]
    public long Weight => ConfigValue.Integral(Row, "_iweight");

    /// <summary>Look up one row by key. Returns <see langword="null"/> when missing.</summary>
    public static LuckyTrunConfig? Get(GameData data, long id)
    {
        // Lookup is by row id, not by award. Several rows may share an award, and only Weight
        // tells them apart.
        if (data.Row(TableName, id) is { } row)
        {
            // Weight is read as a plain integer, and this wrapper checks neither sign nor total.
            // Any weighted pick across All must handle zero weights itself.
            return new LuckyTrunConfig(row);
        }

        // For a missing id the result is null, not a row whose award and weight read as zero.
        return default;
    }

    /// <summary>Stream every row of this table.</summary>
    public static IEnumerable<LuckyTrunConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(static row => new LuckyTrunConfig(row));

    /// <summary>Schema metadata for this table.</summary>
    public static ConfigTableInfo Info { get; } = new(
        Name: "LuckyTrunConfig",
        Optional: false,
        Grouped: false,
        Fields:
        [
            new ConfigFieldInfo(Name: "_iAward", Kind: ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo(Name: "_iID", Kind: ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo(Name: "_iweight", Kind: ConfigKind.Integral, Optional: false),
        ]);
}
