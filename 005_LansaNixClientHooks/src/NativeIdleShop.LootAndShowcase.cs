/*
 * Drives a loot-rule panel, a crystal recharge view placed inside the game's three-day events
 * popup, and hooks on the game's shop. The loot panel asks for one confirmation before a first
 * rule other than "off" is sent as a "loot:" message. OpenShowcase asks the Lua UI manager for the
 * popup, then ShowcaseTick, run each frame, presses the sidebar card whose text contains "Evolu",
 * collapses unwanted parts and, once the page is loaded, hides them and mounts its own view
 * through DressShowcase. UndressShowcase reverses that work and clears the fields the view shares.
 * InstallStore swaps shop controller methods for handlers, and StoreTick re-injects the store
 * categories whenever the premium shop row is missing from the config.
 */
using System.Reflection;
using System.Linq;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem.UI;
using Obf_R;

namespace LansaNix.ClientHooks {
public static partial class NativeIdleShop {
        /// <summary>
        /// Every other panel mode is switched off before loot mode is set, so LootPanel is the
        /// layout drawn. When OpenHost reports failure, loot mode is dropped and idle mode is left
        /// as it was.
        /// </summary>
        static void OpenLootPanel() {
            if (_mapOpen) CloseHuntMap();
            _offlineMode = false;
            _huntMode = false;
            _partyMode = false;
            _lootMode = true;
            if (_root != null) CloseRecharge();
            if (OpenHost(true, false, false)) _idleMode = false; else _lootMode = false;
        }

        /// <summary>
        /// Draws one of two layouts into _view. With a pending _lootAsking id it shows a confirm
        /// and back pair and returns early. Otherwise it draws one row per preset, stacked 60 units
        /// apart from y 70 (the third preset sits at y -50), highlights the current one and adds a
        /// close button. The note falls back from the asked preset to the current one, then to a
        /// fixed hint.
        /// </summary>
        static void LootPanel() {
            Transform host = _view.transform;
            LootPreset asked = _lootPresets.FirstOrDefault(preset => preset.id == _lootAsking);
            LootPreset current = _lootPresets.FirstOrDefault(preset => preset.id == _lootCurrent);
            string title = asked != null ? "Confirme: " + asked.name : "Agora: " + _lootCurrentName;
            string note = asked?.explain ?? current?.explain ?? "Sua regra veio da janela de desmontar da mochila. Escolher uma abaixo troca por ela.";
            Label(host, title, new Vector2(0, 225), new Vector2(RowsWidth, 44), MvpNoteHeight, NativeIdleTheme.Ink);
            Label(host, note, new Vector2(0, 160), new Vector2(RowsWidth, 90), 22, NativeIdleTheme.Ink);
            if (asked != null) {
                NativeIdleTheme.Button(host, "LootSim", new Vector2(-170, 40), new Vector2(320, 56), "Pode desmontar", () => ChooseLoot(asked.id, true), true);
                // Clearing _lootAsking before reopening makes the panel redraw in list mode
                // instead of confirm mode.
                NativeIdleTheme.Button(host, "LootNao", new Vector2(170, 40), new Vector2(320, 56), "Voltar", () => { _lootAsking = ""; OpenLootPanel(); }, false);
                return;
            }
            for (int i = 0; i < _lootPresets.Length; i++) {
                LootPreset preset = _lootPresets[i];
                NativeIdleTheme.Button(host, "Loot" + preset.id, new Vector2(0, 70 - i * 60), new Vector2(620, 52), preset.name, () => ChooseLoot(preset.id, false), preset.id == _lootCurrent);
            }
            NativeIdleTheme.Button(host, "LootFechar", new Vector2(0, -235), new Vector2(320, 52), "Fechar", () => { _lootMode = false; CloseRecharge(); }, false);
        }

        /// <summary>
        /// While _lootEverOn is false, picking any rule other than "off" only parks it in
        /// _lootAsking and reopens the panel in confirm mode. The confirm button calls back with
        /// confirmed set to true, which skips this gate. Every path that sends also clears the
        /// pending ask.
        /// </summary>
        static void ChooseLoot(string id, bool confirmed) {
            if (!confirmed && !_lootEverOn && id != "off") {
                _lootAsking = id;
                OpenLootPanel();
                return;
            }
            _lootAsking = "";
            Send("loot:" + id);
        }

        /// <summary>
        /// A non-empty argument is applied as already confirmed, so it bypasses the confirm step.
        /// An empty one opens the panel instead. The argument must not be null, because its Length
        /// is read.
        /// </summary>
        internal static string DiagnoseLoot(string argument) {
            if (argument.Length > 0) {
                ChooseLoot(argument, true);
                return "loot " + argument;
            }
            OpenLoot();
            return "loot";
        }

        /// <summary>
        /// Needs an active session and the Lua global table. It primes the state ShowcaseTick
        /// reads: waiting is set, the timer starts now, the nudge count is zeroed and pressed is
        /// false. It then requests the popup. Any exception clears waiting and busy, and the result
        /// of the plain host panel is returned instead.
        /// </summary>
        static bool OpenShowcase() {
            if (!_active || _global == null) return false;
            try {
                CloseRecharge();
                _voteMode = _premiumMode = _idleMode = false;
                _huntMode = false;
                _available = false;
                _busy = true;
                _selected = 0;
                _showcaseWaiting = true;
                _showcaseAt = Time.realtimeSinceStartup;
                _showcasePressed = false;
                _showcaseNudges = 0;
                Obf_ff ui = _global.Obf_RuA<Obf_ff>("Lua_UIManagerNewIns");
                // The manager is passed as the first argument because the Lua method takes its
                // table as self. The callback is ShowcaseHostHandler.
                ui.Obf_RuA<Obf_Ef>("OpenPanel").Obf_HuA(new object[] { ui, _global.Obf_LuA<object>("UILayers.POPUP"),
                    _global.Obf_LuA<object>("UINames.UI_Sys_ThreeDaysPanel"), ShowcaseHostHandler });
                return true;
            } catch (Exception error) {
                _showcaseWaiting = false;
                _busy = false;
                Debug.LogWarning("[LansaNix.Vitrine] " + error.Message);
                return OpenHost(false, false, false);
            }
        }

        /// <summary>
        /// Keeps the controller so Nudge can retry through it, and resets the nudge count. It
        /// writes GrowthActivity into the default-open field and asks the controller to select it.
        /// The null-conditional lets a controller without SetSelectActivity pass silently.
        /// </summary>
        static void ShowcaseHostReady(Obf_ff self) {
            _showcaseCtrl = self;
            _showcaseNudges = 0;
            PassChallenges.RawSet(self, "m_kDefaultOpenAct", GrowthActivity);
            self.Obf_RuA<Obf_Ef>("SetSelectActivity")?.Obf_HuA(new object[] { self, GrowthActivity });
        }

        /// <summary>
        /// Runs in two phases. While _showcaseWaiting is set, it waits for the page, presses it and
        /// times out. Once _showcaseOn is set, it keeps the dressed page in shape.
        /// </summary>
        static void ShowcaseTick() {
            if (_showcaseWaiting) {
                GameObject widget = GameObject.Find("UI_Sys_ThreeDays_AssistWidget(Clone)");
                bool open = widget != null && widget.activeInHierarchy;
                // Reaching 12 nudges counts as pressed, so the layout is still handled when no
                // card click ever landed.
                bool pressed = _showcasePressed || _showcaseNudges >= 12;
                if (open && pressed && _showcaseTest != 1) {
                    Transform cell = widget.transform.Find("Root/Pan_Cell");
                    // Zero scale hides these parts while the page loads. Each node is recorded in
                    // _showcaseShrunk so Unshrink can restore it later.
                    Shrink(cell?.Find("Grade_RTransform"));
                    Shrink(cell?.Find("Grade_ScrollRect_LoopList"));
                    Transform panUI = GameObject.Find("UI_Sys_ThreeDaysPanel(Clone)")?.transform
                        .Find("Root/Group_SafeScreen/Pan_UIAr");
                    Shrink(panUI?.Find("Mask_RTransform/Sidebar_RTransform"));
                    Shrink(panUI?.Find("Pic_Mask02"));
                    // Dressing waits until spine_role is active and more than 0.6 s has passed
                    // since _showcaseAt, or 5 s in any case. Nudge resets _showcaseAt on a press,
                    // so a press at t=10 with spine_role active at 10.3 dresses after 10.6.
                    if ((cell?.Find("spine_role")?.gameObject.activeInHierarchy == true
                        && Time.realtimeSinceStartup - _showcaseAt > 0.6f)
                        || Time.realtimeSinceStartup - _showcaseAt > 5f) {
                        _showcaseWaiting = false;
                        DressShowcase(widget);
                        return;
                    }
                }
                // Nudge throttles itself, so calling it every frame is fine.
                if (!_showcasePressed || !open) Nudge();
                // Things were shrunk and the card was pressed, but both the widget and the panel
                // are gone, so the popup was closed. Scale is restored and waiting stops without a
                // fallback panel.
                if (_showcaseShrunk.Count > 0 && !open && _showcasePressed
                    && GameObject.Find("UI_Sys_ThreeDaysPanel(Clone)") == null) {
                    _showcaseWaiting = false;
                    Unshrink();
                    return;
                }
                // The timeout counts from _showcaseAt, so a successful press restarts it.
                if (Time.realtimeSinceStartup - _showcaseAt > ShowcaseTimeout) {
                    _showcaseWaiting = false;
                    Unshrink();
                    // The message reports, in the file's language, that the evolution bonus page
                    // did not open.
                    Debug.LogWarning("[LansaNix.Vitrine] a página do Bônus de Evolução não abriu: janela pequena");
                    OpenHost(false, false, false);
                }
                return;
            }
            // If the popup or the view is gone, everything is undressed. If the widget is
            // inactive, Nudge is used to bring it back. Hidden nodes and the title are reasserted
            // every frame, so anything turned back on or rewritten is reset.
            if (!_showcaseOn) return;
            if (_showcasePanel == null || !_showcasePanel.activeInHierarchy || _view == null) {
                UndressShowcase();
                return;
            }
            if (_showcaseWidget == null || !_showcaseWidget.activeInHierarchy) {
                Nudge();
                return;
            }
            foreach (GameObject node in _showcaseHidden)
                if (node != null && node.activeSelf) node.SetActive(false);
            if (_showcaseTitle != null && _showcaseTitle.text != "Recarga de Cristais")
                _showcaseTitle.text = "Recarga de Cristais";
            // Pulses the popular card between scales 0.975 and 1.025 with a period of 2π/3, about
            // 2.1 s.
            if (_popular != null)
                _popular.localScale = Vector3.one * (1 + 0.025f * Mathf.Sin(Time.unscaledTime * 3f));
        }

        /// <summary>
        /// Null nodes and nodes already recorded are ignored, so calling this every frame adds each
        /// transform once.
        /// </summary>
        static void Shrink(Transform node) {
            if (node == null || _showcaseShrunk.Contains(node)) return;
            _showcaseShrunk.Add(node);
            node.localScale = Vector3.zero;
        }

        /// <summary>
        /// Restores unit scale rather than any earlier scale, then forgets the list.
        /// </summary>
        static void Unshrink() {
            foreach (Transform node in _showcaseShrunk)
                if (node != null) node.localScale = Vector3.one;
            _showcaseShrunk.Clear();
        }

        /// <summary>
        /// Allows at most 12 attempts, at least 0.25 s apart. It first clicks Bg_Btn on a sidebar
        /// card whose text contains "Evolu"; a click marks the page pressed and restarts
        /// _showcaseAt. Otherwise it asks the saved controller to select GrowthActivity.
        /// </summary>
        static void Nudge() {
            if (_showcaseNudges >= 12 || Time.realtimeSinceStartup - _showcaseNudged < 0.25f) return;
            _showcaseNudged = Time.realtimeSinceStartup;
            _showcaseNudges++;
            GameObject panel = GameObject.Find("UI_Sys_ThreeDaysPanel(Clone)");
            if (panel != null) {
                // Passing true includes inactive children, so cards that are hidden at the moment
                // are still searched.
                foreach (Transform card in panel.GetComponentsInChildren<Transform>(true).Where(t => t.name == "UI_Sys_ThreeDays_SidebarWidget(Clone)")) {
                    if (card.GetComponentsInChildren<TMP_Text>(true).Any(t => t.text != null && t.text.Contains("Evolu"))) {
                        Button button = card.GetComponentsInChildren<Button>(true).FirstOrDefault(b => b.name == "Bg_Btn");
                        if (button != null) {
                            button.onClick.Invoke();
                            _showcasePressed = true;
                            _showcaseAt = Time.realtimeSinceStartup;
                            return;
                        }
                    }
                }
            }
            if (_showcaseCtrl != null) {
                try {
                    _showcaseCtrl.Obf_RuA<Obf_Ef>("SetSelectActivity")?.Obf_HuA(new object[] { _showcaseCtrl, GrowthActivity });
                } catch (Exception error) {
                    // 99 is at least 12, so this stops further nudges and makes ShowcaseTick treat
                    // the page as pressed.
                    _showcaseNudges = 99;
                    Debug.LogWarning("[LansaNix.Vitrine] " + error.Message);
                }
            }
        }

        /// <summary>
        /// Falls back to the host panel when the popup or its cell is missing. Otherwise it
        /// deactivates the same parts that were shrunk and saves both titles before rewriting them.
        /// It then points _root and _view at the popup and a new rect inside it, builds the panel
        /// and asks for the catalog.
        /// </summary>
        static void DressShowcase(GameObject widget) {
            _showcasePanel = GameObject.Find("UI_Sys_ThreeDaysPanel(Clone)");
            Transform cell = widget.transform.Find("Root/Pan_Cell");
            if (_showcasePanel == null || cell == null) { OpenHost(false, false, false); return; }
            // Only nodes that were active are recorded, so UndressShowcase reactivates just those.
            void Hide(Transform node) {
                if (node != null && node.gameObject.activeSelf) {
                    node.gameObject.SetActive(false);
                    _showcaseHidden.Add(node.gameObject);
                }
            }
            Hide(cell.Find("Grade_RTransform"));
            Hide(cell.Find("Grade_ScrollRect_LoopList"));
            Hide(_showcasePanel.transform.Find("Root/Group_SafeScreen/Pan_UIAr/Mask_RTransform/Sidebar_RTransform"));
            Hide(_showcasePanel.transform.Find("Root/Group_SafeScreen/Pan_UIAr/Pic_Mask02"));
            _showcaseTitle = cell.Find("Txt_RTransform/Txt_Textimg")?.GetComponent<TMP_Text>();
            if (_showcaseTitle != null) {
                _showcaseTitleWas = _showcaseTitle.text;
                _showcaseTitle.text = "Recarga de Cristais";
            }
            // The top title is found by its exact text "Eventos". Any other text leaves it
            // untouched.
            _showcaseTopTitle = _showcasePanel.GetComponentsInChildren<TMP_Text>(true)
                .FirstOrDefault(t => t.text == "Eventos");
            if (_showcaseTopTitle != null) {
                _showcaseTopTitleWas = _showcaseTopTitle.text;
                _showcaseTopTitle.text = "Recarga";
            }
            _root = _showcasePanel;
            _showcaseWidget = widget;
            // Mounts under the safe-screen group when it exists, otherwise under the popup root.
            Transform mount = _showcasePanel.transform.Find("Root/Group_SafeScreen") ?? _showcasePanel.transform;
            _view = Rect(mount, "RO3_Vitrine", new Vector2(714, -150), new Vector2(940, 840)).gameObject;
            _showcaseOn = true;
            ShowcasePanel();
            Send("catalog");
            Debug.Log("[LansaNix.Vitrine] recarga na página do Bônus de Evolução");
        }

        /// <summary>
        /// Reactivates hidden nodes, restores scale and both titles, and destroys the view. It then
        /// nulls every field the purchase panel shares, so later code sees no showcase.
        /// </summary>
        static void UndressShowcase() {
            foreach (GameObject node in _showcaseHidden)
                if (node != null) node.SetActive(true);
            _showcaseHidden.Clear();
            Unshrink();
            if (_showcaseTitle != null && _showcaseTitleWas != null) _showcaseTitle.text = _showcaseTitleWas;
            if (_showcaseTopTitle != null && _showcaseTopTitleWas != null) _showcaseTopTitle.text = _showcaseTopTitleWas;
            if (_view != null) UnityEngine.Object.Destroy(_view);
            _showcaseOn = false;
            _showcaseCtrl = null;
            _showcaseWidget = null;
            _showcaseTopTitle = null;
            _showcaseTitle = null;
            _popular = null;
            _showcasePanel = null;
            _view = null;
            _root = null;
            _packages = null;
            _buyStripe = null;
            _buy = null;
            _status = null;
            _selection = null;
            _character = null;
        }

        /// <summary>
        /// Builds three backing strips, the header with the crystal icon, the package area, the
        /// selection line, the Pix, card and use-crystals buttons, and the status line. Each of
        /// these is kept for later updates. _idleState and _toggle are nulled because this layout
        /// creates neither.
        /// </summary>
        static void ShowcasePanel() {
            Transform host = _view.transform;
            Strip(host, new Vector2(0, 380), new Vector2(940, 64));
            Strip(host, new Vector2(0, 40), new Vector2(950, 620), 0.42f);
            Strip(host, new Vector2(0, -347), new Vector2(940, 160));
            Image gem = NativeIdleTheme.Image(host, "Cristal", new Vector2(-300, 380), new Vector2(64, 64), "item_3", Color.white);
            gem.preserveAspect = true;
            _character = Label(host, "Carregando...", new Vector2(-30, 380), new Vector2(MapColumnWidth, 50), 30, ShowcaseInk);
            _packages = Rect(host, "Pacotes", new Vector2(0, 40), new Vector2(940, 600)).gameObject;
            _selection = Label(host, "Escolha um pacote", new Vector2(0, -290), new Vector2(RowsWidth, 40), 26, ShowcaseInk);
            _buy = NativeIdleTheme.Button(host, "Comprar", new Vector2(-300, -350), new Vector2(280, 64), "Pix", Buy, true);
            _buyStripe = NativeIdleTheme.Button(host, "ComprarStripe", new Vector2(0, -350), new Vector2(280, 64), "Cartão", () => BuyWith(true), true);
            NativeIdleTheme.Button(host, "UsarCristais", new Vector2(300, -350), new Vector2(280, 64), "Usar cristais", OpenItems, false);
            _status = Label(host, "", new Vector2(0, -405), new Vector2(RowsWidth, 36), 20, ShowcaseInk);
            _idleState = null;
            _toggle = null;
            ResetLaunch();
            UpdateBuy();
        }

        /// <summary>
        /// Draws a sliced rounded sprite in dark brown, with alpha 0.62 unless given. raycastTarget
        /// is off so the strips never catch clicks.
        /// </summary>
        static void Strip(Transform parent, Vector2 at, Vector2 size, float alpha = 0.62f) {
            Image strip = NativeIdleTheme.Image(parent, "Faixa", at, size, "common_white_yuanjiao_02",
                new Color(0.10f, 0.07f, 0.05f, alpha));
            strip.type = Image.Type.Sliced;
            strip.raycastTarget = false;
        }

        /// <summary>
        /// Lays offers out in three columns 310 apart and rows 205 apart, so i=4 lands at (0, -5).
        /// The 5000-cent offer gets the "Mais popular" badge, a glow and the pulse, and is selected
        /// at the end. The largest amount above 5000 gets "Melhor valor". With no offers the
        /// maximum is 0 and no badge appears.
        /// </summary>
        static void ShowcasePackages() {
            _popular = null;
            long maximum = _offers.Length == 0 ? 0 : _offers.Max(o => o.amountCents);
            for (int i = 0; i < _offers.Length; i++) {
                Offer offer = _offers[i];
                Vector2 at = new Vector2(-310 + i % 3 * 310, 200 - i / 3 * 205);
                Button button = MakeButton(_packages.transform, "Pacote " + offer.id,
                    at, new Vector2(292, 192), "", () => Select(offer.id));
                button.GetComponent<Image>().sprite = NativeIdleTheme.Sprite("main_img_functionmenu_003_p1");
                foreach (TMP_Text child in button.GetComponentsInChildren<TMP_Text>(true))
                    child.gameObject.SetActive(false);
                Image item = NativeIdleTheme.Image(button.transform, "Item", new Vector2(-92, 18), new Vector2(92, 92), "item_3", Color.white);
                item.preserveAspect = true;
                Label(button.transform, offer.units.ToString("N0", ShopCulture), new Vector2(40, 42),
                    new Vector2(180, 44), 34, NativeIdleTheme.Gold).fontStyle = FontStyles.Bold;
                Label(button.transform, "cristais", new Vector2(40, 8), new Vector2(180, MvpNoteHeight), 20, NativeIdleTheme.Gold);
                Label(button.transform, Price(offer), new Vector2(40, -30), new Vector2(180, 36),
                    26, Color.white).fontStyle = FontStyles.Bold;
                // Turns the discount d into extra crystals, d*100/(100-d); d=20 gives 2000/80 =
                // 25, shown as "+25% de cristais". A d of 0 or at least 100 shows the base-price
                // text, which also avoids dividing by zero at 100.
                string tier = offer.discountPercent > 0 && offer.discountPercent < 100
                    ? "+" + Math.Round((double)(offer.discountPercent * 100 / (100 - offer.discountPercent)))
                        .ToString("0", ShopCulture) + "% de cristais" : "Preço base";
                Label(button.transform, tier, new Vector2(0, -70), new Vector2(270, 30),
                    21, offer.discountPercent > 0 ? new Color(0.62f, 0.93f, 0.55f) : NativeIdleTheme.Gold);
                string badge = offer.amountCents == 5000 ? "Mais popular"
                    : offer.amountCents == maximum && maximum > 5000 ? "Melhor valor" : null;
                if (badge != null) {
                    Image badgeImage = NativeIdleTheme.Image(button.transform, "Selo", new Vector2(62, 100),
                        new Vector2(176, 36), "common_white_yuanjiao_02",
                        badge == "Mais popular" ? new Color(0.80f, 0.20f, 0.16f) : new Color(0.85f, 0.62f, 0.15f));
                    badgeImage.type = Image.Type.Sliced;
                    badgeImage.raycastTarget = false;
                    Label(badgeImage.transform, badge, Vector2.zero, new Vector2(176,36), 20, Color.white).fontStyle = FontStyles.Bold;
                    if (badge == "Mais popular") {
                        Image aura = NativeIdleTheme.Image(button.transform, "Brilho", Vector2.zero,
                            new Vector2(312, 212), "common_monster_select_17", new Color(1, 0.82f, 0.3f));
                        aura.type = Image.Type.Sliced;
                        aura.raycastTarget = false;
                        // Moving it first draws the glow behind the card's other children.
                        aura.transform.SetAsFirstSibling();
                        _popular = (RectTransform)button.transform;
                    }
                }
            }
            Offer popularOffer = _offers.FirstOrDefault(o => o.amountCents == 5000);
            if (popularOffer != null) Select(popularOffer.id);
        }

        /// <summary>
        /// Clears _storeController and loads four Lua modules. The original functions are captured
        /// in fields before they are overwritten, so they stay reachable. The throw also guards the
        /// later plain dereferences: a non-null _storeOpened, _storeWidgetRefresh and _storeBuy
        /// each imply their controller exists. Only the new-panel controller is optional.
        /// </summary>
        static void InstallStore(LA_LuaManager manager) {
            _storeController = null;
            Obf_ff controller = LuaPatches.Module(manager, _global, "ui_sys_shoppanelctrl");
            Obf_ff newController = LuaPatches.Module(manager, _global, "ui_sys_shopnewpanelctrl");
            Obf_ff cardController = LuaPatches.Module(manager, _global, "ui_sys_shop_commoditylistwidgetctrl");
            Obf_ff buyController = LuaPatches.Module(manager, _global, "ui_com_shop_buytipspanelctrl");
            _storeOpened = controller?.Obf_RuA<Obf_Ef>("OnOpen");
            _storeReopened = controller?.Obf_RuA<Obf_Ef>("OnReOpen");
            _storeItemsRefresh = controller?.Obf_RuA<Obf_Ef>("OnRefreshCommodityItems");
            _storeWidgetRefresh = cardController?.Obf_RuA<Obf_Ef>("_refreshUIShow");
            _storeBuy = buyController?.Obf_RuA<Obf_Ef>("OnBuyCommodity");
            _storeCardClick = cardController?.Obf_RuA<Obf_Ef>("OnBuyCommodity");
            _storeBuyInit = buyController?.Obf_RuA<Obf_Ef>("InitView");
            if (_storeOpened == null || _storeWidgetRefresh == null || _storeBuy == null)
                throw new InvalidOperationException("Controladores da loja original indisponíveis.");
            controller.Obf_luA<string, StoreOpenMethod>("OnOpen", StoreOpenHandler);
            controller.Obf_luA<string, LuaPatches.SelfMethod>("OnReOpen", StoreReopenHandler);
            controller.Obf_luA<string, StoreItemsMethod>("OnRefreshCommodityItems", StoreItemsHandler);
            controller.Obf_luA<string, LuaPatches.SelfMethod>("OnCloseShop", StoreCloseHandler);
            newController?.Obf_luA<string, LuaPatches.SelfMethod>("OnCloseShop", StoreCloseHandler);
            cardController.Obf_luA<string, LuaPatches.SelfMethod>("_refreshUIShow", StoreWidgetHandler);
            cardController.Obf_luA<string, LuaPatches.SelfMethod>("OnBuyCommodity", StoreCardClickHandler);
            buyController.Obf_luA<string, LuaPatches.SelfMethod>("OnBuyCommodity", StoreBuyHandler);
            buyController.Obf_luA<string, LuaPatches.SelfMethod>("InitView", StoreBuyInitHandler);
            Debug.Log("[LansaNix.PremiumShop] categorias nativas e fechamento da loja instalados");
        }

        static Obf_ff StoreConfig() {
            Obf_ff manager = _global?.Obf_RuA<Obf_ff>("Lua_DBManager");
            // GetInstance is called with the manager as self. The first return value is used as
            // the config table, and the result is null when any step is missing.
            object rows = manager?.Obf_RuA<Obf_Ef>("GetInstance")?.Obf_HuA(new object[] { manager })?.FirstOrDefault();
            return rows as Obf_ff;
        }

        /// <summary>
        /// Spreads work over frames with offsets. Art refreshes every 20 frames. Vote-shop work
        /// runs every 120 and 30 frames when _voteBook is set. The event shop runs at 60 and guild
        /// texts at 100 within each 120. The event coin runs when the frame modulo 30 equals
        /// StrongSaid.
        /// </summary>
        static void StoreTick() {
            SelectRequestedStore();
            if (_frame % 20 == 0) RefreshStoreArt();
            if (_voteBook != null && _frame % 120 == 0) InjectVoteShop();
            if (_voteBook != null && _frame % 30 == 0) VoteShopCoin();
            if (_frame % 120 == 60) InjectEventShop();
            if (_frame % 120 == 100) GuildShopTexts();
            if (_frame % 30 == StrongSaid) EventShopCoin();
            // The store check runs at most every 2 s of real time, and only while premium offers
            // exist.
            if (!_premiumAvailable || _storeOffers.Length == 0 || Time.realtimeSinceStartup < _storeCheckAt) return;
            _storeCheckAt = Time.realtimeSinceStartup + 2f;
            Obf_ff rows = StoreConfig();
            Obf_ff config = rows == null ? null : PassChallenges.Values(rows, "m_kCFG_ShopConfig");
            // rawget skips metatable lookups, so only a real premium-shop entry counts as present.
            // Its absence triggers re-injection.
            if (config != null && _global.Obf_LuA<Obf_Ef>("rawget").Obf_HuA(new object[] { config, PremiumShopId }).FirstOrDefault() == null) InjectStore();
        }

        /// <summary>
        /// Ids and values are paired by index, so the values array must be at least as long as the
        /// ids. Only missing entries and entries whose _kDes differs are rewritten.
        /// </summary>
        static void GuildShopTexts() {
            Obf_ff kv = _global?.Obf_RuA<Obf_ff>("LanguageKV");
            Obf_Ef raw = _global?.Obf_LuA<Obf_Ef>("rawget");
            if (kv == null || raw == null) return;
            for (int i = 0; i < GuildShopTextIds.Length; i++) {
                Obf_ff entry = raw.Obf_HuA(new object[] { kv, GuildShopTextIds[i] })?.FirstOrDefault() as Obf_ff;
                if (entry == null || entry.Obf_RuA<object>("_kDes") as string != GuildShopTextValues[i])
                    PassChallenges.Text(kv, GuildShopTextIds[i], GuildShopTextValues[i]);
            }
        }

        /// <summary>
        /// Fills a fresh row with the game's table.shallowCopy, passing source first and
        /// destination second.
        /// </summary>
        static Obf_ff StoreCopy(Obf_ff source) {
            Obf_ff result = PassChallenges.Row();
            _global.Obf_LuA<Obf_Ef>("table.shallowCopy").Obf_HuA(new object[] { source, result });
            return result;
        }

        /// <summary>
        /// Returns false unless premium is available, offers exist, the rule currency is positive
        /// and all four tables are found. It adds the two categories and one commodity per offer
        /// with its index. It then reruns OnInitDatas on both shop config instances, and finally
        /// calls EnsureSupplyMana.
        /// </summary>
        static bool InjectStore() {
            if (!_premiumAvailable || _storeOffers.Length == 0 || _premiumRuleCurrency <= 0) return false;
            Obf_ff rows = StoreConfig();
            if (rows == null) return false;
            Obf_ff shops = PassChallenges.Values(rows, "m_kCFG_ShopConfig");
            Obf_ff products = PassChallenges.Values(rows, "m_kCFG_ShopCommodityConfig");
            Obf_ff items = PassChallenges.Values(rows, "m_kCFG_ItemConfig");
            Obf_ff text = _global.Obf_RuA<Obf_ff>("LanguageKV");
            if (shops == null || products == null || items == null || text == null) return false;
            StoreCategory(shops, text, PremiumShopId, "Loja Diamantes");
            StoreCategory(shops, text, BuffShopId, "Buffs");
            // Emptied before the loop, so each injection starts from no products.
            StoreProducts.Clear();
            for (int i = 0; i < _storeOffers.Length; i++) StoreCommodity(products, items, text, _storeOffers[i], i);
            foreach (string bureau in new[] { "m_kCFG_ShopConfig", "m_kCFG_ShopCommodityConfig" }) {
                Obf_ff instance = rows.Obf_RuA<Obf_ff>(bureau);
                // Each instance is passed as its own self. A missing instance or method is
                // skipped.
                instance?.Obf_RuA<Obf_Ef>("OnInitDatas")?.Obf_HuA(new object[] { instance });
            }
            EnsureSupplyMana();
            return true;
        }
    }
}
