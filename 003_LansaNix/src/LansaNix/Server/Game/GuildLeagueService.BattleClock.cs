/*
 * Runs a two-field guild battle on the game clock. Each BattleClockAsync tick spawns monsters,
 * scores capture points on the main field, ends matches, revives fighters whose death timer
 * expired, republishes changed state and finally removes finished matches. Monster damage and kill
 * callbacks record hitters and award personal score, assist score, morale and titles. A Courtyard
 * boss kill makes the killer a flag carrier, and PointsAsync delivers that flag when the carrier
 * stands inside a point their guild owns. StatisticsAsync builds the scoreboard from the same
 * per-field fighter records, so every award above shows up there.
 */
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Options;
using LansaNix.Server.Data;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

public sealed partial class GuildLeagueService : IGameTicker
{
    private Task MonsterDamagedAsync(GameSession s, MonsterUnit monster, long amount)
    {
        // Damage counts only while this field still tracks the monster and the session has a role.
        // The role id goes into the monster's hitters collection, created on first hit, which
        // MonsterKilledAsync reads to pay assists; damage totals grow only for roles that are
        // fighters here.
        if (amount > 0 && Locate(s) is { } found && found.Field.Actors.ContainsKey(monster) && s.Role is not null)
        {
            if (!found.Field.Hitters.TryGetValue(monster, out var hitters))
                found.Field.Hitters[monster] = hitters = [];
            hitters.Add(s.Role.Id);
            if (found.Field.Fighters.TryGetValue(s.Role.Id, out var fighter))
                fighter.Damage += amount;
        }
        return Task.CompletedTask;
    }
    private async Task MonsterKilledAsync(GameSession s, MonsterUnit monster)
    {
        // Removing the actor first makes a repeated kill callback for the same monster a no-op.
        // Recording the slot in Killed stops SpawnAsync from refilling it, and both happen even
        // when the match has ended or the killer is no fighter.
        if (Locate(s) is { } found && found.Field.Actors.Remove(monster, out var meta) && s.Role is not null)
        {
            var m = found.Match;
            found.Field.Killed.Add(meta.Slot);
            var hitters = found.Field.Hitters.Remove(monster, out var set) ? set : [];
            if (m.Ended || !found.Field.Fighters.TryGetValue(s.Role.Id, out var killer)) return;
            // Clearing Boss lets SpawnAsync raise the next courtyard boss. Carriers.Add fails for
            // someone already carrying, so a second boss kill gives no extra flag count or score,
            // but the title is still awarded.
            if (meta.Kind == Kind.Courtyard)
            {
                m.Boss = null;
                if (m.Carriers.Add(killer.Role))
                {
                    killer.GetFlags++;
                    killer.Score += PersonalFlagTaken;
                    PostFlag(s);
                }
                await TitleAsync(found.Field, killer, 1041);
                return;
            }
            // Tuple is killer score, score for each same-guild assisting hitter, guild morale, and
            // title id; any kind other than Guard or Commander falls into the last row.
            var (score, guild, morale, title) = meta.Kind switch
            {
                Kind.Guard => (GuildHold, 2L, MoraleGuard, 1042),
                Kind.Commander => (50, GuildHold, MoraleCommander, 1043),
                _ => (300, GuildCapture, MoraleBoss, 1044)
            };
            killer.Score += score;
            if (meta.Kind == Kind.Guard) killer.MonsterKills++;
            else if (meta.Kind == Kind.Commander) killer.CommanderKills++;
            else killer.BossKills++;
            // Assists go only to hitters other than the killer who are fighters on this field and
            // in the killer's guild.
            foreach (var id in hitters.Where(h => h != killer.Role))
                if (found.Field.Fighters.TryGetValue(id, out var assisted) && assisted.Guild == killer.Guild)
                    assisted.Score += guild;
            AddMorale(m, killer.Guild, morale);
            await TitleAsync(found.Field, killer, title);
        }
    }
    private async Task BattleClockAsync(long now)
    {
        // When no owner registry is present the scope is null, and the using statement accepts
        // that.
        using var scope = await (_loop.Owners?.EnterAsync("guild-league/battle", LeagueKey) ??
            Task.FromResult<LegacyOwnerScope?>(null));
        // Iterates a snapshot because finished matches are removed from _matches inside this loop.
        foreach (var m in _matches.Values.ToArray())
        {
            if (!m.Ended)
            {
                await SpawnAsync(m, m.Main);
                await SpawnAsync(m, m.Sub);
                await PointsAsync(m, now);
                // End sets Ended at once, so the steps below already treat the match as finished
                // in this same tick.
                if (m.Points.Values.Any(p => p >= MaxGuildPoint) || now >= m.End) End(m, now);
            }
            // Revives still run after a match ends. DeadUntil of zero means nothing is pending.
            // Each present session is assumed to have a fighter record on its field.
            foreach (var field in new[] { m.Main, m.Sub })
                foreach (var s in Present(field).Where(s =>
                    field.Fighters[s.Role!.Id].DeadUntil != 0 && field.Fighters[s.Role!.Id].DeadUntil <= now))
                {
                    // Zeroed before posting so the next tick does not queue a second revive.
                    field.Fighters[s.Role!.Id].DeadUntil = 0;
                    _loop.PostOwned(s, async () => await ReviveAtCampAsync(s),
                        "guild league revive");
                }
            // Dirty batches every change made during this tick into a single publish and morale
            // refresh.
            if (m.Dirty)
            {
                m.Dirty = false;
                await PublishVarsAsync(m);
                foreach (var s in Present(m).Where(s => s.Role is not null && MoraleBuffStale(s, m, GuildOf(s))).ToArray())
                    _loop.PostOwned(s, async () => await MoraleBuffAsync(s, m, GuildOf(s)),
                        "guild league morale");
            }
            // After the grace period, remaining players are sent out on every tick. The match is
            // dropped only once it is committed and neither field is live; otherwise the removal
            // is retried on a later tick.
            if (m.Ended && now >= m.EndedAt + EndGrace)
            {
                foreach (var s in Present(m).Where(s => s.Role is not null).ToArray())
                    _loop.PostOwned(s, () => _instances.LeaveAsync(s, false), "guild league departure");
                if (m.Committed && !m.Main.Live && !m.Sub.Live) _matches.Remove(m.Key);
            }
        }
    }
    private void End(Match m, long now)
    {
        var blue = m.Points[m.Blue]; var red = m.Points[m.Red];
        var blueFull = blue >= MaxGuildPoint; var redFull = red >= MaxGuildPoint;
        // If exactly one guild is full, it wins. If neither is full and the points differ, the
        // higher total wins. Otherwise MainKills decide, and Red needs strictly more, so Blue
        // takes ties; for example 80–80 points with 3–3 kills gives Blue.
        m.Winner = blueFull != redFull ? blueFull ? m.Blue : m.Red : blue != red && !blueFull ? blue > red ? m.Blue : m.Red :
            m.MainKills[m.Red] > m.MainKills[m.Blue] ? m.Red : m.Blue;
        // Clearing monsters runs detached so that End stays synchronous.
        m.Ended = true; m.EndedAt = now; m.Dirty = true; m.Boss = null;
        foreach (var field in new[] { m.Main, m.Sub })
            if (field.Room is { Closed: false } room) _loop.TrackRuntimeDetached(
                "guild league clear", () => _instances.ClearMonstersAsync(room, false));
    }
    private async Task PointsAsync(Match m, long now)
    {
        if (!m.Main.Live || now < m.Start) return;
        // stay is how many seconds a guild must keep its lead in a point before capturing it.
        var stay = Setting("GuildLeagueTriggerStayAreaTime", 6L);
        var alive = Present(m.Main).Where(s => !s.Dead && Fights(s, m, m.Main)).ToArray();
        var where = new Dictionary<long, long>();
        foreach (var (entry, point) in m.Main.Points)
        {
            // Area membership tests only X and Z. A role inside overlapping areas is recorded in
            // where for the last point checked.
            var inside = alive.Where(s => point.Area.Contains(s.Position.X, s.Position.Z)).ToArray();
            point.Blue = inside.Count(s => GuildOf(s) == m.Blue);
            point.Red = inside.Count(s => GuildOf(s) == m.Red);
            foreach (var s in inside) where[s.Role!.Id] = point.Uid;
            var groups = inside.GroupBy(GuildOf).Select(g => (Guild: g.Key, Count: g.Count())).OrderByDescending(g => g.Count).ToArray();
            // There is no leader when the point is empty or the top two counts tie. For example, 3
            // blue and 3 red gives 0, while 3 blue and 1 red gives Blue.
            var leader = groups.Length == 0 || groups.Length > 1 && groups[0].Count == groups[1].Count ? 0L : groups[0].Guild;
            // A fortified point cannot change owner, but holding points and flag delivery below
            // still run.
            if (now >= point.FortifiedUntil)
            {
                // The challenge timer restarts whenever the leader changes. With stay 6, a leader
                // first seen at 100 captures on the first tick at or after 106.
                if (leader == 0 || leader == point.Owner) point.Challenger = 0;
                else if (point.Challenger != leader) { point.Challenger = leader; point.Since = now; }
                else if (now - point.Since >= stay)
                {
                    point.Owner = leader; point.Challenger = 0; point.FortifiedUntil = now + FortifySeconds; point.NextHold = now + HoldSeconds;
                    AddPoints(m, leader, GuildCapture);
                    foreach (var s in inside.Where(s => GuildOf(s) == leader))
                    {
                        var f = m.Main.Fighters[s.Role!.Id]; f.Captures++; f.Score += PersonalCapture;
                    }
                    await EventAsync(m, 2, leader);
                }
            }
            // The owning guild earns GuildHold once per HoldSeconds for as long as it holds the
            // point, whoever is inside.
            if (point.Owner != 0 && now >= point.NextHold) { AddPoints(m, point.Owner, GuildHold); point.NextHold = now + HoldSeconds; }
            foreach (var s in inside.Where(s => GuildOf(s) == point.Owner))
            {
                var f = m.Main.Fighters[s.Role!.Id];
                // The first tick inside an owned point only arms the personal timer. Points come
                // every PersonalHoldSeconds after that.
                if (f.NextHold == 0) f.NextHold = now + PersonalHoldSeconds;
                else if (now >= f.NextHold) { f.Score++; f.NextHold = now + PersonalHoldSeconds; }
                // A carrier standing in any point their guild owns delivers the flag, and Remove
                // ensures it counts once.
                if (m.Carriers.Remove(f.Role))
                {
                    PostFlag(s); f.Flags++; f.Score += PersonalFlagDelivered; AddPoints(m, f.Guild, GuildFlag);
                    await EventAsync(m, 1, f.Guild);
                }
            }
        }
        await PublishCirclesAsync(m, now, stay);
        var viewers = Present(m.Main).ToArray();
        foreach (var s in viewers)
        {
            if (m.Main.Fighters.TryGetValue(s.Role!.Id, out var f))
            {
                // Zero means outside every point. A message goes to the player only when that
                // value changes.
                var value = where.GetValueOrDefault(s.Role.Id);
                if (f.InCircle != value)
                {
                    f.InCircle = value;
                    await SendAllAsync([s], DungeonService.Event, OccupyVar(m, value));
                }
            }
        }
    }
    private async Task SpawnAsync(Match m, Field field)
    {
        // Spawning blocks re-entry while awaits are pending, and the finally block always clears
        // it.
        if (!field.Live || field.Spawning || m.Ended || Now < m.Start || _maps.Map(field.Scene) is not { } map) return;
        field.Spawning = true;
        try
        {
            var elapsed = Now - m.Start;
            if (field == m.Main)
            {
                // A courtyard boss is due every 180 seconds, so elapsed 400 gives due 2. It spawns
                // only when no living boss exists, and missed intervals are skipped rather than
                // queued.
                var due = (int)(elapsed / 180);
                if (due > m.Bosses && (m.Boss is not { Dead: false }) && map.Points.TryGetValue(BossPoint, out var point))
                {
                    // Bosses is set before spawning, so a failed spawn is not retried for the same
                    // due count.
                    m.Bosses = due;
                    // Bosses rotate through CourtyardBosses by due count.
                    var monster = CourtyardBosses[(due - 1) % CourtyardBosses.Length];
                    if (await _instances.SpawnAsync(field.Room!, monster, map.Grounded(point)) is { } spawned)
                    {
                        m.Boss = spawned; field.Actors[spawned] = (Kind.Courtyard, "boss:" + due);
                        spawned.CustomData.Add(LongData(20, 1));
                        await SendAllAsync([.. spawned.Viewers], 31018,
                            new Romsg.CustomDataChange { EntityId = spawned.Uid, CustomDatas = { spawned.CustomData } });
                    }
                }
                return;
            }
            // The third wave unlocks once elapsed reaches MoraleBoss and the second at 300
            // seconds. Every tick refills unlocked waves.
            var wave = elapsed >= MoraleBoss ? 3 : elapsed >= 300 ? 2 : 1;
            for (var i = 0; i < wave; i++) foreach (var groupId in SubWaves[i])
            {
                var ids = SubGroup(field.Scene, groupId);
                for (var j = 0; j < ids.Length; j++)
                {
                    // A slot is group id and index, and it is skipped while its monster is alive
                    // or after it was killed.
                    var slot = $"{groupId}:{j}";
                    if (field.Killed.Contains(slot) || field.Actors.Values.Any(a => a.Slot == slot) ||
                        !map.Points.TryGetValue(ids[j], out var point)) continue;
                    // Group 52 gives the sub boss, group 51 gives commanders cycling by index, and
                    // every other group gives guards.
                    var (monster, kind) = groupId switch
                    {
                        52 => (SubBoss, Kind.Boss),
                        51 => (Commanders[j % Commanders.Length], Kind.Commander),
                        _ => (Guards[j % Guards.Length], Kind.Guard)
                    };
                    if (await _instances.SpawnAsync(field.Room!, monster, map.Grounded(point)) is { } spawned)
                        field.Actors[spawned] = (kind, slot);
                }
            }
            m.Wave = wave;
        }
        finally { field.Spawning = false; }
    }
    private long[] SubGroup(long sceneEntry, int groupId)
    {
        // Results, including empty ones, are cached, so missing scene data is not re-read on every
        // tick.
        if (_subGroups.TryGetValue((sceneEntry, groupId), out var cached)) return cached;
        var result = Array.Empty<long>();
        if (_data.Row("DungeonConfig", sceneEntry) is { } row && row.TryGetProperty("_kResSceneEditorName", out var res) &&
            res.GetString() is { Length: > 0 } name)
        {
            // GameDataDir falls back to DataDir.
            var path = DataFiles.Find(Path.Combine(_options.Value.GameDataDir ?? _options.Value.DataDir, "sceneeditor"), name + ".json");
            if (path is not null)
            {
                using var document = JsonDocument.Parse(File.ReadAllBytes(path));
                if (document.RootElement.TryGetProperty("m_kGroups", out var groups) &&
                    groups.TryGetProperty(groupId.ToString(System.Globalization.CultureInfo.InvariantCulture), out var group) &&
                    group.TryGetProperty("itemIdList", out var ids))
                    result = [.. ids.EnumerateArray().Select(v => (long)GameData.Number(v).GetValueOrDefault())];
            }
        }
        return _subGroups[(sceneEntry, groupId)] = result;
    }
    public async Task<bool> StatisticsAsync(GameSession s, uint id, ReadOnlyMemory<byte> body)
    {
        // Only message 30110 is handled. A false result lets other handlers try the message.
        if (id != 30110 || Locate(s) is not { } found) return false;
        var res = new Romsg.DungeonStatisticsRes();
        foreach (var (scene, info) in Boards(found.Match)) res.DungeonRolesInfo[scene] = info;
        await s.SendGameAsync(id, res);
        return true;
    }
    private IEnumerable<(long, Romsg.DungeonStatisticsInfo)> Boards(Match m)
    {
        foreach (var field in new[] { m.Main, m.Sub })
        {
            var info = new Romsg.DungeonStatisticsInfo { DungeonMapId = field.Scene };
            foreach (var f in field.Fighters.Values)
            {
                var role = new Romsg.DungeonRoleInfo
                {
                    RoleBase = new Romsg.ObjScoreBaseInfo { Id = f.Role, Name = f.Name, Job = f.Job, Area = 1 },
                    GuildId = f.Guild, TotalDamage = f.Damage, TotalBeDamage = f.Taken, TotalCure = f.Heal, Totalscore = f.Score
                };
                // Counters go under fixed numeric keys, and score, damage, taken and healing are
                // repeated under keys 18 and 997–999.
                role.DicParams[6] = f.Kills;
                role.DicParams[7] = f.Assists;
                role.DicParams[8] = f.Deaths;
                role.DicParams[9] = f.MonsterKills;
                role.DicParams[10] = f.BossKills;
                role.DicParams[11] = f.Captures;
                role.DicParams[12] = f.Flags;
                role.DicParams[14] = f.GetFlags;
                role.DicParams[16] = f.Revives;
                role.DicParams[17] = f.CommanderKills;
                role.DicParams[18] = f.Score;
                role.DicParams[997] = f.Damage;
                role.DicParams[998] = f.Taken;
                role.DicParams[999] = f.Heal;
                info.DungeonRolesInfo.Add(role);
            }
            foreach (var guild in new[] { m.Blue, m.Red })
            {
                var members = field.Fighters.Values.Where(f => f.Guild == guild).ToArray();
                var special = new Romsg.DungeonReportSpecialData();
                // Main-field params are captures, flags, guild points and assists. Sub-field
                // params are monster, commander and boss kills, morale and assists.
                if (field == m.Main)
                    special.Params.Add([
                        members.Sum(f => f.Captures), members.Sum(f => f.Flags),
                        m.Points[guild], members.Sum(f => f.Assists) ]);
                else
                    special.Params.Add([
                        members.Sum(f => f.MonsterKills), members.Sum(f => f.CommanderKills),
                        members.Sum(f => f.BossKills), m.Morale[guild], members.Sum(f => f.Assists) ]);
                info.DungeonReportSpecialData[guild] = special;
                var titles = new Romsg.DungeonTitleData();
                // Each title goes to the guild member with the highest positive value, and ties go
                // to the lowest role id. No one gets the title if nobody scored.
                foreach (var (type, value) in Titles(field == m.Main))
                    if (members.Where(f => value(f) > 0).OrderByDescending(value).ThenBy(f => f.Role)
                        .FirstOrDefault() is { } f) titles.TitleData[type] = f.Role;
                info.DungeonTitleData[guild] = titles;
            }
            // Boards is lazy, so its values are read when StatisticsAsync enumerates it.
            yield return (field.Scene, info);
        }
    }
}
