using System.Text;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using Romsg;

namespace LansaNix.Server.Game;

// Guild league: the tournament's registration and rounds on the server clock, and the paired
// dungeons each fixture is fought in.
public sealed partial class GuildLeagueService : IGameTicker
{
    int MailCount(int template, int fallback) =>
        _data.Row("MailConfig", template) is { } t && t.TryGetProperty("_iContent", out var c) &&
        c.ValueKind == JsonValueKind.Array && c.GetArrayLength() > 1 &&
        int.TryParse(c[1].ValueKind == JsonValueKind.String ? c[1].GetString() : c[1].ToString(), out var n) ? n : fallback;

    // Every eligible guild is placed: the best in the top tier, filling each tier's groups
    // to eight guilds and carrying the remainder downward.
    void Place(LeagueState next, HashSet<long> eligible, bool byStrength)
    {
        var tiers = Tiers;
        if (tiers.Length == 0) return;
        if (byStrength)
        {
            var order = eligible.OrderByDescending(id => next.Guilds[id].Strength).ThenBy(id => id).ToList();
            var idx = 0;
            foreach (var tier in tiers)
            {
                // Each tier takes up to eight guilds per group, in strength order; with two groups
                // in the top tier the sixteen strongest go there and the seventeenth starts the
                // next tier.
                for (var i = 0; i < Groups(tier) * 8 && idx < order.Count; i++)
                {
                    var s = next.Guilds[order[idx++]];
                    s.Tier = tier; s.Group = 0; s.Place = 0;
                }
            }
            // Guilds beyond every tier's capacity get tier zero, which means unplaced.
            for (; idx < order.Count; idx++) next.Guilds[order[idx]].Tier = 0;
            return;
        }
        foreach (var g in eligible)
            if (next.Guilds[g].Tier == 0)
            {
                // Eligible guilds without a tier enter at the last tier and are then pushed down
                // by the pass below.
                next.Guilds[g].Tier = tiers[^1]; next.Guilds[g].Group = 0; next.Guilds[g].Place = 0;
            }
        // Tiers are walked top to bottom, so the overflow pushed down from one tier is ranked in
        // the next tier's pass during the same call.
        for (var i = 0; i < tiers.Length; i++)
        {
            var ranked = next.Guilds.Where(p => eligible.Contains(p.Key) && p.Value.Tier == tiers[i])
                .OrderBy(p => p.Value.Place == 0 ? int.MaxValue : p.Value.Place)
                .ThenByDescending(p => p.Value.Strength).ThenBy(p => p.Key).Select(p => p.Value).ToList();
            foreach (var s in ranked.Skip(Groups(tiers[i]) * 8))
                s.Tier = i + 1 < tiers.Length ? tiers[i + 1] : 0;
        }
    }

    // The group of the current cup a guild is drawn into.
    Group? GroupOf(long guild) => guild == 0 ? null : _state.Cup is { } cup
        ? cup.Groups.FirstOrDefault(g => g.Pairs.Any(p => p[0] == guild || p[1] == guild)) : null;

    // Each guild's score in a group: the weighted sum of the rounds it won up to the given
    // one, every drawn guild present even at zero.
    static Dictionary<long, int> Scores(Group group, int throughRound = 3)
    {
        var teams = new Dictionary<long, int>();
        // Every drawn guild gets a zero entry first, so guilds with no wins still appear; ids of
        // zero or less are empty seats.
        foreach (var p in group.Pairs) foreach (var id in p) if (id > 0) teams[id] = 0;
        foreach (var o in group.Outcomes.Where(o => o.Round <= throughRound && o.Winner > 0))
            teams[o.Winner] = teams.GetValueOrDefault(o.Winner) + GuildLeagueBracket.Weight(o.Round);
        return teams;
    }

    static GuildLeagueBracket.Pair[] Preliminary(Group group) =>
        group.Pairs.Select(p => new GuildLeagueBracket.Pair(p[0], p[1])).ToArray();

    // A guild's row: its name and badge, and once drawn into a group its tier, group,
    // score, seat and match area.
    Romsg.GuildLeagueGuildDungeonData Dungeon(long guild, Group? group, int pairIndex = -1, bool blue = true)
    {
        var row = new Romsg.GuildLeagueGuildDungeonData { GuildID = guild };
        if (pairIndex >= 0) row.Matcharea = GuildLeagueBracket.Area(pairIndex);
        if (guild == 0) return row;
        var g = _guilds.Get(guild);
        var stored = _state.Guilds.GetValueOrDefault(guild);
        row.Name = g?.Name ?? stored?.Name ?? "";
        row.Icon = new() { BackgroundType = g?.Background ?? stored?.Background ?? 0,
            IconType = g?.Icon ?? stored?.Icon ?? 0 };
        if (group is null) return row;
        var teams = Scores(group);
        row.Rank = group.Tier;
        row.RankOrder = group.Order;
        row.Score = teams.GetValueOrDefault(guild);
        var pair = group.Pairs.FindIndex(p => p[0] == guild || p[1] == guild);
        // Once the third round has settled the seat is the final place; until then it is the
        // draw slot, the blue sides first and the red ones four further on.
        row.RankNum = _state.Cup?.SettledRound >= 3 ? GuildLeagueBracket.Place(row.Score)
            : pair < 0 ? 0 : group.Pairs[pair][0] == guild ? pair + 1 : pair + 5;
        // The tier movement shows once the cup has settled.
        if (_state.Cup?.Settled == true && stored is not null)
            row.RankLift = (GuildLeagueRankLift)stored.Lift;
        // When no pair index is passed, the match area comes from the guild's own pair in the
        // group.
        if (pairIndex < 0 && pair >= 0) row.Matcharea = GuildLeagueBracket.Area(pair);
        return row;
    }

    Task MgrDataCoreAsync(GameSession s, uint msgId)
    {
        var own = s.Role is null ? null : _guilds.ForRole(s.Role.Id);
        var reply = new GetGuildLeagueMgrDataRsp { ActivityInfo = _calendar.Info(Now) };
        // Standings stay empty while the activity is not open, even if a cup is stored.
        if (_state.Cup is { } cur && reply.ActivityInfo.EStatus != GuildLeagueStatus.NotOpen)
            foreach (var g in cur.Groups)
                foreach (var id in g.Pairs.SelectMany(p => p).Where(id => id > 0))
                    reply.RankGuildInfo.Add(Dungeon(id, g));
        var group = own is null ? null : GroupOf(own.Id);
        // Callers outside a guild get an empty row instead of null.
        reply.MyGuildInfo = own is null ? new() : Dungeon(own.Id, _state.Cup is { } ? group : null);
        return s.SendGameAsync(msgId, reply);
    }

    Task InfoCoreAsync(GameSession s, uint msgId)
    {
        var own = s.Role is null ? null : _guilds.ForRole(s.Role.Id);
        var reply = new GetGuildLeagueInfoRsp { Info = new() };
        if (own is not null) reply.Info.History.AddRange(_state.Reports.Where(r => r.Guilds.Contains(own.Id))
            .OrderByDescending(r => r.Time).Take((int)Setting("GuildLeagueHistoryReportNum", GuildHold))
            .Select(r => GuildLeagueHistory.Parser.ParseFrom(r.History)));
        return s.SendGameAsync(msgId, reply);
    }

    // The paired dungeons: every pair of the caller's group, each side as a rank row.
    Task GroupInfoCoreAsync(GameSession s, uint msgId)
    {
        var own = s.Role is null ? null : _guilds.ForRole(s.Role.Id);
        var reply = new GetGuildLeagueGroupInfoRsp { EStatus = _calendar.Info(Now).EStatus };
        if (own is not null && GroupOf(own.Id) is { } grp)
            for (var i = 0; i < grp.Pairs.Count; i++)
                reply.Info.Add(new GuildLeagueMatchInfo { BlueGuild = Dungeon(grp.Pairs[i][0], grp, i),
                    RedGuild = Dungeon(grp.Pairs[i][1], grp, i) });
        return s.SendGameAsync(msgId, reply);
    }

    // Idle once the sweep for this clock value has run and no sweep or settlement is in flight.
    internal bool Idle(long at) => _lastSweep == at && !_sweeping && !_settling;

    // Once per clock value: when a fight is live or settlement work is due, a sweep is
    // posted to the runtime rather than run here.
    public void Tick(GameTime _)
    {
        var now = Now;
        // A tick on the same clock value as the last sweep does nothing, so each clock value
        // yields at most one posted sweep.
        if (_sweeping || now == _lastSweep) return;
        _lastSweep = now;
        var live = _matches.Count > 0;
        // The due checks are taken here and again on the runtime, because state can change between
        // posting and running; the second check decides whether reconciliation actually runs.
        var settlementDue = !_settling && (RegistrationDue(now) is not null || SettlementDue(now)
            || ElitesDue(now));
        if (!live && !settlementDue) return;
        _sweeping = true;
        _loop.PostRuntime(async () =>
        {
            // The flag is cleared before any await so that a later tick can post the next sweep
            // while this one is still working.
            _sweeping = false;
            if (live) await BattleClockAsync(now);
            if (!_settling && (RegistrationDue(now) is not null || SettlementDue(now)
                || ElitesDue(now)))
                await ReconcileAsync();
        }, "guild league sweep");
    }

    // Due means the current tournament is not registered yet and its final has not ended.
    GuildLeagueCalendar.Tournament? RegistrationDue(long now)
    {
        var current = _calendar.Current(now);
        // Nothing is due when there is no current tournament, when its final has ended, or when
        // this index is already registered for the running season; an index of zero or less counts
        // as registered whatever the season.
        return current is not { } t || _state.Index >= t.Index && (_state.Season == _seasons.SeasonId
            || _state.Index <= 0) || now >= t.Final.End ? null : t;
    }

    bool SettlementDue(long now)
    {
        if (_matches.Values.Any(m => m.Ended && !m.Committed)) return true;
        if (_state.Cup is not { } cup) return false;
        if (cup.Groups.Any(g => g.Outcomes.Any(o => !o.Rewarded || !o.AuctionDone))) return true;
        // After the third round only the cup's own settlement is pending; before it, settlement is
        // due once the next unsettled round's window has ended, e.g. SettledRound 1 waits for
        // round 2's end.
        return cup.SettledRound >= 3 ? !cup.Settled : now >= cup.Round(cup.SettledRound + 1).End;
    }

    // One locked pass, in an order a restart cannot skip: registration, ended matches,
    // closed rounds, elite rosters and mail, owed rewards, then the cup's settlement.
    internal async Task ReconcileAsync()
    {
        // Registration comes first, so a newly registered cup is the one the later steps work on.
        using var _ = await EnterAsync("reconcile");
        try
        {
            var now = Now;
            if (RegistrationDue(now) is { } registration) await RegisterAsync(registration);
            // The snapshot lets commits change the match collection during the loop.
            foreach (var m in _matches.Values.Where(m => m.Ended && !m.Committed).ToArray()) await CommitMatchAsync(m);
            await CloseRoundsAsync(now);
            await ElitesAsync(now);
            await RewardPendingAsync();
            // The cup is settled only after every round and reward step before it has run.
            if (_state.Cup is { Settled: false, SettledRound: >= 3 }) await SettleCupAsync();
        }
        finally { _gate.Release(); }
    }

    // Operator command: registers the current tournament, or the next one when the current
    // one is already registered.
    internal async Task<string> RegisterNowAsync()
    {
        var now = Now;
        // The current tournament is used only while it is still unregistered; otherwise the next
        // one is chosen.
        var id = _calendar.Current(now) is { } c && _state.Index < c.Index ? c : _calendar.Next(now);
        using var _ = await EnterAsync("gm register");
        try
        {
            if (_state.Index >= id.Index && _state.Season == _seasons.SeasonId)
                return $"Tournament {id.Index} is already registered.";
            await RegisterAsync(id);
            return $"Tournament {id.Index} registered: {_state.Cup.Groups.Count} groups.";
        }
        finally { _gate.Release(); }
    }

    // Two elite duties: the mail to guilds whose roster is short, sent once before the first
    // round window, and the roster refill each time a new round window opens.
    bool ElitesDue(long now) => FillDue(now) != 0 || MailDue(now);
    int FillDue(long now)
    {
        // Refills apply only to an unsettled cup that belongs to the tournament now on the
        // calendar.
        if (_state.Cup is not { Settled: false } cup || _calendar.Current(now) is not { } t || t.Index != cup.Index) return 0;
        var window = GuildLeagueCalendar.OpenRound(t, now);
        // The pair of cup index and round window makes each window's refill run once per cup.
        return window > 0 && _filledRound != (cup.Index, window) ? window : 0;
    }

    bool MailDue(long now) => _state.Cup is { Settled: false } mailCup && _mailedCup != mailCup.Index
        && mailCup.Windows.Length != 0
        && now >= mailCup.Windows[0] - Setting("GuildLeagueEliteSettingMailTime", 2 * 3600L)
        && now < mailCup.Windows[0];
    IEnumerable<long> CupGuilds(Cup cup) => cup.Groups.SelectMany(g => g.Pairs).SelectMany(p => p).Where(id => id > 0).Distinct();

    async Task ElitesAsync(long now)
    {
        if (MailDue(now) && _state.Cup is { } mailCup)
        {
            await EliteMailAsync(mailCup);
            // The cup is marked as mailed only after the mail commits, so a failure means it is
            // retried on a later pass.
            _mailedCup = mailCup.Index;
        }
        if (FillDue(now) is > 0 and var round && _state.Cup is { } cup)
        {
            foreach (var id in CupGuilds(cup)) await FillElitesAsync(id);
            _filledRound = (cup.Index, round);
        }
    }

    // Fills a guild's elite roster from its non-temporary members, limited to the configured
    // positions when any are set.
    Task<int> FillElitesAsync(long guild)
    {
        var positions = SettingArray("GuildLeagueMainSceneNeedPosition");
        return _guildService.FillLeagueElitesAsync(guild, m => !Temporary(m)
            && (positions.Length == 0 || positions.Contains(m.Official)));
    }

    // Tells the members with the right in every cup guild whose elite roster is short.
    async Task EliteMailAsync(Cup cup)
    {
        var template = (int)Setting("GuildLeagueEliteSettingMailID", 1125);
        var floor = Setting("GuildLeagueEliteNum", 40);
        var recipients = new List<long>();
        foreach (var id in CupGuilds(cup))
            if (_guilds.Get(id) is { } g && GuildService.LeagueElites(g).Count < floor)
                recipients.AddRange(g.Members.Keys.Where(role => _guildService.HasRight(g, role, 20)
                    && _roles.Get(role) is not null));
        if (recipients.Count == 0) return;
        using (await _mail.LockRecipientsAsync(recipients))
        {
            var plan = _roles.NewTransaction();
            foreach (var role in recipients)
                _mail.QueueTemplateLocked(role, $"guild-league:{cup.Index}:elite-setting:{role}",
                    template, [], plan);
            await _roles.CommitAsync(plan, "guild-league/elite-mail");
        }
        // A failed notice is logged and does not undo the committed mail.
        foreach (var role in recipients) try { await _mail.NotifyRecipientAsync(role); }
            catch (Exception ex) { _log.LogWarning(ex, "Guild League elite mail notice deferred for {Role}", role); }
    }

    // Operator command: refills the calling guild's elite roster at once.
    async Task<string> FillNowAsync(GameSession s)
    {
        if (s.Role is not { } || _guilds.ForRole(s.Role.Id) is not { } g) return "You are not in a guild.";
        var added = await FillElitesAsync(g.Id);
        return $"Elite roster of {g.Name}: {added} added, {GuildService.LeagueElites(_guilds.Get(g.Id)!).Count} in total.";
    }

    // `GuildLeagueSceneID` is [main, sub]; the fallbacks apply when the setting is missing.
    public long MainScene => SceneOf(0, 2210101);
    public long SubScene => SceneOf(1, 2220101);

    long SceneOf(int index, long fallback) =>
        _data.Table("GuildSettingConfig").TryGetValue("GuildLeagueSceneID", out var v)
        && v.TryGetProperty("_kValue", out var a) && a.ValueKind == JsonValueKind.Array && a.GetArrayLength() > index
        && LansaNix.Server.Data.GameData.Number(a[index]) is { } n ? (long)n : fallback;

    internal IReadOnlyCollection<Match> Matches => _matches.Values;
    // A fixture's key: the cup's index keeps an earlier cup's matches apart from the current one's.
    static string MatchKey(int index, int round, int tier, int order, int pair) => $"{index}:{round}:{tier}:{order}:{pair}";

    (Match Match, Field Field)? Locate(GameSession s)
    {
        if (s.InstanceId == 0) return null;
        foreach (var m in _matches.Values)
        {
            if (m.Main.Room?.Id == s.InstanceId) return (m, m.Main);
            if (m.Sub.Room?.Id == s.InstanceId) return (m, m.Sub);
        }
        return null;
    }
    long GuildOf(GameSession s) => s.Role is null ? 0 : s.Guild is { GuildId: > 0 } g ? g.GuildId : _guilds.ForRole(s.Role.Id)?.Id ?? 0;

    // The gameplay hooks the league's rooms need.
    void HookBattle()
    {
        _scene.Loaded.Add(LoadedAsync);
        _scene.Leaving.Add(LeavingAsync);
        _combat.PlayerDied.Add(DiedAsync);
        // League rooms answer the revive info themselves.
        _combat.ReviveInfoOwners.Add(s => Locate(s) is not null);
        _combat.PvpDealtAsync.Add(PvpAsync);
        _combat.HealedAsync.Add(HealedAsync);
        _combat.EventDamageRecorded.Add(MonsterDamagedAsync);
        _combat.Killed.Add(MonsterKilledAsync);
    }

    // Entry into either league scene: the fixture is found by who is asking, and a player
    // already in one field of it may switch to the other.
    public async Task<bool> TryEnterAsync(GameSession s, Romsg.EnterDungeonReq req)
    {
        if (req.SceneEntry != MainScene && req.SceneEntry != SubScene) return false;
        // Refused when already inside another instance, or already on the scene asked for.
        var result = EntryError(s, req.SceneEntry, out var found);
        var current = Locate(s);
        // A player inside any instance other than this fixture's fields is refused; switching
        // fields within the same fixture is allowed.
        if (result == 0 && s.InstanceId != 0 && (current is not { } loc || loc.Match != found!.Value.Item1)) result = 7107;
        // Asking for the scene the player is already on is refused as well.
        if (result == 0 && current is { Field.Scene: var scene } && scene == req.SceneEntry) result = 7107;
        if (result != 0) { await s.SendGameAsync(DungeonService.Enter, new Romsg.EnterDungeonRsp { Result = result }); return true; }

        var (match, field) = found!.Value;
        var guild = GuildOf(s);
        bool admitted;
        if (field.Room is { Closed: false } room) admitted = _instances.AddParticipant(room, s, current is not null);
        else
        {
            // A fresh room clears the previous room's actors and hitters, and for the main field
            // also its boss.
            field.Room = _instances.Create(field.Scene, [s]);
            field.Actors.Clear();
            field.Hitters.Clear();
            if (field == match.Main) match.Boss = null;
            admitted = true;
        }
        if (!admitted) { await s.SendGameAsync(DungeonService.Enter, new Romsg.EnterDungeonRsp { Result = 82 }); return true; }
        await s.SendGameAsync(DungeonService.Enter, new Romsg.EnterDungeonRsp());

        var priorFaction = s.EventFaction;
        // The faction is set before entry so the room sees the right camp; it is restored if entry
        // throws.
        s.EventFaction = match.Camp(guild);
        if (current is not null) _switching.Add(s);
        bool entered;
        try { entered = await _instances.EnterAsync(field.Room, s, 0); }
        catch { s.EventFaction = priorFaction; throw; }
        finally { _switching.Remove(s); }
        if (!entered)
        {
            // After a failed entry the faction follows whatever league field the player is still
            // in, or goes back to zero.
            s.EventFaction = Locate(s) is { } back ? back.Match.Camp(guild) : 0;
            return true;
        }
        Enlist(field, s, guild);
        await SpawnAsync(match, field);
        return true;
    }
}
