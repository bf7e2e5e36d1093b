using System.IO.Compression;
using ICSharpCode.SharpZipLib.Zip.Compression;

namespace LansaNix.Server.Net;

/// <summary>A session's two mirrored directions: RC4 plus zlib, with one deflate stream and
/// one inflate stream kept for the whole connection. The outbound buffer is reset at the
/// start of every packet.</summary>
public sealed class StreamConvertor
{
    private readonly Rc4 _decrypt, _encrypt;
    private readonly ZLibStream _deflater;
    private readonly Inflater _inflater = new(noHeader: false); // zlib, two-byte header
    private readonly MemoryStream _packed = new();
    private readonly byte[] _inScratch = new byte[16384];

    public StreamConvertor(byte[] sessionKey)
    {
        _decrypt = new Rc4(sessionKey);
        // Same key, separate instances: each direction advances its own keystream position.
        _encrypt = new Rc4(sessionKey);
        // leaveOpen keeps _packed usable while the deflater's history spans every packet.
        _deflater = new ZLibStream(_packed, CompressionLevel.Optimal, leaveOpen: true);
    }

    /// <summary>Encrypted and deflated bytes into plaintext frames.</summary>
    public byte[] ConvertInput(ReadOnlySpan<byte> received)
    {
        BeginInput(received);
        using var frames = new MemoryStream();
        while (ReadInput() is { IsEmpty: false } inflated)
        {
            frames.Write(inflated);
        }
        return frames.ToArray();
    }

    /// <summary>Decrypts one receive's worth of ciphertext and hands it to the inflater.
    /// The caller drains the inflater with ReadInput until it runs dry.</summary>
    public void BeginInput(ReadOnlySpan<byte> received)
    {
        // Copied because decryption is in place and the inflater keeps reading this array until it
        // is drained.
        byte[] ciphertext = received.ToArray();
        _decrypt.Process(ciphertext);
        _inflater.SetInput(ciphertext);
    }

    /// <summary>The next run of inflated plaintext, empty once the last BeginInput is drained.</summary>
    public ReadOnlySpan<byte> ReadInput()
    {
        do
        {
            int inflated = _inflater.Inflate(_inScratch);
            if (inflated > 0)
            {
                return _inScratch.AsSpan(0, inflated);
            }
            // Needing input means this receive is used up, and finished means the zlib stream
            // ended.
            if (_inflater.IsNeedingInput || _inflater.IsFinished)
            {
                return [];
            }
        }
        while (!_inflater.IsNeedingDictionary);
        // Preset dictionaries are not supported, so such a stream is rejected.
        throw new InvalidDataException("zlib stream wants a preset dictionary");
    }

    /// <summary>One outbound packet: zlib with a sync flush, then the outbound keystream.</summary>
    public byte[] ConvertOutput(ReadOnlySpan<byte> frames)
    {
        using var destination = new MemoryStream();
        ConvertOutput(frames, destination);
        return destination.ToArray();
    }

    public void ConvertOutput(ReadOnlySpan<byte> frames, Stream destination)
    {
        // Only this packet's bytes are kept, while the compression history carries over.
        _packed.SetLength(0);
        _deflater.Write(frames);
        // The flush ends the packet on a byte boundary, so the peer can inflate it without the
        // stream closing.
        _deflater.Flush();
        // Encrypted in place in the backing array, with no copy.
        Span<byte> packet = _packed.GetBuffer().AsSpan(0, (int)_packed.Length);
        _encrypt.Process(packet);
        destination.Write(packet);
    }
}
