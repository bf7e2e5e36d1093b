/*
 * Wraps LifeDropConfig rows, decoding six fields into integers or integer lists and leaving
 * _kUnlockcost as a raw JsonElement. Integral, Ints and Raw are chosen per key both in the getters
 * and in Info, so changing a field's shape means changing both places.
 */
using System.Collections.Generic;
using System.Linq;
using LansaNix.Server.Data.Config;

namespace LansaNix.Server.Data.Config;

[ConfigTable(LifeDropConfig.TableName)]
public readonly record struct LifeDropConfig(System.Text.Json.JsonElement Row)
{
    public const string TableName = "LifeDropConfig";

    [ConfigField("_iCondition")]
    public long Condition => ConfigValue.Integral(Row, "_iCondition");

    [ConfigField("_iDropRate")]
    public long DropRate => ConfigValue.Integral(Row, "_iDropRate");

    /// <summary>
    /// IsMain is read as a plain long, not a bool, so callers compare it against numbers
    /// themselves.
    /// </summary>
    [ConfigField("_iIsMain")]
    public long IsMain => ConfigValue.Integral(Row, "_iIsMain");

    [ConfigField("_iItemId")]
    public long[] ItemId => ConfigValue.Ints(Row, "_iItemId");

    /// <summary>
    /// The property name MultiGroupIdId and the key _iMultiGroupIDId differ in casing. The key
    /// string passed to ConfigValue is what gets looked up, not the property name.
    /// </summary>
    [ConfigField("_iMultiGroupIDId")]
    public long MultiGroupIdId => ConfigValue.Integral(Row, "_iMultiGroupIDId");

    [ConfigField("_iQuality")]
    public long Quality => ConfigValue.Integral(Row, "_iQuality");

    /// <summary>
    /// Unlockcost is the one nullable field here. ConfigValue.Raw returns JsonElement?, so callers
    /// must handle null as well as inspect the element's kind.
    /// </summary>
    [ConfigField("_kUnlockcost")]
    public System.Text.Json.JsonElement? Unlockcost => ConfigValue.Raw(Row, "_kUnlockcost");

    /// <summary>Decodes a single <c>LifeDropConfig</c> row by its id. Returns <c>null</c> when the row is absent.</summary>
    public static LifeDropConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new LifeDropConfig(row) : null;

    /// <summary>Enumerates every decoded row of this table.</summary>
    public static IEnumerable<LifeDropConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(static row => new LifeDropConfig(row));

    public static ConfigTableInfo Info { get; } = new(TableName, Optional: false, Grouped: false, new ConfigFieldInfo[]
    {
        new("_iCondition", ConfigKind.Integral, Optional: false),
        new("_iDropRate", ConfigKind.Integral, Optional: false),
        new("_iIsMain", ConfigKind.Integral, Optional: false),
        new("_iItemId", ConfigKind.Ints, Optional: false),
        new("_iMultiGroupIDId", ConfigKind.Integral, Optional: false),
        new("_iQuality", ConfigKind.Integral, Optional: false),
        new("_kUnlockcost", ConfigKind.Raw, Optional: false),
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
