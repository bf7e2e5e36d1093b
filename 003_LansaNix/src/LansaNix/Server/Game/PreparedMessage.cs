using Google.Protobuf;
using Google.Protobuf.Reflection;
using Velrozo.Proto;
using LansaNix.Server.Net;

namespace LansaNix.Server.Game;

/// <summary>
/// A game push serialized once rather than once per recipient. The raid already does this by
/// hand for the identical per-role lines and rank rows of a 50-member party; this is the same
/// move for every payload that fans out to several sessions, so a party's score lands as one
/// serialization and a frame copy per member instead of fifty serializations.
/// </summary>
public sealed class PreparedMessage
{
    public PreparedMessage(uint msgId, IMessage message)
    {
        MsgId = msgId;
        Type = message.Descriptor;
        Body = message.ToByteArray();
        // Inner payload is a 4-byte message id followed by the body, e.g. a 10-byte body gives 14
        // bytes.
        var inner = new byte[4 + Body.Length];
        // BitConverter uses the machine byte order, little-endian on the usual .NET targets.
        BitConverter.TryWriteBytes(inner, msgId);
        Body.CopyTo(inner, 4);
        // All three byte forms are built once here, so each send only copies the finished frame.
        Envelope = new EntityMessage { Parameters = Google.Protobuf.ByteString.CopyFrom(inner) }.ToByteArray();
        Frame = VelrozoChannel.Frame(GameGateServer.EntityMessageOut, Envelope);
    }

    /// <summary>The bare message id. The C# builder and Lua's SendMessage both prepend it.</summary>
    public uint MsgId { get; }
    public MessageDescriptor Type { get; }
    public byte[] Body { get; }

    /// <summary>
    /// Serialized <c>EntityMessage</c>. This is genesis's own shape for every game-tagged
    /// frame, including the ones modules keep hand-building, so a prepared frame is
    /// byte-identical to a plain send and the two are interchangeable at the receiver.
    /// </summary>
    public byte[] Envelope { get; }

    /// <summary>Envelope wrapped for the wire - genesis's <c>write_message</c> shape.</summary>
    public byte[] Frame { get; }
}
