using System.Collections.Generic;
using System.Linq;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// Each instance wraps one JSON row and reads fields on every property access, so a property
/// reflects the row it was built from and nothing is cached or validated at construction.
/// </summary>
[ConfigTable("SeasonEveChapterConfig")]
public readonly record struct SeasonEveChapterConfig(System.Text.Json.JsonElement Row)
{
    /// <summary>Name of the table associated with this model (same as Table&lt;SeasonEveChapterConfig&gt; model name)</summary>
    public const string TableName = "SeasonEveChapterConfig";

    /// <summary>_iAward</summary>
    [ConfigField("_iAward")]
    public long Award => ConfigValue.Integral(Row, "_iAward");
    /// <summary>_iClueCount</summary>
    [ConfigField("_iClueCount")]
    public long ClueCount => ConfigValue.Integral(Row, "_iClueCount");
    /// <summary>_iCondition</summary>
    [ConfigField("_iCondition")]
    public long Condition => ConfigValue.Integral(Row, "_iCondition");
    /// <summary>_iId</summary>
    [ConfigField("_iId")]
    public long Id => ConfigValue.Integral(Row, "_iId");
    /// <summary>_iNoteTypeCount</summary>
    [ConfigField("_iNoteTypeCount")]
    public long NoteTypeCount => ConfigValue.Integral(Row, "_iNoteTypeCount");
    /// <summary>_kClueList</summary>
    [ConfigField("_kClueList")]
    public long[] ClueList => ConfigValue.Ints(Row, "_kClueList");

    /// <summary>Retrieves the row with the specified Id from the table using the generated data model</summary>
    public static SeasonEveChapterConfig? Get(GameData data, long id)
    {
        // Lookup is by the table's row key, which is assumed to be the row's Id; the Id property
        // itself is read from the row and is not consulted here.
        var value = data.Row(TableName, id);
        // A missing row yields null rather than an exception, so callers must handle an unknown id
        // themselves.
        if (value is not { } row)
        {
            return null;
        }

        return new SeasonEveChapterConfig(row);
    }

    /// <summary>Retrieves all rows from this table using the generated data model</summary>
    public static IEnumerable<SeasonEveChapterConfig> All(GameData data)
    {
        // The query is lazy: rows are wrapped only when enumerated, and enumerating twice builds
        // new wrappers each time. An empty table yields an empty sequence.
        return data.Table(TableName).Values.Select(row => new SeasonEveChapterConfig(row));
    }

    /// <summary>Metadata about this table</summary>
    public static ConfigTableInfo Info { get; } = new(
        "SeasonEveChapterConfig",
        false,
        false,
        [
            new("_iAward", ConfigKind.Integral, false),
            new("_iClueCount", ConfigKind.Integral, false),
            new("_iCondition", ConfigKind.Integral, false),
            new("_iId", ConfigKind.Integral, false),
            new("_iNoteTypeCount", ConfigKind.Integral, false),
            new("_kClueList", ConfigKind.Ints, false),
        ]
    );
}
