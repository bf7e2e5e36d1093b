using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LansaNix.Setup.Install;

/// <summary>
/// The update publisher as LansaNix.download.json describes it. Genesis is the baked-in default; another
/// release drops a file with its own servers, key and fingerprint next to LansaNix.exe and
/// nothing else changes. Replacing only the URLs cannot work: the launcher refuses a download the
/// key does not cover, and says so.
/// </summary>
public sealed record PublisherConfig
{
    [JsonPropertyName("origins")] public string[] Origins { get; init; } = [];
    [JsonPropertyName("allowedOrigins")] public string[] AllowedOrigins { get; init; } = [];
    [JsonPropertyName("fullManifest")] public string FullManifest { get; init; } = "";
    [JsonPropertyName("fullSignature")] public string FullSignature { get; init; } = "";
    /// <summary>
    /// Null, not empty, means unset: Load falls back to Genesis only when the override omits these.
    /// </summary>
    [JsonPropertyName("deltaManifest")] public string? DeltaManifest { get; init; }
    [JsonPropertyName("deltaSignature")] public string? DeltaSignature { get; init; }
    [JsonPropertyName("keyId")] public string KeyId { get; init; } = "";
    [JsonPropertyName("publicKeySpki")] public string PublicKeySpki { get; init; } = "";
    [JsonPropertyName("publicKeySpkiSha256")] public string PublicKeySpkiSha256 { get; init; } = "";

    public const string OverrideFile = "LansaNix.download.json";

    /// Genesis' recovery channel of the windows/launcher/v1 surface.
    public static PublisherConfig Genesis { get; } = new()
    {
        Origins = ["https://update.genesis3.is/", "https://br-gru-1.linodeobjects.com/update.genesis3.is/"],
        AllowedOrigins = ["https://update.genesis3.is/", "https://br-gru-1.linodeobjects.com/update.genesis3.is/",
                          "https://update.playgenesis3.com/", "https://update.playragnarok3.com/",
                          "https://d26b54t50zhv93.cloudfront.net/"],
        FullManifest = "windows/launcher/v1/channels/ro3_recovery/full/manifest.json",
        FullSignature = "windows/launcher/v1/channels/ro3_recovery/full/manifest.sig",
        DeltaManifest = "windows/launcher/v1/channels/ro3_recovery/delta/manifest.json",
        DeltaSignature = "windows/launcher/v1/channels/ro3_recovery/delta/manifest.sig",
        KeyId = "ro3-recovery-production-2026-01",
        PublicKeySpki = "MIIBojANBgkqhkiG9w0BAQEFAAOCAY8AMIIBigKCAYEAhX7N8JFJqSBhkYVc4I0uT3WRSIKn09JX77jvQ4vOpBHYqjBIBZKa5eyDBacDB+oZwsGH5s8nPTSRLet0RcchuJAKf+w/J+60IAd1LDNDjzgbNOBP26OFb67MrXWTkJPnjdJv1+kABFInrinGn3bg2N7/P0ngASdDsiUkZW8Qp2+aZ0KqHNltEBBnsPLFdRL3RcBmbTbvHTjwiTSu9CunvniFJJUt6E78TB4MJj+b1pfPVawwXeIBBEUCGsyWh8pyUQJ4aG3wPbUr2hOPtguKwKrTLvN/QnWsn8xEP3WZZuIgNbGsxHtVjuRVM9k/2olgjgqlIDRISx0RhRbKqwufYR/mgNvaB7AaDyUAFPtunehYHujVUg/2hxS/4xlalGnZkXOgt3Xl4EAqX0lrwnqR1xhxz/TLiKwssRYBxpZ3zj0Y9fryX22ZrHKVbqJZX1Qwr7HeYrFvfyNR18hNBdiAPNPJeu2fnHLoedlD7Om2YLqDUSz9DtVE0mNesJ4gk4sjAgMBAAE=",
        PublicKeySpkiSha256 = "2d156a1366dd8e31abc96bd68e1119da239b7591731f1d90cc74fbdffc1f5261",
    };

    /// <summary>
    /// Load reads `{appDir}/LansaNix.download.json` when present; otherwise the baked-in Genesis defaults.
    /// Fields the override leaves empty fall back to Genesis' values; without its own allowed origins
    /// it allows Genesis' ones plus its own origins.
    /// </summary>
    public static PublisherConfig Load(string appDir)
    {
        var path = Path.Combine(appDir, OverrideFile);
        if (!File.Exists(path))
            return Genesis;
        // A file holding the JSON literal null deserializes to null and is rejected here;
        // malformed JSON throws JsonException instead.
        var loaded = JsonSerializer.Deserialize<PublisherConfig>(File.ReadAllText(path))
            ?? throw new InvalidDataException($"{OverrideFile} is empty");
        return new PublisherConfig
        {
            Origins = loaded.Origins.Length > 0 ? loaded.Origins : Genesis.Origins,
            AllowedOrigins = loaded.AllowedOrigins.Length > 0 ? loaded.AllowedOrigins : [.. Genesis.AllowedOrigins, .. loaded.Origins],
            FullManifest = loaded.FullManifest.Length > 0 ? loaded.FullManifest : Genesis.FullManifest,
            FullSignature = loaded.FullSignature.Length > 0 ? loaded.FullSignature : Genesis.FullSignature,
            DeltaManifest = loaded.DeltaManifest ?? Genesis.DeltaManifest,
            DeltaSignature = loaded.DeltaSignature ?? Genesis.DeltaSignature,
            KeyId = loaded.KeyId.Length > 0 ? loaded.KeyId : Genesis.KeyId,
            PublicKeySpki = loaded.PublicKeySpki.Length > 0 ? loaded.PublicKeySpki : Genesis.PublicKeySpki,
            PublicKeySpkiSha256 = loaded.PublicKeySpki.Length > 0 ? loaded.PublicKeySpkiSha256 : Genesis.PublicKeySpkiSha256,
        };
    }

    /// <summary>
    /// The key, only after its fingerprint held up. Without the check, whoever can put the file
    /// next to LansaNix.exe could equally replace the key and sign his own manifests.
    /// </summary>
    public RSA PublicKey()
    {
        var spki = Convert.FromBase64String(PublicKeySpki);
        // Hex case is ignored so an override may write the fingerprint in upper case.
        if (!string.Equals(Convert.ToHexStringLower(SHA256.HashData(spki)), PublicKeySpkiSha256, StringComparison.OrdinalIgnoreCase))
            throw new InstallException(
                "The publisher key in the download settings does not match its fingerprint.",
                $"Delete {OverrideFile} next to LansaNix.exe or get a current one from the LansaNix releases page.");
        // The caller owns and disposes the returned key.
        var key = RSA.Create();
        key.ImportSubjectPublicKeyInfo(spki, out _);
        return key;
    }

    /// <summary>
    /// The manifest names where a package lives (immutableUrl); the first allowed origin it starts
    /// with is replaced by each of the publisher's origins in order, and the URL itself is added
    /// when none of those yields it.
    /// </summary>
    public List<string> PackageUrls(string immutableUrl)
    {
        // Origins are tried after AllowedOrigins, so a URL on an origin missing from the allowed
        // list still maps; the first prefix that matches wins, so a shorter origin listed earlier
        // takes precedence over a longer one.
        var origin = AllowedOrigins.Concat(Origins)
            .FirstOrDefault(o => immutableUrl.StartsWith(o, StringComparison.OrdinalIgnoreCase))
            ?? throw new InstallException(
                $"Genesis' manifest points outside its own servers ({immutableUrl}).",
                $"Update LansaNix, or add the new address to {OverrideFile}.");
        // The remainder keeps the URL's original casing even though the prefix match ignored case.
        var rest = immutableUrl[origin.Length..];
        var urls = Origins.Select(o => o + rest).ToList();
        // Appending only when absent keeps the manifest's own address as a last resort without
        // trying it twice.
        if (!urls.Contains(immutableUrl, StringComparer.OrdinalIgnoreCase))
            urls.Add(immutableUrl);
        return urls;
    }
}
