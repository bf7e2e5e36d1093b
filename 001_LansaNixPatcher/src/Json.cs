using System.Text.Json;
using System.Text.Json.Serialization;

namespace LansaNix.Patcher;

public static class Json
{
    /// <summary>
    /// Null properties are omitted, which keeps manifests small and lets optional fields such as a
    /// launcher release stay absent.
    /// </summary>
    public static readonly JsonSerializerOptions Compact = new()
    {
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
    };

    public static readonly JsonSerializerOptions Indented = new()
    {
        WriteIndented = true,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
    };
}
