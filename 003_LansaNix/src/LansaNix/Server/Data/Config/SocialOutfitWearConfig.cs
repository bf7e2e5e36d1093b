/*
 * Exposes one row of the SocialOutfitWearConfig table, namely its id, a social outfit value and a
 * time limit, each read as an integer from the stored JSON row whenever the property is accessed.
 */
using System.Text.Json;

/// <summary>
/// SocialOutfitWearConfig (SocialOutfitWearConfig) — Row[0]=_iID | Row[1]=_iSocialOutfit | Row[2]=_iTimeLimit
/// </summary>
namespace LansaNix.Server.Data.Config;

[ConfigTable(TableName)]
public readonly record struct SocialOutfitWearConfig(JsonElement Row) {
    public const string TableName = "SocialOutfitWearConfig";
    [ConfigField("_iID")] public long Id => ConfigValue.Integral(Row, "_iID");
    [ConfigField("_iSocialOutfit")] public long SocialOutfit => ConfigValue.Integral(Row, "_iSocialOutfit");
    [ConfigField("_iTimeLimit")] public long TimeLimit => ConfigValue.Integral(Row, "_iTimeLimit");
    /// <summary>
    /// Returns null rather than throwing when GameData has no row for the id, so callers must
    /// handle the missing case.
    /// </summary>
    public static SocialOutfitWearConfig? Get(GameData data, long id) => data.Row(TableName, id) is { } row ? new(row) : null;
    public static IEnumerable<SocialOutfitWearConfig> All(GameData data) => data.Table(TableName).Values.Select(row => new SocialOutfitWearConfig(row));
    public static ConfigTableInfo Info { get; } = new(TableName, false, false, [
        new("_iID", ConfigKind.Integral, false),
        new("_iSocialOutfit", ConfigKind.Integral, false),
        new("_iTimeLimit", ConfigKind.Integral, false),
    ]);
}
