/*
 * Builds the client's native UI for the zeny buy-order market, the party (group) screens and the
 * on-HUD party frames, plus the idle toggle labels and a Portuguese number-to-words helper. Buy
 * orders live as an extra trade tab whose index `AddOrdersTab` records; `TradeTabsTick` reads that
 * index to shift the trade tab strip. `ChooseMarketMode` and `OrdersTab` reset the shared
 * `_market*` state before asking the market to render or reload. Order rows route by `_marketTab`
 * into review dialogs or input prompts that end in `SendMarket` commands. Server party responses
 * (`ShowParty`, `ShowPartyItems`, `ShowPartyBags`) set the `_party*` mode flags that `PartyPanel`
 * reads to pick which panel to draw.
 */
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace LansaNix.ClientHooks
{
    public static partial class NativeIdleShop
    {
        /// <summary>
        /// Syncs the idle status label and every TMP text under the toggle button with `_wasAuto`.
        /// The null checks let this run before either widget exists.
        /// </summary>
        static void RefreshIdle()
        {
            if (_idleState != null) _idleState.text = _wasAuto ? "Idle ativado" : "Idle desativado";
            if (_toggle != null)
                foreach (var t in _toggle.GetComponentsInChildren<TMP_Text>(true))
                    t.text = _wasAuto ? "Pausar Idle" : "Ativar Idle";
        }

        /// <summary>
        /// Only takes effect the next time `AddOrdersTab` builds the trade tabs.
        /// </summary>
        internal static void BuyOrdersOn(bool on) => _buyOrdersOn = on;

        /// <summary>
        /// Formats with digit grouping and no decimals in `ShopCulture`'s style, followed by "
        /// zeny".
        /// </summary>
        static string Zeny(long value) => value.ToString("N0", ShopCulture) + " zeny";

        /// <summary>
        /// `_ordersTradeIndex` is reset to 0 first because `TradeTabsTick` treats 0 as "no orders
        /// tab". When enabled, the tab is appended at count + 1, so three existing tabs put it at
        /// key 4. The same key is written to both `tabs` and `names` so the section and its label
        /// line up.
        /// </summary>
        static void AddOrdersTab(Obf_R.Obf_ff tabs, Obf_R.Obf_ff names)
        {
            _ordersTradeIndex = 0;
            if (!_buyOrdersOn) return;
            // The count comes from the first value returned by the global `table.count` call on
            // `tabs`, converted through `LuaPatches.ToLong`.
            _ordersTradeIndex = (int)LuaPatches.ToLong(((object[])_global.Obf_LuA<Obf_R.Obf_Ef>("table.count").Obf_HuA(tabs)).FirstOrDefault()) + 1;
            tabs.Obf_luA<long, object>(_ordersTradeIndex, OrdersTradeSection);
            names.Obf_luA<long, object>(_ordersTradeIndex, "Pedidos");
        }

        /// <summary>
        /// The tab strip's transform and its original x are cached only when a new strip is found,
        /// so the shift never accumulates across ticks. The position is written only when it is off
        /// by more than half a unit, which avoids touching the layout every tick.
        /// </summary>
        static void TradeTabsTick()
        {
            if (_tradeTabs == null || !_tradeTabs.gameObject.activeInHierarchy)
            {
                var trade = GameObject.Find("UI_Sys_TradeWindow(Clone)");
                if (trade == null || !(trade.transform.Find(TradeTabs) is RectTransform tabs))
                    return;
                if (tabs != _tradeTabs) { _tradeTabs = tabs; _tradeTabsX = tabs.anchoredPosition.x; }
            }
            var x = _tradeTabsX + (_ordersTradeIndex > 0 ? TradeTabsShift : 0f);
            var pos = _tradeTabs.anchoredPosition;
            if (Mathf.Abs(pos.x - x) > .5f) _tradeTabs.anchoredPosition = new(x, pos.y);
        }

        /// <summary>
        /// Does nothing if the mode is unchanged and data is already loaded. Otherwise it clears
        /// page, data, notice and pending review. With no view built, only that state reset
        /// happens. With a view, it redraws the navigation and the empty market, and if the market
        /// panel is shown it clears `_marketBusy` and requests fresh data.
        /// </summary>
        static void ChooseMarketMode(bool orders)
        {
            if (_ordersMode == orders && _marketData != null) return;
            _ordersMode = orders;
            _marketTab = orders ? "orders" : "browse";
            _marketPage = 0;
            _marketData = null;
            _marketNotice = "";
            _reviewAction = null;
            if (_marketView == null) return;
            if (_marketSummary != null) _marketSummary.text = orders ? "Pedidos de compra em zeny" : "Mercado RMT";
            BuildMarketNavigation();
            RenderMarket();
            if (_rmtShown)
            {
                _marketBusy = false;
                RequestMarket();
            }
        }

        /// <summary>
        /// `_orderQuery` is sent with every order tab, not only the search tab.
        /// </summary>
        static object OrdersRequest() => new { cmd = "ordercatalog", tab = _marketTab, page = _marketPage, query = _orderQuery };

        /// <summary>
        /// Buttons step left by 86 from x = 290 (290, 204, 118, …). `OrderNames` must have at least
        /// as many entries as `OrderKeys`.
        /// </summary>
        static void OrdersNavigation()
        {
            for (int i = 0; i < OrderKeys.Length; i++) NativeMarketNav(OrderKeys[i], OrderNames[i], 290 - i * 86);
        }

        /// <summary>
        /// Handles only the "ordernew" search tab and returns false for any other tab. The search
        /// text is trimmed, the cached data is dropped and the market is reopened, so the next load
        /// uses the new query.
        /// </summary>
        static bool OrdersTab(string tab)
        {
            if (tab != "ordernew") return false;
            _marketTab = tab;
            _marketPage = 0;
            _marketData = null;
            BuildMarketNavigation();
            InputPrompt("Qual item você quer comprar?", "Parte do nome, ex.: Elunium", 30, text =>
            {
                _orderQuery = text.Trim();
                _marketData = null;
                OpenMarket();
            });
            return true;
        }

        /// <summary>
        /// When there are no rows, the empty message depends on the tab: no open orders of your
        /// own, no search hits, or no open orders at all. Each row becomes a card along with its
        /// index.
        /// </summary>
        static void RenderOrders()
        {
            _marketSummary.text = Text(_marketData, "character") + " • Pedidos de compra em zeny\n" + Text(_marketData, "message");
            var rows = Rows("listings");
            if (rows.Length == 0)
                Label(_marketCards.transform, _marketTab == "ordermine" ? "Você não tem pedidos abertos.\nUse \"Buscar item\" para pedir um."
                    : _marketTab == "ordernew" ? "Nenhum item encontrado." : "Nenhum pedido aberto agora.", Vector2.zero, new(880, 120), 24, NativeIdleTheme.Ink);
            for (int i = 0; i < rows.Length; i++) NativeMarketCard(rows[i], i);
        }

        /// <summary>
        /// Your own orders open a cancel review, search results open the new-order prompt, and any
        /// other tab sells into someone else's order.
        /// </summary>
        static void OrderClick(JToken row)
        {
            if (_marketTab == "ordermine") OrderCancelReview(row);
            else if (_marketTab == "ordernew") OrderNewPrompt(row);
            else OrderSellReview(row);
        }

        /// <summary>
        /// `units` is how many free units of the item you hold; zero or less stops with a notice
        /// instead of a review. For example, 3 units at 1,500 pays 4,500. A price under 70% of the
        /// recent average adds a warning (price 650, average 1000 shows 35%), and in that case the
        /// confirm button text is changed.
        /// </summary>
        static void OrderSellReview(JToken row)
        {
            var units = Amount(row, "units");
            var price = Amount(row, "price");
            var average = Amount(row, "average");
            if (units <= 0) { _marketNotice = "Você não tem este item livre na mochila."; MarketStatus(); return; }
            var total = units * price;
            var text = $"Vender {units} × {MarketItemName(row)} para o pedido, a {Zeny(price)} cada.\n" +
                $"Você recebe {Zeny(total)} ({Words(total)} zeny) pelo Correio.\n" +
                $"Taxa de anúncio: {Amount(row, "fee").ToString("N0", ShopCulture)} Moeda Cunhada.";
            var low = average > 0 && price < average * .7;
            if (low) text += $"\nAtenção: {Percent(price, average)} abaixo da média recente ({Zeny(average)}).";
            Review("Vender para um pedido", text, () => SendMarket(new { cmd = "ordersell", id = Text(row, "id"), units = (int)units }));
            if (low) _reviewConfirmText = "Entendi, vender";
        }

        /// <summary>
        /// The refund shown is quantity × price, so 10 at 200 returns 2,000 zeny.
        /// </summary>
        static void OrderCancelReview(JToken row)
        {
            var escrow = Amount(row, "quantity") * Amount(row, "price");
            Review("Cancelar pedido", $"{MarketItemName(row)} × {Amount(row, "quantity")} a {Zeny(Amount(row, "price"))} cada.\n" +
                $"O zeny guardado, {Zeny(escrow)} ({Words(escrow)} zeny), volta pelo Correio.", () => SendMarket(new { cmd = "ordercancel", id = Text(row, "id") }));
        }

        /// <summary>
        /// Two prompts run in sequence: price, then units. Any invalid answer sets a notice and
        /// reopens the market instead of going on. Dots and spaces are removed before parsing, so
        /// "1.500" reads as 1500. `NumberStyles.None` rejects signs, commas and decimals, and the
        /// result must fall within [min, max].
        /// </summary>
        static void OrderNewPrompt(JToken row)
        {
            var min = Amount(row, "min"); var max = Amount(row, "max"); var average = Amount(row, "average");
            var name = MarketItemName(row);
            var entry = Text(row, "id");
            InputPrompt("Preço por unidade de " + name, $"De {min.ToString("N0", ShopCulture)} a {max.ToString("N0", ShopCulture)} zeny." +
                (average > 0 ? $" Média recente: {average.ToString("N0", ShopCulture)}." : ""), 12, priceText =>
            {
                if (!long.TryParse(priceText.Replace(".", "").Replace(" ", ""), NumberStyles.None, CultureInfo.InvariantCulture, out var price) || price < min || price > max)
                {
                    _marketNotice = $"O preço vai de {min.ToString("N0", ShopCulture)} a {max.ToString("N0", ShopCulture)} zeny (só números).";
                    OpenMarket();
                    return;
                }
                // Units must be a plain integer from 1 to 999.
                InputPrompt("Quantas unidades?", "De 1 a 999.", 3, amountText =>
                {
                    if (!int.TryParse(amountText, NumberStyles.None, CultureInfo.InvariantCulture, out var units) || units < 1 || units > 999)
                    {
                        _marketNotice = "Informe de 1 a 999 unidades.";
                        OpenMarket();
                        return;
                    }
                    var total = price * units;
                    var text = $"Comprar {units} × {name} a {Zeny(price)} cada.\n" +
                        $"Sai agora da carteira: {Zeny(total)} ({Words(total)} zeny).\n" +
                        "O que já estiver anunciado por esse preço ou menos é comprado na hora; o resto espera até 7 dias e, " +
                        "se não vier, volta pelo Correio.";
                    // A warning appears above 130% of the average: a price of 1400 against an
                    // average of 1000 shows 40% above, and the confirm text changes.
                    var high = average > 0 && price > average * 1.3;
                    if (high) text += $"\nAtenção: {Percent(price, average)} acima da média recente ({Zeny(average)}).";
                    // `client` is a fresh 32-hex-digit GUID each time the confirm action runs.
                    Review("Pedido de compra", text, () => SendMarket(new { cmd = "orderpost", entry, price = (int)price, units, client = Guid.NewGuid().ToString("N") }));
                    if (high) _reviewConfirmText = "Entendi, pedir";
                });
            });
        }

        /// <summary>
        /// Rounds the absolute gap as a percentage of `average`, so callers must pass a nonzero
        /// average, as both order reviews do by checking `average &gt; 0`. `Math.Round` rounds
        /// halves to even.
        /// </summary>
        static string Percent(long price, long average) =>
            Math.Round(Math.Abs(price - average) * 100.0 / average) + "%";

        /// <summary>
        /// Splits the value into trillion, billion, million and thousand groups; each group's count
        /// of 1 takes the singular form, and a single thousand is just "mil". The remainder below
        /// 1000 goes through `Small`. All parts but the last are joined with commas. The last is
        /// joined with " e " when its stored value is under 100 or a multiple of 100. For a group
        /// part that stored value is the group count, not the scaled amount: 2,000,005 gives "…
        /// milhões" and then `Small(5)` joined by " e ".
        /// </summary>
        internal static string Words(long value)
        {
            if (value == 0) return "zero";
            if (value < 0) return "menos " + Words(-value);
            var parts = new System.Collections.Generic.List<(string Text, long Value)>();
            foreach (var (unit, one, many) in new[]
            {
                (1000000000000L, "um trilhão", "trilhões"), (1000000000L, "um bilhão", "bilhões"),
                (1000000L, "um milhão", "milhões"), (1000L, "mil", "mil"),
            })
            {
                var quantity = value / unit;
                if (quantity == 0) continue;
                parts.Add((unit == 1000 ? (quantity == 1 ? "mil" : Small(quantity) + " mil") :
                    (quantity == 1 ? one : Small(quantity) + " " + many), quantity));
                value %= unit;
            }
            if (value > 0) parts.Add((Small(value), value));
            if (parts.Count == 1) return parts[0].Text;
            var last = parts[parts.Count - 1];
            return string.Join(", ", parts.Take(parts.Count - 1).Select(part => part.Text)) +
                (last.Value < 100 || last.Value % 100 == 0 ? " e " : " ") + last.Text;
        }

        /// <summary>
        /// Handles values below 1000, with exactly 100 as a special case. Hundreds, tens from 20 up
        /// and a final 1–19 index into the word tables, and the pieces are joined with " e ". So
        /// 345 uses `WordHundreds[3]`, `WordTens[4]` and `WordUnits[5]`.
        /// </summary>
        static string Small(long value)
        {
            if (value == 100) return "cem";
            var words = new System.Collections.Generic.List<string>();
            if (value >= 100)
            {
                words.Add(WordHundreds[value / 100]);
                value %= 100;
            }
            if (value >= 20)
            {
                words.Add(WordTens[value / 10]);
                value %= 10;
            }
            if (value > 0) words.Add(WordUnits[value]);
            return string.Join(" e ", words);
        }

        internal static void OpenParty() => Send("party");

        /// <summary>
        /// Each call destroys the previous frames and rebuilds them, and an empty hero list leaves
        /// none. `owed` of -1 means no footer; 0 or more adds a 30-unit footer. The 300-wide block
        /// sits 20 units from the root canvas's left edge with its top 400 units below the top. Its
        /// transparent image and button make the whole block a click target that opens the idle
        /// panel on the "grupo" tab.
        /// </summary>
        static void PaintPartyFrames(PartyHero[] heroes, long owed = -1)
        {
            if (_partyFrames != null) UnityEngine.Object.Destroy(_partyFrames.gameObject);
            _partyFrames = null;
            if (heroes.Length == 0) return;
            var hud = GameObject.Find(MainHud);
            var canvas = hud == null ? null : hud.GetComponentInParent<Canvas>()?.rootCanvas;
            if (canvas == null) return;
            var screen = canvas.GetComponent<RectTransform>();
            // If any hero carries XP (xp ≥ 0), every health bar moves up 4 units to leave room for
            // the XP bar below.
            var withXp = heroes.Any(h => h.xp >= 0);
            float footer = owed >= 0 ? 30 : 0;
            var height = MvpCardHeight * heroes.Length + footer;
            _partyFrames = Rect(canvas.transform, "RO3_PartyFrames",
                new(-screen.rect.width / 2 + 150 + 20, screen.rect.height / 2 - 400 - height / 2), new(300, height));
            _partyFrames.gameObject.AddComponent<Image>().color = new(0, 0, 0, 0);
            _partyFrames.gameObject.AddComponent<Button>().onClick.AddListener(() =>
            {
                _idleTab = "grupo";
                OpenIdle();
            });
            for (int i = 0; i < heroes.Length; i++)
            {
                var hero = heroes[i];
                // Cards stack down from the top, one `MvpCardHeight` apart. The first card is
                // centred 33 units below the block's top, half its 66-unit height.
                var y = height / 2 - 33 - i * MvpCardHeight;
                var card = NativeIdleTheme.Image(_partyFrames, "Cartao" + i, new(0, y), new(300, 66), "common_white_yuanjiao_02", new(0, 0, 0, .45f));
                card.type = Image.Type.Sliced;
                card.raycastTarget = false;
                var face = -114f;
                Piece(_partyFrames, "Fundo" + i, new(face, y), 56, "common_avatar_bg_01_npc_my", Color.white);
                // Uses a fallback avatar when the hero has no head sprite or the sprite can't be
                // found. Fallen heroes are drawn in grey.
                Piece(_partyFrames, "Rosto" + i, new(face, y), 52,
                    hero.head.Length > 0 && NativeIdleTheme.Sprite(hero.head) != null ? hero.head : "common_avatar_01",
                    hero.dead ? new Color(.45f, .45f, .45f, 1) : Color.white).preserveAspect = true;
                Piece(_partyFrames, "Aro" + i, new(face, y), 58, "common_avatar_line_01_my", Color.white);
                if (hero.level > 0)
                {
                    var level = Label(_partyFrames, hero.level.ToString(), new(face - 6, y - 22), new(56, 22), 16,
                        hero.up ? new Color(1, .84f, .29f, 1) : Color.white);
                    level.alignment = TextAlignmentOptions.Left;
                    level.fontStyle = FontStyles.Bold;
                    if (hero.up)
                        Piece(_partyFrames, "Sobe" + i, new(face + 20, y - 20), 20, "item_icon_up_00", Color.white).preserveAspect = true;
                }
                var left = face + 36;
                var barWidth = 216f;
                Label(_partyFrames, hero.dead ? hero.name + "  ·  caído" : hero.name,
                    new(left + barWidth / 2, y + MapColumnGap), new(barWidth, 26), 20, new(1, .99f, .93f, 1)).alignment = TextAlignmentOptions.Left;
                var barY = withXp ? y - 6 : y - 10;
                Bar(_partyFrames, "Vida" + i, new(left + barWidth / 2, barY), barWidth, 10,
                    hero.dead ? 0 : Mathf.Clamp01(hero.hp / 100f), new(.62f, .85f, .25f, 1));
                if (hero.xp >= 0)
                    Bar(_partyFrames, "Xp" + i, new(left + barWidth / 2, barY - 12), barWidth, 6, Mathf.Clamp01(hero.xp / 100f),
                        hero.up ? new Color(1, .84f, .29f, 1) : new Color(.35f, .65f, 1, 1));
            }
            if (owed >= 0)
                Label(_partyFrames, owed > 0 ? "XP do grupo a entregar: " + owed.ToString("N0", CultureInfo.GetCultureInfo("pt-BR")) : "XP do grupo já entregue",
                    new(0, -height / 2 + footer / 2), new(292, footer - 4), 16, new(.7f, .85f, 1, 1)).alignment = TextAlignmentOptions.Left;
        }

        /// <summary>
        /// Draws a square image with raycasts off, so clicks reach the frame's button underneath.
        /// </summary>
        static Image Piece(Transform parent, string name, Vector2 at, float size, string sprite, Color color)
        {
            var image = NativeIdleTheme.Image(parent, name, at, new(size, size), sprite, color);
            image.raycastTarget = false;
            return image;
        }

        /// <summary>
        /// The background is 4 units larger than the fill on each axis. The fill's centre is
        /// shifted left by width/2 × (1 − share) so it starts at the bar's left edge: width 216 at
        /// share .25 gives a 54-wide fill centred 81 units left. A share of zero or less draws only
        /// the background. Names starting with "Vida" get the slider fill sprite.
        /// </summary>
        static void Bar(Transform parent, string name, Vector2 at, float width, float height, float share, Color color)
        {
            var back = NativeIdleTheme.Image(parent, name + "Fundo", at, new(width + 4, height + 4), "main_slider_bg", Color.white);
            back.type = Image.Type.Sliced;
            back.raycastTarget = false;
            if (share <= 0) return;
            var life = name.StartsWith("Vida", StringComparison.Ordinal);
            var fill = NativeIdleTheme.Image(parent, name, new(at.x - width / 2 * (1 - share), at.y), new(width * share, height),
                life ? "main_slider_fill1" : "common_white_fangkuai_00", color);
            fill.type = Image.Type.Sliced;
            fill.raycastTarget = false;
        }

        /// <summary>
        /// A null hero list is stored as empty. The map is closed and the other idle modes are
        /// cleared before the host opens in party mode. If `OpenHost` fails, `_partyMode` is turned
        /// back off.
        /// </summary>
        static void ShowParty(Response response)
        {
            _partyHeroes = response.heroes ?? Array.Empty<PartyHero>();
            _partyMax = response.max;
            _partyShare = response.xpShare;
            _partyBags = response.bags;
            _partyDirect = response.direct;
            _partyBagsMode = false;
            if (_mapOpen) CloseHuntMap();
            _offlineMode = false;
            _huntMode = false;
            _lootMode = false;
            _partyMode = true;
            _partyItemsMode = false;
            if (_root != null) CloseRecharge();
            if (OpenHost(true, false, false))
            {
                _idleMode = false;
                return;
            }
            _partyMode = false;
        }

        /// <summary>
        /// Stores one hero's bag page and switches to the items sub-panel, with the same rollback
        /// if the host does not open.
        /// </summary>
        static void ShowPartyItems(Response response)
        {
            _partyHero = response.hero;
            _partyHeroName = response.heroName ?? "";
            _partyPage = response.page;
            _partyPages = response.pages;
            _partyBag = response.bag ?? Array.Empty<PartyItem>();
            _partyMode = true;
            _partyItemsMode = true;
            _partyBagsMode = false;
            if (_root != null) CloseRecharge();
            if (OpenHost(true, false, false))
            {
                _idleMode = false;
                return;
            }
            _partyMode = false;
        }

        /// <summary>
        /// Item rows step down 56 units from y = 130. A quality outside `QualityWords` shows no
        /// quality text. Each send command includes the current page so the reply can redraw the
        /// same page. `guid` is copied per row so each button sends its own item.
        /// </summary>
        static void PartyItemsPanel()
        {
            var root = _view.transform;
            Label(root, "Enviar para " + _partyHeroName, new(0, 225), new(RowsWidth, 40), MvpNoteHeight, NativeIdleTheme.Ink);
            Label(root, "O item vai como está para o Correio do personagem. Item preso ou com cadeado não sai.",
                new(0, 182), new(RowsWidth, 36), 21, NativeIdleTheme.Ink);
            if (_partyBag.Length == 0)
                Label(root, "Nada para enviar nesta mochila.", new(0, 60), new(860, 50), 24, NativeIdleTheme.Ink);
            for (int i = 0; i < _partyBag.Length; i++)
            {
                var item = _partyBag[i];
                float y = 130 - i * 56;
                var quality = item.quality >= 0 && item.quality < QualityWords.Length ? QualityWords[item.quality] : "";
                Label(root, item.name + (item.count > 1 ? " x" + item.count : "") + (quality.Length > 0 ? "  ·  " + quality : ""),
                    new(-150, y), new(620, 46), 22, NativeIdleTheme.Ink).alignment = TextAlignmentOptions.Left;
                var guid = item.guid;
                NativeIdleTheme.Button(root, "Dar" + guid, new(320, y), new(200, 46), "Enviar",
                    new Action(() => Send($"party:give:{_partyHero}:{guid}:{_partyPage}")), false);
            }
            // Previous and next buttons appear only while a page exists in that direction.
            if (_partyPage > 0)
                NativeIdleTheme.Button(root, "PartyAntes", new(-340, -235), new(180, 52), "Anterior",
                    new Action(() => Send($"party:items:{_partyHero}:{_partyPage - 1}")), false);
            if (_partyPage + 1 < _partyPages)
                NativeIdleTheme.Button(root, "PartyDepois", new(340, -235), new(180, 52), "Próxima",
                    new Action(() => Send($"party:items:{_partyHero}:{_partyPage + 1}")), false);
            NativeIdleTheme.Button(root, "PartyVoltar", new(0, -235), new(320, 52), "Voltar ao grupo", new Action(OpenParty), false);
        }

        /// <summary>
        /// Draws bags mode first, then the items panel, then bag cards when `_partyBags` is set,
        /// and only otherwise the hero list. At most five heroes get rows, and heroes that aren't
        /// ready get no buttons. The call/dismiss button follows `inGroup`, captured per row along
        /// with `id`. Close clears party mode before `CloseRecharge`.
        /// </summary>
        static void PartyPanel()
        {
            if (_partyBagsMode) { BagsPanel(0, 0); return; }
            if (_partyItemsMode) { PartyItemsPanel(); return; }
            if (_partyBags) { PartyCards(true, _partyDirect); return; }
            var root = _view.transform;
            var inGroup = _partyHeroes.Count(h => h.inGroup);
            Label(root, $"Companheiros: {inGroup} de {_partyMax}", new(0, 225), new(RowsWidth, 40), MvpNoteHeight, NativeIdleTheme.Ink);
            Label(root, $"Os outros personagens da conta caçam junto. Cada um do grupo recebe {_partyShare}% do XP de cada monstro, pelo Correio, e o saque vem para a sua mochila.",
                new(0, 170), new(RowsWidth, 60), 21, NativeIdleTheme.Ink);
            if (_partyHeroes.Length == 0)
                Label(root, "Esta conta só tem este personagem. Crie outro na tela de personagens para ele caçar junto.",
                    new(0, 40), new(860, 80), 24, NativeIdleTheme.Ink);
            for (int i = 0; i < _partyHeroes.Length && i < 5; i++)
            {
                var hero = _partyHeroes[i];
                float y = 100 - i * 62;
                Label(root, Describe(hero), new(-150, y), new(620, 54), 21, NativeIdleTheme.Ink).alignment = TextAlignmentOptions.Left;
                if (!hero.ready) continue;
                var id = hero.id;
                var leaving = hero.inGroup;
                NativeIdleTheme.Button(root, "Party" + id, new(210, y), new(180, 50), leaving ? "Dispensar" : "Chamar",
                    new Action(() => Send("party:" + (leaving ? "remove" : "add") + ":" + id)), !leaving);
                NativeIdleTheme.Button(root, "PartyDar" + id, new(390, y), new(160, 50), "Enviar item",
                    new Action(() => Send($"party:items:{id}:0")), false);
            }
            NativeIdleTheme.Button(root, "PartyFechar", new(0, -235), new(320, 52), "Fechar", new Action(() =>
            {
                _partyMode = false;
                CloseRecharge();
            }), false);
        }

        /// <summary>
        /// Checks run in order: not ready, then fallen in the group, then health above zero in the
        /// group. Everyone else gets the age of their stored state, with `takenDays` of 0 shown as
        /// "last time".
        /// </summary>
        static string Describe(PartyHero hero)
        {
            var line = hero.name + "  ·  " + hero.job + "  ·  Nv. " + hero.level + (hero.healer ? "  ·  cura" : "");
            if (!hero.ready) return line + "\nEntre uma vez com ele para poder vir junto.";
            if (hero.inGroup && hero.dead) return line + "\nCaído: volta em instantes.";
            if (hero.inGroup && hero.hp > 0) return line + "\nVida " + hero.hp + "%";
            return line + "\n" + (hero.takenDays > 0 ? $"Como estava há {hero.takenDays} dia(s)" : "Como estava da última vez");
        }

        /// <summary>
        /// A non-empty argument is sent as-is after "party:". An empty one just opens the party
        /// screen.
        /// </summary>
        internal static void DiagnoseParty(string argument)
        {
            if (argument.Length > 0)
            {
                Send("party:" + argument);
                return;
            }
            OpenParty();
        }

        /// <summary>
        /// A failed reply only shows its message as a tip, if there is one. When the bags of the
        /// same hero are already on screen, the panel is rebuilt in place. Both lists' y positions
        /// are read before the children are destroyed and passed back to `BagsPanel`, which keeps
        /// their scroll. Otherwise it switches into bags mode like `ShowParty`, and both flags are
        /// reset if the host fails to open.
        /// </summary>
        static void ShowPartyBags(Response response)
        {
            if (!response.success)
            {
                if (!string.IsNullOrEmpty(response.message)) VoiceClient.ShowTip(response.message);
                return;
            }
            var refresh = _partyBagsMode && _partyMode && _view != null && _bagsHero == response.hero;
            _bags = response;
            _bagsHero = response.hero;
            if (refresh)
            {
                var mine = _bagsMine != null ? _bagsMine.anchoredPosition.y : 0f;
                var his = _bagsHis != null ? _bagsHis.anchoredPosition.y : 0f;
                foreach (Transform child in _view.transform) UnityEngine.Object.Destroy(child.gameObject);
                BagsPanel(mine, his);
                return;
            }
            _partyMode = true;
            _partyItemsMode = false;
            _partyBagsMode = true;
            if (_mapOpen) CloseHuntMap();
            _offlineMode = false;
            _huntMode = false;
            _lootMode = false;
            if (_root != null) CloseRecharge();
            if (OpenHost(true, false, false))
            {
                _idleMode = false;
                return;
            }
            _partyMode = _partyBagsMode = false;
        }

        /// <summary>
        /// Returns "" for a null array or one with fewer than four entries. Otherwise it shows
        /// items as room[0]/room[1] and equipment as room[2]/room[3].
        /// </summary>
        static string Room(int[] room)
        {
            if (room == null || room.Length < 4) return "";
            return $"Itens {room[0]}/{room[1]}  ·  Equip. {room[2]}/{room[3]}";
        }
    }
}
