/*
 * Wraps one JSON row of the PetIncubationRoomConfig table in a read-only struct whose typed
 * properties parse their column from the row on every access rather than once. GameData supplies
 * the rows through Get and All. Info lists the same columns with their kinds, so renaming or
 * adding a column means changing the attribute, the ConfigValue key and the Info entry together.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("PetIncubationRoomConfig")]
public readonly record struct PetIncubationRoomConfig
{
    public const string TableName = "PetIncubationRoomConfig";

    public PetIncubationRoomConfig(JsonElement Row)
    {
        this.Row = Row;
    }

    public JsonElement Row { get; init; }

    [ConfigField("_iExp")]
    public long Exp => ConfigValue.Integral(Row, "_iExp");

    [ConfigField("_iIncubateTime")]
    public long IncubateTime => ConfigValue.Integral(Row, "_iIncubateTime");

    [ConfigField("_iLv")]
    public long Lv => ConfigValue.Integral(Row, "_iLv");

    [ConfigField("_iUnlockSlot")]
    public long[] UnlockSlot => ConfigValue.Ints(Row, "_iUnlockSlot");

    [ConfigField("_kCost")]
    public long[][] Cost => ConfigValue.IntRows(Row, "_kCost");

    /// <summary>
    /// For example, Get(data, 7) yields null when GameData returns no row for id 7; otherwise it
    /// yields a wrapper around that row.
    /// </summary>
    public static PetIncubationRoomConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new PetIncubationRoomConfig(row) : null;

    public static IEnumerable<PetIncubationRoomConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new PetIncubationRoomConfig(row));

    public void Deconstruct(out JsonElement Row)
    {
        Row = this.Row;
    }

    public static ConfigTableInfo Info { get; } = new ConfigTableInfo("PetIncubationRoomConfig", false, false,
    [
        new ConfigFieldInfo("_iExp", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iIncubateTime", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iLv", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iUnlockSlot", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kCost", ConfigKind.IntRows, false),
    ]);
}
