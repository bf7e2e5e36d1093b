/*
 * Records each account's message traffic as JSON lines, with one file per day. The constructor
 * reads the mode from options: "off" or an empty value disables logging, "on" logs every account,
 * and anything else is taken as a comma-separated list of account names. The public record methods
 * check `Enabled` and push an `Entry` into a bounded channel. A single long-running loop drains
 * that channel, formats each entry and appends it to a dated file. Entries that arrive while the
 * channel is full are dropped and counted. `Dispose` completes the channel and waits up to five
 * seconds for the loop to finish.
 */
using System.Text;
using System.Text.Json;
using System.Threading.Channels;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Microsoft.Extensions.Options;

namespace LansaNix.Server.Game;

public sealed class TrafficLog : IDisposable
{
    public TrafficLog(IOptions<ServerOptions> options, MsgCatalog catalog)
    {
        _catalog = catalog;
        _dir = Path.Combine(options.Value.DataDir, "logs");
        // A null option counts as "off". Trimming makes a blank value empty, which also disables
        // logging.
        string mode = options.Value.TrafficLog?.Trim() ?? "off";
        if (mode.Equals("off", StringComparison.OrdinalIgnoreCase) || mode.Length == 0)
            return;
        _all = mode.Equals("on", StringComparison.OrdinalIgnoreCase);
        if (!_all)
            _accounts = mode.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToHashSet(StringComparer.OrdinalIgnoreCase);
        Directory.CreateDirectory(_dir);
        // With `DropWrite`, `TryWrite` never blocks the calling threads. The callback counts each
        // entry that is dropped.
        _queue = Channel.CreateBounded<Entry>(
            new BoundedChannelOptions(Capacity)
            {
                FullMode = BoundedChannelFullMode.DropWrite,
                SingleReader = true,
                SingleWriter = false,
            },
            _ => Interlocked.Increment(ref _dropped));
        // `LongRunning` gives the loop its own thread. `Unwrap` makes `_writerTask` complete when
        // the async loop ends, not when it first yields.
        _writerTask = Task.Factory.StartNew(() => WriteLoopAsync(_queue.Reader), CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default).Unwrap();
    }
    private readonly Task _writerTask = null!;

    public long Dropped => Interlocked.Read(in _dropped);

    private void Enqueue(in Entry entry) => _queue.Writer.TryWrite(entry);

    private async Task WriteLoopAsync(ChannelReader<Entry> reader)
    {
        StreamWriter? writer = null;
        string? day = null;
        try
        {
            // `WaitToReadAsync` returns false only after the writer is completed and the queue is
            // empty, which ends the loop.
            while (await reader.WaitToReadAsync().ConfigureAwait(false))
            {
                while (reader.TryRead(out Entry e))
                {
                    // The file name comes from the entry's timestamp, so the log rolls over at
                    // local midnight. Reopening an existing file appends to it.
                    string today = e.At.ToString("yyyyMMdd");
                    if (today != day)
                    {
                        writer?.Dispose();
                        writer = new StreamWriter(
                            new FileStream(Path.Combine(_dir, $"traffic-{today}.jsonl"), FileMode.Append, FileAccess.Write, FileShare.ReadWrite),
                            new UTF8Encoding(encoderShouldEmitUTF8Identifier: false), Capacity);
                        day = today;
                    }

                    // If 120 entries have been dropped and 100 reported, a DROPPED line with body
                    // 20 is written and 120 becomes the reported count. The line appears only when
                    // a later entry arrives.
                    long dropped = Interlocked.Read(in _dropped);
                    if (dropped != _reportedDropped)
                    {
                        writer!.WriteLine(
                            $"{{\"t\":\"{e.At:HH:mm:ss.fff}\",\"acc\":null,\"dir\":\"log\",\"id\":0,\"name\":\"DROPPED\",\"body\":{dropped - _reportedDropped}}}");
                        _reportedDropped = dropped;
                    }

                    writer!.WriteLine(Format(in e));
                }

                // The writer is flushed once per drained batch, not once per line.
                writer?.Flush();
            }
        }
        catch (Exception)
        {
        }
        finally
        {
            writer?.Dispose();
        }
    }

    private string Format(in Entry e)
    {
        string name;
        string body;
        // RPC entries hold "method\nargs", so the text is split at the first newline and the
        // arguments are serialized as a JSON string.
        if (e.Text != null && e.MsgId == 0)
        {
            int nl = e.Text.IndexOf('\n');
            name = e.Text[..nl];
            body = JsonSerializer.Serialize(e.Text[(nl + 1)..]);
        }
        else
        {
            name = _catalog.Name(e.MsgId);
            // Preset text takes priority, then protobuf JSON if a descriptor is present, then the
            // catalog description. A result that does not start like JSON is quoted, so "12 bytes"
            // becomes "\"12 bytes\"".
            body = e.Text ?? (e.Type is not null ? Parse(e.Type, e.Body) : _catalog.Describe(e.MsgId, e.Body));
            if (!body.StartsWith('{') && !body.StartsWith('"'))
                body = JsonSerializer.Serialize(body);
        }

        return
            $"{{\"t\":\"{e.At:HH:mm:ss.fff}\",\"acc\":{JsonSerializer.Serialize(e.Account)},\"dir\":\"{e.Direction}\",\"id\":{e.MsgId},\"name\":{JsonSerializer.Serialize(name)},\"body\":{body}}}";
    }

    private static string Parse(MessageDescriptor type, ReadOnlyMemory<byte> bytes)
    {
        try
        {
            return JsonFormatter.Default.Format(type.Parser.ParseFrom(bytes.Span));
        }
        catch (InvalidProtocolBufferException)
        {
            // This fallback text is later quoted by `Format`.
            return $"{bytes.Length} bytes (unparsable as {type.Name})";
        }
    }

    private readonly MsgCatalog _catalog;
    private readonly string _dir;

    private readonly bool _all;
    private readonly HashSet<string> _accounts;
    private readonly Channel<Entry> _queue;
    /// <summary>
    /// When logging is disabled, `_queue` stays null, so every record method returns immediately.
    /// </summary>
    public bool Enabled(string account) => _queue is not null && (_all || account is not null && _accounts!.Contains(account));

    public void ClientToServer(string account, uint msgId, ReadOnlyMemory<byte> body)
    {
        // Message id 1 is skipped in both directions.
        if (!Enabled(account) || msgId == 1)
            return;
        // `ToArray` copies the body, so the entry stays valid after this call returns.
        var entry = new Entry(DateTime.Now, account, "c2s", msgId, null, body.ToArray(), null);
        Enqueue(in entry);
    }

    public void ServerToClient(string account, uint msgId, MessageDescriptor type, byte[] bytes)
    {
        if (!Enabled(account) || msgId == 1)
            return;
        var entry = new Entry(DateTime.Now, account, "s2c", msgId, type, bytes, null);
        Enqueue(in entry);
    }

    public void ServerToClientRaw(string account, uint msgId, int length)
    {
        if (!Enabled(account))
            return;
        var entry = new Entry(DateTime.Now, account, "s2c", msgId, null, default, $"{length} bytes");
        Enqueue(in entry);
    }

    public void Rpc(string account, string direction, string method, Func<string> args)
    {
        if (!Enabled(account))
            return;
        // `args` is invoked only when logging is enabled for the account.
        var entry = new Entry(DateTime.Now, account, direction, 0, null, default, $"{method}\n{args()}");
        Enqueue(in entry);
    }

    public void Dispose()
    {
        if (_queue is null)
            return;
        // Completing the writer lets the loop drain the remaining entries and exit. A faulted loop
        // surfaces as an `AggregateException`, which is ignored here.
        _queue.Writer.TryComplete();
        try
        {
            _writerTask.Wait(TimeSpan.FromSeconds(5));
        }
        catch (AggregateException)
        {
        }
    }

    private readonly record struct Entry(
        DateTime At,
        string Account,
        string Direction,
        uint MsgId,
        MessageDescriptor? Type,
        ReadOnlyMemory<byte> Body,
        string? Text);

    /// <summary>
    /// `_dropped` is incremented by the channel callback on any writer thread. `_reportedDropped`
    /// is touched only by the write loop.
    /// </summary>
    private long _dropped, _reportedDropped;

    /// <summary>
    /// The value is 65536, used both as the channel bound and as the `StreamWriter` buffer size.
    /// </summary>
    private const int Capacity = 1 << 16;
}
