/*
 * Gives typed, read-only access to one row of the PetIncubationSlotConfig table, reading each
 * column from the stored JSON element whenever its property is read. Get fetches one row by id and
 * All wraps every row. Info describes the four columns, so their names and kinds must stay in step
 * with the properties.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("PetIncubationSlotConfig")]
public readonly record struct PetIncubationSlotConfig
{
    public const string TableName = "PetIncubationSlotConfig";

    public PetIncubationSlotConfig(JsonElement Row)
    {
        this.Row = Row;
    }

    public JsonElement Row { get; init; }

    [ConfigField("_iActivity")]
    public long Activity => ConfigValue.Integral(Row, "_iActivity");

    [ConfigField("_iSlotType")]
    public long SlotType => ConfigValue.Integral(Row, "_iSlotType");

    [ConfigField("_kDrawIds")]
    public long[] DrawIds => ConfigValue.Ints(Row, "_kDrawIds");

    [ConfigField("_kMaterial")]
    public long[][] Material => ConfigValue.IntRows(Row, "_kMaterial");

    public static PetIncubationSlotConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new PetIncubationSlotConfig(row) : null;

    /// <summary>
    /// The Select is deferred, so each enumeration reads the table again and builds fresh wrappers.
    /// </summary>
    public static IEnumerable<PetIncubationSlotConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new PetIncubationSlotConfig(row));

    /// <summary>
    /// Lets a value be split back into its row with positional syntax, as in var (row) = slot.
    /// </summary>
    public void Deconstruct(out JsonElement Row)
    {
        Row = this.Row;
    }

    public static ConfigTableInfo Info { get; } = new ConfigTableInfo("PetIncubationSlotConfig", false, false,
    [
        new ConfigFieldInfo("_iActivity", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iSlotType", ConfigKind.Integral, false),
        new ConfigFieldInfo("_kDrawIds", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kMaterial", ConfigKind.IntRows, false),
    ]);
}
