/*
 * Adds extra buttons and confirmation prompts to the game's own windows and turns player clicks
 * into short text commands passed to Send. The window methods are written to run repeatedly. Each
 * pass finds a window by its cloned GameObject name and creates an RO3_ button only if none is
 * there yet. Later passes just refresh labels, counts and visibility from static fields that
 * server answers such as BoxesAnswer fill in. Prompts work in two steps: the texts are first
 * stored in static fields, then the POPUP panel is opened, and AskOpened or ForgeAskOpened reads
 * the fields back to fill it. Item tips are hooked so the tip's item id is read and sent as
 * "whereable:". LaterCheck and LaterTick run queued actions once their real-time deadline has
 * passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Obf_R;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace LansaNix.ClientHooks
{
    public static partial class NativeIdleShop
    {
        /// <summary>
        /// Builds a row under Pan_Strengthen_Info with minus and plus steppers, a batch button and
        /// a bless button. If the row already exists, it only re-binds the cached labels. On every
        /// pass it rewrites the batch label from ForgeTarget(grid), so the shown target follows
        /// ForgeStep changes.
        /// </summary>
        private static void ForgeBatchRow(Transform source)
        {
            // With forge features off, nothing is created or relabelled; a row built earlier stays
            // as it was.
            if (!_forgeOn)
            {
                return;
            }

            var right = FgFind(source, "Pan_Strengthen_Info");
            if (right == null)
            {
                return;
            }

            var grid = ForgeGrid();
            // A non-positive grid stops here, before any row is built or relabelled.
            if (grid <= 0)
            {
                return;
            }

            // Find only looks at direct children, so the row is created once per panel instance
            // and reused on later passes.
            var row = right.Find("RO3_Batch");
            if (row == null)
            {
                row = NativeIdleTheme.Rect(right, "RO3_Batch", new Vector2(0f, -170f), new Vector2(560f, 110f));
                NativeIdleTheme.Button(row, "RO3_Minus", new Vector2(-226f, -26f), new Vector2(60f, 52f), "-", () => ForgeStep(-1), false);
                // The batch label is cached in _batchLabel so later passes can rewrite its text
                // without searching the hierarchy.
                _batchLabel = NativeIdleTheme.Button(row, "RO3_Go", new Vector2(0f, -26f), new Vector2(380f, 52f), "Refinar até +" + ForgeTarget(grid), () =>
                {
                    // The grid is read again at click time rather than captured at build time. If
                    // it is now 5 and ForgeTarget(5) is 10, the button sends "forge:batch:5:10".
                    var now = ForgeGrid();
                    if (now > 0)
                    {
                        Send("forge:batch:" + now + ":" + ForgeTarget(now));
                    }
                }, true)
                    .GetComponentInChildren<TMP_Text>(true);
                NativeIdleTheme.Button(row, "RO3_Plus", new Vector2(226f, -26f), new Vector2(60f, 52f), "+", () => ForgeStep(1), false);
                _blessLabel = NativeIdleTheme.Button(row, "RO3_Bless", new Vector2(0f, 30f), new Vector2(380f, 44f), _forgeBless, () => Send("forge:bless"), false)
                    .GetComponentInChildren<TMP_Text>(true);
            }
            else if (_batchLabel == null)
            {
                // The row survived but the cached labels are unset, so they are looked up by name.
                // The bless text is written only here and at creation, not on every pass.
                _batchLabel = FgFind(row, "RO3_Go")?.GetComponentInChildren<TMP_Text>(true);
                _blessLabel = FgFind(row, "RO3_Bless")?.GetComponentInChildren<TMP_Text>(true);
                if (_blessLabel != null)
                {
                    _blessLabel.text = _forgeBless;
                }
            }

            if (_batchLabel != null)
            {
                _batchLabel.text = "Refinar até +" + ForgeTarget(grid);
            }

            var promote = FgFind(right, "Promote_RTransform");
            // The row follows the visibility of Promote_RTransform; if that node is missing, the
            // row is always shown.
            row.gameObject.SetActive(promote == null || promote.gameObject.activeInHierarchy);
        }

        /// <summary>
        /// The first pass for each bag window sends "boxes:ask" and returns. Once BoxesAnswer has
        /// set _boxesOn, later passes create the "Abrir caixas" button or show and hide the
        /// existing one.
        /// </summary>
        private static void BoxesButton()
        {
            var window = GameObject.Find("UI_Sys_BagWindow(Clone)");
            if (window == null)
            {
                return;
            }

            // A different window object means the bag was reopened as a new clone, so the question
            // is asked again, once per window.
            if (window != _boxesBag)
            {
                _boxesBag = window;
                _boxesAsked = false;
            }

            if (!_boxesAsked)
            {
                _boxesAsked = true;
                Send("boxes:ask");
                return;
            }

            var body = FgFind(window.transform, "Transf_Content");
            var row = body != null ? body.Find("RO3_OpenBoxes") : null;
            if (row != null)
            {
                // SetActive is called only when the state actually differs.
                if (row.gameObject.activeSelf != _boxesOn)
                {
                    row.gameObject.SetActive(_boxesOn);
                }
                return;
            }

            // No button is created while the answer is off or the content node is missing.
            if (!_boxesOn || body == null)
            {
                return;
            }

            NativeIdleTheme.Button(body, "RO3_OpenBoxes", new Vector2(-62f, 206f), new Vector2(170f, 38f), "Abrir caixas", () =>
            {
                // Debounced against repeated clicks.
                if (Time.realtimeSinceStartup - _boxesPressedAt < 2f)
                {
                    return;
                }

                // The time is stored only when a click gets through. A click at 10.0 s sends, one
                // at 11.5 s is ignored, and one at 12.1 s sends again.
                _boxesPressedAt = Time.realtimeSinceStartup;
                Send("boxes:openall");
            }, false);
        }

        /// <summary>
        /// Only stores the flag; the button appears or hides on the next BoxesButton pass.
        /// </summary>
        internal static void BoxesAnswer(bool on)
        {
            _boxesOn = on;
        }

        /// <summary>
        /// While the bag is open, this sends "bag:counts" at most once every 3 seconds. It then
        /// relabels the open-boxes and identify buttons from _bagBoxes and _bagUnknown.
        /// </summary>
        private static void BagCounts()
        {
            var window = GameObject.Find("UI_Sys_BagWindow(Clone)");
            if (window == null)
            {
                // Resetting to zero makes the next open bag request counts at once instead of
                // waiting out the old deadline.
                _bagCountsAt = 0f;
                return;
            }

            if (Time.realtimeSinceStartup >= _bagCountsAt)
            {
                // A request sent at 100 s sets the next allowed request to 103 s.
                _bagCountsAt = Time.realtimeSinceStartup + 3f;
                Send("bag:counts");
            }

            var body = FgFind(window.transform, "Transf_Content");
            if (body == null)
            {
                return;
            }

            // Either button may not exist yet; Counted returns on a null node.
            Counted(body.Find("RO3_OpenBoxes"), "Abrir caixas", _bagBoxes);
            Counted(body.Find("RO3_Identify"), "Identificar", _bagUnknown);
        }

        /// <summary>
        /// A negative count leaves the button untouched. Zero shows the bare word and greys the
        /// button. A positive count appends the number formatted with ShopCulture's "N0" in
        /// parentheses and enables the button.
        /// </summary>
        private static void Counted(Transform node, string word, long count)
        {
            if (node == null || count < 0)
            {
                return;
            }

            var button = node.GetComponent<Button>();
            var label = node.GetComponentInChildren<TMP_Text>(true);
            var text = count > 0 ? word + " (" + count.ToString("N0", ShopCulture) + ")" : word;
            // The label is only written when its text changes, so repeated passes cost nothing.
            if (label != null && label.text != text)
            {
                label.text = text;
            }

            // Greyed is called only when the button's interactable state disagrees with the count.
            if (button != null && button.interactable != count > 0)
            {
                Greyed(button, count > 0);
            }
        }

        /// <summary>Identify-all in the bag window, evolve-slotted in the card panel, and wear/undress in the equip info window.</summary>
        private static void ForgeWindowButtons()
        {
            // With forge features off, no buttons are added here; ones already created stay in
            // place.
            if (!_forgeOn)
            {
                return;
            }

            var bag = GameObject.Find("UI_Sys_BagWindow(Clone)");
            if (bag != null)
            {
                var content = FgFind(bag.transform, "Transf_Content");
                // The identify button is created once per content node and never removed here.
                if (content != null && content.Find("RO3_Identify") == null)
                {
                    NativeIdleTheme.Button(content, "RO3_Identify", new Vector2(142f, 206f), new Vector2(190f, 38f), "Identificar tudo", () => Send("forge:identify"), false);
                }
            }

            var cardWindow = GameObject.Find("UI_Sys_CardPanel(Clone)");
            if (cardWindow != null)
            {
                var widget = FgFind(cardWindow.transform, "UI_Sys_Card_PlugCardWidget_PC(Clone)");
                var ground = widget != null ? widget.Find("Root/Group_SafeScreen") : null;
                // The card button goes under Root/Group_SafeScreen of the plug-card widget, only
                // if that path exists and the button is not already there.
                if (ground != null && ground.Find("RO3_CardStars") == null)
                {
                    var button = NativeIdleTheme.Button(ground, "RO3_CardStars", Vector2.zero, new Vector2(300f, 50f), "Evoluir encaixadas", () => Send("forge:cardstars"), false);
                    var own = button.transform as RectTransform;
                    // Anchor and pivot are set to the top-right corner, so the offset of -440,
                    // -130 is measured from that corner.
                    own.anchorMin = own.anchorMax = own.pivot = Vector2.one;
                    own.anchoredPosition = new Vector2(-440f, -130f);
                }
            }

            var info = GameObject.Find("UI_Sys_EquipInfoWindow(Clone)");
            if (info != null)
            {
                var content = FgFind(info.transform, "Transf_Content");
                if (content != null)
                {
                    // The wear button is created once. The undo button is shown or hidden from
                    // _forgeUndo on every pass.
                    if (content.Find("RO3_Wear") == null)
                    {
                        NativeIdleTheme.Button(content, "RO3_Wear", new Vector2(190f, -318f), new Vector2(190f, 44f), "Vestir melhor", () => Send("forge:dressask"), true);
                    }

                    var undo = content.Find("RO3_Undo");
                    if (undo == null)
                    {
                        undo = NativeIdleTheme.Button(content, "RO3_Undo", new Vector2(-190f, -318f), new Vector2(190f, 44f), "Desfazer", () => Send("forge:undress"), false).transform;
                    }

                    undo.gameObject.SetActive(_forgeUndo);
                }
            }
        }

        private static void ShowForgeAsk(Response response)
        {
            // ForgeAskOpened fills the panel from _forgeAsk, so the message is stored before the
            // panel opens; null becomes empty.
            _forgeAsk = response.message ?? "";
            var ui = _global.Obf_RuA<Obf_ff>("Lua_UIManagerNewIns");
            ui.Obf_RuA<Obf_Ef>("OpenPanel").Obf_HuA(ui, _global.Obf_LuA<object>("UILayers.POPUP"), _global.Obf_LuA<object>("UINames.UI_Com_PopTipPanel"), ForgeAskHandler);
        }

        /// <summary>ShowAsk from Unity code, with a local action on confirm.</summary>
        internal static void LocalAsk(string title, string message, string yes, string check, Action confirm)
        {
            // The order matters. ShowAsk clears _askLocal, so the confirm action must be assigned
            // after it or it would be lost.
            ShowAsk(new Response { title = title, message = message, yes = yes, no = "Cancelar", check = check });
            _askLocal = confirm;
        }

        internal static void LaterCheck(float seconds, Action run)
        {
            // The deadline is absolute real time. A delay of zero runs on the next LaterTick.
            _later.Add(new ValueTuple<float, Action>(Time.realtimeSinceStartup + seconds, run));
        }

        private static void LaterTick()
        {
            // Walking backwards lets RemoveAt drop entries without skipping any. An action queued
            // by a running action lands past the current index and waits for the next tick.
            for (var i = _later.Count - 1; i >= 0; i--)
            {
                if (Time.realtimeSinceStartup < _later[i].At)
                {
                    continue;
                }

                var run = _later[i].Run;
                // The entry is removed before it runs, so an action that throws is not retried.
                _later.RemoveAt(i);
                // A failing action is logged, and the remaining due actions still run.
                try { run(); }
                catch (Exception e) { Debug.LogWarning("[LansaNix.IdleUI] later: " + e.Message); }
            }
        }

        /// <summary>
        /// Puts back the heights that AskCheckbox saved on the tip row and forgets the row. It does
        /// nothing if no row was changed.
        /// </summary>
        private static void AskRowBack()
        {
            if (_askRow != null)
            {
                _askRow.minHeight = _askRowHeights.Item1;
                _askRow.preferredHeight = _askRowHeights.Item2;
            }

            _askRow = null;
        }

        private static void ShowAsk(Response response)
        {
            // Clearing the local action stops a server-driven ask from running the confirm action
            // of an earlier LocalAsk.
            _askLocal = null;
            _askTitle = response.title ?? "";
            _askText = response.message ?? "";
            // Empty or null button texts fall back to "Confirmar" and "Cancelar".
            _askYes = string.IsNullOrEmpty(response.yes) ? "Confirmar" : response.yes;
            _askNo = string.IsNullOrEmpty(response.no) ? "Cancelar" : response.no;
            _askRequest = response.request ?? "";
            _askCheck = response.check ?? "";
            _askCheckOn = response.checkOn;
            // A new ask can take the panel while the last one's row is still up.
            AskRowBack();

            var ui = _global.Obf_RuA<Obf_ff>("Lua_UIManagerNewIns");
            ui.Obf_RuA<Obf_Ef>("OpenPanel").Obf_HuA(ui, _global.Obf_LuA<object>("UILayers.POPUP"), _global.Obf_LuA<object>("UINames.UI_Com_PopTipPanel"), AskHandler);
        }

        private static void AskOpened(Obf_ff self)
        {
            // The panel is kept so AskCheckbox can tell an ask is open. _askToggle is cleared so
            // the next AskCheckbox poll binds the new toggle and applies _askCheckOn fresh.
            _askPanel = self;
            self.Obf_RuA<Obf_Ef>("SetTitle").Obf_HuA(self, _askTitle);
            self.Obf_RuA<Obf_Ef>("SetContent").Obf_HuA(self, _askText, null);
            self.Obf_RuA<Obf_Ef>("SetLButton").Obf_HuA(self, AskNo, _askNo);
            self.Obf_RuA<Obf_Ef>("SetRButton").Obf_HuA(self, AskYes, _askYes);
            _askToggle = null;
            AskCheckDresser.Run();
        }

        /// <summary>
        /// Reuses the panel's Tip_RTransform row as a checkbox. It returns false when no panel or
        /// row is found, true when no check text was asked for (the row is hidden), and otherwise
        /// whether a Toggle was bound.
        /// </summary>
        private static bool AskCheckbox()
        {
            var window = _askPanel != null ? GameObject.Find("UI_Com_PopTipPanel(Clone)") : null;
            var row = window != null ? FgFind(window.transform, "Tip_RTransform") : null;
            if (row == null)
            {
                return false;
            }

            // Set on every poll: a new ask can find the panel as the last one left it.
            var on = !string.IsNullOrEmpty(_askCheck);
            if (row.gameObject.activeSelf != on)
            {
                row.gameObject.SetActive(on);
            }

            if (!on)
            {
                return true;
            }

            var rowSize = row.GetComponent<LayoutElement>();
            // The original heights are saved only while the row is not yet 36, so a later poll
            // does not overwrite the saved values with 36.
            if (rowSize != null && rowSize.preferredHeight != 36f)
            {
                _askRow = rowSize;
                _askRowHeights = new ValueTuple<float, float>(rowSize.minHeight, rowSize.preferredHeight);
                // AskRowBack later restores these heights from _askRowHeights.
                rowSize.minHeight = 36f;
                rowSize.preferredHeight = 36f;
            }

            var sellPrice = FgFind(row, "Consumption_RTransform");
            if (sellPrice != null && sellPrice.gameObject.activeSelf)
            {
                // The price node inside the reused row is hidden so only the checkbox and its text
                // show.
                sellPrice.gameObject.SetActive(false);
            }

            var box = FgFind(row, "Tip_Toggle");
            if (box != null)
            {
                if (!box.gameObject.activeSelf)
                {
                    box.gameObject.SetActive(true);
                }

                // The initial state is applied once per ask, so later polls do not undo the
                // player's clicks on the toggle.
                if (_askToggle == null)
                {
                    _askToggle = box.GetComponent<Toggle>();
                    if (_askToggle != null)
                    {
                        _askToggle.isOn = _askCheckOn;
                    }
                }
            }

            var label = FgText(row, "Tip_TTxt");
            if (label != null)
            {
                if (!label.gameObject.activeSelf)
                {
                    label.gameObject.SetActive(true);
                }

                if (label.text != _askCheck)
                {
                    // Word wrapping is turned off before the text is set, so the check text stays
                    // on one line within the 36-unit row.
                    label.enableWordWrapping = false;
                    label.text = _askCheck;
                }
            }

            return _askToggle != null;
        }

        private static void ForgeAskOpened(Obf_ff self)
        {
            // Same sequence as AskOpened, but with fixed title and button texts and only the
            // content taken from _forgeAsk.
            _forgeAskPanel = self;
            self.Obf_RuA<Obf_Ef>("SetTitle").Obf_HuA(self, "Vestir melhor");
            self.Obf_RuA<Obf_Ef>("SetContent").Obf_HuA(self, _forgeAsk, null);
            self.Obf_RuA<Obf_Ef>("SetLButton").Obf_HuA(self, ForgeAskNo, "Cancelar");
            self.Obf_RuA<Obf_Ef>("SetRButton").Obf_HuA(self, ForgeAskYes, "Vestir");
        }

        private static string Rate(int per10k)
        {
            // Converts hundredths of a percent to a percent with up to two decimals: 1250 gives
            // "12.5%", 10000 gives "100%" and 5 gives "0.05%".
            return (per10k / 100f).ToString("0.##", Portuguese) + "%";
        }

        private static void ApplyGoldenHour(int percent)
        {
            // The texts are applied once per _global instance; a new instance applies them again.
            if (_global == null || _goldenEnv == _global)
            {
                return;
            }

            try
            {
                var kv = _global.Obf_RuA<Obf_ff>("LanguageKV");
                if (kv == null)
                {
                    Debug.LogWarning("[LansaNix.IdleUI] Hora de Ouro: sem LanguageKV");
                    return;
                }

                // The instance is marked only after LanguageKV was found, so a missing table lets
                // a later call try again.
                _goldenEnv = _global;

                // This entry is written before the percent check, so it is set even when percent
                // is zero or less.
                PassChallenges.Text(kv, 12390000243L, "Moeda Cunhada");

                if (percent <= 0)
                {
                    return;
                }

                // The percent is a total multiplier, so 150 is shown as "+50%" in the texts built
                // with xp.
                var xp = "+" + (percent - 100) + "%";
                foreach (var (id, text) in new[]
                         {
                             (37074L, "Hora de Ouro"),
                             (190005L, "Hora de Ouro restante: <color=#63A22B>${1}</color>"),
                             (190006L, "Todo dia: +<color=#CC762A>60 min</color> de Hora de Ouro"),
                             (37012L, "Voltar à cidade ao zerar a Hora de Ouro"),
                             (37014L, "Desligada, a Hora de Ouro volta sozinha no dia seguinte"),
                             (37069L, "Hora de Ouro pausada. A caça segue rendendo normalmente."),
                             (37070L, "Não alterne a Hora de Ouro tão rápido"),
                             (37071L, "Hora de Ouro ligada: " + xp + " de XP e drop nos campos."),
                             (37072L, "Hora de Ouro: 0. Volta amanhã."),
                             (37122L, "Sem Hora de Ouro em masmorras"),
                             (10630000782L, "Hora de Ouro em recarga"),
                             (10630000783L, "Hora de Ouro parada"),
                             (10630000784L, "A Hora de Ouro acabou"),
                             (10630000785L, "Hora de Ouro ligada"),
                             (10140000109L, "Alerta da Hora de Ouro"),
                             (37119L, "Sem abates. Hora de Ouro pausada; mate um monstro de campo para retomar."),
                             (37120L, "A Hora de Ouro voltou"),
                             (37121L, "Lutando com MVP. Hora de Ouro pausada; saia do alcance dele e mate um monstro de campo para voltar."),
                             (37086L, "Prêmios da caça"),
                             (37087L, "Tempo de caça"),
                             (10160000016L, "Caça"),
                             (10790100016L, "Caça"),
                             (10600000005L, "Caça"),
                             (10960100064L, "Regras da Hora de Ouro"),
                             (10960100065L, "Regras de drop"),
                             (10960100066L, "Prêmios da caça"),
                             (11530500002L, "Hora de Ouro: ${1}/${2}"),
                             (13150000372L, "Use @{1} min de Hora de Ouro"),
                             (11190100109L, "Use ${1}s de Hora de Ouro"),
                             (11190000115L, "Pouco tempo de Hora de Ouro usado"),
                             (10540000137L, "Clique para ligar a Hora de Ouro: " + xp + " de XP e drop enquanto você caça."),
                             (11530100003L, "Cace monstros de campo por espólios. Todo dia você ganha @{1} min de Hora de Ouro: " + xp + " de XP e drop enquanto durar."),
                             (11530400003L, "Use a Hora de Ouro: " + xp + " de XP e drop"),
                             (10960000077L, "@{1}.Caçar sempre rende a tabela boa: muita EXP, equipamentos, cartas e recursos, em qualquer nível.\n@{2}.Com a Hora de Ouro ligada, cada abate em campo paga " + xp + " de EXP e drop.\n@{3}.Ela só corre enquanto você caça: sem abater nada por dez segundos, ela pausa e não gasta.\n@{4}.Ela não vale em cavernas e masmorras, e não entra nos ganhos com o jogo fechado.\n@{5}.Ao enfrentar um MVP de campo ela também pausa, e volta depois de sair do alcance dele e abater outro monstro.\n@{6}.As cartas dependem do monstro; planeje quais obter!"),
                         })
                {
                    // Any exception from a write jumps to the catch, so entries after it in the
                    // list are not written.
                    PassChallenges.Text(kv, id, text);
                }

                Debug.Log("[LansaNix.IdleUI] Hora de Ouro: textos aplicados");
            }
            catch (Exception e)
            {
                Debug.LogWarning("[LansaNix.IdleUI] Hora de Ouro: " + e.Message);
            }
        }

        private static void InstallMonsterPanel(LA_LuaManager manager, Obf_ff global)
        {
            try
            {
                // The item-tip hook has its own try/catch, so a failure there does not stop the
                // map patch below.
                InstallItemTip(manager, global);

                var map = LuaPatches.Module(manager, global, "ui_sys_onhookbattletyperecommendmonsterhomewidgetctrl");
                if (map == null)
                {
                    Debug.LogWarning("[LansaNix.IdleUI] por monstro: sem o widget de mapa");
                    return;
                }

                // Registers MonsterHomeGo under OnJumpMapByMapID on the recommend-monster map
                // widget.
                map.Obf_luA("OnJumpMapByMapID", MonsterHomeGo);
            }
            catch (Exception e)
            {
                Debug.LogWarning("[LansaNix.IdleUI] por monstro: " + e.Message);
            }
        }

        private static void GoFromMonsterPanel(Obf_ff self)
        {
            // Does nothing without self or its data.
            var data = self?.Obf_RuA<Obf_ff>("data");
            if (data == null)
            {
                return;
            }

            var id = data.Obf_RuA<Obf_ff>("config")?.Obf_RuA<object>("_iID");
            if (id != null)
            {
                // The hunt request is sent only when the config has an _iID. The data's
                // clickHandler is called afterwards either way, if there is one.
                Send("hunt:" + LuaPatches.ToLong(id));
            }

            data.Obf_RuA<Obf_Ef>("clickHandler")?.Obf_HuA();
        }

        /// <summary>
        /// The tips popup's own content ctrl, post-processed.
        /// </summary>
        private static void InstallItemTip(LA_LuaManager manager, Obf_ff global)
        {
            try
            {
                var tips = LuaPatches.Module(manager, global, "ui_com_itemtips_contentwidgetctrl");
                // The current SetData is kept in _tipSetData before being replaced, so the hook
                // can still call it; if it is missing, nothing is patched.
                _tipSetData = tips?.Obf_RuA<Obf_Ef>("SetData");
                if (_tipSetData == null)
                {
                    Debug.LogWarning("[LansaNix.IdleUI] onde cai: sem o balão");
                    return;
                }

                tips.Obf_luA("SetData", TipContentSetData);
            }
            catch (Exception e)
            {
                Debug.LogWarning("[LansaNix.IdleUI] onde cai: " + e.Message);
            }
        }

        /// <summary>Runs the original SetData, then reads the tip's item id and asks the server whether it drops anywhere.</summary>
        private static void TipDataSet(Obf_ff self, object data)
        {
            // The stored SetData runs first and outside the try, so its exceptions reach the
            // caller and the item lookup is skipped.
            _tipSetData.Obf_HuA(self, data);
            try
            {
                _tipContent = self;
                _tipItem = TipItemOf(self);
                // Any "Onde cai" button from the previously shown item is removed each time the
                // tip data changes.
                RemoveWhereButton();
                if (_tipItem > 0)
                {
                    Send("whereable:" + _tipItem);
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("[LansaNix.IdleUI] onde cai: " + e.Message);
            }
        }

        /// <summary>
        /// The item's id: read from the first table value of the tip's data that
        /// carries one, directly or through its own m_kData.
        /// </summary>
        private static int TipItemOf(Obf_ff content)
        {
            // Walks m_kData with the Lua "next" function from _global. It returns 0 when either is
            // missing.
            var data = content.Obf_RuA<Obf_ff>("m_kData");
            var next = _global.Obf_RuA<Obf_Ef>("next");
            if (data == null || next == null)
            {
                return 0;
            }

            object key = null;
            // At most 16 entries are examined; an id found later in the table is ignored and 0 is
            // returned.
            for (var guard = 0; guard < 16; guard++)
            {
                var pair = next.Obf_HuA(data, key);
                // A null key means the end of the table.
                if (pair == null || pair.Length < 2 || pair[0] == null)
                {
                    return 0;
                }

                // The key is carried into the next call so iteration continues after this entry.
                key = pair[0];
                if (pair[1] is Obf_ff common)
                {
                    // A nested m_kData.iItemId wins over the value's own m_iItemId. Values that
                    // are not tables are skipped.
                    var id = common.Obf_RuA<Obf_ff>("m_kData")?.Obf_RuA<object>("iItemId") ?? common.Obf_RuA<object>("m_iItemId");
                    if (id != null)
                    {
                        var value = LuaPatches.ToLong(id);
                        if (value > 0)
                        {
                            // The first positive id wins and is narrowed to int.
                            return (int)value;
                        }
                    }
                }
            }

            return 0;
        }

        /// <summary>The tip's content column.</summary>
        private static RectTransform TipBody()
        {
            // Reads View.m_kRTRANSFORM_Content0 from the current tip and returns the first result
            // of its GetTransform as a RectTransform, or null at any missing step.
            var tabs = _tipContent?.Obf_RuA<Obf_ff>("View")?.Obf_RuA<Obf_ff>("m_kRTRANSFORM_Content0");
            return tabs?.Obf_RuA<Obf_Ef>("GetTransform")?.Obf_HuA(tabs)?.FirstOrDefault() as RectTransform;
        }

        private static void RemoveWhereButton()
        {
            var old = TipBody()?.Find(WhereButton);
            if (old != null)
            {
                UnityEngine.Object.Destroy(old.gameObject);
            }
        }

        /// <summary>
        /// Adds one "Onde cai" button to the tip body, unless the body is missing or the button is
        /// already there.
        /// </summary>
        private static void AddWhereButton()
        {
            var body = TipBody();
            if (body == null || body.Find(WhereButton) != null)
            {
                return;
            }

            // The item is copied to a local so the click uses the item this button was built for,
            // even if _tipItem changes later.
            var item = _tipItem;
            var row = NativeIdleTheme.Button(body, WhereButton, Vector2.zero, new Vector2(240f, 52f), "Onde cai", () => GoToWhere(item), false);
            // The name is set explicitly so the Find(WhereButton) checks here and in
            // RemoveWhereButton match it.
            row.name = WhereButton;
            // The LayoutElement reserves 52 units of height in the tip's column.
            var size = row.gameObject.AddComponent<LayoutElement>();
            size.minHeight = size.preferredHeight = 52f;
            NativeIdleTheme.RefreshText(row.transform);
        }

        private static void GoToWhere(int item)
        {
            try
            {
                // Closing the tip can fail; the failure is logged and the "where:" request is
                // still sent.
                _global.Obf_RuA<Obf_ff>("LC_TipHelper")?.Obf_RuA<Obf_Ef>("CloseItemTip")?.Obf_HuA();
            }
            catch (Exception e)
            {
                Debug.LogWarning("[LansaNix.IdleUI] onde cai: " + e.Message);
            }

            Send("where:" + item);
        }

        private static void OpenMonsterPanel()
        {
            try
            {
                // An open hunt map is closed before the recommend panel opens.
                if (_mapOpen) CloseHuntMap();
                var ui = _global.Obf_RuA<Obf_ff>("Lua_UIManagerNewIns");
                ui.Obf_RuA<Obf_Ef>("OpenPanelDefault").Obf_HuA(ui, _global.Obf_LuA<object>("UINames.UI_Sys_OnHookBattleTypeRecommendPanel"));
            }
            catch (Exception e)
            {
                Debug.LogWarning("[LansaNix.IdleUI] por monstro: " + e.Message);
            }
        }

        private static void ToggleCardFilter()
        {
            // Clears the per-item drop map and the MVP filter, so the card filter is toggled
            // against the full list before repainting.
            _whereMaps = null;
            _huntMvpOnly = false;
            _huntCardsOnly = !_huntCardsOnly;
            PaintMapRows();
        }

        private static void ShowWhere(string name, WhereMap[] maps)
        {
            // With no maps, a tip is shown and the earlier drop state is left unchanged.
            if (maps == null || maps.Length == 0)
            {
                VoiceClient.ShowTip(name + " não cai nos mapas de caça.");
                return;
            }

            _whereName = name;
            // Map ids become keys, so duplicate ids make ToDictionary throw.
            _whereMaps = maps.ToDictionary(map => map.id, map => map.per10k);
            _huntCardsOnly = _huntMvpOnly = false;
            // The map with the highest rate becomes pending. With A at 300 and B at 1200, B is
            // chosen; on a tie, the earlier map in the array wins.
            _pendingWhere = maps.OrderByDescending(map => map.per10k).First().id;
            Send("hunts");
        }

        /// <summary>The hunt list's rows in display order, the current scene's row first.</summary>
        private static IEnumerable<HuntEntry> MapRowsInOrder()
        {
            // The filtered rows are copied to a list so the current row can be moved without
            // changing the source.
            var visible = MapRowsFiltered().ToList();
            var current = _huntList.FirstOrDefault(hunt => hunt.id == _huntScene);
            // Under the MVP-only filter, a current scene the filter hides stays hidden. Under any
            // other filter it is still put first: Remove finds nothing, and Insert adds it anyway.
            if (current == null || _huntMvpOnly && !visible.Contains(current))
            {
                return visible;
            }

            visible.Remove(current);
            visible.Insert(0, current);
            return visible;
        }
    }
}
