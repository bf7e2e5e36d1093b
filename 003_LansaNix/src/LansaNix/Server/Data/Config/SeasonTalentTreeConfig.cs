/*
 * Gives typed access to one row of the SeasonTalentTreeConfig table. The struct holds the raw
 * JsonElement, and each of its five fields is read through ConfigValue on every access. Get and
 * All turn GameData rows into wrappers, with Get yielding null for a missing id. The hand-written
 * ToString, equality and Deconstruct follow the pattern of a positional record keyed on Row.
 */
using System.Text;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>Row of the <c>SeasonTalentTreeConfig</c> config table.</summary>
[ConfigTable("SeasonTalentTreeConfig")]
public readonly struct SeasonTalentTreeConfig(JsonElement Row) : IEquatable<SeasonTalentTreeConfig>
{
    /// <summary>
    /// Shared by Get, All and ToString. Keep it equal to the ConfigTable attribute argument and the
    /// name in Info.
    /// </summary>
    public const string TableName = "SeasonTalentTreeConfig";

    /// <summary>The raw JSON row.</summary>
    public JsonElement Row { get; init; } = Row;

    /// <summary><c>_iId</c>.</summary>
    [ConfigField("_iId")]
    public long Id => ConfigValue.Integral(Row, "_iId");

    /// <summary><c>_iNeedLevel</c>.</summary>
    [ConfigField("_iNeedLevel")]
    public long NeedLevel => ConfigValue.Integral(Row, "_iNeedLevel");

    /// <summary><c>_iTreeCondition</c>.</summary>
    [ConfigField("_iTreeCondition")]
    public long TreeCondition => ConfigValue.Integral(Row, "_iTreeCondition");

    /// <summary><c>_iUpPvPLvLimit</c>.</summary>
    [ConfigField("_iUpPvPLvLimit")]
    public long UpPvPLvLimit => ConfigValue.Integral(Row, "_iUpPvPLvLimit");

    /// <summary><c>_kMultiverseArray</c> (int array).</summary>
    [ConfigField("_kMultiverseArray")]
    public long[] MultiverseArray => ConfigValue.Ints(Row, "_kMultiverseArray");

    /// <summary>Gets the row with the given id, or null.</summary>
    public static SeasonTalentTreeConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } r ? new SeasonTalentTreeConfig(r) : null;

    /// <summary>All rows of the <c>SeasonTalentTreeConfig</c> table.</summary>
    public static IEnumerable<SeasonTalentTreeConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new SeasonTalentTreeConfig(row));

    /// <summary>
    /// Example: if the getters return 5, 10, 0 and 30, the result reads SeasonTalentTreeConfig {
    /// Row = &lt;raw JSON of the row&gt;, Id = 5, NeedLevel = 10, TreeCondition = 0, UpPvPLvLimit =
    /// 30, MultiverseArray = System.Int64[] }.
    /// </summary>
    public override string ToString()
    {
        StringBuilder builder = new();
        builder.Append(TableName);
        builder.Append(" { ");
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }

        builder.Append('}');
        return builder.ToString();
    }

    private bool PrintMembers(StringBuilder builder)
    {
        builder.Append("Row = ");
        // JsonElement.ToString gives the raw JSON text of an object, so the whole row is printed
        // ahead of the typed fields.
        builder.Append(Row.ToString());
        builder.Append(", Id = ");
        builder.Append(Id.ToString());
        builder.Append(", NeedLevel = ");
        builder.Append(NeedLevel.ToString());
        builder.Append(", TreeCondition = ");
        builder.Append(TreeCondition.ToString());
        builder.Append(", UpPvPLvLimit = ");
        builder.Append(UpPvPLvLimit.ToString());
        builder.Append(", MultiverseArray = ");
        // The array goes through Append(object), which prints its type name rather than its
        // values.
        builder.Append(MultiverseArray);
        return true;
    }

    public static bool operator !=(SeasonTalentTreeConfig left, SeasonTalentTreeConfig right) => !(left == right);

    /// <summary>
    /// Two wrappers are equal only when their Row elements are equal under the default JsonElement
    /// comparer. The values the getters would read are never compared.
    /// </summary>
    public static bool operator ==(SeasonTalentTreeConfig left, SeasonTalentTreeConfig right) => left.Equals(right);

    public override int GetHashCode() => EqualityComparer<JsonElement>.Default.GetHashCode(Row);

    /// <summary>
    /// Returns false for null, for a boxed value of another type, and for any other config struct,
    /// even one that wraps the same Row.
    /// </summary>
    public override bool Equals(object? obj) => obj is SeasonTalentTreeConfig other && Equals(other);

    public bool Equals(SeasonTalentTreeConfig other) => EqualityComparer<JsonElement>.Default.Equals(Row, other.Row);

    public void Deconstruct(out JsonElement Row) => Row = this.Row;

    /// <summary>Schema describing this table (every member annotated).</summary>
    public static ConfigTableInfo Info { get; } = new(
        "SeasonTalentTreeConfig",
        false,
        false,
        new ConfigFieldInfo[]
        {
            new("_iId", ConfigKind.Integral, false),
            new("_iNeedLevel", ConfigKind.Integral, false),
            new("_iTreeCondition", ConfigKind.Integral, false),
            new("_iUpPvPLvLimit", ConfigKind.Integral, false),
            new("_kMultiverseArray", ConfigKind.Ints, false),
        });
}
