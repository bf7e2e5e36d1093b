/*
 * Token-bucket limiter: tokens refill at perSecond up to burst, and each successful TryTake spends
 * one. Parse builds a bucket from text such as "2/5".
 */
using System.Globalization;

namespace LansaNix.Server.Game;

internal sealed class RateBucket(double perSecond, double burst)
{
    /// <summary>
    /// A negative count marks an unused bucket; the first TryTake starts it full.
    /// </summary>
    private double _tokens = -1;
    private long _lastMs;

    internal double PerSecond => perSecond;
    internal double Burst => burst;

    internal bool TryTake(long nowMs)
    {
        if (_tokens < 0)
        {
            _tokens = burst;
            _lastMs = nowMs;
        }
        else if (nowMs > _lastMs)
        {
            _tokens = Math.Min(burst, _tokens + (nowMs - _lastMs) / 1000.0 * perSecond);
        }
        // If time goes backwards, nothing is added and the mark stays, so that span is not
        // refilled twice.
        _lastMs = Math.Max(_lastMs, nowMs);
        // With 2/5, five quick takes empty the bucket, and 500 ms later one more take succeeds.
        if (_tokens < 1)
            return false;
        _tokens -= 1;
        return true;
    }

    internal static RateBucket? Parse(string? text)
    {
        var parts = (text ?? "").Split('/');
        // Text must be rate/burst in invariant culture; the negated comparisons also reject NaN,
        // and a burst below 1 could never pay for a take.
        if (parts.Length != 2
            || !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var perSecond)
            || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var burst)
            || !(perSecond > 0) || !(burst >= 1))
            return null;
        return new RateBucket(perSecond, burst);
    }
}
