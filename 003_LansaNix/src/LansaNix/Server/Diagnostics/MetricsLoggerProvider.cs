/*
 * Turns log entries at Error or above into counters on the shared metrics object instead of
 * writing them; each adds one to ErrorLogs, and one carrying an exception also adds one to
 * Exceptions.
 */
namespace LansaNix.Server.Diagnostics;

using Microsoft.Extensions.Logging;
using System.Threading;

/// <summary>
/// Counts the error log lines the loggers see, and the exceptions attached to
/// them. Nothing is written.
/// </summary>
public sealed class MetricsLoggerProvider (ServerMetrics metrics) : ILoggerProvider
{
    private ServerMetrics _metrics = metrics;

    public ILogger CreateLogger (string categoryName) => new CounterLogger(_metrics);
    public void Dispose () { }

    private sealed class CounterLogger (ServerMetrics owner) : ILogger
    {
        private ServerMetrics _owner = owner;

        public IDisposable? BeginScope<TState> (TState state) where TState : notnull => null;
        public bool IsEnabled (LogLevel logLevel) => logLevel >= LogLevel.Error;

        public void Log<TState> (
            LogLevel level, EventId eventId, TState state,
            Exception? exception, Func<TState, Exception?, string> formatter)
        {
            // Callers may invoke Log without checking IsEnabled first, so the level filter is
            // repeated here.
            if (!IsEnabled(level))
            {
                return;
            }

            // Interlocked because several threads may log at once.
            Interlocked.Increment(ref _owner.Current.ErrorLogs);
            if (exception is not null)
            {
                Interlocked.Increment(ref _owner.Current.Exceptions);
            }
        }
    }
}
