/*
 * Adds extra shortcut buttons to a game's HUD row and its function menu by cloning native widgets,
 * then keeps them in step while the game runs. Tick is called again and again: it finds the two
 * menu widgets by name, builds the HUD clones through AddHud and the menu entries through AddMenu,
 * and runs throttled passes that place, skin and badge them. AddHud sets _left and _step, and
 * Layout computes every HUD x position from those two values, redoing the layout only when its
 * cached key changes. The fold state and the per-button seen flags are kept in PlayerPrefs.
 * Shutdown destroys every clone, shows the native slots again and clears the layout cache, so a
 * later Tick rebuilds everything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace LansaNix.ClientHooks
{
    internal static class NativeIdleEntries
    {
        /// <summary>
        /// HUD clone handles. Unity's overloaded null check also treats destroyed objects as null,
        /// so Tick and AddHud rebuild any clone the scene has torn down.
        /// </summary>
        static GameObject _shop;
        static GameObject _idle;
        static GameObject _vote;
        static GameObject _hunts;
        static GameObject _analyser;
        static GameObject _forge;
        static GameObject _party;
        static GameObject _more;
        /// <summary>
        /// _left is the smallest x among the native HUD items and _step is their spacing. A _step
        /// of zero means AddHud has not run yet, and Layout does nothing until it has.
        /// </summary>
        static float _left;
        static float _step;
        /// <summary>
        /// Stores 1 when folded and 0 when unfolded; Fold writes it and the static initializer
        /// below reads it once.
        /// </summary>
        const string FoldedKey = "lansanix.hud.folded";
        /// <summary>
        /// The full key appends the button's GameObject name; a value of 0 or a missing key means
        /// that shortcut has not been opened yet.
        /// </summary>
        const string SeenKey = "lansanix.hud.seen.";
        static bool _folded = PlayerPrefs.GetInt(FoldedKey, 0) == 1;
        /// <summary>
        /// Layout keys can only be 0, 1 or 3, so -1 never matches and forces the next Layout call
        /// to apply positions.
        /// </summary>
        static int _layout = -1;
        /// <summary>
        /// This is only the starting size; LabelSizes later replaces it with the native label's
        /// size.
        /// </summary>
        const float HudLabelSize = 18f;
        /// <summary>
        /// The native "Bag_RTransform" cloned by AddHud. AlignHud reads its Root and y position
        /// from it, and LabelSizes reads its font size.
        /// </summary>
        static Transform _hudSource;
        /// <summary>
        /// HudClone wraps the click action of these names so opening them sets their seen flag,
        /// which turns off the badge that Badges shows.
        /// </summary>
        static readonly string[] Fresh = {"RO3_HudHunt", "RO3_HudAnalyser", "RO3_HudParty", "RO3_HudForge"};
        /// <summary>
        /// Menu clones in creation order; AddMenu picks the kind of each new entry from how many
        /// already exist.
        /// </summary>
        static readonly List<GameObject> MenuEntries = new List<GameObject>();
        /// <summary>
        /// Native Root objects hidden by AddMenu; Shutdown reactivates them.
        /// </summary>
        static readonly List<GameObject> HiddenSlots = new List<GameObject>();

        internal static void Tick(bool enabled)
        {
            var menu = GameObject.Find("UI_Sys_Main_MainMenuWidget_PC(Clone)");
            // The rebuild is triggered only when one of these five is missing, and AddHud then
            // recreates every null clone, including analyser, party and forge.
            if (menu != null && (_shop == null || _idle == null || _vote == null || _hunts == null || _more == null)) AddHud(menu.transform);
            // Layout runs after AddHud so a fresh build (which resets _layout) gets positioned in
            // the same call.
            Layout();
            Badges();
            AlignHud();
            MissingIcons();
            LabelSizes();
            // Runs every call without throttling, so the idle shortcut always reflects the current
            // enabled flag.
            SetIdle(_idle, enabled);
            var functions = GameObject.Find("UI_Sys_MainFunctionMenuWidget_PC(Clone)");
            if (functions != null) AddMenu(functions.transform);
            // Only the menu entry named as the idle entry gets the on/off look; the shop, vote,
            // draw and event shop entries keep their own styling.
            foreach (var entry in MenuEntries)
                if (entry != null && entry.name == "RO3_MenuIdle") SetIdle(entry, enabled);
        }

        internal static void Shutdown()
        {
            // Destroy takes effect at the end of the frame, but the fields are nulled below right
            // away, so the next Tick already sees them as missing.
            if (_hunts != null) UnityEngine.Object.Destroy(_hunts);
            if (_analyser != null) UnityEngine.Object.Destroy(_analyser);
            if (_forge != null) UnityEngine.Object.Destroy(_forge);
            if (_party != null) UnityEngine.Object.Destroy(_party);
            if (_shop != null) UnityEngine.Object.Destroy(_shop);
            if (_idle != null) UnityEngine.Object.Destroy(_idle);
            if (_vote != null) UnityEngine.Object.Destroy(_vote);
            if (_more != null) UnityEngine.Object.Destroy(_more);
            foreach (var entry in MenuEntries) if (entry != null) UnityEngine.Object.Destroy(entry);
            // Restores the native menu slots that AddMenu replaced with clones.
            foreach (var slot in HiddenSlots) if (slot != null) slot.SetActive(true);
            MenuEntries.Clear();
            HiddenSlots.Clear();
            _more = _forge = _party = _analyser = _hunts = _vote = _idle = _shop = null;
            _hudSource = null;
            // Resetting the cache makes the first Layout after a rebuild apply positions again.
            _layout = -1;
        }

        static void AddHud(Transform hud)
        {
            // The search includes inactive children, but the clone is only built once the source
            // is active, since it is also the geometry reference.
            var source = hud.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == "Bag_RTransform");
            if (!(source is RectTransform rect) || !source.gameObject.activeInHierarchy) return;
            var left = source.localPosition.x;
            // Clones carry the "RO3_" prefix and are excluded, so a rebuild measures only native
            // items and does not drift further left.
            foreach (Transform item in source.parent) if (item.gameObject.activeInHierarchy && item is RectTransform && !item.name.StartsWith("RO3_", StringComparison.Ordinal)) left = Math.Min(left, item.localPosition.x);
            // Sorted x positions of the active native items, used to measure their spacing.
            var gaps = source.parent.Cast<Transform>().Where(t => t.gameObject.activeInHierarchy && t is RectTransform && !t.name.StartsWith("RO3_", StringComparison.Ordinal)).Select(t => t.localPosition.x).OrderBy(x => x).ToArray();
            var step = 0f;
            // Keeps the smallest gap wider than 1 unit, so overlapping items cannot produce a
            // near-zero step. For x = -300, -200, -100, 0 the gaps are 100, giving step 100 and
            // left -300.
            for (var i = 1; i < gaps.Length; i++) if (gaps[i] - gaps[i - 1] > 1f && (step == 0f || gaps[i] - gaps[i - 1] < step)) step = gaps[i] - gaps[i - 1];
            // Fallback when there is one native item or all items share an x: the source width,
            // but at least 80, plus 14. A width of 70 gives 94.
            if (step == 0f) step = Math.Max(rect.rect.width, 80f) + 14f;
            _hudSource = source;
            // Each clone is created only if its field is null, so a partial rebuild fills just the
            // gaps. These x values are provisional, because Layout reassigns them.
            if (_idle == null) _idle = HudClone(source, "RO3_HudIdle", left - step, "Auto", "main_autobattle_img_01", NativeIdleShop.ToggleIdle);
            if (_shop == null) _shop = HudClone(source, "RO3_HudShop", left - step*2, "Cristais", "main_icon_shop", NativeIdleShop.OpenStore);
            // The "U" hint matches the key that Keys listens for to open hunts.
            if (_hunts == null) { _hunts = HudClone(source, "RO3_HudHunt", left - step*3, "Caçar", "main_btn_menu_monster", NativeIdleShop.OpenHunts); KeyLetter(_hunts, "U"); }
            if (_analyser == null) _analyser = HudClone(source, "RO3_HudAnalyser", left - step*4, "Análise", "main_icon_questionnaire", NativeIdleShop.OpenIdle);
            if (_party == null) _party = HudClone(source, "RO3_HudParty", left - step*5, "Grupo", "main_btn_menu_adventuregroup", NativeIdleShop.OpenParty);
            if (_forge == null) _forge = HudClone(source, "RO3_HudForge", left - step*6, "Forja", "main_btn_menu_equip", NativeIdleShop.OpenForge);
            if (_vote == null) _vote = HudClone(source, "RO3_HudVote", left - step*7, "Votar", "main_btn_menu1_rank", NativeIdleShop.OpenVoting);
            // The last cell toggles folding instead of opening a screen; Arrow hides its label and
            // shrinks its icon.
            if (_more == null) { _more = HudClone(source, "RO3_HudMore", left - step*8, "", "main_arrow_02_pc", Fold); Arrow(_more); }
            // Clearing _layout forces Layout to place the new clones on this same Tick.
            _left = left; _step = step; _layout = -1;
            UnityEngine.Debug.Log("[LansaNix.IdleUI] atalhos nativos no HUD, a cada " + step);
        }

        static int _iconFrame;
        static void MissingIcons()
        {
            // Runs on every 5th call. It retries icons for clones whose Bag_Img had no sprite at
            // clone time, because NativeIdleTheme.Sprite returned null then. _idle is left out
            // since SetIdle reassigns its sprite on every call.
            if ((_iconFrame++ % 5) != 0) return;
            var shown = new[]{_hunts, _analyser, _party, _forge, _vote, _shop, _more};
            foreach (var button in shown)
            {
                // IconOf is filled by HudClone with the sprite name requested for each clone.
                if (button == null || !IconOf.TryGetValue(button.name, out var sprite)) continue;
                var image = button.GetComponentsInChildren<Image>(true).FirstOrDefault(i => i.name == "Bag_Img");
                if (image == null || image.sprite != null) continue;
                var art = NativeIdleTheme.Sprite(sprite);
                if (art == null) continue;
                image.sprite = art;
                image.color = Color.white;
                image.enabled = true;
                UnityEngine.Debug.Log("[LansaNix.IdleUI] ícone " + sprite + " carregado depois em " + button.name);
            }
        }

        // O texto segue o tamanho do rótulo do atalho nativo de origem.
        static void LabelSizes()
        {
            // Runs on every 10th call. It copies the native label's size only while that label is
            // active and at least 8, so a hidden or collapsed label never shrinks the clones.
            // _more is skipped because its label is hidden.
            if ((_labelFrame++ % 10) != 0 || _hudSource == null) return;
            var text = _hudSource.GetComponentsInChildren<TMP_Text>(true).FirstOrDefault(t => t.name == "Bag_TTxt");
            if (text == null || !text.gameObject.activeInHierarchy || text.fontSize < 8f) return;
            var size = text.fontSize;
            foreach (var button in new[]{_idle, _shop, _hunts, _analyser, _party, _forge, _vote})
            {
                if (button == null) continue;
                foreach (var label in button.GetComponentsInChildren<TMP_Text>(true))
                    if (label.name == "Bag_TTxt" && Math.Abs(label.fontSize - size) > 0.1f)
                    {
                        label.enableAutoSizing = false;
                        label.fontSize = size;
                    }
            }
        }
        static int _labelFrame;
        static int _frameBadge;

        // Um aviso por novidade e some depois de aberto.
        static void Badges()
        {
            // Runs on every 15th call. A badge shows only while goals are wanted, the button
            // itself is active and its seen flag is still 0. Party and forge, when hidden by
            // folding, therefore lose their badge, and HiddenCount signals them instead.
            if ((_frameBadge++ % 15) != 0) return;
            var wanted = IdleGoals.Wanted;
            foreach (var button in new[]{_hunts, _analyser, _party, _forge})
            {
                if (button == null) continue;
                var fresh = wanted && button.activeSelf && PlayerPrefs.GetInt(SeenKey + button.name, 0) == 0;
                var image = button.GetComponentsInChildren<Image>(true).FirstOrDefault(i => i.name == "Bag_Img");
                if (image == null) continue;
                var badge = image.transform.Find("RO3_NewBadge");
                // The badge is created lazily the first time it is needed and is then only
                // toggled, never destroyed.
                if (badge == null && fresh)
                {
                    var plate = NativeIdleTheme.Image(image.transform, "RO3_NewBadge", new Vector2(-14f, 34f), new Vector2(58f, 28f), "common_img_notify_new", Color.white);
                    plate.raycastTarget = false;
                    NativeIdleTheme.Label(plate.transform, "NOVO", new Vector2(0f, 2f), new Vector2(58f, 24f), 15f, Color.white).raycastTarget = false;
                    badge = plate.transform;
                }
                if (badge != null && badge.gameObject.activeSelf != fresh) badge.gameObject.SetActive(fresh);
            }
        }

        /// <summary>
        /// Lets outside callers trigger the same toggle that the fold button uses.
        /// </summary>
        internal static void FoldForTest() { Fold(); }
        static void Fold()
        {
            // The new state is saved at once, and the next Layout picks it up through its key.
            _folded = !_folded;
            PlayerPrefs.SetInt(FoldedKey, _folded ? 1 : 0);
            PlayerPrefs.Save();
        }

        // Dobrado, o HUD esconde grupo, forja, votação e loja. Aberto mostra tudo.
        static void Layout()
        {
            // The key is 0 when goals are not wanted, 1 when wanted and unfolded, and 3 when
            // wanted and folded. Key 2 cannot occur because folding only counts when wanted. When
            // goals are not wanted, the fold state is ignored and _more is hidden.
            if (_more == null || _step == 0f) return;
            var wanted = IdleGoals.Wanted;
            var shown = wanted && _folded;
            var key = (wanted ? 1 : 0) + (shown ? 2 : 0);
            if (key == _layout) return;
            _layout = key;
            var slots = new List<GameObject> { _idle };
            if (wanted) slots.Add(_more);
            _more.SetActive(wanted);
            foreach (var button in new[]{_party, _forge, _vote, _shop}) if (button != null) button.SetActive(!shown);
            // The slot order is idle, then _more when wanted, then vote, shop, forge, party,
            // analyser and hunts, skipping those hidden by folding. With left -300 and step 100, a
            // folded layout puts idle, more, analyser and hunts at -400, -500, -600 and -700.
            foreach (var button in new[]{_vote, _shop, _forge, _party, _analyser, _hunts})
                if (button != null && (!shown || button == _analyser || button == _hunts)) slots.Add(button);
            // The count is the number of existing buttons hidden by folding, or 0 when unfolded.
            HiddenCount(shown ? new[]{_party, _forge, _vote, _shop}.Count(button => button != null) : 0);
            for (var i = 0; i < slots.Count; i++)
            {
                // A null slot still takes its index, so the slots after it keep their usual x.
                if (slots[i] == null) continue;
                var position = slots[i].transform.localPosition;
                position.x = _left - _step * (i + 1);
                slots[i].transform.localPosition = position;
            }
            // Packs the clones into consecutive sibling indices from the lowest one they hold, in
            // a fixed order, so the draw order does not depend on the order they were created.
            var kept = new[]{_idle, _more, _vote, _shop, _forge, _party, _analyser, _hunts}.Where(button => button != null).ToList();
            if (kept.Count > 0)
            {
                var first = kept.Min(button => button.transform.GetSiblingIndex());
                for (var i = 0; i < kept.Count; i++) kept[i].transform.SetSiblingIndex(first + i);
            }
            // Mirrors the arrow horizontally while folded.
            foreach (var image in _more.GetComponentsInChildren<Image>(true))
                if (image.name == "Bag_Img") image.rectTransform.localScale = new Vector3(shown ? -1f : 1f, 1f, 1f);
        }

        // Segue a posição do atalho nativo de origem.
        static void AlignHud()
        {
            // Unthrottled. It copies the native Root's local position into each clone's Root and
            // matches the row's y. The 0.01 squared-distance and 0.5 thresholds ignore float
            // noise, so the row is marked for a layout rebuild only when something really moved.
            if (_hudSource == null) return;
            var reference = _hudSource.Find("Root");
            if (reference == null || !reference.gameObject.activeInHierarchy) return;
            var moved = false;
            foreach (var button in new[]{_idle, _shop, _vote, _hunts, _analyser, _party, _forge, _more})
            {
                if (button == null) continue;
                var root = button.transform.Find("Root");
                if (root != null && (root.localPosition - reference.localPosition).sqrMagnitude > 0.01f)
                {
                    root.localPosition = reference.localPosition;
                    moved = true;
                }
                var at = button.transform.localPosition;
                if (Math.Abs(at.y - _hudSource.localPosition.y) > 0.5f)
                {
                    at.y = _hudSource.localPosition.y;
                    button.transform.localPosition = at;
                    moved = true;
                }
            }
            if (moved && _hudSource.parent is RectTransform hudRow) LayoutRebuilder.MarkLayoutForRebuild(hudRow);
        }

        static GameObject HudClone(Transform source, string name, float x, string text, string sprite, Action action)
        {
            // For the badge-tracked names, the click first stores and saves the seen flag and then
            // runs the original action.
            if (Array.IndexOf(Fresh, name) >= 0)
            {
                var open = action;
                action = () => { PlayerPrefs.SetInt(SeenKey + name, 1); PlayerPrefs.Save(); open(); };
            }
            // The clone is parented next to the source with worldPositionStays false, so it shares
            // the source's local frame and keeps its y while only x is replaced.
            var entry = UnityEngine.Object.Instantiate(source.gameObject, source.parent, false);
            entry.name = name;
            IconOf[name] = sprite;
            var at = source.localPosition;
            at.x = x;
            entry.transform.localPosition = at;
            NativeIdleTheme.Unbind(entry);
            entry.SetActive(true);
            // Only the Bag_TTxt label is kept and relabelled; every other text in the clone is
            // hidden.
            foreach (var label in entry.GetComponentsInChildren<TMP_Text>(true))
            {
                if (label.name == "Bag_TTxt")
                {
                    label.text = text;
                    label.enableAutoSizing = false;
                    label.fontSize = HudLabelSize;
                }
                else label.gameObject.SetActive(false);
            }
            foreach (var image in entry.GetComponentsInChildren<Image>(true))
            {
                if (image.name == "Bag_Img")
                {
                    var keep = image.rectTransform.sizeDelta;
                    image.sprite = NativeIdleTheme.Sprite(sprite);
                    image.color = Color.white;
                    image.preserveAspect = true;
                    image.raycastTarget = true;
                    image.alphaHitTestMinimumThreshold = 0f;
                    image.rectTransform.sizeDelta = keep;
                    // The icon area is then forced to 64 by 64 along its current anchors, whatever
                    // the source's size was.
                    image.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 64.0f);
                    image.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 64.0f);
                }
                // Position and Suspension images and RedDot overlays (matched ignoring case) from
                // the native widget are hidden.
                if (image.name.Contains("Position") || image.name.Contains("Suspension")) image.gameObject.SetActive(false);
            }
            foreach (var overlay in entry.GetComponentsInChildren<Transform>(true))
                if (overlay.name.Contains("RedDot", StringComparison.OrdinalIgnoreCase)) overlay.gameObject.SetActive(false);
            // A fully transparent Image on the root with a hit threshold of 0 makes the whole cell
            // catch clicks, not just the opaque icon pixels.
            var clickArea = entry.GetComponent<Image>() ?? entry.AddComponent<Image>();
            clickArea.sprite = null;
            clickArea.color = Color.clear;
            clickArea.raycastTarget = true;
            clickArea.alphaHitTestMinimumThreshold = 0f;
            // A zero-width root would have no clickable area, so it gets an 80 by 96 size.
            if (entry.transform is RectTransform hudRect && hudRect.rect.width < 1f) hudRect.sizeDelta = new Vector2(80f, 96f);
            Bind(entry, action);
            return entry;
        }

        static void AddMenu(Transform menu)
        {
            // Entries destroyed with the menu are dropped first, so the count reflects only live
            // clones.
            MenuEntries.RemoveAll(x => x == null);
            // Base capacity is 3 entries, 4 when the lottery is wanted, and 5 when its shop is
            // also open. Entries are created in this order: shop, idle, vote, draw, event shop.
            var slots = EventLottery.Wanted ? (EventLottery.ShopOpen ? 5 : 4) : 3;
            if (MenuEntries.Count >= slots) return;
            foreach (var widget in menu.GetComponentsInChildren<Transform>(true))
            {
                if (!widget.name.StartsWith("UI_Sys_MainFunctionMenu_ListWidget_PC", StringComparison.Ordinal)) continue;
                // Skips list widgets that already hold one of the clones, so a widget never gets
                // two.
                if (widget.Find("RO3_MenuShop") != null || widget.Find("RO3_MenuIdle") != null || widget.Find("RO3_MenuVote") != null || widget.Find("RO3_MenuDraw") != null || widget.Find("RO3_MenuEventShop") != null) continue;
                var lockText = widget.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == "Txt_None");
                var source = widget.Find("Root");
                // Uses only active widgets whose "Txt_None" child is active and that have a Root
                // to clone.
                if (lockText == null || !lockText.gameObject.activeSelf || source == null || !widget.gameObject.activeInHierarchy) continue;
                // The entry kind is decided by the count before adding: 0 is shop, 1 is idle, 2 is
                // vote, 3 is draw and 4 is the event shop. With the lottery wanted and its shop
                // closed, four entries are made.
                var shop = MenuEntries.Count == 0;
                var vote = MenuEntries.Count == 2;
                var draw = MenuEntries.Count == 3;
                var eventShop = MenuEntries.Count == 4;
                var entry = UnityEngine.Object.Instantiate(source.gameObject, widget, false);
                entry.name = eventShop ? "RO3_MenuEventShop" : (draw ? "RO3_MenuDraw" : (vote ? "RO3_MenuVote" : (shop ? "RO3_MenuShop" : "RO3_MenuIdle")));
                NativeIdleTheme.Unbind(entry);
                entry.SetActive(true);
                // The native Root is hidden behind the clone and remembered so Shutdown can bring
                // it back.
                source.gameObject.SetActive(false);
                HiddenSlots.Add(source.gameObject);
                // Lock text, lock picture, red dots and key hints copied from the native slot are
                // hidden on the clone.
                foreach (var overlay in entry.GetComponentsInChildren<Transform>(true))
                    if (overlay.name == "Txt_None" || overlay.name == "Pic_Lock" || overlay.name.Contains("RedDot", StringComparison.OrdinalIgnoreCase) || overlay.name.StartsWith("KeyPosition", StringComparison.Ordinal)) overlay.gameObject.SetActive(false);
                foreach (var image in entry.GetComponentsInChildren<Image>(true))
                {
                    if (image.name == "Icon_Img")
                    {
                        image.gameObject.SetActive(true);
                        Sprite eventSprite = null;
                        var book = eventShop ? EventLottery.Shop : null;
                        if (book != null) eventSprite = NativeIdleTheme.Sprite("item_" + book.offers[0].item);
                        // The icon is resolved in order: the event shop's first offer item, then
                        // the lottery ticket item for draw or the event shop, then a fixed sprite
                        // for each kind.
                        image.sprite = eventSprite ?? (draw || eventShop ? NativeIdleTheme.Sprite("item_" + EventLottery.Ticket) : null) ?? NativeIdleTheme.Sprite(draw || eventShop ? "lottery_img_box" : (vote ? "common_btn_yellow_02l_n" : (shop ? "item_3" : "main_autobattle_img_01")));
                        // Only the idle entry is tinted gold; the others stay white.
                        image.color = (shop || vote || draw || eventShop) ? Color.white : NativeIdleTheme.Gold;
                        image.preserveAspect = true;
                    }
                    if (image.name == "Pic_BG")
                    {
                        image.sprite = NativeIdleTheme.Sprite("main_img_functionmenu_003_p1");
                        image.color = Color.white;
                    }
                }
                foreach (var label in entry.GetComponentsInChildren<TMP_Text>(true))
                {
                    if (label.name == "Name_TTxt")
                    {
                        label.gameObject.SetActive(true);
                        label.text = eventShop ? "Loja" : (draw ? "Sorteio" : (vote ? "Top Idle" : (shop ? "Cristais" : "Idle")));
                        label.color = NativeIdleTheme.Gold;
                    }
                }
                if (vote) VoteBadge(entry, "Icon_Img");
                // Every menu entry closes the function menu before opening its target.
                Bind(entry, () => { NativeIdleShop.CloseMenu(); if (eventShop) NativeIdleShop.OpenEventShop(); else if (draw) EventLottery.Open(); else if (vote) NativeIdleShop.OpenVoting(); else if (shop) NativeIdleShop.OpenStore(); else NativeIdleShop.OpenIdle(); });
                MenuEntries.Add(entry);
                // Stops as soon as capacity is reached, leaving the remaining free widgets native.
                if (MenuEntries.Count >= slots) return;
            }
        }

        // A análise pendente ganha um ponto de exclamação no seu atalho.
        internal static void SetAnalyserAlert(bool on)
        {
            // Without an analyser clone the call is ignored; the state is applied only by a later
            // call made after AddHud has run.
            if (_analyser == null) return;
            if (_analyserAlert == null)
            {
                var image = _analyser.GetComponentsInChildren<Image>(true).FirstOrDefault(i => i.name == "Bag_Img");
                if (image == null) return;
                // The "!" label is created once under the icon and cached; later calls only toggle
                // it.
                _analyserAlert = NativeIdleTheme.Label(image.transform, "!", new Vector2(22f, 22f), new Vector2(40f, 40f), 34f, new Color(0.95f, 0.25f, 0.2f, 1f)).gameObject;
            }
            _analyserAlert.SetActive(on);
        }
        static GameObject _analyserAlert;

        static void VoteBadge(GameObject entry, string iconName)
        {
            var image = entry.GetComponentsInChildren<Image>(true).FirstOrDefault(i => i.name == iconName);
            if (image == null) return;
            image.color = Color.white;
            // Adds a star label over the vote entry's icon.
            NativeIdleTheme.Label(image.transform, "★", Vector2.zero, new Vector2(60f, 60f), 43f, NativeIdleTheme.Ink);
        }

        // Contagem dos atalhos escondidos, no canto superior direito.
        static void HiddenCount(int hidden)
        {
            // The plate is created lazily only when there is something to count, and it is
            // attached to Bag_Img's parent so Layout's horizontal flip of the icon does not mirror
            // it.
            if (_more == null) return;
            var image = _more.GetComponentsInChildren<Image>(true).FirstOrDefault(i => i.name == "Bag_Img");
            if (image == null) return;
            var plate = image.transform.parent.Find("RO3_Escondidos");
            if (plate == null)
            {
                if (hidden == 0) return;
                var board = NativeIdleTheme.Image(image.transform.parent, "RO3_Escondidos", new Vector2(22f, 24f), new Vector2(30f, 30f), "common_img_reddrop_003_txt", Color.white);
                board.raycastTarget = false;
                var text = NativeIdleTheme.Label(board.transform, "", Vector2.zero, new Vector2(30f, 30f), 16f, Color.white);
                text.name = "Numero";
                text.raycastTarget = false;
                plate = board.transform;
            }
            plate.gameObject.SetActive(hidden > 0);
            if (hidden == 0) return;
            // Bright while goals are wanted and party or forge has not been opened; otherwise a
            // dim brown.
            var fresh = IdleGoals.Wanted && new[]{"RO3_HudParty", "RO3_HudForge"}.Any(name => PlayerPrefs.GetInt(SeenKey + name, 0) == 0);
            plate.GetComponent<Image>().color = fresh ? Color.white : new Color(0.32f, 0.28f, 0.24f, 1f);
            var number = plate.GetComponentsInChildren<TMP_Text>(true).FirstOrDefault();
            if (number != null) number.text = hidden.ToString();
        }

        internal static void Spin()
        {
            // Turns at 90 degrees per second clockwise in unscaled time, so it keeps turning while
            // the game is paused. The rate assumes one call per frame, and it stops whenever the
            // spinner is inactive.
            if (_spin != null && _spin.gameObject.activeInHierarchy) _spin.Rotate(0f, 0f, -90f * Time.unscaledDeltaTime);
        }
        static Transform _spin;

        /// <summary>
        /// Handles both the HUD clone (Bag_ names) and the menu entry (Icon_ and Name_ names), so
        /// one routine styles both.
        /// </summary>
        static void SetIdle(GameObject entry, bool enabled)
        {
            if (entry == null) return;
            if (entry == _idle)
            {
                // No atalho do HUD, a engrenagem gira só quando ligado.
                var image0 = entry.GetComponentsInChildren<Image>(true).FirstOrDefault(i => i.name == "Bag_Img");
                if (image0 != null)
                {
                    var spin = image0.transform.parent.Find("RO3_Giro");
                    if (spin == null)
                    {
                        // The spinner is made once at the icon's anchored position and inserted at
                        // the icon's sibling index, so it draws just before, and therefore behind,
                        // the icon.
                        var added = NativeIdleTheme.Image(image0.transform.parent, "RO3_Giro", image0.rectTransform.anchoredPosition, new Vector2(74f, 74f), "main_autobattle_img_01s1", Color.white);
                        added.raycastTarget = false;
                        added.transform.SetSiblingIndex(image0.transform.GetSiblingIndex());
                        spin = added.transform;
                    }
                    _spin = spin;
                    if (spin.gameObject.activeSelf != enabled) spin.gameObject.SetActive(enabled);
                }
            }
            // When off, the labels and icons are greyed and the text is reset to "Auto" on every
            // call.
            var off = new Color(0.55f, 0.55f, 0.55f, 1f);
            foreach (var label in entry.GetComponentsInChildren<TMP_Text>(true))
            {
                if (label.name != "Bag_TTxt" && label.name != "Name_TTxt") continue;
                label.text = "Auto";
                label.color = enabled ? Color.white : off;
            }
            foreach (var image in entry.GetComponentsInChildren<Image>(true))
            {
                if (image.name != "Bag_Img" && image.name != "Icon_Img") continue;
                image.sprite = NativeIdleTheme.Sprite(enabled ? "main_autobattle_img_01s" : "main_autobattle_img_01");
                image.color = enabled ? Color.white : off;
            }
        }

        /// <summary>
        /// Turns on the native key-hint picture and writes the letter into its text.
        /// </summary>
        static void KeyLetter(GameObject entry, string letter)
        {
            if (entry == null) return;
            foreach (var overlay in entry.GetComponentsInChildren<Transform>(true))
            {
                if (overlay.name == "BagPosition_Img") overlay.gameObject.SetActive(true);
                if (overlay.name == "BagPosition_TTxt")
                {
                    var text = overlay.GetComponent<TMP_Text>();
                    if (text == null) continue;
                    overlay.gameObject.SetActive(true);
                    text.text = letter;
                }
            }
        }

        /// <summary>
        /// The fold button shows no label, only a 40 by 40 icon.
        /// </summary>
        static void Arrow(GameObject entry)
        {
            if (entry == null) return;
            foreach (var label in entry.GetComponentsInChildren<TMP_Text>(true))
                if (label.name == "Bag_TTxt") label.gameObject.SetActive(false);
            foreach (var image in entry.GetComponentsInChildren<Image>(true))
            {
                if (image.name != "Bag_Img") continue;
                image.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 40.0f);
                image.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 40.0f);
            }
        }

        // Leitura dupla: com e sem o back-end do teclado instalado, a assembly
        // nem sempre enxerga um dos dois, e isso não pode derrubar o quadro.
        internal static void Keys()
        {
            // Only a fresh U press counts. It is ignored while a focused text field is selected,
            // so typing the letter does not open hunts. It also does nothing unless the hunts
            // shortcut is active in the hierarchy.
            if (!Pressed("u")) return;
            var selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
            if (selected != null)
            {
                var typing = selected.GetComponent<TMP_InputField>();
                var entered = selected.GetComponent<InputField>();
                if ((typing != null && typing.isFocused) || (entered != null && entered.isFocused)) return;
            }
            if (_hunts == null || !_hunts.activeInHierarchy) return;
            NativeIdleShop.OpenHunts();
        }
        static bool _keysTold;
        static bool Pressed(string key)
        {
            // Logs once which of the two input paths responds, to help diagnose why a key does
            // nothing.
            if (!_keysTold)
            {
                _keysTold = true;
                string a;
                try { a = UnityEngine.InputSystem.Keyboard.current != null ? "sim" : "sem teclado"; }
                catch (Exception e) { a = e.GetType().Name; }
                string b;
                try { _ = Input.anyKey; b = "sim"; } catch (Exception e) { b = e.GetType().Name; }
                UnityEngine.Debug.Log("[LansaNix.IdleUI] teclas J/U: InputSystem=" + a + " legado=" + b);
            }
            try
            {
                // Tries the Input System keyboard first. If reading it throws, or no keyboard is
                // present, it falls back to the legacy Input class, which throws when only the
                // Input System is enabled. Any key other than "j" maps to U.
                var keyboard = UnityEngine.InputSystem.Keyboard.current;
                if (keyboard != null) return (key == "j" ? keyboard.jKey : keyboard.uKey).wasPressedThisFrame;
            }
            catch (Exception) { }
            try { return Input.GetKeyDown(key == "j" ? KeyCode.J : KeyCode.U); }
            catch (Exception) { return false; }
        }

        static void Bind(GameObject entry, Action action)
        {
            // Sondagem: confirma no diagnóstico se o toque chega de fato.
            Action wrapped = () => { UnityEngine.Debug.Log("[LansaNix.IdleUI] click " + entry.name); action(); };
            // The root gets a Button if it has none, and the targetGraphic is set to the icon so
            // the button's transition feedback shows on it.
            var button = entry.GetComponent<Button>() ?? entry.AddComponent<Button>();
            button.targetGraphic = entry.GetComponentsInChildren<Image>(true).FirstOrDefault(image => image.name == "Bag_Img" || image.name == "Icon_Img") ?? entry.GetComponent<Image>();
            // Every Button in the clone, native ones included, is enabled and made to run the same
            // logged action, whichever one receives the click.
            foreach (var control in entry.GetComponentsInChildren<Button>(true))
            {
                control.enabled = true;
                control.interactable = true;
                control.onClick.AddListener(() => wrapped());
            }
        }

        // Sprite de cada atalho, para reaplicar quando ainda não tiver carregado.
        static readonly Dictionary<string, string> IconOf = new Dictionary<string, string>();
    }
}
