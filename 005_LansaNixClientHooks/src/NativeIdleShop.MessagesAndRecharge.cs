/*
 * Runs the crystal shop UI: it shows market-balance exchange offers and recharge packages, tracks
 * the chosen package, sends text requests to the server and opens returned checkout links after
 * checking them. Replies are queued by Receive and drained in Tick, a bounded number per frame.
 * Tick routes them by a "kind" marker to the weekly, plaza or lottery handlers, or else to Apply.
 * A shared _busy flag blocks new purchases while a request is pending; a reply, a send failure or
 * a timeout counted from _sentAt clears it. It also wraps a Lua confirm callback and adds a
 * target-choice row to an install window for the training dummy.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Text;
using HappyEngine.Base;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Obf_R;
using TMPro;
using Object = UnityEngine.Object;

namespace LansaNix.ClientHooks;

public static partial class NativeIdleShop
{
    /// <summary>
    /// Lays out one button per exchange offer in a three-column grid: x = -350 + (i%3)*350 and y =
    /// 123 - (i/3)*144, so offer 4 lands at (0, -21).
    /// </summary>
    private static void RenderExchanges()
    {
        Label(_marketCards!.transform, "Use o saldo disponível do mercado. Mesmos preços e bônus da recarga.", new(0, 228), new(1030, 50), 23, NativeIdleTheme.Ink).richText=false;
        var offers = Rows("exchangeOffers");
        _marketTotal = 0;
        for (int i=0;i<offers.Length;i++){var offer=offers[i];
            // The discount suffix appears only for a positive discountPercent; "0.#" gives
            // "-12.5%" for 12.5 and "-10%" for 10.
            var bonus=Amount(offer,"discountPercent")>0?" • -"+((decimal?)offer["discountPercent"]??0).ToString("0.#",ShopCulture)+"%":"";
            // offer is declared inside the loop body, so each lambda captures its own offer rather
            // than the last one.
            NativeIdleTheme.Button(_marketCards!.transform,"PacoteSaldo"+i,new(-350+i%3*350,123-i/3*144),new(330,112),Amount(offer,"units").ToString("N0",ShopCulture)+" cristais\n"+Money(Amount(offer,"amountCents"))+bonus,()=>ExchangeReview(offer));}
        if(offers.Length==0)Label(_marketCards.transform,"Pacotes indisponíveis. Atualize o mercado.",default,new(1000,80),24,NativeIdleTheme.Ink);}

    /// <summary>
    /// The requestId is made once per review, so repeated confirm clicks within the same review
    /// send the same id.
    /// </summary>
    private static void ExchangeReview(JToken offer)
    {
        var cents=Amount(offer,"amountCents");
        var available=Amount(_marketData,"availableCents");
        var requestId=Guid.NewGuid().ToString("N");
        // Example: with 5000 available and a 2000 package, the text shows Money(3000) as the
        // balance after the exchange.
        Review("Trocar saldo por cristais","Debitar "+Money(cents)+" do saldo do mercado e receber "+Amount(offer,"units").ToString("N0",ShopCulture)+" cristais.\nMesma cotação e bônus do pacote de recarga. Os cristais entram direto no personagem.\nDisponível: "+Money(available)+(available>=cents?". Após a troca: "+Money(available-cents)+".":". Saldo insuficiente para este pacote.")+"\nA troca é definitiva; cristais não voltam a ser saldo em reais.",()=>SendMarket(new("exchange",requestId,(int)Amount(offer,"id"),(int)cents,(int)Amount(offer,"units"))));
        // The confirm state is set after Review and before RenderMarket so the redraw sees it; a
        // missing canSpendBalance counts as false.
        _reviewConfirmText="Trocar por cristais";_reviewConfirmEnabled=available>=cents&&((bool?)_marketData?["canSpendBalance"]??false);RenderMarket();
    }

    /// <summary>
    /// Keeps one nonce per product and amount, so a repeat click after a timeout resends the same
    /// purchase. Changing the product or the price starts a new nonce.
    /// </summary>
    private static void BuyMonthlyCash(StoreOffer offer)
    {
        if (_busy) return;
        // An offer that is missing, unpriced or not monthly triggers a fresh catalog request
        // instead of a purchase.
        if (offer is null || !_premiumAvailable || offer.amountCents <= 0 || offer.kind != "month") { StoreTip("Aguarde a cotação do cartão."); Send("premium:catalog"); return; }
        if (!offer.available) { StoreTip(offer.status); return; }
        if (_cashNonce.Length > 0 && (_cashProduct != offer.id || _cashAmount != offer.amountCents)) _cashNonce = _cashProduct = "";
        // _cashOwner records the premium owner when the nonce is created, so ApplyCashCheckout can
        // ignore replies after the owner changes.
        if (_cashNonce.Length == 0) { _cashNonce = Guid.NewGuid().ToString("N"); _cashProduct = offer.id; _cashAmount = offer.amountCents; _cashOwner = _premiumOwner; }
        _busy = true;
        StoreTip("Abrindo InfinitePay: " + offer.name + " por " + Money(offer.amountCents) + ".");
        // Sends the message as "premium:cash:<product>:<nonce>:<amountCents>".
        Send("premium:cash:" + _cashProduct + ":" + _cashNonce + ":" + _cashAmount);
    }

    private static void ApplyCashCheckout(Response response)
    {
        // Replies that match neither the current nonce nor the owner are dropped without clearing
        // _busy.
        if (response.requestId != _cashNonce || _cashOwner != _premiumOwner) return;
        _busy = false;
        if (_cashProduct == "launch" && _launchShowing && _status is not null) _status.text = response.message ?? "";
        // On failure or a rejected link the nonce is kept, so a retry reuses it. It is cleared
        // only just before the checkout opens.
        if (!response.success) { StoreTip(response.message); return; }
        if (!PaymentUrl(response.url)) { StoreTip("Endereço de pagamento inválido."); return; }
        _cashNonce = _cashProduct = ""; CloseStoreBuyTips();
        StoreTip(response.message);
        Debug.Log("[LansaNix.PremiumPrices] checkout mensal autenticado aberto");
        UrlRewrite.Open(response.url);
    }

    public static void Activate() => _active = true;

    public static void Shutdown()
    {
        // Clears flags and all shop state and destroys the view. The queue is drained last, so
        // stale replies are not applied after the next Activate.
        _active = false; _available = _busy = _waiting = false; ResetPremium(); ResetMarket(); _deferredUi = null;
        NativeIdleEntries.Shutdown();
        ResetVoting();
        RestoreGuide();
        if (_view is not null) Object.Destroy(_view);
        _root = null; _view = null;
        while (Replies.TryDequeue(out _)) { }
    }

    public static void Receive(byte[] body)
    {
        // Bodies over 65536 bytes are dropped silently; a body of exactly 65536 bytes is accepted.
        if (body.Length <= 65536) Replies.Enqueue(Encoding.UTF8.GetString(body));
    }

    /// <summary>
    /// Does nothing until Activate. HuntMaxTries sets both how often TradeTabsTick runs, in frames,
    /// and how many replies are handled per frame.
    /// </summary>
    public static void Tick()
    {
        if (!_active) return;
        NativeTick();
        VoteTick();
        if (Time.frameCount % HuntMaxTries == 0) TradeTabsTick();
        // limit++ is tested before TryDequeue, so no reply is taken once the cap is reached; the
        // rest wait for later frames. Routing is a plain substring check on the raw text, tried in
        // the order weekly, plaza, lottery, then general.
        for (var limit = 0; limit++ < HuntMaxTries && Replies.TryDequeue(out var body);)
            if (body.Contains("\"kind\":\"weekly\""))
                try { WeeklyPage.Apply(JsonConvert.DeserializeObject<WeeklyPage.View>(body)!); } catch (Exception ex) { Debug.LogWarning("[LansaNix.Weekly] " + ex.Message); }
            else if (body.Contains("\"kind\":\"plaza\""))
                try { PlazaFx.Apply(JsonConvert.DeserializeObject<PlazaFx.View>(body)!); } catch (Exception ex) { Debug.LogWarning("[LansaNix.PlazaFx] " + ex.Message); }
            else if (body.Contains("\"kind\":\"lottery\""))
                try { EventLottery.Apply(JsonConvert.DeserializeObject<EventLottery.View>(body)!); } catch (Exception ex) { Debug.LogWarning("[LansaNix.Lottery] " + ex.Message); }
            else try
            {
                Apply(JsonConvert.DeserializeObject<Response>(body)!);
            }
            catch (Exception ex)
            {
                // A parse or apply failure clears _busy so the buy buttons do not stay locked.
                _busy = false;
                if (_status is not null) _status.text = "Não foi possível atualizar a loja.";
                Debug.LogWarning("[LansaNix.IdleShop] " + ex);
            }

        // Timeout: while busy and more than ClickHold seconds after the last Send, the lock is
        // released. The premium nonce is kept so confirming again checks the same purchase.
        if (!_busy || !(Time.realtimeSinceStartup - _sentAt > ClickHold)) return;
        _busy = false;
        if (_status is not null) _status.text = "O servidor demorou a responder. Tente novamente.";
        if (!string.IsNullOrEmpty(_premiumNonce)) StoreTip("O servidor demorou a responder. Confirme novamente para verificar a mesma compra.");
        UpdateBuy();
    }

    public static bool Open() => OpenShowcase();
    internal static void Request(string request) => Send(request);

    private static void Send(string request)
    {
        try
        {
            // _sentAt is stamped before sending so the timeout is measured from this request.
            _sentAt = Time.realtimeSinceStartup;
            NW_CBBNetworkManager.Instance.Obf_jBd(RequestMsg, Encoding.UTF8.GetBytes(request));
        }
        catch (Exception ex)
        {
            // Any exception from the send path unlocks the UI and tells the player to enter the
            // game.
            _busy = false;
            if (_status is not null) _status.text = "Entre no jogo para acessar a loja.";
            Debug.LogWarning("[LansaNix.IdleShop] " + ex.Message);
        }
    }

    /// <summary>
    /// Dispatch order matters: kind, then premiumRules, openPremium, cashCheckout and premium each
    /// return early. A reply flagged as both cashCheckout and premium therefore runs only the cash
    /// checkout.
    /// </summary>
    private static void Apply(Response response)
    {
        if (response is null) return;
        if (!string.IsNullOrEmpty(response.kind)) { IdleFirstApply(response); return; }
        if (response.premiumRules) { SetPremiumRules(response); return; }
        if (response.openPremium) { OpenPremium(); return; }
        if (response.cashCheckout) { ApplyCashCheckout(response); return; }
        if (response.premium) { ApplyPremium(response); return; }
        // Recharge-panel replies are ignored while the vote view is open.
        if (_voteMode && _view is not null && _view.activeInHierarchy) return;
        if (_root is null || response.premium != _premiumMode) return;
        _busy = false;
        _status!.text = response.message ?? "";
        // A non-empty character marks a catalog reply, which refreshes the availability flags for
        // both payment buttons.
        if (!string.IsNullOrEmpty(response.character))
        {
            _available = response.success;
            _stripeAvailable = response.stripeAvailable;
            _infiniteAvailable = response.infinitePayAvailable;
            if (_idleMode) _status.text = response.message ?? "";
            else
            {
                _character!.text = response.character + "     Saldo: " + response.balance.ToString("N0",ShopCulture) + " cristais";
                Packages(response.offers ?? System.Array.Empty<Offer>());
                // If every offer is filtered out, purchases stay disabled.
                if (_offers!.Length == 0) _available = false;
                _status.text = _offers.Length > 0 ? "Escolha um pacote e pague com Pix ou cartão. Os cristais chegam pelo Correio do jogo." : "Catálogo indisponível. Feche e abra a recarga novamente.";
                AskLaunch();
            }
        }
        // A link is opened only on success and only when PaymentUrl accepts it.
        if (response.success && !string.IsNullOrEmpty(response.url))
        {
            if (PaymentUrl(response.url)) UrlRewrite.Open(response.url);
            else _status.text = "O servidor enviou um endereço de pagamento inválido.";
        }
        UpdateBuy();
    }

    private static bool PaymentUrl(string value) => Uri.TryCreate(value, UriKind.Absolute, out var u)
        && u.Scheme == "https" && u.UserInfo.Length == 0 && u.IsDefaultPort && (
        u.Host == "checkout.stripe.com" || u.Host == "infinitepay.io" || u.Host.EndsWith(".infinitepay.io",StringComparison.Ordinal)
        || u.Host == "infinitepay.com.br" || u.Host.EndsWith(".infinitepay.com.br",StringComparison.Ordinal));

    /// <summary>
    /// Clears old package buttons and keeps at most 9 offers with positive id, units and price. The
    /// selection resets to 0, which blocks Buy until Select runs.
    /// </summary>
    private static void Packages(Offer[] offers)
    {
        for (int i = _packages!.transform.childCount - 1; i >= 0; i--)
            Object.Destroy(_packages.transform.GetChild(i).gameObject);
        // Defend against a tampered/loose server catalog too.
        _offers = offers.Where(o=>o is not null && o.id > 0 && o.units > 0 && o.amountCents > 0).Take(9).ToArray();
        var catalog = string.Join(",", _offers.Select(o => o.id + ":" + o.units + ":" + o.amountCents));
        // The catalog line is logged only when the id:units:cents summary changes.
        if (catalog != _catalogSummary) { _catalogSummary = catalog; Debug.Log("[LansaNix.IdleUI] ofertas=" + catalog); }
        _selected = 0;
        _selection!.text = "Pacotes maiores: menor preço por cristal.";
        if(_showcaseOn){ShowcasePackages();return;}
        for (int i = 0; i < _offers.Length; i++)
        {
            var offer = _offers[i];
            // Paying (100-d)% means extra crystals of d*100/(100-d): d=20 gives 2000/80 = "+25%".
            // Values outside 0–100 show the base price, which also avoids dividing by zero at 100.
            var bonus = offer.discountPercent > 0 && offer.discountPercent < 100 ? "+" + Math.Round(offer.discountPercent * 100 / (100 - offer.discountPercent)).ToString("0",ShopCulture) + "% de cristais" : "Preço base";
            // The button name "Pacote <id>" is what Select matches when placing the selection
            // marker, so the two must stay in sync.
            var b = MakeButton(_packages.transform, "Pacote " + offer.id, new(-310 + i % 3 * 310, 110 - i / 3 * 110), new(286, 100), Units(offer) + "\n" + Price(offer) + "\n" + bonus, () => Select(offer.id));
            b.GetComponent<Image>().sprite = NativeIdleTheme.Sprite("main_img_functionmenu_003_p1");
            var label = b.GetComponentInChildren<TMP_Text>();
            label.color = NativeIdleTheme.Gold; label.fontSize = 21; label.rectTransform.anchoredPosition = new(33, 0); label.rectTransform.sizeDelta = new(204, 92);
            NativeIdleTheme.Image(b.transform, "Item", new(-102, 0), new(62, 62), "item_3", Color.white);
        }
    }

    private static string Units(Offer offer) => offer.units.ToString("N0",ShopCulture) + (offer.units == 1 ? " cristal" : " cristais");
    /// <summary>
    /// Converts cents in decimal: 1990 becomes 19.90, printed with ShopCulture separators.
    /// </summary>
    private static string Price(Offer offer) => "R$ " + ((decimal)offer.amountCents / 100).ToString("N2",ShopCulture);

    /// <summary>
    /// Unknown ids are ignored. The rate is units*100/cents crystals per R$ 1, so 1000 units for
    /// 2500 cents shows 40.
    /// </summary>
    private static void Select(int id)
    {
        var offer = _offers!.FirstOrDefault(o => o.id == id);
        if (offer is null) return;
        _selected = id;
        _selection!.text = Units(offer) + " por " + Price(offer) + "  •  " + ((decimal)offer.units * 100 / offer.amountCents).ToString("0.##",ShopCulture) + " cristais por R$ 1";
        foreach (Transform child in _packages!.transform)
        {
            var old = child.Find("RO3_Escolhido");
            var selected = child.name == "Pacote " + id;
            // The marker is added only to the chosen button when absent and removed from all
            // others, so repeated selects do not stack frames.
            if (selected && old is null)
            {
                // Just outside the button edges.
                var box = NativeIdleTheme.Image(child, "RO3_Escolhido", Vector2.zero,
                    ((RectTransform)child).rect.size + new Vector2(MapColumnGap, MapColumnGap),
                    "common_monster_select_17", Color.white);
                box.type = Image.Type.Sliced;
                // The marker ignores raycasts so clicks still reach the button, and "Selo" is
                // moved above it to stay visible.
                box.raycastTarget = false;
                child.Find("Selo")?.SetAsLastSibling();
            }
            else if (!selected && old is not null)
                Object.Destroy(old.gameObject);
        }
        UpdateBuy();
    }

    private static void Buy() => BuyWith(false);
    private static void BuyWith(bool stripe)
    {
        // A purchase needs no pending request, an available shop, a selected package and the
        // chosen provider enabled.
        if (_busy || !_available || _selected <= 0 || (stripe ? !_stripeAvailable : !_infiniteAvailable)) return;
        _busy = true;
        _status!.text = stripe ? "Abrindo o pagamento com cartão..." : "Abrindo o pagamento com Pix...";
        UpdateBuy();
        // Sends "buy:stripe:<id>" or "buy:<id>", with the id written in invariant digits.
        Send((stripe ? "buy:stripe:" : "buy:") + _selected.ToString(CultureInfo.InvariantCulture));
    }

    private static void UpdateBuy()
    {
        // In premium mode the premium purchase logic owns the button state.
        if (_premiumMode) { PremiumBuyState(); return; }
        if (_buy is not null) Greyed(_buy, _available && _infiniteAvailable && !_busy && _selected > 0);
        if (_buyStripe is not null) Greyed(_buyStripe, _available && _stripeAvailable && !_busy && _selected > 0);
    }

    /// <summary>
    /// Tints every child image, including inactive ones, grey and fades text to 60% when disabled.
    /// </summary>
    private static void Greyed(Button button, bool on)
    {
        button.interactable = on;
        var tint = on ? Color.white : new Color(.62f, .62f, .62f);
        foreach (var image in button.GetComponentsInChildren<Image>(true)) image.color = tint;
        foreach (var text in button.GetComponentsInChildren<TMP_Text>(true)) text.alpha = on ? 1f : .6f;
    }

    /// <summary>
    /// Builds the recharge widgets that Apply later dereferences with !, so it must run before
    /// catalog replies are applied.
    /// </summary>
    private static void Panel()
    {
        var panel = _view!.transform;
        NativeIdleTheme.Image(panel, "Cristal", new(-405, 220), new(54, 54), "item_3", Color.white);
        _character = Label(panel, "Carregando seu personagem...", new(0, 220), new(740, 45), 25, NativeIdleTheme.Ink);
        _packages = Rect(panel, "Pacotes", new(0, 30), new(RowsWidth, 320)).gameObject;
        _selection = Label(panel, "Escolha um pacote de cristais", new(0, -151), new(RowsWidth, 34), 22, NativeIdleTheme.Ink);
        _buy = NativeIdleTheme.Button(panel, "Comprar", new(-310, -202), new(280, 52), "Pix", Buy, true);
        _buyStripe = NativeIdleTheme.Button(panel, "ComprarStripe", new(0, -202), new(280, 52), "Cartão", () => BuyWith(true), true);
        NativeIdleTheme.Button(panel, "UsarCristais", new(310, -202), new(280, 52), "Usar cristais", OpenItems);
        _status = Label(panel, "Escolha um pacote e pague com Pix ou cartão. Os cristais chegam pelo Correio do jogo.", new(0, -253), new(RowsWidth, 40), 18, NativeIdleTheme.Ink);
        _idleState = null; _toggle = null; ResetLaunch();
        UpdateBuy();
    }

    private static RectTransform Rect(Transform parent, string name, Vector2 position, Vector2 size)
        => NativeIdleTheme.Rect(parent, name, position, size);
    private static TMP_Text Label(Transform parent, string text, Vector2 position, Vector2 size, float fontSize, Color color)
        => NativeIdleTheme.Label(parent, text, position, size, fontSize, color);
    private static Button MakeButton(Transform parent, string name, Vector2 position, Vector2 size, string text, Action click)
        => NativeIdleTheme.Button(parent, name, position, size, text, click);

    internal static void DummyInstall(LA_LuaManager manager, Obf_ff global)
    {
        // The value read under "_onConfirm" is stored, and the wrapper is installed only when that
        // value is non-null.
        var ctrl = LuaPatches.Module(manager, global, "ui_sys_piling_setmodewidgetctrl");
        _setModeConfirm = ctrl?.Obf_RuA<Obf_Ef>("_onConfirm");
        if (_setModeConfirm is not null) ctrl!.Obf_luA("_onConfirm", SetModeConfirmWrapper);
        _teamHelper = LuaPatches.Module(manager, global, "lc_teamhelper");
        DummyStatsInstall(manager, global);
        Debug.Log("[LansaNix.Dummy] " + (_setModeConfirm is null ? "UI_Sys_Piling_SetModeWidgetCtrl._onConfirm not found" : "mode confirm wrapped") + (_teamHelper is null ? "; lc_teamhelper not found" : ""));
    }

    private static void DummyApply(Response response)
    {
        // The success flag turns the dummy feature on, and step is the current target; MarkTargets
        // refreshes the highlighted choice.
        _dummyOn = response.success;
        _dummyTarget = response.step;
        MarkTargets();
        // A positive level is written as the open condition of the TrainingActivity config row;
        // errors are logged and never rethrown.
        if (!_dummyOn || response.level <= 0) return;
        try
        {
            var row = PassChallenges.Values(PassChallenges.Configs(), "m_kCFG_NewActivityConfig")?.Obf_ruA<long, Obf_ff>(TrainingActivity);
            if (row is not null) PassChallenges.RawSet(row, "_kOpenCondition", (long)response.level);
            Debug.Log("[LansaNix.Dummy] training opens on condition " + response.level + (row is null ? " (row 119 not found)" : ""));
        }
        catch (Exception ex) { Debug.LogWarning("[LansaNix.Dummy] condition: " + ex.Message); }
    }

    private static void DummyTick()
    {
        // When the main HUD is gone, the ask flag resets, so each new HUD appearance asks the
        // server once.
        if (GameObject.Find(MainHud) is null) { _dummyAsked = false; return; }
        if (!_dummyAsked) { _dummyAsked = true; Send("dummy:ask"); }
        if (!_dummyOn) return;
        var win = GameObject.Find(InstallWindow);
        if (win is null) return;
        var nodes = win.GetComponentsInChildren<Transform>(true);
        // The row is injected only when the window is open, the row is absent and all three
        // template nodes are found. It then asks again to refresh the marks.
        if (nodes.Any(t => t.name == TargetRowName)) return;
        var content = nodes.FirstOrDefault(t => t.name == "Content" && t.parent?.name == "Root" && t.parent.parent?.name.StartsWith("UI_Sys_Piling_InstallWidget", StringComparison.Ordinal) == true);
        var item = nodes.FirstOrDefault(t => t.name.StartsWith("UI_Sys_Piling_InstallFilterItemWidget", StringComparison.Ordinal));
        // The title template is found by its displayed text, so a different label text leaves the
        // row out.
        var title = nodes.FirstOrDefault(t => t.name == "Name_TTxt" && t.GetComponent<TMP_Text>()?.text == "Tam.");
        if (content is null || item is null || title is null) return;
        BuildTargetRow(content, item, title);
        Send("dummy:ask");
    }

    /// <summary>
    /// Clones the title as a label and clones one filter item per TargetNames entry, spaced 273
    /// apart from -273, so three names sit at -273, 0 and 273.
    /// </summary>
    private static void BuildTargetRow(Transform content, Transform item, Transform title)
    {
        var row = new GameObject(TargetRowName, typeof(RectTransform));
        var rt = (RectTransform)row.transform;
        rt.SetParent(content, false);
        rt.anchorMin = rt.anchorMax = new(.5f, .5f);
        rt.sizeDelta = new(1260, 60); rt.anchoredPosition = new(0, -218);
        var label = UnityEngine.Object.Instantiate(title.gameObject, rt, false);
        label.name = "LansaNix_Dummy_Label";
        // Stop the copied label's language hook from overwriting its text.
        foreach (var trans in label.GetComponentsInChildren<MonoBehaviour>(true).Where(b => b.GetType().Name == "LangTransUtils_TMP")) trans.enabled = false;
        var labelRt = (RectTransform)label.transform;
        labelRt.anchorMin = labelRt.anchorMax = new(.5f, .5f); labelRt.pivot = new(0, .5f);
        labelRt.anchoredPosition = new(-613, 0); labelRt.sizeDelta = new(160, 40);
        label.GetComponent<TMP_Text>().text = "Alvo";
        for (int i = 0; i < TargetNames.Length; i++)
        {
            var copy = UnityEngine.Object.Instantiate(item.gameObject, rt, false);
            copy.name = "LansaNix_Dummy_Choice" + i;
            // Detach the copies from the list's cell recycling.
            foreach (var cell in copy.GetComponents<MonoBehaviour>().Where(b => b.GetType().Name == "LoopListCell"))
                UnityEngine.Object.Destroy(cell);
            // Strip the original click callbacks.
            foreach (var button in copy.GetComponentsInChildren<Button>(true)) button.onClick.RemoveAllListeners();
            // Disables non-Button, non-Graphic click handlers and the language hook on each copy,
            // so only TargetClick reacts.
            foreach (var trigger in copy.GetComponentsInChildren<MonoBehaviour>(true)) if (trigger is IPointerClickHandler && trigger is not Button && trigger is not Graphic || trigger.GetType().Name == "LangTransUtils_TMP") trigger.enabled = false;
            var copyRt = (RectTransform)copy.transform;
            copyRt.anchorMin = copyRt.anchorMax = new(.5f, .5f); copyRt.pivot = new(.5f, .5f);
            copyRt.anchoredPosition = new(-273 + i * 273, 0);
            foreach (var text in copy.GetComponentsInChildren<TMP_Text>(true))
            {
                text.text = TargetNames[i];
                // Widen the label so the name fits on one line.
                text.enableWordWrapping = false;
                var rect = (RectTransform)text.transform;
                // Widening to 260 shifts by grow*pivot.x to keep the left edge fixed. For width
                // 200 and pivot 0.5, the shift is 30 and the left edge stays at p-100.
                var grow = 260 - rect.sizeDelta.x;
                rect.sizeDelta = new(260, rect.sizeDelta.y);
                rect.anchoredPosition += new Vector2(grow * rect.pivot.x, 0);
            }
            var target = i;
            // Distinct avoids adding TargetClick twice when the copy root is itself a Button.
            foreach (var clickable in copy.GetComponentsInChildren<Button>(true).Select(b => b.gameObject).Append(copy).Distinct())
                clickable.AddComponent<TargetClick>().Target = target;
        }
        MarkTargets();
        Debug.Log("[LansaNix.Dummy] target row added");
    }
}
