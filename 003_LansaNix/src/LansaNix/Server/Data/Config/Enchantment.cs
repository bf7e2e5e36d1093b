/*
 * Gives a typed, read-only view of one row of the Enchantment config table, stored as a single
 * JsonElement. Each property reads its field from that element through ConfigValue on every get
 * and caches nothing: Integral for single numbers, Ints for arrays. Get and All reach rows through
 * GameData under TableName. Info repeats the field list as a schema, and equality, hashing and
 * ToString are written by hand around Row.
 */
using System.Text;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("Enchantment")]
public readonly struct Enchantment(JsonElement Row) : IEquatable<Enchantment>
{
    public const string TableName = "Enchantment";

    /// <summary>
    /// The only stored state. Because it is init-only, a with-expression can swap in another row,
    /// and every derived property then reads from the new element.
    /// </summary>
    public JsonElement Row { get; init; } = Row;

    [ConfigField("_iEnchantIDs")]
    public long[] EnchantIDs => ConfigValue.Ints(Row, "_iEnchantIDs");

    [ConfigField("_iEquipGroup")]
    public long EquipGroup => ConfigValue.Integral(Row, "_iEquipGroup");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iIfUnique")]
    public long IfUnique => ConfigValue.Integral(Row, "_iIfUnique");

    [ConfigField("_iItem")]
    public long[] Item => ConfigValue.Ints(Row, "_iItem");

    [ConfigField("_iPower")]
    public long Power => ConfigValue.Integral(Row, "_iPower");

    [ConfigField("_iSeasonPower")]
    public long SeasonPower => ConfigValue.Integral(Row, "_iSeasonPower");

    [ConfigField("_iSkills")]
    public long[] Skills => ConfigValue.Ints(Row, "_iSkills");

    [ConfigField("_iStars")]
    public long Stars => ConfigValue.Integral(Row, "_iStars");

    [ConfigField("_kEnchanCost")]
    public long[] EnchanCost => ConfigValue.Ints(Row, "_kEnchanCost");

    [ConfigField("_kEquipType")]
    public long[] EquipType => ConfigValue.Ints(Row, "_kEquipType");

    public static Enchantment? Get(GameData data, long id)
    {
        // The pattern { } row matches only a non-null result, so an id with no row gives null
        // rather than a default struct. GameData matches the id; this code never reads _iID
        // itself.
        return data.Row(TableName, id) is { } row ? new(row) : null;
    }

    public static IEnumerable<Enchantment> All(GameData data)
    {
        // Wraps each table value with no filtering. The Select is lazy, so rows are wrapped only
        // as the sequence is enumerated.
        return data.Table(TableName).Values.Select(row => new Enchantment(row));
    }

    /// <summary>
    /// Each ConfigField name above has one entry here, in the same order as the properties: Ints
    /// for the long[] properties and Integral for the long ones.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(
        TableName,
        Optional: false,
        Grouped: false,
        [
            new("_iEnchantIDs", ConfigKind.Ints, false),
            new("_iEquipGroup", ConfigKind.Integral, false),
            new("_iID", ConfigKind.Integral, false),
            new("_iIfUnique", ConfigKind.Integral, false),
            new("_iItem", ConfigKind.Ints, false),
            new("_iPower", ConfigKind.Integral, false),
            new("_iSeasonPower", ConfigKind.Integral, false),
            new("_iSkills", ConfigKind.Ints, false),
            new("_iStars", ConfigKind.Integral, false),
            new("_kEnchanCost", ConfigKind.Ints, false),
            new("_kEquipType", ConfigKind.Ints, false)
        ]);

    public override string ToString()
    {
        var builder = new StringBuilder();
        builder.Append(TableName);
        builder.Append(" { ");
        // PrintMembers always returns true, so a space always comes before the closing brace, for
        // example Enchantment { Row = {...}, EnchantIDs = System.Int64[], ... }.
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
        builder.Append(", EnchantIDs = ");
        // The array goes through Append(object), which calls the array's own ToString, so its type
        // name is printed rather than its elements.
        builder.Append((object?)(EnchantIDs));
        builder.Append(", EquipGroup = ");
        builder.Append(EquipGroup.ToString());
        builder.Append(", Id = ");
        builder.Append(Id.ToString());
        builder.Append(", IfUnique = ");
        builder.Append(IfUnique.ToString());
        builder.Append(", Item = ");
        builder.Append((object?)(Item));
        builder.Append(", Power = ");
        builder.Append(Power.ToString());
        builder.Append(", SeasonPower = ");
        builder.Append(SeasonPower.ToString());
        builder.Append(", Skills = ");
        builder.Append((object?)(Skills));
        builder.Append(", Stars = ");
        builder.Append(Stars.ToString());
        builder.Append(", EnchanCost = ");
        builder.Append((object?)(EnchanCost));
        builder.Append(", EquipType = ");
        builder.Append((object?)(EquipType));
        return true;
    }

    public static bool operator !=(Enchantment left, Enchantment right)
    {
        return !(left == right);
    }

    public static bool operator ==(Enchantment left, Enchantment right)
    {
        return left.Equals(right);
    }

    public override int GetHashCode()
    {
        // Hashing and equality use only Row. Two values are equal exactly when the default
        // JsonElement comparer treats their rows as equal.
        return EqualityComparer<JsonElement>.Default.GetHashCode(Row);
    }

    public override bool Equals(object? obj)
    {
        return obj is Enchantment && Equals((Enchantment)(obj));
    }

    public bool Equals(Enchantment other)
    {
        return EqualityComparer<JsonElement>.Default.Equals(Row, other.Row);
    }

    public void Deconstruct(out JsonElement Row)
    {
        Row = this.Row;
    }
}
