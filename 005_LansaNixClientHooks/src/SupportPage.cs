/*
 * Switches the cards screen between the game's monthly cards and a three-tier support page, and
 * shrinks overflowing Latin-text labels to fit. SupportPage keeps all its state in static fields:
 * Apply loads the tiers, Toggle flips Showing, and PageFor resets it. DressHeading, DressNative
 * and SwitchButton then rebuild or restore the screen from that state. Every native node they
 * hide, move or retext is recorded in _hidden, _homes or _texts, so it can be put back when the
 * cards return. TextFit queues labels through Touch and measures them in Tick, once per frame,
 * switching on auto-sizing only for labels that break a word or overflow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obf_R;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace LansaNix.ClientHooks
{
    // A second page on the cards screen: "Apoio", three support tiers bought through Pix, switched to by a button beside the heading.

    internal static class SupportPage
    {
        /// <summary>
        /// True while the support tiers replace the cards; only Toggle sets it true, and PageFor
        /// clears it.
        /// </summary>
        internal static bool Showing { get; private set; }

        /// <summary>
        /// Native card parts that DressCard deactivates while a tier is drawn; for native cards,
        /// Undress reactivates them.
        /// </summary>
        static readonly string[] Hidden =
        {
            "Pic_BuyRwardList", "Pic_Buy_Title", "Pic_DayReward_Title",
            "Pan_Total", "RemainTime_RTransform"
        };

        /// <summary>
        /// Names of nodes this class creates, looked up with Find so they are reused or destroyed
        /// instead of duplicated.
        /// </summary>
        const string Lines = "RO3_SupportLines";
        const string Icons = "RO3_SupportIcons";
        static readonly Color Ink = new Color(0.28f, 0.20f, 0.09f, 1f);

        /// <summary>
        /// One tier's data; string and array fields start empty so DressCard can test end.Length
        /// and join lines without a null check.
        /// </summary>
        [Serializable]
        public sealed class Tier
        {
            public int tier;
            public string name = "";
            public int cents;
            public int days;
            /// <summary>
            /// When non-empty the card shows "Até" over the first space-separated word; for end "a
            /// b" the word shown is "a".
            /// </summary>
            public string end = "";
            /// <summary>
            /// Any positive value switches the card to the icon layout drawn by IconCard.
            /// </summary>
            public int hours;
            public int xp;
            public int drop;
            public int coin;
            public int bagEquip;
            public int bagItems;
            public int market;
            public bool autoBuy;
            public string[] lines = Array.Empty<string>();
            public string[] more = Array.Empty<string>();
        }

        static Tier[] _tiers = Array.Empty<Tier>();
        static int _current;
        static string _title = "Apoio";

        /// <summary>
        /// The page is offered only with exactly three tiers, which Apply enforces by keeping the
        /// old array otherwise.
        /// </summary>
        internal static bool Wanted { get { return _tiers.Length == 3; } }

        /// <summary>
        /// Returns false and leaves all state untouched unless exactly three tiers arrive; the
        /// array is kept as passed, and current is compared against each Tier.tier to draw the
        /// current-tier marker.
        /// </summary>
        internal static bool Apply(string title, int current, Tier[] tiers)
        {
            if (tiers == null || tiers.Length != 3) return false;
            _title = string.IsNullOrEmpty(title) ? "Apoio" : title;
            _current = current;
            _tiers = tiers;
            UnityEngine.Debug.Log("[LansaNix.Support] tiers in (" + string.Join(", ", tiers.Select(t => t.name)) + "), current " + current);
            return true;
        }

        // The listing fees are read from the game's table once; a positive value caps them, otherwise the table's own figure is restored.

        static readonly string[] FeeKeys = { "ShelvesTaxation_Miao", "ShelvesTaxation_Zeny" };
        /// <summary>
        /// The first value read for each key, so later calls cap against the table's own figure
        /// rather than an already capped one.
        /// </summary>
        static readonly Dictionary<string, long> _tableFees = new Dictionary<string, long>();

        /// <summary>
        /// With a table value of 500, basisPoints 300 writes 300, 800 writes 500 (Math.Min never
        /// raises it), and 0 restores 500. A key absent on the first read is skipped and retried on
        /// the next call.
        /// </summary>
        internal static void ListingFee(int basisPoints)
        {
            var config = PassChallenges.Global?.Obf_LuA<Obf_ff>("package.loaded")?.Obf_RuA<Obf_ff>("publicparamconfig");
            if (config == null)
            {
                // Fallback lookup by calling "require" with the table name, taking its first
                // result when it is of the expected type.
                var loaded = PassChallenges.Global?.Obf_LuA<Obf_Ef>("require")?.Obf_HuA("publicparamconfig");
                if (loaded != null && loaded.Length > 0) config = loaded[0] as Obf_ff;
            }
            if (config == null) { UnityEngine.Debug.Log("[LansaNix.Support] listing fee: publicparamconfig not loaded"); return; }
            foreach (var key in FeeKeys)
            {
                if (!_tableFees.ContainsKey(key))
                {
                    // Keys the table does not hold are left alone and not cached.
                    if (config.Obf_RuA<object>(key) == null) continue;
                    _tableFees[key] = Convert.ToInt64(config.Obf_RuA<object>(key));
                }
                var native = _tableFees[key];
                PassChallenges.RawSet(config, key, basisPoints > 0 ? Math.Min(native, basisPoints) : native);
            }
            UnityEngine.Debug.Log("[LansaNix.Support] listing fee " + string.Join(", ", FeeKeys.Select(k => k + "=" + config.Obf_RuA<object>(k))));
        }

        /// <summary>
        /// Passes the activity through unchanged and resets the screen to the cards, so a reopened
        /// screen never starts on the support page.
        /// </summary>
        internal static object PageFor(object activity)
        {
            Showing = false;
            return activity;
        }

        /// <summary>
        /// Does nothing unless three tiers are loaded; after flipping Showing it asks
        /// NativeIdleShop.RedressMonthly to redraw the screen.
        /// </summary>
        internal static void Toggle()
        {
            if (!Wanted) return;
            Showing = !Showing;
            UnityEngine.Debug.Log("[LansaNix.Support] page shows " + (Showing ? "the Apoio" : "the cards"));
            NativeIdleShop.RedressMonthly();
        }

        /// <summary>
        /// Matches on each Tier's own tier number, not its array index; returns null when none
        /// matches, and every caller then stops.
        /// </summary>
        static Tier TierOf(int tier) { return _tiers.FirstOrDefault(t => t.tier == tier); }

        internal static string Title(string cards) { return Showing ? _title : cards; }

        // The third card, placed to the left of the two native ones.

        const string Bronze = "RO3_SupportBronze";
        const string Switch = "RO3_SupportSwitch";
        const string BronzeClick = "RO3_SupportBronzeClick";

        /// <summary>
        /// Off the support page, the bronze clone is destroyed and both native cards go back to the
        /// place and scale saved by Place. On it, the left card must exist, because the clone is
        /// copied from it.
        /// </summary>
        internal static void DressHeading(RectTransform page)
        {
            if (page == null) return;
            var left = Find(page, "MonthCardItem_Normal_RTransform");
            var right = Find(page, "MonthCardItem_Special_RTransform");
            var middle = Find(page, Bronze);
            if (!Showing)
            {
                // Destroy only takes effect at the end of the frame, so the clone is deactivated
                // first to vanish at once.
                if (middle != null) { middle.gameObject.SetActive(false); UnityEngine.Object.Destroy(middle.gameObject); }
                Home(left);
                Home(right);
                return;
            }
            if (left==null) return;

            // Cloned from the left card, with a transparent click area of its own laid over its hover panel.

            if (middle == null)
            {
                // Passing false keeps the copy's local layout under the same parent as the left
                // card.
                var host = UnityEngine.Object.Instantiate(left.gameObject, left.parent, false);
                host.name = Bronze;
                middle = host.transform;
                // Falls back to the clone's root when it has no hover panel.
                var hover = Find(middle, "Pan_Hover") ?? middle;

                // A fully stretched, fully transparent Image still receives raycasts, so this area
                // catches clicks over the whole panel and buys tier 1.
                var hit = new GameObject(BronzeClick, typeof(RectTransform), typeof(Image), typeof(Button));
                hit.transform.SetParent(hover, false);
                var click = (RectTransform)hit.transform;
                click.anchorMin = Vector2.zero; click.anchorMax = Vector2.one;
                click.offsetMin = click.offsetMax = Vector2.zero;
                hit.GetComponent<Image>().color = new Color(0, 0, 0, 0);
                // The tint loop skips this area by name. Each other graphic keeps its alpha while
                // its colour is multiplied, so white becomes (0.92, 0.72, 0.50).
                hit.GetComponent<Button>().onClick.AddListener(() => Buy(1));

                // Each graphic is tinted on its own; the labels keep their colour.
                foreach (var g in middle.GetComponentsInChildren<Graphic>(true).Where(g => !(g is TMP_Text) && g.name != BronzeClick))
                    g.color = new Color(g.color.r * 0.92f, g.color.g * 0.72f, g.color.b * 0.50f, g.color.a);
            }
            // Only x changes, so the three cards keep their rows and sit 760 units apart at 0.82
            // scale, with the clone on the left.
            Place(left, 0, 0.82f);
            Place(right, 760, 0.82f);
            Place(middle, -760, 0.82f);
            DressCard(middle, 1);
        }

        /// <summary>
        /// Hides an existing button when three tiers are not loaded. The heading is found by exact
        /// text match with title, so title must be the text currently on the label.
        /// </summary>
        internal static void SwitchButton(RectTransform page, string title)
        {
            if (page == null) return;
            var old = Find(page, Switch);
            if (!Wanted) { if (old != null) old.gameObject.SetActive(false); return; }

            // Placed beside the heading's right edge.

            var label = page.GetComponentsInChildren<TMP_Text>(true).FirstOrDefault(t => t.text == title);
            if (label == null) { UnityEngine.Debug.Log("[LansaNix.Support] no title label '" + title + "'"); return; }
            if (old == null)
            {
                var b = NativeIdleTheme.Button(label.transform.parent, Switch, Vector2.zero, new Vector2(250, 66), "", Toggle, true);
                old = b.transform;
                // ignoreLayout stops a layout group on the heading's parent from repositioning the
                // button.
                old.gameObject.AddComponent<LayoutElement>().ignoreLayout = true;
            }
            old.gameObject.SetActive(true);
            var pill = (RectTransform)old; var heading = label.rectTransform;
            pill.anchorMin = pill.anchorMax = heading.anchorMin;
            // The first two terms move from the heading's pivot to its centre, and the rest
            // reaches the right edge of the visible text plus 170. For width 600, pivot 0.5 and
            // preferred width 300: 0 + 150 + 170 = 320.
            pill.anchoredPosition = heading.anchoredPosition +
                new Vector2((1 - heading.pivot.x) * heading.rect.width - heading.rect.width / 2 + Mathf.Min(label.preferredWidth, heading.rect.width) / 2 + 170, 0);
            var l = old.GetComponentInChildren<TMP_Text>(true);
            if (l != null) { l.text = Showing ? "Ver cartões" : "Ver " + _title; l.enableAutoSizing = true; l.fontSizeMin = 18; l.fontSizeMax = 30; }
        }

        /// <summary>
        /// The first position and scale seen for each native card, recorded before it is moved; the
        /// bronze clone is never recorded.
        /// </summary>
        static readonly Dictionary<UnityEngine.Transform, (Vector2 at, Vector3 scale)> _homes = new Dictionary<UnityEngine.Transform, (Vector2, Vector3)>();
        static void Place(Transform card, float x, float scale)
        {
            var r = card as RectTransform; if (r == null) return;
            if (!_homes.ContainsKey(r) && r.name != Bronze) _homes[r] = (r.anchoredPosition, r.localScale);
            var at = r.anchoredPosition; at.x = x; r.anchoredPosition = at;
            r.localScale = new Vector3(scale, scale, 1);
        }
        /// <summary>
        /// Cards that Place never moved have no saved entry and are left as they are.
        /// </summary>
        static void Home(Transform card)
        {
            var r = card as RectTransform;
            if (r != null && _homes.TryGetValue(r, out var h)) { r.anchoredPosition = h.at; r.localScale = h.scale; }
        }

        /// <summary>
        /// A card counts as the Special one by its own name or an ancestor's, and then draws tier
        /// 3; any other card draws tier 2.
        /// </summary>
        internal static void DressNative(RectTransform card)
        {
            if (card == null) return;
            if (!Showing) { Undress(card); return; }
            var named = card.name.Contains("Special") || HasParentNamed(card, "MonthCardItem_Special_RTransform");
            DressCard(card, named ? 3 : 2);
        }

        /// <summary>
        /// Uses the same Special test as DressNative; a null card is treated as tier 2.
        /// </summary>
        internal static int TierOfCard(RectTransform card)
        {
            if (card != null && (card.name.Contains("Special") || HasParentNamed(card, "MonthCardItem_Special_RTransform"))) return 3;
            return 2;
        }

        /// <summary>
        /// The walk starts at t itself, so a node carrying the name matches too.
        /// </summary>
        static bool HasParentNamed(Transform t, string name)
        {
            for (var p = t; p != null; p = p.parent) if (p.name == name) return true;
            return false;
        }

        /// <summary>
        /// Original text of native labels overwritten by Set with keep, restored and removed by
        /// Undress.
        /// </summary>
        static readonly Dictionary<TMP_Text, string> _texts = new Dictionary<TMP_Text, string>();

        /// <summary>
        /// Draws the given tier on a card and does nothing if that tier is not loaded. Hidden parts
        /// of the clone are not recorded, since the clone is destroyed rather than undressed.
        /// </summary>
        static void DressCard(Transform card, int tier)
        {
            var info = TierOf(tier);
            if (info == null) return;
            foreach (var h in Hidden)
            {
                var n = Find(card, h);
                if (n != null && n.gameObject.activeSelf) { if (card.name != Bronze) _hidden.Add(n); n.gameObject.SetActive(false); }
            }

            var art = card.GetComponentsInChildren<Image>(true).FirstOrDefault(i => i.name == "Title_Img");
            if (art != null) NativeIdleShop.SupportTitle(art, info.name);

            var price = card.GetComponentsInChildren<TMP_Text>(true).FirstOrDefault(t => t.name == "Price_TTxt");
            if (price != null) { price.text = NativeIdleShop.SupportMoney(info.cents); NativeIdleShop.SupportPrice(price); }
            foreach (var u in card.GetComponentsInChildren<TMP_Text>(true).Where(t => t.name == "Symbol_TTxt")) u.text = "";

            // Rebate_TTxt holds the number and RebateNum_TTxt the word under it; a dated tier shows its end date instead.

            var dated = info.end.Length > 0;
            // keep is passed only for native cards, whose original text Undress must restore.
            Set(card, "Rebate_TTxt", dated ? "Até" : info.days.ToString(), card.name != Bronze);
            Set(card, "RebateNum_TTxt", dated ? info.end.Split(' ')[0] : "dias", card.name != Bronze);

            // Reuses the lines label by name, otherwise creates it under the card's "Root" node,
            // or the card itself.
            var host = Find(card, Lines)?.GetComponent<TMP_Text>();
            if (host == null) host = NativeIdleTheme.Label(card.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == "Root") ?? card, "", new Vector2(0, 10), new Vector2(310, 420), 25, Ink);
            host.name = Lines;

            // A tier with offline hours is drawn as icons instead of text lines.
            if (info.hours > 0) { host.gameObject.SetActive(false); IconCard(card, info, tier); return; }
            // From here the tier is drawn as text lines, with the icon layout already ruled out.
            host.gameObject.SetActive(true);

            // The tier 3 card gets a smaller box set lower, at (285, 380) and 20 below centre.
            host.rectTransform.anchoredPosition = tier == 3 ? new Vector2(0, -20) : new Vector2(0, 10);
            host.rectTransform.sizeDelta = tier == 3 ? new Vector2(285, 380) : new Vector2(310, 420);

            host.text = string.Join("\n", info.lines) + (tier == _current ? "\n\n<b>Seu degrau atual</b>" : "");
            host.color = Ink; host.alignment = TextAlignmentOptions.Center;
            host.enableAutoSizing = true; host.fontSizeMin = 18; host.fontSizeMax = 26; host.enableWordWrapping = true;
            NativeIdleTheme.RefreshText(host.transform);
        }

        /// <summary>
        /// Rebuilds the icon box from scratch on each call. Rows are offsets from rowOne 150: hours
        /// at 150, caption 122, first band 84, first icon row 24, second band -56, second icon row
        /// -116, and the marker at -195.
        /// </summary>
        static void IconCard(Transform card, Tier info, int tier)
        {
            var root = card.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == "Root") ?? card;
            var own = root.Find(Icons);
            if (own != null) UnityEngine.Object.Destroy(own.gameObject);
            var box = NativeIdleTheme.Rect(root, Icons, new Vector2(0, tier == 3 ? -20 : 10), new Vector2(290, 400));
            const float rowOne = 150;

            var clock = NativeIdleTheme.Image(box, "Relogio", new Vector2(-46, rowOne), new Vector2(38, 38), "common_icon_time", Ink);
            clock.raycastTarget = false;
            Text(box, "<b>" + info.hours + " h</b>", new Vector2(14, rowOne), new Vector2(80, 34), 26, TextAlignmentOptions.Left);
            Text(box, "com o jogo fechado", new Vector2(0, rowOne - 28), new Vector2(240, 22), 16, TextAlignmentOptions.Center);

            Pill(box, "Na caça", rowOne - 66);
            Three(box, rowOne - 126,
                ("item_100", "+" + info.xp + "%", "XP", false),
                ("card_dropitem", "+" + info.drop + "%", "Drop", false),
                ("item_2", "+" + info.coin + "%", "Moeda", false));

            Pill(box, "Conforto", rowOne - 206);
            // The bag cell shows both bag fields summed, so 10 and 20 show "+30".
            Three(box, rowOne - 266,
                ("npcdialog_icon_bag", "+" + (info.bagEquip + info.bagItems), "Mochila", false),
                ("main_icon_trade", "+" + info.market, "Vagas", true),
                ("item_1000000", info.autoBuy ? "Auto" : "—", "Poção", false));

            if (tier == _current) Text(box, "<b>Seu degrau atual</b>", new Vector2(0, rowOne - 345), new Vector2(280, 30), 20, TextAlignmentOptions.Center);

            // The longer text opens from an info button in the corner.
            if (info.more.Length != 0)
            {
                var text = string.Join("\n", info.more);
                var btn = NativeIdleTheme.Image(box, "Info", new Vector2(112, rowOne), new Vector2(36, 36), "common_btn_info", Color.white);
                btn.raycastTarget = true;
                // The lambda captures text and info, so the tip shows this call's tier even after
                // later redraws.
                btn.gameObject.AddComponent<Button>().onClick.AddListener(() => NativeIdleShop.SupportTip(info.name + ":\n" + text));
            }
            NativeIdleTheme.RefreshText(box);
        }

        static void Pill(Transform box, string text, float y)
        {
            // A sliced rounded image behind a bold label; raycasts are off so it never blocks
            // clicks.
            var pill = NativeIdleTheme.Image(box, "Faixa", new Vector2(0, y), new Vector2(200, 30), "common_white_yuanjiao_02", new Color(0.45f, 0.32f, 0.15f, 0.30f));
            pill.type = Image.Type.Sliced; pill.raycastTarget = false;
            Text(box, text, new Vector2(0, y), new Vector2(200, 30), 19, TextAlignmentOptions.Center).fontStyle = FontStyles.Bold;
        }

        /// <summary>
        /// Cell x is (i - 1) * 92, giving -92, 0 and 92 for three cells. The icon sits 14 above y,
        /// the value 22 below and the title 42 below. A missing sprite drops only the icon, not the
        /// texts.
        /// </summary>
        static void Three(Transform box, float y, params (string icon, string value, string title, bool ink)[] cells)
        {
            for (int i = 0; i < cells.Length; i++)
            {
                float x = (i - 1) * 92;
                if (NativeIdleTheme.Sprite(cells[i].icon) != null)
                {
                    // Inked icons and the bag are drawn larger.
                    bool massive = cells[i].ink || cells[i].icon == "npcdialog_icon_bag";
                    var img = NativeIdleTheme.Image(box, "Icone", new Vector2(x, y + 14), massive ? new Vector2(70, 70) : new Vector2(52, 52), cells[i].icon, cells[i].ink ? Ink : Color.white);
                    img.preserveAspect = true;
                    img.raycastTarget = false;
                }
                Text(box, "<b>" + cells[i].value + "</b>", new Vector2(x, y - 22), new Vector2(90, 24), 19, TextAlignmentOptions.Center);
                Text(box, cells[i].title, new Vector2(x, y - 42), new Vector2(90, 20), 15, TextAlignmentOptions.Center);
            }
        }

        /// <summary>
        /// Shared label setup: rich text is on so the &lt;b&gt; tags render, and wrapping is off so
        /// each value stays on one line.
        /// </summary>
        static TMP_Text Text(Transform box, string text, Vector2 at, Vector2 size, float fontSize, TextAlignmentOptions alignment)
        {
            var t = NativeIdleTheme.Label(box, text, at, size, fontSize, Ink);
            t.alignment = alignment;
            t.enableWordWrapping = false;
            t.richText = true;
            return t;
        }

        /// <summary>
        /// Native nodes DressCard deactivated; Undress reactivates those under the card it
        /// restores.
        /// </summary>
        static readonly HashSet<Transform> _hidden = new HashSet<Transform>();
        /// <summary>
        /// Restores only what belongs to this card, hides its lines label and destroys its icon
        /// box. ToList copies each query so entries can be removed from the collection being read.
        /// </summary>
        static void Undress(Transform card)
        {
            foreach (var n in _hidden.Where(n => n != null && n.IsChildOf(card)).ToList()) { n.gameObject.SetActive(true); _hidden.Remove(n); }
            foreach (var kv in _texts.Where(k => k.Key != null && k.Key.transform.IsChildOf(card)).ToList()) { kv.Key.text = kv.Value; _texts.Remove(kv.Key); }
            var l = Find(card, Lines);
            if (l != null) l.gameObject.SetActive(false);
            var bag = Find(card, Icons);
            if (bag != null) UnityEngine.Object.Destroy(bag.gameObject);
        }

        /// <summary>
        /// With keep, only the first original text is stored, so repeated redraws never overwrite
        /// it with tier text.
        /// </summary>
        static void Set(Transform root, string name, string text, bool keep = false)
        {
            var name_ = Find(root, name);
            var t = name_?.GetComponent<TMP_Text>(); if (t == null) return;
            if (keep && !_texts.ContainsKey(t)) _texts[t] = t.text;
            t.text = text;
        }

        /// <summary>
        /// Refuses a missing tier or a price of zero or less. Otherwise it asks for confirmation
        /// with the first three lines, and the action string carries the tier, a fresh nonce and
        /// the price in cents.
        /// </summary>
        internal static void Buy(int tier)
        {
            var info = TierOf(tier);
            if (info == null || info.cents <= 0) { NativeIdleShop.SupportTip("O Apoio ainda não está à venda."); return; }
            var nonce = NativeIdleShop.SupportNonce();
            NativeIdleShop.SupportAsk(info.name,
                $"{info.name} por {info.days} dias: {NativeIdleShop.SupportMoney(info.cents)} pelo Pix, sem cobrança automática.\n" +
                string.Join("\n", info.lines.Take(3)),
                "Pagar", $"support:buy:{tier}:{nonce}:{info.cents}");
        }


        /// <summary>
        /// Searches the root and all descendants, inactive ones included, and returns the first
        /// match by name.
        /// </summary>
        static Transform Find(Transform root, string name)
        {
            return root == null ? null
                : root.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == name);
        }
    }

    // Translated strings can be longer than the fixed-size labels built for the original text.
    // This watches only labels that carry Latin text, remembers each one's own authored font
    // size, and lets TextMeshPro shrink it to fit. The authored size is the ceiling, so a label
    // is never made larger and, when it already fits, is not touched at all.
    public static class TextFit
    {
        /// <summary>
        /// A set, so a label touched many times in one frame is checked once.
        /// </summary>
        static readonly HashSet<TMP_Text> Pending = new HashSet<TMP_Text>();
        /// <summary>
        /// Pending is copied here and cleared before checking, so labels touched during a check
        /// wait for the next Tick.
        /// </summary>
        static readonly List<TMP_Text> Batch = new List<TMP_Text>();
        /// <summary>
        /// Keyed by instance id; the first size recorded stays the ceiling for that label.
        /// </summary>
        static readonly Dictionary<int, float> Original = new Dictionary<int, float>();
        /// <summary>
        /// With MinScale 0.6, a label authored at 30 may shrink to 18.
        /// </summary>
        const float MinScale = 0.6f;

        // Called when text is put on a label. Only enqueues; measuring happens in Tick.
        public static void Touch(object label)
        {
            var tmp = label as TMP_Text;
            if (tmp != null) Pending.Add(tmp);
        }

        // Called once per rendered frame.
        public static void Tick()
        {
            // Returns at once on frames with no touched labels.
            if (Pending.Count == 0) return;
            Batch.Clear();
            Batch.AddRange(Pending);
            Pending.Clear();
            foreach (var tmp in Batch)
                try { Check(tmp); }
                catch (Exception ex) { UnityEngine.Debug.LogWarning("[LansaNix.TextFit] " + ex.Message); }
        }

        /// <summary>
        /// With an authored size of 30, an overflowing label gets max 30, min 18 and auto-sizing.
        /// The early return then skips any auto-sizing label whose minimum is already at or below
        /// 60% of its ceiling.
        /// </summary>
        static void Check(TMP_Text tmp)
        {
            if (tmp == null || !tmp.isActiveAndEnabled || string.IsNullOrEmpty(tmp.text)) return;
            if (!HasLatin(tmp.text)) return;
            int id = tmp.GetInstanceID();
            if (!Original.TryGetValue(id, out var size))
            {
                // An auto-sizing label's ceiling is its maximum, otherwise its fixed size.
                size = tmp.enableAutoSizing ? tmp.fontSizeMax : tmp.fontSize;
                Original[id] = size;
            }
            // Already shrunk once.
            if (tmp.enableAutoSizing && tmp.fontSizeMin <= size * MinScale) return;
            // The mesh is rebuilt so textInfo and textBounds reflect the current text before
            // measuring.
            tmp.ForceMeshUpdate(false, false);
            if (!SplitsWord(tmp) && !Overflows(tmp)) return;
            tmp.fontSizeMax = size;
            tmp.fontSizeMin = Mathf.Max(1f, size * MinScale);
            tmp.enableAutoSizing = true;
            tmp.ForceMeshUpdate(false, false);   // shrink now, before the frame is drawn
        }

        // A line break lands between two characters of one word.
        static bool SplitsWord(TMP_Text tmp)
        {
            // True when a line starts mid-word, as in "Moch" and "ila" from "Mochila"; only
            // letters and digits on both sides count.
            var info = tmp.textInfo;
            for (int i = 1; i < info.lineCount; i++)
            {
                int start = info.lineInfo[i].firstCharacterIndex;
                // Skips lines whose first character index is outside the laid-out characters.
                if (start <= 0 || start >= info.characterCount) continue;
                char before = info.characterInfo[start - 1].character;
                char at = info.characterInfo[start].character;
                if (char.IsLetterOrDigit(before) && char.IsLetterOrDigit(at)) return true;
            }
            return false;
        }

        static bool Overflows(TMP_Text tmp)
        {
            // Past TextMeshPro's own flag, a label overflows only beyond 8%: with a height of 100,
            // bounds must exceed 108. Width is checked only when wrapping is off, and rects of 1
            // unit or less are ignored.
            if (tmp.isTextOverflowing) return true;
            var rect = tmp.rectTransform.rect;
            var bounds = tmp.textBounds.size;
            // A short tolerance before counting it as overflow.
            return rect.height > 1f && bounds.y > rect.height * 1.08f
                || rect.width > 1f && !tmp.enableWordWrapping && bounds.x > rect.width * 1.08f;
        }

        /// <summary>
        /// Only ASCII letters count, so "Até" qualifies through its "A" while text of accented
        /// letters alone does not.
        /// </summary>
        static bool HasLatin(string text)
        {
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z')) return true;
            }
            return false;
        }
    }
}
