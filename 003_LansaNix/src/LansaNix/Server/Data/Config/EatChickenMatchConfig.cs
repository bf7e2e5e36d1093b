/*
 * Wraps one JSON row of the match table and reads its two integer fields again on each property
 * access; Get and All fetch rows from GameData, and Info describes the table's layout.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

// Generated row structs for the game's gameplay configuration tables.

/// <summary>
/// ROW _kStartQuantity: gameplay numeric value. ROW _kTeamQuantity: gameplay numeric value.
/// </summary>
[ConfigTable(TableName)]
public readonly record struct EatChickenMatchConfig(JsonElement Row)
{
    public const string TableName = "EatChickenMatchConfig";

    [ConfigField("_kStartQuantity")]
    public long StartQuantity => ConfigValue.Integral(Row, "_kStartQuantity");

    [ConfigField("_kTeamQuantity")]
    public long TeamQuantity => ConfigValue.Integral(Row, "_kTeamQuantity");

    /// <summary>
    /// Yields null when GameData returns no row for the id, since the property pattern matches only
    /// a non-null row.
    /// </summary>
    public static EatChickenMatchConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new(row) : null;

    /// <summary>
    /// Wraps each row value of the table, in the order the table's Values enumerate them.
    /// </summary>
    public static IEnumerable<EatChickenMatchConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new EatChickenMatchConfig(row));

    /// <summary>
    /// Marks the table and both fields as required, each read as an integral value.
    /// </summary>
    public static ConfigTableInfo Info { get; } = new(
        TableName,
        Optional: false,
        Grouped: false,
        Fields: [
            new ConfigFieldInfo("_kStartQuantity", ConfigKind.Integral, Optional: false),
            new ConfigFieldInfo("_kTeamQuantity", ConfigKind.Integral, Optional: false),
        ]);
}
