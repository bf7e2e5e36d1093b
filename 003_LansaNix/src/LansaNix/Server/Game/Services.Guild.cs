/*
 * Handles guild membership and settings requests: join applications with timed expiry, approving
 * or rejecting applicants, token-based invitations, position changes, leaving, kicking and guild
 * edits. Each handler works out a numeric result code, where 0 means success, and changes the
 * in-memory guild record from `_store` only when that code is 0. It then persists the change,
 * pushes change notifications and finally sends the response to the requesting session.
 * Invitations live only in `_invites`, keyed by tokens from the `_nextToken` counter. The league
 * handler hands off to `League` hooks when they are set.
 */
using System.Buffers.Binary;
using System.Security.Cryptography;
using Google.Protobuf;
using MessagePack;
using Microsoft.Data.Sqlite;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class GuildService
{
    /// <summary>
    /// Drops join applications older than the timeout from every guild. Each guild is saved once,
    /// before its Delete notifications go out, and guilds with nothing expired are not saved.
    /// </summary>
    private async Task ExpireApplicationsAsync()
    {
        // GuildApplyTimeout is in hours. With the default of 72, the cutoff is now minus 259200
        // seconds, and an application filed exactly at the cutoff counts as expired.
        var cutoff = NowSec() - Setting("GuildApplyTimeout", 72L)[0] * 3600;
        foreach (var guild in _store.List())
        {
            var expired = guild.Applications.Values.Where(a => a.ApplyTime <= cutoff).ToArray();
            if (expired.Length == 0) continue;
            foreach (var r in expired) guild.Applications.Remove(r.RoleId);
            await SaveGuildAsync(guild);
            foreach (var r in expired) await PushApplications(guild, r, GuildEnterApplyChangeNtf.Types.ChangeType.Delete);
        }
    }

    /// <summary>
    /// Expiry runs first so stale applications do not count toward the per-guild and per-player
    /// caps below.
    /// </summary>
    private async Task ApplyCoreAsync(GameSession s, GuildEnterApplyReq req)
    {
        await ExpireApplicationsAsync();
        var resp = new GuildEnterApplyResp { BatchApply = req.BatchApply, Cancel = req.Cancel };
        // Repeated guild ids are merged and at most 50 are handled, so the response holds at most
        // 50 results.
        foreach (var gid in req.GuildIds.Distinct().Take(50))
        {
            var g = _store.Get(gid);
            var code = CanJoin(s, g);
            // The caps apply only to a new application. A repeat application to the same guild
            // skips them and, with code still 0, overwrites the stored entry with a fresh
            // ApplyTime.
            if (code == 0 && !req.Cancel && g != null && !g.Applications.ContainsKey(s.Role.Id))
            {
                // Cap 469 counts this guild's pending list. Cap 468 counts the guilds across the
                // whole store that already hold an application from this role (default 10).
                if (g.Applications.Count >= Setting("ApplicationListMaxNum", 50L)[0]) code = 469;
                else if (_store.List().Count(item => item.Applications.ContainsKey(s.Role.Id)) >= Setting("ApplicationListPersonMaxNum", 10L)[0]) code = 468;
            }
            // A cancel replaces whatever CanJoin returned: it succeeds only when an application
            // from this role exists, and otherwise gives 482.
            if (req.Cancel && g != null) code = g.Applications.ContainsKey(s.Role.Id) ? 0 : 482;
            if (code == 0 && g != null)
            {
                GuildStore.Application a;
                if (req.Cancel)
                {
                    a = g.Applications[s.Role.Id];
                    g.Applications.Remove(s.Role.Id);
                    await SaveGuildAsync(g);
                    await PushApplications(g, a, GuildEnterApplyChangeNtf.Types.ChangeType.Delete);
                }
                else
                {
                    a = new GuildStore.Application { RoleId = s.Role.Id, Name = s.Role.Name, Level = s.Progress.Level, Career = s.Progress.Career, ApplyTime = NowSec() };
                    g.Applications[a.RoleId] = a;
                    // With auto-accept on, the guild is not saved here and JoinAsync runs right
                    // after the Add notification.
                    if (!g.AutoAccept) await SaveGuildAsync(g);
                    await PushApplications(g, a, GuildEnterApplyChangeNtf.Types.ChangeType.Add);
                    if (g.AutoAccept) await JoinAsync(s.Role.Id, g, null);
                }
            }
            resp.ApplyResult.Add(new GuildEnterApplyResp.Types.ApplyResult { GuildId = gid, Result = code });
        }
        // An empty id list gives an overall Result of 82 with no per-guild entries.
        if (req.GuildIds.Count == 0) resp.Result = 82;
        await s.SendGameAsync(Apply, resp);
    }

    /// <summary>
    /// Lets a member with right 2 approve or reject pending applicants, up to 50 distinct ids per
    /// request.
    /// </summary>
    private async Task ApplyOpeCoreAsync(GameSession s, GuildEnterApplyOpeReq req)
    {
        await ExpireApplicationsAsync();
        var g = Own(s);
        var resp = new GuildEnterApplyOpeResp { Agree = req.Agree, IsBatch = req.IsBatch };
        foreach (var id in req.PlayerIds.Distinct().Take(50))
        {
            // Checks run in order: the caller must own a guild (462), hold right 2, and the id
            // must have a pending application (482).
            var code = g == null ? 462 : !HasRight(g, s.Role.Id, 2) ? ErrNoPermission : g.Applications.ContainsKey(id) ? 0 : 482;
            var applicant = _roles.Get(id);
            // Approval also requires that the applicant's role record exists and that CanJoin
            // passes for that role id. A rejection skips both checks.
            if (code == 0 && req.Agree) code = applicant == null ? 482 : CanJoin(id, g);
            if (code == 0 && g != null)
            {
                var applicant2 = g.Applications[id];
                g.Applications.Remove(id);
                // A rejection saves here. An approval skips this save and goes to JoinAsync,
                // passing the approving member.
                if (!req.Agree) await SaveGuildAsync(g);
                await PushApplications(g, applicant2, GuildEnterApplyChangeNtf.Types.ChangeType.Delete);
                if (req.Agree) await JoinAsync(id, g, g.Members[s.Role.Id]);
            }
            resp.Data.Add(new GuildEnterApplyOpeResp.Types.ApplyRes { PlayerId = id, Result = code });
        }
        if (req.PlayerIds.Count == 0) resp.Result = 82;
        await s.SendGameAsync(ApplyOpe, resp);
    }

    /// <summary>
    /// Sends guild invitations to online players; the caller needs right 7.
    /// </summary>
    private async Task InviteCoreAsync(GameSession s, GuildInviteReq req)
    {
        var g = Own(s);
        var resp = new GuildInviteResp { IsBatch = req.IsBatch };
        foreach (var id in req.TarPlayerID.Distinct().Take(50))
        {
            var target = Online(id);
            var code = g == null ? 462 : !HasRight(g, s.Role.Id, 7) ? ErrNoPermission : target == null ? 1224 : CanJoin(target, g);
            // Code 0 implies the target is online. Their CantBeInvited flag is read from the
            // session's guild view, or from the stored personal record when the session has none.
            if (code == 0 && (target!.Guild?.CantBeInvited ?? Personal(id).CantBeInvited)) code = 10069;
            if (code == 0)
            {
                // Tokens come from an ever-increasing counter. Expiry is in milliseconds: the
                // default of 30 gives now plus 30000 ms.
                var token = ++_nextToken;
                _invites[token] = new Invitation(g!.Id, id, s.Role.Id, NowMs() + Setting("GuildInvitationTime", 30L)[0] * 1000);
                await target!.SendGameAsync(InviteNtf, new GuildInviteNtf { Info = Snapshot(g, 0), Token = token, PlayerId = s.Role.Id });
            }
            resp.InviteResult.Add(new GuildInviteResp.Types.InviteResult { TargetPlayerId = id, Result = code });
        }
        if (req.TarPlayerID.Count == 0) resp.Result = 82;
        await s.SendGameAsync(Invite, resp);
    }

    /// <summary>
    /// Accepts or declines an invitation by token.
    /// </summary>
    private async Task InviteAckCoreAsync(GameSession s, GuildInviteAckReq req)
    {
        Invitation? invite = null;
        // The token must exist, name this role as recipient, match the requested guild and not be
        // expired; a failure at any point gives ErrInvitationInvalid.
        var code = s.Role is not null && _invites.TryGetValue(req.Token, out invite) && invite.Recipient == s.Role.Id
            && invite.GuildId == req.GuildID && invite.ExpiresMs >= NowMs() ? 0 : ErrInvitationInvalid;
        var g = code == 0 ? _store.Get(req.GuildID) : null;
        // On accept, the guild must still exist and the inviter must still be a member, so an
        // invitation from someone who has since left cannot be used.
        if (code == 0 && req.Accept) code = g == null || !g.Members.ContainsKey(invite!.Inviter) ? ErrInvitationInvalid : CanJoin(s, g);
        // The ack response goes out before JoinAsync runs.
        await s.SendGameAsync(InviteAck, new GuildInviteAckResp { GuildID = req.GuildID, Accept = req.Accept, Result = code });
        if (code == 0 && req.Accept) await JoinAsync(s.Role.Id, g!, null);
        // A valid token is consumed whether the player accepted, declined or failed a later check.
        // A token addressed to another role stays in place.
        if (invite?.Recipient == s.Role?.Id) _invites.Remove(req.Token);
    }

    /// <summary>
    /// Changes a member's position or hands over the chief seat; the caller needs right 1 and the
    /// target position must have a GuildPositionConfig row.
    /// </summary>
    private async Task ChangeOfficialCoreAsync(GameSession s, GuildChangeOfficialReq req)
    {
        var g = Own(s);
        var next = (int)req.TarOfficial;
        var position = _data.Row("GuildPositionConfig", next);
        var code = g == null ? 462 : !HasRight(g, s.Role.Id, 1) ? ErrNoPermission : !g.Members.ContainsKey(req.TarPlayerID) ? 454 : position == null ? 82 : 0;
        if (code == 0 && g is not null)
        {
            var actor = g.Members[s.Role.Id];
            var target = g.Members[req.TarPlayerID];
            var previous = target.Official;
            // Handing over the chief seat is allowed only for the current chief, not to
            // themselves, and not during an impeachment (478). The old chief becomes EliteRight.
            if (next == (int)GuildPosition.Cheif)
            {
                if (actor.Official != (int)GuildPosition.Cheif || target.RoleId == actor.RoleId) code = ErrNoPermission;
                else if (Impeaching(g)) code = 478;
                else { actor.Official = EliteRight; target.Official = (int)GuildPosition.Cheif; }
            }
            else if (target.Official == (int)GuildPosition.Cheif || (actor.Official != (int)GuildPosition.Cheif && (next <= actor.Official || target.Official <= actor.Official)))
                code = ErrNoPermission;
            else
            {
                // A negative _iPositionNum means no limit. Otherwise, with a limit of 2 and two
                // holders already in place, a third assignment gives 471. A target who already
                // holds the position is counted too.
                var positionLimit = (int)GameData.Int(position!.Value, "_iPositionNum");
                if (positionLimit >= 0 && g.Members.Values.Count(m => m.Official == next) >= positionLimit) code = 471;
                else target.Official = next;
            }
            // The journal gets entry 6 for a handover. Entry 4, which records the old and new
            // positions, is written only when the position actually changed.
            if (code == 0 && next == (int)GuildPosition.Cheif)
                Journal(g, 6, [actor.RoleId, target.RoleId], [Str(actor.Name), Str(target.Name)]);
            else if (code == 0 && previous != next)
                Journal(g, 4, [actor.RoleId, target.RoleId], [Str(actor.Name), Str(target.Name), Int(previous), Int(next)]);
            // On success the guild is saved before member views are refreshed and the target's
            // update is pushed.
            if (code == 0) { await SaveGuildAsync(g); await RefreshMembers(g); await PushMember(g, target, GuildMemberInfoChangeNtf.Types.ChangeType.Update, 0); }
        }
        await s.SendGameAsync(ChangeOfficial, new GuildChangeOfficialResp { Result = code, TarPlayerID = req.TarPlayerID, TarOfficial = req.TarOfficial, ResetElit = req.ResetElit });
    }

    /// <summary>
    /// The chief may leave only as the last member. Leaving is also refused with 5840 while the
    /// hunting hook reports the guild busy.
    /// </summary>
    private async Task LeaveCoreAsync(GameSession s)
    {
        var g = Own(s);
        var code = g == null ? 462 : g.Members[s.Role.Id].Official == (int)GuildPosition.Cheif && g.Members.Count > 1
            ? ErrNoPermission : HuntingBusy?.Invoke(g.Id) == true ? 5840 : 0;
        if (code == 0 && g is not null)
        {
            // After removal, the member's elite slot, wartime tools, stored machines and
            // impeachment role are all released before the roster is persisted.
            var removed = g.Members[s.Role.Id]; g.Members.Remove(removed.RoleId);
            var leftElite = DropElite(g, removed.RoleId);
            var wartimeLost = DropWartime(g, removed.RoleId);
            var returned = await TakeMachinesAsync(g, removed.RoleId);
            var impeachmentEnded = DropImpeacher(g, [removed]);
            // When the last member leaves, a guild with Status 1 goes through EndFoundingAsync and
            // any other guild is deleted. Neither path writes a journal entry or saves.
            if (g.Members.Count == 0 && g.Status == 1)
                await EndFoundingAsync(g, removed.RoleId, [removed.RoleId]);
            else if (g.Members.Count == 0) await DeleteGuildAsync(g, [removed.RoleId]);
            else
            {
                Journal(g, 2, [removed.RoleId], [Str(removed.Name)]);
                await SaveGuildAsync(g, [removed.RoleId]);
                if (leftElite) await PushElitesAsync(g, LeagueElites(g).Values.ToHashSet());
                await PushToolChangesAsync(g, wartimeLost);
                if (returned) await PushStoreAsync(g);
                if (impeachmentEnded != null) await impeachmentEnded();
            }
            // The response, Leave notification and member clear run in all three branches above.
            await s.SendGameAsync(Leave, new GuildMemberLeaveResp { Result = 0 });
            await PushMember(g, removed, GuildMemberInfoChangeNtf.Types.ChangeType.Leave, 0);
            await ClearMember(s, g);
        }
        else await s.SendGameAsync(Leave, new GuildMemberLeaveResp { Result = code });
    }

    /// <summary>
    /// Single kicks need right 3 and batch kicks need right 8; the action is blocked while hunting
    /// is busy.
    /// </summary>
    private async Task KickCoreAsync(GameSession s, GuildMemberKickReq req)
    {
        var g = Own(s);
        var code = g == null ? 462 : !HasRight(g, s.Role.Id, req.IfSingleKick ? 3 : 8) ? ErrNoPermission
            : req.TarPlayerIDs.Count == 0 ? 82 : HuntingBusy?.Invoke(g.Id) == true ? 5840 : 0;
        var removed = new List<GuildStore.Member>();
        // Freeze affected player views using their guild memberships immediately before this kick.
        var targetViews = new List<(GuildStore.Member Member, GameSession? Session, DBRoleGuildInfo Full)>();
        var eliteDropped = false;
        var wartime = new List<(WartimeToolType, int)>();
        var returned = false;
        Func<Task>? impeachmentEnded = null;
        if (code == 0 && g is not null)
        {
            // Every target is validated before anything changes. One target that is not a member,
            // not at EliteRight or MergeRight, or not below a non-chief caller aborts the whole
            // batch.
            foreach (var id in req.TarPlayerIDs.Distinct())
            {
                if (!g.Members.TryGetValue(id, out var m)) { code = 454; break; }
                if (m.Official != EliteRight && m.Official != MergeRight) { code = 10068; break; }
                if (g.Members[s.Role.Id].Official != (int)GuildPosition.Cheif && m.Official <= g.Members[s.Role.Id].Official)
                { code = ErrNoPermission; break; }
                removed.Add(m);
            }
            if (code == 0)
            {
                foreach (var m in removed)
                {
                    var target = Online(m.RoleId);
                    // Each kicked player's guild view is cloned without the guild and stamped with
                    // LastGuildId before the roster changes.
                    var full = WithoutGuild(target?.Guild ?? Personal(m.RoleId));
                    full.LastGuildId = g.Id;
                    targetViews.Add((m, target, full));
                }
                var actor = g.Members[s.Role.Id];
                foreach (var m in removed)
                {
                    g.Members.Remove(m.RoleId); eliteDropped |= DropElite(g, m.RoleId);
                    wartime.AddRange(DropWartime(g, m.RoleId));
                    returned |= ReturnPrepay(g, m.RoleId);
                    Journal(g, 3, [actor.RoleId, m.RoleId], [Str(actor.Name), Str(m.Name)]);
                }
                impeachmentEnded = DropImpeacher(g, removed);
                // The guild roster and every kicked role's guild_info blob are committed in one
                // transaction. Online sessions receive their new views only after the commit.
                var tx = _roles.NewTransaction();
                _store.EnlistSave(g, tx, "Guild kick roster write failed");
                foreach (var target in targetViews)
                    tx.RoleBlob(target.Member.RoleId, "guild_info", target.Full.ToByteArray());
                await _roles.CommitAsync(tx, "guild/kick");
                foreach (var target in targetViews)
                {
                    if (target.Session != null)
                    {
                        target.Session.Guild = target.Full;
                        _chat.GuildMembershipChanged(target.Session, g.Id);
                        foreach (var changed in GuildIdChanged) changed(target.Session);
                    }
                }
            }
        }
        // The response echoes all requested ids, including duplicates, whatever the result.
        var resp = new GuildMemberKickResp { Result = code };
        resp.TarPlayerIDs.AddRange(req.TarPlayerIDs);
        if (code == 0 && g is not null) foreach (var target in targetViews)
        {
            await PushMember(g, target.Member, GuildMemberInfoChangeNtf.Types.ChangeType.Kick, 0);
            if (target.Session is not null)
            {
                await CharacterService.SyncAsync(target.Session, GuildSync, target.Full);
                await SendMemberClear(target.Session, g);
            }
        }
        if (code == 0 && g is not null && eliteDropped) await PushElitesAsync(g, LeagueElites(g).Values.ToHashSet());
        if (code == 0 && g is not null) await PushToolChangesAsync(g, wartime);
        if (code == 0 && g is not null)
        {
            var kickedStored = false;
            // Stored machines are taken back after the commit, which triggers a second guild save
            // only when something was returned.
            foreach (var m in removed) kickedStored |= await TakeMachinesAsync(g, m.RoleId);
            if (kickedStored) { await SaveGuildAsync(g); returned = true; }
        }
        if (code == 0 && g is not null && returned) await PushStoreAsync(g);
        // The impeachment callback runs last and is non-null only when the kick went through.
        if (impeachmentEnded != null) await impeachmentEnded();
        await s.SendGameAsync(Kick, resp);
    }

    /// <summary>
    /// Edits one guild setting chosen by Tp. IsCheck requests run the same validation without
    /// changing or saving anything.
    /// </summary>
    private async Task EditCoreAsync(GameSession s, GuildEditReq req)
    {
        var g = Own(s);
        var code = g == null ? 462 : 0;
        var tp = (int)req.Tp;
        // A player without a guild may still toggle CantBeInvited (Tp 9). The toggle is applied to
        // a clone, so a failed save leaves the session's view untouched.
        if (tp == 9 && g == null && s.Role is not null)
        {
            // Native GuildRecruitLogic edits personal availability before membership; do not join guilds here.
            // Work on a cloned view before a durable edit so a failed row write cannot leak toggled state.
            var personal = WithoutGuild(s.Guild ?? Personal(s.Role.Id));
            if (!req.IsCheck)
            {
                personal.CantBeInvited = req.CantBeInvited;
                await SavePersonalAsync(s, personal);
                await SyncRole(s);
            }
            await s.SendGameAsync(Edit, new GuildEditResp { Result = 0, Tp = tp, CantBeInvited = personal.CantBeInvited });
            return;
        }
        var storedWithPayment = false;
        var publishRecruit = false;
        // Maps each edit type to the right it needs. Type 9 and unknown types need no right;
        // unknown types later fail with 28.
        var requiredType = tp switch { 1 or 5 => 4, 2 => 9,
            3 => 5, 4 => 10,
            6 or 8 => 2, 7 or 10 => 7, _ => 0 };
        if (code == 0 && requiredType > 0 && !HasRight(g, s.Role.Id, requiredType)) code = ErrNoPermission;
        if (code == 0 && req.GuildId != 0 && req.GuildId != g!.Id) code = 464;
        if (code == 0 && g is not null) switch (tp)
        {
            // Announcement checks run in order: sensitive words (33), all digits (10066), then
            // length over the setting's second value, 80 by default (10027).
            case 1: if (Sensitive(req.Announce)) code = 33; else if (AllNumeric(req.Announce)) code = 10066; else if (req.Announce.Length > Setting("GuildNoticeContentNumNew", 0L, 80L)[1]) code = 10027; else if (!req.IsCheck) g.Announce = req.Announce; break;
            // Renames have a cooldown in days: with the default of 7, a guild renamed at time T
            // can rename again from T plus 604800 seconds. A guild never renamed has no cooldown.
            case 2: if (req.IsCheck) { code = CheckName(req.Name, g.Id); if (code == 0 && g.LastChangeNameTime > 0 && NowSec() < g.LastChangeNameTime + Setting("GuildChangeNameTimeLimit", 7L)[0] * 86400) code = 161; }
                else
                {
                    // The commit path fetches the guild again and repeats the ownership, right, id
                    // and name checks on it.
                    g = Own(s); code = g == null ? 462 : !HasRight(g, s.Role.Id, 9) ? ErrNoPermission : req.GuildId != 0 && req.GuildId != g.Id ? 464 : CheckName(req.Name, g.Id);
                    if (code == 0 && g.LastChangeNameTime > 0 && NowSec() < g.LastChangeNameTime + Setting("GuildChangeNameTimeLimit", 7L)[0] * 86400) code = 161;
                    if (code == 0) { var oldName = g.Name; var oldTime = g.LastChangeNameTime; g.HistoryNames.Add(oldName); g.Name = req.Name; g.LastChangeNameTime = NowSec();
                        // The cost is charged only when both setting values are positive. The
                        // guild save, member views and payment record then go into the same
                        // transaction as the exchange.
                        var cost = Setting("GuildChangeNameCost", 0L, 0L);
                        try {
                            if (cost.Length >= 2 && cost[0] > 0 && cost[1] > 0)
                            {
                                var paid = await _character.ExchangeLockedAsync(s, [new((int)cost[0], cost[1])], [], null, true, true, tx => { _store.EnlistSave(g, tx, "guild disappeared during rename"); EnlistViews(g, tx); tx.WithEconomy(GuildPayment(s, "guild-rename", (int)cost[0], cost[1])); });
                                if (paid == null) code = 154;
                                else storedWithPayment = true;
                            }
                            else if (!await SaveGuildAsync(g)) code = 464;
                            else storedWithPayment = true;
                        } catch (SqliteException x) when (x.SqliteErrorCode == 19) { code = 470; }
                        catch (RowMissingException x) when (x.Is("guild", g.Id)) { code = 464; }
                        // On any failure the in-memory name, rename time and history entry are
                        // restored.
                        if (code != 0) { g.Name = oldName; g.LastChangeNameTime = oldTime; g.HistoryNames.RemoveAt(g.HistoryNames.Count - 1); }
                    } } break;
            case 3: code = CheckIcon(req.Icon, g); if (code == 0 && !req.IsCheck) { g.Background = req.Icon.BackgroundType; g.Icon = req.Icon.IconType; } break;
            // Each listed right type has its allowed positions replaced as a whole; right types
            // not listed keep their lists.
            case 4: code = CheckRights(req.Right); if (code == 0 && !req.IsCheck) foreach (var r in req.Right.Data) g.Rights[(int)r.RightType] = [.. r.AbledOfficial.Select(x => (int)x)]; break;
            case 5: if (Sensitive(req.Notice)) code = 33; else if (AllNumeric(req.Notice)) code = 10066; else if (req.Notice.Length > Setting("GuildNoticeContentNumNew", 0L, 80L)[1]) code = 10027; else if (!req.IsCheck) { g.Notice = req.Notice; g.LastChangeNoticeTime = NowSec(); } break;
            case 6: if (!req.IsCheck) g.AutoAccept = req.AutoAcceptApply; break;
            case 7: if (!req.IsCheck) g.AutoCreateHelper = req.AutoCreateHelper; break;
            case 8: if (req.JoinLevelLimit is < 0 or > 200) code = 82; else if (!req.IsCheck) g.JoinLevelLimit = req.JoinLevelLimit; break;
            case 9: if (!req.IsCheck) { var p = (s.Guild ?? new()).Clone(); p.CantBeInvited = req.CantBeInvited; await SavePersonalAsync(s, p); } break;
            // The recruit button cooldown is in seconds: the default of 300 blocks publishing
            // until 300000 ms after the last publish.
            case 10: if (req.IsOpeRecruit && g.LastRecruitMs + Setting("GuildRecruitButtonCD", 300L)[0] * 1000 > NowMs()) code = 161;
                else if (req.IsOpeRecruit && string.IsNullOrWhiteSpace(req.Announce)) code = 10027;
                else if (Sensitive(req.Announce)) code = 33; else if (AllNumeric(req.Announce)) code = 10066;
                else if (req.Announce.Length > Setting("GuildNoticeContentNumNew", 0L, 80L)[1]) code = 10027;
                else if (req.JoinLevelLimit is < 0 or > 200) code = 82;
                else if (!req.IsCheck)
                {
                    g.Announce = req.Announce;
                    g.JoinLevelLimit = req.JoinLevelLimit;
                    g.AutoAccept = req.AutoAcceptApply;
                    publishRecruit = req.IsOpeRecruit; if (publishRecruit) g.LastRecruitMs = NowMs();
                }
                break;
            default: code = 28; break;
        }
        // Types 9 and a paid rename skip this guild save. RightsChanged fires only for type 4 and
        // only when the save reports success.
        if (code == 0 && g is not null && !req.IsCheck && (tp == 9 || storedWithPayment || await SaveGuildAsync(g))
            && tp == 4) foreach (var changed in RightsChanged) changed(g.Id);
        if (code == 0 && g is not null && !req.IsCheck) await RefreshMembers(g);
        // Text and name changes are sent as a full base-info snapshot to every online member.
        if (code == 0 && g is not null && !req.IsCheck && tp is 1 or 2 or 5 or 10)
        {
            var change = BaseChangeOf(g);
            foreach (var m in g.Members.Values) { var peer = Online(m.RoleId); if (peer != null) await peer.SendGameAsync(BaseChange, change); }
        }
        if (code == 0 && g is not null && !req.IsCheck && tp == 10)
        {
            await PushBase(g, new() { Tp = GuildBaseInfoChangeNtf.Types.ChangeType.ChangeAutoAcceptApply, AutoAcceptApply = g.AutoAccept });
            await PushBase(g, new() { Tp = GuildBaseInfoChangeNtf.Types.ChangeType.ChangeJoinLevelLimit, JoinLevelLimit = g.JoinLevelLimit });
            // Publish only after the guild settings are durable and eligibility reflects the current roster.
            if (publishRecruit) await _chat.PublishRecruitmentAsync(s, g.Announce, g.Id, g.Status == 1, g.Members.Count - 1);
        }
        // The response always carries the guild's current values, so a failed edit reports the
        // unchanged settings.
        await s.SendGameAsync(Edit, new GuildEditResp { Result = code, Tp = tp, Name = g?.Name ?? "", Announce = g?.Announce ?? "", Notice = g?.Notice ?? "", Icon = g == null ? new() : Icon(g), Right = g == null ? new() : Rights(g), AutoAcceptApply = g?.AutoAccept ?? false, AutoCreateHelper = g?.AutoCreateHelper ?? false, JoinLevelLimit = g?.JoinLevelLimit ?? 0, CantBeInvited = s.Guild?.CantBeInvited ?? false, IsOpeRecruit = req.IsOpeRecruit });
    }

    /// <summary>
    /// When set, these hooks handle league requests instead of the fallback below.
    /// </summary>
    internal LeagueHooks? League { get; set; }

    /// <summary>
    /// Without league hooks, the reply reports the activity as closed and includes the caller's
    /// guild id, name and icon if they have a guild.
    /// </summary>
    private Task LeagueMgrDataCoreAsync(GameSession s, uint msgId)
        => League?.MgrData(s, msgId) ?? s.SendGameAsync(msgId, new GetGuildLeagueMgrDataRsp
        {
            ActivityInfo = new() { Open = false, EStatus = GuildLeagueStatus.NotOpen },
            MyGuildInfo = (Own(s) is { } g ? new GuildLeagueGuildDungeonData { GuildID = g.Id, Name = g.Name, Icon = Icon(g) } : new())
        });
}
