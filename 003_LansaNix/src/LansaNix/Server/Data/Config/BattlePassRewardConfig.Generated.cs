/*
 * Wraps one row of the BattlePassRewardConfig table as a JsonElement and exposes five integer
 * columns, each read on demand through ConfigValue.Integral. Get finds one row through GameData by
 * id, and All wraps every row of the table. Info describes those columns to code outside this
 * struct. Equality, hashing and ToString all derive from the single stored row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// The table name appears in the attribute, in TableName and in Info, and all three must agree for
/// lookups to find rows.
/// </summary>
[ConfigTable("BattlePassRewardConfig")]
public readonly struct BattlePassRewardConfig : IEquatable<BattlePassRewardConfig>
{
    public const string TableName = "BattlePassRewardConfig";

    public BattlePassRewardConfig(JsonElement Row)
    {
        this.Row = Row;
    }

    /// <summary>
    /// This is the struct's only state. The properties below hold no cached copies, so they always
    /// reflect this row.
    /// </summary>
    public JsonElement Row { get; init; }

    /// <summary>
    /// Each getter reparses its column every time it is read. The column string must match the one
    /// in ConfigField and in Info.
    /// </summary>
    [ConfigField("_iActivityId")]
    public long ActivityId => ConfigValue.Integral(Row, "_iActivityId");

    [ConfigField("_iExpRequired")]
    public long ExpRequired => ConfigValue.Integral(Row, "_iExpRequired");

    [ConfigField("_iFreeReward")]
    public long FreeReward => ConfigValue.Integral(Row, "_iFreeReward");

    [ConfigField("_iLevel")]
    public long Level => ConfigValue.Integral(Row, "_iLevel");

    [ConfigField("_iPremiumReward")]
    public long PremiumReward => ConfigValue.Integral(Row, "_iPremiumReward");

    public static BattlePassRewardConfig? Get(GameData data, long id)
    {
        // When the lookup yields nothing, the not-pattern fails and the method returns null, so
        // callers must handle a missing id.
        if (data.Row(TableName, id) is not { } row) return null;
        return new BattlePassRewardConfig(row);
    }

    /// <summary>
    /// The sequence is deferred, and each pass re-enumerates the table's Values. The wrappers come
    /// out in whatever order Values yields.
    /// </summary>
    public static IEnumerable<BattlePassRewardConfig> All(GameData data)
        => data.Table(TableName).Values.Select(row => new BattlePassRewardConfig(row));

    /// <summary>
    /// The five entries follow the same order and names as the properties, all of Integral kind.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(
        TableName,
        Optional: false,
        Grouped: false,
        [new ConfigFieldInfo("_iActivityId", ConfigKind.Integral, false), new ConfigFieldInfo("_iExpRequired", ConfigKind.Integral, false), new ConfigFieldInfo("_iFreeReward", ConfigKind.Integral, false), new ConfigFieldInfo("_iLevel", ConfigKind.Integral, false), new ConfigFieldInfo("_iPremiumReward", ConfigKind.Integral, false)]
    );

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(nameof(BattlePassRewardConfig));
        builder.Append(" { ");
        // PrintMembers always returns true, so the result reads like "BattlePassRewardConfig { Row
        // = ..., Level = 3, ... }". Each getter is evaluated once while building the string.
        if (PrintMembers(builder))
            builder.Append(' ');
        builder.Append('}');
        return builder.ToString();
    }

    private bool PrintMembers(StringBuilder builder)
    {
        builder.Append("Row = ");
        builder.Append(Row.ToString());
        builder.Append(", ActivityId = ");
        builder.Append(ActivityId.ToString());
        builder.Append(", ExpRequired = ");
        builder.Append(ExpRequired.ToString());
        builder.Append(", FreeReward = ");
        builder.Append(FreeReward.ToString());
        builder.Append(", Level = ");
        builder.Append(Level.ToString());
        builder.Append(", PremiumReward = ");
        builder.Append(PremiumReward.ToString());
        return true;
    }

    public static bool operator !=(BattlePassRewardConfig left, BattlePassRewardConfig right) => !(left == right);

    public static bool operator ==(BattlePassRewardConfig left, BattlePassRewardConfig right) => left.Equals(right);

    /// <summary>
    /// Only Row contributes to hashing and equality, so the parsed columns are never compared.
    /// </summary>
    public override int GetHashCode() => EqualityComparer<JsonElement>.Default.GetHashCode(Row);

    public override bool Equals(object? obj) => obj is BattlePassRewardConfig other && Equals(other);

    public bool Equals(BattlePassRewardConfig other) => EqualityComparer<JsonElement>.Default.Equals(Row, other.Row);

    public void Deconstruct(out JsonElement Row)
    {
        Row = this.Row;
    }
}
