namespace LansaNix.Server.Diagnostics;

using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

/// <summary>
/// The private, bounded feedback evidence buffer: the newest log lines, at most
/// Feedback.ContextLines of them and none older than Feedback.ContextMinutes. Kept in memory
/// only; nothing is written. A line keeps the Account and Role values its message names, so a
/// report can take the lines of its own account.
/// </summary>
public sealed class RecentLogBuffer (IOptions<ServerOptions> options, TimeProvider clock) : ILoggerProvider
{
    private readonly Queue<(DateTimeOffset At, string? Account, string? Role, string Line)> _lines = new();

    public ILogger CreateLogger (string categoryName) => new BufferLogger(this, categoryName);
    public void Dispose () { }

    /// <summary>The buffered lines that name this account or this role, oldest first.</summary>
    public IReadOnlyList<string> Tail (string? account, long role)
    {
        var roleText = role == 0 ? null : role.ToString(System.Globalization.CultureInfo.InvariantCulture);
        lock (_lines)
        {
            return _lines.Where(l => account is { Length: > 0 } && string.Equals(l.Account, account, StringComparison.OrdinalIgnoreCase)
                    || roleText is not null && l.Role == roleText)
                .Select(l => l.Line).ToList();
        }
    }

    private void Add (string? account, string? role, string line)
    {
        var feedback = options.Value.Feedback;
        var now = clock.GetUtcNow();
        lock (_lines)
        {
            _lines.Enqueue((now, account, role, line));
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
            // Structured messages carry their placeholders' values: {Account} and {Role} tie the
            // line to whose it is.
            var values = state as IReadOnlyList<KeyValuePair<string, object?>>;
            owner.Add(Value(values, "Account"), Value(values, "Role"), $"{level} {category}: {formatter(state, exception)}");
        }

        private static string? Value (IReadOnlyList<KeyValuePair<string, object?>>? values, string name)
        {
            var value = values?.FirstOrDefault(v => v.Key == name).Value;
            return value is null ? null : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
