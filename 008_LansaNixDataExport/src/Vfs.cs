/*
 * Resolves asset names to raw bytes under a vfs directory. The constructor loads the asset records
 * from assetmeta.data into two maps keyed by name hash. Extract and SourceFile hash a name with
 * LowerHash, check the second-read map before the first, and use the first record found. A record
 * whose FileHash equals its VfsHash points at a standalone bundle that is read whole; any other
 * record names a merged container, which ContainerFor parses once and caches with an open handle
 * until Dispose.
 */
using System.Buffers.Binary;
using System.Text;
using Microsoft.Win32.SafeHandles;

namespace LansaNix.DataExport;

/// <summary>
/// Reads assets by name hash from a vfs/ layout.
///
/// vfs/
///   assetmeta.data   two sections of fixed-size asset records
///   xx/&lt;hash&gt;.bundle   standalone chunk bundles
///   &lt;vfshash ^ dyn&gt;.bytes   merged containers; "RO3V", index offset:u64, index length:u64
/// </summary>
public sealed class Vfs : IDisposable
{
    private readonly string _dir;
    /// <summary>
    /// Records from the first section of assetmeta.data, keyed by Asset hash; each list keeps every
    /// record sharing that hash, in file order.
    /// </summary>
    private readonly Dictionary<ulong, List<Entry>> _bundles = new();
    /// <summary>
    /// Records from the second section; lookups check this map before _bundles.
    /// </summary>
    private readonly Dictionary<ulong, List<Entry>> _bytes = new();
    /// <summary>
    /// Parsed containers keyed by full path, compared case-insensitively, each holding its open
    /// handle.
    /// </summary>
    private readonly Dictionary<string, Container> _containers = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Each path is added before it is read, so a path whose read threw is listed too.
    /// </summary>
    public HashSet<string> FilesRead { get; } = new(StringComparer.OrdinalIgnoreCase);

    public Vfs(string vfsDir)
    {
        _dir = vfsDir;
        var s = Path.Combine(vfsDir, "assetmeta.data");
        FilesRead.Add(s);
        var d = File.ReadAllBytes(s);
        int o = 0;
        // The shared offset makes the second section start right after the first section's last
        // record, so the two calls must stay in this order.
        ReadSection(_bundles, d, ref o);
        ReadSection(_bytes, d, ref o);
    }

    public byte[]? Extract(string name)
    {
        ulong h = LowerHash(name);
        List<Entry>? es;
        if (!_bytes.TryGetValue(h, out es) && !_bundles.TryGetValue(h, out es)) return null;
        // Only the first record is used, even when several records share the hash.
        var e = es[0];

        Container c;
        (long off, int len) slice;
        // For FileHash 0x0123456789abcdef the path is 01/123456789abcdef.bundle: the folder comes
        // from the zero-padded 16-digit form, and the file name from the unpadded one.
        if (e.FileHash == e.VfsHash)
        {
            // standalone chunk bundle
            string f = Path.Combine(_dir, e.FileHash.ToString("x16")[..2], e.FileHash.ToString("x") + ".bundle");
            FilesRead.Add(f);
            return File.ReadAllBytes(f);
        }

        // Dyn is zero-extended, so the XOR changes only the low 16 bits of VfsHash.
        c = ContainerFor(Path.Combine(_dir, (e.VfsHash ^ e.Dyn).ToString("x") + ".bytes"));
        // A container that does not list FileHash yields null, not an exception.
        if (!c.Index.TryGetValue(e.FileHash, out slice)) return null;
        var b = new byte[slice.len];
        RandomAccess.Read(c.Handle, b, slice.off);
        return b;
    }

    public string? SourceFile(string name)
    {
        ulong h = LowerHash(name);
        List<Entry>? es;
        if (!_bytes.TryGetValue(h, out es) && !_bundles.TryGetValue(h, out es)) return null;
        var e = es[0];
        // Builds the same relative location Extract would read, with a forward slash, without
        // touching the disk.
        return e.FileHash == e.VfsHash
            ? e.FileHash.ToString("x16")[..2] + "/" + e.FileHash.ToString("x") + ".bundle"
            : (e.VfsHash ^ e.Dyn).ToString("x") + ".bytes";
    }

    // Whether the VFS index names the asset, whether or not its file is there
    public bool Has(string name)
    {
        ulong h = LowerHash(name);
        return _bytes.ContainsKey(h) || _bundles.ContainsKey(h);
    }

    public void Dispose()
    {
        // The cache is emptied, so a later Extract reopens and reparses any container it needs.
        foreach (var c in _containers.Values) c.Handle.Dispose();
        _containers.Clear();
    }

    // ---- internals --------------------------------------------------------

    /// <summary>Ordered end-exclusive reads need the next offset (or EOF at count) as the end.</summary>
    private Container ContainerFor(string file)
    {
        Container c;
        if (_containers.TryGetValue(file, out c)) return c;

        FilesRead.Add(file);
        var h = File.OpenHandle(file, FileMode.Open, FileAccess.Read);
        // header: magic(4) + index offset(8) + index len(8)
        Span<byte> hdr = stackalloc byte[24];
        RandomAccess.Read(h, hdr, 0);
        // Header bytes 4 to 7 are skipped; the index offset and length are little-endian at bytes
        // 8 and 16.
        if (Encoding.ASCII.GetString(hdr[..4]) != "RO3V") throw new InvalidDataException("bad magic " + file);
        long off = (long)BinaryPrimitives.ReadUInt64LittleEndian(hdr[8..]);
        // checked throws OverflowException for an index longer than int.MaxValue.
        int ilen = checked((int)BinaryPrimitives.ReadUInt64LittleEndian(hdr[16..]));

        var idx = new byte[ilen];
        RandomAccess.Read(h, idx, off);
        // Index layout: a u32 row count, that many 16-byte rows of (FileHash, data offset), then a
        // u64 end offset that bounds the last row.
        uint n = BinaryPrimitives.ReadUInt32LittleEndian(idx);
        var rows = new (ulong id, ulong o)[n];
        for (int k = 0; k < n; k++)
        {
            rows[k] = (BinaryPrimitives.ReadUInt64LittleEndian(idx.AsSpan(4 + k * 16)),
                       BinaryPrimitives.ReadUInt64LittleEndian(idx.AsSpan(12 + k * 16)));
        }
        ulong eof = BinaryPrimitives.ReadUInt64LittleEndian(idx.AsSpan(4 + (int)n * 16));

        // Rows may be stored in any order. Sorting by offset lets each length be the gap to the
        // next offset: offsets 100 and 250 with end 400 give lengths 150 and 150.
        var sorted = rows.OrderBy(e => e.o).ToArray();
        var map = new Dictionary<ulong, (long, int)>(sorted.Length);
        for (int k = 0; k < sorted.Length; k++)
        {
            ulong end = k + 1 < sorted.Length ? sorted[k + 1].o : eof;
            // A later row with the same id overwrites an earlier one. A gap above int.MaxValue, or
            // an end below its offset that wraps around, throws OverflowException.
            map[sorted[k].id] = ((long)sorted[k].o, checked((int)(end - sorted[k].o)));
        }

        c = new Container(h, map);
        _containers[file] = c;
        return c;
    }

    public static ulong LowerHash(string name)
    {
        // Only ASCII A to Z are lowered, so "README.TXT" and "readme.txt" hash alike, but
        // non-ASCII letters keep their case.
        var lower = name.ToCharArray();
        for (int k = 0; k < lower.Length; k++)
            if (lower[k] is >= 'A' and <= 'Z') lower[k] += (char)32;
        return Murmur64(Encoding.UTF8.GetBytes(lower));
    }

    /// <summary>MurmurHash3 x64 128-bit, first 64 bits.</summary>
    public static ulong Murmur64(ReadOnlySpan<byte> buf, ulong seed = 0)
    {
        ulong h = seed, s = seed;
        int len = buf.Length, nblock = len / 16;
        // Each 16-byte block is mixed into two lanes, h and s, which feed into each other.
        for (int k = 0; k < nblock; k++)
        {
            ulong k1 = BinaryPrimitives.ReadUInt64LittleEndian(buf.Slice(k * 16));
            ulong k2 = BinaryPrimitives.ReadUInt64LittleEndian(buf.Slice(k * 16 + 8));
            k1 *= 0x87c37b91114253d5; k1 = ulong.RotateLeft(k1, 31); k1 *= 0x4cf5ad432745937f; h ^= k1;
            h = ulong.RotateLeft(h, 27); h += s; h = h * 5 + 0x52dce729;
            k2 *= 0x4cf5ad432745937f; k2 = ulong.RotateLeft(k2, 33); k2 *= 0x87c37b91114253d5; s ^= k2;
            s = ulong.RotateLeft(s, 31); s += h; s = s * 5 + 0x38495ab5;
        }
        // The last len & 15 bytes are packed little-endian, bytes 8 to 14 into k2b and bytes 0 to
        // 7 into k1b. A 20-byte input gives one block and rem 4, so only k1b is used.
        var tail = buf[(nblock * 16)..];
        int rem = len & 15;
        ulong k1b = 0, k2b = 0;
        for (int i = Math.Min(rem, 15) - 1; i >= 8; i--) k2b ^= (ulong)tail[i] << ((i - 8) * 8);
        if (rem > 8) { k2b *= 0x4cf5ad432745937f; k2b = ulong.RotateLeft(k2b, 33); k2b *= 0x87c37b91114253d5; s ^= k2b; }
        for (int i = Math.Min(rem, 8) - 1; i >= 0; i--) k1b ^= (ulong)tail[i] << (i * 8);
        if (rem > 0) { k1b *= 0x87c37b91114253d5; k1b = ulong.RotateLeft(k1b, 31); k1b *= 0x4cf5ad432745937f; h ^= k1b; }

        // Both lanes absorb the length, are added into each other, and are finalized.
        h ^= (ulong)len; s ^= (ulong)len;
        h += s; s += h;
        h = Fmix(h); s = Fmix(s);
        return h + s;
    }

    /// <summary>
    /// Each xor-shift and multiply spreads every input bit across the whole 64-bit word.
    /// </summary>
    private static ulong Fmix(ulong k)
    {
        k ^= k >> 33; k *= 0xff51afd7ed558ccd;
        k ^= k >> 33; k *= 0xc4ceb9fe1a85ec53;
        k ^= k >> 33;
        return k;
    }

    private static void ReadSection(Dictionary<ulong, List<Entry>> map, byte[] d, ref int o)
    {
        // Layout: a u32 count, then count 27-byte records of Asset u64, LoadType byte, Dyn u16,
        // FileHash u64 and VfsHash u64, all little-endian. o ends just past the last record.
        uint n = BinaryPrimitives.ReadUInt32LittleEndian(d.AsSpan(o)); o += 4;
        for (uint i = 0; i < n; i++, o += 27)
        {
            var rec = d.AsSpan(o);
            var e = new Entry(
                BinaryPrimitives.ReadUInt64LittleEndian(rec),
                rec[8],
                BinaryPrimitives.ReadUInt16LittleEndian(rec[9..]),
                BinaryPrimitives.ReadUInt64LittleEndian(rec[11..]),
                BinaryPrimitives.ReadUInt64LittleEndian(rec[19..]));
            if (!map.TryGetValue(e.Asset, out var es))
                map[e.Asset] = es = new List<Entry>(1);
            es.Add(e);
        }
    }

    /// <summary>
    /// Index maps a FileHash to its byte offset and length inside the container file.
    /// </summary>
    private sealed record Container(SafeFileHandle Handle, Dictionary<ulong, (long Offset, int Length)> Index);

    public readonly record struct Entry(ulong Asset, byte LoadType, ushort Dyn, ulong FileHash, ulong VfsHash);
}
