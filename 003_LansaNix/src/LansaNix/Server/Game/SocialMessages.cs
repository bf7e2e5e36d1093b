/*
 * Binds numeric message ids for chat, teams, emblems, guilds, caravans, campfires, guild
 * challenges, guild home, hunting, friend groups, personal plans and social outfits to handlers on
 * twelve injected services. Map first registers admission predicates: economic ones, one runtime
 * one and role ones. It then registers each route with an owner label and a handler lambda. Most
 * handlers decode the body bytes with the matching protobuf parser and await one service method,
 * passing the session-like first argument through. The class holds no state of its own beyond the
 * service references, which every registered lambda captures.
 */
using Google.Protobuf;
using Romsg;
using LansaNix.Server.Game.Messaging;
namespace LansaNix.Server.Game;
/// <summary>
/// Implements IMessageModule so the messaging layer can call Map; the twelve fields are read only
/// inside the handler lambdas, never during Map itself.
/// </summary>
public sealed class SocialMessages:LansaNix.Server.Game.Messaging.IMessageModule{ChatService chat;TeamService teams;EmblemService emblems;GuildService guilds;GuildCaravanService caravan;GuildChallengeService guildChallenge;FriendExtraService friendExtra;GuildCampfireService campfire;GuildHomeService guildHome;GuildHuntingService hunting;PersonalService personal;SocialOutfitService socialOutfit;
/// <summary>
/// Stores each service as given with no null check, so a null service only surfaces as a
/// NullReferenceException when one of its routes is invoked.
/// </summary>
public SocialMessages(ChatService chat,TeamService teams,EmblemService emblems,GuildService guilds,GuildCaravanService caravan,GuildChallengeService guildChallenge,FriendExtraService friendExtra,GuildCampfireService campfire,GuildHomeService guildHome,GuildHuntingService hunting,PersonalService personal,SocialOutfitService socialOutfit){this.chat=chat;this.teams=teams;this.emblems=emblems;this.guilds=guilds;this.caravan=caravan;this.guildChallenge=guildChallenge;this.friendExtra=friendExtra;this.campfire=campfire;this.guildHome=guildHome;this.hunting=hunting;this.personal=personal;this.socialOutfit=socialOutfit;}
/// <summary>
/// Named id for the friend metadata route; 82208 sits between the friend-group ids 82207 and 82209
/// mapped below.
/// </summary>
const uint SetFriendSystemMetadata=82208;
/// <summary>
/// Used both as the route key and as the argument passed to LeagueMgrDataAsync, so the handler
/// receives the same id it was registered under.
/// </summary>
const uint GetGuildLeagueMgrData=30410;
/// <summary>
/// Registers all admissions before any route; nothing here is awaited, and each lambda runs later
/// per message with (s, t, b), where b is a byte buffer exposing Span.
/// </summary>
public void Map(LansaNix.Server.Game.Messaging.MessageRoutes routes)
{
    // Looks the id up in routes when the predicate runs, not when it is registered. So routes
    // mapped further down this method are seen, provided evaluation happens after Map returns.
    // Owners "guildHome", "guildHunt", "chat", "emblems", "personal" and "socialOutfit" are not in
    // this list. For example, 32313 is admitted because its owner label is "teams".
    routes.AdmitEconomic(id=>routes.TryGet(id,out var route)&&route.Owner is "guilds"or"caravan"or"campfire"or"guildChallenge"or"friendExtra"or"teams");
    // Defers to a static ChatService check that inspects both the id and the body; the first
    // lambda argument is ignored.
    routes.AdmitEconomic((_,id,body)=>ChatService.IsEventOwnerRequest(id,body));
    // Inclusive range of nine ids, 83900 through 83908; the eight market routes mapped below all
    // fall inside it.
    routes.AdmitEconomic(id=>id is>=83900 and<=83908);
    // Admits the guild week-reward (32311) and activity-bonus (32300) routes by id, independent of
    // the owner-based check above.
    routes.AdmitEconomic(id=>id is 32300 or 32311);
    // Only the caravan help-other route (32251) gets runtime admission; the string is passed to
    // routes as the reason label for it.
    routes.AdmitRuntime(id=>id==32251,"dispatcher/owned continuation");
    // Role admission for the chat join (77002) and tunnel (77010) routes; the user-signature route
    // 77001 is not listed here.
    routes.AdmitRole(id=>id is 77002 or 77010);
    // Covers exactly the five emblem ids 82422–82426 mapped at the end of this method.
    routes.AdmitRole(id=>id is>=82422 and<=82426);
    // Admits only the hunting history route; the skill route 43514 under the same "guildHunt"
    // owner is not included.
    routes.AdmitRole(id=>id==43516);
    // Includes appearance (82553) and both plan routes (82559, 82560), but not the upvote route
    // 82554.
    routes.AdmitRole(id=>id is 82553 or 82559 or 82560);
    // Both social outfit routes, equip and refresh.
    routes.AdmitRole(id=>id is 83480 or 83481);
    // Protobuf ParseFrom throws InvalidProtocolBufferException on malformed bytes, and no handler
    // here catches it, so a bad body propagates out of the lambda to whatever invokes the route.
    routes.Map(82553,"personal",async(s,t,b)=>await personal.UpdateAppearanceAsync(s,UpdatePersonalAppearanceReq.Parser.ParseFrom(b.Span)));
    routes.Map(82554,"personal",async(s,t,b)=>await personal.UpvoteAsync(s,UpvotePersonalReq.Parser.ParseFrom(b.Span)));
    routes.Map(82559,"personal",async(s,t,b)=>await personal.UpdateCurPlanAsync(s,Romsg.UpdateCurPersonalPlanReq.Parser.ParseFrom(b.Span)));
    routes.Map(82560,"personal",async(s,t,b)=>await personal.UpdatePlanNameAsync(s,Romsg.UpdatePersonalPlanNameReq.Parser.ParseFrom(b.Span)));
    routes.Map(32301,"guilds",async(s,t,b)=>await guilds.BuyCommodityAsync(s,BuyGuildCommodityReq.Parser.ParseFrom(b.Span)));
    routes.Map(83480,"socialOutfit",async(s,t,b)=>await socialOutfit.EquipAsync(s,EquipSocialOutfitReq.Parser.ParseFrom(b.Span)));
    // Bodiless handlers never read b, so any payload sent with these ids is ignored rather than
    // rejected.
    routes.Map(83481,"socialOutfit",async(s,t,b)=>await socialOutfit.RefreshAsync(s));
    routes.Map(32256,"guildHome",async(s,t,b)=>await guildHome.EnterAsync(s));
    // The owner label is "guildHunt" while the service field is hunting; admission by owner would
    // have to match this exact string.
    routes.Map(43514,"guildHunt",async(s,t,b)=>await hunting.UseSkillAsync(s,UseGveHuntingSkillReq.Parser.ParseFrom(b.Span)));
    routes.Map(43516,"guildHunt",async(s,t,b)=>await hunting.HistoryAsync(s));
    routes.Map(83242,"campfire",async(s,t,b)=>await campfire.InfoAsync(s));
    routes.Map(83301,"guildChallenge",async(s,t,b)=>await guildChallenge.InfoAsync(s));
    routes.Map(83302,"guildChallenge",async(s,t,b)=>await guildChallenge.OpenAsync(s,GuildDungeonChallengeOpenReq.Parser.ParseFrom(b.Span)));
    routes.Map(32266,"guildChallenge",async(s,t,b)=>await guildChallenge.CallMembersAsync(s,DungeonCallMemberReq.Parser.ParseFrom(b.Span)));
    routes.Map(83243,"campfire",async(s,t,b)=>await campfire.AccelerantAsync(s,GuildCampFireAddAccelerantReq.Parser.ParseFrom(b.Span)));
    routes.Map(83244,"campfire",async(s,t,b)=>await campfire.PlayerInfoAsync(s));
    // The friend chat group routes use consecutive ids 82200–82207 and 82209–82210, all under
    // owner "friendExtra" and so all admitted by the owner check above.
    routes.Map(82200,"friendExtra",async(s,t,b)=>await friendExtra.CreateAsync(s,CreateFriendChatGroupReq.Parser.ParseFrom(b.Span)));
    routes.Map(82201,"friendExtra",async(s,t,b)=>await friendExtra.RenameAsync(s,RenameFriendChatGroupReq.Parser.ParseFrom(b.Span)));
    routes.Map(82202,"friendExtra",async(s,t,b)=>await friendExtra.InviteAsync(s,InviteFriendChatGroupReq.Parser.ParseFrom(b.Span)));
    routes.Map(82203,"friendExtra",async(s,t,b)=>await friendExtra.KickAsync(s,KickFriendChatGroupReq.Parser.ParseFrom(b.Span)));
    routes.Map(82204,"friendExtra",async(s,t,b)=>await friendExtra.DismissAsync(s,DismissFriendChatGroupReq.Parser.ParseFrom(b.Span)));
    routes.Map(82205,"friendExtra",async(s,t,b)=>await friendExtra.LeaveAsync(s,LeaveFriendChatGroupReq.Parser.ParseFrom(b.Span)));
    routes.Map(82206,"friendExtra",async(s,t,b)=>await friendExtra.DndAsync(s,SetFriendChatGroupDNDReq.Parser.ParseFrom(b.Span)));
    routes.Map(82207,"friendExtra",async(s,t,b)=>await friendExtra.FetchAsync(s));
    routes.Map(82209,"friendExtra",async(s,t,b)=>await friendExtra.GiftAsync(s,GiveFriendGiftReq.Parser.ParseFrom(b.Span)));
    routes.Map(82210,"friendExtra",async(s,t,b)=>await friendExtra.RecommendAsync(s));
    // Team routes under owner "teams" are spread across two blocks of this method; ordering within
    // Map has no effect on lookup by id.
    routes.Map(42002,"teams",async(s,t,b)=>await teams.ChangeTypeAsync(s,ChangeTeamTypeReq.Parser.ParseFrom(b.Span)));
    routes.Map(42003,"teams",async(s,t,b)=>await teams.ChangeInfoAsync(s,ChangeTeamInfoReq.Parser.ParseFrom(b.Span)));
    routes.Map(42009,"teams",async(s,t,b)=>await teams.RallyAsync(s,RallyTeamReq.Parser.ParseFrom(b.Span)));
    routes.Map(42011,"teams",async(s,t,b)=>await teams.RallyResponseAsync(s,RallyTeamMemberResponse.Parser.ParseFrom(b.Span)));
    routes.Map(42012,"teams",async(s,t,b)=>await teams.EditorAsync(s,EditorTeamReq.Parser.ParseFrom(b.Span)));
    routes.Map(42013,"teams",async(s,t,b)=>await teams.GetListAsync(s,GetTeamListReq.Parser.ParseFrom(b.Span)));
    routes.Map(42014,"teams",async(s,t,b)=>await teams.EnterAsync(s,EnterTeamReq.Parser.ParseFrom(b.Span)));
    routes.Map(42015,"teams",async(s,t,b)=>await teams.SetFlagAsync(s,TeamSetFlagReq.Parser.ParseFrom(b.Span)));
    routes.Map(42018,"teams",async(s,t,b)=>await teams.ApplyAsync(s,ApplyListOperateReq.Parser.ParseFrom(b.Span)));
    routes.Map(42031,"teams",async(s,t,b)=>await teams.FollowAsync(s,TeamFollowOperReq.Parser.ParseFrom(b.Span)));
    routes.Map(42034,"teams",async(s,t,b)=>await teams.RecruitAsync(s,TeamRecruitReq.Parser.ParseFrom(b.Span)));
    routes.Map(32311,"guilds",async(s,t,b)=>await guilds.ReceiveWeekRewardAsync(s,ReceiveGuildWeekActiveRewardReq.Parser.ParseFrom(b.Span)));
    // Id 32300 is admitted both by the owner check (owner "guilds") and by the explicit id check
    // above.
    routes.Map(32300,"guilds",async(s,t,b)=>await guilds.TakeActivityBonusAsync(s));
    routes.Map(82211,"guilds",async(s,t,b)=>await guilds.RecommendPlayersAsync(s,PullRecommendPlayersReq.Parser.ParseFrom(b.Span)));
    routes.Map(32228,"guilds",async(s,t,b)=>await guilds.EventsAsync(s,GuildEventReq.Parser.ParseFrom(b.Span)));
    routes.Map(32291,"guilds",async(s,t,b)=>await guilds.MoneyRankAsync(s));
    routes.Map(32210,"guilds",async(s,t,b)=>await guilds.CreateAsync(s,GuildCreateReq.Parser.ParseFrom(b.Span)));
    // Id 10003 falls well outside the 32xxx guild range yet is registered under owner "guilds", so
    // the owner-based economic check admits it.
    routes.Map(10003,"guilds",async(s,t,b)=>await guilds.CheckSensitiveAsync(s,Romsg.CheckSensitiveWordReq.Parser.ParseFrom(b.Span)));
    routes.Map(32211,"guilds",async(s,t,b)=>await guilds.RecommendAsync(s,GuildRecommendListReq.Parser.ParseFrom(b.Span)));
    routes.Map(32212,"guilds",async(s,t,b)=>await guilds.HelperListAsync(s,GuildCreateHelperListReq.Parser.ParseFrom(b.Span)));
    routes.Map(32215,"guilds",async(s,t,b)=>await guilds.CancelCreateAsync(s));
    routes.Map(32220,"guilds",async(s,t,b)=>await guilds.HelperOpeAsync(s,GuildCreateHelperOpeReq.Parser.ParseFrom(b.Span)));
    routes.Map(32297,"guilds",async(s,t,b)=>await guilds.ConveneAsync(s));
    routes.Map(32299,"guilds",async(s,t,b)=>await guilds.ConfirmConveneAsync(s,ConfirmConveneReq.Parser.ParseFrom(b.Span)));
    routes.Map(32292,"guilds",async(s,t,b)=>await guilds.PullHelperApplyAsync(s));
    routes.Map(32293,"guilds",async(s,t,b)=>await guilds.HelperApplyOpeAsync(s,CreateHelperApplyOpeReq.Parser.ParseFrom(b.Span)));
    routes.Map(32294,"guilds",async(s,t,b)=>await guilds.InviteHelperTokenAsync(s,InviteCreateHelperTokenReq.Parser.ParseFrom(b.Span)));
    routes.Map(32295,"guilds",async(s,t,b)=>await guilds.InviteHelperOpeAsync(s,InviteCreateHelperOpeReq.Parser.ParseFrom(b.Span)));
    routes.Map(32221,"guilds",async(s,t,b)=>await guilds.HelperLeaveAsync(s,GuildCreateHelperLeaveReq.Parser.ParseFrom(b.Span)));
    routes.Map(32257,"guilds",async(s,t,b)=>await guilds.RecruitAsync(s,GuildRecruitReq.Parser.ParseFrom(b.Span)));
    routes.Map(32290,"guilds",async(s,t,b)=>await guilds.DetailAsync(s,GuildDetailInfoReq.Parser.ParseFrom(b.Span)));
    routes.Map(32269,"guilds",async(s,t,b)=>await guilds.MemberIdsAsync(s,GuildMemberIDListReq.Parser.ParseFrom(b.Span)));
    routes.Map(32323,"guilds",async(s,t,b)=>await guilds.SyncOnceAsync(s,SyncGuildDataOnceReq.Parser.ParseFrom(b.Span)));
    routes.Map(32303,"guilds",async(s,t,b)=>await guilds.EliteQueryAsync(s));
    routes.Map(32302,"guilds",async(s,t,b)=>await guilds.EliteSaveAsync(s,QuickJoinEliteGroupReq.Parser.ParseFrom(b.Span)));
    routes.Map(32284,"guilds",async(s,t,b)=>await guilds.ToolListAsync(s));
    routes.Map(32282,"guilds",async(s,t,b)=>await guilds.ToolAssignAsync(s,GuildWartimeToolBelongOperReq.Parser.ParseFrom(b.Span)));
    routes.Map(32283,"guilds",async(s,t,b)=>await guilds.ToolExchangeAsync(s,GuildWartimeToolExchangeOperReq.Parser.ParseFrom(b.Span)));
    routes.Map(32270,"guilds",async(s,t,b)=>await guilds.PrepayAsync(s,GuildWartimeStorePrepayReq.Parser.ParseFrom(b.Span)));
    routes.Map(32271,"guilds",async(s,t,b)=>await guilds.BuildCannonAsync(s,GuildAttackCityBuildReq.Parser.ParseFrom(b.Span)));
    routes.Map(32272,"guilds",async(s,t,b)=>await guilds.CancelPrepayAsync(s));
    routes.Map(32281,"guilds",async(s,t,b)=>await guilds.VehicleUseAsync(s,GuildVehicleUseReq.Parser.ParseFrom(b.Span)));
    routes.Map(32314,"guilds",async(s,t,b)=>await guilds.MergePullAsync(s));
    routes.Map(32315,"guilds",async(s,t,b)=>await guilds.MergeRecommendAsync(s));
    routes.Map(32316,"guilds",async(s,t,b)=>await guilds.MergeDetailAsync(s,MergeGuildDetailDataReq.Parser.ParseFrom(b.Span)));
    routes.Map(32317,"guilds",async(s,t,b)=>await guilds.MergeMembersAsync(s,SaveMergeMemberReq.Parser.ParseFrom(b.Span)));
    routes.Map(32318,"guilds",async(s,t,b)=>await guilds.MergeOpeAsync(s,MergeGuildOpeReq.Parser.ParseFrom(b.Span)));
    routes.Map(32319,"guilds",async(s,t,b)=>await guilds.MergeAskAsync(s,InviteMergeGuildReq.Parser.ParseFrom(b.Span)));
    routes.Map(32235,"guilds",async(s,t,b)=>await guilds.PeachAsync(s,GuildPeachReq.Parser.ParseFrom(b.Span)));
    routes.Map(32236,"guilds",async(s,t,b)=>await guilds.PeachApplyAsync(s));
    routes.Map(32241,"guilds",async(s,t,b)=>await guilds.BroadEmailAsync(s,GuildBroadEmailReq.Parser.ParseFrom(b.Span)));
    // Registered with owner "teams" but handled by the guild service; the owner string, not the
    // service, is what the owner-based admission reads.
    routes.Map(32313,"teams",async(s,t,b)=>await guilds.EliteTeamAsync(s));
    routes.Map(32242,"guilds",async(s,t,b)=>await guilds.BuildUpgradeAsync(s,GuildBuildLevelUpReq.Parser.ParseFrom(b.Span)));
    routes.Map(32223,"guilds",async(s,t,b)=>await guilds.ApplyAsync(s,GuildEnterApplyReq.Parser.ParseFrom(b.Span)));
    routes.Map(32224,"guilds",async(s,t,b)=>await guilds.ApplyOpeAsync(s,GuildEnterApplyOpeReq.Parser.ParseFrom(b.Span)));
    routes.Map(32237,"guilds",async(s,t,b)=>await guilds.InviteAsync(s,GuildInviteReq.Parser.ParseFrom(b.Span)));
    routes.Map(32239,"guilds",async(s,t,b)=>await guilds.InviteAckAsync(s,GuildInviteAckReq.Parser.ParseFrom(b.Span)));
    routes.Map(32232,"guilds",async(s,t,b)=>await guilds.ChangeOfficialAsync(s,GuildChangeOfficialReq.Parser.ParseFrom(b.Span)));
    routes.Map(32233,"guilds",async(s,t,b)=>await guilds.KickAsync(s,GuildMemberKickReq.Parser.ParseFrom(b.Span)));
    routes.Map(32234,"guilds",async(s,t,b)=>await guilds.LeaveAsync(s));
    routes.Map(32230,"guilds",async(s,t,b)=>await guilds.EditAsync(s,GuildEditReq.Parser.ParseFrom(b.Span)));
    routes.Map(32247,"caravan",async(s,t,b)=>await caravan.ShowAsync(s));
    routes.Map(32249,"caravan",async(s,t,b)=>await caravan.SubmitAsync(s,GuildCatShopItemSubmitReq.Parser.ParseFrom(b.Span)));
    routes.Map(32250,"caravan",async(s,t,b)=>await caravan.WantHelpAsync(s,GuildCatShopItemWantHelpReq.Parser.ParseFrom(b.Span)));
    // This is the route given runtime admission above; its handler itself is an ordinary
    // parse-and-await like the rest.
    routes.Map(32251,"caravan",async(s,t,b)=>await caravan.HelpOtherAsync(s,GuildCatShopItemHelpOtherReq.Parser.ParseFrom(b.Span)));
    routes.Map(32252,"caravan",async(s,t,b)=>await caravan.HelpListAsync(s));
    routes.Map(32255,"caravan",async(s,t,b)=>await caravan.DepartAsync(s));
    routes.Map(32288,"caravan",async(s,t,b)=>await caravan.RefreshAsync(s,GuildCatShopRefreshReq.Parser.ParseFrom(b.Span)));
    // Market handlers receive t and the raw body b undecoded, so one service method serves eight
    // ids and must parse the body itself, presumably by distinguishing the route from t.
    routes.Map(83900,"guilds",async(s,t,b)=>await guilds.MarketAsync(s,t,b));
    routes.Map(83903,"guilds",async(s,t,b)=>await guilds.MarketAsync(s,t,b));
    routes.Map(83901,"guilds",async(s,t,b)=>await guilds.MarketAsync(s,t,b));
    routes.Map(83902,"guilds",async(s,t,b)=>await guilds.MarketAsync(s,t,b));
    routes.Map(83904,"guilds",async(s,t,b)=>await guilds.MarketAsync(s,t,b));
    routes.Map(83905,"guilds",async(s,t,b)=>await guilds.MarketAsync(s,t,b));
    routes.Map(83906,"guilds",async(s,t,b)=>await guilds.MarketAsync(s,t,b));
    routes.Map(83908,"guilds",async(s,t,b)=>await guilds.MarketAsync(s,t,b));
    routes.Map(42000,"teams",async(s,t,b)=>await teams.CreateAsync(s,TeamCreateReq.Parser.ParseFrom(b.Span)));
    routes.Map(42001,"teams",async(s,t,b)=>await teams.LeaveAsync(s));
    routes.Map(42004,"teams",async(s,t,b)=>await teams.InviteAsync(s,InviteIntoTeamReq.Parser.ParseFrom(b.Span)));
    routes.Map(42006,"teams",async(s,t,b)=>await teams.InviteeRespAsync(s,InviteeResp.Parser.ParseFrom(b.Span)));
    routes.Map(42007,"teams",async(s,t,b)=>await teams.OperateAsync(s,TeamOperateReq.Parser.ParseFrom(b.Span)));
    routes.Map(42017,"teams",async(s,t,b)=>await teams.InviteListAsync(s,TeamInviteListReq.Parser.ParseFrom(b.Span)));
    routes.Map(42036,"teams",async(s,t,b)=>await teams.ChangeMemberStateAsync(s,ChangeTeamMemberStateReq.Parser.ParseFrom(b.Span)));
    routes.Map(77001,"chat",async(s,t,b)=>await chat.UserSigAsync(s));
    routes.Map(77002,"chat",async(s,t,b)=>await chat.JoinAsync(s,JoinChatChannelReq.Parser.ParseFrom(b.Span)));
    // The tunnel route forwards the raw body bytes without protobuf parsing, leaving
    // interpretation to ChatService.
    routes.Map(77010,"chat",async(s,t,b)=>await chat.TunnelAsync(s,b));
    routes.Map(GetGuildLeagueMgrData,"guilds",async(s,t,b)=>await guilds.LeagueMgrDataAsync(s,GetGuildLeagueMgrData));
    // Like the league manager route, these two pass their own id literal as the argument, so each
    // league method receives 30411 or 30412 respectively.
    routes.Map(30411,"guilds",async(s,t,b)=>await guilds.LeagueInfoAsync(s,30411));
    routes.Map(30412,"guilds",async(s,t,b)=>await guilds.LeagueGroupInfoAsync(s,30412));
    // Uses the named constant as the route key; unlike the league routes, the handler parses the
    // body and does not receive the id.
    routes.Map(SetFriendSystemMetadata,"friendExtra",async(s,t,b)=>await friendExtra.SetAsync(s,SetFriendSystemMetadataReq.Parser.ParseFrom(b.Span)));
    // The five emblem routes share owner "emblems" and are admitted by the 82422–82426 role range
    // above rather than by the owner check.
    routes.Map(82422,"emblems",async(s,t,b)=>await emblems.SetUpAsync(s,SetUpEmblemReq.Parser.ParseFrom(b.Span)));
    routes.Map(82423,"emblems",async(s,t,b)=>await emblems.SetDownAsync(s,SetDownEmblemReq.Parser.ParseFrom(b.Span)));
    routes.Map(82424,"emblems",async(s,t,b)=>await emblems.UpgradeAsync(s,UpgradeEmblemReq.Parser.ParseFrom(b.Span)));
    routes.Map(82425,"emblems",async(s,t,b)=>await emblems.SwitchPlanAsync(s,EmbleSwitchPlanReq.Parser.ParseFrom(b.Span)));
    routes.Map(82426,"emblems",async(s,t,b)=>await emblems.RenamePlanAsync(s,EmblemPlanChangeNameReq.Parser.ParseFrom(b.Span)));
}
}
