using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Text;
using LansaNix.Loc;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Obf_R;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace LansaNix.ClientHooks;

// The host window, the market, the launch offer, the support and the native price hooks: the
// members the other parts of the shop call.
public static partial class NativeIdleShop
{
    private static string[] _gfxParts = Array.Empty<string>();

    // A game function the shop waits for: trade and the guild games.
    private enum EStatisticsPage { Damage = 1, Cure = 2, Hurt = 3 }
    private enum EGameMode { Single = 1, Group = 2 }

    // Installs the Lua hooks of the shop into a new Lua environment.
    internal static void Install(LA_LuaManager manager, Obf_ff global)
    {
        _global = global;
        _autoDal = LuaPatches.Module(manager, global, "lc_dal_autobattle");
        _autoConfig = LuaPatches.Module(manager, global, "lua_cfg_autobattleconfig");
        _functions = global.Obf_RuA<Obf_ff>("LC_FunctionHelper") ?? LuaPatches.Module(manager, global, "lc_functionhelper");
        _functionCheck = _functions?.Obf_RuA<Obf_Ef>("CheckFunctionIsOpen");
        if (_functionCheck != null) _functions.Obf_luA<string, FunctionCheck>("CheckFunctionIsOpen", IdleFunctionCheck);
        _autoFunction = LuaPatches.ToLong(global.Obf_LuA<object>("enum_FunctionType.AutoBattle"));
        Hook(manager, global, "ui_sys_monthcard_pricewidgetctrl", ref _monthPriceView,
            ("Refresh", MonthRefreshHandler, v => _monthRefresh = v), ("_refreshItem", MonthItemRefreshHandler, v => _monthItemRefresh = v),
            ("_refreshItemStyle", MonthItemStyleHandler, v => _monthItemStyle = v), ("OnBuyClick", MonthBuyHandler, null), ("OnBuyAllClick", MonthBuyAllHandler, null),
            ("OnOpen", MonthlyHostHandler, null));
        Hook(manager, global, "ui_sys_pass_pricewidgetctrl", ref _passPriceView,
            ("Refresh", PassRefreshHandler, v => _passRefresh = v), ("_refreshBuy", PassBuyRefreshHandler, v => _passBuyRefresh = v), ("OnBuyClick", PassBuyHandler, null));
        Hook(manager, global, "ui_com_offerconfirmationpanelctrl", ref _offerConfirmationPanel, ("InitView", OfferConfirmationHandler, null));
        _eventsCtrl = LuaPatches.Module(manager, global, "ui_sys_threedayspanelctrl");
        _rewardPanel = LuaPatches.Module(manager, global, "ui_com_rewardpanelctrl");
        _rewardPanel?.Obf_luA<string, RewardPanelOpened>("OnOpened", TitleRewardPanel);
        _marketInput = LuaPatches.Module(manager, global, "ui_com_inputpanelctrl");
        _marketInput?.Obf_luA<string, PromptConfirm>("OnConfirm", PromptSubmit);
        _marketInput?.Obf_luA<string, PromptCancel>("OnCancel", PromptDismiss);
        InstallPremiumRules(LuaPatches.Module(manager, global, "lua_cfg_passlevelconfig"));
        InstallMonsterPanel(manager, global);
        InstallTradeMarket(manager, global);
        try { InstallStore(manager); }
        catch (Exception ex) { Debug.LogWarning("[LansaNix.IdleShop] loja: " + ex.Message); }
        Debug.Log("[LansaNix.IdleShop] instalado");
    }

    // Replaces the named methods of a Lua module, keeping the originals the handlers call on.
    private static void Hook(LA_LuaManager manager, Obf_ff global, string module, ref Obf_ff view,
        params (string name, LuaPatches.SelfMethod handler, Action<Obf_Ef> original)[] methods)
    {
        view = LuaPatches.Module(manager, global, module);
        if (view == null) return;
        foreach (var (name, handler, original) in methods)
        {
            Obf_Ef was = view.Obf_RuA<Obf_Ef>(name);
            if (was == null) continue;
            original?.Invoke(was);
            view.Obf_luA<string, LuaPatches.SelfMethod>(name, handler);
        }
    }

    private static void Hook(LA_LuaManager manager, Obf_ff global, string module, ref Obf_ff view, (string name, LuaPatches.SelfMethod handler, Action<Obf_Ef> original) method)
        => Hook(manager, global, module, ref view, new[] { method });

    // The shop's work each frame.
    private static void NativeTick()
    {
        _frame++;
        IdleFirstTick();
        ShowcaseTick();
        StoreTick();
        ForgeTick();
        LaterTick();
        TradeTemplatesTick();
        while (MarketReplies.TryDequeue(out var body)) MarketReply(body);
        if (_marketBusy && Time.realtimeSinceStartup - _marketSent > ClickHold)
        {
            _marketBusy = false;
            _marketNotice = "O mercado demorou a responder. Tente novamente.";
            MarketStatus();
        }
        if (_deferredUi != null && Time.realtimeSinceStartup >= _deferredAt)
        {
            var ui = _deferredUi;
            _deferredUi = null;
            ui();
        }
    }

    // --- values of the server's JSON ---

    private static long Amount(JToken row, string key)
    {
        var value = row?[key];
        return value == null || value.Type == JTokenType.Null ? 0
            : decimal.TryParse(value.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out var number) ? (long)number : 0;
    }

    private static string Text(JToken row, string key)
    {
        var value = row?[key];
        return value == null || value.Type == JTokenType.Null ? "" : value.ToString();
    }

    private static string Money(long cents) => "R$ " + (cents / 100m).ToString("N2", ShopCulture);

    private static JToken[] Rows(string key) => (_marketData?[key] as JArray)?.ToArray() ?? Array.Empty<JToken>();

    private static string State(string status) => status switch
    {
        "pending" => "Pendente",
        "requested" => "Solicitado",
        "paid" => "Pago",
        "approved" => "Aprovado",
        "done" or "completed" => "Concluído",
        "rejected" => "Recusado",
        "refunded" => "Estornado",
        "reserved" => "Reservado",
        "listed" => "Anunciado",
        "cancelled" => "Cancelado",
        "expired" => "Expirado",
        _ => status,
    };

    private static string MarketItemName(JToken row) => MarketItemTranslation(Text(row, "name"));

    // Item names come in the game's text; the client's text map turns them into the shown one.
    private static Func<string, string> MarketItemTranslator() => name => Ro3Loc.Map(name);

    // --- the market (77032 / 77033) ---

    private static bool MarketVisible => _rmtShown && _marketView != null && _marketView.activeInHierarchy;

    internal static void ReceiveMarket(byte[] body)
    {
        if (body.Length <= 262144) MarketReplies.Enqueue(Encoding.UTF8.GetString(body));
    }

    private static void MarketReply(string body)
    {
        _marketBusy = false;
        JObject reply;
        try { reply = JObject.Parse(body); }
        catch (Exception ex) { _marketNotice = "Resposta inválida do mercado."; Debug.LogWarning("[LansaNix.RMT] " + ex.Message); MarketStatus(); return; }
        // A reply to an action carries a notice; a catalog reply carries the page.
        if (reply["notice"] != null) _marketNotice = Text(reply, "notice");
        if (reply["url"] != null && Text(reply, "url").Length > 0) UrlRewrite.Open(Text(reply, "url"));
        if (reply["listings"] != null || reply["character"] != null)
        {
            _marketData = reply;
            _marketTotal = (int)Amount(reply, "total");
            BuildMarketNavigation();
        }
        else if ((bool?)reply["refresh"] == true)
        {
            RequestMarket();
        }
        _reviewAction = null;
        RenderMarket();
    }

    private static void SendMarket(object request)
    {
        if (_marketBusy) return;
        try
        {
            _marketBusy = true;
            _marketPending = request;
            _marketSent = Time.realtimeSinceStartup;
            NW_CBBNetworkManager.Instance.Obf_jBd(RmtRequest, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(request)));
            MarketStatus();
        }
        catch (Exception ex)
        {
            _marketBusy = false;
            _marketNotice = "Entre no jogo para usar o mercado.";
            Debug.LogWarning("[LansaNix.RMT] " + ex.Message);
            MarketStatus();
        }
    }

    private static void SendMarket(MarketExchange request) => SendMarket((object)request);

    private sealed class MarketExchange
    {
        public string type, requestId;
        public int offerId, amountCents, units;
        public MarketExchange(string type, string requestId, int offerId, int amountCents, int units)
        {
            this.type = type; this.requestId = requestId; this.offerId = offerId; this.amountCents = amountCents; this.units = units;
        }
    }

    private static void RequestMarket() =>
        SendMarket(_ordersMode ? OrdersRequest() : new { type = "catalog", tab = _marketTab, page = _marketPage });

    private static void ResetMarket()
    {
        _marketData = null;
        _marketBusy = false;
        _marketPending = null;
        _reviewAction = _reviewReject = _reviewChoice = null;
        _marketNotice = "";
        _marketPage = 0;
        while (MarketReplies.TryDequeue(out _)) { }
    }

    private static void MarketPanel()
    {
        var root = _marketView.transform;
        _marketNavigation = Rect(root, "RO3_RmtNav", new Vector2(-590, 0), new Vector2(300, 752)).gameObject;
        _marketSummary = Label(root, _ordersMode ? "Pedidos de compra em zeny" : "Mercado RMT", new Vector2(150, 330), new Vector2(1120, 80), 24, NativeIdleTheme.Ink);
        _marketCards = Rect(root, "RO3_RmtCards", new Vector2(150, -10), new Vector2(1120, 560)).gameObject;
        _marketStatus = Label(root, "", new Vector2(150, -330), new Vector2(1120, 60), 21, NativeIdleTheme.Ink);
        BuildMarketNavigation();
        RenderMarket();
    }

    private static void MarketTab(string key)
    {
        if (_marketBusy) return;
        if (_ordersMode && OrdersTab(key)) return;
        _marketTab = key;
        _marketPage = 0;
        _reviewAction = _reviewChoice = null;
        _marketNotice = "";
        BuildMarketNavigation();
        RenderMarket();
        RequestMarket();
    }

    private static void MarketStatus()
    {
        if (_marketStatus == null) return;
        _marketStatus.text = _marketBusy ? "Consultando o mercado..." : _marketNotice.Length > 0 ? _marketNotice : Text(_marketData, "message");
    }

    private static void RenderMarket()
    {
        if (_marketCards == null) return;
        foreach (Transform old in _marketCards.transform)
        {
            old.gameObject.SetActive(false);
            Object.Destroy(old.gameObject);
        }
        MarketStatus();
        var page = _marketCards.transform;
        if (_reviewAction != null)
        {
            Label(page, _reviewTitle, new Vector2(0, 200), new Vector2(1000, 50), 30, NativeIdleTheme.Ink);
            Label(page, _reviewBody, new Vector2(0, 40), new Vector2(1000, 260), 22, NativeIdleTheme.Ink).richText = false;
            var confirm = NativeIdleTheme.Button(page, "Confirmar", new Vector2(-330, -190), new Vector2(300, 56), _reviewConfirmText, () => { var act = _reviewAction; _reviewAction = null; act?.Invoke(); }, true);
            confirm.interactable = _reviewConfirmEnabled;
            if (_reviewChoice != null)
                NativeIdleTheme.Button(page, "Escolha", new Vector2(0, -190), new Vector2(300, 56), _reviewChoiceText, () => { var act = _reviewChoice; _reviewAction = _reviewChoice = null; act(); }, false);
            NativeIdleTheme.Button(page, "Voltar", new Vector2(330, -190), new Vector2(300, 56), "Voltar", () => { var reject = _reviewReject; _reviewAction = _reviewChoice = _reviewReject = null; reject?.Invoke(); RenderMarket(); }, false);
            return;
        }
        if (_marketData == null)
        {
            Label(page, _marketBusy ? "Carregando o mercado..." : "Mercado indisponível.", Vector2.zero, new Vector2(1000, 80), 24, NativeIdleTheme.Ink);
            return;
        }
        if (_ordersMode) { RenderOrders(); return; }
        if (_marketSummary != null) _marketSummary.text = Text(_marketData, "character") + " • Saldo: " + Money(Amount(_marketData, "availableCents")) + "\n" + Text(_marketData, "message");
        if (_marketTab == "wallet") { RenderWallet(); return; }
        if (_marketTab == "exchange") { RenderExchanges(); return; }
        var rows = Rows("listings");
        if (rows.Length == 0)
            Label(page, _marketTab == "sell" ? "Nenhum item que possa ser anunciado." : _marketTab == "mine" ? "Você não tem anúncios." : "Nenhum anúncio agora.", Vector2.zero, new Vector2(1000, 80), 24, NativeIdleTheme.Ink);
        for (int i = 0; i < rows.Length && _tradeCardTemplate != null; i++) NativeMarketCard(rows[i], i);
        if (_marketPage > 0)
            NativeIdleTheme.Button(page, "Anterior", new Vector2(-420, -250), new Vector2(200, 48), "Anterior", () => { _marketPage--; RequestMarket(); }, false);
        if ((_marketPage + 1) * rows.Length < _marketTotal)
            NativeIdleTheme.Button(page, "Proxima", new Vector2(420, -250), new Vector2(200, 48), "Próxima", () => { _marketPage++; RequestMarket(); }, false);
    }

    private static void Review(string title, string body, Action confirm)
    {
        _reviewTitle = title;
        _reviewBody = body;
        _reviewAction = confirm;
        _reviewReject = null;
        _reviewChoice = null;
        _reviewChoiceText = "";
        _reviewConfirmText = "Confirmar";
        _reviewConfirmEnabled = true;
        RenderMarket();
    }

    private static void CancelReview(JToken row) =>
        Review("Cancelar anúncio", MarketItemName(row) + " ×" + Amount(row, "quantity") + " por " + Money(Amount(row, "priceCents")) +
            ".\nO item volta pelo Correio.", () => SendMarket(new { type = "cancel", listingId = Text(row, "id") }));

    private static void SellPrompt(JToken row)
    {
        var name = MarketItemName(row);
        InputPrompt("Preço do lote de " + name, "Em reais, ex.: 12,50", 10, text =>
        {
            if (!decimal.TryParse(text.Replace("R$", "").Trim(), NumberStyles.Number, ShopCulture, out var reais) || reais <= 0)
            {
                _marketNotice = "Informe o preço em reais, ex.: 12,50.";
                RenderMarket();
                return;
            }
            var cents = (long)Math.Round(reais * 100);
            Review("Anunciar " + name, name + " ×" + Amount(row, "quantity") + " por " + Money(cents) + ".\nO lote sai da mochila e fica reservado no mercado.",
                () => SendMarket(new { type = "sell", itemId = Text(row, "id"), priceCents = cents, requestId = Guid.NewGuid().ToString("N") }));
        });
    }

    private static void WithdrawPrompt()
    {
        var available = Amount(_marketData, "availableCents");
        if (available < WithdrawalMinimum) { _marketNotice = "O saque mínimo é " + Money(WithdrawalMinimum) + "."; MarketStatus(); return; }
        InputPrompt("Chave Pix do saque", "CPF, e-mail, telefone ou chave aleatória", 77, key =>
            InputPrompt("Valor do saque", "De " + Money(WithdrawalMinimum) + " a " + Money(available) + ".", 10, text =>
            {
                if (!decimal.TryParse(text.Replace("R$", "").Trim(), NumberStyles.Number, ShopCulture, out var reais)
                    || (long)Math.Round(reais * 100) < WithdrawalMinimum || (long)Math.Round(reais * 100) > available)
                {
                    _marketNotice = "O saque vai de " + Money(WithdrawalMinimum) + " a " + Money(available) + ".";
                    RenderMarket();
                    return;
                }
                var cents = (long)Math.Round(reais * 100);
                Review("Solicitar saque Pix", Money(cents) + " para a chave " + key.Trim() + ".\nO saque é revisado antes do pagamento.",
                    () => SendMarket(new { type = "withdraw", pixKey = key.Trim(), amountCents = cents, requestId = Guid.NewGuid().ToString("N") }));
            }));
    }

    // The game's text input panel; the answer comes back through OnPromptSubmit.
    private static void InputPrompt(string title, string hint, int limit, Action<string> then)
    {
        ReleaseMarketInput();
        _promptCallback = then;
        _marketInputMode = true;
        var generation = ++_inputGeneration;
        try
        {
            var ui = _global.Obf_RuA<Obf_ff>("Lua_UIManagerNewIns");
            var param = PassChallenges.Row("title", title, "hint", hint, "limit", (long)limit, "generation", (long)generation);
            ui.Obf_RuA<Obf_Ef>("OpenPanelDefault").Obf_HuA(ui, _global.Obf_LuA<object>("UINames.UI_Com_InputPanel"), param);
        }
        catch (Exception ex)
        {
            _promptCallback = null;
            _marketInputMode = false;
            Debug.LogWarning("[LansaNix.RMT] entrada: " + ex.Message);
        }
    }

    private static void OnPromptSubmit(object ctrl, object value)
    {
        var then = _promptCallback;
        ReleaseMarketInput();
        then?.Invoke(value?.ToString() ?? "");
    }

    private static void OnPromptDismiss(object ctrl) => ReleaseMarketInput();

    private static void ReleaseMarketInput()
    {
        if (!_marketInputMode) return;
        _marketInputMode = false;
        _promptCallback = null;
        _inputGeneration++;
        try
        {
            var ui = _global?.Obf_RuA<Obf_ff>("Lua_UIManagerNewIns");
            ui?.Obf_RuA<Obf_Ef>("ClosePanelDefault")?.Obf_HuA(ui, _global.Obf_LuA<object>("UINames.UI_Com_InputPanel"));
        }
        catch (Exception ex) { Debug.LogWarning("[LansaNix.RMT] entrada: " + ex.Message); }
    }

    // --- the host window ---

    // Opens the shop's own window in the current mode. False when it cannot be built.
    private static bool OpenHost(bool idle, bool premium = false, bool vote = false)
    {
        if (!_active) return false;
        try
        {
            if (_root != null) CloseRecharge();
            _idleMode = idle; _premiumMode = premium; _voteMode = vote;
            _root = new GameObject("RO3_Recarga", typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster));
            var canvas = _root.GetComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            canvas.overrideSorting = true;
            canvas.sortingOrder = 5000;
            var frame = NativeIdleTheme.Image(_root.transform, "Moldura", Vector2.zero, new Vector2(1040, 620), "common_bg_pop_01", Color.white);
            frame.type = Image.Type.Sliced;
            _view = frame.gameObject;
            long title = vote ? VoteTitle : premium ? PremiumTitle : idle ? IdleTitle : ShopTitle;
            Label(_view.transform, PassChallenges.Global?.Obf_RuA<Obf_ff>("LanguageKV")?.Obf_ruA<long, string>(title) ?? (vote ? "Votação" : idle ? "Idle" : "Recarga"),
                new Vector2(0, 280), new Vector2(600, 44), 30, NativeIdleTheme.Ink);
            NativeIdleTheme.Button(_view.transform, "Fechar", new Vector2(490, 280), new Vector2(56, 56), "X", () => { _lootMode = _partyMode = _huntMode = false; CloseRecharge(); }, false);
            if (vote) VotePanel();
            else if (_lootMode) LootPanel();
            else if (_partyMode) { if (_partyItemsMode) PartyItemsPanel(); else if (_partyBagsMode) BagsPanel(); else PartyPanel(); }
            else if (_offlineMode) OfflinePanel();
            else if (_huntMode) HuntPanel();
            else if (idle) AnalysisPanel();
            else { Panel(); Send("catalog"); }
            NativeIdleTheme.RefreshText(_view.transform);
            return true;
        }
        catch (Exception ex)
        {
            Debug.LogWarning("[LansaNix.IdleShop] janela: " + ex);
            CloseRecharge();
            return false;
        }
    }

    private static void CloseRecharge()
    {
        ReleaseMarketInput();
        if (_showcaseOn)
        {
            UndressShowcase();
            var ui = _global?.Obf_RuA<Obf_ff>("Lua_UIManagerNewIns");
            try { ui?.Obf_RuA<Obf_Ef>("ClosePanelDefault")?.Obf_HuA(ui, _global.Obf_LuA<object>("UINames.UI_Sys_ThreeDaysPanel")); }
            catch (Exception ex) { Debug.LogWarning("[LansaNix.Vitrine] " + ex.Message); }
        }
        else if (_root != null) Object.Destroy(_root);
        _root = null; _view = null;
        _status = _character = _selection = _idleState = null;
        _packages = null; _buy = _buyStripe = _toggle = null;
        _huntRows = null;
        ResetLaunch();
        ForgetAnalysisRows();
    }

    internal static void CloseMenu()
    {
        try
        {
            var ui = _global?.Obf_RuA<Obf_ff>("Lua_UIManagerNewIns");
            ui?.Obf_RuA<Obf_Ef>("ClosePanelDefault")?.Obf_HuA(ui, _global.Obf_LuA<object>("UINames.UI_Sys_MainFunctionMenuWidget_PC"));
        }
        catch (Exception ex) { Debug.LogWarning("[LansaNix.IdleUI] menu: " + ex.Message); }
    }

    internal static void OpenStore() => OpenPremium();

    internal static void OpenIdle()
    {
        _lootMode = _partyMode = _offlineMode = _huntMode = false;
        OpenHost(true, false, false);
    }

    internal static void OpenLoot() => OpenLootPanel();

    internal static void OpenItems()
    {
        CloseRecharge();
        OpenOriginalItems(PremiumShopId);
    }

    // The game's function panel (bag 26, PvP 25, guide 48, ...).
    internal static void OpenFunction(long id)
    {
        if (_functions == null) return;
        if (CheckIdleFunction(id, true) is not true) return;
        _functions.Obf_RuA<Obf_Ef>("OpenFunctionPanel")?.Obf_HuA(id, null, null);
    }

    // The game's own shop on the given shop id.
    internal static void OpenOriginalItems(long shopId)
    {
        _storeRequestedShop = shopId;
        OpenFunction(LuaPatches.ToLong(_global?.Obf_LuA<object>("enum_FunctionType.Shop")));
    }

    internal static void OpenMonthlyCards() => OpenFunction(LuaPatches.ToLong(_global?.Obf_LuA<object>("enum_FunctionType.MonthCard")));

    internal static void OpenGuideStep(string go)
    {
        if (string.IsNullOrEmpty(go)) return;
        if (long.TryParse(go, out var function)) OpenFunction(function);
        else if (go == "idle") OpenIdle();
        else if (go == "store") OpenStore();
        else if (go == "hunts") OpenHunts();
        else OpenNative(go);
    }

    // The game's check before a function opens: the shop's own functions are always open.
    private static object CheckIdleFunction(object id, object showTip, object extra = null)
    {
        if (_autoFunction != 0 && LuaPatches.ToLong(id) == _autoFunction) return true;
        return _functionCheck == null ? true : _functionCheck.Obf_HuA(id, showTip, extra).FirstOrDefault();
    }

    // --- idle ---

    private static bool AutoEnabled() => _autoDal?.Obf_RuA<Obf_Ef>("IsAutoBattle")?.Obf_HuA(_autoDal).FirstOrDefault() is true;

    internal static void ToggleIdle()
    {
        if (_autoDal == null) return;
        bool on = !AutoEnabled();
        _autoDal.Obf_RuA<Obf_Ef>(on ? "StartAutoBattle" : "StopAutoBattle")?.Obf_HuA(_autoDal);
        _wasAuto = on;
        RefreshIdle();
    }

    private static void PrepareHunt() => ArmHunting(HuntRetrySeconds);

    private static void RestoreGuide()
    {
        if (_guide == null) return;
        _guide.alpha = _guideAlpha;
        _guide.blocksRaycasts = _guideBlocks;
        _guide = null;
    }

    // --- the native hunt map ---

    private static bool InsideBigMap(Transform transform)
    {
        for (var t = transform; t != null; t = t.parent)
            if (t.name == BigMapPanelObject) return true;
        return false;
    }

    // The map's frame: the nearest parent that holds the map node.
    private static RectTransform FrameOf(Transform transform)
    {
        for (var t = transform.parent; t != null && t.name != BigMapPanelObject; t = t.parent)
            if (t is RectTransform rect && t.GetComponentsInChildren<RectTransform>(true).Any(r => r.name.Contains("MagnifierNode")))
                return rect;
        return null;
    }

    private static void ShowMonsterTab(TMP_Text tab)
    {
        var target = ExecuteEvents.GetEventHandler<IPointerClickHandler>(tab.gameObject);
        if (target != null) ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
    }

    // The hunt column beside the native map: the filters, the rows and the MVP cards.
    private static void BuildMapColumn(RectTransform rail)
    {
        var column = Rect(rail, "RO3_MapColumn", new Vector2(rail.rect.width / 2 + MapColumnGap + MapColumnWidth / 2, 0), new Vector2(MapColumnWidth, rail.rect.height));
        _mapFilter = NativeIdleTheme.Button(column, "Todos", new Vector2(-150, rail.rect.height / 2 - 30), new Vector2(135, 48), "Todos", () => { _huntAll = !_huntAll; _whereMaps = null; PaintMapRows(); }, _huntAll);
        _mapCardFilter = NativeIdleTheme.Button(column, "Cartas", new Vector2(0, rail.rect.height / 2 - 30), new Vector2(135, 48), "Cartas", ToggleCardFilter, _huntCardsOnly);
        _mapMvpFilter = NativeIdleTheme.Button(column, "Mvp", new Vector2(150, rail.rect.height / 2 - 30), new Vector2(135, 48), "MVP", () => { _huntMvpOnly = !_huntMvpOnly; _huntCardsOnly = false; _whereMaps = null; PaintMapRows(); }, _huntMvpOnly);
        var rows = Rect(column, "RO3_MapRowsArea", new Vector2(0, 60), new Vector2(MapColumnWidth, rail.rect.height - 300));
        rows.gameObject.AddComponent<RectMask2D>();
        _mapRows = Rect(rows, "RO3_MapRows", Vector2.zero, new Vector2(MapColumnWidth, 0));
        _mapRows.anchorMin = new Vector2(0.5f, 1); _mapRows.anchorMax = new Vector2(0.5f, 1); _mapRows.pivot = new Vector2(0.5f, 1);
        var scroll = rows.gameObject.AddComponent<ScrollRect>();
        scroll.content = _mapRows; scroll.viewport = rows; scroll.horizontal = false;
        scroll.movementType = ScrollRect.MovementType.Clamped;
        _mapCards = Rect(column, "RO3_MapCards", new Vector2(0, -rail.rect.height / 2 + 100), new Vector2(MapColumnWidth, 200));
        PaintMapRows();
        PaintMvpCards();
    }

    private static void PaintMapRows()
    {
        if (_mapRows == null) return;
        foreach (Transform old in _mapRows) { old.gameObject.SetActive(false); Object.Destroy(old.gameObject); }
        var y = 0f;
        foreach (var hunt in MapRowsInOrder())
        {
            var id = hunt.id;
            var row = NativeIdleTheme.Button(_mapRows, "Mapa" + id, new Vector2(0, y - 34), new Vector2(MapColumnWidth - 10, 60),
                hunt.name + "\n<size=70%>" + SealLine(hunt) + "</size>", () => ShowHuntMap(id), id == _mapSelected);
            ((RectTransform)row.transform).anchorMin = ((RectTransform)row.transform).anchorMax = new Vector2(0.5f, 1);
            y -= 66;
        }
        _mapRows.sizeDelta = new Vector2(_mapRows.sizeDelta.x, -y);
        _mapRows.anchoredPosition = new Vector2(0, _mapScrollY);
    }

    private static void PaintMvpCards()
    {
        if (_mapCards == null) return;
        foreach (Transform old in _mapCards) { old.gameObject.SetActive(false); Object.Destroy(old.gameObject); }
        var mvps = Mvps(_huntList.FirstOrDefault(hunt => hunt.id == _mapSelected));
        for (var i = 0; i < mvps.Length && i < 2; i++)
        {
            var mvp = mvps[i];
            var cfg = mvp.cfg;
            NativeIdleTheme.Button(_mapCards, "Mvp" + cfg, new Vector2(0, 50 - i * (MvpCardHeight + 8)), new Vector2(MapColumnWidth - 10, MvpCardHeight),
                mvp.name + " Nv. " + mvp.level + (mvp.alive ? " • vivo" : " • volta em " + mvp.minutes + " min"), () => Send("mvp:" + cfg), mvp.alive);
        }
    }

    // --- rewards shown in the game's reward panel ---

    private static void ShowOfflineItems()
    {
        if (_offlineItems.Length == 0 || _global == null) return;
        try
        {
            var items = PassChallenges.List(_offlineItems.Select(line => (object)PassChallenges.Row("id", (long)line.id, "count", (long)line.count)).ToArray());
            var ui = _global.Obf_RuA<Obf_ff>("Lua_UIManagerNewIns");
            _rewardOpening = true;
            _rewardOpenedAt = Time.realtimeSinceStartup;
            ui.Obf_RuA<Obf_Ef>("OpenPanelDefault").Obf_HuA(ui, _global.Obf_LuA<object>("UINames.UI_Com_RewardPanel"),
                PassChallenges.Row("title", _rewardTitle, "items", items));
        }
        catch (Exception ex) { _rewardOpening = false; Debug.LogWarning("[LansaNix.IdleUI] recompensa: " + ex.Message); }
        _offlineItems = Array.Empty<RewardLine>();
    }

    private static void OnRewardPanelOpened(object ctrl)
    {
        _rewardOpening = false;
        _rewardPanel = ctrl as Obf_ff ?? _rewardPanel;
        _rewardOpenedAt = Time.realtimeSinceStartup;
    }

    // True once, when the reward panel this shop opened has been closed.
    private static bool RewardPanelClosed()
    {
        if (_rewardOpenedAt <= 0 || _rewardOpening) return false;
        if (GameObject.Find("UI_Com_RewardPanel(Clone)") != null) return false;
        _rewardOpenedAt = 0;
        return true;
    }

    private static void RewardCloseTick()
    {
        if (_rewardCloseAt <= 0 || Time.realtimeSinceStartup < _rewardCloseAt) return;
        _rewardCloseAt = 0;
        var ui = _global?.Obf_RuA<Obf_ff>("Lua_UIManagerNewIns");
        try { ui?.Obf_RuA<Obf_Ef>("ClosePanelDefault")?.Obf_HuA(ui, _global.Obf_LuA<object>("UINames.UI_Com_RewardPanel")); }
        catch (Exception ex) { Debug.LogWarning("[LansaNix.IdleUI] recompensa: " + ex.Message); }
    }

    private static void ShowLoot(Response response)
    {
        _lootPresets = response.presets ?? Array.Empty<LootPreset>();
        _lootCurrent = response.current ?? "";
        _lootCurrentName = response.currentName ?? "";
        _lootEverOn = response.everOn;
        if (!string.IsNullOrEmpty(response.message)) VoiceClient.ShowTip(response.message);
        OpenLootPanel();
    }

    // --- the launch offer beside the recharge packages ---

    private static void AskLaunch()
    {
        if (_launchOpen) return;
        _launchOpen = true;
        Send("launch:ask");
    }

    private static void ApplyLaunch(Response response)
    {
        _launch = response.success ? response.packs ?? Array.Empty<LaunchCard>() : Array.Empty<LaunchCard>();
        _launchUntil = response.until ?? "";
        if (_view == null || _launch.Length == 0) return;
        if (_launchSwitch == null)
            _launchSwitch = NativeIdleTheme.Button(_view.transform, "Lancamento", new Vector2(380, 220), new Vector2(220, 48), "Lançamento", () => ShowLaunch(!_launchShowing), false);
        if (response.open) ShowLaunch(true);
    }

    private static void ShowLaunch(bool on)
    {
        _launchShowing = on;
        if (_packages != null) _packages.SetActive(!on);
        if (_launchRoot != null) Object.Destroy(_launchRoot);
        _launchRoot = null;
        if (!on || _view == null) return;
        _launchRoot = Rect(_view.transform, "RO3_Lancamento", new Vector2(0, 30), new Vector2(RowsWidth, 320)).gameObject;
        for (var i = 0; i < _launch.Length && i < 3; i++)
        {
            var pack = _launch[i];
            var text = pack.name + "\n" + Money(pack.cents) + (pack.worthCents > pack.cents ? " (vale " + Money(pack.worthCents) + ")" : "") + "\n" + string.Join("\n", pack.lines);
            NativeIdleTheme.Button(_launchRoot.transform, "Pacote" + pack.pack, new Vector2(-300 + i * 300, 0), new Vector2(280, 300), pack.owned ? pack.name + "\nJá adquirido" : text,
                () => BuyLaunch(pack), !pack.owned);
        }
        if (_launchUntil.Length > 0) Label(_launchRoot.transform, "Até " + _launchUntil, new Vector2(0, -165), new Vector2(RowsWidth, 30), 19, NativeIdleTheme.Ink);
    }

    private static void BuyLaunch(LaunchCard pack)
    {
        if (_busy || pack.owned) return;
        if (_cashNonce.Length > 0 && _cashProduct != "launch") _cashNonce = "";
        if (_cashNonce.Length == 0) { _cashNonce = Guid.NewGuid().ToString("N"); _cashProduct = "launch"; _cashAmount = pack.cents; _cashOwner = _premiumOwner; }
        _busy = true;
        if (_status != null) _status.text = "Abrindo InfinitePay: " + pack.name + " por " + Money(pack.cents) + ".";
        Send("premium:cash:launch:" + _cashNonce + ":" + pack.pack);
    }

    private static void ResetLaunch()
    {
        _launchOpen = _launchShowing = false;
        if (_launchRoot != null) Object.Destroy(_launchRoot);
        _launchRoot = null;
        _launchSwitch = null;
    }

    // --- support tiers (paid with Pix through the server) ---

    internal static void SupportTitle(Image art, string name) => art.name = "RO3_Apoio_" + name;

    internal static string SupportMoney(int cents) => Money(cents);

    internal static void SupportPrice(TMP_Text price)
    {
        price.richText = false;
        price.enableAutoSizing = true;
        price.fontSizeMax = price.fontSize;
        price.fontSizeMin = Math.Max(1f, price.fontSize * 0.6f);
    }

    internal static void SupportTip(string text) => StoreTip(text);

    // One nonce per support purchase, kept until its checkout arrives.
    internal static string SupportNonce()
    {
        if (_cashNonce.Length == 0 || !_cashProduct.StartsWith("support", StringComparison.Ordinal))
        {
            _cashNonce = Guid.NewGuid().ToString("N");
            _cashProduct = "support";
            _cashOwner = _premiumOwner;
        }
        return _cashNonce;
    }

    // The support purchase is confirmed in the same prompt as the server's questions; yes sends
    // the request.
    internal static void SupportAsk(string title, string text, string yes, string request) =>
        ShowAsk(new Response { title = title, message = text, yes = yes, no = "Voltar", request = request });

    // The support tiers replace the month cards' offer: their prices are painted again.
    internal static void RedressMonthly()
    {
        if (_monthPriceView != null) MonthRefresh(_monthPriceView);
    }

    // --- the native price widgets: the server's prices in place of the store's ---

    private static void ResetNativePrices()
    {
        _confirmedOffer = null;
        _confirmedOwner = "";
    }

    private static void RefreshNativePrices()
    {
        if (_monthPriceView != null && _monthRefresh != null) MonthRefresh(_monthPriceView);
        if (_passPriceView != null && _passRefresh != null) PassRefresh(_passPriceView);
    }

    // The pass level price: the server's crystals in the server's currency, originals kept.
    private static void ApplyPremiumRules()
    {
        if (_premiumConfig == null) return;
        var levels = _premiumConfig.Obf_RuA<Obf_ff>("m_kValues") ?? _premiumConfig;
        foreach (var key in levels.Obf_PuA().Cast<object>().ToList())
        {
            if (!(levels.Obf_NuA(key) is Obf_ff level)) continue;
            var id = LuaPatches.ToLong(key);
            if (!PremiumOriginalLevelCosts.ContainsKey(id)) PremiumOriginalLevelCosts[id] = level.Obf_RuA<object>("_iCost");
            if (_premiumRulePrice > 0 && _premiumRuleCurrency > 0)
            {
                PassChallenges.RawSet(level, "_iCost", (long)_premiumRulePrice);
                PassChallenges.RawSet(level, "_iCostType", (long)_premiumRuleCurrency);
            }
            else PassChallenges.RawSet(level, "_iCost", PremiumOriginalLevelCosts[id]);
        }
    }

    private static StoreOffer MonthOffer(long target) =>
        _storeOffers.FirstOrDefault(offer => offer.kind == "month" && (target == 0 || offer.target == target));

    private static void MonthRefresh(Obf_ff self)
    {
        _monthPriceView = self;
        _monthRefresh?.Obf_HuA(self);
        var offer = MonthOffer(0);
        if (offer != null) PassChallenges.RawSet(self, "m_kPriceText", Money(offer.amountCents));
    }

    private static void MonthItemRefresh(Obf_ff self)
    {
        _monthItemRefresh?.Obf_HuA(self);
        var offer = MonthOffer(LuaPatches.ToLong(self.Obf_RuA<object>("m_iItemId")));
        if (offer != null) PassChallenges.RawSet(self, "m_kPriceText", Money(offer.amountCents));
    }

    private static void MonthItemStyle(Obf_ff self)
    {
        _monthItemStyle?.Obf_HuA(self);
        var offer = MonthOffer(LuaPatches.ToLong(self.Obf_RuA<object>("m_iItemId")));
        if (offer != null) PassChallenges.RawSet(self, "m_bAvailable", offer.available);
    }

    private static void MonthBuy(Obf_ff self)
    {
        var offer = MonthOffer(LuaPatches.ToLong(self.Obf_RuA<object>("m_iItemId")));
        if (offer == null) { StoreTip("Aguarde a cotação do cartão."); Send("premium:catalog"); return; }
        AskOffer(offer);
    }

    private static void MonthBuyAll(Obf_ff self)
    {
        var offer = _storeOffers.Where(o => o.kind == "month").OrderByDescending(o => o.amountCents).FirstOrDefault();
        if (offer == null) { StoreTip("Aguarde a cotação do cartão."); Send("premium:catalog"); return; }
        AskOffer(offer);
    }

    private static void MonthlyHostReady(Obf_ff self)
    {
        _monthPriceView = self;
        if (_storeOffers.Length == 0) Send("premium:catalog");
        RefreshNativePrices();
    }

    private static void PassRefresh(Obf_ff self)
    {
        _passPriceView = self;
        _passRefresh?.Obf_HuA(self);
        if (_premiumRulePrice > 0) PassChallenges.RawSet(self, "m_kPriceText", _premiumRulePrice.ToString("N0", ShopCulture) + " cristais");
    }

    private static void PassBuyRefresh(Obf_ff self)
    {
        _passBuyRefresh?.Obf_HuA(self);
        PassChallenges.RawSet(self, "m_bCanBuy", _premiumAvailable && _premiumBalance >= _premiumRulePrice);
    }

    private static void PassBuy(Obf_ff self)
    {
        var offer = _storeOffers.FirstOrDefault(o => o.kind == "pass");
        if (offer == null) { StoreTip("Aguarde o catálogo."); Send("premium:catalog"); return; }
        AskOffer(offer);
    }

    // Money offers are confirmed in the game's own offer confirmation panel.
    private static void AskOffer(StoreOffer offer)
    {
        _confirmedOffer = offer;
        _confirmedOwner = _premiumOwner;
        var ui = _global?.Obf_RuA<Obf_ff>("Lua_UIManagerNewIns");
        try { ui?.Obf_RuA<Obf_Ef>("OpenPanelDefault")?.Obf_HuA(ui, _global.Obf_LuA<object>("UINames.UI_Com_OfferConfirmationPanel")); }
        catch (Exception ex) { Debug.LogWarning("[LansaNix.PremiumPrices] confirmação: " + ex.Message); ConfirmNativeOffer(); }
    }

    private static void ConfigureOfferConfirmation(Obf_ff self)
    {
        _offerConfirmationPanel = self;
        var offer = _confirmedOffer;
        if (offer == null) return;
        PassChallenges.RawSet(self, "m_kTitle", offer.name);
        PassChallenges.RawSet(self, "m_kDesc", offer.description);
        PassChallenges.RawSet(self, "m_kPriceText", offer.amountCents > 0 ? Money(offer.amountCents) : offer.crystals.ToString("N0", ShopCulture) + " cristais");
        PassChallenges.RawSet(self, "OnConfirm", OfferBuyHandler);
        PassChallenges.RawSet(self, "OnCancel", OfferCancelHandler);
        PassChallenges.RawSet(self, "OnClose", OfferClosedHandler);
    }

    private static void ConfirmNativeOffer()
    {
        var offer = _confirmedOffer;
        var owner = _confirmedOwner;
        ClearOfferConfirmation();
        // An offer confirmed for another character is not bought.
        if (offer == null || owner != _premiumOwner) return;
        BuyStoreOffer(offer);
    }

    private static void CancelOfferConfirmation() => ClearOfferConfirmation();

    private static void ClearOfferConfirmation()
    {
        _confirmedOffer = null;
        _confirmedOwner = "";
        _offerConfirmationPanel = null;
    }

    // --- the pass opening, tests and diagnostics ---

    private static void PassOpening()
    {
        if (!_premiumAvailable) Send("premium:catalog");
        OpenFunction(LuaPatches.ToLong(_global?.Obf_LuA<object>("enum_FunctionType.Pass")));
    }

    // Presses the first active button whose label holds the text.
    private static void PressByText(string text)
    {
        var button = Object.FindObjectsOfType<Button>()
            .FirstOrDefault(b => b.isActiveAndEnabled && b.GetComponentsInChildren<TMP_Text>(true).Any(t => (t.text ?? "").IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0));
        if (button == null) { Debug.Log("[LansaNix.IdleUI] press: nenhum botão com '" + text + "'"); return; }
        PressOpening(button, text);
    }

    private static void LogPointerHit()
    {
        var es = EventSystem.current;
        if (es == null) { Debug.Log("[LansaNix.IdleUI] ponteiro: sem EventSystem"); return; }
        var hits = new System.Collections.Generic.List<RaycastResult>();
        es.RaycastAll(new PointerEventData(es) { position = Input.mousePosition }, hits);
        Debug.Log("[LansaNix.IdleUI] ponteiro em " + Input.mousePosition + ": " + string.Join(" > ", hits.Take(5).Select(h => h.gameObject.name)));
    }

    // Records which art the product card shows, for the store art checks.
    private static void WriteArtEvidence(string offer, Transform root, bool swapped, bool native)
    {
        var images = root.GetComponentsInChildren<Image>(true).Where(i => i.sprite != null).Select(i => i.name + "=" + i.sprite.name);
        Debug.Log("[LansaNix.StoreArt] " + offer + " troca=" + swapped + " nativa=" + native + " " + string.Join(", ", images.Take(6)));
    }

    private static float GfxNumber(int index, float fallback) =>
        index < _gfxParts.Length && float.TryParse(_gfxParts[index], NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : fallback;

    // The path of a "clicknode" diagnostic: the root's name, then the names down to the node.
    private sealed class ClickNodeTarget
    {
        public string[] names = Array.Empty<string>();

        public bool MatchesRoot(Transform transform) => names.Length > 0 && transform.parent == null && transform.name == names[0];

        public bool MatchesChild(Transform transform)
        {
            var at = transform;
            for (var i = names.Length - 1; i >= 1; i--, at = at.parent)
                if (at == null || at.name != names[i]) return false;
            return at != null && at.name == names[0];
        }
    }

    // A "luacall" diagnostic: the module and its arguments as Lua values.
    private sealed class LuaCallState
    {
        public Obf_ff module;

        public object luaArgument(string word) =>
            word == "nil" ? null
            : word == "true" ? true
            : word == "false" ? (object)false
            : long.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out var whole) ? whole
            : double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out var number) ? number
            : (object)word;
    }
}
