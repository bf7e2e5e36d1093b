/*
 * Pushes an indoor or outdoor time mode to each player with a role, checked about once a second
 * while the NightCycle option is on. Each check decides the mode from the instance id and the
 * map's scene type. The mode is sent only on the first check for a session or when it flips, as
 * raw text commands on message 77012. Sends run through loop.Post, off the tick thread. _told is
 * touched only on the tick thread and holds the last value told to each session; entries for
 * sessions no longer listed are dropped.
 */
namespace LansaNix.Server.Game;

using Microsoft.Extensions.Options;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using System.Text;

public sealed class NightCycleService : IGameTicker
{
    private const long MainCityScene = 0;
    private const long OutSideScene = 1;
    internal const string EnableCommand = "time on";
    private static readonly TimeSpan CheckEvery = TimeSpan.FromSeconds(1);

    private readonly IOptions<ServerOptions> options;
    private readonly GameData data;
    private readonly SessionRegistry sessions;
    private readonly GameLoop loop;
    /// <summary>
    /// Earliest time of the next check; each check sets it one second ahead.
    /// </summary>
    private TimeSpan _nextCheck;

    // Tick thread only - what each player was last told (absent: not yet told).
    private readonly Dictionary<GameSession, bool> _told = new();

    public NightCycleService(IOptions<ServerOptions> options, GameData data, SessionRegistry sessions, GameLoop loop)
    {
        this.options = options;
        this.data = data;
        this.sessions = sessions;
        this.loop = loop;
    }

    /// <summary>
    /// Outdoor only for instance 0 with scene type 0 or 1. A missing map config gives a null scene
    /// type and therefore indoor, and any other instance id is indoor.
    /// </summary>
    internal static bool IsOutdoor(long instanceId, long? sceneType) =>
        instanceId == MainCityScene &&
        sceneType is >= MainCityScene and <= OutSideScene;

    internal static string PlaceCommand(bool outdoor) =>
        "time place " + (outdoor ? "outdoor" : "indoor");

    public void Tick(GameTime time)
    {
        if (!options.Value.NightCycle || time.Now < _nextCheck) return;
        _nextCheck = time.Now + CheckEvery;

        HashSet<GameSession> seen = new();
        foreach (GameSession session in sessions.All())
        {
            if (session.Role == null) continue;
            // Sessions that are loading still count as seen, so their _told entry survives until
            // loading ends.
            seen.Add(session);
            if (session.SceneLoading) continue;
            long here = session.InstanceId;
            bool outdoor = IsOutdoor(here,
                MapConfig.Get(data, session.SceneEntry)?.SceneType);

            // On first contact, TellAsync sends the enable command before the place command.
            bool first = !_told.TryGetValue(session, out bool prev);
            if (first || prev != outdoor)
            {
                // Recorded before the posted send runs, so the next tick does not queue the same
                // change again.
                _told[session] = outdoor;
                loop.Post(() => TellAsync(session, first, outdoor)); // off the tick thread
            }
        }
        // Offline players forget.
        foreach (GameSession gone in _told.Keys.Where(k => !seen.Contains(k)).ToList()) _told.Remove(gone);
    }

    private static async Task TellAsync(GameSession session, bool first, bool outdoor)
    {
        if (first)
            await session.SendGameRawAsync(77012u, Encoding.UTF8.GetBytes(EnableCommand));
        await session.SendGameRawAsync(77012u,
            Encoding.UTF8.GetBytes(PlaceCommand(outdoor)));
    }
}
