// Stand-in for the game client's connection to one of the server's gates (the micro gate or the game gate),
// written from the server's side of it (GateListener, VelrozoChannel, GateCrypto, MicroGateServer, GameGateServer):
//   frame: int32 LE size (index + body), uint16 LE index, body;
//   handshake: 1 -> 10 EncryptToken, then 2 EncryptKeyString (EncryptKey with the session key and that token,
//   RSA-OAEP-SHA1 under the server's gate key) -> 11; from frame 2 on both ways are zlib + RC4 (StreamConvertor).
using System.Buffers.Binary;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading.Channels;
using Google.Protobuf;
using LansaNix.Server.Net;
using Velrozo.Proto;

namespace LansaNix.Stubs.Client;

/// <summary>One frame from a gate; a null body means the gate closed the connection.</summary>
internal sealed record Frame(GateConnection Gate, ushort Index, byte[]? Body);

internal sealed class GateConnection : IAsyncDisposable
{
    private const int MaxFrame = 1024 * 1024;

    private readonly Socket _socket;
    private readonly ChannelWriter<Frame> _inbox;
    private readonly MemoryStream _pending = new();
    private StreamConvertor? _convertor;
    private Task _reader = Task.CompletedTask;

    private GateConnection(string name, Socket socket, ChannelWriter<Frame> inbox)
    {
        Name = name;
        _socket = socket;
        _inbox = inbox;
    }

    /// <summary>"micro" or "game".</summary>
    public string Name { get; }

    /// <summary>Connects to host:port, runs the encryption handshake, then hands every frame to the inbox.</summary>
    public static async Task<GateConnection> OpenAsync(string name, string address, RSA gateKey, ChannelWriter<Frame> inbox)
    {
        int colon = address.LastIndexOf(':');
        string host = address[..colon].Trim('[', ']');
        int port = int.Parse(address[(colon + 1)..]);
        Socket socket = new(SocketType.Stream, ProtocolType.Tcp) { NoDelay = true };
        await socket.ConnectAsync(host, port);
        GateConnection gate = new(name, socket, inbox);
        await gate.SendAsync(1, new Velrozo.Proto.Void());
        long token = EncryptToken.Parser.ParseFrom(await gate.ReadFrameAsync(10)).Token;
        byte[] key = RandomNumberGenerator.GetBytes(16);
        byte[] sealedKey = gateKey.Encrypt(new EncryptKey { Key = ByteString.CopyFrom(key), Token = token }.ToByteArray(), RSAEncryptionPadding.OaepSHA1);
        await gate.SendAsync(2, new EncryptKeyString { KeyString = ByteString.CopyFrom(sealedKey) });
        // The gate switches both ways after frame 2: its ack already comes converted.
        gate._convertor = new StreamConvertor(key);
        await gate.ReadFrameAsync(11);
        gate._reader = Task.Run(gate.ReadLoopAsync);
        return gate;
    }

    public Task SendAsync(ushort index, IMessage message) => SendAsync(index, message.ToByteArray());

    public async Task SendAsync(ushort index, byte[] body)
    {
        byte[] frame = new byte[6 + body.Length];
        BinaryPrimitives.WriteInt32LittleEndian(frame, body.Length + 2);
        BinaryPrimitives.WriteUInt16LittleEndian(frame.AsSpan(4), index);
        body.CopyTo(frame.AsSpan(6));
        byte[] packet = _convertor?.ConvertOutput(frame) ?? frame;
        for (int sent = 0; sent < packet.Length;)
        {
            sent += await _socket.SendAsync(packet.AsMemory(sent), SocketFlags.None);
        }
    }

    /// <summary>Reads until one whole frame is there; it has to be the expected handshake step.</summary>
    private async Task<byte[]> ReadFrameAsync(ushort expected)
    {
        while (true)
        {
            if (TakeFrame() is { } frame)
            {
                return frame.Index == expected ? frame.Body!
                    : throw new InvalidDataException($"{Name} gate answered the handshake with frame {frame.Index}, not {expected}");
            }
            if (!await ReceiveAsync())
            {
                throw new IOException($"{Name} gate closed the connection during the handshake");
            }
        }
    }

    private async Task ReadLoopAsync()
    {
        try
        {
            while (await ReceiveAsync())
            {
                while (TakeFrame() is { } frame)
                {
                    await _inbox.WriteAsync(frame);
                }
            }
        }
        catch (Exception e) when (e is SocketException or ObjectDisposedException or IOException)
        {
        }
        await _inbox.WriteAsync(new Frame(this, 0, null));
    }

    /// <summary>One receive into the staging buffer, inflated once the session is encrypted; false at the end.</summary>
    private async Task<bool> ReceiveAsync()
    {
        byte[] buffer = new byte[16384];
        int read = await _socket.ReceiveAsync(buffer, SocketFlags.None);
        if (read == 0)
        {
            return false;
        }
        _pending.Position = _pending.Length;
        _pending.Write(_convertor is null ? buffer.AsSpan(0, read) : _convertor.ConvertInput(buffer.AsSpan(0, read)));
        return true;
    }

    private Frame? TakeFrame()
    {
        byte[] staging = _pending.GetBuffer();
        int available = (int)_pending.Length;
        if (available < 4)
        {
            return null;
        }
        int size = BinaryPrimitives.ReadInt32LittleEndian(staging);
        if (size is < 2 or > MaxFrame)
        {
            throw new InvalidDataException($"bad frame size {size} from the {Name} gate");
        }
        if (available < 4 + size)
        {
            return null;
        }
        Frame frame = new(this, BinaryPrimitives.ReadUInt16LittleEndian(staging.AsSpan(4)), staging.AsSpan(6, size - 2).ToArray());
        Buffer.BlockCopy(staging, 4 + size, staging, 0, available - 4 - size);
        _pending.SetLength(available - 4 - size);
        return frame;
    }

    public async ValueTask DisposeAsync()
    {
        try
        {
            _socket.Shutdown(SocketShutdown.Both);
        }
        catch (SocketException)
        {
        }
        _socket.Dispose();
        await _reader;
    }
}
