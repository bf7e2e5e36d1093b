/*
 * Wraps one JSON row of the GVG cannon table in a read-only view whose properties pull each value
 * out of the row by its key on every access, so nothing is parsed up front. Get and All obtain
 * rows from GameData under TableName. Info restates the same keys with their kinds, so a key
 * renamed in one place must be renamed in the attribute, the getter and Info together.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>GVGCannonConfig — GVG cannon settings: build, ammunition, reload and firing.</summary>
[ConfigTable(TableName)]
public readonly record struct GVGCannonConfig(JsonElement Row)
{
    /// <summary>
    /// Lookup name given to GameData by Get and All, and to the attribute and Info, so all of them
    /// read the same table.
    /// </summary>
    public const string TableName = "GVGCannonConfig";

    /// <summary>
    /// Each attribute string repeats the key passed to ConfigValue on the same line; the two are
    /// kept identical and mirror an entry in Info.
    /// </summary>
    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iItemID")] public long ItemId => ConfigValue.Integral(Row, "_iItemID");
    [ConfigField("_iNPCID")] public long NpcId => ConfigValue.Integral(Row, "_iNPCID");
    [ConfigField("_iBuildRadius")] public long BuildRadius => ConfigValue.Integral(Row, "_iBuildRadius");
    [ConfigField("_iExclusiveRadius")] public long ExclusiveRadius => ConfigValue.Integral(Row, "_iExclusiveRadius");
    [ConfigField("_iBuildTime")] public long BuildTime => ConfigValue.Integral(Row, "_iBuildTime");
    [ConfigField("_iSkillID")] public long SkillId => ConfigValue.Integral(Row, "_iSkillID");
    [ConfigField("_iBulletNumLimit")] public long BulletNumLimit => ConfigValue.Integral(Row, "_iBulletNumLimit");
    [ConfigField("_iSingleShotNum")] public long SingleShotNum => ConfigValue.Integral(Row, "_iSingleShotNum");
    [ConfigField("_iReloadTime")] public long ReloadTime => ConfigValue.Integral(Row, "_iReloadTime");
    [ConfigField("_iExitInteractID")] public long ExitInteractId => ConfigValue.Integral(Row, "_iExitInteractID");
    /// <summary>
    /// Array keys go through ConfigValue.Ints and come back as long[], matching ConfigKind.Ints in
    /// Info.
    /// </summary>
    [ConfigField("_kButtonActionIDs")] public long[] ButtonActionIds => ConfigValue.Ints(Row, "_kButtonActionIDs");
    [ConfigField("_kFireOffset")] public long[] FireOffset => ConfigValue.Ints(Row, "_kFireOffset");
    /// <summary>
    /// The only floating-point field, read with ConfigValue.Number as a double and listed as
    /// ConfigKind.Number.
    /// </summary>
    [ConfigField("_fIndicatorRadius")] public double IndicatorRadius => ConfigValue.Number(Row, "_fIndicatorRadius");

    /// <summary>
    /// Returns null rather than a wrapper when GameData has no row for id, because the pattern only
    /// matches a non-null row.
    /// </summary>
    public static GVGCannonConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new GVGCannonConfig(row) : null;
    public static IEnumerable<GVGCannonConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new GVGCannonConfig(row));

    public static ConfigTableInfo Info { get; } = new ConfigTableInfo(TableName, false, false,
    [
        new ConfigFieldInfo("_iID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iItemID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iNPCID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iBuildRadius", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iExclusiveRadius", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iBuildTime", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iSkillID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iBulletNumLimit", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iSingleShotNum", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iReloadTime", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iExitInteractID", ConfigKind.Integral, false),
        new ConfigFieldInfo("_kButtonActionIDs", ConfigKind.Ints, false),
        new ConfigFieldInfo("_kFireOffset", ConfigKind.Ints, false),
        new ConfigFieldInfo("_fIndicatorRadius", ConfigKind.Number, false),
    ]);
}
