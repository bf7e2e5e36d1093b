namespace LansaNix.Server.Diagnostics;

using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

/// <summary>
/// The private, bounded feedback evidence buffer: the newest log lines, at most
/// Feedback.ContextLines of them and none older than Feedback.ContextMinutes. Kept in memory
/// only; nothing is written.
/// </summary>
public sealed class RecentLogBuffer (IOptions<ServerOptions> options, TimeProvider clock) : ILoggerProvider
{
    private readonly Queue<(DateTimeOffset At, string Line)> _lines = new();

    public ILogger CreateLogger (string categoryName) => new BufferLogger(this, categoryName);
    public void Dispose () { }

    private void Add (string line)
    {
        var feedback = options.Value.Feedback;
        var now = clock.GetUtcNow();
        lock (_lines)
        {
            _lines.Enqueue((now, line));
            // Both bounds are applied on every line, so the buffer never holds more than the
            // configured count nor anything past the age limit.
            while (_lines.Count > Math.Max(0, feedback.ContextLines) ||
                   _lines.Count > 0 && now - _lines.Peek().At > TimeSpan.FromMinutes(feedback.ContextMinutes))
            {
                _lines.Dequeue();
            }
        }
    }

    private sealed class BufferLogger (RecentLogBuffer owner, string category) : ILogger
    {
        public IDisposable? BeginScope<TState> (TState state) where TState : notnull => null;
        public bool IsEnabled (LogLevel logLevel) => logLevel >= LogLevel.Information;

        public void Log<TState> (
            LogLevel level, EventId eventId, TState state,
            Exception? exception, Func<TState, Exception?, string> formatter)
        {
            if (!IsEnabled(level))
            {
                return;
            }
            owner.Add($"{level} {category}: {formatter(state, exception)}");
        }
    }
}
