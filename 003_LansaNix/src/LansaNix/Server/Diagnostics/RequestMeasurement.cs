namespace LansaNix.Server.Diagnostics;

using System.Diagnostics;
using System.Threading;

/// <summary>
/// One request: created when a message arrives and disposed when its handler
/// returns. It counts the message and records how long the handler ran.
/// </summary>
public sealed class RequestMeasurement : IDisposable
{
    private readonly RequestMeasurement? _previous;
    private readonly ServerMetrics.InboundMetrics _counter;

    internal readonly ConnectionMetrics Connection;
    internal readonly uint Id;
    internal readonly long ReceivedAt;
    private readonly long _handlingAt = Stopwatch.GetTimestamp();
    internal int ReplyStamped;
    private bool _completed;
    internal bool Active = true;

    internal RequestMeasurement (
        ServerMetrics owner, ConnectionMetrics connection, uint id, long receivedAt)
    {
        Connection = connection;
        Id = id;
        ReceivedAt = receivedAt;
        _counter = owner.Current.Message(id);
        Interlocked.Increment(ref _counter.Count);

        // Requests nest: the one already current is kept and put back on dispose, so an inner
        // request restores its outer one.
        _previous = ServerMetrics.Request.Value;
        ServerMetrics.Request.Value = this;
    }

    /// <summary>
    /// Marks the request as handled. A request disposed without this call is
    /// counted as failed.
    /// </summary>
    public void Complete () => _completed = true;

    public void Dispose ()
    {
        Active = false;
        // Handling time starts at construction, not at ReceivedAt, so queue wait before the
        // handler is left out.
        _counter.HandlingMs.RecordSince(_handlingAt);

        if (_completed)
        {
            Interlocked.Increment(ref _counter.Completed);
        }
        else
        {
            Interlocked.Increment(ref _counter.Failed);
        }

        // Dispose is expected on the flow that created the request, otherwise the ambient value
        // restored here belongs to another flow.
        ServerMetrics.Request.Value = _previous;
    }
}
