using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;
using LansaNix.Server.Net;
using Romsg;
using Spawn = LansaNix.Server.Game.DungeonCatalog.Spawn;

namespace LansaNix.Server.Game;

public sealed partial class DungeonService
{
	private void StartRaidTrials(Attempt a)
	{
		if (a.Plan.Multi is null || a.Plan.Waves.Count == 0 || _catalog.Reconstructed is not { } book)
			return;
		var script = a.Plan.Waves[0].Spawns.Select(s => book.Raid(s.NpcId)).FirstOrDefault(r => r != null);
		if (script is null)
			return;
		a.Raid = new RaidRun(script);
		TrialLater(a, TrialTickMs, () => TrialTickAsync(a));
	}

	private void TrialLater(Attempt a, int ms, Func<Task> work) =>
		_loop.ScheduleLegacy(Paced(ms), () => a.Settled || a.Room.Closed ? Task.CompletedTask : work(), "raid trial");

	// The raid's named boss in the room - the fight without him has not started.
	private static MonsterUnit?TrialBoss(Attempt a)
	{
		if (a.Raid is not { } raid)
			return null;
		return a.Room.Monsters.FirstOrDefault(m => !m.Dead && m.Hp > 0 && raid.Script.Bosses.Contains(m.Template.NpcId));
	}

	private static GameSession[] Fighters(Attempt a) =>
		Present(a).Where(m => a.Loaded.Contains(m) && !m.SceneLoading && !m.Dead).ToArray();

	private async Task TrialTickAsync(Attempt a)
	{
		if (a.Raid is not { } raid)
			return;
		try
		{
			var boss = TrialBoss(a);
			var now = MonsterService.NowMs;
			// The fight is off while the boss lies dead or unengaged: the open trial closes, and the trial clocks start over when it is engaged again.
			if (boss is null || boss.Target is null)
			{
				if (raid.Active is { } idle)
					await EndTrialAsync(a, idle, false);
				// Zero means not engaged, so the next engaged tick restarts the trial clocks from
				// that moment.
				raid.EngagedAtMs = 0;
				return;
			}
			if (raid.EngagedAtMs == 0)
			{
				raid.EngagedAtMs = now;
				for (var i = 0; i < raid.Script.Trials.Count; i++)
					raid.NextDueMs[i] = raid.Script.Trials[i].FirstMs > 0 ? now + PacedMs(raid.Script.Trials[i].FirstMs) : long.MaxValue;
			}
			if (raid.Active is { } running)
				await TrialTouchesAsync(a, running);
			else if (now >= raid.QuietUntilMs)
			{
				// Fire the first trial whose HP line the boss has crossed or whose due time has arrived.
				var percent = (int)(boss.Hp * 100 / Math.Max(1, boss.Template.MaxHp));
				for (var i = 0; i < raid.Script.Trials.Count; i++)
				{
					var trial = raid.Script.Trials[i];
					// The highest uncrossed HP line the boss is at or below, or -1 when none;
					// DefaultIfEmpty keeps Max from throwing on an empty set.
					var crossed = trial.Hp.Where(h => percent <= h && !raid.HpFired.Contains((i, h))).DefaultIfEmpty(-1).Max();
					if (crossed >= 0 || now >= raid.NextDueMs[i])
					{
						// Every line already crossed is marked fired, so a boss that drops past
						// several lines in one tick starts only one trial for them, not one per
						// line on later ticks.
						foreach (var h in trial.Hp.Where(h => percent <= h))
							raid.HpFired.Add((i, h));
						await StartTrialAsync(a, raid, i, boss);
						break;
					}
				}
			}
		}
		finally
		{
			// The tick reschedules itself even when a step throws, so one failure does not stop
			// the trials for the rest of the attempt.
			if (!a.Settled && !a.Room.Closed)
				TrialLater(a, TrialTickMs, () => TrialTickAsync(a));
		}
	}

	private long PacedMs(int ms) => (long)Paced(ms).TotalMilliseconds;

	private void TrialCastLater(Attempt a, TrialRun run, ReconstructedDungeons.TrialCast cast) =>
		TrialLater(a, cast.EveryMs, async () =>
		{
			if (run.Over || run.Boss.Dead)
				return;
			// A random fighter is the target: a beam when the cast has a width, else the boss skill cast on him at once.
			if (Fighters(a) is { Length: > 0 } gang)
			{
				var target = gang[Random.Shared.Next(gang.Length)];
				if (cast.BeamWidth > 0)
					await TrialBeamAsync(a, run, cast, target);
				else
					_monsters.CastBossSkillNow(run.Boss, target, (int)cast.Skill);
			}
			// The cast repeats only while the trial runs; the check after the await catches a
			// trial that ended during the beam.
			if (!run.Over)
				TrialCastLater(a, run, cast);
		});

	// The boss's beam: the effect plays toward the target, and every trial object in its line breaks.
	private async Task TrialBeamAsync(Attempt a, TrialRun run, ReconstructedDungeons.TrialCast cast, GameSession target)
	{
		var boss = run.Boss;
		var dx = target.Position.X - boss.X;
		var dz = target.Position.Z - boss.Z;
		// Facing in degrees with the angle taken from +Z toward +X, the same frame FacingOffset
		// measures the beam in.
		var face = MathF.Atan2(dx, dz) * 180 / MathF.PI;
		await _combat.PlayBossShowAsync(boss, (int)cast.Skill, 2000, target.Position.Clone(), face);
		await BreakTrialObjectsAsync(a, run, o =>
		{
			var (along, across) = CombatService.FacingOffset(o.Unit.X - boss.X, o.Unit.Z - boss.Z, face);
			// The beam starts at the boss and reaches forward only, half its width to each side.
			return along >= 0 && along <= cast.BeamLength && Math.Abs(across) <= cast.BeamWidth / 2;
		});
	}

	// Paints a player with exactly one trial color: the others the trial uses come off first, then the claimed color goes on.
	private async Task SetColorAsync(GameSession p, ReconstructedDungeons.RaidTrial trial, int color, int ms, long source)
	{
		// Colors the trial does not use stay on the player; re-claiming the color he already wears
		// leaves it to be refreshed by the add.
		foreach (var buff in p.Buffs.Where(b => trial.Colors.Contains(b.ConfigId) && b.ConfigId != trial.Colors[color]).ToArray())
			await _buffs.RemoveAsync(p, buff);
		await _buffs.AddAsync(p, trial.Colors[color], ms, source);
	}

	// The trial color a player wears, or -1.
	private static int ColorOf(GameSession p, ReconstructedDungeons.RaidTrial trial)
	{
		var now = MonsterService.NowMs;
		// The lowest-index color wins if a player somehow wears more than one; expired buffs not
		// yet removed are ignored.
		for (var i = 0; i < trial.Colors.Count; i++)
			if (p.Buffs.Any(b => b.ConfigId == trial.Colors[i] && b.ExpireMs > now))
				return i;
		return -1;
	}

	// Places each trial object at its chosen points, as a monster or a prop, and marks the chosen one.
	private async Task PlaceTrialObjectsAsync(Attempt a, TrialRun run, GameSession[] fighters, Dictionary<GameSession, int> colorOf)
	{
		if (_catalog.Map(a.Plan.SceneEntry) is not { } map)
			return;
		var boss = run.Boss;
		var heldColors = colorOf.Values.Distinct().ToArray();
		foreach (var spec in run.Trial.Objects)
		{
			var pool = TrialPlaces(map, spec.Place, boss, fighters, run.Marked);
			// A fixed count wins; otherwise a per-player count scaled by fighters and clamped to
			// Min..Max; otherwise every candidate point.
			var count = spec.Place.Count > 0 ? spec.Place.Count : spec.Place.PerPlayer > 0 ? Math.Clamp(spec.Place.PerPlayer * fighters.Length, spec.Place.Min, spec.Place.Max) : pool.Count;
			var spread = spec.Place.OnMarked || spec.Place.OnPlayers || spec.Place.AtBoss;
			// Placements on marked players, all players or the boss keep every point; otherwise a
			// random subset of count points is drawn.
			var drawn = spread || count >= pool.Count ? pool : pool.OrderBy(_ => Random.Shared.Next()).Take(count).ToList();
			var chosen = spec.Chosen && drawn.Count > 0 ? Random.Shared.Next(drawn.Count) : -1;
			for (var i = 0; i < drawn.Count; i++)
			{
				// Objects with a use take their colors in turn; the others take the colors the party holds, or a random one.
				var color = spec.Npcs.Count <= 1 ? -1 : spec.Use != default ? i % spec.Npcs.Count : heldColors.Length > 0 ? heldColors[i % heldColors.Length] : Random.Shared.Next(spec.Npcs.Count);
				var npc = color >= 0 ? spec.Npcs[color] : spec.Npcs[0];
				var at = map.Grounded(drawn[i]);
				WorldUnit? unit;
				if (spec.Monster)
					unit = await SpawnTrialMonsterAsync(a, boss, npc, at, spec, run.Trial.WindowMs);
				else
					unit = await AddTrialPropAsync(a, npc, at, spec.Buffs);
				if (unit is null)
					continue;
				var trialUnit = new TrialUnit { Unit = unit, Spec = spec, Color = color, Chosen = i == chosen };
				run.Objects.Add(trialUnit);
				if (unit is MonsterUnit monster)
					_trialMonsters[monster.Uid] = (a, trialUnit);
				// The chosen object carries its mark buff for the mark time, or else the trial window.
				if (!trialUnit.Chosen || spec.MarkBuff <= 0)
					continue;
				// Both times go through pacing so the mark lasts as long as the paced trial around
				// it.
				var markMs = spec.MarkMs > 0 ? (int)PacedMs(spec.MarkMs) : (int)PacedMs(run.Trial.WindowMs);
				if (unit is MonsterUnit markedMonster)
					await _buffs.AddSupportAsync(markedMonster, spec.MarkBuff, markMs, boss.Uid);
				else if (unit is SceneActorUnit markedActor)
				{
					var ids = new List<int>();
					ids.AddRange(markedActor.Buffs.Select(b => b.ConfigId));
					ids.Add(spec.MarkBuff);
					// A prop's buffs are replaced as a whole list, so its current ones are resent
					// with the mark added.
					await SetActorBuffsAsync(markedActor, ids);
				}
			}
		}
	}

	// The candidate points of a trial place: map points, regions, a dungeon group, the boss and the players, pulled toward the boss when the place asks for it.
	private static List<MapPoint> TrialPlaces(MapWorld map, ReconstructedDungeons.TrialPlace place, MonsterUnit boss, GameSession[] fighters, HashSet<long> marked)
	{
		var pool = new List<MapPoint>();
		foreach (var p in place.Points)
			if (map.Points.TryGetValue(p, out var point))
				pool.Add(point);
		foreach (var r in place.Regions)
			if (map.Regions.TryGetValue(r, out var region))
				pool.Add(new MapPoint(region.X, region.Y, region.Z, region.Direction));
		if (place.Group != 0 && map.DungeonGroups.TryGetValue(place.Group, out var group))
			pool.AddRange(group.Select(p => new MapPoint(p.X, p.Y, p.Z, p.Face)));
		if (place.AtBoss)
			pool.Add(new MapPoint(boss.X, boss.Y, boss.Z, boss.Face));
		foreach (var f in fighters)
			if (place.OnPlayers || (place.OnMarked && marked.Contains(f.Role.Id)))
				pool.Add(new MapPoint(f.Position.X, f.Position.Y, f.Position.Z, f.Face));
		// Inward is the fraction of the way to the boss: 0.5 moves a point halfway toward him,
		// keeping its height and facing.
		if (place.Inward > 0)
			return pool.Select(p => new MapPoint(p.X + (boss.X - p.X) * place.Inward, p.Y, p.Z + (boss.Z - p.Z) * place.Inward, p.Face)).ToList();
		return pool;
	}

	// A trial object as a scene prop in the room.
	private async Task<WorldUnit?> AddTrialPropAsync(Attempt a, int npc, MapPoint at, IReadOnlyList<int> buffs)
	{
		if (NPCConfig.Get(_data, npc) is not { } row)
			return null;
		var entityType = (int)row.NPCType;
		var unit = new SceneActorUnit
		{
			Uid = SceneActorUidBase | Interlocked.Increment(ref _sceneActorSerial), SceneEntry = a.Plan.SceneEntry, InstanceId = a.Room.Id, X = at.X, Y = at.Y, Z = at.Z, Face = at.Face, NpcId = npc, Point = 0, EntityType = entityType, Camp = row.Camp, Name = entityType == 2 && row.Name.Length > 0 ? _data.Text(row.Name[0]) : "", Template = entityType == 1 ? _monsters.Template(npc) : null, BornMs = MonsterService.NowMs,
		};
		// The NPC's birth buffs followed by the spec's extras, as the wire's buff infos.
		unit.Buffs.AddRange(row.BornEventBuff.Where(b => b.Length > 0).Select(b => (int)b[0]).Concat(buffs).Distinct().Where(id => BuffConfig.Get(_data, id) is { BuffId: > 0 }).Select(id => ActorBuff(unit, id)));
		return await _instances.AddPropAsync(a.Room, unit) ? unit : null;
	}

	// A trial object as a monster: one without AI, or a still spec, neither moves nor attacks.
	private async Task<WorldUnit?> SpawnTrialMonsterAsync(Attempt a, MonsterUnit boss, int npc, MapPoint at, ReconstructedDungeons.TrialObject spec, int windowMs)
	{
		if (_monsters.Template(npc) is not { } template || NPCConfig.Get(_data, npc) is not { } row)
			return null;
		// A still object keeps its template but loses movement, roaming, reach, its normal skill
		// and aggression.
		var still = row.Ai == 0 || spec.Still;
		if (still)
			template = template with
			{
				SpeedCm = 0,
				RoamDistance = 0,
				AttackRange = 0,
				NormalSkill = 0,
				Aggressive = false,
			};
		var monster = await _monsters.SpawnSingleAsync(boss.RuntimeMap, npc, at, 10000, 10000, template, true);
		if (monster is null || !await _instances.TrackPropAsync(a.Room, monster))
			return null;
		// The spec's buffs last the trial window and a second more.
		foreach (var id in spec.Buffs)
			await _buffs.AddSupportAsync(monster, id, (int)PacedMs(windowMs) + 1000, boss.Uid);
		// A moving object engages a random fighter.
		if (!still && Fighters(a) is { Length: > 0 } gang)
			_monsters.Engage(monster, gang[Random.Shared.Next(gang.Length)]);
		return monster;
	}

	// Whether a point lies in a trial object's area: its lane box along its facing when it has one, else the radius circle.
	internal static bool InTrialArea(TrialUnit o, float radius, float x, float z)
	{
		var dx = x - o.Unit.X;
		var dz = z - o.Unit.Z;
		if (o.Spec.Lane is not (var length, var width))
			return dx * dx + dz * dz <= radius * radius;
		var (along, across) = CombatService.FacingOffset(dx, dz, o.Unit.Face);
		// The lane reaches half a width behind the object as well, so standing just behind its
		// anchor still counts.
		return along >= -width / 2 && along <= length && Math.Abs(across) <= width / 2;
	}

	// A fighter inside an object's area (of the object's color when it needs a match) takes it: a collected object pays the success buff and the last one wins the trial; a carried one puts the carry buff and its narration on him.
	private async Task TrialTouchesAsync(Attempt a, TrialRun run)
	{
		if (run.Over || run.Trial.Rule is not (ReconstructedDungeons.TrialRule.Guard or ReconstructedDungeons.TrialRule.Collect or ReconstructedDungeons.TrialRule.Carry))
			return;
		foreach (var p in Fighters(a))
			foreach (var o in run.Objects.Where(o => !o.Gone && !o.Pickup && o.Unit is SceneActorUnit))
				if (InTrialArea(o, Math.Max(1, run.Trial.Radius), p.Position.X, p.Position.Z) && (!o.Spec.Match || o.Color == ColorOf(p, run.Trial)))
				{
					o.Gone = true;
					await _instances.RemovePropAsync(a.Room, o.Unit);
					if (run.Trial.Rule == ReconstructedDungeons.TrialRule.Collect)
					{
						if (run.Trial.Success is { Buff: > 0 } success)
							await _buffs.AddAsync(p, success.Buff, (int)PacedMs(success.BuffMs), run.Boss.Uid);
						// Pickups never count toward finishing a collect trial.
						if (run.Objects.All(x => x.Gone || x.Pickup))
						{
							await EndTrialAsync(a, run, true);
							return;
						}
						// One touch takes at most one object for this fighter, then the next
						// fighter is checked.
						break;
					}
					if (run.Trial.Carry.Buff > 0)
					{
						await _buffs.AddAsync(p, run.Trial.Carry.Buff, (int)PacedMs(run.Trial.Carry.Ms), run.Boss.Uid);
						if (run.Trial.Carry.Say > 0)
							await p.SendGameAsync(SystemBroadcast, new SystemBoardCastMsgNtf { Source = MsgSource.System, ChatId = run.Trial.Carry.Say });
					}
					// Guard and Carry objects end the search for this fighter after the first one
					// he takes.
					break;
				}
	}

	// Clicking a trial pickup within reach: a color object paints the clicker with its color until the trial ends, a warp object sends him on to the next warp of its kind.
	private async Task<bool> TryTrialInteractAsync(GameSession s, NpcInteractionReq req)
	{
		if (Active(s) is not { Raid.Active: { } run } a || run.Objects.FirstOrDefault(o => o.Unit.Uid == req.NpcUid) is not { } unit)
			return false;
		var known = unit.Pickup && !unit.Gone && unit.Unit is SceneActorUnit { NpcId: var npc } && _catalog.Interactions(npc).Contains(req.InteractionId);
		// 806 when the object or interaction is not known, 804 when out of reach, 0 on success;
		// the reply goes out in every case.
		var code = !known ? ErrorCodes.NpcParameter : MonsterService.Distance(s.Position.X, s.Position.Z, unit.Unit.X, unit.Unit.Z) <= SceneActorReach ? 0 : ErrorCodes.NpcTooFar;
		await s.SendGameAsync(32700, new NpcInteractionRsp { Result = code, Req = req });
		// True means the click belonged to a trial object, even when it was refused.
		if (code != 0)
			return true;
		if (unit.Spec.Use == ReconstructedDungeons.TrialUse.Color && unit.Color >= 0)
			await SetColorAsync(s, run.Trial, unit.Color, (int)Math.Max(1000, run.EndsAtMs - MonsterService.NowMs + 2000), run.Boss.Uid);
		else if (unit.Spec.Use == ReconstructedDungeons.TrialUse.Warp)
		{
			var warps = run.Objects.Where(x => ReferenceEquals(x.Spec, unit.Spec) && !x.Gone).ToList();
			// Warps cycle through the remaining objects of the same spec; the last one leads back
			// to the first.
			var at = warps[(warps.IndexOf(unit) + 1) % warps.Count].Unit;
			if (!ReferenceEquals(at, unit.Unit))
				await _scenes.TeleportInMapAsync(s, new MapPoint(at.X + 1, at.Y, at.Z, s.Face));
		}
		return true;
	}

	// Damage to a trial object: none from a fighter of the wrong color, and a fixed share of its health when the object counts hits.
	private long TrialDamage(GameSession s, MonsterUnit m, JsonElement row, DamageHitResult result, long damage)
	{
		if (!_trialMonsters.TryGetValue(m.Uid, out var link) || link.Attempt.Raid?.Active is not { } run || !run.Objects.Contains(link.Unit))
			return damage;
		// A fighter of the wrong color deals no damage at all to a matched object.
		if (link.Unit.Spec.Match && link.Unit.Color >= 0 && ColorOf(s, run.Trial) != link.Unit.Color)
			return 0;
		if (link.Unit.Spec.Hits <= 0)
			return damage;
		// Each hit takes an equal share, so the object falls after its hit count for every player.
		return (m.Template.MaxHp + link.Unit.Spec.Hits * run.Players - 1) / (link.Unit.Spec.Hits * run.Players);
	}

	private async Task TrialObjectKilledAsync(GameSession s, MonsterUnit m)
	{
		// TryRemove makes a second kill report for the same monster do nothing.
		if (!_trialMonsters.TryRemove(m.Uid, out var link))
			return;
		link.Unit.Gone = true;
		if (link.Attempt.Raid?.Active is { } run && run.Objects.Contains(link.Unit) && !run.Over && run.Trial.Rule == ReconstructedDungeons.TrialRule.Kill && KillSolved(run))
			await EndTrialAsync(link.Attempt, run, true);
	}

	// Chosen objects are the kill list; with none chosen every object but the pickups must fall.
	private static bool KillSolved(TrialRun run) =>
		run.Objects.Any(o => o.Chosen) ? run.Objects.Where(o => o.Chosen).All(o => o.Gone) : run.Objects.Where(o => !o.Pickup).All(o => o.Gone);
}
