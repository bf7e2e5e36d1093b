using System.Text.Json;

namespace LansaNix.Setup;

/// <summary>What LansaNix remembers between runs (settings.json under the home).</summary>
internal sealed class Settings
{
    /// <summary>The game folder last used (--client, or the one found or installed).</summary>
    public string? ClientDir { get; set; }

    /// <summary>The release sequence installed into each game folder, so an older release is never installed over it.</summary>
    public Dictionary<string, long> InstalledSequence { get; set; } = new();

    private static string FilePath => Path.Combine(SetupHome.Root, "settings.json");

    public static Settings Load()
    {
        try
        {
            return File.Exists(FilePath) ? JsonSerializer.Deserialize<Settings>(File.ReadAllText(FilePath)) ?? new() : new();
        }
        catch (JsonException e)
        {
            // A damaged file is started over; the log says so.
            SetupLog.Write("settings: " + e.Message);
            return new();
        }
    }

    public void Save()
    {
        Directory.CreateDirectory(SetupHome.Root);
        File.WriteAllText(FilePath, JsonSerializer.Serialize(this, new JsonSerializerOptions { WriteIndented = true }));
    }
}
