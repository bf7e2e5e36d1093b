/*
 * Exposes LibraryThemeConfig rows, whose only field _iUnlockCondition is decoded as an integer by
 * UnlockCondition on each read.
 */
using System.Collections.Generic;
using System.Linq;
using LansaNix.Server.Data.Config;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// The attribute, Get, All and Info all use the TableName constant, so the table name is defined
/// once.
/// </summary>
[ConfigTable(LibraryThemeConfig.TableName)]
public readonly record struct LibraryThemeConfig(System.Text.Json.JsonElement Row)
{
    public const string TableName = "LibraryThemeConfig";

    [ConfigField("_iUnlockCondition")]
    public long UnlockCondition => ConfigValue.Integral(Row, "_iUnlockCondition");

    /// <summary>Decodes a single <c>LibraryThemeConfig</c> row by its id. Returns <c>null</c> when the row is absent.</summary>
    public static LibraryThemeConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new LibraryThemeConfig(row) : null;

    /// <summary>Enumerates every decoded row of this table.</summary>
    public static IEnumerable<LibraryThemeConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(static row => new LibraryThemeConfig(row));

    public static ConfigTableInfo Info { get; } = new(TableName, Optional: false, Grouped: false, new ConfigFieldInfo[]
    {
        new("_iUnlockCondition", ConfigKind.Integral, Optional: false),
    });

    public override string ToString()
    {
        var builder = new System.Text.StringBuilder();
        builder.Append(TableName);
        builder.Append(" { ");
        // PrintMembers reads every public instance property, so calling ToString decodes
        // UnlockCondition from Row. The static Info and the constant TableName are not printed.
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }
        builder.Append('}');
        return builder.ToString();
    }
}
