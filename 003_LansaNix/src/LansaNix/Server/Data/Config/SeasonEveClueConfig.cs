using System.Collections.Generic;
using System.Linq;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// Read-only view of one clue row; MapId and PointId are plain integers and are not checked against
/// any map table here.
/// </summary>
[ConfigTable("SeasonEveClueConfig")]
public readonly record struct SeasonEveClueConfig(System.Text.Json.JsonElement Row)
{
    /// <summary>Name of the table associated with this model (same as Table&lt;SeasonEveClueConfig&gt; model name)</summary>
    public const string TableName = "SeasonEveClueConfig";

    /// <summary>_iId</summary>
    [ConfigField("_iId")]
    public long Id => ConfigValue.Integral(Row, "_iId");
    /// <summary>_iMapId</summary>
    [ConfigField("_iMapId")]
    public long MapId => ConfigValue.Integral(Row, "_iMapId");
    /// <summary>_iPointId</summary>
    [ConfigField("_iPointId")]
    public long PointId => ConfigValue.Integral(Row, "_iPointId");

    /// <summary>Retrieves the row with the specified Id from the table using the generated data model</summary>
    public static SeasonEveClueConfig? Get(GameData data, long id)
    {
        // The id passed in is the table key, not a value matched against the row's Id field.
        var value = data.Row(TableName, id);
        // Absent rows return null instead of throwing, so an unknown clue id is not an error at
        // this level.
        if (value is not { } row)
        {
            return null;
        }

        return new SeasonEveClueConfig(row);
    }

    /// <summary>Retrieves all rows from this table using the generated data model</summary>
    public static IEnumerable<SeasonEveClueConfig> All(GameData data)
    {
        // Deferred: each enumeration walks the table's values again and wraps them anew.
        return data.Table(TableName).Values.Select(row => new SeasonEveClueConfig(row));
    }

    /// <summary>Metadata about this table</summary>
    public static ConfigTableInfo Info { get; } = new(
        "SeasonEveClueConfig",
        false,
        false,
        [
            new("_iId", ConfigKind.Integral, false),
            new("_iMapId", ConfigKind.Integral, false),
            new("_iPointId", ConfigKind.Integral, false),
        ]
    );
}
