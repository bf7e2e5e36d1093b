/*
 * Wraps one row of the BattlePassConfig table, kept as a JsonElement, and reads each column on
 * demand through ConfigValue helpers keyed by the raw column name. Get and All obtain rows from
 * GameData, either by id or for the whole table. Info describes the same seven columns and their
 * kinds to code outside this struct. The struct stores nothing but the row, so equality, hashing,
 * ToString and deconstruction all work from that one value. Every property access reads the JSON
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// The string in ConfigTable, TableName and the first argument of Info all name the same table and
/// must stay identical, because Get and All look rows up by TableName.
/// </summary>
[ConfigTable("BattlePassConfig")]
public readonly struct BattlePassConfig : IEquatable<BattlePassConfig>
{
    public const string TableName = "BattlePassConfig";

    public BattlePassConfig(JsonElement Row)
    {
        this.Row = Row;
    }

    /// <summary>
    /// This is the only stored state. Because it is init-only, a with-expression can swap in
    /// another row while each instance stays immutable afterwards.
    /// </summary>
    public JsonElement Row { get; init; }

    /// <summary>
    /// Each column name appears in three places: the attribute, the getter and Info. A rename must
    /// change all three. The getter parses the row again on every access, so a caller that reads a
    /// value repeatedly can keep it in a local.
    /// </summary>
    [ConfigField("_iExpCurrencyId")]
    public long ExpCurrencyId => ConfigValue.Integral(Row, "_iExpCurrencyId");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    [ConfigField("_iGiftItemId")]
    public long GiftItemId => ConfigValue.Integral(Row, "_iGiftItemId");

    [ConfigField("_iMaxLevel")]
    public long MaxLevel => ConfigValue.Integral(Row, "_iMaxLevel");

    [ConfigField("_iPremiumItemId")]
    public long PremiumItemId => ConfigValue.Integral(Row, "_iPremiumItemId");

    [ConfigField("_iPrivilegeIds")]
    public long[] PrivilegeIds => ConfigValue.Ints(Row, "_iPrivilegeIds");

    /// <summary>
    /// This column is read as a jagged array with one long[] per inner row, which matches the
    /// IntRows kind listed for it in Info.
    /// </summary>
    [ConfigField("_kBuyLevelConsume")]
    public long[][] BuyLevelConsume => ConfigValue.IntRows(Row, "_kBuyLevelConsume");

    public static BattlePassConfig? Get(GameData data, long id)
    {
        // When the lookup yields no row, the pattern fails and the method returns null, so an
        // unknown id never produces a struct around an empty element.
        if (data.Row(TableName, id) is not { } row) return null;
        return new BattlePassConfig(row);
    }

    /// <summary>
    /// Nothing is read until the sequence is enumerated. Each enumeration walks the table's Values
    /// again and wraps every row without filtering, in whatever order Values yields.
    /// </summary>
    public static IEnumerable<BattlePassConfig> All(GameData data)
        => data.Table(TableName).Values.Select(row => new BattlePassConfig(row));

    /// <summary>
    /// Info is built once, on first use of the type. Its field list must carry the same names and
    /// kinds as the properties above.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(
        TableName,
        Optional: false,
        Grouped: false,
        [new ConfigFieldInfo("_iExpCurrencyId", ConfigKind.Integral, false), new ConfigFieldInfo("_iID", ConfigKind.Integral, false), new ConfigFieldInfo("_iGiftItemId", ConfigKind.Integral, false), new ConfigFieldInfo("_iMaxLevel", ConfigKind.Integral, false), new ConfigFieldInfo("_iPremiumItemId", ConfigKind.Integral, false), new ConfigFieldInfo("_iPrivilegeIds", ConfigKind.Ints, false), new ConfigFieldInfo("_kBuyLevelConsume", ConfigKind.IntRows, false)]
    );

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(nameof(BattlePassConfig));
        builder.Append(" { ");
        // PrintMembers always returns true, so the output always ends in " }", as in
        // "BattlePassConfig { Row = ..., Id = 1, ... }".
        if (PrintMembers(builder))
            builder.Append(' ');
        builder.Append('}');
        return builder.ToString();
    }

    private bool PrintMembers(StringBuilder builder)
    {
        builder.Append("Row = ");
        builder.Append(Row.ToString());
        builder.Append(", ExpCurrencyId = ");
        builder.Append(ExpCurrencyId.ToString());
        builder.Append(", Id = ");
        builder.Append(Id.ToString());
        builder.Append(", GiftItemId = ");
        builder.Append(GiftItemId.ToString());
        builder.Append(", MaxLevel = ");
        builder.Append(MaxLevel.ToString());
        builder.Append(", PremiumItemId = ");
        builder.Append(PremiumItemId.ToString());
        builder.Append(", PrivilegeIds = ");
        builder.Append(PrivilegeIds);
        builder.Append(", BuyLevelConsume = ");
        builder.Append(BuyLevelConsume);
        return true;
    }

    public static bool operator !=(BattlePassConfig left, BattlePassConfig right) => !(left == right);

    public static bool operator ==(BattlePassConfig left, BattlePassConfig right) => left.Equals(right);

    /// <summary>
    /// Hashing and equality both come only from Row, so two wrappers are equal exactly when the
    /// default JsonElement comparer treats their rows as equal. The derived columns are never
    /// compared.
    /// </summary>
    public override int GetHashCode() => EqualityComparer<JsonElement>.Default.GetHashCode(Row);

    public override bool Equals(object? obj) => obj is BattlePassConfig other && Equals(other);

    public bool Equals(BattlePassConfig other) => EqualityComparer<JsonElement>.Default.Equals(Row, other.Row);

    public void Deconstruct(out JsonElement Row)
    {
        Row = this.Row;
    }
}
