using System.Text.Json.Serialization;

namespace LansaNix.Patcher;

/// <summary>
/// Journal of pending moves and deletes, serialized with the JSON keys "moves" and "deletes".
/// </summary>
public sealed class CommitJournal
{
    [JsonPropertyName("moves")] public List<string> Moves { get; set; } = [];
    [JsonPropertyName("deletes")] public List<string> Deletes { get; set; } = [];
}
