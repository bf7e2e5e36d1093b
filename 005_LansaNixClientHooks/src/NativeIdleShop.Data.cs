/*
 * Holds the serializable reply shapes and the shared static state used by the other parts of the
 * partial NativeIdleShop class. Response is one wide record for every server reply kind: strings
 * start as "", arrays as empty, and several counters as -1, so unassigned fields never read as
 * null. Alongside it are small table and pair readers, the vote prompt flow with its PlayerPrefs
 * snooze, and confirm dialogs that clear their shared panel fields before closing. Handler
 * delegates are built once in static readonly fields, so each hook reuses the same delegate
 * instance.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace LansaNix.ClientHooks
{
    public static partial class NativeIdleShop
    {
        /// <summary>
        /// Item cell inside a reply: id, a 64-bit count, q starting at 1 rather than 0, and an icon
        /// name that is "" when not set.
        /// </summary>
        [Serializable]
        internal sealed class ItemCell
        {
            public int id;
            public long count;
            public int q = 1;
            public string icon = "";
        }

        /// <summary>
        /// One row of an analysis reply. k, label and value carry text, action and button carry an
        /// optional command and caption, and items carries the row's item cells, empty when there
        /// are none.
        /// </summary>
        [Serializable]
        internal sealed class AnalysisLine
        {
            public string k = "";
            public string label = "";
            public string value = "";
            public string action = "";
            public string button = "";
            public ItemCell[] items = Array.Empty<ItemCell>();
        }

        /// <summary>
        /// A priced offer. The price is kept as whole cents in an int, and the discount as a float
        /// percentage.
        /// </summary>
        [Serializable]
        private sealed class Offer { public int id; public int units; public int amountCents; public float discountPercent; }
        /// <summary>
        /// A keyed on/off row, as carried in Response.rows.
        /// </summary>
        [Serializable]
        private sealed class FeelRow { public bool on; public string key = ""; }
        [Serializable]
        private sealed class Response
        {
            public bool success, stripeAvailable, checkOn; public long balance;
            public bool premium, premiumAvailable, openPremium, premiumRules;
            public string character = "";
            public string message = "", url = "";
            /// <summary>
            /// infinitePayAvailable is the only bool here that defaults to true, so a reply that
            /// leaves it unset reads as available.
            /// </summary>
            public bool cashCheckout, infinitePayAvailable = true; public int[] packages = Array.Empty<int>(); public Offer[] offers = Array.Empty<Offer>();
            public int catalogVersion, passLevelCrystals, currency; public BetaRewardInfo betaReward;
            public string requestId = ""; public StoreOffer[] storeOffers = Array.Empty<StoreOffer>();
            /// <summary>
            /// owed, boxes and unknown start at -1, so a value that was never assigned stays
            /// distinguishable from a real zero.
            /// </summary>
            public string kind = ""; public FeelRow[] rows = Array.Empty<FeelRow>(); public long owed = -1;
            public long boxes = -1, unknown = -1; public HuntEntry[] hunts = Array.Empty<HuntEntry>(); public int[] points = Array.Empty<int>(); public MvpSpot[] mvps = Array.Empty<MvpSpot>(); public string seal = "";
            public string order = "", name = ""; public WhereMap[] maps = Array.Empty<WhereMap>(); public RewardLine[] items = Array.Empty<RewardLine>();
            public bool enterHunting, isHunt; public long huntScene, scene; public int level; public bool trail, prefs; public int cfg;
            public AnalysisLine[] lines = Array.Empty<AnalysisLine>(); public ItemCell[] cells = Array.Empty<ItemCell>(); public int npc;
            public bool alive; public int goldenHour;
            public int item; public ForgeViewData view; public LootPreset[] presets = Array.Empty<LootPreset>();
            public string current = "", currentName = "";
            public string title = "", yes = "", no = "", request = "", check = "";
            public PartyHero[] heroes = Array.Empty<PartyHero>(); public ForgeButton[] buttons = Array.Empty<ForgeButton>();
            public string toast = "", bless = "";
            public string heroName = "";
            public PartyItem[] bag = Array.Empty<PartyItem>();
            public string job = "", head = "";
            public PartyBagCell[] mine = Array.Empty<PartyBagCell>(), his = Array.Empty<PartyBagCell>(), worn = Array.Empty<PartyBagCell>();
            public int[] mineRoom = Array.Empty<int>(), hisRoom = Array.Empty<int>();
            public bool bagFull, everOn;
            public IdleGoals.GoalLine[] goals = Array.Empty<IdleGoals.GoalLine>();
            public bool open;
            public IdleGuide.View guide = new IdleGuide.View();
            public EventRows.Line[] events = Array.Empty<EventRows.Line>();
            public long eventsVersion;
            public long[] slots = Array.Empty<long>();
            public SupportPage.Tier[] tiers = Array.Empty<SupportPage.Tier>();
            public string text = "", intro = "";
            public MonthCalendar.Prize[] prizes = Array.Empty<MonthCalendar.Prize>();
            public bool undo, alert, bags, direct;
            public LaunchCard[] packs = Array.Empty<LaunchCard>(); public string until = "";
            public long hero, activity;
            public int max, xpShare; public bool busy;
            public int page, pages;
            public int tierNow, listingTax;
            public long average;
            public int sales;
            public bool on; public int step, steps;
        }

        /// <summary>
        /// Reads element 0 as a float through Convert.ToSingle. A null element gives 0, a
        /// non-numeric one throws, and an array shorter than one element throws
        /// IndexOutOfRangeException.
        /// </summary>
        internal static float PairX(object[] pair) => Convert.ToSingle(pair[0]);

        /// <summary>
        /// Same as PairX for element 1, so the array needs at least two elements.
        /// </summary>
        internal static float PairY(object[] pair) => Convert.ToSingle(pair[1]);

        /// <summary>
        /// Builds a one-line summary from the first 12 keys returned by Obf_PuA, joined as
        /// "key=value" with " | ". Values that are themselves Obf_R.Obf_ff show as "{...}" instead
        /// of being expanded. Newlines are replaced after joining. Example: keys a and b, mapping
        /// to 1 and a nested table, give "a=1 | b={...}".
        /// </summary>
        internal static string TableBrief(Obf_R.Obf_ff table) => string.Join(" | ", Enumerable.Cast<object>(table.Obf_PuA()).Take(12).Select(f => f + "=" + (table.Obf_NuA(f) is Obf_R.Obf_ff ? "{...}" : table.Obf_NuA(f))))
            .Replace('\n', ' ');

        /// <summary>
        /// Same format as TableBrief, but it takes up to 40 keys and keeps any newlines inside
        /// values.
        /// </summary>
        internal static string TableFields(Obf_R.Obf_ff table) => string.Join(" | ", Enumerable.Cast<object>(table.Obf_PuA()).Take(40).Select(f => f + "=" + (table.Obf_NuA(f) is Obf_R.Obf_ff ? "{...}" : table.Obf_NuA(f))));

        /// <summary>
        /// Click handler for a dummy-target button, with the target number set on the component.
        /// </summary>
        private sealed class TargetClick : MonoBehaviour, IPointerClickHandler
        {
            public int Target;

            /// <summary>
            /// Stores the target in the shared _dummyTarget before calling MarkTargets and Send,
            /// then sends the choice. Example: Target 2 sends "dummy:target:2".
            /// </summary>
            public void OnPointerClick(PointerEventData eventData)
            {
                _dummyTarget = Target;
                MarkTargets();
                Send("dummy:target:" + Target);
            }
        }

        /// <summary>
        /// A forge action button. row places it, primary flags the main one, and cmd is the command
        /// text that belongs to it.
        /// </summary>
        [Serializable]
        private sealed class ForgeButton
        {
            public int row;
            public bool primary;
            public string label = "";
            public string cmd = "";
        }

        /// <summary>
        /// One selectable forge entry, identified by both an entry id and a guid, with its own
        /// command text.
        /// </summary>
        [Serializable]
        private sealed class ForgeRow
        {
            public long entry;
            public long guid;
            public bool selected;
            public string name = "";
            public string sub = "";
            public string cmd = "";
        }

        /// <summary>
        /// A stat line in the forge view, showing its current value and its value after the action.
        /// </summary>
        [Serializable]
        private sealed class ForgeStat
        {
            public string name = "";
            public string now = "";
            public string next = "";
        }

        /// <summary>
        /// A forge material requirement: the amount needed against the amount held, with entry and
        /// guid identifying the item.
        /// </summary>
        [Serializable]
        private sealed class ForgeCost
        {
            public long entry;
            public long guid;
            public long need;
            public long have;
        }

        /// <summary>
        /// Full forge screen payload. rate starts at -1, so an unset rate is distinguishable from
        /// 0.
        /// </summary>
        [Serializable]
        private sealed class ForgeViewData
        {
            public string tab = "";
            public string title = "";
            public string sub = "";
            public long centerEntry;
            public long centerGuid;
            public string infoLabel = "";
            public string infoNow = "";
            public string infoNext = "";
            public int rate = -1;
            public string tip = "";
            public ForgeRow[] rows = Array.Empty<ForgeRow>();
            public ForgeRow[] picks = Array.Empty<ForgeRow>();
            public string statTitle = "";
            public ForgeStat[] stats = Array.Empty<ForgeStat>();
            public string costTitle = "";
            public ForgeCost[] costs = Array.Empty<ForgeCost>();
            public string note = "";
            public ForgeButton[] actions = Array.Empty<ForgeButton>();
        }

        /// <summary>
        /// Seven frame sprite names, indexed 0 to 6.
        /// </summary>
        private static readonly string[] QualityFrames = new[]
        {
            "common_icon_item_00_null", "common_icon_item_01_ash",
            "common_icon_item_02_green", "common_icon_item_03_blue",
            "common_icon_item_04_purple", "common_icon_item_05_yellow",
            "common_icon_item_06_red",
        };

        /// <summary>
        /// Cash checkout bookkeeping: a nonce, the product and the owner, all "" when idle.
        /// </summary>
        private static string _cashNonce = "", _cashProduct = "", _cashOwner = "";
        /// <summary>
        /// Thread-safe queue, so replies can be enqueued from any thread and drained later.
        /// </summary>
        private static readonly ConcurrentQueue<string> Replies = new ConcurrentQueue<string>();
        /// <summary>
        /// GetCultureInfo returns a cached read-only pt-BR instance. Portuguese below builds a
        /// separate writable one, and Pt is another cached one.
        /// </summary>
        private static readonly CultureInfo ShopCulture = CultureInfo.GetCultureInfo("pt-BR");
        private static Offer[] _offers = Array.Empty<Offer>();
        private static string _rowsShown = "";

        /// <summary>
        /// Fills a just-opened vote prompt. The panel is kept in _voteAsk so CloseVoteAsk can close
        /// it later. The text is built from _voteBook: the points clause appears only when points
        /// is on, and the streak clause only when points is on and streak &gt; 0. Example:
        /// pointsPerVote 5, streak 2, streakDays 7, streakBonus 10 gives "… e 5 Pontos de Voto …
        /// Sequência: 2 de 7 dias (7 seguidos dão +10)."
        /// </summary>
        private static void VoteAskShown(Obf_R.Obf_ff self)
        {
            _voteAsk = self;
            VoteState state = _voteBook;
            string text = "Seu voto no Top Idle está liberado! Vote e ganhe " + state.reward
                + (state.points ? " e " + state.pointsPerVote + " Pontos de Voto para a Loja de Votos" : "") + "."
                + (state.points && state.streak > 0
                    ? " Sequência: " + state.streak + " de " + state.streakDays + " dias (" + state.streakDays + " seguidos dão +" + state.streakBonus + ")."
                    : "");
            // Panel methods are looked up by name and invoked with the panel as first argument.
            // The left button snoozes and the right button opens voting.
            self.Obf_RuA<Obf_R.Obf_Ef>("SetTitle").Obf_HuA(self, "Top Idle");
            self.Obf_RuA<Obf_R.Obf_Ef>("SetContent").Obf_HuA(self, text, null);
            self.Obf_RuA<Obf_R.Obf_Ef>("SetLButton").Obf_HuA(self, VoteAskLater, "Agora não");
            self.Obf_RuA<Obf_R.Obf_Ef>("SetRButton").Obf_HuA(self, VoteAskGo, "Votar");
        }

        /// <summary>
        /// Clears _voteAsk before closing, so a second call, or a call with no open prompt, does
        /// nothing. The null-conditionals also skip the close if CloseSelf is not found.
        /// </summary>
        private static void CloseVoteAsk()
        {
            Obf_R.Obf_ff open = _voteAsk;
            _voteAsk = null;
            open?.Obf_RuA<Obf_R.Obf_Ef>("CloseSelf")?.Obf_HuA(open);
        }

        /// <summary>
        /// True only when the stored expiry parses and the current Unix time is still before it. A
        /// missing key reads as "0", which is already past. NumberStyles.None rejects signs and
        /// spaces, so such text reads as not snoozed.
        /// </summary>
        private static bool Snoozed(string who)
        {
            return long.TryParse(PlayerPrefs.GetString(VoteSnoozeKey + who, "0"), NumberStyles.None, CultureInfo.InvariantCulture, out long until)
                && DateTimeOffset.UtcNow.ToUnixTimeSeconds() < until;
        }

        /// <summary>
        /// Stores the expiry as Unix seconds per player key. A null or empty id stores nothing.
        /// hours * 3600L multiplies in long. Example: 12 hours stores now + 43200. The invariant
        /// culture matches the parse in Snoozed, and Save flushes at once.
        /// </summary>
        private static void Snooze(string who, int hours)
        {
            if (string.IsNullOrEmpty(who)) return;
            PlayerPrefs.SetString(VoteSnoozeKey + who, (DateTimeOffset.UtcNow.ToUnixTimeSeconds() + hours * 3600L).ToString(CultureInfo.InvariantCulture));
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Returns all voting state to its start: objects null, the waiting flag false, the three
        /// timers 0. It then drains VoteReplies, so replies queued before the reset are not handled
        /// afterwards.
        /// </summary>
        private static void ResetVoting()
        {
            _voteState = null; _voteBook = null; _voteOpen = null; _voteShopButton = null;
            _voteIdentity = null; _voteReward = null; _voteWaiting = false;
            _voteBookCheckAt = _voteRemindAt = _voteBookAskAt = 0f;
            PlazaFx.Reset(); EventLottery.ResetHello();
            while (VoteReplies.TryDequeue(out _)) { }
        }
        private static readonly Color Warning = new Color(0.78f, 0.16f, 0.16f, 1f);
        private static readonly Color Heading = new Color(0.55f, 0.36f, 0.12f, 1f);

        /// <summary>
        /// Handler delegates in this file are assigned once to static readonly fields, so each hook
        /// receives the same instance every time.
        /// </summary>
        private static readonly LuaPatches.SelfMethod SetModeConfirmWrapper = SetModeConfirm;

        private static readonly string[] TargetNames = new[]
        {
            "Boneco",
            "Monstro da caçada",
            "Chefe da caçada",
        };

        private static float _heroToldAt = -1000f;
        private static readonly PageGet PageWrapper = PageData;

        /// <summary>
        /// Forge tab table: caption, key string and id, in display order.
        /// </summary>
        private static readonly (string Label, string Key, long Id)[] ForgeTabs =
        {
            ("Aprim.", "aprim", 9101L),
            ("Despertar", "despertar", 9102L),
            ("Fundição", "fundir", 9103L),
            ("Troca", "troca", 9104L),
        };
        private static readonly LuaPatches.SelfMethod ForgeInitHandler = ForgeInit;
        private static readonly LuaPatches.SelfMethod ForgeCloseHandler = ForgeClose;
        private static readonly ForgeSelectMethod ForgeSelectHandler = ForgeSelect;
        private static string _forgeBless = "Sem bênção";
        private static string _forgeAsk = "";
        private static string _forgeTab = "";
        /// <summary>
        /// _fgCells and _fgDrawn collect the forge cells and drawn objects. _forgeTargets maps a
        /// long key to an int.
        /// </summary>
        private static readonly List<Obf_R.Obf_ff> _fgCells = new List<Obf_R.Obf_ff>();
        private static readonly List<GameObject> _fgDrawn = new List<GameObject>();
        private static readonly Dictionary<long, int> _forgeTargets = new Dictionary<long, int>();
        private static float _boxesPressedAt = -10f;
        private static long _bagBoxes = -1;
        private static long _bagUnknown = -1;
        private static readonly LuaPatches.SelfMethod ForgeAskHandler = ForgeAskOpened;
        /// <summary>
        /// Clears _forgeAskPanel before closing, so a repeated press finds no panel. It then sends
        /// "forge:dress" whether or not a panel was open.
        /// </summary>
        private static readonly Action ForgeAskYes = () =>
        {
            Obf_R.Obf_ff open = _forgeAskPanel;
            _forgeAskPanel = null;
            open?.Obf_RuA<Obf_R.Obf_Ef>("CloseSelf")?.Obf_HuA(open);
            Send("forge:dress");
        };
        /// <summary>
        /// Closes the forge question without sending anything.
        /// </summary>
        private static readonly Action ForgeAskNo = () =>
        {
            Obf_R.Obf_ff open = _forgeAskPanel;
            _forgeAskPanel = null;
            open?.Obf_RuA<Obf_R.Obf_Ef>("CloseSelf")?.Obf_HuA(open);
        };

        private static readonly LuaPatches.SelfMethod AskHandler = AskOpened;
        /// <summary>
        /// Confirms the shared ask dialog in one of two modes. If a local action is set, that
        /// action runs instead of any request.
        /// </summary>
        private static readonly Action AskYes = () =>
        {
            if (_askLocal != null)
            {
                // When a check caption is set, a missing or unticked toggle shows a tip and leaves
                // the dialog open with its state intact.
                if (!string.IsNullOrEmpty(_askCheck) && (_askToggle == null || !_askToggle.isOn))
                {
                    StoreTip("Marque \"Entendi\" para confirmar.");
                    return;
                }
                // All dialog state is cleared before local() runs, so the action can open a new
                // ask without it being wiped afterwards.
                Action local = _askLocal;
                _askLocal = null;
                Obf_R.Obf_ff panel = _askPanel;
                _askPanel = null;
                _askToggle = null;
                AskRowBack();
                panel?.Obf_RuA<Obf_R.Obf_Ef>("CloseSelf")?.Obf_HuA(panel);
                local();
                return;
            }
            // In request mode, the toggle state is appended when a check caption is set. Example:
            // "sell:5" with the box ticked sends "sell:5:1", and unticked sends "sell:5:0". An
            // empty request sends nothing.
            string request = _askRequest;
            if (!string.IsNullOrEmpty(_askCheck))
                request += _askToggle != null && _askToggle.isOn ? ":1" : ":0";
            Obf_R.Obf_ff open = _askPanel;
            _askPanel = null;
            _askToggle = null;
            AskRowBack();
            open?.Obf_RuA<Obf_R.Obf_Ef>("CloseSelf")?.Obf_HuA(open);
            if (!string.IsNullOrEmpty(request)) Send(request);
        };
        /// <summary>
        /// Cancels the dialog: the local action is dropped without running, and no request is sent.
        /// </summary>
        private static readonly Action AskNo = () =>
        {
            _askLocal = null;
            Obf_R.Obf_ff open = _askPanel;
            _askPanel = null;
            AskRowBack();
            open?.Obf_RuA<Obf_R.Obf_Ef>("CloseSelf")?.Obf_HuA(open);
        };
        /// <summary>
        /// Pending delayed actions, each paired with the time it is due.
        /// </summary>
        private static readonly List<(float At, Action Run)> _later = new List<(float, Action)>();
        private static string _askTitle = "";
        private static string _askText = "";
        private static string _askYes = "";
        private static string _askNo = "";
        private static string _askRequest = "";
        private static string _askCheck = "";
        private static string _whereName = "";
        private static readonly CultureInfo Portuguese = new CultureInfo("pt-BR");
        private static readonly LuaPatches.SelfMethod MonsterHomeGo = GoFromMonsterPanel;
        private static readonly TipSetData TipContentSetData = TipDataSet;
        /// <summary>
        /// Button captions matched in both Portuguese and English.
        /// </summary>
        private static readonly string[] SkipLabels = { "Pular", "Skip" };
        private static readonly string[] EnterLabels = { "Entrar no jogo", "Start Game" };
        private static readonly HashSet<string> _entered = new HashSet<string>();
        private static readonly HashSet<int> _watched = new HashSet<int>();
        private static readonly Dictionary<int, float> _clickedAt = new Dictionary<int, float>();

        private static string _offlineText = "";
        private static ItemCell[] _offlineCells = Array.Empty<ItemCell>();
        private static RewardLine[] _offlineItems = Array.Empty<RewardLine>();
        private static string _lootCurrent = "", _lootCurrentName = "", _lootAsking = "";
        private static LootPreset[] _lootPresets = Array.Empty<LootPreset>();
        private sealed partial class AskCheckDresser : MonoBehaviour
        {
            /// <summary>
            /// One shared instance per run. The Unity null check is also true for a destroyed
            /// object, so a destroyed instance is recreated.
            /// </summary>
            private static AskCheckDresser _running;
            private float _until;
            /// <summary>
            /// The first call creates the GameObject. Each call then moves _until to one second
            /// past now on the real-time clock, which ignores timeScale, so repeated calls extend
            /// the window rather than adding instances.
            /// </summary>
            internal static void Run()
            {
                if (_running == null) _running = new GameObject("RO3_AskCheck").AddComponent<AskCheckDresser>();
                _running._until = Time.realtimeSinceStartup + 1f;
            }
        }

        private static readonly RewardPanelOpened TitleRewardPanel = OnRewardPanelOpened;
        private static string _rewardTitle = "";
        private static readonly HashSet<string> ArtEvidence = new HashSet<string>();
        private static LaunchCard[] _launch = Array.Empty<LaunchCard>();
        private static string _launchUntil = "";

        private static readonly LuaPatches.SelfMethod ShowcaseHostHandler = ShowcaseHostReady;
        private static readonly List<GameObject> _showcaseHidden = new List<GameObject>();
        private static readonly List<Transform> _showcaseShrunk = new List<Transform>();
        private static readonly Color ShowcaseInk = new Color(1f, 0.95f, 0.85f, 1f);
        private static readonly Dictionary<long, StoreOffer> StoreProducts = new Dictionary<long, StoreOffer>();
        private static readonly ConcurrentQueue<string> MarketReplies = new ConcurrentQueue<string>();
        private static readonly StoreItemsMethod StoreItemsHandler = StoreItemsRefresh;
        private static readonly StoreOpenMethod StoreOpenHandler = StoreOpened;
        private static readonly LuaPatches.SelfMethod StoreReopenHandler = StoreReopened;
        private static readonly LuaPatches.SelfMethod StoreCloseHandler = StoreClosed;
        private static readonly LuaPatches.SelfMethod StoreWidgetHandler = StoreWidgetRefresh;
        private static readonly LuaPatches.SelfMethod StoreBuyHandler = StoreBuy;
        private static readonly LuaPatches.SelfMethod StoreCardClickHandler = StoreCardClick;
        private static readonly LuaPatches.SelfMethod StoreBuyInitHandler = StoreBuyInit;
        /// <summary>
        /// Parallel to GuildShopTextValues: index i of one pairs with index i of the other, so both
        /// must stay the same length.
        /// </summary>
        private static readonly long[] GuildShopTextIds =
        {
            10380000003L,
            11110100013L,
            11110100014L,
        };
        private static readonly string[] GuildShopTextValues =
        {
            "Mercado da Guilda",
            "Loja da Guilda",
            "Mercado da Guilda",
        };
        private static readonly string[] MonsterTabLabels = { "Monstro", "Monster" };
        private static readonly Color MvpColor = new Color(0.72f, 0.14f, 0.12f);
        private static readonly Color MvpRing = new Color(0.96f, 0.76f, 0.26f);
        /// <summary>
        /// Each text is kept with the entry it displays.
        /// </summary>
        private static readonly List<(TMP_Text Text, HuntMvp Mvp)> _mvpClocks = new List<(TMP_Text, HuntMvp)>();
        private static readonly HashSet<long> EventGoods = new HashSet<long>();
        private static string _eventShopKey = "";
        private static readonly Dictionary<string, Sprite> StoreArt = new Dictionary<string, Sprite>();
        private static readonly List<Obf_R.Obf_ff> StoreArtViews = new List<Obf_R.Obf_ff>();
        private static string _marketTab = "browse";
        private static string _marketNotice = "";
        private static string _reviewConfirmText = "Confirmar";
        private static bool _reviewConfirmEnabled = true;
        private static readonly Func<string, string> MarketItemTranslation = MarketItemTranslator();
        private static GameObject[] _marketPager = new GameObject[0];
        private static readonly LuaPatches.SelfMethod TradeInitWrapper = OnTradeInit;
        private static readonly LuaPatches.SelfMethod TradeSelectWrapper = OnTradeSelect;
        private static readonly LuaPatches.SelfMethod TradeCloseWrapper = OnTradeClose;
        private static readonly LuaPatches.SelfMethod MapPanelOpened = ConfigureMapPanel;
        private static readonly ShowInList MapShowsMvp = ShowsInMapList;
        private static readonly HashSet<long> _mvpInList = new HashSet<long>();
        private static readonly Dictionary<int, string> HeadIcons = new Dictionary<int, string>();
        private static HuntEntry[] _huntList = Array.Empty<HuntEntry>();
        private static readonly FunctionCheck IdleFunctionCheck = CheckIdleFunction;
        private static readonly LuaPatches.SelfMethod LockReadyHandler = LockReady;
        /// <summary>
        /// LockQuiet, NoCardWindow and NoAutoReturn are no-op delegates that do nothing when
        /// invoked.
        /// </summary>
        private static readonly LuaPatches.SelfMethod LockQuiet = _ => { };
        private static int _vigilFps = 15;
        private static string _idleTab = "resumo";
        /// <summary>
        /// Idle panel tabs in display order. _idleTab starts at the first key.
        /// </summary>
        private static readonly (string Key, string Label)[] IdleTabs =
        {
            ("resumo", "Resumo"),
            ("drops", "Drops"),
            ("grupo", "Grupo"),
            ("cofre", "Cofre"),
            ("ajustes", "Ajustes"),
        };
        private static string _vigilLine = "";
        private static string _orderQuery = "";
        /// <summary>
        /// OrderNames and OrderKeys are parallel, so a caption and its key share an index.
        /// </summary>
        private static readonly string[] OrderNames = { "Pedidos abertos", "Buscar item", "Meus pedidos" };
        private static readonly string[] OrderKeys = { "orders", "ordernew", "ordermine" };
        /// <summary>
        /// WordUnits covers 0–19 as whole words. WordTens is indexed by the tens digit, with slots
        /// 0 and 1 left blank because those values are in WordUnits. WordHundreds slot 1 holds
        /// "cento".
        /// </summary>
        private static readonly string[] WordUnits = { "zero", "um", "dois", "três", "quatro", "cinco", "seis", "sete", "oito", "nove", "dez", "onze", "doze", "treze", "catorze", "quinze", "dezesseis", "dezessete", "dezoito", "dezenove" };
        private static readonly string[] WordTens = { "", "", "vinte", "trinta", "quarenta", "cinquenta", "sessenta", "setenta", "oitenta", "noventa" };
        private static readonly string[] WordHundreds = { "", "cento", "duzentos", "trezentos", "quatrocentos", "quinhentos", "seiscentos", "setecentos", "oitocentos", "novecentos" };
        /// <summary>
        /// Starts on Sunday, the same order as .NET DayOfWeek, where Sunday is 0.
        /// </summary>
        private static readonly string[] WeekDays = { "domingo", "segunda-feira", "terça-feira", "quarta-feira", "quinta-feira", "sexta-feira", "sábado" };
        private static readonly CardDrop NoCardWindow = (_, _) => { };
        private static readonly LuaPatches.SelfMethod NoAutoReturn = _ => { };
        private static string _partyHeroName = "";
        private static PartyItem[] _partyBag = Array.Empty<PartyItem>();
        private static PartyHero[] _partyHeroes = Array.Empty<PartyHero>();
        /// <summary>
        /// Index 0 is blank and 1 to 6 hold words, one fewer entry than QualityFrames.
        /// </summary>
        private static readonly string[] QualityWords = { "", "Branco", "Verde", "Azul", "Roxo", "Laranja", "Vermelho" };
        private static readonly List<(string Part, RectTransform Rect)> _bagZones = new List<(string, RectTransform)>();

        private static string _premiumNonce = "";
        private static string _premiumPendingProduct = "";
        private static string _premiumOwner = "";
        private static StoreOffer[] _storeOffers = Array.Empty<StoreOffer>();
        /// <summary>
        /// Values kept per long key, stored as object.
        /// </summary>
        private static readonly Dictionary<long, object> PremiumOriginalLevelCosts = new Dictionary<long, object>();
        private static readonly List<Obf_R.Obf_ff> MonthlyPriceViews = new List<Obf_R.Obf_ff>();
        private static readonly LuaPatches.SelfMethod MonthRefreshHandler = MonthRefresh;
        private static readonly LuaPatches.SelfMethod MonthItemRefreshHandler = MonthItemRefresh;
        private static readonly LuaPatches.SelfMethod MonthItemStyleHandler = MonthItemStyle;
        private static readonly LuaPatches.SelfMethod MonthBuyHandler = MonthBuy;
        private static readonly LuaPatches.SelfMethod MonthBuyAllHandler = MonthBuyAll;
        private static readonly LuaPatches.SelfMethod PassRefreshHandler = PassRefresh;
        private static readonly LuaPatches.SelfMethod PassBuyRefreshHandler = PassBuyRefresh;
        private static readonly LuaPatches.SelfMethod PassBuyHandler = PassBuy;
        private static readonly LuaPatches.SelfMethod OfferConfirmationHandler = ConfigureOfferConfirmation;
        private static readonly Action OfferCancelHandler = CancelOfferConfirmation;
        private static readonly Action OfferBuyHandler = ConfirmNativeOffer;
        private static readonly Action OfferClosedHandler = ClearOfferConfirmation;
        private static readonly LuaPatches.SelfMethod MonthlyHostHandler = MonthlyHostReady;
        private static readonly PromptConfirm PromptSubmit = OnPromptSubmit;
        private static readonly PromptCancel PromptDismiss = OnPromptDismiss;

        /// <summary>
        /// Thread-safe queue for vote replies, drained by ResetVoting.
        /// </summary>
        private static readonly ConcurrentQueue<string> VoteReplies = new ConcurrentQueue<string>();
        private static readonly CultureInfo Pt = CultureInfo.GetCultureInfo("pt-BR");
        private static readonly LuaPatches.SelfMethod VoteAskOpened = VoteAskShown;
        /// <summary>
        /// Snoozes the prompt for VoteSnoozeHours under the player id, then closes it. With no
        /// _voteBook the id is null, so Snooze stores nothing but the prompt still closes.
        /// </summary>
        private static readonly Action VoteAskLater = () =>
        {
            Snooze(_voteBook?.playerIdentifier, VoteSnoozeHours);
            CloseVoteAsk();
        };
        /// <summary>
        /// Closes the prompt first, then opens voting.
        /// </summary>
        private static readonly Action VoteAskGo = () =>
        {
            CloseVoteAsk();
            OpenVoting();
        };
    }
}
