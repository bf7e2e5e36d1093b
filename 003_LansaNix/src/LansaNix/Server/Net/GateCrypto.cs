using Microsoft.Extensions.Logging;
using Velrozo.Proto;
using System.Security.Cryptography;
using LansaNix.Server.Accounts;

namespace LansaNix.Server.Net;

/// <summary>
/// RSA half of the gate handshake. The client sends an EncryptKeyString block (OAEP-SHA1)
/// holding its session key and the token the server sent it.
/// </summary>
public sealed class GateCrypto
{
    readonly RSA _rsa;

    GateCrypto(RSA rsa) => _rsa = rsa;

    /// PEM of the gate key's public half.
    public string PublicKeyPem => _rsa.ExportRSAPublicKeyPem();

    /// Loads the gate key from disk, or creates one and writes it out.
    public static GateCrypto LoadOrCreate(string dataDir, ILogger log)
    {
        PrivateFiles.Directory(dataDir);
        var privPath = Path.Combine(dataDir, "gate_rsa_private.pem");
        var rsa = RSA.Create();
        if (File.Exists(privPath))
        {
            // An existing key is loaded as it is; the KeySize of 2048 applies only to a newly
            // created key.
            rsa.ImportFromPem(File.ReadAllText(privPath).AsSpan());
        }
        else
        {
            rsa.KeySize = 2048;
            // The private key is written first and then restricted by PrivateFiles.Files on both
            // paths, so an existing file is restricted again on every load.
            File.WriteAllText(privPath, rsa.ExportRSAPrivateKeyPem());
            log.LogInformation("Generated a new gate RSA key in {Path}", privPath);
        }
        PrivateFiles.Files(privPath);
        var crypto = new GateCrypto(rsa);
        // Writes the public half next to the private key.
        File.WriteAllText(Path.Combine(dataDir, "gate_rsa_public.pem"), crypto.PublicKeyPem);
        return crypto;
    }

    /// Decrypts the client's EncryptKeyString and returns its session key after checking the
    /// embedded token against the one the server sent. A mismatch or an empty key throws.
    public byte[] OpenSessionKey(EncryptKeyString keyString, long expectedToken)
    {
        // Decrypt throws a CryptographicException when the block is not valid OAEP-SHA1 for this
        // key.
        byte[] plain = _rsa.Decrypt(keyString.KeyString.ToByteArray(), RSAEncryptionPadding.OaepSHA1);
        var key = EncryptKey.Parser.ParseFrom(plain);
        // The token ties the block to the handshake the server started, so a block from an earlier
        // handshake is refused.
        if (key.Token != expectedToken)
            throw new CryptographicException("handshake token mismatch");
        if (key.Key.IsEmpty)
            throw new CryptographicException("empty session key");
        return key.Key.ToByteArray();
    }

    /// A random non-negative handshake token.
    public static long NewHandshakeToken()
    {
        long token = BitConverter.ToInt64(RandomNumberGenerator.GetBytes(8));
        // Clearing the sign bit keeps 63 random bits and makes the token never negative.
        return token & long.MaxValue;
    }
}
