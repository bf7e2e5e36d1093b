/*
 * Keeps the client's server-day and level gates in step with the server's open-function list.
 * Install saves the original Lua functions and puts delegates in their place in the Lua tables.
 * Probe scans the open-function list at most once every five seconds and sets two shared flags.
 * The wrappers read those flags and otherwise defer to the saved originals. Probe does nothing
 * until Install has saved the progress function, and cached gate values last until the next
 * Install.
 */
namespace LansaNix.ClientHooks
{
    using System;
    using System.Collections.Generic;
    using LuaTable = Obf_R.Obf_ff;
    using LuaFunction = Obf_R.Obf_Ef;
    using UnityEngine;

    // Lets the client's server-day and level gates follow the server's own open-function state
    // instead of the client's day count. The client's function helper, the server-day condition
    // checkers, the season page's current stage and the exploration chapter check are wrapped.
    // When the server reports a function open whose gate the client's day count or level would
    // keep closed, the gates count as met and the season page moves to the farthest stage that
    // loads anything.
    public static class ServerDayGates
    {
        const long ServerDay = 3031;   // LC_ConditionType.ServerDay
        const long PlayBookSeconds = 3030;
        /// <summary>
        /// Condition type handed to the progress function when Probe reads a function's level gate.
        /// </summary>
        const long BaseLevel = 1002;
        /// <summary>
        /// A level gate at or above this value sets _contentOpen, provided the server reports that
        /// function open.
        /// </summary>
        const long NeverLevel = 999;
        /// <summary>
        /// Minimum real-time seconds between two probe scans.
        /// </summary>
        const float ProbeSeconds = 5f;

        static LuaTable _global;
        /// <summary>
        /// Saved originals. The wrappers call these rather than the replaced table entries, so a
        /// wrapper never calls itself.
        /// </summary>
        static LuaFunction _progress, _isOpen, _serverDay, _playBook, _stage, _stageList, _chapter;
        static bool _gatesOpen;      // the server opens a function behind a server-day gate
        static bool _contentOpen;    // the server opens a function behind a level gate
        /// <summary>
        /// Per-function gate values read through _progress. They are cleared only by Install, so a
        /// changed gate is not seen until a reinstall.
        /// </summary>
        static readonly Dictionary<long, long> DayGate = new Dictionary<long, long>();
        static readonly Dictionary<long, long> LevelGate = new Dictionary<long, long>();
        /// <summary>
        /// MinValue lets the first Probe after Install scan at once.
        /// </summary>
        static float _nextProbe = float.MinValue;
        /// <summary>
        /// Texts already logged. Note and Once log each distinct text once, and since texts carry
        /// ids and numbers, this set grows with each new combination.
        /// </summary>
        static readonly HashSet<string> Reported = new HashSet<string>();

        internal static bool ContentOpen => _contentOpen;

        /// <summary>
        /// Held in static fields, so every Install hands Lua the same delegate instance and it
        /// stays referenced.
        /// </summary>
        readonly static Progress ProgressWrapper = FunctionProgress;
        readonly static Check ServerDayWrapper = CheckServerDay;
        readonly static Check PlayBookWrapper = CheckPlayBook;
        readonly static Stage StageWrapper = CurrentStage;
        readonly static Phase PhaseWrapper = ChapterOpen;

        public delegate bool Check(object env, object input);
        public delegate bool Phase(object phase);
        public delegate object Progress(object functionId, object conditionType);
        public delegate object Stage();

        internal static void Install(LuaTable global, LuaTable functionHelper, LuaTable conditionDefine,
            LuaTable seasonHelper, LuaTable exploration)
        {
            // Resets every field first, so a reinstall keeps no originals, flags or cached gates
            // from an earlier Lua state.
            _global = global;
            _chapter = null;
            _stageList = null;
            _stage = null;
            _playBook = null;
            _serverDay = null;
            _isOpen = null;
            _progress = null;
            DayGate.Clear();
            LevelGate.Clear();
            _gatesOpen = _contentOpen = false;
            _nextProbe = float.MinValue;

            // Both functions are required: FunctionProgress and ServerSaysOpen depend on them.
            // Without either one, nothing is wrapped and Probe returns early.
            LuaFunction progress = functionHelper?.Obf_RuA<LuaFunction>("GetFunctionProgressByDefine");
            LuaFunction isOpen = functionHelper?.Obf_RuA<LuaFunction>("CheckFunctionIsOpen");
            if (progress == null || isOpen == null)
            {
                Debug.LogWarning("[LansaNix.ServerDayGates] LC_FunctionHelper.GetFunctionProgressByDefine/CheckFunctionIsOpen not found; " +
                    "season cards and server-day conditions keep the client's own day count");
                return;
            }
            _progress = progress;
            _isOpen = isOpen;
            // The entry is replaced only after _progress is saved, so FunctionProgress can still
            // reach the original.
            functionHelper.Obf_luA<string, Progress>("GetFunctionProgressByDefine", ProgressWrapper);

            string cond;
            try
            {
                // Checkers are keyed by condition type, and each one is wrapped only if present.
                LuaTable checks = conditionDefine?.Obf_RuA<LuaTable>("m_kCheckFunctionGroup");
                _serverDay = checks?.Obf_ruA<long, LuaFunction>(ServerDay);
                _playBook = checks?.Obf_ruA<long, LuaFunction>(PlayBookSeconds);
                if (_serverDay != null)
                    checks.Obf_luA<long, Check>(ServerDay, ServerDayWrapper);
                if (_playBook != null)
                    checks.Obf_luA<long, Check>(PlayBookSeconds, PlayBookWrapper);
                cond = checks == null
                    ? "not found (LC_ConditionDefine.m_kCheckFunctionGroup missing)"
                    : "3031 " + (_serverDay != null ? "wrapped" : "missing") + ", 3030 " + (_playBook != null ? "wrapped" : "missing");
            }
            catch (Exception e)
            {
                // An exception can leave one checker wrapped and the other not. The stage and
                // exploration installs still run.
                cond = "partly wrapped or not (" + e.GetType().Name + ": " + e.Message + ")";
            }

            // InstallStage and InstallExploration run while this message is built, and each
            // returns its own status text.
            Debug.Log("[LansaNix.ServerDayGates] season card day gates follow the server's function state; " +
                "condition checkers " + cond + "; season page stage " + InstallStage(seasonHelper) +
                "; exploration chapters " + InstallExploration(exploration));
        }

        // Wraps the season page's GetCurrentStageId; GetStageList is kept to read the stages.
        static string InstallStage(LuaTable seasonHelper)
        {
            try
            {
                LuaFunction stage = seasonHelper?.Obf_RuA<LuaFunction>("GetCurrentStageId");
                LuaFunction list = seasonHelper?.Obf_RuA<LuaFunction>("GetStageList");
                if (stage == null || list == null)
                    return "not wrapped (LC_SeasonHelper methods missing)";
                // Both originals are saved, because CurrentStage calls the stage getter and also
                // reads the stage list.
                _stage = stage;
                _stageList = list;
                seasonHelper.Obf_luA<string, Stage>("GetCurrentStageId", StageWrapper);
                return "wrapped";
            }
            catch (Exception e)
            {
                return "not wrapped (" + e.GetType().Name + ": " + e.Message + ")";
            }
        }

        // The client's own stage, unless the server opens gated content: then the last stage
        // whose activity list's first entry loads anything, if it lies past the client's stage.
        static object CurrentStage()
        {
            // The original runs first, so the client's stage is always at hand as the fallback.
            object working = First(_stage.Obf_HuA());
            if (!_contentOpen && !_gatesOpen)
                return working;
            try
            {
                LuaTable sl = First(_stageList.Obf_HuA()) as LuaTable;
                List<long> stages = new List<long>();
                // Reads the Lua array from index 1 and stops at the first entry converting to zero
                // or less.
                for (long i = 1; sl != null; i++)
                {
                    long stage = LuaPatches.ToLong(sl.Obf_ruA<long, object>(i));
                    if (stage <= 0)
                        break;
                    stages.Add(stage);
                }
                // farthest stage that loads something
                int farthest = -1;
                // Scans from the end, so the first match is the last stage with activities.
                for (int i = stages.Count - 1; i >= 0 && farthest < 0; i--)
                    if (HasActivities(stages[i]))
                        farthest = i;
                // Keeps the client's stage when no stage has activities or when its index is at or
                // past the found one. A null or unlisted stage counts as index -1 and is replaced.
                // Example: stages [10,20,30] where only 20 has activities; a client at 10 gets 20,
                // while a client at 30 keeps 30.
                if (farthest < 0 || (working == null ? -1 : stages.IndexOf(LuaPatches.ToLong(working))) >= farthest)
                    return working;
                Note("season page: every chapter counts as started " +
                    "(the server opens content), stage " + stages[farthest] + " instead of " + (working ?? "none"));
                return stages[farthest];
            }
            catch (Exception e)
            {
                // Any failure falls back to the client's own stage.
                Once("stage: " + e.GetType().Name + ": " + e.Message);
            }
            return working;
        }

        // does a page's first activity entry load anything?
        static bool HasActivities(long stage)
        {
            // Gets the DB manager singleton through GetInstance, called with the table itself as
            // first argument. It then asks the multiverse stage config for the stage's activity id
            // list.
            LuaTable db = _global?.Obf_RuA<LuaTable>("Lua_DBManager");
            LuaTable multiverse = (First(db?.Obf_RuA<LuaFunction>("GetInstance")?.Obf_HuA(db)) as LuaTable)
                ?.Obf_RuA<LuaTable>("m_kCFG_MultiverseStage");
            LuaTable list = First(multiverse?.Obf_RuA<LuaFunction>("GetStageActivityIDList")?.Obf_HuA(multiverse, stage)) as LuaTable;
            // Only the first id is checked; a first entry converting to zero or less counts as
            // empty.
            return list != null && LuaPatches.ToLong(list.Obf_ruA<long, object>(1L)) > 0;
        }

        /// <summary>
        /// First Lua return value, or null when there is none.
        /// </summary>
        static object First(object[] result) => result == null || result.Length == 0 ? null : result[0];

        // Chapter openness on the exploration page: open whenever the server opens gated content,
        // otherwise the original check decides.
        static bool ChapterOpen(object phase)
        {
            // Both flags are set only by Probe.
            if (_contentOpen || _gatesOpen)
            {
                Note("exploration chapter " + LuaPatches.ToLong(phase) + " counts as open (the server opens content)");
                return true;
            }
            // When no original is saved, result is null and the chapter counts as closed.
            object[] result = _chapter?.Obf_HuA((object)phase);
            return result != null && result.Length > 0 && result[0] is bool open && open;
        }

        static string InstallExploration(LuaTable exploration)
        {
            try
            {
                LuaFunction chapter = exploration?.Obf_RuA<LuaFunction>("IsChapterInActivityTime");
                if (chapter == null)
                    return "not wrapped (LC_SeasonExplorationHelper.IsChapterInActivityTime missing)";
                _chapter = chapter;
                exploration.Obf_luA<string, Phase>("IsChapterInActivityTime", PhaseWrapper);
                return "wrapped";
            }
            catch (Exception e)
            {
                return "not wrapped (" + e.GetType().Name + ": " + e.Message + ")";
            }
        }

        // A function's start-condition value: a server-day gate of a function the server reports
        // open reads as 0 (reached); everything else comes from the original.
        static object FunctionProgress(object functionId, object conditionType)
        {
            try
            {
                // Only condition types 3031 and 3030 are overridden, and only when the open check
                // says yes. An exception falls through to the original.
                long condition = LuaPatches.ToLong(conditionType);
                if ((condition == ServerDay || condition == PlayBookSeconds) && ServerSaysOpen(functionId))
                {
                    Note("function " + LuaPatches.ToLong(functionId) + ": server-day gate " + condition + " reads as reached (the server reports it open)");
                    return 0L;
                }
            }
            catch (Exception e)
            {
                Once("progress: " + e.GetType().Name + ": " + e.Message);
            }
            object[] result = _progress.Obf_HuA(functionId, conditionType); // not the wrapper
            // A missing or nil result also becomes 0L, the same value the override returns.
            return result == null || result.Length == 0 || result[0] == null ? 0L : result[0];
        }

        /// <summary>
        /// The original always runs first, and _gatesOpen then passes the check whatever it
        /// answered.
        /// </summary>
        static bool CheckServerDay(object env, object input) => Checked(_serverDay, env, input) || _gatesOpen;
        static bool CheckPlayBook(object env, object input) => Checked(_playBook, env, input) || _gatesOpen;

        static bool Checked(LuaFunction original, object env, object input)
        {
            object[] result = original?.Obf_HuA(env, input);
            // Any result that is not a boolean true counts as false.
            return result != null && result.Length > 0 && result[0] is bool b && b;
        }

        // The client's function helper asked whether a function is open.
        static bool ServerSaysOpen(object functionId)
        {
            // Passes false as a second argument. A missing function or a result other than true
            // counts as closed.
            object[] result = _isOpen?.Obf_HuA(functionId, false);
            return result != null && result.Length > 0 && result[0] is bool b && b;
        }

        // Every few seconds, looks through the open-function list: a function that is open though
        // its server-day gate lies past the server's open day count opens the day gates, and one
        // open behind a level gate of 999 or more opens content.
        internal static void Probe()
        {
            // Probing needs _progress plus at least one of the two checkers or the stage getter.
            // The exploration wrapper alone does not enable it.
            if (_progress == null || (_serverDay == null && _playBook == null && _stage == null))
                return;

            // Real time, so the throttle is unaffected by Time.timeScale.
            float now = Time.realtimeSinceStartup;
            if (now < _nextProbe)
                return;
            // Set before scanning, so a scan that throws still waits five seconds before the next
            // try.
            _nextProbe = now + ProbeSeconds;

            bool gates = false;
            bool content = false;
            try
            {
                // long.MinValue when ServerInfo is missing, which switches off the day test below.
                long day = OpenDayCount();
                LuaTable open = Asset("AllOpenFunctionInfo");
                if (open != null)
                {
                    foreach (long id in new List<long>(open.Obf_quA<long>()))
                    {
                        // A test is skipped once its flag is set. The day gate is read with
                        // condition 3031 only. Example: open day 12 and a function gated at day 30
                        // gives 30 > 12, so if the server reports it open, the day gates open.
                        bool byDay = !gates && day != long.MinValue && Gate(id, DayGate, ServerDay) > day;
                        bool byLevel = !content && Gate(id, LevelGate, BaseLevel) >= NeverLevel;
                        // ServerSaysOpen is asked only for functions whose gate would keep them
                        // closed.
                        if ((byDay || byLevel) && ServerSaysOpen(id))
                        {
                            if (byDay)
                            {
                                Note("server opens server-day gates: function " + id + " is open on day " + day + " (its gate: day " + Gate(id, DayGate, ServerDay) + ")");
                                gates = true;
                            }
                            if (byLevel)
                            {
                                Note("server opens content: function " + id + " is open (its level gate: " + Gate(id, LevelGate, BaseLevel) + ")");
                                content = true;
                            }
                            // Stops early once both flags are found.
                            if (gates && content)
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Once("probe: " + e.GetType().Name + ": " + e.Message);
            }

            // Logs only on a change. The flags are recomputed on every scan, so they drop back to
            // false when nothing qualifies. After an exception they keep whatever was found before
            // it.
            if (gates != _gatesOpen)
                Debug.Log("[LansaNix.ServerDayGates] server-day conditions " + (gates ? "count as met" : "follow the client's day count"));
            if (content != _contentOpen)
                Debug.Log("[LansaNix.ServerDayGates] server " + (content ? "opens content (season page from the first week)" : "keeps the original's rules"));
            _gatesOpen = gates;
            _contentOpen = content;
        }

        // A function's start-condition value as the original helper reports it, cached.
        static long Gate(long functionId, Dictionary<long, long> cache, long conditionType)
        {
            // A cache hit skips the Lua call. A missing result is cached as 0.
            if (cache.TryGetValue(functionId, out long value))
                return value;
            object[] result = _progress.Obf_HuA(functionId, conditionType);
            value = result != null && result.Length > 0 ? LuaPatches.ToLong(result[0]) : 0;
            cache[functionId] = value;
            return value;
        }

        static long OpenDayCount() =>
            Asset("ServerInfo") is LuaTable info ? LuaPatches.ToLong(info.Obf_RuA<object>("iOpenDayCount")) : long.MinValue;

        static LuaTable Asset(string name)
        {
            // Reads _global once, so every lookup below uses the same table.
            LuaTable global = _global;
            LuaTable assets = global?.Obf_RuA<LuaTable>("LC_AssetManagerIns");
            LuaFunction exec = assets?.Obf_RuA<LuaFunction>("ExecCmd");
            // Reads the SelectOnly command value through a dotted path on the global table.
            object selectOnly = global?.Obf_LuA<object>("enum_AssetManager_Cmd.SelectOnly");
            if (exec == null || selectOnly == null)
                return null;
            // ExecCmd is called with the asset manager as its first argument, and a non-table
            // result reads as null.
            object[] result = exec.Obf_HuA(assets, selectOnly, name);
            return result != null && result.Length > 0 ? result[0] as LuaTable : null;
        }

        static void Once(string message)
        {
            // Logs as a warning. It shares the Reported set with Note, so a text already logged by
            // either one is not logged again.
            if (Reported.Add(message))
                Debug.LogWarning("[LansaNix.ServerDayGates] " + message);
        }

        static void Note(string message)
        {
            // Logs as information, deduplicated through the same set as Once.
            if (Reported.Add(message))
                Debug.Log("[LansaNix.ServerDayGates] " + message);
        }
    }
}
