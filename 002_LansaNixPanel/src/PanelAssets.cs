using System.Reflection;
using System.Security.Cryptography;

namespace LansaNix.Panel;

/// <summary>
/// The page shell and its script and style, embedded in this assembly from the PanelAssets folder.
/// Each file is read once; its ETag is a hash of its bytes, so a new build gives a new tag.
/// </summary>
internal sealed class PanelAssets
{
    private const string Prefix = "PanelAssets/";

    private readonly Dictionary<string, Asset> _byPath = new(StringComparer.Ordinal);

    public PanelAssets()
    {
        var assembly = typeof(PanelAssets).Assembly;
        foreach (var name in assembly.GetManifestResourceNames())
        {
            if (!name.StartsWith(Prefix, StringComparison.Ordinal)) continue;
            using var stream = assembly.GetManifestResourceStream(name)!;
            using var copy = new MemoryStream();
            stream.CopyTo(copy);
            var body = copy.ToArray();
            var etag = "\"" + Convert.ToHexStringLower(SHA256.HashData(body).AsSpan(0, 8)) + "\"";
            _byPath["/" + name[Prefix.Length..]] = new Asset(etag, TypeOf(name), body);
        }
    }

    /// <summary>The asset served at this path, or null when there is none.</summary>
    public Asset? Find(string path) => _byPath.GetValueOrDefault(path);

    private static string TypeOf(string name) => Path.GetExtension(name) switch
    {
        ".html" => "text/html; charset=utf-8",
        ".js" => "text/javascript; charset=utf-8",
        ".css" => "text/css; charset=utf-8",
        ".svg" => "image/svg+xml",
        _ => "application/octet-stream",
    };

    public sealed record Asset(string ETag, string ContentType, byte[] Body);
}
