/*
 * Writes idle hunt goals into the game's loaded config tables so they show up as regular tasks.
 * Apply stores the goal lines and, when there are any, InjectNow looks up the global config store
 * and the LanguageKV text table and passes them to Inject. For each line, Inject writes a
 * multiverse group row, an award row, five text entries, a task row and a daily activity row, and
 * ties them together through shared ids. Present then confirms the result by reading back the
 * first line's daily row. Line lets other code find a goal by its task id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

namespace LansaNix.ClientHooks;

// Idle hunt tasks, added as ordinary task rows with a daily activity row,
// a multiverse group row and an award preview row each.
public static class IdleGoals
{
    /// <summary>
    /// One goal. task keys its task row, row keys its daily activity row, and the text fields
    /// become LanguageKV entries.
    /// </summary>
    [Serializable]
    public sealed class GoalLine
    {
        public int row;
        public int points;
        /// <summary>
        /// Written unchanged to the daily row's _iRank, and negated into the task row's _iTaskRank.
        /// </summary>
        public int rank;
        /// <summary>
        /// When set, the daily row's _iRefreshWeek, _iResetTimeType and _iType get 2, 105 and 2
        /// instead of 1, 5 and 1.
        /// </summary>
        public bool weekly;
        public long task;
        /// <summary>
        /// Progress goal for the task row; any value below 1 is raised to 1 there.
        /// </summary>
        public long target;
        public string name = "";
        public string brief = "";
        public string detail = "";
        /// <summary>
        /// Progress text; the part before its first colon also becomes the target text entry.
        /// </summary>
        public string progress = "";
        public string icon = "";
        public string post = "";
        public string layer = "";
        /// <summary>
        /// When empty, the task track and the daily action are written as empty entries, and layer
        /// and param are ignored.
        /// </summary>
        public string panel = "";
        public string param = "";
    }

    /// <summary>
    /// Replaced as a whole by Apply and never null, because Apply maps null to an empty array.
    /// </summary>
    private static GoalLine[] _lines = Array.Empty<GoalLine>();

    /// <summary>
    /// Text ids are handed out upward from here, five per line: the first line gets TextBase+1 to
    /// +5, the second +6 to +10.
    /// </summary>
    const long TextBase = 99140000000L;
    const long TaskType = 5;
    const long ProgressCondition = 103022;
    /// <summary>
    /// Each line takes the next id, so the first line gets 99140901. That one id keys both the
    /// group row and the award row, and it is the daily row's _iPreAward.
    /// </summary>
    const long PreviewBase = 99140900;      // award config ids
    const long ActivityPoints = 5;          // award row's preview item type, "Pontos de atividade"

    internal static bool Wanted => _lines.Length > 0;

    /// <summary>
    /// Linear scan that returns the first line with this task id, or null when none matches.
    /// </summary>
    internal static GoalLine Line(long task)
    {
        foreach (var line in _lines)
        {
            if (line.task == task)
            {
                return line;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns false without touching any table when the list is null or empty. Otherwise it
    /// reports whether the rows were written and confirmed.
    /// </summary>
    internal static bool Apply(GoalLine[] lines)
    {
        _lines = lines ?? Array.Empty<GoalLine>();
        if (_lines.Length == 0) { return false; }
        bool ok = InjectNow();
        Debug.Log("[LansaNix.Goals] " + _lines.Length + " hunt goal rows " + (ok ? "added" : "NOT added"));
        return ok;
    }

    /// <summary>
    /// Fails softly: with no global, config store or text table it returns false, and the
    /// &amp;&amp; chain calls Inject only when both tables were found.
    /// </summary>
    private static bool InjectNow()
    {
        var _g = PassChallenges.Global;
        if (_g == null) { return false; }
        var dbm = PassChallenges.Configs();
        var texts = _g.Obf_RuA<Obf_R.Obf_ff>("LanguageKV");
        return dbm != null && texts != null && Inject(dbm, texts);
    }

    // Adds the form, award, task and daily activity rows of every line.
    internal static bool Inject(Obf_R.Obf_ff dbm, Obf_R.Obf_ff texts)
    {
        if (_lines.Length == 0) { return false; }
        var daily = PassChallenges.Values(dbm, "m_kCFG_DailyActivityConfig");
        var tasks = PassChallenges.Values(dbm, "m_kCFG_TaskConfig");
        var forms = PassChallenges.Values(dbm, "m_kCFG_MultiverseGroupConfig");
        var awards = PassChallenges.Values(dbm, "m_kCFG_AwardConfig");
        // All four tables are required. One log line shows which ones were found, and nothing is
        // written when any is missing.
        if (daily == null || tasks == null || forms == null || awards == null)
        {
            Debug.LogWarning("[LansaNix.Goals] a config table is missing (rows " + (daily != null) +
                ", tasks " + (tasks != null) + ", groups " + (forms != null) + ", awards " + (awards != null) + ")");
            return false;
        }

        var id = TextBase;
        long preview = PreviewBase;
        // Shared tag text, referenced by every task row's _iShowTag.
        long meta = 99140000999L;

        PassChallenges.Text(texts, meta, "[Meta]");
        foreach (var line in _lines)
        {
            // Pre-increment, so the ids start one above PreviewBase.
            long taskType_multiverseGroup = ++preview;
            PassChallenges.RawSet(forms, taskType_multiverseGroup, PassChallenges.Row(
                "_iID", taskType_multiverseGroup,
                "_itype", 0L,
                "_iValue_default", taskType_multiverseGroup));
            // The award row holds one entry whose preview is a single pair of item type and
            // amount, so a line with points 30 previews 30 activity points.
            PassChallenges.RawSet(awards, taskType_multiverseGroup, PassChallenges.List(
                PassChallenges.Row(
                    "_iID", taskType_multiverseGroup,
                    "_kPreview", PassChallenges.List(
                        PassChallenges.List(ActivityPoints, (long)line.points)))));

            // Five consecutive ids, in the order name, brief, detail, progress, target.
            long nameId = ++id, brief = ++id, detail = ++id, progressId = ++id, target = ++id;
            PassChallenges.Text(texts, nameId, line.name);
            PassChallenges.Text(texts, brief, line.brief);
            PassChallenges.Text(texts, detail, line.detail);
            PassChallenges.Text(texts, progressId, line.progress);
            // For progress "Monstros: 0/50" the colon is at index 8, which gives "Monstros*". With
            // no colon, or a colon at index 0, the name is used before the star.
            int ci = line.progress.IndexOf(':');
            PassChallenges.Text(texts, target, (ci > 0 ? line.progress.Substring(0, ci) : line.name) + "*");
            // _kTrack and _kPCTrack get the same list. Without a panel it is a single entry
            // holding an empty string.
            var tracks = string.IsNullOrEmpty(line.panel) ? PassChallenges.List(PassChallenges.List("")) :
                PassChallenges.List(PassChallenges.List("25", "-1", line.layer, line.panel));

            // Written at the line's own task id, which the daily row below points back to through
            // _kTaskProgress.
            PassChallenges.RawSet(tasks, line.task, PassChallenges.Row(
                "_iTaskID", line.task,
                "_iTaskType", TaskType,
                "_iTaskSonType", 0L,
                "_iTaskDescribe", PassChallenges.List(brief),
                "_iName", PassChallenges.List(nameId),
                "_kProgressTarget", PassChallenges.List(PassChallenges.List(ProgressCondition, Math.Max(1, line.target))),
                "_kTrack", tracks,
                "_kPCTrack", tracks,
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
                "_iShowTag", PassChallenges.List(meta),
                "_iStageName", PassChallenges.List(0L),
                "_iStrongerRank", 0L,
                "_iStrongerSource", PassChallenges.List(),
                "_iTargetDescribe", PassChallenges.List(progressId),
                "_iTaskRank", (long)-line.rank,
                "_kAcceptAction", PassChallenges.List(PassChallenges.List("")),
                "_kAcceptTask", PassChallenges.List(0L),
                "_kDeliverTask", PassChallenges.List(),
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

            // The daily execute action is empty when there is no panel. Otherwise it is "1", layer
            // and panel, with param appended only when it is set.
            var action = string.IsNullOrEmpty(line.panel) ? PassChallenges.List("") :
                string.IsNullOrEmpty(line.param) ? PassChallenges.List("1", line.layer, line.panel) :
                PassChallenges.List("1", line.layer, line.panel, line.param);
            // _iPreAward links this row to the award row above. Its name, brief, detail and
            // progress ids are the same texts the task row uses.
            PassChallenges.RawSet(daily, (long)line.row, PassChallenges.Row(
                "_iID", (long)line.row,
                "_iActivityType", 0L,
                "_iBriefDescription", PassChallenges.List(0L),
                "_iCheckCondition", 0L,
                "_iCount", 1L,
                "_iDailyTask", 0L,
                "_iDescribe", PassChallenges.List(detail),
                "_iEXECAction", PassChallenges.List(action),
                "_iFunction", 25L,
                "_iGameplayType", 0L,
                "_iGuildActive", 0L,
                "_iIsAuction", 0L,
                "_iIsCustome", 0L,
                "_iIsHide", 1L,
                "_iName", PassChallenges.List(nameId),
                "_iPerTaskPoint", (long)line.points,
                "_iPost", line.post,
                "_iPreAward", taskType_multiverseGroup,
                "_iRank", (long)line.rank,
                "_iRefreshWeek", line.weekly ? 2L : 1L,
                "_iResetTimeType", line.weekly ? 105L : 5L,
                "_iRestrictId", 0L,
                "_iSevLv", 0L,
                "_iTaskDescribe", PassChallenges.List(brief),
                "_iTaskProgressDescribe", PassChallenges.List(progressId),
                "_iTaskReceiveAction", PassChallenges.List(PassChallenges.List("")),
                "_iTimeCtrlId", 0L,
                "_iTimeDescribe", PassChallenges.List(11530200000L),
                "_iTimeLimitId", 0L,
                "_iType", line.weekly ? 2L : 1L,
                "_iiLv", 1L,
                "_kAwardType", PassChallenges.List(),
                "_kDay", PassChallenges.List(1L, 2L, 3L, 4L, 5L, 6L, 7L),
                "_kForm", PassChallenges.List(1L),
                "_kIcon", PassChallenges.List(line.icon),
                "_kMultiverseArray", PassChallenges.List(0L),
                "_kNotice", PassChallenges.List(),
                "_kSheet", PassChallenges.List(1L),
                "_kTaskProgress", PassChallenges.List(line.task),
                "_kTime", PassChallenges.List(500L, 500L)));
        }
        // Success is judged by reading a row back, not by the writes themselves.
        return Present(dbm);
    }

    // True when the first line's daily activity row is in the table.
    internal static bool Present(Obf_R.Obf_ff dbm)
    {
        // With no lines there is nothing to check, so the goals count as present.
        if (_lines.Length == 0) { return true; }
        // Any exception from the lookups is logged and reported as false.
        try
        {
            // rawget, since __index hands back an empty array for a row that is not there.
            var raw = PassChallenges.Global?.Obf_RuA<Obf_R.Obf_Ef>("rawget");
            var rows = PassChallenges.Values(dbm, "m_kCFG_DailyActivityConfig");
            // Only the first line's row is checked. It counts as present when rawget returns an
            // array whose first element is non-null.
            var entry = rows == null ? null : raw?.Obf_HuA(rows, (long)_lines[0].row) as object[];
            return entry != null && entry.Length > 0 && entry[0] != null;
        }
        catch (Exception e) { Debug.LogWarning("[LansaNix.Goals] row check: " + e.Message); return false; }
    }
}
