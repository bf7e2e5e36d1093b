/*
 * Reads one row of the ShopConfig table through a struct that keeps the JsonElement and decodes
 * fields on demand with ConfigValue. It exposes four integers, two integer arrays and one array of
 * integer arrays. Get and All bridge from GameData to the wrapper, Get returning null when the id
 * has no row. The rest mirrors a positional record, with equality and hashing on Row only.
 */
using System.Text;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>Row of the <c>ShopConfig</c> config table.</summary>
[ConfigTable("ShopConfig")]
public readonly struct ShopConfig(JsonElement Row) : IEquatable<ShopConfig>
{
    /// <summary>
    /// Same string as the attribute argument and the Info name. Get and All pass it to GameData,
    /// and ToString prints it first.
    /// </summary>
    public const string TableName = "ShopConfig";

    /// <summary>The raw JSON row.</summary>
    public JsonElement Row { get; init; } = Row;

    /// <summary><c>_iClassID</c>.</summary>
    [ConfigField("_iClassID")]
    public long ClassId => ConfigValue.Integral(Row, "_iClassID");

    /// <summary><c>_iFunctionId</c>.</summary>
    [ConfigField("_iFunctionId")]
    public long FunctionId => ConfigValue.Integral(Row, "_iFunctionId");

    /// <summary><c>_iShopType</c>.</summary>
    [ConfigField("_iShopType")]
    public long ShopType => ConfigValue.Integral(Row, "_iShopType");

    /// <summary><c>_iShopName</c> (int array).</summary>
    [ConfigField("_iShopName")]
    public long[] ShopName => ConfigValue.Ints(Row, "_iShopName");

    /// <summary><c>_kMultiverseArray</c> (int array).</summary>
    [ConfigField("_kMultiverseArray")]
    public long[] MultiverseArray => ConfigValue.Ints(Row, "_kMultiverseArray");

    /// <summary><c>_iNpcId</c>.</summary>
    [ConfigField("_iNpcId")]
    public long NpcId => ConfigValue.Integral(Row, "_iNpcId");

    /// <summary><c>_kGroup</c> (array of arrays).</summary>
    [ConfigField("_kGroup")]
    public long[][] Group => ConfigValue.IntRows(Row, "_kGroup");

    /// <summary>Gets the row with the given id, or null.</summary>
    public static ShopConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } r ? new ShopConfig(r) : null;

    /// <summary>All rows of the <c>ShopConfig</c> table.</summary>
    public static IEnumerable<ShopConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new ShopConfig(row));

    /// <summary>
    /// Example: getters returning 2, 7, 1 and 300 give ShopConfig { Row = &lt;raw JSON&gt;, ClassId
    /// = 2, FunctionId = 7, ShopType = 1, ShopName = System.Int64[], MultiverseArray =
    /// System.Int64[], NpcId = 300, Group = System.Int64[][] }.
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
        builder.Append(Row.ToString());
        builder.Append(", ClassId = ");
        builder.Append(ClassId.ToString());
        builder.Append(", FunctionId = ");
        builder.Append(FunctionId.ToString());
        builder.Append(", ShopType = ");
        builder.Append(ShopType.ToString());
        builder.Append(", ShopName = ");
        // ShopName is read as an integer array, so like MultiverseArray it prints as its type name
        // through Append(object).
        builder.Append(ShopName);
        builder.Append(", MultiverseArray = ");
        builder.Append(MultiverseArray);
        builder.Append(", NpcId = ");
        builder.Append(NpcId.ToString());
        builder.Append(", Group = ");
        // Group is jagged, so Append(object) writes System.Int64[][] rather than its inner rows.
        builder.Append(Group);
        return true;
    }

    public static bool operator !=(ShopConfig left, ShopConfig right) => !(left == right);

    public static bool operator ==(ShopConfig left, ShopConfig right) => left.Equals(right);

    /// <summary>
    /// Only Row feeds the hash, in step with Equals, so the field values play no part in hashing.
    /// </summary>
    public override int GetHashCode() => EqualityComparer<JsonElement>.Default.GetHashCode(Row);

    public override bool Equals(object? obj) => obj is ShopConfig other && Equals(other);

    public bool Equals(ShopConfig other) => EqualityComparer<JsonElement>.Default.Equals(Row, other.Row);

    /// <summary>
    /// Used by positional patterns like s is ShopConfig(var row) to get the wrapped JsonElement.
    /// </summary>
    public void Deconstruct(out JsonElement Row) => Row = this.Row;

    /// <summary>Schema describing this table (every member annotated).</summary>
    public static ConfigTableInfo Info { get; } = new(
        "ShopConfig",
        false,
        false,
        new ConfigFieldInfo[]
        {
            new("_iClassID", ConfigKind.Integral, false),
            new("_iFunctionId", ConfigKind.Integral, false),
            new("_iShopType", ConfigKind.Integral, false),
            new("_iShopName", ConfigKind.Ints, false),
            new("_kMultiverseArray", ConfigKind.Ints, false),
            new("_iNpcId", ConfigKind.Integral, false),
            new("_kGroup", ConfigKind.IntRows, false),
        });
}
