/*
 * Reads one row of EquipAttriGroupConfig from its JsonElement. Its five fields are all single
 * integers, each fetched with ConfigValue.Integral on every get. Get and All go through GameData
 * under TableName, Info gives the schema, and equality and hashing depend only on the wrapped row.
 */
using System.Text;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("EquipAttriGroupConfig")]
public readonly struct EquipAttriGroupConfig(JsonElement Row) : IEquatable<EquipAttriGroupConfig>
{
    public const string TableName = "EquipAttriGroupConfig";

    public JsonElement Row { get; init; } = Row;

    [ConfigField("_iAttriID")]
    public long AttriId => ConfigValue.Integral(Row, "_iAttriID");

    [ConfigField("_iGroup")]
    public long Group => ConfigValue.Integral(Row, "_iGroup");

    [ConfigField("_iMax")]
    public long Max => ConfigValue.Integral(Row, "_iMax");

    [ConfigField("_iMin")]
    public long Min => ConfigValue.Integral(Row, "_iMin");

    [ConfigField("_iWeight")]
    public long Weight => ConfigValue.Integral(Row, "_iWeight");

    public static EquipAttriGroupConfig? Get(GameData data, long id)
    {
        // The row is looked up by id in GameData. A missing row gives null, and a found row is
        // wrapped as it stands.
        return data.Row(TableName, id) is { } row ? new(row) : null;
    }

    public static IEnumerable<EquipAttriGroupConfig> All(GameData data)
    {
        return data.Table(TableName).Values.Select(row => new EquipAttriGroupConfig(row));
    }

    /// <summary>
    /// Five Integral entries in the same order as the properties.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(
        TableName,
        Optional: false,
        Grouped: false,
        [
            new("_iAttriID", ConfigKind.Integral, false),
            new("_iGroup", ConfigKind.Integral, false),
            new("_iMax", ConfigKind.Integral, false),
            new("_iMin", ConfigKind.Integral, false),
            new("_iWeight", ConfigKind.Integral, false)
        ]);

    public override string ToString()
    {
        var builder = new StringBuilder();
        builder.Append(TableName);
        builder.Append(" { ");
        // For a row with AttriId 5 and Group 2, this yields EquipAttriGroupConfig { Row = {...},
        // AttriId = 5, Group = 2, Max = ..., Min = ..., Weight = ... }.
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
        builder.Append(", AttriId = ");
        builder.Append(AttriId.ToString());
        builder.Append(", Group = ");
        builder.Append(Group.ToString());
        builder.Append(", Max = ");
        builder.Append(Max.ToString());
        builder.Append(", Min = ");
        builder.Append(Min.ToString());
        builder.Append(", Weight = ");
        builder.Append(Weight.ToString());
        return true;
    }

    public static bool operator !=(EquipAttriGroupConfig left, EquipAttriGroupConfig right)
    {
        return !(left == right);
    }

    public static bool operator ==(EquipAttriGroupConfig left, EquipAttriGroupConfig right)
    {
        return left.Equals(right);
    }

    public override int GetHashCode()
    {
        return EqualityComparer<JsonElement>.Default.GetHashCode(Row);
    }

    public override bool Equals(object? obj)
    {
        // Only a boxed EquipAttriGroupConfig passes the test. The cast then unboxes it, and the
        // row comparison decides the result.
        return obj is EquipAttriGroupConfig && Equals((EquipAttriGroupConfig)(obj));
    }

    public bool Equals(EquipAttriGroupConfig other)
    {
        return EqualityComparer<JsonElement>.Default.Equals(Row, other.Row);
    }

    public void Deconstruct(out JsonElement Row)
    {
        Row = this.Row;
    }
}
