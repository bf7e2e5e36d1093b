using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// Typed row over the <c>ErrorCodeConfig</c> table. The underlying <see cref="JsonElement"/>
/// row is the source of truth and is available via <see cref="Row"/> for anything
/// the typed properties don't cover.
/// </summary>
[ConfigTable("ErrorCodeConfig")]
public readonly record struct ErrorCodeConfig(JsonElement Row)
{
    /// <summary>
    /// Must match the name in the ConfigTable attribute and in Info, because Get and All look rows
    /// up by this string.
    /// </summary>
    public const string TableName = "ErrorCodeConfig";

    public static ConfigTableInfo Info { get; } = new("ErrorCodeConfig", Optional: false, Grouped: false, [
        new("_iMessage", ConfigKind.Ints, false),]);

    [ConfigField("_iMessage")] public long[] Message => ConfigValue.Ints(Row, "_iMessage");

    /// <summary>
    /// Returns null when no row has this id, so callers must handle a missing row rather than
    /// expect an exception.
    /// </summary>
    public static ErrorCodeConfig? Get(GameData data, long id) =>
        data.Row(TableName, id) is { } row ? new ErrorCodeConfig(row) : null;

    public static IEnumerable<ErrorCodeConfig> All(GameData data) =>
        data.Table(TableName).Values.Select(row => new ErrorCodeConfig(row));
}
