/*
 * Reads CampFireBonus rows through a JsonElement-backed record struct and adds Prize, which picks
 * one of three pairs of level and show values from the row by level number. The nine integral
 * properties each read their key through ConfigValue when used, and Prize reads two of them per
 * call. Get and All fetch and wrap rows from GameData.
 */
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

[ConfigTable(TableName)]
public readonly record struct CampFireBonus(JsonElement Row)
{
    public const string TableName = "CampFireBonus";

    public static ConfigTableInfo Info { get; } = new(TableName, false, false,
    [
        new ConfigFieldInfo("_iBuffid", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iTypeid", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iSizeBuffId", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iBonusLevelFirst", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iBonusLevelSecond", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iBonusLevelThird", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iBonusFirstShow", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iBonusSecondShow", ConfigKind.Integral, false),
        new ConfigFieldInfo("_iBonusThirdShow", ConfigKind.Integral, false),
    ]);

    /// <summary>
    /// The keys _iBuffid and _iTypeid are in lower case. The property names differ, but the lookup
    /// uses the key string as written.
    /// </summary>
    [ConfigField("_iBuffid")]
    public long BuffId => ConfigValue.Integral(Row, "_iBuffid");

    [ConfigField("_iTypeid")]
    public long TypeId => ConfigValue.Integral(Row, "_iTypeid");

    [ConfigField("_iSizeBuffId")]
    public long SizeBuffId => ConfigValue.Integral(Row, "_iSizeBuffId");

    [ConfigField("_iBonusLevelFirst")]
    public long BonusLevelFirst => ConfigValue.Integral(Row, "_iBonusLevelFirst");

    [ConfigField("_iBonusLevelSecond")]
    public long BonusLevelSecond => ConfigValue.Integral(Row, "_iBonusLevelSecond");

    [ConfigField("_iBonusLevelThird")]
    public long BonusLevelThird => ConfigValue.Integral(Row, "_iBonusLevelThird");

    [ConfigField("_iBonusFirstShow")]
    public long BonusFirstShow => ConfigValue.Integral(Row, "_iBonusFirstShow");

    [ConfigField("_iBonusSecondShow")]
    public long BonusSecondShow => ConfigValue.Integral(Row, "_iBonusSecondShow");

    [ConfigField("_iBonusThirdShow")]
    public long BonusThirdShow => ConfigValue.Integral(Row, "_iBonusThirdShow");

    /// <summary>
    /// Returns (BonusLevelX, BonusXShow) for level 1, 2 or 3; for example, Prize(2) gives
    /// (BonusLevelSecond, BonusSecondShow). Any other level, including 0 or a negative, yields (0,
    /// 0) without reading the row, so callers cannot tell that case from a row whose values are
    /// zero.
    /// </summary>
    public (long, long) Prize(long level) => level switch
    {
        1 => (BonusLevelFirst, BonusFirstShow),
        2 => (BonusLevelSecond, BonusSecondShow),
        3 => (BonusLevelThird, BonusThirdShow),
        _ => (0L, 0L),
    };

    public static CampFireBonus? Get(GameData data, long id)
        => data.Row(TableName, id) is { } row ? new CampFireBonus(row) : null;

    public static IEnumerable<CampFireBonus> All(GameData data)
        => from row in data.Table(TableName).Values select new CampFireBonus(row);
}
