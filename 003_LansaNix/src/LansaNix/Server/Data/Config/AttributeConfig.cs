/*
 * Exposes one AttributeConfig row, a JsonElement, as typed properties that are read fresh on each
 * access through four ConfigValue readers. Integral reads scalar integers, Ints reads integer
 * arrays, Number reads the double _iPower and Text reads _kVariable. Get returns the row for a key
 * or null, and All wraps each row of the table named by TableName.
 */
namespace LansaNix.Server.Data.Config;

using System.Text.Json;

/// <summary>Generated row view for `AttributeConfig`; primary key: `_iID`.</summary>
[ConfigTable("AttributeConfig")]
public readonly record struct AttributeConfig(JsonElement Row)
{
    public const string TableName = "AttributeConfig";

    [ConfigField("_iCalculateType")]
    public long CalculateType => ConfigValue.Integral(Row, "_iCalculateType");

    [ConfigField("_iDataType")]
    public long DataType => ConfigValue.Integral(Row, "_iDataType");

    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    /// <summary>
    /// Although it is prefixed _i like the scalar columns, _iName is read with Ints and yields a
    /// long[], as _iNameEquip does below.
    /// </summary>
    [ConfigField("_iName")]
    public long[] Name => ConfigValue.Ints(Row, "_iName");

    /// <summary>
    /// The only column read as a double, through ConfigValue.Number, and its Info entry uses
    /// ConfigKind.Number to match.
    /// </summary>
    [ConfigField("_iPower")]
    public double Power => ConfigValue.Number(Row, "_iPower");

    [ConfigField("_iPreAttri")]
    public long PreAttri => ConfigValue.Integral(Row, "_iPreAttri");

    [ConfigField("_kVariable")]
    public string Variable => ConfigValue.Text(Row, "_kVariable");

    [ConfigField("_iNameEquip")]
    public long[] NameEquip => ConfigValue.Ints(Row, "_iNameEquip");

    [ConfigField("_iTextValueDisplayType")]
    public long TextValueDisplayType => ConfigValue.Integral(Row, "_iTextValueDisplayType");

    /// <summary>Gets a generated config row by primary key.</summary>
    public static AttributeConfig? Get(GameData data, long id)
    {
        return data.Row(TableName, id) is { } row ? new(row) : null;
    }

    /// <summary>Enumerates every row in the source table.</summary>
    public static IEnumerable<AttributeConfig> All(GameData data)
    {
        return data.Table(TableName).Values.Select(row => new AttributeConfig(row));
    }

    /// <summary>
    /// Lists all nine columns in the order they are declared above. Each kind matches the reader
    /// its property calls, so a property and its entry here must change together.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new("AttributeConfig", false, false, [new ConfigFieldInfo("_iCalculateType", ConfigKind.Integral, false), new ConfigFieldInfo("_iDataType", ConfigKind.Integral, false), new ConfigFieldInfo("_iID", ConfigKind.Integral, false), new ConfigFieldInfo("_iName", ConfigKind.Ints, false), new ConfigFieldInfo("_iPower", ConfigKind.Number, false), new ConfigFieldInfo("_iPreAttri", ConfigKind.Integral, false), new ConfigFieldInfo("_kVariable", ConfigKind.Text, false), new ConfigFieldInfo("_iNameEquip", ConfigKind.Ints, false), new ConfigFieldInfo("_iTextValueDisplayType", ConfigKind.Integral, false)]);
}
