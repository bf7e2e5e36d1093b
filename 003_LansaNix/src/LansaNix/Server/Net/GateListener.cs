using System.Net;
using System.Net.Sockets;

using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

using Google.Protobuf;

using LansaNix.Server.Diagnostics;
using static LansaNix.Server.Game.GameLoop;
using LansaNix.Server.Micro;

namespace LansaNix.Server.Net;

/// <summary>
/// A normal Velrozo listener, bound to an address and port.
/// Each accepted socket becomes a VelrozoChannel and is handed to
/// OnFrameAsync for every client frame.
/// </summary>
public abstract partial class GateListener : BackgroundService
{
    private readonly IPAddress
        _address;

    private readonly int
        _port;

    /// <summary>A ceiling on serve tasks in flight: an accept flood cannot
    /// grow them without limit. Comfortably above a real population.</summary>
    private const int MaxServeTasks = 4096;

    private readonly object
        _servesGate = new();

    private readonly Dictionary<long, (Socket Socket, Task Task)>
        _serves = [];

    /// <summary>Connections currently open, by source address: bounds what
    /// one machine holds, so a client that never disconnects cannot spend
    /// the whole budget on itself.</summary>
    private readonly Dictionary<IPAddress, int>
        _perAddress = [];

    /// <summary>This serve's completion reservation: each authoritative
    /// dispatch inside it requests completion of that exact operation.</summary>
    private readonly AsyncLocal<CompletionReservation>
        _serveCompletion = new();

    /// <summary>
    /// Connections one address may hold at once. Reaching it is not an
    /// error: the socket is refused with its reason logged, so one host on
    /// a flapping link cannot spend the whole budget.
    /// </summary>
    internal int MaxPerAddress { get; init; } = 64;

    /// <summary>
    /// Whether the loopback address bypasses MaxPerAddress. True for
    /// shipping, where the process's own client shares it; tests that
    /// model real remote hosts set this false.
    /// </summary>
    internal bool ExemptLoopback { get; init; } = true;

    /// <summary>Time a connection has to open an encrypted session.</summary>
    internal TimeSpan EncryptDeadline { get; init; } = TimeSpan.FromSeconds(30);

    /// <summary>Time a connection has to prove an account, counted from
    /// connect: this bounds connected-but-logged-out sockets against the
    /// shared descriptor budget.</summary>
    internal TimeSpan SignInDeadline { get; init; } = TimeSpan.FromMinutes(2);

    private long
        _nextServeId;

    private bool
        _stopping;

    private Socket? _listener;

    /// <summary>Malformed frames from anonymous sockets: a connection that
    /// streamed them unread could grow its queue without bound.</summary>
    private readonly LogThrottle
        _notAFrameLog = new(10000);

    /// <summary>Handshake stalls are an anonymous-open symptom: the first
    /// one is the operator's signal, the repetition only their volume.</summary>
    private readonly LogThrottle
        _handshakeLog = new(10000);

    /// <summary>Every refusal after the first of a storm at an address we
    /// cannot yet attribute (no frame, no account) is summarized, not
    /// repeated.</summary>
    private readonly LogThrottle
        _crowdedLog = new(10000);

    protected abstract string Name { get; }

    protected abstract ValueTask OnFrameAsync(VelrozoChannel channel, ushort index,
        ReadOnlyMemory<byte> body);

    protected GateListener(IPAddress address, int port, ILogger log,
        ServerMetrics? metrics = null)
    {
        _address = address;
        _port = port;
        Log = log;
        Metrics = metrics;
    }

    /// <summary>Serve count, exposed for tests: after a drain it must be
    /// zero, because that is what lets shutdown run without us.</summary>
    public int OutstandingServeTasks
    {
        get
        {
            lock (_servesGate) return _serves.Count;
        }
    }

    protected ILogger Log { get; }
    protected ServerMetrics? Metrics { get; }

    /// <summary>
    /// Whether the last shutdown emptied the serve registry before its
    /// deadline. A real-socket shutdown that cannot finish its peer teardown
    /// is a lifecycle fault even when the process exits: callers (notably
    /// systemd) must learn of it from the exit result.
    /// </summary>
    public bool DrainSucceeded { get; private set; } = true;

    protected virtual ValueTask OnDisconnectedAsync(VelrozoChannel channel)
        => ValueTask.CompletedTask;

    /// <summary>
    /// Whether a connection has proven itself an account: a socket that
    /// never signs in is cut when the sign-in deadline passes. The default
    /// suits listeners with no account concept; the login gate overrides it.
    /// </summary>
    protected virtual bool IsSignedIn(VelrozoChannel channel) => true;

    /// <summary>
    /// The authoritative-work route this listener buys (the shared game loop
    /// on a client listener); null for listeners without one. The reservation
    /// is limited to one completion operation and is committed only by that
    /// exact published operation. There is intentionally no posted callback
    /// path: the known queue clock belongs to the game loop, but write status
    /// is bound here to the exact dispatch that is about to occur.
    /// </summary>
    protected virtual CompletionReservation? ReserveServeCompletion() => null;

    /// <summary>The opaque reservation owned by the current frame dispatch.</summary>
    protected CompletionReservation? CurrentServeCompletion => _serveCompletion.Value;

    /// <summary>
    /// A frame handler's authority was already released while its reply was
    /// pending: the cleanup that would have erased the channel cannot run, so
    /// the completion records it here, marking the channel dead. Without this
    /// a reply that loses its route would wait forever on a connection nothing
    /// else revisits.
    /// </summary>
    protected virtual void OnCleanupFailed(VelrozoChannel channel, Exception error)
    {
    }

    public override Task StartAsync(CancellationToken cancellationToken)
    {
        // Created in StartAsync rather than ExecuteAsync, so a bind failure is thrown from host
        // startup instead of faulting the background task.
        Socket listener = new(_address.AddressFamily, SocketType.Stream,
              ProtocolType.Tcp);

        try
        {
            listener.Bind(new IPEndPoint(_address, _port));
            // A backlog of 512 pending handshakes: the kernel holds at most this many beyond what
            // the accept loop has taken.
            listener.Listen(512);
        }
        catch
        {
            listener.Dispose();
            throw;
        }

        _listener = listener;

        Log.LogInformation("{Name} listening on {Address}:{Port}", Name, _address, _port);

        return base.StartAsync(cancellationToken);
    }

    protected override async Task ExecuteAsync(CancellationToken ct)
    {
        // Read once: StartAsync has always set it before base.StartAsync runs ExecuteAsync.
        Socket? listener = _listener;

        try
        {
            while(!ct.IsCancellationRequested)
            {
                Socket
                    socket;

                try
                {
                    socket = await listener!.AcceptAsync(ct);
                }
                catch(SocketException e)
                {
                    // One connection that failed while being accepted ends
                    // only itself; the listener keeps accepting. Out of
                    // descriptors it waits a moment, rather than spin on the
                    // same error until one is freed.
                    if(e.SocketErrorCode == SocketError.TooManyOpenSockets)
                    {
                        await Task.Delay(100, ct);
                    }

                    continue;
                }

                // Nagle is turned off so that small frames are sent without waiting to be
                // coalesced.
                try
                {
                    socket.NoDelay = true;
                }
                catch(SocketException)
                {
                    socket.Dispose();

                    continue;
                }

                // Null means the connection is not counted per address: loopback when exempt, or
                // an endpoint with no IP address. IPv4-mapped IPv6 addresses are folded to IPv4,
                // so one host on a dual-stack socket is counted under a single key.
                IPAddress? remote = (socket.RemoteEndPoint as IPEndPoint)?.Address is { } raw
                    && !(ExemptLoopback && IPAddress.IsLoopback(raw))
                    ? (raw.IsIPv4MappedToIPv6 ? raw.MapToIPv4() : raw)
                    : null;

                lock (_servesGate)
                {
                    // Both the stopping flag and the registry are read under the same lock that
                    // StopAsync uses to set the flag, so no socket can be registered after
                    // StopAsync takes its snapshot of serves.
                    if(_stopping || _serves.Count >= MaxServeTasks)
                    {
                        // Shutting down, or this socket would let an accept
                        // flood grow serve tasks without limit: refused at
                        // the source, kernel backlog already bounds the
                        // pending handshakes.

                        socket.Dispose();

                        continue;
                    }

                    // Past the ceiling the socket is closed with its reason
                    // logged, not held open silently: a peer that cannot take
                    // a slot learns it instead of timing out.

                    if(remote is not null
                        && _perAddress.GetValueOrDefault(remote) >= MaxPerAddress)
                    {
                        // Throttled because the source has not yet identified itself; the
                        // suppressed count is not written on this line.
                        if(_crowdedLog.Allow(out long suppressed))
                        {
                            Log.LogWarning(
                                "{Name}: {Remote} refused, it already holds {Count} connections",
                                Name, remote, MaxPerAddress);
                        }

                        socket.Dispose();

                        continue;
                    }

                    long id = ++_nextServeId;

                    CompletionReservation? completion;

                    try
                    {
                        // Called under _servesGate, so an override must not wait on anything that
                        // takes this lock.
                        completion = ReserveServeCompletion();
                    }
                    catch(InvalidOperationException)
                    {
                        // The completion machine is stopping: this socket
                        // goes with the shutdown, not around it.
                        socket.Dispose();

                        continue;
                    }

                    // The serve is started with CancellationToken.None so that a shutdown cannot
                    // skip it once the socket is registered; every registered socket runs
                    // ServeAsync and its finally blocks.
                    Task whole = Task.Run(() => ServeAsync(socket, completion, ct),
                        CancellationToken.None);

                    // Added under the lock before the continuation is attached, so the
                    // continuation's Remove always finds the entry, even if the serve finishes at
                    // once.
                    _serves.Add(id, (socket, whole));

                    if(remote is not null) _perAddress[remote] = _perAddress.GetValueOrDefault(remote) + 1;

                    // Runs synchronously on the finishing task, after the serve ends, and takes
                    // the same lock, so it cannot run until the accept loop releases it. The
                    // decrement is paired with the increment above, so a source address leaves
                    // _perAddress exactly when its last connection ends.
                    Task recorded = whole.ContinueWith(_ =>
                    {
                        lock(_servesGate)
                        {
                            _serves.Remove(id);

                            if(remote is not null && --_perAddress[remote] == 0)
                            {
                                _perAddress.Remove(remote);
                            }
                        }
                    }, CancellationToken.None,
                        TaskContinuationOptions.ExecuteSynchronously,
                        TaskScheduler.Default);

                    // A serve that already finished has removed itself; only
                    // a live one has its entry replaced by the continuation.
                    if(_serves.ContainsKey(id))
                    {
                        _serves[id] = (socket, recorded);
                    }
                }
            }
        }
        catch(OperationCanceledException) when(ct.IsCancellationRequested)
        {
        }
        finally
        {
            // Disposing the listener here also runs on cancellation, so the port is released once
            // accepting stops.
            listener?.Dispose();
        }
    }

    /// <summary>
    /// Talks the Velrozo wire with one connection on its own task, so a
    /// slow client cannot stall the accept loop.
    /// </summary>
    private async Task ServeAsync(Socket socket,
        CompletionReservation? completion, CancellationToken ct)
    {
        // The reservation is published for this serve and cleared in the
        // finally below, including when serving faults: one connection's
        // completion must not leak to the next frame.
        _serveCompletion.Value = completion;

        try
        {
            // Disposed before the outer finally runs, so the reservation is still published during
            // channel teardown but cleared before the reservation itself is disposed.
            await using VelrozoChannel channel = new(socket, Log)
            {
                Metrics = Metrics?.Connect()
            };

            Log.LogDebug("{Name}: {Remote} connected", Name, channel.Remote);

            // A socket that opens no encrypted session or never signs in is cut
            // at its deadline. Without one, each such idle connection pins a
            // descriptor for the whole uptime: nothing ever reads from it, so
            // the keepalive never fires, and a modest number of them exhausts
            // the process's shared file descriptor budget.

            using CancellationTokenSource deadline
           = CancellationTokenSource.CreateLinkedTokenSource(ct);

            // Started before RunAsync and not awaited here, so frame handling and the deadline run
            // side by side. It ends the connection only by cancelling the token RunAsync reads.
            Task handshake = WatchHandshakeAsync(channel, deadline);

            try
            {
                try
                {
                    await channel.RunAsync(OnFrameAsync, deadline.Token);
                }
                catch(Exception ex) when(ex is SocketException
                                     or OperationCanceledException
                                     or IOException)
                {
                    // A peer hanging up is routine, not an error.
                }
                catch(Exception ex) when(ex is InvalidDataException
                                     or InvalidProtocolBufferException)
                {
                    // Socket bytes that are not a client frame: a dataset this
                    // server cannot decode, traffic on the wrong port, or a
                    // scanner. Drop the connection at the source, once per
                    // window; an uncaught one would fault the whole host.
                    if(_notAFrameLog.Allow(out long suppressed))
                    {
                        LogNotAFrame(Log, Name, channel.Remote, ex.Message, suppressed);
                    }
                }
                catch(Exception ex)
                {
                    Log.LogError(ex, "{Name}: {Remote} failed", Name,
                        channel.Remote);
                }
            }
            finally
            {
                try
                {
                    await OnDisconnectedAsync(channel);
                }
                catch(Exception ex)
                {
                    // A failed cleanup marks the whole shutdown unclean, even if it happens long
                    // before any stop.
                    DrainSucceeded = false;
                    OnCleanupFailed(channel, ex);
                    Log.LogError(ex, "{Name}: {Remote} disconnect cleanup failed",
                        Name, channel.Remote);
                }

                Log.LogDebug("{Name}: {Remote} disconnected", Name, channel.Remote);

                // Cancelling the linked source wakes WatchHandshakeAsync from its delay; the await
                // below then ends promptly instead of holding the serve open for the rest of the
                // deadline.
                deadline.Cancel();

                // The watcher is awaited before the using scope disposes the deadline source,
                // which it still calls Cancel on.
                await handshake;
            }
        }
        finally
        {
            // The reservation ends with its connection: unpublish before the
            // socket's teardown reports results, so a completion callback that
            // runs during disposal cannot observe this serve's reservation.
            _serveCompletion.Value = null;

            completion?.Dispose();
        }
    }

    /// <summary>
    /// Closes the connection if it is still waiting on its opening steps
    /// when the deadline passes.
    /// </summary>
    /// <returns>The Task the awaiting caller observes.</returns>
    private async Task WatchHandshakeAsync(VelrozoChannel channel,
        CancellationTokenSource deadline)
    {
        try
        {
            // Both deadlines are counted from connect. With the defaults, 30 s for encryption,
            // then the 90 s remainder, makes 2 minutes in all.
            await Task.Delay(EncryptDeadline, deadline.Token);

            if(!channel.Encrypted)
            {
                if(_handshakeLog.Allow(out long suppressed))
                {
                    Log.LogWarning(
                        "{Name}: {Remote} did not open an encrypted session in time; closing",
                        Name, channel.Remote);
                }

                deadline.Cancel();

                return;
            }

            // The sign-in clock starts at connect, so only the remainder
            // after the encryption deadline is waited here.
            if(SignInDeadline > EncryptDeadline)
            {
                await Task.Delay(SignInDeadline - EncryptDeadline, deadline.Token);
            }

            // Reached only when the session is encrypted. The default IsSignedIn is true, so
            // listeners without accounts are never cut here.
            if(!IsSignedIn(channel))
            {
                if(_handshakeLog.Allow(out long suppressedSignIn))
                {
                    Log.LogWarning(
                        "{Name}: {Remote} did not sign in in time; closing",
                        Name, channel.Remote);
                }

                deadline.Cancel();
            }
        }
        catch(OperationCanceledException)
        {
            // The connection closed first.
        }
    }

    [LoggerMessage(Level = LogLevel.Warning, Message =
        "{Name}: {Remote} sent data that is not a client frame ({Reason}); closing ({Suppressed} more since the last such line)")]
    private static partial void LogNotAFrame(ILogger logger, string name, string remote,
        string reason, long suppressed);

    public override async Task StopAsync(CancellationToken cancellationToken)
    {
        // Set under the lock so that an accept already holding the lock finishes registering its
        // socket first, and every later accept sees the flag.
        lock(_servesGate)
        {
            _stopping = true;
        }

        // Cancelling ExecuteAsync stops further accepts; whatever is already
        // connected gets the same grace, the host's timeout still applies.

        await base.StopAsync(cancellationToken);

        Task[]
            tasks;

        lock(_servesGate)
        {
            // A snapshot taken after accepts have stopped. Entries are the registry continuations,
            // so when the wait completes, OutstandingServeTasks is zero.
            tasks = _serves.Values.Select(static s => s.Task).ToArray();
        }

        try
        {
            // A fixed 5 second bound applies on top of the host's token, whichever comes first.
            // Tasks already faulted surface through the generic catch.
            await Task.WhenAll(tasks).WaitAsync(TimeSpan.FromSeconds(5),
                cancellationToken);
        }
        catch(TimeoutException)
        {
            DrainSucceeded = false;
            Log.LogError(
                "{Name} serve drain incomplete: {Count} connection tasks remain",
                Name, OutstandingServeTasks);
        }
        catch(OperationCanceledException) when(cancellationToken.IsCancellationRequested)
        {
            // The host's own stop token cancelled the wait: draining was cut
            // short, and the exit status must say so rather than reporting a
            // clean shutdown.
            DrainSucceeded = false;
            Log.LogError(
                "{Name} serve drain incomplete: {Count} connection tasks remain",
                Name, OutstandingServeTasks);
        }
        catch(Exception ex)
        {
            // One connection's fault must not abort the host's stop.
            DrainSucceeded = false;
            Log.LogError(ex, "{Name} serve drain failed", Name);
        }
    }
}
