using System.Runtime.InteropServices;
using KeraLua;

namespace LansaNix.DataExport;

/// <summary>
/// Turns the client's script chunks (<c>*.lua.bytes</c>) into Lua 5.4 binary chunks (<c>.luac</c>) that the
/// exporters load. Only chunks that are plain Lua are read: 5.4 bytecode as it is, source compiled to
/// bytecode. Any other chunk is counted as failed.
/// </summary>
public static class LuaChunkDecoder
{
    private const string Suffix = ".lua.bytes";

    /// <summary>
    /// Writes every <c>*.lua.bytes</c> under <paramref name="src"/> as <c>.luac</c> under the same relative path in
    /// <paramref name="dst"/>. A chunk that cannot be read is reported through <paramref name="onError"/>.
    /// </summary>
    public static (int Chunks, int Failed) DecodeTree(string src, string dst, Action<string>? onError = null, Action<int, int>? progress = null)
    {
        string[] files = Directory.GetFiles(src, "*" + Suffix, SearchOption.AllDirectories);
        int chunks = 0, failed = 0;
        using var lua = new Lua(openLibs: false);
        foreach (string file in files)
        {
            string name = Path.GetRelativePath(src, file).Replace('\\', '/');
            byte[] chunk = File.ReadAllBytes(file);
            string error = "";
            byte[]? binary = Decode(chunk) ? chunk : Compile(lua, chunk, name, out error);
            if (binary is null)
            {
                failed++;
                onError?.Invoke($"{name}: {error}");
            }
            else
            {
                string target = Path.Combine(dst, name[..^Suffix.Length] + ".luac");
                Directory.CreateDirectory(Path.GetDirectoryName(target)!);
                File.WriteAllBytes(target, binary);
                chunks++;
            }
            progress?.Invoke(chunks + failed, files.Length);
        }
        return (chunks, failed);
    }

    /// <summary>
    /// Decodes one chunk in place. A plain Lua 5.4 binary chunk needs nothing undone and is left as it is;
    /// true when the chunk is one.
    /// </summary>
    public static bool Decode(byte[] chunk) => chunk is [0x1B, (byte)'L', (byte)'u', (byte)'a', 0x54, ..];

    /// <summary>Compiles a source chunk to a binary chunk; null, with the compiler's message, when it is not Lua source.</summary>
    private static byte[]? Compile(Lua lua, byte[] chunk, string name, out string error)
    {
        if (lua.LoadBuffer(chunk, "=" + name, "t") != LuaStatus.OK)
        {
            error = lua.ToString(-1) ?? "";
            lua.Pop(1);
            return null;
        }
        using var binary = new MemoryStream();
        lua.Dump((_, part, size, _) =>
        {
            byte[] bytes = new byte[(int)size];
            Marshal.Copy(part, bytes, 0, bytes.Length);
            binary.Write(bytes);
            return 0;
        }, IntPtr.Zero, false);
        lua.Pop(1);
        error = "";
        return binary.ToArray();
    }
}
