/*
 * Runs a role's lifecycle across the game services injected into it: loading state onto a
 * GameSession, sending login-time sync, relaying movement, collecting reservation keys, and
 * tearing the role down on leave. LoadAsync and LoginAsync call the services one after another in
 * a fixed order. A checkpoint callback supplied by the caller runs between most login stages, and
 * a step callback wraps each teardown stage. All per-role state lives on the GameSession passed
 * in, and the class keeps only the service references. Several session flags are set here:
 * readiness flags are reset during load and leave, and the two deferral flags are cleared partway
 * through login.
 */
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Game.Persistence;
using LansaNix.Server.Maps;
using LansaNix.Server.Micro;
using Romsg;

namespace LansaNix.Server.Game;

/// <summary>
/// Holds no per-role data, so one instance can serve any session. Every method takes the session or
/// role id it acts on.
/// </summary>
public sealed class RoleSystems
{
    /// <summary>
    /// Called only from MovedAsync and LeaveAsync. It takes no part in load or login.
    /// </summary>
    private World _world;

            private ChatService _chat;

            private CharacterService _character;

            private SkillService _skills;

            private FunctionService _functions;

            private CombatService _combat;

            private BuffService _buffs;

            private SceneService _scene;

            private TaskService _tasks;

            private DailyActivityService _daily;

            private GuideService _guides;

            private EmojiService _emoji;

            private PersonalService _personal;

            private SocialOutfitService _socialOutfit;

            private AchievementService _achievements;

            private FriendService _friends;

            private MvpService _mvps;

            private CardService _cards;

            private ShopService _shops;

            private EmblemService _emblems;

            private SeasonService _seasons;

            private SeasonPageService _seasonPage;

            private SeasonRefineService _seasonRefine;

            private SeasonTalentService _talents;

            private PetService _pets;

            private TowerService _tower;

            private ValhallaService _valhalla;

            private FlyingDragonService _dragon;

            private MonsterHuntService _monsterHunt;

            private GrowthClassService _growthClass;

            private ParagonService _paragon;

            private TitleService _titles;

            private FirstHeartService _firstHeart;

            private MailService _mail;

            private AuctionService _auctions;

            private GuildService _guilds;

            private AdventureGroupService _adventureGroups;

            private GuildCaravanService _caravan;

            private GuildChallengeService _guildChallenge;

            private DungeonService _dungeons;

            private DungeonMatchService _dungeonMatches;

            private InstanceService _instances;

            private TradeService _trade;

            private StallsService _stalls;

            private LifeJobService _life;

            private GatheringService _gathering;

            private WildAfkService _afk;

            private WorldCoreService _worldCore;

            private TavernService _tavern;

            /// <summary>
            /// Used only during teardown, to disconnect the role's world interaction.
            /// </summary>
            private WorldInteractionService _interaction;

            private NewActivityService _activities;

            private TimedEventService _timedEvents;

            private PronteraDefenseService _defense;

            private TimedBattleService _timedBattles;

            private CasualBattleService _casual;

            private FestivalService _festival;

            private TrainingService _training;

            private LotteryService _lottery;

            private MountService _mounts;

            private CareerSpecialService _careerSpecial;

            private WardrobeService _wardrobe;

            private TotemService _totems;

            private GenreService _genre;

            private PowerService _power;

            private TerritoryWarsService _territory;

            private TerritoryEscortService _escort;

            /// <summary>
            /// Flushed once per teardown in LeaveAsync. It is not touched during load or login.
            /// </summary>
            private SettingsPersistence _settings;

            /// <summary>
            /// Used only to log a failed offline friend notice during teardown.
            /// </summary>
            private ILogger<RoleSystems> _log;

            /// <summary>
            /// Stores each dependency as given and does no validation or other work, so nothing is
            /// called on a service until a lifecycle method runs.
            /// </summary>
            public RoleSystems(World world, ChatService chat, CharacterService character, SkillService skills, FunctionService functions, CombatService combat, BuffService buffs, SceneService scene, TaskService tasks, DailyActivityService daily, GuideService guides, EmojiService emoji, PersonalService personal, SocialOutfitService socialOutfit, AchievementService achievements, FriendService friends, MvpService mvps, CardService cards, ShopService shops, EmblemService emblems, SeasonService seasons, SeasonPageService seasonPage, SeasonRefineService seasonRefine, SeasonTalentService talents, PetService pets, TowerService tower, ValhallaService valhalla, FlyingDragonService dragon, MonsterHuntService monsterHunt, GrowthClassService growthClass, ParagonService paragon, TitleService titles, FirstHeartService firstHeart, MailService mail, AuctionService auctions, GuildService guilds, AdventureGroupService adventureGroups, GuildCaravanService caravan, GuildChallengeService guildChallenge, DungeonService dungeons, DungeonMatchService dungeonMatches, InstanceService instances, TradeService trade, StallsService stalls, LifeJobService life, GatheringService gathering, WildAfkService afk, WorldCoreService worldCore, TavernService tavern, WorldInteractionService interaction, NewActivityService activities, TimedEventService timedEvents, PronteraDefenseService defense, TimedBattleService timedBattles, CasualBattleService casual, FestivalService festival, TrainingService training, LotteryService lottery, MountService mounts, CareerSpecialService careerSpecial, WardrobeService wardrobe, TotemService totems, GenreService genre, PowerService power, TerritoryWarsService territory, TerritoryEscortService escort, SettingsPersistence settings, ILogger<RoleSystems> log)
			{
				_world = world;
				_chat = chat;
				_character = character;
				_skills = skills;
				_functions = functions;
				_combat = combat;
				_buffs = buffs;
				_scene = scene;
				_tasks = tasks;
				_daily = daily;
				_guides = guides;
				_emoji = emoji;
				_personal = personal;
				_socialOutfit = socialOutfit;
				_achievements = achievements;
				_friends = friends;
				_mvps = mvps;
				_cards = cards;
				_shops = shops;
				_emblems = emblems;
				_seasons = seasons;
				_seasonPage = seasonPage;
				_seasonRefine = seasonRefine;
				_talents = talents;
				_pets = pets;
				_tower = tower;
				_valhalla = valhalla;
				_dragon = dragon;
				_monsterHunt = monsterHunt;
				_growthClass = growthClass;
				_paragon = paragon;
				_titles = titles;
				_firstHeart = firstHeart;
				_mail = mail;
				_auctions = auctions;
				_guilds = guilds;
				_adventureGroups = adventureGroups;
				_caravan = caravan;
				_guildChallenge = guildChallenge;
				_dungeons = dungeons;
				_dungeonMatches = dungeonMatches;
				_instances = instances;
				_trade = trade;
				_stalls = stalls;
				_life = life;
				_gathering = gathering;
				_afk = afk;
				_worldCore = worldCore;
				_tavern = tavern;
				_interaction = interaction;
				_activities = activities;
				_timedEvents = timedEvents;
				_defense = defense;
				_timedBattles = timedBattles;
				_casual = casual;
				_festival = festival;
				_training = training;
				_lottery = lottery;
				_mounts = mounts;
				_careerSpecial = careerSpecial;
				_wardrobe = wardrobe;
				_totems = totems;
				_genre = genre;
				_power = power;
				_territory = territory;
				_escort = escort;
				_settings = settings;
				_log = log;
			}

			/// <summary>
			/// Builds the session's role state by having each service load its part. Only three
			/// steps await (character finish, life, emblems), and each completes before the next
			/// service loads. Power loads first and is primed near the end. Character refresh is
			/// the final step, so it runs after every other load has written to the session.
			/// </summary>
			internal async Task LoadAsync(GameSession session)
			{
				_power.Load(session);
				_character.Load(session);
				// Awaited before the remaining services load, so the character's load has finished
				// before any of them reads the session.
				await _character.FinishLoadAsync(session);
				_careerSpecial.Load(session);
				_valhalla.Load(session);
				_monsterHunt.Load(session);
				_growthClass.Load(session);
				_paragon.Load(session);
				_titles.Load(session);
				_firstHeart.Load(session);
				_mounts.Load(session);
				_totems.Load(session);
				await _life.LoadAsync(session);
				_seasons.Load(session);
				// Clears the activity and daily readiness flags and the new-activity list before
				// the afk and daily services load. Every load therefore starts with these at false
				// and null, even when the session held a previous role.
				session.ActivitiesReady = false;
				session.NewActivities = null;
				session.DailyReady = false;
				_afk.Load(session);
				_daily.Load(session);
				await _emblems.LoadAsync(session);
				_talents.Load(session);
				_seasonRefine.Load(session);
				_tavern.Load(session);
				// Runs after every other service has loaded, rather than alongside power's first
				// load at the top.
				_power.Prime(session);
				_character.Refresh(session);
			}

			/// <summary>
			/// Sends each service's login sync in a fixed sequence and invokes the checkpoint after
			/// most stages. Some groups run back to back with no checkpoint between them, for
			/// example personal and social outfit, or dungeons through monster hunt. If the
			/// checkpoint or any stage throws, the exception propagates and none of the later
			/// stages run.
			/// </summary>
			internal async Task LoginAsync(GameSession session, Action checkpoint)
			{
				await _chat.OnRoleEnteredAsync(session);
				checkpoint();
				await _seasons.LoginAsync(session);
				checkpoint();
				await _character.SendLoginSyncAsync(session);
				checkpoint();
				// Skills load early here and are synced near the end of login, after function
				// sync.
				await _skills.LoadAsync(session);
				checkpoint();
				await _life.LoginAsync(session);
				checkpoint();
				await _seasonPage.LoginAsync(session);
				checkpoint();
				await _seasonRefine.LoginAsync(session);
				checkpoint();
				await _wardrobe.LoginAsync(session);
				checkpoint();
				await _mounts.LoginAsync(session);
				checkpoint();
				await _careerSpecial.LoginAsync(session);
				checkpoint();
				await _totems.SyncAsync(session);
				checkpoint();
				// Afk logs in before tasks and daily. Afk reconcile runs later, after daily login
				// has completed.
				await _afk.LoginAsync(session);
				checkpoint();
				await _character.CatchUpJobExpAsync(session);
				checkpoint();
				await _tasks.LoginAsync(session);
				checkpoint();
				await _daily.LoginAsync(session);
				checkpoint();
				await _afk.ReconcileAsync(session);
				checkpoint();
				await _talents.SyncAsync(session);
				checkpoint();
				await _guides.LoginAsync(session);
				checkpoint();
				await _emoji.LoginAsync(session);
				checkpoint();
				await _personal.LoginAsync(session);
				await _socialOutfit.LoginAsync(session);
				checkpoint();
				await _cards.LoginAsync(session);
				checkpoint();
				await _tower.LoginAsync(session);
				checkpoint();
				await _dungeons.LoginAsync(session);
				await _valhalla.LoginAsync(session);
				await _dragon.LoginAsync(session);
				await _monsterHunt.LoginAsync(session);
				checkpoint();
				await _emblems.LoginAsync(session);
				checkpoint();
				await _shops.LoginAsync(session);
				checkpoint();
				await _trade.LoginAsync(session);
				checkpoint();
				await _stalls.LoginAsync(session);
				checkpoint();
				await _guilds.LoginAsync(session);
				checkpoint();
				await _adventureGroups.LoginAsync(session);
				checkpoint();
				await _guildChallenge.LoginAsync(session);
				checkpoint();
				await _caravan.LoginAsync(session);
				checkpoint();
				await _territory.LoginAsync(session);
				checkpoint();
				await _escort.LoginAsync(session);
				checkpoint();
				await _defense.LoginAsync(session);
				checkpoint();
				await _activities.LoginAsync(session);
				checkpoint();
				// Delivers pending journey items after activities and the guild-related stages
				// have logged in.
				await _dungeons.DeliverJourneyPendingAsync(session);
				checkpoint();
				await _timedEvents.LoginAsync(session);
				checkpoint();
				await _timedBattles.LoginAsync(session);
				checkpoint();
				await _casual.LoginAsync(session);
				checkpoint();
				await _festival.LoginAsync(session);
				checkpoint();
				await _training.LoginAsync(session);
				checkpoint();
				await _auctions.LoginAsync(session);
				checkpoint();
				await _pets.LoginAsync(session);
				checkpoint();
				await _genre.LoginAsync(session);
				await _power.LoginAsync(session);
				// Task sync deferral is lifted here, just before the task refresh below.
				session.DeferTaskSync = false;
				checkpoint();
				await _tasks.RefreshAsync(session);
				await _paragon.LoginAsync(session);
				await _titles.LoginAsync(session);
				await _growthClass.LoginAsync(session);
				checkpoint();
				await _achievements.LoginAsync(session);
				checkpoint();
				await _firstHeart.LoginAsync(session);
				checkpoint();
				// Function sync deferral is lifted immediately before the function sync call, so
				// that call is not deferred.
				session.DeferFunctionSync = false;
				await _functions.SyncAsync(session);
				checkpoint();
				await _lottery.LoginAsync(session);
				checkpoint();
				await _mail.LoginAsync(session);
				await _mvps.RecoverAsync(session);
				checkpoint();
				await _skills.SyncAsync(session);
				checkpoint();
				await _buffs.InitializeEnergyAsync(session);
				checkpoint();
				await _worldCore.LoginAsync(session);
				checkpoint();
				await _tavern.LoginAsync(session);
				checkpoint();
				// The last login step. It is synchronous, and no checkpoint follows it.
				_mounts.UseHeldVouchers(session);
			}

			/// <summary>
			/// Gathers the reservation keys that login needs from each contributing service, in
			/// this fixed order. The synchronous sources come first, then each asynchronous source
			/// is awaited in turn. Keys are appended as returned, with no removal of duplicates. If
			/// no service returns keys, the result is an empty array.
			/// </summary>
			internal async Task<ReservationKey[]> LoginKeysAsync(long roleId)
			{
				var keys = new List<ReservationKey>();
				keys.AddRange(_defense.LoginKeys(roleId));
				keys.AddRange(_activities.LoginKeys(roleId));
				// Territory keys are requested without the role id, unlike every other source
				// here.
				keys.AddRange(_territory.LoginKeys());
				keys.AddRange(_caravan.LoginKeys(roleId));
				keys.AddRange(_guildChallenge.LoginKeys(roleId));
				keys.AddRange(await _mvps.LoginKeysAsync(roleId));
				keys.AddRange(await _dungeons.LoginKeysAsync(roleId));
				keys.AddRange(await _casual.LoginKeysAsync(roleId));
				keys.AddRange(await _timedBattles.LoginKeysAsync(roleId));
				return keys.ToArray();
			}

			/// <summary>
			/// Concatenates the guild's own keys and the timed-battle cleanup keys into one array
			/// of exactly their combined length. Guild keys come first. For example, 2 guild keys
			/// and 3 cleanup keys give an array of 5: the guild keys at indices 0 and 1, and the
			/// cleanup keys at indices 2 through 4.
			/// </summary>
			internal ReservationKey[] LeaveKeys(GameSession session)
			{
				var gates = _guilds.OwnGuildKeys(session);
				var events = _timedBattles.CleanupKeys(session);
				var keys = new ReservationKey[gates.Length + events.Length];
				var cursor = 0;
				new ReadOnlySpan<ReservationKey>(gates).CopyTo(keys.AsSpan(cursor, gates.Length));
				cursor += gates.Length;
				new ReadOnlySpan<ReservationKey>(events).CopyTo(keys.AsSpan(cursor, events.Length));
				cursor += events.Length;
				return keys;
			}

			/// <summary>
			/// Applies a walk request to the world first, then notifies each movement-aware service
			/// in sequence. The combat calls are synchronous. An exception from any call stops the
			/// notifications after it.
			/// </summary>
			internal async Task MovedAsync(GameSession session, WalkReq walk)
			{
				await _world.MoveAsync(session, walk, false);
				await _territory.VehicleMovedAsync(session, walk);
				await _casual.MadogearMovedAsync(session, walk);
				await _territory.PlatformMovedAsync(session);
				await _activities.ConchMovedAsync(session);
				await _gathering.PlayerMovedAsync(session);
				_combat.PlayerMoved(session);
				_combat.PlayerWalked(session, walk);
				await _emoji.PlayerMovedAsync(session);
				await _dungeons.PlayerMovedAsync(session);
			}

			/// <summary>
			/// Tears the role down in a fixed order. Each stage is handed to the caller's step
			/// callback with a label, so the callback decides how a stage is run and how its
			/// failures are handled. Some session flags are reset directly between stages rather
			/// than inside a step.
			/// </summary>
			internal async Task LeaveAsync(GameSession session, Func<string, Func<Task>, Task> step, Action savePosition)
			{
				await step("scene", () =>
				{
					_scene.DisconnectLine(session);
					return Task.CompletedTask;
				});
				await step("combat", () => _combat.ClearSkillsAsync(session));
				await step("interaction", () => _interaction.DisconnectAsync(session));
				await step("gathering", () => _gathering.InterruptAsync(session, false));
				await step("life", () => _life.CancelAsync(session));
				// Optional friend presence broadcast must not block role teardown.
				var leaving = session.Role;
				// The friend notice is wrapped in its own try/catch instead of a step. A failure
				// is logged as a warning, and teardown continues.
				if (leaving is not null)
				{
					try { await _friends.OnlineChangedAsync(leaving.Id, false); }
					catch (Exception cause) { _log.LogWarning(cause, "Optional offline friend notice failed for role {Role}", leaving.Id); }
				}
				// The position is saved only when the session marks it ready. Otherwise this stage
				// is skipped entirely.
				if (session.RolePositionReady) await step("position", () =>
				{
					savePosition();
					return Task.CompletedTask;
				});
				await step("settings", () =>
				{
					_settings.Flush(session);
					return Task.CompletedTask;
				});
				await step("territory", () => _territory.DisconnectAsync(session));
				// Read before the afk stage runs. The pending-award check below therefore uses the
				// reference the session held before afk leave.
				var afkState = session.WildAfk;
				await step("afk", () => _afk.LeaveAsync(session));
				// Daily reconciliation is skipped when the afk service reports a pending daily
				// award for this state and these daily and task rows.
				if (!WildAfkService.PendingDailyAward(afkState, session.Daily, session.Tasks, session.DailyRows))
					await step("daily boundary", () => _daily.ReconcileAsync(session));
				await step("dungeon", () => _dungeons.AbandonAsync(session));
				await step("tower", () => _tower.AbandonAsync(session));
				// The guild offline change is sent only if an online state was published for this
				// session.
				if (session.GuildOnlinePublished) await step("guild", () => _guilds.OnlineChangedAsync(session, false));
				// Cleared before the training, festival and match stages run.
				session.ActivitiesReady = false;
				await step("training", () => _training.LeaveRoleAsync(session));
				await step("festival", () => _festival.LeaveRoleAsync(session));
				await step("dungeon match", () => _dungeonMatches.LeaveRoleAsync(session, false));
				session.DungeonSoloMatch = false;
				session.GmAllFunctionsOpen = false;
				await step("timed battle", () => _timedBattles.LeaveRoleAsync(session));
				session.EventFaction = 0;
				// Instance abandonment runs before the world leave, after the dungeon, tower and
				// battle stages.
				await step("instance", () => _instances.AbandonAsync(session));
				await step("world", () => _world.LeaveAsync(session, null));
				await step("tavern", () => _tavern.LeaveRoleAsync(session));
				// Chat and world core are notified last, after the role has left the world.
				await step("chat", () =>
				{
					_chat.OnRoleLeft(session);
					return Task.CompletedTask;
				});
				await step("world core", () =>
				{
					_worldCore.Disconnected(session);
					return Task.CompletedTask;
				});
			}
}
