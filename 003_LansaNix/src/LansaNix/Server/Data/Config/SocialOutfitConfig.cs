/*
 * Gives typed access to one row of the SocialOutfitConfig table, with six integral columns
 * covering an id, default unlock and wear values, a job id, a sex and a type. Each property reads
 * its column from the stored JsonElement through ConfigValue.Integral on every access. Get looks a
 * row up by id, and All walks every row of the table.
 */
using System.Text.Json;

/// <summary>
/// SocialOutfitConfig (SocialOutfitConfig) — Row[0]=_iID | Row[1]=_iIsDefaultUnLock | Row[2]=_iIsDefaultWear | Row[3]=_iJobID | Row[4]=_iSex | Row[5]=_iType
/// </summary>
namespace LansaNix.Server.Data.Config;

[ConfigTable(TableName)]
public readonly record struct SocialOutfitConfig(JsonElement Row) {
    public const string TableName = "SocialOutfitConfig";
    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");
    /// <summary>
    /// The flag-like columns are exposed as long, not bool, so callers decide how to treat values
    /// other than zero and one.
    /// </summary>
    [ConfigField("_iIsDefaultUnLock")] public long IsDefaultUnLock => ConfigValue.Integral(Row, "_iIsDefaultUnLock");
    [ConfigField("_iIsDefaultWear")] public long IsDefaultWear => ConfigValue.Integral(Row, "_iIsDefaultWear");
    [ConfigField("_iJobID")] public long JobId => ConfigValue.Integral(Row, "_iJobID");
    [ConfigField("_iSex")] public long Sex => ConfigValue.Integral(Row, "_iSex");
    [ConfigField("_iType")] public long Type => ConfigValue.Integral(Row, "_iType");
    public static SocialOutfitConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new(row) : null;
    public static IEnumerable<SocialOutfitConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new SocialOutfitConfig(row));
    public static ConfigTableInfo Info { get; } = new(TableName, false, false, [
        new("_iID", ConfigKind.Integral, false),
        new("_iIsDefaultUnLock", ConfigKind.Integral, false),
        new("_iIsDefaultWear", ConfigKind.Integral, false),
        new("_iJobID", ConfigKind.Integral, false),
        new("_iSex", ConfigKind.Integral, false),
        new("_iType", ConfigKind.Integral, false),
    ]);
}
