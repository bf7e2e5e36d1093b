using System.IO;
using System.Text.Json;

namespace LansaNix.Gui;

/// <summary>
/// What the GUI remembers between runs: where LansaNix.exe is, the ticked options, and
/// the values that make no sense to retype each time.
/// </summary>
internal sealed class GuiSettings
{
    private static readonly JsonSerializerOptions Json = new() { WriteIndented = true };

    public string? LansaNixPath { get; set; }
    public string JoinAddress { get; set; } = "";
    public string PublicAddress { get; set; } = "";
    public string GmAccounts { get; set; } = "";
    public string GameFolder { get; set; } = "";
    public string UpdateUrl { get; set; } = "";
    public bool Reexport { get; set; }
    public bool NoLaunch { get; set; }
    public bool HostNoLaunch { get; set; }
    public bool Yes { get; set; }
    public int? HttpPort { get; set; }
    public int? MicroPort { get; set; }
    public int? GamePort { get; set; }
    public int? VoicePort { get; set; }

    /// <summary>
    /// The settings file sits beside the program, named after the assembly, for example
    /// LansaNix.Gui.settings.json.
    /// </summary>
    public static string DefaultPath => Path.Combine(AppContext.BaseDirectory, typeof(GuiSettings).Assembly.GetName().Name + ".settings.json");

    /// <summary>What was saved, or the defaults when it cannot be read.</summary>
    public static GuiSettings Load(string path)
    {
        try
        {
            // A file holding the JSON null yields null, which is also replaced by defaults.
            return File.Exists(path)
                ? JsonSerializer.Deserialize<GuiSettings>(File.ReadAllText(path), Json) ?? new()
                : new();
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException or JsonException)
        {
            return new();
        }
    }

    /// <summary>False when the settings could not be written.</summary>
    public bool Save(string path)
    {
        try
        {
            File.WriteAllText(path, JsonSerializer.Serialize(this, Json));
            return true;
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException)
        {
            return false;
        }
    }

    /// <summary>The GM account names, in the order they were typed.</summary>
    public IEnumerable<string> GmAccountList()
        => GmAccounts.Split(new[] { ',', ';', ' ' }, StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries);
}
