/*
 * Runs the combat side of a guild league match, from entry checks to revive. EntryError validates
 * a session and finds its pairing, and MatchFor lazily builds and caches the Match with both
 * fields and their capture points in _matches. LoadedAsync enlists the player as a Fighter in the
 * field it loaded into. From then on PvpAsync, HealedAsync and DiedAsync update per-fighter stats
 * and the match's Points and Morale, which set Dirty and reach clients through PublishVarsAsync
 * and the Vars array. Hostile and Fights both require an enlisted fighter whose guild is still
 * current, so fighter lookups after a Hostile check can index Fighters directly.
 */
using System.Text.Json;
using Microsoft.Extensions.Logging;

namespace LansaNix.Server.Game;

public sealed partial class GuildLeagueService : IGameTicker
{
    /// <summary>
    /// Returns 0 and sets target only when every check passes; any earlier return leaves target
    /// null with a nonzero code, so callers must test the code before reading target.
    /// </summary>
    private int EntryError(GameSession s, long sceneEntry, out (Match, Field)? target)
    {
        target = null;
        if (s.Role is null || s.Progress is null || s.Dead || s.SceneLoading) return 82;
        if (!_functions.IsOpen(s, GuildCapture)) return 28;
        if (_data.Row("DungeonConfig", sceneEntry) is { } row
            && s.Progress.Level < LansaNix.Server.Data.GameData.Int(row, "_iDLoadLv")) return 28;
        if (_guilds.ForRole(s.Role.Id) is not { } guild
            || !guild.Members.TryGetValue(s.Role.Id, out var member)) return 462;
        if (Temporary(member)) return 517;
        var now = Now;
        var tournament = _calendar.Current(now);
        var cup = _state.Cup;
        // Round stays 0 with no current tournament, which fails the next check. Entry also needs
        // the previous round settled, e.g. round 3 requires SettledRound of at least 2.
        var round = tournament is null ? 0 : GuildLeagueCalendar.OpenRound(tournament, now);
        if (round == 0 || cup is null || cup.Index != tournament!.Index || cup.SettledRound < round - 1)
            return 516;
        if (GroupOf(guild.Id) is not { } group) return 516;
        // Pairings for this round are rebuilt from the group's preliminary order and the scores
        // through the previous round, so they only stay stable once that round has settled.
        var pairs = GuildLeagueBracket.Pairs(Preliminary(group), Scores(group, round - 1), round);
        var pair = Array.FindIndex(pairs, p => p.Blue == guild.Id || p.Red == guild.Id);
        // A pairing with a zero side has no opponent, so there is no match to enter.
        if (pair < 0 || pairs[pair].Blue == 0 || pairs[pair].Red == 0) return 516;
        // An outcome already recorded for this round and pair means the pairing is decided.
        if (group.Outcomes.Any(o => o.Round == round && o.Pair == pair)) return 516;
        var match = MatchFor(cup, group, round, pair, pairs[pair], cup.Round(round));
        if (match.Ended) return 516;
        // Only the main scene checks elite status, position and head count; the sub scene skips
        // them.
        if (sceneEntry == match.Main.Scene)
        {
            var needed = SettingArray("GuildLeagueMainSceneNeedPosition");
            // An empty setting array lets every official position through; otherwise the member's
            // position must be listed.
            if (!GuildService.IsLeagueElite(guild, s.Role.Id)
                || needed is not [] && !needed.Contains(member.Official)) return 518;
            var capacity = Param("GuildLeagueMaxPlayerNumber");
            // Capacity is indexed by camp: camp 1 reads capacity[0] and camp 2 reads capacity[1].
            // With capacity [30] and camp 2, Length 1 is not greater than 1, so the limit falls
            // back to 40.
            var limit = capacity.Length > match.Camp(guild.Id) - 1 && match.Camp(guild.Id) > 0
                ? capacity[match.Camp(guild.Id) - 1] : 40L;
            // The session itself is left out of the count, so a member already inside is not
            // counted against their own entry.
            var already = match.Main.Room?.ActiveMembers.Count(m => m.Session != s && GuildOf(m.Session) == guild.Id) ?? 0;
            if (already >= limit) return 523;
        }
        target = (match, match.FieldOf(sceneEntry));
        return 0;
    }

    /// <summary>
    /// EnterTime is divided by 1000 to match Now's scale. For example, EnterTime 1,000,000,000,000
    /// becomes 1,000,000,000, and with Now 1,000,001,800 the gap of 1800 is under the default 3600,
    /// so the member is temporary.
    /// </summary>
    private bool Temporary(LansaNix.Server.Accounts.GuildStore.Member member)
        => member.Official == 20
            && Now - member.EnterTime / 1000 < Setting("GuildTemporaryRegularTime", 3600L);

    /// <summary>
    /// Yields an empty array when the setting, its _kValue or an array value is missing. Elements
    /// that are not numbers become 0.
    /// </summary>
    private long[] SettingArray(string name)
        => _data.Table("GuildSettingConfig").TryGetValue(name, out var setting)
            && setting.TryGetProperty("_kValue", out var value) && value.ValueKind == JsonValueKind.Array
                ? value.EnumerateArray().Select(x => (long?)LansaNix.Server.Data.GameData.Number(x) ?? 0).ToArray() : [];

    /// <summary>
    /// The first caller for a key builds the match and later callers get the cached instance, so
    /// every session in a pairing shares one Match.
    /// </summary>
    private Match MatchFor(Cup cup, Group group, int round, int pair, GuildLeagueBracket.Pair guildsOf,
        GuildLeagueCalendar.Window window)
    {
        var key = MatchKey(cup.Index, round, group.Tier, group.Order, pair);
        if (_matches.TryGetValue(key, out var match)) return match;
        match = new Match
        {
            Key = key,
            Index = cup.Index,
            Round = round,
            Tier = group.Tier,
            Order = group.Order,
            Pair = pair,
            Blue = guildsOf.Blue,
            Red = guildsOf.Red,
            Start = window.Start,
            End = window.End,
            Main = new Field(MainScene),
            Sub = new Field(SubScene),
        };
        // Seeding both guilds with zero is what lets AddPoints and AddMorale find them and lets
        // Vars index Points and Morale for Blue and Red without a missing key.
        foreach (var guild in new[] { match.Blue, match.Red })
            match.Points[guild] = match.Morale[guild] = match.MainKills[guild] = 0;
        // Without a main map, no capture points are created. A plot whose region is absent from
        // the map is skipped.
        if (_maps.Map(MainScene) is { } map)
            foreach (var plot in CapturePoints)
            {
                if (!map.Regions.TryGetValue(plot, out var area)) continue;
                // The Uid joins CircleUidBase with an Interlocked serial, so points created
                // concurrently for different matches still get distinct ids.
                match.Main.Points[plot] = new Point
                {
                    Area = area,
                    Uid = CircleUidBase | Interlocked.Increment(ref _circleSerial),
                    Circle = CircleId(plot),
                    At = map.Grounded(new LansaNix.Server.Maps.MapPoint(area.X, area.Y, area.Z, 0)),
                };
            }
        match.Bosses = 0;
        _matches[key] = match;
        return match;
    }

    /// <summary>
    /// Enlisting is idempotent. A returning player keeps their stats and their first recorded
    /// guild, and Fights stops counting them if their guild later differs.
    /// </summary>
    private Fighter Enlist(Field field, GameSession s, long guild)
    {
        if (field.Fighters.TryGetValue(s.Role!.Id, out var fighter)) return fighter;
        field.Fighters[s.Role.Id] = fighter = new Fighter
        {
            Role = s.Role.Id,
            Guild = guild,
            Name = s.Role.Name,
            Job = s.Progress?.Career ?? 0,
        };
        return fighter;
    }

    private async Task LoadedAsync(GameSession s)
    {
        if (Locate(s) is not var (match, field) || s.Role is null) return;
        var guild = GuildOf(s);
        // Camp 0 means the player's guild is not in this match. A finished match also ejects
        // loaders once GuildCapture seconds have passed since EndedAt.
        if (match.Camp(guild) == 0 || match.Ended && Now >= match.EndedAt + GuildCapture)
        {
            await _instances.LeaveAsync(s, false);
            return;
        }
        s.EventFaction = match.Camp(guild);
        Enlist(field, s, guild);
        await s.SendGameAsync(30401, BaseInfo(match, field));
        await s.SendGameAsync(SyncNotify, new Romsg.SyncPlayerGuildLeagueDungeonNtf { Info = MatchInfo(match) });
        if (field == match.Main) await ShowCirclesAsync(s, match);
        // On load, only camp 2 in the sub field is moved to its camp point.
        if (CampPoint(match, field, guild) is { } camp && field == match.Sub && match.Camp(guild) == 2)
            await _scene.TeleportInMapAsync(s, camp);
        await MoraleBuffAsync(s, match, guild);
    }

    public async Task<bool> LeaveAsync(GameSession s)
    {
        if (Locate(s) is null) return false;
        // The reply precedes the scene move on the wire.
        await s.SendGameAsync(30402, new Romsg.LeaveDungeonRsp());
        await _instances.LeaveAsync(s, false);
        return true;
    }

    /// <summary>
    /// The faction is kept while a scene switch is in progress. The carrier entry and the morale
    /// buffs are dropped because they only apply inside this match.
    /// </summary>
    private async Task LeavingAsync(GameSession s)
    {
        if (Locate(s) is not var (match, _) || s.Role is null) return;
        if (!_switching.Contains(s)) s.EventFaction = 0;
        match.Carriers.Remove(s.Role.Id);
        s.WorldState.CustomData.Remove(FlagStateKey);
        foreach (var buff in s.Buffs.Where(b => MoraleBuffs.Contains(b.ConfigId)).ToArray())
            await _buffs.RemoveAsync(s, buff);
    }

    private LansaNix.Server.Maps.MapPoint? CampPoint(Match match, Field field, long guild)
    {
        var camp = match.Camp(guild);
        // Point ids are chosen by field and camp: in the main field, camp 1 uses 22 and any other
        // camp uses 21; in the sub field they use 17 and 15.
        var point = field == match.Main ? camp == 1 ? 22 : 21 : camp == 1 ? 17 : 15;
        return _maps.Map(field.Scene) is { } map && map.Points.TryGetValue(point, out var at)
            ? map.Grounded(at) : null;
    }

    private Romsg.GuildLeagueMatchInfo MatchInfo(Match m) => new()
    {
        BlueGuild = Dungeon(m.Blue, GroupOf(m.Blue), -1, true),
        RedGuild = Dungeon(m.Red, GroupOf(m.Red), -1, true),
    };

    private Romsg.DungeonBaseInfoNotify BaseInfo(Match m, Field field)
    {
        // An ended match reports stage 3, a running one stage 2, and the same value fills MapState
        // and Stage below.
        var stage = m.Ended ? 3 : 2;
        var notice = new Romsg.DungeonBaseInfoNotify
        {
            DungeonEntry = field.Scene,
            DungeonId = field.Room?.Id ?? 0,
            Stage = stage,
            Level = 1,
            InitData = new Romsg.DungeonInitData
            {
                GuildLeagueInitStr = new Romsg.GuildLeagueInitStr { Info = MatchInfo(m), CurStage = m.Round },
                PlaybookId = _seasons.PlayBook,
            },
            StageModuleData = new Romsg.DungeonStageModuleData
            {
                MapState = stage,
                Stage = stage,
                StageStartTime = m.Start * 1000,
                StageEndTime = m.End * 1000,
                MapStateStartTime = m.Start * 1000,
                MapStateEndTime = m.End * 1000,
            },
            ChangeType = Romsg.DungeonBaseInfoNotify.Types.eChangeType.All,
        };
        notice.Vars.Add(Vars(m));
        return notice;
    }

    /// <summary>
    /// Times go out in milliseconds, and points and morale are sent as blue value, 1, red value, 1.
    /// </summary>
    private static Romsg.DungeonVar[] Vars(Match m) =>
    [
        Var(403, m.Start * 1000),
        Var(404, 0),
        Var(411, m.Points[m.Blue], 1, m.Points[m.Red], 1),
        Var(412, m.Morale[m.Blue], 1, m.Morale[m.Red], 1),
    ];

    private static Romsg.DungeonVar Var(int id, params long[] values)
    {
        var dungeonVar = new Romsg.DungeonVar { VarId = id };
        dungeonVar.Vi64.Add(values);
        return dungeonVar;
    }

    /// <summary>
    /// Sessions still loading, in another instance or without a role are left out. A missing or
    /// closed room gives nobody.
    /// </summary>
    private IEnumerable<GameSession> Present(Field field)
    {
        var room = field.Room;
        if (room is null || room.Closed) return [];
        return room.ActiveMembers.Select(m => m.Session)
            .Where(s => s.InstanceId == room.Id && !s.SceneLoading && s.Role is not null);
    }

    private IEnumerable<GameSession> Present(Match m) => Present(m.Main).Concat(Present(m.Sub));

    /// <summary>
    /// Network and disposal failures are logged at debug level and swallowed, so one dropped
    /// connection does not stop the fanout. Other exceptions still propagate.
    /// </summary>
    private async Task SendAllAsync(IEnumerable<GameSession> to, uint id, Google.Protobuf.IMessage msg)
    {
        await RoleFanout.EachAsync(to, async s =>
        {
            try
            {
                await s.SendGameAsync(id, msg);
            }
            catch (Exception e) when (e is IOException or ObjectDisposedException or System.Net.Sockets.SocketException)
            {
                _log.LogDebug(e, "Guild League notice {Message} not delivered to {Role}", id, s.Role?.Id);
            }
        });
    }

    /// <summary>
    /// Each field gets its own notice carrying its own scene entry, and both are sent concurrently.
    /// </summary>
    private Task PublishVarsAsync(Match m)
        => Task.WhenAll(new[] { m.Main, m.Sub }.Select(field =>
        {
            var notice = new Romsg.DungeonEventNotify
            {
                DungeonEntry = field.Scene, EventType = Romsg.DungeonEventType.DungeonEventDungeonVarChange,
                StageNum = 2, LevelNum = 1,
            };
            notice.Vars.Add(Vars(m));
            return SendAllAsync(Present(field), DungeonService.Event, notice);
        }));

    /// <summary>
    /// League events reach only players present in the main field.
    /// </summary>
    private Task EventAsync(Match m, int eventId, long guild)
        => SendAllAsync(Present(m.Main), EventNotify, new Romsg.GuildLeagueEventNtf { EventID = eventId, Id = guild });

    /// <summary>
    /// Points are capped at MaxGuildPoint, so adding 10 when 5 short gives exactly MaxGuildPoint.
    /// Ended matches, non-positive amounts and guilds outside the match are ignored.
    /// </summary>
    private void AddPoints(Match m, long guild, long amount)
    {
        if (m.Ended || amount <= 0 || !m.Points.TryGetValue(guild, out var current)) return;
        m.Points[guild] = Math.Min(MaxGuildPoint, current + amount);
        m.Dirty = true;
    }

    private void AddMorale(Match m, long guild, long amount)
    {
        if (m.Ended || amount <= 0 || !m.Morale.TryGetValue(guild, out var current)) return;
        // Morale is capped at the last step, so it can never exceed the highest buff level.
        m.Morale[guild] = Math.Min(MoraleSteps[^1], current + amount);
        m.Dirty = true;
    }

    /// <summary>
    /// The level is the number of steps reached. With steps 100, 200 and 300 and morale 250, the
    /// level is 2 and MoraleBuff picks MoraleBuffs[1].
    /// </summary>
    private static int MoraleLevel(long morale) => MoraleSteps.Count(step => morale >= step);

    private int MoraleBuff(Match m, long guild)
    {
        var level = MoraleLevel(m.Morale.GetValueOrDefault(guild));
        return level == 0 ? 0 : MoraleBuffs[level - 1];
    }

    /// <summary>
    /// Uses the same conditions as MoraleBuffAsync, so it returns true exactly when that method
    /// would remove or add a buff.
    /// </summary>
    private bool MoraleBuffStale(GameSession s, Match m, long guild)
    {
        var wanted = MoraleBuff(m, guild);
        return s.Buffs.Any(b => MoraleBuffs.Contains(b.ConfigId) && b.ConfigId != wanted)
            || wanted != 0 && !s.Dead && s.Buffs.All(b => b.ConfigId != wanted);
    }

    private async Task MoraleBuffAsync(GameSession s, Match m, long guild)
    {
        var wanted = MoraleBuff(m, guild);
        foreach (var buff in s.Buffs.Where(b => MoraleBuffs.Contains(b.ConfigId) && b.ConfigId != wanted).ToArray())
            await _buffs.RemoveAsync(s, buff);
        if (wanted != 0 && !s.Dead && s.Role is not null && s.Buffs.All(b => b.ConfigId != wanted))
            await _buffs.AddAsync(s, wanted, (int)Math.Clamp((m.End - Now) * 1000, 1000, int.MaxValue), s.Role.Id);
    }

    /// <summary>
    /// Score is added only when _kScore has at least two entries and the first equals 3. Name
    /// arguments after the first become parameters, and IntValue is 0 when an argument does not
    /// parse.
    /// </summary>
    private async Task TitleAsync(Field field, Fighter f, int titleId)
    {
        if (_data.Row("BattleEventPointConfig", titleId) is not { } title) return;
        if (title.TryGetProperty("_kScore", out var slots) && slots.ValueKind == JsonValueKind.Array
            && slots.GetArrayLength() >= 2 && LansaNix.Server.Data.GameData.Number(slots[0]) == 3)
            f.Score += (long?)LansaNix.Server.Data.GameData.Number(slots[1]) ?? 0;
        var notice = new Romsg.GuildLeagueBattlePointTitleNtf { TitleId = titleId, PlayerGuid = f.Role };
        if (title.TryGetProperty("_iName", out var args) && args.ValueKind == JsonValueKind.Array)
            foreach (var argument in args.EnumerateArray().Skip(1))
                notice.ParamList.Add(new Romsg.GuildLeagueBattlePointTitleParam
                {
                    StringValue = argument.ValueKind == JsonValueKind.String ? argument.GetString() ?? "" : argument.ToString(),
                    IntValue = int.TryParse(argument.ToString(), out var n) ? n : 0,
                });
        await SendAllAsync(Present(field), TitleNotify, notice);
    }

    private bool Active(Match m) => !m.Ended && Now >= m.Start && Now < m.End;

    /// <summary>
    /// The session must be in this field's room, finished loading, enlisted under its current
    /// guild, and in a guild with a camp.
    /// </summary>
    private bool Fights(GameSession s, Match m, Field field) =>
        s.Role is not null && s.InstanceId == field.Room?.Id && !s.SceneLoading
        && field.Fighters.TryGetValue(s.Role.Id, out var fighter) && fighter.Guild == GuildOf(s)
        && m.Camp(fighter.Guild) > 0;

    /// <summary>
    /// Sharing a's instance places b in the same field, so one Locate is enough.
    /// </summary>
    public bool Hostile(GameSession a, GameSession b)
        => Locate(a) is var (m, f) && a.InstanceId == b.InstanceId && Active(m) && Fights(a, m, f)
            && Fights(b, m, f) && GuildOf(a) != GuildOf(b);

    /// <summary>
    /// Sessions outside the league, or monsters in another instance, are unrestricted. Inside the
    /// field, hits count only while the match is active and the session fights.
    /// </summary>
    public bool CanHit(GameSession s, LansaNix.Server.Maps.MonsterUnit m)
        => Locate(s) is not var (match, field) || m.InstanceId != field.Room?.Id
            || Active(match) && Fights(s, match, field);

    private Task HealedAsync(GameSession s, long amount)
    {
        if (amount > 0 && Locate(s) is var (_, field) && field.Fighters.TryGetValue(s.Role!.Id, out var f)) f.Heal += amount;
        return Task.CompletedTask;
    }

    private async Task PvpAsync(GameSession attacker, GameSession victim, long amount, bool lethal)
    {
        if (!Hostile(attacker, victim) || Locate(attacker) is not var (match, field)) return;
        // Both lookups are safe because Hostile already required Fights for attacker and victim.
        var striker = field.Fighters[attacker.Role!.Id];
        var struck = field.Fighters[victim.Role!.Id];
        striker.Damage += Math.Max(0, amount);
        struck.Taken += Math.Max(0, amount);
        struck.HitBy[striker.Role] = Now;
        if (!lethal) return;
        striker.Kills++;
        striker.Score += PersonalKill;
        // Kills in the main field earn guild points and main-kill counts, while kills in the sub
        // field earn morale instead.
        if (field == match.Main)
        {
            AddPoints(match, striker.Guild, GuildKill);
            match.MainKills[striker.Guild]++;
        }
        else AddMorale(match, striker.Guild, MoraleKill);
        // Only hits inside the hold window get one — never everyone who ever dented them.
        foreach (var assistId in struck.HitBy.Where(h => h.Key != striker.Role && Now - h.Value <= GuildHold).Select(h => h.Key).ToArray())
            if (field.Fighters.TryGetValue(assistId, out var assist) && assist.Guild == striker.Guild)
            {
                assist.Assists++;
                assist.Score += PersonalAssist;
            }
        // Clearing HitBy makes the victim's next death credit only hits taken after this one.
        struck.HitBy.Clear();
        if (!match.FirstBlood)
        {
            match.FirstBlood = true;
            await TitleAsync(field, striker, 1037);
        }
        // Kills rise by one per kill, so each threshold title fires at most once per fighter.
        var title = striker.Kills switch { 5 => 1033, 10 => 1034, 15 => 1035, 20 => 1036, _ => 0 };
        if (title != 0) await TitleAsync(field, striker, title);
    }

    private async Task DiedAsync(GameSession s)
    {
        if (Locate(s) is not var (m, field) || s.Role is null || !field.Fighters.TryGetValue(s.Role.Id, out var f)) return;
        f.Deaths++;
        // Revive is refused until this time, and clients get the same value as ReviveTime.
        f.DeadUntil = Now + GuildHold;
        // A carrier who dies loses the flag, and PostFlag handles where it goes.
        if (m.Carriers.Remove(s.Role.Id)) PostFlag(s);
        await s.SendGameAsync(30112, new Romsg.SyncClientPlayerReviveInfoNtf
            { BDead = true, ReviveTime = f.DeadUntil, SceneEntry = s.SceneEntry });
    }

    public async Task<bool> ReviveAsync(GameSession s)
    {
        if (Locate(s) is not var (_, field)) return false;
        // A rejected request still returns true because the league has handled it. It replies with
        // result 28 while the player is alive, not enlisted, or still timed out.
        if (!s.Dead || !field.Fighters.TryGetValue(s.Role!.Id, out var f) || f.DeadUntil > Now)
            await s.SendGameAsync(31013, new Romsg.EntityReliveAck { Result = 28, EntityID = (ulong)s.Role!.Id });
        else await ReviveAtCampAsync(s);
        return true;
    }

    private async Task ReviveAtCampAsync(GameSession s)
    {
        // One owner for the transition: a resend arriving mid-move cannot start a second one.
        if (Locate(s) is not var (m, field) || !s.Dead || !_combat.TryClaimRevive(s)) return;
        try
        {
            // When the claim cannot be committed the method returns, and the finally block still
            // releases the claim.
            if (!_combat.CommitReviveClaim(s, 10000, 10000)) return;
            await s.SendGameAsync(31013, new Romsg.EntityReliveAck { Result = 0, EntityID = (ulong)s.Role!.Id });
            await _combat.PublishReviveAsync(s, CampPoint(m, field, GuildOf(s)));
            // The role can be cleared during the awaited revive, so it is checked again before it
            // is used.
            if (s.Role is null) return;
            // Spawn protection lasts 5000 ms. The morale buff is re-applied afterwards because
            // MoraleBuffAsync adds nothing while the player is dead.
            await _buffs.AddAsync(s, RespawnProtection, 5000, s.Role.Id);
            await MoraleBuffAsync(s, m, GuildOf(s));
        }
        finally { _combat.ReleaseReviveClaim(s); }
    }
}
