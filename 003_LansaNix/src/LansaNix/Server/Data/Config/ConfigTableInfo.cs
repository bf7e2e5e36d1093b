namespace LansaNix.Server.Data.Config;

/// <summary>What a row view declares about its table: whether the game may leave it out, whether
/// each key holds a list of rows, and the fields the view reads. ConfigValidator checks the data
/// against it.</summary>
public sealed record ConfigTableInfo(string Name, bool Optional, bool Grouped, IReadOnlyList<ConfigFieldInfo> Fields);

/// <summary>One field a row view reads, the shape it reads it in, and whether rows may leave it out.</summary>
public sealed record ConfigFieldInfo(string Name, ConfigKind Kind, bool Optional = false);

/// <summary>A typed view over one table row.</summary>
public interface IConfigRow
{
    System.Text.Json.JsonElement Row { get; }
}
