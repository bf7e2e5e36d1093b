/*
 * Wraps one EquipConfig row held as a JsonElement. Properties are read through ConfigValue on
 * every get in three shapes: Integral for single values, Ints for one array, and IntRows for
 * arrays of arrays. Get and All obtain rows from GameData under TableName, and Info lists the same
 * eight fields and kinds. Equality, hashing and Deconstruct all work on Row alone.
 */
using System.Text;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("EquipConfig")]
public readonly struct EquipConfig(JsonElement Row) : IEquatable<EquipConfig>
{
    public const string TableName = "EquipConfig";

    public JsonElement Row { get; init; } = Row;

    [ConfigField("_iEntries")]
    public long Entries => ConfigValue.Integral(Row, "_iEntries");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iIfAppraise")]
    public long IfAppraise => ConfigValue.Integral(Row, "_iIfAppraise");

    [ConfigField("_iRank")]
    public long Rank => ConfigValue.Integral(Row, "_iRank");

    [ConfigField("_kBasicAttribute")]
    public long[][] BasicAttribute => ConfigValue.IntRows(Row, "_kBasicAttribute");

    [ConfigField("_kFixedEntries")]
    public long[][] FixedEntries => ConfigValue.IntRows(Row, "_kFixedEntries");

    [ConfigField("_kFixedSpecialAttribute")]
    public long[] FixedSpecialAttribute => ConfigValue.Ints(Row, "_kFixedSpecialAttribute");

    [ConfigField("_kSpecial")]
    public long[][] Special => ConfigValue.IntRows(Row, "_kSpecial");

    public static EquipConfig? Get(GameData data, long id)
    {
        // Returns null when GameData has no row for the id. Otherwise it wraps the found row as it
        // stands.
        return data.Row(TableName, id) is { } row ? new(row) : null;
    }

    public static IEnumerable<EquipConfig> All(GameData data)
    {
        return data.Table(TableName).Values.Select(row => new EquipConfig(row));
    }

    /// <summary>
    /// Eight entries: three IntRows, one Ints and four Integral, matching the kinds of the
    /// properties above in the same order.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(
        TableName,
        Optional: false,
        Grouped: false,
        [
            new("_iEntries", ConfigKind.Integral, false),
            new("_iID", ConfigKind.Integral, false),
            new("_iIfAppraise", ConfigKind.Integral, false),
            new("_iRank", ConfigKind.Integral, false),
            new("_kBasicAttribute", ConfigKind.IntRows, false),
            new("_kFixedEntries", ConfigKind.IntRows, false),
            new("_kFixedSpecialAttribute", ConfigKind.Ints, false),
            new("_kSpecial", ConfigKind.IntRows, false)
        ]);

    public override string ToString()
    {
        var builder = new StringBuilder();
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
        builder.Append(", Entries = ");
        builder.Append(Entries.ToString());
        builder.Append(", Id = ");
        builder.Append(Id.ToString());
        builder.Append(", IfAppraise = ");
        builder.Append(IfAppraise.ToString());
        builder.Append(", Rank = ");
        builder.Append(Rank.ToString());
        builder.Append(", BasicAttribute = ");
        // Jagged arrays go through Append(object) too, so only the type name, such as
        // System.Int64[][], is printed, not the rows.
        builder.Append((object?)(BasicAttribute));
        builder.Append(", FixedEntries = ");
        builder.Append((object?)(FixedEntries));
        builder.Append(", FixedSpecialAttribute = ");
        builder.Append((object?)(FixedSpecialAttribute));
        builder.Append(", Special = ");
        builder.Append((object?)(Special));
        return true;
    }

    public static bool operator !=(EquipConfig left, EquipConfig right)
    {
        return !(left == right);
    }

    public static bool operator ==(EquipConfig left, EquipConfig right)
    {
        return left.Equals(right);
    }

    public override int GetHashCode()
    {
        // The hash comes only from Row, so it is consistent with Equals, which compares the same
        // element.
        return EqualityComparer<JsonElement>.Default.GetHashCode(Row);
    }

    public override bool Equals(object? obj)
    {
        return obj is EquipConfig && Equals((EquipConfig)(obj));
    }

    public bool Equals(EquipConfig other)
    {
        return EqualityComparer<JsonElement>.Default.Equals(Row, other.Row);
    }

    public void Deconstruct(out JsonElement Row)
    {
        // Lets a positional pattern or deconstruction take the row back out, for example var (row)
        // = config.
        Row = this.Row;
    }
}
