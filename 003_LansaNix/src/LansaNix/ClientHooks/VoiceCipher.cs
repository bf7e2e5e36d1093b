using System;
using System.Security.Cryptography;
using System.Text;

namespace LansaNix.ClientHooks;

/// <summary>
/// Authenticated encryption for the voice side channel.
///
/// One secret per session keys both directions, split into a cipher key and a MAC key; every
/// packet carries a counter, so replays, reordering and drops are all refused. The cipher is AES
/// in CTR mode and the tag is HMAC-SHA256 over the whole thing, the standard Encrypt-then-MAC
/// composition.
/// </summary>
public sealed class VoiceCipher : IDisposable
{
    public const int SecretSize = 32;

    private const int CounterSize = 8;
    private const int TagSize = 16;
    private const int Block = 16;

    /// <summary>What a sealed payload costs over the cleartext it carries.</summary>
    public const int Overhead = CounterSize + TagSize;

    /// <summary>Size of the proof of the secret made by <see cref="AuthProof"/>.</summary>
    public const int AuthProofSize = 16;

    private const byte ClientToServer = 1;
    private const byte ServerToClient = 2;

    private readonly Direction _send;
    private readonly Direction _receive;

    private VoiceCipher(byte[] secret, byte sendDirection, byte receiveDirection)
    {
        if (secret == null || secret.Length != SecretSize)
        {
            throw new ArgumentException($"the voice secret must be {SecretSize} bytes", nameof(secret));
        }

        // AES-128: only the first 16 bytes of the 32-byte HMAC output become the cipher key, while
        // the MAC key keeps all 32.
        var encKey = new byte[Block];
        Array.Copy(Derive(secret, "lansanix voice enc"), encKey, encKey.Length);
        var macKey = Derive(secret, "lansanix voice mac");

        // Both directions share the same keys. They stay apart only through the direction id in
        // the CTR block and in the tag, so the two ids must differ.
        _send = new(sendDirection, encKey, macKey);
        _receive = new(receiveDirection, encKey, macKey);
    }

    /// <summary>The cipher of the client side.</summary>
    public static VoiceCipher ForClient(byte[] secret)
    {
        // The client's send id is the server's receive id, so a client and a server built from one
        // secret decrypt each other's packets.
        return new(secret, ClientToServer, ServerToClient);
    }

    /// <summary>The cipher of the server side.</summary>
    public static VoiceCipher ForServer(byte[] secret)
    {
        return new(secret, ServerToClient, ClientToServer);
    }

    /// <summary>A fresh random session secret.</summary>
    public static byte[] NewSecret()
    {
        var secret = new byte[SecretSize];

        using (var rng = RandomNumberGenerator.Create())
        {
            rng.GetBytes(secret);
        }

        return secret;
    }

    /// <summary>
    /// Proof of the secret, bound to the role id and a token.
    /// </summary>
    public static byte[] AuthProof(byte[] secret, long roleId, byte[] token)
    {
        var domain = Encoding.ASCII.GetBytes("lansanix voice auth");
        // Layout is label, then the role id as 8 little-endian bytes, then the token. Token must
        // not be null. An empty token gives a 25-byte message.
        var message = new byte[domain.Length + sizeof(ulong) + token.Length];

        Array.Copy(domain, message, domain.Length);
        WriteUInt64(message, domain.Length, (ulong)roleId);
        Array.Copy(token, 0, message, domain.Length + sizeof(ulong), token.Length);

        var tag = new byte[AuthProofSize];

        using (var mac = new HMACSHA256(secret))
        {
            // The tag is the HMAC-SHA256 output cut to its first 16 bytes.
            Array.Copy(mac.ComputeHash(message), tag, AuthProofSize);
        }

        return tag;
    }

    public static bool ProofEquals(byte[] expected, byte[] actual)
    {
        // Lengths are checked first because the comparison always reads exactly TagSize bytes and
        // would otherwise run past a short array.
        if (expected == null || actual == null
                             || expected.Length != AuthProofSize || actual.Length != AuthProofSize)
        {
            return false;
        }

        return FixedTimeEquals(expected, actual, 0);
    }

    /// <summary>
    /// Output is the payload plus <see cref="Overhead"/>. The type byte is not carried, only
    /// bound into the tag.
    /// </summary>
    public byte[] Seal(byte type, byte[] payload)
    {
        // Not synchronized: Counter and the shared scratch blocks in Direction assume one sealing
        // caller at a time.
        var send = _send;
        var length = payload == null ? 0 : payload.Length;
        // Layout is an 8-byte counter, then the ciphertext, then a 16-byte tag. An empty payload
        // yields 24 bytes.
        var buffer = new byte[CounterSize + length + TagSize];

        WriteUInt64(buffer, 0, send.Counter);

        if (length > 0)
        {
            Array.Copy(payload, 0, buffer, CounterSize, length);
        }

        // Encrypt before tagging, because the tag covers the ciphertext together with the counter.
        send.Crypt(send.Counter, buffer, CounterSize, length);

        var tag = send.Tag(type, buffer, length);

        Array.Copy(tag, 0, buffer, CounterSize + length, TagSize);

        // The counter moves only after a complete seal. Each packet gets its own keystream because
        // the counter goes into the CTR block.
        send.Counter += 1;
        return buffer;
    }

    /// <summary>
    /// Returns the payload, or null when the packet was tampered with, replayed, reordered or
    /// dropped.
    /// </summary>
    public byte[] Open(byte type, byte[] sealedPayload)
    {
        var receive = _receive;

        // Anything shorter than 24 bytes cannot hold a counter and a tag.
        if (sealedPayload == null || sealedPayload.Length < Overhead)
        {
            return null;
        }

        // Cheap before the MAC, so a stray packet costs nothing.
        if (ReadUInt64(sealedPayload, 0) != receive.Counter)
        {
            return null;
        }

        var length = sealedPayload.Length - Overhead;
        var tag = receive.Tag(type, sealedPayload, length);

        // The tag is checked before decrypting, so forged data is never decrypted and never moves
        // the counter.
        if (!FixedTimeEquals(tag, sealedPayload, CounterSize + length))
        {
            return null;
        }

        var payload = new byte[length];

        Array.Copy(sealedPayload, CounterSize, payload, 0, length);
        receive.Crypt(receive.Counter, payload, 0, length);
        // Advances only after the tag matched, so a rejected packet leaves the receiver still
        // waiting for the same counter.
        receive.Counter += 1;

        return payload;
    }

    public void Dispose()
    {
        _send.Dispose();
        _receive.Dispose();
    }

    private sealed class Direction : IDisposable
    {
        /// <summary>
        /// Plain field, read and changed by Seal and Open without any locking.
        /// </summary>
        public ulong Counter;

        private readonly byte _id;
        private readonly Aes _aes;
        private readonly ICryptoTransform _ecb;
        private readonly HMACSHA256 _mac;

        private readonly byte[] _ctrBlock = new byte[Block];
        private readonly byte[] _keystream = new byte[Block];

        public Direction(byte id, byte[] encKey, byte[] macKey)
        {
            _id = id;

            _aes = Aes.Create();
            // ECB with no padding encrypts single counter blocks to make the keystream. CTR needs
            // only the encrypt direction.
            _aes.Mode = CipherMode.ECB;
            _aes.Padding = PaddingMode.None;
            _aes.Key = encKey;
            _ecb = _aes.CreateEncryptor();

            _mac = new(macKey);
        }

        /// <summary>CTR with a 16-byte counter block: direction, packet counter, block index.</summary>
        public void Crypt(ulong counter, byte[] data, int offset, int count)
        {
            // Bytes 1 to 3 stay zero. Byte 0 is the direction, bytes 4 to 11 the packet counter,
            // and bytes 12 to 15 the little-endian block index.
            Array.Clear(_ctrBlock, 0, Block);
            _ctrBlock[0] = _id;
            WriteUInt64(_ctrBlock, 4, counter);

            var block = 0;

            for (var done = 0; done < count; done += Block)
            {
                _ctrBlock[12] = (byte)block;
                _ctrBlock[13] = (byte)(block >> 8);
                _ctrBlock[14] = (byte)(block >> 16);
                _ctrBlock[15] = (byte)(block >> 24);

                _ecb.TransformBlock(_ctrBlock, 0, Block, _keystream, 0);

                // The final block may be partial. For example, a 20-byte payload uses 16 bytes of
                // keystream and then 4.
                var chunk = Math.Min(Block, count - done);

                for (var i = 0; i < chunk; ++i)
                {
                    data[offset + done + i] ^= _keystream[i];
                }

                block += 1;
            }
        }

        /// <summary>Direction and type are bound in, so a packet cannot be replayed the other way.</summary>
        public byte[] Tag(byte type, byte[] sealedPayload, int length)
        {
            // The message is the direction byte, the type byte, the counter and the ciphertext. It
            // holds no tag bytes.
            var message = new byte[2 + CounterSize + length];
            message[0] = _id;
            message[1] = type;
            Array.Copy(sealedPayload, 0, message, 2, CounterSize + length);

            // The full 32-byte HMAC is returned, but only the first 16 bytes are compared or
            // stored.
            return _mac.ComputeHash(message);
        }

        public void Dispose()
        {
            _ecb.Dispose();
            _aes.Dispose();
            _mac.Dispose();
        }
    }

    private static byte[] Derive(byte[] secret, string label)
    {
        using var mac = new HMACSHA256(secret);
        return mac.ComputeHash(Encoding.ASCII.GetBytes(label));
    }

    private static bool FixedTimeEquals(byte[] tag, byte[] data, int offset)
    {
        // OR-ing every byte difference means the loop never exits early, so the time taken does
        // not depend on where the first mismatch is.
        var diff = 0;

        // Compares only the first TagSize bytes of tag against data starting at offset.
        for (var i = 0; i < TagSize; ++i)
        {
            diff |= tag[i] ^ data[offset + i];
        }

        return diff == 0;
    }

    private static void WriteUInt64(byte[] buffer, int offset, ulong value)
    {
        // Little-endian. For example, 1 becomes 01 00 00 00 00 00 00 00.
        for (var i = 0; i < sizeof(ulong); ++i)
        {
            buffer[offset + i] = (byte)(value >> (8 * i));
        }
    }

    private static ulong ReadUInt64(byte[] buffer, int offset)
    {
        var value = 0UL;

        for (var i = 0; i < sizeof(ulong); ++i)
        {
            value |= (ulong)buffer[offset + i] << (8 * i);
        }

        return value;
    }
}
