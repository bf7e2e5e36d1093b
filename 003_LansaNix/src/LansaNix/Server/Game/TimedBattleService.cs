/*
 * Keeps the live state of each timed Battle Royale match and answers its players. NewRun builds a
 * ChickenRun for a match: a random generator seeded from the room id, team-local indexes per
 * player, and an opening stage. Requests first resolve the session to its match through _active
 * and Chicken(). Each change is then made inside RunMatchTransitionAsync, which re-checks the
 * stage because the match may have moved on in the meantime. After a change, the code pushes state
 * to the players still in the room: whole-team round syncs, landing picks, and HUD or base-info
 * broadcasts. ChickenLoadedAsync resends all of this state when a client finishes loading the map.
 */
using System.Text.Json;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;

namespace LansaNix.Server.Game;

/// <summary>TP 吃鸡 - the timed Battle Royale, its lone tick acting on every running match.</summary>
public sealed partial class TimedBattleService : IGameTicker
{
    /// <summary>
    /// Message id for the per-player round sync. ChickenLoadedAsync also removes it from
    /// session.Synced, so a reloaded client receives the full round again.
    /// </summary>
    public const uint RoundSync = 5036; // the per-match dungeon state
    public const uint SelectCareer = 82622;
    public const uint SelectPosition = 82623;
    public const uint PositionNotify = 82630;
    public const uint TeamPositionNotify = 82676;
    // Extend-info attrs naming the player an item drop belongs to
    private const int AttrChickenPlayerId = 1200;
    private const int AttrChickenPlayerName = 1201;
    private const long ChickenScene = 2240101; // Battle Royale's own zone

    public const uint AdventureSelect = 83421; // a choice for the current card
    public const uint AdventureRefresh = 83422; // re-roll the offered cards
    public const uint AdventureSync = 5039; // the player's cards, tools and offer
    private const int MagicDie = 15000301;
    private const int AdventureEvent = 10001;
    private const int RefreshPay = 3;
    private const int CardGiveBuff = 203;
    private const int CardGainItem = 326;
    private const int CardUpgradeAll = 338;

    private const float DieX = 426f, DieZ = 415f, DieRadius = 400f;
    private const int DiePerPlayers = 10;
    private const int MinDice = 2;

    public const uint SelectFollow = 82628;
    public const uint FollowNotify = 82673;
    public const uint InviteFollowNotify = 82674;
    private const long InviteCdSec = 5;
    private const int FollowChainLimit = 10;

    public const uint InsertItem = 82625; // validates, writes the slot
    public const uint UseItem = 82626; // routes to what the item does
    public const uint DiscardItem = 82627;
    public const uint PickupItem = 82631;
    public const uint PickupAll = 82632;
    public const uint PickupNotify = 82642;

    public const uint ItemUpgrade = 82678;
    public const uint ItemUpgradeAll = 82679;

    /// <summary>
    /// Base for chest uids. The rift uids at RiftUidBase sit 5 × 2^45 below it, so the two ranges
    /// stay apart.
    /// </summary>
    private const long ChestUidBase = 1L << 48;

    private long _chestSerial;

    /// <summary>
    /// Bar slots are keyed 0..9. Round copies whatever keys the skill, item and equip bars hold.
    /// </summary>
    private const int MaxBarSlot = 10; // skill/item bar slots 0..9
    private const int EquipmentType = 3;

    private const int ItemTypeItem = 1;
    private const int ItemTypeSkill = 2;
    private const int ItemTypeEquip = 3;
    private const int ItemTypeCard = 5;

    public const uint ForceDead = 82641;
    public const uint StartRevive = 82650;
    public const uint Relife = 82661;
    public const uint RelifeOther = 82662;
    public const uint RelifeNotify = 82663;
    public const uint RevivingNotify = 82680;

    internal const int CustomCareer = 5000007;
    internal const int CustomClothQuality = 5000006;
    internal const int CustomShopSign = 5000008;
    internal const int CustomAdventureSign = 5000009;
    internal const int CustomAmbulanceSign = 5000010;
    internal const int CustomEmoji = 4000003;
    internal const int CustomCamera = 1002;
    private const int ClothesSubType = 303;

    public const uint EmojiPlay = 83304;
    private const long DefaultBubbleSeconds = 3;
    private const int ErrTooFrequent = 1211;

    public const uint OpenPanel = 82672;
    public const uint DungeonShop = 82334;
    private const int ChickenShopType = 8;
    private const int KafraShop = 15000054;
    private const int EquipmentMerchant = 15000060;

    public const uint ChangeWatch = 82640;
    public const uint WatchNotify = 82675;

    private const float WatchViewSlack = 6.0f;
    private const long AutoWatchMs = 10_000;
    private const long WatchSwitchMs = 1_500;

    public const uint StartMatch = 82681;
    public const uint CancelMatch = 82682;

    public const uint Ready = 82637;
    public const uint ReadyNotify = 82636;
    public const uint MatchStartNotify = 82638;

    public const uint ChickenResult = 82633;

    public const uint DragonClaim = 84071;
    public const uint DragonSettle = 84074;
    public const uint OnePieceInfo = 83351;
    public const uint OnePieceMap = 83350;

    private const int ChickenEntry = 2;
    private const int DragonEntry = 6;

    private readonly GameData _data;
    private readonly TimedTodoSchedule _schedule;
    private readonly TestingSwitches _testing;
    private readonly TimeProvider _time;
    private readonly RoleStore _roles;
    private readonly AccountStore _accounts;
    private readonly CharacterService _character;
    private readonly FunctionService _functions;
    private readonly AwardService _awards;
    private readonly TaskService _tasks;
    private readonly InstanceService _instances;
    private readonly SceneService _scene;
    private readonly WorldData _worldData;
    private readonly MonsterService _monsters;
    private readonly CombatService _combat;
    private readonly BuffService _buffs;
    private readonly SkillService _skills;
    private readonly World _world;
    private readonly ServerOptions _options;
    private readonly SessionRegistry _sessions;
    private readonly TeamService _teams;
    private readonly LifeJobService _life;
    private readonly GameLoop _loop;
    private readonly PraiseService _praise;
    private readonly ILogger<TimedBattleService> _log;

    public const uint MatchPlayerNum = 82677;

    // === 龙之试炼 (BattleRoyale 0210) ==========================================
    private const int DragonScene = 3010303;
    private const int DragonBoss = 16340001;
    private const int DragonSoul = 16340007;
    private const int DragonSoulSkill = 16340501;
    private const long DragonPrepareSeconds = 30;
    private const long DragonBossSeconds = 90;
    private const long DragonBossPoint = 25;
    private const int ScoreKill = 42010, ScoreBossFirst = 42017, ScoreBossLast = 42018;
    private const int ScoreBossDamage = 42019, ScoreSoul = 42020;
    private const int CampScoreVar = 304, SoulCarrierVar = 925;
    private const int RiftExtraRestrict = 1020;
    private const long RiftFightMilliseconds = 180_000;
    private const int RiftRoundSeconds = 7200;
    private const long StarNpcInfo = 4_900_700;
    private const int RiftOpenChat = 9001;
    private const int RiftClosedChat = 9002;
    private const uint SystemBroadcast = 1022;
    /// <summary>
    /// Rift uids grow from this base through _riftSeq. The shift of 45 keeps them under the chest
    /// base of 1L &lt;&lt; 48.
    /// </summary>
    private const long RiftUidBase = 3L << 45; // off the chicken chests' 1L << 48
    private long _riftSeq;
    private bool _riftResolved;

    private ChickenRun NewRun(Match match)
    {
        // `>>` binds tighter than `^`, so the seed is Id ^ (Id >> 32), cut to its low 32 bits. For
        // Id = 0x1_0000_0005 that is 0x1_0000_0004 → seed 4. The same room always replays the same
        // random sequence.
        var run = new ChickenRun { Rng = new Random((int)(match.Room!.Id ^ match.Room.Id >> 32)) };
        // Players are grouped by faction, and each team's TeamIndex restarts at 0, following the
        // order of match.Players.
        foreach (IGrouping<int, GameSession> team in match.Players.GroupBy(p => match.Faction[p]))
        {
            int index = 0;
            foreach (GameSession player in team)
            {
                run.Players[player] = new ChickenPlayer { TeamIndex = index++ };
            }
        }
        long now = NowMs();
        // Stage 0 lasts 13,000 ms plus StageMs[0] from now. The extra 13 s is added only to this
        // first stage.
        SetStage(run, 0, now, now + 13_000 + ChickenRules.StageMs[0]);
        return run;
    }

    private long NowMs() => _time.GetUtcNow().ToUnixTimeMilliseconds();

    private static void SetStage(ChickenRun run, int stage, long start, long end)
    {
        run.Stage = stage;
        run.StageStartMs = start;
        run.StageEndMs = end;
    }

    /// <summary>The session's running, unsettled match, if the session is inside its room.</summary>
    private (Match Match, ChickenRun Run, ChickenPlayer Me)? Chicken(GameSession session)
    {
        // Every condition must hold: the session has an active match that has a run, is unsettled,
        // and has an open room. The session must also stand in that room's instance and be one of
        // the run's players. Otherwise the request is treated as outside a match.
        if (_active.TryGetValue(session, out Match? match) && match.Chicken is { } run && !match.Settled
            && match.Room is { Closed: false } room && session.InstanceId == room.Id
            && run.Players.TryGetValue(session, out ChickenPlayer? me))
        {
            return (match, run, me);
        }
        return null;
    }

    private IEnumerable<GameSession> Team(Match match, int faction) =>
        match.Players.Where(p => match.Faction[p] == faction);

    /// <summary>
    /// A player counts as in the room only while this match is still their active one, they have
    /// finished loading, and their instance id equals the room's. Anyone who left or is mid-load is
    /// skipped by every broadcast.
    /// </summary>
    private IEnumerable<GameSession> InRoom(Match match) =>
        match.Players.Where(p => ReferenceEquals(_active.GetValueOrDefault(p), match) && match.Loaded.Contains(p)
            && match.Room is { } room && p.InstanceId == room.Id);

    /// <summary>
    /// Yields null both for an unknown career id and for a row whose IsShow is not 1. A hidden
    /// career therefore can't be selected and gives no attributes or skills.
    /// </summary>
    private JsonElementRow? CareerRow(int career) =>
        _data.Row("EatChickenGameCareer", career) is { } row && new EatChickenGameCareer(row).IsShow == 1
            ? new JsonElementRow(row)
            : null;

    private JsonElement? ItemRow(int entry) => _data.Row("EatChickenItemConfig", entry);

    /// <summary>The career's job attributes plus those of every worn item, once the match has begun.</summary>
    private IReadOnlyList<(long, double)>? MatchAttributes(GameSession session)
    {
        // Returns null before stage 1, for a player without a career, or when the career row is
        // hidden or missing. The caller then falls back to its normal attribute path.
        if (!_active.TryGetValue(session, out Match? match) || match.Chicken is not { Stage: >= 1 } run
            || !run.Players.TryGetValue(session, out ChickenPlayer? me) || me.Career == 0
            || CareerRow(me.Career) is not { } career)
        {
            return null;
        }
        // The list starts from the career's job attributes. Each worn item appends its own pairs
        // without merging, so two items with the same attribute id add two entries.
        List<(long, double)> attributes = [.. GameData.Pairs(career.Row, "_iJobAttr")];
        foreach (long uid in me.EquipBar.Values)
        {
            // An equip slot whose uid is no longer in the pack, or whose item has no config row,
            // is skipped rather than failing.
            if (me.Pack.TryGetValue(uid, out ChickenItem item) && ItemRow(item.Entry) is { } row)
            {
                attributes.AddRange(GameData.Pairs(row, "_kAttribute"));
            }
        }
        return attributes;
    }

    /// <summary>Whether the skill is allowed in the match; null outside a begun match.</summary>
    private bool? MatchSkillRule(GameSession session, int skillId)
    {
        // Null here means "no match rule applies", so the caller's usual skill rules stay in
        // force. False means "in a match, and this skill is not allowed".
        if (!_active.TryGetValue(session, out Match? match) || match.Chicken is not { Stage: >= 1 } run
            || !run.Players.TryGetValue(session, out ChickenPlayer? me) || me.Career == 0
            || CareerRow(me.Career) is not { } career)
        {
            return null;
        }
        // The session's current basic attack is always allowed, checked before any career data.
        if (skillId == _skills.CurrentAttack(session))
        {
            return true;
        }
        // The three career-row skill fields are accepted in turn. A field holding 0 only matches a
        // skillId of 0.
        foreach (string field in new[] { "_iNormalSkillId", "_iTalentSkillId", "_iDefaultSkillId" })
        {
            if (GameData.Int(career.Row, field) == skillId)
            {
                return true;
            }
        }
        if (ChickenRules.CareerSkill.GetValueOrDefault(me.Career) == skillId)
        {
            return true;
        }
        // Finally, a skill is allowed if an item on the skill bar grants it. Bar uids missing from
        // the pack are ignored.
        foreach (long uid in me.SkillBar.Values)
        {
            if (me.Pack.TryGetValue(uid, out ChickenItem item) && ItemRow(item.Entry) is { } row
                && new EatChickenItemConfig(row).Skill == skillId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>The lowest shown career no teammate holds yet, else the lowest shown career.</summary>
    private int DefaultCareer(Match match, ChickenRun run, GameSession player)
    {
        // The set includes the player's own career, and includes 0 for teammates who have none
        // yet.
        HashSet<int> taken = Team(match, match.Faction[player]).Select(p => run.Players[p].Career).ToHashSet();
        int[] shown =
        [
            .. _data.Table("EatChickenGameCareer").Values
                .Where(row => new EatChickenGameCareer(row).IsShow == 1)
                .Select(row => (int)new EatChickenGameCareer(row).Id)
                .Order(),
        ];
        // Example: shown careers [1, 2, 3] with taken {0, 1} gives 2; with all three taken it
        // falls back to 1. With no shown careers the result is 0.
        return shown.FirstOrDefault(id => !taken.Contains(id), shown.FirstOrDefault());
    }

    public async Task SelectCareerAsync(GameSession session, Romsg.SelectRoleCareerReq req)
    {
        // The result stays 82 when the session is not in a running match or the career row is
        // rejected. It becomes 28 only when the stage is wrong or the match has settled.
        int result = 82;
        if (Chicken(session) is { } found)
        {
            (Match match, ChickenRun run, ChickenPlayer me) = found;
            await RunMatchTransitionAsync(match, "chicken career", async () =>
            {
                // The stage is re-checked inside the transition because Chicken() ran before it,
                // and the match may have left stage 0 or settled in between.
                if (match.Settled || run.Stage != 0)
                {
                    result = 28;
                    return;
                }
                if (CareerRow(req.Career) is null)
                {
                    return;
                }
                me.Career = req.Career;
                result = 0;
                // The whole team is resynced, so teammates see the new career and DefaultCareer
                // sees it as taken.
                await SyncTeamAsync(match, match.Faction[session]);
            });
        }
        // Exactly one response is always sent. It echoes the requested career only on success, and
        // 0 otherwise.
        await session.SendGameAsync(SelectCareer, new Romsg.SelectRoleCareerResp
        {
            Result = result, Career = result == 0 ? req.Career : 0,
        });
    }

    public async Task SelectPositionAsync(GameSession session, Romsg.SelectRolePositionReq req)
    {
        int result = 82;
        if (Chicken(session) is { } found)
        {
            (Match match, ChickenRun run, ChickenPlayer me) = found;
            await RunMatchTransitionAsync(match, "chicken landing", async () =>
            {
                // Landing picks are accepted only in stage 2; at any other stage the result is 28.
                if (match.Settled || run.Stage != 2)
                {
                    result = 28;
                    return;
                }
                // Both coordinates must lie in 20..830 inclusive, and the single point (392, 56)
                // is refused. A refused pick keeps result 82.
                if (req.PositionX is < 20 or > 830 || req.PositionY is < 20 or > 830
                    || (req.PositionX == 392 && req.PositionY == 56))
                {
                    return;
                }
                me.LandX = req.PositionX;
                me.LandZ = req.PositionY;
                me.LandChosen = true;
                // Each accepted pick, repeats included, takes the next run-wide order. A player
                // who picks again moves behind everyone who picked before.
                me.PickOrder = ++run.PickOrder;
                result = 0;
                // The success reply is sent inside the transition, before the fan-out. The failure
                // reply further down only fires when result is non-zero, so the picker never gets
                // two replies.
                await session.SendGameAsync(SelectPosition, new Romsg.SelectRolePositionResp
                {
                    Result = 0, PositionX = req.PositionX, PositionY = req.PositionY,
                });
                await SendPickAsync(match, run, session);
            });
        }
        if (result != 0)
        {
            await session.SendGameAsync(SelectPosition, new Romsg.SelectRolePositionResp { Result = result });
        }
    }

    private static Romsg.SelectRolePositionNotify.Types.SelectRolePositionInfo PickInfo(
        Match match, ChickenRun run, GameSession player)
    {
        ChickenPlayer me = run.Players[player];
        return new Romsg.SelectRolePositionNotify.Types.SelectRolePositionInfo
        {
            RoleId = match.Participants[player].Id, PositionX = me.LandX, PositionY = me.LandZ,
            OpId = me.PickOrder, PlayerNum = 1,
        };
    }

    /// <summary>Every present player's chosen landing, to the given sessions.</summary>
    private static async Task SendPicksAsync(Match match, ChickenRun run, IEnumerable<GameSession> to)
    {
        var notify = new Romsg.SelectRolePositionNotify();
        // Only players who chose a landing and are not absent are listed. An empty list sends
        // nothing.
        foreach (GameSession player in match.Players.Where(p => run.Players[p].LandChosen && !match.Absent.Contains(p)))
        {
            notify.Infos[match.Participants[player].Id] = PickInfo(match, run, player);
        }
        if (notify.Infos.Count == 0)
        {
            return;
        }
        await RoleFanout.EachAsync(to, p => p.SendGameAsync(PositionNotify, notify));
    }

    /// <summary>The picker's team gets the single delta, everyone else in the room the full list.</summary>
    private async Task SendPickAsync(Match match, ChickenRun run, GameSession picker)
    {
        // The room is captured once, so both fan-outs work from the same set even if players leave
        // in the middle.
        GameSession[] room = [.. InRoom(match)];
        int faction = match.Faction[picker];
        var delta = new Romsg.SelectRolePositionNotify();
        delta.Infos[match.Participants[picker].Id] = PickInfo(match, run, picker);
        // The picker's own team, picker included, gets a one-entry delta on TeamPositionNotify.
        // Everyone else in the room gets the full pick list on PositionNotify.
        await RoleFanout.EachAsync(room.Where(p => match.Faction[p] == faction),
            p => p.SendGameAsync(TeamPositionNotify, delta));
        await SendPicksAsync(match, run, room.Where(p => match.Faction[p] != faction));
    }

    private Romsg.RoundDungeonInfo Round(Match match, ChickenRun run, GameSession player)
    {
        ChickenPlayer me = run.Players[player];
        long now = NowMs();
        var info = new Romsg.RoundDungeonInfo
        {
            TeamId = match.Faction[player], CareerId = me.Career,
            FreeRelifeCountLeft = me.FreeRelifeLeft, PackWeight = Weight(me),
        };
        // One entry is built per teammate, the player included, keyed by participant id. The
        // position is cloned so later moves don't alter the message.
        foreach (GameSession member in Team(match, match.Faction[player]))
        {
            ChickenPlayer mate = run.Players[member];
            long guid = match.Participants[member].Id;
            var entry = new Romsg.RoundTeamMemberInfo
            {
                MemberGuid = guid, Career = mate.Career, State = mate.State, TeamIndex = mate.TeamIndex,
                InAreaId = 0,
                Pos = member.Position?.Clone() ?? new Romsg.Vec3(),
            };
            // attr 101 is the max HP, 2000 the current one (0 once dead)
            if (member.Progress != null && member.Role != null)
            {
                StatSheet stats = _character.Stats(member);
                entry.BattleAttr[101] = stats[101];
                entry.BattleAttr[2000] = member.Dead ? 0 : stats[2000];
            }
            else
            {
                entry.BattleAttr[101] = 0;
            }
            info.TeamMemberInfo[guid] = entry;
        }
        // Only cooldowns still running at this moment are sent. Expired entries stay in ItemCd but
        // are left out of the message.
        foreach ((int entry, long nextUse) in me.ItemCd)
        {
            if (nextUse > now)
            {
                info.ItemCdExpireTime[entry] = nextUse;
            }
        }
        var ext = new Romsg.ChickenDungeonInfo
        {
            ChickenOpenTime = run.BattleStartMs,
        };
        // Each map gets a zero entry at key 0 first. A real bar slot 0 then overwrites it in the
        // loops below.
        ext.Skills[0] = 0;
        ext.Items[0] = 0;
        ext.Equips[0] = 0;
        foreach ((int slot, long skill) in me.SkillBar)
        {
            ext.Skills[slot] = skill;
        }
        foreach ((int slot, int item) in me.ItemBar)
        {
            ext.Items[slot] = item;
        }
        foreach ((int slot, long uid) in me.EquipBar)
        {
            ext.Equips[slot] = uid;
        }
        // Identity cards are copied as stored, keyed by their long slot.
        foreach ((long slot, long card) in me.IdentityCards)
        {
            ext.IdentityCards[slot] = card;
        }
        info.ExtendInfo = new Romsg.RoundDungeonExtendInfo { ChickenDungeonInfo = ext };
        // the empty entry always ships alongside the real pack
        info.PackInfos[0] = Wire(new ChickenItem(0, 0, 0));
        // Pack items are keyed by their guid, so the empty entry above only ever shares key 0 with
        // an item whose guid is 0.
        foreach (ChickenItem item in me.Pack.Values)
        {
            info.PackInfos[item.Guid] = Wire(item);
        }
        return info;
    }

    private static Romsg.ItemBaseInfo Wire(ChickenItem item, int? stack = null)
    {
        var info = new Romsg.ItemBaseInfo
        {
            ItemGuid = item.Guid, ItemEntry = item.Entry, Stack = stack ?? item.Stack,
            ItemBindInfo = new Romsg.ItemBindInfo(),
        };
        info.ItemInfos[AttrChickenPlayerId] = new Romsg.ItemAttrValue { LongVal = item.OwnerId };
        if (item.OwnerName.Length > 0)
        {
            info.ItemInfos[AttrChickenPlayerName] = new Romsg.ItemAttrValue { StrVal = item.OwnerName };
        }
        return info;
    }

    private async Task SyncRoundAsync(Match match, ChickenRun run, GameSession player)
    {
        // No sync is sent to a player without a role or outside the room. Their round arrives
        // through ChickenLoadedAsync once they load.
        if (player.Role is null || !InRoom(match).Contains(player))
        {
            return;
        }
        await CharacterService.SyncAsync(player, RoundSync, Round(match, run, player));
        // The look refresh follows the round sync, so the client already has the round when the
        // appearance arrives.
        await RefreshLookAsync(match, run, player);
    }

    /// <summary>
    /// Without a run nothing is sent. Otherwise every team member, present or not, goes through
    /// SyncRoundAsync, which itself drops those not in the room.
    /// </summary>
    private Task SyncTeamAsync(Match match, int faction) =>
        match.Chicken is { } run
            ? RoleFanout.EachAsync(Team(match, faction), player => SyncRoundAsync(match, run, player))
            : Task.CompletedTask;

    /// <summary>
    /// The match's base info: team layout, the current stage and its timing, and the HUD and
    /// zone counters.
    /// </summary>
    private Romsg.DungeonBaseInfoNotify ChickenBaseInfo(Match match, ChickenRun run)
    {
        var init = new Romsg.ChickenInitData
        {
            TeamCount = match.TeamCount, TeamMemberCount = match.TeamSize,
            MatchEntry = ChickenEntry,
        };
        foreach (GameSession player in match.Players)
        {
            init.PlayerToTeamId[match.Participants[player].Id] = match.Faction[player];
        }

        var notify = new Romsg.DungeonBaseInfoNotify
        {
            DungeonEntry = match.Room!.SceneEntry, DungeonId = match.Room.Id,
            Stage = Math.Max(0, run.Stage),
            InitData = new Romsg.DungeonInitData { ChickenInitData = init },
            ChangeType = Romsg.DungeonBaseInfoNotify.Types.eChangeType.All,
            StageModuleData = new Romsg.DungeonStageModuleData
            {
                MapState = Math.Max(0, run.Stage), Stage = Math.Max(0, run.Stage),
                StageStartTime = run.StageStartMs, StageEndTime = run.StageEndMs,
                MapStateStartTime = run.StageStartMs, MapStateEndTime = run.StageEndMs,
            },
        };
        notify.Vars.AddRange(HudVars(match, run));
        notify.Vars.AddRange(ZoneVars(run));
        return notify;
    }

    private static Romsg.DungeonVar Var(int id, params long[] values)
    {
        var variable = new Romsg.DungeonVar { VarId = id };
        // Every value passed is appended in order to the variable's Vi64 list.
        variable.Vi64.Add(values);
        return variable;
    }

    /// <summary>
    /// The per-match HUD counters (当前存活人数 701, 当前存活队伍数 702, 参赛人数 704,
    /// 参赛队伍数 705, 战斗开始时间 707) keyed by DungeonVar id.
    /// </summary>
    private IEnumerable<Romsg.DungeonVar> HudVars(Match match, ChickenRun run)
    {
        // Alive means neither absent nor fallen. Var 702 counts the distinct factions among those
        // players, while 704 and 705 count every participant and every team.
        GameSession[] alive = [.. match.Players.Where(p => !match.Absent.Contains(p) && !match.Fallen.Contains(p))];
        yield return Var(701, alive.Length);
        yield return Var(702, alive.Select(p => match.Faction[p]).Distinct().Count());
        yield return Var(704, match.Players.Length);
        yield return Var(705, match.TeamCount);
        if (run.BattleStartMs > 0)
        {
            // The value is in seconds: (BattleStartMs + 180,000) / 1000. For example,
            // BattleStartMs = 1,000,000 gives 1,180. It is sent only once BattleStartMs is set.
            yield return Var(707, (run.BattleStartMs + RiftFightMilliseconds) / 1000);
        }
    }

    private async Task BroadcastVarsAsync(Match match, IEnumerable<Romsg.DungeonVar> vars)
    {
        var notify = new Romsg.DungeonEventNotify
        {
            DungeonEntry = match.Room!.SceneEntry,
            EventType = Romsg.DungeonEventType.DungeonEventDungeonVarChange,
        };
        notify.Vars.AddRange(vars);
        // An empty var list sends nothing. HudVars always yields at least four vars, but ZoneVars
        // or other callers may yield none.
        if (notify.Vars.Count > 0)
        {
            // Message 30404 carries the var changes. Only players in the room receive it.
            await RoleFanout.EachAsync(InRoom(match), player => player.SendGameAsync(30404, notify));
        }
    }

    private Task BroadcastHudAsync(Match match) =>
        match.Chicken is { } run
            ? BroadcastVarsAsync(match, HudVars(match, run)) : Task.CompletedTask;

    private Task BroadcastBaseInfoAsync(Match match, ChickenRun run)
    {
        Romsg.DungeonBaseInfoNotify notify = ChickenBaseInfo(match, run);
        // Every player in the room receives the same full base-info object on message 30401.
        return RoleFanout.EachAsync(InRoom(match), player => player.SendGameAsync(30401, notify));
    }

    private async Task ChickenLoadedAsync(Match match, GameSession session)
    {
        ChickenRun run = match.Chicken!;
        session.Synced.Remove(RoundSync); // a fresh map load re-inits the client round
        // once the match has begun, recompute and resend the whole sheet
        if (run.Stage >= 1)
        {
            // Attributes are recomputed before being resent because MatchAttributes only takes
            // effect from stage 1.
            _character.Refresh(session);
            await _character.RefreshStatsAsync(session);
        }
        await SyncRoundAsync(match, run, session);
        await session.SendGameAsync(30401, ChickenBaseInfo(match, run));
        // During the landing stage, a late loader also gets everyone's picks and the follow state.
        if (run.Stage == 2)
        {
            await SendPicksAsync(match, run, [session]);
            await SendFollowAsync(match, run, [session]);
        }
        // The loader's teammates are resynced as well, so their member lists pick up the newly
        // loaded player.
        await SyncTeamAsync(match, match.Faction[session]);
        long watching = run.Players[session].Watching;
        // A player who was spectating someone before the reload gets their camera target restored.
        if (watching != 0)
        {
            await SendCameraAsync(session, watching);
        }
        // The adventure key is cleared so the next sync is full. That sync only happens when the
        // player holds cards or has an open offer.
        session.Synced.Remove(AdventureSync);
        if (run.Players[session] is { } me && (me.Cards.Count > 0 || me.Offers.Count > 0))
        {
            await SyncAdventureAsync(match, session, me);
        }
    }
}
