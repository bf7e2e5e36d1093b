using System;
using System.Security.Cryptography;
using System.Text;

namespace LansaNix.ClientHooks
{
    // The encryption of the voice channel.
    //
    // Every voice datagram is sealed here before it is sent and opened here
    // after it arrives, so only holders of the session secret can read or forge
    // one.
    //
    // From one 32-byte secret per session come:
    //
    //   * an AES-128 key and an HMAC-SHA256 key, with each direction of the
    //     channel mixed into the keystream and the tag, so a datagram sent one
    //     way is not accepted as coming the other way, and
    //   * a proof for the handshake, computed with the secret.
    //
    // Every datagram carries its own 8-byte sequence number, the payload in
    // AES counter mode, and a 16-byte HMAC-SHA256 tag over everything before it.
    public sealed class VoiceCipher : IDisposable
    {
        public const int SecretSize = 32;

        const int CounterSize = 8;
        const int TagSize = 16;
        const int Block = 16;

        // What sealing adds to a payload: the sequence number and the tag.
        public const int Overhead = CounterSize + TagSize;

        // The size of the handshake's proof.
        public const int AuthProofSize = TagSize;

        const byte ClientToServer = 1;
        const byte ServerToClient = 2;

        readonly Direction _send;
        readonly Direction _receive;

        VoiceCipher(byte[] secret, byte sendDirection, byte receiveDirection)
        {
            if (secret == null || secret.Length != SecretSize) {
                throw new ArgumentException("the voice secret must be " + SecretSize + " bytes", "secret");
            }
            var encKey = new byte[Block];
            // The AES key is the first 16 bytes of one HMAC output; the MAC key is the full 32
            // bytes of another, so the two never share bytes.
            Array.Copy(Derive(secret, "lansanix voice enc"), encKey, encKey.Length);
            byte[] macKey = Derive(secret, "lansanix voice mac");
            // Both directions share keys; only the id in the counter block and the tag keeps their
            // keystreams and tags apart.
            _send = new Direction(sendDirection, encKey, macKey);
            _receive = new Direction(receiveDirection, encKey, macKey);
        }

        // Each end sends on its own direction and receives on the other's.
        public static VoiceCipher ForClient(byte[] secret) { return new VoiceCipher(secret, ClientToServer, ServerToClient); }
        public static VoiceCipher ForServer(byte[] secret) { return new VoiceCipher(secret, ServerToClient, ClientToServer); }

        public static byte[] NewSecret()
        {
            var secret = new byte[SecretSize];
            using (var rng = RandomNumberGenerator.Create()) {
                rng.GetBytes(secret);
            }
            return secret;
        }

        // The handshake's proof: computed with the secret, and never anything
        // that decrypts a datagram.
        public static byte[] AuthProof(byte[] secret, long roleId, byte[] token)
        {
            byte[] label = Encoding.ASCII.GetBytes("lansanix voice auth");
            // Body: label, roleId as 8 little-endian bytes, then the token. token must be
            // non-null.
            var body = new byte[label.Length + 8 + token.Length];
            Array.Copy(label, body, label.Length);
            WriteUInt64(body, label.Length, (ulong)roleId);
            Array.Copy(token, 0, body, label.Length + 8, token.Length);

            var proof = new byte[AuthProofSize];
            using (var hmac = new HMACSHA256(secret)) {
                // The HMAC output is cut to its first 16 bytes.
                Array.Copy(hmac.ComputeHash(body), proof, proof.Length);
            }
            return proof;
        }

        // Compared in constant time, so the comparison leaks nothing through timing.
        public static bool ProofEquals(byte[] expected, byte[] actual)
        {
            if (expected == null || actual == null || expected.Length != AuthProofSize || actual.Length != AuthProofSize) {
                return false;
            }
            return FixedTimeEquals(expected, actual, 0);
        }

        // Seal advances the sequence without a lock, so one cipher must be
        // sealed from one thread at a time.
        public byte[] Seal(byte type, byte[] payload)
        {
            Direction d = _send;
            int length = payload == null ? 0 : payload.Length;

            var sealed_ = new byte[CounterSize + length + TagSize];
            WriteUInt64(sealed_, 0, d.Counter);
            if (length > 0) {
                Array.Copy(payload, 0, sealed_, CounterSize, length);
            }
            // Encrypted in place after the counter is written; the tag then covers the ciphertext,
            // not the plaintext.
            d.Crypt(d.Counter, sealed_, CounterSize, length);

            byte[] tag = d.Tag(type, sealed_, length);
            Array.Copy(tag, 0, sealed_, CounterSize + length, TagSize);

            // The counter moves only after a datagram is fully built, so numbers are used once
            // each per direction.
            d.Counter++;
            return sealed_;
        }

        // Returns null for anything that did not come from the other end.  A
        // datagram that fails - corrupted, or sealed under the other way round
        // (our own sends) - does not advance the sequence, so the genuine one
        // that follows it is still accepted.
        public byte[] Open(byte type, byte[] sealedPayload)
        {
            Direction d = _receive;
            if (sealedPayload == null || sealedPayload.Length < Overhead) {
                return null;
            }
            // Only the exact next number is accepted: a replayed, lost or reordered datagram is
            // refused, and after a loss every later one fails too.
            if (ReadUInt64(sealedPayload, 0) != d.Counter) {
                return null;
            }

            int length = sealedPayload.Length - Overhead;
            // The tag is checked before anything is decrypted, and the counter does not advance on
            // failure.
            if (!FixedTimeEquals(d.Tag(type, sealedPayload, length), sealedPayload, CounterSize + length)) {
                return null;
            }

            var plain = new byte[length];
            Array.Copy(sealedPayload, CounterSize, plain, 0, length);
            d.Crypt(d.Counter, plain, 0, length);
            d.Counter++;
            return plain;
        }

        public void Dispose()
        {
            _send.Dispose();
            _receive.Dispose();
        }

        static byte[] Derive(byte[] secret, string label)
        {
            using (var hmac = new HMACSHA256(secret)) {
                return hmac.ComputeHash(Encoding.ASCII.GetBytes(label));
            }
        }

        static bool FixedTimeEquals(byte[] tag, byte[] data, int offset)
        {
            int diff = 0;
            for (int i = 0; i < TagSize; i++) {
                // Every byte is compared with no early exit, so the time taken does not depend on
                // where a mismatch lies.
                diff |= tag[i] ^ data[offset + i];
            }
            return diff == 0;
        }

        static void WriteUInt64(byte[] buffer, int offset, ulong value)
        {
            for (int i = 0; i < CounterSize; i++) {
                buffer[offset + i] = (byte)(value >> (8 * i));
            }
        }

        static ulong ReadUInt64(byte[] buffer, int offset)
        {
            ulong value = 0;
            for (int i = 0; i < CounterSize; i++) {
                value |= (ulong)buffer[offset + i] << (8 * i);
            }
            return value;
        }

        // One direction of the channel - its id, its keystream and tag, and its
        // own sequence.
        sealed class Direction : IDisposable
        {
            public ulong Counter;

            readonly byte _id;
            readonly Aes _aes;
            readonly ICryptoTransform _ecb;
            readonly HMACSHA256 _mac;
            readonly byte[] _ctrBlock = new byte[Block];
            readonly byte[] _keystream = new byte[Block];

            public Direction(byte id, byte[] encKey, byte[] macKey)
            {
                _id = id;
                _aes = Aes.Create();
                _aes.Mode = CipherMode.ECB;
                _aes.Padding = PaddingMode.None;
                _aes.Key = encKey;
                _ecb = _aes.CreateEncryptor();
                _mac = new HMACSHA256(macKey);
            }

            // CTR mode by hand: every block's keystream comes from the direction,
            // this datagram's own sequence number and the block index.
            public void Crypt(ulong counter, byte[] data, int offset, int count)
            {
                Array.Clear(_ctrBlock, 0, Block);
                _ctrBlock[0] = _id;
                // Layout: byte 0 direction, bytes 4-11 sequence, bytes 12-15 block index. A
                // 640-byte frame uses blocks 0 to 39.
                WriteUInt64(_ctrBlock, 4, counter);

                int done = 0;
                int blockIndex = 0;
                while (done < count) {
                    _ctrBlock[12] = (byte)(blockIndex);         // the block index,
                    _ctrBlock[13] = (byte)(blockIndex >> 8);    // little-endian
                    _ctrBlock[14] = (byte)(blockIndex >> 16);
                    _ctrBlock[15] = (byte)(blockIndex >> 24);

                    _ecb.TransformBlock(_ctrBlock, 0, Block, _keystream, 0);

                    int take = Math.Min(Block, count - done);
                    for (int i = 0; i < take; i++) {
                        data[offset + done + i] ^= _keystream[i];
                    }
                    done += take;
                    blockIndex++;
                }
            }

            public byte[] Tag(byte type, byte[] sealedPayload, int length)
            {
                // The tag covers direction, type, sequence and ciphertext, so changing the type or
                // replaying to the other direction fails.
                var body = new byte[2 + CounterSize + length];
                body[0] = _id;
                body[1] = type;
                Array.Copy(sealedPayload, 0, body, 2, CounterSize + length);
                return _mac.ComputeHash(body);
            }

            public void Dispose()
            {
                _ecb.Dispose();
                _aes.Dispose();
                _mac.Dispose();
            }
        }
    }
}
