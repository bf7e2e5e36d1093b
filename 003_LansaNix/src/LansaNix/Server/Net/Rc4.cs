/*
 * RC4 stream cipher: the constructor scrambles a 256-byte permutation from the key, and Process
 * XORs data in place, keeping _i and _j so successive calls continue one keystream.
 */
namespace LansaNix.Server.Net;

public sealed class Rc4
{
    private readonly byte[] _s = new byte[256];
    private int _i, _j;

    public Rc4(ReadOnlySpan<byte> key)
    {
        for (int index = 0; index < 256; index++)
        {
            _s[index] = (byte)index;
        }
        for (int index = 0, j = 0; index < 256; index++)
        {
            // The key must be non-empty, because of the modulo by key.Length; a shorter key
            // repeats cyclically.
            j = (j + _s[index] + key[index % key.Length]) & 0xFF;
            (_s[index], _s[j]) = (_s[j], _s[index]);
        }
    }

    public void Process(Span<byte> data)
    {
        for (int index = 0; index < data.Length; index++)
        {
            _i = (_i + 1) & 0xFF;
            _j = (_j + _s[_i]) & 0xFF;
            (_s[_i], _s[_j]) = (_s[_j], _s[_i]);
            // The same XOR both encrypts and decrypts.
            data[index] ^= _s[(_s[_i] + _s[_j]) & 0xFF];
        }
    }
}
