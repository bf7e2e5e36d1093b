/*
 * Handles two guild requests: building a wartime siege cannon and posting a recruitment notice. A
 * cannon build has two phases. The request handler validates, consumes the role's prepaid item,
 * saves the guild, reports a timed build and schedules BuildCannonCoreAsync. That callback uses a
 * per-role token in _building to drop stale runs, raises the cannon, then inside RunGuildAsync
 * either keeps it in _cannonOf or removes it and refunds one item to the guild. Recruitment
 * enforces a cooldown stored on the guild, or in _guildlessRecruitMs for roles without one.
 */
using System.Text.Json;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data.Config;

namespace LansaNix.Server.Game;

public sealed partial class GuildService {
    // 攻城炮建造请求：校验位置后开始计时建造
    async Task HandleBuildCannonAsync(GameSession s, Romsg.GuildAttackCityBuildReq req) {
        var state = Own(s);
        var role = s.Role.Id;
        var itemId = state == null ? 0 : state.WartimePrepay.GetValueOrDefault(role);
        var row = CannonRow(itemId);
        var site = WarMachines;
        // Checks run in order and the first failure wins; a role that already has an entry in
        // _building is rejected, so each role has at most one build pending.
        var result = state == null ? 6001
            : WarSideOf?.Invoke(s) is not > 0 || site == null ? 28
            : row == null || req.Pos == null || _building.ContainsKey(role) ? 82
            : site.CheckPlace(s, row.Value, req.Pos);
        if (result != 0) {
            await s.SendGameAsync(BuildCannon, new Romsg.GuildAttackCityBuildResp { Result = result });
            return;
        }

        // The prepaid item is consumed before the timer starts; a failed build is refunded later
        // by BuildCannonCoreAsync, not restored here.
        state!.WartimePrepay.Remove(role);
        await SaveGuildAsync(state, null, null);
        await s.SendGameAsync(BuildCannon, new Romsg.GuildAttackCityBuildResp {
            Item = new Romsg.GuildWartimeItem { ItemId = itemId, ItemCount = 1 }
        });

        var cannonRow = row!.Value;
        // The callback only proceeds if _building still holds this exact token for the role.
        var token = Interlocked.Increment(ref _buildSerial);
        _building[role] = (token, itemId);
        // Negative build times are clamped, so BuildTime -500 gives buildMs 0 and CompleteTime
        // equal to now.
        var buildMs = Math.Max(0L, new GVGCannonConfig(cannonRow).BuildTime);
        await site!.BuildStateAsync(s, new Romsg.BuildCannonState {
            Progress = Romsg.BuildCannonState.Types.EBuildProcess.Building,
            GvgCannonConfigId = new GVGCannonConfig(cannonRow).Id,
            CompleteTime = NowMs() + buildMs
        });

        var pos = req.Pos!.Clone();
        var face = req.Face;
        var guild = state.Id;
        _loop.ScheduleRuntime(TimeSpan.FromMilliseconds(buildMs),
            () => BuildCannonCoreAsync(guild, role, cannonRow, token, s, pos, face), nameof(BuildCannonCoreAsync));
    }

    // 攻城炮建造完成：立起炮台，失败则退还道具
    async Task BuildCannonCoreAsync(long guild, long role, JsonElement row, long token, GameSession s, Romsg.Vec3 pos, float face) {
        if (!_building.TryGetValue(role, out var pending) || pending.Item1 != token) return;
        _building.TryRemove(role, out _);
        var site = WarMachines;
        // The cannon is raised only if the session still belongs to the same role, is not dead and
        // is on a war side; otherwise uid stays 0 and the refund path below runs.
        var alive = s.Role?.Id == role && !s.Dead && WarSideOf?.Invoke(s) > 0;
        var uid = alive ? await site.RaiseAsync(s, row, pos, face) : 0L;
        if (alive) await site.BuildStateAsync(s, null);

        await RunGuildAsync(null, [guild], [], async () => {
            var state = _store.Get(guild);
            // If the role has left the guild, any raised cannon is removed with no refund.
            if (state == null || !state.Members.ContainsKey(role)) {
                if (uid != 0) await site.RemoveAsync(uid);
                return;
            }
            // The role's tool must still be Firearm when the build completes, or the cannon is
            // removed and refunded.
            if (uid != 0 && ToolOf(state, role) != Romsg.WartimeToolType.Firearm) {
                await site.RemoveAsync(uid);
                uid = 0;
            }
            if (uid == 0) {
                // The refund uses the config's ItemId and goes into the guild's WartimeItems, not
                // back into WartimePrepay.
                var refund = (int)new GVGCannonConfig(row).ItemId;
                state.WartimeItems[refund] = state.WartimeItems.GetValueOrDefault(refund) + 1;
                await SaveGuildAsync(state, null, null);
                await PushStoreAsync(state);
                return;
            }
            // A role keeps one cannon in _cannonOf, so an older one is removed.
            if (_cannonOf.TryGetValue(role, out var previous) && previous != uid) {
                await site.RemoveAsync(previous);
            }
            _cannonOf[role] = uid;
            await PushToolPermissionAsync(state, role);
            await PushToolChangesAsync(state, SlotsOf(state, role).ToList());
        }, false, false, false);
    }

    // 发布招募信息
    async Task HandleRecruitAsync(GameSession s, Romsg.GuildRecruitReq req) {
        var state = Own(s);
        var now = NowMs();
        // Cooldown is in seconds and both settings default to 300.
        var cooldown = state?.Status == 1
            ? Setting("GuildResponseReleaseRecruitment", [300L])[0]
            : Setting("GuildRecruitButtonCD", [300L])[0];
        var last = state == null
            ? (s.Role == null ? 0L : _guildlessRecruitMs.GetValueOrDefault(s.Role.Id))
            : state.LastRecruitMs;
        var result = s.Role == null ? 82
            : state != null && !HasRight(state, s.Role.Id, 7) ? ErrNoPermission
            : string.IsNullOrWhiteSpace(req.Content) || req.Content.Length > Setting("GuildRecruitNoticeMaxNum", [80L])[0] ? 10027
            : Sensitive(req.Content) ? 33
            : last + cooldown * 1000L > now ? 161
            : 0;
        if (result == 0) {
            if (state == null) {
                _guildlessRecruitMs[s.Role!.Id] = now;
            } else {
                state.LastRecruitMs = now;
                await SaveGuildAsync(state, null, null);
            }
            await _chat.PublishRecruitmentAsync(s, req.Content, state?.Id ?? 0L, state?.Status == 1, state?.Members.Count ?? 0);
        }
        // NextTime is in seconds: on success now/1000 + cooldown, on failure last/1000 + cooldown.
        await s.SendGameAsync(Recruit, new Romsg.GuildRecruitResp {
            Result = result,
            Content = req.Content,
            NextTime = result == 0 ? now / 1000L + cooldown : last / 1000L + cooldown,
            IsNormal = state?.Status == 2
        });
    }
}
