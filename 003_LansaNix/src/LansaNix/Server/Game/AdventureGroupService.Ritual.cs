/*
 * Runs the founding ritual for a group that is not yet normal. EnterRitualAsync checks the owner's
 * team, adds it to the group, saves, and moves the party into a new dungeon instance tracked by a
 * Ritual in _rituals. Ritual.Step gates the later ops in a fixed order: it stays 0 until
 * SelectSaplingAsync sets 1. WaterAsync raises it to 2 once every participant still in the room
 * has watered, and DeclareAsync calls FoundAsync when each of them has declared, which sets 3.
 * Every step pushes progress into the room members' sworn tasks through TaskService, pinning each
 * member's owner first. FoundAsync then makes the record normal, drops absent members and
 * schedules the room's clearing.
 */
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Extensions.Options;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

/// <summary>
/// The founding ritual: the owner's team enters a dungeon room, picks a sapling there, waters it, and
/// each member declares under it. When everyone in the room has declared, the group becomes a normal
/// group. Each step drives the sworn tasks (AdventureGroupSwornTask) of every member in the room.
/// </summary>
public sealed partial class AdventureGroupService
{
    /// <summary>
    /// Dungeon variable ids sent in the snapshot's Vars: the first carries the player count, the
    /// second the list of role ids in the room.
    /// </summary>
    private const int VarPlayerCount = 127;
    private const int VarPlayerList = 145;

    // --- entering the ritual room ----------------------------------------------------------------

    /// <summary>Op 34014. Every check in order, then the move into a fresh room.</summary>
    public async Task EnterRitualAsync(GameSession s)
    {
        // OwnerOfPending refuses a caller who is not the owner or whose group is already normal; a
        // ritual still open for the group then blocks a second entry.
        int code = OwnerOfPending(s, out var g);
        if (code == 0 && RitualOf(g!.Id) is not null)
        {
            code = ErrCreating;
        }
        if (code == 0)
        {
            // The group is passed in so that team members already in this same group do not fail
            // as members of another group.
            code = PartyCheck(s, g);
        }
        // Death and battle both refuse the move.
        if (code == 0 && (s.Dead || (s.StatusBits & 32768) != 0))
        {
            code = 47;                              // TELEPORT_IS_IN_BATTLL
        }
        // An absent scene row is MAP_NOT_FOUND.
        if (code == 0 && _scene.BornPoint(DungeonScene) is null)
        {
            code = 3720;
        }
        // Stays empty unless every check passed, so the room below is only ever built for a
        // checked party.
        GameSession[] party = Array.Empty<GameSession>();
        if (code == 0)
        {
            // The team joins the group on the way in; the record's member set then covers the team.
            party = _teams.MembersOf(s.Role!.Id).Select(Online).OfType<GameSession>().ToArray();
            foreach (var m in party)
            {
                // Members already in the record keep their row and enter time; only newcomers get
                // a fresh NewMember row.
                if (!g!.Members.ContainsKey(m.Role!.Id))
                {
                    g.Members[m.Role.Id] = NewMember(m.Role.Id);
                }
            }
            foreach (var m in g!.Members.Values)
            {
                m.Declaration = null;               // the ritual opens the declaration again
            }
            // Status 2 is StatusTemp. Sapling and watering counters are zeroed so a repeat attempt
            // after an earlier room closed starts again from step 0.
            g.Status = 2;
            g.SaplingId = 0;
            g.SaplingWatering = 0;
            // The party are now members, so any applications they left on this group are dropped
            // before the save.
            foreach (var m in party)
            {
                g.Applications.Remove(m.Role!.Id);
            }
            // A revision conflict on save is reported to the client as ErrOtherGroup.
            bool changed = await SaveAsync(g);
            if (!changed)
            {
                code = ErrOtherGroup;
            }
        }
        // The result goes out before the room exists; on any non-zero code the method stops here
        // and no instance or Ritual is created.
        await s.SendGameAsync(EnterRitual, new Romsg.EnterSwornBrothersDungeonRes { Result = code });
        if (code != 0)
        {
            return;
        }
        // A separate instance shared by the party.
        var room = _instances.Create(DungeonScene, party);
        var ritual = new Ritual
        {
            GroupId = g!.Id, Room = room, Leader = s.Role!.Id,
            StartMs = _clock.GetUtcNow().ToUnixTimeMilliseconds(),
        };
        foreach (var m in party)
        {
            ritual.Participants.Add(m.Role!.Id);
        }
        // Keyed by group id, so a group has at most one entry; RitualOf ignores it once the room
        // is closed.
        _rituals[g.Id] = ritual;
        Microsoft.Extensions.Logging.LoggerExtensions.LogInformation(_log, "Adventure group {Id} {Name}: creation ritual in room {Room} with {Count} members", g.Id, g.Name, room.Id, party.Length);
        // The configured list is read once; later steps index it as tasks[0] for the sapling,
        // tasks[1] for watering and the last entry for the declaration.
        long[] tasks = SwornTasks;
        foreach (var member in party)
        {
            // Each member first receives the record with IsJoin set and a fresh relation, then has
            // the sworn tasks started, before anyone is moved.
            await SendFullAsync(member, g, true);
            await SyncRelationAsync(member, g);
            Pin(member);
            await _tasks.StartAdventureRitualAsync(member, tasks);
        }
        // Entering happens in a second loop, after all members have their task state; the
        // scene-loaded hook then sends each arrival the record and the room snapshot.
        foreach (var member in party)
        {
            await _instances.EnterAsync(room, member, 3);
        }
    }

    /// <summary>Pins the member's owner to the current ownership context, when it may be pinned.</summary>
    private void Pin(GameSession member)
    {
        // Does nothing when the loop has no current context, the context is runtime-only, the
        // member has no owner key, or the context refuses the key.
        if (_loop.Owners?.Current is { RuntimeOnly: false } owner && member.Owner is { } key && owner.CanPin(key))
        {
            owner.Pin(key);
        }
    }

    /// <summary>A member arriving in a ritual room gets the group record, and the room its snapshot.</summary>
    private async Task OnSceneLoadedAsync(GameSession s)
    {
        // Registered on every scene load, so it leaves at once for any other scene and for the
        // open-world copy (instance 0).
        if (s.SceneEntry != DungeonScene || s.InstanceId == 0)
        {
            return;
        }
        // _rituals is keyed by group, so the ritual is found by scanning for the room id; a closed
        // room never matches.
        var ritual = _rituals.Values.FirstOrDefault(r => r.Room.Id == s.InstanceId && !r.Room.Closed);
        if (ritual is null || _store.Get(ritual.GroupId) is not { } g)
        {
            return;
        }
        // The snapshot is re-broadcast to the whole room so members who arrived earlier see the
        // new count and list.
        await SendFullAsync(s, g);
        await BroadcastSnapshotAsync(ritual);
    }

    /// <summary>The dungeon's base info for everyone in the room: the group, the time limit and the members.</summary>
    private Task BroadcastSnapshotAsync(Ritual ritual)
    {
        // Only participants currently active in the room are counted and addressed.
        var members = RoomMembers(ritual);
        // _iLimitTime is added straight to the millisecond StartMs, so it is read as milliseconds;
        // without a DungeonConfig row the fallback is used.
        long limit = _data.Row("DungeonConfig", DungeonScene) is { } row ? GameData.Int(row, "_iLimitTime") : 36000000;
        var snapshot = new Romsg.DungeonBaseInfoNotify
        {
            DungeonEntry = DungeonScene, DungeonId = ritual.Room.Id, Stage = 1, Level = 1,
            ChangeType = Romsg.DungeonBaseInfoNotify.Types.eChangeType.All,
            InitData = new Romsg.DungeonInitData
            {
                AdventureGroupDungeonInitData = new Romsg.AdventureGroupDungeonInitData { AdventureGroupId = ritual.GroupId },
            },
            StageModuleData = new Romsg.DungeonStageModuleData
            {
                MapState = 1, Stage = 1, MapStateStartTime = ritual.StartMs, StageStartTime = ritual.StartMs,
                MapStateEndTime = ritual.StartMs + limit, StageEndTime = ritual.StartMs + limit,
            },
            Vars =
            {
                new Romsg.DungeonVar { VarId = VarPlayerCount, Vi64 = { (long)Math.Max(1, members.Length) } },
                new Romsg.DungeonVar { VarId = VarPlayerList, Vi64 = { members.Select(p => p.Role!.Id) } },
            },
        };
        // Sent with message id 30401 to every room member at once; the returned task completes
        // when all sends have.
        return Task.WhenAll(members.Select(p => p.SendGameAsync(30401, snapshot)));
    }

    // --- sapling ---------------------------------------------------------------------------------

    /// <summary>Op 34015: the owner picks the group's sapling in the ritual room, once.</summary>
    public async Task SelectSaplingAsync(GameSession s, Romsg.SelectSaplingReq req)
    {
        var g = Own(s);
        var ritual = g is null ? null : RitualHere(s, g);
        // Checks run in order: group, presence in this group's ritual room, ownership, sapling not
        // yet chosen and step still 0, and the id being one of SaplingNpcs; an id outside that
        // list gives 82.
        int code = g is null ? ErrNotInGroup
            : ritual is null ? ErrNotInDungeon
            : g.Owner != s.Role!.Id ? ErrPermission
            : ritual.Step != 0 || g.SaplingId != 0 ? ErrSaplingTaken
            : !SaplingNpcs.Contains(req.SaplingId) ? 82 : 0;
        if (code == 0)
        {
            g!.SaplingId = req.SaplingId;
            // A failed save turns into code 24, the code used throughout for a failed commit.
            code = await SaveAsync(g) ? 0 : 24;
        }
        // The reply echoes the requested id whatever the result.
        await s.SendGameAsync(SelectSapling, new Romsg.SelectSaplingRes { Result = code, SaplingId = req.SaplingId });
        if (code != 0)
        {
            return;
        }
        // The step moves to 1 only after a successful save, which is what lets WaterAsync accept
        // watering.
        ritual!.Step = 1;
        await BroadcastBaseAsync(g!);           // every member sees the chosen sapling
        long[] tasks = SwornTasks;
        foreach (var member in RoomMembers(ritual))
        {
            Pin(member);
            // Reports the first sworn task with progress 1 and the flag set, naming tasks[1] as
            // the one that follows, or 0 when only one task is configured.
            await _tasks.SetAdventureRitualAsync(member, tasks[0], 1, true, tasks.Length > 1 ? tasks[1] : 0);
        }
    }

    /// <summary>Op 34021: in the ritual room each participant waters once; otherwise a member of a
    /// normal group waters the group's sapling at the sapling scene, up to the daily limit.</summary>
    public async Task WaterAsync(GameSession s, Romsg.WateringSaplingReq req)
    {
        var g = Own(s);
        long self = s.Role!.Id;
        var resp = new Romsg.WateringSaplingRes();
        int code = g is null ? ErrNotInGroup : 0;
        // A ritual applies only when the caller is inside this group's room; a pending-group
        // member outside it falls to the normal-group branch, which answers ErrNotInGroup for any
        // non-normal status.
        var ritual = g is null ? null : RitualHere(s, g);
        if (code == 0 && ritual is not null)
        {
            // Before a sapling is chosen the owner and other members get different codes; after
            // that, a wrong id, a step other than 1 or a second watering by the same role is
            // refused.
            code = ritual.Step == 0 ? g!.Owner == self ? ErrNoSaplingOwner : ErrNoSaplingMember
                : req.SaplingId != g!.SaplingId ? ErrWrongSapling
                : ritual.Step != 1 || ritual.Watered.Contains(self) ? ErrWatered : 0;
            if (code == 0)
            {
                // The role is marked before saving and unmarked if the save fails, so the same
                // participant may try again.
                ritual.Watered.Add(self);
                g.SaplingWatering++;
                if (!await SaveAsync(g))
                {
                    ritual.Watered.Remove(self);
                    code = 24;
                }
            }
        }
        else if (code == 0)
        {
            var mine = g!.Members[self];
            // A normal group needs a chosen sapling, a matching id, the caller standing in
            // SaplingScene outside any instance (InstanceId 0), and today's count below
            // WaterLimit.
            code = g.Status == StatusNormal
                ? (g.SaplingId == 0 ? g.Owner == self ? ErrNoSaplingOwner : ErrNoSaplingMember
                    : req.SaplingId != g.SaplingId || s.SceneEntry != SaplingScene || s.InstanceId != 0 ? ErrWrongSapling
                    : TodayWatering(mine) >= WaterLimit ? ErrWatered : 0) : ErrNotInGroup;
            if (code == 0)
            {
                // TodayWatering reads 0 when WaterDay is an earlier day, so with limit 1 a member
                // who watered yesterday stores count 1 and today's DayStart.
                mine.WateringCount = TodayWatering(mine) + 1;
                mine.WaterDay = DayStart;
                g.SaplingWatering++;
                // Only normal-group watering is written into the commemoration events; ritual
                // watering is not.
                AddEvent(g, Romsg.AdventureGroupEventType.EventTypeWatering, self);
                if (!await SaveAsync(g))
                {
                    code = 24;
                }
            }
        }
        if (code == 0)
        {
            // The caller's refreshed member row, including the new watering count, rides in the
            // reply.
            resp.UpdateBaseData = MemberInfo(g!.Members[self]);
        }
        resp.Result = code;
        await s.SendGameAsync(Water, resp);
        if (code != 0)
        {
            return;
        }
        // This broadcast has no exclusion, so the caller also receives the member change.
        await BroadcastMemberAsync(g!, g.Members[self], Romsg.ChangeType.ChangePlayerChange);
        await BroadcastBaseAsync(g);
        if (ritual is null)
        {
            await _tasks.OnSaplingWateredAsync(s);      // the normal group's own count feeds the quest
            return;
        }
        var members = RoomMembers(ritual);
        // Completion is measured against the participants still in the room; a participant who
        // left does not hold the step back.
        bool done = members.All(p => ritual.Watered.Contains(p.Role!.Id));
        long[] tasks = SwornTasks;
        if (done)
        {
            // Step 2 is what DeclareAsync waits for.
            ritual.Step = 2;
        }
        foreach (var member in members)
        {
            Pin(member);
            // Progress is the number of roles that have watered; tasks[2] is named as the next
            // task only once everyone present has watered and a third task is configured.
            await _tasks.SetAdventureRitualAsync(member, tasks[1], ritual.Watered.Count, done, done && tasks.Length > 2 ? tasks[2] : 0);
        }
    }

    // --- declaration -----------------------------------------------------------------------------

    /// <summary>Op 34016: a text within AdventureGroupDeclareContentLength, or a voice recording whose
    /// duration is within AdventureGroupSpeechLength.</summary>
    public async Task DeclareAsync(GameSession s, Romsg.AdventureGroupDeclarationReq req)
    {
        var g = Own(s);
        long self = s.Role!.Id;
        var data = req.DeclarationData ?? new Romsg.DeclarationInfo();
        // Each range is read as a two-number array from config, falling back to 1 to 30 text
        // elements for text and 1 to 15 for voice duration.
        var (contentMin, contentMax) = Range("AdventureGroupDeclareContentLength", 1, 30);
        var (speechMin, speechMax) = Range("AdventureGroupSpeechLength", 1, 15);
        // Text must fall inside the length range and contain no blocked word; voice needs 1 to
        // 102400 bytes and a duration inside its range; any other type fails with ErrDeclaration.
        int code = g is null ? ErrNotInGroup
            : data.DeclarationType switch
            {
                Romsg.DeclarationType.TextType => TextLength(data.Content) < contentMin || TextLength(data.Content) > contentMax ? ErrDeclaration : Banned(data.Content) ? ErrBanned : 0,
                Romsg.DeclarationType.VoiceType => data.Voice.Length is 0 or > 102400 || data.VoiceDuration < speechMin || data.VoiceDuration > speechMax ? ErrDeclaration : 0,
                _ => ErrDeclaration,
            };
        // RitualOf, not RitualHere: the caller's location is not checked here, but only
        // participants present in the room count toward completion below.
        var ritual = g is null ? null : RitualOf(g.Id);
        if (code == 0 && ritual is not null)
        {
            // Without an open ritual any member may store a declaration; during one, only a
            // participant at step 2 may.
            code = !ritual.Participants.Contains(self) || ritual.Step != 2 ? ErrNoTask : 0;
        }
        if (code == 0)
        {
            var member = g!.Members[self];
            // A new declaration replaces the previous one whole; text leaves Voice null and voice
            // leaves Content empty.
            member.Declaration = new AdventureGroupStore.Declaration
            {
                Content = data.DeclarationType == Romsg.DeclarationType.TextType ? data.Content : "",
                Type = (int)data.DeclarationType,
                Voice = data.DeclarationType == Romsg.DeclarationType.VoiceType ? data.Voice.ToByteArray() : null,
                VoiceDuration = data.DeclarationType == Romsg.DeclarationType.VoiceType ? data.VoiceDuration : 0,
            };
            code = await SaveAsync(g) ? 0 : 24;
        }
        // The reply echoes the submitted declaration data as received.
        await s.SendGameAsync(Declare, new Romsg.AdventureGroupDeclarationRes { Result = code, DeclarationData = data });
        if (code != 0)
        {
            return;
        }
        // The declaring member is excluded from this broadcast; the reply already told them.
        await BroadcastMemberAsync(g!, g.Members[self], Romsg.ChangeType.ChangePlayerChange, self);
        if (ritual is null)
        {
            return;
        }
        // Declared is a set, so declaring twice at step 2 rewrites the text but does not raise the
        // count.
        ritual.Declared.Add(self);
        var members = RoomMembers(ritual);
        bool done = members.All(p => ritual.Declared.Contains(p.Role!.Id));
        long[] tasks = SwornTasks;
        foreach (var member in members)
        {
            Pin(member);
            // The last configured task carries the declaration count and the completion flag, with
            // no following task.
            await _tasks.SetAdventureRitualAsync(member, tasks[^1], ritual.Declared.Count, done, 0);
        }
        if (done)
        {
            // FoundAsync sets step 3 on success, so any later declaration meets the step check and
            // gets ErrNoTask.
            await FoundAsync(ritual);
        }
    }

    /// <summary>The group comes into being as a normal group with the owner and those present in the
    /// room; members who were not in the room leave the record.</summary>
    private async Task FoundAsync(Ritual ritual)
    {
        // The record is read again by id; if the group was deleted in the meantime nothing
        // happens.
        var g = _store.Get(ritual.GroupId);
        if (g is null)
        {
            return;
        }
        // The owner is always added, so the owner is never released even when absent from the
        // room.
        var present = RoomMembers(ritual).Select(p => p.Role!.Id).ToHashSet();
        present.Add(g.Owner);
        // The ids are copied to an array before any removal from the dictionary.
        var released = g.Members.Keys.Where(id => !present.Contains(id)).ToArray();
        foreach (var id in released)
        {
            g.Members.Remove(id);
        }
        // Reached only when the owner's id was not among the members at all.
        if (!g.Members.ContainsKey(g.Owner))
        {
            g.Owner = g.Members.Keys.First();
        }
        g.Status = StatusNormal;
        g.Level = Math.Max(1, g.Level);
        g.CreateTime = Now;
        // Recruiting is switched off and CreateTime is restamped to the founding moment.
        g.RecruitTime = 0;
        g.Applications.Clear();
        AddEvent(g, Romsg.AdventureGroupEventType.EventTypeCreate, g.Owner, 0, g.Name);
        // On a conflict the step stays 2, so Tick drops the ritual once its room closes.
        if (!await SaveAsync(g))
        {
            Microsoft.Extensions.Logging.LoggerExtensions.LogWarning(_log, "Adventure group {Id}: founding commit failed", g.Id);
            return;
        }
        // Step 3 keeps Tick from dropping the ritual when the room closes; the scheduled callback
        // below removes it instead.
        ritual.Step = 3;
        Microsoft.Extensions.Logging.LoggerExtensions.LogInformation(_log, "Adventure group {Id} {Name} founded with {Count} members", g.Id, g.Name, g.Members.Count);
        // Members left after the trim get the create notice, the full record, a relation with the
        // new normal status, and refreshed group quests, since GroupQuestCondition now holds for
        // them.
        foreach (var member in OnlineMembers(g))
        {
            await member.SendGameAsync(CreatedNotify, new Romsg.AdventureGroupCreateNotify());
            await SendFullAsync(member, g, true);
            await SyncRelationAsync(member, g);
            await RefreshGroupQuestsAsync(member);
        }
        // Released roles who are online lose their group view and get a relation with no group.
        foreach (long id in released)
        {
            var former = Online(id);
            if (former is not null)
            {
                await SendClearAsync(former);
                await SyncRelationAsync(former, null);
            }
        }
        // The dungeon clears a few minutes later (AdventureGroupDungeonLiveTime).
        var room = ritual.Room;
        // Seconds, defaulting to 300.
        long seconds = Number("AdventureGroupDungeonLiveTime", 300);
        // When the delay ends the ritual entry is removed, then each session still in this
        // instance and not loading a scene is sent out of it.
        _loop.ScheduleLegacy(TimeSpan.FromSeconds(seconds), async () =>
        {
            _rituals.Remove(ritual.GroupId);
            foreach (var member in room.ActiveMembers.Select(m => m.Session).ToArray())
            {
                if (member.InstanceId == room.Id && !member.SceneLoading)
                {
                    await _instances.LeaveAsync(member, false);
                }
            }
        }, nameof(FoundAsync));
    }

    /// <summary>Refreshes the daily group-quest tracking of one member after a membership change.</summary>
    private async Task RefreshGroupQuestsAsync(GameSession s)
    {
        // Does nothing until the session's daily data is ready and its task state is loaded.
        if (!s.DailyReady || s.Tasks is null)
        {
            return;
        }
        Pin(s);
        await _tasks.EnsureDailyTrackingAsync(s, _daily.TrackingTasks(s));
    }

    // --- ritual bookkeeping ----------------------------------------------------------------------

    private Ritual? RitualOf(long groupId) => _rituals.TryGetValue(groupId, out var r) && !r.Room.Closed ? r : null;
    /// <summary>
    /// Narrows RitualOf to a caller who is inside that ritual's instance of DungeonScene.
    /// </summary>
    private Ritual? RitualHere(GameSession s, AdventureGroupStore.State g)
    {
        var ritual = RitualOf(g.Id);
        return ritual is not null && s.InstanceId == ritual.Room.Id && s.SceneEntry == DungeonScene ? ritual : null;
    }

    /// <summary>
    /// Only the bookkeeping entry goes; the instance itself is not touched here.
    /// </summary>
    private void AbortRitual(long groupId) => _rituals.Remove(groupId);

    /// <summary>
    /// Sessions active in the room, minus those with no role and those who were not part of the
    /// party at entry.
    /// </summary>
    private GameSession[] RoomMembers(Ritual ritual)
        => ritual.Room.ActiveMembers.Select(m => m.Session)
            .Where(s => s.Role is not null && ritual.Participants.Contains(s.Role.Id))
            .ToArray();

    /// <summary>A team leader with enough online members, all nearby and free of other groups: the party
    /// rule every founding path repeats.</summary>
    private int PartyCheck(GameSession leader, AdventureGroupStore.State? g)
    {
        long self = leader.Role!.Id;
        // The caller must lead a team; a team member who is not its chief gets ErrPermission.
        var (teamId, chief) = _teams.TeamOf(self);
        if (teamId == 0 || chief != self)
        {
            return ErrPermission;
        }
        // Offline team members are left out of the count and every later check.
        var party = _teams.MembersOf(self).Select(Online).OfType<GameSession>().ToArray();
        // With the defaults the online team must hold 3 to 10 roles, the leader included.
        if (party.Length < MinimumMembers)
        {
            return ErrFewMembers;
        }
        if (party.Length > MemberLimit)
        {
            return ErrFull;
        }
        foreach (var m in party)
        {
            // The leader is in the party too; every member must be out of any instance, not
            // loading, and in the leader's scene.
            if (m.SceneLoading || m.InstanceId != 0 || m.SceneEntry != leader.SceneEntry)
            {
                return ErrNotNearby;
            }
            // Within thirty metres on the ground plane. TEAM_DIS_MIN answers.
            float dx = m.Position.X - leader.Position.X, dz = m.Position.Z - leader.Position.Z;
            // Squared distance against 30 squared avoids a square root: dx 20 and dz 25 give 400 +
            // 625 = 1025, above 900, so that member is too far.
            if (dx * dx + dz * dz > 900f)
            {
                return ErrNotNearby;
            }
            var other = _store.ForRole(m.Role!.Id);
            // With a group passed in, members of that same group pass; CreateAsync passes null, so
            // membership of any group fails.
            if (other is not null && other.Id != g?.Id)
            {
                return ErrOtherGroup;
            }
            // A member without the feature open refuses the gather.
            if (!Open(m))
            {
                return ErrTeamLocked;
            }
        }
        return 0;
    }

    // --- response shaping ------------------------------------------------------------------------

    /// <summary>The caller must own a group that is not yet normal. Returns an error code or 0.</summary>
    private int OwnerOfPending(GameSession s, out AdventureGroupStore.State? g)
    {
        // Helper (1) and temporary (2) groups pass; only a normal group gives ErrJoined.
        g = Own(s);
        if (g is null)
        {
            return ErrNotInGroup;
        }
        if (g.Owner != s.Role!.Id)
        {
            return ErrPermission;
        }
        return g.Status == StatusNormal ? ErrJoined : 0;
    }

    /// <summary>
    /// Counts the distinct online roles among the group's members and, when the caller leads a
    /// team, the team's members; the set union counts a role in both once, so two members who are
    /// also in a three-role team give 3.
    /// </summary>
    private int OnlineCandidates(GameSession s, AdventureGroupStore.State g)
    {
        var candidates = g.Members.Keys.ToHashSet();
        var (teamId, chief) = _teams.TeamOf(s.Role!.Id);
        if (teamId != 0 && chief == s.Role.Id)
        {
            candidates.UnionWith(_teams.MembersOf(s.Role.Id));
        }
        return candidates.Count(id => Online(id) is not null);
    }

    // --- sworn brothers (Op 34013, Op 34006) -----------------------------------------------------

    public async Task CheckBrothersAsync(GameSession s)
    {
        // The same count StartBrothersAsync checks first, here only answered without side effects.
        int code = OwnerOfPending(s, out var g);
        if (code == 0 && OnlineCandidates(s, g!) < MinimumMembers)
        {
            code = ErrFewMembers;
        }
        await s.SendGameAsync(CheckBrothers, new Romsg.CheckCanStartBecomeSwornBrothersRes { Result = code });
    }

    /// <summary>Op 34006: forms a team for the owner if needed and invites the group's online members
    /// who are in no team yet.</summary>
    public async Task StartBrothersAsync(GameSession s)
    {
        int code = OwnerOfPending(s, out var g);
        if (code == 0 && OnlineCandidates(s, g!) < MinimumMembers)
        {
            code = ErrFewMembers;
        }
        long self = s.Role!.Id;
        if (code == 0)
        {
            // No team at all is accepted and created below; only a member of someone else's team
            // is refused.
            var (teamId, chief) = _teams.TeamOf(self);
            if (teamId != 0 && chief != self)
            {
                code = ErrPermission;
            }
        }
        await s.SendGameAsync(StartBrothers, new Romsg.StartBecomeSwornBrothersRes { Result = code });
        if (code != 0)
        {
            return;
        }
        // Read again after the reply; a new team is created with the Five team type.
        if (_teams.TeamOf(self).TeamId == 0)
        {
            await _teams.CreateAsync(s, new Romsg.TeamCreateReq { TeamType = Romsg.TeamType.Five });
        }
        // The team's members are read after any creation so the caller's new team is included.
        var party = _teams.MembersOf(self).ToHashSet();
        // Invites every online group member other than the caller who is in no team; members
        // already in any team are skipped, not moved.
        foreach (long id in g!.Members.Keys.Where(id => id != self && !party.Contains(id)))
        {
            if (Online(id) is not null && _teams.TeamOf(id).TeamId == 0)
            {
                await _teams.InviteAsync(s, new Romsg.InviteIntoTeamReq { Guid = id });
            }
        }
    }
}
