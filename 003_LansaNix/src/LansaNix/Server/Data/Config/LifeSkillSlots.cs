namespace LansaNix.Server.Data.Config;

using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

/// <summary>
/// Typed view over one <c>LifeSkillSlots</c> row.
/// </summary>
[ConfigTable("LifeSkillSlots")]
public readonly record struct LifeSkillSlots(JsonElement Row)
{
    /// <summary>Table name shared by every row in this struct.</summary>
    public const string TableName = "LifeSkillSlots";

    /// <summary>Column: <c>_iID</c>.</summary>
    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    /// <summary>Column: <c>_iJobId</c>.</summary>
    [ConfigField("_iJobId")]
    public long JobId => ConfigValue.Integral(Row, "_iJobId");

    /// <summary>Column: <c>_iSort</c>.</summary>
    [ConfigField("_iSort")]
    public long Sort => ConfigValue.Integral(Row, "_iSort");

    /// <summary>Column: <c>_kRefreshcost</c>.</summary>
    [ConfigField("_kRefreshcost")]
    public long[][] Refreshcost => ConfigValue.IntRows(Row, "_kRefreshcost");

    /// <summary>Column: <c>_kSkillpool</c>.</summary>
    [ConfigField("_kSkillpool")]
    public long[][] Skillpool => ConfigValue.IntRows(Row, "_kSkillpool");

    /// <summary>Look up one row by key. Returns <see langword="null"/> when missing.</summary>
    public static LifeSkillSlots? Get(GameData data, long id)
    {
        // A missing slot id is not an error here; it falls through so the caller gets null and
        // decides what an absent slot means.
        if (data.Row(TableName, id) is { } row)
        {
            // Refreshcost and Skillpool are parsed as rows of integers each time they are read, so
            // callers that loop should read them once into a local.
            return new LifeSkillSlots(row);
        }

        // `default` of `LifeSkillSlots?` is null, the same result as an explicit null return.
        // Changing it to `new LifeSkillSlots()` would hand callers a row whose every column read
        // has no data behind it.
        return default;
    }

    /// <summary>Stream every row of this table.</summary>
    public static IEnumerable<LifeSkillSlots> All(GameData data) =>
        data.Table(TableName).Values.Select(static row => new LifeSkillSlots(row));

    /// <summary>Schema metadata for this table.</summary>
    public static ConfigTableInfo Info { get; } = new(
        Name: "LifeSkillSlots",
        Optional: false,
        Grouped: false,
        Fields:
        [
            new ConfigFieldInfo(Name: "_iID", Kind: ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo(Name: "_iJobId", Kind: ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo(Name: "_iSort", Kind: ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo(Name: "_kRefreshcost", Kind: ConfigKind.IntRows, Optional: false),
            new ConfigFieldInfo(Name: "_kSkillpool", Kind: ConfigKind.IntRows, Optional: false),
        ]);
}
