/*
 * Keeps one instance room of a single configured scene per guild and lets guild members enter it.
 * Both entry paths, the direct request and the dungeon request for this scene, go through Reserve.
 * Reserve runs the Admission checks, then either joins the guild's open room or creates a new one
 * and records it in two maps. Tick runs at most once per wall-clock second. It drops closed rooms
 * from those maps and queues a leave for any member whose current guild no longer matches the
 * room's guild. The _ejecting set keeps a session from being queued twice.
 */
using System.Collections.Concurrent;
using System.Threading.Channels;
using System.Text.Json;
using MessagePack;

using ICSharpCode.SharpZipLib.Zip;
using System.Security.Cryptography;
using ZipFile = ICSharpCode.SharpZipLib.Zip.ZipFile;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.IO.Compression;
using System.Buffers.Binary;
using Microsoft.AspNetCore.Http.Features;
using LansaNix.Panel;
using Microsoft.Data.Sqlite;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
namespace LansaNix.Server.Game;

/// <summary>公会家园。把玩家的公会映射到一个固定场景，每个公会各一张房。
/// 心跳每秒比对一次，已不在该公会的成员即被请出。</summary>
public sealed class GuildHomeService : IGameTicker
{
    public const uint EnterHome = 32256;
    public const long DefaultScene = 4000101;
    const int GuildFunction = 13;        // FunctionEnum 公会总开关
    const int EnterReason = 3;           // 公会家园

    readonly GameData _data;
    readonly GuildStore _guilds;
    readonly FunctionService _functions;
    readonly InstanceService _instances;
    readonly SceneService _scene;
    readonly DungeonService _dungeons;
    readonly GameLoop _loop;
    readonly TimeProvider _time;
    /// <summary>
    /// _homes and _guildOfRoom are updated together. A closed room's entries stay until Reserve
    /// replaces it or Tick prunes it.
    /// </summary>
    readonly Dictionary<long, InstanceService.Room> _homes = [];    // guildId → 房
    readonly Dictionary<long, long> _guildOfRoom = [];              // 房 id → guildId
    readonly HashSet<GameSession> _ejecting = [];
    /// <summary>
    /// Holds the last Unix second Tick processed. It starts at -1 so the first tick always runs.
    /// </summary>
    long _lastSecond = -1;
    public long Scene { get; }

    public GuildHomeService(GameData data, GuildStore guilds, FunctionService functions, InstanceService instances,
        SceneService scene, DungeonService dungeons, GameLoop loop, TimeProvider time)
    {
        _data = data; _guilds = guilds; _functions = functions; _instances = instances;
        _scene = scene; _dungeons = dungeons; _loop = loop; _time = time;
        // 服务器配置 GuildMap：公会家园场景；没配 = 4000101
        Scene = data.Table("GuildSettingConfig").TryGetValue("GuildMap", out var e)
                && e.TryGetProperty("_kValue", out var v) && GameData.Number(v) is { } n && n > 0 ? (long)n : DefaultScene;
        // 公会家园里死了（兜底）按常规复活点走，别按房里的随机位复活
        dungeons.RecoverDeadOnLeave = roomId => GuildOfRoom(roomId) is not null;
    }

    public InstanceService.Room? RoomOf(long guildId) => _homes.TryGetValue(guildId, out var r) && !r.Closed ? r : null;
    /// <summary>
    /// The reverse entry counts only if the forward map still points at this room id, so a replaced
    /// or closed room yields null.
    /// </summary>
    public long? GuildOfRoom(long roomId) => _guildOfRoom.TryGetValue(roomId, out var g) && RoomOf(g)?.Id == roomId ? g : null;
    public IReadOnlyList<(long Guild, InstanceService.Room Room)> Rooms => [.. _homes.Where(p => !p.Value.Closed).Select(p => (p.Key, p.Value))];
    /// <summary>
    /// Returns null unless the session's cached guild id is positive, the store's guild for the
    /// role has that same id, and its member list contains the role.
    /// </summary>
    public long? GuildId(GameSession session) =>
        session.Role is not null && session.Guild?.GuildId is > 0 and var g && _guilds.ForRole(session.Role.Id) is { } guild
        && guild.Id == g && guild.Members.ContainsKey(session.Role.Id) ? guild.Id : null;
    public bool InHome(GameSession session, out long guild)
    {
        guild = 0;
        if (session.SceneEntry == Scene && !session.SceneLoading && GuildId(session) is { } g
            && RoomOf(g) is { } room && room.Id == session.InstanceId) { guild = g; return true; }
        return false;
    }

    /// <summary>
    /// Returns 0 when entry is allowed; otherwise it returns the code of the first check that
    /// fails. Order matters: a session already in its own home gets 550 before the general "already
    /// in an instance" check returns 7107.
    /// </summary>
    int Admission(GameSession s, out long guild)
    {
        guild = 0;
        if (s.Role is null || s.Progress is null) return 82;
        if (GuildId(s) is not { } g) return 462;     // ErrCode 462：不在公会
        guild = g;
        if (!_functions.IsOpen(s, GuildFunction)) return 28;
        if (s.SceneLoading || s.Handoff is { Completing: false } || s.SceneRecoveryRequired || s.SceneTransitionGate.CurrentCount == 0) return 284;
        if (s.InstanceId != 0 && s.SceneEntry == Scene && RoomOf(g)?.Id == s.InstanceId) return 550;
        if (s.InstanceId != 0 || s.TowerAttempt is not null || s.DungeonAttempt is not null) return 7107;
        if (_dungeons.Preparing(s)) return 1253;
        if (s.Dead) return 28;
        if ((s.StatusBits & 0x8000) != 0) return 47;
        if (_scene.BornPoint(Scene) is null) return 3720;
        // Only active members count against the capacity.
        if (RoomOf(g) is { } home && home.ActiveMembers.Count >= Capacity()) return 7107;
        return 0;
    }

    /// <summary>
    /// Reads the per-scene role limit from DungeonConfig and clamps it to int. A missing, zero or
    /// negative limit falls back to 300.
    /// </summary>
    int Capacity() => _data.Row("DungeonConfig", Scene) is { } d && GameData.Int(d, "_iRoleCntLimit") is > 0 and var limit
        ? (int)Math.Min(limit, int.MaxValue) : 300;

    (int code, InstanceService.Room? room) Reserve(GameSession s)
    {
        var code = Admission(s, out var guild);
        if (code != 0) return (code, null);
        if (RoomOf(guild) is { } existing)
            return !_instances.AddParticipant(existing, s, false) ? (7107, null) : (0, existing);
        // Removes the closed room's reverse entry before the new room overwrites the forward
        // entry, so the maps stay in step.
        if (_homes.TryGetValue(guild, out var stale)) _guildOfRoom.Remove(stale.Id); // Closed 的旧房
        var room = _instances.Create(Scene, [s]);
        _homes[guild] = room;
        _guildOfRoom[room.Id] = guild;
        return (0, room);
    }

    public async Task EnterAsync(GameSession s)
    {
        var (code, room) = Reserve(s);
        // The response goes out before the actual enter. On failure it carries the error code and
        // room id 0.
        await s.SendGameAsync(EnterHome, new GuildEnterHomeResp { Result = code, GuildSceneId = room?.Id ?? 0 });
        if (room is not null) await _instances.EnterAsync(room, s, EnterReason);
    }

    public async Task<bool> TryEnterViaDungeonAsync(GameSession s, EnterDungeonReq req)
    {
        // Requests for any other scene return false so the caller handles them. For this scene it
        // always returns true, even when entry is refused.
        if (req.SceneEntry != Scene) return false;
        var (code, room) = Reserve(s);
        await s.SendGameAsync(30400, new EnterDungeonRsp { Result = code });
        if (room is not null) await _instances.EnterAsync(room, s, EnterReason);
        return true;
    }

    public void Tick(GameTime gameTime)
    {
        var unix = _time.GetUtcNow().ToUnixTimeSeconds();
        if (_lastSecond == unix) return;
        _lastSecond = unix;
        // Iterates over a copy because closed rooms are removed from _homes inside the loop.
        foreach (var (guild, room) in _homes.ToArray())
        {
            if (room.Closed) { _homes.Remove(guild); _guildOfRoom.Remove(room.Id); continue; }
            foreach (var member in room.ActiveMembers)
            {
                var s = member.Session;
                if (s.Role is null || s.SceneLoading || s.InstanceId != room.Id || s.SceneEntry != Scene) continue;
                // Skips members still in the guild. Add returns false when an eject for this
                // session is already pending.
                if (GuildId(s) == guild || !_ejecting.Add(s)) continue;
                var role = s.Role;
                _loop.TrackLegacyDetached("guild home eject", async () =>
                {
                    // Everything is checked again when the task runs, since the session may have
                    // moved, reloaded or changed role after it was queued. The finally block
                    // clears the flag so a later tick can queue the session again.
                    try { if (ReferenceEquals(s.Role, role) && !s.SceneLoading && s.InstanceId == room.Id && s.SceneEntry == Scene && GuildId(s) != guild) await _instances.LeaveAsync(s, true); }
                    finally { _ejecting.Remove(s); }
                });
            }
        }
    }
}
