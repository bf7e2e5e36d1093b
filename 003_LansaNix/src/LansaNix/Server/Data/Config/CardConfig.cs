namespace LansaNix.Server.Data.Config;

/// <summary>
/// Typed model for <c>Config/CardConfig.json</c> records.
/// </summary>
[ConfigTable("CardConfig")]
public readonly record struct CardConfig(System.Text.Json.JsonElement Row)
{
    /// <summary>Source table name (<c>Config/{TableName}.json</c>).</summary>
    public const string TableName = "CardConfig";

    /// <summary><c>_iCardID</c></summary>
    [ConfigField("_iCardID")]
    public long CardId => ConfigValue.Integral(Row, "_iCardID");

    /// <summary><c>_iFlashPower</c></summary>
    [ConfigField("_iFlashPower")]
    public long FlashPower => ConfigValue.Integral(Row, "_iFlashPower");

    /// <summary><c>_iID</c> record key.</summary>
    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    /// <summary><c>_iLevel</c></summary>
    [ConfigField("_iLevel")]
    public long Level => ConfigValue.Integral(Row, "_iLevel");

    /// <summary><c>_iPower</c></summary>
    [ConfigField("_iPower")]
    public long Power => ConfigValue.Integral(Row, "_iPower");

    /// <summary><c>_iTier</c></summary>
    [ConfigField("_iTier")]
    public long Tier => ConfigValue.Integral(Row, "_iTier");

    /// <summary><c>_kBasicAttribute</c></summary>
    [ConfigField("_kBasicAttribute")]
    public long[][] BasicAttribute => ConfigValue.IntRows(Row, "_kBasicAttribute");

    /// <summary><c>_kCost</c></summary>
    [ConfigField("_kCost")]
    public long[][] Cost => ConfigValue.IntRows(Row, "_kCost");


    /// <summary><c>_kFlashAttribute</c></summary>
    [ConfigField("_kFlashAttribute")]
    public long[] FlashAttribute => ConfigValue.Ints(Row, "_kFlashAttribute");

    /// <summary><c>_kSkillAttribute</c></summary>
    [ConfigField("_kSkillAttribute")]
    public long[] SkillAttribute => ConfigValue.Ints(Row, "_kSkillAttribute");

    /// <summary><c>_iIsOpen</c></summary>
    [ConfigField("_iIsOpen")]
    public long IsOpen => ConfigValue.Integral(Row, "_iIsOpen");

    /// <summary><c>_iShowLibrary</c></summary>
    [ConfigField("_iShowLibrary")]
    public long ShowLibrary => ConfigValue.Integral(Row, "_iShowLibrary");

    /// <summary>Returns the row with the given record key, or null.</summary>
    public static CardConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } r ? new CardConfig(r) : null;

    /// <summary>Enumerates every row as a typed model.</summary>
    public static IEnumerable<CardConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(static row => new CardConfig(row));

    /// <summary>Schema descriptor for this table (field types, order, key).</summary>
    public static ConfigTableInfo Info { get; } = new(
        TableName,
        Optional: false,
        Grouped: false,
        Fields: new ConfigFieldInfo[]
        {
            new("_iCardID", ConfigKind.Integral, false),
            new("_iFlashPower", ConfigKind.Integral, false),
            new("_iID", ConfigKind.Integral, false),
            new("_iLevel", ConfigKind.Integral, false),
            new("_iPower", ConfigKind.Integral, false),
            new("_iTier", ConfigKind.Integral, false),
            new("_kBasicAttribute", ConfigKind.IntRows, false),
            new("_kCost", ConfigKind.IntRows, false),
            new("_kFlashAttribute", ConfigKind.Ints, false),
            new("_kSkillAttribute", ConfigKind.Ints, false),
            new("_iIsOpen", ConfigKind.Integral, false),
            new("_iShowLibrary", ConfigKind.Integral, false)
        });
}
