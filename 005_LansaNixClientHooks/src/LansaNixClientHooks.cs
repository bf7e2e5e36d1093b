/*
 * Two static helpers for the game client. EventRows writes one event task row per given task id
 * into the game's task config table, with name, description and tag texts in the language table,
 * and remembers those ids for IsEvent. FeedbackButton binds the feedback function to Open, which
 * shows the game's text-input panel whose confirm callback, Send, posts the trimmed report with a
 * diagnosis block appended as one network message. Install has to run first, because Open reads
 * the global table it stores. Tick, called separately, adds a copy button to that panel once it is
 * open, and the button puts the same diagnosis on the clipboard.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using TempSystem = TMPro;
namespace LansaNix.ClientHooks
{
    public static class EventRows
    {
        /// <summary>
        /// True only for task ids recorded by the last Apply call; before any call the list is
        /// empty, so every id gives false.
        /// </summary>
        internal static bool IsEvent(long task) => Array.IndexOf(_slots, task) >= 0;
        /// <summary>
        /// Per-slot text ids are this base plus i * 10 + 1, 2 or 3, so slot 2 uses base+21, base+22
        /// and base+23; the shared tag at base+999 ends in 9 and never meets them.
        /// </summary>
        private const long TextBase = 99160000000L;
        [Serializable]
        public sealed class Line { public long task; public long target = 1; public string name = ""; public string line = ""; public string tag = ""; }
        private static long[] _slots = System.Array.Empty<long>();
        /// <summary>
        /// Returns false, writing nothing, when slots is null or empty or when either table is
        /// missing; otherwise it overwrites one config row per slot and returns true.
        /// </summary>
        internal static bool Apply(Line[] lines, long[] slots)
        {
            if (slots == null || slots.Length == 0) return false;
            // The slots are recorded before the tables are looked up, so IsEvent reports them even
            // when Apply then returns false at the next check.
            _slots = slots;
            var cfgRoot = PassChallenges.Configs(); var lang = PassChallenges.Global?.Obf_RuA<Obf_R.Obf_ff>("LanguageKV"); var cfg = cfgRoot == null ? null : PassChallenges.Values(cfgRoot, "m_kCFG_TaskConfig");
            if (lang == null || cfg == null) { UnityEngine.Debug.LogWarning("[LansaNix.Events] config tables not found"); return false; }
            long tagId = TextBase + 999; PassChallenges.Text(lang, tagId, "[Evento]");
            // One nested track list is built once and passed as both _kTrack and _kPCTrack of
            // every row.
            var track = PassChallenges.List(PassChallenges.List("25", "-1", "TOPBAR", "UI_Sys_OnHookPanel"));
            for (int i = 0; i < slots.Length; i++)
            {
                // A null lines array counts as empty; when several lines share a task id, the last
                // one wins, and a slot with no line gets the defaults below.
                Line line = null; foreach (var candidate in lines ?? System.Array.Empty<Line>()) if (candidate.task == slots[i]) line = candidate;
                long nameId = TextBase + i * 10 + 1, descId = TextBase + i * 10 + 2, titleId = TextBase + i * 10 + 3;
                // A tag that is empty or exactly "[Evento]" gives no title, and the row then shows
                // the shared tag text written above.
                bool hasTitle = !string.IsNullOrEmpty(line?.tag) && line.tag != "[Evento]";
                if (hasTitle) PassChallenges.Text(lang, titleId, line.tag);
                PassChallenges.Text(lang, nameId, line?.name ?? "Evento");
                // An empty or missing description is stored as a single space.
                PassChallenges.Text(lang, descId, string.IsNullOrEmpty(line?.line) ? " " : line.line);
                // Math.Max lifts a target of 0 or below to 1, and a missing line also gives 1; the
                // tag "[Mais]" gives rank -100 and every other tag gives 20.
                PassChallenges.RawSet(cfg, slots[i], PassChallenges.Row("_iTaskID", slots[i], "_iTaskType", 5L, "_iTaskSonType", 0L,
                    "_iTaskDescribe", PassChallenges.List(descId), "_iName", PassChallenges.List(nameId),
                    // "Missões em geral" = task 103022 (blacklisted); Fate/Story of Eyes (task 190005)
                    // count as missions, so an event without this goal strands the next Fate assignment
                    "_kProgressTarget", PassChallenges.List(PassChallenges.List(103022L, Math.Max(1L, line?.target ?? 1L))), "_kTrack", track, "_kPCTrack", track,
                    "_iAward", 0L, "_iShowTaskProgress", 0L, "_iAcquire", PassChallenges.List(),
                    "_iBeforeDescribe", PassChallenges.List(0L), "_iCondition", 0L, "_iDefeat", 0L,
                    "_iDungeonDifficulty", 0L, "_iDungeonID", 0L, "_iIfGiveUp", 0L,
                    "_iIfRepeat", 0L, "_iIfReset", 0L, "_iIsGlobalTask", 0L,
                    "_iShowAccept", 0L, "_iShowItem", 0L, "_iShowItemDisc", PassChallenges.List(0L),
                    "_iShowOnMap", 0L, "_iShowTag", PassChallenges.List(hasTitle ? titleId : tagId),
                    "_iStageName", PassChallenges.List(0L), "_iStrongerRank", 0L, "_iStrongerSource", PassChallenges.List(),
                    "_iTargetDescribe", PassChallenges.List(descId), "_iTaskRank", line?.tag == "[Mais]" ? -100L : 20L,
                    "_kAcceptAction", PassChallenges.List(PassChallenges.List("")), "_kAcceptTask", PassChallenges.List(0L),
                    "_kDeliverTask", PassChallenges.List(), "_kEXECAction", PassChallenges.List(PassChallenges.List("")), "_kEXP", PassChallenges.List(),
                    "_kIcon", "", "_kMultiverseArray", PassChallenges.List(), "_kNPCAcceptMark", "",
                    "_kNPCDeliverMark", "", "_kNPCProgressMark", "", "_kObjective", 0L,
                    "_kPic", "", "_kPreTask", PassChallenges.List(), "_kStartTime", PassChallenges.List(),
                    "_kTimeLimit", 0L));
            }
            // The count logged is of lines supplied, not of lines that matched a slot.
            UnityEngine.Debug.Log("[LansaNix.Events] " + (lines?.Length ?? 0) + " event line(s) in " + slots.Length + " slots");
            return true;
        }
    }

    // The feedback text panel: the game's own UI_Com_InputContentPanel (title, multi-line
    // text entry, character limit, confirm). The confirm callback sends one network message
    // (MsgId) carrying the report.
    public static class FeedbackButton
    {
        public const uint MsgId = 77013;
        /// <summary>
        /// The global table is stored before the lookup, so Open can still run even when this
        /// returns early without binding anything.
        /// </summary>
        internal static void Install(Obf_R.Obf_ff global, Obf_R.Obf_ff functionHelper)
        {
            _global = global;
            var special = functionHelper?.Obf_RuA<Obf_R.Obf_ff>("FunctionSpecialFunc");
            if (special == null) { UnityEngine.Debug.LogWarning("[LansaNix.Feedback] LC_FunctionHelper.FunctionSpecialFunc not found; the Feedback button stays inert"); return; }
            // Uses the value of enum_FunctionType.Feedback when it comes back as a long, and
            // FeedbackFunction otherwise.
            long function = global.Obf_LuA<object>("enum_FunctionType.Feedback") is long f ? f : FeedbackFunction;
            special.Obf_luA<long, NoArgs>(function, OpenWrapper);
            UnityEngine.Debug.Log($"[LansaNix.Feedback] function {function} opens the feedback text panel");
        }
        public delegate void NoArgs();
        public delegate void Confirm(object ctrl, object text);
        /// <summary>
        /// Static readonly fields keep one delegate instance for each handler for the life of the
        /// program.
        /// </summary>
        private static readonly NoArgs OpenWrapper = Open;
        private static readonly Confirm ConfirmWrapper = Send;
        private static Obf_R.Obf_ff _global;
        private const long FeedbackFunction = 41;    // enum_FunctionType.Feedback, from an HKA packet
        private const long TitleWord = 90505;        // ID9:WID90505 "Feedback"
        private const long MaxLength = 500;
        private const string Placeholder = "O que deu errado? O que você fez, o que aconteceu e o que esperava?";
        /// <summary>
        /// Builds the panel's data table from the first value returned by table.pack and opens the
        /// popup with it; a missing piece logs a warning, and exceptions are logged, not thrown.
        /// </summary>
        private static void Open()
        {
            try
            {
                var global = _global;
                var packed = global?.Obf_LuA<Obf_R.Obf_Ef>("table.pack")?.Obf_HuA();
                var data = packed != null && packed.Length != 0 ? packed[0] as Obf_R.Obf_ff : null;
                if (data == null) { UnityEngine.Debug.LogWarning("[LansaNix.Feedback] could not make the panel data table"); return; }
                data.Obf_luA<string, object>("titleID", TitleWord);
                data.Obf_luA<string, object>("maxLen", MaxLength);
                data.Obf_luA<string, object>("defaultContentID", Placeholder);
                data.Obf_luA<string, Confirm>("sureClickCallBtn", ConfirmWrapper);
                var uiManager = global.Obf_RuA<Obf_R.Obf_ff>("Lua_UIManagerNewIns");
                var open = uiManager?.Obf_RuA<Obf_R.Obf_Ef>("OpenPanel");
                var layer = global.Obf_LuA<object>("UILayers.POPUP");
                var panelName = global.Obf_LuA<object>("UINames.UI_Com_InputContentPanel");
                if (open == null || layer == null || panelName == null) { UnityEngine.Debug.LogWarning("[LansaNix.Feedback] UI manager or panel not found (open " + (open != null) + ", layer " + layer + ", panel " + panelName + ")"); return; }
                open.Obf_HuA(uiManager, layer, panelName, null, null, null, data);
            }
            catch (Exception e) { UnityEngine.Debug.LogError("[LansaNix.Feedback] open failed: " + e); }
        }
        /// <summary>
        /// Reply text may arrive as a string or another object; whitespace-only input sends
        /// nothing.
        /// </summary>
        private static void Send(object ctrl, object text)
        {
            try
            {
                string body = (text as string ?? text?.ToString() ?? "").Trim();
                if (body.Length == 0) return;
                // the body rides along so an unclear report still identifies the build and machine
                body += "\n\n" + Diagnosis();
                // The body goes out as UTF-8 bytes under MsgId; the length logged below counts
                // characters, diagnosis included.
                NW_CBBNetworkManager.Instance.Obf_jBd(MsgId, System.Text.Encoding.UTF8.GetBytes(body), 0, null);
                UnityEngine.Debug.Log("[LansaNix.Feedback] report sent (" + body.Length + " characters)");
            }
            catch (Exception e) { UnityEngine.Debug.LogError("[LansaNix.Feedback] send failed: " + e); }
        }
        // a button on the panel that copies the diagnosis, cloned from the panel's
        // bottom-right button
        internal static void Tick()
        {
            var panel = GameObject.Find(Panel);
            if (panel == null) return;
            var all = panel.GetComponentsInChildren<Transform>(true);
            var widget = System.Linq.Enumerable.FirstOrDefault(all, t => t.name.StartsWith("UI_Com_InputContentWidget", StringComparison.Ordinal));
            var title = System.Linq.Enumerable.FirstOrDefault(all, t => t.name == "Title_TTxt")?.GetComponent<TempSystem.TMP_Text>();
            if (widget == null || !widget.gameObject.activeInHierarchy || title == null || !(title.text ?? "").Contains("Feedback")) return; // only this panel
            if (System.Linq.Enumerable.Any(all, t => t.name == CopyName)) return; // already made
            var confirm = System.Linq.Enumerable.FirstOrDefault(all, t => t.name == "Cancel_RTransform"); // bottom-right button
            var content = System.Linq.Enumerable.FirstOrDefault(all, t => t.name == "Transf_Content");
            if (confirm == null || content == null) return;
            var copy = GameObject.Instantiate(confirm.gameObject, content, false);
            copy.name = CopyName;
            var layoutElement = copy.GetComponent<LayoutElement>();
            if (layoutElement != null) UnityEngine.Object.Destroy(layoutElement); // the parent's layout group would move it back under the box
            var rect = (RectTransform)copy.transform;
            rect.anchorMin = rect.anchorMax = new Vector2(0.5f, 0.5f);
            rect.pivot = new Vector2(0.5f, 0.5f);
            // Centred in the content area, 170 units below its middle.
            rect.anchoredPosition = new Vector2(0f, -170f);
            copy.SetActive(true);
            foreach (var child in copy.GetComponentsInChildren<Button>(true)) child.onClick.RemoveAllListeners();
            // the cloned button's own click handlers and text localiser are silenced
            foreach (var behaviour in copy.GetComponentsInChildren<MonoBehaviour>(true))
                if (behaviour is IPointerClickHandler && behaviour is not Button && behaviour is not Graphic
                    || behaviour.GetType().Name == "LangTransUtils_TMP") behaviour.enabled = false;
            // Each distinct object that carries a Button gets its own CopyClick, and the clone's
            // root gets one when there are none, so one click can reach more than one receiver.
            var targets = copy.GetComponentsInChildren<Button>(true).Select(b => b.gameObject).Distinct().ToList();
            if (targets.Count == 0) targets.Add(copy);
            foreach (var target in targets)
            {
                target.AddComponent<CopyClick>();
            }
            // Every text label inside the clone is overwritten, whatever the source button said.
            foreach (var label in copy.GetComponentsInChildren<TempSystem.TMP_Text>(true)) label.text = "Copiar diagnóstico";
            // the tip under the text box tells what goes along with the report
            var tip = System.Linq.Enumerable.FirstOrDefault(all, t => t.name == "Tips_TTxt")?.GetComponent<TempSystem.TMP_Text>();
            if (tip != null)
            {
                foreach (var trait in tip.GetComponents<MonoBehaviour>().Where(m => m.GetType().Name == "LangTransUtils_TMP")) trait.enabled = false;
                tip.text = "O diagnóstico do jogo (versão, ping, FPS, tela e computador) vai junto com o relato.";
                tip.color = new Color(0.49f, 0.45f, 0.38f, 1f); // MapSystemPanel's c3
                tip.gameObject.SetActive(true);
            }
            UnityEngine.Debug.Log("[LansaNix.Feedback] diagnosis button added");
        }
        // writes through Unity's IMGUI clipboard by reflection, since that module is not referenced here
        private sealed class CopyClick : MonoBehaviour, IPointerClickHandler
        {
            public void OnPointerClick(PointerEventData eventData) => Copy();
        }
        private static void Copy()
        {
            // _copiedAt starts at -10, so even a click at startup is 10 seconds past it and goes
            // through.
            if (UnityEngine.Time.realtimeSinceStartup - _copiedAt < 1f) return; // the second receiver on the same button
            _copiedAt = UnityEngine.Time.realtimeSinceStartup;
            string diagnosis = Diagnosis();
            try
            {
                // When the type or the property is not found, the null-conditional chain skips the
                // write without throwing, and the dialog below still appears.
                Type.GetType("UnityEngine.GUIUtility, UnityEngine.IMGUIModule")?.GetProperty("systemCopyBuffer")?.SetValue(null, diagnosis, null);
            }
            catch (Exception e) { UnityEngine.Debug.LogWarning("[LansaNix.Feedback] copy: " + e.Message); return; }
            NativeIdleShop.LocalAsk("Diagnóstico copiado", "Cole no seu ticket do Discord com Ctrl+V.\n\n" + diagnosis, "OK", "", null);
            UnityEngine.Debug.Log("[LansaNix.Feedback] diagnosis copied");
        }
        private static float _copiedAt = -10f;

        /// <summary>
        /// FPS is 1 / smoothDeltaTime rounded, so 0.0166 gives 60; a zero delta prints "?". The
        /// "+0;-0" format turns an offset of -3 hours into "UTC-3", and zero into "UTC+0".
        /// </summary>
        internal static string Diagnosis()
        {
            var s = new StringBuilder("[Diagnóstico]");
            s.Append("\nJogo: ").Append(Release()).Append(" · cliente ").Append(UnityEngine.Application.version).Append(" · ganchos ").Append(typeof(FeedbackButton).Assembly.GetName().Version);
            s.Append("\nPing: ").Append(Ping() ?? "?").Append(" · FPS: ").Append(UnityEngine.Time.smoothDeltaTime > 0 ? UnityEngine.Mathf.RoundToInt(1f / UnityEngine.Time.smoothDeltaTime) : (object)"?");
            s.Append("\nTela: ").Append(UnityEngine.Screen.width).Append('x').Append(UnityEngine.Screen.height).Append(UnityEngine.Screen.fullScreen ? " (tela cheia)" : " (janela)").Append(" · qualidade ").Append(UnityEngine.QualitySettings.GetQualityLevel());
            s.Append("\nSistema: ").Append(UnityEngine.SystemInfo.operatingSystem);
            s.Append("\nVídeo: ").Append(UnityEngine.SystemInfo.graphicsDeviceName).Append(" (").Append(UnityEngine.SystemInfo.graphicsMemorySize).Append(" MB)");
            s.Append("\nMemória: ").Append(UnityEngine.SystemInfo.systemMemorySize).Append(" MB · processador: ").Append(UnityEngine.SystemInfo.processorType);
            s.Append("\nHora: ").Append(DateTime.Now.ToString("dd/MM/yyyy HH:mm")).Append(" (UTC").Append(TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalHours.ToString("+0;-0")).Append(')');
            return s.ToString();
        }
        /// <summary>
        /// Reads the file beside the game's data folder, trims whitespace and then quotes; a
        /// missing file or any read error gives "?".
        /// </summary>
        private static string Release()
        {
            try { var path = Path.Combine(Path.GetDirectoryName(UnityEngine.Application.dataPath) ?? "", ".ro3idle-ready.json"); return File.Exists(path) ? File.ReadAllText(path).Trim().Trim('"') : "?"; }
            catch { return "?"; }
        }
        /// <summary>
        /// Accepts the whole text such as "42 ms" or " 42ms ", capturing the digits, which Ping
        /// rewrites as "42 ms".
        /// </summary>
        private static readonly Regex PingText = new(@"^\s*(\d+)\s*ms\s*$", RegexOptions.Compiled);
        /// <summary>
        /// Searches only active text objects under the main panel and returns the first match; no
        /// panel or no match gives null, shown as "?".
        /// </summary>
        private static string Ping()
        {
            var main = GameObject.Find("UI_Sys_MainPanel(Clone)");
            if (main == null) return null;
            foreach (var text in main.GetComponentsInChildren<TempSystem.TMP_Text>(false)) { var m = PingText.Match(text.text ?? ""); if (m.Success) return m.Groups[1].Value + " ms"; }
            return null;
        }
        private const string Panel = "UI_Com_InputContentPanel(Clone)";
        private const string CopyName = "LansaNix_CopyDiagnosis_Btn";
    }
}
