using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace LansaNix.Patcher;

public static partial class SignedLauncherUpdate
{
    private static readonly JsonSerializerOptions FeedJson = new(JsonSerializerDefaults.Web);

    /// <summary>
    /// Checks the RSA (PKCS#1, SHA-256) signature over the envelope's payload, then that the payload
    /// names this product and channel, has not expired and is not older than the last sequence seen.
    /// </summary>
    public static LauncherUpdateManifest Verify(byte[] feed, string publicKeyPem, string channel,
        DateTimeOffset now, long minimumSequence)
    {
        SignedUpdateEnvelope? envelope;
        byte[] signature;
        try
        {
            envelope = JsonSerializer.Deserialize<SignedUpdateEnvelope>(feed, FeedJson);
            // A missing signature becomes an empty array, which fails the signature check instead
            // of failing here.
            signature = Convert.FromBase64String(envelope?.Signature ?? "");
        }
        catch (Exception error) when (error is JsonException or FormatException)
        {
            throw new InvalidDataException("Manifesto de atualização ilegível.", error);
        }
        if (envelope?.Payload is null) throw new InvalidDataException("Manifesto de atualização ilegível.");

        // The signature covers the UTF-8 bytes of the payload string, and those same bytes are
        // parsed below. Nothing in the payload is read before the signature checks out.
        var payload = Encoding.UTF8.GetBytes(envelope.Payload);
        using (var rsa = RSA.Create())
        {
            rsa.ImportFromPem(publicKeyPem);
            if (!rsa.VerifyData(payload, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
                throw new InvalidDataException("Assinatura da atualização inválida.");
        }

        LauncherUpdateManifest? manifest;
        try { manifest = JsonSerializer.Deserialize<LauncherUpdateManifest>(payload, FeedJson); }
        catch (JsonException error) { throw new InvalidDataException("Manifesto de atualização ilegível.", error); }
        if (manifest is null || manifest.Product != Product || manifest.Channel != channel)
            throw new InvalidDataException("A atualização é de outro produto ou canal.");
        // Expiry is in Unix seconds; a feed that expires exactly now is refused.
        if (manifest.ExpiresUtc <= now.ToUnixTimeSeconds())
            throw new InvalidDataException("A atualização expirou.");
        // A sequence equal to the minimum passes, so fetching the same feed again is accepted.
        if (manifest.Sequence < minimumSequence)
            throw new InvalidDataException("A atualização é mais antiga que a já vista.");
        return manifest;
    }
}
