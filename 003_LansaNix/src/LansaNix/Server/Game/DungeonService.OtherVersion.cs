using System.Collections.Concurrent;
using System.Text.Json;
using System.Threading.Channels;
using System.Globalization;
using Google.Protobuf;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

/// <summary>Leaving a cleared room, as another server version wrote it.</summary>
public sealed partial class DungeonService
{
    /// <summary>MainEntryRan._requestClose for single/team runs: the room closes
    /// 5 s after victory. Raid rooms (Gm/Mm multi) live as long as the room and
    /// only the client's own exit (EsDungeonClose -> PlayerLeave) ends them.</summary>
    private static bool LeavesAfterClear(Attempt a)
    {
        if (a.Plan.Multi != null) return false;
        DungeonConfig config = new(a.Plan.Config);
        return config.PlaneMapId != 0 && config.RoleCntLimit == 1;
    }

    private void ScheduleLeaveAfterClear(GameSession s, Attempt a)
    {
        // The role id is captured now because the session's Role may change before the delayed
        // callback runs.
        long roleId = s.Role?.Id ?? 0;
        _loop.ScheduleLegacy(TimeSpan.FromSeconds(5), async () =>
        {
            s.LeaveReason = LeaveReason.GameFinish;
            try
            {
                s.Leaving = true;
                await _character.LeaveDungeonAsync(s, a);
            }
            finally { s.Leaving = false; }
            s.DisconnectRecovery = Disconnect.Serialize(BuildDisconnectState(s));
            _ = _character.SaveAsync(s);
            s.QueueAction(() =>
            {
                s.Room = null;
                s.GridX = s.GridY = -1;
            });

            // Captured before this role is removed. An empty list means the leaver was the last
            // member, so room-wide boss and effect state is cleared.
            GameSession[] remaining = _sessions.Active
                .Where(p => p.DungeonAttempt == a && p.InstanceId == a.Room.Id && p.Role is not null && !p.Leaving)
                .ToArray();
            DungeonRoom.OrdersAbort();
            a.Room.ActiveMembers.Remove(roleId);
            if (a.Room.Closed)
            {
                foreach (GameSession other in remaining) other.DungeonGeneration = null;
                a.Room.Entities.ClearByOwner(0);
                _sessions.Reset(Role.CategoryMonster);
                // A closed room is relocated after a short extra delay. Its shared state is
                // cleared only when nobody remains, and only if the room is not reusable.
                _loop.ScheduleLegacy(TimeSpan.FromSeconds(0.5), async () =>
                {
                    if (!a.Room.Reusable)
                    {
                        if (remaining.Length == 0)
                        {
                            _combat.BossHealth.Clear();
                            _combat.BossSkillCd.Clear();
                            _combat.BossScript.Clear();
                            _combat.ClearForgeStaging(a.Room.Id);
                            _character.ForgeEffects.Remove(a.Room.Id);
                            _combat.ClearUltimateRecovery(a.Room.Id);
                            _character.ClearRoomUltimateMark(a.Room.Id);
                            _character.Strategies.Clear(a.Room.Id);
                            _character.ClearBreakEffects(a.Room.Id);
                            _character.ClearRoomCharms(a.Room.Id);
                            _combat.ClearRoomWarning(a.Room.Id);
                            _data.ClearNpcGrowth(a.Room.Id);
                        }
                        await _combat.RelocateEveryoneAsync(a);
                        if (remaining.Length == 0) _data.AggregateNpcGrowth(a.Room.Id);
                    }
                }, $"ScheduleLeaveAfterClear({roleId})");
                return;
            }

            if (remaining.Length == 0)
            {
                _combat.BossHealth.Clear();
                _combat.BossSkillCd.Clear();
                _combat.BossScript.Clear();
                foreach (MonsterUnit boss in a.Room.Monsters.Where(m => m.Boss != null)) boss.Boss!.NextScript = 0;
                _combat.ClearForgeStaging(a.Room.Id);
                _character.ForgeEffects.Remove(a.Room.Id);
                _combat.ClearUltimateRecovery(a.Room.Id);
                _character.ClearRoomUltimateMark(a.Room.Id);
                _character.Strategies.Clear(a.Room.Id);
                _character.ClearBreakEffects(a.Room.Id);
                _character.ClearRoomCharms(a.Room.Id);
                _combat.ClearRoomWarning(a.Room.Id);
                foreach (MonsterUnit monster in a.Room.Monsters) monster.TrialTriggered.Clear();
                foreach (MonsterUnit monster in a.Room.Monsters.Where(m => m.Boss != null))
                {
                    monster.Boss!.BreakerSkillId = 0;
                    monster.Boss.CurrentCasting = 0;
                }
                a.Room.Entities.ClearByOwner(0);
                // Bosses are registered again so the open room can be replayed with fresh scripts.
                foreach (MonsterUnit boss in a.Room.Monsters.Where(m => m.Boss != null))
                    _loop.RegisterMonster(a.Room, boss);
                _data.ClearNpcGrowth(a.Room.Id);
            }
        }, "ScheduleLeaveAfterClear");
    }
}
