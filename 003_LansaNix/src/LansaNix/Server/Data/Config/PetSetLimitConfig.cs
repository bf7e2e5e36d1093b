/*
 * Exposes one row of the PetSetLimitConfig table as a read-only struct whose six integral columns
 * are parsed from the JSON row on each property read. Rows come from GameData through Get or All.
 * The static Info lists the same six columns, in property order, with their kinds.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("PetSetLimitConfig")]
public readonly record struct PetSetLimitConfig
{
    public const string TableName = "PetSetLimitConfig";

    public PetSetLimitConfig(JsonElement Row)
    {
        this.Row = Row;
    }

    public JsonElement Row { get; init; }

    [ConfigField("_iAssistAttrAddition")]
    public long AssistAttrAddition => ConfigValue.Integral(Row, "_iAssistAttrAddition");

    [ConfigField("_iCondition")]
    public long Condition => ConfigValue.Integral(Row, "_iCondition");

    [ConfigField("_iCondition1")]
    public long Condition1 => ConfigValue.Integral(Row, "_iCondition1");

    [ConfigField("_iCondition2")]
    public long Condition2 => ConfigValue.Integral(Row, "_iCondition2");

    [ConfigField("_iFightAttrAddition")]
    public long FightAttrAddition => ConfigValue.Integral(Row, "_iFightAttrAddition");

    /// <summary>
    /// Id is read from the row's own _iID column, while the id passed to Get is only the lookup key
    /// given to GameData; nothing here checks that the two agree.
    /// </summary>
    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    /// <summary>
    /// Returns null when GameData has no row for the id.
    /// </summary>
    public static PetSetLimitConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new PetSetLimitConfig(row) : null;

    public static IEnumerable<PetSetLimitConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new PetSetLimitConfig(row));

    public void Deconstruct(out JsonElement Row)
    {
        Row = this.Row;
    }

    public static ConfigTableInfo Info { get; } = new ConfigTableInfo("PetSetLimitConfig", false, false,
    [
        new ConfigFieldInfo("_iAssistAttrAddition", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iCondition", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iCondition1", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iCondition2", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iFightAttrAddition", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
    ]);
}
