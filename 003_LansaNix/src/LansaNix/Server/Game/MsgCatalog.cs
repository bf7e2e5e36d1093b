using System.Reflection;
using System.Text.Json;
using Google.Protobuf.Reflection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace LansaNix.Server.Game;

/// <summary>
/// Message id → name + proto descriptors, from the data dir's msgtable.tsv. Descriptors
/// come from the protobuf message types compiled into this assembly, matched by their
/// full type names.
/// </summary>
public sealed class MsgCatalog
{
    public sealed record Entry(uint Id, string Name, MessageDescriptor? Request, MessageDescriptor? Response);

    private readonly Dictionary<uint, Entry> _entries = [];

    public MsgCatalog(IOptions<ServerOptions> options, ILogger<MsgCatalog> log)
    {
        // Only concrete generated message types expose a public static Descriptor; types without
        // one are dropped, and ToDictionary throws if two types share a full name.
        var byName = typeof(MsgCatalog).Assembly.GetTypes()
            .Where(t => typeof(Google.Protobuf.IMessage).IsAssignableFrom(t) && !t.IsAbstract)
            .Select(t => t.GetProperty("Descriptor", BindingFlags.Static | BindingFlags.Public)?.GetValue(null) as MessageDescriptor)
            .Where(d => d != null).ToDictionary(d => d!.FullName, d => d)!;
        var tsvPath = Path.Combine(options.Value.DataDir, "msgtable.tsv");
        if (!File.Exists(tsvPath))// ...or beside the extracted game
            if (options.Value.GameDataDir is { Length: > 0 } gameDataDir)
                tsvPath = Path.Combine(gameDataDir, "msgtable.tsv");
        if (!File.Exists(tsvPath))
        {
            log.LogWarning("No {Path}; message names unavailable and unrouted requests get no reply (run tools/msgtable.js)", tsvPath);
            return;
        }
        foreach (var line in File.ReadLines(tsvPath))
        {
            var parts = line.Split('\t');
            // Rows need at least four tab-separated fields and a numeric id; others are skipped,
            // and a repeated id keeps its last row.
            if (parts.Length >= 4 && uint.TryParse(parts[0], out var id))
                _entries[id] = new Entry(id, parts[1],
                    byName.GetValueOrDefault(parts[2]), byName.GetValueOrDefault(parts[3]));
        }
        log.LogInformation("Message catalog: {Count} ids", _entries.Count);
    }

    public Entry? Get(uint id) => _entries.GetValueOrDefault(id);
    public IEnumerable<uint> Ids => _entries.Keys;

    /// <summary>
    /// True when a catalog is loaded and the id is not in it.
    /// </summary>
    public bool UnknownToClient(uint id)
        => _entries.Count != 0 && !_entries.ContainsKey(id);
    /// <summary>
    /// Unknown ids render as their decimal number.
    /// </summary>
    public string Name(uint id) => _entries.TryGetValue(id, out var e) ? e.Name : $"{id}";

    /// <summary>
    /// JSON rendering of a request body using its own proto.
    /// </summary>
    public string Describe(uint id, ReadOnlyMemory<byte> body)
    {
        var d = Get(id)?.Request;
        // A missing entry, missing descriptor or the romsg.NullArg placeholder all fall back to a
        // byte count rather than JSON.
        if (d?.FullName is null || d.FullName == "romsg.NullArg") return $"{body.Length} bytes";
        // A body that fails to parse is reported with its size instead of throwing, so logging
        // never stops request handling.
        try { return Google.Protobuf.JsonFormatter.Default.Format(d.Parser.ParseFrom(body.Span)); }
        catch (Google.Protobuf.InvalidProtocolBufferException) { return $"{body.Length} bytes (unparsable as {d.Name})"; }
    }

    /// <summary>A default-valued message of the response type, or null if it has none.</summary>
    public Google.Protobuf.IMessage? EmptyResponse(uint id)
    {
        var d = Get(id)?.Response;
        // NullArg means the response carries no body, so no default reply is built for it.
        if (d?.FullName is null || d.FullName == "romsg.NullArg") return null;
        return (Google.Protobuf.IMessage)Activator.CreateInstance(d.ClrType)!;
    }
}
