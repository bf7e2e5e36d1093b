/*
 * Runs a timed guild event in guild home scenes and a linked lair dungeon. Each second, Tick finds
 * home rooms with eligible players during the scheduled window and posts work to the game loop
 * that closes finished runs and starts new ones. Starting a run picks a random bride, broadcasts
 * her, and later plays a cutscene. In the lair, the first player to search the hidden key bush
 * becomes rescuer, and a winning settlement mails rewards to participants and an MVP. State lives
 * in one Run per guild in _runs, which the lair callbacks reach through the attempt's Dracula run.
 */
using System.Collections.Concurrent;
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using Romsg;

namespace LansaNix.Server.Game;

/// <summary>
/// Driven by Tick through IGameTicker. The internal methods further down take a
/// DungeonService.Attempt whose Dracula property is the guild's Run.
/// </summary>
public sealed class DraculaWeddingService : IGameTicker
{
	public const uint SelectBride = 83_640, WeddingState = 83_641, WeddingComplete = 83_642, Watch = 30_452;
	public const int Activity = 3_400;
	public const long Lair = 3_010_401;
	private const uint SystemBroadcast = 1022;
	/// <summary>
	/// VarBride, VarRescuer, VarEndTime and VarOpen are DungeonVar ids, and VarEndTime carries
	/// milliseconds (End * 1000). KeyBuff marks the rescuer, CameraBind is a custom-data id, and
	/// the two Mail values are mail template ids.
	/// </summary>
	private const int VarBride = 1301, VarRescuer = 1302, VarEndTime = 1305, VarOpen = 1306, KeyBuff = 4_121_301, CameraBind = 1002, KeyFoundChat = 6_200_107, ParticipantMail = 10_208, MvpMail = 10_209;
	private readonly GameData _data;
	private readonly GuildHomeService _home;
	private readonly DungeonService _dungeons;
	private readonly DungeonCatalog _catalog;
	private readonly TimedTodoSchedule _schedule;
	private readonly FunctionService _functions;
	private readonly TaskService _tasks;
	private readonly BuffService _buffs;
	private readonly MailService _mail;
	private readonly SessionRegistry _sessions;
	private readonly TimeProvider _clock;
	private readonly GameLoop _loop;
	private readonly ILogger<DraculaWeddingService> _log;
	/// <summary>
	/// Holds one Run per guild, overwritten when a later window starts. Closed runs stay here until
	/// CloseAsync prunes them a day after their end.
	/// </summary>
	private readonly Dictionary<long, Run> _runs = [];
	/// <summary>
	/// _lastSecond limits Tick to one pass per wall-clock second. _sweeping stops a new sweep while
	/// a posted one is still running.
	/// </summary>
	private long _lastSecond;
	private bool _sweeping;
	private long Now => _clock.GetUtcNow().ToUnixTimeSeconds();
	/// <summary>
	/// Delay between bride selection and the home cutscene. It is internal and settable.
	/// </summary>
	internal TimeSpan Lottery { get; set; } = TimeSpan.FromSeconds(10);

	public DraculaWeddingService(GameData data, GuildHomeService home, DungeonService dungeons, DungeonCatalog catalog, TimedTodoSchedule schedule, FunctionService functions, TaskService tasks, BuffService buffs, MailService mail, SessionRegistry sessions, SceneService scene, GmCommands gm, TimeProvider clock, GameLoop loop, ILogger<DraculaWeddingService> log)
	{
		_data = data;
		_home = home;
		_dungeons = dungeons;
		_catalog = catalog;
		_schedule = schedule;
		_functions = functions;
		_tasks = tasks;
		_buffs = buffs;
		_mail = mail;
		_sessions = sessions;
		_clock = clock;
		_loop = loop;
		_log = log;
		// Late arrivals get the current event state through LoadedAsync when their scene finishes
		// loading.
		scene.Loaded.Add(LoadedAsync);
		gm.Register("dracula", "open|close (test aid: Wedding Crashers opens now for 30 minutes, or closes)", TestWindowAsync);
	}

	private static DungeonVar Var(int id, long value) => new() { VarId = id, Vi64 = { value } };
	private TimedTodoSchedule.Occurrence? Window() => _schedule.CurrentOrNext(Activity);

	/// <summary>
	/// If the DailyActivityConfig row for Activity is missing, nobody is eligible. Then no run
	/// starts and entry fails with 28.
	/// </summary>
	private bool Eligible(GameSession s) => s.ActivitiesReady && s.Progress is not null
		&& _home.GuildId(s) is not null
		&& _data.Row("DailyActivityConfig", Activity) is { } row
		&& s.Progress.Level >= GameData.Int(row, "_iiLv")
		&& _functions.IsOpen(s, GameData.Int(row, "_iFunction"));

	/// <summary>
	/// Counts only active room members whose session is in this very instance and in the home
	/// scene, not loading, and eligible.
	/// </summary>
	private GameSession[] InHome(InstanceService.Room room) => [.. room.ActiveMembers.Select(m => m.Session).Where(s => s.Role is not null && s.InstanceId == room.Id && s.SceneEntry == _home.Scene && !s.SceneLoading && Eligible(s))];
	/// <summary>
	/// Returns null once a run is settled, closed or past End. After a win, entry is refused and
	/// late loaders get no home state.
	/// </summary>
	private Run? Current(long guild) => _runs.TryGetValue(guild, out var run) && !run.Settled && !run.Closed && Now < run.End ? run : null;

	private GuildDraculaWeddingStateNtf State(Run run) => new() { BridePlayerId = run.Bride, BrideEntity = run.BrideEntity.Clone(), Stage2SceneId = run.Live?.Room.Id ?? 0 };
	private static DungeonEventNotify VarsEvent(long scene, IEnumerable<DungeonVar> vars) => new() { DungeonEntry = scene, EventType = DungeonEventType.DungeonEventDungeonVarChange, StageNum = 1, LevelNum = 1, Vars = { vars } };
	private static DungeonEventNotify Story(long scene, long plot) => new() { DungeonEntry = scene, EventType = DungeonEventType.DungeonEventInvokeClientFunc, StageNum = 1, LevelNum = 1, CliFuncname = "ClientPlayCutSceneStory", Params = { new EventParams { IntParams = { plot } }, new EventParams { BoolParams = { true } } } };

	/// <summary>
	/// Reads the DraculaWeddingDynamicStoryIdArr array. Index 0 is the home cutscene and index 1
	/// the lair's first wave. A missing or too short array, or a non-numeric entry, yields 0.
	/// </summary>
	private long StoryId(int index) => _data.Table("PublicParamConfig").TryGetValue("DraculaWeddingDynamicStoryIdArr", out var ids) && ids.ValueKind == JsonValueKind.Array && ids.GetArrayLength() > index ? (long)(GameData.Number(ids[index]) ?? 0) : 0;

	/// <summary>
	/// Logs and swallows send failures, so one broken session does not abort a broadcast loop.
	/// </summary>
	private async Task SendQuietAsync(GameSession s, uint id, IMessage msg) { try { await s.SendGameAsync(id, msg); } catch (Exception ex) { _log.LogWarning(ex, "Wedding Crashers message {Message} failed for {Role}", id, s.Role?.Id); } }

	public void Tick(GameTime a)
	{
		var now = Now;
		if (_sweeping || now == _lastSecond) return;
		_lastSecond = now;
		var window = Window();
		var open = window?.Contains(now) == true;
		// A room qualifies when its guild has no run with this window's Start and at least one
		// eligible player is present. Example: a run kept from an earlier window has a different
		// Start, so the room qualifies again.
		var start = open ? _home.Rooms.Where(r => (!_runs.TryGetValue(r.Guild, out var run) || run.Start != window!.Start) && InHome(r.Room).Length > 0).ToArray() : [];
		// Runs end when End has passed or when no window is open, which includes a test window
		// being closed.
		var ended = _runs.Values.Where(r => !r.Closed && (now >= r.End || !open)).ToArray();
		if (start.Length == 0 && ended.Length == 0) return;
		_sweeping = true;
		_loop.PostLegacy(async () =>
		{
			try
			{
				// Closing goes first, so a stale run is closed before StartAsync overwrites its
				// entry.
				foreach (var run in ended) await CloseAsync(run);
				// Re-checks window, room and run inside the posted work, since state may have
				// changed between Tick and execution.
				foreach (var (guild, room) in start) if (Window() is { } current && current.Contains(Now) && !room.Closed && _runs.GetValueOrDefault(guild)?.Start != current.Start) await StartAsync(guild, room, current);
			}
			finally { _sweeping = false; }
		}, "dracula wedding sweep");
	}

	private async Task StartAsync(long guild, InstanceService.Room room, TimedTodoSchedule.Occurrence window)
	{
		var eligible = InHome(room);
		if (eligible.Length == 0) return;
		// The bride is picked uniformly from the eligible players present.
		var bride = eligible[Random.Shared.Next(eligible.Length)];
		var entity = RoleSessionService.PlayerEntity(bride);
		entity.PendantInfo.Clear();
		var run = new Run
		{
			Owner = this,
			Guild = guild,
			Start = window.Start,
			End = window.End,
			Bride = bride.Role!.Id,
			BrideEntity = entity,
			KeyBush = DungeonCatalog.DraculaBushes[Random.Shared.Next(DungeonCatalog.DraculaBushes.Length)]
		};
		// Replaces any earlier run for this guild.
		_runs[guild] = run;
		_log.LogInformation("Wedding Crashers: guild {Guild} opens with bride {Bride} ({Present} present)", guild, run.Bride, eligible.Length);
		var select = new GuildDraculaSelectBrideNtf { BridePlayerId = run.Bride, BrideEntity = run.BrideEntity.Clone() };
		foreach (var session in eligible)
		{
			await SendQuietAsync(session, 30_404, VarsEvent(_home.Scene, [Var(VarEndTime, run.End * 1000), Var(VarOpen, 1)]));
			await SendQuietAsync(session, SelectBride, select);
			await SendQuietAsync(session, WeddingState, State(run));
		}
		// StoryAsync checks later that this run is still current.
		_loop.ScheduleLegacy(Lottery, () => StoryAsync(run), "dracula wedding story");
	}

	private async Task StoryAsync(Run run)
	{
		// Reference comparison: a run closed or replaced during the Lottery delay gets no
		// cutscene.
		if (Current(run.Guild) != run || _home.RoomOf(run.Guild) is not { } room) return;
		// LoadedAsync reads this flag to replay the cutscene for players who arrive later.
		run.StoryStarted = true;
		foreach (var session in InHome(room)) await SendQuietAsync(session, 30_404, Story(_home.Scene, StoryId(0)));
	}
	private async Task LoadedAsync(GameSession s)
	{
		// Lair branch: the session's attempt must carry a run and match its instance. The room
		// then gets var 145 with the loaded members' role ids.
		if (s.SceneEntry == Lair && s.DungeonAttempt is { Dracula: { } live } a && s.InstanceId == a.Room.Id)
		{
			await SendQuietAsync(s, WeddingState, State(live));
			await _tasks.SyncTasksAsync(s);
			await _dungeons.SendToRoomAsync(a, 30_404, VarsEvent(Lair, [new DungeonVar { VarId = 145, Vi64 = { DungeonService.LoadedMembers(a).Select(m => m.Role!.Id) } }]));
		}
		else if (_home.InHome(s, out var guild) && Current(guild) is { } run && Eligible(s))
		{
			await SendQuietAsync(s, 30_404, VarsEvent(_home.Scene, [Var(VarEndTime, run.End * 1000), Var(VarOpen, 1)]));
			await SendQuietAsync(s, WeddingState, State(run));
			if (run.StoryStarted) await SendQuietAsync(s, 30_404, Story(_home.Scene, StoryId(0)));
		}
	}

	/// <summary>
	/// Idempotent through the Closed flag. It stops a live lair and hides the event for eligible
	/// players in the home.
	/// </summary>
	private async Task CloseAsync(Run run)
	{
		if (run.Closed) return;
		run.Closed = true;
		if (run.Live is { } lair) await _dungeons.StopDraculaAsync(lair);
		if (_home.RoomOf(run.Guild) is { } room) foreach (var session in InHome(room)) await SendQuietAsync(session, 30_404, VarsEvent(_home.Scene, [Var(VarEndTime, 0), Var(VarOpen, 0)]));
		// Prunes runs that closed and ended at least 86,400 seconds ago. Example: a run with End
		// 10000 is removed by the first close at or after Now 96400.
		foreach (var guild in _runs.Where(p => p.Value.Closed && p.Value.End <= Now - 86_400).Select(p => p.Key).ToArray()) _runs.Remove(guild);
	}

	public async Task<bool> TryEnterAsync(GameSession s, EnterDungeonReq req)
	{
		// False lets other handlers take the request. True means handled, even when entry was
		// refused.
		if (req.SceneEntry != Lair) return false;
		var guild = _home.GuildId(s) ?? 0;
		var run = guild == 0 ? null : Current(guild);
		var live = run?.Live;
		// Checks run in order and the first failure wins. Example: a loading player gets 284
		// before the dead check, and a request with non-empty InitData gets 82.
		var code = guild == 0 ? 462
			: !Eligible(s) ? 28
			: run is null || Window()?.Contains(Now) != true ? 5_801
			: req.InitData?.CalculateSize() > 0 || req.Param?.CalculateSize() > 0 ? 82
			: s.SceneLoading ? 284
			: s.Dead ? 28
			: !_home.InHome(s, out _) ? 7_107
			: live is not null && live.Room.ActiveMembers.Count >= live.Plan.MaxPlayers ? 3_507
			: 0;
		var plan = code == 0 ? _catalog.Dracula(Lair) : null;
		// Passing every check still fails with 3720 when the catalog has no plan for Lair.
		if (code == 0 && plan is null) code = 3_720;
		// The result is sent before entering the lair.
		await s.SendGameAsync(30_400, new EnterDungeonRsp { Result = code });
		if (code != 0) return true;
		// Stores the attempt on the run. Live then exposes it only while it is unsettled and its
		// room is open.
		if (await _dungeons.EnterDraculaAsync(s, plan!, run, live) is { } entered) run!.Lair = entered;
		return true;
	}

	internal async Task WaveAsync(DungeonService.Attempt a)
	{
		var loaded = DungeonService.LoadedMembers(a);
		// Only wave 0 sends state and the lair cutscene (story index 1). Every wave is tracked.
		if (a.Wave == 0) foreach (var m in loaded) { await SendQuietAsync(m, WeddingState, State(a.Dracula)); await SendQuietAsync(m, 30_404, Story(Lair, StoryId(1))); }
		_dungeons.TrackRun(a, loaded, a.Wave);
	}
	/// <summary>
	/// &amp;&amp; binds before ||, so every other npc passes with 0. Npc 4_114_038 passes only for
	/// the current rescuer, and everyone else gets 28.
	/// </summary>
	internal int InteractionError(DungeonService.Attempt a, GameSession s, int npc) => npc != 4_114_038 || a.Dracula.Rescuer != 0 && a.Dracula.Rescuer == s.Role?.Id ? 0 : 28;
	internal async Task InteractedAsync(DungeonService.Attempt a, GameSession s, int npc)
	{
		var dracula = a.Dracula;
		// Searched.Add runs for any bush, so a wrong bush is still recorded. A rescuer is set only
		// on the key bush, and only when none exists.
		if (!DungeonCatalog.DraculaBushes.Contains(npc) || !dracula.Searched.Add(npc) || npc != dracula.KeyBush || dracula.Rescuer != 0 || s.Role is null) return;
		dracula.Rescuer = s.Role.Id;
		dracula.RescuerEntity = RoleSessionService.PlayerEntity(s);
		dracula.RescuerEntity.PendantInfo.Clear();
		_log.LogInformation("Wedding Crashers: {Role} found the key in guild {Guild}'s lair", s.Role.Id, dracula.Guild);
		// Buff lasts the remaining run time in ms, clamped to at least 1000. Example: End - Now =
		// 90 gives 90000, and a past End gives 1000.
		await _buffs.AddAsync(s, KeyBuff, (int)Math.Clamp((dracula.End - Now) * 1000, 1000, int.MaxValue), s.Role.Id);
		await _dungeons.SendToRoomAsync(a, 30_404, VarsEvent(Lair, [Var(VarRescuer, dracula.Rescuer)]));
		await _dungeons.SendToRoomAsync(a, SystemBroadcast, new SystemBoardCastMsgNtf { Source = MsgSource.System, ChatId = KeyFoundChat, ParamList = { [1] = new ChatParameter { Params = { s.Role.Name }, Type = ChatParamType.ChatParamString } } });
	}

	public async Task WatchAsync(GameSession s, DungeonWatchChangeTargetReq req)
	{
		var attempt = s.DungeonAttempt;
		// Only the bride may change the camera, and only while loaded into the live attempt's own
		// instance.
		if (attempt?.Dracula is not { } dracula || !ReferenceEquals(dracula.Live, attempt) || s.Role?.Id != dracula.Bride || s.SceneLoading || s.InstanceId != attempt.Room.Id || !attempt.Loaded.Contains(s)) return;
		// A positive id must name another loaded member. An unmatched id is ignored, and 0 clears
		// the watch.
		var target = req.PlayerId > 0 && req.PlayerId != dracula.Bride && DungeonService.LoadedMembers(attempt).Any(m => m.Role?.Id == req.PlayerId) ? req.PlayerId : 0;
		if (req.PlayerId > 0 && target == 0) return;
		await SetWatchedAsync(attempt, s, dracula, target);
	}

	private async Task SetWatchedAsync(DungeonService.Attempt a, GameSession bride, Run run, long target)
	{
		// Watched is updated even when the bride is loading and no message goes out.
		run.Watched = target;
		bride.WorldState.CustomData.Remove(CameraBind);
		if (bride.Role is null || bride.SceneLoading) return;
		var data = new CustomData { Id = CameraBind, CustomParam = new CustomParam { Tp = CustomParam.Types.ParamType.Long, LongParam = target } };
		await SendQuietAsync(bride, 31_018, new CustomDataChange { EntityId = bride.Role.Id, CustomDatas = { data } });
	}

	private async Task WatchLeftAsync(DungeonService.Attempt a, GameSession s)
	{
		var dracula = a.Dracula;
		var stay = DungeonService.LoadedMembers(a).Where(m => !ReferenceEquals(m, s) && m.Role is not null).ToArray();
		// If the bride leaves, her watch clears. If the watched player leaves while the bride
		// stays, the watch moves to the first other remaining member, or to 0.
		if (s.Role?.Id == dracula.Bride) await SetWatchedAsync(a, s, dracula, 0);
		else if (dracula.Watched == s.Role?.Id && stay.FirstOrDefault(m => m.Role!.Id == dracula.Bride) is { } bride) await SetWatchedAsync(a, bride, dracula, stay.Select(m => m.Role!.Id).FirstOrDefault(id => id != dracula.Bride));
		// Resends member list var 145 without the leaver.
		await _dungeons.SendToRoomAsync(a, 30_404, VarsEvent(Lair, [Members(stay)]));
	}
	private async Task StopWatchingAsync(DungeonService.Attempt a)
	{
		var dracula = a.Dracula;
		// Sends only when a watch is active and the bride is loaded. Watched is zeroed either way.
		if (dracula.Watched != 0 && DungeonService.LoadedMembers(a).FirstOrDefault(m => m.Role?.Id == dracula.Bride) is { } bride) await SetWatchedAsync(a, bride, dracula, 0);
		dracula.Watched = 0;
	}
	private static DungeonVar Members(IEnumerable<GameSession> members) => new() { VarId = 145, Vi64 = { members.Select(m => m.Role!.Id) } };

	internal async Task LeftAsync(DungeonService.Attempt a, GameSession s)
	{
		if (s.Buffs.FirstOrDefault(b => b.ConfigId == KeyBuff) is { } buff) await _buffs.RemoveAsync(s, buff);
		var dracula = a.Dracula;
		await WatchLeftAsync(a, s);
		// If the rescuer leaves before settlement, the search restarts with a new random key bush
		// and an empty Searched set.
		if (!a.Settled && dracula.Rescuer == s.Role?.Id)
		{
			dracula.Rescuer = 0;
			dracula.RescuerEntity = null;
			dracula.Searched.Clear();
			dracula.KeyBush = DungeonCatalog.DraculaBushes[Random.Shared.Next(DungeonCatalog.DraculaBushes.Length)];
			await _dungeons.SendToRoomAsync(a, 30_404, VarsEvent(Lair, [Var(VarRescuer, 0)]));
		}
		if (s.Role is not null) try { await _tasks.SyncTasksAsync(s); } catch (Exception ex) { _log.LogWarning(ex, "Wedding Crashers task sync failed for {Role}", s.Role?.Id); }
	}

	internal async Task SettleAsync(DungeonService.Attempt a, bool won)
	{
		var dracula = a.Dracula;
		// Success needs a win, a rescuer, time left and no earlier settlement. Settled is set only
		// on success.
		var success = won && dracula.Rescuer != 0 && Now < dracula.End && !dracula.Settled;
		if (success) dracula.Settled = true;
		// On failure the rescuer id is 0 and no rescuer entity is sent.
		var complete = new GuildDraculaWeddingCompleteNtf { WinCamp = success ? 1 : 0, BridePlayerId = dracula.Bride, RescuerPlayerId = success ? dracula.Rescuer : 0, BrideEntity = dracula.BrideEntity.Clone(), RescuerEntity = success ? dracula.RescuerEntity?.Clone() : null };
		var members = DungeonService.LoadedMembers(a);
		foreach (var member in members)
		{
			member.Attack = null;
			await SendQuietAsync(member, WeddingComplete, complete);
			await SendQuietAsync(member, 30_403, new DungeonResNotify { DungeonEntry = Lair, Res = success ? DungeonRes.Success : DungeonRes.Fail });
		}
		await StopWatchingAsync(a);
		var keyHolders = members.Where(s => s.Buffs.Any(b => b.ConfigId == KeyBuff)).ToArray();
		// The bride always counts as a participant, even without combat stats.
		var participants = a.Stats.Keys.Append(dracula.Bride).Distinct().ToArray();
		// The MVP has the highest TotalDamage, ties favor the rescuer, then the lowest role id.
		// Example: A and B both at 500 with B rescuer gives B.
		var mvp = participants.OrderByDescending(r => a.Stats.GetValueOrDefault(r)?.TotalDamage ?? 0).ThenByDescending(r => r == dracula.Rescuer).ThenBy(r => r).First();
		// Key holders are captured now. Buff removal and rewards run later as posted loop work.
		_loop.PostLegacy(async () =>
		{
			foreach (var member in keyHolders) if (member.Buffs.FirstOrDefault(b => b.ConfigId == KeyBuff) is { } buff) await _buffs.RemoveAsync(member, buff);
			if (success) await RewardAsync(dracula, participants, mvp);
		}, "dracula wedding rewards");
	}

	private async Task RewardAsync(Run run, long[] participants, long mvp)
	{
		// Keys combine guild and window start with a role suffix and go to SendTemplateOnceAsync.
		// The MVP receives both a participant and an MVP letter.
		var occurrence = $"dracula-wedding:{run.Guild}:{run.Start}";
		foreach (var role in participants) await LetterAsync(role, ParticipantMail, occurrence + ":participant");
		await LetterAsync(mvp, MvpMail, occurrence + ":mvp");
		// Only online participants get quest progress, and each failure is logged separately.
		foreach (var online in _sessions.All().Where(s => s.Role is not null && participants.Contains(s.Role.Id)))
			try { await _tasks.OnDraculaWeddingAsync(online); }
			catch (Exception ex) { _log.LogWarning(ex, "Wedding Crashers quest target failed for {Role}", online.Role?.Id); }
	}

	private async Task LetterAsync(long role, int template, string key)
	{
		// Errors are logged, not rethrown, so one failed letter does not stop the rest.
		try { await _mail.SendTemplateOnceAsync(role, template, _mail.TemplateAward(template), key, _ => { }, _loop.Owners?.Current); }
		catch (Exception ex) { _log.LogError(ex, "Wedding Crashers letter {Template} to {Role} failed", template, role); }
	}

	private async Task TestWindowAsync(GameSession s, string[] args)
	{
		if (args.Length != 1 || args[0] is not ("open" or "close")) throw new ArgumentException("Use !dracula open|close");
		// Opens a 1800-second test window from now, which Tick picks up on its next second.
		if (args[0] == "open") _schedule.TestWindows[Activity] = new TimedTodoSchedule.Occurrence(Now, Now + 1800);
		else
		{
			_schedule.TestWindows.Remove(Activity);
			// Closing removes the test window and immediately closes every open run.
			foreach (var run in _runs.Values.Where(r => !r.Closed).ToArray()) await CloseAsync(run);
		}
		await GmCommands.ReplyAsync(s, "Wedding Crashers test window " + args[0] + ".");
	}

	/// <summary>
	/// Per-guild event state shared by the home logic and the lair callbacks, where it is reached
	/// as Attempt.Dracula.
	/// </summary>
	internal sealed class Run
	{
		public required DraculaWeddingService Owner { get; init; }
		public required long Guild { get; init; }
		public required long Start { get; init; }
		public required long End { get; init; }
		public required long Bride { get; init; }
		public required EntityBase BrideEntity { get; init; }
		/// <summary>
		/// KeyBush is the bush hiding the key, rerolled when the rescuer leaves. Rescuer is 0 until
		/// someone finds it.
		/// </summary>
		public int KeyBush { get; set; }
		public long Rescuer { get; set; }
		public long Watched { get; set; }
		public EntityBase? RescuerEntity { get; set; }
		public bool StoryStarted { get; set; }
		public bool Settled { get; set; }
		public bool Closed { get; set; }
		public DungeonService.Attempt? Lair { get; set; }
		/// <summary>
		/// Null once the lair attempt has settled or its room has closed, even though Lair still
		/// holds it.
		/// </summary>
		public DungeonService.Attempt? Live => Lair is { Settled: false, Room.Closed: false } a ? a : null;
		/// <summary>
		/// Holds the bushes already tried in this run. It is cleared when the rescuer leaves.
		/// </summary>
		public HashSet<int> Searched { get; } = [];
		/// <summary>
		/// Full var set: bride, rescuer, end time in ms, and open flag 1.
		/// </summary>
		public IEnumerable<DungeonVar> Vars() => [DraculaWeddingService.Var(VarBride, Bride), DraculaWeddingService.Var(VarRescuer, Rescuer), DraculaWeddingService.Var(VarEndTime, End * 1000), DraculaWeddingService.Var(VarOpen, 1)];
	}
}
