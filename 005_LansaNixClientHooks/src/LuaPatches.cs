/*
 * Every third call, Tick finds the Lua environment inside LA_LuaManager by reflection and, once
 * per environment, patches it: missing card show methods are copied into lc_itemshowfunc, the
 * stall name limit is written, countdown methods are wrapped, and the install routines of the
 * other patch classes run in a fixed order. Until the environment and helper modules exist, it
 * only logs the waiting state, so the next eligible tick tries again. The countdown wrappers get
 * only the Lua self table, so they read the saved _global and the saved original methods to decide
 * whether to hide the countdown or call through. MailDeadline wraps the mail list's time refresh
 * and recolours the expiry line in its last three days.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using HappyEngine.Base;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Obf_R;

namespace LansaNix.ClientHooks
{
    // Client-side Lua patches, installed at run time once per Lua environment as soon
    // as the game helpers are loaded.
    public static class LuaPatches
    {
        /// <summary>
        /// Signature of the Lua methods replaced here; it takes only self, which is why the
        /// wrappers read _global instead of receiving it.
        /// </summary>
        public delegate void SelfMethod(Obf_ff self);

        // Written to publicparamconfig.StallsNameCharacterLimit.
        internal const int StallNameMaxLength = 24;

        /// <summary>
        /// The environment already patched; compared by reference, so a new environment object gets
        /// every patch again.
        /// </summary>
        private static object _doneEnv;
        private static int _frame;
        /// <summary>
        /// Set by PatchCountdowns; the wrappers have no other route to the global table.
        /// </summary>
        private static Obf_ff _global;
        private static Obf_ff _topBarClass;
        private static Obf_ff _evePanelClass;
        // The original countdown methods the wrappers call through to.
        private static Obf_Ef _topBarState, _topBarRefresh;
        private static Obf_Ef _evePanelOriginal;
        private static string _lastReport;
        /// <summary>
        /// Shared by Once and Note and never cleared, so a given message text is logged once per
        /// process by whichever of them sees it first.
        /// </summary>
        private static readonly HashSet<string> Reported = new HashSet<string>();

        public static void Tick()
        {
            // With _frame counting calls, work happens only on calls 3, 6, 9 and so on.
            if (++_frame % 3 != 0)
                return;

            // Declared outside the try so the catch can mark this environment done, and a failing
            // install is not retried every tick.
            object envTried = null;

            try
            {
                var manager = SingletonMonoBehaviour<LA_LuaManager>.Instance;

                if (manager == null)
                    return;

                string reason;
                var env = EnvOf(manager, out reason);
                envTried = env;

                if (env == null)
                {
                    // Report logs a reason only when it differs from the last one, so a long wait
                    // writes one line per state.
                    Report(reason);
                    return;
                }

                var global = ((Obf_Cf)env).Obf_PTA();

                // Runs on every eligible tick, before the once-per-environment check.
                MapModules.Install(env, global);

                // Once this environment is patched, only ServerDayGates.Probe runs on later ticks.
                if (env == _doneEnv)
                {
                    ServerDayGates.Probe();
                    return;
                }

                // Cleared so PatchCountdowns resolves and wraps the classes of the new environment
                // rather than keeping ones from an earlier one.
                _evePanelClass = null;
                _topBarClass = null;

                // Returning here leaves _doneEnv unchanged, so the whole sequence is tried again
                // three calls later.
                if (global == null || global.Obf_RuA<object>("LC_ItemShowHelper") == null)
                {
                    Report("game helpers not loaded");
                    return;
                }

                var itemShowFunc = Module(manager, global, "lc_itemshowfunc");
                var cardShowFunc = Module(manager, global, "lc_cardshowfunc");

                if (itemShowFunc == null || cardShowFunc == null)
                {
                    Report("show-func modules not loaded");
                    return;
                }

                int added = 0;

                foreach (string name in CardShowFuncs)
                {
                    // A method already present in lc_itemshowfunc is kept; only missing names are
                    // copied, and added counts the copies.
                    if (itemShowFunc.Obf_RuA<object>(name) != null)
                        continue;

                    object method = cardShowFunc.Obf_RuA<object>(name);

                    if (method == null)
                        continue;

                    itemShowFunc.Obf_luA(name, method);
                    added++;
                }

                var paramConfig = Module(manager, global, "publicparamconfig");

                // Stored as a long, the integer type this code uses for Lua numbers.
                if (paramConfig != null)
                    paramConfig.Obf_luA<string, object>("StallsNameCharacterLimit", (long)StallNameMaxLength);

                // Marked done before the remaining installs, so an exception in any of them still
                // leaves the environment marked and nothing runs twice.
                _doneEnv = env;

                PatchCountdowns(manager, global);

                var functionHelper = Module(manager, global, "lc_functionhelper");

                FeedbackButton.Install(global, functionHelper);
                NativeIdleShop.PatchCardQueue(manager, global);
                NativeIdleShop.PatchAutoReturn(manager, global);
                NativeIdleShop.PatchForgeWindow(manager, global);
                MonthCalendar.Patch(manager, global);
                WeeklyPage.Patch(manager, global);
                EventLottery.Patch(manager, global);
                MailDeadline.Patch(manager, global);
                GoalTracker.Patch(manager, global);
                IdleGuide.Patch(manager, global);
                PassChallenges.Install(global);
                TitleStats.Install(manager, global);
                NativeIdleShop.DummyInstall(manager, global);
                ItemLinkTip.Install(manager, global);

                // The season helpers are taken from the global table first and from the module
                // loader only when the global is missing.
                ServerDayGates.Install(
                    global,
                    functionHelper,
                    Module(manager, global, "lc_conditiondefine"),
                    global.Obf_RuA<Obf_ff>("LC_SeasonHelper")
                        ?? Module(manager, global, "lc_seasonhelper"),
                    global.Obf_RuA<Obf_ff>("LC_SeasonExplorationHelper")
                        ?? Module(manager, global, "lc_seasonexplorationhelper"));
                LevelCapTip.Install(Module(manager, global, "lua_cfg_baselvlimitconfig"));
                PersonalCards.Install((Obf_Cf)env, Module(manager, global, "lc_dal_personal"));
                NativeIdleShop.Install(manager, global);
                LuaLogs.Install(global);
                EmoteWidget.Install(
                    Module(manager, global, "ui_sys_main_actionwidgetbasectrl"));
                PayManager.Install(Module(manager, global, "lua_sdk_paymgr"));

                Debug.Log(
                    $"[LansaNix.LuaPatches] lc_itemshowfunc: {added} card show-func method(s) added; " +
                    $"stall name limit {(paramConfig == null ? "not set (publicparamconfig missing)" : StallNameMaxLength.ToString())}");
            }
            catch (Exception ex)
            {
                // envTried is null if the failure came before the environment was found, which
                // leaves the next tick free to try again.
                _doneEnv = envTried;
                Debug.LogWarning($"[LansaNix.LuaPatches] {ex.GetType().Name}: {ex.Message}");
            }
        }

        private static void PatchCountdowns(LA_LuaManager manager, Obf_ff global)
        {
            // Saved on every patch so the wrappers always use the current environment's globals.
            _global = global;

            if (_topBarClass == null)
            {
                Obf_ff top = Module(manager, global, "ui_sys_main_functionitemwidget_pcctrl");

                if (top != null)
                {
                    _topBarClass = top;
                    // The originals are read before the replacement is written; the wrappers call
                    // through to these saved values.
                    _topBarState = top.Obf_RuA<Obf_Ef>("_updateCountdownState");
                    _topBarRefresh = top.Obf_RuA<Obf_Ef>("_refreshCountdown");

                    // Only methods that exist are replaced.
                    if (_topBarState != null)
                        top.Obf_luA<string, SelfMethod>("_updateCountdownState",
                            TopBarStateWrapper);

                    if (_topBarRefresh != null)
                        top.Obf_luA<string, SelfMethod>("_refreshCountdown",
                            TopBarRefreshWrapper);

                    // Reports "wrapped" only when both methods were found, even though one found
                    // method is still wrapped.
                    Debug.Log(
                        $"[LansaNix.LuaPatches] top bar countdown " +
                        $"{(_topBarState != null && _topBarRefresh != null ? "wrapped" : "method not found")}");
                }
            }

            if (_evePanelClass == null)
            {
                Obf_ff eve = Module(
                    manager, global, "ui_sys_season_eveplaypanelctrl");

                if (eve != null)
                {
                    _evePanelClass = eve;
                    _evePanelOriginal = eve.Obf_RuA<Obf_Ef>("_refreshTimeText");

                    if (_evePanelOriginal != null)
                        eve.Obf_luA<string, SelfMethod>(
                            "_refreshTimeText", EvePanelWrapper);

                    Debug.Log(
                        $"[LansaNix.LuaPatches] Prelude panel countdown " +
                        $"{(_evePanelOriginal != null ? "wrapped" : "method not found")}");
                }
            }
        }

        private static void UpdateCountdownState(Obf_ff self)
        {
            // The original runs first so that hiding afterwards overrides whatever state it set.
            _topBarState?.Obf_HuA(self);
            HideTopBarCountdown(self);
        }

        private static void RefreshCountdown(Obf_ff self)
        {
            // When the countdown was hidden, the original is skipped so it cannot show or restart
            // the text again.
            if (!HideTopBarCountdown(self))
                _topBarRefresh?.Obf_HuA(self);
        }

        // True when the row is the Prelude entry and its countdown has been hidden.
        private static bool HideTopBarCountdown(Obf_ff self)
        {
            try
            {
                Obf_ff global = _global;
                Obf_ff info = self.Obf_RuA<Obf_ff>("m_kFunctionInfo");
                // long.MinValue marks a missing global or an enum value ToLong cannot convert;
                // either way the row is left alone.
                long eveId = global == null
                    ? long.MinValue
                    : ToLong(global.Obf_LuA<object>("enum_FunctionType.SeasonEve"));

                if (info == null || eveId == long.MinValue ||
                    ToLong(info.Obf_RuA<object>("functionId")) != eveId)
                    return false;

                bool perpetual = EvePerpetual(global);
                // Each outcome text is logged at most once, so a window changing from dated to
                // open-ended logs each state once.
                Note(
                    "top bar Prelude countdown: " +
                    (perpetual
                        ? "hidden (window open for good)"
                        : "kept (dated window)"));

                if (!perpetual)
                    return false;

                // The timer is stopped before the text is hidden, so no later tick of the timer
                // refreshes the hidden text.
                self.Obf_RuA<Obf_Ef>("_stopCountdownTimer")?.Obf_HuA(self);
                // Call handles both a Lua table and a C# object with a SetActive(bool) method.
                Call(self.Obf_LuA<object>("View.m_kTTXT_TimeFunction"), "SetActive", false);
                return true;
            }
            catch (Exception ex)
            {
                // Any failure leaves the countdown as the original drew it and logs the message
                // once.
                Once("top bar countdown: " + ex.GetType().Name + ": " + ex.Message);
                return false;
            }
        }

        // A window ending more than a year from now counts as open for good.
        private const long PerpetualAfterSeconds = 365L * 24 * 3600;

        /// <summary>
        /// Replacement for the Prelude panel's _refreshTimeText: it hides the time block for an
        /// open-ended window; otherwise it shows the block and calls the original.
        /// </summary>
        private static void RefreshEveTimeText(Obf_ff self)
        {
            try
            {
                Obf_ff global = _global;
                // Without a saved global the window counts as dated, so the block is shown and the
                // original runs.
                bool perpetual = global != null && EvePerpetual(global);
                Note(
                    "Prelude panel countdown: " +
                    (perpetual
                        ? "hidden (window open for good)"
                        : "kept (dated window)"));
                // Called for both outcomes, so a block hidden earlier is shown again once the
                // window becomes dated.
                ShowEveTimeBlock(self, !perpetual);
                if (perpetual)
                    return;
            }
            catch (Exception ex)
            {
                // After an exception, control falls through to the original method, so the panel
                // still gets its usual text.
                Once(
                    "Prelude panel countdown: " + ex.GetType().Name + ": " +
                    ex.Message);
            }

            Obf_Ef original = _evePanelOriginal;
            if (original == null)
                return;
            original.Obf_HuA(self);
        }

        private static void ShowEveTimeBlock(Obf_ff self, bool show)
        {
            var panel = self.Obf_LuA<Obf_ff>("View.m_kRTRANSFORM_EvePlayTime");
            if (panel == null)
                return;

            // GetRectTransform returns an array of results; only a first element that is a
            // Transform with a parent is used.
            object[] rects = panel.Obf_RuA<Obf_Ef>("GetRectTransform")?.Obf_HuA(panel);
            if (rects == null || rects.Length < 1 || !(rects[0] is Transform rect) ||
                rect.parent == null)
                return;

            // The time block and the sibling Txt_Time are shown or hidden together.
            Transform block = rect.parent;
            // Only a changed state is written, so repeated refreshes do not toggle the object
            // again.
            if (block.gameObject.activeSelf != show)
                block.gameObject.SetActive(show);

            // Find searches the direct children of the block's parent, the level where the sibling
            // Txt_Time sits.
            Transform slash = block.parent != null ? block.parent.Find("Txt_Time") : null;
            if (slash != null && slash.gameObject.activeSelf != show)
                slash.gameObject.SetActive(show);
        }

        private static bool EvePerpetual(Obf_ff global)
        {
            // times[1] is the window's end and now[0] the current time, both compared as seconds.
            object[] times = global.Obf_LuA<Obf_Ef>("LC_ActivityHelper.GetTimeRange")
                ?.Obf_HuA(global.Obf_LuA<object>("enum_SeasonResidentActivities.SeasonEve"));
            var timer = global.Obf_RuA<object>("TimerManagerIns") as Obf_ff;
            object[] now = timer == null
                ? null
                : (object[])timer.Obf_RuA<Obf_Ef>("GetSystemTime")?.Obf_HuA(timer);
            // With PerpetualAfterSeconds = 31,536,000: an end 400 days ahead leaves 34,560,000
            // seconds, so the window counts as open for good; an end 30 days ahead leaves
            // 2,592,000 and counts as dated. A missing helper or too short a result also counts as
            // dated.
            return times != null && times.Length >= 2 &&
                   now != null && now.Length >= 1 &&
                   ToLong(times[1]) - ToLong(now[0]) > PerpetualAfterSeconds;
        }

        private static void Call(object target, string method, bool arg)
        {
            if (target is Obf_ff table)
            {
                table.Obf_RuA<Obf_Ef>(method)?.Obf_HuA(table, arg);
                return;
            }

            // Uses reflection for a C# object, and only a public method taking exactly one bool
            // matches; a null target does nothing.
            target?.GetType().GetMethod(method, new Type[] { typeof(bool) })
                ?.Invoke(target, new object[] { arg });
        }

        /// <summary>
        /// long.MinValue is the not-a-number result callers check for; doubles and floats are
        /// truncated toward zero, so 2.9 becomes 2.
        /// </summary>
        internal static long ToLong(object value)
        {
            switch (value)
            {
                case long l: return l;
                case int i: return i;
                case double d: return (long)d;
                case float f: return (long)f;
                // Strings, null and any other type also give long.MinValue, so a real value of
                // long.MinValue cannot be told apart from a failure.
                default: return long.MinValue;
            }
        }

        private static void Once(string message)
        {
            if (Reported.Add(message))
                Debug.LogWarning($"[LansaNix.LuaPatches] {message}");
        }

        private static void Note(string message)
        {
            if (Reported.Add(message))
                Debug.Log($"[LansaNix.LuaPatches] {message}");
        }

        // Package tables are read from package.loaded; a module not loaded yet is
        // required through the manager.
        internal static Obf_ff Module(LA_LuaManager manager, Obf_ff global, string name)
        {
            // The name is joined into a dotted path, so "publicparamconfig" is read as
            // package.loaded.publicparamconfig.
            var fromCache = global.Obf_LuA<Obf_ff>("package.loaded." + name);

            if (fromCache != null)
                return fromCache;

            object[] replies = manager.Obf_MD(name);

            // An empty reply, or a first reply that is not a table, gives null.
            return replies == null || replies.Length == 0 ? null : replies[0] as Obf_ff;
        }

        private static object EnvOf(LA_LuaManager manager, out string why)
        {
            Type type = typeof(LA_LuaManager);
            // The field names are looked up as non-public, instance or static; a missing field
            // stops the search with a reason.
            FieldInfo started = type.GetField("Obf_Fc", BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic);
            FieldInfo env = type.GetField("Obf_Dc", BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic);

            why = started == null || env == null ? "LA_LuaManager fields not found" : null;

            if (why != null)
                return null;

            // The started flag must be a bool that is true; any other value or type counts as not
            // initialised.
            if (!(started.GetValue(manager) is bool on && on))
            {
                why = "LuaEnv not initialised";
                return null;
            }

            object value = env.GetValue(manager);

            // why stays null when a value is returned, which is the case Tick treats as success.
            if (value == null)
                why = "LuaEnv null";

            return value;
        }

        private static void Report(string state)
        {
            // Compared with the previous state only, so a reason logs again after a different one
            // has been logged in between.
            if (state == _lastReport)
                return;

            _lastReport = state;
            Debug.Log($"[LansaNix.LuaPatches] waiting: {state}");
        }

        // Methods copied from lc_cardshowfunc into lc_itemshowfunc where missing.
        private static readonly string[] CardShowFuncs =
        {
            "GetCardType", "GetCornerMarkId", "GetCardLabel", "GetCardPos",
            "GetCardStar", "GetIsCardStarShow", "GetCardGearLabel", "GetCardLevel",
            "GetIconMax", "IsBan", "IsEmptyLock", "ShowAnim",
        };

        // Created once and reused for every install.
        private static readonly SelfMethod TopBarStateWrapper = UpdateCountdownState;
        private static readonly SelfMethod TopBarRefreshWrapper = RefreshCountdown;
        /// <summary>
        /// Kept in static fields so a single delegate instance is handed to Lua on every install.
        /// </summary>
        private static readonly SelfMethod EvePanelWrapper = RefreshEveTimeText;
    }

    // Mail list (ui_sys_maillistwidgetctrl._refreshTime): the expire-time line turns
    // red in the last three days and keeps its own colour otherwise.
    public static class MailDeadline
    {
        public delegate void RefreshMethod(Obf_ff self);

        /// <summary>
        /// Held in a static field so the same delegate is written to the mail class on every patch.
        /// </summary>
        private static readonly RefreshMethod Handler = Refresh;

        private static readonly Color Red = new Color(0.860f, 0.240f, 0.200f, 1f);

        /// <summary>
        /// 3 × 24 × 3600 = 259,200 seconds.
        /// </summary>
        private const long Urgent = 3 * 24 * 3600;

        // Each text's own colour by instance id, captured before it is first painted.
        private static readonly Dictionary<int, Color> _own = new Dictionary<int, Color>();

        internal static void Patch(LA_LuaManager manager, Obf_ff global)
        {
            Obf_ff mail = LuaPatches.Module(manager, global, "ui_sys_maillistwidgetctrl");
            _original = mail?.Obf_RuA<object>("_refreshTime") as Obf_Ef;

            if (_original != null)
                mail.Obf_luA("_refreshTime", Handler);

            // The captured colours start over on every patch.
            _own.Clear();	
            Debug.Log($"[LansaNix.Mail] deadline {(_original != null ? "wrapped" : "NOT found")}");
        }

        private static Obf_Ef _original;
        private static bool _warned;

        private static void Refresh(Obf_ff self)
        {
            // The original runs first, so this code recolours the line after the text and colour
            // are set.
            _original?.Obf_HuA(self);

            // When IdleGoals.Wanted is false, only the original method's work applies.
            if (!IdleGoals.Wanted)
                return;

            try
            {
                var view = self.Obf_RuA<object>("View") as Obf_ff;

                if (view == null)
                    return;

                // m_kTTXT_TimeList is the expire-time line.
                TMP_Text tmp = Text(view.Obf_RuA<object>("m_kTTXT_TimeList"));

                if (tmp == null)
                    return;

                // The base colour is captured once per TMP and kept apart from the
                // writes, or repainting would try to remember its own colour.
                int id = tmp.GetInstanceID();

                if (!_own.TryGetValue(id, out Color baseline))
                    _own[id] = baseline = tmp.color;

                Obf_ff info = self.Obf_RuA<object>("m_kMailInfo") as Obf_ff;
                object raw = info?.Obf_RuA<object>("iExpireTime");
                // A missing expire time becomes 0, which never turns red because of the expire > 0
                // test.
                long expire = raw == null ? 0 : Convert.ToInt64(raw);

                // Times given in milliseconds are brought down to seconds.
                if (expire > 100000000000) expire /= 1000;

                // left is negative for a mail already past its expiry, and since that is still
                // below Urgent it is red too.
                long left = expire - DateTimeOffset.UtcNow.ToUnixTimeSeconds();

                // Red for the last three days, the text's own colour otherwise.
                Color colour = expire > 0 && left < Urgent ? Red : baseline;

                // Writes only on change, so a refresh with the same outcome touches nothing.
                if (tmp.color != colour)
                    tmp.color = colour;
            }
            catch (Exception ex)
            {
                // A single warning flag, shared with Text, so at most one deadline warning is
                // logged whatever the cause.
                if (!_warned) Debug.LogWarning($"[LansaNix.Mail] deadline: {ex.Message}");
                _warned = true;
            }
        }

        /// <summary>
        /// Finds the TMP text behind a view value: the text itself, a Component or GameObject
        /// carrying one, or a Lua table whose values are searched in iteration order.
        /// </summary>
        private static TMP_Text Text(object view)
        {
            switch (view)
            {
                case TMP_Text direct:
                    return direct;

                case Component component:
                    return component.GetComponent<TMP_Text>();

                case GameObject gameObject:
                    return gameObject.GetComponent<TMP_Text>();

                case Obf_ff table:
                    var names = new List<string>();

                    foreach (object key in table.Obf_PuA())
                    {
                        object value = table.Obf_NuA(key);

                        // The key and value-type list is kept only for the warning when no text is
                        // found.
                        names.Add(key + ":" + (value == null ? "nil" : value.GetType().Name));

                        switch (value)
                        {
                            case TMP_Text direct:
                                return direct;

                            // A component without a TMP text does not end the search; the loop
                            // goes on to the next value.
                            case Component component:
                                TMP_Text inner = component.GetComponent<TMP_Text>();
                                if (inner != null)
                                    return inner;
                                break;

                            case GameObject gameObject:
                                TMP_Text fromObject = gameObject.GetComponent<TMP_Text>();
                                if (fromObject != null)
                                    return fromObject;
                                break;
                        }
                    }

                    if (!_warned)
                        Debug.LogWarning($"[LansaNix.Mail] deadline: no text in the wrapper ({string.Join(", ", names)})");

                    _warned = true;
                    return null;

                default:
                    if (!_warned && view != null)
                        Debug.LogWarning($"[LansaNix.Mail] deadline: time line is {view.GetType().FullName}");

                    // _warned is set here even when view is null and nothing was logged, which
                    // silences later deadline warnings.
                    _warned = true;
                    return null;
            }
        }
    }
}
