/*
 * Wraps one JSON row of the SeasonTalentEffectConfig table in a read-only struct. Each typed
 * property calls a ConfigValue reader on that row every time it is accessed, so nothing is parsed
 * up front or cached. The static Get and All build wrappers from the rows GameData holds: Get
 * returns null when GameData yields no row for the id, and All projects lazily over the table's
 * values. ToString, equality and Deconstruct are written out by hand in the shape a positional
 * record would have, and equality looks only at Row.
 */
using System.Text;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>Row of the <c>SeasonTalentEffectConfig</c> config table.</summary>
[ConfigTable("SeasonTalentEffectConfig")]
public readonly struct SeasonTalentEffectConfig(JsonElement Row) : IEquatable<SeasonTalentEffectConfig>
{
    /// <summary>
    /// Get and All use this as the lookup key, and ToString uses it as the prefix. It has to stay
    /// the same text as the ConfigTable attribute argument and the name given in Info, which repeat
    /// it as separate literals.
    /// </summary>
    public const string TableName = "SeasonTalentEffectConfig";

    /// <summary>The raw JSON row.</summary>
    public JsonElement Row { get; init; } = Row;

    /// <summary><c>_iGroup</c>.</summary>
    [ConfigField("_iGroup")]
    public long Group => ConfigValue.Integral(Row, "_iGroup");

    /// <summary><c>_iId</c>.</summary>
    [ConfigField("_iId")]
    public long Id => ConfigValue.Integral(Row, "_iId");

    /// <summary><c>_iJobId</c> (int array).</summary>
    [ConfigField("_iJobId")]
    public long[] JobId => ConfigValue.Ints(Row, "_iJobId");

    /// <summary><c>_iLevel</c>.</summary>
    [ConfigField("_iLevel")]
    public long Level => ConfigValue.Integral(Row, "_iLevel");

    /// <summary><c>_iSkillPoint</c>.</summary>
    [ConfigField("_iSkillPoint")]
    public long SkillPoint => ConfigValue.Integral(Row, "_iSkillPoint");

    /// <summary><c>_kAttrs</c> (array of arrays).</summary>
    [ConfigField("_kAttrs")]
    public long[][] Attrs => ConfigValue.IntRows(Row, "_kAttrs");

    /// <summary><c>_kCosts</c> (array of arrays).</summary>
    [ConfigField("_kCosts")]
    public long[][] Costs => ConfigValue.IntRows(Row, "_kCosts");

    /// <summary><c>_kProfessionID</c> (int array).</summary>
    [ConfigField("_kProfessionID")]
    public long[] ProfessionId => ConfigValue.Ints(Row, "_kProfessionID");

    /// <summary><c>_kSkillPointCosts</c>.</summary>
    [ConfigField("_kSkillPointCosts")]
    public long SkillPointCosts => ConfigValue.Integral(Row, "_kSkillPointCosts");

    /// <summary><c>_kSpecialEffectList</c> (int array).</summary>
    [ConfigField("_kSpecialEffectList")]
    public long[] SpecialEffectList => ConfigValue.Ints(Row, "_kSpecialEffectList");

    /// <summary>Gets the row with the given id, or null.</summary>
    public static SeasonTalentEffectConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } r ? new SeasonTalentEffectConfig(r) : null;

    /// <summary>All rows of the <c>SeasonTalentEffectConfig</c> table.</summary>
    public static IEnumerable<SeasonTalentEffectConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new SeasonTalentEffectConfig(row));

    /// <summary>
    /// Produces record-style text. Because PrintMembers always returns true, a space is always
    /// added before the closing brace.
    /// </summary>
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
    /// Each getter runs again here, so printing re-reads every field from Row through ConfigValue
    /// instead of using any stored value.
    /// </summary>
    private bool PrintMembers(StringBuilder builder)
    {
        builder.Append("Row = ");
        builder.Append(Row.ToString());
        builder.Append(", Group = ");
        builder.Append(Group.ToString());
        builder.Append(", Id = ");
        builder.Append(Id.ToString());
        builder.Append(", JobId = ");
        // JobId goes through StringBuilder.Append(object), which writes the array's type name,
        // System.Int64[], rather than its elements. The same holds for ProfessionId and
        // SpecialEffectList below.
        builder.Append(JobId);
        builder.Append(", Level = ");
        builder.Append(Level.ToString());
        builder.Append(", SkillPoint = ");
        builder.Append(SkillPoint.ToString());
        builder.Append(", Attrs = ");
        // Attrs is a jagged long[][], so Append(object) writes System.Int64[][], and none of the
        // inner rows appear. Costs below prints the same way.
        builder.Append(Attrs);
        builder.Append(", Costs = ");
        builder.Append(Costs);
        builder.Append(", ProfessionId = ");
        builder.Append(ProfessionId);
        builder.Append(", SkillPointCosts = ");
        builder.Append(SkillPointCosts.ToString());
        builder.Append(", SpecialEffectList = ");
        builder.Append(SpecialEffectList);
        return true;
    }

    public static bool operator !=(SeasonTalentEffectConfig left, SeasonTalentEffectConfig right) => !(left == right);

    /// <summary>
    /// == defers to Equals and != negates ==, so all three always agree.
    /// </summary>
    public static bool operator ==(SeasonTalentEffectConfig left, SeasonTalentEffectConfig right) => left.Equals(right);

    /// <summary>
    /// Hash and equality both come from Row alone through the default JsonElement comparer, which
    /// keeps them in step when the struct is used as a dictionary or set key.
    /// </summary>
    public override int GetHashCode() => EqualityComparer<JsonElement>.Default.GetHashCode(Row);

    public override bool Equals(object? obj) => obj is SeasonTalentEffectConfig other && Equals(other);

    public bool Equals(SeasonTalentEffectConfig other) => EqualityComparer<JsonElement>.Default.Equals(Row, other.Row);

    /// <summary>
    /// Lets positional patterns such as cfg is SeasonTalentEffectConfig(var row) take the raw row
    /// back out.
    /// </summary>
    public void Deconstruct(out JsonElement Row) => Row = this.Row;

    /// <summary>Schema describing this table (every member annotated).</summary>
    public static ConfigTableInfo Info { get; } = new(
        "SeasonTalentEffectConfig",
        false,
        false,
        new ConfigFieldInfo[]
        {
            new("_iGroup", ConfigKind.Integral, false),
            new("_iId", ConfigKind.Integral, false),
            new("_iJobId", ConfigKind.Ints, false),
            new("_iLevel", ConfigKind.Integral, false),
            new("_iSkillPoint", ConfigKind.Integral, false),
            new("_kAttrs", ConfigKind.IntRows, false),
            new("_kCosts", ConfigKind.IntRows, false),
            new("_kProfessionID", ConfigKind.Ints, false),
            new("_kSkillPointCosts", ConfigKind.Integral, false),
            new("_kSpecialEffectList", ConfigKind.Ints, false),
        });
}
