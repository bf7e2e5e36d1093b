/*
 * Pins a publisher RSA public key, checks detached signatures over update content against it, and
 * creates such signatures from a PEM private key. ChannelTrust checks the pinned
 * SubjectPublicKeyInfo against its SHA-256 and a 3072-bit floor once, at construction. Verify then
 * parses a JSON envelope, matches its algorithm name and key id, decodes the base64 signature and
 * checks PKCS#1 v1.5 over SHA-256. Its rejections are raised as PatcherException with Trust set.
 * ChannelPolicy bundles the trust anchor with a signature requirement, a minimum sequence and a
 * clock.
 */
using System;
using System.Buffers.Binary;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LansaNix.Patcher;

public sealed class ChannelSignature
{
    /// <summary>
    /// Despite the constant's name, the value does not mention a key size; ChannelTrust enforces
    /// the 3072-bit floor separately.
    /// </summary>
    public const string Rsa3072Sha256 = "rsa-pkcs1-sha256";
    [JsonPropertyName("keyId")] public string KeyId { get; set; } = "";
    [JsonPropertyName("alg")] public string Algorithm { get; set; } = Rsa3072Sha256;
    [JsonPropertyName("sig")] public string Signature { get; set; } = "";
}

public sealed class ChannelTrust
{
    public const int MinimumRsaBits = 3072;

    private readonly byte[] _spki;
    public string KeyId { get; }

    public ChannelTrust(string keyId, string spkiBase64, string spkiSha256)
    {
        if (string.IsNullOrWhiteSpace(keyId))
            throw new ArgumentException("Missing key id.", nameof(keyId));
        _spki = Convert.FromBase64String(spkiBase64);
        // The hex digest is compared case-insensitively, so uppercase and lowercase pins both
        // match; a mismatch fails before the bytes are parsed as a key.
        if (!string.Equals(Hashing.Sha256Hex(_spki), spkiSha256, StringComparison.OrdinalIgnoreCase))
            throw new ArgumentException("The pinned public key does not match its SHA-256.", nameof(spkiSha256));
        using var rsa = RSA.Create();
        rsa.ImportSubjectPublicKeyInfo(_spki, out _);
        // Keys under 3072 bits are refused here, so Verify never runs with a smaller key.
        if (rsa.KeySize < MinimumRsaBits)
            throw new ArgumentException($"The publisher key must be RSA-{MinimumRsaBits} or larger.");
        KeyId = keyId;
    }

    public void Verify(byte[] content, byte[] signatureFile)
    {
        ChannelSignature? envelope;
        try { envelope = JsonSerializer.Deserialize<ChannelSignature>(signatureFile, Json.Compact); }
        catch (JsonException exception) { throw new PatcherException("The update signature is damaged.", exception) { Trust = true }; }
        // A missing "alg" property keeps the initializer's default and passes, so only an
        // explicitly different value is rejected; JSON "null" gives a null envelope.
        if (envelope is null || envelope.Algorithm != ChannelSignature.Rsa3072Sha256)
            throw new PatcherException("The update signature uses an unsupported format.", null) { Trust = true };
        // Key ids are compared ordinally, so case differences count as a different key.
        if (!string.Equals(envelope.KeyId, KeyId, StringComparison.Ordinal))
            throw new PatcherException("The update is signed with a key this launcher does not trust.", null) { Trust = true };

        byte[] signature;
        try { signature = Convert.FromBase64String(envelope.Signature); }
        catch (FormatException format) { throw new PatcherException("The update signature is damaged.", format) { Trust = true }; }

        // The key is re-imported from the stored bytes on each call, so no RSA object is held
        // between calls.
        using var rsa = RSA.Create();
        rsa.ImportSubjectPublicKeyInfo(_spki, out _);
        if (!rsa.VerifyData(content, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
            throw new PatcherException(
                "The update signature is invalid. The update server may have been tampered with; nothing was installed.", null)
            { Trust = true };
    }

    public static ChannelSignature Sign(byte[] content, string keyId, string privateKeyPem)
    {
        using var rsa = RSA.Create();
        rsa.ImportFromPem(privateKeyPem);
        if (rsa.KeySize < MinimumRsaBits)
            throw new ArgumentException($"The publisher key must be RSA-{MinimumRsaBits} or larger.");
        byte[] signature = rsa.SignData(content, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        // Algorithm keeps its default, which is the only value Verify accepts.
        return new ChannelSignature { KeyId = keyId, Signature = Convert.ToBase64String(signature) };
    }
}

public sealed class ChannelPolicy
{
    /// <summary>
    /// Has no trust anchor, does not require a signature and has a minimum sequence of zero.
    /// </summary>
    public static readonly ChannelPolicy Unsigned = new();

    public ChannelTrust? Trust { get; init; }
    public bool RequireSignature { get; init; }
    public long MinimumSequence { get; init; }
    public Func<DateTimeOffset> Clock { get; init; } = () => DateTimeOffset.UtcNow;
}
