using System.Buffers.Binary;
using System.Runtime.CompilerServices;

namespace LansaNix.Server.Voice;

/// The gate's framing. Self-contained, no NetGate dependency.
/// Client to Server: 5-byte header then payload: magic 'V','T' 56 54, payload type byte, length
/// u16 LE, payload. The same header both ways; only the type byte differs by direction.
public static class VoiceFrame
{
    /// <summary>
    /// Every frame starts with these two bytes; a reader seeing anything else rejects the stream
    /// rather than resynchronising.
    /// </summary>
    public const byte Magic0 = (byte)'V';
    public const byte Magic1 = (byte)'T';
    public const int HeaderSize = 5;

    public static byte[] Write(byte type, ReadOnlySpan<byte> payload)
    {
        // The length field is a u16, so a longer payload could not be described and would silently
        // truncate.
        if (payload.Length > ushort.MaxValue) throw new ArgumentOutOfRangeException(nameof(payload));
        var frame = new byte[HeaderSize + payload.Length];
        frame[0] = Magic0;
        frame[1] = Magic1;
        frame[2] = type;
        // Example: a 300-byte payload writes 2C 01 here (300 = 0x012C, low byte first).
        BinaryPrimitives.WriteUInt16LittleEndian(frame.AsSpan(3, 2), (ushort)payload.Length);
        payload.CopyTo(frame.AsSpan(HeaderSize));
        return frame;
    }

    /// Reads one frame, refusing a payload over <paramref name="maxPayload"/> before buffering it.
    public static async Task<(byte Type, byte[] Payload)> ReadAsync(Stream stream, int maxPayload, CancellationToken ct)
    {
        var header = new byte[HeaderSize];
        await stream.ReadExactlyAsync(header, ct);
        if (header[0] != Magic0 || header[1] != Magic1) throw new VoiceProtocolException("bad magic");
        var type = header[2];
        var length = BinaryPrimitives.ReadUInt16LittleEndian(header.AsSpan(3, 2));
        // Checked before allocating, so a forged length cannot make the server buffer up to 64 KiB
        // per frame.
        if (length > maxPayload) throw new VoiceProtocolException($"frame of {length} bytes exceeds the {maxPayload}-byte cap");
        // An empty payload skips the second read entirely.
        if (length == 0) return (type, []);
        var payload = new byte[length];
        await stream.ReadExactlyAsync(payload, ct);
        return (type, payload);
    }
}
