/*
 * Wraps one row of the EnergyConfig table as a JsonElement and exposes its seven fields as typed
 * properties. Each property is read through ConfigValue on every access. Six fields are single
 * integers; BelongJob is the only array. Lookups go through GameData by TableName and id, Info
 * lists the same fields and kinds, and value semantics rest on Row alone.
 */
using System.Text;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable("EnergyConfig")]
public readonly struct EnergyConfig(JsonElement Row) : IEquatable<EnergyConfig>
{
    public const string TableName = "EnergyConfig";

    /// <summary>
    /// Every property below is computed from this element, so replacing it with a with-expression
    /// changes all of them at once.
    /// </summary>
    public JsonElement Row { get; init; } = Row;

    [ConfigField("_iAutoRecoverInterval")]
    public long AutoRecoverInterval => ConfigValue.Integral(Row, "_iAutoRecoverInterval");

    [ConfigField("_iAutoRecoverValue")]
    public long AutoRecoverValue => ConfigValue.Integral(Row, "_iAutoRecoverValue");

    [ConfigField("_iBelongJob")]
    public long[] BelongJob => ConfigValue.Ints(Row, "_iBelongJob");

    [ConfigField("_iBelongMount")]
    public long BelongMount => ConfigValue.Integral(Row, "_iBelongMount");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iInitializeValue")]
    public long InitializeValue => ConfigValue.Integral(Row, "_iInitializeValue");

    [ConfigField("_iLimitValue")]
    public long LimitValue => ConfigValue.Integral(Row, "_iLimitValue");

    public static EnergyConfig? Get(GameData data, long id)
    {
        // Returns null when GameData yields no row for the id. Otherwise it wraps that row without
        // checking that its _iID equals the id asked for.
        return data.Row(TableName, id) is { } row ? new(row) : null;
    }

    public static IEnumerable<EnergyConfig> All(GameData data)
    {
        return data.Table(TableName).Values.Select(row => new EnergyConfig(row));
    }

    /// <summary>
    /// Seven entries matching the seven ConfigField attributes one to one, with BelongJob the only
    /// Ints kind. Optional and Grouped are both false.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(
        TableName,
        Optional: false,
        Grouped: false,
        [
            new("_iAutoRecoverInterval", ConfigKind.Integral, false),
            new("_iAutoRecoverValue", ConfigKind.Integral, false),
            new("_iBelongJob", ConfigKind.Ints, false),
            new("_iBelongMount", ConfigKind.Integral, false),
            new("_iID", ConfigKind.Integral, false),
            new("_iInitializeValue", ConfigKind.Integral, false),
            new("_iLimitValue", ConfigKind.Integral, false)
        ]);

    public override string ToString()
    {
        var builder = new StringBuilder();
        builder.Append(TableName);
        builder.Append(" { ");
        // With a row whose AutoRecoverInterval is 60, the output reads EnergyConfig { Row = {...},
        // AutoRecoverInterval = 60, ... LimitValue = ... }, ending in a space and a brace because
        // PrintMembers returns true.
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
        builder.Append(", AutoRecoverInterval = ");
        builder.Append(AutoRecoverInterval.ToString());
        builder.Append(", AutoRecoverValue = ");
        builder.Append(AutoRecoverValue.ToString());
        builder.Append(", BelongJob = ");
        // Printed through Append(object), so the array's type name appears instead of its job ids.
        builder.Append((object?)(BelongJob));
        builder.Append(", BelongMount = ");
        builder.Append(BelongMount.ToString());
        builder.Append(", Id = ");
        builder.Append(Id.ToString());
        builder.Append(", InitializeValue = ");
        builder.Append(InitializeValue.ToString());
        builder.Append(", LimitValue = ");
        builder.Append(LimitValue.ToString());
        return true;
    }

    public static bool operator !=(EnergyConfig left, EnergyConfig right)
    {
        // Defined through ==, which calls Equals(EnergyConfig), so !=, == and both Equals
        // overloads always agree.
        return !(left == right);
    }

    public static bool operator ==(EnergyConfig left, EnergyConfig right)
    {
        return left.Equals(right);
    }

    public override int GetHashCode()
    {
        return EqualityComparer<JsonElement>.Default.GetHashCode(Row);
    }

    public override bool Equals(object? obj)
    {
        // A null or any other type fails the type test and gives false before the unboxing cast is
        // reached.
        return obj is EnergyConfig && Equals((EnergyConfig)(obj));
    }

    public bool Equals(EnergyConfig other)
    {
        return EqualityComparer<JsonElement>.Default.Equals(Row, other.Row);
    }

    public void Deconstruct(out JsonElement Row)
    {
        Row = this.Row;
    }
}
