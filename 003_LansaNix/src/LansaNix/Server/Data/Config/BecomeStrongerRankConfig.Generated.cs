/*
 * Wraps one row of the BecomeStrongerRankConfig table as a JsonElement and reads three integer
 * columns from it on demand through ConfigValue.Integral. Get looks up one row through GameData by
 * id, and All wraps every row of the table. Info gives the column names and kinds to code outside
 * this struct. The stored row alone decides equality, hashing and printed output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// Lookups depend on TableName matching the name in this attribute and in Info.
/// </summary>
[ConfigTable("BecomeStrongerRankConfig")]
public readonly struct BecomeStrongerRankConfig : IEquatable<BecomeStrongerRankConfig>
{
    public const string TableName = "BecomeStrongerRankConfig";

    public BecomeStrongerRankConfig(JsonElement Row)
    {
        this.Row = Row;
    }

    /// <summary>
    /// Because the struct keeps only this element, each property below reparses its column on every
    /// read.
    /// </summary>
    public JsonElement Row { get; init; }

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    /// <summary>
    /// Each column string must be kept identical across ConfigField, the getter and Info.
    /// </summary>
    [ConfigField("_iReward")]
    public long Reward => ConfigValue.Integral(Row, "_iReward");

    [ConfigField("_iStandard")]
    public long Standard => ConfigValue.Integral(Row, "_iStandard");

    public static BecomeStrongerRankConfig? Get(GameData data, long id)
    {
        // If GameData has no row for the id, the pattern fails and null is returned.
        if (data.Row(TableName, id) is not { } row) return null;
        return new BecomeStrongerRankConfig(row);
    }

    /// <summary>
    /// The query is deferred and re-enumerates the table's Values on each pass, wrapping each row
    /// unfiltered.
    /// </summary>
    public static IEnumerable<BecomeStrongerRankConfig> All(GameData data)
        => data.Table(TableName).Values.Select(row => new BecomeStrongerRankConfig(row));

    /// <summary>
    /// All three fields are declared Integral, matching the getters above.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(
        TableName,
        Optional: false,
        Grouped: false,
        [new ConfigFieldInfo("_iID", ConfigKind.Integral, false), new ConfigFieldInfo("_iReward", ConfigKind.Integral, false), new ConfigFieldInfo("_iStandard", ConfigKind.Integral, false)]
    );

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(nameof(BecomeStrongerRankConfig));
        builder.Append(" { ");
        // PrintMembers always returns true, so the output always ends with " }".
        if (PrintMembers(builder))
            builder.Append(' ');
        builder.Append('}');
        return builder.ToString();
    }

    private bool PrintMembers(StringBuilder builder)
    {
        builder.Append("Row = ");
        builder.Append(Row.ToString());
        builder.Append(", Id = ");
        builder.Append(Id.ToString());
        builder.Append(", Reward = ");
        builder.Append(Reward.ToString());
        builder.Append(", Standard = ");
        builder.Append(Standard.ToString());
        return true;
    }

    public static bool operator !=(BecomeStrongerRankConfig left, BecomeStrongerRankConfig right) => !(left == right);

    public static bool operator ==(BecomeStrongerRankConfig left, BecomeStrongerRankConfig right) => left.Equals(right);

    /// <summary>
    /// Only Row is hashed and compared, so Id, Reward and Standard never affect equality.
    /// </summary>
    public override int GetHashCode() => EqualityComparer<JsonElement>.Default.GetHashCode(Row);

    public override bool Equals(object? obj) => obj is BecomeStrongerRankConfig other && Equals(other);

    public bool Equals(BecomeStrongerRankConfig other) => EqualityComparer<JsonElement>.Default.Equals(Row, other.Row);

    /// <summary>
    /// This hands back the wrapped row, the struct's only component.
    /// </summary>
    public void Deconstruct(out JsonElement Row)
    {
        Row = this.Row;
    }
}
