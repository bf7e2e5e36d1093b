/*
 * Adds server-driven two-choice rows to the game's setup window, with four possible rows on the
 * display page and one sound row on the audio page. Answer stores the server's reply in _rows, the
 * ordered list of keys with their on flags. Repeated Tick calls find the window, tell the open
 * page by a translated title, and rebuild copies of native widgets whenever the page changes or
 * the copies leave the list. A click on a copied button goes to Choose, which updates _rows,
 * repaints the row and sends the choice to the server. Clear empties _added, _built and _shown
 * together, so the next Tick starts fresh.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Obf_R;

namespace LansaNix.ClientHooks
{
    // The pick: lands in the feel row's view and asks the server to record it.
    internal static class FeelSettings
    {
        private const string Window     = "UI_Sys_SetupWidget_PC(Clone)";
        private const string ListPath   = "Root/Transf_Content/Content_RTransform/Scroll_ScrollRect/Viewport/Setup_Show_RTransform";
        private const string TitleWidget   = "UI_Sys_SetupTitleWidget(Clone)";
        private const string RowWidget     = "UI_Sys_Setup_ListShowWidget(Clone)";
        private const string LineWidget    = "UI_Sys_Setup_ComLineWidget(Clone)";
        private const string TwoChoices    = "UI_Sys_Setup_Show_DropdownOptionsWidget(Clone)";
        /// <summary>
        /// Prefix for every copy's name, so copies can be told apart from native widgets in the
        /// hierarchy.
        /// </summary>
        private const string Mine = "RO3_Feel_";
        // The language keys of the native titles that tell the pages apart, and the page each stands for.
        private const long DisplayLastTitle = 13320000009L;
        private const long AudioTitle       = 13320000013L;
        /// <summary>
        /// Values returned by Shows and kept in _shown; 0 means neither page is open.
        /// </summary>
        private const int  ShowsDisplay = 1;
        private const int  ShowsAudio   = 2;
        /// <summary>
        /// The last warning Tick logged, so the same exception repeated on every call is written
        /// only once.
        /// </summary>
        private static string _lastProblem;

        // The rows our display section carries.
        private static readonly string[] DisplayRows = { "rare", "record", "feats", "trail" };

        // Whether the answer is here, and what is on.
        private static bool _prefs;
        /// <summary>
        /// Keeps the server's key order; Answer compares these keys joined with commas to decide
        /// between rebuilding and repainting.
        /// </summary>
        private static readonly System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, bool>> _rows
            = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, bool>>();

        // What this view shows.
        private static int    _shown;

        // What we built, so clicks keep working and the row repaints when asked.
        private static readonly System.Collections.Generic.List<UnityEngine.GameObject> _added
            = new System.Collections.Generic.List<UnityEngine.GameObject>();
        /// <summary>
        /// One entry per key; MakeRow overwrites an existing entry, so only the latest copy of a
        /// row is repainted.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<string, Row> _built
            = new System.Collections.Generic.Dictionary<string, Row>();
        /// <summary>
        /// Null until a translation comes back non-empty, so Shows retries the lookup on every call
        /// until it succeeds.
        /// </summary>
        private static string _displayTitle;
        private static string _audioTitle;

        // The check marks read the first choice's picture; the other color drives the texts.
        private sealed class Row
        {
            public GameObject Pic1, Pic2;
            public TMP_Text   Text1, Text2;
            public Color      Chosen, Other;
        }

        /// <summary>
        /// A key that is not listed shows as its own raw text.
        /// </summary>
        private static string Name(string row)
        {
            switch (row) { case "rare": return "Faixa de item raro"; case "record": return "Recorde de golpe";
                           case "feats": return "Anúncios dos outros"; case "trail": return "Rastro na barra de XP";
                           case "sound": return "Som de prêmio"; default: return row; }
        }

        /// <summary>
        /// A missing key yields the default pair, whose Value is false, so unknown rows paint as
        /// off.
        /// </summary>
        private static bool On(string row)
        { return _rows.FirstOrDefault(r => r.Key == row).Value; }

        // ── The answer ──────────────────────────────────────────────────

        internal static void Answer(bool prefs, string[] keys, bool[] ons)
        {
            // When the key list keeps its order and content, only the on flags changed, so the
            // built rows are repainted in place. Otherwise Clear drops them and the next Tick
            // builds the new set. Example: "rare,trail" before and after with trail flipped only
            // repaints.
            string before = string.Join(",", _rows.Select(r => r.Key));
            _prefs = prefs;
            _rows.Clear();
            // Null keys leave no rows. If ons is shorter than keys or null, the remaining rows are
            // off; for example, 3 keys with 2 flags make the third row off.
            for (var i = 0; keys != null && i < keys.Length; i++)
                _rows.Add(new System.Collections.Generic.KeyValuePair<string, bool>
                    (keys[i], ons != null && i < ons.Length && ons[i]));
            if (before != string.Join(",", _rows.Select(r => r.Key))) { Clear(); return; }
            foreach (var row in _built) Paint(row.Value, On(row.Key));
        }

        internal static void Tick()
        {
            // With prefs off or no rows, any copies are removed and nothing is built.
            if (!_prefs || _rows.Count == 0)
            {
                if (_added.Count > 0) Clear();
                return;
            }
            // GameObject.Find returns only active objects, so a hidden window counts as closed.
            var window = GameObject.Find(Window);
            if (window == null) return;
            var list = window.transform.Find(ListPath);
            if (list == null) return;

            try
            {
                var shows = Shows(list);
                // The copies count as ours only when every one still exists and still sits
                // directly under this list; a list rebuilt by the game fails this test.
                var ours  = _added.Count > 0
                            && _added.All(piece => piece != null && piece.transform.parent == list);
                // Nothing to do when the same page is still shown with our copies intact, or when
                // neither page is shown. A page whose build came up empty fails this test and is
                // retried on every Tick.
                if (shows == _shown && (ours || shows == 0)) return;

                // Clear resets _shown to 0, so the new value must be set after it.
                Clear();
                _shown = shows;
                if (shows == ShowsDisplay) BuildDisplay(list);
                else if (shows == ShowsAudio) BuildSound(list);
            }
            catch (Exception ex)
            {
                // Exceptions are caught here, so a failed build only logs and the next Tick tries
                // again.
                var problem = ex.GetType().Name + ": " + ex.Message;
                if (problem != _lastProblem)
                    UnityEngine.Debug.LogWarning("[LansaNix.FeelSettings] " + problem);
                _lastProblem = problem;
            }
        }

        // Which page is open, told by a native title on screen in its translated text:
        // the display page's last title, or the audio page's first.
        private static int Shows(Transform list)
        {
            if (_displayTitle == null) _displayTitle = Trans(DisplayLastTitle);
            if (_audioTitle   == null) _audioTitle   = Trans(AudioTitle);
            // Only direct children are checked, and a title counts only when it is active itself.
            foreach (Transform row in list)
            {
                if (row.name != TitleWidget || !row.gameObject.activeSelf) continue;
                // The search includes inactive children; untrimmed or empty text never matches.
                var text = row.GetComponentInChildren<TMPro.TMP_Text>(true)?.text?.Trim();
                if (string.IsNullOrEmpty(text)) continue;
                if (text == _displayTitle) return ShowsDisplay;
                if (text == _audioTitle)   return ShowsAudio;
            }
            return 0;
        }

        private static string Trans(long id)
        {
            // The first value returned by the game's Language.Trans entry is read as a string. Any
            // missing step in the chain gives null, and so does an empty text.
            var translated = HappyEngine.Base.SingletonMonoBehaviour<LA_LuaManager>.Instance
                                                .Obf_jD()?.Obf_PTA()?.Obf_LuA<Obf_Ef>("Language.Trans")?.Obf_HuA(id)?[0] as string;
            return string.IsNullOrEmpty(translated) ? null : translated.Trim();
        }

        // ── Display page ────────────────────────────────────────────────

        private static void BuildDisplay(Transform list)
        {
            // Keeps DisplayRows order, not server order, and ignores keys not listed there, such
            // as "sound".
            var enabled = DisplayRows.Where(row => _rows.Any(r => r.Key == row)).ToList();
            if (enabled.Count == 0) return;
            // Templates are the first active title, the first active two-choice row whose title is
            // not inset, and the first active divider line.
            var title = Native(list, TitleWidget, t => true);
            var row   = Native(list, RowWidget, IsTwoChoices);
            var line  = Native(list, LineWidget, t => true);
            // Any missing template leaves the page untouched; Tick then finds no copies and
            // retries.
            if (title == null || row == null || line == null) return;

            int at = Bottom(list, out var reversed);
            // Builds the title, then each row with a line before every row except the first. Three
            // rows give title, row, line, row, line, row: six pieces.
            var pieces = new System.Collections.Generic.List<UnityEngine.GameObject> { MakeTitle(title, "Efeitos") };
            try
            {
                for (var i = 0; i < enabled.Count; i++)
                {
                    if (i > 0) pieces.Add(Copy(line, "line"));
                    pieces.Add(MakeRow(row, enabled[i], "Mostrar", "Esconder"));
                }
            }
            catch
            {
                // Copies that never reach the list are dropped, so a later attempt does not pile them up.
                foreach (var piece in pieces) if (piece != null) UnityEngine.Object.Destroy(piece);
                // Rethrown so Tick logs it; nothing reached the list, so _added stays empty.
                throw;
            }
            Place(list, pieces, at, reversed);
        }

        // ── Sound page ──────────────────────────────────────────────────

        private static void BuildSound(Transform list)
        {
            // The sound row is built only when the server listed "sound".
            if (!_rows.Any(r => r.Key == "sound")) return;
            var row  = Native(list, RowWidget, IsTwoChoices);
            var line = Native(list, LineWidget, t => true);
            if (row == null || line == null) return;

            int at = Bottom(list, out var reversed);
            var copy = Copy(line, "line");
            UnityEngine.GameObject made;
            // The line is dropped when the row fails, so a later attempt does not pile it up.
            try { made = MakeRow(row, "sound", null, null); }
            catch { UnityEngine.Object.Destroy(copy); throw; }
            Place(list, new System.Collections.Generic.List<UnityEngine.GameObject> { copy, made }, at, reversed);
        }

        // The picture rows are the ones without the title inset.
        private static bool IsTwoChoices(Transform row)
        {
            // Needs a two-choice widget among the descendants and a title whose anchored x lies
            // within 1 unit of zero; a row without that title path fails too.
            return row.GetComponentsInChildren<Transform>(true).Any(t => t.name == TwoChoices)
                   && Title(row) as RectTransform is RectTransform title
                   && Mathf.Abs(title.anchoredPosition.x) < 1f;
        }

        // The first of a kind on screen and active, for the one that fits.
        private static Transform Native(Transform list, string name, Func<Transform, bool> fits)
        {
            // Direct children only, and the first match wins.
            foreach (Transform child in list)
                if (child.name == name && child.gameObject.activeSelf && fits(child)) return child;
            return null;
        }

        private static Transform Title(Transform row)
        {
            return row.Find("Root/Indentation_GraphicSwitchG/Title_TTxt");
        }

        private static int Bottom(Transform list, out bool reversed)
        {
            // Finds the index where new pieces start so they land at the visual bottom.
            var layout = list.GetComponent<VerticalLayoutGroup>();
            // reverseArrangement is read through reflection; if the property is absent, the order
            // is guessed from the y positions of the first and last child.
            var prop   = typeof(VerticalLayoutGroup).GetProperty("reverseArrangement");
            reversed = layout != null && prop != null && (bool)prop.GetValue(layout);
            if (prop == null && list.childCount > 1)
                reversed = ((RectTransform)list.GetChild(0)).anchoredPosition.y
                           < ((RectTransform)list.GetChild(list.childCount - 1)).anchoredPosition.y;
            int anim = -1;
            for (var i = 0; i < list.childCount; i++)
                if (list.GetChild(i).name.StartsWith("UIAnim_", StringComparison.Ordinal)) { anim = i; break; }
            // A child named "UIAnim_" at the end is kept last. Example, not reversed: 10 children
            // with that child at index 9 give 9, otherwise 10. Reversed: 1 if that child is at
            // index 0, otherwise 0.
            return reversed ? (anim == 0 ? 1 : 0) : (anim == list.childCount - 1 ? anim : list.childCount);
        }

        private static void Place(Transform list, System.Collections.Generic.List<UnityEngine.GameObject> pieces,
                                  int at, bool reversed)
        {
            foreach (var mine in pieces)
            {
                // Parented without keeping world position, so the copy takes the list's layout
                // like the native rows.
                mine.transform.SetParent(list, false);
                mine.transform.SetSiblingIndex(at);
                // When the layout lists from the bottom, a new piece at the same index slots above the last one instead.
                if (!reversed) at += 1;
                // Activated only now, because Copy leaves every clone inactive.
                mine.SetActive(true);
                // Tracked so Tick can check that the copies are still in place and Clear can
                // remove them.
                _added.Add(mine);
            }
            UnityEngine.UI.LayoutRebuilder.MarkLayoutForRebuild(list as RectTransform);
            UnityEngine.Debug.Log("[LansaNix.FeelSettings] " + (_shown == ShowsDisplay ? "Efeitos" : "Som de prêmio")
                                  + ": " + pieces.Count + " peças");
        }

        // A native row or title, parked off screen until it lands.
        private static UnityEngine.GameObject Copy(Transform native, string what)
        {
            // A clone made under an inactive holder is not active in the hierarchy, so its
            // components do not start before the translators are removed.
            var holder = new UnityEngine.GameObject("RO3_Feel_holder");
            holder.SetActive(false);
            var clone = UnityEngine.Object.Instantiate(native.gameObject, holder.transform, false);
            clone.name = Mine + what;
            // Texts are looked up by language key, and ours have none: a translator would overwrite ours.
            foreach (var translator in clone.GetComponentsInChildren<Component>(true))
                if (translator != null && translator.GetType().Name == "LangTransUtils_TMP")
                    UnityEngine.Object.DestroyImmediate(translator);
            // Left inactive and moved to the scene root; the holder's deferred Destroy then cannot
            // take the clone with it.
            clone.SetActive(false);
            clone.transform.SetParent(null, false);
            UnityEngine.Object.Destroy(holder);
            return clone;
        }

        private static UnityEngine.GameObject MakeTitle(Transform native, string text)
        {
            var piece = Copy(native, "title");
            // A missing label or info button is skipped, not an error.
            var label = piece.transform.Find("Root/Title_GraphicSwitchG/Title_RTransform/TitleName_TTxt")?.GetComponent<TMP_Text>();
            if (label != null) label.text = text;
            var info = piece.transform.Find("Root/Title_GraphicSwitchG/Title_RTransform/Info_Btn");
            if (info != null) info.gameObject.SetActive(false);
            return piece;
        }

        private static UnityEngine.GameObject MakeRow(Transform native, string key, string first, string second)
        {
            // Any missing option path throws here: First finds no match, or a Find returns null.
            // The half-built copy is destroyed and the exception goes up to the page builder.
            var piece = Copy(native, key);
            try
            {
                var name = Title(piece.transform)?.GetComponent<TMP_Text>();
                if (name != null) name.text = Name(key);
                Title(piece.transform)?.Find("InfoDes_Btn")?.gameObject.SetActive(false);
                var options     = piece.GetComponentsInChildren<Transform>(true)
                                      .First(t => t.name == TwoChoices).Find("Root/Pan_Options/Bg_GraphicSwitchG");
                var nativeWidget = native.GetComponentsInChildren<Transform>(true).First(t => t.name == TwoChoices);
                var nativeOpts   = nativeWidget.Find("Root/Pan_Options/Bg_GraphicSwitchG");
                var row = new Row
                {
                    Pic1  = options.Find("Pan_Options01/Pic_Bg").gameObject,
                    Pic2  = options.Find("Pan_Options02/Pic_Bg").gameObject,
                    Text1 = options.Find("Pan_Options01/Options01_TTxt").GetComponent<TMP_Text>(),
                    Text2 = options.Find("Pan_Options02/Options02_TTxt").GetComponent<TMP_Text>(),
                };
                // Chosen/Other taken from the live widget: copying a greyed-out row bakes the grey in.
                var chosenPic = nativeOpts.Find("Pan_Options01/Pic_Bg").gameObject.activeSelf;
                // The two option texts supply the two colors, and the first option's picture shows
                // which color means chosen.
                var black = nativeOpts.Find("Pan_Options01/Options01_TTxt").GetComponent<TMP_Text>().color;
                var white = nativeOpts.Find("Pan_Options02/Options02_TTxt").GetComponent<TMP_Text>().color;
                // Example: with option 1's picture active and its text black, Chosen is black and
                // Other is white; with the picture off, they swap.
                row.Chosen = chosenPic ? black : white;
                row.Other  = chosenPic ? white : black;
                // Null labels keep the native option texts, as for the sound row.
                if (first  != null) row.Text1.text = first;
                if (second != null) row.Text2.text = second;
                // Option 1 means on and option 2 means off.
                Hook(options.Find("Pan_Options01/Button01_Btn"), key, true);
                Hook(options.Find("Pan_Options02/Button02_Btn"), key, false);
                // Registered before painting, so later server replies repaint this copy.
                _built[key] = row;
                Paint(row, On(key));
            }
            catch
            {
                UnityEngine.Object.Destroy(piece);
                throw;
            }
            return piece;
        }

        private static void Hook(Transform button, string key, bool on)
        {
            // A missing button or Button component leaves that option without a click handler, but
            // the row still shows.
            var b = button?.GetComponent<UnityEngine.UI.Button>();
            if (b == null) return;
            // Clears listeners added by code before adding ours.
            b.onClick.RemoveAllListeners();
            b.onClick.AddListener(() => Choose(key, on));
        }

        private static void Choose(string key, bool on)
        {
            // Unknown keys and clicks on the option already chosen send nothing. Example: "rare"
            // off, then option 1 clicked, sends "feel:set:rare:1".
            var at = _rows.FindIndex(r => r.Key == key);
            if (at < 0 || _rows[at].Value == on) return;
            _rows[at] = new System.Collections.Generic.KeyValuePair<string, bool>(key, on);
            if (_built.TryGetValue(key, out var row)) Paint(row, on);
            NativeIdleShop.Request("feel:set:" + key + ":" + (on ? "1" : "0"));
            UnityEngine.Debug.Log("[LansaNix.FeelSettings] " + key + " " + (on ? "on" : "off"));
        }

        private static void Paint(Row row, bool on)
        {
            // Copies the game has destroyed compare equal to null and are skipped.
            if (row.Pic1 == null || row.Pic2 == null) return;
            // The picture on option 1 means on, and the chosen text color moves to the active
            // side.
            row.Pic1.SetActive(on); row.Pic2.SetActive(!on);
            row.Text1.color = on ? row.Chosen : row.Other;
            row.Text2.color = on ? row.Other : row.Chosen;
        }

        private static void Clear()
        {
            // Destroy is deferred, but the lists empty now; resetting _shown makes the next Tick
            // rebuild.
            foreach (var part in _added) if (part != null) UnityEngine.Object.Destroy(part);
            _added.Clear(); _built.Clear();
            _shown = 0;
        }

        // The sound the server asked for: the game's own reward cue, played here where the object lives.
        internal static void PlaySound()
        {
            // Any failure is logged as a warning instead of being thrown to the caller.
            try
            {
                var AD_WwiseManager = HappyEngine.Base.SingletonMonoBehaviour<LA_LuaManager>.Instance
                                                      ?.Obf_jD()?.Obf_PTA();
                var wwise = AD_WwiseManager?.Obf_RuA<object>("AD_WwiseManager") as Obf_ff;
                // Without the audio manager in the Lua state, nothing plays.
                if (wwise == null) return;
                var sound = AD_WwiseManager.Obf_LuA<object>("AD_WwiseDefine.EVENTS.UI_COMMON_REWARD");
                // Looks up the manager's PlaySound2D entry by name and passes it the manager
                // itself plus the reward event value.
                wwise.Obf_RuA<Obf_Ef>("PlaySound2D")?.Obf_HuA(wwise, sound);
                UnityEngine.Debug.Log("[LansaNix.FeelSettings] reward sound " + sound);
            }
            catch (Exception ex) { UnityEngine.Debug.LogWarning("[LansaNix.FeelSettings] sound: " + ex.Message); }
        }

    }
}
