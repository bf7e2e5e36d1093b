using System;
using System.Text;

namespace LansaNix.ClientHooks
{
    // The wire format between the game client and the voice relay.
    //
    // The ticket is asked for and delivered with the game's own messages;
    // everything after that runs on the relay's own framing: a two-byte magic,
    // a type byte, a little-endian length and the sealed payload.
    public static class VoiceProtocol
    {
        // The game message that asks for a relay ticket.
        public const uint TicketRequestMsgId = 77015;

        // The game message that carries the ticket.
        public const uint TicketMsgId = 77016;

        public const int HeaderSize = 5;                       // magic 2 + type 1 + length 2
        public const int MaxPayload = 65535;
        public const byte Version = 2;
        public const int TokenSize = 16;

        // Sent by the client
        public const byte Auth = 1;
        public const byte Join = 2;
        public const byte Leave = 3;
        public const byte Mic = 4;
        public const byte Audio = 5;
        public const byte Ping = 6;
        public const byte Speaker = 8;

        // Sent by the relay
        public const byte AuthOk = 129;
        public const byte JoinResult = 130;
        public const byte MemberChange = 131;
        public const byte AudioDown = 132;
        public const byte MicState = 133;
        public const byte Vad = 134;
        public const byte Pong = 135;
        public const byte Kicked = 136;

        // The codec byte of an audio frame, so more codecs can follow.
        public const byte CodecMuLaw = 1;

        public static Ticket ParseTicket(byte[] body)
        {
            // Little-endian port, host length, then the host; bounds checked
            // before anything is read past the length field.
            if (body == null || body.Length < 3) { return null; }
            // Little-endian: bytes 0x50, 0x1F give port 8016.
            int port = body[0] | (body[1] << 8);
            int hostLen = body[2];
            int off = 3 + hostLen;
            // After the host: role id 8, token 16, ttl 4, secret 32. A 9-byte host needs at least
            // 3 + 9 + 60 = 72 bytes.
            if (body.Length < off + 8 + TokenSize + 4 + 32) { return null; }

            byte[] token = new byte[TokenSize];
            Buffer.BlockCopy(body, off + 8, token, 0, TokenSize);
            byte[] secret = new byte[32];
            Buffer.BlockCopy(body, off + 8 + TokenSize + 4, secret, 0, secret.Length);

            return new Ticket
            {
                Port = port,
                Host = Encoding.ASCII.GetString(body, 3, hostLen),
                RoleId = BitConverter.ToInt64(body, off),
                Token = token,
                TtlSeconds = BitConverter.ToUInt32(body, off + 8 + TokenSize),
                Secret = secret,
            };
        }

        // One frame: magic, type, length, then the payload.
        public static byte[] Frame(byte type, byte[] payload)
        {
            payload = payload ?? new byte[0];
            // The length field is two bytes, so 65535 is the most it can hold.
            if (payload.Length > MaxPayload) { throw new ArgumentException("voice frame payload too long"); }
            byte[] frame = new byte[HeaderSize + payload.Length];
            frame[0] = 0x56; // V
            frame[1] = 0x54; // T
            frame[2] = type;
            // Little-endian length: 300 is written as 0x2C, 0x01.
            frame[3] = (byte)payload.Length;
            frame[4] = (byte)(payload.Length >> 8);
            Buffer.BlockCopy(payload, 0, frame, HeaderSize, payload.Length);
            return frame;
        }

        // The payload length from a frame header, or -1 when it is not one.
        public static int PayloadLength(byte[] header)
        {
            if (header.Length < HeaderSize || header[0] != 0x56 || header[1] != 0x54) { return -1; }
            // At most 65535, so a valid header never yields a negative length.
            return header[3] | (header[4] << 8);
        }

        public static byte[] AuthFrame(long roleId, byte[] token, byte[] secret)
        {
            if (token == null || token.Length != TokenSize) { throw new ArgumentException("voice token must be 16 bytes"); }
            // 41 bytes: version 1, role id 8, token 16, proof 16.
            byte[] payload = new byte[1 + 8 + TokenSize + TokenSize];
            payload[0] = Version;
            BitConverter.GetBytes(roleId).CopyTo(payload, 1);
            Buffer.BlockCopy(token, 0, payload, 9, TokenSize);
            // The token proves the relay issued this ticket; the proof shows
            // the sender holds the ticket's secret.
            Buffer.BlockCopy(VoiceCipher.AuthProof(secret, roleId, token), 0, payload, 25, TokenSize);
            return Frame(Auth, payload);
        }

        public static byte[] ChannelFrame(byte type, string channel)
        {
            byte[] name = Encoding.ASCII.GetBytes(channel ?? "");
            if (name.Length > 255) { throw new ArgumentException("voice channel name too long"); }
            byte[] payload = new byte[1 + name.Length];
            // One length byte, hence the 255-byte limit above.
            payload[0] = (byte)name.Length;
            Buffer.BlockCopy(name, 0, payload, 1, name.Length);
            return Frame(type, payload);
        }

        public static byte[] SwitchFrame(byte type, bool on)
        {
            return Frame(type, new[] { (byte)(on ? 1 : 0) });
        }

        // An audio frame: speaker is the relay's and is not sent up.
        public static byte[] AudioFrame(ushort seq, byte codec, byte[] data, int count)
        {
            byte[] payload = new byte[3 + count];
            // Little-endian sequence.
            payload[0] = (byte)seq;
            payload[1] = (byte)(seq >> 8);
            payload[2] = codec;
            Buffer.BlockCopy(data, 0, payload, 3, count);
            return Frame(Audio, payload);
        }

        public static bool ParseJoinResult(byte[] payload, out int code, out string channel)
        {
            code = -1;
            channel = null;
            // The second byte is the channel length; the channel must fit in what follows.
            if (payload.Length < 2 || payload.Length < 2 + payload[1]) { return false; }
            code = payload[0];
            channel = Encoding.ASCII.GetString(payload, 2, payload[1]);
            return true;
        }

        public static bool ParseRoleFlag(byte[] payload, out long roleId, out bool flag)
        {
            roleId = 0;
            flag = false;
            if (payload.Length < 9) { return false; }
            roleId = BitConverter.ToInt64(payload, 0);
            flag = payload[8] != 0;
            return true;
        }

        public static bool ParseAudio(byte[] payload, out long speaker, out ushort seq, out byte codec, out int dataOffset)
        {
            speaker = 0;
            seq = 0;
            codec = 0;
            // Speaker id 8 bytes, sequence 2, codec 1; the audio starts after them.
            dataOffset = 11;
            if (payload.Length < 11) { return false; }
            speaker = BitConverter.ToInt64(payload, 0);
            seq = (ushort)(payload[8] | (payload[9] << 8));
            codec = payload[10];
            return true;
        }

        public sealed class Ticket
        {
            public int Port;
            public string Host;
            public long RoleId;
            public byte[] Token;
            public uint TtlSeconds;
            public byte[] Secret;
        }
    }
}
