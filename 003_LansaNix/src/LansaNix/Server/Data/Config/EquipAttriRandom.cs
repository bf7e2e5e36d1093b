/*
 * Exposes one EquipAttriRandom row, held as a JsonElement, through three Integral properties read
 * by ConfigValue on each access. Rows come from GameData through Get or All, Info describes the
 * three fields, and equality, hashing and ToString are built around Row.
 */
using System.Text;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("EquipAttriRandom")]
public readonly struct EquipAttriRandom(JsonElement Row) : IEquatable<EquipAttriRandom>
{
    public const string TableName = "EquipAttriRandom";

    public JsonElement Row { get; init; } = Row;

    [ConfigField("_iQuality")]
    public long Quality => ConfigValue.Integral(Row, "_iQuality");

    [ConfigField("_iRatio")]
    public long Ratio => ConfigValue.Integral(Row, "_iRatio");

    [ConfigField("_iWeight")]
    public long Weight => ConfigValue.Integral(Row, "_iWeight");

    /// <summary>
    /// No id property is exposed here, so which row an id selects is decided entirely inside
    /// GameData.Row. A missing row gives null.
    /// </summary>
    public static EquipAttriRandom? Get(GameData data, long id)
    {
        return data.Row(TableName, id) is { } row ? new(row) : null;
    }

    public static IEnumerable<EquipAttriRandom> All(GameData data)
    {
        return data.Table(TableName).Values.Select(row => new EquipAttriRandom(row));
    }

    /// <summary>
    /// Three Integral entries matching the three properties. The table is marked neither optional
    /// nor grouped.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(
        TableName,
        Optional: false,
        Grouped: false,
        [
            new("_iQuality", ConfigKind.Integral, false),
            new("_iRatio", ConfigKind.Integral, false),
            new("_iWeight", ConfigKind.Integral, false)
        ]);

    public override string ToString()
    {
        var builder = new StringBuilder();
        builder.Append(TableName);
        builder.Append(" { ");
        // With Quality 3, Ratio 100 and Weight 10, this yields EquipAttriRandom { Row = {...},
        // Quality = 3, Ratio = 100, Weight = 10 }.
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
        builder.Append(", Quality = ");
        builder.Append(Quality.ToString());
        builder.Append(", Ratio = ");
        builder.Append(Ratio.ToString());
        builder.Append(", Weight = ");
        builder.Append(Weight.ToString());
        return true;
    }

    public static bool operator !=(EquipAttriRandom left, EquipAttriRandom right)
    {
        return !(left == right);
    }

    public static bool operator ==(EquipAttriRandom left, EquipAttriRandom right)
    {
        return left.Equals(right);
    }

    public override int GetHashCode()
    {
        return EqualityComparer<JsonElement>.Default.GetHashCode(Row);
    }

    public override bool Equals(object? obj)
    {
        return obj is EquipAttriRandom && Equals((EquipAttriRandom)(obj));
    }

    public bool Equals(EquipAttriRandom other)
    {
        // Uses the default JsonElement comparer on Row only. The three properties are not compared
        // separately, since each is read from that same element.
        return EqualityComparer<JsonElement>.Default.Equals(Row, other.Row);
    }

    public void Deconstruct(out JsonElement Row)
    {
        Row = this.Row;
    }
}
