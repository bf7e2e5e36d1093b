/*
 * Decodes LifeCollectionConfig rows, which mix scalar ids with flat and nested integer arrays read
 * straight from the wrapped JSON row. Scalars go through ConfigValue.Integral, one-dimensional
 * lists through Ints, and the two-dimensional _iGameplay through IntRows. Info records the
 * matching ConfigKind for each key. Nothing is cached, so every property access runs the decoder
 * again.
 */
using System.Collections.Generic;
using System.Linq;
using LansaNix.Server.Data.Config;

namespace LansaNix.Server.Data.Config;

[ConfigTable(LifeCollectionConfig.TableName)]
public readonly record struct LifeCollectionConfig(System.Text.Json.JsonElement Row)
{
    public const string TableName = "LifeCollectionConfig";

    [ConfigField("_iCollectionId")]
    public long CollectionId => ConfigValue.Integral(Row, "_iCollectionId");

    [ConfigField("_iCondition")]
    public long Condition => ConfigValue.Integral(Row, "_iCondition");

    /// <summary>
    /// DropId is an array despite its singular name, so callers get a long[] from Ints rather than
    /// one id.
    /// </summary>
    [ConfigField("_iDropId")]
    public long[] DropId => ConfigValue.Ints(Row, "_iDropId");

    /// <summary>
    /// Gameplay yields an array of rows, and each inner long[] is one entry of the nested list. Its
    /// kind in Info must stay IntRows to match.
    /// </summary>
    [ConfigField("_iGameplay")]
    public long[][] Gameplay => ConfigValue.IntRows(Row, "_iGameplay");

    [ConfigField("_iJobId")]
    public long JobId => ConfigValue.Integral(Row, "_iJobId");

    [ConfigField("_iMapIds")]
    public long[] MapIds => ConfigValue.Ints(Row, "_iMapIds");

    [ConfigField("_iPlayParam")]
    public long[] PlayParam => ConfigValue.Ints(Row, "_iPlayParam");

    [ConfigField("_kMultiverseArray")]
    public long[] MultiverseArray => ConfigValue.Ints(Row, "_kMultiverseArray");

    /// <summary>Decodes a single <c>LifeCollectionConfig</c> row by its id. Returns <c>null</c> when the row is absent.</summary>
    public static LifeCollectionConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new LifeCollectionConfig(row) : null;

    /// <summary>Enumerates every decoded row of this table.</summary>
    public static IEnumerable<LifeCollectionConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(static row => new LifeCollectionConfig(row));

    /// <summary>
    /// The entries here follow the same order as the properties above, and all eight are required.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(TableName, Optional: false, Grouped: false, new ConfigFieldInfo[]
    {
        new("_iCollectionId", ConfigKind.Integral, Optional: false),
        new("_iCondition", ConfigKind.Integral, Optional: false),
        new("_iDropId", ConfigKind.Ints, Optional: false),
        new("_iGameplay", ConfigKind.IntRows, Optional: false),
        new("_iJobId", ConfigKind.Integral, Optional: false),
        new("_iMapIds", ConfigKind.Ints, Optional: false),
        new("_iPlayParam", ConfigKind.Ints, Optional: false),
        new("_kMultiverseArray", ConfigKind.Ints, Optional: false),
    });

    public override string ToString()
    {
        var builder = new System.Text.StringBuilder();
        builder.Append(TableName);
        builder.Append(" { ");
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }
        builder.Append('}');
        return builder.ToString();
    }
}
