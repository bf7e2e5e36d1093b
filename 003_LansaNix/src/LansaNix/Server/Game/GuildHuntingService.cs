using System.Collections.Concurrent;
using System.Text.Json;
using Google.Protobuf;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

public sealed class GuildHuntingService : IGameTicker
{
	public const uint Matched = 43510, LiveRank = 43511, SkillUsed = 43512;
	public const uint MatchResult = 43513, UseSkill = 43514, Skills = 43515, History = 43516;

	public const int Activity = 3303, TimeCtrl = 1074, Function = 1329, BossNpc = 16320001;
	public const int CommanderRight = 26;
	private const int ArenaGroup = 414;
	private const int BossPoint = 413;
	private const int GroupSize = 4;
	private const int TopSize = 20;
	private const long SkillRefreshMs = 60000;
	private const int RetrySeconds = 5;

	private readonly GameData _data;
	private readonly AccountStore _accounts;
	private readonly GuildStore _guilds;
	private readonly GuildService _guildService;
	private readonly SessionRegistry _sessions;
	private readonly FunctionService _functions;
	private readonly TimedTodoSchedule _schedule;
	private readonly TimeProvider _time;
	private readonly InstanceService _instances;
	private readonly WorldData _maps;
	private readonly BuffService _buffs;
	private readonly GameLoop _loop;
	private readonly GuildHomeService _home;
	private readonly MailService _mail;
	private readonly AwardService _awards;
	private readonly SeasonService _seasons;
	private readonly TaskService _tasks;
	private readonly ILogger<GuildHuntingService> _log;

	private bool _loaded;
	private Week? _current, _lastSettled;
	private long _lastSecond = -1, _lastSave;
	private long _mailRetryAt;
	private bool _settling, _mailing, _broadcasting;
	private long[]? _commandPool;
	private readonly Dictionary<long, (InstanceService.Room Room, MonsterUnit Boss)> _bosses = new();
	private readonly HashSet<long> _spawning = new();
	private readonly Dictionary<long, CommandSlots> _commands = new();

	public GuildHuntingService(GameData data, AccountStore accounts, GuildStore guilds, GuildService guildService,
		SessionRegistry sessions, FunctionService functions, TimedTodoSchedule schedule, TimeProvider time,
		InstanceService instances, SceneService scene, WorldData maps, CombatService combat, BuffService buffs,
		GameLoop loop, GuildHomeService home, MailService mail, AwardService awards, SeasonService seasons,
		TaskService tasks, ILogger<GuildHuntingService> log)
	{
		_data = data;
		_accounts = accounts;
		_guilds = guilds;
		_guildService = guildService;
		_sessions = sessions;
		_functions = functions;
		_schedule = schedule;
		_time = time;
		_instances = instances;
		_maps = maps;
		_buffs = buffs;
		_loop = loop;
		_home = home;
		_mail = mail;
		_awards = awards;
		_seasons = seasons;
		_tasks = tasks;
		_log = log;
		scene.Loaded.Add(LoadedAsync);
		combat.Killed.Add(KilledAsync);
		combat.Dealt.Add(Dealt);
		guildService.HuntingBusy = Busy;
	}

	private long Now => _time.GetUtcNow().ToUnixTimeSeconds();
	private long NowMs => _time.GetUtcNow().ToUnixTimeMilliseconds();

	private void Load()
	{
		_loaded = true;
		var weeks = _accounts.ReadSync(new LansaNix.Server.Accounts.Persistence.GuildHuntingReadPlan(8))
			.Select(r => new Week(r.Item1, DBGveHuntingActivityData.Parser.ParseFrom(r.Item2),
				(JsonSerializer.Deserialize<Runtime>(r.Item3) ?? new Runtime())))
			.ToArray();
		_current = weeks.FirstOrDefault();
		_lastSettled = weeks.FirstOrDefault(w => w.Data.IsSettled);
	}

	private async Task<bool> SaveAsync(Week week)
	{
		try { return await _loop.TrackAsync("guild hunt save", () => SaveCoreAsync(week)); }
		catch (OperationCanceledException) { week.Dirty = true; return false; }
	}

	// One writer per week. A save requested while a write is running waits for that writer,
	// which keeps writing the newest snapshot until every request is covered or a write fails.
	private async Task<bool> SaveCoreAsync(Week week)
	{
		// Each request takes a ticket; a caller learns its own snapshot was written only when
		// Committed reaches its ticket, so a write that began before this request does not count
		// for it.
		long ticket = ++week.Requested;
		if (week.Saving)
		{
			var waiter = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
			week.Waiting.Add((ticket, waiter));
			return await waiter.Task;
		}
		week.Saving = true;
		try
		{
			while (week.Committed < week.Requested)
			{
				// Requests arriving during the write raise Requested past covers, so the loop
				// writes again with the newer state instead of marking them done.
				long covers = week.Requested;
				// Dirty is cleared before the write so that changes made while it runs set it
				// again and are not lost.
				week.Dirty = false;
				_lastSave = Now;
				try
				{
					await _accounts.WriteAsync(new LansaNix.Server.Accounts.Persistence.GuildHuntingSavePlan(week.Cycle, week.Data.ToByteArray(), JsonSerializer.SerializeToUtf8Bytes(week.Runtime)));
				}
				catch (Exception ex)
				{
					week.Dirty = true;
					week.RetryAt = Now + RetrySeconds;
					_log.LogError(ex, "Guild hunt week {Cycle} save failed", week.Cycle);
					// A failed write leaves Committed short; every waiter above it gets false and
					// the week stays dirty for the retry in Tick.
					break;
				}
				week.Committed = covers;
			}
		}
		finally
		{
			// Saving is cleared before the waiters are released, so a waiter that saves again
			// becomes the new writer instead of queueing behind a finished one.
			week.Saving = false;
			foreach (var (requested, waiter) in week.Waiting)
				waiter.TrySetResult(requested <= week.Committed);
			week.Waiting.Clear();
		}
		return ticket <= week.Committed;
	}

	private sealed record Phases(long Cycle, long CandidateEnd, long StartEnd, long SettleEnd, long ShowEnd);

	private Phases? PhasesAt(long now)
	{
		var occ = _schedule.CurrentOrNext(Activity, now);
		if (occ == null || !occ.Contains(now)) return null;
		var rows = _data.Table("TimeLimitConfig").Values.Where(r => GameData.Int(r, "_iTimeLimitId") == TimeCtrl)
			.ToDictionary(r => r.TryGetProperty("_strStateName", out var n) ? n.GetString() ?? "" : "");
		// Every change is relative to the start of the candidate phase.
		long Offset(string state, string side) => rows.TryGetValue(state, out var row)
			? GameData.Int(row, "_iWeek" + side) - GameData.Int(rows["GveHuntCandidate"], "_iWeekStart"): -1;
		// Offset reads rows["GveHuntCandidate"], so this check must stay ahead of the first Offset
		// call.
		if (!rows.ContainsKey("GveHuntCandidate")) return null;
		var candidate = Offset("GveHuntCandidate", "End");
		var start = Offset("GveHuntStart", "End");
		var end = Offset("GveHuntEnd", "End");
		var show = Offset("GveHuntShow", "End");
		// The phases must follow one another; an unordered table opens no cycle.
		if (candidate <= 0 || start <= candidate || end <= start || show < end) return null;
		long s = occ.Start;
		return new Phases(s, s + candidate, s + start, s + end, s + show);
	}

	// Opens or closes a half-hour test window for the activity.
	public void TestWindow(bool open)
	{
		if (open) _schedule.TestWindows[Activity] = new TimedTodoSchedule.Occurrence(Now, Now + 1800);
		else _schedule.TestWindows.Remove(Activity);
	}

	private bool Unsettled([System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out Week? week)
	{ week = _current; return week?.Data is { IsSettled: false }; }

	private bool InCombat(Week week) =>
		!week.Data.IsSettled && NowMs >= week.Data.CandidateEndMs && NowMs < week.Data.StartPhaseEndMs;

	private GveHuntingMatchGroup? GroupOf(Week week, long guild) =>
		week.Data.GroupMap.Values.FirstOrDefault(g => g.GuildIds.Contains(guild));

	// A matched guild stays busy until the combat phase ends.
	private bool Busy(long guild) =>
		Unsettled(out var week) && NowMs < week.Data.StartPhaseEndMs && GroupOf(week, guild) != null;

	// The activity's level gate plus its function unlock.
	private bool Eligible(GameSession s) =>
		s.ActivitiesReady && s.Progress != null && _home.GuildId(s) is { } _
		&& _data.Row("DailyActivityConfig", Activity) is { } row
		&& s.Progress.Level >= GameData.Int(row, "_iiLv")
		&& _functions.IsOpen(s, Function);

	private Score ScoreOf(Week week, long guild) =>
		week.Runtime.Scores.TryGetValue(guild, out var s) ? s : week.Runtime.Scores[guild] = new Score();

	public void Tick(GameTime gameTime)
	{
		long now = Now;
		// Tick runs more often than once a second; all work below is paced per whole second.
		if (now == _lastSecond) return;
		_lastSecond = now;
		if (!_loaded) Load();

		// Once the combat phase is over, an unsettled week is settled before anything else.
		if (Unsettled(out var combat) && NowMs >= combat.Data.StartPhaseEndMs)
		{
			if (!_settling)
			{
				_settling = true;
				_loop.TrackRuntimeDetached("guild hunt settle", () => SettleAsync(combat));
			}
			return;
		}

		// A settled result that is not published yet is retried before a new cycle may open.
		if (_current is { Data.IsSettled: true } resolving && !resolving.Published)
		{
			if (!_settling && now >= resolving.RetryAt)
			{
				_settling = true;
				_loop.TrackRuntimeDetached("guild hunt settle", () => SettleAsync(resolving));
			}
			return;
		}

		// A failed save of a settled week is retried once its back-off has passed.
		foreach (var retained in new[] { _current, _lastSettled }.Distinct())
			if (retained is { Data.IsSettled: true, Dirty: true } && !retained.Saving && now >= retained.RetryAt)
				SaveAsync(retained);

		// The reward mail of a settled week is retried until it has gone out.
		if (_current is { Data.IsSettled: true, Runtime.Mailed: false, } finished &&
			!_mailing && now >= _mailRetryAt)
		{
			_mailing = true;
			_loop.TrackRuntimeDetached("guild hunt mail", () => MailAsync(finished));
		}

		// Scheduling is gated on the current week being settled.
		if (_current == null || _current.Data.IsSettled)
		{
			var ph0 = PhasesAt(now);
			// Begin runs only before combat ends and once per cycle. A cycle that is already
			// settled is not opened again within the same occurrence.
			if (ph0 != null && now < ph0.StartEnd && _current?.Cycle != ph0.Cycle)
				Begin(ph0);
		}

		if (!Unsettled(out var week)) return;
		if (NowMs < week.Data.CandidateEndMs)
		{
			// Late matching runs every fifth second, and only while the candidate phase is open.
			// Groups are fixed once combat starts.
			if (now % 5 == 0) MatchLate(week);
		}
		else
			Combat(week);

		// Ordinary progress is saved at most about every five seconds; any save, including a
		// settle or mail save, resets the interval.
		if (week.Dirty && now - _lastSave >= 5)
			SaveAsync(week);
	}

	private void Begin(Phases phases)
	{
		// The settled week is kept for history and query replies before the new week replaces it.
		if (_current is { Data.IsSettled: true }) _lastSettled = _current;
		var week = new Week(phases.Cycle, new DBGveHuntingActivityData
		{
			CandidateEndMs = phases.CandidateEnd * 1000, StartPhaseEndMs = phases.StartEnd * 1000,
			SettlementPhaseEndMs = phases.SettleEnd * 1000,
		}, new Runtime());
		_current = week;
		// Boss, spawn and skill state belong to the old week and would otherwise leak into the new
		// cycle's rooms.
		_bosses.Clear();
		_spawning.Clear();
		_commands.Clear();
		var guilds = Candidates().Select(_guilds.Get).OfType<GuildStore.State>()
			.OrderByDescending(g => g.Level).ThenBy(g => g.Id).Select(g => g.Id).ToArray();
		for (int i = 0; i < guilds.Length; i += GroupSize)
		{
			// Group ids start at 1, so 9 guilds give groups 1, 2 and 3 of 4, 4 and 1.
			var group = new GveHuntingMatchGroup { GroupId = i / GroupSize + 1 };
			group.GuildIds.AddRange(guilds.Skip(i).Take(GroupSize));
			week.Data.GroupMap[group.GroupId] = group;
		}
		_log.LogInformation("Guild hunt {Cycle}: {Guilds} guilds in {Groups} groups", week.Cycle, guilds.Length, week.Data.GroupMap.Count);
		SaveAsync(week);
		// The array is captured before the detached send, so later changes to the map do not alter
		// this notify.
		var groups = week.Data.GroupMap.Values.ToArray();
		_loop.TrackRuntimeDetached("guild hunt matched", () => NotifyMatchedAsync(week, groups));
	}

	private IEnumerable<long> Candidates() => _sessions.All().Where(Eligible)
		.Select(s => _home.GuildId(s)!.Value).Distinct();

	// An already-matched guild keeps its group; a guild that becomes eligible later fills the
	// last group or opens a new one.
	private void MatchLate(Week week)
	{
		var joined = new List<GveHuntingMatchGroup>();
		foreach (long guild in Candidates().Where(g => GroupOf(week, g) == null).ToArray())
		{
			var group = week.Data.GroupMap.Values.OrderBy(g => g.GroupId).LastOrDefault();
			if (group == null || group.GuildIds.Count >= GroupSize)
			{
				// Ids are assigned densely from 1, so Count + 1 is the next unused id.
				group = new GveHuntingMatchGroup { GroupId = week.Data.GroupMap.Count + 1 };
				week.Data.GroupMap[group.GroupId] = group;
			}
			group.GuildIds.Add(guild);
			if (!joined.Contains(group)) joined.Add(group);
		}
		if (joined.Count == 0) return;
		week.Dirty = true;
		_loop.TrackRuntimeDetached("guild hunt matched", () => NotifyMatchedAsync(week, joined));
	}

	private void Combat(Week week)
	{
		long nowMs = NowMs;
		var sends = new List<(GameSession, uint, IMessage)>();
		var rolled = new List<(GameSession, uint, IMessage)>();
		// Damage is refreshed once a second and skills are re-rolled when due. A vanished boss is
		// recreated only while its guild's room is open.
		foreach (var guild in week.Data.GroupMap.Values)
		{
			foreach (long guildId in guild.GuildIds)
			{
				var score = ScoreOf(week, guildId);
				var room = _home.RoomOf(guildId);
				// A boss left in a closed, replaced or emptied room is dropped. Damage it took is
				// already kept in the score, and a new spawn resumes from it.
				if (!_bosses.TryGetValue(guildId, out var held) || held.Room.Closed || room?.Id != held.Room.Id
					|| !held.Room.Monsters.Contains(held.Boss))
				{
					_bosses.Remove(guildId);
					held = default;
				}
				var boss = held.Boss;
				if (boss != null && !boss.Dead)
				{
					// Damage counts HP lost, clamped to 0..MaxHp. It only ever rises, so healing
					// never lowers a score; ReachMs marks the time of the new best.
					long maxDamage = Math.Clamp(boss.Template.MaxHp - boss.Hp, 0, boss.Template.MaxHp);
					if (maxDamage > score.Damage)
					{
						score.Damage = maxDamage;
						score.ReachMs = nowMs;
						week.Dirty = true;
					}
				}
				if (room != null)
				{
					// A boss is spawned only while a guild member has the room open.
					if (held.Boss == null) EnsureBoss(week, guildId, room);
					foreach (var s in Loaded(room))
						if (_home.GuildId(s) == guildId) Participate(week, guildId, s);
					// The three command skills are re-rolled once a minute.
					if (!_commands.TryGetValue(guildId, out var slots) || nowMs >= slots.NextMs)
					{
						_commands[guildId] = slots = Roll(nowMs);
						var notice = SkillsNotify(guild, slots);
						foreach (var s in Loaded(room))
							rolled.Add((s, Skills, notice));
					}
				}
			}
			// One live-rank notify is built per group and shared by every guild room in it.
			var live = new GveHuntingLiveRankNotify { Guilds = { RankOf(week, guild) } };
			foreach (long guildId in guild.GuildIds)
			{
				var room = _home.RoomOf(guildId);
				if (room != null)
					foreach (var s in Loaded(room)) sends.Add((s, LiveRank, live));
			}
		}
		if (rolled.Count > 0)
			_loop.TrackRuntimeDetached("guild hunt skills", async () =>
			{
				foreach (var (s, op, m) in rolled) await s.SendGameAsync(op, m);
			});
		// One flight at a time keeps a slow client from growing the per-second task set while
		// preserving send order.
		if (sends.Count == 0 || _broadcasting) return;
		_broadcasting = true;
		_loop.TrackRuntimeDetached("guild hunt live rank", async () =>
		{
			try
			{
				foreach (var (s, op, m) in sends) await s.SendGameAsync(op, m);
			}
			finally { _broadcasting = false; }
		});
	}

	private IEnumerable<GameSession> Loaded(InstanceService.Room room) => room.ActiveMembers.Select(m => m.Session)
		.Where(s => s.Role != null && s.InstanceId == room.Id && s.SceneEntry == _home.Scene && !s.SceneLoading);

	private void Participate(Week week, long guild, GameSession session)
	{
		if (!week.Runtime.Participants.TryGetValue(guild, out var ids))
			week.Runtime.Participants[guild] = ids = new HashSet<long>();
		// Each role counts once per guild per week; the task hook runs only on the first time.
		if (!ids.Add(session.Role.Id)) return;
		week.Dirty = true;
		_loop.PostOwned(session, () => _tasks.OnGuildHuntAsync(session), "guild hunt task");
	}

	// One boss per guild room; a boss that was killed is not spawned again.
	private void EnsureBoss(Week week, long guild, InstanceService.Room room)
	{
		if (_bosses.TryGetValue(guild, out var held) && (held.Room.Closed || held.Room.Id != room.Id))
			_bosses.Remove(guild);
		// _spawning guards the async gap: a second request during a spawn does nothing, and a
		// killed boss never returns this week.
		if (_bosses.ContainsKey(guild) || ScoreOf(week, guild).Killed || !_spawning.Add(guild)) return;
		_loop.TrackLegacyDetached("guild hunt boss", () => SpawnBossAsync(week, guild, room));
	}

	private async Task SpawnBossAsync(Week week, long guild, InstanceService.Room room)
	{
		try
		{
			// Conditions are checked again after the queue delay, since the week, phase or room
			// may have changed.
			if (_current != week || !InCombat(week) || room.Closed || _bosses.ContainsKey(guild)) return;
			var point = _maps.Map(_home.Scene)?.DungeonGroups.GetValueOrDefault(ArenaGroup)?.FirstOrDefault(p => p.Id == BossPoint);
			if (point == null) return;
			var boss = await _instances.SpawnAsync(room, BossNpc, new MapPoint(point.X, point.Y, point.Z, point.Face), 10000, 10000);
			if (boss == null) return;
			// The spawn was awaited, so the week may have ended meanwhile; the new boss is removed
			// instead of being kept.
			if (_current != week || !InCombat(week)) { await _instances.RemoveMonsterAsync(room, boss); return; }
			// A respawned boss resumes from the damage already dealt.
			long damage = ScoreOf(week, guild).Damage;
			// HP never drops below 1, so a boss is not respawned already dead even when the stored
			// damage reaches MaxHp.
			if (damage > 0) boss.Hp = Math.Max(1, boss.Template.MaxHp - damage);
			_bosses[guild] = (room, boss);
		}
		finally { _spawning.Remove(guild); }
	}

	// Hitting one's own guild's boss counts as taking part.
	private void Dealt(GameSession session, MonsterUnit monster, long damage)
	{
		if (damage <= 0 || !Unsettled(out var week) || !InCombat(week)) return;
		foreach (var (guild, held) in _bosses)
			if (ReferenceEquals(held.Boss, monster) && _home.GuildId(session) == guild)
			{ Participate(week, guild, session); return; }
	}

	private Task KilledAsync(GameSession killer, MonsterUnit monster)
	{
		if (!Unsettled(out var week)) return Task.CompletedTask;
		// ToArray lets entries be removed while iterating.
		foreach (var (guild, held) in _bosses.ToArray())
		{
			if (!ReferenceEquals(held.Boss, monster)) continue;
			_bosses.Remove(guild);
			var score = ScoreOf(week, guild);
			// A kill scores the full MaxHp and keeps the first kill time, so a later kill event
			// cannot move a guild down.
			if (!score.Killed) { score.Killed = true; score.Damage = monster.Template.MaxHp; score.ReachMs = NowMs; }
			if (_home.GuildId(killer) == guild) Participate(week, guild, killer);
			week.Dirty = true;
		}
		return Task.CompletedTask;
	}

	// Damage, then the time it was reached (none sorts last), then guild id, so ties rank stably.
	private List<GveHuntingGuildResult> RankOf(Week week, IEnumerable<long> guildIds, int limit = int.MaxValue)
	{
		var ranked = guildIds.Select(g => (Guild: g, Score: ScoreOf(week, g)))
			.OrderByDescending(x => x.Score.Damage).ThenBy(x => x.Score.ReachMs == 0 ? long.MaxValue : x.Score.ReachMs).ThenBy(x => x.Guild).Take(limit).ToArray();
		return ranked.Select((x, i) => new GveHuntingGuildResult
		{
			GuildId = x.Guild, Score = x.Score.Damage, ReachTs = x.Score.ReachMs, Rank = i + 1,
			CommandSkillKill = x.Score.SkillUses,
		}).ToList();
	}

	private List<GveHuntingGuildResult> RankOf(Week week, GveHuntingMatchGroup group) =>
		RankOf(week, group.GuildIds);

	private GveHuntingMatchedNotify MatchedNotify(Week week, GveHuntingMatchGroup group) => new()
	{
		GuildIds = { group.GuildIds }, CandidateEndMs = week.Data.CandidateEndMs,
		StartPhaseEndMs = week.Data.StartPhaseEndMs, SettlementPhaseEndMs = week.Data.SettlementPhaseEndMs,
	};

	// Every online member of every guild in a group receives that group's matched notify.
	private async Task NotifyMatchedAsync(Week week, IReadOnlyList<GveHuntingMatchGroup> groups)
	{
		var byGuild = OnlineByGuild();
		foreach (var group in groups)
		{
			var notice = MatchedNotify(week, group);
			foreach (long guild in group.GuildIds)
				foreach (var s in byGuild.GetValueOrDefault(guild) ?? new())
					await s.SendGameAsync(Matched, notice);
		}
	}

	private Dictionary<long, List<GameSession>> OnlineByGuild()
	{
		var byGuild = new Dictionary<long, List<GameSession>>();
		foreach (var s in _sessions.All())
			if (_home.GuildId(s) is { } guild)
				(byGuild.TryGetValue(guild, out var list) ? list : byGuild[guild] = new()).Add(s);
		return byGuild;
	}

	private async Task LoadedAsync(GameSession session)
	{
		// A member of a matched guild entering its home gets the matched notify, and during
		// combat also the current skills and live rank.
		if (Unsettled(out var week) && _home.InHome(session, out var guild) && GroupOf(week, guild) is { } group)
			await session.SendGameAsync(Matched, MatchedNotify(week, group));
		else return;
		if (!InCombat(week)) return;
		// Entering the room recreates a missing boss.
		if (_home.RoomOf(guild) is { } room) EnsureBoss(week, guild, room);
		if (_commands.TryGetValue(guild, out var slots))
			await session.SendGameAsync(Skills, SkillsNotify(group, slots));
		await session.SendGameAsync(LiveRank, new GveHuntingLiveRankNotify { Guilds = { RankOf(week, group) } });
	}

	private async Task SettleAsync(Week week)
	{
		try
		{
			long[] all = week.Data.GroupMap.Values.SelectMany(g => g.GuildIds).ToArray();
			// The damage of every boss still alive counts at the end of combat; then the bosses
			// are removed and every group is ranked.
			if (!week.Data.IsSettled)
			{
				foreach (var (guild, held) in _bosses.ToArray())
				{
					if (!held.Boss.Dead)
					{
						var score = ScoreOf(week, guild);
						long damage = Math.Clamp(held.Boss.Template.MaxHp - held.Boss.Hp, 0, held.Boss.Template.MaxHp);
						if (damage > score.Damage)
						{
							score.Damage = damage;
							// End damage is stamped no later than the combat end, so a delayed
							// settle does not rank it behind damage reached on time.
							score.ReachMs = Math.Min(NowMs, week.Data.StartPhaseEndMs);
						}
					}
					_bosses.Remove(guild);
					await _instances.RemoveMonsterAsync(held.Room, held.Boss);
				}
				_commands.Clear();
				foreach (var group in week.Data.GroupMap.Values)
				{
					var g = new GveHuntingGroupMatchResult { GuildResults = { RankOf(week, group) } };
					// Every guild in a group keeps a reference to the same group result.
					foreach (long guild in group.GuildIds) week.Data.GuildMatchResults[guild] = g;
					group.IsSettled = true;
				}
				week.Data.TopResults.Clear();
				// Only guilds with damage enter the server-wide top list, which holds at most 20.
				week.Data.TopResults.AddRange(RankOf(week, all.Where(g => ScoreOf(week, g).Damage > 0), TopSize));
				week.Data.IsSettled = true;
			}
			if (!await SaveAsync(week))
			{
				week.RetryAt = Now + RetrySeconds;
				_log.LogWarning("Guild hunt {Cycle}: the result is held back until it is saved", week.Cycle);
				return;
			}
			// Only a saved result is published.
			week.Published = true;
			_lastSettled = week;
			var byGuild = OnlineByGuild();
			foreach (long guild in all)
			{
				var notice = ResultOf(week, guild);
				foreach (var s in byGuild.GetValueOrDefault(guild) ?? new())
					await s.SendGameAsync(MatchResult, notice);
			}
			// The mail starts only after the result is saved and sent; if mailing is already
			// running, Tick retries it later.
			if (!_mailing) { _mailing = true; await MailAsync(week); }
		}
		finally { _settling = false; }
	}

	private static GveHuntingMatchResultNotify ResultOf(Week? week, long guild)
	{
		var notice = new GveHuntingMatchResultNotify();
		if (week == null) return notice;
		if (week.Data.GuildMatchResults.TryGetValue(guild, out var own)) notice.MatchResults.AddRange(own.GuildResults);
		notice.TopResults.AddRange(week.Data.TopResults);
		return notice;
	}

	private async Task MailAsync(Week week)
	{
		try
		{
			// Each guild with a score gets a group letter for ranks 1-4 and a server letter when it
			// made the top list.
			var top = week.Data.TopResults.ToDictionary(r => r.GuildId, r => r.Rank);
			foreach (var (guild, matches) in week.Data.GuildMatchResults)
			{
				var mine = matches.GuildResults.FirstOrDefault(r => r.GuildId == guild);
				// A guild with no score gets no mail, even though it has a group rank.
				if (mine is not { Score: > 0 }) continue;
				var letters = new List<(string Kind, int Template, IReadOnlyList<MailService.Attachment> Grants)>();
				if (Reward(1, mine.Rank) is { } inGroup && mine.Rank is >= 1 and <= 4)
					letters.Add(("group", 10199 + mine.Rank, inGroup));
				if (top.TryGetValue(guild, out int rank) && Reward(2, rank) is { } server)
					letters.Add(("server", rank <= 10 ? rank switch { 1 => 10204, 2 => 10205, 3 => 10206, _ => 10207 } : 10210, server));
				foreach (long role in week.Runtime.Participants.GetValueOrDefault(guild) ?? new())
					foreach (var (kind, template, grants) in letters)
					{
						// Every participant receives each letter, serialized through the role's
						// owner when one is wired.
						try
						{
							using var scope = _loop.Owners is { } owners
								? await owners.EnterAsync("guild-hunt/reward",
									ReservationKey.Role(role, "WholeRole"))
								: null;
							await _mail.SendTemplateOnceAsync(role, template, grants,
								$"guild-hunt:{week.Cycle}:{guild}:{kind}", _ => { }, scope?.Context);
						}
						catch (Exception ex)
						{
							// A failed letter retries the whole run later; letters already sent are
							// skipped by their key.
							_log.LogError(ex, "Guild hunt {Cycle} {Kind} mail to role {Role} failed", week.Cycle, kind, role);
							// A failed letter waits a minute (5 s × 12) before the whole run is
							// tried again.
							_mailRetryAt = Now + RetrySeconds * 12;
							return;
						}
					}
			}
			// The latch is set only after every letter has been sent; if this save fails, the
			// send-once keys stop a repeat.
			week.Runtime.Mailed = true;
			await SaveAsync(week);
		}
		finally { _mailing = false; }
	}

	// Pays the award of the scope's lowest rank row at or after the finish rank.
	private IReadOnlyList<MailService.Attachment>? Reward(int group, int rank)
	{
		// The row with the smallest _iRank at or above the finish rank pays. Rows for 3 and 10
		// give rank 5 the row for 10. A rank beyond every row gets nothing.
		var ids = _data.Table("GuildHuntRewardConfig").Values
			.Where(r => GameData.Int(r, "_iGroup") == group && GameData.Int(r, "_iRank") >= rank)
			.OrderBy(r => GameData.Int(r, "_iRank")).FirstOrDefault().ValueKind == JsonValueKind.Object
				? GameData.Int(_data.Table("GuildHuntRewardConfig").Values
					.Where(r => GameData.Int(r, "_iGroup") == group && GameData.Int(r, "_iRank") >= rank)
					.OrderBy(r => GameData.Int(r, "_iRank")).First(), "_iAward") : 0;
		if (ids <= 0) return null;
		var grants = new List<MailService.Attachment>();
		grants.AddRange(_awards.Resolve(null, ids, _seasons.PlayBook).Grants
			.Select(g => new MailService.Attachment(g.Entry, g.Count, g.BindType)));
		return grants.AsReadOnly();
	}

	// Every skill whose script logic is a hunting command skill, ordered by id.
	private long[] CommandPool() => _commandPool ??= _data.Table("SkillConfig").Values
		.Where(r => r.TryGetProperty("_kScriptLogic", out var l) && l.ValueKind == JsonValueKind.String
			&& l.GetString()!.StartsWith("GveHunting_CommandSkill", StringComparison.Ordinal))
		.Select(r => GameData.Int(r, "_iID")).Order().ToArray();

	// Three distinct command skills, refreshed once a minute.
	private CommandSlots Roll(long nowMs)
	{
		var slots = new CommandSlots { NextMs = nowMs + SkillRefreshMs };
		// With fewer than three skills in the pool, the spare slots stay 0 and are left out of the
		// notify.
		var picks = CommandPool().OrderBy(_ => Random.Shared.Next()).Take(CommandSlots.Count).ToArray();
		for (int i = 0; i < picks.Length; i++) slots.Skills[i] = picks[i];
		return slots;
	}

	private static GveHuntingSkillsNotify SkillsNotify(GveHuntingMatchGroup group, CommandSlots slots)
	{
		var notice = new GveHuntingSkillsNotify { GuildIds = { group.GuildIds }, NextSkillMs = slots.NextMs };
		for (int i = 0; i < slots.Skills.Length; i++)
			if (slots.Skills[i] > 0)
				notice.HuntingSkills.Add(new HuntingSkillInfo { SkillConfigId = slots.Skills[i], SlotID = i + 1 });
		return notice;
	}

	// An own-guild command skill has bit 2 set in a select sub type of its script.
	private bool OwnGuildSkill(System.Text.Json.JsonElement row) =>
		_data.SkillTemplate(GameData.Int(row, "_iScriptShow")) is { } script
		&& script.TryGetProperty("m_kSelectInfo", out var selects) && selects.ValueKind == JsonValueKind.Array
		&& selects.EnumerateArray().Any(s => (GameData.Int(s, "m_kSelectSubType") & 2L) != 0);

	public async Task UseSkillAsync(GameSession s, UseGveHuntingSkillReq req)
	{
		if (UseSkillError(s, req, out var guild, out var row) is { } error)
		{
			await WorldCoreService.ErrorAsync(s, UseSkill, error);
			return;
		}
		var week = _current!;
		var slots = _commands[guild];
		// A used slot is zeroed, so the skill cannot be cast again until the next roll.
		slots.Skills[Array.IndexOf(slots.Skills, req.SkillConfigId)] = 0;
		ScoreOf(week, guild).SkillUses++;
		week.Dirty = true;
		// _kBuff2 goes on the target guild's members in its room, _kBuff1 on the target's live boss.
		long source = s.Role.Id;
		var group = GroupOf(week, guild)!;
		if (_home.RoomOf(req.ToGuildId) is { } targetRoom)
		{
			foreach (var (buff, ms) in Buffs(row, "_kBuff2")) foreach (var target in Loaded(targetRoom).ToArray())
				if (_home.GuildId(target) == req.ToGuildId) await _buffs.AddAsync(target, buff, ms, source);
			if (_bosses.TryGetValue(req.ToGuildId, out var held) && !held.Boss.Dead)
				foreach (var (buff, ms) in Buffs(row, "_kBuff1")) await _buffs.AddSupportAsync(held.Boss, buff, ms, source);
		}
		var used = new UseHuntingSkillNtf { SourceGuildId = guild, TargetGuildId = req.ToGuildId, SkillConfigId = req.SkillConfigId };
		foreach (long g in new[] { guild, req.ToGuildId }.Distinct())
			if (_home.RoomOf(g) is { } room)
				foreach (var target in Loaded(room).ToArray()) await target.SendGameAsync(SkillUsed, used);
		if (_home.RoomOf(guild) is { } own)
		{
			var notice = SkillsNotify(group, slots);
			foreach (var target in Loaded(own).ToArray()) await target.SendGameAsync(Skills, notice);
		}
	}

	private int? UseSkillError(GameSession s, UseGveHuntingSkillReq req, out long guild, out System.Text.Json.JsonElement row)
	{
		row = default;
		// A role in a guild is required.
		if (s.Role == null || _home.GuildId(s) is not { } g) { guild = 0; return 462; }
		guild = g;
		// The activity must be in combat, the guild matched and the caller in its home.
		if (!Unsettled(out var week) || !InCombat(week) || GroupOf(week, guild) is not { } group
			|| !_home.InHome(s, out _)) return 28;
		if (!_guildService.HasRight(guild, s.Role.Id, CommanderRight)) return 466;
		// The skill must be one of the guild's current slots.
		if (!_commands.TryGetValue(guild, out var slots) || req.SkillConfigId <= 0
			|| !slots.Skills.Contains(req.SkillConfigId) || _data.Row("SkillConfig", req.SkillConfigId) is not { } skill)
			return 82;
		row = skill;
		bool own = OwnGuildSkill(skill);
		// An own-guild skill must target the caster's guild; any other skill must target a rival
		// in the same group.
		if (!group.GuildIds.Contains(req.ToGuildId) || own != (req.ToGuildId == guild)) return 82;
		return null;
	}

	// _kBuff1/_kBuff2 are arrays of triples with the buff id first and the duration third;
	// rows without the array grant nothing.
	private static IEnumerable<(int Buff, int Ms)> Buffs(System.Text.Json.JsonElement row, string field) =>
		row.TryGetProperty(field, out var list) && list.ValueKind == JsonValueKind.Array
			? list.EnumerateArray().Where(t => t.ValueKind == JsonValueKind.Array && t.GetArrayLength() >= 3)
				.Select(t => ((int)(GameData.Number(t[0]) ?? 0), (int)(GameData.Number(t[2]) ?? 0)))
				.Where(t => t.Item1 > 0).ToArray()
			: Array.Empty<(int, int)>();

	// History shows the last settled week.
	public async Task HistoryAsync(GameSession s)
	{
		if (!_loaded) Load();
		await s.SendGameAsync(History, ResultOf(_lastSettled, _home.GuildId(s) ?? 0));
	}

	public async Task QueryResultAsync(GameSession s, CommonDailyActivityReq req)
	{
		if (!_loaded) Load();
		var res = new CommonDailyActivityRes { ActivityId = req.ActivityId, RequestId = req.RequestId };
		if (req.ActivityId != Activity || s.Role == null) res.Result = 82;
		else res.GveHuntingQueryResult = ResultOf(_lastSettled, _home.GuildId(s) ?? 0);
		await s.SendGameAsync(43504u, res);
	}

	private sealed class Week(long cycle, DBGveHuntingActivityData data, Runtime runtime)
	{
		public long Cycle { get; } = cycle;
		public DBGveHuntingActivityData Data { get; } = data;
		public Runtime Runtime { get; } = runtime;
		/// <summary>
		/// A week loaded already settled counts as published, so its result is not announced again
		/// after a restart.
		/// </summary>
		public bool Dirty, Saving, Published = data.IsSettled;
		public long RetryAt;
		// Save tickets: a committed snapshot wakes only the waiters it covers.
		public long Requested, Committed;
		public readonly List<(long Requested, TaskCompletionSource<bool> Waiter)> Waiting = new();
	}

	// Server-side state the client structure has no place for: the reward-mail latch, each
	// guild's score and the roles that took part.
	private sealed class Runtime
	{
		public bool Mailed { get; set; }
		public Dictionary<long, Score> Scores { get; set; } = new();
		public Dictionary<long, HashSet<long>> Participants { get; set; } = new();
	}
	private sealed class Score
	{
		public long Damage { get; set; }
		public long ReachMs { get; set; }
		public bool Killed { get; set; }
		public long SkillUses { get; set; }
	}
	private sealed class CommandSlots
	{
		/// <summary>
		/// Three slots are rolled each time.
		/// </summary>
		public const int Count = 3; // setting: 每次刷新3个指令技能
		public long[] Skills { get; } = new long[Count];
		public long NextMs { get; set; }
	}
}
