using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LansaNix.Setup.Install;

/// <summary>
/// Genesis' recovery-release manifest: protocol "ro3-recovery-launcher-update", schemaVersion 2,
/// signed over its own bytes (detached manifest.sig) with RSA-PKCS1v15/SHA-256 by the key
/// ro3-recovery-production-2026-01. The JSON names are this publisher's.
/// </summary>
public sealed class ReleaseManifest
{
    /// <summary>
    /// Genesis' manifest protocol string. PublisherConfig holds the servers, key and fingerprint;
    /// this constant and Algorithm describe this one publisher's wire format.
    /// </summary>
    public const string Protocol = "ro3-recovery-launcher-update";
    /// <summary>
    /// Compared verbatim with the manifest's signing.algorithm; Verify itself always checks PKCS#1
    /// v1.5 with SHA-256.
    /// </summary>
    public const string Algorithm = "RSA-3072-SHA256-PKCS1v15";

    /// <summary>
    /// Accepts only a manifest the pinned publisher key signed over its own bytes, in the expected
    /// format and signing key, not expired and naming only safe paths.
    /// </summary>
    public static ReleaseManifest Verify(byte[] manifest, byte[] signature, PublisherConfig config, DateTime? nowUtc = null)
    {
        // The signature is checked over the raw bytes before any parsing, so nothing from an
        // unsigned manifest is ever interpreted.
        using (var key = config.PublicKey())
            if (!key.VerifyData(manifest, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
                throw new InstallException(
                    "The game download information is not signed by the publisher.",
                    "Try again later. If it keeps failing, the download servers moved or were tampered with: check the LansaNix releases page.");

        ReleaseManifest release;
        try {
            // A JSON null document yields null, turned into a JsonException so it gets the same
            // message as malformed input.
            release = JsonSerializer.Deserialize<ReleaseManifest>(manifest) ?? throw new JsonException("empty");
        } catch (JsonException e) {
            throw new InstallException($"Genesis' release manifest could not be read: {e.Message}", "Update LansaNix.");
        }
        // Both protocol and version must match exactly; a newer schema is refused rather than read
        // with missing fields.
        if (release.ProtocolName != Protocol || release.SchemaVersion != 2)
            throw new InstallException(
                $"The publisher changed its release format ({release.ProtocolName} {release.SchemaVersion}).",
                "Update LansaNix.");
        // A valid signature alone is not enough: the manifest must also name the configured key id
        // and this algorithm string, so a manifest for another key or scheme is refused.
        if (release.Signing.KeyId != config.KeyId || release.Signing.Algorithm != Algorithm)
            throw new InstallException(
                $"The manifest names another signing key ({release.Signing.KeyId}).",
                "Update LansaNix.");
        // A manifest without expires_utc never expires. nowUtc lets tests fix the clock; the
        // comparison assumes expires is UTC.
        if (release.Release.ExpiresUtc is { } expires && expires < (nowUtc ?? DateTime.UtcNow))
            throw new InstallException(
                $"Genesis' release information expired on {expires:yyyy-MM-dd}.",
                "Try again later; the publisher renews it with each release.");

        // The payload names every file it will write; a path with ".." or a root in it would let
        // a manifest reach past the game folder.
        foreach (var path in release.TargetFiles.Select(t => t.Path).Concat(release.Operations.Select(o => o.Path)))
            if (!SafePath(path))
                throw new InstallException($"The manifest names an unsafe path ({path}).", "Do not use this download source.");
        // Package URLs are not checked here; PackageUrls rejects those outside the allowed origins
        // when they are used.
        return release;
    }

    /// <summary>
    /// A relative path under the game folder: no leading separator, no colon, and no empty,
    /// "." or ".." part.
    /// </summary>
    public static bool SafePath(string path)
        => path.Length > 0 && !path.StartsWith('/') && !path.StartsWith('\\') && !path.Contains(':')
           && path.Split('/', '\\').All(part => part.Length > 0 && part is not "." and not "..");

    /// <summary>
    /// Defaults keep every field non-null when the JSON omits it, so a missing protocol reads as ""
    /// and fails the check above.
    /// </summary>
    [JsonPropertyName("protocol")] public string ProtocolName { get; init; } = "";
    [JsonPropertyName("schema_version")] public int SchemaVersion { get; init; }
    [JsonPropertyName("release")] public ReleaseInfo Release { get; init; } = new();
    [JsonPropertyName("signing")] public SigningInfo Signing { get; init; } = new();
    [JsonPropertyName("packages")] public List<Package> Packages { get; init; } = [];
    [JsonPropertyName("operations")] public List<Operation> Operations { get; init; } = [];
    [JsonPropertyName("target_files")] public List<TargetFile> TargetFiles { get; init; } = [];
    [JsonPropertyName("totals")] public Totals Sizes { get; init; } = new();

    public sealed class ReleaseInfo
    {
        [JsonPropertyName("release_id")] public string Id { get; init; } = "";
        /// <summary>
        /// Read from the signed manifest but not compared against anything here.
        /// </summary>
        [JsonPropertyName("release_sequence")] public long Sequence { get; init; }
        [JsonPropertyName("target_build")] public Build TargetBuild { get; init; } = new();
        [JsonPropertyName("required_base_build")] public Build? RequiredBaseBuild { get; init; }
        [JsonPropertyName("entry_point")] public string EntryPoint { get; init; } = "";
        [JsonPropertyName("platform")] public string Platform { get; init; } = "";
        /// <summary>
        /// Nullable so an absent field means no expiry rather than DateTime.MinValue, which would
        /// always count as expired.
        /// </summary>
        [JsonPropertyName("expires_utc")] public DateTime? ExpiresUtc { get; init; }
    }
    public sealed class Build
    {
        [JsonPropertyName("build_id")] public string Id { get; init; } = "";
        [JsonPropertyName("content_sha256")] public string ContentSha256 { get; init; } = "";
    }
    public sealed class SigningInfo
    {
        [JsonPropertyName("key_id")] public string KeyId { get; init; } = "";
        [JsonPropertyName("algorithm")] public string Algorithm { get; init; } = "";
    }
    public sealed class Package
    {
        [JsonPropertyName("package_id")] public string Id { get; init; } = "";
        [JsonPropertyName("immutable_url")] public string Url { get; init; } = "";
        [JsonPropertyName("sha256")] public string Sha256 { get; init; } = "";
        [JsonPropertyName("byte_length")] public long Length { get; init; }
    }
    public sealed class Operation
    {
        [JsonPropertyName("action")] public string Action { get; init; } = "";
        [JsonPropertyName("logical_path")] public string Path { get; init; } = "";
        [JsonPropertyName("package_id")] public string PackageId { get; init; } = "";
        [JsonPropertyName("sha256")] public string Sha256 { get; init; } = "";
        [JsonPropertyName("byte_length")] public long Length { get; init; }
    }
    public sealed class TargetFile
    {
        [JsonPropertyName("logical_path")] public string Path { get; init; } = "";
        [JsonPropertyName("sha256")] public string Sha256 { get; init; } = "";
        [JsonPropertyName("byte_length")] public long Length { get; init; }
    }
    public sealed class Totals
    {
        [JsonPropertyName("download_bytes")] public long Download { get; init; }
        [JsonPropertyName("expanded_bytes")] public long Expanded { get; init; }
        [JsonPropertyName("required_free_bytes")] public long RequiredFree { get; init; }
    }
}
