/*
 * Adds a real-money market section to the game's native trade window and lists a blue potion in a
 * supply shop by editing Lua tables in place. InstallTradeMarket saves the trade controller's
 * init, tab-select and close functions, keeps them for OnTradeInit, OnTradeSelect and OnTradeClose
 * to call, and puts wrapper delegates in their place. Init appends extra tab entries, select
 * either shows the injected panel or falls back to native selection, and close tears everything
 * down. Market buttons and cards are cloned from native widgets that TradeTemplatesTick captures
 * as hidden templates. The static fields of this partial class hold the shared state, and
 * ReleaseTradeMarket resets them.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Obf_R;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.Object;

namespace LansaNix.ClientHooks;

public static partial class NativeIdleShop
{
    /// <summary>
    /// Appends the blue potion commodity to the supply class's item list and appends its first
    /// price currency to that class's currency display list. Each append first scans for an
    /// existing match, so repeated calls add nothing. Nothing changes if any table is missing or if
    /// the commodity's _iItemId is not BluePotionItem.
    /// </summary>
    static void EnsureSupplyMana()
    {
        if (_premiumConfig is null || _global is null)
        {
            return;
        }

        Obf_ff commodities = PassChallenges.Values(_premiumConfig, "m_kCFG_ShopCommodityConfig");
        Obf_ff supplyCatalog = _premiumConfig.Obf_RuA<Obf_ff>("m_kCFG_ShopCommodityConfig")?.Obf_RuA<Obf_ff>("ShopItemsMap")?.Obf_ruA<long, Obf_ff>(SupplyPotionsClass);
        Obf_ff bluePotion = commodities?.Obf_ruA<long, Obf_ff>(BluePotionCommodity);
        Obf_ff supplyCoins = PassChallenges.Values(_premiumConfig, "m_kCFG_ShopConfig")?.Obf_ruA<long, Obf_ff>(SupplyPotionsClass)?.Obf_RuA<Obf_ff>("_kCurrencyDisplay");
        Obf_ff perPrice = bluePotion?.Obf_RuA<Obf_ff>("_kItemPerPrice");
        if (supplyCatalog is null || supplyCoins is null || perPrice is null || LuaPatches.ToLong(bluePotion.Obf_RuA<object>("_iItemId")) != BluePotionItem)
        {
            return;
        }

        // Entry 1 of the commodity's per-price table is taken as the paying currency's item id; a
        // value of zero or less stops here before anything is appended.
        long crystalItem = LuaPatches.ToLong(perPrice.Obf_ruA<long, object>(1L));
        if (crystalItem <= 0)
        {
            return;
        }

        bool listed = false;
        long listedLength = SupplyListLength(supplyCatalog);
        // Lua arrays are 1-based, so the scan runs from 1 through the raw length inclusive.
        for (long i = 1; i <= listedLength; i += 1)
        {
            Obf_ff row = supplyCatalog.Obf_ruA<long, Obf_ff>(i);
            if (row is not null && LuaPatches.ToLong(row.Obf_RuA<object>("_iID")) == BluePotionCommodity)
            {
                listed = true;
            }
        }
        if (!listed)
        {
            // Length + 1 is the next free array slot: a catalog of 4 rows gets the potion at slot
            // 5.
            PassChallenges.RawSet(supplyCatalog, listedLength + 1, bluePotion);
        }

        long coinLength = SupplyListLength(supplyCoins);
        for (long i = 1; i <= coinLength; i += 1)
        {
            if (LuaPatches.ToLong(supplyCoins.Obf_ruA<long, object>(i)) == crystalItem)
            {
                return;
            }
        }
        // This is reached only when the currency was absent, so the log line marks a currency
        // append, not a catalog append.
        PassChallenges.RawSet(supplyCoins, coinLength + 1, crystalItem);
        Debug.Log("[LansaNix.SupplyShop] Blue Potion available through its original commodity and payment currency.");
    }

    /// <summary>
    /// Lua's rawlen counts the array part while ignoring any __len metamethod on the table.
    /// </summary>
    static long SupplyListLength(Obf_ff list) => LuaPatches.ToLong(_global.Obf_LuA<Obf_Ef>("rawlen").Obf_HuA(list).FirstOrDefault());

    /// <summary>
    /// Runs on every 20th frame while the market is visible and a trade controller is known, and
    /// stops once both templates exist. A template needs two ticks: one creates the native widget,
    /// and a later one clones it after it has been parented under the holder.
    /// </summary>
    static void TradeTemplatesTick()
    {
        if (!MarketVisible || _frame % 20 != 0 || _tradeCtrl is null)
        {
            return;
        }
        if (_tradeCardTemplate != null && _tradeNavTemplate != null)
        {
            return;
        }
        try
        {
            if (_tradeTemplates == null)
            {
                // The holder is invisible and neither blocks raycasts nor takes input, so widgets
                // waiting inside it cannot catch clicks meant for the market.
                _tradeTemplates = Rect(_marketView.transform, "RO3_TradeTemplates", Vector2.zero, Vector2.one).gameObject;
                CanvasGroup group = _tradeTemplates.AddComponent<CanvasGroup>();
                group.alpha = 0f;
                group.blocksRaycasts = false;
                group.interactable = false;
            }
            MakeTradeTemplate("UI_Sys_TradeCellReturnList_ComWidget", ref _tradeCardSource, ref _tradeCardTemplate);
            MakeTradeTemplate("UI_Com_MaxTab_TypeListWidget", ref _tradeNavSource, ref _tradeNavTemplate);
            // Navigation and cards are rebuilt as soon as both templates exist, so they switch to
            // the cloned native look.
            if (_tradeCardTemplate != null && _tradeNavTemplate != null)
            {
                BuildMarketNavigation();
                RenderMarket();
            }
        }
        catch (Exception error)
        {
            Debug.LogWarning("[LansaNix.RMT] native trade controls: " + error.Message);
        }
    }

    /// <summary>
    /// Works as a small state machine through its ref fields. With no source, it asks the UI
    /// manager to create the named widget and returns. With a source not yet under the holder, it
    /// waits. Otherwise it clones the widget, strips layout from the clone, hands the source back
    /// and clears it.
    /// </summary>
    static void MakeTradeTemplate(string name, ref Obf_ff source, ref GameObject template)
    {
        if (template != null)
        {
            return;
        }
        Obf_ff manager = _global.Obf_RuA<Obf_ff>("Lua_UIManagerNewIns");
        if (source is null)
        {
            source = manager.Obf_RuA<Obf_Ef>("CreateWidget").Obf_HuA(manager, _global.Obf_LuA<object>("UINames." + name), _tradeCtrl, _tradeTemplates.transform).FirstOrDefault() as Obf_ff;
            return;
        }
        RectTransform rect = MarketWidgetRect(source);
        if (rect == null || !rect.IsChildOf(_tradeTemplates.transform))
        {
            return;
        }
        template = Instantiate(rect.gameObject, _tradeTemplates.transform, false);
        template.name = "RO3_Template_" + name;
        NativeIdleTheme.Unbind(template);
        // Layout groups and size fitters are disabled so they cannot override the explicit sizes
        // that Position later sets on clones.
        foreach (LayoutGroup group in template.GetComponentsInChildren<LayoutGroup>(true))
        {
            group.enabled = false;
        }
        foreach (ContentSizeFitter fitter in template.GetComponentsInChildren<ContentSizeFitter>(true))
        {
            fitter.enabled = false;
        }
        template.SetActive(false);
        // The original widget goes back to the manager only after Instantiate, because the clone
        // is what all later cards and buttons are copied from.
        manager.Obf_RuA<Obf_Ef>("ReturnWidget").Obf_HuA(manager, source);
        source = null;
    }

    static RectTransform MarketWidgetRect(Obf_ff ctrl) => ctrl?.Obf_RuA<Obf_Ef>("GetRectTransform")?.Obf_HuA(ctrl)?.FirstOrDefault() as RectTransform;

    /// <summary>
    /// Returns any source widget that was created but not yet cloned, then destroys the holder
    /// along with both templates it contains.
    /// </summary>
    static void ReleaseTradeTemplates()
    {
        Obf_ff manager = _global?.Obf_RuA<Obf_ff>("Lua_UIManagerNewIns");
        foreach (Obf_ff source in new[] { _tradeCardSource, _tradeNavSource })
        {
            if (source is not null)
            {
                manager?.Obf_RuA<Obf_Ef>("ReturnWidget")?.Obf_HuA(manager, source);
            }
        }
        if (_tradeTemplates != null)
        {
            Destroy(_tradeTemplates);
        }
        _tradeNavTemplate = _tradeCardTemplate = _tradeTemplates = null;
        _tradeNavSource = _tradeCardSource = null;
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so each old child is also deactivated to hide
    /// it at once. Tab buttons are stacked at y = 290, 204, 118, 32 and -54.
    /// </summary>
    static void BuildMarketNavigation()
    {
        if (_marketNavigation == null || _tradeNavTemplate == null)
        {
            return;
        }
        foreach (Transform child in _marketNavigation.transform)
        {
            child.gameObject.SetActive(false);
            Destroy(child.gameObject);
        }
        if (_ordersMode)
        {
            OrdersNavigation();
            return;
        }
        string[] labels = { "Comprar em R$", "Anunciar item", "Meus anúncios", "Carteira e saques", "Cristais com saldo" };
        string[] keys = { "browse", "sell", "mine", "wallet", "exchange" };
        for (int index = 0; index < keys.Length; index += 1)
        {
            NativeMarketNav(keys[index], labels[index], 290 - index * 86);
        }
        // The two review buttons appear only when the market data's isOperator flag is exactly
        // true; a missing flag or a null value hides them.
        if ((bool?)_marketData?["isOperator"] == true)
        {
            NativeMarketNav("payouts", "Revisar saques", -148f);
            NativeMarketNav("refunds", "Estornos", -234f);
        }
    }

    /// <summary>
    /// Key is captured by the click lambda. The Chosen highlight shows only on the button whose key
    /// matches _marketTab, and Pic_None1 shows on all the others.
    /// </summary>
    static void NativeMarketNav(string key, string title, float y)
    {
        GameObject card = Instantiate(_tradeNavTemplate, _marketNavigation.transform, false);
        card.name = "RO3_RmtNav_" + key;
        Position(card.transform as RectTransform, new Vector2(0f, y), new Vector2(286f, 80f));
        card.SetActive(true);
        RectTransform root = card.transform.Find("Root") as RectTransform;
        if (root != null)
        {
            Stretch(root);
        }
        foreach (Transform transform in card.GetComponentsInChildren<Transform>(true))
        {
            if (transform.name == "Cell_GraphicSwitchG" && transform is RectTransform graphic)
            {
                Position(graphic, Vector2.zero, new Vector2(286f, 80f));
            }
            if (transform.name == "Chosen")
            {
                transform.gameObject.SetActive(_marketTab == key);
            }
            if (transform.name == "Pic_None1")
            {
                transform.gameObject.SetActive(_marketTab != key);
            }
            if (transform.name.Contains("RedDot") || transform.name == "Options_RTransform" || transform.name == "Arrow_Img" || transform.name == "Season_RTransform")
            {
                transform.gameObject.SetActive(false);
            }
        }
        foreach (TMP_Text label in card.GetComponentsInChildren<TMP_Text>(true))
        {
            if (label.name == "Type_TTxt")
            {
                label.text = title;
                label.fontSize = 25f;
                label.richText = false;
                // The label keeps a fixed width of 224 and uses MvpCardHeight as its height, so
                // longer titles rely on the text component's own overflow handling.
                label.rectTransform.sizeDelta = new Vector2(224f, MvpCardHeight);
            }
        }
        BindTradeClick(card, () => MarketTab(key));
    }

    /// <summary>
    /// Cards sit in three columns: x = -350 + (index % 3) * 350 and y = 135 - (index / 3) * 270.
    /// Index 4 gives column 1 and row 1, which places it at (0, -135).
    /// </summary>
    static void NativeMarketCard(JToken row, int index)
    {
        GameObject card = Instantiate(_tradeCardTemplate, _marketCards.transform, false);
        card.name = "RO3_RmtItem_" + index;
        Position(card.transform as RectTransform, new Vector2(-350f + index % 3 * 350f, 135f - index / 3 * 270f), new Vector2(300f, 252f));
        card.SetActive(true);
        bool sell = _marketTab == "sell", own = (bool?)row["own"] == true;
        foreach (Image image in card.GetComponentsInChildren<Image>(true))
        {
            if (image.name == "ListBG_Img")
            {
                image.rectTransform.sizeDelta = new Vector2(296f, 248f);
            }
            if (image.name == "Pic_Price")
            {
                Position(image.rectTransform, new Vector2(0f, -87f), new Vector2(264f, 44f));
            }
            if (image.name == "Select_Img" || image.name == "Currency_Img" || image.name == "Collect_Img_Btn")
            {
                image.gameObject.SetActive(false);
            }
        }
        foreach (Transform transform in card.GetComponentsInChildren<Transform>(true))
        {
            if (transform.name == "Pan_Lable" || transform.name == "ItemNullWidget_L_WT")
            {
                transform.gameObject.SetActive(false);
            }
        }
        foreach (TMP_Text label in card.GetComponentsInChildren<TMP_Text>(true))
        {
            label.richText = false;
            if (label.name == "ItemName_TTxt")
            {
                label.text = MarketItemName(row);
                FormatMarketCardLabel(label, 26f, true);
                // Each label is moved to the card root so that Position places it relative to the
                // card's centre instead of its old parent.
                label.rectTransform.SetParent(card.transform, false);
                Position(label.rectTransform, new Vector2(0f, 91f), new Vector2(264f, 56f));
            }
            else if (label.name == "Currency_TTxt")
            {
                // On the sell tab the price is replaced by a prompt. Otherwise a server priceText
                // takes precedence, and priceCents is formatted only when no priceText is present.
                label.text = sell ? "Anunciar lote" : row["priceText"] is not null ? Text(row, "priceText") : Money(Amount(row, "priceCents"));
                FormatMarketCardLabel(label, 27f, false);
                label.rectTransform.SetParent(card.transform, false);
                Position(label.rectTransform, new Vector2(0f, -87f), new Vector2(248f, 40f));
            }
        }
        string icon = Text(row, "icon").Replace(".png", "");
        // Uses the fallback trade icon when no sprite exists for the row's icon name with .png
        // removed.
        if (NativeIdleTheme.Sprite(icon) == null)
        {
            icon = "main_icon_trade";
        }
        NativeIdleTheme.Image(card.transform, "Item", new Vector2(0, 13), new Vector2(BagStep, BagStep), icon, Color.white);
        if (Amount(row, "quantity") > 0)
        {
            Label(card.transform, "×" + Amount(row, "quantity"), new Vector2(71f, -16f), new Vector2(75f, 35f), 24f, NativeIdleTheme.Ink);
        }
        // Caption precedence: the sell tab first, then the seller in orders mode, then a reserved
        // status, then the user's own listing, and finally the seller's name.
        Label(card.transform, sell ? "Lote inteiro" : _ordersMode ? Text(row, "seller") : Text(row, "status") == "reserved" ? "Reservado" : own ? "Seu anúncio" : Text(row, "seller"), new Vector2(0, -47f), new Vector2(270f, 34f), 21f, NativeIdleTheme.Ink);
        // Clicks are ignored while _marketBusy is set. Otherwise the handler is chosen in this
        // order: orders mode, sell tab, own listing, and buy as the default.
        BindTradeClick(card, () => { if (!_marketBusy) { if (_ordersMode) { OrderClick(row); } else if (sell) { SellPrompt(row); } else if (own) { CancelReview(row); } else { BuyReview(row); } } });
    }

    /// <summary>
    /// Text shrinks automatically between 20 and the given maximum and ends in an ellipsis.
    /// Wrapping allows two lines; without wrapping the text stays on one line.
    /// </summary>
    static void FormatMarketCardLabel(TMP_Text label, float maximum, bool wrap)
    {
        label.richText = false;
        label.alignment = TextAlignmentOptions.Center;
        label.enableAutoSizing = true;
        label.fontSizeMin = 20f;
        label.fontSizeMax = maximum;
        label.fontSize = maximum;
        label.enableWordWrapping = wrap;
        label.maxVisibleLines = wrap ? 2 : 1;
        label.margin = new Vector4(6f, 0f, 6f, 0f);
        label.overflowMode = TextOverflowModes.Ellipsis;
    }

    /// <summary>
    /// Disables every cloned Button and stops every child Image from receiving raycasts, so the
    /// root's transparent Image is the only hit target. Listeners are cleared before one is added,
    /// so binding a reused object again never stacks handlers.
    /// </summary>
    static void BindTradeClick(GameObject target, Action action)
    {
        foreach (Button button in target.GetComponentsInChildren<Button>(true))
        {
            button.enabled = false;
        }
        foreach (Image image in target.GetComponentsInChildren<Image>(true))
        {
            image.raycastTarget = false;
        }
        Image graphic = target.GetComponent<Image>() ?? target.AddComponent<Image>();
        graphic.color = Color.clear;
        graphic.raycastTarget = true;
        graphic.sprite = null;
        Button clickable = target.GetComponent<Button>() ?? target.AddComponent<Button>();
        clickable.enabled = true;
        clickable.interactable = true;
        clickable.targetGraphic = graphic;
        clickable.onClick.RemoveAllListeners();
        clickable.onClick.AddListener(() => action());
    }

    static void Position(RectTransform rect, Vector2 position, Vector2 size)
    {
        // With centred anchors and pivot, the position is an offset from the parent's centre and
        // the size is absolute.
        rect.pivot = rect.anchorMin = rect.anchorMax = new Vector2(0.5f, 0.5f);
        rect.anchoredPosition = position;
        rect.sizeDelta = size;
        rect.localScale = Vector3.one;
    }

    static void Stretch(RectTransform rect)
    {
        rect.anchorMin = Vector2.zero;
        rect.anchorMax = Vector2.one;
        rect.offsetMin = rect.offsetMax = Vector2.zero;
    }

    /// <summary>
    /// Calling table.pack with no arguments returns a table whose only key is n. Both n and
    /// __paramslen are set to nil through rawset so the table is returned without them.
    /// </summary>
    static Obf_ff MarketLuaTable()
    {
        Obf_ff table = _global.Obf_LuA<Obf_Ef>("table.pack").Obf_HuA().FirstOrDefault() as Obf_ff;
        Obf_Ef set = _global.Obf_LuA<Obf_Ef>("rawset");
        set.Obf_HuA(table, "n", null);
        set.Obf_HuA(table, "__paramslen", null);
        return table;
    }

    /// <summary>
    /// Nothing is patched unless all three original functions were found, so a wrapper never has a
    /// missing original to call.
    /// </summary>
    static void InstallTradeMarket(LA_LuaManager manager, Obf_ff @global)
    {
        Obf_ff ctrl = LuaPatches.Module(manager, @global, "ui_sys_tradewidgetctrl");
        _tradeInit = ctrl?.Obf_RuA<Obf_Ef>("_initWidget");
        _tradeSelect = ctrl?.Obf_RuA<Obf_Ef>("_refreshSelectTab");
        _tradeClose = ctrl?.Obf_RuA<Obf_Ef>("OnClose");
        if (_tradeInit is null || _tradeSelect is null || _tradeClose is null)
        {
            return;
        }
        ctrl.Obf_luA("_initWidget", TradeInitWrapper);
        ctrl.Obf_luA("_refreshSelectTab", TradeSelectWrapper);
        ctrl.Obf_luA("OnClose", TradeCloseWrapper);
        Debug.Log("[LansaNix.RMT] integrated with native trade tabs");
    }

    /// <summary>
    /// The native init runs first so the tab lists exist before they are extended. _rmtTradeIndex
    /// is reset beforehand and stays 0 when the market is inactive or the lists are missing;
    /// SelectRmtTrade treats that value as unavailable.
    /// </summary>
    static void OnTradeInit(Obf_ff self)
    {
        _tradeCtrl = self;
        _rmtTradeIndex = 0;
        _tradeInit.Obf_HuA(self);
        if (!_active)
        {
            return;
        }
        try
        {
            Obf_ff tabs = self.Obf_RuA<Obf_ff>("m_kTabList");
            Obf_ff names = self.Obf_RuA<Obf_ff>("m_kTopTabName");
            if (tabs is null || names is null)
            {
                return;
            }
            // The new section goes after the last tab: if table.count reports 3 tabs, the market
            // takes index 4.
            _rmtTradeIndex = (int)LuaPatches.ToLong(_global.Obf_LuA<Obf_Ef>("table.count").Obf_HuA(tabs).FirstOrDefault()) + 1;
            tabs.Obf_luA<long, object>(_rmtTradeIndex, RmtTradeSection);
            names.Obf_luA<long, object>(_rmtTradeIndex, "RMT");
            AddOrdersTab(tabs, names);
            _tradeContent = ViewTransform(self, "m_kRTRANSFORM_Content") as RectTransform;
            self.Obf_RuA<Obf_Ef>("_refreshTopWidget").Obf_HuA(self);
            // Uses up a request set by OpenMarket before the trade window had loaded.
            if (_openRmtRequested)
            {
                _openRmtRequested = false;
                SelectRmtTrade();
            }
            Debug.Log("[LansaNix.RMT] native trade section index=" + _rmtTradeIndex);
        }
        catch (Exception error)
        {
            Debug.LogWarning("[LansaNix.RMT] trade init: " + error);
        }
    }

    /// <summary>
    /// A view field can hold either a Unity Transform or a Lua widget that exposes
    /// GetRectTransform; any other value gives null.
    /// </summary>
    static Transform ViewTransform(Obf_ff ctrl, string field)
    {
        object value = ctrl?.Obf_LuA<object>("View." + field);
        if (value is Transform transform)
        {
            return transform;
        }
        if (value is Obf_ff widget)
        {
            return widget.Obf_RuA<Obf_Ef>("GetRectTransform")?.Obf_HuA(widget)?.FirstOrDefault() as Transform;
        }
        return null;
    }

    /// <summary>
    /// Looks up the section id stored at the selected tab index. The market section, or the orders
    /// section once its tab has been added, shows the injected panel and skips native selection.
    /// Any other section, or any exception (including the one EnterRmtTrade throws), hides the
    /// panel and hands over to the native function.
    /// </summary>
    static void OnTradeSelect(Obf_ff self)
    {
        try
        {
            long selected = LuaPatches.ToLong(self.Obf_LuA<object>("Model.CustomData.CommonTopTabSelectId"));
            Obf_ff tabs = self.Obf_RuA<Obf_ff>("m_kTabList");
            long section = LuaPatches.ToLong(tabs is null ? null : _global.Obf_LuA<Obf_Ef>("rawget").Obf_HuA(tabs, selected).FirstOrDefault());
            if (_active && (section == RmtTradeSection || (section == OrdersTradeSection && _ordersTradeIndex > 0)))
            {
                _tradeCtrl = self;
                ChooseMarketMode(section == OrdersTradeSection);
                EnterRmtTrade();
                self.Obf_RuA<Obf_Ef>("_refreshTopWidget").Obf_HuA(self);
                return;
            }
        }
        catch (Exception error)
        {
            Debug.LogWarning("[LansaNix.RMT] trade selection: " + error);
        }
        LeaveRmtTrade();
        _tradeSelect.Obf_HuA(self);
    }

    /// <summary>
    /// Writes the tab id into the controller's model and calls OnTradeSelect directly only when the
    /// panel is not already shown. Orders mode uses its own tab only when that tab exists.
    /// </summary>
    static void SelectRmtTrade()
    {
        Obf_ff model = _tradeCtrl?.Obf_LuA<Obf_ff>("Model.CustomData");
        int section = _ordersMode && _ordersTradeIndex > 0 ? _ordersTradeIndex : _rmtTradeIndex;
        if (model is null || section <= 0)
        {
            return;
        }
        model.Obf_luA<string, object>("CommonTopTabSelectId", (long)section);
        if (!_rmtShown)
        {
            OnTradeSelect(_tradeCtrl);
        }
    }

    /// <summary>
    /// If the trade window is already open with its content active, the market switches tabs,
    /// redraws and refreshes in place. Otherwise a pending request is flagged and the native trade
    /// panel is opened; the flag is cleared when CheckIdleFunction returns anything other than
    /// true, including null.
    /// </summary>
    internal static void OpenMarket()
    {
        if (!_active || _global is null)
        {
            return;
        }
        if (_tradeCtrl is not null && _tradeContent != null && _tradeContent.gameObject.activeInHierarchy)
        {
            SelectRmtTrade();
            RenderMarket();
            RequestMarket();
            return;
        }

        _openRmtRequested = true;
        object trade = _global.Obf_LuA<object>("enum_FunctionType.Trade");
        if (CheckIdleFunction(trade, true) is not true)
        {
            _openRmtRequested = false;
            return;
        }
        CloseRecharge();
        _functions?.Obf_RuA<Obf_Ef>("OpenFunctionPanel")?.Obf_HuA(trade, null, null);
    }

    /// <summary>
    /// The first entry stops the auction timer, hides the native trade and auction nodes, and saves
    /// the coin bar's active state for LeaveRmtTrade to restore. Later entries only redraw.
    /// </summary>
    static void EnterRmtTrade()
    {
        if (_tradeContent == null)
        {
            _tradeContent = ViewTransform(_tradeCtrl, "m_kRTRANSFORM_Content") as RectTransform;
        }
        if (_tradeContent == null)
        {
            throw new InvalidOperationException("Native trade content not loaded.");
        }
        if (_rmtShown)
        {
            RenderMarket();
            return;
        }

        _tradeCtrl.Obf_RuA<Obf_Ef>("_stopAuctionTimer")?.Obf_HuA(_tradeCtrl);
        foreach (string nodeName in new[] { "m_kTradeNode", "m_kAuctionNode" })
        {
            Obf_ff node = _tradeCtrl.Obf_RuA<Obf_ff>(nodeName);
            node?.Obf_RuA<Obf_Ef>("HideWidget")?.Obf_HuA(node);
        }
        _tradeCtrl.Obf_luA<string, object>("m_kShowWidget", null);

        _tradeCoins = ViewTransform(_tradeCtrl, "m_kRTRANSFORM_Coin")?.parent?.gameObject;
        if (_tradeCoins != null)
        {
            _tradeCoinsActive = _tradeCoins.activeSelf;
            _tradeCoins.SetActive(false);
        }
        _rmtShown = true;
        if (_marketView == null)
        {
            // The panel is created once at 1480 by 752 inside the native content area, and later
            // entries reactivate it.
            _marketView = Rect(_tradeContent, "RO3_TradeRmtSection", Vector2.zero, new Vector2(1480f, 752f)).gameObject;
            MarketPanel();
        }
        else
        {
            _marketView.SetActive(true);
            RenderMarket();
        }
        RequestMarket();
    }

    /// <summary>
    /// Every step here checks for null, so it can run even when the panel was never shown, for
    /// example on each native tab selection.
    /// </summary>
    static void LeaveRmtTrade()
    {
        ReleaseMarketInput();
        _rmtShown = false;
        if (_marketView != null)
        {
            _marketView.SetActive(false);
        }
        if (_tradeCoins != null)
        {
            _tradeCoins.SetActive(_tradeCoinsActive);
        }
        _tradeCoins = null;
    }

    static void OnTradeClose(Obf_ff self)
    {
        // Runs before the native close, while the controller's fields are still readable.
        ReleaseTradeMarket();
        _tradeClose.Obf_HuA(self);
    }

    /// <summary>
    /// Clears both tab indices, so SelectRmtTrade does nothing until the next init adds the tabs
    /// again.
    /// </summary>
    static void ReleaseTradeMarket()
    {
        LeaveRmtTrade();
        ReleaseTradeTemplates();
        if (_marketView != null)
        {
            Destroy(_marketView);
        }
        _marketView = null;
        _tradeCtrl = null;
        _tradeContent = null;
        _rmtTradeIndex = 0;
        _ordersTradeIndex = 0;
        _ordersMode = false;
        _marketBusy = false;
    }
}
