/*
 * Exposes one row of the SevenDaySignUpConfig table as a struct over its JsonElement, with three
 * integer fields read through ConfigValue.Integral each time they are accessed. Get and All build
 * wrappers from GameData, Get returning null when no row comes back for the id. The remaining
 * members give record-style text, equality on Row, and deconstruction.
 */
using System.Text;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>Row of the <c>SevenDaySignUpConfig</c> config table.</summary>
[ConfigTable("SevenDaySignUpConfig")]
public readonly struct SevenDaySignUpConfig(JsonElement Row) : IEquatable<SevenDaySignUpConfig>
{
    /// <summary>
    /// Key passed to GameData by Get and All, and the prefix of ToString. Keep it identical to the
    /// attribute argument and the Info name.
    /// </summary>
    public const string TableName = "SevenDaySignUpConfig";

    /// <summary>The raw JSON row.</summary>
    public JsonElement Row { get; init; } = Row;

    /// <summary><c>_iID</c>.</summary>
    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    /// <summary><c>_iRewardDate</c>.</summary>
    [ConfigField("_iRewardDate")]
    public long RewardDate => ConfigValue.Integral(Row, "_iRewardDate");

    /// <summary><c>_iRewardID</c>.</summary>
    [ConfigField("_iRewardID")]
    public long RewardId => ConfigValue.Integral(Row, "_iRewardID");

    /// <summary>Gets the row with the given id, or null.</summary>
    public static SevenDaySignUpConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } r ? new SevenDaySignUpConfig(r) : null;

    /// <summary>All rows of the <c>SevenDaySignUpConfig</c> table.</summary>
    public static IEnumerable<SevenDaySignUpConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new SevenDaySignUpConfig(row));

    public override string ToString()
    {
        StringBuilder builder = new();
        builder.Append(TableName);
        builder.Append(" { ");
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }

        builder.Append('}');
        return builder.ToString();
    }

    /// <summary>
    /// Lists Row first, then the fields in declaration order. For example, getters yielding 1, 3
    /// and 1001 append Row = &lt;raw JSON&gt;, Id = 1, RewardDate = 3, RewardId = 1001. It then
    /// returns true, so ToString adds the trailing space.
    /// </summary>
    private bool PrintMembers(StringBuilder builder)
    {
        builder.Append("Row = ");
        builder.Append(Row.ToString());
        builder.Append(", Id = ");
        // Id reads the key _iID, spelled with a capital D, as the Info schema also lists it.
        builder.Append(Id.ToString());
        builder.Append(", RewardDate = ");
        builder.Append(RewardDate.ToString());
        builder.Append(", RewardId = ");
        builder.Append(RewardId.ToString());
        return true;
    }

    public static bool operator !=(SevenDaySignUpConfig left, SevenDaySignUpConfig right) => !(left == right);

    public static bool operator ==(SevenDaySignUpConfig left, SevenDaySignUpConfig right) => left.Equals(right);

    /// <summary>
    /// Hashes only Row, matching Equals, so equal wrappers always land in the same hash bucket.
    /// </summary>
    public override int GetHashCode() => EqualityComparer<JsonElement>.Default.GetHashCode(Row);

    public override bool Equals(object? obj) => obj is SevenDaySignUpConfig other && Equals(other);

    public bool Equals(SevenDaySignUpConfig other) => EqualityComparer<JsonElement>.Default.Equals(Row, other.Row);

    /// <summary>
    /// Supports patterns such as cfg is SevenDaySignUpConfig(var row).
    /// </summary>
    public void Deconstruct(out JsonElement Row) => Row = this.Row;

    /// <summary>Schema describing this table (every member annotated).</summary>
    public static ConfigTableInfo Info { get; } = new(
        "SevenDaySignUpConfig",
        false,
        false,
        new ConfigFieldInfo[]
        {
            new("_iID", ConfigKind.Integral, false),
            new("_iRewardDate", ConfigKind.Integral, false),
            new("_iRewardID", ConfigKind.Integral, false),
        });
}
