/*
 * Wraps one row of the BattlePassPrivilegeConfig table as a JsonElement and reads its three
 * columns lazily through ConfigValue. Get wraps a single row found by id, and All wraps every row
 * of the table. Info lists the same columns for code outside this struct, and all other members
 * derive from the single stored row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// The attribute, TableName and Info must all carry the same table name, because lookups go through
/// TableName.
/// </summary>
[ConfigTable("BattlePassPrivilegeConfig")]
public readonly struct BattlePassPrivilegeConfig : IEquatable<BattlePassPrivilegeConfig>
{
    public const string TableName = "BattlePassPrivilegeConfig";

    public BattlePassPrivilegeConfig(JsonElement Row)
    {
        this.Row = Row;
    }

    public JsonElement Row { get; init; }

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iPrivilegeType")]
    public long PrivilegeType => ConfigValue.Integral(Row, "_iPrivilegeType");

    /// <summary>
    /// This column is read as a flat long array, matching the Ints kind declared for it in Info. It
    /// is parsed again on each access.
    /// </summary>
    [ConfigField("_kParams")]
    public long[] Params => ConfigValue.Ints(Row, "_kParams");

    public static BattlePassPrivilegeConfig? Get(GameData data, long id)
    {
        // A failed lookup returns null rather than a struct wrapping an empty element.
        if (data.Row(TableName, id) is not { } row) return null;
        return new BattlePassPrivilegeConfig(row);
    }

    /// <summary>
    /// The sequence is deferred: each enumeration reads the table again and wraps every row with no
    /// filter.
    /// </summary>
    public static IEnumerable<BattlePassPrivilegeConfig> All(GameData data)
        => data.Table(TableName).Values.Select(row => new BattlePassPrivilegeConfig(row));

    /// <summary>
    /// The field names here must match the strings passed to ConfigValue above.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(
        TableName,
        Optional: false,
        Grouped: false,
        [new ConfigFieldInfo("_iID", ConfigKind.Integral, false), new ConfigFieldInfo("_iPrivilegeType", ConfigKind.Integral, false), new ConfigFieldInfo("_kParams", ConfigKind.Ints, false)]
    );

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(nameof(BattlePassPrivilegeConfig));
        builder.Append(" { ");
        // The call always returns true, so a space always precedes the closing brace.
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
        builder.Append(", PrivilegeType = ");
        builder.Append(PrivilegeType.ToString());
        builder.Append(", Params = ");
        builder.Append(Params);
        return true;
    }

    public static bool operator !=(BattlePassPrivilegeConfig left, BattlePassPrivilegeConfig right) => !(left == right);

    public static bool operator ==(BattlePassPrivilegeConfig left, BattlePassPrivilegeConfig right) => left.Equals(right);

    /// <summary>
    /// Only Row feeds the hash and equality, so PrivilegeType and Params play no part in
    /// comparisons.
    /// </summary>
    public override int GetHashCode() => EqualityComparer<JsonElement>.Default.GetHashCode(Row);

    public override bool Equals(object? obj) => obj is BattlePassPrivilegeConfig other && Equals(other);

    public bool Equals(BattlePassPrivilegeConfig other) => EqualityComparer<JsonElement>.Default.Equals(Row, other.Row);

    public void Deconstruct(out JsonElement Row)
    {
        Row = this.Row;
    }
}
