using System.Collections.Concurrent;
using System.Text.Json;
using Google.Protobuf;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

public sealed partial class TaskService
{
    // --- config index ---

    private sealed record TaskDef(long Id, int Type, long[] Pre, long Condition, int Accept, int Deliver,
        long[][] Targets, long Award, long Exp, long[] AcceptArgs, long[] DeliverArgs,
        string[][] AcceptActions, string[][] ExecActions, string[][] Track);

    // --- ticker ---

    /// <summary>Active dungeon run state per role. Scene is the role's world scene at entry;
    /// Instance is the instance entered; Step is a mutable progress counter.</summary>
    private sealed class DungeonRun(long scene, long instance) { public long Scene { get; } = scene; public long Instance { get; } = instance; public int Step { get; set; } }

    /// <summary>Owns its own schedule (a fixed 2 s throttle of the loop) and posts
    /// one world-loop scan per interval.</summary>
    private sealed class PlotRegionTicker(TaskService owner) : IGameTicker
    {
        private static readonly TimeSpan Interval = TimeSpan.FromSeconds(2);

        public void Tick(GameTime time)
        {
            // Ticks before the due time do nothing.
            if (time.Now < owner._nextPlotRegionScan)
                return;
            // The next time is set from the current tick, not the previous due time, so late ticks
            // push later scans back instead of catching up.
            owner._nextPlotRegionScan = time.Now + Interval;
            // Posts the scan to the world loop rather than running it on the ticker, so the scan
            // runs on that loop and the ticker returns at once. A posted scan can still be running
            // when the next one is posted.
            owner._loop.Post(owner.ScanPlotRegionsAsync);
        }
    }
}
