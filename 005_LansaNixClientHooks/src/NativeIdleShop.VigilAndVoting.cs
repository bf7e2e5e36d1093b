/*
 * Builds the idle hub's analysis and settings tabs, a low-power vigil screen and the voting panel,
 * all as static handlers on a shared partial class. Tab buttons rebuild the view through OpenHost,
 * and each tab sends a request with Send whose reply ShowAnalysis draws. Vigil mode first tries
 * the game's own lock-screen panel through the Lua UI manager and falls back to a black cover
 * canvas; it lowers frame rate and render frequency, VigilTick refreshes it once a second, and
 * LeaveVigil restores the saved settings. Vote replies arrive as bytes in a concurrent queue
 * through ReceiveVote, and VoteTick parses them into a cached state. The vote panel, the vigil
 * line and a periodic reminder popup all read that cached state. Lua hooks replace game module
 * functions and keep the original where it must be restorable.
 */
using HappyEngine.Base;
using Newtonsoft.Json;
using Obf_R;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.UI;

namespace LansaNix.ClientHooks
{
    public static partial class NativeIdleShop
    {
        /// <summary>
        /// Draws the tab row and the content of the current _idleTab into _view. Tab x positions
        /// are (index - 2) * 180, which puts index 2 at the centre: index 0 sits at -360 and index
        /// 3 at 180.
        /// </summary>
        private static void AnalysisPanel()
        {
            Transform frame = _view.transform;
            const float spacing = 180f;
            for (int index = 0; index < IdleTabs.Length; index++)
            {
                string id, key;
                (id, key) = IdleTabs[index];
                NativeIdleTheme.Button(frame, "Aba" + id,
                    new Vector2((index - 2) * spacing, 225f),
                    new Vector2(spacing - 10f, 48f), key, () => ChooseTab(id), id == _idleTab);
            }
            // On the settings tab the status label is short and placed high because the buttons
            // fill the lower area. On the other tabs it is tall and central so it can hold
            // analysis text.
            _status = Label(frame, "Consultando seu progresso...",
                new Vector2(0f, _idleTab == "ajustes" ? 150f : -20f),
                new Vector2(940f, _idleTab == "ajustes" ? 90f : 400f), 21f, NativeIdleTheme.Ink);
            if (_idleTab == "drops")
                NativeIdleTheme.Button(frame, "ZerarSessao", new Vector2(0f, -235f), new Vector2(280f, 46f), "Zerar a sessão", () => Send("analyse2:reset"), false);
            if (_idleTab == "ajustes")
            {
                _toggle = NativeIdleTheme.Button(frame, "AtivarIdle", new Vector2(-240f, 70f), new Vector2(MapColumnWidth, 52f), "Ativar Idle", ToggleIdle, true);
                NativeIdleTheme.Button(frame, "Vigilia", new Vector2(240f, 70f), new Vector2(MapColumnWidth, 52f), "Modo Vigília", EnterVigil, true);
                NativeIdleTheme.Button(frame, "AjFiltro", new Vector2(-240f, 5f), new Vector2(MapColumnWidth, 52f), "Filtro de itens", OpenLoot, false);
                NativeIdleTheme.Button(frame, "AjPocao", new Vector2(240f, 5f), new Vector2(MapColumnWidth, 52f), "Poção automática", () => OpenNative("UI_Sys_AutoDrink_SettingPanel"), false);
                NativeIdleTheme.Button(frame, "AjHistorico", new Vector2(-240f, -60f), new Vector2(MapColumnWidth, 52f), "Histórico de 7 dias", () => OpenNative("UI_Sys_OnHook_IncomePanel"), false);
                NativeIdleTheme.Button(frame, "AjGrupo", new Vector2(240f, -60f), new Vector2(MapColumnWidth, 52f), "Grupo", OpenParty, false);
                NativeIdleTheme.Button(frame, "AjCaca", new Vector2(0f, -125f), new Vector2(MapColumnWidth, 52f), "Mapa de Caça", OpenHunts, false);
            }
            // Drops references held for other panel types, since this view replaces whatever was
            // shown before.
            _selection = null; _character = null; _packages = null; _buy = null;
            RefreshIdle();
            // Old analysis rows are removed before the request goes out, so rows from the previous
            // tab do not stay on screen while the answer is pending. The request carries the tab
            // id, for example "analyse2:drops".
            ForgetAnalysisRows();
            Send("analyse2:" + _idleTab);
        }
        /// <summary>
        /// Switching tabs rebuilds the whole host instead of editing the current view. Idle mode is
        /// set first so the rebuild picks the idle layout, and any open recharge root is closed
        /// first.
        /// </summary>
        private static void ChooseTab(string id)
        {
            _idleTab = id;
            _idleMode = true;
            if (_root != null)
                CloseRecharge();
            OpenHost(true, false, false);
        }
        internal static void OpenNativePanel(string panel)
        {
            OpenNative(panel);
        }
        /// <summary>
        /// Opens a game panel by name: it looks up the UINames entry for the panel and calls the
        /// Lua UI manager's OpenPanelDefault with it. Errors are logged and swallowed, so a bad
        /// panel name leaves the UI as it was.
        /// </summary>
        private static void OpenNative(string panel)
        {
            try
            {
                CloseRecharge();
                var ui = _global.Obf_RuA<Obf_ff>("Lua_UIManagerNewIns");
                ui.Obf_RuA<Obf_Ef>("OpenPanelDefault").Obf_HuA(ui, _global.Obf_LuA<object>("UINames." + panel));
                // Opening the income panel starts a 5-second window in which IncomeLabelsTick
                // swaps its two EXP labels.
                if (panel == "UI_Sys_OnHook_IncomePanel")
                    _fixIncomeUntil = Time.realtimeSinceStartup + 5f;
            }
            catch (Exception error) { Debug.LogWarning("[LansaNix.IdleUI] " + panel + ": " + error.Message); }
        }
        /// <summary>
        /// While the window is open, this scans all TMP texts at most every 0.25 s for the two EXP
        /// labels. Only labels with an ancestor whose name contains OnHook_Income count, and both
        /// must be found before anything changes.
        /// </summary>
        private static void IncomeLabelsTick()
        {
            if (_fixIncomeUntil == 0f || Time.realtimeSinceStartup < _fixIncomeAt) return;
            _fixIncomeAt = Time.realtimeSinceStartup + 0.25f;
            // If the window runs out before both labels are found, it gives up and leaves the
            // texts alone.
            if (Time.realtimeSinceStartup > _fixIncomeUntil) { _fixIncomeUntil = 0f; return; }
            TMP_Text role = null, level = null;
            foreach (var text in UnityEngine.Object.FindObjectsOfType<TMP_Text>())
                if (text.text == "EXP Classe" || text.text == "EXP Base")
                {
                    var inPanel = false;
                    for (var at = text.transform; at != null && !inPanel; at = at.parent)
                        inPanel = at.name.Contains("OnHook_Income");
                    // Texts with the same wording outside the income panel are ignored.
                    if (inPanel) { if (text.text == "EXP Classe") role = text; else level = text; }
                }
            if (role == null || level == null) return;
            // The window is cleared right after the swap, so the labels are swapped once only; a
            // second pass would swap them back.
            role.text = "EXP Base"; level.text = "EXP Classe";
            _fixIncomeUntil = 0f;
        }
        /// <summary>
        /// Replaces OnDailyCardDrop in the lc_onhookhelper Lua module with NoCardWindow. If the
        /// module is not found, nothing is patched and only the log line reports it.
        /// </summary>
        internal static void PatchCardQueue(LA_LuaManager manager, Obf_ff global)
        {
            var helper = LuaPatches.Module(manager, global, "lc_onhookhelper");
            helper?.Obf_luA<string, CardDrop>("OnDailyCardDrop", NoCardWindow);
            Debug.Log("[LansaNix.IdleUI] fila de janelas de carta " + (helper == null ? "não encontrada" : "desligada"));
        }
        /// <summary>
        /// The module's _refreshTimeTick is stored in _autoReturnOriginal before NoAutoReturn
        /// replaces it, so DiagnoseAutoReturn can restore it later. If that entry is not a
        /// function, nothing is replaced and the original stays null.
        /// </summary>
        internal static void PatchAutoReturn(LA_LuaManager manager, Obf_ff global)
        {
            _autoAttackClass = LuaPatches.Module(manager, global, "lc_system_autoattackmode");
            var method = _autoAttackClass == null ? null : _autoAttackClass.Obf_RuA<object>("_refreshTimeTick") as Obf_Ef;
            if (method != null)
            {
                _autoReturnOriginal = method;
                _autoAttackClass.Obf_luA<string, LuaPatches.SelfMethod>("_refreshTimeTick", NoAutoReturn);
            }
            Debug.Log("[LansaNix.IdleUI] volta das 04:45 " + (_autoReturnOriginal == null ? "não encontrada" : "desligada"));
        }
        // Diagnóstico da volta automática: restaura, desliga ou antecipa sem
        // reiniciar o cliente.
        internal static void DiagnoseAutoReturn(string argument)
        {
            // "native" puts back the saved original and "off" reinstalls the replacement. Both
            // expect PatchAutoReturn to have run and found the module.
            if (argument == "native") _autoAttackClass.Obf_luA<string, Obf_Ef>("_refreshTimeTick", _autoReturnOriginal);
            if (argument == "off") _autoAttackClass.Obf_luA<string, LuaPatches.SelfMethod>("_refreshTimeTick", NoAutoReturn);
            if (argument == "now")
            {
                // "now" writes the current local seconds since midnight into entry 1 of the
                // AutoBattleAutoBackMainCity config and that value plus 600 into entry 2. For
                // example, at 13:00:00 the entries become 46800 and 47400.
                var publicParams = _global.Obf_LuA<Obf_ff>("package.loaded.publicparamconfig");
                var config = publicParams.Obf_RuA<Obf_ff>("AutoBattleAutoBackMainCity");
                var now = (int)DateTime.Now.TimeOfDay.TotalSeconds;
                config.Obf_luA(1, (long)now);
                config.Obf_luA(2, (long)(now + 600));
            }
            Debug.Log("[LansaNix.IdleUI] volta: " + argument);
        }
        /// <summary>
        /// Updates the view only while the idle view and its status label exist. A reply with lines
        /// becomes rows; otherwise the message is shown in the status label, and a null message
        /// shows as empty.
        /// </summary>
        private static void ShowAnalysis(Response response)
        {
            if (_idleMode && _status != null && _view != null)
            {
                if (response.lines != null && response.lines.Length > 0)
                {
                    ShowAnalysisRows(response.lines);
                }
                else
                {
                    ForgetAnalysisRows();
                    _status.gameObject.SetActive(true);
                    _status.text = response.message ?? "";
                }
            }
            // The alert is passed on even when the view is closed, so entry points elsewhere still
            // update.
            NativeIdleEntries.SetAnalyserAlert(response.alert);
        }
        /// <summary>
        /// Sends "signal" at most once per 60 s of real time; realtimeSinceStartup keeps counting
        /// even if timeScale changes.
        /// </summary>
        private static void SignalTick()
        {
            if (Time.realtimeSinceStartup < _nextSignalAt) return;
            _nextSignalAt = Time.realtimeSinceStartup + 60f;
            Send("signal");
        }
        /// <summary>
        /// Turns vigil on. It opens the lock screen or the cover, saves the frame rate, vSync and
        /// background settings, then lowers rendering.
        /// </summary>
        private static void EnterVigil()
        {
            // A second call is ignored, so the saved settings are never overwritten with the vigil
            // values.
            if (_vigil) return;
            CloseRecharge();
            // A tela de bloqueio do jogo vem primeiro;
            // a capa própria fica só como caminho de emergência
            _vigilNative = OpenLock();
            // If neither the game panel nor the cover can be shown, no setting has been touched
            // yet and vigil stays off.
            if (!_vigilNative && !BuildCover())
            {
                Debug.LogWarning("[LansaNix.IdleUI] vigília: sem o HUD");
                return;
            }
            _vigilFpsBefore = Application.targetFrameRate;
            _vigilVSyncBefore = QualitySettings.vSyncCount;
            _vigilBackgroundBefore = Application.runInBackground;
            // vSync is set to 0 because Unity ignores targetFrameRate while vSyncCount is nonzero.
            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = _vigilFps;
            Application.runInBackground = true;
            // Sets how many frames pass between draws. For example, if _vigilFps were 10 and
            // VigilDrawnPerSecond 2, one frame in five would be drawn; Math.Max keeps the interval
            // at least 1 when the fps is below the draw rate.
            DrawEvery(Math.Max(1, _vigilFps / VigilDrawnPerSecond));
            _vigil = true;
            _vigilSince = Time.realtimeSinceStartup;
            _vigilLine = "";
            // Zeroing both timers makes the first VigilTick run at once and request a status line
            // immediately.
            _vigilLineAt = _vigilCheckAt = 0f;
            Debug.Log("[LansaNix.IdleUI] vigília ligada");
        }
        /// <summary>
        /// Asks the game's UI manager to open its lock-screen panel on the popup layer, with
        /// LockReadyHandler as the callback. True only means the call did not throw. FillLock later
        /// checks whether the panel really appeared, using _vigilNativeSeen and _vigilNativeAt.
        /// </summary>
        private static bool OpenLock()
        {
            try
            {
                _vigilNativeSeen = false;
                _vigilNativeAt = Time.realtimeSinceStartup;
                var ui = _global.Obf_RuA<Obf_ff>("Lua_UIManagerNewIns");
                ui.Obf_RuA<Obf_Ef>("OpenPanel").Obf_HuA(ui, _global.Obf_LuA<object>("UILayers.POPUP"),
                    _global.Obf_LuA<object>("UINames.UI_Sys_OnHook_LockScreensPanel"), LockReadyHandler);
                return true;
            }
            catch (Exception error) { Debug.LogWarning("[LansaNix.IdleUI] vigília do jogo: " + error.Message); return false; }
        }
        /// <summary>
        /// Sets _OnRefreshSysInfo on the panel instance to LockQuiet.
        /// </summary>
        private static void LockReady(Obf_ff self)
        {
            self.Obf_luA("_OnRefreshSysInfo", (object)LockQuiet);
        }
        /// <summary>
        /// Closes the same popup-layer lock panel; a missing ClosePanel is skipped and errors are
        /// only logged.
        /// </summary>
        private static void CloseLock()
        {
            try
            {
                var ui = _global.Obf_RuA<Obf_ff>("Lua_UIManagerNewIns");
                ui.Obf_RuA<Obf_Ef>("ClosePanel")?.Obf_HuA(ui, _global.Obf_LuA<object>("UILayers.POPUP"),
                    _global.Obf_LuA<object>("UINames.UI_Sys_OnHook_LockScreensPanel"));
            }
            catch (Exception error) { Debug.LogWarning("[LansaNix.IdleUI] vigília do jogo: " + error.Message); }
        }
        /// <summary>
        /// Formats the time spent in vigil. 65 minutes gives "1 h 05 min" and 42 minutes gives "42
        /// min"; Math.Max keeps spans under an hour from showing negative minutes.
        /// </summary>
        private static string Awake(TimeSpan awake)
        {
            return awake.TotalHours >= 1
                ? ((int)awake.TotalHours) + " h " + awake.Minutes.ToString("00") + " min"
                : Math.Max(0, awake.Minutes) + " min";
        }
        // O painel nativo: hora grande, data + dia da semana e o aviso do
        // sistema. O tempo em vigília entra na mesma linha
        private static bool FillLock(DateTime now, TimeSpan awake)
        {
            // Returns false while the lock panel is missing or inactive, which VigilTick treats as
            // not yet open or already closed.
            var panel = GameObject.Find(LockPanel);
            if (panel == null || !panel.activeInHierarchy) return false;
            // Once the panel has been seen, a later false from this method means it was closed.
            _vigilNativeSeen = true;
            var texts = panel.GetComponentsInChildren<TMP_Text>(true);
            // Child texts are found by object name, and any that are missing are simply skipped.
            TMP_Text Named(string name) => texts.FirstOrDefault(t => t.name == name);
            var time1 = Named("Time1_TTxt"); if (time1 != null) time1.text = now.ToString("HH:mm");
            var time2 = Named("Time2_TTxt"); if (time2 != null) time2.text = now.ToString("dd/MM") + "  " + WeekDays[(int)now.DayOfWeek];
            var clock = Named("Clock_TTxt"); if (clock != null) clock.text = now.ToString("HH:mm");
            var tip = Named("Tip_TTxt");
            if (tip != null)
            {
                var rect = tip.transform.parent as RectTransform;
                // The tip's parent container is switched on, since it may be hidden when there is
                // no system notice.
                if (!rect.gameObject.activeSelf) rect.gameObject.SetActive(true);
                tip.text = "Em vigília há ";
                var number = Named("TipNum_TTxt"); if (number != null) number.text = Awake(awake);
                // abaixo do aviso, no mesmo tom do aviso nativo
                if (_vigilLockLine == null)
                {
                    // The extra line is created once and reused on later ticks. It copies the tip
                    // container's anchors and pivot, sits 80 units below it, and takes its layer
                    // so it draws with the rest of the panel.
                    _vigilLockLine = Label(rect.parent, "", Vector2.zero, new Vector2(1400f, 90f), 30f, tip.color);
                    var placed = _vigilLockLine.rectTransform;
                    placed.anchorMin = rect.anchorMin; placed.anchorMax = rect.anchorMax;
                    placed.pivot = rect.pivot;
                    placed.anchoredPosition = rect.anchoredPosition + new Vector2(0f, -80f);
                    foreach (var t in placed.GetComponentsInChildren<Transform>(true)) t.gameObject.layer = rect.gameObject.layer;
                }
                // Shows the latest status line from the backend plus the vote reminder, which is
                // empty unless a vote is free.
                _vigilLockLine.text = _vigilLine + VoteVigilLine();
            }
            return true;
        }
        // Fallback sem o LockScreens: capa no canvas raiz da UI, no layer do cliente
        private static bool BuildCover()
        {
            var hud = GameObject.Find(MainHud);
            var canvas = hud == null ? null : hud.GetComponentInParent<Canvas>()?.rootCanvas;
            if (canvas == null) return false;
            var ui = canvas.GetComponent<RectTransform>();
            _vigilCover = Rect(canvas.transform, "RO3_Vigil", Vector2.zero, ui.rect.size);
            // A nested canvas with override sorting and order 30000 draws above the rest of the
            // UI. Its raycaster and full-screen image take the clicks, so the game underneath
            // cannot be touched.
            var ownCanvas = _vigilCover.gameObject.AddComponent<Canvas>();
            ownCanvas.overrideSorting = true; ownCanvas.sortingOrder = 30000;
            _vigilCover.gameObject.AddComponent<GraphicRaycaster>();
            _vigilCover.gameObject.AddComponent<Image>().color = Color.black;
            // Hora grande no topo, data e a linha de estado embaixo
            _vigilClock = Label(_vigilCover, "", new Vector2(0f, 230f), new Vector2(CardWidth, 150f), 110f, Color.white);
            _vigilDate = Label(_vigilCover, "", new Vector2(0f, 130f), new Vector2(CardWidth, 50f), 32f, Color.white);
            _vigilStatus = Label(_vigilCover, "", new Vector2(0f, 10f), new Vector2(1200f, 110f), MvpNoteHeight, NativeIdleTheme.Gold);
            NativeIdleTheme.Button(_vigilCover, "VigilAcordar", new Vector2(0f, -150f), new Vector2(360f, 64f), "Acordar", LeaveVigil, true);
            // Every child gets the root canvas's layer so the canvas's camera renders the cover.
            foreach (var child in _vigilCover.GetComponentsInChildren<Transform>(true)) child.gameObject.layer = canvas.gameObject.layer;
            Debug.Log("[LansaNix.IdleUI] capa: " + canvas.name + " modo=" + canvas.renderMode + " camada=" + canvas.gameObject.layer
                + " tamanho=" + ui.rect.size + " ordem=" + ownCanvas.sortingOrder + "/" + ownCanvas.overrideSorting);
            return true;
        }
        /// <summary>
        /// Runs at most once a second while vigil is on. It fills the game panel or the cover,
        /// requests a fresh status line on its own interval, and reapplies the fps cap.
        /// </summary>
        private static void VigilTick()
        {
            if (!_vigil || Time.realtimeSinceStartup < _vigilCheckAt) return;
            _vigilCheckAt = Time.realtimeSinceStartup + 1f;
            var now = DateTime.Now;
            var awake = TimeSpan.FromSeconds(Time.realtimeSinceStartup - _vigilSince);
            if (_vigilNative && !FillLock(now, awake))
            {
                // If the game panel was shown and is now gone, the player closed it, so vigil
                // ends.
                if (_vigilNativeSeen) { LeaveVigil(); return; }   // a tela do jogo foi fechada
                // If the panel never appears within 4 s of OpenLock, vigil switches to the cover
                // for the rest of the session.
                if (Time.realtimeSinceStartup - _vigilNativeAt > 4f)
                {
                    _vigilNative = false;
                    Debug.LogWarning("[LansaNix.IdleUI] vigília: a tela do jogo não abriu, capa preta");
                }
            }
            if (!_vigilNative && _vigilCover == null && !BuildCover()) return;   // o HUD ainda não carregou
            if (Time.realtimeSinceStartup >= _vigilLineAt)
            {
                // The status line is requested once every VigilLineSeconds, not on every tick.
                _vigilLineAt = Time.realtimeSinceStartup + VigilLineSeconds;
                Send("analyse:vigil");
            }
            if (_vigilCover != null)
            {
                _vigilClock.text = now.ToString("HH:mm");
                _vigilDate.text = now.ToString("dd/MM") + "  " + WeekDays[(int)now.DayOfWeek];
                _vigilStatus.text = _vigilLine + "\nEm vigília há " + Awake(awake) + VoteVigilLine();
            }
            // Reaplica o teto de fps caso outro código o troque
            if (Application.targetFrameRate != _vigilFps) Application.targetFrameRate = _vigilFps;
        }
        /// <summary>
        /// Restores everything EnterVigil changed, using the values it saved, and destroys the
        /// cover and the extra lock line.
        /// </summary>
        private static void LeaveVigil()
        {
            if (!_vigil) return;
            _vigil = false;
            if (_vigilCover != null) UnityEngine.Object.Destroy(_vigilCover.gameObject);
            _vigilCover = null;
            if (_vigilLockLine != null) UnityEngine.Object.Destroy(_vigilLockLine.gameObject);
            _vigilLockLine = null;
            // The game panel is closed only if it still exists; when the player closed it, there
            // is nothing left to close.
            if (_vigilNative && GameObject.Find(LockPanel) != null) CloseLock();
            _vigilNative = false;
            Application.targetFrameRate = _vigilFpsBefore;
            // An interval of 1 draws every frame again.
            DrawEvery(1);
            QualitySettings.vSyncCount = _vigilVSyncBefore;
            Application.runInBackground = _vigilBackgroundBefore;
            Debug.Log("[LansaNix.IdleUI] vigília desligada");
        }
        // Troca o intervalo de desenho do OnDemandRendering pelo campo interno
        private static void DrawEvery(int frames)
        {
            // Reads the private static render-interval field by reflection. If the field is not
            // found, only a warning is logged and the interval stays as it was.
            var interval = typeof(OnDemandRendering).GetField("m_RenderFrameInterval", BindingFlags.NonPublic | BindingFlags.Static);
            if (interval == null) { Debug.LogWarning("[LansaNix.IdleUI] OnDemandRendering sem o campo"); return; }
            interval.SetValue(null, frames);
        }
        // Por argumento: fpsN troca o fps da vigília, off desliga, o resto liga
        internal static void DiagnoseVigil(string argument)
        {
            // "fps15" sets the vigil fps to 15. During vigil, VigilTick applies the new value on
            // its next tick, but the render interval is only recomputed by the next EnterVigil; a
            // non-numeric suffix makes int.Parse throw.
            if (argument.StartsWith("fps", StringComparison.Ordinal)) { _vigilFps = int.Parse(argument.Substring(3)); return; }
            if (argument == "off") { LeaveVigil(); return; }
            EnterVigil();
        }

        /// <summary>
        /// Bodies over 16384 bytes are dropped. Decoding happens here, but JSON parsing waits for
        /// VoteTick, which drains the concurrent queue on its own schedule.
        /// </summary>
        public static void ReceiveVote(byte[] body)
        {
            if (body.Length <= 16384)
                VoteReplies.Enqueue(Encoding.UTF8.GetString(body));
        }

        internal static void OpenVoting()
        {
            OpenHost(false, false, true);
        }

        /// <summary>
        /// The vote button starts disabled and the shop button hidden; ApplyVote enables them once
        /// a status reply arrives. _voteWaiting is reset so the request at the end is not blocked
        /// by an old pending one.
        /// </summary>
        private static void VotePanel()
        {
            Transform frame = _view.transform;
            Label(frame, "Fortaleça nossa comunidade", new Vector2(0f, 204f), new Vector2(910f, 48f), 32f, NativeIdleTheme.Ink);
            NativeIdleTheme.Image(frame, "BencaoDoVoto", new Vector2(0f, 60f), new Vector2(890f, 194f), "main_img_functionmenu_003_p1", Color.white);
            Label(frame, "★", new Vector2(-355f, 80f), new Vector2(106f, 104f), BagCell, NativeIdleTheme.Gold);
            Label(frame, "Seu voto vale uma bênção", new Vector2(65f, 109f), new Vector2(690f, 44f), 29f, NativeIdleTheme.Gold);
            _voteReward = Label(frame, "Consultando a recompensa...", new Vector2(65f, 43f), new Vector2(690f, 85f), 23f, NativeIdleTheme.Gold);
            _voteIdentity = Label(frame, "", new Vector2(0f, -65f), new Vector2(CardWidth, 36f), 20f, NativeIdleTheme.Ink);
            _voteOpen = NativeIdleTheme.Button(frame, "VotarTopIdle", new Vector2(-300f, -132f), new Vector2(340f, 58f), "Votar no Top Idle", OpenVotePage, true);
            _voteOpen.interactable = false;
            NativeIdleTheme.Button(frame, "ConferirVoto", new Vector2(30f, -132f), new Vector2(280f, 58f), "Atualizar", RequestVoteStatus, false);
            _voteShopButton = NativeIdleTheme.Button(frame, "LojaDeVotos", new Vector2(330f, -132f), new Vector2(280f, 58f), "Loja de Votos", OpenVoteShop, false);
            _voteShopButton.gameObject.SetActive(false);
            _status = Label(frame, "O buff chega pelo correio após a confirmação do voto.", new Vector2(0f, -211f), new Vector2(CardWidth, 96f), 21f, NativeIdleTheme.Ink);
            _voteState = null;
            _voteWaiting = false;
            RequestVoteStatus();
        }
        /// <summary>
        /// Allows one outstanding request at a time. It records the send time for VoteTick's
        /// timeout and schedules the next automatic refresh 8 s later.
        /// </summary>
        private static void RequestVoteStatus()
        {
            if (_voteWaiting) return;
            _voteWaiting = true;
            _voteRequestedAt = Time.realtimeSinceStartup;
            _voteRefreshAt = Time.realtimeSinceStartup + 8f;
            // If sending fails, waiting is cleared so the Atualizar button can try again.
            if (!AskVoteStatus())
            {
                _voteWaiting = false;
                if (_status != null) _status.text = "Entre no jogo para consultar a votação.";
            }
        }
        /// <summary>
        /// Sends the bytes of "status" with the VoteRequest id and no callback, so the answer is
        /// not handled here. True only means no exception was thrown.
        /// </summary>
        private static bool AskVoteStatus()
        {
            try
            {
                var network = NW_CBBNetworkManager.Instance;
                network.Obf_jBd(VoteRequest, Encoding.UTF8.GetBytes("status"), 0,
                    (Action<byte[]>)null);
                return true;
            }
            catch (Exception error)
            {
                Debug.LogWarning("[LansaNix.TopIdle] " + error.Message);
                return false;
            }
        }
        private static void VoteTick()
        {
            bool panel = _voteMode && _view != null && _view.activeInHierarchy;
            string body;
            // Handles at most HuntMaxTries replies per call. The counter is tested before
            // TryDequeue, so once the limit is hit no body is taken, and the rest wait for the
            // next call; bad JSON or a null result is skipped.
            for (int attempt = 0; attempt++ < HuntMaxTries && VoteReplies.TryDequeue(out body);)
            {
                VoteState state;
                try { state = JsonConvert.DeserializeObject<VoteState>(body); }
                catch (Exception error) { Debug.LogWarning("[LansaNix.TopIdle] " + error.Message); continue; }
                if (state == null) continue;
                // Every parsed reply refreshes the cached _voteBook and the shop entries, even
                // when the panel is closed. Panel widgets are touched only when the panel is
                // visible.
                _voteBook = state;
                _voteBookAt = Time.realtimeSinceStartup;
                InjectVoteShop();
                if (panel)
                {
                    _voteWaiting = false;
                    ApplyVote(state);
                }
            }
            VoteBookTick();
            if (!panel) return;
            // After ClickHold seconds with no reply, waiting is cancelled and the user is asked to
            // retry.
            if (_voteWaiting && Time.realtimeSinceStartup - _voteRequestedAt > ClickHold)
            {
                _voteWaiting = false;
                _status.text = "O servidor demorou a responder. Clique em Atualizar.";
            }
            // While the panel stays open, the status is refreshed again whenever _voteRefreshAt
            // passes.
            if (!_voteWaiting && Time.realtimeSinceStartup >= _voteRefreshAt)
                RequestVoteStatus();
        }
        /// <summary>
        /// Fills the identity, reward and status texts from a reply; the point-related parts are
        /// added only when state.points is true. The balance is formatted with N0 in the Pt
        /// culture, adding thousands separators.
        /// </summary>
        private static void ApplyVote(VoteState state)
        {
            if (state == null) return;
            _busy = false;
            _voteState = state;
            _voteReceivedAt = Time.realtimeSinceStartup;
            _voteIdentity.text = state.character + "  ·  ID " + state.playerIdentifier + (state.points
                ? "  ·  Pontos de Voto: " + state.balance.ToString("N0", Pt)
                  + "  ·  Sequência: " + state.streak + "/" + state.streakDays + " dias" : "");
            _voteReward.text = state.reward + "\n+" + state.defenseBonus + " DEF física e mágica por "
                + state.durationMinutes + " min" + (state.points
                ? "\n+" + state.pointsPerVote + " Pontos de Voto; "
                  + state.streakDays + " dias seguidos: +" + state.streakBonus : "");
            // The vote button is enabled only for an available vote whose URL passes
            // AllowedVoteUrl.
            _voteOpen.interactable = state.available && AllowedVoteUrl(state.url);
            if (_voteShopButton != null)
                _voteShopButton.gameObject.SetActive(state.points && state.shopId > 0 && state.offers.Length != 0);
            // The countdown uses the server's own clock values, not the local one. For example,
            // nextVoteAt - serverTime = 5400 gives "01:30".
            long remaining = state.nextVoteAt - state.serverTime;
            _status.text = !state.available ? state.message
                : remaining > 0 ? "Recompensa enviada ao correio! Use o item na mochila quando quiser."
                + "\nPróximo voto em " + TimeSpan.FromSeconds(remaining).ToString(@"hh\:mm") + "."
                : "Vote, confirme no Top Idle e volte ao jogo."
                + "\nSua recompensa será enviada automaticamente pelo correio.";
        }
        /// <summary>
        /// Accepts only an absolute https URL on the expected host, on the default port, with no
        /// user info and a path under /jogo/. Null or malformed input fails TryCreate and returns
        /// false.
        /// </summary>
        private static bool AllowedVoteUrl(string value)
        {
            Uri url;
            return Uri.TryCreate(value, UriKind.Absolute, out url) && url.Scheme == "https"
                && url.Host == "topidle.com" && url.IsDefaultPort && url.UserInfo.Length == 0
                && url.AbsolutePath.StartsWith("/jogo/", StringComparison.Ordinal);
        }
        private static void OpenVotePage()
        {
            // Re-checks availability and the URL right before opening, because the state may have
            // changed since the button was enabled.
            if (_voteState == null || !_voteState.available || !AllowedVoteUrl(_voteState.url)) return;
            Application.OpenURL(_voteState.url);
            // Estimates the current server time as the reply's serverTime plus the local seconds
            // since it arrived. For example, serverTime 1000 read 30 s ago gives 1030.
            long serverNow = _voteState.serverTime + (long)(Time.realtimeSinceStartup - _voteReceivedAt);
            _status.text = _voteState.nextVoteAt > serverNow
                ? "O Top Idle informa quando seu próximo voto estiver disponível."
                + "\nA recompensa do voto confirmado já foi enviada ao correio."
                : "Confirme seu voto no Top Idle. A recompensa chega pelo correio."
                + "\nVocê pode fechar esta janela e continuar jogando.";
            // Confere o voto logo depois de abrir a página.
            _voteRefreshAt = Time.realtimeSinceStartup + 3f;
        }
        // A compra usa a loja nativa, com o diálogo de confirmação dela.
        internal static void OpenVoteShop()
        {
            var state = _voteBook;
            if (state == null || !state.points || state.shopId <= 0)
            {
                VoiceClient.ShowTip("A Loja de Votos não está aberta agora.");
                AskVoteStatus();
                return;
            }
            CloseRecharge();
            InjectVoteShop();
            OpenOriginalItems(state.shopId);
        }
        /// <summary>
        /// True when the cached state is available, has a permitted URL and its nextVoteAt has
        /// passed by the estimated server time. The estimate uses the same method as OpenVotePage,
        /// measured from _voteBookAt.
        /// </summary>
        private static bool VoteFree()
        {
            var state = _voteBook;
            if (state == null || !state.available || !AllowedVoteUrl(state.url)) return false;
            long now = state.serverTime + (long)(Time.realtimeSinceStartup - _voteBookAt);
            return state.nextVoteAt <= now;
        }
        private static string VoteVigilLine()
        {
            if (!VoteFree()) return "";
            return "\nVoto liberado no Top Idle" + (_voteBook.points
                ? ": vote e ganhe Pontos de Voto." : ".");
        }
        /// <summary>
        /// Runs every 2 s. While the main HUD is absent, it keeps pushing back the first status
        /// request to 20 s and the first reminder to 10 min after the HUD appears. After that it
        /// requests status every 30 min.
        /// </summary>
        private static void VoteBookTick()
        {
            float now = Time.realtimeSinceStartup;
            if (now < _voteBookCheckAt) return;
            _voteBookCheckAt = now + 2f;
            if (GameObject.Find(MainHud) == null)
            {
                _voteBookAskAt = now + 20f;
                _voteRemindAt = now + 600f;
                return;
            }
            if (now >= _voteBookAskAt)
            {
                _voteBookAskAt = now + 1800f;
                AskVoteStatus();
            }
            // The reminder is considered at most once a minute, and only when a vote is free.
            if (now < _voteRemindAt || !VoteFree()) return;
            _voteRemindAt = now + 60f;
            // No popup is shown over vigil, offline mode, the map, the vote panel, any open view,
            // or an existing tip popup.
            if (_vigil || _offlineMode || _mapOpen || _voteMode || _view != null
                || GameObject.Find("UI_Com_PopTipPanel(Clone)") != null) return;
            // The snooze is recorded before the popup opens, so it holds even if opening throws.
            if (Snoozed(_voteBook.playerIdentifier)) return;   // adiar vale por conta
            Snooze(_voteBook.playerIdentifier, 1);
            try
            {
                var ui = _global.Obf_RuA<Obf_ff>("Lua_UIManagerNewIns");
                ui.Obf_RuA<Obf_Ef>("OpenPanel").Obf_HuA(ui, _global.Obf_LuA<object>("UILayers.POPUP"),
                    _global.Obf_LuA<object>("UINames.UI_Com_PopTipPanel"), VoteAskOpened);
            }
            catch (Exception error) { Debug.LogWarning("[LansaNix.TopIdle] lembrete: " + error.Message); }
        }
    }
}
