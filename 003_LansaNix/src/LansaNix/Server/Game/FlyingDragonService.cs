/*
 * Runs one server-wide dragon ritual that cycles from idle, through a timed production phase that
 * one owner starts and others assist or the owner accelerates, to a short ceremony that others can
 * like, and back to idle with the mount item mailed to the owner. The whole cycle lives in one
 * protobuf record that is loaded lazily, cached in _state and written back as base64 after each
 * change; mutations build a clone and swap it in before saving. Request handlers validate, mutate,
 * reply and then broadcast per-viewer views. Tick spots expired deadlines and posts timeout or
 * ceremony-end work to the game loop, and GM subcommands drive the same paths by hand.
 */
using System.Globalization;
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Extensions.Options;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;
namespace LansaNix.Server.Game;
// Ritual progress and the ceremony window are pure functions of persisted
// absolute times, so a restart cannot stall the ritual.
public sealed class FlyingDragonService:IGameTicker
{
	/// <summary>
	/// Message ids for the request/reply pairs; Notify carries the pushed per-viewer view.
	/// </summary>
	public const uint Start=82968,Assist=82969,Query=82970,Accelerate=82971,Complete=82972,ThumbsUp=82973,Notify=82974;
	private const string StateKey="flying_dragon";
	/// <summary>
	/// Progress is on a 0–ProgressFull scale, and StartReach is the distance allowed from the start
	/// NPC.
	/// </summary>
	const int MountId=60060010,MountItem=1501004,ProgressFull=10000,StartReach=15;
	const uint SystemBroadcast=1022;
	private readonly GameData _data;
	private readonly CharacterService _character;
	private readonly MailService _mail;
	private readonly AccountStore _accounts;
	private readonly SessionRegistry _sessions;
	private readonly GameLoop _loop;
	private readonly WorldData _world;
	/// <summary>
	/// Cached copy of the persisted record; it is null until State first loads it and is replaced
	/// wholesale on every change.
	/// </summary>
	private Romsg.DBFlyingDragonProduceInfo? _state;
	/// <summary>
	/// Game time of the last expiry check, used by Tick to run at most once per second.
	/// </summary>
	private TimeSpan _lastCheck;
	private readonly SemaphoreSlim _startGate=new(1,1);
	public FlyingDragonService(GameData data,CharacterService character,MailService mail,AccountStore accounts,SessionRegistry sessions,GameLoop loop,WorldData world,MvpService mvps,GmCommands gm,IOptions<ServerOptions> options)
	{
		_data=data;
		_character=character;
		_mail=mail;
		_accounts=accounts;
		_sessions=sessions;
		_loop=loop;
		_world=world;
		// The configured percentage is clamped to 0–100 before it is handed to the MVP service.
		mvps.LordsManePercent=Math.Clamp(options.Value.LordsManePercent,0,100);
		loop.Add(this);
		gm.Register("dragon","info | start [packet 0-3] | progress <0-10000> | complete | end | timeout (Starshatter ritual test aid)",GmAsync);
	}
	/// <summary>
	/// A missing or non-numeric PublicParamConfig entry yields the fallback, so each call site's
	/// default is what runs without config.
	/// </summary>
	private long Param(string key,long fallback=0)=>_data.Table("PublicParamConfig").TryGetValue(key,out var e)&&GameData.Number(e) is { } v?(long)v:fallback;
	/// <summary>
	/// Any entry that is missing or not an array yields an empty array, and non-numeric elements
	/// become 0.
	/// </summary>
	private long[] Params(string key)=>!_data.Table("PublicParamConfig").TryGetValue(key,out var e)||e.ValueKind!=JsonValueKind.Array?[]:[.. e.EnumerateArray().Select(x=>(long)(GameData.Number(x)??0))];
	private static long Now=>DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	private Romsg.DBFlyingDragonProduceInfo State
	{
		get
		{
			if(_state is null)
			{
				// The first access reads the stored record synchronously; an empty or missing
				// value starts from a default, idle record.
				var raw=_accounts.ReadSync<string?>(new SeasonStateReadPlan(StateKey));
				_state=raw is { Length: > 0 }?Romsg.DBFlyingDragonProduceInfo.Parser.ParseFrom(Convert.FromBase64String(raw)):new();
			}
			return _state;
		}
	}
	private Task<int> SaveAsync()=>_accounts.WriteLegacyAsync(new SeasonStateWritePlan(StateKey,Convert.ToBase64String(State.ToByteArray())));
	/// <summary>
	/// ProductInfo is checked first, so a record holding both phases reports Product.
	/// </summary>
	private Romsg.FlyingDragonProductStatus Status=>State.ProductInfo is not null?Romsg.FlyingDragonProductStatus.Product:State.CeremonyInfo is not null?Romsg.FlyingDragonProductStatus.Ceremony:Romsg.FlyingDragonProductStatus.Idle;
	/// <summary>
	/// The start time is not stored; it is derived as the end time minus DragonTaskLimited, so with
	/// defaults a ritual ending at T started at T-3600.
	/// </summary>
	private long StartTime=>State.ProductInfo is { } product?product.ProcessEndTimeStamp-Param("DragonTaskLimited",3600):0;
	private int Progress()
	{
		if(State.ProductInfo is not { } product)return 0;
		if(product.HasSelfAccelerate)return ProgressFull;
		// Legacy cadence: DragonTaskPerSec points per second while the process runs,
		// plus the helping score earned by each assist.
		var progress=Math.Max(0,Now-StartTime)*Param("DragonTaskPerSec",50)+product.AssistantRoles.Count*Param("DragonTaskHelpProg",500);
		return(int)Math.Min(ProgressFull,progress);
	}
	private Romsg.FlyingDragonProduceInfo View(GameSession viewer)
	{
		var role=viewer.Role?.Id??0;
		var source=State;
		// Each viewer gets their own copy, because HasAssisted, CanThumbsUp and IsAlreadyThumbsUp
		// depend on the viewer's role.
		var v=new Romsg.FlyingDragonProduceInfo{Status=Status,ProcessUniqueId=source.ProcessUniqueId,OwnerRoleId=source.OwnerRoleId};
		if(source.ProductInfo is { } product)v.ProductInfo=new Romsg.ProductInfo{ReleaseProgress=Progress(),ProcessEndTimeStamp=product.ProcessEndTimeStamp,HasAssisted=product.AssistantRoles.ContainsKey(role),ExtraRewardIndex=product.ExtraRewardIndex};
		else if(source.CeremonyInfo is { } ceremony)v.CeremonyInfo=new Romsg.CeremonyInfo{CanThumbsUp=role!=source.OwnerRoleId&&!ceremony.ThumbsUpRoles.ContainsKey(role)&&Now<ceremony.ThumbsUpEndTimeStamp,ThumbsUpEndTimeStamp=ceremony.ThumbsUpEndTimeStamp,IsAlreadyThumbsUp=ceremony.ThumbsUpRoles.ContainsKey(role),CeremonyStartTime=ceremony.CeremonyStartTime};
		return v;
	}
	private Task PushAllAsync()=>RoleFanout.EachAsync(_sessions.All().Where(p=>p.Role is not null),p=>p.SendGameAsync(Notify,new Romsg.FlyingDragonProductNotify{Info=View(p)}));
	/// <summary>
	/// An idle ritual sends nothing at login.
	/// </summary>
	public Task LoginAsync(GameSession s)=>Status==Romsg.FlyingDragonProductStatus.Idle?Task.CompletedTask:s.SendGameAsync(Notify,new Romsg.FlyingDragonProductNotify{Info=View(s)});
	public Task QueryAsync(GameSession s)=>s.SendGameAsync(Query,new Romsg.FlyingDragonQueryProduceRes{Info=View(s)});
	private Task MarqueeAsync(int chatId,params string[] args)
	{
		var ntf=new Romsg.SystemBoardCastMsgNtf{Source=Romsg.MsgSource.System,ChatId=chatId};
		// Parameter slots are keyed from 1, so the first argument lands in slot 1.
		for(var i=0;i<args.Length;i++)ntf.ParamList[i+1]=new Romsg.ChatParameter{Params={args[i]},Type=Romsg.ChatParamType.ChatParamString};
		return RoleFanout.EachAsync(_sessions.All().Where(p=>p.Role is not null),p=>p.SendGameAsync(SystemBroadcast,ntf));
	}
	// Proximity to a ritual NPC in the live map state; a missing NPC entry,
	// another scene or an absent NPC fails the check.
	private bool Near(GameSession s,long[] npc,long reach)
	{
		// npc holds a scene id followed by an NPC id; the player must be in that scene.
		if(npc.Length<2||s.SceneEntry!=npc[0])return false;
		var map=_world.Map(npc[0]);
		var live=map?.Npcs.FirstOrDefault(n=>n.NpcId==npc[1]);
		// Only the X and Z coordinates count toward distance.
		return live is not null&&MonsterService.Distance(s.Position.X,s.Position.Z,live.X,live.Z)<=reach;
	}
	/// <summary>
	/// Either an owned mount or a lit-up wardrobe appearance for the dragon makes the player
	/// ineligible to start.
	/// </summary>
	private static bool OwnsDragon(GameSession s)=>(s.Mounts?.MountIds.ContainsKey(MountId)??false)||(s.Wardrobe?.AllLightUpAppearances.ContainsKey(MountId)??false);
	// The cost mirrors WardRobeConfig's material line for the mount entry.
	private List<(int Item,long Count)> Material()
	{
		var row=_data.Row("WardRobeConfig",MountId);
		var material=row is null?null:new WardRobeConfig(row.Value).Material;
		// Entries shorter than an item/count pair are skipped, and a missing row gives an empty
		// list.
		return material?.Where(p=>p.Length>=2).Select(p=>((int)p[0],p[1])).ToList()??[];
	}
	/// <summary>
	/// Index 0 means no packet and costs 0; index n uses the nth DragonTaskResortRank price, e.g.
	/// prices [5,10,20] and index 2 give 10.
	/// </summary>
	private long PacketPrice(int index)=>index>=1&&Params("DragonTaskResortRank") is { } prices&&index<=prices.Length?prices[index-1]:0;
	public async Task StartAsync(GameSession s,Romsg.FlyingDragonStartProduceReq req)
	{
		int result;
		// The per-character lock guards the player's inventory, while StartGatedAsync adds the
		// cross-character gate.
		using(await CharacterService.Lock(s))result=await StartGatedAsync(s,req.ExtraRewardIndex);
		await s.SendGameAsync(Start,new Romsg.FlyingDragonStartProduceRes{Result=result});
		if(result==0)
		{
			// The marquee and broadcast are sent only after the start succeeded and its reply went
			// out.
			await MarqueeAsync((int)Param("DragonChatTask",8001),s.Role!.Name);
			await PushAllAsync();
		}
	}
	// Starts from different characters are serialised so only one can claim the idle ritual.
	private async Task<int> StartGatedAsync(GameSession s,int index,bool anywhere=false)
	{
		await _startGate.WaitAsync();
		try{return await StartLockedAsync(s,index,anywhere);}
		finally{_startGate.Release();}
	}
	private async Task<int> StartLockedAsync(GameSession s,int index,bool anywhere=false)
	{
		var role=s.Role!.Id;
		var delay=Param("DragonTaskWaitTime",86400);
		// An index of 0 is accepted here, meaning a start without a packet.
		if(index<0||index>Params("DragonTaskResortRank").Length)return 1525;
		if(Status!=Romsg.FlyingDragonProductStatus.Idle)return 1517;
		// StartRoles remembers each role's last start, so the same role must wait
		// DragonTaskWaitTime seconds (default one day) between starts.
		if(State.StartRoles.TryGetValue(role,out var last)&&Now-last<delay)return 1526;
		if(OwnsDragon(s))return 1524;
		// anywhere skips the NPC proximity check; only the GM path passes it.
		if(!anywhere&&!Near(s,Params("DragonTaskNPC"),StartReach))return 1518;
		var cost=Material();
		// The owner prepays one packet price per possible helper, e.g. price 10 with 10 helper
		// slots costs 100 of DragonTaskResortItem.
		var packet=PacketPrice(index)*Param("DragonTaskHelpTimes",10);
		if(packet>0)cost.Add(((int)Param("DragonTaskResortItem",1),packet));
		// With no material configured and no packet there is nothing to charge, and the start is
		// refused.
		if(cost.Count==0)return 1525;
		// The items are taken before any state changes, so a failed exchange leaves the ritual
		// idle.
		if(await _character.ExchangeLockedAsync(s,cost,[],persist:tx=>tx.WithEconomy(_character.FamilyEconomy(s,"cd13a/character-dragon-start",cost,[],new{index,packet})))is null)return 1520;
		var ritual=State.Clone();
		// OriItems records what was charged for this ritual.
		ritual.ProductInfo=new Romsg.DBProductInfo{ProcessEndTimeStamp=Now+Param("DragonTaskLimited",3600),ExtraRewardIndex=index,OriItems={cost.ToDictionary(c=>c.Item,c=>(int)c.Count)}};
		ritual.CeremonyInfo=null;
		// The id is the current second, or one past the previous id if that is larger, so two
		// starts in the same second still get distinct, increasing ids.
		ritual.ProcessUniqueId=Math.Max(State.ProcessUniqueId+1,Now);
		ritual.OwnerRoleId=role;
		ritual.StartRoles[role]=Now;
		// The clone becomes current before SaveAsync, because the save serialises State.
		_state=ritual;
		await SaveAsync();
		return 0;
	}
	public async Task AssistAsync(GameSession s)
	{
		int result;
		using(await CharacterService.Lock(s))result=await AssistLockedAsync(s);
		await s.SendGameAsync(Assist,new Romsg.FlyingDragonAssistProduceRes{Result=result});
		if(result==0)await PushAllAsync();
	}
	private async Task<int> AssistLockedAsync(GameSession s)
	{
		var role=s.Role!.Id;
		// Assisting needs a running ritual; the owner cannot assist, and each role can assist
		// once.
		if(State.ProductInfo is not { } product)return 1524;
		if(role==State.OwnerRoleId)return 1521;
		if(product.AssistantRoles.ContainsKey(role))return 1519;
		// A full bar or DragonTaskHelpTimes helpers already recorded closes assisting.
		if(Progress()>=ProgressFull||product.AssistantRoles.Count>=Param("DragonTaskHelpTimes",10))return 1524;
		var goods=HelpReward();
		var returned=PacketPrice(product.ExtraRewardIndex);
		// Each helper receives one packet price of DragonTaskReturnItem from the owner's prepaid
		// packet.
		if(returned>0)goods.Add(((int)Param("DragonTaskReturnItem",2),(int)returned));
		if(await _character.ExchangeLockedAsync(s,[],goods,null,true,persist:tx=>tx.WithEconomy(_character.FamilyEconomy(s,"cd13a/character-dragon-assist",[],goods,new{dragon=State.ProcessUniqueId})))is null)return 159;
		// The reward has already been granted at this point; if the ritual ended during the
		// exchange there is no record left to mark, and the call still reports success.
		if(State.ProductInfo is null)return 0;
		var ritual=State.Clone();
		ritual.ProductInfo.AssistantRoles[role]=true;
		_state=ritual;
		await SaveAsync();
		return 0;
	}
	private List<(int Item,int Count)> HelpReward()
	{
		var row=_data.Row("AwardConfig",Param("DragonTaskHelpReward",1001));
		// Only the first entry of the AwardConfig row is used.
		var awards=row is { ValueKind: JsonValueKind.Array } arr&&arr.GetArrayLength()>0?new AwardConfig(arr[0]).Award:null;
		return awards?.Where(a=>a.Length>=2).Select(a=>((int)a[0],(int)a[1])).ToList()??[];
	}
	// The owner pays for exactly the missing progress at DragonTaskSpUPEffi per point.
	public async Task AccelerateAsync(GameSession s)
	{
		int result;
		using(await CharacterService.Lock(s))result=await AccelerateLockedAsync(s);
		await s.SendGameAsync(Accelerate,new Romsg.FlyingDragonSelfAccelerateRes{Result=result});
		if(result==0)await PushAllAsync();
	}
	private async Task<int> AccelerateLockedAsync(GameSession s)
	{
		if(State.ProductInfo is not { } product||product.HasSelfAccelerate)return 1524;
		if(s.Role!.Id!=State.OwnerRoleId)return 1521;
		// The cost is the missing points times DragonTaskSpUPEffi; e.g. progress 6500 leaves 3500,
		// which costs 35000 of DragonTaskSpUPItem at the default rate of 10.
		var left=ProgressFull-Progress();
		if(left<=0)return 1524;
		var cost=new List<(int Item,long Count)>{((int)Param("DragonTaskSpUPItem",2),left*Param("DragonTaskSpUPEffi",10))};
		if(await _character.ExchangeLockedAsync(s,cost,[],persist:tx=>tx.WithEconomy(_character.FamilyEconomy(s,"cd13a/character-dragon-accelerate",cost,[],new{dragon=State.ProcessUniqueId,left})))is null)return 1520;
		// The ritual is checked again after the exchange, in case it ended while the items were
		// being taken.
		if(State.ProductInfo is null)return 1524;
		var ritual=State.Clone();
		// From now on Progress reports full regardless of elapsed time.
		ritual.ProductInfo.HasSelfAccelerate=true;
		_state=ritual;
		await SaveAsync();
		return 0;
	}
	public async Task CompleteAsync(GameSession s)
	{
		// Only the owner can complete, and only once progress has reached ProgressFull, either by
		// time and assists or by acceleration.
		var result=State.ProductInfo is null?1524:s.Role!.Id!=State.OwnerRoleId?1521:Progress()<ProgressFull?1524:0;
		if(result==0)
		{
			var limited=Param("DragonCeremonyLimited",30);
			// Returned packets use the completing ritual, not a later re-summon.
			var ended=State.Clone();
			var ritual=State.Clone();
			ritual.ProductInfo=null;
			// The ceremony lasts DragonCeremonyLimited seconds from now; the owner keeps ownership
			// until it ends.
			ritual.CeremonyInfo=new Romsg.DBCeremonyInfo{CeremonyStartTime=Now,ThumbsUpEndTimeStamp=Now+limited,CanThumbsUp=true};
			_state=ritual;
			await SaveAsync();
			await RefundPacketAsync(s.Role.Id,ended);
		}
		await s.SendGameAsync(Complete,new Romsg.FlyingDragonCompleteProduceRes{Result=result});
		if(result==0)
		{
			await MarqueeAsync((int)Param("DragonChatCeremony",8002),s.Role.Name,Param("DragonCeremonyLimited",30).ToString(CultureInfo.InvariantCulture));
			await PushAllAsync();
		}
	}
	public async Task ThumbsUpAsync(GameSession s)
	{
		var role=s.Role!.Id;
		// The checks run in order: a ceremony must exist, the player must not be the owner, must
		// not have liked already, the window must be open, and the player must be within
		// DragonCeremonyAround of the ceremony NPC.
		var result=State.CeremonyInfo is null?1522:role==State.OwnerRoleId?1521:State.CeremonyInfo.ThumbsUpRoles.ContainsKey(role)?1523:Now>=State.CeremonyInfo.ThumbsUpEndTimeStamp?1522:!Near(s,Params("DragonTaskVirtualNPC"),Param("DragonCeremonyAround",40))?1518:0;
		if(result==0)
		{
			var ritual=State.Clone();
			ritual.CeremonyInfo.ThumbsUpRoles[role]=true;
			_state=ritual;
			await SaveAsync();
		}
		await s.SendGameAsync(ThumbsUp,new Romsg.FlyingDragonCeremonyThumbsUpRes{Result=result});
		// Only the liker gets a fresh view; other players are not notified.
		if(result==0)await s.SendGameAsync(Notify,new Romsg.FlyingDragonProductNotify{Info=View(s)});
	}
	public void Tick(GameTime time)
	{
		// Checks run at most once per second of game time.
		if(time.Now-_lastCheck<TimeSpan.FromSeconds(1))return;
		_lastCheck=time.Now;
		// A post may repeat each second until the handler runs, so both handlers re-check the
		// deadline and return once the state has moved on.
		if(State.CeremonyInfo is { } ceremony&&Now>=ceremony.ThumbsUpEndTimeStamp)_loop.PostLegacy(FinishCeremonyAsync,"flying dragon ceremony");
		else if(State.ProductInfo is { } product&&Now>=product.ProcessEndTimeStamp)_loop.PostLegacy(TimeOutAsync,"flying dragon timeout");
	}
	private async Task FinishCeremonyAsync()
	{
		// This guard turns repeated posts into no-ops once the ceremony has been cleared.
		if(State.CeremonyInfo is not { } ceremony||Now<ceremony.ThumbsUpEndTimeStamp)return;
		var owner=State.OwnerRoleId;
		var ritual=State.Clone();
		ritual.CeremonyInfo=null;
		ritual.OwnerRoleId=0;
		_state=ritual;
		await SaveAsync();
		// The mount item is mailed under the saved owner id, which is read before OwnerRoleId is
		// reset to 0.
		await _mail.SendRawAsync(owner,ItemName(MountItem),ItemName(MountItem),[new(MountItem,1)],"RO3");
		await PushAllAsync();
	}
	private async Task TimeOutAsync()
	{
		if(State.ProductInfo is not { } product||Now<product.ProcessEndTimeStamp)return;
		var owner=State.OwnerRoleId;
		// Capture the ritual at the moment ownership is cleared so the refund
		// matches the state actually resolved.
		var ended=State.Clone();
		var ritual=State.Clone();
		ritual.ProductInfo=null;
		ritual.OwnerRoleId=0;
		_state=ritual;
		await SaveAsync();
		// On timeout the owner gets the mount material back by template mail, and the packet
		// refund follows separately.
		var mail=Material().Select(m=>new MailService.Attachment((int)m.Item,(int)m.Count)).ToList();
		await _mail.SendTemplateAsync(owner,(int)Param("DragonTaskMail",1114),mail);
		await RefundPacketAsync(owner,ended);
		await PushAllAsync();
	}
	// Packet slots that no helper used are mailed back to the owner.
	private async Task RefundPacketAsync(long owner,Romsg.DBFlyingDragonProduceInfo ritual)
	{
		if(ritual.ProductInfo is not { } product)return;
		var price=PacketPrice(product.ExtraRewardIndex);
		var total=Param("DragonTaskHelpTimes",10);
		// Slots not used by helpers are refunded; e.g. 10 slots, 4 helpers and price 10 return 60.
		var left=(total-product.AssistantRoles.Count)*price;
		if(left<=0)return;
		await _mail.SendTemplateAsync(owner,(int)Param("DragonTaskPacketMail",1116),[new((int)Param("DragonTaskResortItem",1),(int)left)]);
	}
	/// <summary>
	/// The first localised name is used, falling back to the numeric entry id.
	/// </summary>
	private string ItemName(int entry)=>_data.Row("ItemConfig",entry) is { } row&&new ItemConfig(row).Name is { Length: >0 } names?_data.Text(names[0]):entry.ToString(CultureInfo.InvariantCulture);
	private async Task GmAsync(GameSession s,string[] a)
	{
		if(a.Length>=1&&a[0]=="start")
		{
			// A missing or unparsable packet index means no packet.
			var index=a.Length>=2&&int.TryParse(a[1],out var c)?c:0;
			int result;
			// The GM start goes through the same gate but skips the NPC distance check.
			using(await CharacterService.Lock(s))result=await StartGatedAsync(s,index,true);
			if(result==0){await MarqueeAsync((int)Param("DragonChatTask",8001),s.Role!.Name);await PushAllAsync();}
			await GmCommands.ReplyAsync(s,"start "+result);
			return;
		}
		else if(a.Length>=1&&a[0]=="complete")
		{
			// The GM complete path uses the player's own CompleteAsync rules and reply, so it
			// works only for the owner at full progress.
			await CompleteAsync(s);
			return;
		}
		else if(a.Length>=2&&a[0]=="progress"&&int.TryParse(a[1],out var value)&&State.ProductInfo is not null)
		{
			// Keep the absolute model: put the recorded start time back by the
			// requested number of progress points so every player predicts the
			// same value until the configured cadence catches up.
			var ritual=State.Clone();
			var perSec=Math.Max(1,Param("DragonTaskPerSec",50));
			// value/perSec is integer division, e.g. 5000 points at 50 per second sets the start
			// to 100 s ago; assists are added on top.
			ritual.ProductInfo.ProcessEndTimeStamp=Now-value/perSec+Param("DragonTaskLimited",3600);
			_state=ritual;
			await SaveAsync();
			await PushAllAsync();
		}
		else if(a.Length>=1&&a[0]=="end"&&State.CeremonyInfo is not null)
		{
			var ritual=State.Clone();
			// The end is moved to now without saving, so FinishCeremonyAsync's deadline guard
			// passes and its save persists the result.
			ritual.CeremonyInfo.ThumbsUpEndTimeStamp=Now;
			_state=ritual;
			await FinishCeremonyAsync();
		}
		else if(a.Length>=1&&a[0]=="timeout"&&State.ProductInfo is not null)
		{
			var ritual=State.Clone();
			// The end time is moved the same way, so TimeOutAsync resolves the ritual immediately.
			ritual.ProductInfo.ProcessEndTimeStamp=Now;
			_state=ritual;
			await TimeOutAsync();
		}
		// Every subcommand except start and complete, including unrecognised input, ends with this
		// status line.
		await GmCommands.ReplyAsync(s,$"Ritual {Status}: owner {State.OwnerRoleId}, progress {Progress()}, "+$"assists {State.ProductInfo?.AssistantRoles.Count??0}, likes {State.CeremonyInfo?.ThumbsUpRoles.Count??0}");
	}
}
