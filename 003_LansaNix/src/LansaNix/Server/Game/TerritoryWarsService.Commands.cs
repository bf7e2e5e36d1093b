/*
 * Applies the effects of territory-war command skills: buffing or reviving nearby allies on the
 * caster's side, or opening an emergency call that lets side members accept a teleport to the
 * caster's position. The call is kept on the side's command-skill state, so the expiry timer, each
 * teleport response and a newer call all compare against that one object before clearing it. The
 * rest stages world state per game-loop work permit, gathers the reservation keys a mutation needs
 * and enters the shared gate with an ownership scope.
 */
using System.Text.Json;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class TerritoryWarsService
{
    async Task CommandSkillLandedAsync(GameSession s, JsonElement row)
    {
        // Sessions outside a command side or without a role get no effect.
        if (CommandSideOf(s) is not { } side || s.Role is not { } role)
            return;
        var config = new SkillConfig(row);
        // Range is stored in hundredths, so 500 gives a radius of 5.0; an empty Range gives 0.
        var radius = config.Range.FirstOrDefault() / 100f;
        // Sorted nearest first, so the Take calls below reach the closest allies.
        var allies = side.Members
            .Where(p => p.Role is not null && !p.SceneLoading && p.WorldScene == s.WorldScene &&
                        MonsterService.Distance(p.Position.X, p.Position.Z, s.Position.X, s.Position.Z) <= radius)
            .OrderBy(p => MonsterService.Distance(p.Position.X, p.Position.Z, s.Position.X, s.Position.Z)).ToArray();
        switch ((int)config.Id)
        {
            case 4909001: case 4909101:
                // At least one target is taken even when TargetMax is 0 or negative. Each Buff1
                // entry needs three or more values: value 0 and value 2 go to the buff call and
                // value 1 is not read.
                foreach (var ally in allies.Where(p => !p.Dead).Take((int)Math.Max(1, config.TargetMax)))
                    foreach (var g in config.Buff1 ?? [])
                        if (g.Length >= 3)
                            await _buffs.AddAsync(ally, (int)g[0], (int)g[2], role.Id);
                break;
            case 4909201:
                // Buffs only go to dead allies whose revive actually went through.
                foreach (var ally in allies.Where(p => p.Dead).Take((int)Math.Max(1, config.TargetMax)))
                    if (await ReviveByCommandAsync(ally))
                        foreach (var g in config.Buff1 ?? [])
                            if (g.Length >= 3)
                                await _buffs.AddAsync(ally, (int)g[0], (int)g[2], role.Id);
                break;
            case EmergencyCall:
                await StartEmergencyCallAsync(s, side);
                break;
        }
    }
    async Task<bool> ReviveByCommandAsync(GameSession fallen)
    {
        // Fails without claiming when the buff service reports the forbidden check for 16 or
        // another revive already holds the claim.
        if (_buffs.HasForbidden(fallen, 16) || !_combat.TryClaimRevive(fallen)) return false;
        try
        {
            // The claim is released in finally whether the commit succeeds, fails or throws.
            if (!_combat.CommitReviveClaim(fallen)) return false;
            await _combat.PublishReviveAsync(fallen);
            return true;
        }
        finally { _combat.ReleaseReviveClaim(fallen); }
    }
    async Task StartEmergencyCallAsync(GameSession s, CommandSide side)
    {
        var state = CommandSkillsOf(side);
        // A side holds one call at a time, so any earlier call is cleared and its clear notice
        // sent first.
        if (state.Call is { } prior) await ClearCallAsync(side, prior);
        // Origin is cloned so the commander moving later doesn't move the teleport target.
        var call = new EmergencyCallState { Inviter = s.Role!.Id, Origin = s.Position.Clone(), Until = CommandNow + CallMs };
        // Members without a role are not invited, and neither is the caster.
        foreach (var p in side.Members.Where(p => !ReferenceEquals(p, s) && p.Role is not null)) call.Invited.Add(p.Role!.Id);
        state.Call = call;
        await RoleFanout.EachAsync(side.Members.Where(p => !ReferenceEquals(p, s)),
            p => p.SendGameAsync(TeleportInvite, new DungeonTeleportInviteNotify { InviteGuid = call.Inviter }));
        await RoleFanout.EachAsync(side.Members, p => p.SendGameAsync(TeleportCount, CallCount(call)));
        var commander = s;
        // The timer clears the call after CallMs only if it is still the side's current call, so
        // it can't wipe a newer call.
        _loop.ScheduleRuntime(TimeSpan.FromMilliseconds(CallMs), async () =>
        { if (CommandSideOf(commander) is { } currentSide && ReferenceEquals(CommandSkillsOf(currentSide).Call, call)) await ClearCallAsync(currentSide, call); }, nameof(StartEmergencyCallAsync));
    }
    static DungeonTeleportAcceptCountNotify CallCount(EmergencyCallState call) => new()
    { InviterGuid = call.Inviter, AcceptCount = call.Accepted.Count, MaxCount = CallMaxPlayers };
    static async Task ClearCallAsync(CommandSide side, EmergencyCallState call)
    {
        // The state is nulled only when it still holds this call, but the clear notice goes to
        // every member either way.
        var state = CommandSkillsOf(side); if (ReferenceEquals(state.Call, call)) state.Call = null;
        await RoleFanout.EachAsync(side.Members, p => p.SendGameAsync(TeleportClear, new DungeonTeleportInviteClearNotify()));
    }
    async Task TeleportResponseAsync(GameSession s, DungeonTeleportResponseReq req)
    {
        var side = CommandSideOf(s); var call = side is null ? null : CommandSkillsOf(side.Value).Call;
        // Checks run in order, so a missing, expired or uninvited call wins over a full one, then
        // death, then being mounted.
        var result = call is null || !call.Invited.Contains(s.Role!.Id) || call.Until <= CommandNow ? 292 :
            call.Accepted.Count >= CallMaxPlayers ? 293 : s.Dead ? 828 : MountService.Rider(s) != 0 ? 5203 : 0;
        // Moving the role from Invited to Accepted means a second accept fails the invite check. A
        // decline leaves the invitation open until the call ends.
        if (result == 0 && req.IsAgree) { call.Accepted.Add(s.Role.Id); call.Invited.Remove(s.Role.Id); }
        await Send(s, TeleportResponse, new DungeonTeleportResponseRsp { Result = result });
        if (result != 0 || !req.IsAgree) return;
        // The teleport keeps the respondent's own facing.
        await _scene.TeleportInMapAsync(s, new MapPoint(call.Origin.X, call.Origin.Y, call.Origin.Z, s.Face));
        await _buffs.AddAsync(s, EmergencyCall, 500, call.Inviter);
        await RoleFanout.EachAsync(side!.Value.Members, p => p.SendGameAsync(TeleportCount, CallCount(call)));
        // Reaching CallMaxPlayers closes the call for everyone.
        if (call.Accepted.Count >= CallMaxPlayers) await ClearCallAsync(side!.Value, call);
    }
    bool RoleRequiresRecovery(long roleId) =>
        _loop.Owners?.Cached(roleId)?.State == Ownership.RoleOwnerState.RecoveryRequired;
    /// <summary>
    /// While a stage is active, only work with the stage's permit reads the staged value; other
    /// work reads a copy of the committed state. Writing from other work while staging throws.
    /// </summary>
    WorldState state { get => _stagedState.Value is { Active: true } stage ? stage.Permit == _loop.CurrentWork ? stage.Value : Copy(_committedState) : _committedState; set { if (_stagedState.Value is { Active: true } stage) { if (stage.Permit != _loop.CurrentWork) throw new InvalidOperationException("Territory stage escaped its game-loop work permit."); stage.Value = value; } else _committedState = value; } }
    IDisposable StageState()
    {
        // The stage starts from a copy. Disposing the lease restores the prior stage and doesn't
        // write the staged value to the committed state.
        var prior = _stagedState.Value; var stage = new StateStage(Copy(state), _loop.CurrentWork); _stagedState.Value = stage;
        // The activity batch is reused only if it is active and belongs to the same work permit.
        var batch = _pendingActivity.Value; if (batch is not { Active: true } || batch.Permit != _loop.CurrentWork) _pendingActivity.Value = new ActivityBatch(_loop.CurrentWork);
        return new StageLease(() => { stage.Active = false; _stagedState.Value = prior; });
    }
    Ownership.ReservationKey[] MutationKeys(GameSession? actor, IReadOnlyCollection<long>? additionalGuilds = null, bool includeParticipants = false)
    {
        // A set, so keys gathered from overlapping sources appear once.
        var keys = new HashSet<Ownership.ReservationKey>
        {
            Ownership.ReservationKey.Entity("realm", "TerritoryWars", "state")
        };
        // Both the state's epoch and the current Epoch are locked, and so is the cleanup season's
        // epoch. They can differ around a season change.
        if (state.Epoch.Length > 0)
            keys.Add(Ownership.ReservationKey.Entity("territory_season", state.Epoch, "state"));
        if (Epoch.Length > 0)
            keys.Add(Ownership.ReservationKey.Entity("territory_season", Epoch, "state"));
        if (_seasonCleanupState is { Epoch.Length: > 0 } cleanupState)
            keys.Add(Ownership.ReservationKey.Entity("territory_season", cleanupState.Epoch, "state"));
        if (actor?.Role is { } actorRole)
            keys.Add(Ownership.ReservationKey.Role(actorRole.Id, "WholeRole"));
        if (includeParticipants)
        {
            // Roles that need recovery are skipped here and in the pending projection list.
            foreach (var session in _sessions.All().Where(s =>
                     s.Role is not null && !RoleRequiresRecovery(s.Role.Id) && s.TerritoryWars is not null
                     && (state.Epoch != Epoch
                         || (s.TerritoryBattle is null && s.TerritoryWars.Fatigue > 0)
                         || (_seasonCleanupState is not null
                             && (s.TerritoryBattle?.Epoch == _seasonCleanupState.Epoch
                                 || s.SiegeBattle?.Epoch == _seasonCleanupState.Epoch)))))
                keys.Add(Ownership.ReservationKey.Role(session.Role!.Id, "WholeRole"));
            var activeBattleRoles = state.Battles.Values.SelectMany(b => b.Players.Keys)
                .Concat(state.SiegeRuns.Values.SelectMany(b => b.Players.Keys))
                .Concat(_seasonCleanupState?.Battles.Values.SelectMany(b => b.Players.Keys) ?? [])
                .Concat(_seasonCleanupState?.SiegeRuns.Values.SelectMany(b => b.Players.Keys) ?? [])
                .Concat(_seasonRoleProjectionPending.Where(id => !RoleRequiresRecovery(id)));
            foreach (var roleId in activeBattleRoles) keys.Add(Ownership.ReservationKey.Role(roleId, "WholeRole"));
        }
        // Ids of 0 or below are dropped, which also removes the 0 used when the actor has no
        // guild.
        foreach (var guildId in state.Rounds.Values.SelectMany(r => r.Zones.Values)
                     .SelectMany(z => z.Entries).Select(e => e.GuildId)
                     .Concat(state.Rounds.Values.SelectMany(r => r.Auto.Keys))
                     .Concat(actor == null ? [] : [Own(actor)?.Id ?? 0])
                     .Concat(additionalGuilds ?? [])
                     .Where(id => id > 0))
            keys.Add(Ownership.ReservationKey.Entity(
                "guild", guildId.ToString(System.Globalization.CultureInfo.InvariantCulture), "state"));
        return keys.ToArray();
    }
    async Task<Ownership.LegacyOwnerScope?> EnterGateAsync(string origin,
        GameSession? actor = null, IReadOnlyCollection<long>? additionalGuilds = null,
        bool includeParticipants = false)
    {
        var owners = _loop.Owners;
        // Without an owner service only the gate is taken and there is no scope.
        if (owners is null)
        {
            await _gate.WaitAsync();
            return null;
        }

        var current = owners.Current;
        // A current scope that is not runtime-only enters through the owners, which take the gate
        // with the keys.
        if (current is { RuntimeOnly: false })
            return await owners.EnterWithGateAsync(
                origin, _gate, MutationKeys(actor, additionalGuilds, includeParticipants));

        using var retry = owners.Retries();
        while (true)
        {
            await _gate.WaitAsync();
            try
            {
                // On success the scope returns with the gate still held.
                if (owners.TryEnter(origin, MutationKeys(actor, additionalGuilds,
                        includeParticipants), retry) is { } scope)
                    return scope;
            }
            catch
            {
                // Release before rethrowing, or the gate would stay taken.
                _gate.Release();
                throw;
            }

            // The change signal is taken before the gate is released, so a change between release
            // and await still wakes this retry.
            var changed = owners.Reservations.Changed;
            _gate.Release();
            await changed;
        }
    }
}
