using System.Collections.Generic;

namespace LansaNix.Server.Voice;

/// Token bucket per connection for one frame type. A normal talk spurt stays inside the burst;
/// a burst past it is dropped to the bucket, and a sustained flood (FloodMultiplier times the
/// rate for FloodWindow) is reported so the gate can disconnect it.
public sealed class VoiceRateLimiter
{
    private const int FloodMultiplier = 3;
    private const long FloodWindowMs = 5000;

    private readonly int _framesPerSecond;
    private readonly double _capacity;
    private double _tokens;
    private long _lastRefillMs;
    private readonly Queue<long> _recent = new();
    private readonly long _floodThreshold;

    public VoiceRateLimiter(int framesPerSecond, int burst)
    {
        _framesPerSecond = framesPerSecond;
        // The bucket starts full, so a new connection gets rate plus burst frames at once.
        _capacity = framesPerSecond + burst;
        _tokens = framesPerSecond + burst;
        _lastRefillMs = Environment.TickCount64;
        // Example: 50 frames/s gives a threshold of 50 × 3 × 5 = 750 frames within any five
        // seconds.
        _floodThreshold = (long)framesPerSecond * FloodMultiplier * (FloodWindowMs / 1000);
    }

    /// Takes one token; false when the bucket is empty and the frame should be dropped.
    public bool TryTake()
    {
        Refill();
        if (_tokens < 1) return false;
        _tokens -= 1;
        return true;
    }

    /// Records this frame and reports whether the connection has crossed the flood threshold.
    public bool RecordAndCheckFlood()
    {
        var now = Environment.TickCount64;
        // Every frame is recorded, including those the bucket later drops, so flooding cannot hide
        // behind drops.
        _recent.Enqueue(now);
        while (_recent.Count > 0 && now - _recent.Peek() > FloodWindowMs) _recent.Dequeue();
        // The queue holds at most threshold + 1 entries per window before reporting a flood.
        return _recent.Count > _floodThreshold;
    }

    private void Refill()
    {
        var now = Environment.TickCount64;
        var elapsed = (now - _lastRefillMs) / 1000.0;
        // Refill timestamps advance only when time has passed, so sub-millisecond calls lose no
        // fractional credit.
        if (elapsed <= 0) return;
        _tokens = Math.Min(_capacity, _tokens + elapsed * _framesPerSecond);
        _lastRefillMs = now;
    }
}
