/*
 * Wraps one SocialRelationsConfig row whose columns have mixed shapes. The id and function are
 * integers, the friend value is read as rows of integers, and the brotherhood, love and master
 * values are handed back as raw JSON. Raw columns come back as a nullable JsonElement, so callers
 * parse their structure themselves. Every accessor reads the stored row on each call.
 */
using System.Text.Json;

/// <summary>
/// SocialRelationsConfig (SocialRelationsConfig) — Row[0]=_iID | Row[1]=_iFunction | Row[2]=_iFriendValue | Row[3]=_iBrotherhoodValue | Row[4]=_iLoveValue | Row[5]=_iMasterValue
/// </summary>
namespace LansaNix.Server.Data.Config;

[ConfigTable(TableName)]
public readonly record struct SocialRelationsConfig(JsonElement Row) {
    public const string TableName = "SocialRelationsConfig";
    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iFunction")] public long Function => ConfigValue.Integral(Row, "_iFunction");
    /// <summary>
    /// Read through ConfigValue.IntRows, matching the IntRows kind declared for this column in
    /// Info, while its three sibling value columns are declared Raw.
    /// </summary>
    [ConfigField("_iFriendValue")] public long[][] FriendValue => ConfigValue.IntRows(Row, "_iFriendValue");
    [ConfigField("_iBrotherhoodValue")] public JsonElement? BrotherhoodValue => ConfigValue.Raw(Row, "_iBrotherhoodValue");
    [ConfigField("_iLoveValue")] public JsonElement? LoveValue => ConfigValue.Raw(Row, "_iLoveValue");
    [ConfigField("_iMasterValue")] public JsonElement? MasterValue => ConfigValue.Raw(Row, "_iMasterValue");
    public static SocialRelationsConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new(row) : null;
    public static IEnumerable<SocialRelationsConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new SocialRelationsConfig(row));
    public static ConfigTableInfo Info { get; } = new(TableName, false, false, [
        new("_iID", ConfigKind.Integral, false),
        new("_iFunction", ConfigKind.Integral, false),
        new("_iFriendValue", ConfigKind.IntRows, false),
        new("_iBrotherhoodValue", ConfigKind.Raw, false),
        new("_iLoveValue", ConfigKind.Raw, false),
        new("_iMasterValue", ConfigKind.Raw, false),
    ]);
}
