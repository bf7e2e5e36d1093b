using System.Reflection;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace LansaNix.Tests.Server;

/// <summary>
/// The protocol classes (Romsg, Velrozo.Proto, Norviro, EZ, Clientromsg, Tencent.IM, MapProto): every
/// file descriptor builds with its whole import chain, every message class finds its own descriptor,
/// a message of each file survives a write and a parse, and each message with a top-level increment
/// syncs into it.
/// </summary>
public class ProtocolTests
{
    /// <summary>
    /// Every protocol class is looked up in the assembly that holds Romsg.
    /// </summary>
    private static readonly Assembly Server = typeof(Romsg.MGSceneReflection).Assembly;

    /// <summary>
    /// Generated protobuf code puts each file's descriptor on a static class named after the file
    /// with "Reflection" added; reflection sees a static class as abstract and sealed.
    /// </summary>
    private static IEnumerable<FileDescriptor> Files() => Server.GetTypes()
        .Where(t => t.IsAbstract && t.IsSealed && t.Name.EndsWith("Reflection"))
        .Select(t => t.GetProperty("Descriptor", BindingFlags.Public | BindingFlags.Static))
        .Where(p => p?.PropertyType == typeof(FileDescriptor))
        .Select(p => (FileDescriptor)p!.GetValue(null)!);

    [Fact]
    public void EveryDescriptorLoadsAndEveryMessageFindsItsOwn()
    {
        var files = Files().ToList();
        Assert.All(files, Assert.NotNull);
        // A file that is known to exist confirms that the scan found the generated classes at all.
        Assert.Contains(files, f => f.Name == "MG_DB_Increment.proto");
        var messages = Server.GetTypes().Where(t => typeof(IMessage).IsAssignableFrom(t) && !t.IsAbstract).ToList();
        Assert.All(messages, t =>
        {
            var d = (MessageDescriptor?)t.GetProperty("Descriptor", BindingFlags.Public | BindingFlags.Static)?.GetValue(null);
            // Each class's own descriptor has to map back to that same class.
            Assert.Equal(t, d?.ClrType);
        });
    }

    [Fact]
    public void AMessageOfEachFileRoundTrips()
    {
        foreach (var file in Files())
        {
            // The first message that has a class and at least one field; files with none are
            // skipped.
            var d = file.MessageTypes.FirstOrDefault(m => m.ClrType != null && m.Fields.InDeclarationOrder().Count > 0);
            if (d == null) continue;
            var message = (IMessage)Activator.CreateInstance(d.ClrType)!;
            // Repeated, map and oneof fields stay empty, and enum and message fields keep their
            // defaults; a oneof member would clear its siblings.
            foreach (var f in d.Fields.InDeclarationOrder().Where(f => !f.IsRepeated && !f.IsMap && f.RealContainingOneof == null))
            {
                object? value = f.FieldType switch
                {
                    FieldType.Int32 or FieldType.SInt32 or FieldType.SFixed32 => 7,
                    FieldType.Int64 or FieldType.SInt64 or FieldType.SFixed64 => 7L,
                    FieldType.UInt32 or FieldType.Fixed32 => 7u,
                    FieldType.UInt64 or FieldType.Fixed64 => 7ul,
                    FieldType.Bool => true,
                    FieldType.String => "x",
                    FieldType.Bytes => ByteString.CopyFromUtf8("x"),
                    FieldType.Double => 1.5,
                    FieldType.Float => 1.5f,
                    _ => null,
                };
                if (value != null) f.Accessor.SetValue(message, value);
            }
            var back = d.Parser.ParseFrom(message.ToByteArray());
            // Equals compares every field, so any value lost or changed in the write and parse
            // fails here.
            Assert.True(message.Equals(back), $"{d.FullName} changed in a round trip");
        }
    }

    /// <summary>
    /// CharacterService.SyncAsync sends AutoSync's diff of a message as its &lt;Name&gt;Increment (field N
    /// as N*10, version and sync flag as 1 and 2): for every such pair, a full sync and a change sync of
    /// filled messages (same map keys, other values, so nested increments are diffed too) must go through.
    /// </summary>
    [Fact]
    public void EveryMessageWithATopLevelIncrementSyncsIntoIt()
    {
        static MessageDescriptor Descriptor(Type t) => (MessageDescriptor)t.GetProperty("Descriptor", BindingFlags.Public | BindingFlags.Static)!.GetValue(null)!;
        // Gives a field a value that depends on n; for example, n = 2 gives 2, "v2" or false, and
        // n = 3 gives 3, "v3" or true.
        static object? Value(FieldDescriptor f, int n, int depth) => f.FieldType switch
        {
            FieldType.Int32 or FieldType.SInt32 or FieldType.SFixed32 => n,
            FieldType.Int64 or FieldType.SInt64 or FieldType.SFixed64 => (long)n,
            FieldType.UInt32 or FieldType.Fixed32 => (uint)n,
            FieldType.UInt64 or FieldType.Fixed64 => (ulong)n,
            FieldType.Bool => n % 2 == 1,
            FieldType.String => "v" + n,
            FieldType.Bytes => ByteString.CopyFromUtf8("v" + n),
            FieldType.Double => (double)n,
            FieldType.Float => (float)n,
            FieldType.Enum => Enum.ToObject(f.EnumType.ClrType!, f.EnumType.Values[^1].Number),
            FieldType.Message when depth < 3 => Fill((IMessage)Activator.CreateInstance(f.MessageType.ClrType!)!, n, depth + 1),
            _ => null,
        };
        static IMessage Fill(IMessage m, int n, int depth)
        {
            foreach (var f in m.Descriptor.Fields.InDeclarationOrder().Where(f => f.RealContainingOneof == null))
            {
                if (f.IsMap)
                {
                    // Each map gets one entry under a key built from 1, so two fills share their
                    // keys and differ only in values, and nested increments get diffed.
                    if (Value(f.MessageType.FindFieldByNumber(1), 1, depth) is { } k && Value(f.MessageType.FindFieldByNumber(2), n, depth) is { } v)
                        ((System.Collections.IDictionary)f.Accessor.GetValue(m))[k] = v;
                }
                else if (Value(f, n, depth) is { } v)
                {
                    if (f.IsRepeated) ((System.Collections.IList)f.Accessor.GetValue(m)).Add(v); else f.Accessor.SetValue(m, v);
                }
            }
            return m;
        }
        // A pair is a message whose "<Name>Increment" type exists and has "version" as field 1.
        var synced = Server.GetTypes().Where(t => typeof(IMessage).IsAssignableFrom(t) && !t.IsAbstract
            && Server.GetType(t.FullName + "Increment") is { } inc && Descriptor(inc).FindFieldByNumber(1)?.Name == "version").ToList();
        // A known pair confirms that the scan found any at all.
        Assert.Contains(synced, t => t == typeof(Romsg.DBGenre));
        Assert.All(synced, t =>
        {
            IMessage New(int n) => Fill((IMessage)Activator.CreateInstance(t)!, n, 0);
            // A full sync at version 1 must go through without throwing.
            LansaNix.Server.Game.AutoSync.Full(New(2), 1);
            // Fills with 2 and with 3 differ in every scalar, so a change set is expected unless
            // the message has no fields.
            var changes = LansaNix.Server.Game.AutoSync.Changes(New(2), New(3), 2);
            Assert.True(changes != null || Descriptor(t).Fields.InDeclarationOrder().Count == 0, $"{t.Name}: no changes");
        });
    }
}
