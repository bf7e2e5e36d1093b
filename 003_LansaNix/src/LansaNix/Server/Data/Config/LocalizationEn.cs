namespace LansaNix.Server.Data.Config;

using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

/// <summary>
/// Typed view over one <c>Localization_en</c> row.
/// </summary>
[ConfigTable("Localization_en")]
public readonly record struct LocalizationEn(JsonElement Row)
{
    /// <summary>Table name shared by every row in this struct.</summary>
    public const string TableName = "Localization_en";

    /// <summary>Column: <c>_iID</c>.</summary>
    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    /// <summary>Column: <c>_kDes</c>.</summary>
    [ConfigField("_kDes")]
    public string Des => ConfigValue.Text(Row, "_kDes");

    /// <summary>Look up one row by key. Returns <see langword="null"/> when missing.</summary>
    public static LocalizationEn? Get(GameData data, long id)
    {
        // The id is the text key, so a missing key yields null rather than an empty string, and
        // callers can tell "no text" from "blank text".
        if (data.Row(TableName, id) is { } row)
        {
            // Des is read from `_kDes` only when the property is accessed.
            return new LocalizationEn(row);
        }

        // This is null for the nullable return type. A caller that shows fallback text must test
        // for it.
        return default;
    }

    /// <summary>Stream every row of this table.</summary>
    public static IEnumerable<LocalizationEn> All(GameData data) =>
        data.Table(TableName).Values.Select(static row => new LocalizationEn(row));

    /// <summary>Schema metadata for this table.</summary>
    public static ConfigTableInfo Info { get; } = new(
        Name: "Localization_en",
        Optional: false,
        Grouped: false,
        Fields:
        [
            new ConfigFieldInfo(Name: "_iID", Kind: ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo(Name: "_kDes", Kind: ConfigKind.Text, Optional: false),
        ]);
}
