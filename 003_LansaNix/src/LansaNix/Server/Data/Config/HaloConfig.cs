/*
 * Gives typed, on-demand access to one halo row: each property reads its key from the wrapped JSON
 * when called. Get and All draw rows from GameData under TableName, and Info lists each key with
 * its kind.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>HaloConfig — halo effect settings: radius, targets and tick time.</summary>
[ConfigTable(TableName)]
public readonly record struct HaloConfig(JsonElement Row)
{
    public const string TableName = "HaloConfig";

    /// <summary>
    /// Despite its "_i" prefix, this key is read as an array with ConfigValue.Ints, and Info
    /// records it as ConfigKind.Ints to match.
    /// </summary>
    [ConfigField("_iExtraTarget")] public long[] ExtraTarget => ConfigValue.Ints(Row, "_iExtraTarget");
    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iRadius")] public long Radius => ConfigValue.Integral(Row, "_iRadius");
    [ConfigField("_iTargetMax")] public long TargetMax => ConfigValue.Integral(Row, "_iTargetMax");
    [ConfigField("_iTargetType")] public long TargetType => ConfigValue.Integral(Row, "_iTargetType");
    [ConfigField("_iTickTime")] public long TickTime => ConfigValue.Integral(Row, "_iTickTime");

    /// <summary>
    /// A missing row gives null; All wraps each row of the table lazily, once per enumeration.
    /// </summary>
    public static HaloConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new HaloConfig(row) : null;
    public static IEnumerable<HaloConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new HaloConfig(row));

    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false,
    [
        new ConfigFieldInfo("_iExtraTarget", ConfigKind.Ints, false),
        new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iRadius", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iTargetMax", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iTargetType", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iTickTime", ConfigKind.Integral, false),
    ]);
}
