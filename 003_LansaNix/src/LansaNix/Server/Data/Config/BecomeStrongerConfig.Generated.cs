/*
 * Wraps one row of the BecomeStrongerConfig table as a JsonElement and exposes its single column
 * through ConfigValue.Integral, read on demand. Get and All obtain rows from GameData, and Info
 * describes the column to code outside this struct. The stored row is the struct's only state and
 * drives equality and printing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// The attribute, TableName and Info must carry the same table name.
/// </summary>
[ConfigTable("BecomeStrongerConfig")]
public readonly struct BecomeStrongerConfig : IEquatable<BecomeStrongerConfig>
{
    public const string TableName = "BecomeStrongerConfig";

    public BecomeStrongerConfig(JsonElement Row)
    {
        this.Row = Row;
    }

    public JsonElement Row { get; init; }

    /// <summary>
    /// This is the only column declared. The id that Get takes is used only as the lookup key and
    /// is not read from the row here.
    /// </summary>
    [ConfigField("_iFunction")]
    public long Function => ConfigValue.Integral(Row, "_iFunction");

    public static BecomeStrongerConfig? Get(GameData data, long id)
    {
        // A missing row makes the pattern fail, so the method returns null instead of an empty
        // wrapper.
        if (data.Row(TableName, id) is not { } row) return null;
        return new BecomeStrongerConfig(row);
    }

    /// <summary>
    /// Each enumeration re-reads the table and wraps every row.
    /// </summary>
    public static IEnumerable<BecomeStrongerConfig> All(GameData data)
        => data.Table(TableName).Values.Select(row => new BecomeStrongerConfig(row));

    public static ConfigTableInfo Info { get; } = new(
        TableName,
        Optional: false,
        Grouped: false,
        [new ConfigFieldInfo("_iFunction", ConfigKind.Integral, false)]
    );

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(nameof(BecomeStrongerConfig));
        builder.Append(" { ");
        // The call always returns true, giving output like "BecomeStrongerConfig { Row = ...,
        // Function = 2 }".
        if (PrintMembers(builder))
            builder.Append(' ');
        builder.Append('}');
        return builder.ToString();
    }

    private bool PrintMembers(StringBuilder builder)
    {
        builder.Append("Row = ");
        builder.Append(Row.ToString());
        builder.Append(", Function = ");
        builder.Append(Function.ToString());
        return true;
    }

    public static bool operator !=(BecomeStrongerConfig left, BecomeStrongerConfig right) => !(left == right);

    public static bool operator ==(BecomeStrongerConfig left, BecomeStrongerConfig right) => left.Equals(right);

    /// <summary>
    /// The hash comes only from Row, consistent with Equals.
    /// </summary>
    public override int GetHashCode() => EqualityComparer<JsonElement>.Default.GetHashCode(Row);

    public override bool Equals(object? obj) => obj is BecomeStrongerConfig other && Equals(other);

    public bool Equals(BecomeStrongerConfig other) => EqualityComparer<JsonElement>.Default.Equals(Row, other.Row);

    public void Deconstruct(out JsonElement Row)
    {
        Row = this.Row;
    }
}
