/*
 * Runs a siege cannon and the command tools of a guild's battle side. A cannon button either
 * dismounts the gunner or fires. A shot spends one bullet and starts the reload, then launches one
 * shell per requested projectile. Each shell follows a stepped ballistic path to the ground and is
 * exploded by a scheduled callback when its flight ends. The command part keeps per-side boards
 * keyed by guild or team: map marks, gather calls, command mark ids and command-skill timers. Each
 * change is checked against the caller's battlefield-command right or team leadership, answered to
 * the caller first, and only on success fanned out as a full snapshot to the affected members.
 */
using Google.Protobuf.Collections;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;
using Romsg;
using System.Collections.Concurrent;
using System.Globalization;

namespace LansaNix.Server.Game;

/// <summary>Territory/siege support fire, command boards, marks, and godly-force commands.</summary>
public sealed partial class TerritoryWarsService : IGameTicker
{
    /// <summary>
    /// The button must be listed in the cannon's ButtonActionIds and have a status button config. A
    /// function type 0 button that quits the status dismounts the gunner. A type 2 button bound to
    /// the cannon's own skill fires. Anything else is invalid.
    /// </summary>
    async Task<int> CannonActionAsync(GameSession s, CannonUnit unit, UseInteractActionReq req)
    {
        if (CannonConfig(unit) is not { } cannon || !cannon.ButtonActionIds.Contains(req.ButtonId) ||
            GameplayStatusButtonConfig.Get(_data, req.ButtonId) is not { } button)
            return ErrorCode.SceneActionInvalid;

        // The quit path is checked before the skill match, so dismounting never depends on the
        // button's Skill value.
        if (button.ButtonFuncType == 0 && QuitsStatus(button))
        {
            await LeaveCannonAsync(s, false);
            return ErrorCode.Success;
        }
        if (button.ButtonFuncType != 2 || button.Skill != cannon.SkillId)
            return ErrorCode.SceneActionInvalid;

        return await FireCannonAsync(s, unit, cannon, req.CannonUseSkill);
    }

    bool QuitsStatus(GameplayStatusButtonConfig button)
        => VehicleSeats.QuitsStatus(_data, button);

    /// <summary>
    /// Removing the session from _operators is the test of whether it was manning a cannon, so a
    /// second call returns at once. The cannon's Operator is cleared only while it still points at
    /// this session. The client state is pushed only when the role exists and no scene load is
    /// under way.
    /// </summary>
    async Task LeaveCannonAsync(GameSession s, bool interrupt)
    {
        if (!_operators.Remove(s, out var cannon)) return;
        if (ReferenceEquals(cannon.Operator, s)) cannon.Operator = null;
        if (s.Role is not null && !s.SceneLoading)
            await CannonStateAsync(s, null, null, interrupt);
    }

    /// <summary>
    /// Leaving the scene and dying both pass interrupt = true, while the quit button passes false.
    /// </summary>
    Task CannonLeavingAsync(GameSession s) => LeaveCannonAsync(s, true);

    Task CannonDiedAsync(GameSession s) => LeaveCannonAsync(s, true);

    /// <summary>The cannon is gone: its gunner is thrown off.</summary>
    async Task EjectCannonOperatorAsync(CannonUnit unit)
    {
        if (unit.Operator is { } s) await LeaveCannonAsync(s, true);
    }

    /// <summary>
    /// The shell count must lie between 1 and Math.Max(1, SingleShotNum). A SingleShotNum of 0
    /// still allows one shell, and 3 allows up to three. The whole volley costs a single bullet.
    /// </summary>
    async Task<int> FireCannonAsync(GameSession s, CannonUnit unit, GVGCannonConfig cfg, CannonUseSkill? use)
    {
        if (use?.UseSkillParam is not CastSkillReq cast || cast.SkillId != cfg.SkillId
            || use.BulletExtraParam.Count == 0 || use.BulletExtraParam.Count > Math.Max(1, cfg.SingleShotNum))
            return ErrorCode.SceneActionInvalid;
        if (SkillConfig.Get(_data, cfg.SkillId) is not { } skill || unit.Removed || s.Dead)
            return ErrorCode.SceneActionInvalid;
        long now = MonsterService.NowMs;
        if (now < unit.ReadyMs) return ErrorCode.ChangeActionCoolDown;
        if (unit.Bullets <= 0) return ErrorCode.ChangeActionEmptyRemains;

        unit.Bullets--;
        unit.CdStartMs = now;
        // The wait is the longer of the skill cooldown and the reload time. With Cd 2000 and
        // ReloadTime 3000 the cannon is ready 3000 ms later.
        unit.ReadyMs = now + Math.Max(skill.Cd, cfg.ReloadTime);
        // Bullet count and cooldown are pushed before any shell launches, and they stay spent even
        // if every launch below returns null.
        await CannonBulletsAsync(s, unit);
        await CannonCooldownAsync(s, unit, cfg);

        // Each projectile travels to its own landing point; the camera follows the first shell.
        bool follow = true;
        foreach (var param in use.BulletExtraParam)
            if (await LaunchBulletAsync(s, unit, cfg, skill, param) is { } bullet)
            {
                // The camera follows the first shell that actually launched, which need not be the
                // first parameter.
                if (follow) await FollowBulletAsync(s, bullet);
                follow = false;
            }
        return ErrorCode.Success;
    }

    /// <summary>
    /// Returns null if the skill's LogicData has fewer than three entries, the NPC config is
    /// missing, the role is gone or the cannon is no longer registered in _cannons.
    /// </summary>
    async Task<CannonBullet?> LaunchBulletAsync(GameSession s, CannonUnit unit, GVGCannonConfig cfg,
        SkillConfig skill, BulletExtraParam param)
    {
        // The projectile NPC is LogicData[2].
        if (skill.LogicData is not [_, _, long npcId, ..] ||
            NPCConfig.Get(_data, npcId) is not { } npc || s.Role is null ||
            !_cannons.TryGetValue(unit.Uid, out var standing)) return null;

        // A missing facing defaults to straight along +Z. A zero-length facing or a non-positive
        // speed is rejected below, since the direction could not be normalised.
        Vec3 face = param.FaceVector3D ?? new Vec3 { Z = 1 };
        double length = Math.Sqrt(face.X * face.X + face.Y * face.Y + face.Z * face.Z);
        if (length < 1e-6 || param.Speed <= 0) return null;

        var start = Muzzle(unit, cfg, face);
        double speed = param.Speed / 100.0;          // cm/s → m/s
        double gravity = Math.Max(0, param.Gravity / 100.0);
        // The velocity is the unit facing times speed. A facing of (0, 3, 4) at Speed 2500 gives
        // 25 m/s, so the velocity is (0, 15, 20).
        var velocity = new Vec3 { X = (float)(face.X / length * speed),
            Y = (float)(face.Y / length * speed), Z = (float)(face.Z / length * speed) };

        double flight = FlightSeconds(unit, start, velocity, gravity);
        // Only the horizontal distance from the cannon to the landing point counts. With
        // IndicatorRadius 3000 the reach is 30 m plus CannonReachSlack. An IndicatorRadius of 0 or
        // less switches the check off.
        double dx = start.X + velocity.X * flight - unit.X, dz = start.Z + velocity.Z * flight - unit.Z;
        double landingDistance = Math.Sqrt(dx * dx + dz * dz);
        double aim = cfg.IndicatorRadius / 100.0;
        if (cfg.IndicatorRadius > 0 && landingDistance > aim + CannonReachSlack)
        {
            _scene.Cheats.Refused(s, "cannon", $"shot lands {landingDistance:F0} m out, aim reach {aim:F0} m");
            return null;
        }

        // The Uid combines a fixed high-bit tag with a serial that Interlocked.Increment keeps
        // distinct across concurrent launches.
        var bullet = new CannonBullet
        {
            Uid = 0x0002_0100_0000_0000L | Interlocked.Increment(ref _bulletSerial),
            SceneEntry = unit.SceneEntry, InstanceId = unit.InstanceId,
            X = start.X, Y = start.Y, Z = start.Z, Face = unit.Face, NpcId = (int)npcId,
            Shooter = s.Role.Id, Camp = unit.Camp, Velocity = velocity, Gravity = (float)gravity,
            LaunchMs = MonsterService.NowMs, FlightMs = (int)(flight * MsPerSecond),
            // The flight object shows under its NPC's type.
            EntityType = (int)npc.NPCType,
        };
        // If the room refuses the prop, no explosion is scheduled.
        if (!await _instances.AddPropAsync(standing.Room, bullet)) return null;

        // The blast point is fixed here from the launch-time path, so the explosion does not
        // recompute it later.
        var landing = bullet.At(flight);
        _loop.ScheduleLegacy(TimeSpan.FromMilliseconds(bullet.FlightMs),
            () => ExplodeAsync(s, standing.Room, bullet, skill, landing), "LaunchBulletAsync");
        return bullet;
    }

    /// <summary>The shell spawns at the cannon shifted by its FireOffset (side, height, forward; cm),
    /// turned along the aim.</summary>
    static Vec3 Muzzle(CannonUnit unit, GVGCannonConfig cfg, Vec3 dir)
    {
        var offset = cfg.FireOffset;
        double side = offset.Length > 0 ? offset[0] / 100.0 : 0, height = offset.Length > 1 ? offset[1] / 100.0 : 0, fwd = offset.Length > 2 ? offset[2] / 100.0 : 0;
        // Only the horizontal part of the aim sets the heading. A near-vertical aim falls back to
        // +Z.
        double h = Math.Sqrt(dir.X * dir.X + dir.Z * dir.Z);
        // The side axis is (fz, -fx). Aiming along +X puts the forward offset on +X and moves a 1
        // m side offset to Z - 1.
        double fx = h > 1e-6 ? dir.X / h : 0, fz = h > 1e-6 ? dir.Z / h : 1;
        return new Vec3
        {
            X = (float)(unit.X + fx * fwd + fz * side),
            Y = (float)(unit.Y + height),
            Z = (float)(unit.Z + fz * fwd - fx * side),
        };
    }

    /// <summary>Time until the ballistic path meets walkable ground or 12 s elapse.</summary>
    double FlightSeconds(CannonUnit unit, Vec3 start, Vec3 velocity, double gravity)
    {
        var nav = _maps.Map(unit.SceneEntry)?.Nav;
        // The path is sampled every 0.02 s until MaxFlightSeconds.
        for (double t = 0.02; t < MaxFlightSeconds; t += 0.02)
        {
            double x = start.X + velocity.X * t, z = start.Z + velocity.Z * t;
            double y = start.Y + velocity.Y * t - gravity * t * t / 2;
            // The navmesh is queried from 50 units above the shell's current height. Without a
            // navmesh the cannon's own height serves as the ground.
            double ground = nav?.WalkHeight((float)x, (float)z, (float)y + 50) ?? unit.Y;
            // A shell lands only once it is descending. With vy 15 and gravity 10 it cannot land
            // before the apex at 1.5 s, so terrain crossed on the way up does not stop it.
            if (y <= ground && velocity.Y - gravity * t <= 0) return t;
        }
        return MaxFlightSeconds;
    }

    /// <summary>Points the player's camera at the shell.</summary>
    Task FollowBulletAsync(GameSession s, CannonBullet bullet)
    {
        var change = new CustomDataChange { EntityId = s.Role!.Id };
        change.CustomDatas.Add(new CustomData
        {
            Id = CameraFollowBullet,
            CustomParam = new CustomParam
            {
                Tp = CustomParam.Types.ParamType.ListLong,
                ListLongParam = { bullet.Uid, 1000, 0, 0 },
            },
        });
        return Send(s, 31018, change);
    }

    async Task ExplodeAsync(GameSession s, InstanceService.Room room, CannonBullet bullet,
        SkillConfig skill, Vec3 landing)
    {
        // The prop is removed first in every case. Damage is skipped if the room closed, the
        // shooter lost their role or the shooter is no longer in this war room.
        await _instances.RemovePropAsync(room, bullet);
        if (room.Closed || s.Role is null || WarRoomOf(s)?.Room != room) return;
        // The radius comes from LogicData[4] in centimetres when that value is present and
        // positive, so 800 gives 8 m. Otherwise it is 5 m.
        float radius = (skill.LogicData is [..] rest) && rest.Length >= 5 && rest[4] > 0 ? rest[4] / 100f : 5f;
        // Monsters in the blast first, then hostile players standing in it.
        var hit = _combat.MonstersNear(s, landing, radius);
        if (hit.Count > 0) await _combat.CastExtraAsync(s, skill.Row, hit, false);
        // Players are copied to a list before the awaited casts, so the loop walks a fixed
        // snapshot. Their distance is measured on X and Z only.
        foreach (var p in _world.PlayersIn(s.WorldScene).ToList())
            if (!ReferenceEquals(p, s) && !p.Dead && p.Role is not null && _combat.Hostile(s, p) &&
                MonsterService.Distance(p.Position.X, p.Position.Z, landing.X, landing.Z) <= radius)
                await _combat.CastExtraOnPlayerAsync(s, skill, p);
    }

    // ---- Command boards, marks, gather calls, and command skills.

    /// <summary>The player's side in a siege or territory battle, or null.</summary>
    CommandSide? CommandSideOf(GameSession s)
    {
        // A player with no guild has no side. A siege membership is checked before a territory
        // battle.
        long guild = OwnId(s);
        if (guild == 0) return null;
        // Members are active room members who pass the same membership check and share the
        // caller's guild. The array is rebuilt on every call.
        if (s.SiegeBattle is { } siege && SiegeMember(s, siege))
            return new(siege.Command, guild,
                siege.Room.ActiveMembers.Select(m => m.Session).Where(p => SiegeMember(p, siege) && OwnId(p) == guild).ToArray());
        if (s.TerritoryBattle is { } battle && Member(s, battle))
            return new(battle.Command, guild,
                battle.Room.ActiveMembers.Select(m => m.Session).Where(p => Member(p, battle) && OwnId(p) == guild).ToArray());
        return null;
    }

    /// <summary>Whether the player holds the guild's battlefield-command right.</summary>
    bool Commands(GameSession s, long guild) => _guilds.HasRight(guild, s.Role!.Id, BattlefieldCommandRight);

    long LeadsTeam(GameSession s)
    {
        // Returns the team id only when the caller is its leader, otherwise 0.
        var (team, leader) = _teams.TeamOf(s.Role!.Id);
        return team > 0 && leader == s.Role.Id ? team : 0;
    }

    /// <summary>The board row a mark type maps onto: Commander is the guild-wide commander board;
    /// TeamLeader writes the setter's own team's slots. Returns null when the setter's authority
    /// does not cover that row.</summary>
    Vec3?[]? MarkSlotsFor(GameSession s, CommandSide side, DungeonMarkType type)
    {
        // Commander rows are keyed by guild and team rows by team id. Any other mark type has no
        // row.
        if (type == DungeonMarkType.DungeonMarkCommander)
            return Commands(s, side.Guild) ? MarksFor(side.Board.CommanderMarks, side.Guild) : null;
        if (type == DungeonMarkType.DungeonMarkTeamLeader)
            return LeadsTeam(s) is var team and > 0 ? MarksFor(side.Board.TeamMarks, team) : null;
        return null;
    }

    /// <summary>The roles a board row syncs to: the whole side, or the setter's own team for
    /// TeamLeader rows.</summary>
    IEnumerable<GameSession> MarkAudience(GameSession s, CommandSide side, DungeonMarkType type)
    {
        // For the team row the audience is filtered to side members who are in the setter's team.
        if (type != DungeonMarkType.DungeonMarkTeamLeader) return side.Members;
        long team = _teams.TeamOf(s.Role!.Id).TeamId;
        return side.Members.Where(p => _teams.TeamOf(p.Role!.Id).TeamId == team);
    }

    /// <summary>Slot i carries its global mark id, as read back by FromGlobalMarkId; cleared slots are left out.</summary>
    static DungeonSetMarkPosNtf MarkSnapshot(Vec3?[]? slots, DungeonMarkType type)
    {
        var n = new DungeonSetMarkPosNtf { MarkType = type };
        if (slots is not null)
            for (int i = 0; i < slots.Length; i++)
                if (slots[i] is { } pos)
                    n.Pos.Add(new DungeonMarkPos { Id = ((int)type - 1) * MarkSlots + i + 1, Pos = pos.Clone(), MarkType = type });
        return n;
    }

    /// <summary>Mark id 1.. → (row, slot), MarkSlots slots per row.</summary>
    static (DungeonMarkType type, int slot) FromGlobalMarkId(int id)
        => ((DungeonMarkType)((id - 1) / MarkSlots + 1), (id - 1) % MarkSlots);

    async Task SetMarkAsync(GameSession s, DungeonSetMarkPosReq req)
    {
        var response = new DungeonSetMarkPosRsp { BDel = req.BDel, Pos = req.Pos };
        var type = req.Pos?.MarkType ?? DungeonMarkType.DungeonMarkNone;
        int slot = -1;
        // A delete with a positive id takes its row and slot from the id, overriding Pos.MarkType.
        // A delete with an id of 0 or less keeps slot -1 and clears the whole row below.
        if (req.BDel && req.Pos is { } clearPos && clearPos.Id > 0)
            (type, slot) = FromGlobalMarkId(clearPos.Id);
        Vec3?[]? slots = null;

        var side = CommandSideOf(s);
        if (side is null) response.Result = ErrorCode.TerritoryPlayerNotInTerritory;
        else if (req.Pos is null || (type != DungeonMarkType.DungeonMarkCommander && type != DungeonMarkType.DungeonMarkTeamLeader)
            || (req.BDel ? req.Pos.Id > 2 * MarkSlots : req.Pos.Pos is null))
            response.Result = ErrorCode.RoleArgument;
        else if (MarkSlotsFor(s, side.Value, type) is not { } shared)
            response.Result = ErrorCode.TerritoryNoAuthority;
        else if (req.BDel)
        {
            if (slot < 0) Array.Clear(shared);
            else shared[slot] = null;
            slots = shared;
        }
        else if (Array.IndexOf(shared, null) is var free and >= 0)
        {
            // The position is cloned, so the board does not share the request's object.
            shared[free] = req.Pos.Pos.Clone();
            slots = shared;
        }
        else response.Result = ErrorCode.RoleArgument;

        // The caller always gets a reply. Only on success does the audience receive the whole row.
        await Send(s, SetMark, response);
        if (response.Result == ErrorCode.Success)
            await RoleFanout.EachAsync(MarkAudience(s, side!.Value, type), p => p.SendGameAsync(MarkNotify, MarkSnapshot(slots, type)));
    }

    async Task GatherAsync(GameSession s, DungeonGatherMarkPosReq req)
    {
        var response = new DungeonGatherMarkPosRsp
        {
            GatherType = req.GatherType,
            Pos = req.Pos,
            GatherGuid = req.GatherGuid,
        };
        var side = CommandSideOf(s);
        // Only ids from 1 to 2 * MarkSlots decode. Any other id leaves slot -1, which the checks
        // below reject as RoleArgument.
        var (type, slot) = req.Pos is { Id: > 0 and <= 2 * MarkSlots } p ? FromGlobalMarkId(p.Id) : (DungeonMarkType.DungeonMarkNone, -1);
        if (side is null) response.Result = ErrorCode.TerritoryPlayerNotInTerritory;
        else if (req.GatherType != DungeonGatherType.DungeonGatherMark || slot < 0) response.Result = ErrorCode.RoleArgument;
        else if (MarkSlotsFor(s, side.Value, type) is not { } slots) response.Result = ErrorCode.TerritoryNoAuthority;
        else if (slots[slot] is null) response.Result = ErrorCode.RoleArgument;

        await Send(s, GatherMark, response);
        if (response.Result != ErrorCode.Success) return;

        // The chat parameters are the caller's name, the mark type and the mark's slot number.
        var chat = new SystemBoardCastMsgNtf { Source = MsgSource.System, ChatId = GatherChat };
        // The slot is sent 1-based, so slot 0 is announced as 1.
        chat.ParamList[1] = new ChatParameter
        {
            Params = { s.Role!.Name, ((int)type).ToString(CultureInfo.InvariantCulture), (slot + 1).ToString(CultureInfo.InvariantCulture) },
            Type = ChatParamType.ChatParamGather,
        };
        // The call reaches the same members who see that mark row.
        await RoleFanout.EachAsync(MarkAudience(s, side!.Value, type), p => p.SendGameAsync(SystemBroadcast, chat));
    }

    async Task CommandMarkAsync(GameSession s, GvgWarUpdateCommandMarkReq req)
    {
        var side = CommandSideOf(s);
        int result = ErrorCode.Success;
        long[]? marks = null;
        if (side is null) result = ErrorCode.TerritoryPlayerNotInTerritory;
        else if (!Commands(s, side.Value.Guild)) result = ErrorCode.TerritoryNoAuthority;
        else
        {
            // Each guild gets a six-entry array on first use. A value of 0 marks an empty entry.
            if (!side.Value.Board.CommandMarks.TryGetValue(side.Value.Guild, out marks))
                side.Value.Board.CommandMarks[side.Value.Guild] = marks = new long[6];
            switch (req.UpdateType)
            {
            // Adding an id already present succeeds without change. Otherwise the id takes the
            // first zero entry, and a full array is refused. With [5, 0, ...], adding 9 fills
            // entry 1.
            case CommandMarkUpdateType.Add: if (req.MarkId > 0) { if (Array.IndexOf(marks, req.MarkId) < 0 && Array.IndexOf(marks, 0L) is var slot and >= 0) marks[slot] = req.MarkId; else if (Array.IndexOf(marks, req.MarkId) < 0) result = ErrorCode.RoleArgument; } else result = ErrorCode.RoleArgument; break;
            // Removing needs a positive id that is present. Only its entry is zeroed.
            case CommandMarkUpdateType.Remove: if (Array.IndexOf(marks, req.MarkId) is var found and >= 0 && req.MarkId > 0) marks[found] = 0; else result = ErrorCode.RoleArgument; break;
            case CommandMarkUpdateType.Clear: Array.Clear(marks); break;
            default: result = ErrorCode.RoleArgument; break;
            }
        }
        await Send(s, CommandMark, new GvgWarUpdateCommandMarkResp { Result = result });
        // On success the whole six-entry array goes to every side member, not just the change.
        if (result == ErrorCode.Success)
            await RoleFanout.EachAsync(side!.Value.Members, p => p.SendGameAsync(CommandMarkNotify, CommandMarkSnapshot(marks)));
    }

    static GvgWarUpdateCommandMarkNotify CommandMarkSnapshot(long[]? marks)
    {
        var n = new GvgWarUpdateCommandMarkNotify();
        // A guild without a command-mark array is sent as six zeros.
        n.MarkIds.Add(marks ?? new long[6]);
        return n;
    }

    async Task SendCommandBoardAsync(GameSession s)
    {
        if (CommandSideOf(s) is not { } side) return;
        // A joining player gets four snapshots: the guild's commander row, their team's row (empty
        // when teamless), the command mark ids and the command-skill timers.
        await s.SendGameAsync(MarkNotify, MarkSnapshot(side.Board.CommanderMarks.GetValueOrDefault(side.Guild), DungeonMarkType.DungeonMarkCommander));
        long team = _teams.TeamOf(s.Role!.Id).TeamId;
        await s.SendGameAsync(MarkNotify, MarkSnapshot(team > 0 ? side.Board.TeamMarks.GetValueOrDefault(team) : null, DungeonMarkType.DungeonMarkTeamLeader));
        await s.SendGameAsync(CommandMarkNotify, CommandMarkSnapshot(side.Board.CommandMarks.GetValueOrDefault(side.Guild)));
        await s.SendGameAsync(CommandSkillNotify, CommandSkillSnapshot(CommandSkillsOf(side), CommandRules(s), CommandNow));
    }

    static long CommandNow => MonsterService.NowMs;

    /// <summary>
    /// Siege battles use the siege rule table. Territory battles, and any session without a siege,
    /// use the territory one.
    /// </summary>
    static Dictionary<int, CommandSkillRule> CommandRules(GameSession s)
        => s.SiegeBattle is null ? TerritoryCommandSkills : SiegeCommandSkills;

    static CommandSkillState CommandSkillsOf(CommandSide side)
    {
        // The skill state is created per guild on first access, so snapshots of an unused side
        // still carry a state object.
        if (!side.Board.Skills.TryGetValue(side.Guild, out var state))
            side.Board.Skills[side.Guild] = state = new CommandSkillState();
        return state;
    }

    /// <summary>Pure use-timer recovery: pending uses leave one by one once the recover
    /// window closes.</summary>
    static DungeonCommandSkillInfo SkillInfo(CommandSkillState state, int skill, CommandSkillRule rule, long now)
    {
        // The stored info is created lazily and updated in place. Readers therefore also advance
        // the recovery.
        if (!state.Skills.TryGetValue(skill, out var info))
            state.Skills[skill] = info = new DungeonCommandSkillInfo { SkillId = skill, MaxUseTimes = rule.MaxUses };
        // Each closed window returns one use and opens the next window back to back. With
        // RecoverMs 10000, two uses and RecoverEnd 100000, a read at 115000 returns both uses and
        // leaves RecoverEnd at 110000.
        while (info.UseTimes > 0 && info.RecoverEnd > 0 && info.RecoverEnd <= now)
        {
            info.UseTimes--;
            if (info.UseTimes > 0) { info.RecoverStart = info.RecoverEnd; info.RecoverEnd += rule.RecoverMs; }
        }
        return info;
    }

    int? CommandSkillAdmit(GameSession s, int skill)
    {
        // Null means the skill id is absent from the siege table, for territory sessions too.
        if (!SiegeCommandSkills.ContainsKey(skill)) return null;
        if (CommandSideOf(s) is not { } side || !CommandRules(s).TryGetValue(skill, out var rule)) return ErrorCode.TerritoryCommandSkillSourceError;
        if (!Commands(s, side.Guild)) return ErrorCode.TerritoryNoAuthority;
        var state = CommandSkillsOf(side);
        long now = CommandNow;
        var info = SkillInfo(state, skill, rule, now);
        // A cast is refused as a cooldown if the shared cooldown, the skill's own cooldown or an
        // exhausted use count blocks it.
        return state.CommonCdEnd > now || info.SkillCdEnd > now || info.UseTimes >= rule.MaxUses ? ErrorCode.ChangeActionCoolDown : ErrorCode.Success;
    }

    async Task CommandSkillCastAsync(GameSession s, int skill)
    {
        // This applies no authority or cooldown check of its own. Those live in CommandSkillAdmit.
        if (CommandSideOf(s) is not { } side || !CommandRules(s).TryGetValue(skill, out var rule)) return;
        var state = CommandSkillsOf(side);
        long now = CommandNow;
        var info = SkillInfo(state, skill, rule, now);
        // A new recovery window opens only when none is pending or the current one has expired.
        // With RecoverMs 30000, a first cast at 1000 opens 1000 to 31000, and a second cast at
        // 5000 only raises UseTimes to 2.
        if (info.UseTimes == 0 || info.RecoverEnd <= now) { info.RecoverStart = now; info.RecoverEnd = now + rule.RecoverMs; }
        info.UseTimes++;
        info.SkillCdStart = now;
        info.SkillCdEnd = now + rule.CdMs;
        state.CommonCdStart = now;
        state.CommonCdEnd = now + CommandCommonCdMs;
        await RoleFanout.EachAsync(side.Members, p => p.SendGameAsync(CommandSkillNotify, CommandSkillSnapshot(state, CommandRules(s), now)));
        var commander = s;
        // When the window closes, the side is resolved again from the commander and resent its
        // timers, so clients see the use return. Nothing is sent if the commander has left the
        // battle.
        _loop.ScheduleRuntime(TimeSpan.FromMilliseconds(Math.Max(0, info.RecoverEnd - now)), async () =>
        {
            if (CommandSideOf(commander) is { } current) await SendCommandSkillsAsync(current, commander);
        }, "CommandSkillCastAsync");
    }

    static DungeonCommandSkillNotify CommandSkillSnapshot(CommandSkillState state, Dictionary<int, CommandSkillRule> rules, long now)
    {
        var n = new DungeonCommandSkillNotify { CommonCdStartMs = state.CommonCdStart, CommonCdEndMs = state.CommonCdEnd };
        // Every skill in the rule table is listed, recovered up to now, and cloned so the notify
        // does not alias the stored state.
        foreach (var (skill, rule) in rules) n.SkillInfos[skill] = SkillInfo(state, skill, rule, now).Clone();
        return n;
    }

    /// <summary>
    /// The rule table is chosen from whichever member is passed, so that member must be in the same
    /// kind of battle as the side.
    /// </summary>
    static Task SendCommandSkillsAsync(CommandSide side, GameSession anyMember)
        => RoleFanout.EachAsync(side.Members, p => p.SendGameAsync(CommandSkillNotify, CommandSkillSnapshot(CommandSkillsOf(side), CommandRules(anyMember), CommandNow)));

    /// <summary>The protocol's error codes as the int results these replies carry.</summary>
    static class ErrorCode
    {
        /// <summary>
        /// The protocol codes are cast to int, matching the int Result fields these replies carry.
        /// </summary>
        public const int Success = (int)Romsg.ErrorCode.Success, ChangeActionCoolDown = (int)Romsg.ErrorCode.ChangeActionCoolDown,
            ChangeActionEmptyRemains = (int)Romsg.ErrorCode.ChangeActionEmptyRemains, RoleArgument = (int)Romsg.ErrorCode.RoleArgument,
            SceneActionInvalid = (int)Romsg.ErrorCode.SceneActionInvalid,
            TerritoryCommandSkillSourceError = (int)Romsg.ErrorCode.TerritoryCommandSkillSourceError,
            TerritoryNoAuthority = (int)Romsg.ErrorCode.TerritoryNoAuthority,
            TerritoryPlayerNotInTerritory = (int)Romsg.ErrorCode.TerritoryPlayerNotInTerritory;
    }
}
