/*
 * Wraps LibraryPageConfig rows, whose single integral field _kPageItem is read through ConfigValue
 * each time PageItem is accessed. Get looks up one row by id, All lazily wraps every row of the
 * table, and Info declares the one required field.
 */
using System.Collections.Generic;
using System.Linq;
using LansaNix.Server.Data.Config;

namespace LansaNix.Server.Data.Config;

[ConfigTable(LibraryPageConfig.TableName)]
public readonly record struct LibraryPageConfig(System.Text.Json.JsonElement Row)
{
    public const string TableName = "LibraryPageConfig";

    [ConfigField("_kPageItem")]
    public long PageItem => ConfigValue.Integral(Row, "_kPageItem");

    /// <summary>Decodes a single <c>LibraryPageConfig</c> row by its id. Returns <c>null</c> when the row is absent.</summary>
    public static LibraryPageConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new LibraryPageConfig(row) : null;

    /// <summary>Enumerates every decoded row of this table.</summary>
    public static IEnumerable<LibraryPageConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(static row => new LibraryPageConfig(row));

    public static ConfigTableInfo Info { get; } = new(TableName, Optional: false, Grouped: false, new ConfigFieldInfo[]
    {
        new("_kPageItem", ConfigKind.Integral, Optional: false),
    });

    public override string ToString()
    {
        var builder = new System.Text.StringBuilder();
        builder.Append(TableName);
        builder.Append(" { ");
        // PrintMembers is the record's synthesized member printer. It returns true after writing
        // Row and PageItem, so a space goes before the closing brace. When it writes nothing it
        // returns false, giving "LibraryPageConfig { }".
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }
        builder.Append('}');
        return builder.ToString();
    }
}
