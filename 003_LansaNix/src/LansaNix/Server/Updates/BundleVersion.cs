/*
 * Extracts the informational version string from a file without running it. Read first treats the
 * file as a plain assembly. Failing that, it scans for the signature bytes, takes the manifest
 * offset stored just before them, walks the manifest to the named entry, copies that entry into
 * memory (inflating it if compressed) and reads the version attribute from its metadata. Every
 * helper sets Position before reading the shared FileStream.
 */
using System.Buffers.Binary;
using System.IO.Compression;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Text;

namespace LansaNix.Server.Updates;

/// <summary>
/// Reads the version out of a single-file bundle without executing it. The
/// version is the assembly's informational version, so it is locatable
/// without a runtime.
/// </summary>
public static class BundleVersion
{
	/// <summary>
	/// Cap on both the stored and the inflated size of an entry: 256 × 1024 × 1024 = 268,435,456
	/// bytes, and larger entries yield null.
	/// </summary>
	private const long AssemblyMax = 256L * 1024 * 1024;
	internal static readonly byte[] Signature =
	[
		0x8b, 0x12, 0x02, 0xb9, 0x6a, 0x61, 0x20, 0x38,
		0x72, 0x7b, 0x93, 0x02, 0x14, 0xd7, 0xa0, 0x32,
		0x13, 0xf5, 0xb9, 0xe6, 0xef, 0xae, 0x33, 0x18,
		0xee, 0x3b, 0x2d, 0xce, 0x24, 0xb3, 0x6a, 0xae,
	];

	public static string? Read(string file, string assembly = "LansaNix.Server.dll")
	{
		using var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read);
		try
		{
			// A file that is the assembly itself is read as it is: it holds the signature as its own
			// constant, which is no bundle manifest. Else the bundle's manifest is looked for.
			if (InformationalVersion(stream) is { } own)
				return own;
			var manifest = FindManifest(stream);
			if (manifest is null)
				return null;
			using var payload = Entry(stream, manifest.Value, assembly);
			return payload is null ? null : InformationalVersion(payload);
		}
		catch (Exception ex) when (ex is EndOfStreamException or InvalidDataException or FormatException)
		{
			return null;
		}
	}

	private static long? FindManifest(FileStream stream)
	{
		// The eight bytes before the signature hold the offset of the manifest.
		var signature = Find(stream, Signature);
		// Covers both a missing signature (-1) and a match too near the start to have eight bytes
		// before it.
		if (signature < 8)
			return null;
		Span<byte> reversed = stackalloc byte[8];
		stream.Position = signature - 8;
		stream.ReadExactly(reversed);
		var offset = BitConverter.ToInt64(reversed);
		// The offset must point strictly inside the file, so zero, negative or past-end values
		// give null.
		return offset > 0 && offset < stream.Length ? offset : null;
	}

	private static long Find(Stream stream, byte[] pattern)
	{
		const int window = 1024 * 1024;
		var buffer = new byte[window];
		long start = 0;
		stream.Position = 0;
		while (true)
		{
			var filled = 0;
			while (filled < buffer.Length)
			{
				var read = stream.Read(buffer, filled, buffer.Length - filled);
				if (read == 0)
					break;
				filled += read;
			}
			var at = buffer.AsSpan(0, filled).IndexOf(pattern);
			if (at >= 0)
				return start + at;
			// A window that was not filled means the end of the stream was reached with no match.
			if (filled < buffer.Length)
				return -1;
			// Windows overlap by the pattern length minus one, so a match that straddles a
			// boundary is still found; with a full 1,048,576-byte window and the 32-byte
			// signature, the next window starts 1,048,545 bytes later.
			start += filled - (pattern.Length - 1);
			stream.Position = start;
		}
	}

	/// <summary>Returns one embedded assembly's decompressed image, stream-copied through.</summary>
	private static MemoryStream? Entry(FileStream stream, long manifest, string name)
	{
		stream.Position = manifest;
		using var reader = new BinaryReader(stream, Encoding.UTF8, leaveOpen: true);
		// The first value sets the layout: at 2 or more, four Int64 values and a flags field
		// follow the header, and at 6 or more, each entry also carries a compressed size.
		var resources = reader.ReadUInt32();
		reader.ReadUInt32();
		var count = reader.ReadInt32();
		reader.ReadString();
		if (resources >= 2)
			for (var i = 0; i < 4; i++)
				reader.ReadInt64();
		if (resources >= 2)
			reader.ReadUInt64(); // flags
		// Iteration stops at 10000 entries, whatever count claims.
		for (var i = 0; i < count && i < 10000; i++)
		{
			var offset = reader.ReadInt64();
			var size = reader.ReadInt64();
			var compressed = resources >= 6 ? reader.ReadInt64() : 0;
			reader.ReadByte(); // resource type
			var resource = reader.ReadString();
			if (!string.Equals(resource, name, StringComparison.Ordinal))
				continue;
			// A compressed size of zero means the entry is stored as is, so its plain size is what
			// is read.
			var stored = compressed > 0 ? compressed : size;
			if (offset < 0 || size <= 0 || size > AssemblyMax || stored > AssemblyMax || offset + stored > stream.Length)
				return null;
			var image = new byte[stored];
			stream.Position = offset;
			stream.ReadExactly(image);
			if (compressed == 0)
				return new MemoryStream(image, writable: false);
			var output = new MemoryStream();
			using var deflate = new DeflateStream(new MemoryStream(image), CompressionMode.Decompress);
			var chunk = new byte[81920];
			int read;
			while ((read = deflate.Read(chunk, 0, chunk.Length)) > 0)
			{
				// Inflated output may not exceed the declared size; with size 1000, a chunk that
				// would take the output from 990 to 1070 bytes returns null.
				if (output.Length + read > size)
					return null;
				output.Write(chunk, 0, read);
			}
			output.Position = 0;
			return output;
		}
		return null;
	}

	/// <summary>
	/// Reads <c>AssemblyInformationalVersionAttribute</c> without loading the
	/// assembly, purely from its metadata.
	/// </summary>
	private static string? InformationalVersion(Stream assembly)
	{
		// The image is always read from offset zero, wherever earlier steps left Position.
		assembly.Position = 0;
		try
		{
			// LeaveOpen keeps the caller's stream usable and leaves its disposal to the caller.
			using var pe = new PEReader(assembly, PEStreamOptions.LeaveOpen);
			if (!pe.HasMetadata)
				return null;
			var md = pe.GetMetadataReader();
			if (!md.IsAssembly)
				return null;
			foreach (var handle in md.GetAssemblyDefinition().GetCustomAttributes())
			{
				var attribute = md.GetCustomAttribute(handle);
				// Only the simple type name is compared, not its namespace.
				if (AttributeName(md, attribute) != "AssemblyInformationalVersionAttribute")
					continue;
				var reader = md.GetBlobReader(attribute.Value);
				// Prolog, then one fixed (System.String) constructor argument.
				if (reader.ReadUInt16() != 0x0001)
					return null;
				return reader.ReadSerializedString();
			}
			return null;
		}
		catch (BadImageFormatException)
		{
			// Input that is not a PE image yields null, which lets Read fall through to the
			// manifest search.
			return null;
		}
	}

	private static string? AttributeName(MetadataReader md, CustomAttribute attribute)
	{
		// The constructor is a MethodDefinition when the attribute type is defined in this module
		// and a MemberReference when it comes from elsewhere; in both cases its declaring type is
		// taken.
		var type = attribute.Constructor.Kind switch
		{
			HandleKind.MethodDefinition =>
				(EntityHandle)md.GetMethodDefinition((MethodDefinitionHandle)attribute.Constructor).GetDeclaringType(),
			HandleKind.MemberReference =>
				md.GetMemberReference((MemberReferenceHandle)attribute.Constructor).Parent,
			_ => default,
		};
		// Parents other than type definitions or references give null and so never match.
		return type.Kind switch
		{
			HandleKind.TypeDefinition => md.GetString(md.GetTypeDefinition((TypeDefinitionHandle)type).Name),
			HandleKind.TypeReference => md.GetString(md.GetTypeReference((TypeReferenceHandle)type).Name),
			_ => null,
		};
	}
}
