/*
 * Keeps each role's season page, which holds honor badges, per-function rank scores, claimed rank
 * rewards and season history, in step with the server's season cycle. Two blobs are kept per role:
 * the protobuf page and a JSON meta record with the season id, currency baselines, dungeon score
 * and break-snapshot flag. Login archives a meta from an earlier season, mailing any unclaimed
 * rank rewards, or takes a break snapshot in the current season. Request handlers take the
 * character lock, record newly owned badges, then validate and commit. Every write goes to a clone
 * that replaces session.SeasonPage only in the commit callback.
 */
using LansaNix.Server.Data;
using System.Text.Json;
using Google.Protobuf;

namespace LansaNix.Server.Game;
public sealed class SeasonPageService {
    /// <summary>
    /// Maps a function id to the currency whose growth since the season baseline is that function's
    /// score; function 23 is scored from the dungeon total instead.
    /// </summary>
    private static readonly IReadOnlyDictionary<int, int> ScoreCurrency = new Dictionary<int, int> { [17] = 11, [67] = 12, [60] = 13, [36] = 14, [65] = 7 };
    /// <summary>
    /// Stored as JSON per role. Baseline holds currency totals at the season start, and
    /// DungeonEvents stops the same event id from being counted twice.
    /// </summary>
    public sealed class PageMeta { public int SeasonId { get; set; } public Dictionary<int, long> Baseline { get; set; } = []; public long DungeonScore { get; set; } public HashSet<string> DungeonEvents { get; set; } = []; public bool BreakSnapshotTaken { get; set; } }
    private readonly Data.GameData Data; private readonly CharacterService Character; private readonly FunctionService Functions; private readonly SeasonService Seasons; private readonly Accounts.RoleStore Roles; private readonly RewardService Rewards; private readonly MailService Mail; private readonly TimeProvider Clock;
    public SeasonPageService(Data.GameData data,CharacterService character,FunctionService functions,SeasonService seasons,Accounts.RoleStore roles,RewardService rewards,MailService mail,TimeProvider clock) { Data=data;Character=character;Functions=functions;Seasons=seasons;Roles=roles;Rewards=rewards;Mail=mail;Clock=clock; }
    /// <summary>
    /// With no stored meta, a role that already has a saved page is treated as season 1, so login
    /// archives it; a role with no page starts in the current season.
    /// </summary>
    private PageMeta LoadMeta(long role,int current,bool hadPage) => Roles.LoadSeasonPageMeta(role) is { } d ? JsonSerializer.Deserialize<PageMeta>(d)??new PageMeta { SeasonId=current } : new PageMeta { SeasonId=hadPage?1:current };
    private async Task<bool> AcquireOwnedBadgesAsync(GameSession session) {
        if (session.SeasonPage is null || session.SeasonState?.SeasonId != Seasons.SeasonId) return false;
        bool changed=false; var next=session.SeasonPage.Clone();
        // A currency entry counts as a badge only if its count is positive, it is not yet
        // recorded, its ItemConfig subtype is 124 and its icon has the badge prefix. Badges are
        // only ever added here, never removed.
        foreach (var (entry,count) in session.Progress.Currency) if (count>0&&!next.HonorBadgeData.ContainsKey(entry)&&Data.Row("ItemConfig",entry) is {} item&&GameData.Int(item,"_iSubType")==124&&item.TryGetProperty("_kIcon",out var icon)&&icon.GetString().StartsWith("life_icon_badge_",StringComparison.Ordinal)) {
            next.HonorBadgeData[entry]=new Romsg.SeasonPageHonorBadgeData { Id=entry,GetTime=Clock.GetUtcNow().ToUnixTimeSeconds(),GetSeasonId=session.SeasonState.SeasonId,GetPlayBookId=session.SeasonState.PlayBookId }; changed=true;
        }
        if (changed) { var tx=Roles.NewTransaction(); tx.RoleBlob(session.Role.Id,"season_page",next.ToByteArray()); await Roles.CommitAsync(tx,"season-page/badges",a=>{session.SeasonPage=next;}); }
        return changed;
    }
    public async Task LoginAsync(GameSession session) {
        var saved=Roles.LoadSeasonPage(session.Role.Id);session.SeasonPage=saved is null?new():Romsg.DBSeasonPage.Parser.ParseFrom(saved);
        using(await CharacterService.Lock(session)) {
            var hadMeta = Roles.LoadSeasonPageMeta(session.Role.Id) is not null;
            var meta=LoadMeta(session.Role.Id,Seasons.SeasonId,saved is not null);
            // An older meta is archived, which also writes a fresh meta; a current one may get its
            // break snapshot; a newer one stops the login with an exception.
            if (meta.SeasonId<Seasons.SeasonId) await ArchiveAsync(session,meta);
            else if (meta.SeasonId==Seasons.SeasonId) await CaptureBreakSnapshotAsync(session,meta);
            else throw new InvalidDataException("Season page is ahead of the server cycle");
            await AcquireOwnedBadgesAsync(session);
            // Only the current-season path needs seeding here, because ArchiveAsync already
            // persists the new meta.
            if (!hadMeta&&meta.SeasonId==Seasons.SeasonId) { var tx=Roles.NewTransaction();tx.RoleBlob(session.Role.Id,"season_page_meta",System.Text.Json.JsonSerializer.SerializeToUtf8Bytes(meta)); await Roles.CommitAsync(tx,"season-page/seed-meta",null); }
        }
        await SyncAsync(session);
    }
    public async Task<bool> RecordDungeonScoreAsync(GameSession session,long score,string eventId) {
        if (session.Role is null||session.Progress is null||session.SeasonState?.SeasonId!=Seasons.SeasonId||session.SeasonState.PlayBookId!=101||score<=0||String.IsNullOrWhiteSpace(eventId)) return false;
        using var _=await CharacterService.Lock(session);
        if (session.SeasonState?.SeasonId!=Seasons.SeasonId||session.SeasonState.PlayBookId!=101) return false;
        var meta=LoadMeta(session.Role.Id,Seasons.SeasonId,true);
        // HashSet.Add returns false for an event id already recorded, so a repeated event returns
        // false and writes nothing.
        if (meta.SeasonId!=Seasons.SeasonId||!meta.DungeonEvents.Add(eventId)) return false;
        // Checked arithmetic throws on overflow before anything is committed, so the stored total
        // never wraps.
        meta.DungeonScore=checked(meta.DungeonScore+score);
        var tx=Roles.NewTransaction();tx.RoleBlob(session.Role.Id,"season_page_meta",System.Text.Json.JsonSerializer.SerializeToUtf8Bytes(meta));await Roles.CommitAsync(tx,"season-page/dungeon-score",null);
        return true;
    }
    /// <summary>
    /// Example: if currency 11 is at 500 and its baseline is 200, function 17 scores 300; a
    /// baseline of 600 gives 0, not a negative. Ids not in ScoreCurrency, other than 23, score 0.
    /// </summary>
    private Dictionary<int,long> Scores(GameSession session,PageMeta meta) => FunctionIds(session).ToDictionary(id=>id,id=>id==23?meta.DungeonScore:ScoreCurrency.TryGetValue(id,out var currency)?Math.Max(0,session.Progress.Currency.GetValueOrDefault(currency)-meta.Baseline.GetValueOrDefault(currency)):0);
    private async Task CaptureBreakSnapshotAsync(GameSession session,PageMeta meta) {
        // Runs at most once per season, only for playbook 101, and only once the clock reaches the
        // season-break start.
        if (meta.BreakSnapshotTaken||session.SeasonState?.PlayBookId!=101||Clock.GetUtcNow().ToUnixTimeSeconds()<Seasons.Times().SeasonBreakStartTime) return;
        // The meta is deep-copied through a JSON round trip, so the caller's meta gets its flag
        // only after the commit succeeds.
        var nextMeta=JsonSerializer.Deserialize<PageMeta>(JsonSerializer.SerializeToUtf8Bytes(meta))!;nextMeta.BreakSnapshotTaken=true;
        var scores=new Romsg.SeasonPageHistoryFunctionScoreData();scores.FunctionScore.Add(Scores(session,meta).ToDictionary(k=>(long)k.Key,k=>k.Value));var nextPage=session.SeasonPage.Clone();nextPage.HistorySnapshot=scores;
        var tx=Roles.NewTransaction();tx.RoleBlob(session.Role.Id,"season_page",nextPage.ToByteArray());tx.RoleBlob(session.Role.Id,"season_page_meta",System.Text.Json.JsonSerializer.SerializeToUtf8Bytes(nextMeta));
        await Roles.CommitAsync(tx,"season-page/break-snapshot",_=>{session.SeasonPage=nextPage;meta.BreakSnapshotTaken=true;});
    }
    private async Task ArchiveAsync(GameSession session,PageMeta meta) {
        // Only a known earlier season on playbook 101 can be archived; anything else throws and
        // the login fails.
        if (meta.SeasonId<=0||!Seasons.History.TryGetValue(meta.SeasonId,out var old)||old.PlayBook!=101||session.SeasonPage is null) throw new InvalidDataException($"Cannot archive unknown season {meta.SeasonId}");
        // Function ids come from the old season's playbook row, not from the current one that
        // FunctionIds reads.
        var scores=new Dictionary<int,long>();var mv=Data.Row("MultiverseConfig",old.PlayBook)!.Value.GetProperty("_iDanSystem").EnumerateArray().Select(v=>v.GetInt32());
        foreach(var id in mv) scores[id]=id==23?meta.DungeonScore:ScoreCurrency.TryGetValue(id,out var c)?Math.Max(0,session.Progress.Currency.GetValueOrDefault(c)-meta.Baseline.GetValueOrDefault(c)):0;
        var next=session.SeasonPage.Clone();var h=new Romsg.SeasonPageHistoryFunctionScoreData();h.FunctionScore.Add(scores.ToDictionary(k=>(long)k.Key,k=>k.Value));next.HistoryFunctionScoreData[meta.SeasonId]=h.Clone();next.HistorySnapshot=h;
        var attachments=new List<MailService.Attachment>();
        // Every dan row at or below the reached level pays its reward group unless it is already
        // marked for that rank and function or the per-rank limit is reached. Marks made here only
        // stop double payment inside this loop. Any award with a nonzero third value, a count of
        // zero or less, or an unknown item throws.
        foreach(var (f,s) in scores) { int level=DanLevel(f,s);foreach(var r in Dans(f).Where(r=>GameData.Int(r,"_iDanLevel")<=level)) { int rank=(int)GameData.Int(r,"_iDanLevel");long id=GameData.Int(r,"_iNormalRewardGroup");if(id==0||next.RankRewardReceiveInfo.GetValueOrDefault(rank)?.Functions.Contains(f)==true||(next.RankRewardReceiveInfo.GetValueOrDefault(rank)?.Functions.Count??0)>=Constant("MultiverseDanRewardLimit"))continue;long resolved=ResolveAward(id,session);var awards=Award(resolved,session);if(awards.Any(g=>g.Item3!=0||g.Item2<=0||Data.Row("ItemConfig",g.Item1)is null))throw new AwardResolutionException($"Unsupported season reissue reward {resolved}");attachments.AddRange(awards.Select(g=>new MailService.Attachment(g.Item1,g.Item2)));if(!next.RankRewardReceiveInfo.TryGetValue(rank,out var q))next.RankRewardReceiveInfo[rank]=q=new();q.Functions.Add(f); } }
        // Both receive maps are cleared for the new season. The new meta takes today's currency
        // totals as baselines, a zero dungeon score and an unset break flag.
        next.RankRewardReceiveInfo.Clear();next.MailRewardReceiveInfo.Clear();long curr=Seasons.SeasonId;var nextMeta=new PageMeta { SeasonId=(int)curr,Baseline=ScoreCurrency.Values.Distinct().ToDictionary(id=>id,id=>session.Progress.Currency.GetValueOrDefault(id)) };
        if(attachments.Count==0) { var tx=Roles.NewTransaction();tx.RoleBlob(session.Role.Id,"season_page",next.ToByteArray());tx.RoleBlob(session.Role.Id,"season_page_meta",System.Text.Json.JsonSerializer.SerializeToUtf8Bytes(nextMeta));await Roles.CommitAsync(tx,"season-page/reissue",_=>session.SeasonPage=next);return; }
        // The page and meta blobs are added through the callback to the transaction that sends the
        // mail. The key carries the role and the archived season.
        await Mail.SendSeasonReissueAsync(session,1081,attachments,$"season-rank-reissue:{session.Role.Id}:{meta.SeasonId}",tx=>{tx.RoleBlob(session.Role.Id,"season_page",next.ToByteArray());tx.RoleBlob(session.Role.Id,"season_page_meta",System.Text.Json.JsonSerializer.SerializeToUtf8Bytes(nextMeta));},()=>session.SeasonPage=next);
    }
    /// <summary>
    /// A missing playbook row or a missing or non-array _iDanSystem gives an empty list, and
    /// AccessError then answers 28.
    /// </summary>
    private int[] FunctionIds(GameSession session) => Data.Row("MultiverseConfig",session.SeasonState?.PlayBookId??0) is {} row&&row.TryGetProperty("_iDanSystem", out var v)&&v.ValueKind==JsonValueKind.Array?v.EnumerateArray().Select(v=>v.GetInt32()).ToArray():[];
    public Dictionary<int,long> Scores(GameSession session) => Scores(session, LoadMeta(session.Role.Id, (int)session.SeasonState!.SeasonId, true));
    /// <summary>
    /// Rows are ordered by _iID because DanLevel spends the score through them in that order.
    /// </summary>
    private IEnumerable<JsonElement> Dans(int function) => Data.Table("MultiverseDan").Values.Where(r=>GameData.Int(r,"_iFunctionID")==function).OrderBy(r=>GameData.Int(r,"_iID"));
    public int DanLevel(int function,long score)
    { var rows=Dans(function).ToList(); for(int i=0;i<rows.Count;i++) { if(score<GameData.Int(rows[i],"_iExpLimit")||i==rows.Count-1) return (int)GameData.Int(rows[i],"_iDanLevel"); score-=GameData.Int(rows[i],"_iExpLimit"); } return 0; }
    /// <summary>
    /// Returns 28 when session state is missing, the season is stale, the playbook is not 101 or
    /// there are no functions. Otherwise it returns 0 if function 69 is open and 2057 if not.
    /// </summary>
    private int AccessError(GameSession session) => session.Role is null||session.Progress is null||session.SeasonPage is null||session.SeasonState is not {PlayBookId:101,SeasonId:var current}||current!=Seasons.SeasonId||FunctionIds(session).Length==0?28:Functions.IsOpen(session,69)?0:2057;
    public async Task GetDataAsync(GameSession session) {
        if (session.Role is null||session.Progress is null) { await session.SendGameAsync(82901,new Romsg.SeasonPageGetDataResp { Result = 28 });return; }
        // Reconciliation runs before the lock is taken, so the season state checked below is
        // current.
        await Seasons.ReconcileAsync(session);
        using var _ = await CharacterService.Lock(session);
        if (await AcquireOwnedBadgesAsync(session)) await SyncAsync(session);
        if (session.SeasonState?.SeasonId==Seasons.SeasonId&&session.SeasonPage is not null) await CaptureBreakSnapshotAsync(session,LoadMeta(session.Role.Id,Seasons.SeasonId,true));
        var response=new Romsg.SeasonPageGetDataResp { Result = AccessError(session), StageID = session.SeasonState?.StageId ?? 0 };
        // Scores are sent only on success, so an error response carries just the result and stage.
        if(response.Result==0) response.RankScore.Add(Scores(session));
        await session.SendGameAsync(82901,response);
    }
    public async Task ClaimAsync(GameSession session,Romsg.SeasonPageReceiveRankRewardReq request) {
        if (session.Role is null||session.Progress is null) { await session.SendGameAsync(82902,new Romsg.SeasonPageReceiveRankRewardResp { Result = 28 });return; }
        using var _ = await CharacterService.Lock(session);
        if (await AcquireOwnedBadgesAsync(session)) await SyncAsync(session);
        int error=AccessError(session);var next=session.SeasonPage?.Clone();var output=new List<CharacterService.AttributedGood>();
        // An empty request is answered with 82 rather than a silent success.
        if(error==0&&request.RankReward.Count==0) error=82;
        // Pairs are handled in ascending level order, and the first failure ends the loop. The
        // changes made to next are committed only when error stays 0, so a failed request leaves
        // the page unchanged. Each pair must name a reached dan level of its function, not be
        // claimed yet and fit under the per-level limit. Its rewards must be non-empty with
        // positive counts and known items.
        if(error==0) { var scores=Scores(session); foreach(var reward in request.RankReward.OrderBy(x=>x.Key)) { int level=reward.Key; var back=Dans(reward.Value); var rank=back.FirstOrDefault(r=>GameData.Int(r,"_iDanLevel")==level); if(!scores.TryGetValue(reward.Value,out var score)||rank.ValueKind!=JsonValueKind.Object||level>DanLevel(reward.Value,score)) { error=3900;break; } var st=next.RankRewardReceiveInfo.GetValueOrDefault(level); if(st?.Functions.Contains(reward.Value)==true) { error=2062;break; } if((st?.Functions.Count??0)>=Constant("MultiverseDanRewardLimit")) { error=3900;break; } long id=GameData.Int(rank,"_iNormalRewardGroup"); var resolved=ResolveAward(id,session); var awards=Award(resolved,session);if(awards.Count==0||awards.Any(g=>g.Item2<=0||Data.Row("ItemConfig",g.Item1) is null)) { error=2061;break; } output.AddRange(awards.Select(g=>new CharacterService.AttributedGood(g.Item1,g.Item2,g.Item3,0,0))); if(st is null)next.RankRewardReceiveInfo[level]=st=new(); st.Functions.Add(reward.Value); } }
        List<LansaNix.Server.Accounts.InvItem>? item=null;
        if(error==0) {
        // Example: levels 1 and 3 of functions 17 and 23 give a reason ending ":1-17,3-23", built
        // in the same sorted order as the claims.
        var reason=$"season-rank:{session.Role.Id}:{Seasons.SeasonId}:{String.Join(",",request.RankReward.OrderBy(x=>x.Key).Select(x=>$"{x.Key}-{x.Value}"))}";
        var economy=Character.ProgressionEconomy(session,"cd13c/season-page-claim",[],[..output.Select(g=>(g.Entry,g.Count))],new { SeasonId=Seasons.SeasonId,RankReward=request.RankReward.OrderBy(x=>x.Key).ToArray() },reason);
        // The page blob and the economy record go into the same transaction as the item grant, and
        // session.SeasonPage is replaced only after it commits.
        item=await Character.ExchangeLockedAsync(session,[],[],null,true,false,tx=>{tx.RoleBlob(session.Role.Id,"season_page",next.ToByteArray());tx.WithEconomy(economy);},0,output,null,null,null,null,0,0,()=>session.SeasonPage=next,true);
        if(item is null) error=159; else { await Character.ItemsChangedAsync(session,false);await SyncAsync(session); } }
        var response=new Romsg.SeasonPageReceiveRankRewardResp { Result = error };if(error==0)response.ReceiveResult.Add(request.RankReward);
        await session.SendGameAsync(82902,response);
    }
    /// <summary>
    /// A group row must have _itype 0. The playbook-specific column such as _iValue_101 is used,
    /// with _iValue_default when that value is 0; any other case gives 0, which pays nothing.
    /// </summary>
    private long ResolveAward(long id,GameSession session) { if(Data.Row("MultiverseGroupConfig",id) is not {} row||GameData.Int(row,"_itype")!=0) return 0;var v=GameData.Int(row,$"_iValue_{session.SeasonState!.PlayBookId}");return v==0?GameData.Int(row,"_iValue_default"):v; }
    /// <summary>
    /// Fixed awards come from the _kAward list of the first AwardConfig element as item, count and
    /// an optional third value that defaults to 0. Rolled awards from RewardService are appended
    /// after them.
    /// </summary>
    private List<(int,int,int)> Award(long id,GameSession session) { var result=new List<(int,int,int)>();if(id==0||Data.Row("AwardConfig",id) is not {} row||row.ValueKind!=JsonValueKind.Array||row.GetArrayLength()==0)return result;if(row[0].TryGetProperty("_kAward",out var a)&&a.ValueKind==JsonValueKind.Array)foreach(var v in a.EnumerateArray())if(v.ValueKind==JsonValueKind.Array&&v.GetArrayLength()>=2)result.Add((v[0].GetInt32(),v[1].GetInt32(),v.GetArrayLength()>2?v[2].GetInt32():0));result.AddRange(Rewards.RollAwardBound(id,session));return result; }
    /// <summary>
    /// A missing constant reads as 0, so the limit checks that use it then reject every request.
    /// </summary>
    private int Constant(string name) => Data.Table("MultiverseConstant").TryGetValue(name,out var v)? (int)(GameData.Number(v)??0):0;
    public async Task WearAsync(GameSession session,Romsg.SeasonPagePutOnHonorBadgeReq request) {
        if (session.Role is null||session.Progress is null) { await session.SendGameAsync(82903,new Romsg.SeasonPagePutOnHonorBadgeResp { Result = 28 });return; }
        using var _ = await CharacterService.Lock(session);
        if (await AcquireOwnedBadgesAsync(session)) await SyncAsync(session);
        int error=AccessError(session);Romsg.SeasonPageHonorBadgeData? badge=null;
        if(error==0&&(!session.SeasonPage!.HonorBadgeData.TryGetValue(request.Id,out badge)||badge.Id!=request.Id||Data.Row("ItemConfig",request.Id) is null))error=150;
        // The wear cap applies only when a badge that is not worn is being put on; taking one off
        // is never limited.
        if(error==0&&request.IsPutOn&&!badge!.IsPutOn&&session.SeasonPage.HonorBadgeData.Values.Count(b=>b.IsPutOn)>=Constant("MultiverseMedalMaxWear"))error=82;
        // A request that matches the current state succeeds without writing or syncing.
        if(error==0&&badge!.IsPutOn!=request.IsPutOn) { var next=session.SeasonPage.Clone();next.HonorBadgeData[request.Id].IsPutOn=request.IsPutOn;var tx=Roles.NewTransaction();tx.RoleBlob(session.Role.Id,"season_page",next.ToByteArray());await Roles.CommitAsync(tx,"season-page/wear",_=>session.SeasonPage=next);await SyncAsync(session); }
        await session.SendGameAsync(82903,new Romsg.SeasonPagePutOnHonorBadgeResp { Result = error });
    }
    private static Task SyncAsync(GameSession session) => CharacterService.SyncAsync(session,PageSync,session.SeasonPage!.Clone(),PrepareEmptyMaps);
    internal static void PrepareEmptyMaps(IMessage message) {
        // Only a full-sync increment is changed; partial increments pass through unchanged.
        if (message is not Romsg.DBSeasonPageIncrement f || !f.SyncAllMark) return;
        // An empty map gets a key-0 entry marked Del, so the full sync still carries that field
        // and not an empty map.
        if (f.RankRewardReceiveInfo.Count==0) f.RankRewardReceiveInfo[0]=new Romsg.DBSeasonPageIncrement.Types.rankRewardReceiveInfoFieldIncrement { Del=true };
        if (f.MailRewardReceiveInfo.Count==0) f.MailRewardReceiveInfo[0]=new Romsg.DBSeasonPageIncrement.Types.mailRewardReceiveInfoFieldIncrement { Del=true };
        if (f.HonorBadgeData.Count==0) f.HonorBadgeData[0]=new Romsg.DBSeasonPageIncrement.Types.honorBadgeDataFieldIncrement { Del=true };
        if (f.HistoryFunctionScoreData.Count==0) f.HistoryFunctionScoreData[0]=new Romsg.DBSeasonPageIncrement.Types.historyFunctionScoreDataFieldIncrement { Del=true };
    }
    /// <summary>
    /// These ids match the literal message ids sent by the handlers above, and PageSync is the id
    /// that SyncAsync uses.
    /// </summary>
    public const uint PageSync = 5022; public const uint GetData = 82901,ReceiveRankReward = 82902,PutOnHonorBadge = 82903;
}
