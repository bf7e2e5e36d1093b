// Stand-in game client (ro3): the message table it names game messages by, the exported msgtable.tsv
// (id TAB name TAB request TAB response) that the server's MsgCatalog reads, or the game folder's own
// table script (m(id, "name", "request", "response") lines), matched to the linked protocol types.
using System.Reflection;
using System.Text.RegularExpressions;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace LansaNix.Stubs.Client;

internal sealed class MsgTable
{
    public sealed record Entry(uint Id, string Name, string RequestName, string ResponseName);

    public static readonly MsgTable Empty = new();

    private readonly Dictionary<uint, Entry> _entries = [];

    // Message classes by their own name: a descriptor is built only for the classes a looked-up name could be, since
    // building them all takes seconds.
    private static readonly Lazy<ILookup<string, Type>> Types = new(() => typeof(MsgTable).Assembly.GetTypes()
        .Where(t => typeof(IMessage).IsAssignableFrom(t) && !t.IsAbstract).ToLookup(t => t.Name));

    public static MsgTable Load(string path)
    {
        MsgTable table = new();
        foreach (string line in File.ReadLines(path))
        {
            string[] parts = line.Split('\t');
            if (Regex.Match(line, @"^m\((\d+), ""([^""]*)"", (?:""([^""]*)""|nil), (?:""([^""]*)""|nil)\)") is { Success: true } m)
            {
                parts = [m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value, m.Groups[4].Value];
            }
            if (parts.Length >= 4 && uint.TryParse(parts[0], out uint id))
            {
                table._entries[id] = new Entry(id, parts[1], parts[2], parts[3]);
            }
        }
        return table;
    }

    public Entry? Get(uint id) => _entries.GetValueOrDefault(id);

    public MessageDescriptor? Type(string fullName) => Types.Value[fullName[(fullName.LastIndexOf('.') + 1)..]]
        .Select(t => t.GetProperty("Descriptor", BindingFlags.Static | BindingFlags.Public)?.GetValue(null) as MessageDescriptor)
        .FirstOrDefault(d => d?.FullName == fullName);
}
