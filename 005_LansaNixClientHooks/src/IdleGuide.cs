/*
 * Adds a growth guide theme with its own steps to the game's become-stronger config, and redirects
 * jumps for those steps. Apply keeps the view only when it has a positive module and at least one
 * step. Inject stores the texts in LanguageKV, then writes the theme row keyed by the module and
 * one task row per step. Patch swaps the helper's DoJumpByStrongerID for Jump, which opens a
 * step's go target and passes any other task id to the saved original. RelabelSteps works on the
 * open guide window and switches button labels according to each title.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace LansaNix.ClientHooks;

public static class IdleGuide
{
    // Per-stage badges. Each step is added as a task row of the module the
    // guide opens with; its "go" target is opened when the player jumps to it.
    [Serializable]
    public sealed class Step
    {
        /// <summary>
        /// Task id of the step's row; Jump matches incoming ids against it.
        /// </summary>
        public long task;
        /// <summary>
        /// Written as the row's _iStrongerRank.
        /// </summary>
        public int stage;
        public string name = "";
        public string text = "";
        /// <summary>
        /// Passed to NativeIdleShop.OpenGuideStep when the player jumps to this step.
        /// </summary>
        public string go = "";
    }

    [Serializable]
    public sealed class View
    {
        /// <summary>
        /// Key of the theme row and the _iTaskSonType of every step row. It must be above zero for
        /// the view to be kept.
        /// </summary>
        public int module;
        public string name = "";
        public Step[] steps = Array.Empty<Step>();
    }

    /// <summary>
    /// Same shape as the helper function it replaces: the helper table and the task id.
    /// </summary>
    public delegate void JumpMethod(object self, object task);

    /// <summary>
    /// The theme name takes TextBase+1, and each step takes the next two ids. Step 0 gets +2 and
    /// +3, step 1 gets +4 and +5.
    /// </summary>
    const long TextBase = 99150000000L;
    const long ProgressCondition = 103022;

    static View _view;

    /// <summary>
    /// Set by Patch. It stays null when the helper function was not found, and Jump then does
    /// nothing for tasks that are not guide steps.
    /// </summary>
    private static Obf_R.Obf_Ef _originalJump;

    /// <summary>
    /// A single delegate instance, created once, is what Patch stores in the helper.
    /// </summary>
    private static readonly JumpMethod JumpHandler = Jump;

    internal static bool Wanted => _view != null && _view.module > 0 && _view.steps.Length > 0;
    internal static int Module => _view?.module ?? 0;

    internal static bool Apply(View view)
    {
        // A null view, a module of zero or less, or a null or empty step list leaves _view null.
        // This also keeps Wanted from reading a null steps array.
        _view = view != null && view.module > 0 && view.steps != null && view.steps.Length > 0 ? view : null;
        if (!Wanted)
        {
            return false;
        }
        var rows = Inject();
        Debug.Log("[LansaNix.Guide] theme " + Module + ", " + _view.steps.Length + " steps: " + (rows ? "added" : "NOT added"));
        return rows;
    }

    /// <summary>
    /// Can run again. Ids restart at TextBase each time, so the same rows and texts are rewritten
    /// rather than added twice.
    /// </summary>
    internal static bool Inject()
    {
        if (!Wanted)
        {
            return false;
        }
        var _g = PassChallenges.Global;
        var dbm = PassChallenges.Configs();
        var texts = _g?.Obf_RuA<Obf_R.Obf_ff>("LanguageKV");
        // The table lookups are skipped when the config store is missing, and the null check below
        // then stops the method.
        var becomeStronger = dbm == null ? null : PassChallenges.Values(dbm, "m_kCFG_BecomeStrongerConfig");
        var tasks = dbm == null ? null : PassChallenges.Values(dbm, "m_kCFG_TaskConfig");
        if (texts == null || becomeStronger == null || tasks == null)
        {
            Debug.LogWarning("[LansaNix.Guide] config tables not found");
            return false;
        }

        var id = TextBase;
        long nameId = ++id;
        PassChallenges.Text(texts, nameId, _view.name);
        PassChallenges.RawSet(becomeStronger, Module, PassChallenges.Row(
            "_iID", (long)Module,
            "_iName", PassChallenges.List(nameId),
            "_iSort", 0L,
            "_iUnlocklevel", 1L,
            "_iFunction", 26L,
            "_kIcon", "becomestronger_icon_growingup02.png",
            "_kIconLight", "becomestronger_icon_growingup01_02.png"));
        // The cached id list is dropped so it is rebuilt with our entry.
        var def = dbm.Obf_RuA<Obf_R.Obf_ff>("m_kCFG_BecomeStrongerConfig");
        def?.Obf_luA<string, object>("m_kAllIDList", null);

        foreach (var step in _view.steps)
        {
            // Name id, then description id, for this step.
            long n = ++id, d = ++id;
            PassChallenges.Text(texts, n, step.name);
            PassChallenges.Text(texts, d, step.text);
            var track = PassChallenges.List(PassChallenges.List("25", "-1", "TOPBAR", "UI_Sys_OnHookPanel"));
            // Every step row uses task type 20, a fixed progress target of 1 and a track to the
            // on-hook panel. Only the id, stage and texts differ between steps.
            PassChallenges.RawSet(tasks, step.task, PassChallenges.Row(
                "_iTaskID", step.task,
                "_iTaskType", 20L,
                "_iTaskSonType", (long)Module,
                "_iStrongerRank", (long)step.stage,
                "_iTaskDescribe", PassChallenges.List(d),
                "_iName", PassChallenges.List(n),
                "_kProgressTarget", PassChallenges.List(PassChallenges.List(ProgressCondition, 1L)),
                "_kTrack", track,
                "_kPCTrack", track,
                "_iStrongerSource", PassChallenges.List(),
                "_kDeliverTask", PassChallenges.List(1L),
                "_iAward", 0L,
                "_iShowTaskProgress", 0L,
                "_iAcquire", PassChallenges.List(),
                "_iBeforeDescribe", PassChallenges.List(0L),
                "_iCondition", 0L,
                "_iDefeat", 0L,
                "_iDungeonDifficulty", 0L,
                "_iDungeonID", 0L,
                "_iIfGiveUp", 0L,
                "_iIfRepeat", 0L,
                "_iIfReset", 0L,
                "_iIsGlobalTask", 0L,
                "_iShowAccept", 0L,
                "_iShowItem", 0L,
                "_iShowItemDisc", PassChallenges.List(0L),
                "_iShowOnMap", 0L,
                "_iShowTag", PassChallenges.List(0L),
                "_iStageName", PassChallenges.List(0L),
                "_iTargetDescribe", PassChallenges.List(0L),
                "_iTaskRank", 0L,
                "_kAcceptAction", PassChallenges.List(PassChallenges.List("")),
                "_kAcceptTask", PassChallenges.List(),
                "_kEXECAction", PassChallenges.List(PassChallenges.List("")),
                "_kEXP", PassChallenges.List(),
                "_kIcon", "",
                "_kMultiverseArray", PassChallenges.List(),
                "_kNPCAcceptMark", "",
                "_kNPCDeliverMark", "",
                "_kNPCProgressMark", "",
                "_kObjective", 0L,
                "_kPic", "",
                "_kPreTask", PassChallenges.List(),
                "_kStartTime", PassChallenges.List(),
                "_kTimeLimit", 0L));
        }
        return true;
    }

    // Widgets whose title starts with "Guia:" get "Ir" on their button; the
    // others get the stock "Melhorar" back.
    internal static void RelabelSteps()
    {
        // Does nothing while the guide window is not open. A label is written only when it
        // differs, so repeated calls change nothing once the labels are set.
        var window = GameObject.Find("UI_Sys_BecomeStronger_GrowthGuideWindow(Clone)");
        if (window == null)
        {
            return;
        }
        foreach (var title in window.GetComponentsInChildren<TMP_Text>(false))
        {
            if (title.name != "Title_TTxt")
            {
                continue;
            }
            var widget = title.transform;
            // Climbs from the title to the list widget that holds it; a title outside such a
            // widget is skipped.
            while (widget != null && !widget.name.StartsWith("UI_Sys_BecomeStronger_GrowthGuideTask_ListWidget", StringComparison.Ordinal))
            {
                widget = widget.parent;
            }
            if (widget == null)
            {
                continue;
            }
            bool guide = (title.text ?? "").StartsWith("Guia:", StringComparison.Ordinal);
            foreach (var label in widget.GetComponentsInChildren<TMP_Text>(true))
            {
                // Only a Txt_White label two levels under an object named GoPromotion_Btn is
                // treated as the button text.
                if (label.name != "Txt_White" || label.transform.parent == null ||
                    label.transform.parent.parent == null || label.transform.parent.parent.name != "GoPromotion_Btn")
                {
                    continue;
                }
                // A widget whose label reads "Ir" but whose title no longer starts with "Guia:" is
                // set back to "Melhorar".
                if (guide && label.text != "Ir")
                {
                    label.text = "Ir";
                }
                else if (!guide && label.text == "Ir")
                {
                    label.text = "Melhorar";
                }
            }
        }
    }

    // Wraps the helper's jump so our steps open their own target; any other
    // task goes to the game's handler.
    internal static void Patch(LA_LuaManager manager, Obf_R.Obf_ff global)
    {
        // The helper is taken from the global table, or loaded by name when it is not there yet.
        var helper = global.Obf_RuA<Obf_R.Obf_ff>("LC_BecomeStrongerHelper") ?? LuaPatches.Module(manager, global, "lc_becomestrongerhelper");
        _originalJump = helper?.Obf_RuA<object>("DoJumpByStrongerID") as Obf_R.Obf_Ef;
        // When the original is missing, the helper is left unchanged and the game keeps its own
        // handler.
        if (_originalJump != null)
        {
            helper.Obf_luA<string, JumpMethod>("DoJumpByStrongerID", JumpHandler);
        }
        Debug.Log("[LansaNix.Guide] go " + (_originalJump != null ? "wrapped" : "NOT found"));
    }

    private static void Jump(object self, object task)
    {
        Step step = null;
        if (Wanted && task != null)
        {
            long id;
            try
            {
                // A task value that cannot be converted becomes 0, which matches only a step whose
                // task id is 0.
                id = Convert.ToInt64(task);
            }
            catch (Exception)
            {
                id = 0;
            }
            // The loop has no break, so with duplicate task ids the last matching step wins.
            foreach (var s in _view.steps)
            {
                if (s.task == id)
                {
                    step = s;
                }
            }
        }
        // An unmatched task, or any task while no view is set, goes to the original handler with
        // the same arguments.
        if (step == null)
        {
            _originalJump?.Obf_HuA(self, task);
            return;
        }
        Debug.Log("[LansaNix.Guide] go " + step.task + " -> " + step.go);
        NativeIdleShop.OpenGuideStep(step.go);
    }
}
