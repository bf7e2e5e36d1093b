/*
 * Presents one EmoticonsConfig JSON row as four integer properties, each read from Row through
 * ConfigValue.Integral whenever it is accessed. Get returns one wrapped row or null, All wraps the
 * table's rows lazily, and Info lists the four columns with their kinds for metadata use.
 */
#nullable enable
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using LansaNix.Server.Data.Config;

namespace LansaNix.Server.Data.Config;

[ConfigTable("EmoticonsConfig")]
public readonly record struct EmoticonsConfig(JsonElement Row)
{
    public const string TableName = "EmoticonsConfig";
    /// <summary>
    /// Type holds a long column value here, not a System.Type. Inside this struct the bare name
    /// refers to this property.
    /// </summary>
    [ConfigField("_iType")] public long Type => ConfigValue.Integral(Row, "_iType");
    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iAssemble")] public long Assemble => ConfigValue.Integral(Row, "_iAssemble");
    [ConfigField("_iUnlockType")] public long UnlockType => ConfigValue.Integral(Row, "_iUnlockType");
    public static EmoticonsConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new EmoticonsConfig(row) : null;
    public static IEnumerable<EmoticonsConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new EmoticonsConfig(row));
    public static ConfigTableInfo Info { get; } = new("EmoticonsConfig", false, false,
        [
            new ConfigFieldInfo("_iType", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iAssemble", ConfigKind.Integral, false),
            new ConfigFieldInfo("_iUnlockType", ConfigKind.Integral, false),
        ]);
}
