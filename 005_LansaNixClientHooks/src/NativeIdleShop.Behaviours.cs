/*
 * Holds the small runtime helpers and plain data shapes nested in NativeIdleShop. The
 * MonoBehaviour helpers each drive one job from Unity's frame loop or a coroutine and then destroy
 * their own GameObject: a checkbox poll that stops at a deadline, a throttled opening pass, a
 * scripted window tour and a single screenshot. BagHands is attached per bag cell and sends its
 * drag, drop and click gestures to the shared Bag* methods. The [Serializable] classes only carry
 * fields, with strings and arrays starting non-null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace LansaNix.ClientHooks
{
    public static partial class NativeIdleShop
    {
        private sealed partial class AskCheckDresser : MonoBehaviour
        {
            /// <summary>
            /// Polls AskCheckbox every frame until the real-time deadline in _until. A throw is
            /// logged as a warning and the next frame tries again, so one failure doesn't end the
            /// poll.
            /// </summary>
            void Update()
            {
                try { AskCheckbox(); }
                catch (Exception e) { Debug.LogWarning("[LansaNix.Ask] checkbox: " + e.Message); }
                if (Time.realtimeSinceStartup > _until)
                {
                    // The final log reports one of three outcomes: "none" when _askCheck is null
                    // or empty, "on screen" when _askToggle was set, and otherwise "not found".
                    Debug.Log("[LansaNix.Ask] checkbox " +
                        (string.IsNullOrEmpty(_askCheck) ? "none" : _askToggle != null ? "on screen" : "not found"));
                    _running = null;
                    Destroy(gameObject);
                }
            }
        }
        [Serializable] private sealed class WhereMap { public long id; public int per10k; }
        [Serializable] private sealed class HuntMonster { public int id; public string name = ""; public int level; }
        [Serializable] private sealed class HuntMvp { public int cfg; public string name = ""; public int npc; public int level; public int minutes; public long seconds; public bool alive; }
        [Serializable] private sealed class MvpSpot { public int cfg; public int x; public int z; }
        /// <summary>
        /// Strings start as "" and arrays start empty, so a new entry, or one filled from data that
        /// omits those fields, has no nulls there.
        /// </summary>
        [Serializable] private sealed class HuntEntry
        {
            public long id;
            public string name = "";
            public int min, max, typical, xp, drop, zeny, coin, strong, xpPercent, dropPercent, cardPer10k, cardsMissing, proofKills, proofDeaths, proofNeed, proofMaxDeaths, offlinePercent;
            public bool proven;
            public string fit = "";
            public string vocation = "";
            public string[] cardsMissingNames = Array.Empty<string>();
            public HuntMonster[] monsters = Array.Empty<HuntMonster>();
            public HuntMvp[] mvps = Array.Empty<HuntMvp>();
        }
        private sealed class OpeningRunner : MonoBehaviour
        {
            int _frames;
            /// <summary>
            /// At 60 fps the counter lets PassOpening run on frames 20, 40, 60 and so on. The pass
            /// is skipped entirely while the MainHud object can be found.
            /// </summary>
            void Update()
            {
                if (++_frames % 20 != 0) return; // ~3/s basta pro backdrop da introducao
                if (GameObject.Find(MainHud) != null) return;
                try { PassOpening(); }
                catch (Exception e) { Debug.LogWarning("[LansaNix.IdleUI] " + e.Message); }
            }
        }
        [Serializable]
        private sealed class LaunchCard
        {
            public int pack;
            public string name = "";
            public int cents;
            public string[] lines = Array.Empty<string>();
            public string icon = "";
            public long worthCents;
            public bool owned;
        }
        /// <summary>
        /// Passeio de validacao: ids de janela, um por linha, em lansanix/tour.txt.
        /// Abre um, pausa, fecha tudo, abre o proximo.
        /// </summary>
        private sealed class WindowTour : MonoBehaviour
        {
            /// <summary>
            /// Reads the whole id list up front and visits the ids in file order. Blank lines and
            /// lines that don't parse as a long are skipped without a log.
            /// </summary>
            IEnumerator Start()
            {
                var ids = File.ReadAllLines(Path.Combine(Application.dataPath, "..", "lansanix", "tour.txt"));
                foreach (var line in ids)
                {
                    if (!long.TryParse(line.Trim(), out long id)) continue;
                    Debug.Log("[LansaNix.IdleUI] tour " + id);
                    try
                    {
                        // Looks the opener up on _functions first and falls back to _global when
                        // _functions is null or has no such entry. A failure is logged for that id
                        // and the tour moves on.
                        var openPanel = _functions?.Obf_RuA<Obf_R.Obf_Ef>("OpenFunctionPanelDefault") ?? _global.Obf_RuA<Obf_R.Obf_Ef>("OpenFunctionPanelDefault");
                        openPanel?.Obf_HuA(new object[] { id });
                    }
                    catch (Exception e) { Debug.Log("[LansaNix.IdleUI] tour " + id + " falhou: " + e.Message); }
                    // Real-time waits aren't stretched or frozen by Time.timeScale, so the 2.2 s
                    // view per window holds even while the game is paused.
                    yield return new WaitForSecondsRealtime(2.2f);
                    // Uma janela so por vez: fecha tudo antes da proxima.
                    try
                    {
                        var ui = _global.Obf_RuA<Obf_R.Obf_ff>("Lua_UIManagerNewIns");
                        // The manager instance itself is passed as the only argument of
                        // CloseAllWindow.
                        ui.Obf_RuA<Obf_R.Obf_Ef>("CloseAllWindow").Obf_HuA(new object[] { ui });
                    }
                    catch (Exception e) { Debug.Log("[LansaNix.IdleUI] tour fechar falhou: " + e.Message); }
                    // A short gap after closing lets the UI settle before the next window is
                    // opened.
                    yield return new WaitForSecondsRealtime(0.4f);
                }
                Debug.Log("[LansaNix.IdleUI] tour fim");
                Destroy(gameObject);
            }
        }
        private sealed class ShotTaker : MonoBehaviour
        {
            /// <summary>
            /// Used as the PNG file name. A repeated name overwrites the earlier shot, because
            /// File.WriteAllBytes replaces existing files.
            /// </summary>
            internal string Name = "tela";
            IEnumerator Start()
            {
                // Uma vez. Uma corrotina por update viraria milhao de PNGs
                // em segundos, mais um WaitForEndOfFrame vivo por frame.
                yield return new WaitForEndOfFrame();
                // ReadPixels copies the current render target, so it has to run after the frame
                // has finished drawing; that is why the coroutine yields WaitForEndOfFrame first.
                var tex = new Texture2D(Screen.width, Screen.height, UnityEngine.TextureFormat.RGB24, false);
                tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
                tex.Apply();
                var dir = Path.Combine(Application.dataPath, "..", "lansanix", "shots");
                // CreateDirectory does nothing when the folder already exists.
                Directory.CreateDirectory(dir);
                File.WriteAllBytes(Path.Combine(dir, Name + ".png"), tex.EncodeToPNG());
                // Textures aren't freed by the garbage collector, so the temporary full-screen
                // copy is destroyed once it has been encoded.
                UnityEngine.Object.Destroy(tex);
                Debug.Log("[LansaNix.IdleUI] shot " + Name + " " + Screen.width + "x" + Screen.height);
                Destroy(gameObject);
            }
        }
        [Serializable]
        private sealed class PartyHero
        {
            public long id;
            public string name = "";
            public string job = "";
            public int level, takenDays, hp;
            public bool inGroup, ready, healer, dead, up;
            /// <summary>
            /// Starts at -1 rather than 0, so a hero whose xp was never filled in can be told apart
            /// from one at zero.
            /// </summary>
            public int xp = -1;
            public string head = "";
        }
        [Serializable]
        private sealed class PartyItem
        {
            public long guid;
            public int count, quality;
            public string name = "";
        }
        [Serializable]
        private sealed class PartyBagCell
        {
            public long guid;
            public int entry, count, quality, grid, pack;
            public bool move, wear;
            public string icon = "", name = "";
        }
        /// <summary>
        /// Per-cell input handler. Side names the zone the cell belongs to, and Guid and Grid
        /// identify the item passed to BagDrop, BagDouble and BagTip.
        /// </summary>
        private sealed class BagHands : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
        {
            internal string Side = "";
            internal long Guid;
            internal int Grid, Quality;
            internal bool Usable;
            internal string Icon = "";
            RectTransform _ghost;
            float _clickedAt = -10f, _tipAt = -1f;
            public void OnBeginDrag(PointerEventData data)
            {
                if (!Usable || _view == null) return;
                // Quality is clamped to 0..6 before indexing QualityFrames, so a quality of 9
                // shows frame 6. The ghost is parented to _view rather than the cell, so it can
                // move across zones.
                var ghostImage = NativeIdleTheme.Image(_view.transform, "Fantasma", Vector2.zero, new Vector2(BagCell, BagCell), QualityFrames[Mathf.Clamp(Quality, 0, 6)], new Color(1f, 1f, 1f, 0.85f));
                // With raycasts off, the ghost under the cursor doesn't catch pointer events meant
                // for the cells beneath it.
                ghostImage.raycastTarget = false;
                if (NativeIdleTheme.Sprite(Icon) != null) { var i = NativeIdleTheme.Image(ghostImage.transform, "Icone", Vector2.zero, new Vector2(66, 66), Icon, Color.white); i.raycastTarget = false; }
                _ghost = ghostImage.rectTransform;
                // Moved last among its siblings so it draws on top of the other children of _view.
                _ghost.SetAsLastSibling();
                Follow(data);
            }
            public void OnDrag(PointerEventData data) { if (_ghost != null) Follow(data); }
            public void OnEndDrag(PointerEventData data)
            {
                if (_ghost == null) return;
                Destroy(_ghost.gameObject);
                _ghost = null;
                // The ghost is removed first in every case. A drop outside any zone (null) or back
                // onto the same side sends nothing.
                var to = BagZoneAt(data.position, data.pressEventCamera);
                if (to != null && to != Side) BagDrop(Side, Guid, Grid, to);
            }
            void Follow(PointerEventData data)
            {
                if (_view == null || _ghost == null) return;
                // If the point can't be mapped into _view's rectangle, the ghost keeps its last
                // position.
                if (RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)_view.transform, data.position, data.pressEventCamera, out Vector2 p))
                    _ghost.anchoredPosition = p;
            }
            // Par rapido = usa; sozinho = dica, so depois da espera do segundo clique.
            public void OnPointerClick(PointerEventData data)
            {
                // Ignores the click Unity reports at the end of a drag.
                if (data.dragging) return;
                float now = Time.unscaledTime;
                // Example: a click at t=1.00 sets _clickedAt=1.00 and _tipAt=1.36. A second click
                // at 1.20 falls inside 0.35 s, so it counts as a double, and the pending tip is
                // cancelled.
                if (now - _clickedAt < 0.35f)
                {
                    // Resetting _clickedAt keeps a third quick click from pairing with the second
                    // click.
                    _clickedAt = -10f;
                    _tipAt = -1f;
                    if (Usable) BagDouble(Side, Guid, Grid);
                }
                else { _clickedAt = now; _tipAt = now + 0.36f; }
            }
            void Update()
            {
                // The tip fires only once its 0.36 s delay has passed. This is just past the 0.35
                // s double-click window, so a single click never shows a tip that a second click
                // could still have turned into a use.
                if (_tipAt < 0f || Time.unscaledTime < _tipAt) return;
                _tipAt = -1f;
                BagTip(Side, Guid);
            }
            /// <summary>
            /// The ghost lives under _view, not under this cell, so it has to be removed here if
            /// the cell is destroyed mid-drag.
            /// </summary>
            void OnDestroy() { if (_ghost != null) Destroy(_ghost.gameObject); }
        }
        [Serializable] private sealed class StoreOffer
        {
            public string id = "", name = "", description = "", icon = "", status = "", kind = "";
            public long target;
            public int crystals, amountCents, monthDays, dailyUnits, initialUnits, totalUnits, displayInitial, displayDaily, displayDays;
            public long activeUntil;
            public float bonusPercent;
            public bool available;
        }
        [Serializable] private sealed class BetaRewardInfo
        {
            public string title = "", summary = "";
            public int requiredLevel, currentLevel;
            public bool qualified, delivered;
            public long launchUtc;
        }
        [Serializable] private sealed class RewardLine { public int id, count; }
        [Serializable] private sealed class LootPreset { public string id = "", name = "", explain = ""; }
        [Serializable] private sealed class VoteState
        {
            public string character = "", playerIdentifier = "", url = "", reward = "", message = "";
            public bool available, points;
            public int defenseBonus, durationMinutes, pointItem, pointsPerVote, streakDays, streakBonus, streak, shopId;
            public long nextVoteAt, serverTime, balance;
            /// <summary>
            /// Starts empty so a state with no offers has an empty array rather than null.
            /// </summary>
            public VoteOfferRow[] offers = Array.Empty<VoteOfferRow>();
        }
        [Serializable] private sealed class VoteOfferRow
        {
            public long id, item, price, limit, period;
            public string name = "", description = "", icon = "";
        }
    }
}
