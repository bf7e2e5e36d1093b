/*
 * Installs C# handlers for two functions on the game's task-helper module, keeping the originals
 * so other rows behave as before. Check forces our goal and event rows to show and leaves all
 * other rows to the original filter. Follow sends clicks on event rows to pages or server requests
 * chosen by task id. Goal rows open a panel by name, and everything else goes to the original
 * click. Patch has to run first, and a function that is not found stays unwrapped.
 */
using System;
using UnityEngine;
using Obf_R;

namespace LansaNix.ClientHooks
{
    // The native task tracker, wrapped so our goals and event rows show and open their pages.
    public static class GoalTracker
    {
        internal const long PvpTrackerTask      = 99160010; // walks into the arena
        internal const long TitanTrackerTask    = 99160011; // starts the titan hunt
        internal const long GuildBossTrackerTask = 99160012; // fights the guild boss
        internal const long RebirthTrackerTask   = 99160013; // asks to rebirth
        internal const long GuideTrackerTask     = 99160015; // opens the guide

        private static Obf_Ef _originalCheck, _originalFollow;

        public delegate bool CheckMethod(object config, object map);
        public delegate void FollowMethod(object taskInfo);
        /// <summary>
        /// Held in static fields so the delegates given to the module stay referenced for the life
        /// of the class.
        /// </summary>
        private static readonly CheckMethod CheckHandler = Check;
        private static readonly FollowMethod FollowHandler = Follow;

        internal static void Patch(LA_LuaManager manager, Obf_ff global)
        {
            // Uses the module from the global table if present; otherwise it is loaded by name.
            var module = global.Obf_RuA<Obf_ff>("LC_TaskHelper") ?? LuaPatches.Module(manager, global, "lc_taskhelper");

            // The filter: our goals and event rows always show.
            _originalCheck = module?.Obf_RuA<object>("CheckShowMainTask") as Obf_Ef;
            // Each function is swapped only when its original was found.
            if (_originalCheck != null)
                module.Obf_luA("CheckShowMainTask", CheckHandler);

            // The tracker's click.
            _originalFollow = module?.Obf_RuA<object>("DealFollow") as Obf_Ef;
            if (_originalFollow != null)
                module.Obf_luA("DealFollow", FollowHandler);

            UnityEngine.Debug.Log($"[LansaNix.Tracker] filter {(_originalCheck != null ? "wrapped" : "NOT found")}," +
                                  $" click {(_originalFollow != null ? "wrapped" : "NOT found")}");
        }

        private static bool Check(object config, object map)
        {
            if (Goal(config, "_iTaskID") != null || Event(config, "_iTaskID")) return true;
            var result = _originalCheck?.Obf_HuA(config, map);
            // A missing or nil result hides the row; a bool is used as is, and any other value
            // shows the row. Example: false hides, a table shows.
            return result != null && result.Length > 0 && result[0] != null && (!(result[0] is bool b) || b);
        }

        // Whether the row's task is one of our event tasks.
        private static bool Event(object row, string key)
        {
            // A missing key, or a value that cannot be read as a number, means the row is not an
            // event.
            if (!(row is Obf_ff ff) || ff.Obf_RuA<object>(key) is not {} time) return false;
            try { return EventRows.IsEvent(Convert.ToInt64(time)); }
            catch (FormatException) { return false; }
            catch (InvalidCastException) { return false; }
        }

        private static void Follow(object taskInfo)
        {
            if (Event(taskInfo, "id"))
            {
                // A missing id gives 0, which matches no case and falls through to the idle page.
                var task = taskInfo is Obf_ff ff && ff.Obf_RuA<object>("id") is {} id
                    ? Convert.ToInt64(id) : 0L;
                if (task == 99160009L) { WeeklyPage.Open(); return; }
                if (task == PvpTrackerTask) { NativeIdleShop.OpenFunction(25); return; } // PvP
                if (task == TitanTrackerTask) { NativeIdleShop.Request("titan:start"); return; }
                if (task == GuildBossTrackerTask) { NativeIdleShop.Request("guildboss:start"); return; }
                if (task == RebirthTrackerTask) { NativeIdleShop.Request("rebirth:ask"); return; }
                if (task == GuideTrackerTask) { NativeIdleShop.OpenFunction(48); return; } // the Guide
                if (task == 99160005L && EventLottery.Wanted) { EventLottery.Open(); return; }
                // Any other event task opens the idle page.
                NativeIdleShop.OpenIdle();
                return;
            }
            var line = Goal(taskInfo, "id");
            // Rows that are neither events nor goals keep the game's own click behavior.
            if (line == null) { _originalFollow?.Obf_HuA(taskInfo); return; }
            UnityEngine.Debug.Log($"[LansaNix.Tracker] goal {line.task} -> {line.panel}");
            switch (line.panel)
            {
                case "UI_Sys_OnHookPanel": NativeIdleShop.OpenHunts(); break;
                case "UI_Sys_StrengthenPanel": NativeIdleShop.OpenForge(); break; // the equipment tab
                default:
                    // A goal with no panel name does nothing on click.
                    if (!string.IsNullOrEmpty(line.panel))
                        NativeIdleShop.OpenNativePanel(line.panel);
                    break;
            }
        }

        private static IdleGoals.GoalLine Goal(object row, string key)
        {
            // Goals are ignored while IdleGoals.Wanted is false, so only event rows and the
            // original filter apply.
            if (!IdleGoals.Wanted || !(row is Obf_ff ff) || ff.Obf_RuA<object>(key) is not {} id) return null;
            try { return IdleGoals.Line(Convert.ToInt64(id)); }
            catch (FormatException) { return null; }
            catch (InvalidCastException) { return null; }
        }
    }
}
