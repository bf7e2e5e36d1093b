using System.Numerics;

namespace LansaNix.Patcher;

/// <summary>Minimum, average and maximum chunk sizes in bytes; the average is a power of two.</summary>
public sealed record ChunkingParameters(int Min, int Avg, int Max)
{
    public static readonly ChunkingParameters Default = new(256 * 1024, 1024 * 1024, 4 * 1024 * 1024);

    public void Validate()
    {
        if (Min < 64 || Avg <= Min || Max <= Avg || Max > 64 * 1024 * 1024 || !BitOperations.IsPow2(Avg))
            throw new InvalidDataException($"Invalid chunking parameters {Min}/{Avg}/{Max}.");
    }
}

/// <summary>
/// Cuts a stream into content-defined chunks with a gear rolling hash, so an insertion only moves
/// the cut points near it and the chunks around it keep their hashes. The chunk handed out is only
/// valid until the next call.
/// </summary>
public sealed class ChunkReader
{
    private static readonly ulong[] Gear = CreateGear();
    private readonly Stream _stream;
    private readonly ChunkingParameters _parameters;
    private readonly ulong _strictMask, _looseMask;
    private readonly byte[] _buffer;
    private int _start, _end;
    private long _position;
    private bool _eof;

    public ChunkReader(Stream stream, ChunkingParameters parameters)
    {
        parameters.Validate();
        _stream = stream;
        _parameters = parameters;
        _buffer = new byte[parameters.Max * 2];
        // Below the average size a cut needs one more zero bit, above it one fewer, which keeps
        // chunk sizes close to the average.
        int bits = BitOperations.Log2((uint)parameters.Avg);
        _strictMask = ulong.MaxValue << (64 - bits - 1);
        _looseMask = ulong.MaxValue << (64 - bits + 1);
    }

    public bool Next(out long offset, out ReadOnlyMemory<byte> chunk)
    {
        if (_end - _start < _parameters.Max && !_eof) Fill();
        offset = _position;
        if (_end == _start) { chunk = default; return false; }
        int length = Cut(_buffer.AsSpan(_start, _end - _start));
        chunk = _buffer.AsMemory(_start, length);
        _start += length;
        _position += length;
        return true;
    }

    private void Fill()
    {
        Buffer.BlockCopy(_buffer, _start, _buffer, 0, _end - _start);
        _end -= _start;
        _start = 0;
        while (_end < _buffer.Length)
        {
            int read = _stream.Read(_buffer, _end, _buffer.Length - _end);
            if (read == 0) { _eof = true; break; }
            _end += read;
        }
    }

    private int Cut(ReadOnlySpan<byte> data)
    {
        if (data.Length <= _parameters.Min) return data.Length;
        int max = Math.Min(data.Length, _parameters.Max);
        int normal = Math.Min(max, _parameters.Avg);
        ulong hash = 0;
        int i = _parameters.Min;
        for (; i < normal; i++)
        {
            hash = (hash << 1) + Gear[data[i]];
            if ((hash & _strictMask) == 0) return i + 1;
        }
        for (; i < max; i++)
        {
            hash = (hash << 1) + Gear[data[i]];
            if ((hash & _looseMask) == 0) return i + 1;
        }
        return max;
    }

    private static ulong[] CreateGear()
    {
        // A fixed splitmix64 sequence: publisher and updater must cut the same bytes the same way.
        var table = new ulong[256];
        ulong seed = 0x4C616E73614E6978;
        for (int i = 0; i < table.Length; i++)
        {
            ulong z = seed += 0x9E3779B97F4A7C15;
            z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9;
            z = (z ^ (z >> 27)) * 0x94D049BB133111EB;
            table[i] = z ^ (z >> 31);
        }
        return table;
    }
}
