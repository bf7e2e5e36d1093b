using System.Collections.Generic;
using System.Linq;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// Read-only view of one talent row. IsStartPoint is exposed as an integer, not a bool, so callers
/// compare it numerically.
/// </summary>
[ConfigTable("SeasonTalentConfig")]
public readonly record struct SeasonTalentConfig(System.Text.Json.JsonElement Row)
{
    /// <summary>Name of the table associated with this model (same as Table&lt;SeasonTalentConfig&gt; model name)</summary>
    public const string TableName = "SeasonTalentConfig";

    /// <summary>_iId</summary>
    [ConfigField("_iId")]
    public long Id => ConfigValue.Integral(Row, "_iId");
    /// <summary>_iIsStartPoint</summary>
    [ConfigField("_iIsStartPoint")]
    public long IsStartPoint => ConfigValue.Integral(Row, "_iIsStartPoint");
    /// <summary>_iLevelGroupId</summary>
    [ConfigField("_iLevelGroupId")]
    public long LevelGroupId => ConfigValue.Integral(Row, "_iLevelGroupId");
    /// <summary>_iMaxLevel</summary>
    [ConfigField("_iMaxLevel")]
    public long MaxLevel => ConfigValue.Integral(Row, "_iMaxLevel");
    /// <summary>_iNeedLevel</summary>
    [ConfigField("_iNeedLevel")]
    public long NeedLevel => ConfigValue.Integral(Row, "_iNeedLevel");
    /// <summary>_iTalentTreeID</summary>
    [ConfigField("_iTalentTreeID")]
    public long TalentTreeId => ConfigValue.Integral(Row, "_iTalentTreeID");
    /// <summary>_iType</summary>
    [ConfigField("_iType")]
    public long Type => ConfigValue.Integral(Row, "_iType");
    /// <summary>_kAfterids</summary>
    [ConfigField("_kAfterids")]
    public long[] Afterids => ConfigValue.Ints(Row, "_kAfterids");

    /// <summary>Retrieves the row with the specified Id from the table using the generated data model</summary>
    public static SeasonTalentConfig? Get(GameData data, long id)
    {
        // The id argument selects the row by table key; the Id property is read separately from
        // the row contents.
        var value = data.Row(TableName, id);
        // Unknown ids return null instead of throwing, so a talent reference that points nowhere
        // surfaces as null to the caller.
        if (value is not { } row)
        {
            return null;
        }

        // The wrapper holds the JSON row; Afterids builds a fresh array on each read through
        // ConfigValue.Ints, so cache it when iterating repeatedly.
        return new SeasonTalentConfig(row);
    }

    /// <summary>Retrieves all rows from this table using the generated data model</summary>
    public static IEnumerable<SeasonTalentConfig> All(GameData data)
    {
        // Deferred projection over all talent rows; repeated enumeration walks the table again and
        // creates new wrappers.
        return data.Table(TableName).Values.Select(row => new SeasonTalentConfig(row));
    }

    /// <summary>Metadata about this table</summary>
    public static ConfigTableInfo Info { get; } = new(
        "SeasonTalentConfig",
        false,
        false,
        [
            new("_iId", ConfigKind.Integral, false),
            new("_iIsStartPoint", ConfigKind.Integral, false),
            new("_iLevelGroupId", ConfigKind.Integral, false),
            new("_iMaxLevel", ConfigKind.Integral, false),
            new("_iNeedLevel", ConfigKind.Integral, false),
            new("_iTalentTreeID", ConfigKind.Integral, false),
            new("_iType", ConfigKind.Integral, false),
            new("_kAfterids", ConfigKind.Ints, false),
        ]
    );
}
