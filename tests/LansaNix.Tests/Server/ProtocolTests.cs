using System.Reflection;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace LansaNix.Tests.Server;

/// <summary>
/// The protocol classes (Romsg, Velrozo.Proto, Norviro, EZ, Clientromsg, Tencent.IM, MapProto): every
/// file descriptor builds with its whole import chain, every message class finds its own descriptor,
/// and a message of each file survives a write and a parse.
/// </summary>
public class ProtocolTests
{
    private static readonly Assembly Server = typeof(Romsg.MGSceneReflection).Assembly;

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
        Assert.Contains(files, f => f.Name == "MG_DB_Increment.proto");
        var messages = Server.GetTypes().Where(t => typeof(IMessage).IsAssignableFrom(t) && !t.IsAbstract).ToList();
        Assert.All(messages, t =>
        {
            var d = (MessageDescriptor?)t.GetProperty("Descriptor", BindingFlags.Public | BindingFlags.Static)?.GetValue(null);
            Assert.Equal(t, d?.ClrType);
        });
    }

    [Fact]
    public void AMessageOfEachFileRoundTrips()
    {
        foreach (var file in Files())
        {
            var d = file.MessageTypes.FirstOrDefault(m => m.ClrType != null && m.Fields.InDeclarationOrder().Count > 0);
            if (d == null) continue;
            var message = (IMessage)Activator.CreateInstance(d.ClrType)!;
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
            Assert.True(message.Equals(back), $"{d.FullName} changed in a round trip");
        }
    }
}
