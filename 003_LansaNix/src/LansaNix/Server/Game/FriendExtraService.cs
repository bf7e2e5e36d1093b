/*
 * Handles friend chat groups (create, rename, invite, kick, dismiss, leave, do-not-disturb),
 * per-role friend metadata, gifts between friends, friend recommendations and intimacy gains. Each
 * state-changing request runs inside RunSocialAsync, which reserves every affected role (and the
 * group, when there is one) in the loop's owner registry before the work reads or writes the
 * stores. Group requests go through RunGroupAsync, which reserves the group's current members and
 * retries whenever the group changed before the reservation was taken. Replies go to the caller on
 * the request's message id, and notices go to online members through NotifyAsync.
 */
using Google.Protobuf;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Economy;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Micro;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
namespace LansaNix.Server.Game;
public sealed class FriendExtraService(
    FriendStore friends,RoleStore roles,SessionRegistry sessions,CharacterService character,
    ChatService chat,FriendService micro,GameLoop loop,PersonalService personal){
    /// <summary>
    /// Message ids: requests and their replies use the 82200–82210 range, and server-pushed group
    /// and gift notices use 82250 and 82251.
    /// </summary>
    public const uint CreateGroup=82200,RenameGroup=82201,InviteGroup=82202,KickGroup=82203,DismissGroup=82204,LeaveGroup=82205,SetGroupDnd=82206,FetchMetadata=82207,SetMetadata=82208,GiveGift=82209,Recommend=82210,GroupNotify=82250,GiftNotify=82251;
    /// <summary>
    /// Upper bound for intimacy between two friends; every increase is clamped to it.
    /// </summary>
    const long MaxIntimacy=180000;
    /// <summary>
    /// Scans all live sessions and returns the first whose role has the id, or null when that role
    /// is offline.
    /// </summary>
    GameSession? Online(long id)=>sessions.All().FirstOrDefault(s=>s.Role?.Id==id);
    static bool Member(FriendStore.ChatGroup? group,long id)=>group is not null&&group.Members.Any(m=>m.Role==id);
    /// <summary>
    /// Shared result code for failed ownership, membership, existence or friendship checks; 82 is
    /// used for malformed input.
    /// </summary>
    static int Denied=>1204;
    public Task CreateAsync(GameSession s,CreateFriendChatGroupReq req)=>RunSocialAsync(s,"friend/group-create",req.InviteGuids,()=>CreateCoreAsync(s,req));
    async Task CreateCoreAsync(GameSession s,CreateFriendChatGroupReq req){
        long self=s.Role!.Id;
        long[] invited=req.InviteGuids.Distinct().ToArray();
        // The name must be non-blank and at most 7 characters, measured before trimming. There
        // must be at least one distinct invitee, and the group including the creator may hold at
        // most 50, so 49 invitees pass and 50 fail. The creator must already be in fewer than 10
        // groups.
        int code=string.IsNullOrWhiteSpace(req.GroupName)||req.GroupName.Length>7||invited.Length==0||invited.Length+1>50?82:((await friends.GroupsForAsync(self)).Count>=10?1209:0);
        // Each invitee must be someone else, must exist, must be a friend of the creator and must
        // be in fewer than 10 groups; checks stop running once any of them fails.
        foreach(long id in invited)if(code==0&&(id==self||await roles.GetAsync(id)is null||!await friends.AreFriendsAsync(self,id)||(await friends.GroupsForAsync(id)).Count>=10))code=Denied;
        if(code!=0){await s.SendGameAsync(CreateGroup,new CreateFriendChatGroupResp{Result=code});return;}
        // The creator is stored as the first member, followed by the distinct invitees.
        var group=await friends.CreateGroupAsync(self,req.GroupName.Trim(),[self,..invited]);
        await s.SendGameAsync(CreateGroup,new CreateFriendChatGroupResp{Uid=group.Id});
        // Every member, creator included, gets a Join notice marked IsSelf, since all of them are
        // new to the group.
        await NotifyAsync(group.Members.Select(m=>m.Role),new FriendChatGroupNotify{Type=FriendChatGroupNotifyType.Join,GroupId=group.Id,GroupName=group.Name,RoleId={group.Members.Select(m=>m.Role)}},group.Members.Select(m=>m.Role));
    }
    public Task RenameAsync(GameSession s,RenameFriendChatGroupReq req)=>RunGroupAsync(s,"friend/group-rename",req.GroupId,[],async group=>{
        // A missing group has a null owner, so it falls through to Denied like a non-owner does. A
        // name is rejected when it is blank after trimming or longer than 7 before trimming.
        int code=group?.Owner==s.Role!.Id?(req.NewName is null||req.NewName.Trim().Length==0||req.NewName.Length>7?82:0):Denied;
        if(code==0)await friends.RenameGroupAsync(group!,req.NewName!.Trim());
        await s.SendGameAsync(RenameGroup,new RenameFriendChatGroupResp{Result=code});
        if(code==0){var g=group!;await NotifyAsync(g.Members.Select(m=>m.Role),new FriendChatGroupNotify{Type=FriendChatGroupNotifyType.Rename,GroupId=g.Id,GroupName=req.NewName!.Trim(),RoleId={g.Members.Select(m=>m.Role)}});}
    });
    public Task InviteAsync(GameSession s,InviteFriendChatGroupReq req)=>RunGroupAsync(s,"friend/group-invite",req.GroupId,req.InviteRoleIds,async group=>{
        // A missing group also fails the membership check. The combined size may reach 50, so a
        // 48-member group accepts two invitees but not three.
        long self=s.Role!.Id;long[] invited=req.InviteRoleIds.Distinct().ToArray();int code=!Member(group,self)?Denied:(invited.Length==0||group!.Members.Count+invited.Length>50?82:0);
        foreach(long id in invited)
            if(code==0&&(Member(group,id)||await roles.GetAsync(id)is null||!await friends.AreFriendsAsync(self,id)||(await friends.GroupsForAsync(id)).Count>=10))code=Denied;
        if(code==0)await friends.ChangeMembersAsync(group!,invited,true);
        await s.SendGameAsync(InviteGroup,new InviteFriendChatGroupResp{Result=code});
        if(code!=0)return;
        // The group is reloaded after the change so the notice list includes the newly added
        // members; only the invitees see IsSelf.
        var g=(await friends.GroupAsync(group!.Id))!;
        await NotifyAsync(g.Members.Select(m=>m.Role),new FriendChatGroupNotify{Type=FriendChatGroupNotifyType.Join,GroupId=g.Id,GroupName=g.Name,RoleId={invited}},invited);
    });
    public Task KickAsync(GameSession s,KickFriendChatGroupReq req)=>RunGroupAsync(s,"friend/group-kick",req.GroupId,req.KickRoleIds,async group=>{
        long[] kicked=req.KickRoleIds.Distinct().ToArray();
        // Only the owner may kick. The owner can't be in the kick list, and every listed id must
        // currently be a member, otherwise the whole request is rejected.
        int code=group?.Owner!=s.Role!.Id?Denied:(kicked.Length==0||kicked.Contains(group!.Owner)||kicked.Any(id=>!Member(group,id))?82:0);
        // Online kicked roles are told through chat that their group membership changed.
        if(code==0){await friends.ChangeMembersAsync(group!,kicked,false);foreach(long id in kicked)if(Online(id)is{} target)chat.FriendMembershipChanged(target,group!.Id);}
        await s.SendGameAsync(KickGroup,new KickFriendChatGroupResp{Result=code});
        if(code!=0)return;
        var g=group!;await NotifyAsync(g.Members.Select(m=>m.Role),new FriendChatGroupNotify{Type=FriendChatGroupNotifyType.Leave,GroupId=g.Id,GroupName=g.Name,RoleId={kicked}},kicked);
    });
    public Task DismissAsync(GameSession s,DismissFriendChatGroupReq req)=>RunGroupAsync(s,"friend/group-dismiss",req.GroupId,[],async group=>{
        int code=group?.Owner==s.Role!.Id?0:Denied;
        // Every online member of the dismissed group gets a chat membership update.
        if(code==0){await friends.DismissGroupAsync(group!);foreach(var m in group!.Members)if(Online(m.Role)is{} target)chat.FriendMembershipChanged(target,group.Id);}
        await s.SendGameAsync(DismissGroup,new DismissFriendChatGroupResp{Result=code});
        if(code!=0)return;
        var g=group!;await NotifyAsync(g.Members.Select(m=>m.Role),new FriendChatGroupNotify{Type=FriendChatGroupNotifyType.Dismiss,GroupId=g.Id,GroupName=g.Name,RoleId={g.Members.Select(m=>m.Role)}});
    });
    public Task LeaveAsync(GameSession s,LeaveFriendChatGroupReq req)=>RunGroupAsync(s,"friend/group-leave",req.GroupId,[],async group=>{
        // The owner can't leave; a group is ended only through Dismiss.
        int code=!Member(group,s.Role!.Id)||group!.Owner==s.Role.Id?Denied:0;
        if(code==0){await friends.ChangeMembersAsync(group!,[s.Role.Id],false);chat.FriendMembershipChanged(s,group!.Id);}
        await s.SendGameAsync(LeaveGroup,new LeaveFriendChatGroupResp{Result=code});
        if(code!=0)return;
        var g=group!;await NotifyAsync(g.Members.Select(m=>m.Role),new FriendChatGroupNotify{Type=FriendChatGroupNotifyType.Leave,GroupId=g.Id,GroupName=g.Name,RoleId={s.Role.Id}},[s.Role.Id]);
    });
    public Task DndAsync(GameSession s,SetFriendChatGroupDNDReq req)=>RunGroupAsync(s,"friend/group-dnd",req.GroupId,[],async group=>{
        int code=Member(group,s.Role!.Id)?0:Denied;
        if(code==0)await friends.SetDndAsync(group!,s.Role.Id,req.DoNotDisturb);
        // The reply echoes the requested group and flag even when the change was refused.
        await s.SendGameAsync(SetGroupDnd,new SetFriendChatGroupDNDResp{Result=code,GroupId=req.GroupId,DoNotDisturb=req.DoNotDisturb});
    });
    public async Task FetchAsync(GameSession s){
        var data=await friends.LoadMetadataAsync(s.Role!.Id);
        // Message fields are cloned so the reply doesn't share instances with the loaded metadata.
        var resp=new FetchFriendSystemMetadataResp{RecentlyChats=data.RecentlyChats.Clone(),TopChats=data.TopChats.Clone(),FriendPartitions=data.FriendPartitions.Clone(),RecentlyData=data.RecentlyData.Clone()};
        resp.GroupIds.Add(data.GroupIds);resp.SendGiftRecords.Add(data.SendGiftRecords);resp.ReceiveGiftRecords.Add(data.ReceiveGiftRecords);
        await s.SendGameAsync(FetchMetadata,resp);
    }
    /// <summary>
    /// Every role named in the custom partitions is reserved along with the caller.
    /// </summary>
    public Task SetAsync(GameSession s,SetFriendSystemMetadataReq req)=>RunSocialAsync(s,"friend/metadata",req.FriendPartitions?.CustomGroupList.SelectMany(group=>group.MemberList)??[],()=>SetCoreAsync(s,req));
    async Task SetCoreAsync(GameSession s,SetFriendSystemMetadataReq req){
        var data=await friends.LoadMetadataAsync(s.Role!.Id);
        // Partitions may be absent. When present, there may be at most 10 custom groups, each with
        // a non-blank name of at most 7 characters and 1 to 100 members.
        int code=req.FriendPartitions is null||req.FriendPartitions.CustomGroupList.Count<=10&&!req.FriendPartitions.CustomGroupList.Any(g=>string.IsNullOrWhiteSpace(g.GroupName)||g.GroupName.Length>7||g.MemberList.Count==0||g.MemberList.Count>100)?0:82;
        // Every partition member must currently be a friend of the caller.
        if(code==0&&req.FriendPartitions is not null)foreach(var group in req.FriendPartitions.CustomGroupList)foreach(long id in group.MemberList)if(!await friends.AreFriendsAsync(s.Role.Id,id))code=82;
        var resp=new SetFriendSystemMetadataResp{Result=code};if(code!=0){await s.SendGameAsync(SetMetadata,resp);return;}
        // Only the sections present in the request replace stored ones, and the reply carries back
        // just those sections.
        if(req.RecentlyChats is not null)resp.RecentlyChats=data.RecentlyChats=req.RecentlyChats.Clone();
        if(req.TopChats is not null)resp.TopChats=data.TopChats=req.TopChats.Clone();
        if(req.FriendPartitions is not null)resp.FriendPartitions=data.FriendPartitions=req.FriendPartitions.Clone();
        if(req.RecentlyData is not null)resp.RecentlyData=data.RecentlyData=req.RecentlyData.Clone();
        await friends.SaveMetadataAsync(s.Role.Id,data);await s.SendGameAsync(SetMetadata,resp);
    }
    public async Task GiftAsync(GameSession s,GiveFriendGiftReq req){
        int? changedIntimacy=null;
        // The callback fires only after the gift commits. That is how the outer method learns the
        // new intimacy value.
        await RunSocialAsync(s,"friend/gift",[req.RoleId],()=>GiftCoreAsync(s,req,value=>changedIntimacy=value));
        // Intimacy change events go out after the reservation is released, once in each direction.
        if(changedIntimacy is int intimacy){await micro.IntimacyChangedAsync(req.RoleId,s.Role!.Id,intimacy);await micro.IntimacyChangedAsync(s.Role.Id,req.RoleId,intimacy);}
    }
    async Task GiftCoreAsync(GameSession s,GiveFriendGiftReq req,Action<int> committed){
        long self=s.Role!.Id;
        // The item id must fall within 1004000 to 1004006, the count must be positive and the
        // message may be at most 20 characters. The recipient must be another existing role who is
        // a friend.
        int code=req.ItemId is<1004000 or>1004006||req.Count<=0||req.Message.Length>20?82:(req.RoleId==self||await roles.GetAsync(req.RoleId)is null||!await friends.AreFriendsAsync(self,req.RoleId)?Denied:0);
        if(code!=0){await s.SendGameAsync(GiveGift,new GiveFriendGiftResp{Result=code});return;}
        // Owners can't be null here: RunSocialAsync throws before running this work when the
        // registry is missing.
        var owners=loop.Owners;var recipientVector=await roles.ReadRevisionVectorAsync(req.RoleId);
        if(recipientVector.Deleted){await s.SendGameAsync(GiveGift,new GiveFriendGiftResp{Result=Denied});return;}
        var recipient=owners!.GetOrRegister(recipientVector);
        // The gift goes ahead only if the recipient's owner can be pinned into the current context
        // and isn't still loading; the pin keeps it attached until the context ends.
        if(!owners.Current.CanPin(recipient)||recipient.State==RoleOwnerState.Loading){await s.SendGameAsync(GiveGift,new GiveFriendGiftResp{Result=Denied});return;}
        owners.Current.Pin(recipient);
        int item=(int)req.ItemId;var sender=await friends.LoadMetadataAsync(self);var receiver=await friends.LoadMetadataAsync(req.RoleId);
        // Intimacy grows by the gift count and is capped; for example, 179990 plus 50 gives
        // 180000.
        int current=await friends.IntimacyAsync(self,req.RoleId);int intimacy=(int)Math.Min(MaxIntimacy,(long)current+req.Count);
        var(popularity,affection)=personal.GiftValues(req.ItemId,req.Count);
        var record=new FriendGiftRecord{Sender=self,Receiver=req.RoleId,ItemId=req.ItemId,Count=req.Count,Message=req.Message,IsAnonymous=req.IsAnonymous,
            SendTime=DateTimeOffset.UtcNow.ToUnixTimeSeconds(),Intimacy=intimacy,
            Popularity=popularity,Affection=affection};
        // The same record is appended to both roles' histories. Each history then keeps only its
        // newest 100 entries by dropping from the front.
        sender.SendGiftRecords.Add(record);receiver.ReceiveGiftRecords.Add(record);
        while(sender.SendGiftRecords.Count>100)sender.SendGiftRecords.RemoveAt(0);
        while(receiver.ReceiveGiftRecords.Count>100)receiver.ReceiveGiftRecords.RemoveAt(0);
        // Both metadata blobs are serialized now so the transaction writes these exact snapshots.
        long receiverId=req.RoleId;var senderBlob=sender.ToByteArray();var receiverBlob=receiver.ToByteArray();
        string transaction=Guid.NewGuid().ToString("N");
        // The economy envelope records a sink of the gifted count from the sender's inventory. It
        // carries a fresh transaction id, the SHA-256 of the request bytes and the serialized
        // record.
        var envelope=new EconomyEnvelope(transaction,s.Account,self,"friend-gift",
            Convert.ToHexString(SHA256.HashData(req.ToByteArray())),"friend-gift:"+transaction,
            DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            [new EconomyEffect(new EconomyAsset(EconomyAssetKind.Item,item),new EconomyOwner(EconomyOwnerKind.Role,self.ToString(System.Globalization.CultureInfo.InvariantCulture)),EconomyCompartment.Inventory,-req.Count,EconomyLegKind.Sink,EconomyReason.FriendGiftCost)],
            record.ToByteArray());
        // The character lock is held for the exchange and is released when the method returns.
        using var characterLock=await CharacterService.Lock(s,owners.Current);
        // The item change, both metadata blobs, the intimacy in both directions and the economy
        // envelope commit together. ExpectRole makes the commit depend on the recipient's revision
        // vector read earlier.
        var changed=await character.ExchangeLockedAsync(s,[(item,(long)req.Count)],[],null,false,true,tx=>{
            tx.ExpectRole(recipientVector);tx.FriendMetadata(self,senderBlob);tx.FriendMetadata(receiverId,receiverBlob);
            tx.FriendIntimacy(self,receiverId,intimacy);tx.FriendIntimacy(receiverId,self,intimacy);tx.WithEconomy(envelope);
        });
        // A null result means the exchange didn't commit, so nothing after this point runs.
        if(changed is null){await s.SendGameAsync(GiveGift,new GiveFriendGiftResp{Result=154});return;}
        committed(intimacy);
        await personal.CreditGiftAsync(self,receiverId,record.Popularity,record.Affection);
        await s.SendGameAsync(GiveGift,new GiveFriendGiftResp{FriendGiftRecord=record});
        if(Online(req.RoleId)is{} online)await online.SendGameAsync(GiftNotify,record);
    }
    public async Task RecommendAsync(GameSession s){long self=s.Role!.Id;var recent=friends.RecentTeammates(self,100);
        var online=sessions.All().Where(x=>x.Role is not null).ToDictionary(x=>x.Role!.Id);
        // Candidates are online roles plus up to 100 recent teammates. Each must be another role
        // of level 15 or higher who isn't a friend, with no block in either direction.
        var candidates=online.Keys.Concat(recent).Distinct().Where(id=>id!=self&&roles.Get(id) is{} role&&role.Level>=15&&!friends.AreFriends(self,id)&&!friends.Blocks(self,id)&&!friends.Blocks(id,self)).Select(id=>(Id:id,Role:roles.Get(id),Session:online.GetValueOrDefault(id))).ToArray();
        // Live session progress, when present, overrides the stored level and career.
        int myLevel=s.Progress?.Level??s.Role!.Level,myJob=s.Progress?.Career??s.Role.Career;
        var resp=new FetchRecommendFriendsResp();
        resp.DiffSex.Add(candidates.Where(c=>c.Role!.Sex!=s.Role.Sex).OrderBy(c=>c.Id).Take(10).Select(c=>c.Id));
        // Within 5 levels either way; for a level 30 caller, levels 25 to 35 qualify.
        resp.LevelRange.Add(candidates.Where(c=>Math.Abs((c.Session?.Progress?.Level??c.Role!.Level)-myLevel)<=5).OrderBy(c=>c.Id).Take(10).Select(c=>c.Id));
        // Keeps the teammate order rather than sorting by id, limited to roles that survived the
        // candidate filter.
        resp.RecentTeam.Add(recent.Where(id=>candidates.Any(c=>c.Id==id)).Take(10));
        resp.SameJob.Add(candidates.Where(c=>(c.Session?.Progress?.Career??c.Role!.Career)==myJob).OrderBy(c=>c.Id).Take(10).Select(c=>c.Id));
        // Without candidates the reply gets result 31 and empty lists. Otherwise any empty list is
        // given the smallest candidate id.
        if(candidates.Length==0)resp.Result=31;else{long fallback=candidates.Min(c=>c.Id);foreach(var field in new[] { resp.DiffSex,resp.LevelRange,resp.RecentTeam,resp.SameJob })if(field.Count==0)field.Add(fallback);}
        await s.SendGameAsync(Recommend,resp);
    }
    async Task NotifyAsync(IEnumerable<long> roles,FriendChatGroupNotify message,IEnumerable<long>? selfAffected=null){
        // IsSelf is set per recipient from this set; each recipient gets its own clone so the
        // flags don't overwrite one another.
        var selfSet=selfAffected?.ToHashSet();
        foreach(long id in roles.Distinct()) if(Online(id) is{} session){var copy=message.Clone();copy.IsSelf=selfSet?.Contains(id)??false;await session.SendGameAsync(GroupNotify,copy);}
    }
    /// <summary>
    /// Runs work while holding whole-role reservations for the caller and all positive participant
    /// ids, plus a group state key when groupId parses to a positive number. Notices raised by the
    /// work are flushed only after the reservation is released.
    /// </summary>
    async Task RunSocialAsync(GameSession session,string origin,IEnumerable<long> participants,Func<Task> work,string? groupId=null){
        var owners=loop.Owners??throw new InvalidOperationException("Social owner registry is unavailable.");
        long[] participantIds=participants.Append(session.Role!.Id).Where(id=>id>0).Distinct().ToArray();
        var keys=participantIds.Select(id=>ReservationKey.Role(id,"WholeRole")).ToList();
        if(long.TryParse(groupId,out long parsedGroup)&&parsedGroup>0)keys.Add(ReservationKey.Entity("friend_group",parsedGroup.ToString(System.Globalization.CultureInfo.InvariantCulture),"state"));
        // Finds detach tasks of cached owners among the reserved roles that are in the quiescing
        // state.
        Task[] AdmittedHandovers()=>keys.Where(key=>key.Kind==ReservationKind.RolePart).Select(key=>long.TryParse(key.Id,out long id)?owners.Cached(id):null).Where(owner=>owner?.State==RoleOwnerState.Quiescing).Select(owner=>owner!.Detaching).OfType<Task>().Distinct().ToArray();
        OwnerNotices? notices=null;
        while(true){
            var current=owners.Current;
            bool inherited=current is not null&&!current.RuntimeOnly;
            // When there is no inherited owner context, pending handovers are awaited before
            // entering and the loop starts over.
            if(!inherited){var existing=AdmittedHandovers();if(existing.Length>0){await Task.WhenAll(existing);continue;}}
            var outer=await owners.EnterAsync(origin,[..keys]);
            notices=null;Task[] admittedHandovers=[];
            try{
                // A handover may start between the check and the entry. In that case the work is
                // skipped, the reservation is released, the handover is awaited and the loop
                // retries.
                if(!inherited)admittedHandovers=AdmittedHandovers();
                if(admittedHandovers.Length==0){
                    // The caller's owner and every other online participant's owner are pinned so
                    // they stay attached while the work runs.
                    if(session.Owner is{} selfOwner)outer.Context.Pin(selfOwner);
                    foreach(long id in participantIds)if(Online(id)?.Owner is{} owner&&owner.RoleId!=session.Role.Id)outer.Context.Pin(owner);
                    // A notices collector is created only when the context doesn't already have
                    // one; otherwise an enclosing scope owns and flushes it.
                    if(outer.Context.Notices is null)notices=new OwnerNotices(outer.Context);
                    await work();
                }
            }finally{notices?.Dispose();outer.Dispose();}
            if(admittedHandovers.Length==0)break;
            await Task.WhenAll(admittedHandovers);
        }
        if(notices is not null)await notices.FlushAsync();
    }
    /// <summary>
    /// The members read before the reservation decide which roles to reserve, and extra adds ids
    /// such as invitees or kick targets. Inside the reservation the group is read again. If the
    /// owner, name or member order differ, the work is skipped and the loop retries with the new
    /// member set.
    /// </summary>
    async Task RunGroupAsync(GameSession session,string origin,string id,IEnumerable<long> extra,Func<FriendStore.ChatGroup?,Task> work){
        while(true){
            var staged=await friends.GroupAsync(id);
            long[] ids=(staged?.Members.Select(member=>member.Role)??[]).Concat(extra).Distinct().ToArray();
            bool changed=false;
            await RunSocialAsync(session,origin,ids,async()=>{
                var current=await friends.GroupAsync(id);
                changed=staged?.Owner!=current?.Owner||staged?.Name!=current?.Name||!(staged?.Members.Select(member=>member.Role)??[]).SequenceEqual(current?.Members.Select(member=>member.Role)??[]);
                if(changed)return;
                await work(current);
            },id);
            if(!changed)break;
        }
    }
    /// <summary>
    /// Ignores calls with no role or a non-positive amount, and considers only other partners who
    /// are online now.
    /// </summary>
    public void GainIntimacy(GameSession s,IReadOnlyList<long> partners,int amount){if(s.Role is null||amount<=0)return;
        long[] online=partners.Where(id=>id!=s.Role.Id&&Online(id) is not null).Distinct().ToArray();
        if(online.Length==0)return;
        // The work is posted to the loop under the partners' reservations and runs later, so
        // online status and friendship are checked again in GainCoreAsync.
        loop.PostOwned(s,online.Select(id=>ReservationKey.Role(id,"WholeRole")).ToArray(),()=>RunSocialAsync(s,"friend/sociality",online,()=>GainCoreAsync(s,online,amount)),"friend sociality");
    }
    async Task GainCoreAsync(GameSession s,long[] partners,int amount){var role=s.Role;if(role is null)return;
        var tx=roles.NewTransaction();var changed=new List<(long,int)>();
        // Pairs that are no longer online, are no longer friends or are deleted are skipped. Each
        // remaining pair gets the capped value in both directions, guarded by that partner's
        // revision vector.
        foreach(long other in partners)if(Online(other) is not null&&await friends.AreFriendsAsync(role.Id,other)){var vector=await roles.ReadRevisionVectorAsync(other);if(vector.Deleted)continue;int current=await friends.IntimacyAsync(role.Id,other);int value=(int)Math.Min(MaxIntimacy,(long)current+amount);tx.ExpectRole(vector);tx.FriendIntimacy(role.Id,other,value);tx.FriendIntimacy(other,role.Id,value);changed.Add((other,value));}
        // All pairs commit in one transaction, and change events go out only after that commit.
        if(changed.Count==0)return;await roles.CommitAsync(tx,"friend/sociality",null);
        foreach(var (other,value) in changed){await micro.IntimacyChangedAsync(role.Id,other,value);await micro.IntimacyChangedAsync(other,role.Id,value);}
    }
}
