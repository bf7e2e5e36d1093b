#nullable enable

using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>One row of the game's <c>NPCInteractConfig</c> table: an action triggered when the player interacts with an NPC.</summary>
[ConfigTable(TableName)]
public readonly record struct NPCInteractConfig(JsonElement Row)
{
    /// <summary>
    /// Used by the attribute, by Get and All, and by Info, so all lookups go to the same table.
    /// NPCConfig's InteractId lists ids from this table.
    /// </summary>
    public const string TableName = "NPCInteractConfig";

    /// <summary><c>_iButtenCond</c> — button condition.</summary>
    [ConfigField("_iButtenCond")]
    public long ButtenCond => ConfigValue.Integral(Row, "_iButtenCond");

    /// <summary><c>_iCondition</c> — interaction condition.</summary>
    [ConfigField("_iCondition")]
    public long Condition => ConfigValue.Integral(Row, "_iCondition");

    /// <summary><c>_iEXECAction</c> — the action the interaction executes.</summary>
    [ConfigField("_iEXECAction")]
    public JsonElement? EXECAction => ConfigValue.Raw(Row, "_iEXECAction");

    /// <summary><c>_iNPCCondition</c> — NPC condition.</summary>
    [ConfigField("_iNPCCondition")]
    public long NPCCondition => ConfigValue.Integral(Row, "_iNPCCondition");

    /// <summary><c>_kStatusPerformance</c> — status performance.</summary>
    [ConfigField("_kStatusPerformance")]
    public long[] StatusPerformance => ConfigValue.Ints(Row, "_kStatusPerformance");

    /// <summary><c>_iStatusID</c> — status id.</summary>
    [ConfigField("_iStatusID")]
    public long StatusId => ConfigValue.Integral(Row, "_iStatusID");

    /// <summary><c>_iStatusLocation</c> — status location.</summary>
    [ConfigField("_iStatusLocation")]
    public long StatusLocation => ConfigValue.Integral(Row, "_iStatusLocation");

    /// <summary>Reads the row with <paramref name="id"/> from the loaded <c>NPCInteractConfig</c> table.</summary>
    public static NPCInteractConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new NPCInteractConfig(row) : null;

    /// <summary>Enumerates every row in the loaded <c>NPCInteractConfig</c> table.</summary>
    public static IEnumerable<NPCInteractConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new NPCInteractConfig(row));

    /// <summary>Describes the table and its fields.</summary>
    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false,
    [
        new ConfigFieldInfo("_iButtenCond", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iCondition", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iEXECAction", ConfigKind.Raw, false),
        new ConfigFieldInfo("_iNPCCondition", ConfigKind.Integral, false),
        new ConfigFieldInfo("_kStatusPerformance", ConfigKind.Ints, false),
        new ConfigFieldInfo("_iStatusID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iStatusLocation", ConfigKind.Integral, false),
    ]);
}
