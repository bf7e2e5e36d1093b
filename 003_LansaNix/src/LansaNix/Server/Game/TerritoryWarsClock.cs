/*
 * Turns configured Territory Wars stage windows into a repeating schedule of Unix-second
 * boundaries. Build resolves each stage's start and end once from the stage and time-limit tables,
 * and that list is kept unshifted. Cycle measures how many war periods have passed since the first
 * window, and Stages offsets every window by that many periods, rebuilding only when the cycle
 * changes. At, Current and RoundStage look up stages in the shifted list; At also describes the
 * gaps between stages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using LansaNix.Server.Data;
using Romsg;

namespace LansaNix.Server.Game;

public sealed class TerritoryWarsClock
{
    private GameData _data;
    private SeasonService _seasons;
    private TimeProvider _time;
    /// <summary>
    /// Unshifted stage windows from Build, resolved once and reused by Cycle and Stages.
    /// </summary>
    IReadOnlyList<Stage> _exported;

    public TerritoryWarsClock(GameData data, SeasonService seasons, TimeProvider time)
    {
        _data = data;
        _seasons = seasons;
        _time = time;
        // Computed cycles are never negative, so -1 cannot match the first cycle Stages sees.
        _builtCycle = -1;
    }
    public long Now => _time.GetUtcNow().ToUnixTimeSeconds();

    public DateTimeOffset LocalNow => _time.GetLocalNow();

    public long SeasonStart => _seasons.StartTime;
    public int PlayBook => _seasons.PlayBook;

    IReadOnlyList<Stage> _stages;
    /// <summary>
    /// Cycle for which _stages was last shifted.
    /// </summary>
    long _builtCycle;

    public IReadOnlyList<Stage> Stages
    {
        get
        {
            var cycle = Cycle;
            if (_stages == null || _builtCycle != cycle)
            {
                var shift = cycle * _seasons.OpenContent.TerritoryWarPeriod;
                _stages = [.. (_exported ??= Build()).Select(s => s with { StartTime = s.StartTime + shift, EndTime = s.EndTime + shift })];
                _builtCycle = cycle;
            }
            return _stages;
        }
    }
    public long Cycle
    {
        get
        {
            var period = _seasons.OpenContent.TerritoryWarPeriod;
            var stages = _exported ??= Build();
            // A non-positive period or an empty table means the schedule never repeats.
            if (period <= 0 || stages.Count == 0)
                return 0;
            var firstIteration = stages[0].StartTime;
            var duration = stages.Max(s => s.EndTime) - firstIteration;
            var now = Now;
            if (now < firstIteration + duration)
                return 0;
            // Example: first start 1000, span 300, period 1000, now 2400 gives 1; that window
            // ended at 2300, so 2 is returned and stages shift to the upcoming 3000 window.
            var cycle = (now - firstIteration) / period;
            return now >= firstIteration + cycle * period + duration ? cycle + 1 : cycle;
        }
    }
    public string Epoch => EpochOf(SeasonStart, PlayBook, Cycle);

    public static string EpochOf(long seasonStart, int playBook, long cycle)
        => cycle <= 0 ? $"{seasonStart}:{playBook}" : $"{seasonStart}:{playBook}:{cycle}";
    public Stage Current => At(Now);
    public Stage At(long seconds)
    {
        // Outside play book 101 or with no stages, a placeholder of type 99 is returned.
        if (PlayBook != 101 || Stages.Count == 0)
            return new Stage(0, 99, 0, 0, 0, 0);
        var current = Stages.LastOrDefault(s => seconds >= s.StartTime && seconds < s.EndTime);
        if (current != null) return current;
        var previous = Stages.LastOrDefault(s => seconds >= s.StartTime);
        var next = Stages.FirstOrDefault(s => seconds < s.StartTime);
        // Between stages this returns a gap of type 0 spanning previous end (or SeasonStart) to
        // next start; after the last stage the type is 99.
        return new Stage(0, next == null ? 99 : 0, previous?.Round ?? next?.Round ?? 0, 0,
            previous?.EndTime ?? SeasonStart, next?.StartTime ?? Stages[^1].EndTime);
    }

    public Stage RoundStage(int round, params int[] types)
        => Stages.FirstOrDefault(s => s.Round == round && types.Contains(s.Type));

    /// <summary>
    /// Territory Wars stage boundaries as UTC Unix seconds.
    /// </summary>
    private IReadOnlyList<Stage> Build()
    {
        List<Stage> configured = new();
        foreach (var row in _data.Table("TerritoryWarStageConfig").Values.OrderBy(r => GameData.Int(r, "_iStageID")))
        {
            var id = (int)GameData.Int(row, "_iStageID");
            var limit = GameData.Int(row, "_iTimeLimitID");
            foreach (var timeLimit in _data.Table("TimeLimitConfig").Values.Where(r => GameData.Int(r, "_iTimeLimitId") == limit))
            {
                var start = Resolve(timeLimit, false);
                var end = Resolve(timeLimit, true);
                if (start <= 0 || end <= start)
                    throw new InvalidDataException($"Invalid territory stage {id} time limit {limit}");
                // Eight stage ids per round: ids 1 to 8 are round 1, id 9 starts round 2.
                configured.Add(new Stage(id, (int)GameData.Int(row, "_iStageType"), (id - 1) / 8 + 1,
                    (int)GameData.Int(row, "_iResultRule"), start, end));
            }
        }
        return [.. configured.OrderBy(s => s.StartTime).ThenBy(s => s.Id)];
    }

    /// <summary>
    /// Sources are tried in order: absolute Greenwich time, offset from SeasonStart, then a
    /// "kind|stage" reference to a season stage.
    /// </summary>
    internal long Resolve(JsonElement row, bool end)
    {
        var side = end ? "End" : "Start";
        var greenwich = GameData.Int(row, "_iGreenWich" + side);
        if (greenwich > 0)
            return greenwich;
        var offset = GameData.Int(row, "_iServerOpen" + side);
        if (offset > 0)
            return SeasonStart + offset;
        if (row.TryGetProperty("_iSeason" + side + "StageInfo", out var field) && field.ValueKind == JsonValueKind.String)
        {
            var parts = field.GetString()?.Split('|');
            if (parts is { Length: 2 } && int.TryParse(parts[0], out var kind) && long.TryParse(parts[1], out var stage))
            {
                var times = _seasons.Times().StageTimeInfo.Values.OrderBy(s => s.StartTime).ToArray();
                // Stage 0 picks the earliest season stage, -1 the latest, anything else matches by
                // id.
                var target = stage == 0 ? times.FirstOrDefault()
                    : stage == -1 ? times.LastOrDefault()
                    : times.FirstOrDefault(s => s.StageId == stage);
                // Kind 1 takes the referenced stage's start, kind 2 its end, plus the row's extra
                // seconds.
                if (target != null && (kind == 1 || kind == 2))
                    return (kind == 1 ? target.StartTime : target.EndTime) + GameData.Int(row, "_iSeason" + side + "StateInfoTime");
            }
        }
        // With no usable source, a start falls back to SeasonStart and an end to long.MaxValue.
        return end ? long.MaxValue : SeasonStart;
    }

    public sealed record Stage(int Id, int Type, int Round, int ResultRule, long StartTime, long EndTime);
}
