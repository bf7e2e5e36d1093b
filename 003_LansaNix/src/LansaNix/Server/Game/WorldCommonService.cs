/*
 * Answers a session's status and GM debug requests: an online heartbeat that lists every session
 * with a role, a GM command transmit, an entity inspect and a legacy GM proc check. Each handler
 * sends one reply under its own message id. InspectAsync may send a height notice before that
 * reply. Transmit, inspect and proc gate on gm.Allowed.
 */
using Romsg;
using Microsoft.Extensions.Options;

namespace LansaNix.Server.Game;

public sealed class WorldCommonService(GmCommands gm, LansaNix.Server.Maps.World world, SessionRegistry sessions, IOptions<ServerOptions> options)
{
    public const uint OnlineStatusHeart = 1027, GmTransmit = 1031, Inspect = 1034, DebugHeight = 30302, LegacyGmProc = 30310;
    GmCommands gm = gm;
    LansaNix.Server.Maps.World world = world;
    SessionRegistry sessions = sessions;
    IOptions<ServerOptions> options = options;
    public Task OnlineHeartAsync(GameSession s)
    {
        // The target is the caller's role id, or 0 when the caller has no role yet.
        OnlineStatuChangeNtf all = new() { ChangeType = OnlineStatuChangeNtf.Types.eChangeType.All, TarEntityId = s.Role?.Id ?? 0 };
        // Role-less sessions are skipped and the list is sorted by role id. Progress level and
        // career win over the stored role values, and every entry carries the configured cluster
        // id as its area.
        foreach (var p in sessions.All().Where(x => x.Role is not null).OrderBy(x => x.Role.Id)) { all.AllOnlineId.Add(p.Role.Id); all.OnlineBaseData.Add(new onlineBaseInfo { PlayerId = p.Role.Id, AreaId = options.Value.ClusterId, Level = p.Progress?.Level ?? p.Role.Level, Career = p.Progress?.Career ?? p.Role.Career }); }
        return s.SendGameAsync(OnlineStatusHeart, new OnlineClientHeartResp { AllInfo = all });
    }
    public async Task TransmitAsync(GameSession s, GMCommandTransmitReq req)
    {
        var cmd = req.Data.Trim();
        // Runs only when all checks pass: GM rights, target 0 or the caller, area 0, trimmed
        // length 1 to 512, and gm.IsCommand. For example, "  !x " trims to "!x" of length 2. Any
        // failed check sends the denial text instead.
        if (gm.Allowed(s) && (req.LPlayerId == 0 || req.LPlayerId == s.Role?.Id) && req.LAreaId == 0 && cmd.Length > 0 && cmd.Length <= 512 && gm.IsCommand(cmd)) await gm.RunAsync(s, cmd, false); else await GmCommands.ReplyAsync(s, "GM transmit denied: local !command required.");
        // The empty acknowledgement follows either the command or the denial.
        await s.SendGameAsync(GmTransmit, new UnUsedRsp());
    }
    public async Task InspectAsync(GameSession s, InspectCommandReq req)
    {
        InspectCommandResp resp = new() { ServerEntityType = req.ServerEntityType, ServerEntityId = req.ServerEntityId };
        // Checks run in order, and the first match wins. An empty Cmd is treated like the other
        // listed commands. Type 0 or 3 with id 0 inspects the caller. Other players and monsters
        // must already be visible to the caller.
        if (!gm.Allowed(s) || s.Role is null) resp.Res = "GM inspect denied.";
        else if (req.Cmd is not ("" or "summary" or "state" or "height")) resp.Res = "Unsupported inspect command.";
        else if ((req.ServerEntityType is 0 or 3) && (req.ServerEntityId == 0 || req.ServerEntityId == s.Role.Id)) { resp.ServerEntityId = s.Role.Id; resp.Res = PlayerSummary(s); if (req.Cmd == "height") await HeightAsync(s, s.Position.X, s.Position.Y, s.Position.Z); }
        else if (req.ServerEntityType is 0 or 3 && world.Viewers(s).FirstOrDefault(p => p.Role?.Id == req.ServerEntityId) is { } player) { resp.Res = PlayerSummary(player); if (req.Cmd == "height") await HeightAsync(s, player.Position.X, player.Position.Y, player.Position.Z); }
        else if (req.ServerEntityType == 1 && s.VisibleUnits.FirstOrDefault(u => u.Uid == req.ServerEntityId) is LansaNix.Server.Maps.MonsterUnit m) { resp.Res = $"monster uid={m.Uid} npc={m.Template.NpcId} hp={m.Hp}/{m.Template.MaxHp} dead={m.Dead} scene={m.SceneEntry} pos={m.X.ToString("F2", System.Globalization.CultureInfo.InvariantCulture)},{m.Y.ToString("F2", System.Globalization.CultureInfo.InvariantCulture)},{m.Z.ToString("F2", System.Globalization.CultureInfo.InvariantCulture)}"; if (req.Cmd == "height") await HeightAsync(s, m.X, m.Y, m.Z); }
        else resp.Res = "Entity is not visible or its type is unsupported.";
        // Any height notice sent above arrives before this reply.
        await s.SendGameAsync(Inspect, resp);
    }
    public Task LegacyProcAsync(GameSession s, GMProcReq req) => s.SendGameAsync(LegacyGmProc, new GMProcRes { Result = gm.Allowed(s) ? 28 : 1204 });
    /// <summary>
    /// Two decimals with invariant culture always print '.' as the separator, so 1.5 becomes
    /// "1.50".
    /// </summary>
    static string PlayerSummary(GameSession p) => $"player uid={p.Role.Id} name={p.Role.Name} level={p.Progress?.Level ?? p.Role.Level} job={p.Progress?.Career ?? p.Role.Career} scene={p.SceneEntry} pos={p.Position.X.ToString("F2", System.Globalization.CultureInfo.InvariantCulture)},{p.Position.Y.ToString("F2", System.Globalization.CultureInfo.InvariantCulture)},{p.Position.Z.ToString("F2", System.Globalization.CultureInfo.InvariantCulture)} dead={p.Dead}";
    /// <summary>
    /// The position's Y goes out as Height and Z as the point's Y, with Clear set on each notice.
    /// </summary>
    static Task HeightAsync(GameSession recipient, float x, float height, float z) => recipient.SendGameAsync(DebugHeight, new DebugShowHeightNtf { Clear = true, Data = { new DebugShowHeightNtf.Types.PointHeight { X = x, Y = z, Height = height } } });
}
