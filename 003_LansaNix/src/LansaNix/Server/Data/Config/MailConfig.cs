namespace LansaNix.Server.Data.Config;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

/// <summary>
/// Typed view over one <c>MailConfig</c> row.
/// </summary>
[ConfigTable("MailConfig")]
public readonly record struct MailConfig(JsonElement Row)
{
    /// <summary>Table name shared by every row in this struct.</summary>
    public const string TableName = "MailConfig";

    /// <summary>Column: <c>_iAward</c>.</summary>
    [ConfigField("_iAward")]
    public long Award => ConfigValue.Integral(Row, "_iAward");

    /// <summary>Column: <c>_iContent</c>.</summary>
    [ConfigField("_iContent")]
    public JsonElement? Content => ConfigValue.Raw(Row, "_iContent");

    /// <summary>Column: <c>_iID</c>.</summary>
    [ConfigField("_iID")]
    public long Id => ConfigValue.Integral(Row, "_iID");

    /// <summary>Column: <c>_iTimerMethod</c>.</summary>
    [ConfigField("_iTimerMethod")]
    public long TimerMethod => ConfigValue.Integral(Row, "_iTimerMethod");

    /// <summary>Column: <c>_iTitle</c>.</summary>
    [ConfigField("_iTitle")]
    public JsonElement? Title => ConfigValue.Raw(Row, "_iTitle");

    /// <summary>Column: <c>_iType</c>.</summary>
    [ConfigField("_iType")]
    public long Type => ConfigValue.Integral(Row, "_iType");

    /// <summary>Column: <c>_kTimes</c>.</summary>
    [ConfigField("_kTimes")]
    public long Times => ConfigValue.Integral(Row, "_kTimes");

    /// <summary>Look up one row by key. Returns <see langword="null"/> when missing.</summary>
    public static MailConfig? Get(GameData data, long id)
    {
        // Only the id is used for lookup. Type and TimerMethod come back as numbers and are not
        // checked here.
        if (data.Row(TableName, id) is { } row)
        {
            // Title and Content are read as raw JsonElement? because their cells may not be a
            // single number, so callers must inspect ValueKind before using them.
            return new MailConfig(row);
        }

        // The result is null when the id is missing, which is distinct from a row whose Title or
        // Content is itself null.
        return default;
    }

    /// <summary>Stream every row of this table.</summary>
    public static IEnumerable<MailConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(static row => new MailConfig(row));

    /// <summary>Schema metadata for this table.</summary>
    public static ConfigTableInfo Info { get; } = new(
        Name: "MailConfig",
        Optional: false,
        Grouped: false,
        Fields:
        [
            new ConfigFieldInfo(Name: "_iAward", Kind: ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo(Name: "_iContent", Kind: ConfigKind.Raw, Optional: false),
            new ConfigFieldInfo(Name: "_iID", Kind: ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo(Name: "_iTimerMethod", Kind: ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo(Name: "_iTitle", Kind: ConfigKind.Raw, Optional: false),
            new ConfigFieldInfo(Name: "_iType", Kind: ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo(Name: "_kTimes", Kind: ConfigKind.Integral, Optional: false),
        ]);
}
