/*
 * Handles the idle layer's server replies, the hunting-map list and store product art inside the
 * game client. IdleFirstTick is called repeatedly. Once the main HUD and _autoDal exist, it sends
 * a one-time batch of requests. After that it drives the timed sub-ticks and retries ToggleIdle
 * until AutoEnabled reports true or the try limit passes. IdleFirstApply routes each Response by
 * its kind string into state fields and painters: "first" and "hunt" arm that retry through
 * ArmHunting, and "hunts" fills _huntList, which PaintHunts sorts into the rows HuntPanel builds.
 * The offline-return state set by "offline" is shown by OfflinePanel and ended by FinishOffline,
 * which also opens a deferred class-change panel.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Obf_R;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace LansaNix.ClientHooks;
public static partial class NativeIdleShop
{
    // Entrada de teste: variável de ambiente LANSANIX_TEST_LOGIN = "usuario:senha" percorre o login.
    // Segredo fica no ambiente do shell, nunca em arquivo.
    private static bool TestLogin(UnityEngine.UI.Button enter)
    {
        // The first colon gives cut, which is -1 when the variable is unset; no colon, or a colon
        // at index 0 (an empty account), returns false before any UI search.
        var env = Environment.GetEnvironmentVariable("LANSANIX_TEST_LOGIN");
        var cut = env?.IndexOf(':') ?? -1;
        // _testLogged is set only after both fields are found, so a screen without them can be
        // retried on a later call, but a successful entry happens at most once.
        if (_testLogged || cut <= 0) return false;
        var fields = UnityEngine.Object.FindObjectsOfType<TMP_InputField>().Where(field => field.gameObject.activeInHierarchy).ToArray();
        // The password is the first active field marked as a password by content type or input
        // type; the account is the first other active field.
        var password = fields.FirstOrDefault(field => field.contentType == TMP_InputField.ContentType.Password || field.inputType == TMP_InputField.InputType.Password);
        var account = fields.FirstOrDefault(field => field != password);
        if (password == null || account == null) return false;
        _testLogged = true;
        // Only the first colon splits, so "ana:x:y" gives account "ana" and password "x:y".
        account.text = env!.Substring(0, cut);
        password.text = env.Substring(cut + 1);
        Debug.Log("[LansaNix.IdleUI] entrada de teste");
        enter.onClick.Invoke();
        return true;
    }
    private static string ScreenOf(Transform control)
    {
        // Cada tela do jogo é clonada com sufixo "Panel" (PersonalInfoPanel(Clone), LoginPanel(Clone)...).
        while (control.parent != null && !control.name.EndsWith("Panel(Clone)", StringComparison.Ordinal)) control = control.parent;
        // If no ancestor name ends that way, the loop stops at the root and the root's name is
        // returned.
        return control.name;
    }
    private static void PressOpening(UnityEngine.UI.Button button, string what)
    {
        Debug.Log("[LansaNix.IdleUI] entrada: " + what + " (" + button.name + ")");
        button.onClick.Invoke();
    }
    private static void IdleFirstTick()
    {
        // These three run before the HUD check, so the hunt map, map clock and dummy keep updating
        // outside the world too.
        HuntMapTick(); MapClockTick(); DummyTick();
        // Leaving the world clears _firstAsked, so the next entry resends the whole opening batch.
        if (GameObject.Find(MainHud) == null || _autoDal is null) { _firstAsked = false; return; }
        // Entrada no mundo: primeiro o estado do jogador, depois o resto.
        if (!_firstAsked)
        {
            _firstAsked = true;
            // "first" is queued ahead of the rest, and the early return starts the sub-ticks only
            // on the next call.
            Send("first"); Send("goals:ask"); Send("calendar:ask"); Send("support:ask"); Send("buyorders:ask"); AutoBuyRow.Start(); Send("events:ask"); Send("weekly:ask"); Send("lottery:ask");
            return;
        }
        OfflineTick(); RewardCloseTick(); VigilTick(); SignalTick(); IncomeLabelsTick(); MvpFightTick(); SealTick();
        // The retry runs only while ArmHunting has set _huntPending and its due time has passed.
        if (!_huntPending || Time.realtimeSinceStartup < _huntNextAt) return;
        // The counter is pre-incremented, so each arming calls ToggleIdle at most HuntMaxTries
        // times; if it were 3, tries 1 to 3 toggle and the fourth stops. Auto already on also
        // stops the retry.
        if (AutoEnabled() || ++_huntTries > HuntMaxTries) { _huntPending = false; return; }
        // AutoEnabled is checked again only HuntRetrySeconds after each toggle.
        _huntNextAt = Time.realtimeSinceStartup + HuntRetrySeconds;
        ToggleIdle();
    }

    private static void IdleFirstApply(Response response)
    {
        // Kinds not listed fall through without effect.
        switch (response.kind)
        {
            case "first":
                ApplyGoldenHour(response.goldenHour);
                // While an MVP fight is tracked (_mvpFightCfg nonzero), a "first" reply leaves the
                // target and hunting alone.
                if (_mvpFightCfg != 0) break;
                ClearStaleMvpTarget();
                if (!response.enterHunting) break;
                // When the player is outside a hunt and the saved hunt scene differs from the
                // current scene, travel is requested instead. For example, huntScene 12 with scene
                // 3 sends "hunt:12", and the "hunt" reply then arms hunting.
                if (!response.isHunt && response.huntScene > 0 && response.huntScene != response.scene)
                {
                    Send("hunt:" + response.huntScene); break;
                }
                // Otherwise hunting is armed with no delay.
                ArmHunting(0f);
                break;
            case "hunt":
                if (response.success)
                {
                    // A successful travel ends any MVP fight, arms hunting 3 seconds out, closes
                    // open panels and schedules the seal text, which SealTick shows after
                    // SealDelay.
                    EndMvpFight();
                    ArmHunting(3f);
                    if (_huntMode) CloseRecharge();
                    if (_mapOpen) CloseHuntMap();
                    _pendingSeal = response.seal;
                    _sealAt = Time.realtimeSinceStartup + SealDelay;
                }
                else if (_mapOpen) { VoiceClient.ShowTip(response.message ?? ""); }
                else if (_huntMode && _status != null) _status.text = response.message ?? "";
                break;
            case "mvp":
                if (!string.IsNullOrEmpty(response.message)) VoiceClient.ShowTip(response.message);
                if (!response.success) break;
                if (_mapOpen) CloseHuntMap();
                StartMvpFight(response.cfg, response.npc);
                break;
            case "mvpalive":
                // Only a death report for the fight currently tracked ends it; another cfg, or
                // alive true, is ignored.
                if (response.cfg != _mvpFightCfg || response.alive) break;
                EndMvpFight();
                if (!string.IsNullOrEmpty(response.message)) VoiceClient.ShowTip(response.message);
                break;
            case "advance":
                // During the offline-return screen the class panel is deferred through
                // _advanceWaits until FinishOffline.
                if (_offlineMode) _advanceWaits = true; else OpenChangeJob();
                break;
            case "dungeonagain":
                DungeonAgain.Offered();
                break;
            case "tip":
                if (!string.IsNullOrEmpty(response.message)) VoiceClient.ShowTip(response.message);
                break;
            case "dummy":
                DummyApply(response);
                break;
            case "dummyheroes":
                DummyHeroes(response);
                break;
            case "invite":
                InviteButton.Answer(response.success, response.url, response.message);
                break;
            case "feel":
                XpTrail.Answer(response.trail);
                // The rows are projected into two arrays in the same order, keys and on flags.
                FeelSettings.Answer(response.prefs, response.rows.Select(row => row.key).ToArray(), response.rows.Select(row => row.on).ToArray());
                break;
            case "feelsound":
                FeelSettings.PlaySound();
                break;
            case "boxes":
                BoxesAnswer(response.success);
                break;
            case "bagcounts":
                _bagBoxes = response.boxes; _bagUnknown = response.unknown;
                break;
            case "hitrecord":
                HitRecordLine.Answer(response.success, response.message);
                break;
            case "itemlink":
                ItemLinkTip.Answer(response.success, response.url, response.message);
                break;
            case "build":
                BuildButton.Exported(response.url, response.message);
                break;
            case "events":
                // The version is sent back only when EventRows.Apply returns true.
                if (response.success && EventRows.Apply(response.events, response.slots))
                    Send("events:" + response.eventsVersion);
                break;
            case "goals":
                if (response.success && IdleGoals.Apply(response.goals))
                {
                    // The follow-up sends happen only inside a successful goals apply, and each
                    // one depends on its own call returning true.
                    Send("goals");
                    if (PlayerChat.Inject()) Send("chatlog");
                    if (IdleGuide.Apply(response.guide)) Send("guide");
                }
                break;
            case "calendar":
                if (response.success && MonthCalendar.Apply(response.activity, response.name, response.intro, response.prizes)) Send("calendar");
                break;
            case "tradeavg":
                TradeGuard.Average(response.item, response.average, response.name, response.level);
                break;
            case "buyorders":
                BuyOrdersOn(response.success);
                break;
            case "restock":
                AutoBuyRow.Apply(response.success, response.on, response.step, response.steps, response.text);
                break;
            case "launch":
                ApplyLaunch(response);
                break;
            case "support":
                // Prices are refreshed only when SupportPage.Apply returns true, but the listing
                // fee is updated on any success.
                if (response.success && SupportPage.Apply(response.title, response.tierNow, response.tiers)) RefreshNativePrices();
                if (response.success) SupportPage.ListingFee(response.listingTax);
                break;
            case "retreat":
                if (!string.IsNullOrEmpty(response.message)) VoiceClient.ShowTip(response.message);
                Send("hunt:" + response.scene);
                break;
            case "loot":
                ShowLoot(response);
                break;
            case "party":
                ShowParty(response);
                break;
            case "partyitems":
                ShowPartyItems(response);
                break;
            case "partybags":
                ShowPartyBags(response);
                break;
            case "reward":
                // The reward list replaces the offline items, and RewardCloseTick uses the close
                // time set here.
                _offlineItems = response.items ?? Array.Empty<RewardLine>();
                _rewardTitle = response.message ?? "";
                ShowOfflineItems(); _rewardCloseAt = Time.realtimeSinceStartup + RewardCloseSeconds;
                break;
            case "analysis":
                ShowAnalysis(response);
                break;
            case "forge":
                ShowForge(response);
                break;
            case "forgehello":
                _forgeOn = response.success;
                break;
            case "forgeask":
                ShowForgeAsk(response);
                break;
            case "ask":
                ShowAsk(response);
                break;
            case "vigilline":
                _vigilLine = response.message ?? "";
                break;
            case "partyhp":
                PaintPartyFrames(response.heroes ?? Array.Empty<PartyHero>(), response.owed);
                break;
            case "offline":
                _offlineText = response.message ?? "";
                _offlineItems = response.items ?? Array.Empty<RewardLine>();
                _offlineCells = response.cells ?? Array.Empty<ItemCell>();
                _offlineBagFull = response.bagFull;
                // Offline mode is set and hunt mode cleared before OpenHost; if OpenHost returns
                // false, offline mode is dropped again and idle mode is kept.
                _offlineMode = true;
                _huntMode = false;
                if (OpenHost(true))
                    _idleMode = false;
                else
                    _offlineMode = false;
                break;
            case "spawns":
                // Spawn dots are drawn only for the map currently selected; replies for another
                // map are ignored.
                if (response.success && response.scene == _mapSelected) DrawSpawnDots(response.points ?? Array.Empty<int>(), response.mvps ?? Array.Empty<MvpSpot>());
                break;
            case "where":
                ShowWhere(response.name ?? "", response.maps);
                break;
            case "whereable":
                // The button is added only when the reply matches the item whose tip is open.
                if (response.success && response.item == _tipItem) AddWhereButton();
                break;
            case "hunts":
                _huntList = response.hunts ?? Array.Empty<HuntEntry>();
                _huntLevel = response.level;
                _huntScene = response.scene;
                _huntsAt = Time.realtimeSinceStartup;
                // The reply clears _busy and records _huntsAt.
                _busy = false;
                // Priority order: a pending where-target, then a map asked for by OpenHunts, then
                // a repaint of the open map, else the hunt list.
                if (_pendingWhere != 0)
                {
                    var pending = _pendingWhere; _pendingWhere = 0; _mapWanted = false;
                    _mapScrollY = 0f;
                    ShowHuntMap(pending);
                    break;
                }
                if (_mapWanted)
                {
                    _mapWanted = false;
                    _whereMaps = null;
                    // If InitialHunt returns null, this reply shows no map and paints nothing.
                    var pick = InitialHunt();
                    if (pick != null) { ShowHuntMap(pick.id); break; }
                }
                else if (_mapOpen && !_mapAttaching)
                {
                    PaintMapRows();
                    PaintMvpCards();
                }
                else if (_huntMode && _view != null) PaintHunts();
                break;
        }
    }

    // Abre o painel de troca de classe do jogo.
    private static void OpenChangeJob()
    {
        try
        {
            // The manager and its OpenPanel member are looked up through _global by name on each
            // call. The call receives the manager itself followed by two values fetched by the
            // names shown. Any exception is logged as a warning and not rethrown.
            var manager = _global?.Obf_RuA<Obf_ff>("Lua_UIManagerNewIns");
            manager?.Obf_RuA<Obf_Ef>("OpenPanel")?.Obf_HuA(new object[] { manager, _global!.Obf_LuA<object>("UILayers.TOPBAR"), _global.Obf_LuA<object>("UINames.UI_Sys_ChangeJobPanel") });
            Debug.Log("[LansaNix.IdleUI] painel de classe aberto");
        }
        catch (Exception ex) { Debug.LogWarning("[LansaNix.IdleUI] painel de classe: " + ex.Message); }
    }
    private static void SealTick()
    {
        // The pending text is shown once after _sealAt, then cleared.
        if (string.IsNullOrEmpty(_pendingSeal) || Time.realtimeSinceStartup < _sealAt) return;
        VoiceClient.ShowTip(_pendingSeal); _pendingSeal = null;
    }
    private static void ArmHunting(float delay)
    {
        // The tries are reset on every arming, so each new hunt gets the full retry count; a delay
        // of 0 lets the next IdleFirstTick toggle at once.
        _huntPending = true; _huntTries = 0;
        _huntNextAt = Time.realtimeSinceStartup + delay;
    }

    // Painel do retorno: texto, itens e botões.
    private static void OfflinePanel()
    {
        // _view must already exist; the panel's parts are parented to it.
        var root = _view!.transform;
        // Com o grid de itens, a linha "Itens" sai do texto, que fica acima dele.
        var withCells = _offlineCells.Length > 0;
        var detail = _offlineText;
        if (withCells)
        {
            // Example: "A\n\nItens: b\n\nC" loses its Itens line, which gives "A\n\n\nC"; the
            // replace then turns this into "A\n\nC".
            detail = string.Join("\n", detail.Split('\n').Where(line => !line.StartsWith("Itens: ", StringComparison.Ordinal))).Replace("\n\n\n", "\n\n");
        }
        // With the grid, the label sits higher and is shorter, with a smaller font.
        Label(root, detail, new Vector2(0, withCells ? 95 : 50), new Vector2(CardWidth, withCells ? 300 : 370), withCells ? 24 : 26, NativeIdleTheme.Ink);
        if (withCells)
        {
            var line = NativeIdleTheme.Rect(root, "OfflineCells", new Vector2(0, -120), new Vector2(CardWidth, 80));
            // At most 9 cells, 86 units apart and centred. For 3 cells, left is -86, so the cells
            // sit at -86, 0 and 86.
            var cells = _offlineCells.Take(9).ToArray();
            var left = -(cells.Length - 1) * 86 / 2f;
            for (var i = 0; i < cells.Length; i++) Cell(line, cells[i], new Vector2(left + i * 86, -40));
        }
        // The OK action leaves offline mode, closes the panel and shows the item list;
        // FinishOffline is reached later through OfflineTick.
        Action ok = () => { _offlineMode = false; CloseRecharge(); ShowOfflineItems(); };
        if (_offlineBagFull)
        {
            // Duas escolhas: abrir mochila (uiid 26) ou ver os itens.
            NativeIdleTheme.Button(root, "OfflineBag", new Vector2(-180, -205), new Vector2(320, 56), "Abrir mochila", () => { _offlineMode = false; CloseRecharge(); _offlineItems = Array.Empty<RewardLine>(); FinishOffline(); OpenFunction(26); });
            NativeIdleTheme.Button(root, "OfflineOk", new Vector2(180, -205), new Vector2(320, 56), _offlineItems.Length > 0 ? "Ver os itens" : "Continuar", ok, true);
        }
        else
            NativeIdleTheme.Button(root, "OfflineOk", new Vector2(0, -205), new Vector2(320, 56), _offlineItems.Length > 0 ? "Ver os itens" : "Continuar", ok, true);
    }

    private static void OfflineTick()
    {
        // Whenever RewardPanelClosed is true, FinishOffline runs regardless of offline mode.
        if (RewardPanelClosed())
        {
            FinishOffline();
            return;
        }
        // Otherwise the offline state ends only when it is set, nothing is waiting and _root is
        // null.
        if (!_offlineMode || _waiting || _root != null) return;
        _offlineMode = false;
        FinishOffline();
    }

    private static void FinishOffline()
    {
        // "offlinedone" goes out on every finish, but the deferred class panel opens only once per
        // "advance".
        Send("offlinedone");
        if (!_advanceWaits) return;
        _advanceWaits = false;
        OpenChangeJob();
    }

    internal static void OpenHunts()
    {
        // _mapWanted makes the coming "hunts" reply open the map instead of the list.
        _offlineMode = false; _huntMode = false; _mapWanted = true;
        _mapScrollY = 0f;
        Send("hunts");
    }

    private static void HuntPanel()
    {
        var root = _view!.transform;
        Label(root, "Escolha onde caçar. O personagem viaja e começa a lutar sozinho.", new(-130, 225), new(680, 36), 22, NativeIdleTheme.Ink);
        // The filter flips _huntAll and repaints right away; PaintHunts sets the button text.
        _huntFilter = NativeIdleTheme.Button(root, "FiltroCaca", new(345, 225), new(230, 44), "Ver todos", () => { _huntAll = !_huntAll; PaintHunts(); }, false);
        var rows = Rect(root, "RO3_HuntViewport", new(0, -15), new(940, 430));
        // A nearly transparent image gives the viewport a raycast target so the ScrollRect gets
        // drag events, and RectMask2D clips the rows.
        rows.gameObject.AddComponent<Image>().color = new(1, 1, 1, 0.01f);
        rows.gameObject.AddComponent<RectMask2D>();
        // The content is stretched along the top edge with its pivot on top, so it grows downward;
        // PaintHunts sets its height.
        _huntRows = Rect(rows, "RO3_HuntRows", Vector2.zero, new(940, 0));
        _huntRows.anchorMin = new Vector2(0, 1); _huntRows.anchorMax = new Vector2(1, 1);
        _huntRows.pivot = new Vector2(0.5f, 1);
        _huntRows.anchoredPosition = Vector2.zero;
        _huntRows.sizeDelta = new(0, 0);
        var scroll = rows.gameObject.AddComponent<ScrollRect>();
        scroll.content = _huntRows;
        scroll.viewport = rows;
        scroll.horizontal = false; scroll.vertical = true;
        scroll.movementType = ScrollRect.MovementType.Clamped;
        scroll.scrollSensitivity = 40;
        _status = Label(root, "Carregando os mapas...", new(0, -240), new(CardWidth, 30), 22, NativeIdleTheme.Ink);
        // O painel é reconstruído: as referências da tela anterior não valem mais.
        _selection = _character = null;
        _packages = null; _buy = _toggle = null; _idleState = null;
    }

    private static void PaintHunts()
    {
        if (_huntRows == null) return;
        // The old rows are destroyed before repainting.
        foreach (Transform go in _huntRows) UnityEngine.Object.Destroy(go.gameObject);
        // Sem caça ideal para o nível, mostra todas.
        var fits = _huntList.Any(hunt => hunt.fit == "ideal");
        var all = _huntAll || !fits;
        // Ideal hunts come first, then the ones closest to _huntLevel, then the lower id. At level
        // 50, typical levels 48 and 55 sort as 48 first (a gap of 2 against 5).
        var shown = _huntList.Where(hunt => all || hunt.fit == "ideal").OrderBy(hunt => hunt.fit == "ideal" ? 0 : 1).ThenBy(hunt => Math.Abs(hunt.typical - _huntLevel)).ThenBy(hunt => hunt.id).ToArray();
        // The Zeny bar is offered to every row when any hunt has zeny.
        _huntShowsZeny = _huntList.Any(hunt => hunt.zeny > 0);
        // Rows are 94 units apart with the first centred at -47, and the content height is the row
        // count times 94, so five rows give 470.
        for (var i = 0; i < shown.Length; i++) PaintHunt(shown[i], -(i * 94f) - 47f, CardHeight);
        _huntRows.sizeDelta = new(0, shown.Length * 94f);
        if (_huntFilter != null)
        {
            foreach (var label in _huntFilter.GetComponentsInChildren<TMP_Text>(true)) label.text = _huntAll ? "Só meu nível" : "Ver todos";
        }
        if (_status != null) _status.text = shown.Length + " de " + _huntList.Length + " mapas de caça · seu nível " + _huntLevel;
        if (_view != null) NativeIdleTheme.RefreshText(_view.transform);
    }

    // Barra horizontal pequena com rótulo à esquerda: XP, Drop, Moeda.

    private static void PaintBar(RectTransform row, string name, float x, int value, float y = -29, float labelWidth = 56, float width = 130)
    {
        Label(row, name, new Vector2(x + labelWidth / 2, y), new Vector2(labelWidth, 22), 16, NativeIdleTheme.Ink).alignment = TextAlignmentOptions.Left;
        // The bar is centred after the label. Its fill keeps the left edge by moving its centre
        // left by (width - fill) / 2; with width 130 and value 50, fill is 65 and the shift is
        // 32.5.
        var barX = x + labelWidth + width / 2;
        var back = Rect(row, "RO3_Bar_" + name, new Vector2(barX, y), new Vector2(width, 10)).gameObject.AddComponent<Image>();
        back.color = new(0.18f, 0.14f, 0.08f, 0.18f); back.raycastTarget = false;
        var fill = width * Mathf.Clamp(value, 0, 100) / 100f;
        // A value of 0 or below leaves only the background.
        if (fill <= 0) return;
        var bar = Rect(row, "RO3_BarFill_" + name, new Vector2(barX - (width - fill) / 2, y), new Vector2(fill, 10)).gameObject.AddComponent<Image>();
        bar.color = new(0.8f, 0.56f, 0.16f); bar.raycastTarget = false;
    }

    private static void PaintHunt(HuntEntry hunt, float y, float height)
    {
        var row = Rect(_huntRows, "RO3_Hunt_" + hunt.id, new Vector2(0, y), new Vector2(RowsWidth, height));
        row.anchorMin = row.anchorMax = new Vector2(0.5f, 1);
        row.anchoredPosition = new Vector2(0, y);
        var back = row.gameObject.AddComponent<Image>();
        back.color = hunt.id == _huntScene ? new(0.7f, 0.62f, 0.34f, 0.35f) : new(0.64f, 0.47f, 0.22f, 0.14f);
        back.raycastTarget = false;
        // Example: typical 30, min 25 and max 35 read "Nv. 30  (25-35)"; when min and max equal
        // typical, only "Nv. 30" is shown.
        var range = "Nv. " + hunt.typical + (hunt.max > hunt.typical || hunt.min < hunt.typical ? "  (" + hunt.min + "-" + hunt.max + ")" : "");
        // Any fit other than "ideal" or "perigoso" reads as Fraco, and the MVP tag needs a
        // non-empty Mvps(hunt).
        var verdict = (hunt.fit == "ideal" ? (hunt.strong >= StrongSaid ? "  ·  Ideal, com monstros fortes" : "  ·  Ideal") : hunt.fit == "perigoso" ? "  ·  Perigoso" : "  ·  Fraco") + (Mvps(hunt).Length > 0 ? "  ·  MVP" : "");
        Label(row, hunt.name + "   " + range + verdict, new(-120, 26), new(660, 32), 23, NativeIdleTheme.Ink).alignment = TextAlignmentOptions.Left;
        Label(row, string.Join(", ", (hunt.monsters ?? Array.Empty<HuntMonster>()).Select(m => m.name)), new(-120, -2), new(660, 26), 18, NativeIdleTheme.Ink).alignment = TextAlignmentOptions.Left;
        PaintBar(row, "XP", -440, hunt.xp);
        PaintBar(row, "Drop", -230, hunt.drop);
        // Coin takes precedence over zeny, and zeny is drawn only when some hunt has it.
        if (hunt.coin > 0) PaintBar(row, "Moeda", -20, hunt.coin);
        else if (_huntShowsZeny) PaintBar(row, "Zeny", -20, hunt.zeny);
        if (hunt.id == _huntScene)
        {
            Label(row, "Você está aqui", new Vector2(350, 0), new Vector2(200, 50), 22, NativeIdleTheme.Ink);
        }
        else
        {
            // The id is copied into a local so each button's lambda sends its own row's scene.
            var scene = hunt.id;
            NativeIdleTheme.Button(row, "Ir", new Vector2(350, 0), new Vector2(170, 56), "Ir", () => { if (_status != null) _status.text = "Viajando..."; Send("hunt:" + scene); }, true);
        }
    }

    private static void ApplyProductIllustration(RectTransform root, StoreOffer? offer)
    {
        // The target is the first descendant named Item_Img, or failing that the widest image of
        // at least 64 units whose sprite name starts with "item_3", not counting the added art
        // image.
        var swapped = root.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name.StartsWith("Item_Img", StringComparison.Ordinal));
        if (swapped == null)
        {
            swapped = root.GetComponentsInChildren<Image>(true)
                .Where(i => i.name != ProductArtName && (i.overrideSprite ?? i.sprite) != null && (i.overrideSprite ?? i.sprite).name.StartsWith("item_3", StringComparison.Ordinal) && i.rectTransform.rect.width >= 64)
                .OrderByDescending(i => i.rectTransform.rect.width)
                .FirstOrDefault()?.transform;
        }
        if (swapped == null) return;
        var native = swapped.Find(ProductArtName)?.GetComponent<Image>();
        Sprite? sprite = null;
        // The cache is checked first. A custom sprite is cached only when found, so a miss is
        // looked up again on the next call, and a null offer leaves the sprite null.
        if (offer != null && !StoreArt.TryGetValue(offer.id, out sprite))
        {
            sprite = TextureSwap.Custom("ro3_store_" + offer.id);
            if (sprite != null) StoreArt[offer.id] = sprite;
        }
        // With no art, the added image is hidden and the original graphics are turned back on.
        if (sprite == null)
        {
            if (native != null)
            {
                native.gameObject.SetActive(false);
                foreach (var renderer in swapped.GetComponents<Graphic>()) renderer.enabled = true;
            }
            return;
        }
        // The added image is reused when present, and the original graphics are hidden behind it.
        if (native == null) native = CreateProductImage(swapped);
        foreach (var renderer in swapped.GetComponents<Graphic>()) renderer.enabled = false;
        native.gameObject.SetActive(true);
        native.sprite = sprite; native.overrideSprite = sprite;
        native.preserveAspect = true; native.color = Color.white;
        WriteArtEvidence(offer!.id, root, swapped, native);
    }

    private static Image CreateProductImage(Transform anchor)
    {
        // The new image fills its anchor with zero offsets and keeps raycastTarget on.
        var gameObject = new GameObject(ProductArtName, typeof(RectTransform), typeof(CanvasRenderer), typeof(Image));
        gameObject.transform.SetParent(anchor, false);
        var rectangle = (RectTransform)gameObject.transform;
        rectangle.anchorMin = Vector2.zero; rectangle.anchorMax = Vector2.one;
        rectangle.offsetMin = rectangle.offsetMax = Vector2.zero;
        var image = gameObject.GetComponent<Image>(); image.raycastTarget = true;
        return image;
    }
}
