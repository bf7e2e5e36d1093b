/*
 * Shows a configured login calendar through the game's existing seven-day sign-in widget. Patch
 * wraps four Lua functions: page display, widget SetData, the activity parser and the seven-day
 * red dot. Apply stores the calendar, and Inject writes its activity, text and reward rows into
 * the config tables. When the calendar page opens, the page and SetData hooks swap the sign-in
 * rows to the calendar's prizes, then swap them back when another page opens, and the widget opens
 * under GiftActivity. The parser hook caches each activity's login state so ShowState can put the
 * displayed activity's state back into the shared asset, and the red-dot code computes dots for
 * both activities from that cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ObfR = Obf_R;

namespace LansaNix.ClientHooks
{
    public static class MonthCalendar
    {
        /// <summary>
        /// Base for the two text ids Inject writes: TextBase + 1 holds the calendar name and
        /// TextBase + 2 holds the intro.
        /// </summary>
        private const long TextBase = 99141000000L;
        /// <summary>
        /// Added to a prize day to key its group row, its award row and the sign-in row's reward
        /// id, so day 3 gives 99141103.
        /// </summary>
        private const long PreviewBase = 99141100L;

        /// <summary>
        /// Calendar activity id set by Apply; zero means no calendar, which is what Wanted tests.
        /// </summary>
        private static long _activity;
        private static ObfR.Obf_Ef _originalSetData;
        /// <summary>
        /// True while the seven-day sign-in config holds the calendar's rows instead of the saved
        /// gift rows; only Swap changes it.
        /// </summary>
        private static bool _calendarRowsIn;
        private static ObfR.Obf_Ef _originalShowPage;
        /// <summary>
        /// Set by the page hook when the calendar page is requested; while it is set, SetData
        /// treats any incoming data as calendar data even when no id can be read from it.
        /// </summary>
        private static bool _calendarPending;
        /// <summary>
        /// Activity whose seven-day widget the calendar borrows; the page hook forwards this id to
        /// the original in place of the calendar's id.
        /// </summary>
        private const long GiftActivity = 113L;
        private static bool _dressAs;
        private static ObfR.Obf_Ef _originalParse;
        /// <summary>
        /// Parsed asset table that ShowState rewrites; it is shared by every parsed activity, so
        /// only the shown activity's state is left in it.
        /// </summary>
        private static ObfR.Obf_ff _asset;
        private static ObfR.Obf_Ef _originalDot;
        /// <summary>
        /// Widget description captured before the calendar intro first replaced it, so Dress can
        /// restore it for the gift activity.
        /// </summary>
        private static string _giftDescription;
        private static readonly SetDataMethod SetDataHandler = new SetDataMethod(SetData);
        /// <summary>
        /// Gift sign-in rows for days 1 to 7, saved by Swap before the first calendar swap and
        /// written back when the calendar leaves.
        /// </summary>
        private static readonly Dictionary<long, object> _giftRows = new Dictionary<long, object>();
        /// <summary>
        /// Example: a request for the calendar id sets pending, swaps the calendar rows in and
        /// forwards GiftActivity (113) to the original, so the borrowed widget opens. Any other id
        /// swaps the gift rows back and is forwarded unchanged.
        /// </summary>
        private static readonly TwoArgMethod ShowPageHandler = new TwoArgMethod((self, a, b) =>
        {
            a = SupportPage.PageFor(a);
            bool pending = Wanted && a is long o && o == _activity;
            // Swap errors are logged and the original is still called, so a failed swap never
            // stops the page from opening.
            try { if (Wanted) Swap(pending); }
            catch (Exception exception) { Debug.LogWarning("[LansaNix.Calendar] page: " + exception.Message); }
            _calendarPending = pending;
            // The shown id is recorded before the original runs, so ShowState writes that
            // activity's cached login state into the asset.
            if (a is long requested) { _shownSeven = pending ? _activity : requested; ShowState(); }
            _originalShowPage?.Obf_HuA(self, pending ? (object)GiftActivity : a, b);
        });
        private static Prize[] _prizes = Array.Empty<Prize>();
        private static string _name = "";
        private static string _intro = "";
        private static readonly ParseMethod ParseHandler = new ParseMethod(Parse);
        private static long _shownSeven = GiftActivity;
        /// <summary>
        /// Login state per activity id, filled by the parser hook and read by ShowState and Dots.
        /// </summary>
        private static readonly Dictionary<long, SevenState> _seven = new Dictionary<long, SevenState>();
        private static readonly DotMethod DotHandler = new DotMethod(Dot);

        internal static bool Wanted => _activity != 0;

        /// <summary>
        /// One calendar day: day is both the sign-in row key and the login count that unlocks it,
        /// item and count form the award, and big raises the reward rank to 2.
        /// </summary>
        [Serializable]
        public sealed class Prize
        {
            public int day;
            public int item;
            public int count;
            public bool big;
        }

        /// <summary>
        /// Each wrap keeps the module's current function and installs the handler only when that
        /// function was found, so a missing function leaves its hook out. Each handler forwards
        /// through the kept function, and that forward is skipped when it is null.
        /// </summary>
        internal static void Patch(LA_LuaManager manager, ObfR.Obf_ff global)
        {
            var page = LuaPatches.Module(manager, global, "ui_sys_threedays_sevenwidgetctrl");
            _originalSetData = page?.Obf_RuA<object>("SetData") as ObfR.Obf_Ef;
            if (_originalSetData != null) page.Obf_luA<string, SetDataMethod>("SetData", SetDataHandler);
            // Cached rows and login state belong to the previous Lua state, so they are dropped
            // before any hook can fire.
            _giftRows.Clear(); _calendarRowsIn = false; _seven.Clear(); _asset = null;

            var widget = LuaPatches.Module(manager, global, "lc_activityparser_sevenlogin");
            _originalParse = widget?.Obf_RuA<object>("ParseActivityInfo") as ObfR.Obf_Ef;
            if (_originalParse != null) widget.Obf_luA<string, ParseMethod>("ParseActivityInfo", ParseHandler);

            var redDot = LuaPatches.Module(manager, global, "lc_system_activityreddot");
            _originalDot = redDot?.Obf_RuA<object>("_refreshSevenDayRedDot") as ObfR.Obf_Ef;
            if (_originalDot != null) redDot.Obf_luA<string, DotMethod>("_refreshSevenDayRedDot", DotHandler);

            var panel = LuaPatches.Module(manager, global, "ui_sys_threedayspanelctrl");
            _originalShowPage = panel?.Obf_RuA<object>("ShowPageWidget") as ObfR.Obf_Ef;
            if (_originalShowPage != null) panel.Obf_luA<string, TwoArgMethod>("ShowPageWidget", ShowPageHandler);
            Debug.Log("[LansaNix.Calendar] seven-day widget " + (_originalSetData != null ? "wrapped" : "NOT found") + ", page " + (_originalShowPage != null) + ", parser " + (_originalParse != null) + ", red dot " + (_originalDot != null));
        }

        internal static bool Apply(long activity, string name, string intro, Prize[] prizes)
        {
            // A zero id would leave Wanted off and an empty prize list has nothing to show, so
            // either case returns false without touching the stored calendar.
            if (activity == 0 || prizes == null || prizes.Length == 0) return false;
            (_activity, _name, _intro, _prizes) = (
                activity, name ?? "", intro ?? "", prizes);
            bool built = Inject();
            Debug.Log("[LansaNix.Calendar] calendar " + _activity + ", " + _prizes.Length + " days: " + (built ? "added" : "NOT added"));
            return built;
        }

        /// <summary>
        /// Returns false when no calendar is set or when the language table or any of the three
        /// config tables is missing; otherwise it writes both texts, the activity row keyed by the
        /// calendar id, and the rows for each prize day.
        /// </summary>
        internal static bool Inject()
        {
            if (!Wanted) return false;
            var configs = PassChallenges.Configs();
            var language = PassChallenges.Global?.Obf_RuA<ObfR.Obf_ff>("LanguageKV");
            var activities = configs == null ? null : PassChallenges.Values(configs, "m_kCFG_NewActivityConfig");
            var groups = configs == null ? null : PassChallenges.Values(configs, "m_kCFG_MultiverseGroupConfig");
            var awards = configs == null ? null : PassChallenges.Values(configs, "m_kCFG_AwardConfig");
            if (language == null || activities == null || groups == null || awards == null) return false;

            PassChallenges.Text(language, TextBase + 1, _name);
            PassChallenges.Text(language, TextBase + 2, _intro);
            PassChallenges.RawSet(activities, _activity, PassChallenges.Row(
                "_iID", _activity, "_iActivityType", 8L, "_iActivityTag", 0L, "_iEntranceType", 2L,
                "_iMultiverseType", 0L, "_iName", PassChallenges.List(TextBase + 1), "_iRecycleMail", 0L,
                "_iSort", -1L, "_iTabName", PassChallenges.List(0L), "_iTimeLimitId", 0L,
                "_kEndTime", PassChallenges.List(), "_kIcon", PassChallenges.List("threedays_icon_seven.png", "threedays_icon_seven_1.png"),
                "_kMultiverseArray", PassChallenges.List(0L), "_kOpenCondition", 0L, "_kResourceRecycle", PassChallenges.List(),
                "_kStartTime", PassChallenges.List(), "_kTaskRenew", PassChallenges.List(),
                "_sBackground", "", "_sTitlePic", ""));

            // Two prizes with the same day share keys, so the later prize overwrites the earlier
            // one.
            foreach (var prize in _prizes)
            {
                long preview = PreviewBase + prize.day;
                PassChallenges.RawSet(groups, preview, PassChallenges.Row("_iID", preview, "_itype", 0L, "_iValue_default", preview));
                PassChallenges.RawSet(awards, preview, PassChallenges.List(
                    PassChallenges.Row("_iID", preview, "_kPreview", PassChallenges.List(PassChallenges.List((long)prize.item, (long)prize.count)),
                        "_kAward", PassChallenges.List(PassChallenges.List((long)prize.item, (long)prize.count, 0L)))));
            }
            return true;
        }

        public delegate void TwoArgMethod(ObfR.Obf_ff self, object a, object b);

        public delegate void SetDataMethod(ObfR.Obf_ff self, object data);

        private static void SetData(ObfR.Obf_ff self, object data)
        {
            try
            {
                if (Wanted)
                {
                    // Data counts as calendar data when the page hook flagged it or when its
                    // activity id matches the calendar's.
                    bool calendar = _calendarPending || ActivityOf(data) == _activity;
                    Swap(calendar);
                    // The original then receives the bare calendar id in place of the table that
                    // arrived.
                    if (calendar) data = _activity;
                    _dressAs = calendar;
                }
            }
            catch (Exception exception) { Debug.LogWarning("[LansaNix.Calendar] SetData: " + exception.Message); }
            _originalSetData?.Obf_HuA(self, data);
            // Dressing follows the original call so it acts on the widget the original has just
            // filled.
            if (Wanted) Dresser.Run();
        }

        public delegate void ParseMethod(ObfR.Obf_ff self, object info, object asset, object extra);

        private static void Parse(ObfR.Obf_ff self, object info, object asset, object extra)
        {
            // The original runs first; the cached state is then read from the asset it was given.
            _originalParse?.Obf_HuA(self, info, asset, extra);
            try
            {
                if (asset is not ObfR.Obf_ff data) return;
                _asset = data;
                long id = InfoId(info);
                // Ids of zero or less, meaning none could be read, are not cached.
                if (id > 0) _seven[id] = Read(data);
                // When another activity was parsed, the shown activity's cached state is written
                // back into the shared asset.
                if (id != _shownSeven) ShowState();
                if (Wanted) Dots();
            }
            catch (Exception exception) { Debug.LogWarning("[LansaNix.Calendar] parse: " + exception.Message); }
        }

        /// <summary>
        /// Tries three key spellings and returns the first value whose text parses as a long, or 0
        /// when none does.
        /// </summary>
        private static long InfoId(object info)
        {
            if (info is not ObfR.Obf_ff table) return 0;
            foreach (var key in new[] { "activityKey", "kActivityKey", "sActivityKey" })
            {
                object raw = table.Obf_RuA<object>(key);
                if (raw != null && long.TryParse(raw.ToString(), out long number)) return number;
            }
            return 0;
        }

        private sealed class SevenState
        {
            public object Days;
            public object Last;
            public List<object> Claimed = new List<object>();
        }

        /// <summary>
        /// Snapshots the login count, the last login time and every reward-status key whose value
        /// is exactly boolean true.
        /// </summary>
        private static SevenState Read(ObfR.Obf_ff data)
        {
            var state = new SevenState { Days = data.Obf_RuA<object>("iLoginDays"), Last = data.Obf_RuA<object>("iLastLoginTime") };
            var claims = data.Obf_RuA<object>("kRewardStatus") as ObfR.Obf_ff;
            if (claims != null) foreach (object day in claims.Obf_PuA())
                    if (claims.Obf_NuA(day) is bool and true) state.Claimed.Add(day);
            return state;
        }

        public delegate void DotMethod(ObfR.Obf_ff self, object data);

        private static void Dot(ObfR.Obf_ff self, object data)
        {
            // The original only runs when no calendar is set or before the gift activity's state
            // is cached; otherwise Dots sets both dots itself.
            if (!Wanted || !_seven.ContainsKey(GiftActivity)) _originalDot?.Obf_HuA(self, data);
            if (Wanted) Dots();
        }

        private static void Dots()
        {
            try
            {
                // Gift days unlock on their rows' _iRewardDate, while calendar prize days unlock
                // on their own day number.
                if (_seven.TryGetValue(GiftActivity, out SevenState gift)) SetDot(GiftActivity, Ready(gift, GiftDays()));
                if (_seven.TryGetValue(_activity, out SevenState calendar))
                    SetDot(_activity, Ready(calendar, _prizes.Select(prize => ((long)prize.day, (long)prize.day))));
            }
            catch (Exception exception) { Debug.LogWarning("[LansaNix.Calendar] red dot: " + exception.Message); }
        }

        /// <summary>
        /// A dot is due when some day is unlocked and unclaimed. Example: login days 3 with days 1
        /// and 2 claimed gives true through day 3; a null count counts as 0.
        /// </summary>
        private static bool Ready(SevenState state, IEnumerable<(long Day, long Unlocked)> days)
        {
            long reached = state.Days == null ? 0 : Convert.ToInt64(state.Days);
            var claimed = new HashSet<long>(state.Claimed.Select(day => Convert.ToInt64(day)));
            return days.Any(day => day.Unlocked <= reached && !claimed.Contains(day.Day));
        }

        private static IEnumerable<(long Day, long Unlocked)> GiftDays()
        {
            // The live config is read only while it still holds gift rows, meaning nothing is
            // saved yet and the calendar is not swapped in. Otherwise each day without a saved row
            // unlocks on its own number.
            string source = _giftRows.Count == 0 && !_calendarRowsIn ? "m_kCFG_SevenDaySignUpConfig" : null;
            var fallback = source == null ? null : PassChallenges.Values(PassChallenges.Configs(), source);
            var result = new List<(long, long)>();
            for (long day = 1; day <= 7; day++)
            {
                object row = _giftRows.TryGetValue(day, out object edited) ? edited : fallback?.Obf_ruA<long, object>(day);
                long unlocked = row is ObfR.Obf_ff config && config.Obf_RuA<object>("_iRewardDate") is object raw
                    ? Convert.ToInt64(raw) : day;
                result.Add((day, unlocked));
            }
            return result;
        }

        private static void SetDot(long activity, bool on)
        {
            var global = PassChallenges.Global;
            var set = global?.Obf_RuA<ObfR.Obf_ff>("LC_RedDotHelper")?.Obf_RuA<object>("SetValue") as ObfR.Obf_Ef;
            object button = global?.Obf_LuA<object>("Lua_RedDotModule.Activity.ActivityTabBtn");
            // The helper's SetValue is called with the activity tab button, 1 or 0, and the
            // activity id, and it is skipped when either lookup failed.
            if (set != null && button != null) set.Obf_HuA(button, (long)(on ? 1 : 0), activity);
        }

        private static void ShowState()
        {
            // Does nothing until an asset has been parsed and state is cached for the shown
            // activity.
            if (_asset == null || !_seven.TryGetValue(_shownSeven, out SevenState state)) return;
            _asset.Obf_luA<string, object>("iLoginDays", state.Days);
            _asset.Obf_luA<string, object>("iLastLoginTime", state.Last);
            // A new status table is built, so the cached claimed list is never shared with Lua.
            var claims = PassChallenges.List();
            foreach (object day in state.Claimed) claims.Obf_ouA(day, (object)true);
            _asset.Obf_luA<string, object>("kRewardStatus", claims);
        }

        private static void Dress()
        {
            var page = GameObject.Find("UI_Sys_ThreeDays_SevenWidget_PC(Clone)");
            if (page == null) return;
            foreach (var transform in page.GetComponentsInChildren<Transform>(true))
            {
                // The title image and icon are hidden for the calendar and shown again for the
                // gift activity.
                if (transform.name == "Title_RImg" || transform.name == "Pan_Icon") transform.gameObject.SetActive(!_dressAs);
                else if (transform.name == "Des_TTxt" && transform.GetComponent<TMPro.TMP_Text>() is { } text)
                {
                    // The first description that differs from the intro is taken as the gift text
                    // and kept from then on.
                    if (_giftDescription == null && text.text != _intro) _giftDescription = text.text;
                    if (_dressAs) text.text = _intro;
                    else if (_giftDescription != null) text.text = _giftDescription;
                }
            }
        }

        private static long ActivityOf(object data)
        {
            // A bare long is taken as the id. For a table, the first positive long among the
            // listed keys is used, then a nested kActivityData table is searched, and 0 means
            // nothing was found.
            if (data is long directly) return directly;
            if (data is not ObfR.Obf_ff table) return 0;
            foreach (string name in new[] { "iActivityId", "iActivityID", "activityId", "ActivityID", "iId", "id", "iID", "nActivityId" })
                if (table.Obf_RuA<object>(name) is long found && found > 0) return found;
            return table.Obf_RuA<object>("kActivityData") is ObfR.Obf_ff nested ? ActivityOf(nested) : 0;
        }

        private static void Swap(bool calendar)
        {
            var rows = PassChallenges.Values(PassChallenges.Configs(), "m_kCFG_SevenDaySignUpConfig");
            var raw = PassChallenges.Global?.Obf_LuA<ObfR.Obf_Ef>("rawget");
            if (rows == null || raw == null) return;
            // Gift rows are saved only when nothing has been saved yet and the calendar is not in,
            // so the snapshot never captures calendar rows.
            if (_giftRows.Count == 0 && !_calendarRowsIn) for (long day = 1; day <= 7; day++) if (rows.Obf_ruA<long, object>(day) is ObfR.Obf_ff row) _giftRows[day] = row;
            // Leaving early keeps repeated calls with the same state from rewriting the rows.
            if (calendar == _calendarRowsIn) return;
            // Calendar rows use each prize day as row id and unlock date, and PreviewBase + day as
            // the reward id, which matches the award rows Inject wrote. Restoring covers days 1 to
            // max(7, prize count) and writes null where nothing was saved, so with ten prizes days
            // 8 to 10 are cleared.
            if (calendar)
            {
                foreach (var prize in _prizes) PassChallenges.RawSet(rows, (long)prize.day,
                    PassChallenges.Row("_iID", (long)prize.day, "_iRewardDate", (long)prize.day, "_iRewardID", PreviewBase + prize.day,
                        "_iRewardRank", prize.big ? 2L : 0L, "_iEXECAction", PassChallenges.List(PassChallenges.List("")),
                        "_kRewardIconName", PassChallenges.List(0L), "_kRewardIconPath", ""));
            }
            else for (long day = 1; day <= Math.Max(7, _prizes.Length); day++)
                    PassChallenges.RawSet(rows, day, _giftRows.TryGetValue(day, out object gift) ? gift : null);
            _calendarRowsIn = calendar;
        }

        /// <summary>
        /// One shared object re-dresses the widget every frame for 1.5 seconds of real time after
        /// the last Run.
        /// </summary>
        private sealed class Dresser : MonoBehaviour
        {
            private static Dresser _running;
            private float _until;

            internal static void Run()
            {
                if (_running == null) _running = new GameObject("RO3_CalendarDresser").AddComponent<Dresser>();
                // A repeat call only pushes back the deadline of the existing dresser instead of
                // adding another.
                _running._until = Time.realtimeSinceStartup + 1.5f;
                Dress();
            }

            private void Update()
            {
                try { Dress(); } catch (Exception exception) { Debug.LogWarning("[LansaNix.Calendar] dress: " + exception.Message); }
                // After the deadline it clears _running, so the next Run creates a new dresser.
                if (Time.realtimeSinceStartup > _until) { _running = null; Destroy(gameObject); }
            }
        }
    }
}
